/*
 * Event handlers of the results control keep three result grids (Pareto, objective improvement,
 * history), the tab strip, a shared info table and a union of charts in step with each other and
 * with the project. When a project is present, most handlers take its GuiCalcProtocolLoad lock
 * first and release it in a finally block, so their work runs under that lock. Entering a data
 * cell refreshes the grid's tracks and, when the chart data matches that grid, sets the chart's
 * selected call from column 0 of the grid's value array. It then pushes sort and row captions to
 * the charts and records the current point. A tab switch saves graph settings, refreshes the
 * project view, moves the info table and help keywords, and raises the view-changed notification
 * in its finally block.
 */
using System;
using System.Windows.Forms;
namespace nmResult
{
    public partial class nmResultCtl : UserControl, nmShared.IDetailControl, nmGraphs.IiosoDataViewSupport
    {
        /// <summary>
        /// Moves the shared tableInfo control into Panel2 of the current tab's split container, but
        /// only when it is not already there. When it leaves the history container for another one,
        /// its width is stored in _widthTableInfo and it is shrunk to its minimum width plus 2.
        /// When it comes back to history, that stored width is restored after it has been added and
        /// refreshed. Example: width 300, minimum 120 gives a stored 300 and a width of 122
        /// elsewhere, then 300 again in history.
        /// </summary>
        private void MoveTableInfo()
        {
            // When there is no split container for the current view, the control is neither moved
            // nor changed.
            SplitContainer currentSplitContainer = this.CurrentSplitContainer;
            if (currentSplitContainer != null)
            {
                if (!currentSplitContainer.Panel2.Controls.Contains(this.tableInfo))
                {
                    // The width is read before the shrink and only when leaving history, so
                    // _widthTableInfo always holds the width the user had in the history layout.
                    if (currentSplitContainer != this.splitContainerHistory && this.splitContainerHistory.Panel2.Controls.Contains(this.tableInfo))
                    {
                        this._widthTableInfo = this.tableInfo.Width;
                        this.tableInfo.Width = this.tableInfo.MinimumSize.Width + 2;
                    }
                    // Adding a control to another parent's Controls collection takes it out of its
                    // previous parent, so this single call performs the whole move.
                    currentSplitContainer.Panel2.Controls.Add(this.tableInfo);
                    // Runs after the add so the grid, not the freshly added tableInfo, ends up at
                    // the front of its parent's z-order.
                    this.CurrentGrid.BringToFront();
                    this.UpdateTableInfo();
                    // A stored width of zero means no width has been saved yet, so the width set
                    // during the move is kept.
                    if (currentSplitContainer == this.splitContainerHistory && this._widthTableInfo > 0)
                    {
                        this.tableInfo.Width = this._widthTableInfo;
                    }
                }
                // The resize button is offered only while the table sits in the history layout,
                // which is the only place whose width is remembered.
                this.tableInfo.ShowResizeButton = (currentSplitContainer == this.splitContainerHistory);
            }
        }

