/*
 * Holds the settings and computed range of one chart axis and draws it onto a GDI+ Graphics
 * through a CoorConverter that maps axis values to window pixels. SetMinMaxAndStep runs first. It
 * snaps the data range to round tick values and stores the tick count, bounds and step in
 * DivisionMajor; in Automatic mode it also replaces MinValue and MaxValue. The drawing methods
 * then read those values: DrawGrid draws grid lines and ticks, DrawLineAndLabel the axis line and
 * title, and DrawBounds the task and filter limit markers. When the converter reports a log mesh
 * for the down or left axis, values are log10 exponents and ticks fall on decades and their
 * integer multiples. Serialization goes through nmSerializeHelper, with this class as the site
 * that rebuilds bound fields that fail to load.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;
using System.Xml.Linq;
using nmShared;
using nmMUI;

namespace nmProjInfo
{
#region //class nmAxis

    /// <summary>
    /// Because the class implements ISerializable, the formatter calls GetObjectData and the
    /// protected constructor instead of walking the fields itself, so nmSerializeHelper does the
    /// field work in both directions.
    /// </summary>
    [Serializable()]
    public class nmAxis : InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Automatic lets SetMinMaxAndStep overwrite MinValue and MaxValue with the snapped tick
        /// bounds; Manual keeps the caller's range and makes DrawGrid place ticks from
        /// DivisionMajor.dAutoMin and dAutoMax.
        /// </summary>
        public nmGraphResizingMode ResizingMode;
        public double dManualMaxValue;
        public double dManualMinValue;
        /// <summary>
        /// Limit markers drawn in green by DrawBounds; rebuilt with DrawBound set when reading this
        /// field during deserialization fails.
        /// </summary>
        public nmAxisBound FilterBounds = new nmAxisBound();
        /// <summary>
        /// Limit markers drawn in red by DrawBounds, with the same deserialization fallback as
        /// FilterBounds.
        /// </summary>
        public nmAxisBound TaskBounds = new nmAxisBound(); 
        /// <summary>
        /// Style of the axis line itself, drawn by DrawLineAndLabel along one edge of the plot.
        /// </summary>
        public nmLine GridLineAxis = new nmLine();
        /// <summary>
        /// Tick settings; SetMinMaxAndStep writes the computed tick count, snapped bounds and step
        /// into DivisionMajor, and the drawing code reads them back.
        /// </summary>
        public  nmAxisMajorDivision DivisionMajor = new nmAxisMajorDivision();
        public  nmAxisMinorDivision DivisionMinor = new nmAxisMinorDivision(); 
        /// <summary>
        /// Axis title, drawn by DrawLineAndLabel for the left and down axes only.
        /// </summary>
        public nmLabelInfo Label = new nmLabelInfo();
        /// <summary>
        /// Style of major grid lines; the constructor gives it width 2 and the same grey it gives
        /// GridLineMinor.
        /// </summary>
        public nmLine GridLineMajor = new nmLine();
        public nmLine GridLineMinor = new nmLine();
        /// <summary>
        /// In the linear layout, major grid lines need this flag, and minor grid lines need both
        /// this flag and bRenderLineMinor.
        /// </summary>
        public bool bRenderLineMajor = true;
        public bool bRenderLineMinor = true;
        /// <summary>
        /// When true, major grid lines follow the major tick count in DivisionMajor; when false
        /// they are spaced by dGridLineMajorStep in axis units instead.
        /// </summary>
        public bool bIsParallToDigit = true;
        /// <summary>
        /// Axis-unit spacing of major grid lines, read only when bIsParallToDigit is false; a span
        /// of 8 with a step of 2 gives 4 intervals.
        /// </summary>
        public double dGridLineMajorStep = 1;
        /// <summary>
        /// Number of minor grid lines per major interval; 3 splits each interval into quarters.
        /// </summary>
        public int GridLineMinorCountByInterval = 3;

        /// <summary>
        /// Decides whether the instance ValueFrom and ValueTo overloads convert through log10.
        /// </summary>
        [NonSerialized]
        public bool bLog;
        /// <summary>
        /// Current axis range in axis units (log10 exponents on a log mesh). Every drawing method
        /// reads it, and IsCoorInDrawZone tests against it. In Automatic mode SetMinMaxAndStep
        /// replaces it with the snapped tick bounds.
        /// </summary>
        public double MaxValue, MinValue;

        /// <summary>
        /// Only the major width and the two grid line colours are set here; SetDefaultProp is a
        /// separate call that replaces these line objects with the nmMUISupport defaults.
        /// </summary>
        public nmAxis()
        {
            GridLineMajor.Size.Width = 2;
            GridLineMajor.Color = Color.FromArgb(188, 182, 177);
            GridLineMinor.Color = Color.FromArgb(188, 182, 177);
        }

        #region //Serialization

        /// <summary>
        /// Deserialization constructor called by the formatter; it passes this instance as the
        /// site, which supplies the BeforeOperation and AfterOperation hooks below.
        /// </summary>
        protected nmAxis(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
        }

        /// <summary>
        /// Writing passes no site, unlike the constructor, so the hooks of this class are not
        /// handed to the helper when saving.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        /// <summary>
        /// Returns false for every field and direction without inspecting anything.
        /// </summary>
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi)
        {
            return false;
        }
        /// <summary>
        /// Runs after a field operation. When reading FilterBounds or TaskBounds raised an
        /// exception, a fresh bound with DrawBound set replaces the field, so the axis still has
        /// markers to draw. Failures on any other field are left as they are, and the result is
        /// false in every case.
        /// </summary>
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            if (enuDirection == nmSerializeDirection.Deserialize && e != null)
            {
                switch (fi.Name)
                {
                    case "FilterBounds":
                        FilterBounds = new nmAxisBound();
                        FilterBounds.DrawBound = true; 
                        break;
                    case "TaskBounds":
                        TaskBounds = new nmAxisBound();
                        TaskBounds.DrawBound = true;
                        break;
                }
            }
            return false;
        }

        #endregion 

        /// <summary>
        /// Copies display settings onto target and leaves its range untouched: MinValue, MaxValue,
        /// the manual limits and bLog. Lines and the label are replaced by copies, the divisions
        /// are copied into target's existing division objects, and for the two bounds only the
        /// DrawBound flag moves, not their type or values.
        /// </summary>
        public void ApplyTo(nmAxis target)
        {
            target.GridLineMajor = GridLineMajor.CreateCopy();
            target.GridLineMinor = GridLineMinor.CreateCopy();

            target.ResizingMode = ResizingMode;
            target.GridLineAxis = GridLineAxis.CreateCopy();

            DivisionMajor.ApplyTo(target.DivisionMajor);
            DivisionMinor.ApplyTo(target.DivisionMinor);

            target.Label = Label.CreateCopy();
            target.bRenderLineMajor = bRenderLineMajor;
            target.bRenderLineMinor = bRenderLineMinor;
            target.bIsParallToDigit = bIsParallToDigit;
            target.dGridLineMajorStep = dGridLineMajorStep;
            target.GridLineMinorCountByInterval = GridLineMinorCountByInterval;

            target.TaskBounds.DrawBound = TaskBounds.DrawBound;
            target.FilterBounds.DrawBound = FilterBounds.DrawBound;
               
        }

        /// <summary>
        /// Resets appearance to the nmMUISupport defaults: fresh line objects (major and axis
        /// solid, minor dashed), Automatic resizing, all render flags on, a one-unit major grid
        /// step and three minor lines per interval. Bound types, bound values and the current range
        /// are kept; only the bound drawing flags are switched on.
        /// </summary>
        public void SetDefaultProp()
        {
            GridLineMajor = new nmLine();
            GridLineMinor = new nmLine();

            GridLineMajor.Size.Width = nmMUISupport.nmAxisDefaultGridLineMajorWidth;
            GridLineMajor.Color = nmMUISupport.nmAxisDefaultGridLineMajorColor;
            GridLineMajor.Type = nmLineType.Solid;

            GridLineMinor.Size.Width = nmMUISupport.nmAxisDefaultGridLineMinorWidth;
            GridLineMinor.Color = nmMUISupport.nmAxisDefaultGridLineMinorColor;
            GridLineMinor.Type = nmLineType.Dash;

            ResizingMode = nmGraphResizingMode.Automatic;


            GridLineAxis = new nmLine();
            GridLineAxis.Size.Width = nmMUISupport.nmAxisDefaultGridLineAxisWidth;
            GridLineAxis.Color = nmMUISupport.nmAxisDefaultGridLineAxisColor;
            GridLineAxis.Type = nmLineType.Solid;

            DivisionMajor.SetDefaultProp();
            DivisionMinor.SetDefaultProp();

            Label.SetDefaultProp();

            bRenderLineMajor = true;
            bRenderLineMinor = true;

            bIsParallToDigit = true; 
            dGridLineMajorStep = 1;
            GridLineMinorCountByInterval = 3;

            TaskBounds.DrawBound = true;
            FilterBounds.DrawBound = true;

        }

        /// <summary>
        /// Inclusive test against the current range in axis units; with MinValue 0 and MaxValue 8,
        /// both 0 and 8 pass. NaN fails both comparisons.
        /// </summary>
        public bool IsCoorInDrawZone(double dVal)
        {

            return dVal >= MinValue && dVal <= MaxValue;

        }

        /// <summary>
        /// 绘制界限,YAxis表示当前是否是垂直轴
        /// </summary>
        /// <param name="g">画布</param>
        /// <param name="cnv">坐标转换</param>
        /// <param name="Bound">界限BOUND</param>
        /// <param name="clr">界限颜色</param>
        /// <param name="bIsYAxis">YAxis表示当前是否是垂直轴</param>
        private void DrawBound(Graphics g, CoorConverter cnv, nmAxisBound Bound, Color clr, bool bIsYAxis)
        {
            Rectangle r = new Rectangle();
            nmLine l;

            // Nothing is drawn when the bound is switched off or its type is abtNone. Each limit
            // is also skipped unless its value lies within MinValue..MaxValue, the axis range
            // rather than the converter's plot range.
            if (Bound.DrawBound == false) return;

            switch (Bound.BoundType)
            {
                case AxisBoundType.abtNone:
                    break;
                // On a vertical axis, a limit is a 1-pixel horizontal line across the plot at the
                // limit value, plus a 2-pixel stub running left of fMinX by a twentieth of the x
                // span, with a hatched box at that stub.
                case AxisBoundType.abtTop:
                    if (bIsYAxis == true)
                    {
                        if (IsCoorInDrawZone(Bound.TopBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.TopBoundValue, cnv.fMaxX, Bound.TopBoundValue);
                            l.Size.Width = 2;
                            // Stub end: with fMinX 0 and fMaxX 100 the stub reaches x = -5,
                            // outside the plot on the axis side.
                            double dVal = cnv.fMinX - Math.Abs(cnv.fMaxX - cnv.fMinX) / 20; ;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.TopBoundValue, dVal, Bound.TopBoundValue);

                            // The box starts at the stub's outer end, is as wide in pixels as the
                            // stub, and is 10 pixels tall. Its top edge sits on the limit line, so
                            // in GDI+ pixel space it extends downward from the line.
                            r.X = (int)cnv.Real2WinX(dVal);
                            r.Y = (int)cnv.Real2WinY(Bound.TopBoundValue);
                            r.Width = (int)((cnv.Real2WinX(cnv.fMaxX) - cnv.Real2WinX(cnv.fMinX)) / 20);
                            r.Height = 10;
                            // The hatch background is transparent, so only the diagonal strokes in
                            // the limit colour show over the plot.
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                    }
                    else
                    {
                        // On a horizontal axis the marker is turned: a vertical line at the limit
                        // across the full y range, a stub below fMinY by a twentieth of the y
                        // span, and a 10-pixel-wide hatched box starting at the line and extending
                        // to its right.
                        if (IsCoorInDrawZone(Bound.TopBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, Bound.TopBoundValue, cnv.fMinY, Bound.TopBoundValue, cnv.fMaxY);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinY - Math.Abs(cnv.fMaxY - cnv.fMinY) / 20; ;
                            l.DrawLine(g, cnv, Bound.TopBoundValue, dVal, Bound.TopBoundValue, cnv.fMinY);

                            r.X = (int)cnv.Real2WinX(Bound.TopBoundValue);
                            r.Y = (int)cnv.Real2WinY(dVal);
                            r.Width = 10;
                            // Box height is a twentieth of the plot height in pixels, the pixel
                            // counterpart of the stub length.
                            r.Height = (int)((cnv.Real2WinY(cnv.fMaxY) - cnv.Real2WinY(cnv.fMinY)) / 20);
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                    }
                    break;
                // Bottom limits mirror Top, except that the box is shifted by 10 pixels. It lies
                // above the line on a vertical axis (r.Y minus 10) and left of it on a horizontal
                // axis (r.X minus 10).
                case AxisBoundType.abtBottom:
                    if (bIsYAxis == true)
                    {
                        if (IsCoorInDrawZone(Bound.BottomBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.BottomBoundValue, cnv.fMaxX, Bound.BottomBoundValue);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinX - Math.Abs(cnv.fMaxX - cnv.fMinX) / 20; ;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.BottomBoundValue, dVal, Bound.BottomBoundValue);

                            r.X = (int)cnv.Real2WinX(dVal);
                            // Minus 10 puts the box's bottom edge on the limit line instead of its
                            // top edge.
                            r.Y = (int)cnv.Real2WinY(Bound.BottomBoundValue) - 10;
                            r.Width = (int)((cnv.Real2WinX(cnv.fMaxX) - cnv.Real2WinX(cnv.fMinX)) / 20);
                            r.Height = 10;
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                    }
                    else
                    {
                        if (IsCoorInDrawZone(Bound.BottomBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, Bound.BottomBoundValue, cnv.fMinY, Bound.BottomBoundValue, cnv.fMaxY);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinY - Math.Abs(cnv.fMaxY - cnv.fMinY) / 20; ;
                            l.DrawLine(g, cnv, Bound.BottomBoundValue, dVal, Bound.BottomBoundValue, cnv.fMinY);

                            // Minus 10 puts the box's right edge on the limit line, on the
                            // opposite side from a Top marker.
                            r.X = (int)cnv.Real2WinX(Bound.BottomBoundValue) - 10;
                            r.Y = (int)cnv.Real2WinY(dVal);
                            r.Width = 10;
                            r.Height = (int)((cnv.Real2WinY(cnv.fMaxY) - cnv.Real2WinY(cnv.fMinY)) / 20);
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                    }
                    break;
                // abtBottomTop draws both markers, each tested against the axis range on its own,
                // so one can show while the other is out of range.
                case AxisBoundType.abtBottomTop:
                    if (bIsYAxis == true)
                    {
                        if (IsCoorInDrawZone(Bound.TopBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.TopBoundValue, cnv.fMaxX, Bound.TopBoundValue);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinX - Math.Abs(cnv.fMaxX - cnv.fMinX) / 20; ;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.TopBoundValue, dVal, Bound.TopBoundValue);

                            r.X = (int)cnv.Real2WinX(dVal);
                            r.Y = (int)cnv.Real2WinY(Bound.TopBoundValue);
                            r.Width = (int)((cnv.Real2WinX(cnv.fMaxX) - cnv.Real2WinX(cnv.fMinX)) / 20);
                            r.Height = 10;
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                        if (IsCoorInDrawZone(Bound.BottomBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.BottomBoundValue, cnv.fMaxX, Bound.BottomBoundValue);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinX - Math.Abs(cnv.fMaxX - cnv.fMinX) / 20; ;
                            l.DrawLine(g, cnv, cnv.fMinX, Bound.BottomBoundValue, dVal, Bound.BottomBoundValue);

                            r.X = (int)cnv.Real2WinX(dVal);
                            r.Y = (int)cnv.Real2WinY(Bound.BottomBoundValue) - 10;
                            r.Width = (int)((cnv.Real2WinX(cnv.fMaxX) - cnv.Real2WinX(cnv.fMinX)) / 20);
                            r.Height = 10;
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                    }
                    else
                    {
                        if (IsCoorInDrawZone(Bound.TopBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, Bound.TopBoundValue, cnv.fMinY, Bound.TopBoundValue, cnv.fMaxY);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinY - Math.Abs(cnv.fMaxY - cnv.fMinY) / 20; ;
                            l.DrawLine(g, cnv, Bound.TopBoundValue, dVal, Bound.TopBoundValue, cnv.fMinY);

                            r.X = (int)cnv.Real2WinX(Bound.TopBoundValue);
                            r.Y = (int)cnv.Real2WinY(dVal);
                            r.Width = 10;
                            r.Height = (int)((cnv.Real2WinY(cnv.fMaxY) - cnv.Real2WinY(cnv.fMinY)) / 20);
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                        if (IsCoorInDrawZone(Bound.BottomBoundValue) == true)
                        {
                            l = new nmLine();
                            l.Color = clr;
                            l.Type = nmLineType.Solid;
                            l.Size = new nmSize();
                            l.Size.Width = 1;
                            l.DrawLine(g, cnv, Bound.BottomBoundValue, cnv.fMinY, Bound.BottomBoundValue, cnv.fMaxY);
                            l.Size.Width = 2;
                            double dVal = cnv.fMinY - Math.Abs(cnv.fMaxY - cnv.fMinY) / 20; ;
                            l.DrawLine(g, cnv, Bound.BottomBoundValue, dVal, Bound.BottomBoundValue, cnv.fMinY);

                            r.X = (int)cnv.Real2WinX(Bound.BottomBoundValue) - 10;
                            r.Y = (int)cnv.Real2WinY(dVal);
                            r.Width = 10;
                            r.Height = (int)((cnv.Real2WinY(cnv.fMaxY) - cnv.Real2WinY(cnv.fMinY)) / 20);
                            g.FillRectangle(new HatchBrush(HatchStyle.BackwardDiagonal, clr, Color.Transparent), r);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// bIsYAxis selects the marker orientation described in DrawBound. Task limits are drawn
        /// before filter limits, so where both coincide the green filter marker ends up on top.
        /// </summary>
        public void DrawBounds(Graphics g, CoorConverter cnv, bool bIsYAxis)
        {
            DrawBound(g, cnv, TaskBounds, Color.Red, bIsYAxis);
            DrawBound(g, cnv, FilterBounds, Color.Green, bIsYAxis);
        }

        /// <summary>
        /// 绘制网格线
        /// </summary>
        public void DrawGridLines(   Graphics g,
                                    CoorConverter cnv,
                                    double x1,
                                    double y1,
                                    double a,
                                    double b,
                                    GraphAxisType AxisType)
        {
            double dbStepWidth = 0;
            double dbKoeff = 0;

            // dbKoeff is the number of major intervals along the span: either the automatic tick
            // count, or the span divided by a step. The divided forms are floored at 1, so a step
            // larger than the span still yields one interval. Example: MinValue 0, MaxValue 8 and
            // dStep 2 give 4.
            if (bIsParallToDigit == true)
            {
                //正常模式，主刻度数更改,两者一致
                if (DivisionMajor.bAutomaticalSetting == true)
                {
                    dbKoeff = DivisionMajor.iAutomaticalDivNum;
                }
                else
                {
                    dbKoeff = (MaxValue - MinValue) / DivisionMajor.dStep;
                    if (dbKoeff < 1) dbKoeff = 1;
                }

            }
            else
            {
                dbKoeff = (MaxValue - MinValue) / dGridLineMajorStep;
                if (dbKoeff < 1) dbKoeff = 1;
            }
            
            // One interval as a fraction of the whole span; 4 intervals give 0.25.
            dbStepWidth	= 1 / dbKoeff;

            if (bIsParallToDigit == true)
            {
                // The log layout applies only to the down axis with an x log mesh or the left axis
                // with a y log mesh; every other case falls through to the linear loop below.
                if ((AxisType == GraphAxisType.gatDown && cnv.m_bXLogMash == true) || (AxisType == GraphAxisType.gatLeft && cnv.m_bYLogMash == true))
                {
                    double dbLog = 0;
                    double dbMinorStep = 0;
                    // The walk starts at the decade at or below MinValue. The Log10/Pow round trip
                    // amounts to Floor(MinValue), so MinValue 0.3 (about 2 in plain units) starts
                    // at 0, which stands for 1.
                    dbLog = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, MinValue)))));
                    double dCurrVal = dbLog;
                    // Each pass draws one decade line if it is not below MinValue, then moves up
                    // one decade. Values are log10 exponents, so decade lines sit on whole
                    // numbers.
                    while (dbLog <= MaxValue)
                    {
                        if (AxisType == GraphAxisType.gatDown || AxisType == GraphAxisType.gatUp)
                        {
                            if (dbLog >= MinValue)
                                GridLineMajor.DrawLine(g, cnv, dbLog, cnv.fMinY, dbLog, cnv.fMaxY);
                        }
                        else
                        {
                            if (dbLog >= MinValue)
                            {
                                GridLineMajor.DrawLine(g, cnv, cnv.fMinX, dbLog, cnv.fMaxX, dbLog);
                            }
                        }
                        dCurrVal = dbLog;
                        // dbMinorStep is the decade width in plain units divided by 9, and dbLog
                        // then advances one decade. For the decade starting at 10, the step is
                        // (100-10)/9 = 10 and dbLog goes from 1 to 2.
                        dbMinorStep = (Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dbLog)))) * 10 - Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dbLog))))) / 9;
                        dbLog = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dbLog)))) * 10);
                        int iMinorNumber = 0;
                        if (DivisionMinor.bDivRender == true)
                        {
                            // Minor lines sit at log10 of the decade base plus k steps, that is at
                            // 10, 20, … 90 for the decade at 10. The first pass lands on the
                            // decade line itself, and the loop stops at the next decade or at
                            // MaxValue. In this branch only DivisionMinor.bDivRender gates them.
                            while (dCurrVal < dbLog && dCurrVal < MaxValue)
                            {
                                iMinorNumber++;
                                if (dCurrVal >= MinValue)
                                {
                                    if (AxisType == GraphAxisType.gatDown || AxisType == GraphAxisType.gatUp)
                                    {
                                        GridLineMinor.DrawLine(g, cnv, dCurrVal, cnv.fMinY, dCurrVal, cnv.fMaxY);
                                    }
                                    else
                                    {
                                        GridLineMinor.DrawLine(g, cnv, cnv.fMinX, dCurrVal, cnv.fMaxX, dCurrVal);
                                    }
                                }
                                dCurrVal = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dCurrVal)))) + dbMinorStep * iMinorNumber);
                            }
                        }
                    }
                    return;
                }
            }
            // Linear layout: i runs while it is below dbKoeff. Four intervals give major lines at
            // fractions 0, 0.25, 0.5 and 0.75 of the span, and a fractional count such as 3.5
            // gives 4 lines.
            double dbCurrWidth = 0;
            for (int i = 0; i < dbKoeff; ++i)
            {
                dbCurrWidth = dbStepWidth * i;
                if (bRenderLineMajor == true)
                {
                    // Every axis type other than gatLeft is handled as horizontal: positions come
                    // from x1 + a times the fraction, and the lines are vertical. Major lines are
                    // kept within the plot range, ends included.
                    if (AxisType != GraphAxisType.gatLeft)
                    {
                        double dVal = x1 + a * dbCurrWidth; 
                        if (dVal >= cnv.fMinX  && dVal <= cnv.fMaxX )
                            GridLineMajor.DrawLine(g, cnv, dVal , cnv.fMinY, dVal , cnv.fMaxY);
                    }
                    else
                    {

                        double dVal = y1 + b * dbCurrWidth;
                        if (dVal >= cnv.fMinY && dVal <= cnv.fMaxY)
                            GridLineMajor.DrawLine(g, cnv, cnv.fMinX, dVal, cnv.fMaxX, dVal);

                        
                    }
                }
                // Minor lines fill the stretch from this major position to the next one, a full
                // interval further on, so the last interval also gets its minor lines.
                if (dbCurrWidth + dbStepWidth <= 1 + dbStepWidth)
                {
                    // Minor positions are at 1/(n+1), 2/(n+1), … of the interval, stopping below
                    // 1. With n = 3 and an interval from 2 to 4, they fall at 2.5, 3 and 3.5.
                    double dbMinorStepWidth = 1.0 / (GridLineMinorCountByInterval + 1);
                    double dbCurrX = x1 + a * dbCurrWidth;
                    double dbCurrY = y1 + b * dbCurrWidth;
                    double dbNextX = x1 + a * (dbCurrWidth + dbStepWidth);
                    double dbNextY = y1 + b * (dbCurrWidth + dbStepWidth);
                    double dbLocalStepX = dbNextX - dbCurrX;
                    double dbLocalStepY = dbNextY - dbCurrY;
                    double dbMinorWidth = dbMinorStepWidth;
                    while (dbMinorWidth < 1)
                    {
                        // Minor lines need both render flags and are kept strictly inside the plot
                        // range, so a minor line exactly on fMinX or fMaxX is dropped.
                        if (bRenderLineMinor && bRenderLineMajor)
                        {
                            if (AxisType != GraphAxisType.gatLeft)
                            {
                                double dVal = dbCurrX + dbLocalStepX * dbMinorWidth;
                                if (dVal > cnv.fMinX && dVal < cnv.fMaxX)
                                    GridLineMinor.DrawLine(g, cnv, dVal, cnv.fMinY, dVal, cnv.fMaxY);
                                     
                            }
                            else
                            {

                                double dVal = dbCurrY + dbLocalStepY * dbMinorWidth;
                                if (dVal > cnv.fMinY && dVal < cnv.fMaxY)
                                    GridLineMinor.DrawLine(g, cnv, cnv.fMinX, dbCurrY + dbLocalStepY * dbMinorWidth, cnv.fMaxX, dbCurrY + dbLocalStepY * dbMinorWidth);

                                
                            }
                        }
                        dbMinorWidth += dbMinorStepWidth;
                    }
                }
            }	
        }


        /// <summary>
        /// Snaps a data range to round tick bounds. It tries steps of 0.1, 0.2, 0.5, 1, 2 and 5
        /// times the range's power of ten and keeps the one that wastes least of the range while
        /// giving fewer than 10 ticks. Example: 0..7.3 has power 0, and step 1 gives 0..8 with 9
        /// ticks and waste 0.7/7.3. Step 2 gives the same 0..8 with equal waste, so it does not
        /// replace step 1. The outputs are min 0, max 8, count 8 and step 8/7.
        /// </summary>
        public static void AxisMinMaxCalculateAutoMajorStep3(double minDataValue, double maxDataValue,
                                      out double AxisMinData,out double AxisMaxData,
                                      out double StepMajorTiks , out int NumberMajorTiks)
        {
            AxisMinData = minDataValue;
            AxisMaxData = maxDataValue;
            // Used when no step qualifies: the bounds stay at the raw data, and the count ends as
            // 5 after the final decrement.
            NumberMajorTiks = 6;

            double range = maxDataValue - minDataValue;

            // Differences up to 1e-15, and any negative difference from a swapped pair, count as
            // an empty range.
            if (range <= 1e-15)
                range =  0;

            double[] allowedStepSizes = new double[] { .1, .2, .5, 1.0, 2.0, 5.0 };

            int power = 0;
            double adjRange = 0.0;

            // An empty range is widened around its value by half the value's leading mantissa: 5
            // becomes 2.5..7.5, -5 becomes -7.5..-2.5, and 0 becomes -1..1. Here power and
            // adjRange come from the single value, so adjRange is 5 in the first example and 0 in
            // the zero case.
            if (range == 0)
            {
                if (maxDataValue == 0)
                {
                    maxDataValue = 1;
                    minDataValue = -1;
                }
                else if (maxDataValue < 0)
                {
                    power = (int)Math.Floor(Math.Log10(-maxDataValue));
                    adjRange = -maxDataValue / Math.Pow(10, power);
                    maxDataValue = -(adjRange - (adjRange / 2)) * Math.Pow(10, power);
                    minDataValue = -(adjRange + (adjRange / 2)) * Math.Pow(10, power);
                }
                else if (maxDataValue > 0)
                {
                    power = (int)Math.Floor(Math.Log10(maxDataValue));
                    adjRange = maxDataValue / Math.Pow(10, power);
                    maxDataValue = (adjRange + (adjRange / 2)) * Math.Pow(10, power);
                    minDataValue = (adjRange - (adjRange / 2)) * Math.Pow(10, power);
                }
                range = maxDataValue - minDataValue;
            }
            else
            {
                // power is the decade of the range and adjRange its mantissa; a range of 730 gives
                // power 2 and 7.3.
                power = (int)Math.Floor(Math.Log10(range));
                adjRange = range / Math.Pow(10, power);
            }

            // adjMin is the minimum expressed in the same mantissa units as the candidate steps.
            double adjMin = minDataValue / Math.Pow(10, power);
            double adjMax = maxDataValue / Math.Pow(10, power);

            double minRemain = 1e255;
            double Val = 0;
            foreach (double stepSize in allowedStepSizes)
            {
                // For each step, niceMinRes is the largest step multiple not above the minimum,
                // and niceMax starts a rounded range's worth of steps above it. With minimum 2.5
                // and step 1, niceMinRes is 2.
                long stepCount = (long)Math.Floor(adjMin / stepSize);
                long stepMaxCount = (long)Math.Round(adjRange / stepSize, 0);
                double niceMinRes = stepCount * Math.Pow(10, power) * stepSize;

                double niceMaxRes = stepMaxCount * stepSize;
                double niceMax = niceMinRes + niceMaxRes * Math.Pow(10, power);
                long count1 = 1;
                // niceMax grows one step at a time until it covers the maximum. count1 starts at 1
                // and gains one per added step; past 1000 steps it is reset to 1 and growth stops.
                while (niceMax < maxDataValue)
                {
                    niceMax += stepSize * Math.Pow(10, power);
                    if (count1 > 1000) {
                        count1 = 1;
                        break;
                    }
                    count1++;
                }
	            double diffBeginAdjusted = (minDataValue - niceMinRes);
	            // fCurVal is the unused share of the snapped range: the space above the maximum
	            // plus the space below the minimum, divided by the data span. For 0..7.3 snapped
	            // to 0..8 it is 0.7/7.3, about 0.096.
	            double fCurVal = ( niceMax - maxDataValue + diffBeginAdjusted) / (maxDataValue - minDataValue);
	            // A candidate is taken only if it beats the best share so far strictly and
	            // stepMaxCount + count1 is below 10. On a tie, the smaller step tried earlier is
	            // kept.
	            if (minRemain > fCurVal && stepMaxCount + count1 < 10) {
		            minRemain = fCurVal;
                    AxisMinData = niceMinRes;
                    AxisMaxData = niceMax;
                    NumberMajorTiks = (int)(stepMaxCount + count1  );
		        }
	     }

         // The chosen count is reduced by one, and the step is the snapped span divided by one
         // less than that: 0..8 with count 9 becomes count 8 and step 8/7. SetMinMaxAndStep
         // derives DivisionMajor.dStep from the span and the count instead, giving 8/8 = 1.
         NumberMajorTiks = NumberMajorTiks - 1;
         StepMajorTiks = (AxisMaxData - AxisMinData) / (NumberMajorTiks - 1);
        }


        /// <summary>
        /// Same snapping as the automatic version but with the caller's step: the minimum drops to
        /// a multiple of the step, and the maximum grows by whole steps until it covers the data.
        /// Example: 0..7.3 with step 2 gives 0..8 and a count of 4. The step must be positive,
        /// because the growth loop only ends once niceMax reaches the data maximum.
        /// </summary>
        public static void AxisMinMaxCalculateManualMajorStep3(double minDataValue, double maxDataValue,
                                      out double AxisMinData,out double AxisMaxData,
                                      double StepMajorTiks, out int NumberMajorTiks)
        {
            double range = maxDataValue - minDataValue;

            // Only an exactly zero range is widened here, by the same half-mantissa rule as the
            // automatic version. Unlike there, power and adjRange are then computed from the
            // widened range.
            if (range == 0)
            {
                if (maxDataValue == 0)
                {
                    maxDataValue = 1;
                    minDataValue = -1;
                }
                else if (maxDataValue < 0)
                {
                    int power1 = (int)Math.Floor(Math.Log10(-maxDataValue));
                    double adjRange1 = -maxDataValue / Math.Pow(10, power1);
                    maxDataValue = -(adjRange1 - (adjRange1 / 2)) * Math.Pow(10, power1);
                    minDataValue = -(adjRange1 + (adjRange1 / 2)) * Math.Pow(10, power1);
                }
                else if (maxDataValue > 0)
                {
                    int power1 = (int)Math.Floor(Math.Log10(maxDataValue));
                    double adjRange1 = maxDataValue / Math.Pow(10, power1);
                    maxDataValue = (adjRange1 + (adjRange1 / 2)) * Math.Pow(10, power1);
                    minDataValue = (adjRange1 - (adjRange1 / 2)) * Math.Pow(10, power1);
                }
                range = maxDataValue - minDataValue;
            }

            // In the example, 0..7.3 gives power 0, so adjStep is 2 and stepMaxCount is
            // Round(3.65) = 4.
            int power = (int)Math.Floor(Math.Log10(range));
            double adjRange = range / Math.Pow(10, power);

            double adjMin = minDataValue / Math.Pow(10, power);
            double adjMax = maxDataValue / Math.Pow(10, power);

            double adjStep = StepMajorTiks / Math.Pow(10, power);

            long stepCount = (long)Math.Floor(adjMin / adjStep);
            long stepMaxCount = (long)Math.Round(adjRange / adjStep, 0);
            double niceMinRes = stepCount * Math.Pow(10, power) * adjStep;

            double niceMax = niceMinRes + stepMaxCount * adjStep * Math.Pow(10, power);
            long count = 1;
            while (niceMax < maxDataValue)
            {
                niceMax += adjStep * Math.Pow(10, power);
                count++;
            }

            AxisMinData = niceMinRes;
            AxisMaxData = niceMax;
            // count starts at 1 and gains one per growth step, so the result is stepMaxCount plus
            // the number of growth steps: 4 intervals in the example.
            NumberMajorTiks = (int)(stepMaxCount + count-1);




        }

        /// <summary>
        /// Stores the raw range, then snaps it with the automatic or manual routine, chosen by
        /// DivisionMajor.bAutomaticalSetting. The tick count goes straight into
        /// DivisionMajor.iAutomaticalDivNum. Either way dAutoMin, dAutoMax and dStep are refreshed,
        /// with dStep set to the snapped span divided by that count.
        /// </summary>
        public void SetMinMaxAndStep(double dMinValue, double dMaxValue, bool bAutoMinBound)
        {

            MinValue = dMinValue;
            MaxValue = dMaxValue;

            // Automatic mode writes the snapped bounds into MinValue and MaxValue, so the axis
            // ends on whole ticks: 0..7.3 becomes 0..8 with 8 intervals and dStep 1.
            if (ResizingMode == nmGraphResizingMode.Automatic)
            {
                double dStepMajor = 0.0;

                if (DivisionMajor.bAutomaticalSetting == true)
                {

                    AxisMinMaxCalculateAutoMajorStep3(dMinValue, dMaxValue,
                                     out MinValue, out MaxValue, out dStepMajor, 
                                     out DivisionMajor.iAutomaticalDivNum);

                }
                else
                {
                    // The previous dStep is the input step; it is rewritten below as the span
                    // divided by the count, which for 0..8 with 4 intervals gives the same 2.
                    dStepMajor = DivisionMajor.dStep;
                    AxisMinMaxCalculateManualMajorStep3(dMinValue, dMaxValue, 
                                   out MinValue, out MaxValue,  dStepMajor, 
                                   out DivisionMajor.iAutomaticalDivNum);
                }
                DivisionMajor.dAutoMin = MinValue;
                DivisionMajor.dAutoMax = MaxValue;


                DivisionMajor.dStep = (DivisionMajor.dAutoMax - DivisionMajor.dAutoMin) / DivisionMajor.iAutomaticalDivNum;

            }
            else
            {
                // Manual mode keeps MinValue and MaxValue as given and records the snapped bounds
                // only in DivisionMajor, where DrawGrid reads them to place ticks.
                double dStepMajor = 0.0;

                double dMinValNewCalc = 0;
                double dMaxValNewCalc = 0;

                if (DivisionMajor.bAutomaticalSetting == true)
                {
                    AxisMinMaxCalculateAutoMajorStep3(dMinValue, dMaxValue, out dMinValNewCalc,
                                        out dMaxValNewCalc, out dStepMajor, out DivisionMajor.iAutomaticalDivNum);
                }
                else
                {
                 
                    dStepMajor = DivisionMajor.dStep;
                    AxisMinMaxCalculateManualMajorStep3(dMinValue, dMaxValue, out dMinValNewCalc,
                                        out dMaxValNewCalc, dStepMajor, out DivisionMajor.iAutomaticalDivNum);

                }

                DivisionMajor.dAutoMin = dMinValNewCalc;
                DivisionMajor.dAutoMax = dMaxValNewCalc;
                DivisionMajor.dStep = (dMaxValNewCalc - dMinValNewCalc) / DivisionMajor.iAutomaticalDivNum;


                               
            }

        }


        /// <summary>
        /// 绘制数字和刻度
        /// </summary>

        void DrawDivAndDig(	Graphics g, CoorConverter cnv,
                            double  x1, double  y1, double   xRange, double yRange,
                             GraphAxisType AxisType, bool bIsInitCall)
        {
            double dbStepWidth = 0;

            // The init pass skips grid lines and only runs the tick drawing, passing bIsInitCall
            // through to the division objects. The normal pass draws the grid lines first, so the
            // ticks are painted over them.
            if (bIsInitCall == false)
            {
                DrawGridLines(g, cnv, x1, y1, xRange, yRange, AxisType);
            }
            int iMajorDivisionsCount = 0;
            // With major ticks switched off nothing more is drawn, minor ticks included.
            if (DivisionMajor.bDivRender == false) 
                return;
            // Tick count is either the stored automatic count, or the snapped span divided by
            // dStep and truncated to an int; 0..8 with dStep 2 gives 4.
            if (DivisionMajor.bAutomaticalSetting == true)
            {
                iMajorDivisionsCount = DivisionMajor.iAutomaticalDivNum;
            }
            else
            {
                iMajorDivisionsCount = (int)((DivisionMajor.dAutoMax - DivisionMajor.dAutoMin) / DivisionMajor.dStep);
            }

            // Project formatting replaces the number format with "F" plus a digit count derived
            // from the axis span and the tick count, e.g. "F2" for two decimals. This overrides
            // what InitDivAndDig stored.
            if (DivisionMajor.Digital.bUseProjectFormat == true)
            {
                int Digit = 0;

                switch (AxisType)
                {
                    case GraphAxisType.gatLeft:
                    case GraphAxisType.gatRight:
                        Digit = nmMathHelper.CalculateDigitAfterThePointCount(yRange, iMajorDivisionsCount);
                        break;
                    case GraphAxisType.gatDown:
                    case GraphAxisType.gatUp:
                        Digit = nmMathHelper.CalculateDigitAfterThePointCount(xRange, iMajorDivisionsCount);
                        break;
                }

                DivisionMajor.Digital.sFormatProjectLevel = "F" + Digit.ToString();
            }

            // Same decade walk as the log branch of DrawGridLines. Here major ticks are numbered
            // from 1, and each minor tick gets its position within the decade plus the major digit
            // flag.
            if ((AxisType == GraphAxisType.gatDown && cnv.m_bXLogMash == true) || (AxisType == GraphAxisType.gatLeft && cnv.m_bYLogMash == true))
            {
                int iMajorDivisionNumber = 0;
                double dbLog = 0;
                double dbMinorStep = 0;
                dbLog = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, MinValue)))));
                double dCurrVal = dbLog;

                while (dbLog <= MaxValue)
                {
                    if (AxisType == GraphAxisType.gatDown || AxisType == GraphAxisType.gatUp)
                    {
                        if( dbLog >= MinValue)
                        { 
                            iMajorDivisionNumber++;
                            DivisionMajor.Draw(g, cnv, AxisType, dbLog, y1, iMajorDivisionNumber, bIsInitCall);
                        }
                    }
                    else
                    {
                        if (dbLog >= MinValue)
                        {
                            iMajorDivisionNumber++; 
                            DivisionMajor.Draw(g, cnv, AxisType, x1, dbLog, iMajorDivisionNumber, bIsInitCall);
                        }
                    }
                    dCurrVal = dbLog;
                    dbMinorStep = (Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dbLog)))) * 10 - Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dbLog))))) / 9;
                    dbLog = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dbLog)))) * 10);
                    int iMinorNumber = 0;
                    if (DivisionMinor.bDivRender == true)
                    {
                        while (dCurrVal < dbLog && dCurrVal < MaxValue )
                        {
                            iMinorNumber++;
                            if (dCurrVal >= MinValue)
                            { 
                                if (AxisType == GraphAxisType.gatDown || AxisType == GraphAxisType.gatUp)
                                {
                                    DivisionMinor.Draw(g, cnv, AxisType, dCurrVal, y1, iMinorNumber, bIsInitCall, DivisionMajor.Digital.bRenderDig);
                                }
                                else
                                {
                                    DivisionMinor.Draw(g, cnv, AxisType, x1, dCurrVal, iMinorNumber, bIsInitCall, DivisionMajor.Digital.bRenderDig);
                                }
                            }
                            // Next minor position inside the current decade: the decade base plus
                            // iMinorNumber steps, converted back to log units.
                            dCurrVal = Math.Log10(Math.Pow(10, Math.Floor(Math.Log10(Math.Pow(10, dCurrVal)))) + dbMinorStep * iMinorNumber);

                        }
                    }
                }
                return;
            }


            // Linear layout: i runs through the count inclusive, so 4 intervals give 5 major ticks
            // at fractions 0, 0.25, 0.5, 0.75 and 1, numbered 1 to 5.
            dbStepWidth = 1.0 / iMajorDivisionsCount;
            int divcount = 0;
            double dbCurrWidth=0;
            for (int i = 0; i <= iMajorDivisionsCount; ++i)
            {
                dbCurrWidth = dbStepWidth * i;
                if (DivisionMajor.bDivRender == true)
                {
                    divcount++;
                    // x1 and y1 give the start and xRange and yRange the span. One of the spans is
                    // 0 depending on the axis, so ticks move along a single direction.
                    DivisionMajor.Draw(g, cnv, AxisType, x1 + xRange * dbCurrWidth, y1 + yRange * dbCurrWidth, divcount, bIsInitCall);

                    // Minor ticks go only into intervals that end at or before the span end, so
                    // none follow the last major tick. DivisionMinor.CountByInterval sets how many
                    // sit in each interval; 3 gives quarter points.
                    if (DivisionMinor.bDivRender == true && dbCurrWidth + dbStepWidth <= 1)
                    {
                        double dbMinorStepWidth = 1.0 / (DivisionMinor.CountByInterval + 1);
                        double dbCurrX = x1 + xRange * dbCurrWidth;
                        double dbCurrY = y1 + yRange * dbCurrWidth;
                        double dbNextX = x1 + xRange * (dbCurrWidth + dbStepWidth);
                        double dbNextY = y1 + yRange * (dbCurrWidth + dbStepWidth);
                        double dbLocalStepX = dbNextX - dbCurrX;
                        double dbLocalStepY = dbNextY - dbCurrY ;
                        int minorDivCount = 0; 
                        {
                            
                            // Positions are 1/(n+1), 2/(n+1), … of the interval, stopping below 1,
                            // and minor ticks are numbered from 1 again in each interval.
                            double dMajorDivisionWidth = dbMinorStepWidth;
                            while (dMajorDivisionWidth < 1)
                            {
                                minorDivCount++;
                                DivisionMinor.Draw(g, cnv, AxisType, dbCurrX + dbLocalStepX * dMajorDivisionWidth, dbCurrY + dbLocalStepY * dMajorDivisionWidth, minorDivCount, bIsInitCall, DivisionMajor.Digital.bRenderDig);
                                dMajorDivisionWidth += dbMinorStepWidth;
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Prepares the number format and runs a tick pass with bIsInitCall set and no grid lines.
        /// A non-empty sFormat wins over the division's own sFormat; a null one is not equal to ""
        /// and is stored as is. Only gatLeft and gatDown get the pass; other axis types just update
        /// the format.
        /// </summary>
        public void InitDivAndDig(Graphics g, CoorConverter cnv, Rectangle rRealBox, GraphAxisType AxisType, string sFormat)
        {

            if (sFormat != "")
            {
                DivisionMajor.Digital.sFormatProjectLevel = sFormat;
            }
            else
            { 
                DivisionMajor.Digital.sFormatProjectLevel = DivisionMajor.Digital.sFormat;
            }
            switch (AxisType)
            {
                case GraphAxisType.gatLeft:
                    // Left axis: ticks start at (fMinX, MinValue) and spread over the y span only;
                    // the down case mirrors this along x.
                    DrawDivAndDig(g, cnv, cnv.fMinX, MinValue, 0, MaxValue - MinValue, AxisType, true);
                    break;
                case GraphAxisType.gatDown:
                    DrawDivAndDig(g, cnv, MinValue, cnv.fMinY, MaxValue - MinValue, 0, AxisType, true);
                    break;
            }
        }

        /// <summary>
        /// 绘制所有网格线包含数字网格线
        /// </summary> 
        public void DrawGrid(Graphics g, CoorConverter cnv, GraphAxisType AxisType)
        {
            // In Manual mode ticks span DivisionMajor.dAutoMin..dAutoMax, the snapped bounds from
            // SetMinMaxAndStep. In Automatic mode they span MinValue..MaxValue, which
            // SetMinMaxAndStep set to those same snapped bounds. gatRight and gatUp draw nothing
            // here.
            switch (AxisType)
            {
                case GraphAxisType.gatLeft:
                    if (ResizingMode == nmGraphResizingMode.Manual)
                    {
                        DrawDivAndDig(g, cnv, cnv.fMinX, DivisionMajor.dAutoMin, 0, DivisionMajor.dAutoMax - DivisionMajor.dAutoMin, AxisType, false);
                    }
                    else
                    { 
                        DrawDivAndDig(g, cnv, cnv.fMinX, MinValue, 0, MaxValue - MinValue, AxisType, false);
                    }
                    break;
                case GraphAxisType.gatDown:
                    if (ResizingMode == nmGraphResizingMode.Manual)
                    {
                        DrawDivAndDig(g, cnv, DivisionMajor.dAutoMin, cnv.fMinY, DivisionMajor.dAutoMax - DivisionMajor.dAutoMin, 0, AxisType, false);
                    }
                    else
                    { 
                        DrawDivAndDig(g, cnv, MinValue, cnv.fMinY, MaxValue - MinValue, 0, AxisType, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// 绘制轴的主线和名称
        /// </summary>
        public void DrawLineAndLabel(Graphics g, CoorConverter cnv, GraphAxisType AxisType)
        {

            // Left and down axes draw their title offset by the digit text length plus the major
            // tick length, then the axis line along the plot's minimum edge. Right and up axes
            // draw only the line, along the maximum edge. Any other axis type throws
            // IndexOutOfRangeException.
            switch (AxisType)
            {
                case GraphAxisType.gatLeft:
                    Label.Draw(g, cnv, GraphAxisType.gatLeft, DivisionMajor.Digital.m_iPixelLen + DivisionMajor.pixelLength);
                    GridLineAxis.DrawLine(g, cnv, cnv.fMinX, MinValue, cnv.fMinX, MaxValue);
                    break;
                case GraphAxisType.gatDown:
                    Label.Draw(g, cnv, GraphAxisType.gatDown, DivisionMajor.Digital.m_iPixelLen + DivisionMajor.pixelLength);
                    GridLineAxis.DrawLine(g, cnv, MinValue, cnv.fMinY, MaxValue, cnv.fMinY);
                    break;
                case GraphAxisType.gatRight:
                    GridLineAxis.DrawLine(g, cnv, cnv.fMaxX, MinValue, cnv.fMaxX, MaxValue);
                    break;

                case GraphAxisType.gatUp:
                    GridLineAxis.DrawLine(g, cnv, MinValue, cnv.fMaxY, MaxValue, cnv.fMaxY);
                    break;
                default:
                    throw new IndexOutOfRangeException();
            }
            return;



        }

        /// <summary>
        /// The nested initializers such as DivisionMajor = { ... } set members on the objects the
        /// new instance's field initializers already created rather than assigning new ones. They
        /// therefore rely on DivisionLine and each Size existing after construction, and they
        /// overwrite the constructor's line width and colours. Unlike ApplyTo, this also copies the
        /// range, bLog and the manual limits. For the label, only colour, CriterShow and font are
        /// set.
        /// </summary>
        public static nmAxis CopyAxis(nmAxis AxisCopyFrom)
        {
          
            nmAxis AxisOut =  new nmAxis()
            {
                bIsParallToDigit = AxisCopyFrom.bIsParallToDigit,
                dGridLineMajorStep = AxisCopyFrom.dGridLineMajorStep,
                bRenderLineMajor = AxisCopyFrom.bRenderLineMajor,
                bRenderLineMinor = AxisCopyFrom.bRenderLineMinor,
                TaskBounds = nmAxisBound.CopyAxis(AxisCopyFrom.TaskBounds),
                FilterBounds = nmAxisBound.CopyAxis(AxisCopyFrom.FilterBounds),
                MaxValue = AxisCopyFrom.MaxValue,
                MinValue = AxisCopyFrom.MinValue,
                bLog = AxisCopyFrom.bLog,
                dManualMinValue = AxisCopyFrom.dManualMinValue,
                dManualMaxValue = AxisCopyFrom.dManualMaxValue,
                ResizingMode =  AxisCopyFrom.ResizingMode,
                GridLineMinorCountByInterval = AxisCopyFrom.GridLineMinorCountByInterval,
                
                DivisionMajor = 
                {
                    bAutomaticalSetting = AxisCopyFrom.DivisionMajor.bAutomaticalSetting,
                    bDivRender = AxisCopyFrom.DivisionMajor.bDivRender,
                    dAutoMax = AxisCopyFrom.DivisionMajor.dAutoMax,
                    dAutoMin = AxisCopyFrom.DivisionMajor.dAutoMin,
                    dStep = AxisCopyFrom.DivisionMajor.dStep,
                    iAutomaticalDivNum = AxisCopyFrom.DivisionMajor.iAutomaticalDivNum,
                    pixelLength = AxisCopyFrom.DivisionMajor.pixelLength,
                    Digital = AxisCopyFrom.DivisionMajor.Digital.CreateCopy(),

                    DivisionLine =
                    {

                        Color = AxisCopyFrom.DivisionMajor.DivisionLine.Color,
                        Size = 
                        {

                            Height = AxisCopyFrom.DivisionMajor.DivisionLine.Size.Height,
                            Width = AxisCopyFrom.DivisionMajor.DivisionLine.Size.Width

                        },
                        Type = AxisCopyFrom.DivisionMajor.DivisionLine.Type



                    }

                },

                DivisionMinor = 
                {
                    bDivRender = AxisCopyFrom.DivisionMinor.bDivRender,
                    CountByInterval = AxisCopyFrom.DivisionMinor.CountByInterval,
                    pixelLength = AxisCopyFrom.DivisionMinor.pixelLength,
                    Digital = AxisCopyFrom.DivisionMinor.Digital.CreateCopy(),

                    DivisionLine =
                    {

                        Color = AxisCopyFrom.DivisionMinor.DivisionLine.Color,
                        Size =
                        {
                            Height = AxisCopyFrom.DivisionMinor.DivisionLine.Size.Height,
                            Width  = AxisCopyFrom.DivisionMinor.DivisionLine.Size.Width
                        },
                        Type   = AxisCopyFrom.DivisionMinor.DivisionLine.Type


                    }


                },

                GridLineAxis =
                {
                    Color = AxisCopyFrom.GridLineAxis.Color,
                    Size =
                    {
                        Height = AxisCopyFrom.GridLineAxis.Size.Height,
                        Width  = AxisCopyFrom.GridLineAxis.Size.Width
                    },
                    Type   = AxisCopyFrom.GridLineAxis.Type
                },

                GridLineMajor =
                {
                    Color = AxisCopyFrom.GridLineMajor.Color,
                    Size =
                    {
                        Height = AxisCopyFrom.GridLineMajor.Size.Height,
                        Width  = AxisCopyFrom.GridLineMajor.Size.Width
                    },
                    Type   = AxisCopyFrom.GridLineMajor.Type
                },

                GridLineMinor =
                {
                    Color = AxisCopyFrom.GridLineMinor.Color,
                    Size =
                    {
                        Height = AxisCopyFrom.GridLineMinor.Size.Height,
                        Width  = AxisCopyFrom.GridLineMinor.Size.Width
                    },
                    Type   = AxisCopyFrom.GridLineMinor.Type

                },

                Label =
                {
                    Color = AxisCopyFrom.Label.Color,
                    CriterShow = AxisCopyFrom.Label.CriterShow,
                    nmfnt = nmFont.Copy(AxisCopyFrom.Label.nmfnt)
                }
            };


           
            return AxisOut;

        }

        /// <summary>
        /// Converts from axis units to plain values: on a log axis the value is an exponent, so 2
        /// becomes 100; otherwise it is returned unchanged.
        /// </summary>
        public static double ValueFrom(double dbl, bool isLog)
        {
            if (isLog == true) dbl = Math.Pow(10.0, dbl);
            return dbl;
        }

        /// <summary>
        /// Converts using this axis's bLog flag.
        /// </summary>
        public double ValueFrom(double dbl)
        {
            return ValueFrom(dbl, bLog);
        }

        /// <summary>
        /// Inverse of ValueFrom: on a log axis 100 becomes 2, and zero or negative input throws a
        /// plain Exception because it has no logarithm. Linear values pass through.
        /// </summary>
        public static double ValueTo(double dbl, bool isLog)
        {
            if (isLog == true)
            {
                if (dbl <= 0)
                {
                    throw new Exception();
                }
                if (dbl > 0)
                {
                    dbl = Math.Log10(dbl);
                }
            }
            return dbl;
        }

        /// <summary>
        /// Converts using this axis's bLog flag, so it throws on non-positive input whenever bLog
        /// is set.
        /// </summary>
        public double ValueTo(double dbl)
        {
            return ValueTo(dbl, bLog);
        }


    }

#endregion

}
