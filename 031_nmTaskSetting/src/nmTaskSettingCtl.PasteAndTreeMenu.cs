/*
 * Keeps a task tree, three parameter grids and the surrounding project data in step for a task
 * settings control. A clipboard paste into the input, output or synthetic grid first goes through
 * grdPasteCheckSync, which parses the text into a string array and clamps both selection
 * rectangles. The paste method then walks the target rows, finds each row's parameter through the
 * 1-based index in grid column 0, and updates that parameter object and its grid cell. Each Fire*
 * helper sets _ignoreProjInfoUpdate while subscribers run, so a ProjInfoUpdate call made from
 * inside a handler returns at once instead of reloading. Registry save and load must use the same
 * subkey names in the same order, and the tree's context menu items are enabled from the node
 * under a right click.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

using nmPrintSupport;
using nmGrid;
using nmGridProtocol;
using nmWinControls;
using nmMathParser;
using nmProjInfo;
using norteNo;
using nmShared;
using nmSharedConst;
using System.Linq;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : UserControl, IDetailControl
    {
        #region public  properties
        /// <summary>
        /// Reads and writes the selected task as a position, so the same number serves as an index
        /// into m_ProjInfo.Tasks and as a child position under the root tree node.
        /// </summary>
        public int SelectedTaskIndex
        {
            get
            {
                // The getter returns -1 when no task is selected or the control is in project
                // settings view; otherwise it returns the position in m_ProjInfo.Tasks of the task
                // behind the selected node.
                if ((SelectedTask != null) && (nmParameters.ViewModes.ProjSettings != ViewMode))
                    return m_ProjInfo.Tasks.IndexOf(GetSelectedTaskFromNode());
                return -1;
            }
            set
            {
                if (nmParameters.ViewModes.ProjSettings == ViewMode)
                {
                    // In project settings view the value is ignored, and the tree's after-select
                    // handler is run directly with null sender and arguments.
                    trvMain_AfterSelect(null, null);
                    return;
                }
                TreeNode nodeRoot = TvNodeGetRoot();
                if (null == nodeRoot)
                    return;
                // Any value that fails a check, including -1, selects the root node instead. For
                // example, with three child nodes, a value of 3 or -1 selects the root.
                if ((null == m_ProjInfo)
                    || !m_ProjInfo.Tasks.CheckBounds(value)
                    || (0 == nodeRoot.Nodes.Count)
                    || (value < 0)
                    || (value >= nodeRoot.Nodes.Count))
                {
                    trvMain.SelectedNode = nodeRoot;
                    return;
                }
                trvMain.SelectedNode = nodeRoot.Nodes[value];
            }
        }
        #endregion

        #region misc protected methods

        /// <summary>
        /// Prepares a paste and returns false to reject it, in which case callers change nothing.
        /// It parses sData into arr and requires the clip to have exactly as many columns as the
        /// grid. It clamps the target rows to the grid and narrows the target columns to their
        /// overlap with the source columns. It then makes the row counts agree: a single source row
        /// is repeated down the target, and a taller source is cut off at the target height. Both
        /// rectangles are passed by ref, so callers get the adjusted values back.
        /// </summary>
        protected bool grdPasteCheckSync(nmTaskInfo nmti,
                                         nmGridCtl grd,
                                         String sData,
                                         ref nmGridSelectionRect nmgsrSource,
                                         ref nmGridSelectionRect nmgsrTarget,
                                         out String[,] arr)
        {
            arr = null;
            if (null == nmti)
                return false;
            // arr stays null on the failure returns below, so callers should read it only after a
            // true result.
            arr = nmGridCtl.ArrayFromString(sData);
            if (null == arr)
                return false;
            int iClipCols = nmArrayHelper.Count(arr, nmGridConst.ciArrDimCol);
            if (iClipCols <= 0)
                return false;
            int iGridCols = nmArrayHelper.Count(grd.ValueArr, nmGridConst.ciArrDimCol);
            int iGridRows = nmArrayHelper.Count(grd.ValueArr, nmGridConst.ciArrDimRow);
            // Row 0 of the grid is treated as a header. A grid with no data rows, or a target that
            // starts at row 0, is rejected.
            if (iGridRows <= 1)
                return false;
            // target must be in bounds
            if ((nmgsrTarget.RowSelStart >= iGridRows) || (nmgsrTarget.RowSelStart <= 0))
                return false;
            // Example: with 5 grid rows (0..4) and a target ending at row 9, the end is pulled
            // back to 4.
            if (nmgsrTarget.RowSelEnd >= iGridRows)
                nmgsrTarget.RowSelEnd = iGridRows - 1;
            // clip target col sel is not modified for grdPasteCheckSync
            if (iClipCols != iGridCols)
                return false;
            int iSourceWidth = nmgsrSource.ColSelEnd - nmgsrSource.ColSelStart + 1;
            int iSourceHeight = nmgsrSource.RowSelEnd - nmgsrSource.RowSelStart + 1;
            int iTargetWidth = nmgsrTarget.ColSelEnd - nmgsrTarget.ColSelStart + 1;
            int iTargetHeight = nmgsrTarget.RowSelEnd - nmgsrTarget.RowSelStart + 1;
            if ((iSourceWidth <= 0) || (iSourceHeight <= 0))
                return false;
            if ((iTargetWidth <= 0) || (iTargetHeight <= 0))
                return false;

            // target col sel must fit inside source col selection
            if ((nmgsrTarget.ColSelStart > nmgsrSource.ColSelEnd)
                || (nmgsrSource.ColSelStart > nmgsrTarget.ColSelEnd))
            {
                nmMessageBox.Show(this,
                                  nmMUI.nmMUISupport.nmTaskSettingCtlgrdPasteCheckSyncCanBeNotCopiedText,
                                  nmMUI.nmMUISupport.nmTaskSettingCtlgrdPasteCheckSyncCanBeNotCopiedCaption,
                                  MessageBoxButtons.OK,
                                  MessageBoxIcon.Error);
                return false;
            }
            // Narrows the target to the column intersection. Example: source 3..7 and target 1..5
            // give target 3..5.
            if (nmgsrTarget.ColSelStart < nmgsrSource.ColSelStart)
                nmgsrTarget.ColSelStart = nmgsrSource.ColSelStart;
            if (nmgsrTarget.ColSelEnd > nmgsrSource.ColSelEnd)
                nmgsrTarget.ColSelEnd = nmgsrSource.ColSelEnd;

            // The height is recomputed because RowSelEnd may have been clamped above.
            iTargetHeight = nmgsrTarget.RowSelEnd - nmgsrTarget.RowSelStart + 1;
            if (iTargetHeight > iSourceHeight)
            {
                // A single source row is copied into every row of a new array with iTargetHeight+1
                // rows, and the source rectangle is moved to rows 1..iTargetHeight. Example:
                // target rows 4..6 give a 4-row array, and grid row 6 then maps to clip row
                // 1+6-4=3. iRows holds the clip's column count.
                if (1 == iSourceHeight)
                {
                    int iRows = nmArrayHelper.Count(arr, nmGridConst.ciArrDimCol);
                    String[,] newArr = new String[iTargetHeight + 1, iRows];
                    for (int i = 0; i <= iTargetHeight; i++)
                        for (int j = 0; j < iRows; j++)
                            newArr[i, j] = arr[nmgsrSource.RowSelStart, j];
                    arr = newArr;
                    nmgsrSource.RowSelStart = 1;
                    nmgsrSource.RowSelEnd = iTargetHeight;
                }
                else
                    nmgsrTarget.RowSelEnd = nmgsrTarget.RowSelStart + iSourceHeight - 1;
            }
            return true;
        }

        /// <summary>
        /// Parses a bounds string into a grid cell and the two limits. A parse failure shows
        /// sErrMsg and returns false. If tpltLimitType needs a side that the parsed text lacks,
        /// that side keeps its current ref value. The pair must pass BoundsCheck, and for MinMax
        /// also CheckMinMaxLimitedToSmallChange. Only on success are the refs updated and the cell
        /// rewritten in normalised form; on failure both are left as they were.
        /// </summary>
        protected bool ParamValueBoundsFromString(nmGridCtl grdTarget,
                                                  int iRowTarget,
                                                  int iColTarget,
                                                  String sBounds,
                                                  String sStringID,
                                                  String sErrMsg,
                                                  String sErrCaption,
                                                  double dblAccuracyOfConstraintsObjective,
                                                  nmTaskParamLimitType tpltLimitType,
                                                  ref double dblLimitBottom,
                                                  ref double dblLimitTop)
        {
            nmTaskParamLimitType tpltParsedLimitType;
            double lb, lt;
            if (null == nmMathParserUI.BoundsFromString(sBounds, out lb, out lt, out tpltParsedLimitType))
            {
                nmMessageBox.Show(this, sErrMsg, sErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Example: if tpltLimitType includes the Bottom flag but the text gave only a top
            // value, lb falls back to the current dblLimitBottom.
            if ((nmTaskParamLimitType.Bottom == (tpltLimitType & nmTaskParamLimitType.Bottom))
                && (nmTaskParamLimitType.Bottom != (tpltParsedLimitType & nmTaskParamLimitType.Bottom)))
                lb = dblLimitBottom;
            if ((nmTaskParamLimitType.Top == (tpltLimitType & nmTaskParamLimitType.Top))
                && (nmTaskParamLimitType.Top != (tpltParsedLimitType & nmTaskParamLimitType.Top)))
                lt = dblLimitTop;
            bool bResult = nmMathParserUI.BoundsCheck(lb, lt, tpltLimitType, true);
            if (bResult && (nmTaskParamLimitType.MinMax == tpltLimitType))
                bResult = CheckMinMaxLimitedToSmallChange(sStringID, lb, lt, dblAccuracyOfConstraintsObjective, true);
            if (bResult)
            {
                // The refs are written only after every check passed.
                dblLimitBottom = lb;
                dblLimitTop = lt;
                grdTarget.ValueArr[iRowTarget, iColTarget] =
                    nmMathParserUI.BoundsToString(sStringID, dblLimitBottom, dblLimitTop, tpltLimitType, this);
            }
            return bResult;
        }

        /// <summary>
        /// Seeds the bounds at the value itself and 10% of its magnitude above it. Example: 5 gives
        /// 5..5.5 and -20 gives -20..-18. A value of exactly 0 gives 0..0.10, because 10% of zero
        /// would make both bounds equal.
        /// </summary>
        protected void InitParamValueBounds(double predefinedValue, double dblAccuracyOfConstraintsObjective,
                                            ref double dblLimitBottom, ref double dblLimitTop)
        {
            dblLimitBottom = predefinedValue;
            dblLimitTop = (predefinedValue == 0.0) ? 0.10 : (predefinedValue + (Math.Abs(predefinedValue) * 0.10));
            return;
        }

        /// <summary>
        /// Applies pasted rows to the input parameter grid. Clip column 6 holds the type text and
        /// clip column 7 holds bounds or a formula. The loop stops at the first row that fails, and
        /// rows already applied keep their changes.
        /// </summary>
        protected bool grdInputPaste(nmGridSelectionRect nmgsrSource,
                                     nmGridSelectionRect nmgsrTarget,
                                     String sData)
        {
            String[,] arrClip = null;
            nmGridCtl grdInputLocal = grdInput;
            nmTaskInfo nmtiCurrent = SelectedTask;

            // init clip array, check clipboard for column sync and row enough
            // target row sel will be corrected to fit clip rect on row count difference
            // target col sel must allready fit source col sel
            bool bResult = grdPasteCheckSync(nmtiCurrent,
                                             grdInputLocal,
                                             sData,
                                             ref nmgsrSource,
                                             ref nmgsrTarget,
                                             out arrClip);
            if (!bResult)
                return false;

            for (int iGridRow = nmgsrTarget.RowSelStart; bResult && (iGridRow <= nmgsrTarget.RowSelEnd); iGridRow++)
            {
                // Grid column 0 holds the parameter's 1-based index, and ParamFromGridIndex turns
                // it into the 0-based index used by InParams.
                int iGridIndex = (int)grdInputLocal.ValueArr[iGridRow, 0];
                nmInTaskParamInfo nmptiCurrent = nmtiCurrent.InParams.Item(ParamFromGridIndex(iGridIndex));
                // Maps a grid row to its clip row. Example: source starting at 1 and target
                // starting at 4 map grid row 6 to clip row 3.
                int iClipRow = nmgsrSource.RowSelStart + iGridRow - nmgsrTarget.RowSelStart;
                nmInTaskParamType nmipt = nmEnumHelper.StringToInTaskParamType(arrClip[iClipRow, 6]);
                // handle type switching from reference to predefined
                if (nmptiCurrent.Type != nmipt)
                {
                    try
                    {
                        // remove reference
                        m_ProjInfo.ResetPredefinedValue(nmptiCurrent, false, true);
                    }
                    catch (Exception ex)
                    {
                        nmptiCurrent.Formula = "0";
                        nmMessageBox.Show(this, ex.Message, "Error",
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
                    }
                    InitParamValueBounds(double.Parse(nmptiCurrent.Formula),
                                         nmtiCurrent.AccuracyOfConstraintsObjective,
                                         ref nmptiCurrent.LimitBottom,
                                         ref nmptiCurrent.LimitTop);
                    nmptiCurrent.Type = nmipt;
                    // After the switch, column 7 shows default MinMax bounds for a predefined
                    // parameter, or the formula otherwise, and column 6 takes the pasted type
                    // text.
                    if (nmptiCurrent.Type == nmInTaskParamType.Predefined)
                        grdInputLocal.ValueArr[iGridRow, 7] =
                            nmMathParserUI.BoundsToString(m_ProjInfo.GetStringID(nmptiCurrent),
                                                          nmptiCurrent.LimitBottom,
                                                          nmptiCurrent.LimitTop,
                                                          nmTaskParamLimitType.MinMax, this);
                    else
                        grdInputLocal.ValueArr[iGridRow, 7] = nmptiCurrent.Formula;
                    grdInputLocal.ValueArr[iGridRow, 6] = arrClip[iClipRow, 6];
                }
                // A predefined parameter reads clip column 7 as bounds. Whatever limit type was
                // parsed, the cell is shown again as MinMax.
                if (nmptiCurrent.Type == nmInTaskParamType.Predefined)
                {
                    nmTaskParamLimitType tpltLimitType;
                    double lb, lt;

                    if (null != nmMathParserUI.BoundsFromString(arrClip[iClipRow, 7],
                                                               out lb,
                                                               out lt,
                                                               out tpltLimitType))
                    {
                        nmptiCurrent.LimitBottom = lb;
                        nmptiCurrent.LimitTop = lt;
                        grdInputLocal.ValueArr[iGridRow, 7] =
                            nmMathParserUI.BoundsToString(m_ProjInfo.GetStringID(nmptiCurrent),
                                                          nmptiCurrent.LimitBottom,
                                                          nmptiCurrent.LimitTop,
                                                          nmTaskParamLimitType.MinMax, this);
                    }
                    else
                    {
                        nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputPasteLimitFormatError, arrClip[iClipRow, 7]), nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputPasteErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        bResult = false;
                    };
                }
                else
                {
                    // predefined will have no '=,<,>' chars
                    if (arrClip[iClipRow, 7].IndexOfAny("<>=".ToCharArray()) < 0)
                    {
                        // Whatever clip column 1 holds is replaced inside the formula by this
                        // parameter's ID from GetStringID.
                        nmptiCurrent.Formula = arrClip[iClipRow, 7].Replace(arrClip[iClipRow, 1],
                                                                            m_ProjInfo.GetStringID(nmptiCurrent));
                        try
                        {
                            // CheckParamFormula reports an invalid formula by throwing. The grid
                            // cell is updated only when no exception occurred.
                            nmProjInfo.nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmtiCurrent, nmptiCurrent);
                        }
                        catch (Exception ex)
                        {
                            nmMessageBox.Show(this,
                                              String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText,
                                              arrClip[iClipRow, 7], ex.Message),
                                              nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputPasteErrorCaption,
                                              MessageBoxButtons.OK,
                                              MessageBoxIcon.Error);
                            bResult = false;
                        }
                        if (bResult)
                            grdInputLocal.ValueArr[iGridRow, 7] = nmptiCurrent.Formula;
                    }
                    else
                    {
                        nmMessageBox.Show(this,
                                          String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputPasteFormulaGeneralFormatError, arrClip[iClipRow, 7]),
                                          nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputPasteErrorCaption,
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
                        bResult = false;
                    };
                }
            }
            // Resort runs whether the loop finished or stopped at a failing row.
            grdInputLocal.Resort();

            return bResult;
        }

        /// <summary>
        /// Applies pasted rows to the output parameter grid. Rows whose file parameter format is
        /// Embedded are skipped and left unchanged. A target starting at column 5 pastes only the
        /// type; any other start pastes the limit type (column 6) and the constraint bounds (column
        /// 7).
        /// </summary>
        protected bool grdOutputPaste(nmGridSelectionRect nmgsrSource,
                                      nmGridSelectionRect nmgsrTarget,
                                      String sData)
        {
            String[,] arrClip = null;
            nmGridCtl grdOutputLocal = grdOutput;
            nmTaskInfo nmtiCurrent = SelectedTask;

            // init clip array, check clipboard for column sync and row enough
            // target row sel will be corrected to fit clip rect on row count difference
            // target col sel must allready fit source col sel
            bool bResult = grdPasteCheckSync(nmtiCurrent,
                                             grdOutputLocal,
                                             sData,
                                             ref nmgsrSource,
                                             ref nmgsrTarget,
                                             out arrClip);
            if (!bResult)
                return false;

            for (int iGridRow = nmgsrTarget.RowSelStart; bResult && (iGridRow <= nmgsrTarget.RowSelEnd); iGridRow++)
            {
                int iGridIndex = (int)grdOutputLocal.ValueArr[iGridRow, 0];
                nmOutTaskParamInfo nmptiCurrent = nmtiCurrent.OutParams.Item(ParamFromGridIndex(iGridIndex));

                if (nmFileParamFormatType.Embedded
                    != m_ProjInfo.IdToFileParam(nmptiCurrent.RefID).Format.FormatType)
                {
                    int iClipRow = nmgsrSource.RowSelStart + iGridRow - nmgsrTarget.RowSelStart;
                    // The choice follows only the first target column. Example: a target of 5..7
                    // updates the type alone.
                    if (5 == nmgsrTarget.ColSelStart)
                    {
                        nmptiCurrent.Type = nmEnumHelper.StringToOutTaskParamType(arrClip[iClipRow, 5]);
                        grdOutputLocal.ValueArr[iGridRow, 5] = arrClip[iClipRow, 5];
                    }
                    else
                    {
                        nmOutTaskParamLimitType ntpltPasteType = nmEnumHelper.StringToOutTaskParamLimitType(arrClip[iClipRow, 6]);
                        // handle constraint type switching
                        if (nmptiCurrent.LimitType != ntpltPasteType)
                        {
                            nmptiCurrent.Constraint = "";
                            InitParamValueBounds(0.0,
                                                 nmtiCurrent.AccuracyOfConstraintsObjective,
                                                 ref nmptiCurrent.LimitBottom,
                                                 ref nmptiCurrent.LimitTop);
                            nmptiCurrent.LimitType = ntpltPasteType;
                            if (nmptiCurrent.LimitType != nmOutTaskParamLimitType.NotUsed)
                                grdOutputLocal.ValueArr[iGridRow, 7] =
                                    nmMathParserUI.BoundsToString(m_ProjInfo.GetStringID(nmptiCurrent),
                                                                  nmptiCurrent.LimitBottom,
                                                                  nmptiCurrent.LimitTop,
                                                                  (nmTaskParamLimitType)nmptiCurrent.LimitType, this);

                            else
                                grdOutputLocal.ValueArr[iGridRow, 7] = "";
                            grdOutputLocal.ValueArr[iGridRow, 6] = arrClip[iClipRow, 6];
                        }
                        // The enum cast works on the underlying number, so the output limit type
                        // values must line up with nmTaskParamLimitType. A side missing from the
                        // pasted text keeps the bound set just above.
                        if (nmptiCurrent.LimitType != nmOutTaskParamLimitType.NotUsed)
                            bResult = ParamValueBoundsFromString(grdOutputLocal,
                                                           iGridRow, 7,
                                                           arrClip[iClipRow, 7],
                                                           m_ProjInfo.GetStringID(nmptiCurrent),
                                                           String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputPasteLimitFormatError, arrClip[iClipRow, 7], grdOutputLocal.ValueArr[iGridRow, 2]),
                                                           nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputPasteErrorCaption,
                                                           nmtiCurrent.AccuracyOfConstraintsObjective,
                                                           (nmTaskParamLimitType)nmptiCurrent.LimitType,
                                                           ref nmptiCurrent.LimitBottom,
                                                           ref nmptiCurrent.LimitTop);
                        else
                        {
                            // With NotUsed, the constraint and its cell are cleared and the pasted
                            // column 7 text is ignored.
                            nmptiCurrent.Constraint = "";
                            grdOutputLocal.ValueArr[iGridRow, 7] = nmptiCurrent.Constraint;
                        }
                    }
                }
            }
            grdOutputLocal.Resort();

            return bResult;
        }

        /// <summary>
        /// Applies pasted rows to the synthetic parameter grid, switching on the first target
        /// column. Column 4 sets the type, column 5 sets and checks a formula, and columns 6 or 7
        /// set the limit type and bounds. Any other start column leaves the rows untouched but
        /// still returns true.
        /// </summary>
        protected bool grdSyntheticPaste(nmGridSelectionRect nmgsrSource,
                                         nmGridSelectionRect nmgsrTarget,
                                         String sData)
        {
            String[,] arrClip = null;
            nmGridCtl grdSyntheticLocal = grdSynthetic;
            nmTaskInfo nmtiCurrent = SelectedTask;

            // init clip array, check clipboard for column sync and row enough
            // target row sel will be corrected to fit clip rect on row count difference
            // target col sel must allready fit source col sel
            bool bResult = grdPasteCheckSync(nmtiCurrent,
                                             grdSyntheticLocal,
                                             sData,
                                             ref nmgsrSource,
                                             ref nmgsrTarget,
                                             out arrClip);
            if (!bResult)
                return false;

            for (int iGridRow = nmgsrTarget.RowSelStart; bResult && (iGridRow <= nmgsrTarget.RowSelEnd); iGridRow++)
            {
                int iGridIndex = (int)grdSyntheticLocal.ValueArr[iGridRow, 0];
                nmSyntheticTaskParamInfo nmptiCurrent = nmtiCurrent.SyntheticParams.Item(ParamFromGridIndex(iGridIndex));
                int iClipRow = nmgsrSource.RowSelStart + iGridRow - nmgsrTarget.RowSelStart;

                switch (nmgsrTarget.ColSelStart)
                {
                    case 4:
                        nmptiCurrent.Type = nmEnumHelper.StringToSyntheticTaskParamType(arrClip[iClipRow, 4]);
                        grdSyntheticLocal.ValueArr[iGridRow, 4] = arrClip[iClipRow, 4];
                        break;
                    case 5:
                        // The formula is assigned before it is checked. The grid cell is rewritten
                        // only when CheckParamFormula does not throw.
                        nmptiCurrent.Formula = arrClip[iClipRow, 5];
                        try
                        {
                            nmProjInfo.nmTaskParamHelper.CheckParamFormula(m_ProjInfo,
                                                                           nmtiCurrent,
                                                                           nmptiCurrent);
                        }
                        catch (Exception ex)
                        {
                            nmMessageBox.Show(this,
                                              String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText,
                                              arrClip[iClipRow, 5], ex.Message),
                                              nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticPasteErrorCaption,
                                              MessageBoxButtons.OK,
                                              MessageBoxIcon.Error);
                            bResult = false;
                        }
                        if (bResult)
                            grdSyntheticLocal.ValueArr[iGridRow, 5] = nmptiCurrent.Formula;
                        break;
                    case 6:
                    case 7:
                        {
                            nmSyntheticTaskParamLimitType stpltPasteType =
                            nmEnumHelper.StringToSyntheticTaskParamLimitType(arrClip[iClipRow, 6]);
                            // handle constraint type switching
                            if (nmptiCurrent.LimitType != stpltPasteType)
                            {
                                // As for output parameters, a change of limit type resets the
                                // bounds to 0..0.10. This path uses the parameter's own StringID
                                // rather than GetStringID.
                                nmptiCurrent.Constraint = "";
                                InitParamValueBounds(0.0,
                                                     nmtiCurrent.AccuracyOfConstraintsObjective,
                                                     ref nmptiCurrent.LimitBottom,
                                                     ref nmptiCurrent.LimitTop);
                                nmptiCurrent.LimitType = stpltPasteType;
                                if (nmptiCurrent.LimitType != nmSyntheticTaskParamLimitType.NotUsed)
                                    grdSyntheticLocal.ValueArr[iGridRow,7] =
                                        nmMathParserUI.BoundsToString(nmptiCurrent.StringID,
                                                                      nmptiCurrent.LimitBottom,
                                                                      nmptiCurrent.LimitTop,
                                                                      (nmTaskParamLimitType)nmptiCurrent.LimitType, this);
                                else
                                    grdSyntheticLocal.ValueArr[iGridRow, 7] = nmptiCurrent.Constraint;
                                grdSyntheticLocal.ValueArr[iGridRow, 6] = arrClip[iClipRow, 6];
                            }
                            if (nmptiCurrent.LimitType != nmSyntheticTaskParamLimitType.NotUsed)
                                bResult = ParamValueBoundsFromString(grdSyntheticLocal,
                                                               iGridRow, 7,
                                                               arrClip[iClipRow, 7],
                                                               nmptiCurrent.StringID,
                                                               String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticPasteLimitFormatError, arrClip[iClipRow, 7], grdSyntheticLocal.ValueArr[iGridRow, 2]),
                                                               nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticPasteErrorCaption,
                                                               nmtiCurrent.AccuracyOfConstraintsObjective,
                                                               (nmTaskParamLimitType)nmptiCurrent.LimitType,
                                                               ref nmptiCurrent.LimitBottom,
                                                               ref nmptiCurrent.LimitTop);
                            else
                            {
                                nmptiCurrent.Constraint = "";
                                grdSyntheticLocal.ValueArr[iGridRow, 7] = nmptiCurrent.Constraint;
                            }
                            break;
                        }
                }
            }
            return bResult;
        }

        /// <summary>
        /// Copies horizontal scroll position from one grid to another. While the copy runs,
        /// m_bgrdsProtGridScrollSync makes any nested call return at once, for example a scroll
        /// handler on the target that calls back with the grids swapped. The finally block clears
        /// the flag even if the assignment throws.
        /// </summary>
        protected void grdsProtGridScrollSync(nmGridCtl grdSource, nmGridCtl grdTarget)
        {
            if (m_bgrdsProtGridScrollSync)
                return;

            m_bgrdsProtGridScrollSync = true;
            try
            {
                grdTarget.ScrollPosH = grdSource.ScrollPosH;
            }
            finally
            {
                m_bgrdsProtGridScrollSync = false;
            }
        }

        protected void grdsProtGridSplitSync(nmGridCtl grdSource, nmGridCtl grdTarget)
        {
            // Keeps the two grids the same width.
            grdTarget.Width = grdSource.Width;
        }

        #endregion

        #region interface

        // Save to RegistryKey
        public void RegSaveSettings(RegistryKey regKey)
        {
            // Each control gets a subkey named after its Name property. The tree width and panel
            // height are stored as values, and the two grid sets write their own settings under
            // their subkeys. CreateSubKey opens the key if it already exists.
            RegistryKey regSubKey = regKey.CreateSubKey(trvMain.Name);
            regSubKey.SetValue("Width", trvMain.Width);
            regSubKey = regKey.CreateSubKey(pnlInitialPoints.Name);
            regSubKey.SetValue("Height", pnlInitialPoints.Height);
            regSubKey = regKey.CreateSubKey(grdsInitialPoints.Name);
            grdsInitialPoints.RegSaveSettings(regSubKey);
            regSubKey = regKey.CreateSubKey(grdsProtocol.Name);
            grdsProtocol.RegSaveSettings(regSubKey);
        }

        // Load from RegistryKey
        public void RegLoadSettings(RegistryKey regKey)
        {
            // Uses CreateSubKey rather than OpenSubKey, so missing keys are created empty and
            // GetValue falls back to the current size. The value and subkey names must match those
            // written by RegSaveSettings.
            RegistryKey regSubKey = regKey.CreateSubKey(trvMain.Name);
            trvMain.Width = (int)regSubKey.GetValue("Width", trvMain.Width);
            regSubKey = regKey.CreateSubKey(pnlInitialPoints.Name);
            pnlInitialPoints.Height = (int)regSubKey.GetValue("Height", pnlInitialPoints.Height);
            regSubKey = regKey.CreateSubKey(grdsInitialPoints.Name);
            grdsInitialPoints.RegLoadSettings(regSubKey);
            regSubKey = regKey.CreateSubKey(grdsProtocol.Name);
            grdsProtocol.RegLoadSettings(regSubKey);
        }

        // menu image list property
        public System.Windows.Forms.ImageList MenuImageList
        {
            get
            {
                // The getter reads only grdsInitialPoints, while the setter assigns the same list
                // to both grid sets.
                return grdsInitialPoints.MenuImageList;
            }
            set
            {
                grdsInitialPoints.MenuImageList =
                    grdsProtocol.MenuImageList = value;
            }
        }
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProjInfo)
        {
            // Returns without storing the new project while any of these flags is set.
            // _ignoreProjInfoUpdate is raised by the Fire* helpers below, so a subscriber pushing
            // the project back in during one of those events causes no Reload.
            if (_ignoreProjInfoUpdate
               || m_btrvMain_AfterSelect
               || _beforeRowEditEnd_called
               || _onBoundChangedEvent_called)
            {
                // 以下の処理をスキップ
                return;
            }

            SharedLog.AddToLog("nmTaskSettingsCtl.ProjInfoUpdate");
            // The reference is stored, not copied, and Reload then rebuilds the view from it.
            m_ProjInfo = nmpiProjInfo;
            Reload();
        }

        public bool IsDirty
        {
            get { return m_bIsDirty; }
            // Writes go through SetDirty rather than the field directly.
            set { SetDirty(value); }
        }

        public bool DoTaskModify()
        {
            return DoTaskModify(false);
        }

        public bool DoTaskModify(bool bForceModify)
        {
            // Refuses while a node is being selected. A nested call during a running modify
            // returns true without doing the work again.
            if (m_bNodeSelecting)
                return false;
            if (m_DoTaskModifyRunning)
                return true;
            m_DoTaskModifyRunning = true;
            bool bResult = DoTaskModifyInternal(bForceModify);
            // After a successful modify, the tab change handler is re-run with null arguments.
            if (bResult)
                tabMain_SelectedIndexChanged(tabMain, null);
            m_DoTaskModifyRunning = false;
            return bResult;
        }

        protected nmTaskSettingsViewInfo TaskSettingsViewInfoInit(object objCurrent)
        {
            // Wraps the current object in the event argument used by ProjViewChanged.
            return new nmTaskSettingsViewInfo { objCurrent = objCurrent };
        }

        #endregion

        #region IDetailControl implemented event handling

        //declaration of events to the caller provided by the object
        private event EventHandler hProjInfoChanged;

        //event accessors for the caller to attach and detach event handlers
        public event System.EventHandler ProjInfoChanged
        {
            // The public accessors forward to a private delegate, so only this class can raise the
            // event.
            add { hProjInfoChanged += value; }
            remove { hProjInfoChanged -= value; }
        }

        //declaration of events to the caller provided by the object
        private event EventHandlerTaskSettingsViewInfo hProjViewChanged;

        //event accessors for the caller to attach and detach event handlers
        public event EventHandlerTaskSettingsViewInfo ProjViewChanged
        {
            add { hProjViewChanged += value; }
            remove { hProjViewChanged -= value; }
        }

        //declaration of events to the caller provided by the object
        private event EventHandlerCalculatedTaskModified hCalculatedTaskModified;

        //event accessors for the caller to attach and detach event handlers
        public event EventHandlerCalculatedTaskModified CalculatedTaskModified
        {
            add { hCalculatedTaskModified += value; }
            remove { hCalculatedTaskModified -= value; }
        }

        //declaration of events to the caller provided by the object
        public event nmShared.EventHandlerCalculatedTaskCopied CalculatedTaskCopied;

        //helper function to safely call the caller's event handler
        protected void FireProjInfoChanged()
        {
            if (hProjInfoChanged != null)
            {
                // The previous flag value is saved and restored rather than reset to false, so a
                // nested Fire* call does not clear the outer call's suppression. The finally block
                // restores it even if a handler throws.
                bool fPre = _ignoreProjInfoUpdate;
                _ignoreProjInfoUpdate = true;
                try
                {
                    hProjInfoChanged(this, null);
                }
                finally
                {
                    _ignoreProjInfoUpdate = fPre;
                }
            }
        }

        //helper function to safely call the caller's event handler
        protected void FireProjViewChanged(object objCurrent)
        {
            if (hProjViewChanged != null)
            {
                // Same suppression pattern as FireProjInfoChanged, passing the current object to
                // subscribers.
                bool fPre = _ignoreProjInfoUpdate;
                _ignoreProjInfoUpdate = true;
                try
                {
                    hProjViewChanged(this, TaskSettingsViewInfoInit(objCurrent));
                }
                finally
                {
                    _ignoreProjInfoUpdate = fPre;
                }
            }
        }

        /// <summary>
        /// Raise the calculated task modified event.
        /// </summary>
        protected void FireCalculatedTaskModified(nmSharedConst.nmTaskModifyType e)
        {
            if (hCalculatedTaskModified != null)
            {
                // Same suppression pattern, forwarding the modify type to subscribers.
                bool fPre = _ignoreProjInfoUpdate;
                _ignoreProjInfoUpdate = true;
                try
                {
                    hCalculatedTaskModified(this, e);
                }
                finally
                {
                    _ignoreProjInfoUpdate = fPre;
                }
            }
        }

        /// <summary>
        /// Raise the calculated task copied event.
        /// </summary>
        protected void FireCalculatedTaskCopied()
        {
            if (CalculatedTaskCopied != null)
            {
                // Same suppression pattern. This event is declared as a public field-like event
                // rather than through accessors.
                bool fPre = _ignoreProjInfoUpdate;
                _ignoreProjInfoUpdate = true;
                try
                {
                    CalculatedTaskCopied(this);
                }
                finally
                {
                    _ignoreProjInfoUpdate = fPre;
                }
            }
        }

        #endregion

        #region handle treeview of current cfg, menu handling
        private void trvMain_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click first selects the node under the cursor, which may be null if empty
            // space was clicked. Add needs any node, including the root. Remove, properties,
            // rename and copy need a non-root node. Modify also needs TaskIsCalculated.
            if (MouseButtons.Right != e.Button)
                return;
            trvMain.SelectedNode = trvMain.GetNodeAt(e.X, e.Y);
            TreeNode nmtvCurrent = trvMain.SelectedNode;
            bool bStatusOk = (null != nmtvCurrent);
            mniTvNodeAdd.Enabled = bStatusOk;
            mniTvNodeRemove.Enabled = bStatusOk
                                      && (!TvNodeIsRoot(nmtvCurrent));
            // Clear depends only on whether the root has children, not on what was clicked.
            mniTvNodeClear.Enabled = (TvNodeGetRoot().Nodes.Count > 0);
            mniTvNodeProps.Enabled = bStatusOk
                                     && (!TvNodeIsRoot(nmtvCurrent));
            mniTvNodeModify.Enabled = bStatusOk
                                      && (!TvNodeIsRoot(nmtvCurrent))
                                      && TaskIsCalculated();
            mniTvNodeRename.Enabled = bStatusOk
                                      && (!TvNodeIsRoot(nmtvCurrent));
            nmTaskInfo nmti = GetSelectedTaskFromNode();
            // The && short-circuit means nmti.PreReworkMode is read only when a non-root node is
            // selected.
            mniTvNodeCopy.Enabled = bStatusOk && (!TvNodeIsRoot(nmtvCurrent))
                                    && !nmti.PreReworkMode;
        }

        public void MenuTaskAdd()
        {
            // New tasks always go under the root, whatever node is selected.
            TaskAdd(TvNodeGetRoot());
        }

        private void mniTvNodeAdd_Click(object sender, System.EventArgs e)
        {
            MenuTaskAdd();
        }

        private void mniTvNodeRemove_Click(object sender, EventArgs e)
        {
            if (null == m_ProjInfo)
                return;
            TreeNode nodeCurrent = trvMain.SelectedNode;
            if (TvNodeIsRoot(nodeCurrent))
                return;
            TaskRemove(nodeCurrent);
        }

        private void mniTvNodeClear_Click(object sender, EventArgs e)
        {
            if (null == m_ProjInfo)
                return;
            // Clearing needs two confirmations, and Cancel at either one aborts.
            if (DialogResult.Cancel == nmMessageBox.Show(this,
                                                         nmMUI.nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickConfirmTaskDeleteText,
                                                         nmMUI.nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickConfirmTaskDeleteTextCaption,
                                                         MessageBoxButtons.OKCancel,
                                                         MessageBoxIcon.Question))
                return;
            if (DialogResult.Cancel == nmMessageBox.Show(this,
                                                         nmMUI.nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickReallyConfirmTaskDeleteText,
                                                         nmMUI.nmMUISupport.nmTaskSettingCtlmniTvNodeClear_ClickConfirmTaskDeleteTextCaption,
                                                         MessageBoxButtons.OKCancel,
                                                         MessageBoxIcon.Warning))
                return;
            // Each task is removed from the project data while the tree nodes stay in place. The
            // protocol is then resynchronised, and the tree and view are rebuilt from the reduced
            // project.
            foreach (TreeNode nodeChild in TvNodeGetRoot().Nodes)
            {
                nmTaskInfo nmtiChild = TvNodeToTaskInfo(nodeChild);
                TaskRemoveFromProjInfo(nmtiChild);
            }
            m_ProjInfo.SynchronizeProtocol();
            tvInit();
            Reload();
            ProjInfoChangedInternal(false);
        }

        public bool EnabledMenuTaskProp()
        {
            // Applies the same node checks as MenuTaskProp but does not require a loaded project.
            TreeNode nodeCurrent = trvMain.SelectedNode;
            if (null == nodeCurrent)
                return false;
            if (TvNodeIsRoot(nodeCurrent))
                return false;

            return true;
        }

        public void MenuTaskProp()
        {
            if (null == m_ProjInfo)
                return;
            TreeNode nodeCurrent = trvMain.SelectedNode;
            if (null == nodeCurrent)
                return;
            if (TvNodeIsRoot(nodeCurrent))
                return;
            TaskProperties(nodeCurrent);
        }

        private void mniTvNodeProps_Click(object sender, EventArgs e)
        {
            MenuTaskProp();
        }

        /// <summary>
        /// Runs the modify with force set, after the same checks that enable the menu item.
        /// </summary>
        public void MenuTaskModify()
        {
            TreeNode nodeCurrent = trvMain.SelectedNode;
            if (null == nodeCurrent)
                return;
            if (TvNodeIsRoot(nodeCurrent))
                return;
            if (!TaskIsCalculated())
                return;
            DoTaskModify(true);
        }
        public bool EnabledMenuTaskModify()
        {
            // Matches the checks in MenuTaskModify and the enabling rule for mniTvNodeModify.
            TreeNode nodeCurrent = trvMain.SelectedNode;
            if (null == nodeCurrent)
                return false;
            if (TvNodeIsRoot(nodeCurrent))
                return false;
            if (!TaskIsCalculated())
                return false;
            return true;
        }

        private void mniTvNodeModify_Click(object sender, EventArgs e)
        {
            MenuTaskModify();
        }
        #endregion

        #region utilitys

        private int ParamToGridIndex(int iParamArrayIndex)
        {
            // Grid rows carry a 1-based parameter number, while parameter arrays are 0-based.
            // Example: array index 0 is shown as 1, and ParamFromGridIndex maps it back.
            return iParamArrayIndex + 1;
        }

        private int ParamFromGridIndex(int iParamGridIndex)
        {
            return iParamGridIndex - 1;
        }

        private nmModelInfo ModelFromParamRefID(uint refID)
        {
            // The index found for refID has its Type forced to Model before the element is
            // fetched, and the result is cast to nmModelInfo.
            nmProjInfoElemIndex nmpieiCurrent = m_ProjInfo.IdToIndex(refID);
            nmpieiCurrent.Type = nmProjInfoElemType.Model;
            return (nmModelInfo)m_ProjInfo.ElemFromIndex(nmpieiCurrent);
        }

        private String FormatFromParamRefID(uint refID)
        {
            // Builds a width/precision label for a file parameter: empty for Embedded, "Length.0"
            // for FreeText, and otherwise the digits before the point, then ". ", then the
            // precision.
            nmProjInfoElemIndex nmpieiCurrent = m_ProjInfo.IdToIndex(refID);
            nmpieiCurrent.Type = nmProjInfoElemType.FileParam;
            nmFileParamInfo nmfpiCurrent = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(nmpieiCurrent);
            if (nmFileParamFormatType.Embedded == nmfpiCurrent.Format.FormatType)
                return "";
            if (nmFileParamFormatType.FreeText == nmfpiCurrent.Format.FormatType)
                return nmfpiCurrent.Format.Length + ".0";
            // Reserves one position for the decimal point. Example: length 10 and precision 3 give
            // "6. 3". Length 4 and precision 3 give 0, so the result is "<not used>. 3".
            int iBefore = nmfpiCurrent.Format.Length - nmfpiCurrent.Format.Precision - 1;
            if (iBefore <= 0)
                return "<not used>. " + nmfpiCurrent.Format.Precision;
            return iBefore + ". " + nmfpiCurrent.Format.Precision;
        }
        #endregion
    }
}
