namespace nmWinControls
{
    partial class lornetroNumberUpDownCtl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(lornetroNumberUpDownCtl));
            this.pnlNud = new System.Windows.Forms.Panel();
            this.dfNudText = new System.Windows.Forms.TextBox();
            this.pbNudPlus = new System.Windows.Forms.Button();
            this.pbNudMinus = new System.Windows.Forms.Button();
            this.pnlNud.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlNud
            // 
            this.pnlNud.Controls.Add(this.dfNudText);
            this.pnlNud.Controls.Add(this.pbNudPlus);
            this.pnlNud.Controls.Add(this.pbNudMinus);
            this.pnlNud.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlNud.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pnlNud.Location = new System.Drawing.Point(0, 0);
            this.pnlNud.Name = "pnlNud";
            this.pnlNud.Size = new System.Drawing.Size(80, 24);
            this.pnlNud.TabIndex = 2;
            // 
            // dfNudText
            // 
            this.dfNudText.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dfNudText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dfNudText.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dfNudText.Location = new System.Drawing.Point(24, 3);
            this.dfNudText.Name = "dfNudText";
            this.dfNudText.Size = new System.Drawing.Size(32, 17);
            this.dfNudText.TabIndex = 2;
            this.dfNudText.Text = "64";
            this.dfNudText.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.dfNudText.WordWrap = false;
            this.dfNudText.TextChanged += new System.EventHandler(this.dfNudText_TextChanged);
            // 
            // pbNudPlus
            // 
            this.pbNudPlus.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbNudPlus.FlatAppearance.BorderSize = 0;
            this.pbNudPlus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbNudPlus.Image = ((System.Drawing.Image)(resources.GetObject("pbNudPlus.Image")));
            this.pbNudPlus.Location = new System.Drawing.Point(56, 0);
            this.pbNudPlus.Name = "pbNudPlus";
            this.pbNudPlus.Size = new System.Drawing.Size(24, 24);
            this.pbNudPlus.TabIndex = 1;
            this.pbNudPlus.Click += new System.EventHandler(this.pbNudPlus_Click);
            this.pbNudPlus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbNud_MouseDown);
            this.pbNudPlus.MouseLeave += new System.EventHandler(this.pbNud_MouseLeave);
            this.pbNudPlus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbNud_MouseUp);
            // 
            // pbNudMinus
            // 
            this.pbNudMinus.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbNudMinus.FlatAppearance.BorderSize = 0;
            this.pbNudMinus.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbNudMinus.Image = ((System.Drawing.Image)(resources.GetObject("pbNudMinus.Image")));
            this.pbNudMinus.Location = new System.Drawing.Point(0, 0);
            this.pbNudMinus.Name = "pbNudMinus";
            this.pbNudMinus.Size = new System.Drawing.Size(24, 24);
            this.pbNudMinus.TabIndex = 0;
            this.pbNudMinus.Click += new System.EventHandler(this.pbNudMinus_Click);
            this.pbNudMinus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbNud_MouseDown);
            this.pbNudMinus.MouseLeave += new System.EventHandler(this.pbNud_MouseLeave);
            this.pbNudMinus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pbNud_MouseUp);
            // 
            // lornetroNumberUpDownCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlNud);
            this.Name = "lornetroNumberUpDownCtl";
            this.Size = new System.Drawing.Size(80, 24);
            this.pnlNud.ResumeLayout(false);
            this.pnlNud.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlNud;
        private System.Windows.Forms.TextBox dfNudText;
        private System.Windows.Forms.Button pbNudPlus;
        private System.Windows.Forms.Button pbNudMinus;
    }
}