        /// <summary>
        /// Runs when the user picks another result tab. It stores the chosen tab in the selected
        /// task's grid settings, refreshes the graph and Pareto views, and redraws the selected
        /// chart when a graph is visible. It then moves tableInfo and the hide-diagrams label into
        /// the new layout, marks the GUI dirty and sets help keywords. Drawing is suspended for the
        /// whole switch, and the view-changed notification is raised exactly once, in the finally
        /// block.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                // The lock is taken only when a project exists, and flag remembers that so the
                // finally block unlocks only in that case.
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            // Plot updates and control redraw are switched off so the many layout changes below do
            // not repaint one by one; redraw is turned back on in the finally block.
            this.graphUnion.SetNotUpdatePlot(true);
            this.SetRedraw(false);
            // The previous suppression value is kept and restored in the finally block rather than
            // cleared, so a nested call sees the state its caller had.
            bool ignore_FireProjViewChanged = this._ignore_FireProjViewChanged;
            this._ignore_FireProjViewChanged = true;
            try
            {
                // curr is null when there is no project or no task is selected; then nothing is
                // stored, but layout, help keywords and the notification still run.
                nmProjInfo.nmTaskInfo curr = this.m_ProjInfo != null ? this.m_ProjInfo.Tasks.SelectedTask : null;
                if (curr == null)
                {
                    // With no project or no selected task there is no task to keep the tab in.
                }
                else if (this.tabMain.SelectedTab == this.tabPareto)
                {
                    // Pareto, objective improvement and history tabs map to their own values; any
                    // other tab, including the info tab, is stored as rctInfo.
                    curr.GridSettings.CurrentTab = nmProjInfo.ResultCurrentTab.rctPareto;
                }
                else if (this.tabMain.SelectedTab == this.tabObjImpr)
                {
                    curr.GridSettings.CurrentTab = nmProjInfo.ResultCurrentTab.rctObjImpr;
                }
                else if (this.tabMain.SelectedTab == this.tabHistory)
                {
                    curr.GridSettings.CurrentTab = nmProjInfo.ResultCurrentTab.rctHistory;
                }
                else
                {
                    curr.GridSettings.CurrentTab = nmProjInfo.ResultCurrentTab.rctInfo;
                }
                // This flag stays true only while graph settings are saved and the project view is
                // refreshed, and is cleared again right after.
                this._freezeUpdate_GraphUnion = true;
                this.SaveGraphSettings(false);
                // The update covers the graph, the Pareto grid, the Pareto scatter and the Pareto
                // parallel view, combined as flags.
                this.ProjInfoUpdateSafe(this.m_ProjInfo, nmSharedConst.nmNvgState.nvsGraph | nmSharedConst.nmNvgState.nvsParetoGrid | nmSharedConst.nmNvgState.nvsParetoScatter | nmSharedConst.nmNvgState.nvsParetoParallel, false);
                this._freezeUpdate_GraphUnion = false;
                this.UpdateViewTypeControls();
                this.graphUnion.SetNotUpdatePlot(false);
                // No redraw happens while a UI update or a UI load is already running.
                if (!this._bUpdateUI && !this._bLoadUI)
                {
                    // A chart is redrawn for a graph-only view on any tab except info, or for a
                    // table-and-graph view on any tab. Example: info tab with rcvpGraph is
                    // skipped, info tab with rcvpTableGraph proceeds.
                    if (((this.tabMain.SelectedTab != this.tabInfo) && (this.ViewType == nmProjInfo.RestCurVisPresentation.rcvpGraph)) || (this.ViewType == nmProjInfo.RestCurVisPresentation.rcvpTableGraph))
                    {
                        if ((!this._freezeUpdate_GraphUnion) && (this.ViewType != nmProjInfo.RestCurVisPresentation.rcvpTable))
                        {
                            nmProjInfo.nmTaskInfo taskInfo = this.m_ProjInfo.Tasks.SelectedTask;
                            if (taskInfo != null)
                            {
                                nmGraphs.nmGraphCtl sel = this.graphUnion.Selected;
                                // The graph union's indexer turns the selected chart into its
                                // position in the task's saved graph list, so the stored settings
                                // of that chart are used for the redraw.
                                this.GraphUpdate(sel, taskInfo.GraphSettings.Graps[this.graphUnion[sel]], false, false);
                            }
                        }
                    }
                }
                // tableInfo is moved only after the tab change is stored and the views are
                // refreshed, so the current split container and grid already reflect the new tab.
                this.MoveTableInfo();
                // The label is added once per container; because adding moves it, it follows the
                // user from one tab's container to the next.
                if (this.CurrentSplitContainer != null && !this.CurrentSplitContainer.Panel1.Controls.Contains(this.lblHideVertexDiagrams))
                {
                    this.CurrentSplitContainer.Panel1.Controls.Add(this.lblHideVertexDiagrams);
                    this.lblHideVertexDiagrams.Visible = true;
                    // Anchoring is cleared before Left is set and restored afterwards, so the
                    // label is placed at the right edge and then stays there when the panel
                    // resizes. Example: parent width 800 and label width 120 give Left = 680.
                    this.lblHideVertexDiagrams.Anchor = AnchorStyles.None;
                    this.lblHideVertexDiagrams.Left = this.lblHideVertexDiagrams.Parent.Width - this.lblHideVertexDiagrams.Width;
                    this.lblHideVertexDiagrams.Anchor = (AnchorStyles.Right | AnchorStyles.Top);
                    this.lblHideVertexDiagrams.BringToFront();
                }
                // Marking the GUI part dirty records that the view state changed and should be
                // saved with the project.
                nmProjInfo.nmProjInfoCls.Dirty |= nmProjInfo.nmProjInfoCls.DirtyFlags.GUI;
                if (this.tabMain.SelectedTab == this.tabInfo)
                {
                    if (this.m_ProjInfo != null)
                    {
                        // On the info tab the page in the web browser is reset from the project;
                        // without a project the page and help keyword are left unchanged.
                        nmProjInfo.nmInfo.Reset(this.m_ProjInfo, this.webBrowser);
                        this.helpProvider.SetHelpKeyword(this.tabMain, this.helpProvider.GetHelpKeyword(this.tabInfo));
                    }
                }
                else if (this.tabMain.SelectedTab == this.tabPareto)
                {
                    // For grid tabs both the tab strip and the chart area get the grid's help
                    // keyword, so help opened from the chart leads to the same topic as the grid.
                    this.helpProvider.SetHelpKeyword(this.tabMain, this.helpProvider.GetHelpKeyword(this.grdPareto));
                    this.helpProvider.SetHelpKeyword(this.graphUnion, this.helpProvider.GetHelpKeyword(this.grdPareto));
                }
                else if (this.tabMain.SelectedTab == this.tabObjImpr)
                {
                    this.helpProvider.SetHelpKeyword(this.tabMain, this.helpProvider.GetHelpKeyword(this.grdObjImpr));
                    this.helpProvider.SetHelpKeyword(this.graphUnion, this.helpProvider.GetHelpKeyword(this.grdObjImpr));
                }
                else if (this.tabMain.SelectedTab == this.tabHistory)
                {
                    this.helpProvider.SetHelpKeyword(this.tabMain, this.helpProvider.GetHelpKeyword(this.grdHistory));
                    this.helpProvider.SetHelpKeyword(this.graphUnion, this.helpProvider.GetHelpKeyword(this.grdHistory));
                }
            }
            finally
            {
                // Restored before the notification below, so that call is not suppressed by this
                // handler's own flag.
                this._ignore_FireProjViewChanged = ignore_FireProjViewChanged;
                try
                {
                    // A failing notification is only logged, so redraw is still restored and the
                    // lock is still released.
                    this.FireProjViewChanged();
                }
                catch (Exception ex)
                {
                    nmShared.SharedLog.AddToLog("nmResultCtl.tabMain_SelectedIndexChanged=>FireProjViewChanged", ex, true);
                }
                this.SetRedraw(true);
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Stores the current grid point in the project and, while the table dialog is shown,
        /// passes it on to that dialog. m_ProjInfo is dereferenced here, so it must be set.
        /// </summary>
        private void UpdateCurrentPoint()
        {
            this.m_ProjInfo.CurrentPoint = this.CurrentGridPoint();
            if (nmProjSettings.plm.PlmTableDlg.ActiveDialog.Visible)
            {
                nmProjSettings.plm.PlmTableDlg.ActiveDialog.CurrentPoint = this.m_ProjInfo.CurrentPoint;
            }
        }

        /// <summary>
        /// Row 0 is the header row, so only data rows act. The tracks are refreshed first, and the
        /// chart selection moves only when the chart shows the Pareto set. Example: entering row 3,
        /// whose column 0 holds 17, sets the chart's selected call index to 17.
        /// </summary>
        private void grdPareto_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                if (iRowIndex > 0)
                {
                    this.ParetoTracksUpdate();
                    if (nmProjInfo.nmGraphDataSetType.ParetoSet == this.SelectedDataSetType)
                    {
                        // Column 0 of the value array holds the calculation number, which links a
                        // grid row to the matching chart point whatever the grid's sort order.
                        int iArrRowIndex = Convert.ToInt32(((object[,])this.grdPareto.ValueArr)[iRowIndex, 0]);
                        this.UpdateGraphUnionOnGridCellEnter(iArrRowIndex, this.grdPareto);
                    }
                    this.UpdateCurrentPoint();
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Selects the given calculation in the graph union and then refreshes the sort and row
        /// captions shown on the charts.
        /// </summary>
        private void UpdateGraphUnionOnGridCellEnter(int iArrRowIndex, nmGrid.nmGridCtl grd)
        {
            this.graphUnion.SelectedCallIndex = iArrRowIndex;
            this.SetSortStrings();
        }

        /// <summary>
        /// Pushes sort and row captions to each active chart whose data set type matches the
        /// selected grid: history with History, Pareto with ParetoSet, objective improvement with
        /// ObjectiveImprovement. Afterwards the graph union's selected chart is updated as well.
        /// Nothing happens when no grid is selected.
        /// </summary>
        private void SetSortStrings()
        {
            nmGrid.nmGridCtl selectedGrid = this.SelectedGrid;
            if (selectedGrid != null)
            {
                foreach (nmGraphs.nmGraphCtl nmgGrph in this.graphUnion.ActiveCharts)
                {
                    bool flag = selectedGrid == this.grdHistory && nmgGrph.DataSetType == nmProjInfo.nmGraphDataSetType.History || selectedGrid == this.grdPareto && nmgGrph.DataSetType == nmProjInfo.nmGraphDataSetType.ParetoSet || selectedGrid == this.grdObjImpr && nmgGrph.DataSetType == nmProjInfo.nmGraphDataSetType.ObjectiveImprovement;
                    if (flag)
                    {
                        this.SetSortStrings(selectedGrid, nmgGrph);
                    }
                }
                this.SetSortStringsSelected();
            }
        }

        /// <summary>
        /// Copies one grid's sort state and row position onto one chart. Row 0 of the value array
        /// holds the column captions, so [0, SortColumnIndex] is the caption of the sorted column.
        /// An index of -1 means unsorted, and then the calculation-number caption with ascending
        /// order is shown. With a selected data row, Prev is enabled above row 1 and Next below the
        /// last row. Example: Rows 10 and RowSel 9 enable Prev and disable Next. Any exception is
        /// swallowed, so the captions may be left partly updated.
        /// </summary>
        private void SetSortStrings(nmGrid.nmGridCtl grd, nmGraphs.nmGraphCtl nmgGrph)
        {
            bool flag = grd.ValueArr == null;
            if (!flag)
            {
                try
                {
                    if (-1 != grd.SortColumnIndex)
                    {
                        nmgGrph.SetSortingColName(((object[,])grd.ValueArr)[0, grd.SortColumnIndex].ToString());
                        if (grd.SortDirection == nmShared.nmGridSortDirection.Ascendent)
                        {
                            nmgGrph.SetSortDirection(nmMUI.nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
                        }
                        else
                        {
                            nmgGrph.SetSortDirection(nmMUI.nmMUISupportForm.nmResult_nmResultCtl_DescSortText);
                        }
                    }
                    else
                    {
                        nmgGrph.SetSortingColName(nmMUI.nmMUISupport.nmResultCtlParetoGridUpdateNcall);
                        nmgGrph.SetSortDirection(nmMUI.nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
                    }
                    if (grd.Grid.RowSel > 0)
                    {
                        nmgGrph.SetRowNumber(grd.Grid.RowSel.ToString());
                        nmgGrph.SetEnabledPrev(grd.Grid.RowSel > 1);
                        nmgGrph.SetEnabledNext(grd.Grid.RowSel < grd.Grid.Rows - 1);
                    }
                    else
                    {
                        // With no data row selected, the column caption is cleared and the row
                        // number and buttons are left as they were.
                        nmgGrph.SetSortingColName("");
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same captions as the two-argument overload, but set through the graph union on its
        /// selected chart. The sorted-column branch also requires a value array; otherwise it falls
        /// back to the calculation-number caption in ascending order. Exceptions are swallowed.
        /// </summary>
        private void SetSortStringsSelected()
        {
            try
            {
                nmGrid.nmGridCtl selectedGrid = this.SelectedGrid;
                bool flag = selectedGrid == null;
                if (!flag)
                {
                    if (-1 != selectedGrid.SortColumnIndex && null != selectedGrid.ValueArr)
                    {
                        this.graphUnion.SelectedSetSortingColName(((object[,])selectedGrid.ValueArr)[0, selectedGrid.SortColumnIndex].ToString());
                        if (selectedGrid.SortDirection == nmShared.nmGridSortDirection.Ascendent)
                        {
                            this.graphUnion.SelectedSetSortDirection(nmMUI.nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
                        }
                        else
                        {
                            this.graphUnion.SelectedSetSortDirection(nmMUI.nmMUISupportForm.nmResult_nmResultCtl_DescSortText);
                        }
                    }
                    else
                    {
                        this.graphUnion.SelectedSetSortingColName(nmMUI.nmMUISupport.nmResultCtlParetoGridUpdateNcall);
                        this.graphUnion.SelectedSetSortDirection(nmMUI.nmMUISupportForm.nmResult_nmResultCtl_AscSortText);
                    }
                    if (selectedGrid.Grid.RowSel > 0)
                    {
                        this.graphUnion.SelectedSetRowNumber(selectedGrid.Grid.RowSel.ToString());
                        this.graphUnion.SelectedSetEnabledPrev(selectedGrid.Grid.RowSel > 1);
                        this.graphUnion.SelectedSetEnabledNext(selectedGrid.Grid.RowSel < selectedGrid.Grid.Rows - 1);
                    }
                    else
                    {
                        this.graphUnion.SelectedSetSortingColName("");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only resizes made with the mouse refresh the Pareto tracks; resizes made in code leave
        /// them unchanged.
        /// </summary>
        private void grdPareto_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                if (true == bMouseResize)
                {
                    this.ParetoTracksUpdate();
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// A row resize changes track layout only while the Pareto grid's headers are horizontal,
        /// so other orientations skip the refresh.
        /// </summary>
        private void grdPareto_RowResize(object sender, int iRowIndex, int iNewHeight)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                if (this.grdPareto.HeaderOrientation == nmShared.nmGridHeaderOrientation.Horizontal)
                {
                    this.ParetoTracksUpdate();
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Shared by the grids: a switch to vertical headers refreshes the current tracks. Every
        /// orientation change marks the GUI dirty and raises the view-changed notification. sender
        /// must be an nmGridCtl.
        /// </summary>
        private void grds_AfterHeaderOrientation(object sender)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                if (((nmGrid.nmGridCtl)sender).HeaderOrientation == nmShared.nmGridHeaderOrientation.Vertical)
                {
                    this.CurrentTracksUpdate();
                }
                nmProjInfo.nmProjInfoCls.Dirty |= nmProjInfo.nmProjInfoCls.DirtyFlags.GUI;
                this.FireProjViewChanged();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// While m_bHistoryGridBreakCellEnter is set, cell entry is ignored. For a data row, the
        /// current point is stored before the history tracks are refreshed. The chart selection
        /// follows only when the chart shows history data, using the calculation number from column
        /// 0.
        /// </summary>
        private void grdHistory_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                bool bHistoryGridBreakCellEnter = this.m_bHistoryGridBreakCellEnter;
                if (!bHistoryGridBreakCellEnter)
                {
                    if (iRowIndex > 0)
                    {
                        this.UpdateCurrentPoint();
                        this.HistoryTracksUpdate(false);
                        if (nmProjInfo.nmGraphDataSetType.History == this.SelectedDataSetType)
                        {
                            int iArrRowIndex = Convert.ToInt32(((object[,])this.grdHistory.ValueArr)[iRowIndex, 0]);
                            this.UpdateGraphUnionOnGridCellEnter(iArrRowIndex, this.grdHistory);
                        }
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Every scroll of the Pareto grid refreshes its tracks so they follow the visible rows.
        /// </summary>
        private void grdPareto_Scroll(object sender, ScrollEventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                this.ParetoTracksUpdate();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        private void grdPareto_ColumnInfoChange(object sender)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                // The grid view is rebuilt before the tracks, so the tracks are computed from the
                // new column layout.
                this.grdPareto.GridUpdateView();
                this.ParetoTracksUpdate();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Like the Pareto handler, but the value array is read only when the grid has rows. The
        /// table dialog receives the grid point directly, without storing it in the project.
        /// </summary>
        private void grdObjImpr_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                if (iRowIndex > 0)
                {
                    this.ObjImprTracksUpdate();
                    if (nmProjInfo.nmGraphDataSetType.ObjectiveImprovement == this.SelectedDataSetType && this.grdObjImpr.RowCount > 0)
                    {
                        int iArrRowIndex = Convert.ToInt32(((object[,])this.grdObjImpr.ValueArr)[iRowIndex, 0]);
                        this.UpdateGraphUnionOnGridCellEnter(iArrRowIndex, this.grdObjImpr);
                    }
                    if (nmProjSettings.plm.PlmTableDlg.ActiveDialog.Visible)
                    {
                        nmProjSettings.plm.PlmTableDlg.ActiveDialog.CurrentPoint = this.CurrentGridPoint();
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Each grid has a flag that is set before it scrolls and cleared after, so other code can
        /// tell whether that grid is in the middle of a scroll.
        /// </summary>
        private void grdHistory_AfterGridScroll(object sender, bool bIsVScroll)
        {
            this.m_bHistrGridScroll = false;
        }

        private void grdHistory_BeforeGridScroll(object sender, bool bIsVScroll)
        {
            this.m_bHistrGridScroll = true;
        }

        private void grdObjImpr_AfterGridScroll(object sender, bool bIsVScroll)
        {
            this.bgrdObjImprScroll = false;
        }

        private void grdObjImpr_BeforeGridScroll(object sender, bool bIsVScroll)
        {
            this.bgrdObjImprScroll = true;
        }

        private void grdPareto_AfterGridScroll(object sender, bool bIsVScroll)
        {
            this.m_bgrdParetoScroll = false;
        }

        private void grdPareto_BeforeGridScroll(object sender, bool bIsVScroll)
        {
            this.m_bgrdParetoScroll = true;
        }

        /// <summary>
        /// Does nothing while the project is closing. The sync runs only when the application state
        /// is none of the three listed states. When shown, the grid and chart are matched to the
        /// view type and the filter state is reapplied. When hidden, the graph union is told to
        /// ignore its own visibility events. Exceptions are swallowed.
        /// </summary>
        private void nmResultCtl_VisibleChanged(object sender, EventArgs e)
        {
            bool projClosing = nmProjInfo.nmProjInfoCls.ProjClosing;
            if (!projClosing)
            {
                bool flag = this.m_ProjInfo != null;
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
                try
                {
                    if (!(nmShared.lornetroExternalManagement.ApplicationStates.asInitializedAndProjectCreated == nmShared.lornetroExternalManagement.ApplicationState || nmShared.lornetroExternalManagement.ApplicationStates.asInitializedAndProjectNotCreated == nmShared.lornetroExternalManagement.ApplicationState || nmShared.lornetroExternalManagement.ApplicationStates.asNormal == nmShared.lornetroExternalManagement.ApplicationState))
                    {
                        if (this.Visible)
                        {
                            this.SetCurrentGridAndGraph();
                            this.OnChangeFilterState();
                        }
                        else
                        {
                            if (!this.graphUnion.IgnoreVisibleChangedEvent)
                            {
                                this.graphUnion.IgnoreVisibleChangedEvent = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (flag)
                    {
                        this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the stored view type _viewType.
        /// </summary>
        private void SetCurrentGridAndGraph()
        {
            this.SetCurrentGridAndGraph(this._viewType);
        }

        /// <summary>
        /// Chooses the grid from the selected data set type and shows the objective combo and label
        /// only for objective improvement; an undefined type leaves no grid. The settings panel is
        /// hidden on the info tab, and the splitter is shown only for a table-and-graph view with a
        /// defined type. The selected chart is then switched to the grid's data type, and its
        /// selection is moved to the grid's current row when they differ.
        /// </summary>
        private void SetCurrentGridAndGraph(nmProjInfo.RestCurVisPresentation viewType)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            this.SetRedraw(false);
            try
            {
                if (this.m_ProjInfo != null)
                {
                    nmGrid.nmGridCtl nmGridCtl = null;
                    switch (this.SelectedDataSetType)
                    {
                        case nmProjInfo.nmGraphDataSetType.ParetoSet:
                            nmGridCtl = this.grdPareto;
                            this.lblObjImpr.Visible = (this.cmbObjImpr.Visible = false);
                            break;
                        case nmProjInfo.nmGraphDataSetType.ObjectiveImprovement:
                            nmGridCtl = this.grdObjImpr;
                            this.lblObjImpr.Visible = (this.cmbObjImpr.Visible = true);
                            break;
                        case nmProjInfo.nmGraphDataSetType.History:
                            nmGridCtl = this.grdHistory;
                            this.lblObjImpr.Visible = (this.cmbObjImpr.Visible = false);
                            break;
                    }
                    this.pnlSettings.Visible = (this.tabMain.SelectedTab != this.tabInfo);
                    this.splitterViewMode.Visible = (this.SelectedDataSetType != nmProjInfo.nmGraphDataSetType.Undefined && viewType == nmProjInfo.RestCurVisPresentation.rcvpTableGraph);
                    if (nmGridCtl != null)
                    {
                        nmGridCtl.Visible = true;
                    }
                    nmGraphs.nmGraphCtl selectedChart = this.graphUnion.Selected;
                    this.SetCurrentGridAndGraph(viewType, selectedChart, nmGridCtl);
                    if (nmGridCtl != null && selectedChart != null)
                    {
                        if (selectedChart.DataSetType != this.SelectedDataSetType)
                        {
                            this.ChangeGraphDataSetType(this.graphUnion.Selected, this.SelectedDataSetType);
                        }
                        if (nmGridCtl.CurrentRowIndex > 0)
                        {
                            // Column 0 holds a one-based calculation number while the chart's
                            // SelIndex is zero-based, hence the minus 1. Example: value 5 with
                            // SelIndex 4 needs no change; with SelIndex 2 the chart is moved to 5.
                            int num = Convert.ToInt32(((object[,])nmGridCtl.ValueArr)[nmGridCtl.CurrentRowIndex, 0]);
                            if (selectedChart.SelIndex != num - 1)
                            {
                                this.UpdateGraphUnionOnGridCellEnter(num, nmGridCtl);
                            }
                        }
                    }
                }
            }
            finally
            {
                this.SetRedraw(true);
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Walks from a possibly nested menu item up to its top-level item, whose owner is the
        /// context menu. That menu is compared with the history and objective-improvement grids'
        /// menus, and any other menu is treated as the Pareto grid's.
        /// </summary>
        private nmGrid.nmGridCtl GridFromMenuItem(ToolStripItem mni)
        {
            ToolStripItem toolStripItem = mni;
            while (toolStripItem.OwnerItem != null)
            {
                toolStripItem = toolStripItem.OwnerItem;
            }
            ContextMenuStrip contextMenuStrip = (ContextMenuStrip)toolStripItem.Owner;
            return (contextMenuStrip != this.grdHistory.ContextMenuStrip) ? ((contextMenuStrip != this.grdObjImpr.ContextMenuStrip) ? this.grdPareto : this.grdObjImpr) : this.grdHistory;
        }

        /// <summary>
        /// Supplies the grid's table text when the grid asks for it, built under the project lock.
        /// The Pareto and history handlers below work the same way.
        /// </summary>
        private string grdObjImpr_QueryTableString(object sender)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            string objImprString;
            try
            {
                objImprString = this.GetObjImprString();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
            return objImprString;
        }

        private string grdPareto_QueryTableString(object sender)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            string paretoString;
            try
            {
                paretoString = this.GetParetoString();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
            return paretoString;
        }

        /// <summary>
        /// Shows header tooltips and returns whether the move was handled. m_iArrColToolTipIndex
        /// remembers the column whose tooltip is showing, so repeated moves over it do nothing. A
        /// negative column hides the tooltip, and a data row clears the cache and returns false.
        /// Because the cache test comes first, moving from a header down into a data cell of the
        /// same column keeps the tooltip and returns true.
        /// </summary>
        private bool grd_GridMouseMoveLogical(object sender, int iArrRowIndex, int iArrColIndex)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            bool result;
            try
            {
                nmGrid.nmGridCtl nmGridCtl = (nmGrid.nmGridCtl)sender;
                // No project or no task is selected, so no tooltip is shown and the event is reported
                // as not handled.
                if (!flag || nmProjInfo.nmTaskInfoCln.ciInvalidIndex == this.m_ProjInfo.Tasks.Selected)
                {
                    result = false;
                }
                else if (this.m_iArrColToolTipIndex == iArrColIndex)
                {
                    result = true;
                }
                else
                {
                    if (iArrColIndex < 0)
                    {
                        nmGridCtl.ToolTipSettings.Active = false;
                        this.m_iArrColToolTipIndex = -1;
                        result = true;
                    }
                    else
                    {
                        if (iArrRowIndex != 0)
                        {
                            this.m_iArrColToolTipIndex = -1;
                            result = false;
                        }
                        else
                        {
                            // The tooltip is switched off while its text changes and then switched
                            // back on.
                            nmGridCtl.ToolTipSettings.Active = false;
                            this.m_iArrColToolTipIndex = iArrColIndex;
                            string text;
                            if (iArrColIndex == 0)
                            {
                                text = nmMUI.nmMUISupport.cs_nmResult_nmResultCtl_ToolTipText_CalculationNumber;
                            }
                            else
                            {
                                // Column 0 is the calculation number, so task parameters start at
                                // column 1. Example: header column 3 shows the tooltip for
                                // parameter 2.
                                text = nmTaskSetting.nmTaskParamToolTipHelper.TaskParamToolTipText(this.m_ProjInfo, this.m_ProjInfo.Tasks.SelectedTask, iArrColIndex - 1, this);
                            }
                            nmGridCtl.SetToolTip(text);
                            nmGridCtl.ToolTipSettings.Active = true;
                            result = true;
                        }
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
            return result;
        }

        /// <summary>
        /// When focus leaves the control, graph settings and the result UI state are saved; any
        /// failure is swallowed.
        /// </summary>
        private void nmResultCtl_Leave(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                this.SaveGraphSettings(false);
                this.SaveResultUI();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        private void nmResultCtl_Load(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                // Splitters are moved to their default positions before the view type is set up.
                this.MoveSplitersInDefault();
                this.InitViewType();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Stores the chosen objective index in the selected task's settings, rebuilds the
        /// objective-improvement grid, refreshes the charts, marks the GUI dirty and raises the
        /// view-changed notification. A lock on the control wraps this in addition to the project
        /// lock, and exceptions are swallowed.
        /// </summary>
        private void cmbObjImpr_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                lock (this)
                {
                    if (this.m_ProjInfo != null)
                    {
                        this.m_ProjInfo.Tasks.SelectedTask.GridSettings.icmbObjImprSelectedIndex = this.cmbObjImpr.SelectedIndex;
                    }
                    this.ObjImprGridUpdate();
                    this.UpdateGraphUnion(true);
                    nmProjInfo.nmProjInfoCls.Dirty |= nmProjInfo.nmProjInfoCls.DirtyFlags.GUI;
                    this.FireProjViewChanged();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        private string grdHistory_QueryTableString(object sender)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            string historyString;
            try
            {
                historyString = this.GetHistoryString();
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
            return historyString;
        }

        /// <summary>
        /// A redraw request from the filter dialog is passed on as a change of filters.
        /// </summary>
        private void dlg_RedrawGraph(object sender)
        {
            this.OnFiltersChanged();
        }

        private nmGrid.nmGridCtl grds_QueryFilterGrid(object sender)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            nmGrid.nmGridCtl result;
            try
            {
                // Builds a new filter grid from the project and its selected task each time the
                // grid asks for one.
                result = nmGraphs.frmHistPlotFilterDlg.CreateInitFilterGrid(this.m_ProjInfo, this.m_ProjInfo.Tasks.SelectedTask);
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
            return result;
        }

        private void grds_BeforeUserInterfaceOperation(object sender)
        {
        }

        private void grds_AfterUserInterfaceOperation(object sender)
        {
        }

        /// <summary>
        /// Always reports the request as handled; without a project the verb is disabled, otherwise
        /// the project decides.
        /// </summary>
        private bool grds_IsMainVerbEnabled(object sender, nmSharedConst.nmMainVerbs nmVerb, out bool bHandled)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            bool result;
            try
            {
                bHandled = true;
                result = this.m_ProjInfo != null && this.m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb);
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the column settings dialog for the grid that owns the clicked menu. Only on OK is
        /// redraw suspended while scroll bars are rebuilt, the rows re-sorted and column-change
        /// handling plus the graph update are run. Errors there are swallowed, and redraw is
        /// restored afterwards either way.
        /// </summary>
        private void grds_MenuItemFieldSettingsClick(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                nmGrid.nmGridCtl nmGridCtl = this.GridFromMenuItem((ToolStripItem)sender);
                using (dlgResultColumnSettings dlgResultColumnSettings = new dlgResultColumnSettings(this.m_ProjInfo, nmGridCtl))
                {
                    if (DialogResult.OK == dlgResultColumnSettings.ShowDialog(this))
                    {
                        this.SetRedraw(false);
                        try
                        {
                            nmGridCtl.Grid.InitGridScrollBars();
                            nmGridCtl.Resort();
                            nmGridCtl.FireColumnInfoChange();
                            this.grds_OnColumnInfoChange(nmGridCtl);
                            this.UpdateGraphOnColumnInfoChanged(nmGridCtl);
                        }
                        catch (Exception)
                        {
                        }
                        this.SetRedraw(true);
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        private void grds_MenuItemModelSafeFilesClick(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                ToolStripItem toolStripItem = (ToolStripItem)sender;
                nmGrid.nmGridCtl grd = this.GridFromMenuItem(toolStripItem);
                // The folder path is requested with -1 as the row argument, and the clicked item's
                // text names the destination inside it, which is then shown.
                string safeFilesRootDirectoryPath = this.GetSafeFilesRootDirectoryPath(grd, -1);
                nmProjInfo.nmModelSafeFileInfo.ShowSafeFileFolder(nmProjInfo.nmModelSafeFileInfo.GetSafeFileDestinationFullPath(safeFilesRootDirectoryPath, toolStripItem.Text));
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }

        /// <summary>
        /// Always works on the history grid, whichever menu was used. It replaces every output
        /// value, and every synthetic value when present, of each selected calculation with a
        /// generated abnormal value, then refreshes the UI.
        /// </summary>
        private void grds_MarkAsAbnormalClick(object sender, EventArgs e)
        {
            bool flag = this.m_ProjInfo != null;
            if (flag)
            {
                this.m_ProjInfo.LockObject.Lock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
            }
            try
            {
                var menuItem = (ToolStripItem)sender;
                nmGrid.nmGridCtl selectedGrid = this.grdHistory;
                // Row and RowSel can come in either order when a selection is dragged upward, so
                // the smaller and larger are taken. Example: Row 7 and RowSel 3 cover rows 3 to 7.
                int firstRow = (selectedGrid.Grid.Row <= selectedGrid.Grid.RowSel) ? selectedGrid.Grid.Row : selectedGrid.Grid.RowSel;
                int lastRow = (selectedGrid.Grid.Row <= selectedGrid.Grid.RowSel) ? selectedGrid.Grid.RowSel : selectedGrid.Grid.Row;
                // A range ending at the header row holds no data, so the handler returns early;
                // the finally block still releases the lock.
                if (lastRow <= 0)
                    return;
                // Starting at row 1 or later skips the header row even when the selection includes
                // it.
                for (int i = Math.Max(firstRow, 1); i <= lastRow; i++)
                {
                    // The one-based calculation number in column 0, minus 1, gives the index into
                    // the task's calculation protocol.
                    int arrx = Convert.ToInt32(((object[,])selectedGrid.ValueArr)[i, 0]) - 1;
                    nmProjInfo.nmProtocolPoint protocol = this.m_ProjInfo.Tasks.SelectedTask.CalcProtocol[arrx].Protocol;
                    if (protocol != null && protocol.OutParams != null)
                    {
                        for (int k = 0; k < ((object[])protocol.OutParams).Length; k++)
                        {
                            ((object[])protocol.OutParams)[k] = nmShared.nmMathHelper.GenerateAbnormalValue();
                        }
                        if (protocol.SyntheticParams != null)
                        {
                            for (int l = 0; l < ((object[])protocol.SyntheticParams).Length; l++)
                            {
                                ((object[])protocol.SyntheticParams)[l] = nmShared.nmMathHelper.GenerateAbnormalValue();
                            }
                        }
                    }
                }
                // The full UI update shows the new abnormal values in grids and charts.
                this.UpdateUI(true);
            }
            finally
            {
                if (flag)
                {
                    this.m_ProjInfo.LockObject.Unlock(nmProjInfo.nmProjInfoLockType.GuiCalcProtocolLoad);
                }
            }
        }
    }
}
