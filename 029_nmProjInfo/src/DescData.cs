/*
 * Reads an XML project description whose root is a project element and turns it into a DescData.
 * The result holds tool paths and argument templates, a WinForms tree of parameter nodes, lists of
 * input, output and report files, profiles, and a text table of property descriptions. Loading
 * runs Load or Parse(string,string), then Parse(path, XDocument), then the recursive static Parse,
 * which hands properties and profiles sections to ParseProperties and ParseProfiles and keeps the
 * current section kind in a static field. Once built, a profile chosen with SetCurrentProfile
 * narrows and relabels what the parameter, file and tree getters return, and GetCMDLineArguments
 * fills marker placeholders in the solver arguments with the project file, the profile id and
 * property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using nmShared;
using System.Runtime.InteropServices;

namespace nmProjInfo
{
    public partial class DescData
    {
        /// <summary>
        /// All profiles in document order, filled by ParseProfiles; a profile element nested inside
        /// another is stored as a separate entry.
        /// </summary>
        private List<ProfileInfo> _profiles = new List<ProfileInfo>();
        /// <summary>
        /// Id of the selected profile, or null or empty for none. Every profile-aware getter
        /// resolves it through GetCurrentProfile, so an id that matches no profile behaves like no
        /// selection.
        /// </summary>
        private string _cur_profile_id = "";
        /// <summary>
        /// One line per property element, written by ParseProperties as nine '#'-separated fields
        /// in prop_component order; exposed through properties_desc.
        /// </summary>
        private StringBuilder sb_properties_desc = new StringBuilder();
        /// <summary>
        /// Property id to placeholder text; GetCMDLineArguments replaces each placeholder with that
        /// property's current value.
        /// </summary>
        private Dictionary<string, string> _property_markers = new Dictionary<string, string>();
        /// <summary>
        /// Ids of properties flagged solver_arg, in declaration order; each one that has a value is
        /// appended to the solver command line as /id=value.
        /// </summary>
        private List<string> _property_solver_arg = new List<string>();
        /// <summary>
        /// Subset of the solver_arg ids whose appended value is wrapped in double quotes.
        /// </summary>
        private List<string> _property_solver_arg_quote_check = new List<string>();

        /// <summary>
        /// Text color shared by folder nodes and by the input and output group nodes in the
        /// parameter trees.
        /// </summary>
        private static Color _clrFolder = Color.FromArgb(89, 89, 89);

        /// <summary>
        /// Hidden root: its Nodes collection receives the top-level folder and parameter nodes
        /// while parsing, and the root node itself is never returned.
        /// </summary>
        private TreeNode ParamsTreeRoot = new TreeNode(); 
        /// <summary>
        /// Every parameter name in parse order, duplicates kept; ParamsNames returns this list
        /// unfiltered when no profile is active.
        /// </summary>
        private List<string> params_names = new List<string>();
        /// <summary>
        /// Parameter id to its parsed description. Keys are the ids exactly as written, so a
        /// repeated id makes parsing throw from Dictionary.Add.
        /// </summary>
        private Dictionary<string, DescParameter> _params_desc = new Dictionary<string, DescParameter>();

        /// <summary>
        /// Files are sorted into these three lists by the section kind that is active when the file
        /// element is read.
        /// </summary>
        private List<DescFile> _input_files = new List<DescFile>();
        private List<DescFile> _output_files = new List<DescFile>();
        private List<DescFile> _report_files = new List<DescFile>();

        /// <summary>
        /// Placeholder in the solver arguments that GetCMDLineArguments replaces with the current
        /// profile id.
        /// </summary>
        public string profiles_marker;
        /// <summary>
        /// Path the description was loaded from; its directory is the base for the input and output
        /// files, the project file, the icon and GetRelativePRJFilePath.
        /// </summary>
        public string path_base_desc;        

        /// <summary>
        /// Selects a profile by id after trimming. On null, on empty, or on an id that matches no
        /// profile, the selection is cleared and false is returned, so a failed call never leaves
        /// the previous profile active.
        /// </summary>
        public bool SetCurrentProfile(string profileId)
        {
            if(string.IsNullOrEmpty(profileId))
            {
                _cur_profile_id = null;
                return false;
            }

            profileId = profileId.Trim();
            foreach(ProfileInfo pinf in _profiles)
            {
                if (pinf.Id == profileId)
                {
                    _cur_profile_id = profileId;
                    return true;
                }
            }
            _cur_profile_id = null;
            return false;
        }

        /// <summary>
        /// Looks up the selected profile by exact Id match on each call. Returns null when nothing
        /// is selected or when the stored id, which Cur_profile_id can set without checks, matches
        /// no profile.
        /// </summary>
        public ProfileInfo GetCurrentProfile()
        {
            if (string.IsNullOrEmpty(_cur_profile_id))
                return null;

            foreach (ProfileInfo pinf in _profiles)
            {
                if (pinf.Id == _cur_profile_id)
                    return pinf;
            }
            return null;
        }

        /// <summary>
        /// Project attributes read from the root element; ProjectFile is the file name as written,
        /// and it is what project markers are replaced with.
        /// </summary>
        public string ProjectName;
        public string ProjectDesc;        
        public string ProjectFile;
        public string project_marker;
        public string Project_File_Open_Help;

        /// <summary>
        /// Software attributes: name, desc, version and guid are required, and the rest stay null
        /// unless given non-empty.
        /// </summary>
        public string SoftName;
        public string SoftDesc;
        public string SoftVersion;
        public Guid SoftID;
        public string SoftIco;
        public string SoftLogs;
        public string SoftType;
        public string UiMode;

        /// <summary>
        /// Set from the installation element; install_integrator becomes true merely because that
        /// element exists.
        /// </summary>
        public bool install_integrator;
        public string install_arg;
        public string install_prj_format;
        public bool only_gen_desc;
        public bool desc_full_name;

        /// <summary>
        /// Executable paths and argument templates for the pre/post-processor, the solver and the
        /// cleaner; the templates may contain project, profile and property markers.
        /// </summary>
        public string path_prepost_run;
        public string prepost_arg;
        public string path_solver_run;
        public string solver_arg;        
        public bool solver_as_service;
        public string path_cleaner_run;
        public string cleaner_arg;        
        /// <summary>
        /// Becomes true once any parameter carries a min, max or objective attribute.
        /// </summary>
        public bool is_task_condition_found;

        /// <summary>
        /// Built by combining the description's directory with the input and output names; the
        /// default names are the project file stem plus .in and .out.
        /// </summary>
        public string input_file_name;
        public string output_file_name;
        public string path_full_to_project_file;

        /// <summary>
        /// Whole property table as text, one '#'-joined line per property.
        /// </summary>
        public string properties_desc
        {
            get { return sb_properties_desc.ToString(); }
        }

        /// <summary>
        /// Without a profile this returns the internal list itself, so callers share it and can
        /// alter it. With a profile the names follow include order, skipping includes whose target
        /// is not a parameter (such as file ids) and names already taken, so two parameters sharing
        /// a name appear once.
        /// </summary>
        public List<string> ParamsNames
        {
            get
            {
                ProfileInfo pinf = GetCurrentProfile();
                List<string> list_to_return = new List<string>();
                if (pinf == null)
                    return params_names;
                foreach(ProfileInclude inc in pinf.Includes)
                {
                    DescParameter param = GetAllParameterByID(inc.TargetId);
                    if (param != null && !string.IsNullOrEmpty(param.name) && !list_to_return.Contains(param.name))
                        list_to_return.Add(param.name);
                }
                return list_to_return;
            }
        }
        /// <summary>
        /// Direct access to the profile list; replacing it does not touch Cur_profile_id, which may
        /// then point to no profile.
        /// </summary>
        public List<ProfileInfo> Profiles
        {
            get { return _profiles; }
            set { _profiles = value; }
        }
        /// <summary>
        /// Raw setter with no validation, unlike SetCurrentProfile.
        /// </summary>
        public string Cur_profile_id
        {
            get { return _cur_profile_id; }
            set { _cur_profile_id = value; }
        }

        /// <summary>
        /// Exact-match lookup without trimming; returns the first profile with that Id, or null.
        /// </summary>
        public ProfileInfo GetProfileByID(string profile_id)
        {
            foreach(ProfileInfo pinf in _profiles)
            {
                if (pinf.Id == profile_id)
                    return pinf;
            }
            return null;
        }

        /// <summary>
        /// With no active profile the shared master dictionary is returned as is. Otherwise a new
        /// dictionary holds only the included parameters; where an include carries a value, a copy
        /// receives it as its default, so the master stays untouched. Including the same parameter
        /// twice in one profile makes Add throw.
        /// </summary>
        private Dictionary<string, DescParameter> GetAllParametersForCurrenProfiles()
        {
            Dictionary<string, DescParameter> parameters_for_cur_profile = new Dictionary<string, DescParameter>();
            ProfileInfo pinf = GetCurrentProfile();
            if (pinf == null)
                return _params_desc;
            foreach(ProfileInclude inc in pinf.Includes)
            {
                DescParameter param = GetAllParameterByID(inc.TargetId);
                if(param != null)
                {
                    if(inc.LocalDefaultValue != null)
                    {
                        param = param.GetCopy();
                        param.default_value = inc.LocalDefaultValue;
                    }
                    parameters_for_cur_profile.Add(param.id, param);
                }
            }
            return parameters_for_cur_profile;
        }

        /// <summary>
        /// Searches the master dictionary and ignores profiles; the id is trimmed first, but the
        /// stored keys are not.
        /// </summary>
        private DescParameter GetAllParameterByID(string id)
        {
            DescParameter p;
            if (!_params_desc.TryGetValue(id.Trim(), out p))
                return null;
            return p;

        }

        /// <summary>
        /// Profile-aware lookup: with a profile active, only included parameters are found, and
        /// they carry the profile's default. The filtered dictionary is rebuilt on every call.
        /// </summary>
        public DescParameter GetParameterByID(string id)
        {
            DescParameter p;
            if (!GetAllParametersForCurrenProfiles().TryGetValue(id.Trim(), out p))
                return null;
            return p;
        }


        /// <summary>
        /// With bFromAllProfiles set, or with no profile, the internal list is returned. Otherwise
        /// the result follows include order, one entry per include that matches a file id exactly;
        /// includes naming parameters yield null and are dropped. For example, includes [p1, f2,
        /// f1] give [f2, f1].
        /// </summary>
        public List<DescFile> GetInputFiles(bool bFromAllProfiles = false)
        {
            ProfileInfo pinf = GetCurrentProfile();
            if (bFromAllProfiles || pinf == null)
                return _input_files;
            else
            {
                return
                    pinf.Includes.Select(inc => _input_files.FirstOrDefault(f => f.id == inc.TargetId))
                    .Where(f => f != null).ToList();
            }
        }

        /// <summary>
        /// Same filtering as GetInputFiles, applied to the output files.
        /// </summary>
        public List<DescFile> GetOutputFiles(bool bFromAllProfiles = false)
        {
            ProfileInfo pinf = GetCurrentProfile();
            if (bFromAllProfiles || pinf == null)
                return _output_files;
            else
            {
                return
                    pinf.Includes.Select(inc => _output_files.FirstOrDefault(f => f.id == inc.TargetId))
                    .Where(f => f != null).ToList();
            }
        }

        /// <summary>
        /// Returns the full internal list of report files whatever profile is selected.
        /// </summary>
        public List<DescFile> GetReportFiles(bool bOnlyRequired = false)
        {
            return _report_files;
        }

        /// <summary>
        /// First report file marked preview, or null; only report files are searched.
        /// </summary>
        public DescFile GetPreview()
        {
            foreach (DescFile f in _report_files)
            {
                if (f.is_preview)
                    return f;
            }
            return null;
        }

        /// <summary>
        /// Without a profile, returns the top-level nodes of the hidden root, folders included.
        /// With a profile, it walks the includes in order and takes, for each, the first top-level
        /// node tagged with that parameter id, so parameters nested inside folders are not found
        /// here. The returned nodes are the stored ones, not copies.
        /// </summary>
        public TreeNode[] GetTreeNodes() 
        {
            ProfileInfo pinf = GetCurrentProfile();
            if(pinf == null)
            {
                TreeNode[] all_nodes = new TreeNode[ParamsTreeRoot.Nodes.Count];
                ParamsTreeRoot.Nodes.CopyTo(all_nodes, 0);
                return all_nodes;
            }
            List<TreeNode> nds = new List<TreeNode>();
            foreach(ProfileInclude inc in pinf.Includes)
            {
                foreach(TreeNode pnode in ParamsTreeRoot.Nodes)
                {
                    // The copy keeps the stored parameter unchanged unless an override is applied
                    // below.
                    DescParameter src = pnode.Tag as DescParameter;
                    DescParameter p = src != null ? src.GetCopy() : null;
                    if (p != null && p.id == inc.TargetId)
                    {
                        // A profile value rewrites the template, the node's label and its Tag in
                        // place, so the override stays on the stored node after the call. Example:
                        // name L, value 2.5 and desc length give 'L = ' plus the formatted 2.5
                        // plus '    (length)'; a non-numeric value such as abc is shown as is.
                        if(inc.LocalDefaultValue != null)
                        {
                            p.default_value = inc.LocalDefaultValue;
                            p.template = p.id + "=" + p.default_value;
                            double val;
                            if(double.TryParse(p.default_value, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                            {
                                pnode.Name = p.name + " = " + nmFormatHelper.GetFormatedValue(double.Parse(p.default_value, NumberStyles.Float, CultureInfo.InvariantCulture), "") + (string.IsNullOrEmpty(p.desc) ? "" : "    (" + p.desc+")");
                                pnode.Text = pnode.Name;
                            }
                            else
                            {
                                pnode.Name = p.name + " = " + p.default_value + (string.IsNullOrEmpty(p.desc) ? "" : "    (" + p.desc + ")");
                                pnode.Text = pnode.Name;
                            }
                            pnode.Tag = p;
                        }
                        // Only the first matching node is taken for each include.
                        nds.Add(pnode);
                        break;
                    }
                }
            }
            return nds.ToArray();
        }

        /// <summary>
        /// Builds two fresh bold group nodes, one for input and one for output parameters, and
        /// fills each with the matching parameter nodes that GetParams gathers from the whole tree,
        /// so folder nesting is flattened away. The group fonts derive from the given tree's font.
        /// </summary>
        public TreeNode[] GetTreeNodesDefaultFlat(TreeView tree)
        {
            //Новая плоская версия, выводим сразу все нужные параметры независимо от иерархии

            TreeNode  inputParamsRoot = new TreeNode( "Входные параметры");
            inputParamsRoot.ForeColor = _clrFolder;
            inputParamsRoot.NodeFont = new System.Drawing.Font( tree.Font, FontStyle.Bold  );
            inputParamsRoot.ImageIndex = 2;
            List<TreeNode> treeNodes = GetParams( ParamsTreeRoot.Nodes, object_type.input );
            inputParamsRoot.Nodes.AddRange( treeNodes.ToArray() );

            TreeNode outputParamsRoot = new TreeNode( "Выходные параметры" );
            outputParamsRoot.ForeColor = _clrFolder;
            outputParamsRoot.NodeFont = new System.Drawing.Font( tree.Font, FontStyle.Bold );
            outputParamsRoot.ImageIndex = 2;
            treeNodes = GetParams( ParamsTreeRoot.Nodes, object_type.output );
            outputParamsRoot.Nodes.AddRange( treeNodes.ToArray() );

            return new TreeNode[2] { inputParamsRoot, outputParamsRoot };
        }

        /// <summary>
        /// Depth-first walk over a node collection. A node with no Tag but with children is treated
        /// as a folder and searched recursively. A node tagged with a DescParameter is kept when
        /// its type matches o_type and, if a profile is active, when an include names its id.
        /// Results keep tree order rather than include order, and nodes are returned as stored, not
        /// cloned.
        /// </summary>
        private List<TreeNode> GetParams(TreeNodeCollection nodes, object_type o_type )
        {
            ProfileInfo pinf = GetCurrentProfile();
            List<TreeNode> nds = new List<TreeNode>();
            foreach (TreeNode pnode in nodes)
            {
                if (pnode.Tag == null && pnode.Nodes.Count > 0)
                {
                    //добираемся до конца ветки и получаем параметры
                    List<TreeNode> inner_nodes = GetParams( pnode.Nodes, o_type );
                    if (inner_nodes.Count > 0 )
                        nds.AddRange(inner_nodes);
                }

                // Uses an is-check rather than a cast, so tags of other kinds are skipped.
                if (pnode.Tag != null && pnode.Tag is DescParameter )
                {
                    DescParameter p = ( (DescParameter)pnode.Tag ).GetCopy();
                    if (p.type == o_type)
                    {
                        if (pinf == null)
                        {
                            nds.Add(pnode);
                        }
                        else
                        {
                            foreach (ProfileInclude inc in pinf.Includes)
                            {
                                if (p.id == inc.TargetId)
                                {
                                    // Same in-place relabelling as in GetTreeNodes: the profile
                                    // value becomes the node's default, template, label and Tag.
                                    if (inc.LocalDefaultValue != null)
                                    {
                                        p.default_value = inc.LocalDefaultValue;
                                        p.template = p.id + "=" + p.default_value;
                                        double val;
                                        if (double.TryParse( p.default_value, NumberStyles.Float, CultureInfo.InvariantCulture, out val ) )
                                        {
                                            pnode.Name = p.name + " = " + nmFormatHelper.GetFormatedValue( double.Parse( p.default_value, NumberStyles.Float, CultureInfo.InvariantCulture ), "" ) + ( string.IsNullOrEmpty( p.desc ) ? "" : "    (" + p.desc + ")" );
                                            pnode.Text = pnode.Name;
                                        }
                                        else
                                        {
                                            pnode.Name = p.name + " = " + p.default_value + ( string.IsNullOrEmpty( p.desc ) ? "" : "    (" + p.desc + ")" );
                                            pnode.Text = pnode.Name;
                                        }
                                            
                                        pnode.Tag = p;
                                    }
                                    nds.Add(pnode);
                                    // Only the first include with this id is used.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return nds;
        }

        /// <summary>
        /// Section kind currently being parsed. It is set by inputs, properties, outputs, report
        /// and profiles elements and read when a file or parameter is created. Because it is
        /// static, it is shared by every DescData and carries over from one parse to the next; a
        /// file or parameter met before any section takes whatever kind was left from before,
        /// unknown at first.
        /// </summary>
        private static object_type _current_data_type = object_type.unknown;

        /// <summary>
        /// Slot indices into the nine-field array written for each property; this order is the
        /// column order of properties_desc.
        /// </summary>
        private class prop_component
        {
            public const int group = 0;
            public const int id = 1;
            public const int name = 2;
            public const int type = 3;
            public const int format = 4;
            public const int default_value = 5;
            public const int description = 6;
            public const int tag = 7;
            public const int main = 8;
        }

        /// <summary>
        /// Element and attribute names recognised in the description; PROJECT_TAG must be the root,
        /// and FILE_TAG also names the root's file attribute.
        /// </summary>
        private const string PROJECT_TAG	    = "project";
        private const string SOFTWARE_TAG	    = "software";
        private const string PREPOST_TAG	    = "prepostprocessor";
        private const string SOLVER_TAG		    = "solver";
        private const string CLEANER_TAG	    = "cleaner";
        private const string PROPERTIES_TAG	    = "properties";
        private const string PROPERTY_GROUP_TAG = "property_group";
        private const string PROPERTY_TAG		= "property";
        private const string DATA_TAG			= "data";
        private const string INPUTS_TAG			= "inputs";
        private const string OUTPUTS_TAG		= "outputs";
        private const string FOLDER_TAG			= "folder";
        private const string PARAMETER_TAG		= "parameter";
        private const string FILE_TAG			= "file";
        private const string REPORT_TAG         = "report";
        private const string INSTALLATION_TAG   = "installation";
        private const string INIT_DESC_TAG		= "init_desc";
        private const string PROFILES_TAG       = "profiles";
        private const string PROFILE_TAG        = "profile";
        private const string INCLUDE_TAG        = "include";
        /// <summary>
        /// Recursive worker that walks the children of one element. Each child is tested against
        /// every tag in turn, and unknown elements are ignored. Container elements (data, inputs,
        /// outputs, report, folder) recurse, passing either the same node collection or, for a
        /// folder, the new folder's children, so tree nesting mirrors folder nesting. Required
        /// attributes are read with .Value directly, so a missing one throws
        /// NullReferenceException.
        /// </summary>
        private static void Parse(XElement parentElem, TreeNodeCollection this_level_nodes, ref DescData data)
        {
            foreach (var childElem in parentElem.Elements())
            {
                if (childElem.Name == SOFTWARE_TAG)
                {
                    data.SoftName = childElem.Attribute("name").Value;
                    data.SoftDesc = childElem.Attribute("desc").Value;
                    data.SoftVersion = childElem.Attribute("version").Value;
                    // The guid attribute is required and must parse; otherwise loading fails with
                    // an exception.
                    if(!Guid.TryParse(childElem.Attribute("guid").Value, out data.SoftID))
                        throw new Exception( "Guid идентификатор ПО не задан или не определен корректно" );
                    // Optional attributes are copied only when present and non-empty; otherwise
                    // the earlier value, null by default, stays.
                    if(childElem.Attribute("open_hlp") != null && !string.IsNullOrEmpty(childElem.Attribute("open_hlp").Value))
                        data.Project_File_Open_Help = childElem.Attribute("open_hlp").Value;
                    if(childElem.Attribute("sw_type") != null && !string.IsNullOrEmpty(childElem.Attribute("sw_type").Value))
                        data.SoftType = childElem.Attribute("sw_type").Value;
                    if (childElem.Attribute("logs") != null && !string.IsNullOrEmpty(childElem.Attribute("logs").Value))
                        data.SoftLogs = childElem.Attribute("logs").Value;
                    if (childElem.Attribute("ico") != null && !string.IsNullOrEmpty(childElem.Attribute("ico").Value))
                        data.SoftIco = childElem.Attribute("ico").Value;
                    if (childElem.Attribute("ui_mode") != null && !string.IsNullOrEmpty(childElem.Attribute("ui_mode").Value))
                        data.UiMode = childElem.Attribute("ui_mode").Value;
                }

                if (childElem.Name == PREPOST_TAG)
                {
                    data.path_prepost_run = childElem.Attribute("run_path").Value;
                    if (childElem.Attribute("arg") != null && !string.IsNullOrEmpty(childElem.Attribute("arg").Value))
                        data.prepost_arg = childElem.Attribute("arg").Value;
                }

                if (childElem.Name == SOLVER_TAG)
                {
                    data.path_solver_run = childElem.Attribute("run_path").Value;
                    // bool.Parse throws on any text other than true or false (case-insensitive),
                    // unlike the TryParse used for the file flags.
                    if (childElem.Attribute("as_service_mode") != null && !string.IsNullOrEmpty(childElem.Attribute("as_service_mode").Value))
                        data.solver_as_service = bool.Parse(childElem.Attribute("as_service_mode").Value);
                    if (childElem.Attribute("arg") != null && !string.IsNullOrEmpty(childElem.Attribute("arg").Value))
                        data.solver_arg = childElem.Attribute("arg").Value;
                }

                if (childElem.Name == INSTALLATION_TAG)
                {
                    data.install_integrator = true;
                    if (childElem.Attribute("arg") != null && !string.IsNullOrEmpty(childElem.Attribute("arg").Value))
                        data.install_arg = childElem.Attribute("arg").Value;
                    if (childElem.Attribute("prj_format") != null && !string.IsNullOrEmpty(childElem.Attribute("prj_format").Value))
                        data.install_prj_format = childElem.Attribute("prj_format").Value;
                    if (childElem.Attribute("only_gen_desc") != null && !string.IsNullOrEmpty(childElem.Attribute("only_gen_desc").Value))
                        data.only_gen_desc = bool.Parse(childElem.Attribute("only_gen_desc").Value);
                    if (childElem.Attribute("desc_full_name") != null && !string.IsNullOrEmpty(childElem.Attribute("desc_full_name").Value))
                        data.desc_full_name = bool.Parse(childElem.Attribute("desc_full_name").Value);
                }

                if (childElem.Name == CLEANER_TAG)
                {
                    data.path_cleaner_run = childElem.Attribute("run_path").Value;
                    if (childElem.Attribute("arg") != null && !string.IsNullOrEmpty(childElem.Attribute("arg").Value))
                        data.cleaner_arg = childElem.Attribute("arg").Value;
                }

                // data only groups content: it recurses without changing the section kind.
                if (childElem.Name == DATA_TAG)
                    Parse(childElem, this_level_nodes, ref data);

                if (childElem.Name == INPUTS_TAG)
                {
                    _current_data_type = object_type.input;
                    Parse(childElem, this_level_nodes, ref data);
                }

                // Properties are not added to the tree; they become lines in the property table,
                // starting with an empty group name.
                if (childElem.Name == PROPERTIES_TAG)
                {
                    _current_data_type = object_type.input;
                    ParseProperties(childElem, "", ref data);
                }

                if(childElem.Name == OUTPUTS_TAG)
                {
                    _current_data_type = object_type.output;
                    Parse(childElem, this_level_nodes, ref data);
                }

                if (childElem.Name == FOLDER_TAG)
                {
                    string folder_name = childElem.Attribute("name").Value;
                    // The label is 'name: desc', or just the name when desc is absent.
                    string folder_desc = childElem.Attribute("desc") != null ? ": " + childElem.Attribute("desc").Value : "";
                    TreeNode new_folder = this_level_nodes.Add(folder_name + folder_desc);
                    new_folder.ForeColor = _clrFolder;
                    // A freshly added node has no NodeFont, so the bold font is derived from
                    // Control.DefaultFont.
                    new_folder.NodeFont = new System.Drawing.Font(new_folder.NodeFont ?? Control.DefaultFont, FontStyle.Bold);
                    new_folder.ImageIndex = 2;
                    Parse(childElem, new_folder.Nodes, ref data);
                }

                if(childElem.Name == FILE_TAG)
                {
                    DescFile f = new DescFile();
                    f.name = childElem.Attribute("name").Value;
                    // desc keeps the ': ' prefix so it can be appended directly to the name.
                    f.desc = childElem.Attribute("desc") != null ? ": " + childElem.Attribute("desc").Value : "";
                    f.id = childElem.Attribute("id").Value;
                    f.type = _current_data_type;
                    // TryParse leaves the flag false on unparsable text, so a bad value counts as
                    // not binary.
                    if (childElem.Attribute("binary") != null && !string.IsNullOrEmpty(childElem.Attribute("binary").Value))
                        bool.TryParse(childElem.Attribute("binary").Value, out f.is_binary);
                    else
                        f.is_binary = false;
                    if (childElem.Attribute("property_link_id") != null && !string.IsNullOrEmpty(childElem.Attribute("property_link_id").Value))
                        f.property_link_id = childElem.Attribute("property_link_id").Value;
                    if (childElem.Attribute("preview") != null && !string.IsNullOrEmpty(childElem.Attribute("preview").Value))
                        bool.TryParse(childElem.Attribute("preview").Value, out f.is_preview);
                    else
                        f.is_preview = false;

                    // A file read while the section kind is unknown lands in none of the lists.
                    if (f.type == object_type.input)
                        data._input_files.Add(f);
                    if(f.type == object_type.output)
                        data._output_files.Add(f);

                    if (f.type == object_type.report)
                        data._report_files.Add(f);
                }

                if(childElem.Name == REPORT_TAG)
                {
                    _current_data_type = object_type.report;
                    Parse(childElem, this_level_nodes, ref data);
                }

                if (childElem.Name == PROFILES_TAG)
                {
                    // This sets the kind to report, so a file or parameter that follows a profiles
                    // element at the same level is classed as report.
                    _current_data_type = object_type.report;
                    if (childElem.Attribute("marker") != null && !string.IsNullOrEmpty(childElem.Attribute("marker").Value))
                        data.profiles_marker = childElem.Attribute("marker").Value;
                    ParseProfiles(childElem, null, ref data);
                }

                // Parameter element: builds a DescParameter and a labelled tree node tagged with
                // it, and adds entries to params_names and _params_desc.
                if (childElem.Name == PARAMETER_TAG)
                {
                    DescParameter param = new DescParameter();
                        

                    
                    param.name = childElem.Attribute("name").Value;
                    data.params_names.Add(param.name);
                    param.desc = childElem.Attribute("desc") != null ? childElem.Attribute("desc").Value : "";
                    param.id = childElem.Attribute("id").Value;
                    param.default_value = childElem.Attribute("defaultvalue").Value;
                    // info uses bool.Parse, so a non-boolean value aborts parsing.
                    param.is_info = childElem.Attribute("info") != null ? bool.Parse( childElem.Attribute("info").Value ) : false;
                    // The data type defaults to double_type; data_type is parsed
                    // case-insensitively, and an unknown name keeps the default.
                    param.data_type = data_format.double_type;
                    XAttribute xdt = childElem.Attribute( "data_type" );
                    if (xdt != null && !string.IsNullOrEmpty( xdt.Value ) )
                    {
                        data_format dt;
                        if ( data_format.TryParse( xdt.Value, true, out dt ) )
                            param.data_type = dt;
                    }
                    // An empty default becomes '0', so the template is never 'id='. Example: id x
                    // with an empty default gives the template 'x=0'.
                    if (string.IsNullOrEmpty(param.default_value))
                        param.default_value = "0";
                    param.type = _current_data_type;
                    param.template = param.id + "=" + param.default_value;

                    // Any of min, max or objective marks the description as containing task
                    // conditions; the bounds are kept as text.
                    if (childElem.Attribute("min") != null && !string.IsNullOrEmpty(childElem.Attribute("min").Value))
                    {
                        param.min_bound = childElem.Attribute("min").Value;
                        data.is_task_condition_found = true;
                    }
                    if (childElem.Attribute("max") != null && !string.IsNullOrEmpty(childElem.Attribute("max").Value))
                    {
                        param.max_bound = childElem.Attribute("max").Value;
                        data.is_task_condition_found = true;
                    }
                    if (childElem.Attribute("objective") != null && !string.IsNullOrEmpty(childElem.Attribute("objective").Value))
                    {
                        param.objective_type = childElem.Attribute("objective").Value;
                        data.is_task_condition_found = true;
                    }

                    TreeNode new_param;
                    double dbl;
                    // The formatted numeric label is used only when the data type's underlying
                    // value is 0 and the default parses as an invariant-culture number; otherwise
                    // the raw default text is shown. The description, if any, is appended in
                    // parentheses after four spaces.
                    if((int)param.data_type == 0 && double.TryParse(param.default_value, NumberStyles.Float, CultureInfo.InvariantCulture, out dbl))
                        new_param = this_level_nodes.Add(param.name + " = " + nmFormatHelper.GetFormatedValue( double.Parse(param.default_value, NumberStyles.Float, CultureInfo.InvariantCulture), "") + (string.IsNullOrEmpty(param.desc) ? "" : "    (" + param.desc + ")"));
                    else
                        new_param = this_level_nodes.Add(param.name + " = " + param.default_value + (string.IsNullOrEmpty(param.desc) ? "" : "    (" + param.desc + ")"));

                    new_param.ToolTipText = param.desc;

                    // Input parameters get one color and all other kinds another; info parameters
                    // use image 0, and all others use image 2.
                    new_param.ForeColor = param.type == object_type.input ? Color.FromArgb( 55, 86, 35 ) : Color.FromArgb( 30, 78, 121 );
                    new_param.ImageIndex = param.is_info ? 0 : 2 ;
                    new_param.Tag = param;
                    // Dictionary.Add throws on a repeated id, which aborts the whole parse.
                    data._params_desc.Add(param.id, param);
                }

            }
        }

        /// <summary>
        /// Collects profile elements into the flat profile list and routes include elements to the
        /// profile that encloses them. A profile nested in another is added as its own entry, and
        /// includes inside it belong to the inner one. cur_profile is null at the profiles level,
        /// so include elements are expected only inside a profile element.
        /// </summary>
        private static void ParseProfiles(XElement parentElem, ProfileInfo cur_profile, ref DescData data)
        {
            foreach (var childElem in parentElem.Elements())
            {
                if (childElem.Name == PROFILE_TAG)
                {
                    ProfileInfo pInf = new ProfileInfo();
                    pInf.Name = childElem.Attribute("name").Value;
                    pInf.Id = childElem.Attribute("id").Value;
                    pInf.Description = childElem.Attribute("desc").Value;
                    data._profiles.Add(pInf);
                    ParseProfiles(childElem, pInf, ref data);
                }
                if(childElem.Name == INCLUDE_TAG)
                {
                    ProfileInclude target_include = new ProfileInclude();
                    target_include.TargetId = childElem.Attribute("target_id").Value;
                    // A value attribute that is present, even if empty, becomes an override; only
                    // an absent one leaves LocalDefaultValue null and keeps the parameter's
                    // default.
                    XAttribute valueAttr = childElem.Attribute("value");
                    if(valueAttr != null)
                        target_include.LocalDefaultValue = valueAttr.Value;
                    cur_profile.Includes.Add(target_include);
                }
            }
        }

        /// <summary>
        /// Appends one line per property to sb_properties_desc and fills the marker and
        /// solver-argument lists. A property_group recursion passes only its own name, so a
        /// property inside nested groups records the innermost group name.
        /// </summary>
        private static void ParseProperties(XElement parentElem, string group_name, ref DescData data)
        {
            foreach (var childElem in parentElem.Elements())
            {
                if (childElem.Name == PROPERTY_GROUP_TAG)
                {
                    string new_group = childElem.Attribute("name").Value;
                    ParseProperties(childElem, new_group, ref data);
                }

                if (childElem.Name == PROPERTY_TAG)
                {
                    string[] props = new string[9]; //group;id;name;type;format;default;description

                    props[prop_component.group] = group_name;
                    props[prop_component.id] = childElem.Attribute("id").Value;
                    props[prop_component.name] = childElem.Attribute("name").Value;
                    props[prop_component.type] = childElem.Attribute("type").Value;
                    // format is '-' unless bounds or a value list exist, and 'values' wins over
                    // min and max when both are given. Example: min 1 without max gives '1;-'.
                    props[prop_component.format] = "-";

                    XAttribute min = childElem.Attribute("min");
                    XAttribute max = childElem.Attribute("max");
                    XAttribute values = childElem.Attribute("values");
                    if (min != null || max != null)
                        props[prop_component.format] = (min != null ? min.Value : "-") + ";" + (max != null ? max.Value : "-");
                    if (values != null)
                        props[prop_component.format] = values.Value;

                    props[prop_component.default_value] = childElem.Attribute("defaultvalue").Value;

                    // Without a desc the slot stays null, which string.Join writes as an empty
                    // field.
                    XAttribute desc = childElem.Attribute("desc");
                    if (desc != null && !string.IsNullOrEmpty(desc.Value))
                        props[prop_component.description] = desc.Value;

                    XAttribute dValue = childElem.Attribute("displayvalue");
                    if (dValue != null && !string.IsNullOrEmpty(dValue.Value))
                        props[prop_component.tag] = dValue.Value;
                    else
                        props[prop_component.tag] = "-";

                    // Dictionary.Add throws if two properties with markers share an id.
                    if (childElem.Attribute("marker") != null && !string.IsNullOrEmpty(childElem.Attribute("marker").Value))
                        data._property_markers.Add(props[prop_component.id], childElem.Attribute("marker").Value);

                    bool solver_arg = false;
                    if (childElem.Attribute("solver_arg") != null && !string.IsNullOrEmpty(childElem.Attribute("solver_arg").Value) 
                        && bool.TryParse( childElem.Attribute("solver_arg").Value, out solver_arg ))
                        if (solver_arg)
                            data._property_solver_arg.Add(props[prop_component.id]);
                    
                    bool solver_arg_quote;
                    if (childElem.Attribute("solver_arg_quote") != null && !string.IsNullOrEmpty(childElem.Attribute("solver_arg_quote").Value)
                        && bool.TryParse( childElem.Attribute("solver_arg_quote").Value, out solver_arg_quote ))
                        if (solver_arg_quote)
                            data._property_solver_arg_quote_check.Add(props[prop_component.id]);

                    props[prop_component.main] = "-";
                    XAttribute main = childElem.Attribute("main");
                    bool is_main;
                    if (main != null && !string.IsNullOrEmpty(main.Value) && bool.TryParse(childElem.Attribute("main").Value, out is_main))
                        if (is_main)
                            props[prop_component.main] = "true";

                    // Example: group G, id n, name Count, type int, min 1, max 10, default 5, no
                    // desc, no displayvalue and not main give the line
                    // 'G#n#Count#int#1;10#5##-#-'.
                    data.sb_properties_desc.AppendLine(string.Join("#", props));
                }
            }
        }

        /// <summary>
        /// Разбор входных данных в XMLDocument
        /// </summary>
        /// <param name="desc_string">Исходная строка с описанием</param>
        /// <returns></returns>
        public static DescData Parse(string path_to_desc, string desc_string)
        {
            var xmlDoc = XDocument.Parse(desc_string);
            return Parse( path_to_desc, xmlDoc );
        }

        /// <summary>
        /// Загрузка описания проекта из файла и разбор в XMLDocument
        /// </summary>
        /// <param name="path_to_desc">Путь к файлу с описанием проекта</param>
        public static DescData Load(string path_to_desc)
        { 
            // Reads the file as UTF-8 and strips leading and trailing byte-order-mark and
            // zero-width-space characters, so such characters before the XML declaration do not
            // break XDocument.Parse.
            var xmlDoc = 
                XDocument.Parse(File.ReadAllText(path_to_desc, 
                                                         Encoding.UTF8).Trim(new char[] { '\uFEFF', ((char) 0x200B) }));
            return Parse( path_to_desc, xmlDoc );
        }

        /// <summary>
        /// Entry point for both loaders. It checks the root name, reads the project attributes and
        /// derives the default input and output names. It then runs the recursive Parse over the
        /// root's children and finally resolves file names against the description's directory.
        /// </summary>
        public static DescData Parse( string path_to_desc, XDocument desc_content )
        {
            DescData data = new DescData();
            data.path_base_desc = path_to_desc;
            if (desc_content.Root.Name != PROJECT_TAG)
                throw new Exception("Desc file format error");

            // name, desc and file are required root attributes.
            data.ProjectName = desc_content.Root.Attribute("name").Value;
            data.ProjectDesc = desc_content.Root.Attribute("desc").Value;
            data.ProjectFile = desc_content.Root.Attribute(FILE_TAG).Value;
            
            if (desc_content.Root.Attribute("marker") != null && !string.IsNullOrEmpty(desc_content.Root.Attribute("marker").Value))
                data.project_marker = desc_content.Root.Attribute("marker").Value;

            // The defaults take the stem of ProjectFile, so m.prj yields m.in and m.out; non-empty
            // input and output attributes replace them.
            string input_fn = Path.GetFileNameWithoutExtension(data.ProjectFile) + ".in";
            string output_fn = Path.GetFileNameWithoutExtension(data.ProjectFile) + ".out";
            if (desc_content.Root.Attribute("input") != null && !string.IsNullOrEmpty(desc_content.Root.Attribute("input").Value))
                input_fn = desc_content.Root.Attribute("input").Value;
            if (desc_content.Root.Attribute("output") != null && !string.IsNullOrEmpty(desc_content.Root.Attribute("output").Value))
                output_fn = desc_content.Root.Attribute("output").Value;

            Parse(desc_content.Root, data.ParamsTreeRoot.Nodes, ref data);

            // Path.Combine returns the second part unchanged when it is rooted, so absolute names
            // in the description are kept as given. A bare description file name gives an empty
            // directory and leaves the names relative.
            string dir_name = Path.GetDirectoryName(data.path_base_desc);
            data.input_file_name = Path.Combine(dir_name, input_fn);
            data.output_file_name = Path.Combine(dir_name, output_fn);

            //техническая информация
            data.path_full_to_project_file = Path.Combine(dir_name, data.ProjectFile); ;

            return data;
        }

        /// <summary>
        /// Resolves a name against the description's directory, with the same rooted-path behaviour
        /// as the names built in Parse.
        /// </summary>
        public string GetRelativePRJFilePath( string file_name )
        {
            string dir_name = Path.GetDirectoryName(path_base_desc);
            return Path.Combine(dir_name, file_name);
        }

        /// <summary>
        /// Tries SoftIco as given first, where a relative path resolves against the process working
        /// directory, then tries it relative to the description's directory. Returns null if no
        /// icon is set or neither file exists. The caller owns the returned Image.
        /// </summary>
        public Image GetICO()
        {
            if (string.IsNullOrEmpty(SoftIco))
                return null;
            if (File.Exists(SoftIco))
                return Bitmap.FromFile(SoftIco);
            string real_path = Path.Combine(Path.GetDirectoryName(path_base_desc), SoftIco);
            if (File.Exists(real_path))
                return Bitmap.FromFile(real_path);
            return null;
        }

        /// <summary>
        /// Builds a property descriptor from the property table and passes the '{0}={1}\n' pattern
        /// to GetProperties.
        /// </summary>
        public string GetDefaultPropertyValues()
        {
            //инициализируем данными из desc
            nmCAPIPropertiesDescriptor desc_properties = new nmCAPIPropertiesDescriptor();
            desc_properties.InitFromDesc( this.properties_desc);

            return desc_properties.GetProperties("{0}={1}\n");
        }

        /// <summary>
        /// Replaces every occurrence of the project marker in the install argument template with
        /// the given project path; returns install_arg unchanged, possibly null, when there is no
        /// marker.
        /// </summary>
        public string GetInstallCMDLineArguments(string integrator_project_file)
        {
            string i_args = install_arg;
            if (!string.IsNullOrEmpty(project_marker) && install_arg != null)
                i_args = install_arg.Replace(project_marker, integrator_project_file);
            return i_args;
        }

        /// <summary>
        /// Substitutes the project file name as written in the description, not the full path;
        /// returns empty when no argument template is set.
        /// </summary>
        public string GetPrePostCMDLineArguments()
        {
            if (string.IsNullOrEmpty(prepost_arg))
                return "";
            string inp_file_path = prepost_arg;
            if (!string.IsNullOrEmpty(project_marker))
                inp_file_path = prepost_arg.Replace(project_marker, ProjectFile);

            return inp_file_path;
        }

        /// <summary>
        /// Applies the same marker substitution to the pre/post-processor executable path.
        /// </summary>
        public string GetPrePostCMDExeLine()
        {
            if (string.IsNullOrEmpty(path_prepost_run))
                return "";
            string inp_file_path = path_prepost_run;
            if (!string.IsNullOrEmpty(project_marker))
                inp_file_path = path_prepost_run.Replace(project_marker, ProjectFile);
            return inp_file_path;
        }

        /// <summary>
        /// Fills the solver argument template in a fixed order. The project marker becomes
        /// ProjectFile and the profile marker becomes the raw current profile id. If values are
        /// given, each property marker becomes its value, and ' /id=value' is appended for every
        /// solver_arg property that has a value. Example: template '-p %P%' with marker %P%, file
        /// m.prj and property iter flagged solver_arg with value 50 gives '-p m.prj /iter=50', or
        /// '/iter="50"' with the quote flag.
        /// </summary>
        public string GetCMDLineArguments(string current_param_values)
        {
            string cmd_line_args = solver_arg ?? "";

            if(!string.IsNullOrEmpty(project_marker))
            {
                string project_file_name = ProjectFile;
                cmd_line_args = cmd_line_args.Replace(project_marker, project_file_name);
            }
            // Skipped when no profile id is stored, which leaves the marker text in place.
            if (!string.IsNullOrEmpty(profiles_marker) && !string.IsNullOrEmpty(_cur_profile_id))
                cmd_line_args = cmd_line_args.Replace(profiles_marker, _cur_profile_id);

            // Without values, property markers stay unreplaced and nothing is appended.
            if (string.IsNullOrEmpty(current_param_values))
                return cmd_line_args;

            Dictionary<string, string> param_values = nmCAPIPropertiesDescriptor.ParseAlgProperties( current_param_values );

            // A marker whose property has no value in current_param_values is left as is.
            foreach(string id in _property_markers.Keys)
            {
                string param_v;
                if(param_values.TryGetValue(id, out param_v))
                    cmd_line_args = cmd_line_args.Replace(_property_markers[id], param_v);
            }

            // The arguments are appended after all marker replacement, so their values are not
            // scanned for markers.
            StringBuilder sb = new StringBuilder();
            sb.Append(cmd_line_args);
            // Appended in the order the properties were declared; properties without a value are
            // skipped.
            foreach (string prop_id in _property_solver_arg)
            {
                string cur_val;
                
                if (param_values.TryGetValue(prop_id, out cur_val))
                {
                    if (_property_solver_arg_quote_check.Contains(prop_id))
                        sb.Append(" /" + prop_id + "=\"" + cur_val + "\"");
                    else
                        sb.Append(" /" + prop_id + "=" + cur_val);
                        
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// One selectable profile: its Includes list the parameter and file ids it exposes, in the
        /// order the getters return them.
        /// </summary>
        public class ProfileInfo
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public List<ProfileInclude> Includes { get; set; }
            public ProfileInfo() { Includes = new List<ProfileInclude>(); }
            /// <summary>
            /// Name is what list controls display for the profile.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Names one parameter or file by id; LocalDefaultValue, when not null, overrides that
        /// parameter's default within the profile.
        /// </summary>
        public class ProfileInclude
        {
            public string TargetId { get; set; }
            public string LocalDefaultValue { get; set; }
            public ProfileInclude() { }
        }
    }
}
