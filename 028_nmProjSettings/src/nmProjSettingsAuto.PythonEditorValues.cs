using System;
using System.Xml.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;

#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmProjSettings.plugins.FVXML;
using nmProjSettings.plugins.SOLFORGE;
#endif
using nmProjSettings.plugins.ANSYS;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmProjSettings.plugins.EXCEL;
using nmProjSettings.plugins.FLOW3D;
#endif
using nmProjSettings.plugins.PYTHON;
using nmProjSettings.plugins.NX;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmProjSettings.plugins.KOMPAS;
using nmProjSettings.plugins.CONNECTIONAPI;
#endif

using iosoLog;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using lornetroIterators;
using SWNative;
#endif
using nmShared;
using nmSharedConst;
using nmOptimizerLib;
using nmProjInfo;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmProjInfo.headers;
using nmProjSettings.settings;
#endif
using nmThreadCore;
using nmGrid;
using nmNetworkTools;

#if false // namespaces of another version, which no built file holds and the members built here do not use
using DebugException = nmShared.DebugException;
using DebugAssert = nmShared.DebugAssert;
using dmmswsApp = NativeAccess.nmSldApp;
#endif

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        #region WORKING WITH LOG MODEL HELPERS

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        private void PythonEditor_hOnParamSelect(nmFileParamInfo fpi)
        {
            // This is a no-op when the parameter has no node in the tree. EnsureVisible expands
            // parents and scrolls so the selection can be seen.
            TreeNode tn = nmTvMainHelper.Find(m_ProjInfo, trvMain, fpi); if (tn == null) return;
            trvMain.SelectedNode = tn;
            tn.EnsureVisible();         
        }
#endif
        
        private void PythonEditor_ParamValueChanged(object sender, nmFileParamInfo fi, object newVal)
        {
            // The owning model's outputs are cleared before the new input value is cached, so
            // results computed from the old value are not shown next to it.
            modelLinks.ClearOutputValues(m_ProjInfo.IdToModel(fi.ID).ID,false);
            modelLinks.SetCachedValue(fi.ID, newVal);
        }
        private void PythonEditor_AfterCalculation(object sender, EventArgs e)
        {
            var nmparams = m_ProjInfo.Models[PythonEditor.GetModelID()].GetOutParams (false);
            
            // Dictionary.Add throws if GetOutParams yields the same ID twice.
            Dictionary<uint, object> values = new Dictionary<uint, object>();
            foreach (var param in nmparams)
            {
                object value = param.defaultValue;
                if (param.Format.FormatType == nmFileParamFormatType.STRING)
                    values.Add(param.ID, value != null ? value : null);
                else
                    values.Add(param.ID, value != null && value is double && !double.IsNaN((double)value) /* not assigned */ ? value : null);

            }
            modelLinks.SetCachedValues(values);
        }


#if false // repeat of nmProjSettingsAuto.Constructor.cs
        /// <summary>
        /// Each key must name an image in imgListMain. A key that is not found leaves the item with
        /// no image.
        /// </summary>
        private void InitMenuImageKeys()
        {
            mniFtAddParamIn.ImageKey = "ParamIn";
            mniFtAddParamTransfer.ImageKey = "ParamTransDstXfromY";
            mniFtAddParamOut.ImageKey = "ParamOut";
            mniFtAddText.ImageKey = "ParamText";
            mniFtAddRefPoint.ImageKey = "RefPoint";
            mniFtFindText.ImageKey = "Find";
            mniFtCopy.ImageKey = "Copy";
            mniFtProperties.ImageKey = "Properties";
            mniLvRemove.ImageKey = "Delete";
            mniLvClear.ImageKey = "DeleteAll";
            mniLvProps.ImageKey = "Properties";
            nmiTemplatesAddFolder.ImageKey = "AddFolder";
            nmiTemplatesDelete.ImageKey = "Delete";
            nmiTemplatesClear.ImageKey = "DeleteAll";
            nmiTemplatesProperties.ImageKey = "Properties";
            nmiTemplatesImportModels.ImageKey = "Import";
            nmiTemplatesSelect.ImageKey = "Select";
            nmiTemplatesImport.ImageKey = "OpenFolder";
            nmiTemplatesExport.ImageKey = "Save";
            mniRename.ImageKey = "Rename";
            mniTvNodeAddModel.ImageKey =  "Model"; 
            mniTvNodeAddFileIn.ImageKey = "FileIn";
            mniTvNodeAddFileOut.ImageKey = "FileOut";
            mniAddTransferFile.ImageKey = "FileTransDst";
            mniTvNodeAddParamIn.ImageKey = "ParamIn";
            mniTvNodeAddParamTransfer.ImageKey = "ParamTransDstXfromY";
            mniTvNodeAddParamOut.ImageKey = "ParamOut";
            mniTvNodeAddText.ImageKey = "ParamText";
            mniAddFVDTFile.ImageKey = "FileFVDT";
            mniAddFVRTFile.ImageKey = "FileFVRT";
            mniTvNodeRemove.ImageKey = "Delete";
            mniTvNodeClear.ImageKey = "DeleteAll";
            mniTvNodeProps.ImageKey = "Properties";
            mniTvNodeModelSafeFiles.ImageKey = "SafeFiles";
            mniTvNodeUpdateTempateContent.ImageKey = "UpdateContent"; 
            mniTvNodeModelImport.ImageKey = "Import";
            mniTvNodeModelRun.ImageKey = "TuningRun";
            mniTvNodeOpenFolder.ImageKey = "OpenFolder";
            mniTvNodeEdit.ImageKey = "Edit";
            mniCompressStringID.ImageKey = "ResetIndexes";
        }
