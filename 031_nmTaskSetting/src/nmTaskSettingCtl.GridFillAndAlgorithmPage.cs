/*
 * Fills the input, output and synthetic parameter grids of the task-settings control from a task,
 * and handles tree-node selection and edits to the algorithm settings. Each FillGrid method clears
 * its grid and builds an object[,] with one row per parameter using the matching
 * Get*NMGridArrayByTask method. It then restores the current row from nmParameters.Position and
 * passes that row's parameter to SetMathBounds. trvMain_AfterSelect saves grid state, switches
 * m_ProjInfo.Tasks.Selected when the node's task differs, and rebuilds columns, parsers and tabs.
 * The value-changed handlers write control values back into the task and call
 * ProjInfoChangedInternal, but return early while m_bNodeSelecting is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


using Microsoft.Win32;


using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmMUI;
using static nmMUI.nmMUISupport;

using nmRegMUIConst;
using nmWinControls;
using nmGrid;
using nmMathParser;

namespace nmTaskSetting
{
	public partial class nmTaskSettingCtl : UserControl, IDetailControl
	{
		//-------
		// Создать матрицу для grdInput
		//-------
		object[,] GetInputNMGridArrayByTask(nmTaskInfo nmti, out bool colDescIsEmpty)
		{
            // Stays true only while every description seen is blank; one non-blank description
            // clears it, and FillGridIn hides column 3 when it stays true.
            colDescIsEmpty = true;
            // Nine columns: 0 one-based number, 1 string ID, 2 file parameter name, 3 description,
            // 4 model name, 5 value format, 6 parameter type text, 7 formula or bounds text, 8
            // default value.
            Object[,] ARR = new object[nmti.InParams.Count, 9];
			foreach (nmInTaskParamInfo InPar in nmti.InParams)
			{
				nmModelInfo mm = m_ProjInfo.IdToModel(InPar.RefID);
				nmFileParamInfo fpi = m_ProjInfo.IdToFileParam(InPar.RefID);
				// The row comes from IndexOf, so grid order follows InParams order; e.g. the third
				// parameter fills row 2 and gets number 3 in column 0.
				int I = nmti.InParams.IndexOf(InPar);
				string strID = m_ProjInfo.GetStringID(InPar);
				// FillGridIn subtracts 1 from this one-based number to find the parameter again
				// from the current grid row.
				ARR[I, 0] =	I + 1;
				ARR[I, 1] = strID;
				ARR[I, 4] = ModelFromParamRefID(InPar.RefID).Name;
				ARR[I, 2] = m_ProjInfo.IdToFileParamName(InPar.RefID);
                // Newlines become spaces so the description stays on one line in its cell.
                ARR[I, 3] = nmTaskInfo.GetParamDesc(m_ProjInfo, InPar.RefID, 64, false).Replace('\n', ' '); ;
                if (!string.IsNullOrWhiteSpace((string)ARR[I, 3]))
                {
                    colDescIsEmpty = false;
                }
				// The iterator parameter of a Loop model is shown as Integer whatever its file
				// parameter link is.
				if ((mm.ModelTypeGuid == nmModelTypeGuides.Loop) && (InPar.RefID == mm.LoopIteratorParam.ID))
				{
					ARR[I, 5] = "Integer";
				}
				else
				{
                    // The format from FormatFromParamRefID is used for fixed-name model-file
                    // references and for Python and IronPython models; every other input is shown
                    // as Float.
                    ARR[I, 5] = (fpi.LinkType == nmFileParamLinkType.ReferensFromModelFilesFixedName  ||
                        mm.ModelTypeGuid == nmModelTypeGuides.PYTHONModel||
                        mm.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel) ?
                        FormatFromParamRefID(InPar.RefID) : "Float";
				}
				ARR[I, 6] = nmEnumHelper.StringFromInTaskParamType(InPar.Type);
				// Math-type inputs show their formula, or "Текущее" for a Loop iterator; other
				// inputs show enum values when IsEnum is set, else bounds text built with
				// CheckFixed.
				ARR[I, 7] = ((nmInTaskParamType)InPar.Type == nmInTaskParamType.Math) ? 
					((mm.ModelTypeGuid == nmModelTypeGuides.Loop) && (InPar.RefID == mm.LoopIteratorParam.ID))? 
							"Текущее" :InPar.Formula : 
						(InPar.IsEnum ? nmMathParserUI.EnumToString(InPar.dArrEnumVals) : nmMathParserUI.BoundsToString(strID, InPar.LimitBottom, InPar.LimitTop, nmTaskParamLimitType.CheckFixed, this));
				ARR[I, 8] = nmConverter.DefaultToCellValue(fpi.defaultValue);
			}
			return ARR;
		}
		//-------
		void SetGridCurentRow(nmGridCtl grd, int rowIndex, bool scroll=true)
		{
			// Rows outside 1..RowCount are ignored, so the current cell stays where it was;
			// callers pass a stored Position row index plus 1.
			if (rowIndex < 1 || rowIndex > grd.RowCount) 
			{
				return;
			}
			// Only the row changes; the current column is kept.
			Point colRow = new Point(rowIndex, grd.CurrentColumnIndex);
			grd.GridCurPosSet(colRow);
			if (scroll)
			{
				grd.GridCurScrollPosSet(colRow);
			}
		}
		//-------
		void FillGridIn(nmTaskInfo nmti)
		{
			//------
			nmGridColumnInfo[] ColArray = grdInput.ColumnArr;
			// The column array read just above is written back in finally, so column setup,
			// including the Visible flag set on column 3 below, survives the clear and refill.
			grdInput.Clear(false);
			//------
			if (nmti == null) {return;}
			// Redraw is off during the fill and is restored to its earlier value in finally, even
			// when an exception is thrown.
			bool oldRedraw = grdInput.Redraw; grdInput.Redraw = false; 
			try
			{
				//------
				bool colDescIsEmpty = true;
				// With no input parameters the grid stays empty, colDescIsEmpty stays true and
				// column 3 is hidden.
				if (nmti.InParams.Count > 0)
				{
					Object[,] ar = GetInputNMGridArrayByTask(nmti, out colDescIsEmpty);
					grdInput.ValueArrAddRange(ar);
					// Position.InRowIndex is zero-based, hence the + 1.
					SetGridCurentRow(grdInput, this.nmParameters.Position.InRowIndex + 1, true);
				}
				//------
				ColArray[3].Visible = !colDescIsEmpty;
				//------
				if (grdInput.CurrentRowIndex > 0)
				{
					// Column 0 of the current row holds the one-based parameter number; e.g. a row
					// showing 4 maps to InParams.Item(3).
					SetMathBounds(nmti.InParams.Item((int)(((Object[,])(grdInput.ValueArr))[grdInput.CurrentRowIndex, 0]) - 1));
				}
				else 
				{
					// The cast picks the input-parameter overload of SetMathBounds for the null
					// argument.
					SetMathBounds((nmInTaskParamInfo)null);
				}
				//------
			}
			finally
			{
				// ----
				grdInput.ColumnArr = ColArray;
				grdInput.Redraw = oldRedraw;
				// ----
			}
		}
		//----
		//-------
		// Создать матрицу для grdOutput
		//-------
		object[,] GetOutputNMGridArrayByTask(nmTaskInfo nmti, out bool colDescIsEmpty)
		{
            // Works like the input version; any non-blank description clears the flag.
            colDescIsEmpty = true;
            // Nine columns: number, string ID, file parameter name, description, model name,
            // output type text, limit type text, bounds text, default value.
            Object[,] ARR = new object[nmti.OutParams.Count, 9];
			foreach (nmOutTaskParamInfo OutPar in nmti.OutParams)
			{
				int I = nmti.OutParams.IndexOf(OutPar);
				nmFileParamInfo fpi = m_ProjInfo.IdToFileParam(OutPar.RefID);
				string strID = m_ProjInfo.GetStringID(OutPar);
				ARR[I, 0] = I + 1;
				ARR[I, 1] = strID;
				ARR[I, 4] = ModelFromParamRefID(OutPar.RefID).Name;
				ARR[I, 2] = m_ProjInfo.IdToFileParamName(OutPar.RefID);
                ARR[I, 3] = nmTaskInfo.GetParamDesc(m_ProjInfo, OutPar.RefID, 64, false).Replace('\n', ' '); ;
                if (!string.IsNullOrWhiteSpace((string)ARR[I, 3]))
                {
                    colDescIsEmpty = false;
                }
                ARR[I, 5] = nmEnumHelper.StringFromOutTaskParamType(OutPar.Type);
				ARR[I, 6] = nmEnumHelper.StringFromOutTaskParamLimitType(OutPar.LimitType);
				// The bounds text uses the parameter's own limit type, whereas inputs always use
				// CheckFixed.
				ARR[I, 7] = nmMathParserUI.BoundsToString(strID, OutPar.LimitBottom, OutPar.LimitTop, (nmTaskParamLimitType)OutPar.LimitType, this);
				ARR[I, 8] = nmConverter.DefaultToCellValue(fpi.defaultValue);
			}
			return ARR;
		}
		//-------
		void FillGridOut(nmTaskInfo nmti)
		{
			nmGridColumnInfo[] ColArray = grdOutput.ColumnArr;
			grdOutput.Clear(false);
			if (nmti == null) {return;}
			bool oldRedraw = grdOutput.Redraw; grdOutput.Redraw = false; 
			try
			{ 
				//------
				bool colDescIsEmpty = false;
				// With no output parameters colDescIsEmpty keeps its initial false, so column 3
				// stays visible.
				if (nmti.OutParams.Count > 0)
				{
					grdOutput.ValueArrAddRange(GetOutputNMGridArrayByTask(nmti, out colDescIsEmpty));
					// Position.OutRowIndex is zero-based, hence the + 1.
					SetGridCurentRow(grdOutput, this.nmParameters.Position.OutRowIndex + 1, true);
				}
				//------
				ColArray[3].Visible = !colDescIsEmpty;
				if (grdOutput.CurrentRowIndex > 0)
				{
					// Same mapping as for inputs: column 0 minus 1 is the OutParams index.
					SetMathBounds(nmti.OutParams.Item((int)(((Object[,])(grdOutput.ValueArr))[grdOutput.CurrentRowIndex, 0]) - 1));
				}
				else 
				{
					SetMathBounds((nmOutTaskParamInfo)null);
				}
				//------
			}
			finally
			{
				// ----
				grdOutput.ColumnArr = ColArray;
				grdOutput.Redraw = oldRedraw;
				// ----
				grdOutput.InitGrid();
				ParamArrowsMove();
			}
		}
		//----
		object[,] GetSynteticNMGridArrayByTask(nmTaskInfo nmti)
		{
			// Eight columns: number, string ID, name, description, type text, formula, limit type
			// text, bounds text. There is no default-value column, and the string ID comes from
			// the parameter itself.
			Object[,] ARR = new object[nmti.SyntheticParams.Count, 8];
			foreach (nmSyntheticTaskParamInfo SynPar in nmti.SyntheticParams)
			{
				int I = nmti.SyntheticParams.IndexOf(SynPar);
				string strID = SynPar.StringID;
				// ----
				ARR[I, 0] = I + 1;
				ARR[I, 1] = strID;
				ARR[I, 2] = SynPar.Name;
				ARR[I, 3] = SynPar.Description;
				ARR[I, 6] = nmEnumHelper.StringFromSyntheticTaskParamLimitType(SynPar.LimitType);
				ARR[I, 5] = SynPar.Formula;
				ARR[I, 4] = nmEnumHelper.StringFromSyntheticTaskParamType(SynPar.Type);
				ARR[I, 7] = nmMathParserUI.BoundsToString(strID, SynPar.LimitBottom, 
					SynPar.LimitTop, (nmTaskParamLimitType)SynPar.LimitType, this);
			}
			return ARR;
		}
		//-------
		void FillGridSynthetic(nmTaskInfo nmti)
		{
			//------
			grdSynthetic.Clear(false);
			//------
			if (nmti == null) {return;}
			bool oldRedraw = grdSynthetic.Redraw; grdSynthetic.Redraw = false; 
			try
			{
				//------
				if (nmti.SyntheticParams.Count > 0)
				{
					Object[,] ar = GetSynteticNMGridArrayByTask(nmti);
					grdSynthetic.ValueArrAddRange(ar);
					// Position.SynRowIndex is zero-based, hence the + 1.
					SetGridCurentRow(grdSynthetic, this.nmParameters.Position.SynRowIndex + 1, true);
				}
				//------
				if ((grdSynthetic.CurrentRowIndex > 0) && (grdSynthetic.RowCount > grdSynthetic.CurrentRowIndex))
				{
					// Column 0 minus 1 gives the SyntheticParams index.
					SetMathBounds(nmti.SyntheticParams.Item((int)(((Object[,])(grdSynthetic.ValueArr))[grdSynthetic.CurrentRowIndex, 0]) - 1));
				}
				else 
				{
					SetMathBounds((nmSyntheticTaskParamInfo)null);
				}
			}
			finally
			{
				// ----
				grdSynthetic.Redraw = oldRedraw;
				// ----
				grdSynthetic.InitGrid();
				ParamArrowsMove();
			}
		}
		//-------
		//-------
		void VisibleInitialPoints(nmTaskInfo nmti)
		{
            if (nmti != null)
            {
                var pip = nmti.Algorithms;
            }
		}
		//-------
		private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// не делать ничего если проект закрывается
			if (nmProjInfoCls.ProjClosing) { return; }
			//----
			bool fillinfo = false;

            // Redraw and the node-selecting state are undone in finally, including after the early
            // returns below.
            m_RedrawDriver.SetRedraw(false);
            SetNodeSelecting(true);
            try
            {
                // ---------
                // Save current grid values
                SaveCurrentGridSettings();
                // ---------
                m_btrvMain_AfterSelect = true;
                // --------
                nmTaskInfo nmti = GetSelectedTaskFromNode();
                // --------
                // Set current task
                if (m_ProjInfo != null)
                {
                    // ------
                    if (ViewMode == nmParameters.ViewModes.ProjSettings)
                    {
                        // In project-settings view the grids are always refilled and
                        // Tasks.Selected is left alone.
                        fillinfo = true;
                    }
                    else
                    {
                        // Has task changed? 
                        if (m_ProjInfo.Tasks.IndexOf(nmti) != m_ProjInfo.Tasks.Selected)
                        {
                            // Only on a real task change are the synthetics recalculated and the
                            // project marked changed; fillinfo then forces a refill and the OnGoTo
                            // message in finally.
                            m_ProjInfo.Tasks.Selected = m_ProjInfo.Tasks.IndexOf(nmti);
                            m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);
                            VisibleInitialPoints(SelectedTask);
                            ProjInfoChangedInternal(true);
                            fillinfo = true;
                        }
                    }
                    // ------
                }
                // ------

                ParamArrowsRecreate(false);

                if(nmti != null)
                {
                    // The protocol filter checkbox shows the task's stored flag.
                    cbxInitPointProtocolFullFiltered.Checked = nmti.InitialPoints.bFullProtocolFilter;
                }

                bool taskExists = (nmti != null);

                // Taskexists
                tabMain.Enabled = taskExists;
            tabMain.Visible = taskExists;

                // With no task the tab is hidden and disabled, and nothing is filled; finally
                // still runs.
                if (!taskExists)
                {
                    return;
                }

                //Force filling in
                if (!fillinfo)
                {
                    // Refill is skipped only when both grids already hold rows and were filled
                    // for this very task; otherwise the grids are rebuilt.
                    if(grdInput.RowCount > 1 && grdOutput.RowCount > 1)
                    {
                        // Returning here leaves fillinfo false, so no OnGoTo message is raised.
                        if (this.nmParameters.IsTaskCompatible(nmti))
                        {
                            return;
                        }
                        fillinfo = true;
                    }
                }

                // Attantion!!!
                // 1. очищаем столбцы таблиц
                grdInputSetColumns();
                // The column setup runs before MathParsersTaskInfoReset and before the tab
                // handler, which does the actual filling.
                grdOutputSetColumns();
                grdSyntheticSetColumns();
                grdAlgSignificanceSetColumns();

                MathParsersTaskInfoReset();

                // Hide grid for good fili
                grdsInitialPoints.Visible = false;
                grdsProtocol.Visible = false;
                // The initial-point and protocol grids are hidden while they are reinitialized and
                // shown again only after the arrows are updated.
                grdsInitialPoints.ReIninitGrids();
                grdsProtocol.ReIninitGrids();

                // Явно выбираем закладку, даже если выбрана, т.к. пока страница не доступна, обработчик не отработает
                tabMain_SelectedIndexChanged(tabMain, null);

                // ------
                // Transfer all parameters to arrows
                ParamArrowsUpdate();

                grdsInitialPoints.Visible = true;
                grdsProtocol.Visible = true;
            }
            catch (Exception exc)
            {
                // The message joins the resource text, the exception message and a closing quote.
                nmMessageBox.Show(this, nmTaskSettingCtltrvMain_AfterSelectFillTableErrorText + exc.Message + "\"", nmTaskSettingCtltrvMain_AfterSelectFillTableErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // switch flags
                SetNodeSelecting(false);
                m_RedrawDriver.SetRedraw(true);
                try
                {
                    // OnGoTo is raised only when a refill was forced and a selected task exists; a
                    // failure here is logged, not shown.
                    if (fillinfo &&  m_ProjInfo != null && SelectedTaskExists)
                    {
                        RaiseOnControlMessage(iosoControlMessage.OnGoTo, SelectedTask);
                    }
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmTaskSettingsCtl.trvMain_AfterSelect", ex, true);
                }
                m_btrvMain_AfterSelect = false;
            }

		}
		//-------
        //-------
		private void pbAlgDefaultTop_Click(object sender, System.EventArgs e)
		{
			// Both the confirmation dialog and CheckTaskModified must pass before
			// SetAlgorithmSettings runs for the node's task.
			if (DialogResult.OK != nmMessageBox.Show(this, nmTaskSettingCtlpbAlgDefaultTop_ClickText, nmTaskSettingCtlpbAlgDefaultTop_ClickCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)) {return;}
			if (!CheckTaskModified()) {return;}
            SetAlgorithmSettings(GetSelectedTaskFromNode(), true);
            ProjInfoChangedInternal(false);
		}
        //-------
		private void nudAlgDefaultSign_Click(object sender, System.EventArgs e)
		{
			// Same two gates as pbAlgDefaultTop_Click, applied to SetAlgorithmSignificance.
			if (DialogResult.OK != nmMessageBox.Show(this, nmTaskSettingCtlnudAlgDefaultSign_ClickText, nmTaskSettingCtlnudAlgDefaultSign_ClickCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)) {return;}
			if (!CheckTaskModified()) {return;}
			SetAlgorithmSignificance(GetSelectedTaskFromNode(), true);
            ProjInfoChangedInternal(false);
		}
        //-------
        void CorrectDate()
        {
            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (nmti == null)
            {
                return;
            }
            // When the total limit already exceeds iosoTaskLimits.MinimimMinutes, the days and
            // hours carry it, so the minutes field may go down to 0.
            if (nmti.ExecLimit.AsTimeSpan.TotalMinutes > iosoTaskLimits.MinimimMinutes)
            {
                if (nudAlgMaxTimeMinute.Minimum != 0)
                {
                    nudAlgMaxTimeMinute.Minimum = 0;
                }
                return;
            }
            if (nudAlgMaxTimeMinute.Value < (decimal)iosoTaskLimits.MinimimMinutes)
            {
                // Setting Value raises ValueChanged; that handler stores the new minutes into
                // ExecLimit and calls CorrectDate again.
                nudAlgMaxTimeMinute.Value = (decimal)iosoTaskLimits.MinimimMinutes;
            }
            if (nudAlgMaxTimeMinute.Minimum < (decimal)iosoTaskLimits.MinimimMinutes)
            {
                nudAlgMaxTimeMinute.Minimum = (decimal)iosoTaskLimits.MinimimMinutes;
            }
        }
        //-------
		private void nudAlgMaxTimeDay_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
            nmTaskInfo nmti = GetSelectedTaskFromNode();
            if (nmti == null) { return; }
			// Days go straight into ExecLimit; CorrectDate then adjusts the minute control to the
			// new total.
			nmti.ExecLimit.Days = (int)nudAlgMaxTimeDay.Value;
			CorrectDate();
			ProjInfoChangedInternal(false);
			// ----
		}
		//-------
		private void nudAlgMaxTimeHr_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
			nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (nmti == null) { return; }
			// Hours go into ExecLimit before CorrectDate checks the total.
			nmti.ExecLimit.Hours = (int)nudAlgMaxTimeHr.Value;
			CorrectDate();
            ProjInfoChangedInternal(false);
			// ----
		}
		//-------
		private void nudAlgMaxTimeMinute_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
            nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (nmti == null) { return; }
			// Minutes are stored first, so CorrectDate sees the new total.
			nmti.ExecLimit.Minutes = (int)nudAlgMaxTimeMinute.Value;
            CorrectDate();
			ProjInfoChangedInternal(false);
			// ----
		}
		//-------
		private void nudAlgMaxIter_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
			nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (nmti == null) { return; }
			// An unchanged value does nothing; this also ends the second ValueChanged raised by
			// the revert below.
			if (nmti.ExecLimit.Iterations == (int)nudAlgMaxIter.Value) {return;}
			// The new iteration limit is accepted only when it is greater than the task's
			// iEndedIter; otherwise an error is shown and the control reverts.
			if (nudAlgMaxIter.Value > nmti.iEndedIter) {
				nmti.ExecLimit.Iterations = (int)nudAlgMaxIter.Value;
				ProjInfoChangedInternal(false);
			}
			else
			{
				if (!m_bNodeSelecting)
				{
					nmMessageBox.Show(this, nmTaskSettingCtlnudAlgMaxIter_ValueChangedErrorText, 
						nmTaskSettingCtlnudAlgMaxIter_ValueChangedErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				nudAlgMaxIter.Value = nmti.ExecLimit.Iterations;
			}
			// ----
		}
		//-------
        //-------
		private void nudAlgAccurSln_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
			double val = 0;
			try
			{
				// The value is read from the text box, parsed with the current culture; empty or
				// malformed text fails to parse and leaves the task unchanged.
				val = Convert.ToDouble(tbAlgAccurSln.Text);
				// A successful parse clears any earlier error icon.
				errorProvider.SetError(tbAlgAccurSln, "");
			}
			catch(Exception)
			{
				// The blinking error icon sits to the right of the text box until a later parse
				// succeeds.
				errorProvider.SetIconAlignment(tbAlgAccurSln, ErrorIconAlignment.MiddleRight);
				errorProvider.SetIconPadding(tbAlgAccurSln, 2);
				errorProvider.BlinkRate = 1000;
				errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
				errorProvider.SetError(tbAlgAccurSln, nmTaskParamValueCheckBoundsErrCaption);
				return;
			}
            nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (nmti == null) { return; }
			// An equal value neither writes nor marks the project changed.
			if (nmti.AccuracyOfSolution == val) {return;}
			nmti.AccuracyOfSolution = val;
			ProjInfoChangedInternal(false);
			// ----
		}
		//-------
		private void nudAlgAccurConstr_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
			double val = 0;
			try
			{
				// Same parsing and error display as the solution accuracy, on tbAlgAccurConstr.
				val = Convert.ToDouble(tbAlgAccurConstr.Text);
				errorProvider.SetError(tbAlgAccurConstr, "");
			}
			catch(Exception)
			{				
				errorProvider.SetIconAlignment(tbAlgAccurConstr, ErrorIconAlignment.MiddleRight);
				errorProvider.SetIconPadding(tbAlgAccurConstr, 2);
				errorProvider.BlinkRate = 1000;
				errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
				errorProvider.SetError(tbAlgAccurConstr, nmTaskParamValueCheckBoundsErrCaption);
				return;
			}
			// ---
            nmTaskInfo nmti1 = GetSelectedTaskFromNode();
            if (nmti1 == null) { return; }
			if (nmti1.AccuracyOfConstraintsObjective == val) {return;}
            // Unlike the solution accuracy, this change needs CheckTaskModified to pass; otherwise
            // the text is restored from the task.
            if (CheckTaskModified())
            {
                nmti1.AccuracyOfConstraintsObjective = val;
                ProjInfoChangedInternal(false);
            }
            else
            { 
				// ---
				m_DoTaskModifyRunning = true;
				// m_DoTaskModifyRunning is set around the restore of the text.
				tbAlgAccurConstr.Text = nmti1.AccuracyOfConstraintsObjective.ToString();
				m_DoTaskModifyRunning = false;
				// ---
			}
			// ----
		}
		//-------
        //-------
		private void nudAlgDesiredParetoNum_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting) {return;}
			// Changes are ignored while SetAlgorithmSignificance or SetAlgorithmSettings is
			// running.
			if (m_bSetAlgorithmSignificanceRuning || m_bSetAlgorithmSettingsRuning) {return;}
			nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (nmti == null) { return; }
			if (nmti.ParetoPointNumber == (int)nudAlgDesiredParetoNum.Value) {return;}
            bool NewValOk = true;

            // Values above nmProjLimit.iNumberOfParetoPointsMax are rejected with a message and
            // the control reverts.
            if (nmProjLimit.iNumberOfParetoPointsMax < (int)nudAlgDesiredParetoNum.Value)
            {
                nmMessageBox.Show(this, nmProjLimitMsg.sErr_NumberOfParetoPointsMax, nmTaskSettingCtlnmProjLimitMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                NewValOk = false;
            }

			if (NewValOk)
			{
                nmti.ParetoPointNumber = (int)nudAlgDesiredParetoNum.Value;
                ProjInfoChangedInternal(false);
            }
			else
			{
				// ---
				m_DoTaskModifyRunning = true;
				// Minimum is lowered first because NumericUpDown.Value throws
				// ArgumentOutOfRangeException for a value below Minimum.
				if (nmti.ParetoPointNumber < nudAlgDesiredParetoNum.Minimum)
				{
					nudAlgDesiredParetoNum.Minimum = nmti.ParetoPointNumber;
				}
				nudAlgDesiredParetoNum.Value = nmti.ParetoPointNumber;
				m_DoTaskModifyRunning = false;
				// ---
			}
			// ----
		}
		//-----------
		int GetAlgRowIndexToParamIndex(int iRowIndex)
		{
			// Maps a row of a list that skips IgnoredParam entries to an index over OutParams
			// followed by SyntheticParams, where ignored entries are still counted. E.g. outputs
			// [A, ignored B, C] and synthetics [D]: row 0→0, row 1→2, row 2→3, any other row→-1.
			int iRowIndexInGrid = 0, iParamIndex = 0;
			nmTaskInfo nmti = GetSelectedTaskFromNode();
			foreach (nmOutTaskParamInfo op in nmti.OutParams)
			{
				if (op.Type != nmOutTaskParamType.IgnoredParam)
				{
					if (iRowIndex == iRowIndexInGrid)
					{
						return iParamIndex;
					}
					iRowIndexInGrid++;
				}
				// Advances for every parameter, ignored or not, so the index stays a position in
				// the joined lists.
				iParamIndex++;
			}
			foreach (nmSyntheticTaskParamInfo sp in nmti.SyntheticParams)
			{
				if (sp.Type != nmSyntheticTaskParamType.IgnoredParam)
				{
					if (iRowIndex == iRowIndexInGrid)
					{
						return iParamIndex;
					}
					iRowIndexInGrid++;
				}
				iParamIndex++;
			}
			return -1;
		}
		//-----------
		//-------
        void grdsProtocolInitFlags()
        {
            grdsProtocol.FlagsOfUserOperationsEnabled = 16696;
        }
        //-------
        void grdsInitialPointsFlags()
        {
            grdsInitialPoints.FlagsOfUserOperationsEnabled = 24951;
            grdsInitialPoints.SynParamsGrid.FlagsOfUserOperationsEnabled = 24849;
        }
        //-------
        private void nmTaskSettingCtl_Load(object sender, System.EventArgs e)
        {
            // The flag marks the load as running and is cleared in finally even if setup throws.
            m_b_nmTaskSettingCtl_Load = true;
            try
            {
                m_tpSelectedTabOld = null;
                // The protocol grids use the disabled back color for both the grid and its
                // background.
                grdsProtocol.InParamsGrid.GridBackColor = nmSharedConst.nmGridConst.BackColorDisabled;
                grdsProtocol.OutParamsGrid.GridBackColor = nmSharedConst.nmGridConst.BackColorDisabled;
                grdsProtocol.SynParamsGrid.GridBackColor = nmSharedConst.nmGridConst.BackColorDisabled;
                grdsProtocol.InParamsGrid.Grid.BackColorBkg = nmSharedConst.nmGridConst.BackColorDisabled;
                grdsProtocol.OutParamsGrid.Grid.BackColorBkg = nmSharedConst.nmGridConst.BackColorDisabled;
                grdsProtocol.SynParamsGrid.Grid.BackColorBkg = nmSharedConst.nmGridConst.BackColorDisabled;
                grdsProtocolInitFlags();
                grdsInitialPointsFlags();
                // Only the input and output grid pairs are passed to grdsProtGridSplitSync; the
                // synthetic grids are not.
                grdsProtGridSplitSync(grdsInitialPoints.InParamsGrid, grdsProtocol.InParamsGrid);
                grdsProtGridSplitSync(grdsInitialPoints.OutParamsGrid, grdsProtocol.OutParamsGrid);
            }
            finally
            {
                m_b_nmTaskSettingCtl_Load = false;
            }
        }
        //-------
		private void LoadAlgorithmsDescriptions()
		{
            if (m_ProjInfo == null)
            {
                return;
            }
			// rbOtherAlg is re-enabled only once the combo has items; if the Algorithms folder is
			// missing it stays disabled and the combo keeps its old items.
			rbOtherAlg.Enabled = false;
			string AlgDir = Application.StartupPath + "\\" + "Algorithms";
			if (!Directory.Exists(AlgDir)) { return; }

			try
			{
				// ------------
				_bIsLoadAlgorithmsDescriptions = true;
				// -------
				string lang = nmLangHelper.GetCurrentLangFromRegistry();
				
				cmbOptAlgoritm.Items.Clear();
				nmTaskInfo nmti = SelectedTask;
				
				// The NBI embedded optimizer is offered only when the additional settings contain
				// the key "alglib_optim_nbi".
				var additionalSettings = AdditionalSettings.Load();
				var embeddedOptimizersConfigs = new List<string>
				{
					EmbeddedOptimizer_SLP_config,
					EmbeddedOptimizer_SQP_config
				};

				if (additionalSettings.ContainsKey("alglib_optim_nbi"))
				{
					embeddedOptimizersConfigs.Add(EmbeddedOptimizer_NBI_config);
				}

				// selectedOfsset becomes the combo index of the task's current algorithm;
				// indAlgAll starts at -1 so the first added item gets index 0.
				int selectedOfsset = -1;
				int indAlgAll = -1;
				foreach (string config in embeddedOptimizersConfigs)
				{
					nmDynamicObject dynObj = new nmDynamicObject();
					dynObj.LoadPropertiesFromLORNETROOptDescString(config);
					// An algorithm is found by name, or else added to the task, so loading also
					// registers missing algorithms in the task.
					var opt = nmti.Algorithms.Find(dynObj.Name);
					if (opt == null)
					{
						opt = nmti.Algorithms.Add(config, dynObj.Name, dynObj.GetAlgProperties("{0}={1}\n"), dynObj.NonParallelExeName, dynObj.ParallelExeName);
					}

					dynObj.SetOptimizerAlgObject(opt);
					dynObj.UpdateOptimizerAlgObjectProperties();
					cmbOptAlgoritm.Items.Add(dynObj);
					indAlgAll++;
					// indAlgAll was incremented just before, so it equals the index of the item
					// just added.
					if (opt._sUniqID == nmti.Algorithms.CurrentAlgID)
					{
						selectedOfsset = indAlgAll;
					}
				}

				foreach (var dir in Directory.GetDirectories(AlgDir))
				{
					string AlgDescFullName = null;
					// The current-language folder is preferred, then the default-language folder;
					// a folder with neither is skipped.
					if(Directory.Exists(dir + "\\" + lang))
						AlgDescFullName = dir + "\\" + lang;
					else
					{
						if (Directory.Exists(dir + "\\" + nmMUIConst.cs_DefLangRegKeyVal))
							AlgDescFullName = dir + "\\" + nmMUIConst.cs_DefLangRegKeyVal;
						else
							continue;
					}
					AlgDescFullName += "\\" + "algorithm_config.dat";
					if (!File.Exists(AlgDescFullName)) continue;
					// The counter is incremented only for folders that have a config file,
					// matching the combo item added below.
					indAlgAll++;
					{
					    nmDynamicObject dynObj = new nmDynamicObject();
					    dynObj.LoadPropertiesFromLORNETROOptDescFile(AlgDescFullName);
					    var opt = nmti.Algorithms.Find(dynObj.Name);
					    if (opt == null)
					    {
					        opt = nmti.Algorithms.Add(AlgDescFullName, dynObj.Name, dynObj.GetAlgProperties("{0}={1}\n"), dynObj.NonParallelExeName, dynObj.ParallelExeName);
					    }
					    if (opt._sUniqID == nmti.Algorithms.CurrentAlgID)
					    {
					        selectedOfsset = indAlgAll;
					    }

					    dynObj.SetOptimizerAlgObject(opt); 
					    dynObj.UpdateOptimizerAlgObjectProperties();
					    cmbOptAlgoritm.Items.Add(dynObj);
					}
				}
				if (cmbOptAlgoritm.Items.Count > 0)
				{
					rbOtherAlg.Enabled = true;
					// Index 0 is the first embedded optimizer; the IOSO radio button is checked
					// when there is no current ID, the ID is IOSO, or it matched no entry.
					if (nmti.Algorithms.CurrentAlgID == null || nmti.Algorithms.CurrentAlgID == nmTaskAlgorithms.IOSOAlgID || selectedOfsset == -1)
					{
						cmbOptAlgoritm.SelectedIndex = 0;
						rbIOSOAlg.Checked = true;
					}
					else if(selectedOfsset != -1)
					{
						cmbOptAlgoritm.SelectedIndex = selectedOfsset;
						rbOtherAlg.Checked = true;
					}
				}
				// A current algorithm that matched no entry is reported, and the IOSO option is
				// forced, with its handler called directly.
				if (selectedOfsset == -1 && nmti.Algorithms.CurrentAlgID != nmTaskAlgorithms.IOSOAlgID)
                {
                    nmMessageBox.ShowError(this, string.Format(cs_nmTaskSettings_Algorithm_NotFoundErr_Msg, nmti.Algorithms.CurrentAlgID, nmti.Name), nmMUISupport.cs_nmTaskSettings_Algorithm_NotFoundErr_Caption);
                    rbOtherAlg.Checked = false;
                    rbIOSOAlg.Checked = true;
                    rbIOSOAlg_CheckedChanged(null, null);
                }
			}
			catch (System.Exception e)
			{
                nmMessageBox.ShowError(this, e.Message, nmMUISupport.cs_nmTaskSettings_Algorithm_NotFoundErr_Caption);
            }
			finally
			{
				// ------------
				_bIsLoadAlgorithmsDescriptions = false;
				// ------------
			}
		}
        //-------
		private void grdsInitialPoints_ProtocolChanged(object sender, nmProjInfo.nmProtocolPointCln e)
		{
			if (m_bNodeSelecting) {return;}
			m_RedrawDriver.SetRedraw(false);
			try
			{
				// Saving comes before refilling so the grid shows the stored points; any exception
				// from either is discarded, and redraw is turned back on in both cases.
				SaveInitialPoints(e);
				FillInitialPoints();
			}
			catch (System.Exception)
			{
			}
            m_RedrawDriver.SetRedraw(true);
		}
        //-------
        //-------
		private void nudAlgSignValPercent_ValueChanged(object sender, System.EventArgs e)
		{
			// ---
			if (m_bNodeSelecting || m_ProjInfo == null) {return;}
            // The flag, cleared in finally, keeps nested ValueChanged events from re-entering.
            if (m_bSetAlgorithmSignificanceRuning || m_bnudAlgSignValPercent_ValueChanged) { return; } // - protection from uninitialized event ValueChanged
            m_bnudAlgSignValPercent_ValueChanged = true;
			try
			{
				nmGridCtl grd = grdAlgSignificance;
				int y = grd.CurrentRowIndex;
				double val = (double)nudAlgSignValPercent.Value;
				// Column 2 of the current significance row gets the new value.
				grd.ValueToCell(y, 2, false, val);
				// The grid row goes through ParamFromGridIndex, then GetAlgRowIndexToParamIndex
				// maps it to the joined OutParams-then-SyntheticParams index.
				int index = GetAlgRowIndexToParamIndex(ParamFromGridIndex(y));
				nmTaskInfo nmti = GetSelectedTaskFromNode();
				// Both lists are looked up with the joined index; e.g. with 3 outputs, index 4 is
				// tried as OutParams.Item(4) and SyntheticParams.Item(1), and the null checks
				// decide which one is updated.
				nmOutTaskParamInfo op = nmti.OutParams.Item(index);
				if (op != null) {op.Significance = val;}
				nmSyntheticTaskParamInfo sp = nmti.SyntheticParams.Item(index - nmti.OutParams.Count);
				if (sp != null) {sp.Significance = val;}
                ProjInfoChangedInternal(false);

			}
            finally
            {
                m_bnudAlgSignValPercent_ValueChanged = false;
            }
			// ----
		}
		//-------
		void ValToAlgSignificanceControl(object objVal)
		{
			// Assigning Value outside Minimum..Maximum throws ArgumentOutOfRangeException, and an
			// accepted value raises ValueChanged.
			double val = Convert.ToDouble(objVal);
			nudAlgSignValPercent.Value = (decimal)val;
		}
        //-------
	}
}
