using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Globalization;

using nmGrid;
using nmGridProtocol;
using nmShared;
using nmSharedConst;
using nmWinControls;
using nmProjInfo;
using nmMUI;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
    {
        #region Управление настройками алгоритма

        /// <summary>
        /// Установить настройки алгоритма на контролы согласно описанию задачи
        /// </summary>
        /// <param name="nmti">Задача</param>
        /// <param name="bDefault">Флаг сброса на умолчательные значения</param>
        protected void SetAlgorithmSettings(nmTaskInfo nmti, bool bDefault)
        {
            if (null == nmti)
                return;
            // This lets value-changed handlers tell this programmatic fill from user edits. It is
            // reset at the end of the method.
            this.m_bSetAlgorithmSettingsRuning = true;
            if (bDefault)
            {
                // Defaults are written into the task object itself, so the task and the controls
                // end up with the same values.
                this.m_ProjInfo.SetDefaultTaskValues(nmti);
            }

            this.nudAlgMaxTimeDay.Value = nmti.ExecLimit.Days;
            this.nudAlgMaxTimeHr.Value = nmti.ExecLimit.Hours;
            if ((decimal)nmti.ExecLimit.Minutes > this.nudAlgMaxTimeMinute.Minimum)
                this.nudAlgMaxTimeMinute.Value = nmti.ExecLimit.Minutes;
            else
                this.nudAlgMaxTimeMinute.Value =
                    this.nudAlgMaxTimeMinute.Minimum =
                    this.nudAlgMaxTimeMinute.Minimum;
            // This is skipped while a checkbox handler is running, so a box the user is toggling
            // is not overwritten. Otherwise each box is derived from the limits. A time limit of
            // exactly 30 days, 0 hours and 0 minutes leaves the time box unchecked, while 30 days
            // and 1 hour checks it. Any iteration count other than 15000 checks the iteration box.
            if (!this._bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged)
            {
                this.chbxTaskAlgMaxTime.Checked = !((30 == nmti.ExecLimit.Days) && (0 == nmti.ExecLimit.Hours) && (0 == nmti.ExecLimit.Minutes));
                this.chbxTaskAlgMaxIter.Checked = nmti.ExecLimit.Iterations != 15000;
            }


            // The clamp writes the bounded value back into the task, not only into the control. It
            // must come before the assignment to Value, because NumericUpDown throws
            // ArgumentOutOfRangeException for values outside Minimum..Maximum.
            if (this.nudAlgMaxIter.Minimum > nmti.ExecLimit.Iterations)
                nmti.ExecLimit.Iterations = (int)this.nudAlgMaxIter.Minimum;

            if (this.nudAlgMaxIter.Maximum < nmti.ExecLimit.Iterations)
                nmti.ExecLimit.Iterations = (int)this.nudAlgMaxIter.Maximum;

            // When the box is unchecked, the field is only hidden and keeps its previous Value.
            if (this.chbxTaskAlgMaxIter.Checked)
            {
                this.nudAlgMaxIter.Value = nmti.ExecLimit.Iterations;
                nudAlgMaxIter.Visible = true;
            }
            else
            {
                this.nudAlgMaxIter.Visible = false;
            }

            // The accuracies are clamped to the resource minimums and the result is written back
            // into the task. For example, a stored value below the minimum is shown and kept as
            // that minimum.
            if (nmMUISupport.nmTaskSettingCtlnudAlgAccurSlnMinimum > (decimal)nmti.AccuracyOfSolution)
                nmti.AccuracyOfSolution = (Double)nmMUISupport.nmTaskSettingCtlnudAlgAccurSlnMinimum;

            if (nmMUISupport.nmTaskSettingCtlnudAlgAccurConstrMinimum > (decimal)nmti.AccuracyOfConstraintsObjective)
                nmti.AccuracyOfConstraintsObjective = (Double)nmMUISupport.nmTaskSettingCtlnudAlgAccurConstrMinimum;

            this.tbAlgAccurSln.Text = nmti.AccuracyOfSolution.ToString();
            // Solution accuracy cannot be edited for multi-criteria tasks.
            this.tbAlgAccurSln.Enabled = !nmti.IsMultiCriterTask();
            this.tbAlgAccurConstr.Text = nmti.AccuracyOfConstraintsObjective.ToString();

            // Minimum is set before Value. ParetoPointNumber must be at least this minimum, or the
            // Value assignment throws ArgumentOutOfRangeException.
            long dPNmin = SetDesiredParetoNum(nmti);
            this.nudAlgDesiredParetoNum.Minimum = (decimal)dPNmin;

            this.nudAlgDesiredParetoNum.Value = (decimal)nmti.ParetoPointNumber;
            this.cbCheckInputSyn.Checked = nmti.CheckInputSyn;

            // обновление
            this.UpdateElems();
            this.m_bSetAlgorithmSettingsRuning = false;
        }
        #endregion

        #region Управление Настройками Значимости
        /// <summary>
        /// Установить на грид весов значений значимости
        /// </summary>
        /// <param name="nmti">Задача для установки</param>
        /// <param name="bDefault">Флаг сброса на умолчательные значения</param>
        protected void SetAlgorithmSignificance(nmTaskInfo nmti, bool bDefault)
        {
            if (null == nmti)
                return;
            // Row numbers start at 1 and count only used parameters: outputs first, then
            // synthetics. Three used outputs and two synthetics give rows 1..5.
            int i = 1;
            object[] arrVals;
            m_bSetAlgorithmSignificanceRuning = true;
            bool bPrevRedraw = this.grdAlgSignificance.Redraw;
            this.grdAlgSignificance.Redraw = false;
            try
            {
                this.grdAlgSignificance.Clear(false);
                foreach (nmOutTaskParamInfo opi in nmti.OutParams)
                {
                    if (nmOutTaskParamType.NotUsed != opi.Type)
                    {
                        arrVals = new object[] 
                { 
                    i,
                    this.m_ProjInfo.IdToFileParamName(opi.RefID),
                    (bDefault ? nmTaskSettingCtl.cdblDefaultAlgorithmSignificance : opi.Significance)
                };
                        // With bDefault the default goes both into the row and back into the
                        // parameter, so the grid and the task agree.
                        if (bDefault)
                            opi.Significance = nmTaskSettingCtl.cdblDefaultAlgorithmSignificance;
                        this.grdAlgSignificance.RowAdd(arrVals, false);
                        i++;
                    }
                }
                foreach (nmSyntheticTaskParamInfo sti in nmti.SyntheticParams)
                {
                    if (nmSyntheticTaskParamType.NotUsed != sti.Type)
                    {
                        arrVals = new object[] 
                { 
                    i, 
                    nmti.SyntheticParams.Item(sti.ID).Name,
                    (bDefault ? nmTaskSettingCtl.cdblDefaultAlgorithmSignificance : sti.Significance)
                };
                        if (bDefault)
                            sti.Significance = nmTaskSettingCtl.cdblDefaultAlgorithmSignificance;
                        this.grdAlgSignificance.RowAdd(arrVals, false);
                        i++;
                    }
                }

                this.grdAlgSignificance.Resort();
                // Row 0 is not a parameter row here (index 0 is excluded below), so more than one
                // row means at least one parameter. Column 2 holds the significance, the third
                // item of each row array.
                if (this.grdAlgSignificance.Grid.Rows > 1)
                {
                    this.nudAlgSignValPercent.Enabled = true;
                    if (this.grdAlgSignificance.CurrentRowIndex > 0)
                        this.ValToAlgSignificanceControl(
                            ((object[,])(this.grdAlgSignificance.ValueArr))
                            [this.grdAlgSignificance.CurrentRowIndex, 2]);
                }
                else
                {
                    this.nudAlgSignValPercent.Enabled = false;
                    // With no parameters, the control shows 1 and is disabled.
                    this.ValToAlgSignificanceControl(1);
                }
            }
            finally
            {
                // Redraw, grid initialisation and the flag are restored even if adding a row
                // throws.
                grdAlgSignificance.Redraw = bPrevRedraw;
                grdAlgSignificance.InitGrid();
                m_bSetAlgorithmSignificanceRuning = false;
            }
        }

        #endregion

        /// <summary>
        /// Запросить выбранную ноду в контроле
        /// </summary>
        /// <returns>Выбранная задача если есть проинфо и не редим интерактива, иначе - выбранный путь из ноды дерева.</returns>
        /// <remarks>С учетом этого же метода в интерактиве все обороты по поиску выбранной задачи не через ProjInfo.Tasks.SelectedTask</remarks>
        protected nmTaskInfo GetSelectedTaskFromNode()
        {
            // Returns null only when there is no project. In the ProjSettings view the selected
            // task is used; otherwise the task is mapped from the selected tree node.
            if (this.m_ProjInfo != null)
            {
                if (nmParameters.ViewModes.ProjSettings == this.ViewMode)
                {
                    return this.SelectedTask;
                }
            }
            else
                return null;
            return TvNodeToTaskInfo(this.trvMain.SelectedNode);
        }

        /// <summary>
        /// Runs on the worker thread started by FillInitialPointGrids, while the UI thread is
        /// blocked in _ipDlg.ShowDialog. A false result from PrepareProtocolPoints (cancel, no
        /// task, or an empty project protocol) leaves _ProtocolCln null, so any partly built
        /// collection is dropped and the protocol label later shows "0". If the user did not
        /// cancel, the loop waits until the dialog has a window handle, because BeginInvoke needs one
        /// and a quick run can finish before the dialog is shown. The dialog is then closed through
        /// BeginInvoke, because the worker must not touch the form directly.
        /// </summary>
        protected void StartCalcThreadFunc()
        {
            // Подготовка грида начальных точек
            this._ProtocolCln = null;
            if (!PrepareProtocolPoints(out this._ProtocolCln))
                this._ProtocolCln = null;

            // Если Отмена не была нажата - надо подождать , пока не будет открыто окно диалога для 
            // навигации по начальным точкам
            if (!this.m_bCancelInitPointFill)
                while (!this._ipDlg.IsHandleCreated)
                    nmThreadHlpr.WaitMSec(10, true);

            // Есл окно дилога все еще активно, надо нажать на кнопку Ok в этом окне, чтобы оно закрылось.
            if (this._ipDlg.IsHandleCreated && !this._ipDlg.IsDisposed)
                this._ipDlg.BeginInvoke(new MethodInvoker(this.SafeSetDlgResult));
        }

        /// <summary>
        /// Закрыть диалог ожидания с результатом OK
        /// </summary>
        private void SafeSetDlgResult()
        {
            // Setting DialogResult on a modal form closes it, so ShowDialog in
            // FillInitialPointGrids returns OK after _ProtocolCln has already been assigned.
            this._ipDlg.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Показать проверенные начальные точки задачи - умолчательный метод
        /// </summary>
        /// <returns>true - если надо показать грид полностью проверенных точек, false - если точки не полностью проверенные.</returns>
        protected bool FillInitialPoints()
        {
            return FillInitialPoints(true);
        }
        /// <summary>
        /// Показать проверенные начальные точки задачи
        /// </summary>
        /// <returns>true - если надо показать грид полностью проверенных точек, false - если точки не полностью проверенные.</returns>
        protected bool FillInitialPoints(bool fullUpdate)
        {
            if (this.m_ProjInfo == null || SelectedTask == null)
                return false;
            bool bPrevRedraw = this.grdsInitialPoints.GridsRedraw;
            this.grdsInitialPoints.GridsRedraw = false;
            try
            {

                nmProtocolPointCln nmpList = new nmProtocolPointCln();
                // Points come from GetSelectedTaskFromNode, while grid settings and the update
                // target use SelectedTask. These can differ outside the ProjSettings view.
                nmTaskInfo ti = this.GetSelectedTaskFromNode();
                if (ti != null)
                    foreach (nmTaskInitialPointInfo itf in ti.InitialPoints)
                    {
                        nmProtocolPoint nmp = new nmProtocolPoint();
                        // The arrays are cloned, so grid edits replace elements of the copies and
                        // not of the task's arrays.
                        nmp.InParams = (object[])itf.InParams.Clone();
                        nmp.OutParams = (object[])itf.OutParams.Clone();
                        // The chained assignment also resets the task point's flag from its State.
                        nmp.bFullCalculatedPoint = itf.bFullCalculatedPoint = itf.State == nmTaskInitialPointState.Full;

                        // Synthetics are computed only for fully calculated points. Other points
                        // get arrays of nulls of the synthetic count, in both the task point and
                        // the grid point, so column counts stay aligned.
                        if (ti.SyntheticParams.Count > 0)
                        {
                            if (nmp.bFullCalculatedPoint)
                            {
                                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(this.m_ProjInfo, ti, nmp, false, false, true);
                                if (nmp == null)
                                {
                                    SharedLog.AddToLogAssert("FillInitialPoints - ошибка при расчете синтетиков!");
                                    nmp.SyntheticParams = new object[ti.SyntheticParams.Count];
                                    nmMathHelper.GenerateAbnormalValue(ref nmp.SyntheticParams);
                                }
                                else
                                {
                                    itf.SyntheticParams = (object[])nmp.SyntheticParams.Clone();
                                }
                            }
                            else
                            {
                                itf.SyntheticParams = new object[ti.SyntheticParams.Count];
                                nmp.SyntheticParams = new object[ti.SyntheticParams.Count];
                            }
                        }
                        nmpList.Add(nmp);
                    }
                // With fullUpdate false the current grid settings are kept. GridSettings is
                // created on first use.
                if (this.m_ProjInfo != null && fullUpdate)
                {
                    if (SelectedTask.GridSettings == null)
                        SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();
                    this.grdsInitialPoints.GridSettings(SelectedTask.GridSettings.InitialPoints);
                }
                this.grdsInitialPoints.ProjInfoUpdate(this.m_ProjInfo, nmpList, fullUpdate,
                    (this.m_ProjInfo == null ? null : this.m_ProjInfo.Tasks.SelectedTask));
                this.pnlInitialPoints.Enabled =
                    this.pnlProtocol.Enabled =
                    this.splInitialPointsH.Enabled = (this.m_ProjInfo != null);
            }
            catch (Exception e)
            {
                SharedLog.AddToLog("nmTaskSettingsCtlFillInitialPoints", e, true);
            }
            finally
            {
                // Grids are initialised and their settings saved even after an exception. Redraw
                // is restored last, so the grid repaints once.
                this.grdsInitialPoints.InitGrids();
                this.grdsSaveGridSettings(this.grdsInitialPoints);
                this.grdsInitialPoints.GridsRedraw = bPrevRedraw;
            }
            // Also returns true after a logged exception. Only a missing project or task gives
            // false.
            return true;
        }

        /// <summary>
        /// Проверка значения параметра на попадание в установленный диапазон
        /// </summary>
        /// <param name="nmti">Задача, содержащая параметр</param>
        /// <param name="dblVal">Значение</param>
        /// <param name="p">Описание параметра</param>
        /// <param name="arrInParams">Массив входных значений для попадания в границы в случае непостоянных границ</param>
        /// <returns>True - значение входит в заданные границы, False - не входит</returns>
        protected bool TaskParamValueCheckBounds(nmTaskInfo nmti, Double dblVal, nmInTaskParamInfo p, object[] arrInParams)
        {
            // Если параметр - абсолютно не число
            if (nmMathHelper.ValueIsAbnormal(dblVal))
                return false;

            // A variable limit is an equality check against the evaluated formula, within plus or
            // minus the accuracy. A limit of 10 with accuracy 0.01 accepts 9.99..10.01. Without
            // input values the formula cannot be filled, so the value is accepted.
            if (nmInTaskParamType.VariableLimit == p.Type)
            {
                if (arrInParams == null)
                    return true;
                else
                {
                    int index = nmti.InParams.IndexOf(p);
                    string dynamicLimitFormula = null;

                    try
                    {
                        dynamicLimitFormula = nmTaskParamHelper.FillParamFormula(this.m_ProjInfo, nmti, p, arrInParams);
                    }
                    catch (Exception ex)
                    {
                        // A failure to fill the formula shows a message and rejects the value. A
                        // parse failure or an abnormal result (the branches below) throws
                        // nmException with code -2 instead of returning false.
                        nmMessageBox.Show
                            (this, string.Format(nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText,
                            this.m_ProjInfo.IdToFileParamName(p.RefID), ex.Message),
                            nmMUISupport.nmTaskParamValueCheckBoundsErrCaption,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    Boolean bIsError = false;
                    Double dynamicLimit = nmTaskParamHelper.FastParseExpression(
                        dynamicLimitFormula, ref bIsError);
                    if (bIsError == true)
                    {
                        throw new nmException
                            (-2, string.Format(nmMUISupport.nmTaskSettingCtlTaskParamValueCheckBoundsParseExpressionError,
                            this.m_ProjInfo.IdToFileParamName(nmti.InParams.Item(index).RefID)));
                    }
                    else if (nmMathHelper.ValueIsAbnormal(dynamicLimit))
                    {
                        throw new nmException
                            (-2, string.Format(nmMUISupport.nmTaskSettingCtlTaskParamValueCheckBoundsParseExpressionError,
                            this.m_ProjInfo.IdToFileParamName(nmti.InParams.Item(index).RefID)));
                    }
                    else
                        return (((dynamicLimit - nmti.AccuracyOfConstraintsObjective) <= dblVal) && ((dynamicLimit + nmti.AccuracyOfConstraintsObjective) >= dblVal));
                }
            }
            else
            {
                // Fixed bounds are widened by the constraint accuracy on both sides. With bottom
                // 0, top 100 and accuracy 0.5, values from -0.5 to 100.5 pass. The abnormal-value
                // check above is needed because a NaN would fail both comparisons and so be
                // accepted.
                if ((p.LimitBottom - nmti.AccuracyOfConstraintsObjective) > dblVal)
                    return false;
                if ((p.LimitTop + nmti.AccuracyOfConstraintsObjective) < dblVal)
                    return false;
                else
                    return true;
            }
        }

        /// <summary>
        /// Проверка значения выходного параметра на попадание в установленный диапазон
        /// </summary>
        /// <param name="nmti">Задача, содержащая параметр</param>
        /// <param name="dblVal">Значение</param>
        /// <param name="p">Описание параметра</param>
        /// <returns>True - значение входит в заданные границы, False - не входит</returns>
        protected bool TaskParamValueCheckBounds(nmTaskInfo nmti, Double dblVal, nmOutTaskParamInfo p)
        {
            // Если параметр - абсолютно не число
            if (nmMathHelper.ValueIsAbnormal(dblVal))
                return false;
            bool bRes;

            // Bit 1 of LimitType enables the top bound and bit 2 the bottom bound, both widened by
            // the accuracy. LimitType 0 checks nothing and 3 checks both. With top 5 and accuracy
            // 0.1, the value 5.05 passes.
            bRes = (1 & (int)p.LimitType) == 0 || p.LimitTop + nmti.AccuracyOfConstraintsObjective >= dblVal;
            if (bRes)
                bRes = (2 & (int)p.LimitType) == 0 || p.LimitBottom - nmti.AccuracyOfConstraintsObjective <= dblVal;
            return bRes;
        }

        /// <summary>
        /// Проверка значения сингетического параметра на попадание в установленный диапазон
        /// </summary>
        /// <param name="nmti">Задача, содержащая параметр</param>
        /// <param name="dblVal">Значение</param>
        /// <param name="p">Описание параметра</param>
        /// <returns>True - значение входит в заданные границы, False - не входит</returns>
        protected bool TaskParamValueCheckBounds(nmTaskInfo nmti, Double dblVal, nmSyntheticTaskParamInfo p)
        {
            // Если параметр - абсолютно не число
            if (nmMathHelper.ValueIsAbnormal(dblVal))
                return false;
            bool bRes;

            // Same bit rules as for output parameters: bit 1 is the top bound and bit 2 the bottom
            // bound.
            bRes = (1 & (int)p.LimitType) == 0 || p.LimitTop + nmti.AccuracyOfConstraintsObjective >= dblVal;
            if (bRes)
                bRes = (2 & (int)p.LimitType) == 0 || p.LimitBottom - nmti.AccuracyOfConstraintsObjective <= dblVal;
            return bRes;
        }

        /// <summary>
        /// Проверка значения точки протокола на попдание в интервал всех параметров задачи
        /// </summary>
        /// <param name="nmti">Задача для проверки</param>
        /// <param name="nmcpp">Объект точки протокола</param>
        /// <param name="bInCheck">Флаг помечающий, необходимо ли проверять входные параметры в задаче.</param>
        /// <param name="bOutCheck">Флаг помечающий, необходимо ли проверять выходные параметры  в задаче.</param>
        /// <param name="bSyntheticCheck">Флаг помечающий, необходимо ли проверять синтетические параметры  в задаче.</param>
        /// <returns>True - значений параметров удовлетворяет заданным ограничениям, False - значения параметров и ограничения разнятся.</returns>
        protected bool CalcProtocolPointTaskCheck(nmTaskInfo nmti, nmCalcProtocolPoint nmcpp, bool bInCheck, bool bOutCheck, bool bSyntheticCheck)
        {
            // A null task or point fails the check. A group is skipped, and so passes, when its
            // flag is off or its array is null or empty. Values are matched to parameters by
            // position, so a length mismatch fails, as does any value that cannot be converted to
            // double. Input checks receive the whole input array so that variable limits can be
            // evaluated.
            if (nmti == null || nmcpp == null)
                return false;
            object[] arr;
            arr = nmcpp.Protocol.InParams;
            if (bInCheck && arr != null && arr.Length != 0)
            {
                if (nmti.InParams.Count != arr.Length)
                    return false;
                else
                {
                    Double dblVal;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (!nmConverter.CanConvertToDouble(arr[i], false))
                            return false;
                        dblVal = Convert.ToDouble(arr[i]);
                        if (!(this.TaskParamValueCheckBounds(nmti, dblVal, nmti.InParams.Item(i), arr)))
                            return false;
                    }
                }
            }

            arr = nmcpp.Protocol.OutParams;
            if (bOutCheck && arr != null && arr.Length != 0)
            {
                if (nmti.OutParams.Count != arr.Length)
                    return false;
                else
                {
                    Double dblVal;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (!nmConverter.CanConvertToDouble(arr[i], false))
                            return false;
                        dblVal = Convert.ToDouble(arr[i]);
                        if (!(this.TaskParamValueCheckBounds(nmti, dblVal, nmti.OutParams.Item(i))))
                            return false;
                    }
                }
            }

            arr = nmcpp.Protocol.SyntheticParams;
            if (bSyntheticCheck && arr != null && arr.Length != 0)
            {
                if (nmti.SyntheticParams.Count != arr.Length)
                    return false;
                else
                {
                    Double dblVal;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (!nmConverter.CanConvertToDouble(arr[i], false))
                            return false;
                        dblVal = Convert.ToDouble(arr[i]);
                        if (!(this.TaskParamValueCheckBounds(nmti, dblVal, nmti.SyntheticParams.Item(i))))
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Подготовить точки протокола к показу
        /// </summary>
        /// <param name="nmppCln">Ссылка на обновляемую коллекцию точек протокола</param>
        /// <returns>True - все прошло успешно, False - была команда на прерывание.</returns>
        private bool PrepareProtocolPoints(out nmProtocolPointCln nmppCln)
        {
            // The out collection is always assigned, even on the early false return.
            nmppCln = new nmProtocolPointCln();

            // The emptiness test looks at the project-wide protocol, while TaskIsCalculated looks
            // at the task's own protocol.
            if (this.m_ProjInfo == null || SelectedTask == null || this.m_ProjInfo.CalcProtocol.Count <= 0)
                return false;
            nmTaskInfo nmti = this.SelectedTask;
            if (nmti != null)
            {
                nmCalcProtocolPoint cp;
                // Проходим по всей коллекции выбранной задачи
                foreach (nmCalcProtocolPoint ptClc in m_ProjInfo.CalcProtocol)
                {
                    cp = ptClc.CreateCopy();
                    double[] dbl;
                    dbl = nmTaskParamHelper.CalcTaskSyntheticParams(this.m_ProjInfo, nmti, cp, true);
                    // Points whose synthetic calculation returns null are dropped without a cancel
                    // check. Inputs are always filtered; outputs and synthetics are filtered only
                    // when bFullProtocolFilter is set.
                    if (dbl != null)
                    {
                        cp.Protocol.SyntheticParams = new object[dbl.Length];
                        dbl.CopyTo(cp.Protocol.SyntheticParams, 0);
                        Boolean bFullCheck = nmti.InitialPoints.bFullProtocolFilter;
                        if (this.CalcProtocolPointTaskCheck(nmti, cp, true, bFullCheck, bFullCheck))
                            // Добавляем точку в обернутый объект указанной коллекции
                            nmppCln.Add(cp.Protocol);
                        // Cancel is polled once per processed point. The false result makes the
                        // caller discard what was collected so far.
                        if (this.m_bCancelInitPointFill)
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Обновить грид протокола расчета.
        /// </summary>
        protected bool FillProtocol(nmProtocolPointCln nmppCln)
        {
            if (this.m_ProjInfo == null || SelectedTask == null)
                return false;

            this.grdsProtocol.Refresh();

            bool bPrevRedraw = this.grdsProtocol.GridsRedraw;
            this.grdsProtocol.GridsRedraw = false;
            try
            {
                if (this.m_ProjInfo != null)
                {
                    if (SelectedTask.GridSettings == null)
                        SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();
                    this.grdsProtocol.GridSettings(SelectedTask.GridSettings.Protocol);
                }
                // Outside the ProjSettings view the grid is bound to the current parametric
                // study's task.
                this.grdsProtocol.ProjInfoUpdate(this.m_ProjInfo, nmppCln, (this.m_ProjInfo == null ? null :
                    ((this.ViewMode == nmParameters.ViewModes.ProjSettings) ? this.m_ProjInfo.Tasks.SelectedTask :
                    this.m_ProjInfo.GetCurrentParametricStudy().Task)));
                // A null collection, as left by a cancelled or empty preparation, is shown as "0".
                this.lblProtocolPointCount.Text = (nmppCln == null ? "0" : nmppCln.Count.ToString());
                return true;
            }
            catch (Exception e)
            {
                SharedLog.AddToLog("nmTaskSettingsCtl.FillProtocol", e, true);
                // Returns true even when the update failed and was only logged.
                return true;
            }
            finally
            {
                this.grdsProtocol.GridsRedraw = bPrevRedraw;
            }

        }
        /// <summary>
        /// Обновить грида начальных точек и проткола
        /// </summary>
        /// <param name="bInitPoints">Начальные точки - обновить?</param>
        /// <param name="bProtocol">Протокол - обновлять?</param>
        /// <returns>True - все прошло успешно, False - была команда на прерывание.</returns>
        protected bool FillInitialPointGrids(bool bInitPoints, bool bProtocol)
        {
            if (this.m_ProjInfo == null || this.m_ProjInfo.Tasks.Count <= 0)
                return false;
            this.m_bFillGrids = true;
            this.lblProtocol.Refresh();
            bool bCurGridActivityState = this.grdsProtocol.IsActiveSelection;
            bool bPrevRedrawInit = this.grdsInitialPoints.GridsRedraw;
            bool bPrevRedrawProto = this.grdsProtocol.GridsRedraw;
            if (bInitPoints)
                this.grdsInitialPoints.GridsRedraw = false;
            if (bProtocol)
                this.grdsProtocol.GridsRedraw = false;
            bool bRes = true;
            try
            {
                this.m_bCancelInitPointFill = false;

                Thread calcThread = new Thread(new ThreadStart(StartCalcThreadFunc));
                calcThread.Name = "Prepare task settings grids data";

                CultureInfo newCI = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                newCI.NumberFormat.NumberDecimalSeparator = ".";


                calcThread.CurrentCulture = newCI;
                calcThread.Start();

                // Если нажатая кнопка не OK, тогда мы не выходим из диалога, пока поток расчета проверки протокола не закончит свою работу.
                if (System.Windows.Forms.DialogResult.Cancel == this._ipDlg.ShowDialog(this))
                {
                    // On Cancel the flag makes PrepareProtocolPoints stop after its current point.
                    // Join then waits for the worker, so _ProtocolCln is not read while it is
                    // still being written.
                    this.m_bCancelInitPointFill = true;
                    calcThread.Join();
                }
                // Both fills run only after the dialog has closed. Because && short-circuits, the
                // protocol grid is not filled when FillInitialPoints returns false.
                bRes = ((bInitPoints) ? (this.FillInitialPoints()) : true) &&
                    ((bProtocol) ? (this.FillProtocol(this._ProtocolCln)) : true);
            }
            catch
            {
                // Исключения пользователю ни к чему.не надо
            }
            finally
            {
                // The redraw state is restored only for the grids that were switched off. Active
                // selection goes back to whichever grid had it before, and a view change is fired
                // for that grid. m_bFillGrids is cleared in the inner finally even if this restore
                // throws.
                try
                {
                    if (bInitPoints)
                        this.grdsInitialPoints.GridsRedraw = bPrevRedrawInit;
                    if (bProtocol)
                        this.grdsProtocol.GridsRedraw = bPrevRedrawProto;
                    if (bCurGridActivityState)
                    {
                        this.grdsProtocol.IsActiveSelection = true;
                        this.grdsInitialPoints.IsActiveSelection = false;
                        this.FireProjViewChanged(this.grdsProtocol.ActiveSelectionGrid);
                    }
                    else
                    {
                        this.grdsProtocol.IsActiveSelection = false;
                        this.grdsInitialPoints.IsActiveSelection = true;
                        this.FireProjViewChanged(this.grdsInitialPoints.ActiveSelectionGrid);
                    }
                    this.ParamArrowsRecreate(true);
                }
                finally
                {
                    this.m_bFillGrids = false;
                }
            }
            return bRes;
        }
        protected bool FillInitialPointGrids()
        {
            return FillInitialPointGrids(true, true);
        }

        /// <summary>
        /// Сохранить в задаче начальные точки 
        /// </summary>
        /// <param name="nmppCln">Коллекция с начальными точками</param>
        protected void SaveInitialPoints(nmProtocolPointCln nmppCln)
        {
            nmTaskInfo nmti = this.GetSelectedTaskFromNode();
            if (nmti == null)
                return;
            // All stored points are replaced. The point's arrays are assigned, not cloned, so the
            // task shares them with the passed collection. Synthetic values are not stored.
            nmti.InitialPoints.Clear();
            foreach (nmProtocolPoint pi in nmppCln)
            {
                nmTaskInitialPointInfo itpt = new nmTaskInitialPointInfo();
                itpt.State = ((pi.bFullCalculatedPoint) ? nmTaskInitialPointState.Full : nmTaskInitialPointState.Simple);
                itpt.InParams = pi.InParams;
                itpt.OutParams = pi.OutParams;
                itpt.bFullCalculatedPoint = pi.bFullCalculatedPoint;
                nmti.InitialPoints.Add(itpt);
            }
            this.ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Обновление первой колонки в гриде.
        /// </summary>
        /// <param name="grd">Обновляемый грид.</param>
        protected void GridFirstColRefresh(nmGridCtl grd)
        {
            if (grd == null)
                return;
            // Writes the row index into column 0 of every row, row 0 included; four rows get 0, 1,
            // 2, 3. A grid with one row or less is left as is.
            int rows = nmArrayHelper.Count((Array)(grd.ValueArr), nmGridConst.ciArrDimRow);
            if (rows <= 1)
                return;
            for (int i = 0; i < rows; i++)
                (grd.ValueArr as object[,]).SetValue(i, i, 0);
            grd.Resort();
        }

        /// <summary>
        /// Проверка - провеялась ли задача 
        /// </summary>
        /// <param name="task">Задача, которую надо проверить</param>
        /// <returns>True - если провеялась, False - если нет</returns>
        protected static bool TaskIsCalculated(nmTaskInfo task)
        {
            // The task must not be null. It counts as calculated when its own protocol has at
            // least one point.
            return task.CalcProtocol.Count > 0;
        }
        /// <summary>
        /// Проверить - проверялась ли текущая задача
        /// </summary>
        /// <returns>True - если проверялась, False - если нет </returns>
        protected bool TaskIsCalculated()
        {
            if (this.m_ProjInfo == null || this.m_ProjInfo.Tasks == null || this.m_ProjInfo.Tasks.Count == 0)
                return false;
            return TaskIsCalculated(this.SelectedTask);
        }
        /// <summary>
        /// Запросить у пользователя тип модификации задачи
        /// </summary>
        protected nmTaskModifyType GetTaskModifyType()
        {
            // If the task limit check fails, None is returned without showing the dialog.
            // Cancelling the dialog also gives None.
            if (!nmProjInfoCls.CheckTaskLimit(this.m_ProjInfo))
                return nmTaskModifyType.None;

            using (dlgTaskModify dlg = new dlgTaskModify(this.m_ProjInfo))
            {
                if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog(this))
                    return dlg.TaskModifyType;
                else
                    return nmTaskModifyType.None;
            }
        }
        /// <summary>
        /// Проверка - удовлетворяет ли задача всем ограничениям по параметрам в программе и в наличии в текущей лицензии.
        /// </summary>
        private bool IsTaskMeetLicTerms(nmTaskInfo nmti)
        {
            if (this.m_ProjInfo == null)
                return false;
            nmCollection inParams = new nmCollection();
            nmCollection outParams = new nmCollection();
            nmCollection syntheticParams = new nmCollection();
            nmCollection changedParams = new nmCollection();
            nmProjInfoCls.GetSortedParams(this.m_ProjInfo, nmti, out inParams, out outParams, out syntheticParams, out changedParams);

            return true;
        }
        /// <summary>
        /// Запросить у пользователя разрешение на модификацию проверенной задачи с переходом в PreReworkMode.
        /// </summary>
        /// <returns>True - если разрешение дано, False - если нет.</returns>
        public bool CheckTaskModified()
        {
            if (this.m_ProjInfo == null)
                return false;

            nmTaskInfo ti = this.SelectedTask;
            if (ti == null)
                return false;

            // Modification is allowed without asking while algorithm descriptions are loading,
            // when the task is already in PreReworkMode, or when it has no protocol.
            if (this._bIsLoadAlgorithmsDescriptions)
                return true;

            if (ti.PreReworkMode)
                return true;

            if (!this.TaskIsCalculated())
                return true;

            if (System.Windows.Forms.DialogResult.OK !=
                nmMessageBox.Show(
                this,
                nmMUISupport.nmTaskSettingCtlCheckTaskModifiedTaskAlreadyCalcText,
                nmMUISupport.nmTaskSettingCtlCheckTaskModifiedTaskAlreadyCalcCaption,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question))
                return false;
            else
            {
                // The copy taken on consent is the state that PreworkModeTaskRestore can later
                // return to.
                ti.PreReworkMode = true;
                this.m_ProjInfo.Tasks.PreReworkModeTaskCopy = ti.CreateCopy(true);
                this.ProjInfoChangedInternal(false);
                return true;
            }
        }
        /// <summary>
        /// Провести модификацию задачи, если возможно
        /// </summary>
        /// <returns>True - модификация разрешена, False - модификация отменена, и ее не следует выполнять</returns>
        protected bool DoTaskModifyInternal()
        {
            return DoTaskModifyInternal(false);
        }
        /// <summary>
        /// Провести модификацию задачи, последствия которой заранее неясны. Данный метод используется при сдвиге границ. Дело в том, что
        /// могут напркмую использоваться синтетики, и понять, будет фильтрация или нет достаточно сложно.
        /// </summary>
        /// <param name="bForseModify">Флаг, true, если надо </param>
        /// <remarks>Используется при установленном PreReworkMode</remarks>

        protected bool DoTaskModifyInternal(bool bForseModify)
        {
            // An uncalculated task is modified freely, and this is decided before the project null
            // check.
            if (!this.TaskIsCalculated())
                return true;
            if (this.m_ProjInfo == null)
                return false;

            nmTaskInfo ti = this.SelectedTask;
            bool bNeedTaskModify = false;

            if (SelectedTask.PreReworkMode)
            {
                // Предварительно выясняем - не хочет ли пользователь пойти по лже-пути и восстановить все, как было
                // только после модификации? - это, вообще-то включает в себя модификацию.
                if (!bForseModify)
                {
                    // Yes continues the modification and Cancel aborts it. No asks for
                    // confirmation and then restores the pre-rework task and reselects the tree
                    // node. Both No paths return false.
                    DialogResult result = nmMessageBox.Show(this,
                    nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalRevorgQuestText,
                    nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalRevorgQuestCaption,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel)
                        return false;
                    else if (result == DialogResult.No)
                    {
                        // Если пользователь настаивает, то, хоть он об ошибке его губит, у него это получается
                        if (DialogResult.OK == nmMessageBox.Show(this,
                            nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalConfirmRevorgQuestText,
                            nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalRevorgQuestCaption,
                            MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question))
                        {
                            this.m_ProjInfo.PreworkModeTaskRestore();
                            trvMain_AfterSelect(trvMain, null);
                        }
                        return false;
                    }
                }
            }
            else
                if (this.m_ProjInfo.Tasks.PreReworkModeTaskCopy != null)
            {
                // A leftover copy without PreReworkMode is dropped and traced, so the next step
                // snapshots the current task instead.
                this.m_ProjInfo.Tasks.PreReworkModeTaskCopy = null;
                System.Diagnostics.Trace.WriteLine("WARNING! nmTaskSettingCtl.DoTaskModifyInternal - m_ProjInfo.Tasks.PreReworkModeTaskCopy exists, but SelectedTask.PreReworkMode == FALSE!");
            }
            if (this.m_ProjInfo.Tasks.PreReworkModeTaskCopy == null)
                this.m_ProjInfo.Tasks.PreReworkModeTaskCopy = ti.CreateCopy(true);

            // A changed synthetic count makes the old result views incompatible. No restores the
            // original task, and Yes resets the result profiles.
            if (this.m_ProjInfo.Tasks.PreReworkModeTaskCopy.SyntheticParams.Count != ti.SyntheticParams.Count)
            {
                if (DialogResult.No == MessageBox.Show(this, "Новая постановка задачи не совместима с старой постановкой задачи по составу параметров, поэтому настройки интерфейса раздела \"Результаты\" будут сброшены на значения по умолчанию. Продолжить модификацию с сбросом настроек (Да), или вернуться к оригинальной постановке задачи (Нет)?", "Несовместимые постановки задачи", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    this.m_ProjInfo.PreworkModeTaskRestore();
                    trvMain_AfterSelect(trvMain, null);
                    return false;
                }
                else
                    ti.InitDefaultProfile();
            }

            this.m_ProjInfo.Tasks.bFullUpdate = true;


            foreach (ResultGUIProfile profile in ti._arrResultGUIProfiles)
            {
                // Clearing these flags makes the result grids initialise again for the modified
                // task.
                profile.ObjImprGridInited = profile.HistoryGridInited = profile.ParetoGridInited = false;
            }

            nmTaskModifyType mtModifyType = GetTaskModifyType();

            // Обрабатываем случай, когда мы не можем перевести задачу в модификацию по типу alg изменились
            switch (mtModifyType)
            {
                case nmTaskModifyType.AdditionalCalc:
                case nmTaskModifyType.SemiFullCalc:
                case nmTaskModifyType.FullCalc:
                    bNeedTaskModify = true;
                    break;
                default:
                    bNeedTaskModify = false;
                    break;
            }

            // Any type other than the three calculation types cancels the modification. The copy
            // is kept only if the task is in PreReworkMode, so it can still be restored.
            if (!bNeedTaskModify)
            {
                if (!SelectedTask.PreReworkMode)
                    m_ProjInfo.Tasks.PreReworkModeTaskCopy = null;
                return false;
            }

            this.FireCalculatedTaskModified(mtModifyType);

            if (m_ProjInfo.Tasks.PreReworkModeTaskCopy != null)
            {
                // When the names differ ignoring case, the old copy goes back into the selected
                // slot. The modified task gets new IDs and is appended as a new selected task, so
                // both tasks are kept. With equal names, the modified task stays in place and the
                // copy is discarded.
                if (!ti.Name.ToUpper().Equals(m_ProjInfo.Tasks.PreReworkModeTaskCopy.Name.ToUpper()))
                {
                    m_ProjInfo.Tasks.PreReworkModeTaskCopy.PreReworkMode = false;
                    if (m_ProjInfo.Tasks.PreReworkModeTaskCopy.ParetoDynamicList.Count == 0)
                        m_ProjInfo.Tasks.PreReworkModeTaskCopy.ParetoDynamicList.Collect();
                    m_ProjInfo.Tasks.Set(m_ProjInfo.Tasks.Selected, m_ProjInfo.Tasks.PreReworkModeTaskCopy);
                    this.m_ProjInfo.IdReset(ti);
                    m_ProjInfo.Tasks.Add(ti);
                    m_ProjInfo.Tasks.Selected = m_ProjInfo.Tasks.IndexOf(ti);
                    VisibleInitialPoints(SelectedTask);
                    m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);
                    Reload();
                }
                m_ProjInfo.Tasks.PreReworkModeTaskCopy = null;
            }
            ProjInfoChangedInternal(false);
            // Autosave runs only after a modification that was carried out.
            nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            return true;
        }

    }
}
