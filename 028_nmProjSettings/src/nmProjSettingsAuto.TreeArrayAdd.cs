using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.ComponentModel;

using System.Windows.Forms;



using nmShared;
using nmMUI;
using nmWinControls;
using nmProjInfo;
using nmNetworkTools;

using System.Security;


namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
#if false // these members are built from their series A version (in nmProjSettingsAuto.TreeMenu.cs, nmProjSettingsAuto.ModelAdd.cs, nmProjSettingsAuto.Events.cs); only the ones outside #if false are built
        /// <summary>
        /// Data file or parameter nodes with standard-text encoding open the plain text panel.
        /// Every other SolidWorks node opens the SolidWorks editor.
        /// </summary>
        void SetCurrentProjectDataEditor_SolidWorks(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                // The encoding is read before the text view is refreshed. The view is refreshed
                // for every file or parameter node, even when the plugin editor ends up shown.
                bool isstendartext = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmSharedConst.nmFileEncoding.ncfeStandardText;
                RefreshTemplateFileTextView(nd);
                if (isstendartext)
                {
                    SetEditorPanelVisible_Standard();
                    _previousEditor = pnlStandart;
                    return;
                }
            }
            SetEditorPanelVisible_Plugins();
            SWEditor.Visible = true;
            SWEditor.FillUI(mi);
            SWEditor.BringToFront();
            _previousEditor = SWEditor;
            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_Ansys(TreeNode nd, nmModelInfo mi)
        {
            // Unlike SolidWorks, the ANSYS editor is filled and made current first. A
            // standard-text file then switches to the text panel and overrides _previousEditor.
            SetEditorPanelVisible_Plugins();
            ANSYSeditor.Visible = true;
            ANSYSeditor.FillUI(mi);
            ANSYSeditor.BringToFront();
            _previousEditor = ANSYSeditor;

            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isstendartext = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmSharedConst.nmFileEncoding.ncfeStandardText;
                RefreshTemplateFileTextView(nd);
                if (isstendartext)
                {
                    SetEditorPanelVisible_Standard();
                    _previousEditor = pnlStandart;
                    return;
                }
            }
            pnlPlugins.Dock = DockStyle.Fill;
        }
        void SetCurrentProjectDataEditor_Excel(TreeNode nd, nmModelInfo mi)
        {
            SetEditorPanelVisible_Plugins();
            ExcelEditor.BringToFront();
            ExcelEditor.Visible = true;
            _previousEditor = ExcelEditor;
            ExcelEditor.FillUI(mi);

            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                // Files that are not standard Excel integration files go to the plain text panel.
                if (!ExcelEditor.IsStandartExcelIntegrFile(nmTvMainHelper.ToFileInfo(m_ProjInfo, nd)))
                {
                    RefreshTemplateFileTextView(nd);
                    SetEditorPanelVisible_Standard();
                    _previousEditor = pnlStandart;
                    return;
                }

                // The text view is hidden while it refreshes and is kept behind the Excel editor,
                // so the plugin stays on top.
                dfFileText.Visible = false;
                RefreshTemplateFileTextView(nd);
                dfFileText.SendToBack();
                dfFileText.Visible = true;

            }
            pnlPlugins.Dock = DockStyle.Fill;
        }
        void SetCurrentProjectDataEditor_Creo2(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                // Every Creo file or parameter node uses a split view: the plugin panel is docked
                // at the top and the standard panel sits below the splitter.
                pnlPlugins.Dock = DockStyle.Top;
                splEditors.Visible = true;
                pnlStandart.Visible = true;

                RefreshTemplateFileTextView(nd);
                _previousEditor = pnlStandart;
                return;

            }

            SetEditorPanelVisible_Plugins();

            nmCreoModel.BringToFront();
            nmCreoModel.Visible = true;
            _previousEditor = nmCreoModel;
            nmCreoModel.FillUI(mi);


            pnlPlugins.Dock = DockStyle.Fill;
        }
        void SetCurrentProjectDataEditor_SiemensNX(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isstendartext = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmSharedConst.nmFileEncoding.ncfeStandardText;
                RefreshTemplateFileTextView(nd);
                if (isstendartext)
                {
                    SetEditorPanelVisible_Standard();
                    _previousEditor = pnlStandart;
                    return;

                }

            }

            SetEditorPanelVisible_Plugins();

            NXEditor.BringToFront();
            NXEditor.Visible = true;
            _previousEditor = NXEditor;
            NXEditor.FillUI(mi);


            pnlPlugins.Dock = DockStyle.Fill;
        }
        void SetCurrentProjectDataEditor_Kompas3D(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                // Text is refreshed only for files that are not standard text. The KOMPAS editor
                // is shown for every node.
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding != nmSharedConst.nmFileEncoding.ncfeStandardText)
                {
                    RefreshTemplateFileTextView(nd);
                }
            }

            SetEditorPanelVisible_Plugins();

            KOMPASEditor.BringToFront();
            KOMPASEditor.Visible = true;
            _previousEditor = KOMPASEditor;
            KOMPASEditor.FillUI(mi);


            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_ConnectionAPI(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                // Text is refreshed only for files that are not standard text. The ConnectionAPI
                // editor is shown for every node.
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding != nmSharedConst.nmFileEncoding.ncfeStandardText)
                {
                    RefreshTemplateFileTextView(nd);
                }
            }

            SetEditorPanelVisible_Plugins();

            ConnectionAPIEditor.BringToFront();
            ConnectionAPIEditor.Visible = true;
            _previousEditor = ConnectionAPIEditor;
            ConnectionAPIEditor.FillUI(mi);


            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_Python(TreeNode nd, nmModelInfo mi)
        {
            // The Python editor is refilled only when the model changes, so moving inside one
            // model keeps its state.
            if (mi.ID != PythonEditor.GetModelID())
            {
                PythonEditor.FillUI(mi, mi.ModelTypeGuid == nmModelTypeGuides.PYTHONModel);
            }
            bool isdatroot = true;
            // Only files, parameters or arrays in the ncdfULTRA_PY_NET format stay in the Python
            // editor. Every other format goes to the standard text editor.
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd))
            {
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).FileFormat != nmDataFileFormat.ncdfULTRA_PY_NET)
                {
                    isdatroot = false;
                }
            }

            if (isdatroot)
            {
                // Уже открыт нужный контрол, нужен только фокус
                if (_previousEditor == PythonEditor)
                {
                    // The Python editor is already current and visible, so nothing is rebuilt.
                    if (PythonEditor.Visible)
                    {
                        return;
                    }
                }

                // Редактор открыт, но другой, а не Питона
                if (_previousEditor != null)
                {
                    // The Python path hides the previous editor itself before showing its own.
                    _previousEditor.Visible = false;
                }

                PythonEditor.BringToFront();
                PythonEditor.Visible = true;
                _previousEditor = PythonEditor;
                SetEditorPanelVisible_Plugins();
                pnlPlugins.Dock = DockStyle.Fill;
            }
            else
            {
                RefreshTemplateFileTextView(nd);
                SetCurrentProjectDataEditor_Standard(nd);
                _previousEditor = pnlStandart;
            }
        }
        void SetCurrentProjectDataEditor_MathCAD(TreeNode nd, nmModelInfo mi)
        {
            // Файл, выбран сам файл или подчиненный ему параметр
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                SetEditorPanelVisible_Standard();
                RefreshTemplateFileTextView(nd);

                _previousEditor = pnlStandart;
                return;
            }

            SetEditorPanelVisible_Plugins();

            nmMathcadParamsCtl.BringToFront();
            nmMathcadParamsCtl.Visible = true;
            _previousEditor = nmMathcadParamsCtl;
            nmMathcadParamsCtl.FillUI(mi);


            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_MathLab(TreeNode nd, nmModelInfo mi)
        {
            // For MATLAB, every file or parameter node opens the plain text panel regardless of
            // encoding.
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                SetEditorPanelVisible_Standard();
                RefreshTemplateFileTextView(nd);

                _previousEditor = pnlStandart;

                return;
            }
            SetEditorPanelVisible_Plugins();

            nmMATLABctl.BringToFront();
            nmMATLABctl.Visible = true;
            _previousEditor = nmMATLABctl;
            nmMATLABctl.FillUI(mi);


            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_FlowVision(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                // FlowVision and Flow3D pick the text panel by FileFormat rather than by Encoding.
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).FileFormat == nmDataFileFormat.ncdfStandardText)
                {
                    SetEditorPanelVisible_Standard();
                    RefreshTemplateFileTextView(nd);

                    _previousEditor = pnlStandart;
                    return;
                }
            }

            SetEditorPanelVisible_Plugins();

            FVXMLParamsList.BringToFront();
            FVXMLParamsList.Visible = true;
            _previousEditor = FVXMLParamsList;
            FVXMLParamsList.FillUI(mi);

            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_Flow3D(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                if (nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).FileFormat == nmDataFileFormat.ncdfStandardText)
                {
                    SetEditorPanelVisible_Standard();
                    RefreshTemplateFileTextView(nd);

                    _previousEditor = pnlStandart;
                    return;
                }
            }

            SetEditorPanelVisible_Plugins();

            Flow3DEditor.BringToFront();
            Flow3DEditor.Visible = true;
            _previousEditor = Flow3DEditor;
            Flow3DEditor.FillUI(mi);

            pnlPlugins.Dock = DockStyle.Fill;
        }

        void SetCurrentProjectDataEditor_Loop(nmModelInfo mi)
        {
            // Loop models retitle the data-exchange tab page to the loop settings caption.
            tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_LoopSettings;
            SetEditorPanelVisible_Plugins();
            LoopEditor.FillUI(mi, ImageListMain);
            LoopEditor.BringToFront();
            LoopEditor.Visible = true;
            _previousEditor = LoopEditor;
            pnlPlugins.Dock = DockStyle.Fill;

        }

        private void trvMain_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_trvMain_AfterSelect_Ignore)
            {
                return;
            }
            if (_trvMain_AfterSelect_InProcess)
            {
                return;
            }
            // Re-entrancy guard. A selection change raised while OnTrvMainAfterSelect is still
            // running is dropped. Exceptions are logged and swallowed, so the flag is cleared on
            // the next line.
            _trvMain_AfterSelect_InProcess = true;
            try
            {
                OnTrvMainAfterSelect(e.Node);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.trvMain_AfterSelect", ex, true);
            }
            _trvMain_AfterSelect_InProcess = false;
        }

        void OnTrvMainAfterSelect(TreeNode nd)
        {
            try
            {
                mniTvNodeEdit.Enabled = false;
                bool ib = _ndOld != null && nd != null;
                bool ss = ib && _ndOld.Parent == nd.Parent;
                bool nso = ib && nd.Parent == _ndOld;
                bool son = ib && _ndOld.Parent == nd;

                bool ip = nmTvMainHelper.IsParam(nd);
                bool oip = nmTvMainHelper.IsParam(_ndOld);
                bool ipa = nmTvMainHelper.IsArrayOut(nd);
                bool opa = nmTvMainHelper.IsArrayOut(_ndOld);

                bool pt = ip || ipa;
                bool ptt = oip || opa;
                // The editor is rebuilt only when the selection leaves a parameter group. It is
                // kept when moving between parameter or array-out nodes under the same parent,
                // from a file node down to one of its parameters, or from a parameter up to its
                // file. For example, stepping from parameter A to parameter B of one file keeps
                // the current editor. When either node is null, ib is false, so the editor is
                // always set.
                bool isreload = pt && ptt && ss || (pt && nso) || ptt && son;
                if (!isreload)
                {
                    SetCurrentProjectDataEditor(nd);
                }
                SelectParamCurrent();

                nmProjInfo.nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
                // No model under the node gives id 0. That 0 is also passed to the process list
                // and both charts.
                UInt32 _selectid = mi == null ? 0 : mi.ID;
                modelsProcesses.SelectedModelID = _selectid;
                // The whole modelLinks sync is skipped while _modelLinks_CurrentItemChanged_called
                // is set.
                if (!_modelLinks_CurrentItemChanged_called)
                {
                    // bkof is true when modelLinks is bound to a different project. It is then
                    // rebound and cleared, and the links and default values below are reloaded
                    // even if the model id is unchanged.
                    bool bkof = !(modelLinks.ProjInfo == m_ProjInfo);
                    if (bkof)
                    {
                        modelLinks.ProjInfo = m_ProjInfo;
                        modelLinks.Clear(true);
                    }
                    UInt32 modelid = modelLinks.Model == null ? 0 : modelLinks.Model.ID;
                    if (_selectid != modelid || bkof)
                    {
                        // Loop models, bash models and nodes with no model get an empty link list
                        // instead of links.
                        if (mi != null && !mi.isLoop && mi.ModelTypeGuid != nmModelTypeGuides.bashModel)
                        {
                            modelLinksSetData(mi.ID);
                        }
                        else
                        {
                            modelLinks.Clear(false);
                        }
                    }
                    if (modelLinks.SetDefaultValues && bkof)
                    {
                        if (m_ProjInfo != null)
                        {
                            modelLinks.SetCachedValues(m_ProjInfo.GetPredefinedValues(true), true);
                        }
                    }
                    if (nmTvMainHelper.IsParam(nd))
                    {
                        // Parameter nodes carry their id as a boxed UInt32 in Tag. Any other Tag
                        // type makes this unboxing cast throw, which ends in the error box below.
                        modelLinks.CurrentItemId = (UInt32)nd.Tag;
                    }
                }
                // An executable node is replaced by its model node before it is stored in _ndOld.
                // The reload test on the next selection then compares against the model node, not
                // the executable.
                if (nmTvMainHelper.IsFileExe(nd))
                {
                    nd = nd.Parent;
                }

                this.nmProjectChart.SelectedID = (int)Convert.ToUInt32(_selectid);
                this.nmProjectChartAlgorithm.SelectedID = (int)Convert.ToUInt32(_selectid);

                _ndOld = nd;

                FillAllParamsListIfSelected();
                FireProjViewChanged();
                // Every selection change marks the project dirty with the Misc flag.
                SetDirty(nmProjInfo.nmProjInfoCls.DirtyFlags.Misc);

                RaiseOnCurrentFocusCtrlSwitch();
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAoto.OnTrvMainAfterSelect", ex, true);
                nmMessageBox.Show(this, ex.Message, nmMUISupport.cs_nmProjSettings_nmProjSettingsAuto_trvMain_AfterSelect_Error_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }


        private void mniTvNodeMoveUp_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.CheckBeforeChangeProjSettings(true))
                {
                    return;
                }
                TreeNode cnd = this.trvMain.SelectedNode;
                // Only nodes that have a grandparent are moved up. Nodes at the top two levels are
                // left as they are.
                if (cnd.Parent == null)
                {
                    return;
                }
                if (cnd.Parent.Parent == null)
                {
                    return;
                }
                // This walks back over loop-back anchor nodes to the nearest earlier node that is
                // not an anchor. For example, with index 3 selected and index 2 an anchor, the
                // target is 1. If every earlier node is an anchor, or the node is first, i ends at
                // -1 and is passed to Move as is.
                int i = cnd.Index - 1;
                TreeNodeCollection brc = cnd.Parent.Nodes;
                for (; i >= 0; i--)
                {
                    if (brc[i].ImageIndex != nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor)
                    {
                        break;
                    }
                }
                nmTvMainHelper.Move(m_ProjInfo, trvMain, trvMain.SelectedNode, i);
                this.ProjInfoChangedInternal();
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeMoveUp_Click", ex, true);
            }
        }

        private void mniTvNodeMoveDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.CheckBeforeChangeProjSettings(true))
                {
                    return;
                }
                TreeNode cnd = this.trvMain.SelectedNode;
                int i = cnd.Index + 1;
                // The forward scan runs over the children of the tree root, not over cnd's own
                // siblings. It skips anchors, so from index 2 with index 3 an anchor the target is
                // 4. i can end at brc.Count.
                TreeNodeCollection brc = nmTvMainHelper.GetRoot(trvMain).Nodes;
                for (; i < brc.Count; i++)
                {
                    if (brc[i].ImageIndex != nmSharedConst.nmTvModelIcon.ciImgIndexLoopBackAncor)
                    {
                        break;
                    }
                }
                nmTvMainHelper.Move(m_ProjInfo, trvMain, trvMain.SelectedNode, i);
                this.ProjInfoChangedInternal();
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeMoveUp_Click", ex, true);
            }
        }

        private void mniTvNodeAddModel_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode drc = nmTvMainHelper.GetRoot(trvMain);
                ModelAdd(drc, null);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddModel_Click", ex, true);
            }
        }

        private void mniTvNodeXmlImportModel_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_ProjInfo == null)
                {
                    return;
                }
                if (!this.CheckBeforeChangeProjSettings(true))
                {
                    return;
                }
                openFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ImportModelFileFilter;
                if (DialogResult.OK != openFileDialog.ShowDialog(this))
                {
                    return;
                }
                ImportModelFromXml(openFileDialog.FileName);
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeXmlImportModel_Click", ex, true);
            }
        }

        /// <summary>
        /// The model is first loaded into a throwaway project and checked there: connection,
        /// readable files, id reset and template correction. Only then is it added to the active
        /// project. Any failure returns false and leaves the active project without the model.
        /// </summary>
        bool ImportModelFromXml(string path)
        {
            nmProjInfo.nmProjInfoCls _aProjInfo = m_ProjInfo;
            nmProjInfo.nmProjInfoCls _mProjInfoTmp = new nmProjInfo.nmProjInfoCls();
            // Both projects need a connection list before the model's connection id can be looked
            // up and merged.
            if (_aProjInfo.Connections.Count == 0)
            {
                _aProjInfo.Connections = lornetroConnectionInfoHelper.LoadList();
            }
            if (_mProjInfoTmp.Connections.Count == 0)
            {
                _mProjInfoTmp.Connections = lornetroConnectionInfoHelper.LoadList();
            }
            nmModelInfo mi = null;
            try
            {
                // The extension match is case-sensitive. Anything other than exactly ".acfg" is
                // read as mxml.
                if (Path.GetExtension(path) == ".acfg")
                    mi = (new nmModelInfo()).LoadFromAcfgFile(path, _mProjInfoTmp);
                else
                    mi = (new nmModelInfo()).LoadFromMxmlFile(path);

            }catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLog("ImportModelFromXml=>LoadFromXml.", ex, true);
                nmMessageBox.ShowError(nmMUI.nmMUISupport.csErrImportModelFromDescFile + "\r\n" + ex.Message);
            }

            if (mi == null)
            {
                nmMessageBox.ShowError(nmMUI.nmMUISupport.csErrImportModelFromDescFile);
                return false;
            }
            try
            {
                // A connection id unknown to the temporary project is replaced by the default
                // local TCP connection. Its id, IP and port are all copied so the three stay
                // consistent.
                if (!_mProjInfoTmp.Connections.ContainsKey(mi.connectionSettingsUID))
                {
                    nmProjInfo.nmProjInfoCls.AddToLogAssertIf("Идентификатор соединения модели не находится в списке существующих соединений проекта. Неоткуда взять соединение для этой модели. Подменяется на localhost", true);
                    nmShared.lornetroTCPConnectionInfo _mTcpLocalCon = (nmShared.lornetroTCPConnectionInfo)lornetroConnectionInfoHelper.CreateDefaultLocalConnection()["localhost"];
                    mi.connectionSettingsUID = _mTcpLocalCon.GetUniqID();
                    mi.IP = _mTcpLocalCon.IP;
                    mi.Port = _mTcpLocalCon.Port;
                }

                _mProjInfoTmp.AddModel(mi, null);
                try
                {
                    // Every input and output file must yield text. A single null aborts the whole
                    // import with one message.
                    foreach (nmProjInfo.nmDataFileInfo fi in mi.InFiles)
                    {
                        if (nmProjInfoHelper.FileGetText(_mProjInfoTmp, mi, fi, false, null, false) == null)
                        {
                            throw new Exception("Input file not found or loading error occuired.");
                        }
                    }
                    foreach (nmProjInfo.nmDataFileInfo fi in mi.OutFiles)
                    {
                        if (nmProjInfoHelper.FileGetText(_mProjInfoTmp, mi, fi, false, null, false) == null)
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



                // Ids are reset and the template corrections applied before the model is handed to
                // the active project. The model is then read back from the temporary project, not
                // taken from mi directly.
                _mProjInfoTmp.IdResetAndBreakTransfer(mi);
                nmProjInfo.iosoProjTemplateHelper.CorrectTemplateProject(_mProjInfoTmp);
                _aProjInfo.CorrectTemplateProject2(_mProjInfoTmp);
                if (!_aProjInfo.AddModel(_mProjInfoTmp.Models[0], null))
                {
                    return false;
                }

                // Synchronisation and the connection merge run only after the model has been added
                // successfully.
                _aProjInfo.SynchronizeModels();
                _aProjInfo.CheckAndMergeConnectionsIfNeed();

                // Passed by ref, so _aProjInfo may refer to a different project object afterwards.
                ProjInfoUpdate(ref _aProjInfo);

                FireProjInfoChanged();
                FireProjViewChanged();
            }
            catch (Exception ex)
            {
                nmProjInfo.nmProjInfoCls.AddToLogAssertIf("nmProjSettingsAuto.ImportModelFromXml. " + ex.Message, true);
                nmMessageBox.ShowError(nmMUI.nmMUISupport.csErrImportModelFromDescFile);
                return false;
            }
            return true;
        }
        private void mniTvNodeXmlExportModel_Click(object sender, EventArgs e)
        {
            try
            {
                nmProjInfo.nmProjInfoCls pi = nmProjInfoCls.ActiveProject;
                if (pi == null)
                {
                    return;
                }
                if (pi.Models.Count < 1)
                {
                    return;
                }
                nmProjInfo.nmModelInfo mi;
                mi = ModelFromCurrentNode();
                if (mi == null)
                {
                    return;
                }
                saveFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ExportModelFileFilter;
                // The initial folder and file name are best effort only. If LocalPath cannot be
                // parsed, the dialog opens with its previous values.
                try
                {
                    saveFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(mi.LocalPath);
                }
                catch { }
                try
                {
                    // Dots are replaced so the model's full file name becomes the stem. For
                    // example, "pump.sldprt" gives "pump_sldprt.mxml".
                    saveFileDialog.FileName = System.IO.Path.GetFileName(mi.LocalPath).Replace('.', '_') + ".mxml";
                }
                catch { }
                if (DialogResult.OK != saveFileDialog.ShowDialog(this))
                {
                    return;
                }

                try
                {
                    mi.SaveToMxmlFile(saveFileDialog.FileName);
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeXmlExportModel_Click 1", ex, true);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeXmlExportModel_Click 2", ex, true);
            }
        }

        private void mniTvNodeAddFileIn_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                // An executable node maps to its model, unless the node is a transfer file.
                // Transfer files never get data files or parameters added, and these handlers
                // return without a message.
                if (nmTvMainHelper.IsFileExe(nd))
                {
                    if (!nmTvMainHelper.IsTransferFile(nd))
                    {
                        nd = nd.Parent;
                    }
                }
                if (nmTvMainHelper.IsModel(nd))
                {
                    if (nmTvMainHelper.IsTransferFile(nd))
                        return; // error

                    DataFileAdd(nmFileType.ntpIn, nd, nmDataFileFormat.ncdfStandardText, 0);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddFileIn_Click", ex, true);
            }
        }

        private void mniTvNodeAddFileOut_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                if (nmTvMainHelper.IsFileExe(nd))
                {
                    if (!nmTvMainHelper.IsTransferFile(nd))
                    {
                        nd = nd.Parent;
                    }
                }
                if (nmTvMainHelper.IsModel(nd))
                {
                    if (nmTvMainHelper.IsTransferFile(nd))
                        return; // error

                    DataFileAdd(nmFileType.ntpOut, nd, nmDataFileFormat.ncdfStandardText, 0);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddFileOut_Click", ex, true);
            }
        }

        private void mniTvNodeAddParamIn_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                if (nmTvMainHelper.IsFileDat(nd))
                {
                    if (nmTvMainHelper.IsTransferFile(nd))
                        return; // error
                    this.mniFtAddParamIn_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddParamIn_Click", ex, true);
            }
        }

        private void mniTvNodeAddParamTransfer_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                if (nmTvMainHelper.IsFileDat(nd))
                {
                    if (nmTvMainHelper.IsTransferFile(nd))
                        return; // error
                    this.mniFtAddParamTransfer_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddParamTransfer_Click", ex, true);
            }
        }

        private void mniTvNodeAddParamOut_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                if (nmTvMainHelper.IsFileDatOut(nd))
                {
                    if (nmTvMainHelper.IsTransferFile(nd))
                        return; // error
                    this.mniFtAddParamOut_Click(sender, e);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddParamOut_Click", ex, true);
            }
        }

        private void mniTvNodeAddText_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                if (nmTvMainHelper.IsFileDat(nd))
                {
                    if (nmTvMainHelper.IsTransferFile(nd))
                        return; // error
                    nmFileParamInfo fpi = FileParamInfoDefault();
                    fpi.Format.FormatType = nmFileParamFormatType.ncfptText;
                    // A text parameter takes its direction from the file it is added to: input
                    // under an input file, output otherwise.
                    fpi.Type = nmTvMainHelper.IsFileDatIn(nd) ? nmFileParamType.classInput : nmFileParamType.classOutput;
                    FileParamAdd(nd, fpi);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddText_Click", ex, true);
            }
        }

