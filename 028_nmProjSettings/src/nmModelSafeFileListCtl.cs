/*
 * A WinForms user control that edits, for each model of a project, a list of "safe file" entries,
 * each with a source path and a destination, plus two storage options. UpdateData makes a working
 * copy of the project and fills a tree with one node per model and child nodes for its entries,
 * limited by the extension filter chosen in the combo box. Add, change and remove run through a
 * dialog and edit only the copy. Apply moves already stored files to match the copy, writes the
 * options and entry arrays into the committed project and marks it dirty; with AppliedInstantly
 * set, every edit calls Apply at once. Selection requests made while the control is hidden are
 * stored and replayed when it becomes visible, and file events are raised with UpdateData calls
 * blocked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using nmProjInfo;
using nmShared;
using nmShared2;
using nmWinControls;
using iosoLog;
using System.Linq;
using System.Drawing;

namespace nmProjSettings
{
    public class nmModelSafeFileListCtl : UserControl
    {
        /// <summary>
        /// Committed project passed to UpdateData; only Apply writes into it, so edits made in the
        /// tree stay in the copy until then.
        /// </summary>
        private nmProjInfoCls _projInfo = null;
        /// <summary>
        /// Working copy made by UpdateData with CreateCopy; node Tags point at its model and entry
        /// objects, and add, change and remove replace its SafeFiles arrays.
        /// </summary>
        private nmProjInfoCls _projInfoTmp = null;
        private bool _readOnly = false;
        /// <summary>
        /// ID of the selected model or entry, 0 for none; also holds a selection requested while
        /// the control was hidden.
        /// </summary>
        private uint _idSelected = 0;
        /// <summary>
        /// Source path given to SelectNode while hidden; replayed on VisibleChanged, and handed to
        /// FileAdd when a file selection finds no matching node.
        /// </summary>
        private string _addNewSourcePathIfNotFound = null;
        /// <summary>
        /// When nonzero, FillTree shows only the model with this ID; 0 shows every model.
        /// </summary>
        private uint _idSingleModel = 0;

        /// <summary>
        /// Created in the constructor after InitializeComponent; SetRedraw logs an assertion if it
        /// is used before that.
        /// </summary>
        nmRedrawDriver m_RedrawDriver;

        /// <summary>
        /// True while a file event handler runs; UpdateData returns at once and VisibleChanged
        /// skips its replay, so a handler calling back cannot rebuild the tree and replace the
        /// working copy mid-edit.
        /// </summary>
        private bool _ignore_UpdateData = false;
        /// <summary>
        /// When true, each add, change, remove and each checkbox change calls Apply immediately
        /// instead of waiting for the host to call it.
        /// </summary>
        public bool AppliedInstantly = false;
        /// <summary>
        /// When true, every Raise method returns without raising; set only around the selection
        /// replay in VisibleChanged.
        /// </summary>
        private bool _freeseEvents = false;

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
        }
        public uint SelectedID
        {
            get
            {
                return _idSelected;
            }
        }
        public nmProjInfoCls ProjInfo
        {
            get
            {
                return _projInfo;
            }
        }
        /// <summary>
        /// Sets the control's Text from the localized caption, with a suffix when read-only;
        /// UpdateData calls it again because the flag may have changed.
        /// </summary>
        private void ResetFormCaptionText()
        {
            Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Text + (_readOnly ? " (readonly)" : "");
        }
        /// <summary>
        /// Replaces designer texts with localized ones and assigns tooltips; it also clears and
        /// refills the filter combo, discarding the items InitializeComponent added.
        /// </summary>
        private void InitTextValues()
        {


            ResetFormCaptionText();
            // this
            toolTip.SetToolTip(this, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_toolTip);
            // Control tvMain
            tvMain.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_TreeView_tvMain_Text;
            toolTip.SetToolTip(tvMain, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_TreeView_tvMain_toolTip);
            // Control pbAdd
            pbAdd.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbAdd_Text;
            toolTip.SetToolTip(pbAdd, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbAdd_toolTip);
            // Control pbRemove
            pbRemove.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbRemove_Text;
            toolTip.SetToolTip(pbRemove, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbRemove_toolTip);
            // Control pbChange
            pbChange.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbChange_Text;
            toolTip.SetToolTip(pbChange, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbChange_toolTip);
            // Control dfSource
            toolTip.SetToolTip(dfSource, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_TextBox_dfSource_toolTip);
            // Control dfDestination
            toolTip.SetToolTip(dfDestination, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_TextBox_dfDestination_toolTip);
            // Control mniFileAdd
            mniFileAdd.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_MenuItem_mniFileAdd_Text;
            // Control mniFileChange
            mniFileChange.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_MenuItem_mniFileChange_Text;
            // Control mniFileRemove
            mniFileRemove.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_MenuItem_mniFileRemove_Text;
            // Control pbSelectRootDir
            pbSelectRootDir.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbSelectRootDir_Text;
            // Control cbxSafeFileModeIsActive
            cbxSafeFileModeIsActive.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_CheckBox_cbxSafeFileModeIsActive_Text;
            // Control lblSource
            lblSource.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_TextBox_dfSource_Text;
            // Control lblDestination
            lblDestination.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_TextBox_dfDestination_Text;
            // Control cbxFolderPerCallIndex
            cbxFolderPerCallIndex.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_CheckBox_cbxFolderPerCallIndex_Text;
            // Control cbxDeleteForNonPareto
            cbxDeleteForNonPareto.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_CheckBox_cbxDeleteForNonPareto_Text;
            // Control cmnFilesFilter
            cmnFilesFilter.Items.Clear();
            string[] csa = nmMUI.nmMUISupport.cs_nmProjSettings_ModelSafeFileFilter.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // ndx advances twice per pass, so only pieces 0, 2, 4, ... are kept: for "A|*.a|B|*.*"
            // the combo gets "A" and "B". Empty pieces are removed before this counting.
            for (int ndx = 0; ndx < csa.Length; ndx++, ndx++)
            {
                cmnFilesFilter.Items.Add(csa[ndx]);
            }
        }
        /// <summary>
        /// Controls must exist before InitTextValues sets their texts; the redraw driver is made
        /// last, around the finished control.
        /// </summary>
        public nmModelSafeFileListCtl()
        {
            InitializeComponent();
            InitTextValues();
            m_RedrawDriver = new nmRedrawDriver(this);
        }
        /// <summary>
        /// Switches painting off or on through the redraw driver so the tree can be rebuilt without
        /// flicker.
        /// </summary>
        private void SetRedraw(bool bRedraw)
        {
            nmShared.SharedLog.AddToLogAssertIf("nmModelSafeFileListCtl. Преждевременный вызов RedrawDriver", m_RedrawDriver == null);
            m_RedrawDriver.SetRedraw(bRedraw);
        }
        /// <summary>
        /// Resets the tree and state fields, makes a fresh working copy, loads the two option
        /// checkboxes from it, then rebuilds the tree by selecting the last filter entry. Unapplied
        /// edits in the previous copy are dropped. Ignored while a file event is being raised.
        /// </summary>
        public void UpdateData(nmProjInfoCls projInfo, uint idSelected = 0, uint idSingleModel = 0, bool readOnly = false)
        {
            if (_ignore_UpdateData)
            {
                return;
            }
            SetRedraw(false);
            try
            {
                tvMain.Nodes.Clear();
                _idSingleModel = idSingleModel;
                _idSelected = idSelected;
                _readOnly = readOnly;
                _projInfo = projInfo;
                // All later edits go to this copy; _projInfo stays untouched until Apply. A null
                // projInfo throws here and is logged by the catch below.
                _projInfoTmp = _projInfo.CreateCopy(null);

                tbRootDir.Text = nmModelSafeFileInfo.GetRootDirectoryWorkPath();
                // Setting Checked to a new value raises CheckedChanged, which can call Apply when
                // AppliedInstantly is set and raises the storage events.
                cbxFolderPerCallIndex.Checked = _projInfoTmp.SafeFileCreateFolderPerCallIndex;
                cbxDeleteForNonPareto.Checked = _projInfoTmp.SafeFileDeleteForNonPareto;

                // Every action button follows the read-only flag here; tvMainAfterSelect later
                // narrows them to what the selected node allows.
                pbRemove.Enabled = pbChange.Enabled = pbAdd.Enabled = pbSelectRootDir.Enabled
                    = !_readOnly;
                // Setting SelectedIndex to its current value raises no SelectedIndexChanged, so in
                // that case the handler is called directly; either way FillTree runs once with the
                // last filter entry.
                if (cmnFilesFilter.SelectedIndex != cmnFilesFilter.Items.Count - 1)
                {
                    cmnFilesFilter.SelectedIndex = cmnFilesFilter.Items.Count - 1;
                }
                else
                {
                    cmnFilesFilter_SelectedIndexChanged(cmnFilesFilter, new EventArgs());
                }

                ResetFormCaptionText();
            }
            catch (Exception ex)
            {
                // Errors are logged, not thrown; the finally still turns redraw back on.
                SharedLog.AddToLog("nmModelSafeFileListCtl.UpdateData", ex, true);
            }
            finally
            {
                SetRedraw(true);
            }
        }
        /// <summary>
        /// Shorthand for showing all models with no preselected node.
        /// </summary>
        public void UpdateData(nmProjInfoCls projInfo, bool readOnly)
        {
            UpdateData(projInfo, 0, 0, readOnly);
        }
        /// <summary>
        /// Rebuilds the tree from the working copy: one top node per model (or only the single
        /// model), with child nodes for its entries that pass the filter. A null filter leaves the
        /// tree empty.
        /// </summary>
        private void FillTree(HashSet<string> filter)
        {
            tvMain.Nodes.Clear();
            if (filter == null)
            {
                return;
            }

            try
            {
                foreach (nmModelInfo mi in _projInfoTmp.Models)
                {
                    if (_idSingleModel == 0 || _idSingleModel == mi.ID)
                    {
                        TreeNode nMod = new TreeNode();
                        nMod.Tag = mi;
                        nMod.Text = mi.Name;
                        tvMain.Nodes.Add(nMod);
                        if (mi.SafeFiles == null)
                        {
                            // A null array becomes empty so later code that copies SafeFiles into
                            // a List has an array to copy.
                            mi.SafeFiles = new nmModelSafeFileInfo[0];
                        }
                        foreach (nmModelSafeFileInfo sfi in mi.SafeFiles)
                        {
                            // false: these entries already belong to the model, so only nodes are
                            // made and no event is raised.
                            AddSafeFileInfoNode(nMod, sfi, filter, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmModelSafeFileListCtl.FillTree", ex, true);
            }
            finally
            {
                // In finally so the stored selection is reapplied even after an exception;
                // selecting a node raises AfterSelect and through it FilesSelected.
                SelectNode(_idSelected, _addNewSourcePathIfNotFound);
            }
        }

        /// <summary>
        /// Selects the node for an ID of the working copy. While hidden it only stores the request
        /// for VisibleChanged. A model ID selects the model node and, given a source path, the
        /// child with that source. A file ID selects the model first, then the matching child; when
        /// none matches and a path is given, FileAdd opens for that path.
        /// </summary>
        public void SelectNode(uint uiSelectedId, string addNewSourcePathIfNotFound)
        {
            if (!Visible)
            {
                _idSelected = uiSelectedId;
                _addNewSourcePathIfNotFound = addNewSourcePathIfNotFound;
                return;
            }

            if (uiSelectedId == 0)
            {
                // ID 0 selects the first model node, or clears the selection on an empty tree.
                tvMain.SelectedNode = tvMain.Nodes.Count > 0 ? tvMain.Nodes[0] : null;
                return;
            }
            nmProjInfoElemIndex pind = _projInfoTmp.IdToIndex(uiSelectedId);
            switch (pind.Type)
            {
                case (nmProjInfoElemType.nmProjInfoElemModel):
                case (nmProjInfoElemType.nmProjInfoElemData):
                    // Both cases compare uiSelectedId with the model IDs of the top nodes; when
                    // none matches the selection stays as it was.
                    foreach (TreeNode nMod in tvMain.Nodes)
                    {
                        if (((nmModelInfo)nMod.Tag).ID == uiSelectedId)
                        {
                            tvMain.SelectedNode = nMod;
                            _idSelected = uiSelectedId;
                            if (!string.IsNullOrEmpty(addNewSourcePathIfNotFound))
                            {
                                foreach (TreeNode nSrc in nMod.Nodes)
                                {
                                    nmModelSafeFileInfo sfile = (nmModelSafeFileInfo)nSrc.Tag;
                                    // Case-insensitive match on the source; if no child matches,
                                    // the model node stays selected and nothing is added here.
                                    if (string.Compare(sfile.Source, addNewSourcePathIfNotFound, true) == 0)
                                    {
                                        tvMain.SelectedNode = nSrc;
                                        return;
                                    }
                                }
                            }
                            return;
                        }
                    }
                    break;
                case (nmProjInfoElemType.nmProjInfoElemInputFile):
                case (nmProjInfoElemType.nmProjInfoElemOutputFile):
                case (nmProjInfoElemType.nmProjInfoElemFile):
                    // The model's index is the file index with only its type changed; the
                    // recursive call selects that model without a path.
                    nmProjInfoElemIndex pindModel = pind.CreateCopy();
                    pindModel.Type = nmProjInfoElemType.nmProjInfoElemModel;
                    SelectNode(_projInfoTmp.IdFromIndex(pindModel), null);
                    // No model node was found, so nothing is selected or added.
                    if (tvMain.SelectedNode == null)
                    {
                        break;
                    }
                    foreach (TreeNode nSrc in tvMain.SelectedNode.Nodes)
                    {
                        nmModelSafeFileInfo sfi = (nmModelSafeFileInfo)nSrc.Tag;
                        bool bFound = false;
                        // A safe-file ID is matched by the entry's own ID; an input or output file
                        // ID is resolved to its data file, whose LocalPath is compared with each
                        // source ignoring case.
                        if (nmProjInfoElemType.nmProjInfoElemFile == pind.Type)
                        {
                            bFound = sfi.ID == uiSelectedId;
                        }
                        else
                        {
                            nmDataFileInfo dfi = (nmDataFileInfo)_projInfoTmp.ElemFromIndex(pind);
                            bFound = string.Compare(sfi.Source, dfi.LocalPath, true) == 0;
                        }
                        if (bFound)
                        {
                            tvMain.SelectedNode = nSrc;
                            _idSelected = uiSelectedId;
                            return;
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(addNewSourcePathIfNotFound))
                    {
                        // FileAdd works on the model node selected above and opens its dialog with
                        // this path.
                        FileAdd(addNewSourcePathIfNotFound);
                    }
                    break;
            }
        }
        /// <summary>
        /// Node text is the destination with the model's path prefix removed.
        /// </summary>
        private string NodeCaption(nmModelSafeFileInfo sfi, string modelName)
        {
            return nmModelSafeFileInfo.ModelPathPrefixRemove(sfi.Destination, modelName);
        }
        /// <summary>
        /// Turns one entry into child nodes. Source and Destination may each hold several paths
        /// separated by double quotes; the i-th source pairs with the i-th destination, so Source
        /// must split into at least as many pieces. With addToModelInfo the resulting entries are
        /// also appended to the model, applied when AppliedInstantly is set, and announced through
        /// FilesAdded.
        /// </summary>
        private void AddSafeFileInfoNode(TreeNode ndModel, nmModelSafeFileInfo sfi, HashSet<string> filter, bool addToModelInfo)
        {
            nmModelInfo miModel = (nmModelInfo)ndModel.Tag;

            string[] dests = sfi.Destination.Split("\"".ToCharArray());
            string[] sources = sfi.Source.Split("\"".ToCharArray());
            List<nmModelSafeFileInfo> addedSafeFiles = new List<nmModelSafeFileInfo>();
            for (int ndxSrc = 0; ndxSrc < dests.Length; ndxSrc++)
            {
                // Pieces of length 0 or 1 are the gaps around the quotes: "\"a.png\" \"b.png\""
                // splits into "", "a.png", " ", "b.png", "", so only pieces 1 and 3 are used.
                if (dests[ndxSrc].Length > 1 && sources[ndxSrc].Length > 1)
                {
                    // A single unquoted path reuses the given object; with several paths each gets
                    // a new entry with a fresh ID from the active project.
                    nmModelSafeFileInfo sfiTmp = dests.Length == 1 ? sfi : new nmModelSafeFileInfo(nmProjInfoCls.ActiveProject.IdNew(), sources[ndxSrc], dests[ndxSrc]);
                    if (addToModelInfo)
                    {
                        addedSafeFiles.Add(sfiTmp);
                    }
                    // Добавление узла в структуру файлов, если файл удовлетворяет фильтру
                    if (filter.Contains("*.*") || filter.Contains("*" + Path.GetExtension(sfiTmp.Source)))
                    {
                        // Only the node depends on the filter: with addToModelInfo a filtered-out
                        // entry is still added to the model. A source "d:\img\pic.png" passes when
                        // the filter holds "*.png" or "*.*".
                        TreeNode nSrc = new TreeNode(NodeCaption(sfiTmp, miModel.Name));
                        nSrc.Tag = sfiTmp;
                        // Model nodes keep the tree's bold font; entry nodes get a regular font of
                        // the same size.
                        nSrc.NodeFont = new System.Drawing.Font("Segoe UI", tvMain.Font.Size, FontStyle.Regular);
                        ndModel.Nodes.Add(nSrc);
                    }
                }
            }
            ndModel.Expand();
            if (addToModelInfo)
            {
                // A new array replaces the model's array instead of changing the old one in place.
                List<nmModelSafeFileInfo> modelSafeFiles = new List<nmModelSafeFileInfo>(miModel.SafeFiles);
                modelSafeFiles.AddRange(addedSafeFiles);
                miModel.SafeFiles = modelSafeFiles.ToArray();
                ApplyIfAppliedInstantly();
                RaiseFilesAdded(miModel, addedSafeFiles.ToArray());
            }
        }
        /// <summary>
        /// Syncs the control with the current node: updates _idSelected, enables Add only on a
        /// model node and Change/Remove only on an entry node (never when read-only), fills the
        /// source and sample destination fields, and raises FilesSelected.
        /// </summary>
        private void tvMainAfterSelect()
        {
            object so = tvMain.SelectedNode == null ? null : tvMain.SelectedNode.Tag;
            bool bSelected = so != null;
            bool bModel = so != null && so is nmModelInfo;
            bool bSafeFile = bSelected && so is nmModelSafeFileInfo;

            // Entry ID for an entry node, model ID for a model node, otherwise 0.
            _idSelected = bSafeFile ? ((nmModelSafeFileInfo)so).ID : (bModel ? ((nmModelInfo)so).ID : 0);

            mniFileAdd.Enabled = pbAdd.Enabled = !_readOnly & bModel;
            mniFileChange.Enabled = pbChange.Enabled = !_readOnly & bSafeFile;
            mniFileRemove.Enabled = pbRemove.Enabled = !_readOnly & bSafeFile;

            dfSource.Text = bSafeFile ? ((nmModelSafeFileInfo)tvMain.SelectedNode.Tag).Source : "";
            // The destination field shows an example: the work root combined with a task sub-path
            // built from a placeholder task name, followed by the entry's relative destination.
            string sampleTaskDirDest = nmModelSafeFileInfo.GetTaskSubPath(nmMUI.nmMUISupport.csTasksSafeFilesDirName,"[Sample Task Name]");
            string sampleTaskDirPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(nmModelSafeFileInfo.GetRootDirectoryWorkPath(), sampleTaskDirDest, 1);
            dfDestination.Text = !bSafeFile ? "" : sampleTaskDirPath + Path.DirectorySeparatorChar + ((nmModelSafeFileInfo)tvMain.SelectedNode.Tag).Destination;
            if (bSafeFile || bModel)
            {
                // For an entry node the model is the parent's Tag and the array holds that one
                // entry; for a model node the array is null.
                RaiseFilesSelected(bSafeFile ? (nmModelInfo)(tvMain.SelectedNode.Parent.Tag) : (nmModelInfo)(tvMain.SelectedNode.Tag),
                    bSafeFile ? new nmModelSafeFileInfo[] { (nmModelSafeFileInfo)(tvMain.SelectedNode.Tag) } : null
                );
            }
        }

        /// <summary>
        /// Opens the entry dialog for the selected node, which must be a model node: Add is enabled
        /// only there, and SelectNode selects the model before calling. On OK the chosen
        /// destinations are checked against the model's child nodes; a clash shows a message and
        /// leaves without adding, otherwise the entries go through AddSafeFileInfoNode.
        /// </summary>
        private void FileAdd(string sourcePath = null)
        {
            TreeNode nMod = tvMain.SelectedNode;
            using (dlgModelSafeFile dlg = new dlgModelSafeFile(_projInfoTmp, (nmModelInfo)(tvMain.SelectedNode.Tag), sourcePath))
            {
                dlg.Multiselect = true; // Добавлена возможность мультиселекта
                // The dialog's filter index counts from 1, the combo's from 0.
                dlg.FilterIndex = cmnFilesFilter.SelectedIndex + 1;
                bool bContinue = true;
                while (bContinue)
                {
                    bContinue = DialogResult.OK == dlg.ShowDialog(this);
                    if (bContinue)
                    {
                        bContinue = false;
                        // Multiselect destinations come quoted; splitting on quotes and dropping
                        // empty pieces gives the candidates compared below.
                        string[] destinations = dlg.SafeFileInfo.Destination.Split("\"".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                        // Проверка наличия хотя бы одного совпадения с уже занятыми файлами
                        foreach (string destination in destinations)
                        {
                            // Only this model's nodes now in the tree are compared, so entries
                            // hidden by the filter are not checked; case is ignored.
                            foreach (TreeNode nSrc in nMod.Nodes)
                            {
                                string curDest = ((nmModelSafeFileInfo)(nSrc.Tag)).Destination;
                                if (string.Compare(curDest, destination, true) == 0)
                                {
                                    nmMessageBox.Show(this, nmMUI.nmMUISupport.csErrMsg_StoreModelSafeFileAlreadyUsed, nmMUI.nmMUISupport.csErrCaption_StoreModelSafeFileAlreadyUsed,
                                        MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    bContinue = true;
                                    break;
                                }
                            }
                            if (bContinue) break;
                        }
                        if (bContinue)
                        {
                            return;
                        }
                        if (!bContinue)
                        {
                            // The current filter decides whether the new nodes appear.
                            AddSafeFileInfoNode(nMod, dlg.SafeFileInfo, GetCurrentFilter(), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a Yes answer, removes the selected entry from its model's array and its node from
        /// the tree, applies when AppliedInstantly is set, and raises FilesRemoved. The selected
        /// node must be an entry node, since the model comes from its parent.
        /// </summary>
        private void FileRemove()
        {
            if (DialogResult.Yes == nmMessageBox.ShowQuestionYesNo(this, nmMUI.nmMUISupport.csConfirmMsg_StoreModelSafeFileDelete,
                                            nmMUI.nmMUISupport.csConfirmCaption_StoreModelSafeFileDelete))
            {
                nmModelInfo miModel = (nmModelInfo)(tvMain.SelectedNode.Parent.Tag);
                List<nmModelSafeFileInfo> modelSafeFiles = new List<nmModelSafeFileInfo>(miModel.SafeFiles);
                nmModelSafeFileInfo sfi = (nmModelSafeFileInfo)tvMain.SelectedNode.Tag;
                // Removes the entry held in the node's Tag; the others keep their order.
                modelSafeFiles.Remove(sfi);
                miModel.SafeFiles = modelSafeFiles.ToArray();
                tvMain.SelectedNode.Parent.Nodes.Remove(tvMain.SelectedNode);
                ApplyIfAppliedInstantly();
                RaiseFilesRemoved(miModel, new nmModelSafeFileInfo[] { sfi });
            }
        }
        /// <summary>
        /// Edits the selected entry through the dialog with single selection. Unlike FileAdd, the
        /// new destination is checked against entry nodes of every model, and a clash shows the
        /// message and reopens the dialog until the user picks a free destination or cancels.
        /// </summary>
        private void FileChange()
        {
            TreeNode nSrc = tvMain.SelectedNode;
            nmModelInfo miModel = (nmModelInfo)(nSrc.Parent.Tag);
            using (dlgModelSafeFile dlg = new dlgModelSafeFile(_projInfoTmp, miModel, (nmModelSafeFileInfo)nSrc.Tag))
            {
                dlg.Multiselect = false; // блокирование мультиселекта (неясно на этом этапе)
                dlg.FilterIndex = cmnFilesFilter.SelectedIndex + 1;
                bool bContinue = true;
                while (bContinue)
                {
                    bContinue = DialogResult.OK == dlg.ShowDialog(this);
                    if (bContinue)
                    {
                        bContinue = false;
                        // Quotes are stripped so the value is compared and stored as one plain
                        // path.
                        dlg.SafeFileInfo.Destination = dlg.SafeFileInfo.Destination.Replace("\"", "").Trim();
                        // Проверка наличия совпадения с уже занятыми файлами
                        foreach (TreeNode nMod in tvMain.Nodes)
                        {
                            foreach (TreeNode nSrcCur in nMod.Nodes)
                            {
                                // Skips the node being edited, so keeping its own destination is
                                // not a clash.
                                if ((object)nSrc != nSrcCur)
                                {
                                    nmModelSafeFileInfo curSrc = (nmModelSafeFileInfo)nSrcCur.Tag;
                                    if (string.Compare(curSrc.Destination, dlg.SafeFileInfo.Destination, true) == 0)
                                    {
                                        nmMessageBox.Show(this, nmMUI.nmMUISupport.csErrMsg_StoreModelSafeFileAlreadyUsed, nmMUI.nmMUISupport.csErrCaption_StoreModelSafeFileAlreadyUsed,
                                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        bContinue = true;
                                        break;
                                    }
                                }
                            }
                            if (bContinue) break;
                        }
                        if (!bContinue)
                        {
                            nmModelSafeFileInfo sfiCur = (nmModelSafeFileInfo)nSrc.Tag;
                            nmModelSafeFileInfo sfiNew = dlg.SafeFileInfo;
                            tvMain.SelectedNode.Text = NodeCaption(sfiNew, miModel.Name);
                            // The new values are copied into a fresh object that takes the old
                            // entry's place in the model and in the node Tag, and that object is
                            // the one passed to FilesChanged.
                            nmModelSafeFileInfo sfiOld = sfiNew.CreateCopy();
                            List<nmModelSafeFileInfo> modelSafeFiles = new List<nmModelSafeFileInfo>(miModel.SafeFiles);
                            // The old entry is found by IndexOf; if it is missing (-1) the array
                            // is written back unchanged and only the node Tag gets the new entry.
                            int ndxCur = modelSafeFiles.IndexOf(sfiCur);
                            if (ndxCur >= 0)
                            {
                                modelSafeFiles[ndxCur] = sfiOld;
                            }
                            miModel.SafeFiles = modelSafeFiles.ToArray();
                            nSrc.Tag = sfiOld;
                            dfSource.Text = sfiNew.Source;
                            // Refreshes the fields from the new Tag and raises FilesSelected
                            // before FilesChanged.
                            tvMainAfterSelect(); // Обновление полей ввода localdest и source
                            ApplyIfAppliedInstantly();
                            RaiseFilesChanged(miModel, new nmModelSafeFileInfo[] { sfiOld });
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Entry of the selected entry node, or null when nothing or a model node is selected.
        /// </summary>
        public nmModelSafeFileInfo SelectedFile
        {
            get
            {
                object o = tvMain.SelectedNode == null ? null : tvMain.SelectedNode.Tag;
                if (o == null || !(o is nmModelSafeFileInfo))
                {
                    return null;
                }
                return (nmModelSafeFileInfo)o;
            }
        }
        /// <summary>
        /// Out-of-range values are ignored; a valid new value raises SelectedIndexChanged and so
        /// rebuilds the tree.
        /// </summary>
        public int FilterIndex
        {
            set
            {
                if (value >= cmnFilesFilter.Items.Count || value < 0)
                {
                    return;
                }
                cmnFilesFilter.SelectedIndex = value;
            }
            get
            {
                return cmnFilesFilter.SelectedIndex;
            }
        }
        /// <summary>
        /// Null before the first UpdateData or with no filter entry selected, which leaves
        /// FillTree's tree empty; otherwise the patterns SplitDlgFilesFilter takes from the
        /// selected entry's text.
        /// </summary>
        private HashSet<string> GetCurrentFilter()
        {
            if (null == _projInfoTmp || cmnFilesFilter.SelectedIndex < 0)
            {
                return null;
            }
            return nmFileHelper.SplitDlgFilesFilter(cmnFilesFilter.SelectedItem.ToString());

        }

        private void ApplyIfAppliedInstantly()
        {
            if (AppliedInstantly)
            {
                Apply();
            }
        }
        /// <summary>
        /// Commits the working copy. Returns false and reverts the folder checkbox when the user
        /// cancels the storage-format change or reordering stored files throws. Otherwise moves
        /// stored files to match changed entries, copies both options and every model's array, sets
        /// SafeFileModeIsActive and marks the project dirty if anything changed.
        /// </summary>
        public bool Apply()
        {
            bool changed = false;
            // The assignment inside the condition makes changed true exactly when the folder
            // option differs from the committed value.
            if (changed = (cbxFolderPerCallIndex.Checked != _projInfo.SafeFileCreateFolderPerCallIndex))
            {
                try
                {
                    // Stored files are reordered into the new layout before the option switches;
                    // refusing keeps the old value.
                    if (nmModelSafeFileInfo.SafeFilesExists((nmProjInfoCls)null))
                    {
                        if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel("Обнаружены ранее сохраненные файлы. Изменить формат хранения на новый (OK) или отменить изменение (Cancel)?", MessageBoxDefaultButton.Button1))
                        {
                            // Setting Checked back raises CheckedChanged, which with
                            // AppliedInstantly calls Apply again, now with equal values.
                            cbxFolderPerCallIndex.Checked = _projInfo.SafeFileCreateFolderPerCallIndex;
                            return false;
                        }
                        nmModelSafeFileInfo.ReorderSafeFiles(null);
                    }
                }
                catch (Exception)
                {
                    cbxFolderPerCallIndex.Checked = _projInfo.SafeFileCreateFolderPerCallIndex;
                    return false;
                }
            }
            // Also counts a change of the non-pareto option.
            changed = changed || _projInfo.SafeFileCreateFolderPerCallIndex != cbxFolderPerCallIndex.Checked
                || (_projInfo.SafeFileDeleteForNonPareto != cbxDeleteForNonPareto.Checked);
            _projInfo.SafeFileCreateFolderPerCallIndex = cbxFolderPerCallIndex.Checked;
            _projInfo.SafeFileDeleteForNonPareto = cbxDeleteForNonPareto.Checked;
            // Relies on the committed project having a model for each ID in the working copy.
            foreach (nmModelInfo mi in _projInfoTmp.Models)
            {
                // Entries are matched by source, ignoring case. E.g. old "a.txt" to "x/a.txt" and
                // new "A.TXT" to "y/a.txt" match by source but differ by destination, so
                // MoveSafeFiles(old, new) runs; an old source missing from the copy goes to
                // MoveSafeFiles with null; entries only in the copy need no move.
                foreach (nmModelSafeFileInfo sfiOld in _projInfo.Models[mi.ID].SafeFiles)
                {
                    bool sourceFound = false;
                    foreach (nmModelSafeFileInfo sfiNew in mi.SafeFiles)
                    {
                        if (sourceFound = sfiNew.Source.Equals(sfiOld.Source, StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (sfiNew.Destination.Equals(sfiOld.Destination, StringComparison.InvariantCultureIgnoreCase))
                            {
                                break;
                            }
                            nmModelSafeFileInfo.MoveSafeFiles(sfiOld, sfiNew);
                            changed = true;
                            break;
                        }
                    }
                    if (!sourceFound)
                    {
                        nmModelSafeFileInfo.MoveSafeFiles(sfiOld, null);
                        changed = true;
                    }
                }
                // The committed model now holds the copy's array itself; edits in this control
                // replace the copy's array rather than change its elements, so the committed array
                // stays as it is until the next Apply.
                _projInfo.Models[mi.ID].SafeFiles = mi.SafeFiles;
            }
            // Set on every Apply that gets this far, whatever was edited.
            _projInfo.SafeFileModeIsActive = true;
            if (changed)
            {
                // The dirty flag is only added here, never cleared.
                nmProjInfoCls.Dirty = nmProjInfoCls.Dirty | nmProjInfoCls.DirtyFlags.DirtyModelsSafeFiles;
            }
            return true;
        }
        /// <summary>
        /// Shared by the four file events: the model and the affected entries, null for a plain
        /// model selection.
        /// </summary>
        public delegate void FilesEventHandler(object sender, nmModelInfo model, nmModelSafeFileInfo[] files);
        public event FilesEventHandler FilesAdded;
        /// <summary>
        /// Raises FilesAdded unless events are frozen. While the handler runs UpdateData calls are
        /// ignored; a handler exception is logged, not passed on, and the previous guard value is
        /// restored so nested raises unwind correctly.
        /// </summary>
        private void RaiseFilesAdded(nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            if (!_freeseEvents && FilesAdded != null)
            {
                bool bS = _ignore_UpdateData;
                _ignore_UpdateData = true;
                try
                {
                    FilesAdded(this, model, files);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmModelSageFileListCtl.RaiseFilesAdded", ex, true);
                }
                finally
                {
                    _ignore_UpdateData = bS;
                }
            }
        }
        public event FilesEventHandler FilesRemoved;
        /// <summary>
        /// Same guard and logging as RaiseFilesAdded, for FilesRemoved.
        /// </summary>
        private void RaiseFilesRemoved(nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            if (!_freeseEvents && FilesRemoved != null)
            {
                bool bS = _ignore_UpdateData;
                _ignore_UpdateData = true;
                try
                {
                    FilesRemoved(this, model, files);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmModelSageFileListCtl.FilesRemoved", ex, true);
                }
                finally
                {
                    _ignore_UpdateData = bS;
                }
            }
        }
        public event FilesEventHandler FilesChanged;
        /// <summary>
        /// Same guard and logging as RaiseFilesAdded, for FilesChanged.
        /// </summary>
        private void RaiseFilesChanged(nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            if (!_freeseEvents && FilesChanged != null)
            {
                bool bS = _ignore_UpdateData;
                _ignore_UpdateData = true;
                try
                {
                    FilesChanged(this, model, files);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmModelSageFileListCtl.FilesChanged", ex, true);
                }
                finally
                {
                    _ignore_UpdateData = bS;
                }
            }
        }
        public event FilesEventHandler FilesSelected;
        /// <summary>
        /// Same guard and logging as RaiseFilesAdded, for FilesSelected.
        /// </summary>
        private void RaiseFilesSelected(nmModelInfo model, nmModelSafeFileInfo[] files)
        {
            if (!_freeseEvents && FilesSelected != null)
            {
                bool bS = _ignore_UpdateData;
                _ignore_UpdateData = true;
                try
                {
                    FilesSelected(this, model, files);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmModelSageFileListCtl.FilesSelected", ex, true);
                }
                finally
                {
                    _ignore_UpdateData = bS;
                }
            }
        }
        public event EventHandler StorageStructureChanged;
        /// <summary>
        /// Unlike the file events, sets no UpdateData guard and lets handler exceptions reach the
        /// checkbox handler.
        /// </summary>
        private void RaiseStorageStructureChanged()
        {
            if (!_freeseEvents && StorageStructureChanged != null)
            {
                StorageStructureChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler StorageModeChanged;
        /// <summary>
        /// Same as RaiseStorageStructureChanged: no UpdateData guard, exceptions propagate.
        /// </summary>
        private void RaiseStorageModeChanged()
        {
            if (!_freeseEvents && StorageModeChanged != null)
            {
                StorageModeChanged(this, EventArgs.Empty);
            }
        }

        private void tvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tvMainAfterSelect();
        }

        /// <summary>
        /// Right-click selects the node under the cursor so the context menu acts on it; a click on
        /// empty space keeps the current selection.
        /// </summary>
        private void tvMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Right != e.Button)
            {
                return;
            }
            TreeNode nSrc = tvMain.GetNodeAt(e.X, e.Y);
            if (nSrc == null)
            {
                return;
            }
            tvMain.SelectedNode = nSrc;
        }

        private void pbAdd_Click(object sender, EventArgs e)
        {
            FileAdd(null);
        }

        private void pbChange_Click(object sender, EventArgs e)
        {
            FileChange();
        }

        private void pbRemove_Click(object sender, EventArgs e)
        {
            FileRemove();
        }

        private void mniFileAdd_Click(object sender, EventArgs e)
        {
            FileAdd(null);
        }

        private void mniFileChange_Click(object sender, EventArgs e)
        {
            FileChange();
        }

        private void mniFileRemove_Click(object sender, EventArgs e)
        {
            FileRemove();
        }

        /// <summary>
        /// The button is created hidden in InitializeComponent. The chosen folder is shown in
        /// tbRootDir and the fields are refreshed.
        /// </summary>
        private void pbSelectRootDir_Click(object sender, EventArgs e)
        {
            folderBrowserDialog.SelectedPath = tbRootDir.Text;
            if (DialogResult.OK != folderBrowserDialog.ShowDialog())
            {
                return;
            }
            tbRootDir.Text = folderBrowserDialog.SelectedPath;
            tvMainAfterSelect(); // Обновление полей сохраняемых и объявленных путей.
        }

        /// <summary>
        /// On becoming visible, replays the selection SelectNode stored while hidden, with events
        /// frozen so neither FilesSelected nor, if the replay ends in FileAdd, FilesAdded is
        /// raised. Skipped while a file event handler runs.
        /// </summary>
        private void nmModelSafeFileListCtl_VisibleChanged(object sender, EventArgs e)
        {

            if (!Visible)
            {
                return;
            }

            if (!_ignore_UpdateData)
            {
                bool freeseEventsBak = _freeseEvents;
                _freeseEvents = true;
                try
                {
                    SelectNode(_idSelected, _addNewSourcePathIfNotFound);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmModelSafeFileListCtl_VisibleChanged", ex, true);
                }
                finally
                {
                    _freeseEvents = freeseEventsBak;
                }

            }
        }

        /// <summary>
        /// Shows the root work path computed from the working copy; this button is also created
        /// hidden.
        /// </summary>
        private void pbDefaultRootDir_Click(object sender, EventArgs e)
        {
            tbRootDir.Text = nmModelSafeFileInfo.GetRootDirectoryWorkPath(_projInfoTmp);
        }

        /// <summary>
        /// Each filter change rebuilds the whole tree and then restores the stored selection.
        /// </summary>
        private void cmnFilesFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillTree(GetCurrentFilter());
        }

        /// <summary>
        /// Also fires when UpdateData or Apply set Checked from code. Apply runs before the event,
        /// so with AppliedInstantly handlers see the committed value.
        /// </summary>
        private void cbxFolderPerCallIndex_CheckedChanged(object sender, EventArgs e)
        {
            ApplyIfAppliedInstantly();
            RaiseStorageStructureChanged();
        }

        /// <summary>
        /// Same order for the non-pareto option, followed by StorageModeChanged.
        /// </summary>
        private void cbxDeleteForNonPareto_CheckedChanged(object sender, EventArgs e)
        {
            ApplyIfAppliedInstantly();
            RaiseStorageModeChanged();
        }

        /// <summary>
        /// Child controls, all created in InitializeComponent.
        /// </summary>
        private nmTreeView tvMain;
        private Button pbAdd;
        private Button pbRemove;
        private Button pbChange;
        private ToolTip toolTip;
        private HelpProvider helpProvider;
        private TextBox dfDestination;
        private TextBox dfSource;
        private ContextMenuStrip mnuTreeView;
        private ToolStripMenuItem mniFileRemove;
        private ToolStripMenuItem mniFileChange;
        private ToolStripSeparator mniSeparator;
        private ToolStripMenuItem mniFileAdd;
        private Panel pnlStorage;
        private Button pbSelectRootDir;
        private TextBox tbRootDir;
        private FolderBrowserDialog folderBrowserDialog;
        private Panel pnlDestination;
        private Label lblDestination;
        private Panel pnlSource;
        private Label lblSource;
        private Button pbDefaultRootDir;
        private Panel panel5;
        private Panel pnlTop;
        private ComboBox cmnFilesFilter;
        private Panel pnlStorageScheme;
        private CheckBox cbxFolderPerCallIndex;
        private CheckBox cbxDeleteForNonPareto;
        /// <summary>
        /// Despite its prefix this is a Label, the caption of the root directory row.
        /// </summary>
        private Label cbxSafeFileModeIsActive;
        private IContainer components = null;

        /// <summary>
        /// The components container holds the tooltip and the context menu, so they are disposed
        /// with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the child controls and wires their handlers. Texts set here are
        /// replaced by InitTextValues, which the constructor calls right after; the folder buttons,
        /// the default-root button and the destination panel start hidden, and the tree draws its
        /// own node text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tvMain = new nmWinControls.nmTreeView();
            this.mnuTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniFileAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFileChange = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mniFileRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.pbChange = new System.Windows.Forms.Button();
            this.pbRemove = new System.Windows.Forms.Button();
            this.pbAdd = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.dfDestination = new System.Windows.Forms.TextBox();
            this.dfSource = new System.Windows.Forms.TextBox();
            this.pnlStorage = new System.Windows.Forms.Panel();
            this.pbDefaultRootDir = new System.Windows.Forms.Button();
            this.pbSelectRootDir = new System.Windows.Forms.Button();
            this.tbRootDir = new System.Windows.Forms.TextBox();
            this.cbxSafeFileModeIsActive = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.pnlDestination = new System.Windows.Forms.Panel();
            this.lblDestination = new System.Windows.Forms.Label();
            this.pnlSource = new System.Windows.Forms.Panel();
            this.lblSource = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cmnFilesFilter = new System.Windows.Forms.ComboBox();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.pnlStorageScheme = new System.Windows.Forms.Panel();
            this.cbxDeleteForNonPareto = new System.Windows.Forms.CheckBox();
            this.cbxFolderPerCallIndex = new System.Windows.Forms.CheckBox();
            this.mnuTreeView.SuspendLayout();
            this.pnlStorage.SuspendLayout();
            this.pnlDestination.SuspendLayout();
            this.pnlSource.SuspendLayout();
            this.panel5.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.pnlStorageScheme.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvMain
            // 
            this.tvMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvMain.ContextMenuStrip = this.mnuTreeView;
            this.tvMain.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvMain.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.helpProvider.SetHelpKeyword(this.tvMain, "Setting_project/Save_files.htm");
            this.helpProvider.SetHelpNavigator(this.tvMain, System.Windows.Forms.HelpNavigator.Topic);
            this.tvMain.HideSelection = false;
            this.tvMain.Location = new System.Drawing.Point(8, 4);
            this.tvMain.Name = "tvMain";
            this.helpProvider.SetShowHelp(this.tvMain, true);
            this.tvMain.Size = new System.Drawing.Size(788, 254);
            this.tvMain.TabIndex = 0;
            this.tvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvMain_AfterSelect);
            this.tvMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvMain_MouseDown);
            // 
            // mnuTreeView
            // 
            this.mnuTreeView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniFileAdd,
            this.mniFileChange,
            this.mniSeparator,
            this.mniFileRemove});
            this.mnuTreeView.Name = "mnuTreeView";
            this.mnuTreeView.Size = new System.Drawing.Size(152, 88);
            // 
            // mniFileAdd
            // 
            this.mniFileAdd.Name = "mniFileAdd";
            this.mniFileAdd.Size = new System.Drawing.Size(151, 26);
            this.mniFileAdd.Text = "Добавить";
            this.mniFileAdd.Click += new System.EventHandler(this.mniFileAdd_Click);
            // 
            // mniFileChange
            // 
            this.mniFileChange.Image = global::nmProjSettings.Properties.Resources.edit;
            this.mniFileChange.Name = "mniFileChange";
            this.mniFileChange.Size = new System.Drawing.Size(151, 26);
            this.mniFileChange.Text = "Изменить";
            this.mniFileChange.Click += new System.EventHandler(this.mniFileChange_Click);
            // 
            // mniSeparator
            // 
            this.mniSeparator.Name = "mniSeparator";
            this.mniSeparator.Size = new System.Drawing.Size(148, 6);
            // 
            // mniFileRemove
            // 
            this.mniFileRemove.Image = global::nmProjSettings.Properties.Resources.delete;
            this.mniFileRemove.Name = "mniFileRemove";
            this.mniFileRemove.Size = new System.Drawing.Size(151, 26);
            this.mniFileRemove.Text = "Удалить";
            this.mniFileRemove.Click += new System.EventHandler(this.mniFileRemove_Click);
            // 
            // pbChange
            // 
            this.pbChange.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider.SetHelpKeyword(this.pbChange, "Setting_project/Save_files.htm");
            this.helpProvider.SetHelpNavigator(this.pbChange, System.Windows.Forms.HelpNavigator.Topic);
            this.pbChange.Location = new System.Drawing.Point(104, 4);
            this.pbChange.Name = "pbChange";
            this.helpProvider.SetShowHelp(this.pbChange, true);
            this.pbChange.Size = new System.Drawing.Size(90, 26);
            this.pbChange.TabIndex = 2;
            this.pbChange.Text = "Изменить";
            this.pbChange.UseVisualStyleBackColor = false;
            this.pbChange.Click += new System.EventHandler(this.pbChange_Click);
            // 
            // pbRemove
            // 
            this.pbRemove.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider.SetHelpKeyword(this.pbRemove, "Setting_project/Save_files.htm");
            this.helpProvider.SetHelpNavigator(this.pbRemove, System.Windows.Forms.HelpNavigator.Topic);
            this.pbRemove.Location = new System.Drawing.Point(200, 4);
            this.pbRemove.Name = "pbRemove";
            this.helpProvider.SetShowHelp(this.pbRemove, true);
            this.pbRemove.Size = new System.Drawing.Size(90, 26);
            this.pbRemove.TabIndex = 1;
            this.pbRemove.Text = "Удалить";
            this.pbRemove.UseVisualStyleBackColor = false;
            this.pbRemove.Click += new System.EventHandler(this.pbRemove_Click);
            // 
            // pbAdd
            // 
            this.pbAdd.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider.SetHelpKeyword(this.pbAdd, "Setting_project/Save_files.htm");
            this.helpProvider.SetHelpNavigator(this.pbAdd, System.Windows.Forms.HelpNavigator.Topic);
            this.pbAdd.Location = new System.Drawing.Point(8, 4);
            this.pbAdd.Name = "pbAdd";
            this.helpProvider.SetShowHelp(this.pbAdd, true);
            this.pbAdd.Size = new System.Drawing.Size(90, 26);
            this.pbAdd.TabIndex = 0;
            this.pbAdd.Text = "Добавить";
            this.pbAdd.UseVisualStyleBackColor = false;
            this.pbAdd.Click += new System.EventHandler(this.pbAdd_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // dfDestination
            // 
            this.dfDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpKeyword(this.dfDestination, "Setting_project/Save_files.htm");
            this.helpProvider.SetHelpNavigator(this.dfDestination, System.Windows.Forms.HelpNavigator.Topic);
            this.dfDestination.Location = new System.Drawing.Point(221, 2);
            this.dfDestination.Name = "dfDestination";
            this.dfDestination.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.dfDestination, true);
            this.dfDestination.Size = new System.Drawing.Size(575, 22);
            this.dfDestination.TabIndex = 2;
            this.dfDestination.Text = "dfDestination";
            // 
            // dfSource
            // 
            this.dfSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpKeyword(this.dfSource, "Setting_project/Save_files.htm");
            this.helpProvider.SetHelpNavigator(this.dfSource, System.Windows.Forms.HelpNavigator.Topic);
            this.dfSource.Location = new System.Drawing.Point(221, 3);
            this.dfSource.Name = "dfSource";
            this.dfSource.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.dfSource, true);
            this.dfSource.Size = new System.Drawing.Size(575, 22);
            this.dfSource.TabIndex = 3;
            this.dfSource.Text = "dfSource";
            // 
            // pnlStorage
            // 
            this.pnlStorage.Controls.Add(this.pbDefaultRootDir);
            this.pnlStorage.Controls.Add(this.pbSelectRootDir);
            this.pnlStorage.Controls.Add(this.tbRootDir);
            this.pnlStorage.Controls.Add(this.cbxSafeFileModeIsActive);
            this.pnlStorage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStorage.Location = new System.Drawing.Point(0, 294);
            this.pnlStorage.Name = "pnlStorage";
            this.pnlStorage.Size = new System.Drawing.Size(805, 30);
            this.pnlStorage.TabIndex = 3;
            // 
            // pbDefaultRootDir
            // 
            this.pbDefaultRootDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDefaultRootDir.BackColor = System.Drawing.SystemColors.Control;
            this.pbDefaultRootDir.Location = new System.Drawing.Point(769, 3);
            this.pbDefaultRootDir.Name = "pbDefaultRootDir";
            this.pbDefaultRootDir.Size = new System.Drawing.Size(27, 26);
            this.pbDefaultRootDir.TabIndex = 3;
            this.pbDefaultRootDir.Text = "X";
            this.pbDefaultRootDir.UseVisualStyleBackColor = false;
            this.pbDefaultRootDir.Visible = false;
            this.pbDefaultRootDir.Click += new System.EventHandler(this.pbDefaultRootDir_Click);
            // 
            // pbSelectRootDir
            // 
            this.pbSelectRootDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSelectRootDir.BackColor = System.Drawing.SystemColors.Control;
            this.pbSelectRootDir.Location = new System.Drawing.Point(674, 3);
            this.pbSelectRootDir.Name = "pbSelectRootDir";
            this.pbSelectRootDir.Size = new System.Drawing.Size(90, 26);
            this.pbSelectRootDir.TabIndex = 2;
            this.pbSelectRootDir.Text = "Выбрать...";
            this.pbSelectRootDir.UseVisualStyleBackColor = false;
            this.pbSelectRootDir.Visible = false;
            this.pbSelectRootDir.Click += new System.EventHandler(this.pbSelectRootDir_Click);
            // 
            // tbRootDir
            // 
            this.tbRootDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbRootDir.Location = new System.Drawing.Point(221, 4);
            this.tbRootDir.Name = "tbRootDir";
            this.tbRootDir.ReadOnly = true;
            this.tbRootDir.Size = new System.Drawing.Size(575, 22);
            this.tbRootDir.TabIndex = 1;
            // 
            // cbxSafeFileModeIsActive
            // 
            this.cbxSafeFileModeIsActive.Location = new System.Drawing.Point(6, 6);
            this.cbxSafeFileModeIsActive.Name = "cbxSafeFileModeIsActive";
            this.cbxSafeFileModeIsActive.Size = new System.Drawing.Size(220, 17);
            this.cbxSafeFileModeIsActive.TabIndex = 4;
            this.cbxSafeFileModeIsActive.Text = "Каталог сохраняемых файлов:";
            // 
            // pnlDestination
            // 
            this.pnlDestination.Controls.Add(this.dfDestination);
            this.pnlDestination.Controls.Add(this.lblDestination);
            this.pnlDestination.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlDestination.Location = new System.Drawing.Point(0, 352);
            this.pnlDestination.Name = "pnlDestination";
            this.pnlDestination.Size = new System.Drawing.Size(805, 28);
            this.pnlDestination.TabIndex = 5;
            this.pnlDestination.Visible = false;
            // 
            // lblDestination
            // 
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new System.Drawing.Point(6, 4);
            this.lblDestination.Name = "lblDestination";
            this.lblDestination.Size = new System.Drawing.Size(91, 17);
            this.lblDestination.TabIndex = 0;
            this.lblDestination.Text = "Получатель:";
            // 
            // pnlSource
            // 
            this.pnlSource.Controls.Add(this.dfSource);
            this.pnlSource.Controls.Add(this.lblSource);
            this.pnlSource.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSource.Location = new System.Drawing.Point(0, 324);
            this.pnlSource.Name = "pnlSource";
            this.pnlSource.Size = new System.Drawing.Size(805, 28);
            this.pnlSource.TabIndex = 6;
            // 
            // lblSource
            // 
            this.lblSource.Location = new System.Drawing.Point(6, 4);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(220, 17);
            this.lblSource.TabIndex = 0;
            this.lblSource.Text = "Сохраняемый файл:";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.cmnFilesFilter);
            this.panel5.Controls.Add(this.pbChange);
            this.panel5.Controls.Add(this.pbAdd);
            this.panel5.Controls.Add(this.pbRemove);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 259);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(805, 35);
            this.panel5.TabIndex = 7;
            // 
            // cmnFilesFilter
            // 
            this.cmnFilesFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmnFilesFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmnFilesFilter.FormattingEnabled = true;
            this.cmnFilesFilter.Items.AddRange(new object[] {
            "Файлы изображений (*.jpg; *.png; *.gif; *.bmp; *.ico)",
            "Все файлы (*.*)"});
            this.cmnFilesFilter.Location = new System.Drawing.Point(296, 5);
            this.cmnFilesFilter.Name = "cmnFilesFilter";
            this.cmnFilesFilter.Size = new System.Drawing.Size(500, 24);
            this.cmnFilesFilter.TabIndex = 5;
            this.cmnFilesFilter.SelectedIndexChanged += new System.EventHandler(this.cmnFilesFilter_SelectedIndexChanged);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.tvMain);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(805, 324);
            this.pnlTop.TabIndex = 8;
            // 
            // pnlStorageScheme
            // 
            this.pnlStorageScheme.Controls.Add(this.cbxDeleteForNonPareto);
            this.pnlStorageScheme.Controls.Add(this.cbxFolderPerCallIndex);
            this.pnlStorageScheme.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStorageScheme.Location = new System.Drawing.Point(0, 380);
            this.pnlStorageScheme.Name = "pnlStorageScheme";
            this.pnlStorageScheme.Size = new System.Drawing.Size(805, 50);
            this.pnlStorageScheme.TabIndex = 9;
            // 
            // cbxDeleteForNonPareto
            // 
            this.cbxDeleteForNonPareto.AutoSize = true;
            this.cbxDeleteForNonPareto.Location = new System.Drawing.Point(8, 24);
            this.cbxDeleteForNonPareto.Name = "cbxDeleteForNonPareto";
            this.cbxDeleteForNonPareto.Size = new System.Drawing.Size(310, 21);
            this.cbxDeleteForNonPareto.TabIndex = 6;
            this.cbxDeleteForNonPareto.Text = "Оставлять только для оптимальных точек";
            this.cbxDeleteForNonPareto.UseVisualStyleBackColor = true;
            this.cbxDeleteForNonPareto.CheckedChanged += new System.EventHandler(this.cbxDeleteForNonPareto_CheckedChanged);
            // 
            // cbxFolderPerCallIndex
            // 
            this.cbxFolderPerCallIndex.AutoSize = true;
            this.cbxFolderPerCallIndex.Location = new System.Drawing.Point(8, 3);
            this.cbxFolderPerCallIndex.Name = "cbxFolderPerCallIndex";
            this.cbxFolderPerCallIndex.Size = new System.Drawing.Size(397, 21);
            this.cbxFolderPerCallIndex.TabIndex = 5;
            this.cbxFolderPerCallIndex.Text = "Создавать подкаталог для каждой рассчитанной точки";
            this.cbxFolderPerCallIndex.UseVisualStyleBackColor = true;
            this.cbxFolderPerCallIndex.CheckedChanged += new System.EventHandler(this.cbxFolderPerCallIndex_CheckedChanged);
            // 
            // nmModelSafeFileListCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.pnlStorage);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlSource);
            this.Controls.Add(this.pnlDestination);
            this.Controls.Add(this.pnlStorageScheme);
            this.Name = "nmModelSafeFileListCtl";
            this.Size = new System.Drawing.Size(805, 430);
            this.VisibleChanged += new System.EventHandler(this.nmModelSafeFileListCtl_VisibleChanged);
            this.mnuTreeView.ResumeLayout(false);
            this.pnlStorage.ResumeLayout(false);
            this.pnlStorage.PerformLayout();
            this.pnlDestination.ResumeLayout(false);
            this.pnlDestination.PerformLayout();
            this.pnlSource.ResumeLayout(false);
            this.pnlSource.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlStorageScheme.ResumeLayout(false);
            this.pnlStorageScheme.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
