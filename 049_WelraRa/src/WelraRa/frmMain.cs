/*
 * Runs a small WinForms front end that drives a CAD application through the pfcls COM API and
 * trades data with a calling program through files in the startup folder. On load it takes a named
 * mutex, clears old result files, finds the CAD install through the registry and machine
 * environment variables, reads how the process was started and parses command-line switches. It
 * then either copies itself next to a project (install mode) or starts a worker thread for setup,
 * first-call or each-call mode. Worker modes parse in.dat, push parameters into the model,
 * regenerate and write out.dat, or turn a project into a template file. Results and errors go to
 * log.dat and status.dat, and the first write to each wins; a UI timer exits once the worker ends,
 * and closing joins the worker and releases the CAD session and the mutex.
 */
using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using pfcls;

namespace WelraRa
{
    /// <summary>
    /// Главная процедура интегратора LORNETRO c Creo Parametric.<br />
    /// /lornetro/welrara.exe [параметры запуска]. Параметры запуска:<br />
    /// [/iosorunforuser [/PRJ="<путь проекта Creo .prt или .asm>]"]<br />
    /// [/RFC] /PRJ="<путь к проекту Creo .prt или .asm>"]<br />
    ///
    /// [/INSTL="<полный путь к проекту Creo .asm или .prt>"]<br />
    /// </summary>
    public partial class frmMain : Form
    {

        class FileNameConst
        {
            public const string Status = "status.dat";
            public const string Log = "log.dat";
            public const string Input = "in.dat";
            public const string Output = "out.dat";
        }

        /// <summary>
        /// Name of the system-wide mutex taken in the Load handler and released only in
        /// frmMain_Closing, so a second instance waits at load until the first one closes.
        /// </summary>
        private static string _sStartCreoStageMutex = "8F60-66544D93296StartCreo";
        private static string _sCalcCreoStageMutex = "8F60-66544D93296CalcCreo";

        /// <summary>
        /// Exchange files in the startup folder: in.dat holds input parameters, out.dat holds
        /// results, in_out.dat receives the setup-mode template, log.dat holds one message and
        /// status.dat holds one numeric code.
        /// </summary>
        private string _sInDatFilePath = Application.StartupPath + "\\in.dat";
        private string _sOutDatFilePath = Application.StartupPath + "\\out.dat";
        private string _sParamsTemplate = Application.StartupPath + "\\in_out.dat";
        private string _sErrFilePath = Application.StartupPath + "\\log.dat";
        private string _sStatusFilePath = Application.StartupPath + "\\status.dat";
        /// <summary>
        /// Set only by /INSTL= and used as given; _sCreo_ProjectFileName is set by /PRJ= and is
        /// made relative to the startup folder.
        /// </summary>
        private string _sCreo_ProjectFullPathName = "";
        private string _sCreoParametricPath = "";
        private string _sCreo_ProjectFileName = "";
        private nmCreoEvaluator _evaluator = new nmCreoEvaluator();
        /// <summary>
        /// Mode flags filled by InitWorkModeFromCommandLineArgs; the Load handler checks install
        /// first, then setup, then first-call, and falls back to each-call mode.
        /// </summary>
        private bool _bIsInstallMode = false;
        private bool _lornetroRunForUser = false;
        private bool _lornetroRunForFirstCall = false;
        private bool _bIsSetupMode = false;
        /// <summary>
        /// Static so frmMain_Closing can release the same handle that the Load handler acquired on
        /// the UI thread.
        /// </summary>
        private static Mutex mutex = null;
        /// <summary>
        /// Set by the closing handler on the UI thread and polled by the worker, so the first-call
        /// loop ends and the each-call mode skips its iteration.
        /// </summary>
        private bool _bStartClose = false;
        /// <summary>
        /// True when the process was started with a visible window state; it is passed to the
        /// evaluator and the enumerator when they start the CAD session.
        /// </summary>
        private bool _bShowGui = false;
        private System.Threading.Thread _RunThread = null;

