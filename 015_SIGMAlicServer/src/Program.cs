/*
 * Starts the license server GUI: Main refuses a second instance through a named mutex, sets DPI
 * awareness and visual styles, then runs frmMain. SetCompatibleTextRenderingDefault is first set
 * to true and then to false, so false takes effect.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using CalraLio;
using Sigma.GUI;
using SigmaTcp;

namespace SIGMAlicServer
{
  static class Program
  {
    /// <summary>
    /// Kept in a static field so the mutex stays referenced while the process runs.
    /// </summary>
    static Mutex mutex;

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    static extern bool SetProcessDPIAware();
    public static void SetApplicationAutoscaling()
    {
      // SetProcessDPIAware exists only on Windows major version 6 and later.
      if (Environment.OSVersion.Version.Major >= 6) SetProcessDPIAware();
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(true);
    }

    static string _ServerGUID = "4D1FBCA7 - 5DAB - 433D - AFA5 - F11A1EC068EE";


    static bool InstanceExists()
    {
      bool reslt;
      mutex = new Mutex(false, _ServerGUID, out reslt);
      // createdNew is false when another process already owns the mutex name.
      return !reslt;
    }

    /// <summary>
    /// Главная точка входа для приложения.
    /// </summary>
    [STAThread]
    static void Main()
    {
      if (InstanceExists())
      {
        MessageBox.Show("Графический интерфейс сервера лицензий IOSO уже запущен", "Некорректный запуск", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        return;
      }
      Program.SetApplicationAutoscaling();
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.Run(new frmMain());
    }
  }
}
