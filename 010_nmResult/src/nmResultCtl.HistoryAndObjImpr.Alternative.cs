/*
 * Refreshes the History and ObjImpr result grids of the selected task from its calculation
 * protocol, then redraws the graphs and the track overlays that show the same data. A grid update
 * builds the column headers (a call-number column, then input, output and synthetic parameters)
 * and either rebuilds the grid or appends only the rows it does not have yet, chosen through
 * GetGridUpdateIndexes. It then calls the matching graph update, which runs GraphUpdate for every
 * active chart of that data set type. The tracks updates read column ranges under
 * _lockObject_MinMaxSet, build a row-by-column value matrix and pass it to the graph track
 * updaters. Incremental refreshes are skipped when the tab is not shown, auto-refresh is off or
 * the grid's scroll flag is set; m_iObjImprGridUpdateThreadId keeps the ObjImpr tracks from
 * reading the grid while it is being filled.
 */
using System;
using System.Collections.Generic;
using nmShared;
using nmProjInfo;
using nmGrid;
using MSFlexGridLib;
using System.Windows.Forms;
using nmSharedConst;
using System.Drawing;
using nmGraphs;
namespace nmResult
{
    public partial class nmResultCtl : UserControl, IDetailControl, IiosoDataViewSupport
    {
        /// <summary>
        /// Passes the Pareto grid's current layout and values to nmParetoGraphTracks, colored with
        /// the selected graph's Pareto marker color. Nothing happens when no graph or graph
        /// settings are selected, or while _canUpdateTracks is false.
        /// </summary>
        void ParetoGraphTracksUpdate(int[] iArrColIndex, int[] iArrLefts, int[] iArrWidths, double[] dArrMin, double[] dArrMax, double[] dArrMin2, double[] dArrMax2, double[,] dValueArr, int iRowCur, uint[] iArrFilterID, int[] notFilteredParetoPoints, int[] filteredParetoPoints)
        {
            if (graphUnion.Selected == null || graphUnion.Selected.m_GraphSettings == null)
                return;
            
            if (!_canUpdateTracks)
                return;

            System.Drawing.Color mainColor = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerPareto.Color;
            var grid = this.grdPareto;
            // The sort column is converted to a visible-column index only when it exists and is
            // visible; otherwise the tracks get 0. For example, a SortColumnIndex of -1 gives 0.
            int sortColIndex = grid.SortColumnIndex >= 0 && grid.ColumnArr[grid.SortColumnIndex].Visible 
                ? grid.GridToVisibleColIndex(grid.ColumnArr[grid.SortColumnIndex].GridIndex) : 0;
            
            // Track settings follow the current, possibly user-moved, column order so that they
            // line up with iArrColIndex.
            string[] trackSettings = SortInMovedParamsOrder(grid, iArrColIndex, grid.FormatsArr);
            nmParetoGraphTracks.UpdateTracks(m_ProjInfo.Tasks.SelectedTask, iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax,
                dArrMin2, dArrMax2, dValueArr, iRowCur, mainColor, iArrFilterID, notFilteredParetoPoints, filteredParetoPoints, 
                graphUnion.Selected.m_GraphSettings.Graph1, sortColIndex, trackSettings, -1, -1, true, null);
        }

        /// <summary>
        /// Full rebuild of the History grid at the iteration taken from UpdateAndGetNudIndex.
        /// </summary>
        protected void HistoryGridUpdate()
        {
            // A false result can come from a return inside the worker's try block, which skips its
            // own Redraw = true. This is why redraw is re-enabled here, along with dropping the
            // History graph data that no longer matches the grid.
            if (!HistoryGridUpdate(UpdateAndGetNudIndex(true), true))
            {
                graphUnion.ClearDrawData(nmGraphDataSetType.History);
                grdHistory.Redraw = true;
            }
        }

        /// <summary>
        /// Updates every active chart whose DataSetType matches dataSetType. It raises the
        /// project-view-changed notification once at the end rather than once per chart.
        /// </summary>
        void GraphUpdate(int iIterationIndex, bool bFullUpdate, GraphParam[] paramCaptions, 
            nmGraphDataSetType dataSetType, List<int> alRowsIndexesNotFiltered, ref bool bIsGraphSettingsLoaded, 
            ref int iLastGraphTaskIndex, bool forceUpdateInvisibleGraph)
        {
            bool ignore_FireProjViewChangedLast = _ignore_FireProjViewChanged;
            // Suppresses FireProjViewChanged while the charts are updated. The previous value is
            // restored in finally, so nested calls keep the outer caller's setting.
            _ignore_FireProjViewChanged = true;
            try
            {
                foreach (nmGraphCtl currentGraph in graphUnion.ActiveCharts)
                {
                    if (dataSetType == currentGraph.DataSetType)
                    {
                        GraphUpdate(iIterationIndex, bFullUpdate, paramCaptions, currentGraph, dataSetType, alRowsIndexesNotFiltered, ref bIsGraphSettingsLoaded, ref iLastGraphTaskIndex, forceUpdateInvisibleGraph);
                    }
                }
            }
            catch (Exception ex)
            {
                // A chart failure is logged and stops the loop. The remaining charts of this data
                // set are not updated, but the notification below still fires.
                SharedLog.AddToLog("nmResultCtl.GraphUpdate", ex, true);
            }
            finally
            {
                _ignore_FireProjViewChanged = ignore_FireProjViewChangedLast;
                try
                {
                    // Runs after the flag is restored, so it takes effect unless an outer caller
                    // had already suppressed it. Its own failure is logged separately so it cannot
                    // escape finally.
                    FireProjViewChanged();
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmResultCtl.GraphUpdate=>FireProjViewChanged", ex, true);
                }
            }
        }

