using System;
using System.Threading;
using System.IO;

namespace WelraLio
{
    /// <summary>
    /// Удобные обёртки для синхронизации потоков
    /// </summary>
    public class nmThreadHlpr
    {

        public nmThreadHlpr()
        {
        }

        /// <summary>
        /// Задержка выполнения на определённое время 
        /// </summary>
        /// <param name="iMSec">Длительность задержки</param>
        static public bool WaitMSec(Int64 iMSec)
        {
            return WaitMSec((int)iMSec);
        }
        /// <summary>
        /// Задержка выполнения на определённое время 
        /// </summary>
        /// <param name="iMSec">Длительность задержки</param>
        static public bool WaitMSec(int iMSec)
        {
            try
            {
                // The event is created unsignaled and nothing sets it, so WaitOne simply returns
                // after iMSec milliseconds. Exceptions are ignored, and the method always returns
                // true.
                AutoResetEvent iDummyEvent = new AutoResetEvent(false);
                iDummyEvent.WaitOne(iMSec, false);
            }
            catch (System.Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Асинхронная проверка флага
        /// </summary>
        /// <param name="bCheckVar">Разделяемая переменная</param>
        /// <param name="bCheckVal">Необходимое значение</param>
        static public bool IntrlckdCheck(ref bool bCheckVar, bool bCheckVal)
        {
            return true;
        }

        /// <summary>
        /// Принудительный сбор "мусора" Garbage Collecting
        /// </summary>
        static public void GCCollect()
        {
            // The second Collect reclaims objects whose finalizers ran during
            // WaitForPendingFinalizers.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
        }

        /// <summary>
        /// Ожидает появления файла file:
        /// </summary>
        /// <param name="iCount"> Количество попыток</param>
        /// <param name="iTimeOut">Время между попытками</param>
        static public bool WaitFile(string sCheckedFile, int iCount, Int64 iTimeOut)
        {
            // Each failed attempt already sleeps iTimeOut inside the single-file overload. It
            // makes at most iCount attempts, and an iCount of 1 or less allows only one.
            while (!nmThreadHlpr.WaitFile(sCheckedFile, iTimeOut))
            {
                iCount--;
                if (iCount <= 0)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Ожидает появления файла file
        /// </summary>
        /// <param name="sCheckedFile">имя файла</param>
        /// <param name="iTimeOut">время ожидания</param>
        static public bool WaitFile(string sCheckedFile, Int64 iTimeOut)
        {
            // A file counts as free only if it can be opened for read and write with
            // FileShare.None, which fails while any other handle is open. On success it returns at
            // once. If the file is missing or locked, it sleeps iTimeOut and returns false.
            if (File.Exists(sCheckedFile))
            {
                FileMode mode = FileMode.Open;
                FileAccess access = FileAccess.ReadWrite;
                FileShare share = FileShare.None;
                try
                {
                    using (FileStream flStream = File.Open(sCheckedFile, mode, access, share))
                    {
                        flStream.Close();
                    }
                    return true;
                }
                catch (System.Exception )
                {
                    nmThreadHlpr.WaitMSec(iTimeOut);
                    return false;
                }
            }
            nmThreadHlpr.WaitMSec(iTimeOut);
            return false;
        }

    }
}
