/*
 * Shows a large two-dimensional value array through an MSFlexGrid ActiveX control that only ever
 * holds the rows and columns fitting on screen, scrolled by the control's own scroll bars.
 * InitGrid measures cells into per-row height and per-column width arrays in twips and builds
 * prefix sums for the bars. GridUpdateView then picks the visible slice from TopRow and LeftCol,
 * resizes the flex grid to it, writes header, text, fonts and colours, and paints selection and
 * cursor. Cursor, selection and viewport live in this control's fields, and their setters defer
 * redraws while GridRedraw is false. Horizontal header orientation transposes the data, so array
 * columns become grid rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmGrid
{
    public class nmFastGridCtl : UserControl, IMessageFilter
    {
        /// <summary>
        /// Public static copies of the shared grid constants. They are mutable, so changing one
        /// affects every instance. ciArrDimRow and ciArrDimCol are passed to nmArrayHelper.Count in
        /// GetStringValue as the dimension numbers for rows and columns of the value array.
        /// </summary>
        public static int ciMinColWidth = nmGridConst.ciMinColWidth;
        public static int ciMinRowHeight = nmGridConst.ciMinRowHeight;
        public static int ciArrDimRow = nmGridConst.ciArrDimRow;
        public static int ciArrDimCol = nmGridConst.ciArrDimCol;
        /// <summary>
        /// Pixel padding added to measured text before clamping to the minimums. CalcCellSizePixel
        /// and the per-cell InitColumnWidthAndHeight use both offsets; the column-wide measurement
        /// and InitHeaderHeight add only the height offset.
        /// </summary>
        public static int ciCellWidthOffset = 5;
        public static int ciCellHeightOffset = 4;

        /// <summary>
        /// The vertical bar's Value is a position in twips of summed row height, scaled down by
        /// m_dKHeight. Its ValueChanged handler turns that position back into TopRow.
        /// </summary>
        public VScrollBar vScrollBar;
        /// <summary>
        /// Holds the horizontal bar and pnlFake, a 16-pixel square docked right so the horizontal
        /// bar stops where the vertical bar's column begins. pnlFake is enabled and disabled
        /// together with the vertical bar.
        /// </summary>
        private Panel pnlHScoll;
        public HScrollBar hScrollBar;
        private Panel pnlFake;
        private Panel pnlGridWindowlessErrorPath;
        /// <summary>
        /// Holds only the visible slice of the data. Its own scroll bars and user resizing are
        /// switched off in the constructor, and every render clears and rewrites it.
        /// </summary>
        private AxMSFlexGridLib.AxMSFlexGrid grdMain;
        /// <summary>
        /// Created inactive and only exposed through ToolTipSettings.
        /// </summary>
        private ToolTip toolTipMain;
        /// <summary>
        /// Supplies header pictures chosen by nmGridColumnInfo.PicIndex. Its image width is added
        /// to the measured header width of such columns.
        /// </summary>
        private ImageList imageList1;
        /// <summary>
        /// Set first thing in Dispose. PreFilterMessage and GridUpdateView return at once when it
        /// is true, so messages and redraws arriving during teardown do not touch the grid.
        /// </summary>
        public bool Disposing_PATCH = false;

        /// <summary>
        /// Win32 message ids compared against Message.Msg in WndProc and PreFilterMessage.
        /// </summary>
        const int WM_PAINT = 0x000F;
        const int WM_KEYDOWN = 0x0100;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        private System.ComponentModel.IContainer components;

        public nmFastGridCtl()
        {
            // InitializeComponent must run first because every line below uses grdMain.
            InitializeComponent();
            grdMain.GridColor = Color.FromArgb(225, 225, 225);
            // MeasureTrailingSpaces makes the padding appended to measured samples, such as the
            // two spaces after header text, count toward the width. NoClip keeps text from being
            // clipped to the layout width.
            _newStringFormat.FormatFlags =  StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;
            // The flex grid never scrolls itself. Scrolling is done by re-rendering a different
            // slice, driven by vScrollBar and hScrollBar.
            grdMain.ScrollBars = MSFlexGridLib.ScrollBarsSettings.flexScrollBarNone;
            grdMain.AllowUserResizing = MSFlexGridLib.AllowUserResizeSettings.flexResizeNone;
            // With zero columns, the Cell* and colour property setters below, which all test
            // grdMain.Cols > 0, are ignored until the first render gives the grid columns.
            grdMain.Cols = 0;
            // Kept for the control's lifetime. Its DpiX and DpiY drive every pixel/twip
            // conversion, and it measures text in the per-cell paths. Dispose releases it, after
            // which those conversions cannot run.
            _graphics = CreateGraphics();
            // The filter sees messages for every window in the application, not just this control.
            // Dispose removes it; without that, the application would keep calling into a disposed
            // control.
            Application.AddMessageFilter(this);
        }

        protected override void Dispose(bool disposing)
        {
            // Raised before anything is released, so a message filtered or a redraw started while
            // Dispose runs sees the flag and returns.
            Disposing_PATCH = true;
            // Removed before _graphics is disposed, because PreFilterMessage can lead to focus
            // changes and redraws that need it.
            Application.RemoveMessageFilter(this);
            if (_graphics != null)
            {
                _graphics.Dispose();
                _graphics = null;
            }
            // The grid is hidden before the base class disposes it; from the finalizer (disposing false) its window
            // is left alone: under Mono the display is gone by then and the call ended the process with an error.
            if (disposing)
                grdMain.Visible = false;
            if (disposing)
            {
                if (components != null)
                {
                    // components owns toolTipMain and imageList1.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The flex grid sits in a fill-docked panel, the vertical bar docks
        /// right, and the bottom panel carries the horizontal bar and pnlFake. The fill panel is
        /// added first so it docks last and takes the space the other two leave. Scroll ranges set
        /// here are overwritten by InitGridScrollBars once data is loaded, and only ValueChanged
        /// events drive scrolling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmFastGridCtl));
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.pnlHScoll = new System.Windows.Forms.Panel();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.pnlFake = new System.Windows.Forms.Panel();
            this.pnlGridWindowlessErrorPath = new System.Windows.Forms.Panel();
            this.grdMain = new AxMSFlexGridLib.AxMSFlexGrid();
            this.toolTipMain = new System.Windows.Forms.ToolTip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pnlHScoll.SuspendLayout();
            this.pnlGridWindowlessErrorPath.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
            this.SuspendLayout();
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Location = new System.Drawing.Point(544, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(16, 264);
            this.vScrollBar.TabIndex = 6;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
            // 
            // pnlHScoll
            // 
            this.pnlHScoll.Controls.Add(this.hScrollBar);
            this.pnlHScoll.Controls.Add(this.pnlFake);
            this.pnlHScoll.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlHScoll.Location = new System.Drawing.Point(0, 264);
            this.pnlHScoll.Name = "pnlHScoll";
            this.pnlHScoll.Size = new System.Drawing.Size(560, 16);
            this.pnlHScoll.TabIndex = 5;
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hScrollBar.LargeChange = 100;
            this.hScrollBar.Location = new System.Drawing.Point(0, 0);
            this.hScrollBar.Maximum = 1000;
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(544, 16);
            this.hScrollBar.SmallChange = 100;
            this.hScrollBar.TabIndex = 0;
            this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
            // 
            // pnlFake
            // 
            this.pnlFake.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlFake.Location = new System.Drawing.Point(544, 0);
            this.pnlFake.Name = "pnlFake";
            this.pnlFake.Size = new System.Drawing.Size(16, 16);
            this.pnlFake.TabIndex = 1;
            // 
            // pnlGridWindowlessErrorPath
            // 
            this.pnlGridWindowlessErrorPath.Controls.Add(this.grdMain);
            this.pnlGridWindowlessErrorPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGridWindowlessErrorPath.Location = new System.Drawing.Point(0, 0);
            this.pnlGridWindowlessErrorPath.Name = "pnlGridWindowlessErrorPath";
            this.pnlGridWindowlessErrorPath.Size = new System.Drawing.Size(544, 264);
            this.pnlGridWindowlessErrorPath.TabIndex = 8;
            // 
            // grdMain
            // 
            this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMain.Location = new System.Drawing.Point(0, 0);
            this.grdMain.Name = "grdMain";
            this.grdMain.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("grdMain.OcxState")));
            this.grdMain.Size = new System.Drawing.Size(544, 264);
            this.grdMain.TabIndex = 8;
            // 
            // toolTipMain
            // 
            this.toolTipMain.Active = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Expand_small.png");
            this.imageList1.Images.SetKeyName(1, "down_6282_gray.png");
            this.imageList1.Images.SetKeyName(2, "up_6282_gray.png");
            this.imageList1.Images.SetKeyName(3, "down_6282_gray.png");
            this.imageList1.Images.SetKeyName(4, "up_6282_gray.png");
            this.imageList1.Images.SetKeyName(5, "gray_16.png");
            this.imageList1.Images.SetKeyName(6, "gray2_16.png");
            this.imageList1.Images.SetKeyName(7, "gray3_16.png");
            this.imageList1.Images.SetKeyName(8, "red_16.png");
            this.imageList1.Images.SetKeyName(9, "gray4_16.png");
            this.imageList1.Images.SetKeyName(10, "test_16.png");
            this.imageList1.Images.SetKeyName(11, "test2_16.png");
            this.imageList1.Images.SetKeyName(12, "test3_16.png");
            // 
            // nmFastGridCtl
            // 
            this.Controls.Add(this.pnlGridWindowlessErrorPath);
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.pnlHScoll);
            this.Name = "nmFastGridCtl";
            this.Size = new System.Drawing.Size(560, 280);
            this.VisibleChanged += new System.EventHandler(this.twbFastGrid_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.twbFastGrid_KeyDown);
            this.Resize += new System.EventHandler(this.twbFastGrid_Resize);
            this.pnlHScoll.ResumeLayout(false);
            this.pnlGridWindowlessErrorPath.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
            this.ResumeLayout(false);

        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
            }
        }

        /// <summary>
        /// Runs before dispatch for every message the application's loop pulls, whatever window it
        /// targets. Returning true swallows the message; returning false lets it be dispatched
        /// normally.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            try
            {
                // Checked apart from the Disposing property because this flag is already set when
                // Dispose starts.
                if (Disposing_PATCH) return false;

                // Handle and grdMain.hWnd are read below. Reading Handle on a control without a
                // window would create one, so nothing is done until both windows exist and neither
                // is being recreated or disposed.
                if (this.Disposing || !this.Created || !this.IsHandleCreated || this.RecreatingHandle
                || grdMain.Disposing || !grdMain.Created || !grdMain.IsHandleCreated || grdMain.RecreatingHandle)
                {
                    return false;
                }

                // A mouse button down on any window inside this control moves focus to the
                // control, unless it lands on the editor returned by hQueryCurrentEditor handlers.
                // Clicks in that editor therefore keep its focus.
                if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN)
                {
                    if (nmWin32.IsChild(this.Handle, m.HWnd))
                    {
                        Control c = FireFastGridQueryCurrentEditor();
                        if (c == null || c.Handle != m.HWnd)
                            this.Focus();
                    }
                }

                // Messages addressed to the flex grid window go to MessageFilterFunc when one is
                // set, and its return value decides whether the message is swallowed. WParam and
                // LParam are truncated to 32 bits with unchecked, so 64-bit values do not throw.
                if (m.HWnd == (IntPtr)grdMain.hWnd)
                {
                    if (MessageFilterFunc != null)
                    {
                        return MessageFilterFunc(m.HWnd, (uint)m.Msg, unchecked((int)m.WParam.ToInt64()), unchecked((int)m.LParam.ToInt64()));
                    }
                }
                else if (m.Msg == WM_KEYDOWN && (int)m.WParam == (int)Keys.Delete)
                {
                    Control c = FireFastGridQueryCurrentEditor();
                    if (c != null && c.Handle == m.HWnd)
                    {
                        nmWin32.SendMessage(m.HWnd, (uint)m.Msg, (int)m.WParam, m.LParam);
                        return true;
                    }
                }

                return false;
            }
            catch (Exception exc)
            {
                SharedLog.AddToLog("nmFastGridCtl.PreFilterMessage", exc, true);
                return false;
            }
        }

        /// <summary>
        /// Direct access to the wrapped flex grid. Its rows, columns, text and formatting are
        /// rewritten by each GridUpdateView, so changes made through it last only until the next
        /// render.
        /// </summary>
        public AxMSFlexGridLib.AxMSFlexGrid Grid => grdMain;

        /// <summary>
        /// PreFilterMessage compares message targets against this handle.
        /// </summary>
        public int hWnd => grdMain.hWnd;

        public bool WordWrap
        {
            get => grdMain.WordWrap;
            set => grdMain.WordWrap = value;
        }

        private int m_iTwbFastGrdCols;
        /// <summary>
        /// Once InitGridScrollBars has counted widths, this returns that count: visible array
        /// columns in vertical mode, every array row in horizontal mode. Before that it returns the
        /// slice column count stored by the last render. The setter writes only that fallback
        /// field, so it has no effect once widths are counted.
        /// </summary>
        public int Cols
        {
            get
            {
                if (m_iWidthCount <= 0) return m_iTwbFastGrdCols;
                return m_iWidthCount;
            }
            set { m_iTwbFastGrdCols = value; }
        }
        private int m_iTwbFastGrdRows;
        /// <summary>
        /// Mirror of Cols. After InitGridScrollBars this is every array row in vertical mode, or
        /// the visible array columns in horizontal mode; before that it is the slice row count from
        /// the last render. The setter only writes the fallback field.
        /// </summary>
        public int Rows
        {
            get
            {
                if (m_iHeightCount <= 0) return m_iTwbFastGrdRows;
                return m_iHeightCount;
            }
            set { m_iTwbFastGrdRows = value; }
        }
        /// <summary>
        /// A FixedCols value equal to the current column count is never assigned directly. The grid
        /// is grown by one column, the fixed count is assigned while a scrollable column exists,
        /// and the grid is shrunk back, leaving every column fixed. An unchanged value returns at
        /// once.
        /// </summary>
        protected void PatchGridSetFixedCols(int iNewFixedCols)
        {
            if (iNewFixedCols == grdMain.FixedCols) return;
            if (iNewFixedCols == grdMain.Cols)
            {
                grdMain.Cols = iNewFixedCols + 1;
                grdMain.FixedCols = iNewFixedCols;
                grdMain.Cols = iNewFixedCols;
            }
            else grdMain.FixedCols = iNewFixedCols;
        }
        /// <summary>
        /// Same sequence as PatchGridSetFixedCols, applied to rows: grow by one row, assign
        /// FixedRows, shrink back.
        /// </summary>
        protected void PatchGridSetFixedRows(int iNewFixedRows)
        {
            if (iNewFixedRows == grdMain.FixedRows) return;
            if (iNewFixedRows == grdMain.Rows)
            {
                grdMain.Rows = iNewFixedRows + 1;
                grdMain.FixedRows = iNewFixedRows;
                grdMain.Rows = iNewFixedRows;
            }
            else grdMain.FixedRows = iNewFixedRows;
        }

        private int m_iTwbFastGrdFixedRows;
        /// <summary>
        /// The stored value is authoritative. It reaches grdMain only when the grid already has at
        /// least that many rows; GridRedraw re-applies it on every switch to true, so a value
        /// stored early takes effect later. TopRow is raised to the fixed count so fixed rows never
        /// scroll, but the TopRow setter ignores this while vScrollBar.Maximum is 0.
        /// </summary>
        public int FixedRows
        {
            get => m_iTwbFastGrdFixedRows; set
            {
                m_iTwbFastGrdFixedRows = value;
                if (grdMain.Rows >= m_iTwbFastGrdFixedRows)
                    PatchGridSetFixedRows(m_iTwbFastGrdFixedRows);
                if (m_iTwbFastGrdTopRow < m_iTwbFastGrdFixedRows)
                    TopRow = m_iTwbFastGrdFixedRows;
            }
        }

        private int m_iTwbFastGrdFixedCols;
        /// <summary>
        /// Same rules as FixedRows, applied to columns. The LeftCol setter has no guard on the
        /// scroll range, so LeftCol is always raised to the fixed count here.
        /// </summary>
        public int FixedCols
        {
            get => m_iTwbFastGrdFixedCols; set
            {
                m_iTwbFastGrdFixedCols = value;
                if (grdMain.Cols >= m_iTwbFastGrdFixedCols)
                    PatchGridSetFixedCols(m_iTwbFastGrdFixedCols);
                if (m_iTwbFastGrdLeftCol < m_iTwbFastGrdFixedCols)
                    LeftCol = m_iTwbFastGrdFixedCols;
            }
        }

        private int m_iTwbFastGrdRow;
        public int Row
        {
            // Negative values are ignored. Assigning Row collapses the selection onto the cursor:
            // RowSel takes the new row and ColSel is reset to the current column. Each of those
            // setters can trigger its own GridUpdateView when redraw is on.
            get => m_iTwbFastGrdRow; set { if (value < 0) return; RowSel = m_iTwbFastGrdRow = value; ColSel = m_iTwbFastGrdCol; }
        }
        private int m_iTwbFastGrdCol;
        public int Col
        {
            // Same collapse as Row, but with redraw suspended. RowSel and ColSel then only mark a
            // pending update, and restoring GridRedraw runs a single GridUpdateView. The catch
            // makes sure the old redraw state is always restored.
            get => m_iTwbFastGrdCol; set
            {
                if (value < 0) return;
                bool bOldRedraw = GridRedraw;
                GridRedraw = false;
                try
                {
                    ColSel = m_iTwbFastGrdCol = value; RowSel = m_iTwbFastGrdRow;
                }
                catch { }
                GridRedraw = bOldRedraw;
            }
        }
        /// <summary>
        /// Out flag of the four index conversion methods. Each call resets it, so it must be read
        /// right after the call it belongs to; the methods also return 0 on failure, which is
        /// otherwise a valid position.
        /// </summary>
        private bool m_bError = false;
        /// <summary>
        /// In vertical mode this is a position in m_arrListColIndexs, not an array column index. In
        /// horizontal mode it is the first array row shown, which becomes the first grid column.
        /// </summary>
        private int m_iTwbFastGrdLeftCol;

        /// <summary>
        /// The first array row rendered below the fixed rows in vertical mode. In horizontal mode
        /// it is a position among visible array columns.
        /// </summary>
        private int m_iTwbFastGrdTopRow;

        /// <summary>
        /// Recomputed by UpdateIndexes from the last entry of the slice, so the value reflects what
        /// the last render computed.
        /// </summary>
        private int m_iTwbFastGrdBottomRow;

        /// <summary>
        /// Twips are 1/1440 inch, so twips = pixels × 1440 / DPI. At 96 DPI one pixel is 15 twips.
        /// </summary>
        public const int TWIP_PER_INCH = 1440;
        /// <summary>
        /// Per-row flag. True lets measurement raise the row's height. False, set by set_RowHeight,
        /// keeps the height unless it is still -1.
        /// </summary>
        public bool[] m_bArrRowAutoHeight;
        /// <summary>
        /// Heights in twips indexed by array row in vertical mode and by array column in horizontal
        /// mode. -1 marks a slot not yet measured.
        /// </summary>
        public int[] m_iArrRowHeight;
        /// <summary>
        /// Widths in twips indexed by array column in vertical mode and by array row in horizontal
        /// mode. -1 marks a slot not yet measured.
        /// </summary>
        public int[] m_iArrColWidth;

        /// <summary>
        /// Shared by GridRedraw and Redraw. While false, view updates are recorded in
        /// m_bGridUpdateViewOnRedraw instead of being drawn.
        /// </summary>
        private bool m_bRedraw = true;
        /// <summary>
        /// True when InitGridScrollBars ran with redraw off, which builds the prefix sums but
        /// leaves the bars unsized. Redraw = true then runs it again. It starts true so the first
        /// Redraw = true sizes the bars.
        /// </summary>
        private bool m_bInitGridScrollBarsNeed = true;

        /// <summary>
        /// Set while GridUpdateViewAndScrollBars writes scroll bar values. It stops the
        /// ValueChanged handlers from feeding those values back into TopRow and LeftCol.
        /// </summary>
        private bool m_bDisableVScroll = false;
        private bool m_bDisableHScroll = false;
        private int m_iTwbFastGrdRightCol;

        /// <summary>
        /// Index values of the visible columns in display (GridIndex) order, rebuilt by
        /// InitListColIndexs. In vertical mode Col, ColSel and LeftCol are positions in this list.
        /// </summary>
        private ArrayList m_arrListColIndexs = new ArrayList();
        /// <summary>
        /// m_ColumnArr indices of the column-info entries in the current slice, fixed entries
        /// first. Position i is grid column i in vertical mode and grid row i in horizontal mode.
        /// </summary>
        private ArrayList m_arrColsIndexs = new ArrayList();
        /// <summary>
        /// Array row indices in the current slice, fixed rows first. Position i is grid row i in
        /// vertical mode and grid column i in horizontal mode.
        /// </summary>
        private ArrayList m_arrRowsIndexs = new ArrayList();

        /// <summary>
        /// The far corner of the selection. Together with Col and Row it bounds the rectangle that
        /// DrawSelectCells paints.
        /// </summary>
        private int m_iTwbFastGrdColSel;
        private int m_iTwbFastGrdRowSel;
        /// <summary>
        /// Totals and counts in twips built by InitGridScrollBars. They cover visible columns only
        /// in vertical mode and visible array columns in the heights in horizontal mode.
        /// </summary>
        private int m_iColWidthSum;
        private int m_iRowHeightSum;
        private int m_iHeightCount;
        private int m_iWidthCount;
        /// <summary>
        /// Prefix sums in twips: element k is the total size of the first k entries, starting with
        /// 0. For widths 1000, 800 they are [0, 1000, 1800]. Scroll bar values are mapped through
        /// them in both directions.
        /// </summary>
        private int[] m_iArrWSums = null;
        private int[] m_iArrHSums = null;
        /// <summary>
        /// Ratio Maximum / (Maximum − LargeChange). It stretches the reachable range of a scroll
        /// bar over the full content total. For total 10000 twips and a 4000-twip page, K =
        /// 10000/6000 ≈ 1.667, so thumb value 6000 maps to 10000.
        /// </summary>
        private double m_dKWidth;
        private double m_dKHeight;
        private Graphics _graphics = null;
        /// <summary>
        /// The caller's array itself, not a copy. Row 0 holds header text: header code reads [0,
        /// column] as a caption, and the type scans during measurement start at row 1.
        /// </summary>
        private object[,] m_arrValues = null;
        /// <summary>
        /// Per array column settings read throughout: Index, GridIndex (display position), Visible,
        /// Width (negative means auto), Format and WorkFormat, Font, colours and PicIndex.
        /// </summary>
        private nmGridColumnInfo[] m_ColumnArr = null;
        /// <summary>
        /// Set when a view update was requested while redraw was off. It is replayed once when
        /// GridRedraw becomes true.
        /// </summary>
        private bool m_bGridUpdateViewOnRedraw = false;
        private nmGridHeaderOrientation m_nmghoHeaderOrientation = nmGridHeaderOrientation.Vertical;
        /// <summary>
        /// Grid coordinates of the cursor cell in the slice, and the colours that cell had before
        /// selection painting. GetColorsFromCursorCell captures them and DrawCursorCell writes them
        /// back, so the cursor cell keeps its own colours inside a painted selection.
        /// </summary>
        private int m_iCurRow;
        private int m_iCurCol;
        private Color m_cCurBackColor;
        private Color m_cCurForeColor;
        /// <summary>
        /// True while a scroll bar's ValueChanged handler runs. GridUpdateViewAndScrollBars then
        /// leaves both bars alone instead of writing back the value being handled.
        /// </summary>
        private bool m_bhScrollBar = false;
        private bool m_bvScrollBar = false;
        /// <summary>
        /// Suppresses hColumnResize from InitGrid and the three-argument GridUpdateView, and
        /// hAfterMPntBeforeSlctPnt during rendering.
        /// </summary>
        private bool _bSkipFireEvent = false;
        private bool m_bCursorHighLight = true;
        private StringFormat _newStringFormat = new StringFormat();

        /// <summary>
        /// Returns the slice position of an array row. In vertical mode it searches
        /// m_arrRowsIndexs. In horizontal mode the argument is an array column Index, matched
        /// against the Index of each slice column. When no match is found it returns 0 with
        /// m_bError set, so callers must test the flag.
        /// </summary>
        private int ArrayRowIndexToGridRowIndex(int iArrayIndex)
        {
            m_bError = false;
            if (m_arrRowsIndexs == null)
            {
                m_bError = true;
                return 0;
            }
            // Only the slice is searched, so a row that is scrolled out of view counts as not
            // found.
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                for (int i = 0; i < m_arrRowsIndexs.Count; i++)
                {
                    if (iArrayIndex == (int)m_arrRowsIndexs[i]) return i;
                }
            }
            else
            {
                for (int i = 0; i < m_arrColsIndexs.Count; i++)
                {
                    if (iArrayIndex == m_ColumnArr[(int)m_arrColsIndexs[i]].Index) return i;
                }
            }
            m_bError = true;
            return 0;
        }
        /// <summary>
        /// Mirror of ArrayRowIndexToGridRowIndex. Vertical mode matches column Index values in the
        /// slice; horizontal mode matches array rows, which are grid columns there. Not found gives
        /// 0 with m_bError set.
        /// </summary>
        public int ArrayColIndexToGridColIndex(int iArrayIndex)
        {
            m_bError = false;
            if (m_arrColsIndexs == null)
            {
                m_bError = true;
                return 0;
            }
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                for (int i = 0; i < m_arrColsIndexs.Count; i++)
                {
                    if (m_ColumnArr[(int)m_arrColsIndexs[i]].Index == iArrayIndex) return i;
                }
            }
            else
            {
                for (int i = 0; i < m_arrRowsIndexs.Count; i++)
                {
                    if ((int)m_arrRowsIndexs[i] == iArrayIndex) return i;
                }
            }
            m_bError = true;
            return 0;
        }
        /// <summary>
        /// Inverse mapping from a slice position to an array index. In horizontal mode it returns
        /// the m_ColumnArr index stored at that position, not the column's Index field. An empty
        /// slice gives -1. When the grid holds only fixed rows and the position lies among them,
        /// the first entry is returned with m_bError set.
        /// </summary>
        public int GridRowIndexToArrayRowIndex(int iGridIndex)
        {
            m_bError = false;
            if (m_arrRowsIndexs == null || m_arrRowsIndexs.Count == 0)
            {
                m_bError = true;
                return -1;
            }
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (iGridIndex <= m_iTwbFastGrdFixedRows
                    && m_iTwbFastGrdRows == m_iTwbFastGrdFixedRows)
                {
                    m_bError = true;
                    return (int)m_arrRowsIndexs[0];
                }
                // Positions past the slice make ArrayList throw ArgumentOutOfRangeException.
                // SetSelCurFromMouseCor clamps the mouse position before calling.
                return (int)m_arrRowsIndexs[iGridIndex];
            }
            else
            {
                if (iGridIndex <= m_iTwbFastGrdFixedRows
                    && m_iTwbFastGrdRows == m_iTwbFastGrdFixedRows)
                {
                    m_bError = true;
                    return (int)m_arrColsIndexs[0];
                }
                return (int)m_arrColsIndexs[iGridIndex];
            }
        }
        /// <summary>
        /// Slice column position to array index. An empty slice returns 0, not -1. In horizontal
        /// mode the slice rows list is used, and a position past its end returns -1 without setting
        /// m_bError.
        /// </summary>
        public int GridColIndexToArrayColIndex(int iGridIndex)
        {
            m_bError = false;
            if (m_arrColsIndexs == null || m_arrColsIndexs.Count == 0)
            {
                m_bError = true;
                return 0;
            }
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (iGridIndex < m_iTwbFastGrdFixedCols
                    && m_iTwbFastGrdCols == m_iTwbFastGrdFixedCols)
                {
                    m_bError = true;
                    return (int)m_arrColsIndexs[0];
                }
                return (int)m_arrColsIndexs[iGridIndex];
            }
            else
            {
                if (iGridIndex < m_iTwbFastGrdFixedRows
                    && m_iTwbFastGrdRows == m_iTwbFastGrdFixedRows)
                {
                    m_bError = true;
                    return (int)m_arrRowsIndexs[0];
                }
                if (iGridIndex >= m_arrRowsIndexs.Count) return -1;
                return (int)m_arrRowsIndexs[iGridIndex];
            }
        }

        /// <summary>
        /// No range check here. GridUpdateView clamps the stored value to Cols − 1 after rendering.
        /// Every change renders and resynchronises both scroll bars.
        /// </summary>
        public int LeftCol
        {
            get => m_iTwbFastGrdLeftCol;
            set
            {
                int iNewLeftCol = value;
                if (m_iTwbFastGrdLeftCol == iNewLeftCol) return;
                m_iTwbFastGrdLeftCol = iNewLeftCol;
                GridUpdateViewAndScrollBars();
            }
        }
        /// <summary>
        /// Ignored while the vertical bar's Maximum is 0, which InitGridScrollBars sets when there
        /// is no column info. Any other change renders and resynchronises the bars.
        /// </summary>
        public int TopRow
        {
            get => m_iTwbFastGrdTopRow;
            set
            {
                int iNewTopRow = value;
                if (m_iTwbFastGrdTopRow == iNewTopRow) return;
                if (vScrollBar.Maximum == 0) return;
                m_iTwbFastGrdTopRow = iNewTopRow;
                GridUpdateViewAndScrollBars();
            }
        }
        public int BottomRow => m_iTwbFastGrdBottomRow;
        /// <summary>
        /// The slice lists as the user sees them. In horizontal mode the columns on screen come
        /// from array rows, so the two lists swap roles.
        /// </summary>
        public ArrayList UserVisibleColsArray
        {
            get => m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_arrColsIndexs : m_arrRowsIndexs;
        }
        public ArrayList UserVisibleRowsArray
        {
            get => m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_arrRowsIndexs : m_arrColsIndexs;
        }
        /// <summary>
        /// The ordered visible column Index list, covering every visible column and not just the
        /// slice.
        /// </summary>
        public ArrayList VisibleColsArray => m_arrListColIndexs;
        /// <summary>
        /// The assigned value triggers a render, but UpdateIndexes then replaces it with the
        /// slice's last column, so the stored value reflects the render.
        /// </summary>
        public int RightCol
        {
            get => m_iTwbFastGrdRightCol;
            set
            {
                int iNewLeftCol = value;
                if (m_iTwbFastGrdRightCol == iNewLeftCol) return;
                m_iTwbFastGrdRightCol = iNewLeftCol;
                GridUpdateViewAndScrollBars();
            }
        }
        /// <summary>
        /// Height of rows 0 through iRow inclusive, divided by m_dKHeight to give a scroll bar
        /// value. With heights 300 each, m_iArrHSums is [0,300,600,900]; with K 1.5, row 1 gives
        /// 600/1.5 = 400. Out-of-range rows give 0.
        /// </summary>
        private int GetSumHeightToRow(int iRow)
        {
            if (m_iArrHSums == null || iRow + 1 >= m_iArrHSums.Length || iRow < 0) return 0;
            return (int)(m_iArrHSums[iRow + 1] / m_dKHeight);
        }
        /// <summary>
        /// Width of the columns before iCol (exclusive), scaled to a scroll bar value. With sums
        /// [0,1000,1800] and K 2, column 2 gives 1800/2 = 900. Out-of-range columns give 0.
        /// </summary>
        private int GetSumWidthToCol(int iCol)
        {
            if (m_iArrWSums == null || iCol >= m_iArrWSums.Length || iCol < 0) return 0;
            return (int)(m_iArrWSums[iCol] / m_dKWidth);
        }
        private void UpdateSelFromGrid()
        {
        }
        /// <summary>
        /// Assigning an unchanged value does nothing. A change renders at once when redraw is on,
        /// otherwise it marks a pending update.
        /// </summary>
        public int ColSel
        {
            get => m_iTwbFastGrdColSel;
            set
            {
                if (m_iTwbFastGrdColSel == value) return;
                m_iTwbFastGrdColSel = value;
                if (GridRedraw) GridUpdateView();
                else m_bGridUpdateViewOnRedraw = true;
            }
        }
        public int RowSel
        {
            get => m_iTwbFastGrdRowSel;
            set
            {
                if (m_iTwbFastGrdRowSel == value) return;
                m_iTwbFastGrdRowSel = value;
                if (GridRedraw) GridUpdateView();
                else m_bGridUpdateViewOnRedraw = true;
            }
        }
        protected bool GridRedraw
        {
            // Turning redraw on first replays any pending view update. It then re-applies
            // FixedRows and FixedCols, so counts stored while the grid had too few rows or columns
            // take effect. The flex grid itself is touched only while it is visible;
            // twbFastGrid_VisibleChanged applies the state when it becomes visible.
            set
            {
                m_bRedraw = value;
                if (m_bRedraw && m_bGridUpdateViewOnRedraw)
                {
                    GridUpdateView();
                    m_bGridUpdateViewOnRedraw = false;
                }
                if (grdMain.Visible)
                {
                    if (m_bRedraw)
                    {
                        FixedRows = m_iTwbFastGrdFixedRows;
                        FixedCols = m_iTwbFastGrdFixedCols;
                    }
                    grdMain.Redraw = m_bRedraw;
                    grdMain.Refresh();
                }
            }
            get => m_bRedraw;
        }
        /// <summary>
        /// m_bRedraw is set before the rest so InitGridScrollBars does not defer itself again. On
        /// true, deferred scroll bar sizing is completed, the view and bars are synchronised, and
        /// hUpdateFalseHeader is raised before GridRedraw pushes the state to the flex grid.
        /// </summary>
        public bool Redraw
        {
            get => m_bRedraw;
            set
            {
                m_bRedraw = value;
                if (m_bRedraw)
                {
                    if (m_bInitGridScrollBarsNeed)
                    {
                        InitGridScrollBars(ref m_ColumnArr);
                        m_bInitGridScrollBarsNeed = false;
                    }
                    GridUpdateViewAndScrollBars();
                    FireUpdateFalseHeader();
                }
                GridRedraw = value;
            }
        }
        public MSFlexGridLib.FillStyleSettings FillStyle
        {
            set => grdMain.FillStyle = value;
            get => grdMain.FillStyle;
        }
        /// <summary>
        /// These Cell* setters act on whatever range grdMain currently has selected, which the
        /// render leaves at the cursor cell. Any formatting set this way is overwritten by the next
        /// render. All are ignored while the grid has no columns.
        /// </summary>
        public short CellAlignment
        {
            set { if (grdMain.Cols > 0) { grdMain.CellAlignment = value; } }
            get => grdMain.CellAlignment;
        }
        /// <summary>
        /// Every back colour written to the flex grid passes through here. Pure black is swapped
        /// for Color.FromArgb(0,0,0,1): alpha 0, blue 1, so it is never the exact Color.Black
        /// value. Other colours pass unchanged.
        /// </summary>
        private Color CorrectBackColor(Color clr)
        {
            if (Color.Black == clr)
            {
                return Color.FromArgb(0, 0, 0, 1);
            }
            else
            {
                return clr;
            }
        }
        public Color CellBackColor
        {
            get => grdMain.CellBackColor;
            set { if (grdMain.Cols > 0) { grdMain.CellBackColor = CorrectBackColor(value); } }
        }
        public Color CellForeColor
        {
            get => grdMain.CellForeColor;
            set { if (grdMain.Cols > 0) { grdMain.CellForeColor = value; } }
        }
        public bool CellFontBold
        {
            get => grdMain.CellFontBold;
            set { if (grdMain.Cols > 0) { grdMain.CellFontBold = value; } }
        }
        public bool CellFontItalic
        {
            get => grdMain.CellFontItalic;
            set { if (grdMain.Cols > 0) { grdMain.CellFontItalic = value; } }
        }
        public string CellFontName
        {
            get => grdMain.CellFontName;
            set { if (grdMain.Cols > 0) { grdMain.CellFontName = value; } }
        }
        public float CellFontSize
        {
            get => grdMain.CellFontSize;
            set { if (grdMain.Cols > 0) { grdMain.CellFontSize = value; } }
        }
        public bool CellFontStrikeThrough
        {
            get => grdMain.CellFontStrikeThrough;
            set { if (grdMain.Cols > 0) { grdMain.CellFontStrikeThrough = value; } }
        }
        public bool CellFontUnderline
        {
            get => grdMain.CellFontUnderline;
            set { if (grdMain.Cols > 0) { grdMain.CellFontUnderline = value; } }
        }
        public MSFlexGridLib.AllowUserResizeSettings AllowUserResizing
        {
            get => grdMain.AllowUserResizing;
            set { if (grdMain.Cols > 0) { grdMain.AllowUserResizing = value; } }
        }
        /// <summary>
        /// Geometry of the flex grid's current cell, which each render moves while painting. Read
        /// these only after positioning grdMain's Row and Col.
        /// </summary>
        public int CellLeft => grdMain.CellLeft;

        public int CellTop => grdMain.CellTop;

        public int CellWidth => grdMain.CellWidth;

        public int CellHeight => grdMain.CellHeight;

        public short GridLineWidth
        {
            get => grdMain.GridLineWidth;
            set { if (grdMain.Cols > 0) { grdMain.GridLineWidth = value; } }
        }
        public Color BackColorBkg
        {
            get => grdMain.BackColorBkg;
            set
            {
                if (grdMain.Cols > 0)
                {
                    grdMain.BackColorBkg = CorrectBackColor(value);
                }
            }
        }
        public Color ForeColorFixed
        {
            get => grdMain.ForeColorFixed;
            set { if (grdMain.Cols > 0) { grdMain.ForeColorFixed = value; } }
        }
        public Color BackColorFixed
        {
            get => grdMain.BackColorFixed;
            set
            {
                if (grdMain.Cols > 0) { grdMain.BackColorFixed = CorrectBackColor(value); }
            }
        }

        /// <summary>
        /// Reads the cursor cell's value from the data array. Vertical: Col is a position in the
        /// visible list mapped to an array column, and Row is the array row. Horizontal: Row is the
        /// list position and Col the array row. A null value or a bad index yields "".
        /// </summary>
        public string CurrentText
        {
            get
            {
                try
                {
                    bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
                    int iCol = (int)m_arrListColIndexs[bVert ? m_iTwbFastGrdCol : m_iTwbFastGrdRow];
                    if (bVert)
                        return m_arrValues[m_iTwbFastGrdRow, iCol].ToString();
                    else return m_arrValues[m_iTwbFastGrdCol, iCol].ToString();
                }
                catch { return ""; }
            }
            // Numeric text is stored as a double; text that does not parse as a number is stored
            // as the string. A null string converts to 0.0. Cursor positions outside the visible
            // column list are ignored. If the store itself fails, the cell is set to null instead.
            set
            {
                object oVal = null;
                try { oVal = Convert.ToDouble(value); } catch
                {
                    try { oVal = Convert.ToInt32(value); } catch { oVal = value; }
                }

                bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
                int iListPos = bVert ? m_iTwbFastGrdCol : m_iTwbFastGrdRow;
                if(m_arrValues == null || m_arrListColIndexs == null || iListPos < 0 || iListPos >= m_arrListColIndexs.Count)
                {
                    return;
                }
                int iCol = (int)m_arrListColIndexs[iListPos];
                try
                {
                    if (bVert) m_arrValues[m_iTwbFastGrdRow, iCol] = oVal;
                    else m_arrValues[m_iTwbFastGrdCol, iCol] = oVal;
                }
                catch
                {
                    try
                    {
                        if (bVert) m_arrValues[m_iTwbFastGrdRow, iCol] = null;
                        else m_arrValues[m_iTwbFastGrdCol, iCol] = null;
                    }
                    catch (Exception) { }
                }
            }
        }
        public MSFlexGridLib.BorderStyleSettings BorderStyle
        {
            get => grdMain.BorderStyle;
            set
            {
                grdMain.BorderStyle = value;
            }
        }
        public MSFlexGridLib.MousePointerSettings MousePointer
        {
            get => grdMain.MousePointer;
            set
            {
                grdMain.MousePointer = value;
            }
        }

        /// <summary>
        /// The two halves use different coordinates. The setter writes grid slice coordinates
        /// straight into the flex grid and is lost at the next render. The getter reads array
        /// coordinates from the data array and throws NullReferenceException on a null value.
        /// </summary>
        public void set_TextMatrix(int iRow, int iCol, string textMatrix) { grdMain.set_TextMatrix(iRow, iCol, textMatrix); }
        public string get_TextMatrix(int iRow, int iCol) { return m_arrValues[iRow, iCol].ToString(); }
        public object Value(int iRow, int iCol) { return m_arrValues[iRow, iCol]; }

        /// <summary>
        /// In vertical mode iColIndex is a position in the visible column list, mapped to its array
        /// column; in horizontal mode it is an array row. The width is in twips, and hColumnResize
        /// receives it in pixels together with the unmapped index. Prefix sums and bars are
        /// rebuilt, and the view is re-rendered only when the column is in the slice.
        /// </summary>
        public void set_ColWidth(int iColIndex, int iNewWidth)
        {
            if (m_iArrColWidth == null) return;
            if (m_iArrColWidth.Length <= iColIndex || iColIndex < 0) return;
            int iVal = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? (int)m_arrListColIndexs[iColIndex] : iColIndex;
            m_iArrColWidth[iVal] = iNewWidth;
            InitGridScrollBars();
            if (get_ColIsVisible(iColIndex)) GridUpdateView();
            FireColumnResize(iColIndex, PixelFromTwipH(iNewWidth));
            // если расширяется колонка то размер "virtualnogo" gridа расширяется
            // пересчитать полоски
        }

        /// <summary>
        /// Left edge of a column in twips relative to the flex grid, negative for columns scrolled
        /// off to the left, and 100000 when not found or on error. The first array column's width
        /// stands for the fixed area. Example, vertical, all visible, fixed 1, LeftCol 3, widths
        /// [500,900,900,1200,800], column 4: start 500, add 1200 for column 3, then one grid line
        /// (15 twips at 96 DPI), giving 1715.
        /// </summary>
        public int get_ColPos(int iColIndex)
        {
            try
            {
                int iCnt = m_iTwbFastGrdLeftCol;
                bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
                if (iCnt <= iColIndex || (!bVert && iColIndex == 0))
                {
                    int iFrom = !bVert && iColIndex == 0 || m_iTwbFastGrdFixedCols - 1 == iColIndex ? 0 : iCnt;
                    int iRes = !bVert && iColIndex != 0 && iCnt != 0 || bVert && iColIndex != 0 && iCnt != 0 && m_iTwbFastGrdFixedCols > 0 ? m_iArrColWidth[0] : 0; // m_iArrColWidth ! важно ! Чтобы не добавлять еще одну логику
                    for (int i = iCnt; i < m_iArrColWidth.Length; i++)
                    {
                        if (bVert && !m_ColumnArr[i].Visible) continue;
                        if (iFrom == iColIndex)
                        {
                            iRes += PixelToTwipH(grdMain.GridLineWidth);
                            return iRes;
                        }
                        iRes += m_iArrColWidth[bVert ? (int)m_arrListColIndexs[iFrom] : i];
                        iFrom++;
                    }
                }
                else
                {
                    int iFrom = 0;
                    int iRes = 0;
                    for (int i = 0; i < m_ColumnArr.Length; i++)
                    {
                        if (bVert && !m_ColumnArr[i].Visible) continue;
                        // For columns left of LeftCol, the widths from iColIndex up to LeftCol are
                        // summed and returned negated, plus one grid line.
                        if (iFrom == iCnt) return -(iRes + PixelToTwipH(grdMain.GridLineWidth));
                        if (iFrom >= iColIndex)
                        {
                            iRes += m_iArrColWidth[(int)m_arrListColIndexs[iFrom]];
                        }
                        iFrom++;
                    }
                }
            }
            catch
            {
                return 100000;
            }
            return 100000;
        }
        /// <summary>
        /// Row top in twips. Rows in the slice are asked of the flex grid directly. Otherwise
        /// heights are summed in array order until the row is reached, skipping hidden array
        /// columns in horizontal mode. Rows above TopRow give a negative offset, and errors give
        /// 100000.
        /// </summary>
        public int get_RowPos(int iRowIndex)
        {
            try
            {
                int iCnt = m_iTwbFastGrdTopRow;
                bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
                if (iCnt <= iRowIndex || m_iTwbFastGrdFixedRows - 1 == iRowIndex)
                {
                    int iFrom = ArrayRowIndexToGridRowIndex(iRowIndex);
                    if (!m_bError)
                    {
                        try
                        {
                            return grdMain.get_RowPos(iFrom);
                        }
                        catch { }
                    }
                    iFrom = 0;
                    int iRes = 0;
                    for (int i = 0; i < m_iArrRowHeight.Length; i++)
                    {
                        if (!bVert && !m_ColumnArr[i].Visible) continue;
                        if (iFrom == iRowIndex) return iRes;
                        iFrom++;
                        iRes += m_iArrRowHeight[i];
                    }
                }
                else
                {
                    int iFrom = 0;
                    int iRes = 0;
                    for (int i = 0; i < m_iArrRowHeight.Length; i++)
                    {
                        if (!bVert && !m_ColumnArr[i].Visible) continue;
                        if (iFrom == iCnt) return -iRes;
                        iFrom++;
                        if (iFrom >= iRowIndex)
                        {
                            iRes += m_iArrRowHeight[i];
                        }
                    }
                }
            }
            catch
            {
                return 100000;
            }
            return 100000;
        }
        /// <summary>
        /// Visible means present in the current slice, fixed rows included. In vertical mode the
        /// argument is an array row. In horizontal mode it is a position in the visible column
        /// list, whose Index is looked for among the slice columns.
        /// </summary>
        public bool get_RowIsVisible(int iRowIndex)
        {
            if (iRowIndex < 0) return false;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (m_arrRowsIndexs == null) return false;
                for (int i = 0; i < m_arrRowsIndexs.Count; i++)
                {
                    if ((int)m_arrRowsIndexs[i] == iRowIndex) return true;
                }
            }
            else
            {
                if (m_arrColsIndexs == null) return false;
                if (iRowIndex >= m_arrListColIndexs.Count) return false;
                for (int i = 0; i < m_arrColsIndexs.Count; i++)
                {
                    if (m_ColumnArr[(int)m_arrColsIndexs[i]].Index == (int)m_arrListColIndexs[iRowIndex]) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Tests an array index against the user-facing column list of the slice, chosen by
        /// orientation.
        /// </summary>
        public bool get_ColIsUserVisible(int iArrColIndex)
        {
            if (iArrColIndex < 0) return false;
            for (int i = 0; i < UserVisibleColsArray.Count; i++)
            {
                if ((int)UserVisibleColsArray[i] == iArrColIndex) return true;
            }
            return false;
        }

        /// <summary>
        /// In vertical mode the argument is a position in the visible column list, and its Index is
        /// looked for among the slice columns. In horizontal mode it is an array row looked for
        /// among the slice rows.
        /// </summary>
        public bool get_ColIsVisible(int iColIndex)
        {
            if (iColIndex < 0) return false;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (m_arrColsIndexs == null) return false;
                if (m_ColumnArr == null) return false;
                if (iColIndex >= m_arrListColIndexs.Count) return false;
                for (int i = 0; i < m_arrColsIndexs.Count; i++)
                {
                    if (m_ColumnArr[(int)m_arrColsIndexs[i]].Index == (int)m_arrListColIndexs[iColIndex]) return true;
                }
            }
            else
            {
                if (m_arrRowsIndexs == null) return false;
                for (int i = 0; i < m_arrRowsIndexs.Count; i++)
                {
                    if ((int)m_arrRowsIndexs[i] == iColIndex) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the flex grid only. The data array is kept, and the next render fills the grid
        /// again.
        /// </summary>
        public void Clear()
        {
            grdMain.Clear();
        }
        /// <summary>
        /// Twips. In vertical mode iIndex is a visible-list position mapped to its array column.
        /// Out-of-range indices or missing arrays give 0.
        /// </summary>
        public int get_ColWidth(int iIndex)
        {
            try
            {
                if (m_iArrColWidth == null) return 0;
                bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
                return m_iArrColWidth[bVert ? (int)m_arrListColIndexs[iIndex] : iIndex];
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// When the row is in the slice, it is looked up through the slice lists. In horizontal
        /// mode the argument is then a column Index and maps to an m_ColumnArr entry. Otherwise
        /// heights are counted in array order: all rows in vertical mode, only visible array
        /// columns in horizontal mode, so iIndex acts as a position among them. 0 on failure.
        /// </summary>
        public int get_RowHeight(int iIndex)
        {
            try
            {
                int iArrayIndex = ArrayRowIndexToGridRowIndex(iIndex);
                bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
                if (!m_bError)
                {
                    return m_iArrRowHeight[bVert ? (int)m_arrRowsIndexs[iArrayIndex] : (int)m_arrColsIndexs[iArrayIndex]];
                }
                else
                {
                    iArrayIndex = 0;
                    for (int i = 0; i < m_iArrRowHeight.Length; i++)
                    {
                        if (bVert || m_ColumnArr[i].Visible)
                        {
                            if (iArrayIndex == iIndex)
                            {
                                return m_iArrRowHeight[i];
                            }
                            iArrayIndex++;
                        }
                    }
                }

            }
            catch
            {
                return 0;
            }
            return 0;
        }
        /// <summary>
        /// iIndex indexes the height array directly: an array row in vertical mode, an array column
        /// in horizontal mode. The height is in twips, and the row is flagged so later measuring
        /// leaves it alone. The prefix sums and scroll ranges keep the old height until
        /// InitGridScrollBars next runs.
        /// </summary>
        public void set_RowHeight(int iIndex, int iHeight)
        {
            if (m_iArrRowHeight.Length <= iIndex || iIndex < 0) return;
            GetTWBFastGridIndex(iIndex);
            m_iArrRowHeight[iIndex] = iHeight; m_bArrRowAutoHeight[iIndex] = false;
            if (get_RowIsVisible(iIndex)) GridUpdateView();
        }

        protected Size CalcCellSizeTwip(string s, Font f)
        {
            SizeF sz = CalcCellSizePixel(s, f);
            return new Size(PixelToTwipH(sz.Width), PixelToTwipV(sz.Height));
        }
        /// <summary>
        /// Creates and disposes its own Graphics on each call. The text size is padded and then
        /// raised to the minimums: text measuring 40×10 px gets 45×14 px before the ciMinColWidth
        /// and ciMinRowHeight floors apply.
        /// </summary>
        protected SizeF CalcCellSizePixel(string s, Font f)
        {
            SizeF sz;
            using (Graphics g = CreateGraphics())
            {
                sz = g.MeasureString(s, f);
                sz.Width += ciCellWidthOffset;
                if (sz.Width < ciMinColWidth) sz.Width = nmFastGridCtl.ciMinColWidth;
                sz.Height += +ciCellHeightOffset;
                if (sz.Height < ciMinRowHeight) sz.Height = nmFastGridCtl.ciMinRowHeight;
            }
            return sz;
        }
        /// <summary>
        /// Rounded to the nearest twip; at 96 DPI, 20 px gives 300 twips. All conversions read
        /// _graphics, which Dispose releases.
        /// </summary>
        public int PixelToTwipV(float fPixels)
        {
            return (int)Math.Round(fPixels * 1440.0F / _graphics.DpiY);
        }
        public int PixelToTwipH(float fPixels)
        {
            return (int)Math.Round(fPixels * 1440f / _graphics.DpiX);
        }

        /// <summary>
        /// The inverse conversion, unrounded: 300 twips at 96 DPI give 20.0 px. The integer
        /// versions below round this result.
        /// </summary>
        public float PixelFromTwipHFloat(int iTwips)
        {
            return (float)iTwips * _graphics.DpiX / 1440f;
        }

        public int PixelFromTwipH(int iTwips)
        {
            return (int)Math.Round(PixelFromTwipHFloat(iTwips));
        }

        public float PixelFromTwipVFloat(int iTwips)
        {
            return (float)iTwips * _graphics.DpiY / 1440f;
        }

        public int PixelFromTwipV(int iTwips)
        {
            return (int)Math.Round(PixelFromTwipVFloat(iTwips));
        }

        /// <summary>
        /// All cell text goes through nmMathHelper.Format, with the grid's abnormal-value marker
        /// string passed along.
        /// </summary>
        public static string Format(object objData, string sFormat)
        {
            return nmMathHelper.Format(objData, sFormat, nmGridConst.csAbnormalPoint);
        }
        /// <summary>
        /// Only primitive values are tested (int, double, bool and similar). Decimal, DateTime,
        /// strings and null are never abnormal.
        /// </summary>
        protected static bool ValueIsAbnormal(object objData)
        {
            return (objData != null && objData.GetType().IsPrimitive && nmMathHelper.ValueIsAbnormal(Convert.ToDouble(objData)));
        }
        /// <summary>
        /// null gives "", an abnormal primitive gives the marker string, and anything else gives
        /// its ToString.
        /// </summary>
        protected string ValueToString(object objData, out bool bAbnormal)
        {
            bAbnormal = ValueIsAbnormal(objData);
            if (objData != null)
            {
                if (!bAbnormal)
                {
                    return objData.ToString();
                }
                else
                {
                    return nmGridConst.csAbnormalPoint;
                }
            }
            else
            {
                return "";
            }
        }
        protected string ValueToString(object objData)
        {
            bool b;
            return ValueToString(objData, out b);
        }
        /// <summary>
        /// Copies another grid's row heights only when both arrays exist and have the same length;
        /// otherwise it silently does nothing. Auto-height flags are not copied. The view is
        /// re-rendered only if rebuilding the bars changes LeftCol or TopRow.
        /// </summary>
        public void SinhonizeRowsHeight(nmFastGridCtl GridFrom)
        {
            if (GridFrom.m_iArrRowHeight == null || m_iArrRowHeight == null || (m_iArrRowHeight.Length != GridFrom.m_iArrRowHeight.Length))
                return;
            GridFrom.m_iArrRowHeight.CopyTo(m_iArrRowHeight, 0);
            InitGridScrollBars();
        }

        public void InitGridScrollBars()
        {
            InitGridScrollBars(ref m_ColumnArr);
        }
        /// <summary>
        /// Rebuilds the size totals, counts and prefix sums from the current width and height
        /// arrays, then sizes the scroll bars against the flex grid's client area. With redraw off
        /// it stops after the sums and marks the bar setup as pending. No column info disables both
        /// bars with a zero range.
        /// </summary>
        public void InitGridScrollBars(ref nmGridColumnInfo[] ColumnArr)
        {
            m_iRowHeightSum = 0;
            m_iColWidthSum = 0;
            m_iWidthCount = 0;
            m_iHeightCount = 0;

            if (ColumnArr == null)
            {
                hScrollBar.Enabled = false;
                hScrollBar.Maximum = hScrollBar.Minimum = 0;
                vScrollBar.Enabled = false;
                vScrollBar.Maximum = vScrollBar.Minimum = 0;
                return;
            }
            // Sentinel for the narrowest width, which gives SmallChange below. With no columns
            // counted, the total is 0, so the fits-on-screen branch runs and the sentinel is never
            // used.
            int iMinW = 10000000;
            ArrayList listInt = new ArrayList();
            // The leading 0 makes element k the total of the first k widths. An empty width array
            // gives an empty sum array.
            if (m_iArrColWidth.Length != 0) listInt.Add(0);
            // In vertical mode hidden columns are left out, so the sums line up with positions in
            // the visible list, as LeftCol does. In horizontal mode every array row is counted.
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                for (int i = 0; i < m_iArrColWidth.Length; i++)
                {
                    if (!ColumnArr[i].Visible) continue;
                    m_iColWidthSum += m_iArrColWidth[i];
                    if (iMinW > m_iArrColWidth[i]) iMinW = m_iArrColWidth[i];
                    listInt.Add(m_iColWidthSum);
                    m_iWidthCount += 1;
                }
            }
            else
            {
                for (int i = 0; i < m_iArrColWidth.Length; i++)
                {
                    m_iColWidthSum += m_iArrColWidth[i];
                    if (iMinW > m_iArrColWidth[i]) iMinW = m_iArrColWidth[i];
                    m_iWidthCount += 1;
                    listInt.Add(m_iColWidthSum);
                }
            }
            m_iArrWSums =
                (int[])listInt.ToArray(m_iColWidthSum.GetType());


            listInt = new ArrayList();
            int iMinH = 10000000;
            if (m_iArrRowHeight.Length != 0) listInt.Add(0);
            // Heights mirror widths. Vertical counts every array row; horizontal counts only
            // visible array columns, because those become grid rows.
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                for (int i = 0; i < m_iArrRowHeight.Length; i++)
                {
                    m_iRowHeightSum += m_iArrRowHeight[i];
                    if (iMinH > m_iArrRowHeight[i]) iMinH = m_iArrRowHeight[i];
                    listInt.Add(m_iRowHeightSum);
                    m_iHeightCount += 1;
                }
            }
            else
            {
                for (int i = 0; i < m_iArrRowHeight.Length; i++)
                {
                    if (!ColumnArr[i].Visible) continue;
                    m_iRowHeightSum += m_iArrRowHeight[i];
                    if (iMinH > m_iArrRowHeight[i]) iMinH = m_iArrRowHeight[i];
                    listInt.Add(m_iRowHeightSum);
                    m_iHeightCount += 1;
                }
            }

            m_iArrHSums =
                (int[])listInt.ToArray(m_iRowHeightSum.GetType());

            // Sums are ready, but the bars wait until Redraw = true calls this again.
            if (!GridRedraw)
            {
                m_bInitGridScrollBarsNeed = true;
                return;
            }

            int iWidth = PixelToTwipH(((Control)grdMain).ClientSize.Width);
            int iHeight = PixelToTwipV(((Control)grdMain).ClientRectangle.Height);
            // A zero client size, such as a collapsed or hidden grid, leaves the bars as they
            // were.
            if (iWidth <= 0 || iHeight <= 0) return;
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            // The content fits horizontally. The bar is disabled and the view goes back to its
            // start: the first visible column in vertical mode, array row 0 in horizontal mode.
            if (iWidth > m_iColWidthSum)
            {
                hScrollBar.Enabled = false;
                if (m_arrListColIndexs != null)
                    LeftCol = bVert ? GridToVisibleColIndex(m_ColumnArr[(int)m_arrListColIndexs[0]].GridIndex) : 0;
                else LeftCol = 0;

                hScrollBar.Value = 0;
            }
            else
            {
                if (!hScrollBar.Enabled)
                {
                    hScrollBar.Enabled = true;
                }
                // Maximum is the content width in twips, and SmallChange half the narrowest
                // column.
                hScrollBar.Maximum = m_iColWidthSum;
                hScrollBar.SmallChange = iMinW / 2;
                // The page is the client width less the vertical bar.
                int t = iWidth - (vScrollBar.Visible ? PixelToTwipV(vScrollBar.Width) : 0);
                if (t > 0)
                {
                    hScrollBar.LargeChange = t;
                    // The K factor lets the highest reachable value cover the whole content. A
                    // content width equal to the page would divide by zero, so the divisor becomes
                    // 1 in that case.
                    double cnt = hScrollBar.Maximum - hScrollBar.LargeChange;
                    cnt = cnt != 0 ? Math.Abs(cnt) : 1;
                    m_dKWidth = (double)hScrollBar.Maximum / cnt;
                }
            }
            // Same steps vertically. In horizontal mode TopRow goes back to the first visible
            // array column.
            if (iHeight > m_iRowHeightSum)
            {
                pnlFake.Enabled = vScrollBar.Enabled = false;
                if (m_arrListColIndexs != null)
                    TopRow = bVert ? 0 : GridToVisibleColIndex(m_ColumnArr[(int)m_arrListColIndexs[0]].GridIndex);
                else TopRow = 0;
                vScrollBar.Value = 0;
            }
            else
            {
                if (!vScrollBar.Enabled)
                {
                    pnlFake.Enabled = vScrollBar.Enabled = true;
                }
                vScrollBar.Maximum = m_iRowHeightSum;
                vScrollBar.SmallChange = iMinH;
                // The page is the client height less the horizontal bar's height, whether that bar
                // is enabled or not.
                int t = iHeight - PixelToTwipH(hScrollBar.Height);
                if (t > 0)
                {
                    vScrollBar.LargeChange = t;
                    double cnt = vScrollBar.Maximum - vScrollBar.LargeChange;
                    cnt = cnt != 0 ? Math.Abs(cnt) : 1;
                    m_dKHeight = (double)vScrollBar.Maximum / cnt;
                }
            }
        }
        /// <summary>
        /// Vertical mode only, and only while row 0 is auto-height. Each column's header text is
        /// measured with its font: Caption, else the text in data row 0, else Name, else "". Row 0
        /// then gets the tallest result plus padding in twips, replacing what column measurement
        /// wrote. It reads m_arrValues, so the field must be set first; InitGridFull does that.
        /// </summary>
        private void InitHeaderHeight(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr)
        {
            if (!m_bArrRowAutoHeight[0] || m_nmghoHeaderOrientation != nmGridHeaderOrientation.Vertical) return;
            float fMaxHeight = 0;
            int iLen = ColumnArr.Length;
            for (int i = 0; i < iLen; ++i)
            {
                nmGridColumnInfo cInfo = ColumnArr[i];
                string s = string.IsNullOrEmpty(cInfo.Caption) ?
                    (m_arrValues[0, cInfo.GridIndex] == null ?
                            string.IsNullOrEmpty(cInfo.Name) ? "" : cInfo.Name :
                            (string)m_arrValues[0, cInfo.GridIndex]) :
                    cInfo.Caption;
                SizeF size = _graphics.MeasureString(s, cInfo.Font);
                if (size.Height > fMaxHeight) fMaxHeight = (int)size.Height;
            }
            m_iArrRowHeight[0] = PixelToTwipV(fMaxHeight + ciCellHeightOffset);
        }
        /// <summary>
        /// Type code of the first non-null value in rows 1 onward of a column, skipping header row
        /// 0. Empty when the array is missing or every value is null.
        /// </summary>
        private TypeCode FindNearTypeCode(object[,] arrValues, int iColumnArrIndex)
        {
            if (arrValues == null || arrValues.GetLength(1) < iColumnArrIndex || arrValues.GetLength(0) <= 0)
                return TypeCode.Empty;
            int iRowCount = arrValues.GetLength(0);
            TypeCode tc = TypeCode.Empty;
            for (int iRow = 1; iRow < iRowCount; iRow++)
            {
                if ((tc = Convert.GetTypeCode(arrValues[iRow, iColumnArrIndex])) != TypeCode.Empty)
                    return tc;
            }
            return tc;
        }
        /// <summary>
        /// Length in characters of the longest line. "ab\r\ncde" gives 3. A null argument throws,
        /// so callers pass "" for null values.
        /// </summary>
        public int GetMaxStrLen(string sText)
        {
            string[] s = Lines(sText);
            if (s.Length == 1)
            {
                return sText.Length;
            }
            else
            {
                int iCurMax = 0;
                for (int i = 0; i < s.Length; i++)
                {
                    if (s[i].Length > iCurMax) iCurMax = s[i].Length;
                }
                return iCurMax;
            }
        }
        /// <summary>
        /// Example: "a\r\nb\n" gives ["a","b",""], because the trailing separator adds a final
        /// empty entry.
        /// </summary>
        public string[] Lines(string sText)
        {
            string s = sText;
            List<string> lstrings = new List<string>();

            // First we'll break up the string into a list of substrings
            // separated by any of the following:
            //   \r  Return
            //   \n  Linefeed
            //   \r\n  Return + Linefeed
            //
            for (int i = 0; i < s.Length;)
            {
                // Find the next separator
                int j;
                for (j = i; j < s.Length; j++)
                {
                    char c = s[j];
                    if (c == '\r' || c == '\n')
                        break;
                }

                // Grab the next string
                string substring = s.Substring(i, j - i);
                lstrings.Add(substring);

                // Update our index into the string
                i = j;
                if (i < s.Length && s[i] == '\r')
                    i++;
                if (i < s.Length && s[i] == '\n')
                    i++;
            }

            // An empty string yields a zero length list.
            // Otherwise, if the string ends with a separator,
            // we need to add an extra blank string to the end
            // of the list.
            if (s.Length > 0)
            {
                if (s[s.Length - 1] == '\r' || s[s.Length - 1] == '\n')
                    lstrings.Add("");
            }

            // Convert the List into an Array
            return lstrings.ToArray();
        }

        /// <summary>
        /// Decimal count to show for a column whose smallest nonzero magnitude is dTestValue: 250
        /// gives 3, 0.05 gives 7, and 0 or anything at most 0.0001 gives 10. The caller takes the
        /// minimum of this and the column's configured decimals.
        /// </summary>
        private int GetFormat(double dTestValue)
        {
            if (dTestValue > 10000) return 1;
            if (dTestValue > 1000) return 2;
            if (dTestValue > 100) return 3;
            if (dTestValue > 10) return 4;
            if (dTestValue > 1) return 5;
            if (dTestValue > 0.1) return 6;
            if (dTestValue > 0.01) return 7;
            if (dTestValue > 0.001) return 8;
            if (dTestValue > 0.0001) return 9;
            return 10;
        }
        /// <summary>
        /// Builds a sample string that is at least as wide as any cell in the column, based on the
        /// type of its first non-null value. It measures that sample and the header with the flex
        /// grid's Graphics. It writes the column width and, unless bOnlyWidth, raises row heights.
        /// InitGridFull runs one call per column in parallel, so each call creates its own
        /// Graphics.
        /// </summary>
        private void InitColumnWidthAndHeight(object[,] arrValues, nmGridColumnInfo[] ColumnArr, int iColumnArrIndex, int iRowCount,
            bool bOnlyWidth, float dpiX, float dpiY)
        {
            nmGridColumnInfo cInfo = ColumnArr[iColumnArrIndex];
            if (iRowCount <= 0) return;
            // WorkFormat starts from Format on every pass. The double branch below may then cut
            // its decimals.
            cInfo.WorkFormat = cInfo.Format;
            // Row 0 is cast to string, so header cells must hold strings or null.
            string sMaxStrVal = (string)arrValues[0, iColumnArrIndex];
            string sRowVal = "";
            if (iRowCount > 1)
            {
                TypeCode tc = Convert.GetTypeCode(arrValues[1, iColumnArrIndex]);
                if (tc == TypeCode.Empty) tc = FindNearTypeCode(arrValues, iColumnArrIndex);
                // A "g" format means values are shown as they are, so the column is measured as
                // text.
                if (cInfo.Format.ToLower() == "g") tc = TypeCode.String;
                switch (tc)
                {
                    // Decimal columns get no sample, so only the header text sizes them.
                    case TypeCode.Decimal:
                        break;
                    case TypeCode.DateTime:
                        {
                            // A fixed sample date-time formatted with "G" serves as the width
                            // probe for every date column, whatever its contents.
                            DateTime dtSample = new DateTime(2000, 12, 30, 20, 55, 55);
                            try
                            {
                                sRowVal = Format(dtSample, "G");
                            }
                            catch
                            {
                                sRowVal = Format(ValueToString(dtSample), "G");
                            }
                        }
                        break;
                    case TypeCode.Double:
                        {
                            double dMaxVal = double.MinValue;
                            double dMinVal = double.MaxValue;
                            double dVal = 0;
                            bool bHasAbnormal = false;
                            for (int iRow = 1; iRow < iRowCount; iRow++)
                            {
                                object o = arrValues[iRow, iColumnArrIndex];
                                if (o == null)
                                    dVal = 0;
                                else
                                    try
                                    {
                                        dVal = Math.Abs((double)o);
                                        if (nmMathHelper.ValueIsAbnormal(dVal))
                                        {
                                            bHasAbnormal = true;
                                            continue;
                                        }
                                        if (dVal > dMaxVal) dMaxVal = dVal;
                                        if (dVal < dMinVal && dVal != 0) dMinVal = dVal;
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            dVal = Math.Abs(Convert.ToDouble(o));
                                            if (nmMathHelper.ValueIsAbnormal(dVal))
                                            {
                                                bHasAbnormal = true;
                                                continue;
                                            }
                                            if (dVal > dMaxVal) dMaxVal = dVal;
                                            if (dVal < dMinVal && dVal != 0) dMinVal = dVal;
                                        }
                                        catch { }
                                    }
                            }
                            if (dMaxVal == double.MinValue) dMaxVal = 0;
                            if (dMinVal == double.MaxValue) dMinVal = 0;
                            // The sample is the F0 text of the integer part of the largest value,
                            // followed by iFormat + 1 'X' characters, with a '-' in front. For max
                            // 1234.5 and format F4 it is "-" + F0 text of 1234 + "XXXXX".
                            long l = (long)dMaxVal;
                            string s = l.ToString();
                            try
                            {
                                sRowVal = Format(l, "F0");
                            }
                            catch
                            {
                                sRowVal = Format(ValueToString(l), "F0");
                            }
                            dMinVal = Math.Abs(dMinVal);
                            int iMinVal = GetFormat(dMinVal);
                            // Format must be a letter followed by digits, such as "F2", for double
                            // columns; int.Parse throws on anything else. With
                            // DecimalsByColumnWidth, WorkFormat becomes F of the smaller of
                            // GetFormat(min) and the configured count: min 0.05 (7) and F4 give
                            // F4.
                            int iF = int.Parse(cInfo.Format.Substring(1, cInfo.Format.Length - 1));
                            if (!cInfo.DecimalsByColumnWidth)
                                cInfo.WorkFormat = cInfo.Format;
                            else
                                cInfo.WorkFormat = "F" + Math.Min(iMinVal, iF);
                            int iFormat = cInfo.WorkFormat.Length > 1 ? int.Parse(cInfo.WorkFormat.Substring(1, cInfo.WorkFormat.Length - 1)) : 10;
                            // Exponent formats reserve five more characters.
                            if (cInfo.Format[0] == 'E' || cInfo.Format[0] == 'e') iFormat += 5;
                            StringBuilder stb = new StringBuilder(sRowVal.Length + iFormat);
                            stb.Append(sRowVal);
                            for (int i = 0; i < iFormat + 1; i++)
                            {
                                stb.Append("X");
                            }
                            sRowVal = stb.ToString();
                            sRowVal = "-" + sRowVal;
                            // When abnormal values exist and the marker is longer than the sample,
                            // the marker sizes the column.
                            if (bHasAbnormal && sRowVal.Length < nmGridConst.csAbnormalPoint.Length)
                            {
                                sRowVal = nmGridConst.csAbnormalPoint;
                            }
                        }
                        break;
                    // The largest value is found with an (int) unbox. Boxed Int64 values fail that
                    // unbox and are skipped by the catch, and if every value is skipped the sample
                    // is int.MinValue's text. The '-' adds room for a sign.
                    case TypeCode.Int32:
                    case TypeCode.Int64:
                        {
                            int iMaxVal = int.MinValue;
                            int iVal = 0;
                            for (int iRow = 1; iRow < iRowCount; iRow++)
                            {
                                try
                                {
                                    iVal = (int)arrValues[iRow, iColumnArrIndex];
                                    if (iVal > iMaxVal) iMaxVal = iVal;
                                }
                                catch { }
                            }
                            int i = iMaxVal;
                            string s = i.ToString();
                            try
                            {
                                sRowVal = Format(i, "F0");
                            }
                            catch
                            {
                                sRowVal = Format(ValueToString(i), "F0");
                            }
                            sRowVal = "-" + sRowVal;

                        }
                        break;
                    // Finds the row whose longest line is longest. The sample is that row's value
                    // plus three spaces, read from m_arrValues; InitGridFull has already pointed
                    // that field at arrValues. Values that are not strings fail the cast and are
                    // formatted instead.
                    case TypeCode.String:
                        {
                            string sVal = null;
                            int iCurMax = 0;
                            int iCurMaxIndex = 0;
                            for (int iRow = 1; iRow < iRowCount; iRow++)
                            {
                                try
                                {
                                    object o = arrValues[iRow, iColumnArrIndex];
                                    if (o==null) sVal = ""; else sVal = o.ToString();
                                    int iTemp = GetMaxStrLen(sVal);
                                    if (iTemp > iCurMax)
                                    {
                                        iCurMaxIndex = iRow;
                                        iCurMax = iTemp;
                                    }
                                }
                                catch { }
                            }
                            try
                            {
                                sRowVal = (string)m_arrValues[iCurMaxIndex, iColumnArrIndex] + "   ";
                            }
                            catch
                            {
                                sRowVal = Format(ValueToString(arrValues[iCurMaxIndex, iColumnArrIndex]), cInfo.Format);
                            }

                        }
                        break;
                }
            }

            if (sRowVal == null) sRowVal = "";
            SizeF sz;
            SizeF szHeader;
            // Measured with a Graphics created for this call, so parallel calls do not share one.
            // Header text gets two extra spaces, and the image width when a picture is shown.
            using (var gr = grdMain.CreateGraphics())
            {
                sz = gr.MeasureString(sRowVal, cInfo.Font, 10000, _newStringFormat);
                szHeader = gr.MeasureString(sMaxStrVal + "  ", cInfo.Font, 10000, _newStringFormat);
                if (cInfo.PicIndex >= 0)
                {
                    szHeader.Width += imageList1.ImageSize.Width;
                }
            }
            // The result is the larger of sample and header, at least three minimum column widths
            // wide, with height padded and floored. Pixels then become twips with the DPI captured
            // by the caller: 120 px at 96 DPI gives 1800.
            if (sz.Width < szHeader.Width) sz.Width = szHeader.Width;
            if (sz.Height < szHeader.Height) sz.Height = szHeader.Height;
            if (sz.Width < ciMinColWidth * 3) sz.Width = ciMinColWidth * 3;
            sz.Height += ciCellHeightOffset;
            if (sz.Height < ciMinRowHeight) sz.Height = ciMinRowHeight;
            int iWidth = (int)(sz.Width * 1440f / dpiX);
            int iHeight = (int)(sz.Height * 1440f / dpiY);
            // Every row of the array gets this column's height as a candidate. Auto-height rows
            // only grow; fixed-height rows are filled only while still -1. The lock is needed
            // because parallel calls for different columns update the same row entries.
            for (int iRow = 0; iRow < iRowCount; iRow++)
            {
                if (!bOnlyWidth)
                {
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        lock (m_iArrRowHeight)
                        {
                            if ((m_bArrRowAutoHeight[iRow] && (iHeight > m_iArrRowHeight[iRow])) || (!m_bArrRowAutoHeight[iRow] && m_iArrRowHeight[iRow] == -1))
                            {
                                m_iArrRowHeight[iRow] = iHeight;
                            }
                        }
                    }
                    else
                    {
                        if ((m_bArrRowAutoHeight[iColumnArrIndex] && (iHeight > m_iArrRowHeight[iColumnArrIndex])) || (!m_bArrRowAutoHeight[iColumnArrIndex] && m_iArrRowHeight[iColumnArrIndex] == -1))
                        {
                            m_iArrRowHeight[iColumnArrIndex] = iHeight;
                        }
                    }
                }
                // Negative Width means the measured width. Otherwise Width is taken as pixels and
                // converted: 100 at 96 DPI gives 1500 twips. The width is re-written on each row
                // pass, always with the same value in vertical mode.
                if (cInfo.Width < 0)
                {
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        if (m_iArrColWidth[iColumnArrIndex] != iWidth)
                        {
                            m_iArrColWidth[iColumnArrIndex] = iWidth;
                        }
                    }
                    else
                    {
                        if (m_iArrColWidth[iRow] != iWidth)
                        {
                            m_iArrColWidth[iRow] = iWidth;
                        }
                    }
                }
                else
                {
                    int iCnfgWidth = (int)(cInfo.Width * nmFastGridCtl.TWIP_PER_INCH / dpiX);
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        if (iCnfgWidth != m_iArrColWidth[iColumnArrIndex])
                        {
                            m_iArrColWidth[iColumnArrIndex] = iCnfgWidth;
                        }
                    }
                    else
                    {
                        if (iCnfgWidth != m_iArrColWidth[iRow])
                        {
                            m_iArrColWidth[iRow] = iCnfgWidth;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Per-cell measurement used for horizontal orientation, one cell at a time.
        /// </summary>
        private void InitColumnWidthAndHeight(object[,] arrValues, nmGridColumnInfo cInfo, int iColumnArrIndex, int iRow, bool bOnlyWidth)
        {
            InitColumnWidthAndHeight(arrValues, cInfo, iColumnArrIndex, iRow, bOnlyWidth, false);
        }
        /// <summary>
        /// Formats one cell as it will be shown (GetStringValue) and measures it with the shared
        /// _graphics, so it must not run from parallel workers. Height follows the same auto rule
        /// as the column-wide version. An auto width is replaced by each new measurement in
        /// vertical mode but only grows in horizontal mode, so an array row's width ends up as its
        /// widest cell across all columns.
        /// </summary>
        private void InitColumnWidthAndHeight(object[,] arrValues, nmGridColumnInfo cInfo, int iColumnArrIndex, int iRow,
            bool bOnlyWidth, bool bOnlyHeight)
        {
            TypeCode tc;
            string sVal = GetStringValue(cInfo, iRow, iColumnArrIndex, out tc);
            SizeF sz = _graphics.MeasureString(sVal, cInfo.Font);
            sz.Width += ciCellWidthOffset;
            if (sz.Width < ciMinColWidth) sz.Width = nmFastGridCtl.ciMinColWidth;
            sz.Height += +ciCellHeightOffset;
            if (sz.Height < ciMinRowHeight) sz.Height = nmFastGridCtl.ciMinRowHeight;
            int iWidth = (int)(sz.Width * 1440f / _graphics.DpiX);
            int iHeight = (int)(sz.Height * 1440f / _graphics.DpiY);
            if (!bOnlyWidth)
            {
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    if ((m_bArrRowAutoHeight[iRow] && (iHeight > m_iArrRowHeight[iRow])) || (!m_bArrRowAutoHeight[iRow] && m_iArrRowHeight[iRow] == -1))
                    {
                        m_iArrRowHeight[iRow] = iHeight;
                    }
                }
                else
                {
                    if ((m_bArrRowAutoHeight[iColumnArrIndex] && (iHeight > m_iArrRowHeight[iColumnArrIndex])) || (!m_bArrRowAutoHeight[iColumnArrIndex] && m_iArrRowHeight[iColumnArrIndex] == -1))
                    {
                        m_iArrRowHeight[iColumnArrIndex] = iHeight;
                    }
                }
            }
            if (!bOnlyHeight)
            {
                if (cInfo.Width < 0)
                {
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        if (m_iArrColWidth[iColumnArrIndex] != iWidth)
                        {
                            m_iArrColWidth[iColumnArrIndex] = iWidth;
                        }
                    }
                    else
                    {
                        if (m_iArrColWidth[iRow] < iWidth)
                        {
                            m_iArrColWidth[iRow] = iWidth;
                        }
                    }
                }
                else
                {
                    int iCnfgWidth = (int)(cInfo.Width * nmFastGridCtl.TWIP_PER_INCH / _graphics.DpiX);
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        if (iCnfgWidth != m_iArrColWidth[iColumnArrIndex])
                        {
                            m_iArrColWidth[iColumnArrIndex] = iCnfgWidth;
                        }
                    }
                    else
                    {
                        if (iCnfgWidth != m_iArrColWidth[iRow])
                        {
                            m_iArrColWidth[iRow] = iCnfgWidth;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills freshly allocated size arrays, keeping known sizes. If an old array is longer than
        /// the new one it is discarded entirely. Otherwise its values are copied in, and the new
        /// tail is set to -1 (unmeasured) with auto height on. Old heights [300,300,300] grown to
        /// length 5 give [300,300,300,-1,-1]. The auto-height flags array is always replaced.
        /// </summary>
        private void CopyWandH(ref int[] iArrRowHeight, ref int[] iArrColWidth)
        {
            bool[] bArrAutoHeight = new bool[iArrRowHeight.Length];
            if (m_iArrRowHeight != null && m_iArrRowHeight.Length > iArrRowHeight.Length)
            {
                m_iArrRowHeight = null;
                m_bArrRowAutoHeight = null;
            }

            if (m_iArrColWidth != null && m_iArrColWidth.Length > iArrColWidth.Length)
                m_iArrColWidth = null;

            if (m_iArrRowHeight != null)
            {
                m_iArrRowHeight.CopyTo(iArrRowHeight, 0);
                m_bArrRowAutoHeight.CopyTo(bArrAutoHeight, 0);
            }
            for (int i = m_iArrRowHeight == null ? 0 : m_iArrRowHeight.Length; i <= iArrRowHeight.Length - 1; i++)
            {
                iArrRowHeight[i] = -1;
                bArrAutoHeight[i] = true;
            }
            m_bArrRowAutoHeight = bArrAutoHeight;

            if (m_iArrColWidth != null)
            {
                m_iArrColWidth.CopyTo(iArrColWidth, 0);
            }
            for (int i = m_iArrColWidth == null ? 0 : m_iArrColWidth.Length; i <= iArrColWidth.Length - 1; i++)
                iArrColWidth[i] = -1;
        }
        /// <summary>
        /// Stores references to the caller's arrays, not copies, and rebuilds the visible column
        /// list. Size arrays are reallocated on FullInit, or when missing, which then forces
        /// FullInit. The method then measures, builds the scroll sums and resets the viewport.
        /// Modes: FullInit measures widths and heights, AllColumnWidth measures widths only, and
        /// any other value measures only column iArrColIndexToInit, which must be a valid index.
        /// </summary>
        public void InitGridFull(object[,] arrValues, nmGridColumnInfo[] ColumnArr, InitGridType igtInitType, int iArrColIndexToInit)
        {
            if (arrValues == null || ColumnArr == null)
            {
                return;
            }
            InitListColIndexs(ref ColumnArr);
            m_arrValues = arrValues;
            m_ColumnArr = ColumnArr;
            int iRowCount = 0;
            int iColCount = 0;
            iRowCount = arrValues.GetLength(0);
            iColCount = arrValues.GetLength(1);

            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (igtInitType == InitGridType.FullInit || m_iArrRowHeight == null || m_iArrColWidth == null)
                {
                    int[] iArr = new int[arrValues.GetLength(0)];
                    int[] iECArr = new int[arrValues.GetLength(1)];
                    CopyWandH(ref iArr, ref iECArr);
                    m_iArrRowHeight = iArr;
                    m_iArrColWidth = iECArr;
                    igtInitType = InitGridType.FullInit;
                }
                // DPI is read once here so the parallel workers never touch _graphics.
                float dpiX = _graphics.DpiX;
                float dpiY = _graphics.DpiY;
                if (igtInitType == InitGridType.FullInit || igtInitType == InitGridType.AllColumnWidth)
                {
                    bool bOnlyWidth = igtInitType == InitGridType.AllColumnWidth;
                    // Each iteration writes its own column width. Row heights are written from
                    // several iterations.
                    // Under Mono the text measuring of libgdiplus is not thread-safe, so the columns are measured one at a time there.
                    Parallel.For(0, iColCount, new ParallelOptions { MaxDegreeOfParallelism = Type.GetType("Mono.Runtime") != null ? 1 : -1 }, (iCol, loopState) =>
                    {
                        // Parallel.For wraps any exception a worker throws in an
                        // AggregateException, which reaches the caller of InitGrid.
                        InitColumnWidthAndHeight(arrValues, ColumnArr, iCol, iRowCount, bOnlyWidth, dpiX, dpiY);
                    });
                }
                else
                {
                    InitColumnWidthAndHeight(arrValues, ColumnArr, iArrColIndexToInit, iRowCount, false, dpiX, dpiY);
                }
                // Runs after the column measurements, so header row height comes from header text
                // alone.
                InitHeaderHeight(ref arrValues, ref ColumnArr);
            }
            else
            {
                if (igtInitType == InitGridType.FullInit || m_iArrRowHeight == null || m_iArrColWidth == null)
                {
                    int[] iArr = new int[arrValues.GetLength(1)];
                    int[] iECArr = new int[arrValues.GetLength(0)];
                    CopyWandH(ref iArr, ref iECArr);
                    m_iArrRowHeight = iArr;
                    m_iArrColWidth = iECArr;
                    igtInitType = InitGridType.FullInit;
                }
                if (igtInitType == InitGridType.FullInit || igtInitType == InitGridType.AllColumnWidth)
                {
                    bool bOnlyWidth = igtInitType == InitGridType.AllColumnWidth;
                    // Horizontal mode measures every cell one at a time. Array columns here become
                    // grid rows, so heights are keyed by array column and widths by array row.
                    for (int iArrCol = 0; iArrCol < iColCount; iArrCol++)
                    {
                        nmGridColumnInfo cInfo = ColumnArr[iArrCol];
                        for (int iRow = 0; iRow < iRowCount; iRow++)
                        {
                            InitColumnWidthAndHeight(arrValues, cInfo, iArrCol, iRow, bOnlyWidth);
                        }
                    }
                }
                else
                {
                    for (int iRow = 0; iRow < iRowCount; iRow++)
                    {
                        nmGridColumnInfo cInfo = ColumnArr[iArrColIndexToInit];
                        InitColumnWidthAndHeight(arrValues, cInfo, iArrColIndexToInit, iRow, false);
                    }
                }
            }
            InitGridScrollBars(ref ColumnArr);
            // The setters return early when the value is unchanged, so a grid already at 0,0 is
            // not re-rendered here. InitGrid's bForceViewUpdate covers that case.
            LeftCol = 0;
            TopRow = 0;
        }
        /// <summary>
        /// Raises hColumnResize with pixel sizes after measuring: every array column for full or
        /// width-only init, otherwise just the one column. In horizontal mode an array column's
        /// size is its height, still converted with the horizontal DPI.
        /// </summary>
        public void InitGridFullFireEvents(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr, InitGridType igtInitType, int iArrColIndexToInit)
        {
            if (arrValues == null || ColumnArr == null)
            {
                return;
            }
            int iRowCount = 0;
            int iColCount = 0;
            iRowCount = arrValues.GetLength(0);
            iColCount = arrValues.GetLength(1);

            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (igtInitType == InitGridType.FullInit || igtInitType == InitGridType.AllColumnWidth)
                {
                    for (int i = 0; i < iColCount; i++)
                    {
                        FireColumnResize(i, PixelFromTwipH(m_iArrColWidth[i]));
                    }
                }
                else
                {
                    FireColumnResize(iArrColIndexToInit, PixelFromTwipH(m_iArrColWidth[iArrColIndexToInit]));
                }
            }
            else
            {
                if (igtInitType == InitGridType.FullInit || igtInitType == InitGridType.AllColumnWidth)
                {
                    for (int i = 0; i < iColCount; i++)
                    {
                        FireColumnResize(i, PixelFromTwipH(m_iArrRowHeight[i]));
                    }
                }
                else
                {
                    FireColumnResize(iArrColIndexToInit, PixelFromTwipH(m_iArrRowHeight[iArrColIndexToInit]));
                }
            }
        }
        /// <summary>
        /// Drops the data and size arrays. The flex grid keeps its text and the bars keep their
        /// ranges; later renders return early until new data arrives.
        /// </summary>
        public void ClearGrid()
        {
            m_ColumnArr = null;
            m_arrValues = null;
            m_iArrColWidth = null;
            m_iArrRowHeight = null;
            m_iColWidthSum = 0;
            m_iRowHeightSum = 0;
        }
        private int GetLastCol(int iGridWidth, ref nmGridColumnInfo[] ColumnArr, int iColFrom)
        {
            if (ColumnArr == null || m_iArrColWidth == null) return iColFrom;
            int iWidth = 0;
            int iLast = -1;
            for (iLast = iColFrom; iLast < m_iArrColWidth.Length - 1; iLast++)
            {
                if (iWidth > iGridWidth)
                {
                    return iLast;
                }
                if (ColumnArr[iLast].Visible)
                {
                    iWidth += m_iArrColWidth[iLast];
                }
            }
            return iLast;
        }
        private int GetLastRow(int iGridHeight, int iRowFrom)
        {
            if (m_iArrRowHeight == null) return iRowFrom;
            int iHeight = 0;
            int iLast = iRowFrom;
            for (iLast = iRowFrom; iLast < m_iArrRowHeight.Length - 1; iLast++)
            {
                if (iHeight > iGridHeight)
                {
                    return iLast;
                }
                iHeight += m_iArrRowHeight[iLast];
            }
            return iLast;
        }

        /// <summary>
        /// Combined values map one to one. Single-axis values are read through
        /// nmGridAlingnmentBase: a horizontal-only value is centred vertically, and a vertical-only
        /// value is left aligned. Anything else becomes LeftCenter.
        /// </summary>
        protected static MSFlexGridLib.AlignmentSettings nmGridToFlexAlignment(nmGridAlingnment nmgaAlignment)
        {
            switch (nmgaAlignment)
            {
                case nmGridAlingnment.CenterTop:
                    return MSFlexGridLib.AlignmentSettings.flexAlignCenterTop;
                case nmGridAlingnment.CenterBottom:
                    return MSFlexGridLib.AlignmentSettings.flexAlignCenterBottom;
                case nmGridAlingnment.CenterCenter:
                    return MSFlexGridLib.AlignmentSettings.flexAlignCenterCenter;
                case nmGridAlingnment.RightTop:
                    return MSFlexGridLib.AlignmentSettings.flexAlignRightTop;
                case nmGridAlingnment.RightBottom:
                    return MSFlexGridLib.AlignmentSettings.flexAlignRightBottom;
                case nmGridAlingnment.RightCenter:
                    return MSFlexGridLib.AlignmentSettings.flexAlignRightCenter;
                case nmGridAlingnment.LeftTop:
                    return MSFlexGridLib.AlignmentSettings.flexAlignLeftTop;
                case nmGridAlingnment.LeftBottom:
                    return MSFlexGridLib.AlignmentSettings.flexAlignLeftBottom;
                case nmGridAlingnment.LeftCenter:
                    return MSFlexGridLib.AlignmentSettings.flexAlignLeftCenter;
                default:
                    switch ((nmGridAlingnmentBase)nmgaAlignment)
                    {
                        case nmGridAlingnmentBase.Top:
                            return MSFlexGridLib.AlignmentSettings.flexAlignLeftTop;
                        case nmGridAlingnmentBase.Bottom:
                            return MSFlexGridLib.AlignmentSettings.flexAlignLeftBottom;
                        case nmGridAlingnmentBase.CenterV:
                            return MSFlexGridLib.AlignmentSettings.flexAlignLeftCenter;
                        case nmGridAlingnmentBase.Left:
                            return MSFlexGridLib.AlignmentSettings.flexAlignLeftCenter;
                        case nmGridAlingnmentBase.Right:
                            return MSFlexGridLib.AlignmentSettings.flexAlignRightCenter;
                        case nmGridAlingnmentBase.CenterH:
                            return MSFlexGridLib.AlignmentSettings.flexAlignCenterCenter;
                        default:
                            return MSFlexGridLib.AlignmentSettings.flexAlignLeftCenter;
                    }
            }
        }
        public void GridUpdateViewAndScrollBars()
        {
            GridUpdateViewAndScrollBars(false);
        }
        /// <summary>
        /// Unless a scroll bar handler is already driving this change, both bar values are
        /// rewritten from TopRow and LeftCol, clamped to range, with their handlers muted. Example:
        /// TopRow 2, rows 300 twips each, K 1.5 gives 900/1.5 = 600. Then the view is rendered.
        /// </summary>
        public void GridUpdateViewAndScrollBars(bool bForceScrollCorrect)
        {
            if (m_arrValues == null || m_ColumnArr == null)
            {
                return;
            }
            // If either handler is active, both bars are left untouched.
            if (!m_bhScrollBar && !m_bvScrollBar)
            {
                m_bDisableVScroll = true;
                if (vScrollBar.Visible)
                {
                    int iReq = GetSumHeightToRow(m_iTwbFastGrdTopRow);
                    vScrollBar.Value = iReq > vScrollBar.Maximum ? vScrollBar.Maximum : iReq < vScrollBar.Minimum ? 0 : iReq;
                }
                m_bDisableVScroll = false;
                m_bDisableHScroll = true;
                if (hScrollBar.Enabled)
                {
                    int iReq = GetSumWidthToCol(m_iTwbFastGrdLeftCol);
                    hScrollBar.Value = iReq > hScrollBar.Maximum ? hScrollBar.Maximum : iReq < hScrollBar.Minimum ? 0 : iReq;
                }
                m_bDisableHScroll = false;
            }
            GridUpdateView();
        }

        /// <summary>
        /// Renders, then clamps cursor, selection and viewport fields to Cols and Rows, which count
        /// the whole array, not the slice. The clamping runs after drawing, so clamped values show
        /// on the next render. Example: Row 50 with Rows 40 becomes 39; a Col inside the fixed
        /// columns moves to the first scrollable one.
        /// </summary>
        protected void GridUpdateView()
        {
            if (Disposing_PATCH) return;
            if (m_arrValues == null || m_ColumnArr == null)
            {
                return;
            }
            GridUpdateViewInternal();
            int iCols = Cols;
            int iRows = Rows;
            // m_iCurCol and m_iCurRow are slice coordinates but are clamped against the array-wide
            // counts.
            if (m_iCurCol > iCols)
            {
                m_iCurCol = iCols - 1;
            }
            if (m_iCurRow > iRows)
            {
                m_iCurRow = iRows - 1;
            }
            if (m_iTwbFastGrdCol >= iCols)
                m_iTwbFastGrdCol = iCols - 1;
            else if (m_iTwbFastGrdCol < m_iTwbFastGrdFixedCols && iCols > m_iTwbFastGrdFixedCols)
                m_iTwbFastGrdCol = m_iTwbFastGrdFixedCols;
            else if (m_iTwbFastGrdCol < 0 && iCols > 0)
                m_iTwbFastGrdCol = 0;
            if (m_iTwbFastGrdRow >= iRows)
                m_iTwbFastGrdRow = iRows - 1;
            else if (m_iTwbFastGrdRow < m_iTwbFastGrdFixedRows && iRows > m_iTwbFastGrdFixedRows)
                m_iTwbFastGrdRow = m_iTwbFastGrdFixedRows;
            else if (m_iTwbFastGrdRow < 0 && iRows > 0)
                m_iTwbFastGrdRow = 0;
            if (m_iTwbFastGrdColSel >= iCols)
                m_iTwbFastGrdColSel = iCols - 1;
            else if (m_iTwbFastGrdColSel < m_iTwbFastGrdFixedCols && iCols > m_iTwbFastGrdFixedCols)
                m_iTwbFastGrdColSel = m_iTwbFastGrdFixedCols;
            else if (m_iTwbFastGrdColSel < 0)
                m_iTwbFastGrdColSel = m_iTwbFastGrdCol;
            if (m_iTwbFastGrdRowSel >= iRows)
                m_iTwbFastGrdRowSel = iRows - 1;
            else if (m_iTwbFastGrdRowSel < m_iTwbFastGrdFixedRows && iRows > m_iTwbFastGrdFixedRows)
                m_iTwbFastGrdRowSel = m_iTwbFastGrdFixedRows;
            else if (m_iTwbFastGrdRowSel < 0)
                m_iTwbFastGrdRowSel = m_iTwbFastGrdRow;
            // Right and bottom are pulled up to at least left and top.
            if (m_iTwbFastGrdLeftCol >= iCols)
                m_iTwbFastGrdLeftCol = iCols - 1;
            if (m_iTwbFastGrdRightCol >= iCols)
                m_iTwbFastGrdRightCol = iCols - 1;
            if (m_iTwbFastGrdRightCol <= m_iTwbFastGrdLeftCol)
                m_iTwbFastGrdRightCol = m_iTwbFastGrdLeftCol;
            if (m_iTwbFastGrdTopRow >= iRows)
                m_iTwbFastGrdTopRow = iRows - 1;
            if (m_iTwbFastGrdBottomRow >= iRows)
                m_iTwbFastGrdBottomRow = iRows - 1;
            if (m_iTwbFastGrdBottomRow <= m_iTwbFastGrdTopRow)
                m_iTwbFastGrdBottomRow = m_iTwbFastGrdTopRow;
        }
        /// <summary>
        /// With redraw off, only the slice indices are recomputed and the update is left pending.
        /// Otherwise the flex grid redraw is suspended while the slice is rebuilt. The finally
        /// block restores it, which repaints and re-applies the fixed counts, and raises
        /// hUpdateFalseHeader when redraw is on.
        /// </summary>
        protected void GridUpdateViewInternal()
        {
            if (!GridRedraw)
            {
                UpdateIndexes();
                m_bGridUpdateViewOnRedraw = true;
                return;
            }
            m_bGridUpdateViewOnRedraw = false;
            bool bOldRedraw = GridRedraw;
            try
            {
                GridRedraw = false;
                // In horizontal mode LeftCol is the first array row and TopRow the first
                // visible-column position, so the arguments swap.
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    GridUpdateView(m_iTwbFastGrdTopRow, m_iTwbFastGrdLeftCol);
                else GridUpdateView(m_iTwbFastGrdLeftCol, m_iTwbFastGrdTopRow);
            }
            finally
            {
                GridRedraw = bOldRedraw;
                if (GridRedraw)
                {
                    FireUpdateFalseHeader();
                }
            }
        }
        public void InitGrid(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr,
            nmGridHeaderOrientation nmghoHeaderOrientation, bool bForceViewUpdate,
            InitGridType igtType, int iArrColIndexToCalc)
        {
            // Orientation is stored first because InitGridFull branches on it.
            m_nmghoHeaderOrientation = nmghoHeaderOrientation;
            InitGridFull(arrValues, ColumnArr, igtType, iArrColIndexToCalc);

            // Without the forced update, the view changes only if InitGridFull moved LeftCol or
            // TopRow.
            if (bForceViewUpdate) GridUpdateView();
            if (!_bSkipFireEvent) InitGridFullFireEvents(ref arrValues, ref ColumnArr, igtType, iArrColIndexToCalc);
        }
        public void InitGrid(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr,
            nmGridHeaderOrientation nmghoHeaderOrientation,
            bool bForceViewUpdate)
        {
            InitGrid(ref arrValues, ref ColumnArr, nmghoHeaderOrientation,
                bForceViewUpdate, InitGridType.FullInit, -1);
        }
        public void InitGrid(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr, nmGridHeaderOrientation nmghoHeaderOrientation)
        {
            InitGrid(ref arrValues, ref ColumnArr, nmghoHeaderOrientation, false);
        }
        public void InitGrid(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr, nmGridHeaderOrientation nmghoHeaderOrientation, InitGridType igtType, int iColToCalc)
        {
            InitGrid(ref arrValues, ref ColumnArr, nmghoHeaderOrientation, false, igtType, iColToCalc);
        }
        public nmGridHeaderOrientation HeaderOrientation
        {
            get => m_nmghoHeaderOrientation;
            // Only stores the value. The size arrays keep the old layout until InitGrid, or the
            // three-argument GridUpdateView, sees lengths that no longer match and re-measures. A
            // square array passes that length check.
            set => m_nmghoHeaderOrientation = value;
        }
        /// <summary>
        /// Lists visible column Index values in display order. For each display position it finds
        /// the column whose GridIndex equals it; a hidden match ends the search for that position.
        /// Example: GridIndex 0,2,1 on Index 0,1,2 with Index 1 hidden gives [0,2]. Columns with
        /// GridIndex at or beyond the count are never listed. The work is quadratic in column
        /// count.
        /// </summary>
        public void InitListColIndexs(ref nmGridColumnInfo[] ColumnArr)
        {
            if (ColumnArr == null) return;
            m_arrListColIndexs.Clear();
            int iCnt = ColumnArr.Length;
            for (int i = 0; i < iCnt; i++)
            {
                for (int j = 0; j < iCnt; j++)
                {
                    if (ColumnArr[j].GridIndex == i)
                    {
                        if (ColumnArr[j].Visible == false)
                        {
                            break;
                        }
                        else
                        {
                            m_arrListColIndexs.Add(ColumnArr[j].Index);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Position of an array Index in the visible list. 0 both for the first entry and for not
        /// found.
        /// </summary>
        public int GetTWBFastGridIndex(int iArrIndex)
        {
            if (m_arrListColIndexs.Count == 0) return 0;
            for (int i = 0; i < m_arrListColIndexs.Count; i++)
            {
                if ((int)m_arrListColIndexs[i] == iArrIndex) return i;
            }
            return 0;
        }
        /// <summary>
        /// Steps one position in the visible list. Backward steps never go below the fixed column
        /// count, and forward steps stop at the last entry. At either edge the same index comes
        /// back, which callers use to end their loops.
        /// </summary>
        private int GetTWBFastNextPrevArrayVisibleIndex(int iGridIndex, bool bPrev)
        {
            if (m_arrListColIndexs.Count == 0) return iGridIndex;
            if (iGridIndex < 0) return iGridIndex;
            if (iGridIndex >= m_arrListColIndexs.Count) return iGridIndex;
            if (bPrev)
            {
                if (iGridIndex > m_iTwbFastGrdFixedCols) return iGridIndex - 1;
            }
            else
            {
                if (iGridIndex < m_arrListColIndexs.Count - 1) return iGridIndex + 1;
            }
            return iGridIndex;
        }
        /// <summary>
        /// Replaces data and column info and re-measures everything when the size arrays are
        /// missing or their lengths no longer match the array for this orientation. Arrays of the
        /// same size keep their previous widths and heights even if the contents changed. The view
        /// is rendered, and resize events follow a re-measure.
        /// </summary>
        public void GridUpdateView(ref object[,] arrValues, ref nmGridColumnInfo[] ColumnArr, nmGridHeaderOrientation nmghoHeaderOrientation)
        {
            if (arrValues == null || ColumnArr == null) return;
            m_arrValues = arrValues;
            m_ColumnArr = ColumnArr;
            m_nmghoHeaderOrientation = nmghoHeaderOrientation;
            bool bFire = false;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (m_iArrRowHeight == null || m_iArrColWidth == null ||
                    m_iArrRowHeight.Length != arrValues.GetLength(0) ||
                    m_iArrColWidth.Length != arrValues.GetLength(1))
                {
                    InitGridFull(m_arrValues, m_ColumnArr, InitGridType.FullInit, -1);
                    bFire = true;
                }
            }
            else if (m_iArrRowHeight == null || m_iArrColWidth == null ||
                    m_iArrRowHeight.Length != arrValues.GetLength(1) ||
                    m_iArrColWidth.Length != arrValues.GetLength(0))
            {
                InitGridFull(m_arrValues, m_ColumnArr, InitGridType.FullInit, -1);
                bFire = true;
            }
            GridUpdateView();
            if (bFire && !_bSkipFireEvent) InitGridFullFireEvents(ref m_arrValues, ref m_ColumnArr, InitGridType.FullInit, -1);
        }
        /// <summary>
        /// Writes the fixed leading columns of the slice. Each one gets its whole height selected
        /// in the flex grid and styled with the fixed colours and the column's font, then its width
        /// is set. Every slice row is then written with data formatting. Nothing happens without
        /// fixed columns, or fixed rows in horizontal mode.
        /// </summary>
        public void GridUpdateFixedCols(ArrayList arrColsIndexs, ArrayList arrRowsIndexs)
        {
            int iRows;
            int iCols;
            int iLen;
            if (this.m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (m_iTwbFastGrdFixedCols <= 0) return;
                iLen = m_iTwbFastGrdFixedCols;
            }
            else
            {
                if (m_iTwbFastGrdFixedRows <= 0) return;
                iLen = m_iTwbFastGrdFixedRows;
            }
            // The fixed count is pushed to the flex grid only when it has more columns than that.
            if (iLen < grdMain.Cols)
                grdMain.FixedCols = iLen;
            iRows = arrRowsIndexs.Count;
            iCols = arrColsIndexs.Count;
            string sTemp = null;
            int iFCols = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedCols : m_iTwbFastGrdFixedRows;
            for (int iCol = 0; iCol < iFCols; iCol++)
            {
                int i = (int)arrColsIndexs[iCol];
                nmGridColumnInfo cInfo = m_ColumnArr[i];
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    grdMain.Row = 0;
                    grdMain.Col = iCol;
                    grdMain.ColSel = iCol;
                    grdMain.RowSel = arrRowsIndexs.Count - 1;
                }
                else
                {
                    grdMain.Row = iCol;
                    grdMain.Col = 0;
                    grdMain.ColSel = arrRowsIndexs.Count - 1;
                    grdMain.RowSel = iCol;
                }
                grdMain.CellAlignment = (short)nmGridToFlexAlignment(cInfo.TextAlign);
                grdMain.CellBackColor = CorrectBackColor(grdMain.BackColorFixed);
                grdMain.CellForeColor = grdMain.ForeColorFixed;
                grdMain.CellFontBold = cInfo.Font.Bold;
                grdMain.CellFontItalic = cInfo.Font.Italic;
                // On the Windows 9x platform family, the font name gets a "Cyr" suffix.
                if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
                    grdMain.CellFontName = cInfo.Font.Name + "Cyr";
                else
                    grdMain.CellFontName = cInfo.Font.Name;
                grdMain.CellFontSize = cInfo.Font.Size;
                grdMain.CellFontStrikeThrough = cInfo.Font.Strikeout;
                grdMain.CellFontUnderline = cInfo.Font.Underline;
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    grdMain.set_ColWidth(iCol, m_iArrColWidth[i]);
                }
                else
                {
                    grdMain.set_RowHeight(iCol, m_iArrRowHeight[iCol]);
                }
                // Ints use "F0", dates "G", everything else the column Format. Strings with a "G"
                // format are written as they are, and failures fall back to ValueToString. This
                // runs after GridUpdateFixedRow, so the top cell of a fixed column ends up with
                // the formatted row-0 value rather than the Caption.
                for (int iRow = 0; iRow < iRows; iRow++)
                {
                    int iInd = (int)arrRowsIndexs[iRow];
                    try
                    {
                        string s = "";
                        TypeCode tc = Convert.GetTypeCode(m_arrValues[iInd, i]);
                        switch (tc)
                        {
                            case TypeCode.Int32:
                            case TypeCode.Int64:
                                s = "F0";
                                break;
                            default:
                                if (tc == TypeCode.DateTime)
                                    s = "G";
                                else
                                    s = cInfo.Format;
                                break;
                        };
                        if (TypeCode.String == tc && "G" == s.ToUpper())
                            sTemp = (string)m_arrValues[iInd, i];
                        else sTemp = Format(m_arrValues[iInd, i], s);
                    }
                    catch
                    {
                        sTemp = Format(ValueToString(m_arrValues[iInd, i]), cInfo.Format);
                    }
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        grdMain.set_TextMatrix(iRow, iCol, sTemp);
                    }
                    else
                    {
                        grdMain.set_TextMatrix(iCol, iRow, sTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Places the header picture opposite the text, using the flex grid's alignment codes.
        /// Codes 0–5 (left or centre text) put the picture on the right, 6–8 (right text) put it on
        /// the left, each at the same vertical position. 9 and other values use the bottom-left or
        /// right-centre settings in the cases below.
        /// </summary>
        private void AutosetCellImageAlignment()
        {
            switch (grdMain.CellAlignment)
            {
                case 0:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightTop;
                    break;
                case 1:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightCenter;
                    break;
                case 2:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightBottom;
                    break;
                case 3:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightTop;
                    break;
                case 4:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightCenter;
                    break;
                case 5:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightBottom;
                    break;
                case 6:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignLeftTop;
                    break;
                case 7:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignLeftCenter;
                    break;
                case 8:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignLeftBottom;
                    break;
                case 9:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignLeftBottom;
                    break;
                default:
                    grdMain.CellPictureAlignment = (short)MSFlexGridLib.PictureAlignmentSettings.flexAlignRightCenter;
                    break;
            };
        }

        /// <summary>
        /// Writes the header row(s) of the slice. Each slice column is styled with the fixed
        /// colours and its font, gets its header picture or none, and has its width set. Then each
        /// fixed row is filled: array row 0 shows Caption, then the row-0 value, then Name; other
        /// fixed rows show formatted data. Each fixed row's height is set in vertical mode, or its
        /// width in horizontal mode.
        /// </summary>
        public void GridUpdateFixedRow(ArrayList arrColsIndexs, ArrayList arrRowsIndexs)
        {
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (m_iTwbFastGrdFixedRows <= 0) return;
            }
            else if (m_iTwbFastGrdFixedCols <= 0)
            {
                return;
            }
            string sTemp = null;
            int iArrColsIndexsCount = arrColsIndexs.Count;
            for (int iCol = 0; iCol < iArrColsIndexsCount; iCol++)
            {
                int i = (int)arrColsIndexs[iCol];
                nmGridColumnInfo cInfo = m_ColumnArr[i];
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    grdMain.Row = 0;
                    grdMain.Col = iCol;
                    grdMain.ColSel = iCol;
                    grdMain.RowSel = m_iTwbFastGrdFixedRows - 1;
                }
                else
                {
                    grdMain.Row = iCol;
                    grdMain.Col = 0;
                    grdMain.ColSel = m_iTwbFastGrdFixedCols - 1;
                    grdMain.RowSel = iCol;
                }
                grdMain.CellAlignment = (short)nmGridToFlexAlignment(cInfo.TextAlign);
                grdMain.CellBackColor = CorrectBackColor(grdMain.BackColorFixed);
                grdMain.CellForeColor = grdMain.ForeColorFixed;
                grdMain.CellFontBold = cInfo.Font.Bold;
                grdMain.CellFontItalic = cInfo.Font.Italic;
                if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
                    grdMain.CellFontName = cInfo.Font.Name + "Cyr";
                else
                    grdMain.CellFontName = cInfo.Font.Name;
                grdMain.CellFontSize = cInfo.Font.Size;
                grdMain.CellFontStrikeThrough = cInfo.Font.Strikeout;
                grdMain.CellFontUnderline = cInfo.Font.Underline;
                // A PicIndex beyond the image list leaves the cell's previous picture in place.
                if (cInfo.PicIndex > -1)
                {
                    if (imageList1.Images != null && imageList1.Images.Count > cInfo.PicIndex)
                    {
                        AutosetCellImageAlignment();
                        grdMain.CellPicture = imageList1.Images[cInfo.PicIndex];
                    }
                }
                else
                {
                    grdMain.CellPicture = null;
                }

                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    grdMain.set_ColWidth(iCol, m_iArrColWidth[i]);
                }
                else
                {
                    grdMain.set_RowHeight(iCol, m_iArrRowHeight[iCol]);
                }
                int iFRows = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedRows : m_iTwbFastGrdFixedCols;
                for (int iRow = 0; iRow < iFRows; iRow++)
                {
                    int iInd = (int)arrRowsIndexs[iRow];
                    if (iInd == 0)
                    {
                        sTemp = string.IsNullOrEmpty(cInfo.Caption) ?
                            (m_arrValues[iInd, i] == null ?
                            string.IsNullOrEmpty(cInfo.Name) ? "" : cInfo.Name : (string)m_arrValues[iInd, i])
                            : cInfo.Caption;
                    }
                    else
                    {
                        try
                        {
                            string s = "";
                            TypeCode tc = Convert.GetTypeCode(m_arrValues[iInd, i]);
                            switch (tc)
                            {
                                case TypeCode.Int32:
                                case TypeCode.Int64:
                                    s = "F0";
                                    break;
                                default:
                                    if (tc == TypeCode.DateTime)
                                        s = "G";
                                    else
                                        s = cInfo.Format;
                                    break;
                            };
                            if (TypeCode.String == tc && "G" == s.ToUpper())
                                sTemp = (string)m_arrValues[iInd, i];
                            else sTemp = Format(m_arrValues[iInd, i], s);
                        }
                        catch
                        {
                            sTemp = Format(ValueToString(m_arrValues[iInd, i]), cInfo.Format);
                        }
                    }
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        grdMain.set_TextMatrix(iRow, iCol, sTemp);
                    }
                    else
                    {
                        grdMain.set_TextMatrix(iCol, iRow, sTemp);
                    }
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        grdMain.set_RowHeight(iRow, m_iArrRowHeight[(int)arrRowsIndexs[iRow]]);
                    }
                    else
                    {
                        grdMain.set_ColWidth(iRow, m_iArrColWidth[(int)arrRowsIndexs[iRow]]);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the slice's column-info entries. The fixed entries come first as indices 0 to
        /// fixed − 1, whatever their GridIndex. Then, starting at the later of iFromCol and the
        /// fixed count, visible columns follow in GridIndex order until the running size passes the
        /// available space, so the last one may be cut off. Example: widths 600 fixed and 1000
        /// each, 2000 available, from 1 gives [0,1,2].
        /// </summary>
        private ArrayList GetVisibleColumns(int iFromCol, int iGridWidth)
        {
            ArrayList arrList = new ArrayList();
            int iStrWidth = 0;
            int iFrom = 0;
            int iFixedCols = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedCols : m_iTwbFastGrdFixedRows;
            for (; iFrom < iFixedCols; iFrom++)
            {
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    iStrWidth += m_iArrColWidth[iFrom];
                else iStrWidth += m_iArrRowHeight[iFrom];
                arrList.Add(iFrom);
                if (iStrWidth > iGridWidth) return arrList;
            }
            if (iFrom < iFromCol) iFrom = iFromCol;
            // Starting one GridIndex below the column makes the first lookup return that column
            // itself. A gap in the GridIndex sequence ends the list early.
            int iGridIndex = m_ColumnArr[iFrom].GridIndex - 1;
            while ((iFrom = GetNextColIndexByGridIndex(iGridIndex)) != -1)
            {
                iGridIndex = m_ColumnArr[iFrom].GridIndex;
                if (m_ColumnArr[iFrom].Visible)
                {
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                        iStrWidth += m_iArrColWidth[iFrom];
                    else iStrWidth += m_iArrRowHeight[iFrom];
                    arrList.Add(iFrom);
                    if (iStrWidth > iGridWidth) return arrList;
                }
            }
            return arrList;
        }
        /// <summary>
        /// Linear search for the first column whose GridIndex follows the given one. -1 when none
        /// does.
        /// </summary>
        private int GetNextColIndexByGridIndex(int iGridIndex)
        {
            int iCnt = m_ColumnArr.Length;
            for (int i = 0; i < iCnt; i++)
            {
                if (m_ColumnArr[i].GridIndex == iGridIndex + 1) return i;
            }
            return -1;
        }
        /// <summary>
        /// Like GetVisibleColumns but over array rows, in array order and with no visibility test.
        /// Horizontal mode sizes the rows by the width array, because array rows become grid
        /// columns there.
        /// </summary>
        private ArrayList GetVisibleRows(int iFromRow, int iGridHeight)
        {
            ArrayList arrList = new ArrayList();
            int iStrHeight = 0;
            int iFrom = 0;
            int iFixedRows = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedRows : m_iTwbFastGrdFixedCols;
            for (; iFrom < iFixedRows; iFrom++)
            {
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    iStrHeight += m_iArrRowHeight[iFrom];
                else iStrHeight += m_iArrColWidth[iFrom];
                arrList.Add(iFrom);
                if (iStrHeight > iGridHeight) return arrList;
            }
            if (iFrom < iFromRow) iFrom = iFromRow;
            // iFixedRows is reused as the end bound: the total number of array rows.
            iFixedRows = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iArrRowHeight.Length : m_iArrColWidth.Length;
            for (; iFrom < iFixedRows; iFrom++)
            {
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    iStrHeight += m_iArrRowHeight[iFrom];
                else iStrHeight += m_iArrColWidth[iFrom];
                arrList.Add(iFrom);
                if (iStrHeight > iGridHeight) return arrList;
            }
            return arrList;
        }
        /// <summary>
        /// Turns a display position into a position among visible columns by subtracting the hidden
        /// columns placed before it. GridIndex 4 with columns at 1 and 2 hidden gives 2.
        /// </summary>
        public int GridToVisibleColIndex(int iColInfoArrGridIndex)
        {
            int iNewCol = iColInfoArrGridIndex;
            foreach (nmGridColumnInfo Col in m_ColumnArr)
            {
                if (!Col.Visible && Col.GridIndex < iColInfoArrGridIndex) iNewCol--;
            }
            return iNewCol;
        }
        
        public void UpdateIndexes()
        {
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                UpdateIndexes(m_iTwbFastGrdTopRow, m_iTwbFastGrdLeftCol);
            else UpdateIndexes(m_iTwbFastGrdLeftCol, m_iTwbFastGrdTopRow);
        }
        /// <summary>
        /// Recomputes the slice lists and BottomRow and RightCol from the flex grid's client area
        /// in twips. In vertical mode columns fill the width and rows the height; in horizontal
        /// mode the axes swap.
        /// </summary>
        protected void UpdateIndexes(int iFromRow, int iFromCol)
        {
            if (m_arrValues == null || m_ColumnArr == null || m_ColumnArr.Length == 0)
            {
                return;
            }
            int iWidth = PixelToTwipH(((Control)grdMain).ClientRectangle.Width);
            int iHeight = PixelToTwipV(((Control)grdMain).ClientRectangle.Height);
            ArrayList arrCol = null, arrRow = null;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                arrCol = GetVisibleColumns(iFromCol, iWidth);
                arrRow = GetVisibleRows(iFromRow, iHeight);
            }
            else
            {
                arrCol = GetVisibleColumns(iFromCol, iHeight);
                arrRow = GetVisibleRows(iFromRow, iWidth);
            }
            m_arrColsIndexs = arrCol;
            m_arrRowsIndexs = arrRow;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                if (m_arrRowsIndexs.Count > 0)
                    m_iTwbFastGrdBottomRow = (int)m_arrRowsIndexs[m_arrRowsIndexs.Count - 1];
                if (m_arrColsIndexs.Count > 0)
                    m_iTwbFastGrdRightCol = (int)m_arrColsIndexs[m_arrColsIndexs.Count - 1];
            }
            else
            {
                if (m_arrRowsIndexs.Count > 0)
                    m_iTwbFastGrdBottomRow = (int)m_arrColsIndexs[m_arrColsIndexs.Count - 1];
                if (m_arrColsIndexs.Count > 0)
                    m_iTwbFastGrdRightCol = (int)m_arrRowsIndexs[m_arrRowsIndexs.Count - 1];
            }
        }
        /// <summary>
        /// Formats one array cell as the grid shows it and returns null for out-of-range indices.
        /// Dates use "G" and ints "F0". Doubles use WorkFormat, which measurement may have
        /// shortened, falling back to Format, and abnormal doubles show the marker. tc reports the
        /// value's type code, and failures fall back to ValueToString.
        /// </summary>
        public string GetStringValue(nmGridColumnInfo cInfo, int iArrRowIndex, int iArrColIndex, out TypeCode tc)
        {
            tc = TypeCode.String;
            int iCnt = nmArrayHelper.Count(m_arrValues, ciArrDimCol);
            int iRow = nmArrayHelper.Count(m_arrValues, ciArrDimRow);
            if (iArrRowIndex < 0 || iArrRowIndex >= iRow || iArrColIndex < 0 || iArrColIndex >= iCnt) return null;
            string sVal = "";
            object o = m_arrValues[iArrRowIndex, iArrColIndex];
            try
            {
                string s = "";
                bool bReversed = false;
                tc = Convert.GetTypeCode(o);
                switch (tc)
                {
                    case TypeCode.DateTime:
                        s = "G";
                        break;
                    case TypeCode.Int32:
                    case TypeCode.Int64:
                        s = "F0";
                        break;
                    case TypeCode.Double:
                        bReversed = true;
                        s = cInfo.WorkFormat == null ? cInfo.Format : cInfo.WorkFormat;
                        break;
                    default:
                        s = cInfo.Format;
                        break;
                };
                if (TypeCode.String == tc && "G" == s.ToUpper())
                    sVal = (string)o;
                else sVal = Format(o, s);
                if (bReversed && nmMathHelper.ValueIsAbnormal((double)o))
                {
                    sVal = nmGridConst.csAbnormalPoint;
                }
            }
            catch
            {
                sVal = Format(ValueToString(o), cInfo.Format);
            }
            return sVal;
        }

        
        /// <summary>
        /// Main renderer. iFromCol is a position in the visible list, clamped to its last entry and
        /// converted to that column's Index, which then serves as an m_ColumnArr index. It rebuilds
        /// the slice, clears and resizes the flex grid, writes headers and fixed columns, then data
        /// columns with their styles. It then raises the paint event and paints selection and
        /// cursor. Exceptions are swallowed.
        /// </summary>
        public void GridUpdateView(int iFromRow, int iFromCol)
        {
            try
            {
                if (m_arrValues == null || m_ColumnArr == null || m_ColumnArr.Length == 0)
                {
                    return;
                }
                // Rebuilt on every render so Visible or GridIndex changes in m_ColumnArr take
                // effect.
                InitListColIndexs(ref m_ColumnArr);
                if (m_arrListColIndexs == null || m_arrListColIndexs.Count == 0) return;

                if (iFromCol >= m_arrListColIndexs.Count) iFromCol = m_arrListColIndexs.Count - 1;
                iFromCol = (int)m_arrListColIndexs[iFromCol];
                UpdateIndexes(iFromRow, iFromCol);
                int iArrRowsIndexsCount = m_arrRowsIndexs.Count;
                int iArrColsIndexsCount = m_arrColsIndexs.Count;
                grdMain.Clear();
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    // Stored before the fixed-area code runs, because the Cols and Rows properties
                    // fall back to these counts.
                    m_iTwbFastGrdCols = iArrColsIndexsCount;
                    grdMain.Cols = iArrColsIndexsCount;
                    m_iTwbFastGrdRows = iArrRowsIndexsCount;
                    grdMain.Rows = iArrRowsIndexsCount;
                }
                else
                {
                    m_iTwbFastGrdCols = iArrRowsIndexsCount;
                    grdMain.Cols = iArrRowsIndexsCount;
                    m_iTwbFastGrdRows = iArrColsIndexsCount;
                    grdMain.Rows = iArrColsIndexsCount;
                }
                GridUpdateFixedRow(m_arrColsIndexs, m_arrRowsIndexs);
                GridUpdateFixedCols(m_arrColsIndexs, m_arrRowsIndexs);
                // A slice with only fixed rows or columns has no data cell for the cursor, so the
                // highlight is switched off and nothing else is drawn.
                if (grdMain.Rows == m_iTwbFastGrdFixedRows || grdMain.Cols == m_iTwbFastGrdFixedCols)
                {
                    SetCursorToVoidArea();
                }
                else
                {
                    RestoreCursorFromVoidArea();
                    // With repeat fill, the Cell* assignments below apply to the whole selected
                    // range, not one cell. This is set only here, after the header and fixed
                    // columns were styled, so the very first render styles those with the grid's
                    // previous fill style.
                    grdMain.FillStyle = MSFlexGridLib.FillStyleSettings.flexFillRepeat;
                    int iStart = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedCols : m_iTwbFastGrdFixedRows;
                    for (int iCol = iStart; iCol < m_arrColsIndexs.Count; iCol++)
                    {
                        int i = (int)m_arrColsIndexs[iCol];
                        nmGridColumnInfo cInfo = m_ColumnArr[i];
                        if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                        {
                            grdMain.Col = iCol;
                            if (grdMain.Rows > m_iTwbFastGrdFixedRows)
                            {
                                grdMain.Row = m_iTwbFastGrdFixedRows;
                                grdMain.RowSel = m_arrRowsIndexs.Count - m_iTwbFastGrdFixedRows;
                            }
                            grdMain.ColSel = iCol;
                        }
                        else
                        {
                            grdMain.Row = iCol;
                            if (grdMain.Cols > m_iTwbFastGrdFixedCols)
                            {
                                grdMain.Col = m_iTwbFastGrdFixedCols;
                                grdMain.ColSel = m_arrRowsIndexs.Count - m_iTwbFastGrdFixedCols;
                            }
                            grdMain.RowSel = iCol;
                        }
                        grdMain.CellAlignment = (short)nmGridToFlexAlignment(cInfo.TextAlign);
                        grdMain.CellBackColor = CorrectBackColor(cInfo.BackColor);
                        grdMain.CellForeColor = cInfo.ForeColor;
                        grdMain.CellFontBold = cInfo.Font.Bold;
                        grdMain.CellFontItalic = cInfo.Font.Italic;
                        if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
                            grdMain.CellFontName = cInfo.Font.Name + "Cyr";
                        else
                            grdMain.CellFontName = cInfo.Font.Name;
                        grdMain.CellFontSize = cInfo.Font.Size;
                        grdMain.CellFontStrikeThrough = cInfo.Font.Strikeout;
                        grdMain.CellFontUnderline = cInfo.Font.Underline;

                        if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                            grdMain.set_ColWidth(iCol, m_iArrColWidth[i]);
                        else grdMain.set_RowHeight(iCol, m_iArrRowHeight[i]);
                        int iStart1 = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedRows : m_iTwbFastGrdFixedCols;
                        for (int iRow = iStart1; iRow < iArrRowsIndexsCount; iRow++)
                        {
                            int nDataRow = (int)m_arrRowsIndexs[iRow];
                            // GetCellText may replace digits that don't fit the column with fewer
                            // decimals or with '#' characters.
                            string s = GetCellText(i, nDataRow);

                            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                            {
                                grdMain.set_TextMatrix(iRow, iCol, s);
                            }
                            else
                            {
                                grdMain.set_TextMatrix(iCol, iRow, s);
                            }
                        }
                    }
                    // Row heights (or, in horizontal mode, widths) are set for every slice row,
                    // fixed ones included.
                    for (int iRow = 0; iRow < iArrRowsIndexsCount; iRow++)
                    {
                        if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                        {
                            grdMain.set_RowHeight(iRow, m_iArrRowHeight[(int)m_arrRowsIndexs[iRow]]);
                        }
                        else
                        {
                            grdMain.set_ColWidth(iRow, m_iArrColWidth[(int)m_arrRowsIndexs[iRow]]);
                        }
                    }
                    // The m_ColumnArr index at the first scrollable slice position, or 0 when the
                    // slice has at most one column. Handlers receive it with iFromRow, swapped in
                    // horizontal mode, plus BottomRow and RightCol.
                    int iLeftCol = m_arrColsIndexs != null && m_arrColsIndexs.Count > 1 ?
                        (int)m_arrColsIndexs[grdMain.FixedCols] : 0;
                    if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                    {
                        if (!_bSkipFireEvent) FirehAfterMPntBeforeSlctPnt(iFromRow, iLeftCol, m_iTwbFastGrdBottomRow, m_iTwbFastGrdRightCol);
                    }
                    else
                    {
                        if (!_bSkipFireEvent) FirehAfterMPntBeforeSlctPnt(iLeftCol, iFromRow, m_iTwbFastGrdBottomRow, m_iTwbFastGrdRightCol);
                    }
                    // Order matters. The cursor cell's colours are captured before the selection
                    // paint overwrites them, then restored by DrawCursorCell.
                    GetColorsFromCursorCell();
                    DrawSelectCells(m_arrColsIndexs, m_arrRowsIndexs);
                    DrawCursorCell();
                }
            }
            catch (Exception)
            {
                if (iosoExternalManagement.Started)
                {
                    bool bVisible = iosoExternalManagement.Visible;
                }
            }
        }

        /// <summary>
        /// Formats a cell, then checks it against the column width in twips: the array column's
        /// width in vertical mode, the array row's in horizontal mode. Text too wide gives
        /// fillingResult -1, but strings are returned as they are. For Default or
        /// DecimalsByColumnWidth columns with an "fN" format, decimals are dropped one at a time
        /// down to one; if that fits, fillingResult is 1. Otherwise the text becomes '#' characters
        /// of the same length. fullText keeps the untrimmed text.
        /// </summary>
        public string GetCellText(int iArrColIndex, int iArrRowIndex, out int fillingResult, out string fullText)
        {
            try
            {
                fillingResult = 0;

                nmGridColumnInfo cInfo = m_ColumnArr[iArrColIndex];
                TypeCode tc;
                string sSeconVal = fullText = GetStringValue(cInfo, iArrRowIndex, iArrColIndex, out tc);
                string sVal = sSeconVal;
                if (sVal == null || sVal.Length == 0) return sVal;
                SizeF sz = _graphics.MeasureString(sVal, cInfo.Font);
                int iWidth = (int)(sz.Width * 1440f / _graphics.DpiX);
                int iHeight = (int)(sz.Height * 1440f / _graphics.DpiY);
                int indToTest = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? iArrColIndex : iArrRowIndex;
                int iDefault = (int)m_iArrColWidth[indToTest];
                if (iDefault < iWidth)
                {
                    fillingResult = -1;
                }
                if (fillingResult == 0 || TypeCode.String == tc) return sVal;
                bool bWritableToCell = false;
                // Example: "12345.678" with F3 in a 1000-twip column tries f2 then f1. If neither
                // fits, the cell shows "#########". f0 is never tried.
                if (cInfo.Default || cInfo.DecimalsByColumnWidth)
                {
                    // The abnormal marker is always written as it is.
                    if (nmGridConst.csAbnormalPoint == sVal)
                    {
                        bWritableToCell = true;
                    }
                    else
                    {
                        int iDecimal;
                        if (cInfo.Format != null && cInfo.Format.Length > 1 && string.Compare(cInfo.Format, "f0", true) != 0 && string.Compare(cInfo.Format.Substring(0, 1), "f", true) == 0 && int.TryParse(cInfo.Format.Substring(1), out iDecimal))
                        {
                            object o = m_arrValues[iArrRowIndex, iArrColIndex];
                            while (iDecimal > 1)
                            {
                                iDecimal--;
                                sVal = Format(o, "f" + iDecimal.ToString());
                                sz = _graphics.MeasureString(sVal, cInfo.Font);
                                iWidth = (int)(sz.Width * 1440f / _graphics.DpiX);
                                if (iDefault >= iWidth)
                                {
                                    bWritableToCell = true;
                                    fillingResult = 1;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (!bWritableToCell) sVal = new string('#', sVal.Length);
                return sVal;
            }
            catch (Exception)
            {
                fullText = "";
                fillingResult = 0;
                return "";
            }
        }

        public string GetCellText(int iArrColIndex, int iArrRowIndex)
        {
            string sVal;
            int iTemp;
            return GetCellText(iArrColIndex, iArrRowIndex, out iTemp, out sVal);
        }

        public int GetVisibleColCount()
        {
            if (m_arrColsIndexs == null || m_arrColsIndexs.Count <= 0)
                return 0;
            return m_arrColsIndexs.Count;
        }
        public int GetVisibleRowCount()
        {
            if (m_arrRowsIndexs == null || m_arrRowsIndexs.Count <= 0)
                return 0;
            return m_arrRowsIndexs.Count;
        }

        /// <summary>
        /// Only works when the cursor is in the slice. The cursor is converted to grid coordinates;
        /// if it would land on a fixed cell, it moves to the first scrollable row or column, and
        /// the stored cursor fields are set to that grid position too. The flex grid's current cell
        /// is moved there and its colours recorded.
        /// </summary>
        private void GetColorsFromCursorCell()
        {
            if (!get_RowIsVisible(m_iTwbFastGrdRow)) return;
            if (!get_ColIsVisible(m_iTwbFastGrdCol)) return;
            bool bVertical = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            int iRow = ArrayRowIndexToGridRowIndex(bVertical ?
                m_iTwbFastGrdRow :
                (int)m_arrListColIndexs[m_iTwbFastGrdRow]);
            int iCol = ArrayColIndexToGridColIndex(bVertical ?
                (int)m_arrListColIndexs[m_iTwbFastGrdCol] :
                m_iTwbFastGrdCol);
            if (iRow >= grdMain.FixedRows) m_iCurRow = iRow;
            else
            {
                m_iCurRow = grdMain.FixedRows;
                m_iTwbFastGrdRow = m_iCurRow;
            }
            if (iCol >= grdMain.FixedCols) m_iCurCol = iCol;
            else
            {
                m_iCurCol = grdMain.FixedCols;
                m_iTwbFastGrdCol = m_iCurCol;
            }
            grdMain.Row = m_iCurRow;
            grdMain.Col = m_iCurCol;
            m_cCurBackColor = grdMain.CellBackColor;
            m_cCurForeColor = grdMain.CellForeColor;
        }

        private void SetCursorToVoidArea()
        {
            SetCursorHighLight(false);
        }

        private void RestoreCursorFromVoidArea()
        {
            SetCursorHighLight(m_bCursorHighLight);
        }

        private void SetCursorHighLight(bool bShow)
        {
            if (bShow) grdMain.HighLight = MSFlexGridLib.HighLightSettings.flexHighlightAlways;
            else grdMain.HighLight = MSFlexGridLib.HighLightSettings.flexHighlightNever;
        }

        /// <summary>
        /// False on header row 0, with no columns, when the cursor is outside the slice, or when
        /// the grid holds only fixed cells.
        /// </summary>
        private bool CanShowCursorHighLight()
        {
            if (m_iTwbFastGrdRow == 0 || m_iTwbFastGrdCols == 0) return false;
            if (!get_RowIsVisible(m_iTwbFastGrdRow)) return false;
            if (!get_ColIsVisible(m_iTwbFastGrdCol)) return false;
            if (m_iTwbFastGrdRows == m_iTwbFastGrdFixedRows || m_iTwbFastGrdCols == m_iTwbFastGrdFixedCols) return false;
            return true;
        }

        public bool CursorHighLight
        {
            get => m_bCursorHighLight;
            // The stored preference applies at the next RestoreCursorFromVoidArea even when it
            // cannot be shown now.
            set
            {
                if (m_bCursorHighLight == value) return;
                m_bCursorHighLight = value;
                if (CanShowCursorHighLight()) SetCursorHighLight(value);
            }
        }

        /// <summary>
        /// The flex grid's own selection colours. DrawSelectCells also paints the selection range
        /// with them.
        /// </summary>
        public Color BackColorCursorSel
        {
            get => grdMain.BackColorSel;
            set { grdMain.BackColorSel = CorrectBackColor(value); }
        }
        public Color ForeColorCursorSel
        {
            get => grdMain.ForeColorSel;
            set { grdMain.ForeColorSel = value; }
        }

        /// <summary>
        /// Hides the highlight when the cursor is on the header (row 0 vertical, column 0
        /// horizontal) or outside the slice. Otherwise it re-enables the highlight, moves the flex
        /// grid's current cell to the cursor and writes back the captured colours. After a render,
        /// Cell* setters therefore act on the cursor cell.
        /// </summary>
        private void DrawCursorCell()
        {
            bool bVert = nmGridHeaderOrientation.Vertical == HeaderOrientation;
            if (bVert && m_iTwbFastGrdRow == 0 ||
                !bVert && m_iTwbFastGrdCol == 0)
            {
                SetCursorToVoidArea();
                return;
            }
            if (!get_RowIsVisible(m_iTwbFastGrdRow))
            {
                SetCursorToVoidArea();
                return;
            }
            if (!get_ColIsVisible(m_iTwbFastGrdCol))
            {
                SetCursorToVoidArea();
                return;
            }
            RestoreCursorFromVoidArea();
            grdMain.Row = m_iCurRow;
            grdMain.Col = m_iCurCol;
            grdMain.CellBackColor = CorrectBackColor(m_cCurBackColor);
            grdMain.CellForeColor = m_cCurForeColor;
        }
        /// <summary>
        /// For each scrollable slice column whose visible position lies between the cursor and
        /// selection columns, it finds the first and last slice rows whose array row falls in the
        /// selected row range. That run is painted with the selection colours. Example: Row 5,
        /// RowSel 8, slice rows [0,4,5,6,7,8,9] paints slice positions 2 to 5. Horizontal mode
        /// swaps rows and columns.
        /// </summary>
        private void DrawSelectCells(ArrayList arrColsIndexs, ArrayList arrRowsIndexs)
        {
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            int iArrRowsIndexsCount = arrRowsIndexs.Count;
            int iArrColsIndexsCount = arrColsIndexs.Count;
            int iColCur, iColSel, iRowCur, iRowSel;
            if (bVert)
            {
                iColCur = m_iTwbFastGrdCol;
                iColSel = m_iTwbFastGrdColSel;
                iRowCur = m_iTwbFastGrdRow;
                iRowSel = m_iTwbFastGrdRowSel;
            }
            else
            {
                iColCur = m_iTwbFastGrdRow;
                iColSel = m_iTwbFastGrdRowSel;
                iRowCur = m_iTwbFastGrdCol;
                iRowSel = m_iTwbFastGrdColSel;
            }
            int iFixed = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedCols : m_iTwbFastGrdFixedRows;
            for (int iCol = iFixed; iCol < arrColsIndexs.Count; iCol++)
            {
                int i = (int)arrColsIndexs[iCol];
                nmGridColumnInfo cInfo = m_ColumnArr[i];
                int iCurCol = GetTWBFastGridIndex((int)cInfo.Index);
                if (iCurCol < Math.Min(iColSel, iColCur) || iCurCol > Math.Max(iColSel, iColCur))
                {
                    continue;
                }
                int iFirstVert = -1, iSecondVert = -1;
                int iFixedRows = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? m_iTwbFastGrdFixedRows : m_iTwbFastGrdFixedCols;
                for (int iRow = iFixedRows;
                        iRow < iArrRowsIndexsCount; iRow++)
                {
                    int iInd = (int)arrRowsIndexs[iRow];
                    if (iInd < Math.Min(iRowSel, iRowCur) || iInd > Math.Max(iRowSel, iRowCur))
                    {
                        continue;
                    }
                    if (iFirstVert < 0)
                    {
                        iFirstVert = iRow;
                    }
                    else { iSecondVert = iRow; }
                }
                if (iFirstVert == iSecondVert && iSecondVert == -1) continue;
                if (iFirstVert != -1 && iSecondVert == -1)
                {
                    iSecondVert = iFirstVert;
                }
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    grdMain.Row = iFirstVert;
                    grdMain.Col = iCol;
                    grdMain.ColSel = iCol;
                    grdMain.RowSel = iSecondVert;
                }
                else
                {
                    grdMain.Row = iCol;
                    grdMain.Col = iFirstVert;
                    grdMain.ColSel = iSecondVert;
                    grdMain.RowSel = iCol;
                }
                grdMain.CellBackColor = BackColorCursorSel;
                grdMain.CellForeColor = ForeColorCursorSel;
            }
        }
        
        /// <summary>
        /// Handles a click at the flex grid's mouse cell. It returns false when the click landed
        /// inside the existing selection (kept, focus and cell enter only), when a header click
        /// selected a whole column, or when only header rows exist. Otherwise the cursor moves to
        /// the clicked cell and it returns true. With no data cells it hides the cursor and returns
        /// true.
        /// </summary>
        public bool SetSelCurFromMouseCor(bool bForceResetIfExists)
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0 || m_iTwbFastGrdCols - m_iTwbFastGrdFixedCols <= 0)
            {
                SetCursorToVoidArea();
                return true;
            }
            RestoreCursorFromVoidArea();
            int iRow = grdMain.MouseRow < grdMain.Rows ? grdMain.MouseRow : grdMain.Rows - 1;
            int iCol = grdMain.MouseCol < grdMain.Cols ? grdMain.MouseCol : grdMain.Cols - 1;
            int iArrRow = GridRowIndexToArrayRowIndex(iRow);
            int iArrCol = GridColIndexToArrayColIndex(iCol);
            int iRowMin = Row > RowSel ? RowSel : Row;
            int iRowMax = Row > RowSel ? Row : RowSel;
            int iColMin = Col > ColSel ? ColSel : Col;
            int iColMax = Col > ColSel ? Col : ColSel;
            if (!bForceResetIfExists)
            {
                // The slice position becomes an array position by adding the scroll offset: fixed
                // 1, TopRow 20 and grid row 3 give row 22.
                int iRowAt = iRow + TopRow - grdMain.FixedRows;
                int iColAt = iCol + LeftCol - grdMain.FixedCols;
                if (iRowMin <= iRowAt && iRowMax >= iRowAt &&
                    iColMin <= iColAt && iColMax >= iColAt)
                {
                    ((Control)grdMain).Focus();
                    FireCellEnter();
                    return false;
                }
            }
            bool bOldRedraw = GridRedraw;
            bool bSetBorders = true;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                iArrCol = GetTWBFastGridIndex(iArrCol);
                // In vertical mode the first visible column, when columns are fixed, cannot take
                // the cursor; the click is ignored.
                if (iArrCol == 0 && m_iTwbFastGrdFixedCols > 0) return true; // А так заколебало пытаться выделить пустой столбец
                GridRedraw = false;
                Col = iArrCol;
                // A header click selects the column from row 1 to the last array row. Assigning
                // Col first collapses the selection, and RowSel then extends it.
                if (iArrRow == 0)
                {
                    bSetBorders = false;
                    if (Rows > 1)
                    {
                        Row = 1;
                        RowSel = m_iArrRowHeight.Length - 1;
                    }
                    else
                    {
                        GridRedraw = bOldRedraw;
                        return false; // заводим на пустой грид
                    }
                }
                else Row = iArrRow;
                GridRedraw = bOldRedraw;
                ((Control)grdMain).Focus();
                GridUpdateView();
            }
            else
            {
                GridRedraw = false;
                iArrRow = GetTWBFastGridIndex(iArrRow);
                Row = iArrRow;
                if (iArrCol == 0)
                {
                    bSetBorders = false;
                    Col = 1;
                    ColSel = m_iArrColWidth.Length - 1;
                }
                else Col = iArrCol;
                GridRedraw = bOldRedraw;
                ((Control)grdMain).Focus();
                GridUpdateView();
            }
            FireCellEnter();
            return bSetBorders;

        }
        /// <summary>
        /// Moves only the selection corner (RowSel and ColSel); Row and Col stay as the anchor.
        /// Clicks on an unmapped cell are ignored. A header click extends to the last row only when
        /// the cursor is on row 1, that is when a whole-column selection is under way; otherwise it
        /// is ignored.
        /// </summary>
        public void SetSelectFromMouseCor()
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0 || m_iTwbFastGrdCols - m_iTwbFastGrdFixedCols <= 0)
            {
                return;
            }
            int iRow = grdMain.MouseRow;
            int iCol = grdMain.MouseCol;
            int iArrRow = GridRowIndexToArrayRowIndex(iRow);
            if (m_bError) return;
            int iArrCol = GridColIndexToArrayColIndex(iCol);
            if (m_bError) return;
            bool bOldRedraw = GridRedraw;
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                iArrCol = GetTWBFastGridIndex(iArrCol);
                if (iArrCol == 0 && m_iTwbFastGrdFixedCols > 0) return; // А так заколебало пытаться выделить пустой столбец
                GridRedraw = false;
                ColSel = iArrCol;
                if (iArrRow == 0 && iArrRow + 1 == Row)
                {
                    RowSel = m_iArrRowHeight.Length - 1;
                }
                else if (iArrRow == 0)
                {
                    GridRedraw = bOldRedraw;
                    return;
                }
                else RowSel = iArrRow;
            }
            else
            {
                iArrRow = GetTWBFastGridIndex(iArrRow);
                GridRedraw = false;
                RowSel = iArrRow;
                if (iArrCol == 0 && iArrCol + 1 == Col)
                {
                    ColSel = m_iArrColWidth.Length - 1;
                }
                else if (iArrCol == 0)
                {
                    GridRedraw = bOldRedraw;
                    return;
                }
                else ColSel = iArrCol;
            }

            GridRedraw = bOldRedraw;
            GridUpdateView();
            FireCellEnter();
        }
        /// <summary>
        /// Ignored when there are no data rows or the selection lies in the fixed rows. TopRow
        /// becomes the last row that starts within one page below the current top row.
        /// </summary>
        public void PageDown()
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdRowSel - m_iTwbFastGrdFixedRows < 0) return;
            TopRow = GetPageDownUpRow(TopRow, false);
            FireFastGridScrool();
        }
        /// <summary>
        /// Sums row heights from the start row until the page height, less the header row, is
        /// reached, and returns the last row added. Example: page 2700 twips, rows 600 each, from
        /// 10 adds rows 10 to 14 (3000) and returns 14. Horizontal mode steps through the visible
        /// list.
        /// </summary>
        private int GetPageDownUpRow(int iBottomRow, bool bUp)
        {
            int iGridHeight = PixelToTwipV(((Control)grdMain).ClientRectangle.Height);
            if (m_iTwbFastGrdFixedRows > 0)
            {
                iGridHeight -= grdMain.get_RowHeight(0);
            }
            int iHeight = 0;
            int iRow = iBottomRow;
            int iRowLast = 0;
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            while (iHeight < iGridHeight && (bUp ? iRow >= 0 : iRow < Rows))
            {
                iHeight += get_RowHeight(iRow);
                iRowLast = iRow;
                if (bVert)
                    iRow = bUp ? iRow - 1 : iRow + 1;
                else
                    iRow = GetTWBFastNextPrevArrayVisibleIndex(iRow, bUp);
                if (iRow == iRowLast) break;
            }
            return iRowLast;
        }
        /// <summary>
        /// Walks upward from TopRow by one page. The result can reach row 0, but GetVisibleRows
        /// never starts data rows inside the fixed rows.
        /// </summary>
        public void PageUp()
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdRowSel - m_iTwbFastGrdFixedRows < 0) return;
            TopRow = GetPageDownUpRow(TopRow, true);
            FireFastGridScrool();
        }
        /// <summary>
        /// Moves the selection corner one column left, never into fixed columns. If that column is
        /// outside the slice, LeftCol jumps to it.
        /// </summary>
        public void MoveSelectLeft(bool bRaiseEvent)
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdColSel - 1 >= m_iTwbFastGrdFixedCols) ColSel--;
            if (!get_ColIsVisible(ColSel))
            {
                LeftCol = ColSel;
                FireFastGridScrool();
            }
            if (bRaiseEvent) FireCellEnter();
        }
        /// <summary>
        /// Moves the selection corner one column right. If that column is outside the slice, or its
        /// right edge passes the client width less the fixed column, LeftCol is recomputed so it
        /// ends at the right edge.
        /// </summary>
        public void MoveSelectRight(bool bRaiseEvent)
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdColSel + 1 <= Cols - 1) { ColSel++; } else return;
            int iw = PixelToTwipH(((Control)grdMain).ClientSize.Width);
            int iGridCol = ArrayColIndexToGridColIndex(ColSel);
            if (!get_ColIsVisible(ColSel) || grdMain.get_ColPos(iGridCol) + grdMain.get_ColWidth(iGridCol) >
                iw - (m_iTwbFastGrdFixedCols > 0 ? grdMain.get_ColWidth(0) : 0))
            {
                LeftCol = GetLeftColFromVisibleRight(ColSel);
                FireFastGridScrool();
            }
            if (bRaiseEvent) FireCellEnter();
        }
        /// <summary>
        /// Moves the selection corner one row up, never into fixed rows. If that row is outside the
        /// slice, TopRow jumps to it.
        /// </summary>
        public void MoveSelectUp(bool bRaiseEvent)
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0)
            {
                return;
            }
            if (m_iTwbFastGrdRowSel - 1 >= m_iTwbFastGrdFixedRows) RowSel--;
            if (!get_RowIsVisible(RowSel))
            {
                TopRow = RowSel;
                FireFastGridScrool();
            }
            if (bRaiseEvent) FireCellEnter();
        }
        /// <summary>
        /// Moves the selection corner one row down and scrolls when that row is outside the slice
        /// or its bottom passes the client height less the header row.
        /// </summary>
        public void MoveSelectDown(bool bRaiseEvent)
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdRowSel + 1 <= Rows - 1)
            {
                RowSel++;
            }
            int iGridHeight = PixelToTwipV(((Control)grdMain).ClientRectangle.Height);
            int iGridRow = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical ? ArrayRowIndexToGridRowIndex(RowSel) :
                ArrayRowIndexToGridRowIndex((int)m_arrListColIndexs[GetTWBFastNextPrevArrayVisibleIndex(RowSel, false)]);
            if (!get_RowIsVisible(RowSel) ||
                grdMain.get_RowPos(iGridRow) + grdMain.get_RowHeight(iGridRow) > 
                iGridHeight - (m_iTwbFastGrdFixedRows > 0 ? grdMain.get_RowHeight(0) : 0))
            {
                TopRow = GetTopRowFromVisibleBottob(RowSel);
                FireFastGridScrool();
            }
            if (bRaiseEvent) FireCellEnter();
        }
        /// <summary>
        /// Moves the cursor one column left, which collapses the selection. It scrolls by one
        /// column when the cursor leaves the slice.
        /// </summary>
        public void MoveSelCurLeft()
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdCol - m_iTwbFastGrdFixedCols <= 0) return;
            if (Col - 1 >= 0) Col--;
            if (!get_ColIsVisible(Col))
            {
                LeftCol--;
                FireFastGridScrool();
            }
            FireCellEnter();
        }
        /// <summary>
        /// Moves the cursor one column right, collapsing the selection. It scrolls so the cursor
        /// column ends at the right edge when it is off the slice or cut off.
        /// </summary>
        public void MoveSelCurRight()
        {
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdRow - m_iTwbFastGrdFixedRows < 0) return;
            if (Col + 1 <= Cols - 1)
                Col++;
            int iW = PixelToTwipH(((Control)grdMain).ClientSize.Width);
            m_bError = false;
            int iCol = ArrayColIndexToGridColIndex(Col);
            if (!(bVert ? get_ColIsVisible(Col) :
                get_RowIsVisible(Row)) ||
                grdMain.get_ColPos(iCol) + grdMain.get_ColWidth(iCol) >
                iW - (m_iTwbFastGrdFixedCols > 0 ? grdMain.get_ColWidth(0) : 0))
            {
                LeftCol = GetLeftColFromVisibleRight(bVert ? Col : Row);
                FireFastGridScrool();
            }
            FireCellEnter();
        }
        /// <summary>
        /// Walks left from iRightCol adding widths until the page, less the fixed column, is
        /// filled, and returns one past the last column walked. Example: page 3500, widths 1000,
        /// from 9 walks 9, 8, 7, 6 and returns 7, so 7 to 9 fit. In vertical mode the walk stops at
        /// the fixed boundary.
        /// </summary>
        private int GetLeftColFromVisibleRight(int iRightCol)
        {
            int iGridWidth = PixelToTwipH(((Control)grdMain).ClientSize.Width);
            if (m_iTwbFastGrdFixedCols > 0)
            {
                iGridWidth -= grdMain.get_ColWidth(0);
            }
            int iWidth = 0;
            int iCol = iRightCol;
            int iColLast = 0;
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            while (iWidth < iGridWidth && iCol >= 0)
            {
                iWidth += get_ColWidth(iCol);
                iColLast = iCol;
                if (bVert)
                    iCol = GetTWBFastNextPrevArrayVisibleIndex(iCol, true);
                else
                    iCol--;
                if (iCol == iColLast) break;
            }
            return iColLast + 1;
        }
        /// <summary>
        /// Moves the cursor one row up, never into fixed rows, collapsing the selection. It scrolls
        /// up by one row when the cursor leaves the slice.
        /// </summary>
        public void MoveSelCurUp()
        {
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdRow - 1 - m_iTwbFastGrdFixedRows < 0) return;
            int iNewRowCur = Row - 1;
            if (iNewRowCur >= 0)
            {
                Row = iNewRowCur;
            }
            if (!get_RowIsVisible(Row))
            {
                TopRow--;
                FireFastGridScrool();
            }
            FireCellEnter();
        }
        /// <summary>
        /// Moves the cursor one row down, collapsing the selection. It scrolls when the new row is
        /// off the slice or cut off at the bottom.
        /// </summary>
        public void MoveSelCurDown()
        {
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            if (m_iTwbFastGrdRows - m_iTwbFastGrdFixedRows <= 0) return;
            if (m_iTwbFastGrdRow < Rows - 1)
            {
                Row++;
            }
            int iGridHeight = PixelToTwipV(((Control)grdMain).ClientRectangle.Height);
            int iGridRow = bVert ? ArrayRowIndexToGridRowIndex(Row) :
                ArrayRowIndexToGridRowIndex((int)m_arrListColIndexs[GetTWBFastNextPrevArrayVisibleIndex(Row, false)]);
            if (!get_RowIsVisible(Row) ||
                grdMain.get_RowPos(iGridRow) + grdMain.get_RowHeight(iGridRow) >
                iGridHeight - (m_iTwbFastGrdFixedRows > 0 ? grdMain.get_RowHeight(0) : 0))
            {
                TopRow = GetTopRowFromVisibleBottob(Row);
                FireFastGridScrool();
            }
            FireCellEnter();
        }
        /// <summary>
        /// Walks upward from iBottomRow adding heights until the page, less the header row, is
        /// filled, and returns the last row walked plus two. Example: page 2700, rows 600 each,
        /// bottom 20 walks 20 to 16 and returns 18, leaving rows 18 to 20 on screen.
        /// </summary>
        private int GetTopRowFromVisibleBottob(int iBottomRow)
        {
            int iGridHeight = PixelToTwipV(((Control)grdMain).ClientRectangle.Height);
            if (m_iTwbFastGrdFixedRows > 0)
            {
                iGridHeight -= grdMain.get_RowHeight(0);
            }
            int iHeight = 0;
            int iRow = iBottomRow;
            int iRowLast = 0;
            bool bVert = m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical;
            while (iHeight < iGridHeight && iRow >= 0)
            {
                iHeight += get_RowHeight(iRow);
                iRowLast = iRow;
                if (bVert)
                    iRow--;
                else
                    iRow = GetTWBFastNextPrevArrayVisibleIndex(iRow, true);
                if (iRowLast == iRow) break;
            }
            return iRowLast + 2;
        }
        private void twbFastGrid_Resize(object sender, EventArgs e)
        {
            // The slice depends on the client size, so the bars are resized and the view is
            // re-rendered.
            if (m_ColumnArr != null) InitGridScrollBars(ref m_ColumnArr);
            GridUpdateView();
        }
        private int GetColIndexFromHScrollVal(int iHScrollVal)
        {
            if (m_ColumnArr == null || m_iArrColWidth == null) return 0;
            int iWidth = 0;
            int iCol = -1;
            for (iCol = 0; iCol < m_iArrColWidth.Length - 1; iCol++)
            {
                if (iWidth >= iHScrollVal)
                {
                    return iCol;
                }
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical)
                {
                    if (m_ColumnArr[iCol].Visible)
                    {
                        iWidth += m_iArrColWidth[iCol];
                    }
                }
                else iWidth += m_iArrColWidth[iCol];
            }
            return iCol;
        }
        private int GetRowIndexFromVScrollVal(int iVScrollVal)
        {
            if (m_iArrRowHeight == null) return 0;
            int iHeight = 0;
            int iRow = -1;
            for (iRow = 0; iRow < m_iArrRowHeight.Length - 1; iRow++)
            {
                if (iHeight >= iVScrollVal)
                {
                    return iRow;
                }
                if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Vertical) iHeight += m_iArrRowHeight[iRow];
                else
                {
                    if (m_ColumnArr[iRow].Visible) iHeight += m_iArrRowHeight[iRow];
                }
            }
            return iRow;
        }
        private void vScrollBar_Scroll(object sender, ScrollEventArgs e) { }
        private void grdMain_SelChange(object sender, EventArgs e)
        {
            UpdateSelFromGrid();
        }
        private void grdMain_Resize(object sender, System.EventArgs e)
        {
            if (m_ColumnArr != null) InitGridScrollBars(ref m_ColumnArr);
            GridUpdateView();
        }
        private void twbFastGrid_KeyDown(object sender, KeyEventArgs e) { }
        /// <summary>
        /// Colours a rectangle given in array indices, relying on the repeat fill style set by
        /// rendering. If the start row is not in the slice nothing happens. A missing end row or
        /// column extends to the grid's edge, a missing start column becomes 0, and column 0 shifts
        /// past a fixed column. The next render rewrites each column's colours over the data area.
        /// </summary>
        public bool ColorTo(int iRowStartIndex, int iRowFinishIndex,
          int iColStartIndex, int iColFinishIndex,
          Color clrBackColor, Color clrForeColor)
        {
            int iRowStart = ArrayRowIndexToGridRowIndex(iRowStartIndex);
            if (m_bError) return true;
            int iRowFinish = ArrayRowIndexToGridRowIndex(iRowFinishIndex);
            if (m_bError)
                iRowFinish = grdMain.Rows - 1;
            int iColStart = ArrayColIndexToGridColIndex(iColStartIndex);
            if (m_bError)
                iColStart = 0;
            if (iColStart == 0 && m_iTwbFastGrdFixedCols > 0) iColStart++;
            int iColFinish = ArrayColIndexToGridColIndex(iColFinishIndex);
            if (m_bError)
                iColFinish = grdMain.Cols - 1;

            grdMain.Row = iRowStart;
            grdMain.Col = iColStart;
            grdMain.ColSel = iColFinish;
            grdMain.RowSel = iRowFinish;

            grdMain.CellBackColor = CorrectBackColor(clrBackColor);
            grdMain.CellForeColor = clrForeColor;
            return true;
        }
        /// <summary>
        /// Colours one array row across the scrollable columns in vertical mode; in horizontal mode
        /// that array row is a grid column. Returns false when it is not in the slice.
        /// </summary>
        public bool ColorToRow(int iArrRowIndex,
            Color clrBackColor, Color clrForeColor)
        {
            if (m_nmghoHeaderOrientation == nmGridHeaderOrientation.Horizontal)
            {
                int i = ArrayColIndexToGridColIndex(iArrRowIndex);
                if (m_bError) return false;
                if (i < m_iTwbFastGrdFixedCols || i > grdMain.Cols) return false;
                grdMain.Col = i;
                grdMain.Row = m_iTwbFastGrdFixedRows;
                grdMain.RowSel = grdMain.Rows - 1;
            }
            else
            {
                int i = ArrayRowIndexToGridRowIndex(iArrRowIndex);
                if (m_bError) return false;
                if (i < m_iTwbFastGrdFixedCols || i > grdMain.Rows) return false;
                grdMain.Row = i;
                grdMain.Col = m_iTwbFastGrdFixedCols;
                grdMain.ColSel = grdMain.Cols - 1;
            }
            grdMain.CellBackColor = CorrectBackColor(clrBackColor);
            grdMain.CellForeColor = clrForeColor;
            return true;
        }

        /// <summary>
        /// Scales the bar value back to content twips with m_dKWidth and finds the prefix-sum
        /// interval containing it. LeftCol becomes that interval's index, clamped to Cols − 1.
        /// Example: K 2, value 2750 gives 5500, which lies between 5000 and 6000 and gives index 5;
        /// exactly 5000 would give 4. The active flag keeps GridUpdateViewAndScrollBars from
        /// writing the bar back.
        /// </summary>
        private void hScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_bDisableHScroll) return;
            if (m_iArrWSums == null) return;
            m_bhScrollBar = true;
            int iFirst = 0;
            int iVal = (int)(hScrollBar.Value * m_dKWidth);
            for (int i = 0; i <= m_iArrWSums.Length - 1; i++)
            {
                iFirst = i;
                if (i == m_iArrWSums.Length - 1 || (m_iArrWSums[i] <= iVal && iVal <= m_iArrWSums[i + 1]))
                {
                    break;
                }
            }
            if (iFirst > Cols - 1)
            {
                iFirst = Cols - 1;
            }
            LeftCol = iFirst;
            FireFastGridScrool();
            m_bhScrollBar= false;
        }
        /// <summary>
        /// Same mapping for rows through m_dKHeight and m_iArrHSums, setting TopRow.
        /// </summary>
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_bDisableVScroll) return;
            if (m_iArrHSums == null) return;
            m_bvScrollBar = true;
            int iFirst = 0;
            int iVal = (int)(vScrollBar.Value * m_dKHeight);
            for (int i = 0; i <= m_iArrHSums.Length - 1; i++)
            {
                iFirst = i;
                if (i == m_iArrHSums.Length - 1 || (m_iArrHSums[i] <= iVal && iVal <= m_iArrHSums[i + 1]))
                {
                    break;
                }
            }
            if (iFirst > Rows - 1)
            {
                iFirst = Rows - 1;
            }
            TopRow = iFirst;
            FireFastGridScrool();
            m_bvScrollBar = false;
        }

        /// <summary>
        /// Does not affect the hColumnResize raised by set_ColWidth, nor the cell enter, scroll and
        /// header events.
        /// </summary>
        public bool SkipFireEvent
        {
            get => _bSkipFireEvent;
            set
            {
                _bSkipFireEvent = value;
            }
        }
        public ToolTip ToolTipSettings
        {
            get
            {
                return toolTipMain;
            }
        }

        /// <summary>
        /// GridRedraw skips the flex grid while it is hidden, so the stored redraw state is
        /// re-applied on each visibility change. When shown, the focus rectangle is turned off and
        /// the cursor cell redrawn, with errors ignored.
        /// </summary>
        private void twbFastGrid_VisibleChanged(object sender, EventArgs e)
        {
            GridRedraw = m_bRedraw;
            if (Visible)
            {
                try
                {
                    grdMain.FocusRect = MSFlexGridLib.FocusRectSettings.flexFocusNone;
                    DrawCursorCell();
                }
                catch { }
            }
        }

        private event AfterMainPaintAndBeforeSelectPaintDelegate _hAfterMPntBeforeSlctPnt;
        /// <summary>
        /// Raised during rendering after data cells are written and before selection and cursor
        /// painting, so colouring done by handlers is overlaid by the selection.
        /// </summary>
        public event AfterMainPaintAndBeforeSelectPaintDelegate hAfterMPntBeforeSlctPnt
        {
            add => _hAfterMPntBeforeSlctPnt += value;
            remove => _hAfterMPntBeforeSlctPnt -= value;
        }
        protected void FirehAfterMPntBeforeSlctPnt(int iTop, int iLeft,int iBottom, int iRight)
        {
            if (_hAfterMPntBeforeSlctPnt != null)
            {
                _hAfterMPntBeforeSlctPnt(iTop, iLeft, iBottom, iRight );
            }
        }

        private event nmEventHandlerFastGridCellEnter _hFastGridCellEnter;
        /// <summary>
        /// Raised after mouse or keyboard moves of the cursor or selection.
        /// </summary>
        public event nmEventHandlerFastGridCellEnter hFastGridCellEnter
        {
            add => _hFastGridCellEnter += value;
            remove => _hFastGridCellEnter -= value;
        }
        protected void FireCellEnter()
        {
            if (_hFastGridCellEnter != null)
            {
                _hFastGridCellEnter(this);
            }
        }

        private event nmEventHandlerFastGridScrool _hFastGridScrool;
        /// <summary>
        /// Raised after keyboard, paging or scroll bar handling moves TopRow or LeftCol.
        /// </summary>
        public event nmEventHandlerFastGridScrool hFastGridScrool
        {
            add => _hFastGridScrool += value;
            remove => _hFastGridScrool -= value;
        }
        protected void FireFastGridScrool()
        {
            if (_hFastGridScrool != null)
            {
                _hFastGridScrool(this);
            }
        }

        private event nmEventHandlerUpdateFalseHeader _hUpdateFalseHeader;
        /// <summary>
        /// Raised after a render with redraw on, and when Redraw is set to true.
        /// </summary>
        public event nmEventHandlerUpdateFalseHeader hUpdateFalseHeader
        {
            add => _hUpdateFalseHeader += value;
            remove => _hUpdateFalseHeader -= value;
        }
        protected void FireUpdateFalseHeader()
        {
            if (_hUpdateFalseHeader != null)
            {
                _hUpdateFalseHeader(this);
            }
        }

        private event nmEventHandlerFastGridQueryCurrentEditor _hQueryCurrentEditor;
        public event nmEventHandlerFastGridQueryCurrentEditor hQueryCurrentEditor
        {
            add => _hQueryCurrentEditor += value;
            remove => _hQueryCurrentEditor -= value;
        }
        /// <summary>
        /// With several handlers attached, the multicast call returns the last handler's result. No
        /// handler means no editor.
        /// </summary>
        protected Control FireFastGridQueryCurrentEditor()
        {
            if (_hQueryCurrentEditor != null)
            {
                return _hQueryCurrentEditor(this);
            }
            return null;
        }

        private event nmEventHandlerColumnResizeProg _hColumnResize;
        /// <summary>
        /// Receives pixel widths. The index is an array index when raised after measuring, but a
        /// visible-list position in vertical mode when raised by set_ColWidth.
        /// </summary>
        public event nmEventHandlerColumnResizeProg hColumnResize
        {
            add => _hColumnResize += value;
            remove => _hColumnResize -= value;
        }

        protected void FireColumnResize(int iColIndex, int iNewWidth)
        {
            if (_hColumnResize != null)
            {
                _hColumnResize(this, iColIndex, iNewWidth);
            }
        }

        /// <summary>
        /// Receives each message addressed to the flex grid window from PreFilterMessage. Returning
        /// true swallows the message.
        /// </summary>
        public MessageFilterFuncDelegate MessageFilterFunc = null;
    }
}
