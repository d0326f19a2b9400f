using System;
using System.IO;
using System.Windows.Forms;
using nmWinControls;
using nmProjInfo;
using nmMUI;
using nmShared;
using nmSharedConst;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// This returns true only when the model has been removed. The formula-parameter
        /// confirmation comes first, then the settings-change check, then the loop-link and
        /// transfer-link checks, and finally the user's OK. Any of these can stop the removal.
        /// </summary>
#if false // repeat of nmProjSettingsAuto.DataFiles.cs
        protected bool ModelRemove(TreeNode nd)
        {
            nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd);
            if (modelInfo == null)
            {
                return false;
            }
            if (nmFrmlHelper.ConfirmDeleteParamsInFormulas(this, this.m_ProjInfo, nmFrmlHelper.FindParamsInFormulas(this.m_ProjInfo, modelInfo)))
            {
                if (!this.CheckBeforeChangeProjSettings(true))
                {
                    return false;
                }
                if (this.m_ProjInfo.CheckModelForLoopExists(modelInfo))
                {
                    nmMessageBox.Show(this, nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveModelBecauseLoopLinkExists_Message, nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_ModelRemove_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                if (this.m_ProjInfo.CheckModelForTransfersExists(modelInfo))
                {
                    nmMessageBox.Show(this, nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveModelBecauseTransferLinkExists_Message, nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_ModelRemove_Caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                DialogResult dialogResult = nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoModelRemoveText, modelInfo.Name), nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_ModelRemove_Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (DialogResult.Cancel != dialogResult)
                {
                    // The previous flag value is kept and restored in the finally block, not reset
                    // to false. A caller that had already set it keeps it set, and an exception
                    // cannot leave selection events suppressed.
                    bool trvMain_AfterSelect_Ignore = this._trvMain_AfterSelect_Ignore;
                    this._trvMain_AfterSelect_Ignore = true;
                    try
                    {
                        this.m_ProjInfo.ModelsProcesses.List.Remove((int)modelInfo.ID);
                        // The parent's collection is captured before the node is removed, because
                        // a removed TreeNode no longer has a Parent, and the loop-back anchor is
                        // searched for among the former siblings.
                        TreeNodeCollection nodes = nd.Parent.Nodes;
                        this.m_ProjInfo.Models.RemoveAt(this.m_ProjInfo.Models.IndexOf(modelInfo));
                        this.m_ProjInfo.RaiseOnNeedUpdateWatchFilesList();
                        TvNodeRemove(this.trvMain, nd);
                        if (nmModelTypeGuides.Loop == modelInfo.ModelTypeGuid)
                        {
                            foreach (TreeNode treeNode in nodes)
                            {
                                // The ImageIndex test comes first, so the Tag is cast to uint only
                                // on loop-back anchor nodes.
                                if (treeNode != null && nmTvModelIcon.ciImgIndexLoopBackAncor == treeNode.ImageIndex && (uint)treeNode.Tag == modelInfo.ID)
                                {
                                    TvNodeRemove(this.trvMain, treeNode);
                                    // The loop stops at the first anchor, so the collection being
                                    // enumerated is not enumerated further after a removal.
                                    break;
                                }
                            }
                        }
                        nmProjInfoCls.DoAutosaveIfNeed();
                    }
                    catch (Exception ex)
                    {
                        nmProjInfoCls.AddToLog("nmProjSettingsAuto.ModelRemove", ex, true);
                        // The exception is logged first, then rethrown wrapped with the original
                        // as InnerException.
                        throw new Exception(ex.Message, ex);
                    }
                    finally
                    {
                        this._trvMain_AfterSelect_Ignore = trvMain_AfterSelect_Ignore;
                    }
                    // The tree is refreshed and the selection handler is run only after the ignore
                    // flag has been restored.
                    this.ProjInfoUpdateControls(true);
                    this.OnTrvMainAfterSelect(this.trvMain.SelectedNode);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only InDatFile maps to Input. Every other element type maps to Output.
        /// </summary>
        protected nmFileType FileTypeFromElemType(nmProjInfoElemType nmpiet)
        {
            if (nmProjInfoElemType.InDatFile != nmpiet)
            {
                return nmFileType.Output;
            }
            return nmFileType.Input;
        }

        /// <summary>
        /// This returns the first file in the collection whose local path and model IP both match,
        /// case-insensitively, or null if there is none. A null path or machine counts as "". The
        /// excluded file and transfer destinations (nmdfiTransferFile set) are never matched. The
        /// machine compared is the owning model's IP, so every file of a model shares it. For
        /// example, "c:\work\A.DAT" matches "C:\Work\a.dat".
        /// </summary>
        protected nmDataFileInfo CheckDataFilePathUnique(nmModelInfo nmmi, nmDataFileInfoCln nmdfiCln, string sLocalMachine, string sLocalPath, nmDataFileInfo nmdfiExcept)
        {
            string localPath = (sLocalPath == null) ? "" : sLocalPath.ToUpper();
            string localMachine = (sLocalMachine == null) ? "" : sLocalMachine.ToUpper();
            foreach (nmDataFileInfo dfi in nmdfiCln)
            {
                if (nmdfiExcept != dfi && dfi.nmdfiTransferFile == null && dfi.LocalPath.ToUpper().Equals(localPath) && nmmi.IP.ToUpper().Equals(localMachine))
                {
                    return dfi;
                }
            }
            return null;
        }

        /// <summary>
        /// This searches every model's InFiles and then its OutFiles, and stops at the first clash
        /// found.
        /// </summary>
        protected nmDataFileInfo CheckDataFilePathUnique(string sLocalMachine, string sLocalPath, nmDataFileInfo nmdfiExcept)
        {
            nmDataFileInfo found = null;
            foreach (nmModelInfo nmmi in this.m_ProjInfo.Models)
            {
                found = this.CheckDataFilePathUnique(nmmi, nmmi.InFiles, sLocalMachine, sLocalPath, nmdfiExcept);
                if (found == null)
                {
                    found = this.CheckDataFilePathUnique(nmmi, nmmi.OutFiles, sLocalMachine, sLocalPath, nmdfiExcept);
                }
                if (found != null)
                {
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// This adds the file both to the model's collection and as a tree node. The node and the
        /// file end up with the same name and ID.
        /// </summary>
        protected void DataFileAdd(TreeNode ndModel, nmDataFileInfo nmdfi, nmFileType nmftFileType, string sNodeText, nmDataFileFormat dff, bool allowZeroFileLen, bool bShowFileExistWarning = true, bool bSelect = true)
        {
            try
            {
                bool nodeRenamed = false;
                nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, ndModel);
                int imageIndex;
                if (!nmTvMainHelper.IsGeometryFile(nmdfi))
                {
                    imageIndex = ((nmftFileType == nmFileType.Input) ? nmTvModelIcon.ciImgIndexFileDatIn : ((nmFileType.Transfer == nmftFileType) ? nmTvModelIcon.ciImgIndexFileTransfer : nmTvModelIcon.ciImgIndexFileDatOut));
                }
                else
                {
                    imageIndex = ((nmftFileType == nmFileType.Input) ? nmTvModelIcon.ciImgIndexDataFileGeomIn : ((nmFileType.Transfer == nmftFileType) ? nmTvModelIcon.ciImgIndexDataFileGeomTransfer : nmTvModelIcon.ciImgIndexDataFileGeomOut));
                }
                // Transfer files are classed as InDatFile, so they are stored in InFiles.
                // DataFileProperties relies on this when it looks a transfer node up in InFiles.
                nmProjInfoElemType elemType = (nmftFileType == nmFileType.Input || nmFileType.Transfer == nmftFileType) ? nmProjInfoElemType.InDatFile : nmProjInfoElemType.OutDatFile;
                this.trvMain.BeginUpdate();
                try
                {
                    // Transfer nodes are added without a name check. Other nodes are added only if
                    // the alias is unique across the project; otherwise treeNode is null and the
                    // branch below runs.
                    TreeNode treeNode = (nmFileType.Transfer == nmftFileType) ? nmTvMainHelper.AddChild(ndModel, sNodeText, imageIndex, 0U, nmProjInfoElemType.Mode, -1) : (this.m_ProjInfo.DataFileInfoCheckNameUnique(sNodeText, null) ? nmTvMainHelper.AddChildUnique(this.m_ProjInfo, ndModel, sNodeText, elemType, imageIndex, 0U, -1) : null);
                    if (treeNode == null)
                    {
                        // When the warning is suppressed, a name clash is handled as if OK had
                        // been pressed.
                        DialogResult dialogResult = bShowFileExistWarning ? nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddАlreadyExist, sNodeText), nmMUISupport.nmProjSettingsAutoDataFileAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) : DialogResult.OK;
                        if (DialogResult.Cancel == dialogResult)
                        {
                            return;
                        }
                        treeNode = nmProjSettingsAuto.TvNodeAddChild(this.m_ProjInfo, this.trvMain, ndModel, sNodeText, elemType, imageIndex, 0U, -1);
                        // The text the added node actually carries becomes the file's alias.
                        sNodeText = treeNode.Text;
                        nodeRenamed = true;
                    }
                    if (nmftFileType == nmFileType.Input || nmFileType.Transfer == nmftFileType)
                    {
                        // The node is moved to index InFiles.Count before the file is added on the
                        // lines below, so it lands right after the existing input and transfer
                        // nodes and ahead of the outputs. For example, with 3 files in InFiles the
                        // new node goes to index 3; adding first would put it one slot too far.
                        nmTvMainHelper.MoveNodeOnly(this.trvMain, treeNode.Parent.Nodes, treeNode, modelInfo.InFiles.Count, false);
                    }
                    nmdfi.FileFormat = dff;
                    if (nmProjInfoElemType.InDatFile == elemType)
                    {
                        modelInfo.InFiles.Add(nmdfi);
                    }
                    else
                    {
                        modelInfo.OutFiles.Add(nmdfi);
                    }
                    nmdfi.bAllowZeroFileLen = allowZeroFileLen;
                    nmdfi.Name = treeNode.Text;
                    // The node Tag holds the same uint ID as the file. Other code casts Tag back
                    // to uint to find the file.
                    nmdfi.ID = this.m_ProjInfo.IdNew();
                    treeNode.Tag = nmdfi.ID;
                    nmThreadHlpr.GCCollect();
                    if (bSelect)
                    {
                        this.trvMain.SelectedNode = treeNode;
                    }
                }
                finally
                {
                    this.trvMain.EndUpdate();
                }
                // The notice is shown after EndUpdate, so the tree is repainted before the modal
                // box opens.
                if (nodeRenamed & bShowFileExistWarning)
                {
                    nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddIsAdded, sNodeText), nmMUISupport.nmProjSettingsAutoDataFileAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.DataFileAdd", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// This does nothing unless the node is a model. An idFileSrc of 0 means no source is
        /// preselected.
        /// </summary>
        private void DataFileAddTransferDestination(TreeNode nd, uint idFileSrc = 0U)
        {
            if (!nmTvMainHelper.IsModel(nd))
            {
                return;
            }
            this.DataFileAdd(nmFileType.Transfer, nd, nmDataFileFormat.Text, idFileSrc);
        }

        private void DataFileAddTransferDestination(uint idModelDst, uint idFileSrc = 0U)
        {
            this.DataFileAddTransferDestination(nmTvMainHelper.FindModel(this.m_ProjInfo, this.trvMain, idModelDst), idFileSrc);
        }

        /// <summary>
        /// For the listed integrator model types, a data file can be added only after the model's
        /// project path is set. All other model types always pass.
        /// </summary>
        private bool ChechProjectPathForIntegratorModel(nmModelInfo nmi)
        {
            if (nmi.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW32 || nmi.ModelTypeGuid == nmModelTypeGuides.ANSYSModelW64 || nmi.ModelTypeGuid == nmModelTypeGuides.KOMPAS3DModel || nmi.ModelTypeGuid == nmModelTypeGuides.flowVisionModel || nmi.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel || nmi.ModelTypeGuid == nmModelTypeGuides.SiemensNXModel)
            {
                if (string.IsNullOrEmpty(nmi.GetModelProjectPath()))
                {
                    nmMessageBox.Show(this, "Перед добавлением файла данных требуется загрузить проект интегрируемого инженерноо ПО", "Ошибка настройки", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This collects a new data file through the dialog and validates it before DataFileAdd
        /// puts it in the project and tree.
        /// </summary>
        protected void DataFileAdd(nmFileType nmftFileType, TreeNode nd, nmDataFileFormat dff, uint idFileSrc = 0U)
        {
            if (!this.CheckBeforeChangeProjSettings(false))
            {
                return;
            }
            nmModelInfo nmi = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd);
            if (!this.ChechProjectPathForIntegratorModel(nmi))
            {
                return;
            }
            nmDataFileInfo newDataFile = new nmDataFileInfo();
            using (dlgFileNew dlg = new dlgFileNew())
            {
                dlg.ShowTransferSelectDlgOnStart = (nmFileType.Transfer == nmftFileType);
                dlg.FileFormat = dff;
                dlg.m_nmpiProjInfo = this.m_ProjInfo;
                dlg.Model = nmi;
                dlg.m_imgListMain = ImageListMain;
                dlg.LocalMachine = (nmLocalServerNetMachineInfo.csLocalMachineIP == nmi.IP);
                dlg.FileType = nmftFileType;
                dlg.FileAlias = "";
                if (!string.IsNullOrWhiteSpace(nmi.LocalPath))
                {
                    dlg.DefaultInitDir = Path.GetDirectoryName(nmi.LocalPath);
                }
                // The Mathcad directory is taken from the text after the first '=' in RunKeys,
                // with quotes trimmed. For example, -f="C:\m\calc.xmcd" gives C:\m. Each later
                // rule overrides the one before it, so a Local connection's work path always wins.
                if (nmi.ModelTypeGuid == nmModelTypeGuides.MathcadModel)
                {
                    int eqPos = nmi.RunKeys.IndexOf("=");
                    if (-1 != eqPos)
                    {
                        dlg.DefaultInitDir = Path.GetDirectoryName(nmi.RunKeys.Substring(eqPos + 1).Trim(new char[] { '"' }));
                    }
                }
                if (lornetroConnectionInfoHelper.LoadConnection(nmi.connectionSettingsUID).ConnectionMode == IosoConnectionModes.Local)
                {
                    dlg.DefaultInitDir = nmi.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
                }
                // FileAlias is "" here, so the suggested path is the start directory plus a
                // trailing backslash, for example "C:\m\". An empty directory gives an empty path.
                dlg.FileLocalPath = dlg.DefaultInitDir;
                if (dlg.FileLocalPath.Length > 0)
                {
                    dlg.FileLocalPath += "\\";
                }
                dlg.FileLocalPath += dlg.FileAlias;
                // FlowVision and FLOW3D_XML files default to Unicode encoding. All other formats
                // are left undefined.
                dlg.FileEncoding = ((nmDataFileFormat.FlowVision == dff || nmDataFileFormat.FLOW3D_XML == dff) ? nmFileEncoding.Unicode : nmFileEncoding.NotDefined);
                dlg.TransferFileSrc = ((nmFileType.Transfer == nmftFileType && idFileSrc > 0U) ? this.m_ProjInfo.IdToDataFile(idFileSrc) : null);
                bool accepted = false;
                // The dialog reopens until its input is accepted. Cancel at any point returns with
                // nothing added.
                while (!accepted)
                {
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return;
                    }
                    accepted = true;
                    // No file is excluded, because the new file is not in the project yet.
                    nmDataFileInfo dfiSamePath = this.CheckDataFilePathUnique(nmi.IP, dlg.FileLocalPath, null);
                    if (dfiSamePath != null)
                    {
                        if (DialogResult.No == nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddAlreadyExistOnThisLocalPath, dlg.FileLocalPath, dfiSamePath.Name), nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                        {
                            accepted = false;
                            continue;
                        }
                        // If the clash still exists, a second, differently worded confirmation is
                        // asked. Answering No to either question reopens the dialog.
                        dfiSamePath = this.CheckDataFilePathUnique(nmi.IP, dlg.FileLocalPath, null);
                        if (dfiSamePath != null && DialogResult.No == nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddAlreadyExistOnThisLocalPath2, dlg.FileLocalPath, dfiSamePath.Name), nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                        {
                            accepted = false;
                            continue;
                        }
                    }
                    if (accepted)
                    {
                        newDataFile.LocalPath = dlg.FileLocalPath;
                        newDataFile.Encoding = dlg.FileEncoding;
                        if (nmFileType.Transfer == dlg.FileType)
                        {
                            newDataFile.nmdfiTransferFile = dlg.TransferFileSrc;
                            if (newDataFile.nmdfiTransferFile != null)
                            {
                                newDataFile.nmdfiTransferFile.bCopyFullFile = true;
                            }
                        }
                        else
                        {
                            newDataFile.nmdfiTransferFile = null;
                            // Only non-transfer files load a template. A null result reopens the
                            // dialog.
                            newDataFile.FileTempate = nmProjInfoHelper.FileGetText(this.m_ProjInfo, nmi, newDataFile, true, this, false);
                            if (newDataFile.FileTempate == null)
                            {
                                accepted = false;
                            }
                            else
                            {
                                nmProjInfoHelper.UpdateDataFileInfoLinesCash(newDataFile);
                            }
                        }
                    }
                }
                dff = dlg.FileFormat;
                // A transfer file accepted without a source is dropped without any message.
                if (nmFileType.Transfer == dlg.FileType && null == dlg.TransferFileSrc)
                {
                    return;
                }
                this.DataFileAdd(nd, newDataFile, dlg.FileType, dlg.FileAlias, dff, dlg.AllowZeroFileLen, true, true);
            }
            nmThreadHlpr.GCCollect();
            this.ProjInfoUpdateControls(true);
            nmProjInfoCls.DoAutosaveIfNeed();
        }

        protected void DataFileProperties(TreeNode nd, bool showTransferSelectDlgOnStart = false)
        {
            if (!this.CheckBeforeChangeProjSettings(false))
            {
                return;
            }
            try
            {
                nmModelInfo modelInfo = nmTvMainHelper.ToModelInfo(this.m_ProjInfo, nd.Parent);
                if (modelInfo.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel)
                {
                    nmMessageBox.ShowWarning(this, nmMUISupport.nmProjSettingsAutoDataFilePropertiesPythonErr, nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption);
                }
                else
                {
                    // Transfer files are looked up in InFiles, because that is where DataFileAdd
                    // stores them.
                    nmDataFileInfoCln dataFiles = (nmTvMainHelper.IsFileDatIn(nd) ? modelInfo.InFiles : (nmTvMainHelper.IsTransferFile(nd) ? modelInfo.InFiles : modelInfo.OutFiles));
                    nmDataFileInfo nmdfi = dataFiles.GetItem((uint)nd.Tag);
                    if (isPythonCodeFile(modelInfo, nmdfi))
                    {
                        nmMessageBox.ShowWarning(this, nmMUISupport.nmProjSettingsAutoDataFilePropertiesPythonErr2, nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption);
                    }
                    else
                    {
                        string sFileContent = null;
                        DialogResult dialogResult = DialogResult.OK;
                        string fileAlias = "";
                        bool verifyTemplate = false;
                        // All edits go to a copy. Cancelling returns before CopyTo, so the
                        // project's file info is changed only after the dialog is accepted.
                        nmDataFileInfo dfiCopy = nmdfi.CreateCopy();
                        nmDataFileInfo transferFile = nmTvMainHelper.IsTransferFile(nd) ? nmdfi.nmdfiTransferFile : null;
                        using (dlgFileNew dlg = new dlgFileNew(this.PasswordProtected))
                        {
                            dlg.ShowTransferSelectDlgOnStart = showTransferSelectDlgOnStart;
                            dlg.DisableUseXMLBox = true;
                            dlg.FileFormat = dfiCopy.FileFormat;
                            dlg.m_nmpiProjInfo = this.m_ProjInfo;
                            dlg.Model = modelInfo;
                            dlg.m_imgListMain = ImageListMain;
                            dlg.CurFileID = dfiCopy.ID;
                            dlg.LocalMachine = (nmLocalServerNetMachineInfo.csLocalMachineIP == modelInfo.IP);
                            dlg.DefaultInitDir = Path.GetDirectoryName(dfiCopy.LocalPath);
                            if (dlg.DefaultInitDir.Length <= 0)
                            {
                                if (!string.IsNullOrWhiteSpace(modelInfo.LocalPath))
                                {
                                    dlg.DefaultInitDir = Path.GetDirectoryName(modelInfo.LocalPath);
                                }
                                if (modelInfo.ModelTypeGuid == nmModelTypeGuides.MathcadModel)
                                {
                                    int eqPos = modelInfo.RunKeys.IndexOf("=");
                                    if (-1 != eqPos)
                                    {
                                        dlg.DefaultInitDir = Path.GetDirectoryName(modelInfo.RunKeys.Substring(eqPos + 1).Trim(new char[] { '"' }));
                                    }
                                }
                            }
                            dlg.TransferFileSrc = transferFile;
                            string fileAlias2 = (dlg.FileAlias = dfiCopy.Name);
                            dlg.AllowZeroFileLen = dfiCopy.bAllowZeroFileLen;
                            string fileLocalPath = (dlg.FileLocalPath = dfiCopy.LocalPath);
                            nmFileEncoding fileEncoding = (dlg.FileEncoding = dfiCopy.Encoding);
                            dlg.FileType = (nmTvMainHelper.IsFileDatIn(nd) ? nmFileType.Input : (nmTvMainHelper.IsTransferFile(nd) ? nmFileType.Transfer : nmFileType.Output));
                            bool accepted = false;
                            while (!accepted)
                            {
                                dialogResult = dlg.ShowDialog(this);
                                if (DialogResult.OK != dialogResult)
                                {
                                    dlg.FileAlias = fileAlias2;
                                    dfiCopy.LocalPath = fileLocalPath;
                                    dfiCopy.Encoding = fileEncoding;
                                    return;
                                }
                                accepted = true;
                                fileAlias = dlg.FileAlias;
                                string fileAliasName = fileAlias.ToUpper();
                                // Alias uniqueness ignores the edited file itself. Transfer files
                                // are exempt from it.
                                if (!this.m_ProjInfo.DataFileInfoCheckNameUnique(fileAliasName, nmdfi) && dlg.FileType != nmFileType.Transfer)
                                {
                                    nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAlreadyExistWitchThisAlias, fileAlias, this.m_ProjInfo.GetDataFileInfoByAliasName(fileAliasName).LocalPath), nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    accepted = false;
                                }
                                else if (string.Compare(fileLocalPath, dlg.FileLocalPath, true) != 0)
                                {
                                    nmDataFileInfo dfiSamePath = this.CheckDataFilePathUnique(modelInfo.IP, dlg.FileLocalPath, nmdfi);
                                    if (dfiSamePath != null && DialogResult.No == nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddAlreadyExistOnThisLocalPath, dlg.FileLocalPath, dfiSamePath.Name), nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                                    {
                                        accepted = false;
                                        continue;
                                    }
                                }
                                if (accepted)
                                {
                                    nmDataFileInfo nmdfiTransferFile = dlg.TransferFileSrc;
                                    dfiCopy.Name = fileAlias;
                                    dfiCopy.LocalPath = dlg.FileLocalPath;
                                    // When a transfer file gets a source for the first time, its
                                    // encoding, format and zero-length setting are taken from the
                                    // source, not from the dialog.
                                    if (nmFileType.Transfer == dlg.FileType && null != nmdfiTransferFile && null == dfiCopy.nmdfiTransferFile)
                                    {
                                        dfiCopy.Encoding = nmdfiTransferFile.Encoding;
                                        dfiCopy.FileFormat = nmdfiTransferFile.FileFormat;
                                        dfiCopy.bAllowZeroFileLen = nmdfiTransferFile.bAllowZeroFileLen;
                                    }
                                    else
                                    {
                                        dfiCopy.Encoding = dlg.FileEncoding;
                                        dfiCopy.FileFormat = dlg.FileFormat;
                                        dfiCopy.bAllowZeroFileLen = dlg.AllowZeroFileLen;
                                    }
                                    if (nmFileType.Transfer == dlg.FileType && null != nmdfiTransferFile)
                                    {
                                        dfiCopy.nmdfiTransferFile = nmdfiTransferFile;
                                        dfiCopy.nmdfiTransferFile.bCopyFullFile = true;
                                    }
                                    else if (nmFileEncoding.Binary == dfiCopy.Encoding)
                                    {
                                        dfiCopy.FileTempate = "";
                                    }
                                    else
                                    {
                                        dfiCopy.nmdfiTransferFile = null;
                                        verifyTemplate = (DialogResult.Yes == nmMessageBox.ShowQuestionYesNo(nmMUISupport.nmProjSettingsVerifyDataFileAndTemplate));
                                        if (verifyTemplate)
                                        {
                                            // If loading fails, accepted stays false and the
                                            // dialog reopens.
                                            accepted = this.m_ProjInfo.FileLoad(modelInfo, dfiCopy, this, out sFileContent);
                                        }
                                    }
                                }
                            }
                        }
                        // The accepted copy is committed into the project's file info here, after
                        // the dialog has closed.
                        nmDataFileInfo.CopyTo(dfiCopy, nmdfi);
                        // A non-transfer file that has no template yet takes the loaded content
                        // directly, without the parameter check.
                        if ((nmdfi.FileTempate == null || nmdfi.FileTempate.Length <= 0) && nmdfi.nmdfiTransferFile == null)
                        {
                            nmdfi.FileTempate = sFileContent;
                            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
                            this.m_ProjInfo.ReloadDefaultParamValues(modelInfo, nmdfi);
                        }
                        else if (verifyTemplate && nmdfi.FileTempate != sFileContent && nmdfi.nmdfiTransferFile == null)
                        {
                            dialogResult = nmMessageBox.Show(this, nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateNewFileFound, nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                            if (DialogResult.Yes == dialogResult)
                            {
                                bool paramsValid = false;
                                if (nmdfi.FileFormat == nmDataFileFormat.Text)
                                {
                                    paramsValid = this.m_ProjInfo.ParamsFromFileTextCheck(modelInfo, nmdfi, sFileContent);
                                }
                                if (nmdfi.FileFormat == nmDataFileFormat.FlowVision)
                                {
                                    paramsValid = this.m_ProjInfo.ParamsFromFileFVXMLTextCheck(modelInfo, nmdfi, sFileContent);
                                }
                                else if (nmdfi.FileFormat == nmDataFileFormat.XML)
                                {
                                    paramsValid = this.m_ProjInfo.ParamsFromFileXMLTextCheck(modelInfo, nmdfi, sFileContent);
                                }
                                else if (nmdfi.FileFormat == nmDataFileFormat.FLOW3D_XML)
                                {
                                    paramsValid = this.m_ProjInfo.ParamsFromFileFLOW3DXMLTextCheck(modelInfo, nmdfi, sFileContent);
                                }
                                if (paramsValid)
                                {
                                    nmdfi.FileTempate = sFileContent;
                                    nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
                                    this.m_ProjInfo.ReloadDefaultParamValues(modelInfo, nmdfi);
                                }
                            }
                        }
                        // The new name is passed on to the transfer files linked to this file
                        // before the tree is rebuilt around its ID.
                        this.m_ProjInfo.SetNameToTransferFilesByDataFileInfo(nmdfi);
                        nd.Text = fileAlias;
                        this.UpdateTree(this.trvMain, true, nmdfi.ID);
                        this.ProjInfoUpdateControls(true);
                        nmProjInfoCls.DoAutosaveIfNeed();
                    }
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.DataFileProperties", ex, true);
                throw new Exception(ex.Message, ex);
            }
        }
#endif

        /// <summary>
        /// A Python model's source file is paired with a .input file and a .output file of the same
        /// base name. Only the file name is compared, ignoring case. For example, source
        /// C:\p\calc.py matches D:\x\CALC.INPUT.
        /// </summary>
        private static bool isPythonCodeFile(nmModelInfo nmmi, nmDataFileInfo nmdfi)
        {
            if (nmmi == null || nmdfi == null || nmmi.ModelTypeGuid != nmModelTypeGuides.PYTHONModel)
            {
                return false;
            }
            nmModelInfo.CustomProperty customProperty;
            if (!nmmi.CustomProperties.TryGetValue(nmCustomPropertiesNames.csPythonSourceFileName, out customProperty))
            {
                return false;
            }
            string otherFileName = Path.GetFileNameWithoutExtension(customProperty.value) + ".input";
            string outputFileName = Path.GetFileNameWithoutExtension(customProperty.value) + ".output";
            string fileName = Path.GetFileName(nmdfi.LocalPath);
            return fileName.Equals(otherFileName, StringComparison.InvariantCultureIgnoreCase) || fileName.Equals(outputFileName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// A selectNodeID of 0 means "keep the current selection", and this works only when the
        /// selected node's Tag is a uint. The selection is reapplied after the saved state has been
        /// loaded, so the selection takes precedence.
        /// </summary>
#if false // repeat of nmProjSettingsAuto.DataFiles.cs
        private void UpdateTree(nmTreeView trv = null, bool restoreTrvStatus = true, uint selectNodeID = 0U)
        {
            this.SetRedraw(false);
            if (trv == null)
            {
                trv = this.trvMain;
            }
            trv.BeginUpdate();
            try
            {
                if (selectNodeID <= 0U)
                {
                    TreeNode selectedNode = trv.SelectedNode;
                    selectNodeID = ((selectedNode != null && selectedNode.Tag != null && selectedNode.Tag is uint) ? ((uint)selectedNode.Tag) : 0U);
                }
                if (restoreTrvStatus)
                {
                    this.SaveTrvStatus(trv);
                }
                try
                {
                    nmTvMainHelper.Init(trv);
                    if (this.m_ProjInfo != null)
                    {
                        this.m_ProjInfo.SynchronizeModels();
                        this.UpdateMainTreeByDefault();
                    }
                }
                finally
                {
                    if (restoreTrvStatus)
                    {
                        this.LoadTrvStatus(trv);
                    }
                    if (selectNodeID > 0U)
                    {
                        TreeNode treeNode = nmTvMainHelper.Find(trv.Nodes, selectNodeID);
                        if (treeNode != null)
                        {
                            trv.SelectedNode = treeNode;
                        }
                    }
                }
            }
            finally
            {
                // EndUpdate and redraw are restored even if the rebuild throws.
                trv.EndUpdate();
                this.SetRedraw(true);
            }
        }

        /// <summary>
        /// Unlike the other members here, exceptions are logged and not rethrown. The selection is
        /// not restored.
        /// </summary>
        private void UpdateTreeDisableSelection(nmTreeView trvMain, bool RestoreTrvStatus = true)
        {
            try
            {
                if (RestoreTrvStatus)
                {
                    this.SaveTrvStatus(trvMain);
                }
                trvMain.BeginUpdate();
                nmTvMainHelper.Init(trvMain);
                if (this.m_ProjInfo != null)
                {
                    this.m_ProjInfo.SynchronizeModels();
                    nmTvMainHelper.Update(trvMain, this.m_ProjInfo, true, true, true, true, null, iosoProjTemplateType.CommonTemplate, true, false, false, true, true, true, false);
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmProjSettingsAuto.UpdateTreeDisableSelection", ex, true);
            }
            finally
            {
                trvMain.EndUpdate();
                if (RestoreTrvStatus)
                {
                    this.LoadTrvStatus(trvMain);
                }
            }
        }
#endif
    }
}
