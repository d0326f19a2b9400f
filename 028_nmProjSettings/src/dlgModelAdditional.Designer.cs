namespace nmProjSettings
{
	partial class dlgModelAdditional
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.NumericUpDown nudDelay;
		private System.Windows.Forms.CheckBox chbDelay;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblSeconds;
        private System.Windows.Forms.Label lblTermModel;
        private System.Windows.Forms.Label lblDelay;
        private System.Windows.Forms.Label lblMode;
        private System.Windows.Forms.Label lblPreMode;
        private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

        /// <summary>
		/// Designer generated code
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.nudDelay = new System.Windows.Forms.NumericUpDown();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.chbDelay = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblPreMode = new System.Windows.Forms.Label();
			this.lblMode = new System.Windows.Forms.Label();
			this.lblTermModel = new System.Windows.Forms.Label();
			this.lblDelay = new System.Windows.Forms.Label();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.gbDividerType = new System.Windows.Forms.GroupBox();
            this.cbDividerFormatType = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbDividerType.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(373, 276);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 26);
            this.pbCancel.TabIndex = 9;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(277, 276);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 26);
            this.pbOk.TabIndex = 8;
            this.pbOk.Text = "OK";
            // 
            // nudDelay
            // 
            this.nudDelay.DecimalPlaces = 1;
            this.nudDelay.Location = new System.Drawing.Point(29, 102);
            this.nudDelay.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.Size = new System.Drawing.Size(77, 22);
            this.nudDelay.TabIndex = 19;
            this.nudDelay.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblSeconds
            // 
            this.lblSeconds.Location = new System.Drawing.Point(115, 102);
            this.lblSeconds.Name = "lblSeconds";
            this.lblSeconds.Size = new System.Drawing.Size(106, 27);
            this.lblSeconds.TabIndex = 18;
            this.lblSeconds.Text = "секунд";
            this.lblSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbDelay
            // 
            this.chbDelay.Location = new System.Drawing.Point(10, 46);
            this.chbDelay.Name = "chbDelay";
            this.chbDelay.Size = new System.Drawing.Size(432, 46);
            this.chbDelay.TabIndex = 17;
            this.chbDelay.Text = "Не ждать завершения работы модели. Считывать выходные файлы после их формировани" +
    "я с задержкой:";
            this.chbDelay.CheckedChanged += new System.EventHandler(this.chbDelay_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblPreMode);
            this.groupBox1.Controls.Add(this.lblMode);
            this.groupBox1.Controls.Add(this.lblTermModel);
            this.groupBox1.Controls.Add(this.lblSeconds);
            this.groupBox1.Controls.Add(this.chbDelay);
            this.groupBox1.Controls.Add(this.lblDelay);
            this.groupBox1.Controls.Add(this.nudDelay);
            this.groupBox1.Location = new System.Drawing.Point(10, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(451, 166);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Выходные файлы модели:";
            // 
            // lblPreMode
            // 
            this.lblPreMode.Location = new System.Drawing.Point(10, 18);
            this.lblPreMode.Name = "lblPreMode";
            this.lblPreMode.Size = new System.Drawing.Size(144, 28);
            this.lblPreMode.TabIndex = 22;
            this.lblPreMode.Text = "Тип запуска модели: ";
            this.lblPreMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMode
            // 
            this.lblMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblMode.Location = new System.Drawing.Point(154, 18);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(288, 28);
            this.lblMode.TabIndex = 21;
            this.lblMode.Text = "\"Здесь должен быть режим\".";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTermModel
            // 
            this.lblTermModel.Enabled = false;
            this.lblTermModel.Location = new System.Drawing.Point(29, 129);
            this.lblTermModel.Name = "lblTermModel";
            this.lblTermModel.Size = new System.Drawing.Size(307, 27);
            this.lblTermModel.TabIndex = 20;
            this.lblTermModel.Text = "и прерывать работу модели";
            this.lblTermModel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDelay
            // 
            this.lblDelay.Location = new System.Drawing.Point(10, 46);
            this.lblDelay.Name = "lblDelay";
            this.lblDelay.Size = new System.Drawing.Size(403, 46);
            this.lblDelay.TabIndex = 16;
            this.lblDelay.Text = "Не ждать завершения работы модели. Считывать выходные файлы после их формировани" +
    "я с задержкой:";
            this.lblDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // gbDividerType
            // 
            this.gbDividerType.Controls.Add(this.cbDividerFormatType);
            this.gbDividerType.Location = new System.Drawing.Point(10, 181);
            this.gbDividerType.Name = "gbDividerType";
            this.gbDividerType.Size = new System.Drawing.Size(451, 70);
            this.gbDividerType.TabIndex = 21;
            this.gbDividerType.TabStop = false;
            this.gbDividerType.Text = "Формат разделителя целой и дробной части";
            // 
            // cbDividerFormatType
            // 
            this.cbDividerFormatType.FormattingEnabled = true;
            this.cbDividerFormatType.Location = new System.Drawing.Point(10, 32);
            this.cbDividerFormatType.Name = "cbDividerFormatType";
            this.cbDividerFormatType.Size = new System.Drawing.Size(284, 24);
            this.cbDividerFormatType.TabIndex = 0;
            // 
            // dlgModelAdditional
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(475, 314);
            this.Controls.Add(this.gbDividerType);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgModelAdditional";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Дополнительные параметры";
            ((System.ComponentModel.ISupportInitialize)(this.nudDelay)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.gbDividerType.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
		private System.Windows.Forms.ComboBox cbDividerFormatType;
        private System.Windows.Forms.GroupBox gbDividerType;
    }
}