        /// <summary>
        /// Convenience overload that uses the chart's own m_GraphSettings.
        /// </summary>
        void GraphUpdate(int iIterationIndex, bool bFullUpdate, 
            GraphParam[] paramCaptions, nmGraphCtl graph, nmGraphDataSetType dataSetType, 
            List<int> alRowsIndexesNotFiltered, ref bool bIsGraphSettingsLoaded, ref int iLastGraphTaskIndex, bool forceUpdateInvisibleGraph)
        {
            GraphUpdate(iIterationIndex, bFullUpdate, paramCaptions, graph, dataSetType, graph.m_GraphSettings, alRowsIndexesNotFiltered, ref bIsGraphSettingsLoaded, ref iLastGraphTaskIndex, forceUpdateInvisibleGraph);
        }

        /// <summary>
        /// Loads data into one chart and replots it. bIsGraphSettingsLoaded and iLastGraphTaskIndex
        /// belong to the caller (a per-task flag and a per-kind field), so they persist between
        /// calls.
        /// </summary>
        void GraphUpdate(int iIterationIndex, bool bFullUpdate, GraphParam[] paramCaptions, nmGraphCtl graph, nmGraphDataSetType dataSetType, 
            nmGraphSettings graphSettings, List<int> alRowsIndexesNotFiltered, ref bool bIsGraphSettingsLoaded, ref int iLastGraphTaskIndex, bool forceUpdateInvisibleGraph)
        {
            if (m_ProjInfo == null) return;
            if (!m_ProjInfo.Tasks.SelectedExists) return;
            // Unless forced, nothing is drawn while the result view has no presentation selected.
            if (!forceUpdateInvisibleGraph && _viewTypeNew == RestCurVisPresentation.rcvpNone) return;

            string[] formats = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
            if (null == formats) return;
            // Column 0 carries the call number, so it gets the general "G" format instead of the
            // parameter format.
            if (formats != null && formats.Length > 0)
                formats[0] = "G";
            graph.FormatsArr = formats;
            
            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            int taskIndex = m_ProjInfo.Tasks.IndexOf(task);

            // A full update is downgraded to a data-only refresh once settings are loaded for the
            // same task. For example, with loaded = true, taskIndex 2 and iLastGraphTaskIndex 2,
            // only SetDrawData and a replot run; switching to task 3 reapplies settings.
            bFullUpdate = bFullUpdate && (!bIsGraphSettingsLoaded || taskIndex != iLastGraphTaskIndex);
            if (bFullUpdate)
            {
                graph.SetPrjInfo(m_ProjInfo, paramCaptions);

                graphSettings.DataSetType = dataSetType;
                // SelIndex is cleared while settings and data are replaced and restored
                // afterwards. SetNotUpdatePlot(true) batches these changes into the single replot
                // below.
                int lastSelIndex = graph.SelIndex;
                graph.SelIndex = -1;
                graph.SetNotUpdatePlot(true);
                try
                {
                    graph.SetGraphSettings(graphSettings);
                    // For an inactive, unforced chart this returns after applying settings only.
                    // The loaded flag and iLastGraphTaskIndex stay unchanged, so the next call
                    // does a full update again. SetNotUpdatePlot is still reset by finally.
                    if (!graphUnion.IsActiveChart(graph) && !forceUpdateInvisibleGraph)
                        return;
                    graph.SetDrawData(task, alRowsIndexesNotFiltered.ToArray(), iIterationIndex);
                    graph.SelIndex = lastSelIndex;
                }
                finally
                {
                    graph.SetNotUpdatePlot(false);
                }
                
                // Matrix charts recompute their matrix parameters; every other draw type replots.
                if (graph.CurDrawType == GraphType.gtMatrix)
                    graph.UpdateMatrixParams();
                else
                    graph.UpdatePlot();

                // Set only after a full load that reached this point.
                bIsGraphSettingsLoaded = true;
            }
            else
            {
                graph.SetDrawData(task, alRowsIndexesNotFiltered.ToArray(), iIterationIndex);
                if (graph.CurDrawType == GraphType.gtMatrix)
                    graph.UpdateMatrixParams();
                else
                    graph.UpdatePlot();
            }
            // Recorded on both paths, so the next call compares against the task just drawn.
            iLastGraphTaskIndex = taskIndex;
        }
        
        /// <summary>
        /// Feeds the History charts with the History grid's visible parameters and the task's
        /// History settings flag.
        /// </summary>
        void HistoryGraphUpdate(int iIterationIndex, bool bFullUpdate, List<int> alRowsIndexesNotFiltered, bool invisibleForceUpdate)
        {
            if (ViewType == RestCurVisPresentation.rcvpNone) return;
            GraphUpdate(iIterationIndex, bFullUpdate, grdHistory.GridSettings().GetVisibleParams().ToArray(), nmGraphDataSetType.History,
                alRowsIndexesNotFiltered, ref m_ProjInfo.Tasks.SelectedTask.bIsHistoryGraphSettingsLoaded, ref m_iLastHistTaskIndex, invisibleForceUpdate);
        }

