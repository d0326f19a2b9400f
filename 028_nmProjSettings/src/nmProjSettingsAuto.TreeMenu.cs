/*
 * Drives the project-settings tree of models, data files and parameters. A new selection picks an
 * editor panel by model kind and node kind, then passes the selected model id to the process list,
 * the links view and both charts, and raises the change notifications. Context-menu and verb
 * handlers move, add, import, export, open, save, remove and clear nodes, and afterwards refresh
 * the views through ProjInfoChangedInternal or ProjInfoUpdateControls. The handlers share
 * m_ProjInfo, _previousEditor, _ndOld and the two after-select flags. Bulk clearing raises the
 * ignore flag around its edits and then calls OnTrvMainAfterSelect directly.
 */
using System;
using System.Windows.Forms;
using nmShared;
using nmProjInfo;
using nmMUI;
using System.IO;
using System.Diagnostics;
using nmNetworkTools;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings
{
    /// <summary>
    /// UserControl "nmProjSettingsAuto" that lets the user edit model/file/parameter settings.
    /// </summary>
    public partial class nmProjSettingsAuto : UserControl, nmShared.IDetailControl
    {
        #region more UI data

        /// <summary>
        /// Sets the editors visible. This "editors" are UI for editing different categories of models.
        /// For example, flowvision needs XMLs editor, other tree needs FileText editor.
        /// </summary>
        private void SetCurrentProjectDataEditor_MathLab(TreeNode nd, nmModelInfo mi)
        {
            // The plugin editor is brought forward and filled first, even for a data-file or
            // parameter node. In that case the branch below hides the plugin panel and shows the
            // template text view instead, so _previousEditor ends up as pnlStandart.
            nmMATLABctl.BringToFront();
            nmMATLABctl.Visible = true;
            _previousEditor = this.nmMATLABctl;

            pnlPlugins.Visible = true;
            nmMATLABctl.FillUI(mi);

            // Data-file and parameter nodes always get the template text view here, whatever their
            // file format; any other node keeps the plugin panel docked to fill the area.
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                pnlStandart.Visible = true;
                splEditors.Visible = false;
                pnlPlugins.Visible = false;

                RefreshTemplateFileTextView(nd);
                _previousEditor = this.pnlStandart;
            }
            else
            {
                pnlStandart.Visible = false;
                splEditors.Visible = false;
                pnlPlugins.Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Unlike the MathLab variant, the text view is used only for data-file or parameter nodes
        /// whose file format is Text. Other formats and model nodes fall through to the XML
        /// parameter list, and the early return keeps that list from being filled.
        /// </summary>
        private void SetCurrentProjectDataEditor_FlowVision(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).FileFormat == nmDataFileFormat.Text)
                {
                    pnlStandart.Visible = true;
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;

                    RefreshTemplateFileTextView(nd);
                    _previousEditor = this.pnlStandart;
                    return;
                }
            }

            FVXMLParamsList.BringToFront();
            FVXMLParamsList.Visible = true;
            _previousEditor = this.FVXMLParamsList;

            pnlPlugins.Visible = true;
            FVXMLParamsList.FillUI(mi);

            pnlStandart.Visible = false;
            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Makes the same choice as the FlowVision case with Flow3DEditor as the plugin:
        /// Text-format data files and parameters get the template text view, and everything else
        /// gets the plugin docked to fill.
        /// </summary>
        private void SetCurrentProjectDataEditor_Flow3D(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).FileFormat == nmDataFileFormat.Text)
                {
                    pnlStandart.Visible = true;
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;

                    RefreshTemplateFileTextView(nd);
                    _previousEditor = pnlStandart;
                    return;
                }
            }

            Flow3DEditor.BringToFront();
            Flow3DEditor.Visible = true;
            _previousEditor = Flow3DEditor;

            pnlPlugins.Visible = true;
            Flow3DEditor.FillUI(mi);

            pnlStandart.Visible = false;
            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;
        }


        /// <summary>
        /// Loop models always use LoopEditor and have no text-view branch. The data-exchange tab
        /// caption is replaced with the loop-settings text, and the editor also receives the main
        /// image list.
        /// </summary>
        private void SetCurrentProjectDataEditor_Loop(nmModelInfo mi)
        {
            tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_LoopSettings;
            LoopEditor.FillUI(mi, ImageListMain);
            LoopEditor.BringToFront();
            LoopEditor.Visible = true;
            _previousEditor = LoopEditor;
            
            pnlPlugins.Visible = true;

            pnlStandart.Visible = false;
            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;
        }

        #endregion // more UI data

        #region folder processing

        /// <summary>
        /// There are two guards. While _trvMain_AfterSelect_Ignore is set, bulk operations such as
        /// clearing can change the selection without it being handled.
        /// _trvMain_AfterSelect_InProcess drops selections raised while OnTrvMainAfterSelect is
        /// still running, for example by the editors it refreshes. OnTrvMainAfterSelect catches its
        /// own exceptions, so control comes back here to reset the flag.
        /// </summary>
        private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if(_trvMain_AfterSelect_Ignore) { return;  }
            if(_trvMain_AfterSelect_InProcess) { return;  }

            _trvMain_AfterSelect_InProcess = true;
            OnTrvMainAfterSelect(e.Node);
            _trvMain_AfterSelect_InProcess = false;
        }
        /// <summary>
        /// Every exception raised while handling the selection is shown in an error message box and
        /// is not passed on to the caller.
        /// </summary>
        private void OnTrvMainAfterSelect(TreeNode nd)
        {
            try
            {
                mniTvNodeEdit.Enabled = false;

                // The editor is swapped unless the move stays inside one file. That covers moving
                // between sibling parameters, from a file to one of its parameters, or from a
                // parameter back to its file. Example: going from parameter P1 to P2 of the same
                // file keeps the current editor, and only the parameter selection below changes.
                if ((!nmTvMainHelper.IsParam(nd) || !nmTvMainHelper.IsParam(_ndOld) || _ndOld.Parent != nd.Parent) &&
                    (!nmTvMainHelper.IsParam(nd) || nd.Parent != _ndOld) && (!nmTvMainHelper.IsParam(_ndOld) || _ndOld.Parent != nd))
                {
                    SetCurrentProjectDataEditor(nd);
                }
                
                SelectParamCurrent();
              
                // The id stays 0 when the node resolves to no model, such as the root, and 0 is
                // passed on to the process list, the links check and the charts.
                uint id = (uint)0;
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
                if (mi != null) { id = mi.ID; }

                modelsProcesses.SelectedModelID = id;

                // The links view is resynchronised only while
                // _modelLinks_CurrentItemChanged_called is false; otherwise it keeps its current
                // model and item.
                if (!_modelLinks_CurrentItemChanged_called)
                {
                    // The project is compared by reference, not by content. A different instance
                    // gives the links view the new project and clears it with true before any
                    // model is loaded.
                    bool mustSetData = !object.ReferenceEquals(this.modelLinks.ProjInfo, this.m_ProjInfo);
                    if (mustSetData)
                    {
                        this.modelLinks.ProjInfo = this.m_ProjInfo;
                        this.modelLinks.Clear(true);
                    }

                    // The view reloads only when the selected id differs from the loaded model's
                    // id, or after a project switch. Loop models, bashModel types and nodes
                    // without a model clear it with false instead. Example: with model 5 loaded,
                    // selecting a parameter of model 5 leaves the view as it is.
                    uint Model_id = this.modelLinks.Model == null ? 0 : this.modelLinks.Model.ID;
                    if ((id != Model_id) || mustSetData)
                    {
                        if (mi != null && !mi.isLoop && (mi.ModelTypeGuid != nmModelTypeGuides.bashModel))
                        {
                            modelLinksSetData(mi.ID);
                        }
                        else
                        {
                            this.modelLinks.Clear(false);
                        }
                    }

                    // Cached predefined values are pushed only right after a project switch, and
                    // only when the links view asks for default values.
                    if (this.modelLinks.SetDefaultValues && mustSetData && m_ProjInfo != null)
                    {
                        this.modelLinks.SetCachedValues(m_ProjInfo.GetPredefinedValues(true), true);
                    }

                    // Parameter nodes keep their id in Tag. The unboxing cast needs exactly a
                    // boxed uint; any other type throws InvalidCastException, which ends in the
                    // error box below.
                    if (nmTvMainHelper.IsParam(nd))
                    {
                        this.modelLinks.CurrentItemId = (uint)nd.Tag;
                    }
                }

                // An executable-file node is replaced by its model node before it is stored in
                // _ndOld, so the next selection is compared against the model.
                if (nmTvMainHelper.IsFileExe(nd))
                { nd = nd.Parent; }

                // Convert.ToUInt32 returns the uint unchanged; the cast to int then maps ids above
                // int.MaxValue to negative numbers, e.g. 4294967295 becomes -1.
                this.nmProjectChart.SelectedID = (int)Convert.ToUInt32(id);

                this.nmProjectChartAlgorithm.SelectedID = (int)Convert.ToUInt32(id);

                _ndOld = nd;
                
                // The notifications run last, once the process list, links view and charts already
                // hold the new model id.
                FireProjViewChanged();

                ProjInfoChangedInternal();

                RaiseOnCurrentFocusCtrlSwitch();

            }
            catch (Exception ex)
            {
                nmMessageBox.Show(this, ex.Message,
                    nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_trvMain_AfterSelect_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Moves the selected node one slot up, stepping over loop back-anchor siblings so that it
        /// lands above the nearest regular sibling.
        /// </summary>
        private void mniTvNodeMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                // Every structural edit first needs CheckBeforeChangeProjSettings(true); a false
                // result ends the handler with nothing changed.
                if (!CheckBeforeChangeProjSettings(true))
                { return; }

                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                // The root returns here. Among its direct children only models can move, and
                // nodes at least two levels below the root can move too.
                if (Nd.Parent == null) { return; }
                if (Nd.Parent.Parent == null && !nmTvMainHelper.IsModel(Nd)) { return; }
                // The scan goes backward past siblings whose icon marks a loop back anchor.
                // Example: at index 3, with sibling 2 an anchor and sibling 1 a model, the index
                // ends at 1. A first node, or one preceded only by anchors, passes -1 to Move.
                int index = Nd.Index - 1;
                TreeNodeCollection col = Nd.Parent.Nodes;
                for (; index >= 0; index--)
                {
                    if (col[index].ImageIndex != nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor)
                    {
                        break;
                    }
                }

                nmTvMainHelper.Move(m_ProjInfo, trvMain, Nd, index);
                ProjInfoChangedInternal();
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeMoveUp_Click", ex, true); }
        }

        /// <summary>
        /// Works like move-up but in the other direction: it scans forward from the next index past
        /// loop back-anchor nodes and then calls Move and ProjInfoChangedInternal.
        /// </summary>
        private void mniTvNodeMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CheckBeforeChangeProjSettings(true))
                { return; }

                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                int index = Nd.Index + 1;
                // The scan runs over the root's children. When only anchors remain, the index ends
                // at col.Count before it is handed to Move.
                TreeNodeCollection col = nmTvMainHelper.GetRoot(trvMain).Nodes;
                for (; index < col.Count; index++)
                {
                    if (col[index].ImageIndex != nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor)
                    {
                        break;
                    }
                }

                nmTvMainHelper.Move(m_ProjInfo, trvMain, Nd, index);
                ProjInfoChangedInternal();
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeMoveUp_Click", ex, true); }
        }

        #endregion folder processing

        #region Project create-open-save

        /// <summary>
        /// A new model is always added under the root node, whatever is selected, and the second
        /// argument to ModelAdd is null.
        /// </summary>
        private void mniTvNodeAddModel_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = nmTvMainHelper.GetRoot(trvMain);
                ModelAdd(Nd, null);
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddModel_Click", ex, true); }
        }

        /// <summary>
        /// An import needs a loaded project and approval from CheckBeforeChangeProjSettings; a
        /// cancelled file dialog ends the handler without a message.
        /// </summary>
        private void mniTvNodeXmlImportModel_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_ProjInfo == null) { return; }

                if (!CheckBeforeChangeProjSettings(true))
                { return; }
                
                openFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ImportModelFileFilter;
                if (DialogResult.OK != openFileDialog.ShowDialog(this))
                { return; }
                ImportModelFromXml(openFileDialog.FileName);
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeXmlImportModel_Click", ex, true); }
        }

        /// <summary>
        /// The model is first loaded into a separate project, proj1. It is checked there, its ids
        /// are reset and its template is corrected, and only then is it added to the active
        /// project. Any failure shows an error and returns false.
        /// </summary>
        private bool ImportModelFromXml(string path)
        {
            nmProjInfoCls src_proj = m_ProjInfo;
            nmProjInfoCls proj1 = new nmProjInfoCls();

            // Either project with an empty connection list gets the list from
            // lornetroConnectionInfoHelper.LoadList, so the connection-id lookup below has entries
            // to search.
            if (src_proj.Connections.Count == 0)
            {
                src_proj.Connections = lornetroConnectionInfoHelper.LoadList();
            }
            if (proj1.Connections.Count == 0)
            {
                proj1.Connections = lornetroConnectionInfoHelper.LoadList();
            }

            nmModelInfo NewModel = null;
            try
            {
                // Only an exact lower-case ".acfg" extension selects the acfg loader, which also
                // takes proj1. Every other file goes to the mxml loader, including one ending in
                // ".ACFG", because the string comparison is case-sensitive.
                NewModel = Path.GetExtension(path) == ".acfg" ? new nmModelInfo().LoadFromAcfgFile(path, proj1) : new nmModelInfo().LoadFromMxmlFile(path);
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("ImportModelFromXml=>LoadFromXml.", ex, true);
                nmMessageBox.ShowError(nmMUISupport.csErrImportModelFromDescFile + "\r\n" + ex.Message);
            }

            // After a load exception NewModel is still null, so the user sees the detailed error
            // above and then this generic one before false is returned.
            if (NewModel == null)
            {
                nmMessageBox.ShowError(nmMUISupport.csErrImportModelFromDescFile);
                return false;
            }

            try
            {

                //Фиксируем привязку к существующему лок/рем соединения.
                //Совместимость со старыми версиями программы
                if (!proj1.Connections.ContainsKey(NewModel.connectionSettingsUID))
                {
                    nmProjInfoCls.AddToLogAssertIf("Идентификатор соединения модели не находится в списке существующих соединений проекта. Неоткуда взять соединение для этой модели. Подменяется на localhost", true);
                    // The replacement values come from a new default local connection set: its
                    // "localhost" entry supplies the unique id, IP and port written into the
                    // model.
                    var ICS = lornetroConnectionInfoHelper.CreateDefaultLocalConnection();
                    lornetroTCPConnectionInfo lci = (lornetroTCPConnectionInfo)(object)ICS["localhost"];
                    NewModel.connectionSettingsUID = ((lornetroNetworkConnectionInfo)lci).GetUniqID();
                    NewModel.IP = ((lornetroNetworkConnectionInfo)lci).IP;
                    NewModel.Port = ((lornetroNetworkConnectionInfo)lci).Port;
                }

                // The model goes into the temporary project first, so the file checks below
                // resolve its files through proj1.
                proj1.AddModel(NewModel, null);

                try
                {
                    // Проверяем, что данные файлы можно прочитать. Использует путь, указанный в модели
                    foreach (nmDataFileInfo fl in NewModel.InFiles)
                    {
                        // A null text from FileGetText for any input or output file rejects the
                        // whole import. The thrown exceptions only route control to the shared
                        // "not loaded" message below.
                        if (nmProjInfoHelper.FileGetText(proj1, NewModel, fl, false, null, false) == null)
                        {
                            throw new Exception("Input file not found or loading error occuired.");
                        }
                    }

                    foreach (nmDataFileInfo fl in NewModel.OutFiles)
                    {
                        if (nmProjInfoHelper.FileGetText(proj1,NewModel, fl, false, null, false) == null)
                        {
                            throw new Exception("Output file not found or loading error occuired.");
                        }
                    }
                }
                catch (Exception) 
                {
                    nmMessageBox.ShowError(nmMUISupport.nmProjSettingsAutoDataFileNotLoaded);
                    return false;
                }
                
                // Ids are reset before the template corrections run. proj1.Models[0] below is
                // taken as the imported model, the only one added to proj1 in this method.
                proj1.IdResetAndBreakTransfer(NewModel);
                iosoProjTemplateHelper.CorrectTemplateProject(proj1);
                src_proj.CorrectTemplateProject2(proj1);

                // If the active project rejects the model, false is returned with no message. On
                // success the models are synchronised, connections are merged and ProjInfoUpdate
                // receives the project by ref.
                if (!src_proj.AddModel(proj1.Models[0], null))
                { return false; }
                src_proj.SynchronizeModels();

                src_proj.CheckAndMergeConnectionsIfNeed();

                ProjInfoUpdate(ref src_proj);
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLogAssertIf("nmProjSettingsAuto.ImportModelFromXml. " + ex.Message, true);
                nmMessageBox.ShowError(nmMUISupport.csErrImportModelFromDescFile);
                return false;
            }

            return true;
        }

        private void mniTvNodeXmlExportModel_Click(object sender, EventArgs e)
        {
            try
            {
                // The emptiness check reads nmProjInfoCls.ActiveProject, while the exported model
                // is resolved through ModelFromCurrentNode, which reads m_ProjInfo.
                nmProjInfoCls src_proj = nmProjInfoCls.ActiveProject;
                if (src_proj == null || src_proj.Models.Count < 1) { return; }

                nmModelInfo M = ModelFromCurrentNode();
                if (M == null)
                { return; }

                saveFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ExportModelFileFilter;
                // Failures while deriving the start folder or file name from LocalPath are ignored
                // so that the dialog still opens. Example: a LocalPath ending in calc.exe suggests
                // calc_exe.mxml.
                try
                {  saveFileDialog.InitialDirectory = Path.GetDirectoryName(M.LocalPath);  }
                catch { }
                try
                { saveFileDialog.FileName = Path.GetFileName(M.LocalPath).Replace('.', '_') + ".mxml";  }
                catch { }                
                if (DialogResult.OK != saveFileDialog.ShowDialog(this))
                { return; }
                // A save failure is logged with its own tag, separate from failures elsewhere in
                // the handler.
                try
                { M.SaveToMxmlFile(saveFileDialog.FileName); }
                catch (Exception ex1)
                { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeXmlExportModel_Click 1", ex1, true);}
            }
            catch (Exception ex2)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeXmlExportModel_Click 2", ex2, true); }
        }
        #endregion Project create-open-save

        #region model, files and parameters processing

        #region Add Model Files

        /// <summary>
        /// A selected executable node that is not a transfer file stands for its model. The input
        /// file is added only when the resolved node is a model, with Text format and 0u as the
        /// last argument.
        /// </summary>
        private void mniTvNodeAddFileIn_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsFileExe(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    Nd = Nd.Parent;
                }

                if (nmTvMainHelper.IsModel(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    DataFileAdd(nmFileType.Input, Nd, nmDataFileFormat.Text, 0u);
                }

            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddFileIn_Click", ex, true); }
        }

        /// <summary>
        /// Uses the same node resolution as the input case but adds an Output file.
        /// </summary>
        private void mniTvNodeAddFileOut_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsFileExe(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    Nd = Nd.Parent;
                }
                
                if (nmTvMainHelper.IsModel(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    DataFileAdd(nmFileType.Output, Nd, nmDataFileFormat.Text, 0u);
                }
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddFileOut_Click", ex, true); }
        }
        #endregion Add Model Files

        #region Add Parameters
        /// <summary>
        /// Only data-file nodes that are not transfer files accept a new parameter; the work is
        /// handed to mniFtAddParamIn_Click with the same sender and arguments.
        /// </summary>
        private void mniTvNodeAddParamIn_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsFileDat(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    mniFtAddParamIn_Click(sender, e);
                }
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddParamIn_Click", ex, true); }
        }

        /// <summary>
        /// Uses the same data-file check as the input case and delegates to
        /// mniFtAddParamTransfer_Click.
        /// </summary>
        private void mniTvNodeAddParamTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsFileDat(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    mniFtAddParamTransfer_Click(sender, e);
                }
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddParamTransfer_Click", ex, true); }
        }

        /// <summary>
        /// Here the check uses IsFileDatOut, so only output data-file nodes accept an output
        /// parameter.
        /// </summary>
        private void mniTvNodeAddParamOut_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsFileDatOut(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    mniFtAddParamOut_Click(sender, e);
                }
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddParamOut_Click", ex, true); }
        }
        private void mniTvNodeAddText_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsFileDat(Nd) && !nmTvMainHelper.IsTransferFile(Nd))
                {
                    // The text parameter starts from FileParamInfoDefault and gets the Text
                    // format. Its direction follows the file: In for an input file, and Out for
                    // any other data file.
                    nmFileParamInfo par = FileParamInfoDefault();
                    par.Format.FormatType = nmFileParamFormatType.Text;
                    par.Type = nmTvMainHelper.IsFileDatIn(Nd) ? nmFileParamType.In : nmFileParamType.Out;
                    FileParamAdd(Nd, par);
                }
            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddText_Click", ex, true); }
        }
        #endregion Add Parameters

        #region Move

        private nmModelInfo ModelFromCurrentNode()
        {
            return ModelFromNode(((TreeView)trvMain).SelectedNode);
        }

        /// <summary>
        /// Finds the model for any node kind. Executable and data-file nodes are treated as
        /// children of a model, and parameter nodes as two levels below it. A null node, the root
        /// and other node kinds give null.
        /// </summary>
        private nmModelInfo ModelFromNode(TreeNode nd)
        {
            if (nd == null) { return null; }
            nmModelInfo mi = null;
            if (nmTvMainHelper.IsFileExe(nd)) { nd = nd.Parent; }
            if (nmTvMainHelper.IsModel(nd))
            {
                mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
            }
            else if (nmTvMainHelper.IsFileDat(nd))
            {
                mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent);
            }
            else if (nmTvMainHelper.IsParam(nd))
            {
                mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            }
            return mi;
        }
        /// <summary>
        /// The folder comes from the model path, the data-file path, or, for a parameter, its
        /// parent file's path. Explorer opens it only when the model's connection is local;
        /// otherwise a message is shown.
        /// </summary>
        private void mniTvNodeOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                string path = null;
                nmModelInfo mi = ModelFromCurrentNode();
                if (mi == null) { return; }

                TreeNode Nd = ((TreeView)trvMain).SelectedNode;

                if (nmTvMainHelper.IsFileExe(Nd))
                {
                    Nd = Nd.Parent;
                }

                if (nmTvMainHelper.IsModel(Nd))
                {
                    path = mi.LocalPath;
                }
                else if (nmTvMainHelper.IsFileDat(Nd))
                {
                    path = nmTvMainHelper.ToFileInfo(m_ProjInfo, Nd).LocalPath;
                }
                else if (nmTvMainHelper.IsParam(Nd))
                {
                    path = nmTvMainHelper.ToFileInfo(m_ProjInfo, Nd.Parent).LocalPath;
                }

                var cccc = lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID);
                if (lornetroConnectionInfoHelper.IsLocalConnection(cccc))
                {
                    // The directory is wrapped in quotes. For a null directory the concatenation
                    // gives two quotes, and Replace turns them into one.
                    Process.Start("explorer.exe", ("\"" + Path.GetDirectoryName(path) + "\"").Replace("\"\"", "\""));
                }
                else
                {
                    nmMessageBox.Show("Remote location.\r\nNot supported.");
                }

            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeOpenFolder_Click", ex, true); }
        }
        #endregion Move

        #region file edit
        /// <summary>
        /// Writes the editor text back to the model's LocalPath through the model's connection,
        /// using the encoding held in dfFileTextEditor.Tag. Only executable or model nodes are
        /// accepted, and a null Tag saves nothing. After the write the editor goes back to
        /// read-only and its buttons are hidden. Errors appear in a message box.
        /// </summary>
        private void pbFileTextSave_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (Nd == null || (!nmTvMainHelper.IsFileExe(Nd) && !nmTvMainHelper.IsModel(Nd))) { return; }
                if (dfFileTextEditor.Tag == null) { return; }

                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nmTvMainHelper.IsFileExe(Nd) ? Nd.Parent : Nd);
                nmNtwrkFileHelper.SetText(dfFileTextEditor.Text,
                    lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID),
                    mi.LocalPath, (nmFileEncoding)dfFileTextEditor.Tag);

                pnlFileTextEditorButtons.Visible = false;
                dfFileTextEditor.ReadOnly = true;
            }
            catch (Exception ex)
            { nmMessageBox.ShowError(this, ex.Message); }
        }

        #endregion
        #region container verbs + common verbs

        #region Container Verbs processing (external)

        /// <summary>
        /// Verbs apply only while the tree or lstRefPoint has focus; null tells callers that the
        /// verbs are disabled.
        /// </summary>
        protected Control GetMainVerbControl()
        {
            Control A = ActiveControl;
            if (A != trvMain && ActiveControl != lstRefPoint) { return null; }
            return A;
        }

        /// <summary>
        /// Properties need a selected non-root node in the tree, or a selected item in lstRefPoint.
        /// </summary>
        public bool DoEnabledObjProp()
        {
            Control Active = GetMainVerbControl();
            if (Active == null) { return false; }

            if (Active == trvMain)
                return ((TreeView)trvMain).SelectedNode != null &&
                    !nmTvMainHelper.IsRoot(((TreeView)trvMain).SelectedNode);

            if (Active == lstRefPoint)
                return lstRefPoint.SelectedIndex >= 0;
            return false;
        }

        /// <summary>
        /// In the tree, removal is enabled only for model, executable, data-file and parameter
        /// nodes; other node kinds and the root give false.
        /// </summary>
        public bool DoEnabledRemoveObj()
        {
            Control Active = GetMainVerbControl();
            if (Active == null) { return false; }

            if (Active == trvMain)
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;
                if (nmTvMainHelper.IsRoot(Nd)) { return false; }
                if (nmTvMainHelper.IsModel(Nd)) { return true; }
                if (nmTvMainHelper.IsFileExe(Nd)) { return true; }
                if (nmTvMainHelper.IsFileDat(Nd)) { return true; }
                if (nmTvMainHelper.IsParam(Nd)) { return true; }
            }
            else if (Active == lstRefPoint)
            {
                return lstRefPoint.SelectedIndex >= 0;
            }
            return false;
        }

        /// <summary>
        /// Checks the enabled state again before dispatching, then calls the menu handler with null
        /// sender and arguments. True means a handler was called.
        /// </summary>
        protected bool DoPropObj()
        {
            if (!DoEnabledObjProp()) { return false; }

            Control Active = GetMainVerbControl();
            if (Active == null) { return false; }

            if (Active == trvMain)
            {
                mniTvNodeProps_Click(null, null);
            }
            else if (Active == lstRefPoint)
            {
                mniLvProps_Click(null, null);
            }
            else { return false; }

            return true;
        }

        /// <summary>
        /// Works like DoPropObj, but dispatches to the remove handlers of the tree or the list.
        /// </summary>
        public bool DoRemoveObj()
        {
            if (!DoEnabledRemoveObj()) { return false; }

            Control Active = GetMainVerbControl();
            if (Active == null) { return false; }

            if (Active == trvMain)
            {
                mniTvNodeRemove_Click(null, null);
            }
            else if (Active == lstRefPoint)
            {
                mniLvRemove_Click(null, null);
            }
            else { return false; }

            return true;
        }
        #endregion

        /// <summary>
        /// Dispatches by node kind. An executable node removes its whole model, and data files and
        /// parameters pass false, true, true to their remove helpers. Unknown kinds are only
        /// logged.
        /// </summary>
        private void mniTvNodeRemove_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;

                if (nmTvMainHelper.IsRoot(Nd)) { return; }

                if (nmTvMainHelper.IsModel(Nd))
                {
                    ModelRemove(Nd);
                }
                else if (nmTvMainHelper.IsFileExe(Nd))
                {
                    ModelRemove(Nd.Parent);
                }
                else if (nmTvMainHelper.IsFileDat(Nd))
                {
                    DataFileRemove(Nd, false, true, true);
                }
                else if (nmTvMainHelper.IsParam(Nd))
                {
                    FileParamRemove(Nd, false, true, true);
                }
                else if (nmTvMainHelper.IsSafeFile(Nd))
                {
                    SafeFileRemove(Nd);
                }
                else
                { nmShared.SharedLog.AddToLogAssertIf("Неизвестный тип узла! Узел: " + Nd.Text, true); }

            }
            catch (Exception ex)
            { nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeRemove_Click", ex, true); }
        }
        /// <summary>
        /// Clears all siblings of the selected kind after the user confirms. A root or model node
        /// needs a second confirmation and then empties every model and model process.
        /// </summary>
        private void mniTvNodeClear_Click(object sender, EventArgs e)
        {
            try
            {
                if (!CheckBeforeChangeProjSettings(true))
                { return; }

                string cap, txt;
                TreeNode Nd = ((TreeView)trvMain).SelectedNode;

                if (nmTvMainHelper.IsRoot(Nd) || nmTvMainHelper.IsModel(Nd))
                {
                    txt = nmMUISupport.nmProjSettingsAutoAllModelDeleteText;
                    cap = nmMUISupport.nmProjSettingsAutoAllModelDeleteCaption;
                }
                else if (nmTvMainHelper.IsFileDat(Nd))
                {
                    txt = nmMUISupport.nmProjSettingsAutoAllFileDeleteText;
                    cap = nmMUISupport.nmProjSettingsAutoAllFileDeleteCaption;
                }
                else if (nmTvMainHelper.IsParam(Nd))
                {
                    txt = nmMUISupport.nmProjSettingsAutoAllParamDeleteText;
                    cap = nmMUISupport.nmProjSettingsAutoAllParamDeleteCaption;
                }
                else { return; }

                if (DialogResult.OK != nmMessageBox.Show(this, txt, cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                { return; }

                // The previous flag value is saved and restored in the finally block, so selection
                // changes made while nodes disappear are ignored and an outer caller's setting is
                // kept.
                bool _ignore = _trvMain_AfterSelect_Ignore;
                _trvMain_AfterSelect_Ignore = true;
                try
                {
                    if (nmTvMainHelper.IsRoot(Nd) || nmTvMainHelper.IsModel(Nd))
                    {
                        // A Cancel here returns from inside the try block: the finally still
                        // restores the flag, but the refresh at the end of the method is skipped.
                        if (DialogResult.Cancel == nmMessageBox.Show(this, nmMUISupport.nmProjSettingsAutoAllModelDeleteConfirmText,
                                nmMUISupport.nmProjSettingsAutoAllModelDeleteCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
                        { return; }
                        nmTvMainHelper.Init(trvMain);
                        m_ProjInfo.Models.Clear();
                        m_ProjInfo.ModelsProcesses.List.Clear();
                    }
                    //Очистка входных или выходных файлов
                    else if (nmTvMainHelper.IsFileDat(Nd))
                    {
                        TreeNode Father = Nd.Parent;
                        // The loop runs backward because removing a node shifts the indices of
                        // later siblings. It stops at the first removal that returns false and
                        // leaves the rest in place.
                        for (int i = Father.Nodes.Count - 1; i >= 0; i--)
                        {
                            TreeNode Nd2 = Father.Nodes[i];
                            if (nmTvMainHelper.IsFileDat(Nd2))
                            {
                                if (!DataFileRemove(Nd2, true, true, true))
                                { break; }
                            }
                        }
                    }
                    //Очистка входных, выходных параметров или параметров передачи
                    else if (nmTvMainHelper.IsParam(Nd))
                    {
                        TreeNode Father = Nd.Parent;
                        // ReinitProjSettings is suppressed for each removal and runs once after
                        // the loop. The old flag is restored in finally even if a removal throws.
                        bool ignore = nmProjInfoHelper._ignore_reinitProjSettings;
                        nmProjInfoHelper._ignore_reinitProjSettings = true;

                        try
                        {
                            for (int i = Father.Nodes.Count - 1; i >= 0; i--)
                            {
                                TreeNode Nd2 = Father.Nodes[i];
                                if (nmTvMainHelper.IsParam(Nd2))
                                {
                                    if (!FileParamRemove(Nd2, true, false, false))
                                    { break; }
                                }
                            }
                        }
                        finally { nmProjInfoHelper._ignore_reinitProjSettings = ignore; }
                        nmProjInfoHelper.ReinitProjSettings(m_ProjInfo);

                        dfFileText.Refresh();
                    }
                }
                catch (Exception ex1)
                {
                    nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeClear_Click 1", ex1, true);
                }
                finally
                {
                    _trvMain_AfterSelect_Ignore = _ignore;
                }

                // With the flag restored, the controls are refreshed and OnTrvMainAfterSelect is
                // called directly, because the tree's own selection events were ignored during the
                // clear.
                ProjInfoUpdateControls(true);
                OnTrvMainAfterSelect(((TreeView)trvMain).SelectedNode);
            }
            catch (Exception ex2)
            {
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeClear_Click 2", ex2, true);
            }
        }
        #endregion
        #endregion model, files and parameters processing
    }
}
