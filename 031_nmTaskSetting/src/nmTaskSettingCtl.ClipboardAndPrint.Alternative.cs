/*
 * Handles clipboard copy and paste for the task-setting grids and keeps the two protocol controls
 * (initial points and protocol) in step on scroll, split, column resize and row resize. It saves
 * grid column layouts into the selected task's grid settings and builds a print document from the
 * live grids. It also moves protocol rows into the task's initial points (capped at 350), deletes
 * initial points and recolors input rows after painting. Reentrancy and state flags
 * (m_bPasteIsRunning, m_bgrdsProt_ColumnResize, m_bgrdsProt_RowResize,
 * b_grdsInitialPoints_RowsDelete, m_bLoading, m_bFillGrids) are shared between these handlers and
 * decide whether a handler acts at all.
 */
#region using

using System;
using System.Drawing;
using System.Windows.Forms;

using nmGridProtocol;

using nmGrid;

using nmProjInfo;

using nmWinControls;

using nmMUI;
using nmProjSettings;
using nmShared;
using nmSharedConst;

#endregion using

namespace nmTaskSetting
{
	public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, IDetailControl
	{
		#region nmGrid events
		/// <summary>
		/// Copies either the editor's selected text, while a cell is being edited, or a header plus
		/// the grid's whole value array. The header is the grid name, a line break, the four
		/// selection bounds separated by spaces and a second line break. For example, grid
		/// "grdInput" with rows 1 to 3 and columns 2 to 5 gives "grdInput\r\n1 3 2 5 \r\n" followed
		/// by the array text. grds_GridPaste parses exactly this layout. Every path returns false.
		/// </summary>
		private bool grds_GridCopy(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			nmGridCtl grdSource = (nmGridCtl)sender;
			string copystr = "";
			if(grdSource.IsEditing)
			{
				try
				{
					// The editor is tried as a TextBox first and then as a ComboBox; a failed cast
					// throws and falls through to the next attempt.
					TextBox grdEditor = (TextBox)grdSource.CurrentEditor;
					copystr = grdEditor.SelectedText;
				}
				catch
				{
					try
					{
						ComboBox grdEditor = (ComboBox)grdSource.CurrentEditor;
						copystr = grdEditor.SelectedText;
					}
					catch
					{
						// When neither cast works, this literal message is what goes to the
						// clipboard.
						copystr = "Cannot get text value from this control!";
					}
				}
			}
			else
			{
				copystr = grdSource.Name + "\r\n" + iRowSelStart.ToString() + " " + iRowSelEnd.ToString() + " " + iColSelStart.ToString() + " " + iColSelEnd.ToString() + " \r\n" + nmGridCtl.ArrayToString((object[,])grdSource.ValueArr);
			}
			nmGridCtl.ClipBoardSetString(copystr);		
			return false;	
		}

		/// <summary>
		/// Pastes clipboard text into the sending grid. While a cell is edited, the text replaces
		/// the editor's selection. Otherwise the text must carry the header written by
		/// grds_GridCopy, and its data is handed to the paste routine of the matching grid. The
		/// task is snapshotted first so that a failed paste can be rolled back. Every path returns
		/// false.
		/// </summary>
		private bool grds_GridPaste(Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd) 
		{
			// When CheckTaskModified returns false, nothing is pasted; this return sits before the
			// try, so RecalcSynteticProtocols is not run.
			if (!CheckTaskModified())
			{
				return false;
			}

			// The flag stays true for the whole paste, and the finally block clears it on every
			// exit from the try, including the early returns.
			m_bPasteIsRunning=true;
			try
			{
				nmGridCtl grdSource = (nmGridCtl)sender;
				string copystr = nmGridCtl.ClipBoardGetString();
				if(grdSource.IsEditing)
				{
					try
					{
						TextBox grdEditor = (TextBox)grdSource.CurrentEditor;
						grdEditor.SelectedText = copystr;
					}
					catch
					{
						try
						{
							ComboBox grdEditor = (ComboBox)grdSource.CurrentEditor;
							grdEditor.SelectedText = copystr;
						}
						catch
						{}
					}
				}
				else
				{
					// Empty clipboard text means there is nothing to paste.
					if(copystr == null || copystr == "")
						return false;
			
					// The first line of the copy format must equal this grid's name. Checking the
					// position against the name length first keeps Substring within the bounds of
					// a plausible header. Text copied from a different grid is refused with a
					// table-type error.
					int iStart = copystr.IndexOf("\r\n");
					if(iStart < 0 || iStart > grdSource.Name.Length || !grdSource.Name.Equals(copystr.Substring(0, iStart)))
					{
						nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtlgrds_GridPasteTableTypeErrorText, nmMUISupport.nmTaskSettingCtlgrds_GridPasteErrorCaption, MessageBoxButtons.OK,  MessageBoxIcon.Error);
						return false;
					}
					// Skips the "\r\n" so that iStart points at the first of the four selection
					// numbers.
					iStart +=2;
					nmGridSelectionRect gridSelRect = new nmGridSelectionRect();
					// GetNextIntBySpace advances iStart past each number, in the order row start,
					// row end, column start, column end. The code treats a negative iStart
					// afterwards as a malformed header.
					gridSelRect.RowSelStart  = GetNextIntBySpace(copystr,ref iStart);
					gridSelRect.RowSelEnd  = GetNextIntBySpace(copystr,ref iStart);
					gridSelRect.ColSelStart  = GetNextIntBySpace(copystr,ref iStart);
					gridSelRect.ColSelEnd  = GetNextIntBySpace(copystr,ref iStart);
					if(iStart < 0)
					{
						nmMessageBox.Show(this, nmMUISupport.nmTaskSettingCtlgrds_GridPasteClipBoardErrorText, nmMUISupport.nmTaskSettingCtlgrds_GridPasteErrorCaption, MessageBoxButtons.OK,  MessageBoxIcon.Error);
						return false;
					}			

					// The target rectangle is the current selection passed in by the grid event;
					// the source rectangle is the one read from the clipboard header.
					nmGridSelectionRect gridSelRectTo = new nmGridSelectionRect(iRowSelStart,iRowSelEnd,iColSelStart, iColSelEnd);
					// Moves past the line break that ends the header, so that copystr keeps only
					// the array text.
					iStart = copystr.IndexOf("\r\n", iStart);
					iStart +=2;
					copystr = copystr.Substring(iStart);
					if(copystr == null || copystr == "")
						return false;

					// A copy of the selected task taken before any change; on failure it is
					// written back through Tasks.Set.
					nmTaskInfo nmOldTaskInfo = m_ProjInfo.Tasks.SelectedTask.CreateCopy(false);
					bool bPasteOK = true;
					// Dispatch is by grid identity. A sender that is none of the three grids
					// leaves bPasteOK true and goes straight to the success branch.
					if (grdInput == grdSource)
					{
						bPasteOK = grdInputPaste(gridSelRect, gridSelRectTo, copystr);
					}
					else if (grdOutput == grdSource)
					{
						bPasteOK = grdOutputPaste(gridSelRect, gridSelRectTo, copystr);
					}
					else if (grdSynthetic == grdSource)
					{
						bPasteOK = grdSyntheticPaste(gridSelRect, gridSelRectTo, copystr);
					}
					// On failure the task is restored and the initial-point grids are refilled
					// from it. On success the grid is re-sorted and the project is marked changed.
					if (!bPasteOK)
					{
						m_ProjInfo.Tasks.Set(m_ProjInfo.Tasks.Selected, nmOldTaskInfo);
						FillInitialPointGrids();
					}
					else
					{
						grdSource.Resort();
						ProjInfoChangedInternal(false);
					}
				}
				FireProjViewChanged(sender);
				return false;			
			}
			finally
			{
                // Runs after every paste attempt that gets past CheckTaskModified, whether it
                // succeeded, failed or returned early.
                RecalcSynteticProtocols();
				m_bPasteIsRunning=false;
			}
		}

