/*
 * Draws one vertical column of the graph, and the value labels beside it, for a single parameter.
 * The parameter is described either by the given task or, when there is no task, by the active
 * project's parameter lists. DrawColumn and DrawColumnString map a flat parameter index onto the
 * input, output and synthetic groups in that order and derive kind flags: dependent input, min or
 * max criterion, and upper, lower or double limit. They pass these flags to the shape painters or
 * the label painters. The shape painters draw the outline, hatched limit markers, limit ticks and
 * thick filter-cut lines; the label painters place formatted values to the left of the column, and
 * all of them share the static fonts, offset and colours.
 */
using System;

using System.Drawing;

using nmGrid;
using nmProjInfo;

namespace nmGraphs
{
    /// <summary>
    /// Помощник отрисовки колонки в трубчатой суперграфике по информации из задачи
    /// </summary>
    public class nmDrawColumnFromTaskDataHelper
    {
        private static readonly int Alpha = 100;

        /// <summary>
        /// Colour pair for input parameters: the pale inner tone and the darker tone used for
        /// outline edges and filter-cut lines.
        /// </summary>
        public static readonly Color clrCol_InParam_Inner = Color.FromArgb(226, 235, 207);
        public static readonly Color clrCol_InParam = Color.FromArgb(123, 138, 94);
        public static readonly Color clrCol_InParam_ContourBack = clrCol_InParam;

        /// <summary>
        /// Colour pair for criterion parameters: the inner tone is the gradient start in
        /// DrawColumnCrit, and the dark tone draws edges, limit ticks and filter-cut lines.
        /// </summary>
        public static readonly Color clrCol_CritParam_Inner = Color.FromArgb(186, 206, 229);
        public static readonly Color clrCol_CritOutParam = Color.FromArgb(37, 64, 97);
        public static readonly Color clrCol_CritOutParam_ContourBack = clrCol_CritOutParam;

        /// <summary>
        /// Colour pair for non-criterion output and synthetic parameters; only the dark tone is
        /// drawn by DrawColumnOutSyn.
        /// </summary>
        public static readonly Color clrCol_OutSynParam_Inner = Color.FromArgb(250, 200, 158);
        public static readonly Color clrCol_OutSynParam = Color.FromArgb(152, 72, 7);
        public static readonly Color clrCol_OutSynParam_ContourBack = clrCol_OutSynParam;

        /// <summary>
        /// Pen width and half-length of the horizontal tick marking a limit value; the tick spans
        /// from iColumnX - 5 to iColumnX + 5, so it crosses the column's right edge.
        /// </summary>
        private const int ciLimitValLineWidth = 1;
        private const int ciLimitValLineLength = 5;
        
        public nmDrawColumnFromTaskDataHelper()
        {
        }

        /// <summary>
        /// Scans every row of dValueArr in column iParamIndex and returns the largest value when
        /// bGetMax is true, otherwise the smallest. With zero rows the loop does not run, so the
        /// result is double.MinValue for max or double.MaxValue for min. Example: rows holding 4, 9
        /// and 2 in that column give 9 for max and 2 for min.
        /// </summary>
        private static double GetMinOrMaxCritValue(bool bGetMax, int iParamIndex, double[,] dValueArr)
        {
            if (bGetMax)
            {
                double dMaxResult = double.MinValue;
                for (int j = 0; j < dValueArr.GetLength(0); j++)
                {
                    if (dValueArr[j, iParamIndex] > dMaxResult)
                    {
                        dMaxResult = dValueArr[j, iParamIndex];
                    }
                }

                return dMaxResult;
            }

            double dMinResult = double.MaxValue;
            for (int j = 0; j < dValueArr.GetLength(0); j++)
            {
                if (dValueArr[j, iParamIndex] < dMinResult)
                {
                    dMinResult = dValueArr[j, iParamIndex];
                }
            }

            return dMinResult;
        }

