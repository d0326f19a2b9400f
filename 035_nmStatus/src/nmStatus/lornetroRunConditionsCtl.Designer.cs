namespace nmStatus
{
    partial class lornetroRunConditionsCtl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cbxStartTime = new System.Windows.Forms.CheckBox();
            this.dtpStartDate = new System.Windows.Forms.DateTimePicker();
            this.rbAnd = new System.Windows.Forms.RadioButton();
            this.rbOr = new System.Windows.Forms.RadioButton();
            this.cbxEverageCpuLoad = new System.Windows.Forms.CheckBox();
            this.cmbIP = new System.Windows.Forms.ComboBox();
            this.lblEverageSeconds = new System.Windows.Forms.Label();
            this.nudEverageSeconds = new System.Windows.Forms.NumericUpDown();
            this.nudEverageSecPercent = new System.Windows.Forms.NumericUpDown();
            this.lblEverageSecMin = new System.Windows.Forms.Label();
            this.lblEverageSecPercent = new System.Windows.Forms.Label();
            this.cbxIgnoreSchedule = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.dtpStartTime = new System.Windows.Forms.DateTimePicker();
            ((System.ComponentModel.ISupportInitialize)(this.nudEverageSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEverageSecPercent)).BeginInit();
            this.SuspendLayout();
            // 
            // cbxStartTime
            // 
            this.cbxStartTime.AutoSize = true;
            this.cbxStartTime.Location = new System.Drawing.Point(0, 0);
            this.cbxStartTime.Name = "cbxStartTime";
            this.cbxStartTime.Size = new System.Drawing.Size(123, 21);
            this.cbxStartTime.TabIndex = 0;
            this.cbxStartTime.Text = "время старта:";
            this.cbxStartTime.UseVisualStyleBackColor = true;
            this.cbxStartTime.CheckedChanged += new System.EventHandler(this.cbxStartTime_CheckedChanged);
            // 
            // dtpStartDate
            // 
            this.dtpStartDate.Enabled = false;
            this.dtpStartDate.Location = new System.Drawing.Point(120, 0);
            this.dtpStartDate.MaxDate = new System.DateTime(8888, 11, 10, 0, 0, 0, 0);
            this.dtpStartDate.MinDate = new System.DateTime(2026, 11, 10, 0, 0, 0, 0);
            this.dtpStartDate.Name = "dtpStartDate";
            this.dtpStartDate.Size = new System.Drawing.Size(169, 22);
            this.dtpStartDate.TabIndex = 2;
            this.dtpStartDate.Value = new System.DateTime(2026, 11, 10, 0, 0, 0, 0);
            // 
            // rbAnd
            // 
            this.rbAnd.AutoSize = true;
            this.rbAnd.Checked = true;
            this.rbAnd.Location = new System.Drawing.Point(20, 27);
            this.rbAnd.Name = "rbAnd";
            this.rbAnd.Size = new System.Drawing.Size(37, 21);
            this.rbAnd.TabIndex = 3;
            this.rbAnd.TabStop = true;
            this.rbAnd.Text = "и";
            this.rbAnd.UseVisualStyleBackColor = true;
            // 
            // rbOr
            // 
            this.rbOr.AutoSize = true;
            this.rbOr.Location = new System.Drawing.Point(63, 27);
            this.rbOr.Name = "rbOr";
            this.rbOr.Size = new System.Drawing.Size(53, 21);
            this.rbOr.TabIndex = 4;
            this.rbOr.Text = "или";
            this.rbOr.UseVisualStyleBackColor = true;
            // 
            // cbxEverageCpuLoad
            // 
            this.cbxEverageCpuLoad.AutoSize = true;
            this.cbxEverageCpuLoad.Location = new System.Drawing.Point(0, 54);
            this.cbxEverageCpuLoad.Name = "cbxEverageCpuLoad";
            this.cbxEverageCpuLoad.Size = new System.Drawing.Size(247, 21);
            this.cbxEverageCpuLoad.TabIndex = 5;
            this.cbxEverageCpuLoad.Text = "при средней загрузке ЦП для IP:";
            this.cbxEverageCpuLoad.UseVisualStyleBackColor = true;
            this.cbxEverageCpuLoad.CheckedChanged += new System.EventHandler(this.cbxEverageCpuLoad_CheckedChanged);
            // 
            // cmbIP
            // 
            this.cmbIP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIP.Enabled = false;
            this.cmbIP.FormattingEnabled = true;
            this.cmbIP.Items.AddRange(new object[] {
            "localhost"});
            this.cmbIP.Location = new System.Drawing.Point(256, 51);
            this.cmbIP.Name = "cmbIP";
            this.cmbIP.Size = new System.Drawing.Size(166, 24);
            this.cmbIP.TabIndex = 6;
            this.cmbIP.SelectedIndexChanged += new System.EventHandler(this.cmbIP_SelectedIndexChanged);
            // 
            // lblEverageSeconds
            // 
            this.lblEverageSeconds.AutoSize = true;
            this.lblEverageSeconds.Enabled = false;
            this.lblEverageSeconds.Location = new System.Drawing.Point(20, 81);
            this.lblEverageSeconds.Name = "lblEverageSeconds";
            this.lblEverageSeconds.Size = new System.Drawing.Size(78, 17);
            this.lblEverageSeconds.TabIndex = 7;
            this.lblEverageSeconds.Text = "в течении ";
            // 
            // nudEverageSeconds
            // 
            this.nudEverageSeconds.Enabled = false;
            this.nudEverageSeconds.Location = new System.Drawing.Point(120, 80);
            this.nudEverageSeconds.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nudEverageSeconds.Name = "nudEverageSeconds";
            this.nudEverageSeconds.Size = new System.Drawing.Size(47, 22);
            this.nudEverageSeconds.TabIndex = 8;
            this.nudEverageSeconds.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // nudEverageSecPercent
            // 
            this.nudEverageSecPercent.Enabled = false;
            this.nudEverageSecPercent.Location = new System.Drawing.Point(256, 80);
            this.nudEverageSecPercent.Name = "nudEverageSecPercent";
            this.nudEverageSecPercent.Size = new System.Drawing.Size(47, 22);
            this.nudEverageSecPercent.TabIndex = 10;
            this.nudEverageSecPercent.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // lblEverageSecMin
            // 
            this.lblEverageSecMin.AutoSize = true;
            this.lblEverageSecMin.Enabled = false;
            this.lblEverageSecMin.Location = new System.Drawing.Point(173, 82);
            this.lblEverageSecMin.Name = "lblEverageSecMin";
            this.lblEverageSecMin.Size = new System.Drawing.Size(75, 17);
            this.lblEverageSecMin.TabIndex = 11;
            this.lblEverageSecMin.Text = "сек менее";
            // 
            // lblEverageSecPercent
            // 
            this.lblEverageSecPercent.AutoSize = true;
            this.lblEverageSecPercent.Enabled = false;
            this.lblEverageSecPercent.Location = new System.Drawing.Point(309, 82);
            this.lblEverageSecPercent.Name = "lblEverageSecPercent";
            this.lblEverageSecPercent.Size = new System.Drawing.Size(20, 17);
            this.lblEverageSecPercent.TabIndex = 12;
            this.lblEverageSecPercent.Text = "%";
            // 
            // cbxIgnoreSchedule
            // 
            this.cbxIgnoreSchedule.AutoSize = true;
            this.cbxIgnoreSchedule.Location = new System.Drawing.Point(0, 108);
            this.cbxIgnoreSchedule.Name = "cbxIgnoreSchedule";
            this.cbxIgnoreSchedule.Size = new System.Drawing.Size(431, 21);
            this.cbxIgnoreSchedule.TabIndex = 13;
            this.cbxIgnoreSchedule.Text = "без учета расписания доступности (права администратора)";
            this.toolTip.SetToolTip(this.cbxIgnoreSchedule, "Пользователь должен быть\r\nадминистратором на этом компьютере");
            this.cbxIgnoreSchedule.UseVisualStyleBackColor = true;
            this.cbxIgnoreSchedule.CheckedChanged += new System.EventHandler(this.cbxIgnoreSchedule_CheckedChanged);
            // 
            // dtpStartTime
            // 
            this.dtpStartTime.Enabled = false;
            this.dtpStartTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpStartTime.Location = new System.Drawing.Point(295, 0);
            this.dtpStartTime.MaxDate = new System.DateTime(2027, 1, 2, 0, 0, 0, 0);
            this.dtpStartTime.MinDate = new System.DateTime(2027, 1, 1, 0, 0, 0, 0);
            this.dtpStartTime.Name = "dtpStartTime";
            this.dtpStartTime.ShowUpDown = true;
            this.dtpStartTime.Size = new System.Drawing.Size(84, 22);
            this.dtpStartTime.TabIndex = 14;
            this.dtpStartTime.Value = new System.DateTime(2027, 1, 1, 0, 0, 0, 0);
            // 
            // lornetroRunConditionsCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtpStartTime);
            this.Controls.Add(this.cbxIgnoreSchedule);
            this.Controls.Add(this.lblEverageSecPercent);
            this.Controls.Add(this.lblEverageSecMin);
            this.Controls.Add(this.nudEverageSecPercent);
            this.Controls.Add(this.nudEverageSeconds);
            this.Controls.Add(this.lblEverageSeconds);
            this.Controls.Add(this.cmbIP);
            this.Controls.Add(this.cbxEverageCpuLoad);
            this.Controls.Add(this.rbOr);
            this.Controls.Add(this.rbAnd);
            this.Controls.Add(this.dtpStartDate);
            this.Controls.Add(this.cbxStartTime);
            this.Name = "lornetroRunConditionsCtl";
            this.Size = new System.Drawing.Size(426, 132);
            ((System.ComponentModel.ISupportInitialize)(this.nudEverageSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEverageSecPercent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbxStartTime;
        private System.Windows.Forms.DateTimePicker dtpStartDate;
        private System.Windows.Forms.RadioButton rbAnd;
        private System.Windows.Forms.RadioButton rbOr;
        private System.Windows.Forms.CheckBox cbxEverageCpuLoad;
        private System.Windows.Forms.ComboBox cmbIP;
        private System.Windows.Forms.Label lblEverageSeconds;
        private System.Windows.Forms.NumericUpDown nudEverageSeconds;
        private System.Windows.Forms.NumericUpDown nudEverageSecPercent;
        private System.Windows.Forms.Label lblEverageSecMin;
        private System.Windows.Forms.Label lblEverageSecPercent;
        private System.Windows.Forms.CheckBox cbxIgnoreSchedule;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.DateTimePicker dtpStartTime;
    }
}