#endif
        
        #endregion WORKING WITH LOG MODEL HELPERS
        #region FITWARE

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        private void nmSSHCommandsEditor_ProjInfoChanged(object sender, EventArgs e)
        {
            // Only model senders are handled. This method returns without change when the model
            // node, its executable child or the SSH task property is missing.
            if (!(sender is nmModelInfo))
                return;

            nmModelInfo mi = (nmModelInfo)sender;

            TreeNode tnModel = nmTvMainHelper.FindModel(m_ProjInfo, trvMain, mi.ID);
            if (tnModel == null)
                return;

            TreeNode tnModelExec = null;

            // Only the first executable child node is renamed.
            foreach (TreeNode tn in tnModel.Nodes )
            {
                if (nmTvMainHelper.IsFileExe(tn))
                {
                    tnModelExec = tn;
                    break;
                }
            }

            if (tnModelExec == null)
                return;            

            nmModelInfo.CustomProperty cp;
            if (!mi.CustomProperties.TryGetValue(nmSharedConst.nmCustomPropertiesNames.csSSHXMLTask, out cp))
                return;

            // The node text follows the Name stored in the model's SSH task XML.
            sshScriptPippeline sp = sshScriptPippeline.CreateFromXmlString(cp.value);
            tnModelExec.Text = sp.Name;            
        }
#endif
        #endregion

        #region PYTHON

#if false // repeat of nmProjSettingsAuto.Constructor.cs (PythonEditor_hAfterAddPythonParam there without IsString)
        private void PythonEditor_hAfterAddPythonParam(nmDataFileInfo dfi, bool IsInput, bool IsString)
        {
            // New Python parameters start as unlinked. Numeric display uses length 6 and precision
            // 4, and the name comes from the project for the chosen type and format.
            nmFileParamInfo pi = FileParamInfoDefault();
            pi.Format.FormatType = IsString ? nmFileParamFormatType.STRING : nmFileParamFormatType.NUMERIC;
            pi.Type = IsInput ? nmFileParamType.INPUT : nmFileParamType.OUTPUT;
            pi.LinkType = nmFileParamLinkType.NONE;
            pi.Name = m_ProjInfo.ParamNameNew(pi.Type, pi.Format.FormatType);
            pi.Format.Length = 6;
            pi.Format.Precision = 4;

            TreeNode ParentNode = nmTvMainHelper.Find(m_ProjInfo, trvMain, dfi);
            SimpleParamAdd(ParentNode, pi, true);
        }
