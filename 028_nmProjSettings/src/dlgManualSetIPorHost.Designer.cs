namespace nmProjSettings
{
	partial class dlgManualSetIPorHost
	{
		private System.ComponentModel.IContainer components = null;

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
            this.label3 = new System.Windows.Forms.Label();
            this.dfPortValue = new System.Windows.Forms.TextBox();
            this.dfIPorHostName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(173, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(88, 23);
            this.label3.TabIndex = 50;
            this.label3.Text = "TCP порт:";
            // 
            // dfPortValue
            // 
            this.dfPortValue.Location = new System.Drawing.Point(176, 39);
            this.dfPortValue.MaxLength = 5;
            this.dfPortValue.Name = "dfPortValue";
            this.dfPortValue.Size = new System.Drawing.Size(87, 20);
            this.dfPortValue.TabIndex = 49;
            this.dfPortValue.TextChanged += new System.EventHandler(this.dfIPorHostName_TextChanged);
            // 
            // dfIPorHostName
            // 
            this.dfIPorHostName.Location = new System.Drawing.Point(12, 39);
            this.dfIPorHostName.Name = "dfIPorHostName";
            this.dfIPorHostName.Size = new System.Drawing.Size(158, 20);
            this.dfIPorHostName.TabIndex = 45;
            this.dfIPorHostName.TextChanged += new System.EventHandler(this.dfIPorHostName_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(9, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 23);
            this.label1.TabIndex = 46;
            this.label1.Text = "IP адрес или HOST имя:";
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(176, 70);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(87, 23);
            this.pbCancel.TabIndex = 44;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Enabled = false;
            this.pbOk.Location = new System.Drawing.Point(83, 70);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(87, 23);
            this.pbOk.TabIndex = 43;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dlgManualSetIPorHost
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(275, 105);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dfPortValue);
            this.Controls.Add(this.dfIPorHostName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgManualSetIPorHost";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ручная настройка";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgManualSetIPorHost_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox dfPortValue;
        private System.Windows.Forms.TextBox dfIPorHostName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;

		#endregion
	}
}