        /// <summary>
        /// Feeds the Pareto charts (TheePoints data set) with the Pareto grid's visible parameters.
        /// </summary>
        void ParetoGraphUpdate(int iIterationIndex, bool bFullUpdate, List<int> alRowsIndexesNotFiltered, bool invisibleForceUpdate)
        {
            if (ViewType == RestCurVisPresentation.rcvpNone) return;
            // While the task runs, the iteration is clamped to the last ended one. For example, 12
            // with iEndedIter 10 becomes 10.
            if (_bIsTaskRun && iIterationIndex > m_ProjInfo.Tasks.SelectedTask.iEndedIter)
                iIterationIndex = m_ProjInfo.Tasks.SelectedTask.iEndedIter;
            GraphUpdate(iIterationIndex, bFullUpdate, grdPareto.GridSettings().GetVisibleParams().ToArray(), nmGraphDataSetType.TheePoints,
                alRowsIndexesNotFiltered, ref m_ProjInfo.Tasks.SelectedTask.bIsParetoSetGraphSettingsLoaded, ref m_iLastParetoTaskIndex, invisibleForceUpdate);
        }

        /// <summary>
        /// Feeds the ObjImpr charts (ProcessIter data set) with the ObjImpr grid's visible
        /// parameters.
        /// </summary>
        protected void ObjImprGraphUpdate(int iIterationIndex, bool bFullUpdate, List<int> alRowsIndexesNotFiltered, bool invisibleForceUpdate)
        {
            if (ViewType == RestCurVisPresentation.rcvpNone) return;
            GraphUpdate(iIterationIndex, bFullUpdate, grdObjImpr.GridSettings().GetVisibleParams().ToArray(), nmGraphDataSetType.ProcessIter, alRowsIndexesNotFiltered, ref m_ProjInfo.Tasks.SelectedTask.bIsObjImprGraphSettingsLoaded, ref m_iLastObjImprTaskIndex, invisibleForceUpdate);
        }

        /// <summary>
        /// Returns the protocol indexes of rows still to be added to a grid. The list is the
        /// filtered one when the task filter shows filtered points only, otherwise the unfiltered
        /// one.
        /// </summary>
        List<int> GetGridUpdateIndexes(List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, bool bFullUpdate, int lastArrIndex)
        {
            List<int> alRowsIndexes = m_ProjInfo.Tasks.SelectedTask.Filter.m_FilterSettings.ShowFilteredOnly ?
                alRowsIndexesFiltered : alRowsIndexesNotFiltered;
            // lastArrIndex is the number of data rows already in the grid (callers pass Rows - 1
            // to exclude the header). For example, 10 indexes with 7 rows present give GetRange(7,
            // 3). With 10 or more rows present the result is an empty list.
            int firstArrIndex = bFullUpdate ? 0 : lastArrIndex;
            int count = alRowsIndexes.Count - firstArrIndex;
            // A full update, or an incremental one with no rows yet, returns the source list
            // itself rather than a copy.
            return (firstArrIndex != 0) ?
                   ((count <= 0) ? new List<int>() : alRowsIndexes.GetRange(firstArrIndex, count)) :
                   alRowsIndexes;
        }
        
