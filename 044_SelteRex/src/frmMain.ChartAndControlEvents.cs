/*
 * Event handlers on the main form that keep the chart set, the data grids, the parameter tracks
 * and the vertex-diagram filter in step with each other. Chart clicks pick a grid row or an
 * extremum and copy its values into the tracks. Filter changes are delayed on a timer and then
 * hide grid rows. Combo, checkbox, radio and tab changes update chart settings and per-page
 * settings. The handlers share flags: _freezeDrawInterpolatedData,
 * _no_update_on_cmbParam_SelectedIndexChanged, _cbxColHeader_CheckedChanged_called and
 * _ignoreTrackValueChangedEventHandler suppress nested redraws or re-entry. Most handlers pause
 * redrawing and finish with UpdateGraph or DrawInterpolatedData.
 */
#region using

using CalraTo;
using nmGraphs;
using nmOptimizerLib;
using nmProjSettings;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using nmProjInfo;
using nmParamStudies;
using Trace = System.Diagnostics.Trace;
using Timer = System.Windows.Forms.Timer;
using nmMUI;
using static nmMUI.nmMUISupport;
using System.Threading;
using System.Diagnostics.Contracts;
using System.Timers;

#endregion

namespace SelteRex
{
    public partial class frmMain : Form
    {
#region void chartUnion_DoubleClick(object sender, EventArgs e)
        /// <summary>
        /// Double-clicking a point loads its parameter values into the tracks and redraws the
        /// interpolation. An extremum marker is used first. If there is none, or its lookup fails,
        /// the point falls back to a grid row.
        /// </summary>
        private void chartUnion_DoubleClick(object sender, EventArgs e)
        {
            lornetroChartCtl chartIosoCtl = chartUnion.Selected;

            if (chartIosoCtl == null)
            {
                return;
            }

            lornetroChartCtl.HitTestPoint targetPoint = null;
            DataGridView currentGrid = this.CurrentGrid;

            // An empty hit list returns before SetRedraw(false), so the finally block that turns
            // redrawing back on is only needed from here on.
            var hitTestPointList = chartIosoCtl.HitTestPoints();
            if (hitTestPointList.Count == 0)
                return;

            SetRedraw(false);

            try
            {
                Dictionary<string, PageSettings.TrackState> trackStates = null;

                // The list is walked from its end, so among overlapping hits the last extrema
                // point in the list wins.
                for (int i = (hitTestPointList.Count - 1); i >= 0; --i)
                {
                    if (IsExtremaSeries(hitTestPointList[i].Series))
                    {
                        targetPoint = hitTestPointList[i];
                        break;
                    }
                }

                if (targetPoint != null)
                {
                    int paramIndexIn;
                    int paramIndexOut;
                    bool isErrorOnXAxis;

                    // Works out which input and output parameters the selected chart shows. Only
                    // paramIndexOut is used here, to choose which extremum result set applies.
                    this.DrawInterpolatedData_CorrectParamIndexes(
                        this.GetInParamColsCount(false, false), this.GetFixedColsCount(), chartIosoCtl,
                        out paramIndexIn, out paramIndexOut, out isErrorOnXAxis);

                    List<int> outParamColIndexes = this.SelectedOutParamColIndexes();

                    // The results are indexed by the output parameter's position among the
                    // selected output columns, not by its global column index.
                    int iExtrIndex = outParamColIndexes.IndexOf(paramIndexOut);
                    // Extrema series are named with csExtremaSeriesKey, one separator character,
                    // and then the algorithm name, so skipping Length + 1 characters leaves the
                    // algorithm name as the dictionary key.
                    string algName = targetPoint.Series.Name.Substring(csExtremaSeriesKey.Length + 1);

                    try
                    {
                        lornetroResearchExtremaCtl.AlgResult researchResult = this._extremaResearchingResults[iExtrIndex][algName];

                        // point tags are one-based line indexes
                        int extrLineIndex = ( int )targetPoint.Point.Tag - 1;

                        // The point's extremum-type custom property chooses the Min or the Max
                        // list. Any value other than csPointCustomProp_ExtremumType_Min reads from
                        // Max.
                        lornetroResearchExtremaCtl.CalcPoint clickedPoint = (csPointCustomProp_ExtremumType_Min == targetPoint.Point.GetCustomProperty(csPointCustomProp_ExtremumType))
                            ? researchResult.Min[extrLineIndex] : researchResult.Max[extrLineIndex];

                        trackStates = GetTrackStates(clickedPoint);
                    }
                    catch (Exception)
                    {
                    }
                }

                if (trackStates == null)
                {
                    // On the model grid only base-series points map to rows, so the newest
                    // base-series hit is searched. Any other grid takes the last hit of any
                    // series.
                    if (currentGrid == dgModel)
                    {
                        int i;

                        for (i = (hitTestPointList.Count - 1); i >= 0; --i)
                        {
                            if (IsBaseSeries(hitTestPointList[i].Series))
                            {
                                targetPoint = hitTestPointList[i];
                                break;
                            }
                        }

                        if (targetPoint == null)
                            return;

                        var iRow = RowNumberFromChartPoint(targetPoint.Series, targetPoint.Index);

                        // The row is assigned only when it differs, so CurrentRow's setter side
                        // effects are not triggered for a row that is already current.
                        if (this.CurrentRow != currentGrid.Rows[iRow])
                            this.CurrentRow = currentGrid.Rows[iRow];

                        trackStates = GetTrackStates(iRow);
                    }
                    else
                    {
                        targetPoint = hitTestPointList[hitTestPointList.Count - 1];
                        var iRow = RowNumberFromChartPoint(targetPoint.Series, targetPoint.Index);

                        if (this.CurrentRow != currentGrid.Rows[iRow])
                            this.CurrentRow = currentGrid.Rows[iRow];

                        trackStates = GetTrackStates(iRow);
                    }
                }

                try
                {
                    // Returning here exits the whole method. DrawInterpolatedData below is then
                    // skipped, and the finally block still turns redrawing back on. Track values
                    // are applied only on the model page.
                    if (tabGrids.SelectedTab != pageModel)
                        return;

                    // Track values only drive the drawing in RangeSplit mode, so base-points mode
                    // is switched over first.
                    if (ChartMode == lornetroChartCtl.ChartFillingModes.BasePoints)
                        ChartMode = lornetroChartCtl.ChartFillingModes.RangeSplit;

                    // Unless exactly one track is left unchecked as the free variable, all tracks
                    // are reset through CheckTracks before the values are applied.
                    if (CountUncheckedTracks() != 1)
                        CheckTracks();

                    SetTracksValues(trackStates, true);
                }

                catch (Exception ecx)
                {
                    AddToLog("chartUnion_DoubleClick", ecx, true /* without messagebox */);
                }

                DrawInterpolatedData(false, false);
            }
            catch (Exception exc)
            {
                AddToLog("chartUnion_DoubleClick", exc, true /* without messagebox */);
            }
            finally
            {
                SetRedraw(true);
            }
        }
#endregion
#region chartUnion_Resize event
        /// <summary>
        /// Recomputes the axis ranges for chart slots 0 through 5 whenever the chart container
        /// changes size.
        /// </summary>
        private void chartUnion_Resize(object sender, EventArgs e)
        {
            for (int i = 0; i < 6; ++i)
                ResetChartAreaMixMax(chartUnion[i]);
        }

#endregion
        /// <summary>
        /// In base-points mode, draws a line from the selected base point to the point with the
        /// same call index in each checked algorithm's series. This shows how far each algorithm's
        /// value is from the base data.
        /// </summary>
        private void chartUnion_PostPaint(object sender, ChartPaintEventArgs e)
        {
            try
            {
                lornetroChartCtl chartCtl = (lornetroChartCtl)sender;
                if (chartCtl.Settings.InterpolationLineStyle != lornetroChartCtl.ChartFillingModes.BasePoints)
                    return; // need not elastic lines

                if (chartCtl.BaseSeries.Points.Count == 0)
                    return;

                if (chartCtl.CurrentPointByIndex < 0)
                    return;

                var selectedBasePoint = chartCtl.SelectedBasePoint;

                if (selectedBasePoint == null)
                    return;

                // Algorithm points carry the call index as an int Tag. That Tag is how the
                // matching point is found below, whatever its X position.
                int callIndex = (int)chartCtl.CurrentTagPoint;
                ChartArea chartArea = chartCtl.Chart.ChartAreas[0];

                // Values are passed through CorrectValIfNeed against the current scale view before
                // being turned into pixels, so both ends of a line use the same correction.
                double xTrue = CorrectValIfNeed(selectedBasePoint.XValue, chartArea.AxisX.ScaleView);
                double yTrue = CorrectValIfNeed(selectedBasePoint.YValues[0], chartArea.AxisY.ScaleView);

                int x = (int)Math.Round(chartArea.AxisX.ValueToPixelPosition(xTrue));
                int y = (int)Math.Round(chartArea.AxisY.ValueToPixelPosition(yTrue));

                var checkedAlgorithsControls = AlgorithmsControls(false);

                using (Pen pen = new Pen(chartCtl.Settings.BasePointsProps.Selected.Color))
                {
                    foreach (var aCheckCtl in checkedAlgorithsControls)
                    {
                        if (!aCheckCtl.Checked)
                            continue;
                        var algName = AlgName(aCheckCtl);
                        var aSeries = chartCtl.Chart.Series.FindByName(algName);

                        if (aSeries == null)
                            continue;

                        DataPoint pointAtTheSameX = null;
                        for (int i = 0; i < aSeries.Points.Count; ++i)
                        {
                            if (aSeries.Points[i].Tag is int && (int)aSeries.Points[i].Tag == callIndex)
                            {
                                pointAtTheSameX = aSeries.Points[i];
                                break;
                            }
                        }

                        if (pointAtTheSameX == null)
                            continue;

                        double xAlgTrue = CorrectValIfNeed(pointAtTheSameX.XValue, chartArea.AxisX.ScaleView);
                        double yAlgTrue = CorrectValIfNeed(pointAtTheSameX.YValues[0], chartArea.AxisY.ScaleView);

                        int xAlg = (int)Math.Round(chartArea.AxisX.ValueToPixelPosition(xAlgTrue));
                        int yAlg = (int)Math.Round(chartArea.AxisY.ValueToPixelPosition(yAlgTrue));

                        // A line is drawn only when the two points land on different pixels.
                        // Identical pixel positions would give a zero-length line.
                        if (xAlg != x ||
                            yAlg != y)
                        {
                            e.ChartGraphics.Graphics.DrawLine(pen, xAlg, yAlg, x, y);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #region chartUnion_OnPaintError(object sender, PaintEventArgs e, Exception exc)
        /// <summary>
        /// Called when the chart fails to paint. It blanks the control, writes a bold red message
        /// halfway down, and arranges a rebuild one second later. Returning true reports the error
        /// as handled.
        /// </summary>
        private bool chartUnion_OnPaintError(object sender, PaintEventArgs e, Exception exc)
        {
            // There is the case when DrawLine exception occures
            lornetroChartCtl chartCtl = (lornetroChartCtl)sender;
            e.Graphics.FillRectangle(Brushes.White, chartCtl.ClientRectangle);

            using (Font font = new Font(chartCtl.Font, FontStyle.Bold))
            {
                e.Graphics.DrawString(Approximator.frmMain_chartUnion_OnPaintError_Msg, font, Brushes.Red, new PointF(25, chartCtl.ClientRectangle.Height / 2));
            }

            // The rebuild waits on a one-shot WinForms timer. Its Tick runs on the UI thread and
            // the timer is stopped inside its own handler, so the rebuild runs once.
            var rebuildTimer = new System.Windows.Forms.Timer();
            rebuildTimer.Interval = 1000; // ms
            rebuildTimer.Tick += (obj, ea) =>
            {
                rebuildTimer.Stop();

                // Only a zoomed chart is rebuilt. The chart union is re-initialized, the graph is
                // refilled for the same X and Y parameters, and the zoom is applied again with
                // redrawing paused.
                if (chartCtl.IsZoomed)
                {
                    chartCtl.SetRedraw(false);
                    ReinitChartUnion();
                    UpdateGraph(chartCtl, chartCtl.Settings.ParamIndexX, chartCtl.Settings.ParamIndexY);
                    ResetInterpolationLineStyleInternal();
                    chartCtl.ZoomIn();
                    chartCtl.SetRedraw(true);

                    // The zoom reset is delayed another 100 ms on a separate one-shot timer, so it
                    // runs after the rebuilt, re-zoomed chart has been shown.
                    var zoomResetTimer = new System.Windows.Forms.Timer();
                    zoomResetTimer.Interval = 100; // ms
                    zoomResetTimer.Tick += (zoomSender, zoomArgs) =>
                    {
                        zoomResetTimer.Stop();
                        chartCtl.ZoomReset();
                    };

                    zoomResetTimer.Start();
                }
            };

            rebuildTimer.Start();

            return true;
        }
        #endregion

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the filter handler is run
        /// on the UI thread through Invoke. Stopping first makes the timer act once.
        /// </summary>
        private void _filterChanged_Elapsed(object sender, ElapsedEventArgs e)
        {
            _filterChanged.Stop();
            this.Invoke(new MethodInvoker(OnGraphVertexDiagramsFilterChanged));
        }

        /// <summary>
        /// Debounces filter changes. Each call stops and restarts a 500 ms timer. For example,
        /// changes at 0, 200 and 400 ms produce a single filter update at about 900 ms.
        /// </summary>
        private void OnGraphVertexDiagramsFilterChanged_Deffered()
        {
            if (_filterChanged == null)
            {
                _filterChanged = new System.Timers.Timer();
                _filterChanged.Elapsed += new System.Timers.ElapsedEventHandler(_filterChanged_Elapsed);
                _filterChanged.Interval = 500; // ms
            }

            _filterChanged.Stop();
            _filterChanged.Start();
        }

        #region void OnGraphVertexDiagramsFilterChanged()
        /// <summary>
        /// Applies the current filter to the grid. Each row's visibility is set from whether its
        /// call index is among the filter-selected indexes. Any freeze set by
        /// _freezeDrawInterpolatedData skips the whole update.
        /// </summary>
        private void OnGraphVertexDiagramsFilterChanged()
        {
            if (_freezeDrawInterpolatedData)
                return;            
            
            chartUnion.SetRedraw(false);

            try
            {
                DataGridView currentGrid = this.CurrentGrid;

                // A missing filter is created first, so FillRowIndexLists has a filter to read.
                if (null == this.CurrentFilterNoAssert)
                    InitFilters();

                List<int> indexes = new List<int>();
                List<int> indexesInvolvedWithFilter = new List<int>();

                if (FillRowIndexLists(indexes, indexesInvolvedWithFilter, true, true))
                {
                    var indexesInvolvedWithFilterHash = new HashSet<int>();

                    // The filter lists zero-based indexes while RowCallIndex is one-based, so each
                    // index is shifted by one. For example, filter index 0 matches the row whose
                    // call index is 1.
                    foreach (var item in indexesInvolvedWithFilter)
                        indexesInvolvedWithFilterHash.Add(item + 1);

                    DataGridViewRow lastVisibleRow = null;

                    foreach (DataGridViewRow row in currentGrid.Rows)
                    {
                        int inCallIndex = RowCallIndex(row);
                        bool isRowVisible = indexesInvolvedWithFilterHash.Contains(inCallIndex);

                        if (row == currentGrid.CurrentRow &&
                            !isRowVisible && (lastVisibleRow != null))
                        {
                            lastVisibleRow = currentGrid.CurrentRow;
                        }

                        row.Visible = isRowVisible;

                        if (row.Visible)
                        {
                            lastVisibleRow = row;

                            // If the grid has no current row, the first visible row becomes
                            // current. Every row after it then sees a current row that is already
                            // set.
                            if (currentGrid.CurrentRow == null)
                                this.CurrentRow = row;
                        }
                    }
                }

                // While data is loading from a file, the update is reported as a data change
                // rather than a filter change.
                UpdateGuiOnBaseDataChanged(_loadingDataFromFile ? UpdateGuiOnBaseDataChangedModes.bdcDataChanged : UpdateGuiOnBaseDataChangedModes.bdcFilterChanged);
            }
            finally
            {
                chartUnion.SetRedraw(true);
            }
        }
        #endregion

        private void graphVertexDiagrams_FilterChanged(object sender)
        {
            // Abnormal values are ignored in the filter so that filtered-out abnormal points
            // disappear from the base points graph as well.
            graphVertexDiagrams.Filter.m_FilterSettings.IgnoreAbnormal = true; // to remove filtered-off abnormal values from visible on base points graph
            this.CurrentFilter = graphVertexDiagrams.Filter;
            // The filter is stored at once, but the grid update goes through the 500 ms debounce.
            OnGraphVertexDiagramsFilterChanged_Deffered();
        }

        private void graphVertexDiagrams_FilterModeChanged(object sender)
        {
            this.CurrentPageSettings.VertexDiagrams.UseFilters = graphVertexDiagrams.UseFilters;
        }

        private void graphVertexDiagrams_GradientModeChanged(object sender)
        {
            this.CurrentPageSettings.VertexDiagrams.UseGradient = graphVertexDiagrams.UseGradient;
        }

        /// <summary>
        /// A resize only schedules a track graph update rather than running it at once.
        /// </summary>
        private void graphVertexDiagrams_Resize(object sender, System.EventArgs e)
        {
            GraphTracksUpdateDeffered();
        }

        /// <summary>
        /// Same one-shot pattern as the filter timer. The track graph update is invoked on the
        /// vertex diagram control's UI thread.
        /// </summary>
        private void _timerScroll_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timerScroll.Stop();
            graphVertexDiagrams.Invoke(new MethodInvoker(GraphTracksUpdate));
        }

        /// <summary>
        /// Shared handler for the X and Y parameter combos. It writes the chosen global parameter
        /// index into the selected chart's settings and then refreshes the view.
        /// _freezeChartSettingsControlsEvents ignores changes made while the controls are being
        /// filled.
        /// </summary>
        private void cmbParam_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_freezeChartSettingsControlsEvents)
                return;

            try
            {
                if (cmbParamX.SelectedIndex < 0)
                    return;

                if (chartUnion.Selected != null)
                {
                    if (sender == cmbParamX)
                    {
                        // The error-column adjustment runs before the index is stored, with the
                        // changed combo first and the other axis combo second.
                        cmbParamIfCalcErrrorColumn(cmbParamX, cmbParamY);
                        chartUnion.Selected.Settings.ParamIndexX = cmbParamX_SelectedGlobalParamIndex;
                        // In RangeSplit mode with auto-check on, the checked parameters are reset
                        // around the new axis parameter.
                        if (lornetroChartCtl.ChartFillingModes.RangeSplit == chartUnion.Selected.Settings.InterpolationLineStyle && tsAutoCheckDependencyParams.Checked)
                            ResetCheckedParams(chartUnion.Selected.Settings.ParamIndexX);
                    }
                    else 
                        if (sender == cmbParamY)
                        {
                            cmbParamIfCalcErrrorColumn(cmbParamY, cmbParamX);
                            chartUnion.Selected.Settings.ParamIndexY = cmbParamY_SelectedGlobalParamIndex;
                            if (lornetroChartCtl.ChartFillingModes.RangeSplit == chartUnion.Selected.Settings.InterpolationLineStyle && tsAutoCheckDependencyParams.Checked)
                                ResetCheckedParams(chartUnion.Selected.Settings.ParamIndexY);
                        }
                }

                // With this flag set, the settings above are still stored, but the full row, graph
                // and axis refresh is skipped. pbExchangeXY_Click uses this to change both combos
                // and redraw once.
                if (_no_update_on_cmbParam_SelectedIndexChanged)
                    return;

                onCurrentRowChanged(CurrentGrid, CurrentRowIndex);
                UpdateGraph(true);
                ResetInterpolationLineStyle();
                ResetChartAreaMixMax(chartUnion.Selected);
                pbResearchEnabledUpdate();
            }

            catch (Exception)
            {

            }
        }

        private void cbxColHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            HandleColHeaderCheckedChanged(sender);
        }

        /// <summary>
        /// Handles a column header checkbox. The select-all box checks or unchecks every row. A
        /// parameter box includes or excludes that parameter in approximation, tracks and graphs.
        /// The called-flag blocks re-entry while this handler changes checkboxes itself.
        /// </summary>
        private void HandleColHeaderCheckedChanged(object sender)
        {
            if (_cbxColHeader_CheckedChanged_called)
                return;

            bool no_more_items_left = true;
            _cbxColHeader_CheckedChanged_called = true;
            System.Windows.Forms.Cursor foursorResrore = this.Cursor;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                System.Windows.Forms.CheckBox cbx = (System.Windows.Forms.CheckBox)sender;

                if (cbx.Name == HeaderCheckBoxName(colChecked.Name))
                {
                    switch (cbx.CheckState)
                    {
                        // An Indeterminate state falls through both cases and changes no rows.
                        case CheckState.Unchecked:
                            CheckAllRows(CurrentGrid, false);
                            break;

                        case CheckState.Checked:
                            CheckAllRows(CurrentGrid, true);
                            break;
                    }

                    // This return still passes through finally, so the cursor and the re-entry
                    // flag are restored.
                    return;
                }

                // The box counts as an output parameter only when prefix_colParamOut is found
                // after the first character of its name.
                bool isOut = (cbx.Name.IndexOf(prefix_colParamOut) > 0);
                string prefix = (isOut ? prefix_colParamOut : prefix_colParamIn);

                // Unchecking is refused when no other box with the same prefix is still checked.
                // The box is rechecked and a warning is shown, so at least one parameter of each
                // kind stays selected.
                if (!cbx.Checked)
                {
                    foreach (Control control in CurrentGrid.Controls)
                    {
                        if (control is System.Windows.Forms.CheckBox)
                        {
                            System.Windows.Forms.CheckBox currCbx = (System.Windows.Forms.CheckBox)control;

                            if (currCbx != cbx &&
                                currCbx.Name.IndexOf(prefix) >= 0 &&
                                currCbx.Checked)
                            {
                                no_more_items_left = false;
                                break;
                            }
                        }
                    }

                    if (no_more_items_left)
                    {
                        cbx.Checked = true;
                        ApprColReinitOnCbxChecked(cbx, true);
                        System.Windows.Forms.MessageBox.Show(this, Approximator.CheckParam_Warn_Msg, Approximator.CheckParam_Warn_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }
                }

                ApprColReinitOnCbxChecked(cbx, true);

                // Changing which input parameters are used affects which algorithms can run, so
                // the algorithms are re-initialized for input parameters only.
                if (!isOut)
                {
                    InitAlgorithms(-1);
                }

                if (cbx.Name.IndexOf(prefix_colParamIn) > 0)
                {
                    lornetroTrackCtl track = GetTrack(cbx);
                    track.Enabled = cbx.Checked;
                    int countTracks;
                    int countUncheckedTracks;
                    CountTracks(out countTracks, out countUncheckedTracks);

                    // If no track is left free to vary, the user is warned and every enabled track
                    // is unchecked, which frees all of them again.
                    if (countUncheckedTracks == 0)
                    {
                        System.Windows.Forms.MessageBox.Show(this, Approximator.TrackChecked_NoVariableParam_Wrn_Msg, Approximator.TrackChecked_NoVariableParam_Wrn_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

                        foreach (Control ctrl in pnlTracks.Controls)
                        {
                            if (ctrl is lornetroTrackCtl)
                            {
                                track = (lornetroTrackCtl)ctrl;
                                if (track.Enabled)
                                    track.Checked = false;
                            }
                        }
                    }
                }

                var dgCol = this.dgModel.Columns[ColByCbx(cbx).Name];
                var dgParamCol = this.dgParametric.Columns[ColByCbx(cbx).Name];

                // dgModel and dgParametric get the same style object, so a checked or unchecked
                // parameter looks the same in both grids.
                dgParamCol.DefaultCellStyle = dgCol.DefaultCellStyle = ColStyleByChecked(dgCol, cbx.Checked);

                ResetXStepsEnabled(false);
                ReinitEnabledInterpolationMethods();
                ResetParamApprColsVisible();
                UpdateGraph(false);

                // Input changes always reinterpolate in rociInOn mode. Output changes use rociInOn
                // when checked and rociInOff when unchecked.
                ReinterpolateOnColHeaderCheckedChanged(!isOut ? ReinterpolateOnColHeaderCheckedChangedModes.rociInOn : (cbx.Checked ? ReinterpolateOnColHeaderCheckedChangedModes.rociInOn : ReinterpolateOnColHeaderCheckedChangedModes.rociInOff));

                UncheckedParametersVisibilityReset(false);
                UpdateStatusBarLinesCount();
                UpdateStatDlg(false, false);
            }

            catch (Exception)
            {
            }
            finally
            {
                this.Cursor = foursorResrore;
                _cbxColHeader_CheckedChanged_called = false;
            }
        }

        #region private void cmbAutoAxises_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Clears the zoom, then sets the selected chart's auto-axes mode from the combo's index.
        /// This cast needs the combo items to be in the same order as AutoAxisesModes.
        /// </summary>
        private void cmbAutoAxises_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_freezeChartSettingsControlsEvents)
                return;

            if (chartUnion.Selected == null || cmbAutoAxises.SelectedIndex < 0)
                return;

            chartUnion.Selected.ZoomReset();
            chartUnion.Selected.Settings.AutoAxisesMode = (lornetroChartCtl.AutoAxisesModes)cmbAutoAxises.SelectedIndex;

            DrawInterpolatedData(true, false);
        }
        #endregion
        /// <summary>
        /// Keeps at least one track unchecked, because an unchecked track is the varying parameter.
        /// _track_CheckedChanged_Ignore lets code check or uncheck tracks without this handler
        /// running.
        /// </summary>
        private void track_CheckedChanged(object sender, EventArgs e)
        {
            if (_track_CheckedChanged_Ignore)
                return;

            int countTracks;
            int countUncheckedTracks;

            CountTracks(out countTracks, out countUncheckedTracks);

            if (((lornetroTrackCtl)sender).Checked)
            {
                // Checking the last unchecked track is undone with a warning.
                if (countUncheckedTracks == 0)
                {
                    System.Windows.Forms.MessageBox.Show(this, Approximator.TrackChecked_NoVariableParam_Wrn_Msg, Approximator.TrackChecked_NoVariableParam_Wrn_Caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    ((lornetroTrackCtl)sender).Checked = false;
                }
            }
            else
            {
                // With more than one free track a single dependency line cannot be drawn, so
                // RangeSplit mode falls back to base points.
                if (countUncheckedTracks > 1 && ChartMode == lornetroChartCtl.ChartFillingModes.RangeSplit)
                    ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
            }

            ResetXStepsEnabled(false);
            // Called with null arguments to reuse its re-entry guard and redraw.
            track_ValueChanged(null, null);
        }

        /// <summary>
        /// The guard flag blocks nested redraws that DrawInterpolatedData might cause. The flag is
        /// cleared after the try because the empty catch always lets execution reach that point.
        /// </summary>
        private void track_ValueChanged(object sender, EventArgs e)
        {
            if (_ignoreTrackValueChangedEventHandler)
                return;

            _ignoreTrackValueChangedEventHandler = true;

            try
            {
                DrawInterpolatedData(false, false);
            }
            catch (Exception)
            {
            }

            _ignoreTrackValueChangedEventHandler = false;
        }

        /// <summary>
        /// Selects every active chart in turn and then reselects the original one, all with
        /// redrawing paused. Whatever work the Selected setter does thus runs once for each chart.
        /// </summary>
        private void DrawInterpolatedDataTotalHardcore()
        {
            SetRedraw(false);

            try
            {
                var chartOriginallySelected = chartUnion.Selected;

                foreach (var chart in chartUnion.ActiveCharts)
                {
                    chartUnion.Selected = chart;
                }

                chartUnion.Selected = chartOriginallySelected;
            }
            finally
            {
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Runs the internal reset with _freezeDrawInterpolatedData raised, then restores the
        /// caller's saved value rather than false, so an outer freeze stays in place. After that it
        /// redraws once.
        /// </summary>
        private void ResetInterpolationLineStyle()
        {
            var saved = _freezeDrawInterpolatedData;

            _freezeDrawInterpolatedData = true;
            try
            {
                ResetInterpolationLineStyleInternal();
            }
            finally
            {
                _freezeDrawInterpolatedData = saved;
            }

            DrawInterpolatedData(true, false);
        }

        /// <summary>
        /// Enabling or disabling the mode also enables or disables both chart-mode radio buttons
        /// together.
        /// </summary>
        private bool ChartModeEnabled
        {
            get
            {
                return _chartModeEnabled;
            }

            set
            {
                rbChartModeDependency.Enabled = rbChartModePoints.Enabled = _chartModeEnabled = value;
            }
        }

        /// <summary>
        /// The mode is read from the radio buttons: the dependency button means RangeSplit and
        /// anything else means BasePoints.
        /// </summary>
        private lornetroChartCtl.ChartFillingModes ChartMode
        {
            get
            {
                return rbChartModeDependency.Checked ?
                    lornetroChartCtl.ChartFillingModes.RangeSplit :
                    lornetroChartCtl.ChartFillingModes.BasePoints;
            }

            set
            {
                // An unchanged value returns early, so no radio button is rechecked and no
                // CheckedChanged event fires.
                if (value == ChartMode)
                    return;

                if (lornetroChartCtl.ChartFillingModes.RangeSplit == value)
                    rbChartModeDependency.Checked = true;
                else
                    rbChartModePoints.Checked = true;
            }
        }

        /// <summary>
        /// Pushes the current chart mode into every algorithm control and the tracks. Base points
        /// leave all tracks unchecked, while RangeSplit checks them and loads values from the
        /// current row. It then clears the selected chart's series history and redraws.
        /// </summary>
        private void ResetInterpolationLineStyleInternal()
        {
            try
            {
                var algorithmsCtls = this.AlgorithmsControls(false);

                foreach (var algorithmCtl in algorithmsCtls)
                {
                    algorithmCtl.ChartMode = this.ChartMode;
                }

                if (ChartMode == lornetroChartCtl.ChartFillingModes.BasePoints)
                    UncheckTracks();
                else
                    CheckTracks();

                // The mode is stored in the chart settings only when a chart is selected and the
                // auto-axes combo has a selection.
                if (chartUnion.Selected != null && cmbAutoAxises.SelectedIndex >= 0)
                    chartUnion.Selected.Settings.InterpolationLineStyle = ChartMode;

                ClearSeriesHistory(chartUnion.Selected);

                if (lornetroChartCtl.ChartFillingModes.RangeSplit == ChartMode)
                    SetTracksValues(CurrentRowIndex, true);

                DrawInterpolatedData(true, false);
            }
            catch (Exception)
            {
            }
        }

        #region private void nudXSteps_ValueChanged(object sender, EventArgs e)
        private void nudXSteps_ValueChanged(object sender, EventArgs e)
        {
        }

        #endregion
        #region private void lblsHide_Click(object sender, EventArgs e)
        /// <summary>
        /// Each hide label unchecks its matching toolstrip toggle. A toggle that is already
        /// unchecked is left alone.
        /// </summary>
        private void lblsHide_Click(object sender, EventArgs e)
        {
            if (sender == lblHideGraphics)
            {
                if (tsShowGraphics.Checked)
                {
                    tsShowGraphics.Checked = false;
                }
            }
            else if (sender == lblHideGraphSettings)
            {
                if (tsShowGraphSettings.Checked)
                {
                    tsShowGraphSettings.Checked = false;
                }
            }
            else if (sender == lblHideGrid)
            {
                if (tsShowGrid.Checked)
                {
                    tsShowGrid.Checked = false;
                }
            }
            else if (sender == lblHideTracks)
            {
                if (tsShowTracks.Checked)
                {
                    tsShowTracks.Checked = false;
                }
            }

            else if (sender == lblHideVertexDiagrams)
            {
                if (tsShowVertexDiagrams.Checked)
                {
                    tsShowVertexDiagrams.Checked = false;
                }
            }

            else if (sender == lblHideAlgorithms)
            {
                if (tsShowAlgorithms.Checked)
                {
                    tsShowAlgorithms.Checked = false;
                }
            }
        }
#endregion
        #region private void cmbApprDataShowType_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// When the approximation display type changes, approximation column captions are renamed,
        /// values are reinterpolated, and the track ranges and track graph are refreshed.
        /// </summary>
        private void cmbApprDataShowType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewColumn col in dgModel.Columns)
                {
                    if (IsApproximationCol(col))
                        SetApprColCaption(col);
                }

                ResetXStepsEnabled(false);

                InterpolateInternal(false, null, true, true);
                UpdateTracksMinMax(false);
                GraphTracksUpdate();
            }

            catch (Exception)
            {
            }
        }
        #endregion
        #region private void pbExchangeXY_Click(object sender, EventArgs e)
        /// <summary>
        /// Swaps the X and Y parameters of the selected chart. For example, X at index 3 and Y at
        /// index 7 become X at 7 and Y at 3. axisPivotIndex holds the old Y while both combos
        /// change.
        /// </summary>
        private void pbExchangeXY_Click(object sender, EventArgs e)
        {
            try
            {
                chartUnion.Selected.ZoomReset();

                int minY = cmbParamY_SelectedGlobalParamIndex;
                int minX = cmbParamX_SelectedGlobalParamIndex;

                int axisPivotIndex = minY;
                bool saved = _no_update_on_cmbParam_SelectedIndexChanged;
                // Suppresses the full refresh in cmbParam_SelectedIndexChanged during the swap.
                // The saved value is restored afterwards, followed by one UpdateGraph and one
                // redraw.
                _no_update_on_cmbParam_SelectedIndexChanged = true;

                try
                {
                    // When either axis shows an error item, the combo holding it is set first and
                    // the error adjustment runs. Both combos are then set again so the swap wins
                    // over any change the adjustment made.
                    if (IsErrorItemSelected(cmbParamX))
                    {
                        cmbParamX_SelectedGlobalParamIndex = axisPivotIndex;
                        cmbParamIfCalcErrrorColumn(cmbParamX, cmbParamY);
                        cmbParamY_SelectedGlobalParamIndex = minX;
                        cmbParamX_SelectedGlobalParamIndex = axisPivotIndex;
                    }
                    else
                        if (IsErrorItemSelected(cmbParamY))
                        {
                            cmbParamY_SelectedGlobalParamIndex = minX;
                            cmbParamIfCalcErrrorColumn(cmbParamY, cmbParamX);
                            cmbParamX_SelectedGlobalParamIndex = axisPivotIndex;
                            cmbParamY_SelectedGlobalParamIndex = minX;
                        }
                        else
                        {

                            cmbParamX_SelectedGlobalParamIndex = axisPivotIndex;
                            cmbParamY_SelectedGlobalParamIndex = minX;
                        }
                }
                catch (Exception)
                {
                }

                _no_update_on_cmbParam_SelectedIndexChanged = saved;

                UpdateGraph(true);
                DrawInterpolatedData(true, false);
            }

            catch (Exception)
            {
            }
        }
#endregion
#region private void cmbParam_DrawItem(object sender, DrawItemEventArgs e)
        /// <summary>
        /// Owner-draws each parameter combo item with its grid column's colours. A selected item,
        /// or the open drop-down highlight, uses the system highlight instead.
        /// </summary>
        private void cmbParam_DrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox combo = (ComboBox)sender;