#endif
        private void mniTvNodeAddArray_Click(object sender, EventArgs e)
        {
            try
            {
                FileOutArrayAdd();
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeAddArray_Click", ex, true);
            }
        }
#if false // these members are built from their series A version (in nmProjSettingsAuto.TreeMenu.cs); only the ones outside #if false are built

        nmProjInfo.nmModelInfo ModelFromCurrentNode()
        {
            return ModelFromNode(this.trvMain.SelectedNode);
        }

        /// <summary>
        /// The model is found by tree depth. An executable node maps to its parent model, a data
        /// file to its parent, and a parameter or array-out node to its grandparent. Any other node
        /// kind gives null.
        /// </summary>
        nmProjInfo.nmModelInfo ModelFromNode(TreeNode nd)
        {
            if (nd == null)
                return null;
            nmProjInfo.nmModelInfo mi = null;
            if (nmTvMainHelper.IsFileExe(nd))
            {
                nd = nd.Parent;
            }
            if (nmTvMainHelper.IsModel(nd))
            {
                mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd); ;
            }
            else
                if (nmTvMainHelper.IsFileDat(nd))
                {
                    mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent);
                }
                else
                    if (nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd))
                    {
                        mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd.Parent.Parent);
                    }
            return mi;
        }

        private void mniTvNodeOpenFolder_Click(object sender, EventArgs e)
        {
            try
            {
                string prjfn = null;

                nmProjInfo.nmModelInfo mi;
                mi = ModelFromCurrentNode();
                if (mi == null)
                {
                    return;
                }

                TreeNode nd = this.trvMain.SelectedNode;
                if (nmTvMainHelper.IsFileExe(nd))
                {
                    nd = nd.Parent;
                }

                if (nmTvMainHelper.IsModel(nd))
                {
                    // For a model node, the model's project path is preferred, falling back to its
                    // LocalPath.
                    prjfn = mi.GetModelProjectPath();
                    if (string.IsNullOrEmpty(prjfn))
                    {
                        prjfn = mi.LocalPath;
                    }
                }
                else
                    if (nmTvMainHelper.IsFileDat(nd))
                    {
                        prjfn = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).LocalPath;
                    }
                    else
                        if (nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd))
                        {
                            prjfn = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd.Parent).LocalPath;
                        }
                // Explorer is started only for a local connection. A remote model's folder is not
                // on this machine.
                if (lornetroConnectionInfoHelper.IsLocalConnection(lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID)))
                {
                    // The directory is wrapped in quotes so paths with spaces stay one argument.
                    // Any doubled quote that results is collapsed to one.
                    System.Diagnostics.Process.Start("explorer.exe", ("\"" + System.IO.Path.GetDirectoryName(prjfn) + "\"").Replace("\"\"", "\""));
                }
                else
                    nmMessageBox.Show("Remote location.\r\nNot supported.");
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeOpenFolder_Click", ex, true);
            }
        }

        private void pbFileTextSave_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode nd = this.trvMain.SelectedNode;
                if (nd == null)
                {
                    return;
                }
                if (!nmTvMainHelper.IsFileExe(nd) && !nmTvMainHelper.IsModel(nd))
                {
                    return;
                }
                // Tag holds the encoding the text was loaded with. Null means no file text is
                // loaded, so there is nothing to save.
                if (this.dfFileTextEditor.Tag == null)
                {
                    return;
                }
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nmTvMainHelper.IsFileExe(nd) ? nd.Parent : nd);
                // The text is written back to the model's LocalPath over the model's own
                // connection, using the encoding it was read with.
                nmNtwrkFileHelper.SetText(this.dfFileTextEditor.Text, lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID),  mi.LocalPath,
                    (nmSharedConst.nmFileEncoding)this.dfFileTextEditor.Tag,
                    m_ProjInfo.RunConditions.IgnoreSchedule);
                // Editing is closed only after a successful write. On failure the message is shown
                // and the editor stays editable.
                this.pnlFileTextEditorButtons.Visible = false;
                this.dfFileTextEditor.ReadOnly = true;
            }
            catch (Exception ex)
            {
                nmMessageBox.ShowError(this, ex.Message);
            }
        }

        protected Control GetMainVerbControl()
        {
            Control c = this.ActiveControl;
            // Returns the active control only when it is the tree or the reference-point list;
            // otherwise null.
            if (c != trvMain && c != lstRefPoint)
            {
                return null;
            }
            return c;
        }
#endif
    }
}