#endif

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        private void PythonEditor_hAfterAddDataFile(nmModelInfo _mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            string filedatafilename = nmdfi.Name;
            #region TREE VIEW
            int icoIndex;
            // The icon depends on both direction and whether the file is geometry. That gives four
            // cases.
            if (!nmTvMainHelper.IsGeometryFile(nmdfi))
            {
                icoIndex = bIsInFile ? nmTvModelIcon.ciImgIndexFileDatIn : nmTvModelIcon.ciImgIndexFileDatOut;
            }
            else
            {
                icoIndex = bIsInFile ? nmTvModelIcon.ciImgIndexDataFileGeomIn : nmTvModelIcon.ciImgIndexDataFileGeomOut;
            }
            TreeNode nodeFile = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
            // A node that already exists only gets its text updated to the file name.
            if (nodeFile == null) //that is was new file
            {
                TreeNode nodemodel = nmTvMainHelper.FindModel(m_ProjInfo, trvMain, _mi.ID);
                // If the model node is not in the tree, no node is added, but the controls below
                // are still refreshed.
                if (nodemodel != null)
                {
                    TreeNode newNode = nmTvMainHelper.AddChild(nodemodel, filedatafilename, icoIndex, 0, 
                        nmProjInfoElemType.DATAFILE, -1);
                    
                    // Input files are moved to the top of the model's children. Output files stay
                    // where AddChild put them.
                    if (bIsInFile)
                        nmTvMainHelper.MoveNodeOnly(trvMain, newNode.Parent.Nodes, newNode, 0, false);

                    // The Tag carries the data-file ID for this node.
                    newNode.Tag = nmdfi.ID;
                }
            }
            else
            {
                //сдесь только переименование файла
                nodeFile.Text = filedatafilename;
                
            }
            #endregion

            ProjInfoUpdateControls();
        }
        

        /// <summary>
        /// This handler is shared by the Python, KOMPAS and ConnectionAPI editors. Cached values
        /// are cleared first, because the change may have added or removed the parameters they
        /// belong to. Controls and tree are rebuilt before the change events fire, so listeners see
        /// the updated view.
        /// </summary>
        void PythonEditor_ProjInfoChanged(object sender, EventArgs e)
        {
            modelLinks.ClearValues();

            ProjInfoUpdateControls();
            
            UpdateTree(trvMain, false, 0);
            FireProjInfoChanged();
            FireProjViewChanged();

        }

        void LoopEditor_ProjInfoChanged(object sender, EventArgs e)
        {
            // Dirty flags are set before the change events fire, so handlers see the project as
            // modified.
            SetDirty(nmProjInfoCls.DirtyFlags.OPTIMIZATION_SETTINGS | nmProjInfoCls.DirtyFlags.PART_LOOP);
            ProjInfoUpdateControls();
            // Models are re-sorted in the tree only. The project data order is left as it is.
            nmTvMainHelper.SortModels(trvMain, m_ProjInfo);
            FireProjInfoChanged();
            FireProjViewChanged();
        }
#endif

#if false // repeat of nmProjSettingsAuto.Constructor.cs (PythonEditor_hCheckBeforeChangeProjSettings there without bCritical)
        /// <summary>
        /// The change is always allowed, whatever bCritical says. The only side effect is marking
        /// models and parameters dirty.
        /// </summary>
        bool PythonEditor_hCheckBeforeChangeProjSettings(bool bCritical)
        {
            SetDirty(nmProjInfoCls.DirtyFlags.MODELS_AND_PARAMETERS);
            return true;
        }
#endif
        #endregion

        #region NX