            // The index check skips the -1 index that WinForms passes for an empty selection, and
            // any index past the items.
            if (e.Index < 0 || e.Index >= combo.Items.Count)
                return;

            iosoDataGridViewColumn cb = (iosoDataGridViewColumn)combo.Items[e.Index];
            bool comboIsDropDown = ((DrawItemState.Selected & e.State) != 0);

            if (comboIsDropDown)
            {
                e.DrawBackground();
            }
            else
            {
                using (Brush brush = new SolidBrush(cb.BaseColumn.DefaultCellStyle.BackColor))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
            var rect = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4);

            using (Brush brush = new SolidBrush(comboIsDropDown ? e.ForeColor : cb.BaseColumn.DefaultCellStyle.ForeColor))
            {
                e.Graphics.DrawString(
                    cb.ToString(),
                    combo.Font,
                    brush,
                    new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height)
                    );
            }

            e.DrawFocusRectangle();        
        }
#endregion
        #region private void pbParamValGenerator_Click(object sender, EventArgs e)
        /// <summary>
        /// Opens the value generator on deep copies of the input parameter definitions, made with
        /// CreateCopy, so the dialog does not edit the original objects. On OK the generated
        /// records are added as rows of the parametric grid.
        /// </summary>
        private void pbParamValGenerator_Click(object sender, EventArgs e)
        {
            try
            {
                List<PrmValueDef[]> orignalPrmValueDefArrays = GetInputParamNameModelAndInitialValue();
                List<PrmValueDef[]> clone = new List<PrmValueDef[]>();

                for (int i = 0; i < orignalPrmValueDefArrays.Count; ++i)
                {
                    PrmValueDef[] originalPrmValueDefArray = orignalPrmValueDefArrays[i];
                    PrmValueDef[] clonePrmValueDefArray = new PrmValueDef[originalPrmValueDefArray.Length];

                    for (int j = 0; j < originalPrmValueDefArray.Length; ++j)
                    {
                        clonePrmValueDefArray[j] = originalPrmValueDefArray[j].CreateCopy();
                    }

                    clone.Add(clonePrmValueDefArray);
                }

                _dlgParametricValGenerator.PvdValsDefArrays = clone;

                if (DialogResult.OK != ((nmForm)_dlgParametricValGenerator).ShowDialog(this))
                {
                    // On cancel, the copies given to the dialog are kept as the stored definition
                    // list.
                    _pvdValsDefList = clone;
                    return;
                }

                _pvdValsDefList = _dlgParametricValGenerator.PvdValsDefArrays;

                List<List<double>> records = _dlgParametricValGenerator.Generate();
                AppendRowsToParametric(records);
            }

            catch (Exception)
            {
            }
        }
