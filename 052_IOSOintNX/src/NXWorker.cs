/*
 * Drives one run of the NX integration as a file-based worker. Start reads the command line,
 * clears old out.dat, log.dat and status.dat, and picks a mode; the setup and rebuild modes end by
 * killing any NX process launched for remote work. With a hidden window, evaluation and
 * enumeration run in-process through the local helpers; with a shown window, jobs go to a separate
 * NX process through nmNXRemote. Each mode reports through log.dat and status.dat, and these are
 * only created when absent, so whichever result is written first stays. The static stop flag is
 * shared by the console control handler, the stop.sgn check and the polling loop.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using TaltaRen;

namespace IOSOintNX
{
    public class NXWorker
    {
        static string _sStartNXStageMutex = "8F60-66544D93296StartNX";

        /// <summary>
        /// in.dat and out.dat are the input and result files for rebuilds; in_out.dat is the
        /// template path handed to project enumeration in setup mode.
        /// </summary>
        string _sInDatFilePath = Application.StartupPath + "\\in.dat";
        string _sOutDatFilePath = Application.StartupPath + "\\out.dat";
        string _sParamsTemplate = Application.StartupPath + "\\in_out.dat";

        /// <summary>
        /// log.dat holds the last error text, or "empty" on success; status.dat holds the numeric
        /// status code; stop.sgn, when present, ends the polling loop.
        /// </summary>
        string _sErrFilePath = Application.StartupPath + "\\log.dat";
        string _sStatusFilePath = Application.StartupPath + "\\status.dat";
        string _sStopSignalFilePath = Application.StartupPath + "\\stop.sgn";

        /// <summary>
        /// Static so BreakWork, called from the console control handler, can stop the worker
        /// without an instance; once set, Start and RunForEachCallMode return at once.
        /// </summary>
        static bool _bStartClose = false;

        /// <summary>
        /// The project file name from /PRJ= is resolved against the startup folder, while /INSTL=
        /// gives a full path used as is.
        /// </summary>
        string _sNX_ProjectFileName = "";
        string _sNX_ProjectFullPathName = "";

        bool _iosoRunForUser = false;

        bool _iosoRunForFirstCall = false;

        bool _bIsSetupMode = false;
        bool _bIsInstallMode = false;
        bool _bShowGui = false;

        /// <summary>
        /// Export flags and target paths set by /IGES=, /PSLD=, /STP= and /IMG=; setup mode passes
        /// them to enumeration.
        /// </summary>
        bool _bSaveIGES = false;
        bool _bSaveParasolid = false;
        bool _bSaveSTEP = false;
        bool _bSaveScreenShoot = false;

        string _IGESFileName = "";
        string _ParasolidFileName = "";
        string _STEPFileName = "";
        string _ScreenShootFileName = "";

        static Mutex mutex;

        public NXWorker()
        { 
        }

        /// <summary>
        /// Prints the message and overwrites log.dat with it in the system default encoding, so the
        /// file holds one message only.
        /// </summary>
        public void WriteErrMsg(string sErrMsg)
        {
            System.Console.WriteLine("Error message: " + sErrMsg);
            using (StreamWriter oPathFile = new StreamWriter(this._sErrFilePath, false, System.Text.Encoding.Default))
            {
                oPathFile.WriteLine(sErrMsg);
                oPathFile.Close();
            }
        }

        /// <summary>
        /// Returns 1 once nmThreadHlpr.WaitFile reports in.dat, after removing the previous
        /// log.dat; otherwise returns 0.
        /// </summary>
        int InitModel()
        {
            if (!nmThreadHlpr.WaitFile(_sInDatFilePath,50))
                return 0;

            System.IO.File.Delete(_sErrFilePath);
            return 1;
        }

        /// <summary>
        /// Serves many rebuilds in one process: loops until the stop flag is set, rebuilding
        /// whenever in.dat is reported, and leaves at the first failed rebuild.
        /// </summary>
        public void RunForFirstCallMode()
        {
            try
            { 
                System.Console.WriteLine("Start loop...");
                while(false == _bStartClose)
                {
                    // When stop.sgn exists this sets the stop flag, but the current iteration
                    // still checks in.dat before the loop ends.
                    CheckQuitFile();

                    if (nmThreadHlpr.WaitFile(_sInDatFilePath, 50))
                    {
                        nmNXHelper.Err = RebuildProject(_sInDatFilePath, _sOutDatFilePath);
                        if (nmNXHelper.Err.iErrCode != (int)nmNXHelper.NXErrorCodes.cNoError_ErrCode)
                        {
                            ErrorExit(nmNXHelper.Err.sErrMsg, nmNXHelper.Err.iErrCode);
                            return;
                        }
                    }
                }

                System.Console.WriteLine("End loop...");
            }
            catch (System.Exception e)
            {
                ErrorExit(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
            }
            // Reached after a normal loop end and also after a caught exception; since it only
            // writes missing files, an error already recorded by ErrorExit is kept.
            WriteOkExitMsg();
        }

        /// <summary>
        /// Performs a single rebuild of in.dat into out.dat, removing log.dat first so the reported
        /// result belongs to this call only.
        /// </summary>
        public void RunForEachCallMode()
        {
            try
            {
                System.IO.File.Delete(_sErrFilePath);

                if (_bStartClose)
                    return;

                nmNXHelper.Err = RebuildProject(_sInDatFilePath, _sOutDatFilePath);
                if (nmNXHelper.Err.iErrCode != (int)nmNXHelper.NXErrorCodes.cNoError_ErrCode)
                {
                    ErrorExit(nmNXHelper.Err.sErrMsg,nmNXHelper.Err.iErrCode);
                    return;
                }

                WriteOkExitMsg();
            }
            catch (System.Exception e)
            {
                ErrorExit(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
                return;
            }
        }

        /// <summary>
        /// With a shown window the job goes to the external NX process and its answer becomes the
        /// result; otherwise the helper's ShowGUI is set to false and the local evaluator runs on
        /// the in.dat and out.dat paths.
        /// </summary>
        private nmNXHelper.NXErrorDesc RebuildProject(string inputFile, string outputFile)
        {
            if(_bShowGui)
            {
                nmNXRemote.RebuildProject(inputFile, outputFile);
                return nmNXRemote.Err;
            }

            nmNXHelper.ShowGUI = _bShowGui;
            return nmNXLocalEvaluator.RebuildProject(_sInDatFilePath, _sOutDatFilePath);
        }

        /// <summary>
        /// Same split as RebuildProject: the remote path gets the project path argument, while the
        /// local enumerator gets _sNX_ProjectFileName.
        /// </summary>
        private nmNXHelper.NXErrorDesc EnumProject(string sFullPath2NXProject, string sFullPath2ProjectTemplate, AdditParams prms)
        { 
            if(_bShowGui)
            {
                nmNXRemote.EnumProject(sFullPath2NXProject, sFullPath2ProjectTemplate, prms);
                return nmNXRemote.Err;
            }

            nmNXHelper.ShowGUI = _bShowGui;
            return nmNXLocalEnumerator.EnumProject(_sNX_ProjectFileName, sFullPath2ProjectTemplate, prms);
        }
        /// <summary>
        /// Copies the export options collected from the command line into AdditParams and
        /// enumerates the project, with in_out.dat as the template path.
        /// </summary>
        public void RunSetupProjectMode()
        {
            try
            {
                AdditParams stAdditParamsalt = default(AdditParams);
                stAdditParamsalt.bSaveIGES_mode = _bSaveIGES;
                stAdditParamsalt.bSaveParaSolid_mode = _bSaveParasolid;
                stAdditParamsalt.bSaveSTEP_mode = _bSaveSTEP;
                stAdditParamsalt.bSaveScreenShoot = _bSaveScreenShoot;
                stAdditParamsalt.sIGESFilePath = _IGESFileName;
                stAdditParamsalt.sParasolidFilePath = _ParasolidFileName;
                stAdditParamsalt.sSTEPFilePath = _STEPFileName;
                stAdditParamsalt.sScreenShootFilePath = _ScreenShootFileName;
              
                nmNXHelper.Err = EnumProject(_sNX_ProjectFileName, _sParamsTemplate, stAdditParamsalt);
                if (nmNXHelper.Err.iErrCode != (int)nmNXHelper.NXErrorCodes.cNoError_ErrCode)
                {
                    ErrorExit(nmNXHelper.Err.sErrMsg, nmNXHelper.Err.iErrCode);
                    return;
                }
                WriteOkExitMsg();
            }
            catch (System.Exception e)
            {
                ErrorExit(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
            }
        }
        /// <summary>
        /// Scans every argument, including the executable path that GetCommandLineArgs puts first.
        /// Upper-casing makes switches case-insensitive, but values are cut from the original
        /// argument after its first '=', so path casing survives; e.g. "-prj=Model.prt" turns on
        /// setup mode with StartupPath + "\Model.prt". A repeated switch keeps its last value.
        /// </summary>
        private void InitWorkModeFromCommandLineArgs()
        {
            string[] commandLineArgs = System.Environment.GetCommandLineArgs();
            foreach (string arg in commandLineArgs)
            { 
                string argUpperCase = arg.ToUpper();
                
                // These switches must match the whole argument; continue skips the substring
                // checks below.
                switch(argUpperCase)
                {
                    case "/IOSORUNFORUSER":
                        _iosoRunForUser = true;
                        continue;
                    case "-RFC":
                    case "/RFC":
                        _iosoRunForFirstCall = true;
                        System.Console.WriteLine("RunFirstCall mode");
                        continue;
                }
                
                // The remaining switches are found anywhere in the argument, tested in this order,
                // and only the first matching branch applies.
                if ((-1 != argUpperCase.LastIndexOf("/PRJ=")) || (-1 != argUpperCase.LastIndexOf("-PRJ=")))
                {
                    _bIsSetupMode = true;
                    _sNX_ProjectFileName = Application.StartupPath + "\\" + arg.Substring(arg.IndexOf('=') + 1);
                }
                else if ((-1 != argUpperCase.LastIndexOf("/INSTL=")) || (-1 != argUpperCase.LastIndexOf("-INSTL=")))
                {
                    _bIsInstallMode = true;
                    _sNX_ProjectFullPathName = arg.Substring(arg.IndexOf('=') + 1);
                }
                else if ((-1 != argUpperCase.LastIndexOf("/IGES=")) || (-1 != argUpperCase.LastIndexOf("-IGES=")))
                {
                    _bSaveIGES = true;
                    _IGESFileName = arg.Substring(arg.IndexOf('=') + 1);
                }
                else if ((-1 != argUpperCase.LastIndexOf("/PSLD=")) || (-1 != argUpperCase.LastIndexOf("-PSLD=")))
                {
                    _bSaveParasolid = true;
                    _ParasolidFileName = arg.Substring(arg.IndexOf('=') + 1);
                }
                else if ((-1 != argUpperCase.LastIndexOf("/STP=")) || (-1 != argUpperCase.LastIndexOf("-STP=")))
                {
                    _bSaveSTEP = true;
                    _STEPFileName = arg.Substring(arg.IndexOf('=') + 1);
                }
                else if ((-1 != argUpperCase.LastIndexOf("/IMG=")) || (-1 != argUpperCase.LastIndexOf("-IMG=")))
                {
                    _bSaveScreenShoot = true;
                    _ScreenShootFileName = arg.Substring(arg.IndexOf('=') + 1);
                }
            }
        }

        public void Start()
        {
            if (_bStartClose)
                return;

            InitWorkModeFromCommandLineArgs();

            System.Console.WriteLine("Worker start...");

            System.IO.File.Delete(_sOutDatFilePath);
            System.IO.File.Delete(_sErrFilePath);
            System.IO.File.Delete(_sStatusFilePath);

            winAPIsupport.STARTUPINFO si;
            si= new winAPIsupport.STARTUPINFO();
            si.cb = System.Runtime.InteropServices.Marshal.SizeOf(si);
            winAPIsupport.GetStartupInfo(out si); 

            // A zero wShowWindow (SW_HIDE) selects local, in-process work; any other value selects
            // the remote NX process.
            _bShowGui = si.wShowWindow == 0? false : true;

            // Screenshots need a visible NX, so they are refused with status 1 when the worker
            // runs hidden.
            if(!_bShowGui & _bSaveScreenShoot)
            {
                ErrorExit("To generate a screenshot, the \"Show GUI\" mode is required. Is configured in the properties of the model.", 1);
                return;
            }

            // Mode precedence is run-for-user, then install, then setup, then the polling loop,
            // then a single rebuild. Run-for-user opens the project in NX and blocks until that
            // session closes.
            if (_iosoRunForUser)
            {
                if (false == nmNXRemote.OpenProject(_sNX_ProjectFileName))
                {
                    ErrorExit(nmNXRemote.Err.sErrMsg, nmNXRemote.Err.iErrCode);
                    return;
                }
                WriteOkExitMsg();
                return;
            }

            if (_bIsInstallMode)
            {
                RunIstallMode();
                return;
            }

            // Only these three modes can reach the remote job path that launches NX, so only they
            // are wrapped in the finally that kills it.
            try
            {
                if(_bIsSetupMode)
                {
                    RunSetupProjectMode();
                }
                else if(_iosoRunForFirstCall)
                {
                    RunForFirstCallMode();
                }
                else
                {
                    RunForEachCallMode();
                }
            }
            finally
            {
                nmNXRemote.KillNX();
            }
        }

        /// <summary>
        /// Checks that the folder and project file from /INSTL= exist, each failure giving status
        /// 1, then copies this executable into the project folder, overwriting an existing copy.
        /// </summary>
        private void RunIstallMode()
        {
            string sProjectDir = Path.GetDirectoryName(_sNX_ProjectFullPathName);
            if (false == System.IO.Directory.Exists(sProjectDir))
            {
                ErrorExit("Не найдена  папка " + sProjectDir + ".", 1);
                return;
            }

            if (false == System.IO.File.Exists(_sNX_ProjectFullPathName))
            {
                ErrorExit("Не найден проект " + _sNX_ProjectFullPathName + ".", 1);
                return;
            }

            string dstFileName = sProjectDir + "\\" + Path.GetFileName(Application.ExecutablePath);
            try
            {
                File.Copy(Application.ExecutablePath, dstFileName, true); 
            }
            catch (System.Exception e)
            {
                ErrorExit(e.Message, (int)nmNXHelper.NXErrorCodes.eException_ErrCode);
                return;
            }

            WriteOkExitMsg();
        }

        /// <summary>
        /// Fills in "empty" and the no-error code only where nothing was written yet, so it never
        /// overwrites an earlier error.
        /// </summary>
        private void WriteOkExitMsg()
        {
            if (!System.IO.File.Exists(_sErrFilePath))
                WriteErrMsg("empty");

            if (!System.IO.File.Exists(_sStatusFilePath))
                WriteStatusCode((uint)nmNXHelper.NXErrorCodes.cNoError_ErrCode);
        }
        /// <summary>
        /// Forces two collections around pending finalizers before writing results. In run-for-user
        /// mode missing out.dat and in.dat get an "empty" placeholder; in setup mode in_out.dat is
        /// always overwritten with "empty". Log and status are written only if absent, so the first
        /// reported error wins.
        /// </summary>
        private void ErrorExitBase(string sErrMsg, int uiStatusCode)
        {
            System.GC.GetTotalMemory(true);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();

            if (_iosoRunForUser)
            {
                if (false == System.IO.File.Exists(_sOutDatFilePath))
                    System.IO.File.WriteAllText(_sOutDatFilePath, "empty");
                if (false == System.IO.File.Exists(_sInDatFilePath))
                    System.IO.File.WriteAllText(_sInDatFilePath, "empty");
            }

            if (_bIsSetupMode)
            {
                System.IO.File.WriteAllText(_sParamsTemplate, "empty");
            }

            if (!System.IO.File.Exists(_sErrFilePath))
                WriteErrMsg(sErrMsg);
            if (!System.IO.File.Exists(_sStatusFilePath))
                WriteStatusCode(uiStatusCode);
        }
        private void ErrorExit(string sErrMsg, int uiStatusCode)
        {
            ErrorExitBase(sErrMsg, uiStatusCode);
        }

        /// <summary>
        /// Overwrites status.dat with the decimal code on a single line.
        /// </summary>
        public void WriteStatusCode(int iStatusCode)
        {
            using (StreamWriter oPathFile = new StreamWriter(this._sStatusFilePath, false, System.Text.Encoding.Default))
            {
                oPathFile.WriteLine(iStatusCode.ToString());
                oPathFile.Close();
            }
        }

        public void WriteStatusCode(uint uiStatusCode)
        {
            WriteStatusCode((int)uiStatusCode);
        }
        /// <summary>
        /// Only sets the static flag, so the console control handler thread can request a stop; the
        /// polling loop sees it on its next check.
        /// </summary>
        public static void BreakWork()
        {
            nmNXIntegratorUtils.Append2Log("Break work...");
            _bStartClose = true;
        }

        /// <summary>
        /// Returns true when stop.sgn is absent; otherwise requests a stop and returns false.
        /// </summary>
        bool CheckQuitFile()
        {
            if (!System.IO.File.Exists(this._sStopSignalFilePath))
                return true;

            BreakWork();

            return false;
        }

        /// <summary>
        /// Final shutdown: sets the stop flag, releases NX through nmNXHelper when it was
        /// initialized, forces collection with finalizers, then releases and closes the static
        /// mutex if one is set.
        /// </summary>
        public void StopWork()
        {
            _bStartClose = true;

            if (nmNXHelper.IsInitialized())
                nmNXHelper.ReleaseNX();

            System.GC.GetTotalMemory(true);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
        }
    }
}
