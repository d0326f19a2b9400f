/*
 * Draws frequency histograms of one or two data sets on a chart, one parameter at a time, plus a
 * user mark made of two points that share one X position. SetData stores the rows, then derives
 * per-parameter steps, value ranges and bin counts in that order, because each stage feeds the
 * next, and then selects a parameter to draw. Selecting a parameter rescales both axes to the
 * merged range of the two sets, writes each set's bin counts into its base series and raises
 * OnUpdateView. The number of bars is fixed by the points already present in the base series, and
 * the pixel width of the bars is recomputed on resize and when the chart is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using nmShared;
using CalraTo;

namespace SelteRex
{
    public partial class lornetroFrequencyDiagramCtl : UserControl
    {
        /// <summary>
        /// When set, the last point of each base series is made transparent and left out of
        /// Intervals.
        /// </summary>
        bool _centerZero;
        lornetroFrequencyDiagram.SourceTypes _sourceType;

        /// <summary>
        /// True keeps raw counts per bin and false divides them by the row count; Clear does not
        /// reset it, so it holds until the next SetData.
        /// </summary>
        bool _absolute = true;
        List<string> _paramNames = new List<string>();
        /// <summary>
        /// Each row holds one value per parameter, in the order of _paramNames; the second list is
        /// drawn in the Base2 series and may be null.
        /// </summary>
        List<double[]> _values = new List<double[]>();
        List<double[]> _values2 = new List<double[]>();
        List<lornetroFrequencyDiagram.Limit> _limits = new List<lornetroFrequencyDiagram.Limit>();
        List<lornetroFrequencyDiagram.Limit> _limits2 = new List<lornetroFrequencyDiagram.Limit>();
        /// <summary>
        /// Per-parameter range covering both data sets; both hit lists are binned over it so that
        /// the bars of the two series line up on the same X positions.
        /// </summary>
        List<lornetroFrequencyDiagram.Limit> _limitsUnion = new List<lornetroFrequencyDiagram.Limit>();
        /// <summary>
        /// Floor for the user mark X: the setter never stores less than this, and the getter
        /// reports any stored value at or below it as 0.
        /// </summary>
        const double UserMarkXValueZero = 1e-15;
        string _userMarkLabelFormat = "UserMark: {0}";
        List<double[]> _hits = new List<double[]>();
        List<double[]> _hits2 = new List<double[]>();
        List<double[]> _steps = new List<double[]>();
        List<double[]> _steps2 = new List<double[]>();

        public lornetroFrequencyDiagramCtl()
        {
            InitializeComponent();
            // A full clear at construction also blanks every series and point label.
            Clear(true);
        }

        public iosoChartBaseCtl Chart { get { return chart; } }

        /// <summary>
        /// Zeroes the Y value of every point in every series, the user mark included, and on a full
        /// clear also blanks labels; the X positions are kept.
        /// </summary>
        private void ClearDiagrams(bool full)
        {
            foreach (Series series in chart.Series)
            {
                if (full) series.LabelFormat = series.LabelToolTip = series.Label = "";
                foreach (DataPoint point in series.Points)
                {
                    point.YValues[0] = 0.0;
                    if (full) point.LabelFormat = point.LabelToolTip = point.Label = "";
                }
            }
            ResetUserMarkLabel();
        }

        /// <summary>
        /// Drops all data and derived lists and sets _selectedParam to -1, so the next
        /// SelectedParam assignment always redraws.
        /// </summary>
        public void Clear(bool full)
        {
            _selectedParam = -1;
            _paramNames = new List<string>();
            _values = new List<double[]>();
            _values2 = new List<double[]>();
            _limits = new List<lornetroFrequencyDiagram.Limit>();
            _limits2 = new List<lornetroFrequencyDiagram.Limit>();
            _limitsUnion = new List<lornetroFrequencyDiagram.Limit>();
            _hits = new List<double[]>();
            _hits2 = new List<double[]>();
            _steps = new List<double[]>();
            _steps2 = new List<double[]>();
            _sourceType = lornetroFrequencyDiagram.SourceTypes.Item;
            _centerZero = false;
            ClearDiagrams(full);
        }

        public bool CenterZero { get { return _centerZero; } }
        public bool Absolute { get { return _absolute; } }
        public lornetroFrequencyDiagram.SourceTypes SourceType { get { return _sourceType; } } 

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ParamNames { get { return _paramNames; } set { _paramNames = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double[]> Values { get { return _values; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double[]> Values2 { get { return _values2; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<lornetroFrequencyDiagram.Limit> Limits { get { return _limits; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<lornetroFrequencyDiagram.Limit> Limits2 { get { return _limits2; } }

        private static List<lornetroFrequencyDiagram.Limit> CalcLimits(int paramCount, lornetroFrequencyDiagram.SourceTypes sourceType, List<double[]> values, List<double[]> steps, bool centerZero)
        {
            return lornetroFrequencyDiagram.CalcLimits(paramCount, sourceType, values, steps, centerZero);
        }
        
        /// <summary>
        /// Needs CalcSteps to have run first, because the steps go into the range calculation. The
        /// union is taken element by element and relies on both lists having one entry per
        /// parameter, which holds since both use _paramNames.Count.
        /// </summary>
        private void CalcLimits()
        {
            if (null != _values && _values.Count > 0)
                _limits = CalcLimits(_paramNames.Count, _sourceType, _values, _steps, _centerZero);
            else
                _limits = new List<lornetroFrequencyDiagram.Limit>();

            if (null != _values2 && _values2.Count > 0)
                _limits2 = CalcLimits(_paramNames.Count, _sourceType, _values2, _steps2, _centerZero);
            else
                _limits2 = new List<lornetroFrequencyDiagram.Limit>();

            if (null == _limits || 0 == _limits.Count)
                _limitsUnion = _limits2;
            else if (null == _limits2 || 0 == _limits2.Count)
                _limitsUnion = _limits;
            else
            {
                // Example: ranges [0,10] and [-2,8] merge to [-2,10].
                _limitsUnion = new List<lornetroFrequencyDiagram.Limit>();
                for (int i = 0; i < _limits.Count; i++)
                    _limitsUnion.Add(new lornetroFrequencyDiagram.Limit(Math.Min(_limits[i].Min, _limits2[i].Min), Math.Max(_limits[i].Max, _limits2[i].Max)));
            }
        }

        public Series BaseSeries { get { return chart.Series.FindByName("Base"); } }
        public Series BaseSeries2 { get { return chart.Series.FindByName("Base2"); } }
        public Series SelectedSeries { get { return chart.Series.FindByName("Selected"); } }

        public Series UserMarkSeries { get { return chart.Series.FindByName("UserMark"); } }

        public bool UserMarkVisible { get { return UserMarkSeries.Enabled; } set { UserMarkSeries.Enabled = value; } }

        public string UserMarkLabelFormat
        {
            get { return _userMarkLabelFormat; }
            set
            {
                // The reset still runs with the current format, so the new format shows at the
                // next reset; if the reset throws, the new value is not stored.
                if (ResetUserMarkLabel())
                    _userMarkLabelFormat = value;
            }
        }

        private bool ResetUserMarkLabel()
        {
            try
            {
                ResetUserMarkYValue();
                // A format counts as a pattern only if it has a "{" and a "}" at index 2 or later,
                // as in "{0}"; otherwise it is shown literally. The label is empty while the top
                // point's Y is 0.
                UserMarkSeries.Points[1].Label = (0.0 == UserMarkSeries.Points[1].YValues[0]) ? "" : (_userMarkLabelFormat.IndexOf("{") >= 0 && _userMarkLabelFormat.IndexOf("}") >= 2) ? string.Format(_userMarkLabelFormat, UserMarkXValue) : _userMarkLabelFormat;
                return true;
            }
            catch (Exception) { }
            return false;
        }

        public double UserMarkXValue { 
            get 
            { 
                double value = UserMarkSeries.Points[0].XValue;
                return (UserMarkXValueZero >= value ? 0.0 : value); 
            } 
            // Clamps into the current X axis range and then up to the floor, so the mark can never
            // sit below 1e-15, even when the axis minimum is negative.
            set 
            {
                Axis axis = chart.ChartAreas[0].AxisX;
                double val = value;
                if (axis.Minimum > value) val = axis.Minimum;
                else if (axis.Maximum < value) val = axis.Maximum;
                if (val < UserMarkXValueZero) val = UserMarkXValueZero;
                UserMarkSeries.Points[0].XValue = UserMarkSeries.Points[1].XValue = val;
                ResetUserMarkLabel();
            }
        }

        /// <summary>
        /// Lifts the second mark point to the top of the Y axis; the first point keeps the Y value
        /// it was given.
        /// </summary>
        private void ResetUserMarkYValue()
        {
            UserMarkSeries.Points[1].YValues[0] = chart.ChartAreas[0].AxisY.Maximum;
        }

        public string UserMarkToolTip { get { return UserMarkSeries.Points[1].LabelToolTip; } set { UserMarkSeries.Points[1].LabelToolTip = value; } }

        /// <summary>
        /// Example: 21 base points give 21 bars, or 20 when _centerZero hides the last point.
        /// </summary>
        public int Intervals { get { return _centerZero ? BaseSeries.Points.Count - 1 : BaseSeries.Points.Count; } }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double[]> Hits { get { return _hits; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double[]> Hits2 { get { return _hits2; } }

        /// <summary>
        /// Bins each parameter's column over its corrected range and returns one count array per
        /// parameter, with limits.Count arrays in all.
        /// </summary>
        private static List<double[]> CalcHits(int intervals, List<double[]> data, List<lornetroFrequencyDiagram.Limit> limits, bool absolute)
        {
            List<double[]> values = new List<double[]>();
            for (int pi = 0; pi < limits.Count; pi++)
            {
                lornetroFrequencyDiagram.Limit limit = CorrectLimitCopy(limits[pi]);
                double interval = (limit.Max - limit.Min) / intervals;
                double[] counts = new double[intervals];
                for (int i = 0; i < data.Count; i++)
                {
                    double value = data[i][pi];
                    // NaN and infinite values are skipped but still count in data.Count when the
                    // counts are made relative.
                    if (Double.IsNaN(value) || Double.IsInfinity(value)) continue;
                    // The cast truncates toward zero. Example: range [0,10] with 5 bins gives a
                    // width of 2, so 3.9 goes to bin 1 and 10 gives index 5, which the next line
                    // moves into the last bin 4.
                    int ind = (int)((value - limit.Min) / interval);
                    if (ind >= counts.Length) ind = counts.Length - 1;
                    counts[ind] += 1.0;
                }
                // Relative counts divide by all rows, so 3 hits out of 12 rows become 0.25.
                if (!absolute)
                    for (int i = 0; i < counts.Length; i++)
                        counts[i] /= data.Count;
                values.Add(counts);
            }
            return values;
        }

        /// <summary>
        /// For the Item source type the raw values are binned; for any other type the precomputed
        /// steps are binned, still over _limitsUnion.
        /// </summary>
        private void CalcHits()
        {
            if (null != _values && _values.Count > 0)
                _hits = CalcHits(Intervals, (lornetroFrequencyDiagram.SourceTypes.Item == _sourceType) ? _values : _steps, _limitsUnion, _absolute);
            else
                _hits = new List<double[]>();
            if (null != _values2 && _values2.Count > 0)
                _hits2 = CalcHits(Intervals, (lornetroFrequencyDiagram.SourceTypes.Item == _sourceType) ? _values2 : _steps2, _limitsUnion, _absolute);
            else
                _hits2 = new List<double[]>();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double[]> Steps { get { return _steps; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<double[]> Steps2 { get { return _steps2; } }

        private void CalcSteps()
        {
            if (null != _values && _values.Count > 0)
                _steps = Utils.CalcSteps(_values, _paramNames.Count, true);
            else
                _steps = new List<double[]>();
            if (null != _values2 && _values2.Count > 0)
                _steps2 = Utils.CalcSteps(_values2, _paramNames.Count, true);
            else
                _steps2 = new List<double[]>();
        }

        public string AxisXTitle { get { return chart.ChartAreas[0].AxisX.Title; } set { chart.ChartAreas[0].AxisX.Title = value; } }

        public string AxisYTitle { get { return chart.ChartAreas[0].AxisY.Title; } set { chart.ChartAreas[0].AxisY.Title = value; } }

        /// <summary>
        /// Widens a zero-width range so that the bin width is not zero. Example: Min = Max = 5
        /// becomes [4.95, 5.05], and Min = Max = 0 becomes [-0.01, 0.01].
        /// </summary>
        private static lornetroFrequencyDiagram.Limit CorrectLimitCopy(lornetroFrequencyDiagram.Limit limit)
        {
            lornetroFrequencyDiagram.Limit result = limit.CreateCopy();
            if (limit.Min == limit.Max)
            {
                double q = 0.01;
                result.Min = (limit.Min == 0.0 ? -q : limit.Min - q * Math.Abs(limit.Min));
                result.Max = (result.Max == 0.0 ? q : limit.Max + q * Math.Abs(limit.Max));
            }
            return result;
        }

        int _selectedParam = -1;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedParam 
        { 
            get { return _selectedParam; }
            set 
            {
                // An unchanged index does nothing, which is why Clear sets _selectedParam to -1
                // before SetData assigns it.
                if (value == _selectedParam) return;
                // Redraw stays off while the axes and points change; the finally block turns it
                // back on even if a step throws.
                chart.SetRedraw(false);
                try
                {
                    ClearDiagrams(false);
                    // An out-of-range index leaves the chart zeroed and _selectedParam unchanged;
                    // this return skips the label reset at the end of the setter.
                    if (0 > value || value >= _paramNames.Count || _limitsUnion.Count < 0) return;
                    _selectedParam = value;
                    ChartArea area = chart.ChartAreas[0];
                    Series series = BaseSeries;
                    Series series2 = BaseSeries2;
                    Axis axisX = area.AxisX;
                    Axis axisY = area.AxisY;
                    int count = Intervals;

                    lornetroFrequencyDiagram.Limit limit = _limitsUnion[_selectedParam];
                    lornetroFrequencyDiagram.Limit lm = CorrectLimitCopy(limit);

                    double[] vals = (null != _hits && _hits.Count > 0) ? _hits[_selectedParam] : null;
                    double[] vals2 = (null != _hits2 && _hits2.Count > 0) ? _hits2[_selectedParam] : null;
                    double mn, mx;
                    // A missing set gives 0 for both ends, so the merged Y range below still
                    // covers zero.
                    if (null != vals && vals.Length > 0)
                        CalraTo.Utils.CalcMinMax(vals, out mn, out mx);
                    else
                        mn = mx = 0; 
                    double mn2, mx2;
                    if (null != vals2 && vals2.Length > 0)
                        CalraTo.Utils.CalcMinMax(vals2, out mn2, out mx2);
                    else
                        mn2 = mx2 = 0;
                    lornetroFrequencyDiagram.Limit hitsLimit = new lornetroFrequencyDiagram.Limit(Math.Min(mn, mn2), Math.Max(mx, mx2));
                    // Listeners get the corrected X range and the hit range before the axes are
                    // assigned.
                    RaiseOnUpdateView(lm, hitsLimit);

                    // Axis labels fall on every fourth bar width.
                    int divider = 4;
                    double miStep = lm.CalcStep(count);
                    axisX.Minimum = lm.Min;
                    axisX.Maximum = lm.Max;
                    axisX.Interval = miStep * divider;
                    axisY.Minimum = hitsLimit.Min;
                    axisY.Maximum = hitsLimit.Max;

                    // The Y span is truncated to whole units, so relative counts, which stay at or
                    // below 1, usually give 0 here and an Interval of 0, which leaves the spacing
                    // to the chart.
                    int maxTicks = Math.Abs((int)(axisY.Maximum) - (int)(axisY.Minimum));
                    int yStep = (0 != maxTicks) ? lornetroFrequencyDiagram.Limit.CalcStep(maxTicks, (maxTicks < 9) ? maxTicks : 5) : 0;
                    axisY.Interval = yStep;

                    DataPoint endDpx = series.Points[series.Points.Count - 1];
                    DataPoint endDpz = series2.Points[series2.Points.Count - 1];
                    // With a centred zero the extra last point is hidden in both series; otherwise
                    // it gets its series colours back from a previous hidden state.
                    if (_centerZero)
                    {
                        endDpx.Color = endDpz.Color = endDpx.BorderColor = endDpz.BorderColor = Color.Transparent;
                    }
                    else
                    {
                        endDpx.Color = series.Color;
                        endDpx.BorderColor = series.BorderColor;
                        endDpz.Color = series2.Color;
                        endDpz.BorderColor = series2.BorderColor;
                    }
                    double startX = 0.5;
                    for (int i = 0; i < count; i++)
                    {
                        // Bars sit at bin centres. Example: Min 0 and step 2 put bar 0 at X = 1
                        // and bar 1 at X = 3.
                        double xValue = lm.Min + (i + startX) * miStep;
                        series2.Points[i].XValue = series.Points[i].XValue = xValue;
                        series.Points[i].YValues[0] = (null != vals && vals.Length > 0) ? vals[i] : 0.0;
                        series2.Points[i].YValues[0] = (null != vals2 && vals2.Length > 0) ? vals2[i] : 0.0;
                    }
                    int labelDigits = nmShared.nmMathHelper.FirstSignificantDigitsPosition(axisX.Interval);
                    // The number of decimals in the X labels follows the size of the label
                    // interval.
                    axisX.LabelStyle.Format = "{F" + labelDigits.ToString() + "}";
                    // Counts are shown as whole numbers and fractions with one decimal.
                    axisY.LabelStyle.Format = (_absolute) ? "{F0}" : "{F1}";

                    // After the X axis changes, the user mark is pulled back inside the new range;
                    // the setter also refreshes its label.
                    if (UserMarkXValue > axisX.Maximum)
                        UserMarkXValue = axisX.Maximum;
                    else if (UserMarkXValue < axisX.Minimum)
                        UserMarkXValue = axisX.Minimum;

                }
                finally
                {
                    chart.SetRedraw(true);
                }

                // Runs after redraw is back on, so the mark's top point follows the new Y maximum.
                ResetUserMarkLabel();
            } 
        }

        public void SetData(List<string> paramNames, List<double[]> values, List<double[]> values2 = null, int selectedParam = 0, lornetroFrequencyDiagram.SourceTypes sourceType = lornetroFrequencyDiagram.SourceTypes.Item, bool centerZero = false, bool absolute = true)
        {
            Clear(false);
            // Only the first row's length is checked against the parameter names; on any failed
            // check the control stays cleared.
            if (null == values || null == paramNames || values.Count == 0 || paramNames.Count == 0 || values[0].Length != paramNames.Count)
                return;
            _sourceType = sourceType;
            _centerZero = centerZero;
            _absolute = absolute;
            _paramNames = paramNames;
            _values = values;
            _values2 = values2;
            // The order matters: limits use the steps, and hits use both the limits and the steps.
            CalcSteps();
            CalcLimits();
            CalcHits();

            // Always redraws, since Clear has set _selectedParam to -1, unless the caller passes
            // -1.
            SelectedParam = selectedParam;
            // Bar widths depend on Intervals, so they are refreshed once the data are in.
            chart_Resize(chart, EventArgs.Empty);
        }

        public void SetRedraw(bool redraw)
        {
            chart.SetRedraw(redraw);
        }

        public delegate void OnUpdateViewEventHandler(object sender, int selectedParam, lornetroFrequencyDiagram.Limit limitX, lornetroFrequencyDiagram.Limit limitY);
        public event OnUpdateViewEventHandler OnUpdateView;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes the currently selected
        /// parameter index.
        /// </summary>
        private void RaiseOnUpdateView(lornetroFrequencyDiagram.Limit limitX, lornetroFrequencyDiagram.Limit limitY)
        {
            if (null == OnUpdateView)
                return;
            OnUpdateView(this, _selectedParam, limitX, limitY);
        }

        private void chart_Resize(object sender, EventArgs e)
        {
            // InnerPlotPosition.Width is a percentage of the chart, so an 800-pixel chart with 90
            // gives 720 pixels of plot.
            double widthInPixel = chart.Width * chart.ChartAreas[0].InnerPlotPosition.Width / 100;
            // Example: 720 pixels and 24 bars give 29-pixel bars, one pixel less than the slot to
            // leave a gap; a width of zero or less leaves the previous setting unchanged.
            int pointWidth = (int)(widthInPixel / Intervals) - 1;
            if (0 >= pointWidth)
                return;
            // PixelPointWidth is the chart's custom property for a fixed bar width in pixels, set
            // to the same value on both base series.
            BaseSeries["PixelPointWidth"] = BaseSeries2["PixelPointWidth"] = pointWidth.ToString();
        }

        /// <summary>
        /// A chart that was hidden may have a zero-sized plot, so the width is recomputed when it
        /// becomes visible.
        /// </summary>
        private void chart_VisibleChanged(object sender, EventArgs e)
        {
            chart_Resize(chart, EventArgs.Empty);
        }
    }
}
