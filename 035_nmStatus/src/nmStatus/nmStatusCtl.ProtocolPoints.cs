using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Windows.Forms;
using System.Xml.Linq;
using CalraTo;
using norteNo;
using nmChart;
using nmGraphs;
using nmCore;
using nmGrid;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmStatus.Properties;
using Newtonsoft.Json;
using nmProjSettings;
using System.Xml.Serialization;
using System.Drawing;


#pragma warning disable CA1416

namespace nmStatus
{
    public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
    {

        private void dlgApproximationCompareUpdateProtocol()
        {
            bool b_Debug = true;
            try
            {
                if (b_Debug) _dlgApproximationCompare.ClearProtocol();
                if (m_ProjInfo == null)
                    return;

                if (!m_ProjInfo.Tasks.SelectedExists && isTaskGUI)
                    return;

                List<nmModelInfo> models = _dlgApproximationCompare.Models;
                if (models.Count == 0)
                    return;
             
                CollectApproximationMaps(models, out List<int> inParamsMap, out List<int> outParamsMap);

                nmTaskInfo taskInfo = isTaskGUI ? m_ProjInfo.Tasks.SelectedTask : null;
                int lastCallIndex = _dlgApproximationCompare.LastCallIndex;
                List<dlgApproximationCompare.ModelsProtocolRow> pointModelsProtocol = new List<dlgApproximationCompare.ModelsProtocolRow>();
                Dictionary<uint, Dictionary<int, object>> approximationMap = new Dictionary<uint, Dictionary<int, object>>();
                // The protocol for the current mode is locked so points appended meanwhile cannot
                // change the range being scanned. In task mode a selected task exists here,
                // because of the early return above, so taskInfo is not null.
                lock (isTaskGUI ? (object)taskInfo.CalcProtocol : m_ProjInfo.ParamStudioProtocol)
                {
                    if (isTaskGUI)
                    {
                        // Scanning starts at the dialog's LastCallIndex, so each pass adds only
                        // rows the dialog has not received yet.
                        for (int i = lastCallIndex; i < taskInfo.CalcProtocol.Count; i++)
                        {
                            nmCalcProtocolPoint p = taskInfo.CalcProtocol[i];
                            AppendModelsProtocol(pointModelsProtocol, p.CallIndex, p.Protocol, models, inParamsMap, outParamsMap);
                        }
                    }
                    else 
                    {
                        for (int i = lastCallIndex; i < m_ProjInfo.ParamStudioProtocol.Count; i++)
                        {
                            nmProtocolPoint p = m_ProjInfo.ParamStudioProtocol[i];
                            if (!p.bFullCalculatedPoint)
                                continue;
                            // Parametric rows use the 1-based list position as the call index,
                            // while task rows take the point's own CallIndex.
                            AppendModelsProtocol(pointModelsProtocol, i+1, p, models, inParamsMap, outParamsMap);
                        }
                    }
                    
                    Dictionary<uint, Dictionary<int, object>> taskApproximationMap = isTaskGUI
                        ? (Dictionary<uint, Dictionary<int, object>>)taskInfo.CalcProtocol.ApproximationMap
                        : (Dictionary<uint, Dictionary<int, object>>)m_ProjInfo.ParamStudioProtocol.ApproximationMap;
                    // The approximation map is copied into a local dictionary under its own lock,
                    // so Append below runs outside both locks. The inner dictionaries are the same
                    // objects, not copies.
                    lock (taskApproximationMap)
                    {
                        foreach(KeyValuePair<uint, Dictionary<int, object>> kvp in taskApproximationMap)
                        {
                            approximationMap.Add(kvp.Key, kvp.Value);
                        }
                    }
                }


                _dlgApproximationCompare.Append(pointModelsProtocol, approximationMap);
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmStatusCtl.dlgApproximationСompareUpdateProtocol", ex);
            }
        }

        private void CollectApproximationMaps(List<nmModelInfo> models, out List<int> inParamsMap, out List<int> outParamsMap)
        {
            // The maps are built as one flat list over all models, and every model row below is
            // filled from those same full lists. This assert only logs when the dialog holds other
            // than one model.
            nmProjInfoCls.AddToLogAssertIf("nmStatusCtl.dlgApproximationСompareUpdateProtocol. Пока алгоритм (ниже) предполагает наличие только одной модели в диалоге.", 1 != models.Count);

            List<nmFileParamInfo> inputParams = new List<nmFileParamInfo>();
            List<nmFileParamInfo> outputParams = new List<nmFileParamInfo>();

            inParamsMap = new List<int>();
            outParamsMap = new List<int>();

            nmFileParamInfoCln projInParams = nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false);
            nmFileParamInfoCln projOutParams = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true);

