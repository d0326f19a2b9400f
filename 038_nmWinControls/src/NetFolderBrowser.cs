using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace nmWinControls
{
    [Flags]
    public enum BrowseFlags : uint
    {
        /// <summary>Only computers can be picked.</summary>
        BIF_BROWSEFORCOMPUTER = 0x1000
    }

    /// <summary>
    /// The shell's browse dialog (SHBrowseForFolder) started at the network neighbourhood; with
    /// BIF_BROWSEFORCOMPUTER it picks a computer of the network, whose name is then DisplayName.
    /// </summary>
    public class NetFolderBrowser
    {
        private const int CSIDL_NETWORK = 0x12;
        private const int MAX_PATH = 260;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct BROWSEINFO
        {
            public IntPtr hwndOwner;
            public IntPtr pidlRoot;
            public IntPtr pszDisplayName;
            public string lpszTitle;
            public uint ulFlags;
            public IntPtr lpfn;
            public IntPtr lParam;
            public int iImage;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHBrowseForFolderW(ref BROWSEINFO lpbi);

        [DllImport("shell32.dll")]
        private static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

        public BrowseFlags Flags = BrowseFlags.BIF_BROWSEFORCOMPUTER;
        public string DisplayName = "";

        public DialogResult ShowDialog(IntPtr hwndOwner)
        {
            IntPtr pidlRoot = IntPtr.Zero;
            IntPtr pszDisplayName = Marshal.AllocHGlobal(MAX_PATH * 2);
            try
            {
                SHGetSpecialFolderLocation(hwndOwner, CSIDL_NETWORK, out pidlRoot);
                BROWSEINFO bi = new BROWSEINFO();
                bi.hwndOwner = hwndOwner;
                bi.pidlRoot = pidlRoot;
                bi.pszDisplayName = pszDisplayName;
                bi.lpszTitle = null;
                bi.ulFlags = (uint)Flags;
                IntPtr pidl = SHBrowseForFolderW(ref bi);
                if (pidl == IntPtr.Zero)
                    return DialogResult.Cancel;
                Marshal.FreeCoTaskMem(pidl);
                DisplayName = Marshal.PtrToStringUni(pszDisplayName);
                return DialogResult.OK;
            }
            finally
            {
                if (pidlRoot != IntPtr.Zero) Marshal.FreeCoTaskMem(pidlRoot);
                Marshal.FreeHGlobal(pszDisplayName);
            }
        }
    }
}
