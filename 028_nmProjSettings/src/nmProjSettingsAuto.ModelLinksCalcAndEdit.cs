using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using nmShared;
using nmProjInfo;
using nmNetworkTools;
using System.Diagnostics;
using nmWinControls;
using nmShared2;
using nmOptimizerLib;
using System.Drawing;
using nmProjSettings.plm;
using static nmProjInfo.iosoProjTemplateHelper;
using nmProjSettings.plugins.FlowVision;
using nmProjSettings.plugins.КОМПАС3D;
using nmProjSettings.plugins.PYTHON;
using nmProjSettings.plugins.ModelConnectionAPI;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl,
        nmShared.IDetailControl
    {
#if false // these members are built from their series A version (in nmProjSettingsAuto.Templates.cs, nmProjSettingsAuto.ModelLinksAndWizard.cs, nmProjSettingsAuto.Events.cs); only the ones outside #if false are built
        private void pbSplitContainerAllParamsPanelsChange_Click(object sender, EventArgs e)
        {
            splitContainerAllParams.Orientation = ((Orientation.Horizontal) == splitContainerAllParams.Orientation) ? Orientation.Vertical : Orientation.Horizontal;
        }

        private void rbAllParamsOnlyIn_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAllParamsOnlyIn.Checked)
            {
                grdAllParams.ShowingParamFilter = iosoProjParamsGridCtl.ShowingParamFilters.In;
                if (nmTvMainHelper.IsParam(trvMain.SelectedNode) && (!nmTvMainHelper.IsParamOut(trvMain.SelectedNode)))
                    grdAllParams.CurrentParam = m_ProjInfo.IdToFileParam((uint)trvMain.SelectedNode.Tag);
            }
        }

        private void rbAllParamsOnlyOut_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAllParamsOnlyOut.Checked)
            {
                grdAllParams.ShowingParamFilter = iosoProjParamsGridCtl.ShowingParamFilters.Out;
                if (nmTvMainHelper.IsParamOut(trvMain.SelectedNode))
                    grdAllParams.CurrentParam = m_ProjInfo.IdToFileParam((uint)trvMain.SelectedNode.Tag);
            }
        }

        private void rbAllParams_CheckedChanged(object sender, EventArgs e)
        {
            if (rbAllParams.Checked)
            {
                grdAllParams.ShowingParamFilter = iosoProjParamsGridCtl.ShowingParamFilters.All;
                if (nmTvMainHelper.IsParam(trvMain.SelectedNode))
                    grdAllParams.CurrentParam = m_ProjInfo.IdToFileParam((uint)trvMain.SelectedNode.Tag);
            }
        }

        HashSet<int> transLinkEditor_NeedPossibleTransferDestinations(object sender, int idSrc)
        {
            return m_ProjInfo.CollectFreeTransferDestinations(idSrc);
        }

        bool transLinkEditor_LinkCreated(object sender, int idSrc, int idDst)
        {
            //установка связи

            object eSrc = m_ProjInfo.ElemFromID((uint)idSrc);
            // Only parameters and arrays can be parameter sources. Any other element falls back to
            // a data-file lookup.
            if (!(eSrc is nmFileParamInfo || eSrc is nmArrayInfo))
                eSrc = null;

            // The data-file lookup runs only when the element is not a parameter or array, so at
            // most one of eSrc and fileSrc is set.
            nmDataFileInfo fileSrc = (eSrc) == null ? m_ProjInfo.IdToDataFile((uint)idSrc) : null;

            if (fileSrc == null && eSrc == null)
                return false;

            if (eSrc != null)
            {
                // выбор в качестве источника трансфера другой параметр
                nmFileParamInfo pDst = m_ProjInfo.IdToFileParam((uint)idDst);
                if (pDst == null)
                    return false;
                // A result parameter is never made a transfer destination.
                if (pDst.Type == nmFileParamType.FILE_PARAM_2_RESULT)
                    return false;

                // This is checked only after the destination is validated, so a false result
                // leaves the project unchanged.
                if (!CheckBeforeChangeProjSettings(true))
                    return false;
                {
                    // RefID is set first because the cache lookup below is keyed on it.
                    pDst.RefID = (uint)idSrc;
                    pDst.Type = nmFileParamType.FILE_PARAM_1_TRANSFER;
                    // The source's cached value is copied to the destination. If the source has
                    // none, the destination keeps its old cached value and an assert is logged.
                    if (modelLinks.CachedValues.ContainsKey(pDst.RefID))
                    {
                        object newVal = modelLinks.CachedValues[pDst.RefID];
                        nmProjInfo.nmProjInfoCls.AddToLogAssertIf("transLinkEditor_LinkCreated. Значение параметра-источника трансфера == null (modelLinks.CachedValues от pDst.RefID = " + pDst.RefID.ToString() + ")",
                            newVal == null);

                        modelLinks.SetCachedValue(pDst.ID, newVal, true);
                    }
                    else
                        nmProjInfo.nmProjInfoCls.AddToLogAssertIf("transLinkEditor_LinkCreated. Не найден параметр-источник трансфера (modelLinks.CachedValues от pDst.RefID = " + pDst.RefID.ToString() + ")",
                            true);
                }
            }
            else
            {
                //устанавливаем как трансфер
                nmDataFileInfo fileDst = m_ProjInfo.IdToDataFile((uint)idDst);
                if (fileDst == null)
                    return false;

                if (!CheckBeforeChangeProjSettings(false))
                    return false;

                fileDst.nmdfiTransferFile = fileSrc;
            }

            // Redraw is suspended during the refresh. Because the catch is empty, SetRedraw(true)
            // still runs and true is still returned if the refresh throws.
            SetRedraw(false);
            try
            {
                ProjInfoUpdate(ref m_ProjInfo);
                nmModelInfo mDst = m_ProjInfo.IdToModel((uint)idDst);
                if (mDst != null && mDst.isPython)
                    PythonEditor.UpdateUI();
            }
            catch (Exception)
            {
            }
            SetRedraw(true);
            return true;
        }

        bool transLinkEditor_LinkRemoved(object sender, int idSrc, int idDst)
        {
            //Удаление связи

            nmFileParamInfo pDst = m_ProjInfo.IdToFileParam((uint)idDst);
            // As in LinkCreated, the data-file lookup runs only when the ID is not a parameter.
            nmDataFileInfo fileDst = (pDst) == null ? m_ProjInfo.IdToDataFile((uint)idDst) : null;
            if (pDst == null && fileDst == null)
                return false;

            uint paramDstID = 0;
            uint idSrcRet = 0;

            if (pDst != null)
            {
                //удаляем трансфер
                if (nmFileParamType.FILE_PARAM_1_TRANSFER != pDst.Type)
                    return false;

                // The link is removed only if it points at the given source. A mismatched pair is
                // rejected with nothing changed.
                if (pDst.RefID != idSrc)
                    return false;

                if (!CheckBeforeChangeProjSettings(true))
                    return false;

                {
                    //вместо удаленного трансфера - входной параметр, доступен для изменения
                    string oldName = pDst.Name;
                    // The name is blanked for a moment so GetParamByName finds only other
                    // parameters with this name, not this one; every path below either restores it
                    // or gives it a new one.
                    pDst.Name = "";
                    if (m_ProjInfo.GetParamByName(oldName) != null)
                    {
                        DialogResult res = nmMessageBox.ShowQuestionOkCancel(
                            String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, oldName),
                            MessageBoxDefaultButton.Button1);
                        if (DialogResult.Cancel == res)
                        {
                            // Cancel restores the name and returns before the type or RefID is
                            // changed.
                            pDst.Name = oldName;
                            return false;
                        }
                        else
                        {
                            pDst.Name = m_ProjInfo.ParamNameNew(pDst.Type, oldName);
                            nmMessageBox.Show(
                                String.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddIsRenamed, pDst.Name));
                        }
                    }
                    else
                        pDst.Name = oldName;

                    // The ID and the old RefID are saved before the reset because they are needed
                    // after the refresh to rewrite the task formulas.
                    paramDstID = pDst.ID;
                    idSrcRet = pDst.RefID;
                    pDst.RefID = 0;
                    pDst.Type = nmFileParamType.FILE_PARAM_0_IN;

                    //Значения выходных параметров заменены на значение "по умолчанию" для интерфейса
                    nmParamValueCln defVals = m_ProjInfo.GetPredefinedValues(false).InParams;
                    if (defVals.ItemExists(paramDstID))
                    {
                        object newVal = defVals.Item(paramDstID).Val.Value;
                        // A null or empty-string default is replaced by the former source's value
                        // from GetPredefinedValues(true). If that is missing, the int 0 is used.
                        // The result is also stored as the parameter's default.
                        if (newVal == null || (newVal is string st && string.IsNullOrEmpty(st)))
                        {
                            newVal = nmProjInfo.nmProjInfoCls.GetParamValueByID(m_ProjInfo.GetPredefinedValues(true), idSrcRet);
                            SharedLog.AddToLogAssertIf("transLinkEditor_LinkRemoved: не найдено значение по умолчанию для параметра, бывшего трансфером. Будет установлен 0.", newVal == null);
                            newVal = newVal == null ? 0 : newVal;
                            m_ProjInfo.IdToFileParam(paramDstID).defaultValue = newVal;
                        }

                        modelLinks.SetCachedValue(paramDstID, newVal, true);
                    }
                    else
                        nmProjInfo.nmProjInfoCls.AddToLogAssertIf(
                            "transLinkEditor_LinkRemoved. В значениях по умолчанию не найдено значение для параметра, который был приемником трансфера (GetPredefinedValues от paramDstID = " + paramDstID.ToString() + ")",
                            true);
                }
            }
            else
            {
                //удаляем трансфер файла

                if (fileDst.nmdfiTransferFile == null)
                    return false;

                // The request is rejected if the file transfers from a different source.
                if (fileDst.nmdfiTransferFile.ID != idSrc)
                    return false;

                nmDataFileInfo file = m_ProjInfo.IdToDataFile((uint)idSrc);
                if (file == null)
                    return false;

                if (!CheckBeforeChangeProjSettings(false))
                    return false;

                nmModelInfo mDst = m_ProjInfo.IdToModel(fileDst.ID);
                // Yes deletes the destination input file from its model, No keeps the file and
                // drops only the link, and Cancel returns with nothing changed. The default button
                // is No.
                DialogResult res = nmMessageBox.ShowQuestionYesNoCancel(this, string.Format(
                    nmMUI.nmMUISupport.nmProjSettingsAuto_transLinkEditor_LinkRemoved_Question,
                    fileDst.Name + " (" + Path.GetFileName(fileDst.LocalPath) + ")",
                    mDst.Name), MessageBoxDefaultButton.Button2);

                if (DialogResult.Yes == res)
                    //удаляем входной файл
                    mDst.InFiles.Remove(fileDst);
                else
                {
                    if (DialogResult.No == res)
                        //удаляем трансфер
                        fileDst.nmdfiTransferFile = null;
                    else
                        //отмена редактирования
                        return false;
                }

                // After unlinking, every model's input and output files are scanned. The source's
                // bCopyFullFile is cleared only when no file still transfers from it. Both loops
                // stop at the first use found.
                bool bUse = false;
                for (int i = 0; i < m_ProjInfo.Models.Count && !bUse; i++)
                {
                    for (int j = 0; j < m_ProjInfo.Models[i].InFiles.Count && !bUse; j++)
                    {
                        nmDataFileInfo file_t = m_ProjInfo.Models[i].InFiles[j].nmdfiTransferFile;
                        bUse = file_t != null && file_t.ID == file.ID;
                    }
                    for (int j = 0; j < m_ProjInfo.Models[i].OutFiles.Count && !bUse; j++)
                    {
                        nmDataFileInfo file_t = m_ProjInfo.Models[i].OutFiles[j].nmdfiTransferFile;
                        bUse = file_t != null && file_t.ID == file.ID;
                    }
                }
                if (!bUse)
                    file.bCopyFullFile = false;
            }

            SetRedraw(false);
            try
            {
                ProjInfoUpdate(ref m_ProjInfo);
                modelLinksUpdate();

                // Both IDs are non-zero only after the parameter branch. The file branch leaves
                // them at 0, so tasks are not touched.
                if (paramDstID != 0 && idSrcRet != 0)
                {
                    // у задач входного параметра, который получил новое название, также получают ссылки
                    foreach (nmTaskInfo task in m_ProjInfo.Tasks)
                        task.InParams.Item(paramDstID).Formula = m_ProjInfo._stringIDStorage[idSrcRet];
                }

                nmModelInfo mDst = m_ProjInfo.IdToModel((uint)idDst);
                if (mDst != null && mDst.isPython)
                    PythonEditor.UpdateUI();
            }
            catch (Exception)
            {
            }
            SetRedraw(true);

            return true;
        }

        /// <summary>
        /// The previous flag value is saved and restored rather than reset to false, so a nested
        /// call leaves the outer state intact. Exceptions are swallowed, so the restore always
        /// runs.
        /// </summary>
        void transLinkEditor_SelectedSrcChanged(object sender, int idSrc)
        {
            //начало редактирования связи
            bool _transLinkEditor_IgnoreUpdating_old = _transLinkEditor_IgnoreUpdating;
            _transLinkEditor_IgnoreUpdating = true;
            try
            {
                TreeNode tn = nmTvMainHelper.Find(trvMain.Nodes, (uint)idSrc);
                if (tn != null && (trvMain.SelectedNode != tn))
                    trvMain.SelectedNode = tn;
            }
            catch (Exception)
            {
            }
            _transLinkEditor_IgnoreUpdating = _transLinkEditor_IgnoreUpdating_old;
        }

        /// <summary>
        /// An idFileDst of 0 means a new transfer destination is created in model idModelDst.
        /// Otherwise the existing destination file's properties are opened.
        /// </summary>
        private void modelLinks_FileLinkChoose(object sender, uint idModelDst, uint idFileDst, uint idFileSrc)
        {
            TreeNode tn = trvMain.SelectedNode;
            SetRedraw(false);
            try
            {
                if (idFileDst == 0)
                    DataFileAddTransferDestination(idModelDst, idFileSrc);
                else
                {
                    TreeNode tnDst = nmTvMainHelper.Find(trvMain.Nodes, idFileDst);
                    DataFileProperties(tnDst, true);
                }

                // The tree selection is restored because adding a file or opening its properties
                // can move it.
                trvMain.SelectedNode = tn;
                modelLinksUpdate();
            }
            finally
            {
                SetRedraw(true);
            }
        }

        private void modelLinks_ShowSafeFilesButtonPressed(object sender)
        {
            ShowModelSafeFiles(modelLinks.Model.ID, null);
            modelLinksUpdate();
        }

        private void modelLinks_ItemClick(object sender, object item, iosoModelLinksCtl.Grids grid)
        {
            if (item != null && item is nmModelInfo)
                SelectTreeViewNode(((nmModelInfo)item).ID);
        }

        /// <summary>
        /// IDs unknown to the project are ignored before the flag is touched.
        /// </summary>
        private void modelLinks_CurrentItemChanged(object sender, int id)
        {
            if (m_ProjInfo == null)
                return;
            nmProjInfoElemType t = m_ProjInfo.IdToElemType((uint)id);
            if (t == nmProjInfoElemType.UNKNOWN)
                return;

            // The flag stays set only while the tree selection runs and is restored to its
            // previous value afterwards.
            bool old = _modelLinks_CurrentItemChanged_called;
            _modelLinks_CurrentItemChanged_called = true;
            try
            {
                SelectTreeViewNode((uint)id);
            }
            catch (Exception)
            {
            }
            _modelLinks_CurrentItemChanged_called = old;
        }

        RunCoreResults modelLinks_ProjParamCalcNeed(object sender, nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            return FireProjParamCalcNeed(projForParamCalc, out currentPointFilesTmpDirs);
        }

        /// <summary>
        /// When RaiseBeforeProjParamCalc refuses, the calculation is cancelled and the form stays
        /// enabled. Otherwise the form stays disabled until AfterProjParamCalc.
        /// </summary>
        bool modelLinks_BeforeProjParamCalc(object sender, iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            if (!RaiseBeforeProjParamCalc(calcMode))
                return false;
            ParentForm.Enabled = false;
            return true;
        }

