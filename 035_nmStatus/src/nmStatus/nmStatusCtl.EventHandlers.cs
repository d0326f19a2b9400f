/*
 * Handles the status control's events. Resize handlers re-anchor the charts, the agent locator and
 * the status panels. Chart element actions (run, compare, auto-update, open, single-model
 * calculation) go to the project models and the approximation compare dialog. A short view moves
 * the active chart into pnlSuperMain. A background thread hosts this control as a named-pipe log
 * service until bIsNeedCloseIncomingLogMsgThread is set. Edits in the model tables clear cached
 * outputs and drop readiness stages. StartSingleCalc and AfterSelectiveCalc run one selective
 * calculation and then restore the saved mode and suppression flag.
 */
using norteNo;
using nmGraphs;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmProjSettings;
using nmProjSettings.plm;
using nmRegMUIConst;
using nmShared;
using nmStatus.Properties;
using nmSharedConst;
using nmThreadCore;
using nmWinControls;   //библиотека пользовательских контролов
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.ServiceModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace nmStatus
{
    public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
	{
        #region Параметры состояния граффиков

        #region загоны ресайза и порядка z
        private void splcCharts_Panel2_Resize(object sender, EventArgs e)
        {
            AncorByParent(chartNm, 1);
            AncorByParent(chartPm, 1);
        }

        private void splcChartsTop_Panel2_Resize(object sender, EventArgs e)
        {
            // AncorByParent2 anchors against the parent, so a locator with no parent is left
            // alone.
            if (null == agentLocator.Parent) return;
            AncorByParent2(agentLocator);
            // After anchoring, the locator moves 3 px left and 2 px up and grows by the same
            // amounts, so its right and bottom edges stay in place. For example, location (10,10)
            // and size 100x50 become (7,8) and 103x52; the right edge stays at 110.
            Point lp = agentLocator.Location;
            lp.X -= 3;
            lp.Y -= 2;
            agentLocator.Location = lp;
            agentLocator.Size = new Size(agentLocator.Width + 3, agentLocator.Height + 2);
        }
        private void splcChartsTop_Panel1_Resize(object sender, EventArgs e)
        {
            AncorByParent2(calcStatusNm);// left, top
            AncorByParent2(calcStatusPm);// left, top
        }
        private void agentLocator_TileSizeChanged(object sender)
        {
            // Splitter positions are recomputed by the same routine that runs on a control resize.
            UpdateAgentLocatorSplitters();
        }
        private void nmStatusCtl_SizeChanged(object sender, EventArgs e)
        {
            // Centres the navigation button panel in the mode bar. For example, a bar width of 600
            // and a panel width of 200 give Left = 200.
            pnlNvgBtnsMode.Left = (pnlTopModeBar.Width - pnlNvgBtnsMode.Width) / 2;
            UpdateAgentLocatorSplitters();
        }
        #endregion загоны ресайза и порядка z

        private void nmStatusCtl_VisibleChanged(object sender, EventArgs e)
        {
            // Every visibility change clears the project's current graph, even while the project
            // is closing, because this runs before the closing check.
            if (null != m_ProjInfo) m_ProjInfo.oCurrentGraph = null;

            if (nmProjInfo.nmProjInfoCls.ProjClosing) return;
            // Shown is set once, on the first visible state outside project closing, and is never
            // reset here.
            if (Visible && !Shown) Shown = true;
        }

        private void nmStatusCtl_Leave(object sender, EventArgs e)
        {
            SaveStatusSelectiveValuesIfNeed();
        }

        private void chartNm_ElemClick(object sender, object elem)
        {
            // The element is cast without a check. Its ElemID goes through the uint indexer of
            // Models, the same indexer used with model IDs elsewhere in this file, and that
            // model's ID reloads the cached table values.
            nmChart.nmChartElemCtl elc = (nmChart.nmChartElemCtl)elem;
            UpdateModelDataTableCachedVals(m_ProjInfo.Models[(uint)elc.ElemID].ID);
        }

        private void chartNm_ElemVerb(object sender, uint elemId, int verb)
        {
            // Any exception from a verb is swallowed here, so no error reaches the chart.
            try
            {
                //Run; Compare; AutoUpdate;
                nmTaskInfo nti = m_ProjInfo.Tasks.SelectedTask;
                // Without a selected task no verb runs, including Compare and AutoUpdate.
                if (null == nti) return;
                nmProtocolPoint prPnt = null;
                // Uses the protocol of the last calc-protocol entry. If the protocol is empty,
                // prPnt stays null and is passed to TestRun as null.
                if (0 < nti.CalcProtocol.Count)
                    prPnt = m_ProjInfo.Tasks.SelectedTask.CalcProtocol[m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count - 1].Protocol;
                uint id = elemId;
                nmModelInfo mi = m_ProjInfo.Models[id];
                switch ((nmChart.nmChartElemCtl.Verbs)verb)
                {
                    case nmChart.nmChartElemCtl.Verbs.Run:
                        mi.TestRun(prPnt, true);
                        break;
                    case nmChart.nmChartElemCtl.Verbs.Compare:
                        // The dialog is re-initialised only when it is not yet inited or its first
                        // model has another ID, so repeated Compare on the same element keeps its
                        // state. Init takes the model's position in Models, not its ID.
                        if (!_dlgApproximationCompare.Inited || _dlgApproximationCompare.Models[0].ID != id)
                            _dlgApproximationCompare.Init(new int[] { m_ProjInfo.Models.IndexOf(mi) });
                        if (!_dlgApproximationCompare.Visible)
                            _dlgApproximationCompare.Show(this);
                        // The protocol is refreshed on every Compare, including when the dialog
                        // was already open.
                        dlgApproximationCompareUpdateProtocol();
                        break;

                    case nmChart.nmChartElemCtl.Verbs.AutoUpdate:
                        ShowApproximationAutoUpdateDlg(id);
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void chartNm_ElemPropertyChanged(object sender, uint elemId, int prop)
        {
            try
            {
                uint id = elemId;
                nmModelInfo mi = m_ProjInfo.Models[id];
                // Only property 0 has its own action, re-evaluating which controls are enabled in
                // the compare dialog. Every property change that reaches the line below marks the
                // GUI part of the project dirty.
                switch (prop)
                {
                    case 0: //"ModelUsing"
                        _dlgApproximationCompare.ResetCtlsEnabled();
                        break;
                }
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;
            }
            catch (Exception)
            {
            }
        }

        private void chartNm_ProjInfoChanged(object sender, EventArgs e)
        {
            // The previous flag value is saved and restored rather than cleared, so a nested raise
            // keeps the outer flag set. The restore comes after the catch, so it also runs when an
            // exception occurs.
            bool oldProjInfoChanged_Raising = _projInfoChanged_Raising;
            _projInfoChanged_Raising = true;
            try
            {
                IsDirty = true;
                // A model ID of -1 makes ApproximationModelUpdated refresh the compare dialog
                // unconditionally and skip the auto-update step.
                chartNm_ApproximationModelUpdated(sender, -1);
                FireProjViewChanged();
            }
            catch (Exception)
            {
            }
            _projInfoChanged_Raising = oldProjInfoChanged_Raising;
        }
        private void chartNm_NeedUpdateApproximationModel(object sender, int idModel)
        {
            // The chart's request goes straight back to the chart, with true and the isOptimGUI
            // flag.
            chartNm.ApproximationModelUpdate((uint)idModel, true, isOptimGUI);
        }

        private void chartNm_ApproximationModelUpdated(object sender, int idModel)
        {
            IsDirty = true;
            if (_dlgApproximationCompare.Inited && 0 < _dlgApproximationCompare.RowCount)
            {
                // A non-positive idModel refreshes the dialog unconditionally. Otherwise the loop
                // assigns chkUpd in its condition and stops at the first dialog model with that
                // ID. For example, idModel 5 with dialog models 3 and 5 refreshes; with 3 and 4 it
                // does not.
                bool chkUpd = 0 >= idModel;
                if (!chkUpd) foreach (nmModelInfo mi in _dlgApproximationCompare.Models)
                        if (chkUpd = idModel == (int)mi.ID) break;
                if (chkUpd)
                {
                    // Models are reloaded before the columns are recalculated, and both happen
                    // before the view is updated, so the view shows values from the reloaded
                    // models.
                    _dlgApproximationCompare.RelloadApprModels();
                    _dlgApproximationCompare.RecalculateApprCols(0);
                    _dlgApproximationCompare.UpdateApprModelInfoView();
                }
            }
            // The auto-update step needs a real model ID, so -1 from chartNm_ProjInfoChanged stops
            // here.
            if (0 >= idModel) return;
            // When auto-update is in use, it is committed on m_ProjInfo's model and then copied to
            // the model with the same ID in nmProjInfoCls.ActiveProject.
            iosoAutoUpdate srcUpd = m_ProjInfo.Models[(uint)idModel].ApproximationModel.AutoUpdate;
            if (srcUpd.Use)
            {
                srcUpd.CommitAutoUpdate();
                srcUpd.CopyTo(
                    nmProjInfoCls.ActiveProject.Models[(uint)idModel].ApproximationModel.AutoUpdate);
                FireProjViewChanged();
            }
        }
        private void chartNm_NeedOpenModel(object sender, uint modelId)
        {
            // Both a missing project and an unknown model ID end the handler without any message.
            if (null == m_ProjInfo) return;
            nmModelInfo mi = m_ProjInfo.Models[modelId];
            if (null == mi) return;
            mi.Open(this, null, false);
        }
        private void chartNm_ShowModelGUIChanded(object sender, uint idModel, bool value)
        {
            RaiseModelShowGUIChanged(idModel, value);
        }
        private void chartNm_DoCalc(object sender, uint idModel)
        {
            // A single-model calculation is refused while a general or selective calculation runs.
            // The assert is logged and nothing starts.
            if (isRunning != nmStatusRunningState.NotRunning ||
                _isSelectiveCalcRunning)
            {
                SharedLog.AddToLogAssertIf("chartNm_DoCalc. Уже идет общий расчет. Рассчитывать одиночную модель можно только вне прочих расчетов.", true);
                return;
            }
            CurrentModelLinks.Calculate(nmProjSettings.iosoModelLinksWithBtnsCtl.CalculateModes.SelectedModelOnly);
        }

        private void OnPicShortViewShowHide_NM(bool newModeIsShortView)
        {
            // In short view the status panel and mode bar are hidden, and chartNm moves into
            // pnlSuperMain in front. The toggle picture is brought in front last so it stays on
            // top and can be clicked.
            if (newModeIsShortView)
            {
                picShortViewShowHide.Image = Resources.down;
                mainStatus.Visible = false;
                pnlTopModeBar.Visible = false;
                chartNm.ShortView = true;
                pnlSuperMain.Controls.Add(chartNm);
                chartNm.BringToFront();
                picShortViewShowHide.BringToFront();
            }
            else // стадия показа
            {
                picShortViewShowHide.Image = Resources.up;
                mainStatus.Visible = true;
                pnlTopModeBar.Visible = true;
                chartNm.ShortView = false;
                // On return, chartNm goes back into the left panel of splcModelLinks.
                splcModelLinks.Panel1.Controls.Add(chartNm);
            }
            // Listeners get the new mode first and chartNm's picture size second.
            List<object> args = new List<object>();
            args.Add(newModeIsShortView);
            args.Add(chartNm.PictureSize);
            RaiseOnControlMessage(
                nmSharedConst.iosoControlMessage.ShortViewShowHide,
                args);
        }
        private void OnPicShortViewShowHide_PM(bool newModeIsShortView)
        {
            if (newModeIsShortView)
            {
                picShortViewShowHide.Image = Resources.down;
                panelMain.Visible = false;
                // In this mode only panelMain is hidden, and chartPm moves instead of chartNm.
                pnlSuperMain.Controls.Add(chartPm);
                chartPm.BringToFront();
                picShortViewShowHide.BringToFront();
            }
            else // стадия показа
            {
                picShortViewShowHide.Image = Resources.up;
                picShortViewShowHide.Image = Resources.up;
                panelMain.Visible = true;
                splcModelLinks.Panel1.Controls.Add(chartPm);
            }
            List<object> args = new List<object>();
            args.Add(newModeIsShortView);
            // A fixed 400x100 size is sent here instead of a size read from the chart.
            args.Add(new Size(400, 100));
            RaiseOnControlMessage(
                nmSharedConst.iosoControlMessage.ShortViewShowHide,
                args);
        }
        private void picShortViewShowHide_Click(object sender, EventArgs e)
        {
            // _shortView holds the current mode and is flipped only after the mode-specific
            // handler has run.
            bool newModeIsShortView = !_shortView;
            if (newModeIsShortView)
            {
                // The minimum size is stored and then zeroed so the status panel can shrink while
                // hidden, and it is restored on return. _oldMinimumSize holds a real value only
                // after a short view has been entered.
                _oldMinimumSize = mainStatus.MinimumSize;
                mainStatus.MinimumSize = new Size(0, 0);
            }
            else
            {   // стадия показа
                mainStatus.MinimumSize = _oldMinimumSize;
            }
            // IsParallelMode() picks the handler, because the two modes move different charts and
            // hide different panels.
            if (IsParallelMode())
                OnPicShortViewShowHide_PM(newModeIsShortView);
            else
                OnPicShortViewShowHide_NM(newModeIsShortView);
            _shortView = newModeIsShortView;
        }
        #endregion Параметры состояния граффиков

        #region Расчет, план расчета
        #region Работа с визуальной панелью отображения в брокере лог-сообщений по расчету
        private void IncomingMsgHandler()
        {
            try
            {
                // The endpoint name ends with the current process ID, so each process hosts its
                // own pipe endpoint.
                int pid = Process.GetCurrentProcess().Id;
                // ServiceHost is built on this control instance, so incoming IUserLogInterface
                // calls run on this object.
                _hostLog = new ServiceHost(this);

                _hostLog.AddServiceEndpoint(typeof(IUserLogInterface),
                 new NetNamedPipeBinding(), "net.pipe://localhost/IOSOintSSH" + "_" + pid + "");


                _hostLog.Open();
                // The thread waits 50 ms per pass until StopMsgLogEngine or timerStopLog_Tick sets
                // the stop flag. The finally block below then closes the host.
                while (!bIsNeedCloseIncomingLogMsgThread)
                    nmThreadHlpr.WaitMSec(50, true);
                return;
            }
            catch (Exception ex)
            {
                // Setup and open failures are shown in a message box from this background thread.
                nmMessageBox.Show(this, "System error: " + ex.Message);
            }
            finally
            {
                try
                {
                    // Closing waits at most one second. On timeout or a faulted host it is aborted, so the
                    // thread still ends and _hostLog is always cleared.
                    _hostLog.Close(TimeSpan.FromSeconds(1));
                }
                catch (TimeoutException) { _hostLog.Abort(); }
                catch (CommunicationException) { _hostLog.Abort(); }
                _hostLog = null;
            }
        }
        private void StartMsgLogEngine()
        {
            // Any earlier log thread is asked to stop and is joined before a new one starts.
            StopMsgLogEngine();
            // If the visual log cannot be initialised for the project, no thread starts and the
            // log panel stays as it was.
            if (!RecreateVisualLog()) return;

            // The flag must be cleared before the thread starts; otherwise the new loop would exit
            // on its first check.
            bIsNeedCloseIncomingLogMsgThread = false;
            _IncomingLogMsgThread = new Thread(IncomingMsgHandler);
            _IncomingLogMsgThread.Name = "SSH log thread";
            _IncomingLogMsgThread.Start();

            // The log panel is shown and its close button disabled while messages are received.
            // StopMsgLogEngine enables the button again.
            splitContainerMain.Panel2Collapsed = false;
            splitContainerMain.BorderStyle = BorderStyle.FixedSingle;
            nmVisualLog.hCloseNeed = CloseLog;
            nmVisualLog.EnableCloseButton(false);
        }
        private void CloseLog()
        {
            splitContainerMain.Panel2Collapsed = true;
            nmVisualLog.ClearLog();
            splitContainerMain.BorderStyle = BorderStyle.None;
        }
        private bool RecreateVisualLog()
        {
            nmVisualLog.ClearLog();
            // InitLog takes the project by ref, and its result decides whether StartMsgLogEngine
            // continues.
            return nmVisualLog.InitLog(ref m_ProjInfo);
        }
        private void StopMsgLogEngine()
        {
            // Join waits at most 5 seconds. After that the reference is dropped even if the thread
            // is still alive.
            bIsNeedCloseIncomingLogMsgThread = true;
            if (null != _IncomingLogMsgThread && _IncomingLogMsgThread.IsAlive)
                _IncomingLogMsgThread.Join(5000);
            _IncomingLogMsgThread = null;
            nmVisualLog.EnableCloseButton(true);
        }
        #endregion общая панель лог-сообщений  

        #region Вызов из брокера с своодкой информации по расчету
        public void AddLogMessage(
            nmShared.MessageCategory category,
            int coreID,
            uint modelID,
            DateTime timestamp,
            nmShared.JournalType type,
            string message)
        {
            // Forwards unchanged to the visual log. Unlike AddStatusMessage, no marshalling to the
            // UI thread is done here.
            nmVisualLog.AddLogMessage(category, coreID, modelID, timestamp, type, message);
        }
        #endregion Вызов из брокера с своодкой информации по расчету

        #region Вызов из брокера со статусом расчета
        public delegate void AddStatusMessageDelegate(
            int coreID,
            uint modelID,
            string message);

        public void AddStatusMessage(
            int coreID,
            uint modelID /*параметрическая задача, в том числе модель*/,
            string message)
        {
            // Invoke blocks the calling thread until AddStatusMessageSafe has run on the control's
            // UI thread.
            Invoke(new AddStatusMessageDelegate(AddStatusMessageSafe), new object[]{
                coreID,
                modelID,
                message});
        }
        public void AddStatusMessageSafe(
            int coreID,
            uint modelID /*параметрическая задача, в том числе модель*/,
            string message)
        {
            // Status text is used only in parallel mode. The node is found by model ID and core
            // ID, and then InvalidateTimerRefreshing is called on chartPm.
            if (IsParallelMode())
            {
                chartPm.Nodes.FindNode(modelID, (uint)coreID).StatusText = message;
                chartPm.InvalidateTimerRefreshing();
            }
        }
        #endregion Состояние расчета

        private void timerStopLog_Tick(object sender, EventArgs e)
        {
            // The timer turns itself off and then runs the same stop sequence as StopMsgLogEngine,
            // so it acts once per start.
            timerStopLog.Enabled = false;
            bIsNeedCloseIncomingLogMsgThread = true;
            if (null != _IncomingLogMsgThread &&
                _IncomingLogMsgThread.IsAlive)
                _IncomingLogMsgThread.Join(5000);
            _IncomingLogMsgThread = null;
            nmVisualLog.EnableCloseButton(true);
        }

        #endregion Расчет, план расчета

        #region Аппроксимация, диалоговые окна
        private void _dlgApproximationCompare_NeedUpdateApprModel(object sender, uint modelId)
        {
            // While a calculation runs, updating a model whose approximation is in use is refused
            // with a message. In every other case the user must confirm with OK before the chart
            // updates the model.
            if (isRunning == nmStatusRunningState.Running)
            {
                if (m_ProjInfo.Models[modelId].ApproximationModel.Use)
                {
                    nmMessageBox.Show(nmMUISupport.nmStatusCtl_ApprModelUpdateCancel);
                    return;
                }
            }
            if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(
                nmMUISupport.nmStatusCtl_ApprModelUpdateQuestion, MessageBoxDefaultButton.Button1)) return;
            chartNm.ApproximationModelUpdate(modelId, true, isOptimGUI);
        }
        private void _dlgApproximationCompare_NeedAutoUpdateApprModel(object sender, uint modelId)
        {
            ShowApproximationAutoUpdateDlg(modelId);
        }

        private object nmProjInfoCls_Notify(object sender, nmProjInfoCls.NotifyCodes code, object info)
        {
            // Both selection codes refresh the dialog's protocol only when the sender is this
            // control's own task collection or project and the dialog is visible. Both return true
            // whether or not a refresh happened; any other code returns null.
            switch (code)
            {
                case nmProjInfoCls.NotifyCodes.TaskSelectedIndexChanged:
                    if (null != m_ProjInfo &&
                        sender is nmTaskInfoCln &&
                        sender == m_ProjInfo.Tasks &&
                        _dlgApproximationCompare.Visible)
                        dlgApproximationCompareUpdateProtocol();
                    return true;
                case nmProjInfoCls.NotifyCodes.StudySelectedIndexChanged:
                    if (null != m_ProjInfo &&
                        sender is nmProjInfoCls &&
                        sender == m_ProjInfo &&
                        _dlgApproximationCompare.Visible)
                        dlgApproximationCompareUpdateProtocol();
                    return true;
            }
            return null;
        }
        #endregion Аппроксимация, диалоговые окна

        #region Работа с графиком
        private void graph_MouseUp(object sender, MouseEventArgs e)
        {
            if (null == m_ProjInfo) return;
            // A mouse-up marks the clicked graph as the project's current graph.
            // nmStatusCtl_VisibleChanged clears it again.
            m_ProjInfo.oCurrentGraph = sender;
            FireProjViewChanged();
        }
        /// <summary>
        /// Дестабилизация отдельных кнопок панелей инструментов графика-st
        /// </summary>
        private void ContextMenuStrip_Opened(object sender, EventArgs e)
        {
            // Items are matched by ImageKey on every opening. The XY, histogram and criteria
            // graphs are enabled only outside the Selective UI type. Matrix, radar and filter are
            // disabled, the picture is enabled, and other items keep their state.
            ContextMenuStrip cms = sender as ContextMenuStrip;
            foreach (ToolStripItem tsi in cms.Items)
            {
                switch (tsi.ImageKey)
                {
                    case "GraphXY":
                    case "GraphHistogram":
                    case "GraphCriteria":
                        tsi.Enabled = (
                            StatusShowUiType.Selective != UiType);
                        break;
                    case "GraphMatrix":
                    case "Radar":
                    case "Filter":
                        tsi.Enabled = false;
                        break;
                    case "GraphPicture":
                        tsi.Enabled = true;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion Работа с графиком

        private void pbAgentLocatorMover_Click(object sender, EventArgs e)
        {
            // The size is read before the panel is moved. The first branch reapplies it, and the
            // second uses its width for the splitter distance.
            Size size = pnlAgentLocatorBorderHider.Size;
            // The panel switches hosts. When it sits in splcLeft.Panel2, it moves to the right
            // edge of pnlStatusBorderHider and Panel2 collapses; otherwise it returns and fills
            // Panel2.
            if (0 <=
                splcLeft.Panel2.Controls.IndexOf(pnlAgentLocatorBorderHider))
            {
                splcLeft.Panel2.Controls.Remove(pnlAgentLocatorBorderHider);
                // Dock is cleared before reparenting. SendToBack puts the panel at the back of the
                // z-order, so WinForms docks it first, at the outer right edge.
                pnlAgentLocatorBorderHider.Dock = DockStyle.None;
                spltStatusBorderHiderRight.Visible = true;
                pnlStatusBorderHider.Controls.Add(pnlAgentLocatorBorderHider);
                pnlAgentLocatorBorderHider.SendToBack();
                pnlAgentLocatorBorderHider.Dock = DockStyle.Right;
                pnlAgentLocatorBorderHider.Size = size;
                splcLeft.FixedPanel = FixedPanel.None;
                splcLeft.Panel2Collapsed = true;
                pbAgentLocatorMover.Image = global::nmStatus.Properties.Resources.down;
                // Panel1 of splcCharts cannot shrink below one locator tile height.
                splcCharts.Panel1MinSize = agentLocator.TileSize.Height;
            }
            else
            {
                pnlStatusBorderHider.Controls.Remove(pnlAgentLocatorBorderHider);
                pnlAgentLocatorBorderHider.Dock = DockStyle.None;
                spltStatusBorderHiderRight.Visible = false;
                // The splitter leaves room for the stored panel width plus the splitter. For
                // example, width 1000, splitter 4 and panel width 200 give a distance of 796.
                splcLeft.SplitterDistance = splcLeft.Width - splcLeft.SplitterWidth - size.Width;
                splcLeft.Panel2.Controls.Add(pnlAgentLocatorBorderHider);
                pnlAgentLocatorBorderHider.Dock = DockStyle.Fill;
                splcLeft.Panel2Collapsed = false;
                // Panel2 is fixed so the locator keeps its width when the container resizes.
                splcLeft.FixedPanel = FixedPanel.Panel2;
                pbAgentLocatorMover.Image = global::nmStatus.Properties.Resources.up;
            }
        }

        private void pnlAgentLocatorBorderHider_Resize(object sender, EventArgs e)
        {
            // Keeps the mover button against the right edge of the panel's client area.
            pbAgentLocatorMover.Left = pnlAgentLocatorBorderHider.ClientRectangle.Width - pbAgentLocatorMover.Width;
        }

        private void modelLinks_ItemClick(object sender, object item, iosoModelLinksCtl.Grids grid)
        {
            // Clicks on anything but a model are ignored. The sender is cast to
            // iosoModelLinksWithBtnsCtl without a check.
            if (null == item || !(item is nmModelInfo)) return;
            ((iosoModelLinksWithBtnsCtl)sender).SetData((nmModelInfo)item);
        }

        private void modelLinks_ValueEndEdit(object sender, iosoModelDataTableCtl.ItemData item)
        {
            {
                // Output values are cleared before the edited input is cached, since they belong
                // to the earlier inputs.
                modelDataTable.ClearOutputValues();
                modelDataTable.SetCachedValue(item.ID, item.Value, true);
                ResetSelectiveCalcGraphRedrawMode();
                // Only for the selective links: pre-calc is flagged, the header reports new
                // inputs, and the edited model's stage is dropped in both the project and the
                // chart.
                if (sender == modelLinksSelective)
                {
                    m_ProjInfo.StatusSelectivePreCalc = true;
                    modelLinksSelective.HeaderText = nmMUISupport.nmStatusCtl_ModelLinksSource_CurrentSelectiveCalculationNewInputs;
                    nmModelInfo model = m_ProjInfo.IdToModel(item.ID);
                    DropModelStage(model, true, true);
                }
            }
        }

        private RunCoreResults modelLinks_ProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            // Displayed stages are refreshed before the calculation is raised. The temp directory
            // list comes from the raised event.
            UpdateModelStages(true);
            return RaiseProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }

        private bool modelLinks_BeforeProjParamCalc(object sender, iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            // The whole parent form is disabled for the calculation. modelLinks_AfterProjParamCalc
            // re-enables it in its finally block, so the two handlers work as a pair.
            ParentForm.Enabled = false;
            return true;
        }

        private void modelLinks_AfterProjParamCalc(object sender, nmProjInfoCls proj, bool success)
        {
            try
            {
                // Errors are logged, and the finally block re-enables the parent form in every
                // case.
                RespondOnModelReset(proj.Models.ToArray(), success);
                UpdateModelDataTableCachedVals();
                UpdateModelStages(true);
                if (sender == modelLinksSelective)
                {
                    // For the selective links the top graph selects the newest protocol point, and
                    // pre-calc is cleared.
                    graphTop.SelIndex = m_ProjInfo.ParamStudioProtocol.Count - 1;
                    m_ProjInfo.StatusSelectivePreCalc = false;
                }
                GraphsUpdate(false);
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmStatusCtl.modelLinks_AfterProjParamCalc", ex, true);
            }
            finally
            {
                ParentForm.Enabled = true;
            }
        }

        private void ResetSelectiveCalcGraphRedrawMode()
        {
            // Outside the selective GUI the graph is only switched to auto redraw.
            if (!isSelectiveGUI)
            {
                graphTop.Do_chbXYAutoRedraw_Check(true);
                return;
            }
            // The first model whose SafeFiles destination equals the picture file (ignoring case)
            // and that has an output parameter decides: the graph is filled only if that first
            // parameter has a non-null cached value. Without a picture file only the background is
            // drawn; if nothing matches, canFillGraph stays true.
            string gpfile = (null != graphTop.m_GraphSettings && null != graphTop.m_GraphSettings.GraphPicture) ?
                graphTop.m_GraphSettings.GraphPicture.PictureFile : null;
            bool canFillGraph = !String.IsNullOrEmpty(gpfile);
            if (canFillGraph)
            {
                bool fndFile = false;
                for (int im = 0; !fndFile && im < m_ProjInfo.Models.Count; im++)
                {
                    nmModelInfo m = m_ProjInfo.Models[im];
                    for (int isf = 0; !fndFile && isf < m.SafeFiles.Count(); isf++)
                    {
                        if (gpfile.Equals(m.SafeFiles[isf].Destination,
                            StringComparison.InvariantCultureIgnoreCase))
                        {
                            for (int iof = 0; !fndFile && iof < m.OutFiles.Count; iof++)
                                foreach (nmFileParamInfo p in m.OutFiles[iof].Params)
                                {
                                    canFillGraph = modelDataTable.CachedValues.ContainsKey(p.ID) &&
                                                   null != modelDataTable.CachedValues[p.ID];
                                    fndFile = true;
                                    break;
                                }
                        }
                    }
                }
            }
            graphTop.GraphPainterRedrawBackGroundOnly = !canFillGraph;
        }

        private void modelDataTable_ValueEndEdit(object sender, iosoModelDataTableCtl.ItemData item)
        {
            // An edit with no project only logs an assert and changes nothing.
            if (null == m_ProjInfo)
            {
                nmProjInfoCls.AddToLogAssertIf("nmStatusCtl.modelDataTable_ValueEndEdit. В ситуации null == m_ProjInfo сюда попадать не должно.", true);
                return;
            }
            // Every output parameter of the edited input's model is set to null in the current
            // links before the new input value is set.
            Dictionary<uint, object> outValues = new Dictionary<uint, object>();
            nmModelInfo m = m_ProjInfo.IdToModel(item.ID);
            foreach (nmDataFileInfo f in m.OutFiles)
                foreach (nmFileParamInfo p in f.Params)
                    outValues.Add(p.ID, null);
            CurrentModelLinks.SetCachedValues(outValues, true);
            CurrentModelLinks.SetCachedValue(item.ID, item.Value, true);
            SaveStatusSelectiveValuesIfNeed();
            ResetSelectiveCalcGraphRedrawMode();
            DropModelStage(m, true, true);
            // Cached values are re-read through BeginInvoke, after this edit handler has returned.
            BeginInvoke(new MethodInvoker(UpdateModelDataTableCachedVals));
        }

        private void ResetModelStage(nmModelInfo m, nmModelInfo.ReadinessStages stage, bool setToProjInfo, bool refresh)
        {
            // setToProjInfo decides whether the model's own Stage changes or only the stage the
            // chart shows; refresh redraws the chart at once.
            if (setToProjInfo)
                m.Stage = stage;
            chartNm.SetReadinessStages(m.ID, stage);
            if (refresh)
                chartNm.Refresh();
        }
        private void ResetModelStage(uint id, nmModelInfo.ReadinessStages stage, bool setToProjInfo, bool refresh)
        {
            ResetModelStage(m_ProjInfo.Models[id], stage, setToProjInfo, refresh);
        }

        private void DropModelStage(nmModelInfo m, bool setToProjInfo, bool refresh)
        {
            ResetModelStage(m, nmModelInfo.ReadinessStages.None, setToProjInfo, refresh);
        }

        private void DropModelStages(bool setToProjInfo, bool refresh)
        {
            // The chart is refreshed once after all models, not once per model.
            foreach (nmModelInfo m in m_ProjInfo.Models)
                DropModelStage(m, setToProjInfo, false);
            if (refresh)
                chartNm.Refresh();
        }

        private void UpdateModelStages(bool refresh)
        {
            if (null == m_ProjInfo) return;
            foreach (nmModelInfo m in m_ProjInfo.Models)
                ResetModelStage(m, isSelectiveGUI ? m.Stage : nmModelInfo.ReadinessStages.None, false, false);
            if (refresh)
                chartNm.Refresh();
        }

        private bool AfterSelectiveCalc()
        {
            // An empty protocol gives selIndex -1, which counts as a failure. A point with any
            // null output is removed from the protocol and also counts as a failure; its inputs
            // stay pending and the current point is left unchanged.
            int selIndex = m_ProjInfo.ParamStudioProtocol.Count - 1;
            bool fail = selIndex < 0;//есть ошибки доступа к ресурсам 
            if (!fail)
            {
                nmProtocolPoint pr = m_ProjInfo.ParamStudioProtocol[selIndex];
                if (null != pr.OutParams)
                {
                    foreach (double? od in pr.OutParams)
                        if (fail = null == od)
                        {
                            m_ProjInfo.ParamStudioProtocol.RemoveAt(selIndex);
                            break;
                        }
                    if (!fail)
                    {
                        m_ProjInfo.StatusSelectivePreCalc = false;
                        // The point index passed is selIndex + 1. For example, a protocol of 3
                        // points gives selIndex 2 and passes 3.
                        UpdateCurrentPoint(new iosoProjectDataPoint(nmProjInfo.iosoProjectDataPoint.SrcTypes.Default,
                            m_ProjInfo.idCurrentParamTask,
                            selIndex + 1,
                            pr));
                    }
                }
            }
            // This cleanup runs whether or not the point was accepted. It clears the running flag,
            // enables the button, resyncs models, and restores the mode and the suppression flag
            // saved by StartSingleCalc.
            _isSelectiveCalcRunning = false;
            pbSelectiveCalcControl.Enabled = true;
            SynchronizeCurrentModelsNM();
            m_ProjInfo.Mode = _projModeBeforeSelectiveCalc;
            nmCore.nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete = _oldSuppressMsg_nmMainCtlParamCalcComplete;
            return !fail;
        }
        private void UpdateCurrentPoint(iosoProjectDataPoint dp)
        {
            // In the selective GUI the current point is kept while inputs are pending.
            // AfterSelectiveCalc clears that flag just before calling here, so an accepted point
            // is applied.
            if (isSelectiveGUI && m_ProjInfo.StatusSelectivePreCalc)
                return;
            m_ProjInfo.CurrentPoint = dp;
            if (PlmTableDlg.ActiveDialog.Visible)
                PlmTableDlg.ActiveDialog.CurrentPoint = m_ProjInfo.CurrentPoint;
        }
        private void SynchronizeCurrentModelsNM()
        {
            // Cached values are reloaded only when a chart element is selected and it differs from
            // the model shown in the links.
            if (null == CurrentModelLinks.Model ||
                0 == chartNm.SelectedID) return;
            if (CurrentModelLinks.Model.ID == chartNm.SelectedID) return;
            UpdateModelDataTableCachedVals((uint)chartNm.SelectedID);
        }
        public void StartSingleCalc()
        {
            // The button stays disabled until AfterSelectiveCalc re-enables it.
            pbSelectiveCalcControl.Enabled = false;
            // A call during a running selective calculation acts as a stop. The start/stop request
            // is raised again, a stop is asserted, and cleanup runs.
            if (_isSelectiveCalcRunning)
            {
                //Stop or reset
                RaiseOnStartStopCalcProcessInvited();
                nmProjInfoCls.AddToLogAssertIf("nmStatusCtl.pbSelectiveCalcControl_Click. Расчет должен был остановиться.", isRunning == nmStatusRunningState.NotRunning);
                AfterSelectiveCalc();
                return;
            }
            // Mode and suppression flag are saved before anything changes, so AfterSelectiveCalc
            // can restore them.
            _projModeBeforeSelectiveCalc = m_ProjInfo.Mode;
            _oldSuppressMsg_nmMainCtlParamCalcComplete = nmCore.nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete;
            // The point is built from the data table's cached values. If that fails, cleanup runs
            // at once and restores the values just saved.
            nmProtocolPoint plp = m_ProjInfo.CreateProtocolPoint(modelDataTable.CachedValues, false, null, true, false, true);
            if (null == plp)
            {
                AfterSelectiveCalc();
                return;
            }
            // The point goes into the selective parametric study, which becomes current before the
            // calculation is requested.
            nmParametricTask pt = m_ProjInfo.GetParametricStudy_Selective(true);
            pt.ParamStudioProtocol.Add(plp);

            m_ProjInfo.SetCurrentParametricStudy(pt);

            try
            {
                _isSelectiveCalcRunning = true;
                nmCore.nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete = true;
                RaiseOnStartStopCalcProcessInvited();
                // If nothing is running once the request returns, cleanup runs here and judges the
                // protocol's last point.
                if (isRunning == nmStatusRunningState.NotRunning)
                    AfterSelectiveCalc();
            }
            catch (Exception)
            {
                // An exception also leads to cleanup, so the running flag and the disabled button
                // are reset.
                AfterSelectiveCalc();
            }
        }
        private void pbSelectiveCalcControl_Click(object sender, EventArgs e)
        {
            StartSingleCalc();
        }

        private void mainStatus_ProjViewChanged(object sender, EventArgs e)
        {
            FireProjViewChanged();
        }

        private void linkSelectiveGraphImageSrc_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The graph gets the selected task in the task GUI and the current parametric study's
            // task otherwise.
            graphTop.SetPrjInfo(m_ProjInfo, true, isTaskGUI ? m_ProjInfo.Tasks.SelectedTask : m_ProjInfo.GetCurrentParametricStudy().Task);
            // Picture selection is told whether any calculation runs, and the redraw mode is reset
            // only when it returns true.
            if (graphTop.Do_pbPictureFile_Click(
                isRunning == nmStatusRunningState.Running || IsSelectiveCalcRunning))
                ResetSelectiveCalcGraphRedrawMode();
            linkSelectiveGraphImageSrc.BackColor = graphTop.m_GraphSettings.GraphPicture.BackColor;
            graphTop.AutoSize = true;
            graphTop.ZoomReset();
            graphTop.SelIndex = m_ProjInfo.ParamStudioProtocol.Count - 1;
            ResetLinkSelectiveGraphImageSrcText();
            // The project stores a copy of the graph settings, and the GUI part is marked dirty.
            m_ProjInfo.GraphSettingsSelectiveMode = graphTop.m_GraphSettings.GetCopy();
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;
        }

        private void cpuNodes_OnShowCPUSettings(object sender, EventArgs e)
        {
            RaiseOnShowCPUSettings();
        }

        private void cpuNodes_OnShowOptimAlgSettings(object sender, EventArgs e)
        {
            RaiseOnShowOptimAlgSettings();
        }
    }
}
