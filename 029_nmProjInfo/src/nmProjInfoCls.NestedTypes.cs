/*
 * Holds a set of default project settings in DefaultProject, which writes them to two INI files
 * and copies them onto a live project; it also declares the nested argument, result, delegate and
 * enum types the project class uses. Save records the two paths, calls CheckInit, writes values
 * taken from Project, from Task and from several global color and style constants, and only then
 * saves both files. The parameterless Save repeats this with the last paths. ApplyTo copies most
 * of the same settings from Project and Task onto another project and into each of its tasks. Many
 * enums give one value several names, so code written against different names compares equal.
 */
using nmMUI;
using CalraTo;
using iosoLog;
using norteNo;
using Newtonsoft.Json;
using nmSharedConst;
using nmNetworkTools;
using nmProjInfo;
using nmShared;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : nmShared.InmSerializeHelperSite, ISerializable
    {
        public partial class DefaultProject
        {
            /// <summary>
            /// Default path of the first INI file, ioso.ini in the folder of the executing
            /// assembly. Save() with no arguments writes here until Save(path, path2) replaces it.
            /// </summary>
            private string _path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\ioso.ini";
            /// <summary>
            /// Second file, ioso2.ini, in the same folder. It receives the network port, the
            /// protocol filter flags, task defaults, agent entries and most color tables; ioso.ini
            /// receives the rest.
            /// </summary>
            private string _path2 = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\ioso2.ini";

            /// <summary>
            /// The settings source. Save reads from it and ApplyTo copies from it, while task-level
            /// values are read from Task instead.
            /// </summary>
            public nmProjInfoCls Project = new nmProjInfoCls();

            /// <summary>
            /// Stores both paths before doing anything else, so a later Save() with no arguments
            /// targets the same files, and calls CheckInit before any value is read. Both files are
            /// saved only in the last two lines, after every Write; an exception partway through
            /// leaves those Save calls unreached.
            /// </summary>
            public void Save(string path, string path2)
            {
                _path = path;
                _path2 = path2;

                CheckInit();

                iosoIniFile tini = new iosoIniFile(path, true);
                iosoIniFile tini2 = new iosoIniFile(path2, true);

                //AutoSave
                tini.Write("AutoSave", "Enabled", Project.bAutoSave);
                // The key is RepeatCallInterval although the field is iAutoSaveEveryNum, so any
                // reader of the file must use the key exactly as written here.
                tini.Write("AutoSave", "RepeatCallInterval", Project.iAutoSaveEveryNum);
                tini.Write("AutoSave", "Delay", Project.AutoSaveDelay);
                //Snapshot
                tini.Write("Snapshot", "Save2Disk", Project.bSaveSnapshot2Disk);
                tini.Write("Snapshot", "Send2Email", Project.bSendSnapshot2Email);
                tini.Write("Snapshot", "CreateEveryMin", Project.iCreateSnapshotEveryMin);
                tini.Write("Snapshot", "Name", Project.sSnapshotName);
                tini.Write("Snapshot", "SaveFolder", Project.sSnapshotSaveFolder);
                tini.Write("Snapshot", "SendToEmail", Project.sSnapshotSendToEmail);
                tini.Write("Snapshot", "SendFromEmail", Project.sSnapshotSendFromEmail);
                // The password is written protected for the current user (Base64), not in plain text; Load unprotects it.
                tini.Write("Snapshot", "SendFromEmailPassword", System.Convert.ToBase64String(ProtectedData.Protect(
                    Encoding.UTF8.GetBytes(Project.sSnapshotSendFromEmailPassword), null, DataProtectionScope.CurrentUser)));
                tini.Write("Snapshot", "SMTPServer", Project.sSnapshotSMTPServer);
                tini.Write("Snapshot", "SMTPServerPort", Project.iSnapshotSMTPServerPort);
                tini.Write("Snapshot", "EMailUseSSL", Project.bSnapshotEMailUseSSL);
                // Enums are stored as their int value. When the value is read back it must be cast
                // to the same enum, so reordering that enum's members changes what already stored
                // numbers mean.
                tini.Write("Snapshot", "SnapshotType", (int)Project.SnapshotType);
                tini.Write("Snapshot", "UseExternalXSLTransormForSnapshotXMLData", Project.bUseExternalXSLTransormForSnapshotXMLData);
                tini.Write("Snapshot", "ExternalXSLFileName", Project.sExternalXSLFileName);
                //Storage
                tini.Write("Storage", "PrivatePath", Project.StoragePrivatePath);
                tini.Write("Storage", "PublicPath", Project.StoragePublicPath);
                //Net
                tini2.Write("Net", "ClientPort", Project.iGUIRecivePort);
                //Crash
                tini.Write("Crash", "ShowType", (int)Project.CrashInfoSettings.ShowType);
                tini.Write("Crash", "UnknownShowType", (int)Project.CrashInfoSettings.UnknownShowType);
                //Filters
                tini.Write("Filters", "DefaultInitFiltersFormTask", Project.Tasks.DefaultInitFiltersFormTask);
                // These task protocol flags come from Task, not from Project.Tasks. The keys say
                // ConstraintsPrecision while the field read is UseObjectivePrecision.
                tini2.Write("Filter", "TaskProtocol_UseConstraintsPrecision",
                    Task.Filter.m_FilterSettings.UseObjectivePrecision);
                tini2.Write("Filter", "TaskProtocol_ShowFilteredOnly", 
                    Task.Filter.m_FilterSettings.ShowFilteredOnly);
                tini2.Write("Filter", "ParamStudiesProtocol_UseConstraintsPrecision",
                    Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                tini2.Write("Filter", "ParamStudiesProtocol_ShowFilteredOnly", 
                    Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly);
                tini2.Write("Filter", "OverallProtocol_UseConstraintsPrecision",
                    Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                tini2.Write("Filter", "OverallProtocol_ShowFilteredOnly", 
                    Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly);
                //Graph 
                tini2.Write("Graph_Shared_Matrix", "SelectionThickness", (double)nmGraphMatrixConst.cfSelectionLineWidth);
                tini2.Write("Graph_Shared_Matrix", "SelectionColor", nmGraphMatrixConst.clrSelectionLineColor);

                tini.Write("Graph_ParamStudies_", "ViewMode", Project.ParamStudioGraphSettings.ViewMode);
                // Writes six numbered sections: i = 0 gives "Graph_ParamStudies_1" and i = 5 gives
                // "Graph_ParamStudies_6", so Graps needs at least six entries. ViewMode above
                // lives in the unnumbered section "Graph_ParamStudies_" and cannot clash with
                // them.
                for (int i = 0; i < 6; i++) Save(tini, "Graph_ParamStudies_" + (i + 1), Project.ParamStudioGraphSettings.Graps[i]);
                tini.Write("Graph_Task_", "ViewMode", Task.GraphSettings.ViewMode);
                // Same six-section scheme for the task graphs, with the values read from
                // Task.GraphSettings.
                for (int i = 0; i < 6; i++) Save(tini, "Graph_Task_" + (i + 1), Task.GraphSettings.Graps[i]);

                // Presentation enums are again stored as int.
                tini.Write("ParamStudies", "CurrentPresentation",(int)Project.ParamStudioCurrentPresentation);
                tini.Write("ParamStudies", "CurrentTracksVisible",Project.ParamStudioCurrentTracksVisible);
                
                tini.Write("Task", "CurrentPresentation", (int)Task.CurrentPresentation);
                tini.Write("Task", "CurrentTracksVisible", Task.CurrentTracksVisible);
                // The task's name and description go to the second file together with its
                // algorithm accuracies and execution limits.
                tini2.Write("Task", "Description", Task.Description);
                tini2.Write("Task", "Name", Task.Name);
                tini2.Write("Task_Algorithm", "AccuracyOfConstraintsObjective", Task.AccuracyOfConstraintsObjective);
                tini2.Write("Task_Algorithm", "AccuracyOfSolution", Task.AccuracyOfSolution);
                // ExecLimit is split into four separate keys: Days, Hours, Minutes and Iterations.
                tini2.Write("Task_ExecLimit", "Days", Task.ExecLimit.Days);
                tini2.Write("Task_ExecLimit", "Hours", Task.ExecLimit.Hours);
                tini2.Write("Task_ExecLimit", "Minutes", Task.ExecLimit.Minutes);
                tini2.Write("Task_ExecLimit", "Iterations", Task.ExecLimit.Iterations);
                tini2.Write("Task_InitialPoints", "FullProtocolFilter", Task.InitialPoints.bFullProtocolFilter);

                //AgentInfo &Teamwork
                Save(tini2, "AgentInfoManager_Default", Project.AgentInfoManager.Default);
                // count is pre-incremented before use, so the first list item goes to
                // "AgentInfoManager_1" and the third to "AgentInfoManager_3". An empty list writes
                // only the default section.
                int count = 0;
                foreach (iosoAgentInfo item in Project.AgentInfoManager.List)
                    Save(tini2, "AgentInfoManager_" + (++count), item);
                
                //Colors
                tini2.Write("Status_Chart_Color", "Running", nmSharedConst.iosoColor.clrChartColorRunningForModel);
                tini2.Write("Status_Chart_Color", "Waiting", nmSharedConst.iosoColor.clrChartColorWaitingForModel);
                tini2.Write("Status_Chart_Color", "Finished", nmSharedConst.iosoColor.clrChartColorFinishedForModel);
                tini2.Write("Status_Chart_Color", "Background", nmSharedConst.iosoColor.clrBackColorStatusChart);

                tini2.Write("Status_List_Color", "Running", nmSharedConst.iosoColor.clrStatusListViewColorRunningForModel);
                tini2.Write("Status_List_Color", "Waiting", nmSharedConst.iosoColor.clrStatusListViewColorWaitingForModel);
                tini2.Write("Status_List_Color", "Finished", nmSharedConst.iosoColor.clrStatusListViewColorFinishedForModel);

                tini2.Write("Status_FileEditor_ForeColor", "Default", nmMUISupport.clrForeColorDefault);
                tini2.Write("Status_FileEditor_ForeColor", "RefPoint", nmMUISupport.clrForeColorRefPoint);
                tini2.Write("Status_FileEditor_ForeColor", "ParamIn", nmMUISupport.clrForeColorParamIn);
                tini2.Write("Status_FileEditor_ForeColor", "ParamTransfer", nmMUISupport.clrForeColorParamTransfer);
                tini2.Write("Status_FileEditor_ForeColor", "ParamOut", nmMUISupport.clrForeColorParamOut);
                tini2.Write("Status_FileEditor_ForeColor", "ParamString", nmMUISupport.clrForeColorParamString);
                tini2.Write("Status_FileEditor_ForeColor", "Text", nmMUISupport.clrForeColorText);

                tini2.Write("Status_FileEditor_BackColor", "Default", nmMUISupport.clrBackColorDefault);
                tini2.Write("Status_FileEditor_BackColor", "RefPoint", nmMUISupport.clrBackColorRefPoint);
                // For ParamIn and ParamOut the background key stores the "Fixed" variants of the
                // colors.
                tini2.Write("Status_FileEditor_BackColor", "ParamIn", nmMUISupport.clrBackColorParamInFixed);
                tini2.Write("Status_FileEditor_BackColor", "ParamTransfer", nmMUISupport.clrBackColorParamTransfer);
                tini2.Write("Status_FileEditor_BackColor", "ParamOut", nmMUISupport.clrBackColorParamOutFixed);
                tini2.Write("Status_FileEditor_BackColor", "ParamString", nmMUISupport.clrBackColorParamString);
                tini2.Write("Status_FileEditor_BackColor", "Text", nmMUISupport.clrBackColorText);

                //Status
                tini.Write("Status_Grid_BackColor", "Disabled", nmSharedConst.nmGridConst.BackColorDisabled);
                tini.Write("Status_Grid_BackColor", "Enabled", nmSharedConst.nmGridConst.BackColorEnabled);
                tini.Write("Status_Grid_BackColor", "Null", nmSharedConst.nmGridConst.BackColorValueNull);
                tini.Write("Status_Grid_BackColor", "Abnormal", nmSharedConst.nmGridConst.BackColorValueAbnormal);
                tini.Write("Status_Grid_BackColor", "Pareto", nmSharedConst.nmGridConst.BackColorValuePareto);
                tini.Write("Status_Grid_BackColor", "NotInFilter", nmSharedConst.nmGridConst.BackColorNotIncludedInFilter);

                tini.Write("Status_Grid_ForeColor", "Disabled", nmSharedConst.nmGridConst.ForeColorDisabled);
                tini.Write("Status_Grid_ForeColor", "Enabled", nmSharedConst.nmGridConst.ForeColorEnabled);
                tini.Write("Status_Grid_ForeColor", "Null", nmSharedConst.nmGridConst.ForeColorValueNull);
                tini.Write("Status_Grid_ForeColor", "Abnormal", nmSharedConst.nmGridConst.ForeColorValueAbnormal);
                tini.Write("Status_Grid_ForeColor", "Pareto", nmSharedConst.nmGridConst.ForeColorValuePareto);
                tini.Write("Status_Grid_ForeColor", "TextChanged", nmSharedConst.nmGridConst.ForeColorValueTextChanged);

                tini2.Write("NvgPanel", "BackColor", nmNvgPanelConst.BackColor);

                // One section per result viewer, numbered from one; three viewers give
                // ResultViewer_1 to ResultViewer_3.
                for (int i = 0; i < Project.ResultViewers.Count; i++)
                    Save(tini, "ResultViewer_" + (i + 1), Project.ResultViewers[i]);

                // Reads the underscored members of Project directly instead of going through
                // properties.
                tini.Write("External_PostProcessor", "Used", Project._bUseCalcPostProcessing);
                tini.Write("External_PostProcessor", "ExeFile", Project._sCalcPostProcessingExeName);
                tini.Write("External_PostProcessor", "Params", Project._sCalcPostProcessingParamString);

                // MRUY gradient
                tini2.Write("Gradient", "Brightness", Project.GradientBrightness);
                tini2.Write("Gradient", "Blur", Project.GradientBlur);
                // One key per gradient color, named Color1, Color2 and so on. An empty list writes
                // only Brightness and Blur.
                for (int i = 0; i < Project.GradientColors.Count; i++)
                    tini2.Write("Gradient", "Color" + (i + 1), Project.GradientColors[i]);

                // The first file is saved, then the second, only after all writes to both have
                // been made.
                tini.Save();
                tini2.Save();
            }

            /// <summary>
            /// Uses the paths from the last Save(path, path2) call, or the field-initializer
            /// defaults if that method has not run yet.
            /// </summary>
            public void Save()
            {
                Save(_path, _path2);
            }

            /// <summary>
            /// Copies settings from Project and Task onto target in memory. No file is written and
            /// the global color constants are not touched.
            /// </summary>
            public void ApplyTo(nmProjInfoCls target)
            {
                //AutoSave
                target.bAutoSave = Project.bAutoSave;
                target.iAutoSaveEveryNum = Project.iAutoSaveEveryNum;
                target.AutoSaveDelay = Project.AutoSaveDelay;
                //Snapshot
                target.bSaveSnapshot2Disk = Project.bSaveSnapshot2Disk;
                target.bSendSnapshot2Email = Project.bSendSnapshot2Email;
                target.iCreateSnapshotEveryMin = Project.iCreateSnapshotEveryMin;
                target.sSnapshotName = Project.sSnapshotName;
                target.sSnapshotSaveFolder = Project.sSnapshotSaveFolder;
                target.sSnapshotSendToEmail = Project.sSnapshotSendToEmail;
                target.sSnapshotSendFromEmail = Project.sSnapshotSendFromEmail;
                // The password is copied as a plain string here. The protection seen in Save
                // applies only when it is written to the file.
                target.sSnapshotSendFromEmailPassword = Project.sSnapshotSendFromEmailPassword;
                target.sSnapshotSMTPServer = Project.sSnapshotSMTPServer;
                target.iSnapshotSMTPServerPort = Project.iSnapshotSMTPServerPort;
                target.bSnapshotEMailUseSSL = Project.bSnapshotEMailUseSSL;
                target.SnapshotType = Project.SnapshotType;
                target.bUseExternalXSLTransormForSnapshotXMLData = Project.bUseExternalXSLTransormForSnapshotXMLData;
                target.sExternalXSLFileName = Project.sExternalXSLFileName;

                // IsSnapshotProject is copied here, but Save writes no key for it.
                target.IsSnapshotProject = Project.IsSnapshotProject;
                //Storage
                target.StoragePrivatePath = Project.StoragePrivatePath;
                target.StoragePublicPath = Project.StoragePublicPath;
                //Net
                target.iGUIRecivePort = Project.iGUIRecivePort;
                //Crash
                target.CrashInfoSettings.ShowType = Project.CrashInfoSettings.ShowType;
                target.CrashInfoSettings.UnknownShowType = Project.CrashInfoSettings.UnknownShowType;
                //Filters
                target.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision = Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision;
                target.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly = Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly;

                target.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision = Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision;
                target.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly = Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly;
                //Graph 
                target.ParamStudioCurrentPresentation = Project.ParamStudioCurrentPresentation;
                target.ParamStudioCurrentTracksVisible = Project.ParamStudioCurrentTracksVisible;
                // Graph settings are taken through GetCopy, whereas AgentInfoManager and
                // ResultViewers at the end are assigned with no GetCopy call.
                target.ParamStudioGraphSettings = Project.ParamStudioGraphSettings.GetCopy();

                // Set before the task loop. If target has no tasks, only the project-level values
                // change.
                target.Tasks.DefaultInitFiltersFormTask = Project.Tasks.DefaultInitFiltersFormTask;

                foreach (nmTaskInfo item in target.Tasks)
                {
                    // CreateCopy(false) is called separately for each task, so each task takes its
                    // values from its own call's result rather than from one value shared across
                    // the loop.
                    nmTaskInfo itm2 = Task.CreateCopy(false);
                    item.Filter.m_FilterSettings.UseObjectivePrecision = itm2.Filter.m_FilterSettings.UseObjectivePrecision;
                    item.Filter.m_FilterSettings.ShowFilteredOnly = itm2.Filter.m_FilterSettings.ShowFilteredOnly;
                    // Assigned before the profile loop, so the GetCopy calls in that loop copy
                    // these new settings, not the task's previous ones.
                    item.GraphSettings = itm2.GraphSettings;
                    item.CurrentPresentation = itm2.CurrentPresentation;
                    item.CurrentTracksVisible = itm2.CurrentTracksVisible;
                    item.Description = itm2.Description;
                    item.Name = itm2.Name;
                    item.AccuracyOfConstraintsObjective = itm2.AccuracyOfConstraintsObjective;
                    item.AccuracyOfSolution = itm2.AccuracyOfSolution;
                    item.ExecLimit = itm2.ExecLimit;
                    item.InitialPoints.bFullProtocolFilter = itm2.InitialPoints.bFullProtocolFilter;

                    // Each result profile of the task receives its own GetCopy of the task's graph
                    // settings.
                    for (int i = 0; i < item._arrResultGUIProfiles.Count; i++)
                    {
                        // If ResultGUIProfile is a value type, this cast yields a copy, and the
                        // change reaches the collection only through the write-back two lines
                        // below.
                        ResultGUIProfile profile = (ResultGUIProfile) item._arrResultGUIProfiles[i];
                        profile.GraphSettings = item.GraphSettings.GetCopy();
                        item._arrResultGUIProfiles[i] = profile;
                    }
                }

                // Both are assigned as they are, without GetCopy. For reference types, target and
                // Project then share one object, and later changes through either side show in
                // both.
                target.AgentInfoManager = Project.AgentInfoManager;
                target.ResultViewers = Project.ResultViewers;
            }

        }

        /// <summary>
        /// String constants for extended property names. Because they are const, their values are
        /// compiled into every place that uses them.
        /// </summary>
        public class ExPropertyNames
        {
            public const string PlmParams = "plm_params";
            public const string PlmParamLinks = "plm_param_links"; 
            public const string PlmFavoriteParams = "plm_favorite_params"; 
        }

        /// <summary>
        /// Groups differences into four categories. Each category has Created, Deleted and Changed
        /// dictionaries keyed by a uint id and holding Old/New pairs.
        /// </summary>
        public class ProjectComparisonResult
        {
            public class Pair<T>
            {
                /// <summary>
                /// Plain public fields set by the constructor. Nothing here stops either side from
                /// being null.
                /// </summary>
                public T Old, New;

                public Pair( T oldItem, T newItem )
                {
                    Old = oldItem;
                    New = newItem;
                }
            }

            public class ModelsComparisonResult
            {
                /// <summary>
                /// Dictionary.Add with an id that is already present throws, while assigning
                /// through the indexer overwrites the existing pair.
                /// </summary>
                public Dictionary<uint, Pair<nmModelInfo>> Created = new Dictionary<uint, Pair<nmModelInfo>>();
                public Dictionary<uint, Pair<nmModelInfo>> Deleted = new Dictionary<uint, Pair<nmModelInfo>>();
                public Dictionary<uint, Pair<nmModelInfo>> Changed = new Dictionary<uint, Pair<nmModelInfo>>();
            }

            public class FilesComparisonResult
            {
                public Dictionary<uint, Pair<nmDataFileInfo>> Created = new Dictionary<uint, Pair<nmDataFileInfo>>();
                public Dictionary<uint, Pair<nmDataFileInfo>> Deleted = new Dictionary<uint, Pair<nmDataFileInfo>>();
                public Dictionary<uint, Pair<nmDataFileInfo>> Changed = new Dictionary<uint, Pair<nmDataFileInfo>>();
            }

            public class ModelParamsComparisonResult
            {
                public Dictionary<uint, Pair<nmFileParamInfo>> Created = new Dictionary<uint, Pair<nmFileParamInfo>>();
                public Dictionary<uint, Pair<nmFileParamInfo>> Deleted = new Dictionary<uint, Pair<nmFileParamInfo>>();
                public Dictionary<uint, Pair<nmFileParamInfo>> Changed = new Dictionary<uint, Pair<nmFileParamInfo>>();
            }

            public class SynParamsComparisonResult
            {
                public Dictionary<uint, Pair<nmSyntheticTaskParamInfo>> Created = new Dictionary<uint, Pair<nmSyntheticTaskParamInfo>>();
                public Dictionary<uint, Pair<nmSyntheticTaskParamInfo>> Deleted = new Dictionary<uint, Pair<nmSyntheticTaskParamInfo>>();
                public Dictionary<uint, Pair<nmSyntheticTaskParamInfo>> Changed = new Dictionary<uint, Pair<nmSyntheticTaskParamInfo>>();
            }

            public enum Differences
            {
                /// <summary>
                /// None is 0, so a newly constructed result has Difference == None, which also
                /// equals Empty.
                /// </summary>
                None,
                Partial,
                Full,
                Empty = None // The same value under the name that nmProjSettingsAuto.OutArrayProperties.cs (028) uses.
            }

            /// <summary>
            /// Holds None until something assigns it.
            /// </summary>
            public Differences Difference; 

            public ModelsComparisonResult Models = new ModelsComparisonResult();
            public FilesComparisonResult Files = new FilesComparisonResult();
            public ModelParamsComparisonResult ModelParams = new ModelParamsComparisonResult();
            public SynParamsComparisonResult SynParams = new SynParamsComparisonResult();
        }

        public class nmSelectSafeFileEventRet
        {
            /// <summary>
            /// The parameterless constructor leaves Cancel false and Info null.
            /// </summary>
            public bool Cancel;
            public nmModelSafeFileInfo Info;

            public nmSelectSafeFileEventRet()
            {
            }
            public nmSelectSafeFileEventRet(bool cancel, nmModelSafeFileInfo info)
            {
                Cancel = cancel;
                Info = info;
            }
        }
        
        /// <summary>
        /// Аргумент для события запроса выбора файлового объекта
        /// </summary>
        public class SelectSafeFileEventArg
        {
            public nmProjInfoCls ProjInfo;
            public bool ReadOnly;
            public string CurrentFile;
            
            /// <summary>
            /// Leaves ProjInfo null, ReadOnly false and CurrentFile null.
            /// </summary>
            public SelectSafeFileEventArg()
            {
            }

            public SelectSafeFileEventArg(nmProjInfoCls projInfo, bool readOnly, string currentFile)
            {
                ProjInfo = projInfo;
                ReadOnly = readOnly;
                CurrentFile = currentFile;
            }
        }

        // 
        // Показывает что надо запустить Аппроксиматор, например при проверке алгоритма, или при решении задачи
        //
        public class NeedRunApproximizerEventArgs
        {
            public string CommandLineArguments;
            public bool Wait;
            public SimpleCallBack Callback;

            /// <summary>
            /// Chains to the full constructor with no arguments, Wait false and no callback.
            /// </summary>
            public NeedRunApproximizerEventArgs() : this(null, false, null)
            {
            }

            public NeedRunApproximizerEventArgs(string commandLineArguments, bool wait, SimpleCallBack callback)
            {
                CommandLineArguments = commandLineArguments;
                Wait = wait;
                Callback = callback;
            }
        }

        public class ParametricStudyPointSource
        {
            public uint StudyID;
            /// <summary>
            /// The -1 initializer holds only after parameterless construction, which also leaves
            /// StudyID at 0. The other constructor overwrites both values.
            /// </summary>
            public int CallIndex = -1;

            public ParametricStudyPointSource()
            {
                
            }

            public ParametricStudyPointSource(uint idStudy, int callIndex)
            {
                StudyID = idStudy;
                CallIndex = callIndex;
            }
        }


        public enum ConnectionStatusTypes
        {
            /// <summary>
            /// Untested is 0, so a fresh field holds it, and None and ctNone compare equal to it.
            /// </summary>
            Untested,
            Ok,
            Fail,
            None = Untested, ctNone = Untested // The names that nmMain uses.
        }
        
        /// <summary>
        /// Carries no arguments, so a handler learns nothing from the call about which flags
        /// changed.
        /// </summary>
        public delegate void DirtyChangedEventHandler();


        //***** СОСТОЯНИЕ ДАННЫХ
        public enum DirtyFlags
        {
            /// <summary>
            /// Each main member is a distinct bit, so flags combine with | and are tested with
            /// &amp;; for example TaskProtocol | ParamProtocol is 0x06. The enum has no [Flags]
            /// attribute, so ToString on that combination gives "6". For a value with several
            /// names, ToString may return any one of them.
            /// </summary>
            Clean = 0,
            Other = 0x01,
            TaskProtocol = 0x02,
            ParamProtocol = 0x04,
            ModelParametersCritical = 0x08,
            ModelParameters = 0x10,
            ModelSettings = 0x20,
            TaskParametersCritical = 0x40,
            TaskParameters = 0x80,
            TaskSettings = 0x100,
            GUI = 0x200,
            /// <summary>
            /// Aliases share bits. GUI, GridIn, TreeView, diffPaintStudio, ChartOption, GraphView
            /// and GridView are all 0x200, so testing or clearing one tests or clears them all. The
            /// Clean-valued names are 0, so x &amp; None is always 0; compare against them with ==
            /// instead.
            /// </summary>
            None = Clean, Common = Other, DirtyOverall = Other, DirtyModelsSafeFiles = ModelSettings, DirtyProjectInfo = ModelParameters, GridIn = GUI, TreeView = GUI, MergedRunConditions = TaskSettings, eOptions = ModelSettings, // The same values under the names that nmProjSettings uses.
            DFProjInfo = TaskParameters, diffPaintStudio = GUI, // The names that nmTaskSetting uses.
            ProjInfoGridStoredSettings = GUI, // The names that nmProtocol uses.
            Protocol = ParamProtocol, ChartOption = GUI, State = Other, // The names that nmParamStudies uses.
            NoChanges = Clean, Undefined = Clean, IsDirtyByIsDirty = Other, Data = Other, ProjectData = Other, CalcProtocol = TaskProtocol, Calcuated = TaskProtocol, Results = TaskProtocol, ParamStudioProtocol = ParamProtocol,
            dfNone = Clean, // The name that 034 uses.
            ProjInfo = ModelParameters, ModelInfo = ModelSettings, Tasks = TaskParameters, Settings = TaskSettings, GraphView = GUI, GridView = GUI // The same values under the names that nmMain uses.
        }

        public enum FillProtocolPointResult
        {
            /// <summary>
            /// Ok is 0 and is the default value.
            /// </summary>
            Ok,
            InputNotFound,
            OutputNotFound
        }

        public enum IndexShiftDirection
        {
            /// <summary>
            /// Explicit values, so Decrease is 0 and Increase is 1 when cast to int.
            /// </summary>
            Decrease = 0,
            Increase = 1
        }
        
        public enum NotifyCodes
        {
            /// <summary>
            /// Implicitly numbered 0 to 6. Inserting a member before SelectSafeFileRequest shifts
            /// the numbers that follow it.
            /// </summary>
            TaskSelectedIndexChanged,
            StudySelectedIndexChanged,
            BeforeAbnormalTermination,
            AfterAbnormalTermination,
            PlmTableDlgUpdateRequest,
            PlmParamLinksRequest,
            SelectSafeFileRequest,
            /// <summary>
            /// The same value as PlmTableDlgUpdateRequest, which is 4.
            /// </summary>
            EC_PlmTableDlgUpdate = PlmTableDlgUpdateRequest // The names that nmTaskSetting uses.
        }

        /// <summary>
        /// Returns object so a handler can hand a result back to the raiser. With several handlers
        /// attached, invoking the delegate returns only the last handler's result.
        /// </summary>
        public delegate object NotifyEventHandler(object sender, nmProjInfoCls.NotifyCodes code, object info);

        /// <summary>
        /// The callback receives the destination path of the report.
        /// </summary>
        public delegate void SaveToOpmxCallback(string reportFileDstPath);
        

        public enum SortedParamsRetModes
        {
            /// <summary>
            /// OnlyNames is 0, ProjParam 1 and TaskParam 2, followed by the explicit 4 and 8.
            /// ProjParam | TaskParam is 3, which has no name, and TaskParam | WithSynthetics is 10.
            /// </summary>
            OnlyNames,
            ProjParam,
            TaskParam,
            ProtocolNameLimited = 4, WithSynthetics = 8 // the flags that nmGraphs passes; GetSortedParams gives task parameters for them
        }

        public enum TransfersCollectConditions
        {
            /// <summary>
            /// Permitted is 0 and is the default. All is the same value, and CatalogPlaceModelOnly
            /// equals Forbidden, which is 1.
            /// </summary>
            Permitted,
            Forbidden,
            All = Permitted, CatalogPlaceModelOnly = Forbidden // The same values under the names that nmProjSettings uses.
        }
        
        public enum XmlStorageFlags
        {
            /// <summary>
            /// Each part is one bit, so parts combine with | and All &amp; ~SafeFiles equals
            /// AllWithoutSafeFiles.
            /// </summary>
            None = 0x0,
            Project = 0x01,
            Tasks = 0x02,
            ParamStudies = 0x04,
            Protocols = 0x08,
            Connections = 0x10,
            Filters = 0x20,
            GUI = 0x40,
            SafeFiles = 0x80,
            /// <summary>
            /// Sums to 0x7F: every part except SafeFiles.
            /// </summary>
            AllWithoutSafeFiles = 0x01 | 0x02 | 0x04 | 0x08 | 0x10 | 0x20 | 0x40,
            /// <summary>
            /// Sums to 0xFF, so Template and the other All aliases also include SafeFiles.
            /// </summary>
            All = 0x01 | 0x02 | 0x04 | 0x08 | 0x10 | 0x20 | 0x40 | 0x80,
            IncludeAll = All, XmlStorageAll = All, IncludeModelsSettings = AllWithoutSafeFiles, // The same values under the names that nmMain uses.
            Template = All, // The name that 034 saves a template under (its protocols cleared first).
            /// <summary>
            /// The Load names share bits. LoadCrashInfo and LoadTimeLine are both Protocols, so
            /// requesting one selects the other, and LoadGraphChartGrid is 0x44.
            /// </summary>
            LoadRuntime = Project, LoadMetaData = Project, LoadRuntimeParams = Tasks, LoadCrashInfo = Protocols, LoadTimeLine = Protocols, LoadOnlineSettings = Connections, LoadNetMessages = Connections, LoadGraphChartGrid = GUI | ParamStudies // The parts that nmMain loads by these names.
        }
        
        public enum iosoProjCopyTaskMode
        {
            /// <summary>
            /// No is 0 and the other modes are distinct powers of two.
            /// </summary>
            No = 0,
            SelectedTask = 1,
            SelectedStudy = 2,
            SharedSynchronized = 4,
            All = 8
        }
    }
}