#endif
        private void modelLinks_AfterProjParamCalc(object sender, nmProjInfoCls proj, bool success)
        {
            // The form is re-enabled before the success check, so a failed calculation does not
            // leave it disabled.
            ParentForm.Enabled = true;
            if (!success)
                return;
            // обновление параметров питоновских моделей
            foreach (nmModelInfo model in m_ProjInfo.Models)
                if (model.isPython)
                    foreach (nmFileParamInfo par in m_ProjInfo.Models[model.ID].GetProtocolParams())
                        if (!modelLinks.CachedValues.TryGetValue(par.ID, out par.defaultValue))
                            par.defaultValue = null;
            if (PythonEditor.GetModelID() == modelLinks.Model.ID)
                PythonEditor.UpdateUI();
        }

        /// <summary>
        /// Editing a Python model's parameter stores the new value as its default and clears the
        /// defaults of its output parameters, which came from an earlier protocol run.
        /// </summary>
        private void modelLinks_ValueEndEdit(object sender, iosoModelDataTableCtl.ItemData item)
        {
            nmProjInfoElemIndex index = m_ProjInfo.IdToIndex(item.ID);
            if (index.Type != nmProjInfoElemType.FILE_PARAM)
                return;
            // Indexes[0] is the model index for a FILE_PARAM element.
            nmModelInfo model = m_ProjInfo.Models[index.Indexes[0]];
            if (!model.isPython)
                return;
            // записали значение параметра => очищаем значения от протокола, посчитанные до этого
            nmFileParamInfo par = (nmFileParamInfo)m_ProjInfo.ElemFromIndex(index);
            par.defaultValue = modelLinks.CachedValues[par.ID];
            foreach (nmFileParamInfo out_par in model.GetOutParams(false))
                out_par.defaultValue = null;
            if (PythonEditor.GetModelID() == modelLinks.Model.ID)
                PythonEditor.UpdateUI();
        }
