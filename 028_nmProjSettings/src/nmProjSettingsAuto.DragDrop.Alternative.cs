/*
 * Handles collapsing and expanding of the model-type list and template tree panels, and
 * drag-and-drop between the project object tree (trvMain), the template tree (trvTemplates) and
 * the model-type list (lvModelTypes). A mouse-down handler records the node or item under the left
 * button in a _curDrag field. The matching mouse-move handler builds an iosoProjTemplateData
 * payload with Source, Type and Project and starts DoDragDrop under the format
 * "IOSO_Proj_Template" or "IOSO_Proj_New_Model". Mouse-up and the end of a drag clear the field.
 * The DragOver handlers choose the allowed effect from the payload's format, Source and Type, and
 * trvMain_DragDrop merges the payload's models or files into m_ProjInfo and the tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using MUISupport = nmMUI.nmMUISupport;

using nmProjInfo;
using nmShared;
using nmWinControls;
using nmThreadCore;

using nmSharedConst;
using nmTaskSetting;
using nmTextView;
using nmNetworkTools;


namespace nmProjSettings
{
    /// <summary>
    /// Класс настройки проекта
    /// </summary>
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Скрытие и показ списка типов моделей
        /// </summary>
        /// <param name="show"></param>
        private void ModelTemplatesVisible(bool show)
        {
            var lstModelTypes = this.lvModelTypes;

            // The chained assignment sets the list's visibility and stores the same state in
            // _visibleModelTypes.
            lstModelTypes.Visible = this._visibleModelTypes = show;
            this.splitterModelTemplates.Enabled = show;

            if (show)
            {
                this.picModelTemplatesShowHide.Image = nmProjSettings.Properties.Resources.up;
                // Showing shrinks the panel by _elemHeight1, and hiding grows it by the same
                // amount, so a hide followed by a show returns the panel to its old height. For
                // example, if the list was 120 high when hidden, the panel grows by 120 and later
                // shrinks by 120.
                this.pnlTrMainTrTemplates.Height -= this._elemHeight1;
            }
            else
            {
                this.picModelTemplatesShowHide.Image = nmProjSettings.Properties.Resources.down;
                // The height is recorded only when it is positive, so a list that has already
                // collapsed to 0 does not overwrite the remembered height with zero.
                if (lstModelTypes.Height > 0)
                    this._elemHeight1 = lstModelTypes.Height;
                this.pnlTrMainTrTemplates.Height += this._elemHeight1;
            }
            // The splitter stays enabled while at least one of the two panels below it is visible.
            this.splitterTrMainAndTemplates.Enabled = lstModelTypes.Visible || this.trvTemplates.Visible;

            return;
        }

        /// <summary>
        /// Скрытие и показ дерева шаблонов
        /// </summary>
        private void picFreeTemplatesShowHide_Click(object sender, EventArgs e)
        {
            // Passes the inverse of the tree's current visibility, so each click toggles the tree.
            this.TemplatesVisible(!this.trvTemplates.Visible);
            return;
        }

        /// <summary>
        /// Скрытие и показ списка типов моделей
        /// </summary>
        private void picModelTemplatesShowHide_Click(object sender, EventArgs e)
        {
            this.ModelTemplatesVisible(!this.lvModelTypes.Visible);
            return;
        }

        /// <summary>
        /// Пермещение сплитера для дерева объекта и шаблонов
        /// </summary>
        private void splitterTrMainAndTemplates_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // With the template tree hidden, the panel height is rebuilt from _splitPos2, the
            // cursor Y captured in SplitterMoving, plus the splitter and show/hide strip heights
            // plus 1. Only the strip then stays below the splitter, and pnlTemplates shrinks to
            // the strip height.
            if (!this.trvTemplates.Visible)
            {
                this.pnlTrMainTrTemplates.Height = this._splitPos2 + this.splitterTrMainAndTemplates.Height + this.pnlTemplatesShowHide.Height + 1;
                this.pnlTemplates.Height = this.pnlTemplatesShowHide.Height;
            }
            // Remembers the splitter's final position in _splitPos.
            this._splitPos = this.splitterTrMainAndTemplates.SplitPosition;
        }

        /// <summary>
        /// Records the cursor Y relative to pnlTrMainTrTemplates in _splitPos2. SplitterMoved reads
        /// this value, so it relies on a moving event having fired first.
        /// </summary>
        private void splitterTrMainAndTemplates_SplitterMoving(object sender, SplitterEventArgs e)
        {
            this._splitPos2 = this.pnlTrMainTrTemplates.PointToClient(Control.MousePosition).Y;
            return;
        }

        /// <summary>
        /// Начало перетаскивания объекта на дереве шаблонов проекта
        /// </summary>
        private void trvTemplates_MouseDown(object sender, MouseEventArgs e)
        {
            // The pending drag node is cleared first, so a click that misses a node or uses
            // another button leaves no drag armed.
            this._curDragNode_trvTemplates = null;

            TreeViewHitTestInfo hitTestInfo = this.trvTemplates.HitTest(new System.Drawing.Point(e.X, e.Y));
            if (hitTestInfo.Node == null)
                return;

            // The node is selected for any button, including the right button, but only the left
            // button arms a drag below.
            this.trvTemplates.SelectedNode = hitTestInfo.Node;

            // The bitwise test passes whenever the Left flag is set, even if other buttons are
            // also held.
            if (MouseButtons.Left != (e.Button & MouseButtons.Left))
                return;

            this._curDragNode_trvTemplates = hitTestInfo.Node;
            return;
        }

        private void trvTemplates_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button disarms the drag, so later mouse movement starts nothing.
            this._curDragNode_trvTemplates = null;
            return;
        }

        /// <summary>
        /// Тащим объект на дереве объектов проекта
        /// </summary>
        private void trvMain_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only when a pending node is recorded in _curDragNode_trvMain and the
            // left button is held.
            if (this._curDragNode_trvMain == null || MouseButtons.Left != (e.Button & MouseButtons.Left))
                return;

            // The model, executable and data-file branches write into the Project that pData
            // already holds. The root branch replaces it with a copy of the whole current project.
            var pData = new iosoProjTemplateData();
            pData.Source = "trvMain";
            // The payload is built from the tree's selected node, not from _curDragNode_trvMain.
            var iNode = this.trvMain.SelectedNode;
            this.trvMain.SelectedNode = iNode;
            // Dragging the root produces a Dev payload that carries a copy of the entire current
            // project.
            if (nmTvMainHelper.IsRoot(iNode))
            {
                pData.Type = iosoProjTemplateType.Dev;
                pData.Project = this.m_ProjInfo.CreateCopy();
            }
            else if (nmTvMainHelper.IsModel(iNode))
            {
                pData.Type = iosoProjTemplateType.model;
                nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, iNode).CreateCopy(null);

                pData.Project.Name = modelInfo.Name;
                pData.Project.Description = modelInfo.Description;

                // The model's connection from the current project is passed only when the payload
                // project does not yet hold that UID; otherwise null is passed.
                pData.Project.AddModel(modelInfo, pData.Project.Connections.ContainsKey(modelInfo.connectionSettingsUID) ? null : this.m_ProjInfo.Connections[modelInfo.connectionSettingsUID]);
                // For Python and IronPython models, each parameter's string ID is stored in
                // _stringIDStorage under param.ID. Input parameters store the ID of their transfer
                // base source, and output parameters store their own.
                if (modelInfo.ModelTypeGuid == nmModelTypeGuides.PYTHONModel ||
                    modelInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                {
                    // Static input parameters get their defaultValue looked up by RefID in these
                    // predefined values.
                    var tmpProjInfo = this.m_ProjInfo.GetPredefinedValues(true);
                    foreach (nmDataFileInfo fInfo in modelInfo.InFiles)
                        foreach (nmFileParamInfo param in fInfo.Params)
                        {
                            string strID = this.m_ProjInfo.GetStringID(this.m_ProjInfo.getTransferBaseSource(param));
                            pData.Project._stringIDStorage.Add(param.ID, strID);

                            if (param.Type == nmFileParamType.Static)
                                param.defaultValue = nmProjInfoCls.GetParamValueByID(tmpProjInfo, param.RefID);
                        }
                    foreach (nmDataFileInfo fInfo in modelInfo.OutFiles)
                        foreach (nmFileParamInfo param in fInfo.Params)
                        {
                            string strID = this.m_ProjInfo.GetStringID(param);
                            pData.Project._stringIDStorage.Add(param.ID, strID);
                        }
                }
            }
            else if (nmTvMainHelper.IsFileExe(iNode))
            {
                // An executable drag carries only the model's run settings, because both file
                // lists are cleared. The name is the file part of LocalPath: "C:\m\run.exe" gives
                // "run.exe".
                pData.Type = iosoProjTemplateType.fileexe;
                var modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, iNode).CreateCopy(null);
                modelInfo.InFiles.Clear();
                modelInfo.OutFiles.Clear();
                pData.Project.Name = Path.GetFileName(modelInfo.LocalPath);
                pData.Project.Description = modelInfo.Description;

                pData.Project.AddModel(modelInfo, pData.Project.Connections.ContainsKey(modelInfo.connectionSettingsUID) ? null : this.m_ProjInfo.Connections[modelInfo.connectionSettingsUID]);
            }
            else if (nmTvMainHelper.IsFileDatIn(iNode))
            {
                // The input file becomes the only input file of a new model added with
                // Models.AddNew(). trvMain_DragDrop reads it back as Models[0].InFiles[0], and its
                // name comes from Project.Name.
                pData.Type = iosoProjTemplateType.filedatin;
                var fileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, iNode).CreateCopy();

                pData.Project.Name = fileInfo.Name;
                pData.Project.Description = fileInfo.LocalPath;
                pData.Project.Models.AddNew().InFiles.Add(fileInfo);
            }
            else if (nmTvMainHelper.IsFileDatOut(iNode))
            {
                // Output files are placed the same way, as Models[0].OutFiles[0].
                pData.Type = iosoProjTemplateType.filedatout;
                var fileInfo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, iNode).CreateCopy();

                pData.Project.Name = fileInfo.Name;
                pData.Project.Description = fileInfo.LocalPath;
                pData.Project.Models.AddNew().OutFiles.Add(fileInfo);
            }
            else
                return;
            DataObject dataObj = new DataObject("IOSO_Proj_Template", pData);
            // DoDragDrop returns only when the drag ends. The pending node is then cleared, so the
            // next drag needs a new mouse-down.
            this.trvMain.DoDragDrop(dataObj, DragDropEffects.All);
            this._curDragNode_trvMain = null;
            return;
        }

        /// <summary>
        /// Тащим элементы шаблона на древо объектов
        /// </summary>
        private void trvTemplates_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseButtons.Left != (e.Button & MouseButtons.Left))
                return;

            if (this._curDragNode_trvTemplates == null)
                return;

            var pData = new iosoProjTemplateData();
            pData.Source = "trvTemplates";
            // A node with no Tag skips this block and is dragged with the Type and Project that
            // pData was created with.
            if (_curDragNode_trvTemplates.Tag != null)
            {
                // A Tag of another type, or an empty DataLocation, starts no drag and leaves the
                // pending node set.
                if (!(this._curDragNode_trvTemplates.Tag is iosoProjTemplateTreeNodeTag))
                    return;

                var curInfo = (iosoProjTemplateTreeNodeTag)this._curDragNode_trvTemplates.Tag;
                if (string.IsNullOrEmpty(curInfo.Info.DataLocation))
                    return;

                pData.Type = curInfo.Info.Type;
                if (curInfo.Info.Type != iosoProjTemplateType.none)
                {
                    // The template project is loaded from DataLocation on the first drag, or when
                    // the cached one has no models, and it is kept in the Tag for later drags. A
                    // failed load (null) cancels the drag.
                    if (curInfo.Project == null || curInfo.Project.Models.Count == 0)
                    {
                        curInfo.Project = iosoProjTemplateHelper.LoadTemplateProject(curInfo.Info.Type, curInfo.Info.DataLocation);
                        if (curInfo.Project == null)
                            return;
                    }
                }
                pData.Project = curInfo.Project;
                // The project name is taken from the node's text and written into the cached Tag
                // project as well.
                pData.Project.Name = this._curDragNode_trvTemplates.Text;
                // Every model in the payload has its SafeFiles emptied before the drag.
                foreach (nmModelInfo mInfo in pData.Project.Models)
                    mInfo.SafeFiles = new nmModelSafeFileInfo[0];
            }
            DataObject dataObj = new DataObject("IOSO_Proj_Template", pData);
            this.trvTemplates.DoDragDrop(dataObj, DragDropEffects.All);
            this._curDragNode_trvTemplates = null;
            return;
        }

        /// <summary>
        /// Начало перетаскивания элемента на список моделей проекта
        /// </summary>
        private void lvModelTypes_MouseDown(object sender, MouseEventArgs e)
        {
            // This mirrors trvTemplates_MouseDown. The item is selected for any button, but only
            // the left button records it as the pending drag item.
            this._curDragItem_lvModelTypes = null;
            var htInfo = this.lvModelTypes.HitTest(new System.Drawing.Point(e.X, e.Y));
            if (htInfo.Item == null)
                return;

            htInfo.Item.Selected = true;

            if (MouseButtons.Left != (e.Button & MouseButtons.Left))
                return;

            this._curDragItem_lvModelTypes = htInfo.Item;
            return;
        }

        private void lvModelTypes_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button disarms the pending list drag.
            this._curDragItem_lvModelTypes = null;
            return;
        }

        /// <summary>
        /// Тащим элемент из списка моделей в проект
        /// </summary>
        private void lvModelTypes_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._curDragItem_lvModelTypes == null || MouseButtons.Left != (e.Button & MouseButtons.Left))
                return;

            // A selected item is also required, because its Tag chooses the model kind below.
            if (this.lvModelTypes.SelectedItems.Count == 0)
                return;

            var pData = new iosoProjTemplateData();
            pData.Source = "lvModelTypes";
            pData.Type = iosoProjTemplateType.model;

            // Every new model starts as a local-machine console model with placeholder LocalPath
            // text. The cases below override these fields per kind.
            var modelInfo = new nmModelInfo();
            modelInfo.IP = nmLocalServerNetMachineInfo.csLocalMachineIP;
            modelInfo.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
            modelInfo.ExeRunType = nmFileExeRunType.csConsole;
            modelInfo.LocalPath = MUISupport.cs_NeedExeFilePath;

            // A TCP connection is built from the same IP and port, and its unique ID becomes the
            // model's connectionSettingsUID.
            var conInfo = new lornetroTCPConnectionInfo();
            conInfo.IP = modelInfo.IP;
            conInfo.Port = modelInfo.Port;
            modelInfo.connectionSettingsUID = conInfo.GetUniqID();
            // The current project's connections are merged, then given to the payload. conInfo is
            // passed to AddModel only when that UID is not yet registered.
            this.m_ProjInfo.CheckAndMergeConnectionsIfNeed();
            pData.Project.Connections = this.m_ProjInfo.Connections;
            pData.Project.AddModel(modelInfo, this.m_ProjInfo.Connections.ContainsKey(modelInfo.connectionSettingsUID) ? null : conInfo);
            // If GetAdditionalFilePath returns null, empty or whitespace, no drag starts, even
            // though the model was already added to the payload.
            if (String.IsNullOrWhiteSpace(nmGetAdditionalFilePath.GetAdditionalFilePath()))
            {
                return;
            }

            // The Tag is cast to string, so a non-string Tag throws. A tag with no matching case
            // leaves the defaults set above.
            var sLVItemTag = (string)this.lvModelTypes.SelectedItems[0].Tag;
            switch (sLVItemTag)
            {
                case "General":
                    modelInfo.Name = MUISupport.csModelNewStandartModelCaption;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.standartModel;                    
                    break;
                // BASH picks the first saved connection whose mode is CliSshC, and its UID
                // replaces the TCP one. If no such connection exists, no drag starts.
                case "BASH":
                    modelInfo.Name = MUISupport.csModelNewBashModelCaption;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.bashModel;
                    modelInfo.Description = MUISupport.cs_sBashDesc;
                    var connections = lornetroConnectionInfoHelper.LoadList();
                    nmShared.IConnectionInfo selCliConInfo = null;
                    foreach(var conInf in connections.Values)
                        if(conInf.ConnectionMode == IosoConnectionModes.CliSshC)
                        {
                            selCliConInfo = conInf;
                            break;
                        }
                    if(selCliConInfo == null)
                    {
                        return;
                    }
                    modelInfo.connectionSettingsUID = selCliConInfo.GetUniqID();
                    // The connection found above must be an lornetroSSHCommandConnectionInfo, or this
                    // cast throws.
                    sshScriptPippeline defaultScript = new sshScriptPippeline((lornetroSSHCommandConnectionInfo)selCliConInfo);


                    // The default script is read from default.sshs in the application startup
                    // folder. It is stored as XML text in the csSSHXMLTask property, replacing any
                    // existing value.
                    defaultScript.ReadFromFile(Application.StartupPath + "\\default.sshs");


                    if (modelInfo.CustomProperties.ContainsKey(nmCustomPropertiesNames.csSSHXMLTask))
                        modelInfo.CustomProperties[nmCustomPropertiesNames.csSSHXMLTask].value = defaultScript.WriteToXElement().ToString();
                    else
                        modelInfo.CustomProperties.Add(nmCustomPropertiesNames.csSSHXMLTask,
                            new nmModelInfo.CustomProperty(false, defaultScript.WriteToXElement().ToString()));


                    // The placeholder path is cleared for BASH models.
                    modelInfo.LocalPath = "";


                    // The SSH connection is registered in the current project m_ProjInfo itself,
                    // not only in the payload, and only when its UID is missing.
                    if (!this.m_ProjInfo.Connections.ContainsKey(modelInfo.connectionSettingsUID))
                        this.m_ProjInfo.Connections.Add(modelInfo.connectionSettingsUID, selCliConInfo);
                    // The local and remote work-path properties are added with empty values only
                    // when absent, so existing entries are kept.
                    if (!modelInfo.CustomProperties.ContainsKey(nmCustomPropertiesNames.csLocalWorkPath))
                        modelInfo.CustomProperties.Add(nmCustomPropertiesNames.csLocalWorkPath, new nmModelInfo.CustomProperty(false, ""));
                    if (!modelInfo.CustomProperties.ContainsKey(nmCustomPropertiesNames.csRemoteWorkPath))
                        modelInfo.CustomProperties.Add(nmCustomPropertiesNames.csRemoteWorkPath, new nmModelInfo.CustomProperty(true, ""));
                    break;
                case "SolidWorks":
                    modelInfo.Name = MUISupport.csModelNewSW2025ModelCaption;
                    modelInfo.Description = MUISupport.cs_sSWDesc2025;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.solidworks2025Model;
                    // Asks udpRequestHelper.RecordRequest for a recorded path for this model type
                    // at the model's IP. A non-null answer that is not an error packet replaces
                    // the placeholder LocalPath; otherwise the placeholder stays.
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes1 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.solidworks2025Model, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes1 != null && !recRequestRes1.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes1.FilePath;
                    break;
                case "Excel":
                    modelInfo.Name = MUISupport.csModelNewExcelModelCaption;
                    modelInfo.Description = MUISupport.cs_sExcelDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.mcrsftExcelModel;
                    // Same path request as in the SolidWorks case, for the Excel model type.
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.mcrsftExcelModel, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes != null && !recRequestRes.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes.FilePath;
                    break;
                case "FlowVision":
                    modelInfo.Name = MUISupport.csModelNewFlowVisionCaption;
                    modelInfo.Description = MUISupport.cs_sFVDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.flowVisionModel;
                    break;
                case "ANSYS":
                    modelInfo.Name = MUISupport.csModelNewANSYSCaptionW32;
                    modelInfo.Description = MUISupport.cs_sANSYS32Desc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.ANSYSModelW32;
                    // ANSYS adds the run key "/w32" and then requests its path as in the
                    // SolidWorks case.
                    modelInfo.RunKeys = "/w32";
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes2 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.ANSYSModelW32, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes2 != null && !recRequestRes2.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes2.FilePath;
                    break;
                case "FLOW-3D":
                    modelInfo.Name = MUISupport.csModelNewFlow3DCaption;
                    modelInfo.Description = MUISupport.cs_sF3DDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.Flow3DModel;
                    // FLOW-3D runs with its GUI shown, and its path is requested as in the
                    // SolidWorks case.
                    modelInfo.ShowGUI = true;
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes3 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.Flow3DModel, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes3 != null && !recRequestRes3.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes3.FilePath;
                    break;
                case "CREO":
                    modelInfo.Name = MUISupport.csModelNewCreoCaption;
                    modelInfo.Description = MUISupport.cs_sCreoDesc;
                    modelInfo.ShowGUI = true;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.creo2Model;
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes4 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.creo2Model, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes4 != null && !recRequestRes4.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes4.FilePath;
                    break;
                case "NX":
                    modelInfo.Name = MUISupport.csModelNewNXCaption;
                    modelInfo.Description = MUISupport.cs_sNXDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.SiemensNXModel;
                    modelInfo.ShowGUI = true;
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes5 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.SiemensNXModel, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes5 != null && !recRequestRes5.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes5.FilePath;
                    break;
                case "COMPAS":
                    modelInfo.Name = MUISupport.csModelNewKOMPASCaption;
                    modelInfo.Description = MUISupport.cs_sKOMPASDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.KOMPAS3DModel;
                    modelInfo.ShowGUI = true;
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes6 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.KOMPAS3DModel, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes6 != null && !recRequestRes6.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes6.FilePath;
                    break;
                // The "PYTHON" tag builds an IronPython model with a fixed LocalPath and one input
                // and one output data file in Python format. "PYTHON_EXT" gives the PYTHONModel
                // type with no files.
                case "PYTHON":
                    modelInfo.Name = MUISupport.csModelNewIronPythonCaption;
                    modelInfo.Description = MUISupport.cs_sIronPythonDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.IronPYTHONModel;
                    modelInfo.ShowGUI = true;
                    modelInfo.LocalPath = "Source code";
                    nmDataFileInfo pythonInFile = this.CreateIronPytonDataFile("Python Input Data");
                    pythonInFile.FileFormat = nmDataFileFormat.Python;
                    modelInfo.InFiles.Add(pythonInFile);
                    nmDataFileInfo pythonOutFile = this.CreateIronPytonDataFile("Python Output Data");
                    pythonOutFile.FileFormat = nmDataFileFormat.Python;
                    modelInfo.OutFiles.Add(pythonOutFile);
                    break;
                case "PYTHON_EXT":
                    modelInfo.Name = MUISupport.csModelNewPythonCaption;
                    modelInfo.Description = MUISupport.cs_sPythonDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.PYTHONModel;
                    modelInfo.ShowGUI = true;
                    break;
                case "MATHCAD":
                    modelInfo.Name = MUISupport.csModelNewMathcadCaption;
                    modelInfo.Description = MUISupport.cs_sMathcadDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.MathcadModel;
                    modelInfo.ShowGUI = true;
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes7 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.MathcadModel, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes7 != null && !recRequestRes7.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes7.FilePath;
                    break;
                case "MATLAB":
                    modelInfo.Name = MUISupport.csModelNewMATLABCaption;
                    modelInfo.Description = MUISupport.cs_sMATLABDesc;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.MATLABModel;
                    modelInfo.ShowGUI = true;
                    // MATLAB sets the run key "/rfc" and a console run type that is not hidden on
                    // run, then requests its path like the others.
                    modelInfo.RunKeys = "/rfc";
                    modelInfo.ExeRunType = nmFileExeRunType.csConsole_NonHideOnRun;
                    nmNetworkTools.PathRecordAnswerPacket recRequestRes8 = nmNetworkTools.udpRequestHelper.RecordRequest(nmModelTypeGuides.MATLABModel, modelInfo.IP, 20022, 20023, 500);
                    if (recRequestRes8 != null && !recRequestRes8.IsErrorPacket)
                        modelInfo.LocalPath = recRequestRes8.FilePath;
                    break;
                // Loop sets only a name and type GUID; no path request is made.
                case "Loop":
                    modelInfo.Name = MUISupport.csModelNewLoopCaption;
                    modelInfo.ModelTypeGuid = nmModelTypeGuides.Loop;
                    break;
            }

            // The template correction runs after the switch, so it sees the fields set for the
            // chosen kind.
            iosoProjTemplateHelper.CorrectTemplateProject(pData.Project);

            // The new-model format is used here. trvMain_DragDrop treats it as isFromTree, and
            // trvTemplates_DragOver refuses it because it checks only the template format.
            var dataObj = new DataObject("IOSO_Proj_New_Model", pData);
            this.lvModelTypes.DoDragDrop(dataObj, DragDropEffects.All);
            this._curDragItem_lvModelTypes = null;
            return;
        }

        /// <summary>
        /// Учет реакций на тащение на дерево объектов
        /// </summary>
        private void trvMain_DragOver(object sender, DragEventArgs e)
        {
            // The effect stays None unless every check below passes.
            e.Effect = System.Windows.Forms.DragDropEffects.None;
            if (!e.Data.GetDataPresent("IOSO_Proj_Template") &&
                !e.Data.GetDataPresent("IOSO_Proj_New_Model"))
                return;
            // GetData returns null when the template format is absent, and then the new-model
            // format is read.
            var pData = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
            if (pData == null)
                pData = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_New_Model");
            // Drags that start in trvMain itself are never accepted. Neither are payloads with
            // Type none, a null project, or no models.
            if ("trvMain" != pData.Source) //не перетаскивание объектов дерева объектов
                if (pData.Type != iosoProjTemplateType.none) //определен тип перетаскиваемого объекта шаблона или объекта
                    if (pData.Project != null && pData.Project.Models.Count > 0) //есть данные
                    {
                        TreeViewHitTestInfo info = this.trvMain.HitTest(this.trvMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
                        // File payloads need a valid target under the cursor, chosen by
                        // trvMainGetValidTargetNode for the payload type. Other types are accepted
                        // anywhere and are added at the root on drop.
                        TreeNode node = this.trvMainGetValidTargetNode(info.Node, pData.Type);
                        switch (pData.Type)
                        {
                            case iosoProjTemplateType.fileexe:
                            case iosoProjTemplateType.filedatin:
                            case iosoProjTemplateType.filedatout:
                                    // Данные верные и объект (или его корень) стоят под курсором - копируем объекта
                                    if (node != null)
                                        e.Effect = DragDropEffects.Copy;
                                    break;
                            default:// Данные верные, только на корень перетаскиваем - копируем объекта
                                    e.Effect = DragDropEffects.Copy;
                                    break;
                        }
                    }
            // The handler is also used for the project chart, which is redrawn at the cursor
            // position. DragDrop redraws it with -1, -1.
            if (sender is nmProjectChart)
                this.nmProjectChart.Redraw(null, e.X, e.Y);
            return;
        }

        /// <summary>
        /// Учет реакций на тащение на дерево шаблонов проекта
        /// </summary>
        private void trvTemplates_DragOver(object sender, DragEventArgs e)
        {
            // Only the template format is accepted here: a copy from trvMain, or a move within the
            // template tree. Payloads from lvModelTypes use the other format and are refused.
            e.Effect = DragDropEffects.None;
            if (e.Data.GetDataPresent("IOSO_Proj_Template") == false)
                return;
            var pData = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
            if ("trvMain" == pData.Source)
                e.Effect = DragDropEffects.Copy;
            else if("trvTemplates" == pData.Source)
                e.Effect = DragDropEffects.Move;
            return;
        }

        /// <summary>
        /// Положили перетаскиваемый объект на дерево объектов проекта
        /// </summary>
        private void trvMain_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The chart is redrawn with -1, -1 first, matching the cursor-position redraws
                // done in trvMain_DragOver.
                this.nmProjectChart.Redraw(null, -1, -1);
                if (!e.Data.GetDataPresent("IOSO_Proj_Template") && !e.Data.GetDataPresent("IOSO_Proj_New_Model"))
                    return;

                var pData = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_Template");
                // isFromTree is set only when the payload came under the new-model format.
                bool isFromTree = false;
                if (pData == null)
                {
                     pData = (iosoProjTemplateData)e.Data.GetData("IOSO_Proj_New_Model");
                     isFromTree = true;
                }

                // Drops that originate in trvMain are ignored.
                if ("trvMain" == pData.Source) return; //если перетаскиваем на тоже место, то делать нечего

                var orgProjInfo = (nmProjInfoCls)null;
                if (pData.Project == null || pData.Project.Models.Count == 0) return;
                if (pData.Type == iosoProjTemplateType.none) return;
                
                // Nothing changes when the project is password protected or
                // CheckBeforeChangeProjSettings(true) returns false.
                if ((this.PasswordProtected == true) || (this.CheckBeforeChangeProjSettings(true) == false)) return;

                this.trvMain.BeginUpdate();
                // All later steps read from orgProjInfo, the result of CreateCopy with merged
                // connections, rather than from pData.Project.
                orgProjInfo = pData.Project.CreateCopy();
                orgProjInfo.CheckAndMergeConnectionsIfNeed();

                // если есть связи для интерфалйнов питона - то удаляю их
                Dictionary<nmFileParamInfo, string> relIFaceLinks = null;
                List<nmModelInfo> mdlsForDel = null;
                // The link map and the model list returned here are handed to
                // CorrectTemplatePythonModelsAfter once the tree is updated. A false result aborts
                // before anything is added.
                if (!this.CorrectTemplatePythonModelsBefore(isFromTree, orgProjInfo, out relIFaceLinks, out mdlsForDel))
                    return;

                this.pnlDataFileDetail.Visible = true;

                // Скорректировать версии параметров и свойств
                this.m_ProjInfo.CorrectTemplateProject2(orgProjInfo);

                TreeNode addedNode = null;
                TreeViewHitTestInfo info = this.trvMain.HitTest(this.trvMain.PointToClient(new System.Drawing.Point(e.X, e.Y)));
                // dNode is null when the cursor is not over a valid target for this type. File
                // drops then add nothing, but the controls are still refreshed below.
                TreeNode dNode = this.trvMainGetValidTargetNode(info.Node, pData.Type);
                switch (pData.Type)
                {
                    case iosoProjTemplateType.filedatin: // добавляем входные\выходные файлы
                    case iosoProjTemplateType.filedatout:
                        if (dNode != null) 
                        {
                            if (pData.Type == iosoProjTemplateType.filedatin)
                            {
                                // The dropped input file is renamed to the payload's project name.
                                // If a child of dNode already has that name ignoring case,
                                // GenerateUniqueName picks another. Two children whose texts
                                // differ only in case make Add throw, which the catch reports.
                                nmModelInfo model = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, dNode);
                                nmDataFileInfo dataFile = orgProjInfo.Models[0].InFiles[0];
                                dataFile.Name = orgProjInfo.Name;
                                Dictionary<string, string> olpNames = new Dictionary<string, string>();
                                foreach (TreeNode nt in dNode.Nodes)
                                    olpNames.Add(nt.Text.ToLower(), nt.Text);
                                if (olpNames.ContainsKey(dataFile.Name.ToLower()))
                                    dataFile.Name = this.GenerateUniqueName(dataFile.Name, olpNames);
                                model.InFiles.Add(dataFile);
                                // After the node is added, MoveNodeOnly places it at index
                                // InFiles.Count - 1. For example, with two existing input files
                                // the new node goes to index 2.
                                addedNode = nmTvMainHelper.AddFileElems(this.m_ProjInfo, dNode, dataFile, nmProjInfoElemType.InFile, true, iosoProjTemplateType.Dev, false, true, true, false);

                                //перемещаем вверх до уровня файлов без excel
                                nmTvMainHelper.MoveNodeOnly(this.trvMain, addedNode.Parent.Nodes, addedNode, model.InFiles.Count - 1, false);
                            }
                            else
                            {
                                nmModelInfo model = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, dNode);
                                // Output files follow the same naming steps as input files but are
                                // not repositioned.
                                nmDataFileInfo dataFile = orgProjInfo.Models[0].OutFiles[0];
                                dataFile.Name = orgProjInfo.Name;

                                Dictionary<string, string> olpNames = new Dictionary<string, string>();
                                foreach (TreeNode nt in dNode.Nodes)
                                    olpNames.Add(nt.Text.ToLower(), nt.Text);
                                if (olpNames.ContainsKey(dataFile.Name.ToLower()))
                                    dataFile.Name = this.GenerateUniqueName(dataFile.Name, olpNames);

                                model.OutFiles.Add(dataFile);
                                addedNode = nmTvMainHelper.AddFileElems(this.m_ProjInfo, dNode, dataFile, nmProjInfoElemType.OutFile, true, iosoProjTemplateType.Dev, false, true, true, false);
                            }
                        }
                        break;
                    case iosoProjTemplateType.fileexe: // обновляем исполняемый файл модели
                        if (dNode != null)
                        {
                            // Only run settings are copied into the target model. Its name,
                            // description, file lists and connection UID stay unchanged, and the
                            // target's node becomes the selected node.
                            nmModelInfo target = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, dNode);
                            nmModelInfo src = orgProjInfo.Models[0];
                            target.IP = src.IP;
                            target.LocalPath = src.LocalPath;
                            target.Minutes = src.Minutes;
                            target.ModelDeploymentInfo = src.ModelDeploymentInfo;
                            target.ModelTypeGuid = src.ModelTypeGuid;
                            target.RunKeys = src.RunKeys;
                            target.SafeFiles = src.SafeFiles;
                            target.Secunds = src.Secunds;
                            target.ShowGUI = src.ShowGUI;
                            addedNode = dNode;
                        }
                        break;
                    default:
                        // New-model drops add only the first model at the root through ModelAdd,
                        // and a false result aborts. Template drops add every model with its
                        // connection looked up by UID in orgProjInfo, leaving addedNode on the
                        // last model's node.
                        if (isFromTree)
                        {
                            if (!this.ModelAdd(nmTvMainHelper.GetRoot(this.trvMain), orgProjInfo.Models[0]))
                                return;
                        }
                        else
                            foreach (nmModelInfo model in orgProjInfo.Models)
                            {
                                this.m_ProjInfo.AddModel(model, orgProjInfo.Connections[model.connectionSettingsUID]);
                                addedNode = nmTvMainHelper.AddModel(this.m_ProjInfo, model, nmTvMainHelper.GetRoot(this.trvMain), true, true, true, true, false, true, true);
                            }
                        break;
                }
                // After the switch, the controls are refreshed, the Python links are restored, and
                // the added node is selected; a null addedNode clears the selection.
                this.ProjInfoUpdateControls(true);
                this.CorrectTemplatePythonModelsAfter(relIFaceLinks, mdlsForDel);
                this.trvMain.SelectedNode = addedNode;
                e.Effect = DragDropEffects.All;
            }
            catch (Exception ex)
            {
                // Any exception during the drop is shown with its message in an error box owned by
                // this control.
                MessageBox.Show(this, ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return; 
            }
            finally
            {
                // EndUpdate runs on every exit path, including the early returns.
                this.trvMain.EndUpdate();
            }
        }
    }
}
