namespace SelteRex
{
    partial class dlgAlgToPow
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgAlgToPow));
            this.dfFormula = new System.Windows.Forms.TextBox();
            this.lblC = new System.Windows.Forms.Label();
            this.lblS = new System.Windows.Forms.Label();
            this.nudC = new System.Windows.Forms.NumericUpDown();
            this.nudS = new System.Windows.Forms.NumericUpDown();
            this.nudRoundTo = new System.Windows.Forms.NumericUpDown();
            this.nudPower = new System.Windows.Forms.NumericUpDown();
            this.lblPower = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmbRoundTo = new System.Windows.Forms.ComboBox();
            this.cmbOutParams = new System.Windows.Forms.ComboBox();
            this.lblOutParams = new System.Windows.Forms.Label();
            this.pbAuto = new System.Windows.Forms.Button();
            this.lblN = new System.Windows.Forms.Label();
            this.gbxAdjustment = new System.Windows.Forms.GroupBox();
            this.pbDrop = new System.Windows.Forms.Button();
            this.pnlFormula = new System.Windows.Forms.Panel();
            this.lblWarning = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbFormulaManually = new System.Windows.Forms.Button();
            this.pbRecalculate = new System.Windows.Forms.Button();
            this.pbCopyToClipboard = new System.Windows.Forms.Button();
            this.lblFormula = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRoundTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPower)).BeginInit();
            this.gbxAdjustment.SuspendLayout();
            this.pnlFormula.SuspendLayout();
            this.SuspendLayout();
            // 
            // dfFormula
            // 
            this.dfFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dfFormula.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dfFormula.Location = new System.Drawing.Point(45, 0);
            this.dfFormula.Multiline = true;
            this.dfFormula.Name = "dfFormula";
            this.dfFormula.ReadOnly = true;
            this.dfFormula.Size = new System.Drawing.Size(677, 113);
            this.dfFormula.TabIndex = 2;
            // 
            // lblC
            // 
            this.lblC.AutoSize = true;
            this.lblC.Location = new System.Drawing.Point(16, 62);
            this.lblC.Name = "lblC";
            this.lblC.Size = new System.Drawing.Size(70, 17);
            this.lblC.TabIndex = 3;
            this.lblC.Text = "C (offset):";
            // 
            // lblS
            // 
            this.lblS.AutoSize = true;
            this.lblS.Location = new System.Drawing.Point(16, 87);
            this.lblS.Name = "lblS";
            this.lblS.Size = new System.Drawing.Size(68, 17);
            this.lblS.TabIndex = 4;
            this.lblS.Text = "S (scale):";
            // 
            // nudC
            // 
            this.nudC.DecimalPlaces = 3;
            this.nudC.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudC.Location = new System.Drawing.Point(110, 59);
            this.nudC.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudC.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.nudC.Name = "nudC";
            this.nudC.Size = new System.Drawing.Size(78, 22);
            this.nudC.TabIndex = 5;
            this.nudC.ValueChanged += new System.EventHandler(this.nuds_ValueChanged);
            // 
            // nudS
            // 
            this.nudS.DecimalPlaces = 3;
            this.nudS.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudS.Location = new System.Drawing.Point(110, 87);
            this.nudS.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudS.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.nudS.Name = "nudS";
            this.nudS.Size = new System.Drawing.Size(78, 22);
            this.nudS.TabIndex = 6;
            this.nudS.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudS.ValueChanged += new System.EventHandler(this.nuds_ValueChanged);
            // 
            // nudRoundTo
            // 
            this.nudRoundTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.nudRoundTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudRoundTo.Location = new System.Drawing.Point(444, 30);
            this.nudRoundTo.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudRoundTo.Name = "nudRoundTo";
            this.nudRoundTo.Size = new System.Drawing.Size(42, 22);
            this.nudRoundTo.TabIndex = 10;
            this.nudRoundTo.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudRoundTo.ValueChanged += new System.EventHandler(this.nuds_ValueChanged);
            // 
            // nudPower
            // 
            this.nudPower.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.nudPower.Location = new System.Drawing.Point(173, 48);
            this.nudPower.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.nudPower.Name = "nudPower";
            this.nudPower.Size = new System.Drawing.Size(52, 22);
            this.nudPower.TabIndex = 12;
            this.nudPower.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.nudPower.ValueChanged += new System.EventHandler(this.nudPower_ValueChanged);
            // 
            // lblPower
            // 
            this.lblPower.AutoSize = true;
            this.lblPower.Location = new System.Drawing.Point(12, 50);
            this.lblPower.Name = "lblPower";
            this.lblPower.Size = new System.Drawing.Size(67, 17);
            this.lblPower.TabIndex = 11;
            this.lblPower.Text = "Степень:";
            // 
            // cmbRoundTo
            // 
            this.cmbRoundTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbRoundTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRoundTo.FormattingEnabled = true;
            this.cmbRoundTo.Items.AddRange(new object[] {
            "Не округлять",
            "Округлять до кол-ва десятичных знаков:",
            "Округлять до кол-ва значимых цифр:"});
            this.cmbRoundTo.Location = new System.Drawing.Point(19, 29);
            this.cmbRoundTo.Name = "cmbRoundTo";
            this.cmbRoundTo.Size = new System.Drawing.Size(419, 24);
            this.cmbRoundTo.TabIndex = 13;
            this.cmbRoundTo.SelectedIndexChanged += new System.EventHandler(this.cmbRoundTo_SelectedIndexChanged);
            // 
            // cmbOutParams
            // 
            this.cmbOutParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbOutParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOutParams.FormattingEnabled = true;
            this.cmbOutParams.Location = new System.Drawing.Point(173, 12);
            this.cmbOutParams.Name = "cmbOutParams";
            this.cmbOutParams.Size = new System.Drawing.Size(593, 24);
            this.cmbOutParams.TabIndex = 14;
            this.cmbOutParams.SelectedIndexChanged += new System.EventHandler(this.cmbOutParams_SelectedIndexChanged);
            // 
            // lblOutParams
            // 
            this.lblOutParams.AutoSize = true;
            this.lblOutParams.Location = new System.Drawing.Point(10, 15);
            this.lblOutParams.Name = "lblOutParams";
            this.lblOutParams.Size = new System.Drawing.Size(145, 17);
            this.lblOutParams.TabIndex = 15;
            this.lblOutParams.Text = "Выходной параметр:";
            // 
            // pbAuto
            // 
            this.pbAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbAuto.Location = new System.Drawing.Point(370, 96);
            this.pbAuto.Name = "pbAuto";
            this.pbAuto.Size = new System.Drawing.Size(116, 30);
            this.pbAuto.TabIndex = 16;
            this.pbAuto.Text = "Подобрать";
            this.pbAuto.UseVisualStyleBackColor = true;
            this.pbAuto.Click += new System.EventHandler(this.pbAuto_Click);
            // 
            // lblN
            // 
            this.lblN.AutoSize = true;
            this.lblN.Location = new System.Drawing.Point(143, 50);
            this.lblN.Name = "lblN";
            this.lblN.Size = new System.Drawing.Size(28, 17);
            this.lblN.TabIndex = 17;
            this.lblN.Text = "n =";
            // 
            // gbxAdjustment
            // 
            this.gbxAdjustment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxAdjustment.Controls.Add(this.pbDrop);
            this.gbxAdjustment.Controls.Add(this.pbAuto);
            this.gbxAdjustment.Controls.Add(this.cmbRoundTo);
            this.gbxAdjustment.Controls.Add(this.nudC);
            this.gbxAdjustment.Controls.Add(this.nudRoundTo);
            this.gbxAdjustment.Controls.Add(this.nudS);
            this.gbxAdjustment.Controls.Add(this.lblC);
            this.gbxAdjustment.Controls.Add(this.lblS);
            this.gbxAdjustment.Location = new System.Drawing.Point(274, 48);
            this.gbxAdjustment.Name = "gbxAdjustment";
            this.gbxAdjustment.Size = new System.Drawing.Size(492, 131);
            this.gbxAdjustment.TabIndex = 18;
            this.gbxAdjustment.TabStop = false;
            this.gbxAdjustment.Text = "Adjustment";
            // 
            // pbDrop
            // 
            this.pbDrop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDrop.Location = new System.Drawing.Point(370, 62);
            this.pbDrop.Name = "pbDrop";
            this.pbDrop.Size = new System.Drawing.Size(116, 30);
            this.pbDrop.TabIndex = 17;
            this.pbDrop.Text = "Сбросить";
            this.pbDrop.UseVisualStyleBackColor = true;
            this.pbDrop.Click += new System.EventHandler(this.pbDrop_Click);
            // 
            // pnlFormula
            // 
            this.pnlFormula.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlFormula.BackColor = System.Drawing.SystemColors.Control;
            this.pnlFormula.Controls.Add(this.lblWarning);
            this.pnlFormula.Controls.Add(this.label1);
            this.pnlFormula.Controls.Add(this.pbFormulaManually);
            this.pnlFormula.Controls.Add(this.pbRecalculate);
            this.pnlFormula.Controls.Add(this.dfFormula);
            this.pnlFormula.Controls.Add(this.pbCopyToClipboard);
            this.pnlFormula.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pnlFormula.Location = new System.Drawing.Point(12, 185);
            this.pnlFormula.Name = "pnlFormula";
            this.pnlFormula.Size = new System.Drawing.Size(754, 146);
            this.pnlFormula.TabIndex = 21;
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWarning.AutoSize = true;
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.lblWarning.ForeColor = System.Drawing.Color.Brown;
            this.lblWarning.Location = new System.Drawing.Point(12, 122);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(523, 17);
            this.lblWarning.TabIndex = 13;
            this.lblWarning.Text = "Создание исполняемой модели (.ехе)  для измененной формулы недоступно.";
            this.lblWarning.Visible = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 32);
            this.label1.TabIndex = 12;
            this.label1.Text = "y =";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pbFormulaManually
            // 
            this.pbFormulaManually.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbFormulaManually.BackgroundImage = global::SelteRex.Properties.Resources.edit;
            this.pbFormulaManually.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbFormulaManually.FlatAppearance.BorderSize = 0;
            this.pbFormulaManually.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbFormulaManually.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbFormulaManually.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbFormulaManually.Location = new System.Drawing.Point(722, 83);
            this.pbFormulaManually.Name = "pbFormulaManually";
            this.pbFormulaManually.Size = new System.Drawing.Size(30, 30);
            this.pbFormulaManually.TabIndex = 0;
            this.pbFormulaManually.TabStop = false;
            this.pbFormulaManually.Click += new System.EventHandler(this.pbFormulaManually_Click);
            // 
            // pbRecalculate
            // 
            this.pbRecalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbRecalculate.BackgroundImage = global::SelteRex.Properties.Resources.refresh;
            this.pbRecalculate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbRecalculate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbRecalculate.Enabled = false;
            this.pbRecalculate.FlatAppearance.BorderSize = 0;
            this.pbRecalculate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbRecalculate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbRecalculate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbRecalculate.Location = new System.Drawing.Point(722, 52);
            this.pbRecalculate.Name = "pbRecalculate";
            this.pbRecalculate.Size = new System.Drawing.Size(32, 32);
            this.pbRecalculate.TabIndex = 10;
            this.pbRecalculate.TabStop = false;
            this.pbRecalculate.Click += new System.EventHandler(this.pbRecalculate_Click);
            // 
            // pbCopyToClipboard
            // 
            this.pbCopyToClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCopyToClipboard.BackgroundImage = global::SelteRex.Properties.Resources.copy;
            this.pbCopyToClipboard.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbCopyToClipboard.FlatAppearance.BorderSize = 0;
            this.pbCopyToClipboard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.LightCyan;
            this.pbCopyToClipboard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Honeydew;
            this.pbCopyToClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbCopyToClipboard.Location = new System.Drawing.Point(722, 114);
            this.pbCopyToClipboard.Name = "pbCopyToClipboard";
            this.pbCopyToClipboard.Size = new System.Drawing.Size(32, 32);
            this.pbCopyToClipboard.TabIndex = 8;
            this.pbCopyToClipboard.TabStop = false;
            this.pbCopyToClipboard.Click += new System.EventHandler(this.pbCopyToClipboard_Click);
            // 
            // lblFormula
            // 
            this.lblFormula.Image = ((System.Drawing.Image)(resources.GetObject("lblFormula.Image")));
            this.lblFormula.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFormula.Location = new System.Drawing.Point(12, 100);
            this.lblFormula.Name = "lblFormula";
            this.lblFormula.Size = new System.Drawing.Size(256, 61);
            this.lblFormula.TabIndex = 7;
            // 
            // dlgAlgToPow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(778, 340);
            this.Controls.Add(this.pnlFormula);
            this.Controls.Add(this.cmbOutParams);
            this.Controls.Add(this.nudPower);
            this.Controls.Add(this.lblPower);
            this.Controls.Add(this.lblFormula);
            this.Controls.Add(this.lblOutParams);
            this.Controls.Add(this.lblN);
            this.Controls.Add(this.gbxAdjustment);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(622, 331);
            this.Name = "dlgAlgToPow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Barycentrical to Pow";
            this.Shown += new System.EventHandler(this.dlgToPow_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.nudC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRoundTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPower)).EndInit();
            this.gbxAdjustment.ResumeLayout(false);
            this.gbxAdjustment.PerformLayout();
            this.pnlFormula.ResumeLayout(false);
            this.pnlFormula.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox dfFormula;
        private System.Windows.Forms.Label lblC;
        private System.Windows.Forms.Label lblS;
        private System.Windows.Forms.NumericUpDown nudC;
        private System.Windows.Forms.NumericUpDown nudS;
        private System.Windows.Forms.Label lblFormula;
        private System.Windows.Forms.Button pbCopyToClipboard;
        private System.Windows.Forms.NumericUpDown nudRoundTo;
        private System.Windows.Forms.NumericUpDown nudPower;
        private System.Windows.Forms.Label lblPower;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ComboBox cmbRoundTo;
        private System.Windows.Forms.ComboBox cmbOutParams;
        private System.Windows.Forms.Label lblOutParams;
        private System.Windows.Forms.Button pbAuto;
        private System.Windows.Forms.Label lblN;
        private System.Windows.Forms.GroupBox gbxAdjustment;
        private System.Windows.Forms.Button pbDrop;
        private System.Windows.Forms.Panel pnlFormula;
        private System.Windows.Forms.Button pbFormulaManually;
        private System.Windows.Forms.Button pbRecalculate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblWarning;
    }
}