		private void grdsProt_Scroll(object sender, ScrollEventArgs e)
		{
			// Scroll events raised while loading or filling the grids are ignored, so that
			// programmatic scrolling is not mirrored.
			if(m_bLoading || m_bFillGrids)
				return;

			nmGridCtl grdSource = (nmGridCtl)sender;
			nmGridCtl Target = grdsProtEventFindTarget(grdSource);
			
			// Mirrors the scroll position onto the matching grid of the other protocol control, as
			// chosen by grdsProtEventFindTarget.
			grdsProtGridScrollSync(grdSource, Target);
		}

		/// <summary>
		/// Keeps the split position of the two protocol controls aligned. The sender decides which
		/// control is the source. Only the In and Out grids are mapped: any left grid that is not
		/// the InParamsGrid is paired with the other control's OutParamsGrid.
		/// </summary>
		private void grdsProt_GridSplit(Object sender, Object grdLeft, Object grdRight) 
		{
			nmGridCtl grdLeftCtl = null;
			if(sender == grdsInitialPoints)
			{
				grdLeftCtl = (grdLeft == grdsInitialPoints.InParamsGrid ? grdsProtocol.InParamsGrid : grdsProtocol.OutParamsGrid);
			}
			else
			{
				grdLeftCtl = (grdLeft == grdsProtocol.InParamsGrid ? grdsInitialPoints.InParamsGrid : grdsInitialPoints.OutParamsGrid);
			}
			grdsProtGridSplitSync((nmGridCtl)grdLeft, grdLeftCtl);
		}
		
