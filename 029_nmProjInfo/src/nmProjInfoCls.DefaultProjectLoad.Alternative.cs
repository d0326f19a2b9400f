/*
 * Builds a new project from two INI files, and writes graph, agent and viewer settings back using
 * the same section layout. Load creates a fresh nmProjInfoCls with one added task. It then reads
 * each setting with that setting's current value as the fallback, so a missing key keeps either
 * the constructor's value or, for the static colour and layout fields, whatever an earlier load
 * left there. Each block reads from the file shown by its receiver, iniSetup or iniSetup2. The
 * Save overloads nest: a composite writes its own keys and passes each part a section name with a
 * suffix, down to single lines and fonts.
 */
using System;
using System.Drawing;
using Microsoft.Win32;

namespace nmProjInfo
{
    public partial class nmProjInfoCls : nmShared.InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
    {
        #region [DefaultProject]
        public partial class DefaultProject
        {
            /// <summary>
            /// Stores both paths for the parameterless Load and replaces Project entirely, so
            /// nothing from the previous project survives. The static fields in nmSharedConst and
            /// nmMUI.nmMUISupport, by contrast, change only for keys the files actually contain.
            /// </summary>
            public void Load(string path, string path2)
            {
                _path = path;
                _path2 = path2;
                Project = new nmProjInfoCls();
                Project.Tasks.AddNew();
                // iniSetup reads path and iniSetup2 reads path2. Each Read below names one of
                // them, so a key written into the other file is never seen.
                nmShared.iosoIniFile iniSetup = new nmShared.iosoIniFile(path, true);
                nmShared.iosoIniFile iniSetup2 = new nmShared.iosoIniFile(path2, true);
                #region Snapshot
                // Each Read passes the value already in place as its fallback, so an absent key
                // keeps the fresh project's value.
                Project.bAutoSave = iniSetup.Read("AutoSave", "Enabled", Project.bAutoSave);
                Project.iAutoSaveEveryNum = iniSetup.Read("AutoSave", "RepeatCallInterval", Project.iAutoSaveEveryNum);
                Project.AutoSaveDelay = iniSetup.Read("AutoSave", "Delay", Project.AutoSaveDelay);
                //Snapshot
                Project.bSaveSnapshot2Disk = iniSetup.Read("Snapshot", "Save2Disk", Project.bSaveSnapshot2Disk);
                Project.bSendSnapshot2Email = iniSetup.Read("Snapshot", "Send2Email", Project.bSendSnapshot2Email);
                Project.iCreateSnapshotEveryMin = iniSetup.Read("Snapshot", "CreateEveryMin", Project.iCreateSnapshotEveryMin);
                Project.sSnapshotName = iniSetup.Read("Snapshot", "Name", Project.sSnapshotName);
                Project.sSnapshotSaveFolder = iniSetup.Read("Snapshot", "SaveFolder", Project.sSnapshotSaveFolder);
                Project.sSnapshotSendToEmail = iniSetup.Read("Snapshot", "SendToEmail", Project.sSnapshotSendToEmail);
                Project.sSnapshotSendFromEmail = iniSetup.Read("Snapshot", "SendFromEmail", Project.sSnapshotSendFromEmail);
                Project.sSnapshotSendFromEmailPassword = iniSetup.Read("Snapshot", "SendFromEmailPassword", Project.sSnapshotSendFromEmailPassword);
                // Save writes the password protected for the current user; a plain one of an older
                // file does not unprotect and is kept as it is.
                try { Project.sSnapshotSendFromEmailPassword = System.Text.Encoding.UTF8.GetString(System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(Project.sSnapshotSendFromEmailPassword), null, System.Security.Cryptography.DataProtectionScope.CurrentUser)); }
                catch (Exception) { }
                Project.sSnapshotSMTPServer = iniSetup.Read("Snapshot", "SMTPServer", Project.sSnapshotSMTPServer);
                Project.iSnapshotSMTPServerPort = iniSetup.Read("Snapshot", "SMTPServerPort", Project.iSnapshotSMTPServerPort);
                Project.bSnapshotEMailUseSSL = iniSetup.Read("Snapshot", "EMailUseSSL", Project.bSnapshotEMailUseSSL);
                // Enums are stored as their int values and cast back. An int with no named member
                // still casts without error.
                Project.SnapshotType = (nmSnapshotType)iniSetup.Read("Snapshot", "SnapshotType", (int)Project.SnapshotType);
                Project.bUseExternalXSLTransormForSnapshotXMLData = iniSetup.Read("Snapshot", "UseExternalXSLTransormForSnapshotXMLData", Project.bUseExternalXSLTransormForSnapshotXMLData);
                Project.sExternalXSLFileName = iniSetup.Read("Snapshot", "ExternalXSLFileName", Project.sExternalXSLFileName);
                #endregion
                #region IOSO Ports
                // The client port comes from the second file, while the two crash settings below
                // come from the first.
                Project.iGUIRecivePort = iniSetup2.Read("Net", "ClientPort", Project.iGUIRecivePort);
                Project.CrashInfoSettings.ShowType = (nmCrashInfoShowType)iniSetup.Read("Crash", "ShowType", (int)Project.CrashInfoSettings.ShowType);
                Project.CrashInfoSettings.UnknownShowType = (nmCrashInfoUnknownShowType)iniSetup.Read("Crash", "UnknownShowType", (int)Project.CrashInfoSettings.UnknownShowType);
                #endregion
                #region Filters
                Project.Tasks.DefaultInitFiltersFormTask = iniSetup.Read("Filters", "DefaultInitFiltersFormTask", Project.Tasks.DefaultInitFiltersFormTask);
                // Filter is created when absent so the two Task.Filter reads below have an object
                // to write into.
                if (Task.Filter == null) Task.Filter = new nmFilter();
                Task.Filter.m_FilterSettings.UseObjectivePrecision = iniSetup2.Read("Filter", "TaskProtocol_UseConstraintsPrecision", Task.Filter.m_FilterSettings.UseObjectivePrecision);
                Task.Filter.m_FilterSettings.ShowFilteredOnly = iniSetup2.Read("Filter", "TaskProtocol_ShowFilteredOnly", Task.Filter.m_FilterSettings.ShowFilteredOnly);
                Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision = iniSetup2.Read("Filter", "ParamStudiesProtocol_UseConstraintsPrecision", Project.ParamStudioProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly = iniSetup2.Read("Filter", "ParamStudiesProtocol_ShowFilteredOnly", Project.ParamStudioProtocolFilter.m_FilterSettings.ShowFilteredOnly);
                Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision = iniSetup2.Read("Filter", "OverallProtocol_UseConstraintsPrecision", Project.CalcProtocolFilter.m_FilterSettings.UseObjectivePrecision);
                Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly = iniSetup2.Read("Filter", "OverallProtocol_ShowFilteredOnly", Project.CalcProtocolFilter.m_FilterSettings.ShowFilteredOnly);

                #endregion
                #region SharedConst and Graph
                // These two values go into static fields shared by all matrix graphs, not into
                // Project.
                nmSharedConst.nmGraphMatrixConst.cfSelectionLineWidth = iniSetup2.Read("Graph_Shared_Matrix", "SelectionThickness", nmSharedConst.nmGraphMatrixConst.cfSelectionLineWidth);
                nmSharedConst.nmGraphMatrixConst.clrSelectionLineColor = iniSetup2.Read("Graph_Shared_Matrix", "SelectionColor", nmSharedConst.nmGraphMatrixConst.clrSelectionLineColor);
                // ViewMode sits in a section named with the bare prefix, while the six graphs use
                // the prefix plus 1 to 6. Index 0 reads "Graph_ParamStudies_1" and index 5 reads
                // "Graph_ParamStudies_6".
                Project.ParamStudioGraphSettings.ViewMode = iniSetup.Read("Graph_ParamStudies_", "ViewMode", Project.ParamStudioGraphSettings.ViewMode);
                for (int i = 0; i < 6; ++i) Load(iniSetup, "Graph_ParamStudies_" + (i + 1).ToString(), Project.ParamStudioGraphSettings.Graps[i]);
                // The task graphs use the same layout under "Graph_Task_".
                Task.GraphSettings.ViewMode = iniSetup.Read("Graph_Task_", "ViewMode", Task.GraphSettings.ViewMode);
                for (int i = 0; i < 6; ++i) Load(iniSetup, "Graph_Task_" + (i + 1).ToString(), Task.GraphSettings.Graps[i]);
                Project.ParamStudioCurrentPresentation = (nmProjInfoCls.RestCurVisPresentation)iniSetup.Read("ParamStudies", "CurrentPresentation", (int)Project.ParamStudioCurrentPresentation);
                Project.ParamStudioCurrentTracksVisible = iniSetup.Read("ParamStudies", "CurrentTracksVisible", Project.ParamStudioCurrentTracksVisible);
                Task.CurrentPresentation = (nmProjInfoCls.RestCurVisPresentation)iniSetup.Read("Task", "CurrentPresentation", (int)Task.CurrentPresentation);
                Task.CurrentTracksVisible = iniSetup.Read("Task", "CurrentTracksVisible", Task.CurrentTracksVisible);
                #endregion
                #region taskInfo
                // The chained assignment stores the read text in both Task and the static
                // nmMUISupport field. The fallback is the static field's current value, not
                // Task's.
                nmMUI.nmMUISupport.nmTaskSettingCtldlgTaskDescription = Task.Description = iniSetup2.Read("Task", "Description", nmMUI.nmMUISupport.nmTaskSettingCtldlgTaskDescription);
                nmMUI.nmMUISupport.nmTaskSettingCtldlgTaskName = Task.Name = iniSetup2.Read("Task", "Name", nmMUI.nmMUISupport.nmTaskSettingCtldlgTaskName);
                Task.AccuracyOfConstraintsObjective = iniSetup2.Read("Task_Algorithm", "AccuracyOfConstraintsObjective", Task.AccuracyOfConstraintsObjective);
                Task.AccuracyOfSolution = iniSetup2.Read("Task_Algorithm", "AccuracyOfSolution", Task.AccuracyOfSolution);
                // The four limits are read as separate keys; nothing here combines or range-checks
                // them.
                Task.ExecLimit.Days = iniSetup2.Read("Task_ExecLimit", "Days", Task.ExecLimit.Days);
                Task.ExecLimit.Hours = iniSetup2.Read("Task_ExecLimit", "Hours", Task.ExecLimit.Hours);
                Task.ExecLimit.Minutes = iniSetup2.Read("Task_ExecLimit", "Minutes", Task.ExecLimit.Minutes);
                Task.ExecLimit.Iterations = iniSetup2.Read("Task_ExecLimit", "Iterations", Task.ExecLimit.Iterations);
                Task.InitialPoints.bFullProtocolFilter = iniSetup2.Read("Task_InitialPoints", "FullProtocolFilter", Task.InitialPoints.bFullProtocolFilter);
                #endregion
                #region Agents
                // The default agent has its own unnumbered section. Numbered agents follow from
                // "AgentInfoManager_1" upward.
                Load(iniSetup2, "AgentInfoManager_Default", Project.AgentInfoManager.Default);
                for (int i = 1; true; ++i)
                {
                    iosoAgentInfo localAgent = new iosoAgentInfo();
                    // Address starts as null so the test below depends only on what Load puts
                    // there.
                    localAgent.Address = null;
                    Load(iniSetup2, "AgentInfoManager_" + i.ToString(), localAgent);
                    // The loop ends at the first numbered section without a non-blank Address, so
                    // numbering must run from 1 without gaps. With sections _1, _2 and _4, only
                    // two agents are set.
                    if (string.IsNullOrWhiteSpace(localAgent.Address)) break;
                    Project.AgentInfoManager.Set(localAgent);
                }
                #endregion
                #region Chart
                // Status chart and list colours are static and shared, so they stay in effect
                // after Project is replaced.
                nmSharedConst.iosoColor.clrChartColorRunningForModel = iniSetup2.Read("Status_Chart_Color", "Running", nmSharedConst.iosoColor.clrChartColorRunningForModel);
                nmSharedConst.iosoColor.clrChartColorWaitingForModel = iniSetup2.Read("Status_Chart_Color", "Waiting", nmSharedConst.iosoColor.clrChartColorWaitingForModel);
                nmSharedConst.iosoColor.clrChartColorFinishedForModel = iniSetup2.Read("Status_Chart_Color", "Finished", nmSharedConst.iosoColor.clrChartColorFinishedForModel);
                nmSharedConst.iosoColor.clrBackColorStatusChart = iniSetup2.Read("Status_Chart_Color", "Background", nmSharedConst.iosoColor.clrBackColorStatusChart);
                nmSharedConst.iosoColor.clrStatusListViewColorRunningForModel = iniSetup2.Read("Status_List_Color", "Running", nmSharedConst.iosoColor.clrStatusListViewColorRunningForModel);
                nmSharedConst.iosoColor.clrStatusListViewColorWaitingForModel = iniSetup2.Read("Status_List_Color", "Waiting", nmSharedConst.iosoColor.clrStatusListViewColorWaitingForModel);
                nmSharedConst.iosoColor.clrStatusListViewColorFinishedForModel = iniSetup2.Read("Status_List_Color", "Finished", nmSharedConst.iosoColor.clrStatusListViewColorFinishedForModel);
                #endregion
                #region FileEditor
                nmMUI.nmMUISupport.clrForeColorDefault = iniSetup2.Read("Status_FileEditor_ForeColor", "Default", nmMUI.nmMUISupport.clrForeColorDefault);
                nmMUI.nmMUISupport.clrForeColorRefPoint = iniSetup2.Read("Status_FileEditor_ForeColor", "RefPoint", nmMUI.nmMUISupport.clrForeColorRefPoint);
                nmMUI.nmMUISupport.clrForeColorParamIn = iniSetup2.Read("Status_FileEditor_ForeColor", "ParamIn", nmMUI.nmMUISupport.clrForeColorParamIn);
                nmMUI.nmMUISupport.clrForeColorParamTransfer = iniSetup2.Read("Status_FileEditor_ForeColor", "ParamTransfer", nmMUI.nmMUISupport.clrForeColorParamTransfer);
                nmMUI.nmMUISupport.clrForeColorParamOut = iniSetup2.Read("Status_FileEditor_ForeColor", "ParamOut", nmMUI.nmMUISupport.clrForeColorParamOut);
                nmMUI.nmMUISupport.clrForeColorParamString = iniSetup2.Read("Status_FileEditor_ForeColor", "ParamString", nmMUI.nmMUISupport.clrForeColorParamString);
                nmMUI.nmMUISupport.clrForeColorText = iniSetup2.Read("Status_FileEditor_ForeColor", "Text", nmMUI.nmMUISupport.clrForeColorText);
                nmMUI.nmMUISupport.clrBackColorDefault = iniSetup2.Read("Status_FileEditor_BackColor", "Default", nmMUI.nmMUISupport.clrBackColorDefault);
                nmMUI.nmMUISupport.clrBackColorRefPoint = iniSetup2.Read("Status_FileEditor_BackColor", "RefPoint", nmMUI.nmMUISupport.clrBackColorRefPoint);
                // The keys ParamIn and ParamOut feed the background fields whose names end in
                // Fixed.
                nmMUI.nmMUISupport.clrBackColorParamInFixed = iniSetup2.Read("Status_FileEditor_BackColor", "ParamIn", nmMUI.nmMUISupport.clrBackColorParamInFixed);
                nmMUI.nmMUISupport.clrBackColorParamTransfer = iniSetup2.Read("Status_FileEditor_BackColor", "ParamTransfer", nmMUI.nmMUISupport.clrBackColorParamTransfer);
                nmMUI.nmMUISupport.clrBackColorParamOutFixed = iniSetup2.Read("Status_FileEditor_BackColor", "ParamOut", nmMUI.nmMUISupport.clrBackColorParamOutFixed);
                nmMUI.nmMUISupport.clrBackColorParamString = iniSetup2.Read("Status_FileEditor_BackColor", "ParamString", nmMUI.nmMUISupport.clrBackColorParamString);
                nmMUI.nmMUISupport.clrBackColorText = iniSetup2.Read("Status_FileEditor_BackColor", "Text", nmMUI.nmMUISupport.clrBackColorText);
                #endregion
                #region PropertyGrid
                // Grid colours are read from the first file, unlike the chart, editor and panel
                // colours, which come from the second.
                nmSharedConst.nmGridConst.BackColorDisabled = iniSetup.Read("Status_Grid_BackColor", "Disabled", nmSharedConst.nmGridConst.BackColorDisabled);
                nmSharedConst.nmGridConst.BackColorEnabled = iniSetup.Read("Status_Grid_BackColor", "Enabled", nmSharedConst.nmGridConst.BackColorEnabled);
                nmSharedConst.nmGridConst.BackColorValueNull = iniSetup.Read("Status_Grid_BackColor", "Null", nmSharedConst.nmGridConst.BackColorValueNull);
                nmSharedConst.nmGridConst.BackColorValueAbnormal = iniSetup.Read("Status_Grid_BackColor", "Abnormal", nmSharedConst.nmGridConst.BackColorValueAbnormal);
                nmSharedConst.nmGridConst.BackColorValuePareto = iniSetup.Read("Status_Grid_BackColor", "Pareto", nmSharedConst.nmGridConst.BackColorValuePareto);
                nmSharedConst.nmGridConst.BackColorNotIncludedInFilter = iniSetup.Read("Status_Grid_BackColor", "NotInFilter", nmSharedConst.nmGridConst.BackColorNotIncludedInFilter);

                nmSharedConst.nmGridConst.ForeColorDisabled = iniSetup.Read("Status_Grid_ForeColor", "Disabled", nmSharedConst.nmGridConst.ForeColorDisabled);
                nmSharedConst.nmGridConst.ForeColorEnabled = iniSetup.Read("Status_Grid_ForeColor", "Enabled", nmSharedConst.nmGridConst.ForeColorEnabled);
                nmSharedConst.nmGridConst.ForeColorValueNull = iniSetup.Read("Status_Grid_ForeColor", "Null", nmSharedConst.nmGridConst.ForeColorValueNull);
                nmSharedConst.nmGridConst.ForeColorValueAbnormal = iniSetup.Read("Status_Grid_ForeColor", "Abnormal", nmSharedConst.nmGridConst.ForeColorValueAbnormal);
                nmSharedConst.nmGridConst.ForeColorValuePareto = iniSetup.Read("Status_Grid_ForeColor", "Pareto", nmSharedConst.nmGridConst.ForeColorValuePareto);
                nmSharedConst.nmGridConst.ForeColorValueTextChanged = iniSetup.Read("Status_Grid_ForeColor", "TextChanged", nmSharedConst.nmGridConst.ForeColorValueTextChanged);
                #endregion
                #region NvgPanel
                nmSharedConst.nmNvgPanelConst.BackColor = iniSetup2.Read("NvgPanel", "BackColor", nmSharedConst.nmNvgPanelConst.BackColor);
                #endregion
                #region ResultViewers
                // The unnumbered External_Viewer section builds one viewer, using the project's
                // own _bUseResultViewer and related fields as fallbacks. That viewer is added only
                // after the numbered list.
                iosoResultViewerInfo defaultViewer = new iosoResultViewerInfo();
                defaultViewer.Used = iniSetup.Read("External_Viewer", "Used", Project._bUseResultViewer);
                defaultViewer.ExeName = iniSetup.Read("External_Viewer", "ExeFile", Project._sResultViewerExeName);
                defaultViewer.ExtName = iniSetup.Read("External_Viewer", "DataFileExtension", Project._sResultViewerExtName);
                defaultViewer.ParamString = iniSetup.Read("External_Viewer", "Params", Project._sResultViewerParamString);
                // Clearing first means the list ends up holding only what this load reads, plus
                // the default viewer.
                Project.ResultViewers.Clear();
                for (int i = 1; true; ++i)
                {
                    iosoResultViewerInfo localViewer = new iosoResultViewerInfo();
                    localViewer.ExeName = null;
                    Load(iniSetup, "ResultViewer_" + i.ToString(), localViewer);
                    // Uses the same stop rule as the agents, keyed on ExeName. The first numbered
                    // section whose ExeName is blank ends the list, and any later sections are
                    // ignored.
                    if (string.IsNullOrWhiteSpace(localViewer.ExeName)) break;
                    Project.ResultViewers.Add(localViewer);
                }
                // This single viewer goes through ResultViewerAdd rather than Add, after all
                // numbered ones.
                Project.ResultViewerAdd(defaultViewer);
                #endregion
                #region PostProcessor
                // The post-processor settings fall back to the project's private fields and are
                // stored straight back into them.
                Project._bUseCalcPostProcessing = iniSetup.Read("External_PostProcessor", "Used", Project._bUseCalcPostProcessing);
                Project._sCalcPostProcessingExeName = iniSetup.Read("External_PostProcessor", "ExeFile", Project._sCalcPostProcessingExeName);
                Project._sCalcPostProcessingParamString = iniSetup.Read("External_PostProcessor", "Params", Project._sCalcPostProcessingParamString);
                #endregion
                #region Gradient
                Project.GradientBrightness = iniSetup2.Read("Gradient", "Brightness", Project.GradientBrightness);
                // Brightness is clamped to -255..255. A stored 300 becomes 255, -400 becomes -255,
                // and values inside the range pass unchanged.
                if (Project.GradientBrightness < -255) Project.GradientBrightness = -255;
                if (Project.GradientBrightness > 255) Project.GradientBrightness = 255;

                // Blur is taken as read, with no range check.
                Project.GradientBlur = iniSetup2.Read("Gradient", "Blur", Project.GradientBlur);
                Project.GradientColors.Clear();
                for (int i = 1; i < 9; ++i)
                {
                    // Transparent black marks a missing colour. Keys Color1 to Color8 are read,
                    // and any that is absent or holds exactly ARGB 0,0,0,0 is skipped, so gaps are
                    // allowed and order is kept. Setting only Color1 and Color3 gives a two-entry
                    // list.
                    Color DummyColor = Color.FromArgb(0, 0, 0, 0);
                    Color LocalColor = iniSetup2.Read("Gradient", "Color" + i.ToString(), DummyColor);
                    if (LocalColor != DummyColor) Project.GradientColors.Add(LocalColor);
                }
                // When no colour was read, GradientColorsDefault replaces the list as a whole.
                if (Project.GradientColors.Count == 0) Project.GradientColors = GradientColorsDefault;
                #endregion
                #region Storage
                // These fallbacks are the local templates folder and an empty string, not the
                // constructor's values.
                Project.StoragePrivatePath = iniSetup.Read("Storage", "PrivatePath", nmShared.nmGetAdditionalFilePath.GetLocalTemplatesFolder());
                Project.StoragePublicPath = iniSetup.Read("Storage", "PublicPath", "");
                #endregion
            }

