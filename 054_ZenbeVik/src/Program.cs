/*
 * Starts the program: InitUM must locate the installation folder first, otherwise Main returns
 * before the main form and message loop start.
 */
using System;
using System.Windows.Forms;

namespace ZenbeVik
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!um_worker.InitUM())
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