#if false // left out: this version's handler of nmProjInfoCls.Notify is subscribed only in this file's constructor (a repeat of nmProjSettingsAuto.Constructor.cs's, fenced below), and the requests it answers (safe file, PLM table) are raised by no built code
        /// <summary>
        /// Обработка сообщений при событии изменения данных плагина
        /// </summary>
        private object nmProjInfoCls_Notify(object sender, nmProjInfoCls.NotifyCodes code, object info)
        {
            switch (code)
            {
                case nmProjInfoCls.NotifyCodes.SELECT_SAFE_FILE:
                    // The cast throws if this code is raised with another argument type.
                    nmProjInfoCls.SelectSafeFileEventArg arg = (nmProjInfoCls.SelectSafeFileEventArg)info;
                    using (dlgModelSafeFileList dlg = new dlgModelSafeFileList(arg.ProjInfo, arg.ReadOnly))
                    {
                        dlg.FilterIndex = 0;
                        string cur = arg.CurrentFile;
                        if (!string.IsNullOrEmpty(cur))
                        {
                            string src = null;
                            uint msrc = 0;
                            foreach (nmModelInfo mi in arg.ProjInfo.Models)
                            {
                                foreach (nmModelSafeFileInfo sfi in mi.SafeFiles)
                                {
                                    // This is a case-sensitive, culture-sensitive comparison of
                                    // the current file against each safe-file destination. The
                                    // break leaves only the inner loop, so if several models list
                                    // the same destination, the last model wins.
                                    if (0 == string.Compare(cur, sfi.Destination))
                                    {
                                        src = sfi.Source;
                                        msrc = mi.ID;
                                        break;
                                    }
                                }
                            }
                            // A destination with no matching safe file leaves the dialog with no
                            // preselected node.
                            if (!string.IsNullOrEmpty(src))
                            {
                                dlg.SelectNode(msrc, src);
                            }
                        }
                        // The first value is true whenever the dialog did not close with OK.
                        // SelectedFile is read inside the using block, before the dialog is
                        // disposed.
                        return new nmProjInfoCls.nmSelectSafeFileEventRet(DialogResult.OK != dlg.ShowDialog(this), dlg.SelectedFile);
                    }
                case nmProjInfoCls.NotifyCodes.PLMTBL_DLG_UPDATE:
                    {
                        PlmTableDlgUpdateEventArg pars = (PlmTableDlgUpdateEventArg)info;
                        // This acts on the currently active table dialog and always reports true.
                        plm.PlmTableDlg.ActiveDialog.UpdateData(pars.ProjInfo, pars.Caption, pars.Mode, pars.CurrentPoint, pars.OnlyIfVisible);
                        return true;
                    }
                case nmProjInfoCls.NotifyCodes.PLMTBL_QUERY_LINK_DATA:
                    return plm.PlmTableDlg.ActiveDialog.PlmParamLinks;
            }

            return null;
        }
#endif

        #endregion
        #region TEMPLATE SAVING
        
#if false // repeat of nmProjSettingsAuto.Constructor.cs
        lornetroTemplateStorage _templateStorage = new lornetroTemplateStorage();
        object _oRefreshTemplateFileTextView = new object();

        private void TemplateStorageUpdate()
        {
            String strEditingTemplateText = "";

            _templateStorage.Update(strEditingTemplateText);
        }
#endif
        #endregion //TEMPLATE SAVING

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        /// <summary>
        /// Each control instance owns its own request, storage, preview dialog and lock objects.
        /// </summary>
        nmAsyncRecordRequest _tcpAsyncRequest = new nmAsyncRecordRequest();

        bool m_bRecreateGridColumns_InParam  = true;
        bool m_bRecreateGridColumns_OutParam = true;
        
        bool _visibleTemplates = true;
        bool _visibleModelTypes = true;
        int _spltTemplatesBase_SplitPosition_cached = 100;
