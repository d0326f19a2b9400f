/*
 * Draws a self-painted panel whose look depends on ModelType, ElemType and the button-style flag.
 * OnPaint either draws a white, orange-outlined rhomb for the loop model type, or clears to white,
 * fills the client rectangle with the brush from NewBrush and centres Text in black in button
 * style. The constructor and every resize call CalcPanelRegion, which builds a rounded-rectangle
 * path from the client area and Radius. GetColorValue is a standalone helper that maps a value in
 * a range onto a black-to-base-to-white colour scale.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using nmShared;
using nmProjInfo;

namespace nmChart
{
	public class nmChartPanel : Panel
	{
		private Container components = null;

		private int _iRadius = 10;
	    private bool _bSelected = false;
		private bool _bIsButtonStyle = true;
		private BorderStyle _bs;
		private nmProjInfoElemType m_Type;
		private Guid _modelTypeGuid = nmModelTypeGuides.standartModel;

        public nmChartPanel()
		{
			InitializeComponent();
			// UserPaint with AllPaintingInWmPaint makes OnPaint do all drawing, and ResizeRedraw
			// repaints the whole panel after any size change.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			CalcPanelRegion();
		}

        protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				 components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.Resize += new System.EventHandler(this.nmChartPanel_Resize);
		}

		/// <summary>
		/// Below the midpoint the colour scales up from black to BaseColor, and above it blends
		/// from BaseColor towards white. For example, base (200,100,0), range 0–100: value 25 gives
		/// k=0.25 and (100,50,0); value 75 gives k=0.75 and (227,177,127).
		/// </summary>
		public Color GetColorValue(Color BaseColor, int MinValue, int MaxValue, int Value) 
		{
			byte r = BaseColor.R;
			byte g = BaseColor.G;
			byte b = BaseColor.B;

			float k = ((float) (Value-MinValue))/(MaxValue-MinValue);
			if (k < 0.5f) 
			{
				return Color.FromArgb((int)(r*2*k), (int)(g*2*k), (int)(b*2*k));
			}
			else if (k <= 1) 
			{
				return Color.FromArgb((int)(r+(255-r)*(k-.5)*2), (int)(g+(255-g)*(k-.5f)*2f), (int)(b+(255-b)*(k-.5f)*2f));
			}

			// Reached only when k is above 1, that is when Value exceeds MaxValue.
			return Color.White;
		}

        private void OnPaint_LoopElem(PaintEventArgs pe)
        {
            pe.Graphics.Clear(BackColor);
            Rectangle rect = new Rectangle(ClientRectangle.Location, this.Size);

            // The rhomb is built from the midpoint of the left edge and the midpoint of the top
            // edge.
            System.Drawing.Drawing2D.GraphicsPath rhomb = nmGDIPlusHelper.CreateRhomb(new Point(rect.Left, rect.Top + rect.Height / 2), new Point(rect.Left + rect.Width / 2, rect.Top));

            using (Brush br = new SolidBrush(Color.White))
            {
                pe.Graphics.FillPath(br, rhomb);
            }

            using (Pen pen = new Pen(Color.Orange, 2.0f))
            {
                pe.Graphics.DrawPath(pen, rhomb);
            }
        }

        /// <summary>
        /// Model elements get a linear gradient brush at 180 degrees over the client area; all
        /// other element types get a solid BackColor brush. The caller owns and disposes the
        /// returned brush.
        /// </summary>
        private Brush NewBrush() 
		{
			Brush br;
			Color color = BackColor;

            if (m_Type == nmProjInfoElemType.Model)
			{
				br = new LinearGradientBrush(ClientRectangle, BackColor, color, 180.0f);
			}
			else if (m_Type == nmProjInfoElemType.Unknown)
			{
				br = new SolidBrush(BackColor);
			}
			else 
			{
				br = new SolidBrush(BackColor);
			}
			return br;
		}

        /// <summary>
        /// Left empty because OnPaint clears and fills the whole surface itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }


        protected override void OnPaint(PaintEventArgs pe)
		{
            // Loop-type panels return here, so they skip the fill, the text and base.OnPaint.
            if (nmModelTypeGuides.Loop == ModelType)
			{
                OnPaint_LoopElem(pe);
                return;
			}

            pe.Graphics.Clear(Color.White);
			pe.Graphics.PageUnit = GraphicsUnit.Pixel;
			pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
		    pe.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			
			Rectangle rect = new Rectangle(ClientRectangle.Location, ClientRectangle.Size);
			rect.X += 1;
			rect.Y += 1;
			rect.Width -= 2;
			rect.Height -= 2;

			Rectangle rectShadow = new Rectangle(ClientRectangle.Location, ClientRectangle.Size);
			rectShadow.X += 2;
			rectShadow.Y += 2;
			rectShadow.Width -= 3;
			rectShadow.Height -= 3;

			GraphicsPath gp = nmGDIPlusHelper.CreateRect(ClientRectangle);
			
			using (Brush br = NewBrush())
			{
				pe.Graphics.FillPath(br, gp);
			}

            if (_bIsButtonStyle)
            {
                SizeF sizeStr = pe.Graphics.MeasureString(Text, Font);
                using (Brush brStr = new SolidBrush(Color.Black))
				{
					// The text is centred horizontally and vertically by halving the client size
					// minus half the measured string size, then shifted one pixel right.
					pe.Graphics.DrawString(Text, Font, brStr, ClientRectangle.Width / 2 - sizeStr.Width / 2 - 0 + 1, ClientRectangle.Height / 2 - sizeStr.Height / 2);
				}
			}

			base.OnPaint(pe);
		}

        public bool Selected
		{
			get {return _bSelected;}
			set {_bSelected = value;}
		}

        /// <summary>
        /// The setter only stores the value; the new radius takes effect at the next resize or when
        /// IsButtonStyle is set to true.
        /// </summary>
        public int Radius
		{
			set {_iRadius = value;}
		}

        public bool IsButtonStyle
		{
			set 
			{
				_bIsButtonStyle = value;
				// Only enabling button style recalculates the region; turning it off leaves
				// everything as it is.
				if (_bIsButtonStyle)
				{
					CalcPanelRegion();
				}
			}
		}

		public BorderStyle BorderStyle
		{
			get {return _bs;}
			set {_bs = value;}
		}

        private void CalcPanelRegion()
        {
            // Without button style no rounded path is built.
            if (!_bIsButtonStyle)
                return;

			GraphicsPath gp = nmGDIPlusHelper.CreateRoundRect(new Rectangle(ClientRectangle.Location, ClientRectangle.Size), _iRadius);
			new Region(gp);
		}

        public nmProjInfoElemType ElemType
		{
			get {return m_Type;}
			set {m_Type = value;}
		}

        public Guid ModelType
		{
			get {return _modelTypeGuid;}
			set {_modelTypeGuid = value;}
		}

        private void nmChartPanel_Resize(object sender, EventArgs e)
        {
            CalcPanelRegion();
        }
    }
}
