namespace nmStatus
{
    partial class dlgApproximationCompare
    {
        /// <summary>
        /// Обязательная переменная конструктора.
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

        #region Код, автоматически созданный конструктором форм Windows Forms

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgParams = new nmWinControls.lornetroDataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colParam1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParam2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParam3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParam4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParam5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cmbApprDataShowType = new System.Windows.Forms.ComboBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblApprModelInfo = new System.Windows.Forms.Label();
            this.pbAutoUpdate = new System.Windows.Forms.Button();
            this.pbUpdateApprModel = new System.Windows.Forms.Button();
            this.nudErrLimit = new System.Windows.Forms.NumericUpDown();
            this.lblErrLimit = new System.Windows.Forms.Label();
            this.lblErrLimitPercent = new System.Windows.Forms.Label();
            this.chbxShowLastPoint = new System.Windows.Forms.CheckBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudErrLimit)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgParams
            // 
            this.dgParams.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.dgParams.AllowUserToAddRows = false;
            this.dgParams.AllowUserToDeleteRows = false;
            this.dgParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgParams.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgParams.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgParams.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNumber,
            this.colChecked,
            this.colParam1,
            this.colParam2,
            this.colParam3,
            this.colParam4,
            this.colParam5});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgParams.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgParams.GridColor = System.Drawing.Color.Black;
            this.dgParams.Location = new System.Drawing.Point(0, 69);
            this.dgParams.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dgParams.Name = "dgParams";
            this.dgParams.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgParams.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgParams.RowHeadersVisible = false;
            this.dgParams.RowHeadersWidth = 24;
            this.dgParams.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgParams.Size = new System.Drawing.Size(735, 418);
            this.dgParams.TabIndex = 3;
            // 
            // colNumber
            // 
            this.colNumber.Frozen = true;
            this.colNumber.HeaderText = "№";
            this.colNumber.MinimumWidth = 6;
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 47;
            // 
            // colChecked
            // 
            this.colChecked.FalseValue = ((object)("0"));
            this.colChecked.Frozen = true;
            this.colChecked.HeaderText = "";
            this.colChecked.MinimumWidth = 24;
            this.colChecked.Name = "colChecked";
            this.colChecked.ReadOnly = true;
            this.colChecked.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colChecked.TrueValue = ((object)("1"));
            this.colChecked.Width = 24;
            // 
            // colParam1
            // 
            this.colParam1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.colParam1.DefaultCellStyle = dataGridViewCellStyle4;
            this.colParam1.HeaderText = "Sample_In1 Тестовый заголовок";
            this.colParam1.MinimumWidth = 6;
            this.colParam1.Name = "colParam1";
            this.colParam1.ReadOnly = true;
            this.colParam1.Width = 226;
            // 
            // colParam2
            // 
            this.colParam2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.colParam2.DefaultCellStyle = dataGridViewCellStyle5;
            this.colParam2.HeaderText = "Sample_In2";
            this.colParam2.MinimumWidth = 6;
            this.colParam2.Name = "colParam2";
            this.colParam2.ReadOnly = true;
            this.colParam2.Width = 111;
            // 
            // colParam3
            // 
            this.colParam3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.colParam3.DefaultCellStyle = dataGridViewCellStyle6;
            this.colParam3.HeaderText = "Sample_In3";
            this.colParam3.MinimumWidth = 6;
            this.colParam3.Name = "colParam3";
            this.colParam3.ReadOnly = true;
            this.colParam3.Width = 111;
            // 
            // colParam4
            // 
            this.colParam4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.colParam4.DefaultCellStyle = dataGridViewCellStyle7;
            this.colParam4.HeaderText = "Sample_Out1";
            this.colParam4.MinimumWidth = 6;
            this.colParam4.Name = "colParam4";
            this.colParam4.ReadOnly = true;
            this.colParam4.Width = 123;
            // 
            // colParam5
            // 
            this.colParam5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.colParam5.DefaultCellStyle = dataGridViewCellStyle8;
            this.colParam5.HeaderText = "Sample_Out2";
            this.colParam5.MinimumWidth = 6;
            this.colParam5.Name = "colParam5";
            this.colParam5.ReadOnly = true;
            this.colParam5.Width = 123;
            // 
            // cmbApprDataShowType
            // 
            this.cmbApprDataShowType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbApprDataShowType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbApprDataShowType.FormattingEnabled = true;
            this.cmbApprDataShowType.Location = new System.Drawing.Point(578, 2);
            this.cmbApprDataShowType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cmbApprDataShowType.Name = "cmbApprDataShowType";
            this.cmbApprDataShowType.Size = new System.Drawing.Size(155, 24);
            this.cmbApprDataShowType.TabIndex = 4;
            this.cmbApprDataShowType.SelectedIndexChanged += new System.EventHandler(this.cmbApprDataShowType_SelectedIndexChanged);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 15000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;
            // 
            // lblApprModelInfo
            // 
            this.lblApprModelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblApprModelInfo.BackColor = System.Drawing.SystemColors.Control;
            this.lblApprModelInfo.Location = new System.Drawing.Point(3, 42);
            this.lblApprModelInfo.Name = "lblApprModelInfo";
            this.lblApprModelInfo.Size = new System.Drawing.Size(735, 25);
            this.lblApprModelInfo.TabIndex = 6;
            this.lblApprModelInfo.Text = "Модель, тип аппроксимации";
            this.lblApprModelInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbAutoUpdate
            // 
            this.pbAutoUpdate.AutoSize = true;
            this.pbAutoUpdate.Image = global::nmStatus.Properties.Resources.settings_black_24x24;
            this.pbAutoUpdate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbAutoUpdate.Location = new System.Drawing.Point(197, 2);
            this.pbAutoUpdate.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbAutoUpdate.Name = "pbAutoUpdate";
            this.pbAutoUpdate.Size = new System.Drawing.Size(167, 37);
            this.pbAutoUpdate.TabIndex = 7;
            this.pbAutoUpdate.Text = "Автообновление";
            this.pbAutoUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbAutoUpdate.UseVisualStyleBackColor = true;
            this.pbAutoUpdate.Click += new System.EventHandler(this.pbAutoUpdate_Click);
            // 
            // pbUpdateApprModel
            // 
            this.pbUpdateApprModel.AutoSize = true;
            this.pbUpdateApprModel.Image = global::nmStatus.Properties.Resources._4;
            this.pbUpdateApprModel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbUpdateApprModel.Location = new System.Drawing.Point(2, 2);
            this.pbUpdateApprModel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbUpdateApprModel.Name = "pbUpdateApprModel";
            this.pbUpdateApprModel.Size = new System.Drawing.Size(205, 37);
            this.pbUpdateApprModel.TabIndex = 5;
            this.pbUpdateApprModel.Text = "Обновить аппр.модель";
            this.pbUpdateApprModel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbUpdateApprModel.UseVisualStyleBackColor = true;
            this.pbUpdateApprModel.Click += new System.EventHandler(this.pbUpdateApprModel_Click);
            // 
            // nudErrLimit
            // 
            this.nudErrLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudErrLimit.DecimalPlaces = 1;
            this.nudErrLimit.Location = new System.Drawing.Point(667, 31);
            this.nudErrLimit.Name = "nudErrLimit";
            this.nudErrLimit.Size = new System.Drawing.Size(47, 22);
            this.nudErrLimit.TabIndex = 8;
            this.nudErrLimit.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudErrLimit.ValueChanged += new System.EventHandler(this.nudErrLimit_ValueChanged);
            // 
            // lblErrLimit
            // 
            this.lblErrLimit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblErrLimit.Location = new System.Drawing.Point(420, 28);
            this.lblErrLimit.Name = "lblErrLimit";
            this.lblErrLimit.Size = new System.Drawing.Size(241, 23);
            this.lblErrLimit.TabIndex = 9;
            this.lblErrLimit.Text = "Допустимая погрешность:";
            this.lblErrLimit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblErrLimitPercent
            // 
            this.lblErrLimitPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblErrLimitPercent.Location = new System.Drawing.Point(711, 31);
            this.lblErrLimitPercent.Name = "lblErrLimitPercent";
            this.lblErrLimitPercent.Size = new System.Drawing.Size(22, 23);
            this.lblErrLimitPercent.TabIndex = 10;
            this.lblErrLimitPercent.Text = "%";
            this.lblErrLimitPercent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chbxShowLastPoint
            // 
            this.chbxShowLastPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbxShowLastPoint.Checked = true;
            this.chbxShowLastPoint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxShowLastPoint.Location = new System.Drawing.Point(6, 485);
            this.chbxShowLastPoint.Name = "chbxShowLastPoint";
            this.chbxShowLastPoint.Size = new System.Drawing.Size(321, 28);
            this.chbxShowLastPoint.TabIndex = 1106;
            this.chbxShowLastPoint.Text = "Показывать текущее обращение";
            this.chbxShowLastPoint.UseVisualStyleBackColor = true;
            this.chbxShowLastPoint.CheckedChanged += new System.EventHandler(this.chbxShowLastPoint_CheckedChanged);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pbAutoUpdate);
            this.pnlButtons.Controls.Add(this.pbUpdateApprModel);
            this.pnlButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(397, 44);
            this.pnlButtons.TabIndex = 1107;
            // 
            // dlgApproximationCompare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(735, 512);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.chbxShowLastPoint);
            this.Controls.Add(this.nudErrLimit);
            this.Controls.Add(this.lblErrLimitPercent);
            this.Controls.Add(this.lblErrLimit);
            this.Controls.Add(this.cmbApprDataShowType);
            this.Controls.Add(this.dgParams);
            this.Controls.Add(this.lblApprModelInfo);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "dlgApproximationСompare";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Сравнение аппроксимации с реальным расчетом";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgApproximationCompare_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudErrLimit)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.DataGridView dgParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam3;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam4;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParam5;
        private System.Windows.Forms.ComboBox cmbApprDataShowType;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button pbUpdateApprModel;
        private System.Windows.Forms.Label lblApprModelInfo;
        private System.Windows.Forms.Button pbAutoUpdate;
        private System.Windows.Forms.NumericUpDown nudErrLimit;
        private System.Windows.Forms.Label lblErrLimit;
        private System.Windows.Forms.Label lblErrLimitPercent;
        private System.Windows.Forms.CheckBox chbxShowLastPoint;
        private System.Windows.Forms.Panel pnlButtons;
    }
}
