namespace SelteRex
{
    partial class dlgSelectOutParams
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.NumericUpDown nudOutParams;
        private System.Windows.Forms.Label lblOutParams;
        private System.Windows.Forms.CheckBox cbxFirstLineIsColCaptions;
        private System.Windows.Forms.Label lblAboutColCount;
        private System.Windows.Forms.Label lblColCount;
        private System.Windows.Forms.TextBox dfData;
        private System.Windows.Forms.ComboBox cmbDelimiters;
        private System.Windows.Forms.Label lblDelimiter;
        private System.Windows.Forms.Label lblDecimalPoint;
        private System.Windows.Forms.ComboBox cmbDecimalPoint;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblRowCount;
        private System.Windows.Forms.Label lblAboutRowCount;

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

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgSelectOutParams));
            this.pbOk = new System.Windows.Forms.Button();
            this.nudOutParams = new System.Windows.Forms.NumericUpDown();
            this.lblOutParams = new System.Windows.Forms.Label();
            this.cbxFirstLineIsColCaptions = new System.Windows.Forms.CheckBox();
            this.lblAboutColCount = new System.Windows.Forms.Label();
            this.lblColCount = new System.Windows.Forms.Label();
            this.dfData = new System.Windows.Forms.TextBox();
            this.cmbDelimiters = new System.Windows.Forms.ComboBox();
            this.lblDelimiter = new System.Windows.Forms.Label();
            this.lblDecimalPoint = new System.Windows.Forms.Label();
            this.cmbDecimalPoint = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblRowCount = new System.Windows.Forms.Label();
            this.lblAboutRowCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudOutParams)).BeginInit();
            this.SuspendLayout();
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(280, 423);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(100, 28);
            this.pbOk.TabIndex = 69;
            this.pbOk.Text = "OK";
            // 
            // nudOutParams
            // 
            this.nudOutParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudOutParams.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudOutParams.Location = new System.Drawing.Point(272, 161);
            this.nudOutParams.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOutParams.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudOutParams.Name = "nudOutParams";
            this.nudOutParams.Size = new System.Drawing.Size(108, 22);
            this.nudOutParams.TabIndex = 70;
            this.nudOutParams.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblOutParams
            // 
            this.lblOutParams.Location = new System.Drawing.Point(12, 162);
            this.lblOutParams.Name = "lblOutParams";
            this.lblOutParams.Size = new System.Drawing.Size(295, 24);
            this.lblOutParams.TabIndex = 71;
            this.lblOutParams.Text = "Количество выходных параметров:";
            // 
            // cbxFirstLineIsColCaptions
            // 
            this.cbxFirstLineIsColCaptions.AutoSize = true;
            this.cbxFirstLineIsColCaptions.Location = new System.Drawing.Point(15, 12);
            this.cbxFirstLineIsColCaptions.Name = "cbxFirstLineIsColCaptions";
            this.cbxFirstLineIsColCaptions.Size = new System.Drawing.Size(338, 21);
            this.cbxFirstLineIsColCaptions.TabIndex = 72;
            this.cbxFirstLineIsColCaptions.Text = "Первая строка является заголовками колонок";
            this.cbxFirstLineIsColCaptions.UseVisualStyleBackColor = true;
            this.cbxFirstLineIsColCaptions.CheckedChanged += new System.EventHandler(this.cbxFirstLineIsColCaptions_CheckedChanged);
            // 
            // lblAboutColCount
            // 
            this.lblAboutColCount.Location = new System.Drawing.Point(12, 102);
            this.lblAboutColCount.Name = "lblAboutColCount";
            this.lblAboutColCount.Size = new System.Drawing.Size(251, 24);
            this.lblAboutColCount.TabIndex = 73;
            this.lblAboutColCount.Text = "Количество колонок в файле:";
            // 
            // lblColCount
            // 
            this.lblColCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblColCount.Location = new System.Drawing.Point(269, 102);
            this.lblColCount.Name = "lblColCount";
            this.lblColCount.Size = new System.Drawing.Size(111, 24);
            this.lblColCount.TabIndex = 74;
            this.lblColCount.Text = "???";
            // 
            // dfData
            // 
            this.dfData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dfData.BackColor = System.Drawing.SystemColors.Window;
            this.dfData.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.dfData.Location = new System.Drawing.Point(15, 190);
            this.dfData.Multiline = true;
            this.dfData.Name = "dfData";
            this.dfData.ReadOnly = true;
            this.dfData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.dfData.Size = new System.Drawing.Size(365, 223);
            this.dfData.TabIndex = 75;
            this.dfData.WordWrap = false;
            // 
            // cmbDelimiters
            // 
            this.cmbDelimiters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDelimiters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDelimiters.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cmbDelimiters.FormattingEnabled = true;
            this.cmbDelimiters.Items.AddRange(new object[] {
            "Точка с запятой",
            "Запятая",
            "Табуляция"});
            this.cmbDelimiters.Location = new System.Drawing.Point(272, 39);
            this.cmbDelimiters.Name = "cmbDelimiters";
            this.cmbDelimiters.Size = new System.Drawing.Size(108, 24);
            this.cmbDelimiters.TabIndex = 76;
            this.cmbDelimiters.SelectedIndexChanged += new System.EventHandler(this.cmbDelimiters_SelectedIndexChanged);
            // 
            // lblDelimiter
            // 
            this.lblDelimiter.Location = new System.Drawing.Point(12, 42);
            this.lblDelimiter.Name = "lblDelimiter";
            this.lblDelimiter.Size = new System.Drawing.Size(232, 24);
            this.lblDelimiter.TabIndex = 77;
            this.lblDelimiter.Text = "Разделитель колонок:";
            // 
            // lblDecimalPoint
            // 
            this.lblDecimalPoint.Location = new System.Drawing.Point(12, 72);
            this.lblDecimalPoint.Name = "lblDecimalPoint";
            this.lblDecimalPoint.Size = new System.Drawing.Size(214, 24);
            this.lblDecimalPoint.TabIndex = 79;
            this.lblDecimalPoint.Text = "Десятичный разделитель:";
            // 
            // cmbDecimalPoint
            // 
            this.cmbDecimalPoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbDecimalPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDecimalPoint.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.cmbDecimalPoint.FormattingEnabled = true;
            this.cmbDecimalPoint.Items.AddRange(new object[] {
            "Точка",
            "Запятая"});
            this.cmbDecimalPoint.Location = new System.Drawing.Point(272, 70);
            this.cmbDecimalPoint.Name = "cmbDecimalPoint";
            this.cmbDecimalPoint.Size = new System.Drawing.Size(108, 24);
            this.cmbDecimalPoint.TabIndex = 78;
            this.cmbDecimalPoint.SelectedIndexChanged += new System.EventHandler(this.cmbDecimalPoint_SelectedIndexChanged);
            // 
            // lblRowCount
            // 
            this.lblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRowCount.Location = new System.Drawing.Point(269, 132);
            this.lblRowCount.Name = "lblRowCount";
            this.lblRowCount.Size = new System.Drawing.Size(111, 24);
            this.lblRowCount.TabIndex = 81;
            this.lblRowCount.Text = "???";
            // 
            // lblAboutRowCount
            // 
            this.lblAboutRowCount.Location = new System.Drawing.Point(12, 132);
            this.lblAboutRowCount.Name = "lblAboutRowCount";
            this.lblAboutRowCount.Size = new System.Drawing.Size(251, 24);
            this.lblAboutRowCount.TabIndex = 80;
            this.lblAboutRowCount.Text = "Количество строк в файле:";
            // 
            // dlgSelectOutParams
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(393, 464);
            this.Controls.Add(this.lblRowCount);
            this.Controls.Add(this.lblAboutRowCount);
            this.Controls.Add(this.lblDecimalPoint);
            this.Controls.Add(this.cmbDecimalPoint);
            this.Controls.Add(this.lblDelimiter);
            this.Controls.Add(this.cmbDelimiters);
            this.Controls.Add(this.dfData);
            this.Controls.Add(this.lblColCount);
            this.Controls.Add(this.lblAboutColCount);
            this.Controls.Add(this.cbxFirstLineIsColCaptions);
            this.Controls.Add(this.nudOutParams);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.lblOutParams);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(372, 342);
            this.Name = "dlgSelectOutParams";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Файл данных";
            ((System.ComponentModel.ISupportInitialize)(this.nudOutParams)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
