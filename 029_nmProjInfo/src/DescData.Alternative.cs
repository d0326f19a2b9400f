/*
 * Reads an XML project descriptor into a DescData object, then builds the external tools' command
 * lines and a WinForms tree of parameters from it. Load and the public Parse overloads check that
 * the root element is project and read its attributes. They then hand the root to the private
 * recursive Parse, which fills the software and tool settings, the file lists, the parameter
 * dictionary and the tree nodes, and sends properties sections to ParseProperties, which writes
 * each property as one '#'-joined line. The data type given to files and parameters lives in a
 * static field that inputs, outputs, report and properties elements set, so element order decides
 * each entry's type. DescParameter and DescFile hold the parsed entries as plain fields.
 */
using lornetroProject;
using nmShared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace nmProjInfo
{
    /// <summary>
    /// Instances are filled by Load or the static Parse overloads; a DescData made with new has
    /// empty collections and null strings until one of them runs.
    /// </summary>
    public class DescData
    {
        #region свойства данных описания проекта
        /// <summary>
        /// файл описателя проекта
        /// </summary>
        public string path_base_desc;
        /// <summary>
        /// имя проекта
        /// </summary>
        public string ProjectName;
        /// <summary>
        /// описание проекта
        /// </summary>
        public string ProjectDesc;
        /// <summary>
        /// имя файла проекта 
        /// (файл может быть любого типа: csv, json, mtw, mtwx) или специализированный формат
        /// </summary>
        public string ProjectFile;
        /// <summary>
        /// маркер вхождения имени файла проекта в параметры командной строки для ПО
        /// </summary>
        public string project_marker;
        /// <summary>
        /// файл для открытия проекта
        /// </summary>
        public string Project_File_Open_Help;

        /// <summary>
        /// имя ПО
        /// </summary>
        public string SoftName;
        /// <summary>
        /// описание ПО
        /// </summary>
        public string SoftDesc;
        /// <summary>
        /// версия ПО
        /// </summary>
        public string SoftVersion;
        /// <summary>
        /// GUID идентификатор ПО
        /// </summary>
        public Guid SoftID;
        /// <summary>
        /// путь к icon файлу
        /// </summary>
        public string SoftIco;
        /// <summary>
        /// путь к файлу с логами расчета
        /// </summary>
        public string SoftLogs;
        /// <summary>
        /// тип ПО
        /// </summary>
        public string SoftType;
        /// <summary>
        /// тип интерфейса
        /// null - нативный
        /// web -  HTML (в разработке)
        /// </summary>
        public string UiMode;
        /// <summary>
        /// Входные параметры
        /// </summary>
        public bool install_integrator; // опциональный тег
        public string install_arg;      // опциональный атрибтут
        public string install_prj_format; // опциональный атрибтут
        /// <summary>
        /// Read with bool.Parse, so any non-empty value other than true or false (in any letter
        /// case) makes loading throw a FormatException.
        /// </summary>
        public bool only_gen_desc;      // опциональный атрибтут, если установлен, генерируем .desc файл из исполняемого файла и все
        public bool desc_full_name;      // опциональный атрибтут, полное имя DESC файла (с расширением desc)
        // пре постобработка
        public string path_prepost_run; //  обязательный тег prepostprocessor
        public string prepost_arg;      // опциональный атрибтут
        // запуск ПО
        public string path_solver_run;  // обязательный тег solver
        public string solver_arg;       // опциональный атрибтут
        /// <summary>
        /// Parsed with Boolean.Parse when the attribute is non-empty, so text such as "yes" throws
        /// instead of being ignored.
        /// </summary>
        public bool solver_as_service;       // опциональный атрибтут
        // очистка
        public string path_cleaner_run; //  опциональный тег cleaner
        public string cleaner_arg;      // опциональный атрибтут
        // данные проекта
        public bool is_task_condition_found; // признак условий достижения цели
        /// <summary>
        /// Full path: the root's input attribute, or else the project file's name with ".in",
        /// combined with the descriptor's folder. For example, file="model.mtw" with no input
        /// attribute and a descriptor in folder D gives D\model.in.
        /// </summary>
        public string input_file_name;   // имя входного файла по умолчанию

        /// <summary>
        /// Built like input_file_name but with the output attribute or ".out", so the same example
        /// gives D\model.out.
        /// </summary>
        public string output_file_name;   // имя выходного файла по умолчанию

        /// <summary>
        /// ProjectFile combined with the descriptor's folder; if ProjectFile is already an absolute
        /// path, Path.Combine returns it unchanged.
        /// </summary>
        public string path_full_to_project_file;
        #endregion

        /// <summary>
        /// Element names matched by the parsers; FILE_TAG is also the name of the root attribute
        /// that holds the project file.
        /// </summary>
        private const string PROJECT_TAG = "project";
        private const string SOFTWARE_TAG = "software";
        private const string PREPOST_TAG = "prepostprocessor";
        private const string SOLVER_TAG = "solver";
        private const string CLEANER_TAG = "cleaner";
        private const string PROPERTIES_TAG = "properties";
        private const string PROPERTY_GROUP_TAG = "property_group";
        private const string PROPERTY_TAG = "property";
        private const string DATA_TAG = "data";
        private const string INPUTS_TAG = "inputs";
        private const string OUTPUTS_TAG = "outputs";
        private const string FOLDER_TAG = "folder";
        private const string PARAMETER_TAG = "parameter";
        private const string FILE_TAG = "file";
        private const string REPORT_TAG = "report";
        private const string INSTALLATION_TAG = "installation";
        private const string INIT_DESC_TAG = "init_desc";

        /// <summary>
        /// Значения свойств для скриптов запуска ПО.
        /// </summary>
        public string properties_desc
        {
            // Rebuilt from the builder on every read, one line per property element in document
            // order, including properties inside nested groups.
            get { return sb_properties_desc.ToString(); }
        }

        /// <summary>
        /// Appended to only by ParseProperties, so it stays empty when the descriptor has no
        /// properties section.
        /// </summary>
        private StringBuilder sb_properties_desc = new StringBuilder();
        /// <summary>
        /// Maps a property id to the marker text that GetCMDLineArguments replaces with that
        /// property's value; Add throws ArgumentException if two properties with markers share an
        /// id.
        /// </summary>
        private Dictionary<string, string> _property_markers = new Dictionary<string, string>();
        /// <summary>
        /// Ids of properties marked solver_arg="true", kept in document order; GetCMDLineArguments
        /// appends each as " /id=value".
        /// </summary>
        private List<string> _property_solver_arg = new List<string>();

        /// <summary>
        /// Дерево параметров
        /// </summary>
        private TreeNode ParamsTreeRoot = new TreeNode();
        /// <summary>
        /// Display names of every parameter in document order; duplicate names are kept.
        /// </summary>
        public List<string> params_names = new List<string>();

        /// <summary>
        /// Keyed by the id exactly as written in the XML; a second parameter with the same id makes
        /// Add throw and aborts loading.
        /// </summary>
        public Dictionary<string, DescParameter> _params_desc = new Dictionary<string, DescParameter>();

        /// <summary>
        /// The file lists are filled by file elements according to the data type current when each
        /// file element is met.
        /// </summary>
        private List<DescFile> _input_files = new List<DescFile>();
        private List<DescFile> _output_files = new List<DescFile>();
        private List<DescFile> _report_files = new List<DescFile>();

        /// <summary>
        /// Shared gray used for every folder and group header node.
        /// </summary>
        private static Color _clrFolder = Color.FromArgb(89, 89, 89);
        /// <summary>
        /// Static, so every DescData instance and every parse call shares it, and it is not reset
        /// when a new parse starts. It keeps the last value set by an inputs, outputs, report or
        /// properties element, including one from an earlier load, until another such element
        /// changes it.
        /// </summary>
        private static object_type _current_data_type = object_type.unknown;


        /// <summary>
        /// get DescParameter object by id - this object has DataTypes default = double
        /// </summary>
        public DescParameter GetParameterByID(string id)
        {
            // The lookup id is trimmed but the stored keys are not, so a parameter whose XML id
            // has spaces around it cannot be found here; a null id throws from Trim.
            DescParameter param;
            if (!_params_desc.TryGetValue(id.Trim(), out param)) return null;
            return param;
        }

        /// <summary>
        /// These getters return the internal lists themselves, so changes a caller makes to them
        /// change this descriptor.
        /// </summary>
        public List<DescFile> GetInputFiles(bool bOnlyRequired = false) { return _input_files; }
        public List<DescFile> GetOutputFiles(bool bOnlyRequired = false) { return _output_files; }
        public List<DescFile> GetReportFiles(bool bOnlyRequired = false) { return _report_files; }
        public DescFile GetPreview()
        {
            // Only report files are searched; the first one with preview="true" wins, and null
            // means none was marked.
            foreach (DescFile fi in _report_files)
            {
                if (fi.is_preview) return fi;
            }
            return null;
        }

        /// <summary>
        /// get param tree on arbitrary controls 
        /// </summary>
        public TreeNode[] GetTreeNodes()
        {
            // Copies the top-level node references into a new array; the nodes themselves are the
            // same objects held under ParamsTreeRoot.
            var nodes = new TreeNode[ParamsTreeRoot.Nodes.Count];
            ParamsTreeRoot.Nodes.CopyTo(nodes, 0);
            return nodes;
        }
        /// <summary>
        /// get tree node are not containt tags
        /// </summary>
        public TreeNode[] GetTreeNodesDefaultFlat(TreeView tree)
        {
            // Builds two bold header nodes and fills each with parameter nodes of one type,
            // gathered from any depth, so the folder level is dropped; the parameter nodes added
            // are the parsed objects, not copies.
            TreeNode nInput = new TreeNode("Входные параметры");
            nInput.ForeColor = _clrFolder;
            // Uses the tree's font as the base for the bold header, so tree must not be null.
            nInput.NodeFont = new Font(tree.Font, System.Drawing.FontStyle.Bold);
            var input_nodes = GetParams(ParamsTreeRoot.Nodes, object_type.input);
            nInput.Nodes.AddRange(input_nodes.ToArray());

            TreeNode nOutput = new TreeNode("Выходные параметры");
            nOutput.ForeColor = _clrFolder;
            nOutput.NodeFont = new Font(tree.Font, System.Drawing.FontStyle.Bold);
            
            var output_nodes = GetParams(ParamsTreeRoot.Nodes, object_type.output);
            nOutput.Nodes.AddRange(output_nodes.ToArray());

            return new TreeNode[] { nInput, nOutput };
        }

        /// <summary>
        /// Walks depth-first in document order and collects parameter nodes whose type matches;
        /// folders are descended into but never returned.
        /// </summary>
        private List<TreeNode> GetParams(TreeNodeCollection nodes, object_type o_type)
        {
            List<TreeNode> n = new List<TreeNode>();
            foreach (TreeNode node in nodes)
            {
                // A node without a Tag but with children is a folder made by Parse; a folder with
                // no children contributes nothing.
                if (node.Tag == null && node.Nodes.Count > 0)
                {
                    var list = GetParams(node.Nodes, o_type);
                    if (list.Count > 0) n.AddRange(list);
                }

                if(node.Tag != null && node.Tag is DescParameter)
                {
                    // A parameter of report or unknown type matches neither input nor output, so
                    // it appears in neither flat group.
                    if ((node.Tag as DescParameter).type == o_type) n.Add(node);
                }
            }
            return n;
        }

        /// <summary>
        /// !!!! Очень хорошо продуманная процедура - ни в коем случае не изменять !!!!
        /// </summary>
        private static void Parse(XElement parentElem, TreeNodeCollection this_level_nodes, ref DescData desc_data)
        {
            // Each element is compared with every tag name in turn; because the names are
            // distinct, at most one branch runs. Elements with other names are skipped together
            // with all their children.
            foreach (XElement element in parentElem.Elements())
            {
                #region Общие теги
                if (element.Name == SOFTWARE_TAG)
                {
                    // name, desc, version and guid are required: if any is missing, reading .Value
                    // throws a NullReferenceException.
                    desc_data.SoftName = element.Attribute("name").Value;
                    desc_data.SoftDesc = element.Attribute("desc").Value;
                    desc_data.SoftVersion = element.Attribute("version").Value;
                    // TryParse writes straight into SoftID; an empty or malformed guid stops
                    // loading with an exception.
                    if( !Guid.TryParse(element.Attribute("guid").Value, out desc_data.SoftID))
                        throw new System.Exception("Guid идентификатор ПО не задан или не определен корректно");
                    
                    // Optional attributes overwrite a field only when they are present and
                    // non-empty, so an empty value leaves the field null.
                    if (element.Attribute("open_hlp") != null && !string.IsNullOrEmpty(element.Attribute("open_hlp").Value))
                        desc_data.Project_File_Open_Help = element.Attribute("open_hlp").Value;
                    if (element.Attribute("sw_type") != null && !string.IsNullOrEmpty(element.Attribute("sw_type").Value))
                        desc_data.SoftType = element.Attribute("sw_type").Value;
                    if (element.Attribute("logs") != null && !string.IsNullOrEmpty(element.Attribute("logs").Value))
                        desc_data.SoftLogs = element.Attribute("logs").Value;
                    if (element.Attribute("ico") != null && !string.IsNullOrEmpty(element.Attribute("ico").Value))
                        desc_data.SoftIco = element.Attribute("ico").Value;
                    if (element.Attribute("ui_mode") != null && !string.IsNullOrEmpty(element.Attribute("ui_mode").Value))
                        desc_data.UiMode = element.Attribute("ui_mode").Value;
                }
                if (element.Name == PREPOST_TAG)
                {
                    desc_data.path_prepost_run = element.Attribute("run_path").Value;
                    if (element.Attribute("arg") != null && !string.IsNullOrEmpty(element.Attribute("arg").Value))
                        desc_data.prepost_arg = element.Attribute("arg").Value;
                }
                if (element.Name == SOLVER_TAG)
                {
                    desc_data.path_solver_run = element.Attribute("run_path").Value;
                    if (element.Attribute("as_service_mode") != null && !string.IsNullOrEmpty(element.Attribute("as_service_mode").Value))
                        desc_data.solver_as_service = Boolean.Parse(element.Attribute("as_service_mode").Value);
                    if (element.Attribute("arg") != null && !string.IsNullOrEmpty(element.Attribute("arg").Value))
                        desc_data.solver_arg = element.Attribute("arg").Value;
                }
                if (element.Name == INSTALLATION_TAG)
                {
                    // The mere presence of an installation element turns the integrator install
                    // on, even when it has no attributes.
                    desc_data.install_integrator = true;
                    if (element.Attribute("arg") != null && !string.IsNullOrEmpty(element.Attribute("arg").Value))
                        desc_data.install_arg = element.Attribute("arg").Value;
                    if (element.Attribute("prj_format") != null && !string.IsNullOrEmpty(element.Attribute("prj_format").Value))
                        desc_data.install_prj_format = element.Attribute("prj_format").Value;
                    if (element.Attribute("only_gen_desc") != null && !string.IsNullOrEmpty(element.Attribute("only_gen_desc").Value))
                        desc_data.only_gen_desc = bool.Parse(element.Attribute("only_gen_desc").Value);
                    if (element.Attribute("desc_full_name") != null && !string.IsNullOrEmpty(element.Attribute("desc_full_name").Value))
                        desc_data.desc_full_name = bool.Parse(element.Attribute("desc_full_name").Value);
                }
                if (element.Name == CLEANER_TAG)
                {
                    desc_data.path_cleaner_run = element.Attribute("run_path").Value;
                    if (element.Attribute("arg") != null && !string.IsNullOrEmpty(element.Attribute("arg").Value))
                        desc_data.cleaner_arg = element.Attribute("arg").Value;
                }
                #endregion

                if (element.Name == DATA_TAG)
                {
                    // A data element is transparent: its children are parsed at the same tree
                    // level, and the current data type is not changed.
                    Parse(element, this_level_nodes, ref desc_data);
                }
                if (element.Name == INPUTS_TAG)
                {
                    _current_data_type = object_type.input;
                    Parse(element, this_level_nodes, ref desc_data);
                }
                if (element.Name == PROPERTIES_TAG)
                {
                    // Besides the property lines, this also sets the type to input for the file
                    // and parameter elements that follow; ParseProperties starts with an empty
                    // group name and adds no tree nodes.
                    _current_data_type = object_type.input;
                    ParseProperties(element, "", ref desc_data);
                }
                if (element.Name == OUTPUTS_TAG)
                {
                    _current_data_type = object_type.output;
                    Parse(element, this_level_nodes, ref desc_data);
                }
                if (element.Name == FOLDER_TAG)
                {
                    // The folder name is required; an optional desc is appended after ": ", so
                    // name="Geom" with desc="sizes" gives a node titled "Geom: sizes".
                    string fName = element.Attribute("name").Value;
                    string fDesc = element.Attribute("desc") != null ? ": " + element.Attribute("desc").Value : "";
                    var f = this_level_nodes.Add(fName + fDesc);
                    f.ForeColor = _clrFolder;
                    // A freshly added node has a null NodeFont, so Control.DefaultFont is usually
                    // the base for the bold style.
                    f.NodeFont = new System.Drawing.Font(f.NodeFont ?? Control.DefaultFont, System.Drawing.FontStyle.Bold);
                    Parse(element, f.Nodes, ref desc_data);
                }
                if (element.Name == FILE_TAG)
                {
                    DescFile fi = new DescFile();
                    // name and id are required; unlike parameters, desc is stored with its ": "
                    // prefix already added.
                    fi.name = element.Attribute("name").Value;
                    fi.desc = element.Attribute("desc") != null ? ": " + element.Attribute("desc").Value : "";
                    fi.id = element.Attribute("id").Value;
                    // The type is taken once, from the shared current type, when the file element
                    // is read.
                    fi.type = _current_data_type;

                    // TryParse leaves the flag false for unrecognised text instead of throwing.
                    if (element.Attribute("binary") != null && !string.IsNullOrEmpty(element.Attribute("binary").Value))
                        Boolean.TryParse(element.Attribute("binary").Value, out fi.is_binary);
                    else fi.is_binary = false;
                    if (element.Attribute("property_link_id") != null && !string.IsNullOrEmpty(element.Attribute("property_link_id").Value))
                        fi.property_link_id = element.Attribute("property_link_id").Value;
                    if (element.Attribute("preview") != null && !string.IsNullOrEmpty(element.Attribute("preview").Value))
                        Boolean.TryParse(element.Attribute("preview").Value, out fi.is_preview);
                    else fi.is_preview = false;

                    // A file whose type is unknown is added to none of the three lists.
                    if (fi.type == object_type.input) desc_data._input_files.Add(fi);
                    if (fi.type == object_type.output) desc_data._output_files.Add(fi);
                    if (fi.type == object_type.report) desc_data._report_files.Add(fi);
                }
                if (element.Name == REPORT_TAG)
                {
                    // Files inside report go to the report list; parameters inside it get the
                    // report type.
                    _current_data_type = object_type.report;
                    Parse(element, this_level_nodes, ref desc_data);
                }
                if (element.Name == PARAMETER_TAG)
                {
                    // name, id and defaultvalue are required attributes; desc may be missing and
                    // then becomes an empty string.
                    DescParameter p = new DescParameter();
                    p.name = element.Attribute("name").Value;
                    desc_data.params_names.Add(p.name);
                    p.desc = element.Attribute("desc") != null ? element.Attribute("desc").Value : "";
                    p.id = element.Attribute("id").Value;
                    p.default_value = element.Attribute("defaultvalue").Value;
                    // An empty default becomes "0", so the number parse below and the template
                    // always have a value.
                    if (string.IsNullOrEmpty(p.default_value)) p.default_value = "0";
                    p.type = _current_data_type;
                    // For example, id="L" with defaultvalue="2.5" gives the template "L=2.5".
                    p.template = p.id + "=" + p.default_value;

                    if (element.Attribute("min") != null && !string.IsNullOrEmpty(element.Attribute("min").Value))
                    {
                        p.min_bound = element.Attribute("min").Value;
                        desc_data.is_task_condition_found = true;
                    }
                    if (element.Attribute("max") != null && !string.IsNullOrEmpty(element.Attribute("max").Value))
                    {
                        p.max_bound = element.Attribute("max").Value;
                        desc_data.is_task_condition_found = true;
                    }
                    if (element.Attribute("objective") != null && !string.IsNullOrEmpty(element.Attribute("objective").Value))
                    {
                        p.objective_type = element.Attribute("objective").Value;
                        desc_data.is_task_condition_found = true;
                    }

                    // The value is read in invariant format, as the "id=value" template writes it,
                    // so "1.5" reads the same under a comma-decimal locale.
                    var f = this_level_nodes.Add(p.name + " = " + nmFormatHelper.GetFormatedValue(Double.Parse(p.default_value, NumberStyles.Float, CultureInfo.InvariantCulture), ""));
                    f.ToolTipText = p.desc;
                    // Inputs are drawn green; every other type (output, report, unknown) is drawn
                    // blue.
                    f.ForeColor = p.type == object_type.input ? Color.FromArgb(55, 86, 35) : Color.FromArgb(30, 78, 121);
                    // The Tag is what lets GetParams tell parameter nodes apart from folder nodes.
                    f.Tag = p;
                    desc_data._params_desc.Add(p.id, p);
                }
            }
        }

        /// <summary>
        /// Walks a properties section recursively. Each property_group passes its own name down, so
        /// a nested group's name replaces the outer one rather than being joined to it. Each
        /// property becomes one '#'-joined line in sb_properties_desc.
        /// </summary>
        private static void ParseProperties(XElement parentElem, string group_name, ref DescData desc_data)
        {
            foreach (XElement element in parentElem.Elements())
            {
                if (element.Name == PROPERTY_GROUP_TAG)
                {
                    string gName = element.Attribute("name").Value;
                    ParseProperties(element, gName, ref desc_data);
                }

                if (element.Name == PROPERTY_TAG)
                {
                    // The eight slots are addressed through the prop_component indices; slots
                    // never assigned, such as the description when desc is absent, stay null, and
                    // string.Join writes them as empty fields.
                    string[] pi = new string[8];
                    pi[prop_component.group] = group_name;
                    pi[prop_component.id] = element.Attribute("id").Value;
                    pi[prop_component.name] = element.Attribute("name").Value;
                    pi[prop_component.type] = element.Attribute("type").Value;
                    // The format defaults to "-". If min or max is present it becomes "min;max"
                    // with "-" for a missing side (min="0" alone gives "0;-"), and a values
                    // attribute overrides both.
                    pi[prop_component.format] = "-";
                    XAttribute a_min = element.Attribute("min");
                    XAttribute a_max = element.Attribute("max");
                    XAttribute a_values = element.Attribute("values");
                    if (a_min != null || a_max != null)
                        pi[prop_component.format] = (a_min != null ? a_min.Value : "-") + ";" + (a_max != null ? a_max.Value : "-");
                    if (a_values != null)
                        pi[prop_component.format] = a_values.Value;
                    // defaultvalue is required here, even when it is empty.
                    pi[prop_component.default_value] = element.Attribute("defaultvalue").Value;
                    XAttribute a_desc = element.Attribute("desc");
                    if (a_desc != null && !string.IsNullOrEmpty(a_desc.Value))
                        pi[prop_component.description] = a_desc.Value;
                    XAttribute a_value = element.Attribute("displayvalue");
                    // The tag slot holds displayvalue when it is set, otherwise "-".
                    if (a_value != null && !string.IsNullOrEmpty(a_value.Value)) pi[prop_component.tag] = a_value.Value;
                    else pi[prop_component.tag] = "-";

                    if (element.Attribute("marker") != null && !string.IsNullOrEmpty(element.Attribute("marker").Value))
                        desc_data._property_markers.Add(pi[prop_component.id], element.Attribute("marker").Value);
                    bool bSolverArg = false;
                    // A property is added only when solver_arg parses to true; false or
                    // unrecognised text adds nothing and does not throw.
                    if (element.Attribute("solver_arg") != null && !string.IsNullOrEmpty(element.Attribute("solver_arg").Value)
                        && Boolean.TryParse(element.Attribute("solver_arg").Value, out bSolverArg))
                    {
                        if (bSolverArg) desc_data._property_solver_arg.Add(pi[prop_component.id]);
                    }

                    desc_data.sb_properties_desc.AppendLine(string.Join("#", pi));
                }
            }
        }

        /// <summary>
        /// Parses descriptor text that is already in memory; path_to_desc is used only to resolve
        /// relative file names, and malformed XML throws from XDocument.Parse.
        /// </summary>
        public static DescData Parse(string path_to_desc, string desc_string)
        {
            var desc_content = XDocument.Parse(desc_string);
            return Parse(path_to_desc, desc_content);
        }
        public static DescData Load(string path_to_desc)
        {
            // The file is read as UTF-8, and byte-order-mark and zero-width-space characters are
            // trimmed from both ends, so no invisible character comes before the XML declaration.
            var desc_content = XDocument.Parse(File.ReadAllText(path_to_desc, Encoding.UTF8).Trim(new char[] { '\uFEFF', '\u200B' }));
            return Parse(path_to_desc, desc_content);
        }
        public static DescData Parse(string path_to_desc, XDocument desc_content)
        {
            DescData desc_data = new DescData();
            desc_data.path_base_desc = path_to_desc;
            #region Основные теги
            // The root must be named project; name, desc and file are required root attributes.
            if (desc_content.Root.Name != PROJECT_TAG) throw new Exception("Desc file format error");
            desc_data.ProjectName = desc_content.Root.Attribute("name").Value;
            desc_data.ProjectDesc = desc_content.Root.Attribute("desc").Value;
            desc_data.ProjectFile = desc_content.Root.Attribute(FILE_TAG).Value;

            if (desc_content.Root.Attribute("marker") != null && !string.IsNullOrEmpty(desc_content.Root.Attribute("marker").Value))
                desc_data.project_marker = desc_content.Root.Attribute("marker").Value;

            // The default .in and .out names come from the project file's name without its folder
            // or extension.
            string input_file = Path.GetFileNameWithoutExtension(desc_data.ProjectFile) + ".in";
            string output_file = Path.GetFileNameWithoutExtension(desc_data.ProjectFile) + ".out";
            if (desc_content.Root.Attribute("input") != null && !string.IsNullOrEmpty(desc_content.Root.Attribute("input").Value))
                input_file = desc_content.Root.Attribute("input").Value;
            if (desc_content.Root.Attribute("output") != null && !string.IsNullOrEmpty(desc_content.Root.Attribute("output").Value))
                output_file = desc_content.Root.Attribute("output").Value;


            // Runs only after the root attributes are read, and fills ParamsTreeRoot and the
            // collections of this new instance.
            Parse(desc_content.Root, desc_data.ParamsTreeRoot.Nodes, ref desc_data);
            #endregion
            // All derived paths are resolved against the descriptor's folder. A bare file name
            // yields an empty folder, so the results stay relative, and a null path_to_desc
            // throws.
            var dir = Path.GetDirectoryName(desc_data.path_base_desc);
            desc_data.input_file_name = Path.Combine(dir, input_file);
            desc_data.output_file_name = Path.Combine(dir, output_file);
            desc_data.path_full_to_project_file = Path.Combine(dir, desc_data.ProjectFile);
            return desc_data;
        }
        /// <summary>
        /// Получение относительного пути к указанному файлу
        /// </summary>
        /// <param name="file_name">путь к файлу указанный в параметрах разработки</param>
        /// <returns>Полный путь к файлу</returns>
        public string GetRelativePRJFilePath(string file_name)
        {
            // Joins file_name to the descriptor's folder; an absolute file_name is returned as it
            // is.
            return Path.Combine(Path.GetDirectoryName(path_base_desc), file_name);
        }
        public Image GetICO()
        {
            // The icon path is tried first as given, relative to the process's current folder or
            // absolute, then relative to the descriptor's folder; null is returned if neither file
            // exists.
            if (string.IsNullOrEmpty(SoftIco)) return null;
            if (File.Exists(SoftIco)) return Image.FromFile(SoftIco);
            var f = Path.Combine(Path.GetDirectoryName(path_base_desc), SoftIco);
            if (File.Exists(f)) return Image.FromFile(f);
            return null;
        }
        /// <summary>
        /// свойства параметров ПО по умолчанию
        /// </summary>
        public string GetDefaultPropertyValues()
        {
            // Passes the serialized property lines to nmCAPIPropertiesDescriptor and returns its
            // output formatted with the "{0}={1}\n" pattern.
            var p = new nmCAPIPropertiesDescriptor();
            p.InitFromDesc(properties_desc);
            return p.GetProperties("{0}={1}\n");
        }
        /// <summary>
        /// Параметры командной строки для установки интегратором 
        /// (приоритет отдается параметрам указаным вручную)
        /// </summary>
        public string GetInstallCMDLineArguments(string integrator_project_file)
        {
            // Returns null when no install arg was given. Otherwise every occurrence of the marker
            // becomes the given file: with arg "-i %P" and marker "%P", the file x.prj gives "-i
            // x.prj".
            string arg = install_arg;
            // Every occurrence of the marker is replaced.
            if (!string.IsNullOrEmpty(project_marker) && install_arg != null) arg = arg.Replace(project_marker, integrator_project_file);
            return arg;
        }
        /// <summary>
        /// получени параметров командной строки для запуска пре- и постпроцессора
        /// </summary>
        public string GetPrePostCMDLineArguments()
        {
            // Returns "" when there is no prepost arg; the marker is replaced with ProjectFile as
            // written in the descriptor, not with the full path.
            if (string.IsNullOrEmpty(prepost_arg)) return "";

            string arg = prepost_arg;
            if (!string.IsNullOrEmpty(project_marker)) arg = arg.Replace(project_marker, this.ProjectFile);

            return arg;
        }
        /// <summary>
        /// получение параметров коммадной строки для запуска ПО
        /// </summary>
        public string GetCMDLineArguments(string current_param_values)
        {
            // The project marker is replaced first, with ProjectFile as written. Then each
            // property marker is replaced with its current value, and each solver-arg property is
            // appended. For example, arg "-p %P -n #N", project marker "%P", file "m.dat", marker
            // "#N" for N=4 and solver-arg property tol=0.1 give "-p m.dat -n 4 /tol=0.1".
            string cmd_arg = solver_arg ?? "";
            if (!string.IsNullOrEmpty(project_marker))
            {
                var arg = ProjectFile;
                cmd_arg = cmd_arg.Replace(project_marker, arg);
            }
            // With no current values, only the project marker is substituted.
            if (string.IsNullOrEmpty(current_param_values)) return cmd_arg;
            var param_values = nmCAPIPropertiesDescriptor.ParseAlgProperties(current_param_values);
            // A property that is missing from the current values leaves its marker text in the
            // arguments unchanged.
            foreach (var id in _property_markers.Keys)
            {
                string value;
                if (param_values.TryGetValue(id, out value))
                {
                    cmd_arg = cmd_arg.Replace(_property_markers[id], value);
                }
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(cmd_arg);
            // Appended in the order the properties appeared in the descriptor, each with a leading
            // space and a slash.
            foreach (var id in _property_solver_arg)
            {
                string value;
                if (param_values.TryGetValue(id, out value))
                {
                    sb.Append(" /" + id + "=" + value);
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds one parameter element as parsed; every value, numeric ones included, is kept as the
    /// attribute text.
    /// </summary>
    public class DescParameter
    {
        /// <summary>
        /// Имя параметра для отображения на форме
        /// </summary>
        public string name;
        /// <summary>
        /// Описание параметра
        /// </summary>
        public string desc;
        /// <summary>
        /// Идентификатор параметра в файлах .in и .out
        /// </summary>
        public string id;
        /// <summary>
        /// Значение параметра по умолчанию
        /// </summary>
        public string default_value;

        /// <summary>
        /// Copy of the data type that was current when the parameter was read: input, output,
        /// report or unknown.
        /// </summary>
        public object_type type;
        /// <summary>
        /// Шаблон параметра в строке файла .in или .out
        /// </summary>
        public string template;

        public string marker;

        /// <summary>
        /// Raw text of the min attribute; null when the attribute is absent or empty, and the same
        /// holds for max_bound and objective_type.
        /// </summary>
        public string min_bound;

        public string max_bound;

        public string objective_type;
    }

    /// <summary>
    /// Holds one file element as parsed; desc already carries the ": " prefix or is an empty
    /// string.
    /// </summary>
    public class DescFile
    {
        /// <summary>
        /// Имя файла для отображения на форме
        /// </summary>
        public string name;
        /// <summary>
        /// Описание файла
        /// </summary>
        public string desc;
        /// <summary>
        /// Маркер типа файла
        /// </summary>
        public string id;
        /// <summary>
        /// Признак бинарности файла (если true, отображается в материалах типа FILE_REFERENCE)
        /// если false то TEXT_REFERENCE
        /// </summary>
        public bool is_binary;

        /// <summary>
        /// Decides which of the three DescData file lists the file was put in; with an unknown type
        /// it is in none.
        /// </summary>
        public object_type type;

        /// <summary>
        /// Предпросмотр на главной странице нативного интерфейса
        /// </summary>
        public bool is_preview;

        /// <summary>
        /// указывает с каким свойством ID будет связан компонент (кто с кем будет построен)!!!
        /// </summary>
        public string property_link_id;

        /// <summary>
        /// Returning the name lets lists and combo boxes show the file's display name.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
