/*
 * Manages editing for the grid control. It moves blocks of columns and converts between visible
 * column positions, grid indexes and indexes into the column-info array. It also fills the flex
 * grid from the value array, runs the in-place cell editor, adds and deletes rows in the value
 * array, and handles paste, copy and cut. All methods share m_ValueArr (data rows by data
 * columns), m_ColumnArr (per-column GridIndex, Visible, Default, ReadOnly, Format and Editor) and
 * grdMain. m_HeaderOrientation swaps their roles: in Horizontal mode data rows become grid columns
 * and data columns become grid rows. EditBegin stores the edited cell in the editor's Tag and
 * attaches handlers; EditEnd reads that Tag, writes the value back and detaches the handlers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using nmShared;
using nmSharedConst;

namespace nmGrid
{
	/// <summary>
	/// Summary description for nmGridCtl.
	/// </summary>
	public partial class nmGridCtl: System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Moves the block of columns that spans the current column and the selected column, so
        /// that the current column lands at visible index newVisibleColIndex. It returns -1 when
        /// the target is out of range or the move throws. It returns the target unchanged when the
        /// current column is already there, and the old index when shifting the block would push it
        /// past either edge. Otherwise it returns the requested index. FireColumnInfoChange runs on
        /// every exit, including the early returns.
        /// </summary>
        public int MoveColumnToIndex(int newVisibleColIndex)
        {
            try
            {
                // The requested index is kept because newVisibleColIndex may be shifted below; the
                // selection and the return value use this unshifted value.
                int rememberedNewVisibleColIndex = newVisibleColIndex;
                int oldVisibleColIndex = CurrentColumnIndex; // visible
                int sourceVisibleFocusIndex = SelectedColumnIndex;

                // Both ends of the block are turned from the grid indexes of their column-info
                // entries into visible positions, so hidden columns are not counted.
                int sourceGridColIndex = GridToVisibleColIndex(ColumnArr[oldVisibleColIndex].GridIndex);
                int sourceVisibleFocusColIndex = GridToVisibleColIndex(ColumnArr[sourceVisibleFocusIndex].GridIndex);

                int newGridColIndex = -1;
                bool moveForward = false;

                try
                {
                    // check for illegal values
                    if (newVisibleColIndex < 0 || newVisibleColIndex >= VisibleColCount)
                        return -1;

                    // check hold situation
                    if (newVisibleColIndex == GridToVisibleColIndex(ColumnArr[oldVisibleColIndex].GridIndex))
                        return newVisibleColIndex;

                    // ok, valid indexes, let's roll.
                    int[] affectedArrayIndexArray = new int[Math.Abs(sourceVisibleFocusColIndex - sourceGridColIndex) + 1];

                    // Collects the column-array index of every visible position from the lower
                    // block end to the upper one, inclusive. For example, current at visible 5 and
                    // selected at 3 gives three entries, for positions 3, 4 and 5.
                    int j1 = 0;
                    int smallerIndex = sourceGridColIndex < sourceVisibleFocusColIndex ? sourceGridColIndex : sourceVisibleFocusColIndex;
                    int largerIndex = sourceGridColIndex < sourceVisibleFocusColIndex ? sourceVisibleFocusColIndex : sourceGridColIndex;
                    for (int j = smallerIndex; j <= largerIndex; j++)
                    {
                        affectedArrayIndexArray[j1] = ArrFromVisibleColIndex(j);
                        j1++;
                    }

                    // do the move on the index of the focused column
                    // keep the same offset between c and indexX.
                    if (sourceVisibleFocusColIndex < sourceGridColIndex && newVisibleColIndex < sourceGridColIndex)
                        newVisibleColIndex += sourceVisibleFocusColIndex - sourceGridColIndex;
                    else if (sourceGridColIndex < sourceVisibleFocusColIndex && newVisibleColIndex > sourceGridColIndex)
                        newVisibleColIndex += sourceVisibleFocusColIndex - sourceGridColIndex;

                    // The shift above can move the target outside the grid. With current 5,
                    // selected 3 and target 1, the target becomes 1 + (3 - 5) = -1, and the block
                    // stays where it is.
                    if (newVisibleColIndex < 0)
                        return oldVisibleColIndex;

                    if (newVisibleColIndex >= VisibleColCount)
                        return oldVisibleColIndex;

                    // Every column of the block is moved to this one grid index, the one at the
                    // (possibly shifted) target position.
                    newGridColIndex = ColumnArr[ArrFromVisibleColIndex(newVisibleColIndex)].GridIndex;
                    // ok, we know the moving direction.
                    moveForward = newVisibleColIndex > sourceGridColIndex;

                    // do the move of "c" forward.
                    if (moveForward == false)
                    {
                        // A backward move processes the block from its last column to its first,
                        // and a forward move from its first to its last. Each column is passed to
                        // MoveColumn with the same target index.
                        for (j1 = affectedArrayIndexArray.Length - 1; j1 >= 0; j1--)
                        {
                            int idsc = ColumnArr[affectedArrayIndexArray[j1]].GridIndex;
                            MoveColumn(idsc, newGridColIndex);
                        }
                    }
                    else
                    {
                        for (j1 = 0; j1 < affectedArrayIndexArray.Length; j1++)
                        {
                            int idsc = ColumnArr[affectedArrayIndexArray[j1]].GridIndex;
                            MoveColumn(idsc, newGridColIndex);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Any failure while moving is shown to the user in a message box instead of
                    // being thrown, and the caller gets -1.
                    nmWinControls.nmMessageBox.Show(this, exc.Message, nmMUI.nmMUISupport.dlgMoveColumnMoveColumnCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }

                // Reselects the moved block. Index 1 skips the first grid row or column, and the
                // selection runs to the last row (vertical) or the last column (horizontal). The
                // span across the other axis is the requested index plus the offset between the
                // selected and current columns.
                if (HeaderOrientation == nmShared.nmGridHeaderOrientation.Vertical)
                {
                    Grid.Row = 1;
                    Grid.Col = rememberedNewVisibleColIndex;
                    Grid.RowSel = Grid.Rows - 1;
                    Grid.ColSel = rememberedNewVisibleColIndex + sourceVisibleFocusColIndex - sourceGridColIndex;
                }
                else
                {
                    Grid.Row = rememberedNewVisibleColIndex + sourceVisibleFocusColIndex - sourceGridColIndex;
                    Grid.Col = 1;
                    Grid.RowSel = rememberedNewVisibleColIndex;
                    Grid.ColSel = Grid.Cols - 1;
                }
                // Resort runs before scrolling. The scroll target is the shifted index, while the
                // value returned is the one the caller asked for.
                Resort();
                ScrollToColumn(ArrFromVisibleColIndex(newVisibleColIndex), moveForward);

                return rememberedNewVisibleColIndex;
            }
            finally
            {
                // Callers are notified even when the move was rejected or failed.
                FireColumnInfoChange();               
            }
        }

        /// <summary>
        /// Converts a grid column index to a visible position by subtracting one for each hidden
        /// column with a lower grid index. For example, grid index 4 with hidden columns at grid 1
        /// and 6 gives 3. Unlike ArrFromVisibleColIndex, the Default flag is not taken into account
        /// here.
        /// </summary>
        public int GridToVisibleColIndex(int iColInfoArrGridIndex)
        {
            int indexX = iColInfoArrGridIndex;
            foreach(nmGridColumnInfo el in m_ColumnArr)
                if(el.Visible == false && el.GridIndex < iColInfoArrGridIndex)
                    indexX--;

            return indexX;
        }

        /// <summary>
        /// Walks the columns in grid order and counts those that are Visible or Default. It returns
        /// the column-array index of the zero-based n-th such column, or -1 when there are fewer.
        /// For example, with grid order A (visible), B (hidden), C (visible) and D (visible), index
        /// 2 returns D's array index.
        /// </summary>
        public int ArrFromVisibleColIndex(int iGridVisibleColIndex)
        {
            int iColCount = ColCount;
            for(int i = 0; i < iColCount; i++)
            {
                int j = ColArrIndexByGridIndex(i);
                nmGridColumnInfo columnInfo = m_ColumnArr[j];
                if(columnInfo.Visible == true || columnInfo.Default == true)
                {
                    if(iGridVisibleColIndex > 0)
                        iGridVisibleColIndex--;
                    else
                        return j;
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts the columns that are Visible or Default, using the same rule as
        /// ArrFromVisibleColIndex. It returns 0 when no column array exists.
        /// </summary>
        public int VisibleColCount
        {
            get
            {
                int visibleColCount = 0;
                int iColCount = ColCount;
                if(m_ColumnArr == null)
                    return 0;

                for(int i = 0; i < iColCount; i++)
                {
                    int j = ColArrIndexByGridIndex(i);
                    nmGridColumnInfo columnInfo = m_ColumnArr[j];
                    if(columnInfo.Visible == true || columnInfo.Default == true)
                        visibleColCount++;
                }
                return visibleColCount;
            }
        }

        /// <summary>
        /// Only primitive runtime types are converted to double and passed to
        /// nmMathHelper.ValueIsAbnormal. Null gives false, and so do non-primitive values such as
        /// strings and decimals.
        /// </summary>
        public static bool ValueIsAbnormal(object objData) 
        {
            return objData != null && objData.GetType().IsPrimitive && nmMathHelper.ValueIsAbnormal(Convert.ToDouble(objData));
        }

        /// <summary>
        /// Null becomes an empty string and an abnormal number becomes the marker
        /// nmGridConst.csAbnormalPoint; any other value uses its own ToString. bAbnormal reports
        /// which case applied, and it is false for null.
        /// </summary>
        protected string ValueToString(object objData, out bool bAbnormal)
        {
            bAbnormal = ValueIsAbnormal(objData);
            if(objData != null)
            {
                if(bAbnormal == true)
                    return nmGridConst.csAbnormalPoint;
                else
                    return objData.ToString();
            }
            else
                return "";
        }

        protected string ValueToString(object objData)
        {
            bool bTemp;
            return ValueToString(objData, out bTemp);
        }

        /// <summary>
        /// Only moves grdMain's current cell to the cell for data row iArrRow and column iArrCol;
        /// no text is written. It returns false when that column has no info object. It returns
        /// true for a hidden column without moving. Each axis is set only when it differs and is
        /// below the grid's count on that axis.
        /// </summary>
        public bool CellUpdate(int iArrRow, int iArrCol)
        {
            bool bH = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;
            nmGridColumnInfo columnInfo = m_ColumnArr[iArrCol];
            if(columnInfo == null)
            {
                return false;
            }

            if(columnInfo.Visible == false)//не отображать
                return true;

            // In Horizontal mode the data row is used as the grid column and the column's visible
            // position as the grid row; Vertical mode is the reverse.
            int iCol = bH ? iArrRow : GridToVisibleColIndex(columnInfo.GridIndex);
            int iRow = bH ? GridToVisibleColIndex(columnInfo.GridIndex) : iArrRow;

            object val = m_ValueArr[iArrRow, iArrCol];
            if(grdMain.Row != iRow && iRow < grdMain.Rows)
                grdMain.Row = iRow;

            if(grdMain.Col != iCol && iCol < grdMain.Cols)
                grdMain.Col = iCol;

            return true;
        }

        /// <summary>
        /// Rebuilds the whole flex grid from m_ValueArr and m_ColumnArr. Any open edit is committed
        /// first. With no column info the grid is left untouched; with no values it is emptied to
        /// zero rows and columns.
        /// </summary>
        public void GridUpdateView()
        {
            EditEnd(false);

            if(m_ColumnArr == null || m_ColumnArr.Length == 0)
                return;


            if(m_ValueArr == null)
            {
                grdMain.Clear();
                grdMain.Rows = 0;
                grdMain.Cols = 0;
                UpdateFalseHeader();
                return;
            }

            // Redrawing is switched off during the rebuild, and the caller's previous Redraw value
            // is restored in finally even if the rebuild throws.
            bool bRedraw = grdMain.Redraw;
            grdMain.Redraw = false;
            try
            {
                //обновление информации для каждой колонки
                ColInfoArrayUpdate();

                int iFixedRows = grdMain.FixedRows;
                int iFixedCols = grdMain.FixedCols;

                //графическое представление
                int iValueArrRowDimMinY = m_ValueArr.GetLowerBound(ciArrDimRow);
                int iValueArrRowDimMaxY = m_ValueArr.GetUpperBound(ciArrDimRow);
                int iValueArrColDimMinX = m_ValueArr.GetLowerBound(ciArrDimCol);
                int iValueArrColDimMaxX = m_ValueArr.GetUpperBound(ciArrDimCol);

                //или положительное число или -1 или 0
                int iValueArrRowDimCount = iValueArrRowDimMaxY - iValueArrRowDimMinY + 1;
                // Hidden columns are subtracted so that the grid gets one line per shown column.
                // For example, a value array of 10 rows by 5 columns with 2 hidden columns gives 3
                // column lines and 10 row lines.
                int iValueArrColDimCount = iValueArrColDimMaxX - iValueArrColDimMinX + 1;

                //по колонкам
                foreach(nmGridColumnInfo columnInfo in m_ColumnArr)
                    if(columnInfo.Visible == false)
                        iValueArrColDimCount--;

                // Horizontal mode transposes the data: data rows become grid columns and shown
                // data columns become grid rows.
                if(m_HeaderOrientation == nmGridHeaderOrientation.Horizontal)
                {
                    grdMain.Cols = iValueArrRowDimCount;
                    grdMain.Rows = iValueArrColDimCount;
                }
                else
                {
                    grdMain.Cols = iValueArrColDimCount;
                    grdMain.Rows = iValueArrRowDimCount;
                }

                // GridHeaderStyleReset returns false when no header style applies or the grid is
                // empty. In that case the fixed row and column counts from before the resize are
                // kept, clipped to the new grid size.
                if(GridHeaderStyleReset() == false)
                {
                    if(iFixedRows > 0)
                        grdMain.FixedRows = iFixedRows > grdMain.Rows ? grdMain.Rows : iFixedRows; //0
                    if(iFixedCols > 0)
                        grdMain.FixedCols = iFixedCols > grdMain.Cols ? grdMain.Cols : iFixedCols; //0
                }

                // m_iFreezeFireCellEnter is raised while grdMain refills itself, and in finally it
                // is set back to 0 rather than decremented.
                m_iFreezeFireCellEnter++;
                grdMain.GridUpdateView(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation);
                ColWidthReset();
                UpdateFalseHeader();
                FireGridUpdateViewFinished();
            }
            finally
            {
                m_iFreezeFireCellEnter = 0;
                grdMain.Redraw = bRedraw;
            }
        }

        /// <summary>
        /// Formats and fills one data column for data rows iRowFrom through iRowTo. It selects the
        /// matching grid range, applies the column's alignment, colours and font to the whole
        /// selection, then writes the text of each cell. It returns false when the column has no
        /// info, and true without drawing anything for a hidden column.
        /// </summary>
        private bool ColumnUpdate(int iArrCol, int iRowFrom, int iRowTo)
        {
            bool bH = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;
            nmGridColumnInfo columnInfo = m_ColumnArr[iArrCol];
            if(columnInfo == null)
            {
                return false;
            }

            if(columnInfo.Visible == false)//не отображать
                return true;

            int iCol = bH ? iRowFrom : GridToVisibleColIndex(columnInfo.GridIndex);
            int iRow = bH ? GridToVisibleColIndex(columnInfo.GridIndex) : iRowFrom;
            int iRowSel = bH ? GridToVisibleColIndex(columnInfo.GridIndex) : iRowTo;

            // With flexFillRepeat, the Cell* formatting properties set below apply to every cell
            // in the selection, not just the current one.
            grdMain.FillStyle = MSFlexGridLib.FillStyleSettings.flexFillRepeat;
            if(grdMain.Row != iRow && iRow < grdMain.Rows)
                grdMain.Row = iRow;

            if(grdMain.Col != iCol && iCol < grdMain.Cols)
                grdMain.Col = iCol;

            grdMain.ColSel = bH ? iRowTo : iCol;
            grdMain.RowSel = iRowSel;

            // The column's alignment is converted to the flex grid's alignment value by
            // nmGridToFlexAlignment.
            grdMain.CellAlignment = (short)nmGridToFlexAlignment(columnInfo.TextAlign);

            grdMain.CellBackColor = columnInfo.BackColor;
            grdMain.CellForeColor = columnInfo.ForeColor;
            grdMain.CellFontBold = columnInfo.Font.Bold;
            grdMain.CellFontItalic = columnInfo.Font.Italic;
            grdMain.CellFontName = columnInfo.Font.Name;
            grdMain.CellFontSize = columnInfo.Font.Size;
            grdMain.CellFontStrikeThrough = columnInfo.Font.Strikeout;
            grdMain.CellFontUnderline = columnInfo.Font.Underline;

            // psPrev is set to pcsNone and is not changed inside the loop, so each value goes
            // through nmGridFormatHelper.Format with the column's Format.
            PreviosColSet psPrev = PreviosColSet.pcsNone;
            for(int iIndexY = iRowFrom; iIndexY <= iRowTo; iIndexY++)
            {
                iCol = bH ? iIndexY : GridToVisibleColIndex(columnInfo.GridIndex);
                iRow = bH ? GridToVisibleColIndex(columnInfo.GridIndex) : iIndexY;

                object objData = m_ValueArr[iIndexY, iArrCol];

                string sVal = null;
                if (psPrev == PreviosColSet.pcsFlex)
                    sVal = ValueToString(objData);
                else
                    sVal = nmGridFormatHelper.Format(ValueToString(objData), columnInfo.Format);

                grdMain.set_TextMatrix(iRow, iCol, sVal);
            }
            return true;
        }

        /// <summary>
        /// Reinitialises the grid after m_HeaderOrientation has changed. The orientation is given
        /// to grdMain before InitGrid rebuilds the grid, then grdMain's indexes are updated and the
        /// header rows and columns are reapplied. Nothing happens when there is no data.
        /// </summary>
        protected void GridOrientationSwitch()
        {
            if(m_ValueArr == null)
                return;

            grdMain.HeaderOrientation = m_HeaderOrientation;
            // The value and column arrays are passed by reference, so grdMain works on these same
            // arrays.
            grdMain.InitGrid(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation,true);
            grdMain.UpdateIndexes();
            GridHeaderStyleReset();
        }

        /// <summary>
        /// Turns m_HeaderStyle into one fixed header row and/or one fixed header column. It returns
        /// false, changing nothing, when the grid has no rows or columns or the style is None.
        /// </summary>
        protected bool GridHeaderStyleReset() {
            if(grdMain.Rows <= 0 || grdMain.Cols <= 0)
                return false;

            if(nmGridHeaderStyle.None == m_HeaderStyle)
                return false;

            // Bit value 2 requests the column header and bit value 1 requests the row header.
            bool bHColHeader = (2 & (int)(m_HeaderStyle)) != 0;
            bool bHRowHeader = (1 & (int)(m_HeaderStyle)) != 0;
            bool bIsHorizontal = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;

            // In Horizontal mode the two headers trade axes. For example, style value 2 in
            // Horizontal mode gives FixedRows = 1 and FixedCols = 0.
            bool bColVisHeader = bIsHorizontal ? bHRowHeader : bHColHeader;
            bool bRowVisHeader = bIsHorizontal ? bHColHeader : bHRowHeader;

            if(bColVisHeader == false)
                grdMain.FixedCols = 0;
            else
                grdMain.FixedCols = 1;

            if(bRowVisHeader == false)
                grdMain.FixedRows = 0;
            else
                grdMain.FixedRows = 1;

            return true;
        }
     

        /// <summary>
        /// Both bounds checks return false when there is no value array; otherwise the index is
        /// checked against the column or row dimension by nmArrayHelper.CheckBounds.
        /// </summary>
        protected bool ArrayIndexCheckCol(int iArrColIndex)
        {
            if(m_ValueArr == null)
                return false;

            return nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimCol, iArrColIndex);
        }

        protected bool ArrayIndexCheckRow(int iArrRowIndex)
        {
            if(m_ValueArr == null)
                return false;

            return nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimRow, iArrRowIndex);
        }

        /// <summary>
        /// Converts a grid cell to a data position: X is the column-array index and Y is the data
        /// row. In Horizontal mode the grid's Y is the column and its X is the row.
        /// </summary>
        protected Point GridIndexToArrayIndex(Point ptGridIndex)
        {
            bool bHor = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;
            Point ptData = new Point();

            int iGridColIndex = bHor ? ptGridIndex.Y : ptGridIndex.X;

            ptData.Y = bHor ? ptGridIndex.X : ptGridIndex.Y;
            ptData.X = ColArrIndexByGridIndex(iGridColIndex);
            // If the lookup fails, the column-info array is rebuilt once and the lookup repeated;
            // the result can still be negative if the column is still not found.
            if(ptData.X < 0)//массив колонок не обновлялся с момента удаления
            {
                ColInfoArrayUpdate();
                ptData.X = ColArrIndexByGridIndex(iGridColIndex);
            }

            return ptData;
        }

        /// <summary>
        /// Inverse of GridIndexToArrayIndex. It looks up the column's GridIndex and places it on
        /// the grid axis that holds columns for the current orientation. The data row is copied
        /// unchanged to the other axis.
        /// </summary>
        protected Point GridIndexFromArrayIndex(Point ptArrIndex)
        {
            bool bHor = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;
            Point pt = new Point();

            int iData = ptArrIndex.X;
            if(m_ColumnArr == null || m_ColumnArr.Length < ptArrIndex.X ||
                m_ColumnArr[ptArrIndex.X] == null)
            { 
                ColInfoArrayUpdate();
            }
            // The GridIndex is used as is, without converting it to a visible position, so hidden
            // columns before it are still counted.
            iData = m_ColumnArr[ptArrIndex.X].GridIndex;
            pt.X = bHor ? ptArrIndex.Y : iData;
            pt.Y = bHor ? iData : ptArrIndex.Y;

            return pt;
        }

        /// <summary>
        /// Appends one row to m_ValueArr and returns its index; an open edit is committed first.
        /// When the array has no columns yet, the row width comes from arrValues, and -1 is
        /// returned if arrValues is null.
        /// </summary>
        protected int RowAddInternal(object[] arrValues)
        {
            EditEnd(false);

            int iRowStart = 0;
            int iValColCount = 0;

            if(m_ValueArr != null)
            {
                // The row index of the new row is the old upper bound plus one. With no array yet
                // it is 0, so the first call creates a 1-by-N array.
                iRowStart = m_ValueArr.GetUpperBound(nmGridConst.ciArrDimRow) + 1;
                iValColCount = m_ValueArr.GetUpperBound(nmGridConst.ciArrDimCol) + 1;
            }

            if(iValColCount == 0)
            {
                if(arrValues == null)
                    return -1;

                iValColCount = arrValues.Length;
            }

            // nmArrayHelper.Redim resizes m_ValueArr to one more row at the same width.
            nmArrayHelper.Redim(ref m_ValueArr, iRowStart + 1, iValColCount, true);

            if(arrValues == null)
                return iRowStart;

            // Values are copied only when arrValues has exactly as many items as there are
            // columns. With 3 columns, 3 values are stored; 2 or 4 values leave the new row as
            // Redim created it.
            if(ArrayIndexCheckCol(arrValues.Length - 1) == false || arrValues.Length < iValColCount)
                return iRowStart;

            for(int i = 0; i < iValColCount; i ++)
                m_ValueArr.SetValue(arrValues.GetValue(i), iRowStart, i);          

            return iRowStart;
        }

        /// <summary>
        /// Removes one data row. It returns the removed index when nmArrayHelper.Delete reports
        /// success, and -1 when there is no array, the index is out of bounds, or the delete fails.
        /// </summary>
        protected int RowDeleteInternal(int iRowIndex)
        {
            if(m_ValueArr == null)
                return -1;
            
            if(nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimRow, iRowIndex) == false)
                return -1;

            int iValRowCount = nmArrayHelper.Count(m_ValueArr, ciArrDimRow) - 1;
            int iValColCount = nmArrayHelper.Count(m_ValueArr, ciArrDimCol);
            if(iValRowCount < 0)
                return -1;

            iRowIndex = nmArrayHelper.Delete(ref m_ValueArr, ciArrDimRow, iRowIndex) ? iRowIndex : -1;

            return iRowIndex;
        }

        /// <summary>
        /// The editor for the column at the end of the grid selection: RowSel in Horizontal mode,
        /// ColSel in Vertical mode. That visible position is mapped to a column-array index. The
        /// result is null when there is no column info, no matching column, or the column has no
        /// editor.
        /// </summary>
        public Control CurrentEditor
        {
            get
            {
                int iCurVisIndex = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal ? grdMain.RowSel : grdMain.ColSel;
                if(m_ColumnArr == null || iCurVisIndex < 0)
                    return null;

                int ivisColIndex = ArrFromVisibleColIndex(iCurVisIndex);
                if(ivisColIndex < 0)
                    return null;

                if(ivisColIndex >= m_ColumnArr.Length || ivisColIndex < 0)
                    return null;

                return  m_ColumnArr[ivisColIndex].Editor;
            }
        }

        /// <summary>
        /// Opens the current column's editor control over the current grid cell. If
        /// bGetTextFromGrid is true, the editor starts with the cell's text; otherwise it starts
        /// with sText and the caret goes to the end. The editor does not open if an EditBegin is
        /// already running, there is no editor, or editing is not enabled in the user-operation
        /// flags. It also does not open if the grid has no data cells beyond a single fixed line,
        /// if the current cell is a header, or if the column is read-only or hidden.
        /// </summary>
        public void EditBegin(bool bGetTextFromGrid, string sText)
        {
            if(m_bEditBeginRuning == true)
                return;

            Control editor = CurrentEditor;
            if(editor == null)
                return;

            if((m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Edit) == 0)
                return;

            // A grid whose only row (or only column) is the single fixed header has no data cell
            // to edit.
            if(grdMain.Rows == grdMain.FixedRows && grdMain.FixedRows == 1)
                return;
            if(grdMain.Cols == grdMain.FixedCols && grdMain.FixedCols == 1)
                return;

            if(grdMain.Row < grdMain.FixedRows || grdMain.Col < grdMain.FixedCols)
                return;

            string sBeforeEditText = bGetTextFromGrid ? grdMain.CurrentText : sText;
            Point ptTempArr = new Point(CurrentColumnIndex, CurrentRowIndex);

            // CurrentColumnIndex is used directly as an index into m_ColumnArr for the read-only
            // and hidden checks.
            if(m_ColumnArr[ptTempArr.X].ReadOnly || m_ColumnArr[ptTempArr.X].Visible == false)
                return;

            object objData = sBeforeEditText;
            // A BeforeRowEditBegin handler can cancel the edit or replace the starting value; the
            // replaced value is then cast back to string.
            if(FireBeforeRowEditBegin(ptTempArr.Y, ptTempArr.X, ref objData) == false)
                return;

            sBeforeEditText = (string)objData;

            m_bEditBeginRuning = true;
            m_bIsCmbBoxEditor = false;

            try
            {
                editor.Text = sBeforeEditText;
                editor.Parent = grdMain.Grid;
                // Tag records the grid column and row being edited; EditEnd needs it to locate the
                // cell to write back to.
                editor.Tag = new Point(grdMain.Col, grdMain.Row);

                // The flex grid reports cell geometry in twips, so each value is converted to
                // pixels on its own axis before the editor is placed over the cell.
                int left = PixelFromTwipH(grdMain.CellLeft);
                int top = PixelFromTwipV(grdMain.CellTop);
                int width = PixelFromTwipH(grdMain.CellWidth);
                int height = PixelFromTwipV(grdMain.CellHeight);

                editor.SetBounds(left, top, width, height);

                // Width and height are assigned again if the control did not take the exact size
                // from SetBounds.
                if(editor.Width != width)
                    editor.Width = width;
                if(editor.Height != height)
                    editor.Height = height;
                // The cast throws for editors that are not ComboBoxes, and the catch records that.
                // A ComboBox gets items sized to the cell and its list opened straight away.
                try
                {
                    ComboBox comboBox = (ComboBox)editor;
                    comboBox.ItemHeight = height - 2;
                    comboBox.DroppedDown = true;
                    m_bIsCmbBoxEditor = true;
                }
                catch
                {
                    m_bIsCmbBoxEditor = false;
                }
                
                // If the editor did not keep the assigned text, a ComboBox is cleared and switched
                // to DropDownList.
                if(editor.Text != sBeforeEditText)
                {
                    try
                    {
                        ComboBox comboBox = (ComboBox)editor;
                        comboBox.SelectedIndex = -1;
                        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        m_bIsCmbBoxEditor = true;
                    }
                    catch
                    {
                        m_bIsCmbBoxEditor = false;
                    }

                }
                    
                // These handlers are added on each successful start. EditEnd removes one
                // subscription of each, so each start should be matched by one EditEnd, or the
                // handlers accumulate.
                editor.Leave += new System.EventHandler(this.Editor_Leave);
                editor.LostFocus += new System.EventHandler(this.Editor_LostFocus);
                editor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);

                editor.Visible = true;
                editor.Focus();

                // Text supplied by the caller, rather than taken from the grid, is left unselected
                // with the caret after it. A ComboBox is also switched to DropDownList.
                if(bGetTextFromGrid == false)
                {
                    try
                    {
                        ComboBox comboBox = (ComboBox)editor;
                        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBox.SelectionLength = 0;
                        comboBox.SelectionStart = comboBox.Text.Length;
                        m_bIsCmbBoxEditor = true;
                    }
                    catch
                    {
                        TextBox textBox = (TextBox)editor;
                        textBox.SelectionLength = 0;
                        textBox.SelectionStart = textBox.Text.Length;
                        m_bIsCmbBoxEditor = false;
                    }
                }
            }
            finally
            {
                // The editor is remembered so that EditEnd can hide and detach it, even if
                // CurrentEditor later returns a different control. The re-entry flag is cleared
                // even when setup throws.
                m_ctlEditorOld = editor;
                m_bEditBeginRuning = false;
            }
        }

        /// <summary>
        /// True only when the current column's editor exists, is visible and has a non-zero width
        /// and height.
        /// </summary>
        public bool IsEditing {
            get {
                Control editor = CurrentEditor;
                if(editor == null)
                    return false;

                if(editor.Visible == false)
                    return false;

                if(editor.Width == 0 || editor.Height == 0)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Closes the in-place editor. Unless cancelled, it stores the editor text in m_ValueArr at
        /// the cell saved in the editor's Tag. It returns false when no edit is open (no editor, no
        /// Tag or a hidden editor), when EditBegin or another EditEnd is running, or when an
        /// exception was caught.
        /// </summary>
        public bool EditEnd(bool bCancel)
        {
            // Guarding against EditBegin too stops this method from closing an editor that is
            // still being set up; Leave, LostFocus and key events from the editor can arrive
            // during either step.
            if(m_bEditEndRuning == true || m_bEditBeginRuning == true)
                return false;            

            Control editor = CurrentEditor;
            if(editor == null)
                return false;

            if(editor.Tag == null)
                return false;

            if(editor.Visible == false)
                return false;

            
            Point ptArr = new Point(-1, -1);
            object objNewData = null;
            bool bError = false;

            bool bRedraw = Redraw;
            // The control's Redraw is switched off during the commit and restored at the end only
            // if it is still off.
            Redraw = false;
            try
            {
                m_bEditEndRuning = true;

                string sText = editor.Text;
                if(bCancel == false)
                {
                    string sBefor = sText;
                    // string.Clone returns the same instance, so the reference comparison below
                    // detects only a handler that replaced the value. A replacement is written
                    // back to the editor as its ToString result, or as null.
                    object objData = sText.Clone();

                    bCancel = FireBeforeRowEditEnd(CurrentRowIndex, CurrentColumnIndex, CurrentValue, ref objData) == false;
                    if((object)sBefor != objData)
                        sText = editor.Text = objData == null ? null : objData.ToString();
                }

                // Tag holds the grid column in X and the grid row in Y, as set by EditBegin.
                Point ptTemp = (Point)editor.Tag;

                editor.Leave -= new System.EventHandler(this.Editor_Leave);
                editor.LostFocus -= new System.EventHandler(this.Editor_LostFocus);
                editor.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.Editor_KeyDown);

                // The value is written back only when the edit was not cancelled and grdMain's
                // current cell lies inside the grid.
                if(bCancel == false && grdMain.Row >= 0 && grdMain.Row < grdMain.Rows &&
                    grdMain.Col >= 0 && grdMain.Col < grdMain.Cols)
                {
                    ptArr = ArrFromGridIndexs(ptTemp.X, ptTemp.Y);
                    if(ArrayIndexCheckCol(ptArr.X) == true)
                    {
                        // A Tag cell below the last data row makes RowAdd append a row, and the
                        // value goes into that row.
                        if(ArrayIndexCheckRow(ptArr.Y) == false)
                            ptArr.Y = RowAdd();
                
                        // A column with no Format, or with Format "G" in any case, stores the text
                        // as a string. Any other format first tries a double under the current
                        // culture, then an int, and otherwise keeps the string. For example,
                        // "12.5" in a numeric column becomes the double 12.5.
                        if(m_ColumnArr[ptArr.X].Format == null || "G" == m_ColumnArr[ptArr.X].Format.ToUpper())
                            objNewData = sText;
                        else
                        {
                            try { objNewData = Convert.ToDouble(sText); }
                            catch
                            {
                                try { objNewData = Convert.ToInt32(sText); }
                                catch { objNewData = sText; } 
                            }
                        }
                        m_ValueArr.SetValue(objNewData, ptArr.Y, ptArr.X);
                    }
                }

                // Focus goes back to the grid and the current cell is reset to the edited cell,
                // because the write-back may have moved it.
                editor.Visible = false;

                grdMain.Grid.Focus();
                grdMain.Col = ptTemp.X;
                grdMain.Row = ptTemp.Y;
            }
            catch { bError = true; }

            // Cleanup runs in its own try after the commit block, even when that block failed. It
            // hides and detaches both the current editor and the one remembered by EditBegin, then
            // re-sorts.
            try
            {
                m_bEditEndRuning = false;
                editor.Visible = false;
                editor.Parent = null;
                if(m_ctlEditorOld != null)
                {
                    m_ctlEditorOld.Visible = false;
                    m_ctlEditorOld.Parent = null;
                }

                editor = null;
                
                Resort();
                grdMain.Grid.Focus();
            }
            catch { bError = true; }

            // AfterRowEditEnd is raised only for a value that was actually stored. Cancelled edits
            // and invalid columns do not raise it.
            if(bCancel == false && objNewData != null && ptArr.Y >= 0 && ptArr.X >= 0)
                FireAfterRowEditEnd(ptArr.Y, ptArr.X, objNewData);


            if (Redraw == false)
                Redraw = bRedraw;

            return !bError;
        }

        /// <summary>
        /// Pastes the values held in m_arrClipBoardValues into the selected range, appending rows
        /// when the paste runs past the last row. It returns the number of rows appended, and
        /// iRowCountPasted receives the number of clipboard rows written. It returns 0 with nothing
        /// written when there is no data, the paste event is vetoed, there is no clipboard data,
        /// there is no start row, the clipboard is empty, or the user cancels a size prompt.
        /// </summary>
        protected int ClipBoardValuesToGridRows(int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd, bool bFireEvent, out int iRowCountPasted)
        {
            //fast exit
            iRowCountPasted = 0;
            if(m_ValueArr == null)
                return 0;

            if (bFireEvent && FireGridPaste(iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd) == false)
                return 0;

            // Redraw is restored and the grid refreshed in finally, which also covers the early
            // returns inside the try.
            bool bRedyaw = grdMain.Redraw;
            grdMain.Redraw = false;

            try
            {
                //get clipboard
                if(ClipBoardDataCheck() == false)
                    return 0;

                if(iRowSelStart < 0) 
                {
                    nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmGridCtlCellNotSpecify, nmMUI.nmMUISupport.nmGridCtlCopyDataErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return 0;
                }

                object[,] sValues = m_arrClipBoardValues;
                if(sValues == null || nmArrayHelper.Count(sValues, 0) == 0 || nmArrayHelper.Count(sValues, 1) == 0)
                    return 0;
                    

                //right
                if(iRowSelStart >= 0 && iRowSelEnd >= 0 && iColSelStart >= 0 && iColSelEnd >= 0)
                {
                    // When all four bounds are given, each pair is put in ascending order, so a
                    // selection dragged upward or leftward is handled the same way.
                    if(iRowSelStart > iRowSelEnd)
                    {
                        int iTemp = iRowSelEnd;
                        iRowSelEnd = iRowSelStart;
                        iRowSelStart = iTemp;
                    }

                    if(iColSelStart > iColSelEnd)
                    {
                        int iTemp = iColSelEnd;
                        iColSelEnd = iColSelStart;
                        iColSelStart = iTemp;
                    }
                }

                bool bH = this.m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;
                // A start at index 0 moves to 1 when index 0 is the fixed header line that
                // GridHeaderStyleReset creates for this header style and orientation.
                if(iRowSelStart == 0 && ((bH && ((int)m_HeaderStyle & 2) != 0) ||
                    (!bH && ((int)m_HeaderStyle & 1) != 0)))
                    iRowSelStart = 1;

                if(iColSelStart == 0 && ((bH && ((int)m_HeaderStyle & 1) != 0) ||
                    (!bH && ((int)m_HeaderStyle & 2) != 0)))
                    iColSelStart = 1;

                int iRowSelCount = iRowSelEnd - iRowSelStart + 1;
                int iColSelCount = iColSelEnd - iColSelStart + 1;

                int iClipRowCount = nmArrayHelper.Count(sValues, nmGridConst.ciArrDimRow);
                int iClipColCount = nmArrayHelper.Count(sValues, nmGridConst.ciArrDimCol);
                // The clipboard is wider than the selection. Yes trims it to the selection width,
                // No keeps it but clips it to the columns that exist from the start column on, and
                // any other answer aborts. For example, 5 clipboard columns, a 2-wide selection at
                // column 3 and ColCount 6 give 2 on Yes and 3 on No.
                if(iColSelCount < iClipColCount) {
                    DialogResult dlgRes = nmWinControls.nmMessageBox.Show(this, 
                        string.Format(nmMUI.nmMUISupport.nmGridCtlPasteNoCompatible, iClipColCount, iColSelCount, iColSelCount), 
                        nmMUI.nmMUISupport.nmGridCtlPasteCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if(dlgRes == DialogResult.Yes)
                        iClipColCount = iColSelCount;
                    else if(dlgRes == DialogResult.No) {
                            if(iClipColCount + iColSelStart > ColCount) 
                                iClipColCount = ColCount - iColSelStart;
                        }
                    else
                        return 0;
                }
                // The clipboard has more rows than the selection. Yes trims it to the selection,
                // No keeps every row (appending rows as needed), and any other answer aborts.
                if(iRowSelCount < iClipRowCount) {
                    DialogResult dlgRes = nmWinControls.nmMessageBox.Show(this, 
                        string.Format(nmMUI.nmMUISupport.nmGridCtlPasteMemoryLessRow, iClipRowCount, iRowSelCount, iRowSelCount), 
                        nmMUI.nmMUISupport.nmGridCtlPasteCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    if(dlgRes == DialogResult.Yes)
                        iClipRowCount = iRowSelCount;
                    else if(dlgRes != DialogResult.No)
                        return 0;
                }



                //rows count to add
                int iRowsToAdd = 0;

                // Counts the clipboard rows that fall at or past RowCount. For example, RowCount
                // 10, start row 8 and 4 rows give indices 8 to 11, so 2 rows are appended.
                for(int iY = 0; iY < iClipRowCount; iY++) {
                    if(iY + iRowSelStart >= RowCount)
                    {
                        iRowsToAdd ++;
                    }
                }

                //ухищрение для быстроты работы с гридом, нинужно при вводе 1 строки, а так 0
                if(iRowsToAdd > 0)
                {
                    // The missing rows are appended in a single call as an empty block as wide as
                    // ColCount.
                    object[,] objTempData = new object[iRowsToAdd, ColCount];
                    ValueArrAddRange(objTempData, false, false);
                }


                //edit
                for(int iY = 0; iY < iClipRowCount; iY++) 
                {
                    int iIndxYStart = iY + iRowSelStart;

                    for(int iX = 0; iX < iClipColCount; iX++) 
                    {
                        int iIndxXStart = iX + iColSelStart;

                        // Cells in read-only columns keep their old value; the matching clipboard
                        // values are skipped.
                        if(m_ColumnArr[iIndxXStart].ReadOnly)
                            continue;

                        try
                        {
                            // Values that convert to double are stored as numbers, and all others
                            // keep the clipboard object as it is.
                            m_ValueArr[iIndxYStart, iIndxXStart] = Convert.ToDouble(sValues[iY, iX]);
                        }
                        catch 
                        {
                            m_ValueArr[iIndxYStart, iIndxXStart] = sValues[iY, iX];
                        }
                    }
                }

                // The grid is rebuilt and re-sorted once after all cells are written, then a
                // collection is requested through nmThreadHlpr.GCCollect.
                InitGrid();
                Resort();

                nmThreadHlpr.GCCollect();

                iRowCountPasted = iClipRowCount;
                return iRowsToAdd;
            
            }finally {

                grdMain.Redraw = bRedyaw;
                grdMain.Refresh();
            }
        }

        /// <summary>
        /// Appends the given number of empty rows, each ColCount wide, through ValueArrAddRange;
        /// zero or a negative count does nothing.
        /// </summary>
        public void RowsAdd(int iRowsAddedCount)
        {
            if ( iRowsAddedCount > 0)
            {
                 object[,] objTempData = new object[iRowsAddedCount, ColCount];
                    ValueArrAddRange(objTempData, false, false);
            }
        }

        /// <summary>
        /// Copies row heights from another grid control's Grid through grdMain. A null control or a
        /// control without a Grid is ignored.
        /// </summary>
        public void ColumnHeightSynchronize(nmGridCtl GridFrom)
        {
            if(GridFrom == null || GridFrom.Grid == null)
                return;

            grdMain.SinhonizeRowsHeight(GridFrom.Grid);
        }

        /// <summary>
        /// Copy and cut share ValuesFromGrid; the only difference is the operation type, chosen by
        /// bIsCut.
        /// </summary>
        protected void ClipBoardValuesFromGrid(int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd, bool bIsCut, bool bFireEvent)
        {
            ValuesFromGrid(iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd, bIsCut ? ValuesFromGridOperationType.vfgCut : ValuesFromGridOperationType.vfgCopy, "", bFireEvent);
        }

        /// <summary>
        /// Builds tab-separated text for data rows iRowSelStart through iRowSelEnd and the
        /// column-array indexes in alIndexs, in list order. Null cells give empty fields, and every
        /// line, the last included, ends with CRLF. iBufCapacity only sets the builder's initial
        /// capacity.
        /// </summary>
        private string CopyValuesFromGrid(ArrayList alIndexs, int iRowSelStart, int iRowSelEnd, int iBufCapacity) 
        {
            //fill clipboard
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder(iBufCapacity);

            // The text follows the on-screen layout. In Vertical mode each data row is a line of
            // columns; in Horizontal mode each column is a line of rows. For example, in Vertical
            // mode rows 0 and 1 with columns [2,5] holding a, null and c, d give
            // "a\t\r\nc\td\r\n".
            if(m_HeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                for(int row = iRowSelStart; row <= iRowSelEnd; row ++) 
                {
                    for(int col = 0; col < alIndexs.Count; col ++) 
                    {
                        if(m_ValueArr[row, (int)alIndexs[col]] != null)
                        {
                            sBuilder.Append(m_ValueArr[row, (int)alIndexs[col]].ToString());
                        }
                        // Tabs go only between fields, so a line has one fewer tab than fields.
                        if(col + 1 != alIndexs.Count)
                        {
                            sBuilder.Append("\t");
                        }
                    }
                    sBuilder.Append("\r\n");
                }
            }
            else
            {
                for(int col = 0; col < alIndexs.Count; col ++) 
                {
                    for(int row = iRowSelStart; row <= iRowSelEnd; row ++) 
                    {
                        if(m_ValueArr[row, (int)alIndexs[col]] != null)
                        {
                            sBuilder.Append(m_ValueArr[row, (int)alIndexs[col]].ToString());
                        }
                        if(row != iRowSelEnd)
                        {
                            sBuilder.Append("\t");
                        }
                    }
                    sBuilder.Append("\r\n");
                }
            }
            return sBuilder.ToString();
        }

        /// <summary>
        /// Builds the same text as CopyValuesFromGrid and, at the same time, clears each copied
        /// non-null cell whose column is not ReadOnly. Read-only values are copied but kept. The
        /// grid is then rebuilt and re-sorted so the cleared cells show as empty.
        /// </summary>
        private string CutValuesFromGrid(ArrayList alIndexs, int iRowSelStart, int iRowSelEnd, int iBufCapacity)
        {
            //fill clipboard
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder(iBufCapacity);

            if(m_HeaderOrientation == nmGridHeaderOrientation.Vertical)
            {
                for(int row = iRowSelStart; row <= iRowSelEnd; row ++) 
                {
                    for(int col = 0; col < alIndexs.Count; col ++) 
                    {
                        if(m_ValueArr[row, (int)alIndexs[col]] != null)
                        {
                            sBuilder.Append(m_ValueArr[row, (int)alIndexs[col]].ToString());
                            // A cell is cleared only after its text has been appended, so the
                            // returned text still contains the removed value.
                            if(m_ColumnArr[(int)alIndexs[col]].ReadOnly == false)
                                m_ValueArr[row, (int)alIndexs[col]] = null;
                        }
                        if(col + 1 != alIndexs.Count)
                        {
                            sBuilder.Append("\t");
                        }
                    }
                    sBuilder.Append("\r\n");
                }
            }
            else
            {
                for(int col = 0; col < alIndexs.Count; col ++) 
                {
                    for(int row = iRowSelStart; row <= iRowSelEnd; row ++) 
                    {
                        if(m_ValueArr[row, (int)alIndexs[col]] != null)
                        {
                            sBuilder.Append(m_ValueArr[row, (int)alIndexs[col]].ToString());
                            if(m_ColumnArr[(int)alIndexs[col]].ReadOnly == false)
                                m_ValueArr[row, (int)alIndexs[col]] = null;
                        }
                        if(row != iRowSelEnd)
                        {
                            sBuilder.Append("\t");
                        }
                    }
                    sBuilder.Append("\r\n");
                }
            }
            InitGrid();
            Resort();
            return sBuilder.ToString();
        }
	}
}
