using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

using System.Runtime.Serialization;
using nmShared;
using static nmProjInfo.nmProjInfoHelper;
using nmNetworkTools;
using System.Security.Cryptography;
using System.Drawing;
using nmSharedConst;
using nmMUI;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : InmSerializeHelperSite, ISerializable
    {
        #region Constants

        /// <summary>
        /// Keys for extra project properties; the string values are the stored names, so changing
        /// one breaks reading of data saved under the old name.
        /// </summary>
        public class ExPropertyNames
        {
            //Control elements
            public const string PlmParams = "plm_params";
            /// <summary>
            /// Stored name for links between plm parameters.
            /// </summary>
            public const string PlmParamLinks = "plm_param_links";
            /// <summary>
            /// Stored name for the list of favorite plm parameters.
            /// </summary>
            public const string PlmFavoriteParams = "plm_favorite_params";
        }

        #endregion
        #region Structs

        /// <summary>
        /// Default constants for iosoProj
        /// </summary>
        public partial class DefaultProject
        {
            #region Methods

            /// <summary>
            /// Save project to file.
            /// </summary>
            /// <param name="path">project file path.</param>
            /// <param name="path2">Settings file path.</param>
            public void Save(string path, string path2)
            {
                // Remember both paths so the parameterless Save() writes back to the same pair of
                // files.
                _path = path;
                _path2 = path2;

                //Make sure that default project instance is initialized correctly
                CheckInit();

                //Open files
                iosoIniFile f = new iosoIniFile(path, true);
                // Two files are written: f takes project-level settings and f2 takes shared
                // settings such as network, filters, task defaults, agents and colors. Each value
                // must go to the same file its reader expects.
                iosoIniFile f2 = new iosoIniFile(path2, true);

                // Section and key names are the on-disk format; renaming either leaves older files
                // with values that are no longer read.
                f.Write("AutoSave", "Enabled", Project.bAutoSave);
                f.Write("AutoSave", "RepeatCallInterval", Project.iAutoSaveEveryNum);
                // The autosave entries are written as three separate keys, so a reader can pick up
                // each one on its own.
                f.Write("AutoSave", "Delay", Project.AutoSaveDelay);
                f.Write("Snapshot", "Save2Disk", Project.bSaveSnapshot2Disk);
                f.Write("Snapshot", "Send2Email", Project.bSendSnapshot2Email);
                f.Write("Snapshot", "CreateEveryMin", Project.iCreateSnapshotEveryMin);
                f.Write("Snapshot", "Name", Project.sSnapshotName);
                f.Write("Snapshot", "SaveFolder", Project.sSnapshotSaveFolder);
                f.Write("Snapshot", "SendToEmail", Project.sSnapshotSendToEmail);
                f.Write("Snapshot", "SendFromEmail", Project.sSnapshotSendFromEmail);
                // Written protected for the current user (Base64), not in plain text, in the same
                // file as the rest of the snapshot settings; Load unprotects it.
                f.Write("Snapshot", "SendFromEmailPassword", Convert.ToBase64String(ProtectedData.Protect(
                    System.Text.Encoding.UTF8.GetBytes(Project.sSnapshotSendFromEmailPassword), null, DataProtectionScope.CurrentUser)));
                f.Write("Snapshot", "SMTPServer", Project.sSnapshotSMTPServer);
                f.Write("Snapshot", "SMTPServerPort", Project.iSnapshotSMTPServerPort);
                f.Write("Snapshot", "EMailUseSSL", Project.bSnapshotEMailUseSSL);
                // Enums are stored as their integer value, so reordering or renumbering
                // SnapshotType changes the meaning of saved files.
                f.Write("Snapshot", "SnapshotType", (int)Project.SnapshotType);
                f.Write("Snapshot", "UseExternalXSLTransormForSnapshotXMLData", Project.bUseExternalXSLTransormForSnapshotXMLData);
                f.Write("Snapshot", "ExternalXSLFileName", Project.sExternalXSLFileName);
                f.Write("Storage", "PrivatePath", Project.StoragePrivatePath);
                f.Write("Storage", "PublicPath", Project.StoragePublicPath);

                // The client port goes to the second file, not the project file.
                f2.Write("Net", "ClientPort", Project.iGUIRecivePort);
                // The crash display modes are stored as integers, like the other enums here.
                f.Write("Crash", "ShowType", (int)Project.CrashInfoSettings.ShowType);
                f.Write("Crash", "UnknownShowType", (int)Project.CrashInfoSettings.UnknownShowType);

                // Goes to the first file, while the per-protocol filter flags below go to the
                // second.
                f.Write("Filters", "DefaultInitFiltersFormTask", Project.Tasks.DefaultInitFiltersFormTask);
                // The default task filter comes from Task, not Project. The key says
                // ConstraintsPrecision but the value is UseObjectivePrecision.
                f2.Write("Filter", "TaskProtocol_UseConstraintsPrecision", Task.Filter.m_FilterSettings.UseObjectivePrecision);
                f2.Write("Filter", "TaskProtocol_ShowFilteredOnly", Task.Filter.m_FilterSettings.ShowFilteredOnly);
                // One pair of keys per protocol filter: task, parameter studies and overall (the
                // calculation protocol).
                f2.Write("Filter", "ParamStudiesProtocol_UseConstraintsPrecision", Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                f2.Write("Filter", "ParamStudiesProtocol_ShowFilteredOnly", Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly);
                f2.Write("Filter", "OverallProtocol_UseConstraintsPrecision", Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                f2.Write("Filter", "OverallProtocol_ShowFilteredOnly", Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly);

                // These are shared graph constants, not Project settings, so every save writes the
                // current values of the constants.
                f2.Write("Graph_Shared_Matrix", "SelectionThickness", (double)nmGraphMatrixConst.cfSelectionLineWidth);
                // The selection color of the graph matrix goes to the shared second file.
                f2.Write("Graph_Shared_Matrix", "SelectionColor", nmGraphMatrixConst.clrSelectionLineColor);

                //Save project wide graph settings.
                f.Write("Graph_ParamStudies_", "ViewMode", Project.ParamStudioGraphSettings.ViewMode);
                // Always writes exactly 6 graph slots, so Graps must hold at least 6 entries.
                // Section numbers are 1-based: Graps[0] becomes "Graph_ParamStudies_1".
                for (int i = 0; i < 6; i++)
                {
                    // The base section "Graph_ParamStudies_" with no number holds only ViewMode;
                    // the numbered sections hold the graphs.
                    Save(f, "Graph_ParamStudies_" + (i + 1).ToString(), Project.ParamStudioGraphSettings.Graps[i]);
                }

                // Same layout for task graphs: ViewMode in the unnumbered section, then six
                // numbered sections.
                f.Write("Graph_Task_", "ViewMode", Task.GraphSettings.ViewMode);
                // Task.GraphSettings.Graps must also hold at least 6 entries.
                for (int i = 0; i < 6; i++)
                {
                    // For example, i = 5 writes the section "Graph_Task_6".
                    Save(f, "Graph_Task_" + (i + 1).ToString(), Task.GraphSettings.Graps[i]);
                }

                //Save global settings related to GUI components
                f.Write("ParamStudies", "CurrentPresentation", (int)Project.ParamStudioCurrentPresentation);
                // The presentation is stored as an int and the tracks-visible value as it is.
                f.Write("ParamStudies", "CurrentTracksVisible", Project.ParamStudioCurrentTracksVisible);
                // These are defaults for the task template, not for any one task.
                f.Write("Task", "CurrentPresentation", (int)Task.CurrentPresentation);
                f.Write("Task", "CurrentTracksVisible", Task.CurrentTracksVisible);

                //Save global settings of some attributes of task, which are supported by nmTaskInfo.
                f2.Write("Task", "Description", Task.Description);
                // The default task name and description seed the tasks that ApplyTo updates.
                f2.Write("Task", "Name", Task.Name);

                //Save OPTIMIZATION attributes of nmTaskInfo instance
                f2.Write("Task_Algorithm", "AccuracyOfConstraintsObjective", Task.AccuracyOfConstraintsObjective);
                // The accuracies are taken from the template task and written to the shared file.
                f2.Write("Task_Algorithm", "AccuracyOfSolution", Task.AccuracyOfSolution);
                // The execution limit is split into four keys, one per field: days, hours, minutes
                // and iterations.
                f2.Write("Task_ExecLimit", "Days", Task.ExecLimit.Days);
                f2.Write("Task_ExecLimit", "Hours", Task.ExecLimit.Hours);
                f2.Write("Task_ExecLimit", "Minutes", Task.ExecLimit.Minutes);
                // The iteration limit is stored next to the time limits in the same section.
                f2.Write("Task_ExecLimit", "Iterations", Task.ExecLimit.Iterations);

                // Only this flag of InitialPoints is kept as a default.
                f2.Write("Task_InitialPoints", "FullProtocolFilter", Task.InitialPoints.bFullProtocolFilter);

                //Save global Agents Settings
                Save(f2, "AgentInfoManager_Default", Project.AgentInfoManager.Default);
                // The counter starts at 0 and is incremented before use, so the agent sections are
                // numbered 1..N. The default agent has its own section and is not counted.
                int i1 = 0;
                // An empty list writes only the default agent section. Sections left in the file
                // from an earlier, longer list are not removed here.
                foreach (iosoAgentInfo item in Project.AgentInfoManager.List)
                {
                    // With three agents this writes "AgentInfoManager_1" to "AgentInfoManager_3".
                    i1++;
                    // Each agent goes to the second file through the section-based Save overload.
                    Save(f2, "AgentInfoManager_" + i1.ToString(), item);
                }

                //Save global project settings about colors
                #region Status_Chart_Color...

                f2.Write("Status_Chart_Color", "Running", nmMUISupport.clrChartColorRunningForModel);
                // The chart colors come from static UI settings, not from Project.
                f2.Write("Status_Chart_Color", "Waiting", nmMUISupport.clrChartColorWaitingForModel);
                f2.Write("Status_Chart_Color", "Finished", nmMUISupport.clrChartColorFinishedForModel);
                f2.Write("Status_Chart_Color", "Background", nmMUISupport.clrBackColorStatusChart);

                // The list-view status colors are separate from the chart colors and have no
                // Background key.
                f2.Write("Status_List_Color", "Running", nmMUISupport.clrStatusListViewColorRunningForModel);
                f2.Write("Status_List_Color", "Waiting", nmMUISupport.clrStatusListViewColorWaitingForModel);
                f2.Write("Status_List_Color", "Finished", nmMUISupport.clrStatusListViewColorFinishedForModel);

                // The editor fore and back sections use the same key names, so a key means
                // different colors depending on its section.
                f2.Write("Status_FileEditor_ForeColor", "Default", nmMUISupport.clrForeColorDefault);
                f2.Write("Status_FileEditor_ForeColor", "RefPoint", nmMUISupport.clrForeColorRefPoint);
                f2.Write("Status_FileEditor_ForeColor", "ParamIn", nmMUISupport.clrForeColorParamIn);
                f2.Write("Status_FileEditor_ForeColor", "ParamTransfer", nmMUISupport.clrForeColorParamTransfer);
                f2.Write("Status_FileEditor_ForeColor", "ParamOut", nmMUISupport.clrForeColorParamOut);
                f2.Write("Status_FileEditor_ForeColor", "ParamString", nmMUISupport.clrForeColorParamString);
                // Text is the last key of the fore-color section.
                f2.Write("Status_FileEditor_ForeColor", "Text", nmMUISupport.clrForeColorText);

                f2.Write("Status_FileEditor_BackColor", "Default", nmMUISupport.clrBackColorDefault);
                f2.Write("Status_FileEditor_BackColor", "RefPoint", nmMUISupport.clrBackColorRefPoint);
                // The ParamIn and ParamOut keys take the "Fixed" back colors.
                f2.Write("Status_FileEditor_BackColor", "ParamIn", nmMUISupport.clrBackColorParamInFixed);
                f2.Write("Status_FileEditor_BackColor", "ParamTransfer", nmMUISupport.clrBackColorParamTransfer);
                // The ParamOut key takes the fixed back color, like ParamIn above.
                f2.Write("Status_FileEditor_BackColor", "ParamOut", nmMUISupport.clrBackColorParamOutFixed);
                f2.Write("Status_FileEditor_BackColor", "ParamString", nmMUISupport.clrBackColorParamString);
                f2.Write("Status_FileEditor_BackColor", "Text", nmMUISupport.clrBackColorText);

                // The grid colors go to the first file, unlike the other color groups.
                f.Write("Status_Grid_BackColor", "Disabled", nmGridConst.BackColorDisabled);
                f.Write("Status_Grid_BackColor", "Enabled", nmGridConst.BackColorEnabled);
                f.Write("Status_Grid_BackColor", "Null", nmGridConst.BackColorValueNull);
                f.Write("Status_Grid_BackColor", "Abnormal", nmGridConst.BackColorValueAbnormal);
                f.Write("Status_Grid_BackColor", "Pareto", nmGridConst.BackColorValuePareto);
                // The back colors include NotInFilter, which the fore colors do not have.
                f.Write("Status_Grid_BackColor", "NotInFilter", nmGridConst.BackColorNotIncludedInFilter);

                // The fore-color section has TextChanged where the back-color section has
                // NotInFilter.
                f.Write("Status_Grid_ForeColor", "Disabled", nmGridConst.ForeColorDisabled);
                f.Write("Status_Grid_ForeColor", "Enabled", nmGridConst.ForeColorEnabled);
                f.Write("Status_Grid_ForeColor", "Null", nmGridConst.ForeColorValueNull);
                f.Write("Status_Grid_ForeColor", "Abnormal", nmGridConst.ForeColorValueAbnormal);
                f.Write("Status_Grid_ForeColor", "Pareto", nmGridConst.ForeColorValuePareto);
                // TextChanged is the last key of the fore-color section.
                f.Write("Status_Grid_ForeColor", "TextChanged", nmGridConst.ForeColorValueTextChanged);

                // The navigation panel color is stored in the shared file.
                f2.Write("NvgPanel", "BackColor", nmNvgPanelConst.BackColor);
                #endregion

                #region Result Viewers
                // The viewer sections are numbered from 1. With no viewers, none are written.
                for (int i = 0; i < Project.ResultViewers.Count; i++)
                {
                    // For example, ResultViewers[0] goes to section "ResultViewer_1".
                    Save(f, "ResultViewer_" + (i + 1).ToString(), Project.ResultViewers[i]);
                }
                #endregion

                #region External Post processing calculation and gradient colors
                //Calculations post processing
                f.Write("External_PostProcessor", "Used", Project._bUseCalcPostProcessing);
                // The post-processing values are read straight from the private fields of Project.
                f.Write("External_PostProcessor", "ExeFile", Project._sCalcPostProcessingExeName);
                // The parameter string is stored with the exe name in the same section.
                f.Write("External_PostProcessor", "Params", Project._sCalcPostProcessingParamString);
                //Gradient color map
                f2.Write("Gradient", "Brightness", Project.GradientBrightness);
                // The brightness and blur values come before the list of colors.
                f2.Write("Gradient", "Blur", Project.GradientBlur);
                // The keys are Color1..ColorN in list order. Reading them back in order gives the
                // same gradient.
                for (int i = 0; i < Project.GradientColors.Count; i++)
                {
                    // With three colors this writes the keys Color1, Color2 and Color3.
                    f2.Write("Gradient", "Color" + (i + 1).ToString(), Project.GradientColors[i]);
                }
                #endregion

                // Nothing above is saved to disk until these calls, so a failure before them
                // leaves both files unchanged.
                f.Save();
                // The second file is saved after the first. If saving f fails, f2 is not saved.
                f2.Save();
            }
            /// <summary>
            /// Save project to file.
            /// </summary>
            public void Save()
            {
                // Uses the last paths given, or the default ioso.ini and ioso2.ini next to the
                // assembly.
                this.Save(_path, _path2);
            }
            /// <summary>
            /// Apply values form this instance to target nmProjInfoCls instance.
            /// </summary>
            /// <param name="target"></param>
            public void ApplyTo(nmProjInfoCls target)
            {
                // Copies the default values from Project into target field by field. target must
                // not be null.
                target.bAutoSave = Project.bAutoSave;
                target.iAutoSaveEveryNum = Project.iAutoSaveEveryNum;
                target.AutoSaveDelay = Project.AutoSaveDelay;
                target.bSaveSnapshot2Disk = Project.bSaveSnapshot2Disk;
                target.bSendSnapshot2Email = Project.bSendSnapshot2Email;
                target.iCreateSnapshotEveryMin = Project.iCreateSnapshotEveryMin;
                target.sSnapshotName = Project.sSnapshotName;
                target.sSnapshotSaveFolder = Project.sSnapshotSaveFolder;
                target.sSnapshotSendToEmail = Project.sSnapshotSendToEmail;
                target.sSnapshotSendFromEmail = Project.sSnapshotSendFromEmail;
                target.sSnapshotSendFromEmailPassword = Project.sSnapshotSendFromEmailPassword;
                target.sSnapshotSMTPServer = Project.sSnapshotSMTPServer;
                target.iSnapshotSMTPServerPort = Project.iSnapshotSMTPServerPort;
                target.bSnapshotEMailUseSSL = Project.bSnapshotEMailUseSSL;
                target.SnapshotType = Project.SnapshotType;
                target.bUseExternalXSLTransormForSnapshotXMLData = Project.bUseExternalXSLTransormForSnapshotXMLData;
                target.sExternalXSLFileName = Project.sExternalXSLFileName;
                // IsSnapshotProject is copied but is not written by Save.
                target.IsSnapshotProject = Project.IsSnapshotProject;
                target.StoragePrivatePath = Project.StoragePrivatePath;
                target.StoragePublicPath = Project.StoragePublicPath;

                // The port value is copied to the target.
                target.iGUIRecivePort = Project.iGUIRecivePort;
                // Only the two show modes are copied; the rest of target.CrashInfoSettings is
                // kept.
                target.CrashInfoSettings.ShowType = Project.CrashInfoSettings.ShowType;
                target.CrashInfoSettings.UnknownShowType = Project.CrashInfoSettings.UnknownShowType;

                // Only the two flags are copied; the rest of each filter's settings stays as it
                // was in target.
                target.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision = Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision;
                target.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly = Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly;
                target.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision = Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision;
                target.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly = Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly;

                // The presentation and tracks-visible values are copied as they are.
                target.ParamStudioCurrentPresentation = Project.ParamStudioCurrentPresentation;
                target.ParamStudioCurrentTracksVisible = Project.ParamStudioCurrentTracksVisible;
                // The graph settings get a copy, so later changes in target do not change the
                // defaults.
                target.ParamStudioGraphSettings = Project.ParamStudioGraphSettings.GetCopy();

                // The filter-form default is copied to target.Tasks.
                target.Tasks.DefaultInitFiltersFormTask = Project.Tasks.DefaultInitFiltersFormTask;

                // Every existing task in target gets the template values; tasks added later do
                // not.
                foreach (nmTaskInfo item in target.Tasks)
                {
                    // A new copy is made for each task, so objects such as GraphSettings are not
                    // shared between tasks.
                    nmTaskInfo tmp = Task.CreateCopy(false);

                    // Only the two filter flags are copied from the template filter.
                    item.Filter.m_FilterSettings.UseObjectivePrecision = tmp.Filter.m_FilterSettings.UseObjectivePrecision;
                    item.Filter.m_FilterSettings.ShowFilteredOnly = tmp.Filter.m_FilterSettings.ShowFilteredOnly;

                    // Taken from this task's own copy, so the task gets its own instance.
                    item.GraphSettings = tmp.GraphSettings;
                    item.CurrentPresentation = tmp.CurrentPresentation;
                    item.CurrentTracksVisible = tmp.CurrentTracksVisible;
                    // Every task receives the same default name and description.
                    item.Description = tmp.Description;
                    item.Name = tmp.Name;
                    item.AccuracyOfConstraintsObjective = tmp.AccuracyOfConstraintsObjective;
                    item.AccuracyOfSolution = tmp.AccuracyOfSolution;
                    // The whole execution limit is replaced.
                    item.ExecLimit = tmp.ExecLimit;
                    // Only the FullProtocolFilter flag of InitialPoints is replaced.
                    item.InitialPoints.bFullProtocolFilter = tmp.InitialPoints.bFullProtocolFilter;

                    //Apply shared graph settings to ResultGUIProfiles of the task
                    for (int i = 0; i < item._arrResultGUIProfiles.Count; i++)
                    {
                        // The profile is cast, changed, then written back below. Writing it back
                        // keeps the change even if ResultGUIProfile is a value type.
                        ResultGUIProfile profile = (ResultGUIProfile)item._arrResultGUIProfiles[i];
                        // Each profile gets its own copy of the task graph settings that were just
                        // set.
                        profile.GraphSettings = item.GraphSettings.GetCopy();
                        // Stores the changed profile back in the list at the same index.
                        item._arrResultGUIProfiles[i] = profile;
                    }
                }

                // The same objects are assigned, not copies, so target and the defaults share the
                // agent manager and the viewer list.
                target.AgentInfoManager = Project.AgentInfoManager;
                // ResultViewers is assigned the same way, with no copy.
                target.ResultViewers = Project.ResultViewers;
            }

            #endregion
            /// <summary>
            /// Current project file
            /// </summary>
            string _path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "ioso.ini";
            /// <summary>
            /// Current settings file.
            /// </summary>
            string _path2 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + "ioso2.ini";
            /// <summary>
            /// Project 
            /// </summary>
            public nmProjInfoCls Project = new nmProjInfoCls();
        }
        /// <summary>
        /// Event args for ApproximizerNeedRun event.
        /// </summary>
        public class NeedRunApproximizerEventArgs
        {
            /// <summary>
            /// Command line arguments
            /// </summary>
            public string CommandLineArguments;
            /// <summary>
            /// Wait until the approximizer exits.
            /// </summary>
            public bool Wait;
            /// <summary>
            /// Callback. for async mode. it will be called after the approximizer exits.
            /// </summary>
            public SimpleCallBack Callback;

            /// <summary>
            /// Default constructor
            /// </summary>
            public NeedRunApproximizerEventArgs() : this(null, false, null)
            {

            }
            /// <summary>
            /// Create a new instance and set all member variables.
            /// </summary>
            /// <param name="commandLineArguments"></param>
            /// <param name="wait"></param>
            /// <param name="callback"></param>
            public NeedRunApproximizerEventArgs(string commandLineArguments, bool wait, SimpleCallBack callback)
            {
                // Any of these values may be null or false. The default constructor passes null,
                // false and null.
                CommandLineArguments = commandLineArguments;
                // When false, the caller relies on Callback to learn that the process has exited.
                Wait = wait;
                // May be null.
                Callback = callback;
            }
        }
        /// <summary>
        /// Source of a point taken from a parametric study.
        /// </summary>
        public class ParametricStudyPointSource
        {
            /// <summary>
            /// Study ID.
            /// </summary>
            public uint StudyID;
            /// <summary>
            /// Call index.
            /// </summary>
            public int CallIndex = -1;

            /// <summary>
            /// Default constructor
            /// </summary>
            public ParametricStudyPointSource()
            {

            }
            /// <summary>
            /// Create a new instance and set all member variables.
            /// </summary>
            /// <param name="idStudy"></param>
            /// <param name="callIndex"></param>
            public ParametricStudyPointSource(uint idStudy, int callIndex)
            {
                // StudyID is not set by the default constructor, so it stays 0.
                StudyID = idStudy;
                // CallIndex -1 is the default set by the field initializer.
                CallIndex = callIndex;
            }
        }
        /// <summary>
        /// Connection status types.
        /// </summary>
        public enum ConnectionStatusTypes
        {
            /// <summary>
            /// Not tested(must be)
            /// </summary>
            Untested,
            /// <summary>
            /// tested and everything is ok.
            /// </summary>
            Ok,
            /// <summary>
            /// tested and something wrong.
            /// </summary>
            Fail,
        }
        /// <summary>
        /// Dirty changed event handler
        /// </summary>
        public delegate void DirtyChangedEventHandler();
        /// <summary>
        /// Flags must be used when something being changed to indicate how/what is changed.
        /// </summary>
        public enum DirtyFlags
        {
            /// <summary>
            /// No any changes
            /// </summary>
            Clean,
            /// <summary>
            /// Unclassified changes
            /// </summary>
            Other = 0x1,
            /// <summary>
            /// All task protocols.
            /// </summary>
            TaskProtocol = 0x2,
            /// <summary>
            /// Param studies protocol.
            /// </summary>
            ParamProtocol = 0x4,

            /// <summary>
            /// Some critical change in model parameters. it will reset everything , so you must set it if you modify something.
            /// </summary>
            ModelParametersCritical = 0x8,
            /// <summary>
            /// Some none critical change in model parameter.
            /// </summary>
            ModelParameters = 0x10,
            /// <summary>
            /// model settings change, may not reset anything.
            /// </summary>
            ModelSettings = 0x20,

            /// <summary>
            /// Some critical change in task parameters. it will reset the task(default task , excluding param study and other tasks), so you must set it if you modify something.
            /// </summary>
            TaskParametersCritical = 0x40,
            /// <summary>
            /// Some none critical change in task parameter.
            /// </summary>
            TaskParameters = 0x80,
            /// <summary>
            /// task settings change, may not reset anything.
            /// </summary>
            TaskSettings = 0x100,
            /// <summary>
            /// GUI changes.
            /// </summary>
            GUI = 0x200,
        }
        /// <summary>
        /// Result code of FillProtocolPointHelper
        /// </summary>
        public enum FillProtocolPointResult
        {
            /// <summary>
            /// Everything is Ok.
            /// </summary>
            Ok,

            /// <summary>
            /// InputNotFound
            /// </summary>
            InputNotFound,

            /// <summary>
            /// OutputNotFound
            /// </summary>
            OutputNotFound,
        }
        /// <summary>
        /// Index shift direction.
        /// </summary>
        public enum IndexShiftDirection
        {
            /// <summary>
            /// Decrease
            /// </summary>
            Decrease,
            /// <summary>
            /// Increase
            /// </summary>
            Increase
        }
        /// <summary>
        /// Codes definde for notifications
        /// </summary>
        public enum NotifyCodes
        {
            /// <summary>
            /// Notification code on task selection change
            /// </summary>
            TaskSelectedIndexChanged,
            /// <summary>
            /// Notification code on study selection change
            /// </summary>
            StudySelectedIndexChanged,
            /// <summary>
            /// Notification code before project need be kiled. nmTaskDetailsMgr will terminate any working function ,after this notification finished, before IsReady set true
            /// </summary>
            BeforeAbnormalTermination,
            /// <summary>
            /// Notification code after project need be kiled. When this notification finished, the process will be killed.
            /// </summary>
            AfterAbnormalTermination
        }
        /// <summary>
        /// Notify event handler
        /// </summary>
        public delegate object NotifyEventHandler(object sender, NotifyCodes code, object info);
        /// <summary>
        /// Callback of SaveToOpmx.
        /// </summary>
        /// <param name="reportFileDstPath">path of report file in dest archieve.</param>
        public delegate void SaveToOpmxCallback(string reportFileDstPath);
        /// <summary>
        /// Flags to Mode why GetSortedParamsNames should to return.
        /// </summary>
        public enum SortedParamsRetModes
        {
            /// <summary>
            /// Only params names of filters getter returns
            /// </summary>
            OnlyNames,

            /// <summary>
            /// Params name of filters setter returns
            /// </summary>
            ProjParam,

            /// <summary>
            /// Params name,which got from task of current task,of filters setter returns .
            /// </summary>
            TaskParam
        }
        /// <summary>
        /// Some flags of xml files are nessesary to save.
        /// </summary>
        public enum XmlStorageFlags
        {
            /// <summary>
            /// Store nothing
            /// </summary>
            None = 0,

            /// <summary>
            /// ProjectFile Files project information file
            /// </summary>
            Project = 1,

            /// <summary>
            /// Tasks file
            /// </summary>
            Tasks = 2,

            /// <summary>
            /// ParamStudies tasks
            /// </summary>
            ParamStudies = 4,

            /// <summary>
            /// ProtocolFile files of each tasks(Tasks, ParamStudies ,...)
            /// </summary>
            Protocols = 8,

            /// <summary>
            /// Connection
            /// </summary>
            Connections = 16,

            /// <summary>
            /// Filters
            /// </summary>
            Filters = 32,

            /// <summary>
            /// Settings file
            /// </summary>
            GUI = 64,

            /// <summary>
            /// External safe messurment file
            /// </summary>
            SafeFiles = 128,

            /// <summary>
            /// All without safe files
            /// </summary>
            AllWithoutSafeFiles = Project + Tasks + ParamStudies + Protocols + Connections + Filters + GUI,

            /// <summary>
            /// Store all
            /// </summary>
            All = 255
        }
        /// <summary>
        /// Enumeration for copy task mode in task detail manager.
        /// </summary>
        public enum iosoProjCopyTaskMode
        {
            /// <summary>
            /// No. disabled.
            /// </summary>
            No = 0,

            /// <summary>
            /// Copy only selected tasks.
            /// </summary>
            Selected = 1,

            /// <summary>
            /// Copy only shared tasks with synchro.
            /// </summary>
            SharedSynchronized = 2,

            /// <summary>
            /// Copy all tasks...
            /// </summary>
            All = 4 + 2 + 1,
        }

        #endregion
    }
}
