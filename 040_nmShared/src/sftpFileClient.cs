/*
 * A pipeline step that copies the step's file list over SFTP between the local work folder and a
 * remote folder. direction 0 means upload and 1 means download. The step settings are read from
 * and written to XML. PreProcess must run before Execute: it picks the file list and stores the
 * shared variable dictionary, which Execute uses for the local folder and for substitution into
 * the remote path. PostProcess returns that same dictionary.
 */
using System;
using System.Collections.Generic;
using Renci.SshNet;
using System.Xml.Linq;
using nmShared.Properties;
using System.Windows.Forms;
using System.IO;


namespace nmShared
{
    public class sftpFileClient : sshBase, IScriptPippelineStep
    {
        private string _sResult = "";
        private string _sError = "";
        private int _iReturnCode;
        private string _sUserRemotePath = "";
        /// <summary>
        /// 0 uploads inputFiles and 1 downloads outputFiles. For any other value, Execute copies no
        /// files.
        /// </summary>
        private int _direction;
        private List<sshFileDesc> _files = new List<sshFileDesc>();

        /// <summary>
        /// Set by PreProcess. Execute and PreprocessPath index it directly.
        /// </summary>
        private Dictionary<string, string> _commonVariables;

        #region constructor

        public sftpFileClient()
        {
        }
        #endregion


        #region IPipelineStep Members

        public void ReadFromXElement(XElement step)
        {
            base.ReadFromXElement(step);
            // Both attributes are required: a missing attribute makes .Value throw, and a
            // non-numeric direction makes int.Parse throw.
            _sUserRemotePath = step.Attribute("UserRemotePath").Value;
            _direction = int.Parse(step.Attribute("direction").Value);
        }

        public XElement WriteToXElement()
        {
            XElement step = base.WriteToXElement();
            step.Add(new XAttribute("UserRemotePath", _sUserRemotePath));
            step.Add(new XAttribute("direction", _direction));
            return step;
        }

        public override string WriteAsHTML()
        {
            string sIOSOoutputVariablesText = "";

            // For any direction other than 0 or 1, the description text stays empty.
            if (_direction == 0)
            {
          
            sIOSOoutputVariablesText = "Copy files from local folder  " + nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath + " to remote folder " + _sUserRemotePath;

             }
             if (_direction == 1)
             {
             sIOSOoutputVariablesText = "Copy files from remote folder" + _sUserRemotePath + " to local folder " + nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath ;

             }


            try
            {
                string sHtml = Properties.Resources.stage_html_template.Replace("[IOSO_NAME]", _stepName)
                                                                .Replace("[IOSO_DESC]", _stepDesc)
                                                                .Replace("[IOSO_CONTENT]", sIOSOoutputVariablesText );
                string sIco = ""; 
                // Every direction except 0 gets the download icon.
                if (_direction == 0)
                {
                     sIco = Application.StartupPath + "\\ICO\\upload.png";
                }
                else
                {
                     sIco = Application.StartupPath + "\\ICO\\download.png";
                }
                return sHtml.Replace("[IOSO_ICO]", sIco);

            }
            catch (Exception)
            {
                // This fallback runs when filling the resource template throws. It builds the same
                // name, description and content rows as inline HTML.
                string HTMLText = "<TR><TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(10) * 1).ToString() + "%\"><font face=\"Arial\" color=\"#8E8A8A\" size=2>Наименование:</font></TD>";
                HTMLText += "<TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(90) * 1).ToString() + "%\"><font face=\"Arial\" size=2 color=\"#767171\"><b>" + _stepName + "</b></font></TD></TR>";
                HTMLText += "<TR><TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(10) * 1).ToString() + "%\"><font face=\"Arial\" color=\"#8E8A8A\" size=2>Описание:</font></TD>";
                HTMLText += "<TD align=left bgcolor=\"#F0F0F0\" width=\"" + ((int)(90) * 1).ToString() + "%\"><font face=\"Arial\" size=2 color=\"#8E8A8A\"><b>" + _stepDesc + "</b></font></TD></TR>";
                HTMLText += "<TR><TD align=left width=\"" + ((int)(5) * 1).ToString() + "%\" colspan= \"3\"><font face=\"Arial\" size=1>" + sIOSOoutputVariablesText + "</font></TD></TR>";
                return HTMLText;
            }
        }

        public override bool IsRepeatRequired()
        {
            // File copy steps never ask the pipeline to repeat.
            return false;
        }


        public string Result
        {
            get { return _sResult; }
        }

        public string Error
        {
            get { return _sError; }
        }

