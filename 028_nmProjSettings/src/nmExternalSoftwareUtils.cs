/*
 * Locates external programs (FlowVision, KOMPAS-3D and Connection API applications) and prepares
 * command lines that open or build their projects. FlowVision is found through the 64-bit registry
 * view. The other programs are found by asking a service on localhost through udpRequestHelper for
 * the path recorded for a model type. Most methods return a ProcessStartInfo for the caller to
 * run, or null after showing a message box. OpenConnectionAPIProject instead starts the program
 * itself through nmModelInfoExtension.RunPreprocessor. CheckFVProjectForIOSOReady returns a
 * message string that is empty when a FlowVision project has every file and adapter setting it
 * checks.
 */
using Microsoft.Win32;
using nmNetworkTools;
using nmProjInfo;
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace nmProjSettings
{
    public class nmExternalSoftwareUtils
    {
        /// <summary>
        /// Checks run in a fixed order and the first failure's message is returned: project file,
        /// parameter and result tables named after the project, IOSOAdapter.exe and IOSOAdapter.cfg
        /// beside it, then the values in the config.
        /// </summary>
        public static string CheckFVProjectForIOSOReady(string path_project_file)
        {
            if (!File.Exists(path_project_file))
                return "Не найден проект " + path_project_file + ". Укажите правильное имя проекта";

            string proj_folder = Path.GetDirectoryName(path_project_file);
            string project_name = Path.GetFileNameWithoutExtension(path_project_file);

            // The paths are joined with a literal backslash, so C:\p\a.fvproj gives C:\p\a.fvdtbl,
            // C:\p\a.fvrtbl and C:\p\IOSOAdapter.exe.
            string tbl_paramsfile = proj_folder + "\\" + project_name + ".fvdtbl";
            string tbl_resfile = proj_folder + "\\" + project_name + ".fvrtbl";
            string integrator_path = proj_folder + "\\IOSOAdapter.exe";
            string integrator_cfg = proj_folder + "\\IOSOAdapter.cfg";

            if (!File.Exists(tbl_paramsfile))
                return "Для проекта " + path_project_file + @" не найдена настроенная таблица внешних параметров. Создайте таблицу в Пре-Постпроцессоре FlowVision.";

            if (!File.Exists(tbl_paramsfile))
                return "Для проекта " + path_project_file + @" не найдена настроенная таблица внешних параметров (файл " + project_name + @".fvdtbl). Создайте таблицу в Пре-Постпроцессоре FlowVision.";

            if (!File.Exists(tbl_resfile))
                return "Для проекта " + path_project_file + @" не найдена настроенная таблица результатов (файл " + project_name + @".fvrtbl). Создайте таблицу в Пре-Постпроцессоре FlowVision.";

            if (!File.Exists(integrator_path))
                return "Проект " + path_project_file + @" не настроен на интеграцию с ПО IOSO (отсутсвует файл интегратора IOSOAdapter.exe). Проведите процедуру интеграции в Пре-Постпроцессоре FlowVision (в главном меню ""Дополнительно->Оптимизация с пакетом IOSO"".";

            if (!File.Exists(integrator_cfg))
                return "Проект " + path_project_file + @" не настроен на интеграцию с ПО IOSO (отсутсвует файл интегратора IOSOAdapter.cfg). Проведите процедуру интеграции в Пре-Постпроцессоре FlowVision (в главном меню ""Дополнительно->Оптимизация с пакетом IOSO"".";

            // The config is read as key=value lines, and lines without a known key are ignored.
            string[] cfgdata = File.ReadAllLines(integrator_cfg);
            // Each required key starts as false and becomes true once a usable value is seen. Any
            // key still false at the end is named in the returned message.
            Dictionary<string, bool> dicRequered = new Dictionary<string, bool> { { "SAHost", false }, { "SAPort", false }, { "SAUser", false }, { "SAPassword", false }, { "ProcNum", false }, { "ThreadsNum", false }, { "CmdLineIndex", false }, { "ProjectTimeout", false } };

            foreach (string str in cfgdata)
            {
                // Empty pieces are dropped, so "SAPort=" yields one element and stays unset. Only
                // the text up to the next '=' counts as the value: "SAPassword=a=b" gives pr[1] =
                // "a". Keys are compared case-sensitively and are not trimmed.
                string[] pr = str.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (pr.Length == 0)
                    continue;
                // Host, user and password only need a non-empty value.
                if (pr[0].Equals("SAHost") || pr[0].Equals("SAUser") || pr[0].Equals("SAPassword"))
                {
                    if (pr.Length > 1 && pr[1].Length > 0)
                    {
                        dicRequered[pr[0]] = true;
                    }
                }
                else if (pr.Length > 1 && pr[1].Length > 0 && dicRequered.ContainsKey(pr[0]))
                {
                    // The other keys need a non-negative integer: "ProcNum=4" counts, while
                    // "ProcNum=-1" and "ProcNum=four" do not. In the second case Convert.ToInt32
                    // throws and the exception is swallowed.
                    try
                    {
                        int l = Convert.ToInt32(pr[1]);
                        if (l >= 0)
                            dicRequered[pr[0]] = true;
                    }
                    catch { }
                }
            }

            // Unset keys are joined with ", ", for example "SAPort, ThreadsNum".
            string n = "";
            foreach (string k in dicRequered.Keys)
            {
                if (!dicRequered[k])
                    n += n.Length > 0 ? ", " + k : k;
            }
            if (!string.IsNullOrEmpty(n))
                return "Проект " + path_project_file + @" не настроен на интеграцию с ПО IOSO (параметры файла IOSOAdapter.cfg не настроены). Проведите процедуру интеграции в Пре-Постпроцессоре FlowVision (в главном меню ""Дополнительно->Оптимизация с пакетом IOSO"". Параметры: " + n.ToString();

            // An empty result means every check above passed.
            return "";
        }

        /// <summary>
        /// Reads HKLM\Software\TESIS and returns the Location value of the first subkey, in
        /// GetSubKeyNames order, whose name contains "FlowVision 3.". It returns an empty string
        /// when the TESIS key or a matching subkey is missing, or when Location is absent.
        /// </summary>
        public static string GetFVInstallPath()
        {
            // The 64-bit view is requested explicitly, so a 32-bit process reads the same keys as
            // a 64-bit one instead of the redirected WOW6432Node branch.
            RegistryView vi = RegistryView.Registry64;

            RegistryKey local_machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, vi);
            RegistryKey TESISkey = local_machine.OpenSubKey(@"Software\TESIS");
            string path = string.Empty;
            if (TESISkey == null) { return ""; }
            string[] versions = TESISkey.GetSubKeyNames();
            foreach (string item in versions)
            {
                if (item.Contains("FlowVision 3."))
                {
                    RegistryKey FVkey = TESISkey.OpenSubKey(item);
                    if (FVkey != null)
                        return (string)FVkey.GetValue("Location", "");
                }
            }

            return "";

        }

        /// <summary>
        /// Builds, but does not start, a FvPPP.exe launch from the install folder with the quoted
        /// project path and the -do-not-use-ioso-executable switch. The null returned when
        /// FlowVision is missing is ignored by RunPreprocessor, because the message has already
        /// been shown.
        /// </summary>
        public static System.Diagnostics.ProcessStartInfo OpenFVProject(IWin32Window owner, string path_fv_project)
        {
            string fvinstall_path = GetFVInstallPath();
            if (string.IsNullOrEmpty(fvinstall_path))
            {
                MessageBox.Show(owner, "Не найдено ПО FlowVision.", "Не установлено ПО FlowVision", MessageBoxButtons.OK);
                return null;
            }

            return new ProcessStartInfo(fvinstall_path + @"\FvPPP.exe", "\"" + path_fv_project + "\" -do-not-use-ioso-executable");
        }


        public static System.Diagnostics.ProcessStartInfo OpenKOMPASProject(IWin32Window owner, string path_project)
        {
            string kompas3d_path = "";
            // A null reply, an error packet and an empty path all lead to the message box below
            // and a null result.
            PathRecordAnswerPacket rp = udpRequestHelper.RecordRequest(nmModelTypeGuides.KOMPAS3DModel, "localhost", 20022, 20023, 500);
            if (rp != null && !rp.IsErrorPacket)
            {
                kompas3d_path = rp.FilePath;
            }

            if (string.IsNullOrEmpty(kompas3d_path))
            {
                MessageBox.Show(owner, "Не найдено ПО КОМПАС-3D.", "Не установлено ПО КОМПАС-3D", MessageBoxButtons.OK);
                return null;
            }

            // The argument takes the form /Open="C:\m\part.m3d", with the path quoted so that
            // spaces survive.
            return new ProcessStartInfo(kompas3d_path, @"/Open=""" + path_project + "\"");
        }

        /// <summary>
        /// Validation failures show a message and return false. Otherwise the executable is chosen
        /// in this order: the desc runner itself for ConnectionAPIModel, a file with the runner's
        /// name in the project folder, the path reported by the local service, and finally the bare
        /// runner name. nmModelInfoExtension.Open reacts to false by also running the model's
        /// LocalPath with /OPEN and checking its logs.
        /// </summary>
        public static bool OpenConnectionAPIProject(IWin32Window owner, string path_project, Guid model_type, DescData model_data)
        {
            // Stops when no project path is given.
            if(string.IsNullOrEmpty(path_project))
            {
                MessageBox.Show(owner, "Не задан проект для загрузки.", "Ошибка открытия файла", MessageBoxButtons.OK);
                return false;
            }

            if (model_data == null)
            {
                MessageBox.Show(owner, "Ошибка подготовки интеграции для проекта " + path_project + ". Данное ПО не поддерживается со стороны IOSO, или не сформирован desc файл на стороне открываемого ПО.", "Ошибка открытия файла", MessageBoxButtons.OK);
                return false;
            }

            if (string.IsNullOrEmpty(model_data.path_prepost_run))
            {
                MessageBox.Show(owner, "Ошибка подготовки интеграции для проекта " + path_project + ". Данное ПО не поддерживается со стороны IOSO, или не сформирован корректный desc файл на стороне открываемого ПО.", "Ошибка открытия файла", MessageBoxButtons.OK);
                return false;
            }
            
            // The command line is built once from the desc data and passed to whichever executable
            // is chosen below.
            string prepost_commandline = model_data.GetPrePostCMDLineArguments(path_project);

            if (model_type == nmModelTypeGuides.ConnectionAPIModel)
            {
                nmModelInfoExtension.RunPreprocessor(owner, model_data.path_prepost_run, prepost_commandline, "ConnectionAPIModel Open file thread");

                return true;
            }

            // Если внешнее ПО отличается от ПО использованного при создании проекта, то перепроверить ключ тип модели.
            string app_run_name = Path.GetFileName(model_data.path_prepost_run);
            // For example, runner C:\apps\tool.exe with project D:\work\m.prj checks
            // D:\work\tool.exe, which is preferred over the service lookup when it exists.
            string check_path_model_software_run = Path.Combine(Path.GetDirectoryName(path_project), app_run_name);
            if(File.Exists(check_path_model_software_run))
            {
                nmModelInfoExtension.RunPreprocessor(owner, check_path_model_software_run, prepost_commandline, "ConnectionAPIModel Open file thread");

                return true;
            }

            string model_software_run = "";
            // The service is asked about this model's own type, not about ConnectionAPIModel.
            PathRecordAnswerPacket rp = udpRequestHelper.RecordRequest(model_type, "localhost", 20022, 20023, 500);
            if (rp != null && !rp.IsErrorPacket)
            {
                model_software_run = rp.FilePath;
            }

            // A path from the service is run and false is returned. Without one, only the bare
            // file name goes to RunPreprocessor, so the program starts only if the system can
            // resolve that name, and true is returned.
            if (!string.IsNullOrEmpty(model_software_run))
            {
                nmModelInfoExtension.RunPreprocessor(owner, model_software_run, prepost_commandline, "ConnectionAPIModel Open file thread");
                return false;
            }
            else
            {
                // Ошибка обработки, запустим просто.
                nmModelInfoExtension.RunPreprocessor(owner, app_run_name, prepost_commandline, "ConnectionAPIModel Open file thread");

                return true;
            }
        }

        /// <summary>
        /// Uses the same KOMPAS-3D record as OpenKOMPASProject, but runs the returned program with
        /// /ngprj="&lt;project&gt;" plus one export switch. The output file is named after the
        /// project's base name, and null comes back after a message when no path is reported.
        /// </summary>
        public static System.Diagnostics.ProcessStartInfo CreateNeutralGeometryByKOMPASProject(IWin32Window owner, string path_project, geometry_formats neutral_format)
        {
            string converter_path = "";

            PathRecordAnswerPacket rp = udpRequestHelper.RecordRequest(nmModelTypeGuides.KOMPAS3DModel, "localhost", 20022, 20023, 500);
            if (rp != null && !rp.IsErrorPacket)
            {
                converter_path = rp.FilePath;
            }

            if (string.IsNullOrEmpty(converter_path))
            {
                MessageBox.Show(owner, "Не найдено модуль интеграции КОМПАС-3D.", "Не установлен набор доп. файлов", MessageBoxButtons.OK);
                return null;
            }

            string file_no_ext = Path.GetFileNameWithoutExtension(path_project);
            if(string.IsNullOrEmpty(file_no_ext))
            {
                MessageBox.Show(owner, "Не корректное имя или путь к проекту КОМПАС-3D.", "Ошибка настройки пути", MessageBoxButtons.OK);
                return null;
            }

            string params_neutral_create = "";
            // Each format adds one switch. For example, step with project C:\m\gear.m3d gives
            // /ngprj="C:\m\gear.m3d" /STP="gear.stp", where the output name has no folder. A
            // format not listed here adds no switch.
            if (neutral_format == geometry_formats.vrlm) params_neutral_create = @" /VRML =""" + file_no_ext + ".wrl" + @"""";
            if (neutral_format == geometry_formats.iges) params_neutral_create = @" /IGES=""" + file_no_ext + ".igs" + @"""";
            if (neutral_format == geometry_formats.step) params_neutral_create = @" /STP=""" + file_no_ext + ".stp" + @"""";
            if (neutral_format == geometry_formats.stl) params_neutral_create = @" /STL=""" + file_no_ext + ".stl" + @"""";
            if (neutral_format == geometry_formats.c3d) params_neutral_create = @" /C3D=""" + file_no_ext + ".c3d" + @"""";

            string args = @"/ngprj=""" + path_project + @"""" + params_neutral_create;
            return new ProcessStartInfo(converter_path, args);
        }

        public static System.Diagnostics.ProcessStartInfo CreateFVProjectByGeometry(IWin32Window owner, string path_geometry, string path_fv_project_folder)
        {
            string fvinstall_path = GetFVInstallPath();
            if (string.IsNullOrEmpty(fvinstall_path))
            {
                MessageBox.Show(owner, "Не найдено ПО FlowVision.", "Не установлено ПО FlowVision", MessageBoxButtons.OK);
                return null;
            }

            // For example: --geom="D:\g\part.stp" --project_path="D:\fv" --auto-close, passed to
            // FvPPP.exe in the FlowVision install folder.
            return new ProcessStartInfo(fvinstall_path + @"\FvPPP.exe", @"--geom=""" + path_geometry + @""" --project_path=""" + path_fv_project_folder + "\" --auto-close");
        }
    }
}
