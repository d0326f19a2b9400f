/*
 * Fills and refreshes the Pareto results grid from the selected task's calculation protocol, and
 * prepares the per-column ranges used to draw parameter tracks on the graph. ParetoGridUpdate
 * picks the iteration. ParetoGridUpdateInternal then builds the column headers and row values,
 * fills the Pareto row index lists and passes the control's min/max and filter arrays by ref to
 * CalcMinMaxSet before handing the filtered rows to the graph. ParetoTracksUpdate later reads
 * those same arrays through CalcMinMaxFor, overlays the task's parameter limits, reorders
 * everything into visible column order and passes it to the graph. The two paths coordinate
 * through m_iParetoGridUpdateThreadId and a lock around the min/max work, and column styling
 * follows each parameter's role.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using nmGraphs;
using nmGrid;
using nmGridProtocol;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmTaskSetting;
using nmWinControls;

namespace nmResult
{
    public partial class nmResultCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl, IiosoDataViewSupport
    {
        #region IDetailControl
        /// <summary>
        /// Returns the grid cursor as a Point whose X holds the row and Y the column, not screen
        /// coordinates. An empty grid dimension yields 0 for that part instead of reading the
        /// grid's current index.
        /// </summary>
        public static Point GridCurPosGet(nmGrid.nmGridCtl grd)
        {
            int iRow = grd.Grid.Rows > 0
                ? grd.Grid.Row
                : 0;
            int iCol = grd.Grid.Cols > 0
                ? grd.Grid.Col
                : 0;
            return new Point(iRow, iCol);
        }
        /// <summary>
        /// Uses the same row-in-X, column-in-Y layout as GridCurPosGet, but returns the first
        /// visible row and column, so GridCurScrollPosSet can later restore the scroll offset.
        /// </summary>
        public static Point GridCurScrollPosGet(nmGrid.nmGridCtl grd)
        {
            int iRow = grd.Grid.Rows > 0
                ? grd.Grid.TopRow
                : 0;
            int iCol = grd.Grid.Cols > 0
                ? grd.Grid.LeftCol
                : 0;
            return new Point(iRow, iCol);
        }

        /// <summary>
        /// Restores a cursor saved as row in X and column in Y. Each part is clamped to the last
        /// existing index, so a saved row 10 in a grid of 6 rows becomes 5. An empty dimension
        /// becomes -1.
        /// </summary>
        public static void GridCurPosSet(nmGrid.nmGridCtl grd, Point ptRowCol)
        {
            int iRow = grd.Grid.Rows > 0
                ? (grd.Grid.Rows > ptRowCol.X ? ptRowCol.X : grd.Grid.Rows - 1)
                : -1;
            int iCol = grd.Grid.Cols > 0
                ? (grd.Grid.Cols > ptRowCol.Y ? ptRowCol.Y : grd.Grid.Cols - 1)
                : -1;

            // Index 0 is the fixed header row or column, so a clamped value below 1 leaves the
            // cursor where it is. This includes the -1 produced for an empty grid.
            if (iRow < 1 || iCol < 1)
                return;

            // The column is set before the row; both values are already within the grid's bounds.
            grd.Grid.Col = iCol;
            grd.Grid.Row = iRow;
        }

        /// <summary>
        /// Scroll counterpart of GridCurPosSet with the same clamping; the point is expected in the
        /// row-in-X, column-in-Y form produced by GridCurScrollPosGet.
        /// </summary>
        public static void GridCurScrollPosSet(nmGrid.nmGridCtl grd, Point ptRowCol)
        {
            int iRow = grd.Grid.Rows > 0
                ? (grd.Grid.Rows > ptRowCol.X ? ptRowCol.X : grd.Grid.Rows - 1)
                : -1;
            int iCol = grd.Grid.Cols > 0
                ? (grd.Grid.Cols > ptRowCol.Y ? ptRowCol.Y : grd.Grid.Cols - 1)
                : -1;

            // Header and empty cases are skipped here too, so scrolling never targets row or
            // column 0.
            if (iRow < 1 || iCol < 1)
                return;

            grd.Grid.LeftCol = iCol;
            grd.Grid.TopRow = iRow;
        }
        #endregion

        #region "Паретто сетка"

        /// <summary>
        /// Tells whether the Pareto grid may refresh on partial updates. With no project, no tasks
        /// or no selection it answers true, so automatic refresh is on by default. Otherwise the
        /// selected task's grid setting decides.
        /// </summary>
        private bool IsAutoRefreshGridSettingsCurTask()
        {
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 || !m_ProjInfo.Tasks.SelectedExists)
                return true;

            return m_ProjInfo.Tasks.SelectedTask.GridSettings.bRefreshAuto;
        }

        /// <summary>
        /// Walks backwards from the requested iteration to the newest one whose Pareto set has at
        /// least one point index. Starting from 5, with iterations 5 and 4 empty and 3 filled, it
        /// returns 3. A request for 0, no selected task, or no filled iteration down to 0 gives 0.
        /// </summary>
        private int FindLastExistingParetoPointsIndex(int iIterIndexFrom)
        {
            var task = m_ProjInfo.Tasks.SelectedTask;
            if (task == null || iIterIndexFrom == 0)
                return 0;

            for (int iIterIndex = iIterIndexFrom; iIterIndex >= 0; iIterIndex--)
            {
                // An iteration counts only if its Pareto entry exists, has an index array and that
                // array is non-empty.
                var pareto = task.ParetoPoints.ItemByIterationIndex(iIterIndex);
                if (pareto != null && pareto.PointIndexes != null && pareto.PointIndexes.Length != 0)
                    return iIterIndex;
            }

            return 0;
        }
        /// <summary>
        /// Full-refresh entry point. The iteration is first moved back to one that actually has
        /// Pareto points, so the grid does not show an empty set just because the latest iteration
        /// produced none.
        /// </summary>
        protected void ParetoGridUpdate(int iIterIndex, bool invisibleForceUpdate)
        {
            ParetoGridUpdate(FindLastExistingParetoPointsIndex(iIterIndex), true, invisibleForceUpdate);
        }
        /// <summary>
        /// A false result from the internal update clears the Pareto set from the graph and turns
        /// grid redrawing back on. That result comes from missing data or from a caught exception.
        /// </summary>
        protected void ParetoGridUpdate(int iIterIndex, bool bFullUpdate, bool invisibleForceUpdate)
        {
            if (!ParetoGridUpdateInternal(iIterIndex, bFullUpdate, invisibleForceUpdate))
            {
                graphUnion.ClearDrawData(nmGraphDataSetType.ParetoSet);
                grdPareto.Redraw = true;
            }
        }



        #endregion

        #region Predefined columns

        /// <summary>
        /// Applies role-based column styling to the history, objective-improvement or Pareto grid,
        /// depending on which of the three is passed; any other grid is left alone. Styling is
        /// redone only when the current GUI profile is missing, not yet initialised for that grid,
        /// or stores a column array whose length differs from the grid's. A length mismatch follows
        /// adding or removing parameters.
        /// </summary>
        protected void SetPredefinedColInfo(nmGrid.nmGridCtl grd)
        {
            if (m_ProjInfo is null)
                return;

            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            if (task is null)
                return;

            // The profile is used only when the current profile index points inside the profile
            // list. A negative or too large index falls back to null, and styling is then
            // reapplied on every call.
            var gridentry = task._iCurResultGUIProfile >= 0
                && task._arrResultGUIProfiles != null
                && task._arrResultGUIProfiles.Count > task._iCurResultGUIProfile
                ? (ResultGUIProfile)task._arrResultGUIProfiles[task._iCurResultGUIProfile]
                : null;

            if (grdHistory == grd)
            {
                // Инициализируем вновь добавленные столбцы
                if (gridentry is null || !gridentry.HistoryGridInited ||
                    gridentry.History.ColumnArr is null ||
                    gridentry.History.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetPredefinedColInfoInternal(grd);
                    // The styled columns are stored as a copy in the task settings. The profile
                    // then refers to that same settings object, so later length checks compare
                    // against this copy.
                    task.GridSettings.History.ColumnArr = grd.ColumnArrCreateCopy();

                    if (!(gridentry is null))
                    {
                        gridentry.History = task.GridSettings.History;
                        gridentry.HistoryGridInited = true;
                    }
                }
            }
            else if (this.grdObjImpr == grd)
            {
                if (gridentry is null || !gridentry.ObjImprGridInited ||
                    gridentry.ObjImpr.ColumnArr is null ||
                    gridentry.ObjImpr.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetPredefinedColInfoInternal(grd);
                    // Same store-and-share sequence as for the history grid, using the
                    // objective-improvement settings and flag.
                    task.GridSettings.ObjImpr.ColumnArr = grd.ColumnArrCreateCopy();

                    if (!(gridentry is null))
                    {
                        gridentry.ObjImpr = task.GridSettings.ObjImpr;
                        gridentry.ObjImprGridInited = true;
                    }
                }
            }
            else if (this.grdPareto == grd)
            {
                if (gridentry is null || !gridentry.ParetoGridInited ||
                    gridentry.Pareto.ColumnArr is null ||
                    gridentry.Pareto.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetPredefinedColInfoInternal(grd);
                    // Same sequence for the Pareto grid; ParetoGridUpdateInternal reads this
                    // stored column array right after calling here.
                    task.GridSettings.Pareto.ColumnArr = grd.ColumnArrCreateCopy();

                    if (!(gridentry is null))
                    {
                        gridentry.Pareto = task.GridSettings.Pareto;
                        gridentry.ParetoGridInited = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets each column's font and colour from the role of the parameter whose name equals the
        /// caption. Controlled parameters become bold, and bold is cleared from any other column.
        /// Constraint colour wins over the objective colour; independent parameters get their own
        /// colour last, overriding both. A column whose caption matches no list gets the
        /// unlimited-uncontrolled colour.
        /// </summary>
        protected void SetPredefinedColInfoInternal(nmGrid.nmGridCtl grd)
        {
            if (m_ProjInfo is null)
                return;

            nmCollection collConstant, collObjectives, collConstraints, collControlled;
            // The out arguments come back in the order objectives, constants, controlled,
            // constraints, and the locals are named to match that order.
            nmProjInfo.nmProjInfoCls.GetSortedParams(m_ProjInfo, out collObjectives, out collConstant, out collControlled, out collConstraints);

            foreach (nmGridColumnInfo col in grd.ColumnArr)
            {
                bool bControlled = false;
                // Цвет и шрифт controlled параметров
                foreach (string paramName in collControlled)
                {
                    if (col.Caption == paramName)
                    {
                        var currentFont = col.Font;
                        // A new Font is built because a Font's style cannot be changed after
                        // creation. Family and size are kept and only the style changes.
                        System.Drawing.Font newFont =
                            new System.Drawing.Font(currentFont.FontFamily, currentFont.Size,
                            System.Drawing.FontStyle.Bold);
                        col.Font = newFont;

                        col.ForeColor = System.Drawing.Color.Black;
                        col.Default = false;
                        bControlled = true;
                        break;
                    }
                }

                // Removes bold left over from an earlier styling pass once a parameter is no
                // longer controlled.
                if (!bControlled && col.Font.Bold)
                {
                    var currentFont = col.Font;
                    System.Drawing.Font orgFont =
                        new System.Drawing.Font(currentFont.FontFamily, currentFont.Size,
                        System.Drawing.FontStyle.Regular);
                    col.Font = orgFont;
                }

                // Цвет constraint параметров
                bool bConstraint = false;
                foreach (string paramName in collConstraints)
                {
                    if (col.Caption == paramName)
                    {
                        // A column that is both controlled and a constraint keeps its bold font;
                        // only other constraint columns are forced to regular.
                        if (!bControlled)
                        {
                            var currentFont = col.Font;
                            System.Drawing.Font orgFont =
                                new System.Drawing.Font(currentFont.FontFamily, currentFont.Size,
                                System.Drawing.FontStyle.Regular);
                            col.Font = orgFont;
                        }

                        col.ForeColor = nmSharedConst.lornetroColor.ForeParamConstraint;
                        col.Default = false;
                        bConstraint = true;
                        break;
                    }
                }

                // Цвет independent параметров
                bool bIndependent = false;
                // Independent parameters are only detected here. Their colour is applied after the
                // objective and uncontrolled colours, so it overrides whichever of those was set.
                foreach (string paramName in collConstant)
                {
                    if (col.Caption == paramName)
                    {
                        bIndependent = true;
                        break;
                    }
                }

                // Возвращаем цвет на цвет по умолчанию
                // Определяем цвет ячеек для objective параметров
                if (!bConstraint && bControlled)
                    col.ForeColor = nmSharedConst.lornetroColor.ForeParamObjective;

                // Определяем цвет ячеек для остальных параметров
                if ((!bConstraint && !bControlled) == true)
                    col.ForeColor = nmSharedConst.lornetroColor.ForeParamUnlimitedUncontrolled;

                if (bIndependent)
                {
                    var currentFont = col.Font;

                    col.ForeColor = nmSharedConst.lornetroColor.ForeParamIndependent;
                    col.Default = false;
                }
            }
        }
        #endregion
        #region FillRowIndexLists

        /// <summary>
        /// Overload for callers that only need the unfiltered list. With a null filtered list, the
        /// start-row and filter checks are skipped.
        /// </summary>
        private bool FillRowIndexLists_History(int iIterationIndex, List<int> alRowsIndexesNotFiltered, bool bFullUpdate)
        {
            return FillRowIndexLists_History(iIterationIndex, alRowsIndexesNotFiltered, null, bFullUpdate);
        }

        /// <summary>
        /// Collects the protocol indexes of all calls made at or before the given iteration. The
        /// filtered list additionally receives only those at or past startRowIndex that pass the
        /// task filter, when one is set. Example: with iteration 3 and protocol points at
        /// iterations 1, 2, 3, 4, the unfiltered list gets 0, 1, 2. Both lists are cleared first,
        /// so earlier contents never survive.
        /// </summary>
        private bool FillRowIndexLists_History(int iIterationIndex, List<int> alRowsIndexesNotFiltered,
            List<int> alRowsIndexesFiltered,
            bool bFullUpdate)
        {
            alRowsIndexesNotFiltered.Clear();

            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();

            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            int calcProtocolCount = nmti.CalcProtocol.Count;
            if (calcProtocolCount <= 0)
                return false;

            // On a partial update, only protocol indexes from the history grid's current row count
            // onward go into the filtered list, so rows already shown are not produced again. A
            // full update starts at 0.
            int startRowIndex = bFullUpdate ? 0 : this.grdHistory.Grid.Rows;
            for (int iProtocolIndex = 0; iProtocolIndex < calcProtocolCount; iProtocolIndex++)
            {
                nmCalcProtocolPoint ma = nmti.CalcProtocol.GetItem(iProtocolIndex);
                // A missing protocol item stops the scan with false, leaving in the lists whatever
                // was added before it.
                if (ma == null)
                    return false;

                if (ma.IterationIndex <= iIterationIndex)
                {
                    alRowsIndexesNotFiltered.Add(iProtocolIndex);
                    if (alRowsIndexesFiltered != null && startRowIndex <= iProtocolIndex &&
                        (nmti.Filter == null || nmti.Filter.IsPntInFilterBound(ma.Protocol, nmti.AccuracyOfConstraintsObjective)))
                        alRowsIndexesFiltered.Add(iProtocolIndex);
                }
            }

            return true;
        }

        /// <summary>
        /// Overload without a filtered list; -1 is passed as the column count.
        /// </summary>
        private bool FillRowIndexLists_ObjImpr(int iIterationIndex, List<int> alRowsIndexesNotFiltered)
        {
            return FillRowIndexLists_ObjImpr(iIterationIndex, alRowsIndexesNotFiltered, null, -1);
        }

        /// <summary>
        /// Delegates to the project-level fill for the combo entry currently selected, passing the
        /// control's objective-improvement min/max and filter arrays by ref. Returns false when no
        /// task is selected or nothing is selected in the combo.
        /// </summary>
        private bool FillRowIndexLists_ObjImpr(int iIterationIndex, List<int> alRowsIndexesNotFiltered,
            List<int> alRowsIndexesFiltered, int iCols)
        {
            if (m_ProjInfo is null || !m_ProjInfo.Tasks.SelectedExists)
                return false;

            int iItemIndex = cmbObjImpr.SelectedIndex;
            if (iItemIndex < 0)
                return false;

            // The selected index is read before the combo is rebuilt. If the rebuild leaves fewer
            // items, the index saved in the task's grid settings is used instead, or the last item
            // when there are no settings.
            ObjImprComboUpdate(true);

            if (iItemIndex >= cmbObjImpr.Items.Count)
                iItemIndex = m_ProjInfo.Tasks.SelectedTask.GridSettings != null
                    ? m_ProjInfo.Tasks.SelectedTask.GridSettings.icmbObjImprSelectedIndex
                    : cmbObjImpr.Items.Count - 1;

            return m_ProjInfo.FillRowIndexLists_ObjImpr(cmbObjImpr.Items[iItemIndex], iIterationIndex, alRowsIndexesNotFiltered, alRowsIndexesFiltered, iCols,
                ref _dArrObjImpMin, ref _dArrObjImpMax, ref _iArrFilterID);
        }

        /// <summary>
        /// While a task is running, a requested iteration past the last finished one is clamped to
        /// it: with iEndedIter 5, a request for 7 becomes 5. Outside a run the value passes through
        /// unchanged.
        /// </summary>
        private int PatchIterationIndexForPareto(nmTaskInfo task, int iIterIndex)
        {
            if (_bIsTaskRun && iIterIndex > task.iEndedIter)
                iIterIndex = task.iEndedIter;
            return iIterIndex;
        }

        #endregion

        #region ParetoGridUpdate

        /// <summary>
        /// Builds the Pareto grid for the iteration and returns whether it succeeded. Partial
        /// updates return true without work when the Pareto tab is hidden, auto refresh is off, or
        /// the grid is being scrolled, so the caller does not clear the graph. A full update clears
        /// the grid and reapplies stored columns, headers, images and styling; a partial one only
        /// appends rows.
        /// </summary>
        protected bool ParetoGridUpdateInternal(int iIterIndex, bool bFullUpdate, bool invisibleForceUpdate)
        {
            if (!bFullUpdate && tabPareto != tabMain.SelectedTab)
                return true;

            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                return true;

            if (!bFullUpdate && this.m_bgrdParetoScroll)
                return true;

            if ((m_ProjInfo == null))
                return false;

            nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
            if (task == null)
                return false;

            // m_ProjInfo is already known to be non-null here, so only bFullUpdate decides whether
            // the grid is cleared.
            if (bFullUpdate || (m_ProjInfo == null))
                this.grdPareto.Clear();

            iIterIndex = PatchIterationIndexForPareto(task, iIterIndex);

            // Redraw stays off until the finally block. That block always resorts the grid and
            // turns redrawing back on, even after an early return or an exception.
            this.grdPareto.Redraw = false;

            // Cursor, scroll and selection positions are captured before the refill and restored
            // after it.
            Point curgrdpos = this.grdPareto.GridCurPosGet();
            Point curgrdscrollpos = this.grdPareto.GridCurScrollPosGet();
            Point grdsellastpos = this.grdPareto.GridCurSelPosGet();
            try
            {
                // Marks the running update with this thread's id. ParetoTracksUpdate waits while
                // the id is set, and returns at once when called from this same thread instead of
                // waiting for itself. The id is cleared in finally.
                this.m_iParetoGridUpdateThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (bFullUpdate && task != null && task.GridSettings.Pareto != null && task.GridSettings.Pareto.ColumnArr != null)
                    this.grdPareto.ColumnArr = task.GridSettings.Pareto.ColumnArr;

                // Builds the header row of parameter names. Column 0 is reserved for the call
                // index, which is why its format is forced to a whole number.
                var valueGridColumn = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, true, 1, false);
                var formatColumns = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
                if (formatColumns != null && formatColumns.Length > 0)
                    formatColumns[0] = "F0";

                if (valueGridColumn == null)
                    return false;

                int iParamsCount = nmShared.nmArrayHelper.Count(valueGridColumn, nmGridConst.ciArrDimCol);

                //  SyntheticParams
                if (task.SyntheticParams.Count > 0)
                {
                    // Synthetic parameter names are appended after the model's columns, in the
                    // same order the row values are written below.
                    int iNewValueGridColumnLength = iParamsCount + task.SyntheticParams.Count;

                    nmShared.nmArrayHelper.Redim(ref valueGridColumn, 1, iNewValueGridColumnLength, true);

                    for (int iParamIndex = iParamsCount; iParamIndex < iNewValueGridColumnLength; iParamIndex++)
                        valueGridColumn[0, iParamIndex] = task.SyntheticParams.Item(iParamIndex - iParamsCount).Name;
                }

                // The header of column 0 is replaced with the localised call-number caption.
                valueGridColumn[0, 0] = nmMUISupport.nmResultCtlParetoGridUpdateNcall;

                this.grdPareto.FormatsArr = formatColumns;
                this.grdPareto.ValueArr = valueGridColumn;

                if (bFullUpdate)
                {
                    // Images and tags are applied once before InitGrid and again after the column
                    // array is replaced from the stored task settings, so the final column objects
                    // carry them too.
                    SetGridColImagesAndTags(task, grdPareto);
                    this.grdPareto.InitGrid();
                    this.grdPareto.GridSetColWidth(0, ciGridColWidth_0);
                    // If no task is selected at this point, the update stops with false; the
                    // finally block still redraws.
                    if (!this.m_ProjInfo.Tasks.SelectedExists)
                        return false;
                    this.SetVisibleColumnsFromTask(this.grdPareto, false);

                    // Settings are created when missing, before SetPredefinedColInfo stores the
                    // Pareto column array into them.
                    if (task.GridSettings == null)
                        task.GridSettings = new nmProjInfo.nmTaskInfoGridStoredSettings();

                    SetPredefinedColInfo(grdPareto);
                    // The grid takes the column array from settings, which SetPredefinedColInfo
                    // may just have replaced with a styled copy.
                    grdPareto.ColumnArr = task.GridSettings.Pareto.ColumnArr;

                    this.grdPareto.ResetColNames(valueGridColumn);
                    this.grdPareto.ColumnArr[0].Default = false;
                    this.grdPareto.ColumnArr[0].Format = "F0";
                    SetGridColImagesAndTags(task, grdPareto);
                }

                // The model length counts column 0 plus every parameter, including synthetic ones,
                // and each row array gets this many cells.
                int iModelLength = nmShared.nmArrayHelper.Count(valueGridColumn, nmGridConst.ciArrDimCol);

                var alRowsIndexesNotFiltered = new List<int>();
                var alRowsIndexesFiltered = new List<int>();

                // Fills both index lists for the iteration. The min/max computation below runs
                // before the result is checked, so the stored ranges are refreshed even when
                // filling fails.
                bool fillIndexesRes = task.FillRowIndexLists_Pareto(iIterIndex, alRowsIndexesFiltered, alRowsIndexesNotFiltered);

                // Writes the control's Pareto min/max and filter arrays, which ParetoTracksUpdate
                // later reads through CalcMinMaxFor under its lock.
                task.CalcMinMaxSet(iModelLength, alRowsIndexesFiltered, ref this._dArrParetoMin, ref this._dArrParetoMax, ref this._iArrFilterID);

                if (!fillIndexesRes)
                    return false;

                // Picks the protocol rows to write. The last argument is the number of data rows
                // already shown, without the header row.
                List<int> alRowsIndexesToUpdate = GetGridUpdateIndexes(alRowsIndexesFiltered, alRowsIndexesNotFiltered,
                                                                bFullUpdate, this.grdPareto.Grid.Rows - 1);

                object[,] modelAndParamValues = new object[alRowsIndexesToUpdate.Count, iModelLength];

                for (int iCallUpdIndex = 0; iCallUpdIndex < alRowsIndexesToUpdate.Count; iCallUpdIndex++)
                {
                    nmCalcProtocolPoint calcProtocolItem = task.CalcProtocol.GetItem(alRowsIndexesToUpdate[iCallUpdIndex]);
                    if (calcProtocolItem == null)
                        return false;

                    // Column 0 holds the call index, followed by inputs, outputs and synthetic
                    // values. With 2 inputs, 3 outputs and 1 synthetic value, the model length is
                    // 7 and they fill columns 1–2, 3–5 and 6.
                    modelAndParamValues[iCallUpdIndex, 0] = calcProtocolItem.CallIndex;

                    if (calcProtocolItem != null)
                    {
                        int iInCnt = calcProtocolItem.Protocol.InParams == null
                            ? 0
                            : calcProtocolItem.Protocol.InParams.Length;
                        int iOutCnt = calcProtocolItem.Protocol.OutParams == null
                            ? 0
                            : calcProtocolItem.Protocol.OutParams.Length;
                        int iSyntheticCnt = calcProtocolItem.Protocol.SyntheticParams == null
                            ? 0
                            : calcProtocolItem.Protocol.SyntheticParams.Length;
                        // Values are copied only when the point's counts add up to the header's
                        // parameter count. Otherwise the row keeps only its call index and empty
                        // cells.
                        if (iInCnt + iOutCnt + iSyntheticCnt == iModelLength - 1)
                        {
                            for (int iInParamIndex = 0; iInParamIndex < iInCnt; iInParamIndex++)
                                modelAndParamValues[iCallUpdIndex, iInParamIndex + 1] = calcProtocolItem.Protocol.InParams[iInParamIndex];
                            for (int iOutParamIndex = 0; iOutParamIndex < iOutCnt; iOutParamIndex++)
                                modelAndParamValues[iCallUpdIndex, iOutParamIndex + iInCnt + 1] = calcProtocolItem.Protocol.OutParams[iOutParamIndex];
                            for (int iSyntheticParamIndex = 0; iSyntheticParamIndex < iSyntheticCnt; iSyntheticParamIndex++)
                                modelAndParamValues[iCallUpdIndex, iSyntheticParamIndex + iInCnt + iOutCnt + 1]
                                    = calcProtocolItem.Protocol.SyntheticParams[iSyntheticParamIndex];
                        }
                    }
                }

                // Rows are appended only when more have been prepared than the grid currently
                // holds below its header; otherwise the grid rows are left as they are.
                if (nmShared.nmArrayHelper.Count(modelAndParamValues, nmGridConst.ciArrDimRow) > this.grdPareto.RowCount - 1)
                    this.grdPareto.ValueArrAddRange(modelAndParamValues);

                // The graph receives the filtered index list built above rather than the grid's
                // rows.
                if (valueGridColumn != null)
                    ParetoGraphUpdate(iIterIndex, bFullUpdate, alRowsIndexesFiltered, invisibleForceUpdate);

                // The table information is refreshed only when the Pareto grid is the one
                // currently shown.
                if (this.grdPareto == this.CurrentGrid)
                    UpdateTableInfo();

                // Restores the cursor, scroll and selection captured before the refill.
                this.grdPareto.GridCurPosSet(curgrdpos);
                this.grdPareto.GridCurScrollPosSet(curgrdscrollpos);
                this.grdPareto.GridCurSelPosSet(grdsellastpos);

                // When a data row is current, the cell-enter handler is invoked directly, as it
                // would be after a selection change.
                if (this.grdPareto.CurrentRowIndex > 0)
                    grdPareto_CellEnter(this.grdPareto, grdPareto.CurrentRowIndex, grdPareto.CurrentColumnIndex, null);

                return true;
            }
            catch (Exception)
            {
                // Any exception becomes false, which makes ParetoGridUpdate clear the Pareto set
                // from the graph.
                return false;
            }
            finally
            {
                grdPareto.Resort();
                grdPareto.Redraw = true;
                m_iParetoGridUpdateThreadId = 0;
            }
        }

        /// <summary>
        /// Attaches each column's parameter object as its Tag and sets a criteria image. Minimised
        /// and maximised outputs and synthetic parameters get their images; everything else gets
        /// none. Column c maps to parameter c-1, taken from inputs first, then outputs, then
        /// synthetic parameters. Example: with 2 inputs and 3 outputs, column 4 is output index 1
        /// and column 6 is synthetic index 0.
        /// </summary>
        private static void SetGridColImagesAndTags(nmProjInfo.nmTaskInfo nmti, nmGrid.nmGridCtl grd)
        {
            for (int colIndex = 0; colIndex < grd.ColumnArr.Length; colIndex++)
            {
                nmShared.nmGridColumnInfo colInfo = grd.ColumnArr[colIndex];

                int iParamIndex = colIndex - 1;
                if (iParamIndex < nmti.InParams.Count)
                {
                    colInfo.Tag = nmti.InParams.Item(iParamIndex);
                    SetColImage(colInfo, nmGridCriteriaImageIndexes.None);
                }
                else if (iParamIndex < nmti.InParams.Count + nmti.OutParams.Count)
                {
                    nmOutTaskParamInfo paramInfo = nmti.OutParams.Item(iParamIndex - nmti.InParams.Count);
                    if (paramInfo.Type == nmOutTaskParamType.Minimized)
                        SetColImage(colInfo, nmGridCriteriaImageIndexes.Minimized);
                    else if (paramInfo.Type == nmOutTaskParamType.Maximized)
                        SetColImage(colInfo, nmGridCriteriaImageIndexes.Maximized);
                    else
                        SetColImage(colInfo, nmGridCriteriaImageIndexes.None);

                    colInfo.Tag = paramInfo;
                }
                else
                {
                    int iSyntheticParamIndex = iParamIndex - nmti.InParams.Count - nmti.OutParams.Count;
                    var paramInfo = nmti.SyntheticParams.Item(iSyntheticParamIndex);

                    if (paramInfo == null)
                    {
                        // A synthetic index without a parameter is logged as an assertion, and the
                        // column keeps its previous image and tag.
                        nmShared.SharedLog.AddToLogAssert(
                            string.Format("SetGridColImagesAndTags. Не найден синтетический параметр с индексом: {0}",
                            iSyntheticParamIndex));
                        continue;
                    }

                    if (paramInfo.Type == nmSyntheticTaskParamType.Minimized)
                        SetColImage(colInfo, nmGridCriteriaImageIndexes.Minimized);
                    else if (paramInfo.Type == nmSyntheticTaskParamType.Maximized)
                        SetColImage(colInfo, nmGridCriteriaImageIndexes.Maximized);
                    else
                        SetColImage(colInfo, nmGridCriteriaImageIndexes.None);

                    colInfo.Tag = paramInfo;
                }
            }
        }

        /// <summary>
        /// Marks the column as non-default and stores the enum value as its picture index.
        /// </summary>
        private static void SetColImage(nmShared.nmGridColumnInfo col, nmGridCriteriaImageIndexes imageIndex)
        {
            col.Default = false;
            col.PicIndex = (int)imageIndex;
        }
        #endregion

        #region UpdateTracks

        /// <summary>
        /// This parameterless form always does a full track update, ignoring the visible tab and
        /// the auto-refresh setting.
        /// </summary>
        protected void ParetoTracksUpdate()
        {
            ParetoTracksUpdate(true);
        }

        /// <summary>
        /// Scans the column values of data rows 1 onward (row 0 is the header) and updates only the
        /// bounds requested by the flags. With one row or none, both bounds become 0 whatever the
        /// flags say. Example: values 4, 9, 2 give min 2 and max 9.
        /// </summary>
        private void CalcMinMaxForNumber(nmGrid.nmGridCtl nmGrid, int iColIndex,
            ref double dblMin, ref double dblMax, bool bMin, bool bMax)
        {
            if (nmGrid.RowCount <= 1)
            {
                dblMin = dblMax = 0;
                return;
            }

            if (bMin)
                dblMin = Convert.ToDouble(((object[,])nmGrid.ValueArr)[1, iColIndex]);
            if (bMax)
                dblMax = Convert.ToDouble(((object[,])nmGrid.ValueArr)[1, iColIndex]);

            for (int iRowIndex = 2; iRowIndex < nmGrid.RowCount; iRowIndex++)
            {
                double dblVal = Convert.ToDouble(((object[,])nmGrid.ValueArr)[iRowIndex, iColIndex]);
                if (bMin)
                    if (dblVal < dblMin)
                        dblMin = dblVal;
                if (bMax)
                    if (dblVal > dblMax)
                        dblMax = dblVal;
            }
        }

        /// <summary>
        /// Keeps a range from inverting after a new minimum: a min of 10 against a max of 5 raises
        /// the max to 10.
        /// </summary>
        private void CorrectMax(ref double[] dArrMin, ref double[] dArrMax, int index)
        {
            if (dArrMin[index] > dArrMax[index])
                dArrMax[index] = dArrMin[index];
        }

        /// <summary>
        /// Counterpart after a new maximum: a max of 3 against a min of 8 lowers the min to 3.
        /// </summary>
        private void CorrectMin(ref double[] dArrMin, ref double[] dArrMax, int index)
        {
            if (dArrMin[index] > dArrMax[index])
                dArrMin[index] = dArrMax[index];
        }

        /// <summary>
        /// Overwrites parameter ranges with task limits. The array index is the parameter index
        /// plus one, because slot 0 belongs to the call-index column. Independent inputs take both
        /// limits; outputs and synthetic parameters take the bottom limit, the top limit or both
        /// according to their limit type. Parameters without limits keep the ranges already in the
        /// arrays.
        /// </summary>
        private void CalcMinMaxFor(nmProjInfo.nmTaskInfo nmti, ref double[] dArrMin, ref double[] dArrMax)
        {
            if (nmti == null)
                return;

            int iInCnt = nmti.InParams.Count;
            int iOutCnt = nmti.OutParams.Count;
            int iSyntheticCnt = nmti.SyntheticParams.Count;


            int iParamIndex = -1;
            for (int iInIndex = 0; iInIndex < iInCnt; iInIndex++)
            {
                iParamIndex = iInIndex + 1;
                nmInTaskParamInfo paramInfo = nmti.InParams.Item(iInIndex);
                if (paramInfo.Type == nmInTaskParamType.Independent)
                {
                    dArrMin[iParamIndex] = paramInfo.LimitBottom;
                    dArrMax[iParamIndex] = paramInfo.LimitTop;
                }
            }

            for (int iOutIndex = 0; iOutIndex < iOutCnt; iOutIndex++)
            {
                iParamIndex = iOutIndex + iInCnt + 1;
                nmOutTaskParamInfo paramInfo = nmti.OutParams.Item(iOutIndex);

                if (paramInfo.LimitType == nmOutTaskParamLimitType.MinLimited ||
                    paramInfo.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                {
                    // For MinMaxLimited, the minimum is set first and the maximum second. With
                    // bottom 10 and top 5, the max is first raised to at least 10, then set to 5,
                    // and the min is then lowered to 5.
                    dArrMin[iParamIndex] = paramInfo.LimitBottom;
                    CorrectMax(ref dArrMin, ref dArrMax, iParamIndex);
                }
                if (paramInfo.LimitType == nmOutTaskParamLimitType.MaxLimited ||
                    paramInfo.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                {
                    dArrMax[iParamIndex] = paramInfo.LimitTop;
                    CorrectMin(ref dArrMin, ref dArrMax, iParamIndex);
                }
            }

            for (int iSyntheticIndex = 0; iSyntheticIndex < iSyntheticCnt; iSyntheticIndex++)
            {
                iParamIndex = iSyntheticIndex + iInCnt + iOutCnt + 1;
                nmSyntheticTaskParamInfo paramInfo = nmti.SyntheticParams.Item(iSyntheticIndex);

                if (paramInfo.LimitType == nmSyntheticTaskParamLimitType.MinLimited ||
                    paramInfo.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                {
                    dArrMin[iParamIndex] = paramInfo.LimitBottom;
                    CorrectMax(ref dArrMin, ref dArrMax, iParamIndex);
                }
                if (paramInfo.LimitType == nmSyntheticTaskParamLimitType.MaxLimited ||
                    paramInfo.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                {
                    dArrMax[iParamIndex] = paramInfo.LimitTop;
                    CorrectMin(ref dArrMin, ref dArrMax, iParamIndex);
                }
            }
        }

        /// <summary>
        /// Reorders values from column-array order into visible order. For each visible position,
        /// dArrParamIndex holds the array index minus one, with -1 for column 0; adding the one
        /// back gives the column Index to look up. Example: entries -1, 2, 0 pick the columns whose
        /// Index is 0, 3 and 1. A null index array returns the input unchanged, and a position with
        /// no matching column stays 0.
        /// </summary>
        private double[] SortInMovedParamsOrder(nmGrid.nmGridCtl nmGrid, int[] dArrParamIndex, double[] dArrVals)
        {
            if (dArrParamIndex == null)
                return dArrVals;

            double[] dArrSorted = new double[nmGrid.VisibleColCount];
            for (int iIndex = 0; iIndex < dArrParamIndex.Length; iIndex++)
            {
                int iSaveIndex = dArrParamIndex[iIndex] == -1 ? 0 : dArrParamIndex[iIndex] + 1;
                for (int i = 0; i < nmGrid.ColumnArr.Length; i++)
                    if (nmGrid.ColumnArr[i].Index == iSaveIndex)
                    {
                        dArrSorted[iIndex] = dArrVals[i];
                        break;
                    }
            }

            return dArrSorted;
        }

        /// <summary>
        /// String version of the same reordering; unmatched positions stay null.
        /// </summary>
        private string[] SortInMovedParamsOrder(nmGrid.nmGridCtl nmGrid, int[] dArrParamIndex, string[] dArrVals)
        {
            if (dArrParamIndex == null)
                return dArrVals;

            string[] strArrSorted = new string[nmGrid.VisibleColCount];
            for (int iIndex = 0; iIndex < dArrParamIndex.Length; iIndex++)
            {
                int iSaveIndex = dArrParamIndex[iIndex] == -1 ? 0 : dArrParamIndex[iIndex] + 1;
                for (int i = 0; i < nmGrid.ColumnArr.Length; i++)
                    if (nmGrid.ColumnArr[i].Index == iSaveIndex)
                    {
                        strArrSorted[iIndex] = dArrVals[i];
                        break;
                    }
            }

            return strArrSorted;
        }

        /// <summary>
        /// Unsigned version of the same reordering, used for the filter ids; unmatched positions
        /// stay 0.
        /// </summary>
        private uint[] SortInMovedParamsOrder(nmGrid.nmGridCtl nmGrid, int[] dArrParamIndex, uint[] dArrVals)
        {
            if (dArrParamIndex == null)
                return dArrVals;

            uint[] dArrSorted = new uint[nmGrid.VisibleColCount];
            for (int iIndex = 0; iIndex < dArrParamIndex.Length; iIndex++)
            {
                int iSaveIndex = dArrParamIndex[iIndex] == -1 ? 0 : dArrParamIndex[iIndex] + 1;
                for (int i = 0; i < nmGrid.ColumnArr.Length; i++)
                {
                    if (nmGrid.ColumnArr[i].Index == iSaveIndex)
                    {
                        dArrSorted[iIndex] = dArrVals[i];
                        break;
                    }
                }
            }

            return dArrSorted;
        }

        /// <summary>
        /// Prepares track data for one grid and returns its visible column count. It returns -1
        /// when there are fewer than two visible columns or the source or filter arrays are
        /// missing; the graph tracks for that grid are then reset with nulls, if a graph with
        /// settings is selected, and errors there are logged, not thrown. Otherwise it fills two
        /// range pairs: the first gets task limits and the call-index range, the second keeps the
        /// source values. Both are reordered into visible order together with column positions and
        /// widths.
        /// </summary>
        private int CalcMinMaxFor(nmGrid.nmGridCtl grd, ref double[] arrMinSrc, ref double[] arrMaxSrc,
                        out double[] dArrMin, out double[] dArrMax,
                        out double[] dArrMin2, out double[] dArrMax2,
                        out uint[] iArrFilterID,
                        out int iRowCur, out int[] iArrColIndex,
                        out int[] iArrLefts, out int[] iArrWidths)
        {
            dArrMax2 = dArrMin = dArrMax = dArrMin2 = null;
            iRowCur = -1;
            iArrFilterID = null;
            iArrColIndex = iArrLefts = iArrWidths = null;

            int iColCnt = grd.VisibleColCount;

            if (iColCnt <= 1 || arrMinSrc == null || arrMaxSrc == null || this._iArrFilterID == null)
            {
                if (graphUnion.Selected != null && graphUnion.Selected.m_GraphSettings != null)
                {
                    try
                    {
                        if (grd == this.grdPareto)
                            ParetoGraphTracksUpdate(null, null, null, null, null, null, null, null, 0, null, null, null);
                        else if (grd == this.grdObjImpr)
                            ObjImprGraphTracksUpdate(null, null, null, null, null, null, null, null, 0, null);
                        else if (grd == this.grdHistory)
                            HistoryGraphTracksUpdate(null, null, null, null, null, null, null, null, 0, null, null);
                    }
                    catch (Exception exc)
                    {
                        nmShared.SharedLog.AddToLog("nmResultCtl.CalcMinMaxFor", exc, true);
                    }                    
                }
                return -1;
            }

            // Берем выбранную строку.
            iRowCur = grd.CurrentRowIndex;
            // With no data row selected, the cursor is moved to row 1, so a current row exists
            // whenever the grid has data.
            if (iRowCur <= 0 && grd.RowCount > 1) iRowCur = grd.Grid.Row = 1;

            dArrMin = new double[grd.ColumnArr.Length];
            dArrMin2 = new double[grd.ColumnArr.Length];
            dArrMax = new double[grd.ColumnArr.Length];
            dArrMax2 = new double[grd.ColumnArr.Length];
            iArrFilterID = new uint[grd.ColumnArr.Length];
            for (int i = 0; i < grd.ColumnArr.Length; i++)
            {
                // Both pairs start as copies in new arrays, so the limit overlay below does not
                // alter the control's stored ranges passed in by ref.
                dArrMin[i] = dArrMin2[i] = arrMinSrc[i];
                dArrMax[i] = dArrMax2[i] = arrMaxSrc[i];
                iArrFilterID[i] = this._iArrFilterID[i];
            }

            // Минимумы и максимумы параметров
            CalcMinMaxFor(m_ProjInfo.Tasks.SelectedTask, ref dArrMin, ref dArrMax);

            // 0-я колонка
            CalcMinMaxForNumber(grd, 0, ref dArrMin[0], ref dArrMax[0], true, true);

            // Сетки для треков
            iArrColIndex = new int[iColCnt];
            iArrLefts = new int[iColCnt];
            iArrWidths = new int[iColCnt];
            for (int i = 0; i < iColCnt; i++)
            {
                // For each visible column, collects the array index minus one (column 0 becomes
                // -1), its left edge and its width for ParetoGraphTracksUpdate.
                int iArrIndex = grd.ArrFromVisibleColIndex(i);
                iArrColIndex[i] = iArrIndex - 1;
                iArrLefts[i] = grd.GridGetColLeft(i);
                iArrWidths[i] = grd.GridGetColWidth(i);
            }

            // Определяем порядок отображения в таблице.
            dArrMin = SortInMovedParamsOrder(grd, iArrColIndex, dArrMin);
            dArrMax = SortInMovedParamsOrder(grd, iArrColIndex, dArrMax);
            dArrMin2 = SortInMovedParamsOrder(grd, iArrColIndex, dArrMin2);
            dArrMax2 = SortInMovedParamsOrder(grd, iArrColIndex, dArrMax2);
            iArrFilterID = SortInMovedParamsOrder(grd, iArrColIndex, iArrFilterID);

            return iColCnt;
        }

        /// <summary>
        /// Recomputes the Pareto parameter tracks and passes them to the graph. The work is skipped
        /// while blocked, when the header is not horizontal, and on partial updates when the tab is
        /// hidden or auto refresh is off.
        /// </summary>
        protected void ParetoTracksUpdate(bool bFullUpdate)
        {
            if (this._blockTracksUpdate)
                return;

            if (nmShared.nmGridHeaderOrientation.Horizontal != this.grdPareto.HeaderOrientation)
                return;

            if (!bFullUpdate && tabPareto != tabMain.SelectedTab)
                return;

            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
                return;

            // Polls every 50 ms until a running grid update finishes. On the same thread it
            // returns immediately, because the update that set the id cannot finish while this
            // call waits.
            while (m_iParetoGridUpdateThreadId != 0)
            {
                if (m_iParetoGridUpdateThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                    return;

                nmThreadHlpr.WaitMSec(50, true);
            };

            // The lock covers copying the shared Pareto min/max and filter arrays and building the
            // track data from them.
            lock (this._lockObject_MinMaxSet)
            {
                double[] dArrParetoMin;
                double[] dArrParetoMax;
                double[] dArrParetoMin2;
                double[] dArrParetoMax2;
                uint[] iArrFilterID;
                int iRowCur;
                int[] dArrColIndex;
                int[] iArrLefts;
                int[] iArrWidths;
                if (CalcMinMaxFor(grdPareto, ref _dArrParetoMin, ref this._dArrParetoMax,
                        out dArrParetoMin, out dArrParetoMax, out dArrParetoMin2, out dArrParetoMax2, out iArrFilterID,
                        out iRowCur, out dArrColIndex, out iArrLefts, out iArrWidths) < 0)
                    return;

                // The iteration comes from the selector value, clamped to the last finished
                // iteration while a run is active.
                int iIterIndex = PatchIterationIndexForPareto(
                    m_ProjInfo.Tasks.SelectedTask, this.nudIterIndexValue);

                // When the clamped iteration is 0 but the selector shows 1, iteration 1 is used
                // instead.
                if (iIterIndex == 0 && this.nudIterIndexValue == 1)
                    iIterIndex = 1;

                var allHistIndexes = new List<int>();
                // The unfiltered history list holds every protocol point up to the iteration and
                // feeds the track value array.
                FillRowIndexLists_History(iIterIndex, allHistIndexes, true);

                double[,] dArrCalcValues = FillTrackDataArray(
                    m_ProjInfo.Tasks.SelectedTask.CalcProtocol, dArrColIndex, allHistIndexes);

                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();
                m_ProjInfo.Tasks.SelectedTask.FillRowIndexLists_Pareto(iIterIndex, alRowsIndexesNotFiltered, alRowsIndexesFiltered);

                List<int> alRowsIndexes = alRowsIndexesNotFiltered;
                // The graph's filter setting chooses the row list passed first; the filtered list
                // is always passed separately as well.
                if (graphUnion.Selected.m_GraphSettings != null && graphUnion.Selected.m_GraphSettings.m_bUseFilters)
                    alRowsIndexes = alRowsIndexesFiltered;

                // The getCallIndex result is shifted down by one before it is handed to the graph.
                var callIndex = this.getCallIndex(this.grdPareto) - 1;

                // Объемы треков для графики реализованы не на контроле графики. Вызваем обновление графики с передачей в него
                // расчетов объемов треков.
                ParetoGraphTracksUpdate(dArrColIndex, iArrLefts, iArrWidths,
                    dArrParetoMin, dArrParetoMax, dArrParetoMin2, dArrParetoMax2, dArrCalcValues, 
                    callIndex, iArrFilterID, alRowsIndexes.ToArray(), alRowsIndexesFiltered.ToArray());
            }
        }

        #endregion
    }
}
