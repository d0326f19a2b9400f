/*
 * Pastes clipboard text into the input, output and synthetic parameter grids of the selected task.
 * It also keeps grids in step, saves and loads layout in the registry, raises change notifications
 * and drives the task tree's context menu. Each paste handler first calls grdPasteCheckSync, which
 * parses the text into a string array and adjusts the source and target selection rectangles by
 * reference. The handler then walks the target rows, maps each row to a parameter through the
 * index in grid column 0, and writes both the parameter object and the grid cells. Limit text goes
 * through ParamValueBoundsFromString, and InitParamValueBounds supplies default limits whenever a
 * type changes. The Fire methods set _ignoreProjInfoUpdate while handlers run, so ProjInfoUpdate
 * does not reload the control from inside its own notifications.
 */
namespace nmTaskSetting
{
    using Microsoft.Win32;
    using nmGrid;
    using nmGridEditors;
    using nmMathParser;
    using nmMUI;
    using nmMUI.PrintSupport;
    using nmProjInfo;
    using nmProjSettings;
    using nmShared;
    using nmSharedConst;
    using nmWinControls;
    using System;
    using System.Windows.Forms;

    public partial class nmTaskSettingCtl : UserControl, IDetailControl
    {
        /// <summary>
        /// Validates a paste and reshapes both selection rectangles in place, so the caller can map
        /// each target row to a source row as the source start plus the offset from the target
        /// start. Returns false when there is no task, the text does not parse, the column counts
        /// differ, the grid has fewer than two rows, or the column ranges do not overlap; only the
        /// last case shows a message. The array is returned even when a later check fails.
        /// </summary>
        protected bool grdPasteCheckSync(nmTaskInfo nmti, nmGridCtl grd, string sData, ref nmGridSelectionRect nmgsrSource, ref nmGridSelectionRect nmgsrTarget, out string[,] arr)
        {
            arr = null;

            if (null == nmti)
                return false;

            // The source rectangle's row and column indexes address arr directly, as the
            // replication step below shows by reading arr[nmgsrSource.RowSelStart, col].
            arr = nmGridCtl.ArrayFromString(sData);

            if (null == arr)
                return false;

            int iNewCols = arr.Count(nmGridConst.ciArrDimCol);
            if (0 >= iNewCols)
                return false;

            // The grid's value array is read as object[,]; its column count must equal the pasted
            // array's, or the paste is refused further down.
            int iGridCols = ((object[,])grd.ValueArr).Count(nmGridConst.ciArrDimCol);
            int iGridRows = ((object[,])grd.ValueArr).Count(nmGridConst.ciArrDimRow);

            // With fewer than two rows there is no row past row 0 to paste into.
            if (1 >= iGridRows)
                return false;

            // Row 0 is never a paste target: the target must start between row 1 and the last row.
            // An end past the last row is clamped rather than rejected.
            if ((nmgsrTarget.RowSelStart >= iGridRows) || (0 >= nmgsrTarget.RowSelStart))
                return false;

            if (nmgsrTarget.RowSelEnd >= iGridRows)
                nmgsrTarget.RowSelEnd = (iGridRows - 1);

            if (iNewCols != iGridCols)
                return false;

            // Extents are inclusive, so a selection from column 6 to 7 has width 2; an empty or
            // inverted rectangle yields 0 or less and is rejected just below.
            int iWidth = nmgsrSource.ColSelEnd - nmgsrSource.ColSelStart + 1;
            int iHeight = nmgsrSource.RowSelEnd - nmgsrSource.RowSelStart + 1;
            int iWidthTarget = nmgsrTarget.ColSelEnd - nmgsrTarget.ColSelStart + 1;
            int iHeightTarget = nmgsrTarget.RowSelEnd - nmgsrTarget.RowSelStart + 1;

            if ((0 >= iWidth) || (0 >= iHeight))
                return false;

            if ((0 >= iWidthTarget) || (0 >= iHeightTarget))
                return false;

            // The column ranges must intersect. For example, source columns 6..7 and target
            // columns 4..5 are disjoint, so the user is told the data cannot be copied.
            if ((nmgsrTarget.ColSelStart > nmgsrSource.ColSelEnd) || (nmgsrSource.ColSelStart > nmgsrTarget.ColSelEnd))
            {
                nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtlgrdPasteCheckSyncCanBeNotCopiedText, nmMUISupport.nmTaskSettingCtlgrdPasteCheckSyncCanBeNotCopiedCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Trimming the target columns to the source range limits the paste to columns present
            // in both selections; for example, target 5..7 with source 6..7 becomes 6..7.
            if (nmgsrTarget.ColSelStart < nmgsrSource.ColSelStart)
                nmgsrTarget.ColSelStart = nmgsrSource.ColSelStart;

            if (nmgsrTarget.ColSelEnd > nmgsrSource.ColSelEnd)
                nmgsrTarget.ColSelEnd = nmgsrSource.ColSelEnd;

            // Recomputed because the row end may have been clamped to the last grid row above.
            iHeightTarget = (nmgsrTarget.RowSelEnd - nmgsrTarget.RowSelStart + 1);

            // When the target has more rows than the source, a single source row is replicated;
            // otherwise the target is cut to the source height, so a target starting at row 2 with
            // a 3-row source ends at row 4. A target shorter than the source is left as is, and
            // since the callers loop over target rows, the extra source rows go unused.
            if (iHeightTarget > iHeight)
            {
                if (1 == iHeight)
                {

                    int iColsNew = arr.Count(nmGridConst.ciArrDimCol);

                    // arrNew has one row more than the target height, because the source rows are
                    // renumbered 1..iHeightTarget below and row 0 is never reached by the callers'
                    // mapping. Example: source row 3 pasted into target rows 2..5 gives five
                    // copies of row 3, the source becomes 1..4, and target row 2 reads source row
                    // 1.
                    string[,] arrNew = new string[iHeightTarget + 1, iColsNew];
                    for (int row = 0; row <= iHeightTarget; ++row)
                    {
                        for (int col = 0; col < iColsNew; ++col)
                            arrNew[row, col] = arr[nmgsrSource.RowSelStart, col];
                    }

                    arr = arrNew;

                    nmgsrSource.RowSelStart = 1;
                    nmgsrSource.RowSelEnd = iHeightTarget;

                }
                else
                    nmgsrTarget.RowSelEnd = (nmgsrTarget.RowSelStart + iHeight - 1);
            }

            // On true, arr and both rectangles are ready for the caller's row loop.
            return true;
        }

        /// <summary>
        /// Update the target strings for the Inputs, Outputs and Synthetic parameters.
        /// </summary>
        /// <param name="grdTarget">The target grid.</param>
        /// <param name="iRowTarget">The target row.</param>
        /// <param name="iColTarget">The target column.</param>
        /// <param name="sBounds">The new string value.</param>
        /// <param name="sStringID">The string ID.</param>
        /// <param name="sErrMsg">The error message.</param>
        /// <param name="sErrCaption">The error caption.</param>
        /// <param name="dblAccuracyOfConstraintsObjective">The accuracy, used if the lower and upper limits are compared.</param>
        /// <param name="tpltLimitType">The expected type of limits.</param>
        /// <param name="dblLimitBottom">The lower limit.</param>
        /// <param name="dblLimitTop">The upper limit.</param>
        /// <returns>Success.</returns>
        protected bool ParamValueBoundsFromString
            (
            nmGridCtl grdTarget,
            int iRowTarget,
            int iColTarget,
            string sBounds,
            string sStringID,
            string sErrMsg,
            string sErrCaption,
            double dblAccuracyOfConstraintsObjective,
            nmTaskParamLimitType tpltLimitType,
            ref double dblLimitBottom,
            ref double dblLimitTop
            )
        {
            // Parsing goes into locals, so the caller's limits stay untouched unless every check
            // passes.
            nmTaskParamLimitType tpltConstraintType;
            double dblLimitBottomNew;
            double dblLimitTopNew;
            if (null ==
                nmMathParserUI.
                BoundsFromString
                (
                sBounds,
                out dblLimitBottomNew,
                out dblLimitTopNew,
                out tpltConstraintType
                ))
            {
                // A parse failure shows the caller's message and leaves both the ref limits and
                // the grid cell unchanged.
                nmMessageBox.Show(this, sErrMsg, sErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // A side the expected limit type needs but the pasted text omits keeps its current
            // value. If tpltLimitType includes the bottom flag and the parsed type does not, the
            // existing bottom limit is reused; the top limit is handled the same way.
            if ((nmTaskParamLimitType.nmtpltBottom == (nmTaskParamLimitType.nmtpltBottom & tpltLimitType)) && (nmTaskParamLimitType.nmtpltBottom != (nmTaskParamLimitType.nmtpltBottom & tpltConstraintType)))
                dblLimitBottomNew = dblLimitBottom;
            if ((nmTaskParamLimitType.nmtpltTop == (nmTaskParamLimitType.nmtpltTop & tpltLimitType)) && (nmTaskParamLimitType.nmtpltTop != (nmTaskParamLimitType.nmtpltTop & tpltConstraintType)))
                dblLimitTopNew = dblLimitTop;

            bool bBoundsCheck =
            nmMathParserUI.
                BoundsCheck
                (
                dblLimitBottomNew,
                dblLimitTopNew,
                tpltLimitType,
                true
                );

            if (bBoundsCheck)
            {
                // Only two-sided (middle) limits get the extra CheckMinMaxLimitedToSmallChange
                // test, which compares the pair using the task accuracy and the parameter's string
                // ID.
                if (nmTaskParamLimitType.nmtpltMiddle == tpltLimitType)
                    bBoundsCheck = CheckMinMaxLimitedToSmallChange(sStringID, dblLimitBottomNew, dblLimitTopNew, dblAccuracyOfConstraintsObjective, true);
            }

            // On success the ref limits and the grid cell are updated together, and the cell shows
            // the text produced by BoundsToString rather than the pasted text. This method shows
            // no message of its own when a check fails.
            if (bBoundsCheck)
            {
                dblLimitBottom = dblLimitBottomNew;
                dblLimitTop = dblLimitTopNew;

                ((object[,])grdTarget.ValueArr)[iRowTarget, iColTarget] =
                    nmMathParserUI.
                    BoundsToString
                    (
                    sStringID,
                    dblLimitBottom,
                    dblLimitTop,
                    tpltLimitType,
                    this
                    );
            }

            return bBoundsCheck;
        }

        /// <summary>
        /// Initialize the bounds for Inputs, Outputs and Synthetic parameters.
        /// </summary>
        /// <param name="predefinedValue">The predefined value.</param>
        /// <param name="dblAccuracyOfConstraintsObjective">The accuracy, used if the lower and upper limits are compared.</param>
        /// <param name="dblLimitBottom">The lower limit.</param>
        /// <param name="dblLimitTop">The upper limit.</param>
        protected void
        InitParamValueBounds
            (
            double predefinedValue,
            double dblAccuracyOfConstraintsObjective,
            ref double dblLimitBottom,
            ref double dblLimitTop
            )
        {
            // Bottom becomes the value itself and top lies ten percent of its magnitude above it,
            // so -5 gives -5..-4.5 and 20 gives 20..22. A value of zero would give an empty range,
            // so top becomes 0.1 instead.
            dblLimitBottom = predefinedValue;

            dblLimitTop = 0 == predefinedValue ? 0.1 : predefinedValue + System.Math.Abs(predefinedValue) * 0.1;
        }

        /// <summary>
        /// Applies pasted input parameter rows, reading columns 1, 6 (type) and 7 (limits or
        /// formula) of the pasted data whatever target columns were selected. Rows are processed in
        /// order and the loop stops at the first failure, leaving earlier rows already changed. The
        /// result tells whether every row succeeded.
        /// </summary>
        protected bool grdInputPaste(nmGridSelectionRect nmgsrSource, nmGridSelectionRect nmgsrTarget, string sData)
        {
            string[,] arr = null;
            nmGridCtl grd = this.grdInput;
            nmTaskInfo nmti = this.m_ProjInfo.Tasks.SelectedTask;

            bool bContinue =
            this.
            grdPasteCheckSync
            (
            nmti,
            grd,
            sData,
            ref nmgsrSource,
            ref nmgsrTarget,
            out arr
            );

            if (!bContinue)
                return false;

            // bContinue in the loop condition ends the loop after the first failing row.
            for (int row = nmgsrTarget.RowSelStart; bContinue && (row <= nmgsrTarget.RowSelEnd); ++row)
            {
                // Column 0 holds the 1-based grid index of the parameter, which is converted back
                // to the 0-based InParams index.
                int iIndex = (int)((object[,])grd.ValueArr)[row, 0];
                nmInTaskParamInfo nmpi = nmti.InParams.Item(ParamFromGridIndex(iIndex));
                // Maps the target row to its row in arr; with source start 1 and target start 4,
                // target row 6 reads arr row 3.
                int iRow = nmgsrSource.RowSelStart + row - nmgsrTarget.RowSelStart;
                nmInTaskParamType itpt = nmEnumHelper.StringToInTaskParamType(arr[iRow, 6]);

                // A type change resets the predefined value and default limits before the new type
                // is stored, so the old type's limits and formula are replaced.
                if (nmpi.Type != itpt)
                {
                    try
                    {
                        this.m_ProjInfo.ResetPredefinedValue(nmpi);
                    }

                    catch (Exception e)
                    {
                        // If resetting fails, the formula falls back to "0", which double.Parse
                        // below reads as 0 and turns into limits 0..0.1.
                        nmpi.Formula = "0";
                        nmMessageBox.Show(this, e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    // Default limits come from the predefined value; for example, 20 gives 20..22.
                    this.
                    InitParamValueBounds
                    (
                    double.Parse(nmpi.Formula),
                    nmti.AccuracyOfConstraintsObjective,
                    ref nmpi.LimitBottom,
                    ref nmpi.LimitTop
                    );

                    nmpi.Type = itpt;

                    // Input parameters show their limits in column 7 as a two-sided range; other
                    // types show their formula there.
                    if (nmInTaskParamType.nmitptInput == nmpi.Type)
                    {
                        ((object[,])grd.ValueArr)[row, 7] =
                            nmMathParserUI.
                            BoundsToString
                            (
                            this.m_ProjInfo.GetStringID(nmpi),
                            nmpi.LimitBottom,
                            nmpi.LimitTop,
                            nmTaskParamLimitType.nmtpltMiddle,
                            this
                            );
                    }
                    else
                        ((object[,])grd.ValueArr)[row, 7] = nmpi.Formula;

                    ((object[,])grd.ValueArr)[row, 6] = arr[iRow, 6];
                }

                // Column 7 of the pasted row is applied whether or not the type changed: as limits
                // for inputs, as a formula otherwise.
                if (nmInTaskParamType.nmitptInput == nmpi.Type)
                {
                    nmTaskParamLimitType ntpltTemp;
                    double dblLimitBottomNew;
                    double dblLimitTopNew;

                    // BoundsFromString writes into local values, and the parameter's limits are
                    // only updated when parsing succeeds.
                    if (null !=
                        nmMathParserUI.
                        BoundsFromString
                        (
                        arr[iRow, 7],
                        out dblLimitBottomNew,
                        out dblLimitTopNew,
                        out ntpltTemp
                        ))
                    {
                        nmpi.LimitBottom = dblLimitBottomNew;
                        nmpi.LimitTop = dblLimitTopNew;
                        ((object[,])grd.ValueArr)[row, 7] =
                            nmMathParserUI.
                            BoundsToString
                            (
                            this.m_ProjInfo.GetStringID(nmpi),
                            nmpi.LimitBottom,
                            nmpi.LimitTop,
                            nmTaskParamLimitType.nmtpltMiddle,
                            this
                            );
                    }
                    else
                    {
                        // A limit text that fails to parse stops the paste at this row.
                        nmMessageBox.Show(this, string.Format(nmMUISupport.nmTaskSettingCtlgrdInputPasteLimitFormatError, arr[iRow, 7]), nmMUISupport.nmTaskSettingCtlgrdInputPasteErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        bContinue = false;
                    }
                }
                else
                {
                    // Formula text containing <, > or = is rejected with a format message and
                    // stops the paste.
                    bool specialStringFound = arr[iRow, 7].IndexOfAny("<>=".ToCharArray()) >= 0;
                    if (!specialStringFound)
                    {
                        // Occurrences of the source row's column 1 text are replaced with this
                        // parameter's string ID. If column 1 held "A" and the ID is "B", the
                        // formula "A+1" becomes "B+1".
                        nmpi.Formula = arr[iRow, 7].Replace(arr[iRow, 1], m_ProjInfo.GetStringID(nmpi));
                        try
                        {
                            nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmti, nmpi);
                        }
                        catch (Exception e)
                        {
                            nmMessageBox.Show(this, string.Format(nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText, arr[iRow, 7], e.Message), nmMUISupport.nmTaskSettingCtlgrdInputPasteErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            bContinue = false;
                        }
                        if (bContinue)
                            ((object[,])grd.ValueArr)[row, 7] = nmpi.Formula;
                    }
                    else
                    {
                        nmMessageBox.Show(this, string.Format(nmMUISupport.nmTaskSettingCtlgrdInputPasteFormulaGeneralFormatError, arr[iRow, 7]), nmMUISupport.nmTaskSettingCtlgrdInputPasteErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        bContinue = false;
                    }
                }
            }
            // Resort runs whether or not the loop stopped early.
            grd.Resort();

            return bContinue;
        }

        /// <summary>
        /// Applies pasted output parameter rows, using the same row mapping and the same
        /// stop-at-first-failure rule as the input paste. A target selection starting at column 5
        /// applies only the type column, even if it extends further. Any other start applies the
        /// limit type from column 6 and the limit text from column 7.
        /// </summary>
        protected bool grdOutputPaste(nmGridSelectionRect nmgsrSource, nmGridSelectionRect nmgsrTarget, string sData)
        {
            string[,] arr = null;
            nmGridCtl grd = this.grdOutput;
            nmTaskInfo nmti = this.m_ProjInfo.Tasks.SelectedTask;

            bool bContinue =
            this.
            grdPasteCheckSync
            (
            nmti,
            grd,
            sData,
            ref nmgsrSource,
            ref nmgsrTarget,
            out arr
            );

            if (!bContinue)
                return false;

            for (int row = nmgsrTarget.RowSelStart; bContinue && (row <= nmgsrTarget.RowSelEnd); ++row)
            {
                int iIndex = (int)((object[,])grd.ValueArr)[row, 0];
                nmOutTaskParamInfo nmpi = nmti.OutParams.Item(ParamFromGridIndex(iIndex));

                int iRow = nmgsrSource.RowSelStart + row - nmgsrTarget.RowSelStart;

                if (5 == nmgsrTarget.ColSelStart)
                {
                    nmpi.Type = nmEnumHelper.StringToOutTaskParamType(arr[iRow, 5]);

                    ((object[,])grd.ValueArr)[row, 5] = arr[iRow, 5];
                }
                else
                {
                    nmOutTaskParamLimitType otpltType = nmEnumHelper.StringToOutTaskParamLimitType(arr[iRow, 6]);

                    // A new limit type discards the old constraint and starts from default limits
                    // 0..0.1 (InitParamValueBounds with 0). It then shows them formatted for that
                    // type, or an empty cell for botltNo.
                    if (nmpi.LimitType != otpltType)
                    {
                        nmpi.Constraint = "";

                        this.
                        InitParamValueBounds
                        (0,
                        nmti.AccuracyOfConstraintsObjective,
                        ref nmpi.LimitBottom,
                        ref nmpi.LimitTop
                        );

                        nmpi.LimitType = otpltType;

                        if (nmOutTaskParamLimitType.botltNo != nmpi.LimitType)
                        {
                            ((object[,])grd.ValueArr)[row, 7] =
                                nmMathParserUI.
                                BoundsToString(
                                this.m_ProjInfo.GetStringID(nmpi),
                                nmpi.LimitBottom,
                                nmpi.LimitTop,
                                nmpi.LimitType,
                                this
                                );
                        }
                        else
                        {
                            ((object[,])grd.ValueArr)[row, 7] = "";
                        }
                        ((object[,])grd.ValueArr)[row, 6] = arr[iRow, 6];
                    }

                    // ParamValueBoundsFromString keeps whichever side the pasted text omits, so
                    // after a type change the defaults set above fill that side. The error text
                    // names the pasted value and the row's column 2 cell.
                    if (nmOutTaskParamLimitType.botltNo != nmpi.LimitType)
                    {
                        bContinue =
                        ParamValueBoundsFromString
                            (
                            grd,
                            row,
                            7,
                            arr[iRow, 7],
                            this.m_ProjInfo.GetStringID(nmpi),
                            string.Format(nmMUISupport.nmTaskSettingCtlgrdOutputPasteLimitFormatError, arr[iRow, 7], ((object[,])grd.ValueArr)[row, 2]),
                            nmMUISupport.nmTaskSettingCtlgrdOutputPasteErrorCaption,
                            nmti.AccuracyOfConstraintsObjective,
                            nmpi.LimitType,
                            ref nmpi.LimitBottom,
                            ref nmpi.LimitTop
                            );
                    }
                    else
                    {
                        // Without limits the constraint and the cell are cleared, whatever column
                        // 7 held.
                        nmpi.Constraint = "";
                        ((object[,])grd.ValueArr)[row, 7] = nmpi.Constraint;
                    }
                }
            }

            grd.Resort();

            return bContinue;
        }

        /// <summary>
        /// Applies pasted synthetic parameter rows, choosing what to apply by the column where the
        /// target selection starts. Column 4 pastes the type, 5 the formula, and 6 or 7 the limit
        /// type and limits together; any other start leaves the row unchanged. It shares the row
        /// mapping and stop-at-first-failure rule of the other paste handlers but does not resort
        /// the grid afterwards.
        /// </summary>
        protected bool grdSyntheticPaste(nmGridSelectionRect nmgsrSource, nmGridSelectionRect nmgsrTarget, string sData)
        {
            string[,] arr = null;
            nmGridCtl grd = this.grdSynthetic;
            nmTaskInfo nmti = this.m_ProjInfo.Tasks.SelectedTask;

            bool bContinue =
            this.
            grdPasteCheckSync
            (
            nmti,
            grd,
            sData,
            ref nmgsrSource,
            ref nmgsrTarget,
            out arr
            );

            if (!bContinue)
                return false;

            for (int row = nmgsrTarget.RowSelStart; bContinue && (row <= nmgsrTarget.RowSelEnd); ++row)
            {
                int iIndex = (int)((object[,])grd.ValueArr)[row, 0];
                nmSyntheticTaskParamInfo nmpi = nmti.SyntheticParams.Item(ParamFromGridIndex(iIndex));

                int iRow = nmgsrSource.RowSelStart + row - nmgsrTarget.RowSelStart;

                switch (nmgsrTarget.ColSelStart)
                {
                    case 4:
                        nmpi.Type = nmEnumHelper.StringToSyntheticTaskParamType(arr[iRow, 4]);

                        ((object[,])grd.ValueArr)[row, 4] = arr[iRow, 4];

                        break;

                    case 5:
                        // The formula is taken as pasted, with no renaming and no check for <, >
                        // or =. An exception from CheckParamFormula stops the paste, and then the
                        // grid cell is not updated.
                        nmpi.Formula = arr[iRow, 5];
                        try
                        {
                            nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmti, nmpi);
                        }
                        catch (Exception e)
                        {
                            nmMessageBox.Show(this, string.Format(nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText, arr[iRow, 5], e.Message), nmMUISupport.nmTaskSettingCtlgrdSyntheticPasteErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            bContinue = false;
                        }
                        if (bContinue)
                            ((object[,])grd.ValueArr)[row, 5] = nmpi.Formula;

                        break;

                    case 6:
                    case 7:
                        nmSyntheticTaskParamLimitType stptType = nmEnumHelper.StringToSyntheticTaskParamLimitType(arr[iRow, 6]);

                        // As for outputs, a changed limit type clears the constraint, sets limits
                        // 0..0.1 and redraws column 7 before the pasted limits are parsed.
                        if (nmpi.LimitType != stptType)
                        {
                            nmpi.Constraint = "";

                            this.
                            InitParamValueBounds
                            (0,
                            nmti.AccuracyOfConstraintsObjective,
                            ref nmpi.LimitBottom,
                            ref nmpi.LimitTop
                            );

                            nmpi.LimitType = stptType;

                            if (nmSyntheticTaskParamLimitType.sptltNo != nmpi.LimitType)
                            {
                                ((object[,])grd.ValueArr)[row, 7] =
                                    nmMathParserUI.
                                    BoundsToString(
                                    nmpi.StringID,
                                    nmpi.LimitBottom,
                                    nmpi.LimitTop,
                                    nmpi.LimitType,
                                    this
                                    );
                            }
                            else
                            {
                                ((object[,])grd.ValueArr)[row, 7] = nmpi.Constraint;
                            }

                            ((object[,])grd.ValueArr)[row, 6] = arr[iRow, 6];
                        }

                        // Uses nmpi.StringID directly where the output paste asks
                        // m_ProjInfo.GetStringID.
                        if (nmSyntheticTaskParamLimitType.sptltNo != nmpi.LimitType)
                        {
                            bContinue =
                            ParamValueBoundsFromString
                                (
                                grd,
                                row,
                                7,
                                arr[iRow, 7],
                                nmpi.StringID,
                                string.Format(nmMUISupport.nmTaskSettingCtlgrdSyntheticPasteLimitFormatError, arr[iRow, 7], ((object[,])grd.ValueArr)[row, 2]),
                                nmMUISupport.nmTaskSettingCtlgrdSyntheticPasteErrorCaption,
                                nmti.AccuracyOfConstraintsObjective,
                                nmpi.LimitType,
                                ref nmpi.LimitBottom,
                                ref nmpi.LimitTop
                                );
                        }
                        else
                        {
                            nmpi.Constraint = "";
                            ((object[,])grd.ValueArr)[row, 7] = nmpi.Constraint;
                        }
                        break;
                }
            }

            return bContinue;
        }

        /// <summary>
        /// Copies the horizontal scroll position from one grid to another.
        /// m_bgrdsProtGridScrollSync blocks re-entry: if setting ScrollPosH on the target leads to
        /// a call that syncs back, the nested call returns at once instead of bouncing between the
        /// grids. The finally block clears the flag even if the assignment throws.
        /// </summary>
        protected void
        grdsProtGridScrollSync
            (
            nmGridCtl grdSource,
            nmGridCtl grdTarget
            )
        {
            if (this.m_bgrdsProtGridScrollSync)
                return;

            this.m_bgrdsProtGridScrollSync = true;

            try
            {
                grdTarget.
                ScrollPosH = grdSource.ScrollPosH;
            }

            finally
            {
                this.m_bgrdsProtGridScrollSync = false;
            }
        }

        /// <summary>
        /// Keeps the target grid's width equal to the source's; height is left alone.
        /// </summary>
        protected void
        grdsProtGridSplitSync
            (
            nmGridCtl grdSource,
            nmGridCtl grdTarget
            )
        {
            grdTarget.Width = grdSource.Width;
        }

        #region Save & Load Settings
        /// <summary>
        /// Saves the UI settings to registry.
        /// </summary>
        /// <param name="regKey">The registry key.</param>
        public void RegSaveSettings(RegistryKey regKey)
        {
            // Each control's setting lives in a subkey named after the control's Name. SetValue
            // with an int stores a DWORD, which RegLoadSettings reads back with an int cast.
            RegistryKey regKeySub;

            regKeySub = regKey.CreateSubKey(trvMain.Name);
            regKeySub.SetValue("Width", trvMain.Width);

            regKeySub = regKey.CreateSubKey(pnlInitialPoints.Name);
            regKeySub.SetValue("Height", pnlInitialPoints.Height);

            regKeySub = regKey.CreateSubKey(grdsInitialPoints.Name);
            this.grdsInitialPoints.RegSaveSettings(regKeySub);

            regKeySub = regKey.CreateSubKey(grdsProtocol.Name);
            this.grdsProtocol.RegSaveSettings(regKeySub);
        }

        #region Save & Load Settings

        /// <summary>
        /// Loads the UI settings from registry.
        /// </summary>
        /// <param name="regKey">The registry key.</param>
        public void RegLoadSettings(RegistryKey regKey)
        {
            // CreateSubKey opens an existing key or creates an empty one, so on a first run
            // GetValue falls back to the control's current size. The int casts expect the DWORD
            // values written by RegSaveSettings.
            RegistryKey regKeySub;

            regKeySub = regKey.CreateSubKey(trvMain.Name);
            trvMain.Width = (int)regKeySub.GetValue("Width", trvMain.Width);

            regKeySub = regKey.CreateSubKey(pnlInitialPoints.Name);
            pnlInitialPoints.Height = (int)regKeySub.GetValue("Height", pnlInitialPoints.Height);

            regKeySub = regKey.CreateSubKey(grdsInitialPoints.Name);
            this.grdsInitialPoints.RegLoadSettings(regKeySub);

            regKeySub = regKey.CreateSubKey(grdsProtocol.Name);
            this.grdsProtocol.RegLoadSettings(regKeySub);
        }
        #endregion
        #endregion Save & Load Settings

        #region MenuImageList Property
        /// <summary>
        /// The getter reads only the initial points grid's list, while the setter gives one list to
        /// both grids, so the two match whenever it is set through this property.
        /// </summary>
        public System.Windows.Forms.ImageList MenuImageList
        {
            get
            {
                return this.grdsInitialPoints.MenuImageList;
            }
            set
            {
                // Assign this image list to grids.
                this.grdsInitialPoints.MenuImageList =
                this.grdsProtocol.MenuImageList = value;
            }
        }
        #endregion MenuImageList Property

        #region Public Methods
        /// <summary>
        /// Returns without reloading while the control is raising its own events, handling a tree
        /// selection, ending a row edit or handling a bound change. A reload at those moments would
        /// replace the project the running code is working on. Otherwise the new project is stored
        /// and the whole control is reloaded; the ref argument is only read.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo)
        {
            if (_ignoreProjInfoUpdate
                ||
                this.m_btrvMain_AfterSelect
                ||
                this._beforeRowEditEnd_called
                ||
                this._onBoundChangedEvent_called)
                return;

            SharedLog.AddToLog("nmTaskSettingsCtl.ProjInfoUpdate");

            this.m_ProjInfo = nmpiProjInfo;
            Reload();
        }

        /// <summary>
        /// Setting goes through SetDirty rather than writing m_bIsDirty directly.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return m_bIsDirty;
            }
            set
            {
                this.SetDirty(value);
            }
        }

        /// <summary>
        /// The getter returns -1 without a project. The setter uses the same index for the task
        /// list and for the root's child nodes, and selects the root when either is out of range or
        /// there is no project; without a root node it does nothing.
        /// </summary>
        public int SelectedTaskIndex
        {
            get
            {
                return
                    (null != m_ProjInfo)
                    ?
                    this.m_ProjInfo.Tasks.IndexOf(this.GetSelectedTaskFromNode())
                    :
                    -1;
            }
            set
            {

                TreeNode tnRoot = this.TvNodeGetRoot();

                if (null == tnRoot)
                    return;

                if ((null == m_ProjInfo) ||
                    !m_ProjInfo.Tasks.CheckBounds(value) ||
                    (0 == tnRoot.Nodes.Count) ||
                    (0 > value) ||
                    (value >= tnRoot.Nodes.Count)
                    )
                {
                    trvMain.SelectedNode = tnRoot;
                }
                else
                {
                    trvMain.SelectedNode = tnRoot.Nodes[value];
                }
            }
        }
        #endregion Public Methods

        #region Live-Cycle

        public bool DoTaskModify()
        {
            return this.DoTaskModify(false);
        }

        /// <summary>
        /// Returns false while a node selection is in progress. A nested call made while
        /// m_DoTaskModifyRunning is set reports true without doing the work again. After a
        /// successful modification the current tab is refreshed by calling its selection-changed
        /// handler directly with null event args.
        /// </summary>
        public bool DoTaskModify(bool bForceModify)
        {
            if (this.m_bNodeSelecting)
                return false;
            else if (this.m_DoTaskModifyRunning)
                return true;

            this.m_DoTaskModifyRunning = true;

            bool bResult = this.DoTaskModifyInternal(bForceModify);

            if (bResult)
                this.tabMain_SelectedIndexChanged(this.tabMain, null);

            this.m_DoTaskModifyRunning = false;

            return bResult;
        }

        /// <summary>
        /// The public events wrap private backing events, which the Fire methods below invoke;
        /// CalculatedTaskCopied is a plain field-like event.
        /// </summary>
        private event EventHandler hProjInfoChanged;
        public event EventHandler ProjInfoChanged
        {
            add { hProjInfoChanged += value; }
            remove { hProjInfoChanged -= value; }
        }

        protected nmTaskSettingsViewInfo TaskSettingsViewInfoInit(object objCurrent)
        {
            return new nmTaskSettingsViewInfo() { objCurrent = objCurrent };
        }

        private event EventHandlerTaskSettingsViewInfo hProjViewChanged;
        public event EventHandlerTaskSettingsViewInfo ProjViewChanged
        {
            add { hProjViewChanged += value; }
            remove { hProjViewChanged -= value; }
        }

        private event EventHandlerCalculatedTaskModified hCalculatedTaskModified;
        public event EventHandlerCalculatedTaskModified CalculatedTaskModified
        {
            add { hCalculatedTaskModified += value; }
            remove { hCalculatedTaskModified -= value; }
        }

        public event EventHandlerCalculatedTaskCopied CalculatedTaskCopied;

        /// <summary>
        /// Sets _ignoreProjInfoUpdate while the handlers run and restores the earlier value in
        /// finally. Nested fires therefore keep the outer suppression, and an exception in a
        /// handler does not leave updates blocked. Nothing happens when no handler is attached.
        /// </summary>
        protected void FireProjInfoChanged()
        {
            if (null != this.hProjInfoChanged)
            {
                bool bIgnoreProjInfoUpdate = this._ignoreProjInfoUpdate;
                this._ignoreProjInfoUpdate = true;

                try
                {
                    this.hProjInfoChanged(this, null);
                }

                finally
                {
                    this._ignoreProjInfoUpdate = bIgnoreProjInfoUpdate;
                }
            }
        }

        /// <summary>
        /// Same suppression pattern; handlers receive a nmTaskSettingsViewInfo wrapping objCurrent.
        /// </summary>
        protected void FireProjViewChanged(object objCurrent)
        {
            if (null != this.hProjViewChanged)
            {
                bool bIgnoreProjInfoUpdate = this._ignoreProjInfoUpdate;
                this._ignoreProjInfoUpdate = true;

                try
                {
                    this.hProjViewChanged(this, TaskSettingsViewInfoInit(objCurrent));
                }

                finally
                {
                    this._ignoreProjInfoUpdate = bIgnoreProjInfoUpdate;
                }
            }
        }

        /// <summary>
        /// Same suppression pattern, passing the modification type straight to the handlers.
        /// </summary>
        protected void FireCalculatedTaskModified(nmTaskModifyType e)
        {
            if (null != this.hCalculatedTaskModified)
            {
                bool bIgnoreProjInfoUpdate = this._ignoreProjInfoUpdate;
                this._ignoreProjInfoUpdate = true;

                try
                {
                    this.hCalculatedTaskModified(this, e);
                }

                finally
                {
                    this._ignoreProjInfoUpdate = bIgnoreProjInfoUpdate;
                }
            }
        }

        /// <summary>
        /// Same suppression pattern; this event's handlers take only the sender.
        /// </summary>
        protected void FireCalculatedTaskCopied()
        {
            if (null != CalculatedTaskCopied)
            {
                bool bIgnoreProjInfoUpdate = this._ignoreProjInfoUpdate;
                this._ignoreProjInfoUpdate = true;

                try
                {
                    this.CalculatedTaskCopied(this);
                }

                finally
                {
                    this._ignoreProjInfoUpdate = bIgnoreProjInfoUpdate;
                }
            }
        }
        #endregion Live-Cycle

        #region nmTbTreeView

        /// <summary>
        /// On a right click the node under the pointer is selected first, so the context menu acts
        /// on that node; clicking empty space selects nothing and disables most items. Remove,
        /// properties, rename and copy need a task node rather than the root. Modify also needs a
        /// calculated task, copy needs a task not in PreReworkMode, and clear needs at least one
        /// task node.
        /// </summary>
        private void trvMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Right != e.Button)
                return;

            this.trvMain.SelectedNode = this.trvMain.GetNodeAt(e.X, e.Y);

            TreeNode tnCurrent = this.trvMain.SelectedNode;

            bool bEnabled = (null != tnCurrent);

            this.mniTvNodeAdd.Enabled = bEnabled;
            this.mniTvNodeRemove.Enabled = bEnabled && !this.TvNodeIsRoot(tnCurrent);
            this.mniTvNodeClear.Enabled = (0 < this.TvNodeGetRoot().Nodes.Count);
            this.mniTvNodeProps.Enabled = bEnabled && !this.TvNodeIsRoot(tnCurrent);
            this.mniTvNodeModify.Enabled = bEnabled && !this.TvNodeIsRoot(tnCurrent) && this.TaskIsCalculated();
            this.mniTvNodeRename.Enabled = bEnabled && !this.TvNodeIsRoot(tnCurrent);

            nmTaskInfo nmti = this.GetSelectedTaskFromNode();
            this.mniTvNodeCopy.Enabled = bEnabled && !this.TvNodeIsRoot(tnCurrent) && !nmti.PreReworkMode;
        }

        public void MenuTaskAdd()
        {
            this.TaskAdd(this.TvNodeGetRoot());
        }

        private void mniTvNodeAdd_Click(object sender, EventArgs e)
        {
            this.MenuTaskAdd();
        }

        /// <summary>
        /// The root node stands for the task list itself and is never removed.
        /// </summary>
        private void mniTvNodeRemove_Click(object sender, EventArgs e)
        {
            if (null == this.m_ProjInfo)
                return;

            TreeNode tnCurrent = this.trvMain.SelectedNode;

            if (this.TvNodeIsRoot(tnCurrent))
                return;

            this.TaskRemove(tnCurrent);
        }

        /// <summary>
        /// Two confirmations, a question and then a warning, must both be accepted. The loop
        /// removes tasks from the project while only reading the tree. The protocol is then
        /// synchronized with the reduced task list, the tree is rebuilt by tvInit, and the change
        /// is reported through ProjInfoChangedInternal.
        /// </summary>
        private void mniTvNodeClear_Click(object sender, EventArgs e)
        {
            if (null == this.m_ProjInfo)
                return;

            if (DialogResult.Cancel == nmMessageBox.Show(this,
                nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickConfirmTaskDeleteText,
                nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickConfirmTaskDeleteTextCaption,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question))
                return;

            if (DialogResult.Cancel == nmMessageBox.Show(this,
                nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickReallyConfirmTaskDeleteText,
                nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickConfirmTaskDeleteTextCaption,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Warning))
                return;

            foreach (TreeNode tn in this.TvNodeGetRoot().Nodes)
            {
                // Get the task information from the tree view
                nmTaskInfo nmti = this.TvNodeToTaskInfo(tn);

                this.TaskRemoveFromProjInfo(nmti);
            }
            this.m_ProjInfo.SynchronizeProtocol();

            this.tvInit();

            this.Reload();


            this.ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// True only for a selected non-root node, the same conditions MenuTaskProp checks before
        /// opening properties.
        /// </summary>
        public bool EnabledMenuTaskProp()
        {
            TreeNode tnCurrent = this.trvMain.SelectedNode;

            if (null == tnCurrent)
                return false;
            if (this.TvNodeIsRoot(tnCurrent))
                return false;

            return true;
        }

        public void MenuTaskProp()
        {
            if (null == this.m_ProjInfo)
                return;

            TreeNode tnCurrent = this.trvMain.SelectedNode;

            if (null == tnCurrent)
                return;

            if (this.TvNodeIsRoot(tnCurrent))
                return;

            // Finally show the properties
            this.TaskProperties(tnCurrent);
        }

        private void mniTvNodeProps_Click(object sender, EventArgs e)
        {
            this.MenuTaskProp();
        }

        /// <summary>
        /// Uses the same checks as EnabledMenuTaskModify, then forces the modification by passing
        /// true.
        /// </summary>
        public void MenuTaskModify()
        {
            TreeNode tnCurrent = this.trvMain.SelectedNode;

            if (null == tnCurrent)
                return;

            if (this.TvNodeIsRoot(tnCurrent))
                return;

            if (!this.TaskIsCalculated())
                return;

            this.DoTaskModify(true);
        }

        public bool EnabledMenuTaskModify()
        {
            TreeNode tnCurrent = this.trvMain.SelectedNode;

            if (null == tnCurrent)
                return false;
            if (this.TvNodeIsRoot(tnCurrent))
                return false;
            if (!this.TaskIsCalculated())
                return false;

            return true;
        }

        private void mniTvNodeModify_Click(object sender, EventArgs e)
        {
            this.MenuTaskModify();
        }
        #endregion TbTreeView

        #region Helpers

        /// <summary>
        /// Hack: Parameters in tasks start with index 0; parameter indexes in grids are 1 higher
        /// </summary>
        /// <param name="iParamArrayIndex">the parameter index in the array of a task</param>
        /// <returns>the parameter grid index</returns>
        private int ParamToGridIndex(int iParamArrayIndex)
        {
            // Task index 0 is grid index 1; the third parameter, array index 2, carries index 3 in
            // grid column 0, which the paste handlers convert back.
            return iParamArrayIndex + 1;
        }

        /// <summary>
        /// Hack: Parameters in tasks start with index 0; parameter indexes in grids are 1 higher
        /// </summary>
        /// <param name="iParamGridIndex">The paramter grid index</param>
        /// <returns>the parameter index in the array of a task</returns>
        private int ParamFromGridIndex(int iParamGridIndex)
        {
            return iParamGridIndex - 1;
        }

        /// <summary>
        /// Get a model with a given specified reference ID.
        /// </summary>
        /// <param name="refID">The ID.</param>
        /// <returns>A model outgoing with the given ID.</returns>
        private nmModelInfo ModelFromParamRefID(uint refID)
        {
            // The type in IdToIndex's result is overwritten with model before the lookup, so the
            // cast expects refID to belong to a model.
            nmProjInfoElemIndex pp = m_ProjInfo.IdToIndex(refID);
            pp.Type = nmProjInfoElemType.nmptModel;
            return (nmModelInfo)(m_ProjInfo.ElemFromIndex(pp));
        }

        /// <summary>
        /// Get a style format in special string for a given reference ID of file param.
        /// </summary>
        /// <param name="refID">The ID.</param>
        /// <returns>The style format.</returns>
        private string FormatFromParamRefID(uint refID)
        {
            // As in ModelFromParamRefID, the type is forced, here to file parameter, before the
            // lookup and cast.
            nmProjInfoElemIndex pp = m_ProjInfo.IdToIndex(refID);
            pp.Type = nmProjInfoElemType.nmptFileParam;
            nmFileParamInfo fileParamInfo = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(pp);

            nmFileParamFormatType nmfpftTemp = fileParamInfo.Format.FormatType;

            // None gives an empty string. FloatE gives the length plus ".0", so 12 becomes "12.0".
            // Otherwise the digits before the point are the length minus the precision minus one
            // for the point: length 10 with precision 3 gives "6. 3", and length 4 with precision
            // 3 leaves none, giving "<not used>. 3".
            if (nmFileParamFormatType.nmFormatNone == nmfpftTemp)
                return "";
            else if (nmFileParamFormatType.nmFormatFloatE == nmfpftTemp)
                return fileParamInfo.Format.Length.ToString() + ".0";
            else
            {
                int length = fileParamInfo.Format.Length - fileParamInfo.Format.Precision - 1;
                if (length <= 0)
                {
                    return "<not used>. " + fileParamInfo.Format.Precision.ToString();
                }
                else
                    return length.ToString() + ". " + fileParamInfo.Format.Precision.ToString();
            }
        }
        #endregion Helpers
    }
}
