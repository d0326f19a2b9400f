/*
 * Event handlers for the result control's three result grids (Pareto, objective improvement and
 * history), its main tab strip, its grid context-menu items and its own Load, Leave and
 * VisibleChanged events. Almost every handler brackets its work with m_ProjInfo.LockObject Lock
 * and Unlock when a project is present, with the unlock in a finally block, so early returns and
 * exceptions still release it. Cell-enter handlers ignore header row 0, read the calculation
 * number from column 0 of the grid's ValueArr, and pass it to the graph union and the tableInfo
 * panel, then copy the grid's sort column, direction and row position into the matching charts.
 * Tab changes record the chosen tab in the selected task's grid settings, suspend redraw and
 * plotting while the view is refreshed, move the shared tableInfo panel and hide-diagrams label
 * into the new tab's split container, and fire the view-changed notification once at the end.
 */
using System;
using System.Windows.Forms;
using nmGrid;
using nmGridProtocol;
using nmGraphs;
using nmProjInfo;
using nmProjSettings;
using nmProjSettings.plm;
using nmShared;
using nmSharedConst;
using nmMUI;
using nmTaskSetting;
using System.Linq;

namespace nmResult;

public partial class nmResultCtl : UserControl, IDetailControl, IiosoDataViewSupport
{
    /// <summary>
    /// Reparents the single tableInfo panel into Panel2 of the current split container, and does
    /// nothing if it is already there. When it leaves the history container, its width is
    /// remembered and it is narrowed. When it enters the history container, the remembered width is
    /// restored, so the history tab keeps its wider layout.
    /// </summary>
    private void MoveTableInfo()
    {
        SplitContainer currentSplitContainer = CurrentSplitContainer;
        if (currentSplitContainer == null)
        {
            return;
        }
        if (!currentSplitContainer.Panel2.Controls.Contains(tableInfo))
        {
            // Example: leaving history with tableInfo 300 wide and a minimum width of 120 stores
            // 300 in _widthTableInfo and narrows the panel to 122 before the move.
            if ((object)currentSplitContainer != splitContainerHistory &&
                splitContainerHistory.Panel2.Controls.Contains(tableInfo))
            {
                _widthTableInfo = tableInfo.Width;
                tableInfo.Width = tableInfo.MinimumSize.Width + 2;
            }
            // A WinForms control has only one parent, so adding it here also takes it out of the
            // previous container's panel.
            currentSplitContainer.Panel2.Controls.Add(tableInfo);
            // Puts the grid back in front in the z-order after the panel is added to the same
            // container.
            CurrentGrid.BringToFront();
            UpdateTableInfo();
            // A _widthTableInfo of 0 means no width has been saved yet, so the current width is
            // kept.
            if ((object)currentSplitContainer == splitContainerHistory && _widthTableInfo > 0)
            {
                tableInfo.Width = _widthTableInfo;
            }
        }
        // The resize button is shown only while the panel sits in the history container.
        tableInfo.ShowResizeButton = (object)currentSplitContainer == splitContainerHistory;
    }

