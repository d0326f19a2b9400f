// NOTENOTE in diesem Modul befindet sich der ganz normale Code

using System;
using System.Drawing;
using System.Windows.Forms;
using nmShared;
using nmSharedConst;
using System.Linq;

namespace nmGrid
{
  /// <summary>
  /// Für den Start der Daten-Initialisierung
  /// </summary>
  public enum InitGridType
  {
    /// <summary>
    /// Selects how much a data initialisation redoes. That is either everything, the width of one
    /// column, or the widths of all columns.
    /// </summary>
    FullInit,
    OneColumnWidth,
    AllColumnWidth
  }


  /// <summary>
  /// The four ints give the painted cell range as top, left, bottom and right.
  /// </summary>
  public delegate void AfterMainPaintAndBeforeSelectPaintDelegate(int iTop, int iLeft, int iBottom, int iRight);
  /// <summary>
  /// Member Functions implemented by using Platform Invoke; you can create these member functions by using the methods in the System.Runtime.InteropServices. 
  /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms644959(v=vs.85).aspx
  /// </summary>
  public delegate bool MessageFilterFuncDelegate(IntPtr hWnd, UInt32 uMsg, Int32 wParam, Int32 lParam);

  /// <summary>
  /// Um diese Funktion handelt sich es bei Get2DValuesFromGrid. Auch die Funktion WriteTableValues2Grid verwendet diese Definition
  /// </summary>
  public enum ValuesFromGridOperationType
  {
    /// <summary>
    /// cut from gird
    /// </summary>
    vfgCut = 0,
    /// <summary>
    /// copy from grid
    /// </summary>
    vfgCopy = 1,
    /// <summary>
    /// save as textfile
    /// </summary>
    vfgSaveToTextFile = 2,
    /// <summary>
    /// save using Excel
    /// </summary>
    vfgSaveToExcelFile = 3,
    /// <summary>
    /// any operation (raises the copy event like copy)
    /// </summary>
    vfgAny = 4,
  } // end - ValuesFromGridOperationType -

