/*
 * Static thread helpers: a blocking millisecond wait and a forced garbage collection.
 */
using System;
using System.Threading;

namespace WelraRa
{
    public class nmThreadHlpr
    {
        public nmThreadHlpr()
        {

        }

        public static bool WaitMSec( long iMSec )
        {
            return WaitMSec((int)iMSec);
        }


        public static bool WaitMSec(int iMSec)
        {
            try
            {
                 // Waits on an event that is never set, so the call blocks for iMSec milliseconds;
                 // exceptions are swallowed and true is returned.
                 AutoResetEvent waitHandler =  new AutoResetEvent(false);
                 waitHandler.WaitOne(iMSec,false);
            }
            catch ( Exception ex )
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
            // The second collection reclaims objects whose finalizers ran in between.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }

    }
}
