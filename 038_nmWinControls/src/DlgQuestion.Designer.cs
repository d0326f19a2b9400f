namespace nmWinControls
{
    partial class dlgQuestion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lblMain = new System.Windows.Forms.Label();
            this.rbYes = new System.Windows.Forms.RadioButton();
            this.rbNo = new System.Windows.Forms.RadioButton();
            this.picQuestion = new System.Windows.Forms.PictureBox();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picQuestion)).BeginInit();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(318, 13);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(87, 27);
            this.pbCancel.TabIndex = 6;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.Location = new System.Drawing.Point(213, 13);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(86, 27);
            this.pbOk.TabIndex = 5;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.SystemColors.Control;
            this.pnlBottom.Controls.Add(this.pbOk);
            this.pnlBottom.Controls.Add(this.pbCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 144);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(417, 52);
            this.pnlBottom.TabIndex = 8;
            // 
            // lblMain
            // 
            this.lblMain.AutoSize = true;
            this.lblMain.Location = new System.Drawing.Point(75, 14);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new System.Drawing.Size(191, 17);
            this.lblMain.TabIndex = 9;
            this.lblMain.Text = "Основной текст сообщения";
            this.lblMain.Resize += new System.EventHandler(this.Text_Resize);
            // 
            // rbYes
            // 
            this.rbYes.AutoSize = true;
            this.rbYes.Checked = true;
            this.rbYes.Location = new System.Drawing.Point(100, 48);
            this.rbYes.Name = "rbYes";
            this.rbYes.Size = new System.Drawing.Size(124, 21);
            this.rbYes.TabIndex = 10;
            this.rbYes.TabStop = true;
            this.rbYes.Text = "Ответить \"Да\"";
            this.rbYes.UseVisualStyleBackColor = true;
            this.rbYes.Resize += new System.EventHandler(this.Text_Resize);
            // 
            // rbNo
            // 
            this.rbNo.AutoSize = true;
            this.rbNo.Location = new System.Drawing.Point(100, 85);
            this.rbNo.Name = "rbNo";
            this.rbNo.Size = new System.Drawing.Size(130, 21);
            this.rbNo.TabIndex = 11;
            this.rbNo.Text = "Ответить \"Нет\"";
            this.rbNo.UseVisualStyleBackColor = true;
            this.rbNo.Resize += new System.EventHandler(this.Text_Resize);
            // 
            // picQuestion
            // 
            this.picQuestion.Image = global::nmWinControls.Properties.Resources.Question;
            this.picQuestion.Location = new System.Drawing.Point(28, 56);
            this.picQuestion.Name = "picQuestion";
            this.picQuestion.Size = new System.Drawing.Size(42, 43);
            this.picQuestion.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picQuestion.TabIndex = 7;
            this.picQuestion.TabStop = false;
            // 
            // dlgQuestion
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(417, 196);
            this.Controls.Add(this.rbYes);
            this.Controls.Add(this.lblMain);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.picQuestion);
            this.Controls.Add(this.rbNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgQuestion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LORNETRO. Approximation";
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picQuestion)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.PictureBox picQuestion;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Label lblMain;
        private System.Windows.Forms.RadioButton rbYes;
        private System.Windows.Forms.RadioButton rbNo;
    }
}
