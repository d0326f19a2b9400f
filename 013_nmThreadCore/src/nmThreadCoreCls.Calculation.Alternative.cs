using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmWinControls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace nmThreadCore
{
    // ======================================================================================================
    public partial class nmThreadCoreCls
    {

#if false // repeat of nmThreadCoreCls.Calculation.cs, nmThreadCoreCls.Calculation.cs (there without the argument), nmThreadCoreCls.EventsAndCallbacks.cs
        //----------------------------------------------------------------------------------------
        protected virtual void RaiseOnNetworkErrorBreak(Int32 iModelID,
                                                        Int32 iErrCode,
                                                        string sErrStr)
        {
            AddToLog("ThreadCore: RaiseOnNetworkErrorBreak");

            try
            {
                // Exceptions from handlers are only logged, so raising never breaks the
                // calculation.
                if (OnNetworkErrorBreak != null)
                {
                    MTDelegate.Invoke(OnNetworkErrorBreak, new object[] { this, iModelID, iErrCode, sErrStr });
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseOnNetworkErrorBreak", e);  
            }
        }


        //----------------------------------------------------------------------------------------

        public event nmCoreEventHandler_BeforeParamCalculation BeforeParamCalculation;
        protected virtual void RaiseBeforeParamCalculation()
        {
            AddToLog("ThreadCore: RaiseBeforeParamCalculation");

            try
            {
                if (BeforeParamCalculation != null)
                {
                    MTDelegate.Invoke(BeforeParamCalculation, new object[] { this });
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseBeforeParamCalculation", e);  
            }
        }

        //----------------------------------------------------------------------------------------

        public event nmCoreEventHandler_OnParamProtocolUpdate OnParamProtocolUpdate;
        protected virtual void RaiseOnParamProtocolUpdate(nmCalcProtocolPoint objCalcProtocolPoint)
        {
            AddToLog("ThreadCore: RaiseOnParamProtocolUpdate");

            try
            {
                if (OnParamProtocolUpdate != null)
                {
                    // Unlike the other raisers here, this one uses BeginInvoke. The temp directory
                    // argument is taken at the moment of raising.
                    MTDelegate.BeginInvoke(OnParamProtocolUpdate, new object[] { this, objCalcProtocolPoint, GetCurrentPointSafeFilesTmpRootDir() });
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseOnParamProtocolUpdate", e);  
            }
        }

        //----------------------------------------------------------------------------------------

        public event nmCoreEventHandler_OnModelAllInParamsPresent OnModelAllInParamsPresent;
        protected virtual bool RaiseOnModelAllInParamsPresent(UInt32 uiModelID)
        {
            AddToLog("ThreadCore: RaiseOnModelAllInParamsPresent");

            try
            {
                if (OnModelAllInParamsPresent != null)
                {
                    // With no handler, the inputs count as present (true). A handler that throws
                    // gives false.
                    return (bool)MTDelegate.Invoke(OnModelAllInParamsPresent, new object[] { this, uiModelID });
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseOnModelAllInParamsPresent", e);  
                return false;
            }
        }

        //----------------------------------------------------------------------------------------

        public event nmCoreEventHandler_OnServerTimeout OnServerTimeout;
        protected virtual bool RaiseOnServerTimeout(nmServerTimeoutWaiting stwController)
        {
            AddToLog("ThreadCore: RaiseOnServerTimeout");

            try
            {
                if (OnServerTimeout != null)
                {
                    // With no handler the result is true. A handler that throws gives false.
                    return (bool)MTDelegate.Invoke(OnServerTimeout, new object[] { this, stwController });

                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseOnServerTimeout", e);  
                return false;
            }   
        }

        //----------------------------------------------------------------------------------------

        public event CanDoActionHandler CanDoAction;
        protected virtual bool RaiseCanDoAction(long nAction, object data)
        {
            try
            {
                // Called directly on the current thread, not through MTDelegate. With no handler
                // every action is allowed, and a handler that throws denies it.
                if (CanDoAction != null)
                    return CanDoAction(this, nAction, data);
                else
                    return true;
            }
            catch (Exception e)
            {
                AddToLog("RaiseCanDoAction", e);
                return false;
            }
        }
        protected virtual bool RaiseCanDoAction(long nAction)
        {
            return RaiseCanDoAction(nAction, null);
        }


        //----------------------------------------------------------------------------------------

        public event nmThreadCoreEventHandler_OnShowMessageBox OnShowMessageBox;
        protected virtual DialogResult RaiseOnShowMessageBox(string message,
                                                            string caption,
                                                            MessageBoxButtons button,
                                                            MessageBoxIcon icon)
        {
            AddToLog("ThreadCore: RaiseOnShowMessageBox");

            try
            {
                if (OnShowMessageBox != null)
                {
                    return (DialogResult)MTDelegate.Invoke(OnShowMessageBox, new object[] { this, message, caption, button, icon });
                }
                else
                {
                    // None means no handler is attached. Abort means the handler threw.
                    return DialogResult.None;
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseOnShowMessageBox", e);
                return DialogResult.Abort;
            }
        }

        //----------------------------------------------------------------------------------------

        public event nmThreadCoreEventHandler_OnDialogConfirmAbnormalPoint OnDialogConfirmAbnormalPoint;
        protected virtual ConfirmAbnormalPointRetVals RaiseOnDialogConfirmAbnormalPoint(Int32 errorCode,
                                                                 string caption,
                                                                 string message,
                                                                 string modelName,
                                                                 string fileName,
                                                                 string paramName,
                                                                 string refPoint,
                                                                 string taskInfo,
                                                                 Dictionary<string, string> logs,
                                                                 string ip,
                                                                 Int32 elapsedSeconds)
        {
            AddToLog("ThreadCore: RaiseOnDialogConfirmAbnormalPoint");

            try
            {
                if (OnDialogConfirmAbnormalPoint != null)
                {
                    return (ConfirmAbnormalPointRetVals)MTDelegate.Invoke(OnDialogConfirmAbnormalPoint, new object[] { this, errorCode, caption, message, modelName, fileName, paramName, refPoint, taskInfo, logs, ip, elapsedSeconds });
                }
                else
                {
                    // Yes is returned both when no handler is attached and when the handler
                    // throws, so the point is treated as confirmed.
                    return ConfirmAbnormalPointRetVals.Yes;
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseOnDialogConfirmAbnormalPoint", e);
                return ConfirmAbnormalPointRetVals.Yes;
            }
        }

        //----------------------------------------------------------------------------------------

        public event nmThreadCoreEventHandler_BreakCalculation BreakCalculation;
        protected virtual void RaiseBreakCalculation()
        {
            AddToLog("ThreadCore: RaiseBreakCalculation");

            try
            {
                if (BreakCalculation != null)
                {
                    MTDelegate.Invoke(BreakCalculation, new object[] { this });
                }
            }
            catch (Exception e)
            {
                AddToLog("RaiseBreakCalculation", e);  
            }
        }


        //----------------------------------------------------------------------------------------
        protected bool ParamValueTruncated(nmModelInfo nmmi, Int32 iLen, nmFileParamInfo nmfpiParam,
                                            nmDataFileInfo nmdfiFile)
        {
            // The dialog is shown only while the iteration is still open. After that the method
            // returns true without asking. Every answer to the dialog gives false.
            if (isCalcIterEnd) //если цикл к тому моменту уже закончен, то ничего выводить не надо
            {
                return true;
            }

            string sFormatDescr, sValue, sParamFormat, sParamType;
            nmFileParamInfo nmfpi = nmfpiParam;
            nmParamValue nmpv = null;
            lock (m_ProjInfo.TmpProjInfo)
            {
                nmpv = m_ProjInfo.TmpProjInfo.InParams.Item(nmfpi.ID);
            }

            sFormatDescr = nmfpi.Format.FormatType == nmFileParamFormatType.Integer ? nmMUISupport.csParamFormatForErrMsg_Integer :
                           (nmFileParamFormatType.Float == nmfpi.Format.FormatType ? nmMUISupport.csParamFormatForErrMsg_Float :
                              nmFileParamFormatType.Exponential == nmfpi.Format.FormatType ? nmMUISupport.csParamFormatForErrMsg_Exponential :
                                nmMUISupport.csParamFormatForErrMsg_String);

            sParamFormat = null;
            if (nmfpi.Format.FormatType == nmFileParamFormatType.Float)
            {
                sParamFormat = "F" + nmfpi.Format.Precision.ToString();
            }
            else if (nmfpi.Format.FormatType == nmFileParamFormatType.Exponential)
            {
                sParamFormat = "E" + nmfpi.Format.Precision.ToString();
            }
            else
            {
                // Integer and string formats use "D" with the field length. For example, Length 5
                // turns 42 into "00042". Float and exponential formats use the precision, so "F3"
                // turns 1.2345 into "1.235".
                sParamFormat = "D" + nmfpi.Format.Length.ToString();
            }

            sValue = null;
            if (nmfpi.Format.FormatType == nmFileParamFormatType.Integer)
            {
                // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
                sValue = ((int)Math.Round(nmpv.Val.dbl)).ToString(sParamFormat);
            }
            else if (nmFileParamFormatType.Exponential == nmfpi.Format.FormatType || nmFileParamFormatType.Float == nmfpi.Format.FormatType)
            {
                sValue = nmpv.Val.dbl.ToString(sParamFormat);
            }
            else
            {
                sValue = nmVariantHelper.CorrectStringValue(nmpv.Val.s);
            }

            sParamType = nmfpi.Type == nmFileParamType.Input ? nmMUISupport.csParamTypeForErrMsg_Input :
                         nmfpi.Type == nmFileParamType.Output ? nmMUISupport.csParamTypeForErrMsg_Output : nmMUISupport.csParamTypeForErrMsg_Transfer;

            // Формирование текста сообщения об ошибке
            string sErrMsg = ""; ;
            switch (nmfpi.Format.FormatType)
            {
                case nmFileParamFormatType.Integer:
                    sErrMsg = nmMUISupport.csParamValueTruncErr_Integer;
                    break;
                case nmFileParamFormatType.Float:
                    sErrMsg = nmMUISupport.csParamValueTruncErr_Float;
                    break;
                case nmFileParamFormatType.Exponential:
                    sErrMsg = nmMUISupport.csParamValueTruncErr_Exponential;
                    break;
                case nmFileParamFormatType.String:
                    break;
            }
            // The resource messages depend on this argument order. Model name and path are {0} and
            // {1}, file name and path {2} and {3}, then parameter name {4}, kind {5}, value {6},
            // format {7}, length {8}, precision {9} and actual length {10}.
            sErrMsg = String.Format(sErrMsg,
                            nmmi.Name,
                            nmmi.LocalPath,
                            nmdfiFile.Name,
                            nmdfiFile.LocalPath,
                            nmfpi.Name,
                            sParamType,
                            sValue,
                            sFormatDescr,
                            nmfpi.Format.Length,
                            nmfpi.Format.Precision,
                            iLen);

            // Обработка сообщения об ошибке
            ConfirmAbnormalPointRetVals conf = DialogConfirmAbnormalPoint(-6, nmMUISupport.csParamValueTruncErrCaption,
                sErrMsg, nmmi.Name, nmdfiFile.Name, nmfpi.Name, null,
                null);
            switch (conf)
            {
                // Yes closes the iteration and marks the point not correct, and the study goes on.
                case ConfirmAbnormalPointRetVals.Yes:
                    {
                        AddToLog("ParamValueTruncated: ConfirmAbnormalPointRetVals.Yes");
                        isCalcIterEnd = true;
                        m_bExceptNotCorrect = true;
                        return false;
                    }
                // No and Retry both abort the calculation immediately.
                case ConfirmAbnormalPointRetVals.No:
                    {
                        AddToLog("ParamValueTruncated: ConfirmAbnormalPointRetVals.No");
                        isCalcIterEnd = true;
                        m_pmBraker.AbortImmediately();
                        return false;
                    }
                case ConfirmAbnormalPointRetVals.Retry:
                default:
                    {
                        //Не должно быть возможности повтора у ошибки с усечением параметра, наверное.
                        AddToLogAssert("ParamValueTruncated: ConfirmAbnormalPointRetVals.Retry. Не должно быть возможности повтора у ошибки с усечением параметра, наверное.");
                        m_pmBraker.AbortImmediately();
                        return false;
                    }
            }
        }


        //----------------------------------------------------------------------------------------

        public bool LogIsLocked
        {
            get { return m_Log.Locked; }
            // The lock state is passed on to the client, if there is one, so both logs stay in
            // step.
            set 
            { 
                m_Log.Locked = value;
                if (m_nClnt != null)
                {
                    m_nClnt.LogIsLocked = value;
                }
            }
        }

        private void ClearLog()
        {
            m_Log.Clear(new string[] { ModelConnectionLogFileName });
        }

        private void AddToLog(string sStr, bool writeToDebugWindow = false)
        {
            m_Log.Add(sStr, (string)null);
        }

        private void AddToLogAssertIf(string sStr, bool assert)
        {
            m_Log.Add(sStr, assert);
        }

        private void AddToLogAssert(string sStr)
        {
            AddToLogAssertIf(sStr, true);
        }

        private void AddToLog(string sStr, Exception e, bool assert = true)
        {
            m_Log.Add(sStr, e, assert);
        }
        //------------------------------------------------------------------------------------

        //------------------------------------------------------------------------------------
        protected void Init()
        {
            ClearLog();
        }
        /// <summary>
        /// Setting true keeps an existing incident. Only when there is none is an empty one
        /// created, and that case is logged as an assert. Setting false drops the incident.
        /// </summary>
        private bool isAbnormal { get { return _abnormal != null; } 
            set 
            {
                if (value && _abnormal == null)
                {
                    AddToLogAssert("Set isPrtclPntAbnormal: init empty nmCrashIncident.");
                    _abnormal = new nmCrashIncident();
                }
                else if (!value)
                {
                    _abnormal = null;
                }
            } 
        }
        public nmProjInfoCls ProjInfo
        {
            get { return m_ProjInfo; }
            set
            {
                // Assigning the same instance again resets nothing. A new project resets all run
                // state and keeps a copy of the project as it was when assigned.
                if (m_ProjInfo != value)
                {
                    m_CalcType = nmCalcType.None;
                    m_pmBraker.Init();
                    m_iOutFilesCnt = 0;
                    m_bIsTerm = false;
                    isCalcIterEnd = false;
                    m_bTermAfterCalcEnd = false;
                    isAbnormal = false;
                    m_CurRvgrType = nmThreadCoreCls.RvgrType.rtNone;
                    m_ProjInfo = value;
                    _projInfoBase = m_ProjInfo != null ? m_ProjInfo.CreateCopy() : null;
                    _bStopCalcFlag = false;
                    _cacheLoaded = false;
                    _modelSafedFiles.Clear();

                }
            }
        }

        //==============================================
        public bool IsSelective
        {
            get
            {
                return Tag is string && (string)Tag == csSelective;
            }
        }

        //------------------------------------------------------------------------------------
        public int IterationIndex { get { return _iterationIndex; } }

        public int CallIndex { get { return _callIndex; } }
        protected nmCalcType CalcType                // На данный момент запщущены какие-то расчеты???
        {
            get { return m_CalcType; }
        }
        public bool IsRunning
        {
            get { return m_CalcType != nmCalcType.None; }
        }
        protected bool ProjExists
        {
            get { return m_ProjInfo != null; }
        }
        protected Control WindowOwner
        {
            get { return m_WindowOwner; }
            set { m_WindowOwner = value; }
        }
        protected void ProjTmpInfoClear()
        {
            m_ProjInfo.ProjTmpInfoClear();
            _ps_shared_values.Clear();
        }

        //------------------------------------------------------------------------------------
        protected void StartCalcThreadFunc()
        {
            // Recorded so StopCalc can tell whether it is running on this thread and can wait for
            // it to end.
            _ClientThread = Thread.CurrentThread;
            _ClientThreadId = Thread.CurrentThread.ManagedThreadId;
            StartCalcInternal();
            // Ends the Windows Forms message loop of this thread once the calculation loop has
            // returned.
            Application.ExitThread();
        }

        /// <summary>
        /// Hands one point to this core. The protocol holds only this point afterwards, any
        /// previous one being cleared. The point gets a new 32-character hex name with no hyphens,
        /// and the shared values are taken afresh from the project.
        /// </summary>
        public void SetPoint(CalcPointData nmppToCalc, int iterationIndex, int callIndex, bool isLastPointOnIteration)
        {
            lock (_objPointSetupLock)
            {
                _specialModelIsLastPointOnIteration = isLastPointOnIteration;
                nmppToCalc.p.IsPointInWork = true;
                // Stays false until FillProtocol has written this point.
                _bIsReadyForCalcFlag = false;
                _callIndex = callIndex;
                _iterationIndex = iterationIndex;
                InData = nmppToCalc.input;

                if (m_ProjInfo.ParamStudioProtocol.Count > 0)
                {
                    m_ProjInfo.ParamStudioProtocol.Clear();
                    _ps_shared_values.Clear();
                }

                _ps_shared_values = m_ProjInfo._ps_shared_values.Clone();
                nmppToCalc.p.UniqName = Guid.NewGuid().ToString("N");
                m_ProjInfo.ParamStudioProtocol.Add(nmppToCalc.p);
            }
        }

        /// <summary>
        /// Static, so it can run without a core. A null list does nothing. A failure on one
        /// directory is ignored, so the others are still removed.
        /// </summary>
        public static void ClearCurrentPointFilesTmpDirs(List<string> currentPointFilesTmpDirs, string projFilePath)
        {
            if (null == currentPointFilesTmpDirs)
            {
                return;
            }

            string dirToDel = null;
            foreach (string d in currentPointFilesTmpDirs)
            {
                if (!string.IsNullOrEmpty(d))
                {
                    try
                    {
                        if (Directory.Exists(d))
                        {
                            nmPath.DirectoryDelete(d, true);
                        }

                        // Only the parent of the first non-empty entry is considered, even if that
                        // directory no longer exists. All entries are taken to share that parent.
                        if (null == dirToDel)
                        {
                            dirToDel = Path.GetDirectoryName(d);
                        }
                    }
                    catch (Exception) { }
                }
            }
            // The calc temp root is tried only if the parent could be removed, and each is removed
            // only when empty.
            if (!string.IsNullOrEmpty(dirToDel) && DeleteDirIfEmpty(dirToDel))
            {
                DeleteDirIfEmpty(GetCalcTmpRootDir(projFilePath));
            }

        }

        /// <summary>
        /// Does nothing when no point is held. Unless forced, NoClearCurrentPointFilesTmpDir keeps
        /// the point's temp directory and only adds its path to CurrentPointFilesTmpDirs.
        /// </summary>
        private void ParamPointClear(bool forceClearCurrentPointFilesTmpDir = false)
        {
            lock (_objPointSetupLock)
            {
                if (m_ProjInfo.ParamStudioProtocol.Count == 0)
                    return;
                if (NoClearCurrentPointFilesTmpDir && !forceClearCurrentPointFilesTmpDir)
                {
                    AddToLog("ParamPointClear. NoClearCurrentPointFilesTmpDir && !forceClearCurrentPointFilesTmpDir");
                    CurrentPointFilesTmpDirs.Add(GetCurrentPointFilesTmpDir());
                }
                else
                {
                    AddToLog("ParamPointClear. ClearCurrentPointFilesTmpDir");
                    ClearCurrentPointFilesTmpDir();
                }

                m_ProjInfo.ParamStudioProtocol.Clear();
            }
        }

        //============================================================
        public bool StopCalcFlag
        {
            get { return _bStopCalcFlag; }
        }
        /// <summary>
        /// Asks the loop to stop at its next pass. It does not interrupt a point that is running.
        /// </summary>
        public void StopCalc(bool wait)
        {
            // A terminated core is unlocked first. Otherwise a braker left locked could keep the
            // loop from reaching the stop check.
            if (m_bIsTerm)
            {
                m_pmBraker.UnLock();
                m_bIsTerm = false;
            }

            _bStopCalcFlag = true;

            int curThreadId = Thread.CurrentThread.ManagedThreadId;
            
            // Waits only when called from a thread other than the calculation thread. Waiting on
            // itself would never end. With no thread started yet, it returns at once.
            if (wait && _ClientThread != null && curThreadId != _ClientThreadId)
            {
                // Polls every 50 ms with no time limit until the calculation thread has stopped.
                while (_ClientThread.ThreadState != System.Threading.ThreadState.Stopped)
                {
                    nmThreadHlpr.WaitMSec(50, true);
                }
            }

            return;
        }

        //===============================================================
        public bool IsReadyForCalc
        {
            get { return IsRunning && _bIsReadyForCalcFlag; }
        }

        /*
         * Имя расчетного ядра (потока),
         * то есть некоторое условное имя потока расчетного ядра
         * для отображения в временах появления и исчезновения сообщений
         * в списке сообщений
         * Это имя также должно быть выводим в том месте, в котором
         * происходит формирование имен временных (расчетных) каталогов
         * и в получаемых именах должно быть обеспечено отсутствие совпадений
         */
        public string CoreName
        {
            get { return _sCoreName; }
            set { _sCoreName = value; }
        }

        public nmCPUDef CpuDef
        {
            get { return _cpuDef; }
            set { _cpuDef = value; }
        }

        /// <summary>
        /// The temporary project data is cleared first, so cached values are not mixed with the
        /// ones from the previous point. _cacheLoaded records the result, and the next loop pass
        /// reads it to skip the parametric fill.
        /// </summary>
        private bool LoadCache()
        {
            AddToLogAssertIf("LoadCache. Нет проекта или не указан путь к проектному файлу - как определить путь к кэшу?", m_ProjInfo == null || string.IsNullOrWhiteSpace(m_ProjInfo.ProjFilePath));

            ProjTmpInfoClear();

            string cacheDir = lornetroCache.FindCoreCache(m_ProjInfo.ProjFilePath, CoreNumber);

            if (cacheDir != null)
            {
                bool ret = lornetroCache.LoadCurrentCall(m_ProjInfo, cacheDir, m_Log);
                m_ProjInfo.ProjTransferParamsFill(0, -1);
                return _cacheLoaded = ret;
            }
            else
            {
                return _cacheLoaded = false;
            }
        }

        private void ClearCache()
        {
            string cacheDir = lornetroCache.FindCoreCache(m_ProjInfo.ProjFilePath, CoreNumber);
            if (cacheDir != null)
            {
                nmPath.DirectoryDelete(cacheDir, true);
            }
        }

        private void InitClientCache()
        {
            string cacheDir = lornetroCache.FindCoreCache(m_ProjInfo.ProjFilePath, CoreNumber);
            if (cacheDir == null)
            {
                // With no existing cache, a new path is built from the call index and core number.
                cacheDir = lornetroCache.getCacheCorePath(m_ProjInfo.ProjFilePath, _callIndex, CoreNumber);
            }
            m_nClnt.Init(cacheDir);
        }

        /// <summary>
        /// Returns null when the cache restores no inputs or no protocol point can be formed from
        /// them. In both cases _cacheLoaded is already set by LoadCache.
        /// </summary>
        public CalcPointData LoadCachedPoint()
        {
            LoadCache();
            lock (m_ProjInfo.TmpProjInfo)
            {
                if (m_ProjInfo.TmpProjInfo.InParams == null || m_ProjInfo.TmpProjInfo.InParams.Count == 0)
                {
                    return null;
                }
                bool protocolPointExists, protocolPointExistsUnsafe;
                nmProtocolPoint p = m_ProjInfo.ProtocolFillFromTmpProjInfo(out protocolPointExists, out protocolPointExistsUnsafe);
                if (!protocolPointExists)
                {
                    return null;
                }
                return new CalcPointData(InData, p);
            }
        }

        private void StopModelTimeTicksTracker(nmModelInfo m)
        {
            if (m == null) return;
            // The tracker holds a start value, and after the call it holds start minus now. For
            // example, 1000 - 1500 gives -500. Once the value is not positive, later calls leave
            // it unchanged.
            if (m.TimeTicksTracker > 0)
            {
                m.TimeTicksTracker = m.TimeTicksTracker - new DateTime().NowUTC().Ticks;
            }
        }

        private void StopModelTimeTicksTracker(string modelName)
        {
            StopModelTimeTicksTracker(m_ProjInfo.Models[modelName]);
        }

        /// <summary>
        /// The per-core calculation loop. Each pass either waits for a point to be set or runs one
        /// point fully. That means running the models, tidying model states and connections, then
        /// writing the protocol or discarding the point. It returns only on stop, break or abort.
        /// </summary>
        protected void StartCalcInternal()
        {
            bool earlyPointAssigment = false; // находится вне try-catch
            try
            {
                ProjTmpInfoClear();
                _modelSafedFiles.Clear();
                AddToLog("ModelFlagsClear, " + CoreName);
                m_ProjInfo.ModelFlagsClear();
                _ps_shared_values = m_ProjInfo._ps_shared_values.Clone();
                COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();
                while (true)
                {
                    // The stop request is checked only here, at the top of each pass. A point
                    // already started is always carried through to the end of its pass first.
                    if (_bStopCalcFlag)
                    {
                        AddToLog("StartParamCalc: микроядро закончило расчет");
                        DoVerbBreakInternal(true);
                        // Reset after the break so that a later run of this core does not stop at
                        // once.
                        _bStopCalcFlag = false;
                        return;
                    }
                    //проверка, является ли данный уровень вычислений последним.
                    try
                    {
                        // Same lock as SetPoint and ParamPointClear, so a point cannot be replaced
                        // while its inputs are being filled.
                        lock (_objPointSetupLock)
                        {
                            // After LoadCache, the inputs are already in TmpProjInfo. The
                            // parametric fill is skipped for one pass only, and the flag is
                            // consumed.
                            if (_cacheLoaded)
                            {
                                earlyPointAssigment = true;
                                _cacheLoaded = false;
                            }
                            else
                            {
                                // Set before the fill call. If the fill throws, the flag stays
                                // true and the point is still run after the error has been
                                // reported below.
                                earlyPointAssigment = true;
                                //try to fill transfer params. return false if finished
                                if (m_ProjInfo.ProjInParamsFillByParametricStudio(0, _callIndex) == false)
                                {
                                    earlyPointAssigment = false;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        nmException nme = new nmException(ex);
                        string sErr = null;
                        if (nme.CaptionText == "")
                        {
                            nme.CaptionText = nmMUISupport.nmMainCtlGenErrCaption;
                        }
                        if (nme.Code == -1)
                        {
                            sErr = ex.Message + "\r\n" + nmMUISupport.nmMainCtlErr6;
                            ConfirmAbnormalPointRetVals conf = DialogConfirmAbnormalPoint(nme.Code, nme.CaptionText, sErr,
                                nme.ModelName, nme.FileName, nme.ParamName, nme.RefPoint, null);
                            if (conf == ConfirmAbnormalPointRetVals.Yes)
                            {
                                AddToLog("StartParamCalc: NM_ERR_CANNOT_CONVERT_DATA. ConfirmAbnormalPointRetVals.Yes");
                            }
                            else
                            {
                                AddToLog("WARNING! StartParamCalc: NM_ERR_CANNOT_CONVERT_DATA, ret != ConfirmAbnormalPointRetVals.Yes. Непонятно, что здесь должно быть, раньше обрабатывалось только true (до перехода на ConfirmAbnormalPointRetVals)");
                            }
                        }
                        else
                        {
                            sErr = nmMUISupport.nmMainCtlRunModelErr + ex.Message.ToString() + " stack: " + ex.StackTrace;
                            ShowMessageBoxErr(sErr, nmMUISupport.nmMainCtlRunModelErrCaption);
                        }
                        AddToLog(sErr, ex);
                    }
                    // A false fill means no point has been handed over yet, so the loop polls
                    // every 50 ms.
                    if (earlyPointAssigment == false)
                    {
                        nmThreadHlpr.WaitMSec(50, true);
                    }
                    else
                    {
                        //превьюр запускает расчет для всех моделей верхнего уровня и ждет результата
                        AddToLog("");
                        AddToLog("*********************************************************************");
                        AddToLog(String.Format("New iteration. IterationIndex = {0}, CallIndex = {1}", _iterationIndex, _callIndex));

                        // A true result from RaiseBeforeRunModels means the run must not go on, so
                        // the core breaks off.
                        if (RaiseBeforeRunModels(_callIndex))
                        {
                            AddToLog("StartParamCalc: RaiseBeforeRunModels == false");
                            DoVerbBreakInternal(true);
                            return;
                        }

                        AddToLog("Before StartCalcPointLimitTimer");
                        // These per-point flags are reset before the timer starts, so nothing from
                        // the previous point decides how this one ends.
                        isCalcIterEnd = false;
                        m_bTermAfterCalcEnd = false; 
                        _modelSafedFiles.Clear(); 
						                        
                        // A fresh record for this point. FillProtocol moves it into the protocol
                        // and puts a new one in its place.
                        _info = new nmProtocolPoint.AditionalInfo();
                        StartCalcPointLimitTimer();
                        // A false result from an abnormal point does not stop the core. The point
                        // goes on so it can be recorded with its crash incident.
                        if (RunNextModels() == false && !isAbnormal)
                        {
                            AddToLog("StartParamCalc: RunNextModels == false");
                            DoVerbBreakInternal(true);
                            return;
                        }
                        StopCalcPointLimitTimer();
                        WaitCalc(50);
                        RaiseAfterRunModels();
                        
                                                                        
                        if (m_bTermAfterCalcEnd) //Распихал, под одно условие
                        {
                            TerminateAllModels(false, true, true, false);
                        }

                        AddToLog("StartCalcInternal. Clear model run status and call OnCalcModel event " + (isAbnormal ? " and unlock connections (abnormal)." : "(normal)."));
                        // Every model still marked Started is forced to Finished and OnCalcModel
                        // is raised. Listeners therefore see an end for each model that was
                        // started, even if the point broke off.
                        foreach (nmModelInfo m in m_ProjInfo.Models)
                        {
                            if (lornetroModelCalculationState.Started == m.CalculationState)
                            {
                                lock (_info)
                                {
                                    if (_info.Models.ContainsKey(m.ID))
                                    {
                                        _info.Models[m.ID].Finish = new DateTime().NowUTC();
                                    }
                                    else
                                    {
                                        AddToLog(String.Format("WARNING! StartCalcInternal. Ядро: '{0}'. Mодель: '{1}', id: {2} не найдена в списке _info.Models.", CoreName, m.Name, m.ID));
                                    }
                                }
                                AddToLog(String.Format("WARNING! StartCalcInternal. Ядро: '{0}'. Mодель: '{1}', id: {2} в состоянии Started. Принудительно переключить в Finished и вызвать событие OnCalcModel.", CoreName, m.Name, m.ID));
                                m.CalculationState = lornetroModelCalculationState.Finished;
                                RaiseOnCalcModel((int)m.ID);
                            }
                            // On an abnormal point, the connections of all models are unlocked,
                            // not only those that were still running.
                            if (isAbnormal)
                            {
                                ModelConnectionUnlock(m_ProjInfo.Models[m.ID]);
                            }
                        }

                        // The protocol is written only if the core is not stopping or aborting. A
                        // pending termination blocks it too, unless the point is abnormal.
                        if (!_bStopCalcFlag && !m_pmBraker.IsAbortImmediately)
                        {
                            if (!m_bTermAfterCalcEnd || isAbnormal) //Не протоколируем, если ПШ пришла
                            {
                                if (m_ProjInfo.ParamStudioProtocol.Count > 0)
                                {
                                    AddToLogAssertIf("StartCalcInternal: !protocolPointExists", !earlyPointAssigment);
                                    try
                                    {
                                        FillProtocol(0);
                                    }
                                    catch (Exception ex)
                                    {
                                        AddToLog("StartCalcInternal.FillProtocol", ex);
                                        ShowMessageBoxErr(ex.Message);
                                        DoVerbBreakInternal(true);
                                        return;
                                    }
                                    earlyPointAssigment = false;
                                }
                            }
                        }
                        // A point ended by termination and not written is dropped here, together
                        // with the model flags, so it is not carried into the next pass.
                        if (m_bTermAfterCalcEnd)
                        {
                            ParamPointClear();
                            m_ProjInfo.ModelFlagsClear();
                        }
                        m_bTermAfterCalcEnd = false;
                        isAbnormal = false;

                        // Checked after the protocol step. A point finished before an immediate
                        // abort is therefore still recorded.
                        if (m_pmBraker.IsAbortImmediately)
                        {
                            DoVerbBreakInternal(true);
                            AddToLog("Iteration finished (m_pmBraker.IsAbortImmediately)");
                            AddToLog("*********************************************************************");
                            AddToLog("");
                            return;
                        }
                        else
                        {
                            AddToLog("nmThreadCoreCls. Iteration finished");
                            AddToLog("*********************************************************************");
                            AddToLog("");
                        }

                    }
                }
            }
            catch (Exception e)
            {
                AddToLog("StartCalcInternal", e);
            }
            finally
            {
                //
                //  Восстановление счетчиков
                //  после расчета точки
                //  См. описание в ModelConnectionLock
                //
                try
                {
                    // Restores server processes that this point borrowed, whether the loop above
                    // returned, broke or threw. ModelsConnectionLockCounters holds, per model and
                    // per connection key, how many processes are still to be given back.
                    if (ModelsConnectionLockCounters.Count > 0)
                        nmProjInfoCls.AddToLog("[ModelProcessesUnlocks]. Patch by lock counter. Need unlock:  " + ModelsConnectionLockCounters.Count.ToString());

                    foreach (var item in ModelsConnectionLockCounters)
                    {
                        nmModelInfo mi = m_ProjInfo.Models[(uint)item.Key];
                        lornetroModelProcesses mpi = m_ProjInfo.ModelsProcesses.List[item.Key];
                        lornetroModelProcesses mpc = ModelsProcessesCurrent.List[item.Key];

                        foreach (var pv in item.Value)
                        {
                            string msg;
                            string c = pv.Key;
                            var cc = mpc.Connections[c];
                            // max is the process limit for this model on this connection, taken
                            // from the project's settings. cur is how many are free right now in
                            // this core's view.
                            int max = mpi.ProcessesCount(m_ProjInfo.ModelsProcesses.MaxProcesses);
                            int cur = mpc.Connections[c].Processes;
                            int val = pv.Value;

                            if (val != 0)
                            {
                                // The give-back is capped so the free count never rises above the
                                // limit. For example, with max 4, cur 3 and val 2, val is cut to 1
                                // and the connection ends at 4, not 5.
                                if (max < cur + val)
                                {
                                    msg = "StartCalcInternal. max: " + max.ToString() + "; now: " + cur.ToString() + "; val = " + val.ToString() + "; " +
                                        String.Format("{0}. Ret connection: {1}. Model({2}): {3}.",
                                        CoreName, cc.Connection.Name, mi.ID, mi.Name);

                                    nmProjInfoCls.AddToLogAssertIf("[ModelProcessesUnlocks] " + msg, true);
                                    val = max - cur;
                                }
                                mpc.Connections[c].Processes = mpc.Connections[c].Processes + val;
                                // The model's connection choice is dropped once its processes are
                                // returned, so the next point picks a connection again.
                                mi.connectionSettingsUID = null;

                                msg = String.Format("StartCalcInternal. {0}. Ret connection: {3}. Free processes: {4}. val: {5}. Model({1}): {2}.",
                                        CoreName, mi.ID, mi.Name, cc.Connection.Name, cc.Processes, val);
                                nmProjInfoCls.AddToLog("[ModelProcessesUnlocks] " + msg, true);
                                nmProjInfoCls.AddToLog("Unlocks. " + msg, false, ModelConnectionLogFileName);
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    nmProjInfoCls.AddToLog("[ModelProcessesUnlocks]. StartCalcInternal", e);
                }
                finally
                {
                    //clear after error
                    if (ModelsConnectionLockCounters.Count > 0)
                        nmProjInfoCls.AddToLog("[ModelProcessesUnlocks]. Clear lock counter:  " + ModelsConnectionLockCounters.Count.ToString());
                    // Runs even when the restore above threw. Without it, the same counts would be
                    // given back a second time after the next point.
                    ModelsConnectionLockCounters.Clear();
                }

            }
        }


        /// <summary>
        /// Writes the current point into the protocol, keeps its inputs for reuse and raises
        /// OnParamProtocolUpdate. It then clears the point, model flags and this core's cache, and
        /// marks the core ready. A null result throws, and StartCalcInternal turns that into a
        /// message and a break.
        /// </summary>
        protected bool FillProtocol(int iProtocolPointIndex)
        {
            AddToLog(String.Format("ProtocolFillByParametricStudio: iProtocolPointIndex = {0}", iProtocolPointIndex));
            lornetroMatchingResultCalcPoint mr = new lornetroMatchingResultCalcPoint();
            mr.CoreNumber = CoreNumber;

            // Пытаемся заполнить протокол
            mr.cpp = m_ProjInfo.ProtocolFillByParametricStudio(iProtocolPointIndex, (isAbnormal ? 0 : -1));
            if (mr.cpp != null)
            {
                mr.cpp.CallIndex = CallIndex;
                if (m_ProjInfo._bUseAlreadyCountedPoints) //Если задействована возможность использования посчитанных точек, то сохраняем точки, которые будут использованы.
                {
                    foreach (nmModelInfo m in m_ProjInfo.Models)
                    {
                        // Results are kept for reuse only for models that are neither loops nor
                        // approximations. A model with no inputs, or with array transfer sources,
                        // is skipped.
                        if (!m.isLoop && !m.ApproximationModel.Use)
                        {

                            string inUniqInputsValues = m_ProjInfo.GetModelInputsDataKey(mr.cpp, m);

                            var noInputKey = nmModelSafeFileInfo.GetUniqNameNoInputArr();

                            if (noInputKey == inUniqInputsValues)
                            {
                                AddToLogAssertIf("ParamProtocolUpdate. Модель \"" + m.Name + "\" не имеет входных параметров или файлов. Непонятно, как обрабатывать.", true);
                            }
                            else if (m.HasArrayTransferSources(m_ProjInfo))
                            {
                                AddToLog(String.Format("ParamProtocolUpdate. Модель '{0}' (id:{1}) содержит массив, нельзя повторно использовать результаты, игнорируется, будет пересчет.", m.Name, m.ID));
                            }
                            else
                            {
                                // GetOrAdd keeps the first result stored for a given input key. A
                                // later point with the same inputs never replaces it, and
                                // concurrent callers end up with the same entry.
                                ModelInputProtocolMap.GetOrAdd(m.ID, modelId => new ConcurrentDictionary<string, lornetroMatchingResultCalcPoint>())
                                                     .GetOrAdd(inUniqInputsValues, mr);
                            }
                        }
                    }
                }

                // The crash incident and the extra info are attached before isAbnormal is cleared.
                // Clearing isAbnormal drops _abnormal, so this order matters.
                mr.cpp.Protocol.Crash = _abnormal;
                lock (_info) { mr.cpp.Protocol.Info = _info; }
                // Replaced after the copy so the next point does not write into the record now
                // held by the protocol.
                _info = new nmProtocolPoint.AditionalInfo();

                isAbnormal = false;

                RaiseOnParamProtocolUpdate(mr.cpp);
            }
            else
            {
                SharedLog.AddToLogAssert("FillProtocol: m_ProjInfo.ProtocolFillByParametricStudio == null");
                throw new Exception("FillProtocol: error in filling out the protocol!\r\nPlease report this bug to the developer.");
            }
            ParamPointClear();
            m_ProjInfo.ModelFlagsClear();
            ClearCache();
            // IsReadyForCalc turns true only here. SetPoint sets it back to false.
            _bIsReadyForCalcFlag = true;
            return true;
        }


        protected bool CheckLicenseLimit(bool bTask)
        {
            return true;
        }
#endif

    }

}   //nmThreadCore
