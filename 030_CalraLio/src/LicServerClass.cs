using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using COMNtwrkHlprLibLib;
using nmShared;
using norteNo;
using SigmaTcp;
using WelvoFen;

namespace CalraLio
{
    /// <summary>
    /// The licence server of CalraLio.exe. Its settings are in DataExchangeManager.ini beside the program
    /// (made with the defaults when missing): the port of the data exchange with the window (SIGMAlicServer),
    /// the licence port that the clients ask, and the debug log. The server is activated by its own licence
    /// file Access\IOSO_ACT.LIC (installed by actSvr.exe with "L", which writes its ActCode), checked and read
    /// by the licence engine (COMNtwrkHlprLib); while the engine has not accepted it there is no licence core,
    /// and every licence request gets the refusal. The shared licences (LicServer.prj) go to the core, the
    /// history of the licence actions is LicServerHistory.txt.
    /// </summary>
    public class LicServer
    {
        private const string IniFileName = "DataExchangeManager.ini";
        private const int DataExchangeManagerPortDefault = 4041;
        private const int LicServerPortDefault = 4040;
        private const string RegisterVersion = "LicServer";

        private static readonly string _baseDir = AppDomain.CurrentDomain.BaseDirectory;
        private static bool _debugLogActive;
        private static readonly object _debugLogLock = new object();

        public static string DebugLogFile = Path.Combine(_baseDir, "SigmaLicServerDebugLog.txt");

        private readonly string _licFile = Path.Combine(_baseDir, "Access", "IOSO_ACT.LIC");
        private readonly string _projectFile = Path.Combine(_baseDir, "LicServer.prj");
        private readonly string _historyFile = Path.Combine(_baseDir, "LicServerHistory.txt");
        private readonly object _lock = new object();

        private sigmaLicServerCoreClass _core;
        private LicServerProject _project = new LicServerProject();
        private volatile TcpListener _licListener;
        private int _port = LicServerPortDefault;

        public DataExchangeServer DataExchangeServer = new DataExchangeServer();
        public bool Enabled { get; set; }
        public bool Inited { get; private set; }
        public bool isStarted { get { return _licListener != null; } }
        /// <summary>Set when the licence port stopped listening without being stopped.</summary>
        public bool WaitingForRestart { get; private set; }

        static LicServer()
        {
            LoadDebugLogActiveMode();
        }

        #region Settings and debug log

        /// <summary>DataExchangeManager.ini, read with Read(section, key) (null when missing).</summary>
        public class IniFile : iosoIniFile
        {
            public IniFile(string path) : base(path, true) { }

            public string Read(string section, string key)
            {
                return Read(section, key, (string)null);
            }
        }

        public static IniFile CheckInitDataExchangeManagerIniFile()
        {
            string path = Path.Combine(_baseDir, IniFileName);
            IniFile ini = new IniFile(path);
            if (!File.Exists(path))
            {
                ini.Write("DataExchangeManager", "Port", DataExchangeManagerPortDefault);
                ini.Write("LicServer", "Port", LicServerPortDefault);
                ini.Write("Logs", "DebugLogActive", "1");
                ini.Write("Logs", "DebugLogFile", "");
                try { ini.Save(); } catch (Exception) { }
            }
            return ini;
        }

        public static int LoadDataExchangeManagerPort
        {
            get
            {
                int port;
                return int.TryParse(CheckInitDataExchangeManagerIniFile().Read("DataExchangeManager", "Port"), out port) ? port : DataExchangeManagerPortDefault;
            }
        }

