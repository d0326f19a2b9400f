using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WelvoFen
{
    /// <summary>
    /// Kills a process together with every process it started, found through a toolhelp snapshot of all processes.
    /// </summary>
    public static class ProcessTerminator
    {
        const uint TH32CS_SNAPPROCESS = 0x00000002;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct PROCESSENTRY32
        {
            public uint dwSize;
            public uint cntUsage;
            public uint th32ProcessID;
            public IntPtr th32DefaultHeapID;
            public uint th32ModuleID;
            public uint cntThreads;
            public uint th32ParentProcessID;
            public int pcPriClassBase;
            public uint dwFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szExeFile;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateToolhelp32Snapshot(uint dwFlags, uint th32ProcessID);

        [DllImport("kernel32.dll")]
        static extern bool Process32First(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll")]
        static extern bool Process32Next(IntPtr hSnapshot, ref PROCESSENTRY32 lppe);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Kills the process and all its descendants, children first, and returns their entries (the parent first).
        /// </summary>
        public static List<PROCESSENTRY32> TerminateProcessTree(int pid)
        {
            List<PROCESSENTRY32> all = new List<PROCESSENTRY32>();
            List<PROCESSENTRY32> tree = new List<PROCESSENTRY32>();
            IntPtr hSnapshot = CreateToolhelp32Snapshot(TH32CS_SNAPPROCESS, 0);
            if (hSnapshot == IntPtr.Zero || hSnapshot == new IntPtr(-1)) { return tree; }
            try
            {
                PROCESSENTRY32 entry = new PROCESSENTRY32();
                entry.dwSize = (uint)Marshal.SizeOf(typeof(PROCESSENTRY32));
                for (bool ok = Process32First(hSnapshot, ref entry); ok; ok = Process32Next(hSnapshot, ref entry))
                    all.Add(entry);
            }
            finally { CloseHandle(hSnapshot); }

            HashSet<uint> treeIds = new HashSet<uint> { (uint)pid };
            tree.AddRange(all.FindAll(e => e.th32ProcessID == (uint)pid));
            for (int i = 0; i < tree.Count; i++)
                foreach (PROCESSENTRY32 e in all)
                    if (e.th32ParentProcessID == tree[i].th32ProcessID && treeIds.Add(e.th32ProcessID)) tree.Add(e);

            for (int i = tree.Count - 1; i >= 0; i--)
            {
                try { Process.GetProcessById((int)tree[i].th32ProcessID).Kill(); }
                catch { }
            }
            return tree;
        }
    }
}