        /// <summary>
        /// Fills the History grid and then its graphs. Returns true on success or when an
        /// incremental refresh is skipped, and false when there is nothing to show or a step fails.
        /// </summary>
        protected bool HistoryGridUpdate(int iIterationIndex, bool bFullUpdate)
        {
            // Incremental refreshes are ignored while the History tab is hidden, auto-refresh is
            // off for the task, or the grid's scroll flag is set. Each of these counts as success.
            if (!bFullUpdate && (tabHistory != tabMain.SelectedTab))
                return true;

            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                return true;

            if (!bFullUpdate && m_bHistrGridScroll)
                return true;

            grdHistory.Redraw = false;
            bool b = false;
            nmGridCtl gridHistory = grdHistory;
            // Cursor, selection and scroll positions are saved before the grid is changed and
            // restored after the catch block.
            Point curPos = gridHistory.GridCurPosGet();
            Point curSelPos = gridHistory.GridCurSelPosGet();
            Point curScrollPos = gridHistory.GridCurScrollPosGet();
            nmTaskInfo task = m_ProjInfo == null ? null : m_ProjInfo.Tasks.SelectedTask;
            
            try
            {
                BestPointCallIndexRecalc(iIterationIndex);
                object[,] gridColumn = null;
                string[] arrFormatColumns = null;
                if (null != task)
                {
                    gridColumn = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, true, 1, false);
                    arrFormatColumns = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
                    if (arrFormatColumns != null && arrFormatColumns.Length > 0)
                        arrFormatColumns[0] = "F0";
                    if (null != gridColumn)
                    {
                        // Synthetic parameter names are appended after the helper's columns. For
                        // example, 5 columns plus 2 synthetic parameters are redimensioned to 7,
                        // with names in slots 5 and 6.
                        int iCountCols = nmArrayHelper.Count(gridColumn, nmGridConst.ciArrDimCol);
                        if (task.SyntheticParams.Count > 0)
                        {
                            int iCountCols2 = iCountCols + task.SyntheticParams.Count;
                            nmArrayHelper.Redim(ref gridColumn, 1, iCountCols2, true);
                            for (int i = iCountCols; i < iCountCols2; i++)
                            {
                                gridColumn[0, i] = task.SyntheticParams[i - iCountCols].Name;
                            }
                        }
                    }
                    int taskIndex = m_ProjInfo.Tasks.IndexOf(task);
                }
                // Without column data an incremental update is impossible, so it is treated as a
                // full one; the full branch then returns false.
                if (!bFullUpdate)
                    bFullUpdate = null == gridColumn;

                if (!bFullUpdate)
                {
                    // The task's current GUI profile, or null when the index is negative or
                    // outside the profile list.
                    ResultGUIProfile settings = (task._iCurResultGUIProfile >= 0 && task._arrResultGUIProfiles != null &&
                        task._arrResultGUIProfiles.Count > task._iCurResultGUIProfile)
                        ? (ResultGUIProfile)task._arrResultGUIProfiles[task._iCurResultGUIProfile]
                        : null;

                    // gridColumn has one header row, so its Length equals its column count. The
                    // stored column layout is reused only when it has the same number of columns
                    // and the profile reports the History grid as initialised.
                    if (task != null && task.GridSettings.History != null && task.GridSettings.History.ColumnArr != null && gridColumn.Length == task.GridSettings.History.ColumnArr.Length
                        && settings != null && settings.HistoryGridInited)
                    {
                        // Stored column infos are copied and each copy takes the live grid's
                        // WorkFormat. This keeps the stored settings unchanged while preserving
                        // formats already in use.
                        nmGridColumnInfo[] tempHistoryArr = new nmGridColumnInfo[task.GridSettings.History.ColumnArr.Length];
                        for (int i = 0; i < tempHistoryArr.Length; i++)
                        {
                            tempHistoryArr[i] = task.GridSettings.History.ColumnArr[i].CreateCopy();
                        }
                        for (int i = 0; i < tempHistoryArr.Length; i++)
                        {
                            tempHistoryArr[i].WorkFormat = gridHistory.ColumnArr[i].WorkFormat;
                        }
                        gridHistory.ColumnArr = tempHistoryArr;
                    }
                }
                if (bFullUpdate)
                {
                    gridHistory.Clear();

                    if (null == gridColumn)
                        return false;

                    // Column 0's header is replaced by the localized call-number caption.
                    gridColumn[0, 0] = nmMUI.nmMUISupport.nmResultCtlHistoryGridUpdateNcall;
                    gridHistory.FormatsArr = arrFormatColumns;
                    gridHistory.ValueArr = gridColumn;
                    gridHistory.ColInfoArrayUpdate();
                    SetGridColImagesAndTags(task, gridHistory);
                    gridHistory.InitGrid();
                    gridHistory.GridSetColWidth(0, ciGridColWidth_0);
                    // Visible columns are applied before the stored ColumnArr and ResetColNames,
                    // matching the order required in ObjImprGridUpdate.
                    this.SetVisibleColumnsFromTask(gridHistory, false);
                    if (task.GridSettings == null)
                    {
                        task.GridSettings = new nmTaskInfoGridStoredSettings();
                    }
                    SetPredefinedColInfo(gridHistory);
                    // The grid now uses the task's stored History column array, so later column
                    // changes are written to the task settings.
                    gridHistory.ColumnArr = task.GridSettings.History.ColumnArr;
                    gridHistory.ResetColNames(gridColumn);
                    // Column 0 is taken out of the default set and shown as a whole number.
                    gridHistory.ColumnArr[0].Default = false;
                    gridHistory.ColumnArr[0].Format = "F0";
                }
                SetGridColImagesAndTags(task, gridHistory);
                int iCountParams = nmArrayHelper.Count(gridColumn, nmGridConst.ciArrDimCol);
                if (0 >= iCountParams)
                    return false;

                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();
                // Collects the protocol indexes visible under the filter and in total for this
                // iteration, from the first row on a full update.
                bool bRowsFilled = FillRowIndexLists_History(iIterationIndex, alRowsIndexesFiltered, alRowsIndexesNotFiltered, bFullUpdate);

                // Min/max and filter ids are recalculated before the bRowsFilled check, so the
                // track ranges are refreshed even when no rows are added.
                task.CalcMinMaxSet(iCountParams, alRowsIndexesFiltered, ref _dArrHistoryMin, ref _dArrHistoryMax, ref _iArrFilterID);

                if (!bRowsFilled)
                    return false;


                if (task.CalcProtocol.Count <= 0)
                    return false;

                // Only rows beyond the ones the grid already holds are fetched on an incremental
                // update.
                List<int> alRowsIndexes = GetGridUpdateIndexes(alRowsIndexesFiltered, alRowsIndexesNotFiltered,
                                                               bFullUpdate, grdHistory.Grid.Rows - 1);

                // One row per new point. Column 0 gets the 1-based point number and the rest get
                // the parameter values.
                object[,] arrAdd = new object[alRowsIndexes.Count, iCountParams];
                for (int i = 0; i < alRowsIndexes.Count; i++)
                {
                    int iPntIndex = alRowsIndexes[i];
                    nmCalcProtocolPoint p = task.CalcProtocol.GetItem(iPntIndex);
                    // A missing point aborts with false before the grid or graphs change; the
                    // caller then re-enables redraw.
                    if (p == null)
                        return false;
                    arrAdd[i, 0] = iPntIndex + 1;
                    
                    int iCntLen = null == p.Protocol.InParams ? 0 : p.Protocol.InParams.Length;
                    int iCntLen2 = null == p.Protocol.OutParams ? 0 : p.Protocol.OutParams.Length;
                    int iSyntParLength = null == p.Protocol.SyntheticParams ? 0 : p.Protocol.SyntheticParams.Length;

                    // Values are copied only when inputs, outputs and synthetics fill exactly the
                    // non-number columns. For example, with 3 in, 2 out and 1 synthetic against 7
                    // columns, they go to columns 1-3, 4-5 and 6. On a mismatch the row keeps only
                    // its number.
                    if (iCntLen + iCntLen2 + iSyntParLength == iCountParams - 1)
                    {
                        for (int j = 0; j < iCntLen; j++)
                        {
                            arrAdd[i, j + 1] = p.Protocol.InParams[j];
                        }
                        for (int j = 0; j < iCntLen2; j++)
                        {
                            arrAdd[i, j + iCntLen + 1] = p.Protocol.OutParams[j];
                        }
                        for (int j = 0; j < iSyntParLength; j++)
                        {
                            arrAdd[i, j + iCntLen + iCntLen2 + 1] = p.Protocol.SyntheticParams[j];
                        }
                    }
                }
                if (gridHistory == CurrentGrid)
                    UpdateTableInfo();
                // The flag is true only while rows are appended, so cell-enter handling can tell
                // these grid changes apart from user navigation.
                m_bHistoryGridBreakCellEnter = true;
                gridHistory.ValueArrAddRange(arrAdd);
                m_bHistoryGridBreakCellEnter = false;

                if (null != gridColumn)
                {
                    // The graphs get the same index list that was used for the min/max
                    // calculation.
                    HistoryGraphUpdate(iIterationIndex, bFullUpdate, alRowsIndexesFiltered, false);
                }
                b = true;
            }
            catch (Exception)
            {
            }
            gridHistory.Resort();
            gridHistory.GridCurPosSet(curPos);
            gridHistory.GridCurSelPosSet(curSelPos);
            gridHistory.GridCurScrollPosSet(curScrollPos);
            // With "show last point" enabled and checked, the cursor is moved to the newest
            // protocol point by its call index, replacing the restored position.
            if (chbxShowLastPoint.Enabled && chbxShowLastPoint.Checked && task != null && task.CalcProtocol.Count > 0)
            {
                m_bHistoryGridBreakCellEnter = true;
                SelPnt(gridHistory, task.CalcProtocol[task.CalcProtocol.Count - 1].CallIndex - 1);
                m_bHistoryGridBreakCellEnter = false;
            }
            gridHistory.Redraw = true;
            // Row 0 is the header. When a data row is current, the cell-enter handler is run by
            // hand because events were suppressed during the update.
            if (gridHistory.CurrentRowIndex > 0)
                grdHistory_CellEnter(gridHistory, gridHistory.CurrentRowIndex, gridHistory.CurrentColumnIndex, null);
            return b;
        }

