/*
 * Static helpers that pause the calling thread and force a full garbage collection.
 */
using System;
using System.Threading;

namespace TelmeRix
{
    public class nmThreadHlpr
    {

        public nmThreadHlpr()
        {
            //Nothing to do
        }

        public static bool WaitMSec(long iMSec)
        {
            return nmThreadHlpr.WaitMSec((int)iMSec);
        }

        public static bool WaitMSec(int iMSec)
        {
            try
            {
                // Nothing ever sets this fresh event, so WaitOne blocks for the full timeout; any
                // exception is swallowed and true is returned.
                AutoResetEvent ar = new AutoResetEvent(false);
                ar.WaitOne(iMSec, false);
            }
            catch (Exception)
            {
            }
            return true;
        }

        public static bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
            return true;
        }

        public static void GCCollect()
        {
            System.GC.Collect();
            // Collecting again after finalizers run reclaims the objects those finalizers
            // released.
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }
    }
}
