/*
 * Handles the editing events of the task settings control's parameter grids and protocol grids,
 * and writes each accepted edit into the selected task's input, output or synthetic parameter
 * lists. Each parameter list is shown in two views: an nmGrid.nmGridCtl backed by the object[,]
 * ValueArr with 1-based rows, and a DataGridView inside nmParameters with 0-based rows. The
 * handlers keep those two views on the same row and refill one view after the other changes. Most
 * handlers do nothing while m_bNodeSelecting is set or when no task is selected. Edits end by
 * refreshing bounds, arrows, synthetic protocols and change notifications.
 */
using nmProjInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using nmProjSettings;

namespace nmTaskSetting
{
	public partial class nmTaskSettingCtl : UserControl, nmShared.IDetailControl
	{
		/// <summary>
		/// Decides whether a cell may enter edit mode. It returns false while a tree node is being
		/// selected, and for the loop iterator input and loop condition output of a loop model.
		/// Columns 2, 3 and 22 of the synthetic grid are allowed without asking. Every other cell
		/// depends on CheckTaskModified.
		/// </summary>
		private bool grds_BeforeRowEditBegin(object sender, int iRowIndex, int iColIndex, ref object objValOld)
		{
			if (m_bNodeSelecting) { return false; }

			// GridParamNumber gives a 1-based parameter number, so ii is the 0-based index into
			// InParams or OutParams.
			int ii = GridParamNumber(sender, iRowIndex) - 1;

			nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
			if (IsInputGrid(sender))
			{
				nmProjInfo.nmInTaskParamInfo nmaim = nmti.InParams.Item(ii);

				m_ProjInfo.IdToFileParam(nmaim.RefID);

				nmProjInfo.nmModelInfo nmmil = m_ProjInfo.IdToModel(nmaim.RefID);

				// Выбор переменийной цикла
				if (nmProjInfo.nmModelTypeGuides.Loop == nmmil.ModelTypeGuid)
				{
					// A loop model's iterator parameter cannot be edited from the input grid.
					if (nmaim.RefID == nmmil.LoopIteratorParam.ID)
					{
						return false;
					}
				}
			}
			else if (IsOutputGrid(sender))
			{
				nmProjInfo.nmOutTaskParamInfo nmaim = nmti.OutParams.Item(ii);
				m_ProjInfo.IdToFileParam(nmaim.RefID);
				nmProjInfo.nmModelInfo nmmil = m_ProjInfo.IdToModel(nmaim.RefID);

				// Выбор переменийной цикла
				if (nmProjInfo.nmModelTypeGuides.Loop == nmmil.ModelTypeGuid)
				{
					// A loop model's condition parameter cannot be edited from the output grid.
					if (nmaim.RefID == nmmil.LoopConditionParam.ID)
					{
						return false;
					}
				}
			}


			// Stores the current row so it can be put back after CheckTaskModified. Whatever that
			// call does to the grid, the user stays on the same row.
			int iRowCur = 0;
			if (sender is nmGrid.nmGridCtl)
			{
				iRowCur = ((nmGrid.nmGridCtl)sender).Grid.Row;
			}

			bool blTrue = false;
			if (IsSyntGrid(sender))
			{
				// In grds_BeforeRowEditEnd, synthetic columns 2 and 22 hold the name and column 3
				// holds the description. These edits skip the task-modified prompt.
				if ((2 == iColIndex) || (3 == iColIndex) || (22 == iColIndex))
				{
					blTrue = true;
				}
			}
			bool retVal = blTrue || CheckTaskModified();
			
			if (sender is nmGrid.nmGridCtl)
			{
				((nmGrid.nmGridCtl)sender).Grid.Row = iRowCur;
			}

			return retVal;
		}