        public static void LoadDebugLogActiveMode()
        {
            string value = CheckInitDataExchangeManagerIniFile().Read("Logs", "DebugLogActive");
            _debugLogActive = value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        public static void WriteDebugLog(string s)
        {
            if (!_debugLogActive) return;
            lock (_debugLogLock)
            {
                try
                {
                    File.AppendAllText(DebugLogFile, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss.fff ") + s + Environment.NewLine);
                }
                catch (Exception) { }
            }
        }

        /// <summary>The licence engine's answer: its message, if any, and its HRESULT.</summary>
        private static string EngineAnswer(Exception ex)
        {
            COMException com = ex as COMException;
            if (com == null) return ex.Message;
            return (string.IsNullOrEmpty(com.Message) ? "" : com.Message + " ") + string.Format("(license engine error 0x{0:X8})", com.ErrorCode);
        }

        /// <summary>The licence type of a licence, by its limits "vars/constraints/criteria/nodes", in the form of the history info.</summary>
        public static string GetLicType(string sOptDesc)
        {
            return "[" + sOptDesc + "]";
        }

        #endregion

        #region Start and stop

        public bool Init()
        {
            try
            {
                int port;
                if (int.TryParse(CheckInitDataExchangeManagerIniFile().Read("LicServer", "Port"), out port)) _port = port;
                LoadProject();
                InitCore();
                Inited = DataExchangeServer.Start(LoadDataExchangeManagerPort, PacketObjectHandler);
            }
            catch (Exception ex)
            {
                WriteDebugLog("ERROR! Init: " + ex.Message);
                Inited = false;
            }
            return Inited;
        }

        public bool StartLicServer(bool init)
        {
            lock (_lock)
            {
                if (isStarted) return true;
                if (init) InitCore();
                TcpListener listener = new TcpListener(IPAddress.Any, _port);
                try
                {
                    listener.Start();
                }
                catch (Exception ex)
                {
                    WriteLog("Error", string.Format("License Server cannot listen on port {0}: {1}", _port, ex.Message));
                    return false;
                }
                _licListener = listener;
                WaitingForRestart = false;
                new Thread(() => LicListenLoop(listener)) { IsBackground = true, Name = "LicServer: " + _port }.Start();
                WriteLog("Server", string.Format("License Server started (port: {0}).", _port));
                return true;
            }
        }

        public void StopLicServer()
        {
            lock (_lock)
            {
                TcpListener listener = _licListener;
                _licListener = null;
                if (listener == null) return;
                listener.Stop();
                WriteLog("Server", "License Server stopped.");
            }
        }

        public void StopDataExchangeServer()
        {
            DataExchangeServer.Stop();
        }

        /// <summary>False when the licence core no longer answers.</summary>
        public bool TestCOM()
        {
            try
            {
                if (_core != null) _core.LicensesValidCheck();
                return true;
            }
            catch (Exception ex)
            {
                WriteDebugLog("TestCOM: " + ex.Message);
                return false;
            }
        }

        public void HARDStopServer()
        {
            try { StopLicServer(); } catch (Exception) { }
            try { StopDataExchangeServer(); } catch (Exception) { }
            ReleaseCore();
        }

        #endregion

        #region Activation and licence core

        /// <summary>Whether the server's own licence file is installed, registered and accepted by the licence engine.</summary>
        private bool CheckActivation(out string reason)
        {
            reason = null;
            try
            {
                if (!File.Exists(_licFile))
                    reason = "License Server not activated: no license file " + _licFile + ".";
                else if (!nmActivationHelper.IsLServerLicFileActivated(_licFile))
                    reason = "License Server not activated: the activation code of " + _licFile + " is not registered.";
                else
                {
                    int iErrCode;
                    if (!nmActivationHelper.LoadActivationCode(_licFile, out iErrCode))
                        reason = "The license engine refused the license file: " + EngineAnswer(new COMException("", iErrCode));
                    else if (nmActivationHelper.ActivationIsInvalid(true))
                        reason = "The activation of the License Server has expired.";
                    else if (!nmActivationHelper.IsLicServerActivation())
                        reason = "The license file is not a License Server activation.";
                }
            }
            catch (Exception ex)
            {
                reason = "The license engine refused the license file: " + EngineAnswer(ex);
            }
            return reason == null;
        }

        public bool IsActivated()
        {
            string reason;
            return CheckActivation(out reason);
        }

        /// <summary>Makes the licence core with the server's licence and gives it the shared licences.</summary>
        private bool InitCore()
        {
            lock (_lock)
            {
                ReleaseCore();
                string reason;
                if (!CheckActivation(out reason))
                {
                    WriteLog("Activation", reason);
                    return false;
                }
                try
                {
                    nmLicenseClass own = new nmLicenseClass();
                    own.Init(File.ReadAllBytes(_licFile));
                    _core = new sigmaLicServerCoreClass();
                    _core.InitServer(own);
                }
                catch (Exception ex)
                {
                    ReleaseCore();
                    WriteLog("Activation", "The license engine refused the License Server: " + EngineAnswer(ex));
                    return false;
                }
                foreach (LicenseData ld in _project._licences)
                {
                    try
                    {
                        nmLicenseClass lic = new nmLicenseClass();
                        lic.Init(ld.barrLicData);
                        ld.InitLicDesc(lic);
                        _core.AddSharedLicense((int)ld.licID, lic);
                        AddHistory((int)ld.licID, "load", "", "", ld);
                    }
                    catch (Exception ex)
                    {
                        AddHistory((int)ld.licID, "load", EngineAnswer(ex), "", ld);
                    }
                }
                return true;
            }
        }

        private void ReleaseCore()
        {
            sigmaLicServerCoreClass core = _core;
            _core = null;
            if (core != null)
            {
                try { Marshal.FinalReleaseComObject(core); } catch (Exception) { }
            }
        }

        /// <summary>Writes the activation request file of this computer (Act_Info_*.act) beside filePath.</summary>
        private void Register(string filePath)
        {
            string dir = Path.GetDirectoryName(filePath);
            DateTime before = DateTime.Now.AddSeconds(-1);
            new nmRegInfo(null, true, false).Register(RegisterVersion, filePath);

            string written = null;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "Act_Info_*.act"))
                    if (File.GetLastWriteTime(f) >= before) written = f;
            if (written != null)
                ShowMessage("The activation request file is written: " + written);
            else
                ShowMessage("The activation request file is not written: the license engine refused (see " + nmSharedConst.nmLogFileName.RegInfo + ").");
        }

