namespace nmProjInfo
{
    partial class dlgParetoListBuildProgress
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
            this.pbCancel = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Location = new System.Drawing.Point(169, 139);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(73, 23);
            this.pbCancel.TabIndex = 0;
            this.pbCancel.Text = "Cancel";
            this.pbCancel.UseVisualStyleBackColor = true;
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 100);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(392, 23);
            this.progressBar.Step = 1;
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 1;
            // 
            // lblInfo2
            // 
            this.lblInfo2.Location = new System.Drawing.Point(12, 43);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(392, 31);
            this.lblInfo2.TabIndex = 2;
            this.lblInfo2.Text = "Пожалуйста, подождите, пересчет может занять несколько минут...";
            this.lblInfo2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblProgress
            // 
            this.lblProgress.Location = new System.Drawing.Point(12, 74);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(392, 23);
            this.lblProgress.TabIndex = 3;
            this.lblProgress.Text = "0 ... 0";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblInfo1
            // 
            this.lblInfo1.Location = new System.Drawing.Point(9, -1);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(395, 44);
            this.lblInfo1.TabIndex = 4;
            this.lblInfo1.Text = "Файл со списком точек Парето не найден. Рекомендуется сохранить проект после завершения этого диалога.";
            this.lblInfo1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dlgParetoListBuildProgress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(414, 197);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo1);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.lblInfo2);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.pbCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgParetoListBuildProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Первичное построение множества Парето";
            this.Shown += new System.EventHandler(this.dlgParetoListBuildProgress_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Label lblInfo1;
    }
}
