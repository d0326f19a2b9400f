namespace SIGMAlicServer
{
    partial class dlgStatistics
    {
        /// <summary>
        /// Контейнер компонентов формы.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.DataGridView dgStat;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage pageGraph;
        private System.Windows.Forms.TabPage pageTable;
        private System.Windows.Forms.Label lblLicenseFilter;
        private System.Windows.Forms.ComboBox cmbLicenseFilter;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActionTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLicID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAction;
        private System.Windows.Forms.DataGridViewTextBoxColumn colActionProblem;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComputer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUser;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLicFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAdditional;

        /// <summary>
        /// Освобождает используемые ресурсы.
        /// </summary>
        /// <param name="disposing"><c>true</c>, если управляемые ресурсы должны быть освобождены.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Создает и настраивает элементы управления формы.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgStat = new System.Windows.Forms.DataGridView();
            this.colNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActionTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLicID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colActionProblem = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComputer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUser = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLicFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAdditional = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.pageGraph = new System.Windows.Forms.TabPage();
            this.graph = new LicStatGraphCtl();
            this.pageTable = new System.Windows.Forms.TabPage();
            this.lblLicenseFilter = new System.Windows.Forms.Label();
            this.cmbLicenseFilter = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgStat)).BeginInit();
            this.tabMain.SuspendLayout();
            this.pageGraph.SuspendLayout();
            this.pageTable.SuspendLayout();
            this.SuspendLayout();
            //
            // dgStat
            //
            this.dgStat.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.dgStat.AllowUserToAddRows = false;
            this.dgStat.AllowUserToDeleteRows = false;
            this.dgStat.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgStat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgStat.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgStat.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgStat.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgStat.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
                this.colNumber,
                this.colActionTime,
                this.colLicID,
                this.colAction,
                this.colActionProblem,
                this.colComputer,
                this.colUser,
                this.colLicFile,
                this.colAdditional});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgStat.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgStat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgStat.EnableHeadersVisualStyles = false;
            this.dgStat.GridColor = System.Drawing.Color.FromArgb(198, 198, 198);
            this.dgStat.Location = new System.Drawing.Point(3, 3);
            this.dgStat.Name = "dgStat";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgStat.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgStat.RowHeadersVisible = false;
            this.dgStat.RowHeadersWidth = 24;
            this.dgStat.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgStat.Size = new System.Drawing.Size(865, 440);
            this.dgStat.TabIndex = 33;
            //
            // colNumber
            //
            this.colNumber.Frozen = true;
            this.colNumber.HeaderText = "№";
            this.colNumber.MinimumWidth = 6;
            this.colNumber.Name = "colNumber";
            this.colNumber.ReadOnly = true;
            this.colNumber.Width = 47;
            //
            // colActionTime
            //
            this.colActionTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.colActionTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.colActionTime.HeaderText = "Action Time";
            this.colActionTime.MinimumWidth = 6;
            this.colActionTime.Name = "colActionTime";
            this.colActionTime.ReadOnly = true;
            this.colActionTime.Width = 109;
            //
            // colLicID
            //
            this.colLicID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.colLicID.DefaultCellStyle = dataGridViewCellStyle5;
            this.colLicID.HeaderText = "License ID";
            this.colLicID.MinimumWidth = 6;
            this.colLicID.Name = "colLicID";
            this.colLicID.ReadOnly = true;
            this.colLicID.Visible = false;
            this.colLicID.Width = 125;
            //
            // colAction
            //
            this.colAction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.colAction.DefaultCellStyle = dataGridViewCellStyle6;
            this.colAction.HeaderText = "Action";
            this.colAction.MinimumWidth = 6;
            this.colAction.Name = "colAction";
            this.colAction.ReadOnly = true;
            this.colAction.Width = 76;
            //
            // colActionProblem
            //
            this.colActionProblem.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colActionProblem.HeaderText = "Problem";
            this.colActionProblem.MinimumWidth = 6;
            this.colActionProblem.Name = "colActionProblem";
            this.colActionProblem.Width = 88;
            //
            // colComputer
            //
            this.colComputer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colComputer.HeaderText = "Computer(Port)";
            this.colComputer.MinimumWidth = 6;
            this.colComputer.Name = "colComputer";
            this.colComputer.ReadOnly = true;
            this.colComputer.Width = 132;
            //
            // colUser
            //
            this.colUser.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.colUser.DefaultCellStyle = dataGridViewCellStyle7;
            this.colUser.HeaderText = "User";
            this.colUser.MinimumWidth = 6;
            this.colUser.Name = "colUser";
            this.colUser.ReadOnly = true;
            this.colUser.Width = 65;
            //
            // colLicFile
            //
            this.colLicFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colLicFile.HeaderText = "License File";
            this.colLicFile.MinimumWidth = 6;
            this.colLicFile.Name = "colLicFile";
            this.colLicFile.ReadOnly = true;
            this.colLicFile.Width = 105;
            //
            // colAdditional
            //
            this.colAdditional.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colAdditional.HeaderText = "AdditionalInfo";
            this.colAdditional.MinimumWidth = 6;
            this.colAdditional.Name = "colAdditional";
            this.colAdditional.ReadOnly = true;
            this.colAdditional.Width = 123;
            //
            // tabMain
            //
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.pageGraph);
            this.tabMain.Controls.Add(this.pageTable);
            this.tabMain.Location = new System.Drawing.Point(0, 28);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(879, 475);
            this.tabMain.TabIndex = 34;
            //
            // pageGraph
            //
            this.pageGraph.Controls.Add(this.graph);
            this.pageGraph.Location = new System.Drawing.Point(4, 25);
            this.pageGraph.Name = "pageGraph";
            this.pageGraph.Padding = new System.Windows.Forms.Padding(3);
            this.pageGraph.Size = new System.Drawing.Size(871, 446);
            this.pageGraph.TabIndex = 0;
            this.pageGraph.Text = "Ghart";
            this.pageGraph.UseVisualStyleBackColor = true;
            //
            // graph
            //
            this.graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.graph.Location = new System.Drawing.Point(3, 3);
            this.graph.Name = "graph";
            this.graph.Size = new System.Drawing.Size(865, 440);
            this.graph.TabIndex = 0;
            //
            // pageTable
            //
            this.pageTable.Controls.Add(this.dgStat);
            this.pageTable.Location = new System.Drawing.Point(4, 25);
            this.pageTable.Name = "pageTable";
            this.pageTable.Padding = new System.Windows.Forms.Padding(3);
            this.pageTable.Size = new System.Drawing.Size(871, 446);
            this.pageTable.TabIndex = 1;
            this.pageTable.Text = "Table";
            this.pageTable.UseVisualStyleBackColor = true;
            //
            // lblLicenseFilter
            //
            this.lblLicenseFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLicenseFilter.AutoSize = true;
            this.lblLicenseFilter.Location = new System.Drawing.Point(629, 8);
            this.lblLicenseFilter.Name = "lblLicenseFilter";
            this.lblLicenseFilter.Size = new System.Drawing.Size(43, 17);
            this.lblLicenseFilter.TabIndex = 38;
            this.lblLicenseFilter.Text = "Filter:";
            //
            // cmbLicenseFilter
            //
            this.cmbLicenseFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLicenseFilter.BackColor = System.Drawing.Color.White;
            this.cmbLicenseFilter.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbLicenseFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLicenseFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.cmbLicenseFilter.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.cmbLicenseFilter.FormattingEnabled = true;
            this.cmbLicenseFilter.IntegralHeight = false;
            this.cmbLicenseFilter.ItemHeight = 17;
            this.cmbLicenseFilter.Items.AddRange(new object[] {
                "All used licenses",
                "Оnly existing licenses"});
            this.cmbLicenseFilter.Location = new System.Drawing.Point(678, 5);
            this.cmbLicenseFilter.Name = "cmbLicenseFilter";
            this.cmbLicenseFilter.Size = new System.Drawing.Size(197, 23);
            this.cmbLicenseFilter.TabIndex = 37;
            this.cmbLicenseFilter.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbLicenseFilter_DrawItem);
            this.cmbLicenseFilter.SelectedIndexChanged += new System.EventHandler(this.cmbLicenseFilter_SelectedIndexChanged);
            //
            // dlgStatistics
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(882, 503);
            this.Controls.Add(this.lblLicenseFilter);
            this.Controls.Add(this.cmbLicenseFilter);
            this.Controls.Add(this.tabMain);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(900, 550);
            this.Name = "dlgStatistics";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Licence Usage Statistics";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgStatistics_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgStat)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.pageGraph.ResumeLayout(false);
            this.pageTable.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
