using System;
using System.Runtime.InteropServices;
using System.Threading;

using System.Windows.Forms;   // {Application.DoEvents();}

namespace ZenbeVik
{
      /// <summary>
      /// Helpers for native startup information and for waits that keep the message loop running.
      /// </summary>
      public class nmThreadHlpr
      {
        // "Automating Unmanaged DLLs (COM Interop)" cf. <http://msdn.microsoft.com/en-us/library/aa645736%28v=vs.71%29.aspx>
        // 4. in the chapter "PInvoke Support for Unmanaged DLLs" cf. <http://msdn.microsoft.com/en-us/library/aa645757%28v=vs.71%29.aspx>
        public struct STARTUPINFO
        {
          public Int32 cb;
          public String lpReserved;
          public String lpDesktop;
          public String lpTitle;
          public Int32 dwX;
          public Int32 dwY;
          public Int32 dwXSize;
          public Int32 dwYSize;
          public Int32 dwXCountChars;
          public Int32 dwYCountChars;
          public Int32 dwFillAttribute;
          public Int32 dwFlags;
          public Int16 wShowWindow;
          public Int16 cbReserved2;
          public IntPtr lpReserved2;
          public IntPtr hStdInput;
          public IntPtr hStdOutput;
          public IntPtr hStdError;
        }
           /// <summary>
           /// The ANSI entry point matches the String fields marshalled as ANSI by default. Only
           /// wShowWindow is read.
           /// </summary>
           [DllImport("kernel32.dll", EntryPoint = "GetStartupInfoA")]
        public static extern void GetStartupInfo(out STARTUPINFO lpStartupInfo);

        public static bool Enable_WaitForPendingFinalizers = true;

        public static bool WaitMSec(long iMSec) { return nmThreadHlpr.WaitMSec((int)iMSec); }
        /// <summary>
        /// Pumps pending window messages once and then blocks for the full time, because the event
        /// is never signalled. The result is always true, and exceptions are swallowed.
        /// </summary>
        public static bool WaitMSec(int iMSec)
        {
          try
          {
            System.Windows.Forms.Application.DoEvents();

            // The AutoResetEvent class derives from the base class WaitHandle, which also serves as a base class for the Mutex and ManualResetEvent types.
            // AutoResetEvent are thread synchronization events that, when signaled, reset automatically after releasing a single waiting thread.
            AutoResetEvent are = new AutoResetEvent(false);

            are.WaitOne(iMSec, false);
          }
          catch (Exception)
          {
          };
          return true;
        }

        /// <summary>
        /// Always returns true, whatever the arguments are.
        /// </summary>
        public static bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
        return true;
      }

      /// <summary>
      /// Running a second collection after the finalizers have run frees the objects they released.
      /// </summary>
      public static void GCCollect()
      {
        GC.Collect();
        if (Enable_WaitForPendingFinalizers)
        {
          GC.WaitForPendingFinalizers();
          GC.Collect();
        }
      }
    }
}