		/// <summary>
		/// Applies a column width change to the matching grid of the other protocol control. The
		/// flag stops the target's own resize event from echoing back into this handler. Resizes
		/// during initial-point row deletion are ignored.
		/// </summary>
		private void grdsProt_ColumnResize(object sender,int iColIndex, int iNewWidth, bool bMouseResize)
		{
			if(m_bgrdsProt_ColumnResize)
				return;
			if (this.b_grdsInitialPoints_RowsDelete == true)
			{
				return;
			}
			m_bgrdsProt_ColumnResize = true;
			try
			{
				nmGridCtl grdSource = (nmGridCtl)sender;
				nmGridCtl Target = grdsProtEventFindTarget(grdSource);
				// While the grids are being filled, the target only grows to the maximum size;
				// otherwise it takes the exact width. The return inside try still clears the flag
				// through finally.
				if(m_bFillGrids)
				{
					Target.GridSetColWidthToMaxSize(iColIndex, iNewWidth);
                    return;
				}
				else
				{
					Target.GridSetColWidth(iColIndex, iNewWidth);
				}
			}
			finally
			{
				m_bgrdsProt_ColumnResize = false;
			}
		}

		/// <summary>
		/// Keeps row heights equal across the In, Out and synthetic grids of the same protocol
		/// control, unlike column widths, which are mirrored to the other control. The flag blocks
		/// the recursive events raised by GridSetRowHeight.
		/// </summary>
		private void grdsProt_RowResize(object sender, int iRowIndex, int iNewHeight)
		{
			if(m_bgrdsProt_RowResize)
				return;
			m_bgrdsProt_RowResize = true;
			try
			{
				nmGridCtl grdSource = (nmGridCtl)sender;
				// The control that contains the sender is the one whose three grids are aligned;
				// any grid not in grdsInitialPoints is taken to belong to grdsProtocol.
				nmGridProtocolCtl grdProt = this.grdsInitialPoints.Contains(grdSource) ? this.grdsInitialPoints : this.grdsProtocol;

				if(grdSource == grdProt.InParamsGrid)
				{
					grdProt.OutParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					grdProt.SynParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					return;
				}
				else if(grdSource == grdProt.OutParamsGrid)
				{
					grdProt.InParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					grdProt.SynParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					return;
				}
				else if(grdSource == grdProt.SynParamsGrid)
				{
					grdProt.InParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					grdProt.OutParamsGrid.GridSetRowHeight(iRowIndex, iNewHeight);
					return;
				}
			}
			finally
			{
				m_bgrdsProt_RowResize = false;
			}
		}

		/// <summary>
		/// Returns the grid of the other protocol control at the same position. In maps to In and
		/// Out maps to Out; any other grid, including a grid from neither control, maps to the
		/// other control's SynParamsGrid.
		/// </summary>
		private nmGridCtl grdsProtEventFindTarget(nmGridCtl grdSource)
		{
			nmGridCtl Target = null;
			bool bIsInitialPointsGrid = this.grdsInitialPoints.Contains(grdSource);
			
			if(bIsInitialPointsGrid)
			{
				Target = (grdSource == grdsInitialPoints.InParamsGrid ? grdsProtocol.InParamsGrid : grdSource == grdsInitialPoints.OutParamsGrid 
					? grdsProtocol.OutParamsGrid : grdsProtocol.SynParamsGrid);
			}
			else
			{
				Target = (grdSource == grdsProtocol.InParamsGrid ? grdsInitialPoints.InParamsGrid : grdSource == grdsProtocol.OutParamsGrid 
					? grdsInitialPoints.OutParamsGrid : grdsInitialPoints.SynParamsGrid);
			}
			return Target;
		}

		private void grdsProt_ColumnInfoChange(object sender)
		{
			if(b_grdsProt_ColumnInfoChange)
				return;

			b_grdsProt_ColumnInfoChange = true;
			try
			{
			}
			finally
			{
				b_grdsProt_ColumnInfoChange = false;
			}
		}

		/// <summary>
		/// Sets bRetVal to true and returns true for every call.
		/// </summary>
		private bool grdsProt_GridClipBoardDataCheck(Object sender, ref bool bRetVal)
		{
			bRetVal = true;
			return true;
		}

		private bool grdsProt_GridCopy(Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd) 
		{
			return true;
		}
		
		private bool grdsProt_GridPaste(Object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd) 
		{
			return true;
		}

		/// <summary>
		/// Points the input, synthetic and output math parsers at the currently selected task and
		/// at the project; nothing changes while m_ProjInfo is null.
		/// </summary>
		protected void MathParsersTaskInfoReset()
		{
			if(m_ProjInfo != null )
			{
				nmmpInput.TaskInfo = m_ProjInfo.Tasks.SelectedTask;
				nmmpSynthetic.TaskInfo = m_ProjInfo.Tasks.SelectedTask;
				nmmpOutput.TaskInfo = m_ProjInfo.Tasks.SelectedTask;

				nmmpInput.ProjInfo = nmmpSynthetic.ProjInfo = nmmpOutput.ProjInfo = m_ProjInfo;
			}
		}

