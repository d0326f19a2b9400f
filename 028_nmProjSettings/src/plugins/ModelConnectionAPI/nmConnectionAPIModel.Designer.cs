namespace nmProjSettings.plugins.ModelConnectionAPI
{
    partial class nmConnectionAPIModel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmConnectionAPIModel));
            this.pnlProjectSettings = new System.Windows.Forms.Panel();
            this.lblModelContent = new System.Windows.Forms.Label();
            this.lblOpenHelp = new System.Windows.Forms.Label();
            this.lblDescContent = new System.Windows.Forms.Label();
            this.lblVersionContent = new System.Windows.Forms.Label();
            this.lblVersionCaption = new System.Windows.Forms.Label();
            this.picBoxSoftICO = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbLoad = new System.Windows.Forms.Button();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel13 = new System.Windows.Forms.Panel();
            this.pbParams = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pnlParamsBase = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.panel9 = new System.Windows.Forms.Panel();
            this.tvProjectTree = new nmWinControls.nmTreeView();
            this.tree_state_List = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.tsbExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tssbProfiles = new System.Windows.Forms.ToolStripComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.main_properties_ctrl = new nmPropertySettings();
            this.nmNetPicPreview = new nmNetworkTools.nmNetPicPreview();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.pnlInParams = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pbAddInput = new System.Windows.Forms.Button();
            this.lvFoundInParams = new System.Windows.Forms.ListView();
            this.clUse = new System.Windows.Forms.ColumnHeader();
            this.clValue = new System.Windows.Forms.ColumnHeader();
            this.cmsListActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsbDeleteParams = new System.Windows.Forms.ToolStripMenuItem();
            this.pbInputRemoveAll = new System.Windows.Forms.Button();
            this.pbInputAddAll = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlOutParams = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pbAddOutput = new System.Windows.Forms.Button();
            this.pbOutputRemoveAll = new System.Windows.Forms.Button();
            this.pbOutputAddAll = new System.Windows.Forms.Button();
            this.lvFoundOutParams = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pbDeleteParams = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.panel17 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlProjectSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxSoftICO)).BeginInit();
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
            this.pnlProjectSettings.Controls.Add(this.lblModelContent);
            this.pnlProjectSettings.Controls.Add(this.lblOpenHelp);
            this.pnlProjectSettings.Controls.Add(this.lblDescContent);
            this.pnlProjectSettings.Controls.Add(this.lblVersionContent);
            this.pnlProjectSettings.Controls.Add(this.lblVersionCaption);
            this.pnlProjectSettings.Controls.Add(this.picBoxSoftICO);
            this.pnlProjectSettings.Controls.Add(this.panel1);
            this.pnlProjectSettings.Controls.Add(this.panel5);
            this.pnlProjectSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProjectSettings.Location = new System.Drawing.Point(0, 0);
            this.pnlProjectSettings.Margin = new System.Windows.Forms.Padding(4);
            this.pnlProjectSettings.Name = "pnlProjectSettings";
            this.pnlProjectSettings.Size = new System.Drawing.Size(1195, 84);
            this.pnlProjectSettings.TabIndex = 7;
            this.pnlProjectSettings.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlProjectSettings_Paint);
            // 
            // lblModelContent
            // 
            this.lblModelContent.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblModelContent.Location = new System.Drawing.Point(14, 5);
            this.lblModelContent.Name = "lblModelContent";
            this.lblModelContent.Size = new System.Drawing.Size(200, 21);
            this.lblModelContent.TabIndex = 10;
            // 
            // lblOpenHelp
            // 
            this.lblOpenHelp.AutoSize = true;
            this.lblOpenHelp.Location = new System.Drawing.Point(224, 6);
            this.lblOpenHelp.Name = "lblOpenHelp";
            this.lblOpenHelp.Size = new System.Drawing.Size(0, 17);
            this.lblOpenHelp.TabIndex = 11;
            // 
            // lblDescContent
            // 
            this.lblDescContent.AutoSize = true;
            this.lblDescContent.Location = new System.Drawing.Point(517, 58);
            this.lblDescContent.Name = "lblDescContent";
            this.lblDescContent.Size = new System.Drawing.Size(0, 17);
            this.lblDescContent.TabIndex = 8;
            // 
            // lblVersionContent
            // 
            this.lblVersionContent.AutoSize = true;
            this.lblVersionContent.Location = new System.Drawing.Point(293, 58);
            this.lblVersionContent.Name = "lblVersionContent";
            this.lblVersionContent.Size = new System.Drawing.Size(0, 17);
            this.lblVersionContent.TabIndex = 6;
            // 
            // lblVersionCaption
            // 
            this.lblVersionCaption.AutoSize = true;
            this.lblVersionCaption.Location = new System.Drawing.Point(227, 58);
            this.lblVersionCaption.Name = "lblVersionCaption";
            this.lblVersionCaption.Size = new System.Drawing.Size(60, 17);
            this.lblVersionCaption.TabIndex = 5;
            this.lblVersionCaption.Text = "Версия:";
            // 
            // picBoxSoftICO
            // 
            this.picBoxSoftICO.Image = ((System.Drawing.Image)(resources.GetObject("picBoxSoftICO.Image")));
            this.picBoxSoftICO.InitialImage = ((System.Drawing.Image)(resources.GetObject("picBoxSoftICO.InitialImage")));
            this.picBoxSoftICO.Location = new System.Drawing.Point(17, 26);
            this.picBoxSoftICO.Margin = new System.Windows.Forms.Padding(4);
            this.picBoxSoftICO.Name = "picBoxSoftICO";
            this.picBoxSoftICO.Size = new System.Drawing.Size(42, 42);
            this.picBoxSoftICO.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBoxSoftICO.TabIndex = 4;
            this.picBoxSoftICO.TabStop = false;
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
            this.panel1.Location = new System.Drawing.Point(99, 26);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1086, 28);
            this.panel1.TabIndex = 0;
            // 
            // tbProjectName
            // 
            this.tbProjectName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProjectName.Location = new System.Drawing.Point(128, 3);
            this.tbProjectName.Margin = new System.Windows.Forms.Padding(4);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.ReadOnly = true;
            this.tbProjectName.Size = new System.Drawing.Size(569, 22);
            this.tbProjectName.TabIndex = 1;
            this.tbProjectName.TextChanged += new System.EventHandler(this.tbProjectName_TextChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbLoad);
            this.panel2.Controls.Add(this.panel10);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(705, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(203, 28);
            this.panel2.TabIndex = 3;
            // 
            // pbLoad
            // 
            this.pbLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.pbLoad.Location = new System.Drawing.Point(11, 0);
            this.pbLoad.Margin = new System.Windows.Forms.Padding(4);
            this.pbLoad.Name = "pbLoad";
            this.pbLoad.Size = new System.Drawing.Size(192, 28);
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
            this.panel10.Size = new System.Drawing.Size(11, 28);
            this.panel10.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Left;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 28);
            this.label3.TabIndex = 0;
            this.label3.Text = "Имя проекта:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel13
            // 
            this.panel13.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel13.Location = new System.Drawing.Point(908, 0);
            this.panel13.Margin = new System.Windows.Forms.Padding(4);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(11, 28);
            this.panel13.TabIndex = 5;
            // 
            // pbParams
            // 
            this.pbParams.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.pbParams.Location = new System.Drawing.Point(919, 0);
            this.pbParams.Margin = new System.Windows.Forms.Padding(4);
            this.pbParams.Name = "pbParams";
            this.pbParams.Size = new System.Drawing.Size(167, 28);
            this.pbParams.TabIndex = 6;
            this.pbParams.Text = "Дополнительно...";
            this.pbParams.Click += new System.EventHandler(this.pbParams_Click);
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(1184, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(11, 84);
            this.panel5.TabIndex = 3;
            // 
            // pnlParamsBase
            // 
            this.pnlParamsBase.Controls.Add(this.splitContainer1);
            this.pnlParamsBase.Controls.Add(this.panel17);
            this.pnlParamsBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParamsBase.Location = new System.Drawing.Point(0, 84);
            this.pnlParamsBase.Margin = new System.Windows.Forms.Padding(4);
            this.pnlParamsBase.Name = "pnlParamsBase";
            this.pnlParamsBase.Size = new System.Drawing.Size(1195, 777);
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
            this.splitContainer1.Size = new System.Drawing.Size(1195, 736);
            this.splitContainer1.SplitterDistance = 393;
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
            this.splitContainer3.Panel1.Controls.Add(this.main_properties_ctrl);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.nmNetPicPreview);
            this.splitContainer3.Size = new System.Drawing.Size(393, 736);
            this.splitContainer3.SplitterDistance = 475;
            this.splitContainer3.TabIndex = 11;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.tvProjectTree);
            this.panel9.Controls.Add(this.toolStrip1);
            this.panel9.Controls.Add(this.label2);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(0, 57);
            this.panel9.Margin = new System.Windows.Forms.Padding(4);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(393, 418);
            this.panel9.TabIndex = 10;
            // 
            // tvProjectTree
            // 
            this.tvProjectTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvProjectTree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tvProjectTree.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tvProjectTree.FullRowSelect = true;
            this.tvProjectTree.HideSelection = false;
            this.tvProjectTree.ImageIndex = 0;
            this.tvProjectTree.ImageList = this.tree_state_List;
            this.tvProjectTree.Location = new System.Drawing.Point(0, 60);
            this.tvProjectTree.Margin = new System.Windows.Forms.Padding(4);
            this.tvProjectTree.Name = "tvProjectTree";
            this.tvProjectTree.SelectedImageIndex = 0;
            this.tvProjectTree.ShowNodeToolTips = true;
            this.tvProjectTree.Size = new System.Drawing.Size(393, 358);
            this.tvProjectTree.TabIndex = 16;
            this.tvProjectTree.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvNXProjectTree_ItemDrag);
            this.tvProjectTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvProjectTree_AfterSelect);
            // 
            // tree_state_List
            // 
            this.tree_state_List.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tree_state_List.ImageStream")));
            this.tree_state_List.TransparentColor = System.Drawing.Color.Transparent;
            this.tree_state_List.Images.SetKeyName(0, "INFO.ICO");
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCollapseAll,
            this.tsbExpandAll,
            this.toolStripSeparator1,
            this.toolStripLabel1,
            this.tssbProfiles});
            this.toolStrip1.Location = new System.Drawing.Point(0, 29);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(393, 31);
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
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(76, 28);
            this.toolStripLabel1.Text = "Профиль:";
            // 
            // tssbProfiles
            // 
            this.tssbProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tssbProfiles.Name = "tssbProfiles";
            this.tssbProfiles.Size = new System.Drawing.Size(200, 31);
            this.tssbProfiles.SelectedIndexChanged += new System.EventHandler(this.tssbProfiles_SelectedIndexChanged);
            this.tssbProfiles.Click += new System.EventHandler(this.tssbProfiles_Click);
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(393, 29);
            this.label2.TabIndex = 15;
            this.label2.Text = "Дерево проекта";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // main_properties_ctrl
            // 
            this.main_properties_ctrl.Description = null;
            this.main_properties_ctrl.Dock = System.Windows.Forms.DockStyle.Top;
            this.main_properties_ctrl.HeaderDescription = null;
            this.main_properties_ctrl.HeaderText = "Заголовок";
            this.main_properties_ctrl.HeaderVisible = false;
            this.main_properties_ctrl.Location = new System.Drawing.Point(0, 0);
            this.main_properties_ctrl.Margin = new System.Windows.Forms.Padding(4);
            this.main_properties_ctrl.Name = "main_properties_ctrl";
            this.main_properties_ctrl.PropertyDescFieldHeight = 67;
            this.main_properties_ctrl.PropertyDescVisible = false;
            this.main_properties_ctrl.Size = new System.Drawing.Size(393, 57);
            this.main_properties_ctrl.TabIndex = 11;
            this.main_properties_ctrl.ToolbarVisible = false;
            this.main_properties_ctrl.OnAlgPropertyChange += new EventHandlerOnAlgPropertyChanget(this.main_properties_ctrl_OnAlgPropertyChange);
            // 
            // nmNetPicPreview
            // 
            this.nmNetPicPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmNetPicPreview.Location = new System.Drawing.Point(0, 0);
            this.nmNetPicPreview.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.nmNetPicPreview.Name = "nmNetPicPreview";
            this.nmNetPicPreview.Size = new System.Drawing.Size(393, 257);
            this.nmNetPicPreview.TabIndex = 0;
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
            this.splitContainer2.Size = new System.Drawing.Size(797, 736);
            this.splitContainer2.SplitterDistance = 333;
            this.splitContainer2.SplitterWidth = 5;
            this.splitContainer2.TabIndex = 0;
            // 
            // pnlInParams
            // 
            this.pnlInParams.Controls.Add(this.panel3);
            this.pnlInParams.Controls.Add(this.pbAddInput);
            this.pnlInParams.Controls.Add(this.lvFoundInParams);
            this.pnlInParams.Controls.Add(this.pbInputRemoveAll);
            this.pnlInParams.Controls.Add(this.pbInputAddAll);
            this.pnlInParams.Controls.Add(this.label1);
            this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInParams.Location = new System.Drawing.Point(0, 0);
            this.pnlInParams.Margin = new System.Windows.Forms.Padding(4);
            this.pnlInParams.Name = "pnlInParams";
            this.pnlInParams.Size = new System.Drawing.Size(797, 333);
            this.pnlInParams.TabIndex = 22;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Location = new System.Drawing.Point(164, 6);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1, 18);
            this.panel3.TabIndex = 18;
            // 
            // pbAddInput
            // 
            this.pbAddInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbAddInput.Image = ((System.Drawing.Image)(resources.GetObject("pbAddInput.Image")));
            this.pbAddInput.Location = new System.Drawing.Point(6, 4);
            this.pbAddInput.Name = "pbAddInput";
            this.pbAddInput.Size = new System.Drawing.Size(63, 22);
            this.pbAddInput.TabIndex = 17;
            this.toolTip.SetToolTip(this.pbAddInput, "Добавить входной параметр");
            this.pbAddInput.UseVisualStyleBackColor = true;
            this.pbAddInput.Click += new System.EventHandler(this.pbAddInput_Click);
            // 
            // lvFoundInParams
            // 
            this.lvFoundInParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundInParams.AllowDrop = true;
            this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clUse,
            this.clValue});
            this.lvFoundInParams.ContextMenuStrip = this.cmsListActions;
            this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundInParams.FullRowSelect = true;
            this.lvFoundInParams.GridLines = true;
            this.lvFoundInParams.HideSelection = false;
            this.lvFoundInParams.LabelEdit = true;
            this.lvFoundInParams.Location = new System.Drawing.Point(0, 29);
            this.lvFoundInParams.Margin = new System.Windows.Forms.Padding(4);
            this.lvFoundInParams.Name = "lvFoundInParams";
            this.lvFoundInParams.ShowItemToolTips = true;
            this.lvFoundInParams.Size = new System.Drawing.Size(797, 304);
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
            this.clUse.Width = 472;
            // 
            // clValue
            // 
            this.clValue.Text = "Значение";
            this.clValue.Width = 417;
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
            // pbInputRemoveAll
            // 
            this.pbInputRemoveAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbInputRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("pbInputRemoveAll.Image")));
            this.pbInputRemoveAll.Location = new System.Drawing.Point(189, 4);
            this.pbInputRemoveAll.Name = "pbInputRemoveAll";
            this.pbInputRemoveAll.Size = new System.Drawing.Size(63, 22);
            this.pbInputRemoveAll.TabIndex = 16;
            this.toolTip.SetToolTip(this.pbInputRemoveAll, "Удалить все входные параметры");
            this.pbInputRemoveAll.UseVisualStyleBackColor = true;
            this.pbInputRemoveAll.Click += new System.EventHandler(this.pbInputRemoveAll_Click);
            // 
            // pbInputAddAll
            // 
            this.pbInputAddAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbInputAddAll.Image = ((System.Drawing.Image)(resources.GetObject("pbInputAddAll.Image")));
            this.pbInputAddAll.Location = new System.Drawing.Point(75, 4);
            this.pbInputAddAll.Name = "pbInputAddAll";
            this.pbInputAddAll.Size = new System.Drawing.Size(63, 22);
            this.pbInputAddAll.TabIndex = 15;
            this.toolTip.SetToolTip(this.pbInputAddAll, "Добавить все входные параметры");
            this.pbInputAddAll.UseVisualStyleBackColor = true;
            this.pbInputAddAll.Click += new System.EventHandler(this.pbInputAddAll_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(797, 29);
            this.label1.TabIndex = 14;
            this.label1.Text = "Список входных параметров";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlOutParams
            // 
            this.pnlOutParams.Controls.Add(this.panel4);
            this.pnlOutParams.Controls.Add(this.pbAddOutput);
            this.pnlOutParams.Controls.Add(this.pbOutputRemoveAll);
            this.pnlOutParams.Controls.Add(this.pbOutputAddAll);
            this.pnlOutParams.Controls.Add(this.lvFoundOutParams);
            this.pnlOutParams.Controls.Add(this.panel7);
            this.pnlOutParams.Controls.Add(this.label4);
            this.pnlOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOutParams.Location = new System.Drawing.Point(0, 0);
            this.pnlOutParams.Margin = new System.Windows.Forms.Padding(4);
            this.pnlOutParams.Name = "pnlOutParams";
            this.pnlOutParams.Size = new System.Drawing.Size(797, 398);
            this.pnlOutParams.TabIndex = 20;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Location = new System.Drawing.Point(164, 1);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1, 18);
            this.panel4.TabIndex = 23;
            // 
            // pbAddOutput
            // 
            this.pbAddOutput.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbAddOutput.Image = ((System.Drawing.Image)(resources.GetObject("pbAddOutput.Image")));
            this.pbAddOutput.Location = new System.Drawing.Point(6, 0);
            this.pbAddOutput.Name = "pbAddOutput";
            this.pbAddOutput.Size = new System.Drawing.Size(63, 22);
            this.pbAddOutput.TabIndex = 22;
            this.toolTip.SetToolTip(this.pbAddOutput, "Добавить выходной параметр");
            this.pbAddOutput.UseVisualStyleBackColor = true;
            this.pbAddOutput.Click += new System.EventHandler(this.pbAddOutput_Click);
            // 
            // pbOutputRemoveAll
            // 
            this.pbOutputRemoveAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbOutputRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("pbOutputRemoveAll.Image")));
            this.pbOutputRemoveAll.Location = new System.Drawing.Point(189, 0);
            this.pbOutputRemoveAll.Name = "pbOutputRemoveAll";
            this.pbOutputRemoveAll.Size = new System.Drawing.Size(63, 22);
            this.pbOutputRemoveAll.TabIndex = 21;
            this.toolTip.SetToolTip(this.pbOutputRemoveAll, "Удалить все выходные параметры");
            this.pbOutputRemoveAll.UseVisualStyleBackColor = true;
            this.pbOutputRemoveAll.Click += new System.EventHandler(this.pbOutputRemoveAll_Click);
            // 
            // pbOutputAddAll
            // 
            this.pbOutputAddAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbOutputAddAll.Image = ((System.Drawing.Image)(resources.GetObject("pbOutputAddAll.Image")));
            this.pbOutputAddAll.Location = new System.Drawing.Point(75, 0);
            this.pbOutputAddAll.Name = "pbOutputAddAll";
            this.pbOutputAddAll.Size = new System.Drawing.Size(63, 22);
            this.pbOutputAddAll.TabIndex = 20;
            this.toolTip.SetToolTip(this.pbOutputAddAll, "Добавить все выходные параметры");
            this.pbOutputAddAll.UseVisualStyleBackColor = true;
            this.pbOutputAddAll.Click += new System.EventHandler(this.pbOutputAddAll_Click);
            // 
            // lvFoundOutParams
            // 
            this.lvFoundOutParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundOutParams.AllowDrop = true;
            this.lvFoundOutParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3});
            this.lvFoundOutParams.ContextMenuStrip = this.cmsListActions;
            this.lvFoundOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundOutParams.FullRowSelect = true;
            this.lvFoundOutParams.GridLines = true;
            this.lvFoundOutParams.HideSelection = false;
            this.lvFoundOutParams.LabelEdit = true;
            this.lvFoundOutParams.Location = new System.Drawing.Point(0, 26);
            this.lvFoundOutParams.Margin = new System.Windows.Forms.Padding(4);
            this.lvFoundOutParams.Name = "lvFoundOutParams";
            this.lvFoundOutParams.ShowItemToolTips = true;
            this.lvFoundOutParams.Size = new System.Drawing.Size(797, 334);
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
            this.columnHeader1.Width = 474;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Значение";
            this.columnHeader3.Width = 417;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pbDeleteParams);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(0, 360);
            this.panel7.Margin = new System.Windows.Forms.Padding(4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(797, 38);
            this.panel7.TabIndex = 19;
            // 
            // pbDeleteParams
            // 
            this.pbDeleteParams.Location = new System.Drawing.Point(4, 4);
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
            this.label4.Size = new System.Drawing.Size(797, 26);
            this.label4.TabIndex = 15;
            this.label4.Text = "Список выходных параметров ";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.label5);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel17.Location = new System.Drawing.Point(0, 0);
            this.panel17.Margin = new System.Windows.Forms.Padding(4);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(1195, 41);
            this.panel17.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.Info;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(1195, 41);
            this.label5.TabIndex = 13;
            this.label5.Text = "Выбранный параметр в дереве проекта перетащить мышью в список входных или выходных" +
    " параметров модели. ";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip.ToolTipTitle = "Пояснение";
            // 
            // nmConnectionAPIModel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlParamsBase);
            this.Controls.Add(this.pnlProjectSettings);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmConnectionAPIModel";
            this.Size = new System.Drawing.Size(1195, 861);
            this.pnlProjectSettings.ResumeLayout(false);
            this.pnlProjectSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxSoftICO)).EndInit();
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
        private System.Windows.Forms.PictureBox picBoxSoftICO;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbProjectName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button pbLoad;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Button pbParams;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel pnlParamsBase;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private nmWinControls.nmTreeView tvProjectTree;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.Panel pnlInParams;
        private System.Windows.Forms.ListView lvFoundInParams;
        private System.Windows.Forms.ColumnHeader clUse;
        private System.Windows.Forms.ColumnHeader clValue;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlOutParams;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ListView lvFoundOutParams;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button pbDeleteParams;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbExpandAll;
        private System.Windows.Forms.ToolStripButton tsbCollapseAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip cmsListActions;
        private System.Windows.Forms.ToolStripMenuItem tsbDeleteParams;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private nmNetworkTools.nmNetPicPreview nmNetPicPreview;
        private System.Windows.Forms.Label lblDescContent;
        private System.Windows.Forms.Label lblVersionContent;
        private System.Windows.Forms.Label lblVersionCaption;
        private System.Windows.Forms.Button pbInputRemoveAll;
        private System.Windows.Forms.Button pbInputAddAll;
        private System.Windows.Forms.Button pbOutputRemoveAll;
        private System.Windows.Forms.Button pbOutputAddAll;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button pbAddInput;
        private System.Windows.Forms.Button pbAddOutput;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblModelContent;
        private System.Windows.Forms.Label lblOpenHelp;
        private System.Windows.Forms.Panel panel4;
        private nmPropertySettings main_properties_ctrl;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox tssbProfiles;
        private System.Windows.Forms.ImageList tree_state_List;
    }
}
