namespace nmProjSettings
{
    partial class dlgConnectionNew
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "Соединение 1",
            "localhost:1234"}, -1);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
            "Соединение 2",
            "serverA:4321"}, -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgConnectionNew));
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pnlConnectionList = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lvConfiguration = new System.Windows.Forms.ListView();
            this.colLvConfigurationName = new System.Windows.Forms.ColumnHeader();
            this.colLvConfigurationAddress = new System.Windows.Forms.ColumnHeader();
            this.label5 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlRemoteColor = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlSSHColor = new System.Windows.Forms.Panel();
            this.pnlLocalColor = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.gbConnectionSettings = new System.Windows.Forms.GroupBox();
            this.pbGetPrivateKeyPath = new System.Windows.Forms.Button();
            this.tbSSHPrivateKey = new System.Windows.Forms.TextBox();
            this.lblPrivateKey = new System.Windows.Forms.Label();
            this.cbUseSSL = new System.Windows.Forms.CheckBox();
            this.lbHostNameOrIP = new System.Windows.Forms.Label();
            this.cbUseAgentLocator = new System.Windows.Forms.CheckBox();
            this.pbSelecTCPNode = new System.Windows.Forms.Button();
            this.dfRawConnectionIpPort = new System.Windows.Forms.TextBox();
            this.lblSSHIpPort = new System.Windows.Forms.Label();
            this.tbSSHHostName = new System.Windows.Forms.TextBox();
            this.lblSSHServerPort = new System.Windows.Forms.Label();
            this.nudSSHServerPort = new System.Windows.Forms.NumericUpDown();
            this.dfConnectionName = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbSshTunnel = new System.Windows.Forms.RadioButton();
            this.rbRaw = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbSSHPassword = new System.Windows.Forms.TextBox();
            this.tbSSHUserName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pbTestConnection = new System.Windows.Forms.Button();
            this.lblConnectionName = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.cmsSelectTCPNodeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSelectNewNode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiManual = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiIOSOLocator = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiOS = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.pnlMain.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlConnectionList.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.gbConnectionSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSSHServerPort)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.cmsSelectTCPNodeMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.pbCancel.Location = new System.Drawing.Point(587, 8);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(70, 26);
            this.pbCancel.TabIndex = 9;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.pbOk, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.pbOk.Location = new System.Drawing.Point(509, 8);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(72, 26);
            this.pbOk.TabIndex = 8;
            this.pbOk.Text = "Добавить";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.panel3);
            this.pnlMain.Controls.Add(this.panel2);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(666, 383);
            this.pnlMain.TabIndex = 12;
            this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pnlConnectionList);
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(349, 383);
            this.panel3.TabIndex = 14;
            // 
            // pnlConnectionList
            // 
            this.pnlConnectionList.Controls.Add(this.panel1);
            this.pnlConnectionList.Controls.Add(this.panel4);
            this.pnlConnectionList.Controls.Add(this.panel7);
            this.pnlConnectionList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlConnectionList.Location = new System.Drawing.Point(5, 0);
            this.pnlConnectionList.Name = "pnlConnectionList";
            this.pnlConnectionList.Size = new System.Drawing.Size(344, 383);
            this.pnlConnectionList.TabIndex = 13;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lvConfiguration);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Location = new System.Drawing.Point(0, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(344, 296);
            this.panel1.TabIndex = 84;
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
            this.helpProvider.SetHelpKeyword(this.lvConfiguration, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.lvConfiguration, System.Windows.Forms.HelpNavigator.Topic);
            this.lvConfiguration.HideSelection = false;
            this.lvConfiguration.HoverSelection = true;
            this.lvConfiguration.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.lvConfiguration.LabelWrap = false;
            this.lvConfiguration.Location = new System.Drawing.Point(0, 19);
            this.lvConfiguration.MultiSelect = false;
            this.lvConfiguration.Name = "lvConfiguration";
            this.helpProvider.SetShowHelp(this.lvConfiguration, true);
            this.lvConfiguration.ShowItemToolTips = true;
            this.lvConfiguration.Size = new System.Drawing.Size(342, 275);
            this.lvConfiguration.TabIndex = 0;
            this.lvConfiguration.TileSize = new System.Drawing.Size(168, 30);
            this.lvConfiguration.UseCompatibleStateImageBehavior = false;
            this.lvConfiguration.View = System.Windows.Forms.View.Details;
            this.lvConfiguration.SelectedIndexChanged += new System.EventHandler(this.lvConfiguration_SelectedIndexChanged);
            this.lvConfiguration.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvConfiguration_MouseDoubleClick);
            // 
            // colLvConfigurationName
            // 
            this.colLvConfigurationName.Text = "Name";
            this.colLvConfigurationName.Width = 192;
            // 
            // colLvConfigurationAddress
            // 
            this.colLvConfigurationAddress.Text = "Сетевое имя/IP адрес:порт (сокет):";
            this.colLvConfigurationAddress.Width = 211;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.SystemColors.ControlLight;
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(342, 19);
            this.label5.TabIndex = 83;
            this.label5.Text = " Существующие:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pnlRemoteColor);
            this.panel4.Controls.Add(this.label11);
            this.panel4.Controls.Add(this.label9);
            this.panel4.Controls.Add(this.pnlSSHColor);
            this.panel4.Controls.Add(this.pnlLocalColor);
            this.panel4.Controls.Add(this.label8);
            this.panel4.Controls.Add(this.label10);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 301);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(344, 82);
            this.panel4.TabIndex = 85;
            // 
            // pnlRemoteColor
            // 
            this.pnlRemoteColor.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlRemoteColor.Location = new System.Drawing.Point(11, 42);
            this.pnlRemoteColor.Name = "pnlRemoteColor";
            this.pnlRemoteColor.Size = new System.Drawing.Size(16, 13);
            this.pnlRemoteColor.TabIndex = 91;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(33, 61);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(104, 13);
            this.label11.TabIndex = 94;
            this.label11.Text = "через SSH туннель";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(33, 42);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(62, 13);
            this.label9.TabIndex = 92;
            this.label9.Text = "удаленные";
            // 
            // pnlSSHColor
            // 
            this.pnlSSHColor.ForeColor = System.Drawing.Color.Plum;
            this.pnlSSHColor.Location = new System.Drawing.Point(11, 61);
            this.pnlSSHColor.Name = "pnlSSHColor";
            this.pnlSSHColor.Size = new System.Drawing.Size(16, 13);
            this.pnlSSHColor.TabIndex = 93;
            // 
            // pnlLocalColor
            // 
            this.pnlLocalColor.ForeColor = System.Drawing.SystemColors.Control;
            this.pnlLocalColor.Location = new System.Drawing.Point(11, 23);
            this.pnlLocalColor.Name = "pnlLocalColor";
            this.pnlLocalColor.Size = new System.Drawing.Size(16, 13);
            this.pnlLocalColor.TabIndex = 89;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 6);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 13);
            this.label8.TabIndex = 86;
            this.label8.Text = "Легенда:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(33, 23);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(63, 13);
            this.label10.TabIndex = 90;
            this.label10.Text = "локальные";
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(344, 5);
            this.panel7.TabIndex = 86;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(5, 383);
            this.panel6.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.gbConnectionSettings);
            this.panel2.Controls.Add(this.dfConnectionName);
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.pbTestConnection);
            this.panel2.Controls.Add(this.lblConnectionName);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(349, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(317, 383);
            this.panel2.TabIndex = 13;
            // 
            // gbConnectionSettings
            // 
            this.gbConnectionSettings.Controls.Add(this.pbGetPrivateKeyPath);
            this.gbConnectionSettings.Controls.Add(this.tbSSHPrivateKey);
            this.gbConnectionSettings.Controls.Add(this.lblPrivateKey);
            this.gbConnectionSettings.Controls.Add(this.cbUseSSL);
            this.gbConnectionSettings.Controls.Add(this.lbHostNameOrIP);
            this.gbConnectionSettings.Controls.Add(this.cbUseAgentLocator);
            this.gbConnectionSettings.Controls.Add(this.pbSelecTCPNode);
            this.gbConnectionSettings.Controls.Add(this.dfRawConnectionIpPort);
            this.gbConnectionSettings.Controls.Add(this.lblSSHIpPort);
            this.gbConnectionSettings.Controls.Add(this.tbSSHHostName);
            this.gbConnectionSettings.Controls.Add(this.lblSSHServerPort);
            this.gbConnectionSettings.Controls.Add(this.nudSSHServerPort);
            this.gbConnectionSettings.Location = new System.Drawing.Point(8, 124);
            this.gbConnectionSettings.Name = "gbConnectionSettings";
            this.gbConnectionSettings.Size = new System.Drawing.Size(303, 125);
            this.gbConnectionSettings.TabIndex = 83;
            this.gbConnectionSettings.TabStop = false;
            this.gbConnectionSettings.Text = "Настройки соединения:";
            // 
            // pbGetPrivateKeyPath
            // 
            this.helpProvider.SetHelpKeyword(this.pbGetPrivateKeyPath, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.pbGetPrivateKeyPath, System.Windows.Forms.HelpNavigator.Topic);
            this.pbGetPrivateKeyPath.Location = new System.Drawing.Point(273, 69);
            this.pbGetPrivateKeyPath.Name = "pbGetPrivateKeyPath";
            this.helpProvider.SetShowHelp(this.pbGetPrivateKeyPath, true);
            this.pbGetPrivateKeyPath.Size = new System.Drawing.Size(24, 21);
            this.pbGetPrivateKeyPath.TabIndex = 90;
            this.pbGetPrivateKeyPath.Text = "...";
            this.pbGetPrivateKeyPath.UseVisualStyleBackColor = true;
            this.pbGetPrivateKeyPath.Click += new System.EventHandler(this.pbGetPrivateKeyPath_Click);
            // 
            // tbSSHPrivateKey
            // 
            this.helpProvider.SetHelpKeyword(this.tbSSHPrivateKey, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.tbSSHPrivateKey, System.Windows.Forms.HelpNavigator.Topic);
            this.tbSSHPrivateKey.Location = new System.Drawing.Point(119, 70);
            this.tbSSHPrivateKey.Name = "tbSSHPrivateKey";
            this.helpProvider.SetShowHelp(this.tbSSHPrivateKey, true);
            this.tbSSHPrivateKey.Size = new System.Drawing.Size(148, 20);
            this.tbSSHPrivateKey.TabIndex = 89;
            // 
            // lblPrivateKey
            // 
            this.lblPrivateKey.AutoSize = true;
            this.helpProvider.SetHelpKeyword(this.lblPrivateKey, "");
            this.helpProvider.SetHelpNavigator(this.lblPrivateKey, System.Windows.Forms.HelpNavigator.Index);
            this.lblPrivateKey.Location = new System.Drawing.Point(6, 71);
            this.lblPrivateKey.Name = "lblPrivateKey";
            this.helpProvider.SetShowHelp(this.lblPrivateKey, true);
            this.lblPrivateKey.Size = new System.Drawing.Size(95, 13);
            this.lblPrivateKey.TabIndex = 87;
            this.lblPrivateKey.Text = "Приватный ключ:";
            // 
            // cbUseSSL
            // 
            this.cbUseSSL.AutoSize = true;
            this.helpProvider.SetHelpKeyword(this.cbUseSSL, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.cbUseSSL, System.Windows.Forms.HelpNavigator.Topic);
            this.cbUseSSL.Location = new System.Drawing.Point(7, 92);
            this.cbUseSSL.Name = "cbUseSSL";
            this.helpProvider.SetShowHelp(this.cbUseSSL, true);
            this.cbUseSSL.Size = new System.Drawing.Size(189, 17);
            this.cbUseSSL.TabIndex = 84;
            this.cbUseSSL.Text = "Использовать шифрование SSL";
            this.cbUseSSL.UseVisualStyleBackColor = true;
            // 
            // lbHostNameOrIP
            // 
            this.lbHostNameOrIP.AutoSize = true;
            this.lbHostNameOrIP.Location = new System.Drawing.Point(6, 22);
            this.lbHostNameOrIP.Name = "lbHostNameOrIP";
            this.lbHostNameOrIP.Size = new System.Drawing.Size(195, 13);
            this.lbHostNameOrIP.TabIndex = 76;
            this.lbHostNameOrIP.Text = "Сетевое имя или адрес/порт (сокет):";
            this.lbHostNameOrIP.Click += new System.EventHandler(this.lbHostNameOrIP_Click);
            // 
            // cbUseAgentLocator
            // 
            this.cbUseAgentLocator.AutoSize = true;
            this.cbUseAgentLocator.Location = new System.Drawing.Point(7, 70);
            this.cbUseAgentLocator.Name = "cbUseAgentLocator";
            this.cbUseAgentLocator.Size = new System.Drawing.Size(275, 17);
            this.cbUseAgentLocator.TabIndex = 85;
            this.cbUseAgentLocator.Text = "Проверять соединение через IOSO Agent Locator";
            this.cbUseAgentLocator.UseVisualStyleBackColor = true;
            this.cbUseAgentLocator.CheckedChanged += new System.EventHandler(this.cbUseAgentLocator_CheckedChanged);
            // 
            // pbSelecTCPNode
            // 
            this.pbSelecTCPNode.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbSelecTCPNode.BackgroundImage")));
            this.pbSelecTCPNode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbSelecTCPNode.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.pbSelecTCPNode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbSelecTCPNode.Location = new System.Drawing.Point(9, 43);
            this.pbSelecTCPNode.Name = "pbSelecTCPNode";
            this.pbSelecTCPNode.Size = new System.Drawing.Size(27, 20);
            this.pbSelecTCPNode.TabIndex = 86;
            this.pbSelecTCPNode.UseVisualStyleBackColor = true;
            this.pbSelecTCPNode.Click += new System.EventHandler(this.button1_Click);
            // 
            // dfRawConnectionIpPort
            // 
            this.dfRawConnectionIpPort.Enabled = false;
            this.helpProvider.SetHelpKeyword(this.dfRawConnectionIpPort, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.dfRawConnectionIpPort, System.Windows.Forms.HelpNavigator.Topic);
            this.dfRawConnectionIpPort.Location = new System.Drawing.Point(40, 43);
            this.dfRawConnectionIpPort.Name = "dfRawConnectionIpPort";
            this.helpProvider.SetShowHelp(this.dfRawConnectionIpPort, true);
            this.dfRawConnectionIpPort.Size = new System.Drawing.Size(257, 20);
            this.dfRawConnectionIpPort.TabIndex = 40;
            this.dfRawConnectionIpPort.Text = "dfRawConnectionIpPort";
            this.dfRawConnectionIpPort.TextChanged += new System.EventHandler(this.sshProps_TextChanged);
            // 
            // lblSSHIpPort
            // 
            this.lblSSHIpPort.Location = new System.Drawing.Point(6, 22);
            this.lblSSHIpPort.Name = "lblSSHIpPort";
            this.lblSSHIpPort.Size = new System.Drawing.Size(96, 23);
            this.lblSSHIpPort.TabIndex = 69;
            this.lblSSHIpPort.Text = "Имя/IP узла:";
            // 
            // tbSSHHostName
            // 
            this.helpProvider.SetHelpKeyword(this.tbSSHHostName, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.tbSSHHostName, System.Windows.Forms.HelpNavigator.Topic);
            this.tbSSHHostName.Location = new System.Drawing.Point(119, 19);
            this.tbSSHHostName.Name = "tbSSHHostName";
            this.helpProvider.SetShowHelp(this.tbSSHHostName, true);
            this.tbSSHHostName.Size = new System.Drawing.Size(178, 20);
            this.tbSSHHostName.TabIndex = 70;
            this.tbSSHHostName.Text = "www.microsoft.com/tp";
            this.tbSSHHostName.TextChanged += new System.EventHandler(this.sshProps_TextChanged);
            // 
            // lblSSHServerPort
            // 
            this.lblSSHServerPort.Location = new System.Drawing.Point(5, 46);
            this.lblSSHServerPort.Name = "lblSSHServerPort";
            this.lblSSHServerPort.Size = new System.Drawing.Size(79, 23);
            this.lblSSHServerPort.TabIndex = 79;
            this.lblSSHServerPort.Text = "Порт SSH:";
            // 
            // nudSSHServerPort
            // 
            this.helpProvider.SetHelpKeyword(this.nudSSHServerPort, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.nudSSHServerPort, System.Windows.Forms.HelpNavigator.Topic);
            this.nudSSHServerPort.Location = new System.Drawing.Point(119, 44);
            this.nudSSHServerPort.Maximum = new decimal(new int[] {
            64000,
            0,
            0,
            0});
            this.nudSSHServerPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudSSHServerPort.Name = "nudSSHServerPort";
            this.helpProvider.SetShowHelp(this.nudSSHServerPort, true);
            this.nudSSHServerPort.Size = new System.Drawing.Size(178, 20);
            this.nudSSHServerPort.TabIndex = 83;
            this.nudSSHServerPort.Value = new decimal(new int[] {
            22,
            0,
            0,
            0});
            // 
            // dfConnectionName
            // 
            this.helpProvider.SetHelpKeyword(this.dfConnectionName, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.dfConnectionName, System.Windows.Forms.HelpNavigator.Topic);
            this.dfConnectionName.Location = new System.Drawing.Point(13, 98);
            this.dfConnectionName.Name = "dfConnectionName";
            this.helpProvider.SetShowHelp(this.dfConnectionName, true);
            this.dfConnectionName.Size = new System.Drawing.Size(289, 20);
            this.dfConnectionName.TabIndex = 88;
            this.dfConnectionName.Text = "dfConnectionName";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rbSshTunnel);
            this.groupBox2.Controls.Add(this.rbRaw);
            this.groupBox2.Location = new System.Drawing.Point(6, 5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(303, 69);
            this.groupBox2.TabIndex = 87;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Тип соединения:";
            // 
            // rbSshTunnel
            // 
            this.rbSshTunnel.AutoSize = true;
            this.helpProvider.SetHelpKeyword(this.rbSshTunnel, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.rbSshTunnel, System.Windows.Forms.HelpNavigator.Topic);
            this.rbSshTunnel.Location = new System.Drawing.Point(11, 46);
            this.rbSshTunnel.Name = "rbSshTunnel";
            this.helpProvider.SetShowHelp(this.rbSshTunnel, true);
            this.rbSshTunnel.Size = new System.Drawing.Size(162, 17);
            this.rbSshTunnel.TabIndex = 43;
            this.rbSshTunnel.Text = "TCP/IP через SSH-тоннель";
            this.rbSshTunnel.UseVisualStyleBackColor = true;
            this.rbSshTunnel.CheckedChanged += new System.EventHandler(this.rbsConnectionType_CheckedChanged);
            // 
            // rbRaw
            // 
            this.rbRaw.AutoSize = true;
            this.rbRaw.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbRaw, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.rbRaw, System.Windows.Forms.HelpNavigator.Topic);
            this.rbRaw.Location = new System.Drawing.Point(12, 23);
            this.rbRaw.Name = "rbRaw";
            this.helpProvider.SetShowHelp(this.rbRaw, true);
            this.rbRaw.Size = new System.Drawing.Size(102, 17);
            this.rbRaw.TabIndex = 42;
            this.rbRaw.TabStop = true;
            this.rbRaw.Text = "прямое TCP/IP";
            this.rbRaw.UseVisualStyleBackColor = true;
            this.rbRaw.CheckedChanged += new System.EventHandler(this.rbsConnectionType_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.tbSSHPassword);
            this.groupBox1.Controls.Add(this.tbSSHUserName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(7, 255);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(303, 79);
            this.groupBox1.TabIndex = 85;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Аутентификация и шифрование:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 23);
            this.label4.TabIndex = 73;
            this.label4.Text = "Пароль:";
            // 
            // tbSSHPassword
            // 
            this.helpProvider.SetHelpKeyword(this.tbSSHPassword, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.tbSSHPassword, System.Windows.Forms.HelpNavigator.Topic);
            this.tbSSHPassword.Location = new System.Drawing.Point(119, 47);
            this.tbSSHPassword.Name = "tbSSHPassword";
            this.tbSSHPassword.PasswordChar = '*';
            this.helpProvider.SetShowHelp(this.tbSSHPassword, true);
            this.tbSSHPassword.Size = new System.Drawing.Size(178, 20);
            this.tbSSHPassword.TabIndex = 74;
            this.tbSSHPassword.TextChanged += new System.EventHandler(this.sshProps_TextChanged);
            // 
            // tbSSHUserName
            // 
            this.helpProvider.SetHelpKeyword(this.tbSSHUserName, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.tbSSHUserName, System.Windows.Forms.HelpNavigator.Topic);
            this.tbSSHUserName.Location = new System.Drawing.Point(119, 21);
            this.tbSSHUserName.Name = "tbSSHUserName";
            this.helpProvider.SetShowHelp(this.tbSSHUserName, true);
            this.tbSSHUserName.Size = new System.Drawing.Size(178, 20);
            this.tbSSHUserName.TabIndex = 72;
            this.tbSSHUserName.TextChanged += new System.EventHandler(this.sshProps_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(9, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(111, 23);
            this.label3.TabIndex = 71;
            this.label3.Text = "Имя пользователя:";
            // 
            // pbTestConnection
            // 
            this.pbTestConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpKeyword(this.pbTestConnection, "RemoteComputation/RemoteComputation.htm#image002");
            this.helpProvider.SetHelpNavigator(this.pbTestConnection, System.Windows.Forms.HelpNavigator.Topic);
            this.pbTestConnection.Location = new System.Drawing.Point(238, 345);
            this.pbTestConnection.Name = "pbTestConnection";
            this.helpProvider.SetShowHelp(this.pbTestConnection, true);
            this.pbTestConnection.Size = new System.Drawing.Size(71, 26);
            this.pbTestConnection.TabIndex = 13;
            this.pbTestConnection.Text = "Тест...";
            this.pbTestConnection.Click += new System.EventHandler(this.pbTestConnection_Click);
            // 
            // lblConnectionName
            // 
            this.lblConnectionName.Location = new System.Drawing.Point(10, 76);
            this.lblConnectionName.Name = "lblConnectionName";
            this.lblConnectionName.Size = new System.Drawing.Size(209, 23);
            this.lblConnectionName.TabIndex = 39;
            this.lblConnectionName.Text = "Название соединения:";
            this.lblConnectionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.pbCancel);
            this.panel5.Controls.Add(this.pbOk);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 383);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(666, 40);
            this.panel5.TabIndex = 13;
            // 
            // cmsSelectTCPNodeMenu
            // 
            this.cmsSelectTCPNodeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSelectNewNode,
            this.toolStripMenuItem2,
            this.tsmiManual,
            this.tsmiIOSOLocator,
            this.tsmiOS});
            this.cmsSelectTCPNodeMenu.Name = "cmsSelectTCPNodeMenu";
            this.cmsSelectTCPNodeMenu.Size = new System.Drawing.Size(189, 98);
            // 
            // tsmiSelectNewNode
            // 
            this.tsmiSelectNewNode.Enabled = false;
            this.tsmiSelectNewNode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsmiSelectNewNode.Name = "tsmiSelectNewNode";
            this.tsmiSelectNewNode.ShowShortcutKeys = false;
            this.tsmiSelectNewNode.Size = new System.Drawing.Size(188, 22);
            this.tsmiSelectNewNode.Text = "Выбор нового узла:";
            this.tsmiSelectNewNode.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(185, 6);
            // 
            // tsmiManual
            // 
            this.tsmiManual.Name = "tsmiManual";
            this.tsmiManual.Size = new System.Drawing.Size(188, 22);
            this.tsmiManual.Text = "вручную";
            this.tsmiManual.Click += new System.EventHandler(this.tsmiManual_Click);
            // 
            // tsmiIOSOLocator
            // 
            this.tsmiIOSOLocator.Name = "tsmiIOSOLocator";
            this.tsmiIOSOLocator.Size = new System.Drawing.Size(188, 22);
            this.tsmiIOSOLocator.Text = "с IOSO Agent Locator";
            this.tsmiIOSOLocator.Click += new System.EventHandler(this.tsmiIOSOLocator_Click);
            // 
            // tsmiOS
            // 
            this.tsmiOS.Name = "tsmiOS";
            this.tsmiOS.Size = new System.Drawing.Size(188, 22);
            this.tsmiOS.Text = "средствами OS";
            this.tsmiOS.Click += new System.EventHandler(this.tsmiOS_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "";
            // 
            // dlgConnectionNew
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(666, 423);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panel5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(100, 317);
            this.Name = "dlgConnectionNew";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Новое соединение";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgAgentConfigurationList_FormClosing);
            this.pnlMain.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.pnlConnectionList.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.gbConnectionSettings.ResumeLayout(false);
            this.gbConnectionSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSSHServerPort)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.cmsSelectTCPNodeMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.ListView lvConfiguration;
        private System.Windows.Forms.Label lblConnectionName;
        private System.Windows.Forms.RadioButton rbSshTunnel;
        private System.Windows.Forms.RadioButton rbRaw;
        private System.Windows.Forms.Label lbHostNameOrIP;
        private System.Windows.Forms.TextBox tbSSHPassword;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbSSHUserName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbSSHHostName;
        private System.Windows.Forms.Label lblSSHIpPort;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lblSSHServerPort;
        private System.Windows.Forms.Button pbTestConnection;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.NumericUpDown nudSSHServerPort;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Panel pnlSSHColor;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel pnlRemoteColor;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Panel pnlLocalColor;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel pnlConnectionList;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.GroupBox gbConnectionSettings;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbUseSSL;
        private System.Windows.Forms.ContextMenuStrip cmsSelectTCPNodeMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiManual;
        private System.Windows.Forms.ToolStripMenuItem tsmiIOSOLocator;
        private System.Windows.Forms.ToolStripMenuItem tsmiOS;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectNewNode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox cbUseAgentLocator;
        private System.Windows.Forms.TextBox dfConnectionName;
        private System.Windows.Forms.Button pbSelecTCPNode;
        private System.Windows.Forms.TextBox dfRawConnectionIpPort;
        private System.Windows.Forms.ColumnHeader colLvConfigurationName;
        private System.Windows.Forms.ColumnHeader colLvConfigurationAddress;
        private System.Windows.Forms.Button pbGetPrivateKeyPath;
        private System.Windows.Forms.TextBox tbSSHPrivateKey;
        private System.Windows.Forms.Label lblPrivateKey;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
