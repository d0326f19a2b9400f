using System;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections.Concurrent;

using nmMUI;
using nmShared;
using nmShared2;

using iosoLog;

using nmOptimizerLib;
using nmProjInfo;


using nmTextView;
using nmWinControls;
using nmSharedConst;
using nmThreadCore;


using COMNtwrkHlprLibLib;
using AMDataIn = nmOptimizerLib.AMDataIn;
using AMAnInVal = nmOptimizerLib.AMAnInVal;
using Windows7.DesktopIntegration;


namespace nmCore
{
    /// <summary>
    /// Основной класс координации вычислений.
    /// </summary>
    public partial class nmCoreCls
    {
#if false // repeat of nmCore.cs (RvgrType, which is built)
        #region Остановка одной задачи при избыточности ядер при смене состава станций

        /// <summary>
        /// Логические типы модификаций.
        /// </summary>
        public enum RvgrType
        {
            /// <summary>
            /// Неизвестный, задается при инициализации.
            /// </summary>
            rtUnknown = 0,
            /// <summary>
            /// Модификация через полное удаление.
            /// </summary>
            rtTotalRemove
            ,
            /// <summary>
            /// Модификация через частичное удаление.
            /// </summary>
            rtPartRemove
            ,
            /// <summary>
            /// Модификация через пересмотр.
            /// </summary>
            rtRevize
        } // RvgrType

        #endregion
#endif


        private bool DoVerbTaskRunInternal(Control wndOwner)
        {
            AddToLog2("DoVerbTaskRunInternal");
            // Run state is reset before the early exits, so even a rejected start leaves the
            // counters cleared.
            _old_odoOutOptData_arrCalculatedPoints_Length = 0;
            m_bDoVerbUserBreak = false;
            ReinitCalcInfo();
            WindowOwner = wndOwner;

            AddToLog("DoVerbTaskRunInternal 1");
            if (!ProjExists || IsRunning) return false;

            AddToLog("DoVerbTaskRunInternal 2");
            if (!CheckProjectReadonly()) return false;

            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            // Algorithms other than IOSO cannot resume from an existing protocol and need a
            // separate parallel executable to run in parallel mode.
            if (task.Algorithms.CurrentAlgID != nmTaskAlgorithms.IOSOAlgID)
            {
                if (ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0)
                {
                    ShowMessageBoxErr("Алгоритм оптимизации не поддерживает продолжение расчета. Модифицируйте задачу для удаления текущего протокола, и начните расчет заново.", "Ограничение алгоритма оптимизации ");
                    DoVerbBreakInternal(true);
                    return false;
                }
                if ("" == task.Algorithms.CurrentAlg._ParallelExeName && m_ProjInfo.Mode == nmProjectMode.Parallel)
                {
                    ShowMessageBoxErr("Алгоритм оптимизации не поддерживает режим параллельных вычислений.", "Ограничение алгоритма оптимизации ");
                    DoVerbBreakInternal(true);
                    return false;
                }
            }

            AddToLog("DoVerbTaskRunInternal 3");
            if (!CheckLicenseLimit(true))
            {
                DoVerbBreakInternal(true);
                return false;
            }

            AddToLog("DoVerbTaskRunInternal 4");
            if (!CheckBeforeTaskRun())
            {
                DoVerbBreakInternal(true);
                return false;
            }

            AddToLog("DoVerbTaskRunInternal 5");
            if (!StartCache(true))
            {
                DoVerbBreakInternal(true);
                return false;
            }

            // Once the service has started, every later failure stops it again before breaking.
            StartService();

            AddToLog("PingCPUMasterNodes");
            if (!PingCPUMasterNodes())
            {
                AddToLog("return !PingCPUMasterNodes");
                StopService();
                DoVerbBreakInternal(true);
                return false;
            }

            AddToLog("CheckCalcModuleVersions");
            if (!CheckCalcModuleVersions())
            {
                AddToLog("return !CheckCalcModuleVersions");
                StopService();
                DoVerbBreakInternal(true);
                return false;
            }

            if (!CalcNodeInit(nmCalcType.Task))
            {
                StopService();
                DoVerbBreakInternal(true);
                return false;
            }

            AddToLog("m_pmBraker.Init");
            m_pmBraker.Init();
            m_CalcType = nmCalcType.Task;
            ProjTmpInfoClear();
            // A new index cache is created for each run, so string IDs from an earlier run are not
            // reused.
            task._StringIDIndexCache = new ConcurrentDictionary<string, int>();

            nmWindowsFormsExtensions.SetTaskbarProgressState(FormFromControl(WindowOwner), Windows7Taskbar.ThumbnailProgressState.Normal);
            nmWindowsFormsExtensions.Status = nmMUISupport.IOSO_CalcStationStatus_Running;
            nmWindowsFormsExtensions.CalcStatusMessage = "";

            alCompletedPointsClear();
            alCompletedPointsCacheClear();

            _startCoreNumber = 0;
            iosoExternalManagement2.ReportFileProtocolMapSave(true);
            StartOptimizer(false);
            // StartOptimizer may already have reset the calc type, so success is judged by
            // CalcType after the start, not by reaching this line.
            return nmCalcType.Task == CalcType;
        } // DoVerbTaskRunInternal

