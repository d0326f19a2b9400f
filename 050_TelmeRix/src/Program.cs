using System;
using System.Windows.Forms;

namespace TelmeRix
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
