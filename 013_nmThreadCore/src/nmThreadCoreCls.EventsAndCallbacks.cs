/*
 * Holds one calculation core's state, its events and the callbacks it takes from the network
 * client. Each Raise method logs, passes its arguments to subscribers through MTDelegate.Invoke
 * and logs any exception instead of passing it on. Out-file callbacks first write the received
 * content to the current point's temp file, then parse it into the project's output and transfer
 * parameters. The after-calc callback marks the model Finished and saves the cache; when every
 * model is Finished it ends the iteration. DoVerbRun starts the calculation thread, and
 * TermOrRestartModels saves or restores a snapshot of the point so it can be restarted.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;
using nmShared;
using iosoLog;
using nmProjInfo;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
        /// <summary>
        /// Reset by Init in DoVerbRun. AbortImmediately is called on file and parsing errors. Lock
        /// and UnLock bracket TermOrRestartModels.
        /// </summary>
        protected ProgramManager m_pmBraker = new ProgramManager();
        public ThreadSafeSharedValueManager _ps_shared_values = new ThreadSafeSharedValueManager();
        protected bool m_bNeedClearClientLog = true;
        protected nmProjInfoCls m_ProjInfo;
        private nmProjInfoCls _projInfoBase;
        protected nmCalcType m_CalcType;
        protected int m_iOutFilesCnt;
        protected bool m_bIsTerm;
        /// <summary>
        /// Snapshot of the project taken by TermOrRestartModels(true). The restart branch reads it
        /// and then sets it back to null, so it lasts for one restart only.
        /// </summary>
        protected nmProjInfoCls _pointForRestart = null;
        protected nmNetworkTools.nmNtwrkClient m_nClnt;
        private nmExecuteModelEngine _pyt_engine;
        /// <summary>
        /// Set to true by the after-calc callback once every model is Finished. After that, output
        /// files that arrive are no longer parsed.
        /// </summary>
        private bool _isCalcIterEnd = false;
        /// <summary>
        /// Set when the user answers Yes in the abnormal-point dialog, or when a stop is requested.
        /// While it is true, later output files are ignored.
        /// </summary>
        protected bool m_bTermAfterCalcEnd = false;
        protected nmCrashIncident _abnormal = null;
        protected RvgrType m_CurRvgrType;
        protected norteNo.nmRegInfo RegInfo = null;
        bool _specialModelIsLastPointOnIteration = false;

        private uint _uiCoreID;
        bool _bIsReadyForCalcFlag = true;
        nmCPUDef _cpuDef = null;
        protected iosoLog.nmLog m_Log;
        protected Control m_WindowOwner;
        public bool NoClearCurrentPointFilesTmpDir;
        public List<string> CurrentPointFilesTmpDirs = new List<string>();

        #region Калиброво
        bool _bStopCalcFlag = false;

        public bool IgnoreCheckRunModelEnabled = false;
        
        #endregion

        bool _cacheLoaded = false;

        #region Контрол наблюдателя запущенных процессов на сервере
        nmServerTimeoutWaiting m_ServerTimeoutWaiting;
        bool m_bIsRuning_OnNtwrlErrServerTimeout = false;
        #endregion Контрол наблюдателя запущенных процессов на сервере

        //Если спец. модели, то их код
        public const string csSelective = "Selective";
        public object Tag;

        /// <summary>
        /// Guards m_nClnt_OnNtwrlErr against re-entry. A second error that arrives while one is
        /// being handled is dropped and returns 0.
        /// </summary>
        bool m_bOnNtwrlErrRuning = false;
        protected bool m_bExceptNotCorrect = false;

        private string _specialModelCalcSessionID = "";
        private int _specialModelNodeParallelCalcCount = 1;

        /// <summary>
        /// Stores the session values and the core ID, then sets CpuDef and CoreName, then creates
        /// the log, then calls Init.
        /// </summary>
        public nmThreadCoreCls(uint coreID, nmCPUDef cpuDef, string coreName, string specialModelCalcSessionID, int specialModelNodeParallelCalcCount)
        {

            _specialModelCalcSessionID = specialModelCalcSessionID;
            _specialModelNodeParallelCalcCount = specialModelNodeParallelCalcCount;

            _uiCoreID = coreID;

            this.CpuDef = cpuDef;
            this.CoreName = coreName;

            // The log file name is built from CoreName, so CoreName has to be assigned before this
            // line.
            m_Log = new nmLog(nmSharedConst.nmLogFileName.GenCoreLogFileName(this.CoreName), false, true);

            Init();
        }

        string _sCoreName="";

        public void SetRegInfo(norteNo.nmRegInfo RegInfo)
        {
            this.RegInfo = RegInfo;
        }

        /// <summary>
        /// Joins the parts with ";", for example "Core1;Number: 2;ID: 5;Protocol: empty". It reads
        /// m_ProjInfo and ProjInfo, so a project must be assigned before calling it.
        /// </summary>
        public override string ToString()
        {
            return String.Join(";",new string[]{
                        this.CoreName,
                        "Number: "+CoreNumber.ToString(),
                        "ID: "+_uiCoreID.ToString(),
                        "Protocol: "+(m_ProjInfo.ParamStudioProtocol.Count==0?"empty": CurrentProtocolPointUniqName)
                        });
        }

        #region InData
        /// <summary>
        /// Reads and writes the optimizer input directly on the current ProjInfo. No copy is kept
        /// in the core.
        /// </summary>
        public nmOptimizerLib.AMDataIn InData
        {
            get
            {
                return ProjInfo.InData;
            }
            set
            {
                ProjInfo.InData = value;
            }
        }


        #endregion InData

        /// <summary>
        /// The core number comes from the assigned project and is not stored in the core.
        /// </summary>
        public int CoreNumber
        {
            get
            {
                return ProjInfo.CoreNumber;
            }
        }

        public int SpecialModelNodeParallelCalcCount
        {
            get
            {
                return _specialModelNodeParallelCalcCount;
            }
        }

        public string SpecialModelCalcSessionID
        {
            get
            {
                return _specialModelCalcSessionID;
            }
        }

        private const string ModelConnectionLogFileName = "ModelProcesses.txt";

        private Thread _ClientThread;
        private int _ClientThreadId;

        protected bool m_bTerminateAllModelsRuning = false;
        bool m_bDialogRunning = false;

        #region Vars and consts
        public const string AbnormalHtmlMsgSign_i_f_m = "[i_f_m]";
        #endregion Vars and consts

        #region CalcPointTimeLimit
        System.Timers.Timer m_timerCalcPointLimit;
        int m_timerCalcPointLimitElapsed;
        bool m_checkCalcPointTimeLimitIsRuning;
        object _CheckCalcPointTimeLimitSYNC = new object();
        #endregion

        #region MyRegion
        /// <summary>
        /// Current call index. It is passed to FileOutParamsFill, ProjTransferParamsFill and
        /// iosoCache.SaveCurrentCall, so parsed values and the cache are tied to this call.
        /// </summary>
        protected int _callIndex = -1;
        protected int _iterationIndex = -1;

        /// <summary>
        /// Кешированные соединения для проиндексированной оболочки
        /// Формат: имя оболочки, IConnectionInfo
        /// </summary>
        Dictionary<nmProjInfo.nmFileParamInfo, string> _paramsVarNameCache = new Dictionary<nmProjInfo.nmFileParamInfo, string>();
        Dictionary<string, IConnectionInfo> _connectionsCashe = new Dictionary<string, nmShared.IConnectionInfo>();
        public bool NeedClearCache = true;

        /// <summary>
        /// Формат: model.ID, {modelSafeFileIndexer, files}
        /// </summary>
        protected Dictionary<uint, HashSet<nmModelSafeFileInfo>> _modelSafedFiles = new Dictionary<uint, HashSet<nmModelSafeFileInfo>>();

        // lockers in this class: any shared or directly referred object needs in separated locker
        object objAfterCalcModelLocker = new object();

        ArrayList m_timerModelList = new ArrayList();

        #endregion MyRegion

        #region Models and connection locking

        /// <summary>
        /// Формат: modelID, {connenctionName(FullPath), lockingCount}
        /// </summary>
        Dictionary<int, Dictionary<string, int>> ModelsConnectionLockCounters = new Dictionary<int, Dictionary<string, int>>();
        
        #endregion Models and connection locking


        #region Events

        #region Events of object architecture

        #region BeforeBreakCalculation
        public event nmCoreEventHandler_BeforeBreakCalculation BeforeBreakCalculation;
        /// <summary>
        /// Returns true when the break should be cancelled. bCancelled goes to the handlers
        /// together with the silent flag, and its final value is read back after the synchronous
        /// invoke.
        /// </summary>
        protected virtual bool RaiseBeforeBreakCalculation(bool bSilent)
        {

            AddToLog("ThreadCore: RaiseBeforeBreakCalculation", false);
            bool bCancelled = false;
            try
            {
                if (BeforeBreakCalculation != null)
                {
                    object[] output;
                    MTDelegate.Invoke(BeforeBreakCalculation, out output, this, bSilent, bCancelled);//Синхронный invoke
                    // The last element of the output array is the cancel flag as the handlers left
                    // it, so any handler can veto the break by setting it.
                    bCancelled = (bool)output[output.Length - 1];
                }
                return bCancelled;
            }
            catch (Exception ex)
            {
                AddToLog("RaiseBeforeBreakCalculation", ex, true);
                // A failing handler counts as a cancellation, so the break does not go ahead when
                // a subscriber throws.
                return true;
            }
        }
        #endregion

        #region AfterBreakCalculation
        public event nmCoreEventHandler_AfterBreakCalculation AfterBreakCalculation;
        /// <summary>
        /// Notifies subscribers after a break. Handler exceptions are only logged and do not reach
        /// the caller.
        /// </summary>
        protected virtual void RaiseAfterBreakCalculation(bool bSilent)
        {
            AddToLog("ThreadCore: RaiseAfterBreakCalculation", false);
            try
            {
                if (AfterBreakCalculation != null)
                {
                    MTDelegate.Invoke(AfterBreakCalculation, this, bSilent);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseAfterBreakCalculation", ex, true);
            }
        }
        #endregion

        #region OnContinueCalculation
        public event nmCoreEventHandler_OnContinueCalculation OnContinueCalculation;
        /// <summary>
        /// The log line after the invoke is written only if no exception was thrown, so a missing
        /// "after" entry points to a failing handler.
        /// </summary>
        protected virtual void RaiseOnContinueCalculation()
        {
            AddToLog("ThreadCore: before RaiseOnContinueCalculation", false);
            try
            {
                if (OnContinueCalculation != null)
                {
                    MTDelegate.Invoke(OnContinueCalculation, this);
                }
                AddToLog("ThreadCore: after RaiseOnContinueCalculation", false);
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnContinueCalculation", ex, true);
            }
        }
        #endregion

        #region OnTerminateAllModels
        public event nmCoreEventHandler_OnTerminateAllModels OnTerminateAllModels;
        protected virtual void RaiseOnTerminateAllModels()
        {
            AddToLog("ThreadCore: before RaiseOnTerminateAllModels", false);
            try
            {
                if (OnTerminateAllModels != null)
                {
                    // The reason is picked in order. m_bIsTerm gives StopComputation. Otherwise an
                    // abnormal point gives Abnormal. Otherwise it is TermForRestart. For example,
                    // with m_bIsTerm false and isAbnormal true, subscribers get Abnormal.
                    MTDelegate.Invoke(OnTerminateAllModels, this, m_bIsTerm ? TerminateAllModelsReasons.StopComputation : isAbnormal ? TerminateAllModelsReasons.Abnormal : TerminateAllModelsReasons.TermForRestart);
                }
                AddToLog("ThreadCore: after RaiseOnTerminateAllModels", false);
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnTerminateAllModels", ex, true);
            }
        }
        #endregion

        #region BeforeRunModels
        public event nmCoreEventHandler_BeforeRunModels BeforeRunModels;
        /// <summary>
        /// Same cancel pattern as RaiseBeforeBreakCalculation. Handlers get the calc type, the call
        /// number, a fixed 0 and the cancel flag, which is read back from the last output element.
        /// An exception returns true and cancels the run.
        /// </summary>
        protected virtual bool RaiseBeforeRunModels(int iCallNum)
        {
            AddToLog("ThreadCore: RaiseBeforeRunModels", false);
            bool bCancelled = false;
            try
            {

                if (BeforeRunModels != null)
                {
                    object[] output = null;
                    MTDelegate.Invoke(BeforeRunModels, out output, this, CalcType, iCallNum, 0, bCancelled);//Синхронный invoke
                    bCancelled = (bool)output[output.Length - 1];
                }
                return bCancelled;
            }
            catch (Exception ex)
            {
                AddToLog("RaiseBeforeRunModels", ex, true);
                return true;
            }
        }
        #endregion

        #region AfterRunModels
        public event nmCoreEventHandler_AfterRunModels AfterRunModels;
        protected virtual void RaiseAfterRunModels()
        {
            AddToLog("ThreadCore: RaiseAfterRunModels", false);
            try
            {
                // If waiting for the GUI protocol load to unlock fails, the handlers are not
                // raised at all.
                if (false == WaitGuiCalcProtocolLoadUnlock())
                    return;

                AddToLog("ThreadCore: RaiseAfterRunModels2", false);
                if (AfterRunModels != null)
                {
                    MTDelegate.Invoke(AfterRunModels, this);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseAfterRunModels", ex, true);
            }
        }
        #endregion

        #region OnRunLoopElem
        /// <summary>
        /// Passes a loop element to the GUI as a dictionary with the keys formula,
        /// formula_completed, exit and count. It raises OnInitModel and then OnRunModel with the
        /// same dictionary and the loop model's ID.
        /// </summary>
        protected virtual void RaiseOnRunLoopElem(nmModelInfo m, string formula, string formulaCompleted, bool loopExit)
        {
            try
            {
                var passDic = new Dictionary<string, object>();
                passDic.Add("formula", formula);
                try{
                    // formula_completed holds the substituted text, a line break and its
                    // simplified form. If parsing or simplifying throws, the text is repeated in
                    // place of the simplified form, so the key is always present.
                    var node = new FormulaNode(formulaCompleted);
                    passDic.Add("formula_completed", formulaCompleted + "\r\n" + node.Simplify());
                }catch(Exception ex)
                {
                    passDic.Add("formula_completed", formulaCompleted + "\r\n" + formulaCompleted);
                }
                passDic.Add("exit", loopExit);
                // The count is the current temp value of the loop's iterator parameter, read from
                // the project.
                passDic.Add("count", m_ProjInfo.TmpProjInfoParamGet(m.LoopIteratorParam.ID));
                RaiseOnInitModel((int)m.ID, passDic);
                RaiseOnRunModel((int)m.ID, passDic);
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnRunLoopElem", ex, true);
            }
        }
        #endregion

        #region OnInitModel
        public event nmCoreEventHandler_OnInitModel OnInitModel;
        /// <summary>
        /// The overloads that take only a model pass null as the additional info.
        /// </summary>
        protected virtual void RaiseOnInitModel(nmModelInfo m)
        {

            RaiseOnInitModel((int)m.ID, null);
        }
        protected virtual void RaiseOnInitModel(int iModelID, object additionalInfo)
        {
            AddToLog("ThreadCore: RaiseOnInitModel", false);
            try
            {
                if (OnInitModel != null)
                {
                    MTDelegate.Invoke(OnInitModel, this, iModelID, additionalInfo);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnInitModel", ex, true);
            }
        }
        #endregion

        #region OnRunModel
        public event nmCoreEventHandler_OnRunModel OnRunModel;
        protected virtual void RaiseOnRunModel(nmModelInfo m)
        {
            RaiseOnRunModel((int)m.ID, null);
        }
        protected virtual void RaiseOnRunModel(int iModelID, object additionalInfo)
        {
            AddToLog("ThreadCore: RaiseOnRunModel", false);
            try
            {
                if (OnRunModel != null)
                {
                    MTDelegate.Invoke(OnRunModel, this, iModelID, additionalInfo);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnRunModel", ex, true);
            }
        }
        #endregion

        #region OnCalcModel
        public event nmCoreEventHandler_OnCalcModel OnCalcModel;
        protected virtual void RaiseOnCalcModel(int iModelID)
        {
            AddToLog("Thread Core: RaiseOnCalcModel", false);
            try
            {
                // Runs before the subscriber check, so the model's time-limit status is updated
                // even when no handler is subscribed.
                ChangeModelCheckCalcTimeLimitStatus(iModelID, -1);
                if (OnCalcModel != null)
                {
                    MTDelegate.Invoke(OnCalcModel, this, iModelID);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnCalcModel", ex, true);
            }
        }

        #endregion

        #region OnNetworkErrorBreak
        /// <summary>
        /// Событие, позволяющее отследить остановку расчета из-за невнятных ошибок состояния n-го вычислителя
        /// </summary>
        public event nmCoreEventHandler_OnNetworkErrorBreak OnNetworkErrorBreak;
        /// <summary>
        /// Forwards the model ID, the error code and the error text given by the network client.
        /// </summary>
        protected virtual void RaiseOnNetworkErrorBreak(int iModelID, int iErrCode, string sErrStr)
        {
            AddToLog("ThreadCore: RaiseOnNetworkErrorBreak", false);
            try
            {
                if (OnNetworkErrorBreak != null)
                {
                    MTDelegate.Invoke(OnNetworkErrorBreak, this, iModelID, iErrCode, sErrStr);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseOnNetworkErrorBreak", ex, true);
            }
        }
        #endregion

        #region BeforeParamCalculation
        public event nmCoreEventHandler_BeforeParamCalculation BeforeParamCalculation;
        /// <summary>
        /// Raised by DoVerbRun before the calculation thread is created, so handlers run on the
        /// caller's thread.
        /// </summary>
        protected virtual void RaiseBeforeParamCalculation()
        {
            AddToLog("ThreadCore: RaiseBeforeParamCalculation", false);
            try
            {
                if (BeforeParamCalculation != null)
                {
                    MTDelegate.Invoke(BeforeParamCalculation, this);
                }
            }
            catch (Exception ex)
            {
                AddToLog("RaiseBeforeParamCalculation", ex, true);
            }
        }
        #endregion


        public event nmCoreEventHandler_OnParamProtocolUpdate OnParamProtocolUpdate;


        #endregion Events of object architecture

        #region Calc

        bool isCalcIterEnd
        {
            get
            {
                return _isCalcIterEnd;
            }
            set
            {
                _isCalcIterEnd = value;
            }
        }

        #region Outfile received callback

        /// <summary>
        /// Serialises the parsing phase of the output-file callback. The file-writing phase is
        /// serialised separately by TerminateAllModelsLock.
        /// </summary>
        object OnOutFileContentAvailableLock = new object();
        /// <summary>
        /// Works in two phases. Under TerminateAllModelsLock it writes the received content to the
        /// point's temp file. Under OnOutFileContentAvailableLock it finds the model's matching
        /// output file, fills the output and transfer parameters, and stores the safe-file record.
        /// If the write fails, the calculation is aborted and parsing is skipped.
        /// </summary>
        private void m_nClnt_OnOutFileContentAvailable(object sender, int iModelID, string sOutFileName, Byte[] arrOutFileContent)
        {
            string sFileName = null;
            // CalcContinues is tested before the lock, again inside each lock, and again later,
            // because a break can happen while this thread waits on a lock. Each test only skips
            // the work and logs the reason.
            if (!CalcContinues)
            {
                AddToLog(string.Format("OnOutFileContentAvailable: обработка события заблокирована до lock (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName), false);
                return;
            }

            lock (TerminateAllModelsLock)
            {
                // A missing client ends the handler before anything is written.
                if (null == m_nClnt)
                {
                    AddToLog(string.Format("OnOutFileContentAvailable: обработка события заблокирована после lock (null == m_nClnt) (ModelID: {0}; CoreName: {1})", iModelID, CoreName), false);
                    return;
                }

                if (!CalcContinues)
                {
                    AddToLog(string.Format("OnOutFileContentAvailable: обработка события заблокирована после lock (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName), false);
                    return;
                }

                // The bytes are turned into text with the system default encoding. That text, not
                // the byte array, is passed to nmPath.FileMove with the target path.
                string sData = System.Text.Encoding.Default.GetString(arrOutFileContent);
                try
                {
                    sFileName = GetCurrentPointTmpFileNameAndCreateDirIfNeed(sOutFileName, true);
                    // Any existing file at the target path is deleted first, so a file left from
                    // an earlier result does not remain at that path.
                    if (File.Exists(sFileName))
                        File.Delete(sFileName);
                    nmPath.FileMove(sData, sFileName);
                }
                catch (Exception ex)
                {
                    AddToLog("m_nClnt_OnOutFileContentAvailable.", ex, true);
                    // A write failure aborts at once and shows the message. The return means the
                    // parsing phase is never reached.
                    m_pmBraker.AbortImmediately();
                    ShowMessageBox("Computation terminated.\r\nThe file path may be too long or there may be another error handling files.\r\nMessage:\r\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            lock (OnOutFileContentAvailableLock)
            {
                // Numbers in the output files are parsed with "." as the decimal separator. The
                // culture is cloned because the current culture object may be read-only or shared.
                if (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
                {
                    System.Globalization.CultureInfo ci = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                    ci.NumberFormat.NumberDecimalSeparator = ".";
                    System.Threading.Thread.CurrentThread.CurrentCulture = ci;
                }

                AddToLog(string.Format("OnOutFileContentAvailable: Пришел оут файл имя файла: {0}; номер файла: {1}; ModelID: {2}; CoreName: {3})",
                    sOutFileName, m_iOutFilesCnt, iModelID, CoreName), false);
                // Counts every file that gets this far, including files skipped by the checks
                // below.
                m_iOutFilesCnt++;

                if (!CalcContinues)
                {
                    AddToLog(string.Format("OnOutFileContentAvailable: обработка события заблокирована (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName), false);
                    return;
                }

                // Once the iteration has ended or a stop-after-end has been requested, later files
                // are dropped without parsing.
                if (isCalcIterEnd || m_bTermAfterCalcEnd)
                    return;
                if (!WaitGuiCalcProtocolLoadUnlock())
                    return;

                //Сохраняем инфу
                var model = m_ProjInfo.Models.GetItem((uint)iModelID);
                if (null == model)
                {
                    AddToLog("OnOutFileContentAvailable. Модель не найдена, id: " + iModelID.ToString(), true);
                    return;
                }
                string sFileCaption = "";
                try
                {

                    // Takes the first declared output file whose path matches the received name,
                    // ignoring case. When the approximation model is in use, every entry is
                    // compared with its single out file, so the first entry matches.
                    foreach (nmDataFileInfo f in model.OutFiles)
                    {
                        string sModelOutFile = model.ApproximationModel.Use ? model.ApproximationModel.OutFile : f.LocalPath;
                        if (0 == String.Compare(sModelOutFile, sOutFileName, true))
                        {
                            sFileCaption = f.Name + "(" + sOutFileName + ")";
                            // For full-copy files, the temp file path is recorded as the file's
                            // data path on the model.
                            if (f.bCopyFullFile)
                                SetCurrentPointTmpFileDataPath(model, f, sFileName);
                            // Files with ExpressionList encoding stop here. They are not read or
                            // parsed, but the safe-file record below is still made.
                            if (nmSharedConst.nmFileEncoding.ExpressionList == f.Encoding)
                                break;
                            // The content is read back from the temp file written above and
                            // decoded with the file's own encoding, not with the default encoding
                            // used for the write.
                            arrOutFileContent = File.ReadAllBytes(sFileName);
                            string sData = nmShared.nmDataConvert.StringFromByteArray(arrOutFileContent, f.Encoding);
                            // Empty content throws code -12 unless the file allows zero length. An
                            // allowed empty file still goes to FileOutParamsFill with an empty
                            // string.
                            if (sData == "" || sData.Length == 0)
                            {
                                if (!f.bAllowZeroFileLen)//разрешенные нулевые файлы вряд ли содержат какие-то параметры
                                    throw new nmShared.nmException(-12, nmMUI.nmMUISupport.csFileTemplateAllParamsNotFoundCaption, nmMUI.nmMUISupport.csFileZeroLen);

                            }
                            m_ProjInfo.FileOutParamsFill(model, f, sData, _callIndex);
                            //заполняем передаточные параметры проекта
                            m_ProjInfo.ProjTransferParamsFill(model.ID, _callIndex);

                            break;
                        }
                    }

                    // Runs even when no declared output file matched the received name.
                    SafeFileCheckAndStore(model, sOutFileName, sFileName);
                }
                catch (Exception ex)
                {
                    // Only code -1 uses the wrapped message. Other codes use the original
                    // exception's message. In both branches Yes defers termination until the
                    // calculation ends, and every other answer aborts at once.
                    nmException nex = new nmException(ex);
                    var msg = string.Format(nmMUI.nmMUISupport.csModelErrMessagePrefix, model.Name, sFileCaption);
                    if (nex.Code == -1)
                    {
                        msg += nex.Message + "\r\n";
                        switch (DialogConfirmAbnormalPoint(nex.Code, nex.CaptionText, msg, model.Name, sFileCaption, nex.ParamName, nex.RefPoint, null))
                        {
                            case ConfirmAbnormalPointRetVals.Yes:
                                // With this flag set, the check near the top of the parsing phase
                                // ignores later files of this point.
                                m_bTermAfterCalcEnd = true;
                                AddToLog("OnOutFileContentAvailable: NM_ERR_CANNOT_CONVERT_DATA, ConfirmAbnormalPointRetVals.Yes", false);
                                break;
                            case ConfirmAbnormalPointRetVals.No:
                                AddToLog("OnOutFileContentAvailable: NM_ERR_CANNOT_CONVERT_DATA, ConfirmAbnormalPointRetVals.No", false);
                                m_pmBraker.AbortImmediately();
                                break;
                            case ConfirmAbnormalPointRetVals.Retry:
                                {
                                    m_pmBraker.AbortImmediately();
                                    break;
                                }
                            default:
                                m_pmBraker.AbortImmediately();
                                break;
                        }
                    }
                    else
                    {
                        msg += ex.Message + "\r\n";
                        switch (DialogConfirmAbnormalPoint(nex.Code, nex.CaptionText, msg, model.Name, sFileCaption, nex.ParamName, nex.RefPoint, null))
                        {
                            case ConfirmAbnormalPointRetVals.Yes:
                                m_bTermAfterCalcEnd = true;
                                AddToLog("OnOutFileContentAvailable: NM_ERR_UNKNOWN, ConfirmAbnormalPointRetVals.Yes", false);
                                break;
                            case ConfirmAbnormalPointRetVals.No:
                                AddToLog("OnOutFileContentAvailable: NM_ERR_UNKNOWN, ConfirmAbnormalPointRetVals.No", false);
                                m_pmBraker.AbortImmediately();
                                break;
                            case ConfirmAbnormalPointRetVals.Retry:
                                AddToLogAssertIf("OnOutFileContentAvailable: NM_ERR_UNKNOWN. Сюда с ConfirmAbnormalPointRetVals.Retry приходить не должно", true);
                                m_pmBraker.AbortImmediately();
                                break;
                            default:
                                m_pmBraker.AbortImmediately();
                                break;
                        }
                    }
                    // The text is logged after the user has answered the dialog.
                    AddToLog(msg, ex, false);
                    return;
                }
            }
        }

        /// <summary>
        /// The current call is finished only when every model is in the Finished state.
        /// </summary>
        bool isCurrentCallFinished()
        {
            return ProjAllModelsFinished();
        }
        #endregion

        object _objLock_MakeAbnormalPoint = new object();
        /// <summary>
        /// Handles a model's completion under objAfterCalcModelLocker. It records the finish time
        /// and marks the model Finished, then saves the call to the cache and raises OnCalcModel.
        /// When every model is Finished it ends the iteration, and after that it unlocks the
        /// model's connection.
        /// </summary>
        private void m_nClnt_AfterCalcModel(object sender, int iModelID)
        {
            if (!CalcContinues)
            {
                AddToLog(string.Format("m_nClnt_AfterCalcModel: обработка события заблокирована до lock (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})", iModelID, CoreName), false);
                return;
            }
            lock (objAfterCalcModelLocker)
            {
                AddToLog(string.Format("m_nClnt_AfterCalcModel ({0}, {1})", iModelID, CoreName), false);
                if (!WaitGuiCalcProtocolLoadUnlock())
                    return;
                var model = m_ProjInfo.Models.GetItem((uint)iModelID);
                if (null == model)
                {
                    AddToLog("AfterCalcModel. Модель не найдена, id: " + iModelID.ToString(), true);
                    return;
                }
                try
                {
                    if (!CalcContinues)
                    {
                        AddToLog(string.Format("m_nClnt_AfterCalcModel: обработка события заблокирована после lock (!EventHandlerEnabled) ({0}, {1})", iModelID, CoreName), false);
                        return;
                    }

                    if (isCalcIterEnd)
                    {
                        AddToLog(string.Format("AfterCalcModel: Прервать расчет моделей в текущей итерации, поскольку была остановка итерации (скорее всего по ошибке в OnOutFileContentAvailable ({0}, {1})", iModelID, CoreName), false);
                        return;
                    }
                    AddToLog("Model " + iModelID.ToString() + " Finished, " + CoreName, false);
                    // A model missing from _info only produces a warning, and processing
                    // continues.
                    lock (_info)
                    {
                        if (_info.Models.ContainsKey(model.ID))
                        {
                            _info.Models[model.ID].Finish = nmSharedConst.DateTimeExtension.NowUTC(default(DateTime));
                        }
                        else
                        {
                            AddToLog(String.Format("WARNING! m_nClnt_AfterCalcModel. Ядро: '{0}'. Mодель: '{1}', id: {2} не найдена в списке _info.Models.", CoreName, model.Name, model.ID));
                        }
                    }
                    model.CalculationState = iosoModelCalculationState.Finished;
                    // A failed cache save throws to the outer catch. The model is already marked
                    // Finished by then, but OnCalcModel, the completion check and the connection
                    // unlock are skipped for it.
                    if (!nmProjInfo.iosoCache.SaveCurrentCall(m_ProjInfo, CoreNumber, _callIndex, m_Log))
                    {
                        AddToLogAssertIf("m_nClnt_AfterCalcModel. SaveCurrentCall. Cache saving error", true);
                        throw new Exception("Cache saving error");
                    }

                    AddToLog(string.Format("AfterCalcModel: Before RaiseOnCalcModel ({0}, {1})", iModelID, CoreName), false);
                    RaiseOnCalcModel(iModelID);
                    AddToLog(string.Format("AfterCalcModel: After RaiseOnCalcModel ({0}, {1})", iModelID, CoreName), false);

                    #region Все модели рассчитаны
                    try
                    {
                        
                        // When the last model finishes, isCalcIterEnd is set, which stops further
                        // output-file parsing for this point.
                        if (isCurrentCallFinished())
                        {
                            AddToLog(string.Format("AfterCalcModel: Расчет точки завершен ({0}, {1})", iModelID, CoreName), false);
                            isCalcIterEnd = true;

                            nmThreadHlpr.GCCollect();
                        }
                        else
                        {
                            AddToLog(string.Format("AfterCalcModel: Продолжить расчет моделей в текущей итерации ({0}, {1})", iModelID, CoreName), false);
                        }
                        

                        #region Разрыв соединения с моделью
                        // Only positive model IDs have their connection unlocked through the
                        // Models indexer. An ID of 0 keeps its connection locked here.
                        if (null != model && 0 < iModelID)
                            ModelConnectionUnlock(m_ProjInfo.Models[(uint)iModelID]);
                        #endregion Разрыв соединения с моделью
                    }
                    catch (Exception ex)
                    {
                        AddToLog("AfterCalcModel 1.", ex, true);
                    }
                    #endregion Все модели рассчитаны
                }
                catch (Exception ex)
                {
                    AddToLog("AfterCalcModel 2.", ex, true);                
                }


            }
        }


        /// <summary>
        /// Returns true when no model is in the Started state. None and Finished both count as not
        /// active, and an empty model list returns true.
        /// </summary>
        private bool ProjAllModelsAreNotActive()
        {
            foreach (nmModelInfo m in m_ProjInfo.Models)
            {
                if (iosoModelCalculationState.Started == m.CalculationState)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true for an empty model list, because no model fails the check.
        /// </summary>
        private bool ProjAllModelsFinished()
        {
            foreach (nmModelInfo m in m_ProjInfo.Models)
            {
                if (iosoModelCalculationState.Finished != m.CalculationState)
                    return false;
            }
            return true;
        }



        /// <summary>
        /// CanWait is checked first. If it returns false, RaiseCanDoAction is not called.
        /// </summary>
        bool m_nClnt_CanDoAction(object sender, long nAction, object data)
        {
            return CanWait() && RaiseCanDoAction(nAction);
        }

        #region м.б. в пару
        object ModelTerminatedLock = new object();
        /// <summary>
        /// Marks a terminated model as Finished only if it was Started. Any other state is logged
        /// and ignored. Unlike the after-calc path, this does not save the cache, raise OnCalcModel
        /// or end the iteration.
        /// </summary>
        private void m_nClnt_ModelTerminated(object sender, int iModelID)
        {
            lock (ModelTerminatedLock)
            {
                AddToLog("m_nClnt_ModelTerminated, iModelID = " + iModelID.ToString(), false);
                nmModelInfo m = m_ProjInfo.Models[(uint)iModelID];
                if (m == null)
                {
                    string sErrMsg = "ERROR! m_nClnt_ModelTerminated, iModelID = " + iModelID.ToString() + " not found.";
                    AddToLog(sErrMsg, false);
                    return;
                }

                if (m.CalculationState != iosoModelCalculationState.Started)
                {
                    string sErrMsg = string.Format("WARNING! m_nClnt_ModelTerminated, Model(id: {0}; name: \"{1}\") statis({2}) is not Started. Ignored.", iModelID, m.Name, (int)m.CalculationState);
                    AddToLog(sErrMsg, false);
                    return;
                }

                AddToLog("Model " + m.ID.ToString() + " Finished 2, " + CoreName, false);
                lock (_info)
                {
                    _info.Models[m.ID].Finish = nmSharedConst.DateTimeExtension.NowUTC(default(DateTime));
                }
                m.CalculationState = iosoModelCalculationState.Finished;
            }
        }
        #endregion

        /// <summary>
        /// при выполнении этого метода, Core становится готов к передаче на нее расчета последующей точки
        /// т.е. перед вызовом процедуры необходимо быть уверенным в том , что расчет завершен, и нечем более не занят.
        /// </summary>
        public bool DoVerbRun(nmProjInfoCls objProjInfo, Control wndOwner, nmCalcType calcType)
        {
            // The project and window owner are assigned before the checks, so a refused run still
            // replaces them.
            ProjInfo = objProjInfo;
            WindowOwner = wndOwner;

            // Refuses when there is no project, the core is already running, or the license limit
            // check fails.
            if (!ProjExists || this.IsRunning)
                return false;

            if (!CheckLicenseLimit(false))
                return false;
            // Clears the stop flag and re-inits the braker before the temp info and point data are
            // cleared for the new study.
            m_bIsTerm = false;

            m_pmBraker.Init();

            ProjTmpInfoClear();
            ParamPointClear(true);

            AddToLog("DoVerbParametricStudioRun: генерируем новое параметрическое исследование.", false);
            m_CalcType = calcType;

            AddToLog("DoVerbParametricStudioRun: инициализируем контрол статуса", false);

            RaiseBeforeParamCalculation();

            // The worker thread is named after the core. It gets a cloned culture with "." as the
            // decimal separator, so number formatting in the thread does not depend on the system
            // settings.
            Thread NewClientThread = new Thread(StartCalcThreadFunc);
            NewClientThread.Name = this.CoreName;

            CultureInfo system_ci = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            system_ci.NumberFormat.NumberDecimalSeparator = ".";
            NewClientThread.CurrentCulture = system_ci;

            AddToLog("DoVerbParametricStudioRun: Запуск параметрического исследования(NewClientThread.Start)", false);

            NewClientThread.Start();


            // Reports IsRunning as it is right after Start. The caller sees the state at that
            // moment.
            return IsRunning;
        }

        #region Вызывается из дочернего оброботчика AfterBreakCalculation в FormParamStudio
        /// <summary>
        /// With true, it saves a snapshot for a later restart, moves the point's temp directory
        /// aside and terminates the models. With false, it restores that snapshot. It returns false
        /// only for a stop with an empty protocol. An exception is logged and still returns true,
        /// and the braker is unlocked in every case.
        /// </summary>
        public bool TermOrRestartModels(bool bIsTerm)
        {
            m_pmBraker.Lock();
            try
            {
            
            if (bIsTerm)
            {
                if (m_ProjInfo.ParamStudioProtocol.Count == 0)
                    return false;
                lock (m_ProjInfo.TmpProjInfo)
                {
                    // The project, its temp info and its protocol are all copied. Any model that
                    // was Started is reset to None, so a model that was running, for example with
                    // ID 3, is calculated again on restart, while Finished models keep their
                    // state.
                    _pointForRestart = m_ProjInfo.CreateCopy();
                    _pointForRestart.TmpProjInfo = m_ProjInfo.TmpProjInfo.CreateCopy();
                    _pointForRestart.ParamStudioProtocol = m_ProjInfo.ParamStudioProtocol.CreateCopy();
                    AddToLog("TermOrRestartModels. Store the models calc.states:", false);
                    foreach (nmModelInfo item in _pointForRestart.Models)
                    {
                        AddToLog(string.Format("\"{0}\" (ID:{1}) - {2}", item.Name, item.ID, item.CalculationState), false);
                        if (iosoModelCalculationState.Started == item.CalculationState)
                            item.CalculationState = iosoModelCalculationState.None;
                    }
                    
                    //Формируем копию, в папку точки прерывания
                    var current = GetCurrentPointFilesTmpDir();
                    // The point's temp directory is moved to the same path with "~" appended. A
                    // leftover "~" directory is deleted first, and errors from either step are
                    // ignored.
                    var toMove = current + @"~";
                    if (Directory.Exists(current))
                    {
                        if (Directory.Exists(toMove))
                        {
                            try
                            {
                                nmPath.DirectoryDelete(toMove, true);
                            }
                            catch (Exception ex) { }
                        }
                        try
                        {
                            nmShared.iosoExternalManagement.MoveDirectory(current, toMove, true);
                        }
                        catch (Exception ex) { }
                    }

                    // Both flags are set inside the lock, before the models are terminated, so
                    // arriving output files are ignored from this point on.
                    m_bTermAfterCalcEnd = m_bIsTerm = true;
                }
                TerminateAllModels(true, false, true, false);
            }
            else
            {
                // The restore branch needs _pointForRestart from an earlier call with true. The
                // current protocol is cleared and then replaced by the snapshot's temp info,
                // protocol and models.
                if (m_ProjInfo.ParamStudioProtocol.Count > 0)
                    m_ProjInfo.ParamStudioProtocol.Clear();
                lock (m_ProjInfo.TmpProjInfo)
                {
                    m_ProjInfo.TmpProjInfo = _pointForRestart.TmpProjInfo;
                    m_ProjInfo.ParamStudioProtocol = _pointForRestart.ParamStudioProtocol;
                    m_ProjInfo.Models = _pointForRestart.Models;
                    m_bTermAfterCalcEnd = m_bIsTerm = false;
                }
                var current = GetCurrentPointFilesTmpDir();
                var toMove = current + @"~";
                // Moves the "~" directory saved by the stop branch back to the point's temp path.
                // Move errors are ignored.
                if (Directory.Exists(toMove))
                {
                    try
                    {
                        nmShared.iosoExternalManagement.MoveDirectory(toMove, current, true);
                    }
                    catch (Exception ex) { }
                }

                // Cleared so the snapshot is used for one restart only.
                _pointForRestart = null;
            }
                    return true;
            }
            catch (Exception ex)
            {
                AddToLog("TermOrRestartModels", ex, true);
                return true;
            }
            finally
            {
            m_pmBraker.UnLock();
            }
        }

        public bool IsTerm { get { return m_bIsTerm; } }

        #endregion Вызывается из дочернего оброботчика AfterBreakCalculation в FormParamStudio

        #endregion Calc

        protected object _runLocker = new object();

        #region ParamSettings
        private Object _objPointSetupLock = new Object();
        #endregion ParamSettings

        #region ProjInfo interface

        protected object TerminateAllModelsLock = new Object();

        protected object oDoVerbBreakInternalLock = new object();

        public bool CheckCalcSessionMark = true;
        #endregion ProjInfo interface


        object objLock_DialogRunning = new Object();

        #region OnNtwrlErr
        /// <summary>
        /// The re-entry flag is cleared even when the inner handler throws, because the exception
        /// is caught first. A blocked call or an exception returns 0.
        /// </summary>
        private int m_nClnt_OnNtwrlErr(object sender, int iModelID, int iErrCode, string sErrStr)
        {
            if (m_bOnNtwrlErrRuning)
            {
                AddToLog("WARNING! OnNtwrlErr: обработка события заблокирована (m_bOnNtwrlErrRuning == true).", false);
                return 0;
            }
            m_bOnNtwrlErrRuning = true;
            int iRetVal = 0;
            try
            {
                iRetVal = OnNtwrlErrInternal(sender, iModelID, iErrCode, sErrStr);
            }
            catch (Exception ex)
            {
                AddToLog("Ошибка в OnNtwrlErr!", ex, true);
            }
            m_bOnNtwrlErrRuning = false;
            return iRetVal;
        }

        #endregion OnNtwrlErr

        #endregion Events
    }
}
