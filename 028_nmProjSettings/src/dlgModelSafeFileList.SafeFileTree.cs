/*
 * Shows a dialog for editing, per model of a project, the list of files to keep (each a source
 * path paired with a destination name), and applies the edits to the project only on OK. Init
 * makes a full working copy of the project; the tree, the add/change/remove handlers and the
 * filter combo all read and change only that copy. The tree holds bold model nodes with
 * regular-font file nodes beneath them, filtered by the extension set of the chosen filter entry.
 * A selection requested before the form is shown is stored and replayed from the Shown event. On
 * OK the storage options and each model's file list are written back to the original project, and
 * files whose entries were renamed or dropped are moved through nmModelSafeFileInfo.MoveSafeFiles.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmProjSettings.Properties;
using nmShared2;
using nmWinControls;

#endregion

namespace nmProjSettings
{
    /// <summary>
    /// Modal form; the parameterless constructor leaves it empty, and the two-argument constructor
    /// also loads a project.
    /// </summary>
    public class dlgModelSafeFileList : nmForm
    {
        #region Main controls

        /// <summary>
        /// Top-level nodes carry an nmModelInfo in Tag and child nodes carry an
        /// nmModelSafeFileInfo; the handlers tell the two kinds apart by the Tag type.
        /// </summary>
        private TreeView tvMain;
        private Panel pnlBottom;
        private Button pbAdd;
        private Button pbRemove;
        private Button pbChange;
        private Button pbOk;
        private Button pbCancel;
        private ToolTip toolTip;
        private HelpProvider helpProvider;
        /// <summary>
        /// Read-only; shows the full destination path of the selected file, or is blank for other
        /// nodes.
        /// </summary>
        private TextBox dfDestination;
        /// <summary>
        /// Read-only; shows the Source of the selected file, or is blank for other nodes.
        /// </summary>
        private TextBox dfSource;
        private ContextMenuStrip mnuTreeView;
        private ToolStripMenuItem mniFileRemove;
        private ToolStripMenuItem mniFileChange;
        private ToolStripSeparator mniSeparator;
        private ToolStripMenuItem mniFileAdd;
        private Panel pnlStorage;
        private Button pbSelectRootDir;
        /// <summary>
        /// Read-only; set from nmModelSafeFileInfo.GetRootDirectoryWorkPath in Init and changed
        /// only by the two hidden root-directory buttons.
        /// </summary>
        private TextBox tbRootDir;
        private Label label1;
        private FolderBrowserDialog folderBrowserDialog;
        private Panel pnlDestination;
        private Label lblDestination;
        private Panel pnlSource;
        private Label lblSource;
        private Button pbDefaultRootDir;
        private Panel panel5;
        private Panel pnlTop;
        /// <summary>
        /// Its items are the descriptions from the localized filter string; the selected one
        /// decides which file nodes FillTree shows.
        /// </summary>
        private ComboBox cmnFilesFilter;
        private Panel pnlStorageScheme;
        private CheckBox cbxFolderPerCallIndex;
        private CheckBox cbxDeleteForNonPareto;
        /// <summary>
        /// A Label despite its prefix; it only captions tbRootDir.
        /// </summary>
        private Label cbxSafeFileModeIsActive;
        private IContainer components;

        #endregion

        /// <summary>
        /// The project passed to Init; written to only in pbOk_Click.
        /// </summary>
        private nmProjInfoCls _projInfo;
        /// <summary>
        /// Working copy that every edit in the dialog goes to, so Cancel leaves _projInfo
        /// untouched.
        /// </summary>
        private nmProjInfoCls _projInfoTmp;
        /// <summary>
        /// When true, Init disables the editing and OK buttons and tvMainAfterSelect keeps add,
        /// change and remove disabled.
        /// </summary>
        private bool _readOnly;

        /// <summary>
        /// Builds the controls and then overwrites the designer texts with localized ones; no
        /// project is loaded, so the tree stays empty until Init runs.
        /// </summary>
        public dlgModelSafeFileList()
        {
            InitializeComponent();
            InitTextValuesnmProjSettingsdlgModelSafeFileList();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so all controls exist before Init fills them.
        /// </summary>
        public dlgModelSafeFileList(nmProjInfoCls projInfo, bool readOnly)
            : this()
        {
            Init(projInfo, readOnly);
        }

        /// <summary>
        /// Disposes the container that owns the context menu and tooltip, then lets the base form
        /// dispose its controls.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout. The bottom-docked panels stack upward in reverse order of their
        /// Controls.Add calls and pnlTop fills the rest. pbOk has no DialogResult, so the form
        /// stays open until pbOk_Click sets one, while pbCancel closes it directly.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            tvMain = new nmTreeView();
            mnuTreeView = new ContextMenuStrip(components);
            mniFileAdd = new ToolStripMenuItem();
            mniFileChange = new ToolStripMenuItem();
            mniSeparator = new ToolStripSeparator();
            mniFileRemove = new ToolStripMenuItem();
            pnlBottom = new Panel();
            pbCancel = new Button();
            pbOk = new Button();
            label1 = new Label();
            pbChange = new Button();
            pbRemove = new Button();
            pbAdd = new Button();
            toolTip = new ToolTip(components);
            helpProvider = new HelpProvider();
            dfDestination = new TextBox();
            dfSource = new TextBox();
            pnlStorage = new Panel();
            cbxSafeFileModeIsActive = new Label();
            pbDefaultRootDir = new Button();
            pbSelectRootDir = new Button();
            tbRootDir = new TextBox();
            folderBrowserDialog = new FolderBrowserDialog();
            pnlDestination = new Panel();
            lblDestination = new Label();
            pnlSource = new Panel();
            lblSource = new Label();
            panel5 = new Panel();
            cmnFilesFilter = new System.Windows.Forms.ComboBox();
            pnlTop = new System.Windows.Forms.Panel();
            pnlStorageScheme = new System.Windows.Forms.Panel();
            cbxDeleteForNonPareto = new System.Windows.Forms.CheckBox();
            cbxFolderPerCallIndex = new System.Windows.Forms.CheckBox();

            mnuTreeView.SuspendLayout();
            pnlBottom.SuspendLayout();
            pnlStorage.SuspendLayout();
            pnlDestination.SuspendLayout();
            pnlSource.SuspendLayout();
            panel5.SuspendLayout();
            pnlTop.SuspendLayout();
            pnlStorageScheme.SuspendLayout();
            SuspendLayout();
            // 
            // tvMain
            // 
            tvMain.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            tvMain.ContextMenuStrip = mnuTreeView;
            tvMain.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            helpProvider.SetHelpKeyword(tvMain, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(tvMain, HelpNavigator.Topic);
            tvMain.HideSelection = false;
            tvMain.Location = new Point(8, 4);
            tvMain.Name = "tvMain";
            helpProvider.SetShowHelp(tvMain, true);
            tvMain.Size = new Size(766, 403);
            tvMain.TabIndex = 0;
            tvMain.AfterSelect += tvMain_AfterSelect;
            tvMain.MouseDown += tvMain_MouseDown;
            // 
            // mnuTreeView
            // 
            mnuTreeView.ImageScalingSize = new Size(20, 20);
            mnuTreeView.Items.AddRange(new ToolStripItem[] { mniFileAdd, mniFileChange, mniSeparator, mniFileRemove });
            mnuTreeView.Name = "mnuTreeView";
            mnuTreeView.Size = new Size(152, 88);
            // 
            // mniFileAdd
            // 
            mniFileAdd.Name = "mniFileAdd";
            mniFileAdd.Size = new Size(151, 26);
            mniFileAdd.Text = "Добавить";
            mniFileAdd.Click += mniFileAdd_Click;
            // 
            // mniFileChange
            // 
            mniFileChange.Image = Resources.edit;
            mniFileChange.Name = "mniFileChange";
            mniFileChange.Size = new Size(151, 26);
            mniFileChange.Text = "Изменить";
            mniFileChange.Click += mniFileChange_Click;
            // 
            // mniSeparator
            // 
            mniSeparator.Name = "mniSeparator";
            mniSeparator.Size = new Size(148, 6);
            // 
            // mniFileRemove
            // 
            mniFileRemove.Image = Resources.delete;
            mniFileRemove.Name = "mniFileRemove";
            mniFileRemove.Size = new Size(151, 26);
            mniFileRemove.Text = "Удалить";
            mniFileRemove.Click += mniFileRemove_Click;
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(pbCancel);
            pnlBottom.Controls.Add(pbOk);
            pnlBottom.Controls.Add(label1);
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Location = new Point(0, 575);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new Size(783, 40);
            pnlBottom.TabIndex = 1;
            // 
            // pbCancel
            // 
            pbCancel.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            pbCancel.DialogResult = DialogResult.Cancel;
            helpProvider.SetHelpKeyword(pbCancel, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
            pbCancel.Location = new Point(684, 8);
            pbCancel.Name = "pbCancel";
            helpProvider.SetShowHelp(pbCancel, true);
            pbCancel.Size = new Size(90, 26);
            pbCancel.TabIndex = 4;
            pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            pbOk.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            helpProvider.SetHelpKeyword(pbOk, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            pbOk.Location = new Point(588, 8);
            pbOk.Name = "pbOk";
            helpProvider.SetShowHelp(pbOk, true);
            pbOk.Size = new Size(90, 26);
            pbOk.TabIndex = 3;
            pbOk.Text = "Ok";
            pbOk.Click += pbOk_Click;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(246, 20);
            label1.Name = "label1";
            label1.Size = new Size(202, 17);
            label1.TabIndex = 0;
            label1.Text = "Директория для сохранения:";
            label1.Visible = false;
            // 
            // pbChange
            // 
            helpProvider.SetHelpKeyword(pbChange, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(pbChange, HelpNavigator.Topic);
            pbChange.Location = new Point(104, 4);
            pbChange.Name = "pbChange";
            helpProvider.SetShowHelp(pbChange, true);
            pbChange.Size = new Size(90, 26);
            pbChange.TabIndex = 2;
            pbChange.Text = "Изменить";
            pbChange.Click += pbChange_Click;
            // 
            // pbRemove
            // 
            helpProvider.SetHelpKeyword(pbRemove, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(pbRemove, HelpNavigator.Topic);
            pbRemove.Location = new Point(200, 4);
            pbRemove.Name = "pbRemove";
            helpProvider.SetShowHelp(pbRemove, true);
            pbRemove.Size = new Size(90, 26);
            pbRemove.TabIndex = 1;
            pbRemove.Text = "Удалить";
            pbRemove.Click += pbRemove_Click;
            // 
            // pbAdd
            // 
            helpProvider.SetHelpKeyword(pbAdd, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(pbAdd, HelpNavigator.Topic);
            pbAdd.Location = new Point(8, 4);
            pbAdd.Name = "pbAdd";
            helpProvider.SetShowHelp(pbAdd, true);
            pbAdd.Size = new Size(90, 26);
            pbAdd.TabIndex = 0;
            pbAdd.Text = "Добавить";
            pbAdd.Click += pbAdd_Click;
            // 
            // helpProvider
            // 
            helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // dfDestination
            // 
            dfDestination.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            helpProvider.SetHelpKeyword(dfDestination, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(dfDestination, HelpNavigator.Topic);
            dfDestination.Location = new Point(221, 2);
            dfDestination.Name = "dfDestination";
            dfDestination.ReadOnly = true;
            helpProvider.SetShowHelp(dfDestination, true);
            dfDestination.Size = new Size(553, 22);
            dfDestination.TabIndex = 2;
            dfDestination.Text = "dfDestination";
            // 
            // dfSource
            // 
            dfSource.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            helpProvider.SetHelpKeyword(dfSource, "Setting_project/Save_files.htm");
            helpProvider.SetHelpNavigator(dfSource, HelpNavigator.Topic);
            dfSource.Location = new Point(221, 3);
            dfSource.Name = "dfSource";
            dfSource.ReadOnly = true;
            helpProvider.SetShowHelp(dfSource, true);
            dfSource.Size = new Size(553, 22);
            dfSource.TabIndex = 3;
            dfSource.Text = "dfSource";
            // 
            // pnlStorage
            // 
            pnlStorage.Controls.Add(pbDefaultRootDir);
            pnlStorage.Controls.Add(pbSelectRootDir);
            pnlStorage.Controls.Add(tbRootDir);
            pnlStorage.Controls.Add(cbxSafeFileModeIsActive);
            pnlStorage.Dock = DockStyle.Bottom;
            pnlStorage.Location = new Point(0, 443);
            pnlStorage.Name = "pnlStorage";
            pnlStorage.Size = new Size(783, 30);
            pnlStorage.TabIndex = 3;
            // 
            // cbxSafeFileModeIsActive
            // 
            cbxSafeFileModeIsActive.Location = new Point(6, 6);
            cbxSafeFileModeIsActive.Name = "cbxSafeFileModeIsActive";
            cbxSafeFileModeIsActive.Size = new Size(220, 17);
            cbxSafeFileModeIsActive.TabIndex = 4;
            cbxSafeFileModeIsActive.Text = "Каталог сохраняемых файлов:";
            // 
            // pbDefaultRootDir
            // 
            pbDefaultRootDir.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            pbDefaultRootDir.Location = new Point(747, 3);
            pbDefaultRootDir.Name = "pbDefaultRootDir";
            pbDefaultRootDir.Size = new Size(27, 26);
            pbDefaultRootDir.TabIndex = 3;
            pbDefaultRootDir.Text = "X";
            pbDefaultRootDir.UseVisualStyleBackColor = true;
            pbDefaultRootDir.Visible = false;
            pbDefaultRootDir.Click += pbDefaultRootDir_Click;
            // 
            // pbSelectRootDir
            // 
            pbSelectRootDir.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            pbSelectRootDir.Location = new Point(652, 3);
            pbSelectRootDir.Name = "pbSelectRootDir";
            pbSelectRootDir.Size = new Size(90, 26);
            pbSelectRootDir.TabIndex = 2;
            pbSelectRootDir.Text = "Выбрать...";
            pbSelectRootDir.UseVisualStyleBackColor = true;
            pbSelectRootDir.Visible = false;
            pbSelectRootDir.Click += pbSelectRootDir_Click;
            // 
            // tbRootDir
            // 
            tbRootDir.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            tbRootDir.Location = new Point(221, 4);
            tbRootDir.Name = "tbRootDir";
            tbRootDir.ReadOnly = true;
            tbRootDir.Size = new Size(553, 22);
            tbRootDir.TabIndex = 1;
            // 
            // pnlDestination
            // 
            pnlDestination.Controls.Add(dfDestination);
            pnlDestination.Controls.Add(lblDestination);
            pnlDestination.Dock = DockStyle.Bottom;
            pnlDestination.Location = new Point(0, 501);
            pnlDestination.Name = "pnlDestination";
            pnlDestination.Size = new Size(783, 28);
            pnlDestination.TabIndex = 5;
            pnlDestination.Visible = false;
            // 
            // lblDestination
            // 
            lblDestination.AutoSize = true;
            lblDestination.Location = new Point(6, 4);
            lblDestination.Name = "lblDestination";
            lblDestination.Size = new Size(91, 17);
            lblDestination.TabIndex = 0;
            lblDestination.Text = "Получатель:";
            // 
            // pnlSource
            // 
            pnlSource.Controls.Add(dfSource);
            pnlSource.Controls.Add(lblSource);
            pnlSource.Dock = DockStyle.Bottom;
            pnlSource.Location = new Point(0, 473);
            pnlSource.Name = "pnlSource";
            pnlSource.Size = new Size(783, 28);
            pnlSource.TabIndex = 6;
            // 
            // lblSource
            // 
            lblSource.Location = new Point(6, 4);
            lblSource.Name = "lblSource";
            lblSource.Size = new Size(220, 17);
            lblSource.TabIndex = 0;
            lblSource.Text = "Сохраняемый файл:";
            // 
            // panel5
            // 
            panel5.Controls.Add(cmnFilesFilter);
            panel5.Controls.Add(pbChange);
            panel5.Controls.Add(pbAdd);
            panel5.Controls.Add(pbRemove);
            panel5.Dock = DockStyle.Bottom;
            panel5.Location = new Point(0, 408);
            panel5.Name = "panel5";
            panel5.Size = new Size(783, 35);
            panel5.TabIndex = 7;
            // 
            // cmnFilesFilter
            // 
            cmnFilesFilter.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            cmnFilesFilter.DropDownStyle = ComboBoxStyle.DropDownList;
            cmnFilesFilter.FormattingEnabled = true;
            cmnFilesFilter.Items.AddRange(new object[] { "Файлы изображений (*.jpg; *.png; *.gif; *.bmp; *.ico)", "Все файлы (*.*)" });
            cmnFilesFilter.Location = new Point(296, 5);
            cmnFilesFilter.Name = "cmnFilesFilter";
            cmnFilesFilter.Size = new Size(478, 24);
            cmnFilesFilter.TabIndex = 5;
            cmnFilesFilter.SelectedIndexChanged += cmnFilesFilter_SelectedIndexChanged;
            // 
            // pnlTop
            // 
            pnlTop.Controls.Add(tvMain);
            pnlTop.Dock = DockStyle.Fill;
            pnlTop.Location = new Point(0, 0);
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new Size(783, 473);
            pnlTop.TabIndex = 8;
            // 
            // pnlStorageScheme
            // 
            pnlStorageScheme.Controls.Add(cbxDeleteForNonPareto);
            pnlStorageScheme.Controls.Add(cbxFolderPerCallIndex);
            pnlStorageScheme.Dock = DockStyle.Bottom;
            pnlStorageScheme.Location = new Point(0, 529);
            pnlStorageScheme.Name = "pnlStorageScheme";
            pnlStorageScheme.Size = new Size(783, 46);
            pnlStorageScheme.TabIndex = 9;
            // 
            // cbxDeleteForNonPareto
            // 
            cbxDeleteForNonPareto.AutoSize = true;
            cbxDeleteForNonPareto.Location = new Point(8, 24);
            cbxDeleteForNonPareto.Name = "cbxDeleteForNonPareto";
            cbxDeleteForNonPareto.Size = new Size(310, 21);
            cbxDeleteForNonPareto.TabIndex = 6;
            cbxDeleteForNonPareto.Text = "Оставлять только для оптимальных точек";
            cbxDeleteForNonPareto.UseVisualStyleBackColor = true;
            // 
            // cbxFolderPerCallIndex
            // 
            cbxFolderPerCallIndex.AutoSize = true;
            cbxFolderPerCallIndex.Location = new Point(8, 3);
            cbxFolderPerCallIndex.Name = "cbxFolderPerCallIndex";
            cbxFolderPerCallIndex.Size = new Size(397, 21);
            cbxFolderPerCallIndex.TabIndex = 5;
            cbxFolderPerCallIndex.Text = "Создавать подкаталог для каждой рассчитанной точки";
            cbxFolderPerCallIndex.UseVisualStyleBackColor = true;
            // 
            // dlgModelSafeFileList
            // 
            AcceptButton = pbOk;
            AutoScaleBaseSize = new Size(6, 15);
            CancelButton = pbCancel;
            ClientSize = new Size(783, 615);
            Controls.Add(panel5);
            Controls.Add(pnlStorage);
            Controls.Add(pnlTop);
            Controls.Add(pnlSource);
            Controls.Add(pnlDestination);
            Controls.Add(pnlStorageScheme);
            Controls.Add(pnlBottom);
            MinimizeBox = false;
            MinimumSize = new Size(744, 231);
            Name = "dlgModelSafeFileList";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Настройка сохраняемых файлов модели";
            Shown += dlgModelSafeFileList_Shown;
            mnuTreeView.ResumeLayout(false);
            pnlBottom.ResumeLayout(false);
            pnlBottom.PerformLayout();
            pnlStorage.ResumeLayout(false);
            pnlStorage.PerformLayout();
            pnlDestination.ResumeLayout(false);
            pnlDestination.PerformLayout();
            pnlSource.ResumeLayout(false);
            pnlSource.PerformLayout();
            panel5.ResumeLayout(false);
            pnlTop.ResumeLayout(false);
            pnlStorageScheme.ResumeLayout(false);
            pnlStorageScheme.PerformLayout();
            ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code

        /// <summary>
        /// Replaces the designer captions and tooltips with strings from the nmMUISupport resource
        /// classes and rebuilds the filter combo from the localized filter string.
        /// </summary>
        void InitTextValuesnmProjSettingsdlgModelSafeFileList()
        {
            //
            // tips
            //
            Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Text;

            toolTip.SetToolTip(this, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_toolTip);

            //// TreeView tvMain
            tvMain.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_TreeView_tvMain_Text;
            toolTip.SetToolTip(tvMain, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_TreeView_tvMain_toolTip);
            //// Panel panel1
            pnlBottom.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Panel_panel1_Text;
            toolTip.SetToolTip(pnlBottom, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Panel_panel1_toolTip);
            //// Button pbAdd
            pbAdd.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbAdd_Text;
            toolTip.SetToolTip(pbAdd, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbAdd_toolTip);
            //// Button pbRemove
            pbRemove.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbRemove_Text;
            toolTip.SetToolTip(pbRemove, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbRemove_toolTip);
            //// Button pbChange
            pbChange.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbChange_Text;
            toolTip.SetToolTip(pbChange, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbChange_toolTip);
            //// Button pbOk
            pbOk.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbOk_Text;
            toolTip.SetToolTip(pbOk, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbOk_toolTip);
            //// Button pbCancel
            pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbCancel_Text;
            toolTip.SetToolTip(pbCancel, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_Button_pbCancel_toolTip);
            //// TextBox dfSource
            toolTip.SetToolTip(dfSource, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_TextBox_dfSource_toolTip);
            //// TextBox dfDestination
            toolTip.SetToolTip(dfDestination, nmMUISupportHelp.nmProjSettings_dlgModelSafeFileList_TextBox_dfDestination_toolTip);

            //// MenuItem mniFileAdd
            mniFileAdd.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_MenuItem_mniFileAdd_Text;
            //// MenuItem mniFileChange
            mniFileChange.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_MenuItem_mniFileChange_Text;
            //// MenuItem mniFileRemove
            mniFileRemove.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_MenuItem_mniFileRemove_Text;

            //// Button pbSelectRootDir
            pbSelectRootDir.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_pbSelectRootDir_Text;
            //// label1
            label1.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_Button_label1_Text;
            //// cbxSafeFileModeIsActive
            cbxSafeFileModeIsActive.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_CheckBox_cbxSafeFileModeIsActive_Text;
            //// lblSource
            lblSource.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_TextBox_dfSource_Text;
            //// lblDestination
            lblDestination.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_TextBox_dfDestination_Text;
            //// cbxFolderPerCallIndex
            cbxFolderPerCallIndex.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_CheckBox_cbxFolderPerCallIndex_Text;
            //// cbxDeleteForNonPareto
            cbxDeleteForNonPareto.Text = nmMUISupportForm.nmProjSettings_dlgModelSafeFileList_CheckBox_cbxDeleteForNonPareto_Text;

            //// cmnFilesFilter Items
            cmnFilesFilter.Items.Clear();
            // The string alternates description and pattern separated by '|'; with empty entries
            // removed, even indexes are descriptions. For example, "Images|*.png|All|*.*" gives
            // four parts, and items "Images" and "All" are added.
            var fileFilters = nmMUISupport.cs_nmProjSettings_ModelSafeFileFilter.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Odd indexes, the pattern halves, are skipped, so GetCurrentFilter must take the
            // extensions from the description text itself.
            for (var i = 0; i < fileFilters.Length; i += 2)
                cmnFilesFilter.Items.Add(fileFilters[i]);
        }


        #region Public methods & prroperties

        /// <summary>
        /// Must run before the dialog is shown. Clearing the items in the localizing step leaves no
        /// selection, so no tree is built until this selects a filter.
        /// </summary>
        private void Init(nmProjInfoCls projInfo, bool readOnly)
        {
            tvMain.Nodes.Clear();

            _readOnly = readOnly;
            _projInfo = projInfo;
            // Full copy of the project; the tree nodes point at objects inside this copy, not at
            // the caller's project.
            _projInfoTmp = _projInfo.CreateCopy(null, nmProjInfoCls.iosoProjCopyTaskMode.All);

            // Both storage checkboxes start from the copy; pbOk_Click compares them against the
            // original project.
            tbRootDir.Text = nmModelSafeFileInfo.GetRootDirectoryWorkPath();
            cbxFolderPerCallIndex.Checked = _projInfoTmp.SafeFileCreateFolderPerCallIndex;
            cbxDeleteForNonPareto.Checked = _projInfoTmp.SafeFileDeleteForNonPareto;
            // In read-only mode OK is disabled too, so the dialog can only be closed with Cancel.
            pbSelectRootDir.Enabled = pbAdd.Enabled = pbRemove.Enabled =
                pbChange.Enabled = pbOk.Enabled = !_readOnly;
            // Selects the last filter entry. If it is already selected, SelectedIndexChanged would
            // not fire, so the handler is called directly to build the tree in both cases.
            if (cmnFilesFilter.SelectedIndex != cmnFilesFilter.Items.Count - 1)
                cmnFilesFilter.SelectedIndex = cmnFilesFilter.Items.Count - 1;
            else
                cmnFilesFilter_SelectedIndexChanged(cmnFilesFilter, new EventArgs());
        }

        /// <summary>
        /// A null filter, which GetCurrentFilter returns before Init or with no entry chosen,
        /// leaves the tree empty.
        /// </summary>
        private void FillTree(HashSet<string> filter)
        {
            tvMain.Nodes.Clear();
            if (null == filter) return;
            foreach (nmModelInfo mi in _projInfoTmp.Models)
            {
                var ndModel = new TreeNode();
                ndModel.Tag = mi;
                ndModel.Text = mi.Name;
                tvMain.Nodes.Add(ndModel);

                // Replaces a null list with an empty array in the working copy, so the add and
                // remove code can always build a List from it.
                if (null == mi.SafeFiles)
                    mi.SafeFiles = new nmModelSafeFileInfo[0];

                foreach (nmModelSafeFileInfo sfi in mi.SafeFiles)
                    AddSafeFileInfoNode(ndModel, sfi, filter, false);
            }

            // Reapplies the remembered selection after every rebuild, so changing the filter keeps
            // the same model or file selected where it is still shown.
            SelectNode(_selectedId, _addNewSourcePathIfNotFound);
        }

        /// <summary>
        /// Selects the node for a project element ID. Before Shown it only stores the request. ID 0
        /// picks the first model. Dataset elements select the model and then the file whose Source
        /// equals the dataset's local path, and can open the add dialog for
        /// addNewSourcePathIfNotFound when no file matches.
        /// </summary>
        public void SelectNode(uint uiSelectedId, string addNewSourcePathIfNotFound)
        {
            //// до показа формы tvMain.SelectedNode не устанавливается,
            //// поэтому выбор запоминается и выполняется повторно из события Shown
            if (!_shown)
            {
                _selectedId = uiSelectedId;
                _addNewSourcePathIfNotFound = addNewSourcePathIfNotFound;
                return;
            }

            // ID 0 selects the first model node, or nothing when the project has no models.
            if (uiSelectedId == 0)
            {
                tvMain.SelectedNode = tvMain.Nodes.Count > 0 ? tvMain.Nodes[0] : null;
                return;
            }
            // The element kind decides below how the ID is matched against tree nodes.
            var ndi = _projInfoTmp.IdToIndex(uiSelectedId);

            switch (ndi.Type)
            {
                // Matches the top-level node whose model ID equals uiSelectedId and remembers the
                // ID for later rebuilds.
                case nmProjInfoElemType.Model:
                case nmProjInfoElemType.ModelParam:
                    {
                        foreach (TreeNode ndModel in tvMain.Nodes)
                        {
                            if (((nmModelInfo) ndModel.Tag).ID != uiSelectedId)
                                continue;

                            tvMain.SelectedNode = ndModel;
                            _selectedId = uiSelectedId;

                            //// если addNewSourcePathIfNotFound указан, то поищем в файловых подклассах этой модели 
                            //// sfi.Source с таким значением и установим его выбранным 
                            if (!string.IsNullOrEmpty(addNewSourcePathIfNotFound))
                            {
                                // Source paths are compared ignoring case, and the first match
                                // wins.
                                foreach (TreeNode ndSafeFile in ndModel.Nodes)
                                {
                                    var sfi = (nmModelSafeFileInfo) ndSafeFile.Tag;
                                    if (string.Compare(sfi.Source, addNewSourcePathIfNotFound, true) != 0)
                                        continue;
                                    tvMain.SelectedNode = ndSafeFile;
                                    break;
                                }
                            }

                            break;
                        }
                    }
                    break;

                ///// Dataset
                case nmProjInfoElemType.Dataset:
                // Dataset IDs are not in the tree, so the model is selected first and then a file
                // node is matched by path.
                case nmProjInfoElemType.DatasetParam:
                    {
                        // The index is copied with its Type set to Model, and the ID that
                        // IdFromIndex gives for it goes through the Model branch; null is passed
                        // so that pass does no file lookup.
                        var ndSm = ndi.CreateCopy();
                        ndSm.Type = nmProjInfoElemType.Model;
                        // The recursive call sets _selectedId to the model ID; it is set back to
                        // the dataset ID only when a file matches.
                        SelectNode(_projInfoTmp.IdFromIndex(ndSm), null);
                        if (null == tvMain.SelectedNode)
                            return;

                        // Compares each file's Source with the dataset's LocalPath, ignoring case,
                        // and stops at the first match.
                        foreach (TreeNode node in tvMain.SelectedNode.Nodes)
                        {
                            var di = (nmDataFileInfo) _projInfoTmp.ElemFromIndex(ndi);
                            var sfi = (nmModelSafeFileInfo) node.Tag;
                            if (string.Compare(sfi.Source, di.LocalPath, true) != 0)
                                continue;

                            tvMain.SelectedNode = node;
                            _selectedId = uiSelectedId;
                            return;
                        }

                        // With no match and no path given, the model node stays selected.
                        if (string.IsNullOrWhiteSpace(addNewSourcePathIfNotFound))
                            break;

                        // The model node is selected at this point, which FileAdd needs because it
                        // casts the selected node's Tag to nmModelInfo.
                        FileAdd(addNewSourcePathIfNotFound);
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// The caption is the destination with the model-name prefix removed by
        /// nmModelSafeFileInfo.ModelPathPrefixRemove.
        /// </summary>
        string NodeCaption(nmModelSafeFileInfo sfi, string modelName)
        {
            return nmModelSafeFileInfo.ModelPathPrefixRemove(sfi.Destination, modelName);
        }

        /// <summary>
        /// Adds one file node per destination in sfi. When addToModelInfo is true each entry is
        /// also appended to the model's SafeFiles in the working copy, even if the filter hides its
        /// node.
        /// </summary>
        private void AddSafeFileInfoNode(TreeNode ndModel, nmModelSafeFileInfo sfi, HashSet<string> filter, bool addToModelInfo)
        {
            var mi = (nmModelInfo)ndModel.Tag;
            
            // A multi-select result holds several quoted names. For example, "\"a.txt\" \"b.txt\""
            // splits on the quote into "", "a.txt", " ", "b.txt", "", so only indexes 1 and 3
            // carry names.
            var destArr = sfi.Destination.Split("\"".ToCharArray());
            // Source is indexed with the same j, so it is expected to split into at least as many
            // parts as Destination.
            var sourceArr =  sfi.Source.Split("\"".ToCharArray());

            for (var j = 0; j < destArr.Length; j++)
            {
                // Skips the empty and single-space pieces left between quotes, and any
                // one-character name.
                if(destArr[j].Length <= 1 || sourceArr[j].Length <= 1)
                    continue;

                // An unquoted entry splits into one part and is used as it is; each quoted part
                // becomes a new entry with a fresh ID from the active project.
                var sfiChild = destArr.Length == 1 
                    ? sfi
                    : new nmModelSafeFileInfo(nmProjInfoCls.ActiveProject.IdNew(), sourceArr[j], destArr[j]);

                // Appending happens before the filter check, so a file is stored even when its
                // node is hidden.
                if (addToModelInfo)
                {
                    var lstSafeFiles = new List<nmModelSafeFileInfo>(mi.SafeFiles);
                    lstSafeFiles.Add(sfiChild);
                    mi.SafeFiles = lstSafeFiles.ToArray();
                }

                // "*.*" shows every file; otherwise the source extension is matched as a pattern,
                // e.g. "c:\\data\\img.png" is looked up as "*.png".
                if(! filter.Contains("*.*") && ! filter.Contains("*"+System.IO.Path.GetExtension(sfiChild.Source)))
                    continue;

                var ndSafeFile = new TreeNode(NodeCaption(sfiChild, mi.Name));
                ndSafeFile.Tag = sfiChild;
                // The tree font is bold, so only the model nodes stay bold.
                ndSafeFile.NodeFont = new Font("Segoe UI", tvMain.Font.Size, FontStyle.Regular);
                ndModel.Nodes.Add(ndSafeFile);
                ndModel.Expand();
            }
        }

        /// <summary>
        /// Updates the buttons, menu items and the two path boxes for the current selection; the
        /// change and root-directory handlers also call it directly.
        /// </summary>
        private void tvMainAfterSelect()
        {
            var tag = null == tvMain.SelectedNode ? null : tvMain.SelectedNode.Tag;
            var isSafeFile = null != tag;
            var isModel = null != tag && tag is nmModelInfo;
            var isModelSafeFile = isSafeFile && tag is nmModelSafeFileInfo;

            // Add works only on a model node; change and remove work only on a file node, and all
            // three stay off in read-only mode.
            mniFileAdd.Enabled = pbAdd.Enabled = !_readOnly & isModel;
            mniFileChange.Enabled = pbChange.Enabled = !_readOnly & isModelSafeFile;
            mniFileRemove.Enabled = pbRemove.Enabled = !_readOnly & isModelSafeFile;

            dfSource.Text = isModelSafeFile ? ((nmModelSafeFileInfo) tvMain.SelectedNode.Tag).Source : "";

            // The destination preview is built from the work root and a task sub-path made for a
            // sample task name, followed by the relative destination.
            var taskSubPath = nmModelSafeFileInfo.GetTaskSubPath(nmMUISupport.csTasksSafeFilesDirName, "[Sample Task Name]");
            var absDirPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(nmModelSafeFileInfo.GetRootDirectoryWorkPath(), taskSubPath, 1);
            dfDestination.Text = !isModelSafeFile ? "" : absDirPath + System.IO.Path.DirectorySeparatorChar + ((nmModelSafeFileInfo) tvMain.SelectedNode.Tag).Destination;
        }

        /// <summary>
        /// Opens the file dialog for the selected model node, so a model node must be selected.
        /// sourcePath is passed through to the dialog, as when SelectNode finds no file for a
        /// dataset.
        /// </summary>
        private void FileAdd(string sourcePath = null)
        {
            var ndModel = tvMain.SelectedNode;
            using (var dlgModelSafeFile = new dlgModelSafeFile(_projInfoTmp, (nmModelInfo)tvMain.SelectedNode.Tag, sourcePath))
            {
                // Several files can be picked at once; their names come back quoted in one
                // Destination string and are split apart in AddSafeFileInfoNode.
                dlgModelSafeFile.Multiselect = true;
                // The combo index is zero-based, but the dialog takes a one-based FilterIndex.
                dlgModelSafeFile.FilterIndex = cmnFilesFilter.SelectedIndex + 1;

                // Cancel ends the loop; a successful add sets again to false, and a duplicate
                // returns, so the dialog is shown once per call.
                var again = true;
                while (again)
                {
                    again = DialogResult.OK == dlgModelSafeFile.ShowDialog(this);
                    if (!again)
                        continue;

                    again = false;

                    // Each picked name is checked against the destinations of this model's file
                    // nodes currently in the tree, ignoring case.
                    var destArr = dlgModelSafeFile.SafeFileInfo.Destination.Split("\"".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    foreach (var dest in destArr)
                    {
                        //// проверим, не используется ли уже этот сохраняемый файл.
                        foreach (TreeNode ndSafeFile in ndModel.Nodes)
                        {
                            var fn = ((nmModelSafeFileInfo) ndSafeFile.Tag).Destination;
                            if (string.Compare(fn, dest, true) != 0)
                                continue;
                            nmMessageBox.Show(
                                this,
                                nmMUISupport.csErrMsg_StoreModelSafeFileAlreadyUsed,
                                nmMUISupport.csErrCaption_StoreModelSafeFileAlreadyUsed,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // A duplicate shows the error and the method returns without adding
                            // any of the picked files.
                            again = true;
                            break;
                        }
                        if(again)
                            break;
                    }
                    // Reached only when no picked name was a duplicate.
                    if (again)
                        return;
                    
                    if (!again)
                        AddSafeFileInfoNode(ndModel, dlgModelSafeFile.SafeFileInfo, GetCurrentFilter(), true);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then drops the selected file from its model's list in the working
        /// copy and from the tree; stored files are moved or removed later, in pbOk_Click.
        /// </summary>
        private void FileRemove()
        {
            if (DialogResult.Yes != nmMessageBox.ShowQuestionYesNo(this, 
                    nmMUISupport.csConfirmMsg_StoreModelSafeFileDelete,
                    nmMUISupport.csConfirmCaption_StoreModelSafeFileDelete))
                return;
            var mi = (nmModelInfo)tvMain.SelectedNode.Parent.Tag;
            var lstSafeFiles = new List<nmModelSafeFileInfo>(mi.SafeFiles);
            var sfi = (nmModelSafeFileInfo) tvMain.SelectedNode.Tag;
            // List.Remove drops only the first matching entry.
            lstSafeFiles.Remove(sfi);
            mi.SafeFiles = lstSafeFiles.ToArray();

            // Removing the node changes the selection, which refreshes the buttons through
            // AfterSelect.
            tvMain.SelectedNode.Parent.Nodes.Remove(tvMain.SelectedNode);
        }

        /// <summary>
        /// Edits the selected file node in place. The destination may not equal any other file's
        /// destination in any model, ignoring case; a clash shows an error and reopens the dialog.
        /// </summary>
        private void FileChange()
        {
            var ndSelected = tvMain.SelectedNode;
            var mi = (nmModelInfo)ndSelected.Parent.Tag;
            using (var dlgModelSafeFile = new dlgModelSafeFile(_projInfoTmp, mi, (nmModelSafeFileInfo) ndSelected.Tag))
            {
                // Single select, so the result has at most one name; its quotes are stripped
                // below.
                dlgModelSafeFile.Multiselect = false;
                dlgModelSafeFile.FilterIndex = cmnFilesFilter.SelectedIndex + 1;

                var again = true;
                while (again)
                {
                    again = DialogResult.OK == dlgModelSafeFile.ShowDialog(this);

                    if (again)
                    {
                        again = false;
                        // Quotes and surrounding spaces are removed before the comparison, so the
                        // stored destination is a plain name.
                        dlgModelSafeFile.SafeFileInfo.Destination = dlgModelSafeFile.SafeFileInfo.Destination.Replace("\"", "").Trim();
                        //// проверим, не используется ли уже этот сохраняемый файл.
                        foreach (TreeNode ndModel in tvMain.Nodes)
                        {
                            // The node being edited is skipped so keeping its own destination does
                            // not count as a clash.
                            foreach (TreeNode ndSafeFile in ndModel.Nodes)
                            {
                                if (ndSelected == ndSafeFile)
                                    continue;
                                var fn = ((nmModelSafeFileInfo) ndSafeFile.Tag).Destination;
                                if (string.Compare(fn, dlgModelSafeFile.SafeFileInfo.Destination, true) != 0)
                                    continue;
                                nmMessageBox.Show(
                                    this,
                                    nmMUISupport.csErrMsg_StoreModelSafeFileAlreadyUsed,
                                    nmMUISupport.csErrCaption_StoreModelSafeFileAlreadyUsed,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                again = true;
                                break;
                            }
                            if (again)
                                break;
                        }
                    }

                    // Runs when no clash was found.
                    if (!again)
                    {
                        var sfiSelected = (nmModelSafeFileInfo) ndSelected.Tag;
                        var sfiNew = dlgModelSafeFile.SafeFileInfo;
                        tvMain.SelectedNode.Text = NodeCaption(sfiNew, mi.Name);
                        // Copies the new values into the existing object, so the same instance
                        // stays in the model's SafeFiles and in the node's Tag.
                        sfiNew.CopyTo(sfiSelected);
                        dfSource.Text = sfiNew.Source;
                        tvMainAfterSelect();
                    }
                }
            }
        }

        /// <summary>
        /// The file info of the selected node, or null when nothing or a model node is selected.
        /// </summary>
        public nmModelSafeFileInfo SelectedFile
        {
            get {
                var tag = null == tvMain.SelectedNode ? null : tvMain.SelectedNode.Tag;
                return null == tag || !(tag is nmModelSafeFileInfo)
                    ? null 
                    : (nmModelSafeFileInfo) tag;
            }
        }

        /// <summary>
        /// Zero-based index into the filter combo; out-of-range values are ignored, and a new value
        /// rebuilds the tree through SelectedIndexChanged.
        /// </summary>
        public int FilterIndex
        {
            get { return cmnFilesFilter.SelectedIndex; }
            set
            {
                if (value >= cmnFilesFilter.Items.Count || value < 0) return;
                cmnFilesFilter.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns the extension set for the chosen entry, or null before Init or when nothing is
        /// selected, so FillTree leaves the tree empty.
        /// </summary>
        private HashSet<string> GetCurrentFilter()
        {
            if (null == _projInfoTmp || cmnFilesFilter.SelectedIndex < 0) return null;
            // Takes the patterns from the shown description text, since the pattern halves were
            // not added to the combo.
            return nmFileHelper.SplitDlgFilesFilter(cmnFilesFilter.SelectedItem.ToString());
        }

        private void tvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            tvMainAfterSelect();
        }

        /// <summary>
        /// Selects the node under the pointer on any button, so the context menu acts on the node
        /// that was clicked.
        /// </summary>
        private void tvMain_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode slectedNode = tvMain.GetNodeAt(e.X, e.Y);
            // Clicking the selected node or empty space raises no AfterSelect, so the refresh is
            // done directly below.
            var sameFile = tvMain.SelectedNode == slectedNode || null == slectedNode;
            tvMain.SelectedNode = slectedNode;
            if (sameFile)
                tvMainAfterSelect();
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

        /// <summary>
        /// Writes the working copy back to the project and moves stored files to match. If the
        /// per-call folder option changed and saved files already exist, the user must confirm and
        /// the files are reordered first.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            // Only a change of the folder-per-call option needs existing files reordered.
            if (cbxFolderPerCallIndex.Checked != _projInfo.SafeFileCreateFolderPerCallIndex)
            {
                try
                {
                    // Declining, or any exception while checking or reordering, restores the
                    // checkbox and returns with the dialog still open.
                    if (nmModelSafeFileInfo.SafeFilesExists())
                    {
                        if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel("Обнаружены " +
                                                                                 "ранее сохраненные файлы. " +
                                                                                 "Изменить формат хранения на новый (OK) или " +
                                                                                 "отменить изменение (Cancel)?",
                                                                                 MessageBoxDefaultButton.Button1))
                        {
                            cbxFolderPerCallIndex.Checked = _projInfo.SafeFileCreateFolderPerCallIndex;
                            return;
                        }
                        nmModelSafeFileInfo.ReorderSafeFiles();
                    }
                }
                catch (Exception)
                {
                    cbxFolderPerCallIndex.Checked = _projInfo.SafeFileCreateFolderPerCallIndex;
                    return;
                }
            }

            // The checkbox values are committed only after the reorder step has passed.
            _projInfo.SafeFileCreateFolderPerCallIndex = cbxFolderPerCallIndex.Checked;
            _projInfo.SafeFileDeleteForNonPareto = cbxDeleteForNonPareto.Checked;

            // Each old entry of a model, looked up in the original project by the model's ID, is
            // matched to a new entry with the same Source, compared exactly.
            foreach (nmModelInfo miNew in _projInfoTmp.Models)
            {
                foreach (nmModelSafeFileInfo sfiOld in _projInfo.Models[miNew.ID].SafeFiles)
                {
                    var isSourceExist = false;
                    foreach (nmModelSafeFileInfo sfiNew in miNew.SafeFiles)
                    {
                        if (sfiNew.Source != sfiOld.Source) continue;

                        isSourceExist = true;
                        // Same source with a new destination: the stored files are moved from the
                        // old destination to the new one.
                        if (sfiNew.Destination != sfiOld.Destination)
                            nmModelSafeFileInfo.MoveSafeFiles(sfiOld, sfiNew);
                        break;
                    }
                    // A source that no longer exists in the new list is passed with null as the
                    // target.
                    if (!isSourceExist)
                        nmModelSafeFileInfo.MoveSafeFiles(sfiOld, null);
                }
                // The new array from the working copy replaces the model's list in the original
                // project.
                _projInfo.Models[miNew.ID].SafeFiles = miNew.SafeFiles;
            }

            // Saving this dialog always turns the safe-file mode on.
            _projInfo.SafeFileModeIsActive = true;
            DialogResult = DialogResult.OK;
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
        /// Lets the user pick the root directory, starting from the current one, then refreshes the
        /// selection details.
        /// </summary>
        private void pbSelectRootDir_Click(object sender, EventArgs e)
        {
            folderBrowserDialog.SelectedPath = tbRootDir.Text;
            if (DialogResult.OK != folderBrowserDialog.ShowDialog()) return;
            tbRootDir.Text = folderBrowserDialog.SelectedPath;
            tvMainAfterSelect();
        }

        /// <summary>
        /// False until Shown, so SelectNode stores requests instead of setting SelectedNode.
        /// </summary>
        private bool _shown;
        private uint _selectedId;
        private string _addNewSourcePathIfNotFound;

        /// <summary>
        /// Replays the selection that was stored while the form was not yet shown.
        /// </summary>
        private void dlgModelSafeFileList_Shown(object sender, EventArgs e)
        {
            _shown = true;
            SelectNode(_selectedId, _addNewSourcePathIfNotFound);
        }

        /// <summary>
        /// Sets the root directory box to the path that GetRootDirectoryWorkPath returns for the
        /// working copy.
        /// </summary>
        private void pbDefaultRootDir_Click(object sender, EventArgs e)
        {
            tbRootDir.Text = nmModelSafeFileInfo.GetRootDirectoryWorkPath(_projInfoTmp);
        }

        /// <summary>
        /// Rebuilds the whole tree from the working copy each time the filter changes; Init also
        /// calls it directly.
        /// </summary>
        private void cmnFilesFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillTree(GetCurrentFilter());
        }
    }
}
