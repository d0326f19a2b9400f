/*
 * Hosts a LicServer object inside a Windows service and defines serializable argument and result
 * shapes for server methods and events. LicServiceInstaller registers the service under
 * LicService.Name. The LicService constructor initializes the server, OnStart starts it and
 * launches a companion executable, and OnStop, OnShutdown and a pre-shutdown custom command all go
 * through CleanUp. CleanUp runs at most once per service instance, guarded by _cleanupDone. The
 * child process handle in _serverProcess is shared by the start and stop helpers under
 * _processLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceProcess;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using nmShared;
using norteNo;
using SigmaTcp;

namespace CalraLio
{
    /// <summary>
    /// Groups one nested class per server method, each holding an Args or Result class that carries
    /// the call's inputs or output; unset integers default to -1 and unset strings to empty.
    /// </summary>
    [Serializable]
    public class Methods
    {
        [Serializable]
        public class Init
        {
            [Serializable]
            public class Result
            {
                public bool Value;
            }
        }
        [Serializable]
        public class Start
        {
            [Serializable]
            public class Args
            {
                public int Port = -1;
            }
        }
        [Serializable]
        public class Register
        {
            [Serializable]
            public class Args
            {
                public string FilePath = "";
            }
        }
        [Serializable]
        public class isActivated
        {
            [Serializable]
            public class Result
            {
                public bool Value;
            }
        }
        [Serializable]
        public class AddLicense
        {
            [Serializable]
            public class Args
            {
                public string FilePath = "";
            }
        }
        [Serializable]
        public class DeleteLicense
        {
            [Serializable]
            public class Args
            {
                public int ID = -1;
            }
        }
        [Serializable]
        public class isStarted
        {
            [Serializable]
            public class Result
            {
                public bool Value;
            }
        }
        [Serializable]
        public class Port
        {
            [Serializable]
            public class Result
            {
                public int Value = -1;
            }
        }
        [Serializable]
        public class Licenses
        {
            [Serializable]
            public class Result
            {
                /// <summary>
                /// Starts as an empty dictionary rather than null, so a Result that is never filled
                /// still yields zero entries.
                /// </summary>
                public Dictionary<LicenseData, LicenseInfo> Value = new Dictionary<LicenseData, LicenseInfo>();
            }
        }
        [Serializable]
        public class Statistics
        {
            [Serializable]
            public class Result
            {
                public string Value;
            }
        }
        [Serializable]
        public class isClearedStat
        {
            [Serializable]
            public class Result
            {
                public bool Value;
            }
        }
    }

    /// <summary>
    /// Same pattern as Methods, but each nested Args class carries the payload of one event the
    /// server raises.
    /// </summary>
    [Serializable]
    public class Events
    {
        [Serializable]
        public class WriteLog
        {
            [Serializable]
            public class Args
            {
                public string MessageType = "";
                public string Message = "";
            }
        }
        [Serializable]
        public class ShowMessage
        {
            [Serializable]
            public class Args
            {
                public string Message = "";
                public string Caption = "";
                public int Buttons;
                public int Icon;
            }
        }
        [Serializable]
        public class ShowRegInfo
        {
            [Serializable]
            public class Args
            {
                public string ProgID;
                public bool FileLicActNeed;
                public bool IsAdmin;
                public bool ActivationIsInvalid;
                public string ActivationCode;
                /// <summary>
                /// Zero ticks, the smallest DateTime value, marks an unset limit date.
                /// </summary>
                public DateTime ActivationLimitDate = new DateTime(0);
                public bool ActivationTimeIsLimited;
                public bool ActivationIsLicServer;
                public bool Result;
            }
        }
        [Serializable]
        public class LicenseStateChanged
        {
            [Serializable]
            public class Args
            {
                public int LicID = -1;
                public COMNtwrkHlprLibLib.LicenseStatus StatusCode;
                public string AdditionalInfo = "";
            }
        }
        [Serializable]
        public class UpdateLicenses
        {
            [Serializable]
            public class Args
            {
                public Dictionary<LicenseData, LicenseInfo> LicensesInfo = new Dictionary<LicenseData, LicenseInfo>();
            }
        }
    }
    // ServiceInstaller
    [System.ComponentModel.RunInstaller(true)]
    public class LicServiceInstaller : System.Configuration.Install.Installer
    {
        // Fields.
        System.ServiceProcess.ServiceInstaller _serviceInstaller;
        System.ServiceProcess.ServiceProcessInstaller _processInstaller;

        /// <summary>
        /// Runs the process as LocalSystem with manual start, and reuses LicService.Name so the
        /// installed name matches the service's constant.
        /// </summary>
        public LicServiceInstaller()
        {
            InitializeComponent();

            _serviceInstaller = new System.ServiceProcess.ServiceInstaller();
            _processInstaller = new System.ServiceProcess.ServiceProcessInstaller();

            _processInstaller.Account = ServiceAccount.LocalSystem;
            _serviceInstaller.StartType = ServiceStartMode.Manual;
            _serviceInstaller.ServiceName = LicService.Name;

            Installers.Add(_processInstaller);
            Installers.Add(_serviceInstaller);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    public class LicService : System.ServiceProcess.ServiceBase
    {
        public const string Name = "Sigma License Server Service";

        /// <summary>
        /// Created when the service object is created, so Init in the constructor and every later
        /// call share this one instance.
        /// </summary>
        public LicServer _server = new LicServer();

        /// <summary>
        /// Serializes StartOptimServer and StopOptimServer, which both read and replace
        /// _serverProcess.
        /// </summary>
        private readonly object _processLock = new object();
        private Process _serverProcess;

        private const int SERVICE_CONTROL_PRESHUTDOWN = 0x0000000F;
        /// <summary>
        /// 0 until the first CleanUp call swaps it to 1; read and written only through
        /// Interlocked.Exchange.
        /// </summary>
        private int _cleanupDone = 0;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Ends the whole process with the given exit code without returning to the service base
        /// class; used only by a hard cleanup.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ntdll.dll", SetLastError = true)]
        private static extern void RtlExitUserProcess(int exitCode);

        public LicService()
        {
            InitializeComponent();

            CanShutdown = true;
            CanStop = true;
            LicServer.WriteDebugLog("Starting...");
            // If Init fails the constructor returns here, so the accepted-commands change below is
            // skipped and OnCustomCommand never receives the pre-shutdown code.
            if (!_server.Init())
            {
                LicServer.WriteDebugLog("Not inited.");
                return;
            }
            LicServer.WriteDebugLog("Inited.");

            // Register to handle Custom Commands
            System.Reflection.FieldInfo fi = typeof(System.ServiceProcess.ServiceBase).GetField(
                "acceptedCommands", System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic);

            // Reads the base class's private acceptedCommands field by reflection and ORs in flag
            // 0x100; if no field has that name, fi is null and the accepted commands stay as they
            // were.
            if (fi != null)
            {
                int acceptedCommands = (int)fi.GetValue(this);
                acceptedCommands |= 0x00000100;
                fi.SetValue(this, acceptedCommands);
            }
        }

        protected override void OnCustomCommand(int command)
        {
            if (command == SERVICE_CONTROL_PRESHUTDOWN)
            {
                LicServer.WriteDebugLog("### Service OnCustomCommand.");
                // CleanUp(true) ends the process by calling RtlExitUserProcess, so the log line
                // after this call runs only if cleanup had already happened (the call returns
                // early) or the 15-second wait runs out.
                RunInStaThread(() =>
                {
                    CleanUp(true);
                });
                LicServer.WriteDebugLog("### Service OnCustomCommand.");
            }
            else
            {
                base.OnCustomCommand(command);
            }
        }

        /// <summary>
        /// Runs the action on a new STA thread and waits at most 15000 ms. After a timeout the
        /// caller continues while the thread keeps running.
        /// </summary>
        void RunInStaThread(System.Action action)
        {
            var thread = new Thread(() =>
            {
                action.Invoke();
            });

            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();

            thread.Join(15000);
        }

        protected override void OnStart(string[] args)
        {
            LicServer.WriteDebugLog("### Service OnStart.");
            // Enabled is set before starting; StopServer clears it again before it stops anything.
            _server.Enabled = true;

            // Passes false as the init flag through to LicServer.StartLicServer. If Init failed,
            // StartServer only logs a warning, but StartOptimServer below still runs.
            StartServer(false);

            // Start second part of service
            StartOptimServer();

            LicServer.WriteDebugLog("### Service Started.");
        }

        protected override void OnStop()
        {
            LicServer.WriteDebugLog("### Service OnStop.");
            
            CleanUp(false);

            LicServer.WriteDebugLog("### Service Stopped.");
        }

        public void StopServer()
        {
            _server.Enabled = false;

            _server.StopDataExchangeServer();
            _server.StopLicServer();

            LicServer.WriteDebugLog($@"
   Inited: {_server.Inited}
   Started: {_server.isStarted}
   WaitingForRestart: {_server.WaitingForRestart}
   DataExchangeServer.Started: {_server.DataExchangeServer.Started}
   DataExchangeServer.ClientManagers: {_server.DataExchangeServer.ClientManagerList.Count}");
        }

        private void StartOptimServer()
        {
            lock(_processLock)
            {
                // The activation check decides the child's command line: a partial activation adds
                // "/pa", otherwise the arguments are empty.
                bool partialActivation = new nmRegInfo(null, false, true).IsPartiallyActivation();

                string serverPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalsaTo.exe");

                if (!File.Exists(serverPath))
                {
                    LicServer.WriteDebugLog($"Server.exe not found at {serverPath}");
                    return;
                }

                // The executable is resolved against the service's base directory rather than the
                // current directory. It runs without a shell or window, so the service does not
                // depend on a desktop session.
                var startInfo = new ProcessStartInfo()
                {
                    FileName = serverPath,
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    Arguments = partialActivation ? "/pa" : "",
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                // Process.Start can return null; the null is kept in _serverProcess, and
                // StopOptimServer treats null as nothing to stop.
                _serverProcess = Process.Start(startInfo);

                if (_serverProcess == null)
                    LicServer.WriteDebugLog($"Failed to start {serverPath} process");
            }
        }

        private void StopOptimServer()
        {
            lock(_processLock)
            {
                // Skips the stop when no child was started or it has already exited.
                if (_serverProcess != null && !_serverProcess.HasExited)
                {
                    try
                    {
                        // Asks for a graceful close first and allows 5000 ms before forcing a
                        // kill.
                        _serverProcess.CloseMainWindow();
                        if (!_serverProcess.WaitForExit(5000))
                        {
                            LicServer.WriteDebugLog("OptimServer process didn't respond, killing...");
                            _serverProcess.Kill();
                        }
                    }
                    catch (Exception ex)
                    {
                        LicServer.WriteDebugLog("Error stopping server process: " + ex.Message);
                        // A second kill attempt whose own failure is ignored, so any error from it
                        // never escapes CleanUp.
                        try { _serverProcess.Kill(); } catch { }
                    }
                    finally
                    {
                        // Whatever the outcome, the handle is released and cleared so a later call
                        // sees no process.
                        _serverProcess?.Dispose();
                        _serverProcess = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by OnStop, OnShutdown and the pre-shutdown command. bHardNeed true forces a hard
        /// stop and then exits the process.
        /// </summary>
        protected void CleanUp(bool bHardNeed)
        {
            // Only the first caller finds 0 and proceeds; every later call, even with bHardNeed
            // true, returns at once without the hard exit.
            if (Interlocked.Exchange(ref _cleanupDone, 1) == 1) return;

            // The child process is stopped before the COM-backed server, even when the later steps
            // fail.
            StopOptimServer();

            try
            {
                // If TestCOM reports false, StopServer is skipped, but a hard stop still runs in
                // the finally block.
                bool isAlive = _server.TestCOM();

                if (isAlive == false)
                {
                    LicServer.WriteDebugLog("COM-объект уже мертв. Пропускаем логику.");
                }
                else
                {
                    StopServer();
                }
            }
            catch(Exception ex)
            {
                LicServer.WriteDebugLog("Ошибка при остановке: " + ex.Message + "\n");
            }
            finally
            {
                // Force kill
                if (bHardNeed)
                {
                    // HARDStopServer runs first and then the process exits with code 0. Because
                    // this sits in finally, it also runs after an exception from StopServer or
                    // TestCOM.
                    _server.HARDStopServer();
                    RtlExitUserProcess(0);
                }
            }
        }

        protected override void OnShutdown()
        {
            // Asks the service controller for 15000 ms of extra time, which covers the 5000 ms
            // graceful wait for the child process plus the server stop.
            RequestAdditionalTime(15000);

            LicServer.WriteDebugLog("### Service OnShutdown.");

            // A soft cleanup; if the pre-shutdown command already ran CleanUp, this returns at
            // once.
            CleanUp(false);

            LicServer.WriteDebugLog("### Service Shutdowned.");

            base.OnShutdown();
        }

        /// <summary>
        /// The init flag is passed straight to StartLicServer; failures are only logged, so callers
        /// get no result back.
        /// </summary>
        public void StartServer(bool init)
        {
            if (_server.Inited == false)
            {
                LicServer.WriteDebugLog("WARNING! License Server cannot start while it's not inited.");
                return;
            }
            LicServer.WriteDebugLog("Server starting...");
            if (!_server.StartLicServer(init))
            {
                LicServer.WriteDebugLog("Server not started.");
                return;
            }

            LicServer.WriteDebugLog("Server started.");
        }

        public LicServer Server
        {
            get { return _server; }
        }

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

        #endregion
    }
}
