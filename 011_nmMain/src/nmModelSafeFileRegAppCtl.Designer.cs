using System.ComponentModel;
using System.Windows.Forms;

namespace nmMain
{
    partial class nmModelSafeFileRegAppCtl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private IContainer components = null;

        private CheckBox cbUseViewer;
        private GroupBox gbViewerSettings;
        private Label lblExePath;
        private Label lblCommandLine;
        private TextBox dfExePath;
        private TextBox dfCommandLine;
        private Label lblDisplayName;
        private Button pbExePath;
        private TextBox tbSample;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        private OpenFileDialog openFileDialog;
        private SplitContainer splitContainer1;
        private TreeView trvMain;
        private MenuStrip mnuMain;
        private ToolStripMenuItem mniAdd;
        private ToolStripMenuItem mniAddExt;
        private ToolStripMenuItem mniAddViewer;
        private ToolStripMenuItem mniRemove;
        private ToolStripMenuItem mniRemoveExt;
        private ToolStripMenuItem mniRemoveViewer;
        private Panel pnlViewerSettings;
        private Panel pnlExtSettings;
        private Label lblExtDesc;
        private TextBox dfExtName;
        private Label label1;
        private TextBox dfName;
        private Label lblName;
        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Расширения/визуализаторы");
            this.cbUseViewer = new System.Windows.Forms.CheckBox();
            this.gbViewerSettings = new System.Windows.Forms.GroupBox();
            this.lblExePath = new System.Windows.Forms.Label();
            this.dfExePath = new System.Windows.Forms.TextBox();
            this.dfCommandLine = new System.Windows.Forms.TextBox();
            this.lblDisplayName = new System.Windows.Forms.Label();
            this.pbExePath = new System.Windows.Forms.Button();
            this.tbSample = new System.Windows.Forms.TextBox();
            this.lblCommandLine = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.trvMain = new nmWinControls.nmTreeView();
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mniAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAddExt = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAddViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRemoveExt = new System.Windows.Forms.ToolStripMenuItem();
            this.mniRemoveViewer = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlViewerSettings = new System.Windows.Forms.Panel();
            this.dfName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.pnlExtSettings = new System.Windows.Forms.Panel();
            this.dfExtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblExtDesc = new System.Windows.Forms.Label();
            this.gbViewerSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.mnuMain.SuspendLayout();
            this.pnlViewerSettings.SuspendLayout();
            this.pnlExtSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUseViewer
            // 
            this.cbUseViewer.AutoSize = true;
            this.cbUseViewer.Location = new System.Drawing.Point(10, 2);
            this.cbUseViewer.Margin = new System.Windows.Forms.Padding(4);
            this.cbUseViewer.Name = "cbUseViewer";
            this.cbUseViewer.Size = new System.Drawing.Size(425, 24);
            this.cbUseViewer.TabIndex = 48;
            this.cbUseViewer.Text = "Использовать внешний визуализатор результатов";
            this.cbUseViewer.CheckedChanged += new System.EventHandler(this.cbUseViewer_CheckedChanged);
            // 
            // gbViewerSettings
            // 
            this.gbViewerSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.gbViewerSettings.Controls.Add(this.lblExePath);
            this.gbViewerSettings.Controls.Add(this.dfExePath);
            this.gbViewerSettings.Controls.Add(this.dfCommandLine);
            this.gbViewerSettings.Controls.Add(this.lblDisplayName);
            this.gbViewerSettings.Controls.Add(this.pbExePath);
            this.gbViewerSettings.Controls.Add(this.tbSample);
            this.gbViewerSettings.Controls.Add(this.lblCommandLine);
            this.gbViewerSettings.Enabled = false;
            this.gbViewerSettings.Location = new System.Drawing.Point(4, 83);
            this.gbViewerSettings.Margin = new System.Windows.Forms.Padding(4);
            this.gbViewerSettings.Name = "gbViewerSettings";
            this.gbViewerSettings.Padding = new System.Windows.Forms.Padding(4);
            this.gbViewerSettings.Size = new System.Drawing.Size(474, 358);
            this.gbViewerSettings.TabIndex = 49;
            this.gbViewerSettings.TabStop = false;
            this.gbViewerSettings.Text = "Настройки";
            // 
            // lblExePath
            // 
            this.lblExePath.Location = new System.Drawing.Point(7, 17);
            this.lblExePath.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExePath.Name = "lblExePath";
            this.lblExePath.Size = new System.Drawing.Size(459, 36);
            this.lblExePath.TabIndex = 38;
            this.lblExePath.Text = "Исполняемый файл(если требуется укажите полный путь):";
            this.lblExePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dfExePath
            // 
            this.dfExePath.Location = new System.Drawing.Point(7, 57);
            this.dfExePath.Margin = new System.Windows.Forms.Padding(4);
            this.dfExePath.Name = "dfExePath";
            this.dfExePath.Size = new System.Drawing.Size(409, 26);
            this.dfExePath.TabIndex = 37;
            this.dfExePath.Text = "Notepad.exe";
            this.dfExePath.TextChanged += new System.EventHandler(this.dfExePath_TextChanged);
            // 
            // dfCommandLine
            // 
            this.dfCommandLine.Location = new System.Drawing.Point(6, 145);
            this.dfCommandLine.Margin = new System.Windows.Forms.Padding(4);
            this.dfCommandLine.Name = "dfCommandLine";
            this.dfCommandLine.Size = new System.Drawing.Size(451, 26);
            this.dfCommandLine.TabIndex = 36;
            this.dfCommandLine.Text = "{0}";
            this.dfCommandLine.TextChanged += new System.EventHandler(this.dfCommandLine_TextChanged);
            // 
            // lblDisplayName
            // 
            this.lblDisplayName.Location = new System.Drawing.Point(7, 178);
            this.lblDisplayName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDisplayName.Name = "lblDisplayName";
            this.lblDisplayName.Size = new System.Drawing.Size(346, 21);
            this.lblDisplayName.TabIndex = 42;
            this.lblDisplayName.Text = "Пример :";
            this.lblDisplayName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbExePath
            // 
            this.pbExePath.Location = new System.Drawing.Point(424, 58);
            this.pbExePath.Margin = new System.Windows.Forms.Padding(4);
            this.pbExePath.Name = "pbExePath";
            this.pbExePath.Size = new System.Drawing.Size(33, 20);
            this.pbExePath.TabIndex = 39;
            this.pbExePath.Text = "...";
            this.pbExePath.Click += new System.EventHandler(this.pbExePath_Click);
            // 
            // tbSample
            // 
            this.tbSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.tbSample.Location = new System.Drawing.Point(6, 203);
            this.tbSample.Margin = new System.Windows.Forms.Padding(4);
            this.tbSample.Multiline = true;
            this.tbSample.Name = "tbSample";
            this.tbSample.ReadOnly = true;
            this.tbSample.Size = new System.Drawing.Size(451, 147);
            this.tbSample.TabIndex = 45;
            // 
            // lblCommandLine
            // 
            this.lblCommandLine.Location = new System.Drawing.Point(7, 82);
            this.lblCommandLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCommandLine.Name = "lblCommandLine";
            this.lblCommandLine.Size = new System.Drawing.Size(450, 65);
            this.lblCommandLine.TabIndex = 35;
            this.lblCommandLine.Text = "Шаблон строки параметров ( ключи запуска + сочетание символов {0} которое будет м" +
    "еняться на имя просматриваемого файла):";
            this.lblCommandLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.trvMain);
            this.splitContainer1.Panel1.Controls.Add(this.mnuMain);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pnlViewerSettings);
            this.splitContainer1.Panel2.Controls.Add(this.pnlExtSettings);
            this.splitContainer1.Size = new System.Drawing.Size(670, 447);
            this.splitContainer1.SplitterDistance = 174;
            this.splitContainer1.TabIndex = 50;
            // 
            // trvMain
            // 
            this.trvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvMain.HideSelection = false;
            this.trvMain.Location = new System.Drawing.Point(0, 33);
            this.trvMain.Name = "trvMain";
            treeNode1.Name = "tvnRoot";
            treeNode1.Text = "Расширения/визуализаторы";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.trvMain.ShowNodeToolTips = true;
            this.trvMain.ShowRootLines = false;
            this.trvMain.Size = new System.Drawing.Size(174, 414);
            this.trvMain.TabIndex = 0;
            this.trvMain.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvMain_BeforeSelect);
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            this.trvMain.VisibleChanged += new System.EventHandler(this.trvMain_VisibleChanged);
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniAdd,
            this.mniRemove});
            this.mnuMain.Location = new System.Drawing.Point(0, 0);
            this.mnuMain.Name = "mnuMain";
            this.mnuMain.Size = new System.Drawing.Size(174, 33);
            this.mnuMain.TabIndex = 1;
            this.mnuMain.Text = "menuStrip1";
            // 
            // mniAdd
            // 
            this.mniAdd.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniAddExt,
            this.mniAddViewer});
            this.mniAdd.Name = "mniAdd";
            this.mniAdd.Size = new System.Drawing.Size(102, 29);
            this.mniAdd.Text = "Добавить";
            // 
            // mniAddExt
            // 
            this.mniAddExt.Name = "mniAddExt";
            this.mniAddExt.Size = new System.Drawing.Size(295, 30);
            this.mniAddExt.Text = "Расширение имени файла";
            this.mniAddExt.Click += new System.EventHandler(this.mniAddExt_Click);
            // 
            // mniAddViewer
            // 
            this.mniAddViewer.Name = "mniAddViewer";
            this.mniAddViewer.Size = new System.Drawing.Size(295, 30);
            this.mniAddViewer.Text = "Визуализатор";
            this.mniAddViewer.Click += new System.EventHandler(this.mniAddViewer_Click);
            // 
            // mniRemove
            // 
            this.mniRemove.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniRemoveExt,
            this.mniRemoveViewer});
            this.mniRemove.Name = "mniRemove";
            this.mniRemove.Size = new System.Drawing.Size(88, 29);
            this.mniRemove.Text = "Удалить";
            // 
            // mniRemoveExt
            // 
            this.mniRemoveExt.Name = "mniRemoveExt";
            this.mniRemoveExt.Size = new System.Drawing.Size(295, 30);
            this.mniRemoveExt.Text = "Расширение имени файла";
            this.mniRemoveExt.Click += new System.EventHandler(this.mniRemoveExt_Click);
            // 
            // mniRemoveViewer
            // 
            this.mniRemoveViewer.Name = "mniRemoveViewer";
            this.mniRemoveViewer.Size = new System.Drawing.Size(295, 30);
            this.mniRemoveViewer.Text = "Визуализатор";
            this.mniRemoveViewer.Click += new System.EventHandler(this.mniRemoveViewer_Click);
            // 
            // pnlViewerSettings
            // 
            this.pnlViewerSettings.AutoScroll = true;
            this.pnlViewerSettings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlViewerSettings.Controls.Add(this.dfName);
            this.pnlViewerSettings.Controls.Add(this.gbViewerSettings);
            this.pnlViewerSettings.Controls.Add(this.lblName);
            this.pnlViewerSettings.Controls.Add(this.cbUseViewer);
            this.pnlViewerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlViewerSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlViewerSettings.Name = "pnlViewerSettings";
            this.pnlViewerSettings.Size = new System.Drawing.Size(492, 447);
            this.pnlViewerSettings.TabIndex = 50;
            // 
            // dfName
            // 
            this.dfName.Location = new System.Drawing.Point(10, 50);
            this.dfName.Margin = new System.Windows.Forms.Padding(4);
            this.dfName.Name = "dfName";
            this.dfName.Size = new System.Drawing.Size(350, 26);
            this.dfName.TabIndex = 47;
            this.dfName.Text = "Блокнот";
            this.dfName.TextChanged += new System.EventHandler(this.dfName_TextChanged);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(9, 24);
            this.lblName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(348, 22);
            this.lblName.TabIndex = 46;
            this.lblName.Text = "Псевдоним:";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlExtSettings
            // 
            this.pnlExtSettings.Controls.Add(this.dfExtName);
            this.pnlExtSettings.Controls.Add(this.label1);
            this.pnlExtSettings.Controls.Add(this.lblExtDesc);
            this.pnlExtSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExtSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlExtSettings.Name = "pnlExtSettings";
            this.pnlExtSettings.Size = new System.Drawing.Size(492, 447);
            this.pnlExtSettings.TabIndex = 51;
            // 
            // dfExtName
            // 
            this.dfExtName.Location = new System.Drawing.Point(28, 26);
            this.dfExtName.Margin = new System.Windows.Forms.Padding(4);
            this.dfExtName.Name = "dfExtName";
            this.dfExtName.Size = new System.Drawing.Size(130, 26);
            this.dfExtName.TabIndex = 43;
            this.dfExtName.Text = "txt";
            this.dfExtName.TextChanged += new System.EventHandler(this.dfExtName_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 20);
            this.label1.TabIndex = 46;
            this.label1.Text = "*.";
            // 
            // lblExtDesc
            // 
            this.lblExtDesc.AutoSize = true;
            this.lblExtDesc.Location = new System.Drawing.Point(9, 5);
            this.lblExtDesc.Name = "lblExtDesc";
            this.lblExtDesc.Size = new System.Drawing.Size(470, 20);
            this.lblExtDesc.TabIndex = 45;
            this.lblExtDesc.Text = "Расширение файлов, которым назначаются визуализаторы:";
            // 
            // nmModelSafeFileRegAppCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitContainer1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmModelSafeFileRegAppCtl";
            this.Size = new System.Drawing.Size(670, 447);
            this.gbViewerSettings.ResumeLayout(false);
            this.gbViewerSettings.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.pnlViewerSettings.ResumeLayout(false);
            this.pnlViewerSettings.PerformLayout();
            this.pnlExtSettings.ResumeLayout(false);
            this.pnlExtSettings.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
