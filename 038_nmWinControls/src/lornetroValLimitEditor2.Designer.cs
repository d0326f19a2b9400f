namespace nmWinControls
{
    partial class lornetroValLimitEditor2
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.dfVal = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // dfVal
            // 
            this.dfVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dfVal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dfVal.Location = new System.Drawing.Point(0, 0);
            this.dfVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.dfVal.Name = "dfVal";
            this.dfVal.Size = new System.Drawing.Size(126, 15);
            this.dfVal.TabIndex = 0;
            this.dfVal.Text = "0";
            this.dfVal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.dfVal.TextChanged += new System.EventHandler(this.dfVal_TextChanged);
            // 
            // lornetroValLimitEditor2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.dfVal);
            this.Name = "lornetroValLimitEditor2";
            this.Size = new System.Drawing.Size(130, 16);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox dfVal;
    }
}
