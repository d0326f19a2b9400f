/*
 * Command-line helper that finds the ANSYS Workbench launcher for a requested version and, in
 * install or remove mode, runs it with a generated Python script carrying the extension identifier
 * or path. Main parses the switches, resolves RunWB2.exe from machine-level environment variables,
 * fills in the embedded script template, writes it beside the executable, then starts Workbench
 * and waits for it. Test mode stops after the launcher lookup. The exit code reports only whether
 * the launcher was found.
 */
using System;

using System.Collections;

using System.IO;

using System.Reflection;

using System.Diagnostics;


namespace ACT_Helper
{
    class Program
    {        
        /// <summary>
        /// Placeholder token in the embedded script templates; PrepareWBScript replaces every
        /// occurrence with the /WBEX value.
        /// </summary>
        static String WBEX_MARK = "IOSO_ANSYS_WBEX_MARK";
         
        /// <summary>
        /// Main compares the parsed mode against the literals 2 and 3, which equal MODE_INSTALL and
        /// MODE_REMOVE, so these values must not be renumbered independently.
        /// </summary>
        const Int32 MODE_UNK = 0;
        const Int32 MODE_TEST = 1;
        const Int32 MODE_INSTALL = 2;
        const Int32 MODE_REMOVE = 3;

        static void Main(String[] args)
        {
            Console.WriteLine("IOSO ACT extension install helper.");

            
            String sVersion;
            Int32 intWorkMode;
            String sParam;
            
            // The executable's directory receives the generated script and is also the working
            // directory for Workbench.
            String exeFileName = Assembly.GetExecutingAssembly().Location;
            String exeDir = Path.GetDirectoryName(exeFileName);

            // The parser reads Environment.GetCommandLineArgs itself, so the args parameter is not
            // consulted.
            if (false == InitWorkModeFromCommandLineArgs(out sVersion, out intWorkMode, out sParam))
            {
                Console.WriteLine("Incorrect command-line arguments.");
                return;
            }
            
            String wbPath = FindANSYSinstallPath(sVersion);
            // Exit code is 1 when no launcher was found and 0 otherwise; script or process
            // failures later in Main do not change it.
            Environment.ExitCode = (("" == wbPath) ? 1 : 0);

            if (2 == intWorkMode && "" != wbPath)
            {                
                // Must match the embedded resource name suffix, because PrepareWBScript loads
                // "ACT_Helper.Properties." plus this name.
                const String scriptShortFileName = "installWbex.py";
                String scriptFull = exeDir + @"\"+scriptShortFileName;
                string wbArguments = PrepareWBScript(scriptShortFileName, sParam, scriptFull);
                System.Console.WriteLine("\tAnsys version: " + sVersion);
                
                Process pMain = RunWorkBench(wbArguments, wbPath, exeDir);
                // A null process (script not prepared or start failed) counts as a finished wait;
                // WaitForExit(60000) returns false if Workbench is still running after 60 seconds,
                // and the process is left running.
                Boolean retWait = (null == pMain) || pMain.WaitForExit(60000);
                if (!retWait)
                {
                    System.Console.WriteLine("Wait ANSYS workbench process for exit is fail.");
                }
            }

            // Same sequence as installation, using the uninstall template.
            if (3 == intWorkMode && "" != wbPath)
            {
                const String scriptShortFileName = "uninstallWbex.py";
                String scriptFull = exeDir + @"\"+scriptShortFileName;
                string wbArguments = PrepareWBScript(scriptShortFileName, sParam, scriptFull);
                System.Console.WriteLine("\tAnsys version: " + sVersion);

                Process pMain = RunWorkBench(wbArguments, wbPath, exeDir);
                Boolean retWait = (null == pMain) || pMain.WaitForExit(60000);
                if (!retWait)
                {
                    System.Console.WriteLine("Wait ANSYS workbench process for exit is fail.");
                }
            }

        } // end Main.

