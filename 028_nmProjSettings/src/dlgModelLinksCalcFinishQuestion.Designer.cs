namespace nmProjSettings
{
	partial class dlgModelLinksCalcFinishQuestion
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
            this.lblInfo = new System.Windows.Forms.Label();
            this.pbOk = new System.Windows.Forms.Button();
            this.cbxToParametricStudio = new System.Windows.Forms.CheckBox();
            this.cbxToCurTaskInitPoints = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(12, 18);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(338, 17);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Если нужно сохранить результаты, отметьте, где:";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(281, 106);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 26);
            this.pbOk.TabIndex = 20;
            this.pbOk.Text = "OK";
            // 
            // cbxToParametricStudio
            // 
            this.cbxToParametricStudio.AutoSize = true;
            this.cbxToParametricStudio.Location = new System.Drawing.Point(15, 43);
            this.cbxToParametricStudio.Name = "cbxToParametricStudio";
            this.cbxToParametricStudio.Size = new System.Drawing.Size(245, 21);
            this.cbxToParametricStudio.TabIndex = 21;
            this.cbxToParametricStudio.Text = "параметрические исследования";
            this.cbxToParametricStudio.UseVisualStyleBackColor = true;
            // 
            // cbxToCurTaskInitPoints
            // 
            this.cbxToCurTaskInitPoints.AutoSize = true;
            this.cbxToCurTaskInitPoints.Location = new System.Drawing.Point(15, 70);
            this.cbxToCurTaskInitPoints.Name = "cbxToCurTaskInitPoints";
            this.cbxToCurTaskInitPoints.Size = new System.Drawing.Size(256, 21);
            this.cbxToCurTaskInitPoints.TabIndex = 22;
            this.cbxToCurTaskInitPoints.Text = "начальные точки текущей задачи";
            this.cbxToCurTaskInitPoints.UseVisualStyleBackColor = true;
            // 
            // dlgModelLinksCalcFinishQuestion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 144);
            this.ControlBox = false;
            this.Controls.Add(this.cbxToCurTaskInitPoints);
            this.Controls.Add(this.cbxToParametricStudio);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.lblInfo);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgModelLinksCalcFinishQuestion";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Расчет завершен успешно";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.CheckBox cbxToParametricStudio;
        private System.Windows.Forms.CheckBox cbxToCurTaskInitPoints;

		#endregion
	}
}
