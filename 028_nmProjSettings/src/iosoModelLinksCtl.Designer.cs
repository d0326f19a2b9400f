namespace nmProjSettings
{
	partial class iosoModelLinksCtl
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
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iosoModelLinksCtl));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.pnlDrawLeft = new System.Windows.Forms.Panel();
			this.splitterLeft = new System.Windows.Forms.Splitter();
			this.dgvLeft = new nmWinControls.lornetroDataGridView();
			this.colLeftModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLeftSrc = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colLeftID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.modelDataTable = new nmProjSettings.iosoModelDataTableCtl();
			this.pnlDrawRight = new System.Windows.Forms.Panel();
			this.splitterRight = new System.Windows.Forms.Splitter();
			this.dgvRight = new nmWinControls.lornetroDataGridView();
			this.colRightID = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRightDst = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colRightModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuTriangle = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.pbCopy = new System.Windows.Forms.Button();
			this.pbMode = new System.Windows.Forms.Button();
			this.pbSort = new System.Windows.Forms.Button();
			this.mniLinkDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mniLinkProperties = new System.Windows.Forms.ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvLeft)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvRight)).BeginInit();
			this.contextMenuTriangle.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.pnlDrawLeft);
			this.splitContainer.Panel1.Controls.Add(this.splitterLeft);
			this.splitContainer.Panel1.Controls.Add(this.dgvLeft);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.splitContainer2);
			this.splitContainer.Size = new System.Drawing.Size(1097, 561);
			this.splitContainer.SplitterDistance = 377;
			this.splitContainer.TabIndex = 4;
			// 
			// pnlDrawLeft
			// 
			this.pnlDrawLeft.BackColor = System.Drawing.Color.White;
			this.pnlDrawLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDrawLeft.Location = new System.Drawing.Point(184, 0);
			this.pnlDrawLeft.MinimumSize = new System.Drawing.Size(20, 50);
			this.pnlDrawLeft.Name = "pnlDrawLeft";
			this.pnlDrawLeft.Size = new System.Drawing.Size(193, 561);
			this.pnlDrawLeft.TabIndex = 2;
			this.pnlDrawLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlsDraw_Paint);
			this.pnlDrawLeft.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlsDraw_MouseClick);
			this.pnlDrawLeft.MouseLeave += new System.EventHandler(this.pnlsDraw_MouseLeave);
			this.pnlDrawLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlsDraw_MouseMove);
			this.pnlDrawLeft.Resize += new System.EventHandler(this.pnlsDraw_Resize);
			// 
			// splitterLeft
			// 
			this.splitterLeft.Location = new System.Drawing.Point(180, 0);
			this.splitterLeft.Name = "splitterLeft";
			this.splitterLeft.Size = new System.Drawing.Size(4, 561);
			this.splitterLeft.TabIndex = 0;
			this.splitterLeft.TabStop = false;
			// 
			// dgvLeft
			// 
			this.dgvLeft.AllowUserToAddRows = false;
			this.dgvLeft.AllowUserToDeleteRows = false;
			this.dgvLeft.AllowUserToResizeRows = false;
			this.dgvLeft.BackgroundColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvLeft.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.dgvLeft.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvLeft.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colLeftModel,
			this.colLeftSrc,
			this.colLeftID});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvLeft.DefaultCellStyle = dataGridViewCellStyle2;
			this.dgvLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.dgvLeft.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvLeft.EnableHeadersVisualStyles = false;
			this.dgvLeft.GridColor = System.Drawing.SystemColors.Control;
			this.dgvLeft.Location = new System.Drawing.Point(0, 0);
			this.dgvLeft.MultiSelect = false;
			this.dgvLeft.Name = "dgvLeft";
			this.dgvLeft.ReadOnly = true;
			this.dgvLeft.RowHeadersVisible = false;
			this.dgvLeft.RowHeadersWidth = 51;
			this.dgvLeft.RowTemplate.Height = 20;
			this.dgvLeft.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvLeft.Size = new System.Drawing.Size(180, 561);
			this.dgvLeft.TabIndex = 0;
			this.dgvLeft.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grids_CellClick);
			this.dgvLeft.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grids_Scroll);
			// 
			// colLeftModel
			// 
			this.colLeftModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colLeftModel.HeaderText = "Модель";
			this.colLeftModel.MinimumWidth = 6;
			this.colLeftModel.Name = "colLeftModel";
			this.colLeftModel.ReadOnly = true;
			this.colLeftModel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colLeftModel.Visible = false;
			// 
			// colLeftSrc
			// 
			this.colLeftSrc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colLeftSrc.HeaderText = "Источник";
			this.colLeftSrc.MinimumWidth = 6;
			this.colLeftSrc.Name = "colLeftSrc";
			this.colLeftSrc.ReadOnly = true;
			this.colLeftSrc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// colLeftID
			// 
			this.colLeftID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colLeftID.HeaderText = "ID";
			this.colLeftID.MinimumWidth = 6;
			this.colLeftID.Name = "colLeftID";
			this.colLeftID.ReadOnly = true;
			this.colLeftID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colLeftID.Width = 27;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(0, 0);
			this.splitContainer2.Name = "splitContainer2";
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.pbCopy);
			this.splitContainer2.Panel1.Controls.Add(this.pbMode);
			this.splitContainer2.Panel1.Controls.Add(this.pbSort);
			this.splitContainer2.Panel1.Controls.Add(this.modelDataTable);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.pnlDrawRight);
			this.splitContainer2.Panel2.Controls.Add(this.splitterRight);
			this.splitContainer2.Panel2.Controls.Add(this.dgvRight);
			this.splitContainer2.Size = new System.Drawing.Size(716, 561);
			this.splitContainer2.SplitterDistance = 335;
			this.splitContainer2.TabIndex = 3;
			// 
			// modelDataTable
			// 
			this.modelDataTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.modelDataTable.CaptionBackColor = System.Drawing.Color.FromArgb(62, 114, 161);
			this.modelDataTable.CurrentItemId = 0U;
			this.modelDataTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.modelDataTable.HiddenItems = ((System.Collections.Generic.HashSet<uint>)(resources.GetObject("modelDataTable.HiddenItems")));
			this.modelDataTable.LeftHeaderOffset = 26;
			this.modelDataTable.Location = new System.Drawing.Point(0, 0);
			this.modelDataTable.Name = "modelDataTable";
			this.modelDataTable.NodeBackColor = System.Drawing.Color.FromArgb(62, 114, 161);
			this.modelDataTable.ProjInfo = null;
			this.modelDataTable.ReadOnlyTransfers = false;
			this.modelDataTable.ReadOnlyValues = false;
			this.modelDataTable.ShowCaption = true;
			this.modelDataTable.ShowConditionedItemsOnly = false;
			this.modelDataTable.ShowConditions = false;
			this.modelDataTable.ShowCurrentTaskParamInfo = false;
			this.modelDataTable.ShowModels = false;
			this.modelDataTable.ShowNode = true;
			this.modelDataTable.ShowSynthetics = false;
			this.modelDataTable.ShowTools = false;
			this.modelDataTable.Size = new System.Drawing.Size(335, 561);
			this.modelDataTable.TabIndex = 3;
			this.modelDataTable.ShowSafeFilesButtonPressed += new System.EventHandler(this.modelDataTable_ShowSafeFilesButtonPressed);
			this.modelDataTable.ShowTransferFilesButtonPressed += new System.EventHandler(this.modelDataTable_ShowTransferFilesButtonPressed);
			this.modelDataTable.LinkCreated += new nmProjSettings.iosoModelDataTableCtl.EventHandlerLinkCreated(this.modelDataTable_LinkCreated);
			this.modelDataTable.LinkRemoved += new nmProjSettings.iosoModelDataTableCtl.EventHandlerLinkRemoved(this.modelDataTable_LinkRemoved);
			this.modelDataTable.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grids_Scroll);
			this.modelDataTable.CurrentItemChanged += new nmProjSettings.iosoModelDataTableCtl.EventHandlerCurrentItemChanged(this.modelDataTable_CurrentItemChanged);
			this.modelDataTable.ValueEndEdit += new nmProjSettings.iosoModelDataTableCtl.EventHandlerValueEndEdit(this.modelDataTable_ValueEndEdit);
			this.modelDataTable.ModeChangeRequired += new nmProjSettings.iosoModelDataTableCtl.EventHandlerModeChangeRequired(this.modelDataTable_ModeChangeRequired);
			// 
			// pnlDrawRight
			// 
			this.pnlDrawRight.BackColor = System.Drawing.Color.White;
			this.pnlDrawRight.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlDrawRight.Location = new System.Drawing.Point(0, 0);
			this.pnlDrawRight.MinimumSize = new System.Drawing.Size(20, 50);
			this.pnlDrawRight.Name = "pnlDrawRight";
			this.pnlDrawRight.Size = new System.Drawing.Size(193, 561);
			this.pnlDrawRight.TabIndex = 3;
			this.pnlDrawRight.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlsDraw_Paint);
			this.pnlDrawRight.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlsDraw_MouseClick);
			this.pnlDrawRight.MouseLeave += new System.EventHandler(this.pnlsDraw_MouseLeave);
			this.pnlDrawRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlsDraw_MouseMove);
			this.pnlDrawRight.Resize += new System.EventHandler(this.pnlsDraw_Resize);
			// 
			// splitterRight
			// 
			this.splitterRight.BackColor = System.Drawing.Color.White;
			this.splitterRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterRight.Location = new System.Drawing.Point(193, 0);
			this.splitterRight.Name = "splitterRight";
			this.splitterRight.Size = new System.Drawing.Size(4, 561);
			this.splitterRight.TabIndex = 0;
			this.splitterRight.TabStop = false;
			// 
			// dgvRight
			// 
			this.dgvRight.AllowUserToAddRows = false;
			this.dgvRight.AllowUserToDeleteRows = false;
			this.dgvRight.AllowUserToResizeRows = false;
			this.dgvRight.BackgroundColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.dgvRight.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.dgvRight.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvRight.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colRightID,
			this.colRightDst,
			this.colRightModel});
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.dgvRight.DefaultCellStyle = dataGridViewCellStyle4;
			this.dgvRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.dgvRight.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dgvRight.EnableHeadersVisualStyles = false;
			this.dgvRight.GridColor = System.Drawing.SystemColors.Control;
			this.dgvRight.Location = new System.Drawing.Point(197, 0);
			this.dgvRight.MultiSelect = false;
			this.dgvRight.Name = "dgvRight";
			this.dgvRight.ReadOnly = true;
			this.dgvRight.RowHeadersVisible = false;
			this.dgvRight.RowHeadersWidth = 51;
			this.dgvRight.RowTemplate.Height = 18;
			this.dgvRight.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvRight.Size = new System.Drawing.Size(180, 561);
			this.dgvRight.TabIndex = 1;
			this.dgvRight.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grids_CellClick);
			this.dgvRight.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grids_Scroll);
			// 
			// colRightID
			// 
			this.colRightID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.colRightID.HeaderText = "ID";
			this.colRightID.MinimumWidth = 6;
			this.colRightID.Name = "colRightID";
			this.colRightID.ReadOnly = true;
			this.colRightID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colRightID.Width = 27;
			// 
			// colRightDst
			// 
			this.colRightDst.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colRightDst.HeaderText = "Получатель";
			this.colRightDst.MinimumWidth = 6;
			this.colRightDst.Name = "colRightDst";
			this.colRightDst.ReadOnly = true;
			this.colRightDst.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			// 
			// colRightModel
			// 
			this.colRightModel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colRightModel.HeaderText = "Модель";
			this.colRightModel.MinimumWidth = 6;
			this.colRightModel.Name = "colRightModel";
			this.colRightModel.ReadOnly = true;
			this.colRightModel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.colRightModel.Visible = false;
			// 
			// contextMenuTriangle
			// 
			this.contextMenuTriangle.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.contextMenuTriangle.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mniLinkDelete,
			this.mniLinkProperties});
			this.contextMenuTriangle.Name = "contextMenuTriangle";
			this.contextMenuTriangle.Size = new System.Drawing.Size(198, 56);
			// 
			// pbCopy
			// 
			this.pbCopy.BackColor = System.Drawing.Color.FromArgb(62, 114, 161);
			this.pbCopy.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbCopy.FlatAppearance.BorderSize = 0;
			this.pbCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbCopy.Image = ((System.Drawing.Image)(resources.GetObject("pbCopy.Image")));
			this.pbCopy.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.pbCopy.Location = new System.Drawing.Point(1, 0);
			this.pbCopy.Name = "pbCopy";
			this.pbCopy.Size = new System.Drawing.Size(26, 23);
			this.pbCopy.TabIndex = 6;
			this.pbCopy.TabStop = false;
			this.pbCopy.Tag = "";
			this.pbCopy.UseVisualStyleBackColor = false;
			this.pbCopy.Click += new System.EventHandler(this.pbCopy_Click);
			// 
			// pbMode
			// 
			this.pbMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pbMode.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbMode.Image = global::nmProjSettings.Properties.Resources.fix_off;
			this.pbMode.Location = new System.Drawing.Point(290, 0);
			this.pbMode.Name = "pbMode";
			this.pbMode.Size = new System.Drawing.Size(23, 23);
			this.pbMode.TabIndex = 5;
			this.pbMode.TabStop = false;
			this.pbMode.Tag = "pressed";
			this.pbMode.UseVisualStyleBackColor = true;
			this.pbMode.Visible = false;
			this.pbMode.Click += new System.EventHandler(this.pbMode_Click);
			// 
			// pbSort
			// 
			this.pbSort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbSort.BackColor = System.Drawing.Color.FromArgb(62, 114, 161);
			this.pbSort.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbSort.FlatAppearance.BorderSize = 0;
			this.pbSort.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbSort.Image = global::nmProjSettings.Properties.Resources.sort_tree_v2;
			this.pbSort.Location = new System.Drawing.Point(313, 0);
			this.pbSort.Name = "pbSort";
			this.pbSort.Size = new System.Drawing.Size(22, 23);
			this.pbSort.TabIndex = 4;
			this.pbSort.TabStop = false;
			this.pbSort.Tag = "";
			this.pbSort.UseVisualStyleBackColor = false;
			this.pbSort.Click += new System.EventHandler(this.pbSort_Click);
			// 
			// mniLinkDelete
			// 
			this.mniLinkDelete.Image = global::nmProjSettings.Properties.Resources.delete;
			this.mniLinkDelete.Name = "mniLinkDelete";
			this.mniLinkDelete.Size = new System.Drawing.Size(197, 26);
			this.mniLinkDelete.Text = "Удалить связь";
			this.mniLinkDelete.Click += new System.EventHandler(this.mniLinkDelete_Click);
			// 
			// mniLinkProperties
			// 
			this.mniLinkProperties.Image = global::nmProjSettings.Properties.Resources.Properties;
			this.mniLinkProperties.Name = "mniLinkProperties";
			this.mniLinkProperties.Size = new System.Drawing.Size(197, 26);
			this.mniLinkProperties.Text = "Настроить связь";
			this.mniLinkProperties.Click += new System.EventHandler(this.mniLinkProperties_Click);
			// 
			// iosoModelLinksCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.splitContainer);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.Name = "iosoModelLinksCtl";
			this.Size = new System.Drawing.Size(1097, 561);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvLeft)).EndInit();
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvRight)).EndInit();
			this.contextMenuTriangle.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.Panel pnlDrawLeft;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private iosoModelDataTableCtl modelDataTable;
		private System.Windows.Forms.Panel pnlDrawRight;
		private System.Windows.Forms.Splitter splitterLeft;
		private System.Windows.Forms.Splitter splitterRight;
		private System.Windows.Forms.ContextMenuStrip contextMenuTriangle;
		private System.Windows.Forms.ToolStripMenuItem mniLinkDelete;
		private System.Windows.Forms.ToolStripMenuItem mniLinkProperties;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRightID;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRightDst;
		private System.Windows.Forms.DataGridViewTextBoxColumn colRightModel;
		private System.Windows.Forms.Button pbSort;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLeftModel;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLeftSrc;
		private System.Windows.Forms.DataGridViewTextBoxColumn colLeftID;
		private System.Windows.Forms.Button pbMode;
		private System.Windows.Forms.Button pbCopy;
		private nmWinControls.lornetroDataGridView dgvLeft;
		private nmWinControls.lornetroDataGridView dgvRight;
	}
}
