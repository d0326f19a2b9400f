/*
 * Draws and measures one line of text through Win32 GDI, with an optional mode that shows tabs,
 * spaces and line ends as grey marks. DrawString walks the line and cuts it into runs of tabs,
 * spaces or other characters. Each run is measured and drawn at a moving start point through
 * DrawSubString, so every run begins where the previous one ended. MeasureString applies the same
 * symbol replacement as the drawing path, so measured widths match what is drawn. The caller
 * selects the font into the DC; these methods only set and restore the text colour.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace nmTextView
{
    public partial class nmTextViewer : System.Windows.Forms.UserControl, IMessageFilter
    {
        // WM_PAINT message constant
        const ulong WM_PAINT = 0x000F;
        // VM_SETREDRAW message constant
        const ulong WM_SETREDRAW = 0xB;
        // VM_ERASEBACKGROUND message constant
        const ulong WM_ERASEBKGND = 0x14;
        // WM_ACTIVATEAPP
        const ulong WM_ACTIVATEAPP = 0x001C;
        // WM_SETFOCUS
        const ulong WM_SETFOCUS = 0x0007;
        // WM_KILLFOCUS
        const ulong WM_KILLFOCUS = 0x0008;

        const ulong WM_HSCROLL = 0x0114;
        const ulong WM_VSCROLL = 0x0115;
        const ulong WM_SYSCOMMAND = 0x0112;
        const ulong WM_MOUSEACTIVATE = 0X0021;
        const ulong WM_MOUSEMOVE = 0x0200;
        const uint WM_LBUTTONDOWN = 0x0201;
        const uint WM_LBUTTONUP = 0x0202;
        const uint WM_LBUTTONDBLCLK = 0x0203;
        const uint WM_RBUTTONDOWN = 0x0204;
        const uint WM_RBUTTONUP = 0x0205;
        const uint WM_KEYDOWN = 0x0100;
        const uint WM_KEYUP = 0x0101;
        const ulong WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Key-state flags found in the low word of a mouse-wheel WPARAM.
        /// </summary>
        private const short MK_SHIFT = 0x0004;
        private const short MK_CONTROL = 0x0008;
        /// <summary>
        /// One wheel notch reports a delta of 120, or a multiple of it.
        /// </summary>
        private const short WHEEL_DELTA = 120;

        /// <summary>
        /// DT_CALCRECT makes DrawText only compute the bounding rectangle without drawing;
        /// DT_NOPREFIX keeps '&amp;' from being read as a mnemonic prefix.
        /// </summary>
        const int DT_CALCRECT = 0x00000400;
        const int DT_NOPREFIX = 0x00000800;
        const int DT_SINGLELINE = 0x00000020;

        /// <summary>
        /// Four sequential ints, the same layout as the Win32 RECT, so it can be passed by ref to
        /// DrawText and FillRect.
        /// </summary>
        struct RECT
        {
            public RECT (System.Drawing.Rectangle rc)
            {
                Left = rc.Left;
                Top = rc.Top;
                Right = rc.Right;
                Bottom = rc.Bottom;
            }

            public RECT (int iLeft, int iTop, int iRight, int iBottom)
            {
                Left = iLeft;
                Top = iTop;
                Right = iRight;
                Bottom = iBottom;

            }

            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public Size Size
            {
                    get { return new Size (Right - Left, Bottom - Top); }
            }
        }

        [DllImport("user32.dll")]
        static extern short GetKeyState (int nVirtKey);
        [DllImport("user32.dll")]
        static extern bool IsChild (IntPtr hWndParent, IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);
        [DllImport("user32.dll")]
        static extern bool SetCaretPos(int X, int Y);
        [DllImport("user32.dll")]
        static extern bool ShowCaret(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool HideCaret(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool DestroyCaret();
        [DllImport ("user32.dll")]
        static extern bool GetCursorPos (out Point lpPoint);
        [DllImport ("user32.dll")]
        static extern bool ScreenToClient (IntPtr hWnd, ref Point lpPoint);
        /// <summary>
        /// The same DrawText export is bound twice: the ANSI form for plain text, and the Unicode
        /// form for the substitute symbols, which need characters outside the ANSI range.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "DrawText", CharSet = CharSet.Ansi)]
        static extern Int32 DrawTextAnsi (IntPtr hDC, string text, int nCount, ref RECT lpRect, uint uFormat);
        [DllImport("user32.dll", EntryPoint = "DrawText", CharSet = CharSet.Unicode)]
        static extern Int32 DrawTextUnicode (IntPtr hDC, string text, int nCount, ref RECT lpRect, uint uFormat);
        [DllImport("user32.dll")]
        static extern Int32 FillRect (IntPtr hDC, ref RECT pRect, IntPtr  hBrush);
        [DllImport ("gdi32.dll")]
        static extern IntPtr CreateSolidBrush (uint crColor);
        [DllImport ("gdi32.dll")]
        static extern IntPtr SelectObject (IntPtr hdc, IntPtr hgdiobj);
        [DllImport ("GDI32.dll")]
        static extern bool DeleteObject (IntPtr objectHandle);
        [DllImport ("GDI32.dll")]
        static extern uint SetTextColor (IntPtr hdc, uint crColor);
        [DllImport ("GDI32.dll")]
        static extern uint SetBkColor (IntPtr hdc, uint crColor);
        [DllImport ("GDI32.dll")]
        static extern uint GetBkColor (IntPtr hdc);

        /// <summary>
        /// A null bitmap gives a solid caret, 2 pixels wide and one line tall.
        /// </summary>
        private static void CreateCaretDefault (IntPtr hWnd, int iLineHeight)
        {
            CreateCaret (hWnd, IntPtr.Zero, 2, iLineHeight);
        }

        /// <summary>
        /// Packs a COLORREF as 0x00BBGGRR, so red sits in the low byte. For example, RGB(1, 2, 3)
        /// gives 0x030201.
        /// </summary>
        private static uint RGB (byte r, byte g, byte b)
        {
            return ((uint)(((byte)(r) | ((ushort)((byte)(g)) << 8)) | (((uint)(byte)(b)) << 16)));
        }

        private static uint RGB (System.Drawing.Color clr)
        {
            return RGB (clr.R, clr.G, clr.B);
        }

        private static short LOWORD(int i) 
        { 
            return (short)(i & 0xffff); 
        } 
 
        /// <summary>
        /// The shift keeps the sign, so a negative wheel delta survives. For example, a WPARAM with
        /// high word 0xFF88 gives -120.
        /// </summary>
        private static short HIWORD(int i) 
        { 
            return (short)(i >> 16); 
        } 
 
        /// <summary>
        /// Used on a sign-extended GetKeyState result: a pressed key sets the high bit, so this
        /// byte is nonzero.
        /// </summary>
        private static byte HIBYTE(int i)
        {
            return (byte) ((i >> 8));
        }

        private Size MeasureString(string s, IntPtr hDc)
        {
            // Replacement comes first, so a tab is measured as the single character it is drawn
            // as, not as a tab stop.
            s = ReplaceSpecialSymbols(s);
            const uint iFormat = DT_CALCRECT | DT_NOPREFIX | DT_SINGLELINE;
            RECT rc = new RECT (0, 0, 0, 0);
            int iLen = s.Length;
            if (_showSpecialSymbols)
            {
                DrawTextUnicode(hDc, s, iLen, ref rc, iFormat);
            }
            else
            {
                DrawTextAnsi(hDc, s, iLen, ref rc, iFormat);
            }
            return rc.Size;
        }

        /// <summary>
        /// Run kinds that DrawString groups characters into. Tab and Space runs go through the
        /// special-symbol path.
        /// </summary>
        private enum CurrentSymbolTypes
        {
            Tab,
            Space,
            Other
        }

        static char SpecialTab = '→';
        static char SpecialSpace = '∙';
        static char SpecialCrLf = '¶';

        string SpecialCrLfString = nmTextViewer.SpecialCrLf.ToString();

        string ReplaceSpecialSymbols(string s)
        {
            // With symbols hidden, each tab becomes one space, so a tab takes one space's width
            // and never expands to a tab stop.
            s = s.Replace('\t', _showSpecialSymbols ? nmTextViewer.SpecialTab : ' ');
            if (_showSpecialSymbols)
            {
                s = s.Replace(' ', nmTextViewer.SpecialSpace);
            }
            return s;
        }

        static Color SpecialColor = Color.FromArgb(175, 175, 175);

        bool _showSpecialSymbols;
        public bool ShowSpecialSymbols
        {
            get
            {
                return _showSpecialSymbols;
            }
            set
            {
                // Refreshes only on a real change, so setting the same value repeatedly doesn't
                // repaint.
                if (_showSpecialSymbols == value)
                {
                    return;
                }
                _showSpecialSymbols = value;
                Refresh();
            }
        }

        /// <summary>
        /// Draws the run of len characters that ends just before pos, then moves start.X to the
        /// run's right edge. A zero or negative len draws nothing and leaves start unchanged.
        /// </summary>
        private void DrawSubString(string s, IntPtr hDc, int pos, int len,
                                   CurrentSymbolTypes symbolType, ref Point start)
        {
            if (len <= 0)
            {
                return;
            }

            // pos is the exclusive end, so the run starts at pos - len. For example, pos 4 with
            // len 2 takes the characters at 2 and 3.
            pos -= len;
            s = s.Substring(pos, len);
            
            RECT rc;
            if (CurrentSymbolTypes.Other == symbolType)
            {
                DrawGeneralSymbols(s, hDc, len, ref start, out rc);
            }
            else
            {
                DrawSpecialSymbols(s, hDc, len, ref start, out rc);
            }

            start.X = rc.Right;
        }

        /// <summary>
        /// First computes the run's size at the origin, then shifts that rectangle to the start
        /// point and draws into it. rc returns the drawn bounds, so the caller can advance.
        /// </summary>
        private static void DrawGeneralSymbols(string s, IntPtr hDc, int len,
                                               ref Point start, out RECT rc)
        {
            const uint iFormat = DT_CALCRECT | DT_NOPREFIX | DT_SINGLELINE;
            const uint iFormat2 = DT_NOPREFIX | DT_SINGLELINE;

            rc = new RECT();

            DrawTextAnsi (hDc, s, len, ref rc, iFormat);

            rc.Left  += start.X;
            rc.Right += start.X;
            rc.Top   += start.Y;
            rc.Bottom+= start.Y;

            DrawTextAnsi (hDc, s, len, ref rc, iFormat2);
        }

        private void DrawSpecialSymbols(string s, IntPtr hDc, int len,
                                        ref Point start, out RECT rc)
        {
            rc = new RECT();

            // The grey colour applies only while symbols are shown. Hidden tabs and spaces keep
            // the current colour, and since they become blanks, only their background is painted.
            uint color = 0;
            if (_showSpecialSymbols)
            {
                color = SetTextColor (hDc, RGB (nmTextViewer.SpecialColor));
            }
            try
            {
                const uint iFormat = DT_CALCRECT | DT_NOPREFIX | DT_SINGLELINE;
                const uint iFormat2 = DT_NOPREFIX | DT_SINGLELINE;

                // Replacement is one character for one character, so len still matches the string.
                s = ReplaceSpecialSymbols(s);

                DrawTextUnicode (hDc, s, len, ref rc, iFormat);

                rc.Left += start.X;
                rc.Right += start.X;
                rc.Top += start.Y;
                rc.Bottom += start.Y;
                DrawTextUnicode (hDc, s, len, ref rc, iFormat2);
            }
            finally
            {
                // Restores the colour SetTextColor returned, even if drawing throws, so later runs
                // are not drawn grey.
                if (_showSpecialSymbols)
                {
                    SetTextColor (hDc, color);
                }
            }
        }

        /// <summary>
        /// Extends the current run when the character kind is unchanged. Otherwise it flushes the
        /// run that ends at pos and starts a new run of length 1 of the new kind. Returns true when
        /// a run was flushed.
        /// </summary>
        private bool HandleNewSymbol
        (
            string s,
            IntPtr hDc,
            int pos,
            CurrentSymbolTypes newSymbolType,
            ref CurrentSymbolTypes oldSymbolType,
            ref int len,
            ref Point start
        )
        {

            if (newSymbolType == oldSymbolType)
            {
                ++len;
                return false;
            }

            DrawSubString(s, hDc, pos, len, oldSymbolType, ref start);

            oldSymbolType = newSymbolType;
            len = 1;

            return true;
        }

        /// <summary>
        /// Traced for "ab  c": "ab" is flushed at pos 2, the two spaces at pos 4, and "c" after the
        /// loop. Each run is placed at the right edge of the one before.
        /// </summary>
        private void DrawString(string s, IntPtr hDc, RECT rc, bool endOfLine = true)
        {
            // Starts as Other with length 0. A leading tab or space then flushes an empty run,
            // which DrawSubString skips.
            CurrentSymbolTypes symbolType = CurrentSymbolTypes.Other;
            int len = 0;

            Point start = new Point (rc.Left, rc.Top);

            int pos = 0;
            for (; pos < s.Length; ++pos)
            {
                char ch = s[pos];
                switch (ch)
                {
                    case '\t':
                        HandleNewSymbol(s, hDc, pos, CurrentSymbolTypes.Tab, ref symbolType, ref len, ref start);
                        break;
                    case ' ':
                        HandleNewSymbol(s, hDc, pos, CurrentSymbolTypes.Space, ref symbolType, ref len, ref start);
                        break;
                    default:
                        HandleNewSymbol(s, hDc, pos, CurrentSymbolTypes.Other, ref symbolType, ref len, ref start);
                        break;
                }
            }

            // The last run is never flushed inside the loop, so it is drawn here with the string
            // length as its end.
            DrawSubString(s, hDc, s.Length, len, symbolType, ref start);

            // The pilcrow goes after the last run, at the advanced start point, and only when the
            // caller marks this piece as reaching the end of the line.
            if (_showSpecialSymbols & endOfLine)
            {
                RECT rc2;

                DrawSpecialSymbols(SpecialCrLfString, hDc, 1, ref start, out rc2);
            }
        }

    }
}
