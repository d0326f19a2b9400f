using System;
using System.Windows.Forms;

namespace IOSOintNX
{
    class Program
    {
        /// <summary>
        /// Order matters: the log is cleared before its first write, the console handler is
        /// installed before NX starts, and InitNXPaths runs before Start so NX assemblies resolve.
        /// Setup failures write status code 1.
        /// </summary>
        static void Main(string[] args)
        {
            //Change the current program work culture, because NX open internal methods (String.Parse...) depend on the culture. 
            //And in some cultures, the numeric separator is not the default point, but the comma.
            System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            // Only the decimal separator changes; the group separator and other settings keep the
            // user's culture.
            customCulture.NumberFormat.NumberDecimalSeparator = ".";//"."
            System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;
            //Change the current program work culture, because NX open internal methods (String.Parse...) depend on the culture. 
            //And in some cultures, the numeric separator is not the default point, but the comma.

            var nxWorker = new NXWorker();
            
            nmNXIntegratorUtils.ClearLog();

            nmNXIntegratorUtils.Append2Log("IOSO NX integration module. 2024.");

            winAPIsupport.ConsoleCtrlDelegate ctrlHandler = new winAPIsupport.ConsoleCtrlDelegate(ConsoleCtrlCheck);
            if (!winAPIsupport.SetConsoleCtrlHandler(ctrlHandler, true))
            {
                nmNXIntegratorUtils.Append2Log("SetConsoleCtrlHandler - fail");
                nxWorker.WriteStatusCode(1);
                return;
            }
            nmNXIntegratorUtils.Append2Log("SetConsoleCtrlHandler - ok");

            if (false == nmNXIntegratorUtils.InitNXPaths())
            {
                nxWorker.WriteStatusCode(1);
                return;
            }

            // The finally releases NX and the stop flag even when a mode throws.
            try
            {
                nxWorker.Start();
            }
            finally
            {
                nmNXIntegratorUtils.Append2Log("Shutdown...");
                nxWorker.StopWork();
                nmNXIntegratorUtils.Append2Log("\t...done.");
                GC.KeepAlive(ctrlHandler);
            }
        }

        /// <summary>
        /// Runs on a system thread and only raises the stop flag, so work in progress finishes its
        /// current step. Returning true marks Ctrl+C and Ctrl+Break as handled. For close, logoff
        /// and shutdown the system still ends the process afterwards.
        /// </summary>
        static bool ConsoleCtrlCheck(winAPIsupport.EventTypes ctrlType)
        {
            switch (ctrlType)
            {
                case winAPIsupport.EventTypes.CTRL_C_EVENT:
                    nmNXIntegratorUtils.Append2Log("CTRL+C received, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_BREAK_EVENT:
                    nmNXIntegratorUtils.Append2Log("CTRL+BREAK received, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_CLOSE_EVENT:
                    nmNXIntegratorUtils.Append2Log("Program being closed, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_LOGOFF_EVENT:
                case winAPIsupport.EventTypes.CTRL_SHUTDOWN_EVENT:
                    nmNXIntegratorUtils.Append2Log("User is logging off!, shutting down");
                    break;
            }

            NXWorker.BreakWork();

            return true;
        }
    }
}
