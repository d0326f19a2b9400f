/*
 * Starts the Windows Forms application. It turns on DPI awareness and visual styles, takes an
 * install directory from the registry, hooks assembly resolution and unhandled-exception
 * reporting, and then runs the main form. When the runtime cannot find an assembly, the resolver
 * picks a language from per-user registry settings and tries three places in turn: IOSOLibs beside
 * the executable, a neutral copy, and the install directory. PathMUI is shared state that each
 * resolver call rewrites and HelpPath reads.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using nmShared;
using Microsoft.Win32;

namespace SelteRex
{
    public static class Program
    {
        /// <summary>
        /// Information is built from Version at compile time, so changing Version updates both.
        /// </summary>
        public const string Version = "1.3.19";
        public const string Information = "Version " + Version;
        public static string csRegKeyRootName = "Software\\SIGMA Technology";
        /// <summary>
        /// Static initializers run in textual order, so csRegKeyRootName is already set when these
        /// two key paths are built from it.
        /// </summary>
        public static string csRegKeyIosoAppName = csRegKeyRootName + "\\IOSO";
        public static string csRegKeyApprAppName = csRegKeyRootName + "\\Approximation";
        /// <summary>
        /// Main sets this before attaching the resolver, and the resolver's last fallback combines
        /// it into a path.
        /// </summary>
        static string managedDLLDir;
        public const string cs_sCurrentLanguage = "CurrentLanguage";
        private const string cs_DefLangRegKeyVal = "English";
        private const string cs_MUIUseLibName = "nmMUISupport";

        /// <summary>
        /// Указывает текущий путь к DLL MUI для текущего языка
        /// </summary>
        public static string PathMUI = "";

        /// <summary>
        /// Declared with SetLastError so a failure code could be read through
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetProcessDPIAware();

        /// <summary>
        /// Устанавливает режим автоматического DPI коэффициента для
        /// приложения
        /// </summary>
        public static void SetApplicationAutoscaling()
        {
            // Установим флаг AwareDPI, если возможно
            if (Environment.OSVersion.Version.Major >= 6)
            {
                // Only called when the OS major version is 6 or higher, because this user32 export
                // first appeared there.
                SetProcessDPIAware();
            }
            Application.EnableVisualStyles();
            // This throws if any window already exists, which is why Main calls this method before
            // anything else.
            Application.SetCompatibleTextRenderingDefault(true);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //Установим поддержку автоматческого управления масштабом dpi
            SetApplicationAutoscaling();

            // Сначала определим текущий установленный путь принудительно
            managedDLLDir = GetIOSOInstallPath();

            // Attached before frmMain is constructed, so the form's references to DLLs in IOSOLibs
            // or the install folder go through the handler.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.Run(new frmMain(args));
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the exception text, plus the stack trace when the object is an Exception;
            // otherwise it logs "None stack".
            SharedLog.AddToLogAssertIf(
                "ERROR! CurrentDomain_UnhandledException: "
                + e.ExceptionObject.ToString() + "\r\n" +
                (e.ExceptionObject is Exception ? ((Exception)e.ExceptionObject).StackTrace : "None stack"), true
                );
            MessageBox.Show(
                "Exception occuired: " + e.ExceptionObject.ToString(), "IOSO Approximator", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Возвращает текущую системную директорию с DLL IOSO
        /// </summary>
        /// <returns>Строка с путем</returns>
        public static string GetIOSOInstallPath()
        {
            string sRes = string.Empty;

            // Проверим сначала ключ без учета виртуализации реестра
            RegistryKey hklmKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                RegistryView.Registry32);

            // OpenSubKey returns null when the key is missing, which leaves sRes empty.
            RegistryKey localKey = hklmKey.OpenSubKey(csRegKeyIosoAppName);
            if (localKey != null)
            {
                sRes = ((string)localKey.GetValue("InstallDir", "")).Trim();
            }
            // Adds a trailing separator, so "C:\IOSO" becomes "C:\IOSO\".
            if ((sRes.Length > 0) && (!sRes.EndsWith("\\")))
            {
                sRes += "\\";
            }

            if (String.IsNullOrEmpty(sRes))
            {
                // Falls back to the executable's folder when no usable InstallDir was found.
                sRes = AppDomain.CurrentDomain.BaseDirectory;
            }

            return sRes;
        }

        /// <summary>
        /// Возвращает полный путь к файлу справки по программе
        /// </summary>
        public static string HelpPath { get { return System.IO.Path.Combine(Program.PathMUI, "help.chm"); } }

        /// <summary>
        /// Разрешает ссылки на DLL, временно расположенные IOSOLibs
        /// </summary>
        static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            string sDLLName = (new AssemblyName(args.Name)).Name;
            if (sDLLName.EndsWith(".resources"))
            {
                // Returns null for satellite resource requests, so the runtime uses neutral
                // resources and does not probe IOSOLibs.
                return null;
            }

            // Проверим, есть ли глобальная настройка, указывающая
            // необходимый язык
            RegistryKey rkey = Registry.CurrentUser.OpenSubKey(csRegKeyIosoAppName);
            // Теперь в настройках приложения проверим локальные опции приложения
            RegistryKey rkeyAppr = Registry.CurrentUser.OpenSubKey(csRegKeyApprAppName);
            string sLang = "";

            // The per-user Approximation setting wins when it is non-empty; sLang is assigned
            // inside this condition.
            if ((rkeyAppr != null) && !string.IsNullOrEmpty(sLang = (string)rkeyAppr.GetValue(cs_sCurrentLanguage, null)))
            {
                // OK сначала используем эту информацию
            }
            else
            {
                if (rkey != null)
                {
                    // Otherwise the IOSO key's value is used, defaulting to English when the value
                    // is absent; with neither key present the language is English.
                    sLang = (string)rkey.GetValue(cs_sCurrentLanguage, cs_DefLangRegKeyVal);
                }
                else
                {
                    sLang = cs_DefLangRegKeyVal;
                }
            }

            #region Некоторые подготовительные действия
            // Выясним с какой библиотекой происходит работа (MUI с нужным языком или фиксированный язык)
            int iCommaID = args.Name.IndexOf(',');
            string sResTarget = iCommaID >= 0 ? args.Name.Substring(0, iCommaID) : args.Name;

            string sTotalPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IOSOLibs");
            string sTotalMUIPath = "MUI\\" + sLang;
            // With sLang "English", PathMUI becomes "<exe dir>\IOSOLibs\MUI\English". It is
            // overwritten on every resolve, so HelpPath follows the latest call.
            PathMUI = Path.Combine(sTotalPath, sTotalMUIPath);
            // Only nmMUISupport is loaded from the language folder; every other library comes
            // straight from IOSOLibs.
            string sName = Path.Combine(sResTarget == cs_MUIUseLibName ? PathMUI : sTotalPath, sResTarget + ".dll");
            #endregion

            try
            {
                return System.Reflection.Assembly.LoadFrom(sName);
            }
            catch (Exception exp)
            {
                #region Resolving default MUI library
                try
                {
                    // Upload from default (MUI)
                    if (sResTarget == cs_MUIUseLibName)
                    {
                        sName = Path.Combine(sTotalPath, sResTarget + ".dll");
                    }
                    // For the MUI library this retries the language-neutral copy in IOSOLibs; for
                    // other libraries it repeats the same path.
                    return System.Reflection.Assembly.LoadFrom(sName);
                }
                catch { }
                #endregion

                #region Resolving Managed dll-s from install directory
                try
                {
                    // The last attempt uses the registry install directory, or the executable
                    // folder when that was empty, and re-points PathMUI there too.
                    PathMUI = Path.Combine(managedDLLDir, sTotalMUIPath);
                    sName = Path.Combine(sResTarget == cs_MUIUseLibName ? PathMUI : managedDLLDir, sResTarget + ".dll");

                    return System.Reflection.Assembly.LoadFrom(sName);
                }
                catch (Exception exp2)
                {
                    // Shows both failures and returns null, so the runtime raises its own load
                    // error for the requesting code.
                    MessageBox.Show(exp.ToString() + "\r\n" + exp2.ToString());
                    return null;
                }
                #endregion
            }
        }
    }
}