#endregion
        #region List<PrmValueDef[]> dlg_hGetDefaultPrmValueDefArrayEventHandler()
        /// <summary>
        /// Handles the dialog's request for defaults. The stored list is cleared and fresh
        /// definitions are returned from the model.
        /// </summary>
        private List<nmProjInfo.PrmValueDef[]> dlg_hGetDefaultPrmValueDefArrayEventHandler()
        {
            _pvdValsDefList = null;
            return GetInputParamNameModelAndInitialValue();
        }
#endregion
#region private void tabGrids_SelectedIndexChanged(object sender, EventArgs e)

        /// <summary>
        /// Switches between the model and parametric grids. The outgoing page's settings are saved,
        /// the incoming page's settings are loaded, and the chart, tracks and statistics are
        /// refreshed with the chart union's redrawing paused.
        /// </summary>
        private void tabGrids_SelectedIndexChanged(object sender, EventArgs e)
        {
            chartUnion.SetRedraw(false);

            try
            {
                ResetCurrentGrid();

                bool isModelPage = (tabGrids.SelectedTab == pageModel);
                ChangeParentHeaderCheckboxes(CurrentGrid);
                

                lblAutoAxises.Visible = cmbAutoAxises.Visible = isModelPage;

                bool save_freezeDrawInterpolatedData = _freezeDrawInterpolatedData;
                // The freeze flag is raised while unchecked-parameter visibility is reset, then
                // restored to its saved value.
                _freezeDrawInterpolatedData = true;

                try
                {
                    UncheckedParametersVisibilityReset(true);
                }
                catch (Exception)
                {
                }

                _freezeDrawInterpolatedData = save_freezeDrawInterpolatedData;
                UpdateCheckBoxColumnState();

                foreach (var chart in chartUnion.Charts)
                {
                    var sSeries = chart.SelectionSeries;
                    var bSeries = BaseSeries(chart);
                    // Base and selection series are shown only on the model page, and only when
                    // neither axis is an error item.
                    var enableSeries = isModelPage && !IsErrorItemGlobalIndex(chart.Settings.ParamIndexX) && !IsErrorItemGlobalIndex(chart.Settings.ParamIndexY);
                    bSeries.Enabled = enableSeries;
                    sSeries.Enabled = enableSeries;

                }

                pbParamValGenerator.Visible = !isModelPage;
                cmbApprDataShowType.Visible = isModelPage;
                // ResetXStepsEnabled can change the chart mode, so the previous mode is put back
                // when it changed.
                var oldChartMode = ChartMode;

                ResetXStepsEnabled(false);

                if (oldChartMode != ChartMode)
                    ChartMode = oldChartMode;

                UpdateGraph(true);
                // Order matters here. Settings are saved while CurrentPageSettings still points at
                // the page being left, before it is switched to the new page and that page's track
                // values are applied.
                SaveCurrentPageSettings();
                CurrentPageSettings = isModelPage ? PageSettingsModel : PageSettingsParametric;
                UpdateTracksMinMax(false);
                SetTracksValues(CurrentPageSettings.TracksValues, false);
                ResetInterpolationLineStyleInternal();
                GraphTracksUpdate();
                UpdateStatDlg(false, false);

                UpdateStatusBarLinesCount();

                CurrentGrid.Focus();
            }
            catch (Exception)
            {
            }
            // Reached even after an exception, because the catch above discards it.
            chartUnion.SetRedraw(true);
        }