            foreach (nmModelInfo model in models)
            {
                foreach (nmDataFileInfo dfi in model.InFiles)
                {
                    foreach (nmFileParamInfo param in dfi.Params)
                    {
                        // File-format parameters are left out, so inParamsMap positions count only
                        // non-file parameters.
                        if (param.Format.FormatType == nmFileParamFormatType.String)
                            continue;

                        inputParams.Add(param);

                        int paramIdx = -1;
                        if (param.Type == nmFileParamType.Out)
                        {
                            // A result-type parameter is looked up by RefID among project inputs
                            // first. If it is not there, its output position is offset past all
                            // inputs. For example, 5 inputs plus output index 2 gives 7, which
                            // CreateModelsProtocolRow decodes back.
                            if (0 > (paramIdx = projInParams.IndexOf(param.RefID)))
                                paramIdx = projInParams.Count + projOutParams.IndexOf(param.RefID);
                        }
                        else
                        {
                            paramIdx = projInParams.IndexOf(param.ID);
                        }

                        // A missing parameter is only logged. The -1 is still stored, so map
                        // positions stay aligned with the model's parameter order.
                        nmProjInfoCls.AddToLogAssertIf("nmStatusCtl.dlgApproximationСompareUpdateProtocol. Параметр не найден.", paramIdx < 0);
                        inParamsMap.Add(paramIdx);
                    }
                }

                foreach (nmDataFileInfo dfi in model.OutFiles)
                {
                    foreach (nmFileParamInfo param in dfi.Params)
                    {
                        outputParams.Add(param);
                        // Outputs are mapped by ID only, and IndexOf is not checked here.
                        outParamsMap.Add(projOutParams.IndexOf(param.ID));
                    }
                }
            }
        }

        private int AppendModelsProtocol(List<dlgApproximationCompare.ModelsProtocolRow> modelsProtocol, int callIndex, nmProtocolPoint p, List<nmModelInfo> models, List<int> inParamsMap, List<int> outParamsMap)
        {
            dlgApproximationCompare.ModelsProtocolRow row = CreateModelsProtocolRow(callIndex, p, models, inParamsMap, outParamsMap);
            if (null == row)
                return -1;

            modelsProtocol.Add(row);
            return modelsProtocol.Count - 1;
        }

        private dlgApproximationCompare.ModelsProtocolRow CreateModelsProtocolRow(int callIndex, nmProtocolPoint p, List<nmModelInfo> models, List<int> inParamsMap, List<int> outParamsMap)
        {
            // Only normal, fully calculated points become rows. A null result makes
            // AppendModelsProtocol add nothing and return -1.
            if (nmProtocolPoint.State.Normal != p.IsAbnormal() || !p.bFullCalculatedPoint)
                return null;

            dlgApproximationCompare.ModelsProtocolRow modelsProtocol = new dlgApproximationCompare.ModelsProtocolRow();
            modelsProtocol.CallIndex = callIndex;
            modelsProtocol.Date = p.CalcDateTime;
            foreach (nmModelInfo model in models)
            {
                dlgApproximationCompare.ModelProtocolRow modelProtocol = new dlgApproximationCompare.ModelProtocolRow();
                // The lists are pre-filled with nulls because indexed assignment below needs
                // existing elements. A List indexer throws past Count.
                modelProtocol.InParams.AddRange(new object[inParamsMap.Count]);
                modelProtocol.OutParams.AddRange(new object[outParamsMap.Count]);


                for (int i = 0; i < inParamsMap.Count; i++)
                {
                    try
                    {
                        int projParamIdx = inParamsMap[i];
                        // A combined index below p.InParams.Length reads an input; anything above
                        // it reads OutParams shifted back by the input count. For example, with 5
                        // inputs, index 7 reads OutParams[2].
                        if (projParamIdx < p.InParams.Length)
                            modelProtocol.InParams[i] = p.InParams[projParamIdx];
                        else
                            modelProtocol.InParams[i] = p.OutParams[projParamIdx - p.InParams.Length];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }

                for (int i = 0; i < outParamsMap.Count; i++)
                {
                    try
                    {
                        int projParamIdx = outParamsMap[i];
                        modelProtocol.OutParams[i] = p.OutParams[projParamIdx];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                modelsProtocol.Add(modelProtocol);
            }
            
            return modelsProtocol;
        }

        private void ShowApproximationAutoUpdateDlg(uint idModel)
        {
            nmModelInfo selectedModel = m_ProjInfo.Models[idModel];
            using (dlgApproximationAutoUpdate dlg = new dlgApproximationAutoUpdate())
            {
                dlg.EveryNum = selectedModel.ApproximationModel.AutoUpdate.EveryNum;
                dlg.Delay = selectedModel.ApproximationModel.AutoUpdate.Delay;
                dlg.AutoSave = selectedModel.ApproximationModel.AutoUpdate.Use;
                
                // Cancel leaves the settings untouched and the project not dirty.
                if (DialogResult.OK != dlg.ShowDialog(Form.ActiveForm))
                    return;

                selectedModel.ApproximationModel.AutoUpdate.EveryNum = dlg.EveryNum;
                selectedModel.ApproximationModel.AutoUpdate.Delay = dlg.Delay;
                selectedModel.ApproximationModel.AutoUpdate.Use = dlg.AutoSave;
                // The settings are also copied to the model with the same ID in chartNm.ProjInfo,
                // so the chart uses them too.
                selectedModel.ApproximationModel.AutoUpdate.CopyTo(chartNm.ProjInfo.Models[selectedModel.ID].ApproximationModel.AutoUpdate);
                _dlgApproximationCompare.RelloadApprModels();
                _dlgApproximationCompare.UpdateApprModelInfoView();
                chartNm.UpdateApproximationView(idModel);
                IsDirty = true;
                FireProjViewChanged();
            }
        }

        private void ReinitJumpButtons(bool isRunning)
        {
            pbGotoParamStudies.Enabled = isParamGUI;
            pbGotoOptimTask.Enabled = isTaskGUI;
            if (isRunning && isTaskGUI)
            {
                pbGotoOptimTask.Image = Resources.to_results;
                toolTip.SetToolTip(pbGotoOptimTask, nmMUISupport.nmStatusCtl_pbGotoTaskResults_Tooltip);
            }
            else
            {
                pbGotoOptimTask.Image = Resources.arrow_right;
                toolTip.SetToolTip(pbGotoOptimTask, nmMUISupport.nmStatusCtl_pbGotoTaskSettings_Tooltip);
            }
        }

        public void DoBeforeStartCalculate()
        {
            nvgBtnModeOptim.Enabled = isOptimGUI;
            nvgBtnModeParam.Enabled = isParamGUI;
            nvgBtnModeSelective.Enabled = isSelectiveGUI;

            ReinitJumpButtons(true);
            tsbModeUpdateColors();
        }

        private void SetCurrentProtocolPointData_Selective(nmProjInfo.iosoProjectDataPoint dp = null)
        {
            // During selective pre-calculation the selective panel shows new inputs, as set in
            // SetModelLinksSource, so the stored result is not loaded over them.
            if (m_ProjInfo.StatusSelectivePreCalc)
            {
                return;
            }

            // _dontDropStages is forced on while a stored point is shown, so
            // SetCurrentProtocolPointData does not call DropModelStages. The previous value is
            // restored in finally, so a nested call such as the fallback to _Default keeps the
            // outer setting.
            bool dontDropStages = _dontDropStages;
            _dontDropStages = true;

            try
            {
                if (null == dp)
                    dp = nmProjInfo.iosoProjectDataPoint.LastProtocolDataPoint(m_ProjInfo.GetParametricStudy_Selective(), false, true);
                // No stored point falls back to a generated default point.
                if (null == dp)
                    SetCurrentProtocolPointData_Default(null);
                else
                    SetCurrentProtocolPointData(nmSharedConst.ModelLinksSources.Selective, dp.Protocol, m_ProjInfo);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmStatusCtl.SetCurrentProtocolPointData_Selective", ex);
            }
            finally
            {
                _dontDropStages = dontDropStages;
            }
        }

        private void SetCurrentProtocolPointData_Parametric(nmProjInfo.iosoProjectDataPoint dp = null)
        {
            bool dontDropStages = _dontDropStages;
            _dontDropStages = true;
            
            try
            {
                if (null == dp)
                    dp = nmProjInfo.iosoProjectDataPoint.LastProtocolDataPoint(m_ProjInfo.GetCurrentParametricStudy(), false, true);
                if (null == dp)
                    SetCurrentProtocolPointData_Default(null);
                else
                    SetCurrentProtocolPointData(nmSharedConst.ModelLinksSources.Parametric, dp.Protocol, m_ProjInfo);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmStatusCtl.SetCurrentProtocolPointData_Parametric", ex);
            }
            finally 
            {
                _dontDropStages = dontDropStages;
            }
        }


        private void SetCurrentProtocolPointData_Optimization(nmProjInfo.iosoProjectDataPoint dp = null)
        {
            bool dontDropStages = _dontDropStages;
            _dontDropStages = true;
            try
            {
                if (null == dp)
                    dp = nmProjInfo.iosoProjectDataPoint.LastProtocolDataPoint(m_ProjInfo.Tasks.SelectedTask);
                if (null == dp)
                    SetCurrentProtocolPointData_Default(null);
                else
                    SetCurrentProtocolPointData(nmSharedConst.ModelLinksSources.Tasks, dp.Protocol, m_ProjInfo);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmStatusCtl.SetCurrentProtocolPointData_Optimization", ex);
            }
            finally
            {
                _dontDropStages = dontDropStages;
            }
        }

        private void SetCurrentProtocolPointData_Default(nmProjInfo.iosoProjectDataPoint dp = null)
        {
            bool dontDropStages = _dontDropStages;
            _dontDropStages = true;

            try
            {
                if (null == dp)
                    dp = nmProjInfo.iosoProjectDataPoint.GenerateDefaultDataPoint(m_ProjInfo);
                SetCurrentProtocolPointData(nmSharedConst.ModelLinksSources.Default, dp.Protocol, m_ProjInfo);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmStatusCtl.SetCurrentProtocolPointData_Default", ex);
            }
            finally
            {
                _dontDropStages = dontDropStages;
            }
        }

        public void DoAfterStopCalculate()
        {
            _isSelectiveCalcRunning = false;
            // Restores the suppress flag saved when the calculation started.
            nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete = _oldSuppressMsg_nmMainCtlParamCalcComplete;
            // The selective point is reloaded only when AfterSelectiveCalc reports success.
            if (isSelectiveGUI && AfterSelectiveCalc())
                SetCurrentProtocolPointData_Selective(null);

            nvgBtnModeOptim.Enabled = true;
            nvgBtnModeParam.Enabled = true;
            nvgBtnModeSelective.Enabled = true;

            ReinitJumpButtons(false);
            tsbModeUpdateColors();
        }

        public void OnReceiveNotification(DetailControlNotificationCode dcnc, Object oVal)
        {
            if (DetailControlNotificationCode.dcncOnBeforeCheckPing == dcnc)
            {
                // While a tab run is active the agent locator is closed and stops refreshing, and
                // ping checks are marked in use. Refresh resumes on finish only if the status
                // panel is activated.
                agentLocator.AutoRefresh = false;
                agentLocator.Close();
                _bCheckPingInUse = true;
            }
            if (DetailControlNotificationCode.dcncOnAfterCheckPing == dcnc)
            {
                if (_bStatusActivated)
                    agentLocator.AutoRefresh = true;
                _bCheckPingInUse = false;
            }
        }

        public XElement GetCalcProgressInXMLForm()
        {
            XElement xelement;

            if (IsParallelMode())
            {
                xelement = new XElement(new XElement(
                        "StatusData",
                        new XAttribute("mode", "pm"),
                        mainStatus.GetPrcssStatusInXML(),
                        calcStatusPm.GetCalcStationStatusInXML(),
                        chartPm.GetCalcStationInXML()
                          ));


            }
            else
            {
                xelement = new XElement(new XElement(
                        "StatusData",
                        new XAttribute("mode", "nm"),
                        mainStatus.GetPrcssStatusInXML(),
                        calcStatusNm.GetPrcssStatusInXML()));
            }

#if DEBUG
            try { xelement.Save(@"c:\IOSO_Additional\test.xml"); }
            catch (Exception ex) { SharedLog.AddToLog("nmStatusCtl.GetCalcProgressInXMLForm", ex); }
#endif

            return xelement;
        }

        public void DoSetCoreStatus(nmCPUDef cpuDef, string status)
        {
            calcStatusPm.SetCoreStatus(cpuDef, status);
            // On Waiting or Terminated, every chart node is switched to waiting for this CPU.
            // Graphs are redrawn only on Waiting.
            if ((status == nmMUISupport.IOSO_CalcStationStatus_Waiting) || (status == nmMUISupport.IOSO_CalcStationStatus_Terminated))
            {
                for (int i = 0; i < chartPm.Nodes.Count; i++)
                {
                    CalcNodeModelBase curNode = chartPm.Nodes.Item(i);
                    SwitchStatusToWait((int)curNode.ModelID, cpuDef);
                }

            }

            if (status == nmMUISupport.IOSO_CalcStationStatus_Waiting)
            {
                GraphsUpdate(false);
            }
        }

        public void DoIncCoreCalcNum(nmProjInfo.nmCPUDef cpuDef, int optimRetPointCount)
        {
            // && binds tighter than ||. The core counter increments in task mode for a positive
            // point count, or outside task mode only for the -1 value. The chart counter is
            // updated in task mode only.
            if (optimRetPointCount > 0 && isTaskGUI || optimRetPointCount == -1 && !isTaskGUI)
                calcStatusPm.IncCoreCalcNum(cpuDef);

            if (!isTaskGUI)
                return;

            chartPm.IncCoreCalcNum(cpuDef, optimRetPointCount);
        }

        private nmStatusRunningState isRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                // Assign through this property, not _isRunning, so mainStatus and cpuNodes get the
                // same state.
                _isRunning = value;
                mainStatus.isRunning = _isRunning;
                cpuNodes.isRunning = _isRunning;
            }
        }

        private void chartPm_OnCalcStationChange(nmCPUDef cpuDef)
        {
            SelectCPU(cpuDef);
        }

        private void SelectCPU(nmCPUDef cpuDef)
        {
            if (cpuDef == null)
            {
                SharedLog.AddToLogAssert("nmStatusCtl.SelectCPU - передан null вместо cpuDef, разобраться, адекватно ли это.");
                DisableTermBut();
                return;
            }

            // Once stopped, the terminate button is disabled whatever core is selected.
            if (isRunning == nmStatusRunningState.NotRunning)
            {
                DisableTermBut();
                return;
            }

            // Only the first matching CPU is used. If none matches, the terminate button keeps its
            // current state.
            foreach (nmCPUDef q in m_ProjInfo._alCPUArr)
            {
                if (!q.IsEqualCPU(cpuDef))
                    continue;

                m_ProjInfo.SelectedCPU = q;
                calcStatusPm.SelectedCore = q;
                // A terminated core offers a restart and a running core offers termination. Every
                // other status disables the button.
                if (nmMUISupport.IOSO_CalcStationStatus_Terminated == calcStatusPm.SelectedCoreStatus)
                {
                    SwitchTermTextToTryRest();
                    EnableTermBut();
                    return;
                }
                if (nmMUISupport.IOSO_CalcStationStatus_Running == calcStatusPm.SelectedCoreStatus)
                {
                    SwitchTermTextToTerminate();
                    EnableTermBut();
                    return;
                }
                DisableTermBut();
                return;
            }
        }

        private void DeVisibleViewerButtonPM()
        {
            for (int i = 0; i < chartPm.Nodes.Count; i++)
            {
                CalcNodeModelBase curNode = chartPm.Nodes.Item(i);
                if (curNode.ViewerButton != null)
                    curNode.ViewerButton.Visible = false;

            }
            // Resetting the counter lets the next run autostart a viewer again.
            _iRunCounter = 0;
        }

        private void timer_iteration_Tick(object sender, EventArgs e)
        {
            if (!mainStatus_BeforeTimer(this))
            {
                return;
            }

            // Elapsed time is accumulated by adding one timer interval per tick. For example,
            // Interval 500 adds 0.5 s per tick to each node drawn in the running colour.
            TimeSpan ts = new TimeSpan(0, 0, 0, 0, timer_iteration.Interval);
            for (int i = 0; i < chartPm.Nodes.Count; i++)
            {
                CalcNodeModelBase curNode = chartPm.Nodes.Item(i);

                if (curNode.BackGround == iosoColor.clrChartColorRunningForModel)
                {
                    UpdateNodeText(curNode, curNode.CalcTime.Add(ts));
                }
                // Autostart of the viewer is requested only while the counter is 0, so at most the
                // first node that reports a viewer starts it.
                if (curNode.RefreshViewerButtonVisibleStatus(_sFVViewerPAth, _bAutostartFirstFVViver && (_iRunCounter == 0)))
                {
                    _iRunCounter++;
                }
            }
            chartPm.Refresh();//иначе gif - a не видно

        }

        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;
            }
        }

        public void UpdateOnNewProtocolPoint(int callNum)
        {
            // Invoke is synchronous, so the calling thread waits until the UI thread has applied
            // the point.
            if (InvokeRequired)
            {
                Invoke(new UpdateOnNewProtocolPointDelegate(UpdateOnNewProtocolPointInternal), new object[] { callNum });
                return;
            }

            UpdateOnNewProtocolPointInternal(callNum);
        }

        private void UpdateOnNewProtocolPointInternal(int callNum)
        {
            AutoUpdateApprModels(callNum);
            GraphsUpdate(false);
        }

        private void AutoUpdateApprModels(int callNum)
        {
            foreach (nmModelInfo model in m_ProjInfo.Models)
            {
                iosoApproximationModelClient approximationModel = model.ApproximationModel;
                // Auto-update runs only when it is enabled, the approximation model is not in use,
                // the model exists, and its conditions for this call number hold.
                if (!approximationModel.AutoUpdate.Use || approximationModel.Use || !approximationModel.Exists() || !approximationModel.AutoUpdate.CheckAutoUpdateConditions(callNum))
                    continue;

                chartNm.ApproximationModelUpdate(model.ID, false, isOptimGUI);
            }
        }

        public void SetCurrentProtocolPointData(nmSharedConst.ModelLinksSources source, nmProjInfo.nmProtocolPoint p, nmProjInfo.nmProjInfoCls projInfo, bool clearBefore = true, int callIndex = -1)
        {
            // All three selective sources, including the From* copies, go to the selective panel.
            // Any other source yields null, and the overload below then returns without change,
            // though the header is still set.
            nmProjSettings.iosoModelLinksWithBtnsCtl modelLinks =
                source == nmSharedConst.ModelLinksSources.Selective || source == nmSharedConst.ModelLinksSources.FromTask || source == nmSharedConst.ModelLinksSources.FromParametric ? modelLinksSelective :
                source == nmSharedConst.ModelLinksSources.Tasks ? modelLinksOptim :
                source == nmSharedConst.ModelLinksSources.Parametric ? modelLinksParam :
                source == nmSharedConst.ModelLinksSources.Default ? CurrentModelLinks :
                null;
            SetModelLinksSource(source, callIndex);
            SetCurrentProtocolPointData(modelLinks, p, projInfo, clearBefore, callIndex);
        }

        public void SetCurrentProtocolPointData(nmProjSettings.iosoModelLinksWithBtnsCtl modelLinks, nmProjInfo.nmProtocolPoint p, nmProjInfo.nmProjInfoCls proj, bool clearBefore = true, int callIndex = -1)
        {
            if (null == m_ProjInfo)
            {
                return;
            }

            if (null == modelLinks)
            {
                return;
            }

            // On first use the panel is bound to the project and its first model. Without models
            // nothing is shown.
            if (null == modelLinks.ProjInfo)
            {
                modelLinks.ProjInfo = m_ProjInfo;
                if (0 < m_ProjInfo.Models.Count)
                    modelLinks.SetData(m_ProjInfo.Models[0]);
                else
                    return;
            }



            Dictionary<uint, object> values = null;
            // A null point clears the panel, and the overload below clears again and returns. Tag
            // is still set, to null.
            if (null == p)
                modelLinks.ClearValues(false);
            else
                values = p.ToDictionary(null == proj ? m_ProjInfo : proj);

            SetCurrentProtocolPointData(modelLinks, values, clearBefore, callIndex);

            modelLinks.Tag = p;
        }

        public void SetCurrentProtocolPointData(nmProjSettings.iosoModelLinksWithBtnsCtl modelLinks, Dictionary<uint, object> values, bool clearBefore = true, int callIndex = -1)
        {
            // Null values always clear, whatever clearBefore says. With clearBefore false and
            // values given, current values are kept before the cached ones are set.
            if (null == values || clearBefore)
            {
                modelLinks.ClearValues();
                if (null == values)
                    return;
            }

            modelLinks.SetCachedValues(values);   //используем устанавливаемые значения исключительно через кэш
            UpdateModelDataTableCachedVals();
            // Stages are dropped only when this is called directly. The _Selective, _Parametric,
            // _Optimization and _Default wrappers suppress it.
            if (!_dontDropStages)
                DropModelStages(true, true);
        }

        /// <summary>
        /// The selective panel is the fallback when neither optimisation nor parametric mode is on.
        /// </summary>
        private iosoModelLinksWithBtnsCtl CurrentModelLinks => isOptimGUI ? modelLinksOptim : isParamGUI ? modelLinksParam : (iosoModelLinksWithBtnsCtl)modelLinksSelective;

        public bool isManualUserChangedData => calcStatusManual.isUserChangedData;

        private void SetModelLinksSource(nmSharedConst.ModelLinksSources source, int callIndex = -1)
        {
            switch (source)
            {
                case nmSharedConst.ModelLinksSources.Tasks:
                    modelLinksOptim.HeaderText = nmMUISupport.nmStatusCtl_ModelLinksSource_CurrentTaskPoint;
                    break;
                case nmSharedConst.ModelLinksSources.Parametric:
                    modelLinksParam.HeaderText = nmMUISupport.nmStatusCtl_ModelLinksSource_CurrentParametricPoint;
                    break;

                case nmSharedConst.ModelLinksSources.FromTask:
                    modelLinksSelective.HeaderText = string.Format(nmMUISupport.nmStatusCtl_ModelLinksSource_CopiedFromResult, callIndex);
                    break;

                case nmSharedConst.ModelLinksSources.FromParametric:
                    modelLinksSelective.HeaderText = string.Format(nmMUISupport.nmStatusCtl_ModelLinksSource_CopiedFromParametric, callIndex);
                    break;

                case nmSharedConst.ModelLinksSources.Selective:
                    modelLinksSelective.HeaderText = nmMUISupport.nmStatusCtl_ModelLinksSource_CurrentSelectiveCalculationResult;
                    break;
                default:
                    // Unknown sources reset the optimisation and parametric headers. The selective
                    // header shows "new inputs" during selective pre-calculation.
                    modelLinksOptim.HeaderText = modelLinksParam.HeaderText = nmMUISupport.nmStatusCtl_ModelLinksSource_Unknown;
                    modelLinksSelective.HeaderText = (null != m_ProjInfo && m_ProjInfo.StatusSelectivePreCalc) ? nmMUISupport.nmStatusCtl_ModelLinksSource_CurrentSelectiveCalculationNewInputs : nmMUISupport.nmStatusCtl_ModelLinksSource_Unknown;
                    break;
            }
        }

        # region nmCore - functions

        public void OnStartCall(object sender, nmThreadCore.nmThreadCoreCls tcore, int callIndex, nmProjInfo.nmTmpProjInfo curParamVals)
        {
            // Parallel mode is shown through calcStatusPm and chartPm, so these per-call updates
            // apply only otherwise.
            if (IsParallelMode())
                return;

            chartNm.OnStartCall();
            calcStatusNm.OnStartCall();
            // Clearing first keeps values of the previous call from remaining next to the new
            // ones.
            CurrentModelLinks.ClearValues();
            CurrentModelLinks.SetCachedValues(curParamVals);
            if (isOptimGUI) SetModelLinksSource(nmSharedConst.ModelLinksSources.Tasks);
            else if (isParamGUI) SetModelLinksSource(nmSharedConst.ModelLinksSources.Parametric);
            else if (isSelectiveGUI) SetModelLinksSource(nmSharedConst.ModelLinksSources.Selective);
        }

        public void OnCompleteCall(object sender, nmThreadCore.nmThreadCoreCls tcore, int callIndex)
        {
            // The approximation comparison is fed before the parallel-mode check, so both modes
            // supply it.
            dlgApproximationCompareUpdateProtocol();

            if (IsParallelMode())
                return;

            chartNm.OnCompleteCall();
            calcStatusNm.OnCompleteCall();
        }

        public void OnBreakCall(object sender, nmThreadCore.nmThreadCoreCls tcore, int callIndex)
        {
            if (IsParallelMode())
                return;

            chartNm.OnBreakCall();
            calcStatusNm.OnBreakCall();
        }

        #endregion

        # region ~Parametric calc

        public event nmProjSettings.EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;
        protected nmProjSettings.RunCoreResults RaiseProjParamCalcNeed(nmProjInfo.nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            currentPointFilesTmpDirs = null;
            // With no subscriber the out list stays null and PARAMETERS_NOT_SET is returned.
            if (null != ProjParamCalcNeed)
                return ProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
            return nmProjSettings.RunCoreResults.Unexpected;
        }
        #endregion

        # region ~statusBar stuff

        public event OnUpdateStatusBarNeedEventHandler hOnUpdateStatusBarNeed;
        protected virtual void RaiseOnUpdateStatusBarNeed()
        {
            if (hOnUpdateStatusBarNeed != null)
                nmShared.MTDelegate.Invoke(hOnUpdateStatusBarNeed);
        }

        public event OnTermModelsEventHandler OnTermModels;
        protected virtual bool RaiseOnTermModels(nmCPUDef cpuDef, bool bTerm)
        {
            // With no subscriber this returns false.
            return (OnTermModels != null) && (bool)nmShared.MTDelegate.Invoke(OnTermModels, cpuDef, bTerm);
        }
        public event OnSelectMainNvgCtrlNeedEventHandler OnSelectMainNvgCtrlNeed;
        protected virtual void RaiseOnSelectMainNvgCtrlNeed(nmSharedConst.nmNvgState state)
        {
            if (OnSelectMainNvgCtrlNeed != null)
                nmShared.MTDelegate.Invoke(OnSelectMainNvgCtrlNeed, state);
        }
        public event OnAbnormalModelEventHandler OnAbnormalModel;
        protected virtual void RaiseOnAbnormalModel(nmProjInfo.nmCPUDef cpuDef, bool bDontConfirm)
        {
            if (OnAbnormalModel != null)
                nmShared.MTDelegate.Invoke(OnAbnormalModel, cpuDef, bDontConfirm);
        }

        public event SolvaTra.CurrentPointsCompleteEventHandler CurrentPointsComplete;
        protected virtual void FireCurrentPointComplete(nmProjInfo.nmProtocolPoint[] points)
        {
            if (CurrentPointsComplete != null)
                nmShared.MTDelegate.Invoke(CurrentPointsComplete, this, points);
        }

        public event SolvaTra.OnCurProgressChangedEventHandler OnCurProgressChanged;

        /// <summary>
        /// Вместе с событием испускаем значения максимального, минимального и текущего значения шкалы.
        /// потогозащищено засчет MtDelegate
        /// </summary>
        /// <param name="iMin">минимальное значение</param>
        /// <param name="iMax">максимальное значение</param>
        /// <param name="iCurVal">текущее значение</param>
        protected virtual void RaiseOnCurProgressChanged(int iMin, int iMax, int iCurVal)
        {
            if (OnCurProgressChanged != null) nmShared.MTDelegate.Invoke(OnCurProgressChanged, iMin, iMax, iCurVal);
        }

        public event SolvaTra.nmEventHandler_BreakCalculation BreakCalculation
        {
            add { hBreakCalculation += value; }
            remove { hBreakCalculation -= value; }
        }
        protected virtual void RaiseBreakCalculation()
        {
            if (hBreakCalculation != null)
                nmShared.MTDelegate.Invoke(hBreakCalculation, this);
        }

        public event SolvaTra.OnStartStopCalcProcessInvitedEventHandler OnStartStopCalcProcessInvited
        {
            add { hOnStartStopCalcProcessInvited += value; }
            remove { hOnStartStopCalcProcessInvited -= value; }
        }
        protected virtual void RaiseOnStartStopCalcProcessInvited()
        {
            // In selective mode, pressing start while stopped drops model stages before
            // subscribers run.
            if (isSelectiveGUI && isRunning == nmStatusRunningState.NotRunning)
                DropModelStages(true, true);
            if (hOnStartStopCalcProcessInvited != null)
                nmShared.MTDelegate.Invoke(hOnStartStopCalcProcessInvited);
        }
        #endregion

        #region IUserLogInterface Members

        public event nmSharedConst.OnControlMessageEvent OnControlMessage;
        #endregion
    }
}
#pragma warning restore CA1416
