using System;
using System.Windows.Forms;

namespace IOSOintJEGA
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run returns once frmMain_Load finishes the optimization and calls Application.Exit.
            Application.Run(new frmMain());
        }
    }
}
