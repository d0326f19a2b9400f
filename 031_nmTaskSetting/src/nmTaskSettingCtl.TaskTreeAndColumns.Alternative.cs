/*
 * Manages the task tree and the column layouts of the parameter grids for a task-settings user
 * control. The tree has one root node whose children are task names. Reload rebuilds the tree from
 * m_ProjInfo.Tasks. TaskAdd, TaskProperties and TaskRemove keep the tree nodes and the project's
 * task list in step, then call ProjInfoChangedInternal to flag the project as changed by data and
 * raise change notifications. The grd*SetColumns methods write a header row, build or repair the
 * column-info arrays stored in the selected task's GridSettings, attach combo-box editors created
 * on first use, and hand the arrays to the grids. m_bNodeSelecting suppresses change notifications
 * while the tree is rebuilt.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using nmGrid;
using nmGridEditors;
using nmGridProtocol;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmTaskSetting
{
    public partial class nmTaskSettingCtl : UserControl, IDetailControl
    {
        /// <summary> Handler for customer messages from control
        /// </summary>
        public event OnControlMessageEvent OnControlMessage;
        /// <summary> Fires the OnControlMessage event
        /// </summary>
        /// <param name="arg"></param>
        protected virtual void RaiseOnControlMessage(iosoControlMessage code, object arg)
        {
            // Does nothing when no handler is subscribed; otherwise the handlers receive this
            // control, the message code and the argument, in that order.
            if (OnControlMessage != null) MTDelegate.Invoke(OnControlMessage, new object[] { this, code, arg });
        }

        /// <summary>
        /// If the dialog is open, updates its data
        /// </summary>
        /// <param name="onlyIfVisible">Update the dialog only if it is visible</param>        
        public void PlmTableDlgUpdate(bool onlyIfVisible)
        {
            // Reaches the dialog through its static ActiveDialog, so this control keeps no
            // reference to it; it passes the current project, a caption string and the TRM_ISOSO
            // table mode.
            nmProjSettings.plm.PlmTableDlg.ActiveDialog.UpdateData(m_ProjInfo, nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIoso, nmProjInfo.PlmTableModes.TRM_ISOSO,
                null, onlyIfVisible);
        }

        protected void SetDirty(bool bIsDirty)
        {
            // Reload clears this flag after a full rebuild, so a freshly loaded project starts out
            // clean.
            m_bIsDirty = bIsDirty;
        }

        protected void SetNodeSelecting(bool bNodeSelecting)
        {
            // While this is true, ProjInfoChangedInternal skips its notifications unless the
            // caller passes bIgnoreNodeSelectingFlag.
            m_bNodeSelecting = bNodeSelecting;
        }

        /// <summary>
        /// Keeps the desired Pareto point spinner consistent with the project's objectives. Only
        /// the objectives collection from GetSortedParams is used; the input, output and synthetic
        /// collections are ignored here.
        /// </summary>
        protected void UpdateElems()
        {
            nmProjInfo.nmProjInfoCls.GetSortedParams(m_ProjInfo, out
                nmCollection coll_in,
                out nmCollection coll_out,
                out nmCollection coll_obj,
                out nmCollection coll_syn
                );
            // With fewer than two objectives the count is forced to 1. The check on Value avoids a
            // redundant assignment when it is already 1.
            if (coll_obj.Count < 2 && nudAlgDesiredParetoNum.Value != 1)
            {
                // Minimum is lowered first because NumericUpDown throws
                // ArgumentOutOfRangeException when Value is set below Minimum. Example: Minimum 2,
                // Value 20, one objective gives Minimum 1, then Value 1.
                if (nudAlgDesiredParetoNum.Minimum > 1) nudAlgDesiredParetoNum.Minimum = 1;
                nudAlgDesiredParetoNum.Value = 1;
            }
            // The spinner is editable only with two or more objectives. With three objectives it
            // is enabled and its value is left alone.
            nudAlgDesiredParetoNum.Enabled = coll_obj.Count > 1;
        }

        protected void ProjInfoChangedInternal(bool bIgnoreNodeSelectingFlag)
        {
            // Notifications go out when the caller overrides the flag or when no tree rebuild is
            // in progress.
            if (bIgnoreNodeSelectingFlag || !m_bNodeSelecting)
            {
                // UpdateElems runs before the events, so the Pareto spinner already matches the
                // new objective set when listeners react.
                UpdateElems();
                // The OR keeps any dirty flags already set and adds ByData.
                nmProjInfo.nmProjInfoCls.Dirty |= nmProjInfo.nmProjInfoCls.DirtyFlags.ByData;
                FireProjInfoChanged();
                FireProjViewChanged(this);
            }
        }

        /// <summary>
        /// Initializing TreeView
        /// </summary>
        protected void tvInit()
        {
            // Leaves exactly one top-level node, the root, whose text comes from csRootTasks.
            // TvNodeGetRoot depends on this because it reads Nodes[0].
            trvMain.Nodes.Clear();
            trvMain.Nodes.Add(csRootTasks);
        }

        /// <summary>
        /// Reloads the task tree and the grids from the project
        /// </summary>
        protected void Reload()
        {
            // Writes an entry to the shared log each time the tree is rebuilt.
            SharedLog.AddToLog("nmTaskSettingsCtl.Reload");
            // Set for the whole rebuild. The finally block clears it even if an exception occurs.
            m_bLoading = true;
            try
            {
                // Suspends tree repainting while nodes are cleared and re-added. It is paired with
                // EndUpdate in the finally block.
                trvMain.BeginUpdate();

                // The selected task index is captured before the tree is cleared so it can be
                // restored afterwards; -1 stands for no project.
                int prev_seledcted_task = m_ProjInfo == null ? -1 : m_ProjInfo.Tasks.Selected;
                // Clearing and re-adding the root is wrapped in the node-selecting flag, so any
                // ProjInfoChangedInternal call made during that window sends no notifications.
                SetNodeSelecting(true);
                tvInit();
                SetNodeSelecting(false);
                if (m_ProjInfo != null)
                {
                    // multiobject variables are expanded in the models only temporarily
                    m_ProjInfo.SynchronizeModels();

                    TreeNode ndRoot = TvNodeGetRoot();
                    // Adds one child per task. Because TvNodeAddChildUnique compares names
                    // ignoring case, tasks whose names differ only in case yield a single node.
                    foreach (nmTaskInfo nmti in m_ProjInfo.Tasks)
                    {
                        TvNodeAddChildUnique(trvMain, ndRoot, nmti.Name);
                    }
                    // Restores the task index captured before the tree was cleared.
                    SelectedTaskIndex = prev_seledcted_task;
                    VisibleInitialPoints(m_ProjInfo.Tasks.SelectedTask);
                }
                // These grid sync calls and the arrow rebuild run even when there is no project.
                grdsProtGridSplitSync(grdsInitialPoints.InParamsGrid, grdsProtocol.InParamsGrid);
                grdsProtGridSplitSync(grdsInitialPoints.OutParamsGrid, grdsProtocol.OutParamsGrid);
                ParamArrowsRecreate(true);
                // The rebuilt state matches the project, so the control is marked clean.
                SetDirty(false);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Always runs, so tree repainting resumes and m_bLoading is cleared even when the
                // rebuild throws. Exceptions are caught above and not rethrown.
                trvMain.EndUpdate();
                m_bLoading = false;
            }
        }
        /// <summary>
        /// Get the root node of the tree
        /// </summary>
        /// <returns>Root node</returns>
        protected TreeNode TvNodeGetRoot()
        {
            // Assumes tvInit has run; on an empty tree this indexer throws.
            return trvMain.Nodes[0];
        }
        /// <summary>
        /// Checks the node for root 
        /// </summary>
        /// <param name="nd">Node</param>
        /// <returns>Is a node root</returns>
        protected bool TvNodeIsRoot(TreeNode nd)
        {
            // Any node without a parent counts as root. In this tree only the csRootTasks node has
            // no parent.
            return (nd.Parent == null);
        }
        /// <summary>
        /// Add a child node for the parent node
        /// </summary>
        /// <param name="tv">TreeView</param>
        /// <param name="ndParent">Parent node</param>
        /// <param name="sTextTemplate">Template name of the new node</param>
        /// <returns>Added node</returns>
        protected TreeNode TvNodeAddChild(TreeView tv, TreeNode ndParent, string sTextTemplate)
        {
            // Finds the lowest numeric suffix not already used under ndParent. It compares
            // upper-cased text, and the loop ends after a pass over the children finds no match.
            // Example: template "Task" with children "Task1" and "TASK2" tests TASK1, which
            // matches so the suffix becomes 2, then TASK2, which matches so it becomes 3, then
            // TASK3, which has no match, and adds "Task3".
            int nCnt = 1, prev_nCnt = 0;
            string sFindText = sTextTemplate.ToUpper();
            while (prev_nCnt != nCnt)
            {
                prev_nCnt = nCnt;
                string sNewText = sFindText + nCnt.ToString();
                foreach (TreeNode nd in ndParent.Nodes)
                {
                    if (sNewText.Equals(nd.Text.ToUpper()))
                    {
                        nCnt++;
                        break;
                    }
                }
            }
            // The node text keeps the template's original casing plus the suffix; only the
            // comparison is case-insensitive.
            TreeNode ret = ndParent.Nodes.Add(sTextTemplate + nCnt.ToString());
            // Expands the parent so the new child is visible.
            ndParent.Expand();
            return ret;
        }
        /// <summary>
        /// Add a child node for the parent node if such name does not exist
        /// </summary>
        /// <param name="tv">TreeView</param>
        /// <param name="ndParent">Parent node</param>
        /// <param name="sText">Template name of the new node</param>
        /// <returns>Added node or null if exists</returns>
        protected TreeNode TvNodeAddChildUnique(TreeView tv, TreeNode ndParent, string sText)
        {
            // The duplicate check ignores case. On a clash nothing is added and null is returned,
            // which TaskAdd uses to detect an existing name.
            string sFindText = sText.ToUpper();
            foreach (TreeNode nd in ndParent.Nodes)
                if (sFindText.Equals(nd.Text.ToUpper()))
                    return null;
            var ret = ndParent.Nodes.Add(sText);
            ndParent.Expand();
            return ret;
        }
        /// <summary>
        /// Remove the node
        /// </summary>
        /// <param name="tv">TreeView</param>
        /// <param name="nd">Node</param>
        protected void TvNodeRemove(TreeView tv, TreeNode nd)
        {
            // The root is never removed.
            if (TvNodeIsRoot(nd))
                return;
            // The next node to select is chosen before removal, while the sibling links are still
            // valid: the next sibling, else the previous one, else the parent.
            TreeNode ndActive = (nd.NextNode != null) ? nd.NextNode : (nd.PrevNode != null) ? nd.PrevNode : nd.Parent;
            tv.Nodes.Remove(nd);
            tv.SelectedNode = ndActive;
        }

        private nmTaskInfo TvNodeToTaskInfo(TreeNode nd)
        {
            // Returns null when there is no node or no project.
            if (nd == null || m_ProjInfo == null)
                return null;
            // The root node stands for whichever task is currently selected in the project.
            if (TvNodeIsRoot(nd))
                return m_ProjInfo.Tasks.SelectedTask;
            // Other nodes are resolved by their text, so node text and task name must stay
            // identical. TaskAdd and TaskProperties keep them in sync.
            return m_ProjInfo.Tasks[nd.Text];
        }

        /// <summary>
        /// Command: Add a new task at the end of the list
        /// </summary>
        /// <param name="nd">Selected node</param>
        protected void TaskAdd(TreeNode nd)
        {
            // Without a loaded project nothing is added and no notification is sent.
            if (m_ProjInfo == null) return;

            // The using block disposes the dialog on every exit path, including the early returns.
            using (var dlg = new dlgTaskNew())
            {
                // Pre-fills the dialog with the default caption, name and description strings.
                dlg.Text = nmMUISupport.nmTaskSettingCtldlgText;
                dlg.TaskName = nmMUISupport.nmTaskSettingCtldlgTaskName;
                dlg.TaskDescription = nmMUISupport.nmTaskSettingCtldlgTaskDescription;

                // If the dialog is cancelled, nothing is added.
                if (DialogResult.OK != dlg.ShowDialog(this))
                    return;

                // First tries the name exactly as entered, under the node that was passed in.
                TreeNode newNode = TvNodeAddChildUnique(trvMain, nd, dlg.TaskName);
                // Null means a child with that name already exists, ignoring case. The user can
                // cancel or accept a generated numbered name.
                if (newNode == null)
                {
                    DialogResult dr = nmMessageBox.Show(
                        this,
                        string.Format(nmMUISupport.nmTaskSettingCtlTaskAddTaskAlreadyExistsTextMsg, dlg.TaskName),
                        nmMUISupport.nmTaskSettingCtlTaskAddTaskAlreadyExistsCaptionMsg,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question
                    );
                    if (DialogResult.Cancel == dr)
                        return;
                    // Generates a unique suffixed name. Example: with an existing child "Task" and
                    // no "Task1", entering "Task" produces "Task1".
                    newNode = TvNodeAddChild(trvMain, nd, dlg.TaskName);
                    // Copies the generated name back to the dialog so the dialog name matches the
                    // node.
                    dlg.TaskName = newNode.Text;
                    // Only informs the user of the generated name; the result of this message box
                    // is not used.
                    dr = nmMessageBox.Show(
                        this,
                        string.Format(nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedTextMsg, newNode.Text),
                        nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk
                    );
                }
                // The project task is created with the node's text, so the tree and the project
                // agree on the name.
                nmTaskInfo nmti = m_ProjInfo.CreateNewTask(newNode.Text, dlg.TaskDescription);
                trvMain.SelectedNode = newNode;
                // Algorithm settings and significance are initialised for the new task with the
                // flag set to true.
                SetAlgorithmSettings(nmti, true); // sets the correct algorithm names for each new task
                SetAlgorithmSignificance(nmti, true);
            }
            // Placed outside the using block, so it runs only when a task was actually added.
            ProjInfoChangedInternal(false);
        }

        /// <summary>
        /// Command: To change properties of the selected task
        /// </summary>
        /// <param name="nd">Selected node</param>
        protected void TaskProperties(TreeNode nd)
        {
            // If ShowTaskModifyDialogIfNeed returns false, the task is left untouched.
            if (!ShowTaskModifyDialogIfNeed()) return;

            using (var dlg = new dlgTaskNew())
            {
                nmTaskInfo nmti = TvNodeToTaskInfo(nd);
                dlg.Text = nmMUISupport.nmTaskSettingCtlPropdlgText;
                dlg.TaskName = nmti.Name;
                dlg.TaskDescription = nmti.Description;

                // Shows the dialog again until an acceptable name is entered. Cancel at any point
                // returns without applying any change.
                bool bRenamed = false;
                while (!bRenamed)
                {
                    if (DialogResult.OK != dlg.ShowDialog(this))
                        return;
                    // A name equal to the current one ignoring case leaves the loop at once,
                    // skipping the duplicate check and the folder rename. Example: renaming
                    // "Task1" to "TASK1" only changes the case of the stored name.
                    if (dlg.TaskName.Equals(nmti.Name, StringComparison.InvariantCultureIgnoreCase))
                        break;

                    bRenamed = true;
                    // The new name is compared case-insensitively with every other task.
                    // ReferenceEquals excludes the task being edited from the comparison.
                    string sNewTaskName = dlg.TaskName.ToUpper();
                    foreach (nmTaskInfo ntistore in m_ProjInfo.Tasks)
                    {
                        if (!ReferenceEquals(ntistore, nmti) && ntistore.Name.ToUpper().Equals(sNewTaskName))
                        {
                            nmMessageBox.Show(
                                this,
                                string.Format(nmMUISupport.nmTaskSettingCtlTaskPropertiesTaskAlreadyExistsTextMsg, ntistore.Name),
                                nmMUISupport.nmTaskSettingCtlTaskPropertiesTaskAlreadyExistsCaptionMsg,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error
                            );
                            // A clash shows an error and repeats the dialog with the user's input
                            // still in it.
                            bRenamed = false;
                            break;
                        }
                    }
                    // A unique name is only accepted if its folder rename succeeds; a false result
                    // shows the dialog again.
                    if (bRenamed)
                        bRenamed = nmModelSafeFileInfo.RenameSafeFilesFolder(nmti, dlg.TaskName);
                }
                // Description, task name and node text are updated together only after the loop,
                // so a cancelled edit changes nothing.
                nmti.Description = dlg.TaskDescription;
                nmti.Name = dlg.TaskName;
                nd.Text = dlg.TaskName;

                ProjInfoChangedInternal(false);
                // Calls the tab-change handler directly, with a null event argument, so the
                // current tab reloads using the new name.
                tabMain_SelectedIndexChanged(tabMain, null);
            }
        }

        /// <summary>
        /// Marks the task, as deleted in the project, but does not synchorize the protocol! 
        /// </summary>
        protected void TaskRemoveFromProjInfo(nmTaskInfo nmti)
        {
            // A null task is ignored.
            if (nmti == null)
                return;
            // Protocol entries are marked by task ID while the task is still in the list.
            m_ProjInfo.CalcProtocol.MarkAsDeletedByTask(nmti.ID);
            m_ProjInfo.Tasks.Remove(nmti);
            nmModelSafeFileInfo.DeleteSafeFiles(nmti);
            // Requests a full protocol update. TaskRemove then calls SynchronizeProtocol itself.
            m_ProjInfo.bIsProtocolFullUpdateIsRequired = true;                      
        }

        /// <summary>
        /// Command: Removes the selected task, warns about it
        /// </summary>
        /// <param name="nd">Selected node</param>
        protected void TaskRemove(TreeNode nd)
        {
            // For the root node this resolves to the project's currently selected task.
            nmTaskInfo nmti = TvNodeToTaskInfo(nd);
            if (nmti == null)
                return;

            DialogResult dr = nmMessageBox.Show(
                this,
                string.Format(nmMUISupport.nmTaskSettingCtlTaskRemoveDeleteTaskTextMsg, nmti.Name),
                nmMUISupport.nmTaskSettingCtlTaskRemoveDeleteTaskCaptionMsg,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question
            );
            // Cancel leaves the project and the tree unchanged.
            if (DialogResult.Cancel == dr)
                return;

            // Order matters: the project drops the task, the protocol is synchronised, the node is
            // removed and its neighbour selected, then the current grid is set for the new
            // selection.
            TaskRemoveFromProjInfo(nmti);
            m_ProjInfo.SynchronizeProtocol();
            TvNodeRemove(trvMain, nd);
            SetCurrentGrid();

            ProjInfoChangedInternal(false);
        }

        protected void grdInputSetColumns()
        {
            // Rebuilds the input grid from scratch: a header row, then the column layout taken
            // from the selected task's stored settings.
            grdInput.Clear();

            // The single header row has one cell per input column, indexed by the ciColInIndex
            // values.
            object[,] o = new object[1, (int)ciColInIndex.ciColInIndex_COUNT];
            o[0, (int)ciColInIndex.ciColInIndex_Number] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Number;
            o[0, (int)ciColInIndex.ciColInIndex_ID] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_ID;
            o[0, (int)ciColInIndex.ciColInIndex_Model] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Model;
            o[0, (int)ciColInIndex.ciColInIndex_Name] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Name;
            o[0, (int)ciColInIndex.ciColInIndex_Desc] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Desc;
            o[0, (int)ciColInIndex.ciColInIndex_Type] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Type;
            o[0, (int)ciColInIndex.ciColInIndex_Definition] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Definition;
            o[0, (int)ciColInIndex.ciColInIndex_Format] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_Format;
            o[0, (int)ciColInIndex.ciColInIndex_InitVal] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_InitVal;
            grdInput.ValueArr = o;
            
            // Tasks without stored grid settings get a fresh settings object, so the code below
            // can write to it.
            if (m_ProjInfo.Tasks.SelectedTask.GridSettings == null)
                m_ProjInfo.Tasks.SelectedTask.GridSettings = new nmProjInfo.nmTaskInfoGridStoredSettings();

            // Stored layouts shorter than 8 entries are thrown away and rebuilt with the defaults
            // below.
            if (m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr != null && m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr.Length < 8)
                m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr = null;

            // Default layout: every column is read-only except Type. Number uses the "F0" format
            // and the other columns use "G".
            if (m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr == null)
            {
                nmGridColumnInfo[] gci = new nmGridColumnInfo[(int)ciColInIndex.ciColInIndex_COUNT];
                for (int c = 0; c < (int)ciColInIndex.ciColInIndex_COUNT; c++)
                    gci[c] = new nmGridColumnInfo(false);

                gci[(int)ciColInIndex.ciColInIndex_Number].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_Number].Format = "F0";

                gci[(int)ciColInIndex.ciColInIndex_ID].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_ID].Format = "G";

                gci[(int)ciColInIndex.ciColInIndex_Model].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_Model].Format = "G";

                gci[(int)ciColInIndex.ciColInIndex_Name].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_Name].Format = "G";

                gci[(int)ciColInIndex.ciColInIndex_Desc].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_Desc].Format = "G";
                gci[(int)ciColInIndex.ciColInIndex_Desc].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;

                // Type is the only column the user can edit; the cmbInType dropdown is attached to
                // it further down.
                gci[(int)ciColInIndex.ciColInIndex_Type].ReadOnly = false;
                gci[(int)ciColInIndex.ciColInIndex_Type].Format = "G";

                gci[(int)ciColInIndex.ciColInIndex_Definition].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_Definition].Format = "G";

                gci[(int)ciColInIndex.ciColInIndex_Format].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_Format].Format = "G";

                gci[(int)ciColInIndex.ciColInIndex_InitVal].ReadOnly = true;
                gci[(int)ciColInIndex.ciColInIndex_InitVal].Format = "G";

                m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr = gci;
            }
            else if (m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr.Length == 8)
            {
                System.Collections.Generic.List<nmGridColumnInfo> myList = new System.Collections.Generic.List<nmGridColumnInfo>(m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr);
                nmGridColumnInfo ngci0 = new nmGridColumnInfo(false);
                ngci0 = m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr[3].CreateCopy();
                ngci0.TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;
                ngci0.ReadOnly = true;
                myList.Add(ngci0);
                m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr = myList.ToArray();
            }

            // The editor is attached on every call, including when the layout comes from stored
            // settings, so a restored layout also gets the combo box.
            InitCmbInEditor();
            m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr[(int)ciColInIndex.ciColInIndex_Type].Editor = cmbInType;

            nmGridColumnInfo[] local_ColumnInfo_IN = m_ProjInfo.Tasks.SelectedTask.GridSettings.InParams.ColumnArr;
            // Shows the dropdown picture in Type cells and aligns them like the description
            // column.
            local_ColumnInfo_IN[(int)ciColInIndex.ciColInIndex_Type].PicIndex = (int)nmGridProtocolBmp.ciBmpDropDown;
            local_ColumnInfo_IN[(int)ciColInIndex.ciColInIndex_Type].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;

            // Makes the Name column bold, building the new font from the font that column already
            // has.
            local_ColumnInfo_IN[(int)ciColInIndex.ciColInIndex_Name].Font = new System.Drawing.Font(local_ColumnInfo_IN[(int)ciColInIndex.ciColInIndex_Name].Font, System.Drawing.FontStyle.Bold);

            grdInput.ColumnArr = local_ColumnInfo_IN;
        }

        /// <summary>
        /// Creates the input Type combo box only on the first call and parents it to this control.
        /// DropDownList limits the choice to the two listed items.
        /// </summary>
        private void InitCmbInEditor()
        {
            if (cmbInType == null)
            {
                cmbInType = new nmComboBoxEditor();
                Controls.Add(cmbInType);
                cmbInType.Items.AddRange(
                    new object[]
                    {
                        nmMUISupport.nmTaskSettingCtlInitCmbInEditorDependent,
                        nmMUISupport.nmTaskSettingCtlInitCmbInEditorIndependent
                    }
                );
                cmbInType.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        protected void grdOutputSetColumns()
        {
            // Same scheme as the input grid, with Objective and Type columns that are edited
            // through dropdowns.
            grdOutput.Clear();

            object[,] o = new object[1, (int)ciColOutIndex.ciColOutIndex_COUNT];
            o[0, (int)ciColOutIndex.ciColOutIndex_Number] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Number;
            o[0, (int)ciColOutIndex.ciColOutIndex_ID] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_ID;
            o[0, (int)ciColOutIndex.ciColOutIndex_Model] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Model;
            o[0, (int)ciColOutIndex.ciColOutIndex_Name] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Name;
            o[0, (int)ciColOutIndex.ciColOutIndex_Desc] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Desc;
            o[0, (int)ciColOutIndex.ciColOutIndex_Objective] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Objective;
            o[0, (int)ciColOutIndex.ciColOutIndex_Type] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Type;
            o[0, (int)ciColOutIndex.ciColOutIndex_Constraint] = nmMUISupport.nmTaskSettingCtlgrdOutputSetColumnsciColOutIndex_Constraint;
            // The initial-value header reuses the input grid's resource string.
            o[0, (int)ciColOutIndex.ciColOutIndex_InitVal] = nmMUISupport.nmTaskSettingCtlgrdInputSetColumnsciColInIndex_InitVal;
            grdOutput.ValueArr = o;

            if (m_ProjInfo.Tasks.SelectedTask.GridSettings == null)
                m_ProjInfo.Tasks.SelectedTask.GridSettings = new nmProjInfo.nmTaskInfoGridStoredSettings();

            // Here the length threshold is the output column count; stored layouts shorter than
            // that are discarded and rebuilt.
            if (m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr != null && m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr.Length < (int)ciColOutIndex.ciColOutIndex_COUNT)
                m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr = null;

            if (m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr == null)
            {
                nmGridColumnInfo[] gci = new nmGridColumnInfo[(int)ciColOutIndex.ciColOutIndex_COUNT];
                for (int c = 0; c < (int)ciColOutIndex.ciColOutIndex_COUNT; c++)
                    gci[c] = new nmGridColumnInfo(false);

                gci[(int)ciColOutIndex.ciColOutIndex_Number].ReadOnly = true;
                gci[(int)ciColOutIndex.ciColOutIndex_ID].ReadOnly = true;
                gci[(int)ciColOutIndex.ciColOutIndex_Model].ReadOnly = true;
                gci[(int)ciColOutIndex.ciColOutIndex_Name].ReadOnly = true;
                gci[(int)ciColOutIndex.ciColOutIndex_Desc].ReadOnly = true;
                gci[(int)ciColOutIndex.ciColOutIndex_Desc].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;
                // Objective and Type are the editable output columns; all others are read-only.
                gci[(int)ciColOutIndex.ciColOutIndex_Objective].ReadOnly = false;
                gci[(int)ciColOutIndex.ciColOutIndex_Type].ReadOnly = false;
                gci[(int)ciColOutIndex.ciColOutIndex_Constraint].ReadOnly = true;
                gci[(int)ciColOutIndex.ciColOutIndex_InitVal].ReadOnly = true;

                gci[(int)ciColOutIndex.ciColOutIndex_Number].Format = "F0";
                gci[(int)ciColOutIndex.ciColOutIndex_ID].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_Model].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_Name].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_Desc].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_Objective].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_Type].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_Constraint].Format = "G";
                gci[(int)ciColOutIndex.ciColOutIndex_InitVal].Format = "G";

                m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr = gci;
            }
            else if (m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr.Length == 8)
            {
                System.Collections.Generic.List<nmGridColumnInfo> myList = new System.Collections.Generic.List<nmGridColumnInfo>(m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr);
                nmGridColumnInfo ngci0 = new nmGridColumnInfo(false);
                ngci0 = m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr[(int)ciColOutIndex.ciColOutIndex_Desc].CreateCopy();
				ngci0.TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;
                ngci0.ReadOnly = true;
                myList.Add(ngci0);
                m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr = myList.ToArray();
            }

            // Editors are created if needed and attached every time, whether the layout is new or
            // stored.
            InitOutEditors();
            m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr[(int)ciColOutIndex.ciColOutIndex_Objective].Editor = cmbOutObjective;
            m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr[(int)ciColOutIndex.ciColOutIndex_Type].Editor = cmbOutType;

            nmGridColumnInfo[] local_ColumnInfo_Out = m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr;

            // Both dropdown columns show the dropdown picture and use the description column's
            // alignment.
            local_ColumnInfo_Out[(int)ciColOutIndex.ciColOutIndex_Type].PicIndex = (int)nmGridProtocolBmp.ciBmpDropDown;
            local_ColumnInfo_Out[(int)ciColOutIndex.ciColOutIndex_Type].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;
            
            local_ColumnInfo_Out[(int)ciColOutIndex.ciColOutIndex_Objective].PicIndex = (int)nmGridProtocolBmp.ciBmpDropDown;
            local_ColumnInfo_Out[(int)ciColOutIndex.ciColOutIndex_Objective].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;

            local_ColumnInfo_Out[(int)ciColOutIndex.ciColOutIndex_Name].Font = new System.Drawing.Font(local_ColumnInfo_Out[(int)ciColOutIndex.ciColOutIndex_Name].Font, System.Drawing.FontStyle.Bold);

            grdOutput.ColumnArr = m_ProjInfo.Tasks.SelectedTask.GridSettings.OutParams.ColumnArr;
        }

        /// <summary>
        /// Creates each output combo box only if it is missing: objective with three choices, limit
        /// type with four. Both are restricted to their lists.
        /// </summary>
        private void InitOutEditors()
        {
            if (cmbOutObjective == null)
            {
                cmbOutObjective = new nmComboBoxEditor();

                Controls.Add(cmbOutObjective);
                cmbOutObjective.Items.AddRange(
                    new object[]
                    {
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsUncontrolled, 
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsMaximized, 
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsMinimized
                    }
                );
                cmbOutObjective.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            if (cmbOutType == null)
            {
                cmbOutType = new nmComboBoxEditor();
                
                Controls.Add(cmbOutType);
                cmbOutType.Items.AddRange(
                    new object[]
                    {
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsUnlimited,
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsMaxLimited, 
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsMinLimited,
                        nmMUISupport.nmTaskSettingCtlInitOutEditorsMinMaxLimited
                    }
                );
                cmbOutType.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        protected void grdSyntheticSetColumns()
        {
            // Unlike the input and output grids, a stored synthetic layout is used at any length,
            // without repair.
            grdSynthetic.Clear();

            object[,] o = new object[1, (int)ciColSynIndex.ciColSynIndex_COUNT];
            o[0, (int)ciColSynIndex.ciColSynIndex_Number] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Number;
            o[0, (int)ciColSynIndex.ciColSynIndex_ID] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_ID;
            o[0, (int)ciColSynIndex.ciColSynIndex_Name] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Name;
            o[0, (int)ciColSynIndex.ciColSynIndex_Desc] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Desc;
            o[0, (int)ciColSynIndex.ciColSynIndex_Objective] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Objective;
            o[0, (int)ciColSynIndex.ciColSynIndex_Definition] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Definition;
            o[0, (int)ciColSynIndex.ciColSynIndex_Type] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Type;
            o[0, (int)ciColSynIndex.ciColSynIndex_Constraint] = nmMUISupport.nmTaskSettingCtlgrdSyntheticSetColumnsciColSynIndex_Constraint;
            grdSynthetic.ValueArr = o;

            if (m_ProjInfo.Tasks.SelectedTask.GridSettings == null)
                m_ProjInfo.Tasks.SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();
            
            // Default layout: Name, Desc, Objective and Type are editable; Number, ID, Definition
            // and Constraint are read-only.
            if (m_ProjInfo.Tasks.SelectedTask.GridSettings.SynParams.ColumnArr == null)
            {
                nmGridColumnInfo[] gci = new nmGridColumnInfo[(int)ciColSynIndex.ciColSynIndex_COUNT];
                for (int c = 0; c < (int)ciColSynIndex.ciColSynIndex_COUNT; c++)
                    gci[c] = new nmGridColumnInfo(false);

                gci[(int)ciColSynIndex.ciColSynIndex_Number].ReadOnly = true;
                gci[(int)ciColSynIndex.ciColSynIndex_ID].ReadOnly = true;
                gci[(int)ciColSynIndex.ciColSynIndex_Name].ReadOnly = false;
                gci[(int)ciColSynIndex.ciColSynIndex_Desc].ReadOnly = false;
                gci[(int)ciColSynIndex.ciColSynIndex_Objective].ReadOnly = false;
                gci[(int)ciColSynIndex.ciColSynIndex_Definition].ReadOnly = true;
                gci[(int)ciColSynIndex.ciColSynIndex_Type].ReadOnly = false;
                gci[(int)ciColSynIndex.ciColSynIndex_Constraint].ReadOnly = true;
                gci[(int)ciColSynIndex.ciColSynIndex_Number].Format = "F0";
                gci[(int)ciColSynIndex.ciColSynIndex_ID].Format = "G";
                gci[(int)ciColSynIndex.ciColSynIndex_Name].Format = "G";
                gci[(int)ciColSynIndex.ciColSynIndex_Desc].Format = "G";
                gci[(int)ciColSynIndex.ciColSynIndex_Objective].Format = "G";
                gci[(int)ciColSynIndex.ciColSynIndex_Definition].Format = "G";
                gci[(int)ciColSynIndex.ciColSynIndex_Type].Format = "G";
                gci[(int)ciColSynIndex.ciColSynIndex_Constraint].Format = "G";

                // Editors are ensured and attached in both branches, so stored layouts also get
                // their dropdowns.
                InitSynEditors();
                gci[(int)ciColSynIndex.ciColSynIndex_Objective].Editor = cmbSynObjective;
                gci[(int)ciColSynIndex.ciColSynIndex_Type].Editor = cmbSynType;
                m_ProjInfo.Tasks.SelectedTask.GridSettings.SynParams.ColumnArr = gci;
            }
            else
            {
                InitSynEditors();
                m_ProjInfo.Tasks.SelectedTask.GridSettings.SynParams.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Objective].Editor = cmbSynObjective;
                m_ProjInfo.Tasks.SelectedTask.GridSettings.SynParams.ColumnArr[(int)ciColSynIndex.ciColSynIndex_Type].Editor = cmbSynType;
            }

            nmGridColumnInfo[] local_ColumnInfo_Syn = m_ProjInfo.Tasks.SelectedTask.GridSettings.SynParams.ColumnArr;

            // Objective and Type show the dropdown picture and use the same alignment flags as the
            // other dropdown columns.
            local_ColumnInfo_Syn[(int)ciColSynIndex.ciColSynIndex_Objective].PicIndex = (int)nmGridProtocolBmp.ciBmpDropDown;
            local_ColumnInfo_Syn[(int)ciColSynIndex.ciColSynIndex_Objective].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;

            local_ColumnInfo_Syn[(int)ciColSynIndex.ciColSynIndex_Type].PicIndex = (int)nmGridProtocolBmp.ciBmpDropDown;
            local_ColumnInfo_Syn[(int)ciColSynIndex.ciColSynIndex_Type].TextAlign = nmGridAlingnment.nmGADup | nmGridAlingnment.nmGALeft;

            local_ColumnInfo_Syn[(int)ciColSynIndex.ciColSynIndex_Name].Font = new System.Drawing.Font(local_ColumnInfo_Syn[(int)ciColSynIndex.ciColSynIndex_Name].Font, System.Drawing.FontStyle.Bold);

            grdSynthetic.ColumnArr = local_ColumnInfo_Syn;                        
            // InitGrid runs before the column check because the check reads the GridIndex values
            // of the columns.
            grdSynthetic.InitGrid();
            // Puts the array entry at index 5 at display position 4. Example: entry 5 at position
            // 5 and entry 4 at position 4 gives MoveColumn(5, 4); when it is already at position 4
            // nothing moves.
            if (grdSynthetic.ColumnArr[5].GridIndex != 4) grdSynthetic.MoveColumn(grdSynthetic.ColumnArr[5].GridIndex, grdSynthetic.ColumnArr[4].GridIndex);
        }

        /// <summary>
        /// Same lazy creation as the output editors, but these are separate combo-box instances
        /// with their own resource strings.
        /// </summary>
        private void InitSynEditors()
        {
            if (cmbSynObjective == null)
            {
                cmbSynObjective = new nmComboBoxEditor();
                Controls.Add(cmbSynObjective);
                cmbSynObjective.Items.AddRange(
                    new object[]
                    {
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsUncontrolled,
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsMaximized, 
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsMinimized
                    }
                );
                cmbSynObjective.DropDownStyle = ComboBoxStyle.DropDownList;
            }
            if (cmbSynType == null)
            {
                cmbSynType = new nmComboBoxEditor();
                Controls.Add(cmbSynType);
                cmbSynType.Items.AddRange(
                    new object[]
                    {
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsUnlimited,
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsMaxLimited, 
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsMinLimited,
                        nmMUISupport.nmTaskSettingCtlInitSynEditorsMinMaxLimited
                    }
                );
                cmbSynType.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }

        protected void grdAlgSignificanceSetColumns()
        {
            nmGrid.nmGridCtl myGrid = grdAlgSignificance;
            myGrid.Clear();
            // The header row has three cells, one each for number, name and significance.
            object[,] o = new object[1, 3];
            o[0, (int)ciColAlgSignIndex.ciColsignIndex_Number] = nmMUISupport.nmTaskSettingCtlgrdAlgSignificanceSetColumnsciColAlgSignIndex_Number;
            o[0, (int)ciColAlgSignIndex.ciColsignIndex_Name] = nmMUISupport.nmTaskSettingCtlgrdAlgSignificanceSetColumnsciColAlgSignIndex_Name;
            o[0, (int)ciColAlgSignIndex.ciSignificance] = nmMUISupport.nmTaskSettingCtlgrdAlgSignificanceSetColumnsciColAlgSignIndex_Significance;
            myGrid.ValueArr = o;

            if (m_ProjInfo.Tasks.SelectedTask.GridSettings == null)
                m_ProjInfo.Tasks.SelectedTask.GridSettings = new nmTaskInfoGridStoredSettings();

            if (m_ProjInfo.Tasks.SelectedTask.GridSettings.AlgSignificance.ColumnArr == null)
            {
                // The default layout allocates 8 column entries, but only the three header columns
                // are configured, all read-only. A stored layout is reused as it is.
                nmGridColumnInfo[] gci = new nmGridColumnInfo[8];
                for (int c = 0; c < 8; c++)
                    gci[c] = new nmGridColumnInfo(false);

                gci[(int)ciColAlgSignIndex.ciColsignIndex_Number].ReadOnly = true;
                gci[(int)ciColAlgSignIndex.ciColsignIndex_Name].ReadOnly = true;
                gci[(int)ciColAlgSignIndex.ciSignificance].ReadOnly = true;
                gci[(int)ciColAlgSignIndex.ciColsignIndex_Number].Format = "F0";
                gci[(int)ciColAlgSignIndex.ciColsignIndex_Name].Format = "G";
                gci[(int)ciColAlgSignIndex.ciSignificance].Format = "G";

                m_ProjInfo.Tasks.SelectedTask.GridSettings.AlgSignificance.ColumnArr = gci;
            }
            myGrid.ColumnArr = m_ProjInfo.Tasks.SelectedTask.GridSettings.AlgSignificance.ColumnArr;
        }

        /// <summary>
        /// Normalises the task's Pareto point count against its objective count and returns the
        /// objective count, never less than 1.
        /// </summary>
        protected long SetDesiredParetoNum(nmTaskInfo nmti)
        {
            // Zero or negative counts become 1.
            if (nmti.ParetoPointNumber <= 0) nmti.ParetoPointNumber = 1;
            int nt = nmProjInfo.nmProjInfoCls.CalcTaskObjectives(m_ProjInfo, nmti);
            // A count of 1 with several objectives is raised to 20. Example: count 0, three
            // objectives gives 1, then 20; 20 is not below 3, so the count stays 20 and 3 is
            // returned.
            if (1 == nmti.ParetoPointNumber && nt > 1)
                nmti.ParetoPointNumber = 20;
            // The count never stays below the number of objectives. Example: count 5, eight
            // objectives gives 8.
            if (nt > nmti.ParetoPointNumber)
                nmti.ParetoPointNumber = nt;
            // Returns 1 when there are no objectives; the point count then stays at least 1 from
            // the first step.
            return (nt > 0) ? nt : 1;
        }
    }
}
