/*
 * Keeps the Result user control in step with the project. A project update is marshalled to the UI
 * thread and decides whether a full or a partial refresh is needed. UpdateUI then rebuilds, in
 * this order, the Pareto, objective-improvement and history grids, the objective combo, the track
 * graphs and the graph union. Shared flags such as _bUpdateUI, _blockTracksUpdate,
 * _freezeUpdate_GraphUnion and _ignore_FireProjViewChanged hold back re-entrant or early work
 * while a refresh runs, and finally blocks restore them. The control also copies per-task GUI
 * profiles into the task's grid and graph settings, switches between table, graph and combined
 * views, and raises ProjViewChanged and ProjInfoChanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Microsoft.Win32;
using System.Linq;
using System.Collections.Generic;

using nmSharedConst;
using nmProjInfo;
using nmShared;
using nmGrid;
using nmGridProtocol;
using nmGraphs;
using nmMUI;
using nmWinControls;

namespace nmResult
{
    /// <summary>
    /// Represents the Result control of the application.
    /// </summary>
    public partial class nmResultCtl : System.Windows.Forms.UserControl, IDetailControl, IiosoDataViewSupport
    {
        #region Current Info

        /// <summary>
        /// Adds 2d graph data to graph control.
        /// </summary>
        /// <param name="iArrColIndex">colums to draw</param>
        /// <param name="iArrLefts">array of left positions</param>
        /// <param name="iArrWidths">array of widths</param>
        /// <param name="dArrMin">min limit</param>
        /// <param name="dArrMax">max limit</param>
        /// <param name="dArrMin2">min2 limit</param>
        /// <param name="dArrMax2">max2 limit</param>
        /// <param name="dValueArr">data matrix</param>
        /// <param name="iRowCur">current row in matrex</param>
        private void HistoryGraphTracksUpdate(
             int[] iArrColIndex,
             int[] iArrLefts,
             int[] iArrWidths,

             double[] dArrMin,
             double[] dArrMax,
             double[] dArrMin2,
             double[] dArrMax2,

             double[,] dValueArr,
             int iRowCur
            , uint[] iArrFilterID
, int[] filteredPoints)
        {
            // Returns without drawing when no graph in the union is selected or the selected one
            // has no settings, because the marker colours and the Graph1 settings used below are
            // read from it.
            if ((graphUnion.Selected == null) || (graphUnion.Selected.m_GraphSettings == null))
                return;

            // _canUpdateTracks is a gate held elsewhere in the class; while it is false the
            // history tracks keep their previous contents.
            if (!_canUpdateTracks)
                return;

            nmTaskInfo oCurrentTask = m_ProjInfo.Tasks.SelectedTask;
            // FillMarkedPoints turns the task's stored history-track index list into the marked
            // points for UpdateTracks; the same list is handed to AppendMarkedPoint with the
            // current row after drawing.
            int[] markedPoints = FillMarkedPoints(oCurrentTask.HistoryTrackVisibleIndexes);

            Color markedPointColor;
            // The grid check is given iRowCur + 1, so matrix row 4 is looked up as row 5; the
            // history grid uses the protocol-index variant of the Pareto test, unlike the
            // objective-improvement grid below.
            if (isParetoRowByProtocolIndex(grdHistory, iRowCur + 1, nudIterIndexValue))
                // this row is pareto row - mark with pareto color
                markedPointColor = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerPareto.Color;
            else
                // this row is not pareto row - mark with default color
                markedPointColor = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerValid.Color;

            nmGridCtl grid = this.grdHistory;
            // iCol is the visible position of the grid's sort column; it falls back to 0 when the
            // grid is unsorted (SortColumnIndex below 0) or the sort column is hidden.
            int iCol = -1;
            if (grid.SortColumnIndex >= 0 && grid.ColumnArr[grid.SortColumnIndex].Visible)
                iCol = grid.GridToVisibleColIndex(grid.ColumnArr[grid.SortColumnIndex].GridIndex);
            else
                iCol = 0;

            // SortInMovedParamsOrder receives the column index array before it reaches
            // UpdateTracks; its return value is ignored here, while ObjImprGraphTracksUpdate
            // passes it on as labels.
            SortInMovedParamsOrder(grid, iArrColIndex, grid.FormatsArr);

            // Besides the data matrix and limits, UpdateTracks gets the marker colour, filter IDs,
            // marked and filtered points, Graph1 settings of the selected graph, the sort column
            // and the grid formats; the two -1 values, true and null are fixed for the history
            // view.
            nmGphTrcksHistory.UpdateTracks(
                                  oCurrentTask,
                                  iArrColIndex,
                                  iArrLefts,
                                  iArrWidths,

                                  dArrMin,
                                  dArrMax,
                                  dArrMin2,
                                  dArrMax2,

                                  dValueArr,
                                  iRowCur,
                                  markedPointColor,
                                  iArrFilterID,

                                  markedPoints,
                                  filteredPoints,

                                  graphUnion.Selected.m_GraphSettings.Graph1,
                                  iCol, grid.FormatsArr,
                                  -1,
                                  -1,
                                  true
                                  , null
                                 );

            // Runs after drawing, with the same index list that produced the marked points, so the
            // current row is handled only after this draw has used the earlier list.
            AppendMarkedPoint(grdHistory, oCurrentTask.HistoryTrackVisibleIndexes, dValueArr, iRowCur);
        }
        /// <summary>
        /// Adds 2d graph data to graph control.
        /// </summary>
        /// <param name="iArrColIndex">colums to draw</param>
        /// <param name="iArrLefts">array of left positions</param>
        /// <param name="iArrWidths">array of widths</param>
        /// <param name="dArrMin">min limit</param>
        /// <param name="dArrMax">max limit</param>
        /// <param name="dArrMin2">min2 limit</param>
        /// <param name="dArrMax2">max2 limit</param>
        /// <param name="dValueArr">data matrix</param>
        /// <param name="iRowCur">current row in matrex</param>
        private void ObjImprGraphTracksUpdate(
             int[] iArrColIndex,
             int[] iArrLefts,
             int[] iArrWidths,

             double[] dArrMin,
             double[] dArrMax,
             double[] dArrMin2,
             double[] dArrMax2,

             double[,] dValueArr,
             int iRowCur
            , uint[] iArrFilterID
           )
        {
            // Same guard as the history variant: without a selected graph and its settings there
            // is nothing to draw into.
            if ((graphUnion.Selected == null) || (graphUnion.Selected.m_GraphSettings == null))
                return;

            // While _canUpdateTracks is false the objective-improvement tracks keep their previous
            // contents.
            if (!_canUpdateTracks)
                return;

            nmTaskInfo oCurrentTask = m_ProjInfo.Tasks.SelectedTask;
            // The marked points come from the objective-improvement index list, kept separately
            // from the history list.
            int[] miMarkedPoints = FillMarkedPoints(oCurrentTask.ObjImprTrackVisibleIndexes);

            Color markedPointColor;
            // Uses isParetoRow rather than the protocol-index test used for history, again with
            // the row shifted by one.
            if (isParetoRow(grdObjImpr, iRowCur + 1, nudIterIndexValue))
                // this row is pareto row - mark with pareto color
                markedPointColor = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerPareto.Color;
            else
                // this row is not pareto row - mark with default color
                markedPointColor = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerValid.Color;

            nmGridCtl grid = this.grdObjImpr;
            int iCol = -1;
            // Falls back to column 0 when the grid is unsorted or its sort column is hidden.
            if (grid.SortColumnIndex >= 0 && grid.ColumnArr[grid.SortColumnIndex].Visible)
                iCol = grid.GridToVisibleColIndex(grid.ColumnArr[grid.SortColumnIndex].GridIndex);
            else
                iCol = 0;

            // Here the strings returned by SortInMovedParamsOrder are kept and passed to
            // UpdateTracks as labels.
            string[] miLabelsArr = SortInMovedParamsOrder(grid, iArrColIndex, grid.FormatsArr);

            // This UpdateTracks takes no filtered-points array and ends with the labels instead of
            // the extra fixed arguments of the history call.
            nmObjImprGraphTracks.UpdateTracks(
                                  oCurrentTask,
                                  iArrColIndex,
                                  iArrLefts,
                                  iArrWidths,

                                  dArrMin,
                                  dArrMax,
                                  dArrMin2,
                                  dArrMax2,

                                  dValueArr,
                                  iRowCur,
                                  markedPointColor,
                                  iArrFilterID,

                                  miMarkedPoints,

                                  graphUnion.Selected.m_GraphSettings.Graph1,
                                  iCol, miLabelsArr);

            // Updates the objective-improvement index list with the current row after the tracks
            // are drawn.
            AppendMarkedPoint(grdObjImpr, oCurrentTask.ObjImprTrackVisibleIndexes, dValueArr, iRowCur);
        }
        #endregion

        #region Current Info
        /// <summary>
        /// Update instead of cmbObjImpr.BeginUpdate()/cmbObjImpr.EndUpdate(),
        /// for avoid cmbObjImpr flicker
        /// </summary>
        /// <param name="bFullUpdate">if true objimpr settings updates even if bFullUpdate parameter of ObjICmb_Local_ProjInfo_Update is false</param>
        protected void ObjImprComboUpdate(bool bFullUpdate)
        {
            // m_bObjImprComboUpdate is true for the whole body and is reset in finally on every
            // exit, so selection changes raised from inside this method happen while it is set.
            m_bObjImprComboUpdate = true;
            try
            {
                // update need and allow only if tabObjImpr visible
                if (!bFullUpdate && tabObjImpr != tabMain.SelectedTab)
                    return;
                // A partial update is skipped when the objective-improvement tab is not selected
                // or when auto refresh is off for the current task; a full update always goes on.
                if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                    return;

                // The old index is taken before the items may be replaced, so the same position
                // can be chosen again afterwards.
                int iSelectedNum = cmbObjImpr.SelectedIndex;


                if (m_ProjInfo == null)
                    return;

                nmTaskInfo oCurrentTask = m_ProjInfo.Tasks.SelectedTask;
                if (oCurrentTask == null)
                    return;

                ArrayList oValidItemsList = new ArrayList();
                nmOutTaskParamInfo oCurrentTaskParam;
                nmFileParamInfo oCurrentParam;

                // Only controlled output parameters whose referenced project element is an output
                // file parameter are listed; uncontrolled entries and references that resolve to
                // null or to another parameter type are skipped.
                for (int iOrder = 0; iOrder < oCurrentTask.OutParams.Count; iOrder++)
                {
                    oCurrentTaskParam = (nmOutTaskParamInfo)oCurrentTask.OutParams.Item(iOrder);
                    if (oCurrentTaskParam.Type == nmOutTaskParamType.Uncontrolled)
                        continue;

                    oCurrentParam = (nmFileParamInfo)m_ProjInfo.ElemFromID(oCurrentTaskParam.RefID);
                    if (oCurrentParam == null || oCurrentParam.Type != nmFileParamType.Out)
                        continue;

                    oValidItemsList.Add(oCurrentParam);
                }

                // add also synthetic parameters to the list
                nmSyntheticTaskParamInfo oSyntheticTaskParam;
                // Synthetic parameters are appended after the output parameters, so they come last
                // in the combo; only uncontrolled ones are left out.
                for (int iOrder = 0; iOrder < oCurrentTask.SyntheticParams.Count; iOrder++)
                {
                    oSyntheticTaskParam = (nmSyntheticTaskParamInfo)oCurrentTask.SyntheticParams.Item(iOrder);
                    if (oSyntheticTaskParam.Type == nmSyntheticTaskParamType.Uncontrolled)
                        continue;

                    oValidItemsList.Add(oSyntheticTaskParam);
                }

                bool bUpdateNeed = false;
                // Contains compares by object equality; the combo is rebuilt when any valid item
                // is missing or the counts differ, so 3 valid items against 4 combo items forces a
                // rebuild even if all 3 are present.
                for (int i = 0; i < oValidItemsList.Count; ++i)
                {
                    if (!cmbObjImpr.Items.Contains(oValidItemsList[i]))
                    {
                        bUpdateNeed = true;
                        break;
                    }
                }
                // change combo contents
                if (bUpdateNeed || oValidItemsList.Count != cmbObjImpr.Items.Count)
                {
                    cmbObjImpr.Items.Clear();
                    cmbObjImpr.Items.AddRange(oValidItemsList.ToArray());
                }
                else
                {
                    // When the combo already holds exactly these items, the method ends here and
                    // the selection is left as it is.
                    return;
                }

                // select new item

                // set first item as selected if current index out of new range
                int itemIndexToSelect = (iSelectedNum > 0 && iSelectedNum < cmbObjImpr.Items.Count) ?
                    iSelectedNum : (cmbObjImpr.Items.Count > 0 ? 0 : -1);

                // The old index survives only if it is above 0 and still in range, otherwise the
                // first item is taken, or -1 for an empty combo: old index 5 with 3 items gives 0,
                // old index 2 with 3 items keeps 2. SelectedIndex is written only when it differs.
                if (itemIndexToSelect != cmbObjImpr.SelectedIndex)
                {
                    cmbObjImpr.SelectedIndex = itemIndexToSelect;
                }

                return;
            }
            catch (System.Exception)
            {
                // Any exception while reading the project or filling the combo is swallowed, and
                // the combo keeps whatever state it had reached.
                return;
            }
            finally
            {
                m_bObjImprComboUpdate = false;
            }
        }
        #endregion

        /// <summary>
        /// save crirical settings to registry
        /// </summary>
        /// <param name="regKey">current registry key corrected to protocol key</param>
        public void RegSaveSettings(RegistryKey regKey)
        {
        }
        /// <summary>
        /// load crirical settings from registry
        /// </summary>
        /// <param name="regKey">current registry key corrected to protocol key</param>
        public void RegLoadSettings(RegistryKey regKey)
        {
        }
        /// <summary>
        /// ImageList for popup menu
        /// </summary>
        public ImageList MenuImageList
        {
            get
            {
                // The getter reads only the history grid's list; the setter hands the same
                // ImageList to all three grids and to the graph union.
                return this.grdHistory.MenuImageList;
            }
            set
            {
                this.grdPareto.MenuImageList =
                    this.grdObjImpr.MenuImageList =
                    this.grdHistory.MenuImageList = value;
                this.graphUnion.MenuImageList = value;
            }
        }

        #region data u
        /// <summary>
        /// Проверяет, совпадает ли количество параметров сформированных грид сеток с нужным.
        /// </summary>
        /// <param name="nmpiProjInfo">Сетка с кастомизированными параметрами</param>
        /// <returns>true - совпадает, false - разошлись</returns>
        private bool CheckParamCol(ref nmProjInfoCls nmpiProjInfo)
        {
            // Compares the second dimension of the column array built from the passed project with
            // the number of parameter names of m_ProjInfo; a null from either helper counts as a
            // mismatch. 7 names against 7 columns gives true, 7 against 6 gives false.
            object[,] ColArr = 
                nmProjGridHelper.GetGridColumn(nmpiProjInfo, true, true, 0, false);
            if (ColArr == null)
            {
                return false;
            }
            // первая строка решения - название параметра
            object[] objParamArr =
                nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, false, null);
            if (objParamArr == null)
            {
                return false;
            }

            if (objParamArr.GetLength(0) == ColArr.GetLength(1))
                return true;

            return false;
        }
        /// <summary>
        /// Метод обертка для CheckParamCol - вызывает, проверяет и при
        /// необходимости выдает диалоговое окно  с сообщением о рассинхронизации
        /// параметров сформированных грид сеток с нужными
        /// </summary>
        /// <param name="nmpiProjInfo">Сетка с кастомизированными параметрами</param>
        /// <returns>cprContinueUpdate - совпадает, cprReturn - разошлись</returns>
        private CheckParamResult CheckParamColAndViewWarningDlg(ref nmProjInfoCls nmpiProjInfo)
        {
            // A match re-enables tabMain, undoing the disabling from an earlier mismatch; a
            // mismatch shows a warning and leaves tabMain disabled until a later check succeeds.
            if (this.CheckParamCol(ref nmpiProjInfo))
            {
                this.tabMain.Enabled = true;
                return CheckParamResult.cprContinueUpdate;
            }
            else
            {
                nmMessageBox.Show(this,
                    nmMUISupport.nmResultCtlCheckParamColAndViewWarningDlgText,
                    nmMUISupport.nmResultCtlCheckParamColAndViewWarningDlgCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabMain.Enabled = false;
                return CheckParamResult.cprReturn;
            }
        }


        /// <summary>
        /// Compares the current task parameter names with the copy in m_arrParamOld. When
        /// CheckNameArrayUpdateNeed reports a change, the selected task's graph state is reset,
        /// bFullUpdate becomes true and the new names are stored; with no change bFullUpdate keeps
        /// the caller's value, so this can only turn a partial update into a full one.
        /// </summary>
        private void SetUpdateModeByTaskParamNames(ref bool bFullUpdate)
        {
            object[] newParamArr = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, true, null);
            bool ret = nmTaskParamHelper.CheckNameArrayUpdateNeed(
                (Array)m_arrParamOld,
                (Array)newParamArr);

            if (ret)
            {
                nmTaskInfo curTastInfo = (m_ProjInfo == null) ? null : m_ProjInfo.Tasks.SelectedTask;
                if (curTastInfo != null)
                {
                    // Clearing the three loaded flags and setting the three first-show flags puts
                    // the task's history, objective-improvement and Pareto graphs back into their
                    // not-loaded, first-show state, and auto refresh is switched on.
                    curTastInfo.bIsHistoryGraphSettingsLoaded =
                        curTastInfo.bIsObjImprGraphSettingsLoaded =
                        curTastInfo.bIsParetoSetGraphSettingsLoaded = false;

                    curTastInfo.GridSettings._IsFirstGraphHistoryShow =
                        curTastInfo.GridSettings._IsFirstGraphObjImprShow =
                        curTastInfo.GridSettings._IsFirstGraphParetoShow = true;
                    curTastInfo.GridSettings.bRefreshAuto = true;
                }
                bFullUpdate = ret;
                // The new names become the baseline for the next comparison only when a change was
                // found.
                m_arrParamOld = newParamArr;
            }
        }

        #endregion

        #region LocalProjInfo

        /// <summary>
        /// Слот сигнала LocalProjInfo.Update
        /// Обновляет содержимое грид сеток
        /// </summary>
        /// <param name="nmpiProjInfo">Локальная копия проекта</param>
        /// <param name="newNvgState">состояние проекта</param>
        /// <param name="waitActivateControl">активен ли данный контрол</param>
        private void ProjInfoUpdateSafe(nmProjInfoCls nmpiProjInfo, nmNvgState newNvgState, bool waitActivateControl)
        {
            // The lock on the control serialises updates, which ProjInfoUpdate already runs on the
            // UI thread through Invoke. Nothing happens for a null project, a project without
            // tasks, or while m_bEmulatePush, _bLoadUI or _bSaveUI is set; this early return is
            // outside the try, so the finally block does not run for it.
            lock (this)
            {
                // Минимальная проверка корректности nmpiProjInfo
                // и проверка, что мы  сохраняем кафигурацию, а значит
                // выходим.
                if (nmpiProjInfo == null || nmpiProjInfo.Tasks.Count <= 0
                    || m_bEmulatePush || _bLoadUI || _bSaveUI)
                    return;

                SharedLog.AddToLog("nmResultCtl.ProjInfoUpdate");

                // The previous value is kept and restored in finally; while the flag is true
                // FireProjViewChanged does nothing, so the event is raised once at the end instead
                // of by every step of the refresh.
                bool save_fptv = _ignore_FireProjViewChanged;

                _ignore_FireProjViewChanged = true;

                try
                {
                    // A different project object always forces a full update; for the same object
                    // a full update also follows when no task is selected, the task collection
                    // asks for one, or the selected task ID differs from m_uiTaskIdOld.
                    bool bFullUpdate = (m_ProjInfo != nmpiProjInfo);

                    // chbxShowLastPoint can be used only while a task is running.
                    chbxShowLastPoint.Enabled = _bIsTaskRun;

                    if (!bFullUpdate && m_ProjInfo != null && nmpiProjInfo != null)
                    {
                        bFullUpdate = !nmpiProjInfo.Tasks.SelectedExists;

                        if (!bFullUpdate)
                            bFullUpdate = nmpiProjInfo.Tasks.bFullUpdate;

                        if (!bFullUpdate)
                            bFullUpdate = !(m_uiTaskIdOld == nmpiProjInfo.Tasks.SelectedTask.ID);
                    }
                    m_ProjInfo = nmpiProjInfo;

                    // Must run after m_ProjInfo is replaced, because it reads the parameter names
                    // from m_ProjInfo.
                    SetUpdateModeByTaskParamNames(ref bFullUpdate);

                    if (bFullUpdate && this.Visible)
                    {
                        // While the control is visible, the previous task's settings are saved
                        // under its old ID before m_uiTaskIdOld is overwritten on the following
                        // statement.
                        if (m_uiTaskIdOld != nmpiProjInfo.Tasks.Selected)
                            // save config of last protocol
                            SaveResultUI(m_uiTaskIdOld);
                    }

                    // 0 is stored when no task is selected, and LoadGUIProfile treats ID 0 as no
                    // task.
                    m_uiTaskIdOld = (uint)((nmpiProjInfo != null && nmpiProjInfo.Tasks.SelectedExists) ? nmpiProjInfo.Tasks.SelectedTask.ID : 0);

                    // Grids and graphs are refreshed only in the ncsModelPoint state; in any other
                    // state only the bookkeeping above is done.
                    if (nmNvgState.ncsModelPoint == newNvgState)
                    {
                        // When the control is waiting to be activated, SetNotUpdatePlot(true) is
                        // called on the graph union unless it is frozen.
                        if (!_freezeUpdate_GraphUnion && waitActivateControl)
                            graphUnion.SetNotUpdatePlot(true);

                        // The GUI profile is copied into the task settings before UpdateUI so the
                        // rebuilt grids read it; UpdateUI gets bSave false so this refresh does
                        // not save over the state it is restoring, and LoadResultUI follows for
                        // the new task when visible.
                        if (bFullUpdate)
                            LoadGUIProfile(nmpiProjInfo.Tasks.SelectedTask.ID, nmpiProjInfo.Tasks.SelectedTask._iCurResultGUIProfile);

                        UpdateUI(bFullUpdate, false);
                        if (bFullUpdate && this.Visible)
                            LoadResultUI(nmpiProjInfo.Tasks.SelectedTask.ID);
                    }
                    return;
                }
                catch (System.Exception ex)
                {
                    // Errors are logged and shown to the user, not passed back to the caller of
                    // Invoke.
                    SharedLog.AddToLog("nmResultCtl.ProjInfoUpdateSafe", ex, true);

                    nmMessageBox.Show(this, ex.Message, null,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
                finally
                {
                    // The collection's full-update request is cleared on every exit from the try
                    // block, so it is consumed by one refresh.
                    nmpiProjInfo.Tasks.bFullUpdate = false;
                    _ignore_FireProjViewChanged = save_fptv;

                    // Errors thrown by ProjViewChanged handlers are only logged.
                    try { FireProjViewChanged(); } catch (System.Exception ex) { SharedLog.AddToLog("nmResultCtl.ProjInfoUpdate=>FireProjViewChanged", ex, true); }
                }
            }
        }
        #endregion

        #region Update UI
        /// <summary>
        /// Обновление данных контрола
        /// </summary>
        /// <param name="bFullUpdate">true - полное обновление, иначе - необходимое</param>
        private void UpdateUI(bool bFullUpdate)
        {
            // This overload also saves the UI state after the refresh.
            UpdateUI(bFullUpdate, true);
        }

        /// <summary>
        /// Updates grid UI
        /// </summary>
        private void UpdateUI(bool bFullUpdate, bool bSave)
        {
            // _bUpdateUI blocks re-entry; a nested call made while a refresh runs returns at once.
            if (_bUpdateUI)
                return;

            // The incoming flag values are restored on every exit; both flags are set true while
            // the grids are rebuilt.
            bool freeze = _freezeUpdate_GraphUnion;
            bool btu = _blockTracksUpdate;

            try
            {
                if (!bFullUpdate)
                {
                    // A partial update becomes a full one when any of the three grids has no
                    // columns yet.
                    bFullUpdate = (grdHistory.ColumnArr == null
                        || grdPareto.ColumnArr == null
                        || grdObjImpr.ColumnArr == null);
                }
                _bUpdateUI = true;

                
				// Redraw stays off for the whole rebuild and is switched on again in finally.
				SetRedraw(false);

                // Tracks are blocked while the grids are filled and the incoming state returns
                // before the track updates, so tracks are drawn from the finished grids.
                _blockTracksUpdate = true;

                _freezeUpdate_GraphUnion = true;

                #region update the multi/single criteria mode

                if (m_ProjInfo != null
                    && m_ProjInfo.Tasks != null
                    && m_ProjInfo.Tasks.SelectedExists)
                {
                    // Single-criterion tasks lose the Pareto tab, and if it was selected the
                    // objective-improvement tab is shown instead; multi-criteria tasks get it back
                    // as the first tab and it becomes selected.
                    if (!m_ProjInfo.Tasks.SelectedTask.IsMultiCriterTask())
                    {
                        if (tabMain.TabPages.Contains(tabPareto))
                        {
                            bool _selected = false;
                            if (tabMain.SelectedTab == tabPareto)
                                _selected = true;

                            tabMain.TabPages.Remove(tabPareto);

                            if (_selected)
                            {
                                //now object improvement will be visible
                                tabMain.SelectedTab = tabObjImpr;
                                tabMain.Update();
                            }
                        }
                    }
                    else
                    {
                        if (!tabMain.TabPages.Contains(tabPareto))
                        {
                            tabMain.TabPages.Insert(0, tabPareto);
                            tabMain.SelectedTab = tabPareto;
                        }
                    }
                }
                #endregion

                // On a full update PlmTableDlgUpdate runs, and all three graph data sets are
                // cleared before the grids are refilled.
                if (bFullUpdate)
                    PlmTableDlgUpdate(true);

                if (bFullUpdate)
                {
                    graphUnion.ClearDrawData(nmGraphDataSetType.ParetoSet);
                    graphUnion.ClearDrawData(nmGraphDataSetType.ObjectiveImprovement);
                    graphUnion.ClearDrawData(nmGraphDataSetType.History);
                }

                // The iteration index is computed once and shared by all three grid updates.
                int nudIndex = UpdateAndGetNudIndex(bFullUpdate);

                // Pareto Grid And Tracks
                ParetoGridUpdate(nudIndex, bFullUpdate);

                // ObjImpr Grid
                ObjImprGridUpdate(nudIndex, bFullUpdate);

                // History Grid
                if (!HistoryGridUpdate(nudIndex, bFullUpdate))
                {
                    // When the history grid update returns false, the history graph data is
                    // cleared and grid redraw is switched back on.
                    graphUnion.ClearDrawData(nmGraphDataSetType.History);
                    grdHistory.Redraw = true;
                }

                // objimprcmb
                ObjImprComboUpdate(bFullUpdate);

                // Tracks are unblocked before the track updates, but the graph union freeze is
                // lifted only after them, so UpdateGraphUnion draws once at the end.
                _blockTracksUpdate = btu;

                // tracks updates
                ParetoTracksUpdate(bFullUpdate);
                ObjImprTracksUpdate(bFullUpdate);
                HistoryTracksUpdate(bFullUpdate);

                _freezeUpdate_GraphUnion = freeze;

                UpdateGraphUnion(bFullUpdate);

                // bSave is false when called from ProjInfoUpdateSafe.
                if (bSave)
                    SaveResultUI();
            }
            catch (System.Exception ex)
            {
				// Redraw is switched on here and again in finally before the exception reaches the
				// caller.
				SetRedraw(true);

				throw ex;
            }
            finally
            {
                _blockTracksUpdate = btu;
                _freezeUpdate_GraphUnion = freeze;

				SetRedraw(true);
                // _bUpdateUI is cleared last so the guard covers the whole method.
                _bUpdateUI = false;
            }
        }

        /// <summary>
        /// Does nothing when the type is unchanged; otherwise it stores the new type and redraws
        /// the graph with a full update.
        /// </summary>
        private void ChangeGraphDataSetType(nmGraphCtl graph, nmGraphDataSetType dataSetType)
        {
            if (dataSetType == graph.DataSetType)
                return;

            graph.DataSetType = dataSetType;
            GraphUpdate(graph, graph.m_GraphSettings, true, false);
        }

        /// <summary>
        /// convert nmGraphDataSetType.Undefined to appropriate value
        /// </summary>
        private nmGraphDataSetType GraphDataSetTypePatch(nmGraphDataSetType dataSetType)
        {
            // convert unknown dataSetType to equivalent type
            if (dataSetType == nmGraphDataSetType.Undefined)
                dataSetType = SelectedDataSetType;

            // Undefined is resolved first to SelectedDataSetType and, if that is also Undefined,
            // to History, so the result is never Undefined.
            if (dataSetType == nmGraphDataSetType.Undefined)
                dataSetType = nmGraphDataSetType.History;

            return dataSetType;
        }

        /// <summary>
        /// Обновление данных для одного грида
        /// </summary>
        /// <param name="graph">control to update</param>
        /// <param name="graphSettings">settings</param>
        /// <param name="bFullUpdate">true - полное обновление, иначе - необходимое</param>
        private void GraphUpdate(nmGraphCtl graph, nmGraphSettings graphSettings, bool bFullUpdate, bool forceUpdateInvisibleGraph)
        {
            // Returns without drawing for a null graph or null settings.
            if (graph == null || graphSettings == null)
                return;

            // The resolved type is written back into graphSettings, so the settings keep it after
            // this call.
            graphSettings.DataSetType = GraphDataSetTypePatch(graphSettings.DataSetType);

            // switch dataSetType to "ValuedConstrLevelParamObjImprTable"
            // if "PlmSet is not show"
            if (graphSettings.DataSetType == nmGraphDataSetType.ParetoSet &&
                !tabMain.TabPages.Contains(tabPareto))
            {
                // A Pareto graph falls back to objective improvement when the Pareto tab was
                // removed for a single-criterion task, and the settings keep that change.
                graphSettings.DataSetType = nmGraphDataSetType.ObjectiveImprovement;
            }

            nmGraphDataSetType graphDataSet = graphSettings.DataSetType;
            int iterIndex = nudIterIndexValue;

            // ProtRows gets the row indexes of the chosen data set, and each case picks the grid
            // whose stored settings supply the visible parameters.
            List<int> ProtRows = new List<int>();
            nmGridCtl targetGrid = null;


            // fill ProtRows
            switch (graphDataSet)
            {
                case nmGraphDataSetType.History:
                    targetGrid = grdHistory;
                    FillRowIndexLists_History(iterIndex, ProtRows, bFullUpdate);
                    break;

                case nmGraphDataSetType.ObjectiveImprovement:
                    targetGrid = grdObjImpr;
                    FillRowIndexLists_ObjImpr(iterIndex, ProtRows);
                    break;

                case nmGraphDataSetType.ParetoSet:
                    targetGrid = grdPareto;
                    // For the Pareto set the index first moves to the last iteration with Pareto
                    // points, is then patched for the task, and the task fills the rows itself.
                    iterIndex = PatchIterationIndexForPareto(
                        m_ProjInfo.Tasks.SelectedTask,
                        FindLastExistingParetoPointsIndex(iterIndex));
                    
                    m_ProjInfo.Tasks.SelectedTask
                        .FillRowIndexLists_Pareto(iterIndex, ProtRows, null);
                    break;
            }
            // A data set type outside the three cases leaves targetGrid null, and nothing is
            // drawn.
            if (targetGrid == null)
                return;

            // Graph Update
            bool historyTrackUpdateNeed = false;
            int historyLastVisibleIndex = -1;

            // A grid without stored settings or columns cannot supply the visible parameters, so
            // the graph is left as it is.
            nmGridStoredSettings oSettings = targetGrid.GridSettings();
            if (oSettings == null || oSettings.ColumnArr == null)
                return;

            // The history flags go to the overload by reference, but their values are not read
            // after it returns.
            GraphUpdate(
                iterIndex,
                bFullUpdate,
                targetGrid.GridSettings().GetVisibleParams().ToArray(),
                graph,
                graphDataSet,
                graphSettings,
                ProtRows,

                ref historyTrackUpdateNeed,
                ref historyLastVisibleIndex,
                forceUpdateInvisibleGraph);
        }
        #endregion

        #region graph union
        /// <summary>
        /// Update graphs for all active chart in union
        /// </summary>
        /// <param name="bFullUpdate">update grap lego</param>
        private void UpdateGraphUnion(bool bFullUpdate)
        {
            // Nothing is drawn while the union is frozen; UpdateUI lifts the freeze just before
            // calling here.
            if (_freezeUpdate_GraphUnion)
                return; 

            nmTaskInfo curTastInfo = m_ProjInfo.Tasks.SelectedTask;
            if (curTastInfo == null)
                return;

            // Invalid points can be selected in the union only when the filter is not set to show
            // filtered points only.
            graphUnion.InvalidPointsAvalableForSelection =
                (!curTastInfo.Filter.m_FilterSettings.ShowFilteredOnly);

            SharedLog.AddToLog(string.Format("nmResultCtl.UpdateGraphUnion(bFullUpdate: {0}) begin", bFullUpdate));

            try
            {

                // In table-only view no chart is drawn; the finally block still logs the end.
                if (ViewType == RestCurVisPresentation.rcvpTable)
                    return;

                nmGraphSettings[] graphSettings = curTastInfo.GraphSettings.Graps;

                foreach (nmGraphCtl graph in graphUnion.ActiveCharts)
                {
                    // Each active chart is drawn with the settings entry at the index the union's
                    // indexer returns for that chart.
                    GraphUpdate(graph, graphSettings[graphUnion[graph]], bFullUpdate, false);
                }

                graphUnion.UpdateCurrentSettings();
            }
            finally
            {
                SharedLog.AddToLog("nmResultCtl.UpdateGraphUnion end");
            }
        }
        #endregion

        #region NudSync
        /// <summary>
        /// Вычисляет индекс NUD и обновляет его
        /// </summary>
        /// <param name="bFullUpdate">true - полное обновление, иначе - необходимое</param>
        /// <returns>Номер NUD</returns>
        private int UpdateAndGetNudIndex(bool bFullUpdate)
        {
            nmTaskInfo nmtiCurTask = m_ProjInfo.Tasks.SelectedTask;
            if (nmtiCurTask == null)
                return 0;

            // nudIterIndex gets the task's last iteration index as maximum, or its own minimum
            // when the calculation protocol is empty, and tbarIter copies that maximum.
            if (nmtiCurTask.CalcProtocol.Count > 0)
                nudIterIndex.Maximum = nmtiCurTask.CurrentLastIterationIndex;
            else
                nudIterIndex.Maximum = nudIterIndex.Minimum;

            tbarIter.Maximum = (int)nudIterIndex.Maximum;

            // For a partial update the current value is kept unless the task is running with auto
            // refresh on.
            if (!bFullUpdate && (!_bIsTaskRun || (_bIsTaskRun && !IsAutoRefreshGridSettingsCurTask())))
                // Если контрол не обновляется и на редактирование
                return nudIterIndexValue;
            else
            {
                // _bIsUpdateNudIndex is true only while the values are set. When a task runs with
                // auto refresh, nudIterIndexValue and tbarIterValue jump to the maximum: a last
                // iteration of 12 sets both to 12; otherwise the current value is returned
                // unchanged.
                _bIsUpdateNudIndex = true;
                // Задача еще считается
                if (IsAutoRefreshGridSettingsCurTask() && _bIsTaskRun)
                    // То индекс, соотвествующий NUD - НЕ та инфа,
                    // которая была сохранена после окончания расчета, а последняя закэшированная
                    // (и может быть даже еще не ПОСЛЕДНЯЯ закэшированная в реестре рассчитанных)
                {
                    // Конечное значение контрола
                    nudIterIndexValue = (int)nudIterIndex.Maximum;
                    tbarIterValue = tbarIter.Maximum;
                }

                _bIsUpdateNudIndex = false;
                return nudIterIndexValue; // [0 .. MaxItersInSharedMemory]
            }
        }
        #endregion

        #region Moving controls methods
        /// <summary>
        /// Updates the control from the project on the UI thread
        /// </summary>
        /// <param name="nmpiProjInfo">project</param>
        /// <param name="newNvgState">navigation state</param>
        /// <param name="waitActivateControl">whether the control waits for activation</param>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo, nmNvgState newNvgState, bool waitActivateControl)
        {
            // The arguments are packed for Invoke, which runs ProjInfoUpdateSafe synchronously on
            // the control's UI thread; the ref parameter is not written back.
            object[] parameters = new object[] { nmpiProjInfo, newNvgState, waitActivateControl };
            this.Invoke(new ProjInfoUpdateDelegate(ProjInfoUpdateSafe), parameters);
        }

        /// <summary>
        /// Resets the stored split ratio to one half and puts the splitter at half the parent
        /// height, so 600 pixels gives 300; any error, such as a missing parent, is ignored.
        /// </summary>
        private void MoveSplitersInDefault()
        {
            try
            {
                _splitterViewModePositionPercentage = 0.5;
                splitterViewMode.SplitPosition = (int)(splitterViewMode.Parent.Height *
                    _splitterViewModePositionPercentage);
            }
            catch
            {
            }
        }

        # region UpateViewTypeControls
        /// <summary>
        /// Table view hides the graph union and splitter; combined view sizes the union to the
        /// stored ratio of its parent (0.5 of 600 is 300); graph view hides the grid and makes the
        /// union the parent height minus 80. Errors are ignored, and redraw is switched on again in
        /// every case.
        /// </summary>
        private void UpdateViewTypeControls(RestCurVisPresentation viewType, nmGridCtl grid)
        {
            SetRedraw(false);
            try
            {
                switch (viewType)
                {
                    case RestCurVisPresentation.rcvpTable:
                        graphUnion.Visible = false;
                        splitterViewMode.Visible = false;
                        grid.Visible = true;
                        break;

                    case RestCurVisPresentation.rcvpTableGraph:
                        graphUnion.Height = (int)(
                            graphUnion.Parent.Height * _splitterViewModePositionPercentage);
                        grid.Visible = true;
                        graphUnion.Visible = true;
                        splitterViewMode.Visible = true;
                        break;

                    case RestCurVisPresentation.rcvpGraph:
                        grid.Visible = false;
                        graphUnion.Visible = true;
                        graphUnion.Height = graphUnion.Parent.Height - 80;
                        splitterViewMode.Visible = false;
                        break;
                }
            }
            catch (Exception)
            {
            }
            SetRedraw(true);
        }
        #endregion

        #region UpdateViewType
        /// <summary>
        /// Updates UI to the state selected in the menu
        /// </summary>
        /// <param name="viewType">View type</param>
        /// <param name="grid">Focused grid</param>
        private void UpdateViewType(RestCurVisPresentation viewType, nmGridCtl grid)
        {
            // Does not switch any controls itself: it calls GridSelectionRect on the grid, marks
            // the GUI part of the project dirty and raises ProjViewChanged.
            grid.GridSelectionRect();

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;

            FireProjViewChanged();
        }
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Устанавливает признак изменения
        /// </summary>
        protected void SetDirty(bool bIsDirty)
        {
            // Setting the same value again changes nothing.
            if (m_bIsDirty == bIsDirty)
                return;
            m_bIsDirty = bIsDirty;
        }
        #endregion

        #region Object Properties
        /// <summary>
        /// nmResultCtl object IsDirty
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return m_bIsDirty;
            }
            set
            {
                SetDirty(value);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Listeners subscribe through the ProjInfoChanged accessors to this private field;
        /// FireProjInfoChanged raises it with null event arguments.
        /// </summary>
        private event EventHandler hProjInfoChanged;

        public event EventHandler ProjInfoChanged
        {
            add
            {
                this.hProjInfoChanged += value;
            }
            remove
            {
                this.hProjInfoChanged -= value;
            }
        }

        protected void FireProjInfoChanged()
        {
            if (this.hProjInfoChanged != null)
                this.hProjInfoChanged(this, null);
        }

        public event EventHandler ProjViewChanged;
        protected void FireProjViewChanged()
        {
            // Suppressed while _ignore_FireProjViewChanged is set, as during ProjInfoUpdateSafe;
            // otherwise raised with null event arguments.
            if (_ignore_FireProjViewChanged)
                return;

            if (this.ProjViewChanged != null)
                this.ProjViewChanged(this, null);
        }

        #region DialogShowAbnormalPointInfo event
        public event iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;
        #endregion
        #endregion

        #region Overrides
        #region ControlsInfoStrings

        private string GetHistoryString()
        {
            // Joins localized text with the task name, its last iteration index and the Pareto
            // count from GetCurParetoNum.
            return nmMUISupport.nmResultCtlGetHistoryStringResultsTaskName + m_ProjInfo.Tasks.SelectedTask.Name + nmMUISupport.nmResultCtlGetHistoryStringCurrentiter + m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex.ToString() + GetCurParetoNum();
        }
        private string GetCurParetoNum()
        {
            string s = nmMUISupport.nmResultCtlGetCurParetoNumCurentPPNum;
            // A task with no Pareto collection or an empty one reports 0.
            if (m_ProjInfo.Tasks.SelectedTask.ParetoPoints == null || m_ProjInfo.Tasks.SelectedTask.ParetoPoints.Count == 0)
                return s + "0";
            // The count is taken from the item for the current last iteration; an iteration
            // without a Pareto item (yet) counts 0.
            nmParetoPoint pp = m_ProjInfo.Tasks.SelectedTask.ParetoPoints.ItemByIterationIndex(
                m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex);
            // An item with 4 point indexes appends 4; a missing item or a null index array appends
            // 0.
            int count = pp != null && pp.PointIndexes != null ? pp.PointIndexes.Length : 0;
            return s + count;
        }
        private string GetObjImprString()
        {
            // Same parts as the history text, plus the objective currently shown in cmbObjImpr.
            return nmMUISupport.nmResultCtlGetObjImprStringResultsTaskName + m_ProjInfo.Tasks.SelectedTask.Name + nmMUISupport.nmResultCtlGetObjImprStringCurrentiter +
                m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex.ToString() +
                GetCurParetoNum() +
                nmMUISupport.nmResultCtlGetObjImprStringCriterion + this.cmbObjImpr.Text;
        }
        #endregion

        #region CurrentGridAndGraph Setting
        /// <summary>
        /// Refresh current grid and graph of the panel. Called when new focus is in Result window
        /// </summary>
        private bool SetCurrentGridAndGraph(RestCurVisPresentation viewType, nmGraphCtl graph, nmGridCtl grid)
        {
            // Returns false without changing the focus when there is no project.
            if (m_ProjInfo == null)
                return false;

            nmGraphCtl oOldGraph = (nmGraphCtl)m_ProjInfo.oCurrentGraph;
            nmGridCtl oOldGrid = (nmGridCtl)m_ProjInfo.oCurrentGrid;
            // Table view makes only the grid current, graph view only the graph, the combined view
            // both, and any other value clears both.
            switch (viewType)
            {
                case RestCurVisPresentation.rcvpTable:
                    m_ProjInfo.oCurrentGraph = null;
                    m_ProjInfo.oCurrentGrid = grid;
                    break;
                case RestCurVisPresentation.rcvpTableGraph:
                    m_ProjInfo.oCurrentGraph = graph;
                    m_ProjInfo.oCurrentGrid = grid;
                    break;
                case RestCurVisPresentation.rcvpGraph:
                    m_ProjInfo.oCurrentGraph = graph;
                    m_ProjInfo.oCurrentGrid = null;
                    break;
                default:
                    m_ProjInfo.oCurrentGraph = null;
                    m_ProjInfo.oCurrentGrid = null;
                    break;
            }

            // Listeners are told of the switch even when the references did not change.
            m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();

            // True only when both graph and grid differ from before: going from table to graph
            // view changes both and gives true, while going from table to combined view keeps the
            // same grid and gives false.
            return (oOldGraph != (nmGraphCtl)m_ProjInfo.oCurrentGraph) && (oOldGrid != (nmGridCtl)m_ProjInfo.oCurrentGrid);
        }
        #endregion
        #endregion

        public void DoBeforeDeActivateControl()
        {
            // Saves the UI state before the control is deactivated.
            SaveResultUI();
        }

        private void LoadResultUI()
        {
            // Loads only when the project has a selected task, and uses that task's ID.
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 ||
                !m_ProjInfo.Tasks.SelectedExists)
                return;

            LoadResultUI(m_ProjInfo.Tasks.SelectedTask.ID);
        }

        private void LoadGUIProfile(uint uiTaskIndex, Int32 iCurProfile)
        {
            // Any exception is swallowed, leaving the task settings as far as they had been
            // copied.
            try
            {
                // Task ID 0 stands for no selected task, as ProjInfoUpdateSafe stores it.
                if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 ||
                    !m_ProjInfo.Tasks.SelectedExists ||
                    uiTaskIndex == 0)
                    return;

                nmTaskInfo nmti = m_ProjInfo.Tasks[uiTaskIndex];
                if (nmti == null)
                    return;

                // The profile index must fall inside the task's profile list; index 2 with 2
                // profiles is ignored and the task settings stay unchanged.
                if (-1 < iCurProfile && null != nmti._arrResultGUIProfiles
                    && 0 < nmti._arrResultGUIProfiles.Count
                    && iCurProfile < nmti._arrResultGUIProfiles.Count)
                {
                    ResultGUIProfile nmrguip = (ResultGUIProfile)(nmti._arrResultGUIProfiles[iCurProfile]);

                    // The non-short-circuit | runs CorrectGridIndexes_PATCH on all three column
                    // arrays even after the first one reports a change; ret is true if any did.
                    bool ret = nmGridCtl.CorrectGridIndexes_PATCH(nmrguip.Pareto.ColumnArr)
                        | nmGridCtl.CorrectGridIndexes_PATCH(nmrguip.ObjImpr.ColumnArr)
                        | nmGridCtl.CorrectGridIndexes_PATCH(nmrguip.History.ColumnArr);

                    // The task gets CreateCopy results of the profile's grid settings and a
                    // GetCopy of its graph settings, not the profile's own objects.
                    nmti.GridSettings.Pareto = nmrguip.Pareto.CreateCopy();
                    nmti.GridSettings.ObjImpr = nmrguip.ObjImpr.CreateCopy();
                    nmti.GridSettings.History = nmrguip.History.CreateCopy();
                    // A stored iteration index of 0 is read as 1.
                    nmti.GridSettings.CurrentIterIndex = nmrguip.CurrentIterIndex == 0 ? 1 : nmrguip.CurrentIterIndex;
                    nmti.GridSettings.CurrentTab = nmrguip.CurrentTab;
                    nmti.CurrentPresentation = nmrguip.CurrentPresentation;
                    nmti.CurrentTracksVisible = nmrguip.CurrentTracksVisible;
                    nmti.CurrentGraphGridSplitPosition = nmrguip.CurrentGraphGridSplitPosition;
                    nmti.GridSettings.icmbObjImprSelectedIndex = nmrguip.icmbObjImprSelectedIndex;
                    nmti.GridSettings.bRefreshAuto = nmrguip.bRefreshAuto;
                    // The three loaded flags are cleared alongside the replaced GraphSettings
                    // assigned below.
                    nmti.bIsHistoryGraphSettingsLoaded = false;
                    nmti.bIsObjImprGraphSettingsLoaded = false;
                    nmti.bIsParetoSetGraphSettingsLoaded = false;
                    nmti.GraphSettings = nmrguip.GraphSettings.GetCopy();


                    // there was inconsistency in grid indexes
                    if (ret)
                    {
                        // When the correction changed any indexes, the profiles are saved back,
                        // the GUI part of the project is marked dirty and ProjViewChanged is
                        // raised.
                        SaveGUIProfiles(nmti.ID, nmti._iCurResultGUIProfile);
                        nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;
                        FireProjViewChanged();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        private void LoadResultUI(uint uiTaskIndex)
        {
            nmTaskInfo nmti = m_ProjInfo.Tasks[uiTaskIndex];
            // A negative current profile index means none is chosen, so InitDefaultProfile is
            // called before loading.
            if (-1 >= nmti._iCurResultGUIProfile)
            {
                nmti.InitDefaultProfile();
            }
            LoadResultUI(uiTaskIndex, nmti._iCurResultGUIProfile);
        }

        private void LoadcbProfilies(nmTaskInfo nmti)
        {
            if (nmti == null || nmti._arrResultGUIProfiles == null)
                return;

            // The combo is refilled from the task's profile list, and the first profile always
            // gets the localized default name before it is added.
            cbProfilies.Items.Clear();

            if (nmti._arrResultGUIProfiles.Count > 0)
                ((ResultGUIProfile)(nmti._arrResultGUIProfiles[0]))._sProfileUniqueName = nmMUISupport.nmResultCtlDefProfil;

            for (Int32 i = 0; i < nmti._arrResultGUIProfiles.Count; i++)
                cbProfilies.Items.Add(nmti._arrResultGUIProfiles[i]);

            // Selects the task's current profile; deleting is allowed only when more than one
            // profile exists.
            cbProfilies.SelectedIndex = nmti._iCurResultGUIProfile;
            tsbTopDeleteCurrent.Enabled = cbProfilies.Items.Count > 1;
        }


    }
}
