/*
 * Manages the task-settings control's parameter pages: switching between tabs, showing and
 * applying parameter bounds, and applying formulas. A tab change saves the previous grid's
 * settings and fills the grid of the new tab. On the combined parameters page, the three per-type
 * grids are filled if empty, and the input, output and synthetic editors are handed to
 * nmParameters. Editing bounds or a formula in an editor raises nmmps_OnBoundChangedEvent, which
 * validates the value against accuracy limits and initial points and stores it in the task
 * parameter. It then writes the text back into the typed grid and can move the cursor on.
 * SetFormula spreads a formula to every task, parametric study and the shared synchronized task,
 * and may clear computed protocols after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using nmProjInfo;
using nmGrid;
using nmShared;

using nmMathParser;

using nmMUI;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
    {
        /// <summary>
        /// Runs on every tab switch. Skipped while the control is loading or no task is selected,
        /// so fill methods never see a null task.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_b_nmTaskSettingCtl_Load)
                return;

            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (nmti == null)
                return;

            // Grid settings belong to the page being left, so they must be saved before
            // m_tpSelectedTabOld is overwritten below.
            if (m_tpSelectedTabOld != null)
            {
                SaveGridSettings(m_tpSelectedTabOld);
            }

            // Leaving the combined parameters page: the three editors, given to nmParameters by
            // SetEditors on entry, are re-parented back into their own definition panels and
            // docked to fill them.
            if (m_tpSelectedTabOld == this.tbpParameters && tabMain.SelectedTab != this.tbpParameters)
            {
                pnlDefinitionIn.Controls.Add(this.nmmpInput);
                this.nmmpInput.Dock = DockStyle.Fill;
                this.nmmpInput.BringToFront();
                pnlDefinitionOut.Controls.Add(this.nmmpOutput);
                this.nmmpOutput.Dock = DockStyle.Fill;
                this.nmmpOutput.BringToFront();
                pnlDefinitionSyn.Controls.Add(this.nmmpSynthetic);
                this.nmmpSynthetic.Dock = DockStyle.Fill;
                this.nmmpSynthetic.BringToFront();
            }
            // Records the current page so the next switch knows which grid settings to save and
            // whether the parameters page is being left.
            m_tpSelectedTabOld = tabMain.SelectedTab;

            // Each branch fills only the grid of the page now shown and points the tab's help
            // keyword at that page's grid.
            if (tbpInput == tabMain.SelectedTab)
            {
                FillGridIn(nmti);
                helpProvider.SetHelpKeyword(tabMain,
                    helpProvider.GetHelpKeyword(grdInput));
            }
            else if (tbpResponse == tabMain.SelectedTab)
            {
                FillGridOut(nmti);
                helpProvider.SetHelpKeyword(tabMain,
                    helpProvider.GetHelpKeyword(grdOutput));
            }
            else if (tbpSynthetic == tabMain.SelectedTab)
            {
                FillGridSynthetic(nmti);
                helpProvider.SetHelpKeyword(tabMain,
                    helpProvider.GetHelpKeyword(grdSynthetic));
            }
            else if (tbpInitialPoints == tabMain.SelectedTab)
            {
                FillInitialPointGrids();
                helpProvider.SetHelpKeyword(tabMain,
                    helpProvider.GetHelpKeyword(grdsInitialPoints));
            }
            else if (tbpAlgorithm == tabMain.SelectedTab)
            {
                SetAlgorithmSettings(GetSelectedTaskFromNode(), false);

                SetAlgorithmSignificance(GetSelectedTaskFromNode(), false);

                LoadAlgorithmsDescriptions();

                helpProvider.SetHelpKeyword(tabMain,
                    helpProvider.GetHelpKeyword(grdAlgSignificance));
            }
            else if (tbpInfo == tabMain.SelectedTab)
            {
                // The info page has no grid; its browser view is reset from the project info.
                nmInfo.Reset(m_ProjInfo, webBrowser);
                helpProvider.SetHelpKeyword(tabMain,
                    helpProvider.GetHelpKeyword(tbpInfo));
            }
            else if (tbpParameters == tabMain.SelectedTab)
            {
                // Fills the combined view first. A typed grid is then filled only when it is empty
                // (no columns or at most one row) while the task actually has parameters of that
                // kind. The combined view and the bound-change handler read the current row of
                // these typed grids.
                nmParametersFill(nmti, false);
                if (grdInput.ColCount == 0 || grdInput.RowCount <= 1)
                    if (nmti.InParams != null && nmti.InParams.Count > 0)
                        FillGridIn(nmti);

                if (grdOutput.ColCount == 0 || grdOutput.RowCount <= 1)
                    if (nmti.OutParams != null && nmti.OutParams.Count > 0)
                        FillGridOut(nmti);

                if (grdSynthetic.ColCount == 0 || grdSynthetic.RowCount <= 1)
                    if (nmti.SyntheticParams != null && nmti.SyntheticParams.Count > 0)
                        FillGridSynthetic(nmti);

                // Hands the three editors to the combined view; the branch at the top of this
                // method takes them back when the page is left.
                nmParameters.SetEditors(new Control[] { nmmpInput, nmmpOutput, nmmpSynthetic });

                helpProvider.SetHelpKeyword(this.nmParameters, "start.htm#node202");
            }

            // Runs after every branch, including a page with no matching branch.
            SetCurrentGrid();
        }

        /// <summary>
        /// Builds the input, output and synthetic data arrays for the task and loads them into
        /// nmParameters. Unless restorePos is set, it then aligns the combined view's rows with the
        /// typed grids' current rows and loads that row's bounds into each editor. Any exception is
        /// logged, not rethrown.
        /// </summary>
        private void nmParametersFill(nmTaskInfo nmti, bool restorePos = false)
        {
            try
            {
                bool complete;
                // The same complete flag receives both results, so only the output call's value is
                // left in it.
                object[,] Input = GetInputNMGridArrayByTask(nmti, out complete);
                object[,] Output = GetOutputNMGridArrayByTask(nmti, out complete);
                object[,] Synthetic = GetSynteticNMGridArrayByTask(nmti);

                nmParameters.FillByTaskAndDataArrays(nmti, Input, Output, Synthetic, m_ProjInfo, restorePos);

                // GridParamNumber is treated as one-based: a current row giving parameter 3
                // positions the combined grid at row index 2.
                if (!restorePos)
                {
                    //Figure out where to position the rows
                    nmParameters.Positions p = new nmParameters.Positions(
                        GridParamNumber(grdInput, grdInput.CurrentRowIndex) - 1,
                            GridParamNumber(grdOutput, grdOutput.CurrentRowIndex) - 1,
                            GridParamNumber(grdSynthetic, grdSynthetic.CurrentRowIndex) - 1);

                    // A grid with no parameter row yields a number below 1. Each index is clamped
                    // to 0 so Positions never holds a negative row.
                    if (p.InRowIndex < 0)
                        p.InRowIndex = 0;
                    if (p.OutRowIndex < 0)
                        p.OutRowIndex = 0;
                    if (p.SynRowIndex < 0)
                        p.SynRowIndex = 0;

                    nmParameters.Position = p;

                    //Set nmParameters Bounds Value
                    SetMathBounds(nmParameters.InputGrid, p.InRowIndex, 0, nmti);
                    // Column 0 is passed, so the synthetic branch of SetMathBounds leaves the
                    // editor's formula/bounds mode unchanged.
                    SetMathBounds(nmParameters.OutputGrid, p.OutRowIndex, 0, nmti);
                    SetMathBounds(nmParameters.SyntheticGrid, p.SynRowIndex, 0, nmti);
                }
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.nmParametersFill", ex, true);
            }
        }

        /// <summary>
        /// Loads the input parameter's bounds into the input editor. The two overloads that follow
        /// do the same for output and synthetic parameters.
        /// </summary>
        private void SetMathBounds(nmInTaskParamInfo p)
        {
            nmmpInput.SetMathBounds(p);
        }

        private void SetMathBounds(nmOutTaskParamInfo p)
        {
            nmmpOutput.SetMathBounds(p);
        }

        private void SetMathBounds(nmSyntheticTaskParamInfo p)
        {
            nmmpSynthetic.SetMathBounds(p);
        }

        /// <summary>
        /// Resolves a grid row to a zero-based parameter index and sends that parameter to the
        /// editor matching the grid type. Rows that resolve below 0 are ignored.
        /// </summary>
        private void SetMathBounds(object sender, int iRowIndex, int iColIndex, nmTaskInfo nmti)
        {
            int iParam = GridParamNumber(sender, iRowIndex) - 1;
            if (iParam >= 0)
            {
                if (IsInputGrid(sender))
                {
                    SetMathBounds(nmti.InParams.Item(iParam));
                }
                else if (IsOutputGrid(sender))
                {
                    SetMathBounds(nmti.OutParams.Item(iParam));
                }
                else if (IsSyntGrid(sender))
                {
                    // For the synthetic grid, the clicked column picks the editor mode. Columns 4
                    // and 5 switch it to formula mode, and columns 6 and 7 to bounds mode. Any
                    // other column keeps the current mode.
                    if (iColIndex == 4 || iColIndex == 5)
                    {
                        this.nmmpSynthetic.CmbModeUIFrml = true;
                    }
                    if (iColIndex == 6 || iColIndex == 7)
                    {
                        this.nmmpSynthetic.CmbModeUIFrml = false;
                    }

                    SetMathBounds(nmti.SyntheticParams.Item(iParam));
                }
            }
        }

        private void dgrs_CurrentCellChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks proposed bounds against every initial point of the task. It returns false and
        /// shows an error naming the first offending point when one lies outside. It also returns
        /// false whenever a tree node is being selected.
        /// </summary>
        private bool CheckInitialPointValueBoundsOnBoundChangedEvent(nmTaskInfo nmti, nmTaskParamType nmtptParamType,
            int iParamIndex, double dblLowerBound, double dblUpperBound, string sBoundsVal /*for message*/)
        {
            Debug.Assert(m_bNodeSelecting == false);

            if (m_bNodeSelecting)
                return false;

            // Both sides are tested by default, which covers any parameter type not matched below.
            bool bLowerBoundApplyTest = true, bUpperBoundApplyTest = true;

            if (nmtptParamType == nmTaskParamType.nmtptInParam)
            {
                // An input parameter's initial values are checked only when it is independent, and
                // then on both bounds together.
                bLowerBoundApplyTest =
                    nmti.InParams.Item(iParamIndex).Type == nmInTaskParamType.nmitptIndependent;
                bUpperBoundApplyTest =
                    bLowerBoundApplyTest;
            }
            else if (nmTaskParamType.nmtptOutParam == nmtptParamType)
            {
                nmOutTaskParamInfo oi = nmti.OutParams.Item(iParamIndex);
                // For outputs and synthetics, each side is tested only when the limit-type flags
                // contain that side. For example, a Min-only limit tests the lower bound but not
                // the upper.
                bLowerBoundApplyTest = (oi.LimitType & nmOutTaskParamLimitType.nmotpltMin) !=
                    nmOutTaskParamLimitType.nmotpltNoLimits;
                bUpperBoundApplyTest = (oi.LimitType & nmOutTaskParamLimitType.nmotpltMax) !=
                    nmOutTaskParamLimitType.nmotpltNoLimits;
            }
            else if (nmTaskParamType.nmtptSyntheticParam == nmtptParamType)
            {
                //Get synthetic parameter bounds
                nmSyntheticTaskParamInfo si = nmti.SyntheticParams.Item(iParamIndex);
                bLowerBoundApplyTest = (si.LimitType & nmSyntheticTaskParamLimitType.nmstpltMin) !=
                    nmSyntheticTaskParamLimitType.nmstpltNoLimits;
                bUpperBoundApplyTest = (si.LimitType & nmSyntheticTaskParamLimitType.nmstpltMax) !=
                    nmSyntheticTaskParamLimitType.nmstpltNoLimits;
            }


            // CheckValueBounds returns the row of a point that breaks the bounds, or a negative
            // value when all pass. The row is shown one-based in the message.
            int iRowIndex = nmti.InitialPoints.CheckValueBounds(nmtptParamType, iParamIndex,
                dblLowerBound, dblUpperBound, bLowerBoundApplyTest, bUpperBoundApplyTest);

            if (0 <= iRowIndex)
            {
                nmWinControls.nmMessageBox.Show(this,
                    string.Format(nmMUISupport.nmTaskSettingCtlCheckInitialPointValueBoundsOnBoundChangedEventErrorText,
                    iRowIndex + 1, sBoundsVal),
                    nmMUISupport.nmTaskSettingCtlCheckInitialPointValueBoundsOnBoundChangedEventErrorCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Thin wrapper returning the helper's text result for one parameter.
        /// </summary>
        private static string
            CheckMinMaxLimitedToSmallChange(nmTaskInfo nmti, string sStringID, int iParamIndex, double dLower, double dUpper)
        {
            string res = nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(nmti, sStringID, iParamIndex, dLower, dUpper);
            return res;
        }

        /// <summary>
        /// Checks a min-max pair against the objective's constraint accuracy. It shows an error on
        /// the active form only when bShowError is set, and returns the helper's result either way.
        /// </summary>
        public static bool CheckMinMaxLimitedToSmallChange(
            string sStringID, double dblLower, double dblUpper, double dblAccuracyOfConstraintsObjective, bool bShowError)
        {
            bool eres = nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(dblLower, dblUpper, dblAccuracyOfConstraintsObjective);
            if (!eres && bShowError)
            {
                nmWinControls.nmMessageBox.Show(Form.ActiveForm,
                    string.Format(
                    nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeText, dblAccuracyOfConstraintsObjective, sStringID),
                    nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return eres;
        }

        /// <summary>
        /// Project-wide form of the check, delegated entirely to the helper.
        /// </summary>
        public static bool CheckMinMaxLimitedToSmallChange(nmProjInfoCls projInfo, nmTaskInfo nmti)
        {
            return nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(projInfo, nmti);
        }

        /// <summary>
        /// Returns the helper's text for an independent input whose range is too narrow. Callers
        /// treat a non-empty string as failure.
        /// </summary>
        private static string
        CheckInputIndependentToSmallChange(nmTaskInfo nmti, string sStringID, double dLower, double dUpper)
        {
            return nmTaskParamHelper.CheckInputIndependentToSmallChange(nmti, sStringID, dLower, dUpper);
        }

        public static bool CheckInputIndependentToSmallChange(nmProjInfoCls projInfo, nmTaskInfo nmti)
        {
            return nmTaskParamHelper.CheckInputIndependentTooSmallChange(projInfo, nmti);
        }

        /// <summary>
        /// When the limit type changes to MinMax and the bounds are closer than the accuracy, it
        /// widens them to twice the accuracy. Which side moves depends on the old type. Example:
        /// bottom 5, top 5.001, accuracy 0.01 gives 5 &gt; 4.991, so either bottom becomes 4.981 or
        /// top becomes 5.02.
        /// </summary>
        private void CorrectOnChangeLimitType(nmProjInfo.nmTaskParamLimitType tNew, nmProjInfo.nmTaskParamLimitType tOld,
            double dblAccuracyOfConstraintsObjective, ref double dblLimitBottom, ref double dblLimitTop)
        {
            if (tNew == tOld)
                return;

            if (tNew == nmTaskParamLimitType.nmtpltMinMax)
            {
                if (dblLimitBottom > dblLimitTop - dblAccuracyOfConstraintsObjective)
                {
                    if (1 == ((int)tOld & (int)nmTaskParamLimitType.nmtpltMax))
                    {
                        dblLimitBottom = dblLimitTop - 2 * dblAccuracyOfConstraintsObjective;
                    }
                    else
                    {
                        dblLimitTop = dblLimitBottom + 2 * dblAccuracyOfConstraintsObjective;
                    }
                }
            }
        }

        /// <summary>
        /// Walks up to the nearest TabPage ancestor. It returns true unless that page is one of the
        /// three per-type pages, which also includes having no TabPage ancestor at all.
        /// </summary>
        private bool isAllParamsPageParent(Control ctl)
        {
            Control Parent = ctl.Parent;

            while (Parent != null && !(Parent is TabPage))
            {
                Parent = Parent.Parent;
            }

            return Parent != tbpInput && Parent != tbpResponse && Parent != tbpSynthetic;
        }

        /// <summary>
        /// Applies a bound or formula change coming from one of the three editors to the selected
        /// task. The matching typed grid and the combined view are updated, and an autosave runs if
        /// needed. Every failed check returns early, before the task or grid changes.
        /// </summary>
        private void nmmps_OnBoundChangedEvent(object sender,
            object objLower, object objUpper, string sStrVal)
        {
            if (m_bNodeSelecting)
                return;

            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (nmti == null)
                return;

            // dgrt is the typed grid and dgrA is the combined view's grid for the same parameter
            // kind. Both stay null if the sender is none of the editors.
            DataGridView dgrA = null; nmGridCtl dgrt = null;

            if (nmmpInput == sender)
            {
                dgrt = grdInput; dgrA = nmParameters.InputGrid;
            }
            else if (nmmpOutput == sender)
            {
                dgrt = grdOutput; dgrA = nmParameters.OutputGrid;
            }
            else if (nmmpSynthetic == sender)
            {
                dgrt = grdSynthetic; dgrA = nmParameters.SyntheticGrid;
            }

            // Each typed grid is expected to hold one more row than the combined grid; a mismatch
            // is only logged.
            nmShared.SharedLog.AddToLogAssertIf(string.Format(
                "nmTaskSettingsCtl.nmmps_OnBoundChangedEvent. Рассинхронизация кол-ва строк в соответствующей таблице всех параметров ({0}) и в таблице конкретного типа параметров ({1})",
                dgrA.RowCount, dgrt.RowCount - 1), dgrA.RowCount != dgrt.RowCount - 1);

            // At most one row in the typed grid means no parameter row exists, so there is nothing
            // to update.
            if (dgrt.RowCount <= 1)
                return;

            if (dgrA.RowCount == 0 || dgrA.CurrentRow == null)
            {
                nmShared.SharedLog.AddToLogAssert(
                    "nmTaskSettingsCtl.nmmps_OnBoundChangedEvent. Есть данные в таблице конкретного типа параметров, но почему-то не заполнена соответствующая таблица всех параметров.");
                return;
            }

            bool bAllParams = isAllParamsPageParent((Control)sender);

            // The parameter ID is read from column 0 of the typed grid's current row and mapped to
            // the zero-based parameter index used below.
            int iID = (int)((object[,])dgrt.ValueArr)[dgrt.CurrentRowIndex, 0];
            int iParamIndex = ParamFromGridIndex(iID);

            nmShared.SharedLog.AddToLogAssertIf(string.Format(
                "nmTaskSettingsCtl.nmmps_OnBoundChangedEvent. Рассинхронизация индексов выделенного параметра в соответствующей таблице всех параметров ({0}) и в таблице конкретного типа параметров ({1})",
                dgrA.CurrentRow.Index, iParamIndex), dgrA.CurrentRow.Index != iParamIndex);

            // Stops here if CheckTaskModified returns false, before any conversion or change is
            // made.
            if (false == CheckTaskModified())
                return;

            nmMathParserUI mpui = (nmMathParserUI)sender;
            // Records whether the editor's own input had focus. Only then is the grid cursor moved
            // on and the combined view refilled after the change.
            bool bUIArrowsMove = mpui.ActiveControl != null && mpui.ActiveControl.Focused;
            // Saves the outer value of the reentrancy flag so the finally block restores it, even
            // when this handler runs nested inside another call.
            bool on_bound_changed_was_called = _onBoundChangedEvent_called;
            _onBoundChangedEvent_called = true;

            try
            {
                double dblLowerBound, dblUpperBound;
                dblLowerBound = Convert.ToDouble(objLower);
                dblUpperBound = Convert.ToDouble(objUpper);

                int iCol = -1;

                if (nmmpInput == sender)
                {
                    nmInTaskParamInfo pIn = nmti.InParams.Item(iParamIndex);

                    if (pIn == null)
                        return;

                    if (nmmpInput.UIMode == nmMathParser.MathParserUIMode.mpuimEditor)
                    {
                        // Enum mode: the editor text is parsed into a value list. The list's first
                        // and last entries become the bounds, and the text is rewritten in
                        // normalized form. Example: a list 1, 2, 5 gives lower 1 and upper 5.
                        if (nmmpInput.EnumMode && nmmpInput.EnumVisible)
                        {
                            double[] enm = nmMathParserUI.EnumFromString(nmmpInput.EnumText);
                            if (enm == null)
                                return;
                            
                            pIn.IsEnum = true;
                            pIn.dArrEnumVals = enm;
                            dblLowerBound = enm[0];
                            dblUpperBound = enm[enm.Length - 1];
                            sStrVal = nmMathParserUI.EnumToString(enm);
                            nmmpInput.EnumText = sStrVal;
                        }
                        else
                        {
                            // Plain range: the range-width check and the initial-point check both
                            // run before the parameter is changed, so a rejected range leaves it
                            // as it was.
                            pIn.IsEnum = false;
                            
                            string ret = CheckInputIndependentToSmallChange(nmti, 
                                m_ProjInfo.GetStringID(pIn), dblLowerBound, dblUpperBound);
                            if (ret != "")
                            {
                                nmWinControls.nmMessageBox.Show(this,
                                    String.Format(nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeText, nmti.AccuracyOfSolution.ToString(), ret),
                                    nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }

                            if (!CheckInitialPointValueBoundsOnBoundChangedEvent(
                                nmti, nmTaskParamType.nmtptInParam, iParamIndex, dblLowerBound, dblUpperBound, sStrVal))
                            {
                                return;
                            }
                        }

                        // Reached only by the enum path or a range that passed both checks.
                        pIn.LimitBottom = dblLowerBound;
                        pIn.LimitTop = dblUpperBound;
                    }
                    else // Formula Parser
                    {
                        // Formula mode stores the text through SetFormula, which reverts the
                        // parameter itself on failure.
                        if (!SetFormula(sStrVal, nmti, iParamIndex, pIn, null))
                            return;
                    }

                    // Column 7 of the typed grid receives the edited text for inputs, outputs and
                    // synthetics in bounds mode.
                    iCol = 7;
                }
                else if (nmmpOutput == sender)
                {
                    nmOutTaskParamInfo pOut = nmti.OutParams.Item(iParamIndex);

                    if (pOut == null)
                        return;

                    // The width check applies only when the limit type is exactly MinMax;
                    // one-sided limits skip it.
                    if (pOut.LimitType == nmOutTaskParamLimitType.nmotpltMinMax)
                    {
                        if (false == CheckMinMaxLimitedToSmallChange(m_ProjInfo.GetStringID(pOut), dblLowerBound, dblUpperBound, nmti.AccuracyOfConstraintsObjective, true))
                            return;
                    }

                    if (false == CheckInitialPointValueBoundsOnBoundChangedEvent(
                        nmti, nmTaskParamType.nmtptOutParam, iParamIndex, dblLowerBound, dblUpperBound, sStrVal))
                    {
                        return;
                    }

                    pOut.LimitBottom = dblLowerBound;
                    pOut.LimitTop = dblUpperBound;
                    // The editor text is kept as the constraint string alongside the numeric
                    // bounds.
                    pOut.Constraint = sStrVal;
                    iCol = 7;
                }
                else if (nmmpSynthetic == sender)
                {
                    nmSyntheticTaskParamInfo pSynt = nmti.SyntheticParams.Item(iParamIndex);

                    if (pSynt == null)
                        return;

                    // The editor's mode flag, set by SetMathBounds from the clicked column,
                    // decides between bounds and formula handling.
                    if (!nmmpSynthetic.CmbModeUIFrml)
                    {
                        if (pSynt.LimitType == nmSyntheticTaskParamLimitType.nmstpltMinMax)
                        {
                            if (false == CheckMinMaxLimitedToSmallChange(pSynt.StringID, dblLowerBound, dblUpperBound, nmti.AccuracyOfConstraintsObjective, true))
                                return;
                        }

                        if (false == CheckInitialPointValueBoundsOnBoundChangedEvent(
                            nmti, nmTaskParamType.nmtptSyntheticParam, iParamIndex, dblLowerBound, dblUpperBound, sStrVal))
                        {
                            return;
                        }

                        pSynt.LimitBottom = dblLowerBound;
                        pSynt.LimitTop = dblUpperBound;
                        pSynt.Constraint = sStrVal;
                        iCol = 7;
                    }
                    else
                    {
                        if (!SetFormula(sStrVal, nmti, iParamIndex, null, pSynt))
                            return;

                        // A synthetic formula is written back to column 5 instead of column 7.
                        iCol = 5;
                    }
                }
                else
                {
                    nmShared.SharedLog.AddToLogAssert("nmTaskInfoCtl.nmmps_OnBoundChangedEvent: а кто это в sender-е?");
                    return;
                }

                // Redraw is turned off while the grid array is changed and resorted, and the old
                // setting is restored in the finally block.
                bool fRedraw = dgrt.Redraw;
                dgrt.Redraw = false;
                try
                {
                    try
                    {
                        int r = -1;
                        int c = -1;

                        // With fixed rows and columns, the current row index is used directly.
                        // Otherwise it is first mapped through ArrFromVisibleColIndex.
                        if (dgrt.HeaderOrientation == nmGridHeaderOrientation.ghoFixedRowsFixedCols)
                        {
                            c = iCol;
                            r = dgrt.CurrentRowIndex;
                        }
                        else
                        {
                            c = iCol;
                            r = dgrt.ArrFromVisibleColIndex(dgrt.CurrentRowIndex);
                        }

                        ((object[,])dgrt.ValueArr)[r, c] = sStrVal;

                        // The column is re-initialized and the grid resorted so the new text is
                        // shown and ordered.
                        dgrt.InitGridCol(c);
                        dgrt.Resort();

                        ProjInfoChangedInternal(false);

                        if (dgrt.RowCount > 0)
                        {
                            // The cursor point's X is advanced by one while the current row is not
                            // the last. On the last row it returns to 1 and the scroll position is
                            // reset to match. Cell-enter is then raised for the new cell and focus
                            // is returned to the editor.
                            if (bUIArrowsMove)
                            {
                                Point pt = dgrt.GridCurPosGet();
                                if (dgrt.CurrentRowIndex < dgrt.RowCount - 1)
                                {
                                    pt.X += 1;
                                    dgrt.GridCurPosSet(pt);
                                    pt = dgrt.GridCurScrollPosGet();
                                    pt.X += 1;
                                    dgrt.GridCurScrollPosSet(pt);
                                }
                                else
                                {
                                    pt.X = 1;
                                    dgrt.GridCurPosSet(pt);
                                    dgrt.GridCurScrollPosSet(pt);
                                }
                                grds_CellEnter(dgrt, pt.X, pt.Y, dgrt.CurrentValue);
                                ((nmMathParserUI)sender).RestoreEditorFocus();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        nmShared.SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent", ex, true);
                    }
                }
                finally
                {
                    dgrt.Redraw = fRedraw;
                }

                // Runs after the grid update whether or not it threw.
                ParamArrowsMove();

                if (dgrt.RowCount > 0)
                {
                    // The combined view is refilled only when the editor sits outside the per-type
                    // pages and the change came from the editor's focused input.
                    if (bAllParams && bUIArrowsMove)
                    {
                        try
                        {
                            nmParametersFill(nmti, false);
                        }
                        catch (Exception ex)
                        {
                            nmShared.SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent: nmParametersFill.", ex, true);
                        }
                    }
                }

                // Runs only when nothing above returned early or threw.
                nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent 2", ex, true);
            }
            finally
            {
                _onBoundChangedEvent_called = on_bound_changed_was_called;
            }
        }

        /// <summary>
        /// Applies a formula to exactly one of pIn or pSyn. The new text is set first so
        /// CheckParamFormula validates it in place. The formula is then copied to all tasks,
        /// parametric studies and the shared synchronized task. Returns false and restores the old
        /// formula if validation fails or the user cancels.
        /// </summary>
        private bool SetFormula(string sStrVal, nmTaskInfo nmti, int iParamIndex,
            nmInTaskParamInfo pIn, nmSyntheticTaskParamInfo pSyn)
        {
            nmShared.SharedLog.AddToLogAssertIf("nmTaskSettingsCtl.SetFormula. Должен быть указан pIn или pSyn", pIn == null && pSyn == null);
            nmShared.SharedLog.AddToLogAssertIf("nmTaskSettingsCtl.SetFormula. Должен быть указан только один из: pIn или pSyn", pIn != null && pSyn != null);

            // The previous formula is kept for the comparisons below and for restoring on failure.
            string OldFormula = null;

            if (pIn != null)
            {
                OldFormula = pIn.Formula;
                pIn.Formula = sStrVal;
            }
            else if (pSyn != null)
            {
                OldFormula = pSyn.Formula;
                pSyn.Formula = sStrVal;
            }

            // Validation errors are shown to the user, naming the input's file parameter or the
            // synthetic's name, and clear bCorrect.
            bool bCorrect = true;
            try
            {
                if (pIn != null)
                {
                    nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmti, pIn);
                }
                else if (pSyn != null)
                {
                    nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmti, pSyn);
                }
                else
                {
                    throw new System.ArgumentException("ASSERT! pIn is null && pSyn is null");
                }
            }
            catch (System.Exception ex)
            {
                bCorrect = false;
                nmWinControls.nmMessageBox.Show(this,
                    String.Format((pIn != null ? nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText : nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText), 
                    pIn != null ? m_ProjInfo.IdToFileParamName(pIn.RefID) : pSyn.Name, ex.Message),
                    nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (bCorrect)
            {
                // The old and new values are each classed as a formula or not, and these two flags
                // choose which checks and updates follow.
                bool bNewFormula = m_ProjInfo.isFormula(sStrVal);
                bool bOldFormula = m_ProjInfo.isFormula(OldFormula);

                if (bOldFormula && !bNewFormula)
                {
                    // если формулу переделывают в константу,
                    // то не обращаем внимание на оптимизационные задачи
                }
                else
                {
                    #region formula check

                    // Replacing a constant with a formula: every other task must hold the same old
                    // value for this parameter. If any differs, the user must confirm an OK/Cancel
                    // warning whose default button is Cancel.
                    if (!bOldFormula && bNewFormula)
                    {
                        foreach (nmTaskInfo ti in m_ProjInfo.Tasks)
                        {
                            if (SelectedTask != ti)
                            {
                                if (pIn != null)
                                {
                                    bCorrect = ti.InParams.Item(iParamIndex).Formula == OldFormula;
                                }
                                else if (pSyn != null)
                                {
                                    bCorrect = ti.SyntheticParams.Item(iParamIndex).Formula == OldFormula;
                                }

                                if (!bCorrect)
                                    break;
                            }
                        }

                        // For inputs, every parametric-study protocol point must also hold the old
                        // constant. A null or different value counts as a conflict.
                        if (bCorrect && pIn != null)
                        {
                            //with parametric study analize
                            double dFormulaValue = Convert.ToDouble(OldFormula);
                            foreach (nmParametricTask pit in m_ProjInfo.ParamStudioTasks)
                            {
                                foreach (nmProtocolPoint pp in pit.ParamStudioProtocol)
                                {
                                    object o = ((object[])pp.InParams)[iParamIndex];
           
                                    if (o == null || Convert.ToDouble(o) != dFormulaValue)
                                    {
                                        bCorrect = false;
                                        break;
                                    }
                                }
                                if (!bCorrect)
                                    break;
                            }
                        }

                        if (!bCorrect)
                        {
                            bCorrect = DialogResult.OK == nmWinControls.nmMessageBox.ShowWarningOkCancel(this,
                                "Вместо константы вводится формула.\r\nЭто приведет к установке единой формулы и к сбросу констант для всех задач оптимизации и заданий параметрии.",
                                "Сброс констант",
                                MessageBoxDefaultButton.Button2);
                        }
                    }

                    #endregion
                }

                if (bCorrect)
                {
                    // True when the new value is a formula or the old one was; a constant replaced
                    // by a constant skips this block.
                    if (bNewFormula || !bNewFormula & bOldFormula)
                    {
                        #region compare input calc tasks protocol analize with competetive message

                        // Inputs always reach this check. Synthetics reach it unless they are a
                        // constant-value type with no limits.
                        if (pIn != null || (pSyn != null &&
                            (pSyn.Type != nmSyntheticTaskParamType.nmstpltConstantValue ||
                            pSyn.LimitType != nmSyntheticTaskParamLimitType.nmstpltNoLimits))
                            )
                        {
                            #region input

                            // Only tasks with non-empty calculation protocols are collected, and
                            // parametric studies only for inputs. The user is asked to confirm
                            // clearing their results only if something was collected.
                            List<nmTaskInfo> tasks = new List<nmTaskInfo>();
                            foreach (nmTaskInfo ti in m_ProjInfo.Tasks)
                            {
                                if (ti.CalcProtocol.Count > 0)
                                {
                                    tasks.Add(ti);
                                }
                            }

                            {
                                List<nmParametricTask> ptasks = new List<nmParametricTask>();
                                if (pIn != null)
                                {
                                    //with parametric study analize
                                    foreach (nmParametricTask pit in m_ProjInfo.ParamStudioTasks)
                                    {
                                        if (pit.ParamStudioProtocol.Count > 0)
                                        {
                                            ptasks.Add(pit);
                                        }
                                    }
                                }

                                if (tasks.Count > 0 || ptasks.Count > 0)
                                {
                                    bCorrect = DialogResult.OK == nmWinControls.nmMessageBox.ShowWarningOkCancel(this,
                                        "Найдены протоколы с рассчитанными значениями. Все рассчитанные значения будут очищены. Продолжать?",
                                        "Изменение формулы зависимого входного параметра",
                                        MessageBoxDefaultButton.Button2);

                                    if (bCorrect)
                                    {
                                        foreach (nmTaskInfo ti in tasks)
                                        {
                                            // Clears each collected task's computed results and
                                            // each study protocol's outputs. bFullUpdate is then
                                            // set to mark that the task list changed.
                                            ti.ClearCalcResults((nmProjInfoCls)null);
                                        }

                                        foreach (nmParametricTask pit in ptasks)
                                        {
                                            pit.ParamStudioProtocol.ClearOutputs();
                                        }

                                        // очистка выполнена
                                        m_ProjInfo.Tasks.bFullUpdate = true;
                                    }
                                }
                            }

                            #endregion
                        }

                        #endregion
                    }
                }

                if (bCorrect)
                {
                    if (bNewFormula || !bNewFormula & bOldFormula)
                    {
                        #region real changes in formulas and objects

                        // The same formula is written into every task, the selected one included,
                        // so the parameter stays identical across tasks.
                        foreach (nmTaskInfo ti in m_ProjInfo.Tasks)
                        {
                            if (pIn != null)
                            {
                                ti.InParams.Item(iParamIndex).Formula = pIn.Formula;
                            }
                            else if (pSyn != null)
                            {
                                ti.SyntheticParams.Item(iParamIndex).Formula = pSyn.Formula;
                            }
                        }

                        foreach (nmParametricTask pt in m_ProjInfo.ParamStudioTasks)
                        {
                            if (pIn != null)
                            {
                                // For inputs, the study task's parameter is adjusted through
                                // CorrectInParamTypeToFormulaParametricStudy; synthetics get the
                                // formula copied directly.
                                m_ProjInfo.CorrectInParamTypeToFormulaParametricStudy(
                                    pt.Task.InParams.Item(iParamIndex), pIn);
                            }
                            else if (pSyn != null)
                            {
                                pt.Task.SyntheticParams.Item(iParamIndex).Formula = pSyn.Formula;
                            }
                        }

                        if (pIn != null)
                        {
                            m_ProjInfo.SharedSynchronizedTask.InParams.Item(iParamIndex).Formula = pIn.Formula;
                        }
                        else if (pSyn != null)
                        {
                            m_ProjInfo.SharedSynchronizedTask.SyntheticParams.Item(iParamIndex).Formula = pSyn.Formula;
                        }
                        #endregion
                    }
                    // Synthetics are recalculated after every accepted change, including a
                    // constant replaced by a constant, which changes only the selected parameter.
                    m_ProjInfo.RecalcSyntethics();

                }
            }

            // A rejection or cancel at any step puts the old formula back on the edited parameter.
            // Other tasks are only written after all checks pass.
            if (!bCorrect)
            {
                if (pIn != null)
                {
                    pIn.Formula = OldFormula;
                }
                else if (pSyn != null)
                {
                    pSyn.Formula = OldFormula;
                }
            }
            return bCorrect;
        }

    }
}