        /// <summary>
        /// Refreshes the info panel for whichever grid is current.
        /// </summary>
        private void UpdateTableInfo()
        {
            tableInfo.UpdateData(m_ProjInfo, CurrentGrid, true);
        }

        /// <summary>
        /// Full rebuild of the ObjImpr grid at the iteration taken from UpdateAndGetNudIndex.
        /// </summary>
        void ObjImprGridUpdate()
        {
            ObjImprGridUpdate(UpdateAndGetNudIndex(true), true);
        }

        void ObjImprGridUpdate(int iIterationIndex, bool bFullUpdate)
        {
            // On failure the ObjImpr chart data is dropped and redraw is re-enabled.
            if (!ObjImprGridUpdate(iIterationIndex, bFullUpdate, false))
            {
                graphUnion.ClearDrawData(nmGraphDataSetType.ProcessIter);
                grdObjImpr.Redraw = true;
            }
        }
        /// <summary>
        /// Fills the ObjImpr grid and then its graphs. Unlike the History version, its finally
        /// block always restores positions and redraw, even on early returns.
        /// </summary>
        protected bool ObjImprGridUpdate(int iIterationIndex, bool bFullUpdate, bool bFake)
        {
            // While the ObjImpr combo is updating, an incremental refresh returns false, so the
            // two-argument overload clears the ProcessIter graph data.
            if (!bFullUpdate && m_bObjImprComboUpdate)
                return false;
            
            // Incremental refreshes are ignored, counting as success, while the ObjImpr tab is
            // hidden, auto-refresh is off or the grid's scroll flag is set.
            if (!bFullUpdate && (tabObjImpr != tabMain.SelectedTab))
                return true;


            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                return true;

            if (!bFullUpdate && bgrdObjImprScroll)
                return true;

            grdObjImpr.Redraw = false;
            Point curPos = grdObjImpr.GridCurPosGet();
            Point curScrollPos = grdObjImpr.GridCurScrollPosGet();
            Point curSelPos = grdObjImpr.GridCurSelPosGet();
            try
            {
                // Marks this thread as filling the grid. ObjImprTracksUpdate waits on this value,
                // and finally resets it to 0.
                m_iObjImprGridUpdateThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
               
                // A missing project also clears the grid, so stale rows are not kept.
                if (bFullUpdate || m_ProjInfo == null)
                    grdObjImpr.Clear();
                if (m_ProjInfo == null)
                    return false;
                if (!m_ProjInfo.Tasks.SelectedExists)
                    return false;

                nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

                // On a full update the grid starts from the task's stored column layout.
                if (bFullUpdate && task != null && task.GridSettings.ObjImpr != null && task.GridSettings.ObjImpr.ColumnArr != null)
                    grdObjImpr.ColumnArr = task.GridSettings.ObjImpr.ColumnArr;

                // Column 0 holds call numbers and is formatted as a whole number.
                string[] arrFormatColumns = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
                if (arrFormatColumns != null && arrFormatColumns.Length > 0)
                    arrFormatColumns[0] = "F0";

                object[,] gridColumn = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, true, 1, false);
                if (null == gridColumn)
                    return false;
                int iCountParams = nmArrayHelper.Count(gridColumn, nmGridConst.ciArrDimCol);
                // Synthetic parameter names are appended after the helper's columns, as in the
                // History grid.
                if (task.SyntheticParams.Count > 0)
                {
                    int iCountParams2 = iCountParams + task.SyntheticParams.Count;
                    nmArrayHelper.Redim(ref gridColumn, 1, iCountParams2, true);
                    for (int i = iCountParams; i < iCountParams2; i++)
                    {
                        gridColumn[0, i] = task.SyntheticParams[i - iCountParams].Name;
                    }
                }
                if (bFullUpdate)
                {
                    gridColumn[0, 0] = nmMUI.nmMUISupport.nmResultCtlObjImprGridUpdateNcall;
                    grdObjImpr.FormatsArr = arrFormatColumns;
                    grdObjImpr.ValueArr = gridColumn;
                    grdObjImpr.ColInfoArrayUpdate();
                    SetGridColImagesAndTags(task, grdObjImpr);
                    grdObjImpr.InitGrid();
                    grdObjImpr.GridSetColWidth(0, ciGridColWidth_0);
                    //it's necessary to call setvisiblecolumns before setting col names to avoid name position corrupt issue.
                    this.SetVisibleColumnsFromTask(grdObjImpr, false);
                    if (task.GridSettings == null)
                    {
                        task.GridSettings = new nmTaskInfoGridStoredSettings();
                    }
                    SetPredefinedColInfo(grdObjImpr);
                    grdObjImpr.ColumnArr = task.GridSettings.ObjImpr.ColumnArr;
                    grdObjImpr.ResetColNames(gridColumn);
                    grdObjImpr.ColumnArr[0].Default = false;
                    grdObjImpr.ColumnArr[0].Format = "F0";

                    SetGridColImagesAndTags(task, grdObjImpr);
                }
                
                // Recounted because the synthetic names may have widened gridColumn.
                iCountParams = nmArrayHelper.Count(gridColumn, nmGridConst.ciArrDimCol);
                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();
                // This fill takes the unfiltered list first and also needs the column count.
                if (!FillRowIndexLists_ObjImpr(iIterationIndex, alRowsIndexesNotFiltered, alRowsIndexesFiltered, iCountParams))
                    return false;

                if (task.CalcProtocol.Count <= 0)
                    return false;

                // Column offsets: 1 + inputs for outputs, then + outputs for synthetics. For
                // example, with 3 in and 2 out, OutParams[0] goes to column 4 and
                // SyntheticParams[0] to column 6. The loops rely on every protocol record having
                // at least these counts.
                int iOffset2 = task.InParams.Count;
                int iOffset3 = task.OutParams.Count;
                int iOffset4 = task.SyntheticParams.Count;
                List<int> alRowsIndexes = GetGridUpdateIndexes(alRowsIndexesNotFiltered, alRowsIndexesFiltered,
                                                               bFullUpdate, grdObjImpr.Grid.Rows - 1);
                object[,] arrAdd = null;
                nmArrayHelper.Redim(ref arrAdd, alRowsIndexes.Count, iCountParams, true);
                for (int iAddRow = 0; iAddRow < alRowsIndexes.Count; iAddRow++)
                {
                    nmCalcProtocolPoint p = task.CalcProtocol.GetItem(alRowsIndexes[iAddRow]);

                    for (int i = 0; i < iOffset2; i++)
                    {
                        arrAdd[iAddRow, i + 1] = p.Protocol.InParams[i];
                    }
                    for (int i = 0; i < iOffset3; i++)
                    {
                        arrAdd[iAddRow, i + iOffset2 + 1] = p.Protocol.OutParams[i];
                    }
                    for (int i = 0; i < iOffset4; i++)
                    {
                        arrAdd[iAddRow, i + iOffset2 + iOffset3 + 1] = p.Protocol.SyntheticParams[i];
                    }

                    // Unlike the History grid, column 0 shows the point's own CallIndex instead of
                    // its list position + 1.
                    arrAdd[iAddRow, 0] = p.CallIndex;
                }
                // On an incremental update, rows are appended only when there are new ones.
                if (bFullUpdate)
                    grdObjImpr.ValueArrAddRange(arrAdd);
                else if (arrAdd.Length > 0)
                        grdObjImpr.ValueArrAddRange(arrAdd);
                if (grdObjImpr == CurrentGrid)
                    UpdateTableInfo();
                if (null != gridColumn)
                {
                    // The graphs are drawn from the unfiltered index list.
                    ObjImprGraphUpdate(iIterationIndex, bFullUpdate, alRowsIndexesNotFiltered, false);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Always runs, also after early returns and exceptions: re-sorts, restores the
                // saved positions, re-enables redraw, releases the thread marker and replays
                // cell-enter for the current data row.
                grdObjImpr.Resort();
                grdObjImpr.GridCurPosSet(curPos);
                grdObjImpr.GridCurScrollPosSet(curScrollPos);
                grdObjImpr.GridCurSelPosSet(curSelPos);
                grdObjImpr.Redraw = true;
                m_iObjImprGridUpdateThreadId = 0;
                if (grdObjImpr.CurrentRowIndex > 0)
                    grdObjImpr_CellEnter(grdObjImpr, grdObjImpr.CurrentRowIndex, grdObjImpr.CurrentColumnIndex, null);
            }
        }
        /// <summary>
        /// Full-refresh form of the ObjImpr track update.
        /// </summary>
        void ObjImprTracksUpdate()
        {
            ObjImprTracksUpdate(true);
        }

