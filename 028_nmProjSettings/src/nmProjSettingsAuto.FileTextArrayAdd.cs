using System;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.IO.Compression;
using System.Threading;
using nmShared;
using nmProjInfo;
using nmWinControls;
using nmNetworkTools;
using nmOptimizerLib;
using iosoLog;

using nmTextView;
using nmMUI;
namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, nmShared.IDetailControl
    {
#if false // these members are built from their series A version (in nmProjSettingsAuto.TreeMenu.cs, nmProjSettingsAuto.MenuAndTabEvents.cs); only the ones outside #if false are built
        /// <summary>
        /// Passed to the safe-file dialog opened from the properties of a safe-files node.
        /// </summary>
        public bool PasswordProtected { get; set; }

        #region public
        /// <summary>
        /// Properties are available only for a non-root tree node or a selected reference point.
        /// Any other focused control gives false.
        /// </summary>
        public bool DoEnabledObjProp()
        {
            Control Verb = GetMainVerbControl();
            if (Verb == null) return false;
            if (Verb == trvMain)
            {
                return trvMain.SelectedNode != null && !nmTvMainHelper.IsRoot(trvMain.SelectedNode);
            }
            if (Verb == lstRefPoint)
            {
                return lstRefPoint.SelectedIndex >= 0;
            }
            return false;
        }
        /// <summary>
        /// Root is never removable. A reference point is removable when one is selected in the
        /// list.
        /// </summary>
        public bool DoEnabledRemoveObj()
        {
            Control Verb = GetMainVerbControl();
            if (Verb == null) return false;
            if (Verb == trvMain)
            {
                TreeNode nd = trvMain.SelectedNode;
                if (nmTvMainHelper.IsRoot(nd)) return false;
                if (nmTvMainHelper.IsModel(nd)) return true;
                if (nmTvMainHelper.IsFileExe(nd)) return true;
                if (nmTvMainHelper.IsFileDat(nd)) return true;
                if (nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd)) return true;
            }
            else if (Verb == lstRefPoint)
            {
                return lstRefPoint.SelectedIndex >= 0;
            }
            return false;
        }
        /// <summary>
        /// The enablement check is repeated so a call while disabled does nothing and returns
        /// false. The handlers are invoked with null sender and args.
        /// </summary>
        protected bool DoPropObj()
        {
            if (!DoEnabledObjProp()) return false;
            Control Verb = GetMainVerbControl();
            if (Verb == null) return false;
            if (Verb == trvMain)
            {
                mniTvNodeProps_Click(null, null);
            }
            else if (Verb == lstRefPoint)
            {
                mniLvProps_Click(null, null);
            }
            else
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same guard as DoPropObj. It returns true only when a remove handler was actually
        /// invoked.
        /// </summary>
        public bool DoRemoveObj()
        {
            if (!DoEnabledRemoveObj()) return false;
            Control Verb = GetMainVerbControl();
            if (Verb == null) return false;
            if (Verb == trvMain)
            {
                mniTvNodeRemove_Click(null, null);
            }
            else if (Verb == lstRefPoint)
            {
                mniLvRemove_Click(null, null);
            }
            else
            {
                return false;
            }
            return true;
        }
        #endregion

        #region tvNode обработчики
        /// <summary>
        /// Root is never removed. An unknown node type is only logged, and the tree stays
        /// unchanged.
        /// </summary>
        private void mniTvNodeRemove_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = trvMain.SelectedNode;
                if (nmTvMainHelper.IsRoot(nd))
                {
                    return;
                }
                if (nmTvMainHelper.IsModel(nd))
                {
                    ModelRemove(nd);
                }
                else if (nmTvMainHelper.IsFileExe(nd))
                {
                    // An executable node belongs to its model, so removing it removes the whole
                    // model.
                    ModelRemove(nd.Parent);
                }
                else if (nmTvMainHelper.IsFileDat(nd))
                {
                    DataFileRemove(nd, false, true, true);
                }
                else if (nmTvMainHelper.IsParam(nd))
                {
                    FileParamRemove(nd, false, true, true, true);
                }
                else if (nmTvMainHelper.IsArrayOut(nd))
                {
                    ArrayRemove(nd, true);
                }
                else if (nmTvMainHelper.IsSafeFile(nd))
                {
                    SafeFileRemove(nd);
                }
                else
                    SharedLog.AddToLogAssertIf("Неизвестный тип узла! Узел: " + nd.Text, true);
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeRemove_Click", x, true);
            }
        }
        private void mniTvNodeClear_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops here if the project settings may not be changed at this moment.
                if (!this.CheckBeforeChangeProjSettings(true)) return;
                TreeNode nd = trvMain.SelectedNode;

                string msg, caption;
                if (nmTvMainHelper.IsRoot(nd) ||
                    nmTvMainHelper.IsModel(nd))
                {
                    msg = nmMUISupport.nmProjSettingsAutoAllModelDeleteText;
                    caption = nmMUISupport.nmProjSettingsAutoAllModelDeleteCaption;
                }
                else if (nmTvMainHelper.IsFileDat(nd))
                {
                    msg = nmMUISupport.nmProjSettingsAutoAllFileDeleteText;
                    caption = nmMUISupport.nmProjSettingsAutoAllFileDeleteCaption;
                }
                else if (nmTvMainHelper.IsParam(nd))
                {
                    msg = nmMUISupport.nmProjSettingsAutoAllParamDeleteText;
                    caption = nmMUISupport.nmProjSettingsAutoAllParamDeleteCaption;
                }
                else if (nmTvMainHelper.IsArrayOut(nd))
                {
                    msg = nmMUISupport.nmProjSettingsAutoAllArrayDeleteText;
                    caption = nmMUISupport.nmProjSettingsAutoAllArrayDeleteCaption;
                }
                else
                {
                    return;
                }
                if (System.Windows.Forms.DialogResult.OK !=
                    nmMessageBox.Show(this,
                        msg,
                        caption,
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    ) return;
                // Keep the previous value and restore it in finally, so a nested call leaves the
                // flag as it was. Selection changes caused by the bulk removal are ignored. One
                // explicit OnTrvMainAfterSelect runs at the end instead.
                bool ignoreSelect = _trvMain_AfterSelect_Ignore;
                _trvMain_AfterSelect_Ignore = true;
                try
                {
                    // Clearing from the root or any model wipes all models, not only the selected
                    // one. So a second, warning-level confirmation is asked. The tree, Models and
                    // ModelsProcesses are reset together so they stay consistent.
                    if (nmTvMainHelper.IsRoot(nd) || nmTvMainHelper.IsModel(nd))
                    {
                        if (System.Windows.Forms.DialogResult.Cancel ==
                            nmMessageBox.Show(this,
                                nmMUISupport.nmProjSettingsAutoAllModelDeleteConfirmText,
                                nmMUISupport.nmProjSettingsAutoAllModelDeleteCaption,
                                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                            ) return;
                        nmTvMainHelper.Init(trvMain);
                        m_ProjInfo.Models.Clear();
                        m_ProjInfo.ModelsProcesses.List.Clear();
                    }
                    else
                        if (nmTvMainHelper.IsFileDat(nd))
                    {
                        TreeNode nfd = nd.Parent; ;
                        // Walk backwards because each removal shrinks nfd.Nodes. A forward index
                        // would skip the node after each removed one. The first failed removal
                        // stops the walk and leaves the rest.
                        for (int i = nfd.Nodes.Count - 1; i >= 0; i--)
                        {
                            TreeNode ndf = nfd.Nodes[i];
                            if (!nmTvMainHelper.IsFileDat(ndf)) continue;
                            if (!DataFileRemove(ndf, true, true, true)) break;
                        }
                    }
                    else
                        if (nmTvMainHelper.IsParam(nd))
                    {
                        TreeNode nfd = nd.Parent;
                        // Suppress per-parameter reinitialization during the loop.
                        // ReinitProjSettings then runs once after it. The prior flag value is
                        // restored even if a removal throws.
                        bool ignore = nmProjInfo.nmProjInfoHelper._ignore_reinitProjSettings;
                        nmProjInfo.nmProjInfoHelper._ignore_reinitProjSettings = true;
                        try
                        {
                            for (int i = nfd.Nodes.Count - 1; i >= 0; i--)
                            {
                                TreeNode ndp = nfd.Nodes[i];
                                if (!nmTvMainHelper.IsParam(ndp)) continue;
                                if (!FileParamRemove(ndp, true, false, false, true)) break;
                            }
                        }
                        finally
                        {
                            nmProjInfo.nmProjInfoHelper._ignore_reinitProjSettings = ignore;
                        }
                        nmProjInfo.nmProjInfoHelper.ReinitProjSettings(m_ProjInfo);
                        dfFileText.Refresh();
                    }
                    else
                            if (nmTvMainHelper.IsArrayOut(nd))
                    {
                        // Same pattern as for parameters: remove backwards, stop at the first
                        // failure, and reinitialize once afterwards.
                        TreeNode ndFile = nd.Parent;
                        bool ignore = nmProjInfo.nmProjInfoHelper._ignore_reinitProjSettings;
                        nmProjInfo.nmProjInfoHelper._ignore_reinitProjSettings = true;
                        try
                        {
                            for (int i = ndFile.Nodes.Count - 1; i >= 0; i--)
                            {
                                TreeNode ndarr = ndFile.Nodes[i];
                                if (!nmTvMainHelper.IsArrayOut(ndarr)) continue;
                                if (!ArrayRemove(ndarr, false)) break;
                            }
                        }
                        finally
                        {
                            nmProjInfo.nmProjInfoHelper._ignore_reinitProjSettings = ignore;
                        }
                        nmProjInfo.nmProjInfoHelper.ReinitProjSettings(m_ProjInfo);
                        dfFileText.Refresh();
                    }
                }
                catch (Exception dex)
                {
                    SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeClear_Click 1", dex, true);
                }
                finally
                {
                    _trvMain_AfterSelect_Ignore = ignoreSelect;
                }
                // Runs even after a cancelled second confirmation or a logged exception, so the
                // controls always reflect the current project state.
                ProjInfoUpdateControls(true);
                OnTrvMainAfterSelect(trvMain.SelectedNode);
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeClear_Click 2", x, true);
            }
        }
        private void ShowCurrentProjElemProps()
        {
            try
            {
                TreeNode nd = trvMain.SelectedNode;
                if (nd == null) return;
                if (nmTvMainHelper.IsRoot(nd)) return;
                nmModelInfo modifo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd);
                nmDataFileInfo fifo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, nd);
                // The standard integration data file of an Excel model has no properties dialog
                // here.
                if (modifo.isExcel &&
                   nmTvMainHelper.IsFileDat(nd) &&
                   ExcelEditor.IsStandartExcelIntegrFile(fifo))
                        return;
                // An executable node stands for its model, so its properties are the model's.
                if (nmTvMainHelper.IsFileExe(nd)) nd = nd.Parent;
                if (nmTvMainHelper.IsModel(nd))
                {
                    ModelProperties(nd);
                }
                else if (nmTvMainHelper.IsFileDat(nd))
                {
                    DataFileProperties(nd, false);
                }
                else if (nmTvMainHelper.IsParam(nd))
                {
                    // The parameter dialog depends on the file format. Excel files use FVXML only
                    // in an Excel model, TxtXml uses the XML dialog, and every other format uses
                    // FVXML. A parameter with no file info opens nothing.
                    nmDataFileInfo nmdfi = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, nd);
                    if (nmdfi != null &&
                        nmdfi.FileFormat == nmDataFileFormat.nmExcel)
                    {
                        if (nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd).ModelTypeGuid ==
                            nmModelTypeGuides.mcrsftExcelModel)
                        {
                            FileParamPropertiesFVXML(nd);
                        }
                        else
                        {
                            FileParamProperties(nd);
                        }
                    }
                    if (nmdfi != null &&
                        nmdfi.FileFormat == nmDataFileFormat.nmTxtXml)
                    {
                        FileParamPropertiesXML(nd);
                    }

                    if (nmdfi != null &&
                        nmdfi.FileFormat != nmDataFileFormat.nmExcel &&
                        nmdfi.FileFormat != nmDataFileFormat.nmTxtXml)
                    {
                        FileParamPropertiesFVXML(nd);
                    }
                }
                else if (nmTvMainHelper.IsArrayOut(nd))
                {
                    FileOutArrayProperties(nd);
                }
                else if (nmTvMainHelper.IsSafeFiles(nd))
                {
                    using (nmProjSettings.dlgModelSafeFileList dlg = new nmProjSettings.dlgModelSafeFileList(m_ProjInfo, PasswordProtected))
                    {
                        // Preselect the model itself unless the node text ends one of its safe
                        // files' destinations. In that case that file's source is preselected.
                        uint id = 0;
                        nmModelInfo mi = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd);
                        id = mi.ID;
                        string name = nd.Text;
                        string src = null;
                        if (!String.IsNullOrEmpty(name))
                        {
                            foreach (nmModelSafeFileInfo safi in mi.SafeFiles)
                            {
                                if (safi.Destination.EndsWith(name))
                                {
                                    src = safi.Source;
                                    id = mi.ID;
                                    break;
                                }
                            }
                        }
                        dlg.SelectNode(id, src);
                        if (DialogResult.OK ==
                            dlg.ShowDialog(this))
                        {
                            UpdateTree(trvMain, true, 0u);
                            // After the tree is rebuilt, the last safe file becomes the selection
                            // target. If the model has none left, the model ID is kept.
                            if (mi.SafeFiles.Length > 0) id = mi.SafeFiles[mi.SafeFiles.Length - 1].ID;
                            UpdateModelSafeFileList(id, mi.ID);
                            nmTvMainHelper.Find(trvMain.Nodes, id);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Errors are shown to the user here rather than only logged.
                nmMessageBox.ShowError(x.Message);
            }
        }
        private void mniTvNodeProps_Click(object sender, EventArgs e)
        {
            try
            {
                ShowCurrentProjElemProps();
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeProps_Click", x, true);
            }
        }
        /// <summary>
        /// Shows the editor buttons and puts the editor, writable, in front of the read-only
        /// template view.
        /// </summary>
        private void mniTvNodeEdit_Click(object sender, EventArgs e)
        {
            try
            {
                pnlFileTextEditorButtons.Visible = true;
                dfFileTextEditor.BringToFront();
                dfFileTextEditor.ReadOnly = false;
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeEdit_Click", x, true);
            }
        }
        #endregion

