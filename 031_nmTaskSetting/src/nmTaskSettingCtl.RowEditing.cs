/*
 * Handles editing in the task-settings control's grids. These are the grids for input, output and
 * synthetic task parameters, each either an nmGridCtl or a DataGridView reached through
 * nmParameters, plus the initial-points protocol grid. Begin-edit and end-edit handlers validate a
 * cell's new value and find the row's task parameter from the 1-based number in column 0. They
 * write the change into the selected task, copy derived values such as bounds back into the grid,
 * then rerun the task's limit checks and change notification. Every event handler returns at once
 * while m_bNodeSelecting is set, and end-edit handlers guard against reentry with flags that are
 * set before the work and restored after it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using nmGrid;
using nmGridProtocol;
using nmMathParser;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : UserControl,
											IDetailControl
    {
        /// <summary>
        /// Does the real checking for one initial-point cell; true keeps the edit and false rejects
        /// it. Column iColIndex maps to task parameter iColIndex - 1, so column 3 edits
        /// InParams.Item(2), and row iRowIndex maps to protocol point iRowIndex - 1. The order
        /// matters: the synthetic grid is accepted first, the output warning comes before any value
        /// test, and emptied cells are accepted before any numeric conversion is tried.
        /// </summary>
        private bool grdsInitialPoints_BeforeRowEditEnd_Internal(object sender, int iRowIndex, int iColIndex, object objValOld, object objValNew)
        {
            // Synthetic values of an initial point are not checked here at all.
            if (sender == grdsInitialPoints.SynParamsGrid)
            {
                return true;
            }

            // The warning about hand-entered output values is shown only on the first output edit;
            // once the field is set, later edits skip it.
            if (sender == grdsInitialPoints.OutParamsGrid &&
                !_initialPointEditOutParamWarningShown)
            {
                nmMessageBox.Show(this, "Внимание! Убедитесь, что вводимые выходные параметры соответствуют результатам расчета для соответствующих входных параметров.Некорректный ввод выходных параметров может привести к неправильному решению задачи оптимизации!", nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _initialPointEditOutParamWarningShown = true;
            }

            // A null or empty string clears the cell and is accepted, so an initial point may hold
            // gaps.
            if (objValNew == null ||
                (objValNew is string &&
                 String.IsNullOrEmpty((string)objValNew)))
            {
                return true;
            }

            nmTaskInfo task = SelectedTask;

            // Text that cannot become a double is refused; the message names the file parameter
            // behind the column and gives the column number.
            if (!nmConverter.CanConvertToDouble(objValNew, false))
            {
                uint nID = (sender == grdsInitialPoints.InParamsGrid)
                               ? task.InParams.Item(iColIndex - 1).RefID
                               : task.OutParams.Item(iColIndex - 1).RefID;

                nmMessageBox.Show(this, String.Format(nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndConvertErrorText, m_ProjInfo.IdToFileParamName(nID), iColIndex), nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (sender == grdsInitialPoints.InParamsGrid)
            {
                nmInTaskParamInfo paramInfo = task.InParams.Item(iColIndex - 1);
                double dValNew = Convert.ToDouble(objValNew);

                // The bound check also receives the whole input row of that point, which is
                // available to it when limits depend on other inputs.
                if (!TaskParamValueCheckBounds(task, dValNew, paramInfo, (object[])grdsInitialPoints.Protocol[iRowIndex - 1].InParams))
                {
                    // Control parameters are limited by their formula, so the message quotes the
                    // formula; other types quote the fixed LimitBottom and LimitTop.
                    if (nmInTaskParamType.control == paramInfo.Type)
                    {
                        nmMessageBox.Show(this, String.Format(nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndDependentBoundsCheckErrorText, m_ProjInfo.IdToFileParamName(paramInfo.RefID), iColIndex, paramInfo.Formula), nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        nmMessageBox.Show(this, String.Format(nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndIndependentBoundsCheckErrorText, m_ProjInfo.IdToFileParamName(paramInfo.RefID), iColIndex, paramInfo.LimitBottom, paramInfo.LimitTop), nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
            }
            else if (sender == grdsInitialPoints.OutParamsGrid)
            {
                nmOutTaskParamInfo paramInfo = task.OutParams.Item(iColIndex - 1);
                double dValNew = Convert.ToDouble(objValNew);
                // Output values are checked against the task settings only, without the row's
                // inputs.
                if (!TaskParamValueCheckBounds(task, dValNew, paramInfo))
                {
                    nmMessageBox.Show(this, "Введенное значение параметра находится за пределами границ, обусловленных настройками задачи.", nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Wraps the internal check in a reentrancy guard: while the flag is set, any nested
        /// end-edit call returns false at once. An exception from the check is swallowed and leaves
        /// brReturn false, so a failing check rejects the edit instead of reaching the grid. The
        /// flag is cleared after the try block on both paths.
        /// </summary>
        private bool grdsInitialPoints_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            if (b_grdsInitialPoints_BeforeRowEditEnd)
            {
                return false;
            }

            // Ставим флажок.
            b_grdsInitialPoints_BeforeRowEditEnd = true;
            bool brReturn = false;
            try
            {
                brReturn = grdsInitialPoints_BeforeRowEditEnd_Internal(sender, iRowIndex, iColIndex, objValOld, objValNew);
            }
            catch (System.Exception)
            {
            }

            // Снимаем флажок.
            b_grdsInitialPoints_BeforeRowEditEnd = false;
            return brReturn;
        }

        private bool grdsInitialPoints_BeforeRowAdd(object sender)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            // Refuses a new initial point once the grid's row count already exceeds
            // iNumberOfInitialPointsMax; with a maximum of 10, a grid of 11 rows blocks adding,
            // while a grid of 10 still allows it.
            if (nmMUI.nmProjLimit.iNumberOfInitialPointsMax < grdsInitialPoints.InParamsGrid.RowCount)
            {
                // Превышено максимально допустимое количество начальных точек.
                nmMessageBox.Show(this, nmProjLimitMsg.sErr_NumberOfInitialPointsMax, nmMUISupport.nmTaskSettingCtlnmProjLimitMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }
        /// <summary>
        /// True when the sender is the grdInput nmGridCtl or a DataGridView that nmParameters
        /// reports as its input grid. The edit handlers use this, and the two tests below, to pick
        /// the parameter collection whichever grid kind raised the event.
        /// </summary>
        bool IsInputGrid(Object sender)
        {
            if (sender is nmGridCtl &&
                grdInput == (nmGridCtl)sender)
            {
                return true;
            }
            else if ((sender is DataGridView) &&
                this.nmParameters.IsInputGrid((DataGridView)sender))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test for the output side: grdOutput, or the output DataGridView of nmParameters.
        /// </summary>
        bool IsOutputGrid(Object sender)
        {
            if (sender is nmGridCtl &&
                grdOutput == (nmGridCtl)sender)
            {
                return true;
            }
            else if ((sender is DataGridView) &&
                this.nmParameters.IsOutputGrid((DataGridView)sender))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same test for the synthetic side: grdSynthetic, or the synthetic DataGridView of
        /// nmParameters.
        /// </summary>
        bool IsSyntGrid(Object sender)
        {
            if (sender is nmGridCtl &&
                grdSynthetic == (nmGridCtl)sender)
            {
                return true;
            }
            else if ((sender is DataGridView) &&
                this.nmParameters.IsSyntheticGrid((DataGridView)sender))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Служебный метод для чтения значения из грида (nmGridCtl или DataGridView). Ему можно
        /// отдать строку, которой может не оказаться, и он вернет NULL.
        /// </summary>
        /// <returns></returns>
        private Object GetValFromIOSOorNetGrid(Object grid, int rowIndex, int colIndex)
        {
            // The assertion only logs; if execution goes on, a null grid matches neither type and
            // the method returns null.
            SharedLog.AddToLogAssertIf("GetValFromIOSOorNetGrid: грид должен быть задан.", null == grid);

            if (grid is nmGridCtl)
            {
                // For nmGridCtl only rows 1 to RowCount - 1 of ValueArr are read, so row 0 and
                // anything below give null; the column index is not range-checked.
                if (rowIndex < 1 ||
                    rowIndex >= ((nmGridCtl)grid).RowCount)
                {
                    return null;
                }

                return ((object[,])((nmGridCtl)grid).ValueArr)[rowIndex, colIndex];
            }
            else if (grid is DataGridView)
            {
                DataGridView dgw = (DataGridView)grid;
                // DataGridView rows start at 0, so row 0 is valid here and only negative or
                // past-the-end rows give null.
                if (rowIndex < 0 ||
                    rowIndex >= (dgw.RowCount))
                {
                    return null;
                }

                return dgw.Rows[rowIndex].Cells[colIndex].Value;
            }

            // A grid of any other type yields null.
            return null;
        }

        /// <summary>
        /// Служебный метод для записи значения в грид (nmGridCtl или DataGridView).
        /// </summary>
        private void SetVal2IOSOorNetGrid(Object grid, int rowIndex, int colIndex, object value)
        {
            // Counterpart of GetValFromIOSOorNetGrid without its range checks: the row and column
            // must exist, and a grid of any other type is ignored without an error.
            if (grid is nmGridCtl)
            {
                ((object[,])((nmGridCtl)grid).ValueArr)[rowIndex, colIndex] = value;
            }
            else if (grid is DataGridView)
            {
                DataGridView dgw = (DataGridView)grid;
                dgw.Rows[rowIndex].Cells[colIndex].Value = value;
            }
        }

        #region ExtensionClass

        /// <summary>
        /// Reads the parameter number kept in column 0 of a row, which callers turn into a
        /// collection index by subtracting 1, so a cell holding 3 selects Item(2). Returns -1 when
        /// the row is missing or the cell cannot be converted to int, and in the second case it
        /// logs the row and the cell content.
        /// </summary>
        private int GridParamNumber(Object grid, int rowIndex)
        {
            Object vobj = GetValFromIOSOorNetGrid(grid, rowIndex, 0);
            if (vobj == null)
            {
                return -1;
            }

            try
            {
                return Convert.ToInt32(vobj);
            }
            catch (System.Exception e)
            {
                SharedLog.AddToLog(string.Format("GridParamNumber. Предполагалось, что в ячейке с номером параметра в строке {0} будет значение, конвертируемое в integer. А там вот это: {1}", rowIndex, vobj), e, true);
                return -1;
            }
        }

        #endregion

        /// <summary>
        /// Событие начала редактирования ячейки в гридах параметров задачи.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iRowIndex"></param>
        /// <param name="iColIndex"></param>
        /// <param name="objValOld"></param>
        private bool grds_BeforeRowEditBegin(object sender, int iRowIndex, int iColIndex, ref object objValOld)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            // Zero-based index into the task's parameter collection, taken from the row's
            // parameter number.
            int iPNum = GridParamNumber(sender, iRowIndex) - 1;
            nmTaskInfo ni = SelectedTask;

            if (IsInputGrid(sender))
            {
                nmInTaskParamInfo tpar = ni.InParams.Item(iPNum);
                m_ProjInfo.IdToFileParam(tpar.RefID);
                nmModelInfo nmd = m_ProjInfo.IdToModel(tpar.RefID);
                // For a Loop model, the input that is the model's LoopIteratorParam gets false,
                // like the refusals for outputs below.
                if (nmModelTypeGuides.Loop == nmd.ModelTypeGuid)
                {
                    if (tpar.RefID == nmd.LoopIteratorParam.ID)
                    {
                        return false;
                    }
                }

            }
            else if (IsOutputGrid(sender))
            {
                // Output rows get false when they are the Loop model's LoopConditionParam or when
                // the file parameter's format type is Command.
                nmOutTaskParamInfo tpar = ni.OutParams.Item(iPNum);
                nmFileParamInfo fp = m_ProjInfo.IdToFileParam(tpar.RefID);
                nmModelInfo nmd = m_ProjInfo.IdToModel(tpar.RefID);
                if (nmModelTypeGuides.Loop == nmd.ModelTypeGuid)
                {
                    if (tpar.RefID == nmd.LoopConditionParam.ID)
                    {
                        return false;
                    }
                }

                if (fp.Format.FormatType == nmFileParamFormatType.Command)
                {
                    return false;
                }
            }

            // The current row of an nmGridCtl is captured here and written back after
            // CheckTaskModified, so the grid's row stays where the edit started; DataGridView
            // senders skip both steps.
            int nRow;
            if (sender is nmGridCtl)
            {
                nRow = ((nmGridCtl)sender).Grid.Row;
            }
            else
            {
                nRow = 0;
            }

            // Synthetic columns 2, 3 and 22 give true without calling CheckTaskModified, because
            // the || stops there; for every other cell the result is whatever CheckTaskModified
            // returns.
            bool bShowMessageBox = (IsSyntGrid(sender) &&
                (2 == iColIndex ||
                 3 == iColIndex ||
                 22 == iColIndex))
                || CheckTaskModified();

            if (sender is nmGridCtl)
            {
                ((nmGridCtl)sender).Grid.Row = nRow;
            }

            return bShowMessageBox;
        }




        /// <summary>
        /// Applies a finished edit in a parameter grid to the selected task; true keeps the cell
        /// and false takes the change back. Each setting is matched under two column numbers, such
        /// as 6 or 26 for an input's type. The handler branches first by grid kind, then by column.
        /// </summary>
        private bool grds_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
        {
            if (m_bNodeSelecting)
            {
                return false;
            }

            // Without a selected task nothing can receive the value, so the edit is rejected
            // before the reentrancy flag is touched.
            nmTaskInfo task = this.GetSelectedTaskFromNode();
            if (task == null)
            {
                return false;
            }


            // Columns 3 and 23 may be left empty; in any other column a null or empty value
            // rejects the edit before any state changes.
            switch (iColIndex)
            {
                case 3:
                case 23:
                    break;
                default:
                    if (objValNew == null ||
                        objValNew.ToString().Length == 0)
                    {
                        return false;
                    }
                    break;
            }
            

            // The old value of _beforeRowEditEnd_called is saved here and restored in finally, so
            // code run during this edit sees true and an outer call sees its own value again when
            // this one returns.
            bool beforeRowEditEnd_called = _beforeRowEditEnd_called;

            _beforeRowEditEnd_called = true;
            try
            {
                int iRes = -1;

                if (IsInputGrid(sender))
                {
                    int iPNum = GridParamNumber(sender, iRowIndex);
                    nmInTaskParamInfo tpar = task.InParams.Item(iPNum - 1);

                    // For a DataGridView edit, the nmGridCtl input grid is refilled from the task
                    // and moved to the edited parameter. Math bounds are also set for that
                    // parameter before the column is handled.
                    if (sender is DataGridView)
                    {
                        FillGridIn(task);

                        grdInput.Grid.Row = iPNum; // Делаем строку, которую только что меняли, текущей

                        SetMathBounds(tpar);
                    }

                    switch (iColIndex)
                    {
                        case 6:
                        case 26:
                            {
                                // An unknown type string gives a negative value and rejects the
                                // edit. Picking the type the parameter already has returns true at
                                // once; that still runs finally but skips the Pareto update and
                                // change notification at the end.
                                iRes = (int)nmEnumHelper.StringToInTaskParamType(objValNew.ToString());
                                if (iRes < 0) { return false; } // Снимаем изменение строки, если значение в таблице недопустимо
                                if (iRes == (int)tpar.Type) { return true; }


                                // The predefined value is reset on a copy, so tpar is not touched
                                // by the reset. If the reset reports failure or throws, the copy's
                                // formula falls back to "0", and a thrown message is also shown to
                                // the user.
                                nmInTaskParamInfo info = tpar.CreateCopy();

                                try
                                {
                                    if (!m_ProjInfo.ResetPredefinedValue(info, false, true))
                                    {
                                        info.Formula = "0";
                                    }
                                }
                                catch (System.Exception ie)
                                {
                                    info.Formula = "0";
                                    nmMessageBox.Show(this, ie.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                                // double.Parse needs the copy's formula to be a plain number; if
                                // it is not, the exception reaches the outer catch and the edit is
                                // rejected.
                                InitParamValueBounds(double.Parse(info.Formula), task.AccuracyOfConstraintsObjective, ref info.LimitBottom, ref info.LimitTop);

                                // An existing formula on tpar is kept; only a value that is not a
                                // formula is replaced by the copy's default.
                                if (!m_ProjInfo.isFormula(tpar.Formula)) { tpar.Formula = info.Formula; }
                                tpar.Type = (nmInTaskParamType)iRes;

                                // The nmGridCtl row shows one summary in column 7: the formula for
                                // a control parameter, otherwise a bounds string built with the
                                // text of column 1. The DataGridView row gets the formula or the
                                // enum values in column 9, or the two bounds in columns 7 and 8.
                                if (sender is nmGridCtl)
                                {
                                    ((object[,])grdInput.ValueArr)[iRowIndex, 7] =
                                                (nmInTaskParamType.control == tpar.Type)
                                                ? tpar.Formula
                                                : nmMathParserUI.BoundsToString(((object[,])grdInput.ValueArr)[iRowIndex, 1].ToString(), tpar.LimitBottom, tpar.LimitTop, nmTaskParamLimitType.limited, this);
                                }
                                else
                                {
                                    if (nmInTaskParamType.control == tpar.Type)
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 9, tpar.Formula);
                                    }
                                    else if (tpar.IsEnum)
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 9, nmMathParserUI.EnumToString(tpar.dArrEnumVals));
                                    }
                                    else
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 7, tpar.LimitBottom);
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 8, tpar.LimitTop);
                                    }

                                    this.nmParameters.UpdateCurrentRowStyles();
                                }

                                SetMathBounds(tpar);
                                // The flag ends up true when either check fails. For example, a
                                // passing independent check first sets it to false, and a failing
                                // dependent check then turns it true through the OR.
                                task.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitVarsIndependent(m_ProjInfo, task, task.SkipNumberOfCOVErr);
                                task.SkipNumberOfCOVErr = (task.SkipNumberOfCOVErr) ||
                                    !nmProjInfoCls.CheckTaskLimitVarsDependent(m_ProjInfo, task, task.SkipNumberOfCOVErr);

                                break;
                            }
                        // Bound columns pass one new value to nmmps_OnBoundChangedEvent along with
                        // the bound that stays: 27 carries a new bottom, 28 a new top, and 29 a
                        // formula with both stored bounds.
                        case 27:
                            nmmps_OnBoundChangedEvent(nmmpInput, objValNew, tpar.LimitTop, "");
                            break;
                        case 28:
                            nmmps_OnBoundChangedEvent(nmmpInput, tpar.LimitBottom, objValNew, "");
                            break;
                        case 29:
                            nmmps_OnBoundChangedEvent(nmmpInput, tpar.LimitBottom, tpar.LimitTop, (string)objValNew);
                            break;
                        // Other input columns are accepted and still reach the Pareto update
                        // below; the output and synthetic branches reject unknown columns instead.
                        default:
                            break;
                    }
                }
                else if (IsOutputGrid(sender))
                {
                    // Same row-to-parameter lookup as the input branch, against OutParams.
                    int iPNum = GridParamNumber(sender, iRowIndex);
                    nmOutTaskParamInfo tpar = task.OutParams.Item(iPNum - 1);

                    // Output edits made in a DataGridView refill the output nmGridCtl first, as
                    // the input branch does.
                    if (sender is DataGridView)
                    {
                        FillGridOut(task);
                        grdOutput.Grid.Row = iPNum;

                        SetMathBounds(tpar);
                    }


                    switch (iColIndex)
                    {
                        case 5:
                        case 25:
                            {
                                // Changing an output's type reruns only the objective check.
                                iRes = (int)nmEnumHelper.StringToOutTaskParamType(objValNew.ToString());
                                if (iRes < 0) { return false; }
                                if (iRes == (int)tpar.Type) { return true; }

                                tpar.Type = (nmOutTaskParamType)iRes;
                                task.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitObjectives(m_ProjInfo, task, task.SkipNumberOfCOVErr);
                                break;
                            }
                        case 6:
                        case 26:
                            {
                                // For a new limit type, CorrectOnChangeLimitType first adjusts
                                // both bounds in place from the old and new types, and only then
                                // is the type stored.
                                iRes = (int)nmEnumHelper.StringToOutTaskParamLimitType(objValNew.ToString());
                                if (iRes < 0) { return false; } // Снимаем изменение строки, если значение в таблице недопустимо
                                if (iRes == (int)tpar.LimitType) { return true; }


                                nmTaskParamLimitType nmlimtypeNew = (nmTaskParamLimitType)iRes;
                                nmTaskParamLimitType nmlimtypeOld = (nmTaskParamLimitType)tpar.LimitType;
                                CorrectOnChangeLimitType(
                                    nmlimtypeNew,
                                    nmlimtypeOld,
                                    task.AccuracyOfConstraintsObjective,
                                    ref tpar.LimitBottom,
                                    ref tpar.LimitTop);

                                tpar.LimitType = (nmOutTaskParamLimitType)iRes;


                                // The nmGridCtl summary column is cleared for limitfree. The
                                // DataGridView gets the bottom bound in column 7 for bottom and
                                // two-sided limits and the top bound in column 8 for top and
                                // two-sided limits, so a free limit writes neither.
                                if (sender is nmGridCtl)
                                {
                                    ((object[,])grdOutput.ValueArr)[iRowIndex, 7] =
                                                (nmOutTaskParamLimitType.limitfree == tpar.LimitType) ? "" :
                                                nmMathParserUI.BoundsToString(((object[,])grdOutput.ValueArr)[iRowIndex, 1].ToString(), tpar.LimitBottom, tpar.LimitTop, (nmTaskParamLimitType)tpar.LimitType, this);
                                }
                                else
                                {
                                    if (nmOutTaskParamLimitType.limitedbottom == tpar.LimitType ||
                                        nmOutTaskParamLimitType.limitedbottomtop == tpar.LimitType)
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 7, tpar.LimitBottom);
                                    }

                                    if (nmOutTaskParamLimitType.limitedbottomtop == tpar.LimitType ||
                                        nmOutTaskParamLimitType.limitedtop == tpar.LimitType)
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 8, tpar.LimitTop);
                                    }
                                }

                                SetMathBounds(tpar);
                                // A limit-type change reruns the constraint check, while the type
                                // change above reruns the objective check.
                                task.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitConstraints(m_ProjInfo, task, task.SkipNumberOfCOVErr);

                                break;
                            }
                        // Output bounds have no formula column here, so only 27 and 28 are passed
                        // on.
                        case 27:
                            nmmps_OnBoundChangedEvent(nmmpOutput, objValNew, tpar.LimitTop, "");
                            break;
                        case 28:
                            nmmps_OnBoundChangedEvent(nmmpOutput, tpar.LimitBottom, objValNew, "");
                            break;
                        default:
                            return false;
                    }




                }
                else if (IsSyntGrid(sender))
                {
                    int iPNum = GridParamNumber(sender, iRowIndex);

                    // Synthetic parameters are addressed by position, and the same index is used
                    // in every task updated below.
                    int iSynNum = iPNum - 1;
                    nmSyntheticTaskParamInfo syn_param = task.SyntheticParams.Item(iSynNum);
                    if (sender is DataGridView)
                    {
                        FillGridSynthetic(task);
                        grdSynthetic.Grid.Row = iPNum;

                        SetMathBounds(syn_param);
                    }

                    switch (iColIndex)
                    {
                        case 2:
                        case 22:
                            {
                                string string_objValNew = objValNew.ToString();
                                // The name is compared against every input, output and synthetic
                                // name of the task except the parameter being renamed; a clash
                                // shows an error and rejects the edit.
                                if (TaskParamNameExists(task, string_objValNew, task.SyntheticParams.Item(iSynNum)))
                                {
                                    nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtlgrds_Synthetic_BeforeRowEditEndErrorText, nmMUISupport.nmTaskSettingCtlgrds_Synthetic_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }

                                // Обеспечить изменение синтетических параметров для задачи
                                foreach (nmTaskInfo nmt in m_ProjInfo.Tasks)
                                {
                                    nmt.SyntheticParams.Item(iSynNum).Name = string_objValNew;
                                }

                                // Обеспечить изменение синтетических параметров для задачи ПС
                                foreach (nmParametricTask nmpt in m_ProjInfo.ParamStudioTasks)
                                {
                                    nmpt.Task.SyntheticParams.Item(iSynNum).Name = objValNew.ToString();
                                }

                                m_ProjInfo.SharedSynchronizedTask.SyntheticParams.Item(iSynNum).Name = objValNew.ToString();

                                SetMathBounds(task.SyntheticParams.Item(iSynNum));

                                // The result column index counts past all inputs and outputs, so
                                // with 4 inputs, 2 outputs and synthetic index 1 the caption at
                                // index 7 is renamed. Captions change only where the Pareto column
                                // array is long enough, and any exception here is swallowed so the
                                // rename itself stands.
                                int nti = task.InParams.Count + task.OutParams.Count + iSynNum;
                                try
                                {
                                    if (task._arrResultGUIProfiles != null)
                                    {
                                        foreach (ResultGUIProfile profile in task._arrResultGUIProfiles)
                                        {
                                            if (nti < profile.Pareto.ColumnArr.Length)
                                            {
                                                profile.Pareto.ColumnArr[nti].Caption =
                                                profile.History.ColumnArr[nti].Caption =
                                                profile.History.ColumnArr[nti].Caption = objValNew.ToString();
                                            }
                                        }
                                    }
                                }
                                catch (System.Exception)
                                {
                                }

                                // A rename sets SkipNumberOfCOVErr to true directly instead of
                                // running the limit checks; the description edit below does the
                                // same.
                                task.SkipNumberOfCOVErr = true;

                                break;
                            }
                        case 3:
                        case 23:
                            // Description is the one synthetic field that may be emptied, matching
                            // the exemption for columns 3 and 23 above.
                            task.SyntheticParams.Item(iSynNum).Description = objValNew == null ? null : objValNew.ToString();
                            task.SkipNumberOfCOVErr = true;
                            break;
                        case 4:
                        case 25:
                            // The type string is applied with no negative-value test, unlike the
                            // limit type below; the objective check is then rerun.
                            syn_param.Type = nmEnumHelper.StringToSyntheticTaskParamType(objValNew.ToString());
                            task.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitObjectives(m_ProjInfo, task, task.SkipNumberOfCOVErr);
                            break;
                        case 6:
                        case 26:
                            {
                                // Same limit-type steps as for outputs: reject unknown values,
                                // return early when nothing changes, adjust bounds with
                                // CorrectOnChangeLimitType, store the type, copy the bounds into
                                // the grid, then rerun the constraint check.
                                iRes = (int)nmEnumHelper.StringToSyntheticTaskParamLimitType(objValNew.ToString());
                                if (iRes < 0) { return false; } // Снимаем изменение строки, если значение в таблице недопустимо
                                if (iRes == (int)syn_param.LimitType) { return true; }

                                nmTaskParamLimitType nmlimtypeNew = (nmTaskParamLimitType)iRes;
                                nmTaskParamLimitType nmlimtypeOld = (nmTaskParamLimitType)syn_param.LimitType;
                                CorrectOnChangeLimitType(
                                    nmlimtypeNew,
                                    nmlimtypeOld,
                                    task.AccuracyOfConstraintsObjective,
                                    ref syn_param.LimitBottom,
                                    ref syn_param.LimitTop);

                                syn_param.LimitType = (nmSyntheticTaskParamLimitType)iRes;


                                if (sender is nmGridCtl)
                                {
                                    ((object[,])grdSynthetic.ValueArr)[iRowIndex, 7] =
                                                (nmSyntheticTaskParamLimitType.limitfree == syn_param.LimitType) ? "" :
                                                nmMathParserUI.BoundsToString(((object[,])grdSynthetic.ValueArr)[iRowIndex, 1].ToString(), syn_param.LimitBottom, syn_param.LimitTop, (nmTaskParamLimitType)syn_param.LimitType, this);
                                }
                                else
                                {
                                    if (nmSyntheticTaskParamLimitType.limitedbottom == syn_param.LimitType ||
                                        nmSyntheticTaskParamLimitType.limitedbottomtop == syn_param.LimitType)
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 7, syn_param.LimitBottom);
                                    }

                                    if (nmSyntheticTaskParamLimitType.limitedbottomtop == syn_param.LimitType ||
                                        nmSyntheticTaskParamLimitType.limitedtop == syn_param.LimitType)
                                    {
                                        SetVal2IOSOorNetGrid(sender, iRowIndex, 8, syn_param.LimitTop);
                                    }
                                }

                                SetMathBounds(syn_param);
                                task.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitConstraints(m_ProjInfo, task, task.SkipNumberOfCOVErr);

                                break;
                            }
                        case 27:
                            nmmps_OnBoundChangedEvent(nmmpSynthetic, objValNew, syn_param.LimitTop, "");
                            break;
                        case 28:
                            nmmps_OnBoundChangedEvent(nmmpSynthetic, syn_param.LimitBottom, objValNew, "");
                            break;
                        default:
                            return false;
                    }
                }

                // Reached only after a handled change: the desired Pareto number is recomputed and
                // the project change is reported before the edit is accepted.
                SetDesiredParetoNum(task);
                ProjInfoChangedInternal(false);

                return true;
            }
            catch (System.Exception)
            {
                // Any exception while applying the edit rejects it.
                return false;
            }
            finally
            {
                _beforeRowEditEnd_called = beforeRowEditEnd_called;
                // Runs on every exit from the try block, including the early returns inside the
                // switches, so synthetic protocols are recalculated even when an edit is rejected
                // or unchanged.
                RecalcSynteticProtocols();
            }
        }

        /// <summary>
        /// Answers every request from the grid to add a synthetic parameter with false.
        /// </summary>
        private bool grds_RequestToAddSyntheticParameter(object sender)
        {
        	return false;
        }

        /// <summary>
        /// Answers every deletion request with false as well.
        /// </summary>
        private bool grds_RequestToDeleteSyntheticParameter(object sender, int paramIndex)
        {
        	return false;
        }

        /// <summary>
        /// Проверяет, есть ли в задаче параметр с таким именем (без учета регистра),
        /// не считая игнорируемого параметра.
        /// </summary>
        /// <param name="nmti"></param>
        /// <param name="sNameNew"></param>
        /// <param name="objIgnoredParam"></param>
        /// <returns></returns>
        private bool TaskParamNameExists(nmTaskInfo nmti, string sNameNew, object objIgnoredParam)
        {
            // Input and output names come from the file parameters behind RefID, synthetic names
            // from Name. A null objIgnoredParam equals no parameter, so nothing is left out of the
            // search.
            sNameNew = sNameNew.ToUpper();

            foreach (nmInTaskParamInfo tpinfo in nmti.InParams)
            {
                if (!ReferenceEquals(tpinfo, objIgnoredParam) &&
                    m_ProjInfo.IdToFileParamName(tpinfo.RefID).ToUpper().Equals(sNameNew))
                {
                    return true;
                }
            }
            foreach (nmOutTaskParamInfo tpinfo in nmti.OutParams)
            {
                if (!ReferenceEquals(tpinfo, objIgnoredParam) &&
                    m_ProjInfo.IdToFileParamName(tpinfo.RefID).ToUpper().Equals(sNameNew))
                {
                    return true;
                }
            }
            foreach (nmSyntheticTaskParamInfo tpinfo in nmti.SyntheticParams)
            {
                if (!ReferenceEquals(tpinfo, objIgnoredParam) &&
                    tpinfo.Name.ToUpper().Equals(sNameNew))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the base name with the smallest suffix from 1 up that no parameter of the task
        /// uses. If base1 and base2 exist it returns base3; base2 alone still gives base1.
        /// </summary>
        private string SyntheticNameNew(nmTaskInfo nmti)
        {
            int i = 1;
            string baseName = nmMUISupport.nmTaskSettingCtlSynBaseName;
            while (TaskParamNameExists(nmti, baseName + i.ToString(), null))
            {
                ++i;
            }

            return baseName + i.ToString();
        }

        private void grdsInitialPoints_Leave(object sender, EventArgs e)
        {
            // Saves the grid's settings when focus leaves; the sender must be an nmGridProtocolCtl
            // or the cast throws.
            grdsSaveGridSettings((nmGridProtocolCtl)sender);
        }
    	/// <summary>
    	/// Runs after a paste and checks every point of the protocol against the input bounds, not
    	/// only the pasted rows. Each value out of range is set to null, and its position is kept
    	/// as a Point with X the point index and Y the parameter index.
    	/// </summary>
    	void grdsInitialPoints_GridProtocolAfterPaste(object sender, int iRowStart, int iRowEnd)
    	{
    		nmTaskInfo task = SelectedTask;

    		ArrayList start_point_indexes = new ArrayList();

    		nmProtocolPointCln prot = grdsInitialPoints.Protocol;

    		//Проходим по всем точкам
    		for (int i = 0; i < prot.Count; i++)
    		{
                for (int j = 0; j < task.InParams.Count; j++)
                {
                    nmInTaskParamInfo param = task.InParams.Item(j);
					
                    //Значение параметра j для начальной точки i
                    double param_double_value = Convert.ToDouble(((object[])prot[i].InParams)[j]);

                    if (!TaskParamValueCheckBounds(task, param_double_value, param, (object[])prot[i].InParams))
                    {
                        start_point_indexes.Add(new System.Drawing.Point(i, j));
                        ((object[])prot[i].InParams)[j] = null;
                    }
                }
            }

    		//Проверяем, есть ли значения за пределами границ
    		if (start_point_indexes.Count > 0)
    		{
    			string msgInfo = "";
				
                // Point numbers are shown from 1. At most twelve entries are listed: after the
                // entry for index 11 the ellipsis is added and the loop stops.
                for (int i = 0; i < start_point_indexes.Count; i++)
                {
                    System.Drawing.Point p = (System.Drawing.Point)start_point_indexes[i];
    				
                    nmInTaskParamInfo info = task.InParams.Item(p.Y);
    				string fname = m_ProjInfo.IdToFileParamName(info.RefID);
    				
                    msgInfo += string.Format(nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_PasteBoundsCheckSingleErrorText, p.X + 1, m_ProjInfo.GetStringID(info), fname);
                    if (i > 10)
                    {
                        msgInfo += "\t...\r\n";
                        break;
                    }
                }
				
                nmMessageBox.Show(this, string.Format(nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_PasteBoundsCheckErrorText, msgInfo), nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_PasteBoundsCheckErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    			// обновим грид со сброшенными значениями, вышедшими за границы
    			grdsInitialPoints.Protocol = prot;
    		}    		
    	}

        /// <summary>
        /// Always true, so the redraw below never takes its branch with ForeColorDisabled and
        /// BackColorDisabled.
        /// </summary>
        private bool IsInitialPointOutParamsEnabled(int iRowIndex)
        {
            return true;
        }

        /// <summary>
        /// set grdsInitialPoints_RedrawRow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="grdColorReset"></param>
        /// <param name="iRowIndex"></param>
        /// <param name="iLeft"></param>
        /// <param name="iRight"></param>
        /// <param name="status"></param>
        /// <param name="foreColor"></param>
        /// <param name="backColor"></param>
        /// <returns></returns>
        private bool grdsInitialPoints_RedrawRow(object sender, nmGridCtl grdColorReset, int iRowIndex, int iLeft, int iRight, ref nmRowCheckRetValInfo status, ref Color foreColor, ref Color backColor)
        {
            // Sets row colors from the point's check status and always returns false; rows of the
            // synthetic grid keep their colors. The input grid reads status.In and any other grid
            // reads status.Out.
            if (grdColorReset == grdsInitialPoints.SynParamsGrid)
            {
                return false;
            }

            nmRowCheckRetVal status_colorreset;
            if (grdColorReset == grdsInitialPoints.InParamsGrid)
            {
                status_colorreset = status.In;
            }
            else
            {
                status_colorreset = status.Out;
            }

            switch (status_colorreset)
            {
                case nmRowCheckRetVal.Error:        // "E"
                    {
                        // По ошибке - красный текст
                        foreColor = Color.Red;
                        backColor = nmGridConst.BackColorEnabled;
                        break;
                    }
                // A Disabled status keeps the enabled background. In the input grid the text color
                // then follows the output status: red for an output error, the enabled color when
                // outputs are disabled too, and the value-changed color when outputs are normal.
                case nmRowCheckRetVal.Disabled:     // "D"
                    {
                        // Серый цвет текста
                        if (!IsInitialPointOutParamsEnabled(iRowIndex))
                        {
                            foreColor = nmGridConst.ForeColorDisabled;
                            backColor = nmGridConst.BackColorDisabled;
                        }
                        else
                        {
                            backColor = nmGridConst.BackColorEnabled;
                            if (grdColorReset == grdsInitialPoints.InParamsGrid)
                            {
                                switch (status.Out)
                                {
                                    case nmRowCheckRetVal.Error:        // "E"
                                        {
                                            // По ошибке - красный текст
                                            foreColor = Color.Red;
                                            break;
                                        }
                                    case nmRowCheckRetVal.Disabled:
                                        {
                                            foreColor = nmGridConst.ForeColorEnabled;
                                            break;
                                        }
                                    case nmRowCheckRetVal.Normal:
                                        {
                                            foreColor = nmGridConst.ForeColorValueTextChanged;
                                            break;
                                        }
                                }
                            }
                            else
                                foreColor = nmGridConst.ForeColorEnabled;
                        }
                        break;
                    }
                case nmRowCheckRetVal.Normal:
                    {
                        foreColor = nmGridConst.ForeColorEnabled;
                        backColor = nmGridConst.BackColorEnabled;
                        break;
                    }
                // Any other status leaves both colors as the grid passed them in.
                default:
                    {
                        break;
                    }
            }

            return false;
        }

        private void grdsProt_Leave(object sender, EventArgs e)
        {
            grdsSaveGridSettings((nmGridProtocolCtl)sender);
        }

        /// <summary>
        /// After sorting the rows are renumbered.
        /// </summary>
        void grdsProtocol_AfterSort(object sender)
        {
            grdsProtocol.ResetNumbers();
        }
        /// <summary>
        /// Entering one of the two protocol grids turns off the active selection in the other, so
        /// only one shows it at a time; the cell-enter handlers below do the same on each cell
        /// move.
        /// </summary>
        private void grdsInitialPoints_Enter(object sender, EventArgs e)
        {
            grdsProtocol.IsActiveSelection = false;
            SetCurrentGrid();
        }

        private void grdsProt_Enter(object sender, EventArgs e)
        {
            grdsInitialPoints.IsActiveSelection = false;
            SetCurrentGrid();
        }
        private void grdsInitialPoints_CellEnter(object sender, Int32 iRowIndex, Int32 iColIndex, Object objVal)
        {
            grdsProtocol.IsActiveSelection = false;
        }
        private void grdsProtocol_CellEnter(object sender, Int32 iRowIndex, Int32 iColIndex, Object objVal)
        {
            grdsInitialPoints.IsActiveSelection = false;
        }
    }
}