    /// <summary>
    /// Handles a tab switch with plotting and redraw suspended. FireProjViewChanged is muted during
    /// the body by setting _ignore_FireProjViewChanged. The previous value is restored in finally,
    /// and the event is then fired exactly once.
    /// </summary>
    private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        graphUnion.SetNotUpdatePlot(b: true);
        SetRedraw(redraw: false);
        // The previous flag value is saved rather than reset to false, so an outer caller that had
        // already muted notifications stays muted.
        bool ignore_FireProjViewChanged = _ignore_FireProjViewChanged;
        _ignore_FireProjViewChanged = true;
        try
        {
            // No project means no task, so the tab choice is not persisted.
            nmTaskInfo selectedTask = m_ProjInfo != null ? m_ProjInfo.Tasks.SelectedTask : null;
            if (selectedTask == null)
            {
                // With no project or no selected task there is no task to keep the tab in.
            }
            else if ((object)tabMain.SelectedTab == tabPareto)
            {
                selectedTask.GridSettings.CurrentTab =
                    ResultCurrentTab.rctPareto;
            }
            else if ((object)tabMain.SelectedTab == tabObjImpr)
            {
                selectedTask.GridSettings.CurrentTab =
                    ResultCurrentTab.rctObjectiveImprovement;
            }
            else if ((object)tabMain.SelectedTab == tabHistory)
            {
                selectedTask.GridSettings.CurrentTab =
                    ResultCurrentTab.rctHistory;
            }
            else
            {
                // Any other tab, including the info tab, is recorded as rctNone.
                selectedTask.GridSettings.CurrentTab =
                    ResultCurrentTab.rctNone;
            }
            // The freeze flag is held only around saving the graph settings and the project
            // refresh, and is cleared before the graph-update check below.
            _freezeUpdate_GraphUnion = true;
            SaveGraphSettings(forView: false);
            ProjInfoUpdateSafe(m_ProjInfo,
                nmNvgState.nvgUpdateResUIFilter);
            _freezeUpdate_GraphUnion = false;
            UpdateViewTypeControls();
            // Plotting is re-enabled before the GraphUpdate call below so that the update can
            // draw.
            graphUnion.SetNotUpdatePlot(b: false);
            // No graph update is done while the UI is being updated or loaded.
            if (!_bUpdateUI && !_bLoadUI)
            {
                // Because && binds tighter than ||, this holds for graph view on any tab except
                // info, or for mixed view on every tab.
                if ((object)tabMain.SelectedTab != tabInfo &&
                    ViewType == RestCurVisPresentation.rcpGraph ||
                    ViewType == RestCurVisPresentation.rcpMixed)
                {
                    if (!_freezeUpdate_GraphUnion &&
                        ViewType !=
                        RestCurVisPresentation.rcpTable)
                    {
                        nmTaskInfo selectedTask2 =
                            m_ProjInfo.Tasks.SelectedTask;
                        if (selectedTask2 != null)
                        {
                            nmGraphCtl selected = graphUnion.Selected;
                            // The graph union's indexer turns the selected chart into the index of
                            // its entry in the task's GraphSettings.Graps.
                            GraphUpdate(selected,
                                selectedTask2.GraphSettings.Graps[graphUnion[selected]],
                                updateSelection: false,
                                keepViewMode: false);
                        }
                    }
                }
            }
            // By this point CurrentSplitContainer refers to the newly selected tab's container.
            MoveTableInfo();
            // The hide-diagrams label is moved into Panel1 of the new container, in the same way
            // as the tableInfo panel.
            if (CurrentSplitContainer != null && !CurrentSplitContainer.Panel1.Controls.Contains(lblHideVertexDiagrams))
            {
                CurrentSplitContainer.Panel1.Controls.Add(lblHideVertexDiagrams);
                lblHideVertexDiagrams.Visible = true;
                lblHideVertexDiagrams.Anchor = AnchorStyles.None;
                // Left is set while the label has no anchors, and then it is anchored top-right so
                // it follows the parent's right edge on resize. Example: a parent 600 wide and a
                // label 80 wide give Left = 520.
                lblHideVertexDiagrams.Left = lblHideVertexDiagrams.Parent.Width - lblHideVertexDiagrams.Width;
                lblHideVertexDiagrams.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                lblHideVertexDiagrams.BringToFront();
            }
            // Marks the help data as changed after each tab switch.
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.dfHelpData;

            if ((object)tabMain.SelectedTab == tabInfo)
            {
                if (m_ProjInfo == null)
                {
                    // This return still runs the finally block, so the notification, the redraw
                    // and the unlock still happen.
                    return;
                }
                // The info tab rebuilds its web browser content from the project before the help
                // keyword is taken over.
                nmInfo.Reset(m_ProjInfo, webBrowser);
                helpProvider.SetHelpKeyword(tabMain,
                helpProvider.GetHelpKeyword(tabInfo));
            }
            else if ((object)tabMain.SelectedTab == tabPareto)
            {
                // Each grid tab points the help keyword of both the tab strip and the graph union
                // at that tab's grid.
                helpProvider.SetHelpKeyword(tabMain,
                helpProvider.GetHelpKeyword(grdPareto));
                helpProvider.SetHelpKeyword(graphUnion,
                helpProvider.GetHelpKeyword(grdPareto));
            }
            else if ((object)tabMain.SelectedTab == tabObjImpr)
            {
                helpProvider.SetHelpKeyword(tabMain,
                helpProvider.GetHelpKeyword(grdObjImpr));
                helpProvider.SetHelpKeyword(graphUnion,
                helpProvider.GetHelpKeyword(grdObjImpr));
            }
            else if ((object)tabMain.SelectedTab == tabHistory)
            {
                helpProvider.SetHelpKeyword(tabMain,
                helpProvider.GetHelpKeyword(grdHistory));
                helpProvider.SetHelpKeyword(graphUnion,
                helpProvider.GetHelpKeyword(grdHistory));
            }
        }
        finally
        {
            _ignore_FireProjViewChanged = ignore_FireProjViewChanged;
            // A failure in the notification is logged and not rethrown, so that redraw is always
            // restored and the lock is released.
            try
            {
                FireProjViewChanged();
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmResultCtl.tabMain_SelectedIndexChanged=>FireProjViewChanged", ex);
            }
            SetRedraw(redraw: true);
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Requires m_ProjInfo to be set. The project's current point follows the grid row, and it is
    /// mirrored to the PLM table dialog only while that dialog is visible.
    /// </summary>
    private void UpdateCurrentPoint()
    {
        m_ProjInfo.CurrentPoint = CurrentGridPoint();
        if (PlmTableDlg.ActiveDialog.Visible)
        {
            PlmTableDlg.ActiveDialog.CurrentPoint = m_ProjInfo.CurrentPoint;
        }
    }

    /// <summary>
    /// Row 0 is the header row, so entering it changes nothing. The graph union is moved only when
    /// the Pareto data set is the one selected for graphs. Example: entering row 3 whose column 0
    /// holds 17 sets SelectedCallIndex and tableInfo.CurrentCallIndex to 17.
    /// </summary>
    private void grdPareto_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (iRowIndex <= 0)
            {
                return;
            }
            ParetoTracksUpdate();
            if (nmGraphDataSetType.dstPareto == SelectedDataSetType)
            {
                int callIndex =
                    Convert.ToInt32(((object[,])grdPareto.ValueArr)[iRowIndex, 0]);
                UpdateGraphUnionOnGridCellEnter(callIndex, grdPareto);
            }
            UpdateCurrentPoint();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Selects the calculation in the graph union and the info panel, and refreshes the sort
    /// captions shown on the charts.
    /// </summary>
    private void UpdateGraphUnionOnGridCellEnter(int callIndex, nmGridCtl grd)
    {
        graphUnion.SelectedCallIndex = callIndex;
        SetSortStrings();
        tableInfo.CurrentCallIndex = callIndex;
    }

    /// <summary>
    /// Copies sort information only to active charts whose data set matches the selected grid:
    /// history to dstHistory, Pareto to dstPareto and objective improvement to
    /// dstObjectiveImprovement. The selected chart is then updated separately through the graph
    /// union.
    /// </summary>
    private void SetSortStrings()
    {
        nmGridCtl selectedGrid = SelectedGrid;
        if (selectedGrid == null)
        {
            return;
        }
        foreach (nmGraphCtl activeChart in graphUnion.ActiveCharts)
        {
            if ((object)selectedGrid == grdHistory &&
                activeChart.DataSetType ==
                nmGraphDataSetType.dstHistory || (object)selectedGrid == grdPareto &&
                activeChart.DataSetType ==
                nmGraphDataSetType.dstPareto || (object)selectedGrid == grdObjImpr &&
                activeChart.DataSetType ==
                nmGraphDataSetType.dstObjectiveImprovement)
            {
                SetSortStrings(selectedGrid, activeChart);
            }
        }
        SetSortStringsSelected();
    }

    /// <summary>
    /// Header row 0 of ValueArr holds the column names, so the sorted column's caption comes from
    /// there. A SortColumnIndex of -1 means the grid is unsorted, and a fixed localized caption
    /// with ascending direction is shown instead. Any exception is swallowed, so a failed caption
    /// update never reaches the cell-enter handlers.
    /// </summary>
    private void SetSortStrings(nmGridCtl grd, nmGraphCtl nmgGrph)
    {
        if (grd.ValueArr == null)
        {
            return;
        }
        try
        {
            if (-1 != grd.SortColumnIndex)
            {
                nmgGrph.SetSortingColName(((object[,])grd.ValueArr)[
                    0, grd.SortColumnIndex].ToString());
                if (grd.SortDirection == nmGridSortDirection.nsdAscending)
                {
                    nmgGrph.SetSortDirection(nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
                }
                else
                {
                    nmgGrph.SetSortDirection(nmMUISupportForm.nmResult_nmResultCtl_DescSortText);
                }
            }
            else
            {
                nmgGrph.SetSortingColName(nmMUISupport.nmResultCtlParetoGridUpdateNcall);
                nmgGrph.SetSortDirection(nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
            }
            // Prev is enabled when the selected row is after the first data row, and Next when it
            // is before the last grid row. Example: Rows = 11 (a header plus 10 data rows) and
            // RowSel = 10 enables Prev and disables Next.
            if (grd.Grid.RowSel > 0)
            {
                nmgGrph.SetRowNumber(grd.Grid.RowSel.ToString());
                nmgGrph.SetEnabledPrev(grd.Grid.RowSel > 1);
                nmgGrph.SetEnabledNext(grd.Grid.RowSel < grd.Grid.Rows - 1);
            }
            else
            {
                // With no data row selected, the column caption is cleared.
                nmgGrph.SetSortingColName("");
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Same rules as the per-chart overload, applied through the graph union's Selected* setters. A
    /// null ValueArr falls through to the default caption instead of returning.
    /// </summary>
    private void SetSortStringsSelected()
    {
        try
        {
            nmGridCtl selectedGrid = SelectedGrid;
            if (selectedGrid == null)
            {
                return;
            }
            if (-1 != selectedGrid.SortColumnIndex &&
                selectedGrid.ValueArr != null)
            {
                graphUnion.SelectedSetSortingColName(((object[,])selectedGrid.ValueArr)[
                    0, selectedGrid.SortColumnIndex].ToString());
                if (selectedGrid.SortDirection == nmGridSortDirection.nsdAscending)
                {
                    graphUnion.SelectedSetSortDirection(nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
                }
                else
                {
                    graphUnion.SelectedSetSortDirection(nmMUISupportForm.nmResult_nmResultCtl_DescSortText);
                }
            }
            else
            {
                graphUnion.SelectedSetSortingColName(nmMUISupport.nmResultCtlParetoGridUpdateNcall);
                graphUnion.SelectedSetSortDirection(nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
            }
            if (selectedGrid.Grid.RowSel > 0)
            {
                graphUnion.SelectedSetRowNumber(selectedGrid.Grid.RowSel.ToString());
                graphUnion.SelectedSetEnabledPrev(selectedGrid.Grid.RowSel >
                    1);
                graphUnion.SelectedSetEnabledNext(selectedGrid.Grid.RowSel <
                    selectedGrid.Grid.Rows - 1);
            }
            else
            {
                graphUnion.SelectedSetSortingColName("");
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Only resizes made with the mouse refresh the Pareto tracks.
    /// </summary>
    private void grdPareto_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (bMouseResize)
            {
                ParetoTracksUpdate();
            }
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Row height changes refresh the tracks only when the header runs horizontally.
    /// </summary>
    private void grdPareto_RowResize(object sender, int iRowIndex, int iNewHeight)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (grdPareto.HeaderOrientation ==
                nmGridHeaderOrientation.nsdoHorizontal)
            {
                ParetoTracksUpdate();
            }
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Shared by the grids. Switching a grid's header to vertical refreshes the current tracks, and
    /// every orientation change marks help data dirty and fires the view-changed notification.
    /// </summary>
    private void grds_AfterHeaderOrientation(object sender)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (((nmGridCtl)sender).HeaderOrientation ==
                nmGridHeaderOrientation.nsdoVertical)
            {
                CurrentTracksUpdate();
            }
            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.dfHelpData;

            FireProjViewChanged();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// m_bHistoryGridBreakCellEnter suppresses this handler entirely while it is set. Unlike the
    /// Pareto handler, the project's current point is updated before the tracks and the graph.
    /// </summary>
    private void grdHistory_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (m_bHistoryGridBreakCellEnter)
            {
                return;
            }
            if (iRowIndex <= 0)
            {
                return;
            }
            UpdateCurrentPoint();
            HistoryTracksUpdate();
            if (nmGraphDataSetType.dstHistory == SelectedDataSetType)
            {
                int callIndex =
                    Convert.ToInt32(((object[,])grdHistory.ValueArr)[iRowIndex, 0]);
                UpdateGraphUnionOnGridCellEnter(callIndex, grdHistory);
            }
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Every scroll of the Pareto grid refreshes its tracks.
    /// </summary>
    private void grdPareto_Scroll(object sender, ScrollEventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            ParetoTracksUpdate();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// The grid view is refreshed first, and the tracks are updated after it, once the columns have
    /// changed.
    /// </summary>
    private void grdPareto_ColumnInfoChange(object sender)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            grdPareto.GridUpdateView();
            ParetoTracksUpdate();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Unlike the other cell-enter handlers, this one also requires a non-zero row count before
    /// reading ValueArr. Only the PLM dialog's point is updated here, not the project's current
    /// point.
    /// </summary>
    private void grdObjImpr_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (iRowIndex <= 0)
            {
                return;
            }
            ObjImprTracksUpdate();
            if (nmGraphDataSetType.dstObjectiveImprovement ==
                SelectedDataSetType && grdObjImpr.RowCount > 0)
            {
                int callIndex =
                    Convert.ToInt32(((object[,])grdObjImpr.ValueArr)[iRowIndex, 0]);
                UpdateGraphUnionOnGridCellEnter(callIndex, grdObjImpr);
            }
            if (PlmTableDlg.ActiveDialog.Visible)
            {
                PlmTableDlg.ActiveDialog.CurrentPoint = CurrentGridPoint();
            }
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Each Before/After scroll pair brackets a grid scroll with a per-grid flag that is true only
    /// while that grid's scroll is in progress.
    /// </summary>
    private void grdHistory_AfterGridScroll(object sender, bool bIsVScroll)
    {
        m_bHistrGridScroll = false;
    }

    private void grdHistory_BeforeGridScroll(object sender, bool bIsVScroll)
    {
        m_bHistrGridScroll = true;
    }

    private void grdObjImpr_AfterGridScroll(object sender, bool bIsVScroll)
    {
        bgrdObjImprScroll = false;
    }

    private void grdObjImpr_BeforeGridScroll(object sender, bool bIsVScroll)
    {
        bgrdObjImprScroll = true;
    }

    private void grdPareto_AfterGridScroll(object sender, bool bIsVScroll)
    {
        m_bgrdParetoScroll = false;
    }

    private void grdPareto_BeforeGridScroll(object sender, bool bIsVScroll)
    {
        m_bgrdParetoScroll = true;
    }

    /// <summary>
    /// Returns before taking the lock while the project is closing. Returns inside the lock while a
    /// report, HTML or RTF export is running. Becoming visible rebinds the grid and graph and
    /// reapplies the filter state. Becoming hidden only sets the graph union's
    /// IgnoreVisibleChangedEvent. Exceptions are swallowed.
    /// </summary>
    private void nmResultCtl_VisibleChanged(object sender, EventArgs e)
    {
        if (nmProjInfoCls.ProjClosing)
        {
            return;
        }
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            if (iosoExternalManagement.nmExtAppStateReport ==
                iosoExternalManagement.ApplicationState)
            {
                return;
            }
            if (iosoExternalManagement.nmExtAppStateSavingAsHTML ==
                iosoExternalManagement.ApplicationState)
            {
                return;
            }
            if (iosoExternalManagement.nmExtAppStateSavingAsRTF ==
                iosoExternalManagement.ApplicationState)
            {
                return;
            }
            if (Visible)
            {
                SetCurrentGridAndGraph();
                OnChangeFilterState();
                return;
            }
            if (!graphUnion.IgnoreVisibleChangedEvent)
            {
                graphUnion.IgnoreVisibleChangedEvent = true;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Uses the stored view type.
    /// </summary>
    private void SetCurrentGridAndGraph()
    {
        SetCurrentGridAndGraph(_viewType);
    }

    /// <summary>
    /// Picks the grid that matches the data set selected for graphs. The objective label and combo
    /// box are shown only for objective improvement, and the view-mode splitter only in mixed view
    /// with a non-empty data set. For any other data set value the grid stays null, but the
    /// three-argument overload is still called before this method returns.
    /// </summary>
    private void SetCurrentGridAndGraph(RestCurVisPresentation viewType)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        SetRedraw(redraw: false);
        try
        {
            if (m_ProjInfo == null)
            {
                return;
            }
            nmGridCtl nmGridCtl = null;
            nmGraphDataSetType nmGraphDataSetType = SelectedDataSetType;
            switch (nmGraphDataSetType)
            {
                case nmGraphDataSetType.dstPareto:
                    nmGridCtl = grdPareto;
                    nmGraphDataSetType = nmGraphDataSetType.dstPareto;
                    lblObjImpr.Visible = (cmbObjImpr.Visible = false);
                    break;
                case nmGraphDataSetType.dstObjectiveImprovement:
                    nmGridCtl = grdObjImpr;
                    nmGraphDataSetType = nmGraphDataSetType.dstObjectiveImprovement;
                    lblObjImpr.Visible = (cmbObjImpr.Visible = true);
                    break;
                case nmGraphDataSetType.dstHistory:
                    nmGridCtl = grdHistory;
                    nmGraphDataSetType = nmGraphDataSetType.dstHistory;
                    lblObjImpr.Visible = (cmbObjImpr.Visible = false);
                    break;
            }
            splitterViewMode.Visible = nmGraphDataSetType != nmGraphDataSetType.dstEmpty &&
                                       viewType == RestCurVisPresentation.rcpMixed;
            if (nmGridCtl != null)
            {
                nmGridCtl.Visible = true;
            }
            nmGraphCtl selected = graphUnion.Selected;
            SetCurrentGridAndGraph(viewType, selected, nmGridCtl);
            if (nmGridCtl == null || selected == null)
            {
                return;
            }
            // The selected chart is switched to the grid's data set when they differ.
            if (selected.DataSetType != nmGraphDataSetType)
            {
                ChangeGraphDataSetType(graphUnion.Selected,
                    nmGraphDataSetType);
            }
            if (nmGridCtl.CurrentRowIndex > 0)
            {
                // The chart's SelIndex is zero-based and the calculation number in column 0 is
                // one-based. Example: calculation 5 matches SelIndex 4 and causes no update, while
                // SelIndex 2 would reselect calculation 5.
                int num = Convert.ToInt32(((object[,])nmGridCtl.ValueArr)[nmGridCtl.CurrentRowIndex,
                    0]);
                if (selected.SelIndex != num - 1)
                {
                    UpdateGraphUnionOnGridCellEnter(num,
                        nmGridCtl);
                }
            }
        }
        finally
        {
            SetRedraw(redraw: true);
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Climbs the OwnerItem chain to the top-level item, whose Owner must be a ContextMenuStrip or
    /// the cast throws. The strip is matched against the history and objective improvement grids'
    /// menus, and any other strip maps to the Pareto grid.
    /// </summary>
    private nmGridCtl GridFromMenuItem(ToolStripItem mni)
    {
        ToolStripItem ownerItem = mni;
        while (ownerItem.OwnerItem != null)
        {
            ownerItem = ownerItem.OwnerItem;
        }
        ContextMenuStrip contextMenuStrip = (ContextMenuStrip)ownerItem.Owner;
        if ((object)contextMenuStrip != grdHistory.ContextMenuStrip)
        {
            if ((object)contextMenuStrip != grdObjImpr.ContextMenuStrip)
            {
                return grdPareto;
            }
            return grdObjImpr;
        }
        return grdHistory;
    }

    /// <summary>
    /// The three QueryTableString handlers build the grid's table text under the project lock. The
    /// unlock in finally runs after the return value has been computed.
    /// </summary>
    private string grdObjImpr_QueryTableString(object sender)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            return GetObjImprString();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    private string grdPareto_QueryTableString(object sender)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            return GetParetoString();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Shows a tooltip for header cells only. m_iArrColToolTipIndex caches the column whose tooltip
    /// is current, so moving within that column returns true without rebuilding it. A negative
    /// column hides the tooltip, and any non-header row clears the cache and returns false.
    /// </summary>
    private bool grd_GridMouseMoveLogical(object sender, int iArrRowIndex, int iArrColIndex)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            nmGridCtl nmGridCtl = (nmGridCtl)sender;
            if (nmTaskInfoCln.ciInvalidIndex ==
                m_ProjInfo.Tasks.Selected)
            {
                return false;
            }
            if (m_iArrColToolTipIndex == iArrColIndex)
            {
                return true;
            }
            if (iArrColIndex < 0)
            {
                nmGridCtl.ToolTipSettings.Active = false;
                m_iArrColToolTipIndex = -1;
                return true;
            }
            if (iArrRowIndex != 0)
            {
                m_iArrColToolTipIndex = -1;
                return false;
            }
            // The tooltip is deactivated before its text changes and reactivated afterwards.
            nmGridCtl.ToolTipSettings.Active = false;
            m_iArrColToolTipIndex = iArrColIndex;
            string txt;
            // Column 0 is the calculation-number column. Other columns are offset by one to give
            // the task parameter index. Example: column 3 shows the tooltip of parameter 2.
            if (iArrColIndex == 0)
            {
                txt = nmMUISupport.cs_nmResult_nmResultCtl_ToolTipText_CalculationNumber;
            }
            else
            {
                txt = nmTaskParamToolTipHelper.TaskParamToolTipText(m_ProjInfo,
                    m_ProjInfo.Tasks.SelectedTask, iArrColIndex -
                                                   1, this);
            }
            nmGridCtl.SetToolTip(txt);
            nmGridCtl.ToolTipSettings.Active = true;
            return true;
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Persists graph settings and the result UI when focus leaves the control. Failures are
    /// swallowed.
    /// </summary>
    private void nmResultCtl_Leave(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            SaveGraphSettings(forView: false);
            SaveResultUI();
        }
        catch (Exception)
        {
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Default splitter positions are applied before the view type is initialised.
    /// </summary>
    private void nmResultCtl_Load(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            MoveSplitersInDefault();
            InitViewType();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Holds both the project lock and a monitor on this control. The chosen index is stored in the
    /// task's grid settings, then the objective improvement grid is rebuilt before the forced graph
    /// union update, so the graphs use the new rows. Exceptions are swallowed.
    /// </summary>
    private void cmbObjImpr_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            lock (this)
            {
                if (m_ProjInfo != null)
                {
                    m_ProjInfo.Tasks.SelectedTask.GridSettings
                        .icmbObjImprSelectedIndex = cmbObjImpr.SelectedIndex;
                }
                ObjImprGridUpdate();
                UpdateGraphUnion(force: true);
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.dfHelpData;
                FireProjViewChanged();
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    private string grdHistory_QueryTableString(object sender)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            return GetHistoryString();
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// A filter dialog's redraw request is handled as a filter change.
    /// </summary>
    private void dlg_RedrawGraph(object sender)
    {
        OnFiltersChanged();
    }

    /// <summary>
    /// Builds a fresh filter grid for the selected task.
    /// </summary>
    private nmGridCtl grds_QueryFilterGrid(object sender)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            return frmHistPlotFilterDlg.CreateInitFilterGrid(m_ProjInfo,
                m_ProjInfo.Tasks.SelectedTask);
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    private void grds_BeforeUserInterfaceOperation(object sender)
    {
    }

    private void grds_AfterUserInterfaceOperation(object sender)
    {
    }

    /// <summary>
    /// bHandled is set to true on every path, so the caller never falls back to its own handling.
    /// Without a project the verb is reported as disabled.
    /// </summary>
    private bool grds_IsMainVerbEnabled(object sender, nmMainVerbs nmVerb, out bool bHandled)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            bHandled = true;
            if (m_ProjInfo != null)
            {
                return m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb);
            }
            return false;
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// The grid's redraw is turned off before the modal column settings dialog is shown. The
    /// finally block turns it back on only if the grid was resolved. The using declaration disposes
    /// the dialog when the try block ends.
    /// </summary>
    private void grds_MenuItemFieldSettingsClick(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        nmGridCtl nmGridCtl = null;
        try
        {
            nmGridCtl = GridFromMenuItem((ToolStripItem)sender);
            nmGridCtl.Redraw = false;
            using dlgResultColumnSettings dlgResultColumnSettings =
                new dlgResultColumnSettings(m_ProjInfo, nmGridCtl);
            if (DialogResult.OK == dlgResultColumnSettings.ShowDialog(this))
            {
                // Errors while rebuilding the grid and the graphs are swallowed, so Resort still
                // runs after OK.
                try
                {
                    nmGridCtl.InitGrid();
                    nmGridCtl.Grid.InitGridScrollBars();
                    nmGridCtl.FireColumnInfoChange();
                    grds_OnColumnInfoChange(nmGridCtl);
                    UpdateGraphOnColumnInfoChanged(nmGridCtl);
                }
                catch (Exception)
                {
                }
                nmGridCtl.Resort();
            }
        }
        finally
        {
            if (nmGridCtl != null)
            {
                nmGridCtl.Redraw = true;
            }
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// The folder shown is resolved from the grid's safe-files root and the clicked menu item's
    /// text.
    /// </summary>
    private void grds_MenuItemModelSafeFilesClick(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            ToolStripItem toolStripItem = (ToolStripItem)sender;
            nmGridCtl grd = GridFromMenuItem(toolStripItem);
            string rootDirectoryPath =
                nmModelSafeFileInfo.GetSafeFileDestinationFullPath(
                    GetSafeFilesRootDirectoryPath(grd), toolStripItem.Text);
            nmModelSafeFileInfo.ShowSafeFileFolder(rootDirectoryPath);
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }

    /// <summary>
    /// Always acts on the history grid, whichever grid's menu was used. Row and RowSel may be in
    /// either order, so the smaller one is the first row and the larger one the last. Example: Row
    /// 7 and RowSel 3 process rows 3 to 7. The start is clamped to 1 so the header is skipped.
    /// </summary>
    private void grds_MarkAsAbnormalClick(object sender, EventArgs e)
    {
        if (m_ProjInfo != null)
        {
            m_ProjInfo.LockObject.Lock();
        }
        try
        {
            ToolStripItem toolStripItem = (ToolStripItem)sender;
            nmGridCtl nmGridCtl = grdHistory;
            int num = (nmGridCtl.Grid.Row <=
                      nmGridCtl.Grid.RowSel)
                ? nmGridCtl.Grid.Row
                : nmGridCtl.Grid.RowSel;
            int num2 = (nmGridCtl.Grid.Row <=
                       nmGridCtl.Grid.RowSel)
                ? nmGridCtl.Grid.RowSel
                : nmGridCtl.Grid.Row;
            if (num2 <= 0)
            {
                return;
            }
            for (int i = Math.Max(num, 1); i <= num2; i++)
            {
                int num3 = Convert.ToInt32(((object[,])nmGridCtl.ValueArr)[i, 0]);
                // Column 0 holds a one-based calculation number, and CalcProtocol is indexed from
                // zero.
                num3--;
                nmProtocolPoint protocol =
                    m_ProjInfo.Tasks.SelectedTask.CalcProtocol[num3].Protocol;
                // Protocols without output values are skipped entirely, and synthetic values are
                // overwritten only when present.
                if (protocol == null || protocol.OutParams == null)
                {
                    continue;
                }
                for (int j = 0; j < protocol.OutParams.Length; j++)
                {
                    protocol.OutParams[j] = nmMathHelper.GenerateAbnormalValue();
                }
                if (protocol.SyntheticParams == null)
                {
                    continue;
                }
                for (int k = 0; k < protocol.SyntheticParams.Length; k++)
                {
                    protocol.SyntheticParams[k] = nmMathHelper.GenerateAbnormalValue();
                }
            }
            // A forced UI refresh shows the overwritten values in the grids and graphs.
            UpdateUI(force: true);
        }
        finally
        {
            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock();
            }
        }
    }
}
