/*
 * Relays status-panel callbacks as this control's own events and redraws the two result graphs,
 * graphTop and graphBottom, from the project held in m_ProjInfo. GraphsUpdate is the entry point
 * for redrawing and picks one of three paths. Selective mode draws only the top graph. Parametric
 * mode draws both graphs from the parametric-study settings. Task mode picks the visible
 * parameters and a list of protocol row indices for the chosen data-set type, then passes them to
 * the nine-argument GraphUpdate, which either reloads the graph settings or only swaps the draw
 * data. Redraw is frozen with SetRedraw(false) before an update and released with SetRedraw(true)
 * in a finally block, so every freeze is paired with a release. CalcMinMaxSet rebuilds per-column
 * minimum, maximum and filter-id arrays under a lock, and the resize handlers keep each graph
 * inset inside its splitter panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using SolvaTra;
using nmChart;
using nmCore;
using nmGraphs;
using nmGridProtocol;
using nmNetworkTools;
using nmProjInfo;
using nmRegMUIConst;
using nmShared;
using nmSharedConst;
using nmWinControls;
using Newtonsoft.Json;

namespace nmStatus
{
    public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
    {
        // \brief Запись в лог
        protected virtual void RaiseOnControlMessage(iosoControlMessage code, object arg)
        {
            // The handler list is passed to MTDelegate.Invoke rather than called directly, and
            // nothing happens when there are no subscribers.
            if (OnControlMessage != null)
                MTDelegate.Invoke(OnControlMessage, this, code, arg);
        }

        // Events section

        // \brief Происходит, когда изменились параметры методики 
        public event System.EventHandler hProjInfoChanged;
        /// <summary>
        /// Both this event and the public hProjInfoChanged field use the same delegate list, so
        /// subscribing through either one reaches the same handlers.
        /// </summary>
        public event System.EventHandler ProjInfoChanged
        {
            add
            {
                hProjInfoChanged += value;
            }
            remove
            {
                hProjInfoChanged -= value;
            }
        }

        /// <summary>
        /// While the handlers run, _projInfoChanged_Raising is set to true, and afterwards it is
        /// put back to its saved value rather than to false. A handler that raises the event again
        /// therefore leaves the flag true until the outermost call finishes. The event arguments
        /// are null, not EventArgs.Empty.
        /// </summary>
        protected void FireProjInfoChanged()
        {
            if (hProjInfoChanged != null)
            {
                System.EventArgs e = null;
                bool m = _projInfoChanged_Raising;
                _projInfoChanged_Raising = true;
                // If one handler throws, the multicast call stops and later subscribers are not
                // called. The exception is swallowed here, so it never reaches the caller.
                try
                {
                    hProjInfoChanged(this, e);
                }
                catch (System.Exception)
                {
                }
                // This line runs after the empty catch, so the flag is restored even when a
                // handler has thrown.
                _projInfoChanged_Raising = m;
            }

        }

        public event System.EventHandler ProjViewChanged;

        /// <summary>
        /// A new EventArgs is made for each raise, and there is no try block, so an exception from
        /// a handler reaches the caller.
        /// </summary>
        protected void FireProjViewChanged()
        {
            if (ProjViewChanged != null)
                ProjViewChanged(this, new System.EventArgs());
        }

        /// <summary>
        /// Subscriptions are stored in hOnShowCPUSettingsEventHandler, which RaiseOnShowCPUSettings
        /// then invokes.
        /// </summary>
        public event SolvaTra.OnShowCPUSettingsEventHandler OnShowCPUSettings
        {
            add
            {
                hOnShowCPUSettingsEventHandler += value;
            }
            remove
            {
                hOnShowCPUSettingsEventHandler -= value;
            }
        }

        /// <summary>
        /// The handler is invoked through MTDelegate.Invoke with no sender or arguments.
        /// </summary>
        protected virtual void RaiseOnShowCPUSettings()
        {
            if (hOnShowCPUSettingsEventHandler != null)
                MTDelegate.Invoke(hOnShowCPUSettingsEventHandler);

        }

        // \brief Требование отобразить диалог установки параметров алгоритмов оптимизации
        public event System.EventHandler OnShowOptimAlgSettings;
        /// <summary>
        /// This method and the three raisers after it share one pattern: return when nobody is
        /// subscribed, otherwise call the handlers directly with EventArgs.Empty. Handler
        /// exceptions are not caught.
        /// </summary>
        private void RaiseOnShowOptimAlgSettings()
        {
            if (OnShowOptimAlgSettings == null)
                return;
            OnShowOptimAlgSettings(this, EventArgs.Empty);
        }

        // \brief Требование отобразить диалог установки параметров задачи оптимизации
        public event System.EventHandler OnShowOptimTaskSettings;
        private void RaiseOnShowOptimTaskSettings()
        {
            if (OnShowOptimTaskSettings == null)
                return;
            OnShowOptimTaskSettings(this, EventArgs.Empty);
        }

        // \brief Требование отобразить диалог решения задачи оптимизации
        public event System.EventHandler OnShowOptimTaskResults;
        private void RaiseOnShowOptimTaskResults()
        {
            if (OnShowOptimTaskResults == null)
                return;
            OnShowOptimTaskResults(this, EventArgs.Empty);
        }

        // \brief Требование отобразить диалог решения задачи исследования параметров
        public event System.EventHandler OnShowParamStudies;
        private void RaiseOnShowParamStudies()
        {
            if (OnShowParamStudies == null)
                return;

            OnShowParamStudies(this, EventArgs.Empty);
        }

        // \brief Генерируется при сохранении изменений в прикладной области.
        public event nmChart.ShowModelGUIChandedEventHandler ShowModelGUIChanded;
        /// <summary>
        /// The model id and the flag are passed to subscribers unchanged.
        /// </summary>
        private void RaiseModelShowGUIChanged(uint idModel, bool value)
        {
            if (ShowModelGUIChanded == null)
                return;

            ShowModelGUIChanded(this, idModel, value);
        }


        public event NeedCurrentCtlProtocolPointEventHandler NeedCurrentCtlProtocolPoint;
        /// <summary>
        /// With no subscriber the result is null. With several subscribers, C# returns the value
        /// from the last handler in the list.
        /// </summary>
        private iosoProjectDataPoint RaiseNeedCurrentCtlProtocolPoint(nmSharedConst.ModelLinksSources source)
        {
            if (NeedCurrentCtlProtocolPoint != null)
                return NeedCurrentCtlProtocolPoint(this, source);
            else
                return null;
        }

        /// <summary>
        /// This call is forwarded to chartNm only while a project is loaded.
        /// </summary>
        protected void calcStatusNm_SetTimeValueForModel(long iModelID, int CurrentTime)
        {
            if (m_ProjInfo == null)
                return;
            chartNm.SetTimeValueForModel(iModelID, CurrentTime);
        }

        /// <summary>
        /// The minimum and maximum limits are forwarded to chartNm only while a project is loaded.
        /// </summary>
        protected void calcStatusNm_SetTimeLimitsForModel(long iModelID, int MinValue, int MaxValue)
        {
            if (m_ProjInfo == null)
                return;
            chartNm.SetTimeLimitsForModel(iModelID, MinValue, MaxValue);
        }

        void mainStatus_OnStartStopCalcProcessInvited()
        {
            RaiseOnStartStopCalcProcessInvited();
        }

        /// <summary>
        /// Returns true only when a project is loaded and its lock object does not hold the
        /// CoreCalcProtocolChange lock.
        /// </summary>
        protected bool mainStatus_BeforeTimer(object sender)
        {
            if (m_ProjInfo == null) return false;
            return !m_ProjInfo.LockObject.IsLocked(nmProjInfoLockType.CoreCalcProtocolChange);
        }

        private void mainStatus_BreakCalculation(object sender)
        {
            RaiseBreakCalculation();
        }

        /// <summary>
        /// Collects the connections used by the calculation into a dictionary keyed by the
        /// connection's unique id, so each connection is loaded only once. It then shows them in
        /// the connection-test dialog and records the dialog's verdict in the static
        /// nmProjInfoCls.ConnectionStatus.
        /// </summary>
        private bool mainStatus_DoConnectionTest(object Sender)
        {
            Dictionary<System.String, IConnectionInfo> cnInfos;

            // Только загрузка соединений участвующих в расчете
            cnInfos = new Dictionary<System.String, IConnectionInfo>();
            // In parallel mode only the checked connections of each model's processes are used,
            // and a connection that loads as null is skipped.
            if (IsParallelMode())
            {
                // Все процессы
                foreach (nmModelInfo nmmi in m_ProjInfo.Models)
                {
                    // The process list is indexed by the model ID cast to int, so
                    // ModelsProcesses.List must hold an entry at each model's ID position.
                    foreach (nmProjInfo.lornetroModelProcesses.ConnectionInfo ci in m_ProjInfo.ModelsProcesses.List[(int)nmmi.ID].Connections.Values)
                    {
                        // Только которые задействованы (отмечены)
                        if (ci.Checked)
                        {
                            // Если не загружен
                            String strConnUID = ci.Connection.GetUniqID();
                            if (!cnInfos.ContainsKey(strConnUID))
                            {
                                IConnectionInfo nmci = lornetroConnectionInfoHelper.LoadConnection(strConnUID);
                                if (nmci != null)
                                    cnInfos.Add(strConnUID, nmci);
                            }
                        }
                    }
                }
            }
            else
            {
                // Каждая модель
                foreach (nmModelInfo nmmi in m_ProjInfo.Models)
                {
                    // Если данный процесс не загружен
                    if (!cnInfos.ContainsKey(nmmi.connectionSettingsUID))
                        cnInfos.Add(nmmi.connectionSettingsUID, lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID));
                }
            }

            var dlg = new nmProjSettings.dlgTestConnection();
            dlg.ConnectionInfo.AddRange(cnInfos.Values.ToList());

            // The dialog is modal, so the status below is set only after the user closes it.
            dlg.ShowDialog(this);

            // Проверим, что хотя бы одно соединение доступно

            nmProjInfo.nmProjInfoCls.ConnectionStatus = dlg.IsConnectionOk ? nmProjInfo.nmProjInfoCls.ConnectionStatusTypes.Ok : nmProjInfo.nmProjInfoCls.ConnectionStatusTypes.Fail;

            // The method returns false whatever the test shows; the outcome is reported only
            // through ConnectionStatus.
            return false;
        }

        void mainStatus_hProjInfoChanged(object sender, EventArgs e)
        {
            // The project info is reloaded by reference first, so the status-bar update requested
            // next reads the new data.
            ProjInfoUpdate(ref m_ProjInfo);

            RaiseOnUpdateStatusBarNeed();
        }

        void mainStatus_OnShowCPUSettings()
        {
            RaiseOnShowCPUSettings();
        }

        private void mainStatus_OnShowOptimAlgSettings(object sender, EventArgs e)
        {
            RaiseOnShowOptimAlgSettings();
        }



        void mainStatus_ProjectModeChanged(object sender, EventArgs e)
        {
            // After reloading, the current UI type is applied again with true as the second
            // argument, then a status-bar update is requested.
            ProjInfoUpdate(ref m_ProjInfo);


            SetCurStudyType(m_enmStatusShowUiType, true);

            RaiseOnUpdateStatusBarNeed();
        }



        /// <summary>
        /// Only the process chart is refreshed when the maximum process count changes.
        /// </summary>
        private void mainStatus_ProcessesMaxChanged(object sender, EventArgs e)
        {
            chartPm.ProjInfoUpdate(m_ProjInfo);
        }


        /// <summary>
        /// Navigation to the optimization task is requested only when the button is pressed and
        /// isRunning, cast to int, is zero. The help keyword is set on all five controls in either
        /// case, and any exception is swallowed.
        /// </summary>
        private void nvgBtnModeOptim_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (nvgBtnModeOptim.Pressed && (int)isRunning == 0)
                    RaiseOnSelectMainNvgCtrlNeed(nmSharedConst.nmNvgState.OptimTask);

                String strHelpKeyWord = "start.htm#chmtopic500";

                helpProvider.SetHelpKeyword(panelMain, strHelpKeyWord);
                helpProvider.SetHelpKeyword(calcStatusNm, strHelpKeyWord);
                helpProvider.SetHelpKeyword(mainStatus, strHelpKeyWord);
                helpProvider.SetHelpKeyword(calcStatusManual, strHelpKeyWord);
                helpProvider.SetHelpKeyword(chartNm, strHelpKeyWord);

            }
            catch (System.Exception exc)
            {
            }
        }


        /// <summary>
        /// Same pattern as the optimization button, with the ParamStudio state and its own help
        /// keyword.
        /// </summary>
        private void nvgBtnModeParam_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (nvgBtnModeParam.Pressed && (int)isRunning == 0)
                    RaiseOnSelectMainNvgCtrlNeed(nmSharedConst.nmNvgState.ParamStudio);

                String strHelpKeyWord = "start.htm#node198";

                helpProvider.SetHelpKeyword(panelMain, strHelpKeyWord);
                helpProvider.SetHelpKeyword(calcStatusNm, strHelpKeyWord);
                helpProvider.SetHelpKeyword(mainStatus, strHelpKeyWord);
                helpProvider.SetHelpKeyword(calcStatusManual, strHelpKeyWord);
                helpProvider.SetHelpKeyword(chartNm, strHelpKeyWord);

            }
            catch (System.Exception exc)
            {
            }
        }

        /// <summary>
        /// Same pattern as the other two mode buttons, with the SelectiveNvg state and its own help
        /// keyword.
        /// </summary>
        private void nvgBtnModeSelective_OnPress(object sender, System.EventArgs e)
        {
            try
            {
                if (nvgBtnModeSelective.Pressed && (int)isRunning == 0)
                    RaiseOnSelectMainNvgCtrlNeed(nmSharedConst.nmNvgState.SelectiveNvg);

                String strHelpKeyWord = "start.htm#chmtopic200i";

                helpProvider.SetHelpKeyword(panelMain, strHelpKeyWord);
                helpProvider.SetHelpKeyword(calcStatusNm, strHelpKeyWord);
                helpProvider.SetHelpKeyword(mainStatus, strHelpKeyWord);
                helpProvider.SetHelpKeyword(calcStatusManual, strHelpKeyWord);
                helpProvider.SetHelpKeyword(chartNm, strHelpKeyWord);

            }
            catch (System.Exception exc)
            {
            }
        }

        /// <summary>
        /// Changes are ignored while _bDoAfterActivateControl is set. Otherwise UseAgentLocator is
        /// set to the inverse of the checkbox on each model's saved connection, and the whole list
        /// is saved back.
        /// </summary>
        private void chbDontUseLocator_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_bDoAfterActivateControl)
                return;

            Dictionary<System.String, IConnectionInfo> cnInfos = lornetroConnectionInfoHelper.LoadList();
            for (int i = 0; i < m_ProjInfo.Models.Count; ++i)
            {
                nmModelInfo nmmi = m_ProjInfo.Models[i];
                // The loop stops at the first model whose connection id is missing from the list.
                // For models A, B and C with B missing, only A is changed, yet the list is still
                // saved.
                if (!cnInfos.ContainsKey(nmmi.connectionSettingsUID))
                    break;
                cnInfos[nmmi.connectionSettingsUID].UseAgentLocator = !chbDontUseLocator.Checked;
            }
            lornetroConnectionInfoHelper.SaveList(cnInfos.Values.ToList());
        }

        private void nmPrcssStatus_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The cast to int happens before the division, so the result is truncated. For example,
        /// 2999.7 ms becomes 2999 and then 2 seconds. The time is set only outside parallel mode.
        /// </summary>
        void mainStatus_AfterTimer(object sender, double ms)
        {
            if (!IsParallelMode())
                calcStatusNm.SetFullCalcTime((int)ms / 1000);
        }


        /// <summary>
        /// A full update loads the project with the selected task when isTaskGUI is true, or with
        /// the current parametric study's task otherwise. It then applies the settings, replots,
        /// refreshes matrix parameters for a Matrix graph, loads the parametric draw data and
        /// resets the zoom. A partial update only reloads the draw data and refreshes.
        /// </summary>
        void ParamGraphUpdate(nmGraphCtl graph, nmGraphSettings graphSettings, bool bFullUpdate)
        {
            if (bFullUpdate)
            {
                graph.SetPrjInfo(m_ProjInfo, true, (isTaskGUI) ? m_ProjInfo.Tasks.SelectedTask : m_ProjInfo.GetCurrentParametricStudy().Task);
                graph.SetGraphSettings(graphSettings);
                graph.UpdatePlot();
                if (graph.CurDrawType == GraphType.Matrix)
                    graph.UpdateMatrixParams();

                graph.SetParamDrawData();

                graph.AutoSize = true;
                graph.ZoomReset();
            }
            else
            {
                graph.SetParamDrawData();
                graph.Refresh();
            }

            try
            {
                if (_elExecLimit != null)
                {
                    // For example, with Iterations 10, IterationsDelta 4 and
                    // _currentIteration_Param 3, the index is 10-4+3-2 = 7 when isRunning is zero,
                    // and 8 otherwise. Any exception from this step is swallowed.
                    graph.SelIndex = _elExecLimit.Iterations - _elExecLimit.IterationsDelta + _currentIteration_Param - (((int)isRunning == 0) ? 2 : 1);
                }
            }
            catch (Exception exc) { }
        }

        #region SetRedraw

        /// <summary>
        /// A graph is switched only when FreezeCount is 0 on a freeze request or 1 on a release
        /// request. In every other case the graph is left alone. The wrapper below calls this
        /// before _redrawDriver.SetRedraw, so the count read here is the one from before the
        /// driver's call.
        /// </summary>
        private void SetRedraw(nmGraphCtl graph, bool bRedraw)
        {
            if (bRedraw && 1 == _redrawDriver.FreezeCount)
            {
                graph.RefreshOn(false);
            }
            else if (!bRedraw && 0 == _redrawDriver.FreezeCount)
            {
                graph.RefreshOff();
            }
        }

        private void SetRedraw(bool bRedraw)
        {
            // When there is no redraw driver, the graphs are not frozen or released either.
            if (_redrawDriver == null)
                return;
            SetRedraw(graphTop, bRedraw);
            SetRedraw(graphBottom, bRedraw);
            _redrawDriver.SetRedraw(bRedraw);
        }
        #endregion
        void GraphsUpdate(bool bFullUpdate)
        {
            // The exit and no-project checks come before the freeze. A missing project clears both
            // graphs, and a hidden control skips the update entirely.
            if (iosoExternalManagement.IsApplicationExiting) return;

            if (m_ProjInfo == null)
            {
                graphTop.ClearDrawData();
                graphBottom.ClearDrawData();
                return;
            }

            if (!Visible)
                return;
            // Every path after this point, including an early return or an exception, reaches
            // SetRedraw(true) in the finally block.
            SetRedraw(false);

            try
            {
                // Selective mode does a full parametric update of the top graph from the first
                // parametric graph settings, then overrides it with GraphSettingsSelectiveMode.
                // Only after that does it make the selective study current, so ParamGraphUpdate
                // ran against the study that was current before, unless isTaskGUI is set. The
                // bottom graph is not touched.
                if (UiType == StatusShowUiType.Selective)
                {
                    var graphSettings = m_ProjInfo.ParamStudioGraphSettings.Graps[0].GetCopy();
                    ParamGraphUpdate(graphTop, graphSettings, true);

                    graphTop.SetGraphSettings(m_ProjInfo.GraphSettingsSelectiveMode);
                    var _PS_Selective = m_ProjInfo.GetParametricStudy_Selective(true);
                    m_ProjInfo.SetCurrentParametricStudy(_PS_Selective);

                    linkSelectiveGraphImageSrc.BackColor = graphTop.m_GraphSettings.GraphPicture.BackColor;

                    // The draw type is forced to an XY plot after the selective settings are
                    // applied.
                    graphTop.CurDrawType = GraphType.gpXYPlot;

                    // Selects the last protocol row; with 5 rows the index is 4, and with an empty
                    // protocol it is -1.
                    graphTop.SelIndex = m_ProjInfo.ParamStudioProtocol.Count - 1;
                    graphTop.UpdatePlot();

                    ResetLinkSelectiveGraphImageSrcText();

                    return;
                }
                // In parametric mode, settings 0 go to the top graph and settings 1 to the bottom.
                // Both always get a full update, whatever bFullUpdate says.
                if (isParamGUI)
                {
                    //multi point scan
                    {
                        var graphSettings = m_ProjInfo.ParamStudioGraphSettings.Graps[0].GetCopy();
                        ParamGraphUpdate(graphTop, graphSettings, true);
                    }
                    {
                        var graphSettings = m_ProjInfo.ParamStudioGraphSettings.Graps[1].GetCopy();
                        ParamGraphUpdate(graphBottom, graphSettings, true);
                    }
                }
                else
                {
                    //Task solve graph
                    nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
                    if (nmti != null)
                    {
                        // A missing or empty profile list is replaced by the default profile
                        // before a profile is picked.
                        if (nmti._arrResultGUIProfiles == null || nmti._arrResultGUIProfiles.Count <= 0)
                        {
                            nmti.InitDefaultProfile();
                        }
                        // When the current profile index is out of range, both graphs keep their
                        // previous content.
                        if (nmti._iCurResultGUIProfile >= 0 && nmti._iCurResultGUIProfile < nmti._arrResultGUIProfiles.Count)
                        {
                            var graps = ((ResultGUIProfile)nmti._arrResultGUIProfiles[((int)nmti._iCurResultGUIProfile)]).GraphSettings.Graps;
                            var graphSettings = graps[0].GetCopy();
                            GraphUpdate(graphTop, graphSettings, bFullUpdate);
                            graphSettings = graps[1].GetCopy();
                            GraphUpdate(graphBottom, graphSettings, bFullUpdate);
                        }
                    }
                    else
                    {
                        graphTop.ClearDrawData();
                        graphBottom.ClearDrawData();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions end the update silently; the finally block still releases redraw.
                return;
            }
            finally
            {
                SetRedraw(true);
            }
        }
        // \brief Перерисовка графика
        private void GraphUpdate(nmGraphCtl graph, nmGraphSettings graphSettings, bool bFullUpdate)
        {
            // An Undefined data-set type becomes All, and a Matrix graph becomes an XY plot,
            // before the switch below.
            if (graph == null || graphSettings == null) return;


            if (graphSettings.DataSetType == nmGraphDataSetType.Undefined)
                graphSettings.DataSetType = nmGraphDataSetType.All;
            if (GraphType.Matrix == graphSettings.grType)
                graphSettings.grType = GraphType.gpXYPlot;

            nmGraphDataSetType _dataSetType = graphSettings.DataSetType;
            // Rows are collected up to the current task iteration.
            int iIndex = _currentIteration_Task;
            List<int> alRowsIndexesNotFiltered = new List<int>();

            // Заполнение параметров
            nmTaskInfo nmt = m_ProjInfo.Tasks.SelectedTask;
            // The profile index is used without a bounds check. GraphsUpdate checks it before
            // calling, and any other caller must do the same.
            ResultGUIProfile rgp = ((ResultGUIProfile)nmt._arrResultGUIProfiles[nmt._iCurResultGUIProfile]);
            GraphParam[] paramCaptions = new GraphParam[0];
            // Only History, ObjectiveImprovement and ParetoSet go on to draw. Any other value,
            // including the All set above, returns here without touching the graph.
            switch (_dataSetType)
            {
                default:
                    return;
                case nmGraphDataSetType.History:
                    paramCaptions = rgp.History.GetVisibleParams().ToArray();
                    FillRowIndexLists_History(iIndex, alRowsIndexesNotFiltered, bFullUpdate);
                    break;
                case nmGraphDataSetType.ObjectiveImprovement:
                    paramCaptions = rgp.ObjImpr.GetVisibleParams().ToArray();
                    FillRowIndexLists_ObjImpr(iIndex, alRowsIndexesNotFiltered);
                    break;
                case nmGraphDataSetType.ParetoSet:
                    paramCaptions = rgp.Pareto.GetVisibleParams().ToArray();
                    FillRowIndexLists_Pareto(iIndex, alRowsIndexesNotFiltered);
                    break;
            }


            // These start fresh on each call, so inside the nine-argument GraphUpdate the
            // full-update condition reduces to the bFullUpdate passed in.
            bool bIsGraphSettingsLoaded = false;
            int iLastGraphTaskIndex = -1;
            GraphUpdate(iIndex, bFullUpdate, paramCaptions, graph, _dataSetType, graphSettings,
                        alRowsIndexesNotFiltered, ref bIsGraphSettingsLoaded,
                        ref iLastGraphTaskIndex);
            // After a full update the graph is auto-sized and its zoom is reset, so it shows the
            // whole new data set.
            if (bFullUpdate)
            {
                graph.AutoSize = true;
                graph.ZoomReset();
            }
        }

        void GraphUpdate(int iIterationIndex, bool bFullUpdate, GraphParam[] paramCaptions, nmGraphCtl graph, nmGraphDataSetType dataSetType, nmGraphSettings graphSettings, List<int> alRowsIndexesNotFiltered, ref bool bIsGraphSettingsLoaded, ref int iLastGraphTaskIndex)
        {
            // Returns without change when there is no project or no selected task.
            if (m_ProjInfo == null)
                return;

            if (!m_ProjInfo.Tasks.SelectedExists)
                return;

            // Any null format list stops the update. The first column's format is set to "G"
            // before the list is given to the graph.
            String[] formats = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
            if (formats == null) return;

            if (formats != null && formats.Length > 0) // indexes # type
                formats[0] = "G";

            graph.FormatsArr = formats;

            nmTaskInfo task2 = m_ProjInfo.Tasks.SelectedTask;
            int iCurLastGraphTaskIndex = m_ProjInfo.Tasks.IndexOf(task2);

            // A full reload happens only when one was requested and either no settings have been
            // loaded yet or the selected task's index differs from the last call. For example,
            // with settings loaded and both indices at 2, this is a partial update.
            bFullUpdate = bFullUpdate && (!bIsGraphSettingsLoaded || iCurLastGraphTaskIndex != iLastGraphTaskIndex);
            if (bFullUpdate)
            {
                graph.SetPrjInfo(m_ProjInfo, paramCaptions);
                graphSettings.DataSetType = dataSetType;
                graph.SetGraphSettings(graphSettings);
                // With no visible parameters the graph is cleared instead of being given rows.
                if (paramCaptions == null || paramCaptions.Length == 0)
                {
                    graph.ClearDrawData();
                }
                else
                {
                    graph.SetDrawData(task2, alRowsIndexesNotFiltered.ToArray(), iIterationIndex);
                }
                graph.UpdatePlot();
                if (graph.CurDrawType == GraphType.Matrix)
                    graph.UpdateMatrixParams();
                // Marks the settings as loaded; the caller reads this through the ref parameter.
                bIsGraphSettingsLoaded = true;
            }
            else
            {
                graph.SetDrawData(task2, alRowsIndexesNotFiltered.ToArray(), iIterationIndex);
            }


            try
            {
                // Selects the last calculated row; with 0 rows the index is -1. Any exception from
                // the setter is swallowed.
                graph.SelIndex = task2.CalcProtocol.Count - 1;
            }
            catch (System.Exception exc)
            {
            }


            // The task index is written back so the next call can tell whether the selected task
            // changed.
            iLastGraphTaskIndex = iCurLastGraphTaskIndex;
            return;
        }

        // \brief Заполнение массива индексов строк таблицы результатов для построения графиков entire
        bool FillRowIndexLists_History(int iIterationIndex, List<int> alRowsIndexesNotFiltered, bool bFullUpdate)
        {
            // Passes no filtered list, so only the unfiltered row indices are filled.
            return FillRowIndexLists_History(iIterationIndex, alRowsIndexesNotFiltered, null, bFullUpdate);
        }
        // \brief Заполнение массива индексов строк таблицы результатов для построения графиков entire
        bool FillRowIndexLists_History(int iIterationIndex, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, bool bFullUpdate)
        {
            // Both lists are cleared first, so a false result can leave them empty or partly
            // filled. A row is kept when its IterationIndex is at most iIterationIndex. For
            // example, rows with iterations 0,1,1,2,3 and a limit of 1 give indices 0,1,2. The
            // filtered list also gets each kept row that the task filter accepts, or every kept
            // row when there is no filter.
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();

            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            int iRowsLength = nmti.CalcProtocol.Count;
            if (iRowsLength <= 0)   // нет еще расчетных данных
                return false;

            int iCurPastIndex = 0;

            for (int i = 0; i < iRowsLength; ++i)
            {
                nmCalcProtocolPoint cpp = nmti.CalcProtocol.GetItem(i);
                // A null point stops the scan and returns false, leaving the rows found so far in
                // the lists.
                if (cpp == null)
                    return false;

                if (cpp.IterationIndex <= iIterationIndex)
                {
                    alRowsIndexesNotFiltered.Add(i);
                    if (alRowsIndexesFiltered != null)
                        if (iCurPastIndex <= i)
                            if (nmti.Filter == null || nmti.Filter.IsPntInFilterBound(cpp.Protocol, nmti.AccuracyOfConstraintsObjective))
                                alRowsIndexesFiltered.Add(i);
                }
            }

            return true;
        }

        // \brief Заполнение массива индексов строк таблицы результатов для построения графиков entire
        bool FillRowIndexLists_Pareto(int iIterationIndex, List<int> alRowsIndexesNotFiltered)
        {
            // Passes no filtered list, so only the unfiltered Pareto row indices are filled.
            return FillRowIndexLists_Pareto(iIterationIndex, alRowsIndexesNotFiltered, null);
        }

        // \brief Заполнение массива индексов строк таблицы результатов для построения графиков entire
        bool FillRowIndexLists_ObjImpr(int iIterationIndex, List<int> alRowsIndexesNotFiltered)
        {
            // Passes no filtered list and iCols -1, so CalcMinMaxSet returns at once and the
            // min/max arrays are left as they were.
            return FillRowIndexLists_ObjImpr(iIterationIndex, alRowsIndexesNotFiltered, null, -1);
        }

        bool FillRowIndexLists_ObjImpr(int iIterationIndex, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, int iCols)
        {
            // Builds the candidate list in a fixed order: controlled output parameters that
            // resolve to file parameters of type Out come first, then controlled synthetic
            // parameters. The user's stored selection picks the candidate whose values drive the
            // improvement ranking.
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();

            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;

            // В задачах с простой целевой функцией список параметров выхода можно индентифицировать непосредственно по значениям в индексном поле
            // Формируем список выходных параметров и синтетических параметров, выходные параметры формируем в соответсвии с 
            // Значениями в их индексном поле отличном от 0 и типом параметра файл, синтетические формируем безусловно
            ArrayList l_arlOutputParamsSynthetic = new ArrayList();
            foreach (nmOutTaskParamInfo otpi in nmti.OutParams)
            {
                if (otpi.Type != nmOutTaskParamType.Uncontrolled)
                {
                    nmFileParamInfo OutParam = (nmFileParamInfo)m_ProjInfo.ElemFromID((uint)(otpi.RefID));
                    if (OutParam != null && nmFileParamType.Out == OutParam.Type)
                        l_arlOutputParamsSynthetic.Add(OutParam);
                }
            }
            foreach (nmSyntheticTaskParamInfo stpi in nmti.SyntheticParams)
            {
                if (stpi.Type != nmSyntheticTaskParamType.Uncontrolled)
                    l_arlOutputParamsSynthetic.Add(stpi);
            }

            // Получаем выбранный пользователем индекс среди них
            int iCurSel = nmti.GridSettings.icmbObjImprSelectedIndex;

            // Если меньше 0, то устанавливаем 0 (случай на самом деле невозможный, но вдруг)
            if ((iCurSel < 0) && (l_arlOutputParamsSynthetic.Count > 0))
                iCurSel = 0;

            // В задаче минимального объема состав параметров заранее не известен, потому список параметров отличный от Nothing, но нулевой длины
            if (l_arlOutputParamsSynthetic.Count == 0)
                return false;

            // Получаем информации о параметре, который используется для сортировки
            nmFileParamInfo fpi = null;
            nmSyntheticTaskParamInfo stpi2 = null;
            object oSelPI1;
            // The stored selection must be below the candidate count, or this indexer throws.
            oSelPI1 = l_arlOutputParamsSynthetic[iCurSel];
            if (oSelPI1 is nmFileParamInfo)
                fpi = (nmFileParamInfo)oSelPI1;
            else if (oSelPI1 is nmSyntheticTaskParamInfo)
                stpi2 = (nmSyntheticTaskParamInfo)oSelPI1;

            // Получаем индексы в объекте выходных параметров
            int iSyntheticInd;
            // For a file parameter the index is its position in the full OutParams list, found by
            // name, not its position in the candidate list. This matters because uncontrolled
            // outputs are left out of the candidates but still take up slots in each row's
            // OutParams array.
            if (fpi != null)
            {
                iSyntheticInd = -1;
                for (int i = 0; i < nmti.OutParams.Count; i++)
                {
                    if (fpi.Name.Equals(((nmFileParamInfo)(m_ProjInfo.ElemFromID((uint)nmti.OutParams.Item(i).RefID))).Name))
                    {
                        iSyntheticInd = i;
                        break;
                    }
                }
            }
            else
                iSyntheticInd = nmti.SyntheticParams.IndexOf(nmti.SyntheticParams.Item(stpi2.ID));

            // Returns false when the chosen parameter has no position in the task's parameter
            // lists.
            if (iSyntheticInd < 0)
                return false;

            // Идем по всем строкам таблицы, если все параметры в них правильные (не Null, не Empty)
            double curMin = double.NaN;
            int l_rwLength = nmti.CalcProtocol.Count;
            // Keeps only rows that set a new record for the chosen parameter. A row qualifies when
            // its value array exists, its iteration is at most the limit and CheckParamValueLimit
            // accepts it. The first qualifying row always sets the start value. After that a row
            // is kept only if its value is strictly greater for a maximized parameter, or strictly
            // smaller otherwise. For example, minimized values 5, 7, 3, 3, 2 keep rows 0, 2 and 4.
            for (int i = 0; i < l_rwLength; ++i)
            {
                nmCalcProtocolPoint cpp = nmti.CalcProtocol.GetItem(i);
                if (cpp == null)
                    return false;

                bool likely = (fpi != null && cpp.Protocol.OutParams != null) ||
                         (stpi2 != null && cpp.Protocol.SyntheticParams != null);

                // Проверяем итерацию и фильтруем по пределам
                if (likely && cpp.IterationIndex <= iIterationIndex && nmti.CheckParamValueLimit(cpp.Protocol))
                {
                    // Unboxing to double requires each stored element to be a boxed double; a null
                    // or another numeric type throws.
                    double outVal = (fpi != null) ? (double)((object[])cpp.Protocol.OutParams)[iSyntheticInd] : (double)((object[])cpp.Protocol.SyntheticParams)[iSyntheticInd];
                    if (alRowsIndexesNotFiltered.Count == 0)
                    {
                        curMin = outVal;
                    }
                    else
                    {
                        bool MaxOrMin = (stpi2 == null) ? nmOutTaskParamType.Maximized == nmti.OutParams.Item(iSyntheticInd).Type
                                                        : nmSyntheticTaskParamType.Maximized == stpi2.Type;
                        if (MaxOrMin && outVal > curMin || !MaxOrMin && outVal < curMin)
                        {
                            curMin = outVal;
                        }
                        else likely = false;
                    }
                    if (likely)
                    {
                        // Добавляем как всегда, а уже потом проверяем
                        if (likely)
                            alRowsIndexesNotFiltered.Add(i);
                    }
                }
            }
            // The min/max arrays are built from the improvement rows only, before the filter is
            // applied.
            CalcMinMaxSet(nmti, iCols, alRowsIndexesNotFiltered);
            if (alRowsIndexesFiltered == null) return true;


            // The filtered list is the subset of the improvement rows that the task filter
            // accepts, or all of them when there is no filter.
            int nRwsCount = alRowsIndexesNotFiltered.Count;
            for (int i = 0; i < nRwsCount; ++i)
            {
                int indX = alRowsIndexesNotFiltered[i];
                nmCalcProtocolPoint cpp = nmti.CalcProtocol.GetItem(indX);
                if (cpp == null)
                    return false;

                if (nmti.Filter == null || nmti.Filter.IsPntInFilterBound(cpp.Protocol, nmti.AccuracyOfConstraintsObjective))
                    alRowsIndexesFiltered.Add(indX);
            }
            return true;
        }

        // \brief Заполнение массива индексов строк таблицы результатов для построения графиков entire
        bool FillRowIndexLists_Pareto(int iIterationIndex, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered)
        {
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();

            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            // The collected entries are shifted down by one before use as row indices, so entry 1
            // becomes row 0. An empty result returns false.
            int[] dp = nmti.ParetoDynamicList.CollectParetoDynamicShortList(iIterationIndex, nmti.ParetoPointNumber); // Start from #0

            if (dp.Length == 0)
                return false;

            for (int i = 0; i < dp.Length; ++i)
            {
                int indX = dp[i] - 1;// c nol' point

                nmCalcProtocolPoint cpp = nmti.CalcProtocol.GetItem(indX);
                if (cpp == null)
                    return false;

                alRowsIndexesNotFiltered.Add(indX);

                // When a filtered list is given, it also receives each Pareto row that the task
                // filter accepts, or every row when there is no filter.
                if (alRowsIndexesFiltered != null)
                    if (nmti.Filter == null || nmti.Filter.IsPntInFilterBound(cpp.Protocol, nmti.AccuracyOfConstraintsObjective))
                        alRowsIndexesFiltered.Add(indX);
            }
            return true;
        }


        /// <summary>
        /// With iCols at or below zero nothing changes and the previous arrays stay. Otherwise new
        /// arrays of length iCols are built under _lockObject_CalcMinMaxSet. Slot 0 is never
        /// written and stays 0. Inputs fill slots from 1, outputs follow and synthetics come last.
        /// For example, 2 inputs, 3 outputs and 1 synthetic use slots 1-2, 3-5 and 6, so iCols must
        /// be at least 7.
        /// </summary>
        void CalcMinMaxSet(nmTaskInfo nmti, int iCols, List<int> alRowsIndexesNotFiltered)
        {
            if (iCols <= 0)
                return;
            lock (_lockObject_CalcMinMaxSet)
            {
                _dArrObjImpMin = new double[iCols];
                _dArrObjImpMax = new double[iCols];
                _iArrFilterID = new uint[iCols];

                for (int i = 1; i < iCols; ++i)
                {
                    _dArrObjImpMin[i] = double.MaxValue;
                    _dArrObjImpMax[i] = double.MinValue;
                    _iArrFilterID[i] = 0;
                }
                // Slot i takes the RefID of filter setting i-1 when that setting has a lower or
                // upper limit, so the filter settings need at least iCols-1 entries. Slots without
                // a limited setting keep id 0.
                if (nmti.Filter != null && nmti.Filter.m_FilterSettings != null && nmti.Filter.m_FilterSettings.Count > 0)
                {
                    for (int i = 1; i < iCols; ++i)
                    {
                        nmFilterParamSetting ft = nmti.Filter.m_FilterSettings[i - 1];
                        if (ft.bLimitLower || ft.bLimitUpper)
                            _iArrFilterID[i] = ft.RefID;
                    }
                }

                int nRwsCount = alRowsIndexesNotFiltered.Count;
                for (int i = 0; i < nRwsCount; ++i)
                {
                    nmCalcProtocolPoint cpp = nmti.CalcProtocol.GetItem(alRowsIndexesNotFiltered[i]);
                    int nParamInVals, nParamOutVals;
                    int lInd;
                    for (int j = 0; j < ((object[])cpp.Protocol.InParams).Length; ++j)
                    {
                        double val = (double)((object[])cpp.Protocol.InParams)[j];
                        // Values that nmMathHelper.ValueIsAbnormal rejects are skipped. A slot
                        // that never sees a value keeps double.MaxValue as its minimum and
                        // double.MinValue as its maximum.
                        if (!nmMathHelper.ValueIsAbnormal(val))
                        {
                            lInd = j + 1;
                            if (val < _dArrObjImpMin[lInd])
                                _dArrObjImpMin[lInd] = val;
                            if (val > _dArrObjImpMax[lInd])
                                _dArrObjImpMax[lInd] = val;
                        }
                    }

                    // The input count is the offset for output slots, and the input and output
                    // counts together are the offset for synthetic slots.
                    nParamInVals = (((object[])cpp.Protocol.InParams) == null) ? 0 :
                                    ((object[])cpp.Protocol.InParams).Length;
                    for (int j = 0; j < ((object[])cpp.Protocol.OutParams).Length; ++j)
                    {
                        double val = (double)((object[])cpp.Protocol.OutParams)[j];
                        if (!nmMathHelper.ValueIsAbnormal(val))
                        {
                            lInd = j + 1 + nParamInVals;
                            if (val < _dArrObjImpMin[lInd])
                                _dArrObjImpMin[lInd] = val;
                            if (val > _dArrObjImpMax[lInd])
                                _dArrObjImpMax[lInd] = val;
                        }
                    }


                    nParamOutVals = (((object[])cpp.Protocol.OutParams) == null) ? 0 :
                                    ((object[])cpp.Protocol.OutParams).Length;
                    // Synthetic values are optional in a row and are skipped when absent.
                    if ((((object[])cpp.Protocol.SyntheticParams)) != null)
                    {
                        for (int j = 0; j < ((object[])cpp.Protocol.SyntheticParams).Length; ++j)
                        {
                            double val = (double)((object[])cpp.Protocol.SyntheticParams)[j];
                            if (!nmMathHelper.ValueIsAbnormal(val))
                            {
                                lInd = j + 1 + nParamOutVals + nParamInVals;
                                if (val < _dArrObjImpMin[lInd])
                                    _dArrObjImpMin[lInd] = val;
                                if (val > _dArrObjImpMax[lInd])
                                    _dArrObjImpMax[lInd] = val;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Places the child inside its parent's client area, inset by offset on each side; a
        /// negative offset makes it larger instead. For example, a 200x100 client area gives
        /// (1,1,198,98) with offset 1 and (-1,-1,202,102) with offset -1.
        /// </summary>
        private void AncorByParent(Control child, int offset = 1)
        {
            if (child.Parent == null) return;
            Rectangle rect = child.Parent.ClientRectangle;
            rect.X += offset;
            rect.Y += offset;
            rect.Width -= 2 * offset;
            rect.Height -= 2 * offset;
            child.SetBounds(rect.X, rect.Y, rect.Width, rect.Height);
        }
        /// <summary>
        /// Insets the parent by 1 within its own parent, then lets the child spill 1 pixel past the
        /// parent's client area on each side. The first call does nothing if the parent itself has
        /// no parent.
        /// </summary>
        private void AncorByParent2(Control child)
        {
            if (child.Parent == null) return;
            AncorByParent(child.Parent, 1);
            AncorByParent(child, -1);
        }
        /// <summary>
        /// Keeps the top graph inset by 1 pixel whenever its splitter panel is resized.
        /// </summary>
        private void splcGraphs_Panel1_Resize(object sender, EventArgs e)
        {
            AncorByParent(graphTop);
        }
        /// <summary>
        /// Keeps the bottom graph inset by 1 pixel whenever its splitter panel is resized.
        /// </summary>
        private void splcGraphs_Panel2_Resize(object sender, EventArgs e)
        {
            AncorByParent(graphBottom);
        }
    }
}