  #region Definition der Events und Delegates
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndex">akutelle Zeile </param>
  /// <param name="iColIndex">akutelle Spalte </param>
  /// <param name="objVal">current value</param>
  public delegate void nmEventHandlerCellEnter(object sender, int iRowIndex, int iColIndex, object objVal);
  /// <param name="sender">Referenz des Objektes</param>
  /// <returns>true, wenn Änderung erlaubt</returns>
  public delegate bool nmEventHandlerBeforeSort(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerAfterSort(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndex">Zeilenindex</param>
  /// <param name="iColIndex">Spaltenindex</param>
  /// <param name="objValOld">Zellwert bevor editiert wird</param>
  /// <returns>true, wenn Änderung erlaubt</returns>
  public delegate bool nmEventHandlerBeforeRowEditBegin(object sender, int iRowIndex, int iColIndex, ref object objValOld);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndex">Zeilenindex</param>
  /// <param name="iColIndex">Spaltenindex</param>
  /// <param name="objValOld">Zellwert bevor editiert wird</param>
  /// <param name="objValNew">Zellwert danach editiert wird</param>
  /// <returns>true, wenn Änderung erlaubt</returns>
  public delegate bool nmEventHandlerBeforeRowEditEnd(object sender, int iRowIndex, int iColIndex, object objValOld, ref object objValNew);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndex">Index der Zeile</param>
  /// <param name="iColIndex">Index der Spalte</param>
  /// <param name="objVal">geänderter Wert</param>
  public delegate void nmEventHandlerAfterRowEditEnd(object sender, int iRowIndex, int iColIndex, object objVal);
  /// <param name="sender">Referenz des Objektes</param>
  /// <returns>Ergebnis der Abfrage</returns>
  public delegate bool nmEventHandlerBeforeRowAdd(object sender);
  /// <summary>
  /// wird NACH dem eintragen einer neuen Zeile aufgerugen (OFFICE/EXCEL)
  /// </summary>
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndex">Index der neuen Zeile</param>
  public delegate void nmEventHandlerAfterRowAdd(object sender, int iRowIndex);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndex">Index der Zeile</param>
  /// <returns>Ergebnis der Abfrage</returns>
  public delegate bool nmEventHandlerBeforeRowDelete(object sender, int iRowIndex);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerAfterRowDelete(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndexFrom">von</param>
  /// <param name="iRowIndexTo">bis</param> 
  public delegate bool nmEventHandlerRowsDeleteIsEnabled(object sender, int iRowIndexFrom, int iRowIndexTo);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iRowIndexFrom">von</param>
  /// <param name="iRowIndexTo">bis</param> 
  public delegate void nmEventHandlerRowsDelete(object sender, int iRowIndexFrom, int iRowIndexTo);
  /// <summary>
  /// Spaltenbreite geändert (wichtig für ErrorManager)
  /// </summary>
  /// <param name="sender">object</param>
  /// <param name="iColIndex">Spaltenindex</param>
  /// <param name="iNewWidth">neue Spaltenbreite</param>
  public delegate void nmEventHandlerColumnResizeProg(object sender, int iColIndex, int iNewWidth);
  /// <summary>
  /// Zeilenhöhe verändert (wichtig für ErrorManager)
  /// </summary>
  /// <param name="sender">object</param>
  /// <param name="iRowIndex">Zeilenindex</param>
  /// <param name="iNewHeight">neue Zeilenhöhe</param>
  public delegate void nmEventHandlerRowResize(object sender, int iRowIndex, int iNewHeight);
  /// <summary>
  /// Neuer Wert in die Cellen des Grids kommt. Anzeigesituation des Grids hat sich ver. NICHT editieren!!!
  /// </summary>
  /// <param name="sender">object</param>
  public delegate void nmEventHandlerGridUpdateViewFinished(object sender);

  /// <summary>
  /// wird von pbDoSpecFunc_Click aufgerufen - wenn durch den User ENTER/Swiggle definiert wurde
  /// die Selektion sollte durch die Applikation gesetzt werden (Frage auch ist wer macht das)
  /// </summary>
  /// <param name="sender">object</param>
  /// <param name="iRowIndexFrom">Index der Startzeile, die mit dem Button bearbeitet werden kann</param>
  /// <param name="iRowIndexTo">Index der Endzeile, die mit dem Button bearbeitet werden kann</param>
  public delegate void nmEventHandlerDoSpecFunc(object sender, int iRowIndexFrom, int iRowIndexTo);
  public delegate void nmEventHandlerDoAddRow(object sender);
  /// <param name="sender">object</param>
  /// <param name="nmVerb">abgefragtes Verb</param>
  /// <param name="bHandled">wurde die Abfrage behandelt</param>
  /// <returns>Ergebnis der Abfrage</returns>
  public delegate bool nmEventHandlerIsMainVerbEnabled(object sender, nmSharedConst.nmMainVerbs nmVerb, out bool bHandled);
  #region Header-Orientation
  /// <param name="sender">Referenz des Objektes</param>
  /// <returns>true, wenn Änderung erlaubt</returns>
  public delegate bool nmEventHandlerBeforeHeaderOrientation(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerAfterHeaderOrientation(object sender);
  #endregion
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="mnu">Referenz des Haupt-Menü</param>
  public delegate void nmEventHandlerModifyMenuBeforePopUp(object sender, ContextMenuStrip mnu);
  /// <param name="sender">referenz des Objektes</param>
  /// <param name="iRowSelStart">Start der markierten Zeile</param>
  /// <param name="iRowSelEnd">End der markierten Zeile</param>
  /// <param name="iColSelStart">Start der markierten Spalte</param>
  /// <param name="iColSelEnd">End der markierten Spalte</param>
  public delegate bool nmEventHandlerGridPaste(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd);
  /// <param name="sender">referenz des Objektes</param>
  /// <param name="iRowSelStart">Start der markierten Zeile</param>
  /// <param name="iRowSelEnd">End der markierten Zeile</param>
  /// <param name="iColSelStart">Start der markierten Spalte</param>
  /// <param name="iColSelEnd">End der markierten Spalte</param>
  public delegate bool nmEventHandlerGridCopy(object sender, int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="iArrRowIndex">Row-Index des Arrays</param>
  /// <param name="iArrColIndex">Col-Index des Arrays</param>
  public delegate bool nmEventHandlerGridMouseMoveLogical(object sender, int iArrRowIndex, int iArrColIndex);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerAfterPaint(object sender, int iTop, int iLeft, int iBottom, int iRight);
  /// <param name="sender">object</param>
  /// <param name="iColIndex">Spaltenindex</param>
  /// <param name="iNewWidth">neue Spaltenbreite</param>
  /// <param name="bMouseResize">Spaltenbreite von der Maus verändert (für Column Aggregation)</param>
  public delegate void nmEventHandlerColumnResize(object sender, int iColIndex, int iNewWidth, bool bMouseResize);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerFastGridCellEnter(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerFastGridScrool(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  /// <returns>ein Control</returns>
  public delegate Control nmEventHandlerFastGridQueryCurrentEditor(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="bIsVScroll">Horizantales oder vertikales Scrolling</param>
  public delegate void nmEventHandlerAfterGridScroll(object sender, bool bIsVScroll);
  /// <param name="sender">Referenz des Objektes</param>
  /// <returns>das Filter-Grid</returns>
  public delegate nmGridCtl nmEventHandlerQueryFilterGrid(object sender);
  /// <param name="sender">referenz des Objektes</param>
  public delegate void nmEventHandlerShowFilters(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerColumnInfoChange(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerBeforeGridScroll(object sender, bool bIsVScroll);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerBeforeUserInterfaceOperation(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerAfterUserInterfaceOperation(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  public delegate void nmEventHandlerUpdateFalseHeader(object sender);
  /// <param name="sender">Referenz des Objektes</param>
  /// <param name="bRetVal">Ergebnis der Prüfung der Clipboard-Daten</param>
  /// <returns>Abfrageergebnis</returns>
  public delegate bool nmEventHandlerGridClipBoardDataCheck(object sender, ref bool bRetVal);
  /// <param name="sender">Referenz des Objektes</param>
  /// <returns>Tabelle in einem String vorliegend (in Installationsformat)</returns>
  public delegate string nmEventHandlerQueryTableString(object sender);
  #endregion



  public partial class nmGridCtl : UserControl
  {
    #region Konstanten - Variablen -                                                                    *
    #region CoordinateTransform                                                                         *

    /// <summary>
    /// Public static fields, not constants. Changing them affects every grid in the process,
    /// including the menu step sizes.
    /// </summary>
    public static int ciMinColWidth = nmGridConst.ciMinColWidth;
    public static int ciMinRowHeight = nmGridConst.ciMinRowHeight;
    /// <summary>Zusätzlicher Offset pro Zelle</summary>
    public static int ciCellHeightOffset = 4;
    /// <summary>
    /// Zero, so cells get no extra width, unlike the 4 added to the height.
    /// </summary>
    public static int ciCellWidthOffset = 0;
    public static double m_dblCoordTransform = 14.4;
    public static int ciArrDimRow = nmGridConst.ciArrDimRow;
    public static int ciArrDimCol = nmGridConst.ciArrDimCol;

    #endregion
    /// <summary>
    /// Records which grid was used in the previous step. pcsNone means that has never been set.
    /// </summary>
    private enum PreviosColSet
    {   // ---->   wird in     m_ePreviousColSet eingesetzt <--------------
      /// <summary>nie gesetzt</summary>
      pcsNone = 0,
      /// <summary>im letzen Schritt wurde dieses Grid (MSFlexGrid) verwendet</summary>
      pcsFlex = 1,
      /// <summary>im letzen Schritt wurde das Andere Grid (nmFastGridCtl) verwendet</summary>
      pcsNormal = 2
    }

    /// <summary>
    /// Type DataGridTyp
    /// </summary>
    private enum GridType
    {
      /// <summary>
      /// The default until InitSpecFuncButton sets the type. In that state isInputGrid,
      /// isOutputGrid and isSyntheticGrid are all false.
      /// </summary>
      Undefined = 0,
      /// <summary>
      /// Grid für eingabedaten: DualGridMain.ctrDataGridMain.ciProgPropertyInputGrid
      /// </summary>
      Input = 1,
      /// <summary>
      /// Grid für Ausgabedaten: DualGridMain.ctrDataGridMain.ciProgPropertyOutputGrid
      /// </summary>
      Output = 2,
      /// <summary>
      /// Grifd für synthetische Daten: zur Zeit nicht verwendet
      /// </summary>
      Synthetic = 3,
    }
    #endregion
    /// <summary>
    /// Mouse auf dem Grid, wenn bearbeitet wird
    /// </summary>
    private enum MouseScrollValues
    {
      // --- Ziehen der Maus ausser Grid-Area?? ---
      msvUpNone = 0,
      /// <summary>
      /// Values are powers of two so directions can be combined as flags. For example, up and left
      /// together give 1 | 4 = 5.
      /// </summary>
      msvUp = 1,
      msvDown = 2,
      msvLeft = 4,
      msvRight = 8,
    }
    /// <summary>
    /// Art der Größenänderung mit der Maus
    /// </summary>
    private enum nmGridMouseResizeType
    {
      None = 0,
      Column = 1,
      Row = 2,
    }

    #region Menü               *
    #region Event - Resize     *

    private void mniGridWidthMore_Click(object sender, System.EventArgs e)
    {
      // Every user-interface handler is bracketed by these two events. The after-event sits in
      // finally, so listeners always get a matching after call, even when the operation throws.
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // One click widens the column by the minimum column width. The menu step equals that
        // constant.
        MenuGridChangeColWidth(nmGridCtl.ciMinColWidth);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }

    private void mniGridWidthLess_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // A negated step narrows the column by the same amount the width command adds.
        MenuGridChangeColWidth(-nmGridCtl.ciMinColWidth);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }

    private void mniGridHeightMore_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // Row height changes in steps of the minimum row height.
        MenuGridChangeRowHeight(nmGridCtl.ciMinRowHeight);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    } 
    
    private void mniGridHeightLess_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridChangeRowHeight(-nmGridCtl.ciMinRowHeight);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion

    #region Event - Cut/Copy/Paste/Add/Delete *
    #region Menü - Ereignis mniGridCopyRow_Click * S21

    private void mniGridCopyRow_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // true also copies the titles along with the values.
        MenuGridCopy(true /* true-, denn dann werden die Beschreibung kopiert*/);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridCutRow_Click   * S21
    private void mniGridCutRow_Click(object sender, EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // true cuts the titles together with the values.
        MenuGridCut(true /* fCutGridTitles = true*/);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridPasteRow_Click * S21

    private void mniGridPasteRow_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // true inserts the titles together with the pasted values.
        MenuGridPaste(true /* insertTitles = true*/);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridAddRow_Click   * S21

    private void mniGridAddRow_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridRowAdd(true);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridDeleteRow_Click * S21
    private void mniGridDeleteRow_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        DeleteRowsByUser();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #endregion
    #region MenuGridOrientationSwitch                                                                   *
    /// <summary>
    /// Public and bracketed by its own before/after events. Called from the menu handler, the
    /// events nest, so listeners see two before and two after calls for one click.
    /// </summary>
    public void MenuGridOrientationSwitch()
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // Toggles between the two orientations. Any value other than Vertical becomes Vertical.
        this.HeaderOrientation = this.HeaderOrientation == nmGridHeaderOrientation.Vertical
          ? nmGridHeaderOrientation.Horizontal
          : nmGridHeaderOrientation.Vertical;
      }

      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }

    private void mniGridOrientationSwitch_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridOrientationSwitch();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridColHide_Click                                   S21-WP-0016-LIEFGRD *

    private void mniGridColHide_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridColHide();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridColUnhide_Click                                 S21-WP-0016-LIEFGRD *

    private void mniGridColUnhide_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridColUnhide();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniGridColMove_Click                                   S21-WP-0016-LIEFGRD *

    private void mniGridColMove_Click(object sender, EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridColMove();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region mniAutoWidthAll_Click   * S21-WP-0016-LIEFGRD

    private void mniAutoWidthAll_Click(object sender, System.EventArgs e)
    {
      // The before-event fires outside the try, so the position saves below also run after it.
      this.FireBeforeUserInterfaceOperation();

      // Cursor, scroll and selection positions are saved before Col/ColSel are overwritten below.
      // The finally block restores them, so the user's view is unchanged even if auto width
      // throws.
      Point p = GridCurPosGet();
      Point p1 = GridCurScrollPosGet();
      Point p2 = GridCurSelPosGet();
      try
      {
        // Redraw stays off while the selection is changed and restored, so the temporary full
        // selection is never painted.
        Redraw = false;
        // Selecting from column 0 to Cols - 1 makes MenuGridAutoWidth cover every column, not just
        // the user's selection.
        grdMain.Col = 0;
        grdMain.ColSel = grdMain.Cols - 1;
        MenuGridAutoWidth();
      }
      finally
      {
        this.GridCurPosSet(p);
        this.GridCurScrollPosSet(p1);
        this.GridCurSelPosSet(p2);

        // Redraw is switched back on only after positions are restored, so the first repaint
        // already shows the original view.
        this.Redraw = true;

        this.FireAfterUserInterfaceOperation();
      }

    }
    #endregion
    #region Menü - Ereignis mniAutoWidth_Click      * S21-WP-0016-LIEFGRD

    private void mniAutoWidth_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridAutoWidth();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniAutoHeight_Click     * S21-WP-0016-LIEFGRD

    private void mniAutoHeight_Click(object sender, EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridAutoHeight();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region mniSelectRows_Click     * S21-WP-0016-LIEFGRD

    private void mniSelectRows_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridSelectRows();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Menü - Ereignis mniExport_Click         * S21-WP-0016-LIEFGRD

    private void mniExport_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();

      try
      {
        // Exports with titles.
        MenuGridExportToFile(true /* mit Title*/);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region mniSelectAll_Click      * S21-WP-0016-LIEFGRD

    private void mniSelectAll_Click(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridSelectAll();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region mniGridColumns_Click    * S21-WP-0016-LIEFGRD

    private void mniGridColumns_Click(object sender, EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuGridColumns();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }

    }

    #endregion

    #region mniGridShowFilters_Click * S21-WP-0016-LIEFGRD

    private void mniGridShowFilters_Click(object sender, EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        MenuShowFilters();
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #endregion
    #region Globale Steuer-Events                                                                       *
    private void nmGridCtl_VisibleChanged(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // The false header is only updated when the control becomes visible. Hiding it does
        // nothing beyond the events.
        if (this.Visible)
        {
          this.UpdateFalseHeader();
        }
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }

    private void nmGridCtl_Load(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // Set once the Load event has run.
        m_bLoaded = true;

      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Editor-Events                                                                               *
    private void Editor_Leave(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        EditEnd(true);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    private void Editor_LostFocus(object sender, System.EventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        EditEnd(false);
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }

    private void Editor_KeyDown(object sender, KeyEventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // Reset first, so keys not listed in the switch always pass through unhandled.
        e.Handled = false;
        switch (e.KeyCode)
        {
          case Keys.Escape:
            // With Alt, Shift or Control held, the key is left unhandled (Handled stays false) and
            // the editor keeps it. The finally still fires the after-event.
            if (e.Alt || e.Shift || e.Control) return;
            // Escape passes true to EditEnd, the same argument as Editor_Leave. Return passes
            // false, like Editor_LostFocus.
            EditEnd(true);
            // Marked handled so the key is not processed again after the edit has ended.
            e.Handled = true;
            break;
          case Keys.Return:
            if (e.Alt || e.Shift || e.Control) return;
            EditEnd(false);
            e.Handled = true;
            break;
        }
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion

    #region pnlFalseHeader                                                                              *
    protected void pnlFalseHeader_Paint(object sender, PaintEventArgs e)
    {
      this.FireBeforeUserInterfaceOperation();
      try
      {
        // Draws through CreateGraphics of the panel, not through e.Graphics. The using block
        // disposes the Graphics object.
        using (Graphics g = pnlFalseHeader.CreateGraphics())
        {
          // Clear Header - white or gray may be drawn previously
          g.FillRectangle(new SolidBrush(pnlFalseHeader.BackColor), pnlFalseHeader.Bounds);

          // White borders top-left
          Pen p = new Pen(Color.White);
          p.Width = 1;
          g.DrawLine(p, new Point(0, 0), new Point(pnlFalseHeader.Width, 0));
          g.DrawLine(p, new Point(0, 0), new Point(0, pnlFalseHeader.Height));

          // Black borders right-bottom
          p = new Pen(Color.Black);
          // Right and bottom lines use Width - 1 and Height - 1 so they stay inside the panel.
          // Width or Height would fall one pixel outside.
          g.DrawLine(p, new Point(pnlFalseHeader.Width - 1, 0), new Point(pnlFalseHeader.Width - 1, pnlFalseHeader.Height - 1));
          g.DrawLine(p, new Point(0, pnlFalseHeader.Height - 1), new Point(pnlFalseHeader.Width - 1, pnlFalseHeader.Height - 1));
        }
      }
      finally
      {
        this.FireAfterUserInterfaceOperation();
      }
    }
    #endregion
    #region Wichtige Button                                                                             *
    private void pbAddRow_Click(object sender, System.EventArgs e)
    {
      // Only fires DoAddRow, without the before/after user-interface events the menu handlers
      // send. The row itself is added by the listener.
      this.FireDoAddRow();
      return;

    }

    private bool isInputGrid
    {
      get { return GridType.Input == _gridType; }
    }
    private bool isOutputGrid
    {
      get { return GridType.Output == _gridType; }
    }
    private bool isSyntheticGrid
    {
      get { return GridType.Synthetic == _gridType; }
    }

    /// <summary>
    /// Must be called before the button is used. It sets the grid type, and the isInputGrid and
    /// isOutputGrid checks depend on it.
    /// </summary>
    public void InitSpecFuncButton(Image img, string sToolTipText, bool bDeleteRow, bool visible = true)
    {

      // bDeleteRow alone decides the grid type. true makes an input grid and false an output grid,
      // so this method never sets Synthetic or Undefined.
      this._gridType = (bDeleteRow ? GridType.Input : GridType.Output);

      // löschen Button anzeigen? je nachdem was uns da übergeben wurde sollte
      // anzuzeigen sein oder nicht - es wird also versucht das Ding aus dem UI rauszunehmen, und in ziehen Reihen
      // nur anzuzeigen
      pbDeleteRow.Visible = bDeleteRow;

      pbDoSpecFunc.Image = img;
      pbDoSpecFunc.Enabled = true;
      pbDoSpecFunc.Visible = visible;
      // Sent to the back only when visible, so it does not cover neighbouring controls laid over
      // the same area.
      if (pbDoSpecFunc.Visible)
        pbDoSpecFunc.SendToBack();

      // An output grid starts with its button narrowed to the width of the delete button and
      // disabled. It is only enabled later by SetEnabledState4OutDoSpecFunc when the selection
      // holds data.
      if (this.isOutputGrid)
      {
        // diesen Button noch kleiner machen
        pbDoSpecFunc.Width = pbDeleteRow.Width;
        pbDoSpecFunc.FlatStyle = FlatStyle.Flat;
        pbDoSpecFunc.Enabled = false;

        // Refresh repaints the narrowed, flat, disabled button at once. It is skipped while
        // hidden.
        if (pbDoSpecFunc.Visible)
          pbDoSpecFunc.Refresh();

      }

      toolTip.SetToolTip(pbDoSpecFunc, sToolTipText);

    }
    /// <summary>
    /// Keeps the special-function button of an output grid enabled only while the selection covers
    /// at least one row holding a value.
    /// </summary>
    private void SetEnabledState4OutDoSpecFunc()
    {

      // Only output grids go on. Input, synthetic and undefined grids return here and keep
      // whatever enabled state the button already has.
      if (this.isInputGrid || !this.isOutputGrid)
        return;

      int iRowStart, iRowEnd;

      // check Row-Values from Selection
      GetCurrentRowStartEnd(out iRowStart, out iRowEnd);

      // Without a data row (RowCount of 1 or less is the header only), the method returns early.
      // The button keeps its current enabled state instead of being disabled.
      if (iRowStart <= 0 || iRowEnd <= 0 || this.RowCount <= 1)
        return;

      // The button is enabled as soon as one selected row has a non-null value in column 1. Only
      // when every row in the range is null does the code fall through to disable it.
      for (int iRow = iRowStart; iRow <= iRowEnd; iRow++)
      {
        if (this.ValueFromCell(iRow, 1) != null)
        {
          this.pbDoSpecFunc.Enabled = true;
          return;
        }
      }

      // default + initial
      this.pbDoSpecFunc.Enabled = false;

    }
    /// <summary>
    /// Returns the selected logical row range, 1-based, ordered and never below 1, for either
    /// header orientation.
    /// </summary>
    private void GetCurrentRowStartEnd(out int iRowSelStart, out int iRowSelEnd)
    {
      // With vertical header orientation the logical data rows are laid out as grid columns, so
      // the row range is read from Col/ColSel instead of Row/RowSel.
      bool bHorizontal = m_HeaderOrientation == nmGridHeaderOrientation.Horizontal;

      iRowSelStart = bHorizontal ? grdMain.Row : grdMain.Col;
      // Row 0 (or column 0 in vertical orientation) is the fixed header. A selection starting
      // there is clamped to the first data row, so callers never get 0 as a row index.
      if (iRowSelStart == 0)
        iRowSelStart = 1;
      iRowSelEnd = bHorizontal ? grdMain.RowSel : grdMain.ColSel;
      if (iRowSelEnd == 0)
        iRowSelEnd = 1;

      // A selection dragged upwards or leftwards leaves Row greater than RowSel. Swapping
      // guarantees iRowSelStart <= iRowSelEnd, so loops can count upwards. Example: Row = 7,
      // RowSel = 3 gives 3..7.
      if (iRowSelStart > iRowSelEnd)
      {
        int i = 0;

        i = iRowSelEnd;
        iRowSelEnd = iRowSelStart;
        iRowSelStart = i;
      }
    }
    private void pbDoSpecFunc_Click(object sender, System.EventArgs e)
    {
      int iRowStart, iRowEnd;

      GetCurrentRowStartEnd(out iRowStart, out iRowEnd);


      // The handler receives the ordered range from GetCurrentRowStartEnd, so the start is at
      // least 1 and never after the end.
      this.FireDoSpecFunc(iRowStart, iRowEnd);

      // vielleicht geändert?
      this.SetEnabledState4OutDoSpecFunc();

    }
    private void pbDeleteRow_Click(object sender, System.EventArgs e)
    {
      // The button calls MenuGridRowsDelete(false), not DeleteRowsByUser like the menu item. The
      // two paths can behave differently.
      MenuGridRowsDelete(false);
    }
    #endregion

  } // ende nmGridCtl
}