		/// <summary>
		/// Writes an edited cell value into the selected task's parameter and reports whether the
		/// grid should keep the value. Each kind of edit is reached under two column numbers, such
		/// as 6 and 26 for the input type. A parsed value that is unknown (negative) returns false.
		/// A value equal to the current one returns true without changes.
		/// </summary>
		bool grds_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
		{
			if (m_bNodeSelecting) { return false; }

			nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (null == nmti) { return false; }

			// Only the description columns (3 and 23) accept a null or empty value. Any other cell
			// with no text is rejected before anything is changed.
			switch (iColIndex)
			{
				case 3:
				case 23:
					break;
				default:
					if (null == objValNew) { return false; }
					if (0 == objValNew.ToString().Length) { return false; }
					break;
			}

			// The flag stays true while this edit is applied, so code reached from here can see
			// that an edit end is in progress. The finally block restores the earlier value, so
			// nested calls unwind to the right state.
			bool bOldRowEditEndStatus = _beforeRowEditEnd_called;
			_beforeRowEditEnd_called = true;

			// Every return inside this try, including the rejections, still runs the finally
			// block. That block restores the flag and recalculates the synthetic protocols.
			try {
				int iRetVal = -1;
				if (IsInputGrid(sender))
				{
					int iRowIndexFixed = GridParamNumber(sender, iRowIndex);
					nmInTaskParamInfo nmatiiEdit = nmti.InParams.Item(iRowIndexFixed - 1);

					// An edit coming from the DataGridView first refills the nmGridCtl and moves
					// it to the same 1-based row. SetMathBounds then works on the edited
					// parameter.
					if (sender is DataGridView)
					{
						FillGridIn(nmti);

						grdInput.Grid.Row = iRowIndexFixed;

						SetMathBounds(nmatiiEdit);
					}
					// Input grid columns that match no case fall out of this switch. Such edits
					// are accepted and still get the common refresh below.
					switch (iColIndex)
					{
						case 6:
						case 26:
							// A type change resets the value: the predefined value is restored, or
							// Formula falls back to "0". New bounds are then built around that
							// value before the new type is stored.
							iRetVal = (int)nmProjInfo.nmEnumHelper.StringToInTaskParamType(objValNew.ToString());
							if (iRetVal < 0) { return false; }
							if (iRetVal == (int)nmatiiEdit.Type) { return true; }

							try
							{
								// If ResetPredefinedValue returns false, or throws, the formula
								// becomes "0" so that the double.Parse below has a number to read.
								if (!m_ProjInfo.ResetPredefinedValue(nmatiiEdit))
								{
									nmatiiEdit.Formula = "0";
								}
							}
							catch (Exception ex)
							{
								nmatiiEdit.Formula = "0";
								nmWinControls.nmMessageBox.Show(this, ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							// double.Parse needs Formula to be numeric text. An exception here
							// reaches the outer catch, and the edit is rejected.
							InitParamValueBounds(double.Parse(nmatiiEdit.Formula), nmti.AccuracyOfConstraintsObjective,
							                     ref nmatiiEdit.LimitBottom, ref nmatiiEdit.LimitTop);
							nmatiiEdit.Type = (nmInTaskParamType)iRetVal;

							// The nmGridCtl shows a single text column 7. A constant shows its
							// formula; any other type shows a bounds string built from the text in
							// column 1.
							if (sender is nmGrid.nmGridCtl)
							{
								((object[,])grdInput.ValueArr)[iRowIndex, 7] =
									nmInTaskParamType.Constant == nmatiiEdit.Type ?
									nmatiiEdit.Formula :
									nmMathParser.nmMathParserUI.BoundsToString(((object[,])grdInput.ValueArr)[iRowIndex, 1].ToString(),
									                                           nmatiiEdit.LimitBottom,
									                                           nmatiiEdit.LimitTop, nmTaskParamLimitType.LimitBoth,
									                                           this);
							}
							else
							{
								// The DataGridView uses separate columns. A constant or an enum
								// fills column 9, and other types fill bottom and top in columns 7
								// and 8.
								if (nmInTaskParamType.Constant == nmatiiEdit.Type)
								{
									SetVal2IOSOorNetGrid(sender, iRowIndex, 9, nmatiiEdit.Formula);
								}
								else if (nmatiiEdit.IsEnum)
								{
									SetVal2IOSOorNetGrid(sender, iRowIndex, 9, nmMathParser.nmMathParserUI.EnumToString(nmatiiEdit.dArrEnumVals));
								}
								else
								{
									SetVal2IOSOorNetGrid(sender, iRowIndex, 7, nmatiiEdit.LimitBottom);
									SetVal2IOSOorNetGrid(sender, iRowIndex, 8, nmatiiEdit.LimitTop);
								}
								nmParameters.UpdateCurrentRowStyles();
							}

							// The independent check runs first and its result feeds the dependent
							// check. SkipNumberOfCOVErr becomes true if either check fails.
							SetMathBounds(nmatiiEdit);

							// Удаляем ограничения на вход (независимые)
							nmti.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitVarsIndependent(m_ProjInfo, nmti, nmti.SkipNumberOfCOVErr);
							// Удаляем ограничения на вход (зависимые)
							nmti.SkipNumberOfCOVErr = nmti.SkipNumberOfCOVErr || !nmProjInfoCls.CheckTaskLimitVarsDependent(m_ProjInfo, nmti, nmti.SkipNumberOfCOVErr);
							break;
						// Columns 27, 28 and 29 go through the bound-change handler. Each passes
						// the new value in its own slot and keeps the other bound: 27 is the
						// bottom, 28 is the top, and 29 is the text argument.
						case 27:
							nmmps_OnBoundChangedEvent(nmmpInput, objValNew, nmatiiEdit.LimitTop, "");
							break;
						case 28:
							nmmps_OnBoundChangedEvent(nmmpInput, nmatiiEdit.LimitBottom, objValNew, "");
							break;
						case 29:
							nmmps_OnBoundChangedEvent(nmmpInput, nmatiiEdit.LimitBottom, nmatiiEdit.LimitTop, (string)objValNew);
							break;
					}
				}
				else if (IsOutputGrid(sender))
				{
					int iRowIndexFixed = GridParamNumber(sender, iRowIndex);
					nmOutTaskParamInfo nmatiiEdit = nmti.OutParams.Item(iRowIndexFixed - 1);

					if (sender is DataGridView)
					{
						FillGridOut(nmti);

						grdOutput.Grid.Row = iRowIndexFixed;

						SetMathBounds(nmatiiEdit);
					}
					switch (iColIndex)
					{
						// Output type change. Objectives that no longer apply are checked again,
						// and the result is stored in SkipNumberOfCOVErr.
						case 5:
						case 25:
							iRetVal = (int)nmProjInfo.nmEnumHelper.StringToOutTaskParamType(objValNew.ToString());
							if (iRetVal < 0) { return false; }
							if (iRetVal == (int)nmatiiEdit.Type) { return true; }
							nmatiiEdit.Type = (nmOutTaskParamType)iRetVal;
							// Удаляем ограничения на выход задачи, неиспользуемые теперь
							nmti.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitObjectives(m_ProjInfo, nmti, nmti.SkipNumberOfCOVErr);
							break;
						case 6:
						case 26:
							iRetVal = (int)nmProjInfo.nmEnumHelper.StringToOutTaskParamLimitType(objValNew.ToString());
							if (iRetVal < 0) { return false; }
							if (iRetVal == (int)nmatiiEdit.LimitType) { return true; }

							// CorrectOnChangeLimitType needs both the old and the new limit type
							// and changes the bounds by ref. It must therefore run before
							// LimitType is overwritten.
							nmTaskParamLimitType ntplt_new = (nmTaskParamLimitType)iRetVal;
							nmTaskParamLimitType ntplt_old = nmatiiEdit.LimitType;
							
							CorrectOnChangeLimitType(ntplt_new, ntplt_old, 
							                         nmti.AccuracyOfConstraintsObjective,
							                         ref nmatiiEdit.LimitBottom, 
							                         ref nmatiiEdit.LimitTop);

							nmatiiEdit.LimitType = (nmOutTaskParamLimitType)iRetVal;

							// NoLimits shows an empty cell in the nmGridCtl. Other limit types
							// show a bounds string built from column 1's text.
							if (sender is nmGrid.nmGridCtl)
							{
								((object[,])grdOutput.ValueArr)[iRowIndex, 7] =
									nmOutTaskParamLimitType.NoLimits == nmatiiEdit.LimitType ?
									"" :
									nmMathParser.nmMathParserUI.BoundsToString(((object[,])grdOutput.ValueArr)[iRowIndex, 1].ToString(),
									                                            nmatiiEdit.LimitBottom,
									                                            nmatiiEdit.LimitTop,
									                                            nmatiiEdit.LimitType, this);
							}
							else
							{
								// Only the bounds the new limit type uses are written. For
								// example, LimitUp writes column 8 only, and LimitBottom writes
								// column 7 only.
								if (nmOutTaskParamLimitType.LimitBoth == nmatiiEdit.LimitType ||
								    nmOutTaskParamLimitType.LimitBottom == nmatiiEdit.LimitType)
								{
									SetVal2IOSOorNetGrid(sender, iRowIndex, 7, nmatiiEdit.LimitBottom);
								}
								if (nmOutTaskParamLimitType.LimitBoth == nmatiiEdit.LimitType ||
								    nmOutTaskParamLimitType.LimitUp == nmatiiEdit.LimitType)
								{
									SetVal2IOSOorNetGrid(sender, iRowIndex, 8, nmatiiEdit.LimitTop);
								}
							}

							SetMathBounds(nmatiiEdit);

							// Удаляем ограничения по ограничениям синтезированных параметров
							nmti.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitConstraints(m_ProjInfo, nmti, nmti.SkipNumberOfCOVErr);
							break;
						case 27:
							nmmps_OnBoundChangedEvent(nmmpOutput, objValNew, nmatiiEdit.LimitTop, "");
							break;
						case 28:
							nmmps_OnBoundChangedEvent(nmmpOutput, nmatiiEdit.LimitBottom, objValNew, "");
							break;
						// Output grid columns not listed above are rejected.
						default:
							return false;
					}
				}
				else if (IsSyntGrid(sender))
				{
					// Synthetic parameters use the same 1-based row number. iiArr is the 0-based
					// index into SyntheticParams.
					int iRowIndexFixed = GridParamNumber(sender, iRowIndex);
					int iiArr = iRowIndexFixed - 1;
					nmSyntheticTaskParamInfo nmstiiEdit = nmti.SyntheticParams.Item(iiArr);
					if (sender is DataGridView)
					{
						FillGridSynthetic(nmti);
						grdSynthetic.Grid.Row = iRowIndexFixed;
						SetMathBounds(nmstiiEdit);
					}
					switch (iColIndex)
					{
						case 2:
						case 22:
							string sNameNew = objValNew.ToString();

							// Names must be unique across all inputs, outputs and synthetics,
							// ignoring case. The parameter being renamed is excluded, so
							// re-entering its own name is allowed.
							if (TaskParamNameExists(nmti, sNameNew, nmti.SyntheticParams.Item(iiArr)))
							{
								nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmTaskSettingCtlgrds_Synthetic_BeforeRowEditEndErrorText, nmMUI.nmMUISupport.nmTaskSettingCtlgrds_Synthetic_BeforeRowEditEndErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
							nmstiiEdit.Name = sNameNew;
							SetMathBounds(nmti.SyntheticParams.Item(iiArr));

							// refresh caption in profiles
							int profPos = nmti.InParams.Count + nmti.OutParams.Count + iiArr;
							try {
								// refresh captions for locations and directions
								if (nmti._arrResultGUIProfiles != null)
									foreach (ResultGUIProfile p in nmti._arrResultGUIProfiles)
										if (profPos < p.Pareto.ColumnArr.Length)   // may be during params add/remove 
											p.Pareto.ColumnArr[profPos].Caption = p.History.ColumnArr[profPos].Caption = p.History.ColumnArr[profPos].Caption = sNameNew;
							}
							catch (Exception) {}

							// Удаляем ограничения по ограничениям синтезированных параметров
							// При неизменности имени, можно. А так проблемы с mergeб создавать безструктурные задачи.
							nmti.SkipNumberOfCOVErr = true;
							break;
						case 3:
						case 23:
							nmstiiEdit.Description = (objValNew==null) ? null : objValNew.ToString();
							// Удаляем ограничения по ограничениям синтезированных параметров
							// При неизменности описания безопасно не проверять
							nmti.SkipNumberOfCOVErr = true;
							break;
						// Synthetic type change: the new type is stored, and then the objectives
						// are checked again.
						case 4:
						case 25:
							// Сохраняем новый тип
							nmstiiEdit.Type = nmProjInfo.nmEnumHelper.StringToSyntheticTaskParamType(objValNew.ToString());

							// Удаляем ограничения на выход задачи, неиспользуемые теперь
							nmti.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitObjectives(m_ProjInfo, nmti, nmti.SkipNumberOfCOVErr);
							break;
						case 6:
						case 26:
							{
								// Synthetic limit type change. It follows the same order as the
								// output grid: the bounds are corrected from the old and new type,
								// and then the type is stored.
								iRetVal = (int)nmProjInfo.nmEnumHelper.StringToSyntheticTaskParamLimitType(objValNew.ToString());
								if (iRetVal < 0) { return false; }
								if (iRetVal == (int)nmstiiEdit.LimitType) { return true; }

								nmProjInfo.nmTaskParamLimitType ntplt_new = (nmProjInfo.nmTaskParamLimitType)iRetVal;
								nmProjInfo.nmTaskParamLimitType ntplt_old = nmstiiEdit.LimitType;
								CorrectOnChangeLimitType(ntplt_new, ntplt_old, 
								                         nmti.AccuracyOfConstraintsObjective,
								                         ref nmstiiEdit.LimitBottom, 
								                         ref nmstiiEdit.LimitTop);	
								nmstiiEdit.LimitType = (nmSyntheticTaskParamLimitType)iRetVal;

								if (sender is nmGrid.nmGridCtl)
								{
									((object[,])grdSynthetic.ValueArr)[iRowIndex, 7] =
										nmSyntheticTaskParamLimitType.NoLimits == nmstiiEdit.LimitType ?
										"" :
										nmMathParser.nmMathParserUI.BoundsToString(((object[,])grdSynthetic.ValueArr)[iRowIndex, 1].ToString(),
										                                           nmstiiEdit.LimitBottom,
										                                           nmstiiEdit.LimitTop,
										                                           nmstiiEdit.LimitType,
										                                           this);
								}
								else
								{
									// Only the bounds the new synthetic limit type uses are
									// written to the DataGridView.
									if (nmSyntheticTaskParamLimitType.LimitBoth == nmstiiEdit.LimitType ||
									    nmSyntheticTaskParamLimitType.LimitBottom == nmstiiEdit.LimitType)
									{
										SetVal2IOSOorNetGrid(sender, iRowIndex, 7, nmstiiEdit.LimitBottom);
									}
									if (nmSyntheticTaskParamLimitType.LimitBoth == nmstiiEdit.LimitType ||
									    nmSyntheticTaskParamLimitType.LimitUp == nmstiiEdit.LimitType)
									{
										SetVal2IOSOorNetGrid(sender, iRowIndex, 8, nmstiiEdit.LimitTop);
									}
								}

								SetMathBounds(nmstiiEdit);

								// Удаляем ограничения по ограничениям синтезированных параметров
								nmti.SkipNumberOfCOVErr = !nmProjInfoCls.CheckTaskLimitConstraints(m_ProjInfo, nmti, nmti.SkipNumberOfCOVErr);
								break;
							}
						case 27:
							nmmps_OnBoundChangedEvent(nmmpSynthetic, objValNew, nmstiiEdit.LimitTop, "");
							break;
						case 28:
							nmmps_OnBoundChangedEvent(nmmpSynthetic, nmstiiEdit.LimitBottom, objValNew, "");
							break;
						// Synthetic grid columns not listed above are rejected.
						default:
							return false;
					}
				}

				// обновить максимальное чисо доступных селекторов (учесть сброс наборов в ActivateSyntheticsDemandProfile)
				SetDesiredParetoNum(nmti);
				ProjInfoChangedInternal(false);

				return true;
			} catch (Exception exc)
			{
				return false;
			} finally
			{
				_beforeRowEditEnd_called = bOldRowEditEndStatus;

				// Runs on accept, reject and exception alike, so the synthetic protocols are
				// recalculated after every edit-end attempt.
				RecalcSynteticProtocols();
			}
		}

		bool grds_RequestToAddSyntheticParameter(object sender)
		{
			return false;
		}

		bool grds_RequestToDeleteSyntheticParameter(object sender, int paramIndex)
		{
			return false;
		}

		/// <summary>
		/// Returns true when some parameter of the task already has this name, comparing
		/// upper-cased text. Inputs and outputs are matched by their file parameter names and
		/// synthetics by Name. objIgnoredParam is skipped by reference; passing null skips nothing.
		/// </summary>
		bool TaskParamNameExists(nmTaskInfo nmti, string sNameNew, object objIgnoredParam)
		{
			sNameNew = sNameNew.ToUpper();

			foreach (nmInTaskParamInfo nmatiiTest in nmti.InParams)
			{
				if (nmatiiTest != objIgnoredParam)
				{
					if (m_ProjInfo.IdToFileParamName(nmatiiTest.RefID).ToUpper().Equals(sNameNew)) { return true; }
				}
			}
			foreach (nmOutTaskParamInfo nmatiiTest in nmti.OutParams)
			{
				if (nmatiiTest != objIgnoredParam)
				{
					if (m_ProjInfo.IdToFileParamName(nmatiiTest.RefID).ToUpper().Equals(sNameNew)) { return true; }
				}
			}
			foreach (nmSyntheticTaskParamInfo nmatiiTest in nmti.SyntheticParams)
			{
				if (nmatiiTest != objIgnoredParam)
				{
					if (nmatiiTest.Name.ToUpper().Equals(sNameNew)) { return true; }
				}
			}
			return false;
		}

		/// <summary>
		/// Finds the smallest free suffix, counting from 1. With base name plus 1 and plus 3
		/// already taken, it returns the base name plus 2.
		/// </summary>
		string SyntheticNameNew(nmTaskInfo nmti)
		{
			int iIndex = 1;
			string sNameDefault = nmMUI.nmMUISupport.nmTaskSettingCtlSynBaseName;
			while (TaskParamNameExists(nmti, sNameDefault + iIndex.ToString(), null))
			{
				++iIndex;
			}
			return sNameDefault + iIndex.ToString();
		}

		private void grdsInitialPoints_Leave(object sender, EventArgs e)
		{
			// Saves the grid settings when focus leaves the initial points grid.
			grdsSaveGridSettings((nmGridProtocol.nmGridProtocolCtl)sender);
		}

		/// <summary>
		/// After a paste, checks every input value of every initial point against the parameter
		/// bounds. A value outside the bounds is cleared to null, and its (row, column) pair is
		/// recorded.
		/// </summary>
		private void grdsInitialPoints_GridProtocolAfterPaste(object sender, int iRowStart, int iRowEnd)
		{
			nmProjInfo.nmTaskInfo nmti = m_ProjInfo.Tasks.SelectedTask;
			ArrayList arrOut = new ArrayList();
			nmProjInfo.nmProtocolPointCln nmppc2 = grdsInitialPoints.Protocol;
			for (int iRow = 0; iRow < nmppc2.Count; ++iRow)
			{
				for (int iCol = 0; iCol < nmti.InParams.Count; ++iCol)
				{
					nmProjInfo.nmInTaskParamInfo nmatii = nmti.InParams.Item(iCol);
					// The protocol's InParams array is read in the same order as nmti.InParams.
					double dVal = Convert.ToDouble(((object[])nmppc2[iRow].InParams)[iCol]);
					if (!TaskParamValueCheckBounds(nmti, dVal, nmatii, (object[])nmppc2[iRow].InParams))
					{
						// The Point holds the protocol row in X and the input parameter index in
						// Y.
						arrOut.Add(new Point(iRow, iCol));
						((object[])nmppc2[iRow].InParams)[iCol] = null;
					}
				}
			}
			if (arrOut.Count > 0)
			{
				string sOut = "";
				for (int ii = 0; ii < arrOut.Count; ++ii)
				{
					Point ptTemp = (Point)arrOut[ii];
					nmInTaskParamInfo nmatii = nmti.InParams.Item(ptTemp.Y);
					string sName = m_ProjInfo.IdToFileParamName(nmatii.RefID);
					sOut += string.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_PasteBoundsCheckSingleErrorText,
					                      ptTemp.X+1, m_ProjInfo.GetStringID(nmatii), sName);
					// The check runs after appending, so entries 0 to 11 are listed: 12 in all. An
					// ellipsis follows when the loop stops at the twelfth. Rows are shown 1-based.
					if (ii > 10)
					{
						sOut += "\t...\r\n";
						break;
					}
				}
				nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_PasteBoundsCheckErrorText, sOut),
					nmMUI.nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_PasteBoundsCheckErrorCaption, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);

				// Assigning the protocol back pushes the nulled values into the grid.
				grdsInitialPoints.Protocol = nmppc2;
			}
		}

