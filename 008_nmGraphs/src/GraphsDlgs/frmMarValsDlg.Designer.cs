using System.Windows.Forms;

namespace nmGraphs.GraphsDlgs
{
    partial class frmMarValsDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button pbOk;
        private Button pbCancel;
        private DataGridView dgvMarkParams;
        private DataGridViewTextBoxColumn cParamName;
        private DataGridViewTextBoxColumn clValues;
        private CheckBox cbToAllTaskGraph;
        private Button pbFromDefaultVal;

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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.dgvMarkParams = new nmWinControls.lornetroDataGridView();
            this.cParamName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clValues = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cbToAllTaskGraph = new System.Windows.Forms.CheckBox();
            this.pbFromDefaultVal = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarkParams)).BeginInit();
            this.SuspendLayout();
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(466, 412);
            this.pbOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(100, 28);
            this.pbOk.TabIndex = 1;
            this.pbOk.Text = "Ok";
            this.pbOk.UseVisualStyleBackColor = true;
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(574, 412);
            this.pbCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(100, 28);
            this.pbCancel.TabIndex = 2;
            this.pbCancel.Text = "Cancel";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // dgvMarkParams
            // 
            this.dgvMarkParams.AllowUserToAddRows = false;
            this.dgvMarkParams.AllowUserToDeleteRows = false;
            this.dgvMarkParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvMarkParams.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMarkParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMarkParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cParamName,
            this.clValues});
            this.dgvMarkParams.Location = new System.Drawing.Point(16, 15);
            this.dgvMarkParams.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dgvMarkParams.Name = "dgvMarkParams";
            this.dgvMarkParams.RowHeadersWidth = 51;
            this.dgvMarkParams.RowTemplate.Height = 28;
            this.dgvMarkParams.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvMarkParams.Size = new System.Drawing.Size(656, 390);
            this.dgvMarkParams.TabIndex = 3;
            this.dgvMarkParams.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMarkParams_CellEndEdit);
            // 
            // cParamName
            // 
            this.cParamName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224))))); ;
            this.cParamName.DefaultCellStyle = dataGridViewCellStyle1;
            this.cParamName.Frozen = true;
            this.cParamName.HeaderText = "Параметр";
            this.cParamName.MinimumWidth = 6;
            this.cParamName.Name = "cParamName";
            this.cParamName.ReadOnly = true;
            this.cParamName.Width = 103;
            // 
            // clValues
            // 
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Black;
            this.clValues.DefaultCellStyle = dataGridViewCellStyle2;
            this.clValues.HeaderText = "Значение";
            this.clValues.MinimumWidth = 6;
            this.clValues.Name = "clValues";
            this.clValues.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // cbToAllTaskGraph
            // 
            this.cbToAllTaskGraph.AutoSize = true;
            this.cbToAllTaskGraph.Checked = true;
            this.cbToAllTaskGraph.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbToAllTaskGraph.Location = new System.Drawing.Point(16, 417);
            this.cbToAllTaskGraph.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbToAllTaskGraph.Name = "cbToAllTaskGraph";
            this.cbToAllTaskGraph.Size = new System.Drawing.Size(206, 21);
            this.cbToAllTaskGraph.TabIndex = 4;
            this.cbToAllTaskGraph.Text = "Для всех графиков задачи";
            this.cbToAllTaskGraph.UseVisualStyleBackColor = true;
            // 
            // pbFromDefaultVal
            // 
            this.pbFromDefaultVal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pbFromDefaultVal.Location = new System.Drawing.Point(266, 412);
            this.pbFromDefaultVal.Margin = new System.Windows.Forms.Padding(4);
            this.pbFromDefaultVal.Name = "pbFromDefaultVal";
            this.pbFromDefaultVal.Size = new System.Drawing.Size(192, 28);
            this.pbFromDefaultVal.TabIndex = 5;
            this.pbFromDefaultVal.Text = "Из начальных значений";
            this.pbFromDefaultVal.UseVisualStyleBackColor = true;
            this.pbFromDefaultVal.Click += new System.EventHandler(this.pbFromDefaultVal_Click);
            // 
            // frmMarValsDlg
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(691, 449);
            this.Controls.Add(this.pbFromDefaultVal);
            this.Controls.Add(this.cbToAllTaskGraph);
            this.Controls.Add(this.dgvMarkParams);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMarValsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Значения метки";
            ((System.ComponentModel.ISupportInitialize)(this.dgvMarkParams)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