		/// <summary>
		/// Stores the grid's current column layout into the matching section of the selected task's
		/// GridSettings. It is also called directly, with null event arguments, by
		/// SaveGridSettings. A grid not in the list is not stored but still raises
		/// FireProjViewChanged.
		/// </summary>
		private void grds_Leave(object sender, System.EventArgs e)
		{
			if(m_ProjInfo == null || m_bLoading|| m_ProjInfo.Tasks.SelectedTask == null )
				return;
			nmGridCtl grdSource = (nmGridCtl)sender;
			if(grdSource == grdInput)
				m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr = grdSource.ColumnArr;
			else if(grdSource == grdOutput)
				m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr = grdSource.ColumnArr;
			else if(grdSource == grdSynthetic)
				m_ProjInfo.Tasks.SelectedTask.GridSettings.SynParams.ColumnArr = grdSource.ColumnArr;
			else if(grdSource == grdAlgSignificance)
				m_ProjInfo.Tasks.SelectedTask.GridSettings.AlgSignificance.ColumnArr = grdSource.ColumnArr;
			FireProjViewChanged(sender);
		}

		/// <summary>
		/// Stores the layout of a protocol control. It is skipped during loading, without a
		/// selected task, or while m_btrvMain_AfterSelect is set. Any control other than
		/// grdsInitialPoints is saved as the Protocol settings.
		/// </summary>
		private void grdsSaveGridSettings(nmGridProtocolCtl grds)
		{
			if(m_ProjInfo == null || m_bLoading|| m_ProjInfo.Tasks.SelectedTask == null || m_btrvMain_AfterSelect)
				return;
			if(grds == grdsInitialPoints)
				m_ProjInfo.Tasks.SelectedTask.GridSettings.InitialPoints = grds.GridSettings();
			else
				m_ProjInfo.Tasks.SelectedTask.GridSettings.Protocol = grds.GridSettings();
		}

		/// <summary>
		/// Maps a tab page to the grid it shows and saves that grid's layout; a page not in the
		/// list saves nothing.
		/// </summary>
		protected void SaveGridSettings(TabPage ptTabPage)
		{
			if(tbpInput == ptTabPage)
				grds_Leave(this.grdInput, null);
			else if(tbpResponse == ptTabPage)
				grds_Leave(this.grdOutput, null);
			else if(tbpSynthetic == ptTabPage)
				grds_Leave(this.grdSynthetic, null);
			else if(tbpAlgorithm == ptTabPage)
				grds_Leave(this.grdAlgSignificance, null);
			else if(tbpInitialPoints == ptTabPage)
			{
				// The initial-points tab hosts both protocol controls, so both are saved.
				grdsProt_Leave(this.grdsInitialPoints, null);
				grdsProt_Leave(this.grdsProtocol, null);
			}
		}

		/// <summary>
		/// Saves the layout of the first visible grid, checked in this fixed order. If none is
		/// visible, nothing is saved.
		/// </summary>
		protected void SaveCurrentGridSettings()
		{
			if(grdInput.Visible)
				SaveGridSettings(tbpInput);
			else if(grdOutput.Visible)
				SaveGridSettings(tbpResponse);
			else if(grdSynthetic.Visible)
				SaveGridSettings(tbpSynthetic);
			else if(grdAlgSignificance.Visible)
				SaveGridSettings(tbpAlgorithm);
			else if(grdsInitialPoints.Visible)
				SaveGridSettings(tbpInitialPoints);
		}

		/// <summary>
		/// Shows the value from column 2 of the entered significance row in the significance
		/// editor. m_DoTaskModifyRunning is true only during that call and is reset even if it
		/// throws. Cell entries during node selection are ignored.
		/// </summary>
		private void grdAlgSignificance_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
		{
			if(m_bNodeSelecting)
				return;
			try
			{
				m_DoTaskModifyRunning = true;
				ValToAlgSignificanceControl(((object[,])grdAlgSignificance.ValueArr)[iRowIndex,2]);
			}
			finally
			{
				m_DoTaskModifyRunning = false;
			}
		}
		
		/// <summary>
		/// A column layout change saves the visible grid's settings, then marks the project dirty.
		/// </summary>
		private void grds_ColumnInfoChange(Object sender) 
		{
			SaveCurrentGridSettings();
			// The flag is OR-ed in, so dirty bits that are already set are kept.
			nmProjInfoCls.Dirty |= (nmProjInfoCls.DirtyFlags.TaskClipboadModified);
			FireProjInfoChanged();
		}
		#endregion nmGrid events

