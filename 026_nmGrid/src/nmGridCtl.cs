/*
 * A user control that wraps an nmFastGridCtl and adds a localized context menu, add/delete row
 * buttons, a caption, and timers for mouse scrolling. The constructor must call
 * InitializeComponent before anything else, because every later step uses the designer fields it
 * creates. After that it sets the localized texts, attaches handlers to the inner Grid's mouse,
 * key, resize, cell-enter and double-click events, empties the grid, connects the mouse-scroll
 * timer, routes the grid's messages through WindowProc, and assigns image keys last. Dispose marks
 * the grid as disposing before it releases the components, the print Graphics and the pen, and
 * only then calls the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using nmShared;
namespace nmGrid
{
    public partial class nmGridCtl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// There are 1440 twips in an inch (a twip is 1/20 of a point), so a width of 2880 twips is
        /// 2 inches.
        /// </summary>
        private const int TWIP_PER_INCH = 1440;

        #region Designer fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.ContextMenuStrip mnuGrid;
        private System.Windows.Forms.ToolStripMenuItem mniGridSortAsc;
        private System.Windows.Forms.ToolStripMenuItem mniGridSortDesc;
        private System.Windows.Forms.ToolStripMenuItem mniGridWidthMore;
        private System.Windows.Forms.ToolStripMenuItem mniGridWidthLess;
        private System.Windows.Forms.ToolStripMenuItem mniGridHeightMore;
        private System.Windows.Forms.ToolStripMenuItem mniGridHeightLess;
        private System.Windows.Forms.ToolStripMenuItem mniGridAddRow;
        private System.Windows.Forms.ToolStripMenuItem mniGridDeleteRow;
        private System.Windows.Forms.ToolStripSeparator mniSeparator1;
        private System.Windows.Forms.ToolStripSeparator mniSeparator2;
        private System.Windows.Forms.ToolStripSeparator mniSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mniGridPasteRow;
        private System.Windows.Forms.ToolStripMenuItem mniGridCutRow;
        private System.Windows.Forms.ToolStripMenuItem mniGridCopyRow;
        private System.Windows.Forms.ToolStripSeparator mniSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mniGridOrientationSwitch;
        private System.Windows.Forms.ToolStripMenuItem mniGridColumns;
        private System.Windows.Forms.ToolStripMenuItem mniGridShowFilters;
        private System.Windows.Forms.Panel pnlGrdParent;
        private System.Windows.Forms.Panel pnlGrd;
        private System.Windows.Forms.ToolStripSeparator mniSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mniGridColHide;
        private System.Windows.Forms.ToolStripMenuItem mniGridColUnhide;
        private System.Windows.Forms.ToolStripMenuItem mniGridColMove;
        private System.Windows.Forms.ToolStripMenuItem mniAutoWidth;
        private nmFastGridCtl grdMain;
        private System.Timers.Timer timerMouseScroll;
        private System.Windows.Forms.ToolStripMenuItem mniSelectRows;
        private System.Windows.Forms.ToolStripSeparator menuItem1;
        private System.Windows.Forms.ToolStripMenuItem mniAutoHeight;
        private System.Windows.Forms.ToolStripSeparator menuItem3;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem mniExport;
        private System.Windows.Forms.ToolStripMenuItem mniSelectAll;
        private System.Windows.Forms.Panel pnlLblParent;
        private System.Windows.Forms.Button pbAddRow;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem mniAutoWidthAll;
        private System.Windows.Forms.Button pbDoSpecFunc;
        private System.Windows.Forms.Button pbDeleteRow;
        #endregion

        #region Variables

        private object[,] m_ValueArr;
        private nmGridColumnInfo[] m_ColumnArr;
        private nmGridSortDirection m_SortDirection;
        /// <summary>
        /// This is protected, so derived grids can read and change it along with the operation
        /// flags below.
        /// </summary>
        protected int m_iFreezeFireCellEnter;

        private bool m_bIsCmbBoxEditor = false;
        // prevents OnEditBegin methods from being called twice
        private bool m_bEditBeginRuning = false;
        // prevents OnEditEnd methods from being called twice
        private bool m_bEditEndRuning = false;
        // saves old edit control to detect whether the edit control is still the same or got another one
        private System.Windows.Forms.Control m_ctlEditorOld = null;

        // Variables and constants for EditProxy column formatting.
        private string[] m_sFormats = null;
        private bool m_b_GridSetColWidth = false;
        private bool m_bGridSetRowHeight = false;
        private object[,] m_arrClipBoardValues = null;
        private bool m_bIsCut = false;

        private bool m_bLoaded = false;

        private nmGridHeaderOrientation m_HeaderOrientation = nmGridHeaderOrientation.Horizontal;
        private nmGridHeaderStyle m_HeaderStyle = nmGridHeaderStyle.Row;
        /// <summary>
        /// Starts at -1, which no zero-based column index can equal.
        /// </summary>
        private int m_iSortColumnIndex = -1;
        private bool m_CellAutoWidth = true;
        /// <summary>
        /// This default comes from the field initializer and applies to every new control. Because
        /// the field is protected, subclasses can replace it.
        /// </summary>
        protected int m_FlagsOfUserOperationsEnabled = 15871;
        /// <summary>
        /// Starts as an empty list, never null, so callers can add to it or loop over it without a
        /// null check.
        /// </summary>
        private System.Collections.Generic.List<nmGridCtl> _commonFormatGrid = new System.Collections.Generic.List<nmGridCtl>();
        /// <summary>
        /// Both resizing fields start at -1, a value that no grid index or mouse position set by
        /// code can be at construction.
        /// </summary>
        private int m_iResizingGridIndex = -1;
        private int m_iResizingMousePos = -1;
        /// <summary>
        /// This timer is created here, separate from the designer's timerMouseScroll, which is the
        /// one the constructor wires to OnTimer.
        /// </summary>
        private System.Timers.Timer m_ScrollTimer = new System.Timers.Timer();
        private IntPtr oldCaptureHwnd = IntPtr.Zero;
        private bool m_bLastRowNotHeader = true;
        /// <summary>
        /// A public field rather than a property, so setting it raises no event and runs no code.
        /// </summary>
        public bool ShowCellNoEnoughRoomTooltip = true;
        #endregion
        
        #region Controls

        private System.Windows.Forms.Panel pnlFalseHeader;

        // used for special resizing value column
        private nmGridMouseResizeType m_Resizing;

        private bool m_bScroll = false;
        private MouseScrollValues m_curMouseScrollDirection;

        private System.Collections.ArrayList m_alPrintedColIndexs = null;
        private System.Drawing.Pen m_pn;
        private System.Drawing.Graphics m_gPrint;
        private bool m_bOnTimer = false;
        private bool m_bResize = false;
 

        /// <summary>
        /// These two arrays stay null until other code assigns them.
        /// </summary>
        private double[] _dArrMin;
        private double[] _dArrMax;

        private bool _WindowProc_On_WM_PAINT = false;

        private GridType _gridType;
        #endregion

        /// <summary>
        /// Copies the localized strings from nmMUISupportForm into each context-menu item's Text
        /// and into the tooltips of the add/delete buttons. It must run after InitializeComponent,
        /// because the menu items and toolTip are null before then. The two buttons reuse the Add
        /// Row and Delete Row menu texts, so each button's tooltip matches its menu item's label.
        /// </summary>
        private void InitTextValuesnmGridnmGridCtl()
        {
            this.mniGridSortAsc.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridSortAsc_Text;
            this.mniGridSortDesc.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridSortDesc_Text;
            this.mniGridWidthMore.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridWidthMore_Text;
            this.mniGridWidthLess.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridWidthLess_Text;
            this.mniGridHeightMore.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridHeightMore_Text;
            this.mniGridHeightLess.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridHeightLess_Text;
            this.mniGridAddRow.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridAddRow_Text;
            this.mniGridDeleteRow.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridDeleteRow_Text;
            this.mniGridPasteRow.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridPasteRow_Text;
            this.mniGridCutRow.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridCutRow_Text;
            this.mniGridCopyRow.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridCopyRow_Text;
            this.mniGridOrientationSwitch.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridOrientationSwitch_Text;
            this.mniGridColumns.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridColumns_Text;
            // There is no caption line for mniExport-adjacent separators; the separators created
            // by the designer keep no text.
            this.mniGridShowFilters.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridShowFilters_Text; 

            this.mniGridColHide.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridColHide_Text;
            this.mniGridColUnhide.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridColUnhide_Text;
            this.mniGridColMove.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridColMove_Text;
            this.mniAutoWidth.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniAutoWidth_Text;
            this.mniAutoWidthAll.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniAutoWidthAll_Text;
            this.mniSelectRows.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniSelectRows_Text;
            this.mniAutoHeight.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniAutoHeight_Text;
            this.mniExport.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniExport_Text;
            this.mniSelectAll.Text = nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniSelectAll_Text;

            // SetToolTip attaches the text to the given control. Calling it again for the same
            // button replaces the earlier text rather than adding a second one.
            this.toolTip.SetToolTip(this.pbAddRow, nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridAddRow_Text);
            this.toolTip.SetToolTip(this.pbDeleteRow, nmMUI.nmMUISupportForm.nmGrid_nmGridCtl_MenuItem_mniGridDeleteRow_Text);

        }


        /// <summary>
        /// Sets ImageKey on each menu item and button. WinForms resolves an ImageKey against the
        /// ImageList of the owning strip or button, so each string must match a key in that list,
        /// or the item shows no image. The cut, copy, paste, add and delete entries use the short
        /// keys "Cut", "Copy", "Insert", "Add" and "Delete". The buttons reuse "Add" and "Delete",
        /// so each button shows the same image as its menu item.
        /// </summary>
        private void InitImageKeys()
        {
            this.mniGridSortAsc.ImageKey = "GridSortAsc";
            this.mniGridSortDesc.ImageKey = "GridSortDesc";
            this.mniGridWidthMore.ImageKey = "GridWidthMore";
            this.mniGridWidthLess.ImageKey = "GridWidthLess";
            this.mniGridHeightMore.ImageKey = "GridHeightMore";
            this.mniGridHeightLess.ImageKey = "GridHeightLess";
            this.mniGridCutRow.ImageKey = "Cut";
            this.mniGridCopyRow.ImageKey = "Copy";
            this.mniGridPasteRow.ImageKey = "Insert";
            this.mniGridAddRow.ImageKey = "Add";
            this.mniGridDeleteRow.ImageKey = "Delete";
            this.mniGridOrientationSwitch.ImageKey = "GridOrientationSwitch";
            this.mniGridColumns.ImageKey = "ColumnFormat";
            this.mniGridShowFilters.ImageKey = "Filter";
            this.mniGridColHide.ImageKey = "GridColHide";
            this.mniGridColUnhide.ImageKey = "GridColUnhide";
            this.mniGridColMove.ImageKey = "GridColMove";
            this.mniAutoWidth.ImageKey = "AutoWidth";
            this.mniAutoWidthAll.ImageKey = "AutoWidthAll";
            this.mniAutoHeight.ImageKey = "AutoHeight";
            this.mniSelectRows.ImageKey = "SelectRows";
            this.mniSelectAll.ImageKey = "SelectAll";
            this.mniExport.ImageKey = "Export";

            this.pbAddRow.ImageKey = "Add";
            this.pbDeleteRow.ImageKey = "Delete";
            this.pbDoSpecFunc.ImageKey = "ParametricPointsGeneration";
        }

        #region Constructors
        /// <summary>
        /// Init control.
        /// </summary>
        public nmGridCtl()
        {
            // Creates every designer field. All the lines that follow use those fields, so this
            // call has to come first.
            InitializeComponent();

            InitTextValuesnmGridnmGridCtl();

            // The handlers go on grdMain.Grid, the inner flex grid whose event delegates come from
            // AxMSFlexGridLib, and not on the wrapper control's own events.
            grdMain.Grid.MouseMoveEvent += new AxMSFlexGridLib.DMSFlexGridEvents_MouseMoveEventHandler(grdMain_Grid_MouseMoveEvent);
            grdMain.Grid.KeyDownEvent += new AxMSFlexGridLib.DMSFlexGridEvents_KeyDownEventHandler(grdMain_Grid_KeyDownEvent);
            grdMain.Grid.Resize += new EventHandler(grdMain_Grid_Resize);
            grdMain.Grid.EnterCell += new EventHandler(grdMain_Grid_EnterCell);
            grdMain.Grid.KeyPressEvent += new AxMSFlexGridLib.DMSFlexGridEvents_KeyPressEventHandler(grdMain_Grid_KeyPressEvent);
            grdMain.Grid.DblClick += new EventHandler(grdMain_Grid_DblClick);
            grdMain.Grid.MouseUpEvent += new AxMSFlexGridLib.DMSFlexGridEvents_MouseUpEventHandler(grdMain_Grid_MouseUpEvent);
            grdMain.Grid.MouseDownEvent += new AxMSFlexGridLib.DMSFlexGridEvents_MouseDownEventHandler(grdMain_Grid_MouseDownEvent);

            GridUpdateView();

            // Hides the caption text, and the line after it clears the control's Text, so a new
            // grid starts with no caption.
            this.TextVisible = false;

			this.Text = "";

            // With the menu attached to the whole user control, a right-click anywhere on it opens
            // mnuGrid.
            this.ContextMenuStrip = this.mnuGrid;

            //init grid
            this.grdMain.Cols = 0;
            // Setting both Cols and Rows to 0 leaves the grid empty, whatever the designer
            // configured.
            this.grdMain.Rows = 0;
            
            // The scroll timer is stopped before its Elapsed handler is attached, so no tick can
            // arrive while the control is still being set up.
            StopScrollTimer();
            
            // System.Timers.Timer raises Elapsed on a thread-pool thread unless its
            // SynchronizingObject is set. OnTimer is called from that timer.
            timerMouseScroll.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
            // An interval of 50 ms gives up to 20 ticks per second while the timer runs.
            timerMouseScroll.Interval = 50;

            // Set local filter function of the message messaging class to the member function WindowProc
            grdMain.MessageFilterFunc = new MessageFilterFuncDelegate(this.WindowProc);
            // Runs after WindowProc is installed, so any messages this step causes already go
            // through the filter.
            CheckScrollBarStatus() ;

            // Image keys are assigned last, after every menu item and button has been created and
            // named.
            InitImageKeys();      
        }
        #endregion

        /// <summary>
        /// Cleanup of control resources (handled by .NET Framework).
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The grid is flagged as disposing before any resource is released, so grid code that
            // runs during teardown can see that disposal has begun.
            this.Grid.Disposing_PATCH = true;

            // Components are disposed only when disposing is true. On the finalizer path, managed
            // objects are left for their own finalizers.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }

            // The print Graphics and the pen are released whether or not disposing is true. Each
            // field is set to null afterward, so a second Dispose call skips it instead of
            // disposing it twice.
            if ( m_gPrint != null )
            {
                m_gPrint.Dispose() ;
                m_gPrint = null ;
			}

            if (m_pn != null)
            {
                m_pn.Dispose();
                m_pn = null ;
            }
            // Hidden before the base dispose, so the control is not repainted while its parts are
            // being released; not from the finalizer (under Mono the display is gone by then).
            if (disposing)
                this.Visible = false;
            // The base class is disposed last, after this control's own fields have been released.
            base.Dispose( disposing );
        }
    }
}
