/*
 * Turns user input on the embedded flex grid into grid actions and outward events. It covers a
 * filtered window procedure, the grid's own mouse, key and cell events, the drag auto-scroll timer
 * and the context menu. The handlers wrap their work between FireBeforeUserInterfaceOperation and
 * FireAfterUserInterfaceOperation, with the After call in a finally block, so subscribers get
 * paired notices even on early return. Mouse resizing of columns and rows takes three steps that
 * share m_Resizing, m_iResizingGridIndex and m_iResizingMousePos: mouse down picks the border,
 * mouse move redraws a guide line, and mouse up applies the size and resets the state to -1. The
 * event accessors wrap private delegates, and each Fire method supplies a default answer when
 * nobody has subscribed.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using MSFlexGridLib;
using AxMSFlexGridLib;

using nmWinControls;

using nmSharedConst;
using nmShared;

namespace nmGrid
{

    public partial class nmGridCtl : UserControl
    {
        #region Соответствие простых обработчиков актам передачи информации через интерфейс

        /// <summary>
        /// Lets a subscriber allow or veto deletion of a row range; the accessors forward to the
        /// private delegate hRowsDeleteIsEnabled.
        /// </summary>
        public event nmEventHandlerRowsDeleteIsEnabled RowsDeleteIsEnabled
        {
            add { hRowsDeleteIsEnabled += value; }
            remove { hRowsDeleteIsEnabled -= value; }
        }
        /// <summary>
        /// With no subscriber deletion is allowed and true comes back. Otherwise the delegate
        /// decides, and with several subscribers only the return value of the last one invoked
        /// counts, as with any multicast delegate.
        /// </summary>
        private bool FireRowsDeleteIsEnabled(int iRowIndexFrom, int iRowIndexTo)
        { return hRowsDeleteIsEnabled == null || hRowsDeleteIsEnabled(this, iRowIndexFrom, iRowIndexTo); }

        /// <summary>
        /// Raised at the start of the user-interaction handlers in this class, before they do any
        /// work.
        /// </summary>
        private event nmEventHandlerBeforeUserInterfaceOperation hBeforeUserInterfaceOperation;
        public event nmEventHandlerBeforeUserInterfaceOperation BeforeUserInterfaceOperation
        {
            add { hBeforeUserInterfaceOperation += value; }
            remove { hBeforeUserInterfaceOperation -= value; }
        }
        /// <summary>
        /// Does nothing when there are no subscribers, so handlers can call it without checking.
        /// </summary>
        private void FireBeforeUserInterfaceOperation()
        { if (hBeforeUserInterfaceOperation != null) hBeforeUserInterfaceOperation(this); }

        /// <summary>
        /// Passes a row range to a subscriber-defined action; this class only forwards the range.
        /// </summary>
        private event nmEventHandlerDoSpecFunc hDoSpecFunc;
        public event nmEventHandlerDoSpecFunc DoSpecFunc
        {
            add { hDoSpecFunc += value; }
            remove { hDoSpecFunc -= value; }
        }
        /// <summary>
        /// A no-op when nobody subscribed.
        /// </summary>
        private void FireDoSpecFunc(int iRowIndexFrom, int iRowIndexTo)
        { if (hDoSpecFunc != null) hDoSpecFunc(this, iRowIndexFrom, iRowIndexTo); }

        private event nmEventHandlerDoAddRow hDoAddRow;
        public event nmEventHandlerDoAddRow DoAddRow
        {
            add { hDoAddRow += value; }
            remove { hDoAddRow -= value; }
        }
        /// <summary>
        /// A no-op when nobody subscribed.
        /// </summary>
        private void FireDoAddRow()
        { if (hDoAddRow != null) hDoAddRow(this); }

        /// <summary>
        /// Counterpart of BeforeUserInterfaceOperation, raised when a handler's work is over.
        /// </summary>
        private event nmEventHandlerAfterUserInterfaceOperation hAfterUserInterfaceOperation;
        public event nmEventHandlerAfterUserInterfaceOperation AfterUserInterfaceOperation
        {
            add { hAfterUserInterfaceOperation += value; }
            remove { hAfterUserInterfaceOperation -= value; }
        }
        /// <summary>
        /// Called from finally blocks, so it also runs when a handler returned early or threw.
        /// </summary>
        private void FireAfterUserInterfaceOperation()
        { if (hAfterUserInterfaceOperation != null) hAfterUserInterfaceOperation(this); }

        private event nmEventHandlerModifyMenuBeforePopUp hModifyMenuBeforePopUp;
        public event nmEventHandlerModifyMenuBeforePopUp ModifyMenuBeforePopUp
        {
            add { hModifyMenuBeforePopUp += value; } // при присоединении обработчика не генерим это событие
            remove { hModifyMenuBeforePopUp -= value; }
        }
        /// <summary>
        /// Hands the live mnuGrid to subscribers. mnuGrid_Popup calls this last, after its own
        /// Visible and Enabled settings, so subscriber changes to the menu win.
        /// </summary>
        private void FireModifyMenuBeforePopUp()
        { if (hModifyMenuBeforePopUp != null) hModifyMenuBeforePopUp(this, mnuGrid); }

        private event nmEventHandlerAfterPaint hAfterPaint;
        public event nmEventHandlerAfterPaint AfterPaint
        {
            add { hAfterPaint += value; }
            remove { hAfterPaint -= value; }
        }

        /// <summary>
        /// Forwards the painted cell range (top, left, bottom, right) that
        /// grdMain_AfterMPntBeforeSlctPnt receives from the grid.
        /// </summary>
        private void FireAfterPaint(int iTop, int iLeft, int iBottom, int iRight)
        { if (hAfterPaint != null) hAfterPaint(this, iTop, iLeft, iBottom, iRight); }

        private event nmEventHandlerShowFilters hShowFilters;
        public event nmEventHandlerShowFilters ShowFilters
        {
            add { hShowFilters += value; }
            remove { hShowFilters -= value; }
        }
        /// <summary>
        /// A no-op when nobody subscribed.
        /// </summary>
        private void FireShowFilters()
        { if (hShowFilters != null) hShowFilters(this); }

        private event nmEventHandlerQueryTableString hQueryTableString;
        public event nmEventHandlerQueryTableString QueryTableString
        {
            add { hQueryTableString += value; }
            remove { hQueryTableString -= value; }
        }
        /// <summary>
        /// Returns an empty string when unsubscribed; with several subscribers the last one's
        /// string is returned.
        /// </summary>
        protected string FireQueryTableString()
        { if (hQueryTableString != null) return hQueryTableString(this); else return ""; }

        private event nmEventHandlerQueryFilterGrid hQueryFilterGrid;
        public event nmEventHandlerQueryFilterGrid QueryFilterGrid
        {
            add { hQueryFilterGrid += value; }
            remove { hQueryFilterGrid -= value; }
        }
        /// <summary>
        /// Returns null when unsubscribed, so callers must cope with having no filter grid.
        /// </summary>
        protected nmGridCtl FireQueryFilterGrid()
        { if (hQueryFilterGrid != null) return hQueryFilterGrid(this); else return null; }

        private event nmEventHandlerGridMouseMoveLogical hGridMouseMoveLogical;
        public event nmEventHandlerGridMouseMoveLogical GridMouseMoveLogical
        {
            add { hGridMouseMoveLogical += value; }
            remove { hGridMouseMoveLogical -= value; }
        }
        /// <summary>
        /// Converts the pixel position into a logical row and column with RowIndexByY and
        /// ColIndexByX and offers them to the subscriber. needDoDefault starts false, so the cell
        /// tooltip runs when there is no subscriber or it returned false, and
        /// ShowCellNoEnoughRoomTooltip is on. A true return from the subscriber suppresses the
        /// tooltip.
        /// </summary>
        protected void FireGridMouseMoveLogical(AxMSFlexGridLib.DMSFlexGridEvents_MouseMoveEvent e)
        {
            bool needDoDefault = false;
            int curRow = this.RowIndexByY(new Point(e.x, e.y));
            int curCol = this.ColIndexByX(new Point(e.x, e.y));

            if (hGridMouseMoveLogical != null)
                needDoDefault = hGridMouseMoveLogical(this, curRow, curCol);
            if (!needDoDefault && this.ShowCellNoEnoughRoomTooltip)
                this.ShowCellNoEnoughRoomTooltipDo(curRow, curCol);
        }

        private event nmEventHandlerIsMainVerbEnabled hIsMainVerbEnabled;
        public event nmEventHandlerIsMainVerbEnabled IsMainVerbEnabled
        {
            add { hIsMainVerbEnabled += value; }
            remove { hIsMainVerbEnabled -= value; }
        }
        /// <summary>
        /// With no subscriber the verb counts as enabled and bHandled stays false, so callers such
        /// as mnuGrid_Popup apply their own fallback. A subscriber makes its answer final by
        /// setting bHandled to true.
        /// </summary>
        protected bool FireIsMainVerbEnabled(nmMainVerbs nmVerb, out bool bHandled)
        {
            bHandled = false;
            if (hIsMainVerbEnabled == null)
                return true;
            else
            {
                return hIsMainVerbEnabled(this, nmVerb, out bHandled);
            }
        }
        #endregion

        #region nmGrid_hWindowProc

        /// <summary>
        /// Message filter for the grid window: true means the message is consumed, false lets
        /// normal processing go on. Only ten message kinds are examined. Any other message returns
        /// false before the Before notice, so the Before/After pair is raised only for those kinds.
        /// </summary>
        public Boolean WindowProc(IntPtr hWnd, uint uMsg, int wParam, int lParam)
        {
            // Проверка по uMsg на состав нужных нам событий позволяет уменьшить количество вызовов
            if ((uMsg == /*WM_VSCROLL*/ 0x0115)
                || (uMsg == /*WM_HSCROLL*/ 0x0114)
                || (uMsg == /*WM_MOUSEACTIVATE*/ 0x0021)
                || (uMsg == /*WM_KILLFOCUS*/ 0x0008)
                || (uMsg == /*WM_LBUTTONUP*/ 0x0202)
                || (uMsg == /*WM_MOUSEMOVE*/ 0x0200)
                || (uMsg == /*WM_LBUTTONDOWN*/ 0x0201)
                || (uMsg == /*WM_RBUTTONDOWN*/ 0x0204)
                || (uMsg == /*WM_MOUSEWHEEL*/ 0x020A)
                || (uMsg == /*WM_KEYDOWN*/ 0x0100))
                FireBeforeUserInterfaceOperation();
            else
                return false; // не наше событие - не обрабатываем

            try
            {
                switch (uMsg)
                {
                    //=====================================================================================
                    case /*WM_VSCROLL*/ 0x0115:
                        // Thumb dragging on the vertical bar is reported with true for vertical.
                        // The message still passes on, so the grid scrolls itself.
                        if (nmWin32.LoWord(wParam) == /*SB_THUMBTRACK*/ 0x8) // прижатый скроллинг
                            FireAfterGridScroll(true);
                        return false;

                    case /*WM_HSCROLL*/ 0x0114: // скроллинг
                        // Same as the vertical case, reported with false for horizontal.
                        if (nmWin32.LoWord(wParam) == /*SB_THUMBTRACK*/ 0x8)
                            FireAfterGridScroll(false);
                        return false;

                    //============================================================================
                    case /*WM_MOUSEACTIVATE*/ 0x0021:
                        // A click that lands on a scroll bar is announced before the scroll
                        // happens. The hit-test code in the low word of lParam picks vertical
                        // (true) or horizontal (false); other hit-tests are ignored and activation
                        // goes ahead.
                        if (nmWin32.LoWord(lParam) == /*HTVSCROLL*/ 0x7)
                        {
                            FireBeforeGridScroll(true);
                        }
                        else if (nmWin32.LoWord(lParam) == /*HTHSCROLL*/ 0x6)
                        {
                            FireBeforeGridScroll(false);
                        }
                        return false;

                    case /*WM_MOUSEMOVE*/ 0x0200:
                        // While a combo-box editor is open, a mouse move first tries to end
                        // editing; when EditEnd returns true the message is consumed.
                        if (this.m_bIsCmbBoxEditor && this.EditEnd(false))
                            return true;

                        // A size pointer here means a resize started on mouse down. When wParam is
                        // exactly MK_LBUTTON, meaning the left button with no other button or key
                        // flags, the move becomes a synthetic grid mouse-move with button 1. That
                        // lets grdMain_Grid_MouseMoveEvent redraw the guide line, and swallowing
                        // the message keeps the grid from starting a selection.
                        if (grdMain.MousePointer == MousePointerSettings.flexSizeNS
                            || grdMain.MousePointer == MousePointerSettings.flexSizeEW)
                        { // нажата левая кнопка мыши
                            if (wParam == 0x0001/*MK_LBUTTON*/)
                            {
                                AxMSFlexGridLib.DMSFlexGridEvents_MouseMoveEvent e = new AxMSFlexGridLib.DMSFlexGridEvents_MouseMoveEvent((short)1, (short)0, nmWin32.LoWord(lParam), nmWin32.HiWord(lParam));
                                grdMain_Grid_MouseMoveEvent(this, e);
                                return true;
                            }
                        }

                        // обрабатываем движения мышки
                        if (wParam == 0x0001/*MK_LBUTTON*/)
                        {// left button is down and user moves the mouse
                            // Drag selection: CheckTimerFromCoor is given the pointer position,
                            // and when it returns false the selection is set straight from the
                            // mouse coordinates. The message passes on in both cases.
                            if (!CheckTimerFromCoor((short)nmWin32.LoWord(lParam), (short)nmWin32.HiWord(lParam)))
                                grdMain.SetSelectFromMouseCor();
                            return false;
                        }
                        else
                            return false;

                    //===============================================================================
                    case /*WM_RBUTTONDOWN*/ 0x0204:
                        // Right click moves the current cell to the pointer and focuses the grid,
                        // then consumes the message.
                        grdMain.SetSelCurFromMouseCor(false);
                        grdMain.Focus();

                        return true;
                    //=============================================================================
                    case /*WM_LBUTTONDOWN*/ 0x0201:
                        // Closes an open combo-box editor before the click is handled.
                        if (m_bIsCmbBoxEditor)
                            EditEnd(false);
                        ((Control)this.grdMain.Grid).Focus();  // чтобы работали обработчики KeyDown и KeyPressed

                        if (grdMain.MousePointer == MousePointerSettings.flexSizeEW
                                || grdMain.MousePointer == MousePointerSettings.flexSizeNS)
                        {
                            // Start of a column or row resize. The mouse is captured to the grid
                            // window, and the previous capture handle is kept in oldCaptureHwnd
                            // for restoring on button up. A synthetic mouse-down with button 0 is
                            // then passed to grdMain_Grid_MouseDownEvent, which records the resize
                            // target.
                            this.oldCaptureHwnd = nmWin32.SetCapture((IntPtr)grdMain.hWnd);
                            AxMSFlexGridLib.DMSFlexGridEvents_MouseDownEvent e = new AxMSFlexGridLib.DMSFlexGridEvents_MouseDownEvent((short)0, (short)0, nmWin32.LoWord(lParam), nmWin32.HiWord(lParam));
                            grdMain_Grid_MouseDownEvent(this, e);
                            return true;
                        }
                        else
                        {
                            // Only a plain left press, with no Shift or Ctrl flags in wParam,
                            // moves the current cell and takes capture; the result is kept in
                            // m_bLastRowNotHeader. The message is consumed either way, so the grid
                            // does not run its own click selection.
                            if (wParam == 0x0001/*MK_LBUTTON*/)
                            {
                                //переместить selcurrent в точку и захватить окно - механизм таймера не нужен
                                m_bLastRowNotHeader = grdMain.SetSelCurFromMouseCor(true);
                                ((Control)this.grdMain.Grid).Capture = true;
                            }
                            return true;
                        }
                    //===============================================
                    case /*WM_LBUTTONUP*/ 0x0202:
                        // drop captures
                        if (grdMain.MousePointer == MousePointerSettings.flexSizeEW
                            || grdMain.MousePointer == MousePointerSettings.flexSizeNS)
                        {
                            // Ends a resize capture and gives capture back to whichever window
                            // held it before the resize began. The saved handle is then cleared,
                            // so a later release cannot restore it again.
                            nmWin32.ReleaseCapture();
                            if (this.oldCaptureHwnd != IntPtr.Zero)
                            {
                                nmWin32.SetCapture(this.oldCaptureHwnd);
                            }
                            oldCaptureHwnd = IntPtr.Zero;
                        }
                        //!!! обязательно оставлять focus на сетке, т.к. иногда после сброса capture focus уносится 
                        //  с сетки, а после этого сетка все равно получает хинты
                        grdMain.Focus();
                        // Stops any drag auto-scroll and releases the capture taken on left button
                        // down; returning false lets the grid finish its own button-up work.
                        StopScrollTimer();
                        ((Control)grdMain.Grid).Capture = false;
                        return false;
                    //===============================================
                    case /*WM_MOUSEWHEEL*/ 0x020A:
                        // The signed high word of wParam is the wheel delta. A negative delta
                        // scrolls down one row while the last row is not visible, and a positive
                        // one scrolls up one row while row 1 is hidden. Each message moves exactly
                        // one row whatever the delta size, and nothing moves while grdMain.Row is
                        // 0.
                        if (nmWin32.HiWord(wParam) < 0 && grdMain.Row > 0
                                && !grdMain.get_RowIsVisible(grdMain.Rows - 1)
                            )
                        {
                            grdMain.TopRow = grdMain.TopRow + 1;
                        }
                        if (nmWin32.HiWord(wParam) > 0 && grdMain.Row > 0
                                && !grdMain.get_RowIsVisible(1))
                        {
                            grdMain.TopRow = grdMain.TopRow - 1;
                        }
                        // Runs the same path as the grid's own fast scroll, ending edits and
                        // updating the false header. The message is then consumed so the grid does
                        // not scroll a second time.
                        grdMain_hFastGridScrool(null);
                        return true;
                    // посылается активному окну и редактору
                    case /*WM_KEYDOWN*/ 0x0100:
                        // Page Up and Page Down page through grdMain and are consumed. End and
                        // Home are consumed with no action, so the grid never handles them itself.
                        if (wParam == /*VK_NEXT*/(int)Keys.PageDown)
                            grdMain.PageDown();
                        else if (wParam == /*VK_PRIOR*/(int)Keys.PageUp)
                            grdMain.PageUp();

                        if ((wParam == /*VK_PRIOR*/(int)Keys.PageUp)
                            || (wParam == /*VK_NEXT*/(int)Keys.PageDown)
                            || (wParam == /*VK_END*/(int)Keys.End)
                            || (wParam == /*VK_HOME*/(int)Keys.Home))
                            return true;

                        bool shift;
                        // Shift counts only when it is the sole modifier; Shift with Ctrl falls
                        // through to moving the current cell instead of growing the selection.
                        shift = (Control.ModifierKeys == Keys.Shift);

                        // Each arrow key grows the selection in its direction when Shift is held
                        // and otherwise moves the current cell. The key is consumed in both cases.
                        // These calls pass true, while the auto-scroll timer's calls pass false.
                        if (wParam == /*VK_LEFT*/(int)Keys.Left)
                        {
                            if (shift)
                                grdMain.MoveSelectLeft(true);
                            else
                                grdMain.MoveSelCurLeft();
                            return true;
                        }
                        else if (wParam == /*VK_RIGHT*/(int)Keys.Right)
                        {
                            if (shift)
                                grdMain.MoveSelectRight(true);
                            else
                                grdMain.MoveSelCurRight();
                            return true;
                        }
                        else if (wParam == /*VK_UP*/(int)Keys.Up)
                        {
                            if (shift)
                                grdMain.MoveSelectUp(true);
                            else
                                grdMain.MoveSelCurUp();
                            return true;
                        }
                        else if (wParam == /*VK_DOWN*/(int)Keys.Down)
                        {
                            if (shift)
                                grdMain.MoveSelectDown(true);
                            else
                                grdMain.MoveSelCurDown();
                            return true;
                        }
                        // Other keys go on to the grid's normal processing.
                        return false;
                    default:
                        return false;
                }
            }
            finally
            {
                // Pairs with the Before notice given for accepted messages, including those that
                // return true or throw.
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Returns at once when the auto-scroll timer is already off, so the button-up case can
        /// call it unconditionally. Otherwise it stops the timer and calls grdMain_Grid_EnterCell
        /// with null arguments, which raises CellEnter for the cell where the drag ended.
        /// </summary>
        private void StopScrollTimer()
        {
            if (!timerMouseScroll.Enabled)
                return;
            timerMouseScroll.Stop();
            timerMouseScroll.Enabled = false;
            grdMain_Grid_EnterCell(null, null); // после захвата окна и расхвата редактор может не возникнуть автоматически
        }

        // для авторастягивания при скролинге
        private void OnTimer(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick moves the selection one step in every direction flagged in
            // m_curMouseScrollDirection, then re-arms the timer with an interval based on how long
            // the step took.
            FireBeforeUserInterfaceOperation();
            try
            {
                // m_bOnTimer is cleared in the finally block, on the early returns as well as on
                // normal exit.
                if (m_bOnTimer) // таймер может прерваться и возникнут напложения
                    return;
                m_bOnTimer = true;

                // When the grid no longer holds mouse capture, the direction is reset to none, so
                // the check below stops the timer.
                if (m_curMouseScrollDirection != MouseScrollValues.msvUpNone
                    && !((Control)grdMain.Grid).Capture)
                { // can happen at red filter squares resize during mouse scrolling
                    m_curMouseScrollDirection = MouseScrollValues.msvUpNone;
                }
                if (m_curMouseScrollDirection == MouseScrollValues.msvUpNone)
                {
                    StopScrollTimer();
                    return;
                }

                DateTime cur1 = nmSharedConst.DateTimeExtension.NowUTC(default(DateTime));
                // The timer is stopped during the step so ticks cannot pile up while the selection
                // moves and pending messages are pumped.
                timerMouseScroll.Stop();
                timerMouseScroll.Enabled = false;
                // m_curMouseScrollDirection is tested as a bit set, so a diagonal drag with both
                // the up and left bits set moves up and left in one tick.
                if (((int)m_curMouseScrollDirection & (int)MouseScrollValues.msvLeft) == (int)MouseScrollValues.msvLeft)
                    grdMain.MoveSelectLeft(false);
                if (((int)m_curMouseScrollDirection & (int)MouseScrollValues.msvRight) == (int)MouseScrollValues.msvRight)
                    grdMain.MoveSelectRight(false);
                if (((int)m_curMouseScrollDirection & (int)MouseScrollValues.msvUp) == (int)MouseScrollValues.msvUp)
                    grdMain.MoveSelectUp(false);
                if (((int)m_curMouseScrollDirection & (int)MouseScrollValues.msvDown) == (int)MouseScrollValues.msvDown)
                    grdMain.MoveSelectDown(false);
                // Pumping messages here lets the grid repaint before the second time reading, so
                // the measured step includes drawing.
                Application.DoEvents();
                DateTime cur2 = nmSharedConst.DateTimeExtension.NowUTC(default(DateTime));
                int i1 = (int)(cur2.Subtract(cur1).TotalMilliseconds * 2); // секспериментируем и прикидываем 
                // The next interval is twice the measured step time, and never under 50 ms. A step
                // of 40 ms gives 80 ms, while a step of 10 ms gives 20 ms, which is raised to 50.
                timerMouseScroll.Interval = i1 < 50 ? 50 : i1;
                timerMouseScroll.Enabled = true;
                timerMouseScroll.Start();
            }
            catch (Exception) { /*чтобы ни на какое окно вообще не влияло*/ }
            finally
            {
                m_bOnTimer = false;
                FireAfterUserInterfaceOperation();
            }
        }

        #endregion

        #region События жизненного цикла и механизма скроллинга и пользовательского взаимодействия с элементами наследнегов Grid
        /// <summary>
        /// Any panel resize rebuilds the false header through UpdateFalseHeader.
        /// </summary>
        private void pnls_Resize(object sender, System.EventArgs e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                UpdateFalseHeader();
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Paint callback from grdMain; it forwards the painted range to AfterPaint subscribers.
        /// </summary>
        private void grdMain_AfterMPntBeforeSlctPnt(int iTop, int iLeft, int iBottom, int iRight)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                FireAfterPaint(iTop, iLeft, iBottom, iRight);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Scroll notice from grdMain, also called with a null sender by the wheel case of
        /// WindowProc. A call made while m_bScroll is set returns without work. Otherwise it ends
        /// any edit with EditEnd(true), raises Scroll and updates the false header.
        /// </summary>
        private void grdMain_hFastGridScrool(object sender)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                if (m_bScroll)
                    return;
                m_bScroll = true;

                EditEnd(true); // редактор завершit в любом случае
                FireScroll(null);
                UpdateFalseHeader();
            }
            finally
            {
                m_bScroll = false;
                FireAfterUserInterfaceOperation();
            }
        }

        // при любом растягивании grid
        private void grdMain_Resize(object sender, System.EventArgs e)
        {
            // A call made while m_bResize is set returns without work; otherwise the false header
            // is rebuilt for the new grid size.
            FireBeforeUserInterfaceOperation();
            try
            {
                if (m_bResize)
                    return;
                m_bResize = true;
                UpdateFalseHeader();
            }
            finally
            {
                m_bResize = false;
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// A column width change reported by grdMain is raised again as ColumnResize with false as
        /// the last argument, while the mouse-up resize path passes true.
        /// </summary>
        private void grdMain_hColumnResize(object sender, int iColIndex, int iNewWidth)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                FireColumnResize(iColIndex, iNewWidth, false);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Works only while the grid is redrawing. It raises CellEnter for the current cell and
        /// then refreshes the delete button. The button is enabled only for an input grid with more
        /// than one row, so a RowCount of 1 disables it. The DoSpecFunc enabled state is refreshed
        /// afterwards.
        /// </summary>
        private void grdMain_hFastGridCellEnter(object sender)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                if (grdMain.Redraw) // иначе при скроллинге курсор по клавиатуре заперт за экраном уже проскроченным
                {
                    FireCellEnter(this.CurrentRowIndex, this.CurrentColumnIndex, CurrentValue);
                    this.pbDeleteRow.Enabled = this.isInputGrid && this.RowCount > 1;
                    this.SetEnabledState4OutDoSpecFunc();
                }
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        private void grdMain_hUpdateFalseHeader(object sender)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                UpdateFalseHeader();
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Public query from grdMain for the active editor control: the editor while editing, null
        /// otherwise.
        /// </summary>
        public Control grdMain_hQueryCurrentEditor(object sender)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                return (IsEditing ? CurrentEditor : null);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        #endregion

        #region Обработчики grid по-умолчанию
        /// <summary>
        /// First offers the move to the logical mouse-move event. With a button down, it redraws
        /// the resize guide line and stores the position in m_iResizingMousePos, but only if mouse
        /// down picked a border. With no button down, it only picks the pointer shape: EW over a
        /// column border, NS over a row border, and the arrow elsewhere or when resizing is not
        /// allowed. Column borders are checked first, and WindowProc reads this pointer on later
        /// messages to tell whether a resize is starting.
        /// </summary>
        private void grdMain_Grid_MouseMoveEvent(System.Object sender, AxMSFlexGridLib.DMSFlexGridEvents_MouseMoveEvent e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                FireGridMouseMoveLogical(e);
                if (e.button != 0)
                {
                    if (CanDoColOrRowResize() && m_iResizingGridIndex >= 0)
                    {
                        switch (m_Resizing)
                        {
                            case nmGridMouseResizeType.Column:
                                this.ResizingColLineRedraw(e.x);
                                this.m_iResizingMousePos = e.x;
                                break;
                            case nmGridMouseResizeType.Row:
                                this.ResizingRowLineRedraw(e.y);
                                this.m_iResizingMousePos = e.y;
                                break;
                        }
                    }
                }
                else
                {
                    grdMain.MousePointer = !CanDoColOrRowResize() ? MousePointerSettings.flexArrow
                                           : ((ResizingGetColByX(new Point(e.x, e.y)) >= 0) ? MousePointerSettings.flexSizeEW
                                              : ((ResizingGetRowByY(new Point(e.x, e.y))) >= 0 ? MousePointerSettings.flexSizeNS
                                                 : MousePointerSettings.flexArrow));
                }
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Keyboard verbs. Enter or F2 with no modifier opens the editor. Shift+Insert pastes, and
        /// a plain Insert adds a row. Ctrl+C, Ctrl+V and Ctrl+X copy, paste and cut; Ctrl is tested
        /// as a flag, so Ctrl+Shift combinations also match. A plain Delete removes rows through
        /// DeleteRowsByUser, and other keys are ignored here.
        /// </summary>
        private void grdMain_Grid_KeyDownEvent(System.Object sender, AxMSFlexGridLib.DMSFlexGridEvents_KeyDownEvent e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                switch ((Keys)e.keyCode)
                {
                    case Keys.Return:
                    case Keys.F2:
                        if (Control.ModifierKeys == Keys.None)
                            EditBegin(true, null);
                        return;
                    case Keys.Insert:
                        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                            MenuGridPaste(true);
                        else if (Control.ModifierKeys == Keys.None)
                            MenuGridRowAdd(true);
                        return;
                    case Keys.C:
                        if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                            MenuGridCopy(true);
                        return;
                    case Keys.Delete:
                        if (Control.ModifierKeys == Keys.None)
                            this.DeleteRowsByUser();
                        return;
                    case Keys.V:
                        if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                            MenuGridPaste(true);
                        return;
                    case Keys.X:
                        if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                            MenuGridCut(true);
                        return;
                }
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Unlike grdMain_hFastGridCellEnter, this does not refresh the delete button;
        /// StopScrollTimer also calls it with null arguments.
        /// </summary>
        private void grdMain_Grid_EnterCell(System.Object sender, System.EventArgs e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                if (grdMain.Redraw) // иначе при скроллинге курсор по клавиатуре заперт за экраном уже проскроченным
                    FireCellEnter(this.CurrentRowIndex, this.CurrentColumnIndex, CurrentValue);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Typing starts editing with the typed character as the initial text. Only plain or
        /// Shift-only presses count, and only for letters, digits, '-', '+', '.' and space. Shift+A
        /// begins editing with "A", while Ctrl+A does nothing here.
        /// </summary>
        private void grdMain_Grid_KeyPressEvent(System.Object sender, AxMSFlexGridLib.DMSFlexGridEvents_KeyPressEvent e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                if (Control.ModifierKeys == Keys.None
                        || (Keys.Shift == Control.ModifierKeys))
                {
                    char kA = (char)e.keyAscii;
                    if (System.Char.IsLetterOrDigit(kA) || kA == '-' || kA == '+' || kA == '.' || kA == ' ')
                    {
                        // Only the low byte of keyAscii is used, and it is turned into text
                        // through Encoding.Default rather than the char cast used for the test
                        // above.
                        string s = System.Text.Encoding.Default.GetString(new byte[] { (byte)e.keyAscii });
                        EditBegin(false, s);
                    }
                }
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Opens the editor with the same arguments as Enter or F2.
        /// </summary>
        private void grdMain_Grid_DblClick(object sender, System.EventArgs e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                EditBegin(true, null);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Finishes a resize that mouse down picked; nothing happens while m_iResizingGridIndex is
        /// -1. The new size is the release position minus the column's left edge or the row's top
        /// edge. A column starting at x 100 released at x 180 gets width 80.
        /// </summary>
        private void grdMain_Grid_MouseUpEvent(System.Object sender, AxMSFlexGridLib.DMSFlexGridEvents_MouseUpEvent e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                if (m_iResizingGridIndex >= 0)
                {
                    switch (m_Resizing)
                    {
                        case nmGridMouseResizeType.Column:
                            // The orientation switch has only a default branch, so every
                            // orientation takes this path.
                            switch (m_HeaderOrientation)
                            {
                                default:/*nmGridHeaderDefault*/
                                    ResizingColLineHide();
                                    int iColIndex = m_iResizingGridIndex;
                                    GridSetColWidthInternal(iColIndex, e.x - GridGetColLeft(iColIndex), true);
                                    // The width is read back from the grid after setting, so
                                    // subscribers see the value the grid holds, not the raw mouse
                                    // difference.
                                    FireColumnResize(iColIndex, GridGetColWidth(iColIndex), true);
                                    break;
                            }
                            break;
                        case nmGridMouseResizeType.Row:
                            this.ResizingRowLineHide();
                            GridSetRowHeight(m_iResizingGridIndex,
                                    e.y - GridGetRowTop(m_iResizingGridIndex));
                            FireRowResize(m_iResizingGridIndex, GridGetRowHeight(m_iResizingGridIndex));
                            break;
                    }
                    // Resetting both values to -1 makes the next mouse up a no-op until a new
                    // border is picked.
                    m_iResizingGridIndex = m_iResizingMousePos = -1;
                    this.grdMain.MousePointer = MSFlexGridLib.MousePointerSettings.flexArrow;
                    // Column info, the false header and the display are refreshed after either
                    // kind of resize.
                    FireColumnInfoChange();
                    UpdateFalseHeader();
                    grdMain.Refresh();
                }
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Ends any edit first. If resizing is allowed, a column border is tried first and a row
        /// border second; the matched index goes to m_iResizingGridIndex and the out parameter
        /// stores the border position in m_iResizingMousePos. With no match, or with resizing not
        /// allowed, the state goes to None and -1, so the following mouse up does nothing.
        /// </summary>
        private void grdMain_Grid_MouseDownEvent(System.Object sender, AxMSFlexGridLib.DMSFlexGridEvents_MouseDownEvent e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                EditEnd(false);
                if (CanDoColOrRowResize())
                {
                    m_iResizingGridIndex = ResizingGetColByX(new Point(e.x, e.y), out m_iResizingMousePos);
                    if (m_iResizingGridIndex >= 0)
                    {
                        m_Resizing = nmGridMouseResizeType.Column;
                        grdMain.MousePointer = MSFlexGridLib.MousePointerSettings.flexSizeEW;
                    }
                    else if ((m_iResizingGridIndex = ResizingGetRowByY(new Point(e.x, e.y), out m_iResizingMousePos)) >= 0)
                    {
                        m_Resizing = nmGridMouseResizeType.Row;
                        grdMain.MousePointer = MSFlexGridLib.MousePointerSettings.flexSizeNS;
                    }
                    else
                    {
                        grdMain.MousePointer = MousePointerSettings.flexArrow;
                        m_Resizing = nmGridMouseResizeType.None;
                        m_iResizingGridIndex = m_iResizingMousePos = -1;
                    }
                }
                else
                {
                    grdMain.MousePointer = MousePointerSettings.flexArrow;
                    m_Resizing = nmGridMouseResizeType.None;
                    m_iResizingGridIndex = m_iResizingMousePos = -1;
                }
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        /// <summary>
        /// Sets Visible and Enabled on each context-menu item just before it opens. Visibility
        /// comes from bits of m_FlagsOfUserOperationsEnabled. Enabled first asks
        /// FireIsMainVerbEnabled, and when no subscriber handled the verb it falls back to a
        /// default from the grid state.
        /// </summary>
        private void mnuGrid_Popup(System.Object sender, System.EventArgs e)
        {
            FireBeforeUserInterfaceOperation();
            EditEnd(false);
            try
            {
                bool handled;
                bool irx = (this.CurrentColumnIndex >= 0);
                bool irColsExist = (this.ColCount > 0);
                // isr1 and deleteRowsAllowed both mean that columns exist and there are at least
                // two rows. This is the fallback for most items, so with a RowCount of 1 the sort,
                // size, copy, cut, delete and select items are disabled unless a subscriber
                // decides otherwise.
                bool isr1 = irColsExist && this.RowCount > 1;
                bool irColCountBiggerThan0 = irColsExist;
                bool deleteRowsAllowed = isr1;
                
                // The property value is combined with the field only for the paste item below.
                int flagsOfUserOperationsEnabled = this.FlagsOfUserOperationsEnabled;
                // The column-related items fall back to enabled only while HeaderOrientation is
                // Vertical.
                bool isOrientedNormal = this.HeaderOrientation == nmGridHeaderOrientation.Vertical;

                mniGridSortAsc.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Sort) != 0;
                mniGridSortAsc.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbDoSortAsc, out handled);
                if (!handled)
                    mniGridSortAsc.Enabled = deleteRowsAllowed;

                mniGridSortDesc.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Sort) != 0;
                mniGridSortDesc.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbDoSortDesc, out handled);
                if (!handled)
                    mniGridSortDesc.Enabled = deleteRowsAllowed;

                mniGridWidthLess.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Resize) != 0;
                mniGridWidthLess.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbCellSizeSmallerLeft, out handled);
                if (!handled)
                    mniGridWidthLess.Enabled = deleteRowsAllowed;

                mniGridWidthMore.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Resize) != 0;
                mniGridWidthMore.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbCellSizeBiggerRight, out handled);
                if (!handled)
                    mniGridWidthMore.Enabled = deleteRowsAllowed;

                mniGridHeightLess.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Resize) != 0;
                mniGridHeightLess.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbCellSizeSmallerUp, out handled);
                if (!handled)
                    mniGridHeightLess.Enabled = deleteRowsAllowed;

                mniGridHeightMore.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Resize) != 0;
                mniGridHeightMore.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbCellSizeBiggerDown, out handled);
                if (!handled)
                    mniGridHeightMore.Enabled = deleteRowsAllowed;

                mniGridCopyRow.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Copy) != 0;
                mniGridCopyRow.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbCopy, out handled);
                if (!handled)
                    mniGridCopyRow.Enabled = deleteRowsAllowed;

                // Cut is shown only when both the cut flag and the copy flag are set.
                bool isCutVisible = ((m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Delete) != 0
                        &&
                        (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Copy) != 0);
                mniGridCutRow.Visible = isCutVisible;
                mniGridCutRow.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbCut, out handled);
                if (!handled)
                    mniGridCutRow.Enabled = deleteRowsAllowed;

                // Paste is shown only when the Paste bit is set in both the
                // FlagsOfUserOperationsEnabled property and the field.
                mniGridPasteRow.Visible = ((flagsOfUserOperationsEnabled & m_FlagsOfUserOperationsEnabled) & (int)nmFlagsOfUserOperationsEnabled.Paste) != 0;
                mniGridPasteRow.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbPaste, out handled);
                if (!handled)
                    mniGridPasteRow.Enabled = irColsExist;

                mniGridAddRow.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Insert) != 0;
                mniGridAddRow.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbDoAdd, out handled);
                if (!handled)
                    mniGridAddRow.Enabled = irColsExist;

                // Delete is shown for either the Delete bit or the RowsDelete bit.
                mniGridDeleteRow.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Delete) != 0
                        || (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.RowsDelete) != 0;
                mniGridDeleteRow.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbDoDelete, out handled);
                if (!handled)
                    mniGridDeleteRow.Enabled = deleteRowsAllowed;

                mniGridOrientationSwitch.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Orientation) != 0;
                mniGridOrientationSwitch.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridHeaderOrientationSwitch, out handled);
                if (!handled)
                    mniGridOrientationSwitch.Enabled = true;

                mniGridColumns.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Columns) != 0;
                mniGridColumns.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridColumnsSelect, out handled);
                if (!handled)
                    mniGridColumns.Enabled = irx && isOrientedNormal;

                mniGridShowFilters.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Filters) != 0;
                mniGridShowFilters.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbShowFilters, out handled);
                if (!handled)
                    mniGridShowFilters.Enabled = true;

                mniGridColHide.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Hide) != 0;
                mniGridColHide.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridColumnsHide, out handled);
                if (!handled)
                    mniGridColHide.Enabled = irx && isOrientedNormal;

                mniGridColUnhide.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Hide) != 0;
                mniGridColUnhide.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridColumnsUnhide, out handled);
                if (!handled)
                    mniGridColUnhide.Enabled = irColCountBiggerThan0 && isOrientedNormal;

                bool movingAbilityTempS = false;
                mniGridColMove.Visible = (m_FlagsOfUserOperationsEnabled & (int)nmFlagsOfUserOperationsEnabled.Move) != 0;
                // Move is enabled if either direction is, and with no subscriber both calls return
                // true. The second call's out flag lands in movingAbilityTempS, and the
                // current-column fallback applies only when neither out flag was set. Because ||
                // short-circuits, an enabled left verb means the right verb is never asked and
                // movingAbilityTempS stays false.
                mniGridColMove.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbMoveGridColumnLeft, out handled)
                         || FireIsMainVerbEnabled(nmMainVerbs.mbMoveGridColumnRight, out movingAbilityTempS);
                if (!handled && !movingAbilityTempS)
                    mniGridColMove.Enabled = mniGridColMove.Enabled && irx;

                // Both auto-width items are always shown and share one Enabled value, falling back
                // to isr1.
                mniAutoWidthAll.Visible = mniAutoWidth.Visible = true;
                mniAutoWidthAll.Enabled = mniAutoWidth.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridColumnWidthAuto, out handled);
                if (!handled)
                    mniAutoWidthAll.Enabled = mniAutoWidth.Enabled = isr1;

                mniAutoHeight.Visible = true;
                mniAutoHeight.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridRowHeightAuto, out handled);
                if (!handled)
                    mniAutoHeight.Enabled = deleteRowsAllowed;

                mniSelectRows.Visible = true;
                mniSelectRows.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridRowsSelect, out handled);
                if (!handled)
                    mniSelectRows.Enabled = deleteRowsAllowed;

                mniSelectAll.Visible = true;
                mniSelectAll.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridSelectAll, out handled);
                if (!handled)
                    mniSelectAll.Enabled = deleteRowsAllowed;

                mniExport.Visible = true;
                mniExport.Enabled = FireIsMainVerbEnabled(nmMainVerbs.mbGridSave2File, out handled);
                if (!handled)
                    mniExport.Enabled = deleteRowsAllowed;

                // Separator visibility is adjusted once every item's visibility is settled and
                // before subscribers get the menu.
                nmContextMenuHelper.SetSeparatorsVisible(mnuGrid);

                // Called last, so changes a subscriber makes here override the settings above.
                FireModifyMenuBeforePopUp();
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        private void mniGridSortAsc_Click(object sender, System.EventArgs e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                // Sorts in ascending order through MenuGridSort.
                MenuGridSort(nmGridSortDirection.Ascendent);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        private void mniGridSortDesc_Click(System.Object sender, System.EventArgs e)
        {
            FireBeforeUserInterfaceOperation();
            try
            {
                // Sorts in descending order through MenuGridSort.
                MenuGridSort(nmGridSortDirection.Descendent);
            }
            finally
            {
                FireAfterUserInterfaceOperation();
            }
        }

        #endregion
    }
}