		bool IsInitialPointOutParamsEnabled(int iRowIndex)
		{
			return true;
		}

		/// <summary>
		/// Chooses the fore and back colors of an initial point row from its check status. The
		/// synthetic sub-grid is left alone. The input sub-grid uses status.In and the other
		/// sub-grid uses status.Out. Always returns false.
		/// </summary>
		private bool grdsInitialPoints_RedrawRow(object sender,
			nmGrid.nmGridCtl grdColorReset, int iRowIndex, int iLeft, int iRight,
			ref nmShared.nmRowCheckRetValInfo status, ref Color foreColor, ref System.Drawing.Color backColor)
		{
			// Предупреждение "неравенство ноль" выводим только для входных параметров

			if (grdColorReset == grdsInitialPoints.SynParamsGrid) { return false; }
			nmShared.nmRowCheckRetVal retVal =
				(grdColorReset == grdsInitialPoints.InParamsGrid) ? status.In : status.Out;

			switch (retVal)
			{
				case nmShared.nmRowCheckRetVal.ErrorLoptErrorEvt:
					foreColor = Color.Red;
					backColor = nmSharedConst.nmGridConst.BackColorEnabled;
					break;
				case nmShared.nmRowCheckRetVal.ErrorLopt0NoErrorEvt:					
					if (!IsInitialPointOutParamsEnabled(iRowIndex))
					{
						foreColor = nmSharedConst.nmGridConst.ForeColorDisabled;
						backColor = nmSharedConst.nmGridConst.BackColorDisabled;
					}
					else
					{
						backColor = nmSharedConst.nmGridConst.BackColorEnabled;
						// In the input grid, a row whose own status is ErrorLopt0NoErrorEvt takes
						// its fore color from the output status. It shows red when the output
						// status is ErrorLoptErrorEvt.
						if (grdColorReset == grdsInitialPoints.InParamsGrid)
						{
							switch(status.Out)
							{
								case nmShared.nmRowCheckRetVal.ErrorLoptErrorEvt:
									foreColor = Color.Red;
									break;
								case nmShared.nmRowCheckRetVal.ErrorLopt0NoErrorEvt:
									foreColor = nmSharedConst.nmGridConst.ForeColorEnabled;
									break;
								case nmShared.nmRowCheckRetVal.NormalLopt0NoErrorEvt:
									foreColor = nmSharedConst.nmGridConst.ForeColorValueTextChanged;
									break;
							}
						}
						else
						{
							foreColor = nmSharedConst.nmGridConst.ForeColorEnabled;
						}
					}
					break;
				case nmShared.nmRowCheckRetVal.NormalLopt0NoErrorEvt:
					foreColor = nmSharedConst.nmGridConst.ForeColorEnabled;
					backColor = nmSharedConst.nmGridConst.BackColorEnabled;
					break;
			}

			return /*Returned by GridProtocol*/false;
		}

