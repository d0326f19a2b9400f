using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using nmShared;

namespace nmProjInfo
{
	/// <summary>
	/// Settings and drawing of the histogram: the number of columns, the look of the columns for
	/// points that pass the filter, that do not, and for the column of the selected point, and the
	/// lines of the filter bounds.
	/// </summary>
	[Serializable]
	public class nmGraph2 : nmGraphBase
	{
		public int iColumnCount = 10;
		public nmHistColumn ColumnValid = new nmHistColumn();
		public nmHistColumn ColumnInvalid = new nmHistColumn();
		public nmHistColumn ColumnSelected = new nmHistColumn();
		public nmLine m_nmlLowBound = new nmLine();
		public nmLine m_nmlUpperBound = new nmLine();

		/// <summary>
		/// The filter bounds drawn over the columns (in X values); a bound is drawn when it is
		/// both visible and on.
		/// </summary>
		public bool m_bLowerVisible, m_bLower, m_bUpperVisible, m_bUpper;
		public double m_dLowerVal, m_dUpperVal;

		public nmGraph2()
		{
			SetDefaultProp();
		}

		public new void SetDefaultProp()
		{
			base.SetDefaultProp();
			iColumnCount = 10;
			ColumnValid.SetDefaultProp();
			ColumnValid.ColumnColor = Color.SteelBlue;
			ColumnInvalid.SetDefaultProp();
			ColumnInvalid.ColumnColor = Color.LightGray;
			ColumnSelected.SetDefaultProp();
			ColumnSelected.ColumnColor = Color.Lime;
			m_nmlLowBound = new nmLine { Color = Color.Green };
			m_nmlLowBound.Size.Width = 2;
			m_nmlUpperBound = new nmLine { Color = Color.Green };
			m_nmlUpperBound.Size.Width = 2;
		}

		public void ApplyTo(nmGraph2 target)
		{
			base.ApplyTo(target);
			target.iColumnCount = iColumnCount;
			ColumnValid.ApplyTo(target.ColumnValid);
			ColumnInvalid.ApplyTo(target.ColumnInvalid);
			ColumnSelected.ApplyTo(target.ColumnSelected);
			target.m_nmlLowBound = m_nmlLowBound.CreateCopy();
			target.m_nmlUpperBound = m_nmlUpperBound.CreateCopy();
		}

		static public nmGraph2 CopyGraph2(nmGraph2 CopyFrom)
		{
			return CopyGraph2(CopyFrom, true);
		}

		/// <summary>
		/// The filter bounds are not copied; they belong to the plot that shows them.
		/// </summary>
		static public nmGraph2 CopyGraph2(nmGraph2 CopyFrom, bool bCopyZoomData)
		{
			nmGraph2 RetVal = new nmGraph2();
			nmGraphBase gDst = RetVal;
			CopyBaseData(ref gDst, CopyFrom, bCopyZoomData);
			RetVal.iColumnCount = CopyFrom.iColumnCount;
			CopyFrom.ColumnValid.ApplyTo(RetVal.ColumnValid);
			CopyFrom.ColumnInvalid.ApplyTo(RetVal.ColumnInvalid);
			CopyFrom.ColumnSelected.ApplyTo(RetVal.ColumnSelected);
			RetVal.m_nmlLowBound = CopyFrom.m_nmlLowBound.CreateCopy();
			RetVal.m_nmlUpperBound = CopyFrom.m_nmlUpperBound.CreateCopy();
			return RetVal;
		}

		public void SetFilterBounds(bool bLowerVisible, bool bLower, double dLowerVal, bool bUpperVisible, bool bUpper, double dUpperVal)
		{
			m_bLowerVisible = bLowerVisible;
			m_bLower = bLower;
			m_dLowerVal = dLowerVal;
			m_bUpperVisible = bUpperVisible;
			m_bUpper = bUpper;
			m_dUpperVal = dUpperVal;
		}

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

		/// <summary>
		/// Column of value v among count equal columns over [dMinX, dMaxX] (the last one closed on
		/// the right), or -1 outside.
		/// </summary>
		static int ColumnOf(double v, double dMinX, double dMaxX, int count)
		{
			if (nmMathHelper.ValueIsAbnormal(v) || count <= 0 || dMaxX <= dMinX || v < dMinX || v > dMaxX)
				return -1;
			int j = (int)Math.Floor((v - dMinX) / (dMaxX - dMinX) * count);
			return Math.Min(j, count - 1);
		}