            /// <summary>
            /// Rereads the two files passed to the last Load(path, path2) on this instance, so that
            /// call must come first to set _path and _path2.
            /// </summary>
            public void Load()
            {
                Load(_path, _path2);
            }
            /// <summary>
            /// A line is written as three keys: Type as an int, Thickness as only the Width of
            /// Size, and Color.
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmLine line)
            {
                file.Write(section, "Type", (int)line.Type);
                file.Write(section, "Thickness", line.Size.Width);
                file.Write(section, "Color", line.Color);
            }
            /// <summary>
            /// The fill keys go into section itself, and the border line goes into section plus
            /// "_Border".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmHistColumn col)
            {
                file.Write(section, "FillType", (int)col.FillType);
                file.Write(section, "Pattern", (int)col.hs);
                file.Write(section, "ForeColor", col.ColumnColor);
                Save(file, section + "_Border", col.ColumnLine);
            }
            /// <summary>
            /// Writes Name, Size as a double, and a letter code for the style.
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmShared.nmFont nmfnt)
            {
                Font fnt = nmfnt.GetNetFont();
                file.Write(section, "Name", fnt.Name);
                file.Write(section, "Size", (double)fnt.Size);
                // Style joins B, I, U and S for each flag that is set, and adds R when neither
                // bold nor italic is set. Bold italic gives "BI", underline alone gives "UR", and
                // a plain font gives "R".
                string Style = "";
                if (fnt.Bold) Style += "B";
                if (fnt.Italic) Style += "I";
                if (fnt.Underline) Style += "U";
                if (fnt.Strikeout) Style += "S";
                if ((fnt.Bold == false) & (fnt.Italic == false)) Style += "R";
                file.Write(section, "Style", Style);
            }
            /// <summary>
            /// The digit keys go into section, and the font goes into section plus "_Font".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmAxisDivisionDigital digit)
            {
                file.Write(section, "Show", digit.bRenderDig);
                file.Write(section, "Frequance", digit.Frequance);
                file.Write(section, "Format", digit.sFormat);
                file.Write(section, "Color", digit.Color);
                Save(file, section + "_Font", digit.nmfnt);
            }
            /// <summary>
            /// Holds the part shared by major and minor divisions: the Show flag, then the line in
            /// "_Line" and the digit labels in "_Digital".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmDivisionBase divMajor)
            {
                file.Write(section, "Show", divMajor.bDivRender);
                Save(file, section + "_Line", divMajor.DivisionLine);
                Save(file, section + "_Digital", divMajor.Digital);
            }
            /// <summary>
            /// Auto and AutoCount share one section with the base Show key, since the base overload
            /// gets the same section name.
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmAxisMajorDivision divMajor)
            {
                file.Write(section, "Auto", divMajor.bAutomaticalSetting);
                file.Write(section, "AutoCount", divMajor.iAutomaticalDivNum);
                Save(file, section, (nmDivisionBase)divMajor);
            }
            /// <summary>
            /// Count is likewise written into the same section as the base division keys.
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmAxisMinorDivision divMinor)
            {
                file.Write(section, "Count", divMinor.CountByInterval);
                Save(file, section, (nmDivisionBase)divMinor);
            }
            /// <summary>
            /// The label's flags and colour go into section, and its font goes into section plus
            /// "_Font".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmLabelInfo label)
            {
                file.Write(section, "Show", label.bDrawLabel);
                file.Write(section, "Color", label.Color);
                file.Write(section, "ShowCriteria", (int)label.CriterShow);
                Save(file, section + "_Font", label.nmfnt);
            }
            /// <summary>
            /// An axis spreads over several sections. For a section "S" it writes "S", then
            /// "S_Line", "S_Label", and major and minor tick sections whose names start
            /// "S_TickMarks_".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmAxis axis)
            {
                file.Write(section, "ResizingMode", (int)axis.ResizingMode);
                file.Write(section, "ShowFilterBounds", axis.FilterBounds.DrawBound);
                file.Write(section, "ShowTaskBounds", axis.TaskBounds.DrawBound);
                Save(file, section + "_Line", axis.GridLineAxis);
                Save(file, section + "_Label", axis.Label);
                // Each tick line's Show flag is written beside that line's own Type, Thickness and
                // Color, while Step sits with the major division keys.
                file.Write(section + "_TickMarks_Major_Line", "Show", axis.bRenderLineMajor);
                file.Write(section + "_TickMarks_Major", "Step", axis.dGridLineMajorStep);
                Save(file, section + "_TickMarks_Major", axis.DivisionMajor);
                Save(file, section + "_TickMarks_Major_Line", axis.GridLineMajor);
                file.Write(section + "_TickMarks_Minor_Line", "Show", axis.bRenderLineMinor);
                Save(file, section + "_TickMarks_Minor", axis.DivisionMinor);
                Save(file, section + "_TickMarks_Minor_Line", axis.GridLineMinor);
            }
            private static void Save(nmShared.iosoIniFile file, string section, nmPointMarker marker)
            {
                file.Write(section, "Used", marker.Used);
                file.Write(section, "Color", marker.Color);
                // Symbol is stored as the integer code of the first character of sMarkSymbol, not
                // as a string.
                file.Write(section, "Symbol", (int)(marker.sMarkSymbol.ToCharArray()[0]));
                Save(file, section + "_Font", marker.MarkerFont);
            }
            /// <summary>
            /// Each symbol option is a pair: the fore marker goes under "_Fore" and the back marker
            /// under "_Back".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmPointMarker markerFore, nmPointMarker markerBack)
            {
                Save(file, section + "_Fore", markerFore);
                Save(file, section + "_Back", markerBack);
            }
            /// <summary>
            /// The two flags come from graphSettings and everything else from Graph2. The top and
            /// right axes contribute only their axis line.
            /// </summary>
            public static void SaveHistogram(nmShared.iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                file.Write(section, "AutoRedraw", graphSettings.bHistAutoRedraw);
                file.Write(section, "Percentage", graphSettings.bHistPercent);

                nmGraph2 nmg = graphSettings.Graph2;
                file.Write(section, "BackColor", nmg.BackColor);
                file.Write(section, "NumberOfColumns", nmg.iColumnCount);
                Save(file, section + "_ColumnsForPointsPassingThrowTheFilter", nmg.ColumnValid);
                Save(file, section + "_ColumnsForPointsNotPassingThrowTheFilter", nmg.ColumnInvalid);
                Save(file, section + "_ColumnsForSelectedPoint", nmg.ColumnSelected);
                Save(file, section + "_AxisX", nmg.Axises.nmaBottom);
                Save(file, section + "_AxisY", nmg.Axises.nmaLeft);
                Save(file, section + "_AxisX2_Line", nmg.Axises.nmaTop.GridLineAxis);
                Save(file, section + "_AxisY2_Line", nmg.Axises.nmaRight.GridLineAxis);
                Save(file, section + "_Filters_LowerBound_Line", nmg.m_nmlLowBound);
                Save(file, section + "_Filters_UpperBound_Line", nmg.m_nmlUpperBound);
            }
            /// <summary>
            /// Writes five flags, then Graph1's colour, its six marker pairs, and the same
            /// four-axis layout as the histogram.
            /// </summary>
            public static void SaveXYPlot(nmShared.iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                file.Write(section, "AutoRedraw", graphSettings.bXYAutoRedraw);
                file.Write(section, "OnlyPassingThrowTheFilter", graphSettings.m_bUseFilters);
                file.Write(section, "ParetoRangeOnly", graphSettings.bXYParetoRangeOnly);
                file.Write(section, "XLog", graphSettings.bXLog);
                file.Write(section, "YLog", graphSettings.bYLog);

                nmGraph1 nmg = graphSettings.Graph1;
                file.Write(section, "BackColor", nmg.BackColor);

                Save(file, section + "_SymbolForPointsPassingThrowTheFilter", nmg.ptMarkerValid, nmg.ptMarkerValid2);
                Save(file, section + "_SymbolForPointsNotPassingThrowTheFilter", nmg.ptMarkerInvalid, nmg.ptMarkerInvalid2);
                Save(file, section + "_SymbolForParetoPoints", nmg.ptMarkerPareto, nmg.ptMarkerPareto2);
                Save(file, section + "_SymbolForParetoPointsNotPassingThrowTheFilter", nmg.ptMarkerParetoInvalid, nmg.ptMarkerParetoInvalid2);
                Save(file, section + "_SymbolForNonCalculatedPoints", nmg.ptMarkerNonCalculated, nmg.ptMarkerNonCalculated2);
                Save(file, section + "_SymbolForSelectedPoint", nmg.ptMarkerSelected, nmg.ptMarkerSelected2);

                Save(file, section + "_AxisX", nmg.Axises.nmaBottom);
                Save(file, section + "_AxisY", nmg.Axises.nmaLeft);
                Save(file, section + "_AxisX2_Line", nmg.Axises.nmaTop.GridLineAxis);
                Save(file, section + "_AxisY2_Line", nmg.Axises.nmaRight.GridLineAxis);
            }
            public static void SaveObjectives(nmShared.iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                nmGraph3 nmg = graphSettings.GraphCriteriaZoom;
                file.Write(section, "BackColor", nmg.BackColor);
                Save(file, section + "_BackColumn", nmg.ColumnBack);
                Save(file, section + "_ForeColumn", nmg.ColumnFore);
                Save(file, section + "_FailedColumn", nmg.ColumnAbnormal);
                // The label sections append their name without an underscore, so "S" gives
                // "SColumnLabel". Each such section holds Color alongside the font's Name, Size
                // and Style.
                file.Write(section + "ColumnLabel", "Color", nmg.clrColumnLabelColor);
                Save(file, section + "ColumnLabel", nmg.nmfColumnLabel);
                file.Write(section + "ColumnValueLabel", "Color", nmg.clrColumnValueLabelColor);
                Save(file, section + "ColumnValueLabel", nmg.nmfColumnValueLabel);
                file.Write(section + "GraphLabel", "Color", nmg.clrGraphLabelColor);
                Save(file, section + "GraphLabel", nmg.nmfGraphLabel);
            }
            /// <summary>
            /// Only the background colour of the matrix zoom graph is written.
            /// </summary>
            public static void SaveMatrix(nmShared.iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                nmGraph2 nmg = graphSettings.GraphMatrixZoom;
                file.Write(section, "BackColor", nmg.BackColor);
            }
            /// <summary>
            /// Writes CurrentType as an int, then the four views under "_Histogram", "_Plot",
            /// "_Objectives" and "_Matrix". For "Graph_Task_1", the plot's bottom axis lands in
            /// "Graph_Task_1_Plot_AxisX".
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, nmGraphSettings graphSettings)
            {
                file.Write(section, "CurrentType", (int)graphSettings.grType);
                SaveHistogram(file, section + "_Histogram", graphSettings);
                SaveXYPlot(file, section + "_Plot", graphSettings);
                SaveObjectives(file, section + "_Objectives", graphSettings);
                SaveMatrix(file, section + "_Matrix", graphSettings);
            }
            /// <summary>
            /// Writes three keys per agent. The agents loop in Load stops on a blank Address, so
            /// Address is the value that marks where the numbered list ends.
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, iosoAgentInfo agent)
            {
                file.Write(section, "Address", agent.Address);
                file.Write(section, "UseLogin", agent.UseLogin);
                file.Write(section, "UseSsl", agent.UseSsl);
            }
            /// <summary>
            /// Writes five keys per viewer. The viewer loop in Load stops on a blank ExeName, so
            /// ExeName is the value that marks where the numbered list ends.
            /// </summary>
            private static void Save(nmShared.iosoIniFile file, string section, iosoResultViewerInfo viewer)
            {
                file.Write(section, "Used", viewer.Used);
                file.Write(section, "ExeName", viewer.ExeName);
                file.Write(section, "ExtName", viewer.ExtName);
                file.Write(section, "ParamString", viewer.ParamString);
                file.Write(section, "Name", viewer.Name);
            }
        }
        #endregion
    }
}
