namespace nmParamStudies
{
	partial class lornetroFullFactorialCtl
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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			this.dgvParamValDesc = new nmWinControls.lornetroDataGridView();
			this.clNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clRandomValueMode = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.clLowerValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clUpperValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clStep = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clPointNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clValuesSample = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.dgvParamValDesc)).BeginInit();
			this.SuspendLayout();
			// 
			// dgvParamValDesc
			// 
			this.dgvParamValDesc.AllowUserToAddRows = false;
			this.dgvParamValDesc.AllowUserToDeleteRows = false;
			this.dgvParamValDesc.AllowUserToOrderColumns = true;
			this.dgvParamValDesc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvParamValDesc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.clNumber,
			this.clName,
			this.clModel,
			this.clRandomValueMode,
			this.clLowerValue,
			this.clUpperValue,
			this.clStep,
			this.clPointNumber,
			this.clValuesSample});
			this.dgvParamValDesc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvParamValDesc.Location = new System.Drawing.Point(0, 0);
			this.dgvParamValDesc.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.dgvParamValDesc.Name = "dgvParamValDesc";
			this.dgvParamValDesc.RowHeadersVisible = false;
			this.dgvParamValDesc.RowHeadersWidth = 24;
			this.dgvParamValDesc.RowTemplate.Height = 28;
			this.dgvParamValDesc.Size = new System.Drawing.Size(867, 218);
			this.dgvParamValDesc.TabIndex = 1;
			this.dgvParamValDesc.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvParamValDesc_CellFormatting);
			this.dgvParamValDesc.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvParamValDesc_CellValidating);
			this.dgvParamValDesc.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvParamValDesc_CellValueChanged);
			this.dgvParamValDesc.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvParamValDesc_CurrentCellDirtyStateChanged);
			// 
			// clNumber
			// 
			this.clNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.clNumber.DefaultCellStyle = dataGridViewCellStyle1;
			this.clNumber.Frozen = true;
			this.clNumber.HeaderText = "№";
			this.clNumber.MinimumWidth = 6;
			this.clNumber.Name = "clNumber";
			this.clNumber.ReadOnly = true;
			this.clNumber.Width = 51;
			// 
			// clName
			// 
			this.clName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.clName.DefaultCellStyle = dataGridViewCellStyle2;
			this.clName.Frozen = true;
			this.clName.HeaderText = "Имя";
			this.clName.MinimumWidth = 6;
			this.clName.Name = "clName";
			this.clName.ReadOnly = true;
			this.clName.Width = 120;
			// 
			// clModel
			// 
			this.clModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.clModel.DefaultCellStyle = dataGridViewCellStyle3;
			this.clModel.Frozen = true;
			this.clModel.HeaderText = "Модель";
			this.clModel.MinimumWidth = 6;
			this.clModel.Name = "clModel";
			this.clModel.ReadOnly = true;
			this.clModel.Width = 120;
			// 
			// clRandomValueMode
			// 
			this.clRandomValueMode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.clRandomValueMode.Frozen = true;
			this.clRandomValueMode.HeaderText = "Произвольные значения";
			this.clRandomValueMode.MinimumWidth = 6;
			this.clRandomValueMode.Name = "clRandomValueMode";
			this.clRandomValueMode.Width = 90;
			// 
			// clLowerValue
			// 
			dataGridViewCellStyle4.Format = "N6";
			dataGridViewCellStyle4.NullValue = null;
			this.clLowerValue.DefaultCellStyle = dataGridViewCellStyle4;
			this.clLowerValue.HeaderText = "Начальное значение";
			this.clLowerValue.MinimumWidth = 6;
			this.clLowerValue.Name = "clLowerValue";
			this.clLowerValue.Width = 82;
			// 
			// clUpperValue
			// 
			this.clUpperValue.HeaderText = "Конечное значение";
			this.clUpperValue.MinimumWidth = 6;
			this.clUpperValue.Name = "clUpperValue";
			this.clUpperValue.Width = 82;
			// 
			// clStep
			// 
			this.clStep.HeaderText = "Шаг";
			this.clStep.MinimumWidth = 6;
			this.clStep.Name = "clStep";
			this.clStep.Width = 81;
			// 
			// clPointNumber
			// 
			this.clPointNumber.HeaderText = "Кол-во точек";
			this.clPointNumber.MinimumWidth = 6;
			this.clPointNumber.Name = "clPointNumber";
			this.clPointNumber.Width = 82;
			// 
			// clValuesSample
			// 
			this.clValuesSample.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.clValuesSample.DefaultCellStyle = dataGridViewCellStyle5;
			this.clValuesSample.HeaderText = "Значения";
			this.clValuesSample.MinimumWidth = 6;
			this.clValuesSample.Name = "clValuesSample";
			this.clValuesSample.ReadOnly = true;
			this.clValuesSample.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// lornetroFullFactorialCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dgvParamValDesc);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "lornetroFullFactorialCtl";
			this.Size = new System.Drawing.Size(867, 218);
			((System.ComponentModel.ISupportInitialize)(this.dgvParamValDesc)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView dgvParamValDesc;
		private System.Windows.Forms.DataGridViewTextBoxColumn clNumber;
		private System.Windows.Forms.DataGridViewTextBoxColumn clName;
		private System.Windows.Forms.DataGridViewTextBoxColumn clModel;
		private System.Windows.Forms.DataGridViewCheckBoxColumn clRandomValueMode;
		private System.Windows.Forms.DataGridViewTextBoxColumn clLowerValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn clUpperValue;
		private System.Windows.Forms.DataGridViewTextBoxColumn clStep;
		private System.Windows.Forms.DataGridViewTextBoxColumn clPointNumber;
		private System.Windows.Forms.DataGridViewTextBoxColumn clValuesSample;
	}
}
