/*
 * Runs as a console starter that picks a language from a "/LNG:" argument (English by default),
 * checks that the language library exists under that language's folder, then converts a project
 * file and opens the matching ".opm" file. The assembly hooks are added in Main only after the
 * library check passes and before Run, so any load of the library during conversion comes from the
 * language folder. The load hook also records that folder in nmMuiSettings.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using welbeVia;
using nmMUI;
using nmRegMUIConst;

namespace iosoProjStarter
{
    class ConsoleClass
    {
        /// <summary>
        /// Language folder name, set once in Main before any of the path builders read it.
        /// </summary>
        static private string _sLangName = "";

        [STAThread]
        static void Main(string[] args)
        {
            _sLangName = GetLangModeFromExecuteCommandLine(args);
            // An empty name comes from "/LNG:" with nothing after it, or from an exception while
            // reading arguments; either case, or a missing library file, prints the error and
            // exits.
            if (0 >= _sLangName.Length || false == ChecMUIModulePresent())
            {
                System.Console.Error.WriteLine(nmRegMUISupport.cs_LangLoaderErrorCaption);
                System.Console.Error.WriteLine(nmRegMUISupport.cs_LangLoaderErrorMsg); 
                return;
            }
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

            Run(args);
        }

        /// <summary>
        /// The first argument containing "/LNG:" wins; the result is upper-cased, so "/lng:Russian"
        /// gives "RUSSIAN".
        /// </summary>
        static private string GetLangModeFromExecuteCommandLine(string[] args)
        {
            foreach (string arg in args)
            {
                try
                {
                    string sArg = arg.ToUpper();
                    int iTag = sArg.LastIndexOf("/LNG:");
                    if (-1 != iTag)
                    {
                        // Cuts at the last colon in the whole argument, not just after the tag, so
                        // "/LNG:A:B" gives "B".
                        return sArg.Substring(sArg.LastIndexOf(':') + 1);  
                    }
                } catch
                {
                    return ""; 
                }
               
            }
            return "English";
        }
        
        static private string GetCurrentMUIPath()
        {
            // Builds the base directory, then the MUI folder, then the language name, ending with
            // a backslash, for example "...\<MUI dir>\RUSSIAN\".
            return AppDomain.CurrentDomain.BaseDirectory + nmMUIConst.cs_MUIDirName + "\\" + _sLangName + "\\";   
        }

        static private string GetCurrentMUIModulePath()
        {
            return GetCurrentMUIPath() + nmMUIConst.cs_MUIUseLibName + ".dll"; 
        }

        //Это исп для стартера, чтобы он проверял, есть ли MUI.
        static private bool ChecMUIModulePresent()
        {
            return File.Exists(GetCurrentMUIModulePath()); 
        }

        //для проверки библиотеки мульти языки
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Matches any requested name that contains the library name; returning null leaves the
            // request unresolved by this handler.
            if (-1 != args.Name.IndexOf(nmMUIConst.cs_MUIUseLibName) && ChecMUIModulePresent())
            {
                return Assembly.LoadFrom(GetCurrentMUIModulePath()); 
            }
            return null;
        }

        //для проверку загрузки сборки. Забраем там путь для стартера; отвечает за отображение MUI 
        static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Fires for every assembly load, but only stores the path when the loaded assembly's
            // full name contains the library name.
            if(-1 != args.LoadedAssembly.FullName.IndexOf(nmMUIConst.cs_MUIUseLibName))
            {
                nmMuiSettings.sPathToCurrentLang = GetCurrentMUIPath();
            }
        }

        static private void Run(string[] args)
        {
            Console.WriteLine("Started...");

            string sFilePath = "iosoProject.sds";
            foreach (string arg in args)
            {
                // Prints help and stops scanning, but keeps any file path already taken from
                // earlier arguments.
                if (arg.ToUpper().StartsWith("-?"))
                {
                    Console.WriteLine("File path argiment may be used (\"iosoProject.sds\" by default).");
                    Console.WriteLine("Example: iosoProjStarter -g \"c:\\Ioso Projects\\iosoProj.sds\"");
                    break;
                }

                // Skips language switches so that they are not taken as the file path.
                if (-1 != arg.ToUpper().LastIndexOf("/LNG:"))
                {
                    continue;
                }

                // The last argument before any "-?", other than a language switch, becomes the file path.
                sFilePath = arg;

                Console.WriteLine("File \"" + sFilePath + "\"");
            }

            // A failed conversion ends the run before anything is launched.
            try
            {
                lornetroSdsLoader oSdsLoader = new lornetroSdsLoader();
                oSdsLoader.Convert(sFilePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Loading or conversion FAILED: " + ex.Message);
                return;
            }
            Console.WriteLine("File was converted successfully.");

            string sFileDirPath = Path.GetDirectoryName(sFilePath);
            string sFileNameOnly = Path.GetFileNameWithoutExtension(sFilePath);
            // "C:\P\a.sds" gives "C:\P\a.opm"; a bare "a.sds" has an empty directory and gives
            // "a.opm".
            string sFileOpmPath = Path.Combine(sFileDirPath ?? "", sFileNameOnly + ".opm");
            Console.WriteLine("Output IOSO project file: \"" + sFileOpmPath + "\"");

            Process oStartedProcrss = null;
            try
            {
                // Starting a data file rather than an executable opens it with whatever program
                // the system associates with ".opm".
                oStartedProcrss = Process.Start(sFileOpmPath);              
            } catch (Exception ex)
            {
                Console.WriteLine("IOSO process running FAILED: " + ex.Message);
                return;
            }
            // Process.Start can return null without throwing, so this is treated as a separate
            // failure.
            if(null == oStartedProcrss)
            {
                Console.WriteLine("IOSO process runnung FAILED. Process reference is null.");
                return;
            }
            Console.WriteLine("IOSO process started successfully.");
        }
    }
}