        public void CalculatedTaskModified(Control wndOwner, int enmTaskModifyType)
        {
            ReinitCalcInfo();
            WindowOwner = wndOwner;

            nmTaskModifyType modifyType = (nmTaskModifyType)enmTaskModifyType;
            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

            // The protocol is synchronized before the transaction starts, so a rollback goes back
            // to the synchronized state.
            m_ProjInfo.SynchronizeProtocol();

            AddToLog("RevogrTransactionStart");
            m_ProjInfo.RevogrTransactionStart();
            try
            {
                switch (modifyType)
                {
                    case nmTaskModifyType.TotalRemove:
                        AddToLog("Модификация по первой радиокнопке");
                        TotalRemove(task);
                        break;
                    case nmTaskModifyType.PartRemove:
                        AddToLog("Модификация по второй радиокнопке");
                        if (nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(m_ProjInfo, task))
                        {
                            m_CurRvgrType = RvgrType.rtPartRemove;
                            // Partial removal clears the counters, the Pareto levels and the
                            // protocol before the replanning data is collected.
                            task.iEndedCalcCnt = 0;
                            task.iEndedIter = 0;
                            task.ParetoDynamicList.Clear();
                            task.CalcProtocol.Clear();
                            task.CompletedPoints.Clear();
                            StartRevogrByTask(task, RevogrRmvHistrAndStorePlanGetDataInStruct());
                        }
                        break;
                    case nmTaskModifyType.Revize:
                        AddToLog("Модификация по третьей радиокнопке");
                        if (nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(m_ProjInfo, task))
                        {
                            m_CurRvgrType = RvgrType.rtRevize;
                            StartRevogrByTask(task, RevogrGetDataInStruct());
                        }
                        break;
                }

                task.Filter.InitToNoneFromTask(task);

                ResultGUIProfile profile = task._iCurResultGUIProfile >= 0 && task._arrResultGUIProfiles != null && task._arrResultGUIProfiles.Count > task._iCurResultGUIProfile
                    ? (ResultGUIProfile)task._arrResultGUIProfiles[task._iCurResultGUIProfile]
                    : null;
                if (profile != null)
                    profile.HistoryGridInited = profile.ParetoGridInited = profile.ObjImprGridInited = false;

                // Every kind of change clears the completed-point queues, so points from before
                // the change are never sent to the optimizer.
                task.CompletedPoints.Clear();
                alCompletedPointsClear();
                alCompletedPointsCacheClear();
            }
            catch (Exception ex)
            {
                // Any failure rolls back the whole change, and PreReworkMode and the modify event
                // are then skipped.
                string caption = ex is nmException ? ((nmException)ex).CaptionText : "";
                ShowMessageBoxErr(string.Format(nmMUISupport.nmMainCtlRevogrErr1, ex.Message), caption);
                AddToLog("RevogrTransactionRollback");
                m_ProjInfo.RevogrTransactionRollback();
                return;
            }

            task.PreReworkMode = false;
            RaiseOnTaskModify();

            AddToLog("RevogrTransactionCommit");
            m_ProjInfo.RevogrTransactionCommit();
        } // CalculatedTaskModified

        public bool TermModels(nmThreadCoreCls tcore, bool bIsTerm)
        {
            // A null core means the selected core is used. The request is queued to the dispatcher
            // and not run here.
            if (tcore == null) tcore = SelectedCore;
            if (tcore == null) return false;

            if (bIsTerm)
                if (DialogResult.OK != ShowMessageBox(
                        nmMUISupport.nmMainCtlCalcBreakConfirm,
                        nmMUISupport.nmMainCtlCalcBreakConfirmCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, true))
                    return false;

            var o = new Dictionary<string, object>();
            o.Add("core", tcore);
            o.Add("isTerm", bIsTerm);
            _dispatcher.Enqueue(new iosoDispatcher.iosoMessage("TermModels", o));
            return true;
        } // TermModels

