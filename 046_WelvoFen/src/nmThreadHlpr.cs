/*
 * Pauses the calling thread for the given number of milliseconds by letting a wait on an event
 * that is never signaled time out.
 */
using System;
using System.Threading;

namespace WelvoFen
{
	public class nmThreadHlpr
    {
        public nmThreadHlpr()
        {
        }

        public static bool WaitMSec(long iMSec)
        {
            return WaitMSec((int)iMSec);
        }

        public static bool WaitMSec(int iMSec)
        {
            try
            {
                AutoResetEvent hEvent = new AutoResetEvent(false);
                // Nothing sets the event, so the wait always runs its full timeout, and the method
                // always returns true.
                hEvent.WaitOne(iMSec, false);
            }
            catch (Exception)
            {
            }
            return true;
        }


    }
}
