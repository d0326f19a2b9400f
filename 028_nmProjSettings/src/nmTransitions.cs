using System.Drawing;
using System.Drawing.Drawing2D;

namespace nmProjSettings
{
    /// <summary>
    /// A link drawn between two connector points of the model diagrams (nmProjectChart,
    /// nmAlgorithmChart); a selected link is drawn one pixel wider. An arrow marks the target.
    /// </summary>
    public abstract class nmTransition
    {
        protected const int ciStep = 20;
        protected const int ciArrow = 5;

        private readonly Color _color;
        private readonly DashStyle _dashStyle;
        private readonly float _width;

        protected nmTransition(Color color, DashStyle dashStyle, float width)
        {
            _color = color;
            _dashStyle = dashStyle;
            _width = width;
        }

        public bool Selected { get; set; }
        public Point SourcePoint { get; set; }
        public Point TargetPoint { get; set; }

        public void Draw(Graphics gr)
        {
            using (Pen pen = new Pen(_color, Selected ? _width + 1 : _width))
            {
                pen.DashStyle = _dashStyle;
                DrawPath(gr, pen);
            }
            using (SolidBrush br = new SolidBrush(_color))
                gr.FillPolygon(br, new Point[] {
                    TargetPoint,
                    new Point(TargetPoint.X - 2 * ciArrow, TargetPoint.Y - ciArrow),
                    new Point(TargetPoint.X - 2 * ciArrow, TargetPoint.Y + ciArrow) });
        }

        protected abstract void DrawPath(Graphics gr, Pen pen);
    }

    /// <summary>From an output connector to an input connector on the right: a curve.</summary>
    public class wfTransitionSpline : nmTransition
    {
        public wfTransitionSpline(Color color, DashStyle dashStyle, float width) : base(color, dashStyle, width) { }

        protected override void DrawPath(Graphics gr, Pen pen)
        {
            int dx = System.Math.Max(ciStep, (TargetPoint.X - SourcePoint.X) / 2);
            gr.DrawBezier(pen, SourcePoint, new Point(SourcePoint.X + dx, SourcePoint.Y),
                new Point(TargetPoint.X - dx, TargetPoint.Y), TargetPoint);
        }
    }

    /// <summary>From an output connector to an input connector: horizontal and vertical lines.</summary>
    public class wfTransitionLines : nmTransition
    {
        public wfTransitionLines(Color color, DashStyle dashStyle, float width) : base(color, dashStyle, width) { }

        protected override void DrawPath(Graphics gr, Pen pen)
        {
            int xMid = (SourcePoint.X + TargetPoint.X) / 2;
            gr.DrawLines(pen, new Point[] { SourcePoint, new Point(xMid, SourcePoint.Y), new Point(xMid, TargetPoint.Y), TargetPoint });
        }
    }

    /// <summary>From an input connector to another input connector: a curve that passes on the left of both.</summary>
    public class nmTransitionFromInToIn : nmTransition
    {
        public nmTransitionFromInToIn(Color color, DashStyle dashStyle, float width) : base(color, dashStyle, width) { }

        protected override void DrawPath(Graphics gr, Pen pen)
        {
            int x = System.Math.Min(SourcePoint.X, TargetPoint.X) - 2 * ciStep;
            gr.DrawBezier(pen, SourcePoint, new Point(x, SourcePoint.Y), new Point(x, TargetPoint.Y), TargetPoint);
        }
    }

    /// <summary>From an input connector to another input connector: lines that pass on the left of both.</summary>
    public class nmTransitionFromInToInLines : nmTransition
    {
        public nmTransitionFromInToInLines(Color color, DashStyle dashStyle, float width) : base(color, dashStyle, width) { }

        protected override void DrawPath(Graphics gr, Pen pen)
        {
            int x = System.Math.Min(SourcePoint.X, TargetPoint.X) - ciStep;
            gr.DrawLines(pen, new Point[] { SourcePoint, new Point(x, SourcePoint.Y), new Point(x, TargetPoint.Y), TargetPoint });
        }
    }

    /// <summary>From the loop block back to the first model of the loop: lines that pass above both.</summary>
    public class nmTransitionLoop : nmTransition
    {
        public nmTransitionLoop(Color color, DashStyle dashStyle, float width) : base(color, dashStyle, width) { }

        protected override void DrawPath(Graphics gr, Pen pen)
        {
            int y = System.Math.Min(SourcePoint.Y, TargetPoint.Y) - ciStep;
            gr.DrawLines(pen, new Point[] {
                SourcePoint, new Point(SourcePoint.X + ciStep, SourcePoint.Y), new Point(SourcePoint.X + ciStep, y),
                new Point(TargetPoint.X - ciStep, y), new Point(TargetPoint.X - ciStep, TargetPoint.Y), TargetPoint });
        }
    }
}
