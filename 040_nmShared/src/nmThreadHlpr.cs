/*
 * Blocking helpers for the UI thread: a timed wait that first pumps pending window messages, and a
 * full garbage collection that can also drain finalizers.
 */
using System;
using System.Threading;

namespace nmShared
{
    public class nmThreadHlpr
    {
        #region vars

        public static bool Enable_WaitForPendingFinalizers = true;

        #endregion

        public nmThreadHlpr() { }

        public static bool WaitMSec(long iMSec)
        {
            // In an unchecked context, values above int.MaxValue wrap when cast to int.
            return WaitMSec((int)iMSec);
        }

        /// <param name="iMSec">msec</param>
        /// <param name="bDoEvents">true - do Application.DoEvents() при ожидании iMSec</param>
        public static bool WaitMSec(int iMSec, bool bDoEvents = true)
        {
            try
            {
                // Messages are pumped once, before the wait, not during it.
                if (bDoEvents) System.Windows.Forms.Application.DoEvents();

                // Nothing ever signals this event, so WaitOne always runs until its timeout. A
                // value of -1 means an infinite wait.
                AutoResetEvent OSevent = new AutoResetEvent(false);
                OSevent.WaitOne(iMSec, false);
            }
            catch (Exception)
            {
            }
            // Exceptions from the wait are swallowed, and the result is true in every case.
            return true;
        }

        #region for Interlocked***

        public static bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
            return true;
        }

        #endregion

        public static void GCCollect()
        {
            GC.Collect();
            // The second collect reclaims objects whose finalizers have just run.
            if (Enable_WaitForPendingFinalizers)
            {
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }
    }
}
