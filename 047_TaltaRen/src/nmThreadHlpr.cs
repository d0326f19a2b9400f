/*
 * Provides static blocking helpers: a millisecond sleep, a forced garbage collection, and a wait
 * that polls until a file can be opened exclusively.
 */
using System;

using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Linq; // для LINQ TO XML
using NXOpen.UF;

namespace TaltaRen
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

        /// <summary>
        /// Blocks the calling thread for iMSec milliseconds by waiting on an event that is never
        /// signalled; the result is always true.
        /// </summary>
        public static bool WaitMSec(int iMSec)
        {
            try
            {
                AutoResetEvent arEvent = new AutoResetEvent(false);
                arEvent.WaitOne(iMSec, false);
            }
            catch (Exception)
            {
                //здесь пока норм - просто нет такого метода в эксах штатных.
            }
            return true;
        }

        public static bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
            return true;
        }

        /// <summary>
        /// вызывает сборщик мусора .NET для очистки памяти объектной модели NX
        /// </summary>
        public static void GCCollect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
        /// <summary>
        /// Makes up to iCount attempts, and each failed attempt waits iTimeOut ms. With iCount 3,
        /// three failures bring the count to 0 and return false. An iCount of 0 or less still
        /// allows one attempt.
        /// </summary>
        public static bool WaitFile(string sCheckedFile, int iCount, long iTimeOut)
        {
            while (!WaitFile(sCheckedFile, iTimeOut))
            {
                iCount--;
                if (iCount <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A file counts as ready only when it exists and can be opened read-write with no sharing,
        /// so no other handle may hold it. On failure the method sleeps iTimeOut before returning
        /// false.
        /// </summary>
        public static bool WaitFile(string sCheckedFile, long iTimeOut)
        {
            if (File.Exists(sCheckedFile))
            {
                FileMode fileMode = FileMode.Open;
                FileAccess fileAccess = FileAccess.ReadWrite;
                FileShare fileShare = FileShare.None;
                try
                {
                    using (FileStream fStr = File.Open(sCheckedFile, fileMode, fileAccess, fileShare))
                    {
                        fStr.Close();
                    }
                    return true;
                }
                catch (Exception)
                {
                    WaitMSec(iTimeOut);
                    return false;
                }
            }
            WaitMSec(iTimeOut);
            return false;
        }
    }
}
