using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using nmShared;

namespace nmProjInfo
{
	/// <summary>
	/// Settings and drawing of the XY (scatter) plot: the markers of each kind of point (each kind
	/// has a fore marker and a back marker "2" drawn under it), the user marker and the axes.
	/// </summary>
	[Serializable]
	public class nmGraph1 : nmGraphBase
	{
		public nmPointMarker ptMarkerValid = new nmPointMarker();
		public nmPointMarker ptMarkerValid2 = new nmPointMarker();
		public nmPointMarker ptMarkerInvalid = new nmPointMarker();
		public nmPointMarker ptMarkerInvalid2 = new nmPointMarker();
		public nmPointMarker ptMarkerPareto = new nmPointMarker();
		public nmPointMarker ptMarkerPareto2 = new nmPointMarker();
		public nmPointMarker ptMarkerParetoInvalid = new nmPointMarker();
		public nmPointMarker ptMarkerParetoInvalid2 = new nmPointMarker();
		public nmPointMarker ptMarkerNonCalculated = new nmPointMarker();
		public nmPointMarker ptMarkerNonCalculated2 = new nmPointMarker();
		public nmPointMarker ptMarkerSelected = new nmPointMarker();
		public nmPointMarker ptMarkerSelected2 = new nmPointMarker();
		public nmPointMarker ptMarkerLabel = new nmPointMarker();
		public nmPointMarker ptMarkerLabel2 = new nmPointMarker();
		/// <summary>The line that joins the points in their order (hidden by default).</summary>
		public nmLine Line = new nmLine();

		/// <summary>
		/// The user marker: its position (NaN when not set), whether it is drawn, and the values
		/// of all parameters at it.
		/// </summary>
		public List<MarkParam> _MarkParams = new List<MarkParam>();
		public double _dLabelX = double.NaN;
		public double _dLabelY = double.NaN;
		public bool _bDrawLabel;
		/// <summary>Draws the values of the selected point beside it.</summary>
		public bool _bDrawSelectedVals;

		/// <summary>Indexes of the Pareto-optimal points, handed in before each draw.</summary>
		[NonSerialized]
		public int[] _arrIndexsPareto;

		public nmGraph1()
		{
			SetDefaultProp();
		}

		static void SetMarker(nmPointMarker m, Color c, string symbol, int size, bool used)
		{
			m.Color = c;
			m.sMarkSymbol = symbol;
			m.MarkerFont.SetFont(new Font("Arial", size, FontStyle.Bold));
			m.Used = used;
		}

		public new void SetDefaultProp()
		{
			base.SetDefaultProp();
			SetMarker(ptMarkerValid, Color.Blue, "\u25CF", 8, true);
			SetMarker(ptMarkerValid2, Color.White, "\u25CB", 8, false);
			SetMarker(ptMarkerInvalid, Color.LightGray, "\u25CF", 8, true);
			SetMarker(ptMarkerInvalid2, Color.Gray, "\u25CB", 8, false);
			SetMarker(ptMarkerPareto, Color.Red, "\u25CF", 8, true);
			SetMarker(ptMarkerPareto2, Color.DarkRed, "\u25CB", 8, false);
			SetMarker(ptMarkerParetoInvalid, Color.Pink, "\u25CF", 8, true);
			SetMarker(ptMarkerParetoInvalid2, Color.Gray, "\u25CB", 8, false);
			SetMarker(ptMarkerNonCalculated, Color.Black, "\u00D7", 8, true);
			SetMarker(ptMarkerNonCalculated2, Color.Gray, "\u25CB", 8, false);
			SetMarker(ptMarkerSelected, Color.Lime, "\u25CF", 12, true);
			SetMarker(ptMarkerSelected2, Color.Black, "\u25CB", 12, true);
			SetMarker(ptMarkerLabel, Color.Orange, "\u25B2", 12, true);
			SetMarker(ptMarkerLabel2, Color.Black, "\u25B3", 12, true);
			Line = new nmLine();
			Line.Type = nmLineType.Hidden;
		}

