/*
 * Rebuilds the inner grid control and keeps the row/column value store and the visible grid in
 * step as rows are added, deleted, coloured or filled. It also converts between 2D arrays and
 * tab/newline text for clipboard exchange, and reorders columns by rewriting their GridIndex. The
 * values live in m_ValueArr and the column descriptions in m_ColumnArr. grdMain shows both, and
 * most operations edit one of them and then call GridUpdateView to redraw. ParamRangeCorrect is
 * the shared range gate: ColorTo and ValueToCells call it first and return false when it rejects
 * the range. Column lookups by grid position repair duplicate GridIndex values and retry when the
 * first search finds nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MSFlexGridLib;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmGrid
{
	public partial class nmGridCtl : System.Windows.Forms.UserControl
    {
        #region ReInitGrid
        /// <summary>
        /// Replaces grdMain with a fresh nmFastGridCtl. The old control's five colours are carried
        /// over, every other property is reset to fixed values, and the same set of event handlers
        /// is moved from the old instance to the new one.
        /// </summary>
        public void ReInitGrid()
        {
            // Each column editor is disposed before the array is dropped. Setting m_ColumnArr to
            // null makes later lookups such as ColArrIndexByGridIndexInternal rebuild it through
            // ColInfoArrayUpdate.
            if (m_ColumnArr != null)
            {
                foreach (nmGridColumnInfo gci in m_ColumnArr)
                {
                    if (gci.Editor != null)
                    {
                        gci.Editor.Dispose();
                        gci.Editor = null;
                    }
                }
                m_ColumnArr = null;
            }

            // Layout is suspended while the child control is swapped. It is resumed at the end
            // with ResumeLayout(false), which does not force an immediate layout pass.
            pnlMain.SuspendLayout();
            SuspendLayout();
            // This list of removed handlers matches the list attached to the new control further
            // down. Any handler added to one list must be added to the other, or the new grid is
            // wired differently from the old one.
            grdMain.Grid.MouseMoveEvent -= grdMain_Grid_MouseMoveEvent;
            grdMain.Grid.KeyDownEvent -= grdMain_Grid_KeyDownEvent;
            grdMain.Grid.Resize -= grdMain_Grid_Resize;
            grdMain.Grid.EnterCell -= grdMain_Grid_EnterCell;
            grdMain.Grid.KeyPressEvent -= grdMain_Grid_KeyPressEvent;
            grdMain.Grid.DblClick -= grdMain_Grid_DblClick;
            grdMain.Grid.MouseUpEvent -= grdMain_Grid_MouseUpEvent;
            grdMain.Grid.MouseDownEvent -= grdMain_Grid_MouseDownEvent;
            grdMain.hAfterMPntBeforeSlctPnt -= this.grdMain_AfterMPntBeforeSlctPnt;
            grdMain.hFastGridScrool -= this.grdMain_hFastGridScrool;
            grdMain.Resize -= this.grdMain_Resize;
            grdMain.hColumnResize -= this.grdMain_hColumnResize;
            grdMain.hFastGridCellEnter -= this.grdMain_hFastGridCellEnter;
            grdMain.hUpdateFalseHeader -= this.grdMain_hUpdateFalseHeader;
            grdMain.hQueryCurrentEditor -= this.grdMain_hQueryCurrentEditor;

            // The colours are read before Dispose because the old instance is discarded. They are
            // the only settings carried across; everything else below is set to a fixed value.
            Color cbc = grdMain.BackColor;
            Color cbcb = grdMain.BackColorBkg;
            Color cfc = grdMain.ForeColor;
            Color cfcb = grdMain.ForeColorFixed;
            Color cbcf = grdMain.BackColorFixed;

            // The old control is disposed and taken out of pnlGrd before the field points at the
            // new instance, so pnlGrd holds only one grid.
            grdMain.Dispose();
            pnlGrd.Controls.Remove(grdMain);
            grdMain = null;

            grdMain = new nmFastGridCtl();
            pnlGrd.Controls.Add(grdMain);

            grdMain.BackColor = cbc;
            grdMain.AllowUserResizing = AllowUserResizeSettings.flexResizeNone;
            grdMain.BackColorBkg = cbcb;
            grdMain.BackColorFixed = cbcf;
            grdMain.BorderStyle = BorderStyleSettings.flexBorderNone;
            grdMain.CellFontBold = false;
            grdMain.CellFontItalic = false;
            grdMain.CellFontName = "";
            grdMain.CellFontSize = 0F;
            grdMain.CellFontStrikeThrough = false;
            grdMain.CellFontUnderline = false;
            grdMain.Col = 0;
            // Cols and Rows start at zero, so the new grid is empty. RowAdd and GridUpdateView
            // grow it later.
            grdMain.Cols = 0;
            grdMain.ColSel = 0;
            grdMain.Dock = DockStyle.Fill;
            grdMain.FillStyle = FillStyleSettings.flexFillSingle;
            grdMain.FixedCols = 0;
            grdMain.FixedRows = 0;
            // ForeColorFixed and ForeColor are set from their saved color values.
            grdMain.ForeColorFixed = cfcb;
            grdMain.ForeColor = cfc;
            grdMain.GridLineWidth = 1;
            grdMain.LeftCol = 0;
            grdMain.Location = new System.Drawing.Point(0, 0);
            grdMain.MousePointer = MousePointerSettings.flexDefault;
            grdMain.Name = "grdMain";
            grdMain.Redraw = true;
            grdMain.Row = 0;
            grdMain.Rows = 0;
            grdMain.RowSel = 0;
            grdMain.Size = new Size(504, 368);
            grdMain.TabIndex = 0;
            grdMain.TopRow = 0;
            grdMain.WordWrap = false;

            // The same handlers removed from the old control are attached here, both on grdMain
            // itself and on its inner Grid.
            grdMain.hAfterMPntBeforeSlctPnt += this.grdMain_AfterMPntBeforeSlctPnt;
            grdMain.hFastGridScrool += this.grdMain_hFastGridScrool;
            grdMain.Resize += this.grdMain_Resize;
            grdMain.hColumnResize += this.grdMain_hColumnResize;
            grdMain.hFastGridCellEnter += this.grdMain_hFastGridCellEnter;
            grdMain.hUpdateFalseHeader += this.grdMain_hUpdateFalseHeader;
            grdMain.hQueryCurrentEditor += this.grdMain_hQueryCurrentEditor;
            grdMain.Grid.MouseMoveEvent += grdMain_Grid_MouseMoveEvent;
            grdMain.Grid.KeyDownEvent += grdMain_Grid_KeyDownEvent;
            grdMain.Grid.Resize += grdMain_Grid_Resize;
            grdMain.Grid.EnterCell += grdMain_Grid_EnterCell;
            grdMain.Grid.KeyPressEvent += grdMain_Grid_KeyPressEvent;
            grdMain.Grid.DblClick += grdMain_Grid_DblClick;
            grdMain.Grid.MouseUpEvent += grdMain_Grid_MouseUpEvent;
            grdMain.Grid.MouseDownEvent += grdMain_Grid_MouseDownEvent;

            pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

            // The grid receives this control's WindowProc as its MessageFilterFunc, assigned only
            // after the new grid is added and wired.
            grdMain.MessageFilterFunc = this.WindowProc;
        }
        #endregion ReInitGrid

        public void Clear()
        {
            // Forwards to the Clear overload with true.
            Clear(true);
        }

        /// <summary>
        /// Stores, for each column, the visible index that GridToVisibleColIndex derives from its
        /// GridIndex. m_ColumnArr must not be null here, because the loop has no null check.
        /// </summary>
        private void GenerateVisibleColIndexs()
        {
            foreach (nmGridColumnInfo gc in m_ColumnArr)
            {
                gc.VisibleGridIndex = GridToVisibleColIndex(gc.GridIndex);
            }
        }


        /// <summary>
        /// Normalises a row/column range given in value-array coordinates and returns false when
        /// nothing usable remains. It returns early with false when the grid has no rows or
        /// columns. The out finish indexes stay -1 until the range is computed.
        /// </summary>
        public bool ParamRangeCorrect(bool bForceFixed, ref int iRowStartIndex, ref int iRowCount,
            ref int iColStartIndex, ref int iColCount, out int iRowFinishIndex, out int iColFinishIndex)
        {
            iRowFinishIndex = iColFinishIndex = -1;

            if (grdMain.Cols <= 0 || grdMain.Rows <= 0)
                return false;

            int iArrRowCount = this.RowCount;
            int iArrColCount = this.ColCount;

            // A negative start means "from the beginning" and a negative count means "to the end".
            // For example, start -1 and count -1 over 8 array rows becomes start 0, count 8.
            if (iRowStartIndex < 0)
                iRowStartIndex = 0;
            if (iColStartIndex < 0)
                iColStartIndex = 0;
            if (iRowCount < 0)
                iRowCount = iArrRowCount - iRowStartIndex;
            if (iColCount < 0)
                iColCount = iArrColCount - iColStartIndex;
            // Unless bForceFixed is set, a range that begins inside the fixed rows or columns is
            // moved to the first non-fixed index and shortened by the overlap. Example: FixedRows
            // 1, start 0, count 3 becomes start 1, count 2. Start 0, count 1 becomes count 0, and
            // the method returns false. A count of 0 skips the shift.
            if (!bForceFixed)
            {
                if (iRowStartIndex < grdMain.Grid.FixedRows)
                {
                    if (iRowCount > 0)
                    {
                        iRowCount = iRowCount - (grdMain.Grid.FixedRows - iRowStartIndex);
                        iRowStartIndex = grdMain.Grid.FixedRows;

                        if (iRowCount <= 0)
                        {
                            return false;
                        }
                    }
                }
                if (iColStartIndex < grdMain.Grid.FixedCols)
                {
                    if (iColCount > 0)
                    {
                        iColCount = iColCount - (grdMain.Grid.FixedCols - iColStartIndex);
                        iColStartIndex = grdMain.Grid.FixedCols;

                        if (iColCount <= 0)
                        {
                            return false;
                        }
                    }
                }
            }
            // A start at or past the end of the value array is rejected before the range is
            // compared with the grid's size.
            if (iRowStartIndex >= iArrRowCount || iColStartIndex >= iArrColCount)
            {
                return false;
            }
            if (iRowCount < 0)
            {
                iRowCount = iArrRowCount - iRowStartIndex;
            }
            if (iColCount < 0)
            {
                iColCount = iArrColCount - iColStartIndex;
            }
            // In Horizontal orientation array rows appear as grid columns, so the row range is
            // checked against grdMain.Cols and the column range against grdMain.Rows. Vertical
            // orientation compares them directly.
            if (m_HeaderOrientation == nmGridHeaderOrientation.Horizontal)
            {
                if (iRowStartIndex + iRowCount > grdMain.Cols)
                {
                    // Clamp trace: grid columns 10, start 2, count 20 gives 2 + 20 > 10, so count
                    // becomes 10 - 2 - 1 = 7 and the finish index is 8.
                    iRowCount = grdMain.Cols - iRowStartIndex - 1;
                }
                if (iColStartIndex + iColCount > grdMain.Rows)
                {
                    iColCount = grdMain.Rows - iColStartIndex - 1;
                }
            }
            else
            {
                if (iRowStartIndex + iRowCount > grdMain.Rows)
                {
                    iRowCount = grdMain.Rows - iRowStartIndex - 1;
                }
                if (iColStartIndex + iColCount > grdMain.Cols)
                {
                    iColCount = grdMain.Cols - iColStartIndex - 1;
                }
            }
            // Finish indexes are inclusive: start 1 with count 2 gives finish 2.
            iRowFinishIndex = iRowStartIndex + iRowCount - 1;
            iColFinishIndex = iColStartIndex + iColCount - 1;

            // The range is accepted only when both starts and both finishes lie inside the value
            // array and both counts are positive.
            bool condCorrect = iRowStartIndex >= 0
                    && iRowStartIndex < iArrRowCount
                    && iColStartIndex >= 0
                    && iColStartIndex < iArrColCount
                    && iRowCount > 0
                    && iRowFinishIndex < iArrRowCount
                    && iColCount > 0
                    && iColFinishIndex < iArrColCount;

            return condCorrect;
        }

        /// <summary>
        /// Colours an array range in the grid after ParamRangeCorrect accepts it. For each array
        /// row x from the start to the finish, grdMain.ColorTo receives x, the finish row, and the
        /// column start and finish. It returns false without colouring when the range is rejected,
        /// and true otherwise.
        /// </summary>
        public bool ColorTo(int iArrRowStartIndex, int iArrRowCount, int iArrColStartIndex, int iArrColCount, Color clrBackColor, Color clrForeColor, bool bForceDrawFixed, bool bForceColAsCount = false)
        {
            int iRowFinishIndex = -1;
            int iColFinishIndex = -1;
            if (!ParamRangeCorrect(bForceDrawFixed, ref iArrRowStartIndex, ref iArrRowCount,
                ref iArrColStartIndex, ref iArrColCount, out iRowFinishIndex, out iColFinishIndex))
            {
                return false;
            }

            if (bForceColAsCount)
            {
                // With bForceColAsCount the column finish passed on is one past the corrected
                // range. Example: start 0, count 3 gives finish 2, which becomes 3.
                iColFinishIndex++;
            }

            for (int x = iArrRowStartIndex; x <= iRowFinishIndex; x++)
            {
                grdMain.ColorTo(x, iRowFinishIndex, iArrColStartIndex, iColFinishIndex, clrBackColor, clrForeColor);
            }

            return true;
        }

        /// <summary>
        /// Passes -1 for the column start and count, which ParamRangeCorrect widens to every
        /// column.
        /// </summary>
        public bool ColorToRows(int iRowStartIndex, int iRowCount, Color clrBackColor, Color clrForeColor, bool bForceDrawFixed)
        {
            return ColorTo(iRowStartIndex, iRowCount, -1, -1, clrBackColor, clrForeColor, bForceDrawFixed);
        }

        public bool ColorToCols(int iColStartIndex, int iColCount, Color clrBackColor, Color clrForeColor, bool bForceDrawFixed)
        {
            // Passes -1 for the row start and count, so every row of the given columns is
            // coloured.
            return ColorTo(-1, -1, iColStartIndex, iColCount, clrBackColor, clrForeColor, bForceDrawFixed);
        }

        public bool ColorToRow(int iRowIndex, Color clrBackColor, Color clrForeColor, bool bForceDrawFixed)
        {
            // Colours a single row by using a count of 1.
            return ColorToRows(iRowIndex, 1, clrBackColor, clrForeColor, bForceDrawFixed);
        }

        public bool ColorToCol(int iColIndex, Color clrBackColor, Color clrForeColor, bool bForceDrawFixed)
        {
            // Colours a single column by using a count of 1.
            return ColorToCols(iColIndex, 1, clrBackColor, clrForeColor, bForceDrawFixed);
        }

        public bool ColorToCell(int iRowIndex, int iColIndex, Color clrBackColor, Color clrForeColor, bool bForceDrawFixed)
        {
            // Colours one cell as a 1-by-1 range.
            return ColorTo(iRowIndex, 1, iColIndex, 1, clrBackColor, clrForeColor, bForceDrawFixed);
        }

        public bool ColorToAll(Color clrBackColor, Color clrForeColor, bool bForceDrawFixed)
        {
            // All four arguments are -1, so the whole value array is coloured, minus fixed rows
            // and columns unless bForceDrawFixed is true.
            return ColorTo(
                -1, -1, -1, -1,
                clrBackColor, clrForeColor,
                bForceDrawFixed);
        }

        public int RowAdd(object[] arrValues, bool bUpdateView, bool bScroll, bool bFireEvent)
        {
            // Same as the five-argument overload with bFireRowAdd false.
            return RowAdd(arrValues, bUpdateView, bScroll, bFireEvent, false);
        }

        /// <summary>
        /// Adds a row to the value array and grows the grid by one line, which is a grid column in
        /// Horizontal orientation. Either flag lets FireBeforeRowAdd cancel with -1 before anything
        /// changes. The cursor and scroll position are saved before the add and restored after the
        /// grid is resized.
        /// </summary>
        public int RowAdd(object[] arrValues, bool bUpdateView, bool bScroll, bool bFireEvent, bool bFireRowAdd)
        {
            if ((bFireEvent || bFireRowAdd) && !FireBeforeRowAdd())
                return -1;

            Point gp = GridCurPosGet();
            Point gsp = GridCurScrollPosGet();

            // RowAddInternal returns the new row's index, or a negative value on failure. On
            // failure the grid is left unchanged.
            int iResAdd = RowAddInternal(arrValues);
            if (iResAdd >= 0)
            {
                // Both branches grow the grid by one line. Only bUpdateView also redraws the
                // contents from m_ValueArr and m_ColumnArr and refreshes the false header.
                if (bUpdateView)
                {
                    if (m_HeaderOrientation == nmGridHeaderOrientation.Horizontal)
                        grdMain.Cols = grdMain.Cols + 1;
                    else
                        grdMain.Rows = grdMain.Rows + 1;

                    int arrColsLBound = m_ValueArr.GetLowerBound(ciArrDimCol);
                    int arrColsUBound = m_ValueArr.GetUpperBound(ciArrDimCol);
                    grdMain.GridUpdateView(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation);
                    UpdateFalseHeader();
                }
                else
                {
                    if (m_HeaderOrientation == nmGridHeaderOrientation.Horizontal)
                        grdMain.Cols = grdMain.Cols + 1;
                    else
                        grdMain.Rows = grdMain.Rows + 1;
                }

                GridCurPosSet(gp);
                GridCurScrollPosSet(gsp);

                // Scrolling keeps the current visible width and moves the last line into view.
                // Example: Cols 20, LeftCol 5, RightCol 12 gives width 7, so LeftCol becomes 13
                // and Col becomes 19.
                if (bScroll)
                {
                    if (m_HeaderOrientation == nmGridHeaderOrientation.Horizontal)
                    {
                        if (grdMain.Cols > 0)
                        {
                            int Col = grdMain.Cols - 1;

                            int colW = grdMain.RightCol - grdMain.LeftCol;
                            int LeftCol = grdMain.Cols - colW;
                            grdMain.LeftCol = LeftCol;
                            grdMain.Col = Col;
                        }
                    }
                    else
                    {
                        if (grdMain.Rows > 0)
                        {
                            int Row = grdMain.Rows - 1;

                            int rowH = grdMain.BottomRow - grdMain.TopRow;
                            int TopRow = grdMain.Rows - rowH;
                            grdMain.TopRow = TopRow;
                            grdMain.Row = Row;
                        }
                    }
                }
            }

            // The after-event depends only on bFireEvent, not on bFireRowAdd. It fires even when
            // the add failed, and receives the negative result in that case.
            if (bFireEvent)
                FireAfterRowAdd(iResAdd);

            return iResAdd;
        }

        public int RowAdd(object[] arrValues, bool bUpdateView)
        {
            // No scrolling and no events.
            return RowAdd(arrValues, bUpdateView, false, false);
        }

        public int RowAdd(object[] arrValues)
        {
            // Adds the values and redraws the grid.
            return RowAdd(arrValues, true);
        }

        public int RowAdd()
        {
            // Adds a row with null values and without a redraw; the grid still grows by one line.
            return RowAdd(null, false);
        }

        /// <summary>
        /// Deletes a row from the value array; with bFireEvent, FireBeforeRowDelete can cancel the
        /// delete. GridUpdateView and the after-event run whether or not RowDeleteInternal
        /// succeeded. The result is true only when RowDeleteInternal returned zero or more.
        /// </summary>
        public bool RowDelete(int iRowIndex, bool bFireEvent)
        {
            if (bFireEvent)
            {
                if (!FireBeforeRowDelete(iRowIndex))
                {
                    return false;
                }
            }

            int iRes = RowDeleteInternal(iRowIndex);

            GridUpdateView();

            if (bFireEvent)
                FireAfterRowDelete();

            return iRes >= 0;
        }

        public bool RowDelete(int iRowIndex)
        {
            // Deletes without firing events.
            return RowDelete(iRowIndex, false);
        }

        /// <summary>
        /// Convert row data to one dimension array.
        /// </summary>
        /// <param name="iRowIndex">Zero based index row in value array from which data to convert.</param>
        /// <returns>One dimension array representing row data from row with passed index.</returns>
        public object[] RowToArray(int iRowIndex)
        {
            // Returns null when there is no value array or the row is out of bounds. Otherwise it
            // copies ColCount values starting at column 0.
            if (m_ValueArr == null)
                return null;
            if (!nmArrayHelper.CheckBounds( m_ValueArr, ciArrDimRow, iRowIndex))
                return null;
            object[] arrRes = new object[ColCount];
            for (int i = 0; i < arrRes.Length; i++)
            {
                arrRes[i] = m_ValueArr[iRowIndex, i];
            }
            return arrRes;
        }

        /// <summary>
        /// Write row data from one dimension array to grid inner value array.
        /// </summary>
        /// <param name="iRowIndex">Zero based index row to write.</param>
        /// <param name="iColStart">Zero based index column from which writing operation will start.</param>
        /// <param name="arrValues">Array represents row data.</param>
        /// <returns>Column count of writen data.</returns>
        public int RowFromArray(int iRowIndex, int iColStart, object[] arrValues)
        {
            // Writes only to the value array; the grid is not redrawn. A negative iColStart is
            // treated as 0.
            if (m_ValueArr == null || arrValues == null)
                return -1;
            if (!nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimRow, iRowIndex))
                return -1;


            if (iColStart < 0)
                iColStart = 0;

            if (!nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimCol, iColStart))
                return -1;

            // The whole input must fit. Example: with ColCount 5 and iColStart 3, two values are
            // written to columns 3 and 4 and 2 is returned. Three values return -1 and nothing is
            // written.
            if (iColStart + arrValues.Length > ColCount)
                return -1;

            for (int i = iColStart; i < iColStart + arrValues.Length; i++)
            {
                m_ValueArr[iRowIndex, i] = arrValues[i - iColStart];
            }

            return arrValues.Length;
        }


        /// <summary>
        /// Setting val to value array cells.
        /// </summary>
        /// <param name="iRowStartIndex"></param>
        /// <param name="iRowCount"></param>
        /// <param name="iColStartIndex"></param>
        /// <param name="iColCount"></param>
        /// <param name="objVal"></param>
        /// <returns>False if error. But negative index is acceptable</returns>
        public bool ValueToCells(
            int iRowStartIndex, int iRowCount,
            int iColStartIndex, int iColCount,
            bool bForceResetFixed, object objVal, bool bUpdateView)
        {
            // Fills every cell of the corrected range with the same object, then optionally
            // redraws. The grid cursor is kept across the redraw.
            int iRowFinishIndex = -1;
            int iColFinishIndex = -1;
            if (!ParamRangeCorrect(
                bForceResetFixed, ref iRowStartIndex, ref iRowCount,
                ref iColStartIndex, ref iColCount, out iRowFinishIndex, out iColFinishIndex))
                return false;

            // X holds the grid column and Y the grid row. They are restored only when
            // non-negative.
            Point pGrd = new Point(grdMain.Col, grdMain.Row);

            for (int i = iRowStartIndex; i <= iRowFinishIndex; i++)
            {
                for (int j = iColStartIndex; j <= iColFinishIndex; j++)
                {
                    m_ValueArr[i, j] = objVal;
                }
            }

            if (bUpdateView)
                GridUpdateView();

            if (pGrd.Y >= 0)
                grdMain.Row = pGrd.Y;
            if (pGrd.X >= 0)
                grdMain.Col = pGrd.X;
            return true;
        }

        public bool ValueToCells(
            int iRowStartIndex, int iRowCount,
            int iColStartIndex, int iColCount,
            bool bForceResetFixed, object objVal)
        {
            // This overload always redraws, and so do the four-argument ValueToRows/ValueToCols
            // and the three-argument ValueToRow/ValueToCol/ValueToCell overloads that call it.
            return ValueToCells(
                iRowStartIndex, iRowCount,
                iColStartIndex, iColCount,
                bForceResetFixed, objVal, true);
        }

        public bool ValueToRows(
            int iRowStartIndex, int iRowCount,
            bool bForceResetFixed, object objVal, bool bUpdateView)
        {
            // The column start and count of -1 widen the fill to every column of the given rows.
            return ValueToCells(
                iRowStartIndex, iRowCount,
                -1, -1,
                bForceResetFixed, objVal, bUpdateView);
        }

        public bool ValueToRows(
           int iRowStartIndex, int iRowCount,
           bool bForceResetFixed, object objVal)
        {
            return ValueToCells(
                iRowStartIndex, iRowCount,
                -1, -1,
                bForceResetFixed, objVal);
        }

        public bool ValueToCols(
            int iColStartIndex, int iColCount,
            bool bForceResetFixed, object objVal, bool bUpdateView)
        {
            // The row start and count of -1 widen the fill to every row of the given columns.
            return ValueToCells(
                   -1, -1,
                   iColStartIndex, iColCount,
                   bForceResetFixed, objVal, bUpdateView);
        }

        public bool ValueToCols(
           int iColStartIndex, int iColCount,
           bool bForceResetFixed, object objVal)
        {
            return ValueToCells(
                   -1, -1,
                   iColStartIndex, iColCount,
                   bForceResetFixed, objVal);
        }

        public bool ValueToRow(
            int iRowStartIndex, bool bForceResetFixed,
            object objVal, bool bUpdateView)
        {
            // A single row is a row range with count 1.
            return ValueToRows(iRowStartIndex, 1, bForceResetFixed, objVal, bUpdateView);
        }

        public bool ValueToRow(
           int iRowStartIndex, bool bForceResetFixed,
           object objVal)
        {
            return ValueToRows(iRowStartIndex, 1, bForceResetFixed, objVal);
        }

        public bool ValueToCol(
            int iColStartIndex, bool bForceResetFixed,
            object objVal, bool bUpdateView)
        {
            // A single column is a column range with count 1.
            return ValueToCols(iColStartIndex, 1, bForceResetFixed, objVal, bUpdateView);
        }

        public bool ValueToCol(
           int iColIndex, bool bForceResetFixed,
           object objVal)
        {
            return ValueToCols(iColIndex, 1, bForceResetFixed, objVal);
        }

        public bool ValueToCell(
            int iRowIndex, int iColIndex, bool bForceResetFixed,
            object objVal, bool bUpdateView)
        {
            // A single cell is a 1-by-1 range.
            return ValueToCells(iRowIndex, 1, iColIndex, 1, bForceResetFixed, objVal, bUpdateView);
        }

        public bool ValueToCell(
            int iRowIndex, int iColIndex, bool bForceResetFixed,
            object objVal)
        {
            return ValueToCells(iRowIndex, 1, iColIndex, 1, bForceResetFixed, objVal);
        }


        public int GridGetLineWidth()
        {
            return grdMain.GridLineWidth;
        }

        /// <summary>
        /// Reads the clipboard as text through nmClipboardPatch, asking for the string format
        /// through the Type of an empty string. Any exception, including a failed cast, ends in a
        /// null result.
        /// </summary>
        public static string ClipBoardGetString()
        {
            try
            {
                IDataObject ido = nmClipboardPatch.GetDataObject();

                string sFrmt = "";
                Type tpStr = sFrmt.GetType();

                string strData = (string)ido.GetData(tpStr);
                return strData;
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Parses tab-separated text into a 2D array. Null or empty input returns a one-cell array
        /// that holds the input itself, not null.
        /// </summary>
        public static object[,] ArrayObjFromString(string sData)
        {
            if (sData == null || sData.Length <= 0)
                return new object[,] { { sData } } ;

            // Split breaks the text at every '\r' and every '\n' separately, so "\r\n" leaves an
            // empty piece. Empty pieces are skipped when rows are counted and filled. Example:
            // "a\tb\r\nc\td\r\n" yields 2 rows.
            string[] arrRows = sData.Split("\r\n".ToCharArray());
            int iRowsCount = 0;
            string[] arrCols = null;
            int iColsCount;

            for (int i = 0; i < arrRows.Length; i++)
            {
                if (arrRows[i] != null && arrRows[i].Length > 0)
                    iRowsCount++;
            }
            if (iRowsCount < 1)
                return null;

            // The column count comes from the first piece, even if that piece is empty. A later
            // row with more tab fields than that overruns the array, and the outer catch returns
            // null.
            arrCols = arrRows[0].Split("\t".ToCharArray());
            iColsCount = arrCols.Length;
            if (iColsCount < 1)
                return null;

            object[,] res = new object[iRowsCount, iColsCount];
            try
            {
                iRowsCount = iColsCount = 0;
                for (int i = 0; i < arrRows.Length; i++)
                {
                    if (arrRows[i] != null && arrRows[i].Length > 0)
                    {
                        arrCols = arrRows[i].Split("\t".ToCharArray());
                        for (int j = 0; j < arrCols.Length; j++)
                        {
                            try
                            {
                                // Each cell is converted to int first, then double, then DateTime,
                                // and otherwise kept as the raw string. These Convert calls use
                                // the current culture. Example: "12" becomes int 12 and "abc"
                                // stays a string.
                                res[iRowsCount, j] = Convert.ToInt32(arrCols[j]);
                            }
                            catch
                            {
                                try
                                {
                                    res[iRowsCount, j] = Convert.ToDouble(arrCols[j]);
                                }
                                catch
                                {
                                    try
                                    {
                                        res[iRowsCount, j] = Convert.ToDateTime(arrCols[j]);
                                    }
                                    catch
                                    {
                                        res[iRowsCount, j] = arrCols[j];
                                    }
                                }
                            }
                        }
                        iRowsCount++;
                    }
                }
            }
            catch
            {
                res = null;
            }
            return res;
        }

        /// <summary>
        /// Parses text the same way as ArrayObjFromString, with the same row and column rules, but
        /// keeps every cell as a string with no conversion.
        /// </summary>
        public static string[,] ArrayFromString(string sData)
        {
            if (sData == null || sData.Length <= 0)
                return new string[,] { { sData } };

            string[] arrRows = sData.Split("\r\n".ToCharArray());
            int iRowsCount = 0;
            string[] arrCols = null;
            int iColsCount;

            for (int i = 0; i < arrRows.Length; i++)
            {
                if (arrRows[i] != null && arrRows[i].Length > 0)
                    iRowsCount++;
            }
            if (iRowsCount < 1)
                return null;

            arrCols = arrRows[0].Split("\t".ToCharArray());
            iColsCount = arrCols.Length;
            if (iColsCount < 1)
                return null;

            string[,] res = new string[iRowsCount, iColsCount];
            try
            {
                iRowsCount = iColsCount = 0;
                for (int i = 0; i < arrRows.Length; i++)
                {
                    if (arrRows[i] != null && arrRows[i].Length > 0)
                    {
                        arrCols = arrRows[i].Split("\t".ToCharArray());
                        for (int j = 0; j < arrCols.Length; j++)
                        {
                            res[iRowsCount, j] = arrCols[j];
                        }
                        iRowsCount++;
                    }
                }
            }
            catch
            {
                res = null;
            }
            return res;
        }

        public static object[,] ClipBoardGetArray()
        {
            // Parses whatever text the clipboard holds; a null clipboard string becomes a one-cell
            // array holding null.
            return ArrayObjFromString(ClipBoardGetString());
        }

        public static void ClipBoardSetString(string s)
        {
            // Null becomes an empty string so a text entry is always placed.
            // DataObject.SetData(object) stores the data under the format of its type, here text.
            if (s == null)
                s = "";

            DataObject d = new DataObject();
            d.SetData(s);
            nmClipboardPatch.SetDataObject(d);
        }

        /// <summary>
        /// Builds tab-separated text for a sub-range: tabs between cells, "\r\n" between rows, and
        /// nothing after the last row. The range is not checked against the array's bounds, so
        /// callers must keep it inside the array.
        /// </summary>
        public static string ArrayToString(object[,] arrValues, int iRowStart, int iRowCount, int iColStart, int iColCount)
        {
            if (arrValues == null)
                return null;
            System.Text.StringBuilder sReport = new System.Text.StringBuilder();
            int iArrRowCount = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimRow);
            int iArrColCount = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimCol);

            if (iArrRowCount <= 0 || iArrColCount <= 0)
                return null;

            for (int i = iRowStart; i < iRowStart + iRowCount; i++)
            {
                for (int j = iColStart; j < iColStart + iColCount; j++)
                {
                    object objVal = arrValues[i, j];
                    // A null cell adds no text but its tab separator is still written. Tabs inside
                    // strings become spaces so a cell cannot split when parsed back. Example: rows
                    // {1, "a\tb"} and {null, 2} give "1\ta b\r\n\t2".
                    if (objVal != null)
                    {
                        if (objVal is string)
                        {
                            objVal = ((string)objVal).Replace("\t", " ");
                        }
                        sReport.Append(objVal);
                    }
                    if (j < iColStart + iColCount - 1)
                        sReport.Append('\t');
                }
                if (i < iRowStart + iRowCount - 1)
                    sReport.Append("\r\n");
            }
            return sReport.ToString();
        }

        /// <summary>
        /// Formats every row and column, or returns null when either count is not positive.
        /// </summary>
        public static string ArrayToString(object[,] arrValues)
        {
            if (arrValues == null)
                return null;
            int iArrRowCount = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimRow);
            int iArrColCount = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimCol);
            if (iArrRowCount <= 0 || iArrColCount <= 0)
                return null;
            return ArrayToString(arrValues, 0, iArrRowCount, 0, iArrColCount);
        }

        /// <summary>
        /// Formats a block of whole rows; it returns null for a non-positive row count.
        /// </summary>
        public static string ArrayToString(object[,] arrValues, int iRowStart, int iRowCount)
        {
            if (arrValues == null)
                return null;
            int iArrColCount = nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimCol);
            if (iRowCount <= 0 || iArrColCount <= 0)
                return null;
            return ArrayToString(arrValues, iRowStart, iRowCount, 0, iArrColCount);
        }

        public static void ClipBoardSetArray(string[,] arrValues)
        {
            // A string[,] can be passed as object[,] through array covariance, so no element copy
            // is made.
            object[,] arrValuesCopy = arrValues;
            ClipBoardSetString(ArrayToString(arrValuesCopy));
        }

        /// <summary>
        /// FireGridClipBoardDataCheck can set bProceed through the ref argument. When it returns
        /// false, the standard parse check decides; otherwise bProceed, which defaults to true, is
        /// the answer.
        /// </summary>
        public bool ClipBoardDataCheck()
        {
            bool bProceed = true;

            if (FireGridClipBoardDataCheck(ref bProceed) == false)
                return ClipBoardDataCheckStandartPub();
            else
                return bProceed;
        }

        /// <summary>
        /// Only tests whether text is present, without parsing it. It has no try/catch, unlike
        /// ClipBoardGetString.
        /// </summary>
        public static bool ClipBoardDataCheckSimple()
        {
            IDataObject ido = nmClipboardPatch.GetDataObject();

            string sFrmt = "";
            Type tpStr = sFrmt.GetType();

            bool bHasString = ido.GetDataPresent(tpStr);
            return bHasString;
        }

        /// <summary>
        /// Stores the parsed clipboard array in m_arrClipBoardValues, even when it is null. An
        /// empty or missing string still parses to a one-cell array, so the null test alone does
        /// not reject it; the counts decide.
        /// </summary>
        private bool ClipBoardDataCheckStandartPub()
        {
            m_arrClipBoardValues = ClipBoardGetArray();
            if (m_arrClipBoardValues == null)
                return false;

            int iRowCount = nmArrayHelper.Count(m_arrClipBoardValues, nmGridConst.ciArrDimRow);
            int iColCount = nmArrayHelper.Count(m_arrClipBoardValues, nmGridConst.ciArrDimCol);

            if (iRowCount == 0 || iColCount == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Static form of the standard check that also reports the parsed row and column counts.
        /// Both counts stay 0 when parsing returns null.
        /// </summary>
        public static bool ClipBoardDataCheckStandart(out int iArrRowCount, out int iArrColCount)
        {
            iArrRowCount = iArrColCount = 0;
            object[,] arrClipBoardValues = ClipBoardGetArray();
            if (arrClipBoardValues == null)
                return false;

            iArrRowCount = nmArrayHelper.Count(arrClipBoardValues, nmGridConst.ciArrDimRow);
            iArrColCount = nmArrayHelper.Count(arrClipBoardValues, nmGridConst.ciArrDimCol);

            if (iArrRowCount == 0 || iArrColCount == 0)
                return false;

            return true;
        }

        #region Editor
        /// <summary>
        /// Creates a multiline, borderless TextBox styled with the grid's font and colours. Editors
        /// stored on columns are disposed in ReInitGrid.
        /// </summary>
        public Control CreateDefaultEditor()
        {
            TextBox tbEdit = new TextBox();

            tbEdit.Multiline = true;

            tbEdit.Font = GridFont;
            tbEdit.BackColor = this.GridBackColor;
            tbEdit.ForeColor = this.GridForeColor;
            tbEdit.BorderStyle = BorderStyle.None;

            return tbEdit;
        }
        #endregion

        /// <summary>
        /// Puts the cursor on the first non-fixed cell and extends the selection to the last row
        /// and column. Example: FixedRows 1 and Rows 10 give Row 1 and RowSel 9.
        /// </summary>
        public void MenuGridSelectAll()
        {
            grdMain.Col = grdMain.FixedCols > 0 ? grdMain.FixedCols : 0;
            grdMain.Row = grdMain.FixedRows > 0 ? grdMain.FixedRows : 0;
            grdMain.ColSel = grdMain.Cols - 1;
            grdMain.RowSel = grdMain.Rows - 1;
        }

        /// <summary>
        /// Linear search that returns the position in m_ColumnArr of the first column whose
        /// GridIndex matches, or -1. A missing array is rebuilt once through ColInfoArrayUpdate
        /// before searching.
        /// </summary>
        protected int ColArrIndexByGridIndexInternal(int iRealGridColIndex)
        {
            if (m_ColumnArr == null)
            {
                ColInfoArrayUpdate();
            }
            if (m_ColumnArr == null)
                return -1;
            for (int ci = 0; ci < m_ColumnArr.Length; ci++)
            {
                if (iRealGridColIndex == m_ColumnArr[ci].GridIndex)
                {
                    return ci;
                }
            }
            return -1;
        }

        /// <summary>
        /// When the first search fails, the GridIndex values are repaired, the grid is redrawn and
        /// the search is run once more.
        /// </summary>
        protected int ColArrIndexByGridIndex(int iRealGridColIndex)
        {
            int iRes = ColArrIndexByGridIndexInternal(iRealGridColIndex);
            if (iRes >= 0)
                return iRes;

            // PATCH
            this.CorrectGridIndexes_PATCH(true);

            return ColArrIndexByGridIndexInternal(iRealGridColIndex);
        }

        /// <summary>
        /// Patch for repairing GridIndexes for column array.
        /// Correcting wrong and duplicated indexes.
        /// </summary>
        private void CorrectGridIndexes_PATCH(bool updateGrid)
        {
            // Any exception from the redraw after the repair is swallowed; the repaired indexes
            // are kept either way.
            CorrectGridIndexes_PATCH(m_ColumnArr);
            if (updateGrid)
            {
                try
                {
                    this.GridUpdateView();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Patch for repairing GridIndexes for column array.
        /// Correcting wrong and duplicated indexes.
        /// </summary>
        /// <returns>If correct indexes already - returns false.</returns>
        public static bool CorrectGridIndexes_PATCH(nmGridColumnInfo[] columnArr)
        {
            // Out-of-range GridIndex values are first clamped into 0 to Length-1, and this
            // clamping is kept even when false is returned. Columns are then grouped by GridIndex.
            // For each shared index, the second and later columns move to the lowest unused
            // indexes.
            if (columnArr == null || columnArr.Length == 0)
                return false;
            foreach (nmGridColumnInfo gci in columnArr)
            {
                if (gci.GridIndex >= columnArr.Length)
                    gci.GridIndex = columnArr.Length - 1;
                else if (gci.GridIndex < 0)
                    gci.GridIndex = 0;
            }
            List<List<int>> gridIndAr = new List<List<int>>();
            // Adding an array of Length nulls gives one empty slot for each possible GridIndex, so
            // the slots can be indexed directly.
            gridIndAr.AddRange(new List<int>[columnArr.Length]);
            for (int i = 0; i < columnArr.Length; i++)
            {
                nmGridColumnInfo colInfo = columnArr[i];
                List<int> c = gridIndAr[colInfo.GridIndex];
                if (c == null)
                    gridIndAr[colInfo.GridIndex] = c = new List<int>();
                c.Add(i);
            }

            List<int> zeroGridInd = new List<int>();
            List<int> multipleGridInd = new List<int>();

            int zeroGridIndCount = 0;
            int multipleGridIndCount = 0;

            for (int i = 0; i < gridIndAr.Count; i++)
            {
                List<int> c = gridIndAr[i];
                if (c == null || c.Count == 0)
                {
                    zeroGridInd.Add(i);
                    zeroGridIndCount++;
                }
                else if (c.Count > 1)
                {
                    multipleGridInd.Add(i);
                    multipleGridIndCount += c.Count - 1;
                }
            }
            // With n columns in n slots, no empty slot means every slot holds exactly one column,
            // so there are no duplicates to fix.
            if (zeroGridIndCount == 0)
                return false;
            for (int i = 0; i < multipleGridInd.Count; i++)
            {
                int gridInd = multipleGridInd[i];
                List<int> ac = gridIndAr[gridInd];
                // Example: GridIndex {0, 0, 5, 1} over four columns clamps to {0, 0, 3, 1}. Slot 2
                // is empty, so column 1 gets 2, giving {0, 2, 3, 1}.
                for (int j = 1; j < ac.Count; j++)
                {
                    if (zeroGridInd.Count == 0)
                        break;
                    int newGridInd = zeroGridInd[0];
                    zeroGridInd.RemoveAt(0);
                    int colArrInd = ac[j];
                    columnArr[colArrInd].GridIndex = newGridInd;
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the column shown at grid position iColIndexOld to iColIndexNew and shifts the
        /// columns between them by one. Every column whose GridIndex changes gets Default set to
        /// false. It returns -1 when either index lies outside the column array or no column holds
        /// the old position.
        /// </summary>
        public int MoveColumn(int iColIndexOld, int iColIndexNew)
        {
            ColInfoArrayUpdate();

            if (m_ColumnArr == null)
                return -1;
            int iLen = m_ColumnArr.Length;

            if (iLen <= 0)
                return -1;
            if (iColIndexOld >= iLen || iColIndexOld < 0)
                return -1;
            if (iColIndexNew >= iLen || iColIndexNew < 0)
                return -1;

            int iColIndex = ColArrIndexByGridIndex(iColIndexOld);
            if (iColIndex < 0)
                return -1;

            m_ColumnArr[iColIndex].Default = false;
            m_ColumnArr[iColIndex].GridIndex = iColIndexNew;

            for (int i = 0; i < iLen; i++)
            {
                if (iColIndex != i)
                {
                    // Moving right, from 1 to 3, turns positions 2 and 3 into 1 and 2. Moving
                    // left, from 3 to 1, turns positions 1 and 2 into 2 and 3. When old equals
                    // new, no other column is shifted.
                    if (iColIndexNew > iColIndexOld)
                    {
                        if (m_ColumnArr[i].GridIndex > iColIndexOld &&
                            m_ColumnArr[i].GridIndex <= iColIndexNew)
                        {
                            m_ColumnArr[i].GridIndex = m_ColumnArr[i].GridIndex - 1;
                            m_ColumnArr[i].Default = false;
                        }
                    }
                    else
                    {
                        if (m_ColumnArr[i].GridIndex >= iColIndexNew &&
                            m_ColumnArr[i].GridIndex < iColIndexOld)
                        {
                            m_ColumnArr[i].GridIndex = m_ColumnArr[i].GridIndex + 1;
                            m_ColumnArr[i].Default = false;
                        }
                    }
                }
            }

            // The grid is redrawn from the reordered array before its column index list and scroll
            // bars are rebuilt from that array.
            grdMain.GridUpdateView(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation);
            grdMain.InitListColIndexs(ref m_ColumnArr);

            grdMain.InitGridScrollBars(ref m_ColumnArr);
            return iColIndexNew;
        }
    }
}
