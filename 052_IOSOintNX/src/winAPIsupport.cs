/*
 * Declares the kernel32 calls used for console control events and for reading how the process was
 * started.
 */
using System;
using System.Runtime.InteropServices;

namespace IOSOintNX
{
    class winAPIsupport
    {
        [DllImport("kernel32.dll")]
        public static extern bool GenerateConsoleCtrlEvent(uint dwCtrlEvent,
        uint dwProcessGroupId);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool AttachConsole(uint dwProcessId);

        [DllImport("kernel32.dll", SetLastError = true, ExactSpelling = true)]
        public static extern bool FreeConsole();

        [DllImport("kernel32.dll")]
        public static extern bool SetConsoleCtrlHandler(ConsoleCtrlDelegate HandlerRoutine, bool Add);

        /// <summary>
        /// Called by Windows on a thread of its own for each console event; returning true marks
        /// the event handled.
        /// </summary>
        public delegate bool ConsoleCtrlDelegate(EventTypes CtrlType);
        /// <summary>
        /// Values match the Win32 CTRL_* codes, which skip 3 and 4.
        /// </summary>
        public enum EventTypes
        {
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT = 1,
            CTRL_CLOSE_EVENT = 2,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT = 6
        }


        [DllImport("kernel32.dll")]
        public static extern uint GetLastError();

        /// <summary>
        /// Field order and sizes mirror the ANSI Win32 STARTUPINFO so wShowWindow lands at the
        /// right offset; strings marshal as ANSI.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct STARTUPINFO
        {
            public int cb;
            public String lpReserved;
            public String lpDesktop;
            public String lpTitle;
            public int dwX;
            public int dwY;
            public int dwXSize;
            public int dwYSize;
            public int dwXCountChars;
            public int dwYCountChars;
            public int dwFillAttribute;
            public int dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// No CharSet is given, so the default ANSI marshalling applies, matching the struct's
        /// string fields.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void GetStartupInfo(out STARTUPINFO lpStartupInfo);
    }
}