        /// <summary>Activates the server from its licence file (installed by actSvr.exe) and starts the licence core.</summary>
        private void Activate()
        {
            string reason;
            bool activated = CheckActivation(out reason) && InitCore();
            AddHistory(-1, "activate", activated ? "" : reason ?? "The license engine refused the License Server.", Path.GetFileName(_licFile), _licFile);
            if (activated)
            {
                Send(EventIds.Activated, null);
                ShowMessage("License Server activated.");
            }
            else
                ShowMessage(reason ?? "The license engine refused the License Server.");
            Send(EventIds.ShowRegInfo, GetRegInfo());
        }

        private CalraLio.Events.ShowRegInfo.Args GetRegInfo()
        {
            var arg = new CalraLio.Events.ShowRegInfo.Args();
            arg.FileLicActNeed = !File.Exists(_licFile);
            arg.ActivationCode = nmActivationHelper.GetUncodedActivationCode(_licFile);
            try { arg.IsAdmin = nmUACSupport.IsAdmin; } catch (Exception) { }
            try
            {
                arg.ProgID = BitConverter.ToString(nmActivationHelper.GenerateProgIDByHWIDUniqCode());
            }
            catch (Exception ex)
            {
                arg.ProgID = "";
                WriteDebugLog("RegInfo: ProgID: " + EngineAnswer(ex));
            }
            arg.Result = IsActivated();
            arg.ActivationIsInvalid = !arg.Result;
            if (arg.Result)
            {
                arg.ActivationTimeIsLimited = nmActivationHelper.IsActivationTimeLimited();
                arg.ActivationLimitDate = nmActivationHelper.GetActivationLimitDate(new DateTime(0));
                arg.ActivationIsLicServer = nmActivationHelper.IsLicServerActivation();
            }
            return arg;
        }

        #endregion

        #region Licences

        private void LoadProject()
        {
            if (!File.Exists(_projectFile)) return;
            try
            {
                using (FileStream fs = File.OpenRead(_projectFile))
                    _project = (LicServerProject)new BinaryFormatter().Deserialize(fs);
            }
            catch (Exception ex)
            {
                WriteDebugLog("ERROR! Cannot read " + _projectFile + ": " + ex.Message);
            }
        }

        private void SaveProject()
        {
            using (FileStream fs = File.Create(_projectFile))
                new BinaryFormatter().Serialize(fs, _project);
        }

        private Dictionary<LicenseData, LicenseInfo> GetLicenses()
        {
            var licenses = new Dictionary<LicenseData, LicenseInfo>();
            lock (_lock)
            {
                foreach (LicenseData ld in _project._licences)
                {
                    LicenseInfo info;
                    try
                    {
                        info = _core != null ? new LicenseInfo(_core.GetLicenseStatus((int)ld.licID)) : new LicenseInfo("License Server not activated.", -1);
                    }
                    catch (Exception ex)
                    {
                        info = new LicenseInfo(EngineAnswer(ex), -1);
                    }
                    licenses[ld] = info;
                }
            }
            return licenses;
        }

