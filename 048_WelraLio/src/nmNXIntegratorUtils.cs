/*
 * Supplies logging and NX environment setup for the process. Every message goes to the console and
 * is appended to logNXSetup.dat beside the executable, which ClearLog deletes at launch. Private
 * helpers find the NX binary folder from UGII_BASE_DIR and the managed DLL folder from
 * UGII_MANAGED_DLL_PATH. They also put the binary folder at the front of the process PATH and set
 * USER_STARTUP. MyResolveEventHandler loads assemblies the runtime cannot find from the folders
 * held in static fields. InitNXPaths, the only setup call made from Main, returns true without
 * running any of these helpers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace WelraLio
{
    class nmNXIntegratorUtils
    {
        /// <summary>
        /// Folder that MyResolveEventHandler searches for every assembly except TaltaRen.
        /// </summary>
        static string NXmanagedDLLDir;

        public static string NXBinaryPath = "";                            //path to binary library files of NX software
        /// <summary>
        /// Folder holding TaltaRen.dll; it feeds both the USER_STARTUP value and the resolve
        /// handler.
        /// </summary>
        public static string startupNXAppFolder = "";
        /// <summary>
        /// Fixed when the type initializes, from the WinForms application startup folder.
        /// </summary>
        static string sNXSetupLogFilePath = Application.StartupPath + @"\logNXSetup.dat";


        public static bool InitNXPaths()
        {

            return true;
        }

        /// <summary>
        /// Removes the previous run's log, so the first Append2Log call starts a fresh file.
        /// </summary>
        public static void ClearLog()
        {

            if (File.Exists(sNXSetupLogFilePath))
            {
                File.Delete(sNXSetupLogFilePath);
            }


        }
        /// <summary>
        /// Each call opens the file in append mode, writes and closes it, so each message is on
        /// disk before the call returns. The encoding is Encoding.Default, and any file error is
        /// thrown to the caller.
        /// </summary>
        public static void Append2Log(string sErrMsg)
        {
            Console.WriteLine(sErrMsg);

            using (StreamWriter file = new StreamWriter(sNXSetupLogFilePath, true, Encoding.Default))
            {
                // If the file doesn't exist, create a new one. If it exists, append data to it.
                file.WriteLine(sErrMsg);
                file.Close();
            }
        }

        public static string NXOpenDLLName = "NXOpen.dll";

        /// <summary>
        /// Returns the first semicolon-separated entry whose folder contains NXOpen.dll. For
        /// example, with "C:\a;C:\b" and the DLL only in C:\b, it gives "C:\b". It returns null
        /// when the variable is missing or no entry matches. An empty entry, as after a trailing
        /// ";", checks NXOpen.dll in the current directory and would return "".
        /// </summary>
        private static string Get_UGII_MANAGED_DLL_PATH()
        {

            Append2Log("Check UGII_MANAGED_DLL_PATH environment variable...");

            string sUGII_MANAGED_DLL_PATH = System.Environment.GetEnvironmentVariable("UGII_MANAGED_DLL_PATH");

            if (sUGII_MANAGED_DLL_PATH == null)
            {
                Append2Log("\t...not found.");

                return null;
            }
            else
            {
                Append2Log("Found UGII_MANAGED_DLL_PATH environment variable: " + sUGII_MANAGED_DLL_PATH);

                string inputString = sUGII_MANAGED_DLL_PATH;
                string[] userList = inputString.Split(';');

                Append2Log("Check for the presence of the file : " + NXOpenDLLName + " ...");

                foreach (string sPath in userList)
                {
                    if (System.IO.File.Exists(Path.Combine(sPath, NXOpenDLLName)))
                    {

                        Append2Log("\t...done!");

                        return sPath;
                    }
                }

                Append2Log("\t...not found.");

                return null;
            }


        }

        /// <summary>
        /// Compares whole entries without regard to case, with no trimming, so "C:\NX\NXBIN\" does
        /// not match "C:\NX\NXBIN". The value of sVarName must be set, since it is split directly.
        /// </summary>
        static bool FindValueInEnvVariable(string sValue, string sVarName)
        {

            List<string> sEnvVarValList = System.Environment.GetEnvironmentVariable(sVarName, EnvironmentVariableTarget.Process).Split(';').ToList();

            string sValLower = sValue.ToLower();

            foreach (var val in sEnvVarValList)
            {
                if (val.ToLower() == sValLower)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Refuses to run when USER_STARTUP already exists in the process, so an existing value is
        /// never overwritten. The new value is set for this process only, and child processes
        /// inherit it.
        /// </summary>
        public static bool SetStartupNXAppFolder()
        {
            //check and set startup environment variable

            // Check if the exists USER_STARTUP var 
            var userStartupVar = Environment.GetEnvironmentVariable("USER_STARTUP", EnvironmentVariableTarget.Process);

            if (userStartupVar != null)
            {
                Append2Log("Old USER_STARTUP variable found. Please, contact Contoso Labs.");

                return false;
            }
            else
                Environment.SetEnvironmentVariable("USER_STARTUP", Path.Combine(startupNXAppFolder, "TaltaRen.dll"), EnvironmentVariableTarget.Process);


            return true;

        }
        /// <summary>
        /// Returns true at once when the folder is already listed. Otherwise it rebuilds PATH with
        /// the folder first, so its native DLLs are found before others. It then reads PATH back to
        /// confirm that the change took effect.
        /// </summary>
        static bool NXBinaryLibPathSetAsEnvVar(string sNXBinaryLibPath)
        {
            //set envirimnemt variable paths

            Append2Log("Find NX base directory in PATH environment variable (process target)...");

            if (!FindValueInEnvVariable(sNXBinaryLibPath, "PATH"))
            {
                Append2Log("\t...not found!");

                string sPATH = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);

                List<string> sList = new List<string>();

                sList.Add(sNXBinaryLibPath);

                sList.AddRange(sPATH.Split(';').ToList());

                sPATH = "";
                // Every entry gets a trailing ";". For example, "D:\nx\" with PATH "C:\x;C:\y"
                // gives "D:\nx\;C:\x;C:\y;".
                foreach (var val in sList)
                    sPATH += val + ";";


                try
                {
                    Append2Log("Add NX base directory in PATH environment variable (process target)...");
                    System.Environment.SetEnvironmentVariable("PATH", sPATH, EnvironmentVariableTarget.Process);
                    Append2Log("\t...done!");
                }
                catch (Exception e)
                {
                    Append2Log("Environment.SetEnvironmentVariable - fail; Exception: " + e.Message);
                    return false;
                }


                Append2Log("Check NX base directory in PATH environment variable (process target)...");


                // Checks the change by a fresh read instead of trusting that
                // SetEnvironmentVariable succeeded.
                if (!FindValueInEnvVariable(sNXBinaryLibPath, "PATH"))
                {
                    string sPATH_ = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);

                    Append2Log("Environment.SetEnvironmentVariable - fail, current PATH value: \n\t" + sPATH_);

                    return false;
                }
                else
                    Append2Log("\t...done!");



            }

            Append2Log("Finished setting the PATH environment variable.");

            return true;
        }
        /// <summary>
        /// Tries UGII_BASE_DIR\NXBIN\ first and then UGII_BASE_DIR\UGII\. For example, "C:\NX"
        /// gives "C:\NX\NXBIN\" when that folder exists. The result keeps its trailing backslash,
        /// which matters for the exact match in FindValueInEnvVariable.
        /// </summary>
        private static string GetNxBinaryLibPath()
        {

            //Get UGII_BASE_DIR enviroment variable
            Append2Log("Check UGII_BASE_DIR environment variable...");

            string sUGII_BASE_DIR = System.Environment.GetEnvironmentVariable("UGII_BASE_DIR");

            if (sUGII_BASE_DIR == null)
            {
                Append2Log("UGII_BASE_DIR variable not found.");

                Append2Log("Siemens NX software is not installed?");

                return null;
            }
            else
            {
                Append2Log("Found UGII_BASE_DIR environment variable: " + sUGII_BASE_DIR);


                //Get NX binary library path
                string sNXBinaryLibPath = sUGII_BASE_DIR + @"\NXBIN\";

                if (!Directory.Exists(sNXBinaryLibPath))
                {
                    Append2Log(sNXBinaryLibPath + " base directory path not found. ");

                    sNXBinaryLibPath = sUGII_BASE_DIR + @"\UGII\";

                    if (!Directory.Exists(sNXBinaryLibPath))
                    {
                        Append2Log(sNXBinaryLibPath + " base directory path not found. ");
                        Append2Log("Siemens NX software is not installed, or an unknown version is installed.");

                        return null;
                    }
                }

                Append2Log("Found NX base directory path: " + sNXBinaryLibPath);



                return sNXBinaryLibPath;
            }
        }


        /// <summary>
        /// Only logs; this and the next method have the signatures of the AppDomain AssemblyLoad
        /// and UnhandledException events.
        /// </summary>
        private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            Append2Log("\n Assemly Load event: " + args.ToString());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Append2Log("\n Unhandled Exception event: " + e.ToString());
        }


        /// <summary>
        /// Takes the simple name before the first comma, so "NXOpen, Culture=neutral" gives
        /// "NXOpen"; a name without a comma is taken whole. TaltaRen is loaded from
        /// startupNXAppFolder and every other assembly from NXmanagedDLLDir. Returning null lets
        /// the load fail normally.
        /// </summary>
        public static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {

            int pos = args.Name.IndexOf(',');
            string sDLLname = pos < 0 ? args.Name : args.Name.Substring(0, pos);

            // The managed DLL folder is unset until the NX paths are found; the load then fails normally.
            if (sDLLname != "TaltaRen" && NXmanagedDLLDir == null)
                return null;

            string sPath = Path.Combine(sDLLname == "TaltaRen" ? startupNXAppFolder : NXmanagedDLLDir, sDLLname + ".dll");

            // LoadFrom can throw for a bad image or denied access, and a logging failure inside
            // the try is caught too. Either way the handler returns null, and the runtime reports
            // its own load failure.
            try
            {
                Append2Log("\n Assembly Resolve event: " + sPath);

                // Checking first turns a missing file into a logged null instead of an exception.
                if (File.Exists(sPath))
                    return Assembly.LoadFrom(sPath);
                else
                {
                    Append2Log("\t Assembly Resolve file not found: " + sPath);
                    return null;
                }

            }
            catch (Exception e)
            {
                Append2Log("\t fail: " + e.ToString());

                return null;
            }


        }


    }
}
