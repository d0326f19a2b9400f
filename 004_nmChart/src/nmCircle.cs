/*
 * Represents a small round node on the chart, tied to a pair of element indices and a PolyLine.
 * Drawing and hit testing both shift the center by the scroll position and use a square with sides
 * of 2 × Radius. Erase redraws the same disc in white without its frame. Circles count as equal
 * when their centers are within Delta pixels on each axis.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using nmShared;
using nmProjInfo;

namespace nmChart
{
    class nmCircle
    {
        /// <summary>
        /// Radius is public and static, so all circles share it. Delta copies its value once, when
        /// the type is initialized, so later changes to Radius do not change the equality
        /// tolerance.
        /// </summary>
        public static int Radius = 4;
        private static int Delta = Radius;
        private nmProjInfoElemIndex from, to;
        private Point center;
        private nmChartElemCtl ctl = null;
        public Point Origin;
        static SolidBrush brush = new SolidBrush(Color.Black);
        static SolidBrush selBrush = new SolidBrush(Color.CornflowerBlue);
        static Pen pen = new Pen(Color.Black, 1);
        public PolyLine line;
        private bool bSelected;
        public Point lastScrollLocation = Point.Empty;


        public nmCircle() { }
        public nmCircle(Point center) {
            this.center = center;
        }
        public nmCircle(Point center, nmProjInfoElemIndex from, nmProjInfoElemIndex to) { 
            this.center = center;
            this.from = from;
            this.to = to;
        }
        public nmProjInfoElemIndex From { get { return from; } set { from = value; } }
        public nmProjInfoElemIndex To { get { return to; } set { to = value; } }
        public Point Center { get { return center; } set { center = value; } }

        public bool Selected
        {
            get
            {
                return bSelected;
            }
            set
            {
                // Selecting the circle also selects its line. Deselecting it leaves the line's
                // state as it was.
                bSelected = value;
                if (value)
                {
                    line.Selected = true;
                }
            }
        }
        public void Draw(Graphics g, Point ScrollPos) { Draw(g, (bSelected ? selBrush : brush), ScrollPos, true); }
        public void Draw(Graphics g, Brush br, Point ScrollPos, bool bDrawFrame) {
            // With Radius 4, center (10, 20) and scroll offset (0, -5), the ellipse's box starts
            // at (6, 11) and is 8 × 8.
            g.FillEllipse(br, center.X - Radius + ScrollPos.X, center.Y - Radius + ScrollPos.Y, 2 * Radius, 2 * Radius);
            if (bDrawFrame) g.DrawEllipse(pen, center.X - Radius + ScrollPos.X, center.Y - Radius + ScrollPos.Y, 2 * Radius, 2 * Radius);
        }
        public void Erase(Graphics g, Point ScrollPos) {
            using (SolidBrush brush = new SolidBrush(Color.White))
            {
                Draw(g, brush, ScrollPos, false);
            }
        }

        public bool PointOverNode(Point pt, Point ScrollPos)
        {
            // The hit area is the bounding square, so points in its corners just outside the disc
            // still count.
            Rectangle rect = new Rectangle(center.X - Radius + ScrollPos.X, center.Y - Radius + ScrollPos.Y, 2 * Radius, 2 * Radius);
            return rect.Contains(pt);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (this.GetType() != obj.GetType()) return false;
            // With Delta 4, centers (10, 10) and (14, 6) are equal, but (10, 10) and (15, 10) are
            // not.
            if (Math.Abs(this.center.X - ((nmCircle)obj).Center.X) > Delta) return false;
            if (Math.Abs(this.center.Y - ((nmCircle)obj).Center.Y) > Delta) return false;
            return true;
        }
        public override int GetHashCode()
        {
            // X goes into the low bits and Y, shifted left by 16, into the high bits.
            return (center.X | (center.Y << 16));
        }

        public void BindToControl(nmChartElemCtl ctl)
        {
            this.ctl = ctl;
            ctl.Move += new EventHandler(OnControlMove);
            // Origin records the control's location at the moment of binding.
            Origin = ctl.Location;
        }

        public void MoveX(int delta)
        {
            center.X += delta;
        }

        public void MoveY(int delta)
        {
            center.Y += delta;
        }

        public void OnControlMove(object sender, EventArgs args)
        {
        }
    }
}