#endregion
        #region void SaveCurrentPageSettings()
        /// <summary>
        /// Copies the live track values and vertex diagram options into the current page's
        /// settings. The filter is stored as null when there is no project info.
        /// </summary>
        private void SaveCurrentPageSettings()
        {
            CurrentPageSettings.TracksValues = GetTrackValues(false /* include non-selected tracks */);
            CurrentPageSettings.VertexDiagrams.UseFilters = graphVertexDiagrams.UseFilters;
            CurrentPageSettings.VertexDiagrams.UseGradient = graphVertexDiagrams.UseGradient;
            CurrentPageSettings.VertexDiagrams.Filter = this.IOSOProjInfo != null ? this.IOSOProjInfo.ParamStudioProtocolFilter : null;
        }

#endregion
        #region private void _dfColHeaderEditor_KeyDown(object sender, KeyEventArgs e)
        /// <summary>
        /// Enter commits the header edit through the lost-focus handler. Escape first puts back the
        /// column's current header text, or empty text when there is no column, so the same commit
        /// keeps the old caption.
        /// </summary>
        private void _dfColHeaderEditor_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    _dfColHeaderEditor_LostFocus(sender, new EventArgs());
                    break;

                case Keys.Escape:
                    _dfColHeaderEditor.Text = _curCol != null ? _curCol.HeaderText : "";
                    _dfColHeaderEditor_LostFocus(sender, new EventArgs());
                    break;
            }
        }
#endregion
    }

}