        /// <summary>
        /// Вспомогательная функция, подготавливающая скрипты для установки/удаления дополнения IOSO ASC в/из WorkBench.
        /// </summary>
        /// <param name="scriptFileName">Имя файла скрипта без пути - таков формат входного параметра функции application.SendCommand метода SendCommandToWorkBench API WorkBench</param>
        /// <param name="extIDorPATH">Идентификатор ACT или путь к ACT, характеризует тип устанавливаемого программного компонента: система задач или плагин.</param>
        /// <param name="scriptFullName">Полное имя файла с информацией - создаётся на основе шаблона, входящего в состав ресурсов установщика, и значения входных параметров функции.</param>
        /// <returns>Скрипт для WorkBench - нулевой длины, если не удалось создать файл или что-то подобное.</returns>
        private static String PrepareWBScript(String scriptFileName, String extIDorPATH, String scriptFullName)
        {
            // Stays empty if reading fails, so the error message below then shows no resource
            // name.
            String scriptContent = "";

            try
            {
                // If the resource name does not exist, GetManifestResourceStream yields null and
                // the StreamReader constructor throws, which the catch turns into an empty result.
                using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ACT_Helper.Properties." + scriptFileName)))
                {
                    scriptContent = reader.ReadToEnd();
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("System error: The module was run in the mode of parameter setting , but resource " + scriptContent + " has not been extracted. Get in contact with developers of " + "IOSO" + ". System message: " + ex.Message);
                return "";
            }
            
            // Replaces all occurrences of the marker; a template without the marker is written
            // unchanged.
            scriptContent = scriptContent.Replace(WBEX_MARK, extIDorPATH); 
                        
            try
            {
                // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark, overwriting
                // any earlier script of the same name.
                File.WriteAllText(scriptFullName, scriptContent, System.Text.Encoding.Unicode);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("System error: script file " + scriptFullName + " has not been written. System message: " + ex.Message);
                return "";
            }

            return "-B  -R" + '\u0022' + scriptFullName + '\u0022';
        }
        private static Process RunWorkBench(String sArgs, String wbPath, String startupPath)
        {
            // An empty string is PrepareWBScript's failure signal, so Workbench is not started.
            if ("" == sArgs)
            {
                Console.WriteLine("Error: Keys of run (for WorkBench ) had not been formed. Get in contact with developers of " + "IOSO" + ".");
                return null;
            }

            ProcessStartInfo SI = new ProcessStartInfo();
            SI.Arguments = sArgs;
            SI.FileName = wbPath;
            SI.WorkingDirectory = startupPath;
            Process pMain = new Process();
            try
            {
                pMain.StartInfo = SI;
                pMain.Start();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("System error by attempt to run executable file ANSYS Workbench " + wbPath + " System message: " + ex.Message);
                return null;
            }


            return pMain;
        }

        /// <summary>
        /// Values of /VER= and /WBEX= keep their original case because they are cut from the
        /// unmodified token after its first '='; only the switch matching is upper-cased. If
        /// several mode switches appear, the last one wins.
        /// </summary>
        static private bool InitWorkModeFromCommandLineArgs(out String version, out Int32 mode, out String extIDorPATH)
        {
            version = "";
            mode = MODE_UNK;
            extIDorPATH = "";

            // Разборка параметров коммандной строки.
            
            String[] cmLine = Environment.GetCommandLineArgs();
            foreach (String str in cmLine)
            {
                String sToken = str.ToUpper();

                switch (sToken)
                {
                    case "/TEST":
                    case "-TEST":
                        mode = MODE_TEST;
                        continue;
                    case "/INSTALL":
                    case "-INSTALL":
                        mode = MODE_INSTALL;
                        continue;
                    // Removal is selected by "-C" or "/REMOVE"; "-REMOVE" matches no case here.
                    case "-C":
                    case "/REMOVE":
                        mode = MODE_REMOVE;
                        continue;
                }

                // Reached only for tokens that are not mode switches; the key may appear anywhere
                // in the token, e.g. "/ver=190" gives version "190".
                if ((-1 != sToken.LastIndexOf("/VER=")) || (-1 != sToken.LastIndexOf("-VER=")))
                {
                    version = str.Substring(str.IndexOf('=') + 1);
                }
                else if ((-1 != sToken.LastIndexOf("/WBEX=")) || (-1 != sToken.LastIndexOf("-WBEX=")))
                {
                    extIDorPATH = str.Substring(str.IndexOf('=') + 1);
                }
            }

            // Контроль вводимых значений.

            if (version == "" || mode == MODE_UNK)
            {
                return false;
            }

            // Test mode needs only a version; install and remove also require the extension
            // identifier or path.
            if ((MODE_INSTALL == mode) || (MODE_REMOVE == mode))
            {
                if ("" == extIDorPATH)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans machine-level environment variables for either ANSYS&lt;version&gt;_DIR or
        /// AWP_ROOT&lt;version&gt;; the first match whose folder holds RunWB2.exe ends the search.
        /// Enumeration order of the dictionary is not defined, so if both variables qualify either
        /// may win.
        /// </summary>
        static private String FindANSYSinstallPath(String sVersion)
        {
            String wbPath = "";
            String runWB_FileName;

            IDictionary dicEnv = Environment.GetEnvironmentVariables(System.EnvironmentVariableTarget.Machine);
            foreach (DictionaryEntry de in dicEnv)
            {
                String key = (String)de.Key;

                // The equality test alone decides the match and is case-sensitive; for version
                // "190" the key must be exactly "ANSYS190_DIR".
                if (key.StartsWith("ANSYS") && key.EndsWith("_DIR") && ("ANSYS" + sVersion + "_DIR" == key))
                {
                    String path = (String)de.Value;
                    if (Directory.Exists(path))
                    {
                        // Drops the last five characters, e.g. "D:\ANSYS Inc\v190\ANSYS" becomes
                        // "D:\ANSYS Inc\v190\", to which the Framework path is appended directly.
                        path = path.Remove(path.Length - "ANSYS".Length);

                        // The Win32 launcher is preferred; Win64 is tried only when it is absent.
                        runWB_FileName = path + @"Framework\bin\Win32\RunWB2.exe";
                        if (File.Exists(runWB_FileName))
                        {
                            wbPath = runWB_FileName;
                            break;
                        }

                        runWB_FileName = path + @"Framework\bin\Win64\RunWB2.exe";
                        if (File.Exists(runWB_FileName))
                        {
                            wbPath = runWB_FileName;
                            break;
                        }
                    }
                }

                // AWP_ROOT values are used as the root folder itself, so a backslash is inserted
                // before the Framework path.
                if (key.StartsWith("AWP_ROOT") && ("AWP_ROOT" + sVersion == key))
                {
                    String path = (String)de.Value;
                    if (Directory.Exists(path))
                    {
                        runWB_FileName = path + @"\Framework\bin\Win32\RunWB2.exe";
                        if (File.Exists(runWB_FileName))
                        {
                            wbPath = runWB_FileName;
                            break;
                        }

                        runWB_FileName = path + @"\Framework\bin\Win64\RunWB2.exe";
                        if (File.Exists(runWB_FileName))
                        {
                            wbPath = runWB_FileName;
                            break;
                        }
                    }
                }
            }

            // Empty when no variable matched or no launcher file exists, which Main treats as
            // failure.
            return wbPath;

        } // end FindANSYSinstallPath.

    }
}
