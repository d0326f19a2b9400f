namespace nmProjSettings
{
	partial class nmTransferLinkEditor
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
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.dgvSrc = new nmWinControls.lornetroDataGridView();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.pnlDraw = new System.Windows.Forms.Panel();
			this.dgvDst = new nmWinControls.lornetroDataGridView();
			this.colSrcModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSrcItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSrcID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colSrcImage = new System.Windows.Forms.DataGridViewImageColumn();
			this.colDstImage = new System.Windows.Forms.DataGridViewImageColumn();
			this.colDstID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDstItem = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colDstModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvSrc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDst)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.splitContainer1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(721, 676);
			this.panel1.TabIndex = 6;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.dgvSrc);
			this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer1.Size = new System.Drawing.Size(721, 676);
			this.splitContainer1.SplitterDistance = 267;
			this.splitContainer1.TabIndex = 3;
			// 
			// dgvSrc
			// 
			this.dgvSrc.AllowUserToAddRows = false;
			this.dgvSrc.AllowUserToDeleteRows = false;
			this.dgvSrc.AllowUserToResizeRows = false;
			this.dgvSrc.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvSrc.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvSrc.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colSrcModel,
			this.colSrcItem,
			this.colSrcID,
			this.colSrcImage});
			this.dgvSrc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvSrc.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvSrc.GridColor = System.Drawing.SystemColors.Control;
			this.dgvSrc.Location = new System.Drawing.Point(0, 0);
			this.dgvSrc.MultiSelect = false;
			this.dgvSrc.Name = "dgvSrc";
			this.dgvSrc.ReadOnly = true;
			this.dgvSrc.RowHeadersVisible = false;
			this.dgvSrc.RowHeadersWidth = 51;
			this.dgvSrc.RowTemplate.Height = 24;
			this.dgvSrc.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvSrc.Size = new System.Drawing.Size(267, 676);
			this.dgvSrc.TabIndex = 0;
			this.dgvSrc.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvSrc_CellEnter);
			this.dgvSrc.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgvSrc_Scroll);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Panel1.Controls.Add(this.pnlDraw);
			this.splitContainer2.Panel2.Controls.Add(this.dgvDst);
			this.splitContainer2.Size = new System.Drawing.Size(450, 676);
			this.splitContainer2.SplitterDistance = 184;
			this.splitContainer2.TabIndex = 3;
			// 
			// pnlDraw
			// 
			this.pnlDraw.BackColor = System.Drawing.Color.White;
			this.pnlDraw.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDraw.Location = new System.Drawing.Point(0, 0);
			this.pnlDraw.MinimumSize = new System.Drawing.Size(20, 50);
			this.pnlDraw.Name = "pnlDraw";
			this.pnlDraw.Size = new System.Drawing.Size(184, 676);
			this.pnlDraw.TabIndex = 2;
			this.pnlDraw.SizeChanged += new System.EventHandler(this.pnlDraw_SizeChanged);
			this.pnlDraw.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlDraw_Paint);
			this.pnlDraw.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlDraw_MouseDown);
			this.pnlDraw.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlDraw_MouseMove);
			// 
			// dgvDst
			// 
			this.dgvDst.AllowUserToAddRows = false;
			this.dgvDst.AllowUserToDeleteRows = false;
			this.dgvDst.AllowUserToResizeRows = false;
			this.dgvDst.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dgvDst.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDst.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colDstImage,
			this.colDstID,
			this.colDstItem,
			this.colDstModel});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvDst.DefaultCellStyle = dataGridViewCellStyle1;
			this.dgvDst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgvDst.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvDst.GridColor = System.Drawing.SystemColors.Control;
			this.dgvDst.Location = new System.Drawing.Point(0, 0);
			this.dgvDst.MultiSelect = false;
			this.dgvDst.Name = "dgvDst";
			this.dgvDst.ReadOnly = true;
			this.dgvDst.RowHeadersVisible = false;
			this.dgvDst.RowHeadersWidth = 51;
			this.dgvDst.RowTemplate.Height = 24;
			this.dgvDst.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvDst.Size = new System.Drawing.Size(262, 676);
			this.dgvDst.TabIndex = 1;
			this.dgvDst.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dgvDst_Scroll);
			// 
			// colSrcModel
			// 
			this.colSrcModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colSrcModel.HeaderText = "Модель";
			this.colSrcModel.MinimumWidth = 6;
			this.colSrcModel.Name = "colSrcModel";
			this.colSrcModel.ReadOnly = true;
			// 
			// colSrcItem
			// 
			this.colSrcItem.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colSrcItem.HeaderText = "Источник";
			this.colSrcItem.MinimumWidth = 6;
			this.colSrcItem.Name = "colSrcItem";
			this.colSrcItem.ReadOnly = true;
			// 
			// colSrcID
			// 
			this.colSrcID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colSrcID.HeaderText = "ID";
			this.colSrcID.MinimumWidth = 6;
			this.colSrcID.Name = "colSrcID";
			this.colSrcID.ReadOnly = true;
			this.colSrcID.Width = 50;
			// 
			// colSrcImage
			// 
			this.colSrcImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colSrcImage.HeaderText = "";
			this.colSrcImage.MinimumWidth = 6;
			this.colSrcImage.Name = "colSrcImage";
			this.colSrcImage.ReadOnly = true;
			this.colSrcImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.colSrcImage.Width = 6;
			// 
			// colDstImage
			// 
			this.colDstImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colDstImage.HeaderText = "";
			this.colDstImage.MinimumWidth = 6;
			this.colDstImage.Name = "colDstImage";
			this.colDstImage.ReadOnly = true;
			this.colDstImage.Width = 6;
			// 
			// colDstID
			// 
			this.colDstID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colDstID.HeaderText = "ID";
			this.colDstID.MinimumWidth = 6;
			this.colDstID.Name = "colDstID";
			this.colDstID.ReadOnly = true;
			this.colDstID.Width = 50;
			// 
			// colDstItem
			// 
			this.colDstItem.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colDstItem.HeaderText = "Приемник";
			this.colDstItem.MinimumWidth = 6;
			this.colDstItem.Name = "colDstItem";
			this.colDstItem.ReadOnly = true;
			// 
			// colDstModel
			// 
			this.colDstModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colDstModel.HeaderText = "Модель";
			this.colDstModel.MinimumWidth = 6;
			this.colDstModel.Name = "colDstModel";
			this.colDstModel.ReadOnly = true;
			// 
			// nmTransferLinkEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Name = "nmTransferLinkEditor";
			this.Size = new System.Drawing.Size(721, 676);
			this.panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvSrc)).EndInit();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvDst)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel pnlDraw;
		private System.Windows.Forms.DataGridView dgvSrc;
		private System.Windows.Forms.DataGridView dgvDst;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSrcModel;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSrcItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn colSrcID;
		private System.Windows.Forms.DataGridViewImageColumn colSrcImage;
		private System.Windows.Forms.DataGridViewImageColumn colDstImage;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDstID;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDstItem;
		private System.Windows.Forms.DataGridViewTextBoxColumn colDstModel;
	}
}