		private void grdsProt_Leave(object sender, EventArgs e)
		{
			grdsSaveGridSettings((nmGridProtocol.nmGridProtocolCtl)sender);
		}

		private void grdsProtocol_AfterSort(object sender)
		{
			// Sorting reorders the protocol rows, so their numbers are rebuilt.
			grdsProtocol.ResetNumbers();
		}

		private void grdsInitialPoints_Enter(object sender, System.EventArgs e)
		{
			// Entering one protocol grid turns off active selection in the other one. Only one of
			// the two keeps an active selection.
			grdsProtocol.IsActiveSelection = false;
			SetCurrentGrid();
		}

		private void grdsProt_Enter(object sender, System.EventArgs e)
		{
			grdsInitialPoints.IsActiveSelection = false;
			SetCurrentGrid();
		}

		/// <summary>
		/// Curren row has changed (for user)
		/// It doesn't call when we set control value
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="iRowIndex"></param>
		/// <param name="iColIndex"></param>
		/// <param name="objVal"></param>
		private void grdsInitialPoints_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
		{
			grdsProtocol.IsActiveSelection = false;
		}

		private void grdsProtocol_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
		{
			grdsInitialPoints.IsActiveSelection = false;
		}

		/// <summary>
		/// Moves the current row of the paired view to match the sender. A DataGridView's 0-based
		/// CurrentRow becomes a 1-based nmGridCtl row (+1). An nmGridCtl row becomes a 0-based
		/// DataGridView row (-1), keeping the DataGridView's current column or column 0. An
		/// out-of-range row is logged and nothing moves.
		/// </summary>
		void SynchronizeRowIndexes(object sender, int iRowIndex)
		{
			if (sender is DataGridView)
			{
				nmGrid.nmGridCtl nmsg =
					(sender == this.nmParameters.InputGrid ? grdInput :
					 sender == this.nmParameters.OutputGrid ? grdOutput : grdSynthetic);
				int iRowIndexFixed = ((DataGridView)sender).CurrentRow.Index + 1;
				if (nmsg.RowCount < iRowIndexFixed) { nmShared.SharedLog.AddToLogAssert(string.Format("nmTaskSettingsCtl.SynchronizeRowIndexes 1. Индекс строки в {0} за пределом таблицы: {1}.", grdInput.Name, iRowIndexFixed)); return; }
				// set current row index
				nmsg.CurrentRowIndex = iRowIndexFixed;
			}
			else if (sender is nmGrid.nmGridCtl)
			{
				// grdInput pairs with InputGrid and grdOutput with OutputGrid. Any other nmGridCtl
				// sender is paired with SyntheticGrid.
				DataGridView dgvNew =  (sender == grdInput ? this.nmParameters.InputGrid :
				                        sender == grdOutput ? this.nmParameters.OutputGrid : this.nmParameters.SyntheticGrid);
				int iColumnIndex = dgvNew.CurrentCell == null ? 0 : dgvNew.CurrentCell.ColumnIndex;
				int iRowIndexNew = ((nmGrid.nmGridCtl)sender).CurrentRowIndex - 1;
				if (dgvNew.RowCount < iRowIndexNew) { nmShared.SharedLog.AddToLogAssert(string.Format("nmTaskSettingsCtl.SynchronizeRowIndexes 2. Индекс строки в {0} за пределом таблицы: {1}.", dgvNew.Name, iRowIndexNew)); return; }
				// set current row index
				dgvNew.CurrentCell = dgvNew.Rows[iRowIndexNew].Cells[iColumnIndex];
			}
			else
			{
				nmShared.SharedLog.AddToLogAssert("nmTaskSettingCtl.SynchronizeRowIndexes. Непонятен источник обращения: не DataGridView и не nmGridCtl.");
			}
		}

