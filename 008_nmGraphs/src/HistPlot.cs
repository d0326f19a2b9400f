/*
 * Builds and draws a histogram of one numeric series. Callers store the data with
 * SetHistPlotParamDraw and then call DoPaintHistPlot. That method picks the X range from the fixed
 * axis bounds or the data extremes, counts values into equal-width bins in m_darrYData, and can
 * turn the counts into percentages. It then hands the result to the nmGraph2 in
 * m_HistPlotSettings. That same nmGraph2 does coordinate conversion and zoom for the public
 * members, and its AfterDraw event is raised again as this class's AfterDraw.
 */
using System;

using nmProjInfo;

namespace nmGraphs
{
    public class HistPlot : nmBasePlot
    {
        #region private var

        /// <summary>
        /// The four range fields are recomputed on every paint, and SetYArray may widen the X pair.
        /// </summary>
        private double m_dblMinX; //Minimum значение по оси X  double
        private double m_dblMaxX;//Максимум по оси X  double

        private double m_dblMinY;//Minimum  по оси Y
       private double m_dblMaxY;//Максимум по оси Y

        /// <summary>
        /// -1 means no point is selected.
        /// </summary>
        private int _indexSelected = -1;
        private string _sFormat = "";
        #endregion private var

        #region public var

        /// <summary>
        /// Point identifiers parallel to the X data, searched for _indexSelected to find the
        /// highlighted position.
        /// </summary>
        public int[] m_arrIndexs;

        private double[] m_darrXData;

        private double[] m_darrYData;

        public int[] m_arrIndexsFiltered;

        /// <summary>
        /// Passed to Draw together with m_bShowFiltered.
        /// </summary>
        private double[] m_darrDataFiltered;

        public bool m_bShowFiltered;

        /// <summary>
        /// When true, bin counts are converted to percentages of the counted total, and the Y label
        /// changes to match.
        /// </summary>
        public bool m_bPercent;

        /// <summary>
        /// A public field that callers can replace, so ReInitEvent exists to subscribe to the
        /// instance it holds at that moment.
        /// </summary>
        public nmGraph2 m_HistPlotSettings = new nmGraph2();

        private string m_sXLabelText;

        private string m_sYLabelText;

        #endregion Public var

        #region public events

        public event AfterDrawEventHandler AfterDraw;
        #endregion public events

        #region Constructors

        public HistPlot()
        {
            // Forwards the graph's AfterDraw to this class's subscribers.
            m_HistPlotSettings.AfterDraw += AfterDrawEvent;
        }

        #endregion Constructors

        #region Subs

        // ReInitEvent

        public void ReInitEvent()
        {
            // Each call adds one more subscription, so calling it again on the same graph instance
            // raises AfterDraw once more per draw.
            m_HistPlotSettings.AfterDraw += AfterDrawEvent;
        }

        // AfterDrawEvent

        private void AfterDrawEvent(int iMinX, int iMaxX, int iLowerVal, int iUpperVal)
        {
            RaiseAfterDraw(iMinX, iMaxX, iLowerVal, iUpperVal);
        }

        // RaiseAfterDraw

        protected virtual void RaiseAfterDraw(int iMinX, int iMaxX, int iLowerVal, int iUpperVal)
        {
            // Raises nothing when no one has subscribed.
            if (AfterDraw is object)
                AfterDraw(iMinX, iMaxX, iLowerVal, iUpperVal);
        }

        #endregion Subs

        #region Functions

            #region Public functions

            // SetHistPlotParamDraw

            public void SetHistPlotParamDraw(string sParamNameX, string sParamNameY, int[] arrIndexs, double[] darrData, int[] arrIndexsFiltered, double[] darrDataFiltered, int iSelIndex, string sFormat)
            {
                // Only stores references; binning and ranges are worked out at paint time.
                m_sXLabelText = sParamNameX;
                m_sYLabelText = sParamNameY;
                m_arrIndexs = arrIndexs;
                m_darrXData = darrData;
                m_arrIndexsFiltered = arrIndexsFiltered;
                m_darrDataFiltered = darrDataFiltered;
                this._indexSelected = iSelIndex;
                this._sFormat = sFormat;
            }

            // WinX2Real

