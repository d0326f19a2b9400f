/*
 * Switches the result view between table only, table plus graph and graph only, shows or hides the
 * per-goal tracks, and keeps the grids, the graph union and the selected task's stored settings in
 * step. The toolbar buttons set ViewType or IsTracksVisible. UpdateViewType stores the new mode on
 * the selected task, syncs the buttons and splitters through UpdateViewTypeControls, and redraws
 * the graph union when graphs first appear. The iteration NumericUpDown and the trackbar mirror
 * each other under _ignoreChangeIterIndex, and ChangeIterIndex then reloads all three grids. After
 * each paint, grid rows are recolored for best point, Pareto, abnormal and filter-excluded status.
 * Many handlers wrap their work in a GuiCalcProtocolLoad lock on m_ProjInfo.LockObject and
 * SetRedraw(false)/SetRedraw(true), released in finally blocks.
 */
using System;
using System.Windows.Forms;
using nmSharedConst;
using nmProjInfo;
using nmShared;
using nmGrid;
using nmGraphs;

using System.Collections.Generic;
using System.Drawing;


namespace nmResult
{
    public partial class nmResultCtl : UserControl, nmShared.IDetailControl, IiosoDataViewSupport
    {
        #region Update V.2.4.0
        /// <summary>
        /// Получить или установить параметр, определяющий режим отображения фильтрации точек
        /// (объекты, удовлетворяющие критериям для каждой цели, выделяются цветом)
        /// </summary>
        private bool IsTracksVisible
        {
            // The value is stored per task in CurrentTracksVisible, so selecting another task
            // changes what this returns; no copy is kept in the control.
            get
            {
                return m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible;
            }
            set
            {
                // ToolStripButton raises CheckedChanged only when Checked actually changes, so
                // assigning the value the button already has does nothing.
                tsbViewModeTracks.Checked = value;

                // Panel1 of the active tab's split container is the tracks area: value=false gives
                // Panel1Collapsed=true and hides it. Data set types not listed leave every
                // splitter unchanged.
                switch(SelectedDataSetType)
                {
                    case nmGraphDataSetType.ObjectiveImprovement:
                        splitContainerObjImpr.Panel1Collapsed = !value;
                        break;
                    case nmGraphDataSetType.ParetoSet:
                        splitContainerPareto.Panel1Collapsed = !value;
                        break;
                    case nmGraphDataSetType.History:
                        splitContainerHistory.Panel1Collapsed = !value;
                        break;
                }
                // The task is written after the controls are updated, and the change is then
                // announced through FireProjViewChanged.
                m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible = value;
                FireProjViewChanged();
            }
        }
        #endregion

        #region Режим отображения таблиц результатов
        /// <summary>
        /// Перенести значения свойств в органы управления,
        /// без обновления вида для текущего и активных графиков
        /// </summary>
        private void UpdateViewTypeControls()
        {
            // With no project or no selected task, the tracks flag falls back to false.
            UpdateViewTypeControls(_viewType, (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists) ? m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible : false);
        }