		/// <summary>
		/// When the user enters a cell, the paired view is moved to the same row and the math
		/// bounds are shown for the cell. Listeners are then told the view changed.
		/// </summary>
		void grds_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
		{
			if (m_bNodeSelecting) { return; }

			nmProjInfo.nmTaskInfo nmti = this.GetSelectedTaskFromNode();
			if (null == nmti) { return; }

			SynchronizeRowIndexes(sender, iRowIndex);
			SetMathBounds(sender, iRowIndex, iColIndex, nmti);
			
			FireProjViewChanged(sender);
		}

		/// <summary>
		/// Turns off redraw of the nmGridCtl before the row is added. If CheckTaskModified refuses,
		/// redraw is turned back on and the add is rejected. Otherwise redraw stays off until the
		/// finally block in grdSynthetic_AfterRowAdd.
		/// </summary>
		bool grdSynthetic_BeforeRowAdd(object sender)
		{
			if (m_bNodeSelecting) { return false; }

			nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (null == nmti) { return false; }

			if (sender == grdSynthetic) { grdSynthetic.Redraw = false; }

			if (!CheckTaskModified())
			{if (sender == grdSynthetic) { grdSynthetic.Redraw = true; }
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Creates the synthetic parameter for a newly added row. It gets a new project ID, a
		/// unique default name and bounds around 0. Its type is TaskParameter with no limits,
		/// significance 1, an empty constraint and formula "0". It is appended to the task, and
		/// then both grid views are refreshed.
		/// </summary>
		void grdSynthetic_AfterRowAdd(object sender, int iRowIndex)
		{
			try
			{
				if (m_bNodeSelecting) { return; }
				nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
				if (null == nmti) { return; }

				nmSyntheticTaskParamInfo nmstpInfoNew = new nmSyntheticTaskParamInfo();
				int iParamID = m_ProjInfo.IdNew();
				nmstpInfoNew.ID = iParamID;
				nmstpInfoNew.Name = SyntheticNameNew(nmti);

				InitParamValueBounds(0, nmti.AccuracyOfConstraintsObjective, ref nmstpInfoNew.LimitBottom, ref nmstpInfoNew.LimitTop);
				nmstpInfoNew.Type = nmProjInfo.nmSyntheticTaskParamType.TaskParameter;
				nmstpInfoNew.LimitType = nmProjInfo.nmSyntheticTaskParamLimitType.NoLimits;
				// Важность
				nmstpInfoNew.Significance = 1;
				// constraints
				nmstpInfoNew.Constraint = "";
				// Формула
				nmstpInfoNew.Formula = "0";
				// Добавляем в проект
				nmti.SyntheticParams.Add(nmstpInfoNew);

				// For the nmGridCtl, the new row's cells are written straight into ValueArr. The
				// row index is 1-based, which is why the parameter is read at iRowIndex - 1.
				if (sender == grdSynthetic)
				{
					// set values to array that is linked with grid
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 0] = iRowIndex;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 1] = nmstpInfoNew.StringID;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 2] = nmstpInfoNew.Name;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 3] = nmstpInfoNew.Description;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 6] = nmProjInfo.nmEnumHelper.StringFromSyntheticTaskParamLimitType(nmstpInfoNew.LimitType);
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 5] = nmstpInfoNew.Formula;
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 4] = nmProjInfo.nmEnumHelper.StringFromSyntheticTaskParamType(nmstpInfoNew.Type);
					((object[,])grdSynthetic.ValueArr)[iRowIndex, 7] = nmstpInfoNew.Constraint;

					SetMathBounds(nmti.SyntheticParams.Item(iRowIndex - 1));

					// to grid from array
					grdSynthetic.InitGrid();

					// bcs of row added
					try {nmParametersFill(nmti, false);}
					catch(Exception exc) {nmShared.SharedLog.AddToLog("nmTaskInfoCtl.nmmps_OnBoundChangedEvent: nmParametersFill.", exc, true);}
				}
				else
				{
					// When the row was added from the DataGridView, both views are rebuilt from
					// the task.
					nmParametersFill(nmti, true);
					try {FillGridSynthetic(nmti);}
					catch(Exception exc) {nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_AfterRowAdd.FillGridSynthetic", exc, true);}
				}

				ParamArrowsRecreate(true);		
				ProjInfoChangedInternal(false);

				RecalcSynteticProtocols();

				FireProjViewChanged(sender);
			} finally
			{
				// Paired with grdSynthetic_BeforeRowAdd: redraw is turned back on even on an early
				// return or an exception.
				if (sender == grdSynthetic) { grdSynthetic.Redraw = true; }
			}
		}

		/// <summary>
		/// Always returns false, so the grid never removes the row by itself. For the nmGridCtl its
		/// MenuGridRowsDelete is called. Otherwise the 0-based row is turned into a one-row,
		/// 1-based range for grdSynthetic_RowsDelete.
		/// </summary>
		bool grdSynthetic_BeforeRowDelete(object sender, int iRowIndex)
		{
			if (m_bNodeSelecting) { return false; }

			if (sender == grdSynthetic) { grdSynthetic.MenuGridRowsDelete();  }
			else { grdSynthetic_RowsDelete(sender, iRowIndex+1, iRowIndex+1); }
			return false;
		}

		/// <summary>
		/// Removes synthetic parameters in the 1-based inclusive range iRowIndexFrom to
		/// iRowIndexTo. It stops at the first parameter that CanRemoveParam refuses and shows its
		/// dependents; parameters already removed stay removed. Afterwards the grids, arrows and
		/// protocols are rebuilt.
		/// </summary>
		void grdSynthetic_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
		{
			nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (null == nmti) { return; }

			if (!CheckTaskModified()) { return; }

			// saving grid redraw. need to refresh grid cell values with EnableErrorMsgs = true
			bool bRedrawGrid = (sender == grdSynthetic) ? grdSynthetic.Redraw : true;
			if (sender == grdSynthetic) {grdSynthetic.Redraw = false;}

			try
			{
				try { if (sender == grdSynthetic) { grdSynthetic.Clear(false); }

					if (0 < nmti.SyntheticParams.Count)
					{
						int iCount = iRowIndexTo - iRowIndexFrom + 1;
						// Each removal shifts the following items down, so the same index is
						// removed every time. Rows 2 to 4 remove index 1 three times.
						while (iCount > 0)
						{
							string sDependents = null;
							if (m_ProjInfo.CanRemoveParam(nmti, nmti.SyntheticParams.Item(iRowIndexFrom - 1), ref sDependents))
							{
								nmti.SyntheticParams.Remove(iRowIndexFrom - 1);
								--iCount;
							}
							else
							{
								nmWinControls.nmMessageBox.Show(this, sDependents,
								                                nmMUI.nmMUISupport.cs_nmTaskSetting_nmTaskSettingCtl_ParamRemovingWasCalceled,
								                                MessageBoxButtons.OK, MessageBoxIcon.Error);
								break;
							}
						}
					}
				} catch (Exception exc)  {nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_RowsDelete 1", exc, true);}

				// Arrows are turned off while the grids are refilled, and recreated afterwards.
				ParamArrowsRecreate(false);

				if (sender != grdSynthetic) { nmParametersFill(nmti, true); }
				try {FillGridSynthetic(nmti);}
				catch(Exception exc) {nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.FillGridSynthetic", exc, true);}
				
				ParamArrowsRecreate(true);		
				
				try { RecalcSynteticProtocols(); }
				catch(Exception exc) {nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_RowsDelete.RecalcSynteticProtocols", exc, true);}

				FireProjViewChanged(sender);
			}
			catch (Exception exc) {nmShared.SharedLog.AddToLog("nmTaskSettingsCtl.grdSynthetic_RowsDelete 2", exc, true);}
			finally 
			{
				// Puts back the redraw state saved before the deletion, instead of forcing it on.
				if (sender == grdSynthetic) {grdSynthetic.Redraw = bRedrawGrid;}
			}
		}

		/// <summary>
		/// Clicking a parameter type header switches to the matching tab.
		/// </summary>
		void grds_HeaderClicked(object sender, nmProjInfo.nmTaskParamType paramType)
		{
			switch (paramType)
			{
				case nmProjInfo.nmTaskParamType.InputParameter:
					tabMain.SelectedTab = tbpInput;
					break;
				case nmProjInfo.nmTaskParamType.OutputParameter:
					tabMain.SelectedTab = tbpResponse;
					break;
				case nmProjInfo.nmTaskParamType.SyntheticParameter:
					tabMain.SelectedTab = tbpSynthetic;
					break;
			}
		}

		/// <summary>
		/// Returns true when there is no selected task or the task is not in PreReworkMode.
		/// Otherwise it returns the result of DoTaskModify, and PreReworkMode is cleared only when
		/// that succeeds.
		/// </summary>
		public bool ShowTaskModifyDialogIfNeed()
		{
			nmProjInfo.nmTaskInfo nmti = GetSelectedTaskFromNode();
			if (null == nmti) return true;

			if (!nmti.PreReworkMode) return true;

			nmti.PreReworkMode = !DoTaskModify();
			return !nmti.PreReworkMode;
		}
		
		private void nmTaskSettingCtl_Leave(object sender, System.EventArgs e)
		{
			// Grid settings are saved first. The modify prompt's result is not used here, since
			// leaving the control cannot be cancelled.
			SaveCurrentGridSettings();
			ShowTaskModifyDialogIfNeed();
		}

		private void trvMain_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (this.m_bLoading) { return; }
			// While loading, tree selection is never blocked. Otherwise the node change is
			// cancelled if the task modification is refused.
			e.Cancel = !ShowTaskModifyDialogIfNeed();
		}

		/// <summary>
		/// Reads the integer that starts at iPos and ends at the next delimiter, then moves iPos
		/// past the delimiter. With "12 34 " and iPos 0, it returns 12 with iPos 3, then 34 with
		/// iPos 6, then -1 with iPos -1. A final number with no delimiter after it returns -1.
		/// </summary>
		int GetNextInt(string sData, string sDelimiter, ref int iPos)
		{
			int iStart = iPos;
			if (null == sData || iPos < 0 || iPos >= sData.Length)
			{
				iPos = -1;
				return -1;
			}
			iPos = sData.IndexOf(sDelimiter, iPos);
			if (iPos > 0)
			{
				int iRes = Int32.Parse(sData.Substring(iStart, iPos - iStart));
				++iPos;
				return iRes;
			}
			return -1;
		}

		int GetNextIntBySpace(string sData, ref int iPos)
		{
			// Same parsing as GetNextInt, using a single space as the delimiter.
			return GetNextInt(sData, " ", ref iPos);
		}

		// nmGrid checkings for bug with japan layout
		bool grds_GridClipBoardDataCheck(object sender, ref bool bRetVal)
		{
			// patch for nm grid
			bRetVal = true; return true;
		}

	}
}