            public double WinX2Real(double x)
            {
                // Converts a window coordinate back to a data value using the graph's current
                // scaling and zoom. The members that follow forward to the graph in the same way.
                return m_HistPlotSettings.WinX2Real(x);
            }

            // WinY2Real

            public double WinY2Real(double y)
            {
                return m_HistPlotSettings.WinY2Real(y);
            }

            // ZoomOutIsEnabled

            public bool ZoomOutIsEnabled
            {
                get
                {
                    return m_HistPlotSettings.ZoomOutIsEnabled;
                }
            }

            // ZoomInIsEnabled

            public bool ZoomInIsEnabled
            {
                get
                {
                    return m_HistPlotSettings.ZoomInIsEnabled;
                }
            }

            // ZoomIn

            public System.Drawing.SizeF ZoomIn()
            {
                return m_HistPlotSettings.ZoomIn();
            }

            // ZoomOut

            public System.Drawing.SizeF ZoomOut()
            {
                return m_HistPlotSettings.ZoomOut();
            }

            // ZoomReset

            public System.Drawing.SizeF ZoomReset(double dW, double dH)
            {
                return m_HistPlotSettings.ZoomReset(dW, dH);
            }

            // ZoomResetPhysical

            public System.Drawing.SizeF ZoomResetPhysical(double dW, double dH)
            {
                return m_HistPlotSettings.ZoomResetPhysical(dW, dH);
            }

            #endregion Public functions

            #region Private functions

            // RetVal

            private double RetVal(double[] darrData)
            {
                // Returns the first value that nmMathHelper does not flag as abnormal. It gives 0
                // for null or empty input, or when every value is flagged.
                if (darrData is null || darrData.GetLength(0) == 0)
                    return 0;

                for (int i = 0, loopTo = darrData.GetLength(0) - 1; i <= loopTo; i++)
                {
                    if (!nmShared.nmMathHelper.ValueIsAbnormal(darrData[i]))
                        return darrData[i];
                }

                return 0;
            }

            // GetMaxVal

            private double GetMaxVal(double[] darrData)
            {
                if (darrData is null || darrData.GetLength(0) == 0)
                    return 0;

                // Seeding with a normal value keeps a flagged first element from becoming the
                // result.
                double dblMaxVal = RetVal(darrData);

                for (int i = 0, loopTo = darrData.GetLength(0) - 1; i <= loopTo; i++)
                {
                    if (darrData[i] > dblMaxVal && !nmShared.nmMathHelper.ValueIsAbnormal(darrData[i]))
                        dblMaxVal = darrData[i];
                }

                return dblMaxVal;
            }

            // GetMinVal

            private double GetMinVal(double[] darrData)
            {
                if (darrData is null || darrData.GetLength(0) == 0)
                    return 0;

                double dblMinVal = RetVal(darrData);

                for (int i = 0, loopTo = darrData.GetLength(0) - 1; i <= loopTo; i++)
                {
                    if (darrData[i] < dblMinVal && !nmShared.nmMathHelper.ValueIsAbnormal(darrData[i]))
                        dblMinVal = darrData[i];
                }

                return dblMinVal;
            }

        // GetMaxVal

        private double GetMaxVal()
        {
            // The same scan as GetMaxVal(double[]), applied to the stored X data.
            if (m_darrXData is null || m_darrXData.GetLength(0) == 0)
                return 0;

            double dblMaxVal = RetVal(m_darrXData);

            for (int i = 0, loopTo = m_darrXData.GetLength(0) - 1; i <= loopTo; i++)
            {
                if (m_darrXData[i] > dblMaxVal && !nmShared.nmMathHelper.ValueIsAbnormal(m_darrXData[i]))
                    dblMaxVal = m_darrXData[i];
            }
            return dblMaxVal;
        }

            // GetMinVal

            private double GetMinVal()
            {
                // The same scan as GetMinVal(double[]), applied to the stored X data.
                if (m_darrXData is null || m_darrXData.GetLength(0) == 0)
                    return 0;

                double dblMinVal = RetVal(m_darrXData);

                for (int i = 0, loopTo = m_darrXData.GetLength(0) - 1; i <= loopTo; i++)
                {
                    if (m_darrXData[i] < dblMinVal && !nmShared.nmMathHelper.ValueIsAbnormal(m_darrXData[i]))
                        dblMinVal = m_darrXData[i];
                }

                return dblMinVal;
            }

