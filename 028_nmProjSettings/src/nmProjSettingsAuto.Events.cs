/*
 * Turns this settings control's child-control events and tree actions into outgoing notifications
 * and verbs, and chooses the data editor shown for the selected project-tree node. Tree selection
 * flows into SetCurrentProjectDataEditor, which updates the tab title and hands off by model type
 * to one of the SetCurrentProjectDataEditor_ variants. Each variant toggles pnlStandart,
 * splEditors and pnlPlugins and stores the shown editor in _previousEditor, so the next switch can
 * hide it. Shared fields coordinate handlers: _tabMain_SelectedIndexChanged mutes notifications
 * during a tab switch, _ignore_FillCpuListIfSelected is set while a model is selected
 * programmatically, and _curDragNode_trvMain holds the left-button drag source between mouse down
 * and up.
 */
using nmGrid;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace nmProjSettings
{
    public partial class nmProjSettingsAuto : UserControl, IDetailControl
    {
        /// <summary>
        /// Private backing delegates for the two public events below. Their add and remove
        /// accessors forward here, so the Fire methods can test for null and invoke the delegates
        /// directly.
        /// </summary>
        private event System.EventHandler hProjInfoChanged;
        private event EventHandlerProjSettingsViewInfo hProjViewChanged;

        public event EventHandler ProjInfoChanged
        {
            add
            {
                hProjInfoChanged += value;
            }
            remove
            {
                hProjInfoChanged -= value;
            }

        }


        public event EventHandlerProjSettingsViewInfo ProjViewChanged
        {
            add
            {
                hProjViewChanged += value;
            }
            remove
            {
                hProjViewChanged -= value;
            }

        }


        /// <summary>
        /// Notification is skipped while the tab-switch flag is set and while the application is
        /// exiting. Handlers receive a null EventArgs, not EventArgs.Empty, so they must not read
        /// members of e.
        /// </summary>
        protected void FireProjInfoChanged()
        {
            if (_tabMain_SelectedIndexChanged) return;

            if (nmShared.lornetroExternalManagement.IsApplicationExiting)
                return;

            if (hProjInfoChanged != null)
            {
                EventArgs e = null;
                hProjInfoChanged(this, e);
            }

        }

        /// <summary>
        /// This overload checks the tab-switch flag and then passes a null grid to the overload
        /// below. That overload checks only the exit flag, so calling it directly with a grid is
        /// not muted during a tab switch.
        /// </summary>
        protected void FireProjViewChanged()
        {
            if (_tabMain_SelectedIndexChanged) return;

            FireProjViewChanged(null);

        }

        /// <summary>
        /// With no subscriber this returns true, so the calculation goes ahead by default. With
        /// several subscribers, a multicast delegate returns only the last handler's result.
        /// </summary>
        private bool RaiseBeforeProjParamCalc(iosoModelLinksWithBtnsCtl.CalculateModes calcMode)
        {
            if (BeforeProjParamCalc != null)
                return BeforeProjParamCalc(this, calcMode);

            return true;
        }

        protected void FireProjViewChanged(nmGrid.nmGridCtl grdCurrent)
        {
            if (nmShared.lornetroExternalManagement.IsApplicationExiting)
                return;


            if (hProjViewChanged != null)
            {
                // The view info is built from grdCurrent, which can be null when the call comes
                // through the parameterless overload.
                hProjViewChanged(this, ProjSettingsViewInfoInit(grdCurrent));
            }
        }

        public event EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;

        public event iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc BeforeProjParamCalc;

        /// <summary>
        /// currentPointFilesTmpDirs is set to null first because an out parameter must be assigned
        /// on every path. With no subscriber the caller gets RunCoreResults.Unexpected and a null
        /// list.
        /// </summary>
        protected RunCoreResults FireProjParamCalcNeed(nmProjInfo.nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
        {
            currentPointFilesTmpDirs = null;
            if (ProjParamCalcNeed != null)
                return ProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
            return RunCoreResults.Unexpected;
        }


        public event nmSharedConst.EventHandlerRequestDoMainVerb RequestDoMainVerb;

        /// <summary>
        /// With no subscriber this returns true. Otherwise it returns the handler's result, and the
        /// fourth argument is always false from this control.
        /// </summary>
        private bool RaiseRequestDoMainVerb(nmSharedConst.nmMainVerbs action, object objParams)
        {
            return !(RequestDoMainVerb != null) || RequestDoMainVerb(this, action, objParams, false);
        }

        private bool RaiseRequestDoMainVerb(nmSharedConst.nmMainVerbs action)
        {
            return RaiseRequestDoMainVerb(action, null);
        }

        /// <summary>
        /// Уведомление радителя о необходимости переинициализации начальных параметров,
        /// например, если загружен аневый проект.
        /// </summary>
        public event EventHandler NeedResetParamsFromDefault;

        /// <summary>
        /// Raised with EventArgs.Empty when the parent should reload the default parameters.
        /// </summary>
        private void RaiseNeedResetParamsFromDefault()
        {
            if (this.NeedResetParamsFromDefault != null)
                this.NeedResetParamsFromDefault(this, EventArgs.Empty);
        }


        /// <summary>
        /// A new process limit can change whether items may be added, so the add-enabled state is
        /// computed again.
        /// </summary>
        private void modelsProcesses_MaxProcessesLimitChanged(object sender, EventArgs e)
        {
            // Изменилась максимальное кол-во процессов
            SetAddEnblState();
        }

        private void modelsProcesses_ProjInfoChanged(object sender, EventArgs e)
        {
            FireProjInfoChanged();
        }

        private void modelsProcesses_SelectedConnectionChanged(object sender, EventArgs e)
        {
            // Пользователь изменил тип подключения для процесса расчета
            string sConSelected = modelsProcesses.SelectedConnectionID;
            if (sConSelected != null)
                sConSelected = sConSelected.Replace("localhost", "127.0.0.1");
            string sConMatch = agentLocator.SelectedHostID;
            if (sConMatch != null)
                sConMatch = sConMatch.Replace("localhost", "127.0.0.1");

            // If writing either ID raises the other sync handler, this equality test ends the
            // exchange once both sides name the same host.
            if (sConSelected == sConMatch)
                // Все идентично
                return;

            // Отличаются
            agentLocator.SelectedHostID = sConSelected;
        }

        /// <summary>
        /// A new ID of 0 means no model is selected, so the tree is left alone. During the
        /// programmatic tree selection, _ignore_FillCpuListIfSelected is held true and then set
        /// back to its saved value.
        /// </summary>
        private void modelsProcesses_SelectedModelChanged(object sender, uint idModelOld, uint idModelNew)
        {
            if (idModelNew == 0)
                return;
            bool bSave_ignore_FillCpuListIfSelected = _ignore_FillCpuListIfSelected;
            _ignore_FillCpuListIfSelected = true;

            // Every exception from the selection is swallowed, so the restore after the catch
            // always runs.
            try
            {
                SelectTreeViewNode((uint)idModelNew);

            }
            catch (System.Exception) { }

            _ignore_FillCpuListIfSelected = bSave_ignore_FillCpuListIfSelected;
        }

        private void agentLocator_AfterValueChange(object sender)
        {
            string sConSelected = modelsProcesses.SelectedConnectionID;
            if (sConSelected != null)
                sConSelected = sConSelected.Replace("127.0.0.1", "localhost");
            string sConTarget = agentLocator.SelectedHostID;
            if (sConTarget != null)
                sConTarget = sConTarget.Replace("127.0.0.1", "localhost");

            if (sConSelected == sConTarget)
                // Все идентично
                return;

            // Отличаются
            modelsProcesses.SelectedConnectionID = sConTarget;
        }


        /// <summary>
        /// Maps the selected tree node to its project element index through m_ProjInfo.IdToIndex.
        /// Node kinds are tested in a fixed order: executable, root, model, data file, parameter.
        /// Any other node, or no selection, gives null.
        /// </summary>
        public nmProjInfoElemIndex SelectedElem(bool bReturnExe = false)
        {

            TreeNode nd = trvMain.SelectedNode;
            if (nd == null) return null;
            // Executable nodes give null unless bReturnExe is true; then they give the index of
            // the model that owns the executable.
            if (nmTvMainHelper.IsFileExe(nd))
            {
                if (bReturnExe)
                {
                    nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

                    if (mi == null) return null;
                    return m_ProjInfo.IdToIndex(mi.ID);
                }

                return null;
            }

            if (nmTvMainHelper.IsRoot(nd))
            {
                // The root maps to ID 0, and its Type is forced to Project before it is returned.
                nmProjInfoElemIndex ret = m_ProjInfo.IdToIndex(0);
                if (ret != null) ret.Type = nmProjInfoElemType.Project;
                return ret;
            }

            if (nmTvMainHelper.IsModel(nd))
            {
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

                if (mi == null) return null;
                return m_ProjInfo.IdToIndex(mi.ID);
            }

            if (nmTvMainHelper.IsFileDat(nd))
            {
                nmDataFileInfo fi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);

                if (fi == null) return null;
                return m_ProjInfo.IdToIndex(fi.ID);

            }

            if (nmTvMainHelper.IsParam(nd))
            {

                nmFileParamInfo pi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);

                if (pi == null) return null;
                return m_ProjInfo.IdToIndex(pi.ID);
            }

            return null;
        }

        /// <summary>
        /// Up is allowed only for a selected node that is neither the root nor an executable and
        /// whose next sibling exists and is not an executable. For example, with three siblings the
        /// one at index 2 gives false. Siblings are the parent's Nodes, or trvMain.Nodes for a
        /// top-level node.
        /// </summary>
        public bool GetUpStatus()
        {
            TreeNode nd = trvMain.SelectedNode;

            bool bEna = nd != null && !nmTvMainHelper.IsRoot(nd) && !nmTvMainHelper.IsFileExe(nd);

            TreeNodeCollection tnc = nd == null ? null : nd.Parent != null ? nd.Parent.Nodes : trvMain.Nodes;

            // tnc is only indexed when bEna is true, which already means nd is not null.
            if (bEna)
                bEna = bEna && nd.Index < (tnc.Count - 1) && !nmTvMainHelper.IsFileExe(tnc[nd.Index + 1]);

            return bEna;
        }

        /// <summary>
        /// Mirror of GetUpStatus that checks the previous sibling instead. The node at index 0, or
        /// one that follows an executable, gives false.
        /// </summary>
        public bool GetDownStatus()
        {
            TreeNode nd = trvMain.SelectedNode;

            bool bEna = nd != null && !nmTvMainHelper.IsRoot(nd) && !nmTvMainHelper.IsFileExe(nd);

            TreeNodeCollection tnc = nd == null ? null : nd.Parent != null ? nd.Parent.Nodes : trvMain.Nodes;

            if (bEna)
                bEna = bEna && nd.Index > 0 && !nmTvMainHelper.IsFileExe(tnc[nd.Index - 1]);

            return bEna;

        }

        /// <summary>
        /// Maps each verb to the menu handler or helper that does the same action. A verb not
        /// listed does nothing, and the method returns true on every path.
        /// </summary>
        public bool DoMainVerb(nmProjSettingsAutoVerbs verb)
        {
            switch (verb)
            {

                case nmProjSettingsAutoVerbs.cLornetroCLIENTMANAGER:

                    // The connection editor is modal. After it closes, the saved connection list
                    // is reloaded so the project's process entries pick up renamed connections,
                    // and then the CPU list is refilled.
                    nmConnectionEditor f = new nmConnectionEditor();
                    f.ShowDialog(this);

                    this.m_ProjInfo.ModelsProcesses.UpdateConnectionNames(lornetroConnectionInfoHelper.LoadList());

                    this.FillCpuListIfSelected();
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeScriptId:
                    mniTvNodeAddModel_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeFileIn:
                    mniTvNodeAddFileIn_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeFileOut:
                    mniTvNodeAddFileOut_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeInParam:
                    // The parameter-adding handlers get this as the sender, while the other
                    // handlers get null.
                    mniFtAddParamIn_Click(this, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeIoParam:
                    mniFtAddParamTransfer_Click(this, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeStatusText:
                    mniFtAddText_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeOutParam:
                    mniFtAddParamOut_Click(this, null);
                    break;

                case nmProjSettingsAutoVerbs.cLornetroMODELOPTIMIZERWin:
                    mniFtFindText_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cSettingsVerbTreeNodeMoveUp:
                    mniTvNodeMoveUp_Click(null, null);
                    break;
                case nmProjSettingsAutoVerbs.cSettingsVerbTreeNodeMoveDown:
                    mniTvNodeMoveDown_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cMethModelTypeLoopBackAncor:
                    mniAddTransferFile_Click(null, null);
                    break;

                case nmProjSettingsAutoVerbs.cLornetroMODELOPTIMIZERREfPoint:
                    this.FtAddRefPoint();
                    break;

                case nmProjSettingsAutoVerbs.cSettingsVerbTreeNodeSafeFiles:
                    ShowModelSafeFiles();
                    break;

                case nmProjSettingsAutoVerbs.cSettingsVerbTreeNodePropObj:
                    DoPropObj();
                    break;
            }
            return true;
        }

        #region Дерево проекта / Project tree

        /// <summary>
        /// Reads trvMain.SelectedNode rather than the edited node. MouseDown has already moved the
        /// selection to the clicked node.
        /// </summary>
        private void trvMain_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Корневой узел не переименовывается
            e.CancelEdit = nmTvMainHelper.IsRoot(trvMain.SelectedNode);
        }

        /// <summary>
        /// Any earlier drag source is cleared first. The node under the cursor becomes the
        /// selection; clicking empty space gives null and clears it. Clicking the node that is
        /// already selected calls SelectParamCurrent instead.
        /// </summary>
        private void trvMain_MouseDown(object sender, MouseEventArgs e)
        {
            _curDragNode_trvMain = null;

            TreeNode nd = trvMain.GetNodeAt(e.X, e.Y);
            if (trvMain.SelectedNode != nd)
                trvMain.SelectedNode = nd;
            else
                SelectParamCurrent();

            // A right click rebuilds the context-menu state for the clicked node and returns, so
            // it never starts a drag. Only a left click records the drag source.
            if (MouseButtons.Right == e.Button)
            {
                trvMainMenuEnabledReset(nd);
                return;
            }

            if (MouseButtons.Left == e.Button)
                _curDragNode_trvMain = trvMain.SelectedNode;
        }

        /// <summary>
        /// Sets the enabled state of each tree context-menu item for node nd, which may be null.
        /// Most items depend on bEna, the shared base condition computed below.
        /// </summary>
        private void trvMainMenuEnabledReset(TreeNode nd)
        {
            bool bDataExchangeTab = tbpDataExchangeFile == tabMain.SelectedTab;

            // bEna requires no password protection and a node that is not drawn with the loop-back
            // anchor icon. It is also forced false for the safe-files root.
            bool bEna = !PasswordProtected && nd != null &&
                        !(nd.ImageIndex == nmTvModelIcon.ciImgIndexLoopBackAncor);
            if (nmTvMainHelper.IsSafeFilesRoot(nd))
                bEna = false;

            bool bMoveEna = bEna && !nmTvMainHelper.IsRoot(nd) && !nmTvMainHelper.IsFileExe(nd);

            TreeNodeCollection tnc = nd == null ? null : nd.Parent != null ? nd.Parent.Nodes : trvMain.Nodes;

            // The move items use the same sibling rules as GetDownStatus and GetUpStatus. tnc is
            // indexed only when bMoveEna already proved that nd is not null.
            mniTvNodeMoveUp.Enabled = bMoveEna && nd.Index > 0 && !nmTvMainHelper.IsFileExe(tnc[nd.Index - 1]);
            mniTvNodeMoveDown.Enabled = bMoveEna && nd.Index < (tnc.Count - 1) && !nmTvMainHelper.IsFileExe(tnc[nd.Index + 1]);

            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
            nmDataFileInfo fi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);

            // A null model or file info gives false, so non-model nodes count as neither
            // IronPython nor binary.
            bool isIronPython = mi != null && mi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel;
            bool isBinaryFile = fi != null ? fi.FileFormat == nmDataFileFormat.Binary : false;

            mniTvNodeAddModel.Enabled = !PasswordProtected;
            mniTvNodeXmlImportModel.Enabled = !PasswordProtected;
            mniTvNodeModelImport.Enabled = !PasswordProtected;

            nmModelInfo miOwner = ModelFromNode(nd);
            // XML export needs an enabled node whose owning model, as found by ModelFromNode, is a
            // standard model.
            mniTvNodeXmlExportModel.Enabled = bEna && (miOwner != null && nmModelTypeGuides.standartModel == miOwner.ModelTypeGuid);

            // Adding input, output and transfer files needs a model node that is not IronPython
            // and whose owner is not a loop. Because && stops at the first false term, miOwner is
            // read only after IsModel(nd) has passed.
            mniTvNodeAddFileIn.Enabled = bEna && nmTvMainHelper.IsModel(nd) && !isIronPython && !miOwner.isLoop;
            mniTvNodeAddFileOut.Enabled = bEna && nmTvMainHelper.IsModel(nd) && !isIronPython && !miOwner.isLoop;
            mniAddTransferFile.Enabled = bEna && nmTvMainHelper.IsModel(nd) && !isIronPython && !miOwner.isLoop;

            // Adding parameters and text is only possible on the data-exchange tab, for non-binary
            // data files. Input or output direction decides which items apply. The single &
            // between bEna and bDataExchangeTab evaluates both sides, which gives the same result
            // for two bools.
            mniTvNodeAddParamIn.Enabled = bEna & bDataExchangeTab && nmTvMainHelper.IsFileDatIn(nd) && !isBinaryFile;
            mniTvNodeAddParamTransfer.Enabled = bEna & bDataExchangeTab && nmTvMainHelper.IsFileDatIn(nd) && !isBinaryFile;
            mniTvNodeAddParamOut.Enabled = bEna & bDataExchangeTab && nmTvMainHelper.IsFileDatOut(nd) && !isBinaryFile;
            mniTvNodeAddText.Enabled = bEna & bDataExchangeTab && nmTvMainHelper.IsFileDatIn(nd) && !isBinaryFile && !isIronPython;

            mniTvNodeRemove.Enabled = bEna && !nmTvMainHelper.IsRoot(nd);
            // Clear depends only on the root having children and on password protection, not on
            // which node is selected.
            mniTvNodeClear.Enabled = !PasswordProtected && nmTvMainHelper.GetRoot(trvMain).Nodes.Count > 0;

            // Template refresh is for non-transfer, non-binary data files whose encoding is not
            // Annealed, and never for IronPython models.
            mniTvNodeUpdateTempateContent.Enabled = bEna & bDataExchangeTab && nmTvMainHelper.IsFileDat(nd) &&
                                                    !nmTvMainHelper.IsTransferFile(nd) && !isBinaryFile &&
                                                    fi.Encoding != nmFileEncoding.Annealed && !isIronPython;

            bool bHasModels = m_ProjInfo != null && m_ProjInfo.Models.Count > 0;

            mniTvNodeProps.Enabled = nd != null && !nmTvMainHelper.IsRoot(nd);
            mniTvNodeModelSafeFiles.Enabled = nd != null & bHasModels && !isIronPython;

            bool bRunEna = bEna && (nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileExe(nd));
            if (bRunEna)
                // Запуск возможен только на локальной машине
                bRunEna = mi.IP == "127.0.0.1" || mi.IP.CompareTo("localhost") == 0;

            mniTvNodeModelRun.Enabled = bRunEna && !isIronPython;

            mniTvNodeOpenFolder.Enabled = mi != null && mi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel &&
                                          (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd) ||
                                           nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd));

            // The separator and the FVDT file item are hidden every time the menu is prepared.
            mniTvSeparator4.Visible = mniAddFVDTFile.Visible = false;

            // For IronPython models the general rules are overridden: remove is allowed on model
            // and parameter nodes, and properties on parameter, model and executable nodes.
            if (isIronPython)
            {
                mniTvNodeRemove.Enabled = nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsParam(nd);
                mniTvNodeProps.Enabled = nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileExe(nd);
            }

            // Compressing string IDs and resetting parameters to defaults both need at least one
            // model in the project.
            mniCompressStringID.Enabled = bHasModels;
            mniResetParamsFromDefault.Enabled = bHasModels;
        }

        private void trvMain_MouseUp(object sender, MouseEventArgs e)
        {
            _curDragNode_trvMain = null;
        }

        #endregion Дерево проекта

        #region Установка текущего редактора данных / Set current data editor

        /// <summary>
        /// The lock on _oSetCurrentProjectDataEditor keeps two editor switches from running at
        /// once. Redraw of dfFileText is turned off for the switch and turned on again in the
        /// finally block, which also runs after each early return.
        /// </summary>
        private void SetCurrentProjectDataEditor(TreeNode nd)
        {
            lock (_oSetCurrentProjectDataEditor)
            {
                nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

                nmProjInfo.nmRichEditHelper.SetRedraw(dfFileText, false);

                // The previous editor is hidden when there is no model, or when the model is
                // neither Python kind. The Python variant does its own hiding, so it can leave the
                // page untouched when the same model is selected again.
                if (mi == null)
                    if (null != _previousEditor)
                        _previousEditor.Visible = false;

                if (null != mi && nmProjInfo.nmModelTypeGuides.IronPYTHONModel != mi.ModelTypeGuid && 
                                nmProjInfo.nmModelTypeGuides.PYTHONModel != mi.ModelTypeGuid)
                    if (null != _previousEditor)
                        _previousEditor.Visible = false;

                try
                {
                    // The tab title is updated before the editor is chosen, including when no
                    // branch below matches.
                    DataExchangeFileTextUpdate(nd);
                    // Conditions are tested in order, and the first match wins. A missing model,
                    // standard and bash models, and script nodes of isAnsysL models all use the
                    // standard editor. Other nodes of an isAnsysL model continue down the chain.
                    // If nothing matches, only the title and visibility changes above take effect.
                    if (mi == null || mi.isStandard || mi.isBash || (mi.isAnsysL && nmTvMainHelper.IsScript(nd)))
                    {
                        SetCurrentProjectDataEditor_Standard(nd);
                        return;
                    }
                    else if (mi.isSolidWorks)
                    {
                        SetCurrentProjectDataEditor_SolidWorks(nd, mi);
                        return;
                    }
                    else if (mi.isAnsysW)
                    {
                        SetCurrentProjectDataEditor_Ansys(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.mcrsftExcelModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_Excel(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.creo2Model == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_Creo2(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.SiemensNXModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_SiemensNX(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.KOMPAS3DModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_Kompas3D(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.ConnectionAPIModel == mi.ModelTypeGuid ||
                             nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(mi.ModelTypeGuid))
                    {
                        SetCurrentProjectDataEditor_ConnectionAPI(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.IronPYTHONModel == mi.ModelTypeGuid ||
                             nmProjInfo.nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_Python(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.MathcadModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_MathCAD(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.MATLABModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_MathLab(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.flowVisionModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_FlowVision(nd, mi);
                        return;
                    }
                    else if (nmProjInfo.nmModelTypeGuides.Flow3DModel == mi.ModelTypeGuid)
                    {
                        SetCurrentProjectDataEditor_Flow3D(nd, mi);
                        return;
                    }
                    else if(mi.isLoop)
                    {
                        SetCurrentProjectDataEditor_Loop(mi);
                        return;
                    }
                }
                finally
                {
                    nmProjInfo.nmRichEditHelper.SetRedraw(dfFileText, true);
                }
            }
        }

        /// <summary>
        /// Update tbpDataExchangeFile Text
        /// </summary>        
        private void DataExchangeFileTextUpdate(TreeNode nd)
        {
            // Titles the data-exchange tab. The first match wins: no model or the root gives
            // project settings, either Python type gives the Python title for every node, then
            // input, then output, and everything else gives model settings.
            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
            if (mi == null || nmTvMainHelper.IsRoot(nd))
                // Общие настройки
                tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_ProjectSettings;


            else if (nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid ||
                nmModelTypeGuides.IronPYTHONModel == mi.ModelTypeGuid)
                // Python
                tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_Python;


            else if (nmTvMainHelper.IsInput(nd))
                // Входные данные
                tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_InputSettings;
            else if (nmTvMainHelper.IsOutput(nd))
                // Выходные данные
                tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_OutputSettings;
            else
                // Настройки модели
                tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_ModelSettings;

        }

        /// <summary>
        /// Shows the standard panel and hides the plugin and safe-files panels. bIsUniversal is
        /// true for the root or a node with no model.
        /// </summary>
        private void SetCurrentProjectDataEditor_Standard(TreeNode nd)
        {
            nmModelInfo mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
            // Стандартные настройки           
            bool bIsUniversal = mi == null || nmTvMainHelper.IsRoot(nd);

            bool isCMDorBAT = false;
            // isCMDorBAT is true only for model or executable nodes of a standard model whose
            // LocalPath ends in neither ".cmd" nor ".bat" (case-sensitive). For example, "run.exe"
            // gives true and "run.bat" gives false.
            isCMDorBAT = (!bIsUniversal && mi.isStandard) && (
                            (nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileExe(nd))
                            && (!mi.LocalPath.EndsWith(".cmd") && !mi.LocalPath.EndsWith(".bat"))
                        );

            pnlStandart.Visible = true;
            splEditors.Visible = false;
            pnlPlugins.Visible = false;
            modelSafeFileList.Visible = false; // it fills the same panel (Mono docks both Fill panels over it all)

            // The reference-point panel and its splitter are shown for data file or parameter
            // nodes whose model's connection, looked up by connectionSettingsUID, has any mode
            // other than LocalPostprocess.
            bool isLocalPostprocessMode = !bIsUniversal && !isCMDorBAT && ((nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd)) &&
                                            m_ProjInfo.Connections[mi.connectionSettingsUID].ConnectionMode != IosoConnectionModes.LocalPostprocess);

            pnlRefPoints.Visible = isLocalPostprocessMode;
            splRefPoint.Visible = isLocalPostprocessMode;

            pnlStdEditors.Visible = !(bIsUniversal || isCMDorBAT);

            webBrowser.Visible = bIsUniversal || isCMDorBAT;

            // For the root or an isCMDorBAT node, the web browser replaces the standard editors
            // and shows generated HTML: the project page when bIsUniversal is true, otherwise the
            // page for model mi.
            if (bIsUniversal || isCMDorBAT)
            {
                webBrowser.BringToFront();
                webBrowser.DocumentText = bIsUniversal
                                                ? nmInfo.BuildProjectDataEditorHtml(m_ProjInfo)
                                                : nmInfo.BuildModelDataEditorHtml(m_ProjInfo, mi);

            }


            RefreshTemplateFileTextView(nd);

            // Stored so the next switch can hide this panel.
            _previousEditor = pnlStandart;
        }

        /// <summary>
        /// For data file and parameter nodes, the template text is refreshed. If the file's
        /// encoding is Annealed, only the standard panel is shown. Every other case shows the
        /// SolidWorks editor filling the plugin panel.
        /// </summary>
        private void SetCurrentProjectDataEditor_SolidWorks(TreeNode nd, nmModelInfo mi)
        {
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isAnneal = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmFileEncoding.Annealed;
                RefreshTemplateFileTextView(nd);

                if (isAnneal)
                {
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;
                    pnlStandart.Visible = true;

                    _previousEditor = pnlStandart;

                    return;
                }
            }

            pnlStandart.Visible = false;

            splEditors.Visible = false;
            pnlPlugins.Visible = true;

            SWEditor.Visible = true;
            SWEditor.FillUI(mi);


            SWEditor.BringToFront();

            _previousEditor = SWEditor;

            pnlPlugins.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// The Ansys editor is made visible first. For an Annealed data file or parameter node, the
        /// plugin panel is then hidden again and the standard panel takes over as the previous
        /// editor.
        /// </summary>
        private void SetCurrentProjectDataEditor_Ansys(TreeNode nd, nmModelInfo mi)
        {
            pnlPlugins.Visible = true;

            ANSYSeditor.Visible = true;
            ANSYSeditor.FillUI(mi);
            ANSYSeditor.BringToFront();

            _previousEditor = ANSYSeditor;

            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isAnneal = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmFileEncoding.Annealed;
                RefreshTemplateFileTextView(nd);

                if (isAnneal)
                {
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;
                    pnlStandart.Visible = true;

                    _previousEditor = pnlStandart;

                    return;
                }
            }

            pnlStandart.Visible = false;

            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// On a data file or parameter node, a file that ExcelEditor does not accept as a standard
        /// integration file falls back to the standard panel. An accepted file has its template
        /// text refreshed, and the plugin panel still fills the area.
        /// </summary>
        private void SetCurrentProjectDataEditor_Excel(TreeNode nd, nmModelInfo mi)
        {
            ExcelEditor.BringToFront();
            ExcelEditor.Visible = true;
            _previousEditor = ExcelEditor;

            pnlPlugins.Visible = true;

            ExcelEditor.FillUI(mi);
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {

                nmDataFileInfo dataFile = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
                if (!ExcelEditor.IsStandartExcelIntegrFile(dataFile))
                {
                    RefreshTemplateFileTextView(nd);
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;
                    pnlStandart.Visible = true;
                    _previousEditor = pnlStandart;

                    return;
                }


                // В protectedRichTextControl без этого "стираются поля"
                dfFileText.Visible = false;
                RefreshTemplateFileTextView(nd);
                dfFileText.SendToBack();
                dfFileText.Visible = true;

            }

            pnlStandart.Visible = false;
            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// On data file and parameter nodes, the Creo editor is docked to the top, with the
        /// splitter and the standard panel showing the template text under it. pnlStandart is then
        /// recorded as the previous editor. Other nodes get the Creo editor docked to fill the
        /// area.
        /// </summary>
        private void SetCurrentProjectDataEditor_Creo2(TreeNode nd, nmModelInfo mi)
        {
            nmCreoModel.BringToFront();
            nmCreoModel.Visible = true;
            _previousEditor = nmCreoModel;

            pnlPlugins.Visible = true;

            nmCreoModel.FillUI(mi);


            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                pnlPlugins.Dock = DockStyle.Top;
                splEditors.Visible = true;
                pnlStandart.Visible = true;
                RefreshTemplateFileTextView(nd);
                _previousEditor = pnlStandart;

                return;
            }

            pnlStandart.Visible = false;
            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Same layout rules as the Ansys variant. The NX editor is shown first, and Annealed data
        /// file or parameter nodes switch to the standard panel.
        /// </summary>
        private void SetCurrentProjectDataEditor_SiemensNX(TreeNode nd, nmModelInfo mi)
        {
            NXEditor.BringToFront();
            NXEditor.Visible = true;
            _previousEditor = NXEditor;

            pnlPlugins.Visible = true;

            NXEditor.FillUI(mi);

            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isAnneal = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmFileEncoding.Annealed;
                RefreshTemplateFileTextView(nd);

                if (isAnneal)
                {
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;
                    pnlStandart.Visible = true;

                    _previousEditor = pnlStandart;

                    return;
                }
            }

            pnlStandart.Visible = false;
            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// The KOMPAS editor always fills the plugin panel, with no fallback to the standard panel.
        /// For data file and parameter nodes, the template text is refreshed only when the encoding
        /// is not Annealed.
        /// </summary>
        private void SetCurrentProjectDataEditor_Kompas3D(TreeNode nd, nmModelInfo mi)
        {
            KOMPASEditor.BringToFront();
            KOMPASEditor.Visible = true;
            _previousEditor = KOMPASEditor;

            pnlPlugins.Visible = true;

            KOMPASEditor.FillUI(mi);


            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isAnneal = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmFileEncoding.Annealed;

                if (!isAnneal)
                {
                    RefreshTemplateFileTextView(nd);
                }
            }

            pnlStandart.Visible = false;

            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Same as the KOMPAS variant: the Connection API editor always fills the area, and the
        /// template text is refreshed only for non-Annealed data file or parameter nodes.
        /// </summary>
        private void SetCurrentProjectDataEditor_ConnectionAPI(TreeNode nd, nmModelInfo mi)
        {
            ConnectionAPIEditor.BringToFront();
            ConnectionAPIEditor.Visible = true;
            _previousEditor = ConnectionAPIEditor;

            pnlPlugins.Visible = true;

            ConnectionAPIEditor.FillUI(mi);


            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isAnneal = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmFileEncoding.Annealed;

                if (!isAnneal)
                {
                    RefreshTemplateFileTextView(nd);
                }
            }

            pnlStandart.Visible = false;

            splEditors.Visible = false;
            pnlPlugins.Dock = DockStyle.Fill;

        }


        /// <summary>
        /// Visualize python script
        /// </summary>
        /// <param name="nd"></param>
        /// <param name="mi"></param>
        private void SetCurrentProjectDataEditor_Python(TreeNode nd, nmModelInfo mi)
        {
            // при множественном переключении элементов в дереве - меняем страницы только если модель отличается
            if (mi.ID == PythonEditor.GetModelID() &&
                PythonEditor.Visible)
                return;

            // прячем предыдущую
            if (null != _previousEditor)
                _previousEditor.Visible = false;

            // The second argument is true only for PYTHONModel, so IronPython models are filled
            // with false.
            PythonEditor.FillUI(mi, (nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid)); // "проектируем" данные в контрол

            PythonEditor.BringToFront();
            PythonEditor.Visible = true;
            _previousEditor = PythonEditor;

            pnlPlugins.Visible = true;

            // As in the SolidWorks variant, Annealed data file or parameter nodes replace the
            // Python page with the standard panel after the template refresh.
            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                bool isAnneal = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd).Encoding == nmFileEncoding.Annealed;
                RefreshTemplateFileTextView(nd);

                if (isAnneal)
                {
                    splEditors.Visible = false;
                    pnlPlugins.Visible = false;
                    pnlStandart.Visible = true;

                    _previousEditor = pnlStandart;

                    return;
                }
            }

            pnlStandart.Visible = false;

            splEditors.Visible = false;


            pnlPlugins.Dock = DockStyle.Fill;


        }


        /// <summary>
        /// Data file and parameter nodes always get the standard panel with refreshed template
        /// text, whatever their encoding. Only other nodes show the Mathcad parameter editor
        /// filling the plugin panel.
        /// </summary>
        private void SetCurrentProjectDataEditor_MathCAD(TreeNode nd, nmModelInfo mi)
        {

            nmMathcadParamsCtl.BringToFront();

            nmMathcadParamsCtl.Visible = true;
            _previousEditor = nmMathcadParamsCtl;

            pnlPlugins.Visible = true;
            nmMathcadParamsCtl.FillUI(mi);

            if (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd))
            {
                pnlStandart.Visible = true;
                splEditors.Visible = false;
                pnlPlugins.Visible = false;

                RefreshTemplateFileTextView(nd);

                _previousEditor = pnlStandart;
                return;
            }

            pnlStandart.Visible = false;

            splEditors.Visible = false;

            pnlPlugins.Dock = DockStyle.Fill;


        }


        #endregion Установка текущего редактора данных

    }
}
