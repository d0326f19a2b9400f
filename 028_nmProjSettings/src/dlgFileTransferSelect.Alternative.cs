/*
 * Shows the project tree narrowed to the files that may be picked as the source for a transfer
 * file, and reports the picked file through TransferFileInfo. The full constructor stores the
 * project, fills the tree via nmTvMainHelper.Update and prunes it in ReInitDialogControls. That
 * method ends by enabling OK only when a data file is selected, and each AfterSelect repeats that
 * check. Models are dropped when ignoreElemList names them, when they do not support file
 * transfer, or when pruning leaves them with no children. The parameterless constructor leaves the
 * project unset, so TransferFileInfo then returns null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;
using nmMUI;
using nmGrid;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings
{
    public class dlgFileTransferSelect : nmForm
	{
        /// <summary>
        /// Внутренний объект проектной информации.
        /// </summary>
        private nmProjInfoCls m_nmpiProjInfo = null;
        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public dlgFileTransferSelect()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Both text setups run after InitializeComponent because they write to controls it
            // creates; the localized help strings replace the fixed ones the designer code
            // assigns.
            InitTextValuesnmProjSettingsdlgFileTransferSelect();
            InitHelpTextValuesnmProjSettingsdlgFileTransferSelect();
        }

        void InitHelpTextValuesnmProjSettingsdlgFileTransferSelect()
        {
            // Help topics resolve against the current language's path instead of the help file set
            // in InitializeComponent.
            this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            this.helpProvider.SetHelpString(trvMain, nmMUISupportHelp.nmProjSettings_dlgFileTransferSelect_TreeView_trvMain_helpProvider_HelpString);
            this.helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmProjSettings_dlgFileTransferSelect_Button_pbCancel_helpProvider_HelpString);
            this.helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmProjSettings_dlgFileTransferSelect_Button_pbOk_helpProvider_HelpString);

        }
        void InitTextValuesnmProjSettingsdlgFileTransferSelect()
        {
            this.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelect_Text;

            this.pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelect_Button_pbCancel_Text;
            this.pbOk.Text = nmMUISupportForm.nmProjSettings_dlgFileTransferSelect_Button_pbOk_Text;
        }


        /// <summary>
        /// refId is the Tag of a file node to preselect, with 0 meaning none. ignoreElemList holds
        /// model IDs and file Tags to drop; a null list is replaced by an empty one so
        /// ReInitDialogControls can call Contains without checks.
        /// </summary>
        public dlgFileTransferSelect(nmProjInfoCls nmpiProjInfo, nmModelInfo nmmiCur, uint refId, ImageList imgListMain, HashSet<uint> ignoreElemList = null)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            InitTextValuesnmProjSettingsdlgFileTransferSelect();
            InitHelpTextValuesnmProjSettingsdlgFileTransferSelect();

            m_nmpiProjInfo = nmpiProjInfo;

            if (ignoreElemList == null) ignoreElemList = new HashSet<uint>();
            ReInitDialogControls(nmpiProjInfo, nmmiCur, refId, imgListMain, ignoreElemList);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        public void ReInitDialogControls(nmProjInfoCls nmpiProjInfo, nmModelInfo nmmiCur, uint refId, ImageList imgListMain, HashSet<uint> ignoreElemList)
        {
            this.trvMain.ImageList = imgListMain;

            // Заполняем дерево:
            nmTvMainHelper.Update(this.trvMain, nmpiProjInfo, true, true, false, true);

            // Проходим дерево, и удаляем те узлы, которые нам не нужны:
            nmTreeNodeCln removerModelList = new nmTreeNodeCln();
            // Removals are first gathered into lists and applied after each loop, because removing
            // from a Nodes collection while foreach enumerates it would break the enumeration.
            TreeNode root = nmTvMainHelper.GetRoot(this.trvMain);
            foreach (TreeNode tndModel in root.Nodes)
            {
                nmModelInfo nmmiTargetModel = nmTvMainHelper.ToModelInfo(nmpiProjInfo, tndModel);
                if (ignoreElemList.Contains(nmmiTargetModel.ID))
                {
                    removerModelList.Add(tndModel);
                    continue;
                }

                if (!(nmmiTargetModel.FileTransferSupported))
                {
                    removerModelList.Add(tndModel);
                    continue;
                }

                // нам нужен узел, описывающий модель:
                TreeNode tndTargetModel = tndModel;

                nmTreeNodeCln removerFileList = new nmTreeNodeCln();
                // CheckTransfer is negated, so bPathAvailableTarget is true exactly when
                // CheckTransfer returns false for the current model and this target model.
                bool bPathAvailableTarget = !nmProjInfoHelper.CheckTransfer(nmpiProjInfo, nmmiCur, nmmiTargetModel);

                foreach (TreeNode tndTargetFile in tndTargetModel.Nodes)
                {
                    // Every file node's Tag is unboxed as uint, so a Tag holding any other type
                    // throws here. The node matching refId is selected and skips every removal
                    // test below, so pruning keeps it.
                    if (refId != 0 && refId == (uint)tndTargetFile.Tag)
                    {
                        this.trvMain.SelectedNode = tndTargetFile;
                        continue;
                    }

                    if (ignoreElemList.Contains((uint)tndTargetFile.Tag))
                    {
                        removerFileList.Add(tndTargetFile);
                        continue;
                    }

                    bool bIsOutFile = nmTvMainHelper.IsFileDatOut(tndTargetFile);
                    // Traced through the branch below, the result always equals
                    // bPathAvailableTarget. An output file gets true & true, and a non-output file
                    // gets false first and then true from the inner if. So when CheckTransfer
                    // returns false, every file of this model except the refId node is removed.
                    // When it returns true, only safe-files roots are removed.
                    bool bTargetFileIsSelectable = bPathAvailableTarget & bIsOutFile;

                    if (!bTargetFileIsSelectable && !bIsOutFile)
                    {
                        if (bPathAvailableTarget)
                        {
                            bTargetFileIsSelectable = true;
                        }
                    }

                    if (bTargetFileIsSelectable)
                    {
                        removerFileList.Add(tndTargetFile);
                        continue;
                    }
                    if (nmTvMainHelper.IsSafeFilesRoot(tndTargetFile))
                    {
                        removerFileList.Add(tndTargetFile);
                        continue;
                    }
                }

                // When every child is marked, a single Clear replaces removing them one by one.
                if (tndTargetModel.Nodes.Count == removerFileList.Count)
                {
                    tndTargetModel.Nodes.Clear();
                }
                else
                {
                    foreach (TreeNode tndCur in removerFileList)
                    {
                        tndTargetModel.Nodes.Remove(tndCur);
                    }
                }
                // A model left without children is queued along with the ignored and unsupported
                // ones, so only models that still offer a file remain.
                if (tndTargetModel.Nodes.Count <= 0)
                {
                    removerModelList.Add(tndTargetModel);
                }
            }
            foreach (TreeNode tndCur in removerModelList)
            {
                root.Nodes.Remove(tndCur);
            }

            removerModelList.Clear();

            // The second pass strips every grandchild under each surviving model's child nodes, so
            // the tree keeps at most two levels below the root.
            foreach (TreeNode tndTargetModel in root.Nodes)
            {
                nmTreeNodeCln removerFileGroupList = new nmTreeNodeCln();

                foreach (TreeNode tndFileGroup in tndTargetModel.Nodes)
                {
                    nmTreeNodeCln removerFileList = new nmTreeNodeCln();
                    foreach (TreeNode tndCurFile in tndFileGroup.Nodes)
                    {
                        removerFileList.Add(tndCurFile);
                    }
                    foreach (TreeNode tndCurFile in removerFileList)
                    {
                        tndFileGroup.Nodes.Remove(tndCurFile);
                    }
                }

                foreach (TreeNode tndCurFGroup in removerFileGroupList)
                {
                    tndTargetModel.Nodes.Remove(tndCurFGroup);
                }
                if (tndTargetModel.Nodes.Count <= 0)
                {
                    removerModelList.Add(tndTargetModel);
                }
            }

            foreach (TreeNode tndCur in removerModelList)
            {
                root.Nodes.Remove(tndCur);
            }

            // OK is refreshed last because pruning and the refId selection decide which node ends
            // up selected.
            ResetButtonsEnabled();
        }

        protected void ResetButtonsEnabled()
        {
            // OK is switched through nmHelpDriver together with the help provider, enabled
            // according to whether IsFileDat accepts the current selection.
            nmHelpDriver.SwitchEnabledWithHelp(helpProvider, this.pbOk, nmTvMainHelper.IsFileDat(trvMain.SelectedNode));
        }

        /// <summary>
        /// Целевой файл, к которому необходимо выполнить привязку трансфер-файла.
        /// </summary>
        public nmDataFileInfo TransferFileInfo
        {
            get
            {
                // Without a project, as after the parameterless constructor, there is nothing to
                // map the node against, so null is returned.
                if (m_nmpiProjInfo == null) return null;
                return nmTvMainHelper.ToFileInfo(m_nmpiProjInfo, trvMain.SelectedNode);
            }
            set
            {
                TreeNode rootNode = nmTvMainHelper.GetRoot(this.trvMain);
                if (rootNode == null) return;
                if (value == null) return;

                // Matching is case-insensitive because both sides are upper-cased. It looks only
                // at the children of the root's children, and the first match is selected before
                // the search stops. A null value or a missing root leaves the selection as it is.
                string strValue = value.Name.ToUpper();
                foreach (TreeNode node in rootNode.Nodes)
                {
                    foreach (TreeNode subNode in node.Nodes)
                    {
                        if (subNode.Text.ToUpper().Equals(strValue))
                        {
                            this.trvMain.SelectedNode = subNode;
                            return;
                        }
                    }
                }
            }
        }

        #region --- Код из областей, генерируемый конструктором ---

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Declared as TreeView, but InitializeComponent creates an nmTreeView.
        /// </summary>
        private System.Windows.Forms.TreeView trvMain;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.trvMain = new nmTreeView();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // trvMain
            // 
            this.trvMain.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.helpProvider.SetHelpString(this.trvMain, "Список файлов, которые могут быть выбраны в качестве источника для трансфер файла.");
            this.trvMain.HideSelection = false;
            this.trvMain.Location = new System.Drawing.Point(10, 9);
            this.trvMain.Name = "trvMain";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            new System.Windows.Forms.TreeNode("trvMain")});
            this.helpProvider.SetShowHelp(this.trvMain, true);
            this.trvMain.Size = new System.Drawing.Size(341, 201);
            this.trvMain.TabIndex = 9;
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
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
            this.pbOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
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
            // helpProvider.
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
        #endregion

        #endregion

        private void trvMain_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Runs on every selection change, including selections set in code by the refId match
            // and by the TransferFileInfo setter, so OK always tracks the current node.
            ResetButtonsEnabled();
        }
    }
}
