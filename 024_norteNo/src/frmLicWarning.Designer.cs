namespace norteNo
{
    partial class frmLicWarning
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
            this.label1 = new System.Windows.Forms.Label();
            this.lblWrnMSGDays = new System.Windows.Forms.Label();
            this.linkLabel1 = new nmWinControls.lornetroLinkLabel();
            this.pbClose = new System.Windows.Forms.Button();
            this.pbWriteMail = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(89, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(178, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "LORNETRO optimization software";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // lblWrnMSGDays
            // 
            this.lblWrnMSGDays.AutoSize = true;
            this.lblWrnMSGDays.Location = new System.Drawing.Point(13, 37);
            this.lblWrnMSGDays.Name = "lblWrnMSGDays";
            this.lblWrnMSGDays.Size = new System.Drawing.Size(35, 13);
            this.lblWrnMSGDays.TabIndex = 1;
            this.lblWrnMSGDays.Text = "label2";
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(13, 74);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(97, 13);
            this.linkLabel1.TabIndex = 3;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "www.vendor.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // pbClose
            // 
            this.pbClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbClose.Location = new System.Drawing.Point(248, 126);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(104, 23);
            this.pbClose.TabIndex = 5;
            this.pbClose.Text = "Закрыть";
            this.pbClose.UseVisualStyleBackColor = true;
            // 
            // pbWriteMail
            // 
            this.pbWriteMail.Location = new System.Drawing.Point(12, 126);
            this.pbWriteMail.Name = "pbWriteMail";
            this.pbWriteMail.Size = new System.Drawing.Size(135, 23);
            this.pbWriteMail.TabIndex = 6;
            this.pbWriteMail.Text = "Написать письмо";
            this.pbWriteMail.UseVisualStyleBackColor = true;
            this.pbWriteMail.Click += new System.EventHandler(this.pbWriteMail_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.linkLabel1);
            this.panel1.Controls.Add(this.lblWrnMSGDays);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(340, 108);
            this.panel1.TabIndex = 7;
            // 
            // frmLicWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbClose;
            this.ClientSize = new System.Drawing.Size(367, 157);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbWriteMail);
            this.Controls.Add(this.pbClose);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicWarning";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LORNETRO optimization software";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblWrnMSGDays;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Button pbClose;
        private System.Windows.Forms.Button pbWriteMail;
        private System.Windows.Forms.Panel panel1;
    }
}
