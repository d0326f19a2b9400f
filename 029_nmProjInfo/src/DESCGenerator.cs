/*
 * Turns a project into a description XML by filling named markers in a caller-supplied template.
 * BuildXml walks the single-run case, then each parametric study, then each optimization task, and
 * fills three sections: input parameter elements, output parameter and file elements, and one
 * profile per task listing the ids it includes. DOE and optimization profiles also give each id
 * the value it takes in that profile. Each element is written once per call, tracked in
 * _globalRegisteredIds, while every profile keeps its own id-to-value map. So an id like
 * "ioso::mode" appears once as a parameter but in every profile with that profile's value.
 * GetProfilesList lists the same profile ids, and the plain data classes hold parameter, file and
 * task descriptions.
 */
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace nmProjInfo
{
    /// <summary>
    /// Plain holder of one parameter's description as public fields, with no checks or parsing.
    /// </summary>
    public class DescParameter
    {
        public string name;
        public string desc;
        public string id;
        public string default_value;
        public object_type type;
        public string template;
        public string marker;
        public string min_bound;
        public string max_bound;

        public string objective_type;
        public bool is_info;
        public data_format data_type; // format

        /// <summary>
        /// Builds a new instance with every field assigned from this one, so later field
        /// assignments on either object don't affect the other.
        /// </summary>
        public DescParameter GetCopy() => new DescParameter{ name = name, desc = desc, id = id, default_value = default_value, type = type, template = template,
                                               marker = marker, min_bound = min_bound, max_bound = max_bound, objective_type = objective_type, is_info = is_info, data_type = data_type };
    }
    /// <summary>
    /// Describes one file entry. is_preview and property_link_id are carried here only as data.
    /// </summary>
    public class DescFile
    {
        public string name;
        public string desc;
        public string id;
        public bool is_binary;
        public object_type type;

        public bool is_preview;

        public string property_link_id;

        /// <summary>
        /// Returns name, so string conversions and list displays show the file's name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    public class MainStruct
    {
        public List<ParamInfo> ProjectInParams { get; set; }
        public List<ParamInfo> ProjectOutParams { get; set; }
        public List<SingleRunTaskStruct> SingleRunTasks { get; set; }
        public List<DoeTaskStruct> DoeTasks { get; set; }
        public List<OptimizationTaskStruct> OptTasks { get; set; }

        /// <summary>
        /// All five lists start empty, so callers can add to them without null checks. The public
        /// setters can still replace them.
        /// </summary>
        public MainStruct()
        {
            ProjectInParams = new List<ParamInfo>();
            ProjectOutParams = new List<ParamInfo>();
            SingleRunTasks = new List<SingleRunTaskStruct>();
            DoeTasks = new List<DoeTaskStruct>();
            OptTasks = new List<OptimizationTaskStruct>();
        }
    }

    /// <summary>
    /// Parameter record whose defaults, ranges and limits are all kept as text, with no parsing or
    /// validation here.
    /// </summary>
    public class ParamInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Id { get; set; }
        public string DefaultValue { get; set; }
        public bool IsVariable { get; set; }
        public string MinVal { get; set; }
        public string MaxVal { get; set; }
        public bool HasConstraints { get; set; }
        public string LimitMin { get; set; }
        public string LimitMax { get; set; }
        public bool IsObjective { get; set; }
        public string GoalDirection { get; set; }
    }

    public class SingleRunTaskStruct
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
    }

    public class DoeTaskStruct
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
        public string AlgorithmName { get; set; }
        public string TotalSamples { get; set; }
        public string ProtocolFileName { get; set; }
    }

    public class OptimizationTaskStruct
    {
        public string ProfileId { get; set; }
        public string ProfileName { get; set; }
        public string TaskPurpose { get; set; }
        public string AlgorithmName { get; set; }
        public bool IsMultiObjective { get; set; }
        public List<ParamInfo> AlgorithmParams { get; set; }
        public List<ParamInfo> TaskInParams { get; set; }
        public List<ParamInfo> TaskOutParams { get; set; }
        public string HistoryFileName { get; set; }
        public string ParetoFileName { get; set; }

        /// <summary>
        /// The three lists start empty so they can be filled directly after construction.
        /// </summary>
        public OptimizationTaskStruct()
        {
            AlgorithmParams = new List<ParamInfo>();
            TaskInParams = new List<ParamInfo>();
            TaskOutParams = new List<ParamInfo>();
        }
    }

    public class DESCGenerator
    {
        /// <summary>
        /// Placeholder strings looked for in the template. BuildXml itself replaces only
        /// MARKER_INPUTS, MARKER_OUTPUTS and MARKER_PROFILES; any other marker in the template
        /// comes back unchanged.
        /// </summary>
        public const string MARKER_PRJ_NAME = "MARKER_PRJ_NAME";
        public const string MARKER_PRJ_DESC = "MARKER_PRJ_DESC";
        public const string MARKER_PRJ_FILE_NAME = "MARKER_PRJ_FILE_NAME";
        public const string MARKER_SFT_VER = "MARKER_SFT_VER";
        public const string MARKER_INPUTS = "MARKER_INPUTS";
        public const string MARKER_OUTPUTS = "MARKER_OUTPUTS";
        public const string MARKER_REPORTS = "MARKER_REPORTS";
        public const string MARKER_PROFILES = "MARKER_PROFILES";
        public const string MARKER_DISPLAY_VRML = "MARKER_DISPLAY_VRML";
        public const string MARKER_DISPLAY_IGES = "MARKER_DISPLAY_IGES";
        public const string MARKER_DISPLAY_PARASOLID = "MARKER_DISPLAY_PARASOLID";
        public const string MARKER_DISPLAY_STL = "MARKER_DISPLAY_STL";
        public const string MARKER_DISPLAY_STEP = "MARKER_DISPLAY_STEP";
        public const string MARKER_DISPLAY_PREVIEW = "MARKER_DISPLAY_PREVIEW";

        /// <summary>
        /// Ids already written as elements during the current BuildXml call. It is cleared at the
        /// start of each call.
        /// </summary>
        private readonly HashSet<string> _globalRegisteredIds = new HashSet<string>(); 

        /// <summary>
        /// Shorthand for a parameter with an empty profile-level value, so the profile's include
        /// line gets no value attribute.
        /// </summary>
        private void AppendParam(StringBuilder sb, string name, string desc, string id, string value,  Dictionary<string, string> profileIds)
        {
            AppendParam(sb, name, desc, id, value, "", profileIds);
        }

        /// <summary>
        /// Registers an id at two levels. It enters this profile's map only on its first use in
        /// that profile, keeping the first profile-level value. Its XML element goes into sb only
        /// on its first use in the whole BuildXml call, with that first call's value as
        /// defaultvalue. Example: single run writes ioso::mode with default "single_run"; the DOE
        /// profile's later call adds ioso::mode =&gt; "doe" to its own map but writes no second
        /// element.
        /// </summary>
        private void AppendParam(StringBuilder sb,  string name, string desc, string id, string value, string profile_level_value, Dictionary<string, string> profileIds, bool is_info=false)
        {
            if (!profileIds.Keys.Contains(id)) { profileIds.Add(id, profile_level_value); }
            if (_globalRegisteredIds.Contains(id)) return;

            // is_info adds the attribute info="true"; otherwise nothing is added to the element.
            string hidden = is_info ? "info=\"true\"" : "";
            sb.AppendLine("\t\t<parameter name=\"" + name + "\" desc=\"" + desc + "\" id=\"" + id + "\" defaultvalue=\"" + value + "\" " + hidden + " /> ");
            _globalRegisteredIds.Add(id);
        }

        /// <summary>
        /// Follows the same once-per-profile and once-per-call rules as AppendParam. Files always
        /// get an empty profile value, and fileName goes into the name attribute.
        /// </summary>
        private void AppendFile(StringBuilder sb, string desc, string id, string fileName, Dictionary<string, string> profileIds)
        {
            if (!profileIds.Keys.Contains(id)) { profileIds.Add(id, ""); }
            if (_globalRegisteredIds.Contains(id)) return;

            sb.AppendLine("\t\t<file name=\"" + fileName + "\" desc=\"" + desc + "\" id=\"" + id + "\" />");
            _globalRegisteredIds.Add(id);
        }

        /// <summary>
        /// Entry for choosing a profile: Name is for display, id_profil equals the profile id
        /// BuildXml writes, and id_ioso is the task ID.
        /// </summary>
        public class ProfilesSimpleDesc
        {
            public string Name;
            public string id_profil;
            public uint id_ioso;

            public override string ToString()
            {
                return this.Name;
            }
        }

        /// <summary>
        /// Lists profiles in the same order and with the same ids as BuildXml: the single-run entry
        /// first, then DOE studies, then optimization tasks.
        /// </summary>
        public static List<ProfilesSimpleDesc> GetProfilesList(nmProjInfoCls proj_info)
        {
            var result = new List<ProfilesSimpleDesc>();
            // The single-run entry has no task of its own. It takes 4294967293 as its id_ioso, one
            // of the two IDs the loop below skips.
            result.Add( new ProfilesSimpleDesc() { Name = "Единичный расчет", id_profil = "prf_sс", id_ioso = 4294967293 });
            foreach (nmParametricTask psTask in proj_info.ParamStudioTasks)
            {
                // This skip matches the one in BuildXml, so every listed DOE entry has a profile
                // in the generated XML.
                if (psTask.ID == 4294967293u || psTask.ID == 4294967292u) continue;
                result.Add( new ProfilesSimpleDesc() { Name= "DOE: " + psTask.Name, id_profil = $"prf_doe_{psTask.ID}", id_ioso = psTask.ID });
            }
            foreach (nmTaskInfo optTask in proj_info.Tasks)
            {
                result.Add(new ProfilesSimpleDesc() { Name = "Оптимизация: " + optTask.Name, id_profil = $"prf_task_{optTask.ID}", id_ioso = optTask.ID });
            }
            return result;
        }

        public string BuildXml(nmProjInfoCls proj_info, string desc_template)
        {

            // Resets per call, so ids written by an earlier call aren't treated as already
            // present.
            _globalRegisteredIds.Clear();
            var inputParams = new StringBuilder();
            var outputFiles = new StringBuilder();
            var profilesSection = new StringBuilder();

            // The two lists differ only in which GetParams flag is set. They feed only the
            // single-run block.
            var file_params_all_in = nmProjInfoHelper.GetParams(proj_info, true, false, false, false, null, false);
            var file_params_all_out = nmProjInfoHelper.GetParams(proj_info, false, false, true, false, null, false);

            // => добавляем задачку single-run
            {
                //--базовый набор параметров IOSO-DataExchange
                var profileIds = new Dictionary<string, string>();
                // Single run is processed first, so this call writes the shared ioso::mode element
                // and "single_run" becomes its defaultvalue. Later profiles only add their own
                // include value.
                AppendParam(inputParams, "Режим работы IOSO", "", "ioso::mode", "single_run", "", profileIds, is_info: true);
                foreach (nmFileParamInfo param in file_params_all_in)
                {
                    AppendParam(inputParams, param.Name, param.Description, proj_info.GetStringID(param), nmShared.nmConverter.DefaultToStringValue(param.defaultValue),profileIds);
                }
                foreach (nmFileParamInfo param in file_params_all_out)
                {
                    // Output file parameters become parameter elements in the outputs section, not
                    // file elements.
                    AppendParam(outputFiles, param.Name, param.Description, proj_info.GetStringID(param), nmShared.nmConverter.DefaultToStringValue(param.defaultValue), profileIds);
                }

                //--специфическая информация профиля
                profilesSection.AppendLine("\t\t<profile id=\"prf_sс\" name=\"Single run\" desc=\"Single computational calculation.\">");
                // Single-run include lines never carry a value attribute, since every value
                // recorded in this block is empty.
                foreach (var kv in profileIds) { profilesSection.AppendLine($"\t\t\t<include target_id=\"{kv.Key}\" />"); }
                profilesSection.AppendLine($"\t\t</profile>");
            }

            // => добавляем задачки параметрических исследований
            foreach (nmParametricTask ps_task in proj_info.ParamStudioTasks)
            {
                // Skips the same two IDs as GetProfilesList. The inner block only scopes
                // profileIds to one study.
                if (ps_task.ID == 4294967293u || ps_task.ID == 4294967292u) continue;
                {
                    var profileIds = new Dictionary<string, string>();
                    
                    AppendParam(inputParams, "Режим работы IOSO", "", "ioso::mode", "", "doe", profileIds, is_info: true);
                    // The default is empty. The profile value is the protocol's point count, so a
                    // 50-point plan gives value="50" in this profile's include line.
                    AppendParam(inputParams, "Параметрия: Всего точек в плане эксперимента", "", "doe::total_count", "", ps_task.ParamStudioProtocol.Count.ToString(), profileIds, is_info: false);

                    AppendParam(outputFiles, "Параметрия: Количество рассчитанных точек", "", "doe::calculated_count", "", proj_info.GetParametricStudioCalculatedProtocolPointCount(ps_task.ParamStudioProtocol).ToString(), profileIds, is_info: false);
                    // Every DOE profile refers to the same id and file name, so the file element
                    // is written once and each profile includes it.
                    AppendFile(outputFiles, "Бинарный протокол DOE", "doe::protocol_file", "doe_protocol.bin", profileIds);

                    
                    profilesSection.AppendLine($"\t\t<profile id=\"prf_doe_{ps_task.ID}\" name=\"{ps_task.Name}\" desc=\"Parametric study (DOE).\">");
                    // Empty values are left out, so ids recorded with "", such as the protocol
                    // file, get an include with no value.
                    foreach (var kv in profileIds) { profilesSection.AppendLine($"\t\t\t<include target_id=\"{kv.Key}\"" + (string.IsNullOrEmpty(kv.Value)?"":$" value=\"{kv.Value}\"") + $"/>"); }
                    profilesSection.AppendLine($"\t\t</profile>");
                }
            }

            // => добавляем задачки оптимизации
            foreach (nmTaskInfo optTask in proj_info.Tasks)
            {
                {
                    var profileIds = new Dictionary<string, string>();

                    // Every optimization profile shares these ids. The first profile to use them
                    // writes the elements, and each later task only adds its own values.
                    AppendParam(inputParams, "Режим работы IOSO", "", "ioso::mode", "", "optimization", profileIds, is_info: true);
                    // The keys max_time and max_iter, along with the ::min, ::max, ::bound_min and
                    // ::bound_max keys below, are the ones SetupTaskInputParams reads back, so
                    // their spelling must stay the same in both places.
                    AppendParam(inputParams, "Время решения", "Максимальное время решения задачи", "optim::max_time", "", $"{optTask.ExecLimit.AsTimeSpan}", profileIds, is_info: false);
                    AppendParam(inputParams, "Итераций макс", "Максимальное количество итераций", "optim::max_iter", "", $"{optTask.ExecLimit.Iterations}", profileIds, is_info: false);

                    AppendParam(outputFiles, "Итераций всего(инф)", "Рассчитанное количество итераций", "optim::cur_iter", "", $"{optTask.iEndedIter}", profileIds, is_info: false);
                    AppendParam(inputParams, "Точность решения(инф)", "Точность решения задачи", "optim::solution_accuracy", "", $"{optTask.AccuracyOfSolution}", profileIds, is_info: true);
                    AppendParam(inputParams, "Точность ограничений(инф)", "Точность соблюдения ограничений", "optim::constraint_accuracy", "", $"{optTask.AccuracyOfConstraintsObjective}", profileIds, is_info: true);

                    
                    foreach (nmInTaskParamInfo inParam in optTask.InParams)
                    {
                        var origInParam = proj_info.IdToFileParam(inParam.RefID);
                        var param_name = origInParam.Name;
                        var param_id = proj_info.GetStringID(inParam);
                        // Newlines in the description become spaces so it stays on a single line
                        // inside the attribute.
                        var param_desc = nmTaskInfo.GetParamDesc(proj_info, origInParam.ID, 64).Replace('\n',' ');
                        var param_default = nmShared.nmConverter.DefaultToStringValue(origInParam.defaultValue);

                        // Variable parameters expose their search range as two inputs. Other
                        // parameters expose their formula text, marked info when isFormula accepts
                        // it and left without the info flag otherwise.
                        if (inParam.Type == nmInTaskParamType.VariableParam)
                        {
                            AppendParam(inputParams, param_name + ": Минимум поиска", "", param_id + "::min", "", $"{inParam.LimitBottom}", profileIds, is_info: false);
                            AppendParam(inputParams, param_name + ": Максимум поиска", "", param_id + "::max", "", $"{inParam.LimitTop}", profileIds, is_info: false);
                        }
                        else
                        {
                            if (proj_info.isFormula(inParam.Formula))
                            {
                                AppendParam(inputParams, param_name + ": Формула", param_desc, param_id, "", inParam.Formula, profileIds, is_info: true);
                            }
                            else
                            {
                                AppendParam(inputParams, param_name, param_desc, param_id, "", inParam.Formula, profileIds, is_info: false);
                            }

                        }
                        // Single-criterion tasks get a "::opt" output for each parameter,
                        // defaulting to the file parameter's default value. Multi-criteria tasks
                        // get none of these.
                        if (!optTask.IsMultiCriterTask())
                        {
                            AppendParam(outputFiles, param_name, param_desc, param_id + "::opt", param_default, "", profileIds, is_info: false);
                        }
                    }
                    
                    foreach (nmOutTaskParamInfo outParam in optTask.OutParams)
                    {
                        var origOutParam = proj_info.IdToFileParam(outParam.RefID);
                        var param_name = origOutParam.Name;
                        var param_id = proj_info.GetStringID(outParam);
                        var param_desc = nmTaskInfo.GetParamDesc(proj_info, origOutParam.ID, 64).Replace('\n', ' ');
                        var param_default = nmShared.nmConverter.DefaultToStringValue(origOutParam.defaultValue);

                        if (!optTask.IsMultiCriterTask())
                        {
                            AppendParam(outputFiles, param_name, param_desc, param_id+"::opt", param_default, "", profileIds, is_info: false);
                        }
                        
                        // Bound inputs appear only for the sides the limit type enables, with the
                        // task's current limit as the profile value.
                        if (outParam.LimitType != nmOutTaskParamLimitType.NoneLimits)
                        {
                            if (outParam.LimitType == nmOutTaskParamLimitType.MinLimited || outParam.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                            {
                                AppendParam(inputParams, param_name + ": Мин предел", "Нижнее ограничение выходного параметра", param_id + "::bound_min", "", $"{outParam.LimitBottom}", profileIds, is_info: false);
                            }
                            if (outParam.LimitType == nmOutTaskParamLimitType.MaxLimited || outParam.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                            {
                                AppendParam(inputParams, param_name + ": Макс предел", "Верхнее ограничение выходного параметра", param_id + "::bound_max", "", $"{outParam.LimitTop}", profileIds, is_info: false);
                            }
                        }

                        // The goal entry uses the enum name of the parameter's Type as its profile
                        // value.
                        if (outParam.Type != nmOutTaskParamType.NoType)
                        {
                            AppendParam(inputParams, param_name + ": Критерий", "Критерий оптимизации", param_id + "::goal", "", outParam.Type.ToString(), profileIds, is_info: true);
                        }

                    }

                    //---задаём файл выходного протокола алгоритма-оптимизатора в зазисимости от мульти\однокритериального типа
                    AppendFile(outputFiles, "Протокол истории оптимизации", "task::history_file", "task_history.bin", profileIds);
                    // Every optimization profile gets the history file; multi-criteria tasks also
                    // get the pareto file.
                    if (optTask.IsMultiCriterTask())
                    {
                        AppendFile(outputFiles, "Протокол фронта Парето", "task::pareto_file", "pareto_history.bin", profileIds);
                    }

                    //---задаём тип профиля
                    var desc_type = optTask.IsMultiCriterTask() ? "Многокритериальный поиск (Парето)." : "Однокритериальный поиск.";
                    //---задаём специфическую информацию профиля
                    var desc = "Решение задачи оптимизации при помощи алгоритма IOSO. " + desc_type + (string.IsNullOrEmpty(optTask.Description) ? "" : optTask.Description);
                    // The profile description is a fixed sentence plus the single- or
                    // multi-criteria phrase, with the task's own description appended when it
                    // isn't empty.
                    profilesSection.AppendLine($"\t\t<profile id=\"prf_task_{optTask.ID}\" name=\"{optTask.Name}\" desc=\"{desc}\">");
                    foreach (var kv in profileIds) { profilesSection.AppendLine($"\t\t\t<include target_id=\"{kv.Key}\"" + (string.IsNullOrEmpty(kv.Value) ? "" : $" value=\"{kv.Value}\"") + $"/>"); }
                    profilesSection.AppendLine($"\t\t</profile>");
                }
            }

            var profiles = new StringBuilder();
            profiles.AppendLine("\t<profiles marker=\"{2}\">");
            profiles.Append(profilesSection);
            profiles.AppendLine($"\t</profiles>");


            // Replace swaps every occurrence, so a marker used twice in the template gets the
            // section twice. A template lacking a marker simply has no place for that section.
            desc_template = desc_template.Replace(MARKER_INPUTS, inputParams.ToString());
            desc_template = desc_template.Replace(MARKER_OUTPUTS, outputFiles.ToString());
            desc_template = desc_template.Replace(MARKER_PROFILES, profiles.ToString());
            desc_template = desc_template.Replace(MARKER_INPUTS, inputParams.ToString());
            return desc_template;
        }
    }
}
