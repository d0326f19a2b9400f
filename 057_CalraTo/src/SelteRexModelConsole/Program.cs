/*
 * Loads the embedded model text into Core.Amdl, clears its runtime log, reads install folders from
 * the registry, hooks assembly resolution and unhandled-exception logging, and then starts Core.
 * The registry lookups must run before the resolve handler is registered, because the handler
 * probes those folders. Both handlers are in place before Core.Start, so dependencies loaded
 * during the start can be found. After a successful start the process stays alive in an endless
 * wait loop, and status and error messages go to the console and are appended, without line
 * breaks, to one log file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Text;

namespace SelteRexModelConsole
{
    class Program
    {
        // Path to the folder containing Approximator assemblies
        static string AssembliesApproximatorDir = null;
        // Path to the folder containing IOSO Optimizer assemblies;
        static string AssembliesIosoDir = null;
        // Path to the folder containing the multi-UI assemblies;
        static string AssembliesIosoMuiDir = null;

		// Основ. ключ
		static string csRegKeyRootName = @"Software\SIGMA Technology";
		// Программный ключ
		static string csRegKeyAppName = csRegKeyRootName + @"\IOSO";
		// Программный ключ apmodel
		static string csRegKeyApproximationName = csRegKeyRootName + @"\Approximation";


        // Name of the resource, that contains the embedded AMDL file
        static string ResourceName = "Resource_447BF64C1164479794770362F6569A8A.amdl";

        // The main applicaion entry point
        static void Main(string[] args)
        {
            // A missing resource or a read failure is only printed; Core.Amdl then stays empty and
            // the model is still started with it.
            try
            {
                // Extract AMDL from the embedded resource
                Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                string resName = ResourceName;
                using (Stream strMdl = asm.GetManifestResourceStream(resName))
                {
                    using (StreamReader TR = new StreamReader(strMdl))
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            // The bytes are copied straight from the resource stream into memory
                            // and decoded as UTF-8 in one piece.
                            strMdl.CopyTo(memoryStream);
                            byte[] buffer = memoryStream.ToArray();
                            Core.Amdl = Encoding.UTF8.GetString(buffer);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }

            // Delete the runtime asseblies log file, if it exists
            if (File.Exists(AssemblyLogFilePath))
            {
                // Deleting the old log first means the file holds only the messages appended
                // during this run.
                File.Delete(AssemblyLogFilePath);
            }

            // Determine Optimizer and Approximator paths
            AssembliesApproximatorDir = GetApproximatorInstallPath();
            // The install folder lookups return an empty string when a key or value is missing,
            // while the MUI path is built on top of the install folder.
            AssembliesIosoDir = GetIosoInstallPath();
            AssembliesIosoMuiDir = GetIosoMuiInstallPath();

            // Set the handlers for unhandled assembly resolve and AppDomain exceptions
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Start the core
            {
                Core core = new Core();
                // A false result is logged and Main returns, so the process ends without entering
                // the wait loop.
                if (!core.Start(args))
                {
                    Console.WriteLine("Model not started.");
                    File.AppendAllText(AssemblyLogFilePath, "Model not started.");
                    return;
                }

                Console.WriteLine("Model started.");
                File.AppendAllText(AssemblyLogFilePath, "Model started.");
                // The loop has no exit, so the process keeps running until it is killed or fails;
                // each pass blocks the current thread for about 10 ms.
                while (true)
                {

                    // Say to the others they can do their jobs.
                    System.Threading.Thread.CurrentThread.Join(10);
                }

            }
        }

        // The default directory and the file name - application "binaries" runtime log
        private static string MakeFullWorkPath(string fileName)
        {
            // The location of the program .exe
            string workingDir = Process.GetCurrentProcess().StartInfo.WorkingDirectory;

            // The fallback case - current directory
            if (string.IsNullOrEmpty(workingDir) && !Directory.Exists(workingDir))
            {
                // Only a null or empty working directory falls back to the current directory; a
                // non-empty value is used as is.
                workingDir = Directory.GetCurrentDirectory();
            }
            return Path.Combine(workingDir, fileName);
        }

        /// <summary>
        /// Recomputed on every access rather than cached.
        /// </summary>
        private static string AssemblyLogFilePath
        {
            get
            {
                return MakeFullWorkPath("One-dimentional-Lamda01_program.log");
            }
        }

        private static string GetApproximatorInstallPath()
        {
            // Reads the 32-bit view of the local machine hive, which on 64-bit Windows maps to the
            // 32-bit registry node.
            RegistryKey mhKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            RegistryKey myKey = mhKey.OpenSubKey(csRegKeyApproximationName);

            string dir = string.Empty;
            // A missing key or value leaves dir empty; otherwise a trailing backslash is added, so
            // "D:\Approx" becomes "D:\Approx\".
            if( myKey != null ) dir = ((string)myKey.GetValue("ApproximatorDir", "")).Trim();
            if (dir.Length > 0 && !dir.EndsWith(@"\"))
            {
                dir += @"\";
            }

            return dir;
        }

        private static string GetIosoInstallPath()
        {
            RegistryKey mhKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            RegistryKey myKey = mhKey.OpenSubKey(csRegKeyAppName);

            string dir = string.Empty;
            // Same rules as the approximator lookup, but using the InstallDir value of the
            // application key.
            if( myKey != null ) dir = ((string)myKey.GetValue("InstallDir", "")).Trim();
            if (dir.Length > 0 && !dir.EndsWith(@"\"))
            {
                dir += @"\";
            }

            return dir;
        }

        private static string GetIosoMuiInstallPath()
        {
            string dir = GetIosoInstallPath();
            string strRegValLang = "CurrentLanguage";

            string vku = "English";

            RegistryKey rkUser = Registry.CurrentUser.OpenSubKey(csRegKeyAppName);

            // The language comes from the current user's hive and defaults to English when the key
            // or value is absent.
            string strCurrentLanguage = rkUser != null ? (string)rkUser.GetValue(strRegValLang, vku) : vku;

            // Install folder "D:\App\" and language English give "D:\App\MUI\English\"; with no
            // install folder the result is the relative "MUI\English\".
            string strMUIPath = dir + @"MUI\" + strCurrentLanguage + @"\";

            return strMUIPath;
        }

        private static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Assemblies of the form *.resources.dll need to be ignored
            if (new System.Reflection.AssemblyName(args.Name).Name.EndsWith(".resources"))
            {
                return null;
            };

            string strAssemblyName;
            int idx = args.Name.IndexOf(',');
            strAssemblyName = idx >= 0 ? args.Name.Substring(0, idx) : args.Name;

            // Folders are probed in the order approximator, install, MUI; an empty folder makes
            // Path.Combine return the bare file name, resolved against the current directory.
            string path = Path.Combine(AssembliesApproximatorDir, strAssemblyName + ".dll");

            // Search the Approximator directory
            if (!File.Exists(path))
            {
                // Search the Optimizer directory
                path = Path.Combine(AssembliesIosoDir, strAssemblyName + ".dll");
                if (!File.Exists(path))
                {
                    path = Path.Combine(AssembliesIosoMuiDir, strAssemblyName + ".dll");
                    if (!File.Exists(path))
                    {
                        Console.WriteLine("ERROR! Assembly file not found: " + path);
                        File.AppendAllText(AssemblyLogFilePath, "ERROR! Assembly file not found: " + path);
                        // Returning null tells the runtime this handler cannot supply the
                        // assembly, so the original load fails.
                        return null;
                    }
                }
            }

            // Any failure of LoadFrom is logged with the full exception text and reported to the
            // runtime as null.
            try
            {
                // Load assemblies from the path rather than from the memory stream
                return Assembly.LoadFrom(path);
            }
            catch (Exception exc)
            {
                Console.WriteLine("ERROR! Assembly loading is failed: " + path + "\r\n" + exc.ToString());
                File.AppendAllText(AssemblyLogFilePath, "ERROR! Assembly loading is failed: " + path + "\r\n" + exc.ToString());
                return null;
            }
        }

        // Unhandled AppDomain exceptions handler
        private static void CurrentDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs exc)
        {
            Console.WriteLine("Exception occuired: " + exc.ExceptionObject.ToString());
            File.AppendAllText(AssemblyLogFilePath, "ERROR! Exception occuired: " + exc.ExceptionObject.ToString());
        }
    }
}
