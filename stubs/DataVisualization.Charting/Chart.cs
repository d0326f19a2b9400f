// Stand-in for the chart control of System.Windows.Forms.DataVisualization.Charting (MS Chart), whose Mono build
// lacks types that SIGMAlicServer's LicStatGraphCtl uses. Only the members that it calls, drawn plainly with GDI+:
// one chart area with its X, Y and Y2 axes (range, interval grid, custom labels, titles) and line / step-line series
// whose points may colour the segment that ends at them (Transparent hides it).
// For nmGraphs' nmGraphPainterCtl also radar series: spokes with custom labels, circle or polygon rings of the Y
// axis, series drawn as lines or filled areas ("RadarDrawingStyle"), value labels, point markers and titles.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AxisEnabled { Auto, True, False }

    public enum SeriesChartType { Point, FastPoint, Bubble, Line, Spline, StepLine, FastLine, Bar, StackedBar, StackedBar100, Column, Radar }

    public enum MarkerStyle { None, Square, Circle, Diamond, Triangle, Cross, Star4, Star5, Star6, Star10 }

    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    public partial class LabelStyle
    {
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
    }

    public partial class Grid
    {
        public Color LineColor { get; set; } = Color.Black;
    }

    public partial class TickMark : Grid
    {
        public bool Enabled { get; set; } = true;
    }

    public class CustomLabel
    {
        public CustomLabel() { }
        public CustomLabel(double fromPosition, double toPosition, string text) : this()
        {
            FromPosition = fromPosition;
            ToPosition = toPosition;
            Text = text;
        }

        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; } = "";
        public Color ForeColor { get; set; } = Color.Empty;
    }

    public class CustomLabelsCollection : Collection<CustomLabel>
    {
        public CustomLabel Add(double fromPosition, double toPosition, string text)
        {
            var label = new CustomLabel(fromPosition, toPosition, text);
            Add(label);
            return label;
        }
    }

    public partial class Axis
    {
        public AxisEnabled Enabled { get; set; }
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public Color TitleForeColor { get; set; } = Color.Black;
        public Color LineColor { get; set; } = Color.Black;
        public int LabelAutoFitMaxFontSize { get; set; } = 10;
        public int LabelAutoFitMinFontSize { get; set; } = 6;
        public LabelStyle LabelStyle { get; set; } = new LabelStyle();
        public Grid MajorGrid { get; set; } = new Grid();
        public Grid MinorGrid { get; set; } = new Grid();
        public TickMark MajorTickMark { get; set; } = new TickMark();
        public CustomLabelsCollection CustomLabels { get; } = new CustomLabelsCollection();
    }

    public partial class ChartArea
    {
        public string Name { get; set; } = "";
        public Color BorderColor { get; set; } = Color.Black;
        public Axis AxisX { get; } = new Axis();
        public Axis AxisX2 { get; } = new Axis() { Enabled = AxisEnabled.False };
        public Axis AxisY { get; } = new Axis();
        public Axis AxisY2 { get; } = new Axis() { Enabled = AxisEnabled.False };
    }

    public partial class Legend
    {
        public string Name { get; set; } = "";
        public bool Enabled { get; set; } = true;
    }

    public partial class DataPoint
    {
        public DataPoint() { }
        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new double[] { yValue };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[] { 0 };
        public Color Color { get; set; } = Color.Empty;
        public Color LabelBackColor { get; set; }
        public Color LabelBorderColor { get; set; }
        public string Label { get; set; } = "";
        public Color LabelForeColor { get; set; } = Color.Black;
        public MarkerStyle MarkerStyle { get; set; }
        public Color MarkerColor { get; set; } = Color.Empty;
        public int MarkerSize { get; set; } = 5;
        /// <summary>The category of a point added by AddXY with a non-numeric X (a radar spoke).</summary>
        public string AxisLabel { get; set; } = "";
    }

    public partial class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>A non-numeric X is kept as the point's axis label; X is then the point's position.</summary>
        public int AddXY(object xValue, double yValue)
        {
            bool numeric = xValue is IConvertible && !(xValue is string) && !(xValue is DateTime);
            var p = new DataPoint(numeric ? Convert.ToDouble(xValue) : Count, yValue) { AxisLabel = numeric ? "" : Convert.ToString(xValue) };
            Add(p);
            return Count - 1;
        }
    }

    public partial class Title
    {
        public Title() { }
        public Title(string text) { Text = text; }
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 8f);
        public Color ForeColor { get; set; } = Color.Black;
        public bool IsDockedInsideChartArea { get; set; }
    }

    public partial class Series
    {
        public Series() { }
        public Series(string name) : this() { Name = name; }
        public Series(string name, int yValues) : this(name) { }

        public string Name { get; set; } = "";
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public Color Color { get; set; } = Color.SteelBlue;
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; } = 1;
        public Color LabelBackColor { get; set; }
        public Color LabelBorderColor { get; set; }
        public int LabelBorderWidth { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
        public DataPointCollection Points { get; } = new DataPointCollection();

        private readonly Dictionary<string, string> _attributes = new Dictionary<string, string>();

        /// <summary>Custom attributes of the series, e.g. "RadarDrawingStyle" (Area/Line), "AreaDrawingStyle" (Circle/Polygon).</summary>
        public string this[string name]
        {
            get { string v; return _attributes.TryGetValue(name, out v) ? v : null; }
            set { _attributes[name] = value; }
        }
    }

    /// <summary>A collection of the chart that has it redrawn when it changes.</summary>
    public partial class ChartCollection<T> : Collection<T>
    {
        private readonly Control _owner;

        public ChartCollection(Control owner) { _owner = owner; }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); _owner.Invalidate(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); _owner.Invalidate(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); _owner.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); _owner.Invalidate(); }
    }

    public class TitleCollection : ChartCollection<Title>
    {
        public TitleCollection(Control owner) : base(owner) { }

        public Title Add(string name)
        {
            var title = new Title { Name = name };
            Add(title);
            return title;
        }
    }

    public partial class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.White;
            ChartAreas = new ChartCollection<ChartArea>(this);
            Legends = new ChartCollection<Legend>(this);
            Series = new ChartCollection<Series>(this);
            Titles = new TitleCollection(this);
        }

        public ChartCollection<ChartArea> ChartAreas { get; }
        public ChartCollection<Legend> Legends { get; }
        public ChartCollection<Series> Series { get; }
        public TitleCollection Titles { get; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0) return;
            ChartArea area = ChartAreas[0];
            Graphics g = e.Graphics;
            if (Series.Any(s => s.ChartType == SeriesChartType.Radar) || Titles.Count > 0)
            {
                DrawRadar(g, area);
                return;
            }
            Rectangle plot = new Rectangle(70, 10, Math.Max(10, Width - 140), Math.Max(10, Height - 60));

            double xMin, xMax, yMin, yMax, y2Min, y2Max;
            Range(area.AxisX, Series.SelectMany(s => s.Points).Select(p => p.XValue), out xMin, out xMax);
            Range(area.AxisY, Series.SelectMany(s => s.Points).Select(p => p.YValues[0]), out yMin, out yMax);
            Range(area.AxisY2, new double[] { yMin, yMax }, out y2Min, out y2Max);
            ApplyZoomAndPixels(area, plot, ref xMin, ref xMax, ref yMin, ref yMax);
            Func<double, float> X = v => plot.Left + (float)((v - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> Y = v => plot.Bottom - (float)((v - yMin) / (yMax - yMin) * plot.Height);
            Func<double, float> Y2 = v => plot.Bottom - (float)((v - y2Min) / (y2Max - y2Min) * plot.Height);

            using (Font font = new Font(Font.FontFamily, Math.Max(6, Math.Min(area.AxisX.LabelAutoFitMaxFontSize, 8))))
            {
                // grids and labels
                DrawGridX(g, area.AxisX, plot, xMin, xMax, X, font);
                DrawGridY(g, area.AxisY, plot, yMin, yMax, Y, font, false);
                if (area.AxisY2.Enabled == AxisEnabled.True)
                    DrawGridY(g, area.AxisY2, plot, y2Min, y2Max, Y2, font, true);

                using (Pen pen = new Pen(area.BorderColor))
                    g.DrawRectangle(pen, plot);

                // series
                g.SetClip(plot);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (Series s in Series.Where(x => x.Enabled && x.ChartType != SeriesChartType.Point))
                    for (int i = 1; i < s.Points.Count; i++)
                    {
                        Color color = s.Points[i].Color.IsEmpty ? s.Color : s.Points[i].Color;
                        if (color.A == 0) continue;
                        DataPoint p0 = s.Points[i - 1], p1 = s.Points[i];
                        using (Pen pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                        {
                            if (s.ChartType == SeriesChartType.StepLine)
                                g.DrawLines(pen, new PointF[] { new PointF(X(p0.XValue), Y(p0.YValues[0])), new PointF(X(p1.XValue), Y(p0.YValues[0])), new PointF(X(p1.XValue), Y(p1.YValues[0])) });
                            else
                                g.DrawLine(pen, X(p0.XValue), Y(p0.YValues[0]), X(p1.XValue), Y(p1.YValues[0]));
                        }
                    }
                DrawMarkers(g, X, Y);
                g.ResetClip();

                // titles
                using (Brush brush = new SolidBrush(area.AxisX.TitleForeColor))
                {
                    SizeF size = g.MeasureString(area.AxisX.Title ?? "", area.AxisX.TitleFont);
                    g.DrawString(area.AxisX.Title ?? "", area.AxisX.TitleFont, brush, plot.Left + (plot.Width - size.Width) / 2, plot.Bottom + 22);
                }
                using (Brush brush = new SolidBrush(area.AxisY.TitleForeColor))
                {
                    var state = g.Save();
                    SizeF size = g.MeasureString(area.AxisY.Title ?? "", area.AxisY.TitleFont);
                    g.TranslateTransform(4, plot.Top + (plot.Height + size.Width) / 2);
                    g.RotateTransform(-90);
                    g.DrawString(area.AxisY.Title ?? "", area.AxisY.TitleFont, brush, 0, 0);
                    g.Restore(state);
                }
            }
            OnPostPaint(new ChartPaintEventArgs(this, g, this));
        }

        /// <summary>
        /// A radar: one spoke per point (labelled by the X axis' custom labels), rings at the Y axis'
        /// steps (circles, or polygons when a series says "AreaDrawingStyle" = "Polygon"), each series
        /// a closed line or a filled area ("RadarDrawingStyle" = "Area"), then the titles.
        /// </summary>
        private void DrawRadar(Graphics g, ChartArea area)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int spokes = Series.Select(s => s.Points.Count).DefaultIfEmpty(0).Max();
            double min, max;
            Range(area.AxisY, Series.SelectMany(s => s.Points).Select(p => p.YValues[0]), out min, out max);
            PointF c = new PointF(Width / 2f, Height / 2f);
            float radius = Math.Max(10, Math.Min(Width, Height) / 2f - 60);
            Func<int, double, PointF> P = (j, v) =>
            {
                double a = -Math.PI / 2 + 2 * Math.PI * j / Math.Max(1, spokes);
                float r = (float)((v - min) / (max - min) * radius);
                return new PointF(c.X + r * (float)Math.Cos(a), c.Y + r * (float)Math.Sin(a));
            };
            bool polygon = Series.Any(s => s["AreaDrawingStyle"] == "Polygon");

            using (Pen grid = new Pen(area.AxisY.MajorGrid.LineColor))
            using (Brush label = new SolidBrush(area.AxisY.LabelStyle.ForeColor))
            {
                foreach (double v in Steps(area.AxisY, min, max))
                {
                    if (polygon && spokes > 2)
                        g.DrawPolygon(grid, Enumerable.Range(0, spokes).Select(j => P(j, v)).ToArray());
                    else
                    {
                        float r = (float)((v - min) / (max - min) * radius);
                        g.DrawEllipse(grid, c.X - r, c.Y - r, 2 * r, 2 * r);
                    }
                    PointF at = P(0, v);
                    g.DrawString(v.ToString("0.##"), area.AxisY.LabelStyle.Font, label, at.X + 2, at.Y - area.AxisY.LabelStyle.Font.Height / 2f);
                }
                for (int j = 0; j < spokes; j++)
                {
                    g.DrawLine(grid, c, P(j, max));
                    CustomLabel cl = area.AxisX.CustomLabels.FirstOrDefault(l => l.FromPosition <= j && j <= l.ToPosition);
                    string text = cl != null ? cl.Text : Series.Select(s => j < s.Points.Count ? s.Points[j].AxisLabel : "").FirstOrDefault(t => !string.IsNullOrEmpty(t));
                    using (Brush brush = new SolidBrush(cl != null && !cl.ForeColor.IsEmpty ? cl.ForeColor : area.AxisX.LabelStyle.ForeColor))
                    {
                        PointF at = P(j, max + (max - min) * 0.08);
                        DrawCentered(g, text, Font, brush, at.X, at.Y);
                    }
                }
            }

            foreach (Series s in Series.Where(x => x.ChartType == SeriesChartType.Radar && x.Points.Count > 0))
            {
                PointF[] pts = Enumerable.Range(0, s.Points.Count).Select(j => P(j, s.Points[j].YValues[0])).ToArray();
                if (s["RadarDrawingStyle"] == "Area" && pts.Length > 2)
                    using (Brush fill = new SolidBrush(s.Color))
                        g.FillPolygon(fill, pts);
                Color border = s.BorderColor.IsEmpty ? s.Color : s.BorderColor;
                using (Pen pen = new Pen(border, Math.Max(1, s.BorderWidth)))
                {
                    if (s.BorderDashStyle == ChartDashStyle.Dot) pen.DashStyle = DashStyle.Dot;
                    if (pts.Length > 2) g.DrawPolygon(pen, pts);
                    else if (pts.Length == 2) g.DrawLine(pen, pts[0], pts[1]);
                }
                for (int j = 0; j < pts.Length; j++)
                {
                    DataPoint p = s.Points[j];
                    if (p.MarkerStyle != MarkerStyle.None)
                        using (Pen pen = new Pen(p.MarkerColor.IsEmpty ? border : p.MarkerColor, 2))
                        {
                            float m = p.MarkerSize / 2f;
                            g.DrawLine(pen, pts[j].X - m, pts[j].Y - m, pts[j].X + m, pts[j].Y + m);
                            g.DrawLine(pen, pts[j].X - m, pts[j].Y + m, pts[j].X + m, pts[j].Y - m);
                        }
                    if (s.IsValueShownAsLabel && !string.IsNullOrEmpty(p.Label))
                        using (Brush brush = new SolidBrush(p.LabelForeColor))
                            g.DrawString(p.Label, Font, brush, pts[j].X + 3, pts[j].Y + 3);
                }
            }

            float y = 4;
            foreach (Title t in Titles)
                using (Brush brush = new SolidBrush(t.ForeColor))
                {
                    SizeF size = g.MeasureString(t.Text ?? "", t.Font);
                    g.DrawString(t.Text ?? "", t.Font, brush, (Width - size.Width) / 2, y);
                    y += size.Height;
                }
        }

        /// <summary>The axis range: its Minimum/Maximum, else the values' range.</summary>
        private static void Range(Axis axis, IEnumerable<double> values, out double min, out double max)
        {
            double[] v = values.Where(d => !double.IsNaN(d) && !double.IsInfinity(d)).ToArray();
            min = !double.IsNaN(axis.Minimum) ? axis.Minimum : (v.Length > 0 ? Math.Min(0, v.Min()) : 0);
            max = !double.IsNaN(axis.Maximum) ? axis.Maximum : (v.Length > 0 ? v.Max() + 1 : 1);
            if (max <= min) max = min + 1;
        }

        private static IEnumerable<double> Steps(Axis axis, double min, double max)
        {
            double interval = axis.Interval > 0 ? axis.Interval : (max - min) / 10;
            for (int i = 0; i <= 1000 && min + i * interval <= max + 1e-9; i++)
                yield return min + i * interval;
        }

        private static void DrawGridX(Graphics g, Axis axis, Rectangle plot, double min, double max, Func<double, float> X, Font font)
        {
            using (Pen pen = new Pen(axis.MajorGrid.LineColor))
            using (Brush brush = new SolidBrush(axis.LabelStyle.ForeColor))
            {
                foreach (double v in Steps(axis, min, max))
                {
                    g.DrawLine(pen, X(v), plot.Top, X(v), plot.Bottom);
                    if (axis.CustomLabels.Count == 0)
                        DrawCentered(g, v.ToString("0.##"), font, brush, X(v), plot.Bottom + 8);
                }
                foreach (CustomLabel label in axis.CustomLabels)
                    DrawCentered(g, label.Text, font, brush, X((label.FromPosition + label.ToPosition) / 2), plot.Bottom + 8);
            }
        }

        private static void DrawGridY(Graphics g, Axis axis, Rectangle plot, double min, double max, Func<double, float> Y, Font font, bool right)
        {
            using (Pen pen = new Pen(axis.MajorGrid.LineColor))
            using (Brush brush = new SolidBrush(axis.LabelStyle.ForeColor))
            {
                foreach (double v in Steps(axis, min, max))
                {
                    if (!right) g.DrawLine(pen, plot.Left, Y(v), plot.Right, Y(v));
                    if (axis.CustomLabels.Count == 0)
                        DrawBeside(g, v.ToString("0.##"), font, brush, plot, Y(v), right);
                }
                foreach (CustomLabel label in axis.CustomLabels)
                    DrawBeside(g, label.Text, font, brush, plot, Y((label.FromPosition + label.ToPosition) / 2), right);
            }
        }

        private static void DrawCentered(Graphics g, string text, Font font, Brush brush, float x, float y)
        {
            SizeF size = g.MeasureString(text ?? "", font);
            g.DrawString(text ?? "", font, brush, x - size.Width / 2, y - size.Height / 2);
        }

        private static void DrawBeside(Graphics g, string text, Font font, Brush brush, Rectangle plot, float y, bool right)
        {
            SizeF size = g.MeasureString(text ?? "", font);
            g.DrawString(text ?? "", font, brush, right ? plot.Right + 3 : plot.Left - size.Width - 3, y - size.Height / 2);
        }
    }
}
