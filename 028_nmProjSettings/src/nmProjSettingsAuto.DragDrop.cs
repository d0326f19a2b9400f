/*
 * Handles drag and drop between the model-type list, the main project tree and the template tree.
 * Dragging from lvModelTypes builds a one-model template package, fills its fields by the item's
 * Tag string, and starts a drag under the "IOSO_Proj_New_Model" format; template-tree drags use
 * "IOSO_Proj_Template". Dropping on trvMain merges a copy of the dragged project into m_ProjInfo
 * as a model, a data file or start-up settings. For Python models, parameter IDs are recorded
 * before the connections are corrected and remapped in the source code afterwards. Dropping on
 * trvTemplates moves a template node or saves a new template and rebuilds the list.
 */
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmProjSettings.plugins.PYTHON;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;

namespace nmProjSettings
{
    /// <summary>
    /// IOSO Automatic settings user control.
    /// Form containes of Project Tree view and a detailer panel.
    /// </summary>
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        #region Drog and Drop
        
        /// <summary>
        /// Starts a drag of a new model from lvModelTypes. It builds a template holding a single
        /// model that runs on the local machine, then adjusts name, type GUID, run keys and path by
        /// the selected item's Tag. The template goes to trvMain_DragDrop under
        /// "IOSO_Proj_New_Model".
        /// </summary>
        private void lvModelTypes_MouseMove(object sender, MouseEventArgs e)
        {
            // Goes on only while a drag item is recorded and the Left flag is set in e.Button;
            // other buttons may also be held.
            if (_curDragItem_lvModelTypes == null || (int)(MouseButtons.Left) != ((int)e.Button & (int)MouseButtons.Left))
                return;

            // SelectedItems[0] is read further down, so an empty selection has to stop here.
            if (lvModelTypes.SelectedItems.Count == 0)
                return;

            // The package is typed ittConnection with Source "lvModelTypes"; the trvMain handlers
            // treat a source other than "trvMain" as an incoming template.
            iosoProjTemplateData dr = new iosoProjTemplateData();
            dr.Source = "lvModelTypes";
            dr.Type = iosoProjTemplateType.ittConnection;
            nmModelInfo mi = new nmModelInfo();
            // Every branch starts from these defaults: the local machine address and port, CMD run
            // type, and the "need exe path" placeholder as LocalPath. A branch whose path lookup
            // fails keeps the placeholder.
            mi.IP = nmLocalServerNetMachineInfo.csLocalMachineIP;
            mi.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
            mi.ExeRunType = nmFileExeRunType.exrtCMD;
            mi.LocalPath = nmMUISupport.cs_NeedExeFilePath;
            lornetroTCPConnectionInfo connection = new lornetroTCPConnectionInfo() { IP = mi.IP, Port = mi.Port };
            // The model points at its connection through the UID made from the connection's IP and
            // port, not through the object itself.
            mi.connectionSettingsUID = connection.GetUniqID();
            m_ProjInfo.CheckAndMergeConnectionsIfNeed();
            dr.Project.Connections = m_ProjInfo.Connections;
            // A connection object is passed only when m_ProjInfo.Connections does not yet hold
            // this UID; otherwise null is passed.
            dr.Project.AddModel(mi, m_ProjInfo.Connections.ContainsKey(mi.connectionSettingsUID) ? null : connection);

            // Если NeedFilesDir не настроено, то ничего не делается.
            if (String.IsNullOrWhiteSpace(nmGetAdditionalFilePath.GetAdditionalFilePath()))
                return;

            // в зависимости от модели выбранной из списка, подбирается более конкретный тип модели, EXE и параметры
            string lvi_type = (string)lvModelTypes.SelectedItems[0].Tag;

            // Cases without their own settings keep the defaults. An unknown Tag reaches default
            // and leaves name and type GUID unset.
            switch (lvi_type)
            {
                case "General":
                    {
                        mi.Name = nmMUISupport.csModelNewStandartModelCaption;
                        mi.ModelTypeGuid = nmModelTypeGuides.standartModel;
                    }
                    break;

                case "BASH":
                    {
                        mi.Name = nmMUISupport.csModelNewBashModelCaption;
                        mi.ModelTypeGuid = nmModelTypeGuides.bashModel;
                        mi.Description = nmMUISupport.cs_sBashDesc;

                        // Reads the saved connection list and takes the first connection in SSH
                        // command mode. If none exists, the method returns and no drag starts.
                        Dictionary<string, IConnectionInfo> connections = lornetroConnectionInfoHelper.LoadList();
                        IConnectionInfo connection_ssh_task = null;
                        foreach (IConnectionInfo conn in connections.Values)
                        {
                            if (conn.ConnectionMode == IosoConnectionModes.tcimSSHCommnadConn)
                            {
                                connection_ssh_task = conn;
                                break;
                            }
                        }
                        if (null == connection_ssh_task)
                            return;

                        // Switches the model off the local TCP connection to the SSH connection's
                        // UID.
                        mi.connectionSettingsUID = connection_ssh_task.GetUniqID();

                        sshScriptPippeline ssh_ppl = new sshScriptPippeline((lornetroSSHCommandConnectionInfo)connection_ssh_task);
                        // The default SSH script pipeline is read from default.sshs in the
                        // application start-up folder and stored as XML text in the model's custom
                        // properties.
                        ssh_ppl.ReadFromFile(Application.StartupPath + "\\default.sshs");

                        // If the SSH task property already exists its value is overwritten;
                        // otherwise it is added with the false flag.
                        if (mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csSSHXMLTask))
                        {
                            mi.CustomProperties[nmCustomPropertiesNames.csSSHXMLTask].value = ssh_ppl.WriteToXElement().ToString();
                        }
                        else
                        {
                            mi.CustomProperties.Add(nmCustomPropertiesNames.csSSHXMLTask, new nmModelInfo.CustomProperty(false, ssh_ppl.WriteToXElement().ToString()));
                        }

                        // An SSH model has no local executable, so the placeholder path is
                        // cleared.
                        mi.LocalPath = "";

                        // Registers the SSH connection in the project when its UID is missing, so
                        // later lookups by connectionSettingsUID find it.
                        if (!m_ProjInfo.Connections.ContainsKey(mi.connectionSettingsUID))
                            m_ProjInfo.Connections.Add(mi.connectionSettingsUID, connection_ssh_task);

                        // Adds empty local and remote work-path properties only when absent. The
                        // local one gets the false flag and the remote one the true flag.
                        if (!mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csLocalWorkPath))
                            mi.CustomProperties.Add(nmCustomPropertiesNames.csLocalWorkPath, new nmModelInfo.CustomProperty(false, ""));

                        if (!mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csRemoteWorkPath))
                            mi.CustomProperties.Add(nmCustomPropertiesNames.csRemoteWorkPath, new nmModelInfo.CustomProperty(true, ""));
                    }
                    break;

                case "SolidWorks":
                    {
                        mi.Name = nmMUISupport.csModelNewSW2025ModelCaption;
                        mi.Description = nmMUISupport.cs_sSWDesc2025;
                        mi.ModelTypeGuid = nmModelTypeGuides.solidworks2025Model;

                        // Asks for the executable path registered for this model type on the
                        // model's IP. A null or error reply breaks out of the switch with
                        // LocalPath still set to the placeholder from the defaults.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.solidworks2025Model, mi.IP, 20022, 20023, 500);
                        // This break leaves the whole switch, not just the block, so the
                        // assignment below is skipped.
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "Excel":
                    {
                        mi.Name = nmMUISupport.csModelNewExcelModelCaption;
                        mi.Description = nmMUISupport.cs_sExcelDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.mcrsftExcelModel;

                        // Same lookup as above with this case's type GUID. On failure the
                        // placeholder path stays.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.mcrsftExcelModel, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                // No path lookup is made here, so the default placeholder path stays.
                case "FlowVision":
                    {
                        mi.Name = nmMUISupport.csModelNewFlowVisionCaption;
                        mi.Description = nmMUISupport.cs_sFVDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.flowVisionModel;
                    }
                    break;

                case "ANSYS":
                    {
                        mi.Name = nmMUISupport.csModelNewANSYSCaptionW32;
                        mi.Description = nmMUISupport.cs_sANSYS32Desc;
                        mi.ModelTypeGuid = nmModelTypeGuides.ANSYSModelW32;
                        // This case adds run keys before the same path lookup as the other cases.
                        mi.RunKeys = "/w32";

                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.ANSYSModelW32, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "FLOW-3D":
                    {
                        mi.Name = nmMUISupport.csModelNewFlow3DCaption;
                        mi.Description = nmMUISupport.cs_sF3DDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.Flow3DModel;
                        mi.ShowGUI = true;

                        // GUI display is switched on before the path lookup; the lookup follows
                        // the same failure rule.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.Flow3DModel, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "CREO":
                    {
                        mi.Name = nmMUISupport.csModelNewCreoCaption;
                        mi.Description = nmMUISupport.cs_sCreoDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.creo2Model;
                        mi.ShowGUI = true;

                        // Same lookup pattern; a failed reply keeps the placeholder path.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.creo2Model, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "NX":
                    {
                        mi.Name = nmMUISupport.csModelNewNXCaption;
                        mi.Description = nmMUISupport.cs_sNXDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.SiemensNXModel;
                        mi.ShowGUI = true;

                        // Same lookup pattern; a failed reply keeps the placeholder path.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.SiemensNXModel, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "COMPAS":
                    {
                        mi.Name = nmMUISupport.csModelNewKOMPASCaption;
                        mi.Description = nmMUISupport.cs_sKOMPASDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.KOMPAS3DModel;
                        mi.ShowGUI = true;

                        // Same lookup pattern; a failed reply keeps the placeholder path.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.KOMPAS3DModel, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "PYTHON":
                    {
                        mi.Name = nmMUISupport.csModelNewIronPythonCaption;
                        mi.Description = nmMUISupport.cs_sIronPythonDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.IronPYTHONModel;
                        mi.ShowGUI = true;
                        // The Python-code model gets the fixed text "Source code" as LocalPath
                        // instead of an executable path.
                        mi.LocalPath = "Source code";

                        // add input and output data
                        nmDataFileInfo inf = CreateIronPytonDataFile("Input Data");
                        // Both data files use the Python code parser format, so their parameters
                        // come from the script rather than from a file layout.
                        inf.FileFormat = nmDataFileFormat.dffPythonCodeParser;
                        mi.InFiles.Add(inf);

                        nmDataFileInfo outf = CreateIronPytonDataFile("Output Data");
                        outf.FileFormat = nmDataFileFormat.dffPythonCodeParser;
                        mi.OutFiles.Add(outf);
                    }
                    break;
                // The external Python model gets only name, type and GUI flag. LocalPath keeps the
                // placeholder.
                case "PYTHON_EXT":
                    {
                        mi.Name = nmMUISupport.csModelNewPythonCaption;
                        mi.Description = nmMUISupport.cs_sPythonDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.PYTHONModel;
                        mi.ShowGUI = true;
                    }
                    break;

                case "MATHCAD":
                    {
                        mi.Name = nmMUISupport.csModelNewMathcadCaption;
                        mi.Description = nmMUISupport.cs_sMathcadDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.MathcadModel;
                        mi.ShowGUI = true;

                        // Same lookup pattern; a failed reply keeps the placeholder path.
                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.MathcadModel, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;

                case "MATLAB":
                    {
                        mi.Name = nmMUISupport.csModelNewMATLABCaption;
                        mi.Description = nmMUISupport.cs_sMATLABDesc;
                        mi.ModelTypeGuid = nmModelTypeGuides.MATLABModel;
                        mi.ShowGUI = true;
                        // This case sets run keys and changes the run type from CMD to CMDT before
                        // the lookup.
                        mi.RunKeys = "/rfc";
                        mi.ExeRunType = nmFileExeRunType.exrtCMDT;

                        PathRecordAnswerPacket record_ans = udpRequestHelper.RecordRequest(nmModelTypeGuides.MATLABModel, mi.IP, 20022, 20023, 500);
                        if (null == record_ans || record_ans.IsErrorPacket)
                            break;

                        mi.LocalPath = record_ans.FilePath;
                    }
                    break;
                // The loop model gets only a name and type GUID.
                case "Loop":
                    {
                        mi.Name = nmMUISupport.csModelNewLoopCaption;
                        mi.ModelTypeGuid = nmModelTypeGuides.Loop;
                    }
                    break;
                default:
                    break;
            }

            // The template project is corrected after the switch, so the correction sees the final
            // model fields and connection UID.
            nmProjInfo.iosoProjTemplateHelper.CorrectTemplateProject(dr.Project);

            // The format name is what trvMain_DragOver and trvMain_DragDrop check second, after
            // "IOSO_Proj_Template".
            DataObject iosoDataObject = new DataObject("IOSO_Proj_New_Model", dr);
            // DoDragDrop runs the drag loop and returns only when the drag ends.
            lvModelTypes.DoDragDrop(iosoDataObject, DragDropEffects.All);

            // Clearing the recorded item makes the check at the top stop further drags until a new
            // item is recorded.
            _curDragItem_lvModelTypes = null;
        }

        /// <summary>
        /// Sets the drag cursor over trvMain. Packages from trvMain itself, with type ittNone, or
        /// with an empty project get None. Data-file and start-up drops need a valid target node;
        /// other types are allowed anywhere.
        /// </summary>
        private void trvMain_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (!e.Data.GetDataPresent("IOSO_Proj_Template") && !e.Data.GetDataPresent("IOSO_Proj_New_Model"))
                return;

            // The template format is tried first, then the new-model format. The check above makes
            // sure at least one of them is present.
            iosoProjTemplateData dr = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
            if (null == dr)
                dr = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_New_Model");

            if ("trvMain" != dr.Source && iosoProjTemplateType.ittNone != dr.Type &&
                null != dr.Project && dr.Project.Models.Count > 0)
            {
                TreeViewHitTestInfo info = trvMain.HitTest(trvMain.PointToClient(new Point(e.X, e.Y)));
                // Input, output and start-up drops need a node that trvMainGetValidTargetNode
                // accepts for this drag type. If it returns null, the effect stays None.
                TreeNode nodeTarget = trvMainGetValidTargetNode(info.Node, dr.Type);
                switch (dr.Type)
                {
                    case iosoProjTemplateType.ittInput:
                    case iosoProjTemplateType.ittOutput:
                    case iosoProjTemplateType.ittStartupParams:
                        {
                            if (null != nodeTarget)
                                e.Effect = DragDropEffects.Copy;
                        }
                        break;
                    default:
                        {
                            e.Effect = DragDropEffects.Copy;
                        }
                        break;
                }
            }

            // When the event comes from the project chart, the chart is redrawn at the cursor
            // position while dragging.
            if (sender is nmProjectChart)
            {
                nmProjectChart.Redraw(null, e.X, e.Y);
            }
        }

        /// <summary>
        /// Template-tree drags are copies when they come from trvMain and moves when they are
        /// reordered inside trvTemplates. Any other source, including lvModelTypes, gets None.
        /// </summary>
        private void trvTemplates_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            if (!e.Data.GetDataPresent("IOSO_Proj_Template"))
                return;

            iosoProjTemplateData dr = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
            if ("trvMain" == dr.Source)
                e.Effect = DragDropEffects.Copy;
            else if ("trvTemplates" == dr.Source)
                e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Applies a drop on trvMain. It copies the dragged project, records Python parameter IDs,
        /// fits the copy's connections to the current project, and then inserts a data file,
        /// start-up settings or whole models. Afterwards it refreshes the controls and rewrites
        /// Python source IDs. BeginUpdate and EndUpdate are paired through the finally block.
        /// </summary>
        private void trvMain_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // to refresh the rendered image after drag enter
                nmProjectChart.Redraw(null, -1, -1);

                if (!e.Data.GetDataPresent("IOSO_Proj_Template") &&
                    !e.Data.GetDataPresent("IOSO_Proj_New_Model"))
                    return;

                iosoProjTemplateData dr = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
                bool bIsNewModel = false;
                // A package found only under the new-model format marks the drop as a fresh model
                // from lvModelTypes. This changes the Python handling and the default branch
                // below.
                if (null == dr)
                {
                    dr = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_New_Model");
                    bIsNewModel = true;
                }
            
                if ("trvMain" == dr.Source)
                    return;

                nmProjInfoCls cls = null;
                if (null == dr.Project || dr.Project.Models.Count == 0 ||
                    iosoProjTemplateType.ittNone == dr.Type)
                    return;

                // A password-protected project or a failed pre-change check ends the drop with no
                // change.
                if (PasswordProtected)
                    return;
                if (!CheckBeforeChangeProjSettings(true))
                    return;

                trvMain.BeginUpdate();

                // Добавляем новый шаблон в проект.
                cls = dr.Project.CreateCopy();
                // From here on the copy returned by CreateCopy is edited, not dr.Project. Its
                // connections are merged before any IDs are read.
                cls.CheckAndMergeConnectionsIfNeed();

                Dictionary<nmFileParamInfo, string> oldIDs = null;
                List<nmModelInfo> pyt_models = null;

                // Must run before CorrectTemplateProject2, because it records parameter IDs as
                // they are before the connections change. If the user cancels a file dialog, the
                // drop stops here.
                if (!CorrectTemplatePythonModelsBefore(bIsNewModel, cls, out oldIDs, out pyt_models))
                    return;
                
                this.pnlDataFileDetail.Visible = true;

                // one must correct template connection to currunt project connection variants
                m_ProjInfo.CorrectTemplateProject2(cls);
                
                TreeViewHitTestInfo info = trvMain.HitTest(trvMain.PointToClient(new Point(e.X, e.Y)));
                // The target is checked again at the drop point, since the drag-over result is not
                // kept.
                TreeNode nodeTarget = trvMainGetValidTargetNode(info.Node, dr.Type);
                TreeNode added_node = null;
                switch (dr.Type)
                {
                    case iosoProjTemplateType.ittInput:
                        {
                            if (null != nodeTarget)
                            {
                                nmModelInfo m = nmTvMainHelper.ToModelInfo(m_ProjInfo, nodeTarget);
                                // The template's first model is expected to hold the dropped file
                                // as its first input. The file takes the template project's name.
                                nmDataFileInfo inf = cls.Models[0].InFiles[0];
                                inf.Name = cls.Name;

                                // Existing sibling names are keyed in lower case, so the clash
                                // test ignores case. For example, "Data" clashes with an existing
                                // "data" and is passed to GenerateUniqueName.
                                Dictionary<string, string> exNames = new Dictionary<string, string>();
                                foreach (TreeNode node in nodeTarget.Nodes) exNames.Add(node.Text.ToLower(), node.Text);

                                if (exNames.ContainsKey(inf.Name.ToLower()))
                                    inf.Name = GenerateUniqueName(inf.Name, exNames);

                                m.InFiles.Add(inf);
                                added_node = nmTvMainHelper.AddFileParams(m_ProjInfo, nodeTarget, inf, nmProjInfoElemType.pietInFile, true, iosoProjTemplateType.ittModel, false, true, true, false);
                                // Moves the new tree node to index InFiles.Count - 1, so its place
                                // among the siblings matches its place in the model's input list.
                                nmTvMainHelper.MoveNodeOnly(trvMain, added_node.Parent.Nodes, added_node, m.InFiles.Count - 1, false);
                            }
                        }
                        break;
                    case iosoProjTemplateType.ittOutput:
                        {
                            if (null != nodeTarget)
                            {
                                nmModelInfo m = nmTvMainHelper.ToModelInfo(m_ProjInfo, nodeTarget);
                                // Output drops mirror the input case, but the added node is not
                                // moved afterwards.
                                nmDataFileInfo inf = cls.Models[0].OutFiles[0];
                                inf.Name = cls.Name;

                                Dictionary<string, string> exNames = new Dictionary<string, string>();
                                foreach (TreeNode node in nodeTarget.Nodes) exNames.Add(node.Text.ToLower(), node.Text);

                                if (exNames.ContainsKey(inf.Name.ToLower()))
                                    inf.Name = GenerateUniqueName(inf.Name, exNames);

                                m.OutFiles.Add(inf);
                                added_node = nmTvMainHelper.AddFileParams(m_ProjInfo, nodeTarget, inf, nmProjInfoElemType.pietOutFile, true, iosoProjTemplateType.ittModel, false, true, true, false);
                            }
                        }
                        break;
                    case iosoProjTemplateType.ittStartupParams:
                        {
                            if (null != nodeTarget)
                            {
                                nmModelInfo m = nmTvMainHelper.ToModelInfo(m_ProjInfo, nodeTarget);
                                // Copies the run settings of the template's first model onto the
                                // target model. The target's name, files and connection UID stay
                                // as they were.
                                nmModelInfo m1 = cls.Models[0];
                                m.IP = m1.IP;
                                m.LocalPath = m1.LocalPath;
                                m.Minutes = m1.Minutes;
                                m.ModelDeploymentInfo = m1.ModelDeploymentInfo;
                                m.ModelTypeGuid = m1.ModelTypeGuid;
                                m.RunKeys = m1.RunKeys;
                                m.SafeFiles = m1.SafeFiles;
                                m.Secunds = m1.Secunds;
                                m.ShowGUI = m1.ShowGUI;

                                added_node = nodeTarget;
                            }
                        }
                        break;
                    default:
                        {
                            // A fresh model goes through ModelAdd under the tree root. If ModelAdd
                            // refuses it, the drop ends before the controls are refreshed.
                            if (bIsNewModel)
                            {
                                if (!ModelAdd(nmTvMainHelper.GetRoot(trvMain), cls.Models[0]))
                                    return;
                            }
                            else
                            {
                                // Добавляем модели в проект
                                foreach (nmModelInfo m in cls.Models)
                                {
                                    // Each template model is added together with its own
                                    // connection, looked up in the copy's dictionary by
                                    // connectionSettingsUID. Only the last added node is kept for
                                    // selection.
                                    m_ProjInfo.AddModel(m, cls.Connections[m.connectionSettingsUID]);
                                    added_node = nmTvMainHelper.AddModel(m_ProjInfo, m, nmTvMainHelper.GetRoot(trvMain), true, true, true, true, false, true, true);
                                }
                            }
                        }
                        break;
                }

                // update all controls
                ProjInfoUpdateControls(true);
                // Runs after the models are in m_ProjInfo, so the new IDs come from the current
                // project.
                CorrectTemplatePythonModelsAfter(oldIDs, pyt_models);

                // Selects the inserted node. It stays null when a data-file drop found no target
                // or when a fresh model was added through ModelAdd.
                trvMain.SelectedNode = added_node;

                e.Effect = DragDropEffects.All;
            }
            catch (System.Exception ex)
            {
                // A failure is shown and ends the drop with the effect left unchanged. The finally
                // block always runs EndUpdate.
                nmMessageBox.ShowError(this, ex.Message);
                return;
            }
            finally
            {
                trvMain.EndUpdate();
            }
        }

        /// <summary>
        /// Prepares Python models in a dragged project. First, for external Python models whose
        /// source file is named in a custom property, it may ask for a new file path and create the
        /// source there. Then, for both Python model types, it records the string ID of every
        /// parameter and collects the models for CorrectTemplatePythonModelsAfter. Returns false
        /// only when a file dialog is cancelled.
        /// </summary>
        private bool CorrectTemplatePythonModelsBefore(bool bIsNewModel, nmProjInfoCls proj, out Dictionary<nmFileParamInfo, string> oldIDs, out List<nmModelInfo> pyt_models)
        {
            oldIDs = new Dictionary<nmFileParamInfo, string>();
            pyt_models = new List<nmModelInfo>();

            foreach (nmModelInfo model in proj.Models)
            {
                // Only external Python models take part in the file step; the ID step below also
                // includes IronPython models.
                if (model.ModelTypeGuid != nmModelTypeGuides.PYTHONModel)
                    continue;

                nmModelInfo.CustomProperty cp;
                if (model.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out cp))
                {
                    // When SearchSrcUsage reports the source path for m_ProjInfo, the model is
                    // skipped and no file is created.
                    bool sue = nmPythonEditor.SearchSrcUsage(m_ProjInfo, 0, cp.value);
                    if (sue)
                        continue;

                    // Fresh models from lvModelTypes skip the dialog; only template models get a
                    // new source file.
                    if (!bIsNewModel)
                    {
                        // creaqte new python file f any
                        string py_src_path = cp.value;

                        bool b_not_unique = true;
                        // The dialog repeats until SearchSrcUsage returns true for the chosen
                        // file. Each round opens in the last chosen folder with the last chosen
                        // name. Cancel aborts the whole drop.
                        while (b_not_unique)
                        {
                            SaveFileDialog dlg = new SaveFileDialog();
                            dlg.Title = "Python source file path";
                            dlg.CheckPathExists = true;
                            dlg.RestoreDirectory = true;
                            dlg.DefaultExt = ".py";
                            dlg.InitialDirectory = Path.GetDirectoryName(py_src_path);
                            dlg.FileName = Path.GetFileName(py_src_path);
                            dlg.Filter = "Python source files (*.py)|*.py|All files (*.*)|*.*";
                            dlg.FilterIndex = 1;
                            if (DialogResult.Cancel == dlg.ShowDialog(this))
                                return false;

                            if (nmPythonEditor.SearchSrcUsage(m_ProjInfo, 0, dlg.FileName))
                                b_not_unique = false;

                            py_src_path = dlg.FileName;
                        }


                        // The source file for the model is created at the final chosen path.
                        PythonEditor.CreateSource(py_src_path, model, false, true);
                    }
                }
            }

            // to fill in oldIDs we must coorect ye templates py models after changing of connections (CorrectTemplateProject2)
            foreach (nmModelInfo model in proj.Models)
            {
                if (model.ModelTypeGuid != nmModelTypeGuides.PYTHONModel && model.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel)
                    continue;

                foreach (nmDataFileInfo in_file in model.InFiles)
                {
                    foreach (nmFileParamInfo inp in in_file.Params)
                    {
                        // Inputs are keyed by the ID of the source their value is transferred
                        // from, not by their own ID. Outputs use their own ID. The keys are the
                        // parameter objects that CorrectTemplatePythonModelsAfter looks up later.
                        oldIDs.Add(inp, proj.GetStringID(proj.getTransferBaseSource(inp)));
                    }
                }
                foreach (nmDataFileInfo out_file in model.OutFiles)
                {
                    foreach (nmFileParamInfo outp in out_file.Params)
                    {
                        oldIDs.Add(outp, proj.GetStringID(outp));
                    }
                }

                pyt_models.Add(model);
            }

            return true;
        }

        /// <summary>
        /// Rewrites the embedded source code of the collected Python models after the drop. For
        /// each parameter it compares the ID recorded before the drop with the ID now computed in
        /// m_ProjInfo, and substitutes every changed pair in the code. Models without a source-code
        /// property are skipped.
        /// </summary>
        private void CorrectTemplatePythonModelsAfter(Dictionary<nmFileParamInfo, string> oldIDs, List<nmModelInfo> pyt_models)
        {
            foreach (nmModelInfo model in pyt_models)
            {
                nmModelInfo.CustomProperty cp;
                if (!model.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceCode, out cp))
                    continue;

                Dictionary<string, string> ne_ids = new Dictionary<string, string>();
                foreach (nmDataFileInfo in_file in model.InFiles)
                {
                    foreach (nmFileParamInfo inp in in_file.Params)
                    {
                        // Indexing throws if a parameter was not recorded, so the models must keep
                        // the same parameter objects that were recorded before.
                        string oldStringParamID = oldIDs[inp];
                        string newStringParamID = m_ProjInfo.GetStringID(m_ProjInfo.getTransferBaseSource(inp));

                        // Only changed IDs go into the map. For example, old "A" and new "B" adds
                        // A→B, while an equal pair adds nothing.
                        if (!String.Equals(oldStringParamID, newStringParamID))
                            ne_ids.Add(oldStringParamID, newStringParamID);
                    }
                }
                foreach (nmDataFileInfo out_file in model.OutFiles)
                {
                    foreach (nmFileParamInfo outp in out_file.Params)
                    {
                        string oldStringParamID = oldIDs[outp];
                        string newStringParamID = m_ProjInfo.GetStringID(outp);

                        if (!String.Equals(oldStringParamID, newStringParamID))
                            ne_ids.Add(oldStringParamID, newStringParamID);
                    }
                }

                // All changed pairs are applied to the model's code in one call and the result
                // replaces the property value.
                cp.value = m_ProjInfo.ReplaceIDInPythonSRC(cp.value, ne_ids);
            }
        }
        /// <summary>
        /// Applies a drop on trvTemplates. A node dragged within the tree is detached and
        /// reinserted. A package from another source is saved as a template file, given an icon for
        /// its drag type and inserted with generated sub-nodes. Drops from lvModelTypes skip both
        /// branches.
        /// </summary>
        private void trvTemplates_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent("IOSO_Proj_Template"))
                return;

            TreeNode node = null;
            iosoProjTemplateData dr = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
            if ("trvTemplates" == dr.Source)
            {
                // A move reuses the dragged node, taking it out of its old place before it is
                // reinserted.
                node = _curDragNode_trvTemplates;
                _curDragNode_trvTemplates.Remove();
                _curDragNode_trvTemplates = null;
            }
            else if ("lvModelTypes" != dr.Source)
            {
                node = new TreeNode();
                // A project without models adds nothing.
                if (dr.Project.Models.Count <= 0)
                    return;

                if (dr.Type != iosoProjTemplateType.ittNone)
                {
                    // Saves the template and builds its node. Null means saving failed or the
                    // template already exists, and the drop ends.
                    node = CreateTemplateProjectNode(dr.Project, dr.Type);
                    if (null == node)
                        return;
                }

                nmModelInfo mi = dr.Project.Models[0];
                // The icon depends on the drag type. An unknown type marks the node with an error
                // text and a tooltip naming the type.
                switch (dr.Type)
                {
                    case iosoProjTemplateType.ittModel:
                        {
                            node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexRoot;
                        }
                        break;
                    case iosoProjTemplateType.ittConnection:
                        {
                            node.SelectedImageIndex = node.ImageIndex = mi.ModelImageIndex;
                        }
                        break;
                    case iosoProjTemplateType.ittStartupParams:
                        {
                            node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexFileExe;
                        }
                        break;
                    case iosoProjTemplateType.ittInput:
                        {
                            node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexFileDatIn;
                        }
                        break;
                    case iosoProjTemplateType.ittOutput:
                        {
                            node.SelectedImageIndex = node.ImageIndex = nmTvModelIcon.ciImgIndexFileDatOut;
                        }
                        break;
                    default:
                        {
                            node.Text = "ERROR";
                            node.ToolTipText = "Unknown ioso drag type: " + dr.Type.ToString();
                        }
                        break;
                }
            }

            // Вставляем шаблон в список шаблонов.
            TreeViewHitTestInfo info = trvTemplates.HitTest(trvTemplates.PointToClient(new Point(e.X, e.Y)));
            // Sub-nodes are built only for new templates; a moved node keeps its existing
            // children.
            trvTemplatesInsertNode(info.Node, node, "trvTemplates" != dr.Source, dr.Type);

            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Builds a template-tree node for a project. The template is saved first, and its data
        /// location becomes part of the node tag. If saving returns null, no node is made. If
        /// FindTemplateProject matches the tag info, the just-saved files are deleted, a warning is
        /// shown and null is returned.
        /// </summary>
        private TreeNode CreateTemplateProjectNode(nmProjInfoCls proj, iosoProjTemplateType type)
        {
            TreeNode node = new TreeNode();
            iosoProjTemplateTreeNodeTag tag = new iosoProjTemplateTreeNodeTag();
            tag.Project = proj;
            string s = nmProjInfo.iosoProjTemplateHelper.SaveTemplateProject(type, proj);
            if (null != s)
                tag.Info.DataLocation = s;
            else
                return null;

            tag.Info.Type = type;
            node.Tag = tag;
            node.ToolTipText = proj.Description;
            node.Text = proj.Name;

            if (null != nmProjInfo.iosoProjTemplateHelper.FindTemplateProject(tag.Info))
            {
                DeleteTemplateFiles(node);
                nmMessageBox.ShowWarning(this, nmMUISupport.csTemplateAlreadyExists);
                return null;
            }

            return node;
        }

        /// <summary>
        /// Plain insert with no sub-node generation and type ittNone.
        /// </summary>
        private void trvTemplatesInsertNode(TreeNode nodeTarget, TreeNode node)
        {
            trvTemplatesInsertNode(nodeTarget, node, false, iosoProjTemplateType.ittNone);
        }

        /// <summary>
        /// Inserts a template node at the position under the drop point and saves the template
        /// list. Tagged nodes are templates or their parts, and untagged nodes act as containers.
        /// The node goes before the topmost template that holds the hit node, or at the end of a
        /// container or of the root.
        /// </summary>
        private void trvTemplatesInsertNode(TreeNode nodeTarget, TreeNode node, bool createSubNodes, iosoProjTemplateType type)
        {
            TreeNode lastTarget = null;

            if (node.Tag is iosoProjTemplateTreeNodeTag && createSubNodes)
            {
                iosoProjTemplateTreeNodeTag tin = (iosoProjTemplateTreeNodeTag)node.Tag;
                // Connection filtering applies only to input and output templates; other types
                // ignore it.
                bool bIgnoreConnFilter = !(iosoProjTemplateType.ittInput == type || iosoProjTemplateType.ittOutput == type);
                nmTvMainHelper.Update(trvTemplates, tin.Project, true, true, bIgnoreConnFilter, true, node, type, false, true, false, true, true, true, false);
            }

            // Walks up while nodes are tagged. For example, a hit on a child of template T inside
            // an untagged group G stops at G with lastTarget = T, so the node is inserted at T's
            // index in G. A hit on G appends to G, and a hit on empty space appends to the root.
            while(null != nodeTarget && null != nodeTarget.Tag)
            {
                lastTarget = nodeTarget;
                nodeTarget = nodeTarget.Parent;
            }

            TreeNodeCollection lastTargetNodes = null != nodeTarget ? nodeTarget.Nodes : trvTemplates.Nodes;
            if (null != lastTarget)
                lastTargetNodes.Insert(lastTarget.Index, node);
            else
                lastTargetNodes.Add(node);

            trvTemplates.SelectedNode = node;

            // The template list is saved after every insert, moves included.
            SaveTemplates();
        }
        #endregion
    }
}