        /// <summary>
        /// Rebuilds the ObjImpr track overlay from the grid's visible columns.
        /// </summary>
        void ObjImprTracksUpdate(bool bFullUpdate)
        {
            if (_blockTracksUpdate)
                return;

            // Tracks are drawn only when the header orientation is horizontal.
            if (nmGridHeaderOrientation.nmGridHeaderOrientationHorizontal != grdObjImpr.HeaderOrientation)
                return;
            
            if (!bFullUpdate &&
                (tabObjImpr != tabMain.SelectedTab))
                return;

            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                return;

            // While a grid fill is running on this same thread, waiting would never end, so the
            // update is skipped. On another thread it polls every 50 ms until the fill finishes.
            if (m_iObjImprGridUpdateThreadId != 0)
            {
                if (m_iObjImprGridUpdateThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    return;
                while (m_iObjImprGridUpdateThreadId != 0)
                    nmThreadHlpr.WaitMSec(50, true);
            }

            // Min/max arrays are shared with other track updates, so they are computed and read
            // under this lock.
            lock (_lockObject_MinMaxSet)
            {
                double[] dArrMin;
                double[] dArrMax;
                double[] dArrMin2;
                double[] dArrMax2;
                uint[] iArrFilterID;
                int iParagraphIndex;
                int[] iArrColIndex;
                int[] iArrLefts;
                int[] iArrWidths;
                int iColCount = CalcMinMaxFor(grdObjImpr, ref _dArrObjImpMin, ref _dArrObjImpMax, out dArrMin, out dArrMax,
                    out dArrMin2, out dArrMax2, out iArrFilterID, out iParagraphIndex,
                    out iArrColIndex, out iArrLefts, out iArrWidths);
                // A negative column count means the ranges could not be computed, so no tracks are
                // drawn.
                if (iColCount < 0)
                    return;
                double[,] dValueArr = null;
                // Row 0 of the grid is the header, so data row r goes to matrix row r - 1. With
                // only a header row the matrix stays null and the loop below does not run.
                if (grdObjImpr.RowCount > 1)
                    dValueArr = new Double[grdObjImpr.RowCount - 1, iColCount];

                for (int iCol = 0; iCol < iColCount; iCol++)
                {
                    // Maps each visible column to its index in ValueArr, so the matrix follows the
                    // on-screen column order.
                    int iColPos = grdObjImpr.ArrFromVisibleColIndex(iCol);
                    for (int iRow = 1; iRow < grdObjImpr.RowCount; iRow++)
                    {
                        dValueArr[iRow - 1, iCol] = Convert.ToDouble(((object[,])grdObjImpr.ValueArr)[iRow, iColPos]);
                    }
                }
                // iParagraphIndex is passed minus one as the current row.
                ObjImprGraphTracksUpdate(iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax,
                    dArrMin2, dArrMax2, dValueArr, iParagraphIndex - 1, iArrFilterID);
                
            }
        }

        /// <summary>
        /// Builds a row-by-column matrix of track values from a protocol collection, which can be
        /// nmCalcProtocolPointCln or nmProtocolPointCln. Returns null on null or empty inputs.
        /// </summary>
        static double[,] FillTrackDataArray(object protocol, int[] colIndexMap, List<int> alRowsIndexesNotFiltered)
        {
            if (null == protocol || null == colIndexMap || colIndexMap.Length == 0 || null == alRowsIndexesNotFiltered || alRowsIndexesNotFiltered.Count == 0)
                return null;
            nmCalcProtocolPointCln calcProtocol = protocol as nmCalcProtocolPointCln;
            nmProtocolPointCln protocolDb = protocol as nmProtocolPointCln;
            if (null != calcProtocol && 0 == calcProtocol.Count ||
                null != protocolDb && 0 == protocolDb.Count)
                return null;
            // The first record gives the input, output and synthetic counts that are used for
            // every row.
            nmCalcProtocolPoint calcRecord = null != calcProtocol ? calcProtocol[0] : null;
            nmProtocolPoint protocolRecord = null != calcRecord ? calcRecord.Protocol : protocolDb[0];
            int paramCountIn = protocolRecord.InParams.Length;
            int paramCountOut = null != protocolRecord.OutParams ? protocolRecord.OutParams.Length : 0;
            int paramCountSynth = null != protocolRecord.SyntheticParams ? protocolRecord.SyntheticParams.Length : 0;
            double[,] dValueArr = new double[alRowsIndexesNotFiltered.Count, colIndexMap.Length]; //dValueArr[row][col]
            for (int i = 0; i < colIndexMap.Length; i++)
            {
                // -1 selects the call-number column: the record's CallIndex for calc protocols,
                // otherwise the 1-based position in the row list.
                int paramIndex = colIndexMap[i];
                for (int j = 0; j < alRowsIndexesNotFiltered.Count; j++)
                {
                    calcRecord = null != calcProtocol ? calcProtocol[alRowsIndexesNotFiltered[j]] : null;
                    protocolRecord = null != calcRecord ? calcRecord.Protocol : protocolDb[alRowsIndexesNotFiltered[j]];
                    if (-1 == paramIndex)
                    {
                        dValueArr[j, i] = null != calcRecord ? calcRecord.CallIndex : j + 1;
                    }
                    else
                    {
                        // Flat parameter indexes run through inputs, then outputs, then
                        // synthetics. For example, with 3 in and 2 out, index 4 is OutParams[1]
                        // and index 6 is SyntheticParams[1].
                        object val = paramIndex < paramCountIn ? protocolRecord.InParams[paramIndex] :
                                   (paramIndex < paramCountIn + paramCountOut ? protocolRecord.OutParams[paramIndex - paramCountIn] :
                                       (null == protocolRecord.SyntheticParams ? null :
                                            protocolRecord.SyntheticParams[paramIndex - paramCountIn - paramCountOut]));
                        // Missing values become the helper's abnormal value instead of null, so
                        // every cell is a double.
                        if (null == val)
                            val = nmMathHelper.GenerateAbnormalValue();
                        dValueArr[j, i] = (double)val;
                    }
                }
            }
            return dValueArr;
        }

        /// <summary>
        /// Rebuilds the History track overlay. Values come from the protocol instead of the grid,
        /// using the current iteration and a full row scan.
        /// </summary>
        void HistoryTracksUpdate(bool bFullUpdate)
        {
            if (_blockTracksUpdate)
                return;
            if (nmGridHeaderOrientation.nmGridHeaderOrientationHorizontal != grdHistory.HeaderOrientation)
                return;
            if (!bFullUpdate && (tabHistory != tabMain.SelectedTab))
                return;
            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                return;
            lock (_lockObject_MinMaxSet)
            {
                double[] dArrMin;
                double[] dArrMax;
                double[] dArrMin2;
                double[] dArrMax2;
                uint[] iArrFilterID;
                int iParagraphIndex;
                int[] iArrColIndex;
                int[] iArrLefts;
                int[] iArrWidths;

                // Computes the ranges and the visible column layout from the History grid.
                int iColCount = CalcMinMaxFor(grdHistory, ref _dArrHistoryMin, ref _dArrHistoryMax, out dArrMin, out dArrMax,
                    out dArrMin2, out dArrMax2, out iArrFilterID, out iParagraphIndex,
                    out iArrColIndex, out iArrLefts, out iArrWidths);
                if (iColCount < 0)
                    return;

                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();
                // The lists are passed in the same order as in HistoryGridUpdate. The matrix below
                // is built from the first list filled.
                FillRowIndexLists_History(nudIterIndexValue, alRowsIndexesFiltered, alRowsIndexesNotFiltered, true);

                double[,] dValueArr = FillTrackDataArray(m_ProjInfo.Tasks.SelectedTask.CalcProtocol,iArrColIndex, alRowsIndexesFiltered);
                if (null != graphUnion.Selected.m_GraphSettings && graphUnion.Selected.m_GraphSettings.m_bUseFilters)
                {
                    alRowsIndexesFiltered = alRowsIndexesNotFiltered;
                }
                // The marked row is the History grid's current call index, converted to 0-based.
                int iRowCur = getCallIndex(grdHistory) - 1;
                // The row index list passed alongside the matrix is the unfiltered one.
                this.HistoryGraphTracksUpdate(iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax,
                    dArrMin2, dArrMax2, dValueArr, iRowCur, iArrFilterID, alRowsIndexesNotFiltered.ToArray());

            }
        }

        /// <summary>
        /// Adds the watched row to the set of track rows when track watch is on and iRowCur is not
        /// already in the set. The HashSet ignores a duplicate index.
        /// </summary>
        private void AppendMarkedPoint(nmGridCtl grid, HashSet<int> trackVisibleIndexes,
            double[,] dValueArr, int iRowCur)
        {
            if (!this.chbxTrackWatch.Checked)
            {
                return;
            }

            if (dValueArr != null && dValueArr.Length > 0 && iRowCur >= 0 &&
                iRowCur < dValueArr.Length && !trackVisibleIndexes.Contains(iRowCur)) // если хранимая точка не содержится в итоговом наборе, то надо добавить
            {
                int index = -1;
                // Other grids use the current row minus the header row; the History grid uses its
                // 0-based call index.
                if (grid != grdHistory)
                    index = grid.CurrentRowIndex - 1;
                else
                    index = getCallIndex(grid) - 1;
                trackVisibleIndexes.Add(index);
            }
        }

        /// <summary>
        /// Turns the set of track rows into an array, keeping only the points inside the filter
        /// when the selected graph uses filters and the task has at least one filter setting.
        /// </summary>
        private int[] FillMarkedPoints(HashSet<int> trackVisibleIndexes)
        {
            // Track watch off gives an empty array, not null.
            int[] res = new int[0];
            
            if(!this.chbxTrackWatch.Checked)
            {
                return res;
            }
            
            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

            if (null != graphUnion.Selected.m_GraphSettings && graphUnion.Selected.m_GraphSettings.m_bUseFilters
                && task.Filter != null && task.Filter.m_FilterSettings != null && (task.Filter.m_FilterSettings.Count > 0))
            {
                List<int> tempList = new List<int>();
                foreach (int pntIndex in trackVisibleIndexes)
                {
                    nmCalcProtocolPoint pnt = task.CalcProtocol[pntIndex];
                    // Each point is tested against the task filter using the task's constraint and
                    // objective accuracy.
                    if (task.Filter.IsPntInFilterBound(pnt.Protocol, task.AccuracyOfConstraintsObjective))
                    {
                        tempList.Add(pntIndex);
                    }
                }

                res = tempList.ToArray();
            }
            else
            {
                res = new int[trackVisibleIndexes.Count];
                // The order is that of HashSet enumeration, which is not sorted.
                trackVisibleIndexes.CopyTo(res); // HashSet -> массив
            }

            return res;
        }

    }
}
