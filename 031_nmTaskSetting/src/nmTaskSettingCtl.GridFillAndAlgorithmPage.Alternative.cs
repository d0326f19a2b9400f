/*
 * Fills the input, output and synthetic parameter grids of the task settings control from the
 * selected task, rebuilds the page when a task is picked in the tree, and writes algorithm limits,
 * accuracies, the Pareto point count and significance values back into that task. Each
 * Get*NMGridArrayByTask method builds an object[,] of rows, and the matching Fill* method adds
 * those rows to its grid. The Fill* method then restores the remembered row from
 * nmParameters.Position and passes that row's parameter to SetMathBounds. The value-changed
 * handlers share guard flags such as m_bNodeSelecting and m_bSetAlgorithmSignificanceRuning, so
 * that values the code itself pushes into controls are not written back into the task. Accepted
 * edits in these handlers end with ProjInfoChangedInternal(false). LoadAlgorithmsDescriptions
 * merges the built-in optimizer configs with per-folder algorithm_config.dat files into the
 * algorithm combo box and makes sure each one exists in the task's algorithm list.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using nmProjInfo;
using nmGrid;
using nmGridProtocol;
using nmShared;
using nmWinControls;
using nmMUI;
using nmMathParser;
using nmSharedConst;
using nmProjSettings;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
    {
        /// <summary>
        /// Builds one nine-column row per input parameter: 0 is the 1-based ordinal, 1 the string
        /// ID, 2 the file parameter name, 3 a one-line description, 4 the model name, 5 the value
        /// type, 6 the parameter type, 7 the formula, enum list or bounds, and 8 the default.
        /// colDescIsEmpty stays true only when every description is null or whitespace, and callers
        /// use it to hide column 3.
        /// </summary>
        private object[,] GetInputNMGridArrayByTask(nmTaskInfo nmti, out bool colDescIsEmpty)
        {
            colDescIsEmpty = true;
            object[,] values = new object[nmti.InParams.Count, 9];
            foreach (nmInTaskParamInfo param in nmti.InParams)
            {
                nmModelInfo mi = m_ProjInfo.IdToModel(param.RefID);
                nmFileParamInfo fpi = m_ProjInfo.IdToFileParam(param.RefID);

                // The row position is the parameter's position in InParams, so grid row order
                // follows list order, and column 0 repeats it as a 1-based number.
                int ind = nmti.InParams.IndexOf(param);
                string id = m_ProjInfo.GetStringID(param);
                values[ind, 0] = ind + 1;
                values[ind, 1] = id;
                values[ind, 4] = ModelFromParamRefID(param.RefID).Name;
                values[ind, 2] = m_ProjInfo.IdToFileParamName(param.RefID);
                // Newlines in the description are replaced with spaces so that a multi-line
                // description fits in a single grid cell.
                values[ind, 3] = nmProjInfo.nmTaskInfo.GetParamDesc(m_ProjInfo, param.RefID, 64, false).Replace('\n', ' ');
                if (!string.IsNullOrWhiteSpace((string)values[ind, 3]))
                {
                    colDescIsEmpty = false;
                }
                // Value type is decided in this order: the loop model's iterator parameter is
                // "Integer"; a system-variable link or a parameter of a Python or IronPython model
                // takes its format from FormatFromParamRefID; anything else is "Float". For
                // example, a Python model's parameter that is not a loop iterator gets its
                // looked-up format, not "Float".
                values[ind, 5] = ((mi.ModelTypeGuid == nmModelTypeGuides.Loop && param.RefID == mi.LoopIteratorParam.ID) ? "Integer" : ((nmFileParamLinkType.SyStemVariable == fpi.LinkType || mi.ModelTypeGuid == nmModelTypeGuides.PYTHONModel || mi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel) ? FormatFromParamRefID(param.RefID) : "Float"));
                values[ind, 6] = nmEnumHelper.StringFromInTaskParamType(param.Type);
                // For Link parameters, column 7 shows the formula, or "Текущее" for the loop
                // iterator. Otherwise it shows the enum values when IsEnum is set, or the bounds
                // formatted with the Fixed limit type.
                values[ind, 7] = (nmInTaskParamType.Link == param.Type) ?
                    ((mi.ModelTypeGuid == nmModelTypeGuides.Loop && param.RefID == mi.LoopIteratorParam.ID) ? "Текущее" : param.Formula) :
                    ((param.IsEnum) ? nmMathParserUI.EnumToString(param.dArrEnumVals) :
                        nmMathParserUI.BoundsToString(id, param.LimitBottom, param.LimitTop, nmTaskParamLimitType.Fixed, this));
                values[ind, 8] = nmConverter.DefaultToCellValue(fpi.defaultValue);
            }
            return values;
        }

        /// <summary>
        /// Moves the grid cursor to rowIndex and keeps the current column; Point is built as (row,
        /// column). Indices outside 1..RowCount are ignored. Callers pass a stored Position index
        /// plus one, so a stored -1 becomes 0 and leaves the cursor where it is.
        /// </summary>
        private void SetGridCurentRow(nmGridCtl grd, int rowIndex, bool scroll = true)
        {
            if (rowIndex < 1 || rowIndex > grd.RowCount) return;

            var cellPos = new Point(rowIndex, grd.CurrentColumnIndex);
            grd.GridCurPosSet(cellPos);
            if (scroll)
                grd.GridCurScrollPosSet(cellPos);
        }

        /// <summary>
        /// Refills the input grid for the task. When nmti is null the grid is only cleared; the
        /// method returns before redraw is switched off, so nothing needs restoring.
        /// </summary>
        private void FillGridIn(nmTaskInfo nmti)
        {
            // The column array is taken before Clear and written back in finally, which also
            // carries the column 3 visibility set below.
            var columnArr = grdInput.ColumnArr;
            grdInput.Clear(false);
            if (nmti == null)
                return;
            // Redraw stays off while rows are added; finally turns it back on even if filling
            // throws.
            grdInput.Redraw = false;
            try
            {
                bool colDescIsEmpty = true;
                if (nmti.InParams.Count > 0)
                {
                    var values = GetInputNMGridArrayByTask(nmti, out colDescIsEmpty);

                    grdInput.ValueArrAddRange(values);
                    SetGridCurentRow(grdInput, this.nmParameters.Position.InRowIndex + 1);
                }

                // With no input parameters colDescIsEmpty keeps its initial true, so the
                // description column is hidden.
                columnArr[3].Visible = !colDescIsEmpty;
                if (grdInput.CurrentRowIndex > 0)
                {
                    // Column 0 holds the 1-based ordinal, so subtracting one gives the InParams
                    // index. For example, a current row showing 3 selects InParams.Item(2) for the
                    // math bounds editor.
                    int curpos = (int)((object[,])grdInput.ValueArr)[grdInput.CurrentRowIndex, 0] - 1;
                    SetMathBounds(nmti.InParams.Item(curpos));
                }
                else
                    SetMathBounds((nmInTaskParamInfo)null);
            }
            finally
            {
                grdInput.ColumnArr = columnArr;
                grdInput.Redraw = true;
            }
        }

        /// <summary>
        /// Same layout as the input array, but columns 5–7 hold the output type, its limit type,
        /// and bounds formatted with the parameter's own limit type instead of Fixed.
        /// </summary>
        object[,] GetOutputNMGridArrayByTask(nmTaskInfo nmti, out bool colDescIsEmpty)
        {
            colDescIsEmpty = true; //description не заполнен

            object[,] values = new object[nmti.OutParams.Count, 9];
            foreach (nmOutTaskParamInfo param in nmti.OutParams)
            {
                int ind = nmti.OutParams.IndexOf(param);
                nmFileParamInfo fpi = m_ProjInfo.IdToFileParam(param.RefID);
                string id = m_ProjInfo.GetStringID(param);
                values[ind, 0] = ind + 1;
                values[ind, 1] = id;
                values[ind, 4] = ModelFromParamRefID(param.RefID).Name;
                values[ind, 2] = m_ProjInfo.IdToFileParamName(param.RefID);
                values[ind, 3] = nmTaskInfo.GetParamDesc(m_ProjInfo, param.RefID, 64, false).Replace('\n', ' ');
                if (!string.IsNullOrWhiteSpace((string)values[ind, 3]))
                {
                    colDescIsEmpty = false;
                }
                values[ind, 5] = nmEnumHelper.StringFromOutTaskParamType(param.Type);
                values[ind, 6] = nmEnumHelper.StringFromOutTaskParamLimitType(param.LimitType);
                values[ind, 7] = nmMathParserUI.BoundsToString(id, param.LimitBottom, param.LimitTop, param.LimitType, this);
                values[ind, 8] = nmConverter.DefaultToCellValue(fpi.defaultValue);
            }
            return values;
        }

        /// <summary>
        /// Refills the output grid the same way FillGridIn does, then re-lays out the grid and
        /// moves the parameter arrows once redraw is back on.
        /// </summary>
        private void FillGridOut(nmTaskInfo nmti)
        {
            var columnArr = grdOutput.ColumnArr;
            grdOutput.Clear(false);
            if (nmti == null)
                return;
            grdOutput.Redraw = false;
            try
            {
                // Starts as false, unlike the input grid, so when there are no output parameters
                // the description column stays visible.
                bool colDescIsEmpty = false;
                if (nmti.OutParams.Count > 0)
                {
                    object[,] values = GetOutputNMGridArrayByTask(nmti, out colDescIsEmpty);

                    grdOutput.ValueArrAddRange(values);
                    SetGridCurentRow(grdOutput, this.nmParameters.Position.OutRowIndex + 1);
                }

                columnArr[3].Visible = !colDescIsEmpty;
                if (grdOutput.CurrentRowIndex > 0)
                {
                    int curpos = (int)((object[,])grdOutput.ValueArr)[grdOutput.CurrentRowIndex, 0] - 1;
                    SetMathBounds(nmti.OutParams.Item(curpos));
                }
                else
                    SetMathBounds((nmOutTaskParamInfo)null);
            }
            finally
            {
                grdOutput.ColumnArr = columnArr;
                grdOutput.Redraw = true;
                // при изменении группы или строки в гриде параметров переразмещаем колонки
                grdOutput.InitGrid();
                ParamArrowsMove();
            }
        }

        /// <summary>
        /// Builds eight-column rows straight from each synthetic parameter's own fields: ordinal,
        /// ID, name, description, type, formula, limit type and bounds. No description check is
        /// made, so the synthetic grid has no column that gets hidden.
        /// </summary>
        object[,] GetSynteticNMGridArrayByTask(nmTaskInfo nmti)
        {
            object[,] values = new object[nmti.SyntheticParams.Count, 8];
            foreach (nmSyntheticTaskParamInfo param in nmti.SyntheticParams)
            {
                int ind = nmti.SyntheticParams.IndexOf(param);
                string id = param.StringID;
                values[ind, 0] = ind + 1;
                values[ind, 1] = id;
                values[ind, 2] = param.Name;
                values[ind, 3] = param.Description;
                values[ind, 6] = nmEnumHelper.StringFromSyntheticTaskParamLimitType(param.LimitType);
                values[ind, 5] = param.Formula;
                values[ind, 4] = nmEnumHelper.StringFromSyntheticTaskParamType(param.Type);
                values[ind, 7] = nmMathParserUI.BoundsToString(id, param.LimitBottom, param.LimitTop, param.LimitType, this);
            }

            return values;
        }

        private void FillGridSynthetic(nmTaskInfo nmti)
        {
            // Unlike the input and output grids, the column array is not saved and restored around
            // Clear here.
            grdSynthetic.Clear(false);
            if (nmti == null)
                return;

            grdSynthetic.Redraw = false;
            try
            {
                if (nmti.SyntheticParams.Count > 0)
                {
                    object[,] values = GetSynteticNMGridArrayByTask(nmti);
                    grdSynthetic.ValueArrAddRange(values);
                    SetGridCurentRow(grdSynthetic, this.nmParameters.Position.SynRowIndex + 1);
                }

                // Besides a current row, this also needs CurrentRowIndex to be below RowCount; in
                // any other case the synthetic bounds editor is cleared.
                if (grdSynthetic.CurrentRowIndex > 0 && grdSynthetic.RowCount > grdSynthetic.CurrentRowIndex)
                {
                    int curpos = (int)((object[,])grdSynthetic.ValueArr)[grdSynthetic.CurrentRowIndex, 0] - 1;
                    SetMathBounds(nmti.SyntheticParams.Item(curpos));
                }
                else
                    SetMathBounds((nmSyntheticTaskParamInfo)null);
            }
            finally
            {
                grdSynthetic.Redraw = true;
                //при изменении группы или строки в гриде параметров переразмещаем колонки
                grdSynthetic.InitGrid();
                ParamArrowsMove();
            }
        }

        /// <summary>
        /// Shows the initial-points tab at position 3 only while the task's current algorithm is
        /// IOSO, and removes it otherwise. The Contains checks keep the page from being inserted
        /// twice or removed when it is absent. A null task or algorithm list leaves the tabs as
        /// they are.
        /// </summary>
        private void VisibleInitialPoints(nmTaskInfo nmti)
        {
            if (nmti == null || nmti.Algorithms == null)
                return;
            if (nmti.Algorithms.CurrentAlgID == nmTaskAlgorithms.IOSOAlgID)
            {
                if (!tabMain.TabPages.Contains(this.tbpInitialPoints))
                    tabMain.TabPages.Insert(3, this.tbpInitialPoints);
            }
            else
            {
                if (tabMain.TabPages.Contains(this.tbpInitialPoints))
                    tabMain.TabPages.Remove(this.tbpInitialPoints);
            }
        }

        /// <summary>
        /// Rebuilds the page for the task selected in the tree. Drawing is suspended and the
        /// node-selecting flag is raised, so value-changed handlers ignore the control updates made
        /// here. If the selection points to a different task, the project's Selected index moves
        /// first, then synthetics are recalculated and listeners are told. On every exit path,
        /// finally clears the flags, restores drawing and, only when a task was assigned, raises
        /// NewTaskSelected.
        /// </summary>
        private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (nmProjInfoCls.ProjClosing) return;
            bool isAssignProjectTask = false;
            m_RedrawDriver.SetRedraw(false);
            //Устанавливаем признак что окончательную подготовку сделает trvMain_AfterSelect
            SetNodeSelecting(true);
            try
            {
                // Grid settings are saved before the selection changes, so they are stored under
                // the task that was shown.
                SaveCurrentGridSettings();
                m_btrvMain_AfterSelect = true;
                nmTaskInfo ti = GetSelectedTaskFromNode();
                if (m_ProjInfo != null && m_ProjInfo.Tasks.IndexOf(ti) != m_ProjInfo.Tasks.Selected)
                {
                    // The Selected index is updated before RecalcSelectedTaskSyntetics and
                    // VisibleInitialPoints, because both work on the newly selected task.
                    m_ProjInfo.Tasks.Selected = m_ProjInfo.Tasks.IndexOf(ti);
                    m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);
                    VisibleInitialPoints(m_ProjInfo.Tasks.SelectedTask);
                    //оповещаем визард о смене выбранной задачи ProjectChanged не достаточно. ВАЖНО что именно этот метод.
                    this.ProjInfoChangedInternal(true);
                    isAssignProjectTask = true;
                }
                ParamArrowsRecreate(false);

                //Применение настроек протокола расширенного и протокола расширенного с отфильтроваными точками во вкладке "Начальные точки".
                if (ti != null)
                {
                    cbxInitPointProtocolFullFiltered.Checked = ti.InitialPoints.bFullProtocolFilter;
                }

                // With no task the tabs are disabled and hidden. The return below still passes
                // through finally, so drawing and the flags are restored.
                var enableControls = (ti != null);
                tabMain.Enabled = enableControls;
                tabMain.Visible = enableControls;
                if (!enableControls)
                    return;

                // When the same task is selected again and both grids already have more than one
                // row, a task still compatible with nmParameters needs no rebuild. An incompatible
                // one is treated as newly assigned, so NewTaskSelected is raised at the end.
                if (!isAssignProjectTask && grdInput.RowCount > 1 && grdOutput.RowCount > 1)
                {
                    if (this.nmParameters.IsTaskCompatible(ti))
                        return;
                    else isAssignProjectTask = true;
                }

                grdInputSetColumns();
                grdOutputSetColumns();
                grdSyntheticSetColumns();
                grdAlgSignificanceSetColumns();

                //устанавливаем значения на закладке математического парсера
                this.MathParsersTaskInfoReset();
                //убираем грид начальных точек, чтобы не перерисовывался
                this.grdsInitialPoints.Visible = false;
                //грид с оптимальными значениями по умолчанию выключен.
                this.grdsProtocol.Visible = false;

                grdsInitialPoints.ReIninitGrids();
                grdsProtocol.ReIninitGrids();

                // Called directly with null event args to refill whichever tab is currently
                // selected.
                tabMain_SelectedIndexChanged(this.tabMain, null);
                //немного медленнее чем this.tabMain_SelectedIndexChanged(this.tabMain, null); но позволяет убрать arrow значения и для алгоритмов
                ParamArrowsUpdate();

                //делаем грид начальных точек снова видныйм
                this.grdsInitialPoints.Visible = true;

                //включение грида
                this.grdsProtocol.Visible = true;
            }
            catch (Exception ex)
            {
                // Any failure while rebuilding is shown to the user; the message text is followed
                // by the exception message and a closing quote.
                nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtltrvMain_AfterSelectFillTableErrorText + ex.Message + "\"", nmMUISupport.nmTaskSettingCtltrvMain_AfterSelectFillTableErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                SetNodeSelecting(false);
                m_RedrawDriver.SetRedraw(true);
                try
                {
                    //если задача была назначена извещаем подчиненные окна о смене выбранной задачи
                    if (isAssignProjectTask && m_ProjInfo != null && m_ProjInfo.Tasks.SelectedExists)
                        RaiseOnControlMessage(iosoControlMessage.NewTaskSelected, m_ProjInfo.Tasks.SelectedTask);
                }
                catch (Exception ex)
                {
                    nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.trvMain_AfterSelect", ex, true);
                }
                finally
                {
                    m_btrvMain_AfterSelect = false;
                }
            }
        }

        /// <summary>
        /// After the user confirms with OK and CheckTaskModified allows the change, algorithm
        /// settings are applied again to the selected task with the second argument true, and the
        /// project is marked changed.
        /// </summary>
        private void pbAlgDefaultTop_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK != nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlpbAlgDefaultTop_ClickText,
            nmMUI.nmMUISupport.nmTaskSettingCtlpbAlgDefaultTop_ClickCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return;
            if (!CheckTaskModified()) return;
            SetAlgorithmSettings(this.GetSelectedTaskFromNode(), true);
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Same confirm-then-check sequence as the button above, but it re-applies significance
        /// values through SetAlgorithmSignificance.
        /// </summary>
        private void nudAlgDefaultSign_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK != nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgDefaultSign_ClickText,
            nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgDefaultSign_ClickCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return;
            if (!CheckTaskModified()) return;
            SetAlgorithmSignificance(this.GetSelectedTaskFromNode(), true);
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Keeps the minute spinner consistent with the total time limit. When the whole limit is
        /// over MinimimMinutes, its minimum drops to 0, so minutes may be zero while days or hours
        /// carry the time. Otherwise the value and the minimum are both raised to MinimimMinutes.
        /// For example, 0 days and 0 hours with minutes below that limit pushes the minutes up to
        /// it.
        /// </summary>
        private void CorrectDate()
        {
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            if (nmTI.ExecLimit.AsTimeSpan.TotalMinutes > iosoTaskLimits.MinimimMinutes)
            {
                if (this.nudAlgMaxTimeMinute.Minimum != 0) this.nudAlgMaxTimeMinute.Minimum = 0;
            }
            else
            {
                // Value is raised before Minimum. Value is then already at the new floor when
                // Minimum changes, and NumericUpDown rejects a Value below its Minimum.
                if (this.nudAlgMaxTimeMinute.Value < (decimal)iosoTaskLimits.MinimimMinutes)
                    this.nudAlgMaxTimeMinute.Value = (decimal)iosoTaskLimits.MinimimMinutes;

                if (this.nudAlgMaxTimeMinute.Minimum < (decimal)iosoTaskLimits.MinimimMinutes)
                    this.nudAlgMaxTimeMinute.Minimum = (decimal)iosoTaskLimits.MinimimMinutes;
            }
        }

        /// <summary>
        /// Writes the day part of the execution limit, then re-checks the minute floor, since the
        /// total time has changed. Ignored while a tree node is being selected.
        /// </summary>
        private void nudAlgMaxTimeDay_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting) return;
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            nmTI.ExecLimit.Days = (int)nudAlgMaxTimeDay.Value;
            CorrectDate();
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Same as the day handler, for the hour part of the execution limit.
        /// </summary>
        private void nudAlgMaxTimeHr_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting) return;
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            nmTI.ExecLimit.Hours = (int)nudAlgMaxTimeHr.Value;
            CorrectDate();
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Same as the day handler, for the minute part. CorrectDate may raise the value just
        /// written.
        /// </summary>
        private void nudAlgMaxTimeMinute_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting) return;
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            nmTI.ExecLimit.Minutes = (int)nudAlgMaxTimeMinute.Value;
            CorrectDate();
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Accepts a new iteration limit only when it is greater than nmTI.iEndedIter. Otherwise it
        /// shows an error and puts the spinner back to the stored limit. For example, with
        /// iEndedIter 50, entering 50 is rejected and 51 is stored.
        /// </summary>
        private void nudAlgMaxIter_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting) return;
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            // An unchanged value returns early. If resetting the spinner below raises this handler
            // again, it stops here because the spinner and the stored limit now match.
            if (nmTI.ExecLimit.Iterations == (int)nudAlgMaxIter.Value) return;
            if (nudAlgMaxIter.Value > nmTI.iEndedIter)
            {
                nmTI.ExecLimit.Iterations = (int)nudAlgMaxIter.Value;
                ProjInfoChangedInternal(false);
            }
            else
            {
                if (m_bNodeSelecting == false)
                    nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgMaxIter_ValueChangedErrorText,
                    nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgMaxIter_ValueChangedErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                nudAlgMaxIter.Value = nmTI.ExecLimit.Iterations;
            }
        }

        private void nudAlgAccurSln_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting) return;
            double dVal = 0.0;
            try
            {
                dVal = Convert.ToDouble(this.tbAlgAccurSln.Text);
                errorProvider.SetError(tbAlgAccurSln, string.Empty);
            }
            catch (Exception)
            {
                errorProvider.SetIconAlignment(tbAlgAccurSln, ErrorIconAlignment.MiddleRight);
                errorProvider.SetIconPadding(tbAlgAccurSln, 2);
                errorProvider.BlinkRate = 1000;
                errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                errorProvider.SetError(tbAlgAccurSln, nmMUI.nmMUISupport.nmTaskParamValueCheckBoundsErrCaption);
                return;
            }
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            if (nmTI.AccuracyOfSolution == dVal) return;
            nmTI.AccuracyOfSolution = dVal;
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Same parse and error icon as the solution accuracy. Here the write also needs
        /// CheckTaskModified. When that refuses, the text box is reset to the stored value, with
        /// m_DoTaskModifyRunning set around the reset.
        /// </summary>
        private void nudAlgAccurConstr_ValueChanged(object sender, EventArgs e)
        {

            if (m_bNodeSelecting) return;
            double dVal = 0.0;
            try
            {
                dVal = Convert.ToDouble(this.tbAlgAccurConstr.Text);
                errorProvider.SetError(tbAlgAccurConstr, string.Empty);
            }
            catch (Exception)
            {
                errorProvider.SetIconAlignment(tbAlgAccurConstr, ErrorIconAlignment.MiddleRight);
                errorProvider.SetIconPadding(tbAlgAccurConstr, 2);
                errorProvider.BlinkRate = 1000;
                errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
                errorProvider.SetError(tbAlgAccurConstr, nmMUI.nmMUISupport.nmTaskParamValueCheckBoundsErrCaption);
                return;
            }
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            if (nmTI.AccuracyOfConstraintsObjective == dVal) return;
            if (CheckTaskModified())
            {
                nmTI.AccuracyOfConstraintsObjective = dVal;
                ProjInfoChangedInternal(false);
            }
            else
            {
                m_DoTaskModifyRunning = true;
                this.tbAlgAccurConstr.Text = nmTI.AccuracyOfConstraintsObjective.ToString();
                m_DoTaskModifyRunning = false;
            }
        }

        /// <summary>
        /// Stores the desired Pareto point count unless SetAlgorithmSignificance or
        /// SetAlgorithmSettings is running. It rejects counts above
        /// nmProjLimit.iNumberOfParetoPointsMax with an error message.
        /// </summary>
        private void nudAlgDesiredParetoNum_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting) return;
            if (m_bSetAlgorithmSignificanceRuning || m_bSetAlgorithmSettingsRuning) return;
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            if (nmTI == null) return;
            if (nmTI.ParetoPointNumber == (int)nudAlgDesiredParetoNum.Value) return;
            bool b = true;
            
            if (nmProjLimit.iNumberOfParetoPointsMax < (int)nudAlgDesiredParetoNum.Value)
            {
                nmMessageBox.Show(this, nmProjLimitMsg.sErr_NumberOfParetoPointsMax, nmMUI.nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                b = false;
            }
            if (b)
            {
                nmTI.ParetoPointNumber = (int)nudAlgDesiredParetoNum.Value;
                ProjInfoChangedInternal(false);
            }
            else
            {
                m_DoTaskModifyRunning = true;
                // Before the stored count is put back, Minimum is lowered to it if needed, because
                // NumericUpDown throws when Value is set below Minimum.
                if ((decimal)nmTI.ParetoPointNumber < nudAlgDesiredParetoNum.Minimum)
                    nudAlgDesiredParetoNum.Minimum = (decimal)nmTI.ParetoPointNumber;

                nudAlgDesiredParetoNum.Value = nmTI.ParetoPointNumber;
                m_DoTaskModifyRunning = false;
            }
        }

        /// <summary>
        /// Converts a significance-grid row index into one combined index over OutParams followed
        /// by SyntheticParams. Row numbers count only outputs that are not Excluded and synthetics
        /// that are not Disabled. For example, with outputs [A Excluded, B, C] and one synthetic S,
        /// row 0 gives 1 (B), row 1 gives 2 (C) and row 2 gives 3 (S). Returns -1 when the row is
        /// beyond the counted parameters.
        /// </summary>
        int GetAlgRowIndexToParamIndex(int iRowIndex)
        {
            int iParamIndex = 0;
            int iAlgRowIndex = 0;
            nmTaskInfo nmTI = GetSelectedTaskFromNode();
            foreach (nmOutTaskParamInfo pi in nmTI.OutParams)
            {
                if (pi.Type != nmOutTaskParamType.Excluded)
                {
                    // The post-increment returns iParamIndex before it is bumped, so the current
                    // parameter's index is the result.
                    if (iRowIndex == iAlgRowIndex) return iParamIndex++;
                    ++iAlgRowIndex;
                }
                ++iParamIndex;
            }
            foreach (nmSyntheticTaskParamInfo pi in nmTI.SyntheticParams)
            {
                if (pi.Type != nmSyntheticTaskParamType.Disabled) //rework for support Disabled type of synthetic
                {
                    if (iRowIndex == iAlgRowIndex)
                        return iParamIndex++;
                    ++iAlgRowIndex;
                }
                ++iParamIndex;
            }
            return -1;
        }


        /// <summary>
        /// Запрет операций с гридом протокола вычислений:
        /// 256  - Запрет на перетаскивание колонок;
        /// 16384 - Запрет ввода значений в ячейки;
        /// </summary>
        void grdsProtocolInitFlags()
        {
            // The OR of the listed bits is assigned as a whole and replaces any earlier flag set
            // on the protocol grid.
            this.grdsProtocol.FlagsOfUserOperationsEnabled = 8
                                                            | 16
                                                            | 32
                                                            | 256 //запрет приема DragDrop операции (т.к. пользователь ничего двигать - не может). Это позволяет визарду сбасывать операцию Drag-Drop. 
                                                            | 16384 //запрет ввода значений в ячейки
                                                            ;

        }

        /// <summary>
        /// Запрет операций с гридом начальных точек.
        /// </summary>
        void grdsInitialPointsFlags()
        {
            // The initial-points grid and its synthetic sub-grid each get their own flag set; the
            // sub-grid's set is assigned separately below and has fewer bits.
            this.grdsInitialPoints.FlagsOfUserOperationsEnabled =  1
                                                                | 2
                                                                | 4
                                                                | 16
                                                                | 32
                                                                | 64
                                                                | 256  //запрет приема DragDrop операции (т.к. пользователь ничего двигать - не может). Это позволяет визарду сбасывать операцию Drag-Drop. 
                                                                | 8192  //запрет на вырезание и копирование
                                                                | 16384 //запрет ввода значений в ячейки
                                                                ;
            this.grdsInitialPoints.SynParamsGrid.FlagsOfUserOperationsEnabled =
                                                                  1
                                                                | 16
                                                                | 256 //запрет приема DragDrop операции (т.к. пользователь ничего двигать - не может). Это позволяет визарду сбасывать операцию Drag-Drop. 
                                                                | 8192  //запрет на вырезание и копирование
                                                                | 16384 //запрет ввода значений в ячейки
                                                                ;
        }

        /// <summary>
        /// Runs once when the control loads, with m_b_nmTaskSettingCtl_Load raised until finally.
        /// It greys the three protocol grids, applies the operation flags, and ties the input and
        /// output grids of the initial-points view to the protocol grids; the synthetic grids are
        /// not tied.
        /// </summary>
        private void nmTaskSettingCtl_Load(object sender, EventArgs e)
        {
            m_b_nmTaskSettingCtl_Load = true;
            try
            {
                m_tpSelectedTabOld = null;//при загрузке обнуляем переменную хранящую старую закладку редактирования параметров
                //прикладная задача - установить серый фон для того чтобы пользователь ничего не изменял
                this.grdsProtocol.InParamsGrid.GridBackColor = nmGridConst.BackColorDisabled;
                this.grdsProtocol.OutParamsGrid.GridBackColor = nmGridConst.BackColorDisabled;
                this.grdsProtocol.SynParamsGrid.GridBackColor = nmGridConst.BackColorDisabled;
                this.grdsProtocol.InParamsGrid.Grid.BackColorBkg = nmGridConst.BackColorDisabled;
                this.grdsProtocol.OutParamsGrid.Grid.BackColorBkg = nmGridConst.BackColorDisabled;
                this.grdsProtocol.SynParamsGrid.Grid.BackColorBkg = nmGridConst.BackColorDisabled;

                //запрещаем редактирование грида с протоколом вычислений (кроме окрашивания цветом)
                grdsProtocolInitFlags();

                //запрещаем редактирование грида начальных точек (кроме окрашивания цветом)
                grdsInitialPointsFlags();

                //грид начальных точек синхронизирован с таблицей протокола
                grdsProtGridSplitSync(this.grdsInitialPoints.InParamsGrid, this.grdsProtocol.InParamsGrid);
                grdsProtGridSplitSync(this.grdsInitialPoints.OutParamsGrid, this.grdsProtocol.OutParamsGrid);
            }
            finally
            {
                m_b_nmTaskSettingCtl_Load = false;
            }
        }

        /// <summary>
        /// Fills the algorithm combo box for the selected task from three built-in configs and from
        /// the Algorithms folder under the startup path. Each entry is looked up by name in the
        /// task's algorithm list, added there if missing, then bound to its optimizer object. The
        /// "other algorithm" radio stays disabled unless at least one entry is loaded. If the
        /// folder does not exist, the method returns before the combo box is touched.
        /// </summary>
        private void LoadAlgorithmsDescriptions()
        {
            if (m_ProjInfo == null)
                return;
            rbOtherAlg.Enabled = false;
            string sPath = Application.StartupPath + @"\Algorithms";
            if (!Directory.Exists(sPath)) return;

            try
            {
                // The loading flag is raised for the whole load and cleared in finally, even when
                // reading a description fails.
                _bIsLoadAlgorithmsDescriptions = true;
                string language = nmLangHelper.GetCurrentLangFromRegistry();
                cmbOptAlgoritm.Items.Clear();
                nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
                
                Dictionary<string, object> additionalSettings = AdditionalSettings.Load();

                List<string> builtIn = new List<string>();
                builtIn.Add(nmMUISupport.EmbeddedOptimizer_SLP_config);
                builtIn.Add(nmMUISupport.EmbeddedOptimizer_SQP_config);
                // The third built-in optimizer is offered only when AdditionalSettings contains
                // the "alglib_optim_nbi" key.
                if (additionalSettings.ContainsKey("alglib_optim_nbi")) builtIn.Add(nmMUISupport.EmbeddedOptimizer_NBI_config);


                int numOfSelectedAlg = -1;
                // cn counts combo items as they are added, so numOfSelectedAlg matches the combo
                // index of the entry whose unique ID equals the task's current algorithm.
                int cn = -1;
                foreach (string cfg in builtIn)
                {
                    nmDynamicObject alg_cfg = new nmDynamicObject();
                    alg_cfg.LoadPropertiesFromIOSOOptDescString(cfg);
                    nmOptimizerAlg oa = task.Algorithms.Find(alg_cfg.Name);
                    if (oa == null)
                        oa = task.Algorithms.Add(cfg, alg_cfg.Name,
                            alg_cfg.GetAlgProperties("{0}={1}\n"), alg_cfg.NonParallelExeName, alg_cfg.ParallelExeName);

                    alg_cfg.SetOptimizerAlgObject(oa);
                    alg_cfg.UpdateOptimizerAlgObjectProperties();

                    cmbOptAlgoritm.Items.Add(alg_cfg);

                    cn++;
                    if (oa._sUniqID == task.Algorithms.CurrentAlgID)
                        numOfSelectedAlg = cn;
                }

                foreach (string dir in Directory.GetDirectories(sPath))
                {
                    string settings_path = null;
                    // The config is read from the subfolder for the registry language, falling
                    // back to the default-language subfolder. A folder with neither is skipped and
                    // adds no combo item.
                    if (Directory.Exists(dir + "\\" + language))
                        settings_path = dir + "\\" + language;//read from language specific folder
                    else if (Directory.Exists(dir + @"\" + nmRegMUIConst.nmMUIConst.cs_DefLangRegKeyVal))
                        settings_path = dir + @"\" + nmRegMUIConst.nmMUIConst.cs_DefLangRegKeyVal;//read from default language specific folder
                    else
                        continue;//ignore this algorithm

                    settings_path += @"\algorithm_config.dat";
                    if (File.Exists(settings_path))
                    {
                        // cn is incremented only when the config file exists, which is also the
                        // only case where an item is added, so the count stays in step with the
                        // combo box.
                        cn++;
                        nmDynamicObject alg_desc = new nmDynamicObject();
                        alg_desc.LoadPropertiesFromIOSOOptDescFile(settings_path);
                        nmOptimizerAlg oa = task.Algorithms.Find(alg_desc.Name);
                        if (oa == null)
                            oa = task.Algorithms.Add(settings_path, alg_desc.Name,
                            alg_desc.GetAlgProperties("{0}={1}\n"), alg_desc.NonParallelExeName, alg_desc.ParallelExeName);
                        if (oa._sUniqID == task.Algorithms.CurrentAlgID)
                            numOfSelectedAlg = cn;
                        alg_desc.SetOptimizerAlgObject(oa);
                        alg_desc.UpdateOptimizerAlgObjectProperties();
                        cmbOptAlgoritm.Items.Add(alg_desc);
                    }
                }

                if (cmbOptAlgoritm.Items.Count > 0)
                {
                    rbOtherAlg.Enabled = true;

                    // For IOSO, a null ID or no match, the first combo entry is selected and the
                    // IOSO radio is checked. Otherwise the matching entry and the "other" radio
                    // are selected.
                    if (task.Algorithms.CurrentAlgID == null || task.Algorithms.CurrentAlgID == nmTaskAlgorithms.IOSOAlgID || numOfSelectedAlg == -1)
                    {
                        cmbOptAlgoritm.SelectedIndex = 0;
                        rbIOSOAlg.Checked = true;
                    }
                    else if (numOfSelectedAlg != -1)
                    {
                        cmbOptAlgoritm.SelectedIndex = numOfSelectedAlg;
                        rbOtherAlg.Checked = true;
                    }
                }
                // A current algorithm that is not IOSO and has no loaded description produces an
                // error naming the algorithm ID and the task. The selection then falls back to
                // IOSO, and the radio handler is called directly to apply it.
                if (numOfSelectedAlg == -1 && task.Algorithms.CurrentAlgID != nmTaskAlgorithms.IOSOAlgID)
                {
                    nmMessageBox.ShowError(this, String.Format(nmMUISupport.cs_nmTaskSettings_Algorithm_NotFoundErr_Msg, task.Algorithms.CurrentAlgID, task.Name), nmMUISupport.cs_nmTaskSettings_Algorithm_NotFoundErr_Caption);
                    rbOtherAlg.Checked = false;
                    rbIOSOAlg.Checked = true;
                    rbIOSOAlg_CheckedChanged(null, null);
                }
            }
            catch (System.Exception exc)
            {
                nmMessageBox.ShowError(this, exc.Message, nmMUISupport.cs_nmTaskSettings_Algorithm_NotFoundErr_Caption);
            }
            finally
            {
                _bIsLoadAlgorithmsDescriptions = false;
            }
        }

        /// <summary>
        /// Saves the changed protocol points as initial points and refills the view with drawing
        /// suspended. Exceptions are swallowed, so the SetRedraw(true) after the catch runs in
        /// every case. Ignored while a tree node is being selected.
        /// </summary>
        private void grdsInitialPoints_ProtocolChanged(object sender, nmProtocolPointCln e)
        {
            if (m_bNodeSelecting) return;
            m_RedrawDriver.SetRedraw(false);
            try
            {
                this.SaveInitialPoints(e);
                this.FillInitialPoints();
            }
            catch (Exception)
            { }
            m_RedrawDriver.SetRedraw(true);
        }
        
        /// <summary>
        /// Writes the significance spinner's value into column 2 of the current significance-grid
        /// row and into the matching task parameter. m_bnudAlgSignValPercent_ValueChanged blocks
        /// re-entry while the value is applied and is cleared in finally.
        /// </summary>
        private void nudAlgSignValPercent_ValueChanged(object sender, EventArgs e)
        {
            if (m_bNodeSelecting || m_ProjInfo == null) return;
            if (m_bSetAlgorithmSignificanceRuning || m_bnudAlgSignValPercent_ValueChanged) return;
            m_bnudAlgSignValPercent_ValueChanged = true;
            try
            {
                nmGridCtl grd = this.grdAlgSignificance;
                int iSelRow = grd.CurrentRowIndex;
                double val = (double)nudAlgSignValPercent.Value;
                grd.ValueToCell(iSelRow, 2, false, val);

                // The grid row is first mapped through ParamFromGridIndex, then converted to the
                // combined index over outputs and synthetics.
                int IndexToParam = GetAlgRowIndexToParamIndex(ParamFromGridIndex(iSelRow));
                nmTaskInfo nmTI = GetSelectedTaskFromNode();
                // Both lookups run, and the null checks decide which parameter receives the value.
                // For example, with three outputs a combined index of 4 is looked up as output 4
                // and as synthetic 1.
                nmOutTaskParamInfo pi = nmTI.OutParams.Item(IndexToParam);
                if (pi != null)
                    pi.Significance = val;
                nmSyntheticTaskParamInfo spi = nmTI.SyntheticParams.Item(IndexToParam - nmTI.OutParams.Count);
                if (spi != null) //rework for support Disabled type of synthetic
                    spi.Significance = val;

                ProjInfoChangedInternal(false);
            }
            finally
            {
                m_bnudAlgSignValPercent_ValueChanged = false;
            }
        }

        private void ValToAlgSignificanceControl(object objVal)
        {
            double val = Convert.ToDouble(objVal);
            nudAlgSignValPercent.Value = (decimal)val;
        }

    }
}
