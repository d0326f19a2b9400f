namespace nmProjSettings.plugins.КОМПАС3D
{
    partial class nmKOMPASModel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmKOMPASModel));
            this.pnlProjectSettings = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbLoad = new System.Windows.Forms.Button();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this.pbParams = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pnlParamsBase = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.panel9 = new System.Windows.Forms.Panel();
            this.tvNXProjectTree = new nmWinControls.nmTreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.tsbExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbShowDim = new System.Windows.Forms.ToolStripButton();
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pnlInParams = new System.Windows.Forms.Panel();
            this.lvFoundInParams = new System.Windows.Forms.ListView();
            this.clUse = new System.Windows.Forms.ColumnHeader();
            this.clType = new System.Windows.Forms.ColumnHeader();
            this.clValue = new System.Windows.Forms.ColumnHeader();
            this.cmsListActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsbDeleteParams = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlOutParams = new System.Windows.Forms.Panel();
            this.lvFoundOutParams = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pbDeleteParams = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.nmNetPicPreview = new nmNetworkTools.nmNetPicPreview();
            this.pnlProjectSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlParamsBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.panel9.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.pnlInParams.SuspendLayout();
            this.cmsListActions.SuspendLayout();
            this.pnlOutParams.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel17.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlProjectSettings
            // 
            this.pnlProjectSettings.Controls.Add(this.label6);
            this.pnlProjectSettings.Controls.Add(this.pictureBox1);
            this.pnlProjectSettings.Controls.Add(this.panel1);
            this.pnlProjectSettings.Controls.Add(this.panel6);
            this.pnlProjectSettings.Controls.Add(this.panel5);
            this.pnlProjectSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProjectSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlProjectSettings.Margin = new System.Windows.Forms.Padding(4);
            this.pnlProjectSettings.Name = "pnlProjectSettings";
            this.pnlProjectSettings.Size = new System.Drawing.Size(1377, 74);
            this.pnlProjectSettings.TabIndex = 7;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(16, 4);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(104, 17);
            this.label6.TabIndex = 5;
            this.label6.Text = "КОМПАС- 3D";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(19, 24);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(42, 42);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.tbProjectName);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.panel13);
            this.panel1.Controls.Add(this.pbParams);
            this.panel1.Location = new System.Drawing.Point(99, 28);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1268, 30);
            this.panel1.TabIndex = 0;
            // 
            // tbProjectName
            // 
            this.tbProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProjectName.Location = new System.Drawing.Point(143, 4);
            this.tbProjectName.Margin = new System.Windows.Forms.Padding(4);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.ReadOnly = true;
            this.tbProjectName.Size = new System.Drawing.Size(736, 22);
            this.tbProjectName.TabIndex = 1;
            this.tbProjectName.TextChanged += new System.EventHandler(this.tbProjectName_TextChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbLoad);
            this.panel2.Controls.Add(this.panel10);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(887, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(203, 30);
            this.panel2.TabIndex = 3;
            // 
            // pbLoad
            // 
            this.pbLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.pbLoad.Location = new System.Drawing.Point(11, 0);
            this.pbLoad.Margin = new System.Windows.Forms.Padding(4);
            this.pbLoad.Name = "pbLoad";
            this.pbLoad.Size = new System.Drawing.Size(192, 30);
            this.pbLoad.TabIndex = 2;
            this.pbLoad.Text = "Загрузить";
            this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
            // 
            // panel10
            // 
            this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel10.Location = new System.Drawing.Point(0, 0);
            this.panel10.Margin = new System.Windows.Forms.Padding(4);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(11, 30);
            this.panel10.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 26);
            this.label3.TabIndex = 0;
            this.label3.Text = "Имя проекта:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel13
            // 
            this.panel13.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel13.Location = new System.Drawing.Point(1090, 0);
            this.panel13.Margin = new System.Windows.Forms.Padding(4);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(11, 30);
            this.panel13.TabIndex = 5;
            // 
            // pbParams
            // 
            this.pbParams.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbParams.Enabled = false;
            this.pbParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.pbParams.Location = new System.Drawing.Point(1101, 0);
            this.pbParams.Margin = new System.Windows.Forms.Padding(4);
            this.pbParams.Name = "pbParams";
            this.pbParams.Size = new System.Drawing.Size(167, 30);
            this.pbParams.TabIndex = 6;
            this.pbParams.Text = "Дополнительно...";
            this.pbParams.Click += new System.EventHandler(this.pbParams_Click);
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(11, 74);
            this.panel6.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(1366, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(11, 74);
            this.panel5.TabIndex = 3;
            // 
            // pnlParamsBase
            // 
            this.pnlParamsBase.Controls.Add(this.splitContainer1);
            this.pnlParamsBase.Controls.Add(this.panel17);
            this.pnlParamsBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParamsBase.Location = new System.Drawing.Point(0, 74);
            this.pnlParamsBase.Margin = new System.Windows.Forms.Padding(4);
            this.pnlParamsBase.Name = "pnlParamsBase";
            this.pnlParamsBase.Size = new System.Drawing.Size(1377, 847);
            this.pnlParamsBase.TabIndex = 22;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 41);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1377, 806);
            this.splitContainer1.SplitterDistance = 452;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 12;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.panel9);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.nmNetPicPreview);
            this.splitContainer3.Size = new System.Drawing.Size(452, 806);
            this.splitContainer3.SplitterDistance = 520;
            this.splitContainer3.TabIndex = 11;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.tvNXProjectTree);
            this.panel9.Controls.Add(this.toolStrip1);
            this.panel9.Controls.Add(this.label2);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(4);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(452, 520);
            this.panel9.TabIndex = 10;
            // 
            // tvNXProjectTree
            // 
            this.tvNXProjectTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvNXProjectTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvNXProjectTree.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tvNXProjectTree.FullRowSelect = true;
            this.tvNXProjectTree.HideSelection = false;
            this.tvNXProjectTree.Location = new System.Drawing.Point(0, 51);
            this.tvNXProjectTree.Margin = new System.Windows.Forms.Padding(4);
            this.tvNXProjectTree.Name = "tvNXProjectTree";
            this.tvNXProjectTree.ShowNodeToolTips = true;
            this.tvNXProjectTree.Size = new System.Drawing.Size(452, 469);
            this.tvNXProjectTree.TabIndex = 16;
            this.tvNXProjectTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvNXProjectTree_ItemDrag);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCollapseAll,
            this.tsbExpandAll,
            this.toolStripSeparator1,
            this.tsbShowDim});
            this.toolStrip1.Location = new System.Drawing.Point(0, 20);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(452, 31);
            this.toolStrip1.TabIndex = 17;
            this.toolStrip1.Text = "tsTreeTools";
            // 
            // tsbCollapseAll
            // 
            this.tsbCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbCollapseAll.Image")));
            this.tsbCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCollapseAll.Name = "tsbCollapseAll";
            this.tsbCollapseAll.Size = new System.Drawing.Size(29, 28);
            this.tsbCollapseAll.Text = "Развернуть";
            this.tsbCollapseAll.Click += new System.EventHandler(this.tsbCollapseAll_Click);
            // 
            // tsbExpandAll
            // 
            this.tsbExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbExpandAll.Image")));
            this.tsbExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbExpandAll.Name = "tsbExpandAll";
            this.tsbExpandAll.Size = new System.Drawing.Size(29, 28);
            this.tsbExpandAll.Text = "Свернуть";
            this.tsbExpandAll.Click += new System.EventHandler(this.tsbExpandAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
            // 
            // tsbShowDim
            // 
            this.tsbShowDim.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.tsbShowDim.Image = ((System.Drawing.Image)(resources.GetObject("tsbShowDim.Image")));
            this.tsbShowDim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbShowDim.Name = "tsbShowDim";
            this.tsbShowDim.Size = new System.Drawing.Size(186, 28);
            this.tsbShowDim.Text = "Показать все размеры";
            this.tsbShowDim.Visible = false;
            this.tsbShowDim.Click += new System.EventHandler(this.tsbShowDim_Click);
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(452, 20);
            this.label2.TabIndex = 15;
            this.label2.Text = "Дерево проекта";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.pnlInParams);
            this.splitContainer2.Panel1MinSize = 250;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.pnlOutParams);
            this.splitContainer2.Panel2MinSize = 250;
            this.splitContainer2.Size = new System.Drawing.Size(920, 806);
            this.splitContainer2.SplitterDistance = 368;
            this.splitContainer2.SplitterWidth = 5;
            this.splitContainer2.TabIndex = 0;
            // 
            // pnlInParams
            // 
            this.pnlInParams.Controls.Add(this.lvFoundInParams);
            this.pnlInParams.Controls.Add(this.label1);
            this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInParams.Location = new System.Drawing.Point(0, 0);
            this.pnlInParams.Margin = new System.Windows.Forms.Padding(4);
            this.pnlInParams.Name = "pnlInParams";
            this.pnlInParams.Size = new System.Drawing.Size(920, 368);
            this.pnlInParams.TabIndex = 22;
            // 
            // lvFoundInParams
            // 
            this.lvFoundInParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundInParams.AllowDrop = true;
            this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clUse,
            this.clType,
            this.clValue});
            this.lvFoundInParams.ContextMenuStrip = this.cmsListActions;
            this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundInParams.FullRowSelect = true;
            this.lvFoundInParams.GridLines = true;
            this.lvFoundInParams.HideSelection = false;
            this.lvFoundInParams.LabelEdit = true;
            this.lvFoundInParams.Location = new System.Drawing.Point(0, 20);
            this.lvFoundInParams.Margin = new System.Windows.Forms.Padding(4);
            this.lvFoundInParams.Name = "lvFoundInParams";
            this.lvFoundInParams.ShowItemToolTips = true;
            this.lvFoundInParams.Size = new System.Drawing.Size(920, 348);
            this.lvFoundInParams.TabIndex = 13;
            this.lvFoundInParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundInParams.View = System.Windows.Forms.View.Details;
            this.lvFoundInParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
            this.lvFoundInParams.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFoundInParams_ItemSelectionChanged);
            this.lvFoundInParams.Click += new System.EventHandler(this.lvFoundInParams_Click);
            this.lvFoundInParams.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragDrop);
            this.lvFoundInParams.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragEnter);
            // 
            // clUse
            // 
            this.clUse.Text = "Имя";
            this.clUse.Width = 300;
            // 
            // clType
            // 
            this.clType.Text = "Тип";
            this.clType.Width = 72;
            // 
            // clValue
            // 
            this.clValue.Text = "Значение";
            this.clValue.Width = 133;
            // 
            // cmsListActions
            // 
            this.cmsListActions.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.cmsListActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDeleteParams});
            this.cmsListActions.Name = "cmsListActions";
            this.cmsListActions.Size = new System.Drawing.Size(221, 28);
            // 
            // tsbDeleteParams
            // 
            this.tsbDeleteParams.Name = "tsbDeleteParams";
            this.tsbDeleteParams.Size = new System.Drawing.Size(220, 24);
            this.tsbDeleteParams.Text = "Удалить выбранные";
            this.tsbDeleteParams.Click += new System.EventHandler(this.pbDeleteParams_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(920, 20);
            this.label1.TabIndex = 14;
            this.label1.Text = "Список входных параметров";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlOutParams
            // 
            this.pnlOutParams.Controls.Add(this.lvFoundOutParams);
            this.pnlOutParams.Controls.Add(this.panel7);
            this.pnlOutParams.Controls.Add(this.label4);
            this.pnlOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOutParams.Location = new System.Drawing.Point(0, 0);
            this.pnlOutParams.Margin = new System.Windows.Forms.Padding(4);
            this.pnlOutParams.Name = "pnlOutParams";
            this.pnlOutParams.Size = new System.Drawing.Size(920, 433);
            this.pnlOutParams.TabIndex = 20;
            // 
            // lvFoundOutParams
            // 
            this.lvFoundOutParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundOutParams.AllowDrop = true;
            this.lvFoundOutParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvFoundOutParams.ContextMenuStrip = this.cmsListActions;
            this.lvFoundOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundOutParams.FullRowSelect = true;
            this.lvFoundOutParams.GridLines = true;
            this.lvFoundOutParams.HideSelection = false;
            this.lvFoundOutParams.LabelEdit = true;
            this.lvFoundOutParams.Location = new System.Drawing.Point(0, 20);
            this.lvFoundOutParams.Margin = new System.Windows.Forms.Padding(4);
            this.lvFoundOutParams.Name = "lvFoundOutParams";
            this.lvFoundOutParams.ShowItemToolTips = true;
            this.lvFoundOutParams.Size = new System.Drawing.Size(920, 375);
            this.lvFoundOutParams.TabIndex = 17;
            this.lvFoundOutParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundOutParams.View = System.Windows.Forms.View.Details;
            this.lvFoundOutParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
            this.lvFoundOutParams.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFoundOutParams_ItemSelectionChanged);
            this.lvFoundOutParams.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragDrop);
            this.lvFoundOutParams.DragEnter += new System.Windows.Forms.DragEventHandler(this.lvFoundInParams_DragEnter);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Имя";
            this.columnHeader1.Width = 300;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Тип";
            this.columnHeader2.Width = 72;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Значение";
            this.columnHeader3.Width = 133;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pbDeleteParams);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(0, 395);
            this.panel7.Margin = new System.Windows.Forms.Padding(4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(920, 38);
            this.panel7.TabIndex = 19;
            // 
            // pbDeleteParams
            // 
            this.pbDeleteParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDeleteParams.Location = new System.Drawing.Point(752, 4);
            this.pbDeleteParams.Margin = new System.Windows.Forms.Padding(4);
            this.pbDeleteParams.Name = "pbDeleteParams";
            this.pbDeleteParams.Size = new System.Drawing.Size(163, 28);
            this.pbDeleteParams.TabIndex = 18;
            this.pbDeleteParams.Text = "Удалить выбранные";
            this.pbDeleteParams.UseVisualStyleBackColor = true;
            this.pbDeleteParams.Click += new System.EventHandler(this.pbDeleteParams_Click);
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(920, 20);
            this.label4.TabIndex = 15;
            this.label4.Text = "Список выходных параметров ";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.label5);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel17.Location = new System.Drawing.Point(0, 0);
            this.panel17.Margin = new System.Windows.Forms.Padding(4);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(1377, 41);
            this.panel17.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Info;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(1377, 41);
            this.label5.TabIndex = 13;
            this.label5.Text = "Выбранный параметр в дереве проекта перетащить мышью в список входных или выходных параметров модели. ";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // nmNetPicPreview
            // 
            this.nmNetPicPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmNetPicPreview.Location = new System.Drawing.Point(0, 0);
            this.nmNetPicPreview.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.nmNetPicPreview.Name = "nmNetPicPreview";
            this.nmNetPicPreview.Size = new System.Drawing.Size(452, 282);
            this.nmNetPicPreview.TabIndex = 0;
            this.nmNetPicPreview.Load += new System.EventHandler(this.nmNetPicPreview_Load);
            // 
            // nmKOMPASModel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlParamsBase);
            this.Controls.Add(this.pnlProjectSettings);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmKOMPASModel";
            this.Size = new System.Drawing.Size(1377, 921);
            this.pnlProjectSettings.ResumeLayout(false);
            this.pnlProjectSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.pnlParamsBase.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.pnlInParams.ResumeLayout(false);
            this.cmsListActions.ResumeLayout(false);
            this.pnlOutParams.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlProjectSettings;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbProjectName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button pbLoad;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Button pbParams;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel pnlParamsBase;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private nmWinControls.nmTreeView tvNXProjectTree;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel pnlInParams;
        private System.Windows.Forms.ListView lvFoundInParams;
        private System.Windows.Forms.ColumnHeader clUse;
        private System.Windows.Forms.ColumnHeader clType;
        private System.Windows.Forms.ColumnHeader clValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlOutParams;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListView lvFoundOutParams;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button pbDeleteParams;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbExpandAll;
        private System.Windows.Forms.ToolStripButton tsbCollapseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbShowDim;
        private System.Windows.Forms.ContextMenuStrip cmsListActions;
        private System.Windows.Forms.ToolStripMenuItem tsbDeleteParams;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private nmNetworkTools.nmNetPicPreview nmNetPicPreview;
        private System.Windows.Forms.Label label6;
    }
}
