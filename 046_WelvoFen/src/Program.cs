/*
 * Runs a single-instance coordinator that gathers calculation jobs registered by node processes
 * over loopback TCP and runs the workbench launcher once per job. A listener thread gives each
 * client its own thread, which deserializes a registration. RegisterNode files that registration
 * under its session id in a shared dictionary and enqueues each new id. Main polls that queue,
 * waits for enough nodes, removes the job under SyncObject, and builds a script from an embedded
 * template for setup or calc mode. It then starts the launcher and watches it and the node
 * processes until one side ends. Log and status go to per-machine files in a working folder, and
 * ErrorExit ends the process with a status code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Text;
using System.Net;





namespace WelvoFen
{
    public class Program
    {
        /// <summary>
        /// Folder of the running assembly. The properties file is looked up here, and the launcher
        /// is started with it as its working directory.
        /// </summary>
        static string execPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        static string startupPath = System.IO.Path.GetDirectoryName(execPath);

        /// <summary>
        /// Session ids in the order their first node registered. Main peeks at the head and
        /// dequeues it only after the wait for nodes ends.
        /// </summary>
        static ConcurrentQueue<string> _JobQueue = new ConcurrentQueue<string>();
        /// <summary>
        /// Node lists keyed by session id. RegisterNode adds the entry and its queue item together,
        /// and Main removes both together, each under SyncObject. A registration that arrives after
        /// the removal starts a fresh entry and queue item for the same id.
        /// </summary>
        static ConcurrentDictionary<string, ANSYSWBNodeList> _JobDictionary = new ConcurrentDictionary<string, ANSYSWBNodeList>();
        /// <summary>
        /// Guards the dictionary and queue pair and also serializes log writes. WriteLogMsg can
        /// take it inside RegisterNode's lock because Monitor locks are reentrant.
        /// </summary>
        static object SyncObject = new object();

        /// <summary>
        /// Full path of the launcher executable. LoadProgramSettings fills it, and
        /// PrepareCalcProjectMode may replace it with a path read from a node's input file.
        /// </summary>
        static string _sAnsysWorkBenchPath = "";

        static string _sPropertiesFileName = startupPath + "\\properties.ini";
        static string _sSetupParamsFileName = "setupParams.py";
        static string _sUpdateParamsFileName = "updateParams.py";

        static string _sLogFileName = "";
        static string _sStatusFileName = "";

        /// <summary>
        /// Placeholder tokens that the Prepare methods search for in the embedded script templates
        /// and replace with concrete paths before writing the script.
        /// </summary>
        static string sProjectFileNameMark = "IOSO_ANSYS_WB_PFN_MARK";
        static string sInputFileNameMark = "IOSO_ANSYS_IFN_MARK";
        static string sOutputFileNameMark = "IOSO_ANSYS_OFN_MARK";
        static string slogFileNameMark = "IOSO_ANSYS_LFN_MARK";
        static string sStatusFileNameMark = "IOSO_ANSYS_SFN_MARK";
        static string sDirListFileNameMark = "IOSO_ANSYS_DLFN_MARK";
        static string sPath2Ansys = "IOSO_ANSYS_P2A_MARK";
        /// <summary>
        /// Name of the system-wide mutex that InstanceExists creates to detect another running
        /// copy.
        /// </summary>
        static string _AMModuleMutexID = "670C3F92-3F8F-4ABE-B11B-3C03334BF3C5";

        /// <summary>
        /// Nodes of the job being run now. Main swaps it in before calling the Prepare methods,
        /// which read it.
        /// </summary>
        static List<node> _jobNodesList = new List<node>();

        static ServiceHost _host = null;

        /// <summary>
        /// Set by ErrorExitBase so that the polling loop in IncomingMsgHandler stops before the
        /// process exits.
        /// </summary>
        static bool bIsNeedClose = false;
        static Thread _IncomingMsgThread = null;
        /// <summary>
        /// Held in a static field so the named mutex stays referenced for the whole lifetime of the
        /// process.
        /// </summary>
        static Mutex _mutexMain;



        /// <summary>
        /// Processes command line args. Check ANSYS WorkBench installation.
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // by named mutex, checking if another instance of this application is running .

            if (InstanceExists()) // if already run  previous instance
            {
                return; // quit this instance
            }


            // With no arguments, the working root is CommonApplicationData plus these two fixed
            // subfolders, and the coordinator runs in auto mode.
            string sOprionalInstallPlace = @"\Example Software";
            string sModuleInstallFolder = @"\IOSO";
            bool bAutoMode = true;
            string defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                               sOprionalInstallPlace +
                               sModuleInstallFolder;

            // A single non-empty argument replaces the root and switches to manual mode, which
            // turns on the one-minute idle exit below.
            if (args != null && args.Length == 1 && !String.IsNullOrEmpty(args[0]))
            {
                defaultPath = args[0];
                bAutoMode = false;
            }


            // Log and status names carry the machine name. For example, a machine called NODE7
            // gets NODE7.log and NODE7.status in <root>\WelvoFen.
            string workingFolder = defaultPath + "\\WelvoFen";

            _sLogFileName = workingFolder + "\\" + Environment.MachineName + ".log";
            _sStatusFileName = workingFolder + "\\" + Environment.MachineName + ".status";

            // An existing log is deleted so each run starts a fresh log. The folder is created
            // when missing, because WriteLogMsg skips file output without it.
            if (Directory.Exists(workingFolder))
            {
                if (File.Exists(_sLogFileName))
                    File.Delete(_sLogFileName);
            }
            else
            {
                Directory.CreateDirectory(workingFolder);
            }

            WriteLogMsg("IOSO <-> ANSYS integration main module. Version 3.0.");
            if (bAutoMode)
                WriteLogMsg("Start mode: auto");
            else
                WriteLogMsg("Start mode: manual, from " + defaultPath + " folder.");



            // Removing status file
            lock (_sStatusFileName)
            {
                // Clears the status left by a previous run; File.Delete ignores a missing file.
                // ErrorExitBase writes a status only when this file does not exist.
                File.Delete(_sStatusFileName);
            }


            // Finds the launcher from machine environment variables first and falls back to the
            // properties file.
            LoadProgramSettings();

            bool bFindError = false;
            if (String.IsNullOrEmpty(_sAnsysWorkBenchPath))
                bFindError = true;
            // Both the launcher's folder and the file itself must exist. Any exception while
            // checking the path counts as not found.
            try
            {
                bFindError = !Directory.Exists(Path.GetDirectoryName(_sAnsysWorkBenchPath));
                if (!bFindError)
                    bFindError = !File.Exists(_sAnsysWorkBenchPath);
            }
            catch (Exception e)
            {
                bFindError = true;
            }
            if (bFindError)
            {
                ErrorExit("ANSYS Workbench not found!", 1u);
                return;
            }



            WriteLogMsg("ANSYS Workbench found: " + _sAnsysWorkBenchPath);

            // The listener runs alongside the loop below. Jobs reach the loop only through
            // RegisterNode.
            _IncomingMsgThread = new Thread(IncomingMsgHandler);

            //start thread listeting to inbound connections
            _IncomingMsgThread.Start();


            try
            {
                // MinValue means not idle. The first empty poll records the moment idling began.
                DateTime idleTimer = DateTime.MinValue;
                while (true)
                {

                    if (_JobQueue.IsEmpty)
                    {
                        if (idleTimer == DateTime.MinValue)
                        {
                            idleTimer = DateTime.Now;
                        }
                        nmThreadHlpr.WaitMSec(50);

                        // In auto mode the loop waits for jobs indefinitely. Only manual mode
                        // exits after one minute with an empty queue.
                        if (bAutoMode)
                            continue;

                        if (DateTime.Now > idleTimer.AddMinutes(1))
                        {
                            ErrorExit("Exit by idle timeout.", 1u);
                            return;
                        }
                        continue;
                    }
                    idleTimer = DateTime.MinValue;

                    String sJobID;

                    // Peek, not dequeue: the job stays in the queue and the dictionary while more
                    // of its nodes keep registering into the same list.
                    if (_JobQueue.TryPeek(out sJobID))
                    {
                        int iStartCalcTimeout = 120;//sec
                        string sAwaitInfo = "Prepare job: node wait timeout(" + iStartCalcTimeout.ToString(
                            ) + " sec), start job processing.";
                        DateTime EndWaitTick = DateTime.Now.AddSeconds(iStartCalcTimeout);

                        // The entry is present because RegisterNode adds it to the dictionary
                        // before enqueuing its id, under the same lock.
                        ANSYSWBNodeList iJobNodeList = _JobDictionary[sJobID];
                        //Wait a little for start calculation...
                        bool bIsExitWaitMode = false;
                        // Waits up to 120 seconds for the job to gather as many nodes as its first
                        // node asked for. For example, with NodeParallelCalcCount 4 the wait ends
                        // as soon as the fourth node registers. A list flagged as last shortens
                        // the deadline once to 5 seconds from that moment, and bIsExitWaitMode
                        // stops later passes from moving it again.
                        do
                        {
                            int iCalcNodesCount = iJobNodeList.Count;
                            if (iCalcNodesCount != 0)
                            {
                                if (iCalcNodesCount >= iJobNodeList[0].NodeParallelCalcCount)
                                {
                                    sAwaitInfo = "Prepare job: node count is sufficient, start job processing.";
                                    break;
                                }
                            }
                            if (iJobNodeList.IsLastOnIteration && !bIsExitWaitMode)
                            {
                                //Last node, skip this job
                                bIsExitWaitMode = true;
                                EndWaitTick = DateTime.Now.AddSeconds(5);
                                sAwaitInfo = "Prepare job: found 'Last node', start job processing.";
                            }

                            nmThreadHlpr.WaitMSec(50);
                        } while (DateTime.Now < EndWaitTick);

                        WriteLogMsg(sAwaitInfo);

                        // The queue head and the dictionary entry are taken together under the
                        // lock RegisterNode uses. If either removal fails, the job is skipped.
                        lock (SyncObject)
                        {
                            if (!_JobQueue.TryDequeue(out sJobID))
                            {
                                WriteLogMsg("System error: Job dequeue fail!");
                                continue;
                            }

                            if (!_JobDictionary.TryRemove(sJobID, out iJobNodeList))
                            {
                                WriteLogMsg("System error: Job remove from dictionary fail!");
                                continue;
                            }
                        }

                        // After removal no node can join this list. A list that is empty, or whose
                        // processes have all ended, is dropped.
                        if (iJobNodeList.Count == 0)
                        {
                            WriteLogMsg("System error: Job not have any calc nodes!");
                            continue;
                        }

                        if (!IsAnySlaveAlive(iJobNodeList))
                        {
                            WriteLogMsg("Job " + sJobID + " nodes processes not found(is stopped?). Ignore this job.");
                            continue;
                        }

                        WriteLogMsg("Start job processing...");



                        WriteLogMsg("Job ID: " + sJobID);

                        // Work mode and window visibility come from the first registered node
                        // only.
                        uint iWorkMode = iJobNodeList[0].nodeWorkMode;
                        WriteLogMsg("Job work mode (1 - setup, 2 - calc): " + iWorkMode);

                        bool IsHidden = iJobNodeList[0].IsHidden;
                        WriteLogMsg("Job hidden mode: " + IsHidden);

                        _jobNodesList.Clear();
                        _jobNodesList = iJobNodeList;
                        // Process objects are captured once here, with null for nodes already
                        // gone, for the watch loop below.
                        List<Process> testNodes = CreateProcessListByNodesList(_jobNodesList);

                        // A work mode other than 1 or 2 leaves sParams empty, which makes
                        // RunWorkBench end the process with status 1.
                        string sParams = "";
                        string sStatusFN = "";
                        //preparing run commandline args
                        if (iWorkMode == 1)
                            sParams = PrepareSetupProjectMode(IsHidden, out sStatusFN);
                        if (iWorkMode == 2)
                            sParams = PrepareCalcProjectMode(IsHidden, out sStatusFN);

                        WriteLogMsg("ANSYS workbench cmd args: " + sParams);
                        WriteLogMsg("Starting ANSYS workbench... ");

                        //run ANSYS WorkBench package.
                        Process pWorkBenchProcess = RunWorkBench(sParams, IsHidden);

                        WriteLogMsg("Starting ANSYS workbench - done. Wait workbench job processing...");

                        // Polls every 100 ms until either the launcher process exits or none of
                        // the captured node processes is still running.
                        while (IsAnySlaveAlive(testNodes) && !pWorkBenchProcess.HasExited)
                        // Wait for slave process exit(wb) or master job process exit(calc nodes)
                            nmThreadHlpr.WaitMSec(100);


                        // If the nodes are gone but the launcher is still running, it gets one
                        // minute to exit. After that its process tree is terminated, and each
                        // returned entry is logged with a 1-based counter.
                        if (!pWorkBenchProcess.HasExited && !IsAnySlaveAlive(testNodes))
                        {
                            // All slaves is down, wait work bench some time for graceful exit
                            WriteLogMsg("All calc nodes is down. Wait ANSYS workbench process for exit...");
                            if (!pWorkBenchProcess.WaitForExit(60000)) // 1 мин
                            {
                                // Master job process is not exited by time-out, killing process tree
                                WriteLogMsg("Wait ANSYS workbench process for exit is fail. Kill workbench processes:");
                                List<ProcessTerminator.PROCESSENTRY32> procList = ProcessTerminator.TerminateProcessTree(pWorkBenchProcess.Id);

                                int skip = 0;
                                foreach (ProcessTerminator.PROCESSENTRY32 procInfo in procList)
                                {
                                    skip++;
                                    WriteLogMsg(skip + ". " + procInfo.szExeFile + " id:" +
                                        procInfo.th32ProcessID + " idParent:" + procInfo.th32ParentProcessID + "\r\n"
                                        );
                                }
                            }
                        }
                        else if (pWorkBenchProcess.HasExited && IsAnySlaveAlive(testNodes))
                        {
                            //Master wb process is down... Killing slave processes
                            WriteLogMsg("ANSYS workbench is down. Wait calc nodes process for exit...");

                            // If the launcher is gone but nodes remain, each node is looked up
                            // again by PID and killed. Failed lookups or kills, such as a process
                            // that ended in the meantime, are ignored.
                            foreach (node n in _jobNodesList)
                            {
                                try
                                {
                                    Process p = Process.GetProcessById(n.nodePID);
                                    if (!p.HasExited)
                                    {
                                        WriteLogMsg("Kill node:  " + n.nodePath);
                                        p.Kill();
                                    }
                                }
                                catch { }
                            }

                        }
                        WriteLogMsg("Job " + sJobID + " is processed.");
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorExit("Critical error: " + ex.Message, 1u);
            }
        }


        /// <summary>
        /// Replaces the third line of the given input file with the launcher path when that line
        /// begins with '0'. An empty argument skips the step, and the file must have at least three
        /// lines.
        /// </summary>
        private static void PostprocessInputFile(string sAnsys_WB_Project_InputFile)
        {

            if (!String.IsNullOrEmpty(sAnsys_WB_Project_InputFile))
            {
                WriteLogMsg("Setup mode: input file postprocessing...");

                string[] vsFileText = File.ReadAllLines(sAnsys_WB_Project_InputFile, Encoding.Default);
                if (vsFileText[2][0] == '0')
                    vsFileText[2] = _sAnsysWorkBenchPath;
                File.WriteAllLines(sAnsys_WB_Project_InputFile, vsFileText, Encoding.Default);
                WriteLogMsg("Done.");
            }
        }

        /// <summary>
        /// Maps each node to its Process by PID, keeping the same order. It adds null where
        /// GetProcessById throws because no such process is running.
        /// </summary>
        private static List<Process> CreateProcessListByNodesList(List<node> testNodes)
        {
            List<Process> List = new List<Process>();
            foreach (node n in testNodes)
            {
                try
                {
                    Process p = Process.GetProcessById(n.nodePID);
                    List.Add(p);
                }
                catch
                {
                    List.Add(null);
                }
            }
            return List;
        }


        /// <summary>
        /// Returns true when at least one node PID still names a running process. PIDs that cannot
        /// be looked up count as not alive, and each call looks the processes up again.
        /// </summary>
        private static bool IsAnySlaveAlive(List<node> testNodes)
        {
            foreach (node n in testNodes)
            {
                try
                {
                    Process p = Process.GetProcessById(n.nodePID);
                    if (!p.HasExited)
                        return true;
                }
                catch
                {
                }
            }
            return false;
        }
        /// <summary>
        /// Same test over Process objects captured earlier. Null entries count as not alive.
        /// </summary>
        private static bool IsAnySlaveAlive(List<Process> testNodes)
        {
            foreach (Process p in testNodes)
            {
                if (p != null)
                {
                    if (!p.HasExited)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Проверяем, запущен ли хост с правами администратора
        /// </summary>
        public static bool IsAdmin
        {
            get
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
        }



        /// <summary>
        /// Accepts a path only if its full form equals, ignoring case, the configured launcher or
        /// one found by FindAnsysInstallations. GetFullPath resolves relative paths against the
        /// current directory, and invalid paths throw to the caller.
        /// </summary>
        private static bool IsKnownWorkBenchPath(string sPath)
        {
            string sFullPath = Path.GetFullPath(sPath);
            if (!String.IsNullOrEmpty(_sAnsysWorkBenchPath) &&
                String.Equals(sFullPath, Path.GetFullPath(_sAnsysWorkBenchPath), StringComparison.OrdinalIgnoreCase))
                return true;
            foreach (string sInstalled in FindAnsysInstallations())
            {
                if (String.Equals(sFullPath, Path.GetFullPath(sInstalled), StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects each distinct launcher path that machine environment variables lead to. For
        /// each variable, the 32-bit location is checked before the 64-bit one.
        /// </summary>
        private static List<String> FindAnsysInstallations()
        {
            List<String> list = new List<String>();
            // Retrieving a list of all environment variables defined for the machine.
            IDictionary environmentVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);
            string numerator;
            foreach (DictionaryEntry de in environmentVariables)
            {
                numerator = (string)de.Key;
                // A key that starts with the prefix and ends in _DIR must point to an existing
                // folder, whose last five characters are cut off. For example, D:\Apps\v19\Sol12
                // becomes D:\Apps\v19\, giving the candidate
                // D:\Apps\v19\Framework\bin\Win32\RunWB2.exe.
                if (numerator.StartsWith("ANSYS") && numerator.EndsWith("_DIR"))
                {
                    string sTemp = (string)de.Value;
                    if (!Directory.Exists(sTemp))
                        continue;
                    sTemp = sTemp.Remove(sTemp.Length - "ANSYS".Length);
                    string sResultFile = sTemp + @"Framework\bin\Win32\RunWB2.exe";
                    if (File.Exists(sResultFile))
                    {
                        if (list.Contains(sResultFile))
                            continue;
                        else
                            list.Add(sResultFile);
                        continue;
                    }

                    sResultFile = sTemp + @"Framework\bin\Win64\RunWB2.exe";
                    if (File.Exists(sResultFile))
                    {
                        if (list.Contains(sResultFile))
                            continue;
                        else
                            list.Add(sResultFile);
                        continue;
                    }
                    continue;
                }


                // A key starting with AWP_ROOT is used as the root itself, so a separator is added
                // before Framework.
                if (numerator.StartsWith("AWP_ROOT"))
                {
                    string sTemp = (string)de.Value;
                    if (Directory.Exists(sTemp))
                    {
                        string sANSYS_RunWB = sTemp + @"\Framework\bin\Win32\RunWB2.exe";
                        if (File.Exists(sANSYS_RunWB))
                        {
                            if (!list.Contains(sANSYS_RunWB))
                                list.Add(sANSYS_RunWB);
                            continue;
                        }
                        sANSYS_RunWB = sTemp + @"\Framework\bin\Win64\RunWB2.exe";
                        if (File.Exists(sANSYS_RunWB))
                        {
                            if (!list.Contains(sANSYS_RunWB))
                                list.Add(sANSYS_RunWB);
                            continue;
                        }
                    }
                }
            }

            return list;
        }



        /// <summary>
        /// Same search as FindAnsysInstallations, but it keeps the first launcher found and returns
        /// at once. The enumeration order of the environment dictionary decides which one wins when
        /// several exist.
        /// </summary>
        static void LoadProgramSettings()
        {
            // Retrieving a list of all environment variables defined for the machine.
            IDictionary environmentVariables = Environment.GetEnvironmentVariables(EnvironmentVariableTarget.Machine);
            string numerator;
            foreach (DictionaryEntry de in environmentVariables)
            {
                numerator = (string)de.Key;
                if (numerator.StartsWith("ANSYS") && numerator.EndsWith("_DIR"))
                {
                    string sTemp = (string)de.Value;
                    if (!Directory.Exists(sTemp))
                        continue;
                    sTemp = sTemp.Remove(sTemp.Length - "ANSYS".Length);
                    string sResultFile = sTemp + @"Framework\bin\Win32\RunWB2.exe";
                    if (File.Exists(sResultFile))
                    {

                        _sAnsysWorkBenchPath = sResultFile;
                        return;
                    }
                    sResultFile = sTemp + @"Framework\bin\Win64\RunWB2.exe";
                    if (File.Exists(sResultFile))
                    {
                        _sAnsysWorkBenchPath = sResultFile;
                        return;
                    }
                }


                if (numerator.StartsWith("AWP_ROOT"))
                {
                    string sTemp = (string)de.Value;
                    if (Directory.Exists(sTemp))
                    {
                        string sANSYS_RunWB = sTemp + @"\Framework\bin\Win32\RunWB2.exe";
                        if (File.Exists(sANSYS_RunWB))
                        {
                            _sAnsysWorkBenchPath = sANSYS_RunWB;
                            return;
                        }

                        sANSYS_RunWB = sTemp + @"\Framework\bin\Win64\RunWB2.exe";
                        if (File.Exists(sANSYS_RunWB))
                        {
                            _sAnsysWorkBenchPath = sANSYS_RunWB;
                            return;
                        }
                    }
                }
            }

            // The properties file is read only when no environment variable produced a launcher. A
            // line whose first '|' sits at index 3 and that is longer than four characters
            // supplies the path after the bar. For example, abc|C:\WB\RunWB2.exe gives
            // C:\WB\RunWB2.exe, and when several lines match, the last one wins.
            if (File.Exists(_sPropertiesFileName))
            {
                using (StreamReader sr = new StreamReader(_sPropertiesFileName))
                {
                    while (sr.Peek() >= 0)
                    {
                        string sTempLine = sr.ReadLine();
                        int iCharPosition = sTempLine.IndexOf('|');
                        if (iCharPosition != -1 && iCharPosition == 3 && sTempLine.Length > 4)
                        {
                            _sAnsysWorkBenchPath = sTempLine.Substring(iCharPosition + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates or opens the named mutex without taking ownership. createdNew is false when
        /// another process already created it, which this method reports as a running instance.
        /// </summary>
        static bool InstanceExists()
        {
            bool result;
            _mutexMain = new Mutex(false, _AMModuleMutexID, out result);
            return !result;
        }

        /// <summary>
        /// Writing to log file with thread syncronization support.
        /// </summary>
        /// <param name="sErrMsg"></param>
        public static void WriteLogMsg(string sErrMsg)
        {
            // Console output comes first. The file append is skipped while the log folder does not
            // exist, and each call opens and closes the file in append mode.
            lock (SyncObject)
            {
                Console.WriteLine(sErrMsg);
                if (!Directory.Exists(Path.GetDirectoryName(_sLogFileName)))
                    return;
                using (StreamWriter sw = new StreamWriter(_sLogFileName, true, Encoding.Default))
                {
                    sw.WriteLine(sErrMsg);
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Writing IOSO style status code to appropriate marked file.
        /// </summary>
        /// <param name="iStatusCode">Value less then zero is error code, zero or greater - no error</param>
        public static void WriteStatusCode(int iStatusCode)
        {
            // Overwrites the status file with the code as a single decimal line.
            lock (_sStatusFileName)
            {
                using (StreamWriter sw = new StreamWriter(_sStatusFileName, false, Encoding.Default))
                {
                    sw.WriteLine(iStatusCode.ToString());
                    sw.Close();
                }

            }
        }

        /// <summary>
        /// In the default unchecked context, 1u stays 1, while values above int.MaxValue turn
        /// negative; for example, 4294967295u becomes -1.
        /// </summary>
        public static void WriteStatusCode(uint uiStatusCode)
        {
            WriteStatusCode((int)uiStatusCode);
        }

        /// <summary>
        /// Logs the message and writes the status only if none exists, so an earlier status is
        /// kept. It then signals the listener to stop, waits up to 5 seconds for that thread, and
        /// ends the process with the same value as exit code.
        /// </summary>
        private static void ErrorExitBase(string sErrMsg, uint uiStatusCode)
        {
            WriteLogMsg(sErrMsg);
            if (!File.Exists(_sStatusFileName))
                WriteStatusCode(uiStatusCode);
            bIsNeedClose = true;

            if ((_IncomingMsgThread != null) && _IncomingMsgThread.IsAlive)
                _IncomingMsgThread.Join(5000);

            Environment.Exit((int)uiStatusCode);
        }
        private static void ErrorExit(string sErrMsg, uint uiStatusCode)
        {
            ErrorExitBase(sErrMsg, uiStatusCode);
        }




        /// <summary>
        /// Processing register request from MO master process or node
        /// </summary>
        /// <param name="sPath">Path to node, if in setup mode - path to project file, else path to node directory</param>
        /// <param name="pid"> 
        /// Node process id, if node = 0(setup mode), zero is accepted 
        /// </param>
        /// <param name="sSessionID">Session ID of IOSO job, or hash signature of project file</param>
        /// <returns></returns>
        static int RegisterNode(string sPath, int pid, string sSessionID, int NodeParallelCalcCount,
                                uint nodeWorkMode, bool IsHidden, bool IsLast)
        {
            node registredNode = new node();
            registredNode.nodePath = sPath;
            registredNode.nodePID = pid;
            registredNode.nodeSessionID = sSessionID;
            registredNode.NodeParallelCalcCount = NodeParallelCalcCount;
            registredNode.nodeWorkMode = nodeWorkMode;
            registredNode.IsHidden = IsHidden;

            // The first registration of a session id creates its list and enqueues the id, and
            // later ones with the same id join that list. IsLastOnIteration takes the flag of the
            // most recent registration, so a later node without the flag clears it. The caller
            // receives this coordinator's own process id.
            lock (SyncObject)
            {
                ANSYSWBNodeList sessionNodeList;
                if (!(_JobDictionary.TryGetValue(sSessionID, out sessionNodeList)))
                {
                    sessionNodeList = new ANSYSWBNodeList();
                    if (!_JobDictionary.TryAdd(sSessionID, sessionNodeList))
                        WriteLogMsg("Node " + sPath + " for job " + sSessionID + ": add to dictionary stage error.");
                    _JobQueue.Enqueue(sSessionID);
                }
                sessionNodeList.IsLastOnIteration = IsLast;
                sessionNodeList.Add(registredNode);
            }
            WriteLogMsg("Node " + sPath + " for job " + sSessionID + " is registred.");
            return Process.GetCurrentProcess().Id;
        }


        //Method to handle the TCP requests from client
        private static void DoClientWork(object oTcpClient)
        {
            TcpClient tcpClient = (TcpClient)oTcpClient;
            NetworkStream netStream = tcpClient.GetStream();
            // Five-second timeouts bound blocking reads and writes on this stream for the request
            // read and the keep-alive writes.
            netStream.ReadTimeout = 5000;
            netStream.WriteTimeout = 5000;

            string sRemoteComputerIP = "";
            string sRemoteComputerName = "";
            byte octetIndex = 0;
            byte[] requestData = null;


            try
            {
                sRemoteComputerIP = tcpClient.Client.RemoteEndPoint.ToString();
                try
                {
                    // If the reverse lookup fails with SocketException, the name is left empty.
                    // Any other exception ends handling of this connection.
                    sRemoteComputerName = Dns.GetHostEntry(((IPEndPoint)tcpClient.Client.RemoteEndPoint).Address).HostName;
                }
                catch (SocketException)
                {
                    sRemoteComputerName = "";
                }
                catch (Exception e)
                {
                    WriteLogMsg(e.Message);
                    return;
                }

                // Reads one request. octetIndex receives the packet type that is compared below
                // with the register type.
                requestData = sigmaNetworkHelper.GetRequest(netStream, out octetIndex);
            }
            catch (Exception e)
            {
                WriteLogMsg(e.Message + " stack: " + e.StackTrace);
                return;
            }


            try
            {
                // Only register packets are handled. Any other type goes straight to the
                // keep-alive loop.
                if (octetIndex == sigmaSimpleNetPacketTypes.packetTryRegister)
                {
                    MemoryStream memStream = new MemoryStream(requestData);
                    memStream.Position = 0;
                    // The payload is a DataContract-serialized RegisterNode object. The answer
                    // carries the returned process id as the four bytes BitConverter produces, in
                    // machine byte order.
                    DataContractSerializer ser = new DataContractSerializer(typeof(RegisterNode));
                    RegisterNode requestDataObject = (RegisterNode)ser.ReadObject(memStream);

                    WriteLogMsg("Register request: " + requestDataObject.sSessionID);
                    int pidNumber = RegisterNode(requestDataObject.sPath, requestDataObject.pid, requestDataObject.sSessionID, requestDataObject.NodeParallelCalcCount, requestDataObject.nodeWorkMode, requestDataObject.IsHidden, requestDataObject.IsLast);
                    sigmaNetworkHelper.SendAnswer(netStream, sigmaSimpleNetPacketTypes.packetTryRegisterAnswer, BitConverter.GetBytes(pidNumber));
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                WriteLogMsg("Ошибка при работе сетевой инфраструктуры" + e.Message + " стек " + e.StackTrace);
                return;
            }
            catch (Exception e)
            {
                WriteLogMsg("Register request read error: " + e.Message);
                netStream.Close();
                tcpClient.Close();
                return;
            }


            // Keeps the connection open after registration by writing a zero byte every 50 ms.
            // Write errors are swallowed, and the loop ends once TcpClient.Connected reports the
            // connection lost, which it updates after a failed write.
            while (tcpClient.Connected)
            {
                Thread.Sleep(50);
                try
                {
                    netStream.WriteByte((byte)'\0');
                }
                catch (Exception e)
                {
                }
            }
            netStream.Close();
            tcpClient.Close();
        }

        private static void IncomingMsgHandler()
        {
            TcpListener tcpListener = null;

            try
            {
                // Fixed port that the listener binds on the loopback address.
                int iMasterJobListenPort = 27933;
                // Only nodes of this machine register (ZennoBex connects to localhost, and the pid and
                // path it sends are of this machine), so no other host is listened to.
                IPAddress localAddress = IPAddress.Loopback;
                tcpListener = new TcpListener(localAddress, iMasterJobListenPort);
                // Start listening for client requests.
                tcpListener.Start();

                // Pending is polled every 50 ms instead of blocking in AcceptTcpClient, so the
                // loop notices bIsNeedClose soon after ErrorExitBase sets it. Each accepted client
                // is served on its own thread.
                while (!bIsNeedClose)
                {
                    //Accept a TcpClient object when a connection arrives.
                    while (tcpListener.Pending())
                    {
                        TcpClient client = tcpListener.AcceptTcpClient();
                        Thread clientThread = new Thread(DoClientWork);
                        clientThread.Name = client.Client.RemoteEndPoint.ToString() + "ANSYSM main thread";
                        clientThread.Start(client);
                    }
                    nmThreadHlpr.WaitMSec(50);
                }
            }
            catch (SocketException e)
            {
                WriteLogMsg("Error: " + e.Message);
            }
            catch (Exception e)
            {
                WriteLogMsg("Error: " + e.Message);
            }
            finally
            {
                tcpListener.Stop();
            }
        }

        //run ANSYS WorkBench
        private static Process RunWorkBench(string sArgs, bool bHiddenMode)
        {
            // Empty arguments end the process with status 1. They come from an unknown work mode
            // or a setup job that does not have exactly one node.
            if ("" == sArgs)
            {
                ErrorExitBase("Error: Keys of run (for WorkBench ) had not been formed. Get in contact with developers of IOSO.", 1u);
                return null;
            }
            ProcessStartInfo procInfo = new ProcessStartInfo();
            procInfo.Arguments = sArgs;
            procInfo.FileName = _sAnsysWorkBenchPath;
            // Hidden mode starts the launcher with a hidden window style. The working directory is
            // this program's folder, so relative paths in the arguments resolve there.
            procInfo.WindowStyle = bHiddenMode ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal;
            procInfo.WorkingDirectory = startupPath;
            Process pWorkBenchProcess = new Process();
            try
            {
                pWorkBenchProcess.StartInfo = procInfo;
                pWorkBenchProcess.Start();
            }
            catch (Exception e)
            {
                ErrorExitBase("System error by attempt to run executable file ANSYS Workbench " + _sAnsysWorkBenchPath
                    + " System message: " + e.Message, 1u);
                return null;
            }
            return pWorkBenchProcess;
        }



        private static string PrepareSetupProjectMode(bool bHiddenMode, out string sStatusFileName)
        {
            sStatusFileName = "";
            if (!File.Exists(_sAnsysWorkBenchPath))
            {
                ErrorExit("The executable file RunWBxx.exe is not found by specified path "
                    + _sAnsysWorkBenchPath + ". Specify the correct path in the file " + _sPropertiesFileName,
                    1u);
                return "";
            }



            // Setup mode expects exactly one node, whose path is the project file. Any other count
            // returns an empty string, which RunWorkBench treats as fatal.
            if (_jobNodesList.Count() != 1)
                return "";
            string sAnsys_WB_Project_FileName = _jobNodesList[0].nodePath;
            if (!File.Exists(sAnsys_WB_Project_FileName))
            {
                ErrorExit("Module was run in the mode of parameter setting, but the project file Ansys WorkBench"
                    + " is not found by specified path " + sAnsys_WB_Project_FileName + ".", 1u);
                return "";
            }

            string projectPath = Path.GetDirectoryName(sAnsys_WB_Project_FileName);


            // Session files use fixed names in the project file's folder. For example,
            // C:\Jobs\model.prj gives C:\Jobs\logMaster.dat, C:\Jobs\statusMaster.dat,
            // C:\Jobs\in.dat and C:\Jobs\out.dat.
            string sAnsys_WB_Project_LogFile = projectPath + "\\logMaster.dat";
            sStatusFileName = projectPath + "\\statusMaster.dat";
            string sAnsys_WB_Project_Input = projectPath + "\\in.dat";
            string sAnsys_WB_Project_Output = projectPath + "\\out.dat";

            // Setup script file <projectPath>/setupParams.py
            string sDestPropsFile = projectPath + "\\" + _sSetupParamsFileName;

            // Deleting previos session files
            File.Delete(sAnsys_WB_Project_Input);
            // File.Delete ignores files that do not exist, so a first run in a fresh folder passes
            // these steps.
            File.Delete(sAnsys_WB_Project_Output);
            lock (_sStatusFileName)
            {
                File.Delete(sStatusFileName);
            }
            File.Delete(sAnsys_WB_Project_LogFile);

            string sDataFromResFile;



            try
            {
                // The template is read from the embedded resource named after the script. A
                // missing resource gives a null stream, the StreamReader constructor throws, and
                // ErrorExit ends the process.
                using (StreamReader sr = new StreamReader(
                    Assembly.GetExecutingAssembly().GetManifestResourceStream("WelvoFen.Properties." + _sSetupParamsFileName)))
                {
                    sDataFromResFile = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch (Exception e)
            {
                ErrorExit("System error: The module was run in the mode of parameter setting,"
                    + " but resource " + sDestPropsFile + " has not been extracted. Get in contact with developers of IOSO. System message: " + e.Message, 1u);
                return "";
            }

            // Modifie resourse file

            sDataFromResFile = sDataFromResFile.Replace(sProjectFileNameMark, sAnsys_WB_Project_FileName);
            // Plain text substitution replaces every occurrence of each placeholder with the paths
            // built above.
            sDataFromResFile = sDataFromResFile.Replace(sInputFileNameMark, sAnsys_WB_Project_Input);
            sDataFromResFile = sDataFromResFile.Replace(sOutputFileNameMark, sAnsys_WB_Project_Output);
            sDataFromResFile = sDataFromResFile.Replace(slogFileNameMark, sAnsys_WB_Project_LogFile);
            sDataFromResFile = sDataFromResFile.Replace(sStatusFileNameMark, sStatusFileName);
            sDataFromResFile = sDataFromResFile.Replace(sPath2Ansys, _sAnsysWorkBenchPath);



            // Write the prepared script file
            File.WriteAllText(sDestPropsFile, sDataFromResFile, Encoding.Unicode);

            // The script has just been written as UTF-16 (Encoding.Unicode). Both results pass its
            // quoted path after -R; only the leading switch differs between hidden and visible
            // runs.
            if (bHiddenMode)
                return "-B  -R\"" + sDestPropsFile + "\"";
            else
                return "-X  -R\"" + sDestPropsFile + "\"";

        }


        private static string PrepareCalcProjectMode(bool bHiddenMode, out string sStatusFileName)
        {
            // These defaults are bare file names. They are replaced by paths in the project folder
            // once a node's input file supplies the project file name.
            string sAnsys_WB_Project_LogFile = "log.dat";
            sStatusFileName = "";
            string sAnsys_WB_Project_InputProperties = "inputprops.dat";
            string sAnsys_WB_Project_FileName = string.Empty;

            if (!File.Exists(_sAnsysWorkBenchPath))
            {
                ErrorExit("The executable file RunWB32.exe is not found by specified path "
                    + _sAnsysWorkBenchPath + ". Specify the correct path in the file " + _sPropertiesFileName,
                    1u);
                return "";
            }

            string sAnsys_WB_Project_DirList = "dirlist.dat";
            string sDestPropsFile = _sUpdateParamsFileName;
            string sBuffer = "";



            // Check input file for each node in job.
            // Read data from first correct file and write it inyo file "inputprops.dat"
            // And make node directory list file "dirlist.dat "
            int i;
            // Each node's input file is its path with in.dat appended, so node paths must end with
            // a directory separator. For example, C:\Jobs\n1\ gives C:\Jobs\n1\in.dat. Nodes
            // without that file are left out of the directory list.
            for (i = 0; i < _jobNodesList.Count(); i++)
            {
                string sInputFilePath = _jobNodesList[i].nodePath + "in.dat";

                if (!File.Exists(sInputFilePath))
                {
                    WriteLogMsg("Input file for calc node " + _jobNodesList[i].nodePath + " is not found. Ignore this node!");
                    continue;
                }

                // Only the first node whose input file has at least three lines configures the
                // job; later nodes are checked only for the file's existence. The first line names
                // the project file, the second is copied along with it, and the third may name a
                // launcher.
                if (String.IsNullOrEmpty(sAnsys_WB_Project_FileName))
                {
                    string[] inputFileContent = File.ReadAllLines(sInputFilePath, Encoding.Default);
                    if (inputFileContent == null || inputFileContent.Length < 3)
                    {
                        WriteLogMsg("Input file for calc node " + _jobNodesList[i].nodePath + " have bad format. Ignore this node!");
                        continue;
                    }
                    sAnsys_WB_Project_FileName = inputFileContent[0].Trim();
                    string sAnsysPath = inputFileContent[2].Trim();
                    try
                    {
                        // The launcher named in the input file is used only if it names a file and
                        // matches the configured launcher or a discovered installation. Paths that
                        // throw during the check are ignored.
                        if (!String.IsNullOrEmpty(Path.GetFileName(sAnsysPath)) && IsKnownWorkBenchPath(sAnsysPath))
                            _sAnsysWorkBenchPath = sAnsysPath;
                    }
                    catch
                    { }

                    string projectPath = Path.GetDirectoryName(sAnsys_WB_Project_FileName);

                    sAnsys_WB_Project_LogFile = projectPath + "\\logMaster.dat";
                    sStatusFileName = projectPath + "\\statusMaster.dat";
                    sAnsys_WB_Project_InputProperties = projectPath + "\\inputprops.dat";
                    sAnsys_WB_Project_DirList = projectPath + "\\dirlist.dat";
                    sDestPropsFile = projectPath + "\\" + _sUpdateParamsFileName;

                    // Write the input properties file
                    string[] donorFileContent = { inputFileContent[0], inputFileContent[1] };
                    File.WriteAllLines(sAnsys_WB_Project_InputProperties, donorFileContent, Encoding.Unicode);
                    // Delete unneded files
                    File.Delete(sAnsys_WB_Project_DirList);
                    File.Delete(sStatusFileName);
                    File.Delete(sAnsys_WB_Project_LogFile);


                }
                // Node paths are listed one per line, separated by \n, in the order the nodes were
                // added to the list.
                sBuffer += _jobNodesList[i].nodePath + "\n";
            }
            // An empty buffer means no node passed the checks, which ends the process with status
            // 1.
            if (sBuffer.Length == 0)
            {
                ErrorExit("All nodes in job is incorrect. Cricial error, stop work. Get in contact with developers of IOSO. ",
                    1u);
                return "";
            }



            File.WriteAllText(sAnsys_WB_Project_DirList, sBuffer, Encoding.Unicode);
            // Create update params file...

            string sDataFromResFile = "";
            // Reads the update template from the embedded resources, the same way setup mode does.
            try
            {
                using (StreamReader sr = new StreamReader(
                    Assembly.GetExecutingAssembly().GetManifestResourceStream(
                    "WelvoFen.Properties." + _sUpdateParamsFileName)))
                {
                    sDataFromResFile = sr.ReadToEnd();
                    sr.Close();
                }
            }
            catch (Exception e)
            {
                ErrorExit("System error: The module was run in the mode of parameter setting , but resource "
                    + sDataFromResFile + " has not been extracted. Get in contact with developers of IOSO. System message: " + e.Message,
                    1u);

                return "";
            }

            // The calc template receives the directory list path in place of an output path, and
            // no launcher path is substituted.
            sDataFromResFile = sDataFromResFile.Replace(sProjectFileNameMark, sAnsys_WB_Project_FileName);
            sDataFromResFile = sDataFromResFile.Replace(sInputFileNameMark, sAnsys_WB_Project_InputProperties);
            sDataFromResFile = sDataFromResFile.Replace(slogFileNameMark, sAnsys_WB_Project_LogFile);
            sDataFromResFile = sDataFromResFile.Replace(sStatusFileNameMark, sStatusFileName);
            sDataFromResFile = sDataFromResFile.Replace(sDirListFileNameMark, sAnsys_WB_Project_DirList);
            File.WriteAllText(sDestPropsFile, sDataFromResFile, Encoding.Unicode);

            // Builds the same command line shape as setup mode, pointing at the update script in
            // the project folder.
            if (bHiddenMode)
                return "-B  -R\"" + sDestPropsFile + "\"";
            else
                return "-X  -R\"" + sDestPropsFile + "\"";

        }
    }
}