#if false // these members are built from their series A version (in nmProjSettingsAuto.ModelLinksAndWizard.cs); only the ones outside #if false are built

        bool modelLinks_ModeChangeRequired(object sender, iosoModelDataTableCtl.Modes newMode)
        {
            //mode: In, Out, InOut, InAndOut          
            modelLinksSetData(newMode, modelLinks.Model);

            return true;
        }

        #region Показать символы - начало

        private void pbShowSpecialSymbols_Click(object sender, EventArgs e)
        {
            // BorderSize toggles between 0 and 1 and doubles as the on/off state read on the next
            // line.
            pbShowSpecialSymbols.FlatAppearance.BorderSize = 0 == pbShowSpecialSymbols.FlatAppearance.BorderSize ? 1 : 0;
            dfFileText.ShowSpecialSymbols = 1 == pbShowSpecialSymbols.FlatAppearance.BorderSize;
        }

        #endregion Показать символы - конец

        private void dfFileText_Enter(object sender, EventArgs e)
        {
            if (m_ProjInfo != null)
                m_ProjInfo.oCurrentOtherCtl = dfFileText;
            FireProjViewChanged();
        }

        private void dfFileText_Leave(object sender, EventArgs e)
        {
            // The value is cleared only if it still points at this control, so a control that took
            // it on Enter keeps it.
            if (m_ProjInfo != null && m_ProjInfo.oCurrentOtherCtl == dfFileText)
                m_ProjInfo.oCurrentOtherCtl = null;
        }

        private void cbTemplateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbTemplateType.SelectedItem == null)
                return;
            // The directory is reset first, so any item other than private or public leaves it
            // reset before the templates are reloaded.
            nmProjInfo.iosoProjTemplateHelper.RegTemplateDir = "";
            if (String.Equals((string)cbTemplateType.SelectedItem, nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Private))
                nmProjInfo.iosoProjTemplateHelper.RegTemplateDir = nmProjInfo.nmProjInfoCls.Default.Project.StoragePrivatePath;
            if (String.Equals((string)cbTemplateType.SelectedItem, nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_cbTemplateType_Public))
                nmProjInfo.iosoProjTemplateHelper.RegTemplateDir = nmProjInfo.nmProjInfoCls.Default.Project.StoragePublicPath;
            LoadTemplates();
        }

        #region nmProjectChart

        private void nmProjectChart_DoRemove(uint id)
        {
            mniTvNodeRemove_Click(null, null);
        }

        private void nmProjectChart_DoCalc(uint idModel)
        {
            modelLinks.Calculate(iosoModelLinksWithBtnsCtl.CalculateModes.SelectedModelOnly);
        }

        private void nmProjectChart_DoOpenFolder(uint id)
        {
            mniTvNodeOpenFolder_Click(null, null);
        }

        /// <summary>
        /// A Parameters element opens the In view, a Files element opens the Out view, and anything
        /// else keeps the current mode. A loop model, or a missing one, is shown as no model.
        /// Returns CalcModelEnabled.
        /// </summary>
        private bool nmProjectChart_ElemModelClick(object sender, object elem, uint id, object e)
        {
            bool old = _modelLinks_CurrentItemChanged_called;
            _modelLinks_CurrentItemChanged_called = true;
            try
            {
                SelectTreeViewNode(id);
            }
            catch (Exception)
            {
            }
            _modelLinks_CurrentItemChanged_called = old;

            nmModelInfo mi = m_ProjInfo.Models[id];
            if (mi == null || modelLinks.Model == null || mi != modelLinks.Model || mi.ID != modelLinks.Model.ID)
                modelLinksSetData(mi == null || mi.isLoop ? null : mi);

            nmProjectChart.ElemTypes elemType = nmProjectChart.ElemTypes.Undefined;
            if (e != null)
            {
                // A non-ElemTypes argument is logged and treated as Undefined.
                if (!(e is nmProjectChart.ElemTypes))
                    nmProjInfoCls.AddToLogAssertIf("nmProjSettingsAuto.nmProjectChart_ElemModelClick", true);
                else
                    elemType = (nmProjectChart.ElemTypes)e;
            }
            iosoModelDataTableCtl.Modes setMode = (nmProjectChart.ElemTypes.Parameters == elemType) ? iosoModelDataTableCtl.Modes.In : (
                (nmProjectChart.ElemTypes.Files == elemType) ? iosoModelDataTableCtl.Modes.Out : (
                    modelLinks.Mode
                    )
                );

            modelLinksSetData(setMode, mi);

            return modelLinks.CalcModelEnabled;
        }

        /// <summary>
        /// A modelID of 0 means no model.
        /// </summary>
        private void modelLinksSetData(iosoModelDataTableCtl.Modes mode, uint modelID)
        {
            modelLinks.SetData(mode, modelID != 0 ? m_ProjInfo.Models[modelID] : null, false);
        }

        private void modelLinksSetData(iosoModelDataTableCtl.Modes mode, nmModelInfo m)
        {
            modelLinksSetData(mode, m == null ? 0 : m.ID);
        }

        private void modelLinksSetData(uint modelID)
        {
            modelLinksSetData(modelLinks.Mode, modelID);
        }
        private void modelLinksSetData(nmModelInfo m)
        {
            modelLinksSetData(modelLinks.Mode, m);
        }

        /// <summary>
        /// The current model is reapplied to refresh the view. If modelLinks has no project, the
        /// view is cleared.
        /// </summary>
        private void modelLinksUpdate()
        {
            modelLinksSetData((modelLinks.ProjInfo != null) ? modelLinks.Model : null);
        }

        private void nmProjectChart_DoRepaint(Bitmap image)
        {
            // The old image is disposed before it is replaced. A clone is stored so the chart's
            // bitmap and the shown one stay independent.
            if (pictureBoxChart.Image != null)
                pictureBoxChart.Image.Dispose();
            pictureBoxChart.Image = null;
            pictureBoxChart.Image = (Bitmap)image.Clone();
        }

        private void nmProjectChart_DoOpenProperties(uint id)
        {
            ShowCurrentProjElemProps();
        }

        private void SaveImagesFromList(string namePrefix, ImageList imageList)
        {
            nmShared.iosoImages.SaveImagesFromList(namePrefix, imageList);
        }

        private void SaveImagesFromLists()
        {
            string prefix = "nmProjSettingsAuto_";
            try
            {
                SaveImagesFromList(prefix + nameof(imgListMain), imgListMain);
                SaveImagesFromList(prefix + nameof(imageListBig), imageListBig);
                SaveImagesFromList(prefix + nameof(imageList), imageList);
            }
            catch (Exception) { }
        }


        /// <summary>
        /// Switches to the data-exchange tab and refreshes each editor whose model type matches.
        /// The checks are independent ifs. required_format is passed only to the KOMPAS editor.
        /// </summary>
        public void UpdateModelFromProject(
            uint id, // id модели
            bool bFull, // обновить полностью (список файлов и их содержимое)
            bool bSuspendUpdateFileControll, // не обновлять контролы, показывающие содержимое файла и вкладку назначения файла (полезно при перегенерации проекта из файла)
            string project_name = "",
            nmProjInfo.geometry_formats required_format = 0)
        {
            if (m_ProjInfo == null)
                return;
            nmModelInfo m = m_ProjInfo.Models[id];
            tabMain.SelectedTab = tbpDataExchangeFile;
            if (m.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
            {
                KOMPASEditor.FillUIifNeed(m);
                KOMPASEditor.UpdateModelByFilePoject(bFull, bSuspendUpdateFileControll, project_name, required_format, true);
            }
            if (m.ModelTypeGuid == nmModelTypeGuides.flowVisionModel)
            {
                FVXMLParamsList.FillUIifNeed(m);
                FVXMLParamsList.UpdateModelByFilePoject(bFull, bSuspendUpdateFileControll, project_name);
            }
            if (m.ModelTypeGuid == nmModelTypeGuides.ConnectionAPIModel || nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(m.ModelTypeGuid))
            {
                ConnectionAPIEditor.FillUIifNeed(m);
                ConnectionAPIEditor.UpdateModelByFilePoject(bFull, bSuspendUpdateFileControll, project_name, 0, false);
            }
            if (m.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
            {
                ExcelEditor.FillUI(m);
                ExcelEditor.UpdateParams();
            }
            RaiseOnResetModelProject(m);
        }

        private void nmProjectChart_DoUpdateProject(uint id, bool bFull, string project_name)
        {
            UpdateModelFromProject(id, bFull, false, project_name, 0);
        }

        public void PlmTableDlgUpdate(bool onlyIfVisible = true)
        {
            PlmTableDlg.ActiveDialog.UpdateData(
                m_ProjInfo,
                nmMUI.nmMUISupportForm.nmProjSettings_PlmTableDlg_Text_PlmIoso,
                PlmTableModes.WholeProject,
                null,
                onlyIfVisible);
        }

        private bool nmProjectChart_ElemModelDblClick(object sender, object elem, uint id)
        {
            nmModelInfo m = m_ProjInfo.Models[id];
            Image img = nmNetPicPreview.GetPreviewImage(id);
            // If the model has no preview, an open preview dialog is closed instead of keeping
            // another model's picture.
            if (img == null && _dlgPreview != null && _dlgPreview.Visible)
            {
                _dlgPreview.Close();
                _dlgPreview = null;
            }
            if (img != null)
            {
                // A new dialog is created when none exists or when its handle is gone after
                // closing.
                if (_dlgPreview == null || !_dlgPreview.IsHandleCreated)
                    _dlgPreview = new nmPreviewDlg();
                _dlgPreview.PictureBox = img;
                _dlgPreview.Text = m.Name;
                if (!_dlgPreview.Visible)
                    _dlgPreview.Show(this);

                // The 400x400 dialog's bottom-right corner is aligned with the chart's. For
                // example, a chart ending at screen point (1200, 900) gives Left 800 and Top 500.
                Rectangle r = nmProjectChart.RectangleToScreen(nmProjectChart.ClientRectangle);
                _dlgPreview.Left = r.Right - 400;
                _dlgPreview.Top = r.Bottom - 400;
                _dlgPreview.Height = 400;
                _dlgPreview.Width = 400;
            }


            return true;
        }

        private void nmProjectChart_DoOpenSettings(uint id)
        {
            if (m_ProjInfo == null)
                return;
            nmModelInfo m = m_ProjInfo.Models[id];
            tabMain.SelectedTab = tbpDataExchangeFile;
        }
        #endregion nmProjectChart

        private void tsmTestWizard_Click(object sender, EventArgs e)
        {
            StartMaster();
        }
        /// <summary>
        /// Returns the first KOMPAS model, or null if there is none.
        /// </summary>
        nmModelInfo GetFirstCAD()
        {
            foreach (nmModelInfo m in m_ProjInfo.Models)
            {
                if (m.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel)
                    return m;
            }
            return null;
        }

 

        /// <summary>
        /// The wizard is refused when there is more than one model, or when the CAD model has no
        /// project path. With an existing CAD model, that model is reused.
        /// </summary>
        public void StartMaster()
        {
            nmModelInfo cad = GetFirstCAD();
            string existed_CAD_project = cad != null ? cad.GetModelProjectPath() : "";
            bool exists_cad_project_file = (cad != null && !String.IsNullOrEmpty(existed_CAD_project));
            
            if (m_ProjInfo.Models.Count > 1 || (cad != null && String.IsNullOrEmpty(existed_CAD_project)))
            {
                nmMessageBox.ShowWarning(this, "Проект уже содержит модели. Чтобы использовать Мастер, выберите пустой проект или создайте новый.", "Мастер недоступен для этого проекта");
            }
            else
            {
                // запрашиваем параметры источника/приемника
                Guid CAD_Type;
                Guid CAE_Type; 
                string CAE_ProjectPath;
                string CAD_ProjectPath;
                geometry_formats geometry_formatType;
                DescFile CAE_Input_file = null;

                using (dlgCADandFVWizard dlg = new dlgCADandFVWizard())
                {
                    if (exists_cad_project_file)
                    {
                        // The existing CAD project is fixed in the dialog as a KOMPAS Part3D
                        // geometry source.
                        dlg.SetFixedKompasCAD(existed_CAD_project, nmProjInfo.geometry_formats.kompas_Part3D);
                    }
                    if (DialogResult.Cancel == dlg.ShowDialog(this))
                        return;

                    CAD_Type = dlg.CAD_Type;
                    CAE_Type = dlg.CAE_Type;
                    CAE_ProjectPath = dlg.CAEProjectPath;
                    CAD_ProjectPath = dlg.CADProjectPath;
                    geometry_formatType = dlg.Geometry_format;
                    CAE_Input_file = dlg.CAE_InputFile;
                }
                if (CAE_Type == nmModelTypeGuides.flowVisionModel)
                {
                    // The FlowVision project is checked before anything in the project changes. If
                    // it is not ready, the method returns whether or not FlowVision is started, so
                    // the wizard has to be run again.
                    string msgErr = nmExternalSoftwareUtils.CheckFVProjectForIOSOReady(CAE_ProjectPath);
                    if (!String.IsNullOrEmpty(msgErr))
                    {
                        if (DialogResult.Yes == nmMessageBox.ShowQuestionYesNo(this,
                            msgErr + "\n\r\n\r" + "Запустить FlowVision для настройки проекта? ", "Проект FlowVision не настроен"))
                        {
                            string path = nmExternalSoftwareUtils.GetFVInstallPath();
                            if (String.IsNullOrEmpty(path))
                            {
                                nmMessageBox.ShowError(this, "Не найдено ПО FlowVision.", "Не установлено ПО FlowVision");
                                return;
                            }
                            else
                                Process.Start(path + "\\FvPPP.exe", "\"" + CAE_ProjectPath + "\"" + " -do-not-use-ioso-executable");
                        }
                        return;
                    }
                }

                // Controls are refreshed here and again in finally. The finally block also
                // reinitializes the tree and balances BeginUpdate on every early return.
                ProjInfoUpdateControls(true);
                try
                {
                    trvMain.BeginUpdate();

                    nmTvMainHelper.Init(trvMain);

                    // добавляем модели
                    nmModelInfo cae_model = null;
                    if (CAE_Type == nmModelTypeGuides.flowVisionModel)
                    {
                        //создаем модель исследования FlowVision
                        cae_model = addNewWizardModel();
                        cae_model.Name = nmMUI.nmMUISupport.csModelNewFlowVisionCaption;
                        cae_model.Description = nmMUI.nmMUISupport.cs_sFVDesc;
                        cae_model.ModelTypeGuid = nmModelTypeGuides.flowVisionModel;
                        UpdateMainTreeByDefault();
                        SelectTreeViewNode(cae_model.ID);
                        tabMain.SelectedTab = tbpDataExchangeFile;
                        FVXMLParamsList.UpdateModelByFilePoject(false, false, CAE_ProjectPath);
                    }
                    else
                    if (iosoCAPIModelLibrary.IsCAPIModel(CAE_Type))
                    {
                        //есть разные модели в файлах библиотеки - надо извлечь нужный файл
                        cae_model = AddCAPI_Model(CAE_Type, CAE_ProjectPath, 0, out nmProjInfo.nmDataFileInfo dfi);
                    }

                    // A CAE type that is neither FlowVision nor a CAPI model yields no model, and
                    // the wizard stops here.
                    if (cae_model == null)
                        return;

                    // добавляем CAD модель и настраиваем геометрию
                    nmDataFileInfo NewCADFile;
                    // An existing CAD model is updated in place and its geometry file is taken
                    // from it. Otherwise a new CAD model is created.
                    if (exists_cad_project_file)
                    {

                        SelectTreeViewNode(cad.ID);
                        tabMain.SelectedTab = tbpDataExchangeFile;
                        KOMPASEditor.UpdateModelByFilePoject(false, false, CAD_ProjectPath, geometry_formatType, false);


                        NewCADFile = KOMPASEditor.GetGeometryFile(geometry_formatType);
                    }
                    else
                        NewCADFile = AddNewCADModel(CAD_Type, CAD_ProjectPath, geometry_formatType);

                    if (NewCADFile == null)
                        return;

                    //настраиваем геометрию CAE модели
                    if (CAE_Type != nmModelTypeGuides.flowVisionModel && CAE_Input_file != null)
                    {
                        //нашли входной файл геометрии из модели
                        nmDataFileInfo cae_in_file = FindDataFile(cae_model.InFiles, CAE_Input_file.name);
                        // On this error the models already added stay in the project.
                        if (cae_in_file == null)
                            nmMessageBox.ShowError(this, "Не найден входной файл геометрии CAE модели. Настройте правильно CAE  модель.", "Ошибка настройки проекта интеграции");
                        else
                        {
                            // устанавливаем назначение
                            cae_in_file.nmdfiTransferFile = NewCADFile;
                            cae_in_file.nmdfiTransferFile.bCopyFullFile = true;
                        }
                    }
                    else
                    {
                        // входного файла геометрии из модели нет - создаём в папке CAE модели 
                        nmDataFileInfo geom_InFile = new nmDataFileInfo();
                        // The new input file gets the CAE model's folder and the CAD file's name.
                        // For example, cae\model.xml with geom\part.stp gives cae\part.stp.
                        geom_InFile.LocalPath = Path.Combine(Path.GetDirectoryName(cae_model.LocalPath), Path.GetFileName(NewCADFile.LocalPath));
                        geom_InFile.Encoding = NewCADFile.Encoding;
                        geom_InFile.nmdfiTransferFile = NewCADFile;
                        geom_InFile.nmdfiTransferFile.bCopyFullFile = true;
                        DataFileAdd(nmTvMainHelper.FindModel(m_ProjInfo, trvMain, cae_model.ID), geom_InFile,
                            nmFileType.In, NewCADFile.Name,
                            NewCADFile.FileFormat, NewCADFile.bAllowZeroFileLen, true, true);
                    }
                    // Autosave is reached only when every step succeeded; early returns skip it.
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
                finally
                {
                    ProjInfoUpdateControls(true);
                    nmTvMainHelper.Init(trvMain);
                    UpdateMainTreeByDefault();
                    trvMain.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Returns the first file whose name matches, ignoring the folder. The comparison is
        /// case-insensitive through ToLower.
        /// </summary>
        static nmDataFileInfo FindDataFile(nmDataFileInfoCln files, string sFileName)
        {
            foreach (nmDataFileInfo file in files)
            {
                if (Path.GetFileName(file.LocalPath).ToLower() == sFileName.ToLower())
                    return file;
            }
            return null;
        }

#endif
    }
}