		#region events
		/// <summary>
		/// While the project is closing, visibility changes are ignored. On becoming visible, the
		/// current-grid reference and parameter arrows are refreshed.
		/// </summary>
		private void nmTaskSettingCtl_VisibleChanged(object sender, System.EventArgs e)
		{
			if(nmProjInfoCls.ProjClosing)
				return;
			if(this.Visible)
			{
				SetCurrentGrid();
				ParamArrowsUpdate();
			}
		}
		#endregion events

		/// <summary>
		/// Publishes which grid has focus on the project object.
		/// </summary>
		private void SetCurrentGrid()
		{
			if(m_ProjInfo == null)
				return;
            if (m_bGetTaskSettingInPrintForm) return;
			// Both references are cleared first. A tab with no match, an initial-points tab with
			// no active selection, or no selected task therefore leaves them null before the
			// switch event is raised.
			m_ProjInfo.oCurrentGraph = null;
			m_ProjInfo.oCurrentGrid = null;
			if(m_ProjInfo.Tasks.SelectedExists)
			{
				if(this.tbpInput == this.tabMain.SelectedTab)
					m_ProjInfo.oCurrentGrid = grdInput;
				else if(this.tbpResponse == this.tabMain.SelectedTab)
					m_ProjInfo.oCurrentGrid = grdOutput;
				else if(this.tbpSynthetic == this.tabMain.SelectedTab)
					m_ProjInfo.oCurrentGrid = grdSynthetic;
				else if(this.tbpInitialPoints == this.tabMain.SelectedTab)
				{
					// If both protocol controls report an active selection, the initial-points
					// control takes precedence.
					if(grdsInitialPoints.IsActiveSelection)
						m_ProjInfo.oCurrentGrid = grdsInitialPoints.ActiveSelectionGrid;
					else if(grdsProtocol.IsActiveSelection)
						m_ProjInfo.oCurrentGrid = grdsProtocol.ActiveSelectionGrid;
				}
				else if(this.tbpAlgorithm == this.tabMain.SelectedTab)
					m_ProjInfo.oCurrentGrid = grdAlgSignificance;
			}
			m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
		}