        public bool AbnormalModel(nmProjInfo.nmCPUDef cpuDef, bool bDontConfirm)
        {
            WaitEndDialog();
            // EventHandlerEnabled being false means another dialog or break is in progress, so
            // this request is ignored.
            if (!EventHandlerEnabled)
            {
                AddToLog("AbnormalModel: обработка заблокирована (!EventHandlerEnabled). Сюда может попадать при срабатывании прерывания извне (например таймаут в статусе) в момент показа диалога абнормала или прерывания расчета.");
                return false;
            }
            if (!WaitGuiCalcProtocolLoadUnlock()) return false;

            if (!bDontConfirm)
                if (DialogResult.OK != ShowMessageBox(
                    nmMUISupport.nmMainCtlMarkAbnormalConfirm,
                    nmMUISupport.nmMainCtlMarkAbnormalConfirmCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, true))
                    return false;
            AddToLog("AbnormalModel: MakeAbnormalPoint");
            nmProjInfo.nmCrashInfo cri = null;
            m_ProjInfo.CrashInfoSettings.ConfirmPoint((int)nmCoreCls.AbnormalRetCodes.UserBreak,
                nmMUISupport.csUserBreakErrMsg, nmMUISupport.csUserBreakErrCaption,
                null, null, null, null, null, null, out cri);
            // The point is marked using the index of the crash-info entry that ConfirmPoint
            // returned through cri.
            MakeAbnormalPoint(ThreadCoreByDef(cpuDef), m_ProjInfo.CrashInfoSettings.InfoList.IndexOf(cri));
            return true;
        } // AbnormalModel


        private iosoCalculateSyntheticParameterResult CalculateSyntheticParameter(nmProjInfo.nmProtocolPoint p, int syntheticParamIndex, out double syntheticParamValue)
        {
            // NaN stays in the out value on every path except Ok.
            syntheticParamValue = double.NaN;
            string formula = null;
            nmProjInfo.nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            nmProjInfo.nmSyntheticTaskParamInfo syntParam = task.SyntheticParams.Item(syntheticParamIndex);
            string paramname = syntParam.Name;

            try
            {
                formula = nmProjInfo.nmTaskParamHelper.FillParamFormula(
                    m_ProjInfo, task,
                    task.SyntheticParams.Item(syntheticParamIndex),
                    (object[])p.InParams, (object[])p.OutParams);
            }
            catch (Exception ex)
            {
                ShowMessageBoxErr(
                    string.Format(nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText,
                    paramname, ex.Message));
                DoVerbBreakInternal(true);
                return iosoCalculateSyntheticParameterResult.Terminated;
            }

            COMNtwrkHlprLibLib.MathParserClass mp = new COMNtwrkHlprLibLib.MathParserClass();

            bool paramError = false;
            double val = mp.ParseExpression(formula, ref paramError);

            if (paramError)
            {
                ShowMessageBoxErr(nmMUISupport.nmMainCtlSyntFormulaCalcErr + paramname);
                DoVerbBreakInternal(true);
                return iosoCalculateSyntheticParameterResult.Terminated;
            }

            // NaN or infinity lets the user accept the point as abnormal. Any other answer aborts
            // the run immediately.
            if (nmMathHelper.ValueIsAbnormal(val))
            {
                string s1 = syntParam.Formula + " = " + formula;
                string maindesc = String.Format(nmMUISupport.csSynParamFormulaCalcErr, paramname, s1, task.Name);

                switch (DialogConfirmAbnormalPoint(
                    null,
                    -10,
                    nmMUISupport.csParamFormulaCalcErrCaption,
                    maindesc, null, null,
                    paramname, null, syntParam.Name, false, null, null, -1))
                {
                    case ConfirmAbnormalPointRetVals.Yes:
                        return iosoCalculateSyntheticParameterResult.Abnormal;
                    case ConfirmAbnormalPointRetVals.No:
                        m_pmBraker.AbortImmediately();
                        return iosoCalculateSyntheticParameterResult.Terminated;
                    default:
                        m_pmBraker.AbortImmediately();
                        return iosoCalculateSyntheticParameterResult.Terminated;
                }
            } // if (val == double.NaN || val == double.PositiveInfinity || val == double.NegativeInfinity)

            syntheticParamValue = val;
            return iosoCalculateSyntheticParameterResult.Ok;
        } // CalculateSyntheticParameter




