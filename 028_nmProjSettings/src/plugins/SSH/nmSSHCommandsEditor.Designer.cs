namespace nmProjSettings.plugins.SSH
{
    partial class nmSSHCommandsEditor
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmSSHCommandsEditor));
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Systems", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Users", System.Windows.Forms.HorizontalAlignment.Left);
            this.tabSSHSteps = new System.Windows.Forms.TabControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbAddScript = new System.Windows.Forms.ToolStripDropDownButton();
            this.commonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.terminateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.uploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbSettings = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteStep = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveLeft = new System.Windows.Forms.ToolStripButton();
            this.tsbMoveRight = new System.Windows.Forms.ToolStripButton();
            this.tsbHelpStep = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label4 = new System.Windows.Forms.Label();
            this.lvCommonVariables = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chDefaultVal = new System.Windows.Forms.ColumnHeader();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsbAddVar = new System.Windows.Forms.ToolStripButton();
            this.tsbVarProp = new System.Windows.Forms.ToolStripButton();
            this.tsbDeleteVar = new System.Windows.Forms.ToolStripButton();
            this.tsbHelpVaR = new System.Windows.Forms.ToolStripButton();
            this.label1 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.tbScenarioDesc = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbScenarioName = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabSSHSteps
            // 
            this.tabSSHSteps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSSHSteps.Location = new System.Drawing.Point(0, 54);
            this.tabSSHSteps.Margin = new System.Windows.Forms.Padding(4);
            this.tabSSHSteps.Multiline = true;
            this.tabSSHSteps.Name = "tabSSHSteps";
            this.tabSSHSteps.Padding = new System.Drawing.Point(6, 0);
            this.tabSSHSteps.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tabSSHSteps.SelectedIndex = 0;
            this.tabSSHSteps.Size = new System.Drawing.Size(863, 656);
            this.tabSSHSteps.TabIndex = 0;
            this.tabSSHSteps.SelectedIndexChanged += new System.EventHandler(this.tabSSHSteps_SelectedIndexChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddScript,
            this.tsbSettings,
            this.tsbDeleteStep,
            this.tsbMoveLeft,
            this.tsbMoveRight,
            this.tsbHelpStep});
            this.toolStrip1.Location = new System.Drawing.Point(0, 27);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(863, 27);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsbAddScript
            // 
            this.tsbAddScript.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.commonToolStripMenuItem,
            this.statusToolStripMenuItem,
            this.terminateToolStripMenuItem,
            this.toolStripSeparator1,
            this.uploadToolStripMenuItem,
            this.downloadToolStripMenuItem});
            this.tsbAddScript.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddScript.Image")));
            this.tsbAddScript.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddScript.Name = "tsbAddScript";
            this.tsbAddScript.Size = new System.Drawing.Size(119, 24);
            this.tsbAddScript.Text = "Добавить...";
            this.tsbAddScript.Click += new System.EventHandler(this.tsbAddScript_Click);
            // 
            // commonToolStripMenuItem
            // 
            this.commonToolStripMenuItem.Name = "commonToolStripMenuItem";
            this.commonToolStripMenuItem.Size = new System.Drawing.Size(233, 26);
            this.commonToolStripMenuItem.Text = "обычный скрипт";
            this.commonToolStripMenuItem.Click += new System.EventHandler(this.commonToolStripMenuItem_Click);
            // 
            // statusToolStripMenuItem
            // 
            this.statusToolStripMenuItem.Name = "statusToolStripMenuItem";
            this.statusToolStripMenuItem.Size = new System.Drawing.Size(233, 26);
            this.statusToolStripMenuItem.Text = "скрипт статуса ";
            this.statusToolStripMenuItem.Click += new System.EventHandler(this.statusToolStripMenuItem_Click);
            // 
            // terminateToolStripMenuItem
            // 
            this.terminateToolStripMenuItem.Name = "terminateToolStripMenuItem";
            this.terminateToolStripMenuItem.Size = new System.Drawing.Size(233, 26);
            this.terminateToolStripMenuItem.Text = "скрипт завершения ";
            this.terminateToolStripMenuItem.Click += new System.EventHandler(this.terminateToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(230, 6);
            // 
            // uploadToolStripMenuItem
            // 
            this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
            this.uploadToolStripMenuItem.Size = new System.Drawing.Size(233, 26);
            this.uploadToolStripMenuItem.Text = "копировать файлы";
            this.uploadToolStripMenuItem.Click += new System.EventHandler(this.uploadToolStripMenuItem_Click);
            // 
            // downloadToolStripMenuItem
            // 
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.Size = new System.Drawing.Size(233, 26);
            this.downloadToolStripMenuItem.Text = "загрузить файлы";
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            // 
            // tsbSettings
            // 
            this.tsbSettings.Enabled = false;
            this.tsbSettings.Image = ((System.Drawing.Image)(resources.GetObject("tsbSettings.Image")));
            this.tsbSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSettings.Name = "tsbSettings";
            this.tsbSettings.Size = new System.Drawing.Size(97, 24);
            this.tsbSettings.Text = "Свойства";
            this.tsbSettings.Click += new System.EventHandler(this.tsbSettings_Click);
            // 
            // tsbDeleteStep
            // 
            this.tsbDeleteStep.Enabled = false;
            this.tsbDeleteStep.Image = ((System.Drawing.Image)(resources.GetObject("tsbDeleteStep.Image")));
            this.tsbDeleteStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteStep.Name = "tsbDeleteStep";
            this.tsbDeleteStep.Size = new System.Drawing.Size(89, 24);
            this.tsbDeleteStep.Text = "Удалить";
            this.tsbDeleteStep.Click += new System.EventHandler(this.tsbDeleteStep_Click);
            // 
            // tsbMoveLeft
            // 
            this.tsbMoveLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMoveLeft.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveLeft.Image")));
            this.tsbMoveLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveLeft.Name = "tsbMoveLeft";
            this.tsbMoveLeft.Size = new System.Drawing.Size(29, 24);
            this.tsbMoveLeft.Text = "Влево";
            this.tsbMoveLeft.Click += new System.EventHandler(this.tsbMoveLeft_Click);
            // 
            // tsbMoveRight
            // 
            this.tsbMoveRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMoveRight.Image = ((System.Drawing.Image)(resources.GetObject("tsbMoveRight.Image")));
            this.tsbMoveRight.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMoveRight.Name = "tsbMoveRight";
            this.tsbMoveRight.Size = new System.Drawing.Size(29, 24);
            this.tsbMoveRight.Text = "Вправо";
            this.tsbMoveRight.Click += new System.EventHandler(this.tsbMoveRight_Click);
            // 
            // tsbHelpStep
            // 
            this.tsbHelpStep.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelpStep.Image")));
            this.tsbHelpStep.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelpStep.Name = "tsbHelpStep";
            this.tsbHelpStep.Size = new System.Drawing.Size(91, 24);
            this.tsbHelpStep.Text = "Справка";
            this.tsbHelpStep.Click += new System.EventHandler(this.tsbHelpStep_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1272, 785);
            this.panel1.TabIndex = 2;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(13, 75);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabSSHSteps);
            this.splitContainer1.Panel1.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvCommonVariables);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Size = new System.Drawing.Size(1246, 710);
            this.splitContainer1.SplitterDistance = 863;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label4.Location = new System.Drawing.Point(0, 0);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(863, 27);
            this.label4.TabIndex = 2;
            this.label4.Text = "Последовательность выполнения этапов сценария";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lvCommonVariables
            // 
            this.lvCommonVariables.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvCommonVariables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chDefaultVal});
            this.lvCommonVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvCommonVariables.FullRowSelect = true;
            listViewGroup1.Header = "Systems";
            listViewGroup1.Name = "lvgSystemVars";
            listViewGroup2.Header = "Users";
            listViewGroup2.Name = "lvgUserVars";
            this.lvCommonVariables.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2});
            this.lvCommonVariables.HideSelection = false;
            this.lvCommonVariables.Location = new System.Drawing.Point(0, 54);
            this.lvCommonVariables.Margin = new System.Windows.Forms.Padding(4);
            this.lvCommonVariables.Name = "lvCommonVariables";
            this.lvCommonVariables.Size = new System.Drawing.Size(378, 656);
            this.lvCommonVariables.TabIndex = 3;
            this.lvCommonVariables.UseCompatibleStateImageBehavior = false;
            this.lvCommonVariables.View = System.Windows.Forms.View.Details;
            this.lvCommonVariables.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.lvCommonVariables_ItemDrag);
            this.lvCommonVariables.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvCommonVariables_ItemSelectionChanged);
            this.lvCommonVariables.SelectedIndexChanged += new System.EventHandler(this.lvCommonVariables_SelectedIndexChanged);
            this.lvCommonVariables.DoubleClick += new System.EventHandler(this.lvCommonVariables_DoubleClick);
            // 
            // chName
            // 
            this.chName.Text = "Имя";
            this.chName.Width = 181;
            // 
            // chDefaultVal
            // 
            this.chDefaultVal.Text = "Значение";
            this.chDefaultVal.Width = 194;
            // 
            // toolStrip2
            // 
            this.toolStrip2.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddVar,
            this.tsbVarProp,
            this.tsbDeleteVar,
            this.tsbHelpVaR});
            this.toolStrip2.Location = new System.Drawing.Point(0, 27);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(378, 27);
            this.toolStrip2.TabIndex = 2;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // tsbAddVar
            // 
            this.tsbAddVar.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddVar.Image")));
            this.tsbAddVar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddVar.Name = "tsbAddVar";
            this.tsbAddVar.Size = new System.Drawing.Size(100, 24);
            this.tsbAddVar.Text = "Добавить";
            this.tsbAddVar.Click += new System.EventHandler(this.tsbAddVar_Click);
            // 
            // tsbVarProp
            // 
            this.tsbVarProp.Enabled = false;
            this.tsbVarProp.Image = ((System.Drawing.Image)(resources.GetObject("tsbVarProp.Image")));
            this.tsbVarProp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbVarProp.Name = "tsbVarProp";
            this.tsbVarProp.Size = new System.Drawing.Size(102, 24);
            this.tsbVarProp.Text = "Изменить";
            this.tsbVarProp.ToolTipText = "Изменить значение переменной";
            this.tsbVarProp.Click += new System.EventHandler(this.tsbVarProp_Click);
            // 
            // tsbDeleteVar
            // 
            this.tsbDeleteVar.Enabled = false;
            this.tsbDeleteVar.Image = ((System.Drawing.Image)(resources.GetObject("tsbDeleteVar.Image")));
            this.tsbDeleteVar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDeleteVar.Name = "tsbDeleteVar";
            this.tsbDeleteVar.Size = new System.Drawing.Size(89, 24);
            this.tsbDeleteVar.Text = "Удалить";
            this.tsbDeleteVar.Click += new System.EventHandler(this.tsbDeleteVar_Click);
            // 
            // tsbHelpVaR
            // 
            this.tsbHelpVaR.Image = ((System.Drawing.Image)(resources.GetObject("tsbHelpVaR.Image")));
            this.tsbHelpVaR.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelpVaR.Name = "tsbHelpVaR";
            this.tsbHelpVaR.Size = new System.Drawing.Size(91, 24);
            this.tsbHelpVaR.Text = "Справка";
            this.tsbHelpVaR.Click += new System.EventHandler(this.tsbHelpVaR_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(378, 27);
            this.label1.TabIndex = 0;
            this.label1.Text = "Общие переменные";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label2);
            this.panel5.Controls.Add(this.label3);
            this.panel5.Controls.Add(this.tbScenarioName);
            this.panel5.Controls.Add(this.tbScenarioDesc);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(13, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1246, 75);
            this.panel5.TabIndex = 8;
            // 
            // tbScenarioDesc
            // 
            this.tbScenarioDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbScenarioDesc.Location = new System.Drawing.Point(311, 16);
            this.tbScenarioDesc.Margin = new System.Windows.Forms.Padding(4);
            this.tbScenarioDesc.Multiline = true;
            this.tbScenarioDesc.Name = "tbScenarioDesc";
            this.tbScenarioDesc.Size = new System.Drawing.Size(935, 48);
            this.tbScenarioDesc.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 20);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 17);
            this.label2.TabIndex = 4;
            this.label2.Text = "Имя:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(223, 20);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(78, 17);
            this.label3.TabIndex = 6;
            this.label3.Text = "Описание:";
            // 
            // tbScenarioName
            // 
            this.tbScenarioName.Location = new System.Drawing.Point(64, 16);
            this.tbScenarioName.Margin = new System.Windows.Forms.Padding(4);
            this.tbScenarioName.Name = "tbScenarioName";
            this.tbScenarioName.Size = new System.Drawing.Size(132, 22);
            this.tbScenarioName.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(13, 785);
            this.panel2.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(13, 785);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(1259, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(13, 785);
            this.panel4.TabIndex = 3;
            // 
            // nmSSHCommandsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmSSHCommandsEditor";
            this.Size = new System.Drawing.Size(1272, 785);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Page order is the run order of the scenario's steps. Page i must show StepsList[i].
        /// </summary>
        private System.Windows.Forms.TabControl tabSSHSteps;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Starts disabled and is enabled only once a tab exists, because its handler needs a
        /// selected tab.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbDeleteStep;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripButton tsbHelpStep;
        /// <summary>
        /// Group order is fixed: index 0 is the system variables and index 1 is the user variables.
        /// </summary>
        private System.Windows.Forms.ListView lvCommonVariables;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chDefaultVal;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton tsbAddVar;
        /// <summary>
        /// Starts disabled. It is enabled only when the first selected item is not a system
        /// variable.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbDeleteVar;
        private System.Windows.Forms.ToolStripButton tsbHelpVaR;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ToolStripDropDownButton tsbAddScript;
        private System.Windows.Forms.ToolStripMenuItem commonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem terminateToolStripMenuItem;
        /// <summary>
        /// Starts disabled for the same reason as tsbDeleteStep.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbSettings;
        private System.Windows.Forms.TextBox tbScenarioDesc;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbScenarioName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem uploadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadToolStripMenuItem;
        /// <summary>
        /// Shares its enabled state with tsbDeleteVar.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbVarProp;
        private System.Windows.Forms.ToolStripButton tsbMoveLeft;
        private System.Windows.Forms.ToolStripButton tsbMoveRight;
    }
}