#endif
        #region parameter
#if false // these members are built from their series A version (in nmProjSettingsAuto.MenuAndTabEvents.cs); only the ones outside #if false are built
        private void mniFtAddParamIn_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = TvNodeChainToFileFromSelectedNode();
                nmDataFileInfo nmdfi = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, nd);
                if (nmdfi == null) return;
                // XML files get a default-valued float parameter and default-format files a simple
                // float parameter. Other formats infer the format from the selected text.
                if (nmdfi.FileFormat == nmDataFileFormat.nmTxtXml)
                {
                    FtAddXMLParam(nmFileParamType.Input,
                        nmFileParamFormatType.Float, "", "", "0.3333");
                }
                else if (nmdfi.FileFormat == nmDataFileFormat.nmDefault)
                {
                    FtAddSimpleParam(nmFileParamType.Input,
                        nmFileParamFormatType.Float, "");
                }
                else
                {
                    // Culture used to detect the type of the selected text. It stays as the
                    // current thread culture for non-standard models or an Automatic divider.
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                    // The data file node's parent is its model node.
                    nmModelInfo modifo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd.Parent);
                    if (modifo.ModelTypeGuid ==
                      nmModelTypeGuides.standartModel)
                    {
                        if (modifo.DividerType != nmModelDividerType.Automatic)
                        {
                            ci = (modifo.DividerType ==
                                nmShared.nmModelDividerType.Dot) ?
                                CultureInfo.CurrentUICulture :
                                (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                            if (modifo.DividerType ==
                                nmShared.nmModelDividerType.Comma)
                                ci.NumberFormat.NumberDecimalSeparator = ",";
                        }
                    }
                    nmFileParamFormatType nmfpft = nmFileTypeDetector.FileParamTypeDetect(
                        dfFileText.SelectedText, ci);
                    // Text is never chosen here. Text parameters are added only through
                    // mniFtAddText_Click.
                    if (nmFileParamFormatType.Text == nmfpft)
                        nmfpft = nmFileParamFormatType.Float;

                    FtAddParam(nmFileParamType.Input, nmfpft);
                }
            }
            catch (Exception x)
            {
                nmMessageBox.ShowError(x.Message);
            }
        }
        private void mniFtAddParamTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = TvNodeChainToFileFromSelectedNode();
                nmDataFileInfo nmdfi = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, nd);
                if (nmdfi == null) return;
                if (nmdfi.FileFormat == nmDataFileFormat.nmTxtXml)
                {
                    FtAddXMLParam(nmFileParamType.InputOutput,
                        nmFileParamFormatType.Float, "", "", "0.3333");
                }
                else if (nmdfi.FileFormat == nmDataFileFormat.nmDefault)
                {
                    FtAddSimpleParam(nmFileParamType.InputOutput,
                        nmFileParamFormatType.Float, "");
                }
                else
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                    nmModelInfo modifo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd.Parent);
                    if (modifo.ModelTypeGuid ==
                      nmModelTypeGuides.standartModel)
                    {
                        if (modifo.DividerType != nmModelDividerType.Automatic)
                        {
                            ci = (modifo.DividerType ==
                                nmShared.nmModelDividerType.Dot) ?
                                CultureInfo.CurrentUICulture :
                                (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                            if (modifo.DividerType ==
                                nmShared.nmModelDividerType.Comma)
                                ci.NumberFormat.NumberDecimalSeparator = ",";
                        }
                    }
                    nmFileParamFormatType nmfpft = nmFileTypeDetector.FileParamTypeDetect(
                        dfFileText.SelectedText, ci);
                    if (nmFileParamFormatType.Text == nmfpft)
                        nmfpft = nmFileParamFormatType.Float;

                    FtAddParam(nmFileParamType.InputOutput, nmfpft);
                }
            }
            catch (Exception x)
            {
                nmMessageBox.ShowError(x.Message);
            }
        }
        private void mniFtAddParamOut_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = TvNodeChainToFileFromSelectedNode();
                nmDataFileInfo nmdfi = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, nd);
                if (nmdfi == null) return;

                if (nmdfi.FileFormat == nmDataFileFormat.nmTxtXml)
                {
                    FtAddXMLParam(nmFileParamType.Output,
                        nmFileParamFormatType.Float, "", "", "0.3333");
                }
                else if (nmdfi.FileFormat == nmDataFileFormat.nmDefault)
                {
                    FtAddSimpleParam(nmFileParamType.Output,
                        nmFileParamFormatType.Float, "");
                }
                else
                {
                    CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                    nmModelInfo modifo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd.Parent);
                    if (modifo.ModelTypeGuid ==
                      nmModelTypeGuides.standartModel)
                    {
                        if (modifo.DividerType != nmModelDividerType.Automatic)
                        {
                            ci = (modifo.DividerType ==
                                nmShared.nmModelDividerType.Dot) ?
                                CultureInfo.CurrentUICulture :
                                (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
                            if (modifo.DividerType == nmShared.nmModelDividerType.Comma)
                                ci.NumberFormat.NumberDecimalSeparator = ",";
                        }
                    }
                    nmFileParamFormatType nmfpft = nmFileTypeDetector.FileParamTypeDetect(
                        dfFileText.SelectedText, ci);
                    if (nmFileParamFormatType.Text == nmfpft)
                        nmfpft = nmFileParamFormatType.Float;

                    FtAddParam(nmFileParamType.Output, nmfpft);
                }
            }
            catch (Exception x)
            {
                nmMessageBox.ShowError(x.Message);
            }
        }
        private void mniFtAddText_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = TvNodeChainToFileFromSelectedNode();
                // Only a data file selection can take a text parameter. Anything else is ignored.
                if (!nmTvMainHelper.IsFileDat(nd)) return;
                // The parameter direction follows the data file: input files get Input and all
                // others get Output.
                nmFileParamType nmfc =
                    (nmTvMainHelper.IsFileDatIn(nd)) ?
                    nmFileParamType.Input : nmFileParamType.Output;
                FtAddParam(nmfc, nmFileParamFormatType.Text);
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniFtAddText_Click", x, true);
                nmMessageBox.ShowError(x.Message);
            }
        }
