/*
 * Removes data files from a model and adds or edits the parameters of a data file through modal
 * dialogs, keeping the project info in m_ProjInfo and the main tree view trvMain in step. The add
 * and edit paths share one shape: pass the CheckBeforeChangeProjSettings gate, pick a dialog by
 * the parameter's Type and Format.FormatType, load the dialog from the parameter info, and show
 * it. After OK they copy the dialog values back and either add a tree node and register the
 * parameter with m_ProjInfo.AddFileParam, or refresh the tree for an edited one.
 * ProjInfoUpdateControls then pushes the changed project info to both charts and the model links.
 * Failures inside the try blocks are logged and rethrown wrapped, and the finally blocks request
 * an autosave whether or not the user confirmed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Markup;
using nmMUI;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmTextView;
using nmWinControls;
using static nmMUI.nmMUISupport;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Returns true only when the file is removed from its model and from the tree. Any refusal
        /// returns false before anything changes: declining the formula warning, failing the
        /// settings gate, a transfer link that uses the file, or cancelling the confirmation. The
        /// checks run in that order, so the formula prompt is seen even when a transfer link would
        /// later block the removal.
        /// </summary>
        protected bool DataFileRemove(TreeNode nd, bool bSuspendWarningMsg = false, bool projInfoUpdate = true, bool bDoSelectNode = true)
        {
            // The model owning the file is found from the parent tree node, and the file info from
            // the node itself.
            nmModelInfo ndModelParent = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent);
            nmDataFileInfo nmfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);

            // Collects the parameters of this file that formulas still reference, so the user can
            // be warned before they disappear.
            System.Collections.Hashtable lffp = nmFrmlHelper.FindParamsInFormulas(m_ProjInfo, nmfi);

            if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, m_ProjInfo, lffp))
            {
                return false;
            }

            if (!CheckBeforeChangeProjSettings(true))
            {
                return false;
            }

            // A file whose ID is referenced by a transfer file cannot be removed; the user gets an
            // error and nothing changes.
            if (m_ProjInfo.IdTransferFileExistsRef(nmfi.ID))
            {
                nmMessageBox.Show(this, string.Format(cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveDataFileBecauseTransferLinkExists_Message, nmfi.Name), cs_nmProjSettings_nmProjSettingsAuto_RemoveDataFile_Caption ,MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
           
            // The file is also blocked while any of its parameters takes part in a transfer link.
            if (m_ProjInfo.CheckDataFileInfoForTransferParamExists(nmfi))
            {
                nmMessageBox.Show(this, string.Format(cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveDataFileBecauseTransferLinkExists_Message2, nmfi.Name), cs_nmProjSettings_nmProjSettingsAuto_RemoveDataFile_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // With bSuspendWarningMsg set, the OK/Cancel question is skipped and removal goes
            // ahead at once.
            if (!bSuspendWarningMsg)
                if (DialogResult.OK != nmMessageBox.Show(this, string.Format(nmProjSettingsAutoDataFileRemoveText, nmfi.Name, nmfi.LocalPath), nmProjSettingsAutoDataFileRemoveCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    return false;
            try
            {
                // Input files and transfer files are both kept in the model's InFiles list, while
                // output files are kept in OutFiles.
                if (nmTvMainHelper.IsFileDatIn(nd) || nmTvMainHelper.IsTransferFile(nd))
                {
                    ndModelParent.InFiles.RemoveAt(ndModelParent.InFiles.IndexOf(nmfi));
                }
                else
                    if (nmTvMainHelper.IsFileDatOut(nd))
                {
                    ndModelParent.OutFiles.RemoveAt(ndModelParent.OutFiles.IndexOf(nmfi));
                }

            }
            catch (Exception ex)
            {
                // The failure is logged, then rethrown as a new Exception with the same message
                // and the original as its inner exception.
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.DataFileRemove", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure, so an autosave is requested even when removal
                // threw.
                nmProjInfoCls.DoAutosaveIfNeed();
            }

            // The tree node is removed only after the model lists changed, so the tree never loses
            // a node whose file is still in the model; bDoSelectNode is passed on to control the
            // selection afterwards.
            TvNodeRemove(trvMain, nd, bDoSelectNode);

            // Passing projInfoUpdate as false lets a caller remove several files and refresh the
            // charts and links once at the end.
            if(projInfoUpdate)
                ProjInfoUpdateControls();

            return true;
        }

        /// <summary>
        /// Resets every field this method touches to the default for a new parameter: input type,
        /// position by character, general format with no leading plus, right justified, zero length
        /// and precision, trimmed field, manual link, default separator and zeroed references,
        /// line, field and column. Each call draws a fresh ID from m_ProjInfo.IdNew, so resetting
        /// an existing parameter also changes its ID.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.fparamPosByChar;
            nmfpi.Format.FormatType = nmFileParamFormatType.pformatGeneral;

            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 0;

            nmfpi.ID = m_ProjInfo.IdNew();
            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.fparamTypeIn;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;
            nmfpi.Separator = nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;
            nmfpi.LinkType = nmFileParamLinkType.fparamLinkManual;
        }

        /// <summary>
        /// Supplies the starting values for a parameter whose add dialog gets no existing info.
        /// </summary>
        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            FileParamInfoInit(nmfpi);
            return nmfpi;
        }

        /// <summary>
        /// Adds an input or input/output parameter to an XML data file; output parameters are
        /// passed to FileOutParamXMLAdd, which relies on the gate checked here. Cancelling the
        /// dialog clears the selection in XMLTreeEditor and adds nothing.
        /// </summary>
        protected void XMLFileParamAdd(TreeNode ndParent, nmProjInfo.nmFileParamInfo nmfParamInfo)
        {
            if (!CheckBeforeChangeProjSettings(true))
            {
                return;
            }

            // The output check comes before the null default, so a null argument always goes
            // through the input dialog.
            if (nmfParamInfo != null && nmFileParamType.fparamTypeOut == nmfParamInfo.Type)
            {
                FileOutParamXMLAdd(ndParent, nmfParamInfo);
                return;
            }

            if (nmfParamInfo == null)
                nmfParamInfo = FileParamInfoDefault();

            using (dlgParamXML dlg = new dlgParamXML(m_ProjInfo))
            {
                // The dialog raises CheckBeforeChangeProjSettings through this handler, so it can
                // apply the same gate while it is open.
                dlg.CheckBeforeChangeProjSettings += new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                nmDataFileInfo nmfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

                // The model is taken from the grandparent of the new node, since ndParent is the
                // file node and its parent is the model node.
                dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), nmfi, nmfParamInfo, ImageListMain, XMLTreeEditor);

                dlgParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);

                // Returning here happens outside the try, so no autosave is requested for a
                // cancelled XML add.
                if (DialogResult.OK != dlg.ShowDialog(this))
                {
                    XMLTreeEditor.ClearSelect(true);
                    return;
                }

                try
                {
                    // The tree image is chosen from the ID, type and format the user confirmed,
                    // not from the values passed in.
                    int bitIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, dlg.ParamTypeFormat);

                    if (nmfParamInfo == null)
                    {
                        nmfParamInfo = new nmFileParamInfo();
                    }

                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;
                    nmfParamInfo.RefID = dlg.ParamRefID;
                    nmfParamInfo.Type = dlg.ParamType;
                    // For XML parameters the Separator field holds the XPath chosen in the dialog.
                    nmfParamInfo.Separator = dlg.XPath;

                    string strParamName = m_ProjInfo.ParamGetName(nmfParamInfo);

                    TreeNode nd = null;
                    // Input/output parameters are added with AddChild, which does not check names.
                    // Other types use AddChildUnique, which returns null when the name is already
                    // present under the file.
                    if (nmFileParamType.fparamTypeInOut == dlg.ParamType)
                    {
                        nd = nmTvMainHelper.AddChild(ndParent, strParamName, bitIndex, nmfParamInfo.ID);
                    }
                    else
                    {
                        nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strParamName, nmProjInfoElemType.etFileParam, bitIndex, nmfParamInfo.ID);
                    }

                    // On a name clash the user may cancel, which adds nothing. With OK,
                    // TvNodeAddChild adds the node anyway, and the node's final text is copied
                    // into the dialog's ParamName and shown in the confirmation message.
                    if (nd == null)
                    {
                        DialogResult drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strParamName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == drAlreadyExists)
                            return;

                        nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strParamName, nmProjInfoElemType.etFileParam, bitIndex, nmfParamInfo.ID);

                        dlg.ParamName = nd.Text;

                        drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // The parameter is registered with the file in the project info only after the
                    // tree node exists, so a cancel at the clash prompt leaves the project info
                    // unchanged.
                    m_ProjInfo.AddFileParam(nmfi, nmfParamInfo);
                    // The XML editor records the parameter among its painted elements, so its
                    // element is drawn as bound to a parameter.
                    XMLTreeEditor.AddPaintedElemToDictionary(nmfParamInfo);

                    // Remaining dialog properties are written into the info after registration,
                    // using the file node as context.
                    dlgParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

                    // The Tag holds the parameter ID, which is how later tree lookups such as
                    // ToParamInfo get back to the info; setting it again also covers a node made
                    // by TvNodeAddChild.
                    nd.Tag = nmfParamInfo.ID;
                    trvMain.SelectedNode = nd;

                    ProjInfoUpdateControls();

                }

                catch (Exception ex)
                {
                    nmProjInfoCls.AddToLog("nmProjSettingsAuto.XMLFileParamAdd", ex, true);
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }

        }

        /// <summary>
        /// Both charts take m_ProjInfo by reference and the model links are rebuilt. Then, unless
        /// projInfoChangedInternal is false, ProjInfoChangedInternal is called to report the
        /// change.
        /// </summary>
        private void ProjInfoUpdateControls(bool projInfoChangedInternal=true)
        {
            nmProjectChart.ProjInfoUpdate(ref m_ProjInfo);
            nmProjectChartAlgorithm.ProjInfoUpdate(ref m_ProjInfo);

            modelLinksUpdate();

            if(projInfoChangedInternal)
                ProjInfoChangedInternal();
        }

        /// <summary>
        /// Adds a parameter to a text-positioned data file. Output parameters go to FileOutParamAdd
        /// and input parameters of text format go to FileTextParamAdd. Every other case, including
        /// a null argument, uses dlgParamNew.
        /// </summary>
        protected void FileParamAdd(TreeNode ndParent, nmProjInfo.nmFileParamInfo nmfParamInfo)
        {
            if (!CheckBeforeChangeProjSettings(true))
            {
                return;
            }

            if (nmfParamInfo != null)
            {
                if (nmFileParamType.fparamTypeOut == nmfParamInfo.Type)
                {
                    FileOutParamAdd(ndParent, nmfParamInfo);
                    return;
                }

                if (nmFileParamType.fparamTypeIn == nmfParamInfo.Type && nmFileParamFormatType.pformatText == nmfParamInfo.Format.FormatType)
                {
                    FileTextParamAdd(ndParent, nmfParamInfo);
                    return;
                }
            }

            try
            {
                // The dialog work sits inside the try, so a cancel or a clash cancel still passes
                // through the finally and requests an autosave.
                if (nmfParamInfo == null)
                    nmfParamInfo = FileParamInfoDefault();

                using (dlgParamNew dlg = new dlgParamNew(m_ProjInfo))
                {
                    dlg.CheckBeforeChangeProjSettings += new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                    nmDataFileInfo nmfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

                    // The dialog gets the file's reference points so the user can anchor the
                    // parameter to one of them.
                    dlg.ParamRefPointsUpdate(nmfi.RefPoints);
                    dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), nmfi, nmfParamInfo, ImageListMain, dfFileText);

                    dlgParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);

                    // -1 leaves the new parameter with no reference point selected when the dialog
                    // opens.
                    dlg.ParamRefPointArrIndex = -1;

                    if (DialogResult.OK != dlg.ShowDialog(this))
                        return;

                    int bitIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, dlg.ParamTypeFormat);


                    if (nmfParamInfo == null)
                    {
                        nmfParamInfo = new nmFileParamInfo();
                    }

                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;
                    nmfParamInfo.RefID = dlg.ParamRefID;
                    nmfParamInfo.Type = dlg.ParamType;
                    // Unlike the XML path, the link type chosen in the dialog is stored as well.
                    nmfParamInfo.LinkType = dlg.ParamLinkType;

                    string strParamName = m_ProjInfo.ParamGetName(nmfParamInfo);

                    TreeNode nd = null;

                    // As in the XML add, input/output parameters may share a name, while other
                    // types must be unique under the file.
                    if (nmFileParamType.fparamTypeInOut == dlg.ParamType)
                    {
                        nd = nmTvMainHelper.AddChild(ndParent, strParamName, bitIndex, nmfParamInfo.ID);
                    }
                    else
                    {
                        nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strParamName, nmProjInfoElemType.etFileParam, bitIndex, nmfParamInfo.ID);
                    }

                    if (nd == null)
                    {
                        DialogResult drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strParamName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == drAlreadyExists)
                            return;

                        nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strParamName, nmProjInfoElemType.etFileParam, bitIndex, nmfParamInfo.ID);

                        dlg.ParamName = nd.Text;

                        drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Registration happens after the node exists; dlgParamPropsToInfo then fills
                    // in the position and format details from the dialog.
                    m_ProjInfo.AddFileParam(nmfi, nmfParamInfo);

                    dlgParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

                    nd.Tag = nmfParamInfo.ID;
                    trvMain.SelectedNode = nd;

                    ProjInfoUpdateControls();

                }

            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        /// <summary>
        /// Adds an output parameter to an XML data file. It neither checks
        /// CheckBeforeChangeProjSettings nor subscribes the dialog to it, so callers must pass that
        /// gate first, as XMLFileParamAdd does. Type and RefID keep the values passed in; only
        /// name, description, ID and XPath come from the dialog.
        /// </summary>
        protected void FileOutParamXMLAdd(TreeNode ndParent, nmProjInfo.nmFileParamInfo nmfParamInfo)
        {
            try
            {
                if (nmfParamInfo == null)
                    nmfParamInfo = FileParamInfoDefault();

                using (dlgOutParamXML dlg = new dlgOutParamXML(m_ProjInfo))
                {
                    nmDataFileInfo nmfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

                    dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), nmfi, nmfParamInfo, ImageListMain, XMLTreeEditor);

                    dlgOutXMLParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);

                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        // A cancelled dialog clears the XML editor selection, and the finally
                        // block still requests an autosave.
                        XMLTreeEditor.ClearSelect(true);
                        return;
                    }

                    int bitIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, dlg.ParamTypeFormat);

                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;
                    nmfParamInfo.Separator = dlg.XPath;

                    string strParamName = m_ProjInfo.ParamGetName(nmfParamInfo);

                    // Output parameters always use the unique-name insert, with the etFileParamOut
                    // element type.
                    TreeNode nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strParamName, nmProjInfoElemType.etFileParamOut, bitIndex, nmfParamInfo.ID);

                    if (nd == null)
                    {
                        DialogResult drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strParamName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == drAlreadyExists)
                            return;

                        nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strParamName, nmProjInfoElemType.etFileParamOut, bitIndex, nmfParamInfo.ID);

                        dlg.ParamName = nd.Text;

                        drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    // Unlike the input XML add, the output parameter is not recorded in the XML
                    // editor's painted elements.
                    m_ProjInfo.AddFileParam(nmfi, nmfParamInfo);

                    dlgOutXMLParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

                    nd.Tag = nmfParamInfo.ID;
                    trvMain.SelectedNode = nd;

                    ProjInfoUpdateControls();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileOutParamXMLAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }

        }
        /// <summary>
        /// Adds an output parameter to a text-positioned data file. Like FileOutParamXMLAdd, it
        /// does not check the settings gate itself. The dialog opens with the file's reference
        /// points and no reference point selected, and only name, description and ID are copied
        /// back before dlgOutParamPropsToInfo fills in the rest.
        /// </summary>
        protected void FileOutParamAdd(TreeNode ndParent, nmProjInfo.nmFileParamInfo nmfParamInfo)
        {
            try
            {
                if (nmfParamInfo == null)
                    nmfParamInfo = FileParamInfoDefault();

                using (dlgOutParamNew dlg = new dlgOutParamNew(m_ProjInfo))
                {
                    nmDataFileInfo nmfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

                    dlg.ParamRefPointsUpdate(nmfi.RefPoints);
                    dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), nmfi, nmfParamInfo, ImageListMain, dfFileText);

                    dlgOutParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);

                    dlg.ParamRefPointArrIndex = -1;

                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return;
                    }

                    int bitIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, dlg.ParamTypeFormat);

                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;

                    string strParamName = m_ProjInfo.ParamGetName(nmfParamInfo);

                    // An existing name under the file makes AddChildUnique return null, which
                    // leads to the clash prompt below.
                    TreeNode nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strParamName, nmProjInfoElemType.etFileParamOut, bitIndex, nmfParamInfo.ID);

                    if (nd == null)
                    {
                        DialogResult drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strParamName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == drAlreadyExists)
                            return;

                        nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strParamName, nmProjInfoElemType.etFileParamOut, bitIndex, nmfParamInfo.ID);

                        dlg.ParamName = nd.Text;

                        drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    m_ProjInfo.AddFileParam(nmfi, nmfParamInfo);

                    dlgOutParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

                    nd.Tag = nmfParamInfo.ID;
                    trvMain.SelectedNode = nd;

                    ProjInfoUpdateControls();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileOutParamAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }

        }

        /// <summary>
        /// Adds an input parameter of text format through dlgTextParamNew and does not check the
        /// settings gate itself. The tree node is created with ID 0 and gets the real parameter ID
        /// through its Tag only after registration.
        /// </summary>
        protected void FileTextParamAdd(TreeNode ndParent, nmProjInfo.nmFileParamInfo nmfParamInfo)
        {
            try
            {
                if (nmfParamInfo == null)
                    nmfParamInfo = FileParamInfoDefault();

                using (dlgTextParamNew dlg = new dlgTextParamNew(m_ProjInfo))
                {
                    nmDataFileInfo nmfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndParent);

                    dlg.ParamRefPointsUpdate(nmfi.RefPoints);
                    dlg.ParamsForTransferLinkUpdate(nmTvMainHelper.ToModelInfo(m_ProjInfo, ndParent.Parent), nmfi, nmfParamInfo, ImageListMain, dfFileText);

                    dlgTextParamPropsFromInfo(nmfParamInfo.Type, nmfParamInfo, dlg);

                    dlg.ParamRefPointArrIndex = -1;

                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return;
                    }

                    int bitIndex = nmTvMainHelper.ParamImageIndexFromInfo(dlg.ParamID, dlg.ParamType, dlg.ParamTypeFormat);

                    nmfParamInfo.Name = dlg.ParamName;
                    nmfParamInfo.Description = dlg.ParamDesc;
                    nmfParamInfo.ID = dlg.ParamID;

                    string strParamName = m_ProjInfo.ParamGetName(nmfParamInfo);

                    // Passing 0 instead of the parameter ID means the node holds no ID until the
                    // Tag is set further down.
                    TreeNode nd = nmTvMainHelper.AddChildUnique(m_ProjInfo, ndParent, strParamName, nmProjInfoElemType.etFileParam, bitIndex, 0);

                    if (nd == null)
                    {
                        DialogResult drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddАlreadyExist, strParamName), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                        if (DialogResult.Cancel == drAlreadyExists)
                            return;

                        nd = TvNodeAddChild(m_ProjInfo, trvMain, ndParent, strParamName, nmProjInfoElemType.etFileParam, bitIndex, 0);

                        dlg.ParamName = nd.Text;

                        drAlreadyExists = nmMessageBox.Show(this, string.Format(nmProjSettingsAutoFileParamAddIsAdded, nd.Text), nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    m_ProjInfo.AddFileParam(nmfi, nmfParamInfo);

                    // Text-specific properties are written into the info after registration, with
                    // the file node as context.
                    dlgTextParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfParamInfo);

                    nd.Tag = nmfParamInfo.ID;
                    trvMain.SelectedNode = nd;

                    ProjInfoUpdateControls();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileTextParamAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        /// <summary>
        /// Edits an existing XML parameter in place. The gate is checked with false, where the add
        /// paths pass true. Output parameters go to FileXMLOutParamProperties; text-format
        /// parameters return with no dialog.
        /// </summary>
        protected void FileParamPropertiesXML(TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false))
            {
                return;
            }
            try
            {
                // The node is a parameter, its parent the file and its grandparent the model. The
                // file is looked up by the parent node's text in InFiles or OutFiles, depending on
                // whether the parent is an input file.
                nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                nmDataFileInfoCln nmfListFileParams = nmTvMainHelper.IsFileDatIn(nd.Parent) ? nmmi.InFiles : nmmi.OutFiles;
                nmDataFileInfo nmfi = nmfListFileParams.GetItem(nd.Parent.Text);

                nmFileParamInfo nmfpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

                // A node that no longer maps to a parameter is silently ignored.
                if (nmfpi == null)
                    return;

                if (nmfpi.Type == nmFileParamType.fparamTypeOut)
                {
                    FileXMLOutParamProperties(nd);
                    return;
                }

                if (nmFileParamFormatType.pformatText == nmfpi.Format.FormatType)
                    return;

                using (dlgParamXML dlg = new dlgParamXML(m_ProjInfo))
                {
                    dlg.CheckBeforeChangeProjSettings += new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                    dlg.ParamsForTransferLinkUpdate(nmmi, nmfi, nmfpi, ImageListMain, XMLTreeEditor);

                    dlgParamPropsFromInfo(nmfpi.Type, nmfpi, dlg);

                    // Called after the dialog is loaded from the info, so its controls reflect the
                    // stored values before it is shown.
                    dlg.ReInitDialogControls();

                    bool bSubdone = true;

                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        bSubdone = false;
                    }

                    if (!bSubdone)
                        return;

                    // The existing info object is updated in place, so no node is added.
                    // UpdateTree refreshes the node text and images from the changed info.
                    dlgParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfpi);

                    UpdateTree(trvMain);

                    ProjInfoUpdateControls();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamPropertiesXML", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        /// <summary>
        /// Edits an existing parameter of a text-positioned file. Output and text-format parameters
        /// go to their own editors. The model and file lookup runs before the try, so an exception
        /// there is neither logged nor followed by an autosave.
        /// </summary>
        protected void FileParamProperties(TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false))
            {
                return;
            }

            nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfoCln nmfListFileParams = nmTvMainHelper.IsFileDatIn(nd.Parent) ? nmmi.InFiles : nmmi.OutFiles;
            nmDataFileInfo nmfi = nmfListFileParams.GetItem(nd.Parent.Text);

            nmFileParamInfo nmfpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

            if (nmfpi == null)
                return;

            if (nmfpi.Type == nmFileParamType.fparamTypeOut)
            {
                FileOutParamProperties(nd);
                return;
            }

            if (nmfpi.Format.FormatType == nmFileParamFormatType.pformatText)
            {
                FileTextParamProperties(nd);
                return;
            }

            try
            {
                // The dialog is built with PasswordProtected and two further false flags.
                // SuspendUpdateLenAndPrecs is set before any values are loaded into it.
                using (dlgParamNew dlg = new dlgParamNew(m_ProjInfo, PasswordProtected,false, false))
                { 
                    dlg.SuspendUpdateLenAndPrecs = true;
                    dlg.CheckBeforeChangeProjSettings += new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                    dlg.ParamRefPointsUpdate(nmfi.RefPoints);
                    dlg.ParamsForTransferLinkUpdate(nmmi, nmfi, nmfpi, ImageListMain, dfFileText);

                    // The selected reference point is the position of the parameter's RefPointID
                    // in the file's reference point list.
                    dlg.ParamRefPointArrIndex = nmfi.RefPoints.IndexOf(nmfpi.RefPointID);

                    dlgParamPropsFromInfo(nmfpi.Type, nmfpi, dlg);

                    // Assigned again after dlgParamPropsFromInfo, so the dialog ends up with the
                    // index from RefPointID whatever loading the properties set.
                    dlg.ParamRefPointArrIndex = nmfi.RefPoints.IndexOf(nmfpi.RefPointID);

                    dlg.ReInitDialogControls();

                    bool bSubdone = true;

                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        bSubdone = false;
                    }

                    if (!bSubdone)
                        return;

                    // The changed values go straight into the existing info, and UpdateTree then
                    // brings the tree in line with them.
                    dlgParamPropsToInfo(nd.Parent, dlg.ParamType, dlg, nmfpi);

                    UpdateTree(trvMain);

                    ProjInfoUpdateControls();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamProperties", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }

        /// <summary>
        /// Edits a parameter through the simpler dlgParamNewSimple dialog. Text-format parameters
        /// return with no dialog. There is no branch for output parameters, so any other type opens
        /// this dialog. As in FileParamProperties, lookups before the try are neither logged nor
        /// followed by an autosave.
        /// </summary>
        protected void FileParamPropertiesFVXML(TreeNode nd)
        {
            if (!CheckBeforeChangeProjSettings(false))
            {
                return;
            }

            nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
            nmDataFileInfoCln nmfListFileParams = nmTvMainHelper.IsFileDatIn(nd.Parent) ? nmmi.InFiles : nmmi.OutFiles;
            nmDataFileInfo nmfi = nmfListFileParams.GetItem(nd.Parent.Text);

            nmFileParamInfo nmfpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

            if (nmfpi == null)
                return;

            if (nmfpi.Format.FormatType == nmFileParamFormatType.pformatText)
                return;

            try
            {
                using (dlgParamNewSimple dlg = new dlgParamNewSimple(m_ProjInfo, PasswordProtected))
                {
                    dlg.CheckBeforeChangeProjSettings += new nmProjInfoEventHandler_CheckBeforeChangeProjSettings(dlg_CheckBeforeChangeProjSettings);
                    dlg.ParamRefPointsUpdate(nmfi.RefPoints);
                    dlg.ParamsForTransferLinkUpdate(nmmi, nmfi, nmfpi, ImageListMain, dfFileText);

                    // The reference point index is set before and again after loading the
                    // properties, so the final value comes from the parameter's RefPointID.
                    dlg.ParamRefPointArrIndex = nmfi.RefPoints.IndexOf(nmfpi.RefPointID);

                    dlgParamPropsFromInfoFVXML(nmfpi.Type, nmfpi, dlg);

                    dlg.ParamRefPointArrIndex = nmfi.RefPoints.IndexOf(nmfpi.RefPointID);

                    // The dialog starts from the parameter's stored default value.
                    dlg.InitValue = nmfpi.defaultValue;

                    dlg.ReInitDialogControls();

                    bool bSubdone = true;

                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        bSubdone = false;
                    }

                    if (!bSubdone)
                        return;

                    // Uses the FVXML variant of the property copy, matching the FVXML load used
                    // above.
                    dlgParamPropsToInfoFVXML(nd.Parent, dlg.ParamType, dlg, nmfpi);

                    UpdateTree(trvMain);

                    ProjInfoUpdateControls();
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileParamPropertiesFVXML", ex, true);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfoCls.DoAutosaveIfNeed();
            }
        }
    }
}