		/// <summary>
		/// Copies every setting onto target; the markers are copied, so the two graphs never share
		/// marker objects. The user marker goes with them.
		/// </summary>
		public void ApplyTo(nmGraph1 target)
		{
			base.ApplyTo(target);
			target.ptMarkerValid = ptMarkerValid.CreateCopy();
			target.ptMarkerValid2 = ptMarkerValid2.CreateCopy();
			target.ptMarkerInvalid = ptMarkerInvalid.CreateCopy();
			target.ptMarkerInvalid2 = ptMarkerInvalid2.CreateCopy();
			target.ptMarkerPareto = ptMarkerPareto.CreateCopy();
			target.ptMarkerPareto2 = ptMarkerPareto2.CreateCopy();
			target.ptMarkerParetoInvalid = ptMarkerParetoInvalid.CreateCopy();
			target.ptMarkerParetoInvalid2 = ptMarkerParetoInvalid2.CreateCopy();
			target.ptMarkerNonCalculated = ptMarkerNonCalculated.CreateCopy();
			target.ptMarkerNonCalculated2 = ptMarkerNonCalculated2.CreateCopy();
			target.ptMarkerSelected = ptMarkerSelected.CreateCopy();
			target.ptMarkerSelected2 = ptMarkerSelected2.CreateCopy();
			target.ptMarkerLabel = ptMarkerLabel.CreateCopy();
			target.ptMarkerLabel2 = ptMarkerLabel2.CreateCopy();
			target.Line = Line.CreateCopy();
			target._MarkParams = new List<MarkParam>(_MarkParams ?? new List<MarkParam>());
			target._dLabelX = _dLabelX;
			target._dLabelY = _dLabelY;
			target._bDrawLabel = _bDrawLabel;
			target._bDrawSelectedVals = _bDrawSelectedVals;
		}

		static public nmGraph1 CopyGraph1(nmGraph1 CopyFrom)
		{
			return CopyGraph1(CopyFrom, true);
		}

		static public nmGraph1 CopyGraph1(nmGraph1 CopyFrom, bool bCopyZoomData)
		{
			nmGraph1 RetVal = new nmGraph1();
			nmGraphBase gDst = RetVal;
			CopyBaseData(ref gDst, CopyFrom, bCopyZoomData);
			nmAxis b = RetVal.Axises.nmaBottom, l = RetVal.Axises.nmaLeft, r = RetVal.Axises.nmaRight, t = RetVal.Axises.nmaTop;
			CopyFrom.ApplyTo(RetVal);
			RetVal.Axises.nmaBottom = b;
			RetVal.Axises.nmaLeft = l;
			RetVal.Axises.nmaRight = r;
			RetVal.Axises.nmaTop = t;
			RetVal._arrIndexsPareto = CopyFrom._arrIndexsPareto;
			return RetVal;
		}

		/// <summary>
		/// Shrinks the box by margins and by the digits and tick marks of the left and bottom axes
		/// measured in the previous draw.
		/// </summary>
		protected Rectangle RecalcDrawRect(Rectangle rRealBox)
		{
			Rectangle RetVal = rRealBox;
			int deltaX = (int)Math.Round((double)RetVal.Width * 0.03);
			int deltaY = (int)Math.Round((double)RetVal.Height * 0.03);
			RetVal.X += deltaX;
			RetVal.Width -= 2 * deltaX;
			RetVal.Y += deltaY;
			RetVal.Height -= 2 * deltaY;

			nmAxis ax = Axises.nmaLeft;
			int delta = 0;
			if (ax.DivisionMajor.bDivRender)
			{
				delta += ax.DivisionMajor.pixelLength;
				if (ax.DivisionMajor.Digital.bRenderDig)
					delta += ax.DivisionMajor.Digital.m_iPixelLen;
			}
			RetVal.X += delta;
			RetVal.Width -= delta;

			ax = Axises.nmaBottom;
			delta = 0;
			if (ax.DivisionMajor.bDivRender)
			{
				delta += ax.DivisionMajor.pixelLength;
				if (ax.DivisionMajor.Digital.bRenderDig)
					delta += ax.DivisionMajor.Digital.m_iPixelHeight;
			}
			RetVal.Y += delta;
			RetVal.Height -= delta;
			return RetVal;
		}