        /// <summary>
        /// Отрисовка колонки
        /// </summary>
        /// <param name="g">Родной Graphics, на котором будем рисовать</param>
        public static void DrawColumn(Graphics g, nmTaskInfo nmti, int iParamIndex,
            int iColumnX, int iColumnWidth, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter, int iYForLimitMin, int iYForLimitMax)
        {
            // Without a task, the column is drawn from the active project's parameter lists, which
            // carry no limits or criteria, so only plain shapes result.
            if (nmti == null)
            {
                DrawColumn_Param(g, iParamIndex, iColumnX, iColumnWidth, iYFrom, iYTo, iYFromFilter, iYToFilter);
                return;
            }

            DrawColumn_Task(g, nmti, iParamIndex, iColumnX, iColumnWidth, iYFrom, iYTo, iYFromFilter, iYToFilter, iYForLimitMin, iYForLimitMax);
            
        }

        public static void DrawColumn_Param(Graphics g, int iParamIndex, int iColumnX, int iColumnWidth, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter)
        {
            // Two lists are fetched from the active project: the input parameters and the
            // output/synonym parameters. The flat index counts inputs first and then these.
            nmProjInfoCls nmpi = nmProjInfoCls.ActiveProject;
            nmFileParamInfoCln nmfpic_InParams = nmProjInfoHelper.GetParams(nmpi, true, false, false, false, null, false);
            nmFileParamInfoCln nmfpic_OutSynParams = nmProjInfoHelper.GetParams(nmpi, false, false, true, false, null, false);

            //------------------------------------- IN params

            int iParamIndex_start = iParamIndex;

            if (nmfpic_InParams.Count > iParamIndex)//Работаем с Синонимами данных на входе
            {
                double dFromMult_InParam = 0d;

                double dToMult_InParam = 0d;

                // Project inputs have no limits here, so zero limits are passed and the column is
                // treated as not dependent; its top and bottom edges are drawn.
                DrawColumnInParam(g, false, dFromMult_InParam, dToMult_InParam, iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter);

                return;
            }

            //------------------------------------- OUT SYN params

            iParamIndex = iParamIndex_start - nmfpic_InParams.Count;

            if (nmfpic_OutSynParams.Count > iParamIndex)//Работаем с Синонимами данных на выходе
            {
                // Drawn as a non-criterion column with no bounds. The limit y values passed are
                // iYFrom and iYTo, and the strict checks in DrawColumnOutSyn would not draw a tick
                // at those positions anyway.
                DrawColumnOutSynParams(g, false, false, false, false, iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, iYFrom, iYTo);
            }
        }

        /// <summary>
        /// The flat index covers the task's InParams, then OutParams, then SyntheticParams.
        /// Example: with 3 inputs and 2 outputs, index 2 is input 2, index 4 is output 1, index 6
        /// is synthetic 1, and index 7 or higher draws nothing.
        /// </summary>
        public static void DrawColumn_Task(Graphics g, nmTaskInfo nmti, int iParamIndex,
            int iColumnX, int iColumnWidth, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter, int iYForLimitMin, int iYForLimitMax)
        {
            int iParamIndex_start = iParamIndex;
            
            if (nmti.InParams.Count > iParamIndex)//Работаем с Синонимами данных на входе
            {
                nmInTaskParamInfo nmpi_InParam = nmti.InParams.Item(iParamIndex);
                // A dependent input is drawn without its top and bottom edges, and
                // DrawColumnInParamString omits its labels.
                bool bIsDependent = nmpi_InParam.Type == nmInTaskParamType.Dependent;

                DrawColumnInParam(g, bIsDependent, nmpi_InParam.LimitBottom, nmpi_InParam.LimitTop, iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter);
            
                return;
            }

            iParamIndex = iParamIndex_start - nmti.InParams.Count;

            if (nmti.OutParams.Count > iParamIndex)
            {
                nmOutTaskParamInfo nmpi_OutParam = nmti.OutParams.Item(iParamIndex);
                // Any type other than Unknowm makes the parameter a criterion. Max selects the top
                // half for the gradient fill and the top end for the criterion label; otherwise
                // the bottom end is used.
                bool bIsCrit = nmpi_OutParam.Type != nmOutTaskParamType.Unknowm;
                bool bIsCritMax = nmpi_OutParam.Type == nmOutTaskParamType.Max;
                // A Double limit type sets both flags, so both ends get a hatched bound and a
                // limit tick.
                bool bIsBandUpperBound = nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Upper || nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Double;
                bool bIsBandLowerBound = nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Lower || nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Double;

                DrawColumnOutSynParams(g, bIsCrit, bIsBandUpperBound, bIsBandLowerBound, bIsCritMax,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, iYForLimitMin, iYForLimitMax);

                return;
            }

            iParamIndex = iParamIndex_start - nmti.InParams.Count - nmti.OutParams.Count;


            if (nmti.SyntheticParams.Count > iParamIndex)
            {
                nmSyntheticTaskParamInfo nmpi_OutSynParam = nmti.SyntheticParams.Item(iParamIndex);
                // Same flag derivation as for output parameters, applied to the synthetic
                // parameter's own enum types.
                bool bIsCrit = nmpi_OutSynParam.Type != nmSyntheticTaskParamType.Unknowm;
                bool bIsCritMax = nmpi_OutSynParam.Type == nmSyntheticTaskParamType.Max;
                bool bIsBandUpperBound = nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Upper || nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Double;
                bool bIsBandLowerBound = nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Lower || nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Double;

                DrawColumnOutSynParams(g, bIsCrit, bIsBandUpperBound, bIsBandLowerBound, bIsCritMax,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, iYForLimitMin, iYForLimitMax);
            }
        }

