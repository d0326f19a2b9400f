/*
 * Holds the point series for a two-parameter scatter plot and hands drawing, zooming and
 * coordinate conversion to an nmGraph1 instance. SetXYPlotParamDraw must be called first. It
 * stores the main and filtered arrays and, for each axis whose log flag is set, drops points with
 * non-positive values and replaces the rest with their base-10 logarithms. Each paint recomputes
 * the axis ranges from both series, widening auto-adjusting log axes to whole decades, before
 * calling Draw. Hit testing maps points to window coordinates through the same settings object and
 * returns the stored index of the nearest point.
 */
using System;
using System.Drawing;

using nmShared;
using nmProjInfo;

namespace nmGraphs
{

	public class XYPlot : nmBasePlot
	{
		/// <summary>
		/// Axis range in data units, after any log10 conversion. RecalcMinMaxLocal recomputes it on
		/// every paint.
		/// </summary>
		private double m_iMinX;
		private double m_iMaxX;
		private double m_iMinY;
		private double m_iMaxY;
		/// <summary>
		/// Parameter numbers compared by GetMinVal and GetMaxVal: a number equal to m_iParXIndex
		/// (0) selects the X arrays, and any other number selects Y.
		/// </summary>
		private int m_iParXIndex;
		private int m_iParYIndex = 1;
		/// <summary>
		/// Point indexes parallel to m_darrDataX and m_darrDataY. GetIndex returns these values,
		/// not array positions.
		/// </summary>
		public int[] m_arrIndexs;
		private double[] m_darrDataX;
		private double[] m_darrDataY;
		private int[] m_arrIndexNonCalculated;
		/// <summary>
		/// Passed unchanged to Draw; starts at -1.
		/// </summary>
		public int _indexSelected = -1;
		// added support for filtered data
		public int[] m_arrIndexsFiltered;
		private double[] m_darrDataFilteredX;
		private double[] m_darrDataFilteredY;

		// added support for filtered marks
		public bool m_bShowFiltered;

		// indexs of the pareto optimal points
		private int[] m_arrIndexsPareto;

		// flags for logarithimed scales
		public bool m_bXLogMash;
		/// <summary>
		/// Both log flags must be set before SetXYPlotParamDraw, which converts the stored arrays
		/// only once. RecalcMinMaxLocal and Draw read the flags again on each paint, so setting one
		/// later leaves the data unconverted while the axis is treated as logarithmic.
		/// </summary>
		public bool m_bYLogMash;

		private string _sFormatX = "";
		private string _sFormatY = "";



		public string m_sXLabelText;
		public string m_sYLabelText;

		private Rectangle m_rDrwBox = new Rectangle(0, 0, 0, 0);

		/// <summary>
		/// Performs the drawing, zoom and window/real conversions; its cnv range backs the bound
		/// checks.
		/// </summary>
		public nmGraph1 m_XYPlotSettings = new nmGraph1();

		public XYPlot()
		{
		}

		/// <summary>
		/// Keeps references to the caller's arrays, then swaps in new arrays for any axis that
		/// needs log conversion.
		/// </summary>
		public void SetXYPlotParamDraw(string sParamNameX,
									   string sParamNameY,
									   int[] arrIndexs,
									   double[] darrDataX,
									   double[] darrDataY,
									   int[] arrIndexsFiltered,
									   double[] darrDataFilteredX,
									   double[] darrDataFilteredY,
									   int indexSelected,
									   int[] arrIndexsPareto,
										int[] arrIndexNonCalculated,
										string sFormatX, string sFormatY)
		{
			m_arrIndexsPareto = arrIndexsPareto;
			_indexSelected = indexSelected;
			m_sXLabelText = sParamNameX;
			m_sYLabelText = sParamNameY;

			m_arrIndexs = arrIndexs;
			m_darrDataX = darrDataX;
			m_darrDataY = darrDataY;
			m_arrIndexNonCalculated = arrIndexNonCalculated;

			m_arrIndexsFiltered = arrIndexsFiltered;
			m_darrDataFilteredX = darrDataFilteredX;
			m_darrDataFilteredY = darrDataFilteredY;

			// converting X
			if (m_bXLogMash)
			{
				// Filters by X and carries Y and the indexes along. Because the Y pass runs on the
				// result, a point survives with both flags set only if X and Y are both positive.
				ConvertToLog(ref m_arrIndexs, ref m_darrDataX, ref m_darrDataY);
				ConvertToLog(ref m_arrIndexsFiltered, ref m_darrDataFilteredX, ref m_darrDataFilteredY);
			}

			// converting Y
			if (m_bYLogMash)
			{
				// The swapped argument order makes Y the value that is tested and converted, while
				// X is carried along.
				ConvertToLog(ref m_arrIndexs, ref m_darrDataY, ref m_darrDataX);
				ConvertToLog(ref m_arrIndexsFiltered, ref m_darrDataFilteredY, ref m_darrDataFilteredX);
			}

			_sFormatX = sFormatX;
			_sFormatY = sFormatY;
		}

