/*
 * Writes a .cmd launcher next to the executable that adds the newest registered MATLAB's binary
 * folder to PATH and then runs IOSOintMATLAB.exe with all arguments passed through. Main first
 * deletes the log and status files, so their presence afterwards means this run wrote them. It
 * then reads the install flag, builds the launcher, and in install mode copies the startup folder
 * to the target path. Any failure writes its message to the console and log file, writes a status
 * code, and returns early. A successful run ends by writing default log and status entries.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Threading;

namespace setupIntMATLAB
{
    class Program
    {
        private static string _sStartScriptFileName = System.Windows.Forms.Application.StartupPath + @"\IOSOintMATLAB.cmd";
        private static string _sLogFileNameModule = System.Windows.Forms.Application.StartupPath + @"\logIntModule.dat";
        private static string _sStatusFileName = System.Windows.Forms.Application.StartupPath + @"\status.dat";

        private static bool _bIsInstallMode = false;
        private static string _sDestInstallPath = "";

        /// <summary>
        /// Returns true at once if the launcher already exists, without consulting the registry, so
        /// an existing script is never regenerated.
        /// </summary>
        private static bool InitStartScript()
        {
            if (File.Exists(_sStartScriptFileName))
                return true;

            // find MATLAB base folder
            RegistryKey head = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            // The 32-bit registry view is tried first and the 64-bit view only if the key is
            // missing there.
            RegistryKey matlabKey = head.OpenSubKey(@"SOFTWARE\MathWorks\MATLAB");
            if (matlabKey == null)
            {
                head = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                matlabKey = head.OpenSubKey(@"SOFTWARE\MathWorks\MATLAB");
            }
            if (matlabKey == null)
            {
                ErrorExit("MATLAB registry key not found!", 1);
                return false;
            }
            string sMatlabBaseDir = FindHighMATLABVersion(matlabKey);
            if (String.IsNullOrEmpty(sMatlabBaseDir) || !Directory.Exists(sMatlabBaseDir))
            {
                ErrorExit("MATLAB base folder not found!", 1);
                return false;
            }
            Console.WriteLine("Found MATLAB base folder: " + sMatlabBaseDir);
            // find MATLAB binaries folder
            string sMatlabBinaryDir = sMatlabBaseDir + @"\bin\win64";
            // win64 is preferred, and win32 is used only when win64 is absent.
            if (!Directory.Exists(sMatlabBinaryDir))
            {
                sMatlabBinaryDir = sMatlabBaseDir + @"\bin\win32";
                if (!Directory.Exists(sMatlabBinaryDir))
                {
                    ErrorExit("MATLAB binary platform folder not found!", 1);
                    return false;
                }
            }
            //  init start script
            File.WriteAllText(_sStartScriptFileName, "SET path=%path%;" + sMatlabBinaryDir + ";\n\rIOSOintMATLAB.exe %*");
            return true;
        }

        static void Main(string[] args)
        {
            // File.Delete does nothing when the file is absent, so a first run starts cleanly.
            File.Delete(_sLogFileNameModule);
            File.Delete(_sStatusFileName);

            InitWorkModeFromCommandLineArgs();


            // The launcher is created before the install step, so it is among the startup-folder
            // files that get copied.
            if (!InitStartScript())
            {
                return;
            }

            // run install if install mode
            if (_bIsInstallMode)
            {
                if (!RunIstallMode())
                    return;
            }

            // This is reached only on success, because every failure path returns before it.
            WriteExitMsg();
        }

        private static void ErrorExitBase(string sErrMsg, UInt32 uiStatusCode)
        {
            Console.WriteLine(sErrMsg);
            WriteErrMsg(sErrMsg);
            // A status file that already exists is left unchanged, so the first code written in a
            // run is kept.
            if (!File.Exists(_sStatusFileName))
                WriteStatusCode(uiStatusCode);
        }

        private static void ErrorExit(string sErrMsg, UInt32 uiStatusCode)
        {
            ErrorExitBase(sErrMsg, uiStatusCode);
        }

        private static void WriteExitMsg()
        {
            // Writes "empty" when nothing was logged, so a successful run always leaves a log
            // file.
            if (!File.Exists(_sLogFileNameModule))
                WriteErrMsg("empty");

            if (!File.Exists(_sStatusFileName))
                WriteStatusCode(0);
        }

        public static void WriteErrMsg(string sErrMsg)
        {
            // append is false, so the file holds only the latest message.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(_sLogFileNameModule, false, Encoding.Default))
            {
                writer.WriteLine(sErrMsg);
                writer.Close();
            }
        }

        public static void WriteStatusCode(int iStatusCode)
        {
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(_sStatusFileName, false, Encoding.Default))
            {
                writer.WriteLine(iStatusCode.ToString());
                writer.Close();
            }
        }

        public static void WriteStatusCode(UInt32 uiStatusCode)
        {
            // The unchecked cast turns values above Int32.MaxValue into negative numbers.
            WriteStatusCode((int)(uiStatusCode));
        }


        private static void InitWorkModeFromCommandLineArgs()
        {
            // find install path

            string[] args = Environment.GetCommandLineArgs();
            String sCurArg;

            // The arguments include the executable path. A flag is matched anywhere in an
            // argument, case-insensitively, and a later match overrides an earlier one. For
            // example, "-instl=C:\Tools" yields "C:\Tools", taken in its original case after the
            // first '='.
            foreach (String sArg in args)
            {
                sCurArg = sArg.ToUpper();
                if (sCurArg.LastIndexOf(@"/INSTL=") != -1 || sCurArg.LastIndexOf(@"-INSTL=") != -1)
                {
                    _bIsInstallMode = true;
                    _sDestInstallPath = sArg.Substring(sArg.IndexOf('=') + 1);
                }
            }
        }

        private static bool RunIstallMode()
        {
            // The target folder must already exist, because it is not created here.
            if (!System.IO.Directory.Exists(_sDestInstallPath))
            {
                ErrorExit("Install path " + _sDestInstallPath + " not found!", 1);
                return false;
            }

            // do install
            String[] sFileArr = System.IO.Directory.GetFiles(Application.StartupPath);
            // Copies only top-level files and overwrites any files already at the destination. The
            // running executable is skipped by comparing exact path strings.
            for (int i = 0; i < sFileArr.Length; i++)
            {
                // not copy self copy
                if (System.Windows.Forms.Application.ExecutablePath == sFileArr[i])
                    continue;

                String sCopyName = _sDestInstallPath + @"\" + Path.GetFileName(sFileArr[i]);
                File.Copy(sFileArr[i], sCopyName, true);
            }

            return true;
        }

        /// <summary>
        /// Each subkey name is parsed as a number after '.' is replaced with the current culture's
        /// decimal separator, so "9.4" still parses in comma cultures. A name that is not numeric
        /// makes Double.Parse throw. Returns "" when no version has a MATLABROOT value.
        /// </summary>
        private static string FindHighMATLABVersion(RegistryKey regRootKey)
        {
            double dHighVersion = 0;
            string sMatlabBaseDir = "";
            string[] sMatlabVersionArr = regRootKey.GetSubKeyNames();
            string m_NumberDecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            for (int i = 0; i < sMatlabVersionArr.Length; i++)
            {
                string sMatlabVersion = sMatlabVersionArr[i];
                double dVersion = Double.Parse(sMatlabVersion.Replace(".", m_NumberDecimalSeparator));
                // A version counts only if its subkey has MATLABROOT. For example, with "8.5"
                // (root set) and "9.4" (no root), 8.5's root is returned.
                if (dHighVersion >= dVersion)
                    continue;
                RegistryKey matlabSubKey = regRootKey.OpenSubKey(sMatlabVersion);
                if (matlabSubKey == null)
                    continue;
                object oSubKeyVal = matlabSubKey.GetValue("MATLABROOT");
                if (oSubKeyVal == null)
                    continue;
                dHighVersion = dVersion;
                sMatlabBaseDir = (string)oSubKeyVal;
            }
            return sMatlabBaseDir;
        }
    }
}
