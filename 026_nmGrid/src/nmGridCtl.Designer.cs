using System;
using System.Collections.Generic;
using System.Windows.Forms;
using nmShared;
using MSFlexGridLib; //MSHFlexGrid
namespace nmGrid
{
    public partial class nmGridCtl : System.Windows.Forms.UserControl
    {

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlGrdParent = new System.Windows.Forms.Panel();
            this.pnlGrd = new System.Windows.Forms.Panel();
            this.grdMain = new nmGrid.nmFastGridCtl();
            this.pnlLblParent = new System.Windows.Forms.Panel();
            this.pbAddRow = new System.Windows.Forms.Button();
            this.pbDeleteRow = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.pbDoSpecFunc = new System.Windows.Forms.Button();
            this.mnuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniGridSortAsc = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridSortDesc = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mniGridWidthMore = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridWidthLess = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mniGridHeightMore = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridHeightLess = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mniGridCutRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridCopyRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridPasteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridAddRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridDeleteRow = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mniGridOrientationSwitch = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridShowFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mniGridColHide = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridColUnhide = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridColMove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mniAutoWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAutoWidthAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAutoHeight = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mniSelectRows = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mniExport = new System.Windows.Forms.ToolStripMenuItem();
            this.timerMouseScroll = new System.Timers.Timer();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlMain.SuspendLayout();
            this.pnlGrdParent.SuspendLayout();
            this.pnlGrd.SuspendLayout();
            this.pnlLblParent.SuspendLayout();
            this.mnuGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerMouseScroll)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlGrdParent);
            this.pnlMain.Controls.Add(this.pnlLblParent);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(478, 361);
            this.pnlMain.TabIndex = 0;
            this.pnlMain.Resize += new System.EventHandler(this.pnls_Resize);
            // 
            // pnlGrdParent
            // 
            this.pnlGrdParent.Controls.Add(this.pnlGrd);
            this.pnlGrdParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrdParent.Location = new System.Drawing.Point(0, 36);
            this.pnlGrdParent.Name = "pnlGrdParent";
            this.pnlGrdParent.Size = new System.Drawing.Size(478, 325);
            this.pnlGrdParent.TabIndex = 5;
            this.pnlGrdParent.Resize += new System.EventHandler(this.pnls_Resize);
            // 
            // pnlGrd
            // 
            this.pnlGrd.Controls.Add(this.grdMain);
            this.pnlGrd.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGrd.Location = new System.Drawing.Point(0, 0);
            this.pnlGrd.Name = "pnlGrd";
            this.pnlGrd.Size = new System.Drawing.Size(478, 325);
            this.pnlGrd.TabIndex = 6;
            this.pnlGrd.Resize += new System.EventHandler(this.pnls_Resize);
            // 
            // grdMain
            // 
            this.grdMain.AllowUserResizing = MSFlexGridLib.AllowUserResizeSettings.flexResizeNone;
            this.grdMain.BackColorBkg = System.Drawing.Color.Gray;
            this.grdMain.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.grdMain.BackColorFixed = System.Drawing.SystemColors.Control;
            this.grdMain.BorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdMain.CellFontBold = false;
            this.grdMain.CellFontItalic = false;
            this.grdMain.CellFontName = "";
            this.grdMain.CellFontSize = 0;
            this.grdMain.CellFontStrikeThrough = false;
            this.grdMain.CellFontUnderline = false;
            this.grdMain.Col = 0;
            this.grdMain.Cols = 0;
            this.grdMain.ColSel = 0;
            this.grdMain.CurrentText = "";
            this.grdMain.CursorHighLight = true;
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.FillStyle = MSFlexGridLib.FillStyleSettings.flexFillSingle;
            this.grdMain.FixedCols = 0;
            this.grdMain.FixedRows = 0;
            this.grdMain.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdMain.ForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdMain.GridLineWidth = 1;
            this.grdMain.HeaderOrientation = nmShared.nmGridHeaderOrientation.Vertical;
            this.grdMain.LeftCol = 0;
            this.grdMain.Location = new System.Drawing.Point(0, 0);
            this.grdMain.MousePointer = MSFlexGridLib.MousePointerSettings.flexDefault;
            this.grdMain.Name = "grdMain";
            this.grdMain.Redraw = true;
            this.grdMain.RightCol = 0;
            this.grdMain.Row = 0;
            this.grdMain.Rows = 0;
            this.grdMain.RowSel = 0;
            this.grdMain.Size = new System.Drawing.Size(478, 325);
            this.grdMain.SkipFireEvent = false;
            this.grdMain.TabIndex = 0;
            this.grdMain.TopRow = 0;
            this.grdMain.WordWrap = false;
            this.grdMain.hAfterMPntBeforeSlctPnt += new nmGrid.AfterMainPaintAndBeforeSelectPaintDelegate(this.grdMain_AfterMPntBeforeSlctPnt);
            this.grdMain.hFastGridCellEnter += new nmGrid.nmEventHandlerFastGridCellEnter(this.grdMain_hFastGridCellEnter);
            this.grdMain.hFastGridScrool += new nmGrid.nmEventHandlerFastGridScrool(this.grdMain_hFastGridScrool);
            this.grdMain.hUpdateFalseHeader += new nmGrid.nmEventHandlerUpdateFalseHeader(this.grdMain_hUpdateFalseHeader);
            this.grdMain.hQueryCurrentEditor += new nmGrid.nmEventHandlerFastGridQueryCurrentEditor(this.grdMain_hQueryCurrentEditor);
            this.grdMain.hColumnResize += new nmGrid.nmEventHandlerColumnResizeProg(this.grdMain_hColumnResize);
            this.grdMain.Resize += new System.EventHandler(this.grdMain_Resize);
            // 
            // pnlLblParent
            // 
            this.pnlLblParent.Controls.Add(this.pbAddRow);
            this.pnlLblParent.Controls.Add(this.pbDeleteRow);
            this.pnlLblParent.Controls.Add(this.lblCaption);
            this.pnlLblParent.Controls.Add(this.pbDoSpecFunc);
            this.pnlLblParent.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLblParent.Location = new System.Drawing.Point(0, 0);
            this.pnlLblParent.Name = "pnlLblParent";
            this.pnlLblParent.Padding = new System.Windows.Forms.Padding(4);
            this.pnlLblParent.Size = new System.Drawing.Size(478, 36);
            this.pnlLblParent.TabIndex = 6;
            // 
            // pbAddRow
            // 
            this.pbAddRow.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbAddRow.FlatAppearance.BorderSize = 0;
            this.pbAddRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbAddRow.Image = global::nmGrid.Properties.Resources._24;
            this.pbAddRow.Location = new System.Drawing.Point(372, 4);
            this.pbAddRow.Name = "pbAddRow";
            this.pbAddRow.Size = new System.Drawing.Size(34, 28);
            this.pbAddRow.TabIndex = 4;
            this.pbAddRow.UseVisualStyleBackColor = true;
            this.pbAddRow.Visible = false;
            this.pbAddRow.Click += new System.EventHandler(this.pbAddRow_Click);
            // 
            // pbDeleteRow
            // 
            this.pbDeleteRow.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbDeleteRow.FlatAppearance.BorderSize = 0;
            this.pbDeleteRow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbDeleteRow.Image = global::nmGrid.Properties.Resources._9;
            this.pbDeleteRow.Location = new System.Drawing.Point(406, 4);
            this.pbDeleteRow.Name = "pbDeleteRow";
            this.pbDeleteRow.Size = new System.Drawing.Size(34, 28);
            this.pbDeleteRow.TabIndex = 6;
            this.pbDeleteRow.UseVisualStyleBackColor = true;
            this.pbDeleteRow.Visible = false;
            this.pbDeleteRow.Click += new System.EventHandler(this.pbDeleteRow_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblCaption.Location = new System.Drawing.Point(4, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(436, 28);
            this.lblCaption.TabIndex = 3;
            this.lblCaption.Text = "lblCaption";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbDoSpecFunc
            // 
            this.pbDoSpecFunc.Dock = System.Windows.Forms.DockStyle.Right;
            this.pbDoSpecFunc.FlatAppearance.BorderColor = System.Drawing.Color.Teal;
            this.pbDoSpecFunc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbDoSpecFunc.Image = global::nmGrid.Properties.Resources.Параметрия_мастер;
            this.pbDoSpecFunc.Location = new System.Drawing.Point(440, 4);
            this.pbDoSpecFunc.Name = "pbDoSpecFunc";
            this.pbDoSpecFunc.Size = new System.Drawing.Size(34, 28);
            this.pbDoSpecFunc.TabIndex = 5;
            this.pbDoSpecFunc.UseVisualStyleBackColor = true;
            this.pbDoSpecFunc.Visible = false;
            this.pbDoSpecFunc.Click += new System.EventHandler(this.pbDoSpecFunc_Click);
            // 
            // mnuGrid
            // 
            this.mnuGrid.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mnuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mniGridSortAsc,
                this.mniGridSortDesc,
                this.mniSeparator1,
                this.mniGridWidthMore,
                this.mniGridWidthLess,
                this.mniSeparator2,
                this.mniGridHeightMore,
                this.mniGridHeightLess,
                this.mniSeparator3,
                this.mniGridCutRow,
                this.mniGridCopyRow,
                this.mniGridPasteRow,
                this.mniGridAddRow,
                this.mniGridDeleteRow,
                this.mniSeparator4,
                this.mniGridOrientationSwitch,
                this.mniGridColumns,
                this.mniGridShowFilters,
                this.mniSeparator5,
                this.mniGridColHide,
                this.mniGridColUnhide,
                this.mniGridColMove,
                this.menuItem1,
                this.mniAutoWidth,
                this.mniAutoWidthAll,
                this.mniAutoHeight,
                this.menuItem3,
                this.mniSelectRows,
                this.mniSelectAll,
                this.mniExport});
            this.mnuGrid.Name = "mnuGrid";
            this.mnuGrid.Size = new System.Drawing.Size(231, 598);
            this.mnuGrid.Opened += new System.EventHandler(this.mnuGrid_Popup);
            // 
            // mniGridSortAsc
            // 
            this.mniGridSortAsc.Name = "mniGridSortAsc";
            this.mniGridSortAsc.Size = new System.Drawing.Size(230, 24);
            this.mniGridSortAsc.Text = "Sort asc";
            this.mniGridSortAsc.Click += new System.EventHandler(this.mniGridSortAsc_Click);
            // 
            // mniGridSortDesc
            // 
            this.mniGridSortDesc.Name = "mniGridSortDesc";
            this.mniGridSortDesc.Size = new System.Drawing.Size(230, 24);
            this.mniGridSortDesc.Text = "Sort desc";
            this.mniGridSortDesc.Click += new System.EventHandler(this.mniGridSortDesc_Click);
            // 
            // mniSeparator1
            // 
            this.mniSeparator1.Name = "mniSeparator1";
            this.mniSeparator1.Size = new System.Drawing.Size(227, 6);
            // 
            // mniGridWidthMore
            // 
            this.mniGridWidthMore.Name = "mniGridWidthMore";
            this.mniGridWidthMore.Size = new System.Drawing.Size(230, 24);
            this.mniGridWidthMore.Text = "Width more";
            this.mniGridWidthMore.Click += new System.EventHandler(this.mniGridWidthMore_Click);
            // 
            // mniGridWidthLess
            // 
            this.mniGridWidthLess.Name = "mniGridWidthLess";
            this.mniGridWidthLess.Size = new System.Drawing.Size(230, 24);
            this.mniGridWidthLess.Text = "Width less";
            this.mniGridWidthLess.Click += new System.EventHandler(this.mniGridWidthLess_Click);
            // 
            // mniSeparator2
            // 
            this.mniSeparator2.Name = "mniSeparator2";
            this.mniSeparator2.Size = new System.Drawing.Size(227, 6);
            // 
            // mniGridHeightMore
            // 
            this.mniGridHeightMore.Name = "mniGridHeightMore";
            this.mniGridHeightMore.Size = new System.Drawing.Size(230, 24);
            this.mniGridHeightMore.Text = "Height more";
            this.mniGridHeightMore.Click += new System.EventHandler(this.mniGridHeightMore_Click);
            // 
            // mniGridHeightLess
            // 
            this.mniGridHeightLess.Name = "mniGridHeightLess";
            this.mniGridHeightLess.Size = new System.Drawing.Size(230, 24);
            this.mniGridHeightLess.Text = "Height less";
            this.mniGridHeightLess.Click += new System.EventHandler(this.mniGridHeightLess_Click);
            // 
            // mniSeparator3
            // 
            this.mniSeparator3.Name = "mniSeparator3";
            this.mniSeparator3.Size = new System.Drawing.Size(227, 6);
            // 
            // mniGridCutRow
            // 
            this.mniGridCutRow.Name = "mniGridCutRow";
            this.mniGridCutRow.Size = new System.Drawing.Size(230, 24);
            this.mniGridCutRow.Text = "Cut";
            this.mniGridCutRow.Click += new System.EventHandler(this.mniGridCutRow_Click);
            // 
            // mniGridCopyRow
            // 
            this.mniGridCopyRow.Name = "mniGridCopyRow";
            this.mniGridCopyRow.Size = new System.Drawing.Size(230, 24);
            this.mniGridCopyRow.Text = "Copy";
            this.mniGridCopyRow.Click += new System.EventHandler(this.mniGridCopyRow_Click);
            // 
            // mniGridPasteRow
            // 
            this.mniGridPasteRow.Name = "mniGridPasteRow";
            this.mniGridPasteRow.Size = new System.Drawing.Size(230, 24);
            this.mniGridPasteRow.Text = "Paste";
            this.mniGridPasteRow.Click += new System.EventHandler(this.mniGridPasteRow_Click);
            // 
            // mniGridAddRow
            // 
            this.mniGridAddRow.Name = "mniGridAddRow";
            this.mniGridAddRow.Size = new System.Drawing.Size(230, 24);
            this.mniGridAddRow.Text = "Add row";
            this.mniGridAddRow.Click += new System.EventHandler(this.mniGridAddRow_Click);
            // 
            // mniGridDeleteRow
            // 
            this.mniGridDeleteRow.Name = "mniGridDeleteRow";
            this.mniGridDeleteRow.Size = new System.Drawing.Size(230, 24);
            this.mniGridDeleteRow.Text = "Delete row";
            this.mniGridDeleteRow.Click += new System.EventHandler(this.mniGridDeleteRow_Click);
            // 
            // mniSeparator4
            // 
            this.mniSeparator4.Name = "mniSeparator4";
            this.mniSeparator4.Size = new System.Drawing.Size(227, 6);
            // 
            // mniGridOrientationSwitch
            // 
            this.mniGridOrientationSwitch.Name = "mniGridOrientationSwitch";
            this.mniGridOrientationSwitch.Size = new System.Drawing.Size(230, 24);
            this.mniGridOrientationSwitch.Text = "Orientation switch";
            this.mniGridOrientationSwitch.Click += new System.EventHandler(this.mniGridOrientationSwitch_Click);
            // 
            // mniGridColumns
            // 
            this.mniGridColumns.Name = "mniGridColumns";
            this.mniGridColumns.Size = new System.Drawing.Size(230, 24);
            this.mniGridColumns.Text = "Columns...";
            this.mniGridColumns.Click += new System.EventHandler(this.mniGridColumns_Click);
            // 
            // mniGridShowFilters
            // 
            this.mniGridShowFilters.Name = "mniGridShowFilters";
            this.mniGridShowFilters.Size = new System.Drawing.Size(230, 24);
            this.mniGridShowFilters.Text = "Filters...";
            this.mniGridShowFilters.Click += new System.EventHandler(this.mniGridShowFilters_Click);
            // 
            // mniSeparator5
            // 
            this.mniSeparator5.Name = "mniSeparator5";
            this.mniSeparator5.Size = new System.Drawing.Size(227, 6);
            // 
            // mniGridColHide
            // 
            this.mniGridColHide.Name = "mniGridColHide";
            this.mniGridColHide.Size = new System.Drawing.Size(230, 24);
            this.mniGridColHide.Text = "Hide column";
            this.mniGridColHide.Click += new System.EventHandler(this.mniGridColHide_Click);
            // 
            // mniGridColUnhide
            // 
            this.mniGridColUnhide.Name = "mniGridColUnhide";
            this.mniGridColUnhide.Size = new System.Drawing.Size(230, 24);
            this.mniGridColUnhide.Text = "Unhide columns...";
            this.mniGridColUnhide.Click += new System.EventHandler(this.mniGridColUnhide_Click);
            // 
            // mniGridColMove
            // 
            this.mniGridColMove.Name = "mniGridColMove";
            this.mniGridColMove.Size = new System.Drawing.Size(230, 24);
            this.mniGridColMove.Text = "Move column...";
            this.mniGridColMove.Click += new System.EventHandler(this.mniGridColMove_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Name = "menuItem1";
            this.menuItem1.Size = new System.Drawing.Size(227, 6);
            // 
            // mniAutoWidth
            // 
            this.mniAutoWidth.Name = "mniAutoWidth";
            this.mniAutoWidth.Size = new System.Drawing.Size(230, 24);
            this.mniAutoWidth.Text = "Auto width column";
            this.mniAutoWidth.Click += new System.EventHandler(this.mniAutoWidth_Click);
            // 
            // mniAutoWidthAll
            // 
            this.mniAutoWidthAll.Name = "mniAutoWidthAll";
            this.mniAutoWidthAll.Size = new System.Drawing.Size(230, 24);
            this.mniAutoWidthAll.Text = "Auto width all columns";
            this.mniAutoWidthAll.Click += new System.EventHandler(this.mniAutoWidthAll_Click);
            // 
            // mniAutoHeight
            // 
            this.mniAutoHeight.Name = "mniAutoHeight";
            this.mniAutoHeight.Size = new System.Drawing.Size(230, 24);
            this.mniAutoHeight.Text = "Auto height row(s)";
            this.mniAutoHeight.Click += new System.EventHandler(this.mniAutoHeight_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Name = "menuItem3";
            this.menuItem3.Size = new System.Drawing.Size(227, 6);
            // 
            // mniSelectRows
            // 
            this.mniSelectRows.Name = "mniSelectRows";
            this.mniSelectRows.Size = new System.Drawing.Size(230, 24);
            this.mniSelectRows.Text = "Select row(s)";
            this.mniSelectRows.Click += new System.EventHandler(this.mniSelectRows_Click);
            // 
            // mniSelectAll
            // 
            this.mniSelectAll.Name = "mniSelectAll";
            this.mniSelectAll.Size = new System.Drawing.Size(230, 24);
            this.mniSelectAll.Text = "Select All";
            this.mniSelectAll.Click += new System.EventHandler(this.mniSelectAll_Click);
            // 
            // mniExport
            // 
            this.mniExport.Name = "mniExport";
            this.mniExport.Size = new System.Drawing.Size(230, 24);
            this.mniExport.Text = "Export";
            this.mniExport.Click += new System.EventHandler(this.mniExport_Click);
            // 
            // timerMouseScroll
            // 
            this.timerMouseScroll.Enabled = true;
            this.timerMouseScroll.SynchronizingObject = this;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.OverwritePrompt = false;
            // 
            // nmGridCtl
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "nmGridCtl";
            this.Size = new System.Drawing.Size(478, 361);
            this.Load += new System.EventHandler(this.nmGridCtl_Load);
            this.VisibleChanged += new System.EventHandler(this.nmGridCtl_VisibleChanged);
            this.pnlMain.ResumeLayout(false);
            this.pnlGrdParent.ResumeLayout(false);
            this.pnlGrd.ResumeLayout(false);
            this.pnlLblParent.ResumeLayout(false);
            this.mnuGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timerMouseScroll)).EndInit();
            this.ResumeLayout(false);

        }
        public ImageList MenuImageList { get{ return this.mnuGrid.ImageList; } 
                                         set { this.mnuGrid.ImageList = value;
                                               this.pbDeleteRow.ImageList = value;
                                               this.pbAddRow.ImageList = value;
                                               this.pbDoSpecFunc.ImageList = value;
                                             } }


        public int PixelFromTwipH(int iTwips)
        { return grdMain.PixelFromTwipH(iTwips); }
        public int PixelFromTwipV(int iTwips)
        { return grdMain.PixelFromTwipV(iTwips); }
        public int PixelToTwipH(float fPixels)
        { return grdMain.PixelToTwipH(fPixels); }
        public int PixelToTwipV(float fPixels)
        { return grdMain.PixelToTwipV(fPixels); }
        public int ScrollPosH
        {
            get { return grdMain.hScrollBar.Value; }
            set
            {
                if ((grdMain.hScrollBar.Maximum > value) && (value >= 0))
                    grdMain.hScrollBar.Value = value;
            }
        }
        public int ScrollPosV
        {
            get { return grdMain.vScrollBar.Value; }
            set
            {
                if ((grdMain.vScrollBar.Maximum > value) && (value >= 0))
                    grdMain.vScrollBar.Value = value;
            }
        }
        protected void ColWidthReset()
        {
        }
        public void ResetColumnsReadonly()
        {
            int iC = ColCount, iR = RowCount;
            if ((iC <= 0) || (iR <= 0) || (m_ColumnArr == null))
                return;
            bool bRowsEditable = !((m_FlagsOfUserOperationsEnabled & 4) == 0);
            nmGridColumnInfo[] infoArr = m_ColumnArr;
            for (int iCount = 0; iCount < iC; iCount++)
            {
                bool bFixed = (iCount == 0) && (((int)m_HeaderStyle & 2) != 0);
                infoArr[iCount].ReadOnly = bFixed || !bRowsEditable;
            }

        }
        protected nmGridColumnInfo[] ColInfoArrayInitDefault()
        {
            int iC = ColCount, iR = RowCount;
            if ((iC <= 0) || (iR <= 0))
                return null;
            bool bRowsEditable = !((m_FlagsOfUserOperationsEnabled & 4) == 0);
            Control cEditor = CreateDefaultEditor();
            cEditor.Visible = false;
            nmGridColumnInfo[] result = new nmGridColumnInfo[iC];
            for (int iCount = 0; iCount < iC; iCount++)
            {
                bool bFixed = (iCount == 0) && (((int)m_HeaderStyle & 2) != 0);
                result[iCount] = new nmGridColumnInfo();
                result[iCount].Default = true;
                result[iCount].Index = iCount;
                result[iCount].GridIndex = iCount;
                result[iCount].Name = result[iCount].DefaultName();
                result[iCount].Caption = ((RowCount > 0) && (m_ValueArr[0, iCount] != null)) ? m_ValueArr[0, iCount].ToString() : result[iCount].Name;
                result[iCount].Editor = cEditor;
                result[iCount].ReadOnly = bFixed || !bRowsEditable;
                result[iCount].BackColor = bFixed ? GridBackColorFixed : GridBackColor;
                result[iCount].ForeColor = bFixed ? GridForeColorFixed : GridForeColor;
                result[iCount].Font = GridFont;
                result[iCount].TextAlign = nmGridAlingnment.RightCenter;
                result[iCount].Format = ((m_sFormats != null) && (iCount < m_sFormats.Length) && (m_sFormats[iCount] != null) && (m_sFormats[iCount] != "")) ? m_sFormats[iCount] : "F10";
                if ((m_sFormats != null) && (iCount < m_sFormats.Length) && (m_sFormats[iCount] == null))
                    result[iCount].Format = "F0";
                result[iCount].Visible = true;
                result[iCount].Width = -1;
                result[iCount].PicIndex = -1;
                result[iCount].DecimalsByColumnWidth = true;
                result[iCount].Tag = null;
            }
            return result;
        }
        /// <summary>
        /// Проверка того, что в GridIndex индекса Default-колонки отсутствуют не Default-колонки с индексом < iArrColIndexIgnored
        /// </summary>
        /// <returns>true, если все допустимо</returns>
        protected bool ColInfoCheckDefaultAndNotIgnored(int iGridIndex, int iArrColIndexIgnored)
        {
            for (int iArr = 0; iArr < m_ColumnArr.Length; iArr++)
            {
                if (!m_ColumnArr[iArr].Default && (iArr < iArrColIndexIgnored) && (iGridIndex == m_ColumnArr[iArr].GridIndex))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Метод синхронизирует GridIndex колонок, для этого переустанавливаются GridIndex Default-колонок, в связи с этим
        /// сдвигаются индексы не-Default колонок, которым ранее был присвоен данный индекс
        /// </summary>
        protected void ColInfoArrayGridIndexesSyncronize()
        {
            if (m_ColumnArr == null)
                return;
            int iArrLen = m_ColumnArr.Length;
            for (int iCnt = 0; iCnt < iArrLen; iCnt++)
            {
                if (m_ColumnArr[iCnt].Default) //переустанавливаются GridIndex Default-колонок
                    m_ColumnArr[iCnt].GridIndex = iCnt;
            }
            for (int iArr = 0; iArr < iArrLen; iArr++)
            {
                if ((!m_ColumnArr[iArr].Default) && (m_ColumnArr[iArr].GridIndex != iArr)) //синхронизирован?
                {
                    for (int iDef = 0; iDef < iArrLen; iDef++) //находим все Default-колонки
                    {
                        if (m_ColumnArr[iDef].Default)
                        {
                            int iTargetIndex = m_ColumnArr[iArr].GridIndex;
                            if (iTargetIndex > iArr)
                            {
                                if ((m_ColumnArr[iDef].GridIndex > iArr) && (m_ColumnArr[iDef].GridIndex <= iTargetIndex))
                                { //для не-Default-колонок GridIndex < iArr, для Default-йки с корректным GridIndex данное условие достаточно. Сдвигаются индексы не-Default колонок, которым ранее был присвоен целевой индекс
                                    do
                                    {
                                        int iNewGridIndex = --m_ColumnArr[iDef].GridIndex;
                                        if (ColInfoCheckDefaultAndNotIgnored(iNewGridIndex, iArr))
                                            break;
                                    } while (m_ColumnArr[iDef].GridIndex >= 0);
                                }
                            }
                            else
                            {
                                if ((m_ColumnArr[iDef].GridIndex >= iTargetIndex) && (m_ColumnArr[iDef].GridIndex < iArr))
                                { //для не-Default-колонок GridIndex > iArr, для Default-йки с корректным GridIndex данное условие достаточно. Сдвигаются индексы не-Default колонок, которым ранее был присвоен целевой индекс
                                    do
                                    {
                                        int iNewGridIndex = ++m_ColumnArr[iDef].GridIndex;
                                        if (ColInfoCheckDefaultAndNotIgnored(iNewGridIndex, iArr))
                                            break;
                                    } while ((m_ColumnArr[iDef].GridIndex < iArrLen));
                                }
                            }
                        }
                    }
                }
            }
            CorrectGridIndexes_PATCH(false);
        }

        /// <summary>
        /// обновление ColumnArr, который ранее был подготовлен со стороны для syncronize
        /// </summary>
        public void ColInfoArrayUpdate()
        {
            nmGridColumnInfo[] infoArrDef = ColInfoArrayInitDefault();
            if (infoArrDef == null)
                return;
            if (m_ColumnArr != null)
            {
                for (int iCount = 0; iCount < m_ColumnArr.Length; iCount++)
                {
                    nmGridColumnInfo infoCur = m_ColumnArr[iCount];
                    if (infoCur == null)
                        continue;
                    int iIndex = infoCur.Index >= 0 ? infoCur.Index : iCount;
                    int iGridIndex = infoCur.GridIndex >= 0 ? infoCur.GridIndex : iCount;
                    if ((iIndex >= infoArrDef.Length) || (iIndex < 0) || (iGridIndex >= infoArrDef.Length) || (iGridIndex < 0))
                    {
                            continue;
                    }
                    nmGridColumnInfo infoDef = infoArrDef[iIndex];
                    if (infoCur.Default)
                    {
                        if (infoCur.Editor != null)
                            infoDef.Editor = infoCur.Editor;
                        infoDef.Visible = infoCur.Visible;
                        infoDef.ReadOnly = infoCur.ReadOnly;
                        infoDef.Name = infoCur.Name;
                    }
                    else
                    {
                        infoDef.Default = false;
                        infoDef.Index = iIndex;
                        infoDef.GridIndex = iGridIndex;
                        if (infoCur.Editor != null)
                            infoDef.Editor = infoCur.Editor;
                        infoDef.ReadOnly = infoCur.ReadOnly;
                        infoDef.BackColor = infoCur.BackColor;
                        infoDef.ForeColor = infoCur.ForeColor;
                        if (infoCur.Font != null)
                            infoDef.Font = infoCur.Font;
                        infoDef.TextAlign = infoCur.TextAlign;
                        if (infoCur.Format != null)
                            infoDef.Format = infoCur.Format;
                        infoDef.Visible = infoCur.Visible;
                        infoDef.Width = infoCur.Width;
                        infoDef.PicIndex = infoCur.PicIndex;
                        infoDef.DecimalsByColumnWidth = infoCur.DecimalsByColumnWidth;
                        infoDef.Caption = infoCur.Caption;
                        infoDef.Tag = infoCur.Tag;
                        infoDef.WorkFormat = infoCur.WorkFormat;
                    }
                }
            }
            m_ColumnArr = infoArrDef;
            ColInfoArrayGridIndexesSyncronize();
        }
        protected static MSFlexGridLib.AlignmentSettings nmGridToFlexAlignment(nmGridAlingnment nmgaAlignment)
        {
            switch (nmgaAlignment)
            {
                case nmGridAlingnment.CenterBottom:
                    return AlignmentSettings.flexAlignCenterBottom;
                case nmGridAlingnment.CenterCenter:
                    return AlignmentSettings.flexAlignCenterCenter;
                case nmGridAlingnment.CenterTop:
                    return AlignmentSettings.flexAlignCenterTop;
                case nmGridAlingnment.LeftBottom:
                    return AlignmentSettings.flexAlignLeftBottom;
                case nmGridAlingnment.LeftCenter:
                    return AlignmentSettings.flexAlignLeftCenter;
                case nmGridAlingnment.LeftTop:
                    return AlignmentSettings.flexAlignLeftTop;
                case nmGridAlingnment.RightBottom:
                    return AlignmentSettings.flexAlignRightBottom;
                case nmGridAlingnment.RightCenter:
                    return AlignmentSettings.flexAlignRightCenter;
                case nmGridAlingnment.RightTop:
                    return AlignmentSettings.flexAlignRightTop;
            }
            switch ((nmGridAlingnmentBase)nmgaAlignment)
            {
                case nmGridAlingnmentBase.Left:
                    return AlignmentSettings.flexAlignLeftCenter;
                case nmGridAlingnmentBase.CenterH:
                    return AlignmentSettings.flexAlignCenterCenter;
                case nmGridAlingnmentBase.Right:
                    return AlignmentSettings.flexAlignRightCenter;
                case nmGridAlingnmentBase.Top:
                    return AlignmentSettings.flexAlignRightTop;
                case nmGridAlingnmentBase.CenterV:
                    return AlignmentSettings.flexAlignRightCenter;
                case nmGridAlingnmentBase.Bottom:
                    return AlignmentSettings.flexAlignRightBottom;
                default:
                    return AlignmentSettings.flexAlignRightCenter;
            }
        }
        protected System.Drawing.SizeF CalcCellSizePixel(string s, System.Drawing.Font f)
        {
            System.Drawing.SizeF result;
            using (System.Drawing.Graphics g = this.CreateGraphics())
            {
                result = g.MeasureString(s, f);
                result.Width += ciCellWidthOffset;
                if (result.Width < ciMinColWidth) result.Width = ciMinColWidth;
                result.Height += ciCellHeightOffset;
                if (result.Height < ciMinRowHeight) result.Height = ciMinRowHeight;
            }
            return result;
        }
        protected System.Drawing.Size CalcCellSizeTwip(string s, System.Drawing.Font f)
        {
            System.Drawing.SizeF twipAndMore = CalcCellSizePixel(s, f);
            System.Drawing.Size result = new System.Drawing.Size(this.PixelToTwipH(twipAndMore.Width), grdMain.PixelToTwipV(twipAndMore.Height));
            return result;
        }
    }
}
