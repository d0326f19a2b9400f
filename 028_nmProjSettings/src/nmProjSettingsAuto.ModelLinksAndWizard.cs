/*
 * Handles events from the model-links control, the project chart and the template picker. It also
 * runs a wizard that builds a CAE model and a CAD model in the current project and links them.
 * Every path works on the shared m_ProjInfo and the trvMain tree. Tree selection is synchronised
 * with the links control and the chart through the flags _transLinkEditor_IgnoreUpdating and
 * _modelLinks_CurrentItemChanged_called, which are set around each selection and restored
 * afterwards. StartMaster creates the CAE model first, then obtains a neutral geometry file from
 * the CAD side, and finally attaches that file to the CAE model as a transfer source.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmProjSettings.plm;
using nmProjSettings.plugins.FlowVision;
using nmProjSettings.plugins.КОМПАС3D;
using nmProjSettings.plugins.ModelConnectionAPI;
using nmProjSettings.plugins.NX;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Pairs a project with the information for one template tree node. Both fields start as
        /// new empty objects, so they are never null on a fresh tag.
        /// </summary>
        public class iosoProjTemplateTreeNodeTag
        {
            public nmProjInfoCls Project = new nmProjInfoCls();

            public iosoProjTemplateSingleTreeNode Info = new iosoProjTemplateSingleTreeNode();
        }

        private delegate void CloseDialog_Delegate();

        private delegate bool AddFVModelFilesAndParamsDelegate(string sPathToFVProject, string sPathToFVStartFile);

        private delegate bool AddModelAndParamsByXmlApiFilesDelegate(string sPathToApiIOFolder, nmOptimizerLib.OptDataIn odiTask);

        /// <summary>
        /// Column indexes for the output grid. Count equals the number of real columns (8), so it
        /// can size arrays.
        /// </summary>
        private enum GridOutputColIndexes
        {
            ID,
            Name,
            Model,
            File,
            TransferModel,
            TransferFile,
            Description,
            InitValue,
            Count
        }

        /// <summary>
        /// Column indexes for the input grid. Count is 6.
        /// </summary>
        private enum GridInputColIndexes
        {
            ID,
            Name,
            Model,
            File,
            Description,
            InitValue,
            Count
        }

        private void transLinkEditor_SelectedSrcChanged(object sender, int idSrc)
        {
            // The previous flag value is saved and put back rather than cleared, so a nested call
            // does not reset a flag an outer call still relies on. Exceptions are swallowed so the
            // restore always runs.
            bool transLinkEditor_IgnoreUpdating = _transLinkEditor_IgnoreUpdating;
            _transLinkEditor_IgnoreUpdating = true;
            try
            {
                // The int source id is cast to uint for the lookup. The node is assigned only when
                // it differs from the current selection, which avoids a redundant selection
                // change.
                TreeNode treeNode = nmTvMainHelper.Find(trvMain.Nodes, (uint)idSrc);
                if (treeNode != null && trvMain.SelectedNode != treeNode)
                {
                    trvMain.SelectedNode = treeNode;
                }
            }
            catch (Exception)
            {
            }

            _transLinkEditor_IgnoreUpdating = transLinkEditor_IgnoreUpdating;
        }

        private void modelLinks_FileLinkChoose(object sender, uint idModelDst, uint idFileDst, uint idFileSrc)
        {
            TreeNode selectedNode = trvMain.SelectedNode;
            SetRedraw(false);
            try
            {
                // A destination id of 0 means the source file has no destination in that model
                // yet, so one is created. Otherwise the existing destination file node's
                // properties are opened.
                if (idFileDst == 0)
                {
                    DataFileAddTransferDestination(idModelDst, idFileSrc);
                }
                else
                {
                    DataFileProperties(nmTvMainHelper.Find(trvMain.Nodes, idFileDst));
                }

                // The selection from before the dialog is restored, and the links view is reloaded
                // to show the changed link. Redraw is switched off for the whole step and switched
                // back on in finally even if a dialog throws.
                trvMain.SelectedNode = selectedNode;
                modelLinksUpdate();
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void modelLinks_ShowSafeFilesButtonPressed(object sender)
        {
            // Works on the model currently loaded in the links control, then reloads it so any
            // change made in the dialog shows up.
            ShowModelSafeFiles(modelLinks.Model.ID);
            modelLinksUpdate();
        }

        private void modelLinks_ItemClick(object sender, object item, iosoModelLinksCtl.Grids grid)
        {
            // Only model items move the tree selection; clicks on other grid items are ignored.
            if (item != null && item is nmModelInfo)
            {
                SelectTreeViewNode(((nmModelInfo)item).ID);
            }
        }

        private void modelLinks_CurrentItemChanged(object sender, int id)
        {
            if (m_ProjInfo == null)
            {
                return;
            }

            nmProjInfoElemType nmProjInfoElemType = m_ProjInfo.IdToElemType((uint)id);
            // Element type 0 is what IdToElemType returns for an id it does not recognise here, so
            // nothing is selected.
            if (nmProjInfoElemType == (nmProjInfoElemType)0)
            {
                return;
            }

            bool modelLinks_CurrentItemChanged_called = _modelLinks_CurrentItemChanged_called;
            _modelLinks_CurrentItemChanged_called = true;
            try
            {
                SelectTreeViewNode((uint)id);
            }
            catch (Exception)
            {
            }

            _modelLinks_CurrentItemChanged_called = modelLinks_CurrentItemChanged_called;
        }

        private RunCoreResults modelLinks_ProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            return FireProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }

        private bool modelLinks_BeforeProjParamCalc(object sender, iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            // A false result cancels the calculation and leaves the form enabled. Otherwise the
            // parent form stays disabled until modelLinks_AfterProjParamCalc re-enables it,
            // whether or not the run succeeded.
            if (!RaiseBeforeProjParamCalc(calcMode))
            {
                return false;
            }

            ParentForm.Enabled = false;
            return true;
        }

        private void modelLinks_AfterProjParamCalc(object sender, bool success)
        {
            ParentForm.Enabled = true;
        }

        private bool modelLinks_ModeChangeRequired(object sender, iosoModelDataTableCtl.Modes newMode)
        {
            // Reloads the same model in the requested mode and always allows the switch.
            modelLinksSetData(newMode, modelLinks.Model);
            return true;
        }

        private void pbShowSpecialSymbols_Click(object sender, EventArgs e)
        {
            // The button's border width toggles between 0 and 1 and doubles as its pressed state.
            // Special symbols are shown while it is 1.
            pbShowSpecialSymbols.FlatAppearance.BorderSize = (pbShowSpecialSymbols.FlatAppearance.BorderSize == 0) ? 1 : 0;
            dfFileText.ShowSpecialSymbols = 1 == pbShowSpecialSymbols.FlatAppearance.BorderSize;
        }

        private void dfFileText_Enter(object sender, EventArgs e)
        {
            if (m_ProjInfo != null)
            {
                // Marks the file text box as the project's current "other" control before
                // listeners are told the view changed.
                m_ProjInfo.oCurrentOtherCtl = dfFileText;
            }

            FireProjViewChanged();
        }

        private void dfFileText_Leave(object sender, EventArgs e)
        {
            // The field is cleared only if it still points at this text box, so focus moving to
            // another control that already claimed it is not undone.
            if (m_ProjInfo != null && m_ProjInfo.oCurrentOtherCtl == dfFileText)
            {
                m_ProjInfo.oCurrentOtherCtl = null;
            }
        }

        private void cbTemplateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbTemplateType.SelectedItem != null)
            {
                // The directory is reset first. If the selected caption matches neither the
                // private nor the public caption, templates are loaded with an empty directory.
                iosoProjTemplateHelper.RegTemplateDir = "";
                if (string.Equals((string)cbTemplateType.SelectedItem, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Private))
                {
                    iosoProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePrivatePath;
                }

                if (string.Equals((string)cbTemplateType.SelectedItem, nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Public))
                {
                    iosoProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePublicPath;
                }

                LoadTemplates();
            }
        }

        private void nmProjectChart_DoRemove(uint id)
        {
            // The chart's id is not passed on; the menu handler gets null sender and arguments.
            mniTvNodeRemove_Click(null, null);
        }

        private void nmProjectChart_DoCalc(uint idModel)
        {
            // The id is not used; the links control calculates its selected model only.
            modelLinks.Calculate(iosoModelLinksWithBtnsCtl.CalculateModes.SelectedModelOnly);
        }

        private void nmProjectChart_DoOpenFolder(uint id)
        {
            mniTvNodeOpenFolder_Click(null, null);
        }

        private bool nmProjectChart_ElemModelClick(object sender, object elem, uint id, object e)
        {
            bool modelLinks_CurrentItemChanged_called = _modelLinks_CurrentItemChanged_called;
            _modelLinks_CurrentItemChanged_called = true;
            try
            {
                // The tree is selected with the flag set, which the selection code can check. The
                // previous flag value is restored even if selection throws.
                SelectTreeViewNode(id);
            }
            catch (Exception)
            {
            }

            _modelLinks_CurrentItemChanged_called = modelLinks_CurrentItemChanged_called;
            nmModelInfo modelById = m_ProjInfo.Models[id];
            // The links control is reloaded only when the clicked model differs from the loaded
            // one, by reference or by ID. A loop model is replaced with null, which clears the
            // control.
            if (modelById == null || modelLinks.Model == null || modelById != modelLinks.Model || modelById.ID != modelLinks.Model.ID)
            {
                modelLinksSetData((modelById != null && !modelById.isLoop) ? modelById : null);
            }

            nmProjectChart.ElemTypes elemTypes = nmProjectChart.ElemTypes.Undefined;
            if (e != null)
            {
                // A non-null argument that is not an ElemTypes value is logged as an assertion.
                // The type stays Undefined, so the current mode is kept.
                if (!(e is nmProjectChart.ElemTypes))
                {
                    nmProjInfoCls.AddToLogAssertIf("nmProjSettingsAuto.nmProjectChart_ElemModelClick", true);
                }
                else
                {
                    elemTypes = (nmProjectChart.ElemTypes)e;
                }
            }

            int num;
            // Clicking the files block forces mode 1 and clicking the parameters block forces mode
            // 0. Any other element keeps the control's current mode. These numbers are cast
            // straight to Modes below.
            switch (elemTypes)
            {
                default:
                    num = (int)modelLinks.Mode;
                    break;
                case nmProjectChart.ElemTypes.Files:
                    num = 1;
                    break;
                case nmProjectChart.ElemTypes.Parameters:
                    num = 0;
                    break;
            }

            iosoModelDataTableCtl.Modes newMode = (iosoModelDataTableCtl.Modes)num;
            modelLinksSetData(newMode, modelById);
            // The return value tells the chart whether the model can be calculated.
            return modelLinks.CalcModelEnabled;
        }

        private void modelLinksSetData(iosoModelDataTableCtl.Modes mode, uint modelID)
        {
            // Every overload ends here, and a model ID of 0 stands for "no model". The overloads
            // without a mode reuse modelLinks.Mode, and the one taking a model maps null to 0.
            modelLinks.SetData(mode, (modelID != 0) ? m_ProjInfo.Models[modelID] : null, false);
        }

        private void modelLinksSetData(iosoModelDataTableCtl.Modes mode, nmModelInfo m)
        {
            modelLinksSetData(mode, (m == null) ? 0u : m.ID);
        }

        private void modelLinksSetData(uint modelID)
        {
            modelLinksSetData(modelLinks.Mode, modelID);
        }

        private void modelLinksSetData(nmModelInfo m)
        {
            modelLinksSetData(modelLinks.Mode, m);
        }

        private void modelLinksUpdate()
        {
            // Reloads whatever model is shown. With no project attached, null is passed, which
            // becomes ID 0 and empties the control.
            modelLinksSetData(modelLinks.ProjInfo != null ? modelLinks.Model : null);
        }

        private void nmProjectChart_DoRepaint(Bitmap image)
        {
            if (pictureBoxChart.Image != null)
            {
                // The old image is disposed before it is replaced. The clone gives the picture box
                // its own copy, so the bitmap passed in stays with the chart.
                pictureBoxChart.Image.Dispose();
            }

            pictureBoxChart.Image = null;
            pictureBoxChart.Image = (Image)image.Clone();
        }

        private void nmProjectChart_DoOpenProperties(uint id)
        {
            ShowCurrentProjElemProps();
        }

        private void SaveImagesFromList(string namePrefix, ImageList imageList)
        {
            iosoImages.SaveImagesFromList(namePrefix, imageList);
        }

        private void SaveImagesFromLists()
        {
            // The prefix plus the list name forms each file name prefix, for example
            // "nmProjSettingsAuto_imgListMain". Any failure while saving is ignored.
            string namePrefix = "nmProjSettingsAuto_";
            try
            {
                SaveImagesFromList(namePrefix + "imgListMain", imgListMain);
                SaveImagesFromList(namePrefix + "imageListBig", imageListBig);
                SaveImagesFromList(namePrefix + "imageList", imageList);
            }
            catch (Exception)
            {
            }
        }

        public void UpdateModelFromProject(uint id, bool bFull, bool bSuspendUpdateFileControll, string project_name = "", geometry_formats required_format = geometry_formats.not_used)
        {
            if (m_ProjInfo == null)
            {
                return;
            }

            // The data exchange tab is selected before dispatching. Each model type check is
            // independent, so a type that matches none of them only switches the tab.
            nmModelInfo nmModelInfo = m_ProjInfo.Models[id];
            tabMain.SelectedTab = tbpDataExchangeFile;
            if (nmModelInfo.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
            {
                KOMPASEditor.UpdateModelByFilePoject(bFull, bSuspendUpdateFileControll, project_name, required_format);
            }

            if (nmModelInfo.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
            {
                FVXMLParamsList.UpdateModelByFilePoject(bFull, bSuspendUpdateFileControll, project_name);
            }

            if (nmModelInfo.ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel || iosoCAPIModelLibrary.IsCAPIModel(nmModelInfo.ModelTypeGuid))
            {
                ConnectionAPIEditor.UpdateModelByFilePoject(bFull, bSuspendUpdateFileControll, project_name);
            }
        }

        private void nmProjectChart_DoUpdateProject(uint id, bool bFull, string project_name)
        {
            UpdateModelFromProject(id, bFull, bSuspendUpdateFileControll: false, project_name);
        }

        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            PlmTableDlg.ActiveDialog.UpdateData(m_ProjInfo, nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIoso, PlmTableModes.PlmIoso, null, onlyIfVisible);
        }

        private bool nmProjectChart_ElemModelDblClick(object sender, object elem, uint id)
        {
            nmModelInfo nmModelInfo = m_ProjInfo.Models[id];
            Image previewImage = nmNetPicPreview.GetPreviewImage(id);
            // With no preview for this model, an open preview window is closed and forgotten.
            if (previewImage == null && _dlgPreview != null && _dlgPreview.Visible)
            {
                _dlgPreview.Close();
                _dlgPreview = null;
            }

            if (previewImage != null)
            {
                // A new dialog is created when none exists or its handle is gone, for example
                // after the user closed it.
                if (_dlgPreview == null || !_dlgPreview.IsHandleCreated)
                {
                    _dlgPreview = new nmPreviewDlg();
                }

                _dlgPreview.PictureBox = previewImage;
                _dlgPreview.Text = nmModelInfo.Name;
                if (!_dlgPreview.Visible)
                {
                    _dlgPreview.Show(this);
                }

                // The 400×400 preview is placed against the chart's bottom-right corner in screen
                // coordinates. With a chart at right 1200 and bottom 900, the window's left is 800
                // and its top is 500.
                Rectangle rectangle = nmProjectChart.RectangleToScreen(nmProjectChart.ClientRectangle);
                _dlgPreview.Left = rectangle.Right - 400;
                _dlgPreview.Top = rectangle.Bottom - 400;
                _dlgPreview.Height = 400;
                _dlgPreview.Width = 400;
            }

            // Always reports the double-click as handled.
            return true;
        }

        private void nmProjectChart_DoOpenSettings(uint id)
        {
            if (!(m_ProjInfo == null))
            {
                // The model lookup result is discarded; only the tab switch has a visible effect.
                _ = m_ProjInfo.Models[id];
                tabMain.SelectedTab = tbpDataExchangeFile;
            }
        }

        private void tsmTestWizard_Click(object sender, EventArgs e)
        {
            StartMaster();
        }

        private nmModelInfo GetFirstCAD()
        {
            // Returns the first KOMPAS model in the collection's order, or null if the project has
            // none.
            foreach (nmModelInfo mModel in m_ProjInfo.Models)
            {
                if (mModel.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
                {
                    return mModel;
                }
            }

            return null;
        }

        public void StartMaster()
        {
            // An existing KOMPAS model is reused as the CAD side, and the wizard is fixed to its
            // project path.
            nmModelInfo firstCAD = GetFirstCAD();
            bool flag = firstCAD != null;
            Guid CAD_Type;
            Guid CAE_Type;
            string CAEProjectPath;
            string CADProjectPath;
            geometry_formats geometry_formats;
            DescFile CAE_InputFile = null;
            using (dlgCADandFVWizard dlgCADandFVWizard = new dlgCADandFVWizard())
            {
                if (flag)
                {
                    dlgCADandFVWizard.SetFixedKompasCAD(firstCAD.GetModelProjectPath());
                }

                if (DialogResult.Cancel == dlgCADandFVWizard.ShowDialog(this))
                {
                    return;
                }

                // The results are copied out before the using block disposes the dialog.
                CAD_Type = dlgCADandFVWizard.CAD_Type;
                CAE_Type = dlgCADandFVWizard.CAE_Type;
                CAEProjectPath = dlgCADandFVWizard.CAEProjectPath;
                CADProjectPath = dlgCADandFVWizard.CADProjectPath;
                geometry_formats = dlgCADandFVWizard.Geometry_format;
                CAE_InputFile = dlgCADandFVWizard.CAE_InputFile;
            }

            if (CAE_Type == nmModelTypeGuides.flowVisionModel)
            {
                // A non-empty message means the FlowVision project is not ready for use. The
                // wizard then stops whether or not the user opts to launch FlowVision.
                string text = nmExternalSoftwareUtils.CheckFVProjectForIOSOReady(CAEProjectPath);
                if (!string.IsNullOrEmpty(text))
                {
                    if (DialogResult.Yes == nmMessageBox.ShowQuestionYesNo(this, text + "\n\r\n\rЗапустить FlowVision для настройки проекта? ", "Проект FlowVision не настроен"))
                    {
                        string fVInstallPath = nmExternalSoftwareUtils.GetFVInstallPath();
                        if (string.IsNullOrEmpty(fVInstallPath))
                        {
                            nmMessageBox.ShowError(this, $"Не найдено ПО FlowVision.", "Не установлено ПО FlowVision");
                        }
                        else
                        {
                            // Launches FvPPP.exe from the install folder, passing the quoted
                            // project path and a command-line switch.
                            Process.Start(fVInstallPath + "\\FvPPP.exe", "\"" + CAEProjectPath + "\" -do-not-use-ioso-executable");
                        }
                    }

                    return;
                }
            }

            ProjInfoUpdateControls();
            try
            {
                // Tree updates are batched. The finally block refreshes the controls and the tree,
                // ends the update and autosaves on every exit path, including the early returns
                // below.
                trvMain.BeginUpdate();
                nmTvMainHelper.Init(trvMain);
                nmModelInfo nmModelInfo = null;
                if (CAE_Type == nmModelTypeGuides.flowVisionModel)
                {
                    // A FlowVision model is set up by hand, and its parameters are loaded from the
                    // CAE project through the FlowVision editor.
                    nmModelInfo = addNewWizardModel();
                    nmModelInfo.Name = nmMUISupport.csModelNewFlowVisionCaption;
                    nmModelInfo.Description = nmMUISupport.cs_sFVDesc;
                    nmModelInfo.ModelTypeGuid = nmModelTypeGuides.flowVisionModel;
                    nmTvMainHelper.Update(trvMain, m_ProjInfo, bExpandAll: true, bDoSort: true);
                    SelectTreeViewNode(nmModelInfo.ID);
                    tabMain.SelectedTab = tbpDataExchangeFile;
                    FVXMLParamsList.UpdateModelByFilePoject(bFull: false, bSuspendUpdateFileControll: false, CAEProjectPath);
                }
                else if (iosoCAPIModelLibrary.IsCAPIModel(CAE_Type))
                {
                    // For a Connection API type, no geometry is requested from the CAE side, so
                    // the out file is discarded.
                    nmModelInfo = AddCAPI_Model(CAE_Type, CAEProjectPath, geometry_formats.not_used, out var _);
                }

                // Any other CAE type creates no model, and the wizard stops before touching the
                // CAD side.
                if (nmModelInfo == null)
                {
                    return;
                }

                nmDataFileInfo nmDataFileInfo2;
                // An existing KOMPAS model is refreshed from the chosen CAD project and asked for
                // the geometry file. Otherwise a new CAD model of the chosen type is created.
                if (flag)
                {
                    SelectTreeViewNode(firstCAD.ID);
                    tabMain.SelectedTab = tbpDataExchangeFile;
                    KOMPASEditor.UpdateModelByFilePoject(bFull: false, bSuspendUpdateFileControll: false, CADProjectPath, geometry_formats);
                    nmDataFileInfo2 = KOMPASEditor.GetGeometryFile(geometry_formats);
                }
                else
                {
                    nmDataFileInfo2 = AddNewCADModel(CAD_Type, CADProjectPath, geometry_formats);
                }

                if (nmDataFileInfo2 == null)
                {
                    return;
                }

                // When the wizard named a CAE input file for a non-FlowVision model, that existing
                // input is linked to the geometry file, copied in full. Nothing new is added in
                // this case.
                if (CAE_Type != nmModelTypeGuides.flowVisionModel && CAE_InputFile != null)
                {
                    nmDataFileInfo nmDataFileInfo = FindDataFile(nmModelInfo.InFiles, CAE_InputFile.name);
                    nmDataFileInfo.nmdfiTransferFile = nmDataFileInfo2;
                    nmDataFileInfo.nmdfiTransferFile.bCopyFullFile = true;
                    return;
                }

                nmDataFileInfo nmDataFileInfo3 = new nmDataFileInfo();
                // The new input file sits in the CAE model's folder under the geometry file's
                // name. A model at C:\p\fv.exe and a geometry file D:\cad\part.stp give
                // C:\p\part.stp.
                nmDataFileInfo3.LocalPath = Path.Combine(Path.GetDirectoryName(nmModelInfo.LocalPath), Path.GetFileName(nmDataFileInfo2.LocalPath));
                nmDataFileInfo3.Encoding = nmDataFileInfo2.Encoding;
                nmDataFileInfo3.nmdfiTransferFile = nmDataFileInfo2;
                nmDataFileInfo3.nmdfiTransferFile.bCopyFullFile = true;
                // The new file is registered as an input of the CAE model's tree node. It keeps
                // the geometry file's name, format and zero-length setting, and takes its content
                // from that file in full.
                DataFileAdd(nmTvMainHelper.FindModel(m_ProjInfo, trvMain, nmModelInfo.ID), nmDataFileInfo3, nmFileType.nmftInputFile, nmDataFileInfo2.Name, nmDataFileInfo2.FileFormat, nmDataFileInfo2.bAllowZeroFileLen);
            }
            finally
            {
                ProjInfoUpdateControls();
                nmTvMainHelper.Init(trvMain);
                nmTvMainHelper.Update(trvMain, m_ProjInfo, bExpandAll: true, bDoSort: true);
                trvMain.EndUpdate();
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        private nmDataFileInfo FindDataFile(nmDataFileInfoCln files, string sFileName)
        {
            foreach (nmDataFileInfo file in files)
            {
                // The match compares only the file name part of LocalPath, ignoring case through
                // ToLower. The first match wins, and null is returned when none matches.
                if (Path.GetFileName(file.LocalPath).ToLower() == sFileName.ToLower())
                {
                    return file;
                }
            }

            return null;
        }

        /// <summary>
        /// Dispatches on the CAD type GUID. The three SolidWorks GUIDs share one builder with their
        /// own caption, description and GUID. An unrecognised type returns null with a null out
        /// file.
        /// </summary>
        public nmModelInfo AddNewCADModel(Guid cadType, string cadProjectPath, geometry_formats geometryFormat, out nmDataFileInfo cad_file_src)
        {
            if (cadType == nmModelTypeGuides.KOMPAS3DModel)
            {
                return AddKompasModel(cadProjectPath, geometryFormat, out cad_file_src);
            }

            if (cadType == nmModelTypeGuides.SiemensNXModel)
            {
                return AddNXModel(cadProjectPath, geometryFormat, out cad_file_src);
            }

            if (cadType == nmModelTypeGuides.solidworks2019Model)
            {
                return AddSWModel(cadProjectPath, geometryFormat, nmMUISupport.csModelNewSW2019ModelCaption, nmMUISupport.cs_sSWDesc2019, nmModelTypeGuides.solidworks2019Model, out cad_file_src);
            }

            if (cadType == nmModelTypeGuides.solidworks2023Model)
            {
                return AddSWModel(cadProjectPath, geometryFormat, nmMUISupport.csModelNewSW2023ModelCaption, nmMUISupport.cs_sSWDesc2023, nmModelTypeGuides.solidworks2023Model, out cad_file_src);
            }

            if (cadType == nmModelTypeGuides.solidworks2025Model)
            {
                return AddSWModel(cadProjectPath, geometryFormat, nmMUISupport.csModelNewSW2025ModelCaption, nmMUISupport.cs_sSWDesc2025, nmModelTypeGuides.solidworks2025Model, out cad_file_src);
            }

            if (iosoCAPIModelLibrary.IsCAPIModel(cadType))
            {
                return AddCAPI_Model(cadType, cadProjectPath, geometryFormat, out cad_file_src);
            }

            cad_file_src = null;
            return null;
        }

        private nmDataFileInfo AddNewCADModel(Guid cadType, string cadProjectPath, geometry_formats geometryFormat)
        {
            // Keeps only the geometry file, which is what the wizard links to the CAE model.
            AddNewCADModel(cadType, cadProjectPath, geometryFormat, out var nmdfiOut);
            return nmdfiOut;
        }

        private nmModelInfo AddCAPI_Model(Guid guid, string cadProjectPath, geometry_formats Geometry_format, out nmDataFileInfo cad_file_src)
        {
            cad_file_src = null;
            // The model's name and description come from the library descriptor for this GUID.
            DescData descData = iosoCAPIModelLibrary.GetDescData(guid);
            nmModelInfo nmModelInfo = addNewWizardModel();
            nmModelInfo.Name = descData.SoftName;
            nmModelInfo.Description = descData.SoftDesc;
            nmModelInfo.ModelTypeGuid = guid;
            nmModelInfo.ShowGUI = true;
            nmTvMainHelper.Update(trvMain, m_ProjInfo, bExpandAll: true, bDoSort: true);
            SelectTreeViewNode(nmModelInfo.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;
            ConnectionAPIEditor.UpdateModelByFilePoject(bFull: false, bSuspendUpdateFileControll: false, cadProjectPath, Geometry_format);
            // Geometry is requested only when the format value is not zero. Otherwise the out file
            // stays null and no message is shown.
            if (Geometry_format != 0)
            {
                cad_file_src = ConnectionAPIEditor.GetGeometryFile(Geometry_format);
                if (cad_file_src == null)
                {
                    // The model stays in the project and is returned even when no geometry file
                    // was produced, so callers must check the out file.
                    MessageBox.Show(this, "Ошибка формирования проекта", "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели.", MessageBoxButtons.OK);
                }
            }

            return nmModelInfo;
        }

        private nmModelInfo AddKompasModel(string cadProjectPath, geometry_formats Geometry_format, out nmDataFileInfo cad_file_src)
        {
            // The KOMPAS, NX and SolidWorks builders share one order: create the model, refresh
            // the tree, select its node and switch tabs, then have the editor load the CAD project
            // and return the geometry file for the requested format.
            nmModelInfo nmModelInfo = addNewWizardModel();
            nmModelInfo.Name = nmMUISupport.csModelNewKOMPASCaption;
            nmModelInfo.Description = nmMUISupport.cs_sKOMPASDesc;
            nmModelInfo.ModelTypeGuid = nmModelTypeGuides.KOMPAS3DModel;
            nmModelInfo.ShowGUI = true;
            nmTvMainHelper.Update(trvMain, m_ProjInfo, bExpandAll: true, bDoSort: true);
            SelectTreeViewNode(nmModelInfo.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;
            KOMPASEditor.UpdateModelByFilePoject(bFull: false, bSuspendUpdateFileControll: false, cadProjectPath, Geometry_format);
            cad_file_src = KOMPASEditor.GetGeometryFile(Geometry_format);
            if (cad_file_src == null)
            {
                MessageBox.Show(this, "Ошибка формирования проекта", "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели.", MessageBoxButtons.OK);
            }

            return nmModelInfo;
        }

        private nmModelInfo AddNXModel(string cadProjectPath, geometry_formats Geometry_format, out nmDataFileInfo cad_file_src)
        {
            nmModelInfo nmModelInfo = addNewWizardModel();
            nmModelInfo.Name = nmMUISupport.csModelNewNXCaption;
            nmModelInfo.Description = nmMUISupport.cs_sNXDesc;
            nmModelInfo.ModelTypeGuid = nmModelTypeGuides.SiemensNXModel;
            nmModelInfo.ShowGUI = true;
            nmTvMainHelper.Update(trvMain, m_ProjInfo, bExpandAll: true, bDoSort: true);
            SelectTreeViewNode(nmModelInfo.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;
            NXEditor.UpdateModelByFilePoject(bFull: false, bSuspendUpdateFileControll: false, cadProjectPath, Geometry_format);
            cad_file_src = NXEditor.GetGeometryFile(Geometry_format);
            if (cad_file_src == null)
            {
                MessageBox.Show(this, "Ошибка формирования проекта", "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели.", MessageBoxButtons.OK);
            }

            return nmModelInfo;
        }

        private nmModelInfo AddSWModel(string cadProjectPath, geometry_formats Geometry_format, string Name, string Desc, Guid mdGuid, out nmDataFileInfo cad_file_src)
        {
            nmModelInfo nmModelInfo = addNewWizardModel();
            nmModelInfo.Name = Name;
            nmModelInfo.Description = Desc;
            nmModelInfo.ModelTypeGuid = mdGuid;
            nmModelInfo.ShowGUI = true;
            nmTvMainHelper.Update(trvMain, m_ProjInfo, bExpandAll: true, bDoSort: true);
            SelectTreeViewNode(nmModelInfo.ID);
            tabMain.SelectedTab = tbpDataExchangeFile;
            SWEditor.UpdateModelByFilePoject(bFull: false, bSuspendUpdateFileControll: false, cadProjectPath, Geometry_format);
            cad_file_src = SWEditor.GetGeometryFile(Geometry_format);
            if (cad_file_src == null)
            {
                MessageBox.Show(this, "Ошибка формирования проекта", "Не сформировался файл нейтральной геометрии. Проверьте настройки и корректность CAD модели.", MessageBoxButtons.OK);
            }

            return nmModelInfo;
        }

        private nmModelInfo addNewWizardModel()
        {
            nmModelInfo newModel = new nmModelInfo();
            newModel.ID = m_ProjInfo.IdNew();
            newModel.IP = nmLocalServerNetMachineInfo.csLocalMachineIP;
            newModel.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
            newModel.ExeRunType = nmFileExeRunType.nmfertVisualStandart;
            newModel.LocalPath = nmMUISupport.cs_NeedExeFilePath;
            lornetroTCPConnectionInfo lornetroTCPConnectionInfo = new lornetroTCPConnectionInfo();
            lornetroTCPConnectionInfo.IP = newModel.IP;
            lornetroTCPConnectionInfo.Port = newModel.Port;
            newModel.connectionSettingsUID = lornetroTCPConnectionInfo.GetUniqID();
            // Each new model gets a fresh ID and points at the local machine's IP and port. Its
            // connection UID is derived from that endpoint. The connection object is passed only
            // when no connection with that UID exists yet, so models on the same endpoint share
            // one entry.
            m_ProjInfo.AddModel(newModel, m_ProjInfo.Connections.ContainsKey(newModel.connectionSettingsUID) ? null : lornetroTCPConnectionInfo);
            return newModel;
        }

        private void pbMaster_Click(object sender, EventArgs e)
        {
            StartMaster();
        }

        private void tsbAddModel_Click(object sender, EventArgs e)
        {
            try
            {
                // New models are added under the tree's root node. Failures are written to the
                // shared log and not shown to the user.
                TreeNode root = nmTvMainHelper.GetRoot(trvMain);
                ModelAdd(root);
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.tsbAddModel_Click", ex);
            }
        }
    }
}
