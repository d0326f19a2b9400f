/*
 * A dialog for picking the source parameter of a transfer parameter. Either constructor builds the
 * controls, loads localized captions and help, then calls ReInitDialogControls, which fills the
 * tree from the project and prunes it to eligible parameters. ReInitDialogControls then sets RefID
 * to preselect the current reference. The OK button is enabled only while a parameter node is
 * selected. The caller reads RefID after the dialog closes; the getter falls back to the last node
 * recorded by AfterSelect.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using nmSharedConst;

namespace nmProjSettings
{
    /// <summary>
    /// Summary description for dlgParamTransferSelect.
    /// </summary>
    public class dlgParamTransferSelect : nmWinControls.nmForm
    {
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.TreeView trvMain;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

    /// <summary>
    /// Project the tree was built from; while it is null, the RefID getter returns 0 and the setter
    /// clears the selection.
    /// </summary>
    private nmProjInfo.nmProjInfoCls m_ProjInfo;
    private System.Windows.Forms.TreeNode m_ndSelected; // the last selected node: Mono's TreeView forgets its selection when the closed dialog's handle goes

        public dlgParamTransferSelect()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Localized captions and help strings are applied after InitializeComponent, so they
            // replace the designer's literal texts.
            this.InitTextValuesnmProjSettingsdlgParamTransferSelect(); this.InitHelpTextValuesnmProjSettingsdlgParamTransferSelect();//++++++==============nmMUI
            // With no project and refID 0, the RefID setter clears the selection, so OK starts
            // disabled.
            ReInitDialogControls(null, null, null, null, null, 0, true, false, null);
        }
        
        private void InitTextValuesnmProjSettingsdlgParamTransferSelect()
        {
            //++++++========== SupportTestRes.ini in section [nmProjSettings_dlgParamTransferSelect] ==========================
            this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelect_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelect_Button_pbCancel_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgParamTransferSelect_Button_pbOk_Text;
        }

        /// <summary>
        /// The flags are passed through to ReInitDialogControls; nmfpiCur is the parameter being
        /// edited, and it is kept out of the list.
        /// </summary>
        public dlgParamTransferSelect(
            nmProjInfo.nmProjInfoCls nmpiProjInfo,
            nmProjInfo.nmModelInfo nmmiCur,
            nmProjInfo.nmDataFileInfo nmdfiCur,
            nmProjInfo.nmFileParamInfo nmfpiCur,
            System.Windows.Forms.ImageList imgListMain,
            uint refID,
            bool showOutputs = true,
            bool showTransfers = false,
            System.Collections.Generic.HashSet<uint> ignoreElemList = null,
            bool bCheckOut = false,
            bool showStringID = false,
            bool showArrays = false) // The callers' twelfth argument: this tree lists no arrays, so it is not read.
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.InitTextValuesnmProjSettingsdlgParamTransferSelect(); this.InitHelpTextValuesnmProjSettingsdlgParamTransferSelect();//++++++==============nmMUI

            ReInitDialogControls(nmpiProjInfo, nmmiCur, nmdfiCur, nmfpiCur, imgListMain, refID, showOutputs, showTransfers,
                ignoreElemList, bCheckOut, showStringID);
        }

        private void InitHelpTextValuesnmProjSettingsdlgParamTransferSelect()
        {
            // Points help at the current language's file, replacing the designer's HelpNamespace
            // value.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            //++++++========== SupportHelpTestRes.ini in section [nmProjSettings_dlgParamTransferSelect] ==========================
            helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamTransferSelect_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamTransferSelect_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpString(trvMain, nmMUI.nmMUISupportHelp.nmProjSettings_dlgParamTransferSelect_TreeView_trvMain_helpProvider_HelpString);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called from Dispose rather than
            // a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("trvMain");
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.trvMain = new nmWinControls.nmTreeView();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(262, 228);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 27);
            this.pbCancel.TabIndex = 5;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(167, 228);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 27);
            this.pbOk.TabIndex = 4;
            this.pbOk.Text = "OK";
            // 
            // trvMain
            // 
            this.trvMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.trvMain, "Список параметров, которые могут быть выбраны в качестве источника для трансфер п" +
        "араметра.");
            this.trvMain.HideSelection = false;
            this.trvMain.Location = new System.Drawing.Point(10, 9);
            this.trvMain.Name = "trvMain";
            treeNode1.Name = "";
            treeNode1.Text = "trvMain";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.helpProvider.SetShowHelp(this.trvMain, true);
            this.trvMain.Size = new System.Drawing.Size(340, 200);
            this.trvMain.TabIndex = 6;
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // dlgParamTransferSelect
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(362, 263);
            this.Controls.Add(this.trvMain);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgParamTransferSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор источника для трансфер параметра";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Called after every rebuild and selection change, so OK tracks whether the selected node
        /// is a parameter per nmTvMainHelper.IsParam.
        /// </summary>
        protected void ResetButtonsEnabled()
        {
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, nmTvMainHelper.IsParam(trvMain.SelectedNode));
        }

        protected void ReInitDialogControls(
            nmProjInfo.nmProjInfoCls nmpiProjInfo,
            nmProjInfo.nmModelInfo nmmiCur,
            nmProjInfo.nmDataFileInfo nmdfiCur,
            nmProjInfo.nmFileParamInfo nmfpiCur,
            System.Windows.Forms.ImageList imgListMain,
            uint uiRefID,
            bool showOutputs,
            bool showTransfers,
            System.Collections.Generic.HashSet<uint> ignoreElemList,
            bool bCheckOut = false,
            bool showStringID = false)
        {
            m_ProjInfo = nmpiProjInfo;
            // The image list is assigned before the tree is filled, so the nodes Update creates
            // can use its icons.
            trvMain.ImageList = imgListMain;
            // A null ignore list becomes an empty set, so the Contains calls below need no null
            // checks.
            if (ignoreElemList == null)
            {
                ignoreElemList = new System.Collections.Generic.HashSet<uint>();
            }
            // Rebuilds the whole tree from the project; the pruning below works on this fresh
            // tree.
            nmTvMainHelper.Update(
                trvMain,
                m_ProjInfo,
                true,
                true,
                false,
                true,
                null,
                nmProjInfo.iosoProjTemplateType.nmptxtMixed,
                true,
                true,
                showStringID);
            //
            nmTreeNodeCln ndsToRmve = new nmTreeNodeCln();
            //
            System.Windows.Forms.TreeNode nmTvRoot = nmTvMainHelper.GetRoot(trvMain);
            // Removals are collected in lists and applied after each loop, because removing from a
            // node collection while foreach walks it would disturb the enumeration.
            foreach (System.Windows.Forms.TreeNode model in nmTvRoot.Nodes)//models
            {
                // Unboxing cast: every model, file and parameter node's Tag must be a boxed uint,
                // or an InvalidCastException is thrown here and in the loops below.
                if (ignoreElemList.Contains((uint)model.Tag))
                {
                    ndsToRmve.Add(model);
                    continue;
                }
                //
                nmTreeNodeCln tnToRmve = new nmTreeNodeCln();
                nmProjInfo.nmModelInfo nmmi_model = nmTvMainHelper.ToModelInfo(m_ProjInfo, model);
                if (nmmi_model.isLoop)
                {
                    ndsToRmve.Add(model);
                    continue;
                }
                //
                bool tf = nmProjInfo.nmProjInfoHelper.CheckTransfer(nmpiProjInfo, nmmiCur, nmmi_model);
                // When the edited model is a loop, a candidate model that fails the transfer check
                // is removed entirely.
                if (!tf && nmmiCur.isLoop)
                {
                    ndsToRmve.Add(model);
                    continue;
                }
                //
                if (nmmi_model.isLoop)
                {
                    if (tf)
                    {
                        var file = nmmi_model.OutFiles[0];
                        bool isGeometryFile = nmTvMainHelper.IsGeometryFile(file);
                        System.Windows.Forms.TreeNode tnDatOutFile = nmTvMainHelper.AddChild(
                            model, "Parameters", isGeometryFile ? (int)nmTvModelIcon.ciImgIndexDataFileGeomIn : (int)nmTvModelIcon.ciImgIndexFileDatIn, file.ID, nmProjInfo.nmProjInfoElemType.nmpieFileParam);
                        tnDatOutFile.Tag = file.ID;
                        foreach (var param in file.Params)
                        {
                            int image_index = nmTvMainHelper.ParamImageIndexFromInfo(param.ID, param.Type, param.Format.FormatType);
                            System.Windows.Forms.TreeNode par_node = nmTvMainHelper.AddChild(
                                tnDatOutFile,
                                m_ProjInfo.ParamGetDisplayName(param),
                                image_index,
                                param.ID, nmProjInfo.nmProjInfoElemType.nmpieFileParam);
                            par_node.Tag = param.ID;
                        }
                    }
                    else
                    {
                        ndsToRmve.Add(model);
                    }
                    continue;
                }
                //
                bool filterDatFiles = !showOutputs || !tf;
                foreach (System.Windows.Forms.TreeNode nmdfControl in model.Nodes)//geoms, datOut
                {
                    if (ignoreElemList.Contains((uint)nmdfControl.Tag))
                    {
                        tnToRmve.Add(nmdfControl);
                        continue;
                    }
                    //
                    bool datOut = nmTvMainHelper.IsFileDatOut(nmdfControl);
                    // A file node with no children is removed at once; output files are also
                    // removed here when filterDatFiles is set.
                    bool removeNode = (nmdfControl.Nodes.Count <= 0) || (filterDatFiles && datOut);
                    //
                    if (!removeNode && (!datOut | bCheckOut))
                    {
                        nmTreeNodeCln tnpToRemove = new nmTreeNodeCln();
                        foreach (System.Windows.Forms.TreeNode nmpControl in nmdfControl.Nodes)//geom params, datOut groups
                        {
                            if (ignoreElemList.Contains((uint)nmpControl.Tag))
                            {
                                tnpToRemove.Add(nmpControl);
                                continue;
                            }
                            nmProjInfo.nmFileParamInfo nmpiCur = nmTvMainHelper.ToParamInfo(m_ProjInfo, nmpControl);
                            // A parameter goes if it fails the type check (showTransfers decides
                            // whether transfer parameters pass) or if it is the parameter being
                            // edited, so it cannot be its own source.
                            if (nmProjInfo.nmProjInfoHelper.CheckParamType(nmpiCur, true, showTransfers, true, false) == false
                                || nmpiCur.ID == nmfpiCur.ID)
                            {
                                tnpToRemove.Add(nmpControl);
                            }
                        }
                        //
                        foreach (System.Windows.Forms.TreeNode tn in tnpToRemove)
                        {
                            nmdfControl.Nodes.Remove(tn);
                        }
                        //
                        removeNode = (nmdfControl.Nodes.Count <= 0);
                    }
                    //
                    if (removeNode)
                    {
                        tnToRmve.Add(nmdfControl);
                    }
                }
                // When every child is marked, the collection is cleared in one call instead of
                // removing the nodes one by one.
                if (model.Nodes.Count == tnToRmve.Count)
                {
                    model.Nodes.Clear();
                }
                else
                {
                    foreach (System.Windows.Forms.TreeNode tn in tnToRmve)
                    {
                        model.Nodes.Remove(tn);
                    }
                }
                // A model left with no file nodes is removed from the root.
                if (model.Nodes.Count <= 0)
                {
                    ndsToRmve.Add(model);
                }
            }
            // clean from nodes
            foreach (System.Windows.Forms.TreeNode tn in ndsToRmve)
            {
                nmTvRoot.Nodes.Remove(tn);
            }
            // Selection is restored only after pruning, so the setter searches the filtered tree;
            // if the reference was filtered out, no node is selected.
            RefID = uiRefID;
            //
            ResetButtonsEnabled();
        }

        /// <summary>
        /// Remembers the node so that RefID can still report it after the tree has lost its
        /// selection.
        /// </summary>
        private void trvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            m_ndSelected = e.Node;
            ResetButtonsEnabled();
        }

        /// <summary>
        /// Returns the selected parameter's ID, or 0 when nothing valid is selected. The getter
        /// reads the selected (or last selected) node's Tag without a null check, so it needs a
        /// selected node once project data is set.
        /// </summary>
        public uint RefID
        {
            get
            {
                if (m_ProjInfo == null)
                {
                    return 0;
                }
                // Falls back to the last node selected through AfterSelect.
                System.Windows.Forms.TreeNode nd = trvMain.SelectedNode ?? m_ndSelected;
                // A Tag that is not a uint becomes ID 0, which is then looked up like any other
                // ID.
                uint uiID = (uint)(nd.Tag is uint ? (uint)nd.Tag : 0);
                nmProjInfo.nmFileParamInfo nmfpiCur = m_ProjInfo.IdToFileParam(uiID);
                if (nmfpiCur != null)
                {
                    return nmfpiCur.ID;
                }
                return 0;
            }
            set
            {
                // Without a project, any value is treated as 0 and only clears the selection.
                if (m_ProjInfo == null)
                {
                    value = 0;
                }
                if (value == 0)
                {
                    trvMain.SelectedNode = null;
                    return;
                }
                //
                System.Windows.Forms.TreeNode nmTvRoot = nmTvMainHelper.GetRoot(trvMain);
                if (nmTvRoot == null)
                {
                    return;
                }
                //
                nmProjInfo.nmModelInfo nmmiCur = null;
                nmProjInfo.nmDataFileInfo nmdfiCur = null;
                // Also yields the owning model and data file, which guide the three-level search
                // below.
                nmProjInfo.nmFileParamInfo nmfpiCur = m_ProjInfo.IdToFileParam(value, out nmmiCur, out nmdfiCur);
                if (nmfpiCur == null)
                {
                    return;
                }
                // Walks model, then file, then parameter, matching each Tag against the looked-up
                // IDs; if no node matches, the current selection is left unchanged.
                foreach (System.Windows.Forms.TreeNode nmModel in nmTvRoot.Nodes)//models
                {
                    if ((uint)nmModel.Tag != nmmiCur.ID)
                    {
                        continue;
                    }
                    foreach (System.Windows.Forms.TreeNode nmDataFile in nmModel.Nodes)//geoms, datOut
                    {
                        if ((uint)nmDataFile.Tag != nmdfiCur.ID)
                        {
                            continue;
                        }
                        foreach (System.Windows.Forms.TreeNode nmParam in nmDataFile.Nodes)
                        {
                            if ((uint)nmParam.Tag != nmfpiCur.ID)
                            {
                                continue;
                            }
                            trvMain.SelectedNode = nmParam;
                            return;
                        }
                    }
                }
            }
        }
    }
}
