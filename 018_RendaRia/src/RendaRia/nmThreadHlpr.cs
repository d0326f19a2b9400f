/*
 * Static helpers for pausing the current thread and forcing a full garbage collection.
 */
using System;
using System.Threading;

namespace RendaRia {
    public class nmThreadHlpr {
        public nmThreadHlpr() { }

        public static bool WaitMSec( long iMSec ) {
            return WaitMSec( (Int32) iMSec );
        }
        public static bool WaitMSec(Int32 iMSec) {
            try {

                AutoResetEvent WaitRshEvent = new AutoResetEvent( false );
                // The event is never signaled, so the wait always runs the full iMSec timeout, and
                // -1 waits indefinitely.
                WaitRshEvent.WaitOne( iMSec, false );
            } catch (Exception) {
                //if exec fails go ahead without pause
            }						   
            return true;
        }

        public static bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
            return true;
        }
 
        public static void GCCollect() {
            GC.Collect();
            // The second Collect reclaims objects whose finalizers have just run.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
