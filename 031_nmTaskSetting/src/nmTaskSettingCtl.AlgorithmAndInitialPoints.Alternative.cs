/*
 * Implements the algorithm, significance, initial-point and task-modification parts of the task
 * settings control. Algorithm limits and accuracies are clamped into the ranges of their controls
 * and written back to the task before display. Filling the initial-point and protocol grids starts
 * a worker thread that filters the project's calculation protocol, while a modal progress dialog
 * runs on the GUI thread. The worker closes that dialog when it finishes, and a cancel from the
 * user raises m_bCancelInitPointFill so the worker stops early. Task modification uses
 * PreReworkMode and PreReworkModeTaskCopy so the original statement of the task can be restored or
 * kept as a separate task.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using nmWinControls;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmGrid;

namespace nmTaskSetting
{
	public partial class nmTaskSettingCtl : UserControl, IDetailControl
	{
		/// <summary>
		/// Установка значений для настроек задачи
		/// </summary>
		/// <param name="nmti">Задача, для которой необходимо установить значения</param>
		/// <param name="bDefault">Признак - взять значения по умолчанию</param>
		protected void SetAlgorithmSettings(nmTaskInfo nmti, Boolean bDefault)
		{
			if (nmti == null)
				return;
			// The flag stays raised while the controls below are assigned, and is lowered only at
			// the very end of the method.
			m_bSetAlgorithmSettingsRuning = true;
			// Defaults are written into the task object itself, so the controls below show them
			// and the task keeps them.
			if (bDefault)
				m_ProjInfo.SetDefaultTaskValues(nmti);

			// На случай загрузки внешнего файла с проектом данные для ограничения
			// взятия по умолчанию из него же могут быть некорректными.
			nudAlgMaxTimeDay.Value   = nmti.ExecLimit.Days;
			nudAlgMaxTimeHr.Value    = nmti.ExecLimit.Hours;
			// When the minute part is not above the control's Minimum, the Minimum is shown
			// instead, so the Value assignment stays within range.
			if (nmti.ExecLimit.Minutes > nudAlgMaxTimeMinute.Minimum)
				nudAlgMaxTimeMinute.Value  = nmti.ExecLimit.Minutes;
			else
				nudAlgMaxTimeMinute.Value = nudAlgMaxTimeMinute.Minimum;

			// The check boxes are derived from the limits only while
			// _bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged is false; otherwise their current state
			// is kept.
			if (!_bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged)
			{
				// A limit of exactly 30 days, 0 hours and 0 minutes leaves the box unchecked; any
				// other value checks it (30 d 2 h gives checked).
				chbxTaskAlgMaxTime.Checked = !(30 == nmti.ExecLimit.Days && 0 == nmti.ExecLimit.Hours && 0 == nmti.ExecLimit.Minutes);
				// Exactly 15000 iterations leaves the box unchecked. This test runs before the
				// clamping below.
				chbxTaskAlgMaxIter.Checked = !(15000 == nmti.ExecLimit.Iterations);
			}

			// Iterations are clamped into the control's Minimum..Maximum range and written back to
			// the task, so the Value assignment cannot leave that range.
			if (nudAlgMaxIter.Minimum > nmti.ExecLimit.Iterations)
				nmti.ExecLimit.Iterations = (int)nudAlgMaxIter.Minimum;
			if (nudAlgMaxIter.Maximum < nmti.ExecLimit.Iterations)
				nmti.ExecLimit.Iterations = (int)nudAlgMaxIter.Maximum;
			if (chbxTaskAlgMaxIter.Checked)
			{
				nudAlgMaxIter.Value   = nmti.ExecLimit.Iterations;
				nudAlgMaxIter.Visible = true;
			}
			else nudAlgMaxIter.Visible = false;
			
			// Both accuracies are raised to their localized minimums when lower, and the raised
			// value is stored in the task.
			if (nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgAccurSlnMinimum > (decimal)nmti.AccuracyOfSolution)
				nmti.AccuracyOfSolution = (double)nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgAccurSlnMinimum;
			if (nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgAccurConstrMinimum > (decimal)nmti.AccuracyOfConstraintsObjective)
				nmti.AccuracyOfConstraintsObjective = (double)nmMUI.nmMUISupport.nmTaskSettingCtlnudAlgAccurConstrMinimum;

			tbAlgAccurSln.Text    = (nmti.AccuracyOfSolution).ToString();
			// For a multi-criteria task the solution accuracy box is shown but disabled.
			tbAlgAccurSln.Enabled = !nmti.IsMultiCriterTask();
			tbAlgAccurConstr.Text = (nmti.AccuracyOfConstraintsObjective).ToString();

			// Кол-во Парето-точек для многокритериальной задачи
			var minNum = SetDesiredParetoNum(nmti);
			// Minimum is set before Value. NumericUpDown rejects a Value outside Minimum..Maximum,
			// so ParetoPointNumber must be at least the returned minimum.
			nudAlgDesiredParetoNum.Minimum = minNum;
			nudAlgDesiredParetoNum.Value = nmti.ParetoPointNumber;

			cbCheckInputSyn.Checked = nmti.CheckInputSyn;

			// Обновление состояния элементов управления формы
			UpdateElems();
			m_bSetAlgorithmSettingsRuning = false;
		}

		/// <summary>
		/// Установка значений для значимостей параметров задачи
		/// </summary>
		/// <param name="nmti">Задача, для которой необходимо установить значения</param>
		/// <param name="bDefault">Признак - взять значения по умолчанию</param>
		protected void SetAlgorithmSignificance(nmTaskInfo nmti, Boolean bDefault)
		{
			if (nmti == null)
				return;
			m_bSetAlgorithmSignificanceRuning = true;
			// The grid's redraw state is saved, and the finally block restores it even if filling
			// fails.
			var bRedraw = grdAlgSignificance.Redraw;
			grdAlgSignificance.Redraw = false;
			try
			{
				grdAlgSignificance.Clear(false);
				// Rows are numbered from 1. Synthetic parameters continue the numbering after the
				// output parameters, so with two output rows the first synthetic row gets 3.
				var index = 1;
				// Only output parameters whose Type is not none get a row. Each row holds [number,
				// parameter name, significance].
				foreach (nmOutTaskParamInfo nmotpi in nmti.OutParams)
					if (nmotpi.Type != nmOutTaskParamType.none)
					{
						// With bDefault the row shows the default significance, and the same
						// default overwrites the parameter's stored significance.
						object[] oa = new object[3] {index, m_ProjInfo.IdToFileParamName(nmotpi.RefID), bDefault ? cdblDefaultAlgorithmSignificance : nmotpi.Significance};
							nmti.OutParams.IndexOf(nmotpi);
						if (bDefault)
							nmotpi.Significance = cdblDefaultAlgorithmSignificance;
						grdAlgSignificance.RowAdd(oa, false);
						index++;
					}
				foreach (nmSyntheticTaskParamInfo nmstpi in nmti.SyntheticParams)
					if (nmstpi.Type != nmSyntheticTaskParamType.none)
					{
						object[] oa = new object[3] {index, nmti.SyntheticParams.Item(nmstpi.ID).Name, bDefault ? cdblDefaultAlgorithmSignificance : nmstpi.Significance};
						nmti.SyntheticParams.IndexOf(nmstpi);
						if (bDefault)
							nmstpi.Significance = cdblDefaultAlgorithmSignificance;
						grdAlgSignificance.RowAdd(oa, false);
						index++;
					}
				// Resort runs once, after all rows are added.
				grdAlgSignificance.Resort();
				// A row count above 1 and a current index above 0 are taken as having a data row
				// to edit. The value shown is column 2 (significance) of the current row.
				if (grdAlgSignificance.Grid.Rows > 1)
				{
					nudAlgSignValPercent.Enabled = true;
					if (grdAlgSignificance.CurrentRowIndex > 0)
						ValToAlgSignificanceControl(((object[,])grdAlgSignificance.ValueArr)[grdAlgSignificance.CurrentRowIndex, 2]);
				}
				else
				{
					// With no rows to edit, the editor is disabled and shows 1.
					nudAlgSignValPercent.Enabled = false;
					ValToAlgSignificanceControl(1);
				}
			}
			finally
			{
				grdAlgSignificance.Redraw = bRedraw;
				// InitGrid runs after redraw is restored.
				grdAlgSignificance.InitGrid();
				m_bSetAlgorithmSignificanceRuning = false;
			}
		}

		/// <summary>
		/// Задача, выбранная на дереве
		/// </summary>
		protected nmTaskInfo GetSelectedTaskFromNode()
		{
			// Without a project this returns null; otherwise the tree's selected node is mapped to
			// a task.
			if (null != m_ProjInfo)
				return TvNodeToTaskInfo(trvMain.SelectedNode);
			return null;
		}

		/// <summary>
		/// Подготовка грида протокола начальных точек
		/// </summary>
		protected void StartCalcThreadFunc()
		{
			// _ProtocolCln is the shared result. FillInitialPointGrids reads it on the GUI thread
			// once the dialog has closed. It stays null when preparation fails or is cancelled.
			_ProtocolCln = null;
			if (!PrepareProtocolPoints(out _ProtocolCln))
				_ProtocolCln = null;

			// Invoke needs a window handle, so the worker polls every 10 ms until the dialog's
			// handle exists. The wait is skipped after a cancel.
			if (!m_bCancelInitPointFill)
				// ожидаем появления дескриптора окна
				while (!_ipDlg.IsHandleCreated)
					nmThreadHlpr.WaitMSec(10, true);

			// если беспричинно окно не закрылось - закрыть его
			if (_ipDlg.IsHandleCreated && !_ipDlg.IsDisposed)
				_ipDlg.Invoke(new MethodInvoker(SafeSetDlgResult));
		}

		/// <summary>
		/// Вызов диалога в GUI потоке
		/// </summary>
		private void SafeSetDlgResult()
		{
			// Runs on the GUI thread through Invoke from the worker.
			_ipDlg.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Заполнение грида информации о начальных точках для поиска на основании задачи и решателя
		/// </summary>
		protected bool FillInitialPoints()
		{
			// Always a full update, which also applies the stored grid settings.
			return FillInitialPoints(true);
		}

		/// <summary>
		/// Заполнение грида информации о начальных точках для поиска на основании задачи и решателя
		/// </summary>
		protected bool FillInitialPoints(bool fullUpdate)
		{
			if (null == m_ProjInfo || null == m_ProjInfo.Tasks.SelectedTask)
				return false;
			// Redraw is switched off here and switched back on in the finally block below.
			grdsInitialPoints.GridsRedraw = false;
			try
			{
				// One protocol point is built per initial point of the task selected in the tree.
				var nmppcln = new nmProtocolPointCln();
				var nmti = GetSelectedTaskFromNode();
				if (null != nmti)
					foreach (nmTaskInitialPointInfo nmtipi in nmti.InitialPoints)
					{
						// The point takes the input and output arrays of the initial point.
						// Synthetic values are filled separately below.
						nmProtocolPoint nmpp = new nmProtocolPoint
						{
							InParams = nmtipi.InParams,
							OutParams = nmtipi.OutParams,
							SyntheticParams = null
						};
						// Stored synthetic values are discarded each time. They are recomputed
						// only for calculated points; other points get empty arrays of the right
						// length.
						nmtipi.SyntheticParams = null;
						if (nmti.SyntheticParams.Count > 0)
							if (nmTaskInitialPointState.calculated == nmtipi.State)
							{
								// The values are computed into nmpp, then a clone goes to the
								// initial point, so the grid row and the stored point do not share
								// one array.
								nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, nmti, nmpp, false, false);
								nmtipi.SyntheticParams = (object[])(nmpp.SyntheticParams as object[]).Clone();
							}
							else
							{
								nmtipi.SyntheticParams = new object[nmti.SyntheticParams.Count];
								nmpp.SyntheticParams = new object[nmti.SyntheticParams.Count];
							}
						nmppcln.Add(nmpp);
					}
				// Grid settings are created on first use and applied only on a full update.
				if ((m_ProjInfo != null) & fullUpdate)
				{
					if (m_ProjInfo.Tasks.SelectedTask.GridSettings == null)
						m_ProjInfo.Tasks.SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();
					grdsInitialPoints.GridSettings(m_ProjInfo.Tasks.SelectedTask.GridSettings.InitialPoints);
				}
				grdsInitialPoints.ProjInfoUpdate(m_ProjInfo, nmppcln, fullUpdate);

				bool b;
				// All three panels are enabled whenever a project exists.
				pnlInitialPoints.Enabled = pnlProtocol.Enabled = splInitialPointsH.Enabled = b = (null != m_ProjInfo);
			}
			catch
			{
			}
			// Grid initialisation and saving of settings run even if the block above threw, since
			// that block swallows every exception.
			try
			{
				grdsInitialPoints.InitGrids();
				grdsSaveGridSettings(grdsInitialPoints);
			}
			finally
			{
				grdsInitialPoints.GridsRedraw = true;
			}
			// The result is true whenever the project and selected-task check passes.
			return true;
		}

		/// <summary>
		/// Проверка попадания значения параметра в его границы с поправкой
		/// </summary>
		/// <param name="dblVal">Значение входного параметра</param>
		/// <param name="nmip">Описание свойства входного параметра</param>
		/// <param name="arrInParams"> prev. and curr. values, selected types, initial points subpage inParams. NULL for objectives, constraints, synta</param>
		protected bool TaskParamValueCheckBounds(nmTaskInfo nmti, double dblVal, nmInTaskParamInfo nmip, object[] arrInParams )
		{
			// A value that ValueIsAbnormal flags is never within bounds.
			if (nmMathHelper.ValueIsAbnormal(dblVal)) return false;
			
			// A formula parameter has no fixed range. Its value must equal the formula's result
			// within AccuracyOfConstraintsObjective.
			if (nmInTaskParamType.formula == nmip.Type)
			{
				// Without the point's input values the formula cannot be filled, so the value is
				// accepted.
				if (arrInParams == null)
					return true;
				var index = nmti.InParams.IndexOf(nmip);
				string Formula = null;
				try
				{
					// Builds the formula text for this point's input values. On failure an error
					// box is shown and the check fails.
					Formula = nmTaskParamHelper.FillParamFormula(m_ProjInfo, nmti, nmip, arrInParams);
				}
				catch (Exception ex)
				{
					nmMessageBox.Show(this, String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText, m_ProjInfo.IdToFileParamName(nmip.RefID), ex.Message), nmMUI.nmMUISupport.nmTaskParamValueCheckBoundsErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				var exprparse=false;
				// exprparse is set when parsing fails. A parse failure or an abnormal result
				// throws nmException(-2) to the caller instead of returning false.
				var paramval = nmTaskParamHelper.FastParseExpression(Formula,ref exprparse);
				if (exprparse)
				    throw new nmException(-2,
				        String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlTaskParamValueCheckBoundsParseExpressionError,
				            m_ProjInfo.IdToFileParamName(nmti.InParams.Item(index).RefID)));
				if (nmMathHelper.ValueIsAbnormal(paramval))
			   	    throw new nmException(-2,
			   	        String.Format(nmMUI.nmMUISupport.nmTaskSettingCtlTaskParamValueCheckBoundsParseExpressionError, m_ProjInfo.IdToFileParamName(nmti.InParams.Item(index).RefID)));
				// With a formula result of 10 and an accuracy of 0.01, values from 9.99 to 10.01
				// pass.
				return ((paramval - nmti.AccuracyOfConstraintsObjective <= dblVal) && (paramval + nmti.AccuracyOfConstraintsObjective >= dblVal));
			}

			// The fixed range is widened by the accuracy on both sides. Bottom 0, top 5 and
			// accuracy 0.1 accept values from -0.1 to 5.1.
			return (nmip.LimitBottom - nmti.AccuracyOfConstraintsObjective <= dblVal && nmip.LimitTop + nmti.AccuracyOfConstraintsObjective >= dblVal);
		}

		/// <summary>
		/// Проверка попадания значения параметра в его границы с поправкой
		/// </summary>
		/// <param name="dblVal">Значение выходного параметра</param>
		/// <param name="nmop">Описание свойства выходного параметра</param>
		protected bool TaskParamValueCheckBounds(nmTaskInfo nmti, double dblVal, nmOutTaskParamInfo nmop)
		{
   		    if (nmMathHelper.ValueIsAbnormal(dblVal)) return false;
			// LimitType is used as bit flags. The top bound is checked only when the LTType bit is
			// set; with only LBType set, just the bottom is checked.
			var bRes = (((int)nmOutTaskParamLimitType.LTType & (int)nmop.LimitType) == 0) || (nmop.LimitTop + nmti.AccuracyOfConstraintsObjective >= dblVal);
			if (bRes)
				bRes = (((int)nmOutTaskParamLimitType.LBType & (int)nmop.LimitType) == 0) || (nmop.LimitBottom - nmti.AccuracyOfConstraintsObjective <= dblVal);
			return bRes;
		}

		/// <summary>
		/// Проверка попадания значения параметра в его границы с поправкой
		/// </summary>
		/// <param name="dblVal">Значение синтетического параметра</param>
		/// <param name="nmsp">Описание свойства синтетического параметра</param>
		protected bool TaskParamValueCheckBounds(nmTaskInfo nmti, double dblVal, nmSyntheticTaskParamInfo nmsp)
		{
			if (nmMathHelper.ValueIsAbnormal(dblVal)) return false;
			// Same flag logic as for output parameters: each bound is tested only when its bit is
			// set, widened by the accuracy.
			var bRes = (((int)nmSyntheticTaskParamLimitType.LTType & (int)nmsp.LimitType) == 0) || (nmsp.LimitTop + nmti.AccuracyOfConstraintsObjective >= dblVal);
			if (bRes)
				bRes = (((int)nmSyntheticTaskParamLimitType.LBType & (int)nmsp.LimitType) == 0) || (nmsp.LimitBottom - nmti.AccuracyOfConstraintsObjective <= dblVal);
			return bRes;
		}

		/// <summary>
		/// Проверка точки протокола относительно её попадания в границы параметров задачи
		/// </summary>
		/// <param name="nmti">Задача</param>
		/// <param name="nmcpp">Точка протокола</param>
		/// <param name="bInCheck">Признак провести проверку входных параметров</param>
		/// <param name="bOutCheck">Признак провести проверку выходных параметров</param>
		/// <param name="bSyntheticCheck">Признак провести проверку синтетических параметров</param>
		protected bool CalcProtocolPointTaskCheck(nmTaskInfo nmti, nmCalcProtocolPoint nmcpp, bool bInCheck, bool bOutCheck, bool bSyntheticCheck)
		{
			// The groups are checked in the order inputs, outputs, synthetics. A group is skipped
			// when its flag is false or its array is null or empty.
			if (null == nmti || null == nmcpp)
				return false;
			object[] oa = nmcpp.Protocol.InParams;
			if (bInCheck && null != oa && 0 != oa.Length)
			{
				// An array whose length differs from the task's parameter count fails the point,
				// as does any value that cannot be converted to double.
				if (nmti.InParams.Count != oa.Length)
					return false;
				for (int i = 0; i < oa.Length; i++)
				{
					if (!nmConverter.CanConvertToDouble(oa[i], false))
						return false;
					double dblVal = Convert.ToDouble(oa[i]);
					// The whole input array is passed so formula parameters can be evaluated
					// against this point's own inputs.
					if (!TaskParamValueCheckBounds(nmti, dblVal, nmti.InParams.Item(i), oa))
						return false;
				}
			}
			oa = nmcpp.Protocol.OutParams;
			if (bOutCheck && null != oa && 0 != oa.Length)
			{
				if (nmti.OutParams.Count != oa.Length)
					return false;
				for (int i = 0; i < oa.Length; i++)
				{
					if (!nmConverter.CanConvertToDouble(oa[i], false))
						return false;
					double dblVal = Convert.ToDouble(oa[i]);
					if (!TaskParamValueCheckBounds(nmti, dblVal, nmti.OutParams.Item(i)))
						return false;
				}
			}
			oa = nmcpp.Protocol.SyntheticParams;
			if (bSyntheticCheck && null != oa && 0 != oa.Length)
			{
				if (nmti.SyntheticParams.Count != oa.Length)
					return false;
				for (int i = 0; i < oa.Length; i++)
				{
					if (!nmConverter.CanConvertToDouble(oa[i], false))
						return false;
					double dblVal = Convert.ToDouble(oa[i]);
					if (!TaskParamValueCheckBounds(nmti, dblVal, nmti.SyntheticParams.Item(i)))
						return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Подготовка протокола начальной точки
		/// </summary>
		/// <param name="nmppCln">Обработанный протокол</param>
		/// <returns>false, если протокол пуст или подготовка прервана</returns>
		private bool PrepareProtocolPoints(out nmProtocolPointCln nmppCln)
		{
			// The out collection is always created, so callers never get null from this method
			// itself.
			nmppCln = new nmProtocolPointCln();
			// An empty project protocol returns false, which makes the worker leave _ProtocolCln
			// null.
			if (null == m_ProjInfo || null == m_ProjInfo.Tasks.SelectedTask || 0 == m_ProjInfo.CalcProtocol.Count)
				return false;
			var nmti = m_ProjInfo.Tasks.SelectedTask;
			if (nmti != null)
			{
				foreach(var calcProtocolPoint  in m_ProjInfo.CalcProtocol)
				{
					// Synthetic values are computed on the copy returned by CreateCopy, not on the
					// project's protocol entry.
					var discopy = ((nmCalcProtocolPoint)calcProtocolPoint).CreateCopy();
					var synths = nmTaskParamHelper.CalcTaskSyntheticParams(m_ProjInfo, nmti, discopy);
					// A point for which no synthetic values are computed is left out.
					if (synths != null)
					{
						discopy.Protocol.SyntheticParams = new object[synths.Length];
						synths.CopyTo(discopy.Protocol.SyntheticParams, 0);
						// Inputs are always checked. Outputs and synthetics are checked only when
						// bFullProtocolFilter is set.
						var bcheck = nmti.InitialPoints.bFullProtocolFilter;
						if (CalcProtocolPointTaskCheck(nmti, discopy, true, bcheck, bcheck))
						    nmppCln.Add(discopy.Protocol);
						// Cancellation is checked after each point that has synthetic values, and
						// returns false with the partial collection.
						if (m_bCancelInitPointFill)
							return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Заполнение грида протокола начальной точки
		/// </summary>
		/// <param name="nmppCln">Обработанный по границам и правилам протокол</param>
		protected bool FillProtocol(nmProtocolPointCln nmppCln)
		{
			if (null == m_ProjInfo || null == m_ProjInfo.Tasks.SelectedTask)
				return false;
			// Refresh runs before redraw is disabled.
			grdsProtocol.Refresh();
			grdsProtocol.GridsRedraw = false;
			try
			{
				if (m_ProjInfo != null)
				{
					// Grid settings are created on first use, as in FillInitialPoints.
					if (null == m_ProjInfo.Tasks.SelectedTask.GridSettings)
						m_ProjInfo.Tasks.SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();
					grdsProtocol.GridSettings(m_ProjInfo.Tasks.SelectedTask.GridSettings.Protocol);
				}
				grdsProtocol.ProjInfoUpdate(m_ProjInfo, nmppCln);
				// A null collection shows a count of 0.
				lblProtocolPointCount.Text = null == nmppCln ? "0" : nmppCln.Count.ToString();
				return true;
			}
			catch (Exception ex)
			{
				// An exception is swallowed and true is still returned; the finally block
				// re-enables redraw in both cases.
				string str = ex.Message;
				grdsProtocol.GridsRedraw = true;
				return true;
			}
			finally
			{
				grdsProtocol.GridsRedraw = true;
			}
		}

		/// <summary>
		/// Заполнение протокола начальных точек
		/// </summary>
		/// <param name="bInitPoints">Необходимо заполнить грид входных точек</param>
		/// <param name="bProtocol">Необходимо заполнить грид протокола</param>
		protected bool FillInitialPointGrids(bool bInitPoints, bool bProtocol)
		{
			// Nothing is done without a project or with an empty task list.
			if (null == m_ProjInfo || 0 == m_ProjInfo.Tasks.Count)
				return false;

			// Жесткая блокировка реакции на обновление выбранного грида
			// Граничные значения в грид мы не записываем, поэтому грид выделен быть не должен.
			m_bFillGrids = true;

			lblProtocol.Refresh();
			// Remembers whether the protocol grid held the active selection, so it can be restored
			// after filling.
			var ain = grdsProtocol.IsActiveSelection;
			if (bInitPoints)
			{
				// The grids are hidden and not redrawn while the data is replaced.
				grdsInitialPoints.Visible = false;
				grdsInitialPoints.GridsRedraw = false;
			}
			if (bProtocol)
			{
				grdsProtocol.Visible = false;
				grdsProtocol.GridsRedraw = false;
			}

			var res = true;
			try
			{
				// The flag is reset before the worker starts, so a cancel from a previous run does
				// not stop this one.
				m_bCancelInitPointFill = false;
				Thread calcThr = new Thread(StartCalcThreadFunc)
				{
				    Name = @"Prepare task settings grids data"
				};
				// The worker gets a clone of the current culture with "." as the decimal
				// separator. Number formatting and parsing on that thread use a point.
				var calcCulture = (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
				calcCulture.NumberFormat.NumberDecimalSeparator = ".";
				calcThr.CurrentCulture = calcCulture;
				calcThr.Start();
				// ShowDialog blocks until the worker closes the dialog or the user cancels it.
				// After a cancel, Join runs in 10 ms steps with DoEvents, so the worker's Invoke
				// to the GUI thread can still be processed.
				if (DialogResult.Cancel == _ipDlg.ShowDialog(this))
				{
					m_bCancelInitPointFill = true;
					while (!calcThr.Join(10))
						Application.DoEvents();
				}
				// Runs after the worker has finished, so _ProtocolCln is final. The protocol grid
				// is filled only if the initial-point fill succeeded.
				res = (bInitPoints ? FillInitialPoints() : true) && (bProtocol ? FillProtocol(_ProtocolCln) : true);
			}
			catch
			{
			}
			try
			{
				// Visibility is restored even when filling threw, because that block swallows
				// every exception.
				if (bInitPoints)
					grdsInitialPoints.Visible = true;
				if (bProtocol)
					grdsProtocol.Visible = true;
				// Разрешаем реакцию на обновление выбранного грида
				// Сам процесс обновления сработает только в том случае, если
				// обновляемый грид (по которому переключился фокус)
				// в данный момент выбран. Таким образом фиксируется наличие/отсутсвие
				// фокуса в гриде.
				if (ain)
				{
					grdsProtocol.IsActiveSelection = true;
					grdsInitialPoints.IsActiveSelection = false;
					FireProjViewChanged(grdsProtocol.ActiveSelectionGrid);
				}
				else
				{
					grdsProtocol.IsActiveSelection = false;
					grdsInitialPoints.IsActiveSelection = true;
					FireProjViewChanged(grdsInitialPoints.ActiveSelectionGrid);
				}
				ParamArrowsRecreate(true);
				return res;
			}
			finally
			{
				// Reactions to grid selection are re-enabled whatever happened above.
				m_bFillGrids = false;
			}
		}

		/// <summary>
		/// Заполнение протокола начальных точек
		/// </summary>
		protected bool FillInitialPointGrids()
		{
			// Fills both grids.
			return FillInitialPointGrids(true, true);
		}

		/// <summary>
		/// Сохранение начальных точек поиска в задаче
		/// </summary>
		/// <param name="nmppCln">Точки, которые необходимо сохранить</param>
		protected void SaveInitialPoints(nmProtocolPointCln nmppCln)
		{
			nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (null == nmti)
				return;
			// The task's initial points are replaced entirely by the given collection.
			nmti.InitialPoints.Clear();
			foreach (nmProtocolPoint nmpp in nmppCln)
			{
				nmTaskInitialPointInfo nmtipi = new nmTaskInitialPointInfo();
				// Fully calculated points are stored as calculated; all others are pending.
				// Synthetic values are not stored here.
				nmtipi.State = nmpp.bFullCalculatedPoint ? nmTaskInitialPointState.calculated : nmTaskInitialPointState.calcPending;
				nmtipi.InParams = nmpp.InParams;
				nmtipi.OutParams = nmpp.OutParams;
				nmtipi.bFullCalculatedPoint = nmpp.bFullCalculatedPoint;
				nmti.InitialPoints.Add(nmtipi);
			}
			ProjInfoChangedInternal(false);
		}

		/// <summary>
		/// Задание первому столбцу грида номер с 0 до номер рядка
		/// </summary>
		/// <param name="grd">Грид, для которого перезадается первый столбец</param>
		protected void GridFirstColRefresh(nmGridCtl grd)
		{
			if (null == grd)
				return;
			// With one row or fewer nothing changes.
			var rows =nmArrayHelper.Count((object[,])grd.ValueArr, nmGridConst.ciArrDimRow);
			if (rows <= 1)
				return;
			for (int i = 0; i < rows; i++)
				((object[,])grd.ValueArr).SetValue(i, i, 0);
			grd.Resort();
		}
		
		/// <summary>
		/// Задача решена?
		/// </summary>
		protected bool TaskIsCalculated()
		{
			if (null == m_ProjInfo || null == m_ProjInfo.Tasks || 0 == m_ProjInfo.Tasks.Count)
				return false;
			// A task counts as calculated when its own protocol has at least one point. The
			// selected task must exist whenever the list is not empty.
			return (m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0);
		}

		/// <summary>
		/// Получить тип модификации задачи
		/// </summary>
		protected nmTaskModifyType GetTaskModifyType()
		{
			// When the task limit check fails, or the dialog is not confirmed with OK, tmLimit is
			// returned. DoTaskModifyInternal accepts only results from tmModify to
			// tmFormulaDefined.
			if (!nmProjInfoCls.CheckTaskLimit(m_ProjInfo))
				return nmTaskModifyType.tmLimit;
			using (dlgTaskModify dlgTM = new dlgTaskModify(m_ProjInfo))
			{
				if (DialogResult.OK == dlgTM.ShowDialog(this))
					return dlgTM.TaskModifyType;
			}
			return nmTaskModifyType.tmLimit;
		}
		
		private bool IsTaskMeetLicTerms(nmTaskInfo nmti)
		{
            if (m_ProjInfo == null)
				return false;
            var pin = new nmCollection();
            var pout = new nmCollection();
            var psynth = new nmCollection();
            var plc = new nmCollection();
            nmProjInfoCls.GetSortedParams(m_ProjInfo, nmti, out pin, out pout,  out psynth, out plc);
            
		 return true;
		}
		/// <summary>
		/// Проверить задачу на возможность модификации
		/// </summary>
		public bool CheckTaskModified()
        {
			if (m_ProjInfo == null)
				return false;
			nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
			if (nmti == null)
				return false;
            // While algorithm descriptions are loading, modification is allowed without a prompt.
            if (_bIsLoadAlgorithmsDescriptions == true)
                return true;
			// Если иницилизация PreReworkMode уже была проведена - возвращаем 
			// true, так как это вызов OnCalcFromCurrentPoint
			if (nmti.PreReworkMode)
				return true;
			// A calculated task may be changed only after confirmation. OK puts it in
			// PreReworkMode and keeps a full copy, which PreworkModeTaskRestore can later bring
			// back.
			if (TaskIsCalculated())
				if (DialogResult.OK == nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlCheckTaskModifiedTaskAlreadyCalcText, nmMUI.nmMUISupport.nmTaskSettingCtlCheckTaskModifiedTaskAlreadyCalcCaption, 
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
				{
					nmti.PreReworkMode = true;
					m_ProjInfo.Tasks.PreReworkModeTaskCopy = (nmTaskInfo)nmti.CreateCopy(true);
					ProjInfoChangedInternal(false);
					return true;
				}
				else
					return false;
			// A task that is not calculated can always be modified.
			return true;
		}

		/// <summary>
		/// Выполнить модификацию задачи
		/// </summary>
		/// <returns>Проект был модифицирован</returns>
		protected bool DoTaskModifyInternal()
		{
		    return DoTaskModifyInternal(false);
	    }
		/// <summary>
		/// Выполнить модификацию задачи
		/// </summary>
		/// <returns>Проект был модифицирован</returns>
		protected bool DoTaskModifyInternal(bool bForseModify)
		{
			// An uncalculated task needs no modification step and reports success.
			if (!TaskIsCalculated())
				return true;
			if (null == m_ProjInfo)
				return false;
			nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
			bool bRes = false;
			if (m_ProjInfo.Tasks.SelectedTask.PreReworkMode)
			{
			    // Unless forced: Yes continues, Cancel aborts, and No offers to restore the
			    // pre-rework task. No returns false whether or not the restore is confirmed.
			    if (!bForseModify)
			    {
                    DialogResult drRes = nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalRevorgQuestText, nmMUI.nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalRevorgQuestCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if (DialogResult.Cancel != drRes)
                	{
                		// Нажат "НЕТ" - откат в предыдущее состояние
                		if (DialogResult.No == drRes)
                		{
                			if (DialogResult.OK == nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalConfirmRevorgQuestText, 
                				nmMUI.nmMUISupport.nmTaskSettingCtlDoTaskModifyInternalRevorgQuestCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                			{
                				m_ProjInfo.PreworkModeTaskRestore();
                				trvMain_AfterSelect(trvMain, null);
                			}
                			return false;
                		}
                	}
                    else return false;
			    }
			}
			else 
				if (null != m_ProjInfo.Tasks.PreReworkModeTaskCopy)
				{
					// A copy without PreReworkMode is discarded and a warning is traced. A fresh
					// copy of the current task is made just below.
					m_ProjInfo.Tasks.PreReworkModeTaskCopy = null;
					Trace.WriteLine(
						@"WARNING! nmTaskSettingCtl.DoTaskModifyInternal - m_ProjInfo.Tasks.PreReworkModeTaskCopy exists, but m_ProjInfo.Tasks.SelectedTask.PreReworkMode == FALSE!");
				}
			// From here on PreReworkModeTaskCopy always holds the task as it was before
			// modification.
			if (null == m_ProjInfo.Tasks.PreReworkModeTaskCopy)
				m_ProjInfo.Tasks.PreReworkModeTaskCopy = (nmTaskInfo)nmti.CreateCopy(true);

			//пересоздаем ParetoGrid, если проект не с  такими же синтетическими параметрами
			//кроме того: синтетики могут быть вычислены и иначе, важно только их число и тип!
			if (m_ProjInfo.Tasks.PreReworkModeTaskCopy.SyntheticParams.Count != nmti.SyntheticParams.Count )
			{
			    // When the synthetic parameter count changed, the results view settings cannot be
			    // kept. No restores the original task; Yes resets the default profile.
			    if (DialogResult.No == System.Windows.Forms.MessageBox.Show(this, "Новая постановка задачи не совместима с старой постановкой задачи по составу параметров, поэтому настройки интерфейса раздела \"Результаты\" будут сброшены на значения по умолчанию. Продолжить модификацию с сбросом настроек (Да), или вернуться к оригинальной постановке задачи (Нет)?",
                    "Несовместимые постановки задачи",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    m_ProjInfo.PreworkModeTaskRestore();
                    trvMain_AfterSelect(trvMain, null);
                    return false;
                }
			   nmti.InitDefaultProfile();
			}
			
			// Обновляем перестарые Grid`ы.
			m_ProjInfo.Tasks.bFullUpdate = true;
			// Every result profile is marked as needing its grids rebuilt.
			foreach (var prof in nmti._arrResultGUIProfiles)
				prof.ObjImprGridInited = prof.HistoryGridInited = prof.ParetoGridInited = false;

			var ttmRes = GetTaskModifyType();
			if (ttmRes >= nmTaskModifyType.tmModify && ttmRes <= nmTaskModifyType.tmFormulaDefined)
				bRes = true;
			// When the change is not accepted, the copy is dropped only outside PreReworkMode, so
			// an ongoing rework can still be restored.
			if (!bRes)
			{
                if (!m_ProjInfo.Tasks.SelectedTask.PreReworkMode)
                    m_ProjInfo.Tasks.PreReworkModeTaskCopy = null;
				return false;
			}
			FireCalculatedTaskModified(ttmRes);

			if (null != m_ProjInfo.Tasks.PreReworkModeTaskCopy)
			{				
				// When the name changed (case ignored), the modified task becomes a new task. For
				// example, Task1 renamed to Task2 leaves the original Task1 at its old index, and
				// Task2 is appended and selected.
				if (!nmti.Name.ToUpper().Equals(m_ProjInfo.Tasks.PreReworkModeTaskCopy.Name.ToUpper()))
				{
					m_ProjInfo.Tasks.PreReworkModeTaskCopy.PreReworkMode = false;
					
					// forward compatebility: оставляем эту запись в качестве первого!!!
					
					if (m_ProjInfo.Tasks.PreReworkModeTaskCopy.ParetoDynamicList.Count ==0)
						m_ProjInfo.Tasks.PreReworkModeTaskCopy.ParetoDynamicList.Collect(); 

				    // The original copy takes the old slot. The modified task gets new ids, is
				    // added at the end and is selected.
				    m_ProjInfo.Tasks.Set(m_ProjInfo.Tasks.Selected, m_ProjInfo.Tasks.PreReworkModeTaskCopy);
					m_ProjInfo.IdReset(nmti);
					m_ProjInfo.Tasks.Add(nmti);
					m_ProjInfo.Tasks.Selected = m_ProjInfo.Tasks.IndexOf(nmti);

					VisibleInitialPoints(m_ProjInfo.Tasks.SelectedTask);
                    // Synthetic values of the newly selected task are recomputed before the
                    // control reloads.
                    m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);
					Reload();
				}
				// The copy is cleared whether or not the name changed, which ends the rework.
				m_ProjInfo.Tasks.PreReworkModeTaskCopy = null;
			}
			ProjInfoChangedInternal(false);
			// After the project change is reported, autosave runs if needed.
			nmProjInfoCls.DoAutosaveIfNeed();
			return true;
		}
	}
}
