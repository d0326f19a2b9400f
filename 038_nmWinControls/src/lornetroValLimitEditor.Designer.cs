namespace nmWinControls
{
    partial class lornetroValLimitEditor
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
            this.nudValue = new System.Windows.Forms.NumericUpDown();
            this.dfReadOnlyVal = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
            this.SuspendLayout();
            // 
            // nudValue
            // 
            this.nudValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.nudValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nudValue.Location = new System.Drawing.Point(0, 0);
            this.nudValue.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.nudValue.Name = "nudValue";
            this.nudValue.Size = new System.Drawing.Size(133, 18);
            this.nudValue.TabIndex = 3;
            this.nudValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudValue.ValueChanged += new System.EventHandler(this.nudValue_ValueChanged);
            // 
            // dfReadOnlyVal
            // 
            this.dfReadOnlyVal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dfReadOnlyVal.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dfReadOnlyVal.Location = new System.Drawing.Point(0, 0);
            this.dfReadOnlyVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.dfReadOnlyVal.Multiline = true;
            this.dfReadOnlyVal.Name = "dfReadOnlyVal";
            this.dfReadOnlyVal.ReadOnly = true;
            this.dfReadOnlyVal.Size = new System.Drawing.Size(129, 20);
            this.dfReadOnlyVal.TabIndex = 4;
            this.dfReadOnlyVal.TabStop = false;
            this.dfReadOnlyVal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lornetroValLimitEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.nudValue);
            this.Controls.Add(this.dfReadOnlyVal);
            this.Name = "lornetroValLimitEditor";
            this.Size = new System.Drawing.Size(133, 20);
            ((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.NumericUpDown nudValue;
        private System.Windows.Forms.TextBox dfReadOnlyVal;
    }
}
