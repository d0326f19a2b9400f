/*
 * Handles the task settings control's grid events. It keeps the nmParameters DataGridViews and the
 * nmGridCtl parameter grids on the same row, and adds or deletes synthetic parameters across all
 * tasks, parametric-study tasks and the shared synchronized task. It also copies and pastes
 * parameter grids through a text clipboard format, mirrors scrolling, splits and sizes between the
 * initial-points and protocol grid controls, and stores grid column layouts in the selected task.
 * Most handlers return early while m_bNodeSelecting, m_bLoading or m_bFillGrids is set, and
 * re-entrancy flags stop mirrored resizes from echoing back. Changes to the synthetic parameter
 * set first pass CheckTasksBeforeSyntheticAddOrRemove and CheckTaskModified, then rebuild grids,
 * arrows and protocols and fire ProjViewChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using nmGridProtocol;
using nmProjInfo;
using nmGrid;
using nmMathParser;
using nmShared;
using nmWinControls;
using System.Runtime.CompilerServices;
using nmPrintSupport;
using nmMUI;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
    {
        #region Обработка событий выделения ячеек таблиц и отображения мат. выражений

        /// <summary>
        /// Maps the current row from the sender to its paired grid, in either direction. The
        /// iRowIndex argument is not used; the row is read from the sender. nmGridCtl rows are one
        /// higher than DataGridView rows, so DataGridView row 0 selects grid row 1, and grid row 3
        /// selects DataGridView row 2.
        /// </summary>
        private void SynchronizeRowIndexes(object sender, int iRowIndex)
		{
            if (sender is DataGridView)
            {
                // Any DataGridView other than the input and output grids is paired with
                // grdSynthetic.
                nmGridCtl grid = (sender == (object)this.nmParameters.InputGrid ? grdInput :
                    sender == (object)this.nmParameters.OutputGrid ? grdOutput : grdSynthetic);
                int iIndex = ((DataGridView)sender).CurrentRow.Index + 1;
                // A target index past the grid's rows is logged as an assert, and the grid
                // selection is left unchanged.
                if (grid.RowCount < iIndex)
                {
                    nmShared.SharedLog.AddToLogAssert(
                        string.Format("nmTaskSettingsCtl.SynchronizeRowIndexes 1. Индекс строки в {0} за пределом таблицы: {1}.",
                            grid.Name, iIndex));
                    return;
                }
                grid.CurrentRowIndex = iIndex;
            }
            else if (sender is nmGridCtl)
            {
                DataGridView dgrid = (sender == (object)grdInput ? this.nmParameters.InputGrid : 
                    sender == (object)grdOutput ? this.nmParameters.OutputGrid : this.nmParameters.SyntheticGrid);
                // The DataGridView keeps its current column when its row changes, or uses column 0
                // when no cell is current.
                int iColIndex = ((dgrid.CurrentCell == null) ? 0 : dgrid.CurrentCell.ColumnIndex);
                int iIndex = ((nmGridCtl)sender).CurrentRowIndex - 1;
                if (dgrid.RowCount < iIndex)
                {
                    nmShared.SharedLog.AddToLogAssert(
                        string.Format("nmTaskSettingsCtl.SynchronizeRowIndexes 2. Индекс строки в {0} за пределом таблицы: {1}.",
                            dgrid.Name, iIndex));
                    return;
                }
                // Assigning CurrentCell can throw for an index outside Rows. The empty catch then
                // leaves the selection as it was.
                try
                {
                    dgrid.CurrentCell = dgrid.Rows[iIndex].Cells[iColIndex];
                }
                catch { }
            }
            else
            {
                nmShared.SharedLog.AddToLogAssert("nmTaskSettingCtl.SynchronizeRowIndexes. Непонятен источник обращения: не DataGridView и не nmGridCtl.");
            }
		}

		/// <summary>
		/// Does nothing during node selection or when no task is selected. Otherwise it syncs the
		/// paired row first, then sets the math expression bounds for the entered cell, then
		/// notifies listeners.
		/// </summary>
		private void grds_CellEnter(object sender, int iRowIndex, int iColIndex, Object objVal)
		{
			if (m_bNodeSelecting)
				return;
			nmProjInfo.nmTaskInfo taskInfo = GetSelectedTaskFromNode();
			if (taskInfo == null)
				return;
            SynchronizeRowIndexes(sender, iRowIndex);
            SetMathBounds(sender, iRowIndex, iColIndex, taskInfo);
            FireProjViewChanged(sender);
		}
		
		/// <summary>
		/// Walks all tasks and asks at a calculated task whether to clear results. OK clears the
		/// results of every task through Tasks.ClearCalcResults; Cancel returns false at once. It
		/// returns true when no task is calculated or when every prompt was confirmed.
		/// </summary>
		private bool CheckTasksBeforeSyntheticAddOrRemove()
		{
			foreach (nmProjInfo.nmTaskInfo oTask in m_ProjInfo.Tasks)
			{
				if (TaskIsCalculated(oTask))
				{
					DialogResult oDialogResult = nmMessageBox.ShowWarningOkCancel(this, "Сначала необходимо удалить результаты расчета всех задач оптимизации. Сделать это?\r\n",
                        "Изменение количества синтетических параметров", MessageBoxDefaultButton.Button2);
                    if (DialogResult.OK != oDialogResult)
						return false;
					m_ProjInfo.Tasks.ClearCalcResults();
				}
			}
			return true;
		}

		/// <summary>
		/// Returning true lets the grid add the row. For grdSynthetic, Redraw is switched off here
		/// and switched back on by the finally in grdSynthetic_AfterRowAdd. If CheckTaskModified
		/// fails, Redraw is switched back on right away.
		/// </summary>
		private bool grdSynthetic_BeforeRowAdd(object sender)
		{
			if (m_bNodeSelecting)
				return false;
			
			nmProjInfo.nmTaskInfo oTaskInfo = GetSelectedTaskFromNode();
			if (oTaskInfo == null)
				return false;

			// Если есть рассчитанные задачи, предупредить, удалить. Если отменено, то выйти
			if (!CheckTasksBeforeSyntheticAddOrRemove())
				return false;
			if (sender == (object)grdSynthetic)
				grdSynthetic.Redraw = false;

			if (!CheckTaskModified())
			{
				if (sender == (object)grdSynthetic)
					grdSynthetic.Redraw = true;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds one template parameter and adds a copy of it to every task, every
		/// parametric-study task and the shared synchronized task. Each copy gets its own IdNew
		/// value. Every list grows by one item at the end, which keeps the synthetic lists aligned
		/// by position; deletion relies on that.
		/// </summary>
		private void grdSynthetic_AfterRowAdd(object sender, int iRowIndex)
		{
			try
			{
				if (m_bNodeSelecting)
					return;

				nmProjInfo.nmTaskInfo oTaskInfo = GetSelectedTaskFromNode();
				if (oTaskInfo == null)
					return;

				// Добавить СП во все задачи
				nmSyntheticTaskParamInfo oSyntheticTaskParamInfo = new nmSyntheticTaskParamInfo();
				// The template's own ID is drawn but the template is never added to a list; only
				// its copies are, each with a fresh ID.
				oSyntheticTaskParamInfo.ID = m_ProjInfo.IdNew();
				oSyntheticTaskParamInfo.Name = SyntheticNameNew(oTaskInfo);
				// The StringID is taken from the shared synchronized task's list, not from the
				// selected task's list.
				oSyntheticTaskParamInfo.StringID = m_ProjInfo.SharedSynchronizedTask.SyntheticParams.NewStringID();
				// The limits are derived from the value 0.0 and the task's constraint accuracy,
				// and written through ref into the template's LimitBottom and LimitTop.
				InitParamValueBounds(0.0, oTaskInfo.AccuracyOfConstraintsObjective, 
					ref oSyntheticTaskParamInfo.LimitBottom, ref oSyntheticTaskParamInfo.LimitTop);
				oSyntheticTaskParamInfo.Type = nmSyntheticTaskParamType.stptFreeForAll;
				oSyntheticTaskParamInfo.LimitType = nmSyntheticTaskParamLimitType.sltpTunPrm;
				oSyntheticTaskParamInfo.Significance = 1.0;
				oSyntheticTaskParamInfo.Constraint = "";
				oSyntheticTaskParamInfo.Formula = "0";
				foreach (nmProjInfo.nmTaskInfo oTask in m_ProjInfo.Tasks)
				{
					nmSyntheticTaskParamInfo CurParInfo = oSyntheticTaskParamInfo.CreateCopy();
					CurParInfo.ID = m_ProjInfo.IdNew();
					oTask.SyntheticParams.Add(CurParInfo);
				}
				foreach (nmProjInfo.nmParametricTask pTask in m_ProjInfo.ParamStudioTasks)
				{
					nmSyntheticTaskParamInfo CurParInfo = oSyntheticTaskParamInfo.CreateCopy();
					CurParInfo.ID = m_ProjInfo.IdNew();
					pTask.Task.SyntheticParams.Add(CurParInfo);
				}
				nmSyntheticTaskParamInfo CurParInfoSync = oSyntheticTaskParamInfo.CreateCopy();
				CurParInfoSync.ID = m_ProjInfo.IdNew();
				m_ProjInfo.SharedSynchronizedTask.SyntheticParams.Add(CurParInfoSync);
				m_ProjInfo.RecalcSyntethics();
				// Если добавлен СП из grdSynthetic, то заполнить последнюю строку грида, иначе - перезагрузить параметры
				if (sender == (object)grdSynthetic)
				{
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 0] = iRowIndex;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 1] = oSyntheticTaskParamInfo.StringID;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 2] = oSyntheticTaskParamInfo.Name;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 3] = oSyntheticTaskParamInfo.Description;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 6] = nmEnumHelper.StringFromSyntheticTaskParamLimitType(oSyntheticTaskParamInfo.LimitType);
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 5] = oSyntheticTaskParamInfo.Formula;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 4] = nmEnumHelper.StringFromSyntheticTaskParamType(oSyntheticTaskParamInfo.Type);
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 7] = oSyntheticTaskParamInfo.Constraint;
					// The new row sits at grid index iRowIndex but at item iRowIndex - 1 in
					// SyntheticParams, so grid row 4 maps to item 3.
					SetMathBounds(oTaskInfo.SyntheticParams.Item(iRowIndex - 1)); // iRowIndex - 1 = последняя строка в nmSyntheticTaskParams
					grdSynthetic.InitGrid();
					nmParametersFill(oTaskInfo, true);
				}
				else
				{
					// When the row was added from another grid, nmParameters and the synthetic
					// grid are both reloaded from the task. A failure in FillGridSynthetic is
					// logged and does not stop the steps that follow.
					nmParametersFill(oTaskInfo, true);
					try { FillGridSynthetic(oTaskInfo); } catch (Exception e) { SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_AfterRowAdd.FillGridSynthetic", e, true); }
				}
                ParamArrowsRecreate(true);

				ProjInfoChangedInternal(false); // добавление параметра
				RecalcSynteticProtocols();
                FireProjViewChanged(sender);
            }
			finally
			{
				// Restores the Redraw that BeforeRowAdd switched off, including after an early
				// return or an exception.
				if (sender == (object)grdSynthetic)
					grdSynthetic.Redraw = true;
			}
		}

		/// <summary>
		/// Always returns false, so the grid never deletes the row itself; deletion goes through
		/// this control instead. Other senders pass a 0-based index, which is turned into the
		/// 1-based range iRowIndex+1..iRowIndex+1 expected by grdSynthetic_RowsDelete.
		/// </summary>
		private bool grdSynthetic_BeforeRowDelete(object sender, int iRowIndex)
		{
			if (m_bNodeSelecting)
				return false;
			if (sender == (object)grdSynthetic)
				((nmGridCtl)sender).MenuGridRowsDelete();
			else
				grdSynthetic_RowsDelete(sender, iRowIndex + 1, iRowIndex + 1);
			return false; // Перерисовка грида здесь невозможна: не работает перетаскивание строк Редактора графика при этом
		}

		/// <summary>
		/// Removes grid rows iRowIndexFrom..iRowIndexTo (1-based) one at a time. Each removal
		/// shifts later items up, so every pass removes item iRowIndexFrom - 1; rows 2..4 remove
		/// item 1 three times. The loop stops at the first parameter CanRemoveParam rejects or at a
		/// user cancel, and parameters already removed stay removed.
		/// </summary>
		private void grdSynthetic_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
		{
			nmProjInfo.nmTaskInfo oTaskInfo = GetSelectedTaskFromNode();
			if (oTaskInfo == null)
				return;

			// Если есть рассчитанные задачи, предупредить, удалить
			if (!CheckTasksBeforeSyntheticAddOrRemove())
			{
				return;
			}
			if (!CheckTaskModified()) // Нужно, так как при этом сохраняется MathParserBounds, менять которые нельзя после расчета
			{
				return;
			}
			// Keeps the previous Redraw value so that the finally restores it instead of forcing
			// it on.
			bool bRedraw = (sender == (object)grdSynthetic) ? grdSynthetic.Redraw : true;
			if (sender == (object)grdSynthetic)
				grdSynthetic.Redraw = false;

			try
			{
				try
				{
					// The synthetic grid is emptied before removal and rebuilt afterwards by
					// FillGridSynthetic.
					if (sender == (object)grdSynthetic)
						grdSynthetic.Clear(false);

					if (oTaskInfo.SyntheticParams.Count > 0)
					{
						int iRowCount = iRowIndexTo - iRowIndexFrom + 1;
						while (iRowCount > 0)
						{
							// Показать ошибку и отменить удаление, если нельзя удалить (используется как ограничение в задачах)
							string sMessage = null;
							var oStopExecSynParameterInfo = oTaskInfo.SyntheticParams.Item(iRowIndexFrom - 1);
							if (m_ProjInfo.CanRemoveParam(oTaskInfo, oStopExecSynParameterInfo, ref sMessage))
							{
								// Удалить из задач-мл отмеченные грида СП
								HashSet<nmProjInfo.nmTaskInfo> oCalculatedTasks = new HashSet<nmProjInfo.nmTaskInfo>();
								// если удаляется синтетический параметр, где ТипСП = nmSyntheticTaskParamType.stptFreeForAll и 
								// МетодУчетаГраниц = nmSyntheticTaskParamLimitType.sltpTunPrm, то предупреждение не показываем
								if (oStopExecSynParameterInfo.Type != nmSyntheticTaskParamType.stptFreeForAll ||
									oStopExecSynParameterInfo.LimitType != nmSyntheticTaskParamLimitType.sltpTunPrm)
								{
									// Tasks are collected only for a parameter that is not
									// free-for-all with tuned-parameter limits. The collected set
									// decides both whether the warning is shown and which tasks
									// have their results cleared.
									foreach (nmProjInfo.nmTaskInfo oTask in m_ProjInfo.Tasks)
									{
										if (oTask.CalcProtocol.Count > 0)
											oCalculatedTasks.Add(oTask);
									}
								}

								if (oCalculatedTasks.Count > 0)
								{
									DialogResult oDialogResult = nmMessageBox.ShowWarningOkCancel(this,
										"Найдены результаты задач оптимизации, где этот параметр используется как критерий или на него наложены ограничения.\r\n" +
										"Эти результаты будут удалены. Продолжать?",
                                        "Удаление синтетического параметра", MessageBoxDefaultButton.Button2);
									// Cancel ends the loop, but the grid is still refilled from
									// the task below.
									if (DialogResult.OK != oDialogResult)
										break;
								}

								foreach (nmProjInfo.nmTaskInfo oTask in m_ProjInfo.Tasks)
								{
									if (oCalculatedTasks.Contains(oTask))
										oTask.ClearCalcResults(null);
									// Removal is by position in every list, which depends on the
									// alignment kept by AfterRowAdd.
									oTask.SyntheticParams.Remove(iRowIndexFrom - 1);
								}
								foreach (nmProjInfo.nmParametricTask pTask in m_ProjInfo.ParamStudioTasks)
								{
									pTask.Task.SyntheticParams.Remove(iRowIndexFrom - 1);
								}
								m_ProjInfo.SharedSynchronizedTask.SyntheticParams.Remove(iRowIndexFrom - 1);
								m_ProjInfo.RecalcSyntethics();
								iRowCount--;
							}
							else
							{
								// Shows the reason returned by CanRemoveParam and stops further
								// removals.
								nmMessageBox.Show(this, sMessage, nmMUISupport.cs_nmTaskSetting_nmTaskSettingCtl_ParamRemovingWasCalceled,
									MessageBoxButtons.OK, MessageBoxIcon.Error);
								break;
							}
						}
					}
				}
				catch (Exception ex) { SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_RowsDelete 1", ex, true); }
				// Arrows are recreated with false before the grids are refilled and with true
				// afterwards.
				ParamArrowsRecreate(false);
				// When grdSynthetic is the sender only the synthetic grid is refilled; any other
				// sender also refills nmParameters.
				if (sender != (object)grdSynthetic)
					nmParametersFill(oTaskInfo, true);
				try { FillGridSynthetic(oTaskInfo); } catch (Exception ex) { SharedLog.AddToLog("nmTaskSettingsCtl.FillGridSynthetic", ex, true); }
				ParamArrowsRecreate(true);

				try { RecalcSynteticProtocols(); } catch (Exception ex) { SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_RowsDelete.RecalcSynteticProtocols", ex, true); }
                FireProjViewChanged(sender);
			}
			catch (Exception ex) { SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_RowsDelete 2", ex, true); }
			finally
			{
				if (sender == (object)grdSynthetic)
					grdSynthetic.Redraw = bRedraw;
			}
        }

		/// <summary>
		/// Switches to the tab that matches the clicked header's parameter type. Other types leave
		/// the tab unchanged.
		/// </summary>
		private void grds_HeaderClicked(object sender, nmProjInfo.nmTaskParamType paramType)
		{
			switch (paramType)
			{
				case nmProjInfo.nmTaskParamType.nmtptInput: tabMain.SelectedTab = tbpInput; break;
				case nmProjInfo.nmTaskParamType.nmtptResponse: tabMain.SelectedTab = tbpResponse; break;
				case nmProjInfo.nmTaskParamType.nmtptSynthetic: tabMain.SelectedTab = tbpSynthetic; break;
			}
		}
		#endregion

		#region Обработка событий переключения на другую задачу в tvMain

		/// <summary>
		/// Returns true when no task is selected or the task is not in PreReworkMode. Otherwise it
		/// runs DoTaskModify: success clears PreReworkMode and returns true, failure keeps the mode
		/// set and returns false.
		/// </summary>
		public bool ShowTaskModifyDialogIfNeed()
		{
			nmProjInfo.nmTaskInfo taskInfo = GetSelectedTaskFromNode();
			if (taskInfo == null) return true;

			if (!taskInfo.PreReworkMode) return true;

			taskInfo.PreReworkMode = !DoTaskModify();
			return !taskInfo.PreReworkMode;
		}

		/// <summary>
		/// Grid settings are saved before the modify dialog can be shown.
		/// </summary>
		private void nmTaskSettingCtl_Leave(object sender, EventArgs e)
		{
			SaveCurrentGridSettings();
			ShowTaskModifyDialogIfNeed();
		}



		private void trvMain_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (m_bLoading) return;

			// The tree selection change is cancelled when the selected task stays in
			// PreReworkMode. This is skipped while loading.
			e.Cancel = !ShowTaskModifyDialogIfNeed();
		}

		#endregion

		#region Обработка грида "Входные параметры", "Выходные параметры", "Синтетические параметры", "Алгоритм оптимизации"

		/// <summary>
		/// Parses the integer between iPos and the next delimiter, then moves iPos one character
		/// past the delimiter. For "3 7 " from 0 it returns 3 and leaves iPos at 2. A null string,
		/// an out-of-range start or a missing delimiter sets iPos to -1 and returns -1. Later calls
		/// then keep returning -1, so a caller can check iPos once after several reads. Non-numeric
		/// text makes int.Parse throw.
		/// </summary>
		private int GetNextInt(string sData, string sDelimiter, ref int iPos)
		{
			int iWasPos = iPos;
			if (sData == null || iPos < 0 || iPos >= sData.Length)
				iPos = -1;
			else
				iPos = sData.IndexOf(sDelimiter, iPos);
			if (iPos > 0)
			{
				int iVal = int.Parse(sData.Substring(iWasPos, iPos - iWasPos));
				iPos = iPos + 1;
				return iVal;
			}
			return -1;
		}

		private int GetNextIntBySpace(string sData, ref int iPos)
		{
			return GetNextInt(sData, " ", ref iPos);
		}

		/// <summary>
		/// Always sets bRetVal to true and returns true.
		/// </summary>
		private bool grds_GridClipBoardDataCheck(object sender, ref bool bRetVal)
		{ // Данные всегда проверяются 
			bRetVal = true;
			return true;
		}

		/// <summary>
		/// While a cell is being edited, copies the selected text of a TextBox editor, else of a
		/// ComboBox editor, else a fixed message. Otherwise it writes the grid name, CRLF, the four
		/// selection bounds each followed by a space, CRLF, and then the whole ValueArr, for
		/// example "&lt;name&gt;\r\n1 3 0 2 \r\n&lt;array text&gt;". grds_GridPaste parses this
		/// format back.
		/// </summary>
		private bool grds_GridCopy(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			nmGridCtl grid = (nmGridCtl)sender;
			string sClipString = "";
			if (grid.IsEditing)
			{
				try { sClipString = ((System.Windows.Forms.TextBox)((System.Windows.Forms.Control)grid.CurrentEditor)).SelectedText;
				}	catch
				{
					try { sClipString = ((System.Windows.Forms.ComboBox)((System.Windows.Forms.Control)grid.CurrentEditor)).SelectedText;
					}	catch
					{
						sClipString = "Cannot get text value from this control!";
					}
				}
			}
			else
			{
				sClipString = grid.Name + "\r\n" + iRowSelStart.ToString() + " "
					+ iRowSelEnd.ToString() + " " + iColSelStart.ToString() + " " + iColSelEnd.ToString() + " \r\n"
					+ nmGridCtl.ArrayToString((object[,])grid.ValueArr);
			}
			nmGridCtl.ClipBoardSetString(sClipString);
			return false;
		}

		/// <summary>
		/// Sets m_bPasteIsRunning for the whole paste; the finally clears it and recalculates the
		/// synthetic protocols, even on early return or exception.
		/// </summary>
		private bool grds_GridPaste(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			if (!CheckTaskModified())
				return false;
			m_bPasteIsRunning = true;
			try
			{
				nmGridCtl grid = (nmGridCtl)sender;
				if (grid == (object)grdSynthetic)
				{
					if (!CheckTasksBeforeSyntheticAddOrRemove())
						return false;
				}
				// Получить строку-описание таблицы
				string sClipString = nmGridCtl.ClipBoardGetString();

                // While editing, the clipboard text replaces the editor's selected text and no
                // table parsing is done.
                if (grid.IsEditing)
                {
                    try
					{
						((TextBox)(grid.CurrentEditor)).SelectedText = sClipString;
					}
					catch
					{
                        try
						{
							((ComboBox)(grid.CurrentEditor)).SelectedText = sClipString;
						}
						catch { }
					}
					FireProjViewChanged(sender);
					return false;
				}
				if (sClipString == null || sClipString == "")
					return false;

				// Проверить, та ли таблица, что в clip
				int iDelimiterIndex = sClipString.IndexOf("\r\n");
				// The header line must equal this grid's Name, so a table copied from a different
				// grid is refused with an error message. A CRLF beyond the name's length can never
				// match.
				if (iDelimiterIndex < 0 || iDelimiterIndex > grid.Name.Length ||
					!grid.Name.Equals(sClipString.Substring(0, iDelimiterIndex)))
				{
					nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtlgrds_GridPasteTableTypeErrorText,
						nmMUISupport.nmTaskSettingCtlgrds_GridPasteErrorCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				// Skips the CRLF so that parsing starts at the first selection number.
				iDelimiterIndex = iDelimiterIndex + 2;

				// Получить индексы строк
				nmGridSelectionRect repRect = new nmGridSelectionRect();
				// Reads the bounds in the order grds_GridCopy wrote them. Any failed read leaves
				// the index at -1, and that single value is checked below.
				repRect.RowSelStart = GetNextIntBySpace(sClipString, ref iDelimiterIndex);
				repRect.RowSelEnd = GetNextIntBySpace(sClipString, ref iDelimiterIndex);
				repRect.ColSelStart = GetNextIntBySpace(sClipString, ref iDelimiterIndex);
				repRect.ColSelEnd = GetNextIntBySpace(sClipString, ref iDelimiterIndex);
				if (iDelimiterIndex < 0)
				{
					nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtlgrds_GridPasteClipBoardErrorText,
						nmMUISupport.nmTaskSettingCtlgrds_GridPasteErrorCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				// The destination is the current selection in the target grid, while repRect is
				// the selection recorded in the clipboard.
				nmGridSelectionRect destRect = new nmGridSelectionRect(iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd);

				// Получить строки таблицы в виде одной строки
				iDelimiterIndex = sClipString.IndexOf("\r\n", iDelimiterIndex);
				iDelimiterIndex = iDelimiterIndex + 2;
				sClipString = sClipString.Substring(iDelimiterIndex);
				if (sClipString == null || sClipString == "")
					return false;

                // Скопировать исходную задачу для восстановления при отмене изменений
                nmProjInfo.nmTaskInfo oOrigTaskInfo = SelectedTask.CreateCopy(false);

				// Заполнить ячейки
				bool bPasteResult = true;
				// A grid that matches none of the three keeps bPasteResult true and is treated as
				// a successful paste.
				if ((object)grdInput == (object)grid)
					bPasteResult = grdInputPaste(repRect, destRect, sClipString);
				else if ((object)grdOutput == (object)grid)
					bPasteResult = grdOutputPaste(repRect, destRect, sClipString);
				else if ((object)grdSynthetic == (object)grid)
					bPasteResult = grdSyntheticPaste(repRect, destRect, sClipString);
				// On failure the copy taken before the paste replaces the selected task and the
				// initial-point grids are refilled. On success the grid is re-sorted and the
				// project is marked changed.
				if (!bPasteResult)
				{
					// Восстановить исходную задачу
					m_ProjInfo.Tasks.Set(m_ProjInfo.Tasks.Selected, oOrigTaskInfo);

					FillInitialPointGrids();
				}
				else
				{
					grid.Resort();
					ProjInfoChangedInternal(false); // Вставка данных из буфера
				}
                FireProjViewChanged(sender);
            }
			finally
			{
				RecalcSynteticProtocols();
				m_bPasteIsRunning = false;
			}
			return false;
		}

		#endregion

		#region Обработка грида Протокола




		#region Синхронизация содержимого гридов

		/// <summary>
		/// Mirrors the scroll position between matching grids of the initial-points and protocol
		/// controls. It is skipped while loading or filling.
		/// </summary>
		private void grdsProt_Scroll(object sender, ScrollEventArgs e)
		{
			if (m_bLoading || m_bFillGrids)
				return;

			nmGridCtl grdSource = (nmGridCtl)sender;
			nmGridCtl grdTarget = grdsProtEventFindTarget(grdSource);
			grdsProtGridScrollSync(grdSource, grdTarget);
		}

		/// <summary>
		/// The target is the other control's InParamsGrid when grdLeft is the sender's
		/// InParamsGrid; any other grid maps to OutParamsGrid.
		/// </summary>
		private void grdsProt_GridSplit(object sender, object grdLeft, object grdRight)
		{
			nmGridCtl grdTarget = null;
			if ((object)sender == (object)grdsInitialPoints)
			{
				grdTarget = (grdLeft == (object)grdsInitialPoints.InParamsGrid) ? grdsProtocol.InParamsGrid : grdsProtocol.OutParamsGrid;
			}
			else
			{
				grdTarget = (grdLeft == (object)grdsProtocol.InParamsGrid) ? grdsInitialPoints.InParamsGrid : grdsInitialPoints.OutParamsGrid;
			}
			grdsProtGridSplitSync((nmGridCtl)grdLeft, grdTarget);
		}

		/// <summary>
		/// m_bgrdsProt_ColumnResize makes the resize event that the target raises return at once,
		/// so the width is not sent back. While grids are being filled, GridSetColWidthToMaxSize is
		/// used instead of GridSetColWidth.
		/// </summary>
		private void grdsProt_ColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize)
		{
			if (m_bgrdsProt_ColumnResize)
				return;

			// Не изменять ширину колонок при выполнении метода grdsProt_RowsDelete
			if (b_grdsInitialPoints_RowsDelete)
			{
				return;
			}

			this.m_bgrdsProt_ColumnResize = true;
			try
			{
				nmGridCtl grdSource = (nmGridCtl)sender;
				nmGridCtl grdTarget = grdsProtEventFindTarget(grdSource);
				if (m_bFillGrids)
					grdTarget.GridSetColWidthToMaxSize(iColIndex, iNewWidth);
				else
					grdTarget.GridSetColWidth(iColIndex, iNewWidth);
			}
			finally
			{
				this.m_bgrdsProt_ColumnResize = false;
			}
		}

		/// <summary>
		/// Copies a row height to the other two grids inside the same protocol control, not across
		/// controls. The flag stops the grids' own resize events from recursing.
		/// </summary>
		private void grdsProt_RowResize(object sender, int iRowIndex, int iNewHeight)
		{
			if (this.m_bgrdsProt_RowResize)
				return;

			this.m_bgrdsProt_RowResize = true;
			try
			{
				nmGridCtl grdSource = (nmGridCtl)sender;
				// Any grid not inside grdsInitialPoints is treated as part of grdsProtocol.
				nmGridProtocolCtl grds = ((this.grdsInitialPoints.Contains(grdSource)) ? this.grdsInitialPoints : this.grdsProtocol);
				if ((object)grdSource == (object)grds.InParamsGrid )
				{
					grds.OutParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					grds.SynParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
				}
				else if ((object)grdSource == (object)grds.OutParamsGrid )
				{
					grds.InParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					grds.SynParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
				}
				else if ((object)grdSource == (object)grds.SynParamsGrid )
				{
					grds.InParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					grds.OutParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
				}
			}
			finally
			{
				this.m_bgrdsProt_RowResize = false;
			}
		}


		/// <summary>
		/// Returns the grid with the same role in the other protocol control. A source that is
		/// neither the In nor the Out grid maps to SynParamsGrid.
		/// </summary>
		private nmGridCtl grdsProtEventFindTarget(nmGridCtl grdSource)
		{
			nmGridCtl grdTarget = null;
			if ( grdsInitialPoints.Contains(grdSource))
			{
				grdTarget = (grdSource == (object)grdsInitialPoints.InParamsGrid) ? grdsProtocol.InParamsGrid :
					(grdSource == (object)grdsInitialPoints.OutParamsGrid) ? grdsProtocol.OutParamsGrid : grdsProtocol.SynParamsGrid;
			}
			else
			{
				grdTarget = (grdSource == (object)grdsProtocol.InParamsGrid) ? grdsInitialPoints.InParamsGrid :
					(grdSource == (object)grdsProtocol.OutParamsGrid) ? grdsInitialPoints.OutParamsGrid : grdsInitialPoints.SynParamsGrid;
			}
			return grdTarget;
		}

		private void grdsProt_ColumnInfoChange(object sender)
		{
			if (this.b_grdsProt_ColumnInfoChange)
				return;

			this.b_grdsProt_ColumnInfoChange = true;
			try
			{
			}
			finally
			{
				this.b_grdsProt_ColumnInfoChange = false;
			}
		}


		#endregion


		#region Копи-паст

		/// <summary>
		/// Always sets bRetVal to true and returns true.
		/// </summary>
		private bool grdsProt_GridClipBoardDataCheck(object sender, ref bool bRetVal)
		{ // Данные всегда проверяются 
			bRetVal = true;
			return true;
		}

		/// <summary>
		/// Protocol grids have no copy or paste handling here; both handlers just return true.
		/// </summary>
		private bool grdsProt_GridCopy(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			return true;
		}
		
		private bool grdsProt_GridPaste(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			return true;
		}
		#endregion



		#endregion



		#region Утечка памяти =====================

		/// <summary>
		/// Points all three math parsers at the selected task and the project. It does nothing when
		/// no project is loaded.
		/// </summary>
		protected void MathParsersTaskInfoReset()
		{
			if (m_ProjInfo != null)
			{
				nmmpInput.TaskInfo = SelectedTask;
				nmmpSynthetic.TaskInfo = SelectedTask;
				nmmpOutput.TaskInfo = SelectedTask;
				nmmpInput.ProjInfo = nmmpSynthetic.ProjInfo = nmmpOutput.ProjInfo = m_ProjInfo;
			}
		}
		#endregion



		#region Сохранение текущих столбцов грида
		/// <summary>
		/// Stores the leaving grid's column layout in the matching slot of the selected task's
		/// GridSettings. Other grids store nothing but still fire ProjViewChanged. It is also
		/// called directly with null EventArgs.
		/// </summary>
		private void grds_Leave(object sender, EventArgs e)
		{
			if (m_ProjInfo == null || m_bLoading || SelectedTask == null) return;

			nmGridCtl grid = (nmGridCtl)sender;
			if (grid == grdInput)
				SelectedTask.GridSettings.InParams.ColumnArr = grid.ColumnArr;
			else if (grid == grdOutput)
				SelectedTask.GridSettings.OutParams.ColumnArr = grid.ColumnArr;
			else if (grid == grdSynthetic)
				SelectedTask.GridSettings.SynParams.ColumnArr = grid.ColumnArr;
			else if (grid == grdAlgSignificance)
				SelectedTask.GridSettings.AlgSignificance.ColumnArr = grid.ColumnArr;
            FireProjViewChanged(sender);
        }

		/// <summary>
		/// Any control other than grdsInitialPoints is saved as the Protocol settings. Saving is
		/// also skipped while the tree's after-select handling runs.
		/// </summary>
		private void grdsSaveGridSettings(nmGridProtocolCtl grds)
		{
			if (m_ProjInfo == null || m_bLoading || SelectedTask == null || m_btrvMain_AfterSelect) return;

			if (grds == grdsInitialPoints)
				SelectedTask.GridSettings.InitialPoints = grds.GridSettings();
			else
				SelectedTask.GridSettings.Protocol = grds.GridSettings();
		}

		/// <summary>
		/// The initial-points tab saves both protocol controls, while every other tab saves its
		/// single grid.
		/// </summary>
		protected void SaveGridSettings(TabPage ptTabPage)
		{
			if (tbpInput == ptTabPage) 
			{
				grds_Leave(grdInput, null);
			}
			else if (tbpResponse == ptTabPage) 
			{
				grds_Leave(grdOutput, null);
			}
			else if (tbpSynthetic == ptTabPage) 
			{
				grds_Leave(grdSynthetic, null);
			}
			else if (tbpAlgorithm == ptTabPage) {
				grds_Leave(grdAlgSignificance, null);
			}
			else if (tbpInitialPoints == ptTabPage)
			{
				grdsProt_Leave(grdsInitialPoints, null);
				grdsProt_Leave(grdsProtocol, null);
			}
		}

		/// <summary>
		/// Saves only the first visible grid, checked in the fixed order input, output, synthetic,
		/// algorithm, initial points.
		/// </summary>
		protected void SaveCurrentGridSettings()
		{
			if (grdInput.Visible) 
			{
				SaveGridSettings(tbpInput);
			}
			else if (grdOutput.Visible) 
			{
				SaveGridSettings(tbpResponse);
			}
			else if (grdSynthetic.Visible) 
			{
				SaveGridSettings(tbpSynthetic);
			}
			else if (grdAlgSignificance.Visible) 
			{
				SaveGridSettings(tbpAlgorithm);
			}
			else if (grdsInitialPoints.Visible)
			{
				SaveGridSettings(tbpInitialPoints);
			}
		}
		#endregion



		#region Обработка грида оптимизационного алгоритма
		/// <summary>
		/// m_DoTaskModifyRunning is set while column 2 of the entered row is pushed into the
		/// significance control. The finally clears it even if the push throws.
		/// </summary>
		private void grdAlgSignificance_CellEnter(object sender, int iRowIndex, int iColIndex, Object objVal)
		{
			if (m_bNodeSelecting) return;

			try
			{
				m_DoTaskModifyRunning = true;
				ValToAlgSignificanceControl(((object[,])grdAlgSignificance.ValueArr)[iRowIndex, 2]);
			}
			finally
			{
				m_DoTaskModifyRunning = false;
			}
		}
		#endregion

		/// <summary>
		/// Saves the visible grid's layout, adds the diffPaintStudio dirty flag and raises the
		/// project-changed notification.
		/// </summary>
		private void grds_ColumnInfoChange(object sender)
		{
			SaveCurrentGridSettings();
			nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.diffPaintStudio;
			FireProjInfoChanged();
		}


		/// <summary>
		/// On becoming visible, unless the project is closing, it refreshes the current grid and
		/// the parameter arrows.
		/// </summary>
		private void nmTaskSettingCtl_VisibleChanged(object sender, EventArgs e)
		{
            if (nmProjInfoCls.ProjClosing)
                return;
			if (Visible)
			{
				SetCurrentGrid();
				ParamArrowsUpdate();
			}
		}

		// Обновляет m_ProjInfo.oCurrentGrid в зависимости от активной вкладки и активного грида
		private void SetCurrentGrid()
		{
			// Without a project, or while m_bGetTaskSettingInPrintForm is set, nothing is cleared
			// and no event is raised.
			if (m_ProjInfo == null)
				return;
			if (m_bGetTaskSettingInPrintForm)
				return;
			// Both current graph and grid are cleared first, so they stay null when no task is
			// selected or no tab matches. The focus-switch event is still raised in that case.
			m_ProjInfo.oCurrentGraph = null;
			m_ProjInfo.oCurrentGrid = null;
			if (SelectedTaskExists)
			{
				if (tbpInput == tabMain.SelectedTab) m_ProjInfo.oCurrentGrid = grdInput;
				else if (tbpResponse == tabMain.SelectedTab) m_ProjInfo.oCurrentGrid = grdOutput;
				else if (tbpSynthetic == tabMain.SelectedTab) m_ProjInfo.oCurrentGrid = grdSynthetic;
				else if (tbpInitialPoints == tabMain.SelectedTab)
				{
					// The initial-points control takes precedence over the protocol control. When
					// neither has an active selection the current grid stays null.
					if (grdsInitialPoints.IsActiveSelection) m_ProjInfo.oCurrentGrid = grdsInitialPoints.ActiveSelectionGrid;
					else if (grdsProtocol.IsActiveSelection) m_ProjInfo.oCurrentGrid = grdsProtocol.ActiveSelectionGrid;
				}
				else if (tbpAlgorithm == tabMain.SelectedTab) m_ProjInfo.oCurrentGrid = grdAlgSignificance;
			}
			m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
		}
	}
}
