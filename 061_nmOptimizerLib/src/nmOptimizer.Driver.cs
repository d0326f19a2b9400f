// The optimizer driver of the calculation core (058), towards the optimization server 037 TalsaTo:
// a session is opened over the server's pipe
// (CREATE/DELETE <id>), the task file task_opt.bin is sent over TCP (port 4060, length-prefixed
// NetworkPacket), and the server's files are fetched by Sync: IN.BIN (points the optimizer asks
// for) and rez_opt.bin (its results; a non-zero status after the date marks the final one). The
// answers to IN.BIN go back as OUT.BIN.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using COMNtwrkHlprLibLib;
using iosoLog;
using nmSharedConst;

namespace nmOptimizerLib
{
    public partial class nmOptimizer : nmLicenseManagment
    {
        public const string csOptTaskFileName = "task_opt.bin";
        public const string csOptRezTaskFileName = "rez_opt.bin";
        public const string csAMInFileName = "IN.BIN";
        public const string csAMOutFileName = "OUT.BIN";
        const string csServerPipeName = @"Global\ioso_ManagerToServerPipe";
        const string csServerHost = "127.0.0.1";
        const int ciServerPort = 4060;

        readonly string _workDir;
        readonly nmLog _log = new nmLog(nmLogFileName.Revogr, false, true);
        int _sessionId;
        bool _isNm = true;
        Thread _thread;
        volatile bool _stop;
        TcpClient _tcp;
        NetworkStream _stream;
        readonly object _tcpLock = new object();

        public event OnAMInFileAvailableEventHandler OnAMInFileAvailable;
        public event OnOptRezFileAvailableEventHandler OnOptRezFileAvailable;
        public event OnOptFinishedEventHandler OnOptFinished;

        /// <summary>The task last written by SaveOptTaskFile.</summary>
        public OptDataIn TaskOptData { get; private set; }
        public string OptExeFileName_NM { get; set; }
        public string OptExeFileName_PM { get; set; }
        public bool OptimizerFinished { get; private set; }
        public bool LogIsLocked { get { return _log.Locked; } set { _log.Locked = value; } }
        /// <summary>The number of points of the last IN.BIN.</summary>
        public int RetPointCount { get; private set; }

        public nmOptimizer()
        {
            _workDir = Path.Combine(Application.LocalUserAppDataPath, "Optimizer", Process.GetCurrentProcess().Id.ToString());
            Directory.CreateDirectory(_workDir);
        }

        string WorkFile(string name) { return Path.Combine(_workDir, name); }

        public static string getOptLibErrMsgByCodes(Control owner, nmOptimizerLibErrCodes iErrCode, string sErrUnknStr, nmLog log)
        {
            string msg = iErrCode.ToString() + (string.IsNullOrEmpty(sErrUnknStr) ? "" : ": " + sErrUnknStr);
            if (log != null) log.Add("getOptLibErrMsgByCodes: " + msg);
            return msg;
        }

        /// <summary>Writes task_opt.bin: the task block generated under the licence, then the task data (and, when
        /// the task goes on, the optimizer's own data kept from the run before).</summary>
        public void SaveOptTaskFile(OptDataIn odiData, bool isContinue, AdditionalOptData aodData, string algProperties)
        {
            string sIP = norteNo.nmActivationHelper.GetValue("LORNETRO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_IP");
            string sPort = norteNo.nmActivationHelper.GetValue("LORNETRO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_PORT");
            LoadLic(string.IsNullOrEmpty(sIP) ? "127.0.0.1" : sIP, string.IsNullOrEmpty(sPort) ? 4040 : Convert.ToInt32(sPort), "");
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                byte[] taskBytes = GenerateTask(odiData.arrAnalysisInputs, odiData.arrAnalysisResponses, odiData.arrSynthetics, odiData.iCalcNodeCount);
                bw.Write(taskBytes, 0, taskBytes.Length);
                odiData.WriteToStream(bw, isContinue, isContinue, aodData);
                File.WriteAllBytes(WorkFile(csOptTaskFileName), ms.ToArray());
            }
            TaskOptData = odiData;
        }