        public static void DrawColumnString(Graphics g, nmTaskInfo nmti, int iParamIndex,
            int iColumnX, int iColumnWidth, int iYFrom, int iYTo, int iYFromFilter,
            int iYToFilter, double[,] dValueArr, int iParamIndexInValueArr, double dMinVal, double dMaxVal, string format)
        {
            // The dispatch matches DrawColumn: with no task, labels come from the caller's dMinVal
            // and dMaxVal alone.
            if (nmti == null)
            {
                DrawColumnString_Param(g, iParamIndex, iColumnX, iColumnWidth, iYFrom, iYTo, iYFromFilter, iYToFilter, dValueArr, iParamIndexInValueArr,
                    dMinVal,
                    dMaxVal, format);

                return;
            }

            DrawColumnString_Task(g, nmti, iParamIndex, iColumnX, iColumnWidth, iYFrom, iYTo, iYFromFilter, iYToFilter, dValueArr, iParamIndexInValueArr,
                    dMinVal,
                    dMaxVal,format);
        }

        public static void DrawColumnString_Param(Graphics g, int iParamIndex,
            int iColumnX, int iColumnWidth, int iYFrom, int iYTo, int iYFromFilter,
            int iYToFilter, double[,] dValueArr, int iParamIndexInValueArr, double dMinVal, double dMaxVal, string format)
        {
            nmProjInfoCls nmpi = nmProjInfoCls.ActiveProject;
            nmFileParamInfoCln nmfpic_InParams = nmProjInfoHelper.GetParams(nmpi, true, false, false, false, null, false);
            nmFileParamInfoCln nmfpic_OutSynParams = nmProjInfoHelper.GetParams(nmpi, false, false, true, false, null, false);

            //------------------------------------- IN params

            int iParamIndex_start = iParamIndex;

            if (nmfpic_InParams.Count > iParamIndex)
            {
                // Input labels in project mode show the caller's minimum and maximum values.
                DrawColumnInParamString(g, false, dMinVal, dMaxVal, iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, format);

                return;
            }

            //------------------------------------- OUT SYN params

            iParamIndex = iParamIndex_start - nmfpic_InParams.Count;

            if (nmfpic_OutSynParams.Count > iParamIndex)
            {
                // Output/synonym labels in project mode are drawn as plain black min and max
                // values, with no criterion and no bounds.
                DrawColumnOutSynParamsString(g,
                    false, false, false,
                    dMinVal, dMaxVal, 
                    false,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, 0, format);
            }
        }