		/// <summary>
		/// Builds a print document for the selected task from named text and table items. Without a
		/// task, only the empty named document is returned.
		/// </summary>
		public nmPrintSupport.nmPrintDocument GetTaskSettingInPrintForm()
		{
            nmPrintSupport.nmPrintDocument prDoc = new nmPrintSupport.nmPrintDocument();
            prDoc.DocumentName = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormDocumentName;
			nmTaskInfo task = GetSelectedTaskFromNode();
            if (task == null)
            {
                return prDoc;
            }
            
            TabPage tpSelectedPage = this.tabMain.SelectedTab;
            if (tpSelectedPage != null)
            {
                // The selected tab's grid layout is saved, and every other tab's grid is refilled
                // from the task. The visible grid already shows the task, while hidden ones may be
                // stale, and the tables below print the live grid controls.
                SaveGridSettings(tpSelectedPage);
            }

            if (this.tbpInput != tpSelectedPage)
            {
                FillGridIn(task);
            }

            if (this.tbpResponse != tpSelectedPage)
            {
                FillGridOut(task);
            }

            if (this.tbpSynthetic != tpSelectedPage)
            {
                FillGridSynthetic(task);
            }

            if (this.tbpInitialPoints != tpSelectedPage)
            {
                FillInitialPointGrids(true, false);
            }


            if (this.tbpAlgorithm != tpSelectedPage)
            {
                SetAlgorithmSettings(task, false);
                SetAlgorithmSignificance(task, false);
            }

            //Имя \  описание
			prDoc.TextItems("Project name").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormProjectName;
			prDoc.TextItems("Project name").m_sTextBody = m_ProjInfo.Name;

            // The "empty string N" items, with a single-space body, act as blank spacer lines
            // between sections.
            prDoc.TextItems("empty string 1").m_sHeaderText = "";
            prDoc.TextItems("empty string 1").m_sTextBody = " ";

			prDoc.TextItems("Project description").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormProjectDescription;
			prDoc.TextItems("Project description").m_sTextBody = m_ProjInfo.Description;

			prDoc.TextItems("empty string 2").m_sHeaderText = "";
			prDoc.TextItems("empty string 2").m_sTextBody = " ";

            //task
			prDoc.TextItems("Task").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormTask;
			prDoc.TextItems("Task").m_sTextBody = task.Name;

			prDoc.TextItems("empty string 3").m_sHeaderText = "";
			prDoc.TextItems("empty string 3").m_sTextBody = " ";

			prDoc.TextItems("Task description").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormTaskDescription;
			prDoc.TextItems("Task description").m_sTextBody = task.Description;

			prDoc.TextItems("empty string 4").m_sHeaderText = "";
			prDoc.TextItems("empty string 4").m_sTextBody = " ";

            //grdInput
			prDoc.TextItems("Analysis Input Text header").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAnalysisInputTextHeader;
			prDoc.TextItems("empty string 9").m_sHeaderText = "";
			prDoc.TextItems("empty string 9").m_sTextBody = " ";

            // Each table item is bound to a grid control rather than copied data, with fixed rows
            // and columns printed and placement set to left.
            nmPrintSupport.PrintedTable tblInput = prDoc.TableItems("Analysis Input Table");
			tblInput.m_bHAlign = true;
			tblInput.m_bVAlign = false;

			tblInput.m_bPrintFixedCol = true;
			tblInput.m_bPrintFixedRow = true;

            tblInput.m_pos = nmPrintSupport.PaperOutSequence.left;
			tblInput.PrintedGrid = grdInput;


 			prDoc.TextItems("empty string 5").m_sHeaderText = "";
			prDoc.TextItems("empty string 5").m_sTextBody = " ";

            //grdOut
			prDoc.TextItems("Analysis Response Text header").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAnalysisResponseTextHeader;
			prDoc.TextItems("empty string 10").m_sHeaderText = "";
			prDoc.TextItems("empty string 10").m_sTextBody = " ";

            nmPrintSupport.PrintedTable tblOut = prDoc.TableItems("Analysis Response Table");
			tblOut.m_bHAlign = true;
			tblOut.m_bVAlign = false;

			tblOut.m_bPrintFixedCol = true;
			tblOut.m_bPrintFixedRow = true;

		    tblOut.m_pos = nmPrintSupport.PaperOutSequence.left;
			tblOut.PrintedGrid = grdOutput;

			prDoc.TextItems("empty string 6").m_sHeaderText = "";
			prDoc.TextItems("empty string 6").m_sTextBody = " ";

            //Syntetic
            if (grdSynthetic.RowCount > 1)
            {
                // This header, spacer and table are only added when the synthetic grid has more
                // than one row.
                prDoc.TextItems("Syntetic Text header").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormSynteticTextHeader;
                prDoc.TextItems("empty string 11").m_sHeaderText = "";
                prDoc.TextItems("empty string 11").m_sTextBody = " ";

                nmPrintSupport.PrintedTable tblSynt = prDoc.TableItems("Syntetic Table");
                tblSynt.m_bHAlign = true;
                tblSynt.m_bVAlign = false;

                tblSynt.m_bPrintFixedCol = true;
                tblSynt.m_bPrintFixedRow = true;

                tblSynt.m_pos = nmPrintSupport.PaperOutSequence.left;
                tblSynt.PrintedGrid = grdSynthetic;
            }

            //Algorithm
			prDoc.TextItems("empty string 7").m_sHeaderText = "";
			prDoc.TextItems("empty string 7").m_sTextBody = " ";

			prDoc.TextItems("Algorithm").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAlgorithm;
			
			// Builds the execution-limit text from day, hour and minute parts with localized unit
			// labels. For example, 1 day, 2 hours and 30 minutes gives "1", the day label, "2",
			// the hour label, "30", the minute label.
			String sLimit	= task.ExecLimit.Days.ToString() + 
							nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormDay + 
							task.ExecLimit.Hours.ToString() + 
							nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormHr + 
							task.ExecLimit.Minutes.ToString() + 
							nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormMin;

			// The lines are appended to any existing body of the "Algorithm" item and separated by
			// "\r\n"; all lines after the first start with a space.
			prDoc.TextItems("Algorithm").m_sTextBody = prDoc.TextItems("Algorithm").m_sTextBody +
				nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormMaximumtimeofsolution + 
				sLimit + "\r\n" + 
				nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormMaximumnumberofiterations + 
				task.ExecLimit.Iterations.ToString() + "\r\n " + 
				nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAccuracyofsolution + 
				task.AccuracyOfSolution.ToString() + "\r\n " + 
				nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormAccuracyofconstraintsobservation + 
				task.AccuracyOfConstraintsObjective.ToString() + "\r\n " + 
				nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormDesirednumberofParetooptimalpoints + 
				task.ParetoPointNumber.ToString();


			prDoc.TextItems("empty string 8").m_sHeaderText = "";
			prDoc.TextItems("empty string 8").m_sTextBody = " ";

			prDoc.TextItems("Significance").m_sHeaderText = nmMUISupport.nmTaskSettingCtlGetTaskSettingInPrintFormSignificance;

			prDoc.TextItems("empty string 12").m_sHeaderText = "";
			prDoc.TextItems("empty string 12").m_sTextBody = " ";

			nmPrintSupport.PrintedTable tblAlg = prDoc.TableItems("Significance Table");
			tblAlg.m_bHAlign = true;
			tblAlg.m_bVAlign = false;

			tblAlg.m_bPrintFixedCol = true;
			tblAlg.m_bPrintFixedRow = true;

            tblAlg.m_pos = nmPrintSupport.PaperOutSequence.left;
			tblAlg.PrintedGrid = grdAlgSignificance;

			return prDoc;
		}