		private double ConvertToLog(double dblVal)
		{
			return Math.Log10(dblVal);
		}

		/// <summary>
		/// Keeps only positions whose first value is above zero. For example, first {-1, 10, 100},
		/// second {5, 6, 7} and indexes {0, 1, 2} become {1, 2}, {6, 7} and {1, 2}.
		/// </summary>
		private void ConvertToLog(ref int[] arrIndexes, ref double[] arrDataFirst, ref double[] arrDataSecond)
		{
			// Returns with the arrays untouched, so a null or empty filtered series stays as it
			// was.
			if (arrDataFirst == null || arrDataFirst.Length == 0 ||
				arrDataSecond == null || arrDataSecond.Length == 0)
			{
				return;
			}
			int iValidVals = 0;
			for (int i = 0; i < arrDataFirst.Length; i++)
			{
				// Zero, negatives and NaN all fail this test, so log10 is only applied to values
				// it can take.
				if (arrDataFirst[i] > 0d)
				{
					iValidVals++;
				}
			}

			// storing indexes
			int[] arrIndexesValid = new int[iValidVals];
			double[] arrDataFirstLoc = new double[iValidVals];
			double[] arrDataSecondLoc = new double[iValidVals];
			int iInd = 0;
			for (int i = 0; i < arrDataFirst.Length; i++)
			{
				if (arrDataFirst[i] > 0d)
				{
					// arrIndexes must be at least as long as arrDataFirst for this lookup.
					arrIndexesValid[iInd] = arrIndexes[i];
					arrDataFirstLoc[iInd] = ConvertToLog(arrDataFirst[i]);
					arrDataSecondLoc[iInd++] = arrDataSecond[i];
				}
			}

			// Only the references change; the new arrays are fresh, so the caller's originals keep
			// their values.
			arrIndexes = arrIndexesValid;
			arrDataFirst = arrDataFirstLoc;
			arrDataSecond = arrDataSecondLoc;
		}

		/// <summary>
		/// Returns the first value that nmMathHelper does not flag as abnormal, or 0 when the array
		/// is null, empty or has no such value. GetMinVal and GetMaxVal use it as their starting
		/// value.
		/// </summary>
		private double RetVal(double[] darrData)
		{
			if (darrData == null || darrData.Length == 0)
			{
				return 0;
			}

			for (int i = 0; i < darrData.Length; i++)
			{
				if (nmMathHelper.ValueIsAbnormal(darrData[i]) == false)
				{
					return darrData[i];
				}
			}
			return 0;
		}

