/*
 * Refreshes a results panel of three grids (history, objective improvement, Pareto), their track
 * views and a union of graphs whenever the project data changes. ProjInfoUpdate marshals onto the
 * UI thread into ProjInfoUpdateSafe, which chooses a full or partial update. It also saves the GUI
 * state of the task being left, applies the new task's stored GUI profile and calls UpdateUI.
 * UpdateUI suspends redraw and sets the _bUpdateUI, _blockTracksUpdate and
 * _freezeUpdate_GraphUnion flags, then refreshes grids, the criterion combo, tracks and graphs in
 * a fixed order, restoring the flags in finally. ProjViewChanged is muted through
 * _ignore_FireProjViewChanged during an update and raised once when it ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmGrid;
using nmProjInfo;
using nmGraphs;
using System.Drawing;
using nmShared;
using nmSharedConst;
using nmGridProtocol;
using nmWinControls;
using nmMUI;

namespace nmResult
{
    /// <summary>
    /// Summary description for nmResultCtl.
    /// </summary>
    public partial class nmResultCtl :
        System.Windows.Forms.UserControl, IDetailControl,
        nmGraphs.IiosoDataViewSupport
    {
        /// <summary>
        /// Pushes the history grid's column layout, value ranges and current row into the history
        /// track view. It does nothing when graphUnion has no selected graph, that graph has no
        /// settings, or _canUpdateTracks is false. The row colour is the Pareto marker colour when
        /// isParetoRowByProtocolIndex reports row iRowCur + 1 at the current iteration, and the
        /// valid-marker colour otherwise.
        /// </summary>
        private void HistoryGraphTracksUpdate(int[] iArrColIndex, int[] iArrLefts, int[] iArrWidths, double[] dArrMin, double[] dArrMax, double[] dArrMin2, double[] dArrMax2, double[,] dValueArr, int iRowCur, uint[] iArrFilterID, int[] filteredPoints)
        {
            if (graphUnion.Selected == null || graphUnion.Selected.m_GraphSettings == null)
            {
                return;
            }
            if (!_canUpdateTracks)
            {
                return;
            }
            nmTaskInfo nmtiCurrentTask = m_ProjInfo.Tasks.SelectedTask;

            // The task's HistoryTrackVisibleIndexes list is turned into buffer indexes for the
            // track view before the update, and is handed to AppendMarkedPoint with the current
            // row once the tracks are updated.
            int[] TrackVisibleBufferIndexes = FillMarkedPoints(nmtiCurrentTask.HistoryTrackVisibleIndexes);
            Color colorRow = !isParetoRowByProtocolIndex(grdHistory, iRowCur + 1, this.nudIterIndexValue)
                                ? graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerValid.Color
                                : graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerPareto.Color;

            nmGridCtl nmgridCtl = grdHistory;
            // Visible-column position of the grid's sort column. It falls back to 0 when the grid
            // is unsorted (negative SortColumnIndex) or the sort column is hidden. Example:
            // SortColumnIndex 3 on a visible column whose GridIndex is 5 gives
            // GridToVisibleColIndex(5).
            var sortColumnIndex = nmgridCtl.SortColumnIndex >= 0 && nmgridCtl.ColumnArr[nmgridCtl.SortColumnIndex].Visible
                ? nmgridCtl.GridToVisibleColIndex(nmgridCtl.ColumnArr[nmgridCtl.SortColumnIndex].GridIndex)
                : 0;

            SortInMovedParamsOrder(nmgridCtl, iArrColIndex, nmgridCtl.FormatsArr);

            nmGphTrcksHistory.UpdateTracks(
                nmtiCurrentTask,
                iArrColIndex, iArrLefts, iArrWidths,
                dArrMin, dArrMax,
                dArrMin2, dArrMax2,
                dValueArr, iRowCur, colorRow, iArrFilterID,
                TrackVisibleBufferIndexes, filteredPoints, graphUnion.Selected.m_GraphSettings.Graph1,
                sortColumnIndex, nmgridCtl.FormatsArr);
            AppendMarkedPoint(grdHistory, nmtiCurrentTask.HistoryTrackVisibleIndexes, dValueArr, iRowCur);
        }

        /// <summary>
        /// Objective-improvement counterpart of HistoryGraphTracksUpdate with the same guards and
        /// colour choice. It tests the row with isParetoRow on grdObjImpr, passes no
        /// filtered-points array, and hands the track view the ordered parameter list in place of
        /// the grid's format array.
        /// </summary>
        private void ObjImprGraphTracksUpdate(int[] iArrColIndex, int[] iArrLefts,
            int[] iArrWidths, double[] dArrMin, double[] dArrMax,
            double[] dArrMin2, double[] dArrMax2, double[,] dValueArr, int iRowCur, uint[] iArrFilterID)
        {

            if (graphUnion.Selected == null || graphUnion.Selected.m_GraphSettings == null)
            {
                return;
            }
            if (!_canUpdateTracks)
            {
                return;
            }

            nmTaskInfo nmtiCurrentTask = m_ProjInfo.Tasks.SelectedTask;

            int[] TrackVisibleBufferIndexes = FillMarkedPoints(nmtiCurrentTask.ObjImprTrackVisibleIndexes);
            Color colorRow = !isParetoRow(grdObjImpr, iRowCur + 1, this.nudIterIndexValue)
                             ? graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerValid.Color
                             : graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerPareto.Color;

            nmGridCtl nmgridCtl = grdObjImpr;
            var sortColumnIndex = nmgridCtl.SortColumnIndex >= 0 && nmgridCtl.ColumnArr[nmgridCtl.SortColumnIndex].Visible
                ? nmgridCtl.GridToVisibleColIndex(nmgridCtl.ColumnArr[nmgridCtl.SortColumnIndex].GridIndex)
                : 0;

            // This ordered list, built from the grid's columns and formats, is the last argument
            // nmObjImprGraphTracks receives.
            var orderedMovedParams = SortInMovedParamsOrder(nmgridCtl, iArrColIndex, nmgridCtl.FormatsArr);

            nmObjImprGraphTracks.UpdateTracks(
                nmtiCurrentTask,
                iArrColIndex, iArrLefts, iArrWidths,
                dArrMin, dArrMax,
                dArrMin2, dArrMax2,
                dValueArr, iRowCur, colorRow, iArrFilterID,
                TrackVisibleBufferIndexes, graphUnion.Selected.m_GraphSettings.Graph1,
                sortColumnIndex, orderedMovedParams);

            AppendMarkedPoint(grdObjImpr, nmtiCurrentTask.ObjImprTrackVisibleIndexes, dValueArr, iRowCur);
        }

        /// <summary>
        /// Rebuilds the criterion combo from the selected task. It offers output parameters that
        /// reference a float-criteria file parameter, followed by every synthetic parameter whose
        /// type is set. m_bObjImprComboUpdate is true for the whole call, including the early
        /// returns, and finally resets it. Any exception is swallowed.
        /// </summary>
        protected void ObjImprComboUpdate(bool bFullUpdate)
        {
            m_bObjImprComboUpdate = true;
            try
            {
                // A partial update touches the combo only when the objective-improvement tab is
                // showing and the current task auto-refreshes. A full update skips both checks.
                if (!bFullUpdate)
                {
                    if (this.tabObjImpr != this.tabMain.SelectedTab)
                        return;
                }

                if (!bFullUpdate)
                {
                    if (!IsAutoRefreshGridSettingsCurTask())
                    {
                        return;
                    }
                }

                // Read before the item list can be replaced, so the old position can be restored
                // below.
                int prevSelectedItem = this.cmbObjImpr.SelectedIndex;
                if (m_ProjInfo == null)
                {
                    return;
                }
                nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
                if (task == null)
                {
                    return;
                }

                System.Collections.ArrayList arr = new System.Collections.ArrayList();

                foreach (nmOutTaskParamInfo op in task.OutParams)
                {
                    if (op.Type != nmOutTaskParamType.nmNotSet)
                    {
                        // This is a direct cast, so an element of another type throws, and the
                        // empty catch below ends the method quietly.
                        nmFileParamInfo fileParam = (nmFileParamInfo)m_ProjInfo.ElemFromID(op.RefID);
                        if (fileParam != null &&
                           nmFileParamType.nmFloatCriteria == fileParam.Type)
                            arr.Add(fileParam);
                    }
                }

                foreach (nmSyntheticTaskParamInfo sp in task.SyntheticParams)
                {
                    if (sp.Type != nmSyntheticTaskParamType.nmNotSet)
                    {
                        arr.Add(sp);
                    }
                }

                // Items are replaced only when a candidate is missing from the combo (Contains
                // uses the items' equality) or the counts differ. Example: the combo holds A,B and
                // the candidates are A,B, so the method returns before touching the selection.
                // With candidates A,C the list is rebuilt.
                bool needUpdate = false;
                for (int i = 0; i < arr.Count; i++)
                {
                    if (!cmbObjImpr.Items.Contains(arr[i]))
                    {
                        needUpdate = true;

                        break;
                    }
                }

                if (needUpdate || arr.Count != cmbObjImpr.Items.Count)
                {
                    cmbObjImpr.Items.Clear();
                    cmbObjImpr.Items.AddRange(arr.ToArray());
                }
                else
                {
                    return;
                }

                // Keeps the previous position while it is still in range, otherwise selects the
                // first item, or -1 for an empty combo. Because the test is prevSelectedItem > 0,
                // a previous 0 also lands on 0. Example: previous index 3 with 2 new items gives
                // 0.
                int selectedIndex = (prevSelectedItem > 0 && prevSelectedItem < cmbObjImpr.Items.Count)
                    ? prevSelectedItem
                    : (cmbObjImpr.Items.Count > 0 ? 0 : -1);
                // Assigned only when it differs, so an index that is already right is left alone.
                if (selectedIndex != cmbObjImpr.SelectedIndex)
                {
                    cmbObjImpr.SelectedIndex = selectedIndex;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                m_bObjImprComboUpdate = false;
            }
        }

        #region синхронизация с реестром запуска программы
        public void RegSaveSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }
        public void RegLoadSettings(Microsoft.Win32.RegistryKey regKey)
        {
        }
        #endregion
        /// <summary>
        /// The getter reads grdHistory's list. The setter gives the same list to graphUnion and all
        /// three grids, so they share one image list.
        /// </summary>
        public ImageList MenuImageList
        {
            get
            {
                return this.grdHistory.MenuImageList;
            }
            set
            {
                this.graphUnion.MenuImageList = this.grdHistory.MenuImageList = this.grdObjImpr.MenuImageList =
                    this.grdPareto.MenuImageList = value;
            }
        }

        // Проверяем, совпадает ли количество колонок параметров с учтённым в проекте.
        private bool CheckParamCol(ref nmProjInfoCls nmpiProjInfo)
        {
            // The second dimension of the column table counts parameter columns, and it must equal
            // the number of parameter names. Example: 4 names against a [n,4] table gives true.
            // Either helper returning null gives false.
            object[,] aColumnParam = nmProjGridHelper.GetGridColumn(nmpiProjInfo, true, true, 0, false);
            if (aColumnParam == null) return false;

            object[] aParamName = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, false);
            if (aParamName == null) return false;

            if (aParamName.GetLength(0) == aColumnParam.GetLength(1))
                return true;
            else
            {
                return false;
            }
        }
        enum CheckParamResult
        { cprContinueUpdate, cprReturn };
        // Проводит проверку параметров. В случае ошибки формирует MessageBox и блокирует вкладки.
        // Возвращает cprReturn, если нужно прервать операции в обрабатывающей программе.
        private CheckParamResult CheckParamColAndViewWarningDlg(ref nmProjInfoCls nmpiProjInfo)
        {
            // A passing check re-enables tabMain, which undoes the lock left by an earlier failed
            // check.
            if (CheckParamCol(ref nmpiProjInfo))
            {
                tabMain.Enabled = true;
                return CheckParamResult.cprContinueUpdate;
            }
            nmMessageBox.Show(this,
                nmMUISupport.nmResultCtlCheckParamColAndViewWarningDlgText,
                nmMUISupport.nmResultCtlCheckParamColAndViewWarningDlgCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            tabMain.Enabled = false;
            return CheckParamResult.cprReturn;
        }


        /// <summary>
        /// Compares the current parameter names with m_arrParamOld. When they differ, the selected
        /// task's three graph settings are marked not loaded, each graph is flagged as shown for
        /// the first time, auto refresh is turned on, bFullUpdate becomes true and the new names
        /// become the baseline. When the names match, bFullUpdate keeps the caller's value, so this
        /// can turn a partial update into a full one but never the reverse.
        /// </summary>
        private void SetUpdateModeByTaskParamNames(ref bool bFullUpdate) {
            object[] aParamName = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, true);
            var bNamesUpdated = nmTaskParamHelper.CheckNameArrayUpdateNeed(m_arrParamOld, aParamName);
            if (bNamesUpdated) {
                nmTaskInfo selected = m_ProjInfo == null ? null : m_ProjInfo.Tasks.SelectedTask;
                if (selected != null) {
                    selected.bIsHistoryGraphSettingsLoaded = selected.bIsObjImprGraphSettingsLoaded = selected.bIsParetoSetGraphSettingsLoaded = false;
                    selected.GridSettings._IsFirstGraphHistoryShow = selected.GridSettings._IsFirstGraphObjImprShow = selected.GridSettings._IsFirstGraphParetoShow = true;
                    selected.GridSettings.bRefreshAuto = true;
                }

                bFullUpdate = bNamesUpdated;
                m_arrParamOld = aParamName;
            }
        }


        // ВАЖНО отметить, что в текущем состоянии этот метод выполняется только для селектед таска tsk
        private void ProjInfoUpdateSafe(nmProjInfoCls nmpiProjInfo, nmNvgState newNvgState, bool waitActivateControl)
        {
            // Serialises this update against other code that locks the same control. The monitor
            // is reentrant, so a nested call on the same thread is not blocked.
            lock (this)
            {
                // ### Контроль в случае ошибки
                if (nmpiProjInfo == null || nmpiProjInfo.Tasks.Count <= 0)
                    return;
                // No refresh happens while m_bEmulatePush, _bLoadUI or _bSaveUI is set. These
                // returns sit before the try, so the bFullUpdate flag is left untouched.
                if (m_bEmulatePush || _bLoadUI || _bSaveUI) return;


                nmShared.SharedLog.AddToLog("nmResultCtl.ProjInfoUpdate");
                // A different project object always forces a full update.
                var taskIDChanged = !ReferenceEquals(m_ProjInfo, nmpiProjInfo); //  m_ProjInfo != nmpiProjInfo, потому что нормальное сравнение класса переопределено
                
                // The outer suppression value is saved and restored in finally, so nested calls
                // keep the outer setting. Meanwhile ProjViewChanged stays muted for the whole
                // update.
                bool ignore_FireProjViewChanged = _ignore_FireProjViewChanged;
                _ignore_FireProjViewChanged = true;
                try {
                    chbxShowLastPoint.Enabled = _bIsTaskRun;

                    #region Можем ли мы сделать Partial Update
                    // For the same project object, a full update is still chosen when no task is
                    // selected, when the collection's bFullUpdate is set, or when the selected
                    // task's ID differs from m_uiTaskIdOld. Example: same project, flag false, old
                    // ID 7 and selected ID 9 give a full update.
                    if (!taskIDChanged && m_ProjInfo != null && nmpiProjInfo != null) {
                        taskIDChanged = !nmpiProjInfo.Tasks.SelectedExists; // There is no selected task
                        if (taskIDChanged == false)
                            taskIDChanged = (nmpiProjInfo.Tasks.bFullUpdate != false);
                        if (taskIDChanged == false)
                            taskIDChanged = (m_uiTaskIdOld != nmpiProjInfo.Tasks.SelectedTask.ID);
                    }

                    // Stored before SetUpdateModeByTaskParamNames, which reads parameter names and
                    // the selected task through m_ProjInfo.
                    m_ProjInfo = nmpiProjInfo;

                    this.SetUpdateModeByTaskParamNames(ref taskIDChanged);


                    //Запоминаем данные GUI для Task_old
                    if (taskIDChanged && Visible && (m_uiTaskIdOld != nmpiProjInfo.Tasks.Selected))
                    {
                        // The GUI state of the task being left is saved under its old ID only when
                        // the control is visible and the update is a full one.
                        SaveResultUI(m_uiTaskIdOld);
                    }
                    // Updated only after that save, so the next call compares against this task. 0
                    // is stored when nothing is selected, and LoadGUIProfile treats ID 0 as
                    // nothing to load.
                    m_uiTaskIdOld = (uint)(nmpiProjInfo != null && nmpiProjInfo.Tasks.SelectedExists ? nmpiProjInfo.Tasks.SelectedTask.ID : 0);
                    #endregion


                    // ### Общий случай ###
                    if (nmNvgState.nmResults == newNvgState)
                    {
                        // When the caller will activate the control later, plotting in graphUnion
                        // is switched off here, unless graph updates are already frozen.
                        if (!_freezeUpdate_GraphUnion && waitActivateControl) {
                            this.graphUnion.SetNotUpdatePlot(true);
                        }

                        //Если после обновления (например, новой задачи) надо обновить GUI, то грузим из кэша
                        if (taskIDChanged)
                        {
                            // On a full update the task's current profile is copied into its live
                            // grid and graph settings before UpdateUI, so the grids are rebuilt
                            // from that profile.
                            LoadGUIProfile(nmpiProjInfo.Tasks.SelectedTask.ID, nmpiProjInfo.Tasks.SelectedTask._iCurResultGUIProfile);
                        }

                        // bSave false keeps UpdateUI from calling SaveResultUI here. On a full
                        // update with the control visible, the task's result UI is loaded right
                        // afterwards.
                        UpdateUI(taskIDChanged, false);

                        // грузим gui, если это не тот таск

                        if (taskIDChanged && Visible)
                        {
                            LoadResultUI(nmpiProjInfo.Tasks.SelectedTask.ID);
                        }
                    }
                }
                catch (Exception e) {
                    // Errors are logged and shown in a message box instead of propagating, so
                    // Invoke returns normally to the caller.
                    nmShared.SharedLog.AddToLog("nmResultCtl.ProjInfoUpdateSafe", e, true);
                    nmMessageBox.Show(this, e.Message);
                }
                finally {
                    // The collection's full-update request is cleared once an update has been
                    // attempted, whether it succeeded or not.
                    nmpiProjInfo.Tasks.bFullUpdate = false;
                    _ignore_FireProjViewChanged = ignore_FireProjViewChanged;
                    // Fires once after the saved flag is restored. If an outer call still
                    // suppresses it, nothing fires. A handler's exception is only logged.
                    try { FireProjViewChanged(); }
                    catch (Exception ex) { nmShared.SharedLog.AddToLog("nmResultCtl.ProjInfoUpdate=>FireProjViewChanged", ex, true); }
                }
            }
        }

        private void UpdateUI(bool bFullUpdate) {
            this.UpdateUI(bFullUpdate, true);
        }

        /// <summary>
        /// Rebuilds grids, tracks and graphs for the selected task. A call made while _bUpdateUI is
        /// set returns at once. Tracks and graphs are blocked while the grids refill, then set back
        /// to their entry values just before their own updates, so a caller that had frozen them
        /// keeps them frozen. finally restores both flags and redraw on every exit.
        /// </summary>
        private void UpdateUI(bool bFullUpdate, bool bSave)
        {
            if (_bUpdateUI)
                return;

            var isFreezeUpdate_GraphUnion = _freezeUpdate_GraphUnion;
            var isBlockTracksUpdate = _blockTracksUpdate;
            try
            {
                if (!bFullUpdate)
                {
                    // A partial request becomes full when any of the three grids has no column
                    // array yet.
                    bFullUpdate = grdHistory.ColumnArr == null || grdPareto.ColumnArr == null ||
                        grdObjImpr.ColumnArr == null;
                }
                _bUpdateUI = true;
                SetRedraw(false);
                _blockTracksUpdate = true;
                _freezeUpdate_GraphUnion = true;

                if (m_ProjInfo != null && m_ProjInfo.Tasks != null
                    && m_ProjInfo.Tasks.SelectedExists)
                {
                    // Single-criterion tasks lose the Pareto tab. If it was selected, the
                    // objective-improvement tab takes its place and is repainted at once.
                    // Multi-criteria tasks get the Pareto tab back at position 0, and it becomes
                    // the selected tab.
                    if (!m_ProjInfo.Tasks.SelectedTask.IsMultiCriterTask())
                    {
                        if (this.tabMain.TabPages.Contains(this.tabPareto))
                        {
                            bool wasActiveTabPareto = false;
                            if (tabMain.SelectedTab == tabPareto)
                            {
                                wasActiveTabPareto = true;
                            }

                            this.tabMain.TabPages.Remove(this.tabPareto);

                            if (wasActiveTabPareto)
                            {
                                tabMain.SelectedTab = this.tabObjImpr;
                                tabMain.Update();
                            }
                        }
                    }
                    else
                    {
                        if (!tabMain.TabPages.Contains(this.tabPareto))
                        {
                            this.tabMain.TabPages.Insert(0, this.tabPareto);
                            tabMain.SelectedTab = this.tabPareto;
                        }
                    }
                }

                if (bFullUpdate)
                {
                    // A full update refreshes the table dialog and then clears the cached draw
                    // data of all three data sets before the grids are refilled.
                    PlmTableDlgUpdate(true);
                }

                if (bFullUpdate)
                {
                    graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.nmPareto);
                    graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.nmObjImpr);
                    graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.nmHistory);
                }
                
                // One iteration index is shared by all three grid updates below.
                int iIterIndexCur = UpdateAndGetNudIndex(bFullUpdate);      // calc protocol index

                ParetoGridUpdate(iIterIndexCur, bFullUpdate);
                ObjImprGridUpdate(iIterIndexCur, bFullUpdate);
                // When the history grid update reports false, its draw data is cleared and grid
                // redraw is turned back on.
                if (!HistoryGridUpdate(iIterIndexCur, bFullUpdate))
                {
                    graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.nmHistory);
                    grdHistory.Redraw = true;
                }

                this.ObjImprComboUpdate(bFullUpdate);

                // Set back to the entry value before the track updates, so the block set above
                // does not suppress them.
                _blockTracksUpdate = isBlockTracksUpdate;

                ParetoTracksUpdate(bFullUpdate);
                ObjImprTracksUpdate(bFullUpdate);
                HistoryTracksUpdate(bFullUpdate);

                // Likewise set back before UpdateGraphUnion, which returns at once while the
                // freeze is on.
                _freezeUpdate_GraphUnion = isFreezeUpdate_GraphUnion;
                UpdateGraphUnion(bFullUpdate);
                // SaveResultUI runs only after the whole update has succeeded.
                if (bSave)
                    SaveResultUI();
            }
            catch (Exception ex)
            {
                // Redraw is turned back on before the exception is rethrown, and finally does so
                // again.
                SetRedraw(true);
                throw ex;
            }
            finally
            {
                _blockTracksUpdate = isBlockTracksUpdate;
                _freezeUpdate_GraphUnion = isFreezeUpdate_GraphUnion;
                SetRedraw(true);
                _bUpdateUI = false;
            }
        }

        /// <summary>
        /// Does nothing when the type is unchanged. Otherwise only this graph is redrawn as a full
        /// update.
        /// </summary>
        private void ChangeGraphDataSetType(nmGraphCtl graph, nmGraphDataSetType dataSetType)
        {
            if (dataSetType == graph.DataSetType)
                return;
            graph.DataSetType = dataSetType;
            GraphUpdate(graph, graph.m_GraphSettings, true, false);
        }

        // В случае nmUnknown берётся тип текущей вкладки, а если и он nmUnknown, то nmHistory
        private nmGraphDataSetType GraphDataSetTypePatch(nmGraphDataSetType dataSetType)
        {
            if (dataSetType == nmGraphDataSetType.nmUnknown)
            {
                dataSetType = SelectedDataSetType;
            }
            if (dataSetType == nmGraphDataSetType.nmUnknown)
            {
                dataSetType = nmGraphDataSetType.nmHistory;
            }

            return dataSetType;
        }

        /// <summary>
        /// For the graph selected in graphUnion, the data set type follows the selected tab, while
        /// other graphs keep their own. nmUnknown is resolved by GraphDataSetTypePatch, and Pareto
        /// falls back to ObjImpr when the Pareto tab is absent. The resolved type is written back
        /// into graphSettings. It picks the source grid and fills the visible row iterations that
        /// the drawing overload uses with the grid's visible params.
        /// </summary>
        private void GraphUpdate(nmGraphCtl graph, nmGraphSettings graphSettings, bool bFullUpdate, bool forceUpdateInvisibleGraph)
        {
            if (graph == null || graphSettings == null)
            {
                return;
            }

            if (graph == graphUnion.Selected)
            {
                // Обновление контекстного меню GraphUnion.Selected согласно настройкам текущей вкладки
                graphSettings.DataSetType = SelectedDataSetType;
            }
            graphSettings.DataSetType = GraphDataSetTypePatch(graphSettings.DataSetType);

            if (graphSettings.DataSetType == nmGraphDataSetType.nmPareto && !this.tabMain.TabPages.Contains(tabPareto))
            {
                graphSettings.DataSetType = nmGraphDataSetType.nmObjImpr;
            }

            nmGraphDataSetType dataSetType = graphSettings.DataSetType;
            int iIterIndexCur = this.nudIterIndexValue;
            var visibleRowIterations = new List<int>();

            nmGridCtl grid = null;
            switch (dataSetType)
            {
                case nmGraphDataSetType.nmHistory:
                    grid = this.grdHistory;
                    FillRowIndexLists_History(iIterIndexCur, visibleRowIterations, bFullUpdate);
                    break;
                case nmGraphDataSetType.nmObjImpr:
                    grid = this.grdObjImpr;
                    FillRowIndexLists_ObjImpr(iIterIndexCur, visibleRowIterations);
                    break;
                case nmGraphDataSetType.nmPareto:
                    grid = this.grdPareto;
                    // Pareto runs the index through FindLastExistingParetoPointsIndex and
                    // PatchIterationIndexForPareto. That adjusted index is also what the drawing
                    // overload receives.
                    iIterIndexCur = PatchIterationIndexForPareto(this.m_ProjInfo.Tasks.SelectedTask, FindLastExistingParetoPointsIndex(iIterIndexCur));
                    this.m_ProjInfo.Tasks.SelectedTask.FillRowIndexLists_Pareto(iIterIndexCur, visibleRowIterations, null);
                    break;
            }

            // Any type other than the three handled leaves grid null, and nothing is drawn.
            if (grid == null)
            {
                return;
            }

            bool isBadPoint = false;
            int badPointIndex = -1;
            nmGridStoredSettings settings = grid.GridSettings();
            // No drawing happens until the grid has stored settings with columns, because
            // GetVisibleParams reads them.
            if (settings == null || settings.ColumnArr == null)
            {
                return;
            }
            GraphUpdate(iIterIndexCur, bFullUpdate, grid.GridSettings().GetVisibleParams().ToArray(), graph, dataSetType, graphSettings, visibleRowIterations, ref isBadPoint, ref badPointIndex, forceUpdateInvisibleGraph);
        }

        /// <summary>
        /// Does nothing while graph updates are frozen. Filtered-out points can be selected unless
        /// the filter shows filtered points only. Each active chart is redrawn with the task's
        /// graph settings at the slot graphUnion reports for that chart. Exceptions are logged, not
        /// rethrown, and the end entry is logged even when the view type None returns early.
        /// </summary>
        private void UpdateGraphUnion(bool bFullUpdate)
        {
            if (_freezeUpdate_GraphUnion)
            {
                return;
            }
            nmTaskInfo nmtiCurrentTask = m_ProjInfo.Tasks.SelectedTask;
            if (nmtiCurrentTask == null)
                return;

            graphUnion.InvalidPointsAvalableForSelection = !nmtiCurrentTask.Filter.m_FilterSettings.ShowFilteredOnly;

            SharedLog.AddToLog(string.Format("nmResultCtl.UpdateGraphUnion(bFullUpdate: {0}) begin", bFullUpdate));
            try
            {
                if (this.ViewType == RestCurVisPresentation.None)
                    return;

                nmGraphSettings[] graphs = nmtiCurrentTask.GraphSettings.Graps;
                foreach (nmGraphs.nmGraphCtl ch in graphUnion.ActiveCharts)
                {
                    this.GraphUpdate(ch, graphs[graphUnion[ch]], bFullUpdate, false);
                }
                graphUnion.UpdateCurrentSettings();
            }
            catch (Exception e)
            {
                SharedLog.AddToLog("nmResultCtl.UpdateGraphUnion", e, true);
            }
            finally
            {
                SharedLog.AddToLog("nmResultCtl.UpdateGraphUnion end");
            }
        }

        /// <summary>
        /// Sets the upper bound of the iteration spinner and track bar to the task's last
        /// iteration, or collapses the range to its minimum when the protocol is empty. The index
        /// jumps to the last iteration only while the task runs with auto refresh. Otherwise the
        /// current value is returned unchanged. Example: running, auto refresh on, last iteration
        /// 12 gives 12.
        /// </summary>
        private int UpdateAndGetNudIndex(bool bFullUpdate)
        {
            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            if (task == null)
                return 0;

            if (task.CalcProtocol.Count > 0)
                nudIterIndex.Maximum = task.CurrentLastIterationIndex;
            else
                nudIterIndex.Maximum = nudIterIndex.Minimum;

            // The track bar takes the spinner's decimal maximum as an int.
            tbarIter.Maximum = (int)nudIterIndex.Maximum;

            if (bFullUpdate == false)
            {
                if (!_bIsTaskRun)
                    return this.nudIterIndexValue;
                if (_bIsTaskRun)
                    if (this.IsAutoRefreshGridSettingsCurTask() == false)
                        return this.nudIterIndexValue;
            }

            // The flag is raised only around the value assignments below.
            this._bIsUpdateNudIndex = true;

            if (IsAutoRefreshGridSettingsCurTask() == true && _bIsTaskRun)
            {
                this.nudIterIndexValue = (int)nudIterIndex.Maximum;
                this.tbarIterValue = tbarIter.Maximum;
            }

            this._bIsUpdateNudIndex = false;

            return this.nudIterIndexValue;
        }

        #region Синхронизация/обновление

        #region Крутильные блоки

        /// <summary>
        /// Runs ProjInfoUpdateSafe on the control's UI thread through Control.Invoke and waits for
        /// it. The ref argument is only read.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo, nmNvgState newNvgState, bool waitActivateControl)
        {
            object[] parameters = new object[] {nmpiProjInfo, newNvgState, waitActivateControl};
            this.Invoke(new ProjInfoUpdateDelegate(ProjInfoUpdateSafe), parameters);
        }

        /// <summary>
        /// Resets the stored split ratio to one half and places the splitter at half the parent
        /// height. Example: a parent height of 600 gives 300. Exceptions are ignored.
        /// </summary>
        private void MoveSplitersInDefault()
        {
            try
            {
                _splitterViewModePositionPercentage = 0.50;
                this.splitterViewMode.SplitPosition = (int)(splitterViewMode.Parent.Height * this._splitterViewModePositionPercentage);
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// None hides the graphs and splitter and shows the grid. GraphGrid sizes graphUnion to the
        /// parent height times the stored ratio, for example 600 × 0.5 = 300, and shows all three.
        /// Graph hides the grid and makes graphUnion the parent height minus 80. Exceptions are
        /// swallowed, and redraw is turned back on in every case.
        /// </summary>
        private void UpdateViewTypeControls(RestCurVisPresentation viewType, nmGrid.nmGridCtl grid)
        {
            SetRedraw(false);
            try
            {
                switch (viewType)
                {
                    case RestCurVisPresentation.None:
                        this.graphUnion.Visible = false;
                        splitterViewMode.Visible = false;
                        grid.Visible = true;
                        break;
                    case RestCurVisPresentation.GraphGrid:
                        this.graphUnion.Height = (int)(this.graphUnion.Parent.Height * this._splitterViewModePositionPercentage);
                        grid.Visible = true;
                        graphUnion.Visible = true;
                        splitterViewMode.Visible = true;
                        break;
                    case RestCurVisPresentation.Graph:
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

        /// <summary>
        /// Calls the grid's GridSelectionRect, then adds ResultUIPlm to the project dirty flags and
        /// raises ProjViewChanged unless it is suppressed.
        /// </summary>
        private void UpdateViewType(RestCurVisPresentation viewType, nmGrid.nmGridCtl grid)
        {

            grid.GridSelectionRect();

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ResultUIPlm;
            FireProjViewChanged();
        }

        protected void SetDirty(bool bIsDirty)
        {
            if (m_bIsDirty == bIsDirty)
                return;
            m_bIsDirty = bIsDirty;
        }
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

        public event System.EventHandler ProjInfoChanged;

        protected void FireProjInfoChanged()
        {
            // Raised with null event arguments.
            if (ProjInfoChanged != null)
                ProjInfoChanged(this, null);
        }
        public event System.EventHandler ProjViewChanged;

        protected void FireProjViewChanged()
        {
            // Returns silently while suppression is on, as it is for the whole of
            // ProjInfoUpdateSafe.
            if (_ignore_FireProjViewChanged) return;

            if (ProjViewChanged != null)
                ProjViewChanged(this, null);
        }

        public event lornetroTableInfoCtl.DialogShowAbnormalPointInfoEventHandler DialogShowAbnormalPointInfo;
        #endregion

        #region IDetailControl

        /// <summary>
        /// Joins the localized labels with the task name, its last iteration index and the current
        /// Pareto point count.
        /// </summary>
        string GetHistoryString()
        {
            return nmMUISupport.nmResultCtlGetHistoryStringResultsTaskName + m_ProjInfo.Tasks.SelectedTask.Name + nmMUISupport.nmResultCtlGetHistoryStringCurrentiter +
                m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex.ToString() +
                    GetCurParetoNum();
        }

        /// <summary>
        /// Counts the point indexes of the Pareto entry at the task's last iteration. Example: 5
        /// indexes give the label followed by "5". With no Pareto points at all, the result is the
        /// label followed by "0".
        /// </summary>
        string GetCurParetoNum()
        {
            string sRetVal = nmMUISupport.nmResultCtlGetCurParetoNumCurentPPNum;
            if (m_ProjInfo.Tasks.SelectedTask.ParetoPoints == null ||
                m_ProjInfo.Tasks.SelectedTask.ParetoPoints.Count == 0)
                return sRetVal + "0";
            // An iteration without a Pareto item (yet) counts 0.
            nmParetoPoint pp = m_ProjInfo.Tasks.SelectedTask.ParetoPoints.ItemByIterationIndex(m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex);
            int iCountPP = pp != null && pp.PointIndexes != null
                ? pp.PointIndexes.Length
                : 0;

            return sRetVal + iCountPP.ToString();

        }

        /// <summary>
        /// Same as the history text, with the criterion label and the combo's current text added.
        /// </summary>
        string GetObjImprString()
        {
            return nmMUISupport.nmResultCtlGetObjImprStringResultsTaskName + m_ProjInfo.Tasks.SelectedTask.Name +
                nmMUISupport.nmResultCtlGetObjImprStringCurrentiter +
                m_ProjInfo.Tasks.SelectedTask.CurrentLastIterationIndex.ToString() +
                    GetCurParetoNum() +
                        nmMUISupport.nmResultCtlGetObjImprStringCriterion + cmbObjImpr.Text;

        }
        #endregion

        /// <summary>
        /// Records which graph and grid have focus for the chosen view mode, and always raises the
        /// focus-switch event. It returns true only when both references changed. Example:
        /// GraphGrid to Graph with the same graph gives false, even though the grid reference
        /// became null. With no project it returns false.
        /// </summary>
        private bool SetCurrentGridAndGraph(RestCurVisPresentation viewType, nmGraphs.nmGraphCtl graph, nmGrid.nmGridCtl grid)
        {
            if (this.m_ProjInfo == null)
                return false;

            nmGraphCtl oldCurrentGraph = (nmGraphCtl)this.m_ProjInfo.oCurrentGraph;
            nmGridCtl oldCurrentGrid = (nmGridCtl)this.m_ProjInfo.oCurrentGrid;

            switch (viewType)
            {
                case RestCurVisPresentation.None:
                    this.m_ProjInfo.oCurrentGraph = null;
                    this.m_ProjInfo.oCurrentGrid = grid;
                    break;
                case RestCurVisPresentation.GraphGrid:
                    this.m_ProjInfo.oCurrentGraph = graph;
                    this.m_ProjInfo.oCurrentGrid = grid;
                    break;
                case RestCurVisPresentation.Graph:
                    this.m_ProjInfo.oCurrentGraph = graph;
                    this.m_ProjInfo.oCurrentGrid = null;
                    break;
                default:
                    this.m_ProjInfo.oCurrentGraph = null;
                    this.m_ProjInfo.oCurrentGrid = null;
                    break;

            }
            this.m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();

            return oldCurrentGraph != (nmGraphCtl)this.m_ProjInfo.oCurrentGraph && oldCurrentGrid != (nmGridCtl)this.m_ProjInfo.oCurrentGrid;
        }


        /// <summary>
        /// Saves the current result UI state before the control is deactivated.
        /// </summary>
        public void DoBeforeDeActivateControl()
        {
            // сохранить визуализацию !!!!!
            this.SaveResultUI();          
        }


        private void LoadResultUI()
        {
            // Loads only when a project with a selected task exists.
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
                return;
            LoadResultUI(m_ProjInfo.Tasks.SelectedTask.ID);
        }

        /// <summary>
        /// Copies a stored profile into the task's live settings. These are copies of the three
        /// grid settings, the iteration, tab, presentation, track visibility, splitter position,
        /// combo index, auto refresh and a copy of the graph settings. The graph-settings loaded
        /// flags are reset. Example: with 3 profiles, an iCurProfile of 3 or -1 loads nothing.
        /// Exceptions are swallowed.
        /// </summary>
        private void LoadGUIProfile(uint uiTaskIndex, int iCurProfile)
        {
            try
            {
                if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
                    return;
                if (uiTaskIndex == 0) return;
                nmTaskInfo task = m_ProjInfo.Tasks[uiTaskIndex];
                if (task == null) return;

                // Проверка на выход из границ массива с профилями
                if (iCurProfile <= -1 || task._arrResultGUIProfiles == null ||
                    task._arrResultGUIProfiles.Count <= 0 || iCurProfile >= task._arrResultGUIProfiles.Count)
                    return;

                nmProjInfo.ResultGUIProfile val_GUIProfile = (nmProjInfo.ResultGUIProfile)task._arrResultGUIProfiles[iCurProfile];
                // Коррекция Индексов колонок
                bool resultIsGridIndexChanged =
                    false
                    | nmGridCtl.CorrectGridIndexes_PATCH(val_GUIProfile.Pareto.ColumnArr)
                    | nmGridCtl.CorrectGridIndexes_PATCH(val_GUIProfile.ObjImpr.ColumnArr)
                    | nmGridCtl.CorrectGridIndexes_PATCH(val_GUIProfile.History.ColumnArr);

                task.GridSettings.Pareto = val_GUIProfile.Pareto.CreateCopy();
                task.GridSettings.ObjImpr = val_GUIProfile.ObjImpr.CreateCopy();
                task.GridSettings.History = val_GUIProfile.History.CreateCopy();
                // A stored iteration of 0 becomes 1, and other values pass through.
                task.GridSettings.CurrentIterIndex = val_GUIProfile.CurrentIterIndex == 0 ? 1 : val_GUIProfile.CurrentIterIndex;
                task.GridSettings.CurrentTab = val_GUIProfile.CurrentTab;
                task.CurrentPresentation = val_GUIProfile.CurrentPresentation;
                task.CurrentTracksVisible = val_GUIProfile.CurrentTracksVisible;
                task.CurrentGraphGridSplitPosition = val_GUIProfile.CurrentGraphGridSplitPosition;

                task.GridSettings.icmbObjImprSelectedIndex = val_GUIProfile.icmbObjImprSelectedIndex;

                task.GridSettings.bRefreshAuto = val_GUIProfile.bRefreshAuto;
                task.bIsHistoryGraphSettingsLoaded = false;
                task.bIsObjImprGraphSettingsLoaded = false;
                task.bIsParetoSetGraphSettingsLoaded = false;

                task.GraphSettings = val_GUIProfile.GraphSettings.GetCopy();

                // When any column index was corrected, the profiles are saved back, the project is
                // marked dirty and listeners are told.
                if (resultIsGridIndexChanged)
                {
                    this.SaveGUIProfiles(task.ID, task._iCurResultGUIProfile);
                    nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.ResultUIPlm;
                    FireProjViewChanged();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Creates a default profile when the task has none selected, then applies the current one.
        /// </summary>
        private void LoadResultUI(uint uiTaskIndex)
        {
            nmTaskInfo task = m_ProjInfo.Tasks[uiTaskIndex];
            if (task._iCurResultGUIProfile <= -1)
                task.InitDefaultProfile();
            LoadResultUI(uiTaskIndex, task._iCurResultGUIProfile);
        }

        /// <summary>
        /// Fills the profile combo with the task's profiles, renaming the first to the localized
        /// default label, and selects the current profile. Delete is enabled only while more than
        /// one profile exists.
        /// </summary>
        private void LoadcbProfilies(nmTaskInfo nmti)
        {
            if (nmti == null || nmti._arrResultGUIProfiles == null)
                return;
            cbProfilies.Items.Clear();
            if (nmti._arrResultGUIProfiles.Count > 0)
                ((nmProjInfo.ResultGUIProfile)nmti._arrResultGUIProfiles[0])._sProfileUniqueName = nmMUISupport.nmResultCtlDefProfil;// "Default";
            for (int i = 0; i < nmti._arrResultGUIProfiles.Count; i++)
            {
                cbProfilies.Items.Add(nmti._arrResultGUIProfiles[i]);
            }
            cbProfilies.SelectedIndex = nmti._iCurResultGUIProfile;

            tsbTopDeleteCurrent.Enabled = cbProfilies.Items.Count > 1;
        }
    }
}
