/*
 * Prepares the process to load NX. InitNXPaths finds the NX binary folder from UGII_BASE_DIR,
 * prepends it to the process PATH, chooses the managed library folder and derives the startup
 * folder from the registry-based module folder. The assembly resolve handler then reads those
 * static folders to load NXOpen and TaltaRen assemblies on demand, so InitNXPaths must run before
 * any of them is needed. Every step logs to the console and appends to logNXSetup.dat, and
 * SetStartupNXAppFolder later exports USER_STARTUP for the NX process that nmNXRemote launches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

namespace IOSOintNX
{
    class nmNXIntegratorUtils
    {
        public static string NXBinaryPath = "";
        public static string startupNXAppFolder = "";
        /// <summary>
        /// Setup log beside the executable; ClearLog deletes it and each Append2Log call reopens it
        /// in append mode.
        /// </summary>
        static string sNXSetupLogFilePath = Application.StartupPath + "\\logNXSetup.dat";
        /// <summary>
        /// Null until InitNXPaths runs; the resolve handler uses it for every assembly except
        /// TaltaRen.
        /// </summary>
        static string NXmanagedDLLDir;
        public static string NXOpenDLLName = "NXOpen.dll";

        /// <summary>
        /// Hook the resolve handler first, so later loads of NXOpen and TaltaRen are redirected
        /// to the folders chosen below. Returns false when the NX binary folder is not found or
        /// PATH cannot be updated.
        /// </summary>
        public static bool InitNXPaths()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            NXBinaryPath = nmNXIntegratorUtils.GetNxBinaryLibPath();
            if (NXBinaryPath == null)
                return false;

            if (false == NXBinaryLibPathSetAsEnvVar(NXBinaryPath))
                return false;

            string managedDllDir = Get_UGII_MANAGED_DLL_PATH();
            // An UGII_MANAGED_DLL_PATH entry holding NXOpen.dll takes priority; otherwise the
            // managed subfolder of the binary folder is used.
            NXmanagedDLLDir = managedDllDir != null?  managedDllDir : System.IO.Path.Combine(NXBinaryPath, "managed");

            // If no module folder is registered, the null result concatenates as empty, leaving
            // just "\startup\".
            startupNXAppFolder = nmGetAdditionalFilePath.GetLocalNXIntModuleFolder() + "\\startup\\";
            Append2Log("TaltaRen application folder: " + startupNXAppFolder);

            Append2Log("Setup complete. Using NX managed library path: " + NXmanagedDLLDir);
            return true;
        }

        public static void ClearLog()
        {
            if (System.IO.File.Exists(sNXSetupLogFilePath))
                System.IO.File.Delete(sNXSetupLogFilePath);
        }
        /// <summary>
        /// Echoes to the console and appends one line in the system default encoding; the file is
        /// opened and closed on each call.
        /// </summary>
        public static void Append2Log(string sErrMsg)
        {
            Console.WriteLine(sErrMsg);
            using (System.IO.StreamWriter oPathFile = new System.IO.StreamWriter(sNXSetupLogFilePath, true, System.Text.Encoding.Default))
            {
                oPathFile.WriteLine(sErrMsg);
                oPathFile.Close();
            }
        }
        /// <summary>
        /// Returns the first semicolon-separated entry of UGII_MANAGED_DLL_PATH that contains
        /// NXOpen.dll, or null when the variable is unset or no entry does; e.g.
        /// "C:\a;D:\NX\managed" returns D:\NX\managed if only that folder holds the file.
        /// </summary>
        static string Get_UGII_MANAGED_DLL_PATH()
        {
            nmNXIntegratorUtils.Append2Log("Check UGII_MANAGED_DLL_PATH environment variable...");
            var sDll_Path =  Environment.GetEnvironmentVariable("UGII_MANAGED_DLL_PATH");
            if(sDll_Path == null)
            {
                nmNXIntegratorUtils.Append2Log("\t...not found.");
                return null;
            }

            nmNXIntegratorUtils.Append2Log("Found UGII_MANAGED_DLL_PATH environment variable: " + sDll_Path);
            var splittedValues = sDll_Path.Split(new char[] { ';' });
            nmNXIntegratorUtils.Append2Log("Check for the presence of the file : " + NXOpenDLLName + " ...");
            foreach (var value in splittedValues)
            {
                if(File.Exists(Path.Combine(value, NXOpenDLLName)))
                {
                    nmNXIntegratorUtils.Append2Log("\t...done!");
                    return value;
                }
            }
            nmNXIntegratorUtils.Append2Log("\t...not found.");
            return null;
        }

        /// <summary>
        /// Compares each semicolon-separated entry of the process variable with sValue ignoring
        /// case, with no trimming or trailing-slash handling; e.g. the entry c:\nx\nxbin\ matches
        /// C:\NX\NXBIN\ but C:\NX\NXBIN does not.
        /// </summary>
        static bool FindValueInEnvVariable(string sValue, string sVarName)
        {
            var currentValue = Environment.GetEnvironmentVariable(sVarName, EnvironmentVariableTarget.Process);

            var splittedValues = currentValue.Split(new char[] { ';' }).ToList();
            var valueToLower = sValue.ToLower();
            foreach (var value in splittedValues)
            {
                if (true == (value.ToLower() == valueToLower))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Refuses to overwrite an existing process-level USER_STARTUP; otherwise points it at
        /// TaltaRen.dll in the startup folder, which child processes inherit. Since it sets the
        /// variable it checks, a second call in the same process returns false.
        /// </summary>
        public static bool SetStartupNXAppFolder()
        {
            var currentValueOld = Environment.GetEnvironmentVariable("USER_STARTUP", EnvironmentVariableTarget.Process);
            if (currentValueOld != null)
            {
                Append2Log("Old USER_STARTUP variable found. Please, contact Contoso Ltd.");
                return false;
            }
            Environment.SetEnvironmentVariable("USER_STARTUP", System.IO.Path.Combine(startupNXAppFolder, "TaltaRen.dll"), EnvironmentVariableTarget.Process);
            return true;
        }
        /// <summary>
        /// Leaves PATH alone when the folder is already listed; otherwise prepends it so its native
        /// libraries are searched first, then re-reads PATH to confirm the change took effect.
        /// </summary>
        static bool NXBinaryLibPathSetAsEnvVar(string sNXBinaryLibPath)
        {
            Append2Log("Find NX base directory in PATH environment variable (process target)...");

            if (false == FindValueInEnvVariable(sNXBinaryLibPath, "PATH"))
            {
                Append2Log("\t...not found!");
                string currentPathValue = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);

                var pathsList = new List<string>();
                pathsList.Add(sNXBinaryLibPath);
                pathsList.AddRange(currentPathValue.Split(new char[] { ';' }).ToList());


                // Rebuilds the value with a ';' after every entry; e.g. folder D:\NX\NXBIN\ and
                // PATH C:\W;C:\X give D:\NX\NXBIN\;C:\W;C:\X;.
                currentPathValue = "";
                foreach (string value in pathsList)
                {
                    currentPathValue = currentPathValue + value + ";";
                }

                try
                {
                    Append2Log("Add NX base directory in PATH environment variable (process target)...");
                    // Process target only: the change affects this process and the processes it
                    // starts, not the user or machine settings.
                    Environment.SetEnvironmentVariable("PATH", currentPathValue, EnvironmentVariableTarget.Process);
                    Append2Log("\t...done!");
                }
                catch (Exception e)
                {
                    Append2Log("Environment.SetEnvironmentVariable - fail; Exception: " + e.Message);
                    return false;
                }

                Append2Log("Check NX base directory in PATH environment variable (process target)...");
                if (false == FindValueInEnvVariable(sNXBinaryLibPath, "PATH"))
                {
                    string currentPathValue1 = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
                    Append2Log("Environment.SetEnvironmentVariable - fail, current PATH value: \n\t" + currentPathValue1);
                    return false;
                }
                Append2Log("\t...done!");
            }
            Append2Log("Finished setting the PATH environment variable.");
            return true;
        }
        /// <summary>
        /// Returns UGII_BASE_DIR + \NXBIN\ when that folder exists, else UGII_BASE_DIR + \UGII\,
        /// else null; e.g. C:\NX yields C:\NX\NXBIN\. The result keeps its trailing backslash.
        /// </summary>
        static string GetNxBinaryLibPath()
        {
            nmNXIntegratorUtils.Append2Log("Check UGII_BASE_DIR environment variable...");
            var sDirPath =  Environment.GetEnvironmentVariable("UGII_BASE_DIR");
            if(sDirPath == null)
            {
                nmNXIntegratorUtils.Append2Log("UGII_BASE_DIR variable not found.");
                nmNXIntegratorUtils.Append2Log("Siemens NX software is not installed?");
                return null;
            }
            Append2Log("Found UGII_BASE_DIR environment variable: " + sDirPath);
            string sRetPath = sDirPath + "\\NXBIN\\";

            if (false == System.IO.Directory.Exists(sRetPath))
            {
                Append2Log(sRetPath + " base directory path not found. ");

                sRetPath = sDirPath + "\\UGII\\";

                if (false == System.IO.Directory.Exists(sRetPath))
                {
                    Append2Log(sRetPath + " base directory path not found. ");

                    Append2Log("Siemens NX software is not installed, or an unknown version is installed.");
                    return null;
                }
            }
            nmNXIntegratorUtils.Append2Log("Found NX base directory path: " + sRetPath);
            return sRetPath;
        }

        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            string output = "\n Assemly Load event: " + args.ToString();
            nmNXIntegratorUtils.Append2Log(output);
        }

        /// <summary>
        /// Records unhandled exception events in the setup log; it does not keep the process from
        /// terminating.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string output = "\n Unhandled Exception event: " + e.ToString();

            nmNXIntegratorUtils.Append2Log(output);
        }

        /// <summary>
        /// Maps a failed load by simple name: for "TaltaRen, Version=..." only "TaltaRen"
        /// is used. That name resolves from the startup folder and every other name from the
        /// managed NX folder. Returns null when the file is absent, so the runtime reports the load
        /// failure.
        /// </summary>
        public static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            int indexDelim = args.Name.IndexOf(',');
            string name = indexDelim < 0 ? args.Name : args.Name.Substring(0, indexDelim);
           
            // startupNXAppFolder starts as an empty string rather than null, so a TaltaRen request
            // passes the check below and resolves against the current directory until InitNXPaths
            // sets the folder.
            string sDllPath = name == "TaltaRen" ? startupNXAppFolder : NXmanagedDLLDir;
            // The folders are unset until InitNXPaths finds them; a load before that fails normally.
            if (sDllPath == null)
                return null;
            sDllPath = Path.Combine(sDllPath, name + ".dll");
            try
            {
                nmNXIntegratorUtils.Append2Log("\n Assembly Resolve event: " + sDllPath);
                if (!System.IO.File.Exists(sDllPath))
                {
                    nmNXIntegratorUtils.Append2Log("\t Assembly Resolve file not found: " + sDllPath);
                    return null;
                }

                // LoadFrom loads from this exact path, and any exception it throws is logged and
                // turned into null.
                return Assembly.LoadFrom(sDllPath);
            }
            catch (System.Exception e)
            {
                nmNXIntegratorUtils.Append2Log("\t fail: " + e.ToString());
                return null;
            }
        }
    }
}