        public static void DrawColumnString_Task(Graphics g, nmTaskInfo nmti, int iParamIndex,
            int iColumnX, int iColumnWidth, int iYFrom, int iYTo, int iYFromFilter,
            int iYToFilter, double[,] dValueArr, int iParamIndexInValueArr, double dMinVal, double dMaxVal, string format)
        {
            if (nmti == null)
            {
                return;
            }

            int iParamIndex_start = iParamIndex;

            if (nmti.InParams.Count > iParamIndex)
            {
                nmInTaskParamInfo nmpi_InParam = nmti.InParams.Item(iParamIndex);

                bool bIsDependent = nmpi_InParam.Type == nmInTaskParamType.Dependent;

                DrawColumnInParamString(g, bIsDependent, nmpi_InParam.LimitBottom, nmpi_InParam.LimitTop, iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, format);
                return;
            }

            iParamIndex = iParamIndex_start - nmti.InParams.Count;

            if (nmti.OutParams.Count > iParamIndex)
            {
                nmOutTaskParamInfo nmpi_OutParam = nmti.OutParams.Item(iParamIndex);
                bool bIsCrit = nmpi_OutParam.Type != nmOutTaskParamType.Unknowm;
                bool bIsCritMax = nmpi_OutParam.Type == nmOutTaskParamType.Max;

                double dCritValue = 0;
                if (bIsCrit)
                {
                    // The criterion label shows the extreme value in the direction being
                    // optimised: dMaxVal for Max and dMinVal otherwise. For a non-criterion
                    // parameter it stays 0 and is not drawn.
                    dCritValue = bIsCritMax ? dMaxVal : dMinVal;
                }

                bool bIsBandUpperBound = nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Upper || nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Double;
                bool bIsBandLowerBound = nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Lower || nmpi_OutParam.LimitType == nmOutTaskParamLimitType.Double;
                // A bounded end shows the task's limit instead of the data extreme. Example: Max
                // criterion, Lower limit with LimitBottom 3, dMinVal 1 and dMaxVal 9 gives a red
                // "3" at the bottom, no plain top label, and a bold "9" at the top.
                DrawColumnOutSynParamsString(g,
                    bIsCrit,
                    bIsBandUpperBound,
                    bIsBandLowerBound,
                    bIsBandLowerBound ? nmpi_OutParam.LimitBottom : dMinVal,
                    bIsBandUpperBound ? nmpi_OutParam.LimitTop : dMaxVal,
                    bIsCritMax,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, dCritValue, format);

                return;
            }

            iParamIndex = iParamIndex_start - nmti.InParams.Count - nmti.OutParams.Count;

            if (nmti.SyntheticParams.Count > iParamIndex)
            {
                nmSyntheticTaskParamInfo nmpi_OutSynParam = nmti.SyntheticParams.Item(iParamIndex);
                bool bIsCrit = nmpi_OutSynParam.Type != nmSyntheticTaskParamType.Unknowm;
                bool bIsCritMax = nmpi_OutSynParam.Type == nmSyntheticTaskParamType.Max;
                double dCritValue = 0;
                if (bIsCrit)
                {
                    // Same choice as for output parameters: the criterion label takes the data
                    // extreme in the optimised direction.
                    dCritValue = bIsCritMax ? dMaxVal : dMinVal;
                }

                bool bIsBandUpperBound = nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Upper || nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Double;
                bool bIsBandLowerBound = nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Lower || nmpi_OutSynParam.LimitType == nmSyntheticTaskParamLimitType.Double;
                // As for output parameters, each bounded end shows the synthetic parameter's limit
                // and each unbounded end shows the data extreme.
                DrawColumnOutSynParamsString(g,
                    bIsCrit,
                    bIsBandUpperBound,
                    bIsBandLowerBound,
                    bIsBandLowerBound ? nmpi_OutSynParam.LimitBottom : dMinVal,
                    bIsBandUpperBound ? nmpi_OutSynParam.LimitTop : dMaxVal,
                    bIsCritMax,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, dCritValue, format);
            }
        }

        /// <summary>
        /// Gap in pixels between a label and the column; it is also the height of the hatched bound
        /// strip drawn by DrawBound.
        /// </summary>
        static int _iOffset = 5;
        /// <summary>
        /// Regular font for value labels and bold font for the criterion value; both are shared by
        /// all calls.
        /// </summary>
        static Font _fnt = new Font("Arial", 8.25f);
        static Font _fntCrit = new Font("Arial", 8.25f, FontStyle.Bold);

