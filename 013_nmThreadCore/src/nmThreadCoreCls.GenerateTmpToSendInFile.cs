using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using System.Dynamic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Text;
using nmShared;
using nmProjInfo;
using nmNetworkTools;
using nmSharedConst;
using nmMUI;
using CalraTo;
using norteNo;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
#if false // repeat of nmThreadCoreCls.Calculation.cs, nmThreadCoreCls.EngineEventsAndFiles.cs
        protected void TerminateAllModels(
            bool paramPointClear,
            bool bSendAbnormalEvent = true,
            bool wait=true,
            bool ignoreTerminateAllModelsRuningOnDestroyEngine=false)
        {
            AddToLog("TerminateAllModels begin", false);
            if (m_bTerminateAllModelsRuning)
            {
                AddToLog("WARNING! TerminateAllModels - попытка повторного вызова.", false);
                return;
            }

            // Without a client nothing happens at all. The parameter point is not cleared and
            // OnTerminateAllModels is not raised.
            if (m_nClnt == null)
            {
                AddToLog("WARNING! TerminateAllModels: m_nClnt does not exists.", false);
                return;
            }

            // The flag is raised before the lock is taken, so a second call made while the first
            // is still running returns at the check above instead of queuing for the lock and
            // tearing everything down twice.
            m_bTerminateAllModelsRuning = true;

            lock (TerminateAllModelsLock)
            {
                try
                {
                    // Exceptions here are logged and swallowed so the flag below is always reset.
                    // If it stayed set, every later call would return early.
                    DestroyEngines(bSendAbnormalEvent, wait, ignoreTerminateAllModelsRuningOnDestroyEngine);
                }
                catch (Exception ex)
                {
                    AddToLog("TerminateAllModels", ex, true);
                }
                // This is set even when DestroyEngines threw, so output arriving late for this
                // iteration is dropped in _engine_OnOutputDataAvailable.
                isCalcIterEnd = true;
                m_bTerminateAllModelsRuning = false;

                if (paramPointClear)
                {
                    AddToLog("TerminateAllModels->ParamPointClear", false);
                    ParamPointClear(false);
                }
            }
                
            // This is raised after the lock is released, so handlers run without
            // TerminateAllModelsLock held.
            RaiseOnTerminateAllModels();
            AddToLog("TerminateAllModels end", false);
        }

        protected bool DoVerbBreakInternal(bool bSilent, bool all)
        {
            if (!ProjExists)
            {
                return true;
            }

            if (!IsRunning)
            {
                return true;
            }

            // Returns true when there is nothing to stop, false when a before-break handler
            // cancels, and otherwise whether CalcType ended as None.
            lock (oDoVerbBreakInternalLock)
            {
                AddToLog("DoVerbBreakInternal: Enter");
                // The braker is locked while handlers decide whether to cancel.
                m_pmBraker.Lock();
                bool bCancel = RaiseBeforeBreakCalculation(bSilent);
                m_pmBraker.UnLock();
                if (bCancel)
                {
                    AddToLog("DoVerbBreakInternal: Cancel");
                    return false;
                }
                // The calculation type is cleared before waiting for _runLocker.
                m_CalcType = nmCalcType.None;
                lock (_runLocker)
                {
                    // Servers are not shut down here, and termination waits.
                    Terminate(false, true);

                    if (!bSilent)
                    {
                        if (m_ProjInfo.Type != nmProjDataExchangeType.nmProjDataExchangeNullCalc)
                        {
                            AddToLog("DoVerbBreakInternal: Вычисления закончены, пришло " + m_iOutFilesCnt + " файлов");
                        }
                    }

                    // The counter is reset after it is logged, so the next run counts from 0.
                    m_iOutFilesCnt = 0;
                    RaiseAfterBreakCalculation(bSilent);
                    // RaiseBreakCalculation is raised only for the two-argument call with all set;
                    // the one-argument overload passes false.
                    if (all)
                    {
                        RaiseBreakCalculation();
                    }
                }
            }

            return (CalcType == nmCalcType.None);
        }

        public void Terminate(bool shutdownAllServers=false, bool wait = true)
        {
            // Servers are shut down first, and only when asked.
            if (shutdownAllServers && (m_nClnt != null))
            {
                m_nClnt.ShutdownAllServers(false);
            }
            if (m_ProjInfo.Type != nmProjDataExchangeType.nmProjDataExchangeNullCalc)
            {
                AddToLog("DoVerbBreakInternal before TerminateAllModels()");
                // The parameter point is cleared, and no abnormal event is sent.
                TerminateAllModels(true, false, wait, true);
                AddToLog("DoVerbBreakInternal after TerminateAllModels()");
            }
            string sTempPath = GetCurrentPointFilesTmpDir();
            // GetCurrentPointTmpRootDir returns null when the protocol is empty.
            if (!string.IsNullOrEmpty(sTempPath))
            {
                // The sibling folder with a "~" suffix is removed. For example, "C:\tmp\p1"
                // becomes "C:\tmp\p1~".
                sTempPath += "~";
                if (System.IO.Directory.Exists(sTempPath))
                {
                    // Delete errors are ignored so that the break still completes.
                    try
                    {
                        nmPath.DirectoryDelete(sTempPath, true);
                    }
                    catch (Exception)
                    { }
                }
            }
            BreakTimeoutDlgWaiting();
        }

        protected bool DoVerbBreakInternal(bool bSilent)
        {
            return DoVerbBreakInternal(bSilent, false);
        }

        protected void InitEnginesEvents()
        {
            // Remote client and embedded Python events are handled by the same handlers. The
            // Python ones convert the uint model id to int first.
            m_nClnt.OnOutFileContentAvailable += new OnOutFileContentAvailableEventHandler(m_nClnt_OnOutFileContentAvailable);
            m_nClnt.AfterCalcModel += new AfterCalcModelEventHandler(m_nClnt_AfterCalcModel);
            m_nClnt.OnNetworkError += new OnNetworkErrorEventHandler(m_nClnt_OnNtwrlErr);
            m_nClnt.CanDoAction += new CanDoActionHandler(m_nClnt_CanDoAction);
            m_nClnt.ModelTerminated += new ModelTerminatedEventHandler(m_nClnt_ModelTerminated);

            _pyt_engine.AfterCalcModel += _engine_AfterCalcModel;
            _pyt_engine.ModelTerminated += _engine_ModelTerminated;
            _pyt_engine.OnError += _engine_OnError;
            _pyt_engine.OnOutputDataAvailable += _engine_OnOutputDataAvailable;
        }

        void _engine_OnOutputDataAvailable(object sender, uint ModelID, string DataID, nmParamValueCln outParams)
        {
            // This first check runs under TerminateAllModelsLock so that output is not processed
            // while engines are being destroyed. The lock is released before
            // OnOutFileContentAvailableLock is taken, so this handler never holds both locks at
            // once.
            lock (TerminateAllModelsLock)
            {
                if (_pyt_engine == null)
                {
                    AddToLog(string.Format("_engine_OnOutputDataAvailable: обработка события заблокирована (null == _pyt_engine) (ModelID: {0}; CoreName: {1})", ModelID, CoreName));
                    return;
                }
                // m_bIsTerm - может установиться в другом потоке: m_nClnt_OnNtwrlErr
                if (m_bIsTerm)
                {
                    AddToLog(string.Format("_engine_OnOutputDataAvailable: обработка события заблокирована (m_bIsTerm) (ModelID: {0}; CoreName: {1})", ModelID, CoreName));
                    return;
                }
            }
            lock (OnOutFileContentAvailableLock)
            {
                // Parsing below expects '.' as the decimal separator. Only the separator of a copy
                // of the current culture is changed, and the change stays on this thread after the
                // handler returns.
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
                {
                    CultureInfo eng_culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
                    eng_culture.NumberFormat.NumberDecimalSeparator = ".";
                    Thread.CurrentThread.CurrentCulture = eng_culture;
                }

                AddToLog(string.Format("_engine_OnOutputDataAvailable: Пришел оут файл имя файла: {0}; номер файла: {1}; ModelID: {2}; CoreName: {3})", DataID, m_iOutFilesCnt, ModelID, CoreName));
                // The counter grows before the checks below, so it counts every arrival, including
                // outputs that are then ignored.
                m_iOutFilesCnt++;

                if (!CalcContinues)
                {
                    AddToLog(string.Format("_engine_OnOutputDataAvailable: обработка события заблокирована (!EventHandlerEnabled) (ModelID: {0}; CoreName: {1})",
                        ModelID,
                        CoreName));
                    return;
                }
                // After a failed point or a "finish then stop" answer, any further output for this
                // iteration is discarded.
                if (isCalcIterEnd || m_bTermAfterCalcEnd)
                {
                    return;
                }

                if (!WaitGuiCalcProtocolLoadUnlock())
                {
                    return;
                }

                nmModelInfo nmmiItem = m_ProjInfo.Models.GetItem(ModelID);

                string sModelName = "";

                try
                {
                    nmDataFileInfo nmdfiOutItem = nmmiItem.OutFiles.GetItem(DataID);
                    m_ProjInfo.OutDataParamsFill(nmmiItem, nmdfiOutItem, outParams, _callIndex);
                    m_ProjInfo.ProjTransferParamsFill(nmmiItem.ID, _callIndex);

                    // для моделей NM_SHARED_VALUES_PREFIX_WITH_UNDERLINE
                    if (nmmiItem.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel ||
                        nmmiItem.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
                    {
                        foreach (var sv in _ps_shared_values.GetAllValues())
                        {
                            // Every shared value must be present in outParams. Its value is
                            // carried into the next call through GetPythonInputVars.
                            sv.Value = Convert.ToDouble(outParams.Item(sv.RefID).Val.Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    nmException nmex = new nmException(ex);
                    ConfirmAbnormalPointRetVals cai_RetVal;
                    string sMessagePrefix = string.Format(nmMUISupport.csModelErrMessagePrefix,
                        nmmiItem.Name,
                        sModelName);
                    // Code -1 takes its text from the nmException message. Any other code takes it
                    // from the original exception's message.
                    if (-1 == nmex.Code)
                    {
                        sMessagePrefix += nmex.Message + "\r\n";
                        cai_RetVal = DialogConfirmAbnormalPoint(
                            nmex.Code,
                            nmex.CaptionText,
                            sMessagePrefix,
                            nmmiItem.Name,
                            sModelName,
                            nmex.ParamName,
                            nmex.RefPoint);
                        switch ( cai_RetVal )
                        {
                            // "Yes" lets the current calculation finish and then stops. "No",
                            // "Retry" and unknown answers abort immediately.
                            case ConfirmAbnormalPointRetVals.Yes:
                                m_bTermAfterCalcEnd = true;
                                AddToLog("_engine_OnOutputDataAvailable: " + "NM_ERR_CANNOT_CONVERT_DATA" + " (" + "ConfirmAbnormalPointRetVals.Yes" + ")");
                                break;
                            case ConfirmAbnormalPointRetVals.No:
                                AddToLog("_engine_OnOutputDataAvailable: " + "NM_ERR_CANNOT_CONVERT_DATA" + " (" + "ConfirmAbnormalPointRetVals.No" + ")");
                                m_pmBraker.AbortImmediately();
                                break;
                            case ConfirmAbnormalPointRetVals.Retry:
                                AddToLogAssertIf("_engine_OnOutputDataAvailable: " + "NM_ERR_CANNOT_CONVERT_DATA" + ". " + "Сюда с " + "ConfirmAbnormalPointRetVals.Retry" + " приходить не должно", true);
                                m_pmBraker.AbortImmediately();
                                break;
                            default:
                                AddToLogAssertIf("_engine_OnOutputDataAvailable: " + "NM_ERR_CANNOT_CONVERT_DATA" + ". " + "Unknown enum element: " + (int)cai_RetVal, true);
                                m_pmBraker.AbortImmediately();
                                break;
                        }
                    }
                    else
                    {
                        sMessagePrefix += ex.Message + "\r\n";
                        cai_RetVal = DialogConfirmAbnormalPoint(
                            (nmex.Code == 0) ? 0 : nmex.Code,
                            nmex.CaptionText,
                            sMessagePrefix,
                            nmmiItem.Name,
                            sModelName,
                            nmex.ParamName,
                            nmex.RefPoint);
                        switch (cai_RetVal)
                        {
                            case ConfirmAbnormalPointRetVals.Yes:
                                m_bTermAfterCalcEnd = true;
                                AddToLog("_engine_OnOutputDataAvailable: " + "default" + " (" + "ConfirmAbnormalPointRetVals.Yes" + ")");
                                break;
                            case ConfirmAbnormalPointRetVals.No:
                                AddToLog("_engine_OnOutputDataAvailable: " + "default" + " (" + "ConfirmAbnormalPointRetVals.No" + ")");
                                m_pmBraker.AbortImmediately();
                                break;
                            case ConfirmAbnormalPointRetVals.Retry:
                                AddToLogAssertIf("_engine_OnOutputDataAvailable: " + "default" + ". " + "Сюда с " + "ConfirmAbnormalPointRetVals.Retry" + " приходить не должно", true);
                                m_pmBraker.AbortImmediately();
                                break;
                            default:
                                AddToLogAssertIf("_engine_OnOutputDataAvailable: " + "default" + ". " + "Unknown enum element: " + (int)cai_RetVal, true);
                                m_pmBraker.AbortImmediately();
                                break;
                        }
                    }
                    
                    AddToLog(sMessagePrefix, ex, true);
                    // Any failure ends the iteration, so later outputs are ignored at the check
                    // above.
                    isCalcIterEnd = true;
                }
            }
        }

        int _engine_OnError(object sender, uint ModelID, int iErrNum, string sErrStr)
        {
            return OnNtwrlErrInternal(sender, (int)ModelID, iErrNum, sErrStr);
        }

        void _engine_ModelTerminated(object sender, uint ModelID)
        {
            m_nClnt_ModelTerminated(sender, (int)ModelID);
        }

        void _engine_AfterCalcModel(object sender, uint ModelID)
        {
            m_nClnt_AfterCalcModel(sender, (int)ModelID);
        }

        protected void DeInitEnginesEvents()
        {
            // Each detach must mirror InitEnginesEvents. A new delegate instance removes the
            // handler because delegates compare by target and method.
            m_nClnt.OnOutFileContentAvailable -= new OnOutFileContentAvailableEventHandler(m_nClnt_OnOutFileContentAvailable);
            m_nClnt.AfterCalcModel -= new AfterCalcModelEventHandler(m_nClnt_AfterCalcModel);
            m_nClnt.OnNetworkError -= new OnNetworkErrorEventHandler(m_nClnt_OnNtwrlErr);
            m_nClnt.CanDoAction -= new CanDoActionHandler(m_nClnt_CanDoAction);
            m_nClnt.ModelTerminated -= new ModelTerminatedEventHandler(m_nClnt_ModelTerminated);

            _pyt_engine.AfterCalcModel -= _engine_AfterCalcModel;
            _pyt_engine.ModelTerminated -= _engine_ModelTerminated;
            _pyt_engine.OnError -= _engine_OnError;
            _pyt_engine.OnOutputDataAvailable -= _engine_OnOutputDataAvailable;
        }

        /// <summary>
        /// The cache is keyed by the parameter object and never cleared here, so a changed string
        /// ID would not be seen.
        /// </summary>
        private string GetStringIdCached(nmFileParamInfo fpi)
        {
            string res = "";
            if (_paramsVarNameCache.TryGetValue(fpi, out res))
                return res;
            res = GetStringId(fpi);
            _paramsVarNameCache.Add(fpi, res);
            return res;
        }

        private string GetStringId(nmFileParamInfo fpi)
        {
            return m_ProjInfo.GetStringID(fpi);
        }

        private Dictionary<string, nmParamValue> GetPythonOutputVars(nmModelInfo nmmiItem)
        {
            var res = new Dictionary<string, nmParamValue>();

            // This expects at least one output file, and only the first file's parameters are
            // requested.
            foreach( nmFileParamInfo p in nmmiItem.OutFiles[0].Params)
            {
                var name = GetStringIdCached(p);
                var pv = new nmParamValue();
                pv.RefID = p.ID;

                // Integer-format parameters are typed nmInteger. Every other format is typed
                // nmDouble.
                pv.Val.vt = p.Format.FormatType == nmFileParamFormatType.nmFileParamInteger
                    ? nmVarType.nmInteger
                    : nmVarType.nmDouble;

                res.Add(name, pv);
            }

            foreach( var sv in _ps_shared_values.GetAllValues() )
            {
                var pv = new nmParamValue();
                pv.RefID = sv.RefID;
                pv.Val.vt = nmVarType.nmDouble;
                // Dictionary.Add throws if a shared value's StringID equals a parameter name, so
                // names must be unique across both sets.
                res.Add(sv.StringID, pv);
            }

            return res;
        }

        private Dictionary<string, object> GetPythonInputVars(nmModelInfo nmmiItem)
        {
            var res = new Dictionary<string, object>();
            
            foreach (nmFileParamInfo inParam in nmmiItem.InFiles[0].Params)
            {
                var name = GetStringIdCached(inParam);

                var pv = m_ProjInfo.TmpProjInfoParamGet(inParam.ID);
                // Matrices are passed as objects. All other types, integers included, are passed
                // as their double value.
                object val = nmVarType.nmDoubleMatrix == pv.Val.vt ? (object)pv.Val.obj : (object)pv.Val.dbl;
                res.Add(name, val);
            }

            foreach (var sh in _ps_shared_values.GetAllValues())
            {
                // The shared value passed here is the one stored from the previous output.
                res.Add(sh.StringID, sh.Value);
            }

            return res;
        }

        public bool RequestOutFiles(nmModelInfo nmmiItem)
        {
            string sPath;
            foreach (nmDataFileInfo nmdfiItem in nmmiItem.OutFiles)
            {
                sPath = (nmmiItem.ApproximationModel.Use) ? 
                        nmmiItem.ApproximationModel.OutFile : 
                        nmdfiItem.LocalPath;

                // An embedded Python model returns after its first output file only. That matches
                // GetPythonOutputVars, which reads OutFiles[0].
                if (nmmiItem.isEmbeddedNotApproximatedPython)
                {
                    // Data that is already held by the engine is not requested again.
                    if (_pyt_engine.ContainsOutputData(nmmiItem.ID, nmdfiItem.Name))
                    {
                        return true;
                    }

                    var varNames = GetPythonOutputVars(nmmiItem);

                    if (!_pyt_engine.RequestOutputData(nmmiItem.ID, nmdfiItem.Name, varNames))
                    {
                        AddToLogAssertIf("ERROR! RequestOutFiles. _pyt_engine.RequestOutputData == false. Model: "
                            + nmmiItem.Name,
                            !IsTerminatedState);
                        return false;
                    }
                    
                    return true;
                }


                bool bRetVal = false;
                try
                {
                    bRetVal = m_nClnt.RequestOutFile((int)nmmiItem.ID, sPath);
                }
                catch (Exception ex)
                {
                    AddToLog("nClnt.RequestOutFile", ex, true);
                }

                if (!bRetVal)
                {
                    // Nothing is logged once the calculation is stopping. The log is an assert
                    // only if the server is still connected; a lost connection is logged only as a
                    // warning.
                    if (!IsTerminatedState)
                    {
                        if (m_nClnt.Connected(lornetroConnectionInfoHelper.IpFromUID(nmmiItem.connectionSettingsUID)))
                        {
                            AddToLogAssert(string.Format("ERROR! Model: '{0}', id: {1}. RequestOutFile. Source: '{2}'.", 
                                nmmiItem.Name,
                                nmmiItem.ID,
                                sPath));
                        }
                        else
                        {
                            AddToLog("WARNING! Not connected: '"
                                + nmmiItem.connectionSettingsUID
                                + "'. RequestOutFile. Source: '" 
                                + sPath
                                + "'.");
                        }
                    }
                    return false;
                }

                // For an approximation model every output file maps to the same
                // ApproximationModel.OutFile, so one successful request is enough.
                if (nmmiItem.ApproximationModel.Use)
                {
                    return true;
                }
            }

            // An empty OutFiles collection counts as success.
            return true;
        }

        public bool RequestSafeFiles(nmModelInfo nmmiItem)
        {
            if((nmmiItem.SafeFiles == null) || (!nmProjInfoCls.ActiveProject.SafeFileModeIsActive))
            {
                return true;
            }

            // Embedded and approximation models have no remote files to save.
            if(nmmiItem.isEmbedded || nmmiItem.ApproximationModel.Use)
            {
                return true;
            }

            for(int i = 0; i < nmmiItem.SafeFiles.Length; i++)
            {
                nmModelSafeFileInfo nmmsfiSafeFileInfoItem = nmmiItem.SafeFiles[i];
                // Files that are also output files are skipped here because RequestOutFiles
                // already fetches them.
                if (nmmiItem.isOutFile(nmmsfiSafeFileInfoItem.Source))
                {
                    continue;
                }

                // The first failure stops the loop, so the remaining safe files are not requested.
                if(!m_nClnt.RequestSafeFile((int)nmmiItem.ID, nmmsfiSafeFileInfoItem.Source))
                {
                    if (!IsTerminatedState)
                    {
                        if (m_nClnt.Connected(lornetroConnectionInfoHelper.IpFromUID(nmmiItem.connectionSettingsUID)))
                        {
                            AddToLogAssert(string.Format("ERROR! Model: '{0}', id: {1}. RequestSafeFile. Source: '{2}'.",
                                nmmiItem.Name,
                                nmmiItem.ID,
                                nmmsfiSafeFileInfoItem.Source));
                        }
                        else
                        {
                            AddToLog("WARNING! Not connected: '"
                                + nmmiItem.connectionSettingsUID
                                + "'. RequestSafeFile. Source: '"
                                + nmmsfiSafeFileInfoItem.Source
                                + "'.");
                        }
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// When some in-parameter is still unfilled, the point is not marked abnormal and no flags
        /// change.
        /// </summary>
        protected void MakeAbnormalPoint()
        {
            //костыль от дырявых моделей, для которых ип приходит позже, чем интерпретируется абнормал...
            var tmp = nmProjInfoHelper.TmpParamValuesToValueArray(m_ProjInfo, true);
            if (tmp == null)
            {
                AddToLog("MakeAbnormalPoint error: не все in-параметры заполнены или другая ошибка.");
                return;
            }

            AddToLog("MakeAbnormalPoint: Параметры In присутствуют.");
            isAbnormal = true;

            // Both flags are set, so the iteration ends and the run stops after it.
            // IsTerminatedState still treats this case as running.
            m_bTermAfterCalcEnd = isCalcIterEnd = true;
        }
#endif

        #region public MakeAbnormalPoint(int crashInfoIndex) - Реинициализация IP точки абнормал
#if false // repeat of nmThreadCoreCls.EngineEventsAndFiles.cs
        ///<summary>
        /// Реинициализация IP точки абнормала
        ///</summary>
        ///<param name="crashInfoIndex">Индекс описания абнормального завершения</param>
        public void MakeAbnormalPoint(int crashInfoIndex)
        {
            AddToLog(string.Format("public MakeAbnormalPoint({0}).", crashInfoIndex));

            lock (_objLock_MakeAbnormalPoint)
            {
                if (_abnormal != null)
                {
                    // The first crash index wins. A later index is rejected while one is set, for
                    // example when the user presses the abnormal button during an ordinary
                    // abnormal.
                    if (_abnormal.InfoIndex >= 0)
                    {
                        AddToLog("WARNING! public MakeAbnormalPoint. " +
                                 string.Format("Случай абнормала уже инициализирован типом абнормала: '{0}', код: {1}, индекс: {2}. "
                                               , _abnormal.Info.Description
                                               , _abnormal.Info.Code
                                               , _abnormal.InfoIndex) +
                                 string.Format("Попытка реинициализировать индексом {0} отклонена. ", crashInfoIndex) +
                                 "Это нормально, если во время обработки обычного абнормала пользователь нажал кнопку абнормала (код NM_ERR_MODEL_USER_TIMEOUT == -14).", false);
                        return;
                    }
                }
                else
                {
                    // IP, elapsed time and logs are filled in later by MakeAbnormalPoint(ip, ...).
                    AddToLog("public MakeAbnormalPoint. Случай абнормала еще не объявлен. Объявить. Будет инициализирован IP и временем потом."
                             , false);
                    _abnormal = new nmCrashIncident();
                }

                // The index is set even if MakeAbnormalPoint() below returns early because of
                // missing in-parameters.
                _abnormal.InfoIndex = crashInfoIndex;
                MakeAbnormalPoint();
            }
        }
#endif
        #endregion

#if false // repeat of nmThreadCoreCls.EngineEventsAndFiles.cs, nmThreadCoreCls.EngineEventsAndFiles.cs (there without arguments)
        protected void MakeAbnormalPoint(string ip, int modelElapsedSeconds, Dictionary<string, string> logs)
        {
            if (_abnormal == null)
            {
                AddToLog("WARNING! MakeAbnormalPoint. Случай абнормала еще не объявлен, хотя уже должен был пройти запрос диалога обработки абнормала и вызов public-метода MakeAbnormalPoint. Объявить."
                    , false);
                _abnormal = new nmCrashIncident();
            }

            AddToLog(string.Format("MakeAbnormalPoint(ip='{0}', elapsedSeconds={1}).", ip, modelElapsedSeconds), false);

            // Each call overwrites IP, time and logs, so only the last call's values remain.
            _abnormal.IP = ip;
            _abnormal.ElapsedSeconds = modelElapsedSeconds;
            _abnormal.FailureTime = new DateTime().NowUTC();
            _abnormal.Logs = logs;
        }

        protected void MakeAbnormalPoint(
            nmModelInfo nmmiItem, 
            Dictionary<string, string> logs)
        {
            string ip = "[ERROR IP]";
            int elapsedSeconds = 0;
            // A null model records "[ERROR IP]" with 0 elapsed seconds.
            if (nmmiItem != null)
            {
                ip = ModelAbnormalIP(nmmiItem);
                elapsedSeconds = ModelAbnormalElapsedSeconds(nmmiItem);
            }
            MakeAbnormalPoint(ip, elapsedSeconds, logs);
        }

        protected bool SendSSHTaskFile(nmModelInfo nmmiItem)
        {
            AddToLog("SendSSHTaskFile: start");
            string filePathTask = "";
            try
            {
                IConnectionInfo connectionInfo;
                connectionInfo = GetCashedConnection(nmmiItem.connectionSettingsUID);
                bool sshScript = true;
                bool sshTaskXML = true;
                // Only emulator connections get a task file. Every other mode returns true without
                // sending anything.
                if (connectionInfo.ConnectionMode != IosoConnectionModes.Emulator)
                    return true;
                // Эмуляторы - так
                // XML-Задание SSH. Default == "" 
                nmModelInfo.CustomProperty cp_ssh_xml;
                if (!nmmiItem.CustomProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out cp_ssh_xml))
                    sshTaskXML = false;
                if (!sshTaskXML && !sshScript)
                    return true;

                // With no XML task, bash and ANSYS L64 models raise an error. Other model types
                // show a message and return false.
                if (!sshTaskXML && sshScript)
                {
                    if (nmmiItem.ModelTypeGuid != nmModelTypeGuides.bashModel &&
                        nmmiItem.ModelTypeGuid != nmModelTypeGuides.ANSYSModelL64)
                    {
                        ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_NotCompotibleSSHConnection2,
                            nmmiItem.Name,
                            connectionInfo.ToString()),
                            nmMUISupport.nmMainCtlRunModelErrCaption);
                        return false;
                    }
                    else
                        throw new Exception("XML ssh task not found");
                }
                if (sshTaskXML && !sshScript)
                {
                    ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_NotCompotibleSSHConnection,
                        nmmiItem.Name,
                        connectionInfo.ToString()),
                        nmMUISupport.nmMainCtlRunModelErrCaption);
                    return false;
                }
                // The cached connection must be an lornetroSSHCommandConnectionInfo. Otherwise the
                // cast throws and the outer catch rethrows it.
                lornetroSSHCommandConnectionInfo cinfoSSH = (lornetroSSHCommandConnectionInfo)connectionInfo;
                var sshTask = sshScriptPippeline.CreateFromXmlString(cp_ssh_xml.value);
                sshTask.ConnectionInfo = cinfoSSH;
                // Общие переменные
                sshTask.CommonVariables[nmCustomPropertiesNames.csRemoteWorkPath] = nmmiItem.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value.Replace(@"\", "/");
                // Порядковый номер вычислений
                sshTask.CommonVariables[nmCustomPropertiesNames.csCalcID] = _callIndex.ToString();
                // Идентификатор текущей модели
                sshTask.CommonVariables[nmCustomPropertiesNames.csModelID] = nmmiItem.ID.ToString();
                // Ядро
                sshTask.CommonVariables[nmCustomPropertiesNames.csThreadID] = CoreNumber.ToString();
                // Режим расчетов
                sshTask.CommonVariables[nmCustomPropertiesNames.csCalcThreadMode] = (ProjInfo.Mode == nmProjectMode.prmDBGMainMode) ? "0" : "1";

                // Files
                string lwp = nmmiItem.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
                // The input and output lists from the XML are replaced entirely by the model's own
                // files.
                sshTask.InputFiles.Clear();
                foreach (var inFile in nmmiItem.InFiles)
                {
                    var file = new sshFileDesc();
                    // Every occurrence of the local work path is removed. For example, with lwp
                    // "C:\w", "C:\w\in\a.dat" becomes "\in\a.dat".
                    file.localPath = inFile.LocalPath.Replace(lwp, "");
                    file.encoding = inFile.Encoding;
                    sshTask.InputFiles.Add(file);
                }
                sshTask.OutputFiles.Clear();
                foreach (var outFile in nmmiItem.OutFiles)
                {
                    var file = new sshFileDesc();
                    file.localPath = outFile.LocalPath.Replace(lwp, "");
                    file.encoding = outFile.Encoding;
                    sshTask.OutputFiles.Add(file);
                }

                filePathTask = lwp + @"\" + "ssh_task.xml";
                // The XML carries the current process id and is sent as ANSI text to ssh_task.xml
                // in the local work path.
                var xml = sshTask.WriteToXElement(Process.GetCurrentProcess().Id).ToString();

                bool bTaskInFileSended = false;
                try
                {
                    bTaskInFileSended = m_nClnt.SendInFile((int)nmmiItem.ID, filePathTask, nmDataConvert.StringToByteArray(xml, nmFileEncoding.nmANSI));
                }
                catch (Exception ex)
                {
                    AddToLog("SendSSHTaskFile. m_nClnt.SendInFile", ex, true);
                }
                if (!bTaskInFileSended)
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                // An nmException is rethrown with the model and task file names attached. Any
                // other exception is rethrown keeping only its message.
                var ne = ex as nmException;
                if (ne != null)
                {
                    throw new nmException(ne.Code, ne.Message)
                    {
                        ModelName = nmmiItem.Name + "(" + nmmiItem.LocalPath + ")",
                        FileName = filePathTask
                    };
                }
                throw new Exception(ex.Message);
            }
            AddToLog("SendSSHTaskFile: end (true)");
            return true;
        }

        protected bool GetFilePathToSendInFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem, out string srcFilePath)
        {
            // A transfer file is sent from its stored path as is, and no temporary copy is
            // generated.
            if(null != nmdfiItem.nmdfiTransferFile)
            {
                srcFilePath = nmdfiItem.nmdfiTransferFile.FileDataPath;
                return true;
            }
            srcFilePath = (nmmiItem.ApproximationModel.Use) ?
                            nmmiItem.ApproximationModel.OutFile :
                            nmdfiItem.LocalPath;
            AddToLog("GetFilePathToSendInFile:: before GetCurrentPointTmpFileName. Path: " + srcFilePath);
            // Otherwise the path is moved into the current point's temporary folder, which is
            // created if needed, and the file is generated there.
            srcFilePath = GetCurrentPointTmpFileNameAndCreateDirIfNeed(srcFilePath, true);
            AddToLog("GetFilePathToSendInFile:: after GetCurrentPointTmpFileName. New path: " + srcFilePath);

            return GenerateTmpToSendInFile(nmmiItem, nmdfiItem, srcFilePath);
        }
#endif

        public bool GenerateTmpToSendInFile(nmModelInfo m, nmDataFileInfo f, string filePath)
        {
            return m_ProjInfo.GenerateTmpToSendInFile(m, f, WindowOwner, m_Log, ParamValueTruncated, filePath);
        }

#if false // repeat of nmThreadCoreCls.EngineEventsAndFiles.cs
        private bool IsTerminatedState
        {
            get
            {
                // Abnormal points also set m_bTermAfterCalcEnd (see MakeAbnormalPoint). They are
                // excluded here so that requests made while handling them still report errors.
                return _bStopCalcFlag || m_pmBraker.IsAbortImmediately || (m_bTermAfterCalcEnd && !isAbnormal);
            }
        }

        protected bool SendInFile(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem)
        {
            string srcFilePath;
            if (!GetFilePathToSendInFile(nmmiItem, nmdfiItem, out srcFilePath))
            {
                AddToLogAssertIf("ERROR! SendInFile. GetFilePathToSendInFile == false. Model: \"" + nmmiItem.Name + "\", file: " + nmmiItem.LocalPath, !IsTerminatedState);
                return false;
            }

            // Sending is serialized with TerminateAllModels, so a file is never sent while engines
            // are being destroyed.
            lock (TerminateAllModelsLock)
            {
                // A missing client or a pending termination returns true, not false. The send is
                // skipped without being reported as a failure.
                if (m_nClnt == null)
                {
                    AddToLog("SendInFile. TerminateAllModelsLock (null == m_nClnt). " + nmdfiItem.LocalPath);
                    return true;
                }
                if (m_bIsTerm)
                {
                    AddToLog("SendInFile. TerminateAllModelsLock (m_bIsTerm). " + nmdfiItem.LocalPath);
                    return true;
                }

                AddToLog("SendInFile: \""
                    + nmdfiItem.LocalPath
                    + "\" (\""
                    + srcFilePath
                    + "\")");

                string path = nmmiItem.ApproximationModel.Use
                                ? nmmiItem.ApproximationModel.InFile
                                : nmdfiItem.LocalPath;

                bool bRetVal = false;
                try
                {
                    bRetVal = m_nClnt.SendInFile((int)nmmiItem.ID, path, srcFilePath);
                }
                catch (Exception ex)
                {
                    AddToLog("SendInFile. m_nClnt.SendInFile", ex, true);
                }
                if (!bRetVal)
                {
                    AddToLog("ERROR! SendInFile: m_nClnt.SendInFile == false." 
                      + " IsTerminatedState: " + IsTerminatedState + "\r\n"
                      + "Path: " + path + "\r\n"
                      + "Source: " + srcFilePath);
                    return false;
                }
            }

            // Если это загружаемый файл, запоминать для каких моделей он уже загружен, а для каких нет
            // Запоминать как локальный путь файла нужно только если этот file in файл существует и содержит полные данные.
            // В другом случае загружать не нужно, т.к. (1) dbl in файла или TableView,
            // (2) этот in файл всегда генерирутеся с нуля
            if (nmdfiItem.bCopyFullFile)
            {
                SetCurrentPointTmpFileDataPath(nmmiItem, nmdfiItem, srcFilePath);
            }

            return true;
        }

        private void SetCurrentPointTmpFileDataPath(nmModelInfo nmmiItem, nmDataFileInfo nmdfiItem, string srcFilePath)
        {
            nmdfiItem.FileDataPath = srcFilePath;

            // Чтобы при повторных расчетах не загружать файл для уже загрузившей модели
            nmModelInfo nmmiLoopEnd = m_ProjInfo.FindDownLevelLoopForThisModel(nmmiItem.ID);
            if (null != nmmiLoopEnd)
            {
                // The set is replaced, not merged. It holds the loop end model plus all its loop
                // models, so those models skip reloading on repeated runs.
                nmdfiItem.FileLoadedForModels = new System.Collections.Generic.HashSet<uint>();
                nmdfiItem.FileLoadedForModels.Add(nmmiLoopEnd.ID);
                // LoopModels is enumerated under a lock on the collection itself.
                lock (nmmiLoopEnd.LoopModels)
                {
                    foreach (uint id in nmmiLoopEnd.LoopModels)
                    {
                        nmdfiItem.FileLoadedForModels.Add(id);
                    }
                }
            }
            else
            {
                // A model outside any loop keeps no record of where the file was loaded.
                nmdfiItem.FileLoadedForModels = null;
            }
        }

        /// <summary>
        /// Путь к папке tmp, в которой хранятся файлы для вычислений
        /// </summary>
        /// <returns>путь к папке tmp</returns>
        private static string GetCalcTmpRootDir(string projFilePath)
        {
            return iosoPath.GetCalcTmpRootDir(projFilePath);
        }


        /// <summary>
        /// Путь к папке tmp, в которой хранятся файлы для вычислений
        /// </summary>
        /// <returns>путь к папке tmp</returns>
        private string GetCalcTmpRootDir()
        {
            return GetCalcTmpRootDir(m_ProjInfo.ProjFilePath);
        }

        private string GetCurrentPointTmpRootDir()
        {
            // With no protocol points there is no current point, so null is returned.
            if (m_ProjInfo.ParamStudioProtocol.Count == 0)
                return null;
            return GetPointTmpRootDir(CurrentProtocolPointUniqName);
        }

        private string GetPointTmpRootDir(string protocolPointUniqName)
        { 
            return Path.Combine(GetCalcTmpRootDir(), protocolPointUniqName);
        }

        private string GetCurrentPointSafeFilesTmpRootDir()
        {
            // This returns null for the same empty-protocol case.
            if (m_ProjInfo.ParamStudioProtocol.Count == 0)
                return null;

            return Path.Combine(nmModelSafeFileInfo.GetRootDirectoryTmpPath(true),
                CurrentProtocolPointUniqName);
        }

        private string GetCurrentPointFilesTmpDir()
        {
            return GetPointFilesTmpDir(GetCurrentPointTmpRootDir());
        }
#endif
    }
}
