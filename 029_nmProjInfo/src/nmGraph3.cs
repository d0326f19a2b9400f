/*
 * Draws a set of criteria as stacked horizontal bars, each with its minimum, maximum and current
 * value, its name and whether it is minimized or maximized. The class keeps three column styles
 * (value fill, background, abnormal), three fonts and three label colors. SetDefaultProp fills
 * these from nmMUISupport defaults, and ApplyTo and CopyGraph3 copy them to another instance. Draw
 * shrinks the box with RecalcDrawRect, sets up the converter and axes, and flips the Y axis. It
 * then lays out one bar per criterion, using DrawText and MeasureText so fonts scale with
 * cnv.m_fKMash.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using nmShared;
using nmMUI;

namespace nmProjInfo
{
	/// <summary>
	/// Summary description for nmGraph3.
	/// </summary>
	[Serializable]
	public class nmGraph3 : nmGraphBase
	{
		/// <summary>
		/// Style of the filled part of a bar. Draw paints it with a gradient, with a width
		/// proportional to where the current value lies between the criterion's dMinVal and
		/// dMaxVal.
		/// </summary>
		public nmHistColumn ColumnFore = new nmHistColumn();
		/// <summary>
		/// Style of the full-width bar (70 real X units) that Draw paints behind every criterion.
		/// </summary>
		public nmHistColumn ColumnBack = new nmHistColumn();
		/// <summary>
		/// Style of the full-width bar that Draw paints over the background when a criterion's
		/// value cannot be converted to a double or is flagged abnormal.
		/// </summary>
		public nmHistColumn ColumnAbnormal = new nmHistColumn();

		/// <summary>
		/// Text colors: the column label color is for criterion names and the minimize/maximize
		/// text, and the value label color is for the min, max and current values. Draw assigns the
		/// graph label color to both the left and bottom axis labels.
		/// </summary>
		public Color clrColumnLabelColor;
		public Color clrColumnValueLabelColor;
		public Color clrGraphLabelColor;

		/// <summary>
		/// Fonts matching the colors above. Draw uses a bold variant of the column label font for
		/// criterion names and puts the graph label font on the bottom axis label.
		/// </summary>
		public nmFont nmfColumnLabel = new nmFont();
		public nmFont nmfColumnValueLabel = new nmFont();
		public nmFont nmfGraphLabel = new nmFont();

		/// <summary>
		/// Every new instance, including the one built inside CopyGraph3, starts from the
		/// nmMUISupport defaults.
		/// </summary>
		public nmGraph3()
		{
			SetDefaultProp ();
		} // end of nmGraph3 ()

		/// <summary>
		/// Copies the base settings first and then this class's own settings. Columns go through
		/// their own ApplyTo, target fonts are replaced with the result of nmFont.Copy, and Color
		/// values are structs, so plain assignment copies them.
		/// </summary>
		public void  ApplyTo (nmGraph3 target)
		{
			// éÃÃ”Õ›» …” ¥Ã¿«ﬁÀŒ≈ÕŸÃ»ƒÀ≈ Ã‹
			base.ApplyTo (target);
			this.ColumnFore.ApplyTo (target.ColumnFore);
			this.ColumnBack.ApplyTo (target.ColumnBack);
			this.ColumnAbnormal.ApplyTo (target.ColumnAbnormal);

			target.nmfColumnLabel = nmFont.Copy (this.nmfColumnLabel);
			target.nmfColumnValueLabel = nmFont.Copy (this.nmfColumnValueLabel);
			target.nmfGraphLabel = nmFont.Copy (this.nmfGraphLabel);

			target.clrColumnLabelColor = this.clrColumnLabelColor;
			target.clrColumnValueLabelColor = this.clrColumnValueLabelColor;
			target.clrGraphLabelColor = this.clrGraphLabelColor;


		} // end of public void ApplyTo (nmGraph3 target)

		/// <summary>
		/// Resets the base settings, then each column, and then overrides the column colors, line
		/// widths, line colors and hatch styles with the nmMUISupport values for the valid, invalid
		/// and failed cases.
		/// </summary>
		public void  SetDefaultProp ()
		{
			// éÃÃ”Õ›» …” ¥Ã¿«ﬁÀŒ≈ÕŸÃ» ‚≈“≈ÿ…
			base.SetDefaultProp ();
			// € …÷ ¬—¡‘»Õ› €
			ColumnFore.SetDefaultProp ();
			ColumnFore.ColumnColor = nmMUISupport.nmGraph3DefaultColumnValidColor;
			ColumnFore.ColumnLine.Size.Width = nmMUISupport.nmGraph3DefaultColumnValidColumnLineWidth;
			ColumnFore.ColumnLine.Color = nmMUISupport.nmGraph3DefaultColumnValidColumnLineColor;
			// All three columns default to solid lines and solid fill. Draw switches ColumnFore to
			// a gradient only while painting a bar and then puts the stored fill type back.
			ColumnFore.ColumnLine.Type = nmLineType.Solid;
			ColumnFore.FillType = nmColumnFillType.Solid;
			ColumnFore.hs = nmMUISupport.nmGraph3DefaultColumnValidHS;

			// € æ≈—“€“-‚¡ Õ€ €
			ColumnBack.SetDefaultProp ();
			ColumnBack.ColumnColor = nmMUISupport.nmGraph3DefaultColumnInvalidColor;
			ColumnBack.ColumnLine.Size.Width = nmMUISupport.nmGraph3DefaultColumnInvalidColumnLineWidth;
			ColumnBack.ColumnLine.Color = nmMUISupport.nmGraph3DefaultColumnInvalidColumnLineColor;
			ColumnBack.ColumnLine.Type = nmLineType.Solid;
			ColumnBack.FillType = nmColumnFillType.Solid;
			ColumnBack.hs = nmMUISupport.nmGraph3DefaultColumnInvalidHS;

			// € ≈‘Õ€⁄-‚¡ Õ€ €
			ColumnAbnormal.SetDefaultProp ();
			ColumnAbnormal.ColumnColor = nmMUISupport.nmGraph3DefaultColumnFailedColor;
			ColumnAbnormal.ColumnLine.Size.Width = nmMUISupport.nmGraph3DefaultColumnFailedColumnLineWidth;
			ColumnAbnormal.ColumnLine.Color = nmMUISupport.nmGraph3DefaultColumnFailedColumnLineColor;
			ColumnAbnormal.ColumnLine.Type = nmLineType.Solid;
			ColumnAbnormal.FillType = nmColumnFillType.Solid;
			ColumnAbnormal.hs = nmMUISupport.nmGraph3DefaultColumnFailedHS;

			// € ÿ—◊∆“Àœ —“»À≈… €
			this.nmfColumnLabel.SetFont (new Font ("Arial", 12, FontStyle.Regular));
			this.nmfColumnValueLabel.SetFont (new Font ("Arial", 12, FontStyle.Regular));
			this.nmfGraphLabel.SetFont (new Font ("Arial", 14, FontStyle.Bold));

			// € ÷¬≈“¿ …”Õ¿œŒ€⁄ …”‘»‘Œ¬
			clrColumnLabelColor = Color.Black;
			clrColumnValueLabelColor = Color.Black;
			// FromArgb with three arguments gives an opaque color, here pure blue.
			clrGraphLabelColor = Color.FromArgb (0, 0, 255);

		} // end of public void  SetDefaultProp ()

		//		===========================================================================
		static public nmGraph3 CopyGraph3(nmGraph3 CopyFrom)
		{
			// Shorthand that also copies the zoom data.
			return CopyGraph3 (CopyFrom, true);
		} // end of static public nmGraph3 CopyGraph3(nmGraph3 CopyFrom)

		//		===========================================================================
		static public nmGraph3 CopyGraph3(nmGraph3 CopyFrom, bool bCopuZoomData)
		{
			nmGraph3 RetVal;
			nmGraphBase gDst;

			RetVal = new nmGraph3();
            // A ref argument must be a variable of exactly the parameter type, so the new object
            // goes through an nmGraphBase variable before CopyBaseData is called.
            gDst = RetVal;
            CopyBaseData (ref gDst, CopyFrom, bCopuZoomData);

			RetVal.ColumnFore.ColumnColor = CopyFrom.ColumnFore.ColumnColor;
			RetVal.ColumnFore.ColumnLine.Color = CopyFrom.ColumnFore.ColumnLine.Color;
			RetVal.ColumnFore.ColumnLine.Size.Height = CopyFrom.ColumnFore.ColumnLine.Size.Height;
			RetVal.ColumnFore.ColumnLine.Size.Width = CopyFrom.ColumnFore.ColumnLine.Size.Width;
			RetVal.ColumnFore.ColumnLine.Type = CopyFrom.ColumnFore.ColumnLine.Type;
			RetVal.ColumnFore.FillType = CopyFrom.ColumnFore.FillType;
			RetVal.ColumnFore.hs = CopyFrom.ColumnFore.hs;

			RetVal.ColumnBack.ColumnColor = CopyFrom.ColumnBack.ColumnColor;
			RetVal.ColumnBack.ColumnLine.Color = CopyFrom.ColumnBack.ColumnLine.Color;
			RetVal.ColumnBack.ColumnLine.Size.Height = CopyFrom.ColumnBack.ColumnLine.Size.Height;
			RetVal.ColumnBack.ColumnLine.Size.Width = CopyFrom.ColumnBack.ColumnLine.Size.Width;
			RetVal.ColumnBack.ColumnLine.Type = CopyFrom.ColumnBack.ColumnLine.Type;
			RetVal.ColumnBack.FillType = CopyFrom.ColumnBack.FillType;
			RetVal.ColumnBack.hs = CopyFrom.ColumnBack.hs;

			RetVal.ColumnAbnormal.ColumnColor = CopyFrom.ColumnAbnormal.ColumnColor;
			RetVal.ColumnAbnormal.ColumnLine.Color = CopyFrom.ColumnAbnormal.ColumnLine.Color;
			RetVal.ColumnAbnormal.ColumnLine.Size.Height = CopyFrom.ColumnAbnormal.ColumnLine.Size.Height;
			RetVal.ColumnAbnormal.ColumnLine.Size.Width = CopyFrom.ColumnAbnormal.ColumnLine.Size.Width;
			RetVal.ColumnAbnormal.ColumnLine.Type = CopyFrom.ColumnAbnormal.ColumnLine.Type;
			RetVal.ColumnAbnormal.FillType = CopyFrom.ColumnAbnormal.FillType;
			RetVal.ColumnAbnormal.hs = CopyFrom.ColumnAbnormal.hs;

			RetVal.nmfColumnLabel = nmFont.Copy (CopyFrom.nmfColumnLabel);
			RetVal.nmfColumnValueLabel = nmFont.Copy (CopyFrom.nmfColumnValueLabel);
			RetVal.nmfGraphLabel = nmFont.Copy (CopyFrom.nmfGraphLabel);

			RetVal.clrColumnLabelColor = CopyFrom.clrColumnLabelColor;
			RetVal.clrColumnValueLabelColor = CopyFrom.clrColumnValueLabelColor;
			RetVal.clrGraphLabelColor = CopyFrom.clrGraphLabelColor;

			return RetVal;
		} // end of static public nmGraph3 CopyGraph3(nmGraph3 CopyFrom, bool bCopuZoomData)

		//		===========================================================================
		/// <summary>
		/// -‚˜» ¬…‘”… RealBox ‰⁄— ≈“…»”—≈œ√»‘»‘Œ¬
		/// </summary>
		//		===========================================================================
		protected Rectangle RecalcDrawRect(Graphics g, Rectangle rRealBox)
		{
			// Returns the plotting rectangle: a 3% margin on each side, then room for the left
			// axis ticks and digits and for the bottom axis label and ticks. Example: a 500x300
			// box gives deltaX 15 and deltaY 9, so X grows by 15, Width becomes 470, Y grows by 9
			// and Height becomes 282.
			Rectangle RetVal;
			int delta;
			nmAxis ax;
			SizeF sz;
			nmLabelInfo lbl;

			int deltaX, deltaY;

			RetVal = rRealBox;
			// € €«€ÕŸ … ”Õ€“≈Àœ≈‘ €
			deltaX = (int )Math.Round ((double)RetVal.Width * 0.03);
			deltaY = (int )Math.Round ((double)RetVal.Height * 0.03);
			RetVal.X += deltaX;
			RetVal.Width -= 2 * deltaX;
			RetVal.Y += deltaY;
			RetVal.Height -= 2 * deltaY;

			delta = 0;
			ax = Axises.nmaLeft;
			// The left axis shifts the rectangle right by the tick length plus the digit width,
			// and takes the digit height off the height. All of this happens only when its major
			// divisions are rendered.
			if (ax.DivisionMajor.bDivRender == true)
			{
				delta += ax.DivisionMajor.pixelLength;
				if (ax.DivisionMajor.Digital.bRenderDig == true)
				{
					delta += ax.DivisionMajor.Digital.m_iPixelLen;
					RetVal.Height -= ax.DivisionMajor.Digital.m_iPixelHeight;
				}
				if (delta > 0)
				{
					RetVal.X += delta;
					RetVal.Width -= delta;
				}
			}

			delta = 0;
			ax = Axises.nmaBottom;
			lbl = ax.Label;
			// The bottom label's measured height is reserved even when its ticks are off. Tick
			// length and digit width are added only when divisions are rendered.
			sz = lbl.Draw(g, cnv, GraphAxisType.gatDown, ax.DivisionMajor.Digital.m_iPixelLen + ax.DivisionMajor.pixelLength, true);
			delta = (int)sz.Height;

			if (ax.DivisionMajor.bDivRender == true)
			{
				delta += ax.DivisionMajor.pixelLength;
				if (ax.DivisionMajor.Digital.bRenderDig == true)
				{
					delta += ax.DivisionMajor.Digital.m_iPixelLen;
				}
			}
			if (delta > 0)
			{
				RetVal.Y += delta;
				RetVal.Height -= delta;
			}

			return RetVal;
		} // end of protected Rectangle RecalcDrawRect(Graphics g, Rectangle rRealBox)

		//		===========================================================================
		/// <summary>
		/// -»—”≈“ ‘≈ ”‘€ 
		/// </summary>
		/// <param name="rRealBox">ï…Ã…Ãœ ≤ “√œÚ›ŒÕ ‘ÕŒÕœÕ “⁄–  Œœ’«œ“ )--(®œÀ≈</param>
		//		===========================================================================
		public void Draw(Graphics g, Rectangle rRealBox, string sXLabelText, string sYLabelText, double iMinX, double iMaxX, double iMinY, double iMaxY, Crtiteria [] arrCrit, System.Collections.ArrayList alCurVals)
		{
			Font fnt;
			SizeF fntsz;
			string sLastString;

			// A null criteria list is treated as empty, so only the background and axes get drawn.
			if (arrCrit == null)
			{
				arrCrit = new Crtiteria [0];
			}

			// Keeps the full box height before shrinking, because the Y flip below has to be
			// translated by it.
			int si = rRealBox.Height;

			// € ¬—¡‘»Õ› €
			rRealBox = RecalcDrawRect (g, rRealBox);

			// € » —¬ ƒ¿”¡€ €
			this.cnv.Init (rRealBox);

			// € « ¿ÃÀœÕŸ ¬—ﬁÍ» €
			Axises.InitLabels (g, cnv, sXLabelText, false);
			// The first call sets the X label text and the second sets the Y label text.
			Axises.InitLabels (g, cnv, sYLabelText, true);

			// € ”— ¿ÕŒ¬ …“⁄ ÷¬≈“¿ …
			Axises.SetMinMaxValues (cnv, iMinY, iMaxY, false, iMinX, iMaxX, false);
			// The matrix mirrors Y, and TranslateTransform is prepended to it, so a point y ends
			// up at si - y. With si = 300, y = 0 lands at 300 and y = 300 lands at 0.
			Matrix mtrx = new Matrix (1, 0, 0, -1, 0, 0);
			g.Transform = mtrx;
			g.TranslateTransform (0, -si);
			SetMatrix (ref g);

			// € ”‘¿Õœ¬À≈¡ ŒÃÕŒ «¿ÃﬁÕ…√ ›¡€ “ŒÀﬁÀŒ 1 €
			FillBackGround(g, rRealBox);

			// These axis settings are written after RecalcDrawRect has already read the axis
			// state. They therefore change the layout only on the next Draw call for the same
			// instance.
			Axises.nmaLeft.Label.bDrawLabel = false;
			Axises.nmaLeft.Label.Color = this.clrGraphLabelColor;
			Axises.nmaLeft.bRenderLineMajor = false;
			Axises.nmaLeft.bRenderLineMinor = false;

			Axises.nmaLeft.GridLineAxis.Color = Color.LightGray;
			Axises.nmaLeft.GridLineAxis.Size.Width = 1;

			Axises.nmaLeft.DivisionMajor.bDivRender = false;

			Axises.nmaLeft.DivisionMinor.bDivRender = false;

			Axises.nmaBottom.Label.bDrawLabel = true;
			Axises.nmaBottom.Label.Color = this.clrGraphLabelColor;
			Axises.nmaBottom.Label.nmfnt.SetFont (this.nmfGraphLabel.GetNetFont ());
			Axises.nmaBottom.bRenderLineMajor = false;
			Axises.nmaBottom.bRenderLineMinor = false;

			Axises.nmaBottom.GridLineAxis.Color = Color.LightGray;
			Axises.nmaLeft.GridLineAxis.Size.Width = 1;

			Axises.nmaBottom.DivisionMajor.bDivRender = false;

			Axises.nmaBottom.DivisionMinor.bDivRender = false;

			Axises.nmaTop.GridLineAxis.Color = Color.LightGray;
			Axises.nmaTop.GridLineAxis.Size.Width = 1;

			Axises.nmaRight.GridLineAxis.Color = Color.LightGray;
			Axises.nmaRight.GridLineAxis.Size.Width = 1;

			// Digit sizes must be set up before the axes are drawn.
			Axises.InitDigitSize (g, cnv, rRealBox, "");
			Axises.Draw (g, cnv);

			int iXMin, iYMin, iXMax, iYMax;

			// The pixel bounds of the plot come from the converter's X range and the left axis Y
			// range. Everything drawn after this point is clipped to those bounds.
			iXMin = (int)cnv.Real2WinX (cnv.fMinX);
			iYMin = (int)cnv.Real2WinY (Axises.nmaLeft.MinValue);
			iXMax = (int)cnv.Real2WinX (cnv.fMaxX);
			iYMax = (int)cnv.Real2WinY (Axises.nmaLeft.MaxValue);

			Rectangle RealDrawRect = new Rectangle (iXMin, iYMin, iXMax-iXMin, iYMax-iYMin);

			g.SetClip (RealDrawRect);

			// The number of vertical slots depends on the criteria count: up to 5 criteria use 5
			// slots, 6 to 10 use 10, and more use 20.
			int iCrCnt = arrCrit.Length;
			int iDivCnt;

			if (iCrCnt <= 5)
			{
				iDivCnt = 5;
			} // end of if (iCrCnt <= 5)
			else
			{
				if ((iCrCnt > 5) && (iCrCnt <= 10))
				{
					iDivCnt = 10;
				} // end of if ((iCrCnt > 5) && (iCrCnt <= 10))
				else
				{
					iDivCnt = 20;
				} // end of else of if ((iCrCnt > 5) && (iCrCnt <= 10))
			} // end of else of if (iCrCnt <= 5)

			// Worked layout with Y range 0..100 and 3 criteria: dh is 20 and dColSize starts at
			// 12. If the text is 4 units tall, dBaseInt is 3.2, dTextSize is 7.2 and dColSize
			// becomes 12.8. Then dAllLen is 52.8 and dempty is 23.6, which centres the stack.
			double dh = (iMaxY - iMinY)/iDivCnt;
			double dColSize = dh * 0.6;
			fnt = this.nmfColumnValueLabel.GetNetFont();
			// The height of a sample string sets the text strip that is reserved between bars.
			fntsz = MeasureText (g, cnv, fnt, "OTD"); // € …— ÷–œ” ﬁ⁄È Õ€«›ŒÃ √œ—…“≈Ã…Àœ›ŒÕ ‘≈∆—√ €
			// Converts the pixel text height into real Y units by taking the difference of two
			// WinY2Real results.
			double dsmlWin = cnv.WinY2Real (fntsz.Height) - cnv.WinY2Real (0);
			double dBaseInt = (dh - dsmlWin)*0.2;
			double dTextSize = dBaseInt + dsmlWin;
			dColSize = Math.Max (dColSize, dh - dTextSize);
			double dAllLen = (dColSize + dTextSize)*iCrCnt - dTextSize;
			double dempty = (iMaxY-iMinY)/2 - dAllLen/2;

			// Runs from the last criterion to the first. The last criterion gets the lowest dempty
			// offset and each earlier one sits dColSize + dTextSize higher.
			for (int i = iCrCnt-1; i > -1 ; i--)
			{
				string sBarFormat = arrCrit[i].sFormat;
				string sValStr = "";
				// When values are given, alCurVals must be indexed like arrCrit; items that are not
				// numbers are shown as abnormal.
				if (alCurVals != null && alCurVals.Count > 0)
				{
					// The value list must be indexed like arrCrit. When the list is null or empty,
					// sValStr stays empty, so only the background bar and the text labels are
					// drawn.
					sValStr = CheckValueToAbnormal (alCurVals [i]) ? nmFormatHelper.GetFormatedValue (Convert.ToDouble (alCurVals [i]), sBarFormat) : " " + nmMUISupport.nmSharedConstcsAbnormalPoint;
				}

				// Every bar starts at real X 5. The width and height are converted to pixel spans
				// by subtracting the two Real2Win results.
				ColumnBack.Draw (g, cnv, 5, dempty, cnv.Real2WinX (70) - cnv.Real2WinX (0), cnv.Real2WinY (dempty + dColSize) - cnv.Real2WinY (dempty));
				if (sValStr != "")
				{
					if (CheckValueToAbnormal(alCurVals [i]))
					{
						// Fraction of the range the value covers. For example, value 30 with min 0
						// and max 60 gives 0.5, a 35-unit fill. The fraction is not clamped here.
						// Zero is raised to 0.008 so that a thin sliver still shows.
						double dfilled = (Convert.ToDouble (alCurVals [i]) - arrCrit[i].dMinVal)/(arrCrit[i].dMaxVal - arrCrit[i].dMinVal);
						if (dfilled == 0)
						{
							dfilled = 0.008;
						}
						// Keeps the stored fill type so that the temporary gradient does not
						// persist in the settings.
						nmColumnFillType FilType = ColumnFore.FillType;
						ColumnFore.FillType = nmColumnFillType.Gradient;

						// Gradient direction depends on the criterion: angle 0 for minimized
						// criteria and 180 for maximized ones.
						ColumnFore.fAngle = (arrCrit[i].cmmType == CrtiteriaMinMax.Min) ? 0 : 180;
						ColumnFore.Draw (g, cnv, 5, dempty, cnv.Real2WinX (70*dfilled) - cnv.Real2WinX (0), cnv.Real2WinY (dempty + dColSize) - cnv.Real2WinY (dempty));

						ColumnFore.FillType = FilType;
					} // end of if (CheckValueToAbnormal(alCurVals [i]))
					else
					{
						// Reached when values were supplied but this one is not usable. It shows
						// the abnormal marker and covers the full width with ColumnAbnormal.
						sValStr = " " + nmMUISupport.nmSharedConstcsAbnormalPoint;
						ColumnAbnormal.Draw (g, cnv, 5, dempty, cnv.Real2WinX (70) - cnv.Real2WinX (0), cnv.Real2WinY (dempty + dColSize) - cnv.Real2WinY (dempty));
					} // end of else of if (CheckValueToAbnormal(alCurVals [i]))
				} // end of if (sValStr != "")

				// € Õ“Œ «¿œ ¿Ã≈œ ‘…–“Œ’—“⁄ €
				string sTxtMin = nmMUISupport.nmGraph3Min + nmFormatHelper.GetFormatedValue (arrCrit[i].dMinVal, sBarFormat);
				// The minimum label sits at X 0, half the base gap below the bar.
				DrawText (g, cnv, this.nmfColumnValueLabel.GetNetFont(), clrColumnValueLabelColor, new PointF ((float)cnv.Real2WinX (0), (float)cnv.Real2WinY (dempty - dBaseInt/2)), sTxtMin);

				// € —…—“≈œÕŒ «¿œ ¿Ã≈œ ‘…–“Œ’—“⁄ €
				sTxtMin = nmMUISupport.nmGraph3Max + nmFormatHelper.GetFormatedValue (arrCrit[i].dMaxVal, sBarFormat);
				SizeF szTxtMin = MeasureText (g, cnv, this.nmfColumnValueLabel.GetNetFont(), sTxtMin);
				// The maximum label is right-aligned to X 80 by subtracting its measured width.
				DrawText (g, cnv, this.nmfColumnValueLabel.GetNetFont(), clrColumnValueLabelColor, new PointF ((float)cnv.Real2WinX (80) - szTxtMin.Width, (float)cnv.Real2WinY (dempty - dBaseInt/2)), sTxtMin);

				// € “≈ ”‘ › €¿ ÷…… “≈Ã≈Õ« €
				sTxtMin = sValStr;
				szTxtMin = MeasureText (g, cnv, this.nmfColumnValueLabel.GetNetFont(), sTxtMin);
				float fyCVal = (float)cnv.Real2WinY (dempty + dColSize/2);
				// The current value is centred at X 40, on the vertical middle of the bar, offset
				// by half the text height.
				DrawText (g, cnv, this.nmfColumnValueLabel.GetNetFont(), clrColumnValueLabelColor, new PointF ((float)cnv.Real2WinX (40) - szTxtMin.Width/2, fyCVal + szTxtMin.Height/2), sTxtMin);

				// € Õ¿«€¬¿Õ… ‘„≈‘› €
				Font fCRFnt = new Font(this.nmfColumnLabel.GetNetFont(), FontStyle.Bold);
				// The bold criterion name is placed at X 82, level with the bar's upper edge. The
				// minimize/maximize text goes under it.
				DrawText (g, cnv, fCRFnt, clrColumnLabelColor, new PointF ((float)cnv.Real2WinX (82), (float)cnv.Real2WinY (dempty + dColSize)), arrCrit[i].sName);

				// € º¿—Õ . ÷…» €
				sLastString =  arrCrit[i].cmmType == CrtiteriaMinMax.Min ? nmMUISupport.nmGraph3Minimize : nmMUISupport.nmGraph3Maximize;
				szTxtMin = MeasureText (g, cnv, this.nmfColumnLabel.GetNetFont(), sLastString);
				DrawText (g, cnv, this.nmfColumnLabel.GetNetFont(), clrColumnLabelColor, new PointF ((float)cnv.Real2WinX (82), (float)cnv.Real2WinY (dempty) + szTxtMin.Height - 10), sLastString);

				// Moves the offset up past this bar and its text strip, ready for the next
				// criterion.
				dempty += dColSize+dTextSize;
			} // end of for (int i = iCrCnt-1; i > -1 ; i--)

			// Clears the flip and the clip so the caller gets the Graphics back without them.
			g.ResetTransform();
			g.ResetClip ();
		} // end of public void Draw(Graphics g, Rectangle rRealBox, string sXLabelText, string sYLabelText, double iMinX, double iMaxX, double iMinY, double iMaxY, Crtiteria [] arrCrit, System.Collections.ArrayList alCurVals)

		//		===========================================================================
		/// <summary>
		/// ¡“¿≈“¿ÕÃ”œ ≈œ ÃÕŒÕœÕ∆⁄ false ‚–œÊ≈ Œ“–≈◊≈√¡ €≈
		/// </summary>
		//		===========================================================================
		private bool CheckValueToAbnormal(object oVal)
		{
			double dVal = 0;
			try
			{
				dVal = Convert.ToDouble (oVal);
			} // end of try
			catch
			{
				return  false;
			} // end of catch
			return ! nmMathHelper.ValueIsAbnormal (dVal);
		} // end of private bool CheckValueToAbnormal(object oVal)

		//		===========================================================================
		/// <summary>
		/// -¿–»…ÿ’ ≈“€ //¿œ”÷…ﬁƒœÀ“ Œ≈››Œ“»¬’—“… inX , inY X!=0 ¬—≈ª«—≈œ“€
		/// </summary>
		//		===========================================================================
		public void DrawText(Graphics g, CoorConverter cnv, Font fnt, Color clr, PointF pnt, string sText)
		{
			// Scales the font by the converter factor and maps the point through the current
			// transform into device coordinates. It then resets the transform and draws at the
			// translated origin, so the text is not mirrored by the Y flip, and finally restores
			// the saved state.
			Font nFnt = new Font (fnt.FontFamily, fnt.Size * (float)cnv.m_fKMash, fnt.Style);
			GraphicsState state = g.Save();
			PointF [] wPt = {pnt};
			g.Transform.TransformPoints (wPt);

			g.ResetTransform();
			g.TranslateTransform(wPt[0].X, wPt[0].Y);

			SolidBrush brUsed = new SolidBrush(clr);

			g.DrawString (sText, nFnt, brUsed, 0, 0);

			g.Restore (state);
		} // end of public void DrawText(Graphics g, CoorConverter cnv, Font fnt, Color clr, PointF pnt, string sText)

		//		===========================================================================
		/// <summary>
		/// -…⁄—“ ÿœ—Õ¿»…œ ›œŒÏ⁄—»¡⁄◊ÕŸ» ≈“€ «›»◊€ÕÂ U0 ‹ Ã¿ ‘–»ˆ√ √≈»— 
		/// </summary>
		//		===========================================================================
		public SizeF MeasureText(Graphics g, CoorConverter cnv, Font fnt, string sText)
		{
			// Applies the same font scaling as DrawText, so measured sizes match the drawn text.
			// The result is in pixels, and Draw converts heights with WinY2Real where it needs
			// real units.
			Font nFnt = new Font (fnt.FontFamily, fnt.Size * (float)cnv.m_fKMash, fnt.Style);
			return g.MeasureString (sText, nFnt);
		} // end of public SizeF MeasureText(Graphics g, CoorConverter cnv, Font fnt, string sText)

	} // end of public class nmGraph3 : nmGraphBase
} // end of namespace nmProjInfo
