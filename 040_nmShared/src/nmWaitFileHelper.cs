using System.Diagnostics;
using System.IO;

namespace nmShared
{
    /// <summary>
    /// сначала этот класс применялся для проверки завершения операций записи в файл в scripts, но сейчас проверку операций записи на файловую систему не применяем
    /// </summary>
    public class nmWaitFileHelper
    {
        // двумя этапами
        private static bool WaitFileBase(string sPath, int timeWait, bool bDoEvents = true)
        {
            // This counter is reduced by timeWait on each pass and starts at timeWait, so there
            // are at most two open attempts, roughly timeWait apart.
            int msecCurrentWait = timeWait;
            // A file that does not exist ends the loop and returns false.
            for (bool bWaitFileOpenSuccess = File.Exists(sPath); bWaitFileOpenSuccess; bWaitFileOpenSuccess = File.Exists(sPath))
            {
                FileMode fm = FileMode.Open;
                FileAccess fa = FileAccess.ReadWrite;
                // An exclusive open succeeds only once no other handle holds the file.
                FileShare share = FileShare.None;

                try
                {
                    FileStream fs = File.Open(sPath, fm, fa, share);

                    fs.Close();
                    return true;
                }
                catch (System.Exception e)
                {
                    Trace.WriteLine(string.Format("WARNING! nmOptimizer::WaitFile - файл еще не закрыт. Файл: '{0}'. Сообщение: {1}", sPath, e.Message));
                }

                if (msecCurrentWait <= 0)
                    return false;

                nmThreadHlpr.WaitMSec(timeWait, bDoEvents);
                msecCurrentWait -= timeWait;
            }

            return false;
        }

        /// <summary>
        /// Also requires a non-empty file, because the writer may have released it before the data
        /// was written.
        /// </summary>
        public static bool WaitFile(string sPath, int timeWait = 500, bool bDoEvents = true)
        {
            bool bFileResult = WaitFileBase(sPath, timeWait, bDoEvents);
           
           
            if (bFileResult == true)    
            {
                // проверка, что записанных в файл данных записано более 0, решает проблему, когда Process.WaitForExit() выдает положительный результат, 
                // а файл есть, но не все в него было записано
                FileInfo fi = new FileInfo(sPath);
                bFileResult = fi.Length > 0;
            }

            return bFileResult;

          }
    }
}
