/*
 * Runs a model or integrator command through one lornetroSingleCore and reports the outcome as a
 * bool. Each public entry point loads the connection from its settings UID and takes the directory
 * of the local path as the base for every file key. It then stores this run's file dictionaries in
 * fields and calls Run. While Run works, the core's Received event lets this class check the
 * status file through CheckStatusError subscribers. A failed check sets _statusError, which the
 * entry point checks before the network error code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using nmNetworkTools;
using nmShared;
using nmSharedConst;
using nmProjInfo;
using iosoLog;
using nmWinControls;


namespace nmProjSettings.plugins
{
    public class lornetroPluginCore
    {
        #region FileNameCurrenName

        /// <summary>
        /// These fields are static, so every instance in the process shares them. Changing one here
        /// or through LogFileName changes the keys built by all later runs until
        /// ResetFileNamesToDefault is called. Both the dictionary keys and the status comparison in
        /// _singleCore_Received read them, so they must stay the same for the whole of a run.
        /// </summary>
        public class FileNameCurrenName
        {
            public static string Status = "status.dat";
            public static string Log = "log.dat";
            public static string Input = "in.dat";
            public static string Output = "out.dat";
            public static string Template = "in_out.dat";
        }

        /// <summary>
        /// Restores the values the static fields start with, for all instances at once.
        /// </summary>
        public void ResetFileNamesToDefault()
        {
            FileNameCurrenName.Status = "status.dat";
            FileNameCurrenName.Log = "log.dat";
            FileNameCurrenName.Input = "in.dat";
            FileNameCurrenName.Output = "out.dat";
            FileNameCurrenName.Template = "in_out.dat";
        }

        public string LogFileName { get => FileNameCurrenName.Log; set => FileNameCurrenName.Log = value; }

        #endregion

        /// <summary>
        /// State of the most recent run. Each entry point overwrites these before calling Run, so a
        /// second run started on the same instance before the first returns would replace them.
        /// </summary>
        private IConnectionInfo _connection;
        private string _projectPath;
        private string _dir;
        private string _integratorExeFileName;

        lornetroSingleCore _singleCore = new lornetroSingleCore();
        /// <summary>
        /// Set by _singleCore_Received when the status check fails. It is reset at the start of
        /// each run and read after Run returns.
        /// </summary>
        private bool _statusError;

        /// <summary>
        /// Keyed by full path (_dir plus a file name). _singleCore_Received looks up the status and
        /// log texts here.
        /// </summary>
        Dictionary<string, string> _inFiles = new Dictionary<string, string>();
        Dictionary<string, string> _outFiles = new Dictionary<string, string>();

        /// <summary>
        /// Subscribes once, so every Run of this instance routes its start and file notifications
        /// through the handlers below.
        /// </summary>
        public lornetroPluginCore()
        {
            _singleCore.Started += _singleCore_Started;
            _singleCore.Received += new lornetroCalcModelOutputFileReceived(_singleCore_Received);
        }

        public lornetroSingleCore Core { get { return _singleCore; } }

        /// <summary>
        /// Forwards the core's start notification to this class's Started subscribers and hands
        /// their answer back to the core.
        /// </summary>
        private bool _singleCore_Started(object sender, nmNtwrkClient client)
        {
            return RaiseStarted(client);
        }

        /// <summary>
        /// Only the status file triggers a check, and any other received file is answered true.
        /// Example: with local path C:\m\model.exe, _dir is C:\m\, so the file id must equal
        /// C:\m\status.dat.
        /// </summary>
        private bool _singleCore_Received(object sender, string fileId, string fileText)
        {
            if (_dir + FileNameCurrenName.Status == fileId)
            {
                // Both the status and the log entry are read from _outFiles; a request that did
                // not list the log passes an empty log text.
                string logText;
                if (!_outFiles.TryGetValue(_dir + FileNameCurrenName.Log, out logText)) logText = "";
                // A rejected status sets _statusError, so the entry point returns false without
                // showing a network error, and false goes back to the core.
                if (!RaiseCheckStatusError(_outFiles[_dir + FileNameCurrenName.Status], logText))
                {
                    _statusError = true;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Requests only the status file, so the status check always gets an empty log text. It
        /// runs local_path itself in fire mode with no settings.
        /// </summary>
        public bool InstallIntegrationModule3(string local_path, string connectionSettingsUID, bool show_gui, string projectPath, string command, string integratorExeFileName)
        {
            _statusError = false;

            // These locals shadow the fields of the same names. They are copied into the fields
            // before Run so that _singleCore_Received sees this run's dictionaries.
            Dictionary<string, string> _inFiles = new Dictionary<string, string>();
            Dictionary<string, string> _outFiles = new Dictionary<string, string>();

            _connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
            _projectPath = projectPath;
            // The trailing backslash lets file names be appended directly to form the keys.
            _dir = Path.GetDirectoryName(local_path) + "\\";
            _integratorExeFileName = integratorExeFileName;

            _outFiles.Add(_dir + FileNameCurrenName.Status, "");

            this._inFiles = _inFiles;
            this._outFiles = _outFiles;

            nmNetErrorInfo ret = _singleCore.Run(_connection, local_path, command, null, nmMMExecMode.mmExecModeFire, show_gui, _inFiles, _outFiles, nmFileEncoding.nmFileEncodingUTF8);


            // Checked before the error code, so a rejected status returns false without a message
            // box from this method.
            if (_statusError)
            {
                return false;
            }

            if (ret.ErrCode != (int)nmNetworkLibErrCodes.nmNetworkLibErrCode_OK)
            {
                // Turns the numeric code and error text into a message shown to the user.
                string err = nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmNetworkLibErrCodes)ret.ErrCode, ret.ErrStr);
                nmMessageBox.ShowError(err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unpacks the model's local path, connection settings UID and GUI flag into the full
        /// overload.
        /// </summary>
        public bool InstallIntegrationModule3(nmModelInfo mi, string projectPath, string command, string integratorExeFileName)
        {
            return InstallIntegrationModule3(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName);
        }
        public bool InstallIntegrationModule(nmModelInfo mi, string projectPath, string command, string integratorExeFileName)
        {
            return InstallIntegrationModule(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName);

        }
        /// <summary>
        /// Same flow as InstallIntegrationModule3, but it also requests the log file, so the status
        /// check receives the log text.
        /// </summary>
        public bool InstallIntegrationModule(string local_path, string connectionSettingsUID, bool show_gui, string projectPath, string command, string integratorExeFileName)
        {
            _statusError = false;

            Dictionary<string, string> _inFiles = new Dictionary<string, string>();
            Dictionary<string, string> _outFiles = new Dictionary<string, string>();

            _connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
            _projectPath = projectPath;
            _dir = Path.GetDirectoryName(local_path) + "\\";
            _integratorExeFileName = integratorExeFileName;

            // OUT
            _outFiles.Add(_dir + FileNameCurrenName.Log, "");
            _outFiles.Add(_dir + FileNameCurrenName.Status, "");

            this._inFiles = _inFiles;
            this._outFiles = _outFiles;


            nmNetErrorInfo ret = _singleCore.Run(_connection, local_path, command, null, nmMMExecMode.mmExecModeFire, show_gui, _inFiles, _outFiles, nmFileEncoding.nmFileEncodingUTF8);

            if (_statusError)
            {
                return false;
            }

            if (ret.ErrCode != (int)nmNetworkLibErrCodes.nmNetworkLibErrCode_OK)
            {
                string err = nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmNetworkLibErrCodes)ret.ErrCode, ret.ErrStr);
                nmMessageBox.ShowError(err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unpacks the model info into the path-based overload below.
        /// </summary>
        public bool InstallIntegrationModule2(nmModelInfo mi, string projectPath, string command, string integratorExeFileName)
        {
            return InstallIntegrationModule2(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName);
        }

        /// <summary>
        /// Differs from InstallIntegrationModule only in what it runs: the integrator executable in
        /// the model's directory instead of local_path.
        /// </summary>
        public bool InstallIntegrationModule2(string local_path, string connectionSettingsUID, bool show_gui, string projectPath, string command, string integratorExeFileName)
        {
            _statusError = false;

            Dictionary<string, string> _inFiles = new Dictionary<string, string>();
            Dictionary<string, string> _outFiles = new Dictionary<string, string>();

            _connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
            _projectPath = projectPath;
            _dir = Path.GetDirectoryName(local_path) + "\\";
            _integratorExeFileName = integratorExeFileName;

            // OUT
            _outFiles.Add(_dir + FileNameCurrenName.Log, "");
            _outFiles.Add(_dir + FileNameCurrenName.Status, "");

            this._inFiles = _inFiles;
            this._outFiles = _outFiles;


            // Example: local path C:\m\model.exe with integrator int.exe runs C:\m\int.exe.
            nmNetErrorInfo ret = _singleCore.Run(_connection, _dir + _integratorExeFileName, command, null, nmMMExecMode.mmExecModeFire, show_gui, _inFiles, _outFiles, nmFileEncoding.nmFileEncodingUTF8);

            if (_statusError)
            {
                return false;
            }

            if (ret.ErrCode != (int)nmNetworkLibErrCodes.nmNetworkLibErrCode_OK)
            {
                string err = nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmNetworkLibErrCodes)ret.ErrCode, ret.ErrStr);
                nmMessageBox.ShowError(err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unpacks the model info and passes the caller's dictionaries, settings and encoding
        /// through unchanged.
        /// </summary>
        public bool GetInOutFile(nmModelInfo mi, string projectPath, string command, string integratorExeFileName, Dictionary<string, string> inFiles, Dictionary<string, string> outFiles, string settings, nmSharedConst.nmFileEncoding encoding = nmSharedConst.nmFileEncoding.nmFileEncodingUTF8)
        {
            return GetInOutFile(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName, inFiles, outFiles, settings, encoding);
        }

        /// <summary>
        /// Waits for the command to finish and passes the caller's encoding and settings. Unlike
        /// the install methods it adds no keys of its own: the caller's dictionaries become the
        /// fields as given.
        /// </summary>
        public bool GetInOutFile(string local_path, string connectionSettingsUID, bool show_gui, string projectPath, string command, string integratorExeFileName, Dictionary<string, string> inFiles, Dictionary<string, string> outFiles, string settings, nmSharedConst.nmFileEncoding encoding = nmSharedConst.nmFileEncoding.nmFileEncodingUTF8)
        {
            _statusError = false;

            _connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(connectionSettingsUID);
            _projectPath = projectPath;
            _dir = Path.GetDirectoryName(local_path) + "\\";
            _integratorExeFileName = integratorExeFileName;
            _inFiles = inFiles;
            _outFiles = outFiles;

            nmNetErrorInfo ret = _singleCore.Run(_connection, local_path, command, null, nmMMExecMode.mmExecModeWaitFinish, show_gui, _inFiles, _outFiles, encoding, settings);

            if (_statusError)
            {
                return false;
            }

            if (ret.ErrCode != (int)nmNetworkLibErrCodes.nmNetworkLibErrCode_OK)
            {
                string errStr = ret.ErrStr;

                // An error written as an XML error message is reduced to its message text.
                // Anything else goes through the code-based lookup.
                if (nmShared.nmXMLErrorMessage.IsXMLErrorMessage(errStr))
                {
                    errStr = nmShared.nmXMLErrorMessage.CreateFromString(errStr).ToStringOnlyMessages();
                    nmMessageBox.ShowError(errStr);
                }
                else
                    nmMessageBox.ShowError(nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmNetworkLibErrCodes)ret.ErrCode, errStr));
                return false;
            }
            return true;
        }

        public bool GetInOutFile(nmModelInfo mi, string projectPath, string command, string integratorExeFileName, ref string sInFileText, ref string sOutFileText, string settings)
        {
            return GetInOutFile(mi.LocalPath, mi.connectionSettingsUID, mi.ShowGUI, projectPath, command, integratorExeFileName, ref sInFileText, ref sOutFileText, settings);
        }

        /// <summary>
        /// Requests the input, output, log and status files, then returns the input and output
        /// texts through the ref parameters. On failure the ref values are left unchanged.
        /// </summary>
        public bool GetInOutFile(string local_path, string connectionSettingsUID, bool show_gui, string projectPath, string command, string integratorExeFileName, ref string sInFileText, ref string sOutFileText, string settings)
        {
            Dictionary<string, string> inFiles = new Dictionary<string, string>();
            Dictionary<string, string> outFiles = new Dictionary<string, string>();

            // Computed here because the keys must exist before the inner call, which recomputes
            // the same directory.
            _dir = Path.GetDirectoryName(local_path) + "\\";

            outFiles.Add(_dir + FileNameCurrenName.Input, "");
            outFiles.Add(_dir + FileNameCurrenName.Output, "");
            outFiles.Add(_dir + FileNameCurrenName.Log, "");
            outFiles.Add(_dir + FileNameCurrenName.Status, "");
            if (!GetInOutFile(local_path, connectionSettingsUID, show_gui, projectPath, command, integratorExeFileName, inFiles, outFiles, settings, nmFileEncoding.nmFileEncodingUTF8))
                return false;

            // Reads back the values stored under the input and output keys after a successful run.
            sInFileText = outFiles[_dir + FileNameCurrenName.Input];
            sOutFileText = outFiles[_dir + FileNameCurrenName.Output];
            return true;
        }



        /// <summary>
        /// Returns true when nobody subscribes; otherwise it returns the subscriber's answer.
        /// </summary>
        private bool RaiseStarted(nmNtwrkClient client)
        {
            if (Started != null)
            {
                return Started(this, client);
            }
            return true;
        }

        public event lornetroCalcModelTransactionStarted Started;

        public event CheckStatusErrorEventHandler CheckStatusError;

        /// <summary>
        /// Strips carriage returns, line feeds, tabs and spaces from the status text before the
        /// subscriber sees it: " OK" followed by a line break becomes "OK". The log text is passed
        /// as is. Without a subscriber, every status is accepted.
        /// </summary>
        private bool RaiseCheckStatusError(string statusFileText, string logFileText)
        {
            if (CheckStatusError != null)
            {
                statusFileText = statusFileText.Replace("\r", "").Replace("\n", "").Replace("\t", "").Replace(" ", "");
                return CheckStatusError(this, statusFileText, logFileText);
            }
            return true;
        }




    }
}