#endif
        private void mniFtAddArray_Click(object sender, EventArgs e)
        {
            FileOutArrayAdd();
        }
        private nmFileParamInfo AddArrParam(nmDataFileInfo nmdfi, nmArrayInfo ai, TreeNode ndFile,
            string postfix, string desc, bool ignoreTree = true, int pos = -1)
        {
            nmFileParamInfo nmfpi = CreateArrParamTemplate(ai);
            nmfpi.ID = m_ProjInfo.IdNew();
            nmfpi.Description = desc;
            // Name is "[array].postfix". Example: array "A" with postfix "min" gives "[A].min".
            nmfpi.Name = String.Format("[{0}].{1}", ai.Name, postfix);
            // A clashing name is replaced by a generated one. The exceptions are OK and a name
            // used only in another model, which is kept as is.
            nmProjInfo.CheckNewParamNameResult idest = m_ProjInfo.CheckNewParamName(nmfpi.Name, nmfpi.Type, 0u);
            if (idest != CheckNewParamNameResult.OK &&
                idest != CheckNewParamNameResult.IsUsedInOtherModel)
                nmfpi.Name = m_ProjInfo.ParamNameNew(nmfpi.Type, nmfpi.Name);
            // By default (ignoreTree = true) no tree node is added, so a caller that needs one
            // must rebuild the tree. The ID is assigned above, before any node, so the node Tag
            // carries it.
            if (!ignoreTree)
            {
                int imageindx =
                    nmTvMainHelper.ParamImageIndexFromInfo(
                    nmfpi.ID, nmfpi.Type, nmfpi.Format.FormatType);
                TreeNode ndParam = nmTvMainHelper.AddChildUnique(this.m_ProjInfo, ndFile, nmfpi.Name,
                    nmProjInfoElemType.Param, imageindx, nmfpi.ID);
                ndParam.Tag = nmfpi.ID;
            }
            m_ProjInfo.AddFileParam(nmdfi, nmfpi, pos);
            return nmfpi;
        }
        /// <summary>
        /// Output parameter bound to the array through DataSource = array ID. It is written as
        /// float with Length 6 and Precision 4.
        /// </summary>
        private nmFileParamInfo CreateArrParamTemplate(nmArrayInfo ai)
        {
            nmFileParamInfo nmfpifo = FileParamInfoDefault();
            nmfpifo.Type = nmFileParamType.Output;
            nmfpifo.DataSource = ai.ID;
            nmfpifo.LinkType = nmFileParamLinkType.Text;
            nmfpifo.Format.FormatType = nmFileParamFormatType.Float;
            nmfpifo.Format.Length = 6;
            nmfpifo.Format.Precision = 4;
            return nmfpifo;
        }
        #endregion
