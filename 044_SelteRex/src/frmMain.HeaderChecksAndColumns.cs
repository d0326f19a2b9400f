/*
 * Manages the columns, header checkboxes and input-parameter trackbars of the two data grids
 * (dgModel and dgParametric), and resets the whole form when a project is cleared. Parameter
 * columns are created with names built from a type prefix, a parameter index and an optional
 * postfix, and several helpers parse those names back into a type, index or matching output
 * column, so names and parsers must stay consistent. Each input or output column gets a header
 * CheckBox named "cbx_" plus the column name and hosted in the current grid; each input column
 * also gets a trackbar in pnlTracks. Checking columns goes through HeaderCheckListBoxes, which
 * updates styles, tracks, algorithms, interpolation and the status bar in a fixed order. Several
 * boolean flags are saved, set and restored around bulk changes so that the event handlers do not
 * re-enter.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Input;







using static CalraTo.SelteRexModel.Algorithms;

using nmGraphs;

using nmParamStudies;

using nmProjInfo;

using nmProjSettings;

#endregion

namespace SelteRex
{
    public partial class frmMain : Form
    {
        private void ReinitChartUnion()
        {
            // All six charts of chartUnion are reset to base-point filling with both axis
            // parameters at index 0, then their chart content and zoom are reinitialised.
            for (int i = 0; i < 6; i++)
            {
                lornetroChartCtl chartCtl = chartUnion[i];
                chartCtl.Settings.InterpolationLineStyle = lornetroChartCtl.ChartFillingModes.BasePoints;
                chartCtl.Settings.ParamIndexX = 0;
                chartCtl.Settings.ParamIndexY = 0;
                ReinitChart(chartCtl.Chart);
                chartCtl.ZoomReset();
            }
        }

        private void ClearGUI()
        {
            // Resets the form to its empty, project-less state: page settings are recreated,
            // controls disabled, header checkboxes and tracks removed, rows and parameter columns
            // dropped, charts and algorithm controls reset.
            _algParamKdts.Clear();

            sstStat.Visible = false;

            graphVertexDiagrams.UseFilters = graphVertexDiagrams.UseGradient = false;

            PageSettingsModel = new PageSettings();
            PageSettingsParametric = new PageSettings();
            // The current page settings follow whichever grid is active, so they must be
            // reassigned after both objects are replaced.
            CurrentPageSettings = (CurrentGrid == dgModel) ? PageSettingsModel : PageSettingsParametric;

            IOSOProjInfo = null;

            pbParamValGenerator.Enabled = ChartModeEnabled = nudHistoryLineAmount.Enabled = false;
            dgModel.Enabled = tsFilter.Enabled = tsInterpolate.Enabled = tsCreateModel.Enabled = false;

            // Runs before the columns are removed, while the checkboxes can still be found in
            // CurrentGrid.
            RemoveHeaderCheckboxesAndTracks();

            dgModel.Rows.Clear();
            dgParametric.Rows.Clear();

            // Walks backwards because RemoveAt shifts later indices; the same index is removed
            // from both grids, so they must share one column layout, and only the number and
            // checked columns survive.
            for (int i = dgModel.ColumnCount - 1; i >= 0; i--)
            {
                DataGridViewColumn col = dgModel.Columns[i];
                if ((col != colNumber) && (col != colNumber2) && (col != colChecked) && (col != colChecked2))
                {
                    dgModel.Columns.RemoveAt(i);
                    dgParametric.Columns.RemoveAt(i);
                }
            }

            sstProgress.Value = sstProgress.Minimum;

            ReinitChartUnion();

            // The previous flag value is restored rather than set to false so that an outer caller
            // that had already frozen chart-setting events keeps them frozen.
            bool freezeChartEvents = _freezeChartSettingsControlsEvents;
            _freezeChartSettingsControlsEvents = true;
            try
            {
                ResetXStepsEnabled(true);
            }
            catch (Exception e)
            { }
            finally
            {
                _freezeChartSettingsControlsEvents = freezeChartEvents;
            }

            // Algorithm checkbox events are suppressed while every control is unchecked and
            // disabled, and its Algorithm in Tag is unchecked too; the old flag value is put back
            // afterwards.
            bool algsCheckedIgnored = ctlAlgs_CheckedChanged_Ignored;
            ctlAlgs_CheckedChanged_Ignored = true;
            try
            {
                List<iosoCheckCtl> ctls = AlgorithmsControls(false, false);

                foreach (iosoCheckCtl ctl in ctls)
                {
                    ctl.Enabled = ctl.Checked = false;
                    if (ctl.Tag != null)
                        ((Algorithm)ctl.Tag).Checked = false;
                    SetCoeffDeterm(ctl, null);
                }
            }
            catch (Exception e)
            { }
            ctlAlgs_CheckedChanged_Ignored = algsCheckedIgnored;

            UpdateTracksMinMax();
            GraphTracksUpdate();
            ResetToolStripsEnabled();

            cmbParamX.Items.Clear();
            cmbParamY.Items.Clear();

            UpdateGraph(false);
        }

        /// <summary>
        /// The X-steps control applies only in RangeSplit mode and only when neither the X nor the
        /// Y parameter index refers to a calculation-error item.
        /// </summary>
        private bool isNudXStepsEnabled(lornetroChartCtl.ChartSettings settings)
        {
            return (lornetroChartCtl.ChartFillingModes.RangeSplit == settings.InterpolationLineStyle) && (!IsErrorItemGlobalIndex(settings.ParamIndexX) && !IsErrorItemGlobalIndex(settings.ParamIndexY));
        }

        private bool isNudXStepsEnabled()
        {
            return isNudXStepsEnabled(chartUnion.Selected.Settings);
        }

        private lornetroChartCtl.AutoAxisesModes AutoAxisesMode
        {
            get
            {
                // On the parametric grid the axis mode is always InterpolationResult; only the
                // model grid uses the selected chart's setting.
                return (dgModel == CurrentGrid) ? chartUnion.Selected.Settings.AutoAxisesMode : lornetroChartCtl.AutoAxisesModes.InterpolationResult;
            }
        }

        /// <summary>
        /// Builds a column name as prefix + index + optional "_" + postfix; for example an input
        /// with index 3 and postfix "abc" becomes prefix_colParamIn + "3_abc". Output and synthetic
        /// output share one prefix, so they differ only by column Tag, not by name.
        /// </summary>
        private string ColParamName(iosoDataGridViewColumnType colType, int paramIndex, string postfix = null)
        {
            string t;
            switch (colType)
            {
                case iosoDataGridViewColumnType.Input:
                    t = prefix_colParamIn;
                    break;
                case iosoDataGridViewColumnType.Output:
                case iosoDataGridViewColumnType.OutputSynthetic:
                    t = prefix_colParamOut;
                    break;
                case iosoDataGridViewColumnType.OutputApproximation:
                    t = prefix_colParamOutputApproximation;
                    break;
                default:
                    t = "Unknown";
                    break;
            }
            return t + paramIndex.ToString() + (string.IsNullOrEmpty(postfix) ? "" : "_" + postfix);
        }

        private string PostfixFromApprCol(string colName)
        {
            // Returns the text after the first underscore; with no underscore, or one at position
            // 0, the result is null.
            int index = colName.IndexOf("_");
            if (0 < index)
                return colName.Substring(index + 1);
            return null;
        }

        private string OutColNameByAppr(string colApprName)
        {
            // Takes the part before the first underscore, removes every "Appr" substring from it
            // and uses that as the output column name; names without a postfix give null.
            int index = colApprName.IndexOf("_");
            return (0 < index) ? colApprName.Substring(0, index).Replace("Appr", "") : null;
        }

        private DataGridViewColumn OutColByAppr(DataGridViewColumn colAppr)
        {
            string colName = OutColNameByAppr(colAppr.Name);
            // A null or unknown name makes the string indexer of the column collection return
            // null.
            DataGridViewColumn colOut = dgModel.Columns[colName];
            return colOut;
        }

        private DataGridViewColumn ParamCol(iosoDataGridViewColumnType colType, int paramIndex)
        {
            string colName = ColParamName(colType, paramIndex);
            return dgModel.Columns[colName];
        }

        private List<DataGridViewColumn> ParamApproximationCols(DataGridViewColumn colOutParam, bool visibleOnly)
        {
            List<DataGridViewColumn> approxCols = new List<DataGridViewColumn>();
            // Scans only the columns directly to the right of the output column and stops at the
            // first non-approximation column, so an output's approximation columns must sit
            // contiguously right after it.
            for (int i = colOutParam.Index + 1; i < dgModel.Columns.Count; i++)
            {
                DataGridViewColumn col = dgModel.Columns[i];
                if (!IsApproximationCol(col))
                    break;
                if (!visibleOnly || col.Visible)
                    approxCols.Add(col);
            }
            return approxCols;
        }

        private List<DataGridViewColumn> ParamApproximationCols(iosoCheckCtl ctl, bool visibleOnly)
        {
            List<DataGridViewColumn> approxCols = new List<DataGridViewColumn>();
            // Unlike the overload above, this searches all columns and matches an approximation
            // column to the control by the name postfix produced by ColParamName.
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (IsApproximationCol(col))
                {
                    if (!visibleOnly || col.Visible)
                    {
                        // получаем постфикс, и по нему проверим, что колонка соответствует контролу
                        string postfix = PostfixFromApprCol(col.Name);
                        if (ctl.Name == postfix)
                            approxCols.Add(col);
                    }
                }
            }
            return approxCols;
        }

        private int ParamIndex(string colName)
        {
            bool isInputParam;
            return ParamIndex(colName, out isInputParam);
        }

        private int ParamIndex(DataGridViewColumn col)
        {
            bool isInputParam;
            return ParamIndex(col, out isInputParam);
        }

        // 1) есть сквозная нумерация параметров независимо от того входные это параметры или выходные: [0..Max(InParam.Index, OutParam.Index) - 1]
        // 2) есть отрицательные значения: -1 - не наш параметр, -2 - ошибка, сформированная в результате вычислений
        private int ParamIndex(DataGridViewColumn col, out bool isInputParam)
        {
            if (col == null)
            {
                isInputParam = false;
                return -3;
            }

            if (null == DataGridViewColumnEx.Info(col))
            {
                isInputParam = false;
                if (IsCalcErrorColumn(new iosoDataGridViewColumn(col)))
                    return -2;
                return -1;
            }

            isInputParam = iosoDataGridViewColumnType.Input == DataGridViewColumnEx.Info(col).ColType;
            return DataGridViewColumnEx.Info(col).ParamIndex;
        }

        private int ParamIndex(string colName, out bool isInputParam)
        {
            // A name that is absent in dgModel yields a null column and therefore -3.
            return ParamIndex(dgModel.Columns[colName], out isInputParam);
        }

        private int ParamIndexByColName(string colName, out bool isInputParam)
        {
            isInputParam = false;
            // Parses the index straight from the name; Int32.Parse throws if the text after the
            // prefix is not a number.
            if (isInputParam = colName.StartsWith(prefix_colParamIn))
                return Int32.Parse(colName.Substring(prefix_colParamIn.Length));
            else if (colName.StartsWith(prefix_colParamOutputApproximation)) // проверим длиннее ли строка чем prefix_colParamOutputApproximation, для того чтобы проверку на prefix_colParamOut не выполнять
            {
                // имя аппроксимационной колонки может содержать постфикс
                string indexStr = colName.Substring(prefix_colParamOutputApproximation.Length);
                // Cuts the postfix off, so for example the approximation prefix followed by
                // "2_xyz" gives index 2; an underscore at position 0 leaves the text unchanged and
                // Parse fails.
                int un = indexStr.IndexOf("_");
                if (0 < un)
                    indexStr = indexStr.Substring(0, un);
                return Int32.Parse(indexStr);
            }
            else if (colName.StartsWith(prefix_colParamOut))
                return Int32.Parse(colName.Substring(prefix_colParamOut.Length));
            else
                return -1;
        }

        private iosoDataGridViewColumnType GetColType(DataGridViewColumn col, bool syntheticAsOutput = true)
        {
            // Checks run in this order, so a column that matches several tests gets the first
            // type; syntheticAsOutput decides whether synthetic outputs count as Output or fall
            // through.
            if (IsInParamCol(col))
                return iosoDataGridViewColumnType.Input;
            else if (IsOutParamCol(col, syntheticAsOutput))
                return iosoDataGridViewColumnType.Output;
            else if (IsApproximationCol(col))
                return iosoDataGridViewColumnType.OutputApproximation;
            return iosoDataGridViewColumnType.None;
        }

        /// <summary>
        /// Creates a text column whose style, name and header padding follow the column type; the
        /// Tag carries type, parameter index and the optional algorithm.
        /// </summary>
        private DataGridViewTextBoxColumn CreateParamColumn(string colHeader, iosoDataGridViewColumnType colType, int paramIndex, string colNamePostfix = null, bool visible = true, Algorithm alg = null)
        {
            DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            col.Resizable = DataGridViewTriState.True;
            switch (colType)
            {
                case iosoDataGridViewColumnType.Input:
                    // Cell styles are cloned so that changing one column's style later does not
                    // change the shared template.
                    col.DefaultCellStyle = DataGridViewCellStyle_ParamIn_Checked.Clone();
                    col.Name = ColParamName(iosoDataGridViewColumnType.Input, paramIndex, colNamePostfix);
                    // The left header padding reserves the space where the header CheckBox is
                    // placed, since the checkbox is sized to ParamColHeaderLeftPadding.
                    col.HeaderCell.Style.Padding = new Padding(ParamColHeaderLeftPadding, col.HeaderCell.Style.Padding.Top, col.HeaderCell.Style.Padding.Right, -10);
                    break;
                case iosoDataGridViewColumnType.Output:
                    col.DefaultCellStyle = DataGridViewCellStyle_ParamOut_Checked.Clone();
                    col.Name = ColParamName(iosoDataGridViewColumnType.Output, paramIndex, colNamePostfix);
                    col.HeaderCell.Style.Padding = new Padding(ParamColHeaderLeftPadding, col.HeaderCell.Style.Padding.Top, col.HeaderCell.Style.Padding.Right, col.HeaderCell.Style.Padding.Bottom);
                    break;
                case iosoDataGridViewColumnType.OutputSynthetic:
                    col.DefaultCellStyle = DataGridViewCellStyle_ParamSyn_Checked.Clone();
                    col.Name = ColParamName(iosoDataGridViewColumnType.OutputSynthetic, paramIndex, colNamePostfix);
                    col.HeaderCell.Style.Padding = new Padding(ParamColHeaderLeftPadding, col.HeaderCell.Style.Padding.Top, col.HeaderCell.Style.Padding.Right, col.HeaderCell.Style.Padding.Bottom);
                    break;
                case iosoDataGridViewColumnType.OutputApproximation:
                    col.DefaultCellStyle = DataGridViewCellStyle_ParamOutApproximation.Clone();
                    col.Name = ColParamName(iosoDataGridViewColumnType.OutputApproximation, paramIndex, colNamePostfix);
                    // Approximation values are computed, so their cells cannot be edited.
                    col.ReadOnly = true;
                    break;
            }
            col.Tag = new iosoDataGridViewColumnInfo(colType, paramIndex, alg);
            col.HeaderText = colHeader;
            // Auto-sizing to the header first fixes the width from the header text, widened to at
            // least 120 pixels, and switching to None then keeps that width when cell content
            // changes.
            if (col.Width < 120) col.Width = 120;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            if (col.Visible != visible)
                col.Visible = visible;
            return col;
        }

        private string HeaderCheckBoxName(string colName) { return "cbx_" + colName; }

        private DataGridViewColumn ColByCbx(CheckBox cbx)
        {
            // Inverse of HeaderCheckBoxName: strips the "cbx_" prefix and looks the rest up in
            // dgModel.
            string colName = cbx.Name.Substring("cbx_".Length);
            return dgModel.Columns[colName];
        }

        private void RemoveHeaderCheckboxesAndTracks()
        {
            // Clearing this flag makes HeaderCheckboxesAndTracksUpdateCoords do nothing until new
            // checkboxes have been created.
            _CreateColHeaderCheckboxes_Finished = false;

            // Both loops go from the end because RemoveAt shifts the indices of the remaining
            // controls.
            for (int i = CurrentGrid.Controls.Count - 1; i >= 0; i--)
            {
                Control col = CurrentGrid.Controls[i];
                if ((col != null) && (col is CheckBox))
                    CurrentGrid.Controls.RemoveAt(i);
            }
            for (int i = pnlTracks.Controls.Count - 1; i >= 0; i--)
            {
                Control ctr = pnlTracks.Controls[i];
                if ((ctr != null) && (ctr is lornetroTrackCtl))
                    pnlTracks.Controls.RemoveAt(i);
            }
        }

        /// <summary>
        /// Counts checked rows of the current grid; by default hidden (filtered) rows are skipped.
        /// </summary>
        private int CheckedRowsCount(bool onlyVisible = true)
        {
            int cnt = 0;
            foreach (DataGridViewRow row in CurrentGrid.Rows)
                if (IsRowChecked(row))
                    if (!onlyVisible || row.Visible)
                        cnt++;
            return cnt;
        }

        private bool IsRowErrLimited(DataGridViewRow row)
        {
            // A row counts as error-limited only when its Tag is exactly the ErrLimited string.
            return ((row.Tag != null) && (row.Tag is string) && (ErrLimited == (string)row.Tag));
        }

        private bool CalcRows(out int uncheckedRows, out int notFilteredRows, out int errLimitedRows)
        {
            // When row-enter handling is suspended, all counts stay zero and false is returned so
            // callers can tell nothing was counted.
            uncheckedRows = notFilteredRows = errLimitedRows = 0;
            if (_noHandled_rowEnter)
                return false;

            foreach (DataGridViewRow row in CurrentGrid.Rows)
            {
                if (!IsRowChecked(row)) // учитываем отфильтрованные строки, если например в контексте изменения статуса мы начали выбирать строки с отсутствующим параметром для расчета (т.е. с -1)
                    uncheckedRows++;
                // Hidden rows with a Tag are not counted here; they may be the error-limited rows
                // counted on the next test instead.
                if (!row.Visible && (null == row.Tag)) // для моделей считаем, что если строка невидимая и в Tag есть описание, то это строка была отфильтрована по ошибке
                    notFilteredRows++;
                if (IsRowErrLimited(row))
                    errLimitedRows++;
            }

            return true;
        }

        private bool CalcColumns(out int paramCols, out int uncheckedParamCols)
        {
            // Counts input and output/synthetic parameter columns and how many of them are
            // unchecked; other column kinds are ignored.
            paramCols = uncheckedParamCols = 0;
            if (_noHandled_rowEnter)
                return false;

            foreach (DataGridViewColumn col in CurrentGrid.Columns)
            {
                if (IsInParamCol(col) || IsOutParamCol(col, true))
                {
                    paramCols++;
                    if (!IsColChecked(col))
                        uncheckedParamCols++;
                }
            }

            return true;
        }

        private void UpdateStatusBarLinesCount()
        {
            if (_noHandled_rowEnter)
                return;

            int checkedLines, uncheckedLines, errLimitedRows;
            // The three row counts returned by CalcRows are unchecked, hidden-without-Tag and
            // error-limited rows, in that order, whatever the local names say.
            CalcRows(out checkedLines, out uncheckedLines, out errLimitedRows);
            int filteredCols, checkedCols;
            CalcColumns(out filteredCols, out checkedCols);

            // The first format argument is the total row count minus the first two CalcRows
            // counts; the remaining arguments are the raw total and the counts in the order they
            // were collected.
            sstLinesCount.Text = String.Format(nmMUI.nmMUISupport.Approximator.frmMain_StatusBarLinesCountFormat, CurrentGrid.Rows.Count - checkedLines - uncheckedLines, CurrentGrid.Rows.Count, checkedLines, uncheckedLines, errLimitedRows, filteredCols, checkedCols);
        }

        private void UpdateTracksMinMax(bool init = false)
        {
            // Track events are frozen so that setting limits and values here does not trigger
            // track_ValueChanged; the finally block always unfreezes them.
            lornetroTrackCtl.FreezeEvents(true);
            try
            {
                foreach (DataGridViewColumn col in CurrentGrid.Columns)
                {
                    if (IsInParamCol(col))
                    {
                        lornetroTrackCtl track = GetTrack(col);
                        double min, max;
                        CalcColWithExtremaInParamMinMax(col.Index, out min, out max);
                        // Columns without usable data give NaN or infinite extrema; min falls back
                        // to 0 and max falls back to min, giving a zero-width range.
                        if (Double.IsInfinity(min) || Double.IsNaN(min))
                            min = 0.0;
                        if (Double.IsInfinity(max) || Double.IsNaN(max))
                            max = min;
                        if (track.Maximum != max)
                            track.Maximum = max;
                        if (track.Minimum != min)
                            track.Minimum = min;
                        // если инициализация то вычислим среднее значение по первоначальным границам
                        double value = init ? track.Minimum + (track.Maximum - track.Minimum) / 2.0 : track.Value;
                        // если текущее значение не соответствует границам, то скорректируем его
                        if (track.Value != value)
                            track.Value = Utils.ToDouble(value);
                        if (track.Steps != 100)
                            track.Steps = 100;
                    }
                }
            }
            finally
            {
                lornetroTrackCtl.FreezeEvents(false);
            }
        }

        /// <summary>
        /// Rebuilds all header checkboxes and input trackbars for the current grid;
        /// checkedColNames, when given, limits which columns become checked and which tracks start
        /// enabled, while null means all.
        /// </summary>
        private void CreateHeaderCheckboxesAndTracks(HashSet<string> checkedColNames = null)
        {
            RemoveHeaderCheckboxesAndTracks();

            lornetroTrackCtl track = null;

            DataGridView grid = CurrentGrid;

            foreach (DataGridViewColumn col in grid.Columns)
            {
                if (IsInParamCol(col) || IsOutOrSyntheticParamCol(col) || (col == colChecked) || (col == colChecked2))
                {
                    // The checkbox of colChecked2 is named after colChecked, so both grids use a
                    // single shared checkbox name for the row-check column.
                    CheckBox ctl = new CheckBox() { BackColor = Color.White, AutoSize = true, FlatStyle = FlatStyle.Flat, Name = HeaderCheckBoxName((colChecked2 == col) ? colChecked.Name : col.Name) };
                    grid.Controls.Add(ctl);
                    ctl.BringToFront();
                    // The checkbox is square and as wide as the header padding created in
                    // CreateParamColumn, so it fits left of the header text.
                    ctl.Width = ctl.Height = ParamColHeaderLeftPadding;
                    ctl.Top = 4;
                    ctl.Tag = col;
                    ctl.CheckedChanged += new EventHandler(cbxColHeader_CheckedChanged);
                    if (IsInParamCol(col))
                    {
                        track = new lornetroTrackCtl();
                        track.CheckedChanged += new EventHandler(track_CheckedChanged);
                        track.ValueChanged += new EventHandler(track_ValueChanged);
                        track.Name = GetTrackName(col);
                        track.Enabled = (null == checkedColNames) || checkedColNames.Contains(col.Name);
                        track.Tag = col;
                        pnlTracks.Controls.Add(track);
                        // Width is two pixels less than the column so neighbouring tracks do not
                        // overlap; the horizontal position is set later in
                        // HeaderCheckboxesAndTracksUpdateCoords.
                        track.Width = col.Width - 2;
                        track.Height = pnlTracks.Height;
                        track.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
                        track.BringToFront();
                    }
                }
            }

            ResetXStepsEnabled(true);

            // Columns outside checkedColNames keep their current checked state, since
            // HeaderCheckAllBoxes only overrides the listed ones.
            HeaderCheckAllBoxes(checkedColNames, true);

            // Must be set before UpdateHeaderCheckboxesAndTracks, which returns immediately while
            // this flag is false.
            _CreateColHeaderCheckboxes_Finished = true;

            // здесь позиционируются галки и треки, т.к. на все предыдущие действия оказывают влияния другие модули
            UpdateHeaderCheckboxesAndTracks();
            GraphTracksUpdate();

            // Runs last so that the track limits reflect the final column set and each value
            // starts at the midpoint of its range.
            UpdateTracksMinMax(true);

            ReinitEnabledInterpolationMethods();
        }

        /// <summary>
        /// Maps each input and output/synthetic parameter column of the current grid, wrapped in
        /// iosoDataGridViewColumn, to its present checked state.
        /// </summary>
        private Dictionary<iosoDataGridViewColumn, bool> CollectColumnsCheckInfo()
        {
            try
            {
                Dictionary<iosoDataGridViewColumn, bool> checks = new Dictionary<iosoDataGridViewColumn, bool>();
                foreach (DataGridViewColumn col in CurrentGrid.Columns)
                {
                    iosoDataGridViewColumn iosocol = new iosoDataGridViewColumn(col);
                    if (IsInParamCol(col) || IsOutOrSyntheticParamCol(col))
                        checks.Add(iosocol, IsColChecked(col));
                }
                return checks;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private void ResetColFormats(DataGridView grid)
        {
            foreach (DataGridViewColumn col in grid.Columns)
                ResetColFormat(col);
        }

        private void ResetColFormat(DataGridViewColumn col)
        {
            if ((colChecked == col) || (colChecked2 == col) || (col == colNumber) || (col == colNumber2)) return;
            double minc, maxc;
            if (!CalcColMinMax(col.DataGridView, col.Index, out minc, out maxc)) return;

            string format;
            if (cbxGridColAutoFormat.Checked)
            {
                // The range is max - min, or the value itself when all values are equal, taken as
                // absolute value.
                double range = Math.Abs(((maxc == minc) ? maxc : maxc - minc));
                // Wider ranges need fewer decimals: above 100 none, above 10 one, above 1 two;
                // below that the digits grow with the magnitude, for example range 0.05 gives
                // int(1.30) + 2 = 3 and the format "0.###".
                int prec = (0 == range) ? 0 : (range > 100) ? 0 : (range > 10) ? 1 : (range > 1) ? 2 : (int)Math.Abs(Math.Log10(range)) + 2;
                format = "0." + new string('#', prec);
            }
            else
            {
                format = nmShared.nmVariantHelper.F17;
            }
            // Assigning only on change avoids needless style updates and repaints of the grid.
            if (format != col.DefaultCellStyle.Format)
                col.DefaultCellStyle.Format = format;
        }

        private void HeaderCheckAllBoxes(bool check)
        {
            HeaderCheckAllBoxes(null, check);
        }

        private void HeaderCheckAllBoxes(HashSet<string> checkedColNames, bool check)
        {
            // Starts from the current check states and overwrites only the listed columns, or all
            // of them when the set is null, before applying them together.
            Dictionary<iosoDataGridViewColumn, bool> checks = CollectColumnsCheckInfo();

            for (int i = 0; i < checks.Count; i++)
            {
                string colName = checks.ElementAt(i).Key.Name;
                if ((null == checkedColNames) || checkedColNames.Contains(colName))
                    checks[checks.ElementAt(i).Key] = check;
            }

            HeaderCheckListBoxes(checks);
        }

        private void HeaderCheckListBoxes(Dictionary<iosoDataGridViewColumn, bool> checks)
        {
            Dictionary<DataGridViewColumn, bool> cols = new Dictionary<DataGridViewColumn, bool>();
            foreach (KeyValuePair<iosoDataGridViewColumn, bool> kvp in checks)
                cols.Add(kvp.Key.BaseColumn, kvp.Value);
            HeaderCheckListBoxes(cols);
        }

        private void HeaderCheckListBoxes(Dictionary<DataGridViewColumn, bool> checks)
        {
            // Nothing to do when the grid holds only the fixed number/check columns or when no
            // states are supplied.
            if (dgModel.ColumnCount <= GetFixedColsCount())
                return;
            if ((null == checks) || (0 == checks.Count))
                return;
            // запретим выполнение функционала
            bool wasStarted = _cbxColHeader_CheckedChanged_called;
            // The previous flag value is saved and restored in finally so that nested calls keep
            // the outer suppression in place.
            _cbxColHeader_CheckedChanged_called = true;
            try
            {
                CheckBox cbxFirstIn = null;
                bool checkFirstIn = true;
                bool checkFirstOut = true;
                bool hasInputParamChanged = false;
                DataGridView grid = CurrentGrid;
                foreach (Control ctl in grid.Controls)
                {
                    CheckBox cbx = ctl as CheckBox;
                    if (null != cbx)
                    {
                        // Every checkbox seen is stored here, so after the loop the variable holds
                        // the last checkbox in the grid's control collection.
                        cbxFirstIn = cbx;
                        // The row-check checkbox is skipped because it controls rows rather than a
                        // parameter column.
                        if (cbx.Name != HeaderCheckBoxName(colChecked.Name))
                        {
                            DataGridViewColumn col = grid.Columns[ColByCbx(cbx).Name];
                            if (checks.ContainsKey(col))
                            {
                                bool check = checks[col];

                                // Records whether any input column actually changes state, which
                                // later selects the reinterpolation mode.
                                if (!hasInputParamChanged && IsInParamCol(col))
                                    if (check != IsColChecked(col))
                                        hasInputParamChanged = true;

                                cbx.Checked = check;
                                ApprColReinitOnCbxChecked(cbx, false);

                                if (IsInParamCol(col))
                                    ResetParamCheckedDefaultColStyle(col, check);
                            }
                            // checkFirstIn and checkFirstOut stay true only if no input or no
                            // output/synthetic column remains checked.
                            if (cbx.Checked)
                            {
                                if (checkFirstIn && IsInParamCol(col))
                                    checkFirstIn = false;
                                else if (checkFirstOut && IsOutOrSyntheticParamCol(col))
                                    checkFirstOut = false;
                            }
                            // Checkbox names start with "cbx_", so the input prefix is found at a
                            // position greater than zero only for input columns; their track is
                            // enabled exactly when the column is checked.
                            if (0 < cbx.Name.IndexOf(prefix_colParamIn))
                            {
                                lornetroTrackCtl track = GetTrack(cbx);
                                if (track.Enabled != cbx.Checked)
                                    track.Enabled = cbx.Checked;
                            }
                        }
                    }
                }

                // At least one input and one output column must stay checked, so the column with
                // index 0 of the missing kind is looked up to be checked.
                if (checkFirstIn)
                    cbxFirstIn = HeaderCheckBox(ColParamName(iosoDataGridViewColumnType.Input, 0));
                if (checkFirstOut)
                    cbxFirstIn = HeaderCheckBox(ColParamName(iosoDataGridViewColumnType.Output, 0));

                if (checkFirstIn || checkFirstOut)
                {
                    cbxFirstIn.Checked = true;
                    ApprColReinitOnCbxChecked(cbxFirstIn, false);
                }

                ReinitAlgorithms();

                // An input change takes priority over a forced output check; otherwise the default
                // reinterpolation mode is used.
                ReinterpolateOnColHeaderCheckedChanged((hasInputParamChanged) ? ReinterpolateOnColHeaderCheckedChangedModes.InputParamChanged : (checkFirstOut) ? ReinterpolateOnColHeaderCheckedChangedModes.OutParamChanged : ReinterpolateOnColHeaderCheckedChangedModes.Default);

                // These follow the algorithm reinit and reinterpolation so that they see the final
                // check state and interpolation results.
                ResetXStepsEnabled(false);
                ReinitEnabledInterpolationMethods();
                UncheckedParametersVisibilityReset(true);
                UpdateStatusBarLinesCount();
            }
            finally
            {
                _cbxColHeader_CheckedChanged_called = wasStarted;
            }
        }

        private void ResetParamCheckedDefaultColStyle(DataGridViewColumn col, bool check)
        {
            // The new style is a fresh clone of a template, so the number format previously
            // computed for the column is carried over explicitly.
            string storedFormat = col.DefaultCellStyle.Format;
            col.DefaultCellStyle = ColStyleByChecked(col, check);
            if (!String.IsNullOrEmpty(storedFormat) && (storedFormat != col.DefaultCellStyle.Format))
                col.DefaultCellStyle.Format = storedFormat;
        }

        /// <summary>
        /// Picks the checked or unchecked style template by column type; columns that are neither
        /// input, plain output nor synthetic get null.
        /// </summary>
        private DataGridViewCellStyle ColStyleByChecked(DataGridViewColumn col, bool check)
        {
            if (IsInParamCol(col))
            {
                if (!check)
                    return DataGridViewCellStyle_ParamIn_Unchecked.Clone();
                else
                    return DataGridViewCellStyle_ParamIn_Checked.Clone();
            }
            else if (IsOutParamCol(col.Index, false))
            {
                if (!check)
                    return DataGridViewCellStyle_ParamOut_Unchecked.Clone();
                else
                    return DataGridViewCellStyle_ParamOut_Checked.Clone();
            }
            else if (IsSynParamCol(col))
            {
                if (!check)
                    return DataGridViewCellStyle_ParamSyn_Unchecked.Clone();
                else
                    return DataGridViewCellStyle_ParamSyn_Checked.Clone();
            }
            return null;
        }

        private CheckBox HeaderCheckBox(string colName)
        {
            return HeaderCheckBox(CurrentGrid, colName);
        }

        private CheckBox HeaderCheckBox(DataGridView grid, string colName)
        {
            // Both row-check columns map to one shared checkbox name, see
            // CreateHeaderCheckboxesAndTracks.
            if (colName == colChecked2.Name)
                colName = colChecked.Name;
            // The string indexer returns null when no control has that name, so callers receive
            // null for a column without a checkbox.
            return (CheckBox)grid.Controls[HeaderCheckBoxName(colName)];
        }

        // меняет родителей (указывает на новый грид) и местоположение галок в гриде
        private void ChangeParentHeaderCheckboxes(DataGridView newParent)
        {
            // The source grid is taken as whichever of the two grids is not the new parent.
            DataGridView oldPartent = (dgModel == newParent) ? dgParametric : dgModel;
            // Checkboxes are first collected and only then removed, because changing Controls
            // while enumerating it would break the foreach.
            List<Control> collectCtls = new List<Control>();
            foreach (Control ctl in oldPartent.Controls)
                if (ctl is CheckBox)
                    collectCtls.Add(ctl);
            foreach (Control ctl in collectCtls)
                oldPartent.Controls.Remove(ctl);
            foreach (Control ctl in collectCtls)
            {
                newParent.Controls.Add(ctl);
                ctl.Parent = newParent;
            }
        }

        private void UpdateHeaderCheckboxesAndTracks()
        {
            if (CurrentGrid.ColumnCount <= 0) return;
            HeaderCheckboxesAndTracksUpdateCoords(CurrentGrid.Columns[0]);
        }

        private void HeaderCheckboxesAndTracksUpdateCoords(DataGridViewColumn leftCol)
        {
            // Does nothing until CreateHeaderCheckboxesAndTracks has finished, as the checkboxes
            // and tracks it positions may not exist yet.
            if (!_CreateColHeaderCheckboxes_Finished)
                return;
            try
            {
                DataGridView grid = CurrentGrid;
                // Starts at the given column because changing a column's width moves only that
                // column and those to its right.
                for (int i = leftCol.Index; i < grid.ColumnCount; i++)
                {
                    DataGridViewColumn col = grid.Columns[i];
                    if (IsInParamCol(col) || IsOutOrSyntheticParamCol(col) || (col == colChecked) || (col == colChecked2))
                    {
                        CheckBox cbx = HeaderCheckBox(col.Name);
                        // For columns scrolled out of view the display rectangle is empty, its
                        // Left is 0, and the checkbox and track are hidden.
                        Rectangle displayRect = grid.GetColumnDisplayRectangle(col.Index, false);
                        cbx.Visible = (displayRect.Left > 0);
                        // The row-check checkbox is centred in its column, for example a 40-pixel
                        // column and a 16-pixel box give Left + 12; other boxes sit 2 pixels in,
                        // inside the reserved header padding.
                        cbx.Left = (col == colChecked) ? displayRect.Left + (displayRect.Width - cbx.Width) / 2 : displayRect.Left + 2;
                        if (IsInParamCol(col))
                        {
                            lornetroTrackCtl track = GetTrack(col);
                            track.Left = displayRect.Left;
                            track.Visible = cbx.Visible;
                        }
                    }
                }
            }
            catch (Exception e)
            { }
        }

        private void OnGridsColumnWidthChangedHandler(DataGridViewColumn col)
        {
            // Repositions controls from the resized column onwards and schedules a deferred
            // graph-track update instead of an immediate one.
            HeaderCheckboxesAndTracksUpdateCoords(col);
            GraphTracksUpdateDeffered();
        }

        private void CheckAllRows(DataGridView grid, bool check, bool onlyVisible = true)
        {
            if (grid.RowCount == 0) return;
            foreach (DataGridViewRow row in grid.Rows)
                if (!onlyVisible || row.Visible)
                    CheckRow(row, check);
            // GUI refresh runs once after all rows change, not for every row.
            UpdateGuiOnBaseDataChanged(CurrentGrid == dgModel);
        }

        private double[] ConvertArr(object[] vals)
        {
            double[] res = new double[vals.Length];
            for (int i = 0; i < res.Length; i++)
            {
                double val = double.NaN;
                object obj = vals[i];
                if (obj is string)
                {
                    if (!double.TryParse((string)obj, out val))
                        val = double.NaN;
                }
                else
                {
                    try
                    {
                        val = Convert.ToDouble(vals[i]);
                    }
                    catch (Exception)
                    {
                    }
                }
                res[i] = val;
            }
            return res;
        }

        private void OnInsertRow(DataGridView grid, int rowIndex)
        {
            // Column 0 holds the 1-based row number; the inserted row gets rowIndex + 1 and every
            // other row numbered at or above it moves up by one, for example inserting at index 2
            // gives it 3 and turns the old 3 and 4 into 4 and 5.
            int checkeValue = rowIndex + 1;
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Index == rowIndex)
                    row.Cells[0].Value = checkeValue;
                else
                {
                    // Empty number cells convert to 0 and are therefore never shifted.
                    int val = Convert.ToInt32(row.Cells[0].Value);
                    if (checkeValue <= val)
                        row.Cells[0].Value = (val + 1);
                }
            }
        }

        private void OnDeletedRows(DataGridView grid, int lastRowIndex)
        {
            // Rows whose number is at or above the first deleted number take the previous row's
            // number plus one, and since rows are visited top to bottom the renumbering chains,
            // for example 1,2,4,5 after deleting number 3 becomes 1,2,3,4.
            int deleteValue = lastRowIndex + 1;
            foreach (DataGridViewRow row in grid.Rows)
            {
                int val = Convert.ToInt32(row.Cells[0].Value);
                if (deleteValue <= val)
                {
                    int newVal = (row.Index > 0) ? Convert.ToInt32(grid.Rows[row.Index - 1].Cells[0].Value) + 1 : 1;
                    row.Cells[0].Value = newVal;
                }
            }
        }

        private DataGridViewRow CurrentRow
        {
            get
            {
                // When rows exist but none is current, each visible row is made current in turn,
                // so the last visible row ends up current.
                if ((CurrentGrid.RowCount > 0) && (null == CurrentGrid.CurrentRow))
                {
                    AddToLogAssert("CurrentRow get. Неучтенная ситуация: строки есть, а выделенной нет. Выделить первую видимую.");
                    foreach (DataGridViewRow row in CurrentGrid.Rows)
                    {
                        if (row.Visible)
                            CurrentRow = row;
                    }
                    if (CurrentGrid.CurrentRow == null)
                    {
                        AddToLog(String.Format("CurrentRow get. Не нашлось ни одной видимой строки, хотя строки в гриде есть: {0}. Это может быть нормально при фильтрациях и т.п.", CurrentGrid.RowCount));
                        // Assigning null has no effect, because the setter returns on null; the
                        // getter then returns null.
                        CurrentRow = null;
                    }
                }
                return CurrentGrid.CurrentRow;
            }
            set
            {
                DataGridViewRow row = value;

                // Null is ignored, so the current row cannot be cleared through this property.
                if (row == null)
                    return;

                try
                {
                    // Selecting the first cell makes the row current; this throws, for example,
                    // for a hidden row, and the exception is logged and the selection left
                    // unchanged.
                    CurrentGrid.CurrentCell = row.Cells[0];
                }
                catch (Exception e)
                {
                    AddToLog("CurrentRow set.", e, true);
                    return;
                }
            }
        }
    }
}
