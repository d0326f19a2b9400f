/*
 * Groups four axis objects (left, right, top and bottom) and passes each graph-wide step on to
 * them: copying settings, restoring defaults, setting ranges, measuring digits and labels, and
 * drawing. In SetMinMaxValues the right axis takes the left axis's resizing mode and major step,
 * and the top axis takes the bottom's. The CoorConverter overload then hands the bottom and left
 * ranges to the converter. InitDigitSize and InitLabels write into that same converter, which Draw
 * and DrawBounds later read.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

namespace nmProjInfo
{
	[Serializable()]
	public class nmGraphAxis : CollectionBase
	{
		public nmAxis nmaLeft = new nmAxis();
		public nmAxis nmaRight = new nmAxis();
		public nmAxis nmaTop = new nmAxis();
		public nmAxis nmaBottom = new nmAxis();

		public nmGraphAxis()
		{
		}

		/// <summary>
		/// Copies each axis's settings onto the matching axis of target, so target and its four
		/// axis fields must be non-null.
		/// </summary>
		public void ApplyTo(nmGraphAxis target)
		{
			nmaLeft.ApplyTo(target.nmaLeft);
			nmaRight.ApplyTo(target.nmaRight);
			nmaTop.ApplyTo(target.nmaTop);
			nmaBottom.ApplyTo(target.nmaBottom);
		}

		public void SetDefaultProp()
		{
			nmaLeft.SetDefaultProp();
			nmaRight.SetDefaultProp();
			nmaTop.SetDefaultProp();
			nmaBottom.SetDefaultProp();
		}

		public void Draw(Graphics g, CoorConverter cnv)
		{
			// Grids come only from the left and bottom axes and are drawn before any axis line, so
			// the lines and labels of all four sides are painted over the grid.
			nmaLeft.DrawGrid(g, cnv, GraphAxisType.gatLeft);
			nmaBottom.DrawGrid(g, cnv, GraphAxisType.gatDown);

			nmaLeft.DrawLineAndLabel(g, cnv, GraphAxisType.gatLeft);
			nmaRight.DrawLineAndLabel(g, cnv, GraphAxisType.gatRight);
			nmaTop.DrawLineAndLabel(g, cnv, GraphAxisType.gatUp);
			nmaBottom.DrawLineAndLabel(g, cnv, GraphAxisType.gatDown);
		}

		public void InitDigitSize(Graphics g, CoorConverter cnv, Rectangle rRealBox, String sFormatX)
		{
			// The vertical axes use the "G" format, and sFormatX covers the top and bottom axes.
			this.InitDigitSize(g, cnv, rRealBox, sFormatX, "G");
		}


		public void DrawBounds(Graphics g, CoorConverter cnv)
		{
			nmaLeft.DrawBounds(g, cnv, true);

			nmaBottom.DrawBounds(g, cnv, false);
		}


		public void InitDigitSize(Graphics g, CoorConverter cnv, Rectangle rRealBox, String sFormatX, String sFormatY)
		{
			// Vertical axes take sFormatY and horizontal axes take sFormatX.
			nmaLeft.InitDivAndDig(g, cnv, rRealBox, GraphAxisType.gatLeft, sFormatY);
			nmaRight.InitDivAndDig(g, cnv, rRealBox, GraphAxisType.gatRight, sFormatY);
			nmaTop.InitDivAndDig(g, cnv, rRealBox, GraphAxisType.gatUp, sFormatX);
			nmaBottom.InitDivAndDig(g, cnv, rRealBox, GraphAxisType.gatDown, sFormatX);

			// The converter is updated only after all four axes have been measured.
			cnv.UpdateBoundAfterInitDigits();
		}

		/// <summary>
		/// Only the left and bottom modes are exposed, because SetMinMaxValues makes the right and
		/// top axes follow them.
		/// </summary>
		public nmGraphResizingMode LeftAxisResMode
		{
			get { return nmaLeft.ResizingMode; }
			set { nmaLeft.ResizingMode = value; }
		}

		public nmGraphResizingMode BottomAxisResMode
		{
			get { return nmaBottom.ResizingMode; }
			set { nmaBottom.ResizingMode = value; }
		}

		public void InitLabels(Graphics g, CoorConverter cnv, String sLabelText, bool bIsLeftLabel)
		{
			// Each call sets one label. The text is always stored, but the converter learns of it
			// only when that label's bDrawLabel is set.
			if (bIsLeftLabel)
			{
				nmaLeft.Label.strLabelText = sLabelText;
				if (nmaLeft.Label.bDrawLabel)
				{
					cnv.InitLabels(g, sLabelText, nmaLeft.Label.nmfnt.GetNetFont(), bIsLeftLabel);
				}
			}
			else
			{
				nmaBottom.Label.strLabelText = sLabelText;
				if (nmaBottom.Label.bDrawLabel)
				{
					cnv.InitLabels(g, sLabelText, nmaBottom.Label.nmfnt.GetNetFont(), bIsLeftLabel);
				}
			}
		}


		public void SetMinMaxValues(CoorConverter cnv, double dMinValLeft,
			double dMaxValLeft, bool bAutoMinBoundVert, double dMinValTop,
			double dMaxValTop, bool bAutoMinBoundHors)
		{
			// Both vertical axes get the left range and both horizontal axes get the top range.
			// For example, left 0..10 and top 5..50 give bottom 5..50 as well.
			SetMinMaxValues(
				dMinValLeft, dMaxValLeft, dMinValLeft, dMaxValLeft, bAutoMinBoundVert,
				dMinValTop, dMaxValTop, dMinValTop, dMaxValTop, bAutoMinBoundHors);

			// The converter gets the min and max the axes hold after SetMinMaxAndStep, not the raw
			// arguments.
			cnv.InitMinMaxVals(
				nmaBottom.MinValue,
				nmaLeft.MinValue,
				nmaBottom.MaxValue,
				nmaLeft.MaxValue);
		}


		public void SetMinMaxValues(double dMinValLeft,
			double dMaxValLeft, double dMinValRight, double dMaxValRight, bool bAutoMinBoundVert, double dMinValTop,
			double dMaxValTop, double dMinValBottom, double dMaxValBottom, bool bAutoMinBoundHors)
		{
			// In automatic mode the right axis copies the left axis's mode, automatic flag and
			// step before its own range is set, so both vertical axes share one step. In manual
			// mode the incoming vertical values are ignored: both axes use the left axis's stored
			// manual range, and the bound flag is false.
			if (nmaLeft.ResizingMode == nmGraphResizingMode.Automatic)
			{
				nmaLeft.SetMinMaxAndStep(dMinValLeft, dMaxValLeft, bAutoMinBoundVert);
				nmaRight.ResizingMode = nmGraphResizingMode.Automatic;
				nmaRight.DivisionMajor.bAutomaticalSetting = nmaLeft.DivisionMajor.bAutomaticalSetting;
				nmaRight.DivisionMajor.dStep = nmaLeft.DivisionMajor.dStep;
				nmaRight.SetMinMaxAndStep(dMinValRight, dMaxValRight, bAutoMinBoundVert);
			}
			else
			{
				dMinValLeft = nmaLeft.dManualMinValue;
				dMaxValLeft = nmaLeft.dManualMaxValue;
				nmaLeft.SetMinMaxAndStep(dMinValLeft, dMaxValLeft, false);
				nmaRight.ResizingMode = nmGraphResizingMode.Manual;
				nmaRight.DivisionMajor.bAutomaticalSetting = nmaLeft.DivisionMajor.bAutomaticalSetting;
				nmaRight.DivisionMajor.dStep = nmaLeft.DivisionMajor.dStep;
				nmaRight.SetMinMaxAndStep(dMinValLeft, dMaxValLeft, false);
			}
			if (nmaBottom.ResizingMode == nmGraphResizingMode.Automatic)
			{
				nmaBottom.ResizingMode = nmGraphResizingMode.Automatic;
				nmaBottom.SetMinMaxAndStep(dMinValBottom, dMaxValBottom, bAutoMinBoundHors);
				nmaTop.ResizingMode = nmGraphResizingMode.Automatic;
				nmaTop.DivisionMajor.bAutomaticalSetting = nmaBottom.DivisionMajor.bAutomaticalSetting;
				nmaTop.DivisionMajor.dStep = nmaBottom.DivisionMajor.dStep;
				nmaTop.SetMinMaxAndStep(dMinValTop, dMaxValTop, bAutoMinBoundHors);
			}
			else
			{
				nmaBottom.ResizingMode = nmGraphResizingMode.Manual;
				// The left-range variables are reused to hold the bottom axis's manual range. The
				// vertical axes were already set above, so overwriting them here does not change
				// those axes.
				dMinValLeft = nmaBottom.dManualMinValue;
				dMaxValLeft = nmaBottom.dManualMaxValue;
				nmaBottom.SetMinMaxAndStep(dMinValLeft, dMaxValLeft, false);
				nmaTop.ResizingMode = nmGraphResizingMode.Manual;
				nmaTop.DivisionMajor.bAutomaticalSetting = nmaBottom.DivisionMajor.bAutomaticalSetting;
				nmaTop.DivisionMajor.dStep = nmaBottom.DivisionMajor.dStep;
				nmaTop.SetMinMaxAndStep(dMinValLeft, dMaxValLeft, false);
			}
		}

		public bool IsPoinInDrawZone(double dXPnt, double dYPnt)
		{
			// Bounds are inclusive. For example, with bottom 0..100 and left -1..1, (100, 0) is
			// inside and (100.1, 0) is not.
			return (nmaBottom.MinValue <= dXPnt) && (dXPnt <= nmaBottom.MaxValue) && ((nmaLeft.MinValue <= dYPnt) && (dYPnt <= nmaLeft.MaxValue));
		}
	}
}
