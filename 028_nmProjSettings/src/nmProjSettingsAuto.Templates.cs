/*
 * Keeps the templates tree view (trvTemplates) in step with a stored template hierarchy, alongside
 * other handlers of the project settings control. LoadTemplates reads the hierarchy through the
 * template helper and builds TreeNodes with TemplatesToTree. Each rename, expand, collapse, add,
 * delete or clear rebuilds the hierarchy with TemplatesFromTree and saves it. The _ISLoadTemplates
 * and _IsSaveTemplates flags keep loading and saving from re-entering each other, for example when
 * expand events fire while nodes are being rebuilt. The same class also syncs the parameter grid
 * filters with the trvMain selection, restores splitter layout, and handles the transfer link
 * editor callbacks that create or remove parameter and file transfers before rebuilding project
 * info.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using lornetroProjTemplateType = nmProjInfo.iosoProjTemplateType;
using lornetroProjTemplateTreeNodeTag = nmProjSettings.nmProjSettingsAuto.iosoProjTemplateTreeNodeTag;
using lornetroProjTemplateHelper = nmProjInfo.iosoProjTemplateHelper;
using lornetroProjTemplate = nmProjInfo.iosoProjTemplate;
using lornetroProjParamsGridCtl = nmProjSettings.iosoProjParamsGridCtl;
using lornetroProjTemplateTreeNode = nmProjInfo.iosoProjTemplateTreeNode;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Decides whether a trvMain node can receive a template of the given type. None never
        /// fits, and Project and TaskSet fit any node. ProcFile, DataIn and DataOut fit only where
        /// nmTvMainHelper.IsModel accepts the node. A type not listed in the switch falls through
        /// to true.
        /// </summary>
        private bool trvMainIsValidTargetNode(TreeNode nodeTarget, lornetroProjTemplateType type)
        {
            switch (type)
            {
                case lornetroProjTemplateType.None: return false;
                case lornetroProjTemplateType.Project: return true;
                case lornetroProjTemplateType.TaskSet: return true;
                case lornetroProjTemplateType.ProcFile: return nmTvMainHelper.IsModel(nodeTarget);
                case lornetroProjTemplateType.DataIn: return nmTvMainHelper.IsModel(nodeTarget);
                case lornetroProjTemplateType.DataOut: return nmTvMainHelper.IsModel(nodeTarget);
            }
            return true;
        }
        /// <summary>
        /// Climbs from nodeTarget through Parent until a node accepts the type. It returns the
        /// first node that does, or null when nodeTarget is null or no ancestor qualifies.
        /// </summary>
        private TreeNode trvMainGetValidTargetNode(TreeNode nodeTarget, lornetroProjTemplateType type)
        {
            while ((null != nodeTarget) && !trvMainIsValidTargetNode(nodeTarget, type))
            {
                nodeTarget = nodeTarget.Parent;
            }
            return nodeTarget;
        }
        private string GenerateUniqueName(string baseName, Dictionary<string, string> names)
        {
            return nmProjInfoCls.GenerateUniqueName(baseName, names);
        }

        /// <summary>
        /// Recursively copies a TreeNodeCollection into template nodes appended under pttnParent,
        /// keeping tree order, and returns pttnParent itself. A tagged node reuses its Info; an
        /// untagged node gets a type inferred from its icon.
        /// </summary>
        private lornetroProjTemplateTreeNode TemplatesFromTree(lornetroProjTemplateTreeNode pttnParent, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                lornetroProjTemplateTreeNode pttn = new lornetroProjTemplateTreeNode();
                if (node.Tag is lornetroProjTemplateTreeNodeTag nodeTag)
                {
                    pttn.Info = nodeTag.Info;
                }
                else
                {
                    // Untagged node: the root icon gives Project, and any model, loop, script or
                    // CAPI main icon gives TaskSet. The executable icon gives ProcFile and the
                    // input or output data icons give DataIn or DataOut. Any other index,
                    // including -1 on a plain group, gives None.
                    int imgIndex = node.ImageIndex;
                    if (nmTvModelIcon.ciImgIndexRoot == imgIndex) pttn.Info.Type = lornetroProjTemplateType.Project;
                    else if (nmTvModelIcon.ciImgIndexModel == imgIndex ||
                        nmTvModelIcon.ciImgIndexModelANSYS == imgIndex ||
                        nmTvModelIcon.ciImgIndexModelANSYSLinux == imgIndex ||
                        nmTvModelIcon.ciImgIndexModelFlow3D == imgIndex ||
                        nmTvModelIcon.ciImgIndexModelFlowVision == imgIndex ||
                        nmTvModelIcon.ciImgIndexModelMicrosoftExcel == imgIndex ||
                        nmTvModelIcon.ciImgIndexModelSolidWorks == imgIndex ||
                        nmTvModelIcon.ciImgIndexCreoParametric == imgIndex ||
                        nmTvModelIcon.ciImgIndexNX == imgIndex ||
                        nmTvModelIcon.ciImgIndexKOMPAS3D == imgIndex ||
                        nmTvModelIcon.ciImgIndexIronPython == imgIndex ||
                        nmTvModelIcon.ciImgIndexMathcad == imgIndex ||
                        nmTvModelIcon.ciImgIndexMATLAB == imgIndex ||
                        nmTvModelIcon.ciImgIndexLoop == imgIndex ||
                        nmTvModelIcon.ciImgIndexLoopBackAncor == imgIndex ||
                        nmTvModelIcon.ciImgIndexBash == imgIndex ||
                        nmTvModelIcon.ciImgIndexPython == imgIndex ||
                        nmTvModelIcon.ciImgIndexConnectionAPI == imgIndex ||
                        iosoCAPIModelLibrary.IsCAPIModelMainIndex(imgIndex))
                        pttn.Info.Type = lornetroProjTemplateType.TaskSet;
                    else if (nmTvModelIcon.ciImgIndexFileExe == imgIndex) pttn.Info.Type = lornetroProjTemplateType.ProcFile;
                    else if (nmTvModelIcon.ciImgIndexFileDatIn == imgIndex || nmTvModelIcon.ciImgIndexDataFileGeomIn == imgIndex) pttn.Info.Type = lornetroProjTemplateType.DataIn;
                    else if (nmTvModelIcon.ciImgIndexFileDatOut == imgIndex || nmTvModelIcon.ciImgIndexDataFileGeomOut == imgIndex) pttn.Info.Type = lornetroProjTemplateType.DataOut;
                    else pttn.Info.Type = lornetroProjTemplateType.None;
                }
                // Text, tooltip, icon and expanded state are stored so TemplatesToTree can rebuild
                // the node as it looked.
                pttn.Name = node.Text;
                pttn.Description = node.ToolTipText;
                pttn.ImageIndex = node.ImageIndex;
                pttn.Expanded = node.IsExpanded;
                // Children are filled into pttn before pttn is attached to its parent, so the
                // whole subtree is saved in one pass.
                if (node.Nodes.Count > 0)
                {
                    TemplatesFromTree(pttn, node.Nodes);
                }
                pttnParent.Nodes.Add(pttn);
            }
            return pttnParent;
        }
        /// <summary>
        /// The root is not a visible node; only its children stand for the top level of
        /// trvTemplates, and TemplatesToTree(root) likewise skips it.
        /// </summary>
        private lornetroProjTemplateTreeNode TemplatesFromTree()
        {
            lornetroProjTemplateTreeNode pttnRoot = new lornetroProjTemplateTreeNode();
            pttnRoot.Description = nmMUISupport.csTemplateRootFictionGroupDescription;
            return TemplatesFromTree(pttnRoot, this.trvTemplates.Nodes);
        }

        /// <summary>
        /// Inverse of TemplatesFromTree for one node and its subtree. A tag is attached only when
        /// the type is not None, so group folders keep a null Tag, which isGroupNode depends on.
        /// </summary>
        private void TemplatesToTree(lornetroProjTemplateTreeNode pttn, TreeNodeCollection nodes)
        {
            TreeNode node = new TreeNode();
            node.Text = pttn.Name;
            node.ToolTipText = pttn.Description;
            // The selected icon is set to the same index so the icon does not change when the node
            // is selected.
            node.SelectedImageIndex = node.ImageIndex = pttn.ImageIndex;
            if (pttn.Info.Type != lornetroProjTemplateType.None)
            {
                lornetroProjTemplateTreeNodeTag nodeTag = new lornetroProjTemplateTreeNodeTag();
                nodeTag.Info = pttn.Info;
                node.Tag = nodeTag;
            }
            nodes.Add(node);
            foreach(lornetroProjTemplateTreeNode pttnCur in pttn.Nodes)
            {
                TemplatesToTree(pttnCur, node.Nodes);
            }
            // Only group nodes are expanded again; template nodes always come back collapsed.
            // Expand raises AfterExpand, which calls SaveTemplates, and that call is skipped while
            // _ISLoadTemplates is set during LoadTemplates.
            if (pttn.Expanded && (lornetroProjTemplateType.None == pttn.Info.Type))
                node.Expand();
        }

        /// <summary>
        /// Clears the whole view first, so loading replaces the tree rather than merging into it.
        /// </summary>
        private void TemplatesToTree(lornetroProjTemplateTreeNode pttnRoot)
        {
            this.trvTemplates.Nodes.Clear();
            foreach (lornetroProjTemplateTreeNode pttn in pttnRoot.Nodes)
            {
                TemplatesToTree(pttn, this.trvTemplates.Nodes);
            }
        }
        /// <summary>
        /// A group folder has no tag and either the root icon or no icon (-1). A tagged node is
        /// never treated as a group.
        /// </summary>
        private bool isGroupNode(TreeNode node)
        {
            return null != node && null == node.Tag && (nmTvModelIcon.ciImgIndexRoot == node.ImageIndex || -1 == node.ImageIndex);
        }

        /// <summary>
        /// A file-backed template carries a template tag whose DataLocation is non-empty.
        /// </summary>
        private bool isProjTemplateNode(TreeNode node)
        {
            return null != node && null != node.Tag && node.Tag is lornetroProjTemplateTreeNodeTag lornetroTagObject && !string.IsNullOrEmpty(lornetroTagObject.Info.DataLocation);
        }

        /// <summary>
        /// Any non-null node that is neither a group nor file-backed counts as internal. Examples
        /// are a tagged node with an empty DataLocation, or an untagged node with a model icon.
        /// Internal nodes cannot be renamed, and the Delete item is disabled for them.
        /// </summary>
        private bool isInternalTemplateNode(TreeNode node)
        {
            if (null == node)
                return false;
            if (isGroupNode(node))
                return false;
            if (isProjTemplateNode(node))
                return false;
            return true;
        }
        /// <summary>
        /// Saves the whole tree unless a load or save is already running. The finally block clears
        /// the flag even when the helper throws; otherwise every later save would be skipped.
        /// </summary>
        private void SaveTemplates()
        {
            if (_ISLoadTemplates) return;
            if (_IsSaveTemplates) return;
            try
            {
                _IsSaveTemplates = true;
                lornetroProjTemplateHelper.SaveTemplates(TemplatesFromTree());
            }
            finally
            {
                _IsSaveTemplates = false;
            }
        }
        /// <summary>
        /// An empty RegTemplateDir clears and disables the tree. Otherwise the tree is enabled, the
        /// hierarchy is loaded, and the lblFreeTemplates tooltip shows the template file name
        /// without its extension.
        /// </summary>
        private void LoadTemplates()
        {
            if (_ISLoadTemplates) return;
            if (_IsSaveTemplates) return;
            try
            {
                _ISLoadTemplates = true;
                if (string.IsNullOrEmpty(lornetroProjTemplateHelper.RegTemplateDir))
                {
                    trvTemplates.Nodes.Clear();
                    trvTemplates.Enabled = false;
                }
                else
                {
                    trvTemplates.Enabled = true;
                    lornetroProjTemplateTreeNode pttn = lornetroProjTemplateHelper.LoadTemplates();
                    toolTip.SetToolTip(lblFreeTemplates, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblFreeTemplates_Text + " " + System.IO.Path.GetFileNameWithoutExtension(lornetroProjTemplateHelper.RegTemplateFile));
                    TemplatesToTree(pttn);
                }
            }
            finally
            {
                _ISLoadTemplates = false;
            }
        }
        /// <summary>
        /// Label is null when the user leaves the text unchanged and empty when they clear it; both
        /// cancel the edit. Node.Text is assigned before saving because TreeView applies the new
        /// label only after this event returns, and TemplatesFromTree reads node.Text.
        /// </summary>
        private void trvTemplates_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
            }
            else
            {
                e.Node.Text = e.Label;
                SaveTemplates();
            }
            // Editing is switched off again, so only mniRename_Click can start the next edit.
            trvTemplates.LabelEdit = false;
        }
        /// <summary>
        /// Expanded state is part of the saved hierarchy, so each expand or collapse saves.
        /// </summary>
        private void trvTemplates_AfterExpand(object sender, TreeViewEventArgs e)
        {
            SaveTemplates();
        }
        private void trvTemplates_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            SaveTemplates();
        }
        /// <summary>
        /// Groups and file-backed templates can be renamed; internal nodes cannot.
        /// </summary>
        private void trvTemplates_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            e.CancelEdit = isInternalTemplateNode(e.Node);
        }
        private void mnuTemplates_Popup(object sender, EventArgs e)
        {
            // isInternalTemplateNode(null) is false, so Delete is enabled with no selection;
            // nmiTemplatesDelete_Click then returns early.
            nmiTemplatesDelete.Enabled = !isInternalTemplateNode(trvTemplates.SelectedNode);
            mniRename.Enabled = (null != trvTemplates.SelectedNode);
        }
        private void nmiTemplatesAddFolder_Click(object sender, EventArgs e)
        {
            // The new group goes through trvTemplatesInsertNode relative to the selected node,
            // then the tree is saved.
            trvTemplatesInsertNode(trvTemplates.SelectedNode, new TreeNode(nmMUISupport.csProjSetttingsTemplates_trvTemplatesNewGroupName));
            SaveTemplates();
        }
        /// <summary>
        /// Deletes stored data for a node. For a file-backed template, the path is
        /// RegTemplateDataDir joined directly to DataLocation, a dot and the extension for its
        /// type, with no separator added. For a group it recurses into the children. Internal nodes
        /// delete nothing.
        /// </summary>
        private void DeleteTemplateFiles(TreeNode node)
        {
            if (isProjTemplateNode(node))
            {
                lornetroProjTemplateTreeNodeTag nodeTag = (lornetroProjTemplateTreeNodeTag)node.Tag;
                string projFile = nodeTag.Info.DataLocation;
                string path = lornetroProjTemplateHelper.RegTemplateDataDir + projFile + "." + lornetroProjTemplateHelper.TemplateProjectExtension(nodeTag.Info.Type);
                if (System.IO.File.Exists(path))
                    System.IO.File.Delete(path);
            }
            else if (isGroupNode(node))
            {
                foreach(TreeNode nodeCur in node.Nodes)
                {
                    DeleteTemplateFiles(nodeCur);
                }
            }
        }
        private void nmiTemplatesDelete_Click(object sender, EventArgs e)
        {
            TreeNode node = this.trvTemplates.SelectedNode;
            if (null == node)
                return;
            // A tagged node or an empty group is removed without asking; an untagged node with
            // children asks for confirmation first.
            bool delete = (null != node.Tag) || (0 == node.Nodes.Count);
            if (!delete)
            {
                DialogResult dr = nmMessageBox.ShowQuestionOkCancel("Группа не пустая. Вы уверены, что хотите удалить ее и все ее содержимое?", MessageBoxDefaultButton.Button1);
                if (DialogResult.OK == dr)
                    delete = true;
            }
            if (delete)
            {
                // Files are deleted before node.Remove, while the children are still reachable
                // through node.Nodes.
                DeleteTemplateFiles(node);
                node.Remove();
                SaveTemplates();
            }
        }
        private void nmiTemplatesClear_Click(object sender, EventArgs e)
        {
            // After confirmation, files of every top-level subtree are deleted, then the tree is
            // cleared and an empty hierarchy is saved.
            DialogResult dr = nmMessageBox.ShowQuestionOkCancel(nmMUISupport.csTemplateDeleteAllGroupsQuestion, MessageBoxDefaultButton.Button1);
            if (DialogResult.OK == dr)
            {
                foreach(TreeNode nodeCur in trvTemplates.Nodes)
                {
                    DeleteTemplateFiles(nodeCur);
                }
                trvTemplates.Nodes.Clear();
                SaveTemplates();
            }
        }
        private void nmiTemplatesProperties_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Imports models into a fresh project through the import dialog. With exactly one model,
        /// it builds a TaskSet template named after the model, with the model's description and
        /// icon. With zero or several models, it builds a Project template with the prefixed
        /// project name and the root icon. A null from CreateTemplateProjectNode ends the handler,
        /// and any exception is caught and discarded without a message.
        /// </summary>
        private void nmiTemplatesImportModels_Click(object sender, EventArgs e)
        {
            nmProjInfoCls projInfoNew = new nmProjInfoCls();
            frmModelImport fmImport = new frmModelImport();
            fmImport.Imglist = ImageListMain;
            fmImport.ProjInfoTarget = projInfoNew;
            if (DialogResult.OK != fmImport.ShowDialog(this))
                return;
            try
            {
                TreeNode node = null;
                nmProjInfo.iosoProjTemplateType type = lornetroProjTemplateType.None;
                if (1 == projInfoNew.Models.Count)
                {
                    type = lornetroProjTemplateType.TaskSet;
                    nmModelInfo mi = projInfoNew.Models[0];
                    projInfoNew.Name = mi.Name;
                    node = CreateTemplateProjectNode(projInfoNew, type);
                    if (null == node) return;
                    projInfoNew.Description = mi.Description;
                    node.SelectedImageIndex = node.ImageIndex = mi.ModelImageIndex;
                }
                else
                {
                    type = lornetroProjTemplateType.Project;
                    projInfoNew.Name = nmMUISupport.csTemplateProjNamePrefix + projInfoNew.Name;
                    node = CreateTemplateProjectNode(projInfoNew, type);
                    if (null == node) return;
                    node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexRoot;
                }
                // The node is inserted relative to the current selection with the chosen type.
                trvTemplatesInsertNode(this.trvTemplates.SelectedNode, node, true, type);
            }
            catch (Exception)
            {
            }
        }
        private void nmiTemplatesSelect_Click(object sender, EventArgs e)
        {
        }
        private void nmiTemplatesImport_Click(object sender, EventArgs e)
        {
            // The tree is reloaded after import so the imported templates appear.
            lornetroProjTemplate.Import();
            LoadTemplates();
        }
        private void nmiTemplatesExport_Click(object sender, EventArgs e)
        {
            lornetroProjTemplate.Export();
        }

        private void trvTemplates_Enter(object sender, EventArgs e)
        {
            pnlDataFileDetail.Visible = false;
        }

        private void lvModelTypes_Enter(object sender, EventArgs e)
        {
            pnlDataFileDetail.Visible = false;
        }

        /// <summary>
        /// Restores layout once, on the first time the control becomes visible, and not while the
        /// project is closing. Each list is hidden and then shown again when it was visible. The
        /// stored element height is saved around the hide call and written back, so the later show
        /// uses the original height.
        /// </summary>
        private void nmProjSettingsAuto_VisibleChanged(object sender, EventArgs e)
        {
            if (nmProjInfoCls.ProjClosing) return;
            if (!this.Visible || _visibleInited) return;
            _visibleInited = true;
            // Baseline for pnlMainLeft_SizeChanged, which works from the height change since the
            // last event.
            _pnlMainLeftOldHeight = this.pnlMainLeft.Height;
            spltTemplatesBase.SplitPosition = _spltTemplatesBase_SplitPosition_cached;
            trvTemplates.Visible = _visibleTemplates;
            int _elemHeightTemp = _elemHeight2;
            bool visibleTemplates = _visibleTemplates;
            TemplatesVisible(false);
            _elemHeight2 = _elemHeightTemp;
            if (visibleTemplates) TemplatesVisible(true);
            lvModelTypes.Visible = _visibleModelTypes;
            int _elemHeightTemp1 = _elemHeight1;
            bool visibleModelTypes = _visibleModelTypes;
            ModelTemplatesVisible(false);
            _elemHeight1 = _elemHeightTemp1;
            if (visibleModelTypes) ModelTemplatesVisible(true);
        }

        private void pnlMainLeft_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves the splitter by the change in panel height, keeping its distance from the bottom.
        /// Example: the height grows from 400 to 500 with the split at 150, so the split becomes
        /// 250 and the baseline becomes 500.
        /// </summary>
        private void pnlMainLeft_SizeChanged(object sender, EventArgs e)
        {
            if (lornetroExternalManagement.IsApplicationExiting) return;
            splitterModelTemplates.SplitPosition = splitterModelTemplates.SplitPosition + pnlMainLeft.Height - _pnlMainLeftOldHeight;
            _pnlMainLeftOldHeight = pnlMainLeft.Height;
        }

        private void cbxCoreLoadModeAdaptive_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while _projInfoUpdateLoaded is set; otherwise the mode is written to
            // m_ProjInfo, marked dirty and announced.
            if (_projInfoUpdateLoaded) return;
            m_ProjInfo.CoresLoadMode = cbxCoreLoadModeAdaptive.Checked ? nmProjInfo.CoresLoadModes.Adaptive : nmProjInfo.CoresLoadModes.Fixed;
            SetDirty(nmProjInfoCls.DirtyFlags.Other);
            FireProjInfoChanged();
        }
        public void ShowCPUSettingsPage()
        {
            tabMain.SelectedTab = tbpCPU;
            FillCpuListIfSelected();
        }

        private void tsbCollapseAll_Click(object sender, EventArgs e)
        {
            // The root is expanded again after CollapseAll, so the top level stays visible.
            trvMain.CollapseAll();
            nmTvMainHelper.GetRoot(trvMain).Expand();
        }

        private void tsbExpandAll_Click(object sender, EventArgs e)
        {
            trvMain.ExpandAll();
        }

        /// <summary>
        /// Opens trvMain's context menu at the centre of the selected node. With no selection it
        /// focuses the tree and selects the root first. Menu item states are reset before showing.
        /// </summary>
        private void tsbMenu_Click(object sender, EventArgs e)
        {
            TreeNode node = trvMain.SelectedNode;
            if (null == node)
            {
                node = nmTvMainHelper.GetRoot(trvMain);
                trvMain.Focus();
                trvMain.SelectedNode = node;
                node.EnsureVisible();
            }
            trvMainMenuEnabledReset(node);
            Rectangle nodeBounds = node.Bounds;
            // Coordinates are in trvMain client space. Example: bounds at left 20, top 40, size
            // 100 by 16 give the point (70, 48).
            trvMain.ContextMenuStrip.Show(this.trvMain, new System.Drawing.Point(nodeBounds.Left + nodeBounds.Width / 2, nodeBounds.Top + nodeBounds.Height / 2));
        }

        private void mniCompressStringID_Click(object sender, EventArgs e)
        {
            m_ProjInfo.CompressStringID();
            ProjInfoChangedInternal();
            // The Python editor is refreshed only when it was the last editor shown.
            if (_previousEditor == PythonEditor) PythonEditor.UpdateUI();
        }

        /// <summary>
        /// Clears cached values, then runs modelLinksSetData for every model and finally for the
        /// model that was shown, so modelLinks ends on that model. The assert logs when
        /// SetDefaultValues is off. Errors are logged, and redraw is turned back on in finally.
        /// </summary>
        private void mniResetParamsFromDefault_Click(object sender, EventArgs e)
        {
            modelLinks.ClearCachedValues();
            SharedLog.AddToLogAssertIf("nmProjSettingsAuto.mniResetParamsFromDefault_Click: предполагается, что включено свойство LoadDefaultValues.", !modelLinks.SetDefaultValues);
            SetRedraw(false);
            try
            {
                nmModelInfo mi = modelLinks.Model;
                foreach (nmModelInfo miCur in m_ProjInfo.Models)
                    modelLinksSetData(modelLinks.Mode, miCur);
                modelLinksSetData(modelLinks.Mode, mi);
                RaiseNeedResetParamsFromDefault();
            }
            catch (Exception exc)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniResetParamsFromDefault_Click", exc, true);
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void mniRename_Click(object sender, EventArgs e)
        {
            if (this.trvTemplates.SelectedNode == null)
                return;
            // BeforeLabelEdit can still cancel this edit for internal nodes, and AfterLabelEdit
            // turns LabelEdit off again.
            trvTemplates.LabelEdit = true;
            trvTemplates.SelectedNode.BeginEdit();
        }

        private void grdAllParams_CurrentParamChanged(object sender, nmProjInfo.nmFileParamInfo oldParam, nmProjInfo.nmFileParamInfo newParam)
        {
            // The flag is saved, set for the call and then restored to its saved value rather than
            // to false, so an outer caller's setting survives. Exceptions are swallowed, so the
            // restore line always runs.
            bool grdAllParams_IgnoreUpdatingSave = _grdAllParams_IgnoreUpdating;
            _grdAllParams_IgnoreUpdating = true;
            try
            {
                TreeNode nodeFind = nmTvMainHelper.Find(m_ProjInfo, trvMain, newParam);
                if (nodeFind != null)
                    trvMain.SelectedNode = nodeFind;
            }
            catch (Exception)
            {
            }
            _grdAllParams_IgnoreUpdating = grdAllParams_IgnoreUpdatingSave;
        }

        private void grdAllParams_CurrentParamDataChanged(object sender, EventArgs e)
        {
            bool grdAllParams_IgnoreUpdatingSave = _grdAllParams_IgnoreUpdating;
            _grdAllParams_IgnoreUpdating = true;
            try
            {
                // The tree is refreshed and the change announced only when the grid's current
                // parameter has a node in trvMain.
                TreeNode nodeFind = nmTvMainHelper.Find(m_ProjInfo, trvMain, grdAllParams.CurrentParam);
                if (nodeFind != null)
                {
                    UpdateTree(trvMain, true, 0);
                    ProjInfoChangedInternal();
                }
            }
            catch (Exception)
            {
            }
            _grdAllParams_IgnoreUpdating = grdAllParams_IgnoreUpdatingSave;
        }

        private void pbSplitContainerAllParamsPanelsChange_Click(object sender, EventArgs e)
        {
            // Toggles the split direction between vertical and horizontal.
            splitContainerAllParams.Orientation = (splitContainerAllParams.Orientation == System.Windows.Forms.Orientation.Vertical) ? System.Windows.Forms.Orientation.Horizontal : System.Windows.Forms.Orientation.Vertical;
        }

        private void rbAllParamsOnlyIn_CheckedChanged(object sender, EventArgs e)
        {
            // Applies the In filter. The trvMain selection is carried into the grid only for an
            // input parameter, whose Tag holds its uint ID.
            if (rbAllParamsOnlyIn.Checked)
            {
                grdAllParams.ShowingParamFilter = lornetroProjParamsGridCtl.ShowingParamFilters.In;
                if (nmTvMainHelper.IsParam(this.trvMain.SelectedNode) && !nmTvMainHelper.IsParamOut(this.trvMain.SelectedNode))
                {
                    grdAllParams.CurrentParam = m_ProjInfo.IdToFileParam((uint)this.trvMain.SelectedNode.Tag);
                }
            }
        }

        private void rbAllParamsOnlyOut_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAllParamsOnlyOut.Checked)
            {
                // Applies the Out filter and carries over the selection only when it is an output
                // parameter.
                grdAllParams.ShowingParamFilter = lornetroProjParamsGridCtl.ShowingParamFilters.Out;
                if (nmTvMainHelper.IsParamOut(this.trvMain.SelectedNode))
                {
                    grdAllParams.CurrentParam = m_ProjInfo.IdToFileParam((uint)this.trvMain.SelectedNode.Tag);
                }
            }
        }

        private void rbAllParams_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAllParams.Checked)
            {
                // With no filter, any selected parameter node is carried into the grid.
                grdAllParams.ShowingParamFilter = lornetroProjParamsGridCtl.ShowingParamFilters.All;
                if (nmTvMainHelper.IsParam(this.trvMain.SelectedNode))
                {
                    grdAllParams.CurrentParam = m_ProjInfo.IdToFileParam((uint)this.trvMain.SelectedNode.Tag);
                }
            }
        }

        private HashSet<int> transLinkEditor_NeedPossibleTransferDestinations(object sender, int idSrc)
        {
            return m_ProjInfo.CollectFreeTransferDestinations(idSrc);
        }

        /// <summary>
        /// Creates a transfer link. The source is looked up first as a parameter, then as a data
        /// file. A parameter source needs a non-Constant destination parameter; a file source needs
        /// a destination data file. Each path must pass CheckBeforeChangeProjSettings, with true
        /// for parameters and false for files. It returns false when a check fails, and true after
        /// project info is rebuilt, even if the rebuild throws.
        /// </summary>
        private bool transLinkEditor_LinkCreated(object sender, int idSrc, int idDst)
        {
            nmProjInfo.nmFileParamInfo pSrc = m_ProjInfo.IdToFileParam((uint)idSrc);
            nmProjInfo.nmDataFileInfo df = null == pSrc ? m_ProjInfo.IdToDataFile((uint)idSrc) : null;
            if ((null == df) && (null == pSrc)) return false;
            if (null != pSrc)
            {
                nmProjInfo.nmFileParamInfo pDst = m_ProjInfo.IdToFileParam((uint)idDst);
                if (null == pDst) return false;
                if (pDst.Type == nmProjInfo.nmFileParamType.Constant) return false;
                if (!CheckBeforeChangeProjSettings(true))
                    return false;
                // RefID is assigned first, so the cache lookups below use the source ID idSrc. A
                // missing cache entry only logs an assert.
                pDst.RefID = (uint)idSrc;
                pDst.Type = nmProjInfo.nmFileParamType.Transfer;
                //  Меняем знчение параметра принимающего данные трансфера: 
                //   - Ранее хранившееся значение помещается в значения по умолчанию, откуда заберется при перекомпилиции значения по умолчанию.
                if (modelLinks.CachedValues.ContainsKey(pDst.RefID))
                {
                    object oldValDefault = modelLinks.CachedValues[pDst.RefID];
                    nmProjInfoCls.AddToLogAssertIf("transLinkEditor_LinkCreated. Значение параметра-источника трансфера == null (modelLinks.CachedValues от pDst.RefID = " + pDst.RefID.ToString() + ")", null == oldValDefault);
                    modelLinks.SetCachedValue(pDst.RefID, oldValDefault, true);
                }
                else
                {
                    nmProjInfoCls.AddToLogAssertIf("transLinkEditor_LinkCreated. Не найден параметр-источник трансфера (modelLinks.CachedValues от pDst.RefID = " + pDst.RefID.ToString() + ")", true);
                }
            }
            else
            {
                nmProjInfo.nmDataFileInfo dst = m_ProjInfo.IdToDataFile((uint)idDst);
                if (null == dst) return false;
                if (!CheckBeforeChangeProjSettings(false))
                    return false;
                // The destination file now takes its data from the source file df.
                dst.nmdfiTransferFile = df;
            }

            // Redraw is turned off for the rebuild. The catch swallows every exception, so
            // SetRedraw(true) is always reached.
            SetRedraw(false);
            try
            {
                ProjInfoUpdate(ref m_ProjInfo);
            }
            catch (Exception)
            {
            }
            SetRedraw(true);
            return true;
        }

        /// <summary>
        /// Removes a transfer link. A destination parameter must be a Transfer whose RefID equals
        /// idSrc; it is turned back into an Input parameter. A destination file must currently take
        /// its transfer from idSrc; it is then either removed from its model or detached. It
        /// returns false on any mismatch, on a failed check or on Cancel.
        /// </summary>
        private bool transLinkEditor_LinkRemoved(object sender, int idSrc, int idDst)
        {
            nmProjInfo.nmFileParamInfo pDst = m_ProjInfo.IdToFileParam((uint)idDst);
            nmProjInfo.nmDataFileInfo dst = null == pDst ? m_ProjInfo.IdToDataFile((uint)idDst) : null;
            if ((null == pDst) && (null == dst)) return false;
            uint paramDstID = 0;
            uint paramDstRefID = 0;
            if (null != pDst)
            {
                if (pDst.Type != nmProjInfo.nmFileParamType.Transfer) return false;
                if (pDst.RefID != idSrc) return false;
                if (!CheckBeforeChangeProjSettings(true))
                    return false;
                string old = pDst.Name;
                // The name is blanked briefly, so GetParamByName(old) finds only another parameter
                // with the same name. With no match the name is restored; otherwise the user
                // confirms and the parameter gets a new name from ParamNameNew.
                pDst.Name = "";
                if (m_ProjInfo.GetParamByName(old) == null)
                {
                    pDst.Name = old;
                }
                else
                {
                    DialogResult dr = nmMessageBox.ShowQuestionOkCancel(string.Format(nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, old),
                        MessageBoxDefaultButton.Button1);
                    if (DialogResult.Cancel == dr)
                    {
                        pDst.Name = old;
                        return false;
                    }
                    pDst.Name = m_ProjInfo.ParamNameNew(pDst.Type, old);
                    nmMessageBox.Show(string.Format(nmMUISupport.nmProjSettingsAutoFileParamAddIsRenamed, pDst.Name));
                }
                // Both IDs are kept before RefID is cleared, because the default lookup and the
                // formula update below need the former source.
                paramDstID = pDst.ID;
                paramDstRefID = pDst.RefID;
                pDst.RefID = 0;
                pDst.Type = nmProjInfo.nmFileParamType.Input;

                //  Меняем знчение параметра принимающего данные трансфера: 
                //  - Ранее хранившееся значение забираиется из значений по умолчанию
                //  - Если это значение не найдено в значениях по умолчанию, то в модель записывается 0
                nmProjInfo.nmParamValueCln predParams = m_ProjInfo.GetPredefinedValues(false).InParams as nmProjInfo.nmParamValueCln;
                // The input value comes from the predefined input values. When it is null or an
                // empty string, the former source's predefined value is used, or 0 if none exists.
                // That value is also written to defaultValue.
                if (predParams.ItemExists(paramDstID))
                {
                    object val = predParams.Item(paramDstID).Val.Value;
                    if ((null == val) || ((val is string) && string.IsNullOrEmpty((string)val)))
                    {
                        val = nmProjInfo.nmProjInfoCls.GetParamValueByID(m_ProjInfo.GetPredefinedValues(true), paramDstRefID);
                        SharedLog.AddToLogAssertIf("transLinkEditor_LinkRemoved: не найдено значение по умолчанию для параметра, бывшего трансфером. Будет установлен 0.", null == val);
                        m_ProjInfo.IdToFileParam(paramDstID).defaultValue = val = (null == val) ? 0 : val;
                    }
                    modelLinks.SetCachedValue(paramDstID, val, true);
                }
                else
                {
                    nmProjInfoCls.AddToLogAssertIf("transLinkEditor_LinkRemoved. В значениях по умолчанию не найдено значение для параметра, который был приемником трансфера (GetPredefinedValues от paramDstID = " + paramDstID.ToString() + ")", true);
                }
            }
            else
            {
                if (null == dst.nmdfiTransferFile) return false;
                if (dst.nmdfiTransferFile.ID != idSrc) return false;
                nmProjInfo.nmDataFileInfo dfiSrc = m_ProjInfo.IdToDataFile((uint)idSrc);
                if (null == dfiSrc) return false;
                if (!CheckBeforeChangeProjSettings(false))
                    return false;
                nmProjInfo.nmModelInfo mi = m_ProjInfo.IdToModel(dst.ID);
                // Button2 makes No the default, which detaches the transfer but keeps the file.
                // Yes removes the file from the model's InFiles, and Cancel aborts.
                DialogResult dr = nmMessageBox.ShowQuestionYesNoCancel(this, string.Format(nmMUISupport.nmProjSettingsAuto_transLinkEditor_LinkRemoved_Question, dst.Name + " (" + System.IO.Path.GetFileName(dst.LocalPath) + ")", mi.Name),
                    MessageBoxDefaultButton.Button2);
                if (DialogResult.Yes == dr)
                {
                    mi.InFiles.Remove(dst);
                }
                else if (DialogResult.No == dr)
                {
                    dst.nmdfiTransferFile = null;
                }
                else
                    return false;
                //  При удалении трансфера на входной файл, проверяем, не стал ли этот файл, трансфером по отношению к какому либо выходному
                bool bFound = false;
                // The loops run only until bFound becomes true, stopping at the first file that
                // still takes its transfer from the source.
                for (int iModel = 0; iModel < m_ProjInfo.Models.Count && !bFound; iModel++)
                {
                    nmProjInfo.nmModelInfo miCur = m_ProjInfo.Models[iModel];
                    for (int i = 0; i < miCur.InFiles.Count && !bFound; i++)
                    {
                        nmProjInfo.nmDataFileInfo dfiCur = miCur.InFiles[i].nmdfiTransferFile;
                        bFound = dfiCur != null && dfiCur.ID == dfiSrc.ID;
                    }
                    for (int i = 0; i < miCur.OutFiles.Count && !bFound; i++)
                    {
                        nmProjInfo.nmDataFileInfo dfiCur = miCur.OutFiles[i].nmdfiTransferFile;
                        bFound = dfiCur != null && dfiCur.ID == dfiSrc.ID;
                    }
                }
                // bCopyFullFile is cleared only when no input or output file in any model still
                // takes its transfer from the source.
                if (!bFound)
                {
                    dfiSrc.bCopyFullFile = false;
                }
            }

            SetRedraw(false);
            try
            {
                ProjInfoUpdate(ref m_ProjInfo);
                modelLinksUpdate();
                // Both IDs are non-zero only on the parameter path, so the file path skips the
                // formula update.
                if ((paramDstID != 0) && (paramDstRefID != 0))
                    foreach (nmProjInfo.nmTaskInfo miCur in m_ProjInfo.Tasks)
                    {
                        // In every task, the former destination's Formula is set to the
                        // _stringIDStorage entry for the former source ID.
                        miCur.InParams.Item(paramDstID).Formula = m_ProjInfo._stringIDStorage[paramDstRefID];
                    }
            }
            catch (Exception)
            {
            }
            SetRedraw(true);
            return true;
        }
    }
}
