/*
 * Fills and refreshes the Pareto results grid from the selected task's calculation protocol, and
 * computes the per-column bounds that feed the Pareto track graph. ParetoGridUpdate snaps the
 * requested iteration back to the last one that has Pareto points. ParetoGridUpdateInternal then
 * rebuilds the header and column styling or appends new rows, stores the bounds in _dArrParetoMin,
 * _dArrParetoMax and _iArrFilterID, and redraws the Pareto graph. ParetoTracksUpdate reads those
 * shared arrays under _lockObject_MinMaxSet, after any grid update running on another thread has
 * finished. That thread's id is kept in m_iParetoGridUpdateThreadId. Other helpers save and
 * restore the grid cursor, style columns by parameter role, and build row index lists for the
 * history and objective-improvement grids.
 */
using nmMUI;
using nmGraphs;
using nmGrid;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace nmResult
{
    public partial class nmResultCtl : UserControl, IDetailControl, IiosoDataViewSupport
    {
        /// <summary>
        /// The returned Point holds a cell, not pixels: X is the current row and Y the current
        /// column. Each part is 0 when the grid has no rows or no columns.
        /// </summary>
        public static Point GridCurPosGet(nmGridCtl grd)
        {
            var ptCur = new Point
            (
                grd.Grid.Rows > 0 ? grd.Grid.Row : 0,
                grd.Grid.Cols > 0 ? grd.Grid.Col : 0
            );
            return ptCur;
        }
        /// <summary>
        /// Same row-in-X, column-in-Y convention as GridCurPosGet, but for the top visible row and
        /// left visible column. These are the values GridCurScrollPosSet takes.
        /// </summary>
        public static Point GridCurScrollPosGet(nmGridCtl grd)
        {
            var ptCur = new Point
            (
                grd.Grid.Rows > 0 ? grd.Grid.TopRow : 0,
                grd.Grid.Cols > 0 ? grd.Grid.LeftCol : 0
            );
            return ptCur;
        }
        /// <summary>
        /// X is clamped to the last row and Y to the last column, and an empty dimension gives -1.
        /// The result is applied only when both are at least 1, so row 0 and column 0 are never
        /// made current, and neither is an empty grid. Example: with Rows = 5 and ptRowCol.X = 9,
        /// the row becomes 4. The column is set before the row.
        /// </summary>
        public static void GridCurPosSet(nmGridCtl grd, Point ptRowCol)
        {
            var row = grd.Grid.Rows > 0 ? grd.Grid.Rows > ptRowCol.X ? ptRowCol.X : grd.Grid.Rows - 1 : -1;
            var col = grd.Grid.Cols > 0 ? grd.Grid.Cols > ptRowCol.Y ? ptRowCol.Y : grd.Grid.Cols - 1 : -1;
            if (row < 1 || col < 1)
            {
                return;
            }
            grd.Grid.Col = col;
            grd.Grid.Row = row;
        }
        /// <summary>
        /// Uses the same clamping and the same at-least-1 rule as GridCurPosSet, but moves the
        /// scroll origin (TopRow and LeftCol) rather than the current cell.
        /// </summary>
        public static void GridCurScrollPosSet(nmGridCtl grd, Point ptRowCol)
        {
            var row = grd.Grid.Rows > 0 ? grd.Grid.Rows > ptRowCol.X ? ptRowCol.X : grd.Grid.Rows - 1 : -1;
            var col = grd.Grid.Cols > 0 ? grd.Grid.Cols > ptRowCol.Y ? ptRowCol.Y : grd.Grid.Cols - 1 : -1;
            if (row < 1 || col < 1)
            {
                return;
            }
            grd.Grid.LeftCol = col;
            grd.Grid.TopRow = row;
        }
        /// <summary>
        /// Дополнительная проверка для случая, когда обновление грида пытаются исполнить с отключенной галкой "Обновлять автоматически".
        /// </summary>
        private bool IsAutoRefreshGridSettingsCurTask()
        {
            // With no project, no tasks or no selected task there are no settings to consult, so
            // the check reports true and callers do not block the update.
            if (m_ProjInfo == null || m_ProjInfo.Tasks == null || m_ProjInfo.Tasks.Count <= 0 ||
                 !m_ProjInfo.Tasks.SelectedExists)
            {
                return true;
            }
            // Reads GridSettings of the selected task without a null check, so callers reach this
            // only when the task carries grid settings.
            return m_ProjInfo.Tasks.SelectedTask.GridSettings.bRefreshAuto;
        }
        /// <summary>
        /// Walks downward from iIterIndexFrom and returns the first iteration whose Pareto entry
        /// exists and has at least one point index. Example: from 7, if iterations 7 and 6 have no
        /// points and 5 has some, the result is 5. A start of 0, a negative start, no selected
        /// task, or no iteration with points all give 0.
        /// </summary>
        private int FindLastExistingParetoPointsIndex(int iIterIndexFrom)
        {
            nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            if (nmti == null || iIterIndexFrom == 0)
                return 0;

            for (int i = iIterIndexFrom; i >= 0; i--)
            {
                nmParetoPoint np = nmti.ParetoPoints.ItemByIterationIndex(i);
                if (np == null)
                    continue;
                if (np.PointIndexes == null || np.PointIndexes.Length == 0)
                    continue;
                return i;
            }
            return 0;
        }
        protected void ParetoGridUpdate(int iIterIndex, bool invisibleForceUpdate)
        {
            // This overload always does a full update, at the last iteration at or before
            // iIterIndex that has Pareto points.
            ParetoGridUpdate(FindLastExistingParetoPointsIndex(iIterIndex), true, invisibleForceUpdate);
        }
        protected void ParetoGridUpdate(int iIterIndex, bool bFullUpdate, bool invisibleForceUpdate)
        {
            // On failure the grid-view points are cleared from the graph so it does not show rows
            // the grid failed to load, and redraw is switched back on.
            if (!ParetoGridUpdateInternal(iIterIndex, bFullUpdate, invisibleForceUpdate))
            {
                this.graphUnion.ClearDrawData(nmProjInfo.nmGraphDataSetType.GridViewPoints);
                grdPareto.Redraw = true;
            }
        }
        /// <summary>
        /// Applies the predefined column colours and fonts to one of the three grids, and only when
        /// the current profile has no saved column set for that grid. This includes a saved set
        /// whose length no longer matches the grid's columns. The resulting columns are copied into
        /// the task's GridSettings and, when a profile exists, into the profile, which is then
        /// marked as initialised. A grid other than these three is left untouched.
        /// </summary>
        protected void SetPredefinedColInfo(nmGridCtl grd)
        {
            if (m_ProjInfo == null)
            {
                return;
            }
            var nmti = m_ProjInfo.Tasks.SelectedTask;
            if (nmti == null)
            {
                return;
            }
            // может быть null
            ResultGUIProfile curProfile = nmti._iCurResultGUIProfile >= 0 && nmti._arrResultGUIProfiles != null && nmti._arrResultGUIProfiles.Count > nmti._iCurResultGUIProfile ? (ResultGUIProfile)nmti._arrResultGUIProfiles[nmti._iCurResultGUIProfile] : null;

            if (grdHistory == grd)
            {
                // проверим, что есть история и сохраним
                if (curProfile == null || !curProfile.HistoryGridInited || curProfile.History.ColumnArr == null || curProfile.History.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    // тогда запишем текущий профиль настроек
                    SetPredefinedColInfoInternal(grd);
                    // Expects nmti.GridSettings to be non-null; for the Pareto grid,
                    // ParetoGridUpdateInternal creates it just before calling here.
                    nmti.GridSettings.History.ColumnArr = grd.ColumnArrCreateCopy();
                    // сохраним в текущем профиле, если он есть
                    if (curProfile != null)
                    {
                        curProfile.History = nmti.GridSettings.History;
                        curProfile.HistoryGridInited = true;
                    }
                }
            }
            else if (grdObjImpr == grd)
            {
                if (curProfile == null || !curProfile.ObjImprGridInited || curProfile.ObjImpr.ColumnArr == null || curProfile.ObjImpr.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetPredefinedColInfoInternal(grd);
                    nmti.GridSettings.ObjImpr.ColumnArr = grd.ColumnArrCreateCopy();
                    if (curProfile != null)
                    {
                        curProfile.ObjImpr = nmti.GridSettings.ObjImpr;
                        curProfile.ObjImprGridInited = true;
                    }
                }
            }
            else if (grdPareto == grd)
            {
                if (curProfile == null || !curProfile.ParetoGridInited || curProfile.Pareto.ColumnArr == null || curProfile.Pareto.ColumnArr.Length != grd.ColumnArr.Length)
                {
                    SetPredefinedColInfoInternal(grd);
                    nmti.GridSettings.Pareto.ColumnArr = grd.ColumnArrCreateCopy();
                    if (curProfile != null)
                    {
                        curProfile.Pareto = nmti.GridSettings.Pareto;
                        curProfile.ParetoGridInited = true;
                    }
                }
            }
        }
        /// <summary>
        /// Styles each column by the role its caption has among the sorted parameter names returned
        /// by GetSortedParams. The font is bold when the caption is in smctj and regular otherwise.
        /// The colour is chosen in this order: constraint colour if the caption is in smctci;
        /// otherwise objective colour if it is in smctj; otherwise unlimited/uncontrolled colour.
        /// Independent colour (smc) is applied last and wins over all of these. Example: a caption
        /// in both smctj and smctci stays bold and gets the constraint colour.
        /// </summary>
        protected void SetPredefinedColInfoInternal(nmGridCtl grd)
        {
            if (m_ProjInfo == null)
            {
                return;
            }
            nmCollection smp;
            nmCollection smc;
            nmCollection smctj;
            nmCollection smctci;
            nmProjInfoCls.GetSortedParams(m_ProjInfo, out smp, out smc, out smctj, out smctci);
            foreach (var col in grd.ColumnArr)
            {
                bool bGridCaptionThroughParamBound = false;
                foreach (string s in smctj)
                {
                    if (col.Caption == s)
                    {
                        var tFont = col.Font;
                        var tNewFont = new Font(tFont.FontFamily, tFont.Size, FontStyle.Bold);
                        col.Font = tNewFont;
                        // Black does not survive: the checks further down always assign the final
                        // colour to a column matched here.
                        col.ForeColor = Color.Black;
                        col.Default = false;
                        bGridCaptionThroughParamBound = true;
                        break;
                    }
                }
                if (!bGridCaptionThroughParamBound)
                {
                    // Columns are styled again on later updates, so bold left over from an earlier
                    // pass is removed when the caption no longer matches smctj.
                    if (col.Font.Bold)
                    {
                        var tFont = col.Font;
                        var tNewFont = new Font(tFont.FontFamily, tFont.Size, FontStyle.Regular);
                        col.Font = tNewFont;
                    }
                }
                bool bGridCaptionConstraint = false;
                foreach (string s in smctci)
                {
                    if (col.Caption == s)
                    {
                        // A caption also matched in smctj keeps its bold font; only a plain
                        // constraint column is reset to regular.
                        if (!bGridCaptionThroughParamBound)
                        {
                            var tFont = col.Font;
                            var tNewFont = new Font(tFont.FontFamily, tFont.Size, FontStyle.Regular);
                            col.Font = tNewFont;
                        }
                        col.ForeColor = lornetroColor.ForeParamConstraint;
                        col.Default = false;
                        bGridCaptionConstraint = true;
                        break;
                    }
                }
                bool bGridCaptionIndepenedent = false;
                foreach (string s in smc)
                {
                    if (col.Caption == s)
                    {
                        bGridCaptionIndepenedent = true;
                        break;
                    }
                }
                // Objective colour only for a column matched in smctj and not in smctci; the
                // constraint colour already set takes priority.
                if (!bGridCaptionConstraint && bGridCaptionThroughParamBound)
                {
                    col.ForeColor = lornetroColor.ForeParamObjective;
                }
                if ((!bGridCaptionConstraint && !bGridCaptionThroughParamBound))
                {
                    col.ForeColor = lornetroColor.ForeParamUnlimitedUncontrolled;
                }
                // Checked last, so the independent colour overrides whatever colour the constraint
                // and objective checks picked.
                if (bGridCaptionIndepenedent)
                {
                    var tFont = col.Font;
                    col.ForeColor = lornetroColor.ForeParamIndependent;
                    col.Default = false;
                }
            }
        }
        private bool FillRowIndexLists_History(int iIterationIndex, List<int> alRowsIndexesNotFiltered, bool bFullUpdate)
        {
            // Overload used when only the unfiltered list is needed; no filter check is made.
            return FillRowIndexLists_History(iIterationIndex, alRowsIndexesNotFiltered, null, bFullUpdate);
        }
        /// <summary>
        /// Both lists are cleared first and receive protocol item indexes whose IterationIndex is
        /// at most iIterationIndex. The filtered list also requires the index to be at least
        /// iRowFrom, and the point must pass the task filter; a null filter passes every point. The
        /// result is false when the protocol is empty, or when a null item is met, which leaves the
        /// lists partly filled.
        /// </summary>
        private bool FillRowIndexLists_History(int iIterationIndex, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, bool bFullUpdate)
        {
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();
            var nmti = m_ProjInfo.Tasks.SelectedTask;
            int count = nmti.CalcProtocol.Count;
            if (count <= 0)
            {
                return false;
            }

            // On an incremental update only rows not yet in the history grid go to the filtered
            // list, with Rows - 1 taken as the count of data rows below the header. Example: 11
            // grid rows means items 0 to 9 are added to the unfiltered list only.
            var iRowFrom = bFullUpdate ? 0 : this.grdHistory.Grid.Rows - 1;
            for (int i = 0; i < count; i++)
            {
                var pnt = nmti.CalcProtocol.GetItem(i);
                if (pnt == null)
                {
                    return false;
                }
                if (pnt.IterationIndex <= iIterationIndex)
                {
                    alRowsIndexesNotFiltered.Add(i);
                    if (alRowsIndexesFiltered != null)
                    {
                        if (iRowFrom <= i)
                        {
                            if (nmti.Filter == null ||
                                nmti.Filter.IsPntInFilterBound(pnt.Protocol, nmti.AccuracyOfConstraintsObjective))
                            {
                                alRowsIndexesFiltered.Add(i);
                            }
                        }
                    }
                }
            }
            return true;
        }
        private bool FillRowIndexLists_ObjImpr(int iIterationIndex, List<int> alRowsIndexesNotFiltered)
        {
            // Overload with no filtered list and iCols of -1, for callers that need only the
            // unfiltered indexes.
            return FillRowIndexLists_ObjImpr(iIterationIndex, alRowsIndexesNotFiltered, null, -1);
        }
        private bool FillRowIndexLists_ObjImpr(int iIterationIndex, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered, int iCols)
        {
            if (m_ProjInfo == null || !m_ProjInfo.Tasks.SelectedExists)
            {
                return false;
            }
            // The selection is read before ObjImprComboUpdate, which may change the combo items;
            // the range check after it covers a list that has become shorter.
            var iSelectedObj = cmbObjImpr.SelectedIndex;
            if (iSelectedObj < 0)
            {
                return false;
            }
            ObjImprComboUpdate(true);
            if (iSelectedObj >= cmbObjImpr.Items.Count)
            {
                // Falls back to the index stored in the task's grid settings, or to the last item
                // when no settings exist.
                if (m_ProjInfo.Tasks.SelectedTask.GridSettings != null)
                {
                    iSelectedObj = m_ProjInfo.Tasks.SelectedTask.GridSettings.icmbObjImprSelectedIndex;
                }
                else
                {
                    iSelectedObj = cmbObjImpr.Items.Count - 1;
                }
            }

            // The project fills both lists for the chosen objective and writes the bounds and
            // filter ids into the shared _dArrObjImpMin, _dArrObjImpMax and _iArrFilterID fields.
            return m_ProjInfo.FillRowIndexLists_ObjImpr(cmbObjImpr.Items[iSelectedObj], iIterationIndex,
                                                        alRowsIndexesNotFiltered, alRowsIndexesFiltered, iCols,
                                                        ref _dArrObjImpMin, ref _dArrObjImpMax, ref _iArrFilterID);
        }
        /// <summary>
        /// Clamps the iteration while a task runs. Example: while running with iEndedIter = 12, a
        /// request for 15 becomes 12. When no task is running the index is returned unchanged.
        /// </summary>
        private int PatchIterationIndexForPareto(nmTaskInfo task, int iIterIndex)
        {
            // если таск запущен, то iIterIndex должен быть заморожен
            if (_bIsTaskRun && iIterIndex > task.iEndedIter)
                iIterIndex = task.iEndedIter;
            return iIterIndex;
        }
        /// <summary>
        /// Returns true without touching the grid on an incremental update in three cases: the
        /// Pareto tab is not selected, auto refresh is off, or the user is scrolling the grid.
        /// Returns false when there is no project or selected task, and on any failure, so that
        /// ParetoGridUpdate clears the graph points. A full update rebuilds the header and columns;
        /// an incremental one only appends rows.
        /// </summary>
        protected bool ParetoGridUpdateInternal(int iIterIndex, bool bFullUpdate, bool invisibleForceUpdate)
        {
            if (!bFullUpdate && this.tabPareto != this.tabMain.SelectedTab)
            {
                return true;
            }
            // Если данная опция выключена, то следует обновлять грид только при полном обновлении.
            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
            {
                return true;
            }
            if (!bFullUpdate && m_bgrdParetoScroll)
            {
                return true;
            }
            if (m_ProjInfo == null)
            {
                return false;
            }
            var nmti = m_ProjInfo.Tasks.SelectedTask;
            if (nmti == null)
            {
                return false;
            }

            if (bFullUpdate || m_ProjInfo == null)
                this.grdPareto.Clear();

            iIterIndex = PatchIterationIndexForPareto(nmti, iIterIndex);
      
            // Drawing is suspended while the grid is rebuilt. The cursor, scroll and selection are
            // captured here and restored once the rows are filled.
            grdPareto.Redraw = false;
            // запомнить скроллинг, активную ячейку и текущее выделение
            var ptCur = grdPareto.GridCurPosGet();
            var ptCurScroll = grdPareto.GridCurScrollPosGet();
            var ptCurSel = grdPareto.GridCurSelPosGet();
            try
            {
                // Marks the grid as being rebuilt by this thread. ParetoTracksUpdate waits on this
                // value from other threads and returns at once on this one. The finally block
                // resets it to 0 on every exit.
                this.m_iParetoGridUpdateThreadId = Thread.CurrentThread.ManagedThreadId;
                if (bFullUpdate && nmti != null && nmti.GridSettings != null && nmti.GridSettings.Pareto != null && nmti.GridSettings.Pareto.ColumnArr != null)
                {
                    // Restores the column layout saved for the task before the header values are
                    // set.
                    this.grdPareto.ColumnArr = nmti.GridSettings.Pareto.ColumnArr;
                }

                object[,] arrValues = nmProjGridHelper.GetGridColumn(m_ProjInfo, true, true, 1, false);
                string[] arrFormats = nmProjGridHelper.GetGridFormatColumns(m_ProjInfo, true, true, 1);
                if (arrFormats != null && arrFormats.Length > 0)
                {
                    // Column 0 holds the call index, so it is formatted as an integer.
                    arrFormats[0] = "F0";
                }
                if (arrValues == null)
                {
                    return false;
                }
                int iCols = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimCol);
                // Synthetic parameters are appended as extra header columns after the inputs and
                // outputs. Example: 6 columns from the helper plus 2 synthetic parameters gives 8
                // columns, with names in columns 6 and 7.
                if (nmti.SyntheticParams.Count > 0)
                {
                    int iTotalCols = iCols + nmti.SyntheticParams.Count;
                    nmArrayHelper.Redim(ref arrValues, 1, iTotalCols, true);
                    for (int i = iCols; i < iTotalCols; i++)
                    {
                        arrValues[0, i] = nmti.SyntheticParams.Item(i - iCols).Name;
                    }
                }
                // Column 0's header is replaced by the localised caption for the call number.
                arrValues[0, 0] = nmMUISupport.nmResultCtlParetoGridUpdateNcall;
                grdPareto.FormatsArr = arrFormats;
                grdPareto.ValueArr = arrValues;
                if (bFullUpdate)
                {
                    SetGridColImagesAndTags(nmti, grdPareto);
                    this.grdPareto.InitGrid();
                    this.grdPareto.GridSetColWidth(0, ciGridColWidth_0);
                    // The selected task can disappear while the grid is being set up; returning
                    // here still runs the finally block.
                    if (!m_ProjInfo.Tasks.SelectedExists)
                    {
                        return false;
                    }
                    // приводим грид в соответствии с настройками пользователя
                    this.SetVisibleColumnsFromTask(grdPareto, false);
                    // используем предопределенные настройки цвета только при первом получении таблицы с результатами
                    if (nmti.GridSettings == null)
                    {
                        nmti.GridSettings = new nmTaskInfoGridStoredSettings();
                    }
                    SetPredefinedColInfo(grdPareto);
                    // The grid takes back the column array that SetPredefinedColInfo stored in the
                    // task settings.
                    this.grdPareto.ColumnArr = nmti.GridSettings.Pareto.ColumnArr;
                    this.grdPareto.ResetColNames(arrValues);
                    // а вот это колонка фильтра - не видна по дефолту
                    this.grdPareto.ColumnArr[0].Default = false;
                    this.grdPareto.ColumnArr[0].Format = "F0";
                    // иконки не сохранились в памяти - надо посеттить еще раз
                    SetGridColImagesAndTags(nmti, grdPareto);
                }

                // Counted after the resize, so it includes the synthetic columns.
                int iColsCount = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimCol);
                List<int> alRowsIndexesNotFiltered = new List<int>();
                List<int> alRowsIndexesFiltered = new List<int>();
                bool bFilled = nmti.FillRowIndexLists_Pareto(iIterIndex, alRowsIndexesFiltered, alRowsIndexesNotFiltered);

                // Bounds and filter ids are recomputed into the shared Pareto fields from the
                // filtered rows before bFilled is checked, so they are refreshed even when filling
                // reports failure.
                nmti.CalcMinMaxSet(iColsCount, alRowsIndexesFiltered, ref _dArrParetoMin, ref _dArrParetoMax, ref _iArrFilterID);
                if (!bFilled)
                {
                    return false;
                }
       
                // Chooses which protocol rows to append, given how many data rows (Rows - 1) the
                // grid already holds.
                List<int> alRowsIndexesToBeFilled = GetGridUpdateIndexes(alRowsIndexesFiltered, alRowsIndexesNotFiltered, bFullUpdate, this.grdPareto.Grid.Rows - 1);

                // Row layout matches the header: column 0 is the call index, then the input,
                // output and synthetic values in that order. Example: 3 inputs, 2 outputs and 1
                // synthetic with iColsCount = 7 put the inputs in columns 1 to 3, the outputs in 4
                // and 5, and the synthetic value in 6.
                object[,] arrValuesFilled = new object[alRowsIndexesToBeFilled.Count, iColsCount];
                for (int j = 0; j < alRowsIndexesToBeFilled.Count; j++)
                {
                    var pnt = nmti.CalcProtocol.GetItem(alRowsIndexesToBeFilled[j]);
                    if (pnt == null)
                    {
                        return false;
                    }

                    arrValuesFilled[j, 0] = pnt.CallIndex;
                    if (pnt != null)
                    {
                        int In = pnt.Protocol.InParams == null ? 0 : ((object[])pnt.Protocol.InParams).Length;
                        int Out = pnt.Protocol.OutParams == null ? 0 : ((object[])pnt.Protocol.OutParams).Length;
                        int Sinth = pnt.Protocol.SyntheticParams == null ? 0 : ((object[])pnt.Protocol.SyntheticParams).Length;
                        // When the protocol's value counts do not add up to the grid's parameter
                        // columns, the row keeps only its call index.
                        if (In + Out + Sinth == iColsCount - 1)
                        {
                            for (int i = 0; i < In; i++)
                            {
                                arrValuesFilled[j, i + 1] = ((object[])pnt.Protocol.InParams)[i];
                            }
                            for (int i = 0; i < Out; i++)
                            {
                                arrValuesFilled[j, i + In + 1] = ((object[])pnt.Protocol.OutParams)[i];
                            }
                            for (int i = 0; i < Sinth; i++)
                            {
                                arrValuesFilled[j, i + In + Out + 1] = ((object[])pnt.Protocol.SyntheticParams)[i];
                            }
                        }
                    }
                }

                // The block is appended only when it has more rows than the grid currently holds
                // below its header.
                if (nmArrayHelper.Count(arrValuesFilled, nmGridConst.ciArrDimRow) > this.grdPareto.RowCount - 1)
                {
                    this.grdPareto.ValueArrAddRange(arrValuesFilled);
                }

                if (arrValues != null)
                {
                    // The Pareto graph is redrawn from the same filtered row list used for the
                    // bounds.
                    ParetoGraphUpdate(iIterIndex, bFullUpdate, alRowsIndexesFiltered, invisibleForceUpdate);
                }
                if (this.grdPareto == this.CurrentGrid)
                    UpdateTableInfo();


                // Restored after the rows change, so the user keeps their place after an
                // incremental refresh.
                grdPareto.GridCurPosSet(ptCur);
                grdPareto.GridCurScrollPosSet(ptCurScroll);
                grdPareto.GridCurSelPosSet(ptCurSel);

                // Runs the cell-enter handler for the current data row so views that follow the
                // selected row are updated too.
                if (grdPareto.CurrentRowIndex > 0)
                    grdPareto_CellEnter(grdPareto, grdPareto.CurrentRowIndex, grdPareto.CurrentColumnIndex, null);

                return true;
            }
            catch (Exception)
            {
                // Any exception is reported as failure, which makes ParetoGridUpdate clear the
                // graph points.
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns inside try. It resorts the grid,
                // switches drawing back on and releases the thread marker that ParetoTracksUpdate
                // waits on.
                this.grdPareto.Resort();
                this.grdPareto.Redraw = true;
                this.m_iParetoGridUpdateThreadId = 0;
            }
        }

        /// <summary>
        /// Column i describes parameter i - 1, in the order inputs, outputs, synthetic. Each
        /// column's Tag gets the parameter object, and its icon shows whether that parameter is
        /// minimised, maximised or neither. Example: with 2 inputs and 3 outputs, columns 1 and 2
        /// are inputs, 3 to 5 are outputs, and column 6 is synthetic parameter 0. A synthetic
        /// parameter that cannot be found is logged and its column is left as it was.
        /// </summary>
        private static void SetGridColImagesAndTags(nmTaskInfo nmti, nmGridCtl grd)
        {
            for (int i = 0; i < grd.ColumnArr.Length; i++)
            {
                nmGridColumnInfo col = grd.ColumnArr[i];

                var paramArrIndex = i - 1;
                // 0 тут - не колонка параметра
                if (paramArrIndex < nmti.InParams.Count)
                {
                    col.Tag = nmti.InParams.Item(paramArrIndex);
                    SetColImage(col, nmGridCriteriaImageIndexes.None);
                }
                else if (paramArrIndex < nmti.InParams.Count + nmti.OutParams.Count)
                {
                    nmOutTaskParamInfo otpi = nmti.OutParams.Item(paramArrIndex - nmti.InParams.Count);
                    if (otpi.Type == nmOutTaskParamType.otInvMinimized)
                    {
                        SetColImage(col, nmGridCriteriaImageIndexes.Minimized);
                    }
                    else if (otpi.Type == nmOutTaskParamType.otInvMaximized)
                    {
                        SetColImage(col, nmGridCriteriaImageIndexes.Maximized);
                    }
                    else
                    {
                        SetColImage(col, nmGridCriteriaImageIndexes.None);
                    }
                    col.Tag = otpi;
                }
                else
                {
                    var sPrmInd = paramArrIndex - nmti.InParams.Count - nmti.OutParams.Count;
                    var stpi = nmti.SyntheticParams.Item(sPrmInd);
                    if (stpi == null)
                    {
                        nmShared.SharedLog.AddToLogAssert(string.Format("SetGridColImagesAndTags. Не найден синтетический параметр с индексом: {0}", sPrmInd));
                        continue;
                    }
                    if (stpi.Type == nmSyntheticTaskParamType.otInvMinimized)
                    {
                        SetColImage(col, nmGridCriteriaImageIndexes.Minimized);
                    }
                    else if (stpi.Type == nmSyntheticTaskParamType.otInvMaximized)
                    {
                        SetColImage(col, nmGridCriteriaImageIndexes.Maximized);
                    }
                    else
                    {
                        SetColImage(col, nmGridCriteriaImageIndexes.None);
                    }
                    col.Tag = stpi;
                }
            }
        }

        /// <summary>
        /// Every column given an icon also has Default cleared.
        /// </summary>
        private static void SetColImage(nmGridColumnInfo col, nmGridCriteriaImageIndexes imageIndex)
        {
            // колонку после всех манипуляция менять не будем
            col.Default = false;
            col.PicIndex = (int)imageIndex;
        }

        protected void ParetoTracksUpdate()
        {
            // The parameterless form always does a full update, bypassing the tab and auto-refresh
            // checks.
            ParetoTracksUpdate(true);
        }
        /// <summary>
        /// Scans data rows 1 to RowCount - 1 of one column (row 0 is the header) and updates only
        /// the bounds selected by bMin and bMax. A grid with only a header row sets both bounds to
        /// 0. Example: values 5, 2 and 9 give a minimum of 2 and a maximum of 9.
        /// </summary>
        private void CalcMinMaxForNumber(nmGridCtl nmGrid, int iColIndex, ref double dblMin, ref double dblMax, bool bMin, bool bMax)
        {
            if (nmGrid.RowCount <= 1)
            {
                dblMin = dblMax = 0;
                return;
            }

            if (bMin)
            {
                dblMin = Convert.ToDouble(((object[,])nmGrid.ValueArr)[1, iColIndex]);
            }

            if (bMax)
            {
                dblMax = Convert.ToDouble(((object[,])nmGrid.ValueArr)[1, iColIndex]);
            }

            for (int x = 2; x < nmGrid.RowCount; x++)
            {
                var iCurVal = Convert.ToDouble(((object[,])nmGrid.ValueArr)[x, iColIndex]);
                if (bMin)
                {
                    if (iCurVal < dblMin)
                    {
                        dblMin = iCurVal;
                    }
                }
                if (bMax)
                {
                    if (iCurVal > dblMax)
                    {
                        dblMax = iCurVal;
                    }
                }
            }
        }
        /// <summary>
        /// After the minimum is overwritten by a limit, raises the maximum to match when the two
        /// cross. Example: minimum 10 with maximum 8 makes the maximum 10.
        /// </summary>
        private void CorrectMax(ref double[] dArrMin, ref double[] dArrMax, int index)
        {
            if (dArrMin[index] > dArrMax[index])
            {
                dArrMax[index] = dArrMin[index];
            }
        }
        /// <summary>
        /// The mirror of CorrectMax: after the maximum is overwritten, lowers the minimum to match
        /// when the two cross.
        /// </summary>
        private void CorrectMin(ref double[] dArrMin, ref double[] dArrMax, int index)
        {
            if (dArrMin[index] > dArrMax[index])
            {
                dArrMin[index] = dArrMax[index];
            }
        }
        /// <summary>
        /// Overwrites the bounds with the limits declared on the task's parameters. Array index 0
        /// is the call index column, so parameter x goes to x + 1, outputs follow inputs, and
        /// synthetic parameters follow outputs. Only variable inputs contribute limits. Outputs and
        /// synthetic parameters contribute the bottom and/or top limit their limit type names, and
        /// the opposite bound is then corrected so the minimum never exceeds the maximum.
        /// </summary>
        private void CalcMinMaxFor(nmTaskInfo nmti, ref double[] dArrMin, ref double[] dArrMax)
        {
            if (nmti == null)
            {
                return;
            }
            var inParams = nmti.InParams.Count;
            var outParams = nmti.OutParams.Count;
            var synParams = nmti.SyntheticParams.Count;
            int ciCurColIndex = -1;
            for (int x = 0; x < inParams; x++)
            {
                ciCurColIndex = x + 1;
                nmInTaskParamInfo itpi = nmti.InParams.Item(x);
                // границы берем только у варьируемых параметров
                if (itpi.Type == nmInTaskParamType.itVariable)
                {
                    dArrMin[ciCurColIndex] = itpi.LimitBottom;
                    dArrMax[ciCurColIndex] = itpi.LimitTop;
                }
            }
            for (int x = 0; x < outParams; x++)
            {
                ciCurColIndex = x + inParams + 1;
                nmOutTaskParamInfo otpi = nmti.OutParams.Item(x);
                if (otpi.LimitType == nmOutTaskParamLimitType.otlBottom || otpi.LimitType == nmOutTaskParamLimitType.otlTopBottom)
                {
                    dArrMin[ciCurColIndex] = otpi.LimitBottom;
                    CorrectMax(ref dArrMin, ref dArrMax, ciCurColIndex);
                }
                if (otpi.LimitType == nmOutTaskParamLimitType.otlTop || otpi.LimitType == nmOutTaskParamLimitType.otlTopBottom)
                {
                    dArrMax[ciCurColIndex] = otpi.LimitTop;
                    CorrectMin(ref dArrMin, ref dArrMax, ciCurColIndex);
                }
            }

            for (int x = 0; x < synParams; x++)
            {
                ciCurColIndex = x + inParams + outParams + 1;
                nmSyntheticTaskParamInfo stpi = nmti.SyntheticParams.Item(x);
                if (stpi.LimitType == nmSyntheticTaskParamLimitType.otlBottom || stpi.LimitType == nmSyntheticTaskParamLimitType.otlTopBottom)
                {
                    dArrMin[ciCurColIndex] = stpi.LimitBottom;
                    CorrectMax(ref dArrMin, ref dArrMax, ciCurColIndex);
                }
                if (stpi.LimitType == nmSyntheticTaskParamLimitType.otlTop || stpi.LimitType == nmSyntheticTaskParamLimitType.otlTopBottom)
                {
                    dArrMax[ciCurColIndex] = stpi.LimitTop;
                    CorrectMin(ref dArrMin, ref dArrMax, ciCurColIndex);
                }
            }
        }

        /// <summary>
        /// Reorders per-column values into visible column order. dArrParamIndex[j] is the column
        /// index minus one for visible column j, and -1 stands for column 0. For each j, the column
        /// whose Index matches is looked up, and the value at that column's position is taken. The
        /// result has VisibleColCount entries, and an entry with no match stays 0. A null map
        /// returns the input unchanged.
        /// </summary>
        private double[] SortInMovedParamsOrder(nmGridCtl nmGrid, int[] dArrParamIndex, double[] dArrVals)
        {
            if (dArrParamIndex == null)
                return dArrVals;
            double[] NewVals = new double[nmGrid.VisibleColCount];
            for (int j = 0; j < dArrParamIndex.Length; ++j)
            {
                int IndInArr;
                if (dArrParamIndex[j] == -1)
                    IndInArr = 0;
                else
                    IndInArr = dArrParamIndex[j] + 1;
                for (int i = 0; i < nmGrid.ColumnArr.Length; i++)
                {
                    if (nmGrid.ColumnArr[i].Index == IndInArr)
                    {
                        NewVals[j] = dArrVals[i];
                        break;
                    }
                }
            }
            return NewVals;
        }

        /// <summary>
        /// String version of the double overload, using the same mapping; an entry with no match
        /// stays null.
        /// </summary>
        private string[] SortInMovedParamsOrder(nmGridCtl nmGrid, int[] dArrParamIndex, string[] dArrVals)
        {
            if (dArrParamIndex == null)
                return dArrVals;
            string[] NewVals = new string[nmGrid.VisibleColCount];
            for (int j = 0; j < dArrParamIndex.Length; ++j)
            {
                int IndInArr;
                if (dArrParamIndex[j] == -1)
                    IndInArr = 0;
                else
                    IndInArr = dArrParamIndex[j] + 1;
                for (int i = 0; i < nmGrid.ColumnArr.Length; i++)
                {
                    if (nmGrid.ColumnArr[i].Index == IndInArr)
                    {
                        NewVals[j] = dArrVals[i];
                        break;
                    }
                }
            }
            return NewVals;
        }

        /// <summary>
        /// uint version of the double overload, used for filter ids; an entry with no match stays
        /// 0.
        /// </summary>
        private uint[] SortInMovedParamsOrder(nmGridCtl nmGrid, int[] dArrParamIndex, uint[] dArrVals)
        {
            if (dArrParamIndex == null)
                return dArrVals;
            uint[] NewVals = new uint[nmGrid.VisibleColCount];
            for (int j = 0; j < dArrParamIndex.Length; ++j)
            {
                int IndInArr;
                if (dArrParamIndex[j] == -1)
                    IndInArr = 0;
                else
                    IndInArr = dArrParamIndex[j] + 1;
                for (int i = 0; i < nmGrid.ColumnArr.Length; i++)
                {
                    if (nmGrid.ColumnArr[i].Index == IndInArr)
                    {
                        NewVals[j] = dArrVals[i];
                        break;
                    }
                }
            }
            return NewVals;
        }

        /// <summary>
        /// Builds everything the track graphs need for one grid, in visible column order. This
        /// covers two bound pairs, filter ids, the current row, column indexes and pixel positions.
        /// Returns the visible column count, or -1 when there are fewer than two visible columns or
        /// the source bounds or filter ids are missing; in that case the grid's track graph is
        /// cleared.
        /// </summary>
        private int CalcMinMaxFor(nmGridCtl grd, ref double[] arrMinSrc, ref double[] arrMaxSrc, out double[] dArrMin, out double[] dArrMax, out double[] dArrMin2, out double[] dArrMax2, out uint[] iArrFilterID, out int iRowCur, out int[] iArrColIndex, out int[] iArrLefts, out int[] iArrWidths)
        {
            dArrMin = dArrMax = dArrMin2 = dArrMax2 = null;
            iRowCur = -1;
            iArrFilterID = null;
            iArrColIndex = iArrLefts = iArrWidths = null;
            int visberColCount = grd.VisibleColCount;

            if (visberColCount <= 1 
                || arrMinSrc == null 
                || arrMaxSrc == null 
                || _iArrFilterID == null)
            {
                // Passing nulls clears the tracks of the graph that belongs to this grid. An
                // exception is logged so that a failed clear does not stop the caller.
                if (graphUnion.Selected != null && graphUnion.Selected.m_GraphSettings != null)
                {
                    try
                    {
                        if (grd == this.grdPareto)
                        {
                            ParetoGraphTracksUpdate(null, null, null, null, null, null, null, null, 0, null, null, null);
                        }
                        else if (grd == this.grdObjImpr)
                        {
                            ObjImprGraphTracksUpdate(null, null, null, null, null, null, null, null, 0, null);
                        }
                        else if (grd == this.grdHistory)
                        {
                            HistoryGraphTracksUpdate(null, null, null, null, null, null, null, null, 0, null, null);
                        }
                    }
                    catch (Exception exc)
                    {
                        SharedLog.AddToLog("nmResultCtl.CalcMinMaxFor", exc, true);
                    }
                }
                return -1;
            }
            iRowCur = grd.CurrentRowIndex;
            // With no current data row, the first data row is selected in the grid and used.
            if (iRowCur <= 0 && grd.RowCount > 1)
            {
                iRowCur = grd.Grid.Row = 1;
            }
            dArrMin = new double[grd.ColumnArr.Length];
            dArrMin2 = new double[grd.ColumnArr.Length];
            dArrMax = new double[grd.ColumnArr.Length];
            dArrMax2 = new double[grd.ColumnArr.Length];
            iArrFilterID = new uint[grd.ColumnArr.Length];
            for (int i = 0; i < grd.ColumnArr.Length; i++)
            {
                // Both pairs start from the data bounds. Only dArrMin and dArrMax then receive the
                // task's declared limits, so dArrMin2 and dArrMax2 keep the source values.
                dArrMin[i] = dArrMin2[i] = arrMinSrc[i];
                dArrMax[i] = dArrMax2[i] = arrMaxSrc[i];
                iArrFilterID[i] = _iArrFilterID[i];
            }
            CalcMinMaxFor(m_ProjInfo.Tasks.SelectedTask, ref dArrMin, ref dArrMax);
            // Column 0 has no declared limits, so its bounds come from the call index values shown
            // in the grid.
            CalcMinMaxForNumber(grd, 0, ref dArrMin[0], ref dArrMax[0], true, true);

            iArrColIndex = new int[visberColCount];
            iArrLefts = new int[visberColCount];
            iArrWidths = new int[visberColCount];

            for (int i = 0; i < visberColCount; ++i)
            {
                int tmpindx = grd.ArrFromVisibleColIndex(i);
                // Stored as column index minus one, the convention SortInMovedParamsOrder expects;
                // column 0 becomes -1.
                iArrColIndex[i] = tmpindx - 1;
                iArrLefts[i] = grd.GridGetColLeft(i);
                iArrWidths[i] = grd.GridGetColWidth(i);
            }

            dArrMin = SortInMovedParamsOrder(grd, iArrColIndex, dArrMin);
            dArrMax = SortInMovedParamsOrder(grd, iArrColIndex, dArrMax);
            dArrMin2 = SortInMovedParamsOrder(grd, iArrColIndex, dArrMin2);
            dArrMax2 = SortInMovedParamsOrder(grd, iArrColIndex, dArrMax2);
            iArrFilterID = SortInMovedParamsOrder(grd, iArrColIndex, iArrFilterID);

            // Any visible column whose minimum equals Double.Epsilon gets index -1.
            for (int i = 0; i < visberColCount; ++i)
            {
                if (dArrMin[i] == Double.Epsilon)
                    iArrColIndex[i] = -1;
            }

            return visberColCount;
        }
        protected void ParetoTracksUpdate(bool bFullUpdate)
        {
            // ParetoTracksUpdate applies the same early-exit rules as ParetoGridUpdateInternal for
            // the tab and auto refresh. It then waits for any grid update on another thread,
            // because that update rewrites the bounds read here.
            if (_blockTracksUpdate)
            {
                return;
            }
            // для направления колонок Y - графика недоступны
            if (nmGridHeaderOrientation.goRowVisible != this.grdPareto.HeaderOrientation)
                return ;
                
            if (!bFullUpdate && this.tabPareto != this.tabMain.SelectedTab)
            {
                return;
            }

            // Если данная опция выключена, то следует обновлять грид только при полном обновлении.
            if (!bFullUpdate && !IsAutoRefreshGridSettingsCurTask())
            {
                return;
            }
            // Ждем окончания обновления грида в другом потоке: min/max пересчитываются внутри ParetoGridUpdateInternal
            if (this.m_iParetoGridUpdateThreadId != 0)
            {
                // On the thread that is itself rebuilding the grid, the marker is only cleared in
                // its finally block, so waiting here could never finish.
                if (this.m_iParetoGridUpdateThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    return;
                }
                do
                {
                    // Polls every 50 ms until the other thread's update clears the marker.
                    nmThreadHlpr.WaitMSec(50, true);
                } while (this.m_iParetoGridUpdateThreadId != 0);
            }

            // Held while the shared Pareto bound arrays are copied and the tracks are fed, so they
            // are read as one consistent set.
            lock (_lockObject_MinMaxSet)
            {
                double[] dArrMin;
                double[] dArrMax;
                double[] dArrMin2;
                double[] dArrMax2;
                uint[] iArrFilterID;
                int iRowCur;
                int[] iArrColIndex;
                int[] iArrLefts;
                int[] iArrWidths;
                if (CalcMinMaxFor(grdPareto, ref _dArrParetoMin, ref _dArrParetoMax, out dArrMin, out dArrMax, out dArrMin2, out dArrMax2, out iArrFilterID, out iRowCur, out iArrColIndex, out iArrLefts, out iArrWidths) < 0)
                {
                    return;
                }
                // The iteration comes from the iteration control, clamped to the last finished
                // iteration while a task runs.
                var iterationIndex = PatchIterationIndexForPareto(m_ProjInfo.Tasks.SelectedTask, nudIterIndexValue);
                // случай с запуском задачи и автоматической рекалькуляцией - первый вызов "ручного" редрова. В этот момент оно nudIterIndexValue ==1. Хоть какие-то данные отрисовываем
                if (iterationIndex == 0 && nudIterIndexValue == 1)
                    iterationIndex = 1;

                // История загружается целиком. Фильтрация не актуальна.
                List<int>  alRowsIndexesNotFiltered = new List<int>();
                // Every protocol row up to the iteration is used for the tracks, with no filter
                // and no incremental start.
                this.FillRowIndexLists_History(iterationIndex, alRowsIndexesNotFiltered, true);
                var calcArr = this.FillTrackDataArray(m_ProjInfo.Tasks.SelectedTask.CalcProtocol, iArrColIndex, alRowsIndexesNotFiltered);

                List<int> alRowsIndexesNotFilteredPareto = new List<int>();
                List<int> alRowsIndexesFilteredPareto = new List<int>();
                // Fills the unfiltered and filtered Pareto row lists for the same iteration.
                m_ProjInfo.Tasks.SelectedTask.FillRowIndexLists_Pareto(iterationIndex, alRowsIndexesNotFilteredPareto, alRowsIndexesFilteredPareto);
                
                if (graphUnion.Selected.m_GraphSettings != null &&
                    graphUnion.Selected.m_GraphSettings.m_bUseFilters)
                {
                    // When the graph uses filters, both arrays passed on carry the filtered rows.
                    alRowsIndexesNotFilteredPareto = alRowsIndexesFilteredPareto;
                }
                // The call index column shifted by one, the same minus-one convention used in
                // iArrColIndex.
                int iMainCol = getCallIndex(grdPareto) - 1;
                ParetoGraphTracksUpdate(iArrColIndex,
                                        iArrLefts, iArrWidths,
                                        dArrMin, dArrMax,
                                        dArrMin2, dArrMax2,
                                        calcArr,
                                        iMainCol,
                                        iArrFilterID,
                                        alRowsIndexesNotFilteredPareto.ToArray(),
                                        alRowsIndexesFilteredPareto.ToArray());
            }
        }

    }
}