        private static void DrawColumnInParamString(Graphics g,
            bool bIsDependent, double dLowerVal, double dUpperVal, 
            int iColumnX, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter, string format)
        {
            int iWidth = 10;
            Rectangle rcColumn = new Rectangle(iColumnX - iWidth, iYFrom, iWidth, iYTo - iYFrom);
            
            // Dependent inputs get no labels. For other inputs, the count of decimal places comes
            // from the helper, applied to the span between the limits. Both labels then use that
            // same count, so they line up.
            if (!bIsDependent)
            {
                string sFormat = "F" + nmShared.nmMathHelper.CalculateDigitAfterThePointCount(dUpperVal - dLowerVal, 10).ToString();
                string sLowerVal = dLowerVal.ToString(sFormat);
                string sUpperVal = dUpperVal.ToString(sFormat);

                // The lower limit is drawn at the bottom end of the column and the upper limit at
                // the top end, both in the default black.
                DrawString(g, sLowerVal, false, iColumnX, iWidth, iYFrom, iYTo);
                DrawString(g, sUpperVal, true, iColumnX, iWidth, iYFrom, iYTo);
            }
        }

        private static void DrawColumnOutSynParamsString(Graphics g,
            bool bIsCrit, bool bIsUpperBound, bool bIsLowerBound,
            double dLowerVal, double dUpperVal, 
            bool bIsCritMax,
            int iColumnX, int iYFrom, int iYTo, 
            int iYFromFilter, int iYToFilter, double dCritVal, string format)
        {
            // Criterion parameters get an extra bold value label and colour rules of their own;
            // other parameters get two plain labels.
            if (bIsCrit)
            {
                DrawColumnCritString(g, bIsUpperBound, bIsLowerBound, dLowerVal, dUpperVal, bIsCritMax,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, dCritVal, format);
                return;
            }

            DrawColumnOutSynString(g, bIsUpperBound, bIsLowerBound, dLowerVal, dUpperVal,
                iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, format);
        }

        private static void DrawColumnCritString(Graphics g,
            bool bIsUpperBound, bool bIsLowerBound,
            double dLowerVal, double dUpperVal, bool bIsCritMax,
            int iColumnX, int iYFrom, int iYTo,
            int iYFromFilter, int iYToFilter, double dCritVal, string format)
        {
            int iWidth = 10;

            // The bottom end shows the lower limit in red when one exists. Otherwise it shows the
            // lower value in blue only for a Max criterion, because for a Min criterion the bold
            // criterion value takes the bottom end.
            if (bIsLowerBound)
            {
                DrawString(g, Color.Red, nmShared.nmFormatHelper.GetFormatedValue(dLowerVal, format), false,
                    iColumnX, iWidth, iYFrom, iYTo);
            }
            else if(bIsCritMax)
            {
                DrawString(g, Color.FromArgb(2,14,170), nmShared.nmFormatHelper.GetFormatedValue(dLowerVal, format), false,
                    iColumnX, iWidth, iYFrom, iYTo);
            }

            // The same rule applies at the top end, which is left for the criterion value when the
            // criterion is Max and there is no upper bound.
            if (bIsUpperBound)
            {
                DrawString(g, Color.Red, nmShared.nmFormatHelper.GetFormatedValue(dUpperVal, format), true,
                    iColumnX, iWidth, iYFrom, iYTo);
            }
            else if (!bIsCritMax)
            {
                DrawString(g, Color.FromArgb(2, 14, 170), nmShared.nmFormatHelper.GetFormatedValue(dUpperVal, format), true,
                    iColumnX, iWidth, iYFrom, iYTo);
            }
            // The criterion value sits at the top for Max and at the bottom for Min. Because &
            // binds tighter than ||, it is pushed inward by one text height only when that same
            // end already shows a bound label, so the two labels do not overlap.
            DrawString(g, nmShared.nmFormatHelper.GetFormatedValue(dCritVal, format), bIsCritMax, bIsCritMax & bIsUpperBound || !bIsCritMax & bIsLowerBound,
                    iColumnX, iWidth, iYFrom, iYTo);
        }

        private static void DrawColumnOutSynString(Graphics g,
            bool bIsUpperBound, bool bIsLowerBound,
            double dLowerVal, double dUpperVal, int iColumnX, int iYFrom, int iYTo, 
            int iYFromFilter, int iYToFilter, string format)
        {
            int iWidth = 10;

            // Each end is red when it is a limit and black when it is only a data extreme.
            DrawString(g, bIsLowerBound ? Color.Red : Color.Black, nmShared.nmFormatHelper.GetFormatedValue(dLowerVal, format), false,
                iColumnX, iWidth, iYFrom, iYTo);

            DrawString(g, bIsUpperBound ? Color.Red : Color.Black, nmShared.nmFormatHelper.GetFormatedValue(dUpperVal, format), true,
                iColumnX, iWidth, iYFrom, iYTo);
        }