        /// <summary>
        /// Mirrors the Win32 STARTUPINFO layout field for field; the Unicode charset matches the
        /// wide GetStartupInfoW entry point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct STARTUPINFO
        {
            public Int32 cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public Int32 dwX;
            public Int32 dwY;
            public Int32 dwXSize;
            public Int32 dwYSize;
            public Int32 dwXCountChars;
            public Int32 dwYCountChars;
            public Int32 dwFillAttribute;
            public Int32 dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// Fills the structure with the window settings this process was launched with; only
        /// wShowWindow is read afterwards.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetStartupInfoW")]
        static extern void GetStartupInfo(out STARTUPINFO lpStartupInfo);

        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overwrites log.dat with a single line in the system default ANSI code page; callers
        /// check whether the file exists to decide if a message is already recorded.
        /// </summary>
        public void WriteErrMsg(string sErrMsg)
        {
            using (StreamWriter sw = new StreamWriter(_sErrFilePath, false, Encoding.Default))
            {
                sw.WriteLine(sErrMsg);
                sw.Close();
            }
        }

        // ------------------------
        private bool WaitFile(string sCheckedFile,
                              long iTimeOut)
        {
            // Polls once: true only if the file exists and can be opened exclusively; otherwise it
            // sleeps iTimeOut milliseconds and returns false, so a caller's loop retries at that
            // pace (InitModel passes 50, giving about 20 checks per second).
            if (File.Exists(sCheckedFile))
            {
                FileMode fileMode = FileMode.Open;
                FileAccess fileAccess = FileAccess.ReadWrite;
                FileShare fileShare = FileShare.None;
                try
                {
                    // FileShare.None fails while the writer still holds the file open, so an
                    // in.dat that is still being written is not parsed.
                    using (FileStream fileStream = File.Open(sCheckedFile, fileMode, fileAccess, fileShare))
                    {
                        fileStream.Close();
                    }
                    return true;
                }
                catch (Exception)
                {
                    nmThreadHlpr.WaitMSec(iTimeOut);
                    return false;
                }
            }
            else
            {
                nmThreadHlpr.WaitMSec(iTimeOut);
                return false;
            }
        }

        /// <summary>
        /// Three steps in a fixed order: set the model's input parameters, regenerate, then read
        /// the outputs into out.dat. The first failure records the message and code left in
        /// nmCreoHelper.Err, requests exit and stops.
        /// </summary>
        private bool RunIteration()
        {
            if (!_evaluator.SetupInputParams2Creo())
            {
                ErrorExit(nmCreoHelper.Err.sErrMsg, nmCreoHelper.Err.iErrCode);
                return false;
            }
            if (!_evaluator.Regenerate())
            {
                ErrorExit(nmCreoHelper.Err.sErrMsg, nmCreoHelper.Err.iErrCode);
                return false;
            }
            if (!_evaluator.GetOutParamsFromCreoAndSave2OutputFile(_sOutDatFilePath))
            {
                ErrorExit(nmCreoHelper.Err.sErrMsg, nmCreoHelper.Err.iErrCode);
                return false;
            }
            return true;
        }

        // возвращает 1 - успех, 0 - ничего не делать надо , -1 - ошибка
        private int InitModel()
        {
            // Missing or locked in.dat gives 0 after a 50 ms wait; the first-call loop treats that
            // as "poll again".
            if (!WaitFile(_sInDatFilePath, 50))
            {
                return 0;
            }
            // The old log is removed before parsing because ErrorExitBase and WriteOkExitMsg only
            // write log.dat when it is absent.
            File.Delete(_sErrFilePath);

            if (!_evaluator.LoadAndParseInputFile(_sInDatFilePath))
            {
                ErrorExit(nmCreoHelper.Err.sErrMsg, nmCreoHelper.Err.iErrCode);
                return -1;
            }
            // запуск creo
            if (!nmCreoHelper.IsInitialized())
            {
                // The CAD session is started only if none is running, so in first-call mode later
                // inputs reuse the session started for the first one.
                if (!_evaluator.RunEvaluator(_sCreoParametricPath, _bShowGui))
                {
                    ErrorExit(nmCreoHelper.Err.sErrMsg, nmCreoHelper.Err.iErrCode);
                    return -1;
                }
            }
            return 1;
        }


        // ------------------------
        private void RunForFirstCallMode()
        {
            // Processes each in.dat as it appears until closing sets _bStartClose, keeping one CAD
            // session for all of them. Errors return early, so the success message is written only
            // after a normal stop; the finally block releases the session in every case.
            try
            {
                while (!_bStartClose)
                {
                    switch (InitModel())
                    {
                        case 1: //сделали всю первоначальную инициализацию
                            // Deleting in.dat after parsing keeps the next poll from handling the
                            // same input again; out.dat is removed so the caller sees a new one
                            // only after this iteration writes it.
                            File.Delete(_sInDatFilePath);
                            File.Delete(_sOutDatFilePath);
                            if (!RunIteration())
                            {
                                return;
                            }
                            break;
                        case 0:
                            break; // ни чего делать не надо, ждём входной файл опять
                        case -1:
                            return;
                    }
                }
            }
            catch (Exception err)
            {
                // Any unexpected exception is reported with status code 30.
                ErrorExit(err.Message, 30);
                return;
            }
            finally
            {
                if (nmCreoHelper.IsInitialized())
                {
                    nmCreoHelper.ReleaseCreo();
                }
            }
            // нормальный выход
            WriteOkExitMsg();
            return;
        }

        // ------------------------
        private void RunForEachCallMode()
        {
            // Single pass: if in.dat is not ready within one 50 ms poll, InitModel returns 0 and
            // the method returns without writing log or status; the thread then ends and the timer
            // closes the form.
            try
            {
                try
                {
                    File.Delete(_sErrFilePath);

                    if (1 != InitModel())
                    {
                        return;
                    }

                    File.Delete(_sInDatFilePath);
                    File.Delete(_sOutDatFilePath);
                    // If closing has begun, the model is not regenerated, yet the success files
                    // are still written.
                    if (!_bStartClose)
                    {
                        if (!RunIteration())
                        {
                            return;
                        }
                    }
                    // нормальный выход
                    WriteOkExitMsg();
                }
                catch (Exception err)
                {
                    ErrorExit(err.Message, 30);
                }
            }
            finally
            {
                // Runs after success, failure or exception, so the CAD session never outlives this
                // thread's work.
                if (nmCreoHelper.IsInitialized())
                {
                    nmCreoHelper.ReleaseCreo();
                }
            }
        }

        /// <summary>
        /// Enumerates the project through nmCreoEnumerator into a template string; an empty string
        /// signals failure, with details in nmCreoHelper.Err.
        /// </summary>
        private void RunSetupProjectMode()
        {
            try
            {
                try
                {
                    string sTemplate =
                    nmCreoEnumerator.enumContent(_sCreoParametricPath,
                                                 _sCreo_ProjectFileName
                                                                                                              , _bShowGui);

                    if ("" == sTemplate)
                    {
                        ErrorExit(nmCreoHelper.Err.sErrMsg, nmCreoHelper.Err.iErrCode);
                        return;
                    }
                    // Overwrites in_out.dat with the template before success is recorded.
                    File.WriteAllText(_sParamsTemplate, sTemplate);
                    // нормальный выход
                    WriteOkExitMsg();
                }
                catch (Exception err)
                {
                    ErrorExit(err.Message, 30); //RuntimeError - остановка процесса
                }
            }
            finally
            {
                if (nmCreoHelper.IsInitialized())
                {
                    nmCreoHelper.ReleaseCreo();
                }
            }

        }

        /// <summary>
        /// Depth-first search: the key's own values are checked first, and a match counts only if
        /// its string names an existing directory; then each subkey is searched in order. The first
        /// hit wins and string.Empty means none was found, so an InstallDir stored under a version
        /// subkey is still found.
        /// </summary>
        private static string FindRegValue(RegistryKey regRootKey, string sValueName)
        {
            foreach (string sValName in regRootKey.GetValueNames())
            {
                if (sValName == sValueName)
                {
                    object value = regRootKey.GetValue(sValueName);
                    string str = (string)value;
                    if (Directory.Exists(str))
                    {
                        return str;
                    }
                }
            }
            string[] subkeys = regRootKey.GetSubKeyNames();
            for (int i = 0; i < subkeys.Length; i++)
            {
                string sValue = FindRegValue(regRootKey.OpenSubKey(subkeys[i]), sValueName);
                if (sValue != string.Empty)
                {
                    return sValue;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the multi-line instruction text written to log.dat when the Visual Basic API
        /// support of the CAD package is not installed.
        /// </summary>
        private static string VBapiNotFoundWarning()
        {
            return
                "Необходимо запустить инсталлятор пакета Creo и установить поддержку Visual Basic API.\n"
                + "Для этого:\n"
                + "\t1) запустите инсталлятор из состава дистрибутива Creo (файл setup.exe).\n"
                + "\t2) На экране \"Welcome to PTC Installation Assistant\" выберете опцию \"Install or add software\"\n"
                + "\t3) Проследуйте до экрана \"Application Selection\" стандартным образом.\n"
                + "\t4) На экране \"Application Selection\" нажмите кнопку \"Customize...\".\n"
                + "\t5) В диалоге \"Application custom settings\" слева в списке выбираете \"Creo Parametric\", а справа - найдите и поставьте галку на опции \"Visual Basic API\".\n"
                + "\t6) Нажмите кнопку \"Ok\" и продолжите установку стандартным образом до успешного завершения.";
        }


        /// <summary>
        /// Checks run in order and each failure records a message and code, then exits: registry
        /// key, bin folder, parametric.exe, API register script, two machine environment variables,
        /// registration check. Only after all pass is the work mode chosen.
        /// </summary>
        private void frmRendaRia_Load(object sender, EventArgs e)
        {
            // Nothing is started once closing has begun.
            if (_bStartClose)
            {
                return;
            }
            //  включаем  _sStartCreoStage потоковую защиту
            mutex = new Mutex(false, _sStartCreoStageMutex);
            // ReSharper disable UnusedVariable
            bool fOwnerMutex = mutex.WaitOne();
            // ReSharper restore UnusedVariable
            // ~^~ удалим файлы результатов
            File.Delete(_sOutDatFilePath);
            // Log and status from a previous run are cleared after the mutex wait, so the
            // first-write checks record this run's result; the wait above blocks while another
            // instance holds the mutex.
            File.Delete(_sErrFilePath);
            File.Delete(_sStatusFilePath);

            RegistryKey regRootKey;
            // Four locations are tried in turn: two key names, each under the native view and
            // under Wow6432Node.
            regRootKey = Registry.LocalMachine.OpenSubKey("SOFTWARE" + "\\" + "PTC" +
                                                          "\\" + "Creo Parametric");
            if (regRootKey == null)
            {
                regRootKey = Registry.LocalMachine.OpenSubKey("SOFTWARE" + "\\" +
                                                              "Wow6432Node" + "\\" +
                                                              "PTC" + "\\" + "Creo Parametric");
            }
            if (regRootKey == null)
            {
                regRootKey = regRootKey = Registry.LocalMachine.OpenSubKey("SOFTWARE" + "\\" + "PTC" +
                                                                           "\\" + "PTC Creo Parametric");
            }
            if (regRootKey == null)
            {
                regRootKey = regRootKey = Registry.LocalMachine.OpenSubKey("SOFTWARE" + "\\" +
                                                                           "Wow6432Node" + "\\" +
                                                                           "PTC" + "\\" + "PTC Creo Parametric");
            }

            // No registry key at all is reported with status 1000; the other install problems use
            // 1001.
            if (regRootKey == null)
            {
                ErrorExit("Не найдена установленная копия Creo Parametric. Установитe Creo, и повторите попытку сеанса интеграции.",
                          1000);
                this.AppExit();
                return;
            }

            // For example, an InstallDir of C:\X leads to the checks on C:\X\bin and
            // C:\X\bin\parametric.exe.
            string sInstallDir = FindRegValue(regRootKey, "InstallDir");
            sInstallDir += "\\bin";
            if (string.IsNullOrEmpty(sInstallDir) || !Directory.Exists(sInstallDir))
            {
                ErrorExit("Не найдена папка исполняемых файлов Creo Parametric. Установитe Creo, и повторите попытку сеанса интеграции.",
                          1001);
                this.AppExit();
                return;
            }

            string sCreoParametricPath = sInstallDir + "\\parametric.exe";
            if (string.IsNullOrEmpty(sCreoParametricPath) || !File.Exists(sCreoParametricPath))
            {
                ErrorExit("Не найден исполняемый файл Creo Parametric (parametric.exe). Установитe Creo, и повторите попытку сеанса интеграции.",
                          1001);
                this.AppExit();
                return;
            }
            // HKEY_LOCAL_MACHINE\SOFTWARE\PTC\Creo Parametric

            _sCreoParametricPath = sCreoParametricPath;
            // The presence of vb_api_register.bat in the bin folder is taken to mean the COM API
            // support is installed.
            string sVBapiRegisterPath = sInstallDir + "\\vb_api_register.bat";

            if (!File.Exists(sVBapiRegisterPath))
            {
                VBapiNotFoundWarning();
                ErrorExit(VBapiNotFoundWarning(), 1001);
                this.AppExit();
                return;
            }
            // переустанавливаем переменные среды - только для своего процесса
            string sProCommMsgExe = Environment.GetEnvironmentVariable("PRO_COMM_MSG_EXE",
                                                                       EnvironmentVariableTarget.Machine);
            // The machine value must name an existing file, with quotes stripped only for the
            // check. It is copied into this process's environment, so a CAD process started later
            // inherits it without any machine-wide change.
            if (string.IsNullOrEmpty(sProCommMsgExe) ||
                !File.Exists(sProCommMsgExe.Replace("\"", "")))
            {
                ErrorExit("Не найдена переменная окружения PRO_COMM_MSG_EXE. Запустите на целевом компьютере утилиту creoRegister.exe из состава интегратора LORNETRO-Creo, и повторите попытку сеанса интеграции.",
                          1001);
                this.AppExit();
                return;
            }
            if (Environment.GetEnvironmentVariable("PRO_COMM_MSG_EXE", EnvironmentVariableTarget.Process) != sProCommMsgExe)
            {
                Environment.SetEnvironmentVariable("PRO_COMM_MSG_EXE", sProCommMsgExe, EnvironmentVariableTarget.Process);
            }

            // Same handling as above, except the value must name an existing directory.
            string sProDirectory = Environment.GetEnvironmentVariable("PRO_DIRECTORY", EnvironmentVariableTarget.Machine);
            if (string.IsNullOrEmpty(sProDirectory) ||
                !Directory.Exists(sProDirectory.Replace("\"", "")))
            {
                ErrorExit("Не найдена переменная окружения PRO_DIRECTORY. Запустите на целевом компьютере утилиту creoRegister.exe из состава интегратора LORNETRO-Creo, и повторите попытку сеанса интеграции.",
                          1001);
                this.AppExit();
                return;
            }
            if (Environment.GetEnvironmentVariable("PRO_DIRECTORY", EnvironmentVariableTarget.Process) != sProDirectory)
            {
                Environment.SetEnvironmentVariable("PRO_DIRECTORY", sProDirectory, EnvironmentVariableTarget.Process);
            }
            if (!nmCreoHelper.IsCreoRegister())
            {
                ErrorExit("Запустите на целевом компьютере утилиту creoRegister.exe из состава интегратора LORNETRO-Creo, и повторите попытку сеанса интеграции.", 1001);
                // This second call writes nothing new, since the first one already created log.dat
                // and status.dat.
                ErrorExit(VBapiNotFoundWarning(), 1001);
                this.AppExit();
                return;
            }
            STARTUPINFO info;
            info = default(STARTUPINFO);
            info.cb = Marshal.SizeOf(info);
            GetStartupInfo(out info);
            // A wShowWindow of 0 (hidden start) leaves the CAD session without a GUI; any other
            // value shows it.
            _bShowGui = info.wShowWindow != 0;

            string[] args = System.Environment.GetCommandLineArgs();

            // Install mode runs right away on the UI thread with no worker or timer; RunIstallMode
            // itself requests exit.
            this.InitWorkModeFromCommandLineArgs();
            if (_bIsInstallMode)
            {
                RunIstallMode();
                return;
            }
            else if (_bIsSetupMode)
            {
                _RunThread = new System.Threading.Thread(RunSetupProjectMode);
            }
            else if (_lornetroRunForFirstCall)
            {
                _RunThread = new System.Threading.Thread(RunForFirstCallMode);
            }
            else
            {
                _RunThread = new System.Threading.Thread(RunForEachCallMode);
            }
            // The timer, at the WinForms default interval since the designer sets none, watches
            // for the worker to finish and then exits.
            _RunThread.Start();
            workTimer.Start();
        }

        /// <summary>
        /// Every argument is examined, including the program path, using an upper-cased copy. Flags
        /// must match exactly, while PRJ and INSTL are found anywhere in an argument, and the value
        /// is the original-case text after the first '='. For example, /PRJ=a.asm selects setup
        /// mode with file &lt;startup folder&gt;\a.asm; if an option repeats, the last one wins.
        /// </summary>
        private void InitWorkModeFromCommandLineArgs()
        {
            string[] cla = System.Environment.GetCommandLineArgs();

            foreach (var p in cla)
            {

                string lastArg = p.ToUpper();

                switch (lastArg)
                {
                    case "/IOSORUNFORUSER":
                        _lornetroRunForUser = true;
                        continue;
                    case "-RFC":
                    case "/RFC":
                        _lornetroRunForFirstCall = true;
                        continue;
                }

                if (-1 != lastArg.LastIndexOf("/PRJ=") || -1 != lastArg.LastIndexOf("-PRJ="))
                {
                    _bIsSetupMode = true;
                    _sCreo_ProjectFileName = Application.StartupPath + "\\" + p.Substring(p.IndexOf('=') + 1);
                }
                else if (-1 != lastArg.LastIndexOf("/INSTL=") || -1 != lastArg.LastIndexOf("-INSTL="))
                {
                    _bIsInstallMode = true;
                    _sCreo_ProjectFullPathName = p.Substring(p.IndexOf('=') + 1);
                }
            }
        }
        // ------------------------

        private void RunIstallMode()
        {
            // Checks the folder first and then the project file, reporting each with code 1; only
            // then is the executable copied.
            string sTargetDir = Path.GetDirectoryName(_sCreo_ProjectFullPathName);
            if (!Directory.Exists(sTargetDir))
            {
                ErrorExit("Не найдена  папка " + sTargetDir + ".", 1);
                return;
            }
            if (!File.Exists(_sCreo_ProjectFullPathName))
            {
                ErrorExit("Не найден проект " + _sCreo_ProjectFullPathName + ".", 1);
                return;
            }
            // For a project D:\p\a.asm the copy goes to D:\p\ under the running executable's own
            // file name, replacing any existing file.
            string sTargetFileName = sTargetDir + "\\"
                                     +
                                     Path.GetFileName(
                                     Application.ExecutablePath);
            try
            {
                File.Copy(Application.ExecutablePath, sTargetFileName, true);
            }
            catch (Exception e)
            {
                ErrorExit(e.Message, 30);
                return;
            }
            WriteOkExitMsg();
            AppExit();
            return;
        }


        // ------------------------
        private void WriteOkExitMsg()
        {
            // Writes "empty" to the log and 0 to the status only if they are absent, so an error
            // recorded earlier is never replaced by success.
            if (!File.Exists(_sErrFilePath))
            {
                this.WriteErrMsg("empty"); //empty - значит все нормально
            }
            if (!File.Exists(_sStatusFilePath))
            {
                WriteStatusCode(0);
            }
        }

        /// <summary>
        /// A full collection, a wait for pending finalizers and a second collection run before any
        /// file is written, so objects waiting to be finalized are finalized and reclaimed first.
        /// </summary>
        private void ErrorExitBase(string sErrMsg, int uiStatusCode)
        {

            GC.GetTotalMemory(true);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // Подстраховка для пользовательского режима в случае ошибки запуска
            // Поэтому необходимо создать файлы пустыми out.dat, in.dat !!!!!!!
            if (_lornetroRunForUser)
            {
                // In run-for-user mode, placeholder out.dat and in.dat files containing "empty"
                // are created if absent, so the caller finds both files even after a failed start.
                if (!File.Exists(_sOutDatFilePath))
                {
                    File.WriteAllText(_sOutDatFilePath, "empty");
                }

                if (!File.Exists(_sInDatFilePath))
                {
                    File.WriteAllText(_sInDatFilePath, "empty");
                }
            }

            // The first message and code of a run are kept; later errors leave the existing files
            // alone.
            if (!File.Exists(_sErrFilePath))
            {
                this.WriteErrMsg(sErrMsg);
            }

            if (!File.Exists(_sStatusFilePath))
            {
                WriteStatusCode(uiStatusCode);
            }
        }

        /// <summary>
        /// Records the outcome, then requests exit; the calling method still has to return on its
        /// own, since AppExit does not stop the current thread.
        /// </summary>
        private void ErrorExit(string sErrMsg, int uiStatusCode)
        {
            ErrorExitBase(sErrMsg, uiStatusCode);
            AppExit();
        }

        /// <summary>
        /// Writes the code as decimal text on one line, replacing any earlier status.
        /// </summary>
        public void WriteStatusCode(int iStatusCode)
        {
            using (StreamWriter sw = new StreamWriter(_sStatusFilePath, false, Encoding.Default))
            {
                sw.WriteLine(iStatusCode.ToString());
                sw.Close();
            }
        }

        public void WriteStatusCode(uint uiStatusCode)
        {
            this.WriteStatusCode((int) uiStatusCode);
        }

        /// <summary>
        /// From the worker thread the exit is posted to the UI thread with BeginInvoke and does not
        /// wait; this matters because the closing handler blocks the UI thread in Join, so a
        /// blocking Invoke there could not finish.
        /// </summary>
        private void AppExit()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(AppExitSafe));
                return;
            }
            AppExitSafe();
        }

        private void AppExitSafe()
        {
            Application.Exit();
        }

        /// <summary>
        /// Blocks the UI thread until the worker notices _bStartClose and returns, then releases
        /// the CAD session, collects garbage and frees the mutex. ReleaseMutex must run on the
        /// owning thread, which holds here because the Load handler acquired it on the UI thread.
        /// </summary>
        private void frmMain_Closing(object sender, FormClosingEventArgs e)
        {
            _bStartClose = true;
            if (_RunThread != null && _RunThread.IsAlive)
            {
                _RunThread.Join();
            }
            if (nmCreoHelper.IsInitialized())
            {
                nmCreoHelper.ReleaseCreo();
            }
            GC.GetTotalMemory(true);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // ReSharper disable AssignNullToNotNullAttribute
            if (mutex != null)
            {
                mutex.ReleaseMutex();
                mutex.Close();
            }
            // ReSharper restore AssignNullToNotNullAttribute

        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Once the worker thread has ended, for success or failure, the application is asked to
        /// exit; ticks before that do nothing.
        /// </summary>
        private void workTimer_Tick(object sender, EventArgs e)
        {
            if (_RunThread != null)
            {
                if (!_RunThread.IsAlive)
                {
                    AppExit();
                }
            }
        }
    }
}