        /// <summary>
        /// Добавляет точку в очередь, сохраняет на диске.
        /// </summary>
        /// <param name="cpp">Точка расчетной модели задачи принятая от счетной станции, должна содержать присоединенный протокол ctData.</param>
        /// <param name="cppOld">Точка, заменяемая новой точкой. Требуется, чтобы заменить её на кривой оптимизации в GUI-таблице параллельных расчетов. Может быть равна null.</param>
        /// <remarks>Точечные вычисления должны выполняться иначе. Эта процедура не годится.</remarks>
        public void AppendTaskCompletedPoint(AMDataIn input, nmCalcProtocolPoint cpp, nmCalcProtocolPoint cppOld, string currentPointTmpSafeFilesDir, object sender, bool isUserInitialPoint = false)
        {
            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            // The point is counted in the iteration after the last one that has finished.
            AppendTaskCompletedPoint(input, cpp, cppOld, currentPointTmpSafeFilesDir, task.iEndedIter + 1, sender, isUserInitialPoint);
        } // AppendTaskCompletedPoint

        protected void AppendTaskCompletedPoint(AMDataIn input, nmCalcProtocolPoint cpp, nmCalcProtocolPoint cppOld, string currentPointTmpSafeFilesDir, int iterationIndex, object sender, bool isUserInitialPoint = false)
        {
            lock (objThreadCoreArr_OnParamProtocolUpdate_Locker)
            {
                // Once an immediate abort has been raised, points that arrive late are dropped so
                // they do not land in a finished protocol.
                if (m_pmBraker.IsAbortImmediately)
                {
                    AddToLog("AppendTaskCompletedPoint: отменено (расчет завершен, IsAbortImmediately, вероятно, был прерван без досчитывания).");
                    return;
                }

                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.CoreCalcProtocolChange);
                try
                {
                    // Собственный протокол задачи.
                    nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

                    cpp.TaskRefID = task.ID;
                    // CallIndex is 1-based and follows protocol order. It is read and assigned
                    // under the outer lock so that two threads cannot get the same number.
                    cpp.CallIndex = task.CalcProtocol.Count + 1;
                    cpp.IterationIndex = iterationIndex;
                    this.AddToLog($"AppendTaskCompletedPoint (TaskRefID: {cpp.TaskRefID}, IterationIndex: {cpp.IterationIndex}, CallIndex: {cpp.CallIndex})");

                    task.ProtocolAddPoint(m_ProjInfo, cpp);

                    int objCnt = nmProjInfo.nmProjInfoCls.GetTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask).Count;
                    // The Pareto list is only filled for multi-objective tasks.
                    // CollectOptimizerRetCompletedPoint uses it only when there is more than one
                    // objective.
                    if (objCnt > 1)
                    { // сразу заполняем протокол возможных решений
                        task.ParetoDynamicList.AddPoint(cpp);
                    }

                    m_ProjInfo.MainProtocolAddPoint(cpp);
                }
                catch (Exception ex)
                {
                    AddToLog($"ERROR! AppendTaskCompletedPoint failed", ex, true);
                    ShowMessageBoxErr(ex.Message);
                }

