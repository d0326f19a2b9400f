namespace nmProjInfo
{
    partial class nmThirdPartyAlgSettings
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
            this.pnlPropDesc = new System.Windows.Forms.Panel();
            this.lblPropDesc = new System.Windows.Forms.TextBox();
            this.lblPropName = new System.Windows.Forms.Label();
            this.splitterMain = new System.Windows.Forms.Splitter();
            this.nudEditor = new System.Windows.Forms.NumericUpDown();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.AlgPropGrid = new iosoPropertyGridCls();
            this.pnlPropDesc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEditor)).BeginInit();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPropDesc
            // 
            this.pnlPropDesc.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPropDesc.Controls.Add(this.lblPropDesc);
            this.pnlPropDesc.Controls.Add(this.lblPropName);
            this.pnlPropDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPropDesc.Location = new System.Drawing.Point(0, 369);
            this.pnlPropDesc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlPropDesc.Name = "pnlPropDesc";
            this.pnlPropDesc.Size = new System.Drawing.Size(435, 67);
            this.pnlPropDesc.TabIndex = 1;
            // 
            // lblPropDesc
            // 
            this.lblPropDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPropDesc.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblPropDesc.Location = new System.Drawing.Point(6, 28);
            this.lblPropDesc.Multiline = true;
            this.lblPropDesc.Name = "lblPropDesc";
            this.lblPropDesc.ReadOnly = true;
            this.lblPropDesc.Size = new System.Drawing.Size(422, 32);
            this.lblPropDesc.TabIndex = 1;
            this.lblPropDesc.Text = "Property description\r\n";
            // 
            // lblPropName
            // 
            this.lblPropName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPropName.AutoEllipsis = true;
            this.lblPropName.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblPropName.Location = new System.Drawing.Point(0, 0);
            this.lblPropName.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblPropName.Name = "lblPropName";
            this.lblPropName.Padding = new System.Windows.Forms.Padding(3, 2, 0, 0);
            this.lblPropName.Size = new System.Drawing.Size(431, 23);
            this.lblPropName.TabIndex = 0;
            this.lblPropName.Text = "Property Name";
            // 
            // splitterMain
            // 
            this.splitterMain.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splitterMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterMain.Location = new System.Drawing.Point(0, 365);
            this.splitterMain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.splitterMain.Name = "splitterMain";
            this.splitterMain.Size = new System.Drawing.Size(435, 4);
            this.splitterMain.TabIndex = 2;
            this.splitterMain.TabStop = false;
            // 
            // nudEditor
            // 
            this.nudEditor.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.nudEditor.Location = new System.Drawing.Point(273, 65);
            this.nudEditor.Margin = new System.Windows.Forms.Padding(0);
            this.nudEditor.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.nudEditor.Name = "nudEditor";
            this.nudEditor.Size = new System.Drawing.Size(160, 18);
            this.nudEditor.TabIndex = 3;
            this.nudEditor.Visible = false;
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblHeader);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(435, 24);
            this.pnlTop.TabIndex = 4;
            this.pnlTop.Visible = false;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoEllipsis = true;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(435, 24);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Заголовок";
            this.lblHeader.Click += new System.EventHandler(this.lblHeader_Click);
            // 
            // AlgPropGrid
            // 
            this.AlgPropGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AlgPropGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.AlgPropGrid.HelpVisible = false;
            this.AlgPropGrid.Location = new System.Drawing.Point(0, 24);
            this.AlgPropGrid.Margin = new System.Windows.Forms.Padding(4);
            this.AlgPropGrid.Name = "AlgPropGrid";
            this.AlgPropGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.AlgPropGrid.Size = new System.Drawing.Size(435, 412);
            this.AlgPropGrid.TabIndex = 0;
            this.AlgPropGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.AlgPropGrid_PropertyValueChanged);
            this.AlgPropGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.AlgPropGrid_SelectedGridItemChanged);
            this.AlgPropGrid.Enter += new System.EventHandler(this.AlgPropGrid_Enter);
            this.AlgPropGrid.Resize += new System.EventHandler(this.AlgPropGrid_Resize);
            // 
            // nmThirdPartyAlgSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nudEditor);
            this.Controls.Add(this.splitterMain);
            this.Controls.Add(this.pnlPropDesc);
            this.Controls.Add(this.AlgPropGrid);
            this.Controls.Add(this.pnlTop);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmThirdPartyAlgSettings";
            this.Size = new System.Drawing.Size(435, 436);
            this.VisibleChanged += new System.EventHandler(this.nmThirdPartyAlgSettings_VisibleChanged);
            this.pnlPropDesc.ResumeLayout(false);
            this.pnlPropDesc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEditor)).EndInit();
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private iosoPropertyGridCls AlgPropGrid;
        private System.Windows.Forms.Panel pnlPropDesc;
        private System.Windows.Forms.Splitter splitterMain;
        private System.Windows.Forms.Label lblPropName;
        private System.Windows.Forms.NumericUpDown nudEditor;
        private System.Windows.Forms.TextBox lblPropDesc;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblHeader;
    }
}