		/// <summary>
		/// Draws the histogram into rRealBox. darrYData holds the height of each column (from the
		/// points in darrXData that pass the filter); the points in darrDataFiltered that do not
		/// pass are stacked on top when bShowFiltered; iSelIndex is the position in darrXData of
		/// the selected point, whose column is drawn with ColumnSelected. After drawing, AfterDraw
		/// reports the window X of the plot's ends and of the filter bounds.
		/// </summary>
		public void Draw(Graphics g, Rectangle rRealBox, string sXLabelText, string sYLabelText,
			double dMinX, double dMaxX, double dMinY, double dMaxY, int iSelIndex,
			double[] darrXData, double[] darrDataFiltered, double[] darrYData, bool bShowFiltered,
			bool bDraw, bool bDrawBackgroundOnly, string sFormat)
		{
			int si = rRealBox.Height;
			Rectangle rBox = RecalcDrawRect(rRealBox);
			int count = darrYData == null ? 0 : darrYData.Length;

			// Heights of the columns of the points that do not pass the filter.
			double[] invalid = new double[count];
			if (bShowFiltered && darrDataFiltered != null)
			{
				foreach (double v in darrDataFiltered)
				{
					int j = ColumnOf(v, dMinX, dMaxX, count);
					if (j >= 0)
						invalid[j] += 1;
				}
				for (int j = 0; j < count; j++)
					dMaxY = Math.Max(dMaxY, darrYData[j] + invalid[j]);
			}
			if (dMaxY <= dMinY)
				dMaxY = dMinY + 1;

			cnv.Init(rBox);
			Axises.InitLabels(g, cnv, sXLabelText, false);
			Axises.InitLabels(g, cnv, sYLabelText, true);
			Axises.SetMinMaxValues(cnv, dMinY, dMaxY, false, dMinX, dMaxX, false);
			// The margins come from the digits measured in the previous draw; the first draw
			// measures them first.
			if (bDraw && Axises.nmaLeft.DivisionMajor.Digital.m_iPixelLen == 0)
			{
				Axises.InitDigitSize(g, cnv, rBox, sFormat ?? "", "G");
				rBox = RecalcDrawRect(rRealBox);
				cnv.Init(rBox);
				Axises.InitLabels(g, cnv, sXLabelText, false);
				Axises.InitLabels(g, cnv, sYLabelText, true);
				Axises.SetMinMaxValues(cnv, dMinY, dMaxY, false, dMinX, dMaxX, false);
			}

			Matrix mtrx = new Matrix(1, 0, 0, -1, 0, 0);
			g.Transform = mtrx;
			g.TranslateTransform(0, -si);
			SetMatrix(ref g);

			if (bDraw)
			{
				FillBackGround(g, rRealBox);
				Axises.InitDigitSize(g, cnv, rBox, sFormat ?? "", "G");
				Axises.Draw(g, cnv);

				if (!bDrawBackgroundOnly && count > 0 && dMaxX > dMinX)
				{
					int selColumn = (darrXData != null && iSelIndex >= 0 && iSelIndex < darrXData.Length)
						? ColumnOf(darrXData[iSelIndex], dMinX, dMaxX, count) : -1;
					double step = (dMaxX - dMinX) / count;
					for (int j = 0; j < count; j++)
					{
						double x = dMinX + j * step;
						double w = cnv.Real2WinX(x + step) - cnv.Real2WinX(x);
						if (darrYData[j] > 0)
						{
							nmHistColumn col = (j == selColumn) ? ColumnSelected : ColumnValid;
							col.Draw(g, cnv, x, dMinY, w, cnv.Real2WinY(dMinY + darrYData[j]) - cnv.Real2WinY(dMinY));
						}
						if (invalid[j] > 0)
						{
							ColumnInvalid.Draw(g, cnv, x, dMinY + darrYData[j], w, cnv.Real2WinY(dMinY + darrYData[j] + invalid[j]) - cnv.Real2WinY(dMinY + darrYData[j]));
						}
					}
				}

				if (m_bLowerVisible && m_bLower)
					m_nmlLowBound.DrawLine(g, cnv, m_dLowerVal, Axises.nmaLeft.MinValue, m_dLowerVal, Axises.nmaLeft.MaxValue);
				if (m_bUpperVisible && m_bUpper)
					m_nmlUpperBound.DrawLine(g, cnv, m_dUpperVal, Axises.nmaLeft.MinValue, m_dUpperVal, Axises.nmaLeft.MaxValue);
			}

			int iMinX = (int)cnv.Real2WinX(cnv.fMinX);
			int iMaxX = (int)cnv.Real2WinX(cnv.fMaxX);
			int iLower = m_bLower ? (int)cnv.Real2WinX(m_dLowerVal) : iMinX;
			int iUpper = m_bUpper ? (int)cnv.Real2WinX(m_dUpperVal) : iMaxX;
			RaiseAfterDraw(iMinX, iMaxX, iLower, iUpper);
		}
	}
}
