using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using nmNetworkTools;

using nmShared;
using nmProjInfo;
using nmWinControls;
using nmMUI;

using iosoLog;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
#if false // repeat of nmThreadCoreCls.NextModelsAndErrors.cs
        /// <summary>
        /// Запускает модели.
        /// </summary>
        protected bool RunNextModelsInternal()
        {
            // The early exits return true, not false. A finished iteration is not an error, and
            // RunNextModels then stops by itself because GetRunModelEnabled sees isCalcIterEnd.
            if (isCalcIterEnd)// Если узел досчитал (сетевой узел)
            {
                AddToLog("RunNextModels - запуск моделей отменен, поскольку итерация прервана (m_bIsCalcIterEnd == true)");
                return true;
            }
            try
            {
                CreateEngines();

                // The model count is read once, so models appended during this pass are not
                // visited until the next pass.
                for (int i = 0, n = m_ProjInfo.Models.Count; i < n; i++)
                {
                    // This is checked again for every model because a model finishing during this
                    // pass can end the iteration.
                    if (isCalcIterEnd)// Если узел досчитал (сетевой узел)
                    {
                        AddToLog("RunNextModels - цикл запуска моделей прерван, поскольку итерация прервана (m_bIsCalcIterEnd == true)");
                        return true;
                    }

                    nmModelInfo m = m_ProjInfo.Models[i];

                    // Only models in state None or Cached whose inputs are all present are
                    // launched. Worked or Calculated models are skipped, so a model runs once per
                    // iteration unless its state is reset to None, as DoLoop_Next does.
                    if ((lornetroModelCalculationState.None == m.CalculationState || lornetroModelCalculationState.Cached == m.CalculationState) &&
                        ModelAllInParamsPresent(m.ID))
                    {
                        if (nmModelTypeGuides.Loop == m.ModelTypeGuid)
                        {
                            // DoLoop result: below zero aborts the calculation, above zero ends
                            // this pass with success and leaves the remaining models for the next
                            // pass, and zero goes on with the next model.
                            int iLoopRez = DoLoop(m);
                            if (0 > iLoopRez)
                            {
                                AddToLogAssertIf(string.Format("ERROR! Loop ret < 0 ({0}, {1})", CoreName, m.Name), !IsTerminatedState);
                                ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_DoLoop_Failed_Msg, m.Name, CoreName));
                                m_pmBraker.AbortImmediately();
                                return false;
                            }

                            if (0 < iLoopRez)
                                return true;
                        }
                        else // NOT LOOP
                        {
                            // Such a model keeps its state, so it is logged again on every pass.
                            if (0 == m.OutFiles.Count)
                            {
                                AddToLog(string.Format("RunNextModels: модель '{0}' (id = {1}) не будет запущена, поскольку не имеет выходных параметров и выходных файлов, являющихся трансферами для других моделей.", m.Name, m.ID));
                                continue;
                            }

                            object[] ainParams = CollectInParamsToRunModel(m);

                            // A non-null result means a matching earlier result is reused and the
                            // run is only imitated. The flag is passed on to ConnectToModelServer.
                            lornetroMatchingResultCalcPoint reusedModelResult = GetMatchingPrevModelResultCalcPoint(m, ainParams);

                            if (null == reusedModelResult)
                                AddToLog("RunNextModels. Запуск модели на расчет, id:" + m.ID.ToString() +
                                    ", name: " + m.Name);
                            else
                                AddToLog("RunNextModels. Повторное использование результатов расчета модели (имитация запуска), id:" + m.ID.ToString() +
                                    ", name: " + m.Name);

                            // Starts at -1 so that an exception in ConnectToModelServer is handled
                            // like a lost connection by the block below.
                            int iConnectRes = -1;

                            if (!isCalcIterEnd)
                            {
                                try
                                {
                                    iConnectRes = ConnectToModelServer(m, (null != reusedModelResult));
                                }
                                catch (Exception ex)
                                {
                                    AddToLog("RunNextModelsInternal.ConnectToModelServer", ex, true);
                                }
                                // Above zero ends this pass with success, zero means connected,
                                // and below zero means there is no connection.
                                if (0 < iConnectRes)
                                    return true;

                                if (0 == iConnectRes)// Если есть соединение с сервером команд, можно запускать модель
                                {
                                    // Удаляем узел из списка недоступных
                                    ValueTuple<DateTime, bool> notUsed;
                                    // A successful connection takes the server off the lost list
                                    // so its models can be picked up again.
                                    lock (DisconnectedServers)
                                        if (DisconnectedServers.TryRemove(m.connectionSettingsUID, out notUsed))
                                            AddToLog($"Соединение с сервером восстановлено: {m.connectionSettingsUID}");

                                    // An entry may already exist for this model. It is overwritten
                                    // because Add would throw on a duplicate key.
                                    lock (_info)
                                    {
                                        var mdl = new nmProtocolPoint.AditionalInfo.Model(m, new DateTime().NowUTC());
                                        if (_info.Models.ContainsKey(m.ID))
                                        {
                                            AddToLog($"WARNING! RunNextModelInternal._info.Models.Add. Похоже, уже добавили раньше (преждевременно) или не удалили: id = {m.ID}, модель: '{m.Name}'. Реинициализировать.");
                                            _info.Models[m.ID] = mdl;
                                        }
                                        else
                                        {
                                            _info.Models.Add(m.ID, mdl);
                                        }
                                    }
                                    // A cached model is marked Worked without a run. iConnectRes
                                    // stays 0, so neither the error path nor the cache saving
                                    // below happens for it.
                                    if (lornetroModelCalculationState.Cached == m.CalculationState)
                                    {
                                        AddToLog("Model " + m.ID.ToString() + " cached. skip model run. Core: " + this.CoreName + ". Connection: " + m.connectionSettingsUID);
                                        m.CalculationState = lornetroModelCalculationState.Worked;
                                    }
                                    else
                                    {

                                        AddToLog("Model " + m.ID.ToString() + " Model run. Core: " + this.CoreName + ". Connection: " + m.connectionSettingsUID);
                                        // Set before RunModel so that later passes do not launch
                                        // the same model again while it runs.
                                        m.CalculationState = lornetroModelCalculationState.Worked;

                                        // The start time is stored as positive ticks.
                                        // ModelAbnormalElapsedSeconds expects a negative value
                                        // here by the time the model is marked abnormal.
                                        m.TimeTicksTracker = new DateTime().NowUTC().Ticks;

                                        iConnectRes = RunModel(m, ainParams, reusedModelResult);

                                        // RunModel uses the same result convention as
                                        // ConnectToModelServer.
                                        if (0 < iConnectRes)
                                            return true;

                                        if (0 > iConnectRes)
                                        {
                                            // т.е. если соединение к моменту вызоыва метода ConnectedToModelServer (на предыдущем шагу),  закрыто
                                            // то ждем переотсоединения -  очищать не надо
                                            // но если нормальный коннект и притом ошибка, то нормально обрабатываем ее и закрываем соединение
                                            if (m_nClnt.Connected(lornetroConnectionInfoHelper.IpFromUID(m.connectionSettingsUID)))
                                            {
                                                AddToLog(string.Format("ERROR! RunModel ret < 0 ({0}, {1}), IsTerminatedState: {2}", CoreName, m.Name, IsTerminatedState));
                                                m_pmBraker.AbortImmediately();
                                                return false;
                                            }
                                            lock (_info)
                                            {
                                                _info.Models.Remove(m.ID); // если разрыв, чтобы не делала модель отдых
                                            }
                                        }
                                        else
                                        {
                                            // Only a successful run saves the current call to the
                                            // cache. A save failure is thrown to the outer catch,
                                            // which reports it and returns false.
                                            if (!lornetroCache.SaveCurrentCall(m_ProjInfo, (int)CoreNumber, _callIndex, m_Log))
                                            {
                                                AddToLogAssertIf("RunNextModelsInternal. SaveCurrentCall. Cache saving error", true);
                                                throw new Exception("Cache saving error");
                                            }
                                        }
                                    }
                                }
                                // Reached when connecting failed or threw, or when RunModel failed
                                // after the connection had dropped.
                                if (0 > iConnectRes)
                                {
                                    AddToLog(string.Format("ERROR! Нет соединения с узлом '{0}' для модели '{1}' (id: {2})", CoreName, m.Name, m.ID));
                                    System.Threading.Thread.Sleep(100);

                                    // Считаем, что соединение потеряно и помечаем IP адрес узла как недоступный
                                    // В будущем невозможным будет запуск на расчет моделей со всеми узлами которых совпадают с данным, если все они оказались в DisconnectedServers
                                    // Соответствующие модели не будут забираться в работу, будут сохранены в список NonCalculatedModels. По окончании расчетов будет
                                    // отображено сообщение об отмене расчетов
                                    lock (DisconnectedServers)
                                        DisconnectedServers.TryAdd(m.connectionSettingsUID, (new DateTime().NowUTC(), false));

                                    // Action 1001 carries the model id, connection UID and last
                                    // client error code. A false answer stops the whole
                                    // calculation, and these flags make GetRunModelEnabled and
                                    // WaitCalc end their loops.
                                    if (!RaiseCanDoAction(1001, new ValueTuple <int, string, int > ((int)m.ID, m.connectionSettingsUID, m_nClnt.LastErrorInfo.ErrCode))) {
                                        m_pmBraker.AbortImmediately();
                                        _bStopCalcFlag = isCalcIterEnd = m_bTermAfterCalcEnd = true;
                                        return false;
                                    }

                                    // For a local server the local calculation service is started
                                    // again and given 3 s. The model keeps its state, so the next
                                    // pass tries it again.
                                    if (lornetroConnectionInfoHelper.IsLocalConnection(lornetroConnectionInfoHelper.IpFromUID(m.connectionSettingsUID)))
                                    {   
                                        AddToLog("RunNextModels: ЗАПЛАТКА! Реактивация локального агента после неудачной попытки соединения, модель id:" + m.ID.ToString());
                                        nmShared.nmCalcService.Start();
                                        System.Threading.Thread.Sleep(3000);
                                        AddToLog("RunNextModels: После заплатки, модель id:" + m.ID.ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                // All models of the current call are finished. Ending the iteration here makes
                // RunNextModels leave its loop after this return.
                if (!isCalcIterEnd && isCurrentCallFinished())
                {
                    AddToLog("AfterCalcModel: Расчет точки завершен 2");
                    isCalcIterEnd = true;

                    nmThreadHlpr.GCCollect();

                    return true;
                }
            }
            catch (Exception e)
            {
                AddToLog("RunNextModelsInternal.", e, true);
                // This is a one-shot flag. It is cleared and the iteration ends with the exception
                // only logged, without any dialog.
                if (m_bExceptNotCorrect)
                {
                    m_bExceptNotCorrect = false;
                    isCalcIterEnd = true;
                    AddToLog("m_bExceptNotCorrect");
                    return false;
                }

                // The code, caption, model, file and parameter reported below are taken from this
                // wrapper.
                nmException e1 = new nmException(e);

                string sMessageAfterFn = null;
                // Any nonzero code gets the model and file prefix. With code 0 the message is
                // built only in the else branch.
                if (0 != e1.Code)
                {
                    sMessageAfterFn = string.Format(nmMUISupport.csModelErrMessagePrefix, e1.ModelName, e1.FileName);
                }

                // Only an empty caption is replaced; a null caption is passed on unchanged.
                if ("" == e1.CaptionText)
                {
                    e1.CaptionText = nmMUISupport.nmMainCtlGenErrCaption;
                }

                // Code -1 goes to the abnormal-point dialog and does not abort. Every other code
                // shows an error box with the stack trace and aborts.
                if (-1 == e1.Code)
                {
                    sMessageAfterFn += e.Message;
                    DialogConfirmAbnormalPoint(
                        e1.Code,
                        e1.CaptionText,
                        sMessageAfterFn,
                        e1.ModelName,
                        e1.FileName,
                        e1.ParamName,
                        e1.RefPoint,
                        null);
                }
                else
                {
                    sMessageAfterFn = nmMUISupport.nmMainCtlRunModelErr + e.Message.ToString() + " stack: " + e.StackTrace;
                    ShowMessageBoxErr(sMessageAfterFn, nmMUISupport.nmMainCtlRunModelErrCaption);

                    m_pmBraker.AbortImmediately();
                }

                AddToLog(sMessageAfterFn, e, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Запускает очередные модели расчета на выполнение.
        /// Работает в цикле проверяет необходимость запуска очередных моделей для новых сочетаний N и Time
        /// до тех пор пока CheckRunModelEnabled возвращает true
        /// </summary>
        protected bool RunNextModels()
        {
            AddToLog("RunNextModels: begin");//for debug net
            bool bRes = true;
            // Waits with no time limit while a server timeout is being handled.
            while (m_ServerTimeoutWaiting != null)
            {
                nmThreadHlpr.WaitMSec(50, true);
            }
            // The pass is repeated every 100 ms until it fails or the run is no longer enabled. A
            // pass that ends the iteration stops this loop through isCalcIterEnd.
            while (bRes && CheckRunModelEnabled("RunNextModels:",
                                                false)//если нет соединения с сервером команд, то выходим из потока
                  )
            {
                bRes = RunNextModelsInternal();
                nmThreadHlpr.WaitMSec(100, true);
            }
            AddToLog(string.Format("RunNextModels: end ({0})",bRes));//for debug net
            return bRes;
        }

        /// <summary>
        /// Состояние возможности полноценно исполнять расчет
        /// </summary>
        protected bool GetRunModelEnabled(bool bCheckExistNetworkPart)
        {
            // This switch overrides every stop flag, including an immediate abort.
            if (IgnoreCheckRunModelEnabled)
            {
                return true;
            }
            else
            {
                // With bCheckExistNetworkPart true the network client must also exist; with false
                // it may be null.
                return (false == _bStopCalcFlag
                        && false == isCalcIterEnd
                        && false == m_bIsTerm
                        && false == m_bTermAfterCalcEnd
                        && !m_pmBraker.IsAbortImmediately
                        && false == m_bTerminateAllModelsRuning
                        && (null != m_nClnt || (false == bCheckExistNetworkPart)));
            }
        }

        /// <summary>
        /// Проверяет, пенхта возможность полноценно исполнять расчет
        /// </summary>
        protected bool CheckRunModelEnabled(string sLog, bool bCheckExistNetworkPart)
        {
            // First waits for an open dialog and for network error handling, with no time limit,
            // so the flags read next include what those decided.
            WaitEndDialog();
            WaitEndNetworkErrorHandling();

            bool bRes = GetRunModelEnabled(bCheckExistNetworkPart);

            if (false == bRes)
            {
                AddToLog(sLog + " Выполнение прервано (!RunModelEnabled).");
            }
            return bRes;
        }
        protected bool CheckRunModelEnabled(string sLog)
        {
            // The default requires the network client to exist.
            return CheckRunModelEnabled(sLog, true);
        }
        /// <summary>
        /// Ожидает пока закончится выполнение модели ли ее расчет будет прерван.
        /// </summary>
        protected void WaitCalc(long iTimeOut)
        {
            // Waiting continues after the calculation stops while a dialog, message box or network
            // error handling is active, so their outcome is seen before the breaker is touched.
            while (
                        (false == _bStopCalcFlag
                        && false == isCalcIterEnd
                        && false == m_pmBraker.IsAbortImmediately
                        && false == m_bTermAfterCalcEnd
                        )
                        || m_bOnNtwrlErrRuning 
                        || m_bDialogRunning
                        || nmWinControls.nmMessageBox.IsShowing
                  )
            {
                nmThreadHlpr.WaitMSec(iTimeOut);
            }

            // On stop or abort the breaker is unlocked until no lock remains, since it may be
            // locked more than once. Otherwise control passes to the user wait.
            if (_bStopCalcFlag || m_pmBraker.IsAbortImmediately)
            {
                while (m_pmBraker.Locked())
                {
                    m_pmBraker.UnLock();
                }
            }
            else
            {
                m_pmBraker.WaitUser();
            }
        }

        /// <summary>
        /// Ожидает завершения запущенных диалоговых окон (например сообщения об ошибке).
        /// </summary>
        protected void WaitEndDialog()
        {
            while (m_bDialogRunning == true)
            {
                nmThreadHlpr.WaitMSec(50, true);
            }
            return;
        }

        protected void WaitEndNetworkErrorHandling()
        {
            while (m_bOnNtwrlErrRuning)
            {
                nmThreadHlpr.WaitMSec(50, true);
            }
            return;
        }

        /// <summary>
        /// Ожидает разблокирования возможности работы с протоколом  (если явл GUI расчета)
        //  nmProjInfoCls::m_lckTmpProjInfo (только для  nm_UnknownType)
        /// </summary>
        /// <returns>True - снятие блокировки - ок, False - снятие блокировки отменено</returns>
        protected bool WaitGuiCalcProtocolLoadUnlock()
        {
            while (m_ProjInfo.LockObject.IsLocked(nmProjInfoLockType.TmpProjInfo))
            {
                // When CanWait is false the wait ends and returns false even though the lock is
                // still held.
                if (!CanWait())
                {
                    AddToLog("WaitGuiCalcProtocolLoadUnlock - ожидание прервано, отменить действие (CanWait == FALSE)");
                    return false;
                }
                nmThreadHlpr.WaitMSec(50, true);
            }
            return true;
        }
#endif


        #region Код запускающий нативную модель расчета через код ipcCore
#if false // repeat of nmThreadCoreCls.NextModelsAndErrors.cs
        private string ModelAbnormalIP(nmModelInfo m)
        {
            // The IP inside the connection UID takes precedence over m.IP.
            if (null != m.connectionSettingsUID)
                return nmShared.lornetroTCPConnectionInfo.IpFromUID(m.connectionSettingsUID);
            return m.IP;
        }


        private int ModelAbnormalElapsedSeconds(nmModelInfo m)
        {
            AddToLogAssertIf("ModelAbnormalElapsedSeconds. Не указана моодель.", m == null);
            AddToLogAssertIf("ModelAbnormalElapsedSeconds. Значение в трекере времени на момент установки в абнормал должно быть отрицательным!", m.TimeTicksTracker >= 0);
            // For code -13 the elapsed time comes from the model's time fields. For example, 1 d 2
            // h 3 min 4 s gives (24+2)*3600 + 3*60 + 4 = 93784.
            if (_abnormal != null && _abnormal.Info != null && -13 == _abnormal.Info.Code)
                return (m.Days * 24 + m.Hours) * 60 * 60 + m.Minutes * 60 + m.Secunds;
            // Otherwise the tracker holds negative ticks, and negating them gives the duration,
            // rounded to even. For example, -25 000 000 ticks is 2.5 s and gives 2, while -35 000
            // 000 gives 4.
            return (int)Math.Round(new TimeSpan(-m.TimeTicksTracker).TotalSeconds); // находим разницу
        }
#endif
        #endregion Код запускающий нативную модель расчета

        #region Код обработки модели типа "Цикл"




        #region Вспомогательные функции для моделей типа "Цикл", используемые в ProcessLoopModel


#if false // repeat of nmThreadCoreCls.RunModelAndLoop.cs, nmThreadCoreCls.NextModelsAndErrors.cs
        /// <summary>
        /// Removes from TmpProjInfo the values produced inside the loop: every output param of the
        /// loop models, every input fed from within the loop, and every back-transfer target.
        /// </summary>
        private void ClearInternalLoopTransfers(nmModelInfo loopElem)
        {

            foreach (var id in loopElem.LoopModels)
                foreach (nmDataFileInfo df in m_ProjInfo.Models[id].OutFiles)
                    foreach (nmFileParamInfo fp in df.Params)
                        m_ProjInfo.TmpProjInfo.OutParams.Remove(fp.ID);

            var intReallyOuterInParams = m_ProjInfo.CollectTransfersSources(loopElem.LoopModels.ToArray(), true, false, false);
            //удаляем внутренние входные параметры в LoopModels
            foreach (var m in intReallyOuterInParams)
            {
                var idDownModel = m.Key;

                var downModel = m_ProjInfo.IdToModel(idDownModel) as nmModelInfo;

                // Only pairs where both the receiving model and the model of the input id lie
                // inside the loop are cleared. Inputs fed from outside keep their values.
                if (!loopElem.LoopModels.Contains(downModel.ID))
                    continue;

                foreach (var inputParamId in m.Value)
                {
                    if (!loopElem.LoopModels.Contains(m_ProjInfo.IdToModel(inputParamId).ID))
                        continue;
                    m_ProjInfo.TmpProjInfo.InParams.Remove(inputParamId);                    
                }
            }

            foreach (var p in loopElem.LoopBackTransferParams)
                m_ProjInfo.TmpProjInfo.InParams.Remove(p.Value);
        }

        /// <summary>
        /// Сохраняем результат итерации в файл, указанный в LoopStorageFile
        /// Включает подготовку строк для вывода
        /// </summary>
        private int DoLoop_StoreData(nmModelInfo loopElem, int iteratorValue, string formula, string formulaCompleted)
        {
            string s = loopElem.LoopStorageFile;
            // With no storage file configured, nothing is written and the loop goes on.
            if (string.IsNullOrWhiteSpace(s))
                return 0;
            String folder = Path.GetDirectoryName(s);
            // The folder must exist; AppendAllText creates the file itself on the first write.
            if (!Directory.Exists(folder))
            {
                ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_NoLoopTmpResultsFolder_Err_Msg, loopElem.Name, Path.GetDirectoryName(s)));
                return -1;
            }
            // Every core except core 0 writes to its own file. For example, results.txt with
            // _uiCoreID 2 becomes results_Core3.txt.
            if (_uiCoreID > 0)
                s = Path.Combine(folder, Path.GetFileNameWithoutExtension(s) + "_Core" + (_uiCoreID + 1).ToString() + Path.GetExtension(s));

            StringBuilder headerText = new StringBuilder();
            StringBuilder valuesText = new StringBuilder();
            valuesText.AppendFormat("{0}\t{1}\t", iteratorValue, nmLog.NowString);
            // The header (a blank line, the protocol point name and the column titles) is written
            // only with iteration 1, before its values, in the same append.
            if (1 == iteratorValue)
            {
                headerText.AppendLine("");
                headerText.AppendLine(CurrentProtocolPointUniqName);
                headerText.AppendFormat("{0}\t{1}\t", "N", "Computation Time");
            }
            // Column order is N, time, task in params, task out params, then the filled-in
            // formula. Only text and double values are written, anything else as "none", and
            // numbers use the current culture's decimal separator.
            foreach (nmInTaskParamInfo parInfo in m_ProjInfo.SharedSynchronizedTask.InParams)
            {
                // A lookup that throws leaves this parameter out of both the row and the header.
                try
                {
                    var pInfo = m_ProjInfo.IdToFileParam(parInfo.RefID); // в задаче входной параметр - входной параметр модели               
                    var p = m_ProjInfo.TmpProjInfoParamGet(parInfo.RefID); // тут значения меняются в исполнении модели
                    valuesText.AppendFormat("{0}\t", p != null && p.Val != null && (nmVarType.TX == p.Val.vt || nmVarType.DBL == p.Val.vt) ? nmVariantHelper.ToString(p.Val, System.Globalization.CultureInfo.CurrentCulture) : "none");
                    if (1 == iteratorValue)
                        headerText.AppendFormat("{0}({1})\t", m_ProjInfo.GetStringID(parInfo), pInfo.Name);
                }
                catch (Exception) { }
            }
            foreach (nmOutTaskParamInfo parInfo in m_ProjInfo.SharedSynchronizedTask.OutParams)
            {
                try
                {
                    var pInfo = m_ProjInfo.IdToFileParam(parInfo.RefID); // в задаче выходной параметр - выходной параметр модели
                    var p = m_ProjInfo.TmpProjInfoParamGet(parInfo.RefID); // тут значения меняются в исполнении модели
                    valuesText.AppendFormat("{0}\t", p != null && p.Val != null && (nmVarType.TX == p.Val.vt || nmVarType.DBL == p.Val.vt) ? nmVariantHelper.ToString(p.Val, System.Globalization.CultureInfo.CurrentCulture) : "none");
                    if (1 == iteratorValue)
                        headerText.AppendFormat("{0}({1})\t", m_ProjInfo.GetStringID(parInfo), pInfo.Name);
                }
                catch (Exception) { }
            }
            valuesText.Append(formulaCompleted);
            if (1 == iteratorValue)
                headerText.Append(formula);
            if (1 == iteratorValue)
                headerText.AppendLine("");
            headerText.AppendLine(valuesText.ToString());
            try
            {
                // Encoding.Default is the system ANSI code page, so the file encoding depends on
                // the machine.
                File.AppendAllText(s, headerText.ToString(), Encoding.Default);
            }
            catch (Exception err)
            {
                ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_LooopTmpResultsSaveErr_Msg, loopElem.Name, Path.GetDirectoryName(s),
                    err.Message));
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Проверяет условие выполнения очередной итерации, выполнняя формулу в loopElem.LoopConditionParam.PredefinedValue, а также
        /// подготавливает информацию по формуле для протокола формулу, подставляя конкретные значения, с котоыми формула выполняется 
        /// (соответствующие входные параметры не обнулены при необходимости разрыва итераций, но изменены для следующей итерации здесь же)
        /// Наличие входных параметров не проверяется! при расчете алгоритма их не должно быть пустыми, для ыполнения очередной итерации формула 
        /// что-то может получить. Расчет задачи не должен быть начат, если задачаа некорректно сформирована
        /// </summary>
        /// <param name="loopElem">Модел типа Loop для которой проверяем условие выполнения</param>
        /// <param name="iteratorValue">На выходе - номер выполняемой итерации N</param>
        /// <param name="loopExit">На выходе - признак необходимости прекращения итераций</param>
        /// <param name="formula">Неподставленная формула условия прекращения итераций</param>
        /// <param name="formulaCompleted">
        /// На входе - формула, исходзная. На выходе - в формуле вместо имени входного/выходного параметра подставлено его значение</param>
        /// <returns>Код для родительской функции. 0 - Функция выполнена ок, продолжаем расчет</returns>
        private int DoLoop_CheckCondition(nmModelInfo loopElem, out int iteratorValue, out bool loopExit, out string formula, out string formulaCompleted)
        {
            double formulaValue;
            nmParamValue curResult = (nmParamValue)m_ProjInfo.TmpProjInfoParamGet(loopElem.LoopIteratorParam.ID);
            // The iterator is stored as a double and truncated, so 3.0 gives N = 3.
            iteratorValue = (int)curResult.Val.dbl;
            formula = loopElem.LoopConditionParam.PredefinedValue;
            try
            {
                // The formula is evaluated for the next iteration, N + 1.
                formulaValue = m_ProjInfo.FillInternalOutParam(loopElem, formula, iteratorValue + 1, out formulaCompleted);
                // The value is truncated toward zero before the test, so 0.7 and -0.5 both end the
                // loop while 1.2 continues.
                loopExit = (((long)formulaValue) == 0);
            }
            catch (Exception err)
            {
                // A formula error ends the loop and returns -1, with formulaCompleted set to null.
                loopExit = true;
                formulaCompleted = null;
                AddToLogAssertIf("ERROR! DoLoop. Condition formula error. Loop elem: \"" + loopElem.Name + "\"; message: "
                    + err.Message + "\r\n" + err.StackTrace, !IsTerminatedState);
                ShowMessageBoxErr(string.Format(nmMUISupport.cs_nmThreadCore_LooopConditionsErr_Msg, loopElem.Name, err.Message));
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Removes every output value of the loop models and undoes internal transfers, so each
        /// iteration starts without the previous iteration's results.
        /// </summary>
        private void DoLoop_ClearOutputs(Dictionary<uint, nmModelInfo> loopModels)
        {
            nmParamValueCln resetItems = new nmParamValueCln();

            foreach (var m in loopModels)
            {
                foreach (nmDataFileInfo df in m.Value.OutFiles)
                    foreach (nmFileParamInfo infoParam in df.Params)
                    {
                        nmParamValue Result = new nmParamValue();
                        Result.RefID = infoParam.ID;
                        resetItems.Add(Result);
                    }
                // сортируем трансферные файлы, удаляем обратный трансфер
                foreach (nmDataFileInfo df in m.Value.InFiles)
                    if (df.nmdfiTransferFile != null)
                        foreach (var owner in loopModels)
                            if (owner.Value.OutFiles.IndexOf(df.nmdfiTransferFile) >= 0)
                            {
                                // The transfer's data path moves to the receiving file, and the
                                // transfer itself is emptied with its set of loaded models reset.
                                df.FileDataPath = df.nmdfiTransferFile.FileDataPath;                        
                                df.nmdfiTransferFile.FileDataPath = null;
                                df.nmdfiTransferFile.FileLoadedForModels = new HashSet<uint>();
                            }
            }
            m_ProjInfo.TmpProjInfoParamsRemove(resetItems, false);// если разрыв, чтобы не делала модель отдых
        }

        /// <summary>
        /// При следующей итерации копирует выходные параметры BackTransferParams в LoopBackTransferFiles
        /// записывает результат предыдущей итерации и сбрасывает кэш для моделей LoopModels
        /// </summary>
        private int DoLoop_Back(nmModelInfo loopElem)
        {
            // Each back-transfer maps a source param id (Key) to a target input id (Value). The
            // type, double and string are copied into a new value.
            nmParamValueCln resetItems = new nmParamValueCln();

            foreach (var b in loopElem.LoopBackTransferParams)
            {
                nmParamValue Val = m_ProjInfo.ParamFromTmpProjInfo(b.Key, true);
                nmParamValue Result = new nmParamValue();
                Result.RefID = b.Value;
                Result.Val.dbl = Val.Val.dbl;
                Result.Val.s = Val.Val.s;
                Result.Val.vt = Val.Val.vt;
                resetItems.Add(Result);
            }
            m_ProjInfo.TmpProjInfoInParamsSetRange(resetItems, _callIndex);// если разрыв, чтобы не делала модель отдых

            foreach (var fp in loopElem.LoopBackTransferFiles)
            {
                // Key is the source data file and Value is the target file. When the target has a
                // transfer file, the data goes into that transfer file instead.
                var backTransferSource = m_ProjInfo.IdToDataFile(fp.Key);
                // Переносим fd из backTransferSource в destOriginalFile, создаем трансфер                

                nmDataFileInfo origin = m_ProjInfo.IdToDataFile(fp.Value);
                nmDataFileInfo destOriginalFile = origin;
                if (origin.nmdfiTransferFile != null)
                    origin = origin.nmdfiTransferFile;

                origin.FileDataPath = backTransferSource.nmdfiTransferFile.FileDataPath;
                // The file counts as already loaded for the loop and all of its models.
                origin.FileLoadedForModels = new HashSet<uint>();
                lock (loopElem.LoopModels)
                {
                    origin.FileLoadedForModels.Add(loopElem.ID);
                    foreach (var lm_id_ in loopElem.LoopModels)
                        origin.FileLoadedForModels.Add(lm_id_);
                }

                if (destOriginalFile.nmdfiTransferFile == null) // если destOriginalFile не трансфер, то прем  имеющийся там контент. Если трансфер, то пока dfi = null
                {
                    var fileOwner = m_ProjInfo.IdToModel(origin.ID);
                    try
                    {
                        // в файле origin по ссылке FileDataPath может находиться файл трансфера
                        // этот файл мы только что загрузили. А исходный файл хранится в backTransferSource.FileDataPath
                        // мы получим только этот трансфер и хранить не будем (хранится только origin)

                        string fileText;
                        // A failed load or an exception returns -1 at once, leaving the remaining
                        // pairs and the clearing below undone.
                        if (false == m_ProjInfo.FileLoad(fileOwner, origin.FileDataPath, origin.Encoding, null, out fileText, false))
                            return -1;
                        // Если файл содержит исходный файл а не трансфер - трансфер не загрзится, сделать проверку можно как в m_ProjInfo.LoadTransferedDataFiles
                        nmParamValueCln curInParams = m_ProjInfo.ParamsFromFileTextInternal(fileOwner, origin, fileText, true, false);
                        m_ProjInfo.TmpProjInfoInParamsSetRange(curInParams,_callIndex);

                    }
                    catch (Exception e)
                    {
                        var origOwner = m_ProjInfo.IdToModel(backTransferSource.ID);
                        nmMessageBox.ShowError(null, string.Format(nmMUISupport.csDoLoop_Back_ErrMsgFormat, origOwner.Name, backTransferSource.Name, fileOwner.Name, origin.Name, e.Message), nmMUISupport.csDoLoop_Back_ErrCaption);
                        return -1;
                    }
                }
                SendInFile(m_ProjInfo.IdToModel(fp.Value), destOriginalFile);
            }

            // Source paths are cleared only after every target has been filled.
            foreach (var p in loopElem.LoopBackTransferFiles)
                m_ProjInfo.IdToDataFile(p.Key).FileDataPath = null;

            return 0;
        }

        private int DoLoop_RecalcDependends(Dictionary<uint, nmModelInfo> loopModels)
        {
            // Only a task calculation has dependent params; other calculation types return success
            // without changes.
            if (this.CalcType != nmCalcType.Task)// Если это не задача.
                return 0;

            bool oldProtocolPointEmpty;
            bool oldProtocolPointFilled;

            // Both loops below index oldProtocolPoint.InParams with the same i as
            // theTask.InParams, so the two lists must be in the same order.
            var oldProtocolPoint = m_ProjInfo.ProtocolFillFromTmpProjInfo(out oldProtocolPointEmpty, out oldProtocolPointFilled);            

            nmParamValueCln itemsToReset = new nmParamValueCln();

            var theTask = m_ProjInfo.Tasks.SelectedTask;
            
            for (int i = 0; i < theTask.InParams.Count; i++)
            {
                var cur = theTask.InParams.Item(i);
                if (nmInTaskParamType.InModelParam != cur.Type)
                    continue;

                var prop = m_ProjInfo.IdToFileParam(cur.RefID);
                var owner = m_ProjInfo.IdToModel(prop.ID);

                if (nmModelTypeGuides.Loop != owner.ModelTypeGuid)
                    continue;
                if (owner.LoopIteratorParam.ID != cur.RefID)
                    continue;
                // A loop iterator's task formula is replaced by its current value as an integer,
                // so 3.0 gives "3". The entry must hold a boxed double or the cast throws.
                cur.Formula = ((int)(double)((object[])oldProtocolPoint.InParams)[i]).ToString();
            }


            for (int i = 0; i < theTask.InParams.Count; i++)
            {
                var cur = theTask.InParams.Item(i);
                if (nmInTaskParamType.InModelParam != cur.Type)
                    continue;

                // Back-transfer targets and iterators of loop models in loopModels keep their
                // values; every other model in param is recalculated.
                bool isLoopParam = false;
                foreach (var kvp in loopModels)
                {
                    var model = kvp.Value;
                    if (nmModelTypeGuides.Loop != model.ModelTypeGuid)
                        continue;

                    if (model.LoopBackTransferParams.ContainsValue(cur.RefID) || model.LoopIteratorParam.ID == cur.RefID)
                    {
                        isLoopParam = true;
                        break;
                    }
                }
                if (isLoopParam)
                    continue;

                nmFileParamInfo prop = m_ProjInfo.IdToFileParam(cur.RefID);

                string Error;
                // The first formula error stops the recalculation, and none of the values
                // collected so far are applied.
                if (!m_ProjInfo.FillDependentInParam(prop, theTask, oldProtocolPoint, i, out Error))
                {
                    ShowMessageBoxErr(Error, nmMUISupport.csParamFormulaCalcErrCaption);
                    return -1;
                }
                itemsToReset.Add(new nmParamValue(prop.ID, new nmVariant((double)((object[])oldProtocolPoint.InParams)[i])));
            }

            m_ProjInfo.TmpProjInfoInParamsSetRange(itemsToReset,
                                                    -1 // если страый вызов - то совершается не сохранение
                                                   ); // если разрыв, чтобы не делала модель отдых
            return 0;
        }

        /// <summary>
        /// Prepares the next iteration in order: clear outputs, feed back values and files,
        /// recalculate dependent inputs, refill loop transfers, then reset the states.
        /// </summary>
        private int DoLoop_Next(nmModelInfo loopElem, Dictionary<uint, nmModelInfo> loopModels)
        {
            DoLoop_ClearOutputs(loopModels);

            var resInThis = DoLoop_Back(loopElem);

            // A failure returns before the states are reset, so the loop models are not launched
            // again.
            if (resInThis != 0)

                return resInThis;

            resInThis = DoLoop_RecalcDependends(loopModels);
            if (resInThis != 0)
                return resInThis;

            lock (loopElem.LoopModels) m_ProjInfo.ModelTransferParamsFill(loopElem, _callIndex); // соединяем выходные параметры петли и входные параметры петли 

            // The reset comes last. State None makes RunNextModelsInternal launch these models on
            // a later pass once their inputs are present.
            foreach (var m in loopModels)
            {
                AddToLog("Model " + m.Key.ToString() + " None, " + this.CoreName);
                m.Value.CalculationState = lornetroModelCalculationState.None;
            }
            return 0;
        }


        private int DoLoop_Exit(nmModelInfo loopElem, int iteratorValue)
        {
            // The condition param receives the final iterator value.
            m_ProjInfo.TmpProjInfoParamSetValue(
                loopElem.LoopConditionParam.ID,
                iteratorValue,_callIndex);

            m_ProjInfo.ProjTransferParamsFill(loopElem.ID, _callIndex); // copies all foolowing control inParams directed from petle's  intParams and outParams 

            var downLoopModel = m_ProjInfo.FindDownLevelLoopForThisModel(loopElem.ID);
            HashSet<uint> LoopFileTransferForCurModell = null;
            // If FindDownLevelLoopForThisModel finds a loop, full-copy files count as loaded for
            // it and its models. Otherwise their sets become null.
            if (downLoopModel != null)
            {
                LoopFileTransferForCurModell = new HashSet<uint>();
                LoopFileTransferForCurModell.Add(downLoopModel.ID);
                lock (downLoopModel.LoopModels)
                {
                    foreach (var loopAlgoModelId in downLoopModel.LoopModels)
                        LoopFileTransferForCurModell.Add(loopAlgoModelId);
                }
            }

            var lModels = new List<nmModelInfo>();
            lModels.Add(loopElem);
            lock (loopElem.LoopModels)
            {
                foreach (var mId in loopElem.LoopModels)
                    lModels.Add(m_ProjInfo.Models[mId]);
            }

            // This applies to the loop element and every model inside it, for both in and out
            // files copied in full.
            foreach (var m in lModels)
            {
                foreach (nmDataFileInfo infileList in m.InFiles)
                    if (infileList.bCopyFullFile)
                        infileList.FileLoadedForModels = LoopFileTransferForCurModell;
                foreach (nmDataFileInfo outfileList in m.OutFiles)
                    if (outfileList.bCopyFullFile)
                        outfileList.FileLoadedForModels = LoopFileTransferForCurModell;
            }

            AddToLog("Model " + ((int)loopElem.ID).ToString() + " Finished 5, " + this.CoreName);
            // Once marked Calculated, the loop is not started again by RunNextModelsInternal in
            // this iteration.
            loopElem.CalculationState = lornetroModelCalculationState.Calculated;
            m_nClnt_AfterCalcModel(null, (int)loopElem.ID);
            return 0;
        }
#endif
        #endregion Вспомогательные функции для моделей типа "Цикл", используемые в ProcessLoopModel
        #endregion Код обработки модели типа "Цикл"
    }
}
