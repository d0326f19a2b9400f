/*
 * Handles tab switches and the edits coming from three math-parser editors for input, output and
 * synthetic parameters. When the tab changes, it saves the old tab's grid settings, moves the
 * editors back from the parameters tab, fills the grid for the new tab and sets that tab's help
 * keyword. When an editor reports a new bound, enum list or formula, the handler finds the
 * parameter through the number in column 0 of the per-type grid. It validates the value against
 * the accuracy limits and the initial points, writes it into the task's parameter info and
 * rewrites one grid column. It can then refill the combined parameters view and autosave. Edits to
 * the initial-point grids are checked against the parameter bounds under a reentrancy flag, and
 * small helpers read and write cells in both nmGrid and DataGridView grids.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Data;

using Microsoft.Win32;
using System.Windows.Forms.VisualStyles;
using nmShared;
using nmWinControls;

namespace nmTaskSetting
{
    // Задание параметров оптимизации
    public partial class nmTaskSettingCtl : UserControl, nmShared.IDetailControl
    {
        #region Setting/Info-page

        /// <summary>
        /// Runs on every tab switch. It does nothing while the control is loading or when no task
        /// node is selected, so each branch below can assume a task exists.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The load flag lets tabs be selected during initialization without filling grids or
            // saving settings.
            if (m_b_nmTaskSettingCtl_Load)
            {
                return;
            }

            nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (nmti == null)
            {
                return;
            }
            // Settings are saved for the tab being left, not the new one, before
            // m_tpSelectedTabOld is overwritten below.
            if (m_tpSelectedTabOld != null)
            {
                SaveGridSettings(m_tpSelectedTabOld);
            }

            // переносим редакторы обратно, если переключаемся из вкладки parameters             
            if (m_tpSelectedTabOld == tbpParameters && tabMain.SelectedTab != tbpParameters)
            {
                // On the parameters tab, nmParameters.SetEditors takes the three editors as
                // children. Leaving that tab re-parents them into their definition panels, so the
                // per-type tabs show them again filled and on top.
                pnlDefinitionIn.Controls.Add(nmmpInput);
                nmmpInput.Dock = DockStyle.Fill;
                nmmpInput.BringToFront();
                pnlDefinitionOut.Controls.Add(nmmpOutput);
                nmmpOutput.Dock = DockStyle.Fill;
                nmmpOutput.BringToFront();
                pnlDefinitionSyn.Controls.Add(nmmpSynthetic);
                nmmpSynthetic.Dock = DockStyle.Fill;
                nmmpSynthetic.BringToFront();
            }

            // в m_tpSelectedTabOld запоминаем текущую вкладку
            m_tpSelectedTabOld = tabMain.SelectedTab;


            // Only the selected tab's content is rebuilt, and the help keyword of tabMain follows
            // the grid on that tab.
            if (tbpInput == tabMain.SelectedTab)
            {
                FillGridIn(nmti);
                helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(grdInput));
            }
            else if (tbpResponse == tabMain.SelectedTab)
            {
                FillGridOut(nmti);
                helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(grdOutput));
            }
            else if (tbpSynthetic == tabMain.SelectedTab)
            {
                FillGridSynthetic(nmti);
                helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(grdSynthetic));
            }
            else if (tbpInitialPoints == tabMain.SelectedTab)
            {
                FillInitialPointGrids();
                helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(grdsInitialPoints));
            }
            else if (tbpAlgorithm == tabMain.SelectedTab)
            {
                SetAlgorithmSettings(GetSelectedTaskFromNode(), false);
                SetAlgorithmSignificance(GetSelectedTaskFromNode(), false);
                LoadAlgorithmsDescriptions();
                helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(grdAlgSignificance));
            }
            else if (tbpInfo == tabMain.SelectedTab)
            {
                // The info tab is regenerated from the whole project into the web browser, not
                // from the selected task alone.
                nmProjInfo.nmInfo.Reset(m_ProjInfo, webBrowser);
                helpProvider.SetHelpKeyword(tabMain, helpProvider.GetHelpKeyword(tbpInfo));
            }
            else if (tbpParameters == tabMain.SelectedTab)
            {
                // Fills the combined view first. Its row positions come from the per-type grids'
                // current rows, and an empty grid gives position 0.
                nmParametersFill(nmti);

                // nmmps_OnBoundChangedEvent returns early when the per-type grid has at most one
                // row and reads the parameter number from its ValueArr. Without this fill, edits
                // made on the parameters tab would not reach the task. A grid counts as empty with
                // zero columns or only one row.
                if ((grdInput.ColCount == 0 || grdInput.RowCount <= 1) &&
                    nmti.InParams != null && nmti.InParams.Count > 0)  // если у тебя грид пустой, на вкладке входных параметров почему-то пусто, а вообще-то есть входные параметры, то заполняй грид скорей
                {
                    FillGridIn(nmti);
                }
                if ((grdOutput.ColCount == 0 || grdOutput.RowCount <= 1) &&
                    nmti.OutParams != null && nmti.OutParams.Count > 0)  // аналогии ради, в данном случае хоть ничё не нарушаем
                {
                    FillGridOut(nmti);
                }
                if ((grdSynthetic.ColCount == 0 || grdSynthetic.RowCount <= 1) && 
                    nmti.SyntheticParams != null && nmti.SyntheticParams.Count > 0)
                {
                    FillGridSynthetic(nmti);
                }

                // Moves the three editors into the combined view. The next switch away from this
                // tab puts them back into their panels.
                nmParameters.SetEditors(new Control[] { nmmpInput, nmmpOutput, nmmpSynthetic });
                helpProvider.SetHelpKeyword(nmParameters, "start.htm#node202");
            }

            // Called after every branch, including when the selected tab matches none of them.
            SetCurrentGrid();
        }

        /// <summary>
        /// Builds the input, output and synthetic value arrays for the task and passes them to
        /// nmParameters. With restorePos true, positioning is left to nmParameters. Otherwise the
        /// rows selected in the per-type grids are mirrored and the editors are reloaded.
        /// </summary>
        private void nmParametersFill(nmProjInfo.nmTaskInfo nmti, bool restorePos = false)
        {
            bool bKeepNotUsedParams;
            object[,] data = GetInputNMGridArrayByTask(nmti, out bKeepNotUsedParams);
            object[,] data2 = GetOutputNMGridArrayByTask(nmti, out bKeepNotUsedParams);
            object[,] data3 = GetSynteticNMGridArrayByTask(nmti);
            nmParameters.FillByTaskAndDataArrays(nmti, data, data2, data3, m_ProjInfo, restorePos);

            // The per-type grids hold a 1-based parameter number in column 0 of each row, so
            // subtracting 1 gives the list index. Example: current row number 3 gives index 2. A
            // missing or unreadable number gives -1 - 1 = -2, which is clamped to 0.
            if (!restorePos)
            {
                nmParameters.Positions pos = new nmParameters.Positions(GridParamNumber(grdInput, grdInput.CurrentRowIndex) - 1,
                                                                       GridParamNumber(grdOutput, grdOutput.CurrentRowIndex) - 1,
                                                                       GridParamNumber(grdSynthetic, grdSynthetic.CurrentRowIndex) - 1);
                if (pos.InRowIndex < 0)
                {
                    pos.InRowIndex = 0;
                }
                if (pos.OutRowIndex < 0)
                {
                    pos.OutRowIndex = 0;
                }
                if (pos.SynRowIndex < 0)
                {
                    pos.SynRowIndex = 0;
                }
                // установка позиции синхронизирует редакторы
                nmParameters.Position = pos;

                // Passes column 0, so for the synthetic grid the editor mode switch (columns 4–7)
                // is left unchanged. The row indexes here are 0-based DataGridView rows of
                // nmParameters.
                SetMathBounds(nmParameters.InputGrid, pos.InRowIndex, 0, nmti);
                SetMathBounds(nmParameters.OutputGrid, pos.OutRowIndex, 0, nmti);
                SetMathBounds(nmParameters.SyntheticGrid, pos.SynRowIndex, 0, nmti);
            }
        }

        /// <summary>
        /// Each overload sends a parameter info to the editor for its kind. The dispatching
        /// overload below picks the one to use.
        /// </summary>
        private void SetMathBounds(nmProjInfo.nmInTaskParamInfo p)
        {
            nmmpInput.SetMathBounds(p);
        }

        private void SetMathBounds(nmProjInfo.nmOutTaskParamInfo p)
        {
            nmmpOutput.SetMathBounds(p);
        }

        private void SetMathBounds(nmProjInfo.nmSyntheticTaskParamInfo p)
        {
            nmmpSynthetic.SetMathBounds(p);
        }

        /// <summary>
        /// Reads the parameter number from column 0 of the given row in sender, which may be an
        /// nmGrid or a nmParameters DataGridView, and loads that parameter into the matching
        /// editor. A row with no number gives index -2, and then nothing is loaded.
        /// </summary>
        private void SetMathBounds(object sender, int iRowIndex, int iColIndex, nmProjInfo.nmTaskInfo nmti)
        {
            int iParamIndex = GridParamNumber(sender, iRowIndex) - 1;
            if (iParamIndex >= 0)
            {
                if (IsInputGrid(sender))
                {
                    SetMathBounds(nmti.InParams.Item(iParamIndex));
                }
                else if (IsOutputGrid(sender))
                {
                    SetMathBounds(nmti.OutParams.Item(iParamIndex));
                } else if (IsSyntGrid(sender))
                {
                    // нужно переключить редакторы для синт. параметра
                    if (iColIndex == 4 ||
                       iColIndex == 5)
                    {
                        nmmpSynthetic.CmbModeUIFrml = true;
                    }
                    if(iColIndex == 6 ||
                       iColIndex == 7)
                    {
                        nmmpSynthetic.CmbModeUIFrml = false;
                    }
                    SetMathBounds(nmti.SyntheticParams.Item(iParamIndex));
                }
            }
        }

        private void dgrs_CurrentCellChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Returns true when no initial point falls outside the proposed bounds. Otherwise it shows
        /// an error and returns false, which makes the caller drop the edit. While a node is being
        /// selected it returns false, so nothing is written during selection.
        /// </summary>
        private bool CheckInitialPointValueBoundsOnBoundChangedEvent(nmProjInfo.nmTaskInfo nmti, nmProjInfo.nmTaskParamType nmtptParamType, int iParamIndex, 
            double dblLowerBound, double dblUpperBound, string sBoundsVal)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            bool bLowerInclusive = true, bUpperInclusive = true;

            // определяем, включаются ли границы
            if (nmProjInfo.nmTaskParamType.IN == nmtptParamType)
            {
                bLowerInclusive = nmti.InParams.Item(iParamIndex).Type == nmProjInfo.nmInTaskParamType.INDEPENDENT;
                bUpperInclusive = bLowerInclusive;
            }
            else if (nmProjInfo.nmTaskParamType.OUT == nmtptParamType)
            {
                nmProjInfo.nmOutTaskParamInfo tpi = nmti.OutParams.Item(iParamIndex);
                bLowerInclusive = (nmProjInfo.nmOutTaskParamLimitType.TOPLIMITONLY & tpi.LimitType) > 0;
                bUpperInclusive = (nmProjInfo.nmOutTaskParamLimitType.BOTTOMLIMITONLY & tpi.LimitType) > 0;
            }
            else if(nmProjInfo.nmTaskParamType.SYN == nmtptParamType)
            {
                nmProjInfo.nmSyntheticTaskParamInfo tpi = nmti.SyntheticParams.Item(iParamIndex);
                bLowerInclusive = (nmProjInfo.nmSyntheticTaskParamLimitType.TOPLIMITONLY & tpi.LimitType) > 0;
                bUpperInclusive = (nmProjInfo.nmSyntheticTaskParamLimitType.BOTTOMLIMITONLY & tpi.LimitType) > 0;
            }

            // проверяем и предупреждаем/не предупреждаем

            int iIIPI = nmti.InitialPoints.CheckValueBounds(nmtptParamType, iParamIndex, dblLowerBound, dblUpperBound, bLowerInclusive, bUpperInclusive);

            // A non-negative result is the 0-based index of an initial point outside the bounds.
            // The message shows it 1-based, so index 0 appears as point 1, together with the bound
            // text the user entered.
            if (0 <= iIIPI)
            {
                nmMessageBox.Show(this,
                       String.Format(
                            nmMUI.nmMUISupport.nmTaskSettingCtlCheckInitialPointValueBoundsOnBoundChangedEventErrorText,
                            iIIPI + 1, // индексы начальных точек на копьюторной стороне 0-based
                            sBoundsVal), 
                        nmMUI.nmMUISupport.nmTaskSettingCtlCheckInitialPointValueBoundsOnBoundChangedEventErrorCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                return false;
            }
          
            return true;
        }

        /// <summary>
        /// Delegates to nmTaskParamHelper and returns its message string for one parameter's bound
        /// pair.
        /// </summary>
        private static string CheckMinMaxLimitedToSmallChange(nmProjInfo.nmTaskInfo nmti, string sStringID, int iParamIndex, double dLower, double dUpper)
        {
            return nmProjInfo.nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(nmti, sStringID, iParamIndex, dLower, dUpper);
        }

        /// <summary>
        /// Shows the error with Form.ActiveForm as owner only when bShowError is set. Either way
        /// the result is returned, so callers can run it silently.
        /// </summary>
        public static bool CheckMinMaxLimitedToSmallChange(string sStringID, double dblLower, double dblUpper, double dblAccuracyOfConstraintsObjective, bool bShowError)
        {
            bool bRes = nmProjInfo.nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(dblLower, dblUpper, dblAccuracyOfConstraintsObjective);

            if (!bRes && bShowError)
            {
                nmMessageBox.Show(Form.ActiveForm,
                    String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeText, dblAccuracyOfConstraintsObjective, sStringID),
                    nmMUI.nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return bRes;
        }

        /// <summary>
        /// Checks every parameter of the task through nmTaskParamHelper, with no message box.
        /// </summary>
        public static bool CheckMinMaxLimitedToSmallChange(
            nmProjInfo.nmProjInfoCls projInfo, nmProjInfo.nmTaskInfo nmti)
        {
            return nmProjInfo.nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(projInfo, nmti);
        }

        /// <summary>Проверяет минимальную разность границ некоторого независимого параметра</summary>
        /// <param name="nmti">Задача</param>
        /// <param name="sStringID">Строковый идентификатор параметра</param>
        /// <param name="dLower">Нижняя граница</param>
        /// <param name="dUpper">Верхняя граница</param>
        private static string CheckInputIndependentToSmallChange(nmProjInfo.nmTaskInfo nmti, string sStringID, double dLower, double dUpper)
        {
            return nmProjInfo.nmTaskParamHelper.CheckInputIndependentToSmallChange(nmti, sStringID, dLower, dUpper);
        }
        
        /// <summary>Проверяет минимальную разность границ всех независимых параметров.
        /// </summary>
        public static bool CheckInputIndependentToSmallChange(nmProjInfo.nmProjInfoCls projInfo, nmProjInfo.nmTaskInfo nmti)
        {
            return nmProjInfo.nmTaskParamHelper.CheckInputIndependentToSmallChange(projInfo, nmti);
        }

        /// <summary>
        /// When the limit type changes to TOPBOTTOMLIMIT and the bounds are not at least the
        /// accuracy apart, one bound is moved so the gap becomes twice the accuracy. Example:
        /// bottom 5, top 5.05, accuracy 0.1 gives 5 &gt; 4.95. If the old type had the
        /// BOTTOMLIMITONLY bit, bottom becomes 5.05 - 0.2 = 4.85. Otherwise top becomes 5 + 0.2 =
        /// 5.2.
        /// </summary>
        private void CorrectOnChangeLimitType(nmProjInfo.nmTaskParamLimitType tNew, nmProjInfo.nmTaskParamLimitType tOld,
            double dblAccuracyOfConstraintsObjective, ref double dblLimitBottom, ref double dblLimitTop)
        {
            if (tNew != tOld)
            {
                if (tNew == nmProjInfo.nmTaskParamLimitType.TOPBOTTOMLIMIT)
                {
                    // появились 2 грани, проверить что они правильно идут
                    if (dblLimitBottom > dblLimitTop - dblAccuracyOfConstraintsObjective)
                    {
                        if (nmProjInfo.nmTaskParamLimitType.BOTTOMLIMITONLY == (tOld & nmProjInfo.nmTaskParamLimitType.BOTTOMLIMITONLY))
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
        }
        
        /// <summary>
        /// Receives a committed edit from one of the three editors. sStrVal is the text stored in
        /// the grid, as a bound expression, enum list or formula, and objLower and objUpper are the
        /// numeric bounds. Every validation failure returns before the task or grid is changed.
        /// </summary>
        private void nmmps_OnBoundChangedEvent(object sender, object objLower, object objUpper, string sStrVal)
        {
            if (m_bNodeSelecting)
            {
                return;
            }
            nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (nmti == null)
            {
                return;
            }

            // Pairs the sending editor with its per-type nmGrid and the matching DataGridView in
            // nmParameters. Later steps use both grids.
            DataGridView gridAboutAllParams = null;
            nmGrid.nmGridCtl gridAboutTypeParams = null;
            // дабы не выбивать проверку из-за синт папаметра без наличия такового
            if (nmmpInput == sender)
            {
                gridAboutTypeParams = grdInput;
                gridAboutAllParams = nmParameters.InputGrid;
            }
            else if (nmmpOutput == sender)
            {
                gridAboutTypeParams = grdOutput;
                gridAboutAllParams = nmParameters.OutputGrid;
            }
            else if (nmmpSynthetic == sender)
            {
                gridAboutTypeParams = grdSynthetic;
                gridAboutAllParams = nmParameters.SyntheticGrid;
            }
            // The per-type grid is expected to have exactly one more row than the combined grid. A
            // mismatch is only logged.
            SharedLog.AddToLogAssertIf($"nmTaskSettingsCtl.nmmps_OnBoundChangedEvent. Рассинхронизация кол-ва строк в соответствующей таблице всех параметров ({gridAboutAllParams.RowCount}) и в таблице конкретного типа параметров ({gridAboutTypeParams.RowCount - 1})",
                gridAboutAllParams.RowCount != gridAboutTypeParams.RowCount - 1);

            if (gridAboutTypeParams.RowCount <= 1)
            {
                // пустую строку выбора второй таблицы редактировать нельзя
                return;
            }

            // The combined grid must have a current row, because its index is compared below with
            // the parameter index from the per-type grid.
            if (gridAboutAllParams.RowCount == 0 || gridAboutAllParams.CurrentRow == null)
            {
                SharedLog.AddToLogAssert($"nmTaskSettingsCtl.nmmps_OnBoundChangedEvent. Есть данные в таблице конкретного типа параметров, но почему-то не заполнена соответствующая таблица всех параметров.");
                return;
            }

            // определяем, работаем ли мы с формой параметров
            Control ctlMain = ((Control)sender).Parent;
            for (; ctlMain != null && !(ctlMain is TabPage); ctlMain = ctlMain.Parent)
            {
                ;
            }
            bool bParametersForm = (ctlMain == tbpParameters);

            // узнаем, с каким параметром мы работаем, определив его индекс
            int iParam = (int)((object[,])gridAboutTypeParams.ValueArr)[gridAboutTypeParams.CurrentRowIndex, 0];
            int iParamIndex = ParamFromGridIndex(iParam);

            // эти значения должны быть эквивалентны, проверим, плюс отследим ошибки
            SharedLog.AddToLogAssertIf($"nmTaskSettingsCtl.nmmps_OnBoundChangedEvent. Рассинхронизация индексов выделенного параметра в соответствующей таблице всех параметров ({gridAboutAllParams.CurrentRow.Index}) и в таблице конкретного типа параметров ({iParamIndex})",
                gridAboutAllParams.CurrentRow.Index != iParamIndex);

            // Если задача модифицировалась, то проверяем еще что-то 
            if (!CheckTaskModified())
            {
                return;
            }
   
            // Sender must be an nmMathParserUI. The focus state records whether the edit was
            // committed while typing in the editor, which later moves the selection to the next
            // parameter.
            nmMathParser.nmMathParserUI mparser = (nmMathParser.nmMathParserUI)sender;
            bool bMathPFocused = null != mparser.ActiveControl && mparser.ActiveControl.Focused;
            // The previous value of the flag is kept and restored in finally, so a nested call
            // sees true and the outer call leaves the flag as it found it.
            bool bReentrancedCall = _onBoundChangedEvent_called;
            _onBoundChangedEvent_called = true; // ставим именно здесь, ибо CheckTaskModified бросает событие онбаундченджед
            try
            {
                // A conversion failure here is caught by the outer catch and logged, and nothing
                // is written.
                double dblLimitBottom = Convert.ToDouble(objLower);
                double dblLimitTop = Convert.ToDouble(objUpper);
                // я позволю себе не изобретать велосипед по расчету, изменилось поле или нет,
                // просто передам индекс колонки для грида, чтобы его пересчетать
                int iGridColumnIndex = -1;

                // 3 кейса с UI - параметры как входные, выходные или синтетические
                if (nmmpInput == sender)
                {
                    nmProjInfo.nmInTaskParamInfo ipi = nmti.InParams.Item(iParamIndex);
                    if (ipi == null)
                    {
                        return;
                    }
                    // In bounds mode the input parameter stores numeric bounds. Otherwise sStrVal
                    // is stored as its formula.
                    if (nmmpInput.UIMode == nmMathParser.MathParserUIMode.ModeBEditorT)  // параметры заданы границами
                    {
                        // In enum mode the list text is parsed, the bounds are taken from its
                        // first and last values, and the text is rewritten in normalized form in
                        // both sStrVal and the editor. This path skips the minimum-gap and
                        // initial-point checks. An unparsable list drops the edit.
                        if (nmmpInput.EnumMode && nmmpInput.EnumVisible)
                        {
                            double[] enumValues = nmMathParser.nmMathParserUI.EnumFromString(nmmpInput.EnumText);
                            if (enumValues == null)
                            {
                                return;
                            }
                            ipi.IsEnum = true;
                            ipi.dArrEnumVals = enumValues;
                            dblLimitBottom = enumValues[0];
                            dblLimitTop = enumValues[enumValues.Length - 1];
                            sStrVal = nmMathParser.nmMathParserUI.EnumToString(enumValues);
                            nmmpInput.EnumText = sStrVal;
                        }
                        else                                     // не включен Enum
                        {
                            ipi.IsEnum = false;
                            // A non-empty returned string means the bounds are too close. The
                            // message shows the task's AccuracyOfSolution together with that
                            // string.
                            string sBoundCheckErr = CheckInputIndependentToSmallChange(nmti, m_ProjInfo.GetStringID(ipi), dblLimitBottom, dblLimitTop);
                            if (sBoundCheckErr != "")
                            {
                                nmMessageBox.Show(this,
                                    String.Format(
                                        nmMUI.nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeText,
                                        nmti.AccuracyOfSolution.ToString(),
                                        sBoundCheckErr),
                                    nmMUI.nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeCaption,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                return;
                            }

                            // Bounds are written only after both checks pass, so a rejected edit
                            // leaves the parameter as it was.
                            if (!CheckInitialPointValueBoundsOnBoundChangedEvent(nmti, nmProjInfo.nmTaskParamType.IN, iParamIndex,
                                dblLimitBottom, dblLimitTop, sStrVal))
                            {
                                return;
                            }
                        }
                        ipi.LimitBottom = dblLimitBottom;
                        ipi.LimitTop = dblLimitTop;
                    }
                    else // параметры по формуле у нас
                    {
                        // The new formula is assigned before CheckParamFormula, because the helper
                        // validates the parameter object itself. On any exception the old formula
                        // is put back, so an invalid formula is never kept.
                        string sOldFormula = ipi.Formula;
                        ipi.Formula = sStrVal;
                        try
                        {
                            nmProjInfo.nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmti, ipi);
                        }
                        catch (Exception e)
                        {
                            ipi.Formula = sOldFormula;
                            nmMessageBox.Show(this,
                                String.Format(
                                    nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText,
                                    m_ProjInfo.IdToFileParamName(ipi.RefID),
                                    e.Message), // exceptin - это что-то типо ошибки неверного формата
                               nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Error);
                            return;
                        }
                    }

                    iGridColumnIndex = 7;
                }
                else if (nmmpOutput == sender)
                {
                    nmProjInfo.nmOutTaskParamInfo tpi = nmti.OutParams.Item(iParamIndex);
                    if (tpi == null)
                    {
                        return;
                    }
                    // The minimum-gap check applies only when both limits are active. Single-limit
                    // constraints pass straight to the initial-point check.
                    if (nmProjInfo.nmOutTaskParamLimitType.TOPBOTTOMLIMIT == tpi.LimitType &&
                        !CheckMinMaxLimitedToSmallChange(m_ProjInfo.GetStringID(tpi), dblLimitBottom, dblLimitTop,
                                nmti.AccuracyOfConstraintsObjective, true))
                    {
                        return;
                    }

                    if (!CheckInitialPointValueBoundsOnBoundChangedEvent(nmti, nmProjInfo.nmTaskParamType.OUT, 
                        iParamIndex, dblLimitBottom, dblLimitTop, sStrVal))
                    {
                        return;
                    }

                    // Bounds and the constraint text are stored together, so the grid and the
                    // parameter info hold the same expression.
                    tpi.LimitBottom = dblLimitBottom;
                    tpi.LimitTop = dblLimitTop;
                    tpi.Constraint = sStrVal;

                    iGridColumnIndex = 7;
                }
                else if (nmmpSynthetic == sender)
                {
                    nmProjInfo.nmSyntheticTaskParamInfo tpi = nmti.SyntheticParams.Item(iParamIndex);
                    if (tpi == null)
                    {
                        return;
                    }

                    iGridColumnIndex = nmmpSynthetic.CmbModeUIFrml ? 5 : 7;
                    // The mode flag set in SetMathBounds by the column the user entered decides
                    // whether this edit is a constraint or a formula.
                    if (!nmmpSynthetic.CmbModeUIFrml)
                    {
                        if (nmProjInfo.nmSyntheticTaskParamLimitType.TOPBOTTOMLIMIT == tpi.LimitType &&
                            !CheckMinMaxLimitedToSmallChange(tpi.StringID, dblLimitBottom, dblLimitTop,
                                    nmti.AccuracyOfConstraintsObjective, true))
                        {
                            return;
                        }

                        if (!CheckInitialPointValueBoundsOnBoundChangedEvent(nmti, nmProjInfo.nmTaskParamType.SYN, iParamIndex,
                                dblLimitBottom, dblLimitTop, sStrVal))
                        {
                            return;
                        }

                        tpi.LimitBottom = dblLimitBottom;
                        tpi.LimitTop = dblLimitTop;
                        tpi.Constraint = sStrVal;
                    }
                    else
                    {
                        // Same pattern as for input formulas. The old formula is restored if
                        // CheckParamFormula throws.
                        string sOldFormula = tpi.Formula;
                        tpi.Formula = sStrVal;
                        try
                        {
                            nmProjInfo.nmTaskParamHelper.CheckParamFormula(m_ProjInfo, nmti, tpi);
                        }
                        catch (Exception e)
                        {
                            tpi.Formula = sOldFormula;
                            nmMessageBox.Show(this,
                                String.Format(
                                    nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText,
                                    tpi.Name,
                                    e.Message), // exceptin - это что-то типо ошибки неверного формата
                               nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption,
                               MessageBoxButtons.OK,
                               MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
                else
                {
                    SharedLog.AddToLogAssert($"nmTaskInfoCtl.nmmps_OnBoundChangedEvent: а кто это в sender-е?");
                    return;
                }

                // Запоминаем значение Redraw, и перерисовываем грид только в одной колонке, либо целиком
                bool bRedraw = gridAboutTypeParams.Redraw;
                gridAboutTypeParams.Redraw = false;

                try
                {
                    // устанавливаем значение в грид, пересчитываем только одну ячейку, обновляем отображение грида
                    int iRowIndex = -1;
                    int iColumnIndex = -1;

                    // индекс изменяемой строки вычисляется с учетом сортировки грида
                    if (gridAboutTypeParams.HeaderOrientation == nmGridHeaderOrientation.HORIZ_HEADERS_LEFT)
                    {
                        // заголовок грида сверху - надо выяснить, какая из колонок менялась
                        iColumnIndex = iGridColumnIndex;
                        iRowIndex = gridAboutTypeParams.CurrentRowIndex;
                    }
                    else
                    {
                        // заголовок грида слева - надо выяснить, какая из строк менялась
                        iColumnIndex = iGridColumnIndex;
                        iRowIndex = gridAboutTypeParams.ArrFromVisibleColIndex(gridAboutTypeParams.CurrentRowIndex);
                    }

                    // обновляем значение, которое мы отцепили DataGridView'ом
                    ((object[,])gridAboutTypeParams.ValueArr)[iRowIndex, iColumnIndex] = sStrVal;
                    // пересчитываем грид
                    gridAboutTypeParams.InitGridCol(iColumnIndex);
                    gridAboutTypeParams.Resort();
                    ProjInfoChangedInternal(false);

                    // если после редактирования вышли по энтеру или стрелкам - переходим на следующий параметр
                    if (gridAboutTypeParams.RowCount > 0)
                    {
                        // When the edit was committed from inside the editor, the selection moves
                        // one row down and scrolls with it. On the last row it wraps to row 1, the
                        // first data row after the non-editable row 0. grds_CellEnter then loads
                        // that row into the editor.
                        if (bMathPFocused)
                        {
                            System.Drawing.Point pos = gridAboutTypeParams.GridCurPosGet();
                            if (gridAboutTypeParams.CurrentRowIndex < gridAboutTypeParams.RowCount - 1)
                            {
                                pos.X += 1;
                                gridAboutTypeParams.GridCurPosSet(pos);
                                pos = gridAboutTypeParams.GridCurScrollPosGet();
                                pos.X += 1;
                                gridAboutTypeParams.GridCurScrollPosSet(pos);
                            }
                            else
                            {
                                pos.X = 1;
                                gridAboutTypeParams.GridCurPosSet(pos);
                                gridAboutTypeParams.GridCurScrollPosSet(pos);
                            }

                            grds_CellEnter(gridAboutTypeParams, pos.X, pos.Y, gridAboutTypeParams.CurrentValue);

                            // после того, как Resort все перерисует, текущая ячейка грида пропадет из
                            // поля зрения, а поля с редактированием - его надо будет выбрать снова
                            ((nmMathParser.nmMathParserUI)sender).RestoreEditorFocus();
                        }
                    }
                }
                catch (Exception excOn) // эта штука не нужна, но пусть будет, мешапы вдруг начнут по-другому вызываться
                {
                    SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent", excOn, true);
                }

                // Восстанавливаем значение Redraw, под которымни случайно оставлять нельзя
                gridAboutTypeParams.Redraw = bRedraw;

                // Расставляет маркеры на параметрах оптимизации и контроля
                ParamArrowsMove();

                // обновляем параметры - на случай сложного редактирования нескольких их зависимостью друг от друга,
                // мы будем это же делать и на tabMain_SelectedIndexChanged, когда переходим обратно на вкладку параметров
                if (gridAboutTypeParams.RowCount > 0 && bParametersForm && bMathPFocused)
                {
                    try
                    {
                        nmParametersFill(nmti);
                    } catch (Exception exP)
                    {
                        nmShared.SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent: nmParametersFill.", exP, true);
                    }
                }

                nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            }
            catch (Exception exO) // эта штука не нужна, но пусть будет, мешапы вдруг начнут по-другому вызываться
            {
                nmShared.SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent 2", exO, true);
            }
            finally
            {
                // Restores the saved reentrancy state on every exit, including the early returns
                // inside the try.
                _onBoundChangedEvent_called = bReentrancedCall;
            }
        }

        /// <summary>
        /// Validates one edited cell of the initial-point grids and returns false to reject it.
        /// Synthetic values are never checked. The output-parameter warning is shown once per
        /// control instance, because the flag is never reset here.
        /// </summary>
        private bool grdsInitialPoints_BeforeRowEditEnd_Internal(object sender, int iRowIndex, int iColIndex, object objValOld, object objValNew)
        {
            if (sender == grdsInitialPoints.SynParamsGrid)
            {
                // синтетические параметры не проверяем
                return true;
            }

            if (sender == grdsInitialPoints.OutParamsGrid && !_initialPointEditOutParamWarningShown)
            {
                nmMessageBox.Show(this,
                    "Внимание! Убедитесь, что вводимые выходные параметры соответствуют результатам " +
                    "расчета для соответствующих входных параметров." +
                    "Некорректный ввод выходных параметров может привести к неправильному решению задачи " +
                    "оптимизации!",
                   nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption,
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Exclamation);

                _initialPointEditOutParamWarningShown = true;
            }

            // An empty or null value is always accepted, so clearing a cell needs no check.
            if (objValNew == null || objValNew is string && String.IsNullOrEmpty((string)objValNew))
            {
                return true;
            }

            // The task comes from m_ProjInfo.Tasks.SelectedTask. Column c maps to parameter index
            // c - 1, so column 3 is parameter 2, and the column number itself appears in the
            // messages.
            nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
            if (!nmShared.nmConverter.CanConvertToDouble(objValNew , false))
            {
                // Any grid other than the input grid is treated as the output grid here. The
                // synthetic grid has already returned above.
                uint iID = sender == grdsInitialPoints.InParamsGrid ? nmti.InParams.Item(iColIndex - 1).RefID :
                    nmti.OutParams.Item(iColIndex - 1).RefID;

                nmMessageBox.Show(this,
                    String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndConvertErrorText,
                        m_ProjInfo.IdToFileParamName(iID), iColIndex),
                    nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

            if (sender == grdsInitialPoints.InParamsGrid)
            {
                nmProjInfo.nmInTaskParamInfo ipi = nmti.InParams.Item(iColIndex - 1);

                double dblValNew = Convert.ToDouble(objValNew);
                // Grid row r corresponds to protocol entry r - 1, and that point's input values go
                // along with the new value. A DEPENDENT parameter's error shows its formula, an
                // independent one's shows its bounds.
                if (!TaskParamValueCheckBounds(nmti, dblValNew, ipi, (object[])grdsInitialPoints.Protocol[iRowIndex - 1].InParams))
                {
                    if (nmProjInfo.nmInTaskParamType.DEPENDENT == ipi.Type)
                    {
                        nmMessageBox.Show(this,
                            String.Format(
                                nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndDependentBoundsCheckErrorText,
                                m_ProjInfo.IdToFileParamName(ipi.RefID), iColIndex, ipi.Formula),
                            nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                    else
                    {
                        nmMessageBox.Show(this,
                            String.Format(
                                nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndIndependentBoundsCheckErrorText,
                                m_ProjInfo.IdToFileParamName(ipi.RefID), iColIndex, ipi.LimitBottom, ipi.LimitTop),
                            nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }

                    return false;
                }
            }
            else if (sender == grdsInitialPoints.OutParamsGrid)
            {
                nmProjInfo.nmOutTaskParamInfo tpi = nmti.OutParams.Item(iColIndex - 1);

                double dblValNew = Convert.ToDouble(objValNew);
                if (!TaskParamValueCheckBounds(nmti, dblValNew, tpi))
                {
                    nmMessageBox.Show(this,
                        "Введенное значение параметра находится за пределами границ, обусловленных настройками задачи.",
                        nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Entry point for the grid's edit-end callback. It rejects the edit while a node is being
        /// selected or while a check is already running. Any exception from the check is swallowed
        /// and leaves bRes false, so the edit is rejected. objValNew is passed on but never
        /// replaced.
        /// </summary>
        private bool grdsInitialPoints_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            // повторный вход во время проверки не допускается
            if (b_grdsInitialPoints_BeforeRowEditEnd)
            {
                return false;
            }
            b_grdsInitialPoints_BeforeRowEditEnd = true;
            bool bRes = false;
            try
            {
                bRes = grdsInitialPoints_BeforeRowEditEnd_Internal(sender, iRowIndex, iColIndex, objValOld, objValNew);
            }
            catch(Exception)
            { }
            b_grdsInitialPoints_BeforeRowEditEnd = false;

            return bRes;
        }

        /// <summary>
        /// Rejects a new initial point only when the input grid's RowCount is strictly above the
        /// limit. With a limit of 10, a grid of 10 rows still accepts an add and 11 rows does not.
        /// </summary>
        private bool grdsInitialPoints_BeforeRowAdd(object sender)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            if (nmMUI.nmProjLimit.iNumberOfInitialPointsMax < grdsInitialPoints.InParamsGrid.RowCount)
            {
                nmMessageBox.Show(this,  
                    nmSharedConst.nmProjLimitMsg.sErr_NumberOfInitialPointsMax,
                    nmMUI.nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
                       
        #endregion setting/info-page

        #region ....
        #region UTILS

        /// <summary>
        /// Each of these three tests matches a sender against both the per-type nmGrid and the
        /// nmParameters DataGridView of the same kind, so handlers work for either view.
        /// </summary>
        private bool IsInputGrid(object sender)
        {
            if (sender is nmGrid.nmGridCtl && grdInput == (nmGrid.nmGridCtl)sender)
            {
                return true;
            }
            else if ((sender is DataGridView) && nmParameters.IsInputGrid((DataGridView)sender))
            {
                return true;
            }
            return false;
        }
        private bool IsOutputGrid(object sender)
        {
            if (sender is nmGrid.nmGridCtl && grdOutput == (nmGrid.nmGridCtl)sender)
            {
                return true;
            }
            else if ((sender is DataGridView) && nmParameters.IsOutputGrid((DataGridView)sender))
            {
                return true;
            }
            return false;
        }
        private bool IsSyntGrid(object sender)
        {
            if (sender is nmGrid.nmGridCtl && grdSynthetic == (nmGrid.nmGridCtl)sender)
            {
                return true;
            }
            else if ((sender is DataGridView) && nmParameters.IsSyntheticGrid((DataGridView)sender))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For nmGrid, the data rows start at index 1 in ValueArr, and row 0 is never returned. For
        /// DataGridView, rows are 0-based. An out-of-range row yields null, but the column index is
        /// not checked.
        /// </summary>
        private object GetValFromIOSOorNetGrid(object grid, int rowIndex, int colIndex)
        {
            SharedLog.AddToLogAssertIf("GetValFromIOSOorNetGrid: грид должен быть задан.", grid == null);
            if (grid is nmGrid.nmGridCtl)
            {
                if (rowIndex < 1 || rowIndex >= (int)((nmGrid.nmGridCtl)grid).RowCount)
                {
                    return null;
                }
                return (((object[,])((nmGrid.nmGridCtl)grid).ValueArr)[rowIndex, colIndex]);
            }
            else if (grid is DataGridView)
            {
                DataGridView dgv = (DataGridView)grid;
                if (rowIndex < 0 || rowIndex >= dgv.RowCount)
                {
                    return null;
                }
                return dgv.Rows[rowIndex].Cells[colIndex].Value;
            }
            return null;
        }

        /// <summary>
        /// Writes to the same storage the reader uses but has no range check, so indexes must
        /// already be valid for that grid kind.
        /// </summary>
        private void SetVal2IOSOorNetGrid(object grid, int rowIndex, int colIndex, object value)
        {
            if (grid is nmGrid.nmGridCtl)
            {
                ((object[,])((nmGrid.nmGridCtl)grid).ValueArr)[rowIndex, colIndex] = value;
            }
            else if (grid is DataGridView)
            {
                ((DataGridView)grid).Rows[rowIndex].Cells[colIndex].Value = value;
            }
        }

        /// <summary>
        /// Returns the 1-based parameter number stored in column 0 of the row, or -1 when the row
        /// is out of range or the cell is not convertible to int. Every caller subtracts 1, so a
        /// missing number becomes -2.
        /// </summary>
        private int GridParamNumber(object grid, int rowIndex)
        {
            object val = GetValFromIOSOorNetGrid(grid, rowIndex, 0);
            if (val == null)
            {
                return -1;
            }
            try
            {
                return Convert.ToInt32(val);
            }
            catch (Exception exc)
            {
                // A failed conversion is logged with the row and raw value instead of being
                // thrown, so callers only see -1.
                SharedLog.AddToLog($"GridParamNumber. Предполагалось, что в ячейке с номером параметра в строке {rowIndex} будет значение, конвертируемое в integer. А там вот это: {val}", exc, true);
                return -1;
            }
        }
        #endregion utils
        #endregion local functions
    }
}