        private static void DrawColumnInParam(Graphics g,
            bool bIsDependent, double dLowerVal, double dUpperVal, 
            int iColumnX, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter)
        {
            int iWidth = 10;

            Color clrInner = clrCol_InParam_Inner;
            Color clrOutParam = clrCol_InParam;
            // The column occupies the 10 pixels to the left of iColumnX, running from iYFrom down
            // to iYTo.
            Rectangle rcColumn = new Rectangle(iColumnX - iWidth, iYFrom, iWidth, iYTo - iYFrom);
            // The left edge is never drawn and the right edge always is. The top and bottom edges
            // are drawn only for non-dependent inputs.
            DrawRectangle(g, 2, clrOutParam, rcColumn, false, !bIsDependent, true, !bIsDependent);
            
            Pen pn = new Pen(clrOutParam, 4f);
            // Thick lines on the right edge mark the parts outside the filter: from the column top
            // to iYFromFilter, and from iYToFilter to the column bottom. When a filter position
            // equals the end it is paired with, the line has zero length.
            g.DrawLine(pn, iColumnX, iYFrom, iColumnX, iYFromFilter);
            g.DrawLine(pn, iColumnX, iYToFilter, iColumnX, iYTo);
        }

        /// <summary>
        /// Strokes only the edges selected by the four flags, using one pen, so callers can leave
        /// sides of the column open.
        /// </summary>
        private static void DrawRectangle(Graphics g, float fWidth, Color clr, Rectangle rc, 
            bool bLeft, bool bTop, bool bRight, bool bBottom)
        { 
            using (Pen pn = new Pen(clr, fWidth))
            {
                if (bLeft)
                {
                    g.DrawLine(pn, rc.Location, new Point(rc.Location.X, rc.Location.Y + rc.Size.Height));
                }

                if (bTop)
                {
                    g.DrawLine(pn, rc.Location, new Point(rc.Location.X + rc.Size.Width, rc.Location.Y));
                }

                if (bRight)
                {
                    g.DrawLine(pn, new Point(rc.Location.X + rc.Size.Width, rc.Location.Y),
                        new Point(rc.Location.X + rc.Size.Width, rc.Location.Y + rc.Size.Height));
                }

                if (bBottom)
                {
                    g.DrawLine(pn, new Point(rc.Location.X, rc.Location.Y + rc.Size.Height),
                        new Point(rc.Location.X + rc.Size.Width, rc.Location.Y + rc.Size.Height));
                }
            }
        }

        private static void DrawColumnOutSynParams(Graphics g,
            bool bIsCrit, bool bIsUpperBound, bool bIsLowerBound, bool bIsCritMax,
            int iColumnX, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter, int iYForLimitMin, int iYForLimitMax)
        {
            // Criterion outputs get the gradient fill and their own colours; other outputs are
            // drawn by DrawColumnOutSyn.
            if (bIsCrit)
            {
                DrawColumnCrit(g, bIsUpperBound, bIsLowerBound, bIsCritMax,
                    iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, iYForLimitMin, iYForLimitMax);
                return;
            }

            DrawColumnOutSyn(g, bIsUpperBound, bIsLowerBound, 
                iColumnX, iYFrom, iYTo, iYFromFilter, iYToFilter, iYForLimitMin, iYForLimitMax);
        }

