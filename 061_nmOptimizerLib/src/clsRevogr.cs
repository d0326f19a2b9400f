/*
 * Runs an external optimizer on a binary task file and reports when its result file is ready, and
 * also provides the optimizer-side driver that reads the task, trades points through file pairs
 * and writes the result. nmRevogr.StartRevogr starts a worker thread that loads a license, writes
 * task_opt.bin into a per-process folder, launches Revogr.exe hidden, then polls the process and
 * rez_opt.bin, raising OnRvgrRezFileAvailable on that thread. StartRevogr blocks until the task
 * file step ends and rethrows its failure. SIGMAEvaluationDriver uses the same file names: Init
 * reads the task, EvaluatePoint exchanges in.bin and out.bin, and UpdateGUI or FinishOptimization
 * rewrite rez_opt.bin.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using iosoLog;
using norteNo;
using nmShared;
using nmShared2;
using nmWinControls;
using nmMUI;
using System.Reflection;
using CalraTo;
using COMNtwrkHlprLibLib;
using nmSharedConst;

namespace nmOptimizerLib
{
    /// <summary>
    /// LoadLic, ReleaseLicense and GenerateTask are called unqualified and are not declared here,
    /// so they come from the nmLicenseManagment base class.
    /// </summary>
    public class nmRevogr : nmLicenseManagment
    {
        /// <summary>
        /// Set by the worker thread once license loading and task writing have finished, whether
        /// they succeeded or not; StartRevogr polls it to know when to stop waiting.
        /// </summary>
        bool _IsSaveOptOk;
        /// <summary>
        /// Holds the exception from license loading or task writing so StartRevogr can rethrow it
        /// on the caller's thread; null after the step means it succeeded.
        /// </summary>
        Exception _SaveOptOkExt;
        /// <summary>
        /// The task file and the result file both live in the working directory, and
        /// SIGMAEvaluationDriver declares the same two names, so the two sides meet on these files.
        /// </summary>
        public static string m_csOptTaskFileName = "task_opt.bin";
        public static string m_csOptRezTaskFileName = "rez_opt.bin";
        /// <summary>
        /// The executable is looked up in the application's base directory, not in the working
        /// directory.
        /// </summary>
        public static string m_csOptExeFileName = "Revogr.exe";

        /// <summary>
        /// Delegates to the session constructor with null.
        /// </summary>
        public nmRevogr() : this(null) { }
        string m_sWorkingDirectory = "";
        protected nmLog m_Log = new nmLog(nmSharedConst.nmLogFileName.Revogr, false, true);

        /// <summary>
        /// The working directory is LocalUserAppDataPath\Optimizer\&lt;process id&gt;, so processes
        /// running at the same time get separate folders, while all instances in one process share
        /// one folder and therefore one task and one result file.
        /// </summary>
        public nmRevogr(string sessionId)
        {
            var assemblyPath = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName;

            string sProcessID = Process.GetCurrentProcess().Id.ToString();

            // The field initializer is an empty string, so the folder path is built here.
            if (string.IsNullOrEmpty(m_sWorkingDirectory))
                m_sWorkingDirectory = Path.Combine(Application.LocalUserAppDataPath, "Optimizer", sProcessID);

            // The folder is created when missing, so later file writes into it do not fail for
            // lack of a directory.
            if (!Directory.Exists(m_sWorkingDirectory))
                nmPath.DirectoryCreate(m_sWorkingDirectory);
        }

        /// <summary>
        /// Every raise happens inside ClientThreadInternal on the worker thread, so handlers run on
        /// that thread and not on the thread that called StartRevogr.
        /// </summary>
        public event OnRvgrRezFileAvailableEventHandler OnRvgrRezFileAvailable;

        protected virtual void RaiseOnRvgrRezFileAvailable(bool bError, nmSharedConst.nmOptimizerLibErrCodes iErrCode, string sErrUnknStr)
        {
            if (OnRvgrRezFileAvailable != null)
                OnRvgrRezFileAvailable(this, bError, iErrCode, sErrUnknStr);
        }


        /// <summary>
        /// Any exception while checking is treated the same as a missing executable.
        /// </summary>
        bool CheckOptExecFileExist()
        {
            bool bOk = true;
            string sExeName = AppDomain.CurrentDomain.BaseDirectory + "\\" + m_csOptExeFileName;
            try
            {
                bOk = File.Exists(sExeName);
            }
            catch
            {
                bOk = false;
            }
            return bOk;
        }

        /// <summary>
        /// Stop flag: reset by StartRevogr before the worker starts, set by StopRevogr from another
        /// thread or by the polling loop when the process exits.
        /// </summary>
        bool m_bIsOptExit;

        /// <summary>
        /// Task data handed from StartRevogr to the worker thread, which reads it when writing the
        /// task file.
        /// </summary>
        OptDataIn _odi;
        void ClientThread()
        {
            _SaveOptOkExt = null;
            string sServAdress = "127.0.0.1";
            int iServPort = 4040;

            string sIP = nmActivationHelper.GetValue("LORNETRO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_IP");
            string sPort = nmActivationHelper.GetValue("LORNETRO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_PORT");

            sServAdress = string.IsNullOrEmpty(sIP) ? "127.0.0.1" : sIP;
            iServPort = string.IsNullOrEmpty(sPort) ? 4040 : Convert.ToInt32(sPort);

            // The license is loaded before the task is written. On any failure the exception is
            // stored and the flag is still set so StartRevogr stops waiting, and the optimizer is
            // never started.
            try
            {
                LoadLic(sServAdress, iServPort, "");
                SaveRevogrTaskFile(_odi);
                _IsSaveOptOk = true;
            }
            catch (Exception ex)
            {
                _SaveOptOkExt = ex;
                _IsSaveOptOk = true;
                return;
            }
            // Reached only on success; by then StartRevogr has returned, so everything after this
            // point reports through the event rather than through exceptions.
            ClientThreadInternal();

            // Ends the message loop of this thread, if one is running.
            Application.ExitThread();
        }

        void ClientThreadInternal()
        {
            // A missing executable is reported through the event rather than thrown, because the
            // caller is no longer waiting.
            if (!CheckOptExecFileExist())
            {
                RaiseOnRvgrRezFileAvailable(true, nmSharedConst.nmOptimizerLibErrCodes.enNoOptimizer, m_sWorkingDirectory + "\\" + m_csOptExeFileName);
                return;
            }

            AddToLog("");
            AddToLog("+++ Start revogr.");

            ProcessStartInfo pi = new ProcessStartInfo();
            pi.WorkingDirectory = m_sWorkingDirectory;


            // Quotes are removed from the folder path so that it can be wrapped in quotes inside
            // the /Path argument.
            string dir = m_sWorkingDirectory.Replace("\"", "").Replace("\\\"", "\"");

            // /Lang is "rus" when the UI language is Russian and "enu" otherwise.
            var language = nmMUI.nmMuiSettings.Language == nmMUILanguage.Russian ? "rus" : "enu";

            // Example: folder C:\Work\Optimizer\1234 with an English UI gives
            // /Path="C:\Work\Optimizer\1234" /Lang=enu.
            string st = string.Format("/Path=\"{0}\" /Lang={1}",dir, language);

            pi.Arguments = st;

            pi.FileName = AppDomain.CurrentDomain.BaseDirectory + "\\" + m_csOptExeFileName;
            pi.WindowStyle = ProcessWindowStyle.Hidden;
            pi.UseShellExecute = true;
            // Any result file left from an earlier run is removed before start, so it cannot be
            // reported as new output.
            DeleteOutOptFile();

            Process pOpt = new Process();
            try
            {
                pOpt.StartInfo = pi;
                pOpt.Start();
            }
            catch (Exception ex)
            {                
                // Start failures become an enErrCreateServ event carrying the exception message.
                RaiseOnRvgrRezFileAvailable(true, nmSharedConst.nmOptimizerLibErrCodes.enErrCreateServ, ex.Message);
                return;
            }

            if (pOpt == null)
            {
                RaiseOnRvgrRezFileAvailable(true, nmSharedConst.nmOptimizerLibErrCodes.enErrCreateServ, "Revogr.ClientThread: null == pOpt");
                return;
            }

            AddToLog("Revogr started.");

            // Each pass waits up to about 50 ms for the process to exit, then up to another 50 ms
            // in WaitOptRezFile. That call raises the event whenever the result file exists and
            // can be opened exclusively, so the event can fire on several passes while the
            // optimizer keeps running.
            while (!m_bIsOptExit)
            {
                if (WaitRevogr(pOpt, 50))
                    m_bIsOptExit = true;
                WaitOptRezFile(m_sWorkingDirectory, false);
            }

            // If the loop ended through StopRevogr, the process may still be running and is
            // killed. Only after a normal exit is the result file checked, and a missing or still
            // locked file raises enNoOutOptFile.
            if (!pOpt.HasExited)
            {
                pOpt.Kill();
            }
            else if (!WaitOptRezFile(m_sWorkingDirectory, true))
            {
                RaiseOnRvgrRezFileAvailable(true, nmSharedConst.nmOptimizerLibErrCodes.enNoOutOptFile, "");
            }

            // Both files are deleted and the license is released on every path that reached the
            // loop, whether it was stopped, ended with an error or finished.
            DeleteOutOptFile();
            DeleteInOptFile();

            ReleaseLicense(true);

            AddToLog("Revogr finished.");
        }

        /// <summary>
        /// Ожидает результирующий файл указанный в пути. 
        /// Если файл существует, читает его размер:
        ///   Если размер больше 0, вызывает обработчик 
        ///   Если размер равен 0, вызывает обработчик с ошибкой. 
        /// </summary>
        /// <param name="sPathToWorkDir"></param>
        /// <param name="isTest"></param>
        /// <returns></returns>
        bool WaitOptRezFile(string sPathToWorkDir, bool isTest)
        {
            // The file counts as ready only when it exists and can be opened for exclusive
            // read/write, which means the optimizer has closed it.
            bool bIsOutOptOk = WaitFile(sPathToWorkDir + "\\" + m_csOptRezTaskFileName, 50);

            // Test mode only reports readiness and raises nothing; the check after the process
            // exits uses this mode.
            if (isTest)
            {
                return bIsOutOptOk;
            }
            

            //Если файл готов
            if (bIsOutOptOk)
            {
                FileInfo fiOptRezFile = new FileInfo(sPathToWorkDir + "\\" + m_csOptRezTaskFileName);

                //Файл существует и размер больше 0
                if (fiOptRezFile.Length > 0)
                {
                    RaiseOnRvgrRezFileAvailable(false, nmSharedConst.nmOptimizerLibErrCodes.enOk, "");
                    // After a successful event the method returns false. The polling loop ignores
                    // the return value either way.
                    bIsOutOptOk = false;
                }
                //Файл существует и размер равен 0
                else
                {
                    // Example: an existing empty rez_opt.bin raises an error event with
                    // enLengthOfOutOptFile and the full file path.
                    RaiseOnRvgrRezFileAvailable(true, nmSharedConst.nmOptimizerLibErrCodes.enLengthOfOutOptFile,
                        sPathToWorkDir + "\\" + m_csOptRezTaskFileName);
                }
            }
            return bIsOutOptOk;
        }


        /// <summary>
        /// Удаляет указанный файл если он существует.
        /// </summary>
        /// <param name="sFileName">имя удаляемого файла</param>
        /// <returns>получилось ли удалить файл</returns>
        bool DeleteFile(string sFileName)
        {
            // Delegates to the shared file helper, whose result is returned unchanged.
            return nmShared2.nmFileHelper.DeleteFile(sFileName);
        }

        /// <summary>
        /// Удаляет входной файл от оптимизатора 
        /// </summary>
        /// <returns>получилось ли удалить файл</returns>
        public bool DeleteInOptFile()
        {
            return DeleteFile(m_sWorkingDirectory + "\\" + m_csOptTaskFileName);
        }

        /// <summary>
        /// Удаляет выходной файл от оптимизатора
        /// </summary>
        /// <returns>получилось ли удалить файл</returns>
        public bool DeleteOutOptFile()
        {
            return DeleteFile(m_sWorkingDirectory + "\\" + m_csOptRezTaskFileName);
        }

        /// <summary>
        /// Only sets the flag; the worker sees it on its next polling pass, leaves the loop and
        /// kills the process.
        /// </summary>
        public void StopRevogr()
        {
            m_bIsOptExit = true;
        }

        /// <summary>
        /// Blocks the caller, polling every 50 ms, until the worker has loaded the license and
        /// written the task file. A failure in that step is rethrown here once the worker ends;
        /// later optimizer errors arrive only through OnRvgrRezFileAvailable.
        /// </summary>
        public void StartRevogr(OptDataIn odi)
        {
            _odi = odi;

            Thread thr = new Thread(ClientThread);
            // The worker gets a copy of the caller's culture with "." as the decimal separator, so
            // numbers formatted on it use a dot whatever the user's locale.
            var currentCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            currentCulture.NumberFormat.NumberDecimalSeparator = ".";
            thr.CurrentCulture = currentCulture;
            
            // Both flags are reset before the thread starts, so the wait below cannot see values
            // left from an earlier run.
            m_bIsOptExit = false;
            _IsSaveOptOk = false;
            thr.Start();
            while (!_IsSaveOptOk)
                nmThreadHlpr.WaitMSec(50, true);
            if (_SaveOptOkExt != null)
            {
                // Join returns quickly, because the worker leaves right after storing the
                // exception.
                thr.Join();
                throw _SaveOptOkExt;
            }
        }

        /// <summary>
        /// Returns true at once when a stop was requested. Otherwise it sleeps iTimeOut ms only
        /// while the process is still running, then reports whether the process has exited.
        /// </summary>
        bool WaitRevogr(Process pOpt, long iTimeOut)
        {
            if (m_bIsOptExit)
                return true;

            if (!pOpt.HasExited)
                nmThreadHlpr.WaitMSec(iTimeOut);
            
            return pOpt.HasExited;
        }

        /// <summary>
        /// Passes straight through to the log's Locked flag.
        /// </summary>
        public bool LogIsLocked
        {
            get
            {
                return m_Log.Locked;
            }
            set
            {
                m_Log.Locked = value;
            }
        }

        void ClearLog()
        {
            m_Log.Clear();
        }

        void AddToLog(string sStr)
        {
            m_Log.Add(sStr, (string)null);
        }

        void AddToLog(string sStr, Exception e)
        {
            m_Log.Add(sStr, e);
        }

        /// <summary>
        /// A single probe, not a loop: it returns true when the file exists and an exclusive
        /// read/write open succeeds. Otherwise it sleeps iTimeOut ms once and returns false, so
        /// callers poll it repeatedly.
        /// </summary>
        bool WaitFile(string sCheckedFile, long iTimeOut)
        {
            if (File.Exists(sCheckedFile))
            {
                FileMode fm = FileMode.Open;
                FileAccess fa = FileAccess.ReadWrite;
                FileShare fs = FileShare.None;

                try
                {
                    // FileShare.None makes the open fail while the writer still holds the file;
                    // the handle is closed again at once.
                    File.Open(sCheckedFile, fm, fa, fs).Close();
                    return true;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("WARNING! nmRevogr::WaitFile - файл еще не закрыт. Сообщение:" + ex.Message);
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
        /// The task file is the GenerateTask bytes for inputs, responses, synthetics and node
        /// count, followed by the OptDataIn record. It is built in memory first and then written
        /// with FileMode.Create, which replaces any earlier task file.
        /// </summary>
        public void SaveRevogrTaskFile(OptDataIn odiData)
        {
            AdditionalOptData aodData = new AdditionalOptData();

            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);

                byte[] taskBytes = GenerateTask(odiData.arrAnalysisInputs, odiData.arrAnalysisResponses, odiData.arrSynthetics, odiData.iCalcNodeCount);

                bw.Write(taskBytes, 0, taskBytes.Length);
                odiData.WriteToStream(bw, false, false, aodData);

                using (FileStream fs = new FileStream(m_sWorkingDirectory + "\\" + m_csOptTaskFileName, FileMode.Create))
                {
                    ms.WriteTo(fs);
                    fs.Close();
                }

                ms.Close();
            }
            // The written task is kept because reading the result later needs its parameter
            // counts.
            m_cashedOptData = odiData;
        }

        OptDataIn m_cashedOptData;


        /// <summary>
        /// Must follow SaveRevogrTaskFile on the same instance, because the input, output and
        /// synthetic counts that size the result come from the cached task. Opening with
        /// FileMode.Open throws when the result file is missing.
        /// </summary>
        public OptDataOut LoadRezRevogrTaskFile()
        {
            OptDataOut optRezFile = new OptDataOut();
            using (FileStream fs = new FileStream(m_sWorkingDirectory + "\\" + m_csOptRezTaskFileName, FileMode.Open))
            {
                BinaryReader br = new BinaryReader(fs);
                optRezFile.ReadFromStream(br, m_cashedOptData.iInParamNum, m_cashedOptData.iOutParamNum, m_cashedOptData.iSyntheticsNum);
                fs.Close();
                return optRezFile;
            }

        }

    }

    public static class AnalysisInputDefExtensions
    {
        /// <summary>
        /// Reads into the caller's struct by reference: ID and type as Int32, then the lower and
        /// upper bounds as doubles only when the type is non-zero. For example, type 0 takes 8
        /// bytes and any other type takes 24.
        /// </summary>
        public static void ReadFromStream(this ref AnalysisInputDef aid, BinaryReader br)
        {
            aid.iID = br.ReadInt32();
            aid.iAnalysisInputType = br.ReadInt32();
            if (aid.iAnalysisInputType != 0)
            {
                aid.dLower = br.ReadDouble();
                aid.dUpper = br.ReadDouble();
            }
        }

        /// <summary>
        /// Copies only the ID and the bounds; the input type is dropped, and for type 0 the bounds
        /// are whatever the struct already held.
        /// </summary>
        public static InputDef AsIntegrationInputDef(this AnalysisInputDef aid)
        {
            return new InputDef() { iID = aid.iID, dLower = aid.dLower, dUpper = aid.dUpper };
        }

    }

    public static class AnalysisResponseDefExtension
    {
        /// <summary>
        /// After ID and type, the doubles read depend on the type. Each Abs variant reads an
        /// importance first, then a lower bound for ConstrMin, an upper bound for ConstrMax, or
        /// both for ConstrMinMax; types without Abs read only their bounds. Example:
        /// enMaxAbsWithConstrMinMax takes 4+4+3*8 = 32 bytes, enMinConstrMin takes 16, and an
        /// unlisted type stops right after the type field.
        /// </summary>
        public static void ReadFromStream(this ref AnalysisResponseDef ard, BinaryReader br)
        {
            ard.iID = br.ReadInt32();
            ard.iAnalysisResponseType = br.ReadInt32();
            switch ((nmAnalysisResponseType)ard.iAnalysisResponseType)
            {
                case nmAnalysisResponseType.enMinAbs:
                case nmAnalysisResponseType.enMaxAbs:
                    ard.dImportance = br.ReadDouble();
                    break;
                case nmAnalysisResponseType.enMinAbsWithConstrMin:
                case nmAnalysisResponseType.enMaxAbsWithConstrMin:
                    ard.dImportance = br.ReadDouble();
                    ard.dLower = br.ReadDouble();
                    break;
                case nmAnalysisResponseType.enMinAbsWithConstrMax:
                case nmAnalysisResponseType.enMaxAbsWithConstrMax:
                    ard.dImportance = br.ReadDouble();
                    ard.dUpper = br.ReadDouble();
                    break;
                case nmAnalysisResponseType.enMinAbsWithConstrMinMax:
                case nmAnalysisResponseType.enMaxAbsWithConstrMinMax:
                    ard.dImportance = br.ReadDouble();
                    ard.dLower = br.ReadDouble();
                    ard.dUpper = br.ReadDouble();
                    break;
                case nmAnalysisResponseType.enMinConstrMin:
                    ard.dLower = br.ReadDouble();
                    break;
                case nmAnalysisResponseType.enMaxConstrMax:
                    ard.dUpper = br.ReadDouble();
                    break;
                case nmAnalysisResponseType.enMinMaxConstrMinMax:
                    ard.dLower = br.ReadDouble();
                    ard.dUpper = br.ReadDouble();
                    break;
            }
        }
    }
    public static class SyntheticDefExtension
    {
        /// <summary>
        /// Uses the same type-to-field layout as the response reader, keyed by the synthetic type
        /// instead.
        /// </summary>
        public static void ReadFromStream(this ref SyntheticDef sd, BinaryReader br)
        {
            sd.iID = br.ReadInt32();
            sd.iSyntheticType = br.ReadInt32();
            switch ((nmSyntheticType)sd.iSyntheticType)
            {
                case nmSyntheticType.enMinAbs:
                case nmSyntheticType.enMaxAbs:
                    sd.dImportance = br.ReadDouble();
                    break;
                case nmSyntheticType.enMinAbsWithConstrMin:
                case nmSyntheticType.enMaxAbsWithConstrMin:
                    sd.dImportance = br.ReadDouble();
                    sd.dLower = br.ReadDouble();
                    break;
                case nmSyntheticType.enMinAbsWithConstrMax:
                case nmSyntheticType.enMaxAbsWithConstrMax:
                    sd.dImportance = br.ReadDouble();
                    sd.dUpper = br.ReadDouble();
                    break;
                case nmSyntheticType.enMinAbsWithConstrMinMax:
                case nmSyntheticType.enMaxAbsWithConstrMinMax:
                    sd.dImportance = br.ReadDouble();
                    sd.dLower = br.ReadDouble();
                    sd.dUpper = br.ReadDouble();
                    break;
                case nmSyntheticType.enMinConstrMin:
                    sd.dLower = br.ReadDouble();
                    break;
                case nmSyntheticType.enMaxConstrMax:
                    sd.dUpper = br.ReadDouble();
                    break;
                case nmSyntheticType.enMinMaxConstrMinMax:
                    sd.dLower = br.ReadDouble();
                    sd.dUpper = br.ReadDouble();
                    break;
            }
        }
    }

    /// <summary>
    /// Result record: SIGMAEvaluationDriver fills and writes it, and nmRevogr reads it back. The
    /// field order in WriteToStream and ReadFromStream is the file layout.
    /// </summary>
    public struct OptDataOut
    {
        public int iFileCreationDay;        // Дата создания файла. День
        public int iFileCreationMonth;      // Месяц
        public int iFileCreationYear;       // Год
        public int iFileCreationHours;      // Часы
        public int iFileCreationMin;        // Минуты
        public int iFileCreationSec;        // Секунды

        public int iOptimizerStatus;        // Статус оптимизатора
        public int iInPntMustStayInTaskCol; // Число точек обязательно остающихся в задании

        /// <summary>
        /// Holds iInPntMustStayInTaskCol entries.
        /// </summary>
        public int[] arrInPntMustStayInTaskNums; // Номера таких точек

        public int iCalculatedPointsNum;         // Число рассчитанных точек
        public CalculatedPoint[] arrCalculatedPoints; // Рассчитанные точки
        public int iInterCountAfterStart;       // Число итераций с начала работы
        /// <summary>
        /// One Pareto index set per iteration; both stream methods handle iInterCountAfterStart
        /// entries.
        /// </summary>
        public ArrParetoInd[] apiPareto;

        public int iPlanPointsCount;             // Число точек доступных для планирования
        public int iEndedCalcCnt;                // Число выполненных расчетов промежуточных точек
        public int iEndedIter;                  // Число завершенных интераций

        public AdditionalOptData aodData;       /* дополнительные данные, известные только оптимизатору */

        public int iSerNum;  // Серийный номер ?

        /// <summary>
        /// Each count is written before the items it governs, and the loops use the count, not the
        /// array length. Every array must therefore hold at least that many entries; a null array
        /// is fine with a zero count.
        /// </summary>
        public void WriteToStream(BinaryWriter bw, int iInParamNum = -1)
        {
            bw.Write(iFileCreationDay);
            bw.Write(iFileCreationMonth);
            bw.Write(iFileCreationYear);
            bw.Write(iFileCreationHours);
            bw.Write(iFileCreationMin);
            bw.Write(iFileCreationSec);
            bw.Write(iOptimizerStatus);
            bw.Write(iInPntMustStayInTaskCol);

            for (int i = 0; i < iInPntMustStayInTaskCol; i++)
            {
                bw.Write(arrInPntMustStayInTaskNums[i]);
            }

            bw.Write(iCalculatedPointsNum);

            for (int i = 0; i < iCalculatedPointsNum; i++)
            {
                arrCalculatedPoints[i].WriteToStream(bw);
            }

            bw.Write(iInterCountAfterStart);

            // For each iteration, the Pareto count is written first and then that many point
            // numbers.
            for (int i = 0; i < iInterCountAfterStart; i++)
            {
                bw.Write(apiPareto[i].iCntParetoOptNum);
                for (int j = 0; j < apiPareto[i].iCntParetoOptNum; j++)
                {
                    bw.Write(apiPareto[i].arrParetoPntNum[j]);
                }
            }

            bw.Write(iPlanPointsCount);
            bw.Write(iEndedCalcCnt);
            bw.Write(iEndedIter);

            // aodData is replaced by newly made extra data, 20 zero ints and a zeroed double
            // array, rather than the values it held before.
            var temp = new AdditionalOptData();
            temp.arriIntParam = new int[20];

            // Extra data is sized from the task's input count when given, else from the first
            // calculated point's, which then must exist. For example, with 3 inputs the double
            // array has 20 + 12*3 = 56 entries.
            temp.arrdRealParam = new double[20 + 12 * (iInParamNum >= 0 ? iInParamNum : arrCalculatedPoints[0].arrAnalysisInputsVals.Length)];


            aodData = temp;
            temp.WriteToStream(bw);
        }

        /// <summary>
        /// Mirrors WriteToStream, taking the counts from the task to size each calculated point and
        /// the extra data, which also gets iPlanPointsCount. The extra data is both stored in
        /// aodData and returned.
        /// </summary>
        public AdditionalOptData ReadFromStream(BinaryReader br, int iInParamNum, int iOutParamNum, int iSyntheticsNum)
        {
            iFileCreationDay = br.ReadInt32();
            iFileCreationMonth = br.ReadInt32();
            iFileCreationYear = br.ReadInt32();
            iFileCreationHours = br.ReadInt32();
            iFileCreationMin = br.ReadInt32();
            iFileCreationSec = br.ReadInt32();
            iOptimizerStatus = br.ReadInt32();
            iInPntMustStayInTaskCol = br.ReadInt32();

            // The array is allocated even for a zero count, so it is left empty rather than null.
            arrInPntMustStayInTaskNums = new int[iInPntMustStayInTaskCol];
            for (int i = 0; i < iInPntMustStayInTaskCol; i++)
            {
                arrInPntMustStayInTaskNums.SetValue(br.ReadInt32(), i);
            }

            iCalculatedPointsNum = br.ReadInt32();
            arrCalculatedPoints = new CalculatedPoint[iCalculatedPointsNum];
            for (int i = 0; i < iCalculatedPointsNum; i++)
            {
                CalculatedPoint cp = new CalculatedPoint();
                cp.ReadFromStream(br, iInParamNum, iOutParamNum, iSyntheticsNum);
                arrCalculatedPoints.SetValue(cp, i);
            }

            iInterCountAfterStart = br.ReadInt32();

            // With zero iterations apiPareto keeps its earlier value, and an iteration with a zero
            // count leaves its point array unset.
            if (iInterCountAfterStart > 0)
            {
                apiPareto = new ArrParetoInd[iInterCountAfterStart];
            }

            for (int i = 0; i < iInterCountAfterStart; i++)
            {
                apiPareto[i].iCntParetoOptNum = br.ReadInt32();
                if (apiPareto[i].iCntParetoOptNum > 0)
                {
                    apiPareto[i].arrParetoPntNum = new int[apiPareto[i].iCntParetoOptNum];
                }
                for (int j = 0; j < apiPareto[i].iCntParetoOptNum; j++)
                {
                    apiPareto[i].arrParetoPntNum[j] = br.ReadInt32();
                }
            }

            iPlanPointsCount = br.ReadInt32();
            iEndedCalcCnt = br.ReadInt32();
            iEndedIter = br.ReadInt32();
            AdditionalOptData aod = new AdditionalOptData();
            return aodData = aod.ReadFromStream(br, iPlanPointsCount, iInParamNum, iOutParamNum, iSyntheticsNum);
        }

    }


    /// <summary>
    /// Optimizer-side counterpart: keeps the task read in Init and a growing result record in
    /// memory, and trades single points with another process through in.bin and out.bin in the same
    /// folder. The expected order is Init once, then for each point EvaluatePoint followed by
    /// UpdateGUI or FinishOptimization.
    /// </summary>
    public class SIGMAEvaluationDriver
    {
        protected string _sWorkPath = "";
        protected OptDataIn _odiData;
        protected OptDataOut _optRezFile;
        /// <summary>
        /// Filled from the task's property string in Init and cleared on each Init.
        /// </summary>
        protected Dictionary<string, string> _properties = new Dictionary<string, string>();

        protected static string m_csOptTaskFileName = "task_opt.bin";
        protected static string m_csOptRezTaskFileName = "rez_opt.bin";

        /// <summary>
        /// Request and answer file names for a single point.
        /// </summary>
        protected static string m_csAMInFileFileName = "in.bin";
        protected static string m_csAMOutFileFileName = "out.bin";

        /// <summary>
        /// Last Pareto set, reused by UpdateGUI when no new set is given.
        /// </summary>
        protected ArrParetoInd _currentPareto;

        public Dictionary<string, string> AlgProperties
        {
            get
            {
                return _properties;
            }
        }

        /// <summary>
        /// Resets the Pareto set, task and result, then reads task_opt.bin from the folder and
        /// parses the property string it returns into AlgProperties. Throws when the task file is
        /// missing.
        /// </summary>
        public void Init(string sWorkPath)
        {

            _currentPareto = new ArrParetoInd
            {
                iCntParetoOptNum = 0,
                arrParetoPntNum = null
            };

            _sWorkPath = sWorkPath;
            _odiData = new OptDataIn();
            _optRezFile = new OptDataOut();

            using (FileStream fs = new FileStream(_sWorkPath + "\\" + m_csOptTaskFileName, FileMode.Open))
            {
                BinaryReader br = new BinaryReader(fs);

                var sProperties = _odiData.ReadFromStream(br, true);
                ParsePropertiesString(sProperties);
                fs.Close();
            }
        }

        /// <summary>
        /// Writes the request, waits for the answer, then appends one CalculatedPoint to the
        /// result. Returns false when out.bin is absent after waiting stops, or when the answer's
        /// status is enExternalError.
        /// </summary>
        public bool EvaluatePoint(AMDataIn inputData, out AMDataOut outputData, Func<bool> checkContinue = null)
        {
            // Both files are deleted first, so any out.bin seen later belongs to this request;
            // File.Delete does not treat a missing file as an error.
            File.Delete(_sWorkPath + "\\" + m_csAMInFileFileName);
            File.Delete(_sWorkPath + "\\" + m_csAMOutFileFileName);

            using (MemoryStream ms = new MemoryStream())
            {

                BinaryWriter bw = new BinaryWriter(ms);
                // The point's values are written together with the task's input definitions.
                inputData.WriteToStream(bw, _odiData.arrAnalysisInputs);

                FileMode fm = FileMode.OpenOrCreate;
                FileAccess fa = FileAccess.Write;
                FileShare fs = FileShare.None;
                // A write failure is shown in a message box, and the method still goes on to wait
                // for an answer.
                try
                {
                    FileStream fsD = File.Open(_sWorkPath + "\\" + m_csAMInFileFileName, fm, fa, fs);
                    ms.WriteTo(fsD);
                    ms.Close();
                    bw.Close();
                    fsD.Close();
                }
                catch (Exception ex)
                {
                    nmMessageBox.Show(ex.Message);
                }
            }

            while (true)
            {
                // WaitFile returns false when out.bin is absent or checkContinue says to stop. The
                // loop retries every 100 ms until the file is ready or checkContinue returns
                // false, and with no callback it waits indefinitely.
                if (!WaitFile(_sWorkPath + "\\" + m_csAMOutFileFileName, checkContinue))
                {
                    if (checkContinue == null || checkContinue() == true)
                    {
                        WaitMSec(100);
                        continue;
                    }
                }


                CalculatedPoint cp = new CalculatedPoint();


                string sOutFileCompleteName = System.IO.Path.Combine(_sWorkPath, m_csAMOutFileFileName);

                // After a stop, a missing out.bin ends the call with an empty output and false.
                if (File.Exists(sOutFileCompleteName))
                {
                    using (FileStream fs = new FileStream(sOutFileCompleteName, FileMode.Open))
                    {
                        BinaryReader br = new BinaryReader(fs);
                        outputData = LoadAMOutFile(br);
                        br.Close();

                        // The point's input values are taken from the answer file, not from
                        // inputData.
                        cp.arrAnalysisInputsVals = new double[_odiData.iInParamNum];
                        for (int i = 0; i < _odiData.iInParamNum; i++)
                        {
                            cp.arrAnalysisInputsVals[i] = outputData.arrAnInVals[i].dVal;
                        }
                        if (outputData.iAMStatus != (int)nmAMStatus.enExternalError)
                        {
                            cp.arrAnalysisResponsesVals = new double[_odiData.iOutParamNum];
                            for (int i = 0; i < _odiData.iOutParamNum; i++)
                            {
                                cp.arrAnalysisResponsesVals[i] = outputData.arrRespVals[i].dVal;
                            }
                            cp.arrSyntheticsVals = new double[_odiData.iSyntheticsNum];
                            for (int i = 0; i < _odiData.iSyntheticsNum; i++)
                            {
                                cp.arrSyntheticsVals[i] = outputData.arrSentVals[i].dVal;
                            }
                        }
                        else
                        {
                            // For an external error, every response and synthetic gets a value
                            // from GenerateAbnormalValueForOptimizer, so the point still has
                            // full-length arrays.
                            cp.arrAnalysisResponsesVals = new double[_odiData.iOutParamNum];
                            for (int i = 0; i < _odiData.iOutParamNum; i++)
                            {
                                cp.arrAnalysisResponsesVals[i] = nmMathHelper.GenerateAbnormalValueForOptimizer();
                            }
                            cp.arrSyntheticsVals = new double[_odiData.iSyntheticsNum];
                            for (int i = 0; i < _odiData.iSyntheticsNum; i++)
                            {
                                cp.arrSyntheticsVals[i] = nmMathHelper.GenerateAbnormalValueForOptimizer();
                            }
                        }
                    }
                }
                else
                {
                    outputData = new AMDataOut();
                    return false;
                }


                // Each evaluated point counts as one finished calculation and one iteration.
                // Example: on the third call after Init, all three counters become 3 and the point
                // gets iIterNum = iCalcNum = 3.
                _optRezFile.iCalculatedPointsNum++;
                _optRezFile.iEndedCalcCnt++;
                _optRezFile.iEndedIter = _optRezFile.iEndedCalcCnt;

                cp.iIterNum = _optRezFile.iEndedIter;
                cp.iCalcNum = _optRezFile.iEndedCalcCnt;

                // The response time is stamped in UTC.
                var dt = DateTimeExtension.NowUTC(default(DateTime));
                cp.iTimeResponseDay = dt.Day;
                cp.iTimeResponseMonth = dt.Month;
                cp.iTimeResponseYear = dt.Year;
                cp.iTimeResponseHours = dt.Hour;
                cp.iTimeResponseMin = dt.Minute;
                cp.iTimeResponseSec = dt.Second;

                // Each point adds one iteration, and WriteToStream will read that many Pareto
                // entries. One SetCurrentPareto call per point is therefore needed before the
                // result is saved.
                _optRezFile.iInterCountAfterStart++;

                // The array is rebuilt by copying, with the new point at the end.
                List<CalculatedPoint> lstPoints = new List<CalculatedPoint>();
                if (_optRezFile.arrCalculatedPoints != null && _optRezFile.arrCalculatedPoints.Length > 0)
                {
                    lstPoints.AddRange(_optRezFile.arrCalculatedPoints);
                }
                lstPoints.Add(cp);
                _optRezFile.arrCalculatedPoints = lstPoints.ToArray();

                return outputData.iAMStatus != (int)nmAMStatus.enExternalError;
            }
        }

        /// <summary>
        /// Appends a Pareto entry, but only once at least one point has been evaluated; before that
        /// the call changes nothing. A null list gives an entry with count 0 and no indices.
        /// </summary>
        public void SetCurrentPareto(List<int> lstParetoPntIndex)
        {
            if (_optRezFile.iInterCountAfterStart > 0)
            {
                List<ArrParetoInd> lstPareto = new List<ArrParetoInd>();
                if (_optRezFile.apiPareto != null && _optRezFile.apiPareto.Length > 0)
                {
                    lstPareto.AddRange(_optRezFile.apiPareto);
                }

                ArrParetoInd arrPareto = new ArrParetoInd();
                if (lstParetoPntIndex != null)
                {
                    arrPareto.iCntParetoOptNum = lstParetoPntIndex.Count;
                    arrPareto.arrParetoPntNum = lstParetoPntIndex.ToArray();
                }
                else
                {
                    arrPareto.iCntParetoOptNum = 0;
                }
                _currentPareto = arrPareto;
                lstPareto.Add(arrPareto);
                _optRezFile.apiPareto = lstPareto.ToArray();
            }
        }

        /// <summary>
        /// Repeats the last Pareto set as this iteration's entry through a fresh list copy, then
        /// saves the result with status 0.
        /// </summary>
        public void UpdateGUI()
        {
            if (_currentPareto.arrParetoPntNum != null)
            {
                List<int> lstArrInt = new List<int>();
                lstArrInt.AddRange(_currentPareto.arrParetoPntNum);
                SetCurrentPareto(lstArrInt);
            }
            else
            {
                SetCurrentPareto(null);
            }

            ContinueOptimization();
        }


        /// <summary>
        /// Records the final Pareto set and the given status, StopCritEndIter by default, and then
        /// writes the result file.
        /// </summary>
        public void FinishOptimization(List<int> lstFinishParetoPntIndex, nmOptimizerStatus osStatus = nmOptimizerStatus.StopCritEndIter)
        {
            SetCurrentPareto(lstFinishParetoPntIndex);
            _optRezFile.iOptimizerStatus = (int)osStatus;
            SaveResultFile();
        }

        public void ContinueOptimization()
        {
            // Status 0 is written for a run that goes on, unlike the status FinishOptimization
            // writes.
            _optRezFile.iOptimizerStatus = 0;
            SaveResultFile();
        }

        /// <summary>
        /// Each line has the form "name=value", is trimmed and is split at '='; for example,
        /// "a=1\nb=2" gives a→1 and b→2. A line without '=' or a repeated name throws, which shows
        /// a message box and drops that line and all lines after it. Text after a second '=' is
        /// dropped.
        /// </summary>
        private void ParsePropertiesString(string sProperties)
        {
            _properties.Clear();
            try
            {

                foreach (string sPropPair in sProperties.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] arrProp = sPropPair.Trim().Split(new char[] { '=' });
                    string sPropName = arrProp[0];
                    string sPropVal = arrProp[1];
                    _properties.Add(sPropName, sPropVal);
                }

            }
            catch (Exception e)
            {
                nmMessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Stamps the UTC creation time, clears the must-stay points and the plan count, and
        /// serializes with the task's input count. With 4 inputs, for example, the extra double
        /// array holds 20+12*4 = 68 entries.
        /// </summary>
        private void SaveResultFile()
        {
            var dt = DateTimeExtension.NowUTC(default(DateTime));
            _optRezFile.iFileCreationDay = dt.Day;
            _optRezFile.iFileCreationMonth = dt.Month;
            _optRezFile.iFileCreationYear = dt.Year;
            _optRezFile.iFileCreationHours = dt.Hour;
            _optRezFile.iFileCreationMin = dt.Minute;
            _optRezFile.iFileCreationSec = dt.Second;

            _optRezFile.iInPntMustStayInTaskCol = 0;
            _optRezFile.arrInPntMustStayInTaskNums = null;
            _optRezFile.iPlanPointsCount = 0;

            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                _optRezFile.WriteToStream(bw, _odiData.iInParamNum);

                FileMode fm = FileMode.OpenOrCreate;
                FileAccess fa = FileAccess.Write;
                FileShare fs = FileShare.None;
                // A write failure is shown in a message box instead of being thrown.
                try
                {
                    FileStream fsD = File.Open(_sWorkPath + "\\" + m_csOptRezTaskFileName, fm, fa, fs);
                    ms.WriteTo(fsD);
                    ms.Close();
                    bw.Close();
                    fsD.Close();
                }
                catch (Exception ex)
                {
                    nmMessageBox.Show(ex.Message);
                }
            }


        }

        /// <summary>
        /// Loops every 500 ms while the file exists and checkContinue allows it. Returns true as
        /// soon as an exclusive open succeeds, and false once the file is missing or the caller
        /// stops.
        /// </summary>
        private bool WaitFile(string sPath, Func<bool> checkContinue)
        {
            while (File.Exists(sPath) && (checkContinue == null || checkContinue() == true))
            {
                FileMode fm = FileMode.Open;
                FileAccess fa = FileAccess.ReadWrite;
                FileShare fs = FileShare.None;

                try
                {
                    File.Open(sPath, fm, fa, fs).Close();
                    return true;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("WARNING! nmOptimizer::WaitFile - файл еще не закрыт. Файл: '{0}'. Сообщение: {1}", sPath, ex.Message));
                }

                WaitMSec(500);
            }

            return false;
        }

        /// <summary>
        /// Sleeps by waiting on an event that nothing signals, so the wait always times out after
        /// iMSec. Exceptions are swallowed, and it always returns true.
        /// </summary>
        private static bool WaitMSec(int iMSec)
        {
            try
            {
                AutoResetEvent autoset = new AutoResetEvent(false);
                autoset.WaitOne(iMSec, false);
            }
            catch (Exception)
            {

            }
            return true;
        }


        /// <summary>
        /// Reads the status, then an ID and a double for each input, and reads responses and
        /// synthetics only when the status is not an external error. Example: 2 inputs, 1 response
        /// and no synthetics take 4 + 2*12 + 12 = 40 bytes; on an external error, arrRespVals and
        /// arrSentVals stay unset.
        /// </summary>
        private AMDataOut LoadAMOutFile(BinaryReader br)
        {
            AMDataOut amdo = new AMDataOut();

            amdo.iAMStatus = br.ReadInt32();

            amdo.arrAnInVals = new AMAnInVal[_odiData.iInParamNum];
            for (int i = 0; i < _odiData.iInParamNum; i++)
            {
                amdo.arrAnInVals[i].iID = br.ReadInt32();
                amdo.arrAnInVals[i].dVal = br.ReadDouble();
            }

            if (amdo.iAMStatus != (int)nmAMStatus.enExternalError)
            {
                amdo.arrRespVals = new AMRespVal[_odiData.iOutParamNum];
                for (int i = 0; i < _odiData.iOutParamNum; i++)
                {
                    amdo.arrRespVals[i].iID = br.ReadInt32();
                    amdo.arrRespVals[i].dVal = br.ReadDouble();
                }

                amdo.arrSentVals = new AMSentVal[_odiData.iSyntheticsNum];
                for (int i = 0; i < _odiData.iSyntheticsNum; i++)
                {
                    amdo.arrSentVals[i].iID = br.ReadInt32();
                    amdo.arrSentVals[i].dVal = br.ReadDouble();
                }
            }

            return amdo;
        }

    }
}
