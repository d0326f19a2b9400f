/*
 * Lets the user remove engineering models and add or edit the data files attached to them, keeping
 * the project data in m_ProjInfo and the tree view trvMain in step. Each editing entry point first
 * passes a gate such as CheckBeforeChangeProjSettings, a model-type check or a confirmation box.
 * Then, where there is one, it loops on a dlgFileNew dialog until the input is accepted or
 * cancelled. It checks alias and local-path uniqueness through CheckDataFilePathUnique and
 * DataFileInfoCheckNameUnique before changing a model's InFiles or OutFiles and the matching tree
 * node. Input and transfer files share a model's InFiles collection, while output files go to
 * OutFiles, and each file node's Tag holds its record's uint ID. After a change the methods call
 * ProjInfoUpdateControls and DoAutosaveIfNeed, and UpdateTree rebuilds the whole tree from the
 * project while keeping its expand state and selection.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Newtonsoft.Json;

using nmNetworkTools;

using nmMUI;

using nmProjInfo;
using nmWinControls;
using nmShared;
using nmSharedConst;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, IDetailControl
    {
        #region РАБОТА С ИНЖЕНЕРНЫМИ МОДЕЛЯМИ
        /// <summary>
        /// Removes the model behind a tree node only after every gate passes in turn: the node
        /// resolves to a model, the user accepts losing its parameters in formulas,
        /// CheckBeforeChangeProjSettings(true) agrees, no transfer link uses the model, and the
        /// user answers OK. Any failed gate returns false with the project unchanged; true means
        /// the model, its processes and its tree nodes are gone.
        /// </summary>
        protected bool ModelRemove(System.Windows.Forms.TreeNode nd)
        {
            nmProjInfo.nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
            if (null == nmmi)
            {
                return false;
            }
            // FindParamsInFormulas gathers the formula references to this model's parameters, and
            // the user must agree to their deletion before anything else is checked.
            if (!nmFrmlHelper.ConfirmDeleteParamsInFormulas(
                    this,
                    m_ProjInfo,
                    nmFrmlHelper.FindParamsInFormulas(m_ProjInfo, nmmi)))
            {
                return false;
            }

            if (!CheckBeforeChangeProjSettings(true))
            {
                return false;
            }

            // A model that takes part in a file transfer cannot be removed; the user sees an error
            // and nothing is changed.
            if (m_ProjInfo.CheckModelForTransfersExists(nmmi))
            {
                nmMessageBox.Show(this, nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_CannotRemoveModelBecauseTransferLinkExists_Message,
                    nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_ModelRemove_Caption,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }

            System.Windows.Forms.DialogResult dlgr = nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoModelRemoveText, nmmi.Name),
                    nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_ModelRemove_Caption, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question);
            if (DialogResult.Cancel == dlgr)
            {
                return false;
            }

            // Selection handling is switched off while nodes are removed, so the AfterSelect logic
            // does not run on half-removed state. The old value is restored in finally rather than
            // set to false, so an outer caller's suppression survives.
            bool til = _trvMain_AfterSelect_Ignore;
            _trvMain_AfterSelect_Ignore = true;

            try
            {
                // The model's processes are keyed by its ID cast to int, and they are dropped
                // together with the model.
                m_ProjInfo.ModelsProcesses.List.Remove((int)nmmi.ID); // $1017 23.11.2012 Удаление модели должно удалить процесса модели
                // The parent's node collection is taken before nd is removed, because a removed
                // WinForms TreeNode no longer has a Parent. The loop-back search below needs these
                // siblings.
                System.Windows.Forms.TreeNodeCollection pnt = nd.Parent.Nodes;
                m_ProjInfo.Models.RemoveAt(m_ProjInfo.Models.IndexOf(nmmi));
                m_ProjInfo.RaiseOnNeedUpdateWatchFilesList();
                TvNodeRemove(trvMain, nd);
                // A loop model also has a loop-back anchor node among its siblings. The anchor is
                // recognised by the ciImgIndexLoopBackAncor image index and by a Tag equal to the
                // model ID. Only the first match is removed, and the break also stops enumerating
                // a collection that was just changed.
                if (nmProjInfo.nmModelTypeGuides.Loop == nmmi.ModelTypeGuid)
                {
                    foreach (System.Windows.Forms.TreeNode ndBA in pnt)
                    {
                        if (null == ndBA)
                        {
                            continue;
                        }
                        if (nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor != ndBA.ImageIndex)
                        {
                            continue;
                        }
                        if ((uint)ndBA.Tag != nmmi.ID)
                        {
                            continue;
                        }
                        TvNodeRemove(trvMain, ndBA);
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are logged and rethrown with the same message. The finally block still
                // restores the selection flag and autosaves, so the selection flag is restored
                // even when removal fails.
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.ModelRemove", ex, true);
                throw new System.Exception(ex.Message, ex);
            }
            finally
            {
                _trvMain_AfterSelect_Ignore = til;
                nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            }
            // Because AfterSelect was suppressed during removal, the handler is called by hand for
            // whatever node is now selected once the controls are refreshed.
            ProjInfoUpdateControls(true);
            OnTrvMainAfterSelect(trvMain.SelectedNode);
            return true;
        }

        /// <summary>
        /// Only SrcFile maps to DataFileIn; every other element type, DstFile included, maps to
        /// DataFileOut.
        /// </summary>
        protected nmProjInfo.nmFileType FileTypeFromElemType(nmProjInfo.nmProjInfoElemType nmpiet)
        {
            return (nmProjInfo.nmProjInfoElemType.SrcFile != nmpiet) ? nmProjInfo.nmFileType.DataFileOut : nmProjInfo.nmFileType.DataFileIn;
        }

        /// <summary>
        /// Returns the first file in the collection whose local path equals sLocalPath ignoring
        /// case, or null. It skips nmdfiExcept and every file that has a transfer source. The
        /// machine is compared against the owning model's IP, not a per-file value. Null arguments
        /// become "", so they match only an empty path or IP. Example: "c:\work\in.txt" matches
        /// "C:\Work\IN.TXT" when the model's IP equals sLocalMachine.
        /// </summary>
        protected nmProjInfo.nmDataFileInfo CheckDataFilePathUnique(nmProjInfo.nmModelInfo nmmi, nmProjInfo.nmDataFileInfoCln nmdfiCln, string sLocalMachine, string sLocalPath, nmProjInfo.nmDataFileInfo nmdfiExcept)
        {
            string sDataFilePathUpper = sLocalPath==null ? "" : sLocalPath.ToUpper();    // $1133
            string sLocalMachineUpper = sLocalMachine == null ? "" : sLocalMachine.ToUpper();
            foreach (nmProjInfo.nmDataFileInfo nmdfi in nmdfiCln)
            {
                if (nmdfiExcept == nmdfi)
                {
                    continue;
                }

                if (nmdfi.nmdfiTransferFile != null)
                {
                    continue;
                }

                if (nmdfi.LocalPath.ToUpper().Equals(sDataFilePathUpper) && nmmi.IP.ToUpper().Equals(sLocalMachineUpper))
                {
                    return nmdfi;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches all models in m_ProjInfo.Models order, the InFiles of each model before its
        /// OutFiles, and stops at the first conflict. The result is null when no file outside
        /// nmdfiExcept uses the path on that machine.
        /// </summary>
        protected nmProjInfo.nmDataFileInfo CheckDataFilePathUnique(string sLocalMachine, string sLocalPath, nmProjInfo.nmDataFileInfo nmdfiExcept)
        {
            nmProjInfo.nmDataFileInfo nmdfi = null;
            foreach (nmProjInfo.nmModelInfo nmmi in m_ProjInfo.Models)
            {
                nmdfi = CheckDataFilePathUnique(nmmi, nmmi.InFiles, sLocalMachine, sLocalPath, nmdfiExcept);
                if (null == nmdfi)
                {
                    nmdfi = CheckDataFilePathUnique(nmmi, nmmi.OutFiles, sLocalMachine, sLocalPath, nmdfiExcept);
                }
                if (null != nmdfi)
                {
                    break;
                }
            }
            return nmdfi;
        }

        /// <summary>
        /// Attaches an already filled nmdfi to a model: it creates the tree node, adds the record
        /// to InFiles or OutFiles, assigns a new ID and links node and record through Tag. The
        /// dialog-driven DataFileAdd overload calls it after the user has confirmed the file, and
        /// callers may turn off the name-clash prompts and the selection of the new node.
        /// </summary>
        protected void DataFileAdd(System.Windows.Forms.TreeNode ndModel, nmProjInfo.nmDataFileInfo nmdfi, nmProjInfo.nmFileType nmftFileType, string sNodeText, nmProjInfo.nmDataFileFormat dff, bool allowZeroFileLen, bool bShowFileExistWarning = true, bool bSelect = true)
        {
            try
            {
                bool blShowFileExistMessage = false;
                nmProjInfo.nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, ndModel);
                int iImageIndex = 0;
                if (!nmTvMainHelper.IsGeometryFile(nmdfi))
                {
                    // The icon is picked on two axes: geometry or plain file, then input, transfer
                    // or output. For example, a plain file of type DataFileTransfer gets
                    // ciImgIndexFileTransfer, and a geometry file of type DataFileOut gets
                    // ciImgIndexDataFileGeomOut.
                    iImageIndex = nmftFileType == nmProjInfo.nmFileType.DataFileIn ? nmSharedConst.nmTvModelIcon.ciImgIndexFileDatIn : nmProjInfo.nmFileType.DataFileTransfer == nmftFileType ? nmSharedConst.nmTvModelIcon.ciImgIndexFileTransfer : nmSharedConst.nmTvModelIcon.ciImgIndexFileDatOut;
                }
                else
                {
                    iImageIndex = nmftFileType == nmProjInfo.nmFileType.DataFileIn ? nmSharedConst.nmTvModelIcon.ciImgIndexDataFileGeomIn : nmProjInfo.nmFileType.DataFileTransfer == nmftFileType ? nmSharedConst.nmTvModelIcon.ciImgIndexDataFileGeomTransfer : nmSharedConst.nmTvModelIcon.ciImgIndexDataFileGeomOut;
                }
                // Input and transfer files are both source elements; only output files are
                // destination elements.
                nmProjInfo.nmProjInfoElemType pit = nmFileType.DataFileIn == nmftFileType || nmProjInfo.nmFileType.DataFileTransfer == nmftFileType ? nmProjInfo.nmProjInfoElemType.SrcFile : nmProjInfo.nmProjInfoElemType.DstFile;

                trvMain.BeginUpdate();
                try
                {
                    // Transfer nodes are added without any name check. Other nodes need a
                    // project-wide unique name, and ndChild stays null when the name is already
                    // used or when AddChildUnique refuses it.
                    System.Windows.Forms.TreeNode ndChild = nmProjInfo.nmFileType.DataFileTransfer == nmftFileType ?
                        nmTvMainHelper.AddChild(ndModel, sNodeText, iImageIndex, (uint)0) : m_ProjInfo.DataFileInfoCheckNameUnique(sNodeText, null) ?
                        nmTvMainHelper.AddChildUnique(m_ProjInfo, ndModel, sNodeText, pit, iImageIndex, 0) : null;
                    // On a name clash the user may cancel, or with warnings off OK is assumed.
                    // TvNodeAddChild then creates the node, and its Text is read back because the
                    // stored name must match the node, which may differ from the requested text.
                    if (null == ndChild)
                    {
                        DialogResult ddlg = bShowFileExistWarning ? nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddАlreadyExist, sNodeText), nmMUISupport.nmProjSettingsAutoDataFileAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) :
                            DialogResult.OK;
                        if (DialogResult.Cancel == ddlg)
                        {
                            return;
                        }
                        ndChild = TvNodeAddChild(m_ProjInfo, trvMain, ndModel, sNodeText, pit, iImageIndex, 0);
                        sNodeText = ndChild.Text;
                        blShowFileExistMessage = true;
                    }
                    // The new input or transfer node is moved to the index equal to the count of
                    // input files before this record is added. With two inputs already present,
                    // for example, it goes to index 2, right after them.
                    if (nmftFileType == nmProjInfo.nmFileType.DataFileIn || nmProjInfo.nmFileType.DataFileTransfer == nmftFileType)
                    {
                        nmTvMainHelper.MoveNodeOnly(
                            trvMain,
                            ndChild.Parent.Nodes,
                            ndChild,
                            nmmi.InFiles.Count,
                            false);

                    }
                    nmdfi.FileFormat = dff;

                    // This uses the same split as the icon: transfer files are stored with inputs
                    // in InFiles.
                    if (nmftFileType == nmProjInfo.nmFileType.DataFileIn || nmProjInfo.nmFileType.DataFileTransfer == nmftFileType)
                    {
                        nmmi.InFiles.Add(nmdfi);
                    }
                    else
                    {
                        nmmi.OutFiles.Add(nmdfi);
                    }
                    nmdfi.bAllowZeroFileLen = allowZeroFileLen;

                    // The record's name follows the node text, which may have been replaced above.
                    // The fresh ID is stored in Tag, which DataFileProperties and UpdateTree later
                    // read back as a uint to find the record.
                    nmdfi.Name = ndChild.Text;
                    nmdfi.ID = m_ProjInfo.IdNew();
                    ndChild.Tag = nmdfi.ID;

                    nmThreadHlpr.GCCollect();

                    if (bSelect)
                    {
                        trvMain.SelectedNode = ndChild;
                    }
                }
                finally
                {
                    trvMain.EndUpdate();
                }

                // The report of the replacement name is shown only when the name had to change and
                // warnings are on. It runs after EndUpdate, outside the tree update.
                if(blShowFileExistMessage && bShowFileExistWarning)
                {
                    nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddIsAdded, sNodeText), nmMUISupport.nmProjSettingsAutoDataFileAddCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (System.Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.DataFileAdd", ex, true);
                throw new System.Exception(ex.Message, ex);
            }
        }

        /// <summary>
        /// Adds a transfer destination file in complex format to a model node and ignores non-model
        /// nodes. An idFileSrc of 0 means that no source file is chosen in advance.
        /// </summary>
        private void DataFileAddTransferDestination(System.Windows.Forms.TreeNode nd, uint idFileSrc = 0)
        {
            if (!nmTvMainHelper.IsModel(nd))
            {
                return;
            }
            DataFileAdd(nmProjInfo.nmFileType.DataFileTransfer, nd, nmProjInfo.nmDataFileFormat.Cplx, idFileSrc);
        }

        /// <summary>
        /// Finds the model node by ID in trvMain and then behaves like the node-based overload.
        /// </summary>
        private void DataFileAddTransferDestination(uint idModelDst, uint idFileSrc = 0)
        {
            DataFileAddTransferDestination(nmTvMainHelper.FindModel(m_ProjInfo, trvMain, idModelDst), idFileSrc);
        }

        /// <summary>
        /// Returns true at once for every model type outside the six listed. A listed type also
        /// needs a non-empty model project path; otherwise the user is told to load the project
        /// first, and false stops the add.
        /// </summary>
        private bool ChechProjectPathForIntegratorModel(nmModelInfo nmi)
        {
            if (!(nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.ANSYSModelW32 ||
                 nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.ANSYSModelW64 ||
                 nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel ||
                 nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.flowVisionModel ||
                 nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.mcrsftExcelModel ||
                 nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.SiemensNXModel))
            {
                return true;
            }

            if (String.IsNullOrEmpty(nmi.GetModelProjectPath()))
            {
                nmMessageBox.Show(this, "Перед добавлением файла данных требуется загрузить проект интегрируемого инженерноо ПО", "Ошибка настройки", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds a new data file to the model behind nd through the dlgFileNew dialog. The project
        /// is not changed until the dialog loop accepts a path and, for non-transfer files, a
        /// template has been read; only then is the node-based DataFileAdd called. Cancelling at
        /// any stage returns with nothing added and no autosave.
        /// </summary>
        protected void DataFileAdd(nmProjInfo.nmFileType nmftFileType, System.Windows.Forms.TreeNode nd, nmProjInfo.nmDataFileFormat dff, uint idFileSrc = 0)
        {
            if (!CheckBeforeChangeProjSettings(false))
            {
                return;
            }

            nmProjInfo.nmModelInfo nmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
            if (!ChechProjectPathForIntegratorModel(nmi))
            {
                return;
            }
            if (nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
            {
                nmMessageBox.Show(this, nmMUI.nmMUISupport.nmProjSettingsAutoDataFileAddPytonErr, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return;
            }
            nmProjInfo.nmDataFileInfo nmdfi = new nmProjInfo.nmDataFileInfo();
            using (nmProjSettings.dlgFileNew dlgFileNew = new nmProjSettings.dlgFileNew())
            {
                // When adding a transfer file, the dialog opens straight into choosing the
                // transfer source.
                dlgFileNew.ShowTransferSelectDlgOnStart = nmftFileType == nmProjInfo.nmFileType.DataFileTransfer;

                dlgFileNew.FileFormat = dff;

                dlgFileNew.m_nmpiProjInfo = m_ProjInfo;
                dlgFileNew.Model = nmi;

                dlgFileNew.m_imgListMain = ImageListMain;

                // The dialog treats the model as local only when its IP equals the local-machine
                // constant.
                dlgFileNew.LocalMachine = (nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP == nmi.IP);

                dlgFileNew.FileType = nmftFileType;
                dlgFileNew.FileAlias = "";

                // The start folder is chosen by rules that override one another in order. First
                // comes the model file's folder. For Mathcad models, the path after the first '='
                // in RunKeys with quotes trimmed replaces it. For co-simulation connections, the
                // custom local work path replaces both. For example, RunKeys /f="C:\calc\m.xmcd"
                // gives C:\calc.
                if (!string.IsNullOrWhiteSpace(nmi.LocalPath))
                {
                    dlgFileNew.DefaultInitDir = Path.GetDirectoryName(nmi.LocalPath);
                }

                if (nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.MathcadModel)
                {
                    int iIndexOfEqList = nmi.RunKeys.IndexOf("=");
                    if (-1 != iIndexOfEqList)
                    {
                         dlgFileNew.DefaultInitDir = Path.GetDirectoryName(nmi.RunKeys.Substring(iIndexOfEqList + 1).Trim(new char[] { '"' }));
                    }
                }

                if (nmShared.lornetroConnectionInfoHelper.LoadConnection(nmi.connectionSettingsUID).ConnectionMode == nmShared.IosoConnectionModes.CoSimulation)
                {
                    dlgFileNew.DefaultInitDir = nmi.CustomProperties[nmSharedConst.nmCustomPropertiesNames.csLocalWorkPath].value;
                }

                // The start path is the folder, plus a backslash when the folder is not empty,
                // plus the alias, which is empty here. So C:\calc becomes "C:\calc\", and an empty
                // folder gives "".
                dlgFileNew.FileLocalPath = dlgFileNew.DefaultInitDir;
                if (dlgFileNew.FileLocalPath.Length > 0)
                {
                    dlgFileNew.FileLocalPath = dlgFileNew.FileLocalPath + "\\";
                }
                dlgFileNew.FileLocalPath = dlgFileNew.FileLocalPath + dlgFileNew.FileAlias;
                // FVXML and Flow3d files default to Unicode; every other format defaults to ANSI.
                dlgFileNew.FileEncoding = nmProjInfo.nmDataFileFormat.FVXML == dff || nmProjInfo.nmDataFileFormat.Flow3d == dff ?
                    nmSharedConst.nmFileEncoding.Unicode : nmSharedConst.nmFileEncoding.ANSI;
                // A source file is preselected only for transfers with a non-zero idFileSrc;
                // otherwise the dialog starts with no source.
                dlgFileNew.TransferFileSrc = (nmFileType.DataFileTransfer == nmftFileType) && (idFileSrc != 0) ? m_ProjInfo.IdToDataFile(idFileSrc) : null;

                // In this loop tryAgain set to true means the input was accepted and the loop
                // ends, and false reopens the dialog with the user's last entries. A cancelled
                // dialog leaves the method with nmdfi discarded.
                bool tryAgain = false;
                while(!tryAgain)
                {
                    if (DialogResult.OK != dlgFileNew.ShowDialog(this))
                    {
                        return;
                    }

                    tryAgain = true;

                    // If another file already uses this path on the model's machine, the user is
                    // asked twice. The second question uses the second message text, and the
                    // lookup is repeated with the same inputs. A No to either question reopens the
                    // dialog.
                    nmProjInfo.nmDataFileInfo nmdfiExists = CheckDataFilePathUnique(nmi.IP, dlgFileNew.FileLocalPath, null);
                    if (null != nmdfiExists)
                    {
                        if (DialogResult.No == nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddAlreadyExistOnThisLocalPath, dlgFileNew.FileLocalPath, nmdfiExists.Name), nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                        {
                            tryAgain = false;
                            continue;
                        }
                        nmdfiExists = CheckDataFilePathUnique(nmi.IP, dlgFileNew.FileLocalPath, null);
                        if ((null != nmdfiExists) && (DialogResult.No == nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoDataFileAddAlreadyExistOnThisLocalPath2, dlgFileNew.FileLocalPath, nmdfiExists.Name), nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning)))
                        {
                            tryAgain = false;
                            continue;
                        }
                    }

                    if (!tryAgain)
                    {
                        continue;
                    }

                    nmdfi.LocalPath = dlgFileNew.FileLocalPath;
                    nmdfi.Encoding = dlgFileNew.FileEncoding;

                    // A transfer file only links to its source and marks that source to be copied
                    // whole. Any other file has its template text read through FileGetText; a null
                    // result reopens the dialog, and a template refreshes the cached lines.
                    if (nmProjInfo.nmFileType.DataFileTransfer == dlgFileNew.FileType)
                    {
                        nmdfi.nmdfiTransferFile = dlgFileNew.TransferFileSrc;
                        if (null != nmdfi.nmdfiTransferFile)
                        {
                            nmdfi.nmdfiTransferFile.bCopyFullFile = true;
                        }
                    }
                    else
                    {
                        nmdfi.nmdfiTransferFile = null;
                        nmdfi.FileTempate = nmProjInfo.nmProjInfoHelper.FileGetText(m_ProjInfo, nmi, nmdfi, true, this);
                        if (null == nmdfi.FileTempate)
                        {
                            tryAgain = false;
                        }
                        else
                        {
                            nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
                        }
                    }
                }

                // The format is read back because the user may have changed it in the dialog. A
                // transfer confirmed without a source is dropped here without being added.
                dff = dlgFileNew.FileFormat;
                if ((nmFileType.DataFileTransfer == dlgFileNew.FileType) && (null == dlgFileNew.TransferFileSrc))
                {
                    return;
                }

                // The dialog alias becomes the node text. Default arguments keep the name-clash
                // prompts on and select the new node.
                DataFileAdd(nd, nmdfi, dlgFileNew.FileType, dlgFileNew.FileAlias, dff, dlgFileNew.AllowZeroFileLen);

            }

            nmThreadHlpr.GCCollect();

            ProjInfoUpdateControls(true);
            nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
        }

        // показываем свойства файла данных
        protected void DataFileProperties(System.Windows.Forms.TreeNode nd, bool showTransferSelectDlgOnStart = false)
        {
            // Edits the data file behind a file node through dlgFileNew, working on a copy. The
            // copy is written back to the real record only after the dialog loop ends with
            // acceptance; early returns leave the record as it was, though the finally block still
            // autosaves.
            if (!CheckBeforeChangeProjSettings(false))
            {
                return;
            }

            try
            {
                // File nodes sit directly under their model node, so the model comes from the
                // parent.
                nmProjInfo.nmModelInfo nmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent);
                if (nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
                {
                    nmMessageBox.ShowWarning(this, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesPythonErr, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption);
                    return;
                }
                // Transfer nodes, like input nodes, look up their record in InFiles by the uint ID
                // held in Tag.
                nmProjInfo.nmDataFileInfoCln nmdfiCln = nmTvMainHelper.IsFileDatIn(nd) ? nmi.InFiles : (nmTvMainHelper.IsTransferFile(nd) ? nmi.InFiles : nmi.OutFiles);
                nmProjInfo.nmDataFileInfo nmdfi = nmdfiCln.GetItem((uint)nd.Tag);
                // For Python models, the files named after the source file with .input and .output
                // extensions cannot be edited. With source calc.py, for example, calc.input and
                // calc.output are refused, using a case-sensitive compare.
                if (nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.PYTHONModel && nmi.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csPythonSourceFileName, out nmModelInfo.CustomProperty localModelWorkPath))
                {
                    string inFileName = Path.GetFileNameWithoutExtension(localModelWorkPath.value) + ".input";
                    string outFileName = Path.GetFileNameWithoutExtension(localModelWorkPath.value) + ".output";
                    string curFileName = Path.GetFileName(nmdfi.LocalPath);
                    if (curFileName.Equals(inFileName) || curFileName.Equals(outFileName))
                    {
                        nmMessageBox.ShowWarning(this, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesPythonErr2, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption);
                        return;
                    }
                }

                string sTemplate = null;
                System.Windows.Forms.DialogResult dlgr = System.Windows.Forms.DialogResult.OK;
                string sNodeText = "";
                bool bFoundNewFile = false;

                // All dialog results go into nmdfiBackup. CopyTo moves them into nmdfi only after
                // the loop ends, so a cancel leaves the real record untouched.
                nmProjInfo.nmDataFileInfo nmdfiBackup = nmdfi.CreateCopy();
                nmProjInfo.nmDataFileInfo nmdfiSrc = nmTvMainHelper.IsTransferFile(nd) ? nmdfi.nmdfiTransferFile : null;
                using (nmProjSettings.dlgFileNew dlgFileNew = new nmProjSettings.dlgFileNew(this.PasswordProtected))
                {
                    dlgFileNew.ShowTransferSelectDlgOnStart = showTransferSelectDlgOnStart;
                    dlgFileNew.DisableUseXMLBox = true;

                    dlgFileNew.FileFormat = nmdfiBackup.FileFormat;

                    dlgFileNew.m_nmpiProjInfo = m_ProjInfo;
                    dlgFileNew.Model = nmi;
                    dlgFileNew.m_imgListMain = ImageListMain;
                    dlgFileNew.CurFileID = nmdfiBackup.ID;

                    dlgFileNew.LocalMachine = (nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP == nmi.IP);

                    // The file's own folder is used first. Only when it is empty does the model
                    // folder, or for Mathcad the RunKeys path, supply the default.
                    dlgFileNew.DefaultInitDir = Path.GetDirectoryName(nmdfiBackup.LocalPath);
                    if (dlgFileNew.DefaultInitDir.Length <= 0)
                    {
                        if (!string.IsNullOrWhiteSpace(nmi.LocalPath))
                        {
                            dlgFileNew.DefaultInitDir = Path.GetDirectoryName(nmi.LocalPath);
                        }

                        if (nmi.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.MathcadModel)
                        {
                            int iIndexOfEqList = nmi.RunKeys.IndexOf("=");
                            if (-1 != iIndexOfEqList)
                            {
                                dlgFileNew.DefaultInitDir = Path.GetDirectoryName(nmi.RunKeys.Substring(iIndexOfEqList + 1).Trim(new char[] { '"' }));
                            }
                        }
                    }

                    dlgFileNew.TransferFileSrc = nmdfiSrc;

                    string strFileAlias = nmdfiBackup.Name;
                    dlgFileNew.FileAlias = strFileAlias;

                    dlgFileNew.AllowZeroFileLen = nmdfiBackup.bAllowZeroFileLen;

                    string sFileLocalPathBackup = nmdfiBackup.LocalPath;
                    dlgFileNew.FileLocalPath = sFileLocalPathBackup;
                    nmSharedConst.nmFileEncoding ncFileEncodingBackup = nmdfiBackup.Encoding;
                    dlgFileNew.FileEncoding = ncFileEncodingBackup;
                    // The dialog's file type follows the node kind: input, transfer, or otherwise
                    // output.
                    dlgFileNew.FileType = nmTvMainHelper.IsFileDatIn(nd) ? nmProjInfo.nmFileType.DataFileIn : (nmTvMainHelper.IsTransferFile(nd) ? nmProjInfo.nmFileType.DataFileTransfer :  nmProjInfo.nmFileType.DataFileOut);

                    // The same convention as when adding applies: tryAgain set to true ends the
                    // loop, and false shows the dialog again.
                    bool tryAgain = false;
                    while(!tryAgain)
                    {
                        dlgr = dlgFileNew.ShowDialog(this);
                        if (DialogResult.OK != dlgr)
                        {
                            dlgFileNew.FileAlias = strFileAlias;
                            nmdfiBackup.LocalPath = sFileLocalPathBackup;
                            nmdfiBackup.Encoding = ncFileEncodingBackup;
                            return;
                        }

                        tryAgain = true;

                        sNodeText = dlgFileNew.FileAlias;
                        string sFileAliasUpper = sNodeText.ToUpper();

                        // The alias must be unique project-wide in upper case, with this record
                        // excluded; transfer files are exempt from this check. On a clash the
                        // error names the path of the file that holds the alias, and the dialog
                        // reopens.
                        if (!m_ProjInfo.DataFileInfoCheckNameUnique(sFileAliasUpper, nmdfi) && dlgFileNew.FileType != nmProjInfo.nmFileType.DataFileTransfer)
                        {
                            nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoDataFileAlreadyExistWitchThisAlias, sNodeText,
                                m_ProjInfo.GetDataFileInfoByAliasName(sFileAliasUpper).LocalPath), nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            tryAgain = false;
                        }
                        else
                            if(string.Compare(sFileLocalPathBackup, dlgFileNew.FileLocalPath, true) != 0) //Путь изменен, надо проверить что такой файл не используется
                            {
                                // The path is checked only when it changed ignoring case, and this
                                // record is excluded from the search. Answering Yes keeps the path
                                // even though it is shared.
                                nmProjInfo.nmDataFileInfo nmdfiEx = this.CheckDataFilePathUnique(nmi.IP, dlgFileNew.FileLocalPath, nmdfi);
                                if (null != nmdfiEx && DialogResult.No == nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.nmProjSettingsAutoDataFileAddAlreadyExistOnThisLocalPath, dlgFileNew.FileLocalPath, nmdfiEx.Name), nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                                {
                                    tryAgain = false;
                                    continue;
                                }
                            }

                        if (tryAgain)
                        {
                            nmProjInfo.nmDataFileInfo nmdfiFileSrc = dlgFileNew.TransferFileSrc;

                            nmdfiBackup.Name = sNodeText;
                            nmdfiBackup.LocalPath = dlgFileNew.FileLocalPath;

                            // A file that becomes a transfer now, with a source and no earlier
                            // link, takes its encoding, format and zero-length flag from the
                            // source. In every other case these values come from the dialog.
                            if (nmProjInfo.nmFileType.DataFileTransfer == dlgFileNew.FileType &&
                                null != nmdfiFileSrc &&
                                null == nmdfiBackup.nmdfiTransferFile)
                            {
                                nmdfiBackup.Encoding = nmdfiFileSrc.Encoding;
                                nmdfiBackup.FileFormat = nmdfiFileSrc.FileFormat;
                                nmdfiBackup.bAllowZeroFileLen = nmdfiFileSrc.bAllowZeroFileLen;
                            }
                            else
                            {
                                nmdfiBackup.Encoding = dlgFileNew.FileEncoding;
                                nmdfiBackup.FileFormat = dlgFileNew.FileFormat;
                                nmdfiBackup.bAllowZeroFileLen = dlgFileNew.AllowZeroFileLen;
                            }

                            // A transfer just records its source. DllCall encoding gets an empty
                            // template and no file is read. Otherwise the user is asked whether to
                            // verify the file, and on Yes FileLoad fills sTemplate; its result
                            // decides whether the loop ends or the dialog reopens.
                            if (nmProjInfo.nmFileType.DataFileTransfer == dlgFileNew.FileType &&
                                null != nmdfiFileSrc)
                            {
                                nmdfiBackup.nmdfiTransferFile = nmdfiFileSrc;
                                nmdfiBackup.nmdfiTransferFile.bCopyFullFile = true;
                            }
                            else if (nmSharedConst.nmFileEncoding.DllCall == nmdfiBackup.Encoding)
                            {
                                nmdfiBackup.FileTempate = "";
                            }
                            else
                            {
                                nmdfiBackup.nmdfiTransferFile = null;
                                bFoundNewFile = DialogResult.Yes == nmMessageBox.ShowQuestionYesNo(nmMUISupport.nmProjSettingsVerifyDataFileAndTemplate);
                                if (bFoundNewFile)
                                {
                                    tryAgain = m_ProjInfo.FileLoad(nmi, nmdfiBackup, this, out sTemplate);
                                }
                            }
                        }
                    }
                }

                nmProjInfo.nmDataFileInfo.CopyTo(nmdfiBackup, nmdfi);
                // An empty template on a non-transfer file is replaced with sTemplate, which stays
                // null unless FileLoad ran. The cached lines and default parameter values are then
                // rebuilt from it.
                if (null == nmdfi.FileTempate || nmdfi.FileTempate.Length <= 0)
                {
                    if (null == nmdfi.nmdfiTransferFile)
                    {
                        nmdfi.FileTempate = sTemplate;
                        nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
                        m_ProjInfo.ReloadDefaultParamValues(nmi, nmdfi);
                    }
                }
                else if ((bFoundNewFile) && (nmdfi.FileTempate != sTemplate) && (null == nmdfi.nmdfiTransferFile))
                {
                    dlgr = nmMessageBox.Show(this, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateNewFileFound, nmMUI.nmMUISupport.nmProjSettingsAutoDataFilePropertiesTemplateCaption, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                    if (System.Windows.Forms.DialogResult.Yes == dlgr)
                    {
                        bool bSuccessAddParams = false;
                        // The Cplx check stands apart from the following chain, but a file has one
                        // format, so at most one parser runs. The template is replaced only when
                        // that parser reports success.
                        if (nmdfi.FileFormat == nmProjInfo.nmDataFileFormat.Cplx)
                        {
                            bSuccessAddParams = m_ProjInfo.ParamsFromFileTextCheck(nmi, nmdfi, sTemplate);
                        }
                        if (nmdfi.FileFormat == nmProjInfo.nmDataFileFormat.FVXML)
                        {
                            bSuccessAddParams = m_ProjInfo.ParamsFromFileFVXMLTextCheck(nmi, nmdfi, sTemplate);
                        }
                        else if (nmdfi.FileFormat == nmProjInfo.nmDataFileFormat.XML)
                        {
                            bSuccessAddParams = m_ProjInfo.ParamsFromFileXMLTextCheck(nmi, nmdfi, sTemplate);
                        }
                        else if (nmdfi.FileFormat == nmProjInfo.nmDataFileFormat.Flow3d)
                        {
                            bSuccessAddParams = m_ProjInfo.ParamsFromFileFLOW3DXMLTextCheck(nmi, nmdfi, sTemplate);
                        }
                        if (bSuccessAddParams)
                        {
                            nmdfi.FileTempate = sTemplate;
                            nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi);
                            m_ProjInfo.ReloadDefaultParamValues(nmi, nmdfi);
                        }
                    }
                }

                // The new name is passed on to the transfer files linked to this record. The tree
                // is then rebuilt with this record's node selected again by its ID.
                m_ProjInfo.SetNameToTransferFilesByDataFileInfo(nmdfi);
                nd.Text = sNodeText;
                UpdateTree(trvMain, true, nmdfi.ID);

                ProjInfoUpdateControls(true);
            }
            catch (System.Exception ex)
            {
                // Errors are logged and rethrown; the finally block autosaves on every exit, early
                // returns included.
                nmProjInfo.nmProjInfoCls.AddToLog("nmProjSettingsAuto.DataFileProperties", ex, true);
                throw new System.Exception(ex.Message, ex);
            }
            finally
            {
                nmProjInfo.nmProjInfoCls.DoAutosaveIfNeed();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the whole tree from m_ProjInfo after synchronising its models, with drawing off
        /// for the duration. The saved expand state and the selection by ID are applied in an inner
        /// finally, so they run even if the rebuild throws. A selectNodeID of 0, or an ID with no
        /// node, leaves the selection as the rebuild left it.
        /// </summary>
        void UpdateTree(nmWinControls.nmTreeView trvMain, bool RestoreTrvStatus = true, uint selectNodeID = 0)
        {
            SetRedraw(false);
            trvMain.BeginUpdate();

            try
            {
                if (RestoreTrvStatus)
                {
                    SaveTrvStatus(trvMain);
                }
                try
                {
                    nmTvMainHelper.Init(trvMain);

                    if (null != m_ProjInfo)
                    {
                        m_ProjInfo.SynchronizeModels();
                        nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true);
                    }
                }
                finally
                {
                    if (RestoreTrvStatus)
                    {
                        LoadTrvStatus(trvMain);
                    }

                    if (selectNodeID != 0)
                    {
                        System.Windows.Forms.TreeNode node = nmTvMainHelper.Find(trvMain.Nodes, selectNodeID);
                        if (node != null)
                        {
                            trvMain.SelectedNode = node;
                        }
                    }
                }
            }
            finally
            {
                trvMain.EndUpdate();
                SetRedraw(true);
            }
        }

        /// <summary>
        /// Rebuilds the tree like UpdateTree but with the extended Update arguments, including the
        /// Server template type. It has no redraw toggle and no selection step. The expand state is
        /// saved before BeginUpdate and restored only after EndUpdate.
        /// </summary>
        void UpdateTreeDisableSelection(nmWinControls.nmTreeView trvMain, bool RestoreTrvStatus = true)
        {
                try
                {
                    if (RestoreTrvStatus)
                    {
                        SaveTrvStatus(trvMain);
                    }

                    trvMain.BeginUpdate();
                    nmTvMainHelper.Init(trvMain);

                if (null != m_ProjInfo)
                {
                    m_ProjInfo.SynchronizeModels();
                    nmTvMainHelper.Update(trvMain, m_ProjInfo, true, true, true, true, null, nmProjInfo.iosoProjTemplateType.Server, true);
                }
            }
                finally
                {
                    trvMain.EndUpdate();
                    if (RestoreTrvStatus)
                    {
                        LoadTrvStatus(trvMain);
                    }
                }
        }
    }
}
