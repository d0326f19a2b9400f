/*
 * Gives a project settings control its handlers for file parameters and for the view of the
 * template file. The property handlers find the model, data file and parameter from a tree node
 * and its two ancestors. They open a dialog, write the result back, rebuild the tree and autosave.
 * Removal runs checks first, then changes the file's parameter list, the text colouring, the tree
 * and the model's own editor. RefreshTemplateFileTextView picks a view for the selected node, and
 * a worker thread shows a wait dialog if loading is slow. The add helpers build a default
 * parameter and pass it on to be added.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;

using nmShared;
using iosoLog;
using nmProjInfo;
using nmProjSettings.plugins;
using nmShared2;
using nmSharedConst;
using nmNetworkTools;
using nmWinControls;
using nmGrid;
using nmTextView;
using nmMUISupport = nmMUI.nmMUISupport;
using nmProjSettings.plugins.SSH;
using nmProjSettings.plugins.MATLAB;
using nmProjSettings.plugins.NX;
using nmProjSettings.plugins.КОМПАС3D;
using nmProjSettings.plugins.PYTHON;
using System.Net.Security;
using System.Threading;
using nmProjSettings.plugins.ModelConnectionAPI;
using nmProjSettings.plugins.Flow3D;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        #region "Msg Boxes"
            protected void FileXMLOutParamProperties(TreeNode nd)
            {
                // The tree is laid out as model, then file, then parameter, so the grandparent
                // node gives the model and the parent node gives the data file.
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                // Whether the parent node is an input file decides which list, InFiles or
                // OutFiles, is searched by the node's text. The parameter's own node then gives
                // its nmFileParamInfo.
                nmDataFileInfo dfi = (nmTvMainHelper.IsFileDatIn(nd.Parent) ? mi.InFiles : mi.OutFiles).GetItem(nd.Parent.Text);
                nmFileParamInfo fpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
                try
                {
                    using (dlgOutParamXML f = new dlgOutParamXML(m_ProjInfo))
                    {
                        f.ParamsForTransferLinkUpdate(mi, dfi, fpi, ImageListMain, XMLTreeEditor);
                        // The dialog is given the transfer-link context and the XML tree editor
                        // before the parameter's current values are copied into it.
                        dlgOutXMLParamPropsFromInfo(fpi.Type, fpi, f);
                        bool bShowDlg = true;
                        // If the dialog is not accepted, the method returns without changes, but
                        // the finally block still runs the autosave check.
                        if ((DialogResult.OK != f.ShowDialog(this)))
                        {
                            bShowDlg = false;
                        }
                        if (!bShowDlg)
                        {
                            return;
                        }
                        // The type the user chose in the dialog is cast back to nmFileParamType.
                        // With the parent node, it decides how the values are written back into
                        // fpi.
                        dlgOutXMLParamPropsToInfo(nd.Parent, (nmFileParamType)f.ParamType, f, fpi);
                        UpdateTree(trvMain, true);
                        ProjInfoUpdateControls(true);
                    }
                }
                catch (Exception oException)
                {
                    nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileXMLOutParamProperties", oException, true);
                    // The exception is logged first and then rethrown wrapped in a plain Exception
                    // with the same message. Callers see the original only as InnerException.
                    throw new Exception(oException.Message, oException);
                }
                finally
                {
                    // Runs on success, on cancel and on failure alike.
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }

            /// <summary>
            /// Resolves the transfer base source first, so the string ID returned is that of the
            /// base source and not of the parameter passed in.
            /// </summary>
            private string GetStringId(nmFileParamInfo fpi)
            {
                nmFileParamInfo bsFpi = m_ProjInfo.getTransferBaseSource(fpi);
                return m_ProjInfo.GetStringID(bsFpi);
            }


            /// <summary>
            /// Follows the same flow as the XML variant, but uses the plain output dialog. The
            /// dialog also gets the file's reference points and the file text view.
            /// </summary>
            protected void FileOutParamProperties(TreeNode nd)
            {
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                nmDataFileInfo dfi = (nmTvMainHelper.IsFileDatIn(nd.Parent) ? mi.InFiles : mi.OutFiles).GetItem(nd.Parent.Text);
                nmFileParamInfo fpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
                try
                {
                    using (dlgOutParamNew f = new dlgOutParamNew(m_ProjInfo, PasswordProtected, false))
                    {
                        f.ParamRefPointsUpdate(dfi.RefPoints);
                        f.ParamsForTransferLinkUpdate(mi, dfi, fpi, ImageListMain, dfFileText);
                        // The reference point index is the position of fpi.RefPointID in
                        // dfi.RefPoints.
                        f.ParamRefPointArrIndex = dfi.RefPoints.IndexOf(fpi.RefPointID);
                        dlgOutParamPropsFromInfo(fpi.Type, fpi, f);
                        // Set again after the properties are loaded, so this value is what the
                        // dialog holds when it opens, whatever the loading step assigned.
                        f.ParamRefPointArrIndex = dfi.RefPoints.IndexOf(fpi.RefPointID);
                        bool bShowDlg = true;
                        if ((DialogResult.OK != f.ShowDialog(this)))
                        {
                            bShowDlg = false;
                        }
                        if (!bShowDlg)
                        {
                            return;
                        }
                        // Only reached when the dialog returned OK. The tree is then rebuilt and
                        // the controls are refreshed, so they show the new values.
                        dlgOutParamPropsToInfo(nd.Parent, (nmFileParamType)f.ParamType, f, fpi);
                        UpdateTree(trvMain, true);
                        ProjInfoUpdateControls(true);
                    }
                }
                catch (Exception oException)
                {
                    nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileOutParamProperties", oException, true);
                    throw new Exception(oException.Message, oException);
                }
                finally
                {
                    nmProjInfoCls.DoAutosaveIfNeed();
                }
            }
            /// <summary>
            /// Works like FileOutParamProperties but uses the text parameter dialog, with the same
            /// rules for the reference point index, cancel, logging and autosave.
            /// </summary>
            protected void FileTextParamProperties(TreeNode nd)
            {
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                nmDataFileInfo dfi = (nmTvMainHelper.IsFileDatIn(nd.Parent) ? mi.InFiles : mi.OutFiles).GetItem(nd.Parent.Text);
                nmFileParamInfo fpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
                try
                {
                    using (dlgTextParamNew f = new dlgTextParamNew(m_ProjInfo, PasswordProtected))
                    {
                        f.ParamRefPointsUpdate(dfi.RefPoints);
                        f.ParamsForTransferLinkUpdate(mi, dfi, fpi, ImageListMain, dfFileText);
                        // Set before and after the properties are loaded for the same reason as in
                        // the output dialog.
                        f.ParamRefPointArrIndex = dfi.RefPoints.IndexOf(fpi.RefPointID);
                        dlgTextParamPropsFromInfo(fpi.Type, fpi, f);
                        f.ParamRefPointArrIndex = dfi.RefPoints.IndexOf(fpi.RefPointID);
                        bool bShowDlg = true;
                        if ((DialogResult.OK != f.ShowDialog(this)))
                        {
                            bShowDlg = false;
                        }
                        if (!bShowDlg)
                        {
                            return;
                        }
                        dlgTextParamPropsToInfo(nd.Parent, (nmFileParamType)f.ParamType, f, fpi);
                        UpdateTree(trvMain, true);
                        ProjInfoUpdateControls(true);
                    }
                }
                catch (Exception oException)
                {
                    nmProjInfoCls.AddToLog("nmProjSettingsAuto.FileTextParamProperties", oException, true);
                    throw new Exception(oException.Message, oException);
                }
                finally
                {
                    nmProjInfoCls.DoAutosaveIfNeed();
                }

            }
            /// <summary>
            /// Returns true only when all four checks pass in order: the formula confirmation, the
            /// project-settings check, no transfer reference, and the final confirmation. Any
            /// failure stops the later checks.
            /// </summary>
            protected bool TestFileParam4Remove(
                nmFileParamInfo nmfpi,
                bool bSuspendWarningMsg = false)
            {
                // The formula helper takes a table keyed by parameter ID. Here it holds one entry,
                // listing the formulas that use this parameter.
                Hashtable ht = new Hashtable();
                ht.Add(nmfpi.ID, nmFrmlHelper.FindParamInFormulas(m_ProjInfo, nmfpi));
                if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, m_ProjInfo, ht))
                {
                    return false;
                }
                if (!this.CheckBeforeChangeProjSettings(true))
                {
                    return false;
                }


                // A parameter still used by a transfer reference can never be removed. This
                // message appears even when bSuspendWarningMsg is true.
                if (m_ProjInfo.IdExistsRef(nmfpi.ID))
                {
                    nmMessageBox.Show(
                        this,
                        string.Format(
                        nmMUISupport.nmProjSettingsAutoFileParamRemoveTransferParamExist,
                        m_ProjInfo.ParamGetName(nmfpi)),
                        nmMUISupport.nmProjSettingsAutoFileParamRemoveCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    return false;
                }

                // Only the final OK/Cancel question is skipped when warnings are suppressed, which
                // lets callers remove many parameters after one confirmation.
                if (!bSuspendWarningMsg)
                    if (DialogResult.OK != nmMessageBox.Show(
                        this, 
                        string.Format(
                        nmMUISupport.nmProjSettingsAutoFileParamRemoveConfirm,
                        m_ProjInfo.ParamGetName(nmfpi)), 
                        nmMUISupport.nmProjSettingsAutoFileParamRemoveCaption, 
                        MessageBoxButtons.OKCancel, 
                        MessageBoxIcon.Question))
                    {
                        return false;
                    }
                return true;
            }
            /// <summary>
            /// Returns false and changes nothing if TestFileParam4Remove refuses. Otherwise it
            /// removes the parameter, clears its colouring, removes the tree node, refreshes the
            /// model-specific editor and returns true.
            /// </summary>
            protected bool FileParamRemove(
                TreeNode nd,
                bool bSuspendWarningMsg = false,
                bool redraw = true, bool projInfoUpdate = true)
            {
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd.Parent);
                nmFileParamInfo fpi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

                if (!TestFileParam4Remove(fpi, bSuspendWarningMsg))
                    return false;

                //Потому что в файле параметры ин/аут идут вперемешку.
                dfi.Params.Remove(fpi);
                // The highlight is cleared only when redraw is set, and only when a position was
                // found with a non-negative start and length.
                if (redraw)
                {
                    nmElemTextPos etp = nmRichEditHelper.ParamPosGet(dfFileText, dfi, fpi);
                    if (etp != null && etp.iStart >= 0 && etp.iLen >= 0)
                    {
                        // Repaints the parameter's span with the select flag false.
                        nmRichEditHelper.ToColorParam(dfFileText, etp, false, fpi);
                    }
                }

                // The node is removed before the editors below refill from mi, so the tree and the
                // editors agree with dfi.Params.
                TvNodeRemove(trvMain, nd);
                // Each model-type check below is separate. For each GUID in this list the same
                // SWEditor is refilled.
                if (nmModelTypeGuides.solidworksModel == mi.ModelTypeGuid 
                    || nmModelTypeGuides.solidworks2010Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2013Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2014Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2015Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2016Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2017Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2018Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2019Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2023Model == mi.ModelTypeGuid
                    || nmModelTypeGuides.solidworks2025Model == mi.ModelTypeGuid)
                {
                    SWEditor.FillUI(mi);
                }
                // The four ANSYS GUIDs share one editor.
                if (nmModelTypeGuides.ANSYSModelW32 == mi.ModelTypeGuid
                    || nmModelTypeGuides.ANSYSModelW64 == mi.ModelTypeGuid
                    || nmModelTypeGuides.ANSYSModelL32 == mi.ModelTypeGuid
                    || nmModelTypeGuides.ANSYSModelL64 == mi.ModelTypeGuid
                    )
                {
                    ANSYSeditor.FillUI(mi);
                }

                if (nmModelTypeGuides.mcrsftExcelModel == mi.ModelTypeGuid)
                {
                    ExcelEditor.FillUI(mi);
                }
                if (nmModelTypeGuides.creo2Model == mi.ModelTypeGuid)
                {
                    nmCreoModel.FillUI(mi);
                }
                if (nmModelTypeGuides.SiemensNXModel == mi.ModelTypeGuid)
                {
                    NXEditor.FillUI(mi);
                }
                if (nmModelTypeGuides.KOMPAS3DModel == mi.ModelTypeGuid)
                {
                    KOMPASEditor.FillUI(mi);
                }
                // The Connection API editor is used for the listed GUID and for any GUID the
                // library reports as a CAPI model.
                if (nmModelTypeGuides.ConnectionAPIModel == mi.ModelTypeGuid || iosoCAPIModelLibrary.IsCAPIModel(mi.ModelTypeGuid))
                {
                    ConnectionAPIEditor.FillUI(mi);
                }
                if (nmModelTypeGuides.IronPYTHONModel == mi.ModelTypeGuid)
                {
                    // IronPython and Python share PythonEditor. The second argument is false for
                    // IronPython and true for Python.
                    PythonEditor.FillUI(mi, false);
                }
                if (nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid)
                {
                    PythonEditor.FillUI(mi, true);
                }
                if (nmModelTypeGuides.MathcadModel == mi.ModelTypeGuid)
                {
                    nmMathcadParamsCtl.FillUI(mi);
                }
                if (nmModelTypeGuides.MATLABModel == mi.ModelTypeGuid)
                {
                    nmMATLABctl.FillUI(mi);
                }
                // The FlowVision and Flow3D editors are refilled only when the file's format
                // matches their own, FVXML or FLOW3D.
                if (nmModelTypeGuides.flowVisionModel == mi.ModelTypeGuid
                    && dfi.FileFormat == nmDataFileFormat.FVXML)
                {
                    FVXMLParamsList.FillUI(mi, dfi, null);
                }
                if (nmModelTypeGuides.Flow3DModel == mi.ModelTypeGuid
                && dfi.FileFormat == nmDataFileFormat.FLOW3D)
                {
                    Flow3DEditor.FillUI(mi, dfi, null);
                }
                // Callers removing several parameters can pass false and refresh the controls once
                // at the end.
                if (projInfoUpdate)
                    ProjInfoUpdateControls(true);
                return true;
            }
            /// <summary>
            /// Checks the project, the node, the node kind, the tag ID and the element type,
            /// reporting each problem through SharedLog. Then it detaches the saved-file record
            /// from its model and removes the node.
            /// </summary>
            protected void SafeFileRemove(TreeNode nd)
            {
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Нет проекта.",
                    m_ProjInfo == null);
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Не указан узел.",
                    nd == null);
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Это не узел сохраняемого файла: " + nd.Text,
                    !nmTvMainHelper.IsSafeFile(nd));
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. В тэге узла должен быть id: " + nd.Text,
                    nd.Tag == null || !(nd.Tag is UInt32));
                // The node's Tag holds the UInt32 element ID, which is looked up in the project to
                // get the saved-file record.
                UInt32 uid = (UInt32)nd.Tag;
                object oElem = m_ProjInfo.ElemFromID(uid);
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Не найден объект (ожидался сохраняемый файл) с ID = " + uid,
                    oElem == null);
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Не сохраняемый файл, а другой объект найден по ID = " + uid,
                    !(oElem is nmModelSafeFileInfo));
                nmModelSafeFileInfo msfi = (nmModelSafeFileInfo)oElem;
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Нет информации о сохраняемом файле в узле: " + nd.Text,
                    msfi == null);
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
                SharedLog.AddToLogAssertIf(
                    "SafeFileRemove. Не удалось узнать модель по узлу: " + nd.Text,
                    mi == null);
                // SafeFiles is an array, so it is copied to a list, the record is removed there,
                // and the shorter array is assigned back. A record not in the array leaves it
                // unchanged.
                List<nmModelSafeFileInfo> lstFileList = new List<nmModelSafeFileInfo>(mi.SafeFiles);
                lstFileList.Remove(msfi);
                mi.SafeFiles = lstFileList.ToArray();
                nd.Remove();
            }
            protected void FtMenuItemsEnable(nmFileType nmfType, bool bEnabled)
            {
                // Password protection turns off every item below except Copy.
                bEnabled = !PasswordProtected & bEnabled;
                // Properties is enabled only when the selected text element is tagged with a
                // parameter or a reference point. When it is enabled, every Add item is disabled.
                mniFtProperties.Enabled = bEnabled && dfFileText.SelectedElem != null && (
                    dfFileText.SelectedElem.Tag is nmFileParamInfo ||
                    dfFileText.SelectedElem.Tag is nmRefPoint);
                // bSelection is true when the selection spans more than one line, meaning the
                // selection line differs from the current line.
                bool bSelection = !(dfFileText.SelectionLineIndex == dfFileText.CurrentLineIndex);
                // Input parameters count only for an input file shown on the data exchange tab.
                bool bInParams = (nmfType == nmFileType.In && tbpDataExchangeFile == tabMain.SelectedTab);

                // Example: an input file on that tab, a one-line selection and no element
                // selected. Add In, Add Transfer, Add Reference Point and Add Text are on, and Add
                // Out is off.
                mniFtAddParamIn.Enabled = bEnabled && bInParams && !mniFtProperties.Enabled;
                mniFtAddParamTransfer.Enabled = bEnabled && bInParams && !bSelection && !mniFtProperties.Enabled;

                mniFtAddParamOut.Enabled = bEnabled && !bInParams && !mniFtProperties.Enabled;
                mniFtAddRefPoint.Enabled = bEnabled && !bSelection && !mniFtProperties.Enabled;
                mniFtAddText.Enabled = bEnabled && bInParams && !mniFtProperties.Enabled;

                // Copy depends only on there being text.
                mniFtCopy.Enabled = dfFileText.TextLength > 0;
            }
            /// <summary>
            /// True only for an IronPython model found from the selected node. A Python model and a
            /// missing selection both give false.
            /// </summary>
            public bool IsPythonModel()
            {
                TreeNode ndSelected = trvMain.SelectedNode;
                bool IsPython = false;
                if (ndSelected != null)
                {
                    nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndSelected);
                    if (mi != null)
                    {
                        IsPython = mi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel;
                    }
                }
                return IsPython;

            }
            protected void RplMenuItemsEnable(bool bEnabled)
            {
                // The list items need a non-empty reference point list and the data exchange tab.
                // Remove and Clear also need no password protection, but Properties does not.
                bool bEnableCondition = bEnabled && lstRefPoint.Items.Count > 0 && tbpDataExchangeFile == tabMain.SelectedTab;
                mniLvRemove.Enabled = !PasswordProtected && bEnableCondition;
                mniLvProps.Enabled = bEnableCondition;
                mniLvClear.Enabled = !PasswordProtected && bEnableCondition;
            }

            /// <summary>
            /// These three wrappers send the colouring of parameters and reference points to the
            /// helper, always using dfFileText as the target.
            /// </summary>
            protected void ToColorParams(nmDataFileInfo nmdfi, bool bSelect)
            {
                nmRichEditHelper.ToColorParams(dfFileText, nmdfi, bSelect);
            }
            protected void ToColorRefPoints(nmRefPointCln nmrpRefPoints, bool bSelect)
            {
                nmRichEditHelper.ToColorRefPoints(dfFileText, nmrpRefPoints, bSelect);
            }
            protected void ToColorRefPointsIntersected(nmRefPointCln nmrpRefPoints, nmRefPoint nmrp, bool bSelect)
            {
                nmRichEditHelper.ToColorRefPointsIntersected(dfFileText, nmrpRefPoints, nmrp, bSelect);
            }

            protected void RefreshTemplateFileTextView_SetText(nmTextViewer dfFileText, TreeNode nd, nmDataFileInfo dfi)
            {
                // Files with provider encoding show no text and no line cache in the viewer.
                if (dfi.Encoding == nmFileEncoding.provider)
                {
                    dfFileText.Text = "";
                    dfFileText.Tag = null;
                }
                else
                {
                    // The return value is not used here. The viewer takes its text from
                    // dfi.LinesCash, and the cache object is kept in Tag.
                    nmProjInfoHelper.FileGetText(
                        m_ProjInfo,
                        nmTvMainHelper.ToModelInfo(m_ProjInfo, nd),
                        dfi,
                        false, this);
                    dfFileText.Text = dfi.LinesCash.Lines.Text;
                    dfFileText.Tag = dfi.LinesCash;
                }
            }


            /// <summary>
            /// The lock lets only one refresh run at a time, and redraw stays off until the finally
            /// block. The views are cleared first, then one editor is chosen by the node kind: SSH
            /// commands, a script text, the XML tree, or the template text.
            /// </summary>
            protected void RefreshTemplateFileTextView(TreeNode nd)
            {
                lock (_oRefreshTemplateFileTextView)
                {
                nmRichEditHelper.SetRedraw(dfFileText, false);
                try
                {
                    FireProjViewChanged();
                    lstRefPoint.Items.Clear();
                    dfFileText.Text = "";
                    this.XMLTreeEditor.ClearTree();
                    pnlFileTextEditor.SendToBack();
                    pnlFileTemplateCurElemInfo.Visible = false;
                    lblFileTemplateCurElemUpdate_NoItemSelected();
                    // Nodes that are not a data file or a parameter take this branch. It may show
                    // the model's command editor, then turns the file menu items off and returns.
                    if (nd == null || !(nmTvMainHelper.IsFileDatIn(nd) || nmTvMainHelper.IsFileDatOut(nd) || nmTvMainHelper.IsParam(nd)))
                    {
                        
                        if (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd))
                        {
                            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nmTvMainHelper.IsModel(nd) ? nd : nd.Parent);
                            // An SSH connection shows the SSH commands editor. Any other mode
                            // shows a script text unless the model is IronPython.
                            if (m_ProjInfo.Connections[mi.connectionSettingsUID].ConnectionMode == IosoConnectionModes.SSH)
                            {
                                nmSSHCommandsEditor.FillUI(mi);
                                nmSSHCommandsEditor.BringToFront();
                                nmSSHCommandsEditor.Visible = true;
                                _previousEditor = nmSSHCommandsEditor;
                                nmSSHCommandsEditor.Refresh();
                            }
                            else if (!(mi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel))
                            {
                                lblFileTemplateCurElemUpdate_NoItemSelected();

                                // Quotes and spaces are stripped before checking the extension.
                                // "\"C:\\run job.bat\"" becomes "C:\\runjob.bat", which matches.
                                // The check is case-sensitive, so ".BAT" does not match.
                                string strPath = mi.LocalPath.Replace("\"", "").Replace(" ", "");

                                bool bEnableTvNodeEdit = strPath.EndsWith(".cmd") || strPath.EndsWith(".bat");
                                mniTvNodeEdit.Enabled = bEnableTvNodeEdit;
                                if (bEnableTvNodeEdit)
                                {
                                    pnlFileTextEditorButtons.Visible = false;
                                    pnlFileTextEditor.BringToFront();
                                    pnlFileTextEditor.Refresh();
                                    dfFileTextEditor.ReadOnly = true;
                                    try
                                    {
                                        nmFileEncoding encoding;
                                        // The script is read through the model's connection with
                                        // its encoding detected. The encoding is kept in Tag, and
                                        // a read error shows its message as the text.
                                        dfFileTextEditor.Text = nmNtwrkFileHelper.GetTextAutodetectEncoding(lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID), mi.LocalPath, out encoding);
                                        dfFileTextEditor.Tag = encoding;
                                    }
                                    catch (Exception oError)
                                    {
                                        dfFileTextEditor.Text = oError.Message;
                                    }
                                }
                                nmSSHCommandsEditor.Visible = false;
                                this.XMLTreeEditor.Visible = false;
                                
                            }
                           

                        }
                        else if (nd == null || nmTvMainHelper.IsRoot(nd))
                        {
                            nmSSHCommandsEditor.Visible = false;
                            this.XMLTreeEditor.Visible = false;
                        }
                        FtMenuItemsEnable(nmFileType.In, false);
                        return;
                    }
                    // A parameter node is shown through its parent file node.
                    TreeNode ndFileNode = nmTvMainHelper.IsParam(nd) ? nd.Parent : nd;

                    nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, ndFileNode);
                    try
                    {

                        // The flag is shared with WaitThreadFnc. While it stays true, the worker
                        // counts down to showing the wait dialog.
                        m_bRefreshTemplateFileTextView = true;
                        Thread tr = new Thread(WaitThreadFnc);
                        tr.Priority = ThreadPriority.AboveNormal;
                        tr.Start();
                        if (dfi.FileFormat == nmDataFileFormat.XML)
                        {
                            this.XMLTreeEditor.BringToFront();
                            _previousEditor = this.XMLTreeEditor;
                            this.XMLTreeEditor.Visible = true;

                            // The file text is turned into bytes with the file's encoding and then
                            // parsed. A DTD is processed, but XmlResolver is null, so no external
                            // resources are fetched.
                            using (MemoryStream ms = new MemoryStream(nmDataConvert.StringToByteArray(nmProjInfoHelper.FileGetText(m_ProjInfo, nmTvMainHelper.ToModelInfo(m_ProjInfo, nd), dfi, false, this), dfi.Encoding)))
                            using (XmlReader xr = XmlReader.Create(ms, new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null }))
                            {
                                XPathDocument docNav = new XPathDocument(xr);

                                this.XMLTreeEditor.InitTree((XPathNavigator)docNav.CreateNavigator(), dfi); ;

                            }
                        }
                        else if (dfi.FileFormat != nmDataFileFormat.SIMPLE)
                        {
                            dfFileText.BringToFront();
                            RefreshTemplateFileTextView_SetText(dfFileText, ndFileNode.Parent, dfi);
                            foreach (nmRefPoint rp in dfi.RefPoints)
                            {
                                lstRefPoint.Items.Add(rp);
                            }
                            ToColorRefPoints(dfi.RefPoints, true);
                            ToColorParams(dfi, true);
                            dfFileText.Select(0, 0, false, false);
                            pnlFileTemplateCurElemInfo.Visible = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    m_bRefreshTemplateFileTextView = false;
                    // If the worker has already created the dialog, the code waits until it is
                    // visible, keeps it up for a second, and then closes it through Invoke on the
                    // dialog's own thread.
                    if (m_waitDlg != null)
                    {
                        WaitStartDlg(50);
                        nmThreadHlpr.WaitMSec(1000, true);
                        m_waitDlg.Invoke(new CloseDialog_Delegate(CloseDialog_Safe));
                    }

                    // The file node's element type decides whether the menu items are enabled for
                    // an input or an output file.
                    FtMenuItemsEnable(FileTypeFromElemType(m_ProjInfo.IdToElemType(ndFileNode.Tag)), true);


                    FireProjViewChanged();
                }
                finally
                {
                    nmRichEditHelper.SetRedraw(dfFileText, true);
                }
                }

            }

            /// <summary>
            /// Runs on the wait dialog's thread through Invoke. It rechecks for null because the
            /// worker clears m_waitDlg once the dialog closes.
            /// </summary>
            private void CloseDialog_Safe()
            {
                if (m_waitDlg != null)
                {
                    m_waitDlg.Close();
                }
            }
            /// <summary>
            /// Polls up to 30 times at 50 ms, about 1.5 seconds, and stops early when the refresh
            /// clears the flag. Only a slower refresh shows the modal wait dialog on this thread,
            /// and m_waitDlg is cleared after it closes.
            /// </summary>
            private void WaitThreadFnc()
            {
                for (long i = 30; m_bRefreshTemplateFileTextView && i > 0; i--)
                {
                    nmThreadHlpr.WaitMSec(50, true);
                }
                if (m_bRefreshTemplateFileTextView)
                {
                    m_waitDlg = new frmPleaseWaitDlg();
                    m_waitDlg.ShowDialog();
                    m_waitDlg = null;
                }
            }
            /// <summary>
            /// Blocks until the wait dialog exists, has a handle and is visible, checking every
            /// iTimeOut milliseconds, so the Invoke that follows has a live window.
            /// </summary>
            private void WaitStartDlg(long iTimeOut)
            {
                while (m_waitDlg == null || !m_waitDlg.IsHandleCreated || !m_waitDlg.Visible)
                {
                    nmThreadHlpr.WaitMSec(iTimeOut);
                }
            }

            /// <summary>
            /// Метод-обертка для добавления Xml параметров
            /// </summary>
            /// <param name="nmfpType">тип параметра (входящий-исходящий)</param>
            /// <param name="nmfpFormatType">тип формата</param>
            /// <param name="sName">имя параметра</param>
            /// <param name="sXPathExpr">выражение XPath</param>
            /// <param name="sSampleVal">образец</param>
            protected void FtAddXMLParam(nmFileParamType nmfpType, nmFileParamFormatType nmfpFormatType, string sName, string sXPathExpr, string sSampleVal)
            {
                TreeNode nd = TvNodeChainToFileFromSelectedNode();
                nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
                if (dfi == null) return;
                // The decimal separator comes from the thread culture unless a standard model sets
                // a non-AUTO divider. USER uses CurrentUICulture, and other values use a clone of
                // the thread culture. COMMA also sets the separator to ",".
                System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent);
                if (mi.ModelTypeGuid == nmModelTypeGuides.standartModel && mi.DividerType != nmModelDividerType.AUTO)
                {
                    ci = (mi.DividerType == nmModelDividerType.USER ? System.Globalization.CultureInfo.CurrentUICulture : (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone());
                    if (mi.DividerType == nmModelDividerType.COMMA)
                    {
                        ci.NumberFormat.NumberDecimalSeparator = ",";
                    }
                }
                // Format length is the sample's length, and precision is read from the sample with
                // the first character of the separator. With COMMA, "3,14" gives a length of 4.
                int iLen = sSampleVal.Length;
                nmFileParamInfo nmfp = FileParamInfoDefault();
                nmfp.Format.FormatType = nmfpFormatType;
                nmfp.Format.Length = iLen;
                nmfp.Format.Precision = nmRichEditHelper.PrecisionLenAutoDetect(nmfpFormatType, sSampleVal, ci.NumberFormat.NumberDecimalSeparator[0]);
                nmfp.Type = nmfpType;
                // Only an input parameter of the predefined text type takes the selected text as
                // its fixed value.
                if (nmfpType == nmFileParamType.In && nmFileParamFormatType.paramPredefinedText == nmfpFormatType)
                {
                    nmfp.PredefinedValue = dfFileText.SelectedText;
                }
                // An empty name gets a generated one, and the XPath expression is stored in the
                // Separator field.
                nmfp.Name = "" == sName ? m_ProjInfo.ParamNameNew(nmfpType, nmfpFormatType, "") : sName;
                nmfp.Separator = sXPathExpr;
                XMLFileParamAdd(nd, nmfp);
            }
            /// <summary>
            /// Метод-обертка для добавления простых текстовых и табличных параметров
            /// </summary>
            /// <param name="nmfpType">тип параметра (входящий-исходящий)</param>
            /// <param name="nmfpFormatType">тип формата</param>
            /// <param name="sName">имя параметра</param>
            protected void FtAddSimpleParam(nmFileParamType nmfpType, nmFileParamFormatType nmfpFormatType, string sName)
            {
                // Returns early when the selected node chain leads to no data file.
                TreeNode nd = TvNodeChainToFileFromSelectedNode();
                nmDataFileInfo dfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
                if (dfi == null) return;
                nmFileParamInfo nmfp = FileParamInfoDefault();
                nmfp.Format.FormatType = nmfpFormatType;
                nmfp.Type = nmfpType;
                // Simple parameters are always created with a SERVER2SERVER link, a length of 6
                // and a precision of 4, whatever their format type.
                nmfp.LinkType = nmFileParamLinkType.SERVER2SERVER;
                nmfp.Name = "" == sName ? m_ProjInfo.ParamNameNew(nmfpType, nmfpFormatType, "") : sName;

                nmfp.Format.Length = 6;
                nmfp.Format.Precision = 4;

                SimpleParamAdd(nd, nmfp);
            }
        #endregion "Msg Boxes"
    }
}
