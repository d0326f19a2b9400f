/*
 * Menu-command entry points of the grid control and the UI helpers behind them. Most commands
 * first test one bit of m_FlagsOfUserOperationsEnabled and that columns exist. They then read the
 * current cell and selection from grdMain (Row/RowSel, Col/ColSel), put the two ends in
 * low-to-high order, and hand the work to Resort, the clipboard routines, RowAdd/RowDelete, the
 * Fire* events or the column dialogs. The file also holds helpers for the resize drag line, the
 * filler panel to the right of the last column, clamped get/set of the cursor and scroll position,
 * HTML export and print setup. Several commands save the selection, move grdMain.Col through a
 * range, and restore the selection afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using DataObject = System.Windows.Forms.DataObject;
using IDataObject = System.Windows.Forms.IDataObject;
using nmShared;
using nmSharedConst;
using nmMUI;
using nmWinControls;

namespace nmGrid
{
    public partial class nmGridCtl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Sorts by the current column in the given direction. No selection range is involved, only
        /// CurrentColumnIndex.
        /// </summary>
        public void MenuGridSort(nmGridSortDirection nmgsDirection)
        {
            // Each command opens with this test: m_FlagsOfUserOperationsEnabled is masked with one
            // enum bit, and a zero result makes the command return silently.
            if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Sort)) == 0)
                return;
            if (this.ColCount <= 0)
                return;
            int iCol = (int)this.CurrentColumnIndex;
    
            //resort
            Resort(iCol, nmgsDirection);
    
        }
        /// <summary>
        /// Adds iColWidthDelta, which may be negative, to the width of every grid column in the
        /// selected range, then raises the column-info change once.
        /// </summary>
        public void MenuGridChangeColWidth(int iColWidthDelta)
        {
            if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Resize)) == 0)
                return;
            if (ColCount <= 0)
                return;
			if (grdMain.ColSel < 0) return;

			// The edit is ended before any width changes, so it finishes against the layout it
			// started with.
			EditEnd(true);

			int iMin, iMax;
			// Col and ColSel can be in either order, depending on the direction of the drag. For
			// example, Col=5 and ColSel=2 give iMin=2 and iMax=5, which is four columns.
			iMin = grdMain.Col <= grdMain.ColSel ? grdMain.Col : grdMain.ColSel;
			iMax = grdMain.Col <= grdMain.ColSel ? grdMain.ColSel : grdMain.Col;
			for (int i = iMin; i <= iMax; i++)
			{
				int iCol = i;

				if ((nmGridHeaderOrientation)1 == HeaderOrientation)
				{
					int iAr = ArrFromVisibleColIndex(i);
					int iTmp = GridToVisibleColIndex(m_ColumnArr[iAr].GridIndex);
				}
				// The new width is the column's current GridGetColWidth plus the delta, applied to
				// the loop index as a grid column.
				GridSetColWidthInternal(iCol, GridGetColWidth(iCol) + iColWidthDelta, true);
			}
			// Raised once after the loop, not once per column.
			FireColumnInfoChange();
        }
        /// <summary>
        /// Row counterpart of MenuGridChangeColWidth: every row from the lower to the higher of Row
        /// and RowSel gets the delta added to its height.
        /// </summary>
        public void MenuGridChangeRowHeight(int iRowHeightDelta)
        {
			if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Resize)) == 0)
                return;
            if (ColCount <= 0)
                return;

			if (grdMain.ColSel < 0) return;

			EditEnd(true);

			int iMin, iMax;
			iMin = grdMain.Row <= grdMain.RowSel ? grdMain.Row : grdMain.RowSel;
			iMax = grdMain.Row <= grdMain.RowSel ? grdMain.RowSel : grdMain.Row;
			for (int i = iMin; i <= iMax; i++)
			{
				// For example, a delta of -60 on rows 3..4 makes each of the two rows 60 units
				// shorter than its own height.
				GridSetRowHeight(i, GridGetRowHeight(i) + iRowHeightDelta);
			}
        }
		/// <summary>
		/// Copies the selected block through ClipBoardValuesFromGrid with the cut argument false.
		/// The grid must have at least one column and more than one row.
		/// </summary>
		public void MenuGridCopy(bool bFireEvent)
		{
			if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Copy)) == 0)
				return;
			if (ColCount <= 0)
				return;
			if (RowCount <= 1)
				return;

			nmThreadHlpr.GCCollect();
			//copy to clip board text. by tab and cr
			ClipBoardValuesFromGrid(grdMain.Row, grdMain.RowSel, grdMain.Col, grdMain.ColSel, false, bFireEvent);
			nmThreadHlpr.GCCollect();
		}
		/// <summary>
		/// Convenience overload that copies without raising events.
		/// </summary>
		public void MenuGridCopy()
		{
			MenuGridCopy(false);
		}
		/// <summary>
		/// Like copy, but ends any edit first and passes true as the cut argument.
		/// </summary>
		public void MenuGridCut(bool bFireEvent)
        {
			if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Copy)) == 0)
                return;
            if (ColCount <= 0)
                return;

			if ((m_FlagsOfUserOperationsEnabled & 4) == 0)
                return;
            if (ColCount <= 0)
                return;
            if (RowCount <= 1)
                return;
			EditEnd(true);

			// m_bIsCut is true only while ClipBoardValuesFromGrid runs from here, and is cleared
			// after that call returns.
			m_bIsCut = true;
			nmThreadHlpr.GCCollect();
			// As for copy, the column bounds are passed as grid columns; ValuesFromGrid maps them
			// through ArrFromVisibleColIndex itself.
			ClipBoardValuesFromGrid(grdMain.Row, grdMain.RowSel, grdMain.Col, grdMain.ColSel, true, bFireEvent);
			nmThreadHlpr.GCCollect();
			m_bIsCut = false;
        }
		public void MenuGridCut()
		{
			MenuGridCut(false);
		}
		/// <summary>
		/// Pastes clipboard values starting at the selection and returns the result of
		/// ClipBoardValuesToGridRows. It returns 0 when paste is disabled or there are no columns.
		/// </summary>
		public int MenuGridPaste(bool bFireEvent, out int iRowCountCopied)
        {
            // Zeroed first, so callers see 0 copied rows on every early return.
            iRowCountCopied = 0;
            if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Paste)) == 0)
                return 0;
            if (ColCount <= 0)
                return 0;

			// Any open edit ends before paste, so the paste does not write into a cell while it is
			// being edited.
			EditEnd(true);

            //read values and paste them lower from cur pos by cols and rows - adding new rows as needed.
			return ClipBoardValuesToGridRows(grdMain.Row, grdMain.RowSel, ArrFromVisibleColIndex(grdMain.Col), ArrFromVisibleColIndex(grdMain.ColSel), bFireEvent, out iRowCountCopied);
        }
		/// <summary>
		/// Overload that discards the copied-row count.
		/// </summary>
		public int MenuGridPaste(bool bFireEvent)
        {
            int iUnused;
            return MenuGridPaste(bFireEvent, out iUnused);
        }
        public bool MenuGridRowAdd(bool bFireEvent)
        {
			return MenuGridRowAdd(bFireEvent, false);
		}
		/// <summary>
		/// Adds one row through RowAdd with null values. bFireRowAdd defaults to false in the
		/// shorter overloads.
		/// </summary>
		public bool MenuGridRowAdd(bool bFireEvent, bool bFireRowAdd)
		{
			if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Insert)) == 0)
				return false;
			if (ColCount <= 0)
				return false;

			// RowAdd signals failure with -1. Resort runs only after a successful add.
			if (-1 == RowAdd(null, true, true, bFireEvent, bFireRowAdd))
				return false;
			Resort();

			return true;
		}
		public bool MenuGridRowAdd()
		{
			return MenuGridRowAdd(false);
		}
		/// <summary>
		/// Deletes the single data row under the current cell and then resorts.
		/// </summary>
		public void MenuGridRowDelete(bool bFireEvent)
        {
            if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Delete)) == 0)
                return;
            if (ColCount <= 0)
                return;
			// The current cell is mapped to array coordinates, and Y is taken as the array row. A
			// negative Y means the cell is not on a data row.
			int iRowVal = GridIndexToArrayIndex(new Point(grdMain.Col, grdMain.Row)).Y;
            if (iRowVal < 0)
				return;
            // Array row 0 is protected when the header style includes the UserDefined bit.
            if (iRowVal == 0 && (m_HeaderStyle & nmGridHeaderStyle.UserDefined) != 0)
                return;

            //delete line!

			RowDelete(iRowVal, bFireEvent);
			Resort();

        }
		public void MenuGridRowDelete()
        {
            MenuGridRowDelete(false);
        }
		/// <summary>
		/// Asks the host, through FireRowsDeleteIsEnabled, whether the selected span may be
		/// deleted. With orientation 1 the span is taken from rows; otherwise it is taken from
		/// columns.
		/// </summary>
		public bool MenuGridRowsDeleteIsEnabled()
		{
			if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.RowsDelete)) == 0)
				return false;
			if (ColCount <= 0)
				return false;

			bool v = (nmGridHeaderOrientation)1 == m_HeaderOrientation;
			int l, r;
			// l and r are read before the adjustment below, so the host still sees the original
			// ends. For example, Row=4 and RowSel=0 are passed as 0..4, while the grid selection
			// becomes 4..4.
			l = v ? grdMain.Row : grdMain.Col;
			r = v ? grdMain.RowSel : grdMain.ColSel;
			if (v)
			{
				// This query also changes the grid: a selection end resting on index 0 is pulled
				// back to the current row or column.
				if (grdMain.RowSel == 0 && grdMain.Rows > 1)
					grdMain.RowSel = grdMain.Row;
			}
			else
			{
				if (grdMain.ColSel == 0 && grdMain.Cols > 1)
					grdMain.ColSel = grdMain.Col;
			}
			// Normalizes the span, so the host always receives the lower bound first.
			if (l > r)
			{
				int q = r;
				r = l;
				l = q;
			}
			return FireRowsDeleteIsEnabled(l, r);
		}
		/// <summary>
		/// Deletes the selected span through FireRowsDelete and then resorts. The span runs along
		/// rows with orientation 1 and along columns otherwise.
		/// </summary>
		public void MenuGridRowsDelete(bool bFireEvent)
        {
            if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.RowsDelete)) == 0)
                return;
            if (ColCount <= 0)
                return;

			// With only one row the command does nothing.
			if (1 == RowCount)
				return;

			// The previous Redraw value is kept and restored in the finally block, even if the
			// delete handler throws.
			bool bRedrawHolder = Redraw;
			Redraw = false;
			try
			{
				bool v = (nmGridHeaderOrientation)1 == m_HeaderOrientation;
				int l, r;
				l = v ? grdMain.Row : grdMain.Col;
				// Index 0 is replaced by 1, so position 0 is never in the span. For example, Row=3
				// and RowSel=0 become l=3 and r=1, which the swap turns into 1..3.
				if (l == 0) l = 1;

				r = v ? grdMain.RowSel : grdMain.ColSel;
				if (r == 0) r = 1;
				if (l > r)
				{
					int q = r;
					r = l;
					l = q;
				}

                //delete line!
                FireRowsDelete(l, r);
				Resort();
			}
			finally
			{
				Redraw = bRedrawHolder;
			}
        }
		public void MenuGridRowsDelete()
		{
			MenuGridRowsDelete(false);
		}
		/// <summary>
		/// Works only with orientation 1. For each column in the selected range, it makes that
		/// column current and calls RazradLess on a new nmGridColumnsPP2 bound to this control,
		/// without showing the dialog.
		/// </summary>
		public void MenuGridRazradLess()
        {
            //column only
			if (HeaderOrientation != (nmGridHeaderOrientation)1)
                return;

			int iColHolder, iColSelHolder, iRowHolder, iRowSelHolder;
			iColHolder = grdMain.Col;
			iColSelHolder = grdMain.ColSel;
			iRowHolder = grdMain.Row;
			iRowSelHolder = grdMain.RowSel;

			int iLeftCol = grdMain.Col <= grdMain.ColSel ? grdMain.Col : grdMain.ColSel;
			int iRightCol = grdMain.Col <= grdMain.ColSel ? grdMain.ColSel : grdMain.Col;

			Redraw = false;
			try
			{
				try
				{
					for (int i = iLeftCol; i <= iRightCol; i++)
					{
						// grdMain.Col is moved before each instance is constructed, so every
						// instance is created with that column current.
						grdMain.Col = i;
						using (nmGridColumnsPP2 dlg = new nmGridColumnsPP2(this))
							dlg.RazradLess();
					}
				}
				catch (Exception ex)
				{
					nmMessageBox.Show( Form.ActiveForm, ex.Message, nmMUISupportForm.nmGrid_nmGridColumnsPP2_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// The cell and selection are restored on both paths. The Sel values are written
				// after Col and Row, so the original range comes back.
				grdMain.Col = iColHolder;
				grdMain.Row = iRowHolder;
				grdMain.ColSel = iColSelHolder;
				grdMain.RowSel = iRowSelHolder;

			}
			finally
			{
				// Redraw is set to true, not to the value it had before the command.
				Redraw = true;
			}
        }
		/// <summary>
		/// Same loop as MenuGridRazradLess, but calls RazradMore on each column.
		/// </summary>
		public void MenuGridRazradMore()
		{
			//column only
			if (HeaderOrientation != (nmGridHeaderOrientation)1)
				return;

			int iColHolder, iColSelHolder, iRowHolder, iRowSelHolder;
			iColHolder = grdMain.Col;
			iColSelHolder = grdMain.ColSel;
			iRowHolder = grdMain.Row;
			iRowSelHolder = grdMain.RowSel;

			int iLeftCol = grdMain.Col <= grdMain.ColSel ? grdMain.Col : grdMain.ColSel;
			int iRightCol = grdMain.Col <= grdMain.ColSel ? grdMain.ColSel : grdMain.Col;

			Redraw = false;
			try
			{
				try
				{
					for (int i = iLeftCol; i <= iRightCol; i++)
					{
						grdMain.Col = i;
						using (nmGridColumnsPP2 dlg = new nmGridColumnsPP2(this))
							dlg.RazradMore();
					}
				}
				catch (Exception ex)
				{
					nmMessageBox.Show(Form.ActiveForm, ex.Message, nmMUISupportForm.nmGrid_nmGridColumnsPP2_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

                grdMain.Col = iColHolder;
				grdMain.Row = iRowHolder;
				grdMain.ColSel = iColSelHolder;
				grdMain.RowSel = iRowSelHolder;

			}
			finally
			{
				Redraw = true;
			}
        }
        /// <summary>
        /// List of other grids handed to the columns dialog by MenuGridColumns. It is hidden from
        /// the designer and the property browser, so it is not serialized, and it is plain storage
        /// that may be null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public List<nmGridCtl> CommonFormatGrid
        {
            get { return _commonFormatGrid; }
            set { _commonFormatGrid = value; }
        }
        /// <summary>
        /// Shows the nmGridColumnsPP2 dialog modally for this grid. The current cell and selection
        /// are saved first and restored afterwards, including after an error has been shown.
        /// </summary>
        public void MenuGridColumns()
		{
			if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.Columns)) == 0)
				return;
			if (ColCount <= 0)
				return;
			
			int iColHolder, iColSelHolder, iRowHolder, iRowSelHolder;
			iColHolder = grdMain.Col;
			iColSelHolder = grdMain.ColSel;
			iRowHolder = grdMain.Row;
			iRowSelHolder = grdMain.RowSel;
			
			try
			{
				using (nmGridColumnsPP2 dlg = new nmGridColumnsPP2(this))
				{
                    dlg.CommonFormatGrid = _commonFormatGrid;
					// Here a set bit removes a feature (the back-colour page), the opposite sense
					// from the operation bits tested elsewhere.
					if ((m_FlagsOfUserOperationsEnabled & ((int)nmFlagsOfUserOperationsEnabled.HideBackColor)) != 0)
					{
						dlg.HideBackColorPage();
					}
					dlg.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				nmMessageBox.Show(Form.ActiveForm, ex.Message, nmMUISupportForm.nmGrid_nmGridColumnsPP2_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}


			grdMain.Col = iColHolder;
			grdMain.Row = iRowHolder;
			grdMain.ColSel = iColSelHolder;
			grdMain.RowSel = iRowSelHolder;
		}
        /// <summary>
        /// Hides every column in the selected range, except entries whose Index is 0, then resorts
        /// and keeps the cursor inside the new column count.
        /// </summary>
        public void MenuGridColHide()
        {
			int iColHolder = grdMain.Col;

			int iColV = (grdMain.Col <= grdMain.ColSel) ? grdMain.Col : grdMain.ColSel;
			int iRight = (grdMain.Col <= grdMain.ColSel) ? grdMain.ColSel : grdMain.Col;

			grdMain.Redraw = false;
			try
			{
				ArrayList alColsToHide = new System.Collections.ArrayList();

				// The array indexes are collected first and hidden afterwards, so no visibility
				// change alters the visible-to-array mapping during the scan.
				for (int i = iColV; i <= iRight; i++)
				{
					int iArrIndexRelative = ArrFromVisibleColIndex(i);

					if (m_ColumnArr[iArrIndexRelative].Index != 0)
						alColsToHide.Add(iArrIndexRelative);
				}

				for (int i = 0; i < alColsToHide.Count; i++)
				{
					int iColRel = (int)alColsToHide[i];
					m_ColumnArr[iColRel].Default = false;	//HIDE every of them, which is -1==invisible index . -1 bacause hidden col has no index
					m_ColumnArr[iColRel].Visible = false;
				}
			}
			finally
			{
				// The finally block rebuilds and redraws the grid even if hiding throws.
				Resort();
				// The old column is clamped to the new count. For example, Col=7 with only 5
				// columns left becomes 4, and an empty grid gives 0.
				if (iColHolder >= grdMain.Cols)
					iColHolder = grdMain.Cols - 1;
				if (iColHolder < 0)
					iColHolder = 0;
				grdMain.Col = iColHolder;
				grdMain.Redraw = true;
				FireColumnInfoChange();
			}
        }
        /// <summary>
        /// All unhide work happens inside the modal dlgUnhideColumn dialog.
        /// </summary>
        public void MenuGridColUnhide()
        {
			using (dlgUnhideColumn dlg = new dlgUnhideColumn(this))
			{
				dlg.ShowDialog(this); 
			}
        }
		/// <summary>
		/// Moves the current column through dlgMoveColumn's MoveLeft, without showing the dialog.
		/// </summary>
		public void MenuGridMoveLeft()
		{
			dlgMoveColumn dlg = new dlgMoveColumn(this);
			dlg.MoveLeft();
		}
		/// <summary>
		/// Right-hand counterpart of MenuGridMoveLeft.
		/// </summary>
		public void MenuGridMoveRight()
		{
			dlgMoveColumn dlg = new dlgMoveColumn(this);
			dlg.MoveRight();
		}
		/// <summary>
		/// Shows the move dialog modally. Its m_iRetIndex is read before disposal; -1 means nothing
		/// moved, and any other value becomes the current grid column.
		/// </summary>
		public void MenuGridColMove()
		{
            
			using (dlgMoveColumn dlg = new dlgMoveColumn(this))
			{
				dlg.ShowDialog(this);
				int res = dlg.m_iRetIndex;
				if (res == -1)
					return;
				grdMain.Col = res;
			}
        }
        /// <summary>
        /// The Delete key path: when the RowsDelete bit is set, span deletion is used; otherwise
        /// single-row deletion is used if the Delete bit is set. Both raise events, and with
        /// neither bit set nothing happens.
        /// </summary>
        private void DeleteRowsByUser()
        {
			if ((int)nmFlagsOfUserOperationsEnabled.RowsDelete == ((int)nmFlagsOfUserOperationsEnabled.RowsDelete & m_FlagsOfUserOperationsEnabled))
			{
				MenuGridRowsDelete(true);
				return;
			}
			if ((int)nmFlagsOfUserOperationsEnabled.Delete == ((int)nmFlagsOfUserOperationsEnabled.Delete & m_FlagsOfUserOperationsEnabled))
			{
				MenuGridRowDelete(true);
				return;
			}
        }
		#region "GridControl_RealUIProcessing"
		void CheckScrollBarStatus()
		{
			//the trick with control resize works.
		}

		private void grdMain_Grid_Resize(object sender, EventArgs e)
		{
			CheckScrollBarStatus();
		}
		/// <summary>
		/// Sums the twip widths of all columns, fixed ones included, and converts the total to
		/// pixels once. For example, at 15 twips per pixel, three 1500-twip columns give 4500
		/// twips, which is 300 px.
		/// </summary>
		int GetColsWidth()
		{
			int iWid = 0;
			for (int i = 0; i < grdMain.Cols; i++)
			{
				iWid += grdMain.get_ColWidth(i);
			}
			return grdMain.PixelFromTwipH(iWid);
		}
		/// <summary>
		/// Vertical counterpart of GetColsWidth, summing row heights.
		/// </summary>
		int GetRowsHeight()
		{
			int iHei = 0;
			for (int i = 0; i < grdMain.Rows; i++)
			{
				iHei += grdMain.get_RowHeight(i);
			}
			return grdMain.PixelFromTwipV(iHei);
		}
		/// <summary>
		/// Counts the rows from TopRow onward that report visible, stopping at the first row that
		/// does not, so it gives the number of rows on screen.
		/// </summary>
		int GetRowsCols()
		{
			int iCnt = 0;
			for (int i = grdMain.TopRow; i < grdMain.Rows; i++)
			{
				if (grdMain.get_RowIsVisible(i) != true)
					break;
				iCnt++;
			}
			return iCnt;
		}
		/// <summary>
		/// Forwards straight to FireShowFilters, with no operation-bit check.
		/// </summary>
		public void MenuShowFilters()
		{
			FireShowFilters();
		}

		/// <summary>
		/// Erases the column drag line by invalidating the strip at the last stored position,
		/// m_iResizingMousePos. Update then repaints it at once instead of leaving the repaint
		/// queued.
		/// </summary>
		protected void ResizingColLineHide()
		{
			using (System.Drawing.Graphics g = grdMain.Grid.CreateGraphics())
			{//to erase old line
                grdMain.Grid.Invalidate(new Rectangle(m_iResizingMousePos, 0, m_iResizingMousePos, grdMain.Height));
			}
			grdMain.Grid.Update();
		}
		/// <summary>
		/// Draws a 1-px black vertical line at x across the full grid height, directly on the grid
		/// surface and outside Paint, so any repaint wipes it. The caller stores x in
		/// m_iResizingMousePos for the next erase.
		/// </summary>
		protected void ResizingColLineRedraw(int x)
		{
            using (Graphics g = grdMain.Grid.CreateGraphics())
            {
                // The erase comes first, and its Update flushes the queued repaint before the new
                // line is drawn; otherwise that repaint would erase the new line.
                ResizingColLineHide(); //to erase old line

                g.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black, 1), new System.Drawing.Point(x, 0), new System.Drawing.Point(x, grdMain.Height));
            }
		}
		protected void ResizingRowLineHide()
		{
			using (System.Drawing.Graphics g = grdMain.Grid.CreateGraphics())
			{//to erase old line
                grdMain.Grid.Invalidate(new Rectangle(0, m_iResizingMousePos, grdMain.Width, m_iResizingMousePos));
			}
			grdMain.Grid.Update();
		}
		/// <summary>
		/// Row counterpart of ResizingColLineRedraw, drawing a horizontal line at y across the grid
		/// width.
		/// </summary>
		protected void ResizingRowLineRedraw(int y)
		{
			using (Graphics g = grdMain.Grid.CreateGraphics())
			{
				ResizingRowLineHide(); //to erase old line

                g.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black, 1), new System.Drawing.Point(0, y), new System.Drawing.Point(grdMain.Width, y));
			}
		}
		/// <summary>
		/// Returns the grid column whose right border lies under pt.X, or -1. A hit needs X within
		/// GridLineWidth+1 pixels to the left of the border, inclusive; for example, a border at
		/// 200 with a line width of 1 matches X from 198 to 200. Points below the last row always
		/// give -1. Without a hit, iColRight holds the right edge of the last column scanned.
		/// </summary>
		protected int ResizingGetColByX(System.Drawing.Point pt, out int iColRight)
		{
			iColRight = -1;
			if (grdMain.Rows < 1 || pt.Y > grdMain.PixelFromTwipH(grdMain.get_RowPos(grdMain.Rows - 1) + grdMain.get_RowHeight(grdMain.Rows - 1)))
				return -1;

			ArrayList alVisibleCols = grdMain.UserVisibleColsArray;
			bool bVert = (nmGridHeaderOrientation)1 == m_HeaderOrientation;
			for (int i = 0; i < alVisibleCols.Count; i++)	//visible cols (usercols)
            {
                // With orientation 1, the user-visible entries are mapped through
                // GetTWBFastGridIndex; otherwise they are used as grid indexes directly.
                int j = bVert ? grdMain.GetTWBFastGridIndex((int)alVisibleCols[i]) : (int)alVisibleCols[i];
                iColRight = grdMain.PixelFromTwipH(grdMain.get_ColPos(j) + grdMain.get_ColWidth(j));
                if (iColRight >= (pt.X) && (iColRight - grdMain.GridLineWidth - 1) <= (pt.X))
                {
                    return j;
                }
            }
            return -1;
		}
		protected int ResizingGetColByX(System.Drawing.Point pt)
		{
			int iRight = -1;
			return ResizingGetColByX(pt, out iRight);
		}
		/// <summary>
		/// Row counterpart of ResizingGetColByX. It matches pt.Y against row bottoms, limits the
		/// search to points left of the last column's right edge, and maps the entries the opposite
		/// way round.
		/// </summary>
		protected int ResizingGetRowByY(System.Drawing.Point pt, out int iRowBottom)
		{
			iRowBottom = -1;
			if (grdMain.Cols < 1 || pt.X > grdMain.PixelFromTwipH(grdMain.get_ColPos(grdMain.Cols - 1) + grdMain.get_ColWidth(grdMain.Cols - 1)))
				return -1;

			ArrayList alVisibleRows = grdMain.UserVisibleRowsArray;
			bool bVert = (nmGridHeaderOrientation)1 == m_HeaderOrientation;
			for (int i = 0; i < alVisibleRows.Count; i++)		//real rows (not usrows...)
            {
                int j = bVert ? (int)alVisibleRows[i] : grdMain.GetTWBFastGridIndex((int)alVisibleRows[i]);
                iRowBottom = GridGetRowBottom(j);
                if (iRowBottom >= (pt.Y) && (iRowBottom - grdMain.GridLineWidth - 1) <= (pt.Y))
                {
                    return j;
                }
            }
            return -1;
		}
		protected int ResizingGetRowByY(System.Drawing.Point pt)
		{
			int iBottom = -1;
			return ResizingGetRowByY(pt, out iBottom);
		}
		/// <summary>
		/// True only when the Resize bit is set.
		/// </summary>
		protected bool CanDoColOrRowResize()
		{
			if ((int)nmFlagsOfUserOperationsEnabled.Resize != ((int)nmFlagsOfUserOperationsEnabled.Resize & m_FlagsOfUserOperationsEnabled))
				return false;
			return true;
		}

		/// <summary>
		/// Places pnlFalseHeader, filled with the fixed-cell back colour, over the strip right of
		/// the last column at header-row height, so the header band reaches the right edge. Zero
		/// bounds hide the panel.
		/// </summary>
		protected void UpdateFalseHeader()
		{
			CheckScrollBarStatus();
			if (!grdMain.IsHandleCreated || !grdMain.Redraw)
			{
				if (pnlFalseHeader != null)
					pnlFalseHeader.Bounds = new Rectangle(0, 0, 0, 0);
				return;
			}

            // The panel is created once and the Paint handler is attached only at creation, so
            // repeated calls never add the handler twice.
            if (pnlFalseHeader == null)
            {
                pnlFalseHeader = new Panel();
                pnlFalseHeader.BackColor = grdMain.BackColorFixed;
                pnlGrdParent.Controls.Add(pnlFalseHeader);
                pnlFalseHeader.BringToFront();

                pnlFalseHeader.Paint += pnlFalseHeader_Paint;
            }

            bool gfRowHeaderCaptions = (((int)(m_HeaderStyle & nmGridHeaderStyle.Both)) != 0);
            bool gfHowRowHeaderCaptions = (((int)(m_HeaderStyle & nmGridHeaderStyle.UserDefined)) != 0);
            bool bHeaderVert = m_HeaderOrientation == (nmGridHeaderOrientation)0;
            // The panel can show for header style Both with orientation 0, or for style
            // UserDefined with any other orientation.
            bool bCanShow = (gfRowHeaderCaptions && bHeaderVert) || (gfHowRowHeaderCaptions && !bHeaderVert);

            if (!m_bLoaded ||
                        !bCanShow ||
                        grdMain.Cols <= 0 ||
                        grdMain.Rows <= 0 ||
                        grdMain.Grid.Cols <= 0 ||
                        grdMain.Grid.Rows <= 0)
            {
                pnlFalseHeader.Bounds = new Rectangle(0, 0, 0, 0);
                return;
            }
		    // The default height is the pixel height of grid row 0.
		    int iHeaderHeight = grdMain.PixelFromTwipV(grdMain.Grid.get_RowHeight(0));
            int iHeaderHeightMatching = iHeaderHeight;
            int iRight = grdMain.PixelFromTwipH(grdMain.Grid.get_ColPos(grdMain.Grid.Cols - 1) + grdMain.Grid.get_ColWidth(grdMain.Grid.Cols - 1));
            int iWid = grdMain.Grid.DisplayRectangle.Width - iRight;
            int iTop = 0;
            int iHei = grdMain.Grid.DisplayRectangle.Height;
            if (grdMain.Grid.Rows > 0 && grdMain.Grid.Cols > 0)
            {
                iTop = grdMain.PixelFromTwipV(grdMain.Grid.get_RowPos(grdMain.Grid.Rows - 1) + grdMain.Grid.get_RowHeight(grdMain.Grid.Rows - 1));
            }
			// This block runs when row 0 or the last row is not visible, or when the rows reach
			// the bottom of the display. The height is then cut down: for example, a 20-px header
			// with a 15-px display area gets 15, and a display height of 0 or less gives header +
			// height - 2*offset.
			if (!grdMain.Grid.get_RowIsVisible(0) || // above
				!grdMain.Grid.get_RowIsVisible(grdMain.Grid.Rows - 1) || //row under upp bottom visible.
                iTop >= iHei + FalseHeaderOffsetTop())		//last row little above last visible pixel line
            {
				if (iHei - 1 < iHeaderHeight && iHei > 0)
				{
					iHeaderHeightMatching = iHei;
				}
                else
                    if (iHei - 1 < 0)
                    {
                        iHeaderHeightMatching = iHeaderHeight + iHei - (2 * FalseHeaderOffsetTop());
                    }
            }

            // The panel's x, y and width are shifted by the border offsets, so it sits inside the
            // borders.
            pnlFalseHeader.Bounds = new Rectangle(iRight + FalseHeaderOffsetLeft(),
                                grdMain.Grid.DisplayRectangle.Top + FalseHeaderOffsetTop(),
                                iWid - FalseHeaderOffsetLeft(),
                                iHeaderHeightMatching);
            pnlFalseHeader.Refresh();

		}
		/// <summary>
		/// Adds 2 px for each border present, pnlGrd's and the grid's, giving 0, 2 or 4. The top
		/// offset uses the same value.
		/// </summary>
		protected int FalseHeaderOffsetLeft()
		{
			int iOffs = 0;
			iOffs += (pnlGrd.BorderStyle != BorderStyle.None ? 2 : 0);
			iOffs += (grdMain.BorderStyle != MSFlexGridLib.BorderStyleSettings.flexBorderNone ? 2 : 0);
			return iOffs;
		}
		protected int FalseHeaderOffsetTop()
		{
			return this.FalseHeaderOffsetLeft();
		}
		/// <summary>
		/// Moves the panel up with vertical scrolling; for example, iPosV=30 sets Top to -30. It
		/// does nothing before the panel exists.
		/// </summary>
		protected void ScrollFalseHeaderV(int iPosV)
		{
            if (pnlFalseHeader == null)
                return;
			pnlFalseHeader.Top = -(iPosV);
			pnlFalseHeader.Refresh();
		}

		#endregion "GridControl_RealUIProcessing"
		
		#region GridSelectPositions_Interface_Support - some kind of protected interface - support by interface extension
        /// <summary>
        /// Returns the normalized selection with the record axis as Y: with orientation 1,
        /// (Col,Row) maps to (X,Y), and otherwise the two are swapped. For example, Row=5,
        /// RowSel=2, Col=1, ColSel=3 give (2,5,1,3). An empty grid yields all -1.
        /// </summary>
        public nmGridSelectionRect GridSelectionRect()
        {
            if (grdMain.Cols <= 0 || grdMain.Rows <= 0)
                return new nmGridSelectionRect(-1, -1, -1, -1);
            Point pt1, pt2;
            pt1 = (nmGridHeaderOrientation)1 == m_HeaderOrientation ? new Point(grdMain.Col, grdMain.Row) : new Point(grdMain.Row, grdMain.Col);
            pt2 = (nmGridHeaderOrientation)1 == m_HeaderOrientation ? new Point(grdMain.ColSel, grdMain.RowSel) : new Point(grdMain.RowSel, grdMain.ColSel);
            return new nmGridSelectionRect(pt1.Y < pt2.Y ? pt1.Y : pt2.Y, pt1.Y > pt2.Y ? pt1.Y : pt2.Y, pt1.X < pt2.X ? pt1.X : pt2.X, pt1.X > pt2.X ? pt1.X : pt2.X);
        }
		#endregion "GridSelectPositions_Interface_Support - some kind of protected interface - support by interface extension"
		public bool ScrollHExists()
		{
			// The panel geometry is refreshed first, because the result depends on its width.
			UpdateFalseHeader();
			// True only when the panel exists with zero width and more than one non-fixed column
			// remains.
			bool bShowScroll = grdMain.Cols > 0 && grdMain.Rows > 0 && pnlFalseHeader != null && pnlFalseHeader.Bounds.Width <= 0;
			if (bShowScroll)
				bShowScroll = (grdMain.Cols - grdMain.FixedCols) > 1;
			return bShowScroll;
		}

		#region "Curpos_get_set"
		/// <summary>
		/// The Point carries the row in X and the column in Y, as do the other getters and setters
		/// below. An empty axis gives 0.
		/// </summary>
		public Point GridCurSelPosGet()
		{
			int iRow, iCol;
			iRow = Grid.Rows > 0 ? Grid.RowSel : 0;
			iCol = Grid.Cols > 0 ? Grid.ColSel : 0;
			return new Point(iRow, iCol);
		}
		public void GridCurSelPosSet(Point ptRowCol)
		{
			// Coordinates past the end are clamped to the last row or column; for example, Rows=10
			// and X=25 give 9. An empty axis gives -1, which rejects the call.
			int iRow = Grid.Rows > 0 ? (Grid.Rows > ptRowCol.X ? ptRowCol.X : Grid.Rows - 1) : -1;
			int iCol = Grid.Cols > 0 ? (Grid.Cols > ptRowCol.Y ? ptRowCol.Y : Grid.Cols - 1) : -1;
			if (iRow < 1 || iCol < 0)
				return;
				
			grdMain.ColSel = iCol;
			grdMain.RowSel = iRow;
		}
		public Point GridCurPosGet()
		{
			int iRow, iCol;
			iRow = Grid.Rows > 0 ? Grid.Row : 0;
			iCol = Grid.Cols > 0 ? Grid.Col : 0;
			return new Point(iRow, iCol);
		}
		public Point GridCurScrollPosGet()
		{
			int iRow, iCol;
			iRow = Grid.Rows > 0 ? Grid.TopRow : 0;
			iCol = Grid.Cols > 0 ? Grid.LeftCol : 0;
			return new Point(iRow, iCol);
		}
		/// <summary>
		/// Clamps like GridCurSelPosSet, but refuses any cell inside the fixed rows or columns. Col
		/// is set before Row.
		/// </summary>
		public void GridCurPosSet(Point ptRowCol)
		{
			int iRow = Grid.Rows > 0 ? (Grid.Rows > ptRowCol.X ? ptRowCol.X : Grid.Rows - 1) : -1;
			int iCol = Grid.Cols > 0 ? (Grid.Cols > ptRowCol.Y ? ptRowCol.Y : Grid.Cols - 1) : -1;
			if (iRow < 0 || iCol < 0)
				return;

			if (iRow < grdMain.FixedRows || iCol < grdMain.FixedCols)
				return;

			grdMain.Col = iCol;
			grdMain.Row = iRow;
		}
		/// <summary>
		/// Clamps and sets the first visible column and row. Fixed rows and columns are not checked
		/// here.
		/// </summary>
		public void GridCurScrollPosSet(Point ptRowCol)
		{
			int iRow = Grid.Rows > 0 ? (Grid.Rows > ptRowCol.X ? ptRowCol.X : Grid.Rows - 1) : -1;
			int iCol = Grid.Cols > 0 ? (Grid.Cols > ptRowCol.Y ? ptRowCol.Y : Grid.Cols - 1) : -1;
			if (iRow < 0 || iCol < 0)
				return;

			grdMain.LeftCol = iCol;
			grdMain.TopRow = iRow;
		}
		#endregion "Curpos_get_set"

		/// <summary>
		/// The stored settings carry the column array only.
		/// </summary>
		public nmGridStoredSettings GridSettings()
		{
			nmGridStoredSettings retVal = new nmGridStoredSettings();
			retVal.ColumnArr = this.ColumnArr;

			return retVal;
		}
		public void GridSettings(nmGridStoredSettings value)
		{
			// Null clears the column array.
			if (null == value)
			{
				ColumnArr = null;
				return;
			}
			ColumnArr = value.ColumnArr;
		}

		/// <summary>
		/// Builds the auto-scroll direction from mouse coordinates measured against the grid client
		/// area. X&lt;0 and Y&lt;0 can combine into a diagonal. It starts timerMouseScroll when any
		/// direction results, stops it otherwise, and returns whether it is running.
		/// </summary>
		private bool CheckTimerFromCoor(int iX, int iY)
		{
			m_curMouseScrollDirection = MouseScrollValues.msvUpNone;
			byte bHeaderY = (byte)((m_HeaderOrientation == (nmGridHeaderOrientation)1) ? 1 : 0);

			if (iX < 0)
			{
				// The condition reduces to m_bLastRowNotHeader or orientation 1: horizontal
				// scrolling is allowed then. Vertical scrolling below needs m_bLastRowNotHeader or
				// any other orientation.
				if ((!m_bLastRowNotHeader && (bHeaderY == 1)) || m_bLastRowNotHeader)
					m_curMouseScrollDirection = m_curMouseScrollDirection | MouseScrollValues.msvLeft;
			}
			if (iY < 0)
			{
				if ((!m_bLastRowNotHeader && (bHeaderY == 0)) || m_bLastRowNotHeader)
					m_curMouseScrollDirection = m_curMouseScrollDirection | MouseScrollValues.msvUp;
			}
			if (iX > grdMain.Grid.ClientRectangle.Width)
			{
				if ((!m_bLastRowNotHeader && (bHeaderY == 1)) || m_bLastRowNotHeader)
					m_curMouseScrollDirection = m_curMouseScrollDirection | MouseScrollValues.msvRight;
			}
			if (iY > grdMain.Grid.ClientRectangle.Height)
			{
				if ((!m_bLastRowNotHeader && (bHeaderY == 0)) || m_bLastRowNotHeader)
					m_curMouseScrollDirection = m_curMouseScrollDirection | MouseScrollValues.msvDown;
			}
			if (m_curMouseScrollDirection != MouseScrollValues.msvUpNone)
			{
				timerMouseScroll.Start();
				return true;
			}
			StopScrollTimer();
			return false;
		}
        /// <summary>
        /// Writes m_ValueArr as an HTML table, one tr per array row. Columns whose m_ColumnArr
        /// entry is not Visible are skipped, and a null array gives an empty table.
        /// </summary>
        public string GetGridInHTML(bool bAddFixedColumns, bool bAddFixedHeaders)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<table border=\"1\" width=\"100%\" align=\"left\">");
            int iNumCols = nmShared.nmArrayHelper.Count(m_ValueArr, nmGridConst.ciArrDimCol);
            int iNumRows = m_ValueArr == null ? 0 : nmShared.nmArrayHelper.Count(m_ValueArr, nmGridConst.ciArrDimRow);
            if (m_ValueArr != null)
            {
                for (int r = 0; r < iNumRows; r++)
                {
                    sb.Append("<tr>");
                    for (int c = 0; c < iNumCols; c++)
                    {
                        if (m_ColumnArr[c].Visible)
                        {
                            sb.Append("<td>");
                            if (m_ColumnArr[c].Font != null)
                            {
                                // The font size is written with the invariant culture, so the
                                // decimal separator is always '.' whatever the user's locale.
                                sb.Append("<font face=\""+m_ColumnArr[c].Font.Name+"\" style=\" font-family: " + m_ColumnArr[c].Font.Name + "; FONT-SIZE: " + m_ColumnArr[c].Font.Size.ToString(CultureInfo.InvariantCulture)+"pt\">");
                            }
                            // Each cell is converted by ValueToString, then formatted with its
                            // column's Format string.
                            sb.Append(nmShared.nmGridFormatHelper.Format(ValueToString(m_ValueArr[r, c]), m_ColumnArr[c].Format));
                            if (m_ColumnArr[c].Font != null)
                            {
                                sb.Append("</font>");
                            }
                            sb.Append("</td>");
                        }
                    }
                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            return sb.ToString();
        }
		/// <summary>
		/// Replaces the printing Graphics and a 0.01-width black pen, disposing the old ones first.
		/// It then builds m_alPrintedColIndexs over every grid column.
		/// </summary>
		public void InitPrinting()
		{
            if (m_gPrint != null)
                m_gPrint.Dispose();
            m_gPrint = null;
            m_gPrint = CreateGraphics();

            if (m_pn != null) m_pn.Dispose();
            m_pn = null;
            nmThreadHlpr.GCCollect();
            m_pn = new System.Drawing.Pen(Color.FromArgb(0, 0, 0), 0.01f);

            int iTopR = 0;
            int iBottomR = grdMain.Rows - 1;
			int iLeftC=0, iRightC;
			iLeftC = 0;
            iRightC = grdMain.Cols - 1;
            // With no rows or no columns, the bound is -1 and the method returns with the previous
            // column list left in place.
            if (iTopR < 0 || iBottomR < 0 || iLeftC < 0 || iRightC < 0)
            {
                return;
            }
            if (iTopR > iBottomR)
            {
                int iTmp = iBottomR;
                iBottomR = iTopR;
                iTopR = iTmp;
            }
            if (iLeftC > iRightC)
            {
                int iTmp = iRightC;
                iRightC = iLeftC;
                iLeftC = iTmp;
            }

            ArrayList alVisColLst = new ArrayList();
			for (int i = iLeftC; i <= iRightC; i++)
			{
				// With orientation 0, the grid index itself is stored; otherwise it is mapped to
				// an array index through ArrFromVisibleColIndex.
				alVisColLst.Add(m_HeaderOrientation == (nmGridHeaderOrientation)0 ? (object)(i) : (object)(ArrFromVisibleColIndex(i)));
			}

			m_alPrintedColIndexs = alVisColLst;
		}
    }
}
