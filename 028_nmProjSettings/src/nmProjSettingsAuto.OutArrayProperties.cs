using nmMUI;
using nmOptimizerLib;
using nmProjInfo;
using nmProjSettings.plugins.PYTHON;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmProjSettings.PropertyGrid;
using nmProjSettings.Transfer;
using nmProjSettings.XMLTreeEditorImpl;
#endif
using nmShared;
using nmTaskSetting;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmTaskSpace;
#endif
using nmTextView;
using nmTextView.DescrFileHandler;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmUITools;
#endif
using nmWinControls;
using Renci.SshNet.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, IDetailControl
    {
        #region Array with OUT param members processing

        /// <summary>
        /// Edits an output array node and the statistic parameters derived from it: standard
        /// deviation, average, min and max. After each rolled-back attempt the dialog opens again.
        /// Cancel leaves without the final refresh or autosave. Exceptions are logged and shown
        /// here, not rethrown.
        /// </summary>
        protected void FileOutArrayProperties(System.Windows.Forms.TreeNode ndArr)
        {
            try
            {
                if (!CheckBeforeChangeProjSettings(false)) return;
                #region Get all necessary info about array with OUT param members
                nmArrayInfo NMArrInfo = nmTvMainHelper.ToArrayInfo(m_ProjInfo, ndArr);
                if (NMArrInfo == null)
                {
                    SharedLog.AddToLogAssert(string.Format("nmProjSettingsAuto.FileOutArrayProperties. Выбран не тот узел дерева: '{0}'", trvMain.SelectedNode));
                    return;
                }

                //File Data
                nmDataFileInfo NMFileDataInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, trvMain.SelectedNode.Parent);
                // The file comes from the parent of the selected node, not from ndArr's parent.
                if(NMFileDataInfo == null)
                {
                    SharedLog.AddToLogAssert(string.Format("nmProjSettingsAuto.FileOutArrayProperties. Предком узла массива должен быть файл данных, а не этот узел: '{0}'", trvMain.SelectedNode.Parent));
                    return;
                }

                #region Analyze array structure by file text

                // Item1 of the result is used as the column count and Item2 as the list of rows
                // found. The scan starts at the line of the array's starting reference point.
                var AAAR = NMArrInfo.AnalyzeArray(dfFileText.Lines, nmRichEditHelper.GetLineIndexFromRefPoint(dfFileText, NMFileDataInfo, NMArrInfo.StartingRefPointID));

                #endregion Analyze array structure by file text

                #region Default delimiter setup if it's not defined

                // Null, empty and a single '\0' all count as unset. Any of them gets the default
                // delimiters: space, tab, semicolon, double quote, single quote and pipe.
                if (NMArrInfo.ColDelimiters == null || NMArrInfo.ColDelimiters.Length == 0 || (1 == NMArrInfo.ColDelimiters.Length && NMArrInfo.ColDelimiters[0] == '\0'))//если не задано, то записываем дефолтное
                {
                    NMArrInfo.ColDelimiters = " \t;\"'|".ToCharArray();
                }

                #endregion Default delimiter setup if it's not defined

                #endregion //Get all necessary info about array with OUT param members

                #region rows and cols

                // Each flag is true when the array stores no size of its own; the size found in
                // the file text is then used. Example: FixedRows = 0 with 12 analysed rows gives
                // iD = 12, while FixedRows = 5 gives iD = 5 whatever the text holds.
                bool FixedRows = NMArrInfo.FixedRows <= 0;
                bool FixedCols = NMArrInfo.Columns.Count == 0;
                int iD = FixedRows ? AAAR.Item2.Count : NMArrInfo.FixedRows;
                int iR = FixedCols ? AAAR.Item1 : NMArrInfo.Columns.Count;
                #endregion rows and cols

                // bRes true means the last attempt was rolled back, so the dialog is shown again
                // with the restored values.
                bool bRes = true;
                while (bRes)
                {
                    // Snapshots are taken on every pass, before the dialog edits anything. A
                    // rollback therefore returns to the state this pass started from.
                    nmArrayInfo NMArrInfoOld = NMArrInfo.CreateCopy();
                    nmDataFileInfo NMFileDataInfoOld = NMFileDataInfo.CreateCopy();
                    nmProjInfoCls.ProjectComparisonResult projectComparisonResultUnused;

                    using (dlgOutParamArrayNew frmArr = new dlgOutParamArrayNew(dfFileText, m_ProjInfo, NMFileDataInfo, NMArrInfo, iD, iR, FixedRows, FixedCols))
                    {
                        frmArr.SelectArray(false);
                        frmArr.ShowDialog(this);
                        if (DialogResult.OK != frmArr.DialogResult)
                        {
                            frmArr.SelectArray(false);
                            return;
                        }

                        // Each statistic field holds its parameter ID, with 0 meaning none. An
                        // unchecked statistic loses its parameter here, and its field is reset to
                        // 0.
                        void funcArrParamRemove(ref uint uiRef, bool bChecked)
                        {
                            if (uiRef != 0 && !bChecked)
                            {
                                NMFileDataInfo.Params.Remove(uiRef);
                                uiRef = 0;
                            }
                        }
                        // Removals run before the insert position is computed, so IndexOf below
                        // works on the list without them.
                        funcArrParamRemove(ref NMArrInfo.StandardDeviationChecked, frmArr.ArrayStandardDeviationChecked);
                        funcArrParamRemove(ref NMArrInfo.AverageChecked, frmArr.ArrayAverageChecked);
                        funcArrParamRemove(ref NMArrInfo.MinChecked, frmArr.ArrayMinChecked);
                        funcArrParamRemove(ref NMArrInfo.MaxChecked, frmArr.ArrayMaxChecked);

                        // Walk back past adjacent array nodes to the nearest other sibling, whose
                        // Tag must be a uint parameter ID. New statistics are inserted from that
                        // parameter's index onward, or from 0 when there is no such sibling.
                        TreeNode tnPrev = ndArr.PrevNode;
                        while (nmTvMainHelper.IsArrayOut(tnPrev)) tnPrev = tnPrev.PrevNode;
                        int iParamIndex = (tnPrev == null) ? 0 : NMFileDataInfo.Params.IndexOf((uint)tnPrev.Tag);

                        // Statistics are handled in a fixed order: standard deviation, average,
                        // min, max. Each call takes the running insert index and returns the one
                        // for the next statistic.
                        if (NMArrInfo.StandardDeviationChecked != 0 && !frmArr.ArrayStandardDeviationChecked)
                            iParamIndex++;
                        else
                            iParamIndex = AddArrParamIfChecked(frmArr.ArrayStandardDeviationChecked, frmArr, ndArr.Parent, NMFileDataInfo, NMArrInfo,
                                nmMUI.nmMUISupport.dlgOutParamArrayNew_StandardDeviationName, nmMUI.nmMUISupport.dlgOutParamArrayNew_StandardDeviationDesc,
                                frmArr.ArrayStandardDeviation, ref NMArrInfo.StandardDeviationChecked, iParamIndex);

                        if (NMArrInfo.AverageChecked != 0 && !frmArr.ArrayAverageChecked)
                            iParamIndex++;
                        else
                            iParamIndex = AddArrParamIfChecked(frmArr.ArrayAverageChecked, frmArr, ndArr.Parent, NMFileDataInfo, NMArrInfo,
                                nmMUI.nmMUISupport.dlgOutParamArrayNew_AverageName, nmMUI.nmMUISupport.dlgOutParamArrayNew_AverageDesc,
                                frmArr.ArrayAverage, ref NMArrInfo.AverageChecked, iParamIndex);

                        if (NMArrInfo.MinChecked != 0 && !frmArr.ArrayMinChecked)
                            iParamIndex++;
                        else
                            iParamIndex = AddArrParamIfChecked(frmArr.ArrayMinChecked, frmArr, ndArr.Parent, NMFileDataInfo, NMArrInfo,
                                nmMUI.nmMUISupport.dlgOutParamArrayNew_MinName, nmMUI.nmMUISupport.dlgOutParamArrayNew_MinDesc,
                                frmArr.ArrayMin, ref NMArrInfo.MinChecked, iParamIndex);

                        if (NMArrInfo.MaxChecked != 0 && !frmArr.ArrayMaxChecked)
                            iParamIndex++;
                        else
                            iParamIndex = AddArrParamIfChecked(frmArr.ArrayMaxChecked, frmArr, ndArr.Parent, NMFileDataInfo, NMArrInfo,
                                nmMUI.nmMUISupport.dlgOutParamArrayNew_MaxName, nmMUI.nmMUISupport.dlgOutParamArrayNew_MaxDesc,
                                frmArr.ArrayMax, ref NMArrInfo.MaxChecked, iParamIndex);
                    }

                    // A false result means the user cancelled an incompatible structure change.
                    // bRes then becomes true and triggers the rollback below.
                    bRes = !CheckProjectChangesForExistingProtocols(nmProjInfoCls.ActiveProjectOld, out projectComparisonResultUnused);

                    // The comparison can report no difference while an existing standard deviation
                    // has switched its full-sample setting. That still changes how a model
                    // parameter is calculated, so results computed the old way are offered for
                    // deletion.
                    if (!bRes
                        && (projectComparisonResultUnused == null || projectComparisonResultUnused.Difference == nmProjInfoCls.ProjectComparisonResult.Differences.Empty)
                        && NMArrInfo.StandardDeviationChecked != 0
                        && NMArrInfo.StandardDeviationFullSample != NMArrInfoOld.StandardDeviationFullSample
                        && m_ProjInfo.AnyProtocolsExists())
                    {
                        // Yes clears the protocols and No keeps them. Cancel or closing the box
                        // rolls the change back and reopens the dialog.
                        switch (nmWinControls.nmMessageBox.ShowWarning(this, "Был изменен способ расчета среднеквадратического отклонения.\r\nЭто один из параметров мат.модели, и теперь он будет рассчитываться по-новому. Возможно, корректнее было бы удалить результаты расчетов.\r\n\"Да\" - удалить результаты;\r\n\"Нет\" - не удалять результаты.", "Проверка протоколов", MessageBoxButtons.YesNoCancel))
                        {
                            case DialogResult.No:
                                break;
                            case DialogResult.Yes:
                                m_ProjInfo.ClearProtocols();
                                break;
                            default:
                                bRes = true;
                                break;
                        }


                    }

                    // File and array are both restored from this pass's snapshots, including
                    // parameters added or removed above. The tree is refreshed before the dialog
                    // reopens.
                    if (bRes)
                    {
                        //если что-то пошло не так - откатываем изменения
                        NMFileDataInfoOld.CopyTo(NMFileDataInfo);
                        NMArrInfoOld.CopyTo(NMArrInfo);
                        UpdateTree(this.trvMain, true, NMArrInfo.ID);
                    }
                }

                // Runs once after the loop, when the parameter list is final.
                m_ProjInfo.SynchFileParamStringID();//надо

                UpdateTree(this.trvMain, true, NMArrInfo.ID);
                ProjInfoUpdateControls(true);

                nmProjInfoCls.DoAutosaveIfNeed();
            }
            catch (Exception ex)
            {
                nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniFtAddArray_Click", ex, true);
                nmWinControls.nmMessageBox.ShowError(ex.Message);
            }
        }


        #endregion //Array with OUT param members processing

        /// <summary>
        /// Check project changes for compatibility with existing protocols
        /// </summary>
        /// <param name="projInfoOld"></param>
        /// <param name="projInfoNew"></param>
        /// <param name="result"></param>
        /// <returns>if false - incompatible changes were cancelled, protocols kept</returns>
        static bool CheckProjectChangesForExistingProtocols(nmProjInfoCls projInfoOld, nmProjInfoCls projInfoNew, out nmProjInfoCls.ProjectComparisonResult result)
        {
            // result stays null when either project is null, and the change is then accepted
            // without any check.
            result = null;
            if (projInfoOld != null && projInfoNew != null)
            {
                result = projInfoNew.HasProjectChanged(projInfoOld);
                if (result.Difference != nmProjInfoCls.ProjectComparisonResult.Differences.Empty)
                {
                    // Only creating or deleting model or syn parameters counts as incompatible;
                    // other differences are accepted silently. The question is asked only when
                    // protocols exist.
                    if (result.ModelParams.Created.Count > 0 || result.ModelParams.Deleted.Count > 0 ||
                        result.SynParams.Created.Count > 0 || result.SynParams.Deleted.Count > 0)
                    {
                        if (projInfoNew.AnyProtocolsExists())
                        {
                            // OK clears the protocols and accepts the change. Cancel returns
                            // false; nothing is reverted here, so the caller has to undo the
                            // change itself.
                            if (DialogResult.OK == nmWinControls.nmMessageBox.ShowWarning("Сделанное изменение структуры проекта недопустимо для существующих протоколов.\r\nУдалить протоколы (OK) или отменить изменения (Отмена)?", "Критическое изменение структуры проекта", MessageBoxButtons.OKCancel))
                            {
                                projInfoNew.ClearProtocols();
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the given old project with this panel's current m_ProjInfo.
        /// </summary>
        bool CheckProjectChangesForExistingProtocols(nmProjInfoCls projInfoOld, out nmProjInfoCls.ProjectComparisonResult result)
        {
            return CheckProjectChangesForExistingProtocols(projInfoOld, m_ProjInfo, out result);
        }

        private void UpdateMainTreeByDefault()
        {
            nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true);
        }

#if false // repeat of nmProjSettingsAuto.FileParamAdd.cs, nmProjSettingsAuto.FileParamRemove.cs
        /// <summary>
        /// Refreshes charts and model links after a settings change. Both charts receive m_ProjInfo
        /// by ref, so either may replace it; modelLinksUpdate and ProjInfoChangedInternal run after
        /// them.
        /// </summary>
        private void ProjInfoUpdateControls(bool projInfoChangedInternal = true)
        {
            nmProjectChart.ProjInfoUpdate(ref m_ProjInfo);
            nmProjectChartAlgorithm.ProjInfoUpdate(ref m_ProjInfo);
            modelLinksUpdate();

            if (projInfoChangedInternal)
                ProjInfoChangedInternal();
        }

        /// <summary>
        /// Adds a text parameter under ndParent, a data file node whose parent is the model node. A
        /// null nmfParamInfo is replaced by a default one. Exceptions are logged and rethrown
        /// wrapped, keeping the message.
        /// </summary>
        protected void FileTextParamAdd(System.Windows.Forms.TreeNode ndParent, nmFileParamInfo nmfParamInfo)
        {
            try
            {
                if (nmfParamInfo == null)
                {
                    nmfParamInfo = FileParamInfoDefault();
                }
                //Show param dialog
                using (dlgTextParamNew frmArr = new dlgTextParamNew(m_ProjInfo))
                {
                    #region Dlg prepare
                    nmDataFileInfo NMFileDataInfo = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);
                    frmArr.ParamRefPointsUpdate(NMFileDataInfo.RefPoints);                    
                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(this.m_ProjInfo, ndParent.Parent),
                                                        NMFileDataInfo, (nmFileParamInfo)nmfParamInfo, ImageListMain, dfFileText);

                    dlgTextParamPropsFromInfo(((nmFileParamInfo)nmfParamInfo).Type, (nmFileParamInfo)nmfParamInfo, frmArr);
                    // Set after dlgTextParamPropsFromInfo so that -1 overrides whatever that call
                    // set.
                    frmArr.ParamRefPointArrIndex = -1;
                    #endregion

                    if (DialogResult.OK != frmArr.ShowDialog(this)) return;

                    int nImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(frmArr.ParamID, frmArr.ParamType, frmArr.ParamTypeFormat);
                    ((nmFileParamInfo)nmfParamInfo).Name = frmArr.ParamName;
                    ((nmFileParamInfo)nmfParamInfo).Description = frmArr.ParamDesc;
                    ((nmFileParamInfo)nmfParamInfo).ID = frmArr.ParamID;

                    //нода и проверка на дубликат по имени
                    string sNewText = m_ProjInfo.ParamGetName((nmFileParamInfo)nmfParamInfo);
                    // A null result means a sibling already has this name. On OK a node is added
                    // anyway through TvNodeAddChild. Its text may differ from sNewText, so it is
                    // written back to the dialog, and the name stored from the dialog then matches
                    // the node.
                    TreeNode ndParam = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, sNewText,
                        nmProjInfoElemType.OutParam, nImageIndex, 0, -1);
                    if (ndParam == null)
                    {
                        DialogResult dlgUnique = nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddАlreadyExist, sNewText), nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                        if (DialogResult.Cancel == dlgUnique) return;

                        ndParam = TvNodeAddChild(m_ProjInfo, this.trvMain, ndParent, sNewText,
                            nmProjInfoElemType.OutParam, nImageIndex, 0, -1);
                        frmArr.ParamName = ndParam.Text;
                        dlgUnique = nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddIsAdded, ndParam.Text), nmMUI.nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    // The parameter is added to the file before its properties are written from
                    // the dialog.
                    m_ProjInfo.AddFileParam(NMFileDataInfo, (nmFileParamInfo)nmfParamInfo, -1);

                    dlgTextParamPropsToInfo(ndParam.Parent, frmArr.ParamType, frmArr, (nmFileParamInfo)nmfParamInfo);

                    // Tag is set after dlgTextParamPropsToInfo, so it carries the ID as that call
                    // leaves it. Other code reads Tag as the parameter ID.
                    ndParam.Tag = ((nmFileParamInfo)nmfParamInfo).ID;
                    this.trvMain.SelectedNode = ndParam;

                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileTextParamAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the property dialog for a parameter of an XML data file. nd is the parameter node,
        /// its parent the file node and its grandparent the model node. Out parameters go to
        /// FileXMLOutParamProperties. Remaining parameters of Object format are left untouched.
        /// </summary>
        protected void FileParamPropertiesXML(System.Windows.Forms.TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false)) return;
            try
            {
                nmModelInfo NMModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                nmDataFileInfo NMFileInfo;
                // The file is found by the parent node's text, among the input files when that
                // node is an input file and otherwise among the output files.
                if (nmTvMainHelper.IsFileDatIn(nd.Parent)) NMFileInfo = NMModelInfo.InFiles.GetItem(nd.Parent.Text);
                else NMFileInfo = NMModelInfo.OutFiles.GetItem(nd.Parent.Text);

                nmFileParamInfo NMFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
                if (NMFileParamInfo == null) return;
                if (nmFileParamType.Out == NMFileParamInfo.Type)
                {
                    FileXMLOutParamProperties(nd);
                    return;
                }
                if (nmFileParamFormatType.Object == NMFileParamInfo.Format.FormatType)
                {
                    return;
                }

                using (dlgParamXML frmArr = new dlgParamXML(m_ProjInfo))
                {
                    frmArr.CheckBeforeChangeProjSettings += dlg_CheckBeforeChangeProjSettings;

                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent),
                                                               NMFileInfo, NMFileParamInfo, ImageListMain, this.XMLTreeEditor);
                    dlgParamPropsFromInfo(NMFileParamInfo.Type, NMFileParamInfo, frmArr);
                    frmArr.ReInitDialogControls();

                    bool bIsOk = true;
                    if (DialogResult.OK != frmArr.ShowDialog(this)) bIsOk = false;
                    if (!bIsOk)
                    {                        
                        return;
                    }

                    dlgParamPropsToInfo(nd.Parent, frmArr.ParamType, frmArr, NMFileParamInfo);

                    UpdateTree(trvMain, true, 0);

                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamPropertiesXML", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Opens the property dialog for a parameter of a text data file. Out parameters go to
        /// FileOutParamProperties and Object-format parameters to FileTextParamProperties; neither
        /// of those runs a permission check of its own. The lookups before the try block are
        /// outside the exception logging.
        /// </summary>
        protected void FileParamProperties(System.Windows.Forms.TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false)) return;
            nmModelInfo NMModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfo NMFileInfo;
            if (nmTvMainHelper.IsFileDatIn(nd.Parent)) NMFileInfo = NMModelInfo.InFiles.GetItem(nd.Parent.Text);
            else NMFileInfo = NMModelInfo.OutFiles.GetItem(nd.Parent.Text);

            nmFileParamInfo NMFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
            if (NMFileParamInfo == null) return;
            if (nmFileParamType.Out == NMFileParamInfo.Type)
            {
                FileOutParamProperties(nd);
                return;
            }
            if (nmFileParamFormatType.Object == NMFileParamInfo.Format.FormatType)
            {
                FileTextParamProperties(nd);
                return;
            }

            try
            {
                using (dlgParamNew frmArr = new dlgParamNew(m_ProjInfo, PasswordProtected, false, false))
                {
                    frmArr.SuspendUpdateLenAndPrecs = true;

                    frmArr.CheckBeforeChangeProjSettings += dlg_CheckBeforeChangeProjSettings;

                    frmArr.ParamRefPointsUpdate(NMFileInfo.RefPoints);
                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent),
                                                               NMFileInfo, NMFileParamInfo, ImageListMain, dfFileText);
                    // Set both before and after dlgParamPropsFromInfo, so the dialog ends up with
                    // this index whatever that call does to it.
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    dlgParamPropsFromInfo(NMFileParamInfo.Type, NMFileParamInfo, frmArr);
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    frmArr.ReInitDialogControls();

                    bool bIsOk = true;
                    if (DialogResult.OK != frmArr.ShowDialog(this)) bIsOk = false;
                    if (!bIsOk)
                    {
                        return;
                    }

                    dlgParamPropsToInfo(nd.Parent, frmArr.ParamType, frmArr, NMFileParamInfo);

                    UpdateTree(trvMain, true, 0);

                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamProperties", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Property dialog for FVXML parameters. In parameters of Object format are skipped. After
        /// saving, the editor of a Python model is refreshed as well.
        /// </summary>
        protected void FileParamPropertiesFVXML(System.Windows.Forms.TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false)) return;
            nmModelInfo NMModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfo NMFileInfo;
            if (nmTvMainHelper.IsFileDatIn(nd.Parent)) NMFileInfo = NMModelInfo.InFiles.GetItem(nd.Parent.Text);
            else NMFileInfo = NMModelInfo.OutFiles.GetItem(nd.Parent.Text);

            nmFileParamInfo NMFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
            if (NMFileParamInfo == null) return;
            if (nmFileParamType.In == NMFileParamInfo.Type && nmFileParamFormatType.Object == NMFileParamInfo.Format.FormatType) return;

            try
            {
                using (dlgParamNewSimple frmArr = new dlgParamNewSimple(m_ProjInfo, PasswordProtected))
                {
                    frmArr.IsPropDlg = true;
                    frmArr.CheckBeforeChangeProjSettings += dlg_CheckBeforeChangeProjSettings;

                    frmArr.ParamRefPointsUpdate(NMFileInfo.RefPoints);
                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent),
                                                               NMFileInfo, NMFileParamInfo, ImageListMain, dfFileText, false);
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    dlgParamPropsFromInfoFVXML(NMFileParamInfo.Type, NMFileParamInfo, frmArr);
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    frmArr.InitValue = NMFileParamInfo.defaultValue;
                    frmArr.ReInitDialogControls();

                    bool bIsOk = true;
                    if (DialogResult.OK != frmArr.ShowDialog(this)) bIsOk = false;
                    if (!bIsOk)
                    {
                        return;
                    }
                    dlgParamPropsToInfoFVXML(nd.Parent, frmArr.ParamType, frmArr, NMFileParamInfo);

                    UpdateTree(trvMain, true, 0);
                    if (NMModelInfo.isPython)
                    {
                        PythonEditor.UpdateUI();
                    }

                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamPropertiesFVXML", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Called by FileParamPropertiesXML after its permission and null checks; neither check is
        /// repeated here.
        /// </summary>
        protected void FileXMLOutParamProperties(System.Windows.Forms.TreeNode nd)
        {
            nmModelInfo NMModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfo NMFileInfo;
            if (nmTvMainHelper.IsFileDatIn(nd.Parent)) NMFileInfo = NMModelInfo.InFiles.GetItem(nd.Parent.Text);
            else NMFileInfo = NMModelInfo.OutFiles.GetItem(nd.Parent.Text);

            nmFileParamInfo NMFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

            try
            {
                using (dlgOutParamXML frmArr = new dlgOutParamXML(m_ProjInfo))
                {
                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent),
                                                               NMFileInfo, NMFileParamInfo, ImageListMain, this.XMLTreeEditor);
                    dlgOutXMLParamPropsFromInfo(NMFileParamInfo.Type, NMFileParamInfo, frmArr);

                    bool bIsOk = true;
                    if (DialogResult.OK != frmArr.ShowDialog(this)) bIsOk = false;
                    if (!bIsOk)
                    {
                        return;
                    }

                    dlgOutXMLParamPropsToInfo(nd.Parent, frmArr.ParamType, frmArr, NMFileParamInfo);

                    UpdateTree(trvMain, true, 0);
                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileXMLOutParamProperties", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the string ID of the transfer source behind fpi, not the ID of fpi itself.
        /// </summary>
        private string GetStringId(nmFileParamInfo fpi)
        {
            object obj = m_ProjInfo.getTransferBaseSource(fpi);
            return m_ProjInfo.GetStringID(obj);
        }

        /// <summary>
        /// Called by FileParamProperties after its permission and null checks; neither check is
        /// repeated here.
        /// </summary>
        protected void FileOutParamProperties(System.Windows.Forms.TreeNode nd)
        {
            nmModelInfo NMModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfo NMFileInfo;
            if (nmTvMainHelper.IsFileDatIn(nd.Parent)) NMFileInfo = NMModelInfo.InFiles.GetItem(nd.Parent.Text);
            else NMFileInfo = NMModelInfo.OutFiles.GetItem(nd.Parent.Text);

            nmFileParamInfo NMFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

            try
            {
                using (dlgOutParamNew frmArr = new dlgOutParamNew(m_ProjInfo, PasswordProtected, false))
                {
                    frmArr.ParamRefPointsUpdate(NMFileInfo.RefPoints);
                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent),
                                                               NMFileInfo, NMFileParamInfo, ImageListMain, dfFileText);
                    #region dlgOutParamPropsFromInfo replaced
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    dlgOutParamPropsFromInfo(NMFileInfo, NMFileParamInfo.Type, NMFileParamInfo, frmArr, false);
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    #endregion

                    bool bIsOk = true;
                    if (DialogResult.OK != frmArr.ShowDialog(this)) bIsOk = false;
                    if (!bIsOk)
                    {
                        return;
                    }

                    dlgOutParamPropsToInfo(nd.Parent, frmArr.ParamType, frmArr, NMFileParamInfo);

                    UpdateTree(trvMain, true, 0);
                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileOutParamProperties", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Called by FileParamProperties after its permission and null checks; neither check is
        /// repeated here.
        /// </summary>
        protected void FileTextParamProperties(System.Windows.Forms.TreeNode nd)
        {
            nmModelInfo NMModelInfo = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfo NMFileInfo;
            if (nmTvMainHelper.IsFileDatIn(nd.Parent)) NMFileInfo = NMModelInfo.InFiles.GetItem(nd.Parent.Text);
            else NMFileInfo = NMModelInfo.OutFiles.GetItem(nd.Parent.Text);


            nmFileParamInfo NMFileParamInfo = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
            try
            {
                using (dlgTextParamNew frmArr = new dlgTextParamNew(m_ProjInfo, PasswordProtected))
                {
                    frmArr.ParamRefPointsUpdate(NMFileInfo.RefPoints);
                    frmArr.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent),
                                                               NMFileInfo, NMFileParamInfo, ImageListMain, dfFileText);
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);
                    dlgTextParamPropsFromInfo(NMFileParamInfo.Type, NMFileParamInfo, frmArr);
                    frmArr.ParamRefPointArrIndex = NMFileInfo.RefPoints.IndexOf(NMFileParamInfo.RefPointID);

                    bool bIsOk = true;
                    if (DialogResult.OK != frmArr.ShowDialog(this)) bIsOk = false;
                    if (!bIsOk)
                    {
                        return;
                    }

                    dlgTextParamPropsToInfo(nd.Parent, frmArr.ParamType, frmArr, NMFileParamInfo);

                    UpdateTree(trvMain, true, 0);
                    ProjInfoUpdateControls(true);
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileTextParamProperties", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Decides whether a parameter may be removed, and returns false at the first refusal. The
        /// steps run in order: formulas using it, transfers fed by it, the permission check, then
        /// the user's confirmation unless bSuspendWarningMsg is set. The parameter itself is not
        /// removed here.
        /// </summary>
        protected bool TestFileParam4Remove(nmFileParamInfo nmfpi, bool bSuspendWarningMsg = false)
        {
            #region DELETE ALL FORMULAS WITH PARAM
            // The table holds a single entry: the parameter ID mapped to the formulas that
            // reference it.
            Hashtable formulas_with_param_and_id = new Hashtable();
            formulas_with_param_and_id.Add(nmfpi.ID, nmFrmlHelper.FindParamInFormulas(m_ProjInfo, nmfpi));
            if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, m_ProjInfo, formulas_with_param_and_id))
                return false;

            #endregion

            // A parameter that still feeds a transfer destination cannot be removed; the user is
            // only told why.
            if (m_ProjInfo.TransferDestinationExistsForSource(nmfpi.ID))
            {
                nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamRemoveTransferParamExist, m_ProjInfo.ParamGetName(nmfpi)), nmMUI.nmMUISupport.nmProjSettingsAutoFileParamRemoveCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (!CheckBeforeChangeProjSettings(true))
                return false;

            if (!bSuspendWarningMsg)
                if (DialogResult.OK != nmWinControls.nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoFileParamRemoveConfirm, m_ProjInfo.ParamGetName(nmfpi)), nmMUI.nmMUISupport.nmProjSettingsAutoFileParamRemoveCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                return false;

            return true;
        }
#endif
    }
}