            // SetYArray

            private void SetYArray(int iColumnCount, double dMinX, double dMaxX)
            {
                if (m_darrXData is null || m_darrXData.GetLength(0) == 0)
                    return;

                // A zero-width range is widened so the bins have a width. For 5..5 the range
                // becomes 4.5..5.5, and for -5..-5 it becomes -5.5..-4.5. For 0 the zero branch
                // sets -0.1..0.1 and then also enters the negative branch, giving -0.11..0.09.
                // This holds when m_dblMaxX equals dMaxX, as it does from DoPaintHistPlot.
                if (dMinX == dMaxX)
                {
                    if (dMinX == 0)
                    {
                        m_dblMinX = -0.1d;
                        dMinX = m_dblMinX;
                        m_dblMaxX += 0.1d;
                        dMaxX = m_dblMaxX;
                    }

                    if (dMinX < 0)
                    {
                        m_dblMinX += m_dblMinX * 1 / 10.0d;
                        dMinX = m_dblMinX;
                        m_dblMaxX -= m_dblMaxX * 1 / 10.0d;
                        dMaxX = m_dblMaxX;
                    }
                    else
                    {
                        m_dblMinX -= m_dblMinX * 1 / 10.0d;
                        dMinX = m_dblMinX;
                        m_dblMaxX += m_dblMaxX * 1 / 10.0d;
                        dMaxX = m_dblMaxX;
                    }
                }

                m_darrYData = new double[iColumnCount];
                m_darrYData.Initialize();
                // Bin bounds are worked out as fractions of the range. With 0..10 and 4 columns
                // the bins are [0,2.5), [2.5,5), [5,7.5) and [7.5,10]. Only the last bin includes
                // its upper end, so a value of exactly 10 is counted. Values outside the range
                // fall in no bin and are not counted.
                double dblStep = 1d / iColumnCount;
                for (int i = 0, loopTo = m_darrXData.GetLength(0) - 1; i <= loopTo; i++)
                {
                    double dblVal = 0;
                    for (int j = 0, loopTo1 = m_darrYData.GetLength(0) - 1; j <= loopTo1; j++)
                    {
                        bool bFlag = (m_darrYData.GetLength(0) - 1 == j);
                        double dblStartVal = dMinX + (dblVal * System.Math.Abs(dMaxX - dMinX));
                        double dblEndVal = dblStartVal + (dblStep * System.Math.Abs(dMaxX - dMinX));

                        if ((m_darrXData[i] >= dblStartVal) & ((m_darrXData[i] < dblEndVal) | (bFlag & (m_darrXData[i] <= dMaxX))))
                        {
                            m_darrYData[j] += 1.0d;
                            // Each value is counted in at most one bin.
                            break;
                        }

                        dblVal += dblStep;
                    }
                }
            }

            // ConvertYArrToPerc

            private void ConvertYArrToPerc()
            {
                if (m_darrXData is null || m_darrXData.GetLength(0) == 0)
                    return;
                if (m_darrYData is null || m_darrYData.GetLength(0) == 0)
                    return;

                // Counts [1, 3] become [25, 75]. If no value fell in any bin, the sum is 0 and
                // each entry becomes NaN.
                double dSumm = 0;
                for (int i = 0, loopTo = m_darrYData.GetLength(0) - 1; i <= loopTo; i++)
                    dSumm += m_darrYData[i];

                for (int i = 0, loopTo1 = m_darrYData.GetLength(0) - 1; i <= loopTo1; i++)
                    m_darrYData[i] = m_darrYData[i] / dSumm * 100d;
            }

            #endregion Private functions

