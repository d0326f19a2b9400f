using System;
using System.Windows.Forms;

namespace WelraRa
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain());
        }
    }
}
