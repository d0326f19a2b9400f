using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace nmTextView
{
    /// <summary>
    /// Control draws selectable text
    /// </summary>
    public partial class nmTextViewer : UserControl, IMessageFilter
    {
        private System.Windows.Forms.Panel pnlMain;
        /// <summary>
        /// Horizontal bar; its range and value are in pixels, because UpdateScrollOnResize sizes it
        /// from LinePixelLengthMax.
        /// </summary>
        private System.Windows.Forms.HScrollBar scrollH;
        /// <summary>
        /// Vertical bar; its range and value are in lines, because UpdateScrollOnResize sizes it
        /// from the line count.
        /// </summary>
        private System.Windows.Forms.VScrollBar scrollV;
        /// <summary>
        /// Drives drag selection while the cursor is outside pnlText. pnlText_MouseMove turns it on
        /// there and off back inside, and mouse-up stops it.
        /// </summary>
        private System.Timers.Timer timerMouse;
        /// <summary>
        /// The panel that DrawLines paints on. It holds the Win32 caret and the keyboard focus, and
        /// every Graphics used for measuring is created from it.
        /// </summary>
        private nmTextViewerPanel pnlText;
        private System.ComponentModel.Container components = null;

        #region SPECIAL SYMBOLS and COLORS
        /// <summary>
        /// Text color used for the substituted tab, space and line-end glyphs, and only while
        /// ShowSpecialSymbols is on.
        /// </summary>
        static Color SpecialColor = Color.FromArgb(175, 175, 175);
        /// <summary>
        /// Glyphs that replace a tab, a space and the line end when special symbols are shown.
        /// </summary>
        static char SpecialTab = '→'; //0026
        static char SpecialSpace = '∙'; //00B7
        static char SpecialCrLf = '¶';
        /// <summary>
        /// Cached one-character string, so DrawString can pass the line-end glyph to
        /// DrawSpecialSymbols without building a string on each line.
        /// </summary>
        private string SpecialCrLfString = SpecialCrLf.ToString();
        #endregion

        #region CURRENT SYMBOL TYPES
        /// <summary>
        /// Kinds of character runs in DrawString. Tab and Space runs go through DrawSpecialSymbols,
        /// so they can be substituted and tinted; Other runs go through DrawGeneralSymbols.
        /// </summary>
        private enum CurrentSymbolTypes
        {
            Tab, Space, Other
        };
        #endregion

        #region TEXT SELECTION MODES
        /// <summary>
        /// m_selectMode holds the mode while a drag or a held Shift is active. m_selectModeLast
        /// keeps the mode that decides how the stored selection is drawn, measured and copied.
        /// </summary>
        public enum TextSelectMode
        {
            None, Standart, Rect,
            // The names 028 (nmProjSettingsAuto.ParamParsing.cs) uses: stream selection of text, and the
            // rectangular selection of columns and rows.
            Text = Standart, Column = Rect, Row = Rect
        };
        #endregion

        #region WIN32 MESSAGES
        //
        // WIN32 messages and flags
        //
        private const uint WM_PAINT = 0x0f;
        private const uint WM_SETREDRAW = 0x0B;
        private const uint WM_ERASEBKGND = 0x14;
        private const uint WM_ACTIVATEAPP = 0x1c;
        /// <summary>
        /// WM_SETFOCUS, WM_KILLFOCUS and WM_ERASEBKGND are switched on in OnWindowProc. The button,
        /// wheel and key messages are matched in PreFilterMessage.
        /// </summary>
        private const uint WM_SETFOCUS = 0x07;
        private const uint WM_KILLFOCUS = 0x08;
        private const uint WM_HSCROLL = 0x0114;
        private const uint WM_VSCROLL = 0x0115;
        private const uint WM_SYSCOMMAND = 0x0112;
        private const uint WM_MOUSEACTIVATE = 0x21;
        private const uint WM_MOUSEMOVE = 0x0200;
        private const uint WM_LBUTTONDOWN = 0x0201;
        private const uint WM_LBUTTONUP = 0x0202;
        private const uint WM_LBUTTONDBLCLK = 0x0203;
        private const uint WM_RBUTTONDOWN = 0x0204;
        private const uint WM_RBUTTONUP = 0x0205;
        private const uint WM_KEYDOWN = 0x0100;
        private const uint WM_KEYUP = 0x0101;
        private const uint WM_MOUSEWHEEL = 0x020a;
        //
        // Virtual key state
        //
        private const Int16 MK_SHIFT = 4;
        private const Int16 MK_CONTROL = 8;
        private const Int16 WHEEL_DELTA = 120;	// Value for rolling one detent
        /// <summary>
        /// Compared with the WParam of WM_KEYDOWN and WM_KEYUP, so that a held Shift turns keyboard
        /// stream selection on and off.
        /// </summary>
        private const int VK_SHIFT = 0x10;
        //
        // DrawText flag constants
        //
        private const uint DT_CALCRECT = 0x400;
        /// <summary>
        /// DT_NOPREFIX keeps '&amp;' from being read as a mnemonic marker. DT_SINGLELINE keeps each
        /// call to one line. With DT_CALCRECT, DrawText only measures into the RECT.
        /// </summary>
        private const uint DT_NOPREFIX = 0x800;
        private const uint DT_SINGLELINE = 32;
        #endregion

        #region VARIABLES
        //
        //
        //
        private bool _showSpecialSymbols = false;	//display or hide the special \, \r, \n, \t, space symbols

        //
        // Members
        //
        private nmLineList m_posList = new nmLineList();	//positions of lines
        /// <summary>
        /// Pixel height of one line, set by RecalcClientCharRect. Every line-to-pixel conversion
        /// multiplies by it and PixelToCharPos and CountInClientRect divide by it, so it has to be
        /// set before they run.
        /// </summary>
        private int m_iLineHeight;

        /// <summary>
        /// Index of the first visible line. Compared with line indices and multiplied by
        /// m_iLineHeight wherever client Y values are built.
        /// </summary>
        private int m_iScrollPosV = 0;	//vertical current scroll position
        /// <summary>
        /// Horizontal scroll offset in pixels. It is subtracted from text X positions to get client
        /// X.
        /// </summary>
        private int m_iScrollPosH = 0;	//horizontal current scroll position

        /// <summary>
        /// Tag set by Select(object). While it is not null, DrawLines highlights the elements
        /// carrying that tag instead of the user selection. A mouse placement of the caret clears
        /// it, and so does CorrectSelectedElem when the element under the caret no longer has this
        /// tag.
        /// </summary>
        private object _selectedObj = null;
        /// <summary>
        /// The entry of m_selList that contains the caret. CorrectSelectedElem keeps it current,
        /// and it is what SelectedElem, MouseDblClick and SelectionChanged report.
        /// </summary>
        private nmTextViewerSelection _selectedElem = null;

        //
        // Selection mechanics:
        //
        // Non selected:
        //		m_CaretPosChar==m_SelPosChar (Both are empty)
        // Normal selection:
        //		m_CaretPosChar - beginning of selection
        //		m_SelPosChar - end of selection
        // Rect selection:
        //		Selection is done by coordinates stored in m_SelPosPixelR and m_SelPosPixelR2
        //
        private Point m_CaretPosChar = new Point(0, 0);   //char and line of the caret (beginning of selection)
        /// <summary>
        /// X is the pixel width of the caret line's text before the caret, without horizontal
        /// scroll. Y is line index times m_iLineHeight. SetCaretPos subtracts both scroll offsets
        /// from these to place the Win32 caret.
        /// </summary>
        private Point m_CaretPosPixel = new Point(0, 0);	//caret position in pixels
        private Point m_SelPosChar = new Point(0, 0);	//end of selection
        /// <summary>
        /// SetCaretByClientPixelPos overwrites m_SelPosPixelR on each call, so during a drag it
        /// follows the mouse. m_SelPosPixelR2 keeps the caret pixel from when SetCaretByPos last
        /// moved the anchor. Rectangle selection uses the X of both, divided by the width of a
        /// space, as its columns.
        /// </summary>
        private Point m_SelPosPixelR = new Point(0, 0); //position where user started selection. was not available for user
        private Point m_SelPosPixelR2 = new Point(0, 0);//position where user stopped mouse while selecting
        /// <summary>
        /// Tagged highlight ranges supplied by callers through ElemList. DrawLines paints those
        /// overlapping the visible lines over the plain text and under the user selection.
        /// </summary>
        private nmTextViewerSelectionList m_selList = new nmTextViewerSelectionList();	//static selections of text

        // CRITICAL: Set default selection colors here
        private Color m_SelectionForeColor = SystemColors.HighlightText;
        private Color m_SelectionBackColor = SystemColors.Highlight;
        /// <summary>
        /// DrawLines uses this pair instead of the active pair when pnlText does not have focus.
        /// </summary>
        private Color m_SelectionForeColorInactive = SystemColors.InactiveCaptionText;
        private Color m_SelectionBackColorInactive = SystemColors.InactiveCaption;

        /// <summary>
        /// Set on mouse press and on Shift down. Reset to None on mouse up, Shift up, focus loss,
        /// Select and a new Lines list. While it is not None, SetCaretByPos leaves the selection
        /// anchor where it is, so the caret moves away from it and extends the selection.
        /// </summary>
        private TextSelectMode m_selectMode;		//are we selecting any text now
        /// <summary>
        /// Read by SelectMode, getSelectedRect, SelectedText and DrawLines to choose between stream
        /// and rectangle handling. Mouse up does not reset it, so a finished selection keeps being
        /// drawn in its mode.
        /// </summary>
        private TextSelectMode m_selectModeLast;	//last selection mode used to select text
        /// <summary>
        /// Set by the Load handler; the Resize handler does nothing until then.
        /// </summary>
        private bool m_bLoaded = false;

        //
        // Drawing methods additional data
        // Saving this data saves all the malloctm
        //
        IntPtr _hDc = IntPtr.Zero;
        /// <summary>
        /// Rebuilt on each DrawLines from the m_selList entries that overlap the visible lines.
        /// FireMouseGoingThroughElem hit-tests against it, so only elements visible at the last
        /// paint are reported.
        /// </summary>
        nmTextViewerSelectionList _drawingSelList = new nmTextViewerSelectionList();

        bool _shown = false;

        //NOTE: These variables are used to draw line numbers into off-screen bitmap
        System.Drawing.Bitmap _drawBufferNumbers;
        #endregion

        #region STATIC WIN API ROUTINES
        //
        //
        //

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        [DllImport("user32.dll")]
        private static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);

        /// <summary>
        /// Solid caret (no bitmap), 2 pixels wide and one line tall.
        /// </summary>
        private static void CreateCaretDefault(IntPtr hWnd, int iLineHeight)
        {
            CreateCaret(hWnd, IntPtr.Zero, 2, iLineHeight);
        }

        [DllImport("user32.dll")]
        private static extern bool SetCaretPos(int X, int Y);

        [DllImport("user32.dll")]
        private static extern bool ShowCaret(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool HideCaret(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool DestroyCaret();

        [DllImport("user32.dll")]
        private static extern bool GetCursorPos(out Point lpPoint);

        [DllImport("user32.dll")]
        private static extern bool ScreenToClient(IntPtr hWnd, ref Point lpPoint);

        [DllImport("user32.dll", EntryPoint = "DrawText", CharSet = CharSet.Ansi)]
        private static extern int DrawTextAnsi(IntPtr hDC, string lpString, int nCount, ref RECT lpRect, uint uFormat);
        [DllImport("user32.dll", EntryPoint = "DrawText", CharSet = CharSet.Unicode)]
        private static extern int DrawTextUnicode(IntPtr hDC, string lpString, int nCount, ref RECT lpRect, uint uFormat);

        [DllImport("user32.dll")]
        private static extern int FillRect(IntPtr hDC, ref RECT pRect, IntPtr hBrush);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateSolidBrush(uint crColor);
        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("GDI32.dll")]
        private static extern bool DeleteObject(IntPtr objectHandle);

        [DllImport("GDI32.dll")]
        private static extern uint SetTextColor(IntPtr hdc, uint crColor);
        [DllImport("GDI32.dll")]
        private static extern uint SetBkColor(IntPtr hdc, uint crColor);
        [DllImport("GDI32.dll")]
        private static extern uint GetBkColor(System.IntPtr hdc);


        //
        // Convert RGB format
        //
        private static uint RGB(byte r, byte g, byte b)
        {
            // Packs into a Win32 COLORREF laid out as 0x00BBGGRR. For example, (255, 0, 0) gives
            // 0x0000FF and (0, 0, 255) gives 0xFF0000.
            return ((uint)r | ((uint)g << 8) | ((uint)b << 16));
        }

        //
        // Convert RGB format
        //

        static uint RGB(Color clr)
        {
            // The alpha channel is dropped, because GDI text and brush colors have none.
            return RGB(clr.R, clr.G, clr.B);
        }

        //
        // RECT
        //
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            /// <summary>
            /// Rectangle.Right and Bottom are X+Width and Y+Height, the same exclusive edges a
            /// Win32 RECT uses, so they copy across directly.
            /// </summary>
            public RECT(Rectangle rc)
            {
                Left = rc.Left; Top = rc.Top; Right = rc.Right; Bottom = rc.Bottom;
            }

            public RECT(int iLeft, int iTop, int iRight, int iBottom)
            {
                Left = iLeft; Top = iTop; Right = iRight; Bottom = iBottom;
            }

            /// <summary>
            /// Used to hand back the extent that DrawText fills in with DT_CALCRECT.
            /// </summary>
            public Size Size
            {
                get
                {
                    return new Size(Right - Left, Bottom - Top);
                }
            }
        }

        //
        // Extract <short = 2 bytes> from int = 4 bytes
        //
        private static Int16 LOWORD(int i)
        {
            // Low 16 bits. For a wheel WParam of 0xFF880008 this gives 8, the key-state flags.
            return ((Int16)(i & 0xffff));
        }

        private static Int16 HIWORD(int i)
        {
            // The arithmetic shift keeps the sign of the high word. A wheel WParam of 0xFF880000
            // gives -120, one detent toward the user.
            return ((Int16)(i >> 16));
        }

        private static byte HIBYTE(int i)
        {
            // Bits 8 to 15. A pressed key makes GetKeyState return a negative short such as
            // 0xFF80, giving 0xFF. A released, toggled key gives 0x0001, and its HIBYTE is 0.
            return ((byte)(i >> 8));
        }
        #endregion

        #region LOW-LEVEL PAINING ROUTINES - GDI+ >> WINDOWS GDI
        /// <summary>
        /// Expects the caller to have selected the control font into hDc. Tabs are measured as the
        /// single glyph they are drawn as, so "a\tb" measures like "a b" (or "a→b" with symbols
        /// shown), and caret and selection pixels match the drawn text.
        /// </summary>
        private Size MeasureString(string s, IntPtr hDc)
        {
            s = ReplaceSpecialSymbols(s);

            RECT tmp = new RECT(0, 0, 0, 0);
            int len = s.Length;
            // With DT_CALCRECT, DrawText only measures. tmp keeps the text extent. The substituted
            // glyphs are drawn through the Unicode call, other text through the ANSI one.
            if (_showSpecialSymbols)
                DrawTextUnicode(hDc, s, len, ref tmp, DT_NOPREFIX | DT_SINGLELINE | DT_CALCRECT);
            else
                DrawTextAnsi(hDc, s, len, ref tmp, DT_NOPREFIX | DT_SINGLELINE | DT_CALCRECT);
            return tmp.Size;
        }

        /// <summary>
        /// Tabs are always replaced, by a space or by the arrow glyph. Spaces are replaced by the
        /// dot glyph only when special symbols are shown. The length never changes, so character
        /// indices stay valid.
        /// </summary>
        private string ReplaceSpecialSymbols(string s)
        {
            s = s.Replace('\t', ShowSpecialSymbols ? SpecialTab : ' ');
            if (ShowSpecialSymbols)
                s = s.Replace(' ', SpecialSpace);

            return s;
        }

        /// <summary>
        /// Changing it repaints the whole control at once. Widths measured afterwards go through
        /// the Unicode DrawText path.
        /// </summary>
        public bool ShowSpecialSymbols
        {
            get { return _showSpecialSymbols; }
            set
            {
                // Setting the current value again skips the repaint.
                if (_showSpecialSymbols == value)
                    return;

                _showSpecialSymbols = value;
                Refresh();
            }
        }

        /// <summary>
        /// Draws one finished run of same-kind characters. pos is the index just past the run, so
        /// "ab c" flushes "ab" with pos 2 and len 2 and takes Substring(0, 2). start.X moves to the
        /// right edge of what was drawn, where the next run begins.
        /// </summary>
        private void DrawSubString(string s, IntPtr hDc, int pos, int len, CurrentSymbolTypes symbolType, ref Point start)
        {
            if (len <= 0)
                return;

            pos -= len;
            s = s.Substring(pos, len);

            RECT rc;
            if (CurrentSymbolTypes.Other == symbolType)
                DrawGeneralSymbols(s, hDc, len, ref start, out rc);
            else
                DrawSpecialSymbols(s, hDc, len, ref start, out rc);

            start.X = rc.Right;
        }

        /// <summary>
        /// Measures the run at the origin with DT_CALCRECT, moves that box to start, then draws
        /// into it. rc returns the drawn box, so the caller learns the right edge.
        /// </summary>
        private static void DrawGeneralSymbols(string s, IntPtr hDc, int len,
            ref Point start, out RECT rc)
        {
            rc = new RECT();
            DrawTextAnsi(hDc, s, len, ref rc, DT_NOPREFIX | DT_SINGLELINE | DT_CALCRECT);
            rc.Left += start.X;
            rc.Right += start.X;
            rc.Top += start.Y;
            rc.Bottom += start.Y;

            DrawTextAnsi(hDc, s, len, ref rc, DT_NOPREFIX | DT_SINGLELINE);
        }

        /// <summary>
        /// Tab and space runs go through the Unicode entry point so the substituted arrow and dot
        /// glyphs can be drawn. The text color switches to SpecialColor only while symbols are
        /// shown. The finally puts the previous color back for the runs that follow.
        /// </summary>
        private void DrawSpecialSymbols(string s, IntPtr hDc, int len,
            ref Point start, out RECT rc)
        {
            rc = new RECT();
            uint clrOld = 0;
            if (_showSpecialSymbols)
                clrOld = SetTextColor(hDc, RGB(SpecialColor));
            try
            {
                s = ReplaceSpecialSymbols(s);
                DrawTextUnicode(hDc, s, len, ref rc, DT_NOPREFIX
                    | DT_SINGLELINE | DT_CALCRECT);
                rc.Left += start.X;
                rc.Right += start.X;
                rc.Top += start.Y;
                rc.Bottom += start.Y;

                DrawTextUnicode(hDc, s, len, ref rc, DT_NOPREFIX
                    | DT_SINGLELINE);
            }
            finally
            {
                if (_showSpecialSymbols)
                    SetTextColor(hDc, clrOld);
            }
        }

        /// <summary>
        /// Either lengthens the current run by one or, when the character kind changes, draws the
        /// run so far and starts a new one-character run. For "a b": 'a' lengthens the initial
        /// Other run to 1, ' ' draws "a" and starts a Space run, 'b' draws " " and starts an Other
        /// run. DrawString then draws "b" after the loop.
        /// </summary>
        private bool HandleNewSymbol(string s, IntPtr hDc, int pos,
            CurrentSymbolTypes newSymbolType, ref CurrentSymbolTypes oldSymbolType, ref int len, ref Point start)
        {
            if (newSymbolType == oldSymbolType)
            {
                len++;
                return false;
            }

            DrawSubString(s, hDc, pos, len, oldSymbolType, ref start);
            oldSymbolType = newSymbolType;
            len = 1;
            return true;
        }

        /// <summary>
        /// Only rc.Left and rc.Top are used here, as the starting point. The right edge comes from
        /// the measured runs.
        /// </summary>
        private void DrawString(string s, IntPtr hDc, RECT rc, bool endOfLine = true)
        {
            {
                int pos = 0;
                // The run starts as an empty Other run. A leading tab or space flushes it with
                // length 0, and DrawSubString ignores that.
                CurrentSymbolTypes curSymbolTypes = CurrentSymbolTypes.Other;
                int curStrLen = 0;
                Point start = new Point(rc.Left, rc.Top);
                while (pos < s.Length)
                {
                    switch (s[pos])
                    {
                        case '\t':
                            HandleNewSymbol(s, hDc, pos, CurrentSymbolTypes.Tab, ref curSymbolTypes, ref curStrLen, ref start);
                            break;
                        case ' ':
                            HandleNewSymbol(s, hDc, pos, CurrentSymbolTypes.Space, ref curSymbolTypes, ref curStrLen, ref start);
                            break;
                        default:
                            HandleNewSymbol(s, hDc, pos, CurrentSymbolTypes.Other, ref curSymbolTypes, ref curStrLen, ref start);
                            break;
                    }

                    pos++;
                }

                // Draws the last run, which no change of character kind has flushed.
                DrawSubString(s, hDc, s.Length, curStrLen, curSymbolTypes, ref start);

                // Callers pass endOfLine only when the drawn piece reaches the end of the line, so
                // the ¶ glyph lands after the line's last character.
                if (_showSpecialSymbols && endOfLine)
                {
                    RECT rcEol;
                    DrawSpecialSymbols(SpecialCrLfString, hDc, 1, ref start, out rcEol);
                }
            }
        }
        #endregion

        #region WIN WINDOW PROCEDURE - MESSAGE PREFILTERING
        /// <summary>
        /// Runs for every message in the application's message loop. Returning true swallows the
        /// message. IsChild limits each case to windows inside this control.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            //
            // Handle mouse messages
            //
            if (WM_LBUTTONDBLCLK == m.Msg && IsChild(this.Handle, m.HWnd))
            {
                //
                // Do not allow cuaring other controls druing doublecick
                //
                FireMouseDblClick();
                return true;
            }

            // Press and release are not swallowed. Focus and the caret are reset first, then the
            // panel's MouseDown and MouseUp handlers still run.
            if (WM_LBUTTONDOWN == m.Msg || WM_LBUTTONUP == m.Msg)
            {
                if (IsChild(this.Handle, m.HWnd))
                {
                    //
                    // Mouse was down or up in the client area
                    //

                    pnlText.Focus();
                    ResetCaret();
                }
            }

            if (WM_MOUSEWHEEL == m.Msg && IsChild(this.Handle, m.HWnd))
            {
                // With nothing to scroll, the wheel is swallowed and does nothing.
                if (!scrollV.Enabled)
                    return true;

                // One detent is 120, so 120 away from the user gives zDelta -1 and scrolls 3 lines
                // up. -240 gives +2 and scrolls 6 lines down.
                short zDelta = (short)(-(HIWORD(unchecked((int)m.WParam.ToInt64())) / WHEEL_DELTA));
                short wKey = LOWORD(unchecked((int)m.WParam.ToInt64()));
                int pos = m_iScrollPosV + zDelta * 3;
                int iClientCount = CountInClientRect();
                // Keeps the top line at most Maximum - visible rows + 3. With 100 lines and 21
                // rows, the top line stops at 82.
                if (pos > scrollV.Maximum - iClientCount + 3)
                    pos = scrollV.Maximum - iClientCount + 3;
                if (pos < scrollV.Minimum)
                    pos = scrollV.Minimum;
                // Setting Value does not raise the Scroll event, so OnScrollV is called directly
                // to move the view and the caret.
                scrollV.Value = pos;
                OnScrollV(scrollV.Value, true);
                return true;
            }

            //
            // Key down
            //
            if (WM_KEYDOWN == m.Msg && m.HWnd == pnlText.Handle)
            {
                // Shift down starts keyboard stream selection unless a rectangle drag is in
                // progress. Auto-repeat only sets the same mode again.
                if (VK_SHIFT == (Int32)m.WParam && TextSelectMode.Rect != m_selectMode)
                {
                    m_selectMode = m_selectModeLast = TextSelectMode.Standart;
                }

                // Handled keys are swallowed so the panel does not process them too. Ctrl comes
                // from the live key state, not from the message.
                if (OnKeyDown((Keys)(int)m.WParam, CheckKeyState(Keys.ControlKey)))
                {
                    //
                    // Handled
                    //
                    if (TextSelectMode.Standart == m_selectMode)
                        Redraw();
                    return true;
                }
            }

            // Releasing Shift ends keyboard selection. The message is not swallowed.
            if (WM_KEYUP == m.Msg && m.HWnd == pnlText.Handle)
                if (VK_SHIFT == (Int32)m.WParam && TextSelectMode.Standart == m_selectMode)
                {
                    m_selectMode = TextSelectMode.None;
                    Redraw();
                }

            return false;
        }
        #endregion

        #region LOW-LEVEL DRAWING OF LINES
        /// <summary>
        /// Self-contained: takes a DC from pnlText, selects the control font as an HFONT, measures,
        /// and then puts the old font back before deleting the HFONT. A font must not be deleted
        /// while it is still selected into a DC, so that order matters.
        /// </summary>
        private Size MeasureString(string s)
        {
            using (Graphics g = pnlText.CreateGraphics())
            {
                IntPtr hDc = g.GetHdc();
                IntPtr hFontSelect = Font.ToHfont();
                IntPtr hOldFont = SelectObject(hDc, hFontSelect);
                Size size = MeasureString(s, hDc);
                SelectObject(hDc, hOldFont);
                DeleteObject(hFontSelect);
                g.ReleaseHdc(hDc);
                return size;
            }
        }

        /// <summary>
        /// Width of the first iSubLen characters of the given line. OnKeyDown_PageUp and PageDown
        /// use it for the caret X on the new line.
        /// </summary>
        private Size MeasureString(int iLineIndex, int iSubLen)
        {
            string s = m_posList.Substring(iLineIndex, 0, iSubLen, false);
            return MeasureString(s);
        }

        /// <summary>
        /// OnKeyDown_End pairs this width with character index Len as the caret position after the
        /// last character.
        /// </summary>
        private Size MeasureString(int iLine)
        {
            return MeasureString(iLine, -1);
        }

        /// <summary>
        /// With a brush and expandIfNeed, the background is painted from the text's right edge to
        /// the panel's right edge before the text is drawn. For text ending at 120 on a 350-pixel
        /// panel, 120 to 350 is filled, so no stale pixels stay right of short lines.
        /// </summary>
        private void DrawString(string s, IntPtr hDc, RECT rc, IntPtr hBrushBackground, bool expandIfNeed = true, bool endOfLine = true)
        {
            if (IntPtr.Zero != hBrushBackground & expandIfNeed)
            {
                //
                // Background should be visible till the end of panel
                //
                int rightClientRect = pnlText.ClientRectangle.Right;
                if (rightClientRect > rc.Right)
                {
                    // When horizontal scroll has pushed the text end left of the panel, the fill
                    // starts at 0.
                    RECT rcAdd = new RECT(rc.Right < 0 ? 0 : rc.Right, rc.Top, rightClientRect, rc.Bottom);
                    FillRect(hDc, ref rcAdd, hBrushBackground);
                }
            }
            DrawString(s, hDc, rc, endOfLine);
        }

        /// <summary>
        /// ptCharPos carries the character in X and the line in Y. This wrapper supplies the DC and
        /// font for the three-argument form.
        /// </summary>
        private Point PixelFromCharPos(Point ptCharPos)
        {
            Point ptPixelPos;
            using (Graphics g = pnlText.CreateGraphics())
            {
                IntPtr hDc = g.GetHdc();
                IntPtr hFontSelect = Font.ToHfont();
                IntPtr hOldFont = SelectObject(hDc, hFontSelect);
                ptPixelPos = PixelFromCharPos(hDc, ptCharPos.Y, ptCharPos.X);
                SelectObject(hDc, hOldFont);
                DeleteObject(hFontSelect);
                g.ReleaseHdc(hDc);
            }
            return ptPixelPos;
        }

        private Point PixelFromCharPos(IntPtr hDc, Int32 iLine, Int32 iChar)
        {
            nmLinePos linePos = m_posList[iLine];
            return new Point(iChar == 0 ? 0 : MeasureString(m_posList.Substring(iLine, 0, iChar, false), hDc).Width,
                iLine * m_iLineHeight);
        }

        //
        // Draw line for the window. Lines, which first pixel is above client view (iLine*m_iLineHeight - m_iScrollPosV < 0)
        // the caller should handle it. Function doesn't care if last pixel of line is below window end
        // incliding no-visible pixel of the last line
        //
        // Function draws strings from left to right not correspondence to their selection state
        //
        private void DrawStringSelection2(IntPtr hDc, Int32 iLine, nmTextViewerSelection tvsSelection, IntPtr hBrushBackground)
        {
            // Rectangle selection for one line. Columns are pixel X divided by the width of a
            // space. With X from 25 to 70 and a space 8 wide, columns 3 to 8 (6 characters) are
            // taken. The left edge is 24 minus scroll, and the right edge is left + (45/8 + c) *
            // 8, which is 56 pixels further when c = 2 and 48 when c = 1.
            try
            {
                nmLinePos linePos = m_posList[iLine];

                nmTextViewerSelection tvsElem = tvsSelection;

                SetTextColor(hDc, RGB(tvsElem.ForeColor));
                SetBkColor(hDc, RGB(tvsElem.BackColor));

                // Определяем длину строки, которую необходимо перерисовать
                int iCharWidth = MeasureString(" ", hDc).Width;	//ширина одного символа

                int a, b, c;
                // a and b are the left and right pixel X whichever way the mouse moved. c is 2
                // when m_SelPosPixelR lies left of m_SelPosPixelR2 and 1 otherwise.
                if (m_SelPosPixelR.X < m_SelPosPixelR2.X)
                {
                    a = m_SelPosPixelR.X; b = m_SelPosPixelR2.X; c = 2;
                }
                else
                {
                    a = m_SelPosPixelR2.X; b = m_SelPosPixelR.X; c = 1;
                }


                //номер первого и последнего выделенных символов в строке
                tvsElem.Start.X = a / iCharWidth;
                // These write into the object DrawLines created for this call, so nothing stored
                // is changed.
                tvsElem.End.X = b / iCharWidth;

                int iStringStart = tvsElem.Start.X;
                int iStringEnd = tvsElem.End.X;
                int iStringSize = iStringEnd - iStringStart + 1; //общее количество выделенных символов в строке

                //вычленяем подстроку из строки
                string subString;
                if (iStringStart > linePos.Len)	//строка находится вне видимой области
                    subString = "";
                else if (iStringEnd > linePos.Len)	//строка выходит за границы видимой области
                    subString = m_posList.Substring(iLine, iStringStart);	//выделение строки до конца
                else
                    subString = m_posList.Substring(iLine, iStringStart, iStringSize, false);	//выделение строки нужной длины

                // Every column is taken as one space-width, so the column-to-pixel conversion
                // multiplies by iCharWidth.
                int iPosLeft = iCharWidth * iStringStart;	//позиция начала рисуемой строки
                iPosLeft -= m_iScrollPosH;

                int iPosRight = iPosLeft + ((b - a) / iCharWidth + c) * iCharWidth;

                //область экрана, которую необходимо перерисовать
                int iPosTop = (iLine - m_iScrollPosV) * m_iLineHeight;

                // Full line width. The ¶ glyph is drawn only when the rectangle's right edge lies
                // beyond it.
                int iPosEnd = MeasureString(m_posList.Substring(iLine, 0), hDc).Width;
                RECT rc = new RECT(iPosLeft, iPosTop, iPosRight, iPosTop + m_iLineHeight + 1);

                // The whole rectangle is filled with the selection brush first, so columns past
                // the end of a short line are highlighted too. DrawString is then told not to
                // extend the fill to the panel edge.
                FillRect(hDc, ref rc, hBrushBackground);

                DrawString(subString, hDc, rc, hBrushBackground, false, iPosEnd < iPosRight);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private RECT DrawStringSelection(IntPtr hDc, Int32 iLine, nmTextViewerSelection tvsSelection,
            IntPtr? hBrushBackground = null)
        {
            try
            {
                //
                // Get the list of text positions in current line
                //

                var hBackColorBrush = hBrushBackground.GetValueOrDefault();

                nmLinePos linePos = m_posList[iLine];

                nmTextViewerSelection tvsElem = tvsSelection;

                // A DC's default background mode is opaque, so DrawText paints the cell behind
                // each character in the background color. That is how selection and highlight
                // backgrounds appear.
                SetTextColor(hDc, RGB(tvsElem.ForeColor));
                SetBkColor(hDc, RGB(tvsElem.BackColor));

                // Определяем длину строки, которую необходимо перерисовать
                int iStringStart = iLine == tvsElem.Start.Y ? tvsElem.Start.X : 0;
                int iStringEnd = (iLine == tvsElem.End.Y ? tvsElem.End.X : linePos.Len - 1);
                int iStringSize = iStringEnd - iStringStart + 1; //общее количество выделенных символов в строке

                // The left edge is the measured width of the characters before the start, so
                // selections line up with proportional fonts too.
                int iPosLeft = iStringStart == 0 ? 0 : MeasureString(m_posList.Substring(iLine, 0, iStringStart, false), hDc).Width;
                iPosLeft -= m_iScrollPosH;

                string sText = m_posList.Substring(iLine, iStringStart, iStringSize, false);
                int iStringWidth = MeasureString(sText, hDc).Width;

                int iHeightTop = (iLine - m_iScrollPosV) * m_iLineHeight;

                // Width of the whole line, compared with the right edge to decide whether this
                // piece ends the line and gets the ¶ glyph.
                int iPosEnd = MeasureString(m_posList.Substring(iLine, 0), hDc).Width;
                int iPosRight = iPosLeft + iStringWidth;
                RECT rc = new RECT(iPosLeft, iHeightTop, iPosRight, iHeightTop + m_iLineHeight + 1);

                DrawString(sText, hDc, rc, hBackColorBrush, true, iPosEnd <= iPosRight);
                return rc;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Overload used for static highlights. Without a brush they color only their own
        /// characters and do not extend to the panel edge.
        /// </summary>
        private RECT DrawStringSelection(IntPtr hDc, Int32 iLine, nmTextViewerSelection tvsSelection)
        {
            return DrawStringSelection(hDc, iLine, tvsSelection, IntPtr.Zero);
        }
        #endregion

        /// <summary>
        /// The filter is registered for the whole application and stays registered until Dispose
        /// removes it. Without that removal the application would keep calling into a disposed
        /// control.
        /// </summary>
        public nmTextViewer()
        {
            InitializeComponent();
            Application.AddMessageFilter(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Application.RemoveMessageFilter(this);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region WORK WITH OBJECT SELECTION
        /// <summary>
        /// Collapses the user selection onto the caret and records obj as the tag whose elements
        /// DrawLines will highlight. With ensureVisible and an element carrying the tag, the caret
        /// jumps to that element's start.
        /// </summary>
        public void Select(object obj, bool ensureVisible = true, bool redraw = true)
        {
            m_selectModeLast = m_selectMode = TextSelectMode.None;
            m_SelPosChar = m_CaretPosChar;
            m_SelPosPixelR2 = m_SelPosPixelR = m_CaretPosPixel;
            //
            // Find the object selection
            //
            _selectedObj = obj;
            if (ensureVisible)
            {
                var elem = m_selList.FindFirstByTag(obj);
                if (null != elem)
                {
                    // force makes the call run even when the caret already sits at elem.Start. It
                    // also keeps the anchor from being moved, so SelectionChanged and the redraw
                    // still happen.
                    SetCaretByPos(elem.Start, ensureVisible, redraw, TextSelectMode.None, true, true);
                    return;
                }
            }
            else if (redraw)
            {
                Redraw();
            }
        }
        #endregion

        #region WORK WITH TEXT SELECTION
        /// <summary>
        /// Returns m_selectModeLast, the mode of the stored selection, not of a drag in progress.
        /// </summary>
        public TextSelectMode SelectMode
        {
            get
            {
                return m_selectModeLast;
            }
        }
        #endregion

        #region ACCESS PROPERTIES FOR UNSUPPRESSED LAYERS OF UserControl
        /// <summary>
        /// Line height is computed from the incoming font, which is passed in because base.Font
        /// still holds the old one at this point.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                RecalcClientCharRect(value);
                base.Font = value;
            }
        }

        /// <summary>
        /// pnlText is what gets painted, so the color is copied onto it before the repaint.
        /// </summary>
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                pnlText.BackColor = value;
                Redraw();
            }
        }

        /// <summary>
        /// The panel gets the color too. DrawLines reads this control's ForeColor for the default
        /// text color.
        /// </summary>
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                pnlText.ForeColor = value;
                Redraw();
            }
        }

        public override string Text
        {
            get
            {
                // Empty, not null, before any text is set: Mono's window creation reads Text.
                return m_posList.Text ?? "";
            }
            set
            {
                // Parses into a new list, measuring with a pnlText Graphics and the current Font.
                // The Lines setter then swaps it in and resets all caret, selection and scroll
                // state.
                string text = value;
                nmLineList posList = new nmLineList();

                using (Graphics g = pnlText.CreateGraphics())
                    posList.Parse(text, g, Font);

                Lines = posList;
            }
        }

        public Int32 TextLength
        {
            get
            {
                return m_posList.TextLength;
            }
        }
        #endregion

        #region WORK WITH TEXT
        /// <summary>
        /// The protected setter resets caret, anchors, modes, tags and both selection lists.
        /// m_selList becomes a new list, so a list taken earlier from ElemList is no longer drawn.
        /// </summary>
        public nmLineList Lines
        {
            get
            {
                return m_posList;
            }
            protected set
            {
                _selectedObj = null;
                _selectedElem = null;
                m_selectMode = m_selectModeLast = TextSelectMode.None;

                m_CaretPosChar = new Point(0, 0);
                m_CaretPosPixel = new Point(0, 0);
                m_SelPosPixelR = new Point(0, 0);
                m_SelPosPixelR2 = new Point(0, 0);
                m_SelPosChar = new Point(0, 0);
                m_selList = new nmTextViewerSelectionList();
                _drawingSelList = new nmTextViewerSelectionList();

                // Line height is refreshed before the scroll bars are sized from it.
                RecalcClientCharRect(Font);

                m_posList = value;

                // A list without maximum lengths gets them computed here. LinePixelLengthMax sets
                // the horizontal scroll range.
                if (m_posList.Count > 0)
                    if (m_posList.LineLengthMax == 0 || m_posList.LinePixelLengthMax == 0)
                    {
                        using (Graphics g = pnlText.CreateGraphics())
                            m_posList.RecalcLineLenMax(true, g, Font);
                    }

                // The fields are reset together with the bars so OnScrollV and OnScrollH see no
                // change and do not redraw on their own. UpdateScrollOnResize then redraws once.
                scrollV.Value = m_iScrollPosV = 0;
                scrollH.Value = m_iScrollPosH = 0;

                UpdateScrollOnResize(true);
            }
        }

        //
        // Beginning of line 3 is 10 chars
        //
        public Point PositionFromTotalCharIndex(int iTotalCharIndex)
        {
            // The result holds the character in X and the line in Y. Select treats Y < 0 as not
            // found and X < 0 as the end of that line. Elsewhere, the inverse mapping is line Pos
            // + X.
            return m_posList.PositionFromTotalCharIndex(iTotalCharIndex);
        }

        /// <summary>
        /// Raises SelectionChanged and uses stream mode.
        /// </summary>
        public void Select(Int32 iTotalCharStart, Int32 iTotalCharLen, bool bEnsureVisible)
        {
            Select(iTotalCharStart, iTotalCharLen, bEnsureVisible, true);
        }

        public void Select(
            int iTotalCharStart,
            int iTotalCharLen,
            bool bEnsureVisible,
            bool raiseSelectionChangeEvent,
            TextSelectMode mode = TextSelectMode.Standart)
        {
            // Stays None unless the length is positive, so a zero-length call leaves no selection
            // mode to draw.
            m_selectModeLast = TextSelectMode.None;
            _selectedObj = null;
            Point ptCaretPosChar = PositionFromTotalCharIndex(iTotalCharStart);
            if (ptCaretPosChar.Y < 0)
                return;

            if (ptCaretPosChar.X < 0)
                ptCaretPosChar.X = m_posList[ptCaretPosChar.Y].Len;


            Point ptSelPosChar = PositionFromTotalCharIndex(iTotalCharStart + iTotalCharLen);
            if (ptSelPosChar.Y < 0)
                return;

            if (ptSelPosChar.X < 0)
                ptSelPosChar.X = m_posList[ptSelPosChar.Y].Len;

            m_CaretPosChar = ptCaretPosChar;
            m_SelPosChar = ptSelPosChar;

            Point ptPosPixel = m_CaretPosPixel = PixelFromCharPos(ptCaretPosChar);
            // force lets the call run when the caret is unchanged and keeps SetCaretByPos from
            // moving the anchor just set. bRedraw is false, so the single Redraw below does the
            // painting.
            SetCaretByPos(m_CaretPosChar, m_CaretPosPixel, bEnsureVisible, false, mode, raiseSelectionChangeEvent, true);

            // Pixel anchors for rectangle mode: start pixel and end pixel.
            m_SelPosPixelR = ptPosPixel;
            m_SelPosPixelR2 = PixelFromCharPos(ptSelPosChar);

            if (iTotalCharLen > 0)
                m_selectModeLast = mode;

            Redraw();
        }

        public void Select(Int32 iTotalCharStart, Int32 iTotalCharLen)
        {
            Select(iTotalCharStart, iTotalCharLen, true);
        }

        /// <summary>
        /// Selects zero characters at the caret's absolute index, which puts the anchor on the
        /// caret.
        /// </summary>
        public void ClearSelection()
        {
            if (m_posList.Count == 0)
                return;
            int iTotalCharStart = m_posList[m_CaretPosChar.Y].Pos + m_CaretPosChar.X;
            Select(iTotalCharStart, 0);
        }
        #endregion

        #region WORK WITH STATIC TEXT SELECTION
        public nmTextViewerSelectionList ElemList
        {
            get
            {
                return m_selList;
            }
        }

        /// <summary>
        /// Removes the first entry that is the same object as _selectedElem (reference equality).
        /// No repaint is triggered.
        /// </summary>
        public void RemoveSelectedElem()
        {
            if (null == _selectedElem)
                return;
            // Find & remove
            for (int i = 0; i < m_selList.Count; i++)
                if (m_selList[i] == _selectedElem)
                {
                    m_selList.RemoveAt(i);
                    break;
                }
            _selectedElem = null;
        }

        public void RemoveElems(nmTextViewerSelection[] elems)
        {
            // A HashSet makes each membership test constant time. Walking backward keeps RemoveAt
            // from shifting entries not yet visited.
            var hash = new HashSet<nmTextViewerSelection>(elems);
            for (int i = m_selList.Count - 1; i >= 0; --i)
            {
                if (hash.Contains(m_selList[i]))
                    m_selList.RemoveAt(i);
            }
            if (hash.Contains(_selectedElem))
                _selectedElem = null;
        }

        /// <summary>
        /// Tags are compared with == on object, which is reference equality. Two boxed equal
        /// numbers do not match.
        /// </summary>
        public void RemoveElems(object tag)
        {
            for (int i = m_selList.Count - 1; i >= 0; --i)
            {
                if (m_selList[i].Tag == tag)
                {
                    if (m_selList[i] == _selectedElem)
                        _selectedElem = null;

                    m_selList.RemoveAt(i);
                }
            }
        }
        #endregion

        #region MOUSE-BASED CALCULATIONS
        //
        // Find position of mouse cursor in character coordinates.
        // - Fixes ptPosPixel to make it match the beginning of a character 
        // - Handles situation when cursor is out of client rect
        //
        public Point PixelToCharPos(ref Point ptPosPixel)
        {
            {
                // (-1, -1) comes back when there are no lines.
                Point ptCharPos = new Point(-1, -1);
                if (m_posList.Count <= 0)
                    return ptCharPos;

                //
                // First correct position of pixels to make pointer stay on the character beginning
                //
                Int32 iLine = scrollV.Value + ptPosPixel.Y / m_iLineHeight;
                if (iLine < 0 && m_posList.Count > 0) iLine = 0;
                if (iLine >= m_posList.Count) iLine = m_posList.Count - 1;
                ptPosPixel.Y = iLine * m_iLineHeight;

                ptCharPos.Y = iLine;

                int iLineLen = m_posList[ptCharPos.Y].Len;
                // An empty line gives character -1 and X 0. InitForDrawingLines and
                // PATCH_Selections turn a -1 into 0.
                if (0 == iLineLen)
                {
                    ptPosPixel.X = 0;
                    ptCharPos.X = -1;
                    return ptCharPos;
                }

                // Shadows the field with the bar's current value, which is the same offset in
                // pixels.
                int m_iScrollPosH = scrollH.Value;
                // A point left of the text start goes to character 0.
                if (ptPosPixel.X + m_iScrollPosH < 0)
                {
                    ptPosPixel.X = 0;
                    ptCharPos.X = 0;
                    return ptCharPos;
                }

                int iFirst = 0, iIter, iFirstLocal;
                int iLast = iLineLen;

                // Binary search for the beginning of the character. A one-character line starts
                // with a step of one, so the caret can land after that character.
                iIter = Math.Max((iLast - iFirst) / 2, 1);
                iFirstLocal = 0;

                //
                // This should not work fast because of GDI -> GDI+
                // But works about 40% faster or more
                //
                int iOptPosPixel = ptPosPixel.X + scrollH.Value;
                using (Graphics g = pnlText.CreateGraphics())
                {
                    IntPtr hDc = g.GetHdc();
                    IntPtr hFontSelect = Font.ToHfont();
                    IntPtr hOldFont = SelectObject(hDc, hFontSelect);

                    string s;
                    SizeF iChWidth0;
                    int iChWidthX;
                    bool done;
                    // Finds the last character boundary at or left of the mouse. On "abcdefgh"
                    // with 10-pixel characters and X = 35: "abcd" is 40, too far, so the range
                    // ends at 4. "ab" is 20, so it starts at 2. "c" brings it to 30, start 3. "d"
                    // would make 40, and the search ends. Result: character 3 at pixel 30, before
                    // the 'd' the mouse is over.
                    do
                    {
                        s = m_posList.Substring(ptCharPos.Y, iFirst, iIter, false);
                        iChWidth0 = MeasureString(s, hDc);
                        iChWidthX = (int)Math.Round(iChWidth0.Width);

                        // Checked before the range narrows. Once only one character is left, this
                        // pass is the last.
                        bool bFinish = (iLast - iFirst == 1); // last step

                        //
                        // Compare current length with the position of the mouse cursor
                        //
                        if (iFirstLocal + iChWidthX > iOptPosPixel)
                        {
                            iLast = iFirst + iIter;
                            if (1 == iIter)
                                bFinish = true;
                        }
                        else
                        {
                            iFirstLocal += iChWidthX;
                            iFirst += iIter;
                        }

                        iIter = (iLast - iFirst) / 2;
                        if (0 == iIter)
                            iIter = 1;


                        done = bFinish;
                    } while (!done);

                    if (iFirstLocal < 0)
                        iFirstLocal = 0;
                    ptPosPixel.X = iFirstLocal;
                    ptCharPos.X = iFirst;

                    SelectObject(hDc, hOldFont);
                    DeleteObject(hFontSelect);
                    g.ReleaseHdc(hDc);
                }

                return ptCharPos;
            }
        }
        #endregion

        #region PROPERTIES: SELECTION COLORS
        /// <summary>
        /// The setter repaints only when a selection is showing and the control is focused, the
        /// case where active colors are in use.
        /// </summary>
        public Color SelectionForeColor
        {
            get
            {
                return m_SelectionForeColor;
            }
            set
            {
                m_SelectionForeColor = value;
                if (!SelectionIsEmpty && Focused)
                    Redraw();
            }
        }

        public Color SelectionBackColor
        {
            get
            {
                return m_SelectionBackColor;
            }
            set
            {
                m_SelectionBackColor = value;
                if (!SelectionIsEmpty && Focused)
                    Redraw();
            }
        }


        /// <summary>
        /// Inactive colors repaint only when a selection is showing and the control is not focused.
        /// </summary>
        public Color SelectionForeColorInactive
        {
            get
            {
                return m_SelectionForeColorInactive;
            }
            set
            {
                m_SelectionForeColorInactive = value;
                if (!SelectionIsEmpty && !Focused)
                    Redraw();
            }
        }

        public Color SelectionBackColorInactive
        {
            get
            {
                return m_SelectionBackColorInactive;
            }
            set
            {
                m_SelectionBackColorInactive = value;
                if (!SelectionIsEmpty && !Focused)
                    Redraw();
            }
        }
        #endregion

        #region PROPERTIES: WORK WITH SELECTION
        /// <summary>
        /// The value is checked against the length of the caret's line. It may equal Len, the
        /// position after the last character. SelectionChanged fires even when nothing needs
        /// repainting.
        /// </summary>
        public Int32 SelectionCharIndex
        {
            get
            {
                return m_SelPosChar.X;
            }
            set
            {
                if (m_CaretPosChar.Y < 0 || m_CaretPosChar.Y >= m_posList.Count
                    || m_posList[m_CaretPosChar.Y].Len < value)
                    return;
                m_SelPosChar.X = value;
                if (!SelectionIsEmpty)
                    Redraw();

                FireSelectionChanged();
            }
        }

        /// <summary>
        /// Out-of-range lines are ignored without raising SelectionChanged.
        /// </summary>
        public Int32 SelectionLineIndex
        {
            get
            {
                return m_SelPosChar.Y;
            }
            set
            {
                if (value < 0 || value >= m_posList.Count)
                    return;
                m_SelPosChar.Y = value;
                if (!SelectionIsEmpty)
                    Redraw();

                FireSelectionChanged();
            }
        }

        /// <summary>
        /// Turns -1 coordinates, such as those PixelToCharPos gives for an empty line, into 0. This
        /// changes the stored fields, not copies.
        /// </summary>
        void PATCH_Selections()
        {
            if (m_CaretPosChar.X < 0)
                m_CaretPosChar.X = 0;
            if (m_CaretPosChar.Y < 0)
                m_CaretPosChar.Y = 0;

            if (m_SelPosChar.X < 0)
                m_SelPosChar.X = 0;
            if (m_SelPosChar.Y < 0)
                m_SelPosChar.Y = 0;
        }

        /// <summary>
        /// Orders the two ends with ResetSelectionBounds and returns the first. SelectionEnd
        /// returns the second. With no selection both return the caret.
        /// </summary>
        public Point SelectionStart
        {
            get
            {
                if (SelectionIsEmpty)
                    return m_CaretPosChar;

                PATCH_Selections();
                Point pt0 = m_CaretPosChar;
                Point pt1 = m_SelPosChar;
                nmTextViewerSelection.ResetSelectionBounds(ref pt0, ref pt1, false);

                return pt0;
            }
        }



        public Point SelectionEnd
        {
            get
            {
                if (SelectionIsEmpty)
                    return m_CaretPosChar;

                Point pt0 = m_CaretPosChar;
                Point pt1 = m_SelPosChar;
                nmTextViewerSelection.ResetSelectionBounds(ref pt0, ref pt1, false);
                return pt1;
            }
        }

        /// <summary>
        /// Columns come from the X of the two pixel anchors divided by the width of a space. Rows
        /// come from the ordered caret and anchor lines. Outside rectangle mode the result is an
        /// empty Rectangle.
        /// </summary>
        public Rectangle getSelectedRect()
        {
            if (m_selectModeLast != TextSelectMode.Rect)
                return new Rectangle();

            int iCharWidth = 0;
            using (Graphics g = pnlText.CreateGraphics())
            {
                IntPtr hDc = g.GetHdc();
                IntPtr hFontSelect = Font.ToHfont();
                IntPtr hOldFont = SelectObject(hDc, hFontSelect);
                // Columns are counted in widths of a space. Example: 25 to 70 px at 8 px gives X=3 and
                // right edge 9, so Width is 6.
                iCharWidth = MeasureString(" ", hDc).Width;
                SelectObject(hDc, hOldFont);
                DeleteObject(hFontSelect);
                g.ReleaseHdc(hDc);
            }

            int i1, i2;
            if (m_SelPosPixelR.X < m_SelPosPixelR2.X)
            {
                i1 = m_SelPosPixelR.X; i2 = m_SelPosPixelR2.X;
            }
            else
            {
                i1 = m_SelPosPixelR2.X; i2 = m_SelPosPixelR.X;
            }

            Point ptLeftTop = m_CaretPosChar;    //номер строки - 1 символ
            Point ptRightBottom = m_SelPosChar;     
            nmTextViewerSelection.ResetSelectionBounds(ref ptLeftTop, ref ptRightBottom, false);
            //номер первого и последнего выделенных символов в строке
            ptLeftTop.X = i1 / iCharWidth;
            ptRightBottom.X = i2 / iCharWidth + 1;
            return new Rectangle(ptLeftTop.X, ptLeftTop.Y,
                ptRightBottom.X - ptLeftTop.X, ptRightBottom.Y - ptLeftTop.Y);
        }

        public string SelectedText
        {
            get
            {
                // Empty before any text has been parsed.
                if (Lines.Text == null) return "";
                if (m_selectModeLast == TextSelectMode.Rect)
                {
                    Rectangle rect = getSelectedRect();
                    StringBuilder sb = new StringBuilder();
                    for (int i = rect.Top; i <= rect.Bottom; i++)
                    {
                        nmLinePos lpos = Lines[i];
                        // A line that ends before the rectangle's left column adds an empty line,
                        // so each row of the rectangle keeps its own line in the result.
                        if (lpos.Len < rect.X) {
                            sb.AppendLine();
                            continue;
                        }

                        int start = rect.X;
                        int len = rect.Width;
                        // Cut to the line end. With X = 3, Width = 6 and "abcdefg" (Len 7), len
                        // becomes 4 and "defg" is taken.
                        if (start + len > lpos.Len)
                            len = lpos.Len - start;

                        sb.AppendLine(Lines.Line(i).Substring(start, len));
                    }
                    return sb.ToString();
                }

                // Stream mode slices the flat text from the absolute start of the ordered
                // selection for its length.
                var start_pos = SelectedTextStart;
                var sel_len = SelectedTextLength;
                return Lines.Text.Substring(start_pos, sel_len);
            }
        }

        /// <summary>
        /// Absolute index in the flat text: the line's Pos plus the column. With an empty selection
        /// this is the caret's index.
        /// </summary>
        public Int32 SelectedTextStart
        {
            get
            {
                if (0 == TextLength)
                    return 0;
                if (SelectionIsEmpty)
                    return m_posList[m_CaretPosChar.Y].Pos + m_CaretPosChar.X;
                Point pt = SelectionStart;
                return m_posList[pt.Y].Pos + pt.X;
            }
        }

        public Int32 SelectedTextLength
        {
            get
            {
                return CalcSelectedTextLenght();
            }
        }

        /// <summary>
        /// Unlike SelectionCharIndex, the value must be less than the line length. Only the caret
        /// moves, so the span to the anchor changes, and the Win32 caret is moved and
        /// SelectionChanged raised through SetCaretPos.
        /// </summary>
        public Int32 CurrentCharIndex
        {
            get
            {
                return m_CaretPosChar.X;
            }
            set
            {
                if (m_CaretPosChar.Y < 0 || m_CaretPosChar.Y >= m_posList.Count
                    || m_posList[m_CaretPosChar.Y].Len <= value)
                    return;

                m_CaretPosChar.X = value;
                m_CaretPosPixel = PixelFromCharPos(m_CaretPosChar);
                SetCaretPos();
                if (!SelectionIsEmpty)
                    Redraw();
            }
        }

        /// <summary>
        /// Moves the caret to another line, keeping its column, and recomputes the caret pixel from
        /// that column on the new line.
        /// </summary>
        public Int32 CurrentLineIndex
        {
            get
            {
                return m_CaretPosChar.Y;
            }
            set
            {
                if (value < 0 || value >= m_posList.Count)
                    return;
                m_CaretPosChar.Y = value;
                m_CaretPosPixel = PixelFromCharPos(m_CaretPosChar);
                SetCaretPos();

                if (!SelectionIsEmpty)
                    Redraw();
            }
        }

        /// <summary>
        /// Empty when caret and anchor are the same point. Rectangle mode uses this test too,
        /// although it draws from pixel anchors.
        /// </summary>
        public bool SelectionIsEmpty
        {
            get
            {
                return m_CaretPosChar.X == m_SelPosChar.X && m_CaretPosChar.Y == m_SelPosChar.Y;
            }
        }

        public nmTextViewerSelection SelectedElem { get { return _selectedElem; } }
        #endregion

        #region EVENT HANDLING
        //
        // Selection changed event
        //
        event nmEventHandler_SelectionChanged hSelectionChanged;
        /// <summary>
        /// Forwards to the private delegate so FireSelectionChanged can test it for null and invoke
        /// it.
        /// </summary>
        public event nmEventHandler_SelectionChanged SelectionChanged
        {
            add
            {
                hSelectionChanged += value;
            }
            remove
            {
                hSelectionChanged -= value;
            }
        }

        /// <summary>
        /// Keeps _selectedElem while it still contains the caret. Otherwise it picks the first
        /// m_selList entry that does, or null. _selectedObj is dropped when the chosen element does
        /// not carry that tag. Returns the element now under the caret.
        /// </summary>
        nmTextViewerSelection CorrectSelectedElem()
        {
            var temp = _selectedElem;
            //
            // First see if SelectedElem still contains SelectionEnd
            //
            if (null != _selectedElem
                && !_selectedElem.CheckPosition(m_CaretPosChar))
                temp = _selectedElem = null;

            //
            // If not find new or previous SelectedElem
            //
            if (_selectedElem is null)
            {
                for (int i = 0; i < m_selList.Count; i++)
                {
                    var elem = m_selList[i];
                    //Correct SelectedElem
                    if (elem.CheckPosition(m_CaretPosChar))
                    {
                        temp = _selectedElem = elem;
                        break;
                    }
                }
            }

            //
            // Search for tag by elem selection
            //
            if (null != _selectedObj)
            {
                // The tag is compared by reference.
                if (null == _selectedElem || _selectedElem.Tag != _selectedObj)
                    _selectedObj = null;
            }
            return temp;
        }

        // invoked when SelectionChanged
        protected void FireSelectionChanged()
        {
            // Taken before the correction, so handlers get the previous element and the new one.
            nmTextViewerSelection oldSelectedElem = _selectedElem;

            // recalculate SelectedElem:
            nmTextViewerSelection selectedElem = CorrectSelectedElem();

            if (hSelectionChanged != null)
            {
                var p = new object[] { this, oldSelectedElem, selectedElem };
                // Control.Invoke runs the handlers synchronously on the thread that owns the
                // control's handle.
                this.Invoke(new nmEventHandler_SelectionChanged(hSelectionChanged.Invoke), p);
            }
        }

        //
        // MouseGoingThroughElem event
        //
        public event nmEventHandler_MouseGoingThroughElem MouseGoingThroughElem;

        /// <summary>
        /// Raised on every mouse move over the panel. Each move costs a GDI measurement through
        /// PixelToCharPos. The element passed is the first visible one containing the position
        /// under the mouse, or null.
        /// </summary>
        void FireMouseGoingThroughElem(Int32 x, Int32 y)
        {
            if (MouseGoingThroughElem is null)
                return;

            Point pt = new Point(x, y);
            Point ptCharPos = PixelToCharPos(ref pt);

            nmTextViewerSelection elem = null;
            for (int i = 0; i < _drawingSelList.Count; i++)
            {
                nmTextViewerSelection temp = _drawingSelList[i];
                if (temp.CheckPosition(ptCharPos))
                {
                    elem = temp;
                    break;
                }
            }


            MouseGoingThroughElem(this, elem);
        }

        //
        // 
        // 
        public event nmEventHandler_MouseDblClick MouseDblClick;

        /// <summary>
        /// Reports the element under the caret, which the preceding button press has just moved,
        /// not a hit-test of the double-click point.
        /// </summary>
        void FireMouseDblClick()
        {
            if (null != MouseDblClick)
                MouseDblClick(this, SelectedElem);
        }
        #endregion

        #region COMPONENT DESIGNER GENERATED CODE
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlMain = new System.Windows.Forms.Panel();
            this.scrollH = new System.Windows.Forms.HScrollBar();
            this.scrollV = new System.Windows.Forms.VScrollBar();
            this.pnlCorner = new System.Windows.Forms.Panel();
            this.pnlText = new nmTextView.nmTextViewerPanel();
            this.timerMouse = new System.Timers.Timer();
            this.pnlLineNumbers = new nmTextView.nmTextViewerPanel();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerMouse)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.scrollH);
            this.pnlMain.Controls.Add(this.scrollV);
            this.pnlMain.Controls.Add(this.pnlCorner);
            this.pnlMain.Controls.Add(this.pnlText);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(42, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(377, 338);
            this.pnlMain.TabIndex = 0;
            // 
            // scrollH
            // 
            this.scrollH.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollH.Enabled = false;
            this.scrollH.Location = new System.Drawing.Point(0, 320);
            this.scrollH.Name = "scrollH";
            this.scrollH.Size = new System.Drawing.Size(358, 18);
            this.scrollH.TabIndex = 5;
            this.scrollH.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollH_Scroll);
            // 
            // scrollV
            // 
            this.scrollV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.scrollV.Enabled = false;
            this.scrollV.Location = new System.Drawing.Point(359, 0);
            this.scrollV.Name = "scrollV";
            this.scrollV.Size = new System.Drawing.Size(18, 319);
            this.scrollV.TabIndex = 4;
            this.scrollV.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollV_Scroll);
            // 
            // pnlCorner
            // 
            this.pnlCorner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlCorner.BackColor = System.Drawing.SystemColors.Control;
            this.pnlCorner.Location = new System.Drawing.Point(359, 320);
            this.pnlCorner.Name = "pnlCorner";
            this.pnlCorner.Size = new System.Drawing.Size(18, 18);
            this.pnlCorner.TabIndex = 7;
            // 
            // pnlText
            // 
            this.pnlText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlText.BackColor = System.Drawing.SystemColors.Window;
            this.pnlText.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.pnlText.Location = new System.Drawing.Point(8, 0);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(351, 320);
            this.pnlText.TabIndex = 6;
            this.pnlText.VisibleChanged += new System.EventHandler(this.pnlText_VisibleChanged);
            this.pnlText.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlText_Paint);
            this.pnlText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlText_MouseDown);
            this.pnlText.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlText_MouseMove);
            this.pnlText.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlText_MouseUp);
            // 
            // timerMouse
            // 
            this.timerMouse.SynchronizingObject = this;
            this.timerMouse.Elapsed += new System.Timers.ElapsedEventHandler(this.timerMouse_Elapsed);
            // 
            // pnlLineNumbers
            // 
            this.pnlLineNumbers.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLineNumbers.Location = new System.Drawing.Point(0, 0);
            this.pnlLineNumbers.Name = "pnlLineNumbers";
            this.pnlLineNumbers.Size = new System.Drawing.Size(42, 338);
            this.pnlLineNumbers.TabIndex = 1;
            // 
            // nmTextViewer
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlLineNumbers);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "nmTextViewer";
            this.Size = new System.Drawing.Size(419, 338);
            this.Load += new System.EventHandler(this.nmTextViewer_Load);
            this.Enter += new System.EventHandler(this.nmTextViewer_Enter);
            this.Resize += new System.EventHandler(this.nmTextViewer_Resize);
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.timerMouse)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Line-number gutter docked left. DrawLines draws numbers into an off-screen bitmap and
        /// copies it here.
        /// </summary>
        private nmTextViewerPanel pnlLineNumbers;
        /// <summary>
        /// Fills the corner between the two scroll bars.
        /// </summary>
        private Panel pnlCorner;
        #endregion

        private void pnlText_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // With no lines, both the text area and the gutter are filled with their background
            // colors and nothing else is drawn.
            if (0 == m_posList.Count)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    g.FillRectangle(brush, this.ClientRectangle);

                    using (var g2 = pnlLineNumbers.CreateGraphics())
                        g2.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), pnlLineNumbers.ClientRectangle);
                }
                return;
            }

            // DrawLines works on a raw HDC, so the control font is selected into it here and put
            // back before the HFONT is deleted.
            IntPtr hDc = g.GetHdc();
            IntPtr hFontSelect = Font.ToHfont();
            IntPtr hOldFont = SelectObject(hDc, hFontSelect);

            try
            {
                DrawLines(hDc);
            }
            catch (Exception )
            {
            }

            SelectObject(hDc, hOldFont);
            DeleteObject(hFontSelect);
            g.ReleaseHdc(hDc);
        }

        /// <summary>
        /// Hooks both panels' window procedures to OnWindowProc for focus and background-erase
        /// messages. Sets the line height, then lets Resize handling begin.
        /// </summary>
        private void nmTextViewer_Load(object sender, EventArgs e)
        {
            pnlText.OnWindowProc = OnWindowProc;
            pnlLineNumbers.OnWindowProc = OnWindowProc;

            RecalcClientCharRect(Font);
            m_bLoaded = true;
        }

        /// <summary>
        /// Focus is moved to the text panel so keys reach PreFilterMessage's pnlText checks and the
        /// caret shows.
        /// </summary>
        private void nmTextViewer_Enter(object sender, EventArgs e)
        {
            //
            // We should switch focus here because default focused control is scrollbar
            //
            pnlText.Focus();
        }

        private void nmTextViewer_Resize(object sender, EventArgs e)
        {
            // Scroll ranges depend on m_iLineHeight, so resizes before Load are ignored.
            if (m_bLoaded)
                UpdateScrollOnResize(true);
        }

        private void scrollV_Scroll(object sender, ScrollEventArgs e)
        {
            // e.NewValue is the line the user scrolled to. OnScrollV redraws and moves the caret.
            OnScrollV(e.NewValue, true);
        }

        private void scrollH_Scroll(object sender, ScrollEventArgs e)
        {
            OnScrollH(e.NewValue, true);
        }


        private bool OnKeyDown_Up()
        {
            if (0 == m_posList.Count)
                return true;

            // On the first line nothing moves, yet the key still counts as handled.
            if (m_CaretPosChar.Y >= scrollV.SmallChange)
            {
                SetCaretByClientPixelPos(m_CaretPosPixel.X - m_iScrollPosH,
                    m_CaretPosPixel.Y - (m_iScrollPosV + scrollV.SmallChange) * m_iLineHeight);
            }
            return true;
        }

        private bool OnKeyDown_Down()
        {
            if (0 == m_posList.Count)
                return true;

            // PixelToCharPos clamps a line past the last one to the last line.
            if (m_CaretPosChar.Y <= scrollV.Maximum - scrollV.SmallChange)
            {
                SetCaretByClientPixelPos(m_CaretPosPixel.X - m_iScrollPosH,
                    m_CaretPosPixel.Y - (m_iScrollPosV - scrollV.SmallChange) * m_iLineHeight);
            }
            return true;
        }

        /// <summary>
        /// Ctrl jumps to the previous word start found by WordStartPrev. Otherwise the caret steps
        /// one character left. At the line start it goes to the end of the previous line.
        /// </summary>
        private bool OnKeyDown_Left(bool bControl)
        {
            if (0 == m_posList.Count)
                return true;

            bool bDefault = true;
            if (bControl)
            {
                string s = m_posList.Line(m_CaretPosChar.Y);
                int iPos = WordStartPrev(s, m_CaretPosChar.X);
                if (iPos >= 0)
                {
                    bDefault = false;
                    SetCaretByPos(new Point(iPos,
                        m_CaretPosChar.Y), new Point(
                        PixelFromNewCharPos(0, iPos - m_CaretPosChar.X),
                        m_CaretPosPixel.Y));
                }
            }
            else if (m_CaretPosPixel.X >= scrollH.SmallChange)
            {
                bDefault = false;
                SetCaretByPos(new Point(m_CaretPosChar.X - 1,
                    m_CaretPosChar.Y), new Point(
                    PixelFromNewCharPos(0, -1),
                    m_CaretPosPixel.Y));
            }

            if (bDefault && m_CaretPosChar.Y > 0)
            {
                // The caret lands after the previous line's last character, with the pixel X
                // measured on that line.
                int X = m_posList[m_CaretPosChar.Y - 1].Len;	//previous line len
                SetCaretByPos(new Point(X, m_CaretPosChar.Y - 1), new Point(
                    PixelFromNewCharPos(-1, X),
                    m_CaretPosPixel.Y - m_iLineHeight));	//1 line up
            }
            return true;
        }

        /// <summary>
        /// Ctrl jumps to the next word start from WordStartNext. Otherwise the caret steps one
        /// character right. At the line end it goes to column 0 of the next line.
        /// </summary>
        private bool OnKeyDown_Right(bool bControl)
        {
            if (0 == m_posList.Count)
                return true;

            bool bDefault = true;
            if (bControl)
            {
                string s = m_posList.Line(m_CaretPosChar.Y);
                int iPos = WordStartNext(s, m_CaretPosChar.X);
                if (iPos >= 0)
                {
                    bDefault = false;
                    SetCaretByPos(new Point(iPos,
                        m_CaretPosChar.Y), new Point(
                        PixelFromNewCharPos(0, iPos - m_CaretPosChar.X),
                        m_CaretPosPixel.Y));
                }
            }
            else if (m_CaretPosPixel.X <= scrollH.Maximum - scrollH.SmallChange
                && m_CaretPosChar.X < m_posList[m_CaretPosChar.Y].Len)
            {
                bDefault = false;
                SetCaretByPos(new Point(m_CaretPosChar.X + 1,
                    m_CaretPosChar.Y), new Point(
                    PixelFromNewCharPos(0, 1),
                    m_CaretPosPixel.Y));
            }

            if (bDefault && m_CaretPosChar.Y < m_posList.Count - 1)
            {
                SetCaretByPos(new Point(0, m_CaretPosChar.Y + 1),
                    new Point(0, m_CaretPosPixel.Y + m_iLineHeight));
            }
            return true;
        }

        /// <summary>
        /// Ctrl goes to the very start of the text. Otherwise the caret goes to the start of its
        /// line.
        /// </summary>
        private bool OnKeyDown_Home(bool bControl)
        {
            if (0 == m_posList.Count)
                return true;

            if (bControl)
            {
                SetCaretByPos(new Point(0, 0),
                    new Point(0, 0));
            }
            else
            {
                SetCaretByPos(new Point(0, m_CaretPosChar.Y),
                    new Point(0, m_CaretPosPixel.Y));
            }
            return true;
        }

        /// <summary>
        /// Ctrl goes after the last character of the last line. Otherwise the caret goes after the
        /// last character of its own line.
        /// </summary>
        private bool OnKeyDown_End(bool bControl)
        {
            if (0 == m_posList.Count)
                return true;

            if (bControl)
            {
                int iLen = m_posList.Count - 1;
                SetCaretByPos(new Point(m_posList[iLen].Len, iLen),
                    new Point(MeasureString(iLen).Width, iLen * m_iLineHeight));
            }
            else
            {
                SetCaretByPos(new Point(m_posList[m_CaretPosChar.Y].Len, m_CaretPosChar.Y),
                    new Point(MeasureString(m_CaretPosChar.Y).Width, m_CaretPosPixel.Y));
            }
            return true;
        }

        /// <summary>
        /// Without vertical scrolling all lines fit, so Page Up acts as Ctrl+Home. Otherwise view
        /// and caret both move up by LargeChange lines (visible rows - 2).
        /// </summary>
        private bool OnKeyDown_PageUp()
        {
            if (0 == m_posList.Count)
                return true;

            if (!scrollV.Enabled)
                return OnKeyDown_Home(true);

            if (m_iScrollPosV > scrollV.Minimum)
            {
                int iNewScrollPos = m_iScrollPosV - scrollV.LargeChange;
                int iNewCaretPos = m_CaretPosChar.Y - scrollV.LargeChange;
                //
                // Patch semantic error if control has 20 items and LargeChange is 9
                //
                if (iNewScrollPos < scrollV.Minimum)
                {
                    iNewScrollPos = scrollV.Minimum;
                    iNewCaretPos = iNewScrollPos;
                }

                // The caret is moved without scrolling or redrawing. The scroll that follows
                // redraws once. Its column is kept within the new line.
                int iNewCharPos = iNewCaretPos >= 0 ? Math.Min(m_CaretPosChar.X, m_posList[iNewCaretPos].Len) : m_CaretPosChar.X;
                SetCaretByPos(new Point(iNewCharPos, iNewCaretPos),
                    new Point(MeasureString(iNewCaretPos, iNewCharPos).Width, iNewCaretPos * m_iLineHeight),
                    false, false, TextSelectMode.None, true, false);

                // Guards scrollV.Value, which rejects values outside Minimum..Maximum.
                if (iNewScrollPos >= scrollV.Minimum
                    && iNewScrollPos <= scrollV.Maximum)
                {
                    scrollV.Value = iNewScrollPos;
                    OnScrollV(scrollV.Value, true);
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the view down LargeChange lines, but not past Maximum - LargeChange. With 100
        /// lines, LargeChange 18, top 70 and caret 75: the top would be 88, is capped to 82, and
        /// the caret, aimed at 93, also goes to 82.
        /// </summary>
        private bool OnKeyDown_PageDown()
        {
            if (0 == m_posList.Count)
                return true;

            if (!scrollV.Enabled)
                return OnKeyDown_End(true);

            if (m_iScrollPosV < scrollV.Maximum)
            {
                int iNewScrollPos = m_iScrollPosV + scrollV.LargeChange;
                if (iNewScrollPos + scrollV.LargeChange > scrollV.Maximum)
                    iNewScrollPos = scrollV.Maximum - scrollV.LargeChange;

                int iNewCaretPos = m_CaretPosChar.Y + scrollV.LargeChange;
                // Near the end, or above the new top line, the caret is put on the new top line.
                if (iNewCaretPos + scrollV.LargeChange > scrollV.Maximum
                    || iNewCaretPos < iNewScrollPos)
                    iNewCaretPos = iNewScrollPos;

                // The caret only moves downward here.
                if (m_CaretPosChar.Y < iNewCaretPos)
                {
                    int iNewCharPos = Math.Min(m_CaretPosChar.X, m_posList[iNewCaretPos].Len);
                    SetCaretByPos(new Point(iNewCharPos, iNewCaretPos),
                        new Point(MeasureString(iNewCaretPos, iNewCharPos).Width, iNewCaretPos * m_iLineHeight),
                        false, false, TextSelectMode.None, true, false);
                }

                if (iNewScrollPos >= scrollV.Minimum
                    && iNewScrollPos <= scrollV.Maximum)
                {
                    scrollV.Value = iNewScrollPos;
                    OnScrollV(scrollV.Value, true);
                }
            }
            return true;
        }

        /// <summary>
        /// Focus and the caret are set up first. A left press places the caret and anchor, using
        /// rectangle mode when Alt is held. A right press keeps an existing selection when the
        /// click falls inside it, so it stays in place, and otherwise just moves the caret.
        /// </summary>
        private void pnlText_MouseDown(object sender, MouseEventArgs e)
        {
            pnlText.Focus();
            ResetCaret();

            if (MouseButtons.Left == e.Button)
            {
                TextSelectMode SelectMode = (Control.ModifierKeys & Keys.Alt)
                    == Keys.Alt ? TextSelectMode.Rect : TextSelectMode.Standart;
                // m_selectMode is still None here after a normal release, so this call moves the
                // anchor to the press point. With Shift held it is Standart, the anchor stays, and
                // the click extends the selection.
                SetCaretByClientPixelPos(e.X, e.Y, SelectMode);

                // Capture keeps MouseMove and MouseUp coming while the drag leaves the panel.
                pnlText.Capture = true;
                m_selectModeLast = m_selectMode = SelectMode;
                return;
            }

            if (MouseButtons.Right == e.Button)
            {
                bool bHandled = false;
                if (!SelectionIsEmpty)
                {
                    Point pt = new Point(e.X, e.Y);
                    var pt2 = PixelToCharPos(ref pt);
                    if (pt2.X >= 0 && pt2.Y >= 0)
                    {
                        int iCharPos = m_posList[pt2.Y].Pos + pt2.X;

                        Int32 sel_pos = SelectedTextStart;
                        Int32 sel_end = sel_pos + SelectedTextLength;
                        // Inside means the absolute index lies between start and end, both ends
                        // included. With a selection from 10 to 15, a click at 12 keeps it.
                        bHandled = sel_pos <= iCharPos && sel_end >= iCharPos;
                    }
                }

                if (!bHandled)
                    SetCaretByClientPixelPos(e.X, e.Y);
            }
        }

        private void pnlText_MouseMove(object sender, MouseEventArgs e)
        {
            if (pnlText.Capture && e.Button == MouseButtons.Left)
            {
                int iClientWidth = pnlText.ClientSize.Width;
                int iClientHeight = pnlText.ClientSize.Height;
                if (e.X > iClientWidth || e.X < 0
                    || e.Y > iClientHeight || e.Y < 0)
                {
                    // Outside the panel the timer takes over and keeps extending the selection
                    // toward the cursor even while the mouse is still. ScrollToCaret then scrolls
                    // the view.
                    if (!timerMouse.Enabled)
                        timerMouse.Enabled = true;
                }
                else
                {
                    if (timerMouse.Enabled)
                        timerMouse.Enabled = false;

                    // Inside the panel the selection follows each move at once.
                    OnTimerMouse();
                    Redraw();
                }
            }

            //
            // Fire the event if needed
            //
            FireMouseGoingThroughElem(e.X, e.Y);
        }

        /// <summary>
        /// Ends the drag and the timer. m_selectModeLast is left as it is, so the finished
        /// selection stays drawn.
        /// </summary>
        private void pnlText_MouseUp(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left == e.Button)
            {
                timerMouse.Enabled = false;
                pnlText.Capture = false;
                m_selectMode = TextSelectMode.None;
                Redraw();
            }
        }

        /// <summary>
        /// SynchronizingObject is set to this control in InitializeComponent, so this runs on the
        /// UI thread and may touch controls.
        /// </summary>
        private void timerMouse_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            OnTimerMouse();
        }

        /// <summary>
        /// Finds the visible line range, from the top line through top + CountInClientRect, capped
        /// at the last line. Orders the selection ends and clips the start to the top line when the
        /// selection begins above the view. Subtracts one from the end column because
        /// DrawStringSelection treats End.X as inclusive: a selection ending at caret position 5
        /// ends at character 4.
        /// </summary>
        private void InitForDrawingLines(out Int32 iTopLine, out Int32 iBottomLine,
            out Point ptSelStart, out Point ptSelEnd)
        {
            iTopLine = m_iScrollPosV;
            iBottomLine = iTopLine + CountInClientRect();
            if (iBottomLine >= m_posList.Count)
                iBottomLine = m_posList.Count - 1;

            ptSelStart = m_CaretPosChar;
            ptSelEnd = m_SelPosChar;
            nmTextViewerSelection.ResetSelectionBounds(ref ptSelStart, ref ptSelEnd, m_selectModeLast != TextSelectMode.Rect);

            if (ptSelStart.Y >= 0)
            {
                if (ptSelStart.X < 0)
                    ptSelStart.X = 0;
                if (ptSelEnd.X < 0)
                    ptSelEnd.X = 0;

                if (ptSelStart.Y < iTopLine
                    && ptSelEnd.Y > iTopLine)
                {
                    ptSelStart.Y = iTopLine;
                    ptSelStart.X = 0;
                }

                if (ptSelEnd.Y > iBottomLine)
                {
                    ptSelEnd.Y = iBottomLine;
                    ptSelEnd.X = 0;
                }


                int x = ptSelEnd.X - 1;
                ptSelEnd.X = x;	//end selection char index
            }
        }

        /// <summary>
        /// For each visible line: paints the whole line in default colors with the background
        /// carried to the panel edge, then writes its number into the gutter bitmap. Then paints
        /// the static highlights, and then either the elements tagged with _selectedObj or the user
        /// selection in selection colors. Afterwards the gutter bitmap is copied to its panel, and
        /// the area under the last line is cleared. The two GDI brushes are freed in the finally.
        /// </summary>
        void DrawLines(IntPtr hDc)
        {
            // Определяем область экрана, которая подлежит прорисовке
            Int32 iTopLine, iBottomLine;
            Point ptSelStart, ptSelEnd;

            InitForDrawingLines(out iTopLine, out iBottomLine, out ptSelStart, out ptSelEnd);

            //
            // Initialize array od default selection colors
            if (_drawingSelList is null)
                _drawingSelList = new nmTextViewerSelectionList();
            else
                _drawingSelList.Clear();


            // An element is kept when its line span overlaps the visible lines.
            for (int i = 0; i < m_selList.Count; i++)
            {
                nmTextViewerSelection x = m_selList[i];
                //
                // Elem is visible
                //
                if (iBottomLine >= x.Start.Y && iTopLine <= x.End.Y)
                    _drawingSelList.Add(x);
            }


            //
            // Determine whether control has input focus and chhose correct colors
            //
            Color clrSelectedForeColor;
            Color clrSelectedBackColor;
            // pnlText's focus, not this control's, picks active or inactive colors.
            if (pnlText.Focused)
            {
                clrSelectedForeColor = SelectionForeColor;
                clrSelectedBackColor = SelectionBackColor;
            }
            else
            {
                clrSelectedForeColor = SelectionForeColorInactive;
                clrSelectedBackColor = SelectionBackColorInactive;
            }


            //
            // Drawingg lines.
            //
            uint clrDefForeColor = RGB(ForeColor);
            uint clrDefBackColor = RGB(BackColor);
            // GDI brushes are not garbage-collected, hence DeleteObject in the finally.
            IntPtr hBackColorBrushDefault = CreateSolidBrush(clrDefBackColor);

            IntPtr hBackColorBrush = CreateSolidBrush(RGB(clrSelectedBackColor));
            try
            {
                SetTextColor(hDc, clrDefForeColor);
                SetBkColor(hDc, clrDefBackColor);

                // The gutter bitmap is reused across paints and recreated only when the gutter's
                // size changes.
                if (null == _drawBufferNumbers || _drawBufferNumbers.Width != pnlLineNumbers.ClientRectangle.Width || _drawBufferNumbers.Height != pnlLineNumbers.ClientRectangle.Height)
                {
                    _drawBufferNumbers = new Bitmap(pnlLineNumbers.ClientRectangle.Width, pnlLineNumbers.ClientRectangle.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                }

                using (var brush = new SolidBrush(Color.DarkGray))
                using (var g = pnlLineNumbers.CreateGraphics())
                using (var g_buffer = Graphics.FromImage(_drawBufferNumbers))
                {
                    
                    g_buffer.FillRectangle(new SolidBrush(Color.FromArgb(240, 240, 240)), pnlLineNumbers.ClientRectangle);
                    //
                    // Draw lines in the visible rect
                    //
                    Dictionary<Int32, List<nmTextViewerSelection>> indexes
                        = _selectedObj is null ? null :
                            m_selList.GetLineIndexByTag(_selectedObj, iTopLine, iBottomLine);

                    for (int i = iTopLine; i <= iBottomLine; i++)
                    {
                        nmLinePos linePos = m_posList[i];

                        //
                        // No selections for this line.
                        // Just draw default string
                        //
                        RECT rcNumbers = DrawStringSelection(hDc, i, new nmTextViewerSelection(new Point(0, i),
                            new Point(linePos.Len, i), ForeColor, BackColor), hBackColorBrushDefault);
                        // rcNumbers.Top already has the vertical scroll subtracted, so the number
                        // lines up with its text row.
                        g_buffer.DrawString((i + 1).ToString(), Font, brush, 5, rcNumbers.Top);

                        //
                        // First check all the static selections
                        //
                        for (var j = 0; j < _drawingSelList.Count; j++)
                        {
                            var nmsel = _drawingSelList[j];
                            if (i >= nmsel.Start.Y && i <= nmsel.End.Y)
                                DrawStringSelection(hDc, i, nmsel);
                        }

                        //
                        // Then draw an object selection
                        //
                        if (null != _selectedObj)
                        {
                            // indexes is built whenever _selectedObj is set, from the same test,
                            // and maps a line index to the tagged elements on that line.
                            if (indexes.TryGetValue(i, out var list))
                            {
                                foreach (var x in list)
                                {
                                    DrawStringSelection(hDc, i,
                                        new nmTextViewerSelection(x.Start, x.End, clrSelectedForeColor, clrSelectedBackColor),
                                        IntPtr.Zero);
                                }
                            }
                        }
                        //
                        // Draw selection in the allowed area
                        //
                        else if (i >= ptSelStart.Y && i <= ptSelEnd.Y)
                        {
                            //
                            // Drawing selection
                            //
                            if (TextSelectMode.Rect == m_selectModeLast)
                            {
                                // Nothing is drawn until the drag has moved away from the press
                                // point.
                                if (m_SelPosPixelR.X != m_SelPosPixelR2.X
                                    || m_SelPosPixelR.Y != m_SelPosPixelR2.Y)
                                {
                                    DrawStringSelection2(hDc, i,
                                        new nmTextViewerSelection(ptSelStart, ptSelEnd, clrSelectedForeColor, clrSelectedBackColor),
                                        hBackColorBrush);
                                }
                            }
                            else if (TextSelectMode.Standart == m_selectModeLast
                                && i >= ptSelStart.Y && i <= ptSelEnd.Y)
                            {
                                DrawStringSelection(hDc, i,
                                    new nmTextViewerSelection(ptSelStart,
                                    ptSelEnd, clrSelectedForeColor, clrSelectedBackColor));
                            }
                        }

                        // Each DrawStringSelection call changes the DC colors, so they are reset
                        // before the next line.
                        SetTextColor(hDc, clrDefForeColor);
                        SetBkColor(hDc, clrDefBackColor);
                    }

                    var clientRectangle= pnlLineNumbers.ClientRectangle;
                    clientRectangle.Y = pnlLineNumbers.ClientRectangle.Height - m_iLineHeight + 1;
                    clientRectangle.Height = m_iLineHeight + 1;
                    using (Brush brush2 = new SolidBrush(DefaultBackColor))
                    {
                        g_buffer.FillRectangle(brush2, clientRectangle);
                    }
                    // The gutter is drawn in one blit from the buffer.
                    g.DrawImage(_drawBufferNumbers, 0, 0);
                }


                //
                // Clear empty space below text
                //
                if (m_posList.Count == iBottomLine + 1)
                {
                    var rc = new RECT(pnlText.ClientRectangle);
                    rc.Top = (iBottomLine - m_iScrollPosV + 1) * m_iLineHeight;

                    FillRect(hDc, ref rc, hBackColorBrushDefault);
                }
            }
            catch (Exception )
            {
            }
            finally
            {
                DeleteObject(hBackColorBrushDefault);
                DeleteObject(hBackColorBrush);
            }
        }

        private void ScrollToCaret(bool bRedrawIfScroll)
        {
            bool bScrollH = false, bScrollV = false;
            Int32 visWidth = pnlText.Width;
            Int32 visHeight = pnlText.Height;

            //
            // Horizontal scrolling
            //
            if (m_CaretPosPixel.X < m_iScrollPosH)
            {
                if (m_CaretPosPixel.X != m_iScrollPosH)
                {
                    scrollH.Value = m_CaretPosPixel.X;
                    bScrollH = true;
                }
            }
            else if (m_CaretPosPixel.X >= m_iScrollPosH + visWidth)
            {
                int iTemp = m_CaretPosPixel.X - visWidth
                    + scrollH.SmallChange;
                if ( iTemp != m_iScrollPosH)
                {
                    scrollH.Value = iTemp;
                    bScrollH = true;
                }
            }

            //
            // Vertical scrolling
            //
            Int32 iClient = CountInClientRect();
            if (m_CaretPosChar.Y < m_iScrollPosV)
            {
                if (m_CaretPosChar.Y != m_iScrollPosV)
                {
                    scrollV.Value = m_CaretPosChar.Y;
                    bScrollV = true;
                }
            }
            else if ((m_CaretPosChar.Y + 2) * m_iLineHeight
                > m_iScrollPosV * m_iLineHeight + visHeight)
            {
                int iNewVal = m_CaretPosChar.Y - iClient + 2;
                if (iNewVal != m_iScrollPosV)
                {
                    scrollV.Value = iNewVal;
                    bScrollV = true;
                }
            }

            // The scroll handlers do not redraw, so at most one Redraw follows, and only when
            // asked.
            if (bScrollH)
                OnScrollH(scrollH.Value, false);
            if (bScrollV)
                OnScrollV(scrollV.Value, false);

            if (bRedrawIfScroll && (bScrollH | bScrollV))
                Redraw();
        }

        /// <summary>
        /// Difference of absolute indices of the ordered ends. Start (3, line with Pos 10) gives
        /// 13, and end (2, line with Pos 20) gives 22, so the length is 9.
        /// </summary>
        private Int32 CalcSelectedTextLenght()
        {
            if (SelectionIsEmpty)
                return 0;

            Point ptStart, ptEnd;
            ptStart = m_CaretPosChar;
            ptEnd = m_SelPosChar;
            nmTextViewerSelection.ResetSelectionBounds(ref ptStart, ref ptEnd, false);

            int iCharStart = m_posList[ptStart.Y].Pos + ptStart.X;
            int iCharEnd = m_posList[ptEnd.Y].Pos + ptEnd.X;

            return iCharEnd - iCharStart;
        }

        void SetCaretByPos(Point ptPosChar, Point ptPosPixel,
            bool bScroll, bool bRedraw,
            TextSelectMode textSelMode = TextSelectMode.None,
            bool raiseSelectionChangeEvent = true,
            bool force = false)
        {
            // Negative lines, as from an empty list, are ignored.
            if (ptPosChar.Y < 0)
                return;

            // Moving to the same position does nothing unless forced.
            if (!force)
                if (m_CaretPosChar.X == ptPosChar.X
                    && m_CaretPosChar.Y == ptPosChar.Y)
                    return;

            // Worked out from the state before the caret moves. An old visible selection needs a
            // repaint to disappear.
            bool bRedrawNeeded =
                bRedraw &&
                (force ||
                    m_SelPosChar.X != m_CaretPosChar.X ||
                        m_SelPosChar.Y != m_CaretPosChar.Y);


            //
            // Set new caret pos
            //
            m_CaretPosChar = ptPosChar;
            m_CaretPosPixel = ptPosPixel;

            //
            // Reanalize drag & drop
            //
            if (!force)
                if (TextSelectMode.None == m_selectMode &&
                    TextSelectMode.None != textSelMode)
                {
                    m_SelPosChar = m_CaretPosChar;
                    m_SelPosPixelR2 = m_CaretPosPixel;

                    if (bRedrawNeeded)
                        Redraw();
                }

            //
            // Moving caret
            //
            SetCaretPos(raiseSelectionChangeEvent);

            if (bScroll)
                ScrollToCaret(false);

            if (bRedraw)
                Redraw();
        }

        void SetCaretByPos(Point ptPosChar, bool bScroll, bool bRedraw,
            TextSelectMode textSelMode = TextSelectMode.None,
            bool raiseSelectionChangeEvent = true,
            bool force = false)
        {
            // Derives the pixel position from the character position by measuring the line prefix.
            SetCaretByPos(ptPosChar, PixelFromCharPos(ptPosChar), bScroll, bRedraw, textSelMode, raiseSelectionChangeEvent, force);
        }

        void SetCaretByPos(Point ptPosChar, Point ptPosPixel,
            TextSelectMode textSelMode = TextSelectMode.None)
        {
            // The form the key handlers use: scroll to the caret and redraw.
            SetCaretByPos(ptPosChar, ptPosPixel, true, true, textSelMode);
        }

        void SetCaretByClientPixelPos(Int32 iX, Int32 iY,
            TextSelectMode textSelMode = TextSelectMode.None)
        {
            Point ptPosPixel = new Point(iX, iY);
            SetCaretByClientPixelPos(ptPosPixel, textSelMode);
        }

        void SetCaretByClientPixelPos(
            Point ptPosPixel,
            TextSelectMode textSelMode = TextSelectMode.None)
        {
            // Placing the caret by mouse ends any object selection.
            _selectedObj = null;
            Point ptPosPixel2 = new Point(ptPosPixel.X + scrollH.Value,
                ptPosPixel.Y + scrollV.Value);
            if (ptPosPixel2.X < 0)
                ptPosPixel2.X = 0;
            if (ptPosPixel2.Y < 0)
                ptPosPixel2.Y = 0;
            // A repeat call for the same point, as from timer ticks with a still mouse, stops here
            // before any caret work.
            if (ptPosPixel2.Equals(m_SelPosPixelR))
                return;
            // Overwritten on each placement, so during a drag it tracks the mouse while
            // m_SelPosPixelR2 stays where the anchor was set.
            m_SelPosPixelR = ptPosPixel2;


            // ptPosPixel comes back snapped to the character start and line top in unscrolled text
            // pixels, the frame m_CaretPosPixel uses.
            Point ptCharPos = PixelToCharPos(ref ptPosPixel);
            SetCaretByPos(ptCharPos, ptPosPixel, textSelMode);
        }

        #region HELPERS FOR DRAWING
        private void OnScrollV(Int32 iNewVal, bool bRedraw)
        {
            // UpdateScrollOnResize returns -1 when the bar value did not need changing. The
            // negative test makes that a no-op.
            if (m_iScrollPosV == iNewVal || iNewVal < 0)
                return;

            m_iScrollPosV = iNewVal;
            if (bRedraw)
                Redraw();

            // The caret's client position depends on the scroll offset, so it is moved after every
            // scroll.
            SetCaretPos();
        }

        private void OnScrollH(Int32 iNewVal, bool bRedraw)
        {
            if (m_iScrollPosH == iNewVal || iNewVal < 0)
                return;

            m_iScrollPosH = iNewVal;
            if (bRedraw)
                Redraw();

            // Same as OnScrollV, for the pixel offset.
            SetCaretPos();
        }

        int PixelFromNewCharPos(
            Int32 iLineDelta, Int32 iSymbolDelta)
        {
            return MeasureString(
                m_posList.Substring(m_CaretPosChar.Y + iLineDelta,
                0, m_CaretPosChar.X + iSymbolDelta, false)).Width;
        }

        private bool CheckKeyState(Keys keyCode)
        {
            // True while the key is held down.
            return HIBYTE(GetKeyState((Int32)keyCode)) != 0;
        }

        Point GetCursorPos()
        {
            Point pt;
            GetCursorPos(out pt);
            // Converted to pnlText client coordinates. Outside the panel the values are negative
            // or larger than its size, and that is what drag scrolling relies on.
            ScreenToClient(pnlText.Handle, ref pt);
            return pt;
        }

        /// <summary>
        /// Sets the range and enables the bar only when content exceeds the client size. Returns
        /// the new value, or -1 when the current value can stay. With 100 lines and 21 rows:
        /// Maximum 100, limit 79, LargeChange 19, and a value of 90 is pulled back to 79.
        /// </summary>
        private Int32 UpdateScrollOnResize(
            ScrollBar scroll,
            Int32 iScrollMax, Int32 iClientMax,
            Int32 iScrollSmallChange, Int32 iScrollLargeChange)
        {
            int newScrollValue = -1;
            scroll.Maximum = iScrollMax;	//общее количество символов в открытом тексте
            int iTemp = scroll.Maximum - iClientMax;
            scroll.Enabled = iTemp > 0;
            if (scroll.Enabled)
            {
                // A panel so short that rows - 2 is not positive falls back to the small change.
                scroll.LargeChange = iScrollLargeChange > 0 ?
                    iScrollLargeChange : iScrollSmallChange;
                scroll.SmallChange = iScrollSmallChange;

                if (scroll.Value > iTemp)
                    newScrollValue = iTemp;
            }
            else
                newScrollValue = 0;

            if (newScrollValue >= 0)
                scroll.Value = newScrollValue;

            return newScrollValue;
        }

        private void UpdateScrollOnResize(bool bRedraw)
        {
            Size szText = new Size(pnlText.ClientSize.Width, CountInClientRect());

            // Vertical range is in lines (count against rows), with a small change of 1 line.
            // Horizontal range is in pixels (widest line against panel width), with a small change
            // of 5 pixels.
            OnScrollV(UpdateScrollOnResize(scrollV, m_posList.Count, szText.Height, 1, szText.Height - 2), false);
            OnScrollH(UpdateScrollOnResize(scrollH, m_posList.LinePixelLengthMax, szText.Width, 5, szText.Width), false);

            if (bRedraw)
                Redraw();
        }

        private void SetCaretPos()
        {
            SetCaretPos(true);
        }

        private void SetCaretPos(bool raiseSelectionChangeEvent)
        {
            // The two-int call binds to the user32 SetCaretPos import. Text pixels become client
            // pixels by removing both scroll offsets.
            SetCaretPos(
            m_CaretPosPixel.X - m_iScrollPosH,
            (m_CaretPosChar.Y - m_iScrollPosV) * m_iLineHeight);
            //
            // Raise SelectionChanged event
            //
            if (raiseSelectionChangeEvent)
                FireSelectionChanged();
            else
                CorrectSelectedElem();
        }

        /// <summary>
        /// A thread has one Win32 caret at a time, so it is destroyed and recreated on pnlText at
        /// the current line height before it is placed and shown.
        /// </summary>
        private void ResetCaret()
        {
            HideCaret(pnlText.Handle);

            DestroyCaret();
            CreateCaretDefault(pnlText.Handle, m_iLineHeight);
            SetCaretPos();

            ShowCaret(pnlText.Handle);
        }

        //
        // Calculate width of character based on the Font property
        //
        private void RecalcClientCharRect(Font fnt)
        {
            using (Graphics g = pnlText.CreateGraphics())
            {
                // GDI+ height of "A", truncated to whole pixels, becomes the line pitch for
                // drawing and hit-testing.
                var size = g.MeasureString("A", fnt);
                m_iLineHeight = (Int32)size.Height;
            }
        }

        Int32 CountInClientRect()
        {
            // Rows including a partly visible last one: a 320-pixel panel with 16-pixel lines
            // gives 21.
            return pnlText.ClientRectangle.Height / m_iLineHeight + 1;
        }
        #endregion

        #region MISC STRING METHODS
        // Find next word
        private Int32 WordStartNext(string s, Int32 iPos)
        {
            // Returns the index of the first non-blank after at least one blank, or the line
            // length when the end is reached first. In "foo bar" from 0 this is 4. From 4 it is 7.
            // A start at or past the end gives -1, and the caller moves to the next line.
            bool bWasSpace = false;
            bool bIsSpace = false;
            Int32 i = iPos;
            Int32 iLen = s.Length;
            while (i < iLen)
            {
                char ch = s[i];

                if (ch == '\t' || ch == ' ')
                {
                    bWasSpace = false;
                    bIsSpace = true;
                }
                else
                    bWasSpace = true;

                if (bWasSpace && bIsSpace)
                    return i;

                if (iLen - 1 == i)	//last char
                    return i + 1;

                i++;
            }

            return -1;
        }

        // Find previous word
        private Int32 WordStartPrev(string s, Int32 iPos)
        {
            // At column 0 there is no previous word on this line, and the caller goes to the
            // previous line.
            if (0 == iPos)
                return -1;

            bool bWasSpace = false;
            bool bIsSpace = false;
            // A caret past the end starts the scan from the last character.
            Int32 i = iPos > s.Length ? s.Length - 1 : iPos - 1;
            while (i >= 0)
            {
                char ch = s[i];

                if (ch == '\t' || ch == ' ')
                {
                    bIsSpace = true;
                }
                else
                {
                    bIsSpace = false;
                    bWasSpace = true;
                }

                // Once a non-blank has been passed, the first blank to its left ends the word. In
                // "foo bar" from 7 this gives 4. From 4 the scan passes the blank and runs to the
                // line start, giving 0.
                if (bWasSpace && bIsSpace)
                {
                    return i + 1;
                }

                if (0 == i)
                    return 0;

                i--;
            }

            return -1;
        }

        #endregion

        #region MISC WIN MESSAGE-BASED OPERATIONS

        /// <summary>
        /// Copy selected text to clipboard
        /// </summary>
        public void Copy()
        {
            // Rectangle selections copy as one line per row, and stream selections as the exact
            // character span.
            string s = SelectedText;
            if (s is null)
                s = "";
            DataObject m_DataObject = new DataObject();
            m_DataObject.SetData(s);
            Clipboard.SetDataObject(m_DataObject);
        }

        /// <summary>
        /// Navigation keys return true, so PreFilterMessage swallows them. Ctrl+C copies but
        /// returns false, and the key goes on to the panel.
        /// </summary>
        private bool OnKeyDown(Keys keyCode, bool bControl)
        {
            switch (keyCode)
            {
                case Keys.Up:
                    return OnKeyDown_Up();
                case Keys.Down:
                    return OnKeyDown_Down();
                case Keys.Left:
                    return OnKeyDown_Left(bControl);
                case Keys.Right:
                    return OnKeyDown_Right(bControl);
                case Keys.Home:
                    return OnKeyDown_Home(bControl);
                case Keys.End:
                    return OnKeyDown_End(bControl);
                case Keys.PageUp:
                    return OnKeyDown_PageUp();
                case Keys.PageDown:
                    return OnKeyDown_PageDown();
                case Keys.C:
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control) Copy();
                    break;
            }
            return false;
        }

        /// <summary>
        /// Reached from WM_SETFOCUS on either panel. Focus on the gutter is moved to the text
        /// panel. The caret is recreated, and a visible selection is repainted in active colors.
        /// </summary>
        private void OnSetFocus()
        {
            pnlText.Focus();
            ResetCaret();
            if (!SelectionIsEmpty)
                Redraw();
        }

        /// <summary>
        /// Ends any drag and destroys the caret. A visible selection is repainted in inactive
        /// colors.
        /// </summary>
        private void OnKillFocus()
        {
            Capture = false;
            m_selectMode = TextSelectMode.None;
            HideCaret(pnlText.Handle);
            DestroyCaret();
            if (!SelectionIsEmpty)
                Redraw();
        }

        private bool OnWindowProc(ref Message m)
        {
            // WM_ERASEBKGND returns true; background painting is left to the Paint handler, which
            // covers the whole panel. The focus messages are reacted to and return false.
            switch ((uint)m.Msg)
            {
                case WM_SETFOCUS: OnSetFocus(); return false;
                case WM_KILLFOCUS: OnKillFocus(); return false;
                case WM_ERASEBKGND:	//handled by Paint 
                    return true;
            }

            return false;
        }

        private void OnTimerMouse()
        {
            // Select by mouse pos

            Point ptCharPosLast = m_CaretPosChar;

            // The live cursor position is read, so timer ticks work while the mouse is not moving.
            Point ptMousePos = GetCursorPos();	//это информация всегда относительно pnlText
            // Mode None leaves the anchor in place during a drag, so only the selection's moving
            // end follows the cursor.
            SetCaretByClientPixelPos(ptMousePos, TextSelectMode.None);

            if (ptCharPosLast.X != m_CaretPosChar.X ||
                ptCharPosLast.Y != m_CaretPosChar.Y)
                Redraw();
        }

        private void Redraw()
        {
            // Refresh invalidates the panel and paints it at once instead of waiting for the next
            // paint message.
            pnlText.Refresh();
        }
        #endregion

        private void pnlText_VisibleChanged(object sender, EventArgs e)
        {
            // Records that the text panel has been shown at least once.
            if (pnlText.Visible)
                _shown = true;
        }
    }
}
