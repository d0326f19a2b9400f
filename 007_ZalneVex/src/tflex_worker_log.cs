/*
 * Records an error message and a numeric status code in two files in the application startup
 * folder; ErrorExit writes each only if absent, so the first error and code are kept.
 */
using System.IO;
using System.Windows.Forms;

namespace ZalneVex
{
    class tflex_worker_log
    {
        protected static string _sLogFileNameModule
            = Application.StartupPath + "\\"+ "logIntModule.dat";

        protected static string _sStatusFileName
            = Application.StartupPath + "\\" + "status.dat";

        /// <summary>
        /// Overwrites the log file rather than appending, writing the message as one UTF-8 line.
        /// </summary>
        public static void WriteErrMsg(string sErrMsg)
        {
            using (StreamWriter outputFile = new StreamWriter(_sLogFileNameModule, false,
                       System.Text.Encoding.UTF8))
            {
                outputFile.WriteLine(sErrMsg);
                outputFile.Close();
            }
        }

        /// <summary>
        /// Stores the code as decimal text, so 3 becomes the line "3", replacing any earlier
        /// content.
        /// </summary>
        private static void WriteStatusCode(int iStatusCode)
        {
            using (StreamWriter outputFile = new StreamWriter(_sStatusFileName, false,
                       System.Text.Encoding.Default))
            {
                outputFile.WriteLine(iStatusCode.ToString());
                outputFile.Close();
            }
        }

        /// <summary>
        /// In an unchecked context, values above int.MaxValue wrap to negative, e.g. 4294967295 is
        /// written as -1.
        /// </summary>
        private static void WriteStatusCode(uint uiStatusCode)
        {
            WriteStatusCode((int)uiStatusCode);
        }

        public static void ErrorExit(string sErrMsg, int uiStatusCode)
        {
            if (!File.Exists(_sLogFileNameModule))
            {
                WriteErrMsg(sErrMsg);
            }
            if (!File.Exists(_sStatusFileName))
            {
                WriteStatusCode(uiStatusCode);
            }
        }
    }
}
