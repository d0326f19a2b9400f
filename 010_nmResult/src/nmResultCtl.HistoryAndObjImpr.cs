/*
 * Fills the History and Objective Improvement result grids from the selected task's calculation
 * protocol, then passes the same row sets to the matching graphs and their tracks. Each grid
 * update builds a header row of column names, with synthetic parameter names appended. It then
 * either rebuilds the grid or appends only the rows beyond those already shown, restores the
 * cursor and scroll position, and calls the graph update for the same dataset type. Graph updates
 * go through a chain of GraphUpdate overloads that hold back FireProjViewChanged until the end and
 * decide, per task, whether graph settings must be reloaded. Track updates compute per-column
 * ranges under _lockObject_MinMaxSet and build value matrices, and the Objective Improvement track
 * path waits for a grid update running on another thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using nmGraphs;
using nmGrid;
using nmGridProtocol;
using nmProjInfo;
using nmShared;
using nmSharedConst;

using nmWinControls;

namespace nmResult
{
    public partial class nmResultCtl : UserControl, IDetailControl, IiosoDataViewSupport
    {
        #region Paretto graph
        /// <summary>
        /// Sends the Pareto grid's track data to nmParetoGraphTracks.UpdateTracks, adding the
        /// marker colour from the selected graph's settings and the grid's sort column converted to
        /// a visible-column index.
        /// </summary>
        private void ParetoGraphTracksUpdate(int[] iArrColIndex,
                                             int[] iArrLefts,
                                             int[] iArrWidths,
                                             double[] dArrMin,
                                             double[] dArrMax,
                                             double[] dArrMin2,
                                             double[] dArrMax2,
                                             double[,] dValueArr,
                                             int iRowCur,
                                             uint[] iArrFilterID,
                                             int[] notFilteredParetoPoints,
                                             int[] filteredParetoPoints)
        {
            // Without a selected graph and its settings there is no marker colour or Graph1 to
            // pass on, so nothing is drawn.
            if ((object)(graphUnion.Selected) == null || (object)(graphUnion.Selected.m_GraphSettings) == null)
                return; 

            // _canUpdateTracks is a gate held elsewhere in the class; while it is false the tracks
            // keep their previous state.
            if (!_canUpdateTracks)
                return;

            var markerColor = graphUnion.Selected.m_GraphSettings.Graph1.ptMarkerPareto.Color;    
            nmGridCtl grdControl = grdPareto;

            // The sort column is reported only when it is both set and visible. A hidden or unset
            // sort column falls back to 0, the first visible column.
            int iSortColumn = -1;
            if ((grdControl.SortColumnIndex >= 0) && (grdControl.ColumnArr[grdControl.SortColumnIndex].Visible))
            {
                // The sort column's grid index is converted to a visible-column index, because
                // that is what the track code receives.
                iSortColumn = grdControl.GridToVisibleColIndex(grdControl.ColumnArr[grdControl.SortColumnIndex].GridIndex);
            }
            else iSortColumn = 0;

            // UpdateTracks receives the result of SortInMovedParamsOrder, computed with the track
            // column indexes, rather than the raw FormatsArr.
            var formatsToUse = SortInMovedParamsOrder(grdControl, iArrColIndex, grdControl.FormatsArr);

            nmParetoGraphTracks.UpdateTracks(m_ProjInfo.Tasks.SelectedTask, iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax, dArrMin2, dArrMax2, dValueArr, iRowCur, markerColor, iArrFilterID,
                notFilteredParetoPoints, filteredParetoPoints,  
                graphUnion.Selected.m_GraphSettings.Graph1, iSortColumn, formatsToUse, -1, -1, true, null);
        }
        #endregion
        #region Grid Update

        /// <summary>
        /// Runs a full History rebuild for the iteration chosen by UpdateAndGetNudIndex(true).
        /// </summary>
        protected void HistoryGridUpdate()
        {
            // A return inside the worker's try leaves that method before it sets Redraw back to
            // true. On a false result, this caller clears the History graph data and turns redraw
            // on again.
            if (!HistoryGridUpdate(UpdateAndGetNudIndex(true), true))
            {
                graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.History);
                grdHistory.Redraw = true;
            }
        } 

        #region Graph update

        /// <summary>
        /// Updates every active chart whose DataSetType matches. Project-view-changed notifications
        /// are held back until all charts are done, and then one FireProjViewChanged call follows.
        /// </summary>
        private void GraphUpdate(int iIterationIndex, bool bFullUpdate, GraphParam[] paramCaptions,
            nmProjInfo.nmGraphDataSetType dataSetType, List<int> alRowsIndexesNotFiltered, 
            ref bool bIsGraphSettingsLoaded, ref int iLastGraphTaskIndex, bool forceUpdateInvisibleGraph)
        {
            bool bPrevIgnore = this._ignore_FireProjViewChanged;
            // The earlier flag value is saved so it can be put back exactly, which keeps nested
            // calls from clearing a suppression set by an outer caller.
            this._ignore_FireProjViewChanged = true;
            try
            {
                foreach (nmGraphs.nmGraphCtl graph in graphUnion.ActiveCharts)
                {
                    // Charts for other dataset types, such as Pareto when History is being
                    // updated, are left untouched.
                    if (dataSetType != graph.DataSetType)
                        continue;

                    GraphUpdate(iIterationIndex, bFullUpdate, paramCaptions, graph, dataSetType, 
                        alRowsIndexesNotFiltered, ref bIsGraphSettingsLoaded, ref iLastGraphTaskIndex, forceUpdateInvisibleGraph);
                }

                return;
            }
            catch (Exception ex)
            {
                // An exception is logged and not rethrown, so one failing chart stops the loop but
                // the caller goes on.
                SharedLog.AddToLog("nmResultCtl.GraphUpdate", ex, true);
                return;
            }
            finally
            {
                // This restores the saved value rather than false, for the nesting reason above.
                this._ignore_FireProjViewChanged = bPrevIgnore;
                try
                {
                    // Runs on success and on failure alike. Its own exceptions are logged
                    // separately so nothing escapes the finally block.
                    FireProjViewChanged();
                }
                catch (System.Exception ex)
                {
                    SharedLog.AddToLog("nmResultCtl.GraphUpdate=>FireProjViewChanged", ex, true);
                }
            }
        }

        /// <summary>
        /// Uses the chart's own m_GraphSettings as the settings to apply.
        /// </summary>
        private void GraphUpdate(int iIterationIndex, bool bFullUpdate, GraphParam[] paramCaptions,
            nmGraphs.nmGraphCtl graph, nmProjInfo.nmGraphDataSetType dataSetType, List<int> alRowsIndexesNotFiltered, 
            ref bool bIsGraphSettingsLoaded, ref int iLastGraphTaskIndex, bool forceUpdateInvisibleGraph) 
        {
            GraphUpdate(iIterationIndex, bFullUpdate, paramCaptions, graph, dataSetType, graph.m_GraphSettings, 
                alRowsIndexesNotFiltered, ref bIsGraphSettingsLoaded, ref iLastGraphTaskIndex, forceUpdateInvisibleGraph);
        }

        /// <summary>
        /// Applies settings and draw data to one chart. The two ref parameters are per-dataset
        /// state owned by the caller: whether settings are loaded for the task, and which task
        /// index was drawn last.
        /// </summary>
        private void GraphUpdate(int iIterationIndex, bool bFullUpdate, GraphParam[] paramCaptions,
               nmGraphs.nmGraphCtl graph, nmProjInfo.nmGraphDataSetType dataSetType,
               nmProjInfo.nmGraphSettings graphSettings, List<int> alRowsIndexesNotFiltered,
               ref bool bIsGraphSettingsLoaded, ref int iLastGraphTaskIndex, bool forceUpdateInvisibleGraph)
        {
            // With no project or no selected task there is nothing to draw, and the ref state is
            // left unchanged.
            if ((object)m_ProjInfo == null)
                return;
            if (!m_ProjInfo.Tasks.SelectedExists)
                return;

            // In table-only view graphs are skipped, unless the caller forces an update of a graph
            // that is not shown.
            if (!forceUpdateInvisibleGraph && this._viewTypeNew == RestCurVisPresentation.rcvpTable)
                return;

            string[] grFormatsArr = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
            
            if (grFormatsArr == null)
                return;
            // Column 0 is the call-number column and gets the general "G" format in graphs, while
            // the grids use "F0".
            if (grFormatsArr != null && grFormatsArr.Length > 0)
                grFormatsArr[0] = "G";

            graph.FormatsArr = grFormatsArr;

            nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            int curTaskIndex = m_ProjInfo.Tasks.IndexOf(nmti);
            // A requested full update is kept only if settings are not yet loaded or the selected
            // task changed. For example, with bFullUpdate true, settings loaded, and task index 2
            // equal to the last index 2, the result is false and only draw data is refreshed.
            bFullUpdate = bFullUpdate && (!bIsGraphSettingsLoaded || curTaskIndex != iLastGraphTaskIndex);

            if (bFullUpdate)
            {
                graph.SetPrjInfo(m_ProjInfo, paramCaptions);
                graphSettings.DataSetType = dataSetType;
                // The selection index is parked at -1 while settings and data are replaced, and
                // restored only after SetDrawData has run.
                int selIndex = graph.SelIndex;
                graph.SelIndex = -1;
                // Plot updates are suppressed while settings change, and the finally block lifts
                // this on every exit, including the early return below.
                graph.SetNotUpdatePlot(true);
                try
                {
                    graph.SetGraphSettings(graphSettings);

                    // This return happens after settings are applied. It skips restoring SelIndex,
                    // plotting, setting the loaded flag and recording the task index.
                    if (!graphUnion.IsActiveChart(graph) && !forceUpdateInvisibleGraph)
                        return;

                    graph.SetDrawData(nmti, alRowsIndexesNotFiltered.ToArray(), iIterationIndex);
                    graph.SelIndex = selIndex;
                }
                finally
                {
                    graph.SetNotUpdatePlot(false);
                }
                // Matrix graphs refresh through UpdateMatrixParams, and every other graph type
                // through UpdatePlot.
                if (graph.CurDrawType == nmProjInfo.GraphType.Matrix)
                {
                    graph.UpdateMatrixParams();
                }
                else
                {
                    graph.UpdatePlot();
                }
                // Marks settings as loaded, so a later full request for the same task is
                // downgraded to a data refresh by the check above.
                bIsGraphSettingsLoaded = true;
            }
            else
            {
                // Incremental path: settings stay as they are and only the row set and iteration
                // index are replaced before redrawing.
                graph.SetDrawData(nmti, alRowsIndexesNotFiltered.ToArray(), iIterationIndex);
                if (graph.CurDrawType == nmProjInfo.GraphType.Matrix)
                {
                    graph.UpdateMatrixParams();
                }
                else
                {
                    graph.UpdatePlot();
                }
            }
            // Recorded on both paths, so the next call can detect a change of task.
            iLastGraphTaskIndex = curTaskIndex;
        }

        /// <summary>
        /// The graph's parameter captions come from the History grid's visible parameters. The
        /// loaded flag lives on the selected task, and the last task index is kept in
        /// m_iLastHistTaskIndex.
        /// </summary>
        private void HistoryGraphUpdate(int iIterationIndex, bool bFullUpdate, List<int> alRowsIndexesNotFiltered, bool invisibleForceUpdate)
        {
            if (ViewType == nmProjInfo.RestCurVisPresentation.rcvpTable)
                return;

            GraphUpdate(iIterationIndex, bFullUpdate,
                this.grdHistory.GridSettings().GetVisibleParams().ToArray(),
                nmGraphDataSetType.History, 
                alRowsIndexesNotFiltered, ref m_ProjInfo.Tasks.SelectedTask.bIsHistoryGraphSettingsLoaded,
                ref m_iLastHistTaskIndex, invisibleForceUpdate);
        }

        /// <summary>
        /// Same as the History variant but for the Pareto set, with its own loaded flag and
        /// m_iLastParetoTaskIndex.
        /// </summary>
        private void ParetoGraphUpdate(int iIterationIndex, bool bFullUpdate, List<int> alRowsIndexesNotFiltered, bool invisibleForceUpdate)
        {
            if (ViewType == nmProjInfo.RestCurVisPresentation.rcvpTable)
                return;

            // While a task is running, the iteration is clamped to the last ended one. For
            // example, a request for 10 with iEndedIter 7 draws iteration 7.
            if (_bIsTaskRun && iIterationIndex > m_ProjInfo.Tasks.SelectedTask.iEndedIter)
                iIterationIndex = m_ProjInfo.Tasks.SelectedTask.iEndedIter;

            GraphUpdate(iIterationIndex, bFullUpdate,
                this.grdPareto.GridSettings().GetVisibleParams().ToArray(),
                nmGraphDataSetType.ParetoSet, 
                alRowsIndexesNotFiltered, ref m_ProjInfo.Tasks.SelectedTask.bIsParetoSetGraphSettingsLoaded,
                ref m_iLastParetoTaskIndex, invisibleForceUpdate);
        }

        /// <summary>
        /// Same as the History variant but for objective improvement, using grdObjImpr's visible
        /// parameters and m_iLastObjImprTaskIndex.
        /// </summary>
        protected void ObjImprGraphUpdate(int iIterationIndex, bool bFullUpdate, List<int> alRowsIndexesNotFiltered, bool invisibleForceUpdate)
        {
            if (ViewType == nmProjInfo.RestCurVisPresentation.rcvpTable)
                return;

            GraphUpdate(iIterationIndex, bFullUpdate,
                    this.grdObjImpr.GridSettings().GetVisibleParams().ToArray(), 
                    nmGraphDataSetType.ObjectiveImprovement, 
                    alRowsIndexesNotFiltered, ref m_ProjInfo.Tasks.SelectedTask.bIsObjImprGraphSettingsLoaded,
                    ref m_iLastObjImprTaskIndex, invisibleForceUpdate);
        }
        #endregion

        #region HistoryGridUpdate
        /// <summary>
        /// Picks the protocol indexes a grid update must write. With ShowFilteredOnly the filtered
        /// list is used; otherwise the full one is used. lastArrIndex is the number of data rows
        /// the grid already holds.
        /// </summary>
        private List<int> GetGridUpdateIndexes(List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, bool bFullUpdate, int lastArrIndex)
        {
            nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            List<int> alIndexesToUpdate = nmti.Filter.m_FilterSettings.ShowFilteredOnly ? alRowsIndexesFiltered : alRowsIndexesNotFiltered;

            // Only an incremental update of the unfiltered view skips rows. A filtered view always
            // rewrites from its start, because the filtered set can change as a whole.
            int arrIndexShift = bFullUpdate || nmti.Filter.m_FilterSettings.ShowFilteredOnly ? 0 : lastArrIndex;
            int arrNewCount = alIndexesToUpdate.Count - arrIndexShift;

            // Example: 10 indexes and 7 rows already shown gives shift 7, so GetRange(7, 3)
            // returns the three new indexes.
            if (arrIndexShift != 0)
            {
                // No new points, or fewer indexes than rows already shown, means nothing to
                // append.
                if (arrNewCount <= 0)
                    return new List<int>();
                var alUpdateIndexes = alIndexesToUpdate.GetRange(arrIndexShift, arrNewCount);
                return alUpdateIndexes;
            }

            // With no shift, the chosen list itself is returned rather than a copy.
            return alIndexesToUpdate;
        }

        /// <summary>
        /// Writes protocol rows into grdHistory and then redraws the History graph. The early true
        /// results mean "nothing to do now": an incremental update while the tab is hidden,
        /// auto-refresh is off, or the grid is being scrolled. The result is false when there are
        /// no columns, no rows, an empty protocol or a missing point, or when an exception is
        /// caught.
        /// </summary>
        protected bool HistoryGridUpdate(int iIterationIndex, bool bFullUpdate)
        {
            if (!bFullUpdate && (tabHistory != tabMain.SelectedTab))
                return true;

            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask()) 
                return true;

            if ((!bFullUpdate && m_bHistrGridScroll) )
                return true;

            // Redraw is off during the rebuild. Note the return paths inside the try below that
            // leave it off for the caller to restore.
            grdHistory.Redraw = false;
            bool bIsUpd = false;

            /* Preserve current grid position */
            var grid = this.grdHistory;

            // Cursor, selection and scroll are captured before anything changes and are put back
            // after Resort, so the user's place survives the refresh.
            var curCellPos = grid.GridCurPosGet();
            var curCellSelPos = grid.GridCurSelPosGet();
            var curScrollPos = grid.GridCurScrollPosGet();

            nmProjInfo.nmTaskInfo nmti = (object)m_ProjInfo != null ? m_ProjInfo.Tasks.SelectedTask : null;

            try
            {
                // The best-point call index is recalculated for this iteration before any rows are
                // read.
                BestPointCallIndexRecalc(iIterationIndex);
                #region Create working arrays
                object[,] objects = null;
                string[] formats = null;

                if ((object)nmti != null)
                {
                    // objects is the header row of column names, and formats gives one format per
                    // column. The call-number column is forced to "F0".
                    objects = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, true, 1, false);
                    formats = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
                    if (formats != null && formats.Length > 0)
                        formats[0] = "F0";

                    if (objects != null)
                    {
                        int colsCount = nmArrayHelper.Count(objects, nmGridConst.ciArrDimCol);
                        // Synthetic parameters get extra header columns after the protocol
                        // columns. For example, 5 columns plus 2 synthetic parameters become 7,
                        // with the names at indexes 5 and 6.
                        if (nmti.SyntheticParams.Count > 0)
                        {
                            int newColsCount = colsCount + nmti.SyntheticParams.Count;
                            nmArrayHelper.Redim(ref objects, 1, newColsCount, true);

                            for (int iIndex = colsCount; iIndex < newColsCount; iIndex++)
                            {
                                objects[0, iIndex] = nmti.SyntheticParams.Item(iIndex - colsCount).Name;
                            }
                        }
                    }

                    int indexInTaskList = m_ProjInfo.Tasks.IndexOf(nmti);
                }
                #endregion 

                // A missing header forces the full path, which then clears the grid and returns
                // false.
                if (!bFullUpdate) bFullUpdate |= (objects == null);

                if (!bFullUpdate)
                {
                    // The current GUI profile is used only when its index is in range. Otherwise
                    // it is null, and the stored columns below are not applied.
                    nmProjInfo.ResultGUIProfile curGuiProfile = nmti._iCurResultGUIProfile >= 0 && nmti._arrResultGUIProfiles != null && nmti._arrResultGUIProfiles.Count > nmti._iCurResultGUIProfile
                            ? (ResultGUIProfile)nmti._arrResultGUIProfiles[nmti._iCurResultGUIProfile] : null; 

                    // On an incremental update, when the header size matches the stored History
                    // columns and the profile marks the grid as initialised, the stored column
                    // layout is reapplied.
                    if ((object)nmti != null && (object)nmti.GridSettings.History != null && nmti.GridSettings.History.ColumnArr != null 
                        && objects.Length == nmti.GridSettings.History.ColumnArr.Length
                        && (object)curGuiProfile != null && curGuiProfile.HistoryGridInited)
                    {
                        // Each stored column info is copied with CreateCopy, while the grid keeps
                        // its own current WorkFormat per column. The full path below instead hands
                        // the stored array itself to the grid.
                        nmShared.nmGridColumnInfo[] newArr = new nmShared.nmGridColumnInfo[nmti.GridSettings.History.ColumnArr.Length];
                        for (int i1 = 0; i1 < newArr.Length; i1++)
                        {
                            newArr[i1] = nmti.GridSettings.History.ColumnArr[i1].CreateCopy();
                        }
                        for (int i1 = 0; i1 < newArr.Length; i1++)
                        {
                            newArr[i1].WorkFormat = grid.ColumnArr[i1].WorkFormat;
                        }
                        grid.ColumnArr = newArr;
                    }
                }

                if (bFullUpdate)
                {
                    // A full update always starts from an empty grid, even when it then stops for
                    // lack of a header.
                    grid.Clear();
                    if (objects == null) return false;

                    // Header cell 0 shows a localised caption from nmMUISupport instead of the
                    // name returned by the helper.
                    objects[0, 0] = nmMUI.nmMUISupport.nmResultCtlHistoryGridUpdateNcall;
                    grid.FormatsArr = formats;
                    grid.ValueArr = objects;
                    // ColInfoArrayUpdate follows the assignments to FormatsArr and ValueArr, so
                    // column info is rebuilt from the new header and formats.
                    grid.ColInfoArrayUpdate();
      
                    SetGridColImagesAndTags(nmti, grid);

                    grid.InitGrid();
                    grid.GridSetColWidth(0, ciGridColWidth_0);
                    
                    this.SetVisibleColumnsFromTask(grid, false);

                    // GridSettings is created on demand before the stored History column array is
                    // read from it.
                    if ((object)nmti.GridSettings == null)
                    {
                        nmti.GridSettings = new nmProjInfo.nmTaskInfoGridStoredSettings();
                    }
                    SetPredefinedColInfo(grid);

                    // The grid now shares the task's stored History column array, so later changes
                    // to grid columns go into the task settings. Names are then reset from the
                    // header.
                    grid.ColumnArr = nmti.GridSettings.History.ColumnArr;
                    grid.ResetColNames(objects);
                    // The call-number column is never a default column and always shows integers.
                    grid.ColumnArr[0].Default = false;    //#defaultCol
                    grid.ColumnArr[0].Format = "F0"; 
                }

                // Called again because ColumnArr may have been replaced on either path since the
                // last call.
                SetGridColImagesAndTags(nmti, grid);

                // The column count includes the call-number column, so parameter columns number
                // iColCount - 1.
                int iColCount = nmArrayHelper.Count(objects, nmGridConst.ciArrDimCol);
                if (iColCount <= 0) return false;

                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();

                // Both index lists are filled first, and ranges are computed from the unfiltered
                // list before the result is checked. _dArrHistoryMin, _dArrHistoryMax and
                // _iArrFilterID are therefore refreshed even when the update stops here.
                bool bFillRowIndexLists_History_result = FillRowIndexLists_History(iIterationIndex, alRowsIndexesNotFiltered, alRowsIndexesFiltered, bFullUpdate);
                nmti.CalcMinMaxSet(iColCount, alRowsIndexesNotFiltered,
                   ref _dArrHistoryMin, ref _dArrHistoryMax, ref _iArrFilterID);

                if (!bFillRowIndexLists_History_result)
                    return false;

                if (nmti.CalcProtocol.Count <= 0) return false;

                /* Update */
                List<int> alUpdateIndexes = GetGridUpdateIndexes(alRowsIndexesNotFiltered, alRowsIndexesFiltered, bFullUpdate, grdHistory.Grid.Rows - 1);

                // One new grid row per index to append, with every column of the header.
                object[,] arrValues = new object[alUpdateIndexes.Count, iColCount];

                for (int iRowIndex = 0; iRowIndex < alUpdateIndexes.Count; iRowIndex++)
                {
                    int filteredRowIndex = alUpdateIndexes[iRowIndex];
                    nmProjInfo.nmCalcProtocolPoint nmcpp = nmti.CalcProtocol.GetItem(filteredRowIndex);
                    // One missing protocol point aborts the whole update before any row is added.
                    if (nmcpp == null) return false;

                    // Column 0 shows the 1-based protocol position. For example, index 0 shows as
                    // 1.
                    arrValues[iRowIndex, 0] = filteredRowIndex + 1;

                    if (nmcpp != null)
                    {
                        int inParamsLen = ((null == nmcpp.Protocol.InParams) ? 0 : nmcpp.Protocol.InParams.Length);
                        int outParamsLen = ((null == nmcpp.Protocol.OutParams) ? 0 : nmcpp.Protocol.OutParams.Length);
                        int newParamsLen = ((null == nmcpp.Protocol.SyntheticParams) ? 0 : nmcpp.Protocol.SyntheticParams.Length);
                        // Values are copied only when the point's in, out and synthetic counts
                        // fill exactly the parameter columns. For example, 3 + 2 + 1 must equal 7
                        // - 1. A row that does not fit keeps only its number, and its other cells
                        // stay null.
                        if ((inParamsLen + outParamsLen + newParamsLen) == iColCount - 1)
                        {
                            // Cells follow the header order: inputs first, then outputs, then
                            // synthetic values, each shifted by one for the call-number column.
                            for (int iInParam = 0; iInParam < inParamsLen; iInParam++)
                            {
                                arrValues[iRowIndex, iInParam + 1] = nmcpp.Protocol.InParams[iInParam];
                            }
                            for (int iOutParam = 0; iOutParam < outParamsLen; iOutParam++)
                            {
                                arrValues[iRowIndex, iOutParam + inParamsLen + 1] = nmcpp.Protocol.OutParams[iOutParam];
                            }
                            for (int iNewParam = 0; iNewParam < newParamsLen; iNewParam++)
                            {
                                arrValues[iRowIndex, iNewParam + inParamsLen + outParamsLen + 1] = nmcpp.Protocol.SyntheticParams[iNewParam];
                            }
                        }
                    }
                }

                // The table info panel is refreshed only when History is the grid it shows.
                if (this.grdHistory == CurrentGrid)
                {
                    this.UpdateTableInfo();
                }

                // m_bHistoryGridBreakCellEnter is raised only for the span of the append and
                // cleared right after.
                m_bHistoryGridBreakCellEnter = true;
                grid.ValueArrAddRange(arrValues);
                m_bHistoryGridBreakCellEnter = false;
                
               if (objects != null)
               {
                   // The graph receives the full unfiltered index list, not just the rows appended
                   // to the grid.
                   HistoryGraphUpdate(iIterationIndex, bFullUpdate, alRowsIndexesNotFiltered, false);
               }

               // Reached only when every step succeeded, so bIsUpd is true only after a complete
               // update.
               bIsUpd = true;

            }
            catch (Exception) { }

            // This runs after the try completes or after a swallowed exception, but not after a
            // return inside the try. Resort is followed by restoring the saved cursor, selection
            // and scroll.
            grid.Resort();

            grid.GridCurPosSet(curCellPos);
            grid.GridCurSelPosSet(curCellSelPos);
            grid.GridCurScrollPosSet(curScrollPos);

            // With "show last point" enabled and checked, the newest protocol point is selected.
            // Its CallIndex - 1 is passed to SelPnt.
            if (this.chbxShowLastPoint.Enabled && this.chbxShowLastPoint.Checked && (object)nmti != null && nmti.CalcProtocol.Count > 0)
            {
                m_bHistoryGridBreakCellEnter = true;
                SelPnt(grid, nmti.CalcProtocol[nmti.CalcProtocol.Count -1].CallIndex - 1);
                m_bHistoryGridBreakCellEnter = false;
            }

            grid.Redraw = true;
            // Row 0 is the header, so the cell-enter handler is replayed only for a data row, to
            // resync whatever depends on the current row.
            if (grid.CurrentRowIndex > 0)
                grdHistory_CellEnter(grid, grid.CurrentRowIndex, grid.CurrentColumnIndex, null);

            return bIsUpd;
        }

        private void UpdateTableInfo()
        {
            // Passes the current grid and the call index selected in the graphs, so the info panel
            // matches both.
            this.tableInfo.UpdateData(this.m_ProjInfo, this.CurrentGrid, true, this.graphUnion.SelectedCallIndex);
        }
        #endregion

        private void ObjImprGridUpdate()
        {
            // A full Objective Improvement rebuild for the iteration chosen by
            // UpdateAndGetNudIndex(true).
            this.ObjImprGridUpdate(UpdateAndGetNudIndex(true), true);
        }

        private void ObjImprGridUpdate(int iIterationIndex, bool bFullUpdate)
        {
            // On a false result, the Objective Improvement graph data is cleared and redraw is
            // enabled.
            if (!ObjImprGridUpdate(iIterationIndex, bFullUpdate, false))
            {
                graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.ObjectiveImprovement);
                grdObjImpr.Redraw = true;
            }
        }

        /// <summary>
        /// Writes protocol rows into grdObjImpr and redraws its graph. An incremental update during
        /// a combo update returns false, so the caller clears the graph. The other incremental
        /// gates return true with nothing done.
        /// </summary>
        protected bool ObjImprGridUpdate(int iIterationIndex, bool bFullUpdate, bool bFake)
        {
            if (!bFullUpdate && m_bObjImprComboUpdate) return false;
            if (!bFullUpdate && (tabObjImpr != tabMain.SelectedTab)) return true;
            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask()) return true;
            if ((!bFullUpdate && bgrdObjImprScroll)) return true;

            grdObjImpr.Redraw = false;

            /* Preserving current grid position */
            Point curCellPos = grdObjImpr.GridCurPosGet();
            Point curScrollPos = grdObjImpr.GridCurScrollPosGet();
            Point curCellSelPos = grdObjImpr.GridCurSelPosGet();

            try
            {
                // The updating thread's id is published so ObjImprTracksUpdate can wait for, or
                // skip, a concurrent update. The finally block resets it to 0.
                m_iObjImprGridUpdateThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;

                // A missing project also clears the grid, so stale rows are not left behind before
                // the false return.
                if (bFullUpdate || ((object)m_ProjInfo == null))
                {
                    grdObjImpr.Clear();
                }

                if ((object)m_ProjInfo == null)
                {
                    return false;
                }
                if (!m_ProjInfo.Tasks.SelectedExists)
                {
                    return false;
                }
                nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;

                // On a full update the stored column layout is applied before the header is built,
                // and applied again further down after InitGrid.
                if (bFullUpdate && (object)nmti != null && (object)nmti.GridSettings.ObjImpr != null && nmti.GridSettings.ObjImpr.ColumnArr != null)
                    grdObjImpr.ColumnArr = nmti.GridSettings.ObjImpr.ColumnArr;

                string[] formats = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
                if (formats != null && formats.Length > 0)
                    formats[0] = "F0";
                object[,] objects = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, true, 1, false);

                if (objects == null)
                {
                    return false;
                }

                // The real column count is taken before synthetic names are appended. The loop
                // writes those names at indexes iRealColCount through newColCount - 1.
                int iRealColCount = nmArrayHelper.Count(objects, nmGridConst.ciArrDimCol);

                if (nmti.SyntheticParams.Count > 0)
                {
                    int newColCount = iRealColCount + nmti.SyntheticParams.Count;
                    nmArrayHelper.Redim(ref objects, 1, newColCount, true);
                    for (int iIndex = iRealColCount; iIndex < newColCount; iIndex++)
                    {
                        objects[0, iIndex] = nmti.SyntheticParams.Item(iIndex - iRealColCount).Name;
                    }
                }

                if (bFullUpdate)
                {
                    // Same build order as the History grid: localised header cell, formats and
                    // values, column info, images, InitGrid, widths, visibility, stored columns,
                    // names.
                    objects[0, 0] = nmMUI.nmMUISupport.nmResultCtlObjImprGridUpdateNcall;

                    grdObjImpr.FormatsArr = formats;
                    grdObjImpr.ValueArr = objects;
                    grdObjImpr.ColInfoArrayUpdate();

                    SetGridColImagesAndTags(nmti, grdObjImpr);

                    grdObjImpr.InitGrid();
                    grdObjImpr.GridSetColWidth(0, ciGridColWidth_0);
                    this.SetVisibleColumnsFromTask(grdObjImpr, false);

                    if ((object)nmti.GridSettings == null)
                    {
                        nmti.GridSettings = new nmProjInfo.nmTaskInfoGridStoredSettings();
                    }
                    SetPredefinedColInfo(grdObjImpr);

                    // As with History, the grid shares the task's stored ObjImpr column array from
                    // here on.
                    grdObjImpr.ColumnArr = nmti.GridSettings.ObjImpr.ColumnArr;

                    grdObjImpr.ResetColNames(objects);
                    grdObjImpr.ColumnArr[0].Default = false;    //#defaultCol
                    grdObjImpr.ColumnArr[0].Format = "F0";

                    SetGridColImagesAndTags(nmti, grdObjImpr);
                }

                // Counted after synthetic names are added, so it covers every column the value
                // matrix needs.
                int colsCount = nmArrayHelper.Count(objects, nmGridConst.ciArrDimCol);

                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();

                if (!FillRowIndexLists_ObjImpr(iIterationIndex, alRowsIndexesNotFiltered, alRowsIndexesFiltered, colsCount))
                    return false;

                if (nmti.CalcProtocol.Count <= 0) return false;

                // Widths come from the task's parameter lists. Each point's arrays are read with
                // these widths, without the per-point length comparison that the History grid
                // makes.
                int inParamsLen = nmti.InParams.Count;
                int outParamsLen = nmti.OutParams.Count;
                int newParamsLen = nmti.SyntheticParams.Count;

                List<int> alUpdateIndexes = GetGridUpdateIndexes(alRowsIndexesNotFiltered, alRowsIndexesFiltered, bFullUpdate, grdObjImpr.Grid.Rows - 1);

                object[,] arrValues = null;
                // Redim allocates the matrix, one row per index to append, with every column.
                nmArrayHelper.Redim(ref arrValues, alUpdateIndexes.Count, colsCount, true);

                for (int iResultIndex = 0; iResultIndex < alUpdateIndexes.Count; iResultIndex++)
                {
                    nmProjInfo.nmCalcProtocolPoint nmcpp = nmti.CalcProtocol.GetItem(alUpdateIndexes[iResultIndex]);
                    for (int iInParam = 0; iInParam < inParamsLen; iInParam++)
                    {
                        arrValues[iResultIndex, iInParam + 1] = nmcpp.Protocol.InParams[iInParam];
                    }
                    for (int iOutParam = 0; iOutParam < outParamsLen; iOutParam++)
                    {
                        arrValues[iResultIndex, iOutParam + inParamsLen + 1] = nmcpp.Protocol.OutParams[iOutParam];
                    }
                    for (int iNewParam = 0; iNewParam < newParamsLen; iNewParam++)
                    {
                        arrValues[iResultIndex, iNewParam + inParamsLen + outParamsLen + 1] = nmcpp.Protocol.SyntheticParams[iNewParam];
                    }
                    // Column 0 holds the point's CallIndex here, while History shows the protocol
                    // position + 1.
                    arrValues[iResultIndex, 0] = nmcpp.CallIndex;
                }

                // A full update always calls the append, while an incremental one only does so
                // when there are new cells.
                if (bFullUpdate)
                    grdObjImpr.ValueArrAddRange(arrValues);
                else if (arrValues.Length > 0)
                    grdObjImpr.ValueArrAddRange(arrValues);

                if (this.grdObjImpr == CurrentGrid)
                {
                    this.UpdateTableInfo();
                }

                if (objects != null)
                {
                    ObjImprGraphUpdate(iIterationIndex, bFullUpdate, alRowsIndexesNotFiltered, false);
                }

                return true;
            }
            catch (Exception) { return false; }
            finally
            {
                // Unlike History, this cleanup runs on every exit through the finally block,
                // including early returns and caught exceptions.
                grdObjImpr.Resort();

                grdObjImpr.GridCurPosSet(curCellPos);
                grdObjImpr.GridCurScrollPosSet(curScrollPos);
                grdObjImpr.GridCurSelPosSet(curCellSelPos);

                grdObjImpr.Redraw = true;
                // Clearing the thread id releases any ObjImprTracksUpdate that is waiting on
                // another thread.
                m_iObjImprGridUpdateThreadId = 0;
                // Row 0 is the header, so the cell-enter handler is replayed only for a data row.
                if (grdObjImpr.CurrentRowIndex > 0)
                    grdObjImpr_CellEnter(this.grdObjImpr, this.grdObjImpr.CurrentRowIndex, this.grdObjImpr.CurrentColumnIndex, null);
            }
        }
        #endregion

        #region Track update
        /* Track update helpers */

        private void ObjImprTracksUpdate()
        {
            // The parameterless form always runs as a full update, so the tab and auto-refresh
            // checks are skipped.
            ObjImprTracksUpdate(true);
        }

        /// <summary>
        /// Rebuilds the Objective Improvement tracks from values already in grdObjImpr. It runs
        /// only with a vertical header and when tracks are not blocked, and an incremental update
        /// also needs the tab selected and auto-refresh on.
        /// </summary>
        private void ObjImprTracksUpdate(bool bFullUpdate)
        {
            if (_blockTracksUpdate)
                return;
            if (nmGridHeaderOrientation.Vertical != grdObjImpr.HeaderOrientation)
            {
                return;
            }

            if (!bFullUpdate && (tabObjImpr != tabMain.SelectedTab)) return;
            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask()) return;

            // A grid update on another thread is polled every 50 ms until it clears the id. One on
            // this same thread means the call came from inside that update, which cannot finish
            // while this call waits, so it returns.
            if (m_iObjImprGridUpdateThreadId != 0)
            {
                if (m_iObjImprGridUpdateThreadId != System.Threading.Thread.CurrentThread.ManagedThreadId)
                    while (m_iObjImprGridUpdateThreadId != 0)
                    {
                        nmThreadHlpr.WaitMSec(50, true);
                    }
                else return;
            }


            // Shared with HistoryTracksUpdate, so only one of them computes ranges at a time.
            lock (_lockObject_MinMaxSet)
            {
                double[] dArrMin;
                double[] dArrMax;
                double[] dArrMin2;
                double[] dArrMax2;
                uint[] iArrFilterIDs;
                int iRowCur;

                int[] iArrColIndex;
                int[] iArrLefts;
                int[] iArrWidths;

                // CalcMinMaxFor returns the number of track columns and fills the ranges, filter
                // ids, current row and column geometry. A negative count means there is nothing to
                // draw.
                int count = CalcMinMaxFor(grdObjImpr,
                   ref this._dArrObjImpMin, ref this._dArrObjImpMax,
                   out dArrMin, out dArrMax, out dArrMin2, out dArrMax2, out iArrFilterIDs,
                   out iRowCur,
                   out iArrColIndex, out iArrLefts, out iArrWidths);

                if (count < 0) return;
                double[,] dValueArr = null;
                // Row 0 is the header, so the matrix holds RowCount - 1 data rows. With no data
                // rows it stays null, and the row loop below does not run.
                if (grdObjImpr.RowCount > 1)
                    dValueArr = new double[grdObjImpr.RowCount - 1, count];
                for (int iCell = 0; iCell < count; iCell++)
                {

                    // A visible column index is mapped to its column in ValueArr.
                    int realViewIndex = grdObjImpr.ArrFromVisibleColIndex(iCell);
                    for (int iRowIndex = 1; iRowIndex < grdObjImpr.RowCount; iRowIndex++)
                    {
                        // Only cells holding a double are copied. Other cells keep the array
                        // default of 0.
                        if (grdObjImpr.ValueArr[iRowIndex, realViewIndex] is double)
                            dValueArr[iRowIndex - 1, iCell] = Convert.ToDouble(grdObjImpr.ValueArr[iRowIndex, realViewIndex]);
                    }
                }

                // The grid's current row is converted to a data-row index by subtracting the
                // header row.
                ObjImprGraphTracksUpdate(iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax, dArrMin2, dArrMax2, dValueArr, iRowCur - 1, iArrFilterIDs);
            }
        }

        /// <summary>
        /// Builds a rows × columns matrix of doubles for the tracks from either kind of protocol
        /// collection. Parameter counts are taken from the first point. In colIndexMap, -1 is the
        /// call-number column, and any other value indexes inputs, then outputs, then synthetic
        /// values in one run.
        /// </summary>
        private static double[,] FillTrackDataArray(object protocol,
            int[] colIndexMap, List<int> alRowsIndexesNotFiltered)
        {
            // Null or empty inputs produce no matrix, so callers must handle null.
            if (protocol == null || colIndexMap == null || colIndexMap.Length == 0 ||
                alRowsIndexesNotFiltered == null || alRowsIndexesNotFiltered.Count == 0)
                return null;

            nmProjInfo.nmCalcProtocolPointCln calcProtocol = protocol is nmProjInfo.nmCalcProtocolPointCln ? protocol as nmProjInfo.nmCalcProtocolPointCln : null;
            nmProjInfo.nmProtocolPointCln protocolPoints = protocol is nmProjInfo.nmProtocolPointCln ? protocol as nmProjInfo.nmProtocolPointCln : null;

            // An empty collection gives no first point to read parameter counts from, so the
            // result is null.
            if ((null != calcProtocol && calcProtocol.Count == 0) || (null != protocolPoints && protocolPoints.Count == 0))
                return null;

            nmProjInfo.nmCalcProtocolPoint calcpp = null != calcProtocol ? calcProtocol[0] : null;
            nmProjInfo.nmProtocolPoint nmpp = null != calcpp ? calcpp.Protocol : protocolPoints[0];
            int inParamsLen = nmpp.InParams.Length;
            int outParamsLen = null == nmpp.OutParams ? 0 : nmpp.OutParams.Length;
            int newParamsLen = null == nmpp.SyntheticParams ? 0 : nmpp.SyntheticParams.Length;

            double[,] dValueArrOut = new double[alRowsIndexesNotFiltered.Count, colIndexMap.Length];
            for (int iCol = 0; iCol < colIndexMap.Length; iCol++)
            {
                int iRealParamCol = colIndexMap[iCol];
                for (int iRow = 0; iRow < alRowsIndexesNotFiltered.Count; iRow++)
                {
                    calcpp = null != calcProtocol ? calcProtocol[alRowsIndexesNotFiltered[iRow]] : null;
                    nmpp = null != calcpp ? calcpp.Protocol : protocolPoints[alRowsIndexesNotFiltered[iRow]];
                    if (iRealParamCol == -1)
                    { // '#' column
                        // The call-number column uses CallIndex for calculation protocols. For
                        // plain protocol points it uses the 1-based position within the row list.
                        dValueArrOut[iRow, iCol] = null != calcpp ? calcpp.CallIndex : iRow + 1;
                    }
                    else
                    {
                        // Example with 3 inputs and 2 outputs: column 4 reads OutParams[1], and
                        // column 6 reads SyntheticParams[1].
                        object value = iRealParamCol < inParamsLen ? nmpp.InParams[iRealParamCol] :
                            iRealParamCol < (inParamsLen + outParamsLen) ? nmpp.OutParams[iRealParamCol - inParamsLen] :
                            (null == nmpp.SyntheticParams) ? null : nmpp.SyntheticParams[iRealParamCol - inParamsLen - outParamsLen];
                        if ((null == value) || (value is string))
                        {
                            // Missing or text values are replaced with
                            // nmMathHelper.GenerateAbnormalValue() before the cast.
                            value = (object)nmMathHelper.GenerateAbnormalValue();
                        }
                        // The cast unboxes, so every remaining value must be a boxed double.
                        dValueArrOut[iRow, iCol] = (double)value;
                    }
                }
            }
            return dValueArrOut;
        }

        /// <summary>
        /// Rebuilds the History tracks from the protocol, not from grid cells, under the same gates
        /// and lock as the Objective Improvement tracks.
        /// </summary>
        private void HistoryTracksUpdate(bool bFullUpdate)
        {
            if (_blockTracksUpdate)
                return;
            if (nmGridHeaderOrientation.Vertical != grdHistory.HeaderOrientation)
            {
                return;
            }

            if (!bFullUpdate && (tabHistory != tabMain.SelectedTab))
                return;
            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask()) return;

            lock (_lockObject_MinMaxSet)
            {
                double[] dArrMin;
                double[] dArrMax;
                double[] dArrMin2;
                double[] dArrMax2;
                uint[] iArrFilterIDs;
                int iRowCur;

                int[] iArrColIndex;
                int[] iArrLefts;
                int[] iArrWidths;

                int count = CalcMinMaxFor(grdHistory,
                   ref _dArrHistoryMin, ref _dArrHistoryMax,
                   out dArrMin, out dArrMax, out dArrMin2, out dArrMax2, out iArrFilterIDs,
                   out iRowCur,
                   out iArrColIndex, out iArrLefts, out iArrWidths);

                if (count < 0) return;

                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();

                // The list given as the second argument, which the grid update treats as
                // unfiltered, is alRowsIndexesFiltered here. It is this list that feeds
                // FillTrackDataArray.
                FillRowIndexLists_History(nudIterIndexValue, alRowsIndexesFiltered, alRowsIndexesNotFiltered, true);

                double[,] dValueArr = FillTrackDataArray(m_ProjInfo.Tasks.SelectedTask.CalcProtocol, iArrColIndex, alRowsIndexesFiltered);

                if (null != graphUnion.Selected.m_GraphSettings && graphUnion.Selected.m_GraphSettings.m_bUseFilters)
                        alRowsIndexesFiltered = alRowsIndexesNotFiltered;

                // The row to mark is the History grid's current call index minus one.
                int iRowToMark = getCallIndex(grdHistory) - 1;

                // The track update receives the third-argument list as the point set to draw.
                HistoryGraphTracksUpdate(iArrColIndex, iArrLefts, iArrWidths, dArrMin, dArrMax, dArrMin2, dArrMax2, dValueArr, iRowToMark, iArrFilterIDs, alRowsIndexesNotFiltered.ToArray());
            }
        }
        #endregion

        #region Track Marker
        /// <summary>
        /// Adds the current row to the set of points shown on the tracks when track watch is on. A
        /// HashSet ignores duplicates.
        /// </summary>
        private void AppendMarkedPoint(nmGrid.nmGridCtl grid, HashSet<int> trackVisibleIndexes, double[,] dValueArr, int iRowCur)
        {
            if (!this.chbxTrackWatch.Checked)
                return;

            // dValueArr.Length counts every cell of the matrix, not only its rows, and it bounds
            // iRowCur here.
            if (dValueArr != null && dValueArr.Length > 0 && iRowCur >= 0 && iRowCur < dValueArr.Length)
            {
                // If iRowCur is already in the set, nothing is added. Otherwise the grid's own
                // current point is added, and it can differ from iRowCur.
                if (!trackVisibleIndexes.Contains(iRowCur)) //if the point in the graph then it initially added
                {
                    int iMarkRow = -1;

                    // History rows are identified by call index. The other grids use their current
                    // row minus the header row.
                    if (grid != grdHistory)
                        iMarkRow = grid.CurrentRowIndex - 1;
                    else
                        iMarkRow = this.getCallIndex(grid) - 1;

                    trackVisibleIndexes.Add(iMarkRow);
                }
            }
        }

        /// <summary>
        /// Turns the marked set into an array, which is empty when track watch is off.
        /// </summary>
        private int[] FillMarkedPoints(HashSet<int> trackVisibleIndexes)
        {
            int[] arrMarkedPoints = new int[0];
            if (!this.chbxTrackWatch.Checked)
                return arrMarkedPoints;

            nmProjInfo.nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;

            //Marked points must be filtered if graph uses task filter
            if (null != graphUnion.Selected.m_GraphSettings && graphUnion.Selected.m_GraphSettings.m_bUseFilters &&
                null != task.Filter && null != task.Filter.m_FilterSettings && task.Filter.m_FilterSettings.Count > 0)
            {
                // Each marked index is used directly as a CalcProtocol position. It is kept only
                // if the task filter accepts that point's protocol at the task's constraint
                // accuracy.
                List<int> alMarkedPoints = new List<int>();

                foreach (int pntIndex in trackVisibleIndexes)
                {
                    nmProjInfo.nmCalcProtocolPoint pnt = task.CalcProtocol[pntIndex];
                    if (task.Filter.IsPntInFilterBound(pnt.Protocol, task.AccuracyOfConstraintsObjective))
                        alMarkedPoints.Add(pntIndex);
                }

                arrMarkedPoints = alMarkedPoints.ToArray();
            }
            else
            {
                // Without filtering, every marked index is copied in the set's enumeration order.
                arrMarkedPoints = new int[trackVisibleIndexes.Count];
                trackVisibleIndexes.CopyTo(arrMarkedPoints);
            }

            return arrMarkedPoints;
        }
        #endregion
    }
}
