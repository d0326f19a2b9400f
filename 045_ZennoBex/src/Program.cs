/*
 * Runs as a console helper that drives ANSYS Workbench for the calling program and picks one path
 * from its command line: open a project interactively, copy its own folder into a project folder,
 * register with a local manager process over TCP and wait for it, or fill an embedded Python
 * template and run Workbench with it. Results travel through files beside the executable: in.dat
 * and out.dat for data, logIntModule.dat for the last error text, status.dat for a numeric status
 * and internal.log for a running trace. Arguments are parsed before settings are loaded, because a
 * path given on the command line stops the search of environment variables and properties.ini.
 * Errors go through ErrorExitBase, which writes a status once and raises the shared m_bExitNeed
 * flag; the 200 ms wait loops and the console control handler both use that flag to stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelvoFen;
using IOSOintNX;

namespace ZennoBex
{
    /// <summary>
    /// Модуль связи LORNETRO c ANSYS. 
    /// Выполняет все необходимые операции по инициации и управлению внешним процессом ANSYS.
    /// Запускается из LORNETRO как внешний процесс.
    /// Connection module between LORNETRO and ANSYS.
    /// It does all the necessary operations for initiation and management of the external process of ANSYS.
    /// Externally runs from LORNETRO.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Raised by ErrorExitBase and by the console control handler, which Windows calls on a
        /// separate thread; the wait loops poll it every 200 ms, and WaitProcess treats it as
        /// "already exited".
        /// </summary>
        private static bool m_bExitNeed = false;

        /// <summary>
        /// Full path of the Workbench launcher. It stays empty until a /P2WB= argument, a machine
        /// environment variable or a wb1| line in properties.ini fills it, and in calc mode the
        /// third line of in.dat can replace it.
        /// </summary>
        private static string _sAnsysWorkBenchPath = "";
        //properties.ini supposed to be near ZennoBex.exe
        private static string _sPropertiesFileName = Application.StartupPath + @"\properties.ini";
        //in current set up is supposed to be near ZennoBex.exe
        //the path to which controlled by set-up script
        private static string _sLogFileNameAnsys = Application.StartupPath + @"\logANSYS.dat";

        /// <summary>
        /// WriteErrMsg overwrites this file, so it holds only the last error, or the word empty
        /// that WriteExitMsg writes on success.
        /// </summary>
        private static string _sLogFileNameModule = Application.StartupPath + @"\logIntModule.dat";

        /// <summary>
        /// The first status written in a run stays, because both ErrorExitBase and WriteExitMsg
        /// write only when this file does not exist yet.
        /// </summary>
        private static string _sStatusFileName = Application.StartupPath + @"\status.dat";

        /// <summary>
        /// Calc mode reads in.dat; a setup run deletes both files before it starts, and a calc run
        /// deletes only out.dat.
        /// </summary>
        private static string _sInputFileName = Application.StartupPath + @"\in.dat";
        private static string _sOutputFileName = Application.StartupPath + @"\out.dat";

        /// <summary>
        /// The embedded resource is named "ZennoBex.Properties." plus this name, and the filled-in
        /// copy is written under the same name in the startup folder.
        /// </summary>
        private static string _sSetupParamsFileName = @"setupParams.py";
        private static string _sUpdateParamsFileName = @"updateParams.py";

        private static string _sSetupParamsFilePath = Application.StartupPath + @"\" + _sSetupParamsFileName;
        private static string _sUpdateParamsFilePath = Application.StartupPath + @"\" + _sUpdateParamsFileName;

        /// <summary>
        /// Set by /INSTL= as given and used only by install mode; the file name below is set by
        /// /PRJ= and is always rebased onto the startup folder.
        /// </summary>
        private static string _sANSYS_WB_ProjectFullPathName = "";
        private static string _sANSYS_WB_ProjectFileName = "";

        /// <summary>
        /// Placeholders in the template text that are replaced with real values before the script
        /// is written; the setup template gets all seven, and the update template gets only the
        /// first five.
        /// </summary>
        const string sProjectFileNameMark = "LORNETRO_ANSYS_WB_PFN_MARK";
        const string sInputFileNameMark = "LORNETRO_ANSYS_IFN_MARK";
        const string sOutputFileNameMark = "LORNETRO_ANSYS_OFN_MARK";
        const string slogFileNameMark = "LORNETRO_ANSYS_LFN_MARK";
        const string sStatusFileNameMark = "LORNETRO_ANSYS_SFN_MARK";
        const string sPath2Ansys = "LORNETRO_ANSYS_P2A_MARK";
        const string apDefaultSettingMark = "LORNETRO_ANSYS_APDEF_MARK";

        private static bool _bIsW64 = false;
        /// <summary>
        /// Main checks open mode first, then install mode, then RSM mode; setup versus calc matters
        /// only in the non-RSM branch and, inside RSM mode, for the session ID and the node work
        /// mode.
        /// </summary>
        private static bool _bIsSetupMode = false;
        private static bool _bIsInstallMode = false;
        private static bool _bIsOpenMode = false;
        /// <summary>
        /// Main sets this to true for every run and no argument clears it, so Workbench gets -B and
        /// a hidden window.
        /// </summary>
        private static bool _bHiddenMode = false;

        //since 8.06.2020
        private static bool _bIsRSMMode = false;
        /// <summary>
        /// Replaces the APDEF marker in the setup script only; /AP= overwrites it with whatever
        /// follows the equals sign, unchecked.
        /// </summary>
        private static string _apDefaultSetting = "0|1|0";
        /// <summary>
        /// Sent in the registration packet; /PNODE= parses it with Convert.ToInt32, so a
        /// non-numeric value throws and ends in Main's catch with status 1.
        /// </summary>
        private static int _iNodeParallelCalcCount = 1;

        /// <summary>
        /// A new GUID in setup mode, otherwise the /ID= value; StartRSMMode stops with status 1 if
        /// it is still empty.
        /// </summary>
        private static string _sCalcSessionID = "";

        private static bool _bIsLastPointOnIteration = false;

        /// <summary>
        /// Read from the first four bytes of the manager's registration answer; WaitRSMManager does
        /// nothing while it is zero or negative.
        /// </summary>
        private static int _iMasterPID = -1;

        /// <summary>
        /// Named mutex used only as a probe, to see whether the manager already holds it.
        /// </summary>
        private static string _AMModuleMutexID = "670C3F92-3F8F-4ABE-B11B-3C03334BF3C5";

        private static Process _rsModeMasterProcess = null;

        private static winAPIsupport.ConsoleCtrlDelegate _consoleHandler = null;

        static void Main(string[] args)
        {
            WriteLogMsg("LORNETRO <-> ANSYS integration module. Version 3.0.");
            try
            {
                //Install the handler
                _consoleHandler = new winAPIsupport.ConsoleCtrlDelegate(ConsoleCtrlCheck);
                // The delegate is held in a static field, so the callback target stays
                // reachable while the process runs.
                if (!winAPIsupport.SetConsoleCtrlHandler(_consoleHandler, true)) { ErrorExit("SetConsoleCtrlHandler - fail", 1); WriteLogMsg("SetConsoleCtrlHandler - fail"); return; }

                WriteLogMsg("SetConsoleCtrlHandler - ok");

                // Removing old outputs first lets WriteExitMsg and ErrorExitBase tell whether this
                // run has already written a log or a status; internal.log is not removed, so it
                // grows across runs.
                File.Delete(_sLogFileNameModule);
                File.Delete(_sLogFileNameAnsys);
                File.Delete(_sStatusFileName);

                winAPIsupport.STARTUPINFO siInfo = new winAPIsupport.STARTUPINFO();
                siInfo.cb = Marshal.SizeOf(siInfo);
                winAPIsupport.GetStartupInfo(out siInfo); //in ANSYS environment value dwFlags получаем 0x00000108
                // Forced on regardless of the startup info, so the -B key and
                // ProcessWindowStyle.Hidden are used.
                _bHiddenMode = true;

                // Must run before LoadProgramSettings: a non-empty path from /P2WB= makes that
                // method return at once.
                InitWorkModeFromCommandLineArgs();

                LoadProgramSettings();

                // Example: with /P2WB=auto the path stays empty, the search runs, and if no
                // variable or properties line yields a launcher the run ends here with status 1.
                if (_sAnsysWorkBenchPath == "") { ErrorExit(@"The path to the executable file of Ansys WorkBench is not specified. ANSYS not found?", 1); return; }

                // Open mode starts Workbench with -f and the project file, and blocks until it
                // closes; no script is generated and the exit flag is not polled.
                if (_bIsOpenMode)
                {
                    //режим отладки для разработчика
                    if (!File.Exists(_sANSYS_WB_ProjectFileName)) { ErrorExit(@"Module was run in the mode of parameter setting, but the project file Ansys WorkBench is not found by specified path " + _sANSYS_WB_ProjectFileName + @".", 1); return; }
                    Process processOpt = Process.Start(_sAnsysWorkBenchPath, @"-f """ + _sANSYS_WB_ProjectFileName + @"""");
                    if (processOpt != null && !processOpt.HasExited)
                    {
                        processOpt.WaitForExit();
                    }
                    WriteExitMsg();
                    return;
                }

                if (_bIsInstallMode)
                {
                    RunIstallMode();
                    return;
                }

                // RSM mode does not start Workbench here. It registers with the manager, then
                // waits for the manager's process to end.
                if (_bIsRSMMode)
                {
                    if (!StartRSMMode()) { return; }
                    WaitRSMManager();
                }
                else
                {
                    Process processOpt = null; //на случай, если module was run in the mode of input-output info got
                                               //If module was run in the mode of parameter setting

                    //перезапускает внешнюю общепроектную программу ANSYS Workbench
                    if (_bIsSetupMode)
                        processOpt = RunSetupProjectMode();
                    else
                        processOpt = RunCalcProjectMode();
                    // A null result means ErrorExitBase has already written the log and status 1,
                    // so returning here keeps that status.
                    if (null == processOpt) { return; }  //if incorrect args or path or mode or file - may be Null
                    WaitWbCalc(processOpt);
                }
                // Writes status 0 only when no earlier step wrote a status.
                WriteExitMsg();
            }
            catch (Exception e)
            {
                // Anything thrown above, such as a bad /PNODE= value or a failed file operation,
                // is logged to internal.log and the module log; status 1 is written unless a
                // status already exists.
                WriteLogMsg("Critical error: " + e.Message + "\n\rStack: " + e.StackTrace);
                ErrorExit("Critical error: " + e.Message + "\n\rStack: " + e.StackTrace, 1);
            }
            WriteLogMsg("Exit. Bye!");
        }

        /// <summary>
        /// Copies every file in the executable's folder, but not its subfolders, into the folder of
        /// the /INSTL= project, overwriting files of the same name.
        /// </summary>
        private static void RunIstallMode()
        {
            string sProjectPath = Path.GetDirectoryName(_sANSYS_WB_ProjectFullPathName);

            if (!Directory.Exists(sProjectPath))
            {
                ErrorExit(@"Module was run in the mode of parameter setting, but the project file Ansys WorkBench is not found by specified path " 
                    + _sANSYS_WB_ProjectFileName + @".", 1);
                return;
            }

            if (!File.Exists(_sANSYS_WB_ProjectFullPathName))
            {
                ErrorExit(@"Module was run in the mode of parameter setting, but the project file Ansys WorkBench is not found by specified path " 
                    + _sANSYS_WB_ProjectFileName + @".", 1);
                return;
            }

            //Copy all current folder content to the project folder
            string[] fileList = Directory.GetFiles(Application.StartupPath);
            // File.Copy with overwrite set to true replaces existing files; a locked target throws
            // and ends in Main's catch.
            for (int i = 0; i < fileList.Length; i++)
            {
                string sCurFileSubPath = sProjectPath + @"\" + Path.GetFileName(fileList[i]);
                File.Copy(fileList[i], sCurFileSubPath, true);
            }

            WriteExitMsg();
        }

        /// <summary>
        /// Returns true when another process already holds the named mutex.
        /// </summary>
        private static bool AMModuleInstanceExists()
        {
            bool bMutexExists = false;
            // The out value is true only when this call created the mutex, so the result is its
            // negation: created here means no instance was running.
            Mutex m = new Mutex(false, _AMModuleMutexID, out bMutexExists);
            // Closing at once drops this process's handle, so the probe itself does not keep the
            // mutex alive.
            m.Close();
            return !bMutexExists;
        }

        /// <summary>
        /// Starts WelvoFen.exe from the startup folder when no instance holds the mutex, picks the
        /// session ID, and registers this node; false means an error status has already been
        /// written.
        /// </summary>
        private static bool StartRSMMode()
        {
            if (!AMModuleInstanceExists())
            {
                //try run am module
                string sAMExePath = Application.StartupPath + @"\WelvoFen.exe";
                if (!Directory.Exists(Path.GetDirectoryName(sAMExePath)))
                {
                    ErrorExit(@"WelvoFen.exe is not run and not found by specified path " + sAMExePath + @".", 1);
                    return false;
                }

                if (!File.Exists(sAMExePath))
                {
                    ErrorExit(@"WelvoFen.exe is not run and not found by specified path " + sAMExePath + @".", 1);
                    return false;
                }

                // Not waited for; RegisterSlaveNode connects right after. The manager gets the
                // quoted startup folder as its only argument.
                Process.Start(new ProcessStartInfo(sAMExePath, "\"" + Application.StartupPath + "\"") { UseShellExecute = false });
            }

            // Setup mode makes a fresh session ID; calc mode must have received one through /ID=.
            if (_bIsSetupMode) { _sCalcSessionID = Guid.NewGuid().ToString(); }

            if (_sCalcSessionID == "") { ErrorExit("System error: not found calc session ID", 1); return false; }

            //подключаемся к активному РСМ-менеджеру или запускаем его сами, 
            //не пытаемся подключиться по сети, только локально, т.к. может быть bottlenec на РСМ, перезапустим его при необходимости
            return RegisterSlaveNode((uint)(_bIsSetupMode ? 1 : 2));
        }

        /// <summary>
        /// регистрирует в РСМ-менеджере локальный узел расчёта, готовый к расчётам (когда workMode = 2)
        /// или получает задание на расчёт проекта со всеми его настройками до режима запуска WB (когда workMode = 1)
        /// </summary>
        /// <param name="uiMode"> 1 - зарегистрироваться, если ждёт при workMode = 2; 2 - получить задание на расчёт</param>
        /// <returns>true - если всё хорошо, false - если есть какие-то ошибки</returns>
        private static bool RegisterSlaveNode(uint uiMode)
        {
            // Serializes a RegisterNode, sends it to port 27933 on localhost, and stores the
            // manager's PID from the reply; any send or receive failure becomes status 1 and
            // false.
            RegisterNode thisNode;
            // Mode 1, used for setup, sends the project file; mode 2, used for calc, sends the
            // startup folder with a trailing backslash.
            thisNode.sPath = uiMode == 1 ? _sANSYS_WB_ProjectFileName : Application.StartupPath + @"\";
            thisNode.pid = Process.GetCurrentProcess().Id;
            thisNode.sSessionID = _sCalcSessionID;
            thisNode.NodeParallelCalcCount = _iNodeParallelCalcCount;
            thisNode.nodeWorkMode = uiMode;
            thisNode.IsHidden = _bHiddenMode;
            thisNode.IsLast = _bIsLastPointOnIteration;

            byte packetType = sigmaSimpleNetPacketTypes.packetTryRegister;

            // DataContractSerializer writes the [Serializable] struct's fields as XML;
            // SendRequestAndGetAnswer sends those bytes after a one-byte packet type and a
            // four-byte length.
            System.Runtime.Serialization.DataContractSerializer ser = new System.Runtime.Serialization.DataContractSerializer(typeof(RegisterNode));
            System.IO.MemoryStream bytesStream = new System.IO.MemoryStream();
            byte[] barrAnswer = null;
            try
            {
                ser.WriteObject(bytesStream, thisNode);
                bytesStream.Flush();
                bytesStream.Position = 0;
                byte[] arrData = bytesStream.ToArray();

                //processing
                barrAnswer = sigmaNetworkHelper.SendRequestAndGetAnswer("localhost", 27933, ref packetType, arrData);

            }
            catch (Exception e)
            {
                ErrorExit("System error: bad network request or answer. Message: " + e.Message, 1);
                return false;
            }

            // The helper overwrites packetType with the reply's type byte, so any reply other than
            // the register answer counts as failure.
            if (packetType != sigmaSimpleNetPacketTypes.packetTryRegisterAnswer) { ErrorExit("System error: bad network request or answer.", 1); return false; }

            // The first four bytes, in machine byte order, are the manager's PID, which
            // WaitRSMManager later watches.
            _iMasterPID = BitConverter.ToInt32(barrAnswer, 0);

            return true;
        }

        //in safety copy show possible error in module or file
        private static Process RunSetupProjectMode()
        {
            // Checks the launcher and the /PRJ= project first, then fills the setup template and
            // starts Workbench with it.
            if (!File.Exists(_sAnsysWorkBenchPath))
            {
                ErrorExit(@"The executable file RunWB32.exe is not found by specified path " + _sAnsysWorkBenchPath 
                    + @". Specify the correct path to ANSYS in additional settings from LORNETRO GUI.", 1);
                return null;
            }
            if (!File.Exists(_sANSYS_WB_ProjectFileName))
            {
                ErrorExit(@"Module was run in the mode of parameter setting, but the project file Ansys WorkBench is not found by specified path " 
                    + _sANSYS_WB_ProjectFileName + @".", 1);
                return null;
            }

            // Clears the exchange files so that no stale data from an earlier run is left for the
            // script or the caller.
            File.Delete(_sInputFileName);
            File.Delete(_sOutputFileName);
            //подготовка скрипта настройки параметрической общепроектной программы ANSYS WB
            string resourceCnt = "";

            try
            {
                // Example: the resource name is "ZennoBex.Properties.setupParams.py"; if the
                // resource is missing, the reader constructor throws and the catch ends the run
                // with status 1.
                using (StreamReader streamReader = new StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZennoBex.Properties." + _sSetupParamsFileName)))
                {
                    resourceCnt = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
            catch (Exception e) { ErrorExit(@"System error: The module was run in the mode of parameter setting, but resource " 
                + _sSetupParamsFilePath + @" has not been extracted. Get in contact with developers of LORNETRO. System message: " + e.Message, 1); return null; }
            // String.Replace swaps every occurrence of each marker, so one marker may appear
            // several times in the template.
            resourceCnt = resourceCnt.Replace(sProjectFileNameMark, _sANSYS_WB_ProjectFileName);
            resourceCnt = resourceCnt.Replace(sInputFileNameMark, _sInputFileName);
            resourceCnt = resourceCnt.Replace(sOutputFileNameMark, _sOutputFileName);
            resourceCnt = resourceCnt.Replace(slogFileNameMark, _sLogFileNameAnsys);
            resourceCnt = resourceCnt.Replace(sStatusFileNameMark, _sStatusFileName);
            resourceCnt = resourceCnt.Replace(sPath2Ansys, _sAnsysWorkBenchPath);
            resourceCnt = resourceCnt.Replace(apDefaultSettingMark, _apDefaultSetting);
            // Written as UTF-16 with a byte order mark in the startup folder, overwriting the
            // previous copy; ErrorExitBase deletes it on any later error.
            File.WriteAllText(_sSetupParamsFilePath, resourceCnt, Encoding.Unicode);
            string sWbCmdLineArgs = "";
            // -R passes the generated script to Workbench; -B is used in hidden mode, which Main
            // always sets, and -X otherwise.
            if (_bHiddenMode) { sWbCmdLineArgs = @"-B  -R""" + _sSetupParamsFilePath + @""""; }
            else { sWbCmdLineArgs = @"-X  -R""" + _sSetupParamsFilePath + @""""; }
            return RunWorkBench(sWbCmdLineArgs);
        }

        //in safety copy show possible error in module or file
        private static Process RunCalcProjectMode()
        {
            // Calc mode fills the update template from in.dat and starts Workbench with it; in.dat
            // must exist.
            if (!File.Exists(_sInputFileName))
            {
                ErrorExit(@"The module was run in the mode of parameter setting but input file is not found by specified path " 
                    + _sInputFileName + @". Run the module with correctly specified path to input file.", 1);
                return null;
            }

            File.Delete(_sOutputFileName);
            //подготовка скрипта настройки параметрической общепроектной программы ANSYS WB
            string resourceCnt = "";

            try
            {
                using (StreamReader streamReader = new StreamReader(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ZennoBex.Properties." + _sUpdateParamsFileName)))
                {
                    resourceCnt = streamReader.ReadToEnd();
                    streamReader.Close();
                }
            }
            catch (Exception e)
            {
                ErrorExit(@"System error: The module was run in the mode of parameter setting , but resource " + _sUpdateParamsFilePath 
                    + @" has not been extracted. Get in contact with developers of LORNETRO. System message: " + e.Message, 1); return null;
            }

            // The first read, with the default encoding detection, needs at least two lines; its
            // first line supplies the project name below.
            string[] strFileLines = File.ReadAllLines(_sInputFileName);
            if (null == strFileLines || strFileLines.Length <= 1)
            {
                ErrorExit(@"The module was run in the mode of parameter setting, but input file has incorrect size or incorrect data content by the specified path " 
                    + _sInputFileName + @".", 1); return null;
            }

            // The second read uses Encoding.Default and needs at least three lines: line one is
            // the project, and line three can replace the Workbench path.
            string[] inFileLines = File.ReadAllLines(_sInputFileName, Encoding.Default);

            if (null == inFileLines || inFileLines.Length < 3)
            {
                ErrorExit(@"Input file for calc node " + _sInputFileName + @" have bad format. Ignore this node!", 1);
                return null;
            }

            string sCurPath2Ansys = inFileLines[2].Trim();
            // A line with a file-name part replaces the path. For example, C:\X\RunWB2.exe
            // replaces it, while an empty line or C:\X\ keeps the current one; exceptions from
            // malformed paths are ignored.
            try { if (!string.IsNullOrEmpty(Path.GetFileName(sCurPath2Ansys))) { _sAnsysWorkBenchPath = sCurPath2Ansys; } }
            catch { }

            if (!File.Exists(_sAnsysWorkBenchPath))
            {
                ErrorExit(@"The executable file RunWB32.exe is not found by specified path " + _sAnsysWorkBenchPath 
                    + @". Specify the correct path to ANSYS in additional settings from LORNETRO GUI.", 1);
                return null;
            }

            // Only the file name of line one is kept and rebased onto the startup folder:
            // D:\Work\model.wbpj becomes the startup folder plus \model.wbpj.
            resourceCnt = resourceCnt.Replace(sProjectFileNameMark, Application.StartupPath + @"\" + Path.GetFileName(strFileLines[0]));
            resourceCnt = resourceCnt.Replace(sInputFileNameMark, _sInputFileName);
            resourceCnt = resourceCnt.Replace(sOutputFileNameMark, _sOutputFileName);
            resourceCnt = resourceCnt.Replace(slogFileNameMark, _sLogFileNameAnsys);
            resourceCnt = resourceCnt.Replace(sStatusFileNameMark, _sStatusFileName);
            File.WriteAllText(_sUpdateParamsFilePath, resourceCnt, Encoding.Unicode);

            string sWbCmdLineArgs = "";
            if (_bHiddenMode) { sWbCmdLineArgs = @"-B  -R""" + _sUpdateParamsFilePath + @""""; }
            else { sWbCmdLineArgs = @"-X  -R""" + _sUpdateParamsFilePath + @""""; }
            return RunWorkBench(sWbCmdLineArgs);
        }

        /// <summary>
        /// Starts the launcher with the given keys, using the startup folder as working directory;
        /// a start failure is logged, becomes status 1, and returns null.
        /// </summary>
        private static Process RunWorkBench(string sArg)
        {
            if ("" == sArg) { ErrorExitBase(@"Error: Keys of run (for WorkBench ) had not been formed. Get in contact with developers of LORNETRO.", 1); return null; }

            WriteLogMsg("Run ANSYS WB");

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.Arguments = sArg;
            startInfo.FileName = _sAnsysWorkBenchPath;
            startInfo.WindowStyle = _bHiddenMode ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal;
            startInfo.WorkingDirectory = Application.StartupPath;
            Process processOpt = new Process();
            try
            {
                processOpt.StartInfo = startInfo;
                processOpt.Start();
            }
            catch (Exception e) { WriteLogMsg("System error by attempt to run executable file ANSYS Workbench " 
                + _sAnsysWorkBenchPath + " System message: " + e.Message); ErrorExitBase("System error by attempt to run executable file ANSYS Workbench " 
                + _sAnsysWorkBenchPath + " System message: " + e.Message, 1); return null; }
            return processOpt;
        }

        //true - процесс завершился
        //false - процесс ещё выполняется
        private static bool WaitProcess(Process pOpt, long iTimeOut)
        {
            // An exit request reports the process as done, so the polling loops end without
            // waiting further.
            if (m_bExitNeed) { return true; }
            if (!pOpt.HasExited)
                nmThreadHlpr.WaitMSec(iTimeOut);
            return pOpt.HasExited;
        }

        /// <summary>
        /// Searches machine environment variables for a Workbench launcher, then lets
        /// properties.ini override the result; skipped entirely when the command line already gave
        /// a path.
        /// </summary>
        private static void LoadProgramSettings()
        {
            // was set by command line
            if (!string.IsNullOrEmpty(_sAnsysWorkBenchPath)) { return; }
            // in case StartsWith("ANSYS") && EndsWith("_DIR") - in old edition of WB
            // in case StartsWith("AWP_ROOT") - in new editions of WB
            IDictionary vars = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);

            // The order in which variables are enumerated is not defined, so the first matching
            // variable whose launcher exists wins.
            foreach (DictionaryEntry env in vars)
            {
                string strVarName = (string)env.Key;
                if (strVarName.StartsWith("ANSYS") && strVarName.EndsWith("_DIR"))
                {
                    string strVarValue = (string)env.Value;
                    if (!Directory.Exists(strVarValue)) { continue; }
                    // Removes the last five characters, which are assumed to be the trailing ANSYS
                    // folder name; for example, C:\X\ANSYS becomes C:\X\, and the Framework path
                    // is appended.
                    strVarValue = strVarValue.Remove(strVarValue.Length - "ANSYS".Length);

                    // The Win32 launcher is tried before the Win64 one.
                    string path2Ansys = strVarValue + @"Framework\bin\Win32\RunWB2.exe";
                    if (File.Exists(path2Ansys)) { _sAnsysWorkBenchPath = path2Ansys; break; }

                    path2Ansys = strVarValue + @"Framework\bin\Win64\RunWB2.exe";
                    if (File.Exists(path2Ansys)) { _sAnsysWorkBenchPath = path2Ansys; break; }
                }

                if (strVarName.StartsWith("AWP_ROOT"))
                {
                    string strVarValue = (string)env.Value;
                    if (!Directory.Exists(strVarValue)) { continue; }

                    // AWP_ROOT values have no trailing backslash added by the code, so one is
                    // written before Framework.
                    string path2Ansys = strVarValue + @"\Framework\bin\Win32\RunWB2.exe";
                    if (File.Exists(path2Ansys)) { _sAnsysWorkBenchPath = path2Ansys; break; }

                    path2Ansys = strVarValue + @"\Framework\bin\Win64\RunWB2.exe";
                    if (File.Exists(path2Ansys)) { _sAnsysWorkBenchPath = path2Ansys; break; }
                }
            }

            WriteLogMsg("Found ANSYS: " + _sAnsysWorkBenchPath);

            // Any matching line in properties.ini overrides the path found from variables, and the
            // last matching line wins.
            if (File.Exists(_sPropertiesFileName))
            {
                WriteLogMsg("Found properties file: " + _sPropertiesFileName);
                using (StreamReader pFile = new StreamReader(_sPropertiesFileName))
                {
                    while (pFile.Peek() >= 0)
                    {
                        string sLine = pFile.ReadLine();
                        int iSepInd = sLine.IndexOf("|");
                        // Accepts a line only if the first pipe is at index 3 and text follows it;
                        // for example, "wb1|D:\A\RunWB2.exe" yields D:\A\RunWB2.exe.
                        if (-1 != iSepInd && iSepInd == 3 && sLine.Length > 4) //accept: "wb1" + "|" + <any_positive_non_empty_number_of_string_symbols>
                        {
                            _sAnsysWorkBenchPath = sLine.Substring(iSepInd + 1);
                            WriteLogMsg("Ansys WB path setting: " + _sAnsysWorkBenchPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Argument matching is case-insensitive; values keep their original case because they are
        /// cut from the unconverted argument, after the first equals sign.
        /// </summary>
        private static void InitWorkModeFromCommandLineArgs()
        {
            string[] cmdlnArgs = Environment.GetCommandLineArgs();

            foreach (string arg in cmdlnArgs)
            {
                string argvUpper = arg.ToUpper();

                // Exact matches only: /W32 and /W64 also accept a dash, while /OPEN, /RSM and
                // /LAST accept only the slash form.
                switch (argvUpper)
                {
                    case "-W32":
                    case "/W32":
                        _bIsW64 = false; continue;
                    case "-W64":
                    case "/W64":
                        _bIsW64 = true; continue;
                    case "/OPEN":
                        _bIsOpenMode = true; continue;
                    case "/RSM":
                        _bIsRSMMode = true;
                        continue;
                    case "/LAST":
                        _bIsLastPointOnIteration = true; continue;
                }

                // LastIndexOf finds the key anywhere in the argument, not only at its start.
                if (-1 != argvUpper.LastIndexOf("/PRJ=") || -1 != argvUpper.LastIndexOf("-PRJ="))
                {
                    _bIsSetupMode = true;
                    _sANSYS_WB_ProjectFileName = Application.StartupPath + @"\" + arg.Substring(arg.IndexOf("=") + 1);
                    continue;
                }

                if (-1 != argvUpper.LastIndexOf("/P2WB=") || -1 != argvUpper.LastIndexOf("-P2WB="))
                {
                    string sPath2AWB = arg.Substring(arg.IndexOf("=") + 1);
                    // "auto" is compared case-sensitively. Any other value gets the Win64 launcher
                    // appended: /P2WB=C:\A gives C:\A\Framework\bin\Win64\RunWB2.exe.
                    if (sPath2AWB != "auto") { _sAnsysWorkBenchPath = sPath2AWB + @"\Framework\bin\Win64\RunWB2.exe"; }
                    continue;
                }

                if (-1 != argvUpper.LastIndexOf("/AP=") || -1 != argvUpper.LastIndexOf("-AP="))
                {
                    string sApDefault = arg.Substring(arg.IndexOf("=") + 1);
                    _apDefaultSetting = sApDefault;

                    continue;
                }

                if (-1 != argvUpper.LastIndexOf("/INSTL=") || -1 != argvUpper.LastIndexOf("-INSTL="))
                {
                    _bIsInstallMode = true;
                    _sANSYS_WB_ProjectFullPathName = arg.Substring(arg.IndexOf("=") + 1);
                    continue;
                }

                if (-1 != argvUpper.LastIndexOf("/ID=") || -1 != argvUpper.LastIndexOf("-ID="))
                {
                    _sCalcSessionID = arg.Substring(arg.IndexOf("=") + 1);
                    continue;
                }

                if (-1 != argvUpper.LastIndexOf("/PNODE=") || -1 != argvUpper.LastIndexOf("-PNODE="))
                {
                    _iNodeParallelCalcCount = Convert.ToInt32(arg.Substring(arg.IndexOf("=") + 1));
                    continue;
                }
            }
        }

        /// <summary>
        /// Central failure path: it removes the generated scripts, makes sure in.dat exists,
        /// records the message, writes a status if none exists, and raises the exit flag.
        /// </summary>
        private static void ErrorExitBase(string sErrMsg, uint uiStatusCode)
        {
            File.Delete(_sSetupParamsFilePath);
            File.Delete(_sUpdateParamsFilePath);
            //hide internal state error of prev run

            if (!File.Exists(_sInputFileName)) { File.WriteAllText(_sInputFileName, "empty"); }
            WriteErrMsg(sErrMsg);
            // A status written earlier in this run is kept, so the first failure's code wins.
            if (!File.Exists(_sStatusFileName)) { WriteStatusCode(uiStatusCode); }

            // Stops both wait loops; a Workbench or manager process that is still running is then
            // killed with its process tree.
            m_bExitNeed = true;
        }

        private static void ErrorExit(string sErrMsg, uint uiStatusCode) { ErrorExitBase(sErrMsg, uiStatusCode); }

        /// <summary>
        /// Success path: fills in the log and the status only where no earlier step wrote them.
        /// </summary>
        private static void WriteExitMsg()
        {
            if (!File.Exists(_sLogFileNameModule)) { WriteErrMsg(@"empty"); }
            if (!File.Exists(_sStatusFileName)) { WriteStatusCode(0); }
        }

        /// <summary>
        /// Opened with append set to false, so each call replaces the whole file.
        /// </summary>
        public static void WriteErrMsg(string sErrMsg)
        {
            using (StreamWriter file = new StreamWriter(_sLogFileNameModule, false, Encoding.Default))
            {
                file.WriteLine(sErrMsg);
                file.Close();
            }
        }

        public static void WriteStatusCode(int iStatusCode)
        {
            using (StreamWriter file = new StreamWriter(_sStatusFileName, false, Encoding.Default))
            {
                file.WriteLine(iStatusCode.ToString()); //status code == 2 - message is warning. The warning should be printed in log in info mode. if irint in cons - != warning
                file.Close();
            }
        }
        /// <summary>
        /// Plain cast to int; codes used here are 0 and 1.
        /// </summary>
        public static void WriteStatusCode(uint uiStatusCode) { WriteStatusCode((int)uiStatusCode); }

        /// локальный узел расчёта, готовый к расчётам - ждёт завершения РСМ-менеджера
        private static void WaitRSMManager()
        {
            // Polls the manager's process every 200 ms until it ends or an exit is requested, then
            // kills its tree if it is still alive.
            if (_iMasterPID <= 0) { return; }

            // GetProcessById throws when no process has that PID, for example when the manager has
            // already exited; the wait then ends quietly.
            try { if (_rsModeMasterProcess == null) { _rsModeMasterProcess = Process.GetProcessById(_iMasterPID); } }
            catch { return; }

            if (null == _rsModeMasterProcess || _rsModeMasterProcess.HasExited) { return; }

            while (!m_bExitNeed) { if (WaitProcess(_rsModeMasterProcess, 200)) { break; } }

            if (!_rsModeMasterProcess.HasExited)
            {
                //не уверен, что это правильно, но нужно убивать процессы на прибыв, т.к. иначе они будут зомбоешиками после завершения работы программы
                wbHardStop(_rsModeMasterProcess);
            }
        }

        /// <summary>
        /// ждёт завершения работы Workbench. 
        /// </summary>
        private static void WaitWbCalc(Process wbProcess)
        {
            // Just checking for _bExitNeed and ping _rsModeMasterProcess to make sure it is alive
            // One can think that it is better to wait local node by calling Handle.WaitAny.
            // But there is a bug with Process.WaitForExit() when is locked till process end.
            // Then _bExitNeed is never set and _rsModeMasterProcess.WaitForExit() lead to deadlock.
            while (!m_bExitNeed) { if (WaitProcess(wbProcess, 200)) { break; } }

            // Reached only after an exit request, when Workbench is still running.
            if (!wbProcess.HasExited) { wbHardStop(wbProcess); }
        }

        // Возвращает true, если процесс закрылся
        private static bool tryStopWbCalcByConsoleEvents(Process wbProcess)
        {
            // Moves this process onto Workbench's console, sends CTRL_BREAK to the process group
            // with Workbench's ID, waits up to 60 s, then restores its own console state in the
            // finally block.
            WriteLogMsg("Try stop by console events...");
            string sFailInfo = "";
            uint uiErrCode = 0;
            winAPIsupport.FreeConsole();
            //1. Try stop by console events 
            if (winAPIsupport.AttachConsole((uint)wbProcess.Id))
            {
                winAPIsupport.SetConsoleCtrlHandler(null, true);
                

                try
                {
                    if (winAPIsupport.GenerateConsoleCtrlEvent((uint)winAPIsupport.EventTypes.CTRL_BREAK_EVENT, (uint)wbProcess.Id))
                    {
                        if (!wbProcess.WaitForExit(60000)) { sFailInfo = "Fail on timeout step..."; return false; }
                    }
                    else 
                    {
                        uiErrCode = winAPIsupport.GetLastError();
                        sFailInfo = "GenerateConsoleCtrlEvent - fail, GetLastError() = " + uiErrCode.ToString();
                        return false; 
                    }
                }
                finally
                {
                    winAPIsupport.FreeConsole();

                    winAPIsupport.SetConsoleCtrlHandler(null, false);
                    winAPIsupport.AttachConsole((uint)Process.GetCurrentProcess().Id);
                    if (!string.IsNullOrEmpty(sFailInfo)) { WriteLogMsg(sFailInfo); }
                }

                WriteLogMsg("Wait wb console for exit (use timeout) - done");//it is possible - does not close and show cmd.exe by task manager
            }
            else 
            {
                uiErrCode = winAPIsupport.GetLastError();
                WriteLogMsg("AttachConsole - fail, GetLastError() = " + uiErrCode.ToString());
            }

            return wbProcess.HasExited;
        }

        // получаем дерево процессов и убиваем их вместе с породившим
        private static void wbHardStop(Process wbProcess)
        {
            // Kills the process together with its descendants and writes each process entry the
            // terminator returns to internal.log, numbered from 1.
            List<ProcessTerminator.PROCESSENTRY32> lWbTree = ProcessTerminator.TerminateProcessTree(wbProcess.Id);
            int iCounter = 0;
            foreach (ProcessTerminator.PROCESSENTRY32 wbThread in lWbTree)
            {
                iCounter++;
                WriteLogMsg(iCounter + ". " + wbThread.szExeFile + " id:" + wbThread.th32ProcessID + " idParent:" + wbThread.th32ParentProcessID + "\r\n");
            }
        }

        /// <summary>
        /// Handles Ctrl+C, Ctrl+Break, close, logoff and shutdown alike: it logs the event and
        /// raises the exit flag that the wait loops check.
        /// </summary>
        private static bool ConsoleCtrlCheck(winAPIsupport.EventTypes ctrlType)
        {
            switch (ctrlType)
            {
                case winAPIsupport.EventTypes.CTRL_C_EVENT:
                    WriteLogMsg("CTRL+C received, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_BREAK_EVENT:
                    WriteLogMsg("CTRL+BREAK received, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_CLOSE_EVENT:
                    WriteLogMsg("Program being closed, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_LOGOFF_EVENT:
                case winAPIsupport.EventTypes.CTRL_SHUTDOWN_EVENT:
                    WriteLogMsg("User is logging off!, shutting down");
                    break;
            }

            m_bExitNeed = true;
            // Returning true tells Windows the event was handled, so the default handler that ends
            // the process at once is not run for Ctrl+C or Ctrl+Break.
            return true;
        }

        /// <summary>
        /// Serializes appends to internal.log between the main thread and the console handler
        /// thread.
        /// </summary>
        private static object SyncObject = new object();
        private static string _sLogFileNameInternal = Application.StartupPath + @"\internal.log";
        public static void WriteLogMsg(string sErrMsg)
        {
            lock (SyncObject)
            using (StreamWriter file = new StreamWriter(_sLogFileNameInternal, true, Encoding.Default))
            {
                file.WriteLine(sErrMsg);
                file.Close();
            }
        }
    }
}