        public int ReturnCode
        {
            get { return _iReturnCode; }
        }


        public string UserRemotePath
        {
            get { return _sUserRemotePath; }
            set { _sUserRemotePath = value; }
        }
        public int direction
        {
            get { return _direction; }
            set { _direction = value; }
        }
        public override string StepType
        {
            get { return "file"; }
        }

        public override bool PreProcess(ref Dictionary<string, string> commonVariables, List<sshFileDesc> inputFiles,List<sshFileDesc> outputFiles)
        {

            // Any other direction leaves _files as it was, which at first is an empty list.
            if (_direction == 0)
            {
                _files = inputFiles;
            }

            if (_direction == 1)
            {
                _files = outputFiles;
            }

            _commonVariables = commonVariables;
            return true;
        }


        public override bool PostProcess(ref Dictionary<string, string> commonVariables)
        {
            // Hands back the reference stored in PreProcess. This step never modifies the
            // dictionary.
            commonVariables = _commonVariables;
            return true;
        }

        private void PreprocessPath(ref string filePath)
        {
            // Each variable name found literally in the path is replaced by its value, in
            // dictionary order. For example, if the dictionary holds RUN→5, then "/data/RUN/"
            // becomes "/data/5/". A substituted value that contains another key may be replaced
            // again by a later pair.
            foreach (KeyValuePair<string, string> pair in _commonVariables)
            {
                filePath = filePath.Replace(pair.Key, pair.Value);
            }
        }
        #endregion

        public override void ResetToDefault()
        {
            // Only the remote path is reset; direction keeps its value.
            _sUserRemotePath = "";
        }

        #region Execute


        public override bool Execute()
        {
            _messenger.AddLogMessage(MessageCategory.Information, "[Execute] Execution of the file upload/download step \"" + StepName + "\"...");


            using (SftpClient sftp = new SftpClient(_conInfo))
            {
                try
                {
                    sftp.Connect();
                    // Throws if PreProcess has not run or if the work path variable is missing.
                    // Either exception is caught below and logged as a critical error.
                    string sLocalFolder = _commonVariables[nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath];
                    string sRemoteFolder = _sUserRemotePath;
                    // Replace works in one pass, so "///" becomes "//", not "/".
                    sRemoteFolder = sRemoteFolder.Replace("//", "/");
                    PreprocessPath(ref sRemoteFolder);
                    // The step timeout is given in seconds.
                    sftp.OperationTimeout = TimeSpan.FromSeconds(_iStepWorkTimeOut);
                    foreach (sshFileDesc file in _files)
                    {
                        // No separator is inserted, so a separator must come from the folder or
                        // from localPath. For example, "/home/u/run" + "\in\a.txt" gives
                        // "/home/u/run/in/a.txt" once backslashes are converted.
                        string sRemote = sRemoteFolder + file.localPath;
                        sRemote = sRemote.Replace('\\', '/');
                        string sFile = sLocalFolder + file.localPath;
                        if (_direction == 0)
                        {
                            _messenger.AddLogMessage(MessageCategory.Information, "[Execute] Upload file from " + sFile + " to " + sRemote);
                            using (Stream fileStream = File.OpenRead(sFile))
                            {
                                sftp.UploadFile(fileStream, sRemote);
                            }
                        }
                        if (_direction == 1)
                        {
                            _messenger.AddLogMessage(MessageCategory.Information, "[Execute] Download file from " + sRemote + " to " + sFile);
                            // A missing remote file raises a plain Exception. It is classified as
                            // a general SSH error, so it is logged and Execute returns false
                            // instead of throwing.
                            if (!sftp.Exists(sRemote))
                            {
                                throw new System.Exception("File " + sFile + " not found.");
                            }
                            // File.Create overwrites any existing local file.
                            using (Stream fileStream = File.Create(sFile))
                            {
                                sftp.DownloadFile(sRemote, fileStream);
                            }
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    string sErrText = "";
                    // Network-level failures, such as timeouts and dropped connections, go up to
                    // the caller. Every other failure is logged and ends the step with false.
                    if (sshHelper.GetIOSONetErrorBySSHExcept(ex, out sErrText) == nmSharedConst.nmNetworkLibErrCodes.nmNetLibErrSSHnetError)
                    {
                        throw ex;
                    }
                    else
                    {
                        _messenger.AddLogMessage(MessageCategory.CriticalError, "[Execute] Critical error: " + sErrText);
                        return false;
                    }
                }
                finally
                {
                    sftp.Disconnect();
                }
            }

            return true;
        }

        #endregion
    }   
}