		/// <summary>
		/// The caption is a localized prefix followed by the selected task's name.
		/// </summary>
		private string grdsInitialPoints_hGetGridProtocolString(object sender)
		{
			nmTaskInfo task = GetSelectedTaskFromNode();
			return nmMUISupport.nmTaskSettingCtlgrdsInitialPoints_hGetGridProtocolString  + task.Name;
		}
		
		private string grdsProtocol_hGetGridProtocolString(object sender)
		{
			nmTaskInfo task = GetSelectedTaskFromNode();
			return nmMUISupport.nmTaskSettingCtlgrdsProtocol_hGetGridProtocolString  + task.Name;
		}

		/// <summary>
		/// Copies the selected protocol rows into the task's initial points, keeping the total
		/// count below the cap of 350.
		/// </summary>
		private void grdsProtocol_hOnAddPointsToInitialGrid(object sender, int iRowSelStart, int iRowSelEnd)
		{
			// A start or end row of 0 stops the method before any point is copied.
			if(iRowSelStart == 0 || iRowSelEnd == 0)
				return;
			nmProtocolPointCln pointsToInitialGrid = this.grdsProtocol.GetProtocolByRow(iRowSelStart, iRowSelEnd);
			if(pointsToInitialGrid == null)
				return;
			nmTaskInfo task = GetSelectedTaskFromNode();
			if(task == null)
				return;
			// At 350 existing points, an error is shown and nothing is added.
			if(task.InitialPoints.Count >= 350)
			{
				nmMessageBox.Show(this, "Количество начальных точек задачи не может быть большим 350. Для добавления начальных точек удалите текущие заданные начальные точки, или запустите процесс расчета задачи для включения текущих точек в протокол исследования алгоритмом оптимизации IOSO.", "Достигнут максимум количества начальных точек задачи" , MessageBoxButtons.OK,  MessageBoxIcon.Error);
				return;
			}
			// iMax is the remaining room. For example, with 340 existing points iMax is 10;
			// selecting 20 rows gives 360, which is at least 350, so the user is asked. Cancel
			// aborts, and OK adds only the first 10.
			int iMax = 350 - task.InitialPoints.Count;
			if(pointsToInitialGrid.Count + task.InitialPoints.Count >= 350)
			{
				if(System.Windows.Forms.DialogResult.Cancel == nmMessageBox.Show(this, "В протоколе начальных точек уже присутствует  " + task.InitialPoints.Count.ToString() +  " точек. Максимально возможное количество начальных точек для задачи - 350. Количество добавляемых точек протокола (" + pointsToInitialGrid.Count.ToString() +") больше количества точек, которое может быть добавлено( " + iMax.ToString() + " ). \n\rНажмите кнопку OK для добавления первых " + iMax.ToString() + " из числа добавляемых точек, или нажмите кнопку Cancel для отмены процедуры добавления.", "Ограничение количества начальных точек задачи" , MessageBoxButtons.OKCancel,  MessageBoxIcon.Warning))
					return;
			}
			// The loop stops once iMax points are added. With room to spare, such as 300 existing
			// and 30 selected, all 30 are added.
			int ij = 0;
			foreach(nmProtocolPoint ptCurrProp in pointsToInitialGrid)
			{
				nmTaskInitialPointInfo ptCurr = this.CreateTaskInitialPointInfo(task, ptCurrProp);
				task.InitialPoints.Add(ptCurr);
				ij++;
				if(ij >= iMax)
					break;
			}
			this.FillInitialPoints();
		}

		/// <summary>
		/// Turns a protocol point into a new initial point. Fully calculated points are marked as
		/// submitted for calculation; the others are not calculated.
		/// </summary>
		private nmTaskInitialPointInfo CreateTaskInitialPointInfo(nmTaskInfo nmti, nmProtocolPoint nmpp)
		{
			nmTaskInitialPointInfo ntipi = new nmTaskInitialPointInfo();
			ntipi.State = nmpp.bFullCalculatedPoint ? nmTaskInitialPointState.SubmitedForCalculate : nmTaskInitialPointState.NotCalculated;
			// Array Clone makes new arrays, so the initial point does not share the protocol
			// point's parameter arrays.
			ntipi.InParams = (object[])((object[])nmpp.InParams).Clone();
			ntipi.OutParams = (object[])((object[])nmpp.OutParams).Clone();
			// Synthetic parameters are computed on the protocol point itself before being copied,
			// and only when the task defines any.
			nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, nmti, nmpp, false, false);

			if(nmti.SyntheticParams.Count > 0)
				ntipi.SyntheticParams = (object[])((object[])nmpp.SyntheticParams).Clone();

			ntipi.bFullCalculatedPoint = nmpp.bFullCalculatedPoint;