        private static void DrawColumnCrit(Graphics g,
            bool bIsUpperBound, bool bIsLowerBound, bool bIsCritMax,
            int iColumnX, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter, int iYForLimitMin, int iYForLimitMax)
        {
            int iWidth = 10;

            Color clrInner = clrCol_CritParam_Inner;
            Color clrOutParam = clrCol_CritOutParam;
            Pen pn = new Pen(Color.Black, 1f);
            Rectangle rcColumn = new Rectangle(iColumnX - iWidth, iYFrom, iWidth, iYTo - iYFrom);

            // The white background and the gradient are drawn only when the
            // nmGraphTracks.IsLORNETRO flag is set; the outline, bounds and lines below are drawn
            // in either case.
            if (nmGraphTracks.IsLORNETRO)
            {
                g.FillRectangle(new SolidBrush(Color.White), rcColumn);

                // The half nearer the optimised end is filled: the top half for Max and the bottom
                // half for Min. Integer halving means a height of 101 gives halves of 50, and the
                // lower half starts 50 pixels down.
                Rectangle rc = bIsCritMax ? new Rectangle(rcColumn.Location, new Size(rcColumn.Width, rcColumn.Height / 2)) :
                    new Rectangle(new Point(rcColumn.Location.X, rcColumn.Location.Y + rcColumn.Height / 2), new Size(rcColumn.Width, rcColumn.Height / 2));
                // The brush is built on a rectangle one pixel taller at each end than the area it
                // fills, so the filled area lies inside the gradient's span. The angle of 90 runs
                // the gradient downward from the inner colour at the top, and 270 runs it upward
                // from the bottom.
                rc.Inflate(0, 1);
                using (System.Drawing.Drawing2D.LinearGradientBrush lnb = new System.Drawing.Drawing2D.LinearGradientBrush(rc, clrInner, Color.White, bIsCritMax ? (float)90 : (float)270))
                {
                    rc.Inflate(0, -1);
                    g.FillRectangle(lnb, rc);
                }
            }
            // Drawn after the fill so the edges stay visible. Top and bottom edges appear only at
            // bounded ends.
            DrawRectangle(g, 2, clrOutParam, rcColumn, false, bIsUpperBound, true, bIsLowerBound);

            if (bIsLowerBound)
            {
                // Each bounded end gets a hatched strip outside the column and, when its limit
                // lies strictly inside the column's height, a tick at that limit.
                DrawBound(g, false, iColumnX, iWidth, iYFrom, iYTo);

                if (iYForLimitMin > iYFrom)
                {
                    DrawLimitValLine(g, clrOutParam, iColumnX, iYForLimitMin);
                }
            }

            if (bIsUpperBound)
            {
                DrawBound(g, true, iColumnX, iWidth, iYFrom, iYTo);

                if (iYForLimitMax < iYTo)
                {
                    DrawLimitValLine(g, clrOutParam, iColumnX, iYForLimitMax);
                }
            }

            // The filter-cut lines are drawn last so they lie over the outline's right edge.
            pn = new Pen(clrOutParam, 4f);
            g.DrawLine(pn, iColumnX, iYFrom, iColumnX, iYFromFilter);
            g.DrawLine(pn, iColumnX, iYToFilter, iColumnX, iYTo);
        }

        private static void DrawLimitValLine(Graphics g, Color clr, int iColumnX, int iYForLimitVal)
        {
            // The tick is a horizontal line at the limit's y position, 10 pixels long and centred
            // on iColumnX.
            using (Pen pn = new Pen(clr, ciLimitValLineWidth))
            {
                g.DrawLine(pn, iColumnX - ciLimitValLineLength, iYForLimitVal, iColumnX + ciLimitValLineLength, iYForLimitVal);
            }
        }

        private static void DrawColumnOutSyn(Graphics g, bool bIsUpperBound, bool bIsLowerBound,
            int iColumnX, int iYFrom, int iYTo, int iYFromFilter, int iYToFilter, int iYForLimitMin, int iYForLimitMax)
        {
            int iWidth = 10;

            Color clrInner = clrCol_OutSynParam_Inner;
            Color clrOutParam = clrCol_OutSynParam;
            Rectangle rcColumn = new Rectangle(iColumnX - iWidth, iYFrom, iWidth, iYTo - iYFrom);
            // The outline rules match the criterion column: the right edge is always drawn, and
            // top and bottom edges only where a bound exists.
            DrawRectangle(g, 2, clrOutParam, rcColumn, false, bIsUpperBound, true, bIsLowerBound);

            if (bIsUpperBound)
            {
                // Strict comparisons skip a tick that would fall on or beyond the column end.
                // Example: with iYFrom 20 and iYTo 200, a max limit at y 200 draws no tick, while
                // one at y 150 does.
                if (iYForLimitMax < iYTo)
                {
                    DrawLimitValLine(g, clrOutParam, iColumnX, iYForLimitMax);
                }
            }

            if (bIsLowerBound)
            {
                if (iYForLimitMin > iYFrom)
                {
                    DrawLimitValLine(g, clrOutParam, iColumnX, iYForLimitMin);
                }
            }

            // Hatched strips go outside the column: red above the top for an upper bound, black
            // below the bottom for a lower bound.
            if (bIsLowerBound)
            {
                DrawBound(g, false, iColumnX, iWidth, iYFrom, iYTo);
            }

            if (bIsUpperBound)
            {
                DrawBound(g, true, iColumnX, iWidth, iYFrom, iYTo);
            }

            using (Pen pn = new Pen(clrOutParam, 4f))
            {
                g.DrawLine(pn, iColumnX, iYFrom, iColumnX, iYFromFilter);
                g.DrawLine(pn, iColumnX, iYToFilter, iColumnX, iYTo);
            }
        }

