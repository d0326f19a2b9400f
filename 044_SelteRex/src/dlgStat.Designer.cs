namespace SelteRex
{
    partial class dlgStat
    {
        private System.ComponentModel.IContainer components = null;
        System.Windows.Forms.DataGridView dgMain;
        private lornetroFrequencyDiagramCtl diagramVal;
        private lornetroFrequencyDiagramCtl diagramStep;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMinVal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMaxVal;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAverageStep;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStepDeviation;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.SplitContainer splitContainerHits;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgStat));
            dgMain = new nmWinControls.lornetroDataGridView();
            colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colMinVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colMaxVal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colAverageStep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colStepDeviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            lblInfo = new System.Windows.Forms.Label();
            diagramStep = new lornetroFrequencyDiagramCtl();
            diagramVal = new lornetroFrequencyDiagramCtl();
            splitContainerHits = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)dgMain).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainerHits).BeginInit();
            splitContainerHits.Panel1.SuspendLayout();
            splitContainerHits.Panel2.SuspendLayout();
            splitContainerHits.SuspendLayout();
            SuspendLayout();
            // 
            // dgMain
            // 
            dgMain.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            dgMain.AllowUserToAddRows = false;
            dgMain.AllowUserToDeleteRows = false;
            dgMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgMain.BackgroundColor = System.Drawing.SystemColors.Window;
            dgMain.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle1.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgMain.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgMain.ColumnHeadersHeight = 48;
            dgMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { colNumber, colName, colMinVal, colMaxVal, colAverageStep, colStepDeviation });
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle2.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            dgMain.DefaultCellStyle = dataGridViewCellStyle2;
            dgMain.EnableHeadersVisualStyles = false;
            dgMain.GridColor = System.Drawing.Color.FromArgb(198, 198, 198);
            dgMain.Location = new System.Drawing.Point(11, 48);
            dgMain.Name = "dgMain";
            dgMain.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = nmSharedConst.iosoColor.BackHighlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            dgMain.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgMain.RowHeadersVisible = false;
            dgMain.RowHeadersWidth = 24;
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dgMain.RowsDefaultCellStyle = dataGridViewCellStyle4;
            dgMain.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgMain.Size = new System.Drawing.Size(531, 469);
            dgMain.TabIndex = 76;
            dgMain.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(dgMain_RowEnter);
            // 
            // colNumber
            // 
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            colNumber.DefaultCellStyle = dataGridViewCellStyle5;
            colNumber.HeaderText = "№";
            colNumber.Name = "colNumber";
            colNumber.ReadOnly = true;
            colNumber.Visible = false;
            colNumber.Width = 49;
            // 
            // colName
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(255, 255, 230);
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            colName.DefaultCellStyle = dataGridViewCellStyle6;
            colName.HeaderText = "Параметр";
            colName.Name = "colName";
            colName.ReadOnly = true;
            colName.Width = 96;
            // 
            // colMinVal
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle7.Format = "0.#################";
            colMinVal.DefaultCellStyle = dataGridViewCellStyle7;
            colMinVal.HeaderText = "Мин. знач.";
            colMinVal.Name = "colMinVal";
            colMinVal.ReadOnly = true;
            colMinVal.Width = 93;
            // 
            // colMaxVal
            // 
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle8.Format = "0.#################";
            colMaxVal.DefaultCellStyle = dataGridViewCellStyle8;
            colMaxVal.HeaderText = "Макс. знач.";
            colMaxVal.Name = "colMaxVal";
            colMaxVal.ReadOnly = true;
            colMaxVal.Width = 96;
            // 
            // colAverageStep
            // 
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle9.Format = "0.#################";
            colAverageStep.DefaultCellStyle = dataGridViewCellStyle9;
            colAverageStep.HeaderText = "Ср.шаг";
            colAverageStep.Name = "colAverageStep";
            colAverageStep.ReadOnly = true;
            colAverageStep.Width = 76;
            // 
            // colStepDeviation
            // 
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            dataGridViewCellStyle10.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle10.Format = "0.#################";
            colStepDeviation.DefaultCellStyle = dataGridViewCellStyle10;
            colStepDeviation.HeaderText = "Ср.кв. откл.шага";
            colStepDeviation.Name = "colStepDeviation";
            colStepDeviation.ReadOnly = true;
            colStepDeviation.Width = 123;
            // 
            // lblInfo
            // 
            lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            lblInfo.Location = new System.Drawing.Point(12, 12);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new System.Drawing.Size(515, 33);
            lblInfo.TabIndex = 79;
            lblInfo.Text = "Точек выбрано: XXX, всего: YYY";
            lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // diagramStep
            // 
            diagramStep.AxisXTitle = "Step size";
            diagramStep.AxisYTitle = "HIts";
            diagramStep.Dock = System.Windows.Forms.DockStyle.Fill;
            diagramStep.Location = new System.Drawing.Point(0, 0);
            diagramStep.Name = "diagramStep";
            diagramStep.Size = new System.Drawing.Size(307, 236);
            diagramStep.TabIndex = 78;
            diagramStep.UserMarkLabelFormat = "{0}";
            diagramStep.UserMarkToolTip = "";
            diagramStep.UserMarkVisible = false;
            diagramStep.UserMarkXValue = 0D;
            // 
            // diagramVal
            // 
            diagramVal.AxisXTitle = "Values";
            diagramVal.AxisYTitle = "HIts";
            diagramVal.Dock = System.Windows.Forms.DockStyle.Fill;
            diagramVal.Location = new System.Drawing.Point(0, 0);
            diagramVal.Name = "diagramVal";
            diagramVal.Size = new System.Drawing.Size(307, 229);
            diagramVal.TabIndex = 77;
            diagramVal.UserMarkLabelFormat = "{0}";
            diagramVal.UserMarkToolTip = "";
            diagramVal.UserMarkVisible = false;
            diagramVal.UserMarkXValue = 0D;
            // 
            // splitContainerHits
            // 
            splitContainerHits.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            splitContainerHits.Location = new System.Drawing.Point(548, 48);
            splitContainerHits.Name = "splitContainerHits";
            splitContainerHits.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHits.Panel1
            // 
            splitContainerHits.Panel1.Controls.Add(diagramVal);
            // 
            // splitContainerHits.Panel2
            // 
            splitContainerHits.Panel2.Controls.Add(diagramStep);
            splitContainerHits.Size = new System.Drawing.Size(307, 469);
            splitContainerHits.SplitterDistance = 229;
            splitContainerHits.TabIndex = 80;
            // 
            // dlgStat
            // 
            AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            BackColor = System.Drawing.SystemColors.Window;
            ClientSize = new System.Drawing.Size(867, 529);
            Controls.Add(splitContainerHits);
            Controls.Add(lblInfo);
            Controls.Add(dgMain);
            ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(438, 300);
            Name = "dlgStat";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Статистика";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(dlgStat_FormClosing);
            ((System.ComponentModel.ISupportInitialize)dgMain).EndInit();
            splitContainerHits.Panel1.ResumeLayout(false);
            splitContainerHits.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainerHits).EndInit();
            splitContainerHits.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