        #endregion Functions
        public void DoPaintHistPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rRealBox, System.Drawing.Rectangle rClipBox)
        {
            DoPaintHistPlot(g, rRealBox, rClipBox, false);
        }
        //Метод отрисовки определённых значений в гистограмме
        public void DoPaintHistPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rRealBox, System.Drawing.Rectangle rClipBox, bool bDrawOnlyBoundDigValue, bool bDraw, bool bDrawBackgroundOnly)
        {
            // With a fixed bottom axis the range comes from the graph canvas, so data outside it
            // is dropped from the bins. Otherwise the range comes from the data extremes.
            if (m_HistPlotSettings.Axises.BottomAxisResMode == nmGraphResizingMode.nmgrmFixed)
            {
                m_dblMinX = m_HistPlotSettings.cnv.fMinX;
                m_dblMaxX = m_HistPlotSettings.cnv.fMaxX;
            }
            else
            {
                m_dblMinX = GetMinVal();
                m_dblMaxX = GetMaxVal();
            }

            // Must run before the Y range is taken, because it rebuilds m_darrYData. It may also
            // change m_dblMinX and m_dblMaxX, which are then passed to Draw.
            SetYArray(m_HistPlotSettings.iColumnCount, m_dblMinX, m_dblMaxX);

            if (this.m_bPercent)
            {
                m_sYLabelText = nmMUI.nmMUISupport.HistPlotPersent;
                ConvertYArrToPerc();
            }
            else
                m_sYLabelText = nmMUI.nmMUISupport.HistPlotNumberOfPoints;

            m_dblMaxY = GetMaxVal(this.m_darrYData);
            // A NaN maximum, for example from percentages over an empty total, is treated as 0.
            if (double.IsNaN(m_dblMaxY))
                m_dblMaxY = 0;

            // When one bin holds every value, a percentage maximum of exactly 100 is passed as 90.
            if (this.m_bPercent & m_dblMaxY == 100)
                m_dblMaxY = 90;

            m_dblMinY = 0;

            // The bottom-axis settings are saved here so they can be restored after the temporary
            // override below.
            bool bRenderDigLinesMinor = m_HistPlotSettings.Axises.nmaBottom.bRenderLineMinor;
            bool bDivisionMajor = m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.bAutomaticalSetting;
            double dDivisionMajor = m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.dStep;
            // Turns off minor lines and sets one major step equal to the whole range, so the axis
            // is divided only at its two ends. This is skipped for a zero-width range, where the
            // step would be 0.
            if (bDrawOnlyBoundDigValue & m_dblMaxX != m_dblMinX)
            {
                m_HistPlotSettings.Axises.nmaBottom.bRenderLineMinor = false;
                m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.bAutomaticalSetting = false;
                m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.dStep = System.Math.Abs(m_dblMaxX - m_dblMinX);
            }

            // Converts the selected identifier into its position in the data. It stays -1 when the
            // identifier list is null or has no match.
            int selInd = -1;
            if (this.m_arrIndexs is object)
            {
                for (int i = 0, loopTo = m_arrIndexs.Length - 1; i <= loopTo; i++)
                {
                    if (_indexSelected == m_arrIndexs[i])
                    {
                        selInd = i;
                        break;
                    }
                }
            }

            m_HistPlotSettings.Draw(g, rRealBox, m_sXLabelText, m_sYLabelText, m_dblMinX, m_dblMaxX, m_dblMinY, m_dblMaxY, selInd, m_darrXData, m_darrDataFiltered, this.m_darrYData, m_bShowFiltered, bDraw, bDrawBackgroundOnly, _sFormat);

            // Puts back the saved axis settings, so the override lasts for this one draw only.
            if (bDrawOnlyBoundDigValue)
            {
                m_HistPlotSettings.Axises.nmaBottom.bRenderLineMinor = bRenderDigLinesMinor;
                m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.bAutomaticalSetting = bDivisionMajor;
                m_HistPlotSettings.Axises.nmaBottom.DivisionMajor.dStep = dDivisionMajor;
            }
        }

        public void DoPaintHistPlot(System.Drawing.Graphics g, System.Drawing.Rectangle rRealBox, System.Drawing.Rectangle rClipBox, bool bDrawOnlyBoundDigValue)
        {
            // Draws fully: bDraw is true and bDrawBackgroundOnly is false.
            DoPaintHistPlot(g, rRealBox, rClipBox, bDrawOnlyBoundDigValue, true, false);
        }

        public void SetFilterBounds(bool bLowerVisible, bool bLower, double dLowerVal, bool bUpperVisible, bool bUpper, double dUpperVal)
        {
            // Filter bounds are kept by the graph, not by this class.
            m_HistPlotSettings.SetFilterBounds(bLowerVisible, bLower, dLowerVal, bUpperVisible, bUpper, dUpperVal);
        }
    }
}
