using System;
using System.Drawing;
using System.Windows.Forms;

namespace nmGridProtocol
{
    public partial class nmGridProtocolCtl
    {
        private System.Windows.Forms.Panel pnlMain;
        private nmGrid.nmGridCtl grdInput;
        private nmGrid.nmGridCtl grdOutput;
        private System.Windows.Forms.ContextMenuStrip mnuGrid;
        private nmGrid.nmGridCtl grdSynthetic;
        private System.Windows.Forms.Splitter splGridsRS_V;
        private System.Windows.Forms.Splitter splGridsIR_V;
        private System.Windows.Forms.ToolStripMenuItem mniGridSortAsc;
        private System.Windows.Forms.ToolStripMenuItem mniGridSortDesc;
        private System.Windows.Forms.ToolStripMenuItem mniGridWidthMore;
        private System.Windows.Forms.ToolStripSeparator mniSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mniGridWidthLess;
        private System.Windows.Forms.ToolStripSeparator mniSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mniGridHeightMore;
        private System.Windows.Forms.ToolStripMenuItem mniGridHeightLess;
        private System.Windows.Forms.ToolStripSeparator mniSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mniGridCopyRow;
        private System.Windows.Forms.ToolStripMenuItem mniGridPasteRow;
        private System.Windows.Forms.ToolStripMenuItem mniGridAddRow;
        private System.Windows.Forms.ToolStripMenuItem mniGridDeleteRow;
        private System.Windows.Forms.ToolStripSeparator mniSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mniGridOrientationSwitch;
        private System.Windows.Forms.ToolStripMenuItem mniGridColumns;
        private System.Windows.Forms.ToolStripMenuItem mniGridShowFilters;
        private System.Windows.Forms.ToolStripSeparator mniSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mniGridColHide;
        private System.Windows.Forms.ToolStripMenuItem mniGridColUnhide;
        private System.Windows.Forms.ToolStripMenuItem mniGridColMove;
        private System.Windows.Forms.ToolStripMenuItem mniGridAutoWidth;
        private System.Windows.Forms.ToolStripMenuItem mniCopySelectedRows;
        private System.Windows.Forms.ToolStripMenuItem mniSelectRows;
        private System.Windows.Forms.ToolStripMenuItem mniGridAutoHeight;
        private System.Windows.Forms.ToolStripMenuItem mniSelectAll;
        private System.Windows.Forms.ToolStripMenuItem mniGridCutRow;
        private System.Windows.Forms.ToolStripSeparator mniSeparator6;
        private System.Windows.Forms.ToolStripSeparator mniSeparator7;
        private System.Windows.Forms.ToolStripSeparator mniSeparator8;
        private System.Windows.Forms.ToolStripSeparator mniSeperator9;
        private System.Windows.Forms.ToolStripMenuItem mniExport;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private iosoTableInfoCtl tableInfo;
        private System.Windows.Forms.Splitter splGridsST_V;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.grdSynthetic = new nmGrid.nmGridCtl();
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
            this.mniSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mniGridAutoWidth = new System.Windows.Forms.ToolStripMenuItem();
            this.mniGridAutoHeight = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mniCopySelectedRows = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.mniSelectRows = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSeperator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mniExport = new System.Windows.Forms.ToolStripMenuItem();
            this.splGridsST_V = new System.Windows.Forms.Splitter();
            this.splGridsRS_V = new System.Windows.Forms.Splitter();
            this.grdOutput = new nmGrid.nmGridCtl();
            this.splGridsIR_V = new System.Windows.Forms.Splitter();
            this.grdInput = new nmGrid.nmGridCtl();
            this.tableInfo = new iosoTableInfoCtl();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.pnlMain.SuspendLayout();
            this.mnuGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add((Control)this.grdSynthetic);
            this.pnlMain.Controls.Add(this.splGridsST_V);
            this.pnlMain.Controls.Add(this.splGridsRS_V);
            this.pnlMain.Controls.Add((Control)this.grdOutput);
            this.pnlMain.Controls.Add(this.splGridsIR_V);
            this.pnlMain.Controls.Add((Control)this.grdInput);
            this.pnlMain.Controls.Add(this.tableInfo);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1034, 473);
            this.pnlMain.TabIndex = 0;
            // 
            // grdSynthetic
            // 
            this.grdSynthetic.BackColorCursorSel = System.Drawing.Color.FromArgb(62, 114, 161);
            this.grdSynthetic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdSynthetic.CellAutoWidth = false;
            this.grdSynthetic.ColumnArr = null;
            ((Control)this.grdSynthetic).ContextMenuStrip = this.mnuGrid;
            this.grdSynthetic.CurrentRowIndex = -1;
            this.grdSynthetic.CursorHighLight = true;
            ((Control)this.grdSynthetic).Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSynthetic.FlagsOfUserOperationsEnabled = 8201;
            this.grdSynthetic.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdSynthetic.FormatsArr = null;
            this.grdSynthetic.GridBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.grdSynthetic.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdSynthetic.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdSynthetic.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdSynthetic.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdSynthetic.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdSynthetic.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdSynthetic.HeaderOrientation = nmShared.nmGridHeaderOrientation.Vertical;
            this.grdSynthetic.HeaderStyle = nmShared.nmGridHeaderStyle.Both;
            ((Control)this.grdSynthetic).Location = new System.Drawing.Point(615, 0);
            this.grdSynthetic.Maxs = null;
            this.grdSynthetic.MenuImageList = null;
            this.grdSynthetic.Mins = null;
            ((Control)this.grdSynthetic).Name = "grdSynthetic";
            this.grdSynthetic.Redraw = true;
            this.grdSynthetic.ScrollPosH = 0;
            this.grdSynthetic.ScrollPosV = 0;
            ((Control)this.grdSynthetic).Size = new System.Drawing.Size(386, 473);
            this.grdSynthetic.SortColumnIndex = -1;
            this.grdSynthetic.SortDirection = nmShared.nmGridSortDirection.Ascendent;
            ((Control)this.grdSynthetic).TabIndex = 2;
            this.grdSynthetic.TextCaption = "Синтетические параметры";
            this.grdSynthetic.TextVisible = true;
            this.grdSynthetic.ValueArr = null;
            this.grdSynthetic.BeforeRowAdd += new nmGrid.nmEventHandlerBeforeRowAdd(this.grds_BeforeRowAdd);
            this.grdSynthetic.AfterRowAdd += new nmGrid.nmEventHandlerAfterRowAdd(this.grds_AfterRowAdd);
            this.grdSynthetic.BeforeRowDelete += new nmGrid.nmEventHandlerBeforeRowDelete(this.grds_BeforeRowDelete);
            this.grdSynthetic.AfterRowDelete += new nmGrid.nmEventHandlerAfterRowDelete(this.grds_AfterRowDelete);
            this.grdSynthetic.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grd_BeforeRowEditBegin);
            this.grdSynthetic.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdSynthetic.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdSynthetic.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdSynthetic.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grds_ColumnResize);
            this.grdSynthetic.RowResize += new nmGrid.nmEventHandlerRowResize(this.grds_RowResize);
            this.grdSynthetic.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grds_GridCopy);
            this.grdSynthetic.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grds_GridPaste);
            this.grdSynthetic.GridClipBoardDataCheck += new nmGrid.nmEventHandlerGridClipBoardDataCheck(this.grds_GridClipBoardDataCheck);
            this.grdSynthetic.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grds_Scroll);
            this.grdSynthetic.BeforeSort += new nmGrid.nmEventHandlerBeforeSort(this.grds_BeforeSort);
            this.grdSynthetic.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grds_AfterSort);
            this.grdSynthetic.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
            this.grdSynthetic.RowsDelete += new nmGrid.nmEventHandlerRowsDelete(this.grds_RowsDelete);
            this.grdSynthetic.RowsDeleteIsEnabled += new nmGrid.nmEventHandlerRowsDeleteIsEnabled(this.grds_RowsDeleteIsEnabled);
            this.grdSynthetic.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grds_AfterPaint);
            this.grdSynthetic.ShowFilters += new nmGrid.nmEventHandlerShowFilters(this.grgs_ShowFilters);
            this.grdSynthetic.QueryTableString += new nmGrid.nmEventHandlerQueryTableString(this.grdSynthetic_QueryTableString);
            this.grdSynthetic.QueryFilterGrid += new nmGrid.nmEventHandlerQueryFilterGrid(this.grds_QueryFilterGrid);
            ((Control)this.grdSynthetic).Enter += new System.EventHandler(this.grdSynthetic_Enter);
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
            this.mniSeparator6,
            this.mniGridAutoWidth,
            this.mniGridAutoHeight,
            this.mniSeparator7,
            this.mniCopySelectedRows,
            this.mniSeparator8,
            this.mniSelectRows,
            this.mniSelectAll,
            this.mniSeperator9,
            this.mniExport});
            this.mnuGrid.Name = "mnuGrid";
            this.mnuGrid.Size = new System.Drawing.Size(356, 610);
            this.mnuGrid.Opened += new System.EventHandler(this.mnuGrid_Popup);
            // 
            // mniGridSortAsc
            // 
            this.mniGridSortAsc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridSortAsc.Name = "mniGridSortAsc";
            this.mniGridSortAsc.Size = new System.Drawing.Size(355, 24);
            this.mniGridSortAsc.Text = "Сортировать по возрастанию";
            this.mniGridSortAsc.Click += new System.EventHandler(this.mniGridSortAsc_Click);
            // 
            // mniGridSortDesc
            // 
            this.mniGridSortDesc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridSortDesc.Name = "mniGridSortDesc";
            this.mniGridSortDesc.Size = new System.Drawing.Size(355, 24);
            this.mniGridSortDesc.Text = "Сортировать по убыванию";
            this.mniGridSortDesc.Click += new System.EventHandler(this.mniGridSortDesc_Click);
            // 
            // mniSeparator1
            // 
            this.mniSeparator1.Name = "mniSeparator1";
            this.mniSeparator1.Size = new System.Drawing.Size(352, 6);
            // 
            // mniGridWidthMore
            // 
            this.mniGridWidthMore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridWidthMore.Name = "mniGridWidthMore";
            this.mniGridWidthMore.Size = new System.Drawing.Size(355, 24);
            this.mniGridWidthMore.Text = "Ширина больше";
            this.mniGridWidthMore.Click += new System.EventHandler(this.mniGridWidthMore_Click);
            // 
            // mniGridWidthLess
            // 
            this.mniGridWidthLess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridWidthLess.Name = "mniGridWidthLess";
            this.mniGridWidthLess.Size = new System.Drawing.Size(355, 24);
            this.mniGridWidthLess.Text = "Ширина меньше";
            this.mniGridWidthLess.Click += new System.EventHandler(this.mniGridWidthLess_Click);
            // 
            // mniSeparator2
            // 
            this.mniSeparator2.Name = "mniSeparator2";
            this.mniSeparator2.Size = new System.Drawing.Size(352, 6);
            // 
            // mniGridHeightMore
            // 
            this.mniGridHeightMore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridHeightMore.Name = "mniGridHeightMore";
            this.mniGridHeightMore.Size = new System.Drawing.Size(355, 24);
            this.mniGridHeightMore.Text = "Высота больше";
            this.mniGridHeightMore.Click += new System.EventHandler(this.mniGridHeightMore_Click);
            // 
            // mniGridHeightLess
            // 
            this.mniGridHeightLess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridHeightLess.Name = "mniGridHeightLess";
            this.mniGridHeightLess.Size = new System.Drawing.Size(355, 24);
            this.mniGridHeightLess.Text = "Высота меньше";
            this.mniGridHeightLess.Click += new System.EventHandler(this.mniGridHeightLess_Click);
            // 
            // mniSeparator3
            // 
            this.mniSeparator3.Name = "mniSeparator3";
            this.mniSeparator3.Size = new System.Drawing.Size(352, 6);
            // 
            // mniGridCutRow
            // 
            this.mniGridCutRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridCutRow.Name = "mniGridCutRow";
            this.mniGridCutRow.Size = new System.Drawing.Size(355, 24);
            this.mniGridCutRow.Text = "Вырезать строки";
            this.mniGridCutRow.Click += new System.EventHandler(this.mniGridCutRow_Click);
            // 
            // mniGridCopyRow
            // 
            this.mniGridCopyRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridCopyRow.Name = "mniGridCopyRow";
            this.mniGridCopyRow.Size = new System.Drawing.Size(355, 24);
            this.mniGridCopyRow.Text = "Копировать строки";
            this.mniGridCopyRow.Click += new System.EventHandler(this.mniGridCopyRow_Click);
            // 
            // mniGridPasteRow
            // 
            this.mniGridPasteRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridPasteRow.Name = "mniGridPasteRow";
            this.mniGridPasteRow.Size = new System.Drawing.Size(355, 24);
            this.mniGridPasteRow.Text = "Вставить строки";
            this.mniGridPasteRow.Click += new System.EventHandler(this.mniGridPasteRow_Click);
            // 
            // mniGridAddRow
            // 
            this.mniGridAddRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridAddRow.Name = "mniGridAddRow";
            this.mniGridAddRow.Size = new System.Drawing.Size(355, 24);
            this.mniGridAddRow.Text = "Добавить строку";
            this.mniGridAddRow.Click += new System.EventHandler(this.mniGridAddRow_Click);
            // 
            // mniGridDeleteRow
            // 
            this.mniGridDeleteRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridDeleteRow.Name = "mniGridDeleteRow";
            this.mniGridDeleteRow.Size = new System.Drawing.Size(355, 24);
            this.mniGridDeleteRow.Text = "Удалить строки";
            this.mniGridDeleteRow.Click += new System.EventHandler(this.mniGridDeleteRow_Click);
            // 
            // mniSeparator4
            // 
            this.mniSeparator4.Name = "mniSeparator4";
            this.mniSeparator4.Size = new System.Drawing.Size(352, 6);
            // 
            // mniGridOrientationSwitch
            // 
            this.mniGridOrientationSwitch.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridOrientationSwitch.Name = "mniGridOrientationSwitch";
            this.mniGridOrientationSwitch.Size = new System.Drawing.Size(355, 24);
            this.mniGridOrientationSwitch.Text = "Ориентация таблицы";
            // 
            // mniGridColumns
            // 
            this.mniGridColumns.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridColumns.Name = "mniGridColumns";
            this.mniGridColumns.Size = new System.Drawing.Size(355, 24);
            this.mniGridColumns.Text = "Формат столбца...";
            this.mniGridColumns.Click += new System.EventHandler(this.mniGridColumns_Click);
            // 
            // mniGridShowFilters
            // 
            this.mniGridShowFilters.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridShowFilters.Name = "mniGridShowFilters";
            this.mniGridShowFilters.Size = new System.Drawing.Size(355, 24);
            this.mniGridShowFilters.Text = "Фильтр...";
            this.mniGridShowFilters.Click += new System.EventHandler(this.mniGridShowFilters_Click);
            // 
            // mniSeparator5
            // 
            this.mniSeparator5.Name = "mniSeparator5";
            this.mniSeparator5.Size = new System.Drawing.Size(352, 6);
            // 
            // mniGridColHide
            // 
            this.mniGridColHide.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridColHide.Name = "mniGridColHide";
            this.mniGridColHide.Size = new System.Drawing.Size(355, 24);
            this.mniGridColHide.Text = "Скрыть столбец";
            this.mniGridColHide.Click += new System.EventHandler(this.mniGridColHide_Click);
            // 
            // mniGridColUnhide
            // 
            this.mniGridColUnhide.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridColUnhide.Name = "mniGridColUnhide";
            this.mniGridColUnhide.Size = new System.Drawing.Size(355, 24);
            this.mniGridColUnhide.Text = "Показать столбцы...";
            this.mniGridColUnhide.Click += new System.EventHandler(this.mniGridColUnhide_Click);
            // 
            // mniGridColMove
            // 
            this.mniGridColMove.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridColMove.Name = "mniGridColMove";
            this.mniGridColMove.Size = new System.Drawing.Size(355, 24);
            this.mniGridColMove.Text = "Переместить столбец...";
            this.mniGridColMove.Click += new System.EventHandler(this.mniGridColMove_Click);
            // 
            // mniSeparator6
            // 
            this.mniSeparator6.Name = "mniSeparator6";
            this.mniSeparator6.Size = new System.Drawing.Size(352, 6);
            // 
            // mniGridAutoWidth
            // 
            this.mniGridAutoWidth.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridAutoWidth.Name = "mniGridAutoWidth";
            this.mniGridAutoWidth.Size = new System.Drawing.Size(355, 24);
            this.mniGridAutoWidth.Text = "Автоподбор ширины столбца";
            this.mniGridAutoWidth.Click += new System.EventHandler(this.mniGridAutoWidth_Click);
            // 
            // mniGridAutoHeight
            // 
            this.mniGridAutoHeight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniGridAutoHeight.Name = "mniGridAutoHeight";
            this.mniGridAutoHeight.Size = new System.Drawing.Size(355, 24);
            this.mniGridAutoHeight.Text = "Автоподбор высоты строки";
            this.mniGridAutoHeight.Click += new System.EventHandler(this.mniGridAutoHeight_Click);
            // 
            // mniSeparator7
            // 
            this.mniSeparator7.Name = "mniSeparator7";
            this.mniSeparator7.Size = new System.Drawing.Size(352, 6);
            // 
            // mniCopySelectedRows
            // 
            this.mniCopySelectedRows.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniCopySelectedRows.Name = "mniCopySelectedRows";
            this.mniCopySelectedRows.Size = new System.Drawing.Size(355, 24);
            this.mniCopySelectedRows.Text = "Сделать выбранные точки начальными";
            this.mniCopySelectedRows.Click += new System.EventHandler(this.mniCopySelectedRows_Click);
            // 
            // mniSeparator8
            // 
            this.mniSeparator8.Name = "mniSeparator8";
            this.mniSeparator8.Size = new System.Drawing.Size(352, 6);
            // 
            // mniSelectRows
            // 
            this.mniSelectRows.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniSelectRows.Name = "mniSelectRows";
            this.mniSelectRows.Size = new System.Drawing.Size(355, 24);
            this.mniSelectRows.Text = "Выделить строку";
            this.mniSelectRows.Click += new System.EventHandler(this.mniSelectRows_Click);
            // 
            // mniSelectAll
            // 
            this.mniSelectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniSelectAll.Name = "mniSelectAll";
            this.mniSelectAll.Size = new System.Drawing.Size(355, 24);
            this.mniSelectAll.Text = "Выделить все";
            this.mniSelectAll.Click += new System.EventHandler(this.mniSelectAll_Click);
            // 
            // mniSeperator9
            // 
            this.mniSeperator9.Name = "mniSeperator9";
            this.mniSeperator9.Size = new System.Drawing.Size(352, 6);
            // 
            // mniExport
            // 
            this.mniExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mniExport.Name = "mniExport";
            this.mniExport.Size = new System.Drawing.Size(355, 24);
            this.mniExport.Text = "Экспорт...";
            this.mniExport.Click += new System.EventHandler(this.mniExport_Click);
            // 
            // splGridsST_V
            // 
            this.splGridsST_V.Dock = System.Windows.Forms.DockStyle.Right;
            this.splGridsST_V.Location = new System.Drawing.Point(1001, 0);
            this.splGridsST_V.Name = "splGridsST_V";
            this.splGridsST_V.Size = new System.Drawing.Size(4, 473);
            this.splGridsST_V.TabIndex = 17;
            this.splGridsST_V.TabStop = false;
            // 
            // splGridsRS_V
            // 
            this.splGridsRS_V.Location = new System.Drawing.Point(611, 0);
            this.splGridsRS_V.Name = "splGridsRS_V";
            this.splGridsRS_V.Size = new System.Drawing.Size(4, 473);
            this.splGridsRS_V.TabIndex = 7;
            this.splGridsRS_V.TabStop = false;
            this.splGridsRS_V.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splGrids_SplitterMoved);
            // 
            // grdOutput
            // 
            this.grdOutput.BackColorCursorSel = System.Drawing.Color.FromArgb(62, 114, 161);
            this.grdOutput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdOutput.CellAutoWidth = false;
            this.grdOutput.ColumnArr = null;
            ((Control)this.grdOutput).ContextMenuStrip = this.mnuGrid;
            this.grdOutput.CurrentRowIndex = -1;
            this.grdOutput.CursorHighLight = true;
            ((Control)this.grdOutput).Dock = System.Windows.Forms.DockStyle.Left;
            this.grdOutput.FlagsOfUserOperationsEnabled = 8201;
            this.grdOutput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdOutput.FormatsArr = null;
            this.grdOutput.GridBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.grdOutput.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdOutput.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdOutput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdOutput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdOutput.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdOutput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdOutput.HeaderOrientation = nmShared.nmGridHeaderOrientation.Vertical;
            this.grdOutput.HeaderStyle = nmShared.nmGridHeaderStyle.Both;
            ((Control)this.grdOutput).Location = new System.Drawing.Point(337, 0);
            this.grdOutput.Maxs = null;
            this.grdOutput.MenuImageList = null;
            this.grdOutput.Mins = null;
            ((Control)this.grdOutput).Name = "grdOutput";
            this.grdOutput.Redraw = true;
            this.grdOutput.ScrollPosH = 0;
            this.grdOutput.ScrollPosV = 0;
            ((Control)this.grdOutput).Size = new System.Drawing.Size(274, 473);
            this.grdOutput.SortColumnIndex = -1;
            this.grdOutput.SortDirection = nmShared.nmGridSortDirection.Ascendent;
            ((Control)this.grdOutput).TabIndex = 1;
            this.grdOutput.TextCaption = "Отклики";
            this.grdOutput.TextVisible = true;
            this.grdOutput.ValueArr = null;
            this.grdOutput.BeforeRowAdd += new nmGrid.nmEventHandlerBeforeRowAdd(this.grds_BeforeRowAdd);
            this.grdOutput.AfterRowAdd += new nmGrid.nmEventHandlerAfterRowAdd(this.grds_AfterRowAdd);
            this.grdOutput.BeforeRowDelete += new nmGrid.nmEventHandlerBeforeRowDelete(this.grds_BeforeRowDelete);
            this.grdOutput.AfterRowDelete += new nmGrid.nmEventHandlerAfterRowDelete(this.grds_AfterRowDelete);
            this.grdOutput.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grd_BeforeRowEditBegin);
            this.grdOutput.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdOutput.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdOutput.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdOutput.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grds_ColumnResize);
            this.grdOutput.RowResize += new nmGrid.nmEventHandlerRowResize(this.grds_RowResize);
            this.grdOutput.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grds_GridCopy);
            this.grdOutput.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grds_GridPaste);
            this.grdOutput.GridClipBoardDataCheck += new nmGrid.nmEventHandlerGridClipBoardDataCheck(this.grds_GridClipBoardDataCheck);
            this.grdOutput.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grds_Scroll);
            this.grdOutput.BeforeSort += new nmGrid.nmEventHandlerBeforeSort(this.grds_BeforeSort);
            this.grdOutput.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grds_AfterSort);
            this.grdOutput.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
            this.grdOutput.RowsDelete += new nmGrid.nmEventHandlerRowsDelete(this.grds_RowsDelete);
            this.grdOutput.RowsDeleteIsEnabled += new nmGrid.nmEventHandlerRowsDeleteIsEnabled(this.grds_RowsDeleteIsEnabled);
            this.grdOutput.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grds_AfterPaint);
            this.grdOutput.ShowFilters += new nmGrid.nmEventHandlerShowFilters(this.grgs_ShowFilters);
            this.grdOutput.QueryTableString += new nmGrid.nmEventHandlerQueryTableString(this.grdOutput_QueryTableString);
            this.grdOutput.QueryFilterGrid += new nmGrid.nmEventHandlerQueryFilterGrid(this.grds_QueryFilterGrid);
            ((Control)this.grdOutput).Enter += new System.EventHandler(this.grdOutput_Enter);
            // 
            // splGridsIR_V
            // 
            this.splGridsIR_V.Location = new System.Drawing.Point(333, 0);
            this.splGridsIR_V.Name = "splGridsIR_V";
            this.splGridsIR_V.Size = new System.Drawing.Size(4, 473);
            this.splGridsIR_V.TabIndex = 4;
            this.splGridsIR_V.TabStop = false;
            this.splGridsIR_V.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splGrids_SplitterMoved);
            // 
            // grdInput
            // 
            this.grdInput.BackColorCursorSel = System.Drawing.Color.FromArgb(62, 114, 161);
            this.grdInput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdInput.CellAutoWidth = false;
            this.grdInput.ColumnArr = null;
            ((Control)this.grdInput).ContextMenuStrip = this.mnuGrid;
            this.grdInput.CurrentRowIndex = -1;
            this.grdInput.CursorHighLight = true;
            ((Control)this.grdInput).Dock = System.Windows.Forms.DockStyle.Left;
            this.grdInput.FlagsOfUserOperationsEnabled = 15;
            this.grdInput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdInput.FormatsArr = null;
            this.grdInput.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdInput.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdInput.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdInput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdInput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdInput.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdInput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdInput.HeaderOrientation = nmShared.nmGridHeaderOrientation.Vertical;
            this.grdInput.HeaderStyle = nmShared.nmGridHeaderStyle.Both;
            ((Control)this.grdInput).Location = new System.Drawing.Point(0, 0);
            this.grdInput.Maxs = null;
            this.grdInput.MenuImageList = null;
            this.grdInput.Mins = null;
            ((Control)this.grdInput).Name = "grdInput";
            this.grdInput.Redraw = true;
            this.grdInput.ScrollPosH = 0;
            this.grdInput.ScrollPosV = 0;
            ((Control)this.grdInput).Size = new System.Drawing.Size(333, 473);
            this.grdInput.SortColumnIndex = -1;
            this.grdInput.SortDirection = nmShared.nmGridSortDirection.Ascendent;
            ((Control)this.grdInput).TabIndex = 0;
            this.grdInput.TextCaption = "Входные параметры";
            this.grdInput.TextVisible = true;
            this.grdInput.ValueArr = null;
            this.grdInput.BeforeRowAdd += new nmGrid.nmEventHandlerBeforeRowAdd(this.grds_BeforeRowAdd);
            this.grdInput.AfterRowAdd += new nmGrid.nmEventHandlerAfterRowAdd(this.grds_AfterRowAdd);
            this.grdInput.BeforeRowDelete += new nmGrid.nmEventHandlerBeforeRowDelete(this.grds_BeforeRowDelete);
            this.grdInput.AfterRowDelete += new nmGrid.nmEventHandlerAfterRowDelete(this.grds_AfterRowDelete);
            this.grdInput.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grd_BeforeRowEditBegin);
            this.grdInput.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdInput.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdInput.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdInput.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grds_ColumnResize);
            this.grdInput.RowResize += new nmGrid.nmEventHandlerRowResize(this.grds_RowResize);
            this.grdInput.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grds_GridCopy);
            this.grdInput.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grds_GridPaste);
            this.grdInput.GridClipBoardDataCheck += new nmGrid.nmEventHandlerGridClipBoardDataCheck(this.grds_GridClipBoardDataCheck);
            this.grdInput.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grds_Scroll);
            this.grdInput.BeforeSort += new nmGrid.nmEventHandlerBeforeSort(this.grds_BeforeSort);
            this.grdInput.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grds_AfterSort);
            this.grdInput.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
            this.grdInput.RowsDelete += new nmGrid.nmEventHandlerRowsDelete(this.grds_RowsDelete);
            this.grdInput.RowsDeleteIsEnabled += new nmGrid.nmEventHandlerRowsDeleteIsEnabled(this.grds_RowsDeleteIsEnabled);
            this.grdInput.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grds_AfterPaint);
            this.grdInput.ShowFilters += new nmGrid.nmEventHandlerShowFilters(this.grgs_ShowFilters);
            this.grdInput.QueryTableString += new nmGrid.nmEventHandlerQueryTableString(this.grdInput_QueryTableString);
            this.grdInput.QueryFilterGrid += new nmGrid.nmEventHandlerQueryFilterGrid(this.grds_QueryFilterGrid);
            ((Control)this.grdInput).Enter += new System.EventHandler(this.grdInput_Enter);
            // 
            // tableInfo
            // 
            this.tableInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableInfo.CurrentCallIndex = -1;
            this.tableInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.tableInfo.Location = new System.Drawing.Point(1005, 0);
            this.tableInfo.MinimumSize = new System.Drawing.Size(16, 0);
            this.tableInfo.Name = "tableInfo";
            this.tableInfo.ShowResizeButton = true;
            this.tableInfo.Size = new System.Drawing.Size(29, 473);
            this.tableInfo.TabIndex = 0;
            this.tableInfo.TopOffset = 0;
            this.tableInfo.DialogShowAbnormalPointInfo += new iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler(this.tableInfo_DialogShowAbnormalPointInfo);
            this.tableInfo.CurrentCallIndexChanged += new CurrentCallIndexChangedEventHandler(this.tableInfo_CurrentCallIndexChanged);
            // 
            // nmGridProtocolCtl
            // 
            this.Controls.Add(this.pnlMain);
            this.Name = "nmGridProtocolCtl";
            this.Size = new System.Drawing.Size(1034, 473);
            this.Load += new System.EventHandler(this.nmGridProtocolCtl_Load);
            this.VisibleChanged += new System.EventHandler(this.nmGridProtocolCtl_VisibleChanged);
            this.Enter += new System.EventHandler(this.nmGridProtocolCtl_Enter);
            this.Resize += new System.EventHandler(this.nmGridProtocolCtl_Resize);
            this.pnlMain.ResumeLayout(false);
            this.mnuGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
