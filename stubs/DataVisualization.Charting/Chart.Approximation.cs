// Stand-in for MS Chart, continued: the members that SelteRex (the approximation program) calls - named
// elements of the collections, point and series styles (markers, custom properties, tooltips, tags), the
// scale view (zoom), the hit test, cursors, and the paint events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartElementType { Nothing, DataPoint, PlottingArea, Axis, Legend, Title, Gridlines, TickMarks, AxisLabels, LegendItem }

    public class AxisScaleView
    {
        internal Axis Axis;
        public bool Zoomable { get; set; } = true;
        public double Position { get; set; } = double.NaN;
        public double Size { get; set; } = double.NaN;
        public bool IsZoomed { get { return !double.IsNaN(Position) && !double.IsNaN(Size); } }
        public double ViewMinimum { get { return IsZoomed ? Position : Axis.Minimum; } }
        public double ViewMaximum { get { return IsZoomed ? Position + Size : Axis.Maximum; } }
        public void Zoom(double viewStart, double viewEnd) { Position = Math.Min(viewStart, viewEnd); Size = Math.Abs(viewEnd - viewStart); }
        public void ZoomReset(int numberOfViews) { Position = Size = double.NaN; }
        public void ZoomReset() { ZoomReset(0); }
    }

    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; set; }
        public Series Series { get; set; }
        public int PointIndex { get; set; } = -1;
        public ChartArea ChartArea { get; set; }
        public Axis Axis { get; set; }
        public object Object { get; set; }
    }

    public class ChartPaintEventArgs : EventArgs
    {
        public ChartPaintEventArgs(Chart chart, Graphics graphics, object element) { Chart = chart; Graphics = graphics; ChartElement = element; }
        public Chart Chart { get; }
        public Graphics Graphics { get; }
        public object ChartElement { get; }
        public ChartGraphics ChartGraphics { get { return new ChartGraphics(Graphics); } }
    }

    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(Axis axis) { Axis = axis; }
        public Axis Axis { get; }
    }

    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds, NotSet }

    [Flags]
    public enum LabelAutoFitStyles { None = 0, IncreaseFont = 1, DecreaseFont = 2, StaggeredLabels = 4, LabelsAngleStep30 = 8, LabelsAngleStep45 = 16, LabelsAngleStep90 = 32, WordWrap = 64 }

    public enum TextOrientation { Auto, Horizontal, Rotated90, Rotated270, Stacked }

    public enum ChartValueType { Auto, Double, Single, Int32, Int64, UInt32, UInt64, String, DateTime, Date, Time, DateTimeOffset }

    public enum TickMarkStyle { None, OutsideArea, InsideArea, AcrossAxis }

    [Flags]
    public enum AreaAlignmentOrientations { None = 0, Vertical = 1, Horizontal = 2, All = 3 }

    /// <summary>A position in percents of the chart (or of the chart area for its inner plot).</summary>
    public class ElementPosition
    {
        public bool Auto { get; set; } = true;
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; } = 100;
        public float Height { get; set; } = 100;
    }

    public class Cursor
    {
        public DateTimeIntervalType IntervalType { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
    }

    /// <summary>The graphics of a paint event.</summary>
    public class ChartGraphics
    {
        public ChartGraphics(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    public partial class Grid
    {
        public bool Enabled { get; set; } = true;
        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public partial class TickMark
    {
        public TickMarkStyle TickMarkStyle { get; set; } = TickMarkStyle.OutsideArea;
    }

    public partial class LabelStyle
    {
        public string Format { get; set; } = "";
        public DateTimeIntervalType IntervalType { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public partial class Axis
    {
        public Axis() { ScaleView = new AxisScaleView { Axis = this }; }
        internal float PixelFrom, PixelTo;
        internal double ShownMin = 0, ShownMax = 1;
        public AxisScaleView ScaleView { get; }
        public TickMark MinorTickMark { get; set; } = new TickMark { Enabled = false };
        public TextOrientation TextOrientation { get; set; }
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }
        public bool IsLabelAutoFit { get; set; } = true;
        public bool IsStartedFromZero { get; set; } = true;
        public float MaximumAutoSize { get; set; } = 75;
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public DateTimeIntervalType IntervalOffsetType { get; set; }

        /// <summary>The pixel of a value, by the range last drawn.</summary>
        public double ValueToPixelPosition(double value)
        {
            return PixelFrom + (value - ShownMin) / (ShownMax - ShownMin) * (PixelTo - PixelFrom);
        }

        public double PixelPositionToValue(double position)
        {
            return ShownMin + (position - PixelFrom) / (PixelTo - PixelFrom) * (ShownMax - ShownMin);
        }
    }

    public partial class ChartArea
    {
        public ChartArea() { }
        public ChartArea(string name) { Name = name; }
        public ElementPosition Position { get; } = new ElementPosition();
        public ElementPosition InnerPlotPosition { get; } = new ElementPosition();
        public Color BackColor { get; set; } = Color.Transparent;
        public AreaAlignmentOrientations AlignmentOrientation { get; set; }
        public string AlignWithChartArea { get; set; } = "";
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
    }

    public partial class DataPoint
    {
        private readonly Dictionary<string, string> _custom = new Dictionary<string, string>();
        public object Tag { get; set; }
        public string ToolTip { get; set; } = "";
        public string LabelToolTip { get; set; } = "";
        public string LabelFormat { get; set; } = "";
        public int LabelAngle { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public bool IsEmpty { get; set; }
        public Color BorderColor { get; set; } = Color.Empty;
        public Color MarkerBorderColor { get; set; } = Color.Empty;
        public int MarkerBorderWidth { get; set; } = 1;
        public void SetCustomProperty(string name, string value) { _custom[name] = value; }
        public string GetCustomProperty(string name) { string v; return _custom.TryGetValue(name, out v) ? v : null; }
        public bool IsCustomPropertySet(string name) { return _custom.ContainsKey(name); }
    }

    public partial class Series
    {
        private readonly Dictionary<string, string> _custom = new Dictionary<string, string>();
        public bool Enabled { get; set; } = true;
        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; } = Color.Empty;
        public Color MarkerBorderColor { get; set; } = Color.Empty;
        public int MarkerBorderWidth { get; set; } = 1;
        public Color ShadowColor { get; set; }
        public string Label { get; set; } = "";
        public string LabelFormat { get; set; } = "";
        public string LabelToolTip { get; set; } = "";
        public string ToolTip { get; set; } = "";
        public object Tag { get; set; }
        public ChartValueType XValueType { get; set; }
        public ChartValueType YValueType { get; set; }
        public string CustomProperties { get; set; } = "";
        public void SetCustomProperty(string name, string value) { _custom[name] = value; }
        public string GetCustomProperty(string name) { string v; return _custom.TryGetValue(name, out v) ? v : null; }
        public bool IsCustomPropertySet(string name) { return _custom.ContainsKey(name); }
    }

    public partial class Chart
    {
        public Color BorderlineColor { get; set; }
        public int BorderlineWidth { get; set; } = 1;
        public ChartDashStyle BorderlineDashStyle { get; set; } = ChartDashStyle.NotSet;
        public Color BackSecondaryColor { get; set; }

        public event EventHandler<ChartPaintEventArgs> PostPaint;
        public event EventHandler<ViewEventArgs> AxisViewChanged;

        protected virtual void OnPostPaint(ChartPaintEventArgs e) { PostPaint?.Invoke(this, e); }
        internal void RaiseAxisViewChanged(Axis axis) { AxisViewChanged?.Invoke(this, new ViewEventArgs(axis)); }

        /// <summary>A zoomed axis shows its view; the axes remember the pixels of the range drawn (for ValueToPixelPosition).</summary>
        private static void ApplyZoomAndPixels(ChartArea area, Rectangle plot, ref double xMin, ref double xMax, ref double yMin, ref double yMax)
        {
            if (area.AxisX.ScaleView.IsZoomed) { xMin = area.AxisX.ScaleView.Position; xMax = xMin + Math.Max(area.AxisX.ScaleView.Size, 1e-12); }
            if (area.AxisY.ScaleView.IsZoomed) { yMin = area.AxisY.ScaleView.Position; yMax = yMin + Math.Max(area.AxisY.ScaleView.Size, 1e-12); }
            area.AxisX.PixelFrom = plot.Left; area.AxisX.PixelTo = plot.Right; area.AxisX.ShownMin = xMin; area.AxisX.ShownMax = xMax;
            area.AxisY.PixelFrom = plot.Bottom; area.AxisY.PixelTo = plot.Top; area.AxisY.ShownMin = yMin; area.AxisY.ShownMax = yMax;
        }

        /// <summary>The markers of the enabled series: the point's style, else the series' (a point series draws circles by default).</summary>
        private void DrawMarkers(Graphics g, Func<double, float> X, Func<double, float> Y)
        {
            foreach (Series s in Series.Where(x => x.Enabled))
                foreach (DataPoint p in s.Points)
                {
                    if (p.IsEmpty || p.YValues.Length == 0 || double.IsNaN(p.XValue) || double.IsNaN(p.YValues[0])) continue;
                    var style = p.MarkerStyle != MarkerStyle.None ? p.MarkerStyle : s.MarkerStyle;
                    if (style == MarkerStyle.None && s.ChartType == SeriesChartType.Point) style = MarkerStyle.Circle;
                    if (style == MarkerStyle.None) continue;
                    Color color = !p.MarkerColor.IsEmpty ? p.MarkerColor : !s.MarkerColor.IsEmpty ? s.MarkerColor : s.Color;
                    Color border = !p.MarkerBorderColor.IsEmpty ? p.MarkerBorderColor : s.MarkerBorderColor;
                    int size = p.MarkerSize != 5 ? p.MarkerSize : s.MarkerSize;
                    float x = X(p.XValue), y = Y(p.YValues[0]), h = size / 2f;
                    var r = new RectangleF(x - h, y - h, size, size);
                    PointF[] poly = style == MarkerStyle.Diamond ? new[] { new PointF(x, y - h), new PointF(x + h, y), new PointF(x, y + h), new PointF(x - h, y) }
                        : style == MarkerStyle.Triangle ? new[] { new PointF(x, y - h), new PointF(x + h, y + h), new PointF(x - h, y + h) } : null;
                    using (var brush = new SolidBrush(color))
                    {
                        if (poly != null) g.FillPolygon(brush, poly);
                        else if (style == MarkerStyle.Square) g.FillRectangle(brush, r);
                        else g.FillEllipse(brush, r);
                    }
                    if (!border.IsEmpty && border.A > 0 && p.MarkerBorderWidth > 0)
                        using (var pen = new Pen(border, Math.Max(s.MarkerBorderWidth, p.MarkerBorderWidth)))
                        {
                            if (poly != null) g.DrawPolygon(pen, poly);
                            else if (style == MarkerStyle.Square) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                            else g.DrawEllipse(pen, r);
                        }
                }
        }

        /// <summary>The element at a pixel: a point of a series (the last drawn on top wins), the plotting area or nothing.</summary>
        public HitTestResult HitTest(int x, int y)
        {
            if (ChartAreas.Count == 0) return new HitTestResult();
            var area = ChartAreas[0];
            for (int si = Series.Count - 1; si >= 0; si--)
            {
                var s = Series[si];
                if (!s.Enabled) continue;
                int r = Math.Max(3, s.MarkerSize / 2 + 2);
                for (int i = s.Points.Count - 1; i >= 0; i--)
                {
                    var p = s.Points[i];
                    if (p.IsEmpty || p.YValues.Length == 0) continue;
                    if (Math.Abs(area.AxisX.ValueToPixelPosition(p.XValue) - x) <= r && Math.Abs(area.AxisY.ValueToPixelPosition(p.YValues[0]) - y) <= r)
                        return new HitTestResult { ChartElementType = ChartElementType.DataPoint, Series = s, PointIndex = i, ChartArea = area, Object = p };
                }
            }
            bool inside = x >= area.AxisX.PixelFrom && x <= area.AxisX.PixelTo && y <= area.AxisY.PixelFrom && y >= area.AxisY.PixelTo;
            return new HitTestResult { ChartElementType = inside ? ChartElementType.PlottingArea : ChartElementType.Nothing, ChartArea = inside ? area : null };
        }
    }

    public partial class ChartCollection<T>
    {
        static string NameOf(T item) { return item == null ? null : item.GetType().GetProperty("Name")?.GetValue(item) as string; }

        public T FindByName(string name) { return this.FirstOrDefault(x => NameOf(x) == name); }

        public T this[string name]
        {
            get
            {
                var item = FindByName(name);
                if (item == null) throw new ArgumentException("No chart element named '" + name + "'.");
                return item;
            }
        }

        public int IndexOf(string name) { for (int i = 0; i < Count; i++) if (NameOf(this[i]) == name) return i; return -1; }
    }
}