			return ntipi;
		}

		private void lblProtocol_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
		}

		/// <summary>
		/// Removes the task's initial points for the deleted grid rows, then refills the grid and
		/// marks the project changed.
		/// </summary>
		private void grdsInitialPoints_RowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo)
		{
			nmTaskInfo task = GetSelectedTaskFromNode();
			if(task == null)
				return;
			// The layout is saved before the grid is refilled.
			grdsSaveGridSettings((nmGridProtocolCtl)sender);
			// While this flag is set, grdsProt_ColumnResize ignores the width events raised by the
			// refill.
			b_grdsInitialPoints_RowsDelete = true;
			try
			{
				if(task.InitialPoints.Count > 0)
				{
					// Grid rows count from 1, so the item at index iRowIndexFrom - 1 is removed
					// once per deleted row. For rows 3 to 5, index 2 is removed three times.
					for(int ij = iRowIndexTo - iRowIndexFrom + 1; ij > 0; ij--)
					{
						task.InitialPoints.RemoveAt(iRowIndexFrom - 1);
					}
				}
			}
			catch
			{}
			try
			{
				// The refill runs whether or not the removal threw; the flag is cleared in
				// finally.
				FillInitialPoints();
				this.ProjInfoChangedInternal(false);
			}
			finally
			{
				this.b_grdsInitialPoints_RowsDelete = false;
			}
		}

		/// <summary>
		/// After each paint, the visible input rows are recolored by parameter type.
		/// </summary>
		private void grdInput_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
		{
			this.InputGridRowsColorReset(this.grdInput, iTop, iLeft, iBottom, iRight);	
		}

		/// <summary>
		/// Recolors the visible rows by the type text in column 6. Dependent rows get a loop,
		/// not-linked or dependent color; independent rows get the independent color; rows of other
		/// types are left unchanged.
		/// </summary>
		protected void InputGridRowsColorReset(nmGridCtl grdColorReset, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight)
		{
			int	iTopVisible,
				iLeftVisible,
				iStartRow,
				iStartCol;
			// Computes how many rows are visible and which row and column they start at; a false
			// result means nothing is recolored.
			if(!nmGridCtl.GridToArrColorResetCoords(grdColorReset, iGridTop, iGridLeft, iGridBottom, iGridRight, out iTopVisible, out iLeftVisible, out iStartRow, out iStartCol))
				return;


			for(int ijRow = iStartRow; ijRow < iStartRow + iTopVisible; ijRow++)
			{
				// Row 0 is the header and is never recolored.
				if(ijRow > 0)
				{
					if(((string)((object[,])grdColorReset.ValueArr)[ijRow, 6]) == nmMUISupport.nmTaskSettingCtlInitCmbInEditorDependent)
					{
						// For dependent rows, column 0 holds a 1-based parameter number, so 1 is
						// subtracted to index InParams. If no parameter is found, the remaining
						// visible rows are not recolored.
						int iInd = (int)((object[,])grdColorReset.ValueArr)[ijRow, 0] - 1;
						nmInTaskParamInfo inTaskParam = m_ProjInfo.Tasks.SelectedTask.InParams.Item(iInd);
						if(inTaskParam == null)
							return;
						nmFileParamInfo fpInfo = m_ProjInfo.IdToFileParam(inTaskParam.RefID);
						nmModelInfo mInfo = m_ProjInfo.IdToModel(inTaskParam.RefID);
						// The loop's iterator parameter gets the loop color. Parameters whose link
						// type is not CM_FILE_TYPE, in models that are neither Python nor
						// IronPython, get the not-linked color; all others get the dependent
						// color.
						if(nmModelTypeGuides.Loop == mInfo.ModelTypeGuid && inTaskParam.RefID == mInfo.LoopIteratorParam.ID)
							grdColorReset.ColorTo(ijRow, 1, iStartCol, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamLoop, false, false);
						else if(fpInfo.LinkType != nmFileParamLinkType.CM_FILE_TYPE && mInfo.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel && mInfo.ModelTypeGuid != nmModelTypeGuides.PYTHONModel)
							grdColorReset.ColorTo(ijRow, 1, iStartCol, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamNotLinked, false, false);
						else
							grdColorReset.ColorTo(ijRow, 1, iStartCol, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamDependent, false, true);
					}
					else if(((string)((object[,])grdColorReset.ValueArr)[ijRow, 6]) == nmMUISupport.cs_nmInTaskParamType_Independent)
						grdColorReset.ColorTo(ijRow, 1, iStartCol, grdColorReset.Grid.GetVisibleColCount(), Color.Empty, iosoColor.ForeParamIndependent, false, true);
				}
			}
		}

		/// <summary>
		/// After each paint, OutputGridRowsColorReset is called with the painted bounds of the
		/// output grid.
		/// </summary>
		private void grdOutput_AfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight)
		{
			this.OutputGridRowsColorReset(this.grdOutput, iTop, iLeft, iBottom, iRight);	
		}
	}
}