#if false // these members are built from their series A version (in nmProjSettingsAuto.MenuAndTabEvents.cs); only the ones outside #if false are built

        #region RefPoint
        private void mniFtAddRefPoint_Click(object sender, EventArgs e)
        {
            try
            {
                FtAddRefPoint();
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniFtAddRefPoint_Click", x, true);
                nmMessageBox.ShowError(x.Message);
            }
        }
        /// <summary>
        /// Dispatch by the selected element's Tag: a parameter opens parameter properties and a
        /// reference point opens its own dialog. An element with neither tag does nothing.
        /// </summary>
        private void mniFtProperties_Click(object sender, EventArgs e)
        {
            if (dfFileText.SelectedElem != null)
            {
                if (dfFileText.SelectedElem.Tag is nmFileParamInfo)
                {
                    ShowCurrentProjElemProps();
                }
                else if (dfFileText.SelectedElem.Tag is nmRefPoint)
                {
                    mniLvProps_Click(null, null);
                }
            }
        }

        #endregion

        #region RefPoint обработчики
        private void mniLvRemove_Click(object sender, EventArgs e)
        {
            try
            {
                nmDataFileInfo fifo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, TvNodeChainToFileFromSelectedNode());
                if (fifo == null) return;
                if (lstRefPoint.SelectedIndex < 0) return;
                nmRefPoint rp = (nmRefPoint)lstRefPoint.Items[lstRefPoint.SelectedIndex];
                // A reference point that any parameter links to cannot be removed. The user is
                // told and nothing changes.
                if (fifo.ParamToRefPointLinkExists(rp.ID))
                {
                    nmMessageBox.Show(this, nmMUISupport.nmProjSettingsAutoDeleteRefPointNotPossible,
                        nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption, MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                    return;
                }
                if (System.Windows.Forms.DialogResult.OK !=
                    nmMessageBox.Show(this,
                        String.Format(nmMUISupport.nmProjSettingsAutoDeleteRefPointConfirm, rp.ToString(),
                        fifo.Name, fifo.LocalPath),
                        nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question)) return;
                // Remove it from both the list box and the file so the two stay index-aligned. The
                // highlighted element is dropped only if it is this very point.
                lstRefPoint.Items.Remove(rp);
                fifo.RefPoints.RemoveAt(fifo.RefPoints.IndexOf(rp));
                if (dfFileText.SelectedElem != null &&
                    dfFileText.SelectedElem.Tag is nmRefPoint &&
                    ((nmRefPoint)dfFileText.SelectedElem.Tag).ID == rp.ID)
                    dfFileText.RemoveSelectedElem();
                dfFileText.Refresh();
                ProjInfoUpdateControls(true);
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniLvRemove_Click", x, true);
                nmMessageBox.ShowError(x.Message);
            }
        }
        private void mniLvProps_Click(object sender, EventArgs e)
        {
            try
            {
                // Stops here if the project settings may not be changed at this moment.
                if (!this.CheckBeforeChangeProjSettings(false)) return;
                nmDataFileInfo fifo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, TvNodeChainToFileFromSelectedNode());
                if (fifo == null) return;
                if (lstRefPoint.SelectedIndex < 0) return;
                int curindex = lstRefPoint.SelectedIndex;
                nmRefPoint cur_rp = (nmRefPoint)lstRefPoint.Items[curindex];
                // Edit a copy so that Cancel in the dialog leaves cur_rp and the file's list
                // untouched. ID is kept so that parameter links (RefPointID) still resolve.
                nmRefPoint new_rp = new nmRefPoint();
                new_rp.ID = cur_rp.ID;
                new_rp.Index = cur_rp.Index;
                new_rp.Name = cur_rp.Name;
                using (dlgRefPointNew dlg = new dlgRefPointNew())
                {
                    dlg.Text = nmMUISupport.nmProjSettingsAutomniLvProps_ClickCaptionDefault;
                    dlg.Init(dfFileText, fifo);
                    dlg.RefPoint = new_rp;
                    bool qfRepeat = false;
                    // Re-show the dialog until the name and index pair is unique in the file.
                    // Cancel at any time leaves everything unchanged.
                    while (!qfRepeat)
                    {
                        if (DialogResult.OK !=
                              dlg.ShowDialog(this)) return;
                        // An unchanged name and index is a no-op. Returning here also keeps the
                        // duplicate scan from matching cur_rp against itself.
                        if (cur_rp.Name.Equals(dlg.RefPoint.Name) && cur_rp.Index == dlg.RefPoint.Index)
                            return;
                        qfRepeat = true;
                        foreach (nmRefPoint rp in fifo.RefPoints)
                        {
                            if (rp.Name.Equals(dlg.RefPoint.Name) && rp.Index == dlg.RefPoint.Index)
                            {
                                nmMessageBox.Show(this, String.Format(nmMUISupport.nmProjSettingsAutomniLvProps_ClickText, dlg.RefPoint.Name, dlg.RefPoint.Index),
                                  nmMUISupport.nmProjSettingsAutomniLvProps_ClickCaptionDefault, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                qfRepeat = false;
                                break;
                            }
                        }
                    }
                    new_rp = dlg.RefPoint;
                    TemplateLinesCash cash = nmRichEditHelper.GetLinesCash(dfFileText);
                    int rpline1 = nmRichEditHelper.GetLineIndexFromRefPoint(cash, cur_rp) + 1;
                    // Shift of the reference point, in lines. Example: old point on line index 4
                    // (rpline1 = 5) and new point on index 7 give 8 - 5 = 3.
                    int linesadded = nmRichEditHelper.GetLineIndexFromRefPoint(cash, new_rp) + 1 - rpline1;
                    // Linked parameters have their LineNumber reduced by the same shift. With a
                    // shift of 3, a LineNumber of 10 becomes 7. The point moved down 3 lines, so
                    // the offset shrinks by 3.
                    // An old point no longer found in the text (line -1) gives no shift.
                    foreach (nmFileParamInfo fpi in fifo.Params)
                        if (fpi.RefPointID == cur_rp.ID && rpline1 > 0)
                            fpi.LineNumber -= linesadded;
                    cur_rp = new_rp;
                }
                // Uncolor the old point while it is still at curindex. ItemSet on the next line
                // overwrites that entry, after which the old highlight could no longer be found
                // from it.
                nmRichEditHelper.ToColorRefPoint(dfFileText, fifo.RefPoints.Item(curindex), false);
                fifo.RefPoints.ItemSet(curindex, cur_rp);
                lstRefPoint.Items[curindex] = cur_rp;
                nmRichEditHelper.ToColorRefPoint(dfFileText, cur_rp, true);
                ProjInfoUpdateControls(true);
                // Changes are autosaved when autosave applies, after the controls are updated.
                nmProjInfoCls.DoAutosaveIfNeed();
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("mniLvProps_Click.mniLvRemove_Click", x, true);
                nmMessageBox.ShowError(x.Message);
            }
        }
        private void mniLvClear_Click(object sender, EventArgs e)
        {
            try
            {
                nmDataFileInfo fifo = nmTvMainHelper.ToFileInfo(this.m_ProjInfo, TvNodeChainToFileFromSelectedNode());
                if (fifo == null) return;
                // Clearing is refused if any parameter links to any reference point. Two
                // confirmations follow, the second at warning level.
                if (fifo.ParamToRefPointLinkExists())
                {
                    nmMessageBox.Show(this, nmMUISupport.nmProjSettingsAutoDeleteRefPointNotPossible,
                        nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption, MessageBoxButtons.OK,
                        MessageBoxIcon.Stop);
                    return;
                }
                if (System.Windows.Forms.DialogResult.Cancel ==
                    nmMessageBox.Show(this,
                       String.Format(nmMUISupport.nmProjSettingsAutoDeleteRefPointsConfirm,
                            fifo.Name, fifo.LocalPath),
                        nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question)) return;
                if (System.Windows.Forms.DialogResult.Cancel ==
                   nmMessageBox.Show(this,
                       String.Format(nmMUISupport.nmProjSettingsAutoDeleteRefPointsReallyConfirm,
                            fifo.Name, fifo.LocalPath),
                        nmMUISupport.nmProjSettingsAutoDeleteRefPointCaption, MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning)) return;
                try
                {
                    // Redraw is off during bulk removal and turned back on in finally, even if a
                    // step throws.
                    nmRichEditHelper.SetRedraw(dfFileText, false);
                    nmTextViewerSelectionList tvs = dfFileText.ElemList;
                    // Collect first, then remove in one call, so ElemList is not modified while it
                    // is being indexed.
                    List<nmTextViewerSelection> lst = new List<nmTextViewerSelection>();
                    for (int i = 0; i < tvs.Count; i++)
                    {
                        nmTextViewerSelection tvs_i = tvs[i];
                        if (!(tvs_i.Tag is nmRefPoint)) continue;
                        lst.Add(tvs_i);
                    }
                    dfFileText.RemoveElems(lst.ToArray());
                    // The file's list and the list box are cleared together to keep them aligned.
                    fifo.RefPoints.Clear();
                    lstRefPoint.Items.Clear();
                }
                finally
                {
                    nmRichEditHelper.SetRedraw(dfFileText, true);
                }
                ProjInfoUpdateControls(true);
            }
            catch (Exception x)
            {
                SharedLog.AddToLog("mniLvClear_Click.mniLvRemove_Click", x, true);
                nmMessageBox.ShowError(x.Message);
            }
        }
        #endregion
#endif
    }
}
