// Written for SelteRex (the files use it under the names lornetroChartCtl/iosoChartCtl and no part holds it):
// one chart of the chart area: the source points (base series), the settings the main window keeps per chart
// (parameters on the axes, filling mode, point styles) and the hit test of the points under the mouse.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelteRex
{
    public class lornetroChartCtl : iosoChartBaseCtl
    {
        public enum ChartFillingModes { BasePoints, RangeSplit, RangeCombined, PointSplit }

        public enum AutoAxisesModes { SourceData, InterpolationResult, CurrentFunction, Manual }

        public delegate void HitTestOnClickEventHandler(object sender, HitTestResult hti);
        public event HitTestOnClickEventHandler HitTestOnClick;

        public class PointProperties
        {
            public MarkerStyle Style = MarkerStyle.Circle;
            public Color Color = Color.Blue;
            public int Size = 7;
            public Color BorderColor = Color.Black;
            public int BorderWidth = 1;

            public PointProperties CreateCopy() { return (PointProperties)MemberwiseClone(); }

            public void CopyTo(PointProperties dst)
            {
                dst.Style = Style; dst.Color = Color; dst.Size = Size; dst.BorderColor = BorderColor; dst.BorderWidth = BorderWidth;
            }
        }

        public class BasePointsProperties
        {
            public PointProperties General = new PointProperties();
            public PointProperties Selected = new PointProperties { Color = Color.Red, Size = 9 };
            public PointProperties Pareto = new PointProperties { Color = Color.Green, Style = MarkerStyle.Diamond, Size = 9 };

            public BasePointsProperties CreateCopy()
            {
                return new BasePointsProperties { General = General.CreateCopy(), Selected = Selected.CreateCopy(), Pareto = Pareto.CreateCopy() };
            }
        }

        public class ChartSettings
        {
            public int ParamIndexX = -1;
            public int ParamIndexY = -1;
            public int XSteps = 50;
            public int HistoryLineAmount = 1;
            public AutoAxisesModes AutoAxisesMode = AutoAxisesModes.SourceData;
            public ChartFillingModes InterpolationLineStyle = ChartFillingModes.BasePoints;
            public BasePointsProperties BasePointsProps = new BasePointsProperties();
        }

        /// <summary>A point of a series found under the mouse.</summary>
        public class HitTestPoint
        {
            public Series Series;
            public int Index;
            public HitTestPoint(Series series, int index) { Series = series; Index = index; }
            public DataPoint Point { get { return Series.Points[Index]; } }
        }

        ChartSettings _settings = new ChartSettings();
        Point _lastMouse;
        object _currentTagPoint;

        public lornetroChartCtl()
        {
            ChartAreas.Add(new ChartArea("Default"));
            Series.Add(new Series("Base") { ChartType = SeriesChartType.Point, ChartArea = "Default" });
            Series.Add(new Series("Selection") { ChartType = SeriesChartType.Point, ChartArea = "Default", Enabled = false });
            UpdateGeneralPointsDrawStyle();
            UpdateSelectedPointDrawStyle();
            AxisViewChanged += RememberZoom;
        }

        /// <summary>The chart itself (callers reach the series and areas through it).</summary>
        public iosoChartBaseCtl Chart { get { return this; } }

        /// <summary>The series that marks the base point of the current row.</summary>
        public Series SelectionSeries { get { return Series["Selection"]; } }

        public Series AddSeries(string name)
        {
            var series = new Series(name) { ChartArea = Area.Name };
            Series.Add(series);
            return series;
        }

        /// <summary>The call index (the Tag of the base point) of the current row.</summary>
        public object CurrentTagPoint
        {
            get { return _currentTagPoint; }
            set { _currentTagPoint = value; UpdateSelectionPoint(); }
        }

        /// <summary>The index in the base series of the current point, -1 when there is none.</summary>
        public int CurrentPointByIndex
        {
            get
            {
                var points = BaseSeries.Points;
                for (int i = 0; i < points.Count; i++)
                    if (Equals(points[i].Tag, _currentTagPoint)) return i;
                return -1;
            }
            set { CurrentTagPoint = value >= 0 && value < BaseSeries.Points.Count ? BaseSeries.Points[value].Tag : null; }
        }

        public DataPoint SelectedBasePoint
        {
            get { var i = CurrentPointByIndex; return i < 0 ? null : BaseSeries.Points[i]; }
        }

        void UpdateSelectionPoint()
        {
            var basePt = SelectedBasePoint;
            var sel = SelectionSeries;
            if (basePt != null && sel.Points.Count > 0)
            {
                sel.Points[0].XValue = basePt.XValue;
                sel.Points[0].YValues = basePt.YValues;
                sel.Points[0].Tag = basePt.Tag;
            }
            sel.Enabled = BaseSeries.Enabled && basePt != null && sel.Points.Count > 0;
        }

        bool _zoomEnabled;
        double[] _lastZoom;

        /// <summary>Zooming by selecting a range with the mouse.</summary>
        public bool ZoomEnabled
        {
            get { return _zoomEnabled; }
            set
            {
                _zoomEnabled = value;
                var area = Area;
                area.CursorX.IsUserSelectionEnabled = area.CursorY.IsUserSelectionEnabled = value;
                area.AxisX.ScaleView.Zoomable = area.AxisY.ScaleView.Zoomable = value;
            }
        }

        /// <summary>A chart that zooms by mouse selection is not dragged onto another chart.</summary>
        public bool CanStartDrag { get { return !_zoomEnabled; } }

        public bool IsZoomed { get { return Area.AxisX.ScaleView.IsZoomed || Area.AxisY.ScaleView.IsZoomed; } }

        /// <summary>Zooms again to the last zoomed view.</summary>
        public void ZoomIn()
        {
            if (_lastZoom == null) return;
            Area.AxisX.ScaleView.Zoom(_lastZoom[0], _lastZoom[1]);
            Area.AxisY.ScaleView.Zoom(_lastZoom[2], _lastZoom[3]);
        }

        void RememberZoom(object sender, ViewEventArgs e)
        {
            if (IsZoomed)
            {
                var x = Area.AxisX.ScaleView; var y = Area.AxisY.ScaleView;
                _lastZoom = new[] { x.ViewMinimum, x.ViewMaximum, y.ViewMinimum, y.ViewMaximum };
            }
        }

        public void ZoomReset()
        {
            foreach (var area in ChartAreas)
            {
                area.AxisX.ScaleView.ZoomReset(0);
                area.AxisY.ScaleView.ZoomReset(0);
            }
        }

        public ChartSettings Settings
        {
            get { return _settings; }
            set { _settings = value ?? new ChartSettings(); }
        }

        /// <summary>The source points of the chart.</summary>
        public Series BaseSeries { get { return Series["Base"]; } }

        public ChartArea Area { get { return ChartAreas[0]; } }

        public void UpdateGeneralPointsDrawStyle()
        {
            var p = _settings.BasePointsProps.General;
            var s = BaseSeries;
            s.MarkerStyle = p.Style; s.MarkerColor = p.Color; s.MarkerSize = p.Size;
            s.MarkerBorderColor = p.BorderColor; s.MarkerBorderWidth = p.BorderWidth; s.Color = p.Color;
        }

        public void UpdateSelectedPointDrawStyle()
        {
            var p = _settings.BasePointsProps.Selected;
            var s = SelectionSeries;
            s.MarkerStyle = p.Style; s.MarkerColor = p.Color; s.MarkerSize = p.Size;
            s.MarkerBorderColor = p.BorderColor; s.MarkerBorderWidth = p.BorderWidth; s.Color = p.Color;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            _lastMouse = e.Location;
            base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _lastMouse = e.Location;
            base.OnMouseDown(e);
        }

        /// <summary>The chart element under the last mouse position.</summary>
        public HitTestResult HitTest()
        {
            return HitTest(_lastMouse.X, _lastMouse.Y);
        }

        /// <summary>The points of all series whose markers lie under the last mouse position.</summary>
        public List<HitTestPoint> HitTestPoints()
        {
            var list = new List<HitTestPoint>();
            var area = Area;
            foreach (var s in Series)
            {
                int radius = Math.Max(3, s.MarkerSize / 2 + 2);
                for (int i = 0; i < s.Points.Count; i++)
                {
                    var pt = s.Points[i];
                    if (pt.IsEmpty || pt.YValues.Length == 0) continue;
                    try
                    {
                        var px = area.AxisX.ValueToPixelPosition(pt.XValue);
                        var py = area.AxisY.ValueToPixelPosition(pt.YValues[0]);
                        if (Math.Abs(px - _lastMouse.X) <= radius && Math.Abs(py - _lastMouse.Y) <= radius)
                            list.Add(new HitTestPoint(s, i));
                    }
                    catch (Exception) { }
                }
            }
            return list;
        }

        /// <summary>The base point nearest to the last mouse position, -1 when there is none.</summary>
        public int HitTestBasePointIndex()
        {
            var area = Area;
            int best = -1;
            double bestDist = double.MaxValue;
            var s = BaseSeries;
            for (int i = 0; i < s.Points.Count; i++)
            {
                try
                {
                    var dx = area.AxisX.ValueToPixelPosition(s.Points[i].XValue) - _lastMouse.X;
                    var dy = area.AxisY.ValueToPixelPosition(s.Points[i].YValues[0]) - _lastMouse.Y;
                    var d = dx * dx + dy * dy;
                    if (d < bestDist) { bestDist = d; best = i; }
                }
                catch (Exception) { }
            }
            return best;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (HitTestOnClick != null)
                HitTestOnClick(this, HitTest());
        }
    }
}