		static bool Contains(int[] arr, int value)
		{
			return arr != null && Array.IndexOf(arr, value) >= 0;
		}

		static bool IsGood(double d)
		{
			return !nmMathHelper.ValueIsAbnormal(d);
		}

		void DrawMarker(Graphics g, nmPointMarker fore, nmPointMarker back, double x, double y)
		{
			if (back.Used)
			{
				back.Init(g, cnv);
				back.Draw(g, cnv, x, y);
			}
			if (fore.Used)
			{
				fore.Init(g, cnv);
				fore.Draw(g, cnv, x, y);
			}
		}

		void DrawPoints(Graphics g, double[] x, double[] y, int[] idx, bool bValid, int[] arrIndexNonCalculated)
		{
			if (x == null || y == null)
				return;
			int n = Math.Min(x.Length, y.Length);
			if (bValid && Line.Type != nmLineType.Hidden)
			{
				for (int i = 1; i < n; i++)
					if (IsGood(x[i - 1]) && IsGood(y[i - 1]) && IsGood(x[i]) && IsGood(y[i]))
						Line.DrawLine(g, cnv, x[i - 1], y[i - 1], x[i], y[i]);
			}
			for (int i = 0; i < n; i++)
			{
				if (!IsGood(x[i]) || !IsGood(y[i]))
					continue;
				int id = (idx != null && i < idx.Length) ? idx[i] : i;
				if (Contains(arrIndexNonCalculated, id))
					DrawMarker(g, ptMarkerNonCalculated, ptMarkerNonCalculated2, x[i], y[i]);
				else if (Contains(_arrIndexsPareto, id))
					DrawMarker(g, bValid ? ptMarkerPareto : ptMarkerParetoInvalid, bValid ? ptMarkerPareto2 : ptMarkerParetoInvalid2, x[i], y[i]);
				else
					DrawMarker(g, bValid ? ptMarkerValid : ptMarkerInvalid, bValid ? ptMarkerValid2 : ptMarkerInvalid2, x[i], y[i]);
			}
		}

		/// <summary>
		/// Text drawn upright at a real point (the graphics is flipped while the plot is drawn).
		/// </summary>
		void DrawText(Graphics g, string text, Font fnt, Color clr, double x, double y)
		{
			GraphicsState state = g.Save();
			PointF[] pt = { new PointF((float)cnv.Real2WinX(x), (float)cnv.Real2WinY(y)) };
			g.Transform.TransformPoints(pt);
			g.ResetTransform();
			using (SolidBrush br = new SolidBrush(clr))
				g.DrawString(text, fnt, br, pt[0].X + 6, pt[0].Y - fnt.Height - 2);
			g.Restore(state);
		}

