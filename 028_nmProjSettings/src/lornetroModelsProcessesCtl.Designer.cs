namespace nmProjSettings
{
    partial class lornetroModelsProcessesCtl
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lornetroModelsProcessesCtl));
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Соединение 1",
            "server:1234"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Соединение 2",
            "Server2:4321"}, -1);
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            this.treeGridView = new AdvancedDataGridView.TreeGridView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlConnectionList = new System.Windows.Forms.Panel();
            this.pnlConnections = new System.Windows.Forms.Panel();
            this.lvConfiguration = new System.Windows.Forms.ListView();
            this.colLvConfigurationName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.colLvConfigurationAddress = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.lblTitleConnections = new System.Windows.Forms.Label();
            this.pnlColorsLegend = new System.Windows.Forms.Panel();
            this.pnlRemoteColor = new System.Windows.Forms.Panel();
            this.lblColorSSH = new System.Windows.Forms.Label();
            this.lblColorRemote = new System.Windows.Forms.Label();
            this.pnlSSHColor = new System.Windows.Forms.Panel();
            this.pnlLocalColor = new System.Windows.Forms.Panel();
            this.lblColorsLegend = new System.Windows.Forms.Label();
            this.lblColorLocal = new System.Windows.Forms.Label();
            this.pnlLinkConnections = new System.Windows.Forms.Panel();
            this.pbAddConnection = new System.Windows.Forms.Button();
            this.pbRemoveConnection = new System.Windows.Forms.Button();
            this.nudCalcNodesMax = new nmWinControls.lornetroNumberUpDownCtl();
            this.lblTitleProcesses = new System.Windows.Forms.Label();
            this.pnlProcessesNumber = new System.Windows.Forms.Panel();
            this.mnuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniModelPathEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.splitterLeft = new System.Windows.Forms.Splitter();
            this.pnlModelProcesses = new System.Windows.Forms.Panel();
            this.lblAutoScroll = new System.Windows.Forms.Label();
            this.colModelConnections = new AdvancedDataGridView.TreeGridColumn();
            this.colConnectionChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colModelProcessesLimited = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colModelPathChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colConnectionsAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colModelConnectionProcesses = new NumericUpDownGridColumn();
            this.colModelPathButton = new System.Windows.Forms.DataGridViewButtonColumn();
            this.colModelPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView)).BeginInit();
            this.pnlConnectionList.SuspendLayout();
            this.pnlConnections.SuspendLayout();
            this.pnlColorsLegend.SuspendLayout();
            this.pnlLinkConnections.SuspendLayout();
            this.pnlProcessesNumber.SuspendLayout();
            this.mnuGrid.SuspendLayout();
            this.pnlModelProcesses.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeGridView
            // 
            this.treeGridView.AllowUserToAddRows = false;
            this.treeGridView.AllowUserToDeleteRows = false;
            this.treeGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.treeGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.treeGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.treeGridView.ColumnHeadersHeight = 50;
            this.treeGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.treeGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colModelConnections,
            this.colConnectionChecked,
            this.colModelProcessesLimited,
            this.colModelPathChecked,
            this.colConnectionsAmount,
            this.colModelConnectionProcesses,
            this.colModelPathButton,
            this.colModelPath});
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.treeGridView.DefaultCellStyle = dataGridViewCellStyle11;
            this.treeGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.treeGridView.ImageList = this.imageList;
            this.treeGridView.Location = new System.Drawing.Point(0, 28);
            this.treeGridView.Margin = new System.Windows.Forms.Padding(4);
            this.treeGridView.Name = "treeGridView";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.treeGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle12;
            this.treeGridView.RowHeadersVisible = false;
            this.treeGridView.RowHeadersWidth = 51;
            this.treeGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.treeGridView.Size = new System.Drawing.Size(694, 195);
            this.treeGridView.TabIndex = 0;
            this.treeGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeGridView_CellContentClick);
            this.treeGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeGridView_CellEnter);
            this.treeGridView.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeGridView_CellLeave);
            this.treeGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.treeGridView_CellMouseClick);
            this.treeGridView.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.treeGridView_CellMouseUp);
            this.treeGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.treeGridView_CellPainting);
            this.treeGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeGridView_CellValueChanged);
            this.treeGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.treeGridView_ColumnWidthChanged);
            this.treeGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.treeGridView_RowEnter);
            this.treeGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.treeGridView_Scroll);
            this.treeGridView.VisibleChanged += new System.EventHandler(this.treeGridView_VisibleChanged);
            this.treeGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeGridView_MouseUp);
            this.treeGridView.Resize += new System.EventHandler(this.treeGridView_Resize);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "cdmusic.ico");
            this.imageList.Images.SetKeyName(1, "checked2white");
            this.imageList.Images.SetKeyName(2, "unchecked2white");
            // 
            // pnlConnectionList
            // 
            this.pnlConnectionList.Controls.Add(this.pnlConnections);
            this.pnlConnectionList.Controls.Add(this.pnlColorsLegend);
            this.pnlConnectionList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConnectionList.Location = new System.Drawing.Point(763, 0);
            this.pnlConnectionList.MinimumSize = new System.Drawing.Size(100, 0);
            this.pnlConnectionList.Name = "pnlConnectionList";
            this.pnlConnectionList.Size = new System.Drawing.Size(505, 223);
            this.pnlConnectionList.TabIndex = 20;
            // 
            // pnlConnections
            // 
            this.pnlConnections.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlConnections.Controls.Add(this.lvConfiguration);
            this.pnlConnections.Controls.Add(this.lblTitleConnections);
            this.pnlConnections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConnections.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.pnlConnections.Location = new System.Drawing.Point(0, 0);
            this.pnlConnections.MinimumSize = new System.Drawing.Size(300, 0);
            this.pnlConnections.Name = "pnlConnections";
            this.pnlConnections.Size = new System.Drawing.Size(505, 157);
            this.pnlConnections.TabIndex = 84;
            // 
            // lvConfiguration
            // 
            this.lvConfiguration.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvConfiguration.AutoArrange = false;
            this.lvConfiguration.BackColor = System.Drawing.Color.White;
            this.lvConfiguration.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvConfiguration.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLvConfigurationName,
            this.colLvConfigurationAddress});
            this.lvConfiguration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvConfiguration.FullRowSelect = true;
            this.lvConfiguration.HideSelection = false;
            this.lvConfiguration.HoverSelection = true;
            this.lvConfiguration.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.lvConfiguration.LabelWrap = false;
            this.lvConfiguration.Location = new System.Drawing.Point(0, 28);
            this.lvConfiguration.MultiSelect = false;
            this.lvConfiguration.Name = "lvConfiguration";
            this.lvConfiguration.ShowItemToolTips = true;
            this.lvConfiguration.Size = new System.Drawing.Size(503, 127);
            this.lvConfiguration.TabIndex = 0;
            this.lvConfiguration.TileSize = new System.Drawing.Size(168, 30);
            this.lvConfiguration.UseCompatibleStateImageBehavior = false;
            this.lvConfiguration.View = System.Windows.Forms.View.Details;
            this.lvConfiguration.SelectedIndexChanged += new System.EventHandler(this.lvConfiguration_SelectedIndexChanged);
            // 
            // colLvConfigurationName
            // 
            this.colLvConfigurationName.Text = "Name";
            this.colLvConfigurationName.Width = 253;
            // 
            // colLvConfigurationAddress
            // 
            this.colLvConfigurationAddress.Text = "Network name or address/port (socket):";
            this.colLvConfigurationAddress.Width = 261;
            // 
            // lblTitleConnections
            // 
            this.lblTitleConnections.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTitleConnections.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitleConnections.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblTitleConnections.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitleConnections.Location = new System.Drawing.Point(0, 0);
            this.lblTitleConnections.Name = "lblTitleConnections";
            this.lblTitleConnections.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.lblTitleConnections.Size = new System.Drawing.Size(503, 28);
            this.lblTitleConnections.TabIndex = 83;
            this.lblTitleConnections.Text = "Настроенные соединения:";
            this.lblTitleConnections.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlColorsLegend
            // 
            this.pnlColorsLegend.Controls.Add(this.pnlRemoteColor);
            this.pnlColorsLegend.Controls.Add(this.lblColorSSH);
            this.pnlColorsLegend.Controls.Add(this.lblColorRemote);
            this.pnlColorsLegend.Controls.Add(this.pnlSSHColor);
            this.pnlColorsLegend.Controls.Add(this.pnlLocalColor);
            this.pnlColorsLegend.Controls.Add(this.lblColorsLegend);
            this.pnlColorsLegend.Controls.Add(this.lblColorLocal);
            this.pnlColorsLegend.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlColorsLegend.Location = new System.Drawing.Point(0, 157);
            this.pnlColorsLegend.Name = "pnlColorsLegend";
            this.pnlColorsLegend.Size = new System.Drawing.Size(505, 66);
            this.pnlColorsLegend.TabIndex = 85;
            // 
            // pnlRemoteColor
            // 
            this.pnlRemoteColor.ForeColor = System.Drawing.Color.Lime;
            this.pnlRemoteColor.Location = new System.Drawing.Point(114, 25);
            this.pnlRemoteColor.Name = "pnlRemoteColor";
            this.pnlRemoteColor.Size = new System.Drawing.Size(16, 13);
            this.pnlRemoteColor.TabIndex = 91;
            // 
            // lblColorSSH
            // 
            this.lblColorSSH.AutoSize = true;
            this.lblColorSSH.Location = new System.Drawing.Point(136, 44);
            this.lblColorSSH.Name = "lblColorSSH";
            this.lblColorSSH.Size = new System.Drawing.Size(136, 17);
            this.lblColorSSH.TabIndex = 94;
            this.lblColorSSH.Text = "через SSH туннель";
            // 
            // lblColorRemote
            // 
            this.lblColorRemote.AutoSize = true;
            this.lblColorRemote.Location = new System.Drawing.Point(136, 25);
            this.lblColorRemote.Name = "lblColorRemote";
            this.lblColorRemote.Size = new System.Drawing.Size(81, 17);
            this.lblColorRemote.TabIndex = 92;
            this.lblColorRemote.Text = "удаленные";
            // 
            // pnlSSHColor
            // 
            this.pnlSSHColor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pnlSSHColor.Location = new System.Drawing.Point(114, 44);
            this.pnlSSHColor.Name = "pnlSSHColor";
            this.pnlSSHColor.Size = new System.Drawing.Size(16, 13);
            this.pnlSSHColor.TabIndex = 93;
            // 
            // pnlLocalColor
            // 
            this.pnlLocalColor.ForeColor = System.Drawing.Color.Red;
            this.pnlLocalColor.Location = new System.Drawing.Point(114, 6);
            this.pnlLocalColor.Name = "pnlLocalColor";
            this.pnlLocalColor.Size = new System.Drawing.Size(16, 13);
            this.pnlLocalColor.TabIndex = 89;
            // 
            // lblColorsLegend
            // 
            this.lblColorsLegend.AutoSize = true;
            this.lblColorsLegend.Location = new System.Drawing.Point(4, 6);
            this.lblColorsLegend.Name = "lblColorsLegend";
            this.lblColorsLegend.Size = new System.Drawing.Size(102, 17);
            this.lblColorsLegend.TabIndex = 86;
            this.lblColorsLegend.Text = "Обозначения:";
            // 
            // lblColorLocal
            // 
            this.lblColorLocal.AutoSize = true;
            this.lblColorLocal.Location = new System.Drawing.Point(136, 6);
            this.lblColorLocal.Name = "lblColorLocal";
            this.lblColorLocal.Size = new System.Drawing.Size(80, 17);
            this.lblColorLocal.TabIndex = 90;
            this.lblColorLocal.Text = "локальные";
            // 
            // pnlLinkConnections
            // 
            this.pnlLinkConnections.Controls.Add(this.pbAddConnection);
            this.pnlLinkConnections.Controls.Add(this.pbRemoveConnection);
            this.pnlLinkConnections.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLinkConnections.Location = new System.Drawing.Point(698, 0);
            this.pnlLinkConnections.Name = "pnlLinkConnections";
            this.pnlLinkConnections.Size = new System.Drawing.Size(65, 223);
            this.pnlLinkConnections.TabIndex = 21;
            // 
            // pbAddConnection
            // 
            this.pbAddConnection.Enabled = false;
            this.pbAddConnection.Location = new System.Drawing.Point(8, 102);
            this.pbAddConnection.Name = "pbAddConnection";
            this.pbAddConnection.Size = new System.Drawing.Size(51, 29);
            this.pbAddConnection.TabIndex = 17;
            this.pbAddConnection.Text = "<<";
            this.toolTip.SetToolTip(this.pbAddConnection, "Добавить соединение в список соединений,\r\nдоступных выделенной модели");
            this.pbAddConnection.UseVisualStyleBackColor = true;
            this.pbAddConnection.Click += new System.EventHandler(this.pbAddConnection_Click);
            // 
            // pbRemoveConnection
            // 
            this.pbRemoveConnection.Enabled = false;
            this.pbRemoveConnection.Location = new System.Drawing.Point(8, 139);
            this.pbRemoveConnection.Name = "pbRemoveConnection";
            this.pbRemoveConnection.Size = new System.Drawing.Size(51, 29);
            this.pbRemoveConnection.TabIndex = 18;
            this.pbRemoveConnection.Text = "X";
            this.toolTip.SetToolTip(this.pbRemoveConnection, "Удалить выделенное соединение\r\nиз  списка соединений для модели\r\n");
            this.pbRemoveConnection.UseVisualStyleBackColor = true;
            this.pbRemoveConnection.Click += new System.EventHandler(this.pbRemoveConnection_Click);
            // 
            // nudCalcNodesMax
            // 
            this.nudCalcNodesMax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.nudCalcNodesMax.BackColor = System.Drawing.SystemColors.Control;
            this.nudCalcNodesMax.Location = new System.Drawing.Point(592, 4);
            this.nudCalcNodesMax.Maximum = 0;
            this.nudCalcNodesMax.Minimum = 0;
            this.nudCalcNodesMax.Name = "nudCalcNodesMax";
            this.nudCalcNodesMax.Size = new System.Drawing.Size(100, 20);
            this.nudCalcNodesMax.TabIndex = 2;
            this.nudCalcNodesMax.Value = 0;
            this.nudCalcNodesMax.ValueChanged += new System.EventHandler(this.nudCalcNodesMax_ValueChanged);
            // 
            // lblTitleProcesses
            // 
            this.lblTitleProcesses.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblTitleProcesses.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTitleProcesses.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblTitleProcesses.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTitleProcesses.Location = new System.Drawing.Point(0, 0);
            this.lblTitleProcesses.Name = "lblTitleProcesses";
            this.lblTitleProcesses.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.lblTitleProcesses.Size = new System.Drawing.Size(623, 28);
            this.lblTitleProcesses.TabIndex = 85;
            this.lblTitleProcesses.Text = "Максимально возможное количество процессов:";
            this.lblTitleProcesses.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlProcessesNumber
            // 
            this.pnlProcessesNumber.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlProcessesNumber.Controls.Add(this.nudCalcNodesMax);
            this.pnlProcessesNumber.Controls.Add(this.lblTitleProcesses);
            this.pnlProcessesNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProcessesNumber.Location = new System.Drawing.Point(0, 0);
            this.pnlProcessesNumber.Name = "pnlProcessesNumber";
            this.pnlProcessesNumber.Size = new System.Drawing.Size(694, 28);
            this.pnlProcessesNumber.TabIndex = 86;
            // 
            // mnuGrid
            // 
            this.mnuGrid.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniModelPathEdit});
            this.mnuGrid.Name = "mnuGrid";
            this.mnuGrid.Size = new System.Drawing.Size(148, 28);
            // 
            // mniModelPathEdit
            // 
            this.mniModelPathEdit.Name = "mniModelPathEdit";
            this.mniModelPathEdit.Size = new System.Drawing.Size(147, 24);
            this.mniModelPathEdit.Text = "Изменить";
            this.mniModelPathEdit.Click += new System.EventHandler(this.mniModelPathEdit_Click);
            // 
            // splitterLeft
            // 
            this.splitterLeft.Location = new System.Drawing.Point(694, 0);
            this.splitterLeft.Name = "splitterLeft";
            this.splitterLeft.Size = new System.Drawing.Size(4, 223);
            this.splitterLeft.TabIndex = 19;
            this.splitterLeft.TabStop = false;
            // 
            // pnlModelProcesses
            // 
            this.pnlModelProcesses.Controls.Add(this.treeGridView);
            this.pnlModelProcesses.Controls.Add(this.pnlProcessesNumber);
            this.pnlModelProcesses.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlModelProcesses.Location = new System.Drawing.Point(0, 0);
            this.pnlModelProcesses.MinimumSize = new System.Drawing.Size(300, 0);
            this.pnlModelProcesses.Name = "pnlModelProcesses";
            this.pnlModelProcesses.Size = new System.Drawing.Size(694, 223);
            this.pnlModelProcesses.TabIndex = 87;
            // 
            // lblAutoScroll
            // 
            this.lblAutoScroll.Location = new System.Drawing.Point(0, 0);
            this.lblAutoScroll.Name = "lblAutoScroll";
            this.lblAutoScroll.Size = new System.Drawing.Size(1267, 23);
            this.lblAutoScroll.TabIndex = 88;
            this.lblAutoScroll.Text = "Этот label должен быть скрыт другими контролами, нужен для автоскролла контрола";
            // 
            // colModelConnections
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colModelConnections.DefaultCellStyle = dataGridViewCellStyle13;
            this.colModelConnections.DefaultNodeImage = null;
            this.colModelConnections.HeaderText = "Модели/Соединения";
            this.colModelConnections.MinimumWidth = 6;
            this.colModelConnections.Name = "colModelConnections";
            this.colModelConnections.ReadOnly = true;
            this.colModelConnections.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colModelConnections.Width = 300;
            // 
            // colConnectionChecked
            // 
            this.colConnectionChecked.FalseValue = "false";
            this.colConnectionChecked.HeaderText = "   ";
            this.colConnectionChecked.MinimumWidth = 6;
            this.colConnectionChecked.Name = "colConnectionChecked";
            this.colConnectionChecked.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colConnectionChecked.TrueValue = "true";
            this.colConnectionChecked.Visible = false;
            this.colConnectionChecked.Width = 20;
            // 
            // colModelProcessesLimited
            // 
            this.colModelProcessesLimited.FalseValue = "false";
            this.colModelProcessesLimited.HeaderText = "Ограничить";
            this.colModelProcessesLimited.MinimumWidth = 6;
            this.colModelProcessesLimited.Name = "colModelProcessesLimited";
            this.colModelProcessesLimited.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colModelProcessesLimited.TrueValue = "true";
            this.colModelProcessesLimited.Width = 110;
            // 
            // colModelPathChecked
            // 
            this.colModelPathChecked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colModelPathChecked.FalseValue = "false";
            this.colModelPathChecked.HeaderText = "   ";
            this.colModelPathChecked.MinimumWidth = 32;
            this.colModelPathChecked.Name = "colModelPathChecked";
            this.colModelPathChecked.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colModelPathChecked.TrueValue = "true";
            this.colModelPathChecked.Visible = false;
            this.colModelPathChecked.Width = 32;
            // 
            // colConnectionsAmount
            // 
            dataGridViewCellStyle14.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.colConnectionsAmount.DefaultCellStyle = dataGridViewCellStyle14;
            this.colConnectionsAmount.HeaderText = "Соединений";
            this.colConnectionsAmount.MinimumWidth = 6;
            this.colConnectionsAmount.Name = "colConnectionsAmount";
            this.colConnectionsAmount.ReadOnly = true;
            this.colConnectionsAmount.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colConnectionsAmount.Visible = false;
            this.colConnectionsAmount.Width = 95;
            // 
            // colModelConnectionProcesses
            // 
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle15.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.colModelConnectionProcesses.DefaultCellStyle = dataGridViewCellStyle15;
            this.colModelConnectionProcesses.HeaderText = "Процессы: ...";
            this.colModelConnectionProcesses.MinimumWidth = 6;
            this.colModelConnectionProcesses.Name = "colModelConnectionProcesses";
            this.colModelConnectionProcesses.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colModelConnectionProcesses.ToolTipText = "Количество параллельных запусков для моделей";
            this.colModelConnectionProcesses.Width = 90;
            // 
            // colModelPathButton
            // 
            this.colModelPathButton.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Microsoft Sans Serif", 4.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.colModelPathButton.DefaultCellStyle = dataGridViewCellStyle16;
            this.colModelPathButton.HeaderText = "...";
            this.colModelPathButton.MinimumWidth = 32;
            this.colModelPathButton.Name = "colModelPathButton";
            this.colModelPathButton.Text = "";
            this.colModelPathButton.Width = 32;
            // 
            // colModelPath
            // 
            this.colModelPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.colModelPath.DefaultCellStyle = dataGridViewCellStyle17;
            this.colModelPath.HeaderText = "Путь до модели";
            this.colModelPath.MinimumWidth = 32;
            this.colModelPath.Name = "colModelPath";
            this.colModelPath.ReadOnly = true;
            this.colModelPath.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lornetroModelsProcessesCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.Controls.Add(this.pnlConnectionList);
            this.Controls.Add(this.pnlLinkConnections);
            this.Controls.Add(this.splitterLeft);
            this.Controls.Add(this.pnlModelProcesses);
            this.Controls.Add(this.lblAutoScroll);
            this.Name = "lornetroModelsProcessesCtl";
            this.Size = new System.Drawing.Size(1268, 223);
            this.VisibleChanged += new System.EventHandler(this.lornetroModelsProcessesCtl_VisibleChanged);
            this.Validated += new System.EventHandler(this.lornetroModelsProcessesCtl_Validated);
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView)).EndInit();
            this.pnlConnectionList.ResumeLayout(false);
            this.pnlConnections.ResumeLayout(false);
            this.pnlColorsLegend.ResumeLayout(false);
            this.pnlColorsLegend.PerformLayout();
            this.pnlLinkConnections.ResumeLayout(false);
            this.pnlProcessesNumber.ResumeLayout(false);
            this.mnuGrid.ResumeLayout(false);
            this.pnlModelProcesses.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
        private AdvancedDataGridView.TreeGridView treeGridView;
        private nmWinControls.lornetroNumberUpDownCtl nudCalcNodesMax;
        private System.Windows.Forms.Panel pnlConnectionList;
        private System.Windows.Forms.Panel pnlConnections;
        private System.Windows.Forms.ListView lvConfiguration;
        private System.Windows.Forms.ColumnHeader colLvConfigurationName;
        private System.Windows.Forms.ColumnHeader colLvConfigurationAddress;
        private System.Windows.Forms.Label lblTitleConnections;
        private System.Windows.Forms.Panel pnlColorsLegend;
        private System.Windows.Forms.Panel pnlRemoteColor;
        private System.Windows.Forms.Label lblColorSSH;
        private System.Windows.Forms.Label lblColorRemote;
        private System.Windows.Forms.Panel pnlSSHColor;
        private System.Windows.Forms.Panel pnlLocalColor;
        private System.Windows.Forms.Label lblColorsLegend;
        private System.Windows.Forms.Label lblColorLocal;
        private System.Windows.Forms.Panel pnlLinkConnections;
        private System.Windows.Forms.Button pbAddConnection;
        private System.Windows.Forms.Button pbRemoveConnection;
        private System.Windows.Forms.ImageList imageList;
        private AdvancedDataGridView.TreeGridColumn colModelConnections;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colConnectionChecked;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colModelProcessesLimited;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colModelPathChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn colConnectionsAmount;
        private NumericUpDownGridColumn colModelConnectionProcesses;
        private System.Windows.Forms.DataGridViewButtonColumn colModelPathButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn colModelPath;
        private System.Windows.Forms.Label lblTitleProcesses;
        private System.Windows.Forms.Panel pnlProcessesNumber;
        private System.Windows.Forms.ContextMenuStrip mnuGrid;
        private System.Windows.Forms.ToolStripMenuItem mniModelPathEdit;
        private System.Windows.Forms.Splitter splitterLeft;
        private System.Windows.Forms.Panel pnlModelProcesses;
        private System.Windows.Forms.Label lblAutoScroll;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