                // The protocol lock is released even after an exception, because the catch block
                // swallows it.
                m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.CoreCalcProtocolChange);
                iosoExternalManagement.Wait(iosoExternalManagement.WaitingModes.V278SerialPortWait);
            }


            // A point the user entered as the initial point goes into the protocol but is not
            // queued for the optimizer.
            if (isUserInitialPoint)
            {
                AddToLog("AppendTaskCompletedPoint2 canceled because isInitialPoint");
            }
            else
            {
                AddToLog("AppendTaskCompletedPoint before AppendTaskCompletedPoint2");

                // Synthetics must be computed before abnormality is judged and the point is
                // queued, because the queued point reads p.SyntheticParams.
                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask, cpp.Protocol, false, false);

                AppendTaskCompletedPoint(cpp.Protocol.IsAbnormal(true), input, cpp.Protocol);
            }



            RaiseOnParamProtocolUpdate(sender, cpp, cppOld, currentPointTmpSafeFilesDir);
        } // AppendTaskCompletedPoint



        protected void AppendTaskCompletedPoint(bool bIsAbnormal, AMDataIn input, nmProjInfo.nmProtocolPoint p)
        {
            AppendTaskCompletedPoint(bIsAbnormal ? nmProtocolPoint.State.OutputAbnormal : nmProtocolPoint.State.Normal, input, p);
        }

        /// <summary>
        /// Формирует оптимизатора данные о попадании в область допустимых значений.
        /// </summary>
        /// <param name="status">Состояние точки.</param>
        /// <param name="input">Параметры, выданные оптимизатором.</param>
        /// <param name="p">Точка протокола.</param>
        protected void AppendTaskCompletedPoint(nmProjInfo.nmProtocolPoint.State status, AMDataIn input, nmProjInfo.nmProtocolPoint p)
        {
            if (null == p.InParams || null == p.OutParams)
            { // разрешено, если входные и выходные параметры являются внешними
                AddToLog("AppendTaskCompletedPoint Error: null == p.InParams || null == p.OutParams.");
                return;
            }
            AddToLog("AppendTaskCompletedPoint: Параметры In и Out присутствуют.");

            lock (_AppendTaskCompletedPointLock)
            {
                AMDataOut xCompletedPoint = new AMDataOut();

                if (status == nmProtocolPoint.State.Normal) 
                {
                    xCompletedPoint.iAMStatus = 0; // Точка нормальная.
                }
                else
                {
                    xCompletedPoint.iAMStatus = 1; // Точка ошибочная.
                }

                nmTaskInfo xTaskInfo = m_ProjInfo.Tasks.SelectedTask;

                // Input values come from the optimizer's own request (input), not from the
                // protocol, so the values sent back match exactly what the optimizer asked for.
                // The request is expected to hold at least as many inputs as the protocol point.
                xCompletedPoint.arrAnInVals = new AMAnInVal[((object[])p.InParams).Length];
                for (int iz = 0; iz < ((object[])p.InParams).Length; iz++)
                {
                    // Inputs are numbered from 1000, responses from 5000 and synthetics from
                    // 10000, each offset by its position.
                    xCompletedPoint.arrAnInVals[iz].iID = 1000 + iz;
                    xCompletedPoint.arrAnInVals[iz].dVal = input.arrAnInVal[iz].dVal;
                }

                // Abnormal points carry only their inputs and status. Pessimistic points carry
                // their outputs, but every synthetic is replaced with the optimizer's abnormal
                // marker.
                if (nmProtocolPoint.State.OutputAbnormal != status)
                {
                    xCompletedPoint.arrRespVals = new AMRespVal[((object[])p.OutParams).Length];
                    for (int i = 0; i < ((object[])p.OutParams).Length; i++)
                    {
                        xCompletedPoint.arrRespVals[i].iID = 5000 + i;    // Контрольный номер
                        xCompletedPoint.arrRespVals[i].dVal = (double)((object[])p.OutParams)[i];
                    }






                    if (xTaskInfo.SyntheticParams.Count > 0)
                    {
                        xCompletedPoint.arrSentVals = new AMSentVal[xTaskInfo.SyntheticParams.Count];
                        for (int j = 0; j < xTaskInfo.SyntheticParams.Count; j++)
                            xCompletedPoint.arrSentVals[j].iID = 10000 + j;
                        if (nmProtocolPoint.State.SynteticAbnormal == status)
                        {
                            for (int i = 0; i < xCompletedPoint.arrSentVals.Length; i++)
                                xCompletedPoint.arrSentVals[i].dVal = nmMathHelper.GenerateAbnormalValueForOptimizer();
                        }
                        else
                        {
                            for (int j = 0; j < xTaskInfo.SyntheticParams.Count; j++)
                            {
                                // The point must already hold one synthetic value per task
                                // synthetic parameter. The Normal path fills these in with
                                // CalcTaskSyntheticParamsInPlace before calling here.
                                xCompletedPoint.arrSentVals[j].dVal = (double)((object[])p.SyntheticParams)[j]; // Синтетические параметры обязательно заполнены. 
                            }
                        }
                    } // if (xTaskInfo.SyntheticParams.Count > 0)
                }


                lock (_alCompletedPoints)
                {
                    // The queue and the cache always receive the same point, so the two stay in
                    // step with the RemoveRange calls in SaveAMOutFile.
                    _alCompletedPoints.Add(xCompletedPoint);
                    _alCompletedPointsCache.Add(xCompletedPoint);
                }
                iosoCache.SaveCommonInfo(m_ProjInfo, _coreId, TaskCalcIsRunning);
            } // lock (_AppendTaskCompletedPointLock)
        } // AppendTaskCompletedPoint






        private double OptimToProtocolInParamValue(nmProjInfo.nmFileParamInfoCln inputParamsCol, int inParamIndex, double optimInParamVal)
        {
            nmProjInfo.nmInTaskParamInfo inParam = ProjInfo.Tasks.SelectedTask.InParams.Item(inParamIndex);
            nmProjInfo.nmFileParamInfo p = inputParamsCol.GetItem(inParam.RefID);
            if (null == p) return optimInParamVal;
            return nmProjInfoHelper.ConvertOptValToProjVal(p, optimInParamVal);
        }



        private int FindProtocolPointInCompletedPoint(nmProjInfo.nmFileParamInfoCln InputParamsCol, List<AMDataOut> alCompletedPoints, int callIndex)
        {
            nmTaskInfo task = ProjInfo.Tasks.SelectedTask;
            for (int iCompletedPoint = 0; iCompletedPoint < alCompletedPoints.Count; iCompletedPoint++)
            {
                AMDataOut outPoint = alCompletedPoints[iCompletedPoint];
                bool bAllPointEquals = true;
                for (int i = 0; i < outPoint.arrAnInVals.Length; i++)
                {
                    // The protocol point depends only on callIndex, which is 1-based, so it is the
                    // same on every pass of the loop.
                    nmCalcProtocolPoint protocolPoint = task.CalcProtocol[callIndex - 1];
                    // Values are compared with exact double equality after converting the
                    // optimizer value back to project units. The conversion must give back exactly
                    // the value stored in the protocol, or the point will not be found.
                    if (OptimToProtocolInParamValue(InputParamsCol, i, outPoint.arrAnInVals[i].dVal) != (double)((object[])protocolPoint.Protocol.InParams)[i])
                    {
                        bAllPointEquals = false;
                        break;
                    }
                }

                if (bAllPointEquals) return iCompletedPoint;
            } // foreach _alCompletedPoints

            return -1;
        }


        /// <summary>
        /// Формирует данные для передачи в оптимизатор
        /// </summary>
        private List<AMDataOut> CollectOptimizerRetCompletedPoint(out List<int> indexes)
        {
            indexes = new List<int>();
            List<int> indexesOfPoints = new List<int>();
            for (int iCompletedPoint = 0; iCompletedPoint < _alCompletedPoints.Count; iCompletedPoint++) indexesOfPoints.Add(iCompletedPoint);

            nmTaskInfo task = ProjInfo.Tasks.SelectedTask;
            int objCnt = nmProjInfo.nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, task);
            if (objCnt <= 1)
            {
                // Single-objective case: the first OptimizerRetPointCount collected points are
                // returned in arrival order. GetRange throws if fewer points than that have been
                // collected, so the caller must wait until enough points exist.
                indexes.AddRange(indexesOfPoints.GetRange(0, this.OptimizerRetPointCount));
                return _alCompletedPoints.GetRange(0, this.OptimizerRetPointCount);
            }

            List<AMDataOut> retList = new List<AMDataOut>();
            // резервная копия полного списка
            List<AMDataOut> alCompletedPointsReserv = new List<AMDataOut>();
            alCompletedPointsReserv.AddRange(_alCompletedPoints);

            // Формируем список возвращаемых параметров
            if (task.ParetoDynamicList.Count > 0)
            {
                // The points still waiting to go to the optimizer are taken to be the last ones in
                // the calc protocol. For example, 40 protocol points with 4 waiting gives idxProt
                // 36, so the first waiting point's CallIndex is read from protocol position 36.
                int idxProt = task.CalcProtocol.Count - alCompletedPointsReserv.Count;
                int firstProtCallIndex = task.CalcProtocol[idxProt].CallIndex;

                // The Pareto level is read at index iEndedIter, which is the level after the last
                // finished iteration.
                var nextLevel = task.ParetoDynamicList[(task.iEndedIter - 1) + 1];
                List<int> nextLevelCallIndexes = nextLevel.Data;
                if (nextLevelCallIndexes.Count > 0)
                {
                    nmFileParamInfoCln inputParams = nmProjInfoHelper.GetParams(ProjInfo, true);

                    foreach (var callIndex in nextLevelCallIndexes)
                    {
                        // Call indexes below the first waiting point refer to points that were
                        // already handed to the optimizer in earlier batches.
                        if (callIndex < firstProtCallIndex) continue; // устаревшие ссылки из предыдущих итераций

                        // A Pareto call index that matches none of the collected points is
                        // skipped.
                        int idx = FindProtocolPointInCompletedPoint(inputParams, alCompletedPointsReserv, callIndex);
                        if (idx < 0) continue;
                        retList.Add(alCompletedPointsReserv[idx]);
                        indexes.Add(indexesOfPoints[idx]);
                        // Each matched point is removed from both the working copy and the
                        // parallel index list, so the two lists stay aligned and the same point is
                        // never returned twice.
                        alCompletedPointsReserv.RemoveAt(idx);
                        indexesOfPoints.RemoveAt(idx);
                        if (retList.Count == this.OptimizerRetPointCount) return retList;
                    }
                    // Any slots still free after the Pareto points are filled in arrival order
                    // from the points that were not chosen.
                    int rem = this.OptimizerRetPointCount - retList.Count;
                    retList.AddRange(alCompletedPointsReserv.GetRange(0, rem));
                    indexes.AddRange(indexesOfPoints.GetRange(0, rem));
                    return retList;
                }
            }

            // В Паретодинамик пока нет точек на следующий итерационный уровень или его размер нулевой
            indexes.AddRange(indexesOfPoints.GetRange(0, this.OptimizerRetPointCount));
            return _alCompletedPoints.GetRange(0, this.OptimizerRetPointCount);
        }


        /// <summary>
        /// Записывает файл выходных параметров и возвращает массив записанных элементов
        /// </summary>
        private AMDataOut[] SaveAMOutFile()
        {
            DeleteInAMFile();

            AddToLog("SaveAMOutFile: Формируем оут AM файл");

            AddToLog2("SaveAMOutFile");
            try
            {
                AMDataOut[] arrAM = null; // Подгружаем набор завершенных точек.
                lock (_alCompletedPoints)
                {
                    // The batch taken here is always the first OptimizerRetPointCount points. The
                    // same count is removed from both the queue and its cache, so the two lists
                    // must be kept the same length and in the same order.
                    arrAM = _alCompletedPoints.GetRange(0, this.OptimizerRetPointCount).ToArray();
                    _alCompletedPoints.RemoveRange(0, this.OptimizerRetPointCount);
                    _alCompletedPointsCache.RemoveRange(0, this.OptimizerRetPointCount);
                }
                LogParallel_AmOutFile(arrAM);

                nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
                int optOutParamCnt = m_nmoOptimizer.TaskOptData.iOutParamNum;
                int optSyntheticCnt = m_nmoOptimizer.TaskOptData.iSyntheticsNum;

                if (task.Algorithms.CurrentAlg.isEmbedded)
                {
                    return arrAM;
                }
                else if (task.OutParams.Count + task.SyntheticParams.Count > MAX_IOSO_OUT_PARAM
                    && (task.OutParams.Count != optOutParamCnt || task.SyntheticParams.Count != optSyntheticCnt))
                {
                    var retList = new AMDataOut[arrAM.Length];

                    List<int> outParamsToInclude = new List<int>();
                    List<int> syntheticToInclude = new List<int>();

                    if (task.OutParams.Count != optOutParamCnt)
                    {
                        for (int i = 0; i < task.OutParams.Count; i++)
                        {
                            int idx = GetOptOutType(task.OutParams.Item(i));
                            // A type of 0 means this parameter is not passed to the optimizer.
                            if (idx == 0) continue;
                            outParamsToInclude.Add(i);
                        }
                    }
                    if (task.SyntheticParams.Count != optSyntheticCnt)
                    {
                        for (int i = 0; i < task.SyntheticParams.Count; i++)
                        {
                            int idx = GetOptSyntType(task.SyntheticParams.Item(i));
                            if (idx == 0) continue;
                            syntheticToInclude.Add(i);
                        }
                    }

                    for (int iAreaPoint = 0; iAreaPoint < arrAM.Length; iAreaPoint++)
                    {
                        nmOptimizerLib.AMDataOut xCompletedPoint;
                        xCompletedPoint = new nmOptimizerLib.AMDataOut();



                        // The input values are shared with the original point, not copied.
                        xCompletedPoint.arrAnInVals = arrAM[iAreaPoint].arrAnInVals;

                        xCompletedPoint.arrRespVals = arrAM[iAreaPoint].arrRespVals == null ? null : outParamsToInclude.Count > 0 ? new AMRespVal[outParamsToInclude.Count] : new AMRespVal[0];
                        int j = 0;
                        for (int i = 0; xCompletedPoint.arrRespVals != null && i < outParamsToInclude.Count; i++)
                        {
                            // Positions in arrRespVals match task output order, because the points
                            // are built by the state-based overload. Abnormal points have no
                            // arrRespVals, so they are left without them here.
                            xCompletedPoint.arrRespVals[j++] = arrAM[iAreaPoint].arrRespVals[outParamsToInclude[i]];
                        }

                        j = 0;
                        xCompletedPoint.arrSentVals = arrAM[iAreaPoint].arrSentVals == null ? null : syntheticToInclude.Count > 0 ? new AMSentVal[syntheticToInclude.Count] : new AMSentVal[0];
                        for (int i = 0; xCompletedPoint.arrSentVals != null && i < syntheticToInclude.Count; i++)
                        {
                            xCompletedPoint.arrSentVals[j++] = arrAM[iAreaPoint].arrSentVals[syntheticToInclude[i]];
                        }



                        retList[iAreaPoint] = xCompletedPoint;
                    }
                    m_nmoOptimizer.SaveAMOutFile(retList);
                }
                else
                {
                    m_nmoOptimizer.SaveAMOutFile(arrAM);
                }

                AddToLog($"SaveAMOutFile: оут АM записан файл");
                // The unfiltered array is returned even when a filtered one was written to the
                // file.
                return arrAM;
            }
            catch (Exception ex)
            {
                AddToLog("SaveAMOutFile Error: Ошибка при записи оут файла от AM", ex, true);
                ShowMessageBoxErr(nmMUISupport.nmMainCtlAMOuteFileWriteErr + ex.Message + "\n\r" + ex.StackTrace);

                DoVerbBreakInternal(true);
            }
            // A null return means the write failed and the run has already been stopped.
            return null;  
        }
        #region synchronized public methods

        public iosoBreakResult DoVerbUserBreak(nmSharedConst.nmMainVerbBreakModes breakMode = nmSharedConst.nmMainVerbBreakModes.Normal)
        {
            AddToLog("DoVerbUserBreak.");

            if (DoVerbBreakInternal(breakMode, true))
            {
                // Отменяем расчет, очищаем кэш
                if (_clearCache)
                    return iosoBreakResult.Yes;
                else
                    return iosoBreakResult.Cache;
            }
            else
                return iosoBreakResult.No;
        } // DoVerbUserBreak

        #endregion


        public bool ParamCalcIsRunning { get { return nmCalcType.Param == CalcType; } }
        public bool TaskCalcIsRunning { get { return nmCalcType.Task == CalcType; } }
        public bool CalcIsRunning { get { return nmCalcType.None != CalcType; } }

        /// <summary>
        /// .Term команда отправлена машине, которая ожидает, когда текущая модель досчитается, т.е. IsRunning должен сработать
        /// </summary>
        public bool IsTerm
        {
            get
            {
                // Every core slot must be filled in with a CpuDef before the selected core's term
                // flag is believed.
                if (!IsRunning) return false;
                if (_arrCores == null || _arrCores.Length == 0) return false;
                lock (_arrCores_LocObject)
                {
                    for (int i = 0; i < _arrCores.Length; i++)
                        if (_arrCores[i] == null || _arrCores[i].CpuDef == null) return false;
                    var xCore = SelectedCore;
                    if (null == xCore) return false;
                    return xCore.IsTerm;
                }
            } // get
        }

        public nmSharedConst.nmProjectMode ProjectMode
        {
            get
            {
                return m_ProjInfo != null ? m_ProjInfo.Mode : nmSharedConst.nmProjectMode.Single;
            } // get
        } // ProjectMode

        public int OptimizerRetPointCount
        {
            get
            {
                if (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
                {
                    // The embedded algorithm always takes one point per exchange.
                    if (m_ProjInfo.Tasks.SelectedTask.Algorithms.CurrentAlg.isEmbedded) return 1;
                    return m_nmoOptimizer.RetPointCount;
                }
                // With no project or no selected task, the count is 0, so the GetRange calls
                // return nothing.
                return 0;
            }
        } // OptimizerRetPointCount


        #region Передача параметров КЭ

        protected void RevorgInitEvents()
        {
            m_Revogr.OnRvgrRezFileAvailable += new nmOptimizerLib.OnRvgrRezFileAvailableEventHandler(this.OnRevogrRezFileAvailable);
        }
        #endregion



        public bool NoClearCurrentPointFilesTmpDir
        {
            get
            {
                return _noClearCurrentPointFilesTmpDir;
            } // get
            set
            {
                _noClearCurrentPointFilesTmpDir = value;
                // The flag is passed on to the cores that exist now. Cores created later do not
                // get it here.
                if (_arrCores != null && _arrCores.Length != 0)
                    foreach (var core in _arrCores)
                        core.NoClearCurrentPointFilesTmpDir = value;
            } // set
        } // NoClearCurrentPointFilesTmpDir
    } // nmCoreCls
} // namespace
