/*
 * Exposes the control's public events through private delegate fields, and adds printing,
 * auto-sizing, hit-testing and selection helpers that work over the value array m_ValueArr, the
 * column definitions m_ColumnArr and the inner grid grdMain. Each event's add/remove accessor
 * forwards to its field, and a Fire method invokes the field only when someone has subscribed.
 * Most Before* Fire methods return the subscriber's bool and default to true, so the action goes
 * ahead when nobody listens. PrintRow calls itself once in measure-only mode to settle a row's
 * height before drawing it, and it shares arrHeights and arrWidth with the caller across rows and
 * pages. The auto-size methods measure cell text, store the new sizes, then call
 * FireColumnInfoChange and Resort, and restore selection and scroll position. Throughout, header
 * orientation decides whether a grid row maps to an array row or to an array column.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using nmShared;
using nmSharedConst;


namespace nmGrid
{
	public partial class nmGridCtl : System.Windows.Forms.UserControl
	{
		#region members

		#region EventDeclarations
		/// <summary>
		/// Backing delegate fields for the public events declared below; the add/remove accessors
		/// change only these fields, and the Fire methods test them for null before invoking.
		/// </summary>
		private event nmEventHandlerBeforeRowAdd				hBeforeRowAdd					;
		private event nmEventHandlerAfterRowAdd					hAfterRowAdd					;
		private event nmEventHandlerBeforeRowDelete				hBeforeRowDelete				;
		private event nmEventHandlerAfterRowDelete				hAfterRowDelete					;
		private event nmEventHandlerBeforeRowEditBegin			hBeforeRowEditBegin				;
		private event nmEventHandlerBeforeRowEditEnd			hBeforeRowEditEnd				;
		private event nmEventHandlerAfterRowEditEnd				hAfterRowEditEnd				;
		private event nmEventHandlerCellEnter					hCellEnter						;
		private event nmEventHandlerColumnResize				hColumnResize					;
		private event nmEventHandlerRowResize					hRowResize						;
		private event nmEventHandlerGridCopy					hGridCopy						;
		private event nmEventHandlerGridPaste					hGridPaste						;
		private event nmEventHandlerGridClipBoardDataCheck		hGridClipBoardDataCheck			;
		private event ScrollEventHandler						hScrollEvent					;
		private event nmEventHandlerBeforeSort					hBeforeSort						;
		private event nmEventHandlerAfterSort					hAfterSort						;
		private event nmEventHandlerGridUpdateViewFinished		hGridUpdateViewFinished			;
        private event nmEventHandlerColumnInfoChange            hColumnInfoChange               ;
        private event nmEventHandlerBeforeGridScroll            hBeforeGridScroll               ;
        private event nmEventHandlerAfterGridScroll             hAfterGridScroll                ;
		private event nmEventHandlerBeforeHeaderOrientation		hBeforeHeaderOrientation		;
		private event nmEventHandlerAfterHeaderOrientation		hAfterHeaderOrientation			;
		private event nmEventHandlerRowsDelete					hRowsDelete					    ;
		private event nmEventHandlerRowsDeleteIsEnabled			hRowsDeleteIsEnabled			;
        #endregion

#endregion members
		
		// ****************************************************************************
		/// <summary>
		/// Methode, welche nmGridCtrl für StringPrinting benötigt.
		/// </summary> 
		public float PrintRow(RectangleF rfPageBounds, PrintPageEventArgs e, bool bOnlySize, int iFromRow, int iFromCol,
			out int iNextPageCol, bool bPrintFixedCol, ref float fTableWidht, DrawCellBound dcb, float fCurHeight,
			float fMaxHeight, float[] arrHeights, float[] arrWidth)
		{
			Graphics g = e.Graphics;
			// By default the next page resumes where this call started; it is overwritten only
			// when a column or the fixed column does not fit on the page.
			iNextPageCol = iFromCol;

			// Without stored row heights, or with iFromRow past them, nothing is printed and a
			// height of 0 is returned to the caller.
			if (this.grdMain.m_iArrRowHeight == null || this.grdMain.m_iArrRowHeight.Length <= iFromRow)
			{
				return 0;
			}

			// In vertical orientation m_ValueArr is read as [row, arrayCol] and column definitions
			// come from the array column; otherwise it is read as [arrayCol, row] and the
			// definition comes from iFromRow.
			bool bHeaderOrientationVertical = (this.m_HeaderOrientation == nmGridHeaderOrientation.Vertical);
			ArrayList alPrintedColIndexs = this.m_alPrintedColIndexs;
			float fLeft = rfPageBounds.X;
			float fTop = rfPageBounds.Y;

			// Converts the stored height with the print DPI as value × DpiY / 1440 / 100, where 72
			// × 20 = 1440 twips per inch; e.g. 1440 at DpiY 600 gives 1440 × 600 / 1440 / 100 = 6.
			float fRowH = this.grdMain.m_iArrRowHeight[iFromRow] * this.m_gPrint.DpiY / (72 * 20) / 100f;

			if(bOnlySize == false)
			{
				// The drawing pass first runs a measure-only pass over the same columns, which
				// grows the height to the tallest wrapped cell text. Every cell is then drawn with
				// that final height instead of the stored one. The measuring pass also sets
				// iNextPageCol and fTableWidht, and the drawing pass sets them again.
				fRowH = Math.Max(fRowH, this.PrintRow(rfPageBounds, e, true, iFromRow, iFromCol, out iNextPageCol, bPrintFixedCol, ref fTableWidht, dcb, fCurHeight, fMaxHeight, arrHeights, arrWidth));
			}

			// arrHeights keeps the tallest height ever found for this row, so pages that print
			// other column ranges of the same row use one height; e.g. stored 14 and now 10 gives
			// 14.
			if (arrHeights[iFromRow] > fRowH)// if last cell was higher save Height !
				fRowH = arrHeights[iFromRow];
			else
				arrHeights[iFromRow] = fRowH;

			// The following row's stored height, converted the same way, or 0 when iFromRow is the
			// last row; it is used only to detect the last line on the page.
			float fNextRowHeight = (this.grdMain.m_iArrRowHeight.Length > iFromRow + 1) ? this.grdMain.m_iArrRowHeight[iFromRow + 1] * this.m_gPrint.DpiY / (72 * 20) / 100f : 0;

			// last Line on Page
			bool bLastLine = ((fCurHeight + fRowH + fNextRowHeight) > fMaxHeight);

			// 1. Column:
			if(bPrintFixedCol)
			{
				// The fixed column always uses definition 0 and array index 0 in the non-row
				// dimension, whatever the orientation.
				nmGridColumnInfo gci = this.m_ColumnArr[0];
				SolidBrush Brush1 = new SolidBrush(gci.ForeColor);
				string sData = "";
				
				float fWidth;
				
				try
				{
					bool bIsNumericType = false;
					// Only Double marks the value as numeric; the other cases fall through
					// unchanged.
					TypeCode tc = bHeaderOrientationVertical ? System.Convert.GetTypeCode(this.m_ValueArr[iFromRow, 0]) : System.Convert.GetTypeCode(this.m_ValueArr[0, iFromRow]);
					switch(tc)
					{
					case TypeCode.Double:
						bIsNumericType = true;
						break;
					case TypeCode.Int32:
						break;
					case TypeCode.Int64:
						break;
					case TypeCode.DateTime:
						break;
					default:
						break;
					}
					sData = bHeaderOrientationVertical ? nmGridFormatHelper.Format(this.m_ValueArr[iFromRow, 0], gci.Format) : nmGridFormatHelper.Format(this.m_ValueArr[0, iFromRow], gci.Format);
					if(bIsNumericType)
					{
						// Doubles that nmMathHelper flags as abnormal print as the shared
						// csAbnormalPoint text instead of their formatted value.
						if(nmMathHelper.ValueIsAbnormal(bHeaderOrientationVertical ? ((double) this.m_ValueArr[iFromRow, 0]) : ((double) this.m_ValueArr[0, iFromRow])))
							sData = nmSharedConst.nmGridConst.csAbnormalPoint;
					}
				}
				catch
				{
					// If type detection, formatting or the double cast throws, the value is
					// formatted again from its ValueToString text.
					sData = bHeaderOrientationVertical ? nmGridFormatHelper.Format(ValueToString(this.m_ValueArr[iFromRow, 0]), gci.Format) : nmGridFormatHelper.Format(ValueToString(this.m_ValueArr[0, iFromRow]), gci.Format);
				}

				
				fWidth = this.grdMain.m_iArrColWidth[0] * this.m_gPrint.DpiX / (72 * 20) / 100f;
				if(sData != null && sData.Length > 0)
				{
					SizeF sizeStringFormat1 = g.MeasureString(sData, gci.Font);
					// Text wider than the fixed column is replaced by a single '#' rather than
					// clipped.
					if(fWidth < sizeStringFormat1.Width)
					{
						sData = new String('#', 1);
					}
					// When the fixed column runs past the page's right edge the next page restarts
					// at 0; the data column loop below may overwrite this.
					if(fLeft + fWidth > rfPageBounds.Width + rfPageBounds.X)
					{
						iNextPageCol = 0;
					}
					if(bOnlySize == false)
					{
						g.DrawString(sData, gci.Font, Brush1, fLeft, fTop);

					}
				}
				if(bOnlySize == false)
				{
					// The frame is drawn even when the text is empty, so blank cells still get
					// borders.
					g.DrawRectangle(m_pn, fLeft, fTop, fWidth, fRowH);
				}
				fLeft = fLeft + fWidth ;
			}

			// Data Columns
			for(int iColOrRowIndex = iFromCol; iColOrRowIndex < this.m_alPrintedColIndexs.Count; iColOrRowIndex++)
			{
				// Vertical orientation takes the definition of the printed array column;
				// horizontal takes the definition for iFromRow because rows carry the column
				// definitions there.
				nmGridColumnInfo gci = m_ColumnArr[bHeaderOrientationVertical ?(int)alPrintedColIndexs[iColOrRowIndex] : (int)iFromRow];
				SolidBrush Brush = new SolidBrush(gci.ForeColor);
				string sData = "";
				
				try
				{
					bool bIsNumericType = false;
					TypeCode tc = bHeaderOrientationVertical ? System.Convert.GetTypeCode(this.m_ValueArr[iFromRow, (int) alPrintedColIndexs[iColOrRowIndex]]) : System.Convert.GetTypeCode(this.m_ValueArr[(int) alPrintedColIndexs[iColOrRowIndex], (int) iFromRow]);
					switch(tc)
					{
					case TypeCode.Double:
						bIsNumericType = true;
						break;
					case TypeCode.Int32:
						break;
					case TypeCode.Int64:
						break;
					case TypeCode.DateTime:
						break;
					default:
						break;
					}
					sData = bHeaderOrientationVertical ? nmGridFormatHelper.Format(this.m_ValueArr[iFromRow, (int) alPrintedColIndexs[iColOrRowIndex]], gci.Format) : nmGridFormatHelper.Format(this.m_ValueArr[(int) alPrintedColIndexs[iColOrRowIndex], iFromRow], gci.Format);

					if(bIsNumericType)
					{
						if(nmMathHelper.ValueIsAbnormal(bHeaderOrientationVertical ? ((double) this.m_ValueArr[iFromRow, (int) alPrintedColIndexs[iColOrRowIndex]]) : ((double) this.m_ValueArr[(int) alPrintedColIndexs[iColOrRowIndex], iFromRow])))
							sData = nmSharedConst.nmGridConst.csAbnormalPoint;
					}
				}
				catch
				{
					// Same fallback as for the fixed column: on any exception the ValueToString
					// text is formatted instead.
					sData = bHeaderOrientationVertical ? nmGridFormatHelper.Format(this.ValueToString(m_ValueArr[iFromRow, (int) alPrintedColIndexs[iColOrRowIndex]]), gci.Format) : nmGridFormatHelper.Format(this.ValueToString(m_ValueArr[(int) alPrintedColIndexs[iColOrRowIndex], iFromRow]), gci.Format);

				}

				// Width comes from grdMain's stored width for the array column and is capped at
				// the page width, so a single cell is never wider than one page.
				float fCellWidth = this.grdMain.m_iArrColWidth[(int)alPrintedColIndexs[iColOrRowIndex]] * this.m_gPrint.DpiX / (72 * 20) / 100f;
				if(fCellWidth > rfPageBounds.Width)
				{
					fCellWidth = rfPageBounds.Width;
					
				}
				// GenericTypographic measures without the default padding, so widths are
				// comparable with the cell widths computed above.
				StringFormat measureFormat = new StringFormat(StringFormat.GenericTypographic);
				measureFormat.Alignment = StringAlignment.Near;
				// Measuring with a fixed width and a tall 10000 limit lets the text wrap, so
				// textSize.Height is its wrapped height.
				SizeF textSize = g.MeasureString(sData, gci.Font, new SizeF(fCellWidth, 10000), measureFormat);

				// arrWidth keeps the widest text measured so far per array column across rows;
				// that width, not this cell's own, decides the half-fits test below.
				if(arrWidth[(int) alPrintedColIndexs[iColOrRowIndex]] > textSize.Width)// if last row was wider save width !
					textSize.Width = arrWidth[(int) alPrintedColIndexs[iColOrRowIndex]];
				else
					arrWidth[(int) alPrintedColIndexs[iColOrRowIndex]] = textSize.Width;


				// For a cell that crosses the right edge, if its left edge is still on the page
				// and the free space holds at least half of the text width, the cell is shrunk to
				// that space. Otherwise the column moves to the next page: iNextPageCol gets its
				// array index and the loop stops, so fTableWidht excludes it. E.g. edge 750, fLeft
				// 700, text width 80 gives 50 ≥ 40 and shrinks; text width 120 gives 50 < 60 and
				// breaks.
				if(fLeft + fCellWidth > rfPageBounds.Width + rfPageBounds.X)
				{
					if(fLeft < rfPageBounds.Width + rfPageBounds.X)
					{ 
						//noch Platz
						if(rfPageBounds.Width + rfPageBounds.X - fLeft >= textSize.Width / 2)
						{
							// wenigstens die Hälfte des Textes ist noch druckbar
							fCellWidth = rfPageBounds.Width + rfPageBounds.X - fLeft;
						}
						else
						{
							// nicht mal die Hälfte des textes in der zelle => nächste seite
							iNextPageCol = (int) alPrintedColIndexs[iColOrRowIndex];
							break;
						}
					}
					else
					{
						// kein Platz mehr ! => neue Seite
						iNextPageCol = (int) alPrintedColIndexs[iColOrRowIndex];
						break;
					}
				}
				if(sData != null && sData.Length > 0)
				{
					// Measured again at the possibly shrunk width; the wrapped height can raise
					// fRowH, which is how the measure-only pass finds the row height.
					SizeF sz = g.MeasureString(sData, gci.Font, new SizeF(fCellWidth, 10000), measureFormat);
					if(sz.Height > fRowH)
					{
						fRowH = sz.Height;
					}
					// A measured width above the cell width, such as a single word longer than the
					// cell, prints as one '#'.
					if(fCellWidth < sz.Width)
					{
						sData = new String('#', 1);
					}
					if(bOnlySize == false)
					{
						g.DrawString(sData, gci.Font, Brush, new RectangleF(fLeft, fTop, fCellWidth, sz.Height));
					}
				}
				if(bOnlySize == false)
				{
					// Only the cell at loop position 1 obeys the dcb border flags; every other
					// data cell gets a full rectangle.
					if(iColOrRowIndex == 1)// WriteFrame on cell
					{
						// All four flags set means a full rectangle; otherwise each side is drawn
						// on its own.
						if((((int) dcb) & (int) (DrawCellBound.dcbLeft | DrawCellBound.dcbRight |
															   DrawCellBound.dcbTop | DrawCellBound.dcbBottom))
															   == ((int) (DrawCellBound.dcbLeft | DrawCellBound.dcbRight |
															   DrawCellBound.dcbTop | DrawCellBound.dcbBottom)))
						{// everywhere a line
							g.DrawRectangle(m_pn, fLeft, fTop, fCellWidth, fRowH);
						}
						else
						{// no complete Rect
							if((((int) dcb) &(int) DrawCellBound.dcbTop) == ((int) DrawCellBound.dcbTop))
							{// Draw Top
								g.DrawLine(m_pn, fLeft, fTop, fLeft + fCellWidth, fTop);
							}
							// On the page's last line the bottom edge is drawn even without
							// dcbBottom, so the page ends with a closed border.
							if(((((int) dcb) &(int) DrawCellBound.dcbBottom) == ((int) DrawCellBound.dcbBottom)) || bLastLine == true)
							{// Draw Bottom
								g.DrawLine(m_pn, fLeft, fTop + fRowH, fLeft + fCellWidth, fTop + fRowH);
							}
							if((((int) dcb) &(int) DrawCellBound.dcbLeft) == ((int) DrawCellBound.dcbLeft))
							{// Draw Left
								g.DrawLine(m_pn, fLeft, fTop, fLeft, (fTop + fRowH));
							}
							if((((int) dcb) &(int) DrawCellBound.dcbRight) == ((int) DrawCellBound.dcbRight))
							{// Draw Right
								g.DrawLine(m_pn, fLeft + fCellWidth, fTop, fLeft + fCellWidth, (fTop + fRowH));
							}
						}
					}
					else
					{//else Write complete frame
						g.DrawRectangle(m_pn, fLeft, fTop, fCellWidth, fRowH);
					}
				}

				fLeft += fCellWidth;
			}
			// fTableWidht receives the absolute right x of the printed part, page X offset
			// included, not a width measured from the page's left.
			fTableWidht = fLeft;
			return fRowH;
		}
		

		/// <summary>
		/// Get den gewünschten anzuzeigenden Hinweistext
		/// </summary>
		public string GetTableString() 
		{
			return FireQueryTableString();
		}

		/// <summary>
		/// Get das gewünschte Filter-Grid
		/// </summary>
		public nmGridCtl GetFilterGrid() 
		{
			return FireQueryFilterGrid();
		}
        
/// <summary>
		/// Select all columns of selected Rows.
		/// </summary>
		public void MenuGridSelectRows()
		{
			int iSelStartRow = (this.grdMain.Row <= this.grdMain.RowSel)?this.grdMain.Row:this.grdMain.RowSel;
			int iSelEndRow = (this.grdMain.Row <= this.grdMain.RowSel)?this.grdMain.RowSel:this.grdMain.Row;
			int iSelRow = this.grdMain.RowSel;
			// The previous Redraw state is restored afterwards rather than forced to true.
			bool bBefore = this.Redraw;
			this.Redraw = false;
			try 
			{
				// Extends the selection to span columns 0 through Cols - 1, then reapplies the
				// RowSel saved before the column assignments so the row extent is kept.
				this.grdMain.Col = 0;
				this.grdMain.ColSel = this.grdMain.Cols - 1;
				this.grdMain.RowSel = iSelRow;
			}
			catch{}
			this.Redraw = bBefore;
		}
		
		/// <summary>
		/// Autoheigth selected row(s).
		/// </summary>
		public void MenuGridAutoHeight()
		{
			if(m_ValueArr == null || m_ColumnArr == null)
			{
				return;
			}
			// Redraw stays off during sizing and is always set back to true at the end, even if it
			// was off before.
			this.Redraw = false;
            
			try
			{
				bool bTransposed = (this.m_HeaderOrientation == nmGridHeaderOrientation.Vertical);
				// A negative RowSel or ColSel falls back to the current Row or Col.
				int iSelRow = this.grdMain.RowSel >= 0 ? this.grdMain.RowSel : this.grdMain.Row;
				int iSelCol = this.grdMain.ColSel >= 0 ? this.grdMain.ColSel : this.grdMain.Col;
				
				// Orders the range whatever the drag direction; e.g. Row 7 with RowSel 3 sizes
				// rows 3 through 7.
				int iStartRow = (this.grdMain.Row <= iSelRow)?this.grdMain.Row:iSelRow;
				int iEndRow = (this.grdMain.Row <= iSelRow)?iSelRow:this.grdMain.Row;

				int iLeftCol = this.grdMain.LeftCol;
				int iTopRow = this.grdMain.TopRow;

				if (bTransposed)
				{
					// Transposed: each selected grid row gets the tallest measured text among the
					// visible columns, each measured with its own column's font.
					ArrayList alVisibleCols = this.grdMain.VisibleColsArray;
					for(int iRow = iStartRow; iRow <= iEndRow; iRow++)
					{
						// Starts at -1, so a row with no visible column gets -1 + 3 = 2 pixels.
						float fMaxHeight2 = -1;
						for(int iCol = 0; iCol < alVisibleCols.Count; iCol++)
						{
							int iVisCol = (int)alVisibleCols[iCol];

							nmGridColumnInfo gei = this.m_ColumnArr[iVisCol];
							if(gei.Visible == true)
							{

								TypeCode tc;
								string sData = this.grdMain.GetStringValue(gei, iRow, iVisCol, out tc);
								SizeF sizeStringFormat1 = this.CalcCellSizePixel(sData, gei.Font);
								if(fMaxHeight2 < sizeStringFormat1.Height)
									fMaxHeight2 = sizeStringFormat1.Height;
							}
						}
						// Writes the height straight into grdMain's arrays in twips and clears the
						// row's auto-height flag; InitGrid then rebuilds the grid from the arrays.
						this.grdMain.m_iArrRowHeight[iRow] = (int) System.Math.Round((double)this.PixelToTwipV(fMaxHeight2 + 3));
						this.grdMain.m_bArrRowAutoHeight[iRow] = false;
					}
					this.grdMain.InitGrid(ref this.m_ValueArr, ref this.m_ColumnArr, this.m_HeaderOrientation);
				}
				else
				{
					for(int iRow = iStartRow; iRow <= iEndRow; iRow++)
					{
						// Not transposed: each grid row is one column definition, so its font
						// measures the text of every grid column in that row; hidden definitions
						// are skipped.
						int iRowInArr = this.ArrFromVisibleColIndex(iRow);
						nmGridColumnInfo gci = this.m_ColumnArr[iRowInArr];
						if(gci.Visible == true)
						{
							System.Drawing.Font f = gci.Font;
							string sFormat = gci.Format;
							float fMaxHeight = 0f;
							for(int iCol = 0; iCol < this.grdMain.Cols; iCol++)
							{
								TypeCode tc;
								string sData = this.grdMain.GetStringValue(gci, iCol, iRowInArr, out tc);
								SizeF sizeStringFormat1 = this.CalcCellSizePixel(sData, f);
								if(fMaxHeight < sizeStringFormat1.Height)
									fMaxHeight = sizeStringFormat1.Height;
							}
							// Adds 3 pixels of padding to the tallest text before rounding.
							this.GridSetRowHeight(iRow, (int) System.Math.Round(fMaxHeight + 3));

						}
					}
				
				}

				// Subscribers are told about the changed sizes, the data is resorted, and then the
				// saved selection end and scroll position are set again.
				this.FireColumnInfoChange();
				this.Resort();

				this.grdMain.ColSel = iSelCol;
				this.grdMain.RowSel = iSelRow;
				this.grdMain.LeftCol = iLeftCol;
				this.grdMain.TopRow = iTopRow;
			}
			catch(Exception)
			{
			}
			this.Redraw = true;
		}

		/// <summary>
		/// Autowidth selected column(s).
		/// </summary>
		public void MenuGridAutoWidth()
		{
			if (m_ValueArr == null || m_ColumnArr == null)
			{
				return;
			}
			this.Redraw = false;
            
			try 
			{
				bool bTransPosed = (this.m_HeaderOrientation == nmGridHeaderOrientation.Vertical);
				int iSelRow = (this.grdMain.RowSel >= 0) ? this.grdMain.RowSel : this.grdMain.Row;
				int iSelCol = (this.grdMain.ColSel >= 0) ? this.grdMain.ColSel : this.grdMain.Col;
				int iLeftCol = this.grdMain.LeftCol;
				int iTopRow = this.grdMain.TopRow;
				
				// Orders the column range as in MenuGridAutoHeight; e.g. Col 5 with ColSel 2 sizes
				// columns 2 through 5.
				int iStartCol = (this.grdMain.Col <= iSelCol) ? this.grdMain.Col : iSelCol;
				int iEndCol = (this.grdMain.Col <= iSelCol)?iSelCol:this.grdMain.Col;

				if (bTransPosed)
				{
					// Transposed: each selected column's definition gets Width -1 and Default
					// false, and InitGridCol then sets that column up again from the definition.
					for(int iCol = iStartCol; iCol <= iEndCol; iCol++)
					{
						int iRealCol = this.ArrFromVisibleColIndex(iCol);
						this.m_ColumnArr[iRealCol].Default = false;
						this.m_ColumnArr[iRealCol].Width = -1;
						this.InitGridCol(iRealCol);
					}
				}
				else
				{
					// Not transposed: each selected grid column gets the widest formatted text
					// over all rows. Each row's own definition supplies the font and format, and
					// rows with hidden definitions are skipped.
					for(int iCol = iStartCol; iCol <= iEndCol; iCol++)
					{
						float fMaxWidth = 0f;
						// get max width of  col 
						for(int iRow = 0; iRow < this.grdMain.Rows; iRow++)
						{
							int iRealRow = this.ArrFromVisibleColIndex(iRow);
							nmGridColumnInfo gci = this.m_ColumnArr[iRealRow];
							if(gci.Visible == true)
							{
								System.Drawing.Font f = gci.Font;
								string sFormat = gci.Format;
								string sCellContent = nmFastGridCtl.Format(this.grdMain.Value(iCol, iRealRow), sFormat);
								SizeF sizeStringFormat1 = this.CalcCellSizePixel(sCellContent, f);
								if(fMaxWidth < sizeStringFormat1.Width)
									fMaxWidth = sizeStringFormat1.Width;
							}
						}
						// Adds 3 pixels of padding to the widest text before rounding.
						this.GridSetColWidth(iCol, (int) System.Math.Round(fMaxWidth + 3));
					}
				}
				this.FireColumnInfoChange();
				this.Resort();

				this.grdMain.ColSel = iSelCol;
				this.grdMain.RowSel = iSelRow;
				this.grdMain.LeftCol = iLeftCol;
				this.grdMain.TopRow = iTopRow;
			}
			catch(Exception)
			{
			}
			this.Redraw = true;
		}

        public ToolTip ToolTipSettings
        {
            get
            {
                return this.grdMain.ToolTipSettings;
            }
        }
        
		#region Helper methods

        protected int ColIndexByX(Point pt)
        {
			// Returns -1 when there are no rows or the point lies below the bottom edge of the
			// last row.
			if(this.grdMain.Rows < 1 || pt.Y > this.grdMain.PixelFromTwipH(this.grdMain.get_RowPos(this.grdMain.Rows - 1) + this.grdMain.get_RowHeight(this.grdMain.Rows - 1))) 
			{
				return -1;
			}
			ArrayList userVisibleCols = this.grdMain.UserVisibleColsArray;
			bool vertical = nmGridHeaderOrientation.Vertical == this.m_HeaderOrientation;
			for(int i = 0; i < userVisibleCols.Count; i++)
			{
				int iArrCol = (int) userVisibleCols[i];
				// In vertical orientation an array column is translated to its grid column through
				// GetTWBFastGridIndex; horizontally the array index is used directly.
				int iFastGridCol = vertical ? this.grdMain.GetTWBFastGridIndex(iArrCol) : iArrCol;
				int iColWidth = this.grdMain.PixelFromTwipH(this.grdMain.get_ColWidth(iFastGridCol));
				int iColPos = this.grdMain.PixelFromTwipH(this.grdMain.get_ColPos(iFastGridCol));
				// Half-open hit test: position 100 and width 50 match x from 100 to 149 but not
				// 150. The array index is returned, not the grid index.
				if(iColPos + iColWidth > pt.X && iColPos <= pt.X) 
				{
					return iArrCol;
				}
			}
			return -1;
        }

        protected int RowIndexByY(Point pt)
        {
			// Mirror of ColIndexByX: -1 when there are no columns or the point lies right of the
			// last column.
			if(this.grdMain.Cols < 1 || pt.X > this.grdMain.PixelFromTwipH(this.grdMain.get_ColPos(this.grdMain.Cols - 1) + this.grdMain.get_ColWidth(this.grdMain.Cols - 1))) 
			{
				return -1;
			}
			ArrayList userVisibleRows = this.grdMain.UserVisibleRowsArray;
			bool vertical = this.m_HeaderOrientation == nmGridHeaderOrientation.Vertical;
			for(int i = 0; i < userVisibleRows.Count; i++)
			{
				int iArrRow = (int) userVisibleRows[i];
				// The mapping is the reverse of ColIndexByX: vertical uses the array row directly,
				// horizontal translates it through GetTWBFastGridIndex.
				int iFastGridRow = vertical ? iArrRow : this.grdMain.GetTWBFastGridIndex(iArrRow);
				int iRowHeight = this.grdMain.PixelFromTwipV(this.grdMain.get_RowHeight(iFastGridRow));
				int iRowPos = this.grdMain.PixelFromTwipV(this.grdMain.get_RowPos(iFastGridRow));
				if(iRowPos + iRowHeight > pt.Y && iRowPos <= pt.Y)
				{
					return iArrRow;
				}
			}
			return -1;
        }

        /// <summary>
        /// gets the coresponding ArrCols section of visible Columns of the grid given
        /// </summary>
        public int[] GridToArrColIndexes(int visibleColLeft, int visibleColRight)
        {
            List<int> arrColIndexes = new List<int>();
            // Both bounds are inclusive; left greater than right yields an empty array.
            for(int i = visibleColLeft; i <= visibleColRight; i++)
            {
                arrColIndexes.Add(ArrFromVisibleColIndex(i));
            }
            return arrColIndexes.ToArray();
        }
        
		/// <summary>
		/// Calculate the valid array-indizes of the Grid from the top-left to bottom-right
		/// </summary>
		/// <param name="iArrRowCount">count of rows in Array according to grid colsesel -cols (respectiv row)</param>
		/// <param name="iArrColCount">count of cols in Array according to grid coltop-col (respectiv rowsel-rows)</param>
		/// <returns>false = nothing to do (an invalid coordinaten selected e.i. rowsel-rows less then one)</returns>
        public static bool GridToArrColorResetCoords(nmGridCtl grdColorReset, int iGridTop, int iGridLeft, int iGridBottom, int iGridRight, out int iArrRowCount, out int iArrColCount, out int iArrRowStartIndex, out int iArrColStartIndex)
        {
			// All outputs are -1 before any check, so every false return leaves them at -1.
			iArrRowCount = iArrColCount = iArrRowStartIndex = iArrColStartIndex = -1;

			if(grdColorReset.Grid.Cols <= 0 || grdColorReset.Grid.Rows <= 0) 
			{
				return false;
			}

           if (grdColorReset.HeaderOrientation == nmGridHeaderOrientation.Vertical)
		   {
				// Vertical needs at least two array columns, since array column 0 is excluded from
				// the count.
				if(grdColorReset.ColCount < 2) 
				{
					return false;
				}
               iArrRowCount = Math.Abs(iGridBottom - iGridTop) +1;              // Row count in Array
               // The column count starts no lower than grid column 1, while the start index keeps
               // iGridLeft as given. E.g. top 2, bottom 5, left 0, right 3 gives 4 rows, |3 - 1| +
               // 1 = 3 columns, row start 2 and column start 0.
               iArrColCount = Math.Abs(iGridRight - ((iGridLeft > 1)?iGridLeft:1)) +1;   // Col Count in Array
               iArrColStartIndex = iGridLeft;                               // first Col in Array
               iArrRowStartIndex = iGridTop;                                // first Row in Array
           }
           else 
		   {
				if(grdColorReset.RowCount < 2) 
				{
					return false;
				}
               // Horizontal swaps roles: grid columns give array rows, and grid rows from 1 onward
               // give array columns. E.g. top 0, bottom 4, left 1, right 2 gives 2 rows and 4
               // columns.
               iArrRowCount = Math.Abs(iGridRight - iGridLeft) +1 ;       // Row Count in Array
               iArrColCount = Math.Abs(iGridBottom - ((iGridTop > 1)?iGridTop:1)) +1;   // Col Count in Array
               iArrColStartIndex = iGridTop;                            // first Col in Array
               iArrRowStartIndex = iGridLeft;                           // first Row in Array
           }
           return true;
        }
        
/// <summary>
		/// scrolls (if needed) to bring the given Col bring into full view
		/// </summary>
		/// <param name="iArrColIndex">Array-Col-Index</param>
		/// <param name="fromLeft">which side is first</param>
		public void ScrollToColumn(int iArrColIndex, bool fromLeft)
		{
			// The visibility check takes the array column index; a column already in full view
			// causes no scrolling.
			if (this.Grid.get_ColIsUserVisible(iArrColIndex) == true)
			{
				return;
			}

			// The column's grid index is turned into a user-visible index, which LeftCol expects.
			int iUserGridIndex = GridToVisibleColIndex(this.ColumnArr[iArrColIndex].GridIndex);

			if(fromLeft == true)
			{
				this.Grid.LeftCol = iUserGridIndex;
			}
			else
			{
				this.Grid.LeftCol = iUserGridIndex;
			}
		}

		/// <summary>
		/// check if the datas got new captions then before
		/// </summary>
		/// <param name="arrColCaptions"></param>
		public bool CheckCaptionUpdateNeed(object[,] arrColCaptions)
		{
			// A null caption array counts as 0 captions.
			int iCapCount = (arrColCaptions == null) ? 0 : nmArrayHelper.Count(arrColCaptions, nmSharedConst.nmGridConst.ciArrDimCol);

			// A different caption count always needs an update; with both counts 0 nothing needs
			// updating.
			if(iCapCount != this.ColCount)
			{
				return true;
			}

			if(iCapCount == 0)
			{
				return false;
			}

			for(int iCol = 0; iCol < this.ColCount; iCol++)
			{
				// Compares the current captions in row 0 of m_ValueArr with the new row 0 as
				// strings, with null read as empty; e.g. null against "" counts as equal.
				string sOldName = this.m_ValueArr[0, iCol] == null ? "" : this.m_ValueArr[0, iCol].ToString();
				string sNewName = arrColCaptions[0, iCol] == null ? "" : arrColCaptions[0, iCol].ToString();
				if (!sOldName.Equals(sNewName.ToString()))
				{
					return true;
				}
			}
			return false;
		}

		
		public bool CursorHighLight
		{
			get
			{
				return this.grdMain.CursorHighLight;
			}
			set
			{
				this.grdMain.CursorHighLight = value;
			}
		}

		public System.Drawing.Color BackColorCursorSel
		{
			get
			{
				return this.grdMain.BackColorCursorSel;
			}
			set
			{
				this.grdMain.BackColorCursorSel = value;
			}
		}

		public System.Drawing.Color ForeColorCursorSel
		{
			get
			{
				return this.grdMain.ForeColorCursorSel;
			}
			set
			{
				this.grdMain.ForeColorCursorSel = value;
			}
		}

		public void ClearSelection()
		{
			// Collapses the selection to the current cell and switches off cursor highlighting.
			this.grdMain.RowSel = this.grdMain.Row;
			this.grdMain.ColSel = this.grdMain.Col;
			this.CursorHighLight = false;
		}
		// ****************************************************************************
		/// <summary>
		/// Sets minimum of the added columns
		/// </summary>
		public double[] Mins
		{
			get
			{
				return this._dArrMin;
			}
			set
			{
				this._dArrMin = value;
			}
		}
		/// <summary>
		/// Sets Maximum of the added columns
		/// </summary>
		public double[] Maxs
		{
			get
			{
				return this._dArrMax;
			}
			set
			{
				this._dArrMax = value;
			}
		}
		// ****************************************************************************

		/// <summary>
		/// make a deep copy of all grid informations
		/// </summary>
		public nmGridColumnInfo[] ColumnArrCreateCopy()
		{
			nmGridColumnInfo[] giNew = new nmGridColumnInfo[this.ColumnArr.Length];
			for(int i = 0; i < this.ColumnArr.Length; i++)
			{
				// Each element is copied with CreateCopy into a new array, so changing the copy's
				// entries or their order leaves ColumnArr as it is.
				giNew[i] = this.ColumnArr[i].CreateCopy();
			}

			return giNew;
		}

		/// <summary>
		/// checks the status of the collumns of the Row
		/// </summary>
		/// <param name="iRowIndex">Index of the array row to check (will be calculated if horizontaly orientated first col header cell is checked)</param>
		/// <returns>the most critical error in the row</returns>
		public nmRowCheckRetVal CheckRowValues(int iRowIndex)
		{
			nmRowCheckRetVal nmRetVal = nmRowCheckRetVal.Ok;
			// Row 0 and indices at or past RowCount give InvalidParameters; column 0 is skipped
			// when checking.
			if(this.ColCount > 0 && iRowIndex > 0 && iRowIndex < this.RowCount)
			{
				for(int i = 1; i < this.ColCount; i++)
				{
					// GetCellValueStatus updates nmRetVal by ref and returns true when checking
					// should stop; with ColCount 1 the loop does not run and Ok is returned.
					if(nmGridRowChecker.GetCellValueStatus(this.ValueArr[iRowIndex, i], ref nmRetVal) == true)	//Stop at worst status
					{
						return nmRetVal;
					}
				}
				return nmRetVal;
			}
			else
			{
				return nmRowCheckRetVal.InvalidParameters;
			}
		}

		/// <summary>
		/// reset of the captions
		/// </summary>
		/// <param name="arrCaptions">new names as array(1,x)</param>
		public void ResetColNames(object[,] arrCaptions)
		{
			// ColumnArr must hold at least as many entries as the caption array has columns; each
			// Name and Caption is set to the same string.
			int iColCount = nmArrayHelper.Count(arrCaptions, nmSharedConst.nmGridConst.ciArrDimCol);
			for(int i = 0; i < iColCount; i++)
			{
				ColumnArr[i].Name = ColumnArr[i].Caption = arrCaptions[0, i].ToString();
			}
		}

		/// <summary>
		/// Sets the current Tooltip.
		/// </summary>
		public void SetToolTip(string s)
		{
			this.ToolTipSettings.SetToolTip(this.Grid.Grid, s);
		}
        
        private void ShowCellNoEnoughRoomTooltipDo(int iRowIndex, int iColIndex)
        {
			if(ColCount == 0)
			{
				return;
			}

			// Vertical orientation keeps grid row and column as array row and column; horizontal
			// swaps them.
			int iArrTooltipRow = ((nmGridHeaderOrientation.Vertical == this.HeaderOrientation) ? iRowIndex : iColIndex);
			int iArrTooltipCol = ((nmGridHeaderOrientation.Vertical == this.HeaderOrientation) ? iColIndex : iRowIndex);

			// Indices past the array's end become -1, which switches the tooltip off below.
			if(iArrTooltipRow >= this.RowCount)
			{
				iArrTooltipRow = -1;
			}

			if(iArrTooltipCol >= this.ColCount)
			{
				iArrTooltipCol = -1;
			}

			if(iArrTooltipRow < 0 || iArrTooltipCol < -1)
			{
                ToolTipSettings.Active = false;
                return;
			}

			if(iArrTooltipCol < 0)
			{
				ToolTipSettings.Active = false;
				return;
			}

			int iLeftCellsOffset;
			string sFull;
			// GetCellText returns the cell's full text and an offset; a zero offset hides the
			// tooltip, and any other value shows the full text.
			this.Grid.GetCellText(iArrTooltipCol, iArrTooltipRow, out iLeftCellsOffset, out sFull);

			if(iLeftCellsOffset == 0)
			{
				ToolTipSettings.Active = false;
				return;
			}

			SetToolTip(sFull);
			ToolTipSettings.Active = true;

        }
#endregion Helper methods

#region EventHandlers
        // ****************************************************************************
        #region BeforeRowAdd
		public event nmEventHandlerBeforeRowAdd BeforeRowAdd 
		{
			add
			{
				hBeforeRowAdd += value;
			}
			remove
			{
				hBeforeRowAdd -= value;
			}
		}

		/// <summary>
		/// Multicast delegates return the last subscriber's value; with no subscriber the row add
		/// goes ahead.
		/// </summary>
		protected bool FireBeforeRowAdd()
		{
			if (hBeforeRowAdd != null)
			{
				return hBeforeRowAdd(this);
			}
			else
			{
				return true;
			}
		}
		#endregion BeforeRowAdd
		// ****************************************************************************
		#region AfterRowAdd
		public event nmEventHandlerAfterRowAdd AfterRowAdd 
		{
			add
			{
				hAfterRowAdd += value;
			}
			remove
			{
				hAfterRowAdd -= value;
			}
		}

		protected void FireAfterRowAdd(int iRowIndex)
		{
			if (hAfterRowAdd != null)
			{
				hAfterRowAdd(this, iRowIndex);
			}
		}
		#endregion AfterRowAdd
		// ****************************************************************************
		#region BeforeRowDelete
		public event nmEventHandlerBeforeRowDelete BeforeRowDelete 
		{
			add
			{
				hBeforeRowDelete += value;
			}
			remove
			{
				hBeforeRowDelete -= value;
			}
		}

		/// <summary>
		/// Subscribers get the row index and can veto the delete by returning false.
		/// </summary>
		protected bool FireBeforeRowDelete(int iRowIndex)
		{
			if (hBeforeRowDelete != null)
			{
				return hBeforeRowDelete(this, iRowIndex);
			}
			else
			{
				return true;
			}
		}
		#endregion BeforeRowDelete
		// ****************************************************************************
		#region AfterRowDelete
		public event nmEventHandlerAfterRowDelete AfterRowDelete 
		{
			add
			{
				hAfterRowDelete += value;
			}
			remove
			{
				hAfterRowDelete -= value;
			}
		}

		protected void FireAfterRowDelete()
		{
			if (hAfterRowDelete != null)
			{
				hAfterRowDelete(this);
			}
		}
		#endregion AfterRowDelete
		// ****************************************************************************
        #region BeforeRowEditBegin
		public event nmEventHandlerBeforeRowEditBegin BeforeRowEditBegin 
		{
			add
			{
				hBeforeRowEditBegin += value;
			}
			remove
			{
				hBeforeRowEditBegin -= value;
			}
		}

		/// <summary>
		/// objValOld is passed by ref, so a subscriber can replace the value the edit starts from.
		/// </summary>
		protected bool FireBeforeRowEditBegin(int iRowIndex, int iColIndex, ref object objValOld)
		{
			if (hBeforeRowEditBegin != null)
			{
				return hBeforeRowEditBegin(this, iRowIndex, iColIndex, ref objValOld);
			}
			else
			{
				return true;
			}
		}
		#endregion BeforeRowEditBegin
		// ****************************************************************************
		#region BeforeRowEditEnd
		public event nmEventHandlerBeforeRowEditEnd BeforeRowEditEnd 
		{
			add
			{
				hBeforeRowEditEnd += value;
			}
			remove
			{
				hBeforeRowEditEnd -= value;
			}
		}

		/// <summary>
		/// Subscribers see the old value and can change the new one through objValNew before
		/// accepting or refusing the edit.
		/// </summary>
		protected bool FireBeforeRowEditEnd(int iRowIndex, int iColIndex, object objValOld, ref object objValNew)
		{
			if (hBeforeRowEditEnd != null)
			{
				return hBeforeRowEditEnd(this, iRowIndex, iColIndex, objValOld, ref objValNew);
			}
			else
			{
				return true;
			}
		}
		#endregion BeforeRowEditEnd
		// ****************************************************************************
		#region AfterRowEditEnd
		public event nmEventHandlerAfterRowEditEnd AfterRowEditEnd 
		{
			add
			{
				hAfterRowEditEnd += value;
			}
			remove
			{
				hAfterRowEditEnd -= value;
			}
		}

		protected void FireAfterRowEditEnd(int iRowIndex, int iColIndex, object objVal)
		{
			if (hAfterRowEditEnd != null)
			{
				hAfterRowEditEnd(this, iRowIndex, iColIndex, objVal);
			}
		}
		#endregion AfterRowEditEnd
		// ****************************************************************************
		#region CellEnter
		public event nmEventHandlerCellEnter CellEnter 
		{
			add
			{
				hCellEnter += value;
			}
			remove
			{
				hCellEnter -= value;
			}
		}

		protected void FireCellEnter(int iRowIndex, int iColIndex, object objVal)
		{
			// While m_iFreezeFireCellEnter is nonzero, CellEnter is suppressed even when
			// subscribers exist.
			if((hCellEnter != null) && (this.m_iFreezeFireCellEnter == 0))
			{
				hCellEnter(this, iRowIndex, iColIndex, objVal);
			}
		}
		#endregion CellEnter
		// ****************************************************************************
		#region ColumnResize
		public event nmEventHandlerColumnResize ColumnResize 
		{
			add
			{
				hColumnResize += value;
			}
			remove
			{
				hColumnResize -= value;
			}
		}

		/// <summary>
		/// Resizes requested through this overload report bMouseResize as false.
		/// </summary>
		protected void FireColumnResize(int iColIndex, int iNewWidth)
		{
			FireColumnResize(iColIndex, iNewWidth, false);
		}

		protected void FireColumnResize(int iColIndex, int iNewWidth, bool bMouseResize)
		{
			if (hColumnResize != null)
			{
				hColumnResize(this, iColIndex, iNewWidth, bMouseResize);
			}
		}

		#endregion ColumnResize
		// ****************************************************************************
		#region RowResize
		public event nmEventHandlerRowResize RowResize 
		{
			add
			{
				hRowResize += value;
			}
			remove
			{
				hRowResize -= value;
			}
		}

		protected void FireRowResize(int iRowIndex, int iNewHeight)
		{
			if (hRowResize != null)
			{
				hRowResize(this, iRowIndex, iNewHeight);
			}
		}
		#endregion RowResize
		// ****************************************************************************
		#region GridCopy
		public event nmEventHandlerGridCopy GridCopy 
		{
			add
			{
				hGridCopy += value;
			}
			remove
			{
				hGridCopy -= value;
			}
		}

		/// <summary>
		/// Receives the selection bounds; a false return from a subscriber refuses the copy.
		/// </summary>
		protected bool FireGridCopy(int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			if (hGridCopy != null)
			{
				return hGridCopy(this, iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd);
			}
			else
			{
				return true;
			}
		}

		#endregion GridCopy
		// ****************************************************************************
		#region GridPaste
		public event nmEventHandlerGridPaste GridPaste 
		{
			add
			{
				hGridPaste += value;
			}
			remove
			{
				hGridPaste -= value;
			}
		}

		protected bool FireGridPaste(int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
		{
			if (hGridPaste != null)
			{
				return hGridPaste(this, iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd);
			}
			else
			{
				return true;
			}
		}
		#endregion GridPaste
		// ****************************************************************************
		#region GridClipBoardDataCheck
		public event nmEventHandlerGridClipBoardDataCheck GridClipBoardDataCheck 
		{
			add
			{
				hGridClipBoardDataCheck += value;
			}
			remove
			{
				hGridClipBoardDataCheck -= value;
			}
		}

		/// <summary>
		/// Unlike the other Before-style checks this returns false when nobody subscribed;
		/// subscribers also report through bRetVal by ref.
		/// </summary>
		protected bool FireGridClipBoardDataCheck(ref bool bRetVal)
		{
			if (hGridClipBoardDataCheck != null)
			{
				return hGridClipBoardDataCheck(this, ref bRetVal);
			}
			else
			{
				return false;
			}
		}
		#endregion GridClipBoardDataCheck
		// ****************************************************************************
		#region Scroll
		public event ScrollEventHandler Scroll 
		{
			add
			{
				// Handlers added here go only to hScrollEvent and are invoked only through
				// FireScroll.
				hScrollEvent += value;
			}
			remove
			{
				hScrollEvent -= value;
			}
		}

		protected void FireScroll(ScrollEventArgs e)
		{
			if (hScrollEvent != null)
			{
				hScrollEvent(this, e);
			}
		}
		#endregion Scroll
		// ****************************************************************************
		#region BeforeSort
		public event nmEventHandlerBeforeSort BeforeSort 
		{
			add
			{
				hBeforeSort += value;
			}
			remove
			{
				hBeforeSort -= value;
			}
		}

		protected bool FireBeforeSort()
		{
			if (hBeforeSort != null)
			{
				return hBeforeSort(this);
			}
			else
			{
				return true;
			}
		}
		#endregion BeforeSort
		// ****************************************************************************
		#region AfterSort
		public event nmEventHandlerAfterSort AfterSort 
		{
			add
			{
				hAfterSort += value;
			}
			remove
			{
				hAfterSort -= value;
			}
		}

		protected void FireAfterSort()
		{
			if (hAfterSort != null)
			{
				hAfterSort(this);
			}
		}
		#endregion AfterSort
		// ****************************************************************************
		#region GridUpdateViewFinished
		public event nmEventHandlerGridUpdateViewFinished GridUpdateViewFinished 
		{
			add
			{
				hGridUpdateViewFinished += value;
			}
			remove
			{
				hGridUpdateViewFinished -= value;
			}
		}

		protected void FireGridUpdateViewFinished()
		{
			if (hGridUpdateViewFinished != null)
			{
				hGridUpdateViewFinished(this);
			}
		}
		#endregion GridUpdateViewFinished
		// ****************************************************************************
        #region ColumnInfoChange
        public event nmEventHandlerColumnInfoChange ColumnInfoChange 
        {
            add
            {
                this.hColumnInfoChange += value;
            }
            remove
            {
                this.hColumnInfoChange -= value;
            }
        }

        /// <summary>
        /// Public, unlike most Fire methods; the auto-size methods call it after changing row
        /// heights or column widths.
        /// </summary>
        public void FireColumnInfoChange()
        {
            if (this.hColumnInfoChange != null)
            {
                this.hColumnInfoChange(this);
            }
        }
		#endregion ColumnInfoChange
        // ****************************************************************************
		#region BeforeScroll
		public event nmEventHandlerBeforeGridScroll BeforeGridScroll 
		{
			add
			{
				hBeforeGridScroll += value;
			}
			remove
			{
				hBeforeGridScroll -= value;
			}
		}

		/// <summary>
		/// bIsVScroll tells subscribers whether the scroll is vertical or horizontal.
		/// </summary>
		protected void FireBeforeGridScroll(bool bIsVScroll)
		{
			if (this.hBeforeGridScroll != null)
			{
				this.hBeforeGridScroll(this, bIsVScroll);
			}
		}
		#endregion BeforeScroll
		// ****************************************************************************
		#region AfterScroll
		public event nmEventHandlerAfterGridScroll AfterGridScroll 
		{
			add
			{
				this.hAfterGridScroll += value;
			}
			remove
			{
				this.hAfterGridScroll -= value;
			}
		}

		protected void FireAfterGridScroll(bool bIsVScroll)
		{
			if (this.hAfterGridScroll != null)
			{
				this.hAfterGridScroll(this, bIsVScroll);
			}
		}
		#endregion AfterScroll
        // ****************************************************************************
		#region BeforeHeaderOrientation
		public event nmEventHandlerBeforeHeaderOrientation BeforeHeaderOrientation 
		{
			add
			{
				hBeforeHeaderOrientation += value;
			}
			remove
			{
				hBeforeHeaderOrientation -= value;
			}
		}

		/// <summary>
		/// Defaults to true, so the orientation change goes ahead when nobody subscribed.
		/// </summary>
		protected bool FireBeforeHeaderOrientation()
		{
			if (hBeforeHeaderOrientation != null)
			{
				return hBeforeHeaderOrientation(this);
			}
			else
			{
				return true;
			}
		}
		#endregion BeforeHeaderOrientation
		// ****************************************************************************
		#region AfterHeaderOrientation
		public event nmEventHandlerAfterHeaderOrientation AfterHeaderOrientation 
		{
			add
			{
				hAfterHeaderOrientation += value;
			}
			remove
			{
				hAfterHeaderOrientation -= value;
			}
		}

		protected void FireAfterHeaderOrientation()
		{
			if (hAfterHeaderOrientation != null)
			{
				hAfterHeaderOrientation(this);
			}
		}
        #endregion AfterHeaderOrientation
		// ****************************************************************************
		#region RowsDelete
		public event nmEventHandlerRowsDelete RowsDelete 
		{
			add
			{
				this.hRowsDelete += value;
			}
			remove
			{
				this.hRowsDelete -= value;
			}
		}

		/// <summary>
		/// Private; passes the first and last row index of the range to subscribers.
		/// </summary>
		private void FireRowsDelete(int iRowIndexFrom, int iRowIndexTo)
		{
			if (this.hRowsDelete != null)
			{
				this.hRowsDelete(this, iRowIndexFrom, iRowIndexTo);
			}
		}
		#endregion RowsDelete
		// ****************************************************************************

#endregion Event-Handlers
	}
}
