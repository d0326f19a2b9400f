/*
 * Handles events from the project settings control's input and output grids, tree view, context
 * menus, file-text editor and parameter editors, and keeps the shared project object m_ProjInfo in
 * step with them. Grid edits are checked before they are committed and then written back to the
 * matching parameter in the project's models. Column layouts, tree expansion and scroll position
 * are stored in m_ProjInfo and restored when the control is activated again. Add and remove
 * handlers for parameters check project changes, ask about duplicate names and test text positions
 * for overlap; a batch add shares a counter and a last-answer field that the before-handler sets
 * and the after-handler resets. Notifications are run on the control's own thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

using ScintillaNET;
using nmShared;
using nmWinControls;

namespace nmProjSettings
{
	public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, nmShared.IDetailControl
	{
		/// <summary>
		/// Checks a value before a grid cell edit is committed, and only for the default-value
		/// column: 5 in the input grid and 7 for any other sender. Null and empty text pass, so the
		/// default can be cleared. Any other text must parse as a double, so "2.5" returns true and
		/// "abc" returns false.
		/// </summary>
		private bool grds_BeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
		{
			// The 5 and 7 here match the default-value indices in grds_AfterRowEditEnd, where the
			// description sits one column before, at 4 and 6.
			int iColIndexPeriod = (((object)grdInput == (object)sender) ? 5 : 7);
			if (iColIndexPeriod != iColIndex)
			{
				return true;
			}

			if (null == objValNew)
			{
				return true;
			}
			string sNVal = objValNew.ToString();
			if (String.IsNullOrEmpty(sNVal))
			{
				return true;
			}

			double d;
			// TryParse uses the current culture, so the decimal separator it accepts depends on
			// the system settings.
			bool b = double.TryParse(sNVal, out d);
			return b;
		}

		/// <summary>
		/// Writes a committed cell edit back to the project. The row's name from column 1 is
		/// matched against every non-transfer parameter in each model's input files (input grid) or
		/// output files (other grid). The first match gets the new description or default value,
		/// then the project change is raised and the grid is rebuilt.
		/// </summary>
		private void grds_AfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal)
		{
			nmGrid.nmGridCtl grd = (nmGrid.nmGridCtl)sender;
			int iColIndexName = (((object)grdInput == sender) ? 1 : 1);

			object[,] objValArr = ((object[,])grd.ValueArr);
			// The name cell must hold a value, since ToString is called on it directly.
			string sName = objValArr[iRowIndex, iColIndexName].ToString();

			foreach (nmProjInfo.nmModelInfo mi in m_ProjInfo.Models)
			{
				nmProjInfo.nmDataFileInfoCln nmdfiClnFiles = (((object)grdInput == (object)sender) ? mi.InFiles : mi.OutFiles);
				int iColIndexDescription = (((object)grdInput == (object)sender) ? 4 : 6);
				int iColIndexDefaultVal = (((object)grdInput == (object)sender) ? 5 : 7);
				foreach (nmProjInfo.nmDataFileInfo nmdfi in nmdfiClnFiles)
				{
					foreach (nmProjInfo.nmFileParamInfo fpi in nmdfi.Params)
					{
						if (nmProjInfo.nmFileParamType.Transfer == fpi.Type)
						{
							continue;
						}


						// The comparison ignores case (third argument true), so a row named "Temp"
						// matches a parameter named "TEMP".
						if (0 != String.Compare(sName, m_ProjInfo.ParamGetName(fpi), true))
						{
							continue;
						}


						if (iColIndexDescription == iColIndex)
						{
							if (objVal == null)
							{
								fpi.Description = "";
							}
							else
                            {
								fpi.Description = objVal.ToString();
                            }
						}
						else if (iColIndexDefaultVal == iColIndex)
                        {
							if (objVal == null)
							{
								fpi.defaultValue = null;
							}
							else if(objVal is double)
                            {
								var d = (double)objVal;
								if(Double.IsNaN(d))
                                {
									fpi.defaultValue = null;
								}
								else
                                {
									fpi.defaultValue = d;
								}
                            }
							else
							{
								var sNVal = objVal.ToString();
								fpi.defaultValue = String.IsNullOrEmpty(sNVal)
									? null
									: (object)Convert.ToDouble(sNVal);
							}
						}
						else
						{
							// Any other column is not stored in the parameter, so the handler
							// leaves without raising a change or redrawing.
							return;
						}
						// The change is raised and the grid rebuilt once, and the return then ends
						// all three loops, so only the first parameter found with this name is
						// updated.
						ProjInfoChangedInternal(false);
						((nmGrid.nmGridCtl)sender).InitGrid();
						((nmGrid.nmGridCtl)sender).GridUpdateView();
						return;
					}
				}
			}
		}
		/// <summary>
		/// Entering the tree shows the data-file detail panel before the menu state is refreshed.
		/// </summary>
		private void trvMain_Enter(object sender, System.EventArgs e)
		{
			this.pnlDataFileDetail.Visible = true;

			// Update the viewmenu with appropriate clipboard and undo options
			FireProjInfoChanged();

		}
		/// <summary>
		/// Inserts a read-only "ID" column at position 0 when the stored column list is shorter
		/// than newCount; this undoes CorrectSaveColumnArr. For example, 6 stored columns with
		/// newCount 7 become ID plus those 6. At most one column is inserted, whatever the
		/// shortfall.
		/// </summary>
		nmShared.nmGridColumnInfo[] CorrectLoadColumnArr(nmShared.nmGridColumnInfo[] columns, int newCount)
        {
			List<nmShared.nmGridColumnInfo> colList = new List<nmGridColumnInfo>(columns);
			if (colList.Count < newCount)
            {
				var col = new nmGridColumnInfo();
				col.Name = col.Caption = "ID";
				col.ReadOnly = true;
				colList.Insert(0, col);
			}

			return colList.ToArray();
		}
		/// <summary>
		/// Drops the first column when the grid has more than newCount columns, so layouts are
		/// stored without the ID column that CorrectLoadColumnArr adds. For example, 7 grid columns
		/// with newCount 6 store 6. At most one column is removed.
		/// </summary>
		nmShared.nmGridColumnInfo[] CorrectSaveColumnArr(nmShared.nmGridColumnInfo[] columns, int newCount)
		{
			List<nmShared.nmGridColumnInfo> colList = new List<nmGridColumnInfo>(columns);

			if (colList.Count > newCount)
			{
				colList.RemoveAt(0);
			}

			return colList.ToArray();
		}

		private void grdInput_ColumnInfoChange(object sender)
		{
			// The layout is written back only when a project exists and m_bLoaded is set. The
			// dirty flag and menu refresh happen either way.
			if ((null != m_ProjInfo) && m_bLoaded)
			{
				m_ProjInfo.GridSettings.InList.ColumnArr = CorrectSaveColumnArr(grdInput.ColumnArr, 6);
			}

			SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.GridIn);

			// Update the ViewMenu to indicate new checks-marks for column headings
			FireProjInfoChanged();
		}

		private void grdOutput_ColumnInfoChange(object sender)
		{
			if ((null != m_ProjInfo) && m_bLoaded)
			{
				// 8 is the stored column count for the output grid, against 6 for the input grid.
				m_ProjInfo.GridSettings.OutList.ColumnArr = CorrectSaveColumnArr(grdOutput.ColumnArr, 8);
			}

			SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.GridIn);
			// Update the ViewMenu to indicate new checks-marks for column headings
			FireProjInfoChanged();
		}

        private void grds_CellEnter(object sender, int iRowIndex, int iColIndex, object objVal)
        {
			FireProjViewChanged((nmGrid.nmGridCtl)sender);
		}

        /// <summary>
        /// Always marks the verb as handled here and leaves the enabled decision to the project
        /// object. With no project, every verb is reported disabled.
        /// </summary>
        private bool grds_IsMainVerbEnabled(object sender, nmSharedConst.nmMainVerbs nmVerb, out bool bHandled)
		{
			bHandled = true;
			if (null == m_ProjInfo)
			{
				return false;
			}

			return m_ProjInfo.RaiseIsMainVerbEnabled(sender, nmVerb);
		}


		/// <summary>
		/// Points the project's current-grid reference at the grid of the selected tab, or leaves
		/// it null for any other tab. The current graph is always cleared before the focus-switch
		/// notification is raised.
		/// </summary>
		private void SetCurrentGrid()
		{
			if (null == m_ProjInfo)
			{ // Если мы были в объекте и удалили его, то переключить тек.указатель на грид - не куда...
				return;
			}

			this.m_ProjInfo.oCurrentGrid = null;
			this.m_ProjInfo.oCurrentGraph = null;
			if (tbpInputList == this.tabMain.SelectedTab)
			{
				this.m_ProjInfo.oCurrentGrid = grdInput;
			}

			if (tbpOutputList == this.tabMain.SelectedTab)
			{
				this.m_ProjInfo.oCurrentGrid = grdOutput;
			}

			RaiseOnCurrentFocusCtrlSwitch();
		}

		/// <summary>
		/// m_ProjInfo must be non-null here; SetCurrentGrid checks it before calling. No
		/// notification is raised while _tabMain_SelectedIndexChanged is set.
		/// </summary>
		private void RaiseOnCurrentFocusCtrlSwitch()
		{
			if (this._tabMain_SelectedIndexChanged)
			{
				return;
			}

			this.m_ProjInfo.RaiseOnCurrentFocusCtrlSwitch();
		}

		/// <summary>
		/// Relabels the clear item to match the selected node: parameters for a parameter node,
		/// files for a data or executable file node, and models otherwise. With no selection, the
		/// menu is left unchanged.
		/// </summary>
		private void mnuTreeView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.TreeNode selNode = trvMain.SelectedNode;
			if (null == selNode)
			{
				return;
			}

			{
				if (nmTvMainHelper.IsParam(selNode))
				{
					this.mniTvNodeClear.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllParameters_Text;
				}
				else if (nmTvMainHelper.IsFileDat(selNode) || nmTvMainHelper.IsFileExe(selNode))
				{
					this.mniTvNodeClear.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllFiles_Text;
				}
				else
				{
					this.mniTvNodeClear.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemoveAllModels_Text;
				}

				this.mniTvNodeAddParamTransfer.ImageIndex = nmSharedConst.nmTvModelIcon.ciImgIndexParamTransferFromOut;
			}
		}
		/// <summary>
		/// The file-text menu opens only for a selected parameter or data-file node; opening is
		/// cancelled otherwise, including when nothing is selected.
		/// </summary>
		private void mnuFileText_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.TreeNode selNode = trvMain.SelectedNode;
			if (null == selNode)
			{
				e.Cancel = true;
				return;
			}

			e.Cancel = !(nmTvMainHelper.IsParam(selNode) || nmTvMainHelper.IsFileDat(selNode));

			this.mniFtAddParamTransfer.ImageKey = "ParamTransDstXfromY";

		}

		/// <summary>
		/// After the menu opens, this enables Find, then resolves the file node for a parameter or
		/// data-file selection (a parameter's parent) and enables the items for its file type. The
		/// add-parameter captions switch to plural for a multiple text selection, and adding a
		/// transfer parameter is allowed only for a single value.
		/// </summary>
		private void mnuFileText_Opened(object sender, System.EventArgs e)
		{
			mniFtFindText.Enabled = GetEnabledStatusForFindText();

			System.Windows.Forms.TreeNode selNode = trvMain.SelectedNode;
			if (null == selNode)
			{
				return;
			}
			if (!nmTvMainHelper.IsParam(selNode) && !nmTvMainHelper.IsFileDat(selNode)) // если не параметр модели
			{
				return;
			}

			System.Windows.Forms.TreeNode tnFile = nmTvMainHelper.IsParam(selNode) ? selNode.Parent : selNode;
			nmTvMainHelper.ToFileInfo(m_ProjInfo, tnFile);

			nmProjInfo.nmFileType ft = FileTypeFromElemType(m_ProjInfo.IdToElemType(tnFile.Tag));
			FtMenuItemsEnable(ft, true);
			bool yesMultiSelect = IsMultiselected();
			mniFtAddParamIn.Text = yesMultiSelect ? nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamsIn_Text : nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamIn_Text;
			mniFtAddParamOut.Text = yesMultiSelect ? nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamsOut_Text : nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamOut_Text;
			this.mniFtAddParamTransfer.Enabled = !yesMultiSelect;
		}

		/// <summary>
		/// Treats the editor selection as multiple when it spans more than one line. On a single
		/// line, it splits the selected text by the model's column delimiters and counts the pieces
		/// that parse as numbers. If space is a delimiter, "1.5 2.0 x" gives two numbers and
		/// returns true, while "1.5" returns false.
		/// </summary>
		private bool IsMultiselected()
		{
			bool yesMultiSelect = dfFileText.SelectionLineIndex != dfFileText.CurrentLineIndex;
			if (!yesMultiSelect)
			{
				string s = dfFileText.SelectedText;
				if (s != null)
				{
					// tn is used without a null check, and its parent is taken as the model whose
					// delimiters apply.
					System.Windows.Forms.TreeNode tn = TvNodeChainToFileFromSelectedNode();
					nmProjInfo.nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, tn.Parent);
					var sa = s.Split(DefaultParamColDelimiters(mi).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					double d;
					int iCount = 0;
					foreach (string ss in sa)
					{
						if (double.TryParse(ss, out d))
						{
							iCount++;
						}
					}
					if (iCount > 1)
					{
						yesMultiSelect = true;
					}
				}
			}
			return yesMultiSelect;
		}

		/// <summary>
		/// Find is enabled only with a loaded project and non-empty editor text.
		/// </summary>
		private bool GetEnabledStatusForFindText()
		{
			return (null != m_ProjInfo) && (null != dfFileText) && (null != dfFileText.Text) && (dfFileText.Text.Length > 0);
		}

		private void mniFtFindText_Click(object sender, System.EventArgs e)
		{
			// The dialog is bound to the file-text editor and shown modally with this control as
			// owner.
			frmFindTextDlg frmDlg = new frmFindTextDlg();
			frmDlg.Init(this.dfFileText);
			frmDlg.ShowDialog(this);

		}

		private void mniFtCopy_Click(object sender, System.EventArgs e)
		{
			dfFileText.Copy();
		}

		private void mniAddTransferFile_Click(object sender, System.EventArgs e)
		{
			DataFileAddTransferDestination(this.trvMain.SelectedNode, 0);
		}
		private void mniTvNodeModelSafeFiles_Click(object sender, System.EventArgs e)
		{
			// A failure is logged rather than thrown, so the menu click does not end with an
			// unhandled exception.
			try
			{
				ShowModelSafeFiles();
			}
			catch (Exception exc2)
			{
				nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelSafeFiles_Click", exc2, true);
			}
		}

		/// <summary>
		/// Expanding a node marks the TreeView dirty flag; collapsing does the same below.
		/// </summary>
		private void trvMain_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.TreeView);
		}


		/// <summary>
		/// Restores expansion state, vertical scroll position and selected node from m_ProjInfo.
		/// The scroll position is stored as a fraction of the range, so _dKoef 0.25 with nMax 400
		/// sets nPos to 100. _bIsWrkStatus stops this from overlapping with SaveTrvStatus or
		/// itself, and BeginUpdate holds off redrawing until EndUpdate.
		/// </summary>
		private void LoadTrvStatus(nmWinControls.nmTreeView trv)
		{
			if (null == m_ProjInfo)
			{
				return;
			}
			if (_bIsWrkStatus)
			{
				return;
			}
			_bIsWrkStatus = true;
			trv.BeginUpdate();
			try
			{
				nmTrVwExpndStatusHelper.loadTree(trv, m_ProjInfo._sProjStngsTreeViewExpStatus);

				nmShared.nmWin32.SCROLLINFO si = new nmShared.nmWin32.SCROLLINFO();
				// Win32 needs cbSize set to the structure size before GetScrollInfo fills it.
				si.cbSize =
					(uint)System.Runtime.InteropServices.Marshal.SizeOf(
					typeof(nmShared.nmWin32.SCROLLINFO));
				si.fMask = (uint)(
					nmShared.nmWin32.ScrollInfoMask.SIF_RANGE | nmShared.nmWin32.ScrollInfoMask.SIF_PAGE |
					nmShared.nmWin32.ScrollInfoMask.SIF_POS | nmShared.nmWin32.ScrollInfoMask.SIF_TRACKPOS);
				// The range is read from the tree after the expansion state is restored, so nMax
				// reflects the current content; only SIF_POS is then set for the write.
				nmShared.nmWin32.GetScrollInfo(trv.Handle,
												(int)nmShared.nmWin32.ScrollBarDirection.SB_VERT, ref si);
				si.fMask = (uint)(nmShared.nmWin32.ScrollInfoMask.SIF_POS);
				si.nPos = (int)(si.nMax * m_ProjInfo._dKoef);
				nmShared.nmWin32.SetScrollInfo(trv.Handle,
												(int)nmShared.nmWin32.ScrollBarDirection.SB_VERT, ref si,
												false);

				if (null != nmTrVwExpndStatusHelper._selectedTreeNode)
				{
					trv.SelectedNode = nmTrVwExpndStatusHelper._selectedTreeNode;
				}
			}
			catch (Exception exc2)
			{
				// Errors go to debug output only. EndUpdate and the flag reset come after the
				// catch, so redrawing and the guard are restored after a failure too.
				System.Diagnostics.Debug.WriteLine(exc2.Message);
			}
			trv.EndUpdate();
			_bIsWrkStatus = false;
		}

		/// <summary>
		/// Stores the vertical position as nPos divided by nMax, using 1 when nMax is 0, so an
		/// empty range stores 0. For example, nPos 100 with nMax 400 stores 0.25, which
		/// LoadTrvStatus multiplies back out.
		/// </summary>
		private void SaveTrvStatus(nmWinControls.nmTreeView trv)
		{
			if (null == m_ProjInfo)
			{
				return;
			}
			if (_bIsWrkStatus)
			{
				return;
			}
			_bIsWrkStatus = true;

			nmShared.nmWin32.SCROLLINFO si = new nmShared.nmWin32.SCROLLINFO();
			si.cbSize =
				(uint)System.Runtime.InteropServices.Marshal.SizeOf(
				typeof(nmShared.nmWin32.SCROLLINFO));
			si.fMask = (uint)(
				nmShared.nmWin32.ScrollInfoMask.SIF_RANGE | nmShared.nmWin32.ScrollInfoMask.SIF_PAGE |
				nmShared.nmWin32.ScrollInfoMask.SIF_POS | nmShared.nmWin32.ScrollInfoMask.SIF_TRACKPOS);
			nmShared.nmWin32.GetScrollInfo(trv.Handle,
											(int)nmShared.nmWin32.ScrollBarDirection.SB_VERT, ref si);
			m_ProjInfo._dKoef = (double)si.nPos / (double)((si.nMax == 0) ? 1 : si.nMax);

			m_ProjInfo._sProjStngsTreeViewExpStatus = nmTrVwExpndStatusHelper.saveTree(trv);

			_bIsWrkStatus = false;
		}
		/// <summary>
		/// Scrolls the node into view and then sets the node's own expanded or collapsed state back
		/// to what it was before the call. A null node is ignored.
		/// </summary>
		private void EnsureVisible(System.Windows.Forms.TreeNode node)
		{
			if (node == null)
			{
				return;
			}
			bool b = node.IsExpanded;
			node.EnsureVisible();
			if (b)
			{
				node.Expand();
			}
			else
			{
				node.Collapse();
			}
		}
		private void trvMain_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.TreeView);
		}


		//==========================================================
		//  Тут начинается "нормальный" код авто-проекта

		public void DoBeforeDeActivateControl()
		{
			// Before deactivation, this publishes the current view info, closes a visible preview
			// dialog, stops the agent locator and saves the tree state that DoAfterActivateControl
			// restores.
			if (null != hProjViewChanged)	
			{
				hProjViewChanged(this, this.ProjSettingsViewInfoInit(true));
			}

			// A preview that exists but is hidden is neither closed nor set to null.
			if (_dlgPreview != null)
			{
				if (_dlgPreview.Visible)
				{
					_dlgPreview.Close();
					_dlgPreview = null;
				}
			}
			this.agentLocator.AutoRefresh = false;
			this.agentLocator.Close();
			this.SaveTrvStatus(this.trvMain);
		}

		/// <summary>
		/// Sets the current grid, restores the tree state, turns on agent-locator refresh only when
		/// the CPU tab is showing, and updates the table dialog.
		/// </summary>
		public void DoAfterActivateControl()
		{
			SetCurrentGrid();

			LoadTrvStatus(this.trvMain);

			if (tabMain.SelectedTab == tbpCPU)
			{
				this.agentLocator.AutoRefresh = true;
			}

			PlmTableDlgUpdate(true);
		}

		/// <summary>
		/// Setting true disables deployment and makes the processes, all-parameters grid and links
		/// read-only; setting false reverses this. Setting the current value again does nothing.
		/// </summary>
		public bool PasswordProtected
		{
			get { return _passwordProtected; }
			set
			{
				if (_passwordProtected == value)
					return;
				_passwordProtected = value;
				nmModelDeployment.Enabled = !value;
				modelsProcesses.ReadOnly = grdAllParams.ReadOnly =
					modelLinks.ReadOnlyProjSettings = value;
			}
		}

		public Bitmap GetChartImage()
		{
			// The chart is redrawn before its Image is returned, so the bitmap shows the current
			// state.
			nmProjectChart.Redraw(null, -1, -1);
			return nmProjectChart.Image;
		}


		public void DoBeforeStartCalculate()
		{
			// The agent locator is stopped and closed before a calculation starts.
			this.agentLocator.AutoRefresh = false;
			this.agentLocator.Close();
		}

		public void DoAfterStopCalculate()
		{
		}

		//==========================================================
		public void OnReceiveNotification(nmShared.DetailControlNotificationCode dcnc, object oVal)
		{
			// Invoke runs OnReceiveNotificationSafe on the control's thread and waits for it. The
			// args order must match the delegate's parameters.
			object[] args = new object[] { dcnc, oVal };

			this.Invoke(
			 new nmShared.OnReceiveNotificationDelegate(OnReceiveNotificationSafe),
			 args);
		}
		//==========================================================
		public void OnReceiveNotificationSafe(nmShared.DetailControlNotificationCode dcnc, object oVal)
		{
			// At model start the tree state is saved, once the model has started the agent locator
			// is closed, and when it stops a visible preview is closed. Other codes are ignored.
			switch (dcnc)
			{
				case nmShared.DetailControlNotificationCode.BeginModelStart:
					OnBeforeSafe();
					break;
				case nmShared.DetailControlNotificationCode.ModelStarted:
					this.agentLocator.AutoRefresh = false;
					this.agentLocator.Close();
					break;
				case nmShared.DetailControlNotificationCode.ModelStopped:
					if (_dlgPreview != null)
					{
						if (_dlgPreview.Visible)
						{
							_dlgPreview.Close();
							_dlgPreview = null;
						}
					}
					break;

			}

		}
		//==========================================================
		public void OnBeforeSafe()
		{
			this.SaveTrvStatus(this.trvMain);
		}

		private void lstRefPoint_Enter(object sender, System.EventArgs e)
		{
			// Entering the list selects the first item when nothing is selected and the list has
			// items.
			if ((this.lstRefPoint.SelectedIndex < 0) && (this.lstRefPoint.Items.Count > 0))
			{
				this.lstRefPoint.SelectedIndex = 0;
			}

			// Update the viewmenu with appropriate clipboard and undo options
			FireProjInfoChanged();
		}

		private void tabMain_Enter(object sender, System.EventArgs e)
		{
			// Update the viewmenu with appropriate clipboard and undo options
			FireProjInfoChanged();
		}

		private void grds_AfterHeaderOrientation(object sender)
		{
			// Update the viewmenu with appropriate clipboard and undo options
			FireProjInfoChanged();
		}

		bool dlg_CheckBeforeChangeProjSettings(object sender, bool bCritical)
		{
			return CheckBeforeChangeProjSettings(bCritical);
		}

		/// <summary>
		/// Loads the processes list for the model of the selected tree node. This happens only with
		/// a project, with the CPU tab selected and with _ignore_FillCpuListIfSelected clear. A
		/// node that maps to no model passes ID 0.
		/// </summary>
		protected void FillCpuListIfSelected()
		{
			if (null == m_ProjInfo)
			{
				return;
			}

			if (this.tabMain.SelectedTab != this.tbpCPU)
			{ // Если список не выбран, то это значило начало загрузки файла, в процессе которой происходит обновление грида
				return;
			}

			if (_ignore_FillCpuListIfSelected)
			{
				return;
			}

			SetAddEnblState();

			nmProjInfo.nmModelInfo model = nmTvMainHelper.ToModelInfo(m_ProjInfo, this.trvMain.SelectedNode);

			modelsProcesses.SetData(m_ProjInfo, model == null ? 0 : model.ID);
		}

		void SetAddEnblState()
		{
			var iMaxNodesCount = nmSharedConst.nmMultiCPUConsts.iMaxCPUNum;
			var iMaxProcessesUserCanRun = modelsProcesses.MaxProcesses;
			// Both labels show modelsProcesses.MaxProcesses.
			lblNotSetCalcPointNum.Text = modelsProcesses.MaxProcesses.ToString();
			lblCalcNodesUsedCount.Text = modelsProcesses.MaxProcesses.ToString();
		}

		/// <summary>
		/// Checks the ports in two steps: master and slave against the GUI receive port, then the
		/// slave alone. The first failure shows its message and returns false; the ports dialog
		/// calls this through CheckPorts.
		/// </summary>
		bool dlgAutoPortsSettings_CheckPorts(object sender, int iMasterPortValue, int iSlavePortValue)
        {
			var msg = "";
			if(!nmProjInfo.nmMultiCPUHelper.IsNoIPConflictGUIModel(
				m_ProjInfo.iGUIRecivePort,
				iMasterPortValue,
				iSlavePortValue,
				out msg))
            {
				nmWinControls.nmMessageBox.Show(
					this,
					msg,
					nmMUI.nmMUISupport.csErrCaptionBadPortAlrUsed2, 
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			if (!nmProjInfo.nmMultiCPUHelper.IsNoIPConflictGUISlave(
				m_ProjInfo.iGUIRecivePort,
				iSlavePortValue,
				out msg))
			{
				nmWinControls.nmMessageBox.Show(
					this,
					msg,
					nmMUI.nmMUISupport.csErrCaptionBadPortAlrUsed2,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}

			return true;
		}
		
		private void pbSettings_Click(object sender, EventArgs e)
		{
			// The dialog starts from the current default ports, and its values are written back
			// only on OK. The using block disposes the dialog on every path.
			using (var dlg = new dlgAutoPortsSettings(
				m_ProjInfo.CPUMasterNodeDefPortVal,
				m_ProjInfo.CPUSlaveNodeDefPortVal))
			{
				dlg.CheckPorts += dlgAutoPortsSettings_CheckPorts;
				var dlgRes = dlg.ShowDialog(this);
				if (dlgRes != DialogResult.OK)
				{
					return;
				}

				this.m_ProjInfo.CPUMasterNodeDefPortVal = dlg.MasterPortValue;
				this.m_ProjInfo.CPUSlaveNodeDefPortVal = dlg.SlavePortValue;
			}
		}
		/// <summary>
		/// After a parameter is added, this registers its ID and adds a unique tree node under the
		/// file's node, tagged with the ID. The element type is Reference for reference parameters
		/// and Template otherwise. The text view is refreshed for template-text files before the
		/// controls are updated.
		/// </summary>
		private void SWEditor_hAfterAddParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiNew)
		{
			if ((null == nmdfi) || (null == fpiNew))
			{
				return;
			}

			this.m_ProjInfo.AddNewStringID(fpiNew);

			System.Windows.Forms.TreeNode tnSel = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
			int iImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(fpiNew.ID, fpiNew.Type, fpiNew.Format.FormatType);
			nmProjInfo.nmProjInfoElemType eType = nmProjInfo.nmProjInfoElemType.Template;
			switch (fpiNew.Type)
			{
				case nmProjInfo.nmFileParamType.In:
					eType = nmProjInfo.nmProjInfoElemType.Template;
					break;
			}
			if (nmProjInfo.nmFileParamType.Reference == fpiNew.Type)
			{
				eType = nmProjInfo.nmProjInfoElemType.Reference;
			}
			System.Windows.Forms.TreeNode tn2 = nmTvMainHelper.AddChildUnique(m_ProjInfo, tnSel, fpiNew.Name, eType, iImageIndex, fpiNew.ID);
			tn2.Tag = fpiNew.ID;

			if (nmProjInfo.nmDataFileFormat.TemplateText == nmdfi.FileFormat)
			{
				RefreshTemplateFileTextView(tn2);
			}
			ProjInfoUpdateControls(true);
		}
		private void SWEditor_hAfterAddParams(nmProjInfo.nmDataFileInfo nmdfi)
		{
			ProjInfoUpdateControls(true);
			nmTvMainHelper.Update(this.trvMain, m_ProjInfo, true, true, true);
		}
		/// <summary>
		/// Unless bSkipUpdate is set, the tree is updated and then the file node is looked up and
		/// its template text refreshed. If a parameter was selected and the file node is found, the
		/// file node is selected; otherwise the earlier selection is put back.
		/// </summary>
		private void SWEditor_hAfterRemoveParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiRemove, bool bSkipUpdate)
		{
			if (bSkipUpdate)
			{
				return;
			}

			System.Windows.Forms.TreeNode SelFileNode = trvMain.SelectedNode;
			bool yesParam = nmTvMainHelper.IsParam(SelFileNode);

			SelectedElem(true);
			this.UpdateTreeDisableSelection(trvMain, false);
			System.Windows.Forms.TreeNode tnFile = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
			RefreshTemplateFileTextView(tnFile);
			if ((tnFile != null) & yesParam)
			{
				trvMain.SelectedNode = tnFile;
			}
			else
			{
				trvMain.SelectedNode = SelFileNode;
			}
			ProjInfoUpdateControls(true);
		}

		private void SWEditor_hAfterRemoveParams(nmProjInfo.nmDataFileInfo nmdfi)
		{
			ProjInfoUpdateControls(true);
		}

		/// <summary>
		/// Removal goes ahead only when TestFileParam4Remove accepts the parameter.
		/// </summary>
		private bool SWEditor_hBeforeRemoveParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiRemove)
		{
			return TestFileParam4Remove(fpiRemove, true);
		}

		/// <summary>
		/// Finds the file's tree node and passes it to DataFileRemove, which gives the result.
		/// </summary>
		private bool Integrator_DoRemoveDataFile(nmProjInfo.nmModelInfo _mi, nmProjInfo.nmDataFileInfo nmdfi, bool bDoSelectNode)
		{
			System.Windows.Forms.TreeNode tnSel = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
			return this.DataFileRemove(tnSel, false, true, bDoSelectNode);
		}

		private bool Integrator_hCheckBeforeChangeProjSettings()
		{
			return CheckBeforeChangeProjSettings(true);
		}


		/// <summary>
		/// Adds a node under the model with an icon chosen by input or output and by geometry.
		/// Input file nodes are moved with MoveNodeOnly to index _mi.InFiles.Count among the
		/// model's children; output nodes stay where AddChild put them.
		/// </summary>
		private void SWEditor_hAfterAddDataFile(nmProjInfo.nmModelInfo _mi, bool bIsInFile, nmProjInfo.nmDataFileInfo nmdfi)
		{
			string sFileName = nmdfi.Name;
			int iImageIndex;
			if (!nmTvMainHelper.IsGeometryFile(nmdfi))
			{
				iImageIndex = (bIsInFile) ? nmSharedConst.nmTvModelIcon.ciImgIndexFileDatIn : nmSharedConst.nmTvModelIcon.ciImgIndexFileDatOut;
			}
			else
			{
				iImageIndex = (bIsInFile) ? nmSharedConst.nmTvModelIcon.ciImgIndexDataFileGeomIn : nmSharedConst.nmTvModelIcon.ciImgIndexDataFileGeomOut;
			}
			System.Windows.Forms.TreeNode tnFindData = nmTvMainHelper.AddChild(nmTvMainHelper.FindModel(m_ProjInfo, this.trvMain, _mi.ID), sFileName, iImageIndex, 0, nmProjInfo.nmProjInfoElemType.DataFile);
			if (bIsInFile)
			{
				nmTvMainHelper.MoveNodeOnly(this.trvMain, tnFindData.Parent.Nodes, tnFindData, _mi.InFiles.Count, false);
			}
			tnFindData.Tag = nmdfi.ID;
			ProjInfoUpdateControls(true);
		}

		/// <summary>
		/// Checks a new parameter before it is added. On a name clash, OK renames it through
		/// ParamNameNew and Cancel aborts the add. For template-text files, the parameter's text
		/// position must be non-negative and must not overlap another parameter; exceptions are
		/// shown as an error and return false.
		/// </summary>
		private bool SWEditor_hBeforeAddParam(nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileParamInfo fpiNew)
		{
			if (!CheckBeforeChangeProjSettings(true))
			{
				return false;
			}

			// проверяем уникальность имени параметра
			if (nmProjInfo.CheckNewParamNameResult.Unique != m_ProjInfo.CheckNewParamName(fpiNew.Name, fpiNew.Type, fpiNew.ID))
			{
				_iParamsCounter++;
				// задаем вопрос требующий ответа только в случае обычного добавления
				if ((_bAddParamsMode) && (1 == _iParamsCounter) || !_bAddParamsMode)
					_drPreviousChoice = nmWinControls.nmMessageBox.Show(
						this,
						nmMUI.nmMUISupport.csModelParamNameNotUniqueQuestion,
						nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption,
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Warning);

				// SWEditor_hBeforeAddParams sets this to Cancel, but the first clash of a batch
				// always prompts, so the answer is set before it is read.
				if (DialogResult.Cancel == _drPreviousChoice)
				{
					return false;
				}
				fpiNew.Name = m_ProjInfo.ParamNameNew(fpiNew.Type, fpiNew.Format.FormatType, fpiNew.Name);
			}

			// В случае автовывода выполняем проверку на вхождение параметра в допустимые границы
			if (nmProjInfo.nmDataFileFormat.TemplateText != nmdfi.FileFormat)
			{
				return true;
			}

			nmProjInfo.nmElemTextPos etp = null;
			try
			{
				etp = nmProjInfo.nmRichEditHelper.ParamPosGet(
					nmdfi.LinesCash,
					nmProjInfo.nmRichEditHelper.RefPointPosClnGet(nmdfi.LinesCash, nmdfi.RefPoints),
					nmdfi.RefPoints,
					fpiNew);
			}
			catch (System.Exception e)
			{
				nmWinControls.nmMessageBox.Show(e.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			try
			{
				if (etp.iStart < 0 || etp.iLen < 0)
				{
					return false;
				}

				// A non-null result means the new position overlaps one already in the file.
				bool yesTest = nmProjInfo.nmRichEditHelper.ParamPosIntersectCln(
					nmdfi.LinesCash,
					nmdfi,
					etp,
					-1,
					false) != null;

				if (yesTest)
				{
					nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorText, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			catch (System.Exception e)
			{
				nmWinControls.nmMessageBox.Show(e.Message, nmMUI.nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}


			return true;
		}

		/// <summary>
		/// Starts a batch add by resetting the clash counter, turning on batch mode and setting the
		/// stored answer to Cancel. FVXMLParamsList_hAfterAddParams ends the batch.
		/// </summary>
		private bool SWEditor_hBeforeAddParams(nmProjInfo.nmDataFileInfo nmdfi)
		{
			if (!CheckBeforeChangeProjSettings(true))
			{
				return false;
			}

			// инициализация формы вопросов о совнадении имени
			_iParamsCounter = 0;
			_bAddParamsMode = true;
			_drPreviousChoice = DialogResult.Cancel;
			return true;
		}

		private bool FVXMLParamsList_hAfterAddParams(nmProjInfo.nmDataFileInfo nmdfi)
		{
			_bAddParamsMode = false;
			_iParamsCounter = 0;
			return true;
		}

		/// <summary>
		/// Checks every parameter of the file. A referenced ID or a CanRemoveParam refusal shows a
		/// warning and returns false; sErr is used as the format string, with the parameter name as
		/// its argument.
		/// </summary>
		private bool SWEditor_hBeforeRemoveParams(nmProjInfo.nmDataFileInfo nmdfi)
		{
			if (!CheckBeforeChangeProjSettings(true))
			{
				return false;
			}

			nmProjInfo.nmFileParamInfo fpi;
			for (int i = 0; i < nmdfi.Params.Count; i++)
			{
				fpi = nmdfi.Params.GetItem(i);
				if (m_ProjInfo.IdExistsRef(fpi.ID))
				{
					nmWinControls.nmMessageBox.Show(
						this,
						string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamRemoveTransferParamExist, m_ProjInfo.ParamGetName(fpi)),
						"Удаление параметров",
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return false;
				}
				string sErr = "";
				if (!m_ProjInfo.CanRemoveParam(fpi, ref sErr))
				{
					nmWinControls.nmMessageBox.Show(
						this,
						string.Format(sErr, m_ProjInfo.ParamGetName(fpi)),
						nmMUI.nmMUISupport.nmProjSettingsAutoFileParamRemoveCaption,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning);

					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Allows the add only when the argument is a non-null string array; an object of any other
		/// type makes the cast throw InvalidCastException.
		/// </summary>
		private bool SWEditor_hBeforeAddDataFile(nmProjInfo.nmModelInfo mi, object oParamNames)
		{
			string[] saParamNames = (string[])oParamNames;
			if (null == saParamNames)
			{
				return false;
			}

			return true;
		}


		private void mniAddFVDTFile_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tnFile = this.trvMain.SelectedNode;
			if (nmTvMainHelper.IsFileExe(tnFile) && !nmTvMainHelper.IsTransferFile(tnFile))
			{
				tnFile = tnFile.Parent;
			}
		}

		/// <summary>
		/// From an executable node that is not a transfer file, this steps up to the parent. A
		/// ParamText template file is added only if that node is a model and not a transfer file.
		/// </summary>
		private void mniAddFVRTFile_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.TreeNode tnFile = this.trvMain.SelectedNode;
			if (nmTvMainHelper.IsFileExe(tnFile) && !nmTvMainHelper.IsTransferFile(tnFile))
			{
				tnFile = tnFile.Parent;
			}

			if (nmTvMainHelper.IsModel(tnFile) && !nmTvMainHelper.IsTransferFile(tnFile))
			{
				DataFileAdd(nmProjInfo.nmFileType.Template, tnFile, nmProjInfo.nmDataFileFormat.ParamText, 0);
			}
		}

		private bool ExcelEditor_hBeforeChangeOrRemoveDataFile(nmProjInfo.nmModelInfo _mi, nmProjInfo.nmDataFileInfo nmdfi, string sNewTemplate)
		{
			// The change or removal is allowed only when ParamsFromFileTextCheck accepts the new
			// template text.
			if (!m_ProjInfo.ParamsFromFileTextCheck(_mi, nmdfi, sNewTemplate))
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Sets the default model time limit to 0 days, 1 hour, 10 minutes and 0 seconds.
        /// </summary>
        void InitDefaultModelTimeLimit(nmProjInfo.nmModelInfo nmmi)
        {
			nmmi.Days = 0;
			nmmi.Hours = 1;
			nmmi.Minutes = 10;
			nmmi.Secunds = 0;
		}
    }
}
