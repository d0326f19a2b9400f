// nmHistColumn: the look of one bar of the histogram (nmGraph2) and of the criteria bars (nmGraph3):
// fill type, colour, hatch pattern, border line and gradient angle.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace nmProjInfo
{
	[Serializable]
	public class nmHistColumn
	{
		public nmColumnFillType FillType = nmColumnFillType.Solid;
		public HatchStyle hs = HatchStyle.Horizontal;
		public Color ColumnColor = Color.Blue;
		public nmLine ColumnLine = new nmLine();
		public float fAngle = 0;

		public nmHistColumn()
		{
			SetDefaultProp();
		}

		public void SetDefaultProp()
		{
			FillType = nmColumnFillType.Solid;
			hs = HatchStyle.Horizontal;
			ColumnColor = Color.Blue;
			ColumnLine = new nmLine();
			ColumnLine.Size.Width = 1;
			fAngle = 0;
		}

		public void ApplyTo(nmHistColumn target)
		{
			target.FillType = FillType;
			target.hs = hs;
			target.ColumnColor = ColumnColor;
			target.ColumnLine.Color = ColumnLine.Color;
			target.ColumnLine.Type = ColumnLine.Type;
			target.ColumnLine.Size.Width = ColumnLine.Size.Width;
			target.ColumnLine.Size.Height = ColumnLine.Size.Height;
			target.fAngle = fAngle;
		}

		public static nmHistColumn Copy(nmHistColumn src)
		{
			nmHistColumn col = new nmHistColumn();
			src.ApplyTo(col);
			return col;
		}

		/// <summary>
		/// Draws the bar whose lower left corner is the real point (dX, dY); width and height are in
		/// window units (a negative height grows upwards).
		/// </summary>
		public void Draw(Graphics g, CoorConverter cnv, double dX, double dY, double dWidth, double dHeight)
		{
			float x = (float)cnv.Real2WinX(dX);
			float y = (float)cnv.Real2WinY(dY);
			float w = (float)Math.Abs(dWidth);
			float h = (float)Math.Abs(dHeight);
			if (dHeight < 0) y -= h;
			if (w <= 0 || h <= 0) return;
			RectangleF rect = new RectangleF(x, y, w, h);
			Brush brush = null;
			switch (FillType)
			{
				case nmColumnFillType.Solid: brush = new SolidBrush(ColumnColor); break;
				case nmColumnFillType.Hatch: brush = new HatchBrush(hs, ColumnColor, Color.Transparent); break;
				case nmColumnFillType.Gradient:
				case nmColumnFillType.HistPlotGradient: brush = new LinearGradientBrush(rect, ColumnColor, Color.White, fAngle); break;
			}
			if (brush != null)
			{
				g.FillRectangle(brush, rect);
				brush.Dispose();
			}
			if (ColumnLine.Size.Width > 0)
			{
				using (Pen pen = ColumnLine.GetLinePen())
					g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
			}
		}
	}
}
