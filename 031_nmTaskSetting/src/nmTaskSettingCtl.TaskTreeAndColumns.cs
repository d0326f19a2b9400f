/*
 * Manages the task tree, task creation, renaming and removal, initial points, and the column
 * layouts of the task parameter grids for the task settings control. The tree has one root whose
 * children mirror the project's tasks by name, and TvNodeToTaskInfo looks a task up by node text,
 * so every rename path keeps node text and task name equal. Node names are kept unique ignoring
 * case. Changes to project data end in ProjInfoChangedInternal, which refreshes the Pareto
 * control, sets the project dirty flag and fires change events unless a node selection is in
 * progress. The grid column setup methods read or create column arrays stored in the selected
 * task's GridSettings, reset outdated layouts, and attach combo-box editors that are created once
 * and reused.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices.Expando;
using System.Runtime.InteropServices.ComTypes;

using nmWinControls;
using nmShared;
using nmSharedConst;
using nmGrid;
using nmProjInfo;
using nmGridProtocol;
using nmGridEditors;

namespace nmTaskSetting
{
	public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, nmShared.IDetailControl
	{
		/// <summary>
		/// Adds a copy of the given protocol point to the task selected in the tree as an initial
		/// point. A point that is normal and fully calculated keeps its outputs and gets synthetic
		/// values computed for the task. Any other point is stored as a linearity point whose
		/// output and synthetic arrays are empty but sized to the task. The initial point grids are
		/// refilled only when their tab is showing.
		/// </summary>
		public void AddInitialPoint(nmProtocolPoint p)
		{
			nmTaskInfo nmti = GetSelectedTaskFromNode();
			// Without a selected task the call is logged as an assertion and nothing is added.
			if (nmti == null)
			{
				nmShared.SharedLog.AddToLogAssert("nmTaskSettingsCtl.AddInitialPoint: null == nmti");
				return;
			}

			// Replaces the parameter with the copy, so the status update and the synthetic
			// calculation below act on that copy.
			p = p.CreateCopy();
			p.IsFullCalculatedPointUpdate();    // correct ProtocolPoint status

			nmTaskInitialPointInfo nmti_point = new nmTaskInitialPointInfo();

			// set the task initial point's data
			nmti_point.InParams = p.InParams;

			// The outputs taken here are kept only for a fully calculated point; the linearity
			// branch replaces them with an empty array.
			nmti_point.OutParams = p.OutParams;

			// Both conditions are needed. For example, a point whose IsAbnormal result is
			// PPSNormal but whose bFullCalculatedPoint is still false after the update becomes a
			// linearity point.
			nmti_point.State = ((p.IsAbnormal() == nmProtocolPoint.State.PPSNormal) && p.bFullCalculatedPoint)
				? nmTaskInitialPointState.TIPSFullCalculatedPoint
				: nmTaskInitialPointState.TIPSLinearityPoint;

			// The assignment inside the condition stores the flag on the new point and branches on
			// it in one step.
			if (nmti_point.bFullCalculatedPoint = (nmTaskInitialPointState.TIPSFullCalculatedPoint == nmti_point.State))
			{
				// Fills p's synthetic parameters in place. If p.SyntheticParams is still null
				// afterwards, an empty array with one slot per task synthetic parameter is stored
				// instead.
				nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(m_ProjInfo, nmti, p, false, false, true); 
				nmti_point.SyntheticParams = (null != p.SyntheticParams) ? (object[])p.SyntheticParams : new object[nmti.SyntheticParams.Count];
			}
			else // nmTaskInitialPointState.TIPSLinearityPoint
			{
				// Each array gets one null slot per task parameter, so linearity points keep the
				// same shape as fully calculated ones.
				nmti_point.OutParams = new object[nmti.OutParams.Count];
				nmti_point.SyntheticParams = new object[nmti.SyntheticParams.Count];
			}

			// register it to the task
			nmti.InitialPoints.Add(nmti_point);
			// Set after Add, so the index is 1-based: the first point added to an empty list gets
			// 1.
			nmti_point.iIndex = nmti.InitialPoints.Count;	// point number in the task protocol

			if (tbpInitialPoints == tabMain.SelectedTab)
			{
				FillInitialPointGrids();
			}
		}


		/// <summary>
		/// Sends EC_PlmTableDlgUpdate with the project, the PlmIoso caption and mode PlmTableDone.
		/// The onlyIfVisible flag is passed on unchanged.
		/// </summary>
		public void PlmTableDlgUpdate(bool onlyIfVisible)
		{
			nmProjInfoCls.RaiseNotify(
				this,
				nmProjInfoCls.NotifyCodes.EC_PlmTableDlgUpdate,
				new PlmTableDlgUpdateEventArg(
					m_ProjInfo, 
					nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIoso, 
					PlmTableModes.PlmTableDone,
					null,
					onlyIfVisible
				)
			);
		}

		/// <summary>
		/// Store the specified value to your DirtyFlag.
		/// </summary>
		/// <param name="bIsDirty"></param>
		protected void SetDirty(bool bIsDirty)
		{
			// Only stores the flag. Reload clears it once the tree and grids are rebuilt.
			m_bIsDirty = bIsDirty;
		}
		protected void SetNodeSelecting(bool bNodeSelecting)
		{
			// While this flag is true, ProjInfoChangedInternal does nothing unless it is called
			// with its ignore flag.
			m_bNodeSelecting = bNodeSelecting;
		}


		/// <summary>
		/// Keeps the desired Pareto count control consistent with the project's desired output
		/// parameters. With fewer than two of them, the value is forced to 1 and the control is
		/// disabled.
		/// </summary>
		protected void UpdateElems()
		{
			// Only desOutParams is read below; the other sorted collections are required by
			// GetSortedParams' signature.
			nmCollection inParams, outParams, desOutParams, synParams;	// temporary parameters
			nmProjInfoCls.GetSortedParams( m_ProjInfo, 
				out inParams, out outParams, 
				out desOutParams, out synParams );

			if ( desOutParams.Count < 2 && nudAlgDesiredParetoNum.Value != 1 )
			{
				// The Minimum is lowered first because NumericUpDown rejects a Value below its
				// Minimum, so setting 1 would fail while Minimum is above 1.
				if ( nudAlgDesiredParetoNum.Minimum > 1 )
					nudAlgDesiredParetoNum.Minimum = 1;
				nudAlgDesiredParetoNum.Value = 1;
			}

			// The control is enabled only with two or more desired output parameters. With one or
			// none it stays fixed at 1.
			nudAlgDesiredParetoNum.Enabled = ( desOutParams.Count > 1 );
		}


		/// <summary>
		/// Refreshes the controls, marks the project info dirty and raises both change events, in
		/// that order. Passing true forces this even while a node selection is in progress.
		/// </summary>
		protected void ProjInfoChangedInternal(bool bIgnoreNodeSelectingFlag)
		{
			if (bIgnoreNodeSelectingFlag || !m_bNodeSelecting)
			{
				UpdateElems();
				nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.DFProjInfo;
				FireProjInfoChanged();
				FireProjViewChanged(this);
			}
		}
		// Summary:  
		//     Occurs in some complex situations when a control wants to alter state of some other 
		//     controls.
		public event OnControlMessageEvent OnControlMessage;
		/// <summary>
		/// Does nothing when there are no subscribers. Otherwise the handlers get this control, the
		/// code and the argument through MTDelegate.Invoke.
		/// </summary>
		protected virtual void RaiseOnControlMessage(iosoControlMessage code, object arg) 
		{ 
			if (OnControlMessage != null) 
				nmShared.MTDelegate.Invoke(OnControlMessage, new object[] { this, code, arg }); 
		}

		/// <summary>
		/// Leaves the root node as the tree's only node, which TvNodeGetRoot later reads as
		/// Nodes[0].
		/// </summary>
		protected void tvInit()
		{
			trvMain.Nodes.Clear();
			trvMain.Nodes.Add(csRootTasks);
		}


		/// <summary>
		/// Rebuilds the task tree from the project, restores the previous task selection and its
		/// initial points, syncs the split between the initial point and protocol grids, recreates
		/// the parameter arrows and clears the dirty flag. Any exception stops the rebuild
		/// silently. The finally block always ends the tree update and clears m_bLoading.
		/// </summary>
		protected void Reload()
		{
			SharedLog.AddToLog("nmTaskSettingsCtl.Reload");
			m_bLoading = true;
			try
			{
				trvMain.BeginUpdate();
				// The selected task index is read before the tree is cleared and applied again
				// after the task nodes are re-added; it is -1 when there is no project.
				int iSelectedTask = ( null == m_ProjInfo ) ? -1 : m_ProjInfo.Tasks.Selected;
				// Node selecting is set around the tree reset, so ProjInfoChangedInternal calls
				// made meanwhile without the ignore flag do nothing.
				SetNodeSelecting(true);
				tvInit();
				SetNodeSelecting(false);

				if (null != m_ProjInfo)
				{
					m_ProjInfo.SynchronizeModels();

					TreeNode nd = TvNodeGetRoot();
					foreach (nmTaskInfo nmti in m_ProjInfo.Tasks)
					{
						// A task whose name matches an earlier one ignoring case gets no node of
						// its own.
						TvNodeAddChildUnique(trvMain, nd, nmti.Name);
					}
					SelectedTaskIndex = iSelectedTask;
					VisibleInitialPoints(SelectedTask);
				}
				// orright, let's work with the grids each time we need
				grdsProtGridSplitSync(grdsInitialPoints.InParamsGrid, grdsProtocol.InParamsGrid);
				grdsProtGridSplitSync(grdsInitialPoints.OutParamsGrid, grdsProtocol.OutParamsGrid);
				ParamArrowsRecreate(true);
				SetDirty(false);
			}
			catch (Exception){}
			finally 
			{
				trvMain.EndUpdate();
				m_bLoading = false;
			}
		}

		/// <summary>
		/// Relies on tvInit having made the root the first top-level node; an empty tree would make
		/// this index fail.
		/// </summary>
		protected TreeNode TvNodeGetRoot()
		{
			return trvMain.Nodes[0];
		}

		/// <summary>
		/// Any node without a parent counts as the root.
		/// </summary>
		protected bool TvNodeIsRoot(TreeNode nd)
		{
			return (nd.Parent == null);
		}

		/// <summary>
		/// Adds a child named by the template plus the first number suffix not yet in use,
		/// comparing names ignoring case. Each pass over the children either finds the current
		/// candidate and moves to the next number, or finds nothing and ends the loop. For example,
		/// template "Task" with children "Task1" and "TASK2" tries 1, then 2, then 3, and adds
		/// "Task3".
		/// </summary>
		protected TreeNode TvNodeAddChild(TreeView tv, TreeNode ndParent, string sTextTemplate)
		{
			int ixa = 1;
			int ixa_prev = 0;

			string sNameToSearch = sTextTemplate.ToUpper();
			// The loop ends after a full pass over the children leaves ixa unchanged.
			while (ixa_prev != ixa)
			{
				ixa_prev = ixa;
				string sTextToSearch = sNameToSearch + ixa.ToString();

				foreach (TreeNode nd in ndParent.Nodes)
				{
					if (sTextToSearch.Equals(nd.Text.ToUpper()))
					{
						ixa++;
						break;
					}
				}
			}
			TreeNode ndNew = ndParent.Nodes.Add(sTextTemplate + ixa.ToString());
			ndParent.Expand();
			return ndNew;
		}

		/// <summary>
		/// Returns null when a child with the same text ignoring case already exists. TaskAdd takes
		/// this null as the duplicate signal.
		/// </summary>
		protected TreeNode TvNodeAddChildUnique(TreeView tv, TreeNode ndParent, string sText)
		{
			string sNameToSearch = sText.ToUpper();
			foreach (TreeNode nd in ndParent.Nodes)
			{
				if (sNameToSearch.Equals(nd.Text.ToUpper()))
				{
					return null;
				}
			}
			TreeNode ndNew = ndParent.Nodes.Add(sText);
			ndParent.Expand();
			return ndNew;
		}

		/// <summary>
		/// The root is never removed. Selection moves to the next sibling, or else to the previous
		/// sibling, or else to the parent.
		/// </summary>
		protected void TvNodeRemove(TreeView tv, TreeNode nd)
		{
			if (TvNodeIsRoot(nd))
				return;

			// The next node to select is chosen before removal, while the node's siblings and
			// parent can still be read.
			TreeNode ndNextFocused = ( null != nd.NextNode ) ? nd.NextNode : (( null != nd.PrevNode ) ? nd.PrevNode : nd.Parent);

			tv.Nodes.Remove(nd);

			tv.SelectedNode = ndNextFocused;
		}

		/// <summary>
		/// Returns null for a null node or when there is no project. The root stands for the task
		/// currently selected. Any other node is looked up by its text, so node text must match the
		/// task name.
		/// </summary>
		private nmTaskInfo TvNodeToTaskInfo(TreeNode nd)
		{
			if (nd == null || null == m_ProjInfo)
				return null;

			if (TvNodeIsRoot(nd))
				return SelectedTask;

			return m_ProjInfo.Tasks[nd.Text];
		}

		/// <summary>
		/// Asks for a new task name and description. A name that is already taken can be added with
		/// a number suffix after confirmation. The task is created under the final node text and
		/// gets the default algorithm settings and significance.
		/// </summary>
		protected void TaskAdd(TreeNode nd)
		{
			if ( null == m_ProjInfo )
				return;

			using (dlgTaskNew dlg = new dlgTaskNew())
			{
				dlg.Text = nmMUI.nmMUISupport.nmTaskSettingCtldlgText;//"Make a new task";
				dlg.TaskName = nmMUI.nmMUISupport.nmTaskSettingCtldlgTaskName;//"New task";
				dlg.TaskDescription = nmMUI.nmMUISupport.nmTaskSettingCtldlgTaskDescription;
				if (DialogResult.OK != dlg.ShowDialog(this))
					return;
				// Checked against the tree, not the task list, so the duplicate check depends on
				// the tree mirroring the project's tasks.
				TreeNode ndLeaf = TvNodeAddChildUnique(trvMain, nd, dlg.TaskName);
				if (ndLeaf == null)
				{
					DialogResult resa = nmMessageBox.Show(
						this,
						string.Format(nmMUI.nmMUISupport.nmTaskSettingCtlTaskAddTaskAlreadyExistsTextMsg, dlg.TaskName)/*"Task already exists. We will add a task name with the incremented second name part"*/,
						nmMUI.nmMUISupport.nmTaskSettingCtlTaskAddTaskAlreadyExistsCaptionMsg,/*"Attention, please!"*/
						MessageBoxButtons.OKCancel,
						MessageBoxIcon.Question);
					if (DialogResult.Cancel == resa)
						return;
					// After OK, the numbered node is added and the user is shown the name actually
					// used. Cancel returns before any node or task is created.
					ndLeaf = TvNodeAddChild(trvMain, nd, dlg.TaskName);
					dlg.TaskName = ndLeaf.Text;
					resa = nmMessageBox.Show(
						this,
						string.Format(nmMUI.nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedTextMsg, ndLeaf.Text)/*Task is added to your project under the name:\n" + ndLeaf.Text*/,
						nmMUI.nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg,/*"Attention, please!"*/
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
				}

				// The task is created from the node text, not the dialog text, so the tree lookup
				// by name finds it.
				nmTaskInfo nmti = m_ProjInfo.CreateNewTask(ndLeaf.Text, dlg.TaskDescription);
				
				trvMain.SelectedNode = ndLeaf;
				SetAlgorithmSettings( nmti, true );
				SetAlgorithmSignificance( nmti, true );
 			}
			// Reached only after a task was created; every cancel path returns earlier.
			ProjInfoChangedInternal(false);
		}

		/// <summary>
		/// Edits a task's name and description, showing the dialog again until the name is
		/// acceptable or the user cancels. A name is acceptable if it differs only in case from the
		/// current one, or if no other task has it ignoring case and renaming the task's safe files
		/// folder succeeds.
		/// </summary>
		protected void TaskProperties(TreeNode nd)
		{
			if (!ShowTaskModifyDialogIfNeed())
				return;

			using (dlgTaskNew dlg = new dlgTaskNew())
			{
				// For the root node this resolves to the currently selected task.
				nmTaskInfo nmti = TvNodeToTaskInfo(nd);
				dlg.Text = nmMUI.nmMUISupport.nmTaskSettingCtlPropdlgText;//"Task properties";
				dlg.TaskName = nmti.Name;
				dlg.TaskDescription = nmti.Description;
				bool bIsCorrectName = false;
				while (!bIsCorrectName)
				{
					if (DialogResult.OK != dlg.ShowDialog(this))
						return;
					// A name equal to the current one ignoring case leaves the loop at once. A
					// change in case only is applied without the duplicate check or the folder
					// rename.
					if (dlg.TaskName.Equals(nmti.Name, StringComparison.InvariantCultureIgnoreCase))
						break;
					bIsCorrectName = true;

					string sName = dlg.TaskName.ToUpper();

					foreach (nmTaskInfo nmt in m_ProjInfo.Tasks)
					{
						if (nmt != nmti && nmt.Name.ToUpper().Equals(sName))
						{
							nmMessageBox.Show(
								this,
								string.Format(nmMUI.nmMUISupport.nmTaskSettingCtlTaskPropertiesTaskAlreadyExistsTextMsg, nmt.Name)/*"Task already exists. Please, select different name.\nActual task name: " + nmt.Name*/,
								nmMUI.nmMUISupport.nmTaskSettingCtlTaskPropertiesTaskAlreadyExistsCaptionMsg,/*"Attention, please!"*/
								MessageBoxButtons.OK,
								MessageBoxIcon.Hand);
							bIsCorrectName = false;
							break;
						}
					}
					// The rename result decides the loop. False shows the dialog again with the
					// user's entered values.
					if (bIsCorrectName)
						bIsCorrectName = nmModelSafeFileInfo.RenameSafeFilesFolder(nmti, dlg.TaskName);
				}
				// Name, description and node text change only after the loop accepts the name, so
				// the tree lookup by name stays consistent.
				nmti.Description = dlg.TaskDescription;
				nmti.Name = dlg.TaskName;
				nd.Text = dlg.TaskName;
				ProjInfoChangedInternal(false);
				// Calls the tab selection handler directly for the current tab after the change.
				tabMain_SelectedIndexChanged(tabMain, null);
			}
		}

		private void TaskRemoveFromProjInfo(nmTaskInfo nmti)
		{
			m_ProjInfo.TaskRemove(nmti);
		}
		/// <summary>
		/// Deletes the task behind the node after confirmation. The order of steps is: remove the
		/// task from the project, synchronize the protocol, remove the tree node, which moves the
		/// selection, then reset the current grid and raise the change events.
		/// </summary>
		protected void TaskRemove(TreeNode nd)
		{
			nmTaskInfo nmti = TvNodeToTaskInfo(nd);
			if (nmti == null) return;

			DialogResult dr = nmMessageBox.Show(
				this,
				string.Format(nmMUI.nmMUISupport.nmTaskSettingCtlTaskRemoveDeleteTaskTextMsg, nmti.Name)/*"Delete task\n" + nmti.Name + "?"*/,
				nmMUI.nmMUISupport.nmTaskSettingCtlTaskRemoveDeleteTaskCaptionMsg,/*"Delete task?"*/
				MessageBoxButtons.OKCancel,
				MessageBoxIcon.Question);
			if (DialogResult.Cancel == dr)
				return;
			
			TaskRemoveFromProjInfo(nmti);
			m_ProjInfo.SynchronizeProtocol();
			TvNodeRemove(trvMain, nd);
			SetCurrentGrid();
			ProjInfoChangedInternal(false);
		}

		/// <summary>
		/// Builds the input parameter grid's header row and column layout from the selected task's
		/// stored settings. A null settings object is created first. A stored layout shorter than 8
		/// columns is discarded and rebuilt with defaults, and an 8-column layout is upgraded to 9.
		/// The type editor, its icon and the bold name font are applied on every call.
		/// </summary>
		protected void grdInputSetColumns()
		{
			grdInput.Clear();
			// The captions are assigned by column index, not in array order, so slot 5 holds the
			// format caption and slot 4 the model caption.
			object[,] NameArr = new object[1,9];
			NameArr[0,0] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Number;//"№ in";
			NameArr[0,1] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_ID;//"ID";
			NameArr[0,4] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Model;//"Model";
			NameArr[0,2] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Name;//"Name";
			NameArr[0,3] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Desc;//"Description";
			NameArr[0,6] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Type;//"Type";
			NameArr[0,7] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Definition;//"Definition";
			NameArr[0,5] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Format;//"FMT";
			NameArr[0,8] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_InitVal;//"Init. value";
			grdInput.ValueArr = NameArr;

			if (null == SelectedTask.GridSettings)
				SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();

			if (null != SelectedTask.GridSettings.InParams.ColumnArr && SelectedTask.GridSettings.InParams.ColumnArr.Length < 8)
				SelectedTask.GridSettings.InParams.ColumnArr = null;

			if (null == SelectedTask.GridSettings.InParams.ColumnArr)
			{
				// The default layout has nine columns, all read-only except Type, which is edited
				// through the combo box attached below.
				nmGridColumnInfo[] g = new nmGridColumnInfo[9];
				for (int i = 0; i < 9; i++)
					g[i] = new nmGridColumnInfo(false);
				g[(int)ciColInIndex.ciColInIndex_Id].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_Id].Format = "F0";
				g[(int)ciColInIndex.ciColInIndex_Name].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_Name].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_Model].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_Model].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_Type].ReadOnly = false;
				g[(int)ciColInIndex.ciColInIndex_Type].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_Definition].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_Definition].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_Description].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_Description].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_Description].TextAlign = nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER;
				g[(int)ciColInIndex.ciColInIndex_Format].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_Format].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_FormatInProtocol].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_FormatInProtocol].Format = "G";
				g[(int)ciColInIndex.ciColInIndex_InitVal].ReadOnly = true;
				g[(int)ciColInIndex.ciColInIndex_InitVal].Format = "G";
				SelectedTask.GridSettings.InParams.ColumnArr = g;
			}
			else if (8 == SelectedTask.GridSettings.InParams.ColumnArr.Length)
			{
				// add formatstr to Input params,
				System.Collections.Generic.List<nmGridColumnInfo> lst = new System.Collections.Generic.List<nmGridColumnInfo>(SelectedTask.GridSettings.InParams.ColumnArr);
				// The extra ninth column is cloned from the Description column, then forced to
				// left-centered text and read-only.
				nmGridColumnInfo nmgc = new nmGridColumnInfo(false);
				nmgc = SelectedTask.GridSettings.InParams.ColumnArr[(int)ciColInIndex.ciColInIndex_Description].CreateCopy();
				nmgc.TextAlign = nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER;
				nmgc.ReadOnly = true;
				lst.Add(nmgc);
				SelectedTask.GridSettings.InParams.ColumnArr = lst.ToArray();
			}

			InitCmbInEditor();
			// The editor is attached on every call, including for layouts loaded from stored
			// settings.
			SelectedTask.GridSettings.InParams.ColumnArr[(int)ciColInIndex.ciColInIndex_Type].Editor = cmbInType;

			nmGridColumnInfo[] ColumnArr = SelectedTask.GridSettings.InParams.ColumnArr;
			ColumnArr[(int)ciColInIndex.ciColInIndex_Type].PicIndex = (int)ciGridIcons.ciGridIcons_CheckedWhiteUncheckedGray;
			ColumnArr[(int)ciColInIndex.ciColInIndex_Type].TextAlign = (nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER);

			// Builds a bold Font from the column's current font each time the columns are set.
			ColumnArr[(int)ciColInIndex.ciColInIndex_Name].Font = new Font(ColumnArr[(int)ciColInIndex.ciColInIndex_Name].Font, FontStyle.Bold);
			grdInput.ColumnArr = ColumnArr;
		}

		/// <summary>
		/// Creates the input type combo once, adds it to this control's Controls collection and
		/// fills two fixed items. DropDownList limits entries to those items.
		/// </summary>
		private void InitCmbInEditor()
		{
			if ( null == cmbInType )
			{
				cmbInType = new nmComboBoxEditor();
				this.Controls.Add(cmbInType);

				cmbInType.Items.AddRange(new string[]{
														 nmMUI.nmMUISupport.nmTaskSettingCtlInitCmbInEditorDependent/*"Dependent (f)"*/, 
														 nmMUI.nmMUISupport.nmTaskSettingCtlInitCmbInEditorIndependent/*"Independent (i)"*/});
				cmbInType.DropDownStyle = ComboBoxStyle.DropDownList;
			}
		}

		/// <summary>
		/// Same pattern as the input grid, with nine output columns, except that any stored layout
		/// with fewer than nine columns is discarded and rebuilt. Objective and Type are the
		/// editable columns and get combo editors and icons.
		/// </summary>
		protected void grdOutputSetColumns()
		{
			grdOutput.Clear();
			object[,] NameArr = new object[1,9];
			NameArr[0,0] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Number;//"№ out";
			NameArr[0,1] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_ID;//"ID";
			NameArr[0,4] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Model;//"Model";
			NameArr[0,2] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Name;//"Name";
			NameArr[0,3] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Desc;//"Description";
			NameArr[0,5] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Objective;//"Objective";
			NameArr[0,6] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Type;//"Type";
			NameArr[0,7] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Constraint;//"Constraint";
            NameArr[0, 8] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColInIndex_InitVal;//Init. value
			grdOutput.ValueArr = NameArr;

			if (null == SelectedTask.GridSettings)
				SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();

			if (null != SelectedTask.GridSettings.OutParams.ColumnArr && SelectedTask.GridSettings.OutParams.ColumnArr.Length < 9)
				SelectedTask.GridSettings.OutParams.ColumnArr = null;

			if (null == SelectedTask.GridSettings.OutParams.ColumnArr)
			{
				nmGridColumnInfo[] g = new nmGridColumnInfo[9];
				for (int i = 0; i < 9; i++)
					g[i] = new nmGridColumnInfo(false);
				// Every default column is read-only except Objective and Type.
				g[(int)ciColOutIndex.ciColOutIndex_Index].ReadOnly = true;
				g[(int)ciColOutIndex.ciColOutIndex_Id].ReadOnly = true;
				g[(int)ciColOutIndex.ciColOutIndex_Name].ReadOnly = true;
				g[(int)ciColOutIndex.ciColOutIndex_Model].ReadOnly = true;
				g[(int)ciColOutIndex.ciColOutIndex_Description].ReadOnly = true;
				g[(int)ciColOutIndex.ciColOutIndex_Description].TextAlign = nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER;
				g[(int)ciColOutIndex.ciColOutIndex_Objective].ReadOnly = false;
				g[(int)ciColOutIndex.ciColOutIndex_Type].ReadOnly = false;
				g[(int)ciColOutIndex.ciColOutIndex_Constraint].ReadOnly = true;
				g[(int)ciColOutIndex.ciColOutIndex_InitVal].ReadOnly = true;

				g[(int)ciColOutIndex.ciColOutIndex_Index].Format = "F0";
				g[(int)ciColOutIndex.ciColOutIndex_Id].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_Name].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_Model].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_Description].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_Objective].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_Type].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_Constraint].Format = "G";
				g[(int)ciColOutIndex.ciColOutIndex_InitVal].Format = "G";

				SelectedTask.GridSettings.OutParams.ColumnArr = g;
			}
			else if (8 == SelectedTask.GridSettings.OutParams.ColumnArr.Length)
			{
				// add formatstr to Output params,
				System.Collections.Generic.List<nmGridColumnInfo> lst = new System.Collections.Generic.List<nmGridColumnInfo>(SelectedTask.GridSettings.OutParams.ColumnArr);
				nmGridColumnInfo nmgc = new nmGridColumnInfo(false);
				nmgc = SelectedTask.GridSettings.OutParams.ColumnArr[(int)ciColOutIndex.ciColOutIndex_Description].CreateCopy();
				nmgc.TextAlign = nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER;
				nmgc.ReadOnly = true;
				lst.Add(nmgc);
				SelectedTask.GridSettings.OutParams.ColumnArr = lst.ToArray();
			}

			InitOutEditors();
			SelectedTask.GridSettings.OutParams.ColumnArr[(int)ciColOutIndex.ciColOutIndex_Objective].Editor = cmbOutObjective;
			SelectedTask.GridSettings.OutParams.ColumnArr[(int)ciColOutIndex.ciColOutIndex_Type].Editor = cmbOutType;
			nmGridColumnInfo[] ColumnArr = SelectedTask.GridSettings.OutParams.ColumnArr;
			ColumnArr[(int)ciColOutIndex.ciColOutIndex_Type].PicIndex = (int)ciGridIcons.ciGridIcons_CheckedWhiteUncheckedGray;
			ColumnArr[(int)ciColOutIndex.ciColOutIndex_Type].TextAlign = (nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER);
			ColumnArr[(int)ciColOutIndex.ciColOutIndex_Objective].PicIndex = (int)ciGridIcons.ciGridIcons_CheckedWhiteUncheckedGray;
			ColumnArr[(int)ciColOutIndex.ciColOutIndex_Objective].TextAlign = (nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER);
			ColumnArr[(int)ciColOutIndex.ciColOutIndex_Name].Font = new Font(ColumnArr[(int)ciColOutIndex.ciColOutIndex_Name].Font, FontStyle.Bold);
			grdOutput.ColumnArr = SelectedTask.GridSettings.OutParams.ColumnArr;
		}

		/// <summary>
		/// Creates each output combo the first time it is needed: the objective choice has three
		/// items and the limit type four. Both accept only listed items.
		/// </summary>
		private void InitOutEditors()
		{
			if ( null == cmbOutObjective )
			{
				cmbOutObjective = new nmComboBoxEditor();
				this.Controls.Add(cmbOutObjective);
				cmbOutObjective.Items.AddRange(new string[]{
															   nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled/*"Uncontrolled (-)"*/, 
															   nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsMaximized/*"Maximized (+)"*/, 
															   nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsMinimized/*"Minimized (~)"*/});
				cmbOutObjective.DropDownStyle = ComboBoxStyle.DropDownList;
			}

			if ( null == cmbOutType )
			{
				cmbOutType = new nmComboBoxEditor();
				this.Controls.Add(cmbOutType);

				cmbOutType.Items.AddRange(new string[]{
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsUnlimited/*"Unlimited (u)"*/, 
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsMaxLimited/*"Max limited (x)"*/, 
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsMinLimited/*"Min limited (m)"*/, 
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitOutEditorsMinMaxLimited/*"Min-Max limited (i)"*/});
				cmbOutType.DropDownStyle = ComboBoxStyle.DropDownList;
			}
		}

		/// <summary>
		/// Builds the synthetic parameter grid with eight columns. A stored layout is used without
		/// any length check. Name, Description, Objective and Type are editable; Objective and Type
		/// get combo editors. After InitGrid, the Definition column is moved to the grid position
		/// of the Objective column whenever its grid index differs from the Objective enum value.
		/// </summary>
		protected void grdSyntheticSetColumns()
		{
			grdSynthetic.Clear();
			object[,] NameArr = new object[1,8];
			NameArr[0,0] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Number;//"№ syn";
			NameArr[0,1] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_ID;//"ID";
			NameArr[0,2] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Name;//"Name";
			NameArr[0,3] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Desc;//"Description";
			NameArr[0,4] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Objective;//"Objective";
			NameArr[0,5] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Definition;//"Definition";
			NameArr[0,6] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Type;//"Type";
			NameArr[0,7] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Constraint;//"Constraint";
			grdSynthetic.ValueArr = NameArr;

			if (null == SelectedTask.GridSettings)
				SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();

			if (null == SelectedTask.GridSettings.SynParams.ColumnArr)
			{
				nmGridColumnInfo[] g = new nmGridColumnInfo[8];
				for (int i = 0; i < 8; i++)
					g[i] = new nmGridColumnInfo(false);
				g[(int)ciColSynIndex.ciColSynIndex_Index].ReadOnly = true;
				g[(int)ciColSynIndex.ciColSynIndex_Id].ReadOnly = true;
				g[(int)ciColSynIndex.ciColSynIndex_Name].ReadOnly = false;
				g[(int)ciColSynIndex.ciColSynIndex_Description].ReadOnly = false;
				g[(int)ciColSynIndex.ciColSynIndex_Objective].ReadOnly = false;
				g[(int)ciColSynIndex.ciColSynIndex_Definition].ReadOnly = true;
				g[(int)ciColSynIndex.ciColSynIndex_Type].ReadOnly = false;
				g[(int)ciColSynIndex.ciColSynIndex_Constraint].ReadOnly = true;

				g[(int)ciColSynIndex.ciColSynIndex_Index].Format = "F0";
				g[(int)ciColSynIndex.ciColSynIndex_Id].Format = "G";
				g[(int)ciColSynIndex.ciColSynIndex_Name].Format = "G";
				g[(int)ciColSynIndex.ciColSynIndex_Description].Format = "G";
				g[(int)ciColSynIndex.ciColSynIndex_Objective].Format = "G";
				g[(int)ciColSynIndex.ciColSynIndex_Definition].Format = "G";
				g[(int)ciColSynIndex.ciColSynIndex_Type].Format = "G";
				g[(int)ciColSynIndex.ciColSynIndex_Constraint].Format = "G";
				InitSynEditors();
				g[(int)ciColSynIndex.ciColSynIndex_Objective].Editor = cmbSynObjective;
				g[(int)ciColSynIndex.ciColSynIndex_Type].Editor = cmbSynType;

				SelectedTask.GridSettings.SynParams.ColumnArr = g;
			}
			else
			{
				// Stored layouts get the editors attached again, since the combos belong to this
				// control instance.
				InitSynEditors();
				SelectedTask.GridSettings.SynParams.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Objective].Editor = cmbSynObjective;
				SelectedTask.GridSettings.SynParams.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Type].Editor = cmbSynType;
			}

			nmGridColumnInfo[] ColumnArr = SelectedTask.GridSettings.SynParams.ColumnArr;
			ColumnArr[(int)ciColSynIndex.ciColSynIndex_Objective].PicIndex = (int)ciGridIcons.ciGridIcons_CheckedWhiteUncheckedGray;
			ColumnArr[(int)ciColSynIndex.ciColSynIndex_Objective].TextAlign = (nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER);
			ColumnArr[(int)ciColSynIndex.ciColSynIndex_Type].PicIndex = (int)ciGridIcons.ciGridIcons_CheckedWhiteUncheckedGray;
			ColumnArr[(int)ciColSynIndex.ciColSynIndex_Type].TextAlign = (nmGridAlingnment.TA_LEFT | nmGridAlingnment.TA_CENTER);
			ColumnArr[(int)ciColSynIndex.ciColSynIndex_Name].Font = new Font(ColumnArr[(int)ciColSynIndex.ciColSynIndex_Name].Font, FontStyle.Bold);

			grdSynthetic.ColumnArr = ColumnArr;
			// InitGrid runs before the GridIndex values are compared and moved below.
			grdSynthetic.InitGrid();
			if (grdSynthetic.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Definition].GridIndex != (int)ciColSynIndex.ciColSynIndex_Objective)
				grdSynthetic.MoveColumn(grdSynthetic.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Definition].GridIndex, grdSynthetic.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Objective].GridIndex);
		}

		/// <summary>
		/// Creates the synthetic objective and type combos once, with the same item lists and order
		/// as the output editors.
		/// </summary>
		private void InitSynEditors()
		{
			if ( null == cmbSynObjective )
			{
				cmbSynObjective = new nmComboBoxEditor();
				this.Controls.Add(cmbSynObjective);
				cmbSynObjective.Items.AddRange(new string[]{
															   nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsUncontrolled/*"Uncontrolled (-)"*/, 
															   nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsMaximized/*"Maximized (+)"*/, 
															   nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsMinimized/*"Minimized (~)"*/});
				cmbSynObjective.DropDownStyle = ComboBoxStyle.DropDownList;
			}

			if ( null == cmbSynType )
			{
				cmbSynType = new nmComboBoxEditor();
				this.Controls.Add(cmbSynType);

				cmbSynType.Items.AddRange(new string[]{
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsUnlimited/*"Unlimited (u)"*/, 
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsMaxLimited/*"Max limited (x)"*/, 
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsMinLimited/*"Min limited (m)"*/, 
														  nmMUI.nmMUISupport.nmTaskSettingCtlInitSynEditorsMinMaxLimited/*"Min-Max limited (i)"*/});
				cmbSynType.DropDownStyle = ComboBoxStyle.DropDownList;
			}
		}

		/// <summary>
		/// Sets three captions for the significance grid. A missing stored layout is replaced by
		/// eight column infos in which only the index, name and significance entries are
		/// configured, all read-only.
		/// </summary>
		protected void grdAlgSignificanceSetColumns()
		{
			nmGridCtl grd = grdAlgSignificance;
			grd.Clear();
			object[,] NameArr = new object[1, 3];
			NameArr[0,0] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdAlgSignificanceSetColumnsciColAlgSignIndex_Number;//"№ focus";
			NameArr[0,1] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdAlgSignificanceSetColumnsciColAlgSignIndex_Name;//"Name";
			NameArr[0,2] = nmMUI.nmMUISupport.nmTaskSettingCtlgrdAlgSignificanceSetColumnsciColAlgSignIndex_Significance;//"Significance";
			grd.ValueArr = NameArr;

			if (null == SelectedTask.GridSettings)
				SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();

			if (null == SelectedTask.GridSettings.AlgSignificance.ColumnArr)
			{
				nmGridColumnInfo[] AG = new nmGridColumnInfo[8];
				for (int i = 0; i < 8; i++)
					AG[i] = new nmGridColumnInfo(false);
				AG[(int)ciColAlgSignIndex.ciColAlgSignIndex_Index].ReadOnly = true;
				AG[(int)ciColAlgSignIndex.ciColAlgSignIndex_Name].ReadOnly = true;
				AG[(int)ciColAlgSignIndex.ciColAlgSignIndex_Signif].ReadOnly = true;
				AG[(int)ciColAlgSignIndex.ciColAlgSignIndex_Index].Format = "F0";
				AG[(int)ciColAlgSignIndex.ciColAlgSignIndex_Name].Format = "G";
				AG[(int)ciColAlgSignIndex.ciColAlgSignIndex_Signif].Format = "G";

				SelectedTask.GridSettings.AlgSignificance.ColumnArr = AG;
			}
			grd.ColumnArr = SelectedTask.GridSettings.AlgSignificance.ColumnArr;
		}

		/// <summary>
		/// Clamps the task's Pareto point number and returns the task's objective count, or 1 if
		/// there are none. For example, a stored 0 with 3 objectives becomes 1, then 20, stays 20,
		/// and 3 is returned. A stored 5 with 8 objectives becomes 8 and 8 is returned. With 0
		/// objectives the number stays at least 1 and 1 is returned.
		/// </summary>
		protected long SetDesiredParetoNum( nmTaskInfo nmti )
		{
			if ( nmti.ParetoPointNumber <= 0 )
				nmti.ParetoPointNumber = 1;

			int outParamsCount = nmProjInfoCls.CalcTaskObjectives( m_ProjInfo, nmti );

			// if it is 1 set it to default
			if ( nmti.ParetoPointNumber == 1 && outParamsCount > 1 )
				nmti.ParetoPointNumber = 20;

			// not to be reduced AGCS engine below number of objectives
			if ( outParamsCount > nmti.ParetoPointNumber )
				nmti.ParetoPointNumber = outParamsCount;

			// The return value is the objective count, not the Pareto point number just stored.
			return (outParamsCount > 0) ? outParamsCount : 1;
		}
	}
}
