using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace nmShared
{
    /// <summary>
    /// The Win32 calls (user32/gdi32) that the controls of the program use.
    /// </summary>
    public static class nmWin32
    {
        const int WM_SETREDRAW = 0x000B;
        const uint TB_SETHOTIMAGELIST = 0x0434;
        const uint TB_SETDISABLEDIMAGELIST = 0x0436;
        const uint RDW_INVALIDATE = 0x0001, RDW_ERASE = 0x0004, RDW_ALLCHILDREN = 0x0080, RDW_UPDATENOW = 0x0100, RDW_FRAME = 0x0400;

        public enum ScrollBarDirection
        {
            SB_HORZ = 0,
            SB_VERT = 1,
            SB_CTL = 2,
            SB_BOTH = 3
        }

        [Flags]
        public enum ScrollInfoMask : uint
        {
            SIF_RANGE = 0x1,
            SIF_PAGE = 0x2,
            SIF_POS = 0x4,
            SIF_DISABLENOSCROLL = 0x8,
            SIF_TRACKPOS = 0x10,
            SIF_ALL = SIF_RANGE | SIF_PAGE | SIF_POS | SIF_TRACKPOS
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SCROLLINFO
        {
            public uint cbSize;
            public uint fMask;
            public int nMin;
            public int nMax;
            public uint nPage;
            public int nPos;
            public int nTrackPos;
        }

        [DllImport("user32.dll")]
        public static extern int GetScrollInfo(IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi);

        [DllImport("user32.dll")]
        public static extern int SetScrollInfo(IntPtr hwnd, int fnBar, ref SCROLLINFO lpsi, bool fRedraw);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool IsChild(IntPtr hWndParent, IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr SetCapture(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern bool GetCaretPos(out Point lpPoint);

        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        static extern bool RedrawWindowApi(IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags);

        [DllImport("user32.dll")]
        static extern bool SetProcessDPIAware();

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        public static short LoWord(int n)
        {
            return (short)(n & 0xFFFF);
        }

        public static short HiWord(int n)
        {
            return (short)((n >> 16) & 0xFFFF);
        }

        /// <summary>Turns the repainting of a window off or on (WM_SETREDRAW).</summary>
        public static void SetRedraw(IntPtr hWnd, bool bRedraw)
        {
            SendMessage(hWnd, WM_SETREDRAW, bRedraw ? 1 : 0, IntPtr.Zero);
        }

        public static void SetRedraw(Control ctl, bool bRedraw)
        {
            if (ctl != null && ctl.IsHandleCreated)
                SetRedraw(ctl.Handle, bRedraw);
        }

        /// <summary>Repaints the control with its frame and children at once.</summary>
        public static void RedrawWindow(Control ctl)
        {
            if (ctl != null && ctl.IsHandleCreated)
                RedrawWindowApi(ctl.Handle, IntPtr.Zero, IntPtr.Zero, RDW_INVALIDATE | RDW_ERASE | RDW_FRAME | RDW_ALLCHILDREN | RDW_UPDATENOW);
        }

        /// <summary>Gives the tool bar its hot and disabled image lists.</summary>
        public static void InitToolBarAdditionalImages(ToolBar toolBar, ImageList imgHot, ImageList imgDisabled)
        {
            if (imgHot != null)
                SendMessage(toolBar.Handle, TB_SETHOTIMAGELIST, 0, imgHot.Handle);
            if (imgDisabled != null)
                SendMessage(toolBar.Handle, TB_SETDISABLEDIMAGELIST, 0, imgDisabled.Handle);
        }

        /// <summary>On Windows Vista and later the program scales itself to the screen DPI.</summary>
        public static void SetApplicationAutoscaling()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)
                SetProcessDPIAware();
        }
    }
}