        private void AddLicense(string filePath)
        {
            LicenseData ld = new LicenseData();
            try
            {
                lock (_lock)
                {
                    ld.barrLicData = File.ReadAllBytes(filePath);
                    nmLicenseClass lic = new nmLicenseClass();
                    lic.Init(ld.barrLicData);
                    ld.InitLicDesc(lic);
                    if (_core == null) throw new Exception("License Server not activated.");
                    ld.licID = _project.IdNew();
                    _core.AddSharedLicense((int)ld.licID, lic);
                    _project._licences.Add(ld);
                    SaveProject();
                }
                AddHistory((int)ld.licID, "add", "", Path.GetFileName(filePath), ld);
                Send(EventIds.UpdateLicenses, new CalraLio.Events.UpdateLicenses.Args() { LicensesInfo = GetLicenses() });
            }
            catch (Exception ex)
            {
                AddHistory(-1, "add", EngineAnswer(ex), Path.GetFileName(filePath), ld);
                ShowMessage("The license " + filePath + " is not added: " + EngineAnswer(ex));
            }
        }

        private void DeleteLicenses(Predicate<LicenseData> match)
        {
            foreach (LicenseData ld in _project._licences.FindAll(match))
            {
                try
                {
                    lock (_lock)
                    {
                        if (_core != null) _core.RemoveLicense((int)ld.licID);
                        _project._licences.Remove(ld);
                        SaveProject();
                    }
                    AddHistory((int)ld.licID, "delete", "", "", ld);
                }
                catch (Exception ex)
                {
                    AddHistory((int)ld.licID, "delete", EngineAnswer(ex), "", ld);
                    ShowMessage("The license " + ld.licID + " is not deleted: " + EngineAnswer(ex));
                }
            }
            Send(EventIds.UpdateLicenses, new CalraLio.Events.UpdateLicenses.Args() { LicensesInfo = GetLicenses() });
        }

        /// <summary>Adds a row to the licence history (see LicenseStatisticsColumnOrder).</summary>
        private void AddHistory(int licId, string action, string problem, string licFile, object info)
        {
            LicenseData ld = info as LicenseData;
            string[] row = new string[8];
            row[(int)LicenseStatisticsColumnOrder.ActionTime] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            row[(int)LicenseStatisticsColumnOrder.LicenseId] = licId.ToString();
            row[(int)LicenseStatisticsColumnOrder.Action] = action;
            row[(int)LicenseStatisticsColumnOrder.Problem] = problem;
            row[(int)LicenseStatisticsColumnOrder.Computer] = Environment.MachineName;
            row[(int)LicenseStatisticsColumnOrder.User] = Environment.UserName;
            row[(int)LicenseStatisticsColumnOrder.LicenseFile] = licFile;
            row[(int)LicenseStatisticsColumnOrder.AdditionalInfo] = ld != null ? string.Format("{0}[{1}] [{2}]", licFile, ld.sDateLimit, ld.sOptDesc) : Convert.ToString(info);
            try
            {
                lock (_historyFile)
                    File.AppendAllText(_historyFile, string.Join("|", Array.ConvertAll(row, c => (c ?? "").Replace("|", "/").Replace("\r", " ").Replace("\n", " "))) + "\r\n");
            }
            catch (Exception ex)
            {
                WriteDebugLog("ERROR! History: " + ex.Message);
            }
        }

        #endregion

        #region Licence port