		/// <summary>
		/// Scans the main series, then the filtered one, skipping abnormal values. For example,
		/// main {2, 5, 1} with filtered {7} starts at 2, rises to 5, and then rises to 7.
		/// </summary>
		private double GetMaxVal(int iParamNum)
		{
			double[] darrData;
			double[] darrDataFiltered;

			darrData = iParamNum == m_iParXIndex ? m_darrDataX : m_darrDataY;
			darrDataFiltered = iParamNum == m_iParXIndex ? m_darrDataFilteredX : m_darrDataFilteredY;

			double dblMaxVal = RetVal(darrData);
			if (darrData != null && darrData.Length > 0)
			{

				dblMaxVal = RetVal(darrData);
				for (int i = 0; i < darrData.Length; i++)
				{
					if (darrData[i] > dblMaxVal && nmMathHelper.ValueIsAbnormal(darrData[i]) == false)
					{
						dblMaxVal = darrData[i];
					}
				}
			}
			else if (darrDataFiltered != null)
			{
				// With no main data, the filtered series supplies the starting value instead.
				dblMaxVal = RetVal(darrDataFiltered);
			}

			if (darrDataFiltered != null)
			{
				for (int i = 0; i < darrDataFiltered.Length; i++)
				{
					if (darrDataFiltered[i] > dblMaxVal && nmMathHelper.ValueIsAbnormal(darrDataFiltered[i]) == false)
					{
						dblMaxVal = darrDataFiltered[i];
					}
				}
			}

			return dblMaxVal;
		}

		/// <summary>
		/// Mirrors GetMaxVal. If neither series has data, the result stays 0.
		/// </summary>
		private double GetMinVal(int iParamNum)
		{
			double[] darrData = iParamNum == m_iParXIndex ? m_darrDataX : m_darrDataY;
			double[] darrDataFiltered = iParamNum == m_iParXIndex ? m_darrDataFilteredX : m_darrDataFilteredY;

			double dblMinVal = 0;
			if (darrData != null && darrData.Length > 0)
			{
				dblMinVal = RetVal(darrData);
				for (int i = 0; i < darrData.GetLength(0); i++)
				{
					if (darrData[i] < dblMinVal && nmMathHelper.ValueIsAbnormal(darrData[i]) == false)
					{
						dblMinVal = darrData[i];
					}
				}
			}
			else if (darrDataFiltered != null)
			{
				dblMinVal = RetVal(darrDataFiltered);
			}

			if (darrDataFiltered != null)
			{
				for (int i = 0; i < darrDataFiltered.Length; i++)
				{
					if (darrDataFiltered[i] < dblMinVal && nmMathHelper.ValueIsAbnormal(darrDataFiltered[i]) == false)
					{
						dblMinVal = darrDataFiltered[i];
					}
				}
			}
			return dblMinVal;
		}