        /// <summary>Kills optimizer processes of this driver's names left from an earlier run.</summary>
        public void ClearGarbageProcesses()
        {
            foreach (string exe in new[] { OptExeFileName_NM, OptExeFileName_PM })
            {
                if (string.IsNullOrEmpty(exe)) continue;
                foreach (Process p in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exe)))
                {
                    try { p.Kill(); } catch (Exception ex) { _log.Add("ClearGarbageProcesses: " + ex.Message); }
                }
            }
        }

        /// <summary>Opens a server session, sends the task and starts fetching the server's files.</summary>
        public bool StartOptimizer(nmOptimizerMode mode, string algID)
        {
            OptimizerFinished = false;
            _stop = false;
            _isNm = mode == nmOptimizerMode.NM;
            _sessionId = new Random().Next(1, int.MaxValue);
            DeleteInAMFile();
            DeleteOutOptFile();
            if (PipeCommand("CREATE " + _sessionId) != "OK")
            {
                RaiseOnOptRezFileAvailable(true, nmOptimizerLibErrCodes.enErrCreateServ, "CREATE " + _sessionId);
                return false;
            }
            try
            {
                lock (_tcpLock)
                {
                    _tcp = new TcpClient(csServerHost, ciServerPort);
                    _stream = _tcp.GetStream();
                }
                Send(1, csOptTaskFileName, File.ReadAllBytes(WorkFile(csOptTaskFileName)));
            }
            catch (Exception ex)
            {
                _log.Add("StartOptimizer: " + ex.Message);
                RaiseOnOptRezFileAvailable(true, nmOptimizerLibErrCodes.enErrCreateServ, ex.Message);
                return false;
            }
            _thread = new Thread(ClientThread) { IsBackground = true, Name = "nmOptimizer " + _sessionId };
            _thread.Start();
            return true;
        }

        public void StopOptimizer(StopContexts context)
        {
            _stop = true;
            if (_thread != null && _thread != Thread.CurrentThread) _thread.Join(5000);
            lock (_tcpLock)
            {
                if (_tcp != null) _tcp.Close();
                _tcp = null;
                _stream = null;
            }
            if (_sessionId != 0) PipeCommand("DELETE " + _sessionId);
            _sessionId = 0;
            OptimizerFinished = true;
            OnOptFinished?.Invoke(this, context);
        }

        void ClientThread()
        {
            while (!_stop)
            {
                try
                {
                    NetworkPacket answer = Send(5, "", null);
                    if (answer != null && answer.Type == 2)
                    {
                        File.WriteAllBytes(WorkFile(answer.FileName), answer.Data ?? new byte[0]);
                        Send(3, answer.FileName, null);
                        if (string.Equals(answer.FileName, csAMInFileName, StringComparison.OrdinalIgnoreCase))
                            OnAMInFileAvailable?.Invoke(this, false, nmOptimizerLibErrCodes.enOk, "");
                        else if (string.Equals(answer.FileName, csOptRezTaskFileName, StringComparison.OrdinalIgnoreCase))
                        {
                            bool final = answer.Data != null && answer.Data.Length >= 28 && BitConverter.ToInt32(answer.Data, 24) != 0;
                            if (answer.Data == null || answer.Data.Length == 0)
                                RaiseOnOptRezFileAvailable(true, nmOptimizerLibErrCodes.enLengthOfOutOptFile, WorkFile(csOptRezTaskFileName));
                            else
                                RaiseOnOptRezFileAvailable(false, nmOptimizerLibErrCodes.enOk, "");
                            if (final)
                            {
                                OptimizerFinished = true;
                                return;
                            }
                        }
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    _log.Add("nmOptimizer.ClientThread: " + ex.Message);
                    if (!_stop) RaiseOnOptRezFileAvailable(true, nmOptimizerLibErrCodes.enNoOutOptFile, ex.Message);
                    return;
                }
                Thread.Sleep(200);
            }
        }

        void RaiseOnOptRezFileAvailable(bool bError, nmOptimizerLibErrCodes code, string text)
        {
            OnOptRezFileAvailable?.Invoke(this, bError, code, text);
        }

        string PipeCommand(string command)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", csServerPipeName, PipeDirection.InOut))
                {
                    pipe.Connect(5000);
                    var writer = new StreamWriter(pipe) { AutoFlush = true };
                    var reader = new StreamReader(pipe);
                    writer.WriteLine(command);
                    return reader.ReadLine();
                }
            }
            catch (Exception ex)
            {
                _log.Add("nmOptimizer.PipeCommand " + command + ": " + ex.Message);
                return null;
            }
        }

        /// <summary>One request to the server and its answer (the server's packet layout).</summary>
        NetworkPacket Send(byte type, string fileName, byte[] data)
        {
            lock (_tcpLock)
            {
                if (_stream == null) throw new IOException("No connection to the optimization server");
                var p = new NetworkPacket { SessionId = _sessionId, PacketId = Guid.NewGuid(), Type = type, IsNm = _isNm, FileName = fileName, Data = data };
                byte[] bytes = p.Serialize();
                _stream.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
                _stream.Write(bytes, 0, bytes.Length);
                byte[] len = ReadExactly(4);
                NetworkPacket answer = NetworkPacket.Deserialize(ReadExactly(BitConverter.ToInt32(len, 0)));
                if (answer.Type == 6) throw new IOException(answer.ErrorMessage);
                return answer;
            }
        }

        byte[] ReadExactly(int count)
        {
            byte[] buf = new byte[count];
            for (int read = 0; read < count; )
            {
                int r = _stream.Read(buf, read, count - read);
                if (r == 0) throw new IOException("The optimization server closed the connection");
                read += r;
            }
            return buf;
        }

        /// <summary>The points of IN.BIN that the optimizer asks to compute.</summary>
        public AMDataIn[] LoadAMInFile()
        {
            using (FileStream fs = new FileStream(WorkFile(csAMInFileName), FileMode.Open, FileAccess.Read))
            {
                AMDataIn[] points = ReadInputs(new BinaryReader(fs));
                RetPointCount = points.Length;
                return points;
            }
        }

        public void SaveAMOutFile(List<AMDataOut> results)
        {
            SaveAMOutFile(results.ToArray());
        }

        /// <summary>Writes the answers to IN.BIN as OUT.BIN and sends them to the server.</summary>
        public void SaveAMOutFile(AMDataOut[] results)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                bw.Write(results.Length);
                foreach (AMDataOut r in results)
                {
                    bw.Write(r.iAMStatus);
                    bw.Write(r.arrAnInVals == null ? 0 : r.arrAnInVals.Length);
                    if (r.arrAnInVals != null) foreach (AMAnInVal v in r.arrAnInVals) { bw.Write(v.iID); bw.Write(v.dVal); }
                    bw.Write(r.arrRespVals == null ? 0 : r.arrRespVals.Length);
                    if (r.arrRespVals != null) foreach (AMRespVal v in r.arrRespVals) { bw.Write(v.iID); bw.Write(v.dVal); }
                    bw.Write(r.arrSentVals == null ? 0 : r.arrSentVals.Length);
                    if (r.arrSentVals != null) foreach (AMSentVal v in r.arrSentVals) { bw.Write(v.iID); bw.Write(v.dVal); }
                }
                File.WriteAllBytes(WorkFile(csAMOutFileName), ms.ToArray());
                Send(1, csAMOutFileName, ms.ToArray());
            }
        }

        /// <summary>The optimizer's results (rez_opt.bin) read against the last task.</summary>
        public OptDataOut LoadRezOptTaskFile()
        {
            OptDataOut rez = new OptDataOut();
            using (FileStream fs = new FileStream(WorkFile(csOptRezTaskFileName), FileMode.Open, FileAccess.Read))
                rez.ReadFromStream(new BinaryReader(fs), TaskOptData.iInParamNum, TaskOptData.iOutParamNum, TaskOptData.iSyntheticsNum);
            return rez;
        }

        public bool DeleteInAMFile() { return nmShared2.nmFileHelper.DeleteFile(WorkFile(csAMInFileName)); }
        public bool DeleteOutOptFile() { return nmShared2.nmFileHelper.DeleteFile(WorkFile(csOptRezTaskFileName)); }

        /// <summary>The packet of the optimization server (037 TalsaTo), in its byte layout.</summary>
        class NetworkPacket
        {
            public int SessionId;
            public Guid PacketId;
            public byte Type;
            public bool IsNm;
            public string FileName;
            public byte[] Data;
            public string ErrorMessage;

            public byte[] Serialize()
            {
                using (var ms = new MemoryStream())
                using (var w = new BinaryWriter(ms))
                {
                    w.Write("IOSO_OS");
                    w.Write(SessionId);
                    w.Write(PacketId.ToByteArray());
                    w.Write(Type);
                    w.Write(IsNm);
                    w.Write(FileName ?? "");
                    w.Write(Data == null ? 0 : Data.Length);
                    if (Data != null) w.Write(Data);
                    w.Write(ErrorMessage ?? "");
                    return ms.ToArray();
                }
            }

            public static NetworkPacket Deserialize(byte[] bytes)
            {
                using (var ms = new MemoryStream(bytes))
                using (var r = new BinaryReader(ms))
                {
                    if (r.ReadString() != "IOSO_OS") throw new InvalidDataException("Invalid packet magic");
                    var p = new NetworkPacket { SessionId = r.ReadInt32(), PacketId = new Guid(r.ReadBytes(16)), Type = r.ReadByte(), IsNm = r.ReadBoolean(), FileName = r.ReadString() };
                    int len = r.ReadInt32();
                    if (len > 0) p.Data = r.ReadBytes(len);
                    p.ErrorMessage = r.ReadString();
                    return p;
                }
            }
        }
    }
}
