/*
 * Manages the rows of the form's data grids and the charts drawn from them. Every row insertion
 * funnels into one InsertRow overload that builds a value array (number column, check column, then
 * parameter values), inserts it, can select it, and notifies OnInsertRow and the status bar.
 * AppendRow and DeleteSelectedRows wrap insertion and removal while saving and restoring the
 * _noHandled_rowEnter flag. UpdateGraph reads the visible checked rows of CurrentGrid, maps a
 * chart's global parameter indexes to grid columns, fills the base and selection series and then
 * resets the axes. The X and Y combo boxes translate between item positions and global parameter
 * indexes, where -1 is the number column and -2 the error item; static helpers compute value
 * ranges from series, grid columns and extrema results to scale the axes.
 */
using static SelteRex.lornetroResearchExtremaCtl;
using nmShared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Index of the form's current row, or -1 when there is none, so callers can test for a row
        /// without a null check.
        /// </summary>
        private int CurrentRowIndex
        {
            get
            {
                return CurrentRow != null
                    ? CurrentRow.Index
                    : -1;
            }
        }
        #region модификация видимых строк

        /// <summary>
        /// Inserts an empty row at the current position with the fixed columns filled; because vals
        /// is null the new row starts unchecked and its parameter cells hold zeros.
        /// </summary>
        private void InsertRow(DataGridView grid)
        {
            InsertRow(grid, null, true);
        }
        /// <summary>
        /// The row goes in at the current row's index (0 when there is no current row), pushing
        /// that row down, and is always selected.
        /// </summary>
        private void InsertRow(DataGridView grid, double[] vals, bool insertFixedCols)
        {
            int row_index = grid.CurrentRow == null ? 0 : grid.CurrentRow.Index;

            InsertRow(grid, row_index, vals, true, insertFixedCols);
        }
        /// <summary>
        /// Core insertion. It builds an object array that is as wide as the grid, puts it at
        /// rowIndex, optionally selects the new row, tells OnInsertRow when existing rows were
        /// shifted, and refreshes the line count shown in the status bar.
        /// </summary>
        private void InsertRow(DataGridView grid, int rowIndex, double[] vals, bool select, bool insertFixedCols)
        {
            try
            {
                // prepare data
                int fixed_cols_count = GetFixedColsCount(); // колонки номера и отметки
                // cut is the number of parameter columns; e.g. 2 fixed columns and 5 parameters
                // give cut = 5 and a 7-slot row. A grid with no parameter columns gets no row.
                int cut = grid.Columns.Count - fixed_cols_count;
                if (cut == 0)
                { return; }
                // When insertFixedCols is false, vals already carries the fixed-column values in
                // its first slots, so copying starts at slot 0; otherwise parameter values start
                // right after the fixed columns.
                int param_cols_offset = insertFixedCols ? fixed_cols_count : 0;
                object[] row_vals = new object[cut + fixed_cols_count];

                if (insertFixedCols)
                {
                    // The number column holds the 1-based position as a double (rowIndex 3 gives
                    // 4.0); RowCallIndex later reads this value back as the row's call index.
                    row_vals[0] = (double)(rowIndex + 1);
                    // Rows built from supplied values start checked, and empty rows start
                    // unchecked.
                    row_vals[1] = null != vals;
                }
                if (null == vals)
                {
                    // An empty row gets cut zeros, which exactly fills the parameter columns when
                    // the fixed columns are inserted too.
                    vals = new double[cut];
                }

                // Copies vals.Length entries, so a shorter vals leaves the remaining cells null.
                for (int i = 0; i < vals.Length; i++)
                {
                    double d = vals[i];
                    // A NaN is shown as the localized text frmMain_GridCellNanValue instead of a
                    // number.
                    if (double.IsNaN(d))
                    {
                        row_vals[i + param_cols_offset] = nmMUI.nmMUISupport.Approximator.frmMain_GridCellNanValue;
                    }
                    else
                    {
                        row_vals[i + param_cols_offset] = vals[i];
                    }
                }
                // A saved row brings its check mark as a number; the check-box cell shows only a bool under Mono.
                if (!insertFixedCols) row_vals[1] = vals[1] != 0;

                // Inserting at Rows.Count puts the row after the last one.
                grid.Rows.Insert(rowIndex, row_vals);
                if (select)
                {
                    // The form's CurrentRow is set from CurrentGrid at the same index.
                    CurrentRow = CurrentGrid.Rows[rowIndex];
                }

                // OnInsertRow runs only when rows after the new one were shifted down; appending
                // at the end skips it.
                if (rowIndex < grid.Rows.Count - 1)
                {
                    OnInsertRow(grid, rowIndex);
                }

                UpdateStatusBarLinesCount();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Appends from an empty, non-null array. The row is therefore marked checked, no parameter
        /// value is copied, so those cells stay null, and it is selected with row-enter handling
        /// active.
        /// </summary>
        private void AppendRow(DataGridView grid)
        {
            AppendRow(grid, new double[] { }, true, true, true);
        }
        /// <summary>
        /// Object values are converted to doubles by ConvertArr before the row is appended.
        /// </summary>
        private void AppendRow(DataGridView grid, object[] vals, bool select, bool handleRowEnter, bool insertFixedCols)
        {
            AppendRow(grid, ConvertArr(vals), select, handleRowEnter, insertFixedCols);
        }
        /// <summary>
        /// Appends at the end of the grid. When handleRowEnter is false, _noHandled_rowEnter is
        /// forced on for the duration; the earlier value is restored in finally so nested calls and
        /// exceptions leave it as it was.
        /// </summary>
        private void AppendRow(DataGridView grid, double[] vals, bool select, bool handleRowEnter, bool insertFixedCols)
        {
            bool hndlr = _noHandled_rowEnter;
            if (!handleRowEnter)
            {
                _noHandled_rowEnter = true;
            }

            try
            {
                // Using Rows.Count as the position makes InsertRow treat this as an append, so
                // OnInsertRow is not called.
                int row_index = grid.Rows.Count;
                InsertRow(grid, row_index, vals, select, insertFixedCols);
            }
            finally
            {
                _noHandled_rowEnter = hndlr;
            }
        }
        /// <summary>
        /// Removes the selected rows with row-enter handling suppressed and returns whether any
        /// removed row was checked.
        /// </summary>
        private bool DeleteSelectedRows(DataGridView grid)
        {
            bool _hndlr = _noHandled_rowEnter;
            _noHandled_rowEnter = true;
            bool checkedRowsDeleted = false;
            try
            {
                DataGridViewSelectedRowCollection rows = grid.SelectedRows;
                int i = grid.Rows.Count;
                // When every row is selected the grid is simply cleared and true is returned at
                // once; OnDeletedRows and the status bar update are not called on this path, and
                // check marks are not examined.
                if (rows.Count == i)
                {
                    grid.Rows.Clear();
                    return true;
                }

                // Finds the smallest selected index, starting from Rows.Count; e.g. selected rows
                // 5, 2 and 7 give i = 2, the first position affected by the removal.
                foreach (DataGridViewRow row in rows)
                {
                    if (i > row.Index)
                    {
                        i = row.Index;
                    }
                }

                foreach (DataGridViewRow row in rows)
                {
                    // The check state is read before the row leaves the grid.
                    if (IsRowChecked(row))
                    {
                        checkedRowsDeleted = true;
                    }
                    grid.Rows.Remove(row);
                }

                // OnDeletedRows gets the lowest removed index so it can handle the rows that moved
                // up from there.
                OnDeletedRows(grid, i);
                UpdateStatusBarLinesCount();
                return checkedRowsDeleted;
            }
            finally
            {
                _noHandled_rowEnter = _hndlr;
            }
        }

        #endregion

        #region получение информации из DataGridView
        /// <summary>
        /// The check mark is the bool FormattedValue of the cell at index 1; a null row counts as
        /// unchecked.
        /// </summary>
        private bool IsRowChecked(DataGridViewRow row)
        {
            return row == null
                ? false
                : (bool)row.Cells[1].FormattedValue;
        }
        /// <summary>
        /// The call index is the number stored in column 0, truncated to int (4.0 gives 4); a null
        /// row or a NaN cell gives -1.
        /// </summary>
        private int RowCallIndex(DataGridViewRow row)
        {
            if (row == null)
                return -1;
            double val = Utils.GetCellValue(row, 0);
            return double.IsNaN(val)
                ? -1
                : (int)val;
        }
        private int RowCallIndex(int rowIndex)
        {
            return RowCallIndex(CurrentGrid.Rows[rowIndex]);
        }
        /// <summary>
        /// Call index of CurrentGrid's current row, or -1 when there is none.
        /// </summary>
        private int CurrentRowCallIndex()
        {
            return RowCallIndex(CurrentGrid.CurrentRow);
        }
        /// <summary>
        /// Call index tagged on the chart's current point, or -1 when that tag is not an int.
        /// </summary>
        private int CurrentActiveRowCallIndex()
        {
            return chartUnion.CurrentTagPoint is int
                ? (int)chartUnion.CurrentTagPoint
                : -1;
        }
        /// <summary>
        /// The cell is looked up by the column name that ColParamName builds from the column type
        /// and parameter index.
        /// </summary>
        private double GetCellValue(DataGridViewRow row, iosoDataGridViewColumnType colType, int paramIndex)
        {
            return Utils.GetCellValue(row, ColParamName(colType, paramIndex, null));
        }
        /// <summary>
        /// Sorts grid columns into input and output lists in grid order. Hidden columns are skipped
        /// unless useUnvisible is set, and the check state is ignored when useUnchecked is set.
        /// Approximation columns join the output list regardless of their check state, and columns
        /// of other types, such as the fixed ones, fall through the switch.
        /// </summary>
        private void CollectColumns(DataGridView grid, bool useUnchecked, bool useUnvisible, bool useIn, bool useOut, bool useAppr, out List<DataGridViewColumn> inCols, out List<DataGridViewColumn> outCols)
        {
            inCols = new List<DataGridViewColumn>();
            outCols = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (!useUnvisible && !col.Visible)
                {
                    continue;
                }
                bool isColChecked = useUnchecked ? true : IsColChecked(col);
                switch (GetColType(col, true))
                {
                    case iosoDataGridViewColumnType.Input:
                        if (!useIn || !isColChecked) { continue; }
                        inCols.Add(col);
                        break;
                    case iosoDataGridViewColumnType.Output:
                        if (!useOut || !isColChecked) { continue; }
                        outCols.Add(col);
                        break;
                    case iosoDataGridViewColumnType.OutputApproximation:
                        if (!useAppr) { continue; }
                        outCols.Add(col);
                        break;
                }
            }
        }
        /// <summary>
        /// Builds a protocol point whose InParams and OutParams arrays follow the order of the
        /// given column lists, one cell value per column.
        /// </summary>
        private nmProjInfo.nmProtocolPoint RowToProtocolPoint(DataGridViewRow row, List<DataGridViewColumn> inCols, List<DataGridViewColumn> outCols)
        {
            DataGridView dgv = row.DataGridView;
            nmProjInfo.nmProtocolPoint protoPt = new nmProjInfo.nmProtocolPoint();

            protoPt.InParams = new object[inCols.Count];
            protoPt.OutParams = new object[outCols.Count];

            for (int i = 0; i < inCols.Count; i++)
            {
                ((object[])protoPt.InParams)[i] = Utils.GetCellValue(row, inCols[i]);
            }
            for (int i = 0; i < outCols.Count; i++)
            {
                ((object[])protoPt.OutParams)[i] = Utils.GetCellValue(row, outCols[i]);
            }
            return protoPt;
        }

        private void CheckRow(DataGridViewRow row, bool check)
        {
            // The check cell is located through colChecked's index, not a hard-coded position.
            Utils.CheckRow(row.Cells[this.colChecked.Index], check);
        }

        private Series CurrentBaseSeries
        {
            get
            {
                return BaseSeries(chartUnion.Selected);
            }
        }
        private static Series BaseSeries(lornetroChartCtl chartCtl)
        {
            return Utils.Chart.BaseSeries(chartCtl);
        }
        /// <summary>
        /// With selectedOnly, just the selected chart is redrawn with the combo boxes' current
        /// global indexes; otherwise each chart redraws from the indexes saved in its own Settings.
        /// </summary>
        private void UpdateGraph(bool selectedOnly)
        {
            if (selectedOnly)
            {
                UpdateGraph(chartUnion.Selected, cmbParamX_SelectedGlobalParamIndex, cmbParamY_SelectedGlobalParamIndex);
            }
            else
            {
                // The chart union is indexed 0 to 5 here.
                for (int i = 0; i < 6; i++)
                {
                    lornetroChartCtl chartCtl = chartUnion[i];
                    UpdateGraph(chartCtl, chartCtl.Settings.ParamIndexX, chartCtl.Settings.ParamIndexY);
                }
            }
        }
        private Color ParamAxisLabelForeColor(DataGridViewColumn col)
        {
            return col.CellForeColor();
        }
        /// <summary>
        /// Redraws one chart. It strips extra series, sets axis titles for the chosen parameters,
        /// plots the visible checked rows of CurrentGrid tagged with their call indexes, adds the
        /// selection point and rescales the axes.
        /// </summary>
        private void UpdateGraph(lornetroChartCtl chartCtl, int paramX, int paramY)
        {
            try
            {
                Series baseSeries = BaseSeries(chartCtl);
                Series selSeries = chartCtl.SelectionSeries;
                // Removes every series except the base and selection ones, walking backwards so
                // that removals do not shift indexes still to be visited.
                for (int i = chartCtl.Chart.Series.Count - 1; i >= 0; i--)
                {
                    Series series = chartCtl.Chart.Series[i];
                    if (!ReferenceEquals(baseSeries, series) && !ReferenceEquals(selSeries, series))
                    {
                        chartCtl.Chart.Series.RemoveAt(i);
                    }
                }
                // The two kept series are emptied before new points are added.
                if (chartCtl.Chart.Series.Count > 0)
                {
                    baseSeries.Points.Clear();
                    selSeries.Points.Clear();
                }

                ChartArea area = chartCtl.Chart.ChartAreas[0];
                // Titles are blanked first so that the early return below leaves no stale axis
                // titles.
                area.AxisX.Title = "";
                area.AxisY.Title = "";

                int colsCount = CurrentGrid.ColumnCount;
                int fixed_cols = GetFixedColsCount();
                if (colsCount <= fixed_cols)
                {
                    return;
                }

                // Global indexes below in_params_cnt are inputs and the rest are outputs; with 3
                // inputs, global index 4 is output parameter 1.
                int in_params_cnt = GetInParamColsCount(false, false);

                // Error mode is read from the chart's Settings, not from the paramX and paramY
                // arguments.
                bool is_param_X_error = IsErrorItemGlobalIndex(chartCtl.Settings.ParamIndexX);
                bool is_param_Y_error = IsErrorItemGlobalIndex(chartCtl.Settings.ParamIndexY);

                // The error item maps to column -1, any other negative index to the number column,
                // and the rest to an input or output column; e.g. with in_params_cnt = 3, paramX =
                // 1 gives input column 1 and paramX = 5 gives output column 2.
                int colX = is_param_X_error ? -1 : paramX < 0 ? colNumber.Index :
                    (paramX < in_params_cnt) ? ParamCol(iosoDataGridViewColumnType.Input, paramX).Index :
                    ParamCol(iosoDataGridViewColumnType.Output, paramX - in_params_cnt).Index;
                int colY = is_param_Y_error ? -1 : paramY < 0 ? colNumber.Index :
                    (paramY < in_params_cnt) ? ParamCol(iosoDataGridViewColumnType.Input, paramY).Index :
                    ParamCol(iosoDataGridViewColumnType.Output, paramY - in_params_cnt).Index;

                // The error axis gets the localized error header and its own color, and the other
                // axis takes its header and cell color from dgModel's column.
                if (is_param_X_error)
                {
                    area.AxisX.Title = nmMUI.nmMUISupport.Approximator.frmMain_ApprErrorHeader;
                    area.AxisX.TitleForeColor = ParamOutApproximationForeColor_ValueError;
                    area.AxisY.Title = dgModel.Columns[colY].HeaderText;
                    area.AxisY.TitleForeColor = ParamAxisLabelForeColor(dgModel.Columns[colY]);
                }
                else if (is_param_Y_error)
                {
                    area.AxisX.Title = dgModel.Columns[colX].HeaderText;
                    area.AxisX.TitleForeColor = ParamAxisLabelForeColor(dgModel.Columns[colX]);
                    area.AxisY.Title = nmMUI.nmMUISupport.Approximator.frmMain_ApprErrorHeader;
                    area.AxisY.TitleForeColor = ParamOutApproximationForeColor_ValueError;
                }
                else
                {
                    area.AxisX.Title = dgModel.Columns[colX].HeaderText;
                    area.AxisX.TitleForeColor = ParamAxisLabelForeColor(dgModel.Columns[colX]);
                    area.AxisY.Title = dgModel.Columns[colY].HeaderText;
                    area.AxisY.TitleForeColor = ParamAxisLabelForeColor(dgModel.Columns[colY]);
                }

                // && binds tighter than ||, so the series shows on the model page when neither
                // axis is the error item, or on the parametric page when both indexes are below
                // in_params_cnt (the number column included).
                baseSeries.Enabled = pageModel == tabGrids.SelectedTab && !is_param_X_error && !is_param_Y_error
                    || pageParametric == tabGrids.SelectedTab && paramX < in_params_cnt && paramY < in_params_cnt;

                // On the model page points are collected even when the base series is hidden.
                if (baseSeries.Enabled || pageModel == tabGrids.SelectedTab)
                {
                    List<double> xs = new List<double>();
                    List<double> ys = new List<double>();
                    List<int> ints = new List<int>();
                    double x, y;
                    foreach (DataGridViewRow row in CurrentGrid.Rows)
                    {
                        // Only rows that are both visible and checked are plotted.
                        if (row.Visible && IsRowChecked(row))
                        {
                            try
                            {
                                int index = RowCallIndex(row);
                                // On the error axis the coordinate is fixed at 0. The other value
                                // is converted with RaiseException, passed through
                                // Utils.FromDouble and converted again in ShowMessageBox mode.
                                if (is_param_X_error)
                                {
                                    x = 0.0;
                                    y = Utils.ToDouble(Utils.FromDouble(
                                        Utils.ToDouble(row.Cells[colY].Value, Utils.ToDoubleOnErrorMode.RaiseException)), Utils.ToDoubleOnErrorMode.ShowMessageBox);
                                }
                                else if (is_param_Y_error)
                                {
                                    x = Utils.ToDouble(Utils.FromDouble(
                                        Utils.ToDouble(row.Cells[colX].Value, Utils.ToDoubleOnErrorMode.RaiseException)), Utils.ToDoubleOnErrorMode.ShowMessageBox);
                                    y = 0.0;
                                }
                                else
                                {
                                    // Without the error item, both cells are converted in
                                    // RaiseException mode, so an unconvertible cell stops the
                                    // redraw.
                                    x = Utils.ToDouble(row.Cells[colX].Value, Utils.ToDoubleOnErrorMode.RaiseException);
                                    y = Utils.ToDouble(row.Cells[colY].Value, Utils.ToDoubleOnErrorMode.RaiseException);
                                }
                                xs.Add(x);
                                ys.Add(y);
                                ints.Add(index);
                            }
                            catch (Exception exc)
                            {
                                throw exc;
                            }
                        }
                    }
                    // The collected coordinates and call indexes go to
                    // PrepareParamDataWithoutAveraging. Each element of its result has a KeyValue
                    // and parallel Values and Indexes lists, and every value is plotted as its own
                    // point.
                    List<CalraTo.Utils.SortedDataListElem> arr =
                        CalraTo.Utils.PrepareParamDataWithoutAveraging(xs.ToArray(), ys.ToArray(), ints.ToArray());

                    for (int i = 0; i < arr.Count; i++)
                    {
                        CalraTo.Utils.SortedDataListElem el = arr[i];
                        for (int k = 0; k < el.Values.Count; k++)
                        {
                            // Each point carries its row's call index, which
                            // CallIndexFromChartPoint and RowNumberFromChartPoint use to map a
                            // point back to a row.
                            ChartAddPoint(baseSeries, el.KeyValue, el.Values[k], el.Indexes[k], area, null);
                        }
                    }

                    DataPoint basePt = null;
                    // The selection series gets exactly one point when the grid has rows: a copy
                    // of the selected base point with the active call index, or a (0, 0)
                    // placeholder with index 0.
                    if (CurrentGrid.Rows.Count > 0)
                    {
                        if (null != (basePt = chartCtl.SelectedBasePoint))
                        {
                            ChartAddPoint(chartCtl.SelectionSeries, basePt.XValue, basePt.YValues[0], CurrentActiveRowCallIndex(), area, null);
                        }
                        else
                        {
                            ChartAddPoint(chartCtl.SelectionSeries, 0.0, 0.0, 0, area, null);
                        }
                    }
                }
                // The selection marker is visible only while the base series is visible and the
                // chart has a selected base point.
                chartCtl.SelectionSeries.Enabled = baseSeries.Enabled && null != chartCtl.SelectedBasePoint;

                // Axis ranges are reset for this chart after its points have changed.
                this.ResetChartAreaMixMax(chartCtl);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static void ChartAddPoint(Series series, double x, double y, int callIndex, ChartArea area, string chartCaption)
        {
            Utils.Chart.AddPoint(series, x, y, callIndex, area, chartCaption, null);
        }

        private int CallIndexFromChartPoint(Series series, int pointIndex)
        {
            return Utils.Chart.CallIndexFromPoint(series, pointIndex);
        }

        /// <summary>
        /// Reads the point's call index, then scans dgModel for the first row whose column 0
        /// converts to the same int; returns -1 when no row matches.
        /// </summary>
        private int RowNumberFromChartPoint(Series series, int pointIndex)
        {
            int callIndex = CallIndexFromChartPoint(series, pointIndex);
            foreach (DataGridViewRow row in dgModel.Rows)
            {
                if (Convert.ToInt32(row.Cells[0].Value) == callIndex)
                {
                    return row.Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Goes from a row to its chart point through the row's call index.
        /// </summary>
        private int ChartPointIndexFromRowNumber(lornetroChartCtl chartCtl, int rowIndex)
        {
            return Utils.Chart.PointIndexFromCallIndex(chartCtl, RowCallIndex(rowIndex));
        }
        #endregion
        #region класс для cmbParamX и cmbParamY
        /// <summary>
        /// Turns a combo position into a global index. If the other combo has the error item
        /// selected, positions are offset by the visible input count (3 visible inputs: position 1
        /// gives 4); otherwise position 0, the number item, gives -1 and position k gives k - 1. No
        /// selection gives -1.
        /// </summary>
        private int get_cmbParam_SelectedIndex(ComboBox cmbParam, bool isErrorItemInSecondComboBox)
        {
            if (isErrorItemInSecondComboBox)
            {
                return cmbParam.SelectedIndex < 0 ? -1 : cmbParam.SelectedIndex + GetVisibleInParamColsCount();
            }
            else
            {
                return cmbParam.SelectedIndex < 0 ? -1 : cmbParam.SelectedIndex - 1;
            }
        }

        /// <summary>
        /// Inverse of the getter. In the normal branch, -1 becomes position 0 (the number item) and
        /// anything below -1, such as -2, clears the selection.
        /// </summary>
        private void set_cmbParam_SelectedIndex(ComboBox cmbParam, bool isErrorItemInSecondComboBox, int index)
        {
            if (isErrorItemInSecondComboBox)
            {
                SetCmbSelectedIndex(cmbParam, index < 0 ? -1 : index - GetVisibleInParamColsCount());
            }
            else
            {
                SetCmbSelectedIndex(cmbParam, index < -1 ? -1 : index + 1);
            }
        }

        /// <summary>
        /// -2 is the global index of the error item.
        /// </summary>
        private bool IsErrorItemGlobalIndex(int index)
        {
            return -2 == index;
        }
        /// <summary>
        /// The selected item is tested with IsCalcErrorColumn.
        /// </summary>
        private bool IsErrorItemSelected(ComboBox cmb)
        {
            return IsCalcErrorColumn((iosoDataGridViewColumn)cmb.SelectedItem);
        }
        /// <summary>
        /// -1 is the global index of the number column.
        /// </summary>
        private bool IsNumberItemGlobalIndex(int index)
        {
            return -1 == index;
        }

        /// <summary>
        /// The mapping for X depends on whether Y shows the error item, and the Y property below
        /// mirrors this.
        /// </summary>
        private int cmbParamX_SelectedIndex
        {
            get
            {
                return get_cmbParam_SelectedIndex(cmbParamX, IsErrorItemSelected(cmbParamY));
            }
            set
            {
                set_cmbParam_SelectedIndex(cmbParamX, IsErrorItemSelected(cmbParamY), value);
            }
        }

        private int cmbParamY_SelectedIndex
        {
            get
            {
                return get_cmbParam_SelectedIndex(cmbParamY, IsErrorItemSelected(cmbParamX));
            }
            set
            {
                set_cmbParam_SelectedIndex(cmbParamY, IsErrorItemSelected(cmbParamX), value);
            }
        }

        /// <summary>
        /// Converts the selected index back into an item position by reversing the offset the
        /// getter applied, and returns that item's BaseColumn; e.g. -1 becomes position 0, the
        /// number column. A position outside the list gives null, which GlobalParamIndex turns into
        /// -2.
        /// </summary>
        private DataGridViewColumn cmbParamX_SelectedCol
        {
            get
            {
                int selIndex = cmbParamX_SelectedIndex;
                if (IsErrorItemSelected(this.cmbParamY))
                {
                    selIndex -= GetVisibleInParamColsCount();
                }
                else
                {
                    ++selIndex;
                }
                return 0 <= selIndex
                    && selIndex < cmbParamX.Items.Count
                    ? ((iosoDataGridViewColumn)cmbParamX.Items[selIndex]).BaseColumn
                    : null;
            }
        }
        private DataGridViewColumn cmbParamY_SelectedCol
        {
            get
            {
                int selIndex = cmbParamY_SelectedIndex;
                if (IsErrorItemSelected(this.cmbParamX))
                {
                    selIndex -= GetVisibleInParamColsCount();
                }
                else
                {
                    ++selIndex;
                }
                return 0 <= selIndex
                    && selIndex < cmbParamY.Items.Count
                    ? ((iosoDataGridViewColumn)cmbParamY.Items[selIndex]).BaseColumn
                    : null;
            }
        }

        /// <summary>
        /// Null maps to -2, and a negative ParamIndex result is passed through. Output indexes are
        /// shifted past the inputs, so with 3 inputs output parameter 1 becomes 4.
        /// </summary>
        private int GlobalParamIndex(DataGridViewColumn col)
        {
            if (col == null)
            {
                return -2;
            }
            bool isInParam;
            int index = ParamIndex(col, out isInParam);
            if (index < 0)
            {
                return index;
            }

            if (!isInParam)
            {
                index += GetInParamColsCount(false, false);
            }
            return index;
        }
        /// <summary>
        /// Converts a global index into the value the SelectedIndex setters expect, in which the
        /// number item is -1. The error item gives Items.Count - 2, which the setter's +1 turns
        /// into the last item, where UpdateParamComboBox puts the error entry.
        /// </summary>
        private int cmbParamIndex(ComboBox cmb, int globalParamIndex)
        {
            int cmb_index = -1;
            if (IsErrorItemGlobalIndex(globalParamIndex))
            {
                cmb_index = cmb.Items.Count - 2;
            }
            else if (globalParamIndex == -1)
            {
                cmb_index = -1;
            }
            else
            {
                // Walks the parameter columns in grid order and counts only the visible ones
                // before the target. With global index 2 and columns in0 (visible), in1 (hidden)
                // and in2, the loop stops at in2 with cmb_index 1, and the setter then selects
                // item 2.
                cmb_index = 0;
                int param_index = globalParamIndex;
                DataGridView grid = CurrentGrid;
                for (int i = GetFixedColsCount(); i < grid.Columns.Count; i++)
                {
                    DataGridViewColumn col = grid.Columns[i];
                    if (IsInParamCol(col) || IsOutOrSyntheticParamCol(col))
                    {
                        if (param_index == 0)
                        {
                            break;
                        }
                        param_index--;
                        if (col.Visible)
                        {
                            cmb_index++;
                        }
                    }
                }
            }
            return cmb_index;
        }

        /// <summary>
        /// The getter reads the column actually selected, while the setter maps through
        /// cmbParamIndex.
        /// </summary>
        private int cmbParamX_SelectedGlobalParamIndex
        {
            get
            {
                return GlobalParamIndex(cmbParamX_SelectedCol);
            }
            set
            {
                cmbParamX_SelectedIndex = cmbParamIndex(cmbParamX, value);
            }
        }
        private int cmbParamY_SelectedGlobalParamIndex
        {
            get
            {
                return GlobalParamIndex(cmbParamY_SelectedCol);
            }
            set
            {
                cmbParamY_SelectedIndex = cmbParamIndex(cmbParamY, value);
            }
        }

        /// <summary>
        /// Adds the visible parameter columns in grid order. Output and synthetic columns are
        /// always added, input columns only when inParams is set, and each item wraps dgModel's
        /// column at the same index, so headers and styles come from dgModel.
        /// </summary>
        private void AddParamsToComboBox(ComboBox cmbParams, bool inParams)
        {
            foreach (DataGridViewColumn col in CurrentGrid.Columns)
            {
                bool isParamCol = (inParams && IsInParamCol(col)) || IsOutOrSyntheticParamCol(col);
                if (isParamCol && col.Visible)
                {
                    cmbParams.Items.Add(new iosoDataGridViewColumn(dgModel.Columns[col.Index]));
                }
            }
        }
        /// <summary>
        /// Rebuilds the list as the number item, then the visible parameters, then the error item
        /// last; the index mappings above rely on this layout. A grid with no parameter columns
        /// leaves the list empty.
        /// </summary>
        private void UpdateParamComboBox(ComboBox cmbParams)
        {
            cmbParams.Items.Clear();

            if (dgModel.ColumnCount <= GetFixedColsCount())
            {
                return;
            }

            // The number item is drawn in the model grid's own colors.
            iosoDataGridViewColumn col = new iosoDataGridViewColumn(colNumber);
            col.BaseColumn.DefaultCellStyle.BackColor = dgModel.BackgroundColor;
            col.BaseColumn.DefaultCellStyle.ForeColor = dgModel.ForeColor;
            cmbParams.Items.Add(col);

            AddParamsToComboBox(cmbParams, true);

            // The error item wraps a new column that belongs to no grid; it is marked with
            // CalcErrorTag and headed with the localized error text.
            col = new iosoDataGridViewColumn(new DataGridViewColumn());
            col.Tag = CalcErrorTag;
            col.BaseColumn.HeaderText = nmMUI.nmMUISupport.Approximator.frmMain_ApprErrorHeader;
            col.BaseColumn.DefaultCellStyle.BackColor = Color.SeaShell;
            col.BaseColumn.DefaultCellStyle.ForeColor = Color.Maroon;
            cmbParams.Items.Add(col);

            UpdateParamComboBoxDropDownWidth(cmbParams);
        }

        /// <summary>
        /// The drop-down is at least as wide as the combo and grows to the widest item text plus
        /// one average character; e.g. text 120 wide with 10 characters gives 132.
        /// </summary>
        private void UpdateParamComboBoxDropDownWidth(ComboBox cmbParams)
        {
            cmbParams.DropDownWidth = cmbParams.Width;
            using (Graphics gfx = cmbParams.CreateGraphics())
            {
                foreach (iosoDataGridViewColumn item in cmbParams.Items)
                {
                    string str = item.ToString();
                    SizeF size = gfx.MeasureString(str, cmbParams.Font);
                    if (size.Width > cmbParams.DropDownWidth)
                    {
                        cmbParams.DropDownWidth = (int)(size.Width + size.Width / str.Length);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both lists, selects the given global indexes and stores them in all six charts'
        /// Settings. Exceptions here are swallowed, and when there are no parameter columns the
        /// charts' settings are left unchanged.
        /// </summary>
        private void UpdateParamComboBoxes(int selectedGlobalParamIndexX, int selectedGlobalParamIndexY)
        {
            try
            {
                this.UpdateParamComboBox(this.cmbParamX);
                this.UpdateParamComboBox(this.cmbParamY);
                if (dgModel.ColumnCount <= GetFixedColsCount())
                    return;

                // The flag is raised so that setting the selections does not trigger the
                // selection-changed update, then restored to its earlier value.
                bool hndlr = _no_update_on_cmbParam_SelectedIndexChanged;
                _no_update_on_cmbParam_SelectedIndexChanged = true;
                this.cmbParamX_SelectedGlobalParamIndex = selectedGlobalParamIndexX;
                this.cmbParamY_SelectedGlobalParamIndex = selectedGlobalParamIndexY;
                _no_update_on_cmbParam_SelectedIndexChanged = hndlr;

                for (int i = 0; i < 6; i++)
                {
                    lornetroChartCtl chartCtl = chartUnion[i];
                    chartCtl.Settings.ParamIndexX = selectedGlobalParamIndexX;
                    chartCtl.Settings.ParamIndexY = selectedGlobalParamIndexY;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Utils static
        /// <summary>
        /// Finds the X range and the range of all Y values of a series. Null or empty gives NaN and
        /// false; any NaN or infinite coordinate also gives false, with partly updated outputs.
        /// </summary>
        public static bool CalcMinMax(Series series, out double minX, out double maxX, out double minY, out double maxY)
        {
            if (null == series || 0 == series.Points.Count)
            {
                minX = minY = maxX = maxY = double.NaN;
                return false;
            }
            minX = minY = double.PositiveInfinity;
            maxX = maxY = double.NegativeInfinity;

            foreach (DataPoint point in series.Points)
            {
                if (double.IsNaN(point.XValue) || double.IsInfinity(point.XValue))
                {
                    // просто отменяем перестроение осей
                    return false;
                }
                if (point.XValue > maxX)
                {
                    maxX = point.XValue;
                }
                if (point.XValue < minX)
                {
                    minX = point.XValue;
                }
                foreach (double y in point.YValues)
                {
                    if (double.IsNaN(y) || double.IsInfinity(y))
                    {
                        // просто отменяем перестроение осей
                        return false;
                    }
                    if (y > maxY)
                    {
                        maxY = y;
                    }
                    if (y < minY)
                    {
                        minY = y;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Widens degenerate ranges, rounds them with AxisMinMaxCalculateAutoMajorStep3, applies
        /// them to the first chart area, then sets interval counts by chart size and label
        /// precision by interval.
        /// </summary>
        public static void ResetChartArea(Chart chart, double minX, double maxX, double minY, double maxY)
        {
            ChartArea area = chart.ChartAreas[0];

            // An empty range is widened by 5% of |max| on each side (40..40 becomes 38..42), and a
            // zero range, still empty after that, falls to the next step and becomes -1..1.
            if (minX == maxX)
            {
                minX = minX - Math.Abs(maxX / 20);
                maxX = maxX + Math.Abs(maxX / 20);
            }
            if (minX == maxX)
            {
                --minX;
                ++maxX;
            }
            if (minY == maxY)
            {
                minY = minY - Math.Abs(maxY / 20);
                maxY = maxY + Math.Abs(maxY / 20);
            }
            if (minY == maxY)
            {
                --minY;
                ++maxY;
            }

            double step_X;
            int firstSignificantDigitsPosX;
            nmProjInfo.nmAxis.AxisMinMaxCalculateAutoMajorStep3(minX, maxX, out minX, out maxX, out step_X, out firstSignificantDigitsPosX);

            double step_Y;
            int firstSignificantDigitsPosY;
            nmProjInfo.nmAxis.AxisMinMaxCalculateAutoMajorStep3(minY, maxY, out minY, out maxY, out step_Y, out firstSignificantDigitsPosY);

            // A bound is written when it differs from the current one or when the axis bound is
            // NaN.
            if (double.IsNaN(area.AxisX.Minimum) || minX != area.AxisX.Minimum)
            {
                area.AxisX.Minimum = minX;
            }

            if (double.IsNaN(area.AxisX.Maximum) || maxX != area.AxisX.Maximum)
            {
                area.AxisX.Maximum = maxX;
            }

            if (double.IsNaN(area.AxisY.Minimum) || minY != area.AxisY.Minimum)
            {
                area.AxisY.Minimum = minY;
            }

            if (double.IsNaN(area.AxisY.Maximum) || maxY != area.AxisY.Maximum)
            {
                area.AxisY.Maximum = maxY;
            }

            // If min is not below max, the max is pushed up by the axis' current interval, before
            // the interval is recomputed below.
            if (area.AxisX.Minimum >= area.AxisX.Maximum)
            {
                area.AxisX.Maximum += area.AxisX.Interval;
            }
            if (area.AxisY.Minimum >= area.AxisY.Maximum)
            {
                area.AxisY.Maximum += area.AxisY.Interval;
            }

            // Charts under 800 pixels get 5 intervals, under 2000 get 10, else 20; e.g. width 1000
            // over 0..50 gives an X interval of 5.
            int foo = chart.Width < 800 ? 5 : chart.Width < 2000 ? 10 : 20;
            int bar = chart.Height < 800 ? 5 : chart.Height < 2000 ? 10 : 20;
            area.AxisX.Interval = (area.AxisX.Maximum - area.AxisX.Minimum) / foo;
            area.AxisY.Interval = (area.AxisY.Maximum - area.AxisY.Minimum) / bar;

            // Label decimals follow the first significant digit position of the interval, giving a
            // format such as "{F2}".
            foo = nmShared.nmMathHelper.FirstSignificantDigitsPosition(area.AxisX.Interval, true);
            area.AxisX.LabelStyle.Format = "{F" + foo + "}";
            foo = nmShared.nmMathHelper.FirstSignificantDigitsPosition(area.AxisY.Interval, true);
            area.AxisY.LabelStyle.Format = "{F" + foo + "}";
        }

        /// <summary>
        /// Leaves the axes unchanged when CalcMinMax rejects the series.
        /// </summary>
        public static void ResetChartAreaMixMax(Chart chart, Series series)
        {
            double minX, minY, maxX, maxY;
            if (!CalcMinMax(series, out minX, out maxX, out minY, out maxY))
            {
                return;
            }
            ResetChartArea(chart, minX, maxX, minY, maxY);
        }

        /// <summary>
        /// Folds Xs[arrIndex] of each point into min and max; a NaN min means nothing has been seen
        /// yet, so the first point seeds both.
        /// </summary>
        private static void CalcExtremaInParamMinMax(List<CalcPoint> list, int arrIndex, ref double min, ref double max)
        {
            foreach (CalcPoint point in list)
            {
                if (double.IsNaN(min))
                {
                    min = point.Xs[arrIndex];
                    max = point.Xs[arrIndex];
                }
                else
                {
                    if (min > point.Xs[arrIndex])
                    {
                        min = point.Xs[arrIndex];
                    }
                    if (max < point.Xs[arrIndex])
                    {
                        max = point.Xs[arrIndex];
                    }
                }
            }
        }

        /// <summary>
        /// The column's position in GetParamsColIndexes(true, true, false) is the slot read from
        /// each CalcPoint's Xs array. Returns false when there are no results or the column is not
        /// listed; otherwise it scans the Min and Max lists of every result and returns true, with
        /// NaN outputs if nothing was found.
        /// </summary>
        public bool CalcExtremaInParamMinMax(int colIndex, out double min, out double max)
        {
            min = max = double.NaN;
            if (null == _extremaResearchingResults || 0 == _extremaResearchingResults.Count)
            {
                return false;
            }
            List<int> orderedColIndexes = GetParamsColIndexes(true, true, false);
            int arrIndex = 0;
            for (; arrIndex < orderedColIndexes.Count; arrIndex++)
            {
                if (orderedColIndexes[arrIndex] == colIndex)
                {
                    break;
                }
            }
            if (arrIndex >= orderedColIndexes.Count)
            {
                return false;
            }

            foreach (Dictionary<string, AlgResult> dict in _extremaResearchingResults)
            {
                if (null == dict || 0 == dict.Count)
                {
                    continue;
                }
                foreach (KeyValuePair<string, AlgResult> pair in dict)
                {
                    CalcExtremaInParamMinMax(pair.Value.Min, arrIndex, ref min, ref max);
                    CalcExtremaInParamMinMax(pair.Value.Max, arrIndex, ref min, ref max);
                }
            }
            return true;
        }

        /// <summary>
        /// Merges the grid column's range with the extrema range; e.g. grid 1..5 and extrema 0..3
        /// give 0..5. True only when both ends are finite.
        /// </summary>
        public bool CalcColWithExtremaInParamMinMax(int colIndex, out double min, out double max)
        {
            // The result is not used here, because the outputs themselves are tested at the end.
            CalcColMinMax(colIndex, out min, out max);
            double min2, max2;
            if (CalcExtremaInParamMinMax(colIndex, out min2, out max2))
            {
                if (double.IsNaN(min) || min > min2)
                {
                    min = min2;
                }
                if (double.IsNaN(max) || max < max2)
                {
                    max = max2;
                }
            }
            return
                !double.IsNaN(min) && !double.IsNaN(max) &&
                !double.IsInfinity(min) && !double.IsInfinity(max);
        }

        public bool CalcColMinMax(int colIndex, out double min, out double max)
        {
            return CalcColMinMax(CurrentGrid, colIndex, out min, out max);
        }

        public bool CalcColMinMax(DataGridView grid, int colIndex, out double min, out double max)
        {
            return CalcColMinMax(grid, colIndex, true, out min, out max);
        }

        /// <summary>
        /// Skips hidden rows, and unchecked ones when checkedOnly is set; values that convert to
        /// NaN or infinity are ignored. If no value is usable the range stays at the infinities and
        /// the result is false.
        /// </summary>
        public bool CalcColMinMax(DataGridView grid, int colIndex, bool checkedOnly, out double min, out double max)
        {
            if (0 == grid.Rows.Count)
            {
                min = max = double.NaN;
                return false;
            }
            min = double.PositiveInfinity;
            max = double.NegativeInfinity;

            foreach (DataGridViewRow row in grid.Rows)
            {
                if (!row.Visible)
                {
                    continue;
                }
                if (checkedOnly && !IsRowChecked(row))
                {
                    continue;
                }
                double val = Utils.ToDouble(row.Cells[colIndex].Value, Utils.ToDoubleOnErrorMode.None);
                if (!double.IsNaN(val) && !double.IsInfinity(val))
                {
                    if (val > max)
                    {
                        max = val;
                    }
                    if (val < min)
                    {
                        min = val;
                    }
                }
            }
            return !double.IsNaN(min) && !double.IsInfinity(min) && !double.IsNaN(max) && !double.IsInfinity(max);
        }
        #endregion

        #region IsInParamCol/IsOutParamCol
        /// <summary>
        /// The index refers to dgModel's columns.
        /// </summary>
        private bool IsInParamCol(int colIndex)
        {
            return IsInParamCol(dgModel.Columns[colIndex]);
        }
        private bool IsOutParamCol(int colIndex, bool syntheticAsOutput = true)
        {
            return IsOutParamCol(dgModel.Columns[colIndex], syntheticAsOutput);
        }
        /// <summary>
        /// Synthetic columns count as outputs here, and IsOutOnlyParamCol below excludes them.
        /// </summary>
        private bool IsOutOrSyntheticParamCol(DataGridViewColumn col)
        {
            return IsOutParamCol(col, true);
        }
        private bool IsOutOnlyParamCol(DataGridViewColumn col)
        {
            return IsOutParamCol(col, false);
        }
        private static bool IsInParamCol(DataGridViewColumn col)
        {
            return Utils.IsInParamCol(col);
        }

        private static bool IsOutParamCol(DataGridViewColumn col, bool syntheticAsOutput)
        {
            return Utils.IsOutParamCol(col, syntheticAsOutput);
        }
        #endregion
    }
}