		#region Functions
		/// <summary>
		/// Y is computed before X, and each min/max pair comes from the main and filtered series
		/// together, so filtered points are never clipped.
		/// </summary>
		protected void RecalcMinMaxLocal()
		{
			m_iMinY = GetMinVal(m_iParYIndex);
			m_iMaxY = GetMaxVal(m_iParYIndex);

			m_iMinX = GetMinVal(m_iParXIndex);
			m_iMaxX = GetMaxVal(m_iParXIndex);

			// check logarithmic scaling
			if (m_bYLogMash == true && ((nmProjInfo.nmGraphBase)m_XYPlotSettings).Axises.nmaLeft.ResizingMode == nmGraphResizingMode.nmgrmAutoAdjust)
			{
				// This reduces to floor(min) and floor(max)+1 in log units, so the axis spans
				// whole decades. For example, 0.3..2.4 becomes 0..3, and an exact 2.0 maximum
				// still becomes 3.
				m_iMinY = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, m_iMinY)))));
				m_iMaxY = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, m_iMaxY)))) * 10);
			}

			if (m_bXLogMash == true && ((nmProjInfo.nmGraphBase)m_XYPlotSettings).Axises.nmaBottom.ResizingMode == nmGraphResizingMode.nmgrmAutoAdjust)
			{
				m_iMinX = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, m_iMinX)))));
				m_iMaxX = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, m_iMaxX)))) * 10);
			}
		}


		/// <summary>
		/// Ranges are recalculated on every call, so data or flag changes show on the next paint
		/// without an explicit refresh.
		/// </summary>
		public void DoPaintXYPlot(Graphics g, Rectangle rRealBox, Rectangle rClipBox, bool bDraw, bool bDrawBackgroundOnly)
		{
			RecalcMinMaxLocal();
			// Pareto indexes are handed over just before Draw, which receives everything else as
			// arguments.
			m_XYPlotSettings._arrIndexsPareto = m_arrIndexsPareto;

			m_XYPlotSettings.Draw(g,
								  rRealBox,
								  rClipBox,
								  m_sXLabelText,
								  m_sYLabelText,
								  m_iMinX,
								  m_iMaxX,
								  m_iMinY,
								  m_iMaxY,
								  _indexSelected,
								  m_darrDataX,
								  m_darrDataY,
								  m_darrDataFilteredX,
								  m_darrDataFilteredY,
								  m_arrIndexs,
								  m_arrIndexsFiltered,
								  m_bShowFiltered,
								  m_arrIndexNonCalculated,
								  m_bXLogMash,
								  m_bYLogMash,
								  bDraw,
								  bDrawBackgroundOnly,
								  _sFormatX, _sFormatY);
		}


		// --- XYPlot::DoPaintXYPlot
		// PURPOSE:
		//   to visualize calculated values
		// RETURNS:
		//   nothing
		public void DoPaintXYPlot(Graphics g, Rectangle rRealBox, Rectangle rClipBox)
		{
			// Full draw, not background only.
			DoPaintXYPlot(g, rRealBox, rClipBox, true, false);
		}


		public bool ZoomOutIsEnabled
		{
			get
			{
				return m_XYPlotSettings.ZoomOutIsEnabled;
			}
		}


		public bool ZoomInIsEnabled
		{
			get
			{
				return m_XYPlotSettings.ZoomInIsEnabled;
			}
		}


		// --- XYPlot::ZoomIn
		// PURPOSE:
		//   to process zoom in request
		// RETURNS:
		//   the resulting size
		public SizeF ZoomIn()
		{
			return m_XYPlotSettings.ZoomIn();
		}


		// --- XYPlot::ZoomOut
		// PURPOSE:
		//   to process zoom out request
		// RETURNS:
		//   the resulting size
		public SizeF ZoomOut()
		{
			return m_XYPlotSettings.ZoomOut();
		}

		public SizeF ZoomReset(double dW, double dH)
		{
			return m_XYPlotSettings.ZoomReset(dW, dH);
		}

		public SizeF ZoomResetPhysical(double dW, double dH)
		{
			return m_XYPlotSettings.ZoomResetPhysical(dW, dH);
		}


		public double WinX2Real(double x)
		{
			return m_XYPlotSettings.WinX2Real(x);
		}

		public double WinY2Real(double y)
		{
			return m_XYPlotSettings.WinY2Real(y);
		}

		protected double Real2WinX(double x)
		{
			return m_XYPlotSettings.Real2WinX(x);
		}

		protected double Real2WinY(double y)
		{
			return m_XYPlotSettings.Real2WinY(y);
		}

		/// <summary>
		/// Compares against the settings object's cnv range, with both ends inclusive.
		/// </summary>
		public bool CheckXValueToBound(double dX)
		{
			return m_XYPlotSettings.cnv.fMinX <= dX && dX <= m_XYPlotSettings.cnv.fMaxX;
		}

		public bool CheckYValueToBound(double dY)
		{
			return m_XYPlotSettings.cnv.fMinY <= dY && dY <= m_XYPlotSettings.cnv.fMaxY;
		}

		public bool CheckXYValueToBound(double dX, double dY)
		{
			return CheckXValueToBound(dX) && CheckYValueToBound(dY);
		}

		#region Selection support

		// --- XYPlot::TriangleHypotenuse
		// PURPOSE:
		//   to calculate a hypotenuse of triangle
		// RETURNS:
		//   hypotenuse
		protected static double TriangleHypotenuse(double dblLeg1, double dblLeg2)
		{
			// Euclidean distance of the two legs; callers pass window-coordinate differences.
			return Math.Sqrt(Math.Abs(dblLeg1 * dblLeg1) + Math.Abs(dblLeg2 * dblLeg2));
		}


		// --- XYPlot::GetIndex
		// PURPOSE:
		//   to get iIndex of a point of a specified by coords
		// RETURNS:
		//   iIndex or -1
		protected int GetIndex(int[] arrIndex, double[] arrX, double[] arrY,
			double xVal, double yVal,
			ref double dblMinRadiusOld)
		{
			if (arrIndex == null || arrIndex.Length == 0)
			{
				return -1;
			}
			if (arrX == null && arrY == null)
			{
				return -1;
			}
			// The three arrays must be parallel: equal lengths, or no search is done.
			if (arrX == null || arrX.Length == 0 || arrY == null || arrY.Length == 0 ||
				arrIndex.Length != arrX.Length || arrX.Length != arrY.Length)
			{
				return -1;
			}

			// Distances are measured in window units, so the pick radius does not depend on the
			// data scale or on log conversion.
			double xValLoc = Real2WinX(xVal);
			double yValLoc = Real2WinY(yVal);

			// A zero radius is seeded with the diagonal of the current range in window units, so
			// any point closer than that diagonal can be picked. A nonzero value lets a caller
			// carry the best distance from an earlier search.
			if (0 == dblMinRadiusOld)
			{
				dblMinRadiusOld = TriangleHypotenuse(Real2WinX(m_iMaxX) - Real2WinX(m_iMinX), Real2WinY(m_iMaxY) - Real2WinY(m_iMinY));
			}
			// just initial value

			int iIndexFound = -1;

			// idle search
			for (int i = 0; i < arrIndex.Length; i++)
			{
				double dblRadius = TriangleHypotenuse(Real2WinX(arrX[i]) - xValLoc, Real2WinY(arrY[i]) - yValLoc);
				// The comparison is strict, so among equally close points the earliest one wins.
				if (dblRadius < dblMinRadiusOld)
				{
					dblMinRadiusOld = dblRadius;
					iIndexFound = arrIndex[i];
				}
			}
			return iIndexFound;
		}

		/// <summary>
		/// With the flag set, searches the filtered and main series together; otherwise it searches
		/// only the main series.
		/// </summary>
		public int GetIndex(double x, double y, bool invalidPointsAvalableForSelection)
		{
			double dblRadius = 0;
			int[] arrIndex;
			double[] arrX;
			double[] arrY;

			if (invalidPointsAvalableForSelection)
			{
				// combine arrays
				var arrIx = new System.Collections.Generic.List<int>();
				// Filtered entries go first, so they win ties. If the filtered index and data
				// counts differ, the combined lengths mismatch and the search returns -1.
				if (m_arrIndexsFiltered != null)
				{
					arrIx.AddRange(m_arrIndexsFiltered);
				}
				if (m_arrIndexs != null)
				{
					arrIx.AddRange(m_arrIndexs);
				}
				arrIndex = arrIx.ToArray();

				var arrX_ = new System.Collections.Generic.List<double>();
				if (m_darrDataFilteredX != null)
				{
					arrX_.AddRange(m_darrDataFilteredX);
				}
				if (m_darrDataX != null)
				{
					arrX_.AddRange(m_darrDataX);
				}
				arrX = arrX_.ToArray();

				arrX_ = new System.Collections.Generic.List<double>();
				if (m_darrDataFilteredY != null)
				{
					arrX_.AddRange(m_darrDataFilteredY);
				}
				if (m_darrDataY != null)
				{
					arrX_.AddRange(m_darrDataY);
				}
				arrY = arrX_.ToArray();
			}
			else
			{
				arrIndex = m_arrIndexs;
				arrX = m_darrDataX;
				arrY = m_darrDataY;
			}
			// Starting at 0 triggers the diagonal seeding in the protected overload.
			return GetIndex(arrIndex, arrX, arrY, x, y, ref dblRadius);
		}

		#endregion
		#endregion
	}
}
