/*
 * Moves grid contents out to the clipboard (cut or copy) or to files, and exposes the value array,
 * column descriptions, orientation, sorting, caption and sizing of the wrapped grid control. The
 * data lives in m_ValueArr, indexed [array row, array column]. m_ColumnArr describes the columns,
 * and m_HeaderOrientation decides whether grid rows show array rows (Vertical) or array columns
 * (Horizontal). Most grid-facing members therefore swap or map indexes through
 * ArrFromVisibleColIndex before touching m_ValueArr. Array row 0 is handled apart from the rest:
 * sorting starts at row 1, a one-row array has nothing to export, and Clear(false) shrinks the
 * array to one row. Re-initializing methods capture the cursor and scroll position first and
 * restore them after grdMain.InitGrid.
 */
using System;
using System.Text;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Data.SqlTypes;
using nmShared;
using nmWinControls;
using nmSharedConst;
using nmShared2;
using static nmMUI.nmMUISupport;
using MSFlexGridLib;
using Microsoft.VisualBasic;
using Microsoft.Win32;

namespace nmGrid
{
	public partial class nmGridCtl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Takes a rectangle in grid coordinates and does one of four things with it: cut, copy,
        /// save as text, or save as a spreadsheet. The rectangle is turned into array row bounds
        /// plus a list of array column indexes. That list goes to the cut, copy or text-save
        /// helper, and the cut or copy result is placed on the clipboard.
        /// </summary>
        protected void ValuesFromGrid(int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd, ValuesFromGridOperationType vfgMode, string sPathToFile, bool bFireEvent)
        {
            // A negative bound on any side means there is no selection, so the method does nothing
            // and reports nothing.
            if (iRowSelStart < 0 ||
                iRowSelEnd < 0 ||
                iColSelStart < 0 ||
                iColSelEnd < 0)
                return;
            // A value array with one row or none has nothing past row 0 to export.
            if (RowCount <= 1)
            {
                return;
            }
            // While a cut is pending, any requested mode other than the save modes is forced to
            // cut.
            if (m_bIsCut && vfgMode != ValuesFromGridOperationType.vfgSaveToTextFile &&
                vfgMode != ValuesFromGridOperationType.vfgSaveToExcelFile)
                vfgMode = ValuesFromGridOperationType.vfgCut;

            // In horizontal layout grid rows are array columns, so each bound is swapped to its
            // array axis. For example, grid rows 2..5 and columns 0..1 become array rows 0..1 and
            // visible column indexes 2..5.
            if (m_HeaderOrientation == nmGridHeaderOrientation.Horizontal)
            {
                int iFake = iColSelStart;
                iColSelStart = iRowSelStart;
                iRowSelStart = iFake;
                iFake = iRowSelEnd;
                iRowSelEnd = iColSelEnd;
                iColSelEnd = iFake;
            }

            // The selection may have been dragged upward or leftward, so the bounds are ordered to
            // keep start <= end for the loops below. Rows 7..3, for instance, become 3..7.
            if (iRowSelStart > iRowSelEnd)
            {
                int iTmp = iRowSelEnd;
                iRowSelEnd = iRowSelStart;
                iRowSelStart = iTmp;
            }
            if (iColSelStart > iColSelEnd)
            {
                int iTmp = iColSelEnd;
                iColSelEnd = iColSelStart;
                iColSelStart = iTmp;
            }

            // These counts only feed the size argument of the cut and copy helpers: rows × columns
            // × 8, so 3 rows by 4 columns gives 96.
            int iRowCount = iRowSelEnd - iRowSelStart + 1;
            int iColCount = iColSelEnd - iColSelStart + 1;
            // The copy event is raised only for copy-like modes, and only when bFireEvent is set.
            // A false return from the handler cancels the whole operation.
            if (vfgMode == ValuesFromGridOperationType.vfgAny || vfgMode == ValuesFromGridOperationType.vfgCopy)
            {
                if (bFireEvent && !FireGridCopy(iRowSelStart, iRowSelEnd, iColSelStart, iColSelEnd))
                    return;
            }
            string strCopyString = "";
            // Holds one boxed array column index per visible column in the range, in visible
            // order. This list, not the raw visible indexes, decides which array columns are read.
            ArrayList alIndexs = new ArrayList();
            for (int iVisGrColIndexCopy = iColSelStart; iVisGrColIndexCopy <= iColSelEnd; iVisGrColIndexCopy++)
                alIndexs.Add(ArrFromVisibleColIndex(iVisGrColIndexCopy));
            switch (vfgMode)
            {
                case ValuesFromGridOperationType.vfgCut:
                    strCopyString = CutValuesFromGrid(alIndexs, iRowSelStart, iRowSelEnd, iRowCount * iColCount * 8);
                break;
                case ValuesFromGridOperationType.vfgCopy:
                    strCopyString = CopyValuesFromGrid(alIndexs, iRowSelStart, iRowSelEnd, iRowCount * iColCount * 8);
                break;
                case ValuesFromGridOperationType.vfgSaveToTextFile:
                    SaveToTextFileValuesFromGrid(alIndexs, iRowSelStart, iRowSelEnd, sPathToFile);
                    // The text-file mode writes straight to the target path, so it returns without
                    // touching the clipboard.
                    return;
                case ValuesFromGridOperationType.vfgSaveToExcelFile:
                    // GetTempFileName creates a unique file; only its name is reused, with a .txt
                    // extension, as the intermediate dump in the temp folder.
                    string sPathTxtTemp = Path.GetTempFileName();
                    sPathTxtTemp = Path.GetTempPath() + "\\" + Path.GetFileNameWithoutExtension(sPathTxtTemp) + ".txt";
                    SaveToTextFileValuesFromGrid(alIndexs, iRowSelStart, iRowSelEnd, sPathTxtTemp);
                    // A fixed-name file in the temp folder hands two lines to the helper program:
                    // the intermediate text path first, then the requested target path.
                    // FileMode.Create replaces whatever an earlier export left there.
                    using (FileStream fstUserName = new FileStream(Path.GetTempPath() + "\\tmpPathToTxt.txt",
                        FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        System.IO.StreamWriter swr = new System.IO.StreamWriter(fstUserName, Encoding.Default);
                        swr.WriteLine(sPathTxtTemp);
                        swr.WriteLine(sPathToFile);
                        swr.Close();
                        fstUserName.Close();
                    }
                    string sFullName = Path.GetTempPath() + "\\" + ExcelHelperConst.ExeName;
                    // The helper executable is copied into the temp folder only when it is not
                    // already there, so a copy from an earlier run is reused.
                    if (!File.Exists(sFullName))
                    {
                        File.Copy(Application.StartupPath + ExcelHelperConst.ExeName, sFullName);
                    }
                    // Process.Start does not wait for the helper. The spreadsheet is produced
                    // after this method has already returned, and this method sees none of its
                    // errors.
                    System.Diagnostics.Process.Start(sFullName);
                    return;
            }
            // A clipboard failure is shown to the user in a message box instead of reaching the
            // caller.
            try
            {
                ClipBoardSetString(strCopyString);
            }
            catch (System.Exception cx)
            {
                nmWinControls.nmMessageBox.Show(this, cx.Message, nmMUI.nmMUISupport.nmGridCtlCopyDataErrCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            nmThreadHlpr.GCCollect();
        }

        /// <summary>
        /// Writes the selected cells as tab-separated lines ending in CRLF, encoded with code page
        /// 1251. FileMode.Create truncates an existing file. Null cells leave an empty field but
        /// keep their tab, so columns stay aligned. Vertical layout writes one line per array row.
        /// Horizontal layout writes one line per array column, so the file matches the transposed
        /// screen: 2 rows by 3 columns gives 2 lines of 3 fields vertically and 3 lines of 2 fields
        /// horizontally.
        /// </summary>
        void SaveToTextFileValuesFromGrid(ArrayList alIndexs, int iRowSelStart, int iRowSelEnd, string sPathToFile)
        {
            using (FileStream fsInfMessage = new FileStream(sPathToFile, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                Encoding enc = Encoding.GetEncoding(1251);
                if (m_HeaderOrientation == nmGridHeaderOrientation.Vertical)
                    for (int iRowIndex = iRowSelStart; iRowIndex <= iRowSelEnd; iRowIndex++)
                    {
                        StringBuilder sbInfMessage = new StringBuilder();
                        for (int i = 0; i < alIndexs.Count; i++)
                        {
                            if (m_ValueArr[iRowIndex, (int)alIndexs[i]] != null)
                                sbInfMessage.Append(m_ValueArr[iRowIndex, (int)alIndexs[i]].ToString());
                            // The tab goes between fields only, so no line ends with a trailing
                            // tab.
                            if (i + 1 != alIndexs.Count)
                            {
                                sbInfMessage.Append('\t');
                            }
                        }
                        sbInfMessage.Append("\r\n");
                        byte[] dataInf = enc.GetBytes(sbInfMessage.ToString());
                        fsInfMessage.Write(dataInf, 0, dataInf.Length);
                        fsInfMessage.Flush();
                    }
                else
                    for (int i = 0; i < alIndexs.Count; i++)
                    {
                        StringBuilder sbInfMessage = new StringBuilder();
                        for (int iRowIndex = iRowSelStart; iRowIndex <= iRowSelEnd; iRowIndex++)
                        {
                            if (m_ValueArr[iRowIndex, (int)alIndexs[i]] != null)
                                sbInfMessage.Append(m_ValueArr[iRowIndex, (int)alIndexs[i]].ToString());
                            // In the transposed branch the separator test uses the row bound,
                            // because rows run across each line here.
                            if (iRowIndex != iRowSelEnd)
                            {
                                sbInfMessage.Append('\t');
                            }
                        }
                        sbInfMessage.Append("\r\n");
                        byte[] dataInf = enc.GetBytes(sbInfMessage.ToString());
                        fsInfMessage.Write(dataInf, 0, dataInf.Length);
                        fsInfMessage.Flush();
                    }
                fsInfMessage.Flush();
                fsInfMessage.Close();
            }
       nmThreadHlpr.GCCollect();
    }

      /// <summary>
      /// Lets the user pick a file and a format, then exports the whole grid. Filter index 1 writes
      /// plain text; any other choice goes through the spreadsheet helper. In both cases the user
      /// must first confirm overwriting an existing file. The full grid range is passed in grid
      /// coordinates, and ValuesFromGrid itself maps it for horizontal layout.
      /// </summary>
      public void MenuGridExportToFile(bool bFireEvent)
        {
            saveFileDialog.Filter = nmGridCtlExportFormat;
            saveFileDialog.FilterIndex = 0;
            saveFileDialog.FileName = "";
            saveFileDialog.Title = nmMessageBox.WrapCaption(cs_SaveFileDialog_Caption);
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            if (saveFileDialog.FilterIndex == 1)
            {
                if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
                    ValuesFromGrid(0, grdMain.Rows - 1, 0, grdMain.Cols - 1, ValuesFromGridOperationType.vfgSaveToTextFile, saveFileDialog.FileName, bFireEvent);
            }
            else if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, saveFileDialog.FileName))
            {
                // Deleting the confirmed target here means the helper never finds a stale file
                // under that name.
                if (File.Exists(saveFileDialog.FileName))
                    File.Delete(saveFileDialog.FileName);
                ValuesFromGrid(0, grdMain.Rows - 1, 0, grdMain.Cols - 1, ValuesFromGridOperationType.vfgSaveToExcelFile, saveFileDialog.FileName, bFireEvent);
            }
        }
        
        /// <summary>
        /// Text export to a path the caller supplies, with no dialog. The overwrite prompt still
        /// appears when the file exists.
        /// </summary>
        public void MenuGridExportToTextFile(string sPathToFile, bool bFireEvent)
        {
                if (nmFileHelper.CheckFileExistsAndPrompOverWrite(this, sPathToFile))
                    ValuesFromGrid(0, grdMain.Rows - 1, 0, grdMain.Cols - 1, ValuesFromGridOperationType.vfgSaveToTextFile, sPathToFile, bFireEvent);
        }

        /// <summary>
        /// Same as the dialog export, but the copy event is never raised.
        /// </summary>
        public void MenuGridExportToFile()
        {
            MenuGridExportToFile(false);
        }   
        public void RegSaveSettings(RegistryKey regKey)
        {
        }

        public void RegLoadSettings(RegistryKey regKey)
        {
        }
		
		#region data section
        public nmFastGridCtl Grid
        {
            get { return grdMain; }
        }

        /// <summary>
        /// Assigning a new array re-sorts it, which also updates the view. Only then are cursor and
        /// selection clamped, so the clamp sees the grid's new size.
        /// </summary>
        public object[,] ValueArr
        {
            get { return m_ValueArr; }
            set
            {
                m_ValueArr = value;
                Resort();
                PatchAfterValueArrChanging();
            }
        }

        /// <summary>
        /// The getter rebuilds m_sFormats from the column descriptions whenever any exist. A value
        /// given to the setter therefore comes back only while there are no column descriptions.
        /// </summary>
        public string[] FormatsArr
        {
            get
            {
                if (m_ColumnArr != null && m_ColumnArr.Length != 0)
                {
                    m_sFormats = new string[m_ColumnArr.Length];

                    for (int i = 0; i < m_ColumnArr.Length; i++)
                    {
                        m_sFormats[i] = m_ColumnArr[i].Format;
                    }
                }
                return m_sFormats;
            }
            set
            {
                m_sFormats = value;
            }
        }

        /// <summary>
        /// Indexes are array coordinates [row, column], not visible grid positions. Out-of-range
        /// values raise IndexOutOfRangeException from the array access.
        /// </summary>
        public object ValueFromCell(int iRowIndex, int iColIndex)
        {
            return m_ValueArr[iRowIndex, iColIndex];
        }

        /// <summary>
        /// After the grid shrinks, the cursor and selection may point past its last row or column,
        /// so each one is pulled back to the last valid index.
        /// </summary>
        private void PatchAfterValueArrChanging()
        {
            if (grdMain.Row >= grdMain.Rows)
                grdMain.Row = grdMain.Rows - 1;
            if (grdMain.RowSel >= grdMain.Rows)
                grdMain.RowSel = grdMain.Rows - 1;
            if (grdMain.Col >= grdMain.Cols)
                grdMain.Col = grdMain.Cols - 1;
            if (grdMain.ColSel >= grdMain.Cols)
                grdMain.ColSel = grdMain.Cols - 1;
        }

        /// <summary>
        /// Appends rows to the value array. The result is as many rows as old plus new, and as wide
        /// as the wider of the two arrays. For example, existing 3×4 plus incoming 2×5 gives 5×5:
        /// old rows 0..2 with column 4 null, and incoming rows at 3..4. When both arrays are null
        /// the grid is fully cleared. A null input with no view update changes nothing. A full grid
        /// init happens only when there was no previous array and bUpdateView is false.
        /// </summary>
        public void ValueArrAddRange(object[,] arrValues, bool bUpdateView, bool bInitGrid)
        {
            if (bUpdateView)
                bInitGrid = false;
            if (m_ValueArr == null && arrValues == null)
            {
                Clear(true);
                return;
            }
            if (arrValues == null && !bUpdateView)
                return;//skip
            // The column count comes from the incoming array when there is one. newArr is as wide
            // as the wider of the two arrays, and missing cells stay null.
            int iArrDim2Count = arrValues == null ? nmArrayHelper.Count(m_ValueArr, nmGridConst.ciArrDimCol) : nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimCol);
            int iArrDim2olCount = m_ValueArr == null ? 0 : nmArrayHelper.Count(m_ValueArr, nmGridConst.ciArrDimCol);
            int iArrDim1ArrCount = arrValues == null ? 0 : nmArrayHelper.Count(arrValues, nmGridConst.ciArrDimRow);
            int iArrDim1olCount = m_ValueArr == null ? 0 : nmArrayHelper.Count(m_ValueArr, nmGridConst.ciArrDimRow);
            object[,] newArr = new object[iArrDim1ArrCount + iArrDim1olCount, Math.Max(iArrDim2Count, iArrDim2olCount)];

            if (m_ValueArr != null)
            {
                for (int i = 0; i < iArrDim1olCount; i++)
                {
                    for (int j = 0; j < iArrDim2olCount; j++)
                    {
                        newArr[i, j] = m_ValueArr[i, j];
                    }
                }
                // Once existing data is kept, the grid is already laid out, so a full init is
                // skipped.
                bInitGrid = false;
            }
            if (arrValues != null)
            {
                int iIndexOffset = iArrDim1olCount;
                for (int i = 0; i < iArrDim1ArrCount; i++)
                {
                    for (int j = 0; j < iArrDim2Count; j++)
                    {
                        newArr[i + iIndexOffset, j] = arrValues[i, j];
                    }
                }
            }
            m_ValueArr = newArr;
            if (bInitGrid)
            {
                grdMain.InitGrid(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation);
            }

            if (bUpdateView)
                GridUpdateView();
            PatchAfterValueArrChanging();
        }

        /// <summary>
        /// Re-measures one array column's width without a full rebuild. Column info is refreshed
        /// first so InitGrid measures with current descriptions. Scroll position and cursor are
        /// restored afterwards, scroll first.
        /// </summary>
        public void InitGridCol(int iArrColIndexToInit)
        {
                if (m_ValueArr == null ||
                    m_ColumnArr == null)
                {
                    return;
                }
            
            ColInfoArrayUpdate();
            System.Drawing.Point curPos = GridCurPosGet();
            System.Drawing.Point pntCurScrollPos = GridCurScrollPosGet();
                grdMain.InitGrid(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation, 
                    InitGridType.OneColumnWidth, iArrColIndexToInit);

            GridCurScrollPosSet(pntCurScrollPos);
            GridCurPosSet(curPos);
        }

        /// <summary>
        /// Recomputes every column width (InitGridType.AllColumnWidth; -1 means no single column),
        /// keeping cursor and scroll position. With no data or no column info it does nothing.
        /// </summary>
        public void InitGridWidth()
        {
                if (m_ValueArr == null ||
                    m_ColumnArr == null)
                {
                    return;
                }
            System.Drawing.Point curPos = GridCurPosGet();
            System.Drawing.Point pntCurScrollPos = GridCurScrollPosGet();
                grdMain.InitGrid(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation, InitGridType.AllColumnWidth, -1);

            GridCurScrollPosSet(pntCurScrollPos);
            GridCurPosSet(curPos);
        }
        
        /// <summary>
        /// With no data or no column info, the grid is emptied instead: fixed counts go to zero
        /// first, then both the wrapper's and the inner grid's sizes, and the scrollbars are
        /// recalculated to match.
        /// </summary>
        public void InitGrid()
        {
            if (m_ValueArr == null ||
                m_ColumnArr == null)
            {
                grdMain.FixedRows = 0;
                grdMain.FixedCols = 0;
                grdMain.Cols = 0;
                grdMain.Rows = 0;
                grdMain.Grid.Cols = 0;
                grdMain.Grid.Rows = 0;
                grdMain.InitGridScrollBars();
                return;
            }
            System.Drawing.Point curPos = GridCurPosGet();
            System.Drawing.Point pntCurScrollPos = GridCurScrollPosGet();
            
            grdMain.InitGrid(ref m_ValueArr, ref m_ColumnArr, m_HeaderOrientation);

            GridCurScrollPosSet(pntCurScrollPos);
            GridCurPosSet(curPos);
        }
        
        /// <summary>
        /// Defaults to a full init. With bUpdateView true, ValueArrAddRange overrides that anyway,
        /// since a view update forces bInitGrid false.
        /// </summary>
        public void ValueArrAddRange(object[,] arrValues, bool bUpdateView)
        {
            ValueArrAddRange(arrValues, bUpdateView, true);
        }

        /// <summary>
        /// Appends and refreshes the view. Because bUpdateView is true, InitGrid is never called on
        /// this path.
        /// </summary>
        public void ValueArrAddRange(object[,] arrValues)
        {
            ValueArrAddRange(arrValues, true);
        }
        
        /// <summary>
        /// The getter rebuilds the descriptions when they are missing or fewer than the array's
        /// columns. The setter collapses every attached editor to an empty rectangle at the origin,
        /// then refreshes column info and re-sorts.
        /// </summary>
        public nmGridColumnInfo[] ColumnArr
        {
            get
            {
                if (m_ColumnArr == null || m_ColumnArr.Length < ColCount)
                    ColInfoArrayUpdate();
                return m_ColumnArr;
            }
            set
            {
                m_ColumnArr = value;
                if (m_ColumnArr != null)
                {
                    foreach (nmGridColumnInfo gridColumnInfo in m_ColumnArr)
                    {
                        if (gridColumnInfo != null && gridColumnInfo.Editor != null)
                            gridColumnInfo.Editor.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
                    }
                }
                ColInfoArrayUpdate();
                Resort();
            }
        }

        /// <summary>
        /// A real change resets column widths; assigning the same value does nothing.
        /// </summary>
        public bool CellAutoWidth
        {
            get { return m_CellAutoWidth; }
            set 
            {
                if (m_CellAutoWidth == value)
                    return;
                m_CellAutoWidth = value;
                ColWidthReset();
            }
        }

        public void FastGridSkipFireEvent(bool skip)
        {
            grdMain.SkipFireEvent = skip;
        }

        /// <summary>
        /// Switching orientation first ends any edit without committing it and suspends redrawing.
        /// The before-event can veto the change. Cursor, selection and first-visible positions are
        /// saved, zeroed, and restored on the swapped axes after GridOrientationSwitch. Each grid
        /// assignment has its own try block, so one rejected value does not stop the rest. Whatever
        /// happens, Redraw goes back to its earlier value.
        /// </summary>
        public nmGridHeaderOrientation HeaderOrientation
        {
            get { return m_HeaderOrientation; }
            set 
            {
                if (m_HeaderOrientation == value)
                    return;
                EditEnd(false);
                bool bRedraw = grdMain.Redraw;
                grdMain.Redraw = false;
                try
                {
                    if (FireBeforeHeaderOrientation())
                    {
                        m_HeaderOrientation = value;

                        // The variable names do not match what they hold: oldRowSel holds ColSel,
                        // oldRowRow holds Row, and oldColRow holds RowSel. The restore below
                        // relies on those contents.
                        int oldColSel = grdMain.Col;
                        int oldRowSel = grdMain.ColSel;
                        int oldLeftCol = grdMain.LeftCol;
                        int oldRowRow = grdMain.Row;
                        int oldColRow = grdMain.RowSel;
                        int oldTopRow = grdMain.TopRow;
                        try
                        {
                            grdMain.Col = 0;
                        }
                        catch { }
                        try
                        {
                            grdMain.Row = 0;
                        }
                        catch { }
                        try
                        {
                            grdMain.ColSel = 0;
                        }
                        catch { }
                        try
                        {
                            grdMain.RowSel = 0;
                        }
                        catch { }
                        try
                        {
                            grdMain.LeftCol = 0;
                        }
                        catch { }
                        try
                        {
                            grdMain.TopRow = 0;
                        }
                        catch { }
                        // Events are silenced only during the switch itself; the swallowed
                        // exception lets them be turned back on below in every case.
                        grdMain.SkipFireEvent = true;
                        try
                        {
                            GridOrientationSwitch();
                        }
                        catch (System.Exception x) 
                        { }
                        grdMain.SkipFireEvent = false;

                        try
                        {
                            grdMain.InitGridScrollBars();
                        }
                        catch { }
                        // Axes swap on restore: old Row becomes Col, old Col becomes Row, ColSel
                        // and RowSel trade, and so do LeftCol and TopRow. A cursor at grid row 3,
                        // column 1 thus lands on row 1, column 3.
                        try
                        {
                            grdMain.Col = oldRowRow;
                        }
                        catch { }
                        try
                        {
                            grdMain.Row = oldColSel;
                        }
                        catch { }
                        try
                        {
                            grdMain.ColSel = oldColRow;
                        }
                        catch { }
                        try
                        {
                            grdMain.RowSel = oldRowSel;
                        }
                        catch { }
                        try
                        {
                            grdMain.TopRow = oldLeftCol;
                        }
                        catch { }
                        try
                        {
                            grdMain.LeftCol = oldTopRow;
                        }
                        catch { }

                        FireAfterHeaderOrientation();
                    }
                }
                catch (System.Exception x)
                { }
                grdMain.Redraw = bRedraw;
            }
        }
        
        /// <summary>
        /// A real change re-applies the header style and rebuilds the overlay header; the same
        /// value is ignored.
        /// </summary>
        public nmGridHeaderStyle HeaderStyle
        {
            get { return m_HeaderStyle; }
            set 
            {
                if (m_HeaderStyle == value)
                    return;
                m_HeaderStyle = value;
                GridHeaderStyleReset();
                UpdateFalseHeader();
            }
        }

        /// <summary>
        /// The grid's own Redraw flag is always set. When the control is visible, window redrawing
        /// is also switched for both this control's handle and the grid's window handle, and
        /// switching it on repaints at once.
        /// </summary>
        public bool Redraw
        {
            get { return grdMain.Redraw; }
            set 
            {
                grdMain.Redraw = value;
                if (this.Visible) //was bug - if grid are not visible
                {
                    nmWin32.SetRedraw(this.Handle, value);
                    nmWin32.SetRedraw(new IntPtr(grdMain.hWnd), value);
                    if (value)
                    {
                        this.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Sorts array rows from 1 onward by SortColumnIndex in SortDirection, then moves the
        /// cursor to wherever the previously current row went. The before-event can veto only the
        /// sort itself; the view refresh and the button state updates below run either way. Sort
        /// failures are swallowed, and the after-event still fires.
        /// </summary>
        public void Resort()
        {
            if (FireBeforeSort())
            {
                try
                {
                    if (m_ValueArr != null && nmArrayHelper.CheckBounds(m_ValueArr, 1, m_iSortColumnIndex)
                        && ColCount > 0 && RowCount > 1)
                    {
                        // Column 0 of the current row is remembered as an object. The search below
                        // compares with ==, which is reference equality on object, so it follows
                        // that exact cell object even when other rows hold equal values. If it was
                        // at row 4 and sorts to row 2, the cursor moves to row 2: Row in vertical
                        // layout, Col in horizontal.
                        object oCurrField = m_ValueArr[CurrentRowIndex, 0];
                        nmArrayHelper.Sort(m_ValueArr, 1, m_iSortColumnIndex,
                            m_SortDirection == nmGridSortDirection.Ascendent, 1);
                        for (int i = 1; i < RowCount; i++)
                        {
                            if (oCurrField == m_ValueArr[i, 0])
                            {
                                    if (nmGridHeaderOrientation.Vertical == HeaderOrientation)
                                    grdMain.Row = i;
                                    else
                                grdMain.Col = i;
                                break;
                            }
                        }
                    }
                }
                catch { }
                FireAfterSort();
            }
            GridUpdateView();
            // Deleting is offered only in an input grid that has more than row 0.
            pbDeleteRow.Enabled = isInputGrid && RowCount > 1;
            SetEnabledState4OutDoSpecFunc();
        }

        /// <summary>
        /// Sets both sort keys and always re-sorts, even when neither changed.
        /// </summary>
        public void Resort(int iColumnIndex, nmGridSortDirection nmgsDirection)
        {
            SortColumnIndex = iColumnIndex;
            SortDirection = nmgsDirection;
            Resort();
        }
        
        /// <summary>
        /// Setting this, or SortDirection, only stores the value; nothing is re-sorted until Resort
        /// is called.
        /// </summary>
        public int SortColumnIndex
        {
            get { return m_iSortColumnIndex; }
            set 
            {
                if (m_iSortColumnIndex == value)
                    return;
                m_iSortColumnIndex = value;
            }
        }
        
        public nmGridSortDirection SortDirection
        {
            get { return m_SortDirection; }
            set 
            {
                if (m_SortDirection == value)
                    return;
                m_SortDirection = value;
            }
        }

        /// <summary>
        /// The control's Text is the caption label's text, so TextCaption and Text read and write
        /// the same string.
        /// </summary>
        public override string Text
        {
            get
            {
                return lblCaption.Text;
            }
            set 
            {
                lblCaption.Text = value;
            }
        }

        public string TextCaption
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        /// <summary>
        /// The setter shows or hides the whole caption panel, while the getter reads the label
        /// itself. Showing it also re-evaluates the add-row button, which appears only when both
        /// the Insert and Delete flags are set.
        /// </summary>
        public bool TextVisible
        {
            get
            {
                return lblCaption.Visible;
            }
            set
            {
                if (value)
                {
                    pnlLblParent.Visible = true;
                    pbAddRow.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Insert) != 0 &&
                        (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Delete) != 0;
                }
                else
                    pnlLblParent.Visible = false;
            }
        }

        public System.Windows.Forms.Control TextControl
        {
            get
            {
                return lblCaption;
            }
        }

        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get { return pnlMain.BorderStyle; }
            set { pnlMain.BorderStyle = value; }
        }
        #endregion /end data region

        #region GridMethods /////
        /// <summary>
        /// Returns the width in pixels converted from the grid's twips, or -1 for an index outside
        /// the grid's columns.
        /// </summary>
        public float GridGetColWidthFloat(int iColIndex)
        {
            if (iColIndex < 0 ||
                iColIndex >= grdMain.Cols)
                return -1F;
            return grdMain.PixelFromTwipHFloat(grdMain.get_ColWidth(iColIndex));
        }

        /// <summary>
        /// Rounds the float width; the -1 for an out-of-range index survives the rounding.
        /// </summary>
        public int GridGetColWidth(int iColIndex)
        {
            return (int)System.Math.Round((double)GridGetColWidthFloat(iColIndex));
        }

        /// <summary>
        /// Sets a column width given in pixels and returns the width actually applied. A flag
        /// guards against re-entry: while a resize is running, nested calls (for example from
        /// ColWidthReset or the resize event) return -1. Requests below ciMinColWidth are raised to
        /// it. Setting a width turns off auto width. The new width is written back into the column
        /// description only in vertical layout, where a grid column index is also an index into
        /// m_ColumnArr.
        /// </summary>
        protected int GridSetColWidthInternal(int iColIndex, int iWidth, bool bGridResize)
        {
            if (m_b_GridSetColWidth) return -1;
            m_b_GridSetColWidth = true;
            try
            {
                if (iColIndex < 0 ||
                    iColIndex >= grdMain.Cols)
                    return -1;
                CellAutoWidth = false;
                int iNewWidth = grdMain.PixelToTwipH(iWidth);
                int iOldWidth = grdMain.get_ColWidth(iColIndex);
                // An unchanged width returns early and skips the reset and the event; the finally
                // block still clears the guard.
                if (iNewWidth == iOldWidth)
                    return iNewWidth;
                if (iNewWidth < grdMain.PixelToTwipH(ciMinColWidth))
                    iNewWidth = grdMain.PixelToTwipH(ciMinColWidth);
                grdMain.set_ColWidth(iColIndex, iNewWidth);
                ColWidthReset();
                // The width is read back after ColWidthReset, so the value reported by the event
                // and returned is what the grid ended up with.
                iNewWidth = GridGetColWidth(iColIndex);

                if (bGridResize)
                    UpdateFalseHeader();
                FireColumnResize(iColIndex, iNewWidth);
                if (!m_CellAutoWidth && nmGridHeaderOrientation.Vertical == m_HeaderOrientation &&
                    m_ColumnArr != null && iColIndex < m_ColumnArr.Length && iColIndex >= 0)
                {
                    m_ColumnArr[iColIndex].Default = false;
                    m_ColumnArr[iColIndex].Width = iNewWidth;
                }
                return iNewWidth;
            }
            finally
            {
                m_b_GridSetColWidth = false;
            }
        }

        public int GridSetColWidth(int iColIndex, int iWidth)
        {
            return GridSetColWidthInternal(iColIndex, iWidth, true);
        }
        
        /// <summary>
        /// Only widens: if the column is already at least iWidth pixels, nothing changes.
        /// </summary>
        public void GridSetColWidthToMaxSize(int iColIndex, int iWidth)
        {
            if (PixelFromTwipH(grdMain.get_ColWidth(iColIndex))
                < iWidth)
            {
                GridSetColWidthInternal(iColIndex, iWidth, true);
            }
        }
        
        /// <summary>
        /// Left and right edges are pixel positions converted from the grid's twip column position;
        /// the right edge is position plus width. Both return -1 outside the grid's columns.
        /// </summary>
        public int GridGetColLeft(int iColIndex)
        {
            if (iColIndex < 0 ||
                iColIndex >= grdMain.Cols)
                return -1;
            return grdMain.PixelFromTwipH(grdMain.get_ColPos(iColIndex));
        }

        public int GridGetColRight(int iColIndex)
        {
            if (iColIndex < 0 ||
                iColIndex >= grdMain.Cols)
                return -1;
            return grdMain.PixelFromTwipH(grdMain.get_ColPos(iColIndex) + grdMain.get_ColWidth(iColIndex));
        }

        /// <summary>
        /// In horizontal layout grid rows stand for array columns, so the visible index is mapped
        /// through ArrFromVisibleColIndex before the height is read. In vertical layout it is used
        /// as-is. Out of range gives -1.
        /// </summary>
        public float GridGetRowHeightFloat(int iVisibleGridRowIndex)
        {
            if (iVisibleGridRowIndex < 0 ||
                iVisibleGridRowIndex >= grdMain.Rows)
                return -1F;
            int iArrRowIndex = m_HeaderOrientation == nmGridHeaderOrientation.Vertical ? 
                iVisibleGridRowIndex : ArrFromVisibleColIndex(iVisibleGridRowIndex);
                
            return grdMain.PixelFromTwipVFloat(grdMain.get_RowHeight(iArrRowIndex));
        }
        
        public int GridGetRowHeight(int iRowIndex)
        {
            return (int)System.Math.Round((double)GridGetRowHeightFloat(iRowIndex));
        }

        /// <summary>
        /// Sets a row height in pixels, clamped to ciMinRowHeight, and returns the resulting
        /// height. Any edit is committed before the re-entry guard is set; while the guard is up,
        /// nested calls return -1. The event reports the visible index together with the height
        /// read back from the grid.
        /// </summary>
        public int GridSetRowHeight(int iVisibleGridRowIndex, int iHeight)
        {
            if (m_bGridSetRowHeight) return -1;

            EditEnd(true);

            m_bGridSetRowHeight = true;
            try
            {
                if (iVisibleGridRowIndex < 0 ||
                iVisibleGridRowIndex >= grdMain.Rows)
                    return -1;
                int iNewHeight = grdMain.PixelToTwipV(iHeight);
                int iOldHeight = grdMain.get_RowHeight(iVisibleGridRowIndex);
                if (iNewHeight == iOldHeight)
                    return iNewHeight;
                int iArrRowIndex = m_HeaderOrientation == nmGridHeaderOrientation.Vertical ?
                    iVisibleGridRowIndex : ArrFromVisibleColIndex(iVisibleGridRowIndex);
                if (iNewHeight < grdMain.PixelToTwipV(ciMinRowHeight))
                    iNewHeight = grdMain.PixelToTwipV(ciMinRowHeight);
                grdMain.set_RowHeight(iArrRowIndex, iNewHeight);
                iNewHeight = GridGetRowHeight(iArrRowIndex);
                FireRowResize(iVisibleGridRowIndex, iNewHeight);
                return iNewHeight;
            }
            finally
            {
                m_bGridSetRowHeight = false;
            }
        }
        
        /// <summary>
        /// Top and bottom are pixel positions converted from twips, using the same orientation
        /// mapping as the height getter; the bottom adds the row height to the top. Both return -1
        /// outside the grid's rows.
        /// </summary>
        public int GridGetRowTop(int iVisibleGridRowIndex)
        {
            if (iVisibleGridRowIndex < 0 ||
                iVisibleGridRowIndex >= grdMain.Rows)
                return -1;
            int iArrRowIndex = m_HeaderOrientation == nmGridHeaderOrientation.Vertical ?
                iVisibleGridRowIndex : ArrFromVisibleColIndex(iVisibleGridRowIndex);
            return grdMain.PixelFromTwipV(grdMain.get_RowPos(iArrRowIndex));
        }
        
        public int GridGetRowBottom(int iVisibleGridRowIndex)
        {
            if (iVisibleGridRowIndex < 0 ||
                iVisibleGridRowIndex >= grdMain.Rows)
                return -1;
            int iArrRowIndex = m_HeaderOrientation == nmGridHeaderOrientation.Vertical ?
                iVisibleGridRowIndex : ArrFromVisibleColIndex(iVisibleGridRowIndex);
            return grdMain.PixelFromTwipV(grdMain.get_RowPos(iArrRowIndex) +
                grdMain.get_RowHeight(iArrRowIndex));
        }

        /// <summary>
        /// Stores the permission bit flags. Every assignment also turns off user resizing on the
        /// grid. The add-row button shows only when both Insert and Delete are set, so Insert alone
        /// hides it.
        /// </summary>
        public int FlagsOfUserOperationsEnabled
        {
            get
            {
                return m_FlagsOfUserOperationsEnabled;
            }
            set
            {
                m_FlagsOfUserOperationsEnabled = value;
                grdMain.AllowUserResizing = MSFlexGridLib.AllowUserResizeSettings.flexResizeNone;
                pbAddRow.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Insert) != 0 &&
                    (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Delete) != 0;
            }
        }
        
        /// <summary>
        /// The array column under the cursor: grid Col in vertical layout and grid Row in
        /// horizontal, mapped to an array index. It returns -1 only when the grid has neither
        /// columns nor rows.
        /// </summary>
        public int CurrentColumnIndex
        {
            get
            {
                if (grdMain.Cols <= 0 && grdMain.Rows <= 0)
                    return -1;
                return ArrFromVisibleColIndex(nmGridHeaderOrientation.Vertical == m_HeaderOrientation ? grdMain.Col : grdMain.Row);
            }
        }

        /// <summary>
        /// Same mapping as CurrentColumnIndex but for the selection's far corner; the empty case
        /// returns 0, not -1.
        /// </summary>
        public int SelectedColumnIndex
        {
            get
            {
                if (grdMain.Cols <= 0 && grdMain.Rows <= 0)
                    return 0;
                return ArrFromVisibleColIndex(nmGridHeaderOrientation.Vertical == m_HeaderOrientation ? grdMain.ColSel : grdMain.RowSel);
            }
        }
        
        /// <summary>
        /// X is the array column, mapped through ArrFromVisibleColIndex; Y is the array row, taken
        /// unmapped from whichever grid axis runs along rows in the current orientation.
        /// </summary>
        private System.Drawing.Point ArrFromGridIndexs(int iCol, int iRow)
        {
            return new System.Drawing.Point(ArrFromVisibleColIndex(nmGridHeaderOrientation.Vertical == m_HeaderOrientation ? iCol : iRow),
                nmGridHeaderOrientation.Vertical == m_HeaderOrientation ? iRow : iCol);
        }

        /// <summary>
        /// The getter converts the cursor to array coordinates and returns Y. The setter ignores
        /// values outside 0..RowCount-1.
        /// </summary>
        public int CurrentRowIndex
        {
            get
            {
                if (grdMain.Cols <= 0 && grdMain.Rows <= 0)
                    return -1;
                return GridIndexToArrayIndex(new System.Drawing.Point(grdMain.Col, grdMain.Row)).Y;
            }
            set
            {
                System.Drawing.Point curPos = GridCurPosGet();
                curPos.X = value;
                if (curPos.X >= 0 && curPos.X < RowCount)
                    GridCurPosSet(curPos);
            }
        }

        /// <summary>
        /// Returns null when there is no array, the grid is empty, or the cursor maps outside the
        /// array. The array is indexed [Y, X], row first.
        /// </summary>
        public object CurrentValue
        {
            get
            {
                if (m_ValueArr == null)
                    return null;
                if (grdMain.Cols <= 0 && grdMain.Rows <= 0)
                    return null;
                System.Drawing.Point arrPt = GridIndexToArrayIndex(new System.Drawing.Point(grdMain.Col, grdMain.Row));
                if (!nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimCol, arrPt.X) ||
                    !nmArrayHelper.CheckBounds(m_ValueArr, ciArrDimRow, arrPt.Y))
                    return null;
                return m_ValueArr[arrPt.Y, arrPt.X];
            }
        }
        #endregion /end  gridMethods region
            
        #region  gridStyles
        /// <summary>
        /// The grid style properties below pass straight through to the wrapped grid and keep no
        /// state here.
        /// </summary>
        public System.Drawing.Color GridForeColor
        {
            get { return grdMain.ForeColor; }
            set { grdMain.ForeColor = value; }
        }

        public System.Drawing.Color GridBackColor
        {
            get { return grdMain.BackColor; }
            set { grdMain.BackColor = value; }
        }

        public System.Drawing.Color GridBackColorBkg
        {
            get { return grdMain.BackColorBkg; }
            set { grdMain.BackColorBkg = value; }
        }

        public System.Drawing.Color GridForeColorFixed
        {
            get { return grdMain.ForeColorFixed; }
            set { grdMain.ForeColorFixed = value; }
        }

        public System.Drawing.Color GridBackColorFixed
        {
            get { return grdMain.BackColorFixed; }
            set { grdMain.BackColorFixed = value; }
        }

        public System.Drawing.Font GridFont
        {
            get { return grdMain.Font; }
            set { grdMain.Font = value; }
        }

        public MSFlexGridLib.BorderStyleSettings GridBorderStyle
        {
            get { return grdMain.BorderStyle; }
            set { grdMain.BorderStyle = value; }
        }
        #endregion /end  gridStyles region

        #region arrayInfo

        /// <summary>
        /// Column and row counts come from the value array, so both are 0 when there is no array,
        /// whatever the grid displays.
        /// </summary>
        public int ColCount
        {
            get { return m_ValueArr == null ? 0 : nmArrayHelper.Count(m_ValueArr, ciArrDimCol); }
        }

        public int RowCount
        {
            get { return m_ValueArr == null ? 0 : nmArrayHelper.Count(m_ValueArr, ciArrDimRow); }
        }

        /// <summary>
        /// A full clear happens when asked for, or when the header style has neither of the Both
        /// bits set. It goes through the ValueArr and ColumnArr setters, so re-sort and column
        /// refresh run, and then the grid itself is cleared. Otherwise the array is reduced to one
        /// row with the same column count and the view is refreshed; with no array nothing happens.
        /// </summary>
        public void Clear(bool bWithHeaders)
        {
            if (bWithHeaders ||
                nmGridHeaderStyle.None == (nmGridHeaderStyle.Both & m_HeaderStyle))
            {
                ValueArr = null;
                ColumnArr = null;
                grdMain.ClearGrid();
                grdMain.Clear();
                GridUpdateView();
            }
            else
            {
                if (m_ValueArr != null)
                {
                    nmArrayHelper.Redim(ref m_ValueArr, 1, ColCount, true);
                    GridUpdateView();
                }
            }
        }
        #endregion
	}
}