#endif
        #region CTOR

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        public nmProjSettingsAuto()
        {
            InitializeComponent();
            InitTextValuesnmProjSettingsnmProjSettingsAuto();
            InitHelpTextValuesnmProjSettingsnmProjSettingsAuto();

            ActiveCtl = this;

            pbShowSpecialSymbols.FlatAppearance.BorderSize = dfFileText.ShowSpecialSymbols ? 1 : 0;

            // Double buffering with full user painting, repainted on resize, keeps the panel from
            // flickering during redraws.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            

            m_RedrawDriver = new nmShared.nmRedrawDriver(this);

            #region Templates
            // These tab pages are taken out at construction, so they are not shown unless added
            // back.
            tabMain.TabPages.Remove(tbpInputList);
            tabMain.TabPages.Remove(tbpOutputList);
            tabMain.TabPages.Remove(tbpDeployment);
            tabMain.TabPages.Remove(tbpTransferLinks);
            #endregion

            //prevent double frame positioning;
            this.pnlUslovnueOboznachenijaMain.MinimumSize = this.pnlUslovnyeOboznacheniyaShowHide.Size;

            //grid support
            grdInput.FlagsOfUserOperationsEnabled = grdOutput.FlagsOfUserOperationsEnabled = (4 + 8 + 16 + 32 + 128 + 256 + 2048 + 4096);

            lblRefPoint.BackColor = nmMUI.nmMUISupport.clrBackColorRefPoint;
            // The label shows the CPU limit from nmMultiCPUConsts.
            lblMaxNodeVal.Text = nmMultiCPUConsts.iMaxCPUNum.ToString();

            //delegates - host integrator functions
            SWEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            SWEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            SWEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            SWEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            SWEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            SWEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            SWEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            SWEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            SWEditor.hAfterAddParams += new AfterAddParamsEventHandler(FVXMLParamsList_hAfterAddParams);
            SWEditor.hDoRemoveOutDataFile += new DoRemoveDataFileDelegate(Integrator_DoRemoveDataFile);
            SWEditor.hCheckBeforeChangeProjSettings +=new CheckBeforeChangeProjSettings(Integrator_hCheckBeforeChangeProjSettings);

            ANSYSeditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            ANSYSeditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            ANSYSeditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            ANSYSeditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            ANSYSeditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            ANSYSeditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            ANSYSeditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            ANSYSeditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            ANSYSeditor.hAfterAddParams += new AfterAddParamsEventHandler(FVXMLParamsList_hAfterAddParams);
          
            ExcelEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            ExcelEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            ExcelEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            ExcelEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            ExcelEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            ExcelEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            ExcelEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            ExcelEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            ExcelEditor.hBeforeChangeOrRemoveDataFile += new BeforeChangeOrRemoveDataFileEventHandler(ExcelEditor_hBeforeChangeOrRemoveDataFile);

            FVXMLParamsList.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            FVXMLParamsList.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            FVXMLParamsList.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            FVXMLParamsList.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            FVXMLParamsList.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            FVXMLParamsList.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            FVXMLParamsList.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            FVXMLParamsList.hAfterAddParams += new AfterAddParamsEventHandler(FVXMLParamsList_hAfterAddParams);

            Flow3DEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            Flow3DEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            Flow3DEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            Flow3DEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            Flow3DEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            Flow3DEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            Flow3DEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            Flow3DEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);

            nmCreoModel.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            nmCreoModel.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            nmCreoModel.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            nmCreoModel.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            nmCreoModel.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            nmCreoModel.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            nmCreoModel.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            nmCreoModel.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);

            NXEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            NXEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            NXEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            NXEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            NXEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            NXEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            NXEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            NXEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            NXEditor.hDoRemoveOutDataFile += new DoRemoveDataFileDelegate(Integrator_DoRemoveDataFile);
            NXEditor.hCheckBeforeChangeProjSettings += new CheckBeforeChangeProjSettings(Integrator_hCheckBeforeChangeProjSettings);

            KOMPASEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            KOMPASEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            KOMPASEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            KOMPASEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            KOMPASEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            KOMPASEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            KOMPASEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            KOMPASEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            KOMPASEditor.hDoRemoveOutDataFile += new DoRemoveDataFileDelegate(Integrator_DoRemoveDataFile);
            KOMPASEditor.hCheckBeforeChangeProjSettings += new CheckBeforeChangeProjSettings(Integrator_hCheckBeforeChangeProjSettings);
            KOMPASEditor.ProjInfoChanged += new EventHandler(PythonEditor_ProjInfoChanged);
            

            ConnectionAPIEditor.hAfterAddParam += new AfterAddParamEventHandler(SWEditor_hAfterAddParam);
            ConnectionAPIEditor.hAfterRemoveParam += new AfterRemoveParamEventHandler(SWEditor_hAfterRemoveParam);
            ConnectionAPIEditor.hBeforeAddParam += new BeforeAddParamEventHandler(SWEditor_hBeforeAddParam);
            ConnectionAPIEditor.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(SWEditor_hBeforeRemoveParam);
            ConnectionAPIEditor.hBeforeAddParams += new BeforeAddParamsEventHandler(SWEditor_hBeforeAddParams);
            ConnectionAPIEditor.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(SWEditor_hBeforeRemoveParams);
            ConnectionAPIEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(SWEditor_hAfterAddDataFile);
            ConnectionAPIEditor.hBeforeAddDataFile += new BeforeAddDataFileEventHandler(SWEditor_hBeforeAddDataFile);
            ConnectionAPIEditor.hDoRemoveDataFile += new DoRemoveDataFileDelegate(Integrator_DoRemoveDataFile);
            ConnectionAPIEditor.hCheckBeforeChangeProjSettings += new CheckBeforeChangeProjSettings(Integrator_hCheckBeforeChangeProjSettings);
            ConnectionAPIEditor.ProjInfoChanged += new EventHandler(PythonEditor_ProjInfoChanged);
            ConnectionAPIEditor.hOnParamSelect += new OnParamSelectEventHandler(PythonEditor_hOnParamSelect);

            // The Python editor has its own handlers, because its parameters and files are created
            // by the editor rather than by these shared hooks.
            PythonEditor.hCheckBeforeChangeProjSettings += new CheckBeforeChangeProjSettings(PythonEditor_hCheckBeforeChangeProjSettings);
            PythonEditor.ProjInfoChanged += new EventHandler(PythonEditor_ProjInfoChanged);
            PythonEditor.hAfterAddDataFile += new AfterAddDataFileEventHandler(PythonEditor_hAfterAddDataFile);
            PythonEditor.hAfterAddPythonParam += new AfterAddPythonParamEventHandler(PythonEditor_hAfterAddPythonParam);
            PythonEditor.hOnParamSelect += new OnParamSelectEventHandler(PythonEditor_hOnParamSelect);
            PythonEditor.ParamValueChanged += new nmPythonEditor.ParamValueChangedHandler(PythonEditor_ParamValueChanged);
            PythonEditor.AfterCalculation += new EventHandler(PythonEditor_AfterCalculation);

            LoopEditor.ProjInfoChanged += new EventHandler(LoopEditor_ProjInfoChanged);
            nmSSHCommandsEditor.ProjInfoChanged += new EventHandler(nmSSHCommandsEditor_ProjInfoChanged);
            
            // Notify returns an object to the raiser. Unhandled codes fall through to null, so a
            // new code needs its own case here before callers can rely on a reply.
            nmProjInfoCls.Notify += new nmProjInfoCls.NotifyEventHandler(nmProjInfoCls_Notify);

            // All menus share imgListMain, which is where the keys set in InitMenuImageKeys are
            // looked up.
            transLinkEditor.ImageList = mnuTreeView.ImageList = mnuTemplates.ImageList = mnuRefPointList.ImageList = mnuFileText.ImageList = imgListMain;
            InitMenuImageKeys();
            
            // The template directory is taken from the default project's private storage path.
            lornetroProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePrivatePath;

            this.nmProjectChart.HeadersImages = imageListBig;
            nmProjectChartAlgorithm.HeadersImages = this.ImageListMain;
            files.MenuImages = ImageListMain;

            tabControl1.TabPages.Remove(tabPage2);

            #region
            // Items are read by index before Clear, so the indices follow the designer's order.
            // The list must hold at least 14 items, or the indexer throws.
            ListViewItem item1 = (ListViewItem)this.lvModelTypes.Items[0];
            ListViewItem item2 = (ListViewItem)this.lvModelTypes.Items[5];
            ListViewItem item3 = (ListViewItem)this.lvModelTypes.Items[6];
            ListViewItem item4 = (ListViewItem)this.lvModelTypes.Items[12];
            ListViewItem item5 = (ListViewItem)this.lvModelTypes.Items[13];
            lvModelTypes.Items.Clear();

            lvModelTypes.Items.Add(item1);
            lvModelTypes.Items.Add(item2);
            lvModelTypes.Items.Add(item3);
            lvModelTypes.Items.Add(item4);
            lvModelTypes.Items.Add(item5); 
            #endregion

            #region
            // After this block, the list holds only the items taken from indices 12 and 13.
            lvModelTypes.Items.Clear();
            lvModelTypes.Items.Add(item4);
            lvModelTypes.Items.Add(item5); 
            #endregion
            
        }
#endif
        
        #endregion //CTOR

        #region PANEL SPLITTER
#if false // repeat of nmProjSettingsAuto.Constructor.cs
        int _splitPos = -1;

        int _splitPos2 = -1;
#endif

        #endregion

        #region ITEM HEIGHT (MSFLEXGRIDLIB.DLL!!!!! BUGS)

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        int _elemHeight1 = 100;

        int _elemHeight2 = 100;
#endif

        #endregion

#if false // repeat of nmProjSettingsAuto.Constructor.cs
        object _oSetCurrentProjectDataEditor = new object();
        DialogResult _drPreviousChoice = DialogResult.Cancel;

        nmPreviewDlg _dlgPreview = new nmPreviewDlg();
#endif
    }
}
