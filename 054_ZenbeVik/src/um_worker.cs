/*
 * A command-line bridge between an external solver installation and a parameter exchange. Run
 * reads the mode switches (/INSTL=, /SOLVE=, /OPEN=) and option flags, resolves the project XML
 * path and dispatches to Install, Solve or OpenProject. Each mode first calls LoadUMXMLConfigFile,
 * which fills the shared static fields (_work_path, _input_name, _output_name, _config_name,
 * _solve_arg, _um_log) that later steps read; _um_path comes from InitUM. Install copies the
 * executable next to the project and writes a .desc file from an embedded template. Solve pushes
 * values from a prefixed .in file into the project's input file, runs the solver and writes the
 * results to a prefixed .out file. Failures go through ErrorExit, which records a message and
 * status code and sets Start_close so callers stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.Win32;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using nmShared;

namespace ZenbeVik
{
    /// <summary>
    /// All state is static. Run must be called at most once per process, because the _options.Add
    /// calls throw ArgumentException when a key already exists.
    /// </summary>
    class um_worker
    {
        #region Constant:
        /// <summary>
        /// Placeholder tokens in the embedded .desc template, replaced by plain string replacement
        /// in EnumerateDesc. No token is a substring of another, so the order of the Replace calls
        /// does not matter.
        /// </summary>
        const string MARKER_PRJ_NAME = "MARKER_PRJ_NAME";
        const string MARKER_PRJ_DESC = "MARKER_PRJ_DESC";
        const string MARKER_PRJ_FILE_NAME = "MARKER_PRJ_FILE_NAME";
        const string MARKER_SFT_VER = "MARKER_SFT_VER";
        const string MARKER_INPUTS = "MARKER_INPUTS";
        const string MARKER_OUTPUTS = "MARKER_OUTPUTS";
        const string MARKER_REPORTS = "MARKER_REPORTS";
        const string MARKER_INPUT_FILE_NAME = "MARKER_INPUT_FILE_NAME";
        const string MARKER_OUTPUT_FILE_NAME = "MARKER_OUTPUT_FILE_NAME";
        const string MARKER_DISPLAY_VRML = "MARKER_DISPLAY_VRML";
        const string MARKER_DISPLAY_IGES = "MARKER_DISPLAY_IGES";
        const string MARKER_DISPLAY_PARASOLID = "MARKER_DISPLAY_PARASOLID";
        const string MARKER_DISPLAY_STL = "MARKER_DISPLAY_STL";
        const string MARKER_DISPLAY_STEP = "MARKER_DISPLAY_STEP";
        const string MARKER_DISPLAY_PREVIEW = "MARKER_DISPLAY_PREVIEW";


        /// <summary>
        /// LoadUMXMLConfigFile reads the arg attribute of the SOLVER_TAG child and the logs
        /// attribute of the SOFTWARE_TAG child of the config root.
        /// </summary>
        const string PROJECT_TAG = "project";
        const string SOFTWARE_TAG = "software";
        const string PREPOST_TAG = "prepostprocessor";
        const string SOLVER_TAG = "solver";
        const string CLEANER_TAG = "cleaner";
        #endregion Constant!

        #region Variables:
        /// <summary>
        /// Set by ErrorExit. Solve and Install test it between steps, so nothing more runs after a
        /// reported error.
        /// </summary>
        static private bool _start_close = false;
        /// <summary>
        /// Закрыть приложение без ошибок и без вывода сообщений
        /// </summary>
        public static bool Start_close
        {
            get
            {
                return _start_close;
            }
            set
            {
                _start_close = value; 
            }
        }
        /// <summary>
        /// Filled by LoadUMXMLConfigFile. Paths built later are relative to _work_path, the folder
        /// of the project XML, and _project_name is that folder's name.
        /// </summary>
        static string _project_name;
        static string _work_path;
        static string _config_name;
        static string _input_name;
        static string _output_name;
        static string _open_arg;
        static string _solve_arg;
        static string _um_log;
        static string _um_path;
        /// <summary>
        /// Option flags keyed by lower-case name. Run adds the defaults and command-line switches
        /// can change only those keys.
        /// </summary>
        static Dictionary<string, bool> _options = new Dictionary<string, bool>();

        static bool _bCalcStudy = false;
        static UInt32 _uiStudyID = 0;
        /// <summary>
        /// True unless the process was started with a zero wShowWindow. Solve uses it to choose
        /// between the windowed and windowless solver executables.
        /// </summary>
        static bool _bShowGui = false;
        /// <summary>
        /// Both files sit next to the executable. ErrorExit writes each one only when it is absent,
        /// so Run and InitUM delete them first so that the first error of the current run is the
        /// one recorded.
        /// </summary>
        static string _sLogFileNameModule = System.Windows.Forms.Application.StartupPath + @"\logIntModule.dat";
        static string _sStatusFileName = System.Windows.Forms.Application.StartupPath + @"\status.dat";
        
        #endregion Variables!

        #region Structure:
        /// <summary>
        /// Parameter data kept as raw strings. Empty min_bound, max_bound or objective_type make
        /// EnumerateDesc omit the matching attribute.
        /// </summary>
        class Parameter
        {
            public string name;
            public string desc;
            public string id;
            public string value;
            public string min_bound;   
            public string max_bound;
            public string objective_type;
        }
        #endregion Structure!

        #region Dictionary:
        /// <summary>
        /// Keyed by parameter id. _input_params comes from the project input file and
        /// _output_params from the solver's output XML, where the id is Name_Functional.
        /// </summary>
        static Dictionary<string, Parameter> _input_params = new Dictionary<string, Parameter>();
        static Dictionary<string, Parameter> _output_params = new Dictionary<string, Parameter>();
        static Dictionary<string, Parameter> _report_files = new Dictionary<string, Parameter>();
        #endregion Dictionary:

        #region Functions:
        /// <summary>
        /// Запускает UM 
        /// </summary>
        public static bool Run()
        {
            // The clone is needed because CurrentCulture may be read-only. Forcing '.' as the
            // decimal separator keeps double.TryParse in GetInputParams and the ToString calls for
            // values locale-independent, so "0.5" reads as one half on any system.
            CultureInfo originalCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            originalCulture.NumberFormat.NumberDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = originalCulture;

            // Вначале найдем режим запуска: с графикой или без - напрямую зависимости от этого в каком режиме вызывать UM
            nmThreadHlpr.STARTUPINFO sti = new nmThreadHlpr.STARTUPINFO();
            // cb must hold the struct size before the Win32 call fills the rest. A wShowWindow of
            // 0 (hidden) turns the GUI off; any other value turns it on.
            sti.cb = Marshal.SizeOf(sti);
            nmThreadHlpr.GetStartupInfo(out sti);
            _bShowGui = (0 == sti.wShowWindow) ? false : true;
                
            // File.Delete does nothing when the file is missing, so this only clears leftovers
            // from an earlier run.
            File.Delete(_sLogFileNameModule);
            File.Delete(_sStatusFileName);

            string[] args = Environment.GetCommandLineArgs();
            string sSTDIn = "";
            bool bInstall = false;
            bool bSolve = false;
            bool bOpen = false;

            // Default option values. Only these six names can be set from the command line; other
            // switches are ignored.
            _options.Add("vrml", false);
            _options.Add("igs", false);
            _options.Add("prsld", true);
            _options.Add("stp", false);
            _options.Add("stl", false);
            _options.Add("3d_prv", true);

            // The first argument is the executable path. It falls into the else branch and is
            // ignored, because it starts with neither '/' nor '-'.
            foreach (string s in args)
            {
                // Switches match case-insensitively anywhere in the argument, but the path is cut
                // from the original string after the first '=', so its case is kept. If several
                // mode switches appear, all their flags are set and the last one's path wins.
                string sProc = s.ToUpper();
                if (-1 != sProc.LastIndexOf("/INSTL=") ||
                    -1 != sProc.LastIndexOf("-INSTL=")) {
                    bInstall = true;
                    sSTDIn = s.Substring(s.IndexOf('=') + 1);
                } 
                else if (-1 != sProc.LastIndexOf("/SOLVE=") ||
                      -1 != sProc.LastIndexOf("-SOLVE=")) {
                    bSolve = true;
                    sSTDIn = s.Substring(s.IndexOf('=') + 1);
                }
                else if (-1 != sProc.LastIndexOf("/OPEN=") ||
                    -1 != sProc.LastIndexOf("-OPEN=")) {
                    bOpen = true;
                    sSTDIn = s.Substring(s.IndexOf('=') + 1);
                }
                else
                {
                    // Option switches take two forms. "/vrml" sets vrml to true, and "-stl=false"
                    // sets stl to false. A value that Boolean.TryParse rejects, such as
                    // "/stp=yes", skips the argument.
                    sProc.Trim();
                    string key = sProc.ToLower();
                    string option_name = "";
                    bool option_value = false;

                    if(key.Length >0) 
                    if (key[0] == '/' || key[0] == '-')
                    {
                            // Bare form with no '=': the name is everything after the leading '/'
                            // or '-', and the value is true.
                            if (key.IndexOf('=') == -1)
                            {
                                option_name = key.Remove(0, 1);
                                option_value = true;
                            }
                    }

                    if(key.Length >0) 
                    if (key[0] == '/' || key[0] == '-')
                    {
                        // Name=value form: the leading character is stripped, the name runs up to
                        // the first '=', and the text after it is parsed.
                        if (key.IndexOf('=') > 0)
                        {
                            key = key.Remove(0, 1);
                            option_name = key.Substring(0, key.IndexOf('='));
                            if (!Boolean.TryParse(key.Substring(key.IndexOf('=') + 1), out option_value))
                                continue;

                        }
                    }

                    // An empty or unknown name leaves _options unchanged.
                    if (_options.ContainsKey(option_name))
                        { 
                            _options[option_name] = option_value;   
                        }
                }
            }

            // sSTDIn is only set together with a mode flag, so an empty value means no /INSTL=,
            // /SOLVE= or /OPEN= path was given.
            if (string.IsNullOrEmpty(sSTDIn))
            {
                ErrorExit("Не указан конфигурационный файл *.xml проекта UM", 1);
                return false;
            }
            
            // A path whose directory part does not exist is taken as relative to the executable's
            // folder. This includes a bare file name, because Directory.Exists("") is false. For
            // example, "proj\cfg.xml" becomes StartupPath\proj\cfg.xml. GetDirectoryName throwing
            // on bad characters takes the same fallback.
            try
            {
                string dir_name = Path.GetDirectoryName(sSTDIn);
                if (!Directory.Exists(dir_name))
                {
                    sSTDIn = Path.Combine(System.Windows.Forms.Application.StartupPath, sSTDIn);
                }
            }
            catch
            {
                sSTDIn = Path.Combine(System.Windows.Forms.Application.StartupPath, sSTDIn);
            }

            if (!bSolve && !bInstall && ! bOpen)
            {
                ErrorExit("Не задан режим работы", 1);
                return false;
            }

            // The modes are not exclusive. When several are given they run in the order open,
            // install, solve, and the status from the first ErrorExit call is the one kept.
            if (bOpen)
            {
                OpenProject(sSTDIn);
            }

            // Режим инсталляции
            if (bInstall)
            {
                Install(sSTDIn);
            }

            // Режим решения
            if (bSolve)
            {
                Solve(sSTDIn);
            }

            return true;
        }

        /// <summary>
        /// Runs the windowed simulator on the project and blocks until it exits. The closing
        /// ErrorExit writes status 0 only if the catch block has not already written status 1,
        /// because status is written once.
        /// </summary>
        static void OpenProject(string um_settings_xml_file)
        {
            string dir_name = Path.GetDirectoryName(um_settings_xml_file);

            if (!Directory.Exists(dir_name))
            {
                ErrorExit("Не найдена папка " + dir_name + ".", 1);
                return;
            }

            if (!File.Exists(um_settings_xml_file))
            {
                ErrorExit("Не найден проект " + um_settings_xml_file + ".", 1);
                return;
            }

            if (!LoadUMXMLConfigFile(um_settings_xml_file))
            {
                return;
            }

            try
            {
                // With _work_path "D:\p" and _config_name "model", the arguments become "D:\p"
                // (quoted) followed by /cmodel.icf.
                ProcessStartInfo processInfo = new ProcessStartInfo(Path.Combine(_um_path, @"bin\umsimul.exe"), string.Format(string.Format("\"{0}\" /c{1}.icf", _work_path, _config_name)));
                Process p = new Process();
                p.StartInfo = processInfo;
                p.Start();
                p.WaitForExit();
            }
            catch (Exception e)
            {
                ErrorExit("Ошибка открытия проекта " + _work_path + ". Детализация: " + e.Message, 1);
            }
            ErrorExit("No error", 0);
            return;
        }

        /// <summary>
        /// Загрузить входные параметры
        /// </summary>
        static Dictionary<string, double> GetInputParams( string input_path, Encoding enc)
        {
            // Parses key=value lines into numbers. Each line is split on '=' with empty pieces
            // dropped, and the second piece must parse as a double. For example, "car.mass = 1200"
            // gives ("car.mass", 1200). A one-piece header such as "par" is skipped, and pieces
            // after the second are ignored. A repeated key makes Add throw, and a missing file
            // makes ReadAllLines throw.
            Dictionary<string, double> result = new Dictionary<string, double>();


            string[] lines = File.ReadAllLines(input_path, enc);

            char[] delimiterChars = {'='};

            foreach (string ln in lines)
            {
                string[] words = ln.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 2)
                {
                    
                    double d;
                    if(double.TryParse( words[1], out d) )
                    result.Add(words[0].Trim(), d);
                }
            }

            return result;
        }

        /// <summary>
        /// Collects descriptions from the fixed file input.dat in the work folder. For example, the
        /// line cnst=(m # 10 # "Mass"); loses its wrapper, splits on '#' into name "m" and
        /// description " Mass" (quotes removed, leading space kept). Fewer than three pieces skips
        /// the line. A name seen twice keeps the first non-empty description.
        /// </summary>
        static Dictionary<string, string> GetDescParams()
        {
            string input_path = Path.Combine(_work_path, "input.dat");
  
            if (!File.Exists(input_path))
            {
                ErrorExit("Не найден файл " + input_path + ".", 1);
                return null;
            }
            
            Dictionary<string, string> result = new Dictionary<string, string>();

            string[] lines = File.ReadAllLines(input_path, Encoding.Default);

            foreach (string ln in lines)
            {
             
              if(ln.Trim().StartsWith("cnst=("))
              {
                  string mod_ln = ln.Replace("cnst=(", "");
                  mod_ln = mod_ln.Replace(");", "");
                  char[] delimiterChars = {'#'};
                  string [] words = mod_ln.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                  if (words.Length >= 3)
                  {
                      string name = words[0].Trim();
                      string desc = words[2].Replace("\"", "");
                      if (!result.Keys.Contains(name))
                         result.Add(name, desc);
                      else
                      if(string.IsNullOrEmpty(result[name]))
                      {
                         result[name] = desc; 
                      }
                  }
              }
            
            }

            return result;
        }


        /// <summary>
        /// Записать входные параметры
        /// </summary>
        static bool SaveUMInputFile(string path_input_file, Dictionary<string,double> new_inputs)
        {
            // Merges new values into the existing file and rewrites it. Every new key must already
            // exist; otherwise ErrorExit is called and the file is left untouched. Lines that do
            // not parse as key=number are dropped. For example, old lines a = 1 and b = 2 with new
            // {b: 5} give "par", "a = 1", "b = 5". Values are formatted with the '.' culture set
            // in Run.
            Dictionary<string, double> old_inputs = GetInputParams(path_input_file, Encoding.Default);
             
            foreach (KeyValuePair<string, double> entry in new_inputs)
            {
                if (old_inputs.ContainsKey(entry.Key))
                    old_inputs[entry.Key] = entry.Value;
                else
                {
                    ErrorExit("В проекте не найден параметр id = " + entry.Key.ToString(), 1);
                    return false;
                }
            }

            // One extra slot holds the "par" header line.
            string[] lines = new string[old_inputs.Count + 1];

            lines[0] = "par";

            int index = 1;
            foreach (KeyValuePair<string, double> entry in old_inputs)
            {
                lines[index] = entry.Key + " = " + entry.Value;
                ++index;
            }

            File.WriteAllLines(path_input_file, lines, Encoding.Default);
            
            return true;
        }

        /// <summary>
        /// Загрузить выходные параметры CADFLO
        /// </summary>
        static bool LoadCADFLOoutput()
        {
            // Reads out.xml from the work folder. Exactly one Point element is accepted; zero
            // points make ToArray()[0] throw into the catch. The Point's status must equal
            // "normal", and a missing attribute counts as "". Each OutputParameter index must
            // already be a key of _output_params, otherwise the indexer throws into the catch.
            string path_out_file = Path.Combine(_work_path, "out.xml");

            try
            {
                XDocument output =  XDocument.Load(path_out_file);
              

                var points = output.Root.Elements("Point");
                
                 if (points.Count() > 1 )
                 { 
                    ErrorExit("Ошибка чтения выходного файла данных CADFLO: " + path_out_file + ". Обнаружено несколько расчетных точек.", 1);
                    return false;
                 }

                 var point = points.ToArray()[0];
                   
                 string status = GetAttribute(point.Attribute("status"), "");
                 
                 if(string.Compare(status,"normal") != 0)
                 {
                    ErrorExit("Ошибка расчета, статус от CADFLO:" + status, 1);
                    return false;
                 }

                var param_list = point.Elements("OutputParameters").Elements("OutputParameter");

                foreach (var param in param_list)
                {
                   string id = param.Attribute("index").Value;
                   _output_params[id].value = param.Attribute("value").Value;
                }

            }
            catch (Exception e)
            {
                ErrorExit("Ошибка записи выходного файла данных CADFLO: " + path_out_file + ". Детализация: " + e.Message, 1);
                return false;
            }

            return true;
        }
        

        /// <summary>
        /// Запуск расчета
        /// </summary>
        static bool Solve(string um_settings_xml_file)
        {
            // Solve sequence: load config, copy values from the .in file into the project input,
            // run the solver, wait for its output file, load it, then write "id=value" lines to
            // the .out file. Each failure reports through ErrorExit and returns false.
            string dir_name = Path.GetDirectoryName(um_settings_xml_file);

            if (!Directory.Exists(dir_name))
            {
                ErrorExit("Не найдена папка " + dir_name + ".", 1); 
                return false;
            }

            if (!File.Exists(um_settings_xml_file))
            {
                ErrorExit("Не найден проект " + um_settings_xml_file + ".", 1); 
                return false;
            }
            
            if (!LoadUMXMLConfigFile(um_settings_xml_file))
                {
                   return false;
                } 

            try
            {
                // The .in and .out files sit next to the project XML and are named from the config
                // name with a fixed prefix.
                string infile  = Path.Combine(dir_name, "lornetro_" + _config_name + ".in" );
                string outfile = Path.Combine(dir_name, "lornetro_" + _config_name + ".out");

                string path_log = Path.Combine(_work_path, _um_log );

                // Removing the old solver log keeps ErrorExit from attaching stale log text to
                // this run's error.
                if (File.Exists(path_log))           
                    File.Delete(path_log);
            
                if (!File.Exists(infile))
                {
                    ErrorExit("Не найден входной файл " + infile + ".", 1);
                    return false;
                }

                // Deleting the old results means a failed run leaves no .out file to be mistaken
                // for fresh output.
                if (File.Exists(outfile))
                    File.Delete(outfile);

                var inputfile = GetInputParams(infile, Encoding.UTF8);
                
                // GetInputParams never returns null here. A count of 0 means no line of the form
                // key=number was found.
                if (inputfile == null || inputfile.Count == 0)
                {
                    ErrorExit("Формат файла " + infile + " не корректен.", 1);
                    return false;
                }
                
                if(Start_close)
                    return false;

                 string path_input =  Path.Combine( _work_path,  _input_name );

                 // Ids in the .in file must exist in the project input file, or the run stops
                 // before the solver starts.
                 if (!SaveUMInputFile(path_input, inputfile))
                   return false;
                
                 // The output file is deleted beforehand so the wait loop below can only see a
                 // file produced by this solver run.
                 string path_output = Path.Combine(_work_path, _output_name);

                // Перед запуском процесса удалим выходные файлы 
                 if (File.Exists(path_output))
                     File.Delete(path_output);

                 ProcessStartInfo processInfo = null;

                 // With a GUI, umsimul.exe runs with every "/b" removed from _solve_arg; without
                 // one, umsolver.exe gets _solve_arg unchanged. In both cases the quoted work
                 // folder comes first. For example, " /b /r" becomes "D:\p" (quoted) followed by "
                 // /r" for the windowed run.
                 if (_bShowGui)
                 {
                     processInfo = new ProcessStartInfo(Path.Combine(_um_path, @"bin\umsimul.exe"), string.Format(string.Format("\"{0}\"" + _solve_arg.Replace("/b", ""), _work_path)));
                 }
                 else
                 {
                     processInfo = new ProcessStartInfo(Path.Combine(_um_path, @"bin\umsolver.exe"), string.Format(string.Format("\"{0}\"" + _solve_arg, _work_path)));
                 }

                 Process p = new Process();
                 p.StartInfo = processInfo;
                 // WaitForExit has no timeout, so Solve blocks for as long as the solver runs.
                 p.Start();
                 p.WaitForExit();
         
                if(Start_close)
                    return false;

                // The budget drops by 150 per pass, so after 20 passes that fail to find the file
                // (3000 / 150) the loop ends. It ends sooner once WaitFile reports the file. If
                // the file never appears, LoadUMOutFile reports it missing.
                int findOutFile = 3000;
                while (!nmWaitFileHelper.WaitFile(path_output, 500) && findOutFile > 0)
                    {
                        nmThreadHlpr.WaitMSec(150);
                        findOutFile -= 150;
                    }


                // Replaces _output_params with the values the solver just wrote.
                if (!LoadUMOutFile())
                {
                    return false;
                }


                // Each result line is id=value, for example Name "speed" and Functional "max" with
                // value 12.5 give "speed_max=12.5".
                StringBuilder builder = new StringBuilder();

                foreach (var outparam in _output_params)
                { 
                  builder.AppendLine( outparam.Value.id + "=" + outparam.Value.value);
                }

                File.WriteAllText(outfile, builder.ToString(), Encoding.UTF8);

                if (Start_close)
                    return false;

                // Writes status 0 only when no earlier error has written a status file in this
                // run.
                ErrorExit("No error", 0);



            }
            catch (Exception e)
            {
                // Exceptions such as a failed process start end up here with status 1.
                ErrorExit("Ошибка: " + e.Message + ".", 1);
                return false;
           }

            return true;
        }

        private static bool LoadUMXMLConfigFile(string um_settings_xml_file)
        {
            try
            {
                if (!File.Exists(um_settings_xml_file))
                {
                    ErrorExit("Не найден файл " + um_settings_xml_file + ".", 1);
                    return false;
                }


                XDocument doc_config = XDocument.Load(um_settings_xml_file);

                XElement root_config = doc_config.Root;

                _input_name  = root_config.Attribute("input").Value;
                _output_name = root_config.Attribute("output").Value;
                _work_path   = Path.GetDirectoryName(um_settings_xml_file);
                _project_name = new DirectoryInfo(_work_path).Name;
                _config_name = Path.GetFileNameWithoutExtension(root_config.Attribute("file").Value);

                _solve_arg = root_config.Element(SOLVER_TAG).Attribute("arg").Value;
                _um_log = root_config.Element(SOFTWARE_TAG).Attribute("logs").Value;
            }
            catch (Exception)
            {
                ErrorExit("Ошибка чтения файла конфигурации UM: не верный формат файла", 1);
                return false;
           }
        return true;
        }


        /// <summary>
        /// Агент установки
        /// </summary>
        static bool Install(string um_settings_xml_file  )
        {
            // Install sequence: check that the folder and file exist, copy the running executable
            // into the project folder, load the config, then write the .desc file.
            string path_project_dir = Path.GetDirectoryName(um_settings_xml_file);

            if (!Directory.Exists(path_project_dir))
            {
                ErrorExit("Не найдена  папка " + path_project_dir + ".", 1);
                return false;
            }

            if (!File.Exists(um_settings_xml_file))
            {
                ErrorExit("Не найден файл " + um_settings_xml_file + ".", 1);
                return false;
            }

            // The copy keeps the executable's own file name, and File.Copy overwrites an existing
            // file because of the true flag.
            string dest_path_inter_module = path_project_dir + "\\" + Path.GetFileName(System.Windows.Forms.Application.ExecutablePath);
            try
            {
                File.Copy(System.Windows.Forms.Application.ExecutablePath, dest_path_inter_module, true);
            }
            catch (Exception e)
            {
                ErrorExit("Ошибка: " + e.Message + ".", 1);
                return false;
            }

            if (Start_close)
                return false;

            if (!LoadUMXMLConfigFile(um_settings_xml_file))
            {
                return false;
            }
            
            // EnumerateDesc returns "" after it has already called ErrorExit, so the caller only
            // needs to return.
            string outputDescPath = EnumerateDesc(um_settings_xml_file);
            if (string.IsNullOrEmpty(outputDescPath))
            {
                return false;
            }

            ErrorExit("No error", 0);
            
            if (Start_close)
                return false;

            return true;
        }

        #region Helper function:
        /// <summary>
        /// Returns false both for an option set to false and for a name that is not in _options.
        /// </summary>
        static bool GetOptValue(string key)
        {
            bool result;

            if (_options.TryGetValue(key, out result))
                return result;

            return false;
        }

        /// <summary>
        /// Builds the .desc file. LoadUMTask fills both parameter dictionaries, the embedded
        /// template's markers are replaced, and the result is saved as &lt;xml name&gt;.desc in the
        /// work folder. Any exception becomes ErrorExit and "".
        /// </summary>
        static string EnumerateDesc(string um_settings_xml_file)
        {
            try
            {
                if (!LoadUMTask())
                {
                    return "";
                } 

                string outputDescPath = Path.Combine(_work_path, Path.GetFileNameWithoutExtension( um_settings_xml_file ) + ".desc");
                if (File.Exists(outputDescPath))
                    File.Delete(outputDescPath);
                
                // Заполняем и пытаемся сохранить файл .desc

                string sDest = LoadDescTepmplate();
                if (String.IsNullOrEmpty(sDest))
                {
                    return "";
                }

                 // The folder name is preferred, and the config name is used only when the folder
                 // name is empty.
                 if (!string.IsNullOrEmpty(_project_name))
                     sDest = sDest.Replace(MARKER_PRJ_NAME, _project_name);
                 else
                     sDest = sDest.Replace(MARKER_PRJ_NAME, _config_name);
                 
                 sDest = sDest.Replace(MARKER_PRJ_DESC, "");
                 sDest = sDest.Replace(MARKER_PRJ_FILE_NAME, Path.GetFileName(um_settings_xml_file));
                 sDest = sDest.Replace(MARKER_SFT_VER, "");
                 sDest = sDest.Replace(MARKER_INPUT_FILE_NAME, "lornetro_" + _config_name + ".in");
                 sDest = sDest.Replace(MARKER_OUTPUT_FILE_NAME, "lornetro_" + _config_name + ".out");




                StringBuilder inputs = new StringBuilder();
                StringBuilder outputs = new StringBuilder();



                foreach (Parameter input in _input_params.Values)
                {
                    inputs.AppendLine(@"<parameter name = """ + input.name + @""" desc = """ + input.desc + @""" id = """ + input.id + @"""" +
                                      (string.IsNullOrEmpty(input.min_bound) ? @"" : @" min = """ + input.min_bound + @"""") +
                                      (string.IsNullOrEmpty(input.max_bound) ? @"" : @" max = """ + input.max_bound + @"""") +
                                      @" defaultvalue = """ + input.value + @""" />");
                 }


                foreach (Parameter output in _output_params.Values)
                {
                    // Output entries use the same layout as input entries, plus an objective
                    // attribute when objective_type is set.
                    outputs.AppendLine(@"<parameter name = """ + output.name + @""" desc = """ + output.desc + @""" id = """ + output.id + @"""" +
                                      (string.IsNullOrEmpty(output.min_bound) ? @"" : @" min = """ + output.min_bound + @"""") +
                                      (string.IsNullOrEmpty(output.max_bound) ? @"" : @" max = """ + output.max_bound + @"""") +
                                      (string.IsNullOrEmpty(output.objective_type) ? @"" : @" objective = """ + output.objective_type + @"""") +
                                      @" defaultvalue = """ + output.value + @""" />");
                 }

                sDest = sDest.Replace(MARKER_INPUTS, inputs.ToString());
                sDest = sDest.Replace(MARKER_OUTPUTS, outputs.ToString());




                // Заполняем и пытаемся сохранить файл .desc
                string report_files;

                // default result
                report_files = @"<file name = ""object.bmp"" desc = ""скриншот главного 3D вида"" id = ""lornetro_rpt_prv_3d"" binary=""true"" preview=""true"" />";

                // The report section is the single fixed preview-image entry set above.
                sDest = sDest.Replace(MARKER_REPORTS, report_files);

                // The .desc is written as UTF-8, and WriteAllText replaces any existing file.
                System.IO.File.WriteAllText(outputDescPath, sDest, Encoding.UTF8);

                return outputDescPath;
            }
            catch (Exception e)
            {
                ErrorExit("Ошибка: " + e.Message + ".", 1);
                return "";
            }
        }

        /// <summary>
        /// If the resource name is not found, GetManifestResourceStream returns null, the
        /// StreamReader constructor throws, and the catch reports the error and returns "".
        /// </summary>
        static string LoadDescTepmplate()
        {
            string sTemplDesc = "";
            try
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("ZenbeVik.Properties.template.desc")))
                {
                    sTemplDesc = sr.ReadToEnd();

                    sr.Close();
                }
            }
            catch (Exception e)
            {
                ErrorExit("System error: The module was run in the mode of parameter setting, but resource 'template.desc' has not been extracted. " +
                                          "Get in contact with developers of LORNETRO. System message: " + e.Message, 1);
                return "";
            }

            return sTemplDesc;
        }

        #endregion Helper function!

        #region "Save - Restore state to|from file":
        /// <summary>
        /// Overwrites the module log in UTF-8 with the trimmed message.
        /// </summary>
        public static void WriteErrMsg(string sErrMsg)
        {
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_sLogFileNameModule, false, System.Text.UTF8Encoding.UTF8))
            {
                sw.WriteLine(sErrMsg.Trim());

                sw.Close();
            }
        }


        /// <summary>
        /// Overwrites the status file with the code as decimal text in the system default encoding.
        /// </summary>
        static void WriteStatusCode(int iStatusCode)
        {
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_sStatusFileName, false, System.Text.Encoding.Default))
            {
                sw.WriteLine(iStatusCode.ToString());

                sw.Close();
            }
        }

        /// <summary>
        /// The cast is unchecked, so values above int.MaxValue are written as negative numbers.
        /// </summary>
        static void WriteStatusCode(UInt32 uiStatusCode)
        { WriteStatusCode((int)uiStatusCode); }


        /// <summary>
        /// Records an error without ending the process. The solver log, decoded as code page 1251,
        /// is appended to the message when present. Log and status are written only if their files
        /// do not exist yet, so the first call in a run wins. Before a config is loaded _work_path
        /// is null, so Path.Combine throws and the empty catch skips the solver log.
        /// </summary>
        public static void ErrorExit(string sErrMsg, int uiStatusCode)
        {
            string sLogUM = "";

            try
            {
                string uiLogUMPath = Path.Combine(_work_path, _um_log);
                if (File.Exists(uiLogUMPath))
                {
                    Encoding enc = System.Text.Encoding.GetEncoding(1251);
                    sLogUM = File.ReadAllText(uiLogUMPath, enc);
                }
            }
            catch
            { 
            }

            bool bFlgLogFileExist = File.Exists(_sLogFileNameModule);
            if (!bFlgLogFileExist)
            {
                if (!String.IsNullOrEmpty(sLogUM))
                {
                    WriteErrMsg(sErrMsg + "\r\nОшибки со стороны UM: \r\n" + sLogUM);
                }
                else
                {
                    WriteErrMsg(sErrMsg);
                }
            }

            bool bFlgStatusFileExist = File.Exists(_sStatusFileName);
            if (!bFlgStatusFileExist)
                WriteStatusCode(uiStatusCode);

            Start_close = true; // Закрыть приложение - чтобы ошибки на экран не выводить больше!!
        }

        #endregion "Save - Restore state to|from file!"

        #region Parsers :

        /// <summary>
        /// Returns def_value when the attribute is absent, so callers can read optional attributes
        /// without a null check.
        /// </summary>
        private static string GetAttribute(XAttribute atrib, string def_value = "")
        {
            if(atrib == null)
                return def_value;
          
            if(atrib.Value == null)
                return def_value;

            return atrib.Value;
        }

        #endregion Parsers!

        #region Loaders :

        /// <summary>
        /// Возвращает папки инсталляции UM
        /// </summary>
        static private string GetUMInstallPath()
        {

            // Opens the 64-bit view of HKLM so that a 32-bit process also reads the 64-bit key.
            RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            // Get the value for all the computers in the LAN
            RegistryKey oKeyLocalMachine = rk.OpenSubKey(@"SOFTWARE\Universal Mechanism Software\UM\Version\");
            string sUMPath = String.Empty;
            // The result is "" when the key or value is missing. A non-empty path gets a trailing
            // backslash so that later Path.Combine calls and folder checks see a directory.
            if (oKeyLocalMachine != null) sUMPath = ((string)oKeyLocalMachine.GetValue("ApplicationPath", "")).Trim();

            if (sUMPath.Length > 0 && !sUMPath.EndsWith("\\"))
                sUMPath += "\\";

            return sUMPath;
        }


        /// <summary>
        /// Loads the solver's output XML from the work folder. Every Output element needs Name,
        /// Functional and Comment attributes, while Value is optional and defaults to "0". The id
        /// is Name_Functional, for example "speed_max". A repeated id makes Add throw into the
        /// catch.
        /// </summary>
        static private bool LoadUMOutFile()
        {
            try
            {
                string path_file = Path.Combine(_work_path, _output_name);

                if (!File.Exists(path_file))
                {
                    ErrorExit("Не найден файл " + path_file + ".", 1);
                    return false;
                }

                XDocument doc = XDocument.Load(path_file);
                XElement root = doc.Root;
                var outputs = root.Elements("Output");
                if (outputs == null || outputs.Count() == 0)
                {
                    ErrorExit("Не найдены выходные параметры,  файл " + path_file + ".", 1);
                    return false;
                }

                // Cleared first so that values from an earlier load never mix with this file's
                // outputs.
                _output_params.Clear();
                foreach (var output in outputs)
                {
                    Parameter p = new Parameter();
                    p.name = output.Attribute("Name").Value + "_" + output.Attribute("Functional").Value;
                    p.id = p.name;
                    p.value = output.Attribute("Value") != null ? output.Attribute("Value").Value : "0" ;
                    p.desc = output.Attribute("Comment").Value;
                    _output_params.Add(p.id, p);

                }
               
            }
            catch (Exception e)
            {
                ErrorExit("Детализация ошибки: " + e.Message, 1);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Загружает входные и выходные параметры проекта UM
        /// </summary>
        static private bool LoadUMTask()
        {

            // Fills _input_params from the project input file and _output_params from the output
            // file, so the output file must already exist at install time.
            string path_param_input = Path.Combine(_work_path, _input_name);
            if (!File.Exists(path_param_input))
            {
                ErrorExit("Не найден файл " + path_param_input + ".", 1);
                return false;
            }

            try
            {
                Dictionary<string, double> inputs = GetInputParams(path_param_input, Encoding.Default);
                Dictionary<string, string> descr = GetDescParams();
                _input_params.Clear();
                foreach (KeyValuePair<string, double> entry in inputs)
                {
                    Parameter p = new Parameter();
                    p.id = entry.Key;
                    p.name = entry.Key;
                    p.value = entry.Value.ToString();
                    // Descriptions are looked up by the part after the first '.', for example
                    // "body.mass" uses "mass". A key without a dot is used whole. A name with no
                    // description leaves desc null.
                    int index = entry.Key.IndexOf('.');
                    string rparam = index >= 0 ? entry.Key.Substring(index + 1) : entry.Key;
                    string desc = null;
                    if (descr.TryGetValue(rparam, out desc))
                    {
                        p.desc = desc;
                    }
                    _input_params.Add(p.id, p);
                }


                if (!LoadUMOutFile())
                    return false;
                
            }
            catch (Exception e)
            {
                ErrorExit(string.Format("Ошибка загрузки файла {0}. Детализация ошибки: {1}.",  path_param_input, e.Message ),1);
                return false;
            }

            return true;
        }

        #endregion Loaders!

        #region  Compute logic:

     
        /// <summary>
        /// Clears the previous log and status files and resolves the installation folder. A missing
        /// registry entry yields "", which Directory.Exists rejects, so the error path also covers
        /// an absent installation.
        /// </summary>
        static public bool InitUM()
        {
            File.Delete(_sLogFileNameModule);
            File.Delete(_sStatusFileName);
            
            string um_path = GetUMInstallPath();
            if (!Directory.Exists(um_path))
            {
                ErrorExit("Ошибка инициализации подключения к UM. Не найден путь " + um_path, 1);
                return false;
            }

            _um_path = um_path;

            return true;
        }



        #endregion Compute logic!

        #endregion Functions!

    }
}
