/*
 * Draws a left-docked label followed by a horizontal line that runs from the label's right edge to
 * the control's right edge. Color, width and line style are properties whose setters repaint
 * immediately, and a resize repaints as well. Setting Text sizes the label to its preferred width
 * plus 8 pixels, which moves where the line starts. Exceptions raised while setting the text or
 * painting are caught and ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// User control Label + Endless line
    /// </summary>
    public partial class solriLinelLine : UserControl
    {

        /// <summary>
        /// Line types
        /// </summary>
        [Serializable]
        public enum LineTypes
        {
            /// <summary>
            /// Hidden draws nothing; the remaining values map in order to the pen styles Solid,
            /// Dash, Dot, DashDot and DashDotDot.
            /// </summary>
            Hidden,
            Solid,
            Dash,
            Point,
            PointDash,
            PointDashPoint
        }

        /// <summary>
        /// Line color
        /// </summary>
        private Color  _lineColor = Color.Black;

        /// <summary>
        /// Line width
        /// </summary>
        private int    _lineWidth = 4;

        /// <summary>
        /// Line type
        /// </summary>
        private LineTypes  _lineType = LineTypes.Solid;

        /// <summary>
        /// Default constructor
        /// </summary>
        public solriLinelLine ()
        {
            InitializeComponent();
            // Replaces the designer's placeholder "Text", so the label is resized to its preferred
            // width plus 8 through the Text setter.
            Text = "";
        }

        /// <summary>
        /// Line color
        /// </summary>
        public Color  LineColor
        {
            get { return _lineColor; }
            set { _lineColor = value; Refresh(); }
        }

        /// <summary>
        /// Line width
        /// </summary>
        public int  LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; Refresh(); }
        }

        /// <summary>
        /// Line type
        /// </summary>
        public LineTypes  LineType
        {
            get { return _lineType; }
            set { _lineType = value; Refresh(); }
        }

        /// <summary>
        /// Set label
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [SettingsBindable(true)]
        public override string Text
        {
            get { return lbl.Text; }
            set 
            {
                try
                {
                    lbl.Text = value;
                    // The extra 8 pixels leave a gap between the text and the start of the line.
                    lbl.Width = lbl.PreferredWidth + 8;
                }
                catch (Exception)
                {}
            }
        }

        /// <summary>
        /// Paint line
        /// </summary>
        private void solriLinelLine_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                using (Pen p = new Pen (_lineColor, _lineWidth))
                {                 
                    // Set label styles
                    switch (_lineType)
                    {
                        case LineTypes.Hidden:
                            // Returning inside the using block still disposes the pen.
                            return;
                        case LineTypes.Solid:
                            p.DashStyle = DashStyle.Solid;
                            break;
                        case LineTypes.Dash:
                            p.DashStyle = DashStyle.Dash;
                            break;
                        case LineTypes.Point:
                            p.DashStyle = DashStyle.Dot;
                            break;
                        case LineTypes.PointDash:
                            p.DashStyle = DashStyle.DashDot;
                            break;
                        case LineTypes.PointDashPoint:
                            p.DashStyle = DashStyle.DashDotDot;
                            break;
                    }

                    // Draw line
                    int  y = (lbl.Height + _lineWidth) / 2;
                    Point  p1 = new Point (lbl.Width, y);
                    Point  p2 = new Point (Width, y);
                    e.Graphics.DrawLine(p, p1, p2);
                }
            }
            catch (Exception)
            {}
        }


        private void solriLinelLine_Resize(object sender, EventArgs e)
        {
            // The line's end point depends on Width, so the whole control is repainted.
            Refresh();
        }
    }
}
