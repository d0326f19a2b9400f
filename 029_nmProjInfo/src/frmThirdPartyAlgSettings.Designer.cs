namespace nmProjInfo
{
    partial class frmThirdPartyAlgSettings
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
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.AlgSettings = new nmThirdPartyAlgSettings();
            this.lblHelp = new System.Windows.Forms.Label();
            this.linkLabel = new nmWinControls.lornetroLinkLabel();
            this.pbApply = new System.Windows.Forms.Button();
            this.pbSetDefault = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.Location = new System.Drawing.Point(261, 503);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(100, 28);
            this.pbOk.TabIndex = 1;
            this.pbOk.Text = "Ok";
            this.pbOk.UseVisualStyleBackColor = true;
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(369, 503);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(100, 28);
            this.pbCancel.TabIndex = 2;
            this.pbCancel.Text = "Отменить";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // AlgSettings
            // 
            this.AlgSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.AlgSettings.CurrentAlgorithm = null;
            this.AlgSettings.HeaderDescription = null;
            this.AlgSettings.HeaderText = "Заголовок";
            this.AlgSettings.HeaderVisible = false;
            this.AlgSettings.Location = new System.Drawing.Point(16, 6);
            this.AlgSettings.Margin = new System.Windows.Forms.Padding(5);
            this.AlgSettings.Name = "AlgSettings";
            this.AlgSettings.PropertyDescFieldHeight = 67;
            this.AlgSettings.Size = new System.Drawing.Size(453, 484);
            this.AlgSettings.TabIndex = 0;
            this.AlgSettings.ToolbarVisible = true;
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new System.Drawing.Point(115, 11);
            this.lblHelp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new System.Drawing.Size(41, 17);
            this.lblHelp.TabIndex = 3;
            this.lblHelp.Text = "Help:";
            this.lblHelp.Visible = false;
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Location = new System.Drawing.Point(194, 11);
            this.linkLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(72, 17);
            this.linkLabel.TabIndex = 4;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "linkLabel1";
            this.linkLabel.Visible = false;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // pbApply
            // 
            this.pbApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbApply.Location = new System.Drawing.Point(155, 503);
            this.pbApply.Margin = new System.Windows.Forms.Padding(4);
            this.pbApply.Name = "pbApply";
            this.pbApply.Size = new System.Drawing.Size(100, 28);
            this.pbApply.TabIndex = 5;
            this.pbApply.Text = "Apply";
            this.pbApply.UseVisualStyleBackColor = true;
            this.pbApply.Visible = false;
            this.pbApply.Click += new System.EventHandler(this.pbApply_Click);
            // 
            // pbSetDefault
            // 
            this.pbSetDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbSetDefault.Location = new System.Drawing.Point(16, 503);
            this.pbSetDefault.Margin = new System.Windows.Forms.Padding(4);
            this.pbSetDefault.Name = "pbSetDefault";
            this.pbSetDefault.Size = new System.Drawing.Size(131, 28);
            this.pbSetDefault.TabIndex = 6;
            this.pbSetDefault.Text = "По умолчанию";
            this.pbSetDefault.UseVisualStyleBackColor = true;
            this.pbSetDefault.Visible = false;
            this.pbSetDefault.Click += new System.EventHandler(this.pbSetDefault_Click);
            // 
            // frmThirdPartyAlgSettings
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(481, 546);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.pbSetDefault);
            this.Controls.Add(this.pbApply);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.AlgSettings);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmThirdPartyAlgSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки алгоритма";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private nmThirdPartyAlgSettings AlgSettings;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Label lblHelp;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.Button pbApply;
        private System.Windows.Forms.Button pbSetDefault;
    }
}
