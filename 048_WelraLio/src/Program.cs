/*
 * Runs a console integration module. It sets a period as the thread's decimal separator, resets
 * the log and registers a console control handler; if registration fails, it stops before any
 * work. It then starts a cmpsWorker and calls StopWork in a finally block once Start returns or
 * throws. Console signals arrive on a separate path: the handler logs them, calls the static
 * cmpsWorker.BreakWork and then calls nmThreadHlpr.WaitMSec(5000) before reporting the signal as
 * handled.
 */
using IOSOintNX;
using System.Linq;
using System.Threading;

namespace WelraLio
{
    class Program
    {
        // Held for the whole run, so the native side never calls a collected delegate.
        static readonly winAPIsupport.ConsoleCtrlDelegate _ctrlHandler = ConsoleCtrlCheck;

        static void Main(string[] args)
        {
            // The current culture is read-only, so a clone is edited and assigned back; numbers
            // formatted or parsed on this thread then use "." whatever the system locale is.
            System.Globalization.CultureInfo customCulture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            customCulture.NumberFormat.NumberDecimalSeparator = ".";

            System.Threading.Thread.CurrentThread.CurrentCulture = customCulture;

            nmNXIntegratorUtils.ClearLog();
            nmNXIntegratorUtils.Append2Log("IOSO <--> COMPAS-3D integration module. 2020.");

            // Without a registered handler, Ctrl+C or a window close could not reach BreakWork, so
            // the program exits instead of running unprotected.
            if (!winAPIsupport.SetConsoleCtrlHandler(_ctrlHandler, true))
            {
                nmNXIntegratorUtils.Append2Log("SetConsoleCtrlHandler - fail");
                return;
            }
            else
                nmNXIntegratorUtils.Append2Log("SetConsoleCtrlHandler - ok");

            if (!nmNXIntegratorUtils.InitNXPaths())
                return;

            cmpsWorker worker = new cmpsWorker();

            // The finally block makes StopWork run even when Start throws.
            try
            {
                worker.Start();
            }
            finally
            {
                nmNXIntegratorUtils.Append2Log("Shutdown...");
                worker.StopWork();
                nmNXIntegratorUtils.Append2Log("\t...done.");
            }
        }

        /// <summary>
        /// Signal types outside the switch are not logged by name but still reach BreakWork.
        /// Returning true reports the signal as handled, so further handlers in the chain are not
        /// called.
        /// </summary>
        static bool ConsoleCtrlCheck(winAPIsupport.EventTypes ctrlType)
        {
            nmNXIntegratorUtils.Append2Log("Signal from ConsoleCtrlCheck...");

            switch (ctrlType)
            {
                case winAPIsupport.EventTypes.CTRL_C_EVENT:
                    nmNXIntegratorUtils.Append2Log("CTRL+C received, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_BREAK_EVENT:
                    nmNXIntegratorUtils.Append2Log("CTRL+BREAK received, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_CLOSE_EVENT:
                    nmNXIntegratorUtils.Append2Log("CTRL_CLOSE_EVENT Program being closed, shutting down");
                    break;
                case winAPIsupport.EventTypes.CTRL_LOGOFF_EVENT:
                case winAPIsupport.EventTypes.CTRL_SHUTDOWN_EVENT:
                    nmNXIntegratorUtils.Append2Log("User is logging off!, shutting down");
                    break;
            }

            cmpsWorker.BreakWork();
            nmThreadHlpr.WaitMSec(5000);

            return true;
        }
    }
}
