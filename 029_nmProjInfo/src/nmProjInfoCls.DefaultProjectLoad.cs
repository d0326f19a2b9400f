/*
 * Fills a newly created nmProjInfoCls from two INI files, and writes chart, agent and viewer
 * settings back to INI sections. Load(path, path2) keeps both paths and replaces Project with a
 * fresh object that holds one new task. It then reads the first file (iniDeclative) for autosave,
 * snapshot, crash, chart, curve, grid-color, viewer and storage settings. It reads the second file
 * (iniCommon) for network, filter, task, agent, status-color and gradient settings. Load also
 * assigns static fields of nmMUISupport, nmGridConst, nmGraphMatrixConst and nmNvgPanelConst, so
 * its effect reaches every user of those types in the process. The Save overloads nest: each
 * writes its own keys and hands sub-objects to another overload under the section name plus a
 * suffix such as "_Line" or "_Font".
 */
using iosoLog;
using nmMUI;
using nmShared;
using nmSharedConst;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace nmProjInfo
{
    public partial class nmProjInfoCls
        : InmSerializeHelperSite, ISerializable
    {
        #region Public Classes
        public partial class DefaultProject
        {
            /// <summary>
            /// path always feeds iniDeclative and path2 feeds iniCommon, so swapping the arguments
            /// makes every section be looked up in the other file. Every Read call passes the value
            /// its target already holds as the third argument.
            /// </summary>
            public void Load(string path, string path2)
            {
                // Stored so that the parameterless Load can read the same two files again.
                _path = path; _path2 = path2;
                // A new project object replaces the previous one before anything is read, so
                // values set on the old Project are not carried over. The Read calls below get
                // this fresh object's initial values as their third argument.
                Project = new nmProjInfoCls();
                Project.Tasks.AddNew();
                iosoIniFile iniDeclative = new iosoIniFile(path, true);
                // Sections are split between the files by section name, not by target object. For
                // example, Task/CurrentPresentation is read from iniDeclative, while
                // Task/Description and Task/Name come from iniCommon.
                iosoIniFile iniCommon = new iosoIniFile(path2, true);

                Project.bAutoSave = iniDeclative.Read("AutoSave", "Enabled", Project.bAutoSave);
                // INI key names do not always match property names, as with RepeatCallInterval
                // feeding iAutoSaveEveryNum here. Renaming a property leaves the key and existing
                // files unaffected, but renaming a key does not.
                Project.iAutoSaveEveryNum = iniDeclative.Read("AutoSave", "RepeatCallInterval", Project.iAutoSaveEveryNum);
                Project.AutoSaveDelay = iniDeclative.Read("AutoSave", "Delay", Project.AutoSaveDelay);

                Project.bSaveSnapshot2Disk = iniDeclative.Read("Snapshot", "Save2Disk", Project.bSaveSnapshot2Disk);
                Project.bSendSnapshot2Email = iniDeclative.Read("Snapshot", "Send2Email", Project.bSendSnapshot2Email);
                Project.iCreateSnapshotEveryMin = iniDeclative.Read("Snapshot", "CreateEveryMin", Project.iCreateSnapshotEveryMin);
                Project.sSnapshotName = iniDeclative.Read("Snapshot", "Name", Project.sSnapshotName);
                Project.sSnapshotSaveFolder = iniDeclative.Read("Snapshot", "SaveFolder", Project.sSnapshotSaveFolder);

                Project.sSnapshotSendToEmail = iniDeclative.Read("Snapshot", "SendToEmail", Project.sSnapshotSendToEmail);
                Project.sSnapshotSendFromEmail = iniDeclative.Read("Snapshot", "SendFromEmail", Project.sSnapshotSendFromEmail);
                // The stored text is decoded below as Base64, then passed to
                // ProtectedData.Unprotect with no extra entropy under CurrentUser scope, then read
                // as UTF-8. A value protected under another Windows account also fails there and
                // stays in its stored form.
                Project.sSnapshotSendFromEmailPassword = iniDeclative.Read("Snapshot", "SendFromEmailPassword", Project.sSnapshotSendFromEmailPassword);
                // Save writes the password protected for the current user; a plain one of an older
                // file does not unprotect and is kept as it is.
                try { Project.sSnapshotSendFromEmailPassword = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(Project.sSnapshotSendFromEmailPassword), null, DataProtectionScope.CurrentUser)); }
                catch (Exception) { }
                // The unprotect step must stay directly after the password Read; placed earlier,
                // it would work on the property's initial value instead of the file's.
                Project.sSnapshotSMTPServer = iniDeclative.Read("Snapshot", "SMTPServer", Project.sSnapshotSMTPServer);
                Project.iSnapshotSMTPServerPort = iniDeclative.Read("Snapshot", "SMTPServerPort", Project.iSnapshotSMTPServerPort);
                Project.bSnapshotEMailUseSSL = iniDeclative.Read("Snapshot", "EMailUseSSL", Project.bSnapshotEMailUseSSL);


                // The stored integer is cast straight to nmSnapshotType with no range check, so a
                // number matching no enum member is kept as that raw value.
                Project.SnapshotType = (nmSnapshotType)iniDeclative.Read("Snapshot", "SnapshotType", (int)Project.SnapshotType);
                Project.bUseExternalXSLTransormForSnapshotXMLData = iniDeclative.Read("Snapshot", "UseExternalXSLTransormForSnapshotXMLData", Project.bUseExternalXSLTransormForSnapshotXMLData);
                Project.sExternalXSLFileName = iniDeclative.Read("Snapshot", "ExternalXSLFileName", Project.sExternalXSLFileName);

                // The receive port is the only project setting in this stretch that comes from the
                // common file's Net section.
                Project.iGUIRecivePort = iniCommon.Read("Net", "ClientPort", Project.iGUIRecivePort);

                // Both crash settings are stored as integers and cast to their enums, with the
                // same lack of range checking as SnapshotType.
                Project.CrashInfoSettings.ShowType = (nmCrashInfoShowType)iniDeclative.Read("Crash", "ShowType", (int)Project.CrashInfoSettings.ShowType);
                Project.CrashInfoSettings.UnknownShowType = (nmCrashInfoUnknownShowType)iniDeclative.Read("Crash", "UnknownShowType", (int)Project.CrashInfoSettings.UnknownShowType);

                //filters
                Project.Tasks.DefaultInitFiltersFormTask = iniDeclative.Read("Filters", "DefaultInitFiltersFormTask", Project.Tasks.DefaultInitFiltersFormTask);
                // Task.Filter is created only when null, so the two reads below always have
                // settings to write into, and an existing filter keeps its other settings.
                if (Task.Filter == null) { Task.Filter = new nmFilter(); }
                // The key says UseConstraintsPrecision while the property is
                // UseObjectivePrecision; only the key must match the file.
                Task.Filter.m_FilterSettings.UseObjectivePrecision = iniCommon.Read("Filter", "TaskProtocol_UseConstraintsPrecision", Task.Filter.m_FilterSettings.UseObjectivePrecision);
                Task.Filter.m_FilterSettings.ShowFilteredOnly = iniCommon.Read("Filter", "TaskProtocol_ShowFilteredOnly", Task.Filter.m_FilterSettings.ShowFilteredOnly);

                // The same pair of keys, prefixed ParamStudiesProtocol_ here and OverallProtocol_
                // below, feed the project's ParamStudioProtocolFilter and CalcProtocolFilter from
                // the same Filter section.
                Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision = iniCommon.Read("Filter", "ParamStudiesProtocol_UseConstraintsPrecision", Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly = iniCommon.Read("Filter", "ParamStudiesProtocol_ShowFilteredOnly", Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly);

                Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision = iniCommon.Read("Filter", "OverallProtocol_UseConstraintsPrecision", Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly = iniCommon.Read("Filter", "OverallProtocol_ShowFilteredOnly", Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly);

                // shared
                nmGraphMatrixConst.cfSelectionLineWidth = iniCommon.Read("Graph_Shared_Matrix", "SelectionThickness", nmGraphMatrixConst.cfSelectionLineWidth);
                // These and the other TypeName.Field targets below are static members, so each
                // value applies process-wide and not only to this Project.
                nmGraphMatrixConst.clrSelectionLineColor = iniCommon.Read("Graph_Shared_Matrix", "SelectionColor", nmGraphMatrixConst.clrSelectionLineColor);

                //charts
                Project.ParamStudioGraphSettings.ViewMode = iniDeclative.Read("Graph_ParamStudies_", "ViewMode", Project.ParamStudioGraphSettings.ViewMode);
                // ViewMode is read from the section with a bare trailing underscore, and the six
                // slots from Graph_ParamStudies_1 to Graph_ParamStudies_6, with slot i+1 feeding
                // Graps[i]. Graps must therefore hold at least six entries.
                for (int i = 0; i < 6; i++) { Load(iniDeclative, "Graph_ParamStudies_" + (i + 1), Project.ParamStudioGraphSettings.Graps[i]); }
                Task.GraphSettings.ViewMode = iniDeclative.Read("Graph_Task_", "ViewMode", Task.GraphSettings.ViewMode);
                // Task charts follow the same six-slot scheme under the Graph_Task_ prefix.
                for (int i = 0; i < 6; i++) { Load(iniDeclative, "Graph_Task_" + (i + 1), Task.GraphSettings.Graps[i]); }

                //curves
                Project.ParamStudioCurrentPresentation = (RestCurVisPresentation)iniDeclative.Read("ParamStudies", "CurrentPresentation", (int)Project.ParamStudioCurrentPresentation);
                Project.ParamStudioCurrentTracksVisible = iniDeclative.Read("ParamStudies", "CurrentTracksVisible", Project.ParamStudioCurrentTracksVisible);

                // Presentation is stored as an integer and cast to RestCurVisPresentation, as with
                // the enums above.
                Task.CurrentPresentation = (RestCurVisPresentation)iniDeclative.Read("Task", "CurrentPresentation", (int)Task.CurrentPresentation);
                Task.CurrentTracksVisible = iniDeclative.Read("Task", "CurrentTracksVisible", Task.CurrentTracksVisible);

                //task
                nmMUISupport.nmTaskSettingCtldlgTaskDescription = Task.Description = iniCommon.Read("Task", "Description", nmMUISupport.nmTaskSettingCtldlgTaskDescription);
                // Here and in the line above, the chained assignment stores the value in both Task
                // and nmMUISupport. The fallback passed to Read is the nmMUISupport value, not
                // Task's current one.
                nmMUISupport.nmTaskSettingCtldlgTaskName = Task.Name = iniCommon.Read("Task", "Name", nmMUISupport.nmTaskSettingCtldlgTaskName);

                Task.AccuracyOfConstraintsObjective = iniCommon.Read("Task_Algorithm", "AccuracyOfConstraintsObjective", Task.AccuracyOfConstraintsObjective);
                Task.AccuracyOfSolution = iniCommon.Read("Task_Algorithm", "AccuracyOfSolution", Task.AccuracyOfSolution);

                // Days, Hours, Minutes and Iterations are read as four separate keys, with no
                // check on their ranges or on how they combine.
                Task.ExecLimit.Days = iniCommon.Read("Task_ExecLimit", "Days", Task.ExecLimit.Days);
                Task.ExecLimit.Hours = iniCommon.Read("Task_ExecLimit", "Hours", Task.ExecLimit.Hours);
                Task.ExecLimit.Minutes = iniCommon.Read("Task_ExecLimit", "Minutes", Task.ExecLimit.Minutes);
                Task.ExecLimit.Iterations = iniCommon.Read("Task_ExecLimit", "Iterations", Task.ExecLimit.Iterations);

                Task.InitialPoints.bFullProtocolFilter = iniCommon.Read("Task_InitialPoints", "FullProtocolFilter", Task.InitialPoints.bFullProtocolFilter);

                //agents
                Load(iniCommon, "AgentInfoManager_Default", Project.AgentInfoManager.Default);
                // The default agent comes from AgentInfoManager_Default first. Numbered sections
                // are then read from 1 upward. The loop has no upper bound and ends only at the
                // first index whose Address is null, empty or whitespace, so sections numbered
                // after that index are never read.
                for (int i = 1; ; i++)
                {
                    iosoAgentInfo agent = new iosoAgentInfo();
                    // Cleared before Load so that the blank test below can end the loop whenever
                    // Load leaves Address unset.
                    agent.Address = null;
                    Load(iniCommon, "AgentInfoManager_" + i, agent); //agent: will be reassigned by default values if the AgentInfoManager_" & i does not exist
                    // Each agent with a non-blank Address is passed to AgentInfoManager.Set in
                    // index order.
                    if (string.IsNullOrWhiteSpace(agent.Address)) { break; }
                    else { Project.AgentInfoManager.Set(agent); }
                }


                //status chart
                nmMUISupport.clrChartColorRunningForModel = iniCommon.Read("Status_Chart_Color", "Running", nmMUISupport.clrChartColorRunningForModel);
                // Status chart, list and file-editor colors all go straight into static
                // nmMUISupport fields from iniCommon.
                nmMUISupport.clrChartColorWaitingForModel = iniCommon.Read("Status_Chart_Color", "Waiting", nmMUISupport.clrChartColorWaitingForModel);
                nmMUISupport.clrChartColorFinishedForModel = iniCommon.Read("Status_Chart_Color", "Finished", nmMUISupport.clrChartColorFinishedForModel);
                nmMUISupport.clrBackColorStatusChart = iniCommon.Read("Status_Chart_Color", "Background", nmMUISupport.clrBackColorStatusChart);

                //status list
                nmMUISupport.clrStatusListViewColorRunningForModel = iniCommon.Read("Status_List_Color", "Running", nmMUISupport.clrStatusListViewColorRunningForModel);
                nmMUISupport.clrStatusListViewColorWaitingForModel = iniCommon.Read("Status_List_Color", "Waiting", nmMUISupport.clrStatusListViewColorWaitingForModel);
                nmMUISupport.clrStatusListViewColorFinishedForModel = iniCommon.Read("Status_List_Color", "Finished", nmMUISupport.clrStatusListViewColorFinishedForModel);

                //status file editor
                nmMUISupport.clrForeColorDefault = iniCommon.Read("Status_FileEditor_ForeColor", "Default", nmMUISupport.clrForeColorDefault);
                nmMUISupport.clrForeColorRefPoint = iniCommon.Read("Status_FileEditor_ForeColor", "RefPoint", nmMUISupport.clrForeColorRefPoint);
                nmMUISupport.clrForeColorParamIn = iniCommon.Read("Status_FileEditor_ForeColor", "ParamIn", nmMUISupport.clrForeColorParamIn);
                nmMUISupport.clrForeColorParamTransfer = iniCommon.Read("Status_FileEditor_ForeColor", "ParamTransfer", nmMUISupport.clrForeColorParamTransfer);
                nmMUISupport.clrForeColorParamOut = iniCommon.Read("Status_FileEditor_ForeColor", "ParamOut", nmMUISupport.clrForeColorParamOut);
                nmMUISupport.clrForeColorParamString = iniCommon.Read("Status_FileEditor_ForeColor", "ParamString", nmMUISupport.clrForeColorParamString);
                nmMUISupport.clrForeColorText = iniCommon.Read("Status_FileEditor_ForeColor", "Text", nmMUISupport.clrForeColorText);

                nmMUISupport.clrBackColorDefault = iniCommon.Read("Status_FileEditor_BackColor", "Default", nmMUISupport.clrBackColorDefault);
                nmMUISupport.clrBackColorRefPoint = iniCommon.Read("Status_FileEditor_BackColor", "RefPoint", nmMUISupport.clrBackColorRefPoint);
                // In the back-color section the ParamIn and ParamOut keys feed the ...Fixed
                // fields. In the fore-color section the same keys feed clrForeColorParamIn and
                // clrForeColorParamOut.
                nmMUISupport.clrBackColorParamInFixed = iniCommon.Read("Status_FileEditor_BackColor", "ParamIn", nmMUISupport.clrBackColorParamInFixed);
                nmMUISupport.clrBackColorParamTransfer = iniCommon.Read("Status_FileEditor_BackColor", "ParamTransfer", nmMUISupport.clrBackColorParamTransfer);
                nmMUISupport.clrBackColorParamOutFixed = iniCommon.Read("Status_FileEditor_BackColor", "ParamOut", nmMUISupport.clrBackColorParamOutFixed);
                nmMUISupport.clrBackColorParamString = iniCommon.Read("Status_FileEditor_BackColor", "ParamString", nmMUISupport.clrBackColorParamString);
                nmMUISupport.clrBackColorText = iniCommon.Read("Status_FileEditor_BackColor", "Text", nmMUISupport.clrBackColorText);

                //status grid
                nmGridConst.BackColorDisabled = iniDeclative.Read("Status_Grid_BackColor", "Disabled", nmGridConst.BackColorDisabled);
                // Grid colors come from iniDeclative, unlike the surrounding status colors, which
                // come from iniCommon.
                nmGridConst.BackColorEnabled = iniDeclative.Read("Status_Grid_BackColor", "Enabled", nmGridConst.BackColorEnabled);
                nmGridConst.BackColorValueNull = iniDeclative.Read("Status_Grid_BackColor", "Null", nmGridConst.BackColorValueNull);
                nmGridConst.BackColorValueAbnormal = iniDeclative.Read("Status_Grid_BackColor", "Abnormal", nmGridConst.BackColorValueAbnormal);
                nmGridConst.BackColorValuePareto = iniDeclative.Read("Status_Grid_BackColor", "Pareto", nmGridConst.BackColorValuePareto);
                nmGridConst.BackColorNotIncludedInFilter = iniDeclative.Read("Status_Grid_BackColor", "NotInFilter", nmGridConst.BackColorNotIncludedInFilter);
                nmGridConst.ForeColorDisabled = iniDeclative.Read("Status_Grid_ForeColor", "Disabled", nmGridConst.ForeColorDisabled);
                nmGridConst.ForeColorEnabled = iniDeclative.Read("Status_Grid_ForeColor", "Enabled", nmGridConst.ForeColorEnabled);
                nmGridConst.ForeColorValueNull = iniDeclative.Read("Status_Grid_ForeColor", "Null", nmGridConst.ForeColorValueNull);
                nmGridConst.ForeColorValueAbnormal = iniDeclative.Read("Status_Grid_ForeColor", "Abnormal", nmGridConst.ForeColorValueAbnormal);
                nmGridConst.ForeColorValuePareto = iniDeclative.Read("Status_Grid_ForeColor", "Pareto", nmGridConst.ForeColorValuePareto);
                // TextChanged exists only as a fore color; the back-color section has NotInFilter
                // instead.
                nmGridConst.ForeColorValueTextChanged = iniDeclative.Read("Status_Grid_ForeColor", "TextChanged", nmGridConst.ForeColorValueTextChanged);

                //nvg panel
                nmNvgPanelConst.BackColor = iniCommon.Read("NvgPanel", "BackColor", nmNvgPanelConst.BackColor);

                #region Viewers
                // The single-viewer keys of External_Viewer fall back to the project's own
                // _bUseResultViewer and related fields. They build a separate viewer that joins
                // the list only after the numbered viewers.
                var ViewerDefault = new iosoResultViewerInfo();
                ViewerDefault.Used = iniDeclative.Read("External_Viewer", "Used", Project._bUseResultViewer);
                ViewerDefault.ExeName = iniDeclative.Read("External_Viewer", "ExeFile", Project._sResultViewerExeName);
                ViewerDefault.ExtName = iniDeclative.Read("External_Viewer", "DataFileExtension", Project._sResultViewerExtName);
                ViewerDefault.ParamString = iniDeclative.Read("External_Viewer", "Params", Project._sResultViewerParamString);

                // The list is emptied and then refilled from ResultViewer_1 upward. Like the agent
                // loop, it stops at the first index whose tested field is blank.
                Project.ResultViewers.Clear();
                for (int i = 1; ; i++)
                {
                    iosoResultViewerInfo viewer = new iosoResultViewerInfo();
                    // ExeName, not Address, is the field nulled here and tested below.
                    viewer.ExeName = null;
                    Load(iniDeclative, "ResultViewer_" + i, viewer); //viewer: will be reassigned by default values if the ResultViewer_" & i does not exist
                    if (string.IsNullOrWhiteSpace(viewer.ExeName)) { break; }
                    else { Project.ResultViewers.Add(viewer); }
                }
                // ViewerDefault is handed to ResultViewerAdd only after the numbered viewers are
                // in the list. Unlike them, it is passed on whatever its ExeName holds.
                Project.ResultViewerAdd(ViewerDefault);
                // Post-processing settings go directly into the project's underscore fields rather
                // than through a viewer object.
                Project._bUseCalcPostProcessing = iniDeclative.Read("External_PostProcessor", "Used", Project._bUseCalcPostProcessing);
                Project._sCalcPostProcessingExeName = iniDeclative.Read("External_PostProcessor", "ExeFile", Project._sCalcPostProcessingExeName);
                Project._sCalcPostProcessingParamString = iniDeclative.Read("External_PostProcessor", "Params", Project._sCalcPostProcessingParamString);
                #endregion
                #region moChart
                Project.GradientBrightness = iniCommon.Read("Gradient", "Brightness", Project.GradientBrightness);
                // Brightness is clamped to -255..255. A stored 300 becomes 255 and -400 becomes
                // -255, while values inside the range pass unchanged.
                if (Project.GradientBrightness < -255) { Project.GradientBrightness = -255; }
                else if (Project.GradientBrightness > 255) { Project.GradientBrightness = 255; }
                Project.GradientBlur = iniCommon.Read("Gradient", "Blur", Project.GradientBlur);

                Project.GradientColors.Clear();
                // i runs from 1 to 8, reading Color1 to Color8. The loop does not stop at a
                // missing key, so gaps are allowed and the kept colors stay in key order.
                for (int i = 1; i < 9; i++)
                {
                    // Fully transparent black is the marker for "not read": a result equal to it
                    // counts as an absent key. A color stored as exactly that value is therefore
                    // dropped too.
                    Color tmp = Color.FromArgb(0, 0, 0, 0);
                    var readFromIni = iniCommon.Read("Gradient", "Color" + i.ToString(), tmp);
                    if (tmp != readFromIni)
                    {
                        Project.GradientColors.Add(readFromIni);
                    }
                }
                // The default colors are used only when no key was kept. For example, a file with
                // only Color3 set gives a one-color list.
                if (Project.GradientColors.Count == 0) { Project.GradientColors = GradientColorsDefault; }

                // The private path falls back to nmGetAdditionalFilePath.GetLocalTemplatesFolder()
                // rather than the project's current value, and the public path falls back to an
                // empty string.
                Project.StoragePrivatePath = iniDeclative.Read("Storage", "PrivatePath", nmGetAdditionalFilePath.GetLocalTemplatesFolder());
                Project.StoragePublicPath = iniDeclative.Read("Storage", "PublicPath", "");
                #endregion
            }
            /// <summary>
            /// Rereads the two files stored by the last Load(path, path2), again starting from a
            /// new Project.
            /// </summary>
            public void Load() { Load(_path, _path2); }

            #region Save
            /// <summary>
            /// Leaf of the Save chain for axis, column, border and bound lines. Type is written as
            /// its integer, and only Size.Width is written as Thickness.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmLine line)
            {
                file.Write(section, "Type", (int)line.Type);
                file.Write(section, "Thickness", line.Size.Width);
                file.Write(section, "Color", line.Color);
            }
            /// <summary>
            /// The column's own keys go in the given section and its border line goes in section +
            /// "_Border". For example, X_Histogram_ColumnsForSelectedPoint gets
            /// X_Histogram_ColumnsForSelectedPoint_Border.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmHistColumn col)
            {
                file.Write(section, "FillType", (int)col.FillType);
                file.Write(section, "Pattern", (int)col.hs);
                file.Write(section, "ForeColor", col.ColumnColor);
                Save(file, section + "_Border", col.ColumnLine);
            }
            /// <summary>
            /// The style string lists B, I, U and S for the flags that are set, then appends R when
            /// the font is neither bold nor italic. Regular gives "R", bold italic gives "BI",
            /// underlined regular gives "UR" and bold strikeout gives "BS".
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmFont nmfnt)
            {
                Font font = nmfnt.GetNetFont();
                file.Write(section, "Name", font.Name);
                file.Write(section, "Size", font.Size);

                string sStyle = "";
                if (font.Bold) sStyle += "B";
                if (font.Italic) sStyle += "I";
                if (font.Underline) sStyle += "U";
                if (font.Strikeout) sStyle += "S";
                if (!font.Bold && !font.Italic) sStyle += "R";
                file.Write(section, "Style", sStyle);
            }
            /// <summary>
            /// Digital labels write their show flag, Frequance, format and color, then their font
            /// under section + "_Font".
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmAxisDivisionDigital digit)
            {
                file.Write(section, "Show", digit.bRenderDig);
                file.Write(section, "Frequance", digit.Frequance);
                file.Write(section, "Format", digit.sFormat);
                file.Write(section, "Color", digit.Color);
                Save(file, section + "_Font", digit.nmfnt);
            }
            /// <summary>
            /// Shared by both division kinds: Show goes in the given section, the division line
            /// under "_Line" and its digital labels under "_Digital".
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmDivisionBase divMajor)
            {
                file.Write(section, "Show", divMajor.bDivRender);
                Save(file, section + "_Line", divMajor.DivisionLine);
                Save(file, section + "_Digital", divMajor.Digital);
            }
            /// <summary>
            /// Auto and AutoCount share the section with the base fields written by the cast call
            /// that follows.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmAxisMajorDivision divMajor)
            {
                file.Write(section, "Auto", divMajor.bAutomaticalSetting);
                file.Write(section, "AutoCount", divMajor.iAutomaticalDivNum);
                Save(file, section, (nmDivisionBase)divMajor);
            }
            /// <summary>
            /// Count shares the section with the base fields written by the cast call.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmAxisMinorDivision divMinor)
            {
                file.Write(section, "Count", divMinor.CountByInterval);
                Save(file, section, (nmDivisionBase)divMinor);
            }
            /// <summary>
            /// The label's show flag, color and ShowCriteria integer go in the section, and its
            /// font goes under section + "_Font".
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmLabelInfo label)
            {
                file.Write(section, "Show", label.bDrawLabel);
                file.Write(section, "Color", label.Color);
                file.Write(section, "ShowCriteria", (int)label.CriterShow);
                Save(file, section + "_Font", label.nmfnt);
            }
            /// <summary>
            /// The axis's own keys go in the given section. Its axis line and label go in "_Line"
            /// and "_Label" sections. Tick marks go under "_TickMarks_Major" and
            /// "_TickMarks_Minor", each with a "_Line" companion section.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmAxis axis)
            {
                file.Write(section, "ResizingMode", (int)axis.ResizingMode);
                file.Write(section, "ShowFilterBounds", axis.FilterBounds.DrawBound);
                file.Write(section, "ShowTaskBounds", axis.TaskBounds.DrawBound);

                Save(file, section + "_Line", axis.GridLineAxis);
                Save(file, section + "_Label", axis.Label);

                // Step is written into the same section that the major division fills next; the
                // grid line's Show goes to its "_Line" section, as the division has its own Show.
                file.Write(section + "_TickMarks_Major_Line", "Show", axis.bRenderLineMajor);
                file.Write(section + "_TickMarks_Major", "Step", axis.dGridLineMajorStep);
                Save(file, section + "_TickMarks_Major", axis.DivisionMajor);
                Save(file, section + "_TickMarks_Major_Line", axis.GridLineMajor);
                file.Write(section + "_TickMarks_Minor_Line", "Show", axis.bRenderLineMinor);
                Save(file, section + "_TickMarks_Minor", axis.DivisionMinor);
                Save(file, section + "_TickMarks_Minor_Line", axis.GridLineMinor);
            }
            /// <summary>
            /// Only the first character of sMarkSymbol is written, so the symbol string must hold
            /// at least one character. The marker font goes to section + "_Font".
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmPointMarker marker)
            {
                file.Write(section, "Used", marker.Used);
                file.Write(section, "Color", marker.Color);
                file.Write(section, "Symbol", marker.sMarkSymbol.ToCharArray()[0]);
                Save(file, section + "_Font", marker.MarkerFont);
            }
            /// <summary>
            /// A marker pair becomes two sections. For example, X_SymbolForParetoPoints_Fore and
            /// X_SymbolForParetoPoints_Back receive the first and second markers.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmPointMarker markerFore, nmPointMarker markerBack)
            {
                Save(file, section + "_Fore", markerFore);
                Save(file, section + "_Back", markerBack);
            }
            /// <summary>
            /// Public, so one chart kind can be written on its own; the nmGraphSettings overload
            /// calls it with section + "_Histogram". Only the bottom and left axes are saved in
            /// full, while top and right contribute just their axis line to "_AxisX2_Line" and
            /// "_AxisY2_Line".
            /// </summary>
            public static void SaveHistogram(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                file.Write(section, "AutoRedraw", graphSettings.bHistAutoRedraw);
                file.Write(section, "Percentage", graphSettings.bHistPercent);
                var graph = graphSettings.Graph2;//use Graph form only;
                file.Write(section, "BackColor", graph.BackColor);
                file.Write(section, "NumberOfColumns", graph.iColumnCount);
                Save(file, section + "_ColumnsForPointsPassingThrowTheFilter", graph.ColumnValid);
                Save(file, section + "_ColumnsForPointsNotPassingThrowTheFilter", graph.ColumnInvalid);
                Save(file, section + "_ColumnsForSelectedPoint", graph.ColumnSelected);
                Save(file, section + "_AxisX", graph.Axises.nmaBottom);
                Save(file, section + "_AxisY", graph.Axises.nmaLeft);
                Save(file, section + "_AxisX2_Line", graph.Axises.nmaTop.GridLineAxis);
                Save(file, section + "_AxisY2_Line", graph.Axises.nmaRight.GridLineAxis);
                Save(file, section + "_Filters_LowerBound_Line", graph.m_nmlLowBound);
                Save(file, section + "_Filters_UpperBound_Line", graph.m_nmlUpperBound);
            }
            /// <summary>
            /// Flags come from graphSettings and appearance from Graph1. Each point kind is a
            /// marker pair such as ptMarkerValid and ptMarkerValid2, written as its _Fore and _Back
            /// sections.
            /// </summary>
            public static void SaveXYPlot(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                file.Write(section, "AutoRedraw", graphSettings.bXYAutoRedraw);
                file.Write(section, "OnlyPassingThrowTheFilter", graphSettings.m_bUseFilters);
                file.Write(section, "ParetoRangeOnly", graphSettings.bXYParetoRangeOnly);
                file.Write(section, "XLog", graphSettings.bXLog);
                file.Write(section, "YLog", graphSettings.bYLog);
                var graph = graphSettings.Graph1;//use Graph form only;
                file.Write(section, "BackColor", graph.BackColor);
                Save(file, section + "_SymbolForPointsPassingThrowTheFilter", graph.ptMarkerValid, graph.ptMarkerValid2);
                Save(file, section + "_SymbolForPointsNotPassingThrowTheFilter", graph.ptMarkerInvalid, graph.ptMarkerInvalid2);
                Save(file, section + "_SymbolForParetoPoints", graph.ptMarkerPareto, graph.ptMarkerPareto2);
                Save(file, section + "_SymbolForParetoPointsNotPassingThrowTheFilter", graph.ptMarkerParetoInvalid, graph.ptMarkerParetoInvalid2);
                Save(file, section + "_SymbolForNonCalculatedPoints", graph.ptMarkerNonCalculated, graph.ptMarkerNonCalculated2);
                Save(file, section + "_SymbolForSelectedPoint", graph.ptMarkerSelected, graph.ptMarkerSelected2);
                Save(file, section + "_AxisX", graph.Axises.nmaBottom);
                Save(file, section + "_AxisY", graph.Axises.nmaLeft);
                Save(file, section + "_AxisX2_Line", graph.Axises.nmaTop.GridLineAxis);
                Save(file, section + "_AxisY2_Line", graph.Axises.nmaRight.GridLineAxis);
            }
            /// <summary>
            /// The three label sections append ColumnLabel, ColumnValueLabel or GraphLabel with no
            /// underscore. For section X_Objectives, the label color and the font call after it
            /// both write to X_ObjectivesColumnLabel, while the columns use X_Objectives_BackColumn
            /// and similar.
            /// </summary>
            public static void SaveObjectives(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                var graph = graphSettings.GraphCriteriaZoom;//use Graph form only;
                file.Write(section, "BackColor", graph.BackColor);
                Save(file, section + "_BackColumn", graph.ColumnBack);
                Save(file, section + "_ForeColumn", graph.ColumnFore);
                Save(file, section + "_FailedColumn", graph.ColumnAbnormal);
                file.Write(section + "ColumnLabel", "Color", graph.clrColumnLabelColor);
                Save(file, section + "ColumnLabel", graph.nmfColumnLabel);

                file.Write(section + "ColumnValueLabel", "Color", graph.clrColumnValueLabelColor);
                Save(file, section + "ColumnValueLabel", graph.nmfColumnValueLabel);

                file.Write(section + "GraphLabel", "Color", graph.clrGraphLabelColor);
                Save(file, section + "GraphLabel", graph.nmfGraphLabel);
            }
            /// <summary>
            /// Only the matrix graph's back color is written.
            /// </summary>
            public static void SaveMatrix(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                var graph = graphSettings.GraphMatrixZoom;//use Graph form only;
                file.Write(section, "BackColor", graph.BackColor);
            }
            /// <summary>
            /// Top of the Save chain. CurrentType is the integer of grType, then each chart kind
            /// gets its own suffixed section. For a section such as Graph_Task_1 these are
            /// Graph_Task_1_Histogram, Graph_Task_1_Plot, Graph_Task_1_Objectives and
            /// Graph_Task_1_Matrix.
            /// </summary>
            private static void Save(iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                file.Write(section, "CurrentType", (int)graphSettings.grType);
                SaveHistogram(file, section + "_Histogram", graphSettings);
                SaveXYPlot(file, section + "_Plot", graphSettings);
                SaveObjectives(file, section + "_Objectives", graphSettings);
                SaveMatrix(file, section + "_Matrix", graphSettings);
            }
            /// <summary>
            /// Address is the field the numbered-agent loop in Load tests for blankness to find the
            /// end of the list.
            /// </summary>
            private static void Save(iosoIniFile file, string section, iosoAgentInfo agent)
            {
                file.Write(section, "Address", agent.Address);
                file.Write(section, "UseLogin", agent.UseLogin);
                file.Write(section, "UseSsl", agent.UseSsl);
            }
            /// <summary>
            /// Keys here are ExeName, ExtName and ParamString, while the External_Viewer section
            /// read in Load uses ExeFile, DataFileExtension and Params for the same viewer fields.
            /// ExeName is the field the viewer loop in Load tests.
            /// </summary>
            private static void Save(iosoIniFile file, string section, iosoResultViewerInfo viewer)
            {
                file.Write(section, "Used", viewer.Used);
                file.Write(section, "ExeName", viewer.ExeName);
                file.Write(section, "ExtName", viewer.ExtName);
                file.Write(section, "ParamString", viewer.ParamString);
                file.Write(section, "Name", viewer.Name);
            }
            #endregion
        }
        #endregion
    }
}
