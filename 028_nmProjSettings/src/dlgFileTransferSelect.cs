/*
 * Shows the project tree pruned to the files that may serve as the source of a transfer file, and
 * reports or sets the chosen one. The constructor that takes project info stores it and calls
 * ReInitDialogControls, which builds the tree through nmTvMainHelper and then strips top folders
 * and entries in two passes. ResetButtonsEnabled runs after every selection change and at the end
 * of the rebuild, so OK is usable only while a data file node is selected. TransferFileInfo reads
 * the selection back through the stored project info and returns null when the parameterless
 * constructor was used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using nmShared;
using nmWinControls;
using nmProjInfo;
using nmGrid;
using nmSharedConst;
using nmNetworkTools;

namespace nmProjSettings
{
    public class dlgFileTransferSelect : nmForm
    {
        private System.Windows.Forms.TreeView trvMain;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only by the constructor that takes project info; TransferFileInfo's getter returns
        /// null while it is unset.
        /// </summary>
        private nmProjInfoCls m_nmpiProjInfo;
        public dlgFileTransferSelect()
        {
            InitializeComponent();
            InitTextValuesnmProjSettingsdlgFileTransferSelect();
            InitHelpTextValuesnmProjSettingsdlgFileTransferSelect();
        }

        private void InitHelpTextValuesnmProjSettingsdlgFileTransferSelect()
        {
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(trvMain, nmMUI.nmMUISupportHelp.nmProjSettings_dlgFileTransferSelect_TreeView_trvMain_helpProvider_HelpString);
            helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgFileTransferSelect_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgFileTransferSelect_Button_pbOk_helpProvider_HelpString);
        }

        private void InitTextValuesnmProjSettingsdlgFileTransferSelect()
        {
            this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgFileTransferSelect_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgFileTransferSelect_Button_pbCancel_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgFileTransferSelect_Button_pbOk_Text;
        }

        public dlgFileTransferSelect(nmProjInfoCls nmpiProjInfo, nmModelInfo nmmiCur, uint refId, ImageList imgListMain, HashSet<uint> ignoreElemList = null)
        {
            InitializeComponent();
            InitTextValuesnmProjSettingsdlgFileTransferSelect();
            InitHelpTextValuesnmProjSettingsdlgFileTransferSelect();
            m_nmpiProjInfo = nmpiProjInfo;
            // A null ignore list becomes an empty set, so ReInitDialogControls can call Contains
            // with no null checks.
            ReInitDialogControls(nmpiProjInfo, nmmiCur, refId, imgListMain, ignoreElemList == null ? new HashSet<uint>() : ignoreElemList);
        }

        /// <summary>
        /// Before form is fully closed, clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void ReInitDialogControls(nmProjInfoCls nmpiProjInfo, nmModelInfo nmmiCur, uint refId, ImageList imgListMain, HashSet<uint> ignoreElemList)
        {
            trvMain.ImageList = imgListMain;
            nmTvMainHelper.Update(trvMain, nmpiProjInfo, true, true, false, true);

            // Nodes are collected here and removed after each loop, because removing from a Nodes
            // collection while a foreach enumerates it would break the enumeration.
            nmTreeNodeCln nodesForRemove = new nmTreeNodeCln();
            TreeNode rootNode = nmTvMainHelper.GetRoot(trvMain);
            foreach (TreeNode ndElements in rootNode.Nodes)
            { //перечень основных папок
                nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(nmpiProjInfo, ndElements);
                // A top folder whose model is ignored, or does not support file transfer, is
                // dropped whole without looking at its children.
                if (ignoreElemList.Contains(nmmi.ID))
                {
                    nodesForRemove.Add(ndElements);
                    continue;
                }

                if (!nmmi.FileTransferSupported)
                {
                    nodesForRemove.Add(ndElements);
                    continue;
                }

                nmTreeNodeCln subNodesForRemove = new nmTreeNodeCln();
                // True when CheckTransfer rejects a transfer between the current model and this
                // folder's model; the variable holds the negated result.
                bool bCheckTransferResult = !nmProjInfoHelper.CheckTransfer(nmpiProjInfo, nmmiCur, nmmi);
                foreach (TreeNode ndElem in ndElements.Nodes)
                {
                    // The node whose Tag equals refId is selected and kept even if it is ignored
                    // or would fail the transfer check; a refId of 0 selects nothing. Child Tags
                    // are cast to uint, so every child must carry a boxed uint.
                    if ((refId != 0) && (refId == (uint)ndElem.Tag))
                    {
                        trvMain.SelectedNode = ndElem;
                    }
                    else if (ignoreElemList.Contains((uint)ndElem.Tag))
                    {
                        subNodesForRemove.Add(ndElem);
                        continue;
                    }
                    else
                    {
                        bool bFileDatOut = nmTvMainHelper.IsFileDatOut(ndElem);
                        // Together with the next block, a failed check removes every remaining
                        // child: a DatOut node is removed here, and a non-DatOut node (false and
                        // false) is removed just below. When the check passes, these two steps
                        // remove nothing.
                        bool bRemoved = (bCheckTransferResult && bFileDatOut);

                        if (!bRemoved && !bFileDatOut)
                        {
                            if (bCheckTransferResult)
                            {
                                bRemoved = true;
                            }
                        }

                        if (bRemoved)
                        {
                            subNodesForRemove.Add(ndElem);
                        }

                        // A node kept so far is still dropped when it is the safe-files root.
                        if (!bRemoved && nmTvMainHelper.IsSafeFilesRoot(ndElem))
                        {
                            subNodesForRemove.Add(ndElem);
                        }
                    }
                }
                // When every child is marked, one Clear replaces the per-node removals.
                if (ndElements.Nodes.Count == subNodesForRemove.Count)
                {
                    ndElements.Nodes.Clear();
                }
                else
                {
                    foreach (TreeNode ndSubElem in subNodesForRemove)
                    {
                        ndElements.Nodes.Remove(ndSubElem);
                    }
                }
                // A folder left with no children is queued for removal from the root.
                if (ndElements.Nodes.Count <= 0)
                {
                    nodesForRemove.Add(ndElements);
                }
            }
            foreach (TreeNode ndElem in nodesForRemove)
            {
                rootNode.Nodes.Remove(ndElem);
            }

            nodesForRemove.Clear();
            // Second pass: each child of the remaining folders loses its own subnodes, so the tree
            // ends two levels below the root, holding folders and their direct entries.
            foreach (TreeNode ndElements in rootNode.Nodes)
            {
                nmTreeNodeCln subNodesForRemove = new nmTreeNodeCln();
                foreach (TreeNode node in ndElements.Nodes)
                {
                    nmTreeNodeCln subsubNodesForRemove = new nmTreeNodeCln();
                    foreach (TreeNode subnode in node.Nodes)
                    {
                        subsubNodesForRemove.Add(subnode);
                    }
                    foreach (TreeNode subnode in subsubNodesForRemove)
                    {
                        node.Nodes.Remove(subnode);
                    }
                }
                foreach (TreeNode node in subNodesForRemove)
                {
                    ndElements.Nodes.Remove(node);
                }

                // Queues any top folder that has no children at this point.
                if (ndElements.Nodes.Count <= 0)
                {
                    nodesForRemove.Add(ndElements);
                }
            }
            foreach (TreeNode node in nodesForRemove)
            {
                rootNode.Nodes.Remove(node);
            }

            // The selection may have been set from refId above, so OK is re-evaluated here.
            ResetButtonsEnabled();
        }

        /// <summary>
        /// Enables OK only when the selected node is a data file, going through the help driver so
        /// the button's help follows its state.
        /// </summary>
        protected void ResetButtonsEnabled()
        { 
            nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk,
                nmTvMainHelper.IsFileDat(trvMain.SelectedNode));
        }

        /// <summary>
        /// The getter maps the selected node to file info through the stored project info. The
        /// setter selects the first entry, in folder order, whose text equals value.Name regardless
        /// of case, upper-casing both sides to compare them. A null value, a missing root or no
        /// match leaves the selection unchanged.
        /// </summary>
        public nmDataFileInfo TransferFileInfo
        { //выбор трансф-файла (выбранный редактируемый тр-файл в форме настроек проекта, таблица)
            get 
            {
                if (m_nmpiProjInfo == null)
                {
                    return null;
                }
                return nmTvMainHelper.ToFileInfo(m_nmpiProjInfo, trvMain.SelectedNode); 
            }
            set 
            {
                TreeNode treenodeRoot = nmTvMainHelper.GetRoot(trvMain);
                if (treenodeRoot == null)
                {
                    return;
                }
                if (value == null)
                {
                    return;
                }

                string strNodeCldFile;
                foreach (TreeNode treenodeTypeFilesRoot in treenodeRoot.Nodes) //перечень основных папок
                {
                    strNodeCldFile = value.Name.ToUpper();
                    foreach (TreeNode treenodeRootChild in treenodeTypeFilesRoot.Nodes)
                    {
                        if (treenodeRootChild.Text.ToUpper().Equals(strNodeCldFile))
                        {
                            trvMain.SelectedNode = treenodeRootChild;
                            return;
                        }
                    }
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("trvMain");
            this.trvMain = new nmWinControls.nmTreeView();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // trvMain
            // 
            this.trvMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.helpProvider.SetHelpString(this.trvMain, "Список файлов, которые могут быть выбраны в качестве источника для трансфер файла" +
        ".");
            this.trvMain.HideSelection = false;
            this.trvMain.Location = new System.Drawing.Point(10, 9);
            this.trvMain.Name = "trvMain";
            treeNode2.Name = "";
            treeNode2.Text = "trvMain";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2});
            this.helpProvider.SetShowHelp(this.trvMain, true);
            this.trvMain.Size = new System.Drawing.Size(341, 201);
            this.trvMain.TabIndex = 9;
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(261, 221);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 27);
            this.pbCancel.TabIndex = 8;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Enabled = false;
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(161, 221);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, false);
            this.pbOk.Size = new System.Drawing.Size(90, 27);
            this.pbOk.TabIndex = 7;
            this.pbOk.Text = "OK";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // dlgFileTransferSelect
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(356, 253);
            this.Controls.Add(this.trvMain);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.HelpButton = true;
            this.helpProvider.SetHelpString(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgFileTransferSelect";
            this.helpProvider.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Выбор источника для трансфер-файла2";
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code


        /// <summary>
        /// Keeps OK in step with the selection.
        /// </summary>
        private void trvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            ResetButtonsEnabled();            
        }
    }
}
