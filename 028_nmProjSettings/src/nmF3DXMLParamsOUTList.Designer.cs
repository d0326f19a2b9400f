namespace nmProjSettings
{
    partial class nmF3DXMLParamsOUTList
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmProjSettings.nmF3DXMLParamsOUTList));
            this.clDesc = new System.Windows.Forms.ColumnHeader();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lvFoundInParams = new nmWinControls.nmListView();
            this.clUse = new System.Windows.Forms.ColumnHeader();
            this.clType = new System.Windows.Forms.ColumnHeader();
            this.clPostOperType = new System.Windows.Forms.ColumnHeader();
            this.gbOperGroup = new System.Windows.Forms.GroupBox();
            this.rbSum = new System.Windows.Forms.RadioButton();
            this.rbAvrg = new System.Windows.Forms.RadioButton();
            this.rbMax = new System.Windows.Forms.RadioButton();
            this.rbMin = new System.Windows.Forms.RadioButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlInParams = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlInSearch = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbFilterVal = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cbSelectBox = new System.Windows.Forms.CheckBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.pnlParams = new System.Windows.Forms.Panel();
            this.gbOperGroup.SuspendLayout();
            this.pnlInParams.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlInSearch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // clDesc
            // 
            this.clDesc.Text = "Описание";
            this.clDesc.Width = 650;
            // 
            // richTextBox
            // 
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Location = new System.Drawing.Point(8, 616);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(104, 32);
            this.richTextBox.TabIndex = 16;
            this.richTextBox.Text = "richTextBox1";
            this.richTextBox.Visible = false;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // lvFoundInParams
            // 
            this.lvFoundInParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundInParams.CheckBoxes = true;
            this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clUse,
            this.clType,
            this.clPostOperType,
            this.clDesc});
            this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundInParams.FullRowSelect = true;
            this.lvFoundInParams.GridLines = true;
            this.helpProvider.SetHelpKeyword(this.lvFoundInParams, "Module_PRB/Setting_PRB/Servise_function/Example_files.htm");
            this.helpProvider.SetHelpNavigator(this.lvFoundInParams, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lvFoundInParams, resources.GetString("lvFoundInParams.HelpString"));
            this.lvFoundInParams.HideSelection = false;
            this.lvFoundInParams.LabelEdit = true;
            this.lvFoundInParams.Location = new System.Drawing.Point(0, 24);
            this.lvFoundInParams.MultiSelect = false;
            this.lvFoundInParams.Name = "lvFoundInParams";
            this.helpProvider.SetShowHelp(this.lvFoundInParams, true);
            this.lvFoundInParams.Size = new System.Drawing.Size(943, 672);
            this.lvFoundInParams.TabIndex = 13;
            this.lvFoundInParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundInParams.View = System.Windows.Forms.View.Details;
            this.lvFoundInParams.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvFoundInParams_ColumnWidthChanged);
            this.lvFoundInParams.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFoundInParams_ItemCheck);
            this.lvFoundInParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
            this.lvFoundInParams.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvFoundInParams_ItemSelectionChanged);
            // 
            // clUse
            // 
            this.clUse.Text = "Имя";
            this.clUse.Width = 100;
            // 
            // clType
            // 
            this.clType.Text = "Тип";
            this.clType.Width = 72;
            // 
            // clPostOperType
            // 
            this.clPostOperType.Text = "Результат";
            this.clPostOperType.Width = 74;
            // 
            // gbOperGroup
            // 
            this.gbOperGroup.Controls.Add(this.rbSum);
            this.gbOperGroup.Controls.Add(this.rbAvrg);
            this.gbOperGroup.Controls.Add(this.rbMax);
            this.gbOperGroup.Controls.Add(this.rbMin);
            this.gbOperGroup.Enabled = false;
            this.helpProvider.SetHelpNavigator(this.gbOperGroup, System.Windows.Forms.HelpNavigator.Topic);
            this.gbOperGroup.Location = new System.Drawing.Point(4, 0);
            this.gbOperGroup.Name = "gbOperGroup";
            this.helpProvider.SetShowHelp(this.gbOperGroup, true);
            this.gbOperGroup.Size = new System.Drawing.Size(155, 125);
            this.gbOperGroup.TabIndex = 3;
            this.gbOperGroup.TabStop = false;
            this.gbOperGroup.Text = "Функция результата";
            // 
            // rbSum
            // 
            this.rbSum.AutoSize = true;
            this.helpProvider.SetHelpNavigator(this.rbSum, System.Windows.Forms.HelpNavigator.Topic);
            this.rbSum.Location = new System.Drawing.Point(6, 90);
            this.rbSum.Name = "rbSum";
            this.helpProvider.SetShowHelp(this.rbSum, true);
            this.rbSum.Size = new System.Drawing.Size(68, 17);
            this.rbSum.TabIndex = 3;
            this.rbSum.TabStop = true;
            this.rbSum.Text = "Среднее";
            this.rbSum.UseVisualStyleBackColor = true;
            this.rbSum.CheckedChanged += new System.EventHandler(this.rbSum_CheckedChanged);
            // 
            // rbAvrg
            // 
            this.rbAvrg.AutoSize = true;
            this.helpProvider.SetHelpNavigator(this.rbAvrg, System.Windows.Forms.HelpNavigator.Topic);
            this.rbAvrg.Location = new System.Drawing.Point(6, 67);
            this.rbAvrg.Name = "rbAvrg";
            this.helpProvider.SetShowHelp(this.rbAvrg, true);
            this.rbAvrg.Size = new System.Drawing.Size(68, 17);
            this.rbAvrg.TabIndex = 2;
            this.rbAvrg.TabStop = true;
            this.rbAvrg.Text = "Среднее";
            this.rbAvrg.UseVisualStyleBackColor = true;
            this.rbAvrg.CheckedChanged += new System.EventHandler(this.rbAvrg_CheckedChanged);
            // 
            // rbMax
            // 
            this.rbMax.AutoSize = true;
            this.helpProvider.SetHelpNavigator(this.rbMax, System.Windows.Forms.HelpNavigator.Topic);
            this.rbMax.Location = new System.Drawing.Point(6, 44);
            this.rbMax.Name = "rbMax";
            this.helpProvider.SetShowHelp(this.rbMax, true);
            this.rbMax.Size = new System.Drawing.Size(79, 17);
            this.rbMax.TabIndex = 1;
            this.rbMax.TabStop = true;
            this.rbMax.Text = "Максимум";
            this.rbMax.UseVisualStyleBackColor = true;
            this.rbMax.CheckedChanged += new System.EventHandler(this.rbMax_CheckedChanged);
            // 
            // rbMin
            // 
            this.rbMin.AutoSize = true;
            this.helpProvider.SetHelpNavigator(this.rbMin, System.Windows.Forms.HelpNavigator.Topic);
            this.rbMin.Location = new System.Drawing.Point(6, 21);
            this.rbMin.Name = "rbMin";
            this.helpProvider.SetShowHelp(this.rbMin, true);
            this.rbMin.Size = new System.Drawing.Size(73, 17);
            this.rbMin.TabIndex = 0;
            this.rbMin.TabStop = true;
            this.rbMin.Text = "Минимум";
            this.rbMin.UseVisualStyleBackColor = true;
            this.rbMin.CheckedChanged += new System.EventHandler(this.rbMin_CheckedChanged);
            // 
            // pnlInParams
            // 
            this.pnlInParams.Controls.Add(this.lvFoundInParams);
            this.pnlInParams.Controls.Add(this.panel1);
            this.pnlInParams.Controls.Add(this.pnlInSearch);
            this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInParams.Location = new System.Drawing.Point(0, 0);
            this.pnlInParams.Name = "pnlInParams";
            this.pnlInParams.Size = new System.Drawing.Size(1104, 696);
            this.pnlInParams.TabIndex = 20;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbOperGroup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(943, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(161, 672);
            this.panel1.TabIndex = 21;
            // 
            // pnlInSearch
            // 
            this.pnlInSearch.Controls.Add(this.label1);
            this.pnlInSearch.Controls.Add(this.pictureBox1);
            this.pnlInSearch.Controls.Add(this.panel2);
            this.pnlInSearch.Controls.Add(this.tbFilterVal);
            this.pnlInSearch.Controls.Add(this.panel4);
            this.pnlInSearch.Controls.Add(this.cbSelectBox);
            this.pnlInSearch.Controls.Add(this.panel9);
            this.pnlInSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInSearch.Location = new System.Drawing.Point(0, 0);
            this.pnlInSearch.Name = "pnlInSearch";
            this.pnlInSearch.Size = new System.Drawing.Size(1104, 24);
            this.pnlInSearch.TabIndex = 20;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(129, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(967, 24);
            this.label1.TabIndex = 15;
            this.label1.Text = "Список входных параметров";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::nmProjSettings.Properties.Resources.search;
            this.pictureBox1.Location = new System.Drawing.Point(108, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(21, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(100, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(8, 24);
            this.panel2.TabIndex = 7;
            // 
            // tbFilterVal
            // 
            this.tbFilterVal.Dock = System.Windows.Forms.DockStyle.Left;
            this.tbFilterVal.Location = new System.Drawing.Point(21, 0);
            this.tbFilterVal.Name = "tbFilterVal";
            this.tbFilterVal.Size = new System.Drawing.Size(79, 20);
            this.tbFilterVal.TabIndex = 4;
            this.tbFilterVal.TextChanged += new System.EventHandler(this.tbFilterVal_TextChanged);
            this.tbFilterVal.Enter += new System.EventHandler(this.tbFilterVal_Enter);
            this.tbFilterVal.Leave += new System.EventHandler(this.tbFilterVal_Leave);
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(1096, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(8, 24);
            this.panel4.TabIndex = 5;
            // 
            // cbSelectBox
            // 
            this.cbSelectBox.AutoSize = true;
            this.cbSelectBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbSelectBox.Location = new System.Drawing.Point(6, 0);
            this.cbSelectBox.Name = "cbSelectBox";
            this.cbSelectBox.Size = new System.Drawing.Size(15, 24);
            this.cbSelectBox.TabIndex = 9;
            this.cbSelectBox.UseVisualStyleBackColor = true;
            this.cbSelectBox.CheckedChanged += new System.EventHandler(this.cbSelectBox_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(6, 24);
            this.panel9.TabIndex = 16;
            // 
            // pnlParams
            // 
            this.pnlParams.Controls.Add(this.pnlInParams);
            this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParams.Location = new System.Drawing.Point(0, 0);
            this.pnlParams.Name = "pnlParams";
            this.pnlParams.Size = new System.Drawing.Size(1104, 696);
            this.pnlParams.TabIndex = 23;
            // 
            // nmF3DXMLParamsOUTList
            // 
            this.Controls.Add(this.pnlParams);
            this.Controls.Add(this.richTextBox);
            this.Name = "nmF3DXMLParamsOUTList";
            this.Size = new System.Drawing.Size(1104, 696);
            this.gbOperGroup.ResumeLayout(false);
            this.gbOperGroup.PerformLayout();
            this.pnlInParams.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlInSearch.ResumeLayout(false);
            this.pnlInSearch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlParams.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ColumnHeader clDesc;
        private System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.HelpProvider helpProvider;
        private nmWinControls.nmListView lvFoundInParams;
        private System.Windows.Forms.ColumnHeader clUse;
        private System.Windows.Forms.ColumnHeader clType;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlInParams;
        private System.Windows.Forms.Panel pnlParams;
        private System.Windows.Forms.Panel pnlInSearch;
        private System.Windows.Forms.TextBox tbFilterVal;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.ColumnHeader clPostOperType;
        private System.Windows.Forms.GroupBox gbOperGroup;
        private System.Windows.Forms.RadioButton rbAvrg;
        private System.Windows.Forms.RadioButton rbMax;
        private System.Windows.Forms.RadioButton rbMin;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox cbSelectBox;
        private System.Windows.Forms.RadioButton rbSum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel9;
    }
}