        private static void DrawBound(Graphics g, bool bIsUpper, int iColumnX, int iWidth, int iYFrom, int iYTo)
        {
            // The upper strip spans from iYFrom - 5 to iYFrom and the lower strip from iYTo to
            // iYTo + 5, with the same 10-pixel width as the column. Example: with iYFrom 20 and
            // iYTo 200, the strips cover y 15 to 20 and y 200 to 205.
            Rectangle rcBound = new Rectangle(iColumnX - iWidth, bIsUpper ? iYFrom - _iOffset : iYTo, iWidth, _iOffset);
            using (System.Drawing.Drawing2D.HatchBrush hb = new System.Drawing.Drawing2D.HatchBrush(
                System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal, bIsUpper ? Color.Red : Color.Black, Color.Transparent))
            {
                g.FillRectangle(hb, rcBound);
            }
        }

        private static void DrawString(Graphics g, string sText, bool bIsUpper,
            int iColumnX, int iWidth, int iYFrom, int iYTo)
        {
            // Plain black, non-criterion label; the overload chain ends at the last DrawString.
            DrawString(g, Color.Black, sText, bIsUpper, iColumnX, iWidth, iYFrom, iYTo);
        }

        private static void DrawString(Graphics g, Color clr, string sText, bool bIsUpper,
            int iColumnX, int iWidth, int iYFrom, int iYTo)
        {
            DrawString(g, _fnt, clr, sText, bIsUpper, false, iColumnX, iWidth, iYFrom, iYTo);
        }

        /// <summary>
        /// Criterion label: bold blue, which may be shifted inward when a bound label occupies the
        /// same end.
        /// </summary>
        private static void DrawString(Graphics g, string sText, bool bIsUpper, bool bBoundPresent,
            int iColumnX, int iWidth, int iYFrom, int iYTo)
        {
            DrawString(g, _fntCrit, Color.FromArgb(2, 14, 170), sText, bIsUpper, bBoundPresent, iColumnX, iWidth, iYFrom, iYTo);
        }

        private static void DrawString(Graphics g, Font fnt, Color clr, string sText, bool bIsUpper, bool bBoundPresent,
            int iColumnX, int iWidth, int iYFrom, int iYTo)
        {
            // Null or empty text draws nothing, so callers can pass formatted values without
            // checking them.
            if (sText == null || sText.Length == 0)
            {
                return;
            }

            SizeF szfString = g.MeasureString(sText, fnt);
            // The text's right edge ends 5 pixels left of the column's left side. Example: with
            // iColumnX 100, width 10 and text 30 pixels wide, x is 100 - 10 - 5 - 30 = 55.
            int iX = iColumnX - iWidth - _iOffset - (int)szfString.Width;
            // Upper labels hang from the column top and lower labels rest on the column bottom.
            // Example: with iYTo 200 and text height 13, a lower label starts at y 187.
            int iY = bIsUpper ? iYFrom : iYTo - (int)szfString.Height;

            if (bBoundPresent)
            {
                // Shifting by one text height moves the label toward the column's middle. Example:
                // an upper label at 20 with height 13 moves to 33, and a lower label at 187 moves
                // to 174.
                iY = bIsUpper ? iY + (int)szfString.Height : iY - (int)szfString.Height;
            }

            using (Brush brh = new SolidBrush(clr))
            {
                g.DrawString(sText, fnt, brh, iX, iY);
            }
        }

    }
}