        private void LicListenLoop(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => ServeLicClient(client));
                }
            }
            catch (Exception ex)
            {
                if (_licListener == listener)
                {
                    _licListener = null;
                    WaitingForRestart = true;
                    WriteLog("Error", "License Server stopped listening: " + ex.Message);
                }
            }
        }

        /// <summary>One request of a licence client (sigmaNetworkHelper framing) and the core's answer.</summary>
        private void ServeLicClient(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    byte packetType;
                    byte[] request = sigmaNetworkHelper.GetRequest(stream, out packetType);
                    byte answerType;
                    byte[] answer;
                    try
                    {
                        sigmaLicServerCoreClass core = _core;
                        if (core == null)
                            throw new Exception("License Server not activated.");
                        if (packetType == sigmaSimpleLicNetPacketTypes.packetLowLevel)
                        {
                            answer = (byte[])core.DoLowLevelPacketProcessing(request ?? new byte[0], client.Client.RemoteEndPoint.ToString());
                            answerType = sigmaSimpleLicNetPacketTypes.packetLowLevel;
                        }
                        else
                            answer = (byte[])core.DoHighLevelPacketProcessing(packetType, request ?? new byte[0], out answerType);
                    }
                    catch (Exception ex)
                    {
                        answerType = sigmaSimpleLicNetPacketTypes.packetAnswerErrMsg;
                        answer = Encoding.UTF8.GetBytes(EngineAnswer(ex));
                    }
                    sigmaNetworkHelper.SendAnswer(stream, answerType, answer);
                }
            }
            catch (Exception ex)
            {
                WriteDebugLog("License client: " + ex.Message);
            }
        }

        #endregion

        #region Data exchange with the window

        private void Send(EventIds id, object data)
        {
            DataExchangeServer.Send(new TcpClientManager.PacketObject((int)id, data));
        }

        private void WriteLog(string messageType, string message)
        {
            WriteDebugLog(messageType + ": " + message);
            Send(EventIds.WriteLog, new CalraLio.Events.WriteLog.Args() { MessageType = messageType, Message = message });
        }

        private void ShowMessage(string message)
        {
            WriteDebugLog("Message: " + message);
            Send(EventIds.ShowMessage, new CalraLio.Events.ShowMessage.Args() { Message = message, Caption = "License Server" });
        }

        /// <summary>Answers the requests of the window (LicServerClient); a request with a return key gets its result.</summary>
        private TcpClientManager.PacketObject PacketObjectHandler(TcpClientManager clientManager, TcpClientManager.PacketObject packet)
        {
            object result = null;
            WriteDebugLog("Request: " + (MethodIds)packet.id);
            switch ((MethodIds)packet.id)
            {
                case MethodIds.Init:
                    result = new Methods.Init.Result() { Value = InitCore() };
                    break;
                case MethodIds.Start:
                    var startArgs = packet.Data as Methods.Start.Args;
                    if (startArgs != null && startArgs.Port != -1 && startArgs.Port != _port)
                    {
                        StopLicServer();
                        _port = startArgs.Port;
                        IniFile ini = CheckInitDataExchangeManagerIniFile();
                        ini.Write("LicServer", "Port", _port);
                        try { ini.Save(); } catch (Exception ex) { WriteDebugLog("ERROR! " + ex.Message); }
                    }
                    StartLicServer(false);
                    break;
                case MethodIds.Stop:
                    StopLicServer();
                    break;
                case MethodIds.Register:
                    Register(((Methods.Register.Args)packet.Data).FilePath);
                    break;
                case MethodIds.Activate:
                    Activate();
                    break;
                case MethodIds.isActivated:
                    result = new Methods.isActivated.Result() { Value = IsActivated() };
                    break;
                case MethodIds.AddLicense:
                    AddLicense(((Methods.AddLicense.Args)packet.Data).FilePath);
                    break;
                case MethodIds.DeleteLicense:
                    int id = ((Methods.DeleteLicense.Args)packet.Data).ID;
                    DeleteLicenses(ld => ld.licID == (uint)id);
                    break;
                case MethodIds.DeleteLicenses:
                    DeleteLicenses(ld => true);
                    break;
                case MethodIds.isStarted:
                    result = new Methods.isStarted.Result() { Value = isStarted };
                    break;
                case MethodIds.Port:
                    result = new Methods.Port.Result() { Value = _port };
                    break;
                case MethodIds.Licenses:
                    result = new Methods.Licenses.Result() { Value = GetLicenses() };
                    break;
                case MethodIds.Disconnect:
                    DataExchangeServer.Remove(clientManager);
                    break;
                case MethodIds.Statistics:
                    lock (_historyFile)
                        result = new Methods.Statistics.Result() { Value = File.Exists(_historyFile) ? File.ReadAllText(_historyFile) : "" };
                    break;
                case MethodIds.ClearStatistics:
                    bool cleared = true;
                    try { lock (_historyFile) File.WriteAllText(_historyFile, ""); }
                    catch (Exception ex) { cleared = false; WriteDebugLog("ERROR! " + ex.Message); }
                    result = new Methods.isClearedStat.Result() { Value = cleared };
                    break;
                case MethodIds.RegInfo:
                    result = GetRegInfo();
                    break;
                default:
                    WriteDebugLog("Unknown request: " + packet.id);
                    break;
            }
            return packet.RetKey == null ? null : new TcpClientManager.PacketObject(packet.id, result, TcpClientManager.PacketObject.Directions.Return, packet.RetKey);
        }

        #endregion
    }
}