        /// <summary>
        /// Перенести значения свойств в органы управления,
        /// </summary>
        private void UpdateViewTypeControls(RestCurVisPresentation viewType, bool tracksVisible)
        {
            // Redraw is suspended before the try, and the finally turns it back on, so the early
            // returns below still leave the control drawing.
            SetRedraw(false);
            try
            {
                if (m_ProjInfo == null)
                    return;
                // Without a selected task nothing is synced. The return runs inside the try, so
                // SetRedraw(true) still happens.
                nmTaskInfo pFinTask = m_ProjInfo.Tasks.SelectedTask;
                if (pFinTask == null)
                    return;

                // Only the button that matches the mode is checked here. An unknown mode leaves
                // all three buttons as they were.
                switch (viewType)
                {
                    case RestCurVisPresentation.rcvpTable:
                        tsbViewModeGrid.Checked = true;
                        break;
                    case RestCurVisPresentation.rcvpTableGraph:
                        tsbViewModeGridGraph.Checked = true;
                        break;
                    case RestCurVisPresentation.rcvpGraph:
                        tsbViewModeGraph.Checked = true;
                        break;
                }

                // In graph-only mode the tracks button is disabled, and its checked state is not
                // touched here.
                tsbViewModeTracks.Enabled = (viewType != RestCurVisPresentation.rcvpGraph);
                if (tsbViewModeTracks.Enabled)
                    tsbViewModeTracks.Checked = tracksVisible;

                // At this point IsTracksVisible still reads the task's stored flag, not the
                // tracksVisible argument. The task is updated only at the IsTracksVisible
                // assignment below, so this visibility can reflect the previous state.
                chbxTrackWatch.Visible = ((tabMain.SelectedTab == tabObjImpr) || (tabMain.SelectedTab == tabHistory)) && IsTracksVisible;

                chbxShowLastPoint.Visible = tabMain.SelectedTab == tabHistory;

                // The grid of the active data set is passed to the grid-specific overload. Other
                // data set types skip that step.
                switch (SelectedDataSetType)
                {
                    case nmGraphDataSetType.ParetoSet:
                        UpdateViewTypeControls(viewType, grdPareto);
                        break;
                    case nmGraphDataSetType.ObjectiveImprovement:
                        UpdateViewTypeControls(viewType, grdObjImpr);
                        break;
                    case nmGraphDataSetType.History:
                        UpdateViewTypeControls(viewType, grdHistory);
                        break;
                }
                SetCurrentGridAndGraph(viewType);

                // This setter also collapses the matching splitter, writes CurrentTracksVisible
                // and fires FireProjViewChanged, so it comes after the grid and graph are set.
                IsTracksVisible = tracksVisible;
            }
            catch (System.Exception)
            {                
            }
            finally
            {
                // Any exception from the steps above is discarded by the empty catch, but redraw
                // is still turned back on.
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Переключить режим отображения таблиц результатов,
        /// обновляя соответст. вид для текущего и активных графиков
        /// </summary>
        private void UpdateViewType(RestCurVisPresentation viewType)
        {
            // Uses the selected task's stored tracks flag, or false when there is no project or no
            // selected task.
            UpdateViewType(viewType, (m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists) ? m_ProjInfo.Tasks.SelectedTask.CurrentTracksVisible : false);
        }

        /// <summary>
        /// Переключить режим отображения таблиц результатов,
        /// обновляя соответст. вид для текущего и активных графиков
        /// </summary>
        private void UpdateViewType(RestCurVisPresentation viewType, bool tracksVisible)
        {
            
            // The lock is taken before the try and released in the finally only if m_ProjInfo is
            // still non-null there.
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                SetRedraw(false);
                
                if (m_ProjInfo == null)
                    return;
                // The early returns still run the finally, which restores redraw and releases the
                // lock.
                nmTaskInfo pFinTask = m_ProjInfo.Tasks.SelectedTask;
                if (pFinTask == null)
                    return;
                
                // Holds the requested mode while the grid overload runs. _viewType keeps the
                // previous mode until after the chart loop below.
                _viewTypeNew = viewType;

                switch (SelectedDataSetType)
                {
                    case nmGraphDataSetType.ParetoSet:
                        UpdateViewType(viewType, grdPareto);
                        break;
                    case nmGraphDataSetType.ObjectiveImprovement:
                        UpdateViewType(viewType, grdObjImpr);
                        break;
                    case nmGraphDataSetType.History:
                        UpdateViewType(viewType, grdHistory);
                        break;
                }

                // Buttons, splitters and the current grid/graph are synced before the project
                // update, using the requested mode.
                UpdateViewTypeControls(viewType, tracksVisible);

                _freezeUpdate_GraphUnion = true; // Не надо форс-рисовать
                try
                {
                    // Exceptions from the project update are logged and not rethrown, so the chart
                    // loop and the saving of the mode still run.
                    ProjInfoUpdateSafe(m_ProjInfo, nmNvgState.GraphSettingsSet, false);
                }
                catch (System.Exception ex)
                {
                    SharedLog.AddToLog("nmResultCtl.UpdateViewType.ProjInfoUpdateSafe", ex, true);
                }
                finally
                {
                    // The flag is cleared in finally so that later graph union updates are not
                    // suppressed if ProjInfoUpdateSafe fails.
                    _freezeUpdate_GraphUnion = false;
                }

                //В первом режиме нужно обязательно сбросить отображение графиков, чтобы все
                //кнопки в графиках отображались корректно и не были наложены друг на друга
                //Во всех остальных режимах этого сброса не нужно, но нужно отображать первый 
                //график. Данное действие может производиться из другой процедуры - поэтому: 
                //если сама процедура _viewType в прошлый раз имела состояние
                //RestCurVisPresentation.rcvpTable, то запоминаются минимальные параметры
                //чтобы отобразить первый график дополнительно может не обновляться.
                bool IS_FirstGraphShow = false;
                // In table-only mode the chart loop is skipped, so IS_FirstGraphShow stays false
                // and only a previous table-only mode can force the redraw below.
                if (viewType != RestCurVisPresentation.rcvpTable)
                {
                    // A chart with no ProjInfo, or whose data set's first-show flag in
                    // GridSettings is set, forces a full redraw. The flag is read before
                    // ResetFirstGraphShow, which gets it by ref and may change it.
                    foreach (nmGraphCtl gr in graphUnion.ActiveCharts)
                    {
                        if (gr.ProjInfo == null)
                            IS_FirstGraphShow = true;
                        switch (gr.DataSetType)
                        {
                            case nmGraphDataSetType.ParetoSet:
                                if (pFinTask.GridSettings._IsFirstGraphParetoShow)
                                    IS_FirstGraphShow = true;
                                ResetFirstGraphShow(gr, viewType, ref pFinTask.GridSettings._IsFirstGraphParetoShow);
                                break;
                            case nmGraphDataSetType.ObjectiveImprovement:
                                if (pFinTask.GridSettings._IsFirstGraphObjImprShow)
                                    IS_FirstGraphShow = true;
                                ResetFirstGraphShow(gr, viewType, ref pFinTask.GridSettings._IsFirstGraphObjImprShow);
                                break;
                            case nmGraphDataSetType.History:
                                if (pFinTask.GridSettings._IsFirstGraphHistoryShow)
                                    IS_FirstGraphShow = true;
                                ResetFirstGraphShow(gr, viewType, ref pFinTask.GridSettings._IsFirstGraphHistoryShow);
                                break;
                        }
                    }
                }
                // The old mode is saved before being overwritten, because the redraw decision
                // below depends on it.
                RestCurVisPresentation viewTypeOld = _viewType;
                _viewType = viewType;
                // The mode and tracks flag are persisted on the task, so they can be restored for
                // that task later.
                pFinTask.CurrentPresentation = viewType;
                pFinTask.CurrentTracksVisible = tracksVisible;
                //Она автоматом запускается ОДИН РАЗ при переходе
                //на отображение графиков например: График - График+
                if (viewTypeOld == RestCurVisPresentation.rcvpTable | IS_FirstGraphShow)
                {
                    // Runs when leaving table-only mode or when a chart needs its first show. For
                    // example, rcvpTable to rcvpGraph redraws and resets zoom. rcvpGraph to
                    // rcvpTableGraph, with every chart bound and no first-show flags set, skips
                    // both. The single | evaluates both operands.
                    UpdateGraphUnion(true);
                    ZoomReset();
                }

                // Listeners are notified after the redraw decision, whichever branch ran.
                FireProjViewChanged();
            }
            finally
            {
                // Redraw is restored before the lock is released.
                SetRedraw(true);
                
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        /// <summary>
        /// Переключить режим на начальный
        /// </summary>
        private void InitViewType()
        {
            // только таблица, без графика
            ViewType = RestCurVisPresentation.rcvpTable;
        }
        #endregion

        #region Обработчики событий LocalDialog Graph General Subsystem

        #region Обработчики событий LocalDialog Graph General Subsystem - table
        #region Граф - Итерация
        /// <summary>
        /// Reloads the Pareto, objective-improvement and history grids for one iteration. It
        /// returns at once while the two controls are being mirrored (_ignoreChangeIterIndex),
        /// while it is already running (_changeIterIndex), or while the NumericUpDown is being
        /// updated elsewhere (_bIsUpdateNudIndex).
        /// </summary>
        private void ChangeIterIndex(int iterIndex)
        {
            if (_ignoreChangeIterIndex)
                return;

            if (_changeIterIndex || _bIsUpdateNudIndex)
                return;

            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            
            try
            {
                _changeIterIndex = true;
                SetRedraw(false);

                // _canUpdateTracks is cleared while the three grids reload and restored just
                // before CurrentTracksUpdate, which runs once after all grids are current.
                bool can_update_tracks = _canUpdateTracks;
                _canUpdateTracks = false;

                #region Lock
                // The grid reload runs under a monitor on this control, in addition to the project
                // lock taken above.
                lock (this)
                {
                    UpdateGridSettings();

                    // All three grids are reloaded whichever tab is selected, so switching tabs
                    // later shows the same iteration.
                    ParetoGridUpdate(iterIndex, true);
                    ObjImprGridUpdate(iterIndex, true);
                    HistoryGridUpdate(iterIndex, true);

                    _canUpdateTracks = can_update_tracks;
                    CurrentTracksUpdate();
                }
                #endregion
            }
            finally
            {
                SetRedraw(true);
                // _changeIterIndex is cleared in finally, so an exception during the reload does
                // not block later iteration changes.
                _changeIterIndex = false;
                
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        #region Итерация - текущее значение
        /// <summary>
        /// Значение NumericUpDown
        /// </summary>
        private int nudIterIndexValue
        {
            // NumericUpDown.Value is decimal and is truncated to int.
            get { return (int)nudIterIndex.Value; }
            set
            {
                // Without a selected task, neither the stored index nor the control is changed.
                if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
                    return;

                // The index is written to the task's GridSettings even when the control already
                // shows it.
                m_ProjInfo.Tasks.SelectedTask.GridSettings.CurrentIterIndex = value;

                // NumericUpDown throws ArgumentOutOfRangeException for values outside
                // Minimum..Maximum, so callers must pass an index in the control's range.
                if (nudIterIndex.Value == value)
                    return;
                nudIterIndex.Value = value;
            }
        }

        /// <summary>
        /// Значение скроллера
        /// </summary>
        private int tbarIterValue
        {
            get { return tbarIter.Value; }
            set
            {
                // TrackBar.Value also throws ArgumentOutOfRangeException outside Minimum..Maximum,
                // and the equality check avoids a needless assignment.
                if (tbarIter.Value == value)
                    return;
                tbarIter.Value = value;
            }
        }

        /// <summary>
        /// Mirrors the NumericUpDown into the trackbar with _ignoreChangeIterIndex set, so
        /// tbarIter_ValueChanged returns at once. Then the grids are reloaded once. For example,
        /// typing 5 moves the trackbar to 5 and reloads iteration 5.
        /// </summary>
        private void nudIterIndex_ValueChanged(object sender, System.EventArgs e)
        {
            if (_ignoreChangeIterIndex)
                return;

            _ignoreChangeIterIndex = true;
            tbarIterValue = nudIterIndexValue;
            _ignoreChangeIterIndex = false;

            ChangeIterIndex(nudIterIndexValue);
        }

        /// <summary>
        /// The mirror image of the NumericUpDown handler. Only this path goes through the
        /// nudIterIndexValue setter, which also writes GridSettings.CurrentIterIndex.
        /// </summary>
        private void tbarIter_ValueChanged(object sender, System.EventArgs e)
        {
            if (_ignoreChangeIterIndex)
                return;

            _ignoreChangeIterIndex = true;
            nudIterIndexValue = tbarIterValue;
            _ignoreChangeIterIndex = false;

            ChangeIterIndex(tbarIterValue);
        }
        #endregion

        #endregion Обработчики событий LocalDialog Graph General Subsystem - table
        #endregion

        #region ToolStrip

        #region tableInfo
        /// <summary>
        /// Forwards the point with this control as the sender. Nothing happens when no one has
        /// subscribed.
        /// </summary>
        private void tableInfo_DialogShowAbnormalPointInfo(object sender, nmProtocolPoint p)
        {
            if (DialogShowAbnormalPointInfo != null)
                DialogShowAbnormalPointInfo(this, p);
        }

        /// <summary>
        /// callIndex is one-based and the graph selection index is zero-based. Call 3 selects index
        /// 2 in the graph whose data set the selected chart shows.
        /// </summary>
        private void tableInfo_CurrentCallIndexChanged(object sender, int callIndex)
        {
            graphUnion_OnGraphXYSelPoint(null, callIndex - 1);
        }
        #endregion

        #region Выделение цветом в гидах
        /// <summary>
        /// Является ли заданная строка (grd.Value(iProtocolIndex, 0)) парето-оптимальной
        /// </summary>
        /// <param name="grd"></param>
        /// <param name="iProtocolIndex">Номер протокола,  Grd.Value(row, 0)</param>
        /// <param name="iterationIndex">Номер итерации!</param>
        /// <returns></returns>
        protected bool isParetoRowByProtocolIndex(nmGrid.nmGridCtl grd, int iProtocolIndex, int iterationIndex)
        {
            // Returns true only if the grid has more than one column, the protocol index is at
            // least 1, the task has at least two objectives, and the Pareto list contains the
            // iteration with that protocol index. Iterations are numbered from 1, so iteration 3
            // scans pareto[2].Data linearly.
            if (grd.ColCount <= 1)
                return false;

            if (iProtocolIndex < 1)
                return false;

            nmTaskInfo pFinTask = m_ProjInfo.Tasks.SelectedTask;
            if (nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, pFinTask) < 2)
                return false;

            iosoParetoList pareto = m_ProjInfo.Tasks.SelectedTask.ParetoDynamicList;
            if (pareto == null || pareto.Count == 0)
                return false;

            if (!pareto.IterationExists(iterationIndex))
                return false;

            // ParetoVariable - суть - протоколы
            foreach (int itemIndex in pareto[iterationIndex-1].Data)
                if (itemIndex == iProtocolIndex)
                    return true;

            return false;
        }

        /// <summary>
        /// Является ли заданная строка (grd.Value(iRowIndex, 0)) парето-оптимальной
        /// </summary>
        /// <param name="grd"></param>
        /// <param name="iRowIndex"></param>
        /// <param name="iterationIndex">номер итерации</param>
        /// <returns></returns>
        protected bool isParetoRow(nmGrid.nmGridCtl grd, int iRowIndex, int iterationIndex)
        {
            // Like isParetoRowByProtocolIndex, but it reads the protocol index from column 0 of
            // the given row and does not call IterationExists. Any exception is logged with the
            // row and iteration, and false is returned.
            try
            {
                if (grd.ColCount <= 1)
                    return false;

                // Row 0 and rows at or past RowCount are rejected.
                if (iRowIndex >= grd.RowCount || iRowIndex < 1)
                    return false;

                nmTaskInfo pFinTask = m_ProjInfo.Tasks.SelectedTask;
                if (nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, pFinTask) < 2)
                    return false;

                iosoParetoList pareto = m_ProjInfo.Tasks.SelectedTask.ParetoDynamicList;
                if (pareto == null || pareto.Count == 0)
                    return false;

                // ParetoVariable - суть - протоколы
                foreach (int itemIndex in pareto[iterationIndex - 1].Data)                
                    if (itemIndex == (int)((object[,])grd.ValueArr)[iRowIndex, 0])
                        return true;
            }
            catch (System.Exception ex)
            {
                SharedLog.AddToLog(String.Format("nmResultCtl.isParetoRow(iRowIndex={0}; iterationIndex={1})", iRowIndex, iterationIndex), ex, true);
            }
            return false;
        }

        /// <summary>
        /// The value -1 means there is no best point. Only single-objective tasks get one: the last
        /// row index from FillRowIndexLists_ObjImpr plus 1, so rows [0, 4, 9] give 10.
        /// GridRowsColorReset compares this with the history grid's column-0 protocol index.
        /// </summary>
        private void BestPointCallIndexRecalc(int iterationIndex)
        {
            _bestPointCallIndex = -1;
            nmCollection objectives = nmProjInfoCls.GetTaskObjectives(m_ProjInfo, m_ProjInfo.Tasks.SelectedTask);
            if (objectives.Count == 1)
            {
                List<int> rowList = new List<int>();
                m_ProjInfo.FillRowIndexLists_ObjImpr(objectives.Item(0), iterationIndex, rowList, null);
                if (rowList.Count > 0)
                    _bestPointCallIndex = rowList[rowList.Count - 1] + 1;
            }
        }

        /// <summary>
        /// Обновить конфигурацию фона в заданном диапазоне для заданного фактографического грида
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="iGridTop"></param>
        /// <param name="iGridLeft"></param>
        /// <param name="iGridBottom"></param>
        /// <param name="iGridRight"></param>
        /// <param name="iterationIndex">НОМЕР ИТЕРАЦИИ !!! ГРИД ДЛЯ ИТЕРАЦИЙ С 1</param>
        protected void GridRowsColorReset(nmGrid.nmGridCtl grid, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight, int iterationIndex)
        {
            // The whole loop sits inside the try, so one failing row ends the recoloring of the
            // remaining rows without any report.
            try
            {
                int rowCount, colCount;
                int rowIndex, colIndex;
                // Turns the painted grid range into array row/column coordinates. When that fails,
                // nothing is recolored.
                if (!nmGrid.nmGridCtl.GridToArrColorResetCoords(grid, iGridTop, iGridLeft, iGridBottom, iGridRight, out rowCount, out colCount, out rowIndex, out colIndex))
                    return;

                // Row 0 is never recolored. A range starting at 0 with 20 rows becomes rows 1 to
                // 19.
                if (rowIndex == 0)
                {
                    rowIndex = 1;
                    rowCount--;
                }

                for (int i_row = rowIndex; i_row < rowIndex + rowCount; i_row++)
                {
                    Color backColor = grid.GridBackColor;
                    Color foreColor = grid.GridForeColor;
                    // Column 0 holds the protocol index, which is used for the best point, Pareto
                    // and filter checks below.
                    int protocolIndex = (int)((grid.ValueFromCell(i_row, 0)));

                    // colored=true means the row is left as painted. The Pareto and
                    // objective-improvement grids start that way and skip the status checks, so
                    // only the filter test below can recolor them.
                    bool colored = (grid == grdPareto) || (grid == grdObjImpr);
                    bool isAbnormal = false;
                    if (!colored)
                    {
                        // For other grids the first match wins. The history row of the best call
                        // index gets the Pareto colors, then Pareto rows do, then abnormal rows
                        // get the abnormal colors. A row matching none is left alone.
                        if (grid == grdHistory && _bestPointCallIndex >= 0 && i_row > 0 && protocolIndex == _bestPointCallIndex)
                        {
                            backColor = nmSharedConst.nmGridConst.BackColorValuePareto;
                            foreColor = nmSharedConst.nmGridConst.ForeColorValuePareto;
                        }
                        else if (isParetoRow(grid, i_row, iterationIndex)) // !!!компоненты Pareto-set из некорректных результатов включаются в Pareto-set!!!
                        {
                            backColor = nmSharedConst.nmGridConst.BackColorValuePareto;
                            foreColor = nmSharedConst.nmGridConst.ForeColorValuePareto;
                        }
                        else if (grid.CheckRowValues(i_row) == nmRowCheckRetVal.Abnormal)
                        {
                            backColor = nmSharedConst.nmGridConst.BackColorValueAbnormal;
                            foreColor = nmSharedConst.nmGridConst.ForeColorValueAbnormal;
                            isAbnormal = true;
                        }
                        else
                            colored = true;
                    }
                    // Rows that are not abnormal are checked against the task's filter, so a
                    // filtered-out row loses its Pareto color. Abnormal rows keep the abnormal
                    // colors.
                    if (!isAbnormal)
                    {
                        nmTaskInfo pFinTask = m_ProjInfo.Tasks.SelectedTask;
                        // Protocol indices start at 1 and CalcProtocol starts at 0, so protocol 7
                        // is point 6. Out-of-range points skip the filter test.
                        int point_index = protocolIndex - 1;
                        if (pFinTask.CalcProtocol.CheckBounds(point_index, false))
                        {
                            nmCalcProtocolPoint p = pFinTask.CalcProtocol[point_index];
                            if (pFinTask.Filter != null)
                            {
                                if (!pFinTask.Filter.IsPntInFilterBound(p.Protocol, pFinTask.AccuracyOfConstraintsObjective))
                                {
                                    // Only the background changes. The foreground stays at the
                                    // grid default or the Pareto color chosen above, and
                                    // colored=false forces the repaint.
                                    backColor = nmSharedConst.nmGridConst.BackColorNotIncludedInFilter;
                                    colored = false;
                                }
                            }
                        }
                    }
                    if (colored)
                        continue;

                    // The colors cover the row from colIndex through colIndex + ColCount.
                    grid.Grid.ColorTo(i_row, i_row, colIndex, colIndex + grid.ColCount, backColor, foreColor);
                }
            }
            catch (System.Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Handles after-paint for all result grids. The iteration comes from the NumericUpDown,
        /// not from the grid.
        /// </summary>
        private void grds_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
        {
            nmGridCtl grd = (nmGridCtl)sender;
            int iterationIndex = nudIterIndexValue;
            GridRowsColorReset(grd, iTop, iLeft, iBottom, iRight, iterationIndex);
            // Repainting the history grid also refreshes tableInfo.
            if (grd == grdHistory)
                tableInfo.Refresh();
        }
        #endregion Выделение цветом в гидах

        #endregion /ToolStrip

        #region Обработчики переключения режимов

        /// <summary>
        /// All active charts are reset under one redraw suspension, so the layout changes only
        /// once.
        /// </summary>
        private void ZoomReset()
        {
            SetRedraw(false);
            try
            {                
                foreach (nmGraphCtl graph in graphUnion.ActiveCharts)
                    graph.ZoomReset();
            }
            finally
            {
                SetRedraw(true);
            }
        }

        #region Изменение размера
        /// <summary>
        /// Ресайз гидов и графиков
        /// </summary>
        private void nmResultCtl_SizeChanged(object sender, System.EventArgs e)
        {
            // Only graph-only mode resizes here. The graph union takes the parent's height minus
            // 80, so a 600 px parent gives 520.
            if (_viewType != RestCurVisPresentation.rcvpGraph)
                return;

            SetRedraw(false);
            try
            {
                graphUnion.Height = graphUnion.Parent.Height - 80;
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void grdHistory_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // изменение ширины не в результате ручного ресайза не инициируем
                if (nmGridHeaderOrientation.Vertical == grdHistory.HeaderOrientation && bMouseResize)
                    HistoryTracksUpdate(false); 
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void grdHistory_ColumnInfoChange(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // The grid view is refreshed before the tracks are recomputed, so the tracks
                // follow the new column layout.
                grdHistory.GridUpdateView();
                HistoryTracksUpdate(false);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void grdHistory_Scroll(object sender, ScrollEventArgs e)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // History tracks are recomputed on every scroll to stay aligned with the visible
                // rows.
                HistoryTracksUpdate(false);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        #endregion

        #region Обработчики событий объединенного компонента графической информации iosoGraphUnionCtl

        private void graphUnion_OnGraphPropChanged(object sender, bool applyToAll)
        {
            // Ignored while the UI is loading, while graph settings are being saved, and while
            // this handler is already running. The last flag is cleared in finally.
            if (_bLoadUI)
                return;
            if (_SaveGraphSettings)
                return;
            if (_graphUnion_OnGraphPropChanged)
                return;
            _graphUnion_OnGraphPropChanged = true;

            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // With applyToAll, the selected task's graph settings are pushed to the graph
                // union starting at index 0.
                if (applyToAll)
                    graphUnion.SetGraphSettings(m_ProjInfo.Tasks.SelectedTask.GraphSettings, 0);
                CurrentTracksUpdate();
                // Marks the project's GUI state dirty, so the graph change counts as unsaved.
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.GUI;
                FireProjViewChanged();
            }
            finally
            {
                _graphUnion_OnGraphPropChanged = false;
                
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void graphUnion_OnGraphXYSelPoint(object sender, int iSelIndex)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // Selects the point in the grid of the selected chart's data set and then
                // refreshes that kind of tracks. Other data set types do nothing.
                switch (graphUnion.Selected.DataSetType)
                {
                    case nmGraphDataSetType.History:
                        SelPnt(grdHistory, iSelIndex);
                        HistoryTracksUpdate(false);
                        break;
                    case nmGraphDataSetType.ObjectiveImprovement:
                        SelPnt(grdObjImpr, iSelIndex);
                        ObjImprTracksUpdate();
                        break;
                    case nmGraphDataSetType.ParetoSet:
                        SelPnt(grdPareto, iSelIndex);
                        ParetoTracksUpdate();
                        break;
                }
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private bool graphUnion_OnNextPress()
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            
            try
            {
                // The result is returned from inside the try, and the finally still releases the
                // lock.
                return OnNextPress();
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private bool graphUnion_OnPrevPress()
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                return OnPrevPress();
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private nmGridCtl graphUnion_OnRequestFilterGrid(object sender)
        {
            // No project lock is taken here, unlike the neighbouring handlers.
            return grds_QueryFilterGrid(sender);
        }

        private string graphUnion_OnRequestGraphString(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                switch (graphUnion.Selected.DataSetType)
                {
                    case nmGraphDataSetType.History:
                        return GetHistoryString();
                    case nmGraphDataSetType.ObjectiveImprovement:
                        return GetObjImprString();
                    case nmGraphDataSetType.ParetoSet:
                        return GetParetoString();
                }
                // Returned for any data set type other than the three handled above.
                return "ERROR";
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void graphUnion_OnShowFilter(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // Opens the filters for the current grid and then saves the graph settings, so the
                // filter state is kept.
                grds_OnShowFilters(SelectedGrid);
                SaveGraphSettings(false);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void graphUnion_OnChangeDataSetType(object sender, nmGraphDataSetType dataSetType)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // With no selected chart, this returns early and the finally still unlocks.
                if (graphUnion.Selected == null)
                    return;
                ChangeGraphDataSetType(graphUnion.Selected, dataSetType);
                SaveGraphSettings(false);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void graphUnion_SelectedChanged(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                nmGraphCtl graph = graphUnion.Selected;
                if (graph == null)
                    return;

                // The patched data set type is computed before settings are applied and reassigned
                // afterwards.
                nmGraphDataSetType graphDataSetType = GraphDataSetTypePatch(graph.DataSetType);

                if (graph.m_GraphSettings == null)
                {
                    // A chart with no settings gets them from the task's stored list, at the
                    // chart's position in the union.
                    int graphIndex = graphUnion[graph];
                    // Настройки для него есть
                    nmGraphSettings gSettings = m_ProjInfo.Tasks.SelectedTask.GraphSettings.Graps[graphIndex];
                    graphUnion.Selected.SetGraphSettings(gSettings);
                    graph.DataSetType = graphDataSetType;
                }

                // The tab follows the chart's data set type, so selecting a chart also brings its
                // grid forward.
                switch (graph.DataSetType)
                {
                    case nmGraphDataSetType.ParetoSet:
                        tabMain.SelectedTab = tabPareto;
                        break;
                    case nmGraphDataSetType.ObjectiveImprovement:
                        tabMain.SelectedTab = tabObjImpr;
                        break;
                    case nmGraphDataSetType.History:
                        tabMain.SelectedTab = tabHistory;
                        break;
                }
                SetCurrentGridAndGraph();
                SetSortStrings();
                // Re-sends the chart's current selection so the grid row and tracks match the
                // newly selected chart.
                graphUnion_OnGraphXYSelPoint(null, graphUnion.Selected.SelIndex);

                SaveGraphSettings(false);
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged and not rethrown, and the lock is still released.
                SharedLog.AddToLog("nmResultCtl.graphUnion_SelectedChanged", ex, true);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        
        private void graphUnion_SettingChanged(object sender, String name)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);
            
            try
            {
                if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
                    return;
                
                if (graphUnion.Selected == null)
                    return;
                // The setting name identifies the changed control. These three names end the
                // handler early.
                if (name == "pbMarkerValues_Click")
                    return;
                if (name == "chBoxDrawLabel_CheckedChanged")
                    return;
                if (name == "rbXYShowDiapazon_CheckedChanged")
                    return;
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void graphUnion_ViewModeChanged(object sender, iosoGraphUnionCtl.Mode oldViewMode, iosoGraphUnionCtl.Mode newViewMode)
        {
            // Any change of the union's view mode triggers a full redraw, and no project lock is
            // taken here.
            UpdateGraphUnion(true);
        }
        #endregion

        #region Обработчики событий объекта интерфейса views_splitter с графиком

        /// <summary>
        /// Вызывается при перемещении сплиттера во время ручного перемещения и по его завершении
        /// </summary>
        private void splitterViewMode_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The ratio is stored only in table-plus-graph mode. A graph of 450 in a 600 parent
            // gives 0.75, and any ratio above 1 is replaced by 0.9.
            if (_viewType != RestCurVisPresentation.rcvpTableGraph)
                return;
            
            _splitterViewModePositionPercentage = (double)graphUnion.Height / (double)graphUnion.Parent.Height;
            if (_splitterViewModePositionPercentage > 1)
                _splitterViewModePositionPercentage = 0.9;
        }
        #endregion

        #region Обработчики событий кнопок переключения вида

        private void tsbViewMode_CheckedChanged(object sender, EventArgs e)
        {
            // The reentry flag makes the CheckedChanged raised by the assignments below return at
            // once if they reach this handler. It is set before the lock and cleared in finally.
            if (_tsbViewMode_CheckedChanged_called)
                return;
            _tsbViewMode_CheckedChanged_called = true;

            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                ToolStripButton btn = (ToolStripButton)sender;
                // Disabled buttons are ignored.
                if (!btn.Enabled)
                    return;

                if (!btn.Checked)
                    if (btn == tsbViewModeGrid ||
                        btn == tsbViewModeGridGraph ||
                        btn == tsbViewModeGraph)
                    {
                        // Unchecking the only checked mode button checks it again and returns, so
                        // one of the three mode buttons always stays checked. Clicking an already
                        // checked Grid button therefore leaves it checked.
                        if (!tsbViewModeGrid.Checked &&
                            !tsbViewModeGridGraph.Checked &&
                            !tsbViewModeGraph.Checked)
                        {
                            btn.Checked = true;
                            return;
                        }
                    }            

                if (btn == tsbViewModeGrid)
                {
                    if (btn.Checked)
                    {
                        // The other two mode buttons are cleared before the new mode is assigned,
                        // so the buttons act as a radio group.
                        tsbViewModeGridGraph.Checked = tsbViewModeGraph.Checked = false;
                        ViewType = RestCurVisPresentation.rcvpTable;
                    }
                }
                else if (btn == tsbViewModeGridGraph)
                {
                    if (btn.Checked)
                    {
                        tsbViewModeGrid.Checked = tsbViewModeGraph.Checked = false;
                        ViewType = RestCurVisPresentation.rcvpTableGraph;
                    }
                }
                else if (btn == tsbViewModeGraph)
                {
                    if (btn.Checked)
                    {
                        tsbViewModeGrid.Checked = tsbViewModeGridGraph.Checked = false;
                        ViewType = RestCurVisPresentation.rcvpGraph;
                    }
                }
                else if (btn == tsbViewModeTracks)
                {
                    // The tracks button does not change the mode. It only shows or hides the
                    // tracks through IsTracksVisible.
                    IsTracksVisible = btn.Checked;
                }

                // The track-watch checkbox is shown only on the objective-improvement and history
                // tabs, and only while tracks are visible.
                chbxTrackWatch.Visible = ((tabMain.SelectedTab == tabObjImpr) || (tabMain.SelectedTab == tabHistory)) && IsTracksVisible;

            }
            finally
            {
                _tsbViewMode_CheckedChanged_called = false;
                
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        private void tsbViewMode_EnabledChanged(object sender, EventArgs e)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                ToolStripButton btn = (ToolStripButton)sender;
                // Any change of Enabled, in either direction, unchecks a checked button and
                // notifies listeners.
                if (btn.Checked)
                    btn.Checked = false;
                FireProjViewChanged();
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        #endregion

        #region Обработчики нажатия кнопки "треки"

        private void chbxTrackWatch_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // Unchecking track watch clears the visible-track indexes of both the
                // objective-improvement and history tracks on the selected task.
                if (!chbxTrackWatch.Checked && m_ProjInfo != null)
                {
                    nmTaskInfo pt;
                    if ((pt = m_ProjInfo.Tasks.SelectedTask) != null)
                    {
                        pt.ObjImprTrackVisibleIndexes.Clear();
                        pt.HistoryTrackVisibleIndexes.Clear();
                    }
                }

                // Both track views are redrawn whether the box was checked or unchecked.
                ObjImprTracksUpdate(false);
                HistoryTracksUpdate(false);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }

        #endregion

        #region Обработчики событий компонента грида фильтров

        private void graphTracks_FilterChanged(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // The filter change is passed to OnFiltersChanged under the project lock.
                OnFiltersChanged();
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        #endregion

        #region Обработчики событий гридов

        private void grdPareto_GridUpdateViewFinished(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // Pareto tracks are refreshed after every grid view update.
                ParetoTracksUpdate();
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        private void grdHistory_GridUpdateViewFinished(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                // History and objective-improvement tracks are refreshed only when the grid header
                // is vertical.
                if (nmGridHeaderOrientation.Vertical == grdHistory.HeaderOrientation)
                    HistoryTracksUpdate(false);
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        private void grdObjImpr_GridUpdateViewFinished(object sender)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GuiCalcProtocolLoad);

            try
            {
                if (nmGridHeaderOrientation.Vertical == grdObjImpr.HeaderOrientation)
                    ObjImprTracksUpdate();
            }
            finally
            {
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GuiCalcProtocolLoad);
            }
        }
        #endregion
        #endregion Обработчики переключения режимов

        #region Работа с двигателем пошагового результатного вывода

        /// <summary>
        /// Адаптер для использования метода котроллом
        /// </summary>
        private bool timerMovieEnabled
        {
            // The playback state is the timer's state, read directly from timerMovie.
            get
            {
                return timerMovie.Enabled;
            }
            set
            {
                timerMovie.Enabled = value;
                // The image is chosen from the timer after the assignment: pause while it runs,
                // play while it is stopped.
                pbPlayMove.Image = (timerMovie.Enabled) ?
                    global::nmResult.Properties.Resources.animation_pause :
                    global::nmResult.Properties.Resources.animation_play;
            }
        }
        #endregion
    }
}
