/*
 * Holds a line style (dash type, color and width) and turns it into a GDI+ Pen that draws segments
 * either in window pixels or in data units mapped through a CoorConverter. DrawLine creates and
 * disposes a pen on each call. FastDrawLine reuses the pen cached by InitBufferPen, so that method
 * must run first and again after the style changes. Hidden lines draw nothing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace nmProjInfo
{
	#region  === nmLine class ===

	[Serializable()]
	public class nmSize
	{
		public int Width;
		public int Height;

		public nmSize()
		{
			// Only Width is used in this file, as the pen width.
			Width = 1;
			Height = 1;
		}
	}

	//??[2022.03.31] Do not need to implement nmICopyable, because it is has no internal structure.
	[Serializable()]
	public class nmLine
	{
		public nmLineType Type;
		public Color Color;
		public nmSize Size = new nmSize();

		[NonSerialized]
		private Pen m_pen;

		public nmLine()
		{
			Color = Color.FromArgb(0, 0, 0);
			Type = nmLineType.Solid;
		}

		public void CopyTo(nmLine line)
		{
			// Size is assigned by reference, so the copy and the source share one nmSize, and a
			// width change on either shows in both.
			line.Size = this.Size;
			line.Color = this.Color;
			line.Type = this.Type;
		}

		public nmLine CreateCopy()
		{
			nmLine line = new nmLine();
			this.CopyTo(line);
			return line;
		}

		public Pen GetLinePen()
		{
			Pen pen = new Pen(Color, (float)(Size.Width));
			// Hidden and unlisted types keep the Pen's default dash style, which is solid.
			switch (Type)
			{
				case nmLineType.Solid:
					pen.DashStyle = DashStyle.Solid;
					break;
				case nmLineType.Dash:
					pen.DashStyle = DashStyle.Dash;
					break;
				case nmLineType.Point:
					pen.DashStyle = DashStyle.Dot;
					break;
				case nmLineType.PointDash:
					pen.DashStyle = DashStyle.DashDot;
					break;
				case nmLineType.PointDashPoint:
					pen.DashStyle = DashStyle.DashDotDot;
					break;
				case nmLineType.Hidden:
					break;
				default:
					break;

			}
			return pen;
		}

		public void InitBufferPen()
		{
			m_pen = GetLinePen();
		}

		public void FastDrawLine(Graphics g, double x1, double y1, double x2, double y2)
		{
			if (Type == nmLineType.Hidden)
			{
				return;
			}
			// Any exception from drawing is caught and ignored, so a failed segment is skipped
			// without notice.
			try
			{
				// The int casts truncate toward zero, so for example 10.9 draws at 10.
				g.DrawLine(m_pen, (int)x1, (int)y1, (int)x2, (int)y2);
			}
			catch
			{
			}
		}

		public void DrawLine(Graphics g, double x1, double y1, double x2, double y2)
		{
			if (Type == nmLineType.Hidden)
			{
				return;
			}
			using (Pen pen = GetLinePen())
			{
				g.DrawLine(pen, (int)x1, (int)y1, (int)x2, (int)y2);
			}
		}

		public void FastDrawLine(Graphics g, CoorConverter cnv, double RealX1, double RealY1, double RealX2, double RealY2)
		{
			FastDrawLine(g, cnv.Real2WinX(RealX1), cnv.Real2WinY(RealY1), cnv.Real2WinX(RealX2), cnv.Real2WinY(RealY2));
		}

		public void DrawLine(Graphics g, CoorConverter cnv, double RealX1, double RealY1, double RealX2, double RealY2)
		{
			DrawLine(g, cnv.Real2WinX(RealX1), cnv.Real2WinY(RealY1), cnv.Real2WinX(RealX2), cnv.Real2WinY(RealY2));
		}

		public void DrawLinePixel(Graphics g, CoorConverter cnv, double RealX1, double RealY1, double PixelX2, double PixelY2)
		{
			double x1 = cnv.Real2WinX(RealX1);
			double y1 = cnv.Real2WinY(RealY1);

			// The end point is a pixel offset from the converted start. For example, a start at
			// (100, 200) with offsets (5, -3) draws to (105, 197).
			this.DrawLine(g, x1, y1, x1 + PixelX2,
				y1 + PixelY2);
		}
	}

	#endregion
}