		/// <summary>
		/// Draws the plot into rRealBox. dataX/dataY are the points that pass the filter (indexes
		/// in arrIndexs), dataFilteredX/Y those that do not (indexes in arrIndexsFiltered), drawn
		/// only when bShowFiltered. indexSelected is a point index. With bDraw false only the
		/// coordinate mapping is set up; with bDrawBackgroundOnly the points are left out.
		/// </summary>
		public void Draw(Graphics g, Rectangle rRealBox, Rectangle rClipBox, string sXLabelText, string sYLabelText,
			double iMinX, double iMaxX, double iMinY, double iMaxY, int indexSelected,
			double[] darrDataX, double[] darrDataY, double[] darrDataFilteredX, double[] darrDataFilteredY,
			int[] arrIndexs, int[] arrIndexsFiltered, bool bShowFiltered, int[] arrIndexNonCalculated,
			bool bXLog, bool bYLog, bool bDraw, bool bDrawBackgroundOnly, string sFormatX, string sFormatY)
		{
			int si = rRealBox.Height;
			Rectangle rBox = RecalcDrawRect(rRealBox);

			cnv.m_bXLogMash = bXLog;
			cnv.m_bYLogMash = bYLog;
			Axises.nmaBottom.bLog = bXLog;
			Axises.nmaLeft.bLog = bYLog;
			cnv.Init(rBox);
			Axises.InitLabels(g, cnv, sXLabelText, false);
			Axises.InitLabels(g, cnv, sYLabelText, true);
			Axises.SetMinMaxValues(cnv, iMinY, iMaxY, false, iMinX, iMaxX, false);
			// The margins come from the digits measured in the previous draw; the first draw
			// measures them first.
			if (bDraw && Axises.nmaLeft.DivisionMajor.Digital.m_iPixelLen == 0)
			{
				Axises.InitDigitSize(g, cnv, rBox, sFormatX ?? "", sFormatY ?? "");
				rBox = RecalcDrawRect(rRealBox);
				cnv.Init(rBox);
				Axises.InitLabels(g, cnv, sXLabelText, false);
				Axises.InitLabels(g, cnv, sYLabelText, true);
				Axises.SetMinMaxValues(cnv, iMinY, iMaxY, false, iMinX, iMaxX, false);
			}

			Matrix mtrx = new Matrix(1, 0, 0, -1, 0, 0);
			g.Transform = mtrx;
			g.TranslateTransform(0, -si);
			SetMatrix(ref g);

			if (!bDraw)
				return;

			FillBackGround(g, rRealBox);
			Axises.InitDigitSize(g, cnv, rBox, sFormatX ?? "", sFormatY ?? "");
			Axises.Draw(g, cnv);
			Axises.DrawBounds(g, cnv);

			if (!bDrawBackgroundOnly)
			{
				if (bShowFiltered)
					DrawPoints(g, darrDataFilteredX, darrDataFilteredY, arrIndexsFiltered, false, arrIndexNonCalculated);
				DrawPoints(g, darrDataX, darrDataY, arrIndexs, true, arrIndexNonCalculated);

				// The selected point is drawn last, on top of the others.
				if (indexSelected >= 0)
				{
					int pos = arrIndexs == null ? -1 : Array.IndexOf(arrIndexs, indexSelected);
					double[] sx = darrDataX, sy = darrDataY;
					if (pos < 0 && bShowFiltered && arrIndexsFiltered != null)
					{
						pos = Array.IndexOf(arrIndexsFiltered, indexSelected);
						sx = darrDataFilteredX;
						sy = darrDataFilteredY;
					}
					if (pos >= 0 && sx != null && sy != null && pos < sx.Length && pos < sy.Length && IsGood(sx[pos]) && IsGood(sy[pos]))
					{
						DrawMarker(g, ptMarkerSelected, ptMarkerSelected2, sx[pos], sy[pos]);
						if (_bDrawSelectedVals)
						{
							string text = "(" + nmFormatHelper.GetFormatedValue(bXLog ? Math.Pow(10, sx[pos]) : sx[pos], sFormatX ?? "")
								+ "; " + nmFormatHelper.GetFormatedValue(bYLog ? Math.Pow(10, sy[pos]) : sy[pos], sFormatY ?? "") + ")";
							using (Font f = new Font("Arial", 9))
								DrawText(g, text, f, ptMarkerSelected2.Color, sx[pos], sy[pos]);
						}
					}
				}

				// The user marker, when it lies on the plot.
				if (_bDrawLabel && IsGood(_dLabelX) && IsGood(_dLabelY))
				{
					double lx = bXLog ? (_dLabelX > 0 ? Math.Log10(_dLabelX) : double.NaN) : _dLabelX;
					double ly = bYLog ? (_dLabelY > 0 ? Math.Log10(_dLabelY) : double.NaN) : _dLabelY;
					if (Axises.IsPoinInDrawZone(lx, ly))
						DrawMarker(g, ptMarkerLabel, ptMarkerLabel2, lx, ly);
				}
			}
		}
	}
}
