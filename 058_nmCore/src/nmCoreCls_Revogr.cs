/*
 * Prepares and runs the "revogr" step, which reprocesses a task's stored points through the
 * m_Revogr optimizer object, and then rebuilds the selected task from its result file. The two
 * GetDataInStruct builders turn the selected task's points into InitialPoint entries. The first
 * takes them from the plan experiment points and the second from the calculation protocol. Both
 * return an empty OptDataIn after a warning when no point survives. StartRevogrByTask removes the
 * task when that happens and otherwise calls StartRevogr, which launches the run.
 * OnRevogrRezFileAvailable then loads the results, restores full response arrays, refills the
 * protocol and remaps approximations from PreReworkModeTaskCopy. The helpers encode each output or
 * synthetic parameter's goal and limit as one integer, and the event wiring connects the
 * optimizer's file and finish events.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using System.Runtime.InteropServices;             // COMException

using nmSharedConst;                              // class nmConsts
using nmProjInfo;
using nmOptimizerLib;
using nmShared;

using iosoLog;

using nmMUI;

namespace nmCore
{
    public partial class nmCoreCls
    {
        #region ======================  REVOGR  ======================

        #region ------------------  hepler members  ------------------

        // Remove history and store plan      [RevogrRmvHistrAndStorePlanGetDataInStruct]
        protected nmOptimizerLib.OptDataIn
            RevogrRmvHistrAndStorePlanGetDataInStruct()
        {
            // Builds revogr input from the selected task's plan experiment points rather than its
            // protocol. Each point gets its listed parameters recomputed with
            // PreReworkModeTaskCopy's formulas, and is kept only if the current task's formulas
            // confirm those values. The base structure comes from OptimizerGetDataInStruct(true),
            // and only the initial-point fields are filled here.
            OptDataIn crrgdis
                = OptimizerGetDataInStruct(true);

            nmProjInfo.nmTaskInfo
                nmti = m_ProjInfo.Tasks.SelectedTask;

            nmCollection InitialPoints = new nmCollection();
            // Despite its name, this list holds the indexes of input parameters whose type is
            // Independent, and both loops below go over exactly these indexes.
            var dependentIndexes = new List<int>();

            for(var n = 0; n < nmti.InParams.Count; n++)
                if(nmti.InParams.Item(n).Type == nmInTaskParamType.Independent)
                    dependentIndexes.Add(n);

            // The collection passed to ParamValuesToDoubleArr when protocol output values are
            // converted into doubles in the large-output branch.
            var ProjectParams = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);

            foreach(var calcPoint in nmti.OptData.arrPlanExperimentPoints)
            {
                var isValidPoint = true;

                var initialPoint = calcPoint.arrAnalysisInputsVals;
                // Formulas are evaluated against the copy made before rework, so the values
                // written back follow the task as it was before being modified.
                var taskCopy = m_ProjInfo.Tasks.PreReworkModeTaskCopy;

                // Calc dependent in values
                foreach(var parIndex in dependentIndexes)
                {
                    double newDependentValue;
                    // Each result is written into initialPoint at once, so a later formula in the
                    // same loop already sees the earlier recomputed values.
                    nmTaskParamHelper.CalcFormula(m_ProjInfo, taskCopy, taskCopy.InParams.Item(parIndex), initialPoint, out newDependentValue);
                    initialPoint[parIndex] = newDependentValue;
                }

                // The check uses nmti, the current task, so a point whose recomputed values
                // disagree with the current formulas, or whose formula cannot be evaluated, is
                // dropped as a whole.
                foreach(var parIndex in dependentIndexes)
                {
                    if(!CheckNewDependentValue(nmti, initialPoint, parIndex))
                    {
                        isValidPoint = false;
                        break;
                    }
                }

                if(isValidPoint)
                {
                    double[] AnalysisResponseVals;
                    double[] SynthsVals;

                    // Above MAX_IOSO_OUT_PARAM combined outputs, only parameters with a nonzero
                    // type code from GetOptOutType/GetOptSyntType are passed on, in compacted
                    // arrays. For example, outputs with codes 0,1,9 and synthetics with 0,2 give
                    // optimizeMin [1,2] and optimizeMax [1].
                    if(nmti.OutParams.Count + nmti.SyntheticParams.Count > MAX_IOSO_OUT_PARAM)
                    {
                        var optimizeMin = new List<int>();
                        var optimizeMax = new List<int>();

                        for(var n = 0; n < nmti.OutParams.Count; n++)
                        {
                            // Any nonzero code counts, including constraint-only codes 9 to 11 and
                            // the -1 returned for an unknown combination, so optimizeMin collects
                            // more than minimized outputs.
                            var iOptOutType = GetOptOutType(nmti.OutParams.Item(n));
                            if(iOptOutType != 0)
                                optimizeMin.Add(n);
                        }
                        for(var n = 0; n < nmti.SyntheticParams.Count; n++)
                        {
                            var iOptSyntType = GetOptSyntType(nmti.SyntheticParams.Item(n));
                            if(iOptSyntType != 0)
                                optimizeMax.Add(n);
                        }
                        // The responses are read from the protocol entry at iCalcNum + 1 rather
                        // than from the plan point, so the synthetic values below are computed
                        // from full-length protocol outputs.
                        var ResponsesValues = nmProjInfoHelper.ParamValuesToDoubleArr(ProjectParams, (object[])nmti.CalcProtocol[calcPoint.iCalcNum + 1].Protocol.OutParams);
                        var SyntValues = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, nmti, initialPoint, ResponsesValues);

                        // n1 advances with i, so position k of the compact array holds
                        // ResponsesValues[optimizeMin[k]]; with the example above, [R1, R2].
                        AnalysisResponseVals = new double[optimizeMin.Count];
                        int n1 = 0;
                        for(var i = 0; i < optimizeMin.Count; i++)
                            AnalysisResponseVals[n1++] = ResponsesValues[optimizeMin[i]];

                        SynthsVals = new double[optimizeMax.Count];
                        n1 = 0;
                        for(var i = 0; i < optimizeMax.Count; i++)
                            SynthsVals[n1++] = SyntValues[optimizeMax[i]];
                    }
                    else
                    {
                        // Abnormal responses are replaced by the value from
                        // GenerateAbnormalValueForOptimizer before the synthetics are computed, so
                        // those synthetics see the replacements.
                        AnalysisResponseVals = calcPoint.arrAnalysisResponsesVals;
                        for(int i = 0; i < AnalysisResponseVals.Length; i++)
                        {
                            if(nmMathHelper.ValueIsAbnormal(AnalysisResponseVals[i]))
                                AnalysisResponseVals[i] = nmMathHelper.GenerateAbnormalValueForOptimizer();
                        }

                        SynthsVals = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, nmti, initialPoint, AnalysisResponseVals);
                    }

                    // With no synthetic parameters the abnormality test is skipped. Otherwise any
                    // abnormal synthetic value drops the point.
                    if(nmti.SyntheticParams.Count == 0 || nmTaskParamHelper.ParamsAreNotAbnormal(SynthsVals))
                    {
                        // The first argument is 0 only when both value arrays are null and 1
                        // otherwise.
                        var newInitialPoint = new InitialPoint(
                            ((AnalysisResponseVals == null) && (SynthsVals == null)) ? 0 : 1,
                            initialPoint,
                            AnalysisResponseVals,
                            SynthsVals);

                        InitialPoints.Add(newInitialPoint);
                    }
                }
            }
            // The warning does not stop the method: the caller still receives a structure with
            // iInitialPointsCount 0, which StartRevogrByTask treats as a request to remove the
            // task.
            if(InitialPoints.Count == 0)
            {
                ShowMessageBox(nmMUISupport.cs_nmCoreCls_RevogrRmvHistrAndStorePlan_Warning,
                    nmMUISupport.cs_nmCoreCls_ModifyTask_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, true);
            }
            crrgdis.iInitialPointsCount = InitialPoints.Count;

            // InitialPoints is an nmCollection, so each item is cast back to InitialPoint while
            // the array is filled in insertion order.
            crrgdis.arrInitialPoints = new InitialPoint[InitialPoints.Count];

            for(int i = 0; i < InitialPoints.Count; i++)
                crrgdis.arrInitialPoints[i] = (InitialPoint)InitialPoints.Item(i);

            return crrgdis;
        }

        /// <summary>
        /// Check for new dependent value.
        /// </summary>
        private bool CheckNewDependentValue(
            nmTaskInfo nmti, double[] arrInParams, int iParamIndex)
        {
            // Recomputes the parameter's formula from the other values in arrInParams and compares
            // it with the value already stored at iParamIndex. It returns false when CalcFormula
            // fails.
            double newDependentValue;
            var inTaskParamInfo = nmti.InParams.Item(iParamIndex);
            if(!nmTaskParamHelper.CalcFormula(m_ProjInfo, nmti, inTaskParamInfo, arrInParams, out newDependentValue))
                return false;
            double oldDependentValue = Convert.ToDouble(arrInParams[iParamIndex]);
            // The formula result is converted from optimizer scale to project scale through the
            // file parameter referenced by RefID, and only then compared with the stored value.
            newDependentValue = nmProjInfoHelper.ConvertOptValToProjVal(
                (nmFileParamInfo)m_ProjInfo.ElemFromID(inTaskParamInfo.RefID),
                newDependentValue);
            // The tolerance is absolute. With an accuracy of 1e-6, stored 2.0 and recomputed
            // 2.0000005 pass, while 2.00001 fails.
            return Math.Abs(newDependentValue - oldDependentValue) <= nmMUISupport.dAccuracyOFNewDependentCheck;
        }

        #endregion

        /// <summary>
        /// Builds revogr input from protocol points whose TaskRefID equals the selected task's ID,
        /// with the same validity check and large-output compaction as the plan-based builder.
        /// Unlike that builder, it does not recompute input values; it only checks them against the
        /// current formulas.
        /// </summary>
        protected nmOptimizerLib.OptDataIn 		// RevogrGetDataInStruct()
            RevogrGetDataInStruct()
        {
            OptDataIn crrgdis
                = OptimizerGetDataInStruct(true);

            nmProjInfo.nmTaskInfo
                nmti = m_ProjInfo.Tasks.SelectedTask;

            nmCollection InitialPoints = new nmCollection();

            var dependentIndexes = new ArrayList();

            for(var n = 0; n < nmti.InParams.Count; n++)
                if(nmti.InParams.Item(n).Type == nmInTaskParamType.Independent)
                    dependentIndexes.Add(n);

            // Input values are converted through the collection returned for the first flag set,
            // and output values use a separate collection fetched in each branch below.
            var ParamColl = nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false, false, null, false);

            // Criteria
            foreach(nmCalcProtocolPoint calcPoint in nmti.CalcProtocol)
            {
                if(calcPoint.TaskRefID == nmti.ID)
                {
                    var initialPoint = nmProjInfoHelper.ParamValuesToDoubleArr(ParamColl, (object[])calcPoint.Protocol.InParams);
                    var isValidPoint = true;

                    foreach(var parIndex in dependentIndexes)
                    {
                        // ArrayList holds boxed values, so each index is cast back to int.
                        if(!CheckNewDependentValue(nmti, nmArrayHelper.ToDoubleArray((object[])calcPoint.Protocol.InParams), (int)parIndex))
                        {
                            isValidPoint = false;
                            break;
                        }
                    }
                    if(isValidPoint)
                    {
                        double[] AnalysisResponseVals;
                        double[] SynthsVals;

                        if(nmti.OutParams.Count + nmti.SyntheticParams.Count > MAX_IOSO_OUT_PARAM)
                        {
                            var optimizeMin = new List<int>();
                            var optimizeMax = new List<int>();

                            for(var n = 0; n < nmti.OutParams.Count; n++)
                            {
                                int iOptOutType = GetOptOutType(nmti.OutParams.Item(n));
                                if(iOptOutType != 0)
                                    optimizeMin.Add(n);
                            }

                            for(var n = 0; n < nmti.SyntheticParams.Count; n++)
                            {
                                int iOptSyntType = GetOptSyntType(nmti.SyntheticParams.Item(n));
                                if(iOptSyntType != 0)
                                    optimizeMax.Add(n);
                            }

                            var ResultsParamColl = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);
                            var ResponsesValues = nmProjInfoHelper.ParamValuesToDoubleArr(ResultsParamColl, (object[])calcPoint.Protocol.OutParams);
                            var SyntValues = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, nmti, initialPoint, ResponsesValues);

                            // A point whose synthetic values cannot be computed is skipped
                            // silently, before any arrays are allocated for it.
                            if(SyntValues == null)
                                continue;

                            AnalysisResponseVals = new double[optimizeMin.Count];
                            int n1 = 0;
                            for(var i = 0; i < optimizeMin.Count; i++)
                                AnalysisResponseVals[n1++] = ResponsesValues[optimizeMin[i]];

                            SynthsVals = new double[optimizeMax.Count];
                            n1 = 0;
                            for(var i = 0; i < optimizeMax.Count; i++)
                                SynthsVals[n1++] = SyntValues[optimizeMax[i]];
                        }
                        else
                        {
                            var ResultsParamColl = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);
                            AnalysisResponseVals = nmProjInfoHelper.ParamValuesToDoubleArr(ResultsParamColl, (object[])calcPoint.Protocol.OutParams);

                            for(int i = 0; i < AnalysisResponseVals.Length; i++)
                            {
                                if(nmMathHelper.ValueIsAbnormal(AnalysisResponseVals[i]))
                                    AnalysisResponseVals[i] = nmMathHelper.GenerateAbnormalValueForOptimizer();
                            }

                            // In this branch the synthetics come from the protocol-point overload
                            // of CalcTaskSyntheticParams rather than from the converted arrays.
                            SynthsVals = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, nmti, calcPoint);
                        }

                        // As written, this condition keeps a point only when SynthsVals is
                        // non-null and ParamsAreNotAbnormal accepts it, so a null result drops the
                        // point even when the task has no synthetic parameters.
                        if(SynthsVals != null && (SynthsVals == null || nmTaskParamHelper.ParamsAreNotAbnormal(SynthsVals)))
                        {
                            var newInitialPoint = new InitialPoint(
                                ((AnalysisResponseVals == null) && (SynthsVals == null)) ? 0 : 1,
                                initialPoint,
                                AnalysisResponseVals,
                                SynthsVals);

                            InitialPoints.Add(newInitialPoint);
                        }
                    }
                }
            }
            // Same outcome as in the plan-based builder: a warning, then an empty structure that
            // the caller turns into task removal.
            if(InitialPoints.Count == 0)
            {
                ShowMessageBox(nmMUISupport.cs_nmCoreCls_RevogrRevize_Warning,
                    nmMUISupport.cs_nmCoreCls_ModifyTask_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning, true);
            }
            crrgdis.iInitialPointsCount = InitialPoints.Count;

            crrgdis.arrInitialPoints = new InitialPoint[InitialPoints.Count];

            for(int i = 0; i < InitialPoints.Count; i++)
                crrgdis.arrInitialPoints[i] = (InitialPoint)InitialPoints.Item(i);

            return crrgdis;
        }

        /// <summary>
        /// An empty input means nothing survived validation, so the task is removed through
        /// TotalRemove instead of starting a run.
        /// </summary>
        private void StartRevogrByTask(nmTaskInfo nmti, OptDataIn odi)									// StartRevogrByTask()
        {
            if(odi.iInitialPointsCount == 0)
            {
                TotalRemove(nmti);
                return;
            }

            StartRevogr(odi);
        }

        private void StartRevogr(OptDataIn odi)																// StartRevogr()
        {
            // This repeats the emptiness check for direct callers that bypass StartRevogrByTask.
            // With no points, nothing is deleted or started.
            if(odi.iInitialPointsCount == 0)
                return;

            // Deleting both exchange files first keeps a result file from an earlier run from
            // being read as the result of this one.
            m_Revogr.DeleteInOptFile();
            m_Revogr.DeleteOutOptFile();

            try
            {
                m_Revogr.StartRevogr(odi);
            }
            catch(COMException comex)
            {
                // This error code gets the network-license message instead of the raw COM text.
                // Every catch branch logs, shows an error and returns, so RaiseOnStartRevorg is
                // reached only after a successful start.
                if(-2147220974 == comex.ErrorCode)
                {
                    AddToLog("StartRevogr Error: Нет свободных сетевых лицензий. Текст ошибки: " + comex.Message);
                    ShowMessageBoxErr(nmMUISupport.csErrMsg_LicenseLimit_Network_FreeNotFound);
                    return;
                }

                // This second code gets the message that calculation is forbidden by the license.
                // Any other COM error code falls through to showing the exception's own message.
                if(-2147220990 == comex.ErrorCode)
                {
                    AddToLog("StartRevogr Error: Не смогли расшифровать лицензию. Текст ошибки: " + comex.Message);
                    ShowMessageBoxErr(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden);
                    return;
                }
                AddToLog("StartRevogr Error: запись входного файла данных для ревогра окончилась неудачей. Текст ошибки: "
                    + comex.Message);
                ShowMessageBoxErr(comex.Message);
                return;
            }
            catch(System.Net.Sockets.SocketException soex)
            {
                // A socket failure is reported as a lost connection to the license server,
                // followed by the exception text.
                AddToLog("StartRevogr Error: запись входного файла данных для ревогра окончилась неудачей. Текст ошибки: "
                    + soex.Message);
                ShowMessageBoxErr(nmMUISupport.csCoreCls_LostConnectionToLicServer + " " +
                    nmMUISupport.csErrAdditionalInfo + " " + soex.Message);
                return;
            }
            catch(Exception ex)
            {
                AddToLog("StartRevogr Error: запись входного файла данных для ревогра окончилась неудачей. Текст ошибки: "
                    + ex.Message);
                ShowMessageBoxErr(ex.Message);
                return;
            }
            // Raised only when m_Revogr.StartRevogr returned without throwing.
            RaiseOnStartRevorg();
        }

        /// <summary>
        /// Handles the result-file event from m_Revogr. It applies the results to the selected
        /// task, or rolls back the project's revogr transaction on failure.
        /// RaiseBeforeLoadRevorgRezFile is always raised first, and RaiseAfterLoadRevorgRezFile is
        /// raised on each path that returns.
        /// </summary>
        private void OnRevogrRezFileAvailable(
            object sender, bool bError, nmOptimizerLibErrCodes iErrCode, string sErrUnknStr)						// OnRevogrRezFileAvailable()
        {
            RaiseBeforeLoadRevorgRezFile();

            // When the optimizer reports an error, the transaction is rolled back and the run
            // stopped. The message built from the error codes is only logged in this handler.
            if(bError)
            {
                AddToLog("OnRevogrRezFileAvailable Error ошибка при работе с программой переработки результатов");
                AddToLog("RevogrTransactionRollback");
                m_ProjInfo.RevogrTransactionRollback();
                RaiseAfterLoadRevorgRezFile();
                m_Revogr.StopRevogr();

                string sMsg = nmOptimizer.getOptLibErrMsgByCodes(WindowOwner, iErrCode, sErrUnknStr, m_Log);
                AddToLog("OnRevogrRezFileAvailable Error сообщение об ошибке: " + sMsg);
                return;
            }

            OptDataOut
                odo;

            try
            {
                AddToLog("OnRevogrRezFileAvailable Читаем файл результатов оптимизации");
                // If loading throws, the transaction is rolled back, the error shown and the verb
                // broken through DoVerbBreakInternal(true). On this path StopRevogr is not called
                // and m_CurRvgrType is not reset.
                odo = m_Revogr.LoadRezRevogrTaskFile();
                AddToLog("OnRevogrRezFileAvailable Удачное чтение файла результатов ревограции.");
            }
            catch(Exception ex)
            {
                AddToLog("OnRevogrRezFileAvailable Error Произошла ошибка при попытке прочесть файл результатов ревограции. Текст ошибки чтения: " + ex.Message);
                AddToLog("RevogrTransactionRollback");
                m_ProjInfo.RevogrTransactionRollback();
                RaiseAfterLoadRevorgRezFile();
                ShowMessageBoxErr(nmMUISupport.nmMainCtlRevogrReadFileErr + ex.Message);
                DoVerbBreakInternal(true);
                return;
            }

            nmTaskInfo
                taskInfo = m_ProjInfo.Tasks.SelectedTask;

            // The names are compared case-insensitively through ToUpper. On a match, the task's
            // entries in the project protocol are marked as deleted before the new data replaces
            // them.
            if(taskInfo.Name.ToUpper().Equals(m_ProjInfo.Tasks.PreReworkModeTaskCopy.Name.ToUpper()))
                m_ProjInfo.CalcProtocol.MarkAsDeletedByTask(taskInfo.ID);

            // The new optimizer data replaces the task's old data, and the completed-point list
            // and its cache are cleared together.
            m_ProjInfo.Tasks.SelectedTask.OptData = odo.aodData;
            m_ProjInfo.Tasks.SelectedTask.CompletedPoints.Clear();

            alCompletedPointsCacheClear();

            // Store revogr iteration index
            AddToLog(
                String.Format(
                    "OnRevogrRezFileAvailable:\r\n" +
                    "\tNew IterationIndex: {0}, CallIndex: {1}\r\n" +
                    "\tOld IterationIndex: {2}, CallIndex: {3})",
                    odo.iEndedIter, odo.iEndedCalcCnt,
                    m_ProjInfo.Tasks.SelectedTask.iEndedIter, m_ProjInfo.Tasks.SelectedTask.iEndedCalcCnt));

            // The task keeps the real ended iteration and call counts from the result file, copied
            // before odo.iEndedIter is zeroed further down.
            m_ProjInfo.Tasks.SelectedTask.iEndedIter = odo.iEndedIter;
            m_ProjInfo.Tasks.SelectedTask.iEndedCalcCnt = odo.iEndedCalcCnt;

            // Read pareto points
            taskInfo.ParetoPoints.Clear();
            // A null Pareto array is treated as empty. Each entry's IterationIndex is its position
            // in apiPareto.
            int len = odo.apiPareto == null ? 0 : odo.apiPareto.Length;
            for(int i = 0; i < len; i++)
            {
                nmParetoPoint npppl = new nmParetoPoint();

                ArrParetoInd api = odo.apiPareto[i];
                npppl.IterationIndex = i;
                npppl.PointIndexes = api.arrParetoPntNum;

                taskInfo.ParetoPoints.Add(npppl);
            }

            // For large tasks the result file holds only the compacted used columns. Each
            // calculated point is matched to the old protocol to restore full response and
            // synthetic arrays, so this must run before CalcProtocol is cleared below.
            if(taskInfo.OutParams.Count + taskInfo.SyntheticParams.Count > MAX_IOSO_OUT_PARAM)
            {
                var optimizeMin = new List<int>();
                var optimizeMax = new List<int>();

                for(var n = 0; n < taskInfo.OutParams.Count; n++)
                {
                    var iOptOutType = GetOptOutType(taskInfo.OutParams.Item(n));
                    if(iOptOutType != 0)
                        optimizeMin.Add(n);
                }
                for(var n = 0; n < taskInfo.SyntheticParams.Count; n++)
                {
                    var iOptSyntType = GetOptSyntType(taskInfo.SyntheticParams.Item(n));
                    if(iOptSyntType != 0)
                        optimizeMax.Add(n);
                }
                var ResultsParamColl = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true, false, null, false);

                for(var i = 0; i < odo.arrCalculatedPoints.Length; i++)
                {
                    var calcPoint = odo.arrCalculatedPoints[i];
                    // The index lists are rebuilt here with the same nonzero-code rule as the
                    // input builders, so position j of the returned arrays lines up with the j-th
                    // used parameter.
                    int calcPointNum = FindPointInProtocolByUsedArrayValues(
                        taskInfo, taskInfo.CalcProtocol, optimizeMin, optimizeMax,
                        calcPoint.arrAnalysisInputsVals, calcPoint.arrAnalysisResponsesVals, calcPoint.arrSyntheticsVals);
                    // A point that matches no protocol point has no full arrays to restore; left
                    // without responses, it is not added to the protocol rather than added with
                    // the shortened response columns.
                    if(calcPointNum < 0)
                    {
                        odo.arrCalculatedPoints[i].arrAnalysisResponsesVals = null;
                        odo.arrCalculatedPoints[i].arrSyntheticsVals = null;
                        continue;
                    }
                    // Full outputs come from the matched protocol point's OutParams, and full
                    // synthetics from its stored SyntheticParams.
                    var calcProtocol = taskInfo.CalcProtocol[calcPointNum];

                    calcPoint.arrAnalysisResponsesVals = nmProjInfoHelper.ParamValuesToDoubleArr(ResultsParamColl, (object[])calcProtocol.Protocol.OutParams);
                    calcPoint.arrSyntheticsVals = nmArrayHelper.ToDoubleArray((object[])calcProtocol.Protocol.SyntheticParams);

                    // Writing back through the array element keeps the change whether the element
                    // type is a value type or a reference type.
                    odo.arrCalculatedPoints[i] = calcPoint;
                }
            }

            // Read iterations
            taskInfo.CalcProtocol.Clear();
            // The old protocol, completed points and Pareto dynamics are cleared, so
            // ProtocolFillFromOutOptData rebuilds them entirely from odo.
            taskInfo.CompletedPoints.Clear();
            taskInfo.ParetoDynamicList.Clear();

            // NOTE: it is the little hack !!!
            odo.iEndedIter = 0;

            // bFullUpdate is set before the refill, and the refill is called with true.
            m_ProjInfo.Tasks.bFullUpdate = true;
            ProtocolFillFromOutOptData(odo, true);

            // The Pareto dynamic list is collected only when the task counts more than one
            // objective.
            if(nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, taskInfo) > 1)
            {
                taskInfo.ParetoDynamicList.Collect();
            }

            // update protocol aproximation map after revogr
            (taskInfo.CalcProtocol.ApproximationMap as Dictionary<uint, Dictionary<int, object>>).Clear();

            // Maps each protocol point's string id to the first index where it occurs. Later
            // duplicates are ignored, so each id points to one rebuilt point.
            var stringIdToCallProtocolMap = new Dictionary<string, int>();
            for(var i = 0; i < taskInfo.CalcProtocol.Count; i++)
            {
                var stringId = taskInfo.CalcProtocol[i].Protocol.GetStringId();
                if(!stringIdToCallProtocolMap.ContainsKey(stringId))
                    stringIdToCallProtocolMap.Add(stringId, i);
            }

            // Rebuilds the approximation map from the pre-rework copy: each stored point reference
            // is resolved to a string id and then to the CallIndex of the rebuilt point with that
            // id. For example, an inner entry {3: null} takes the id of copy protocol point 2; if
            // that id now sits at index 5 with CallIndex 7, the new entry is {7: id}.
            foreach(var upid in (m_ProjInfo.Tasks.PreReworkModeTaskCopy.CalcProtocol.ApproximationMap as Dictionary<uint, Dictionary<int, object>>))
            {
                // specified aproximation
                var updatedMapList = new Dictionary<int, object>();
                foreach(var apple in upid.Value)
                {
                    var stringId = apple.Value == null ? null : apple.Value.ToString();
                    if(string.IsNullOrEmpty(stringId))
                    {
                        // get string id from source protocol
                        var oldIndex = apple.Key - 1;
                        // An empty stored value means the inner key is a one-based position in the
                        // copy's protocol, hence the minus one.
                        stringId = m_ProjInfo.Tasks.PreReworkModeTaskCopy.CalcProtocol[oldIndex].Protocol.GetStringId();
                    }

                    // References whose point no longer exists after revogr are dropped, and an
                    // outer key is kept only if at least one reference survives.
                    if(stringIdToCallProtocolMap.ContainsKey(stringId))
                        updatedMapList[taskInfo.CalcProtocol[stringIdToCallProtocolMap[stringId]].CallIndex] = stringId;
                }

                if(updatedMapList.Count > 0)
                    (taskInfo.CalcProtocol.ApproximationMap as Dictionary<uint, Dictionary<int, object>>).Add(upid.Key, updatedMapList);
            }

            // The revogr type is reset before the after-load event, so handlers of that event
            // already see rtNone.
            m_CurRvgrType = RvgrType.rtNone;
            RaiseAfterLoadRevorgRezFile();
            m_Revogr.StopRevogr();
        }

        /// <summary>
        /// Returns the index of the first protocol point whose inputs, used responses and used
        /// synthetics all equal the given values, or -1 when none does. bUsed is set on the first
        /// mismatch, which moves the scan on to the next point.
        /// </summary>
        private int FindPointInProtocolByUsedArrayValues(
            nmTaskInfo nmti, nmCalcProtocolPointCln CalcProtocol,
            List<int> lstOutUsedIndexes, List<int> lstSynUsedIndexes,
            double[] arrAnalysisInputsVals, double[] arrAnalysisResponsesVals, double[] arrSyntheticsVals)
        {
            for(int i = 0; i < CalcProtocol.Count; i++)
            {
                var calcPoint = CalcProtocol[i];
                // Synthetics are recomputed for every point scanned, before the input comparison,
                // because only computed values are compared at the used synthetic indexes.
                var TaskSyntheticVals = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, nmti, calcPoint);
                bool bUsed = false;

                // Comparison is exact double equality, so a value that differs in the last bit, or
                // a NaN on either side, prevents a match. The loop length comes from the protocol
                // point's input count.
                for(int n = 0; n < ((object[])calcPoint.Protocol.InParams).Length; n++)
                    if((double)((object[])calcPoint.Protocol.InParams)[n] != arrAnalysisInputsVals[n])
                    {
                        bUsed = true;
                        break;
                    }

                if(!bUsed)
                {
                    // The protocol side is indexed through the used-index list, while the compact
                    // array is indexed directly by j.
                    for(int j = 0; j < lstOutUsedIndexes.Count; j++)
                        if((double)((object[])calcPoint.Protocol.OutParams)[lstOutUsedIndexes[j]] != arrAnalysisResponsesVals[j])
                        {
                            bUsed = true;
                            break;
                        }

                    if(!bUsed)
                    {
                        for(int j = 0; j < lstSynUsedIndexes.Count; j++)
                            if(TaskSyntheticVals[lstSynUsedIndexes[j]] != arrSyntheticsVals[j])
                            {
                                bUsed = true;
                                break;
                            }
                        if(!bUsed)
                            return i;
                    }
                }
            }
            // -1 tells OnRevogrRezFileAvailable to null that point's response arrays.
            return -1;
        }

        #endregion	====================  REVOGR  ======================

        #region ====================  OPTIMIZATION  ====================

        #region  ------------------  events  ------------------

        /// <summary>
        /// Each call adds another subscription, so calling this twice makes every handler run twice
        /// per event.
        /// </summary>
        protected void OptimizerInitEvents()											// OptimizerInitEvents()
        {
            m_nmoOptimizer.OnAMInFileAvailable += new nmOptimizerLib.OnAMInFileAvailableEventHandler(optimizer_OnAMInFileAvailable);
            m_nmoOptimizer.OnOptRezFileAvailable += new nmOptimizerLib.OnOptRezFileAvailableEventHandler(optimizer_OnOptRezFileAvailable);
            m_nmoOptimizer.OnOptFinished += new nmOptimizerLib.OnOptFinishedEventHandler(optimizer_OnOptFinished);
        }

        #endregion  //  ------------------  events  ------------------

        #region  ------------------  helpers  ------------------

        /// <summary>
        /// True for the even codes 2, 4, 6 and 8 from GetOptOutType, which are the maximized goals
        /// with or without limits. Codes 0, 9 to 11 and -1 are neither maximized nor minimized.
        /// </summary>
        protected static bool IsOptOutTypeMaximized(int i)
        {
            switch(i)
            {
                case 2:
                case 4:
                case 6:
                case 8:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True for the odd codes 1, 3, 5 and 7, the minimized goals. For example, Minimized with
        /// MaxLimited gives 7, which this accepts.
        /// </summary>
        protected static bool IsOptOutTypeMinimized(int i)
        {
            switch(i)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Приводит информацию о типе и ограничении выходного параметра к одному целому типу
        /// </summary>
        /// <param name="nmotpi">информация о выходном параметре</param>
        /// <returns>0 - не optimizee, 1 - min, 2 - max, 3 - min+-, 4 - max+-, 5 - min-, 6 - max-, 7 - min+, 8 - max+, 9 - +-, 10 - -, 11 - +, -1 - неизвестное сочетание</returns>
        /// 
        protected static int GetOptOutType(nmOutTaskParamInfo nmotpi)
        {
            // The pairs are tested one by one, and the first matching goal and limit pair decides
            // the code.
            if(nmOutTaskParamType.None == nmotpi.Type &&
                nmOutTaskParamLimitType.Unlimited == nmotpi.LimitType)
                return 0;

            if(nmOutTaskParamType.Minimized == nmotpi.Type &&
                nmOutTaskParamLimitType.Unlimited == nmotpi.LimitType)
                return 1;

            if(nmOutTaskParamType.Maximized == nmotpi.Type &&
                nmOutTaskParamLimitType.Unlimited == nmotpi.LimitType)
                return 2;

            if(nmOutTaskParamType.Minimized == nmotpi.Type &&
                nmOutTaskParamLimitType.MinMaxLimited == nmotpi.LimitType)
                return 3;

            if(nmOutTaskParamType.Maximized == nmotpi.Type &&
                nmOutTaskParamLimitType.MinMaxLimited == nmotpi.LimitType)
                return 4;

            if(nmOutTaskParamType.Minimized == nmotpi.Type &&
                nmOutTaskParamLimitType.MinLimited == nmotpi.LimitType)
                return 5;

            if(nmOutTaskParamType.Maximized == nmotpi.Type &&
                nmOutTaskParamLimitType.MinLimited == nmotpi.LimitType)
                return 6;

            if(nmOutTaskParamType.Minimized == nmotpi.Type &&
                nmOutTaskParamLimitType.MaxLimited == nmotpi.LimitType)
                return 7;

            if(nmOutTaskParamType.Maximized == nmotpi.Type &&
                nmOutTaskParamLimitType.MaxLimited == nmotpi.LimitType)
                return 8;

            if(nmOutTaskParamType.None == nmotpi.Type &&
                nmOutTaskParamLimitType.MinMaxLimited == nmotpi.LimitType)
                return 9;

            if(nmOutTaskParamType.None == nmotpi.Type &&
                nmOutTaskParamLimitType.MinLimited == nmotpi.LimitType)
                return 10;

            if(nmOutTaskParamType.None == nmotpi.Type &&
                nmOutTaskParamLimitType.MaxLimited == nmotpi.LimitType)
                return 11;

            // An unlisted combination fails only in debug builds. -1 is nonzero, so callers that
            // filter by != 0 still count that parameter as used.
            System.Diagnostics.Debug.Assert(false);
            return -1;
        }

        /// <summary>
        /// Uses the same 0 to 11 and -1 encoding as GetOptOutType, applied to synthetic parameters,
        /// so the Is...Maximized/Minimized helpers read both kinds alike.
        /// </summary>
        protected static int GetOptSyntType(nmSyntheticTaskParamInfo nmstpi)										// GetOptSyntType()
        {
            if(nmSyntheticTaskParamType.None == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.Unlimited == nmstpi.LimitType)
                return 0;

            if(nmSyntheticTaskParamType.Minimized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.Unlimited == nmstpi.LimitType)
                return 1;

            if(nmSyntheticTaskParamType.Maximized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.Unlimited == nmstpi.LimitType)
                return 2;

            if(nmSyntheticTaskParamType.Minimized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MinMaxLimited == nmstpi.LimitType)
                return 3;

            if(nmSyntheticTaskParamType.Maximized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MinMaxLimited == nmstpi.LimitType)
                return 4;

            if(nmSyntheticTaskParamType.Minimized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MinLimited == nmstpi.LimitType)
                return 5;

            if(nmSyntheticTaskParamType.Maximized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MinLimited == nmstpi.LimitType)
                return 6;

            if(nmSyntheticTaskParamType.Minimized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MaxLimited == nmstpi.LimitType)
                return 7;

            if(nmSyntheticTaskParamType.Maximized == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MaxLimited == nmstpi.LimitType)
                return 8;

            if(nmSyntheticTaskParamType.None == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MinMaxLimited == nmstpi.LimitType)
                return 9;

            if(nmSyntheticTaskParamType.None == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MinLimited == nmstpi.LimitType)
                return 10;

            if(nmSyntheticTaskParamType.None == nmstpi.Type &&
                nmSyntheticTaskParamLimitType.MaxLimited == nmstpi.LimitType)
                return 11;

            System.Diagnostics.Debug.Assert(false);
            return -1;
        }

        #endregion  //  ------------------  helpers  ------------------

        /// <summary>
        /// Calls the general builder with false, while both revogr builders call it with true.
        /// </summary>
        protected OptDataIn OptimizerGetDataInStruct()																// OptimizerGetDataInStruct()
        {
            return OptimizerGetDataInStruct(false);
        }

        #endregion	====================  OPTIMIZATION  ====================
    }
}
