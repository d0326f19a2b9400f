using System;
using System.Collections.Generic;
using System.Windows.Forms;

using nmChart;
using nmMUI;
using nmOptimizerLib;
using nmProjInfo;
using nmSharedConst;
using nmShared;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmTreeView;
#endif
using nmTaskSetting;
using static nmMUI.nmMUISupportForm;

namespace nmProjSettings
{
  public partial class nmProjSettingsAuto : UserControl, IDetailControl
  {
#if false // repeat of nmProjSettingsAuto.ListGrids.cs
    public void ProjInfoUpdateInternal(ref nmProjInfo.nmProjInfoCls nmpiProj)
    {
      // Grid columns for both input and output parameters are rebuilt whenever a different project
      // instance arrives or the project is cleared. The same instance keeps its columns.
      if (!ReferenceEquals(m_ProjInfo, nmpiProj) || nmpiProj == null)
        m_bRecreateGridColumns_OutParam = m_bRecreateGridColumns_InParam = true;
      var node = trvMain.SelectedNode;
      if (ReferenceEquals(m_ProjInfo, nmpiProj) && node != null)
      {
        var n = node.Name;
      }
      if (ReferenceEquals(m_ProjInfo, nmpiProj))
      {
        // With the same instance, this climbs from the selected node to its nearest model
        // ancestor. Nothing happens when no ancestor is a model.
        while (node != null && !nmTvMainHelper.IsModel(node))
          node = node.Parent;
        if (node != null)
          nmTvMainHelper.ToModelInfo(m_ProjInfo, node);
      }
      // Model links are cleared only when the instance changes. Re-sending the same project keeps
      // them.
      if (!ReferenceEquals(m_ProjInfo, nmpiProj))
        modelLinks.Clear(true);

      // Whether the same project is refreshed, read before m_ProjInfo takes the new one.
      bool sameProj = ReferenceEquals(m_ProjInfo, nmpiProj);
      // Assigned before the safe file list refresh, which reads m_ProjInfo rather than the
      // argument.
      m_ProjInfo = nmpiProj;
      
      // A project without a file path skips the safe file refresh. 0, 0 means no selected id and
      // no single model.
      if (m_ProjInfo != null && !string.IsNullOrEmpty(m_ProjInfo.ProjFilePath))
        UpdateModelSafeFileList(0, 0);

      taskSettings.ProjInfoUpdate(ref nmpiProj);
      SWEditor.ProjInfoUpdate(ref nmpiProj);
      ExcelEditor.ProjInfoUpdate(ref nmpiProj);
      FVXMLParamsList.ProjInfoUpdate(ref nmpiProj);
      Flow3DEditor.ProjInfoUpdate(ref nmpiProj);
      ANSYSeditor.ProjInfoUpdate(ref nmpiProj);
      nmCreoModel.ProjInfoUpdate(ref nmpiProj);
      NXEditor.ProjInfoUpdate(ref nmpiProj);
      KOMPASEditor.ProjInfoUpdate(ref nmpiProj);
      ConnectionAPIEditor.ProjInfoUpdate(ref nmpiProj);
      PythonEditor.ProjInfoUpdate(ref nmpiProj);
      nmModelDeployment.UpdateProjInfo(ref nmpiProj);
      nmMathcadParamsCtl.ProjInfoUpdate(ref nmpiProj);
      nmMATLABctl.ProjInfoUpdate(ref nmpiProj);
      nmSSHCommandsEditor.ProjInfoUpdate(ref nmpiProj);
      LoopEditor.ProjInfoUpdate(ref nmpiProj);
      
      // The selection is captured before Init so it can be restored after Update. It is kept only
      // for the same non-null instance with a uint tag, and 0 means nothing to restore. The
      // (int)(uint) round trip is undone by the cast back to uint below, so large ids still
      // compare nonzero.
      var oldTvSelUid =
        nmpiProj == null || !sameProj || trvMain.SelectedNode == null
          || !(trvMain.SelectedNode.Tag is uint)
            ? 0
            : (int)(uint)trvMain.SelectedNode.Tag;
      nmTvMainHelper.Init(trvMain);

      // With a null project, every child editor has already been given null and the tree is
      // initialised, so nothing further is filled.
      if (nmpiProj == null)
        return;

      cbxCoreLoadModeAdaptive.Checked = CoresLoadModes.Gradually == m_ProjInfo.CoresLoadMode;
      // Models are synchronised before the controls and the tree are rebuilt from them.
      m_ProjInfo.SynchronizeModels();
      
      ProjInfoUpdateControls(false);

      nmTvMainHelper.Update(trvMain, m_ProjInfo);

      //old selection has been made(update project) select old node
      if (oldTvSelUid != 0)
        trvMain.SelectedNode = nmTvMainHelper.Find(trvMain.Nodes, (uint)oldTvSelUid);

      // Falls back to the root when there was no saved id or the lookup left nothing selected.
      if (trvMain.SelectedNode == null)
        trvMain.SelectedNode = nmTvMainHelper.GetRoot(trvMain);

      // Template sources come from the Default project, not m_ProjInfo. Private is added first,
      // and index 0 is selected, so private wins when both paths are set. RegTemplateDir stays
      // empty when neither is set.
      cbTemplateType.Items.Clear();
      lornetroProjTemplateHelper.RegTemplateDir = "";
      if (nmProjInfoCls.Default.Project.StoragePrivatePath != null && nmProjInfoCls.Default.Project.StoragePrivatePath.Length > 0)
        cbTemplateType.Items.Add(nmProjSettings_nmProjSettingsAuto_cbTemplateType_Private);
      if (nmProjInfoCls.Default.Project.StoragePublicPath != null && nmProjInfoCls.Default.Project.StoragePublicPath.Length > 0)
        cbTemplateType.Items.Add(nmProjSettings_nmProjSettingsAuto_cbTemplateType_Public);
      if (cbTemplateType.Items.Count > 0)
      {
        cbTemplateType.SelectedIndex = 0;
        if (cbTemplateType.SelectedItem.Equals(nmProjSettings_nmProjSettingsAuto_cbTemplateType_Private))
          lornetroProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePrivatePath;
        if (cbTemplateType.SelectedItem.Equals(nmProjSettings_nmProjSettingsAuto_cbTemplateType_Public))
          lornetroProjTemplateHelper.RegTemplateDir = nmProjInfoCls.Default.Project.StoragePublicPath;
      }
      // The grids are refilled only after the selection is final, since each fills only if its
      // view is selected.
      LoadTemplates();
      FillInputListGridIfSelected();
      FillOutputListGridIfSelected();
      FillAllParamsListIfSelected();
      FillTransferLinksIfSelected();
      FillCpuListIfSelected();
    }
#endif

    private void UpdateModelSafeFileList(uint idSelected, uint idSingleModel)
    {
      modelSafeFileList.UpdateData(m_ProjInfo, idSelected, idSingleModel, PasswordProtected);
    }

#if false // repeat of nmProjSettingsAuto.ListGrids.cs, nmProjSettingsAuto.Events.cs
    public bool IsDirty
    {
      get { return m_bIsDirty; }
      set { SetDirty(value); }
    }

    public nmProjInfoElemIndex SelectedElem(bool bReturnExe = false)
    {
      var nd = trvMain.SelectedNode;
      if (nd == null)
        return null;

      // Exe nodes count as a selection only when the caller asks for them.
      if (nmTvMainHelper.IsFileExe(nd))
      {
        if (!bReturnExe)
          return null;
        var exeFi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
        if (exeFi != null)
          return m_ProjInfo.IdToIndex(exeFi.ID);
        return null;
      }

      if (nmTvMainHelper.IsRoot(nd))
      {
        // The root maps to id 0, and the returned index is retagged as the project itself.
        var nmpi = m_ProjInfo.IdToIndex(0);
        if (nmpi != null)
          nmpi.Type = nmProjInfoElemType.ItIsProject;
        return nmpi;
      }

      if (nmTvMainHelper.IsModel(nd))
      {
        var nmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
        if (nmi != null)
          return m_ProjInfo.IdToIndex(nmi.ID);
        return null;
      }

      if (nmTvMainHelper.IsFileDat(nd))
      {
        var nfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
        if (nfi != null)
          return m_ProjInfo.IdToIndex(nfi.ID);
        return null;
      }
      if (nmTvMainHelper.IsParam(nd))
      {
        var npi = nmTvMainHelper.ToParamInfo(m_ProjInfo, nd);
        if (npi != null)
          return m_ProjInfo.IdToIndex(npi.ID);
        return null;
      }

      if (nmTvMainHelper.IsArrayOut(nd))
      {
        var npi = nmTvMainHelper.ToArrayInfo(m_ProjInfo, nd);
        if (npi != null)
          return m_ProjInfo.IdToIndex(npi.ID);
        return null;
      }

      // Any other node kind yields null.
      return null;
    }



    public bool GetUpStatus()
    {
      var nd = trvMain.SelectedNode;
      // Root and exe nodes are never movable. ndCollect is null only when nd is null, and then
      // bAvailable short-circuits before it is used.
      var bAvailable = nd != null && !nmTvMainHelper.IsRoot(nd) && !nmTvMainHelper.IsFileExe(nd);
      TreeNodeCollection ndCollect = nd == null ? null : (nd.Parent == null ? trvMain.Nodes : nd.Parent.Nodes);
      // True when a following sibling exists and it is not an exe node.
      return bAvailable && nd.Index < ndCollect.Count - 1 && !nmTvMainHelper.IsFileExe(ndCollect[nd.Index + 1]);
    }

    public bool GetDownStatus()
    {
      var nd = trvMain.SelectedNode;
      var bAvailable = nd != null && !nmTvMainHelper.IsRoot(nd) && !nmTvMainHelper.IsFileExe(nd);
      TreeNodeCollection ndCollect = nd == null ? null : (nd.Parent == null ? trvMain.Nodes : nd.Parent.Nodes);
      // True when a preceding sibling exists and it is not an exe node.
      return bAvailable && nd.Index > 0 && !nmTvMainHelper.IsFileExe(ndCollect[nd.Index - 1]);
    }

    public bool DoMainVerb(nmProjSettingsAutoVerbs verb)
    {
      #region non disposable controls
      {
        switch (verb)
        {
          case nmProjSettingsAutoVerbs.FtcModelConnectionSettingItem:
            // After the modal connection editor closes, connection names are reloaded from storage
            // and the CPU list is refilled to show them.
            new nmConnectionEditor().ShowDialog(this);
            m_ProjInfo.ModelsProcesses.UpdateConnectionNames(lornetroConnectionInfoHelper.LoadList());
            FillCpuListIfSelected();
            break;

          case nmProjSettingsAutoVerbs.ntvCmAddModel:
            mniTvNodeAddModel_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.ntvCmAddIn:
            mniTvNodeAddFileIn_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.ntvCmAddOut:
            mniTvNodeAddFileOut_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.grCmAddInputParam:
            // The parameter-add handlers receive this as sender, while the other handlers get
            // null.
            mniFtAddParamIn_Click(this, null);
            break;
          case nmProjSettingsAutoVerbs.grCmAddTransferParam:
            mniFtAddParamTransfer_Click(this, null);
            break;
          case nmProjSettingsAutoVerbs.grCmAddText:
            mniFtAddText_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.grCmAddOutputParam:
            mniFtAddParamOut_Click(this, null);
            break;
          case nmProjSettingsAutoVerbs.grCmFind:
            mniFtFindText_Click(null, null);
            break;

          case nmProjSettingsAutoVerbs.trvTopMoveUp:
            mniTvNodeMoveUp_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.trvTopMoveDown:
            mniTvNodeMoveDown_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.trvTopAddTransders:
            mniAddTransferFile_Click(null, null);
            break;
          case nmProjSettingsAutoVerbs.grCmAddReferencePoint:
            FtAddRefPoint();
            break;

          case nmProjSettingsAutoVerbs.trvCmdShowFilesHash:
            ShowModelSafeFiles();
            break;
          case nmProjSettingsAutoVerbs.trvCmdPropModel:
            DoPropObj();
            break;
        }
      }
      #endregion

      // Returns true for every verb, including ones no case handles.
      return true;
    }
#endif

    #region ProjInfoChanged
#if false // repeat of nmProjSettingsAuto.Events.cs
    private event EventHandler hProjInfoChanged;
    public event EventHandler ProjInfoChanged { add { hProjInfoChanged += value; } remove { hProjInfoChanged -= value; } }
    private event EventHandlerProjSettingsViewInfo hProjViewChanged;
    public event EventHandlerProjSettingsViewInfo ProjViewChanged { add { hProjViewChanged += value; } remove { hProjViewChanged -= value; } }

    protected void FireProjInfoChanged()
    {
      // Change notifications are suppressed while the tab switch flag is set and during
      // application exit.
      if (_tabMain_SelectedIndexChanged)
        return;
      if (lornetroExternalManagement.IsApplicationExiting)
        return;

      if (hProjInfoChanged != null)
      {
        // Handlers receive null EventArgs, not EventArgs.Empty.
        EventArgs e = null;
        hProjInfoChanged(this, e);
      }
    }

    protected void FireProjViewChanged()
    {
      // Only this overload honours the tab switch flag. Calling the grid overload directly
      // bypasses it.
      if (_tabMain_SelectedIndexChanged)
        return;

      FireProjViewChanged(null);
    }

    protected void FireProjViewChanged(nmGrid.nmGridCtl grdCurrent)
    {
      if (lornetroExternalManagement.IsApplicationExiting)
        return;

      if (hProjViewChanged != null)
      {
        var svi = ProjSettingsViewInfoInit(grdCurrent);
        hProjViewChanged(this, svi);
      }
    }

    public event EventHandlerProjSettingsParamCalcNeed ProjParamCalcNeed;
    
    protected RunCoreResults FireProjParamCalcNeed(nmProjInfoCls projForParamCalc, out List<string> currentPointFilesTmpDirs)
    {
      currentPointFilesTmpDirs = null;
      if (ProjParamCalcNeed != null)
        return ProjParamCalcNeed(this, projForParamCalc, out currentPointFilesTmpDirs);
      // With no subscriber the result is Unexpected and the directory list stays null.
      return RunCoreResults.Unexpected;
    }

    public event lornetroModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc BeforeProjParamCalc;

    bool RaiseBeforeProjParamCalc(lornetroModelLinksWithBtnsCtl.CalculateModes calcMode)
    {
      // No subscriber means the calculation may proceed.
      return BeforeProjParamCalc == null || BeforeProjParamCalc(this, calcMode);
    }


    public event EventHandlerRequestDoMainVerb RequestDoMainVerb;

    bool RaiseRequestDoMainVerb(nmMainVerbs action, object objParams)
    {
      // No subscriber counts as success. The verb is always requested with false as the last
      // argument.
      return RequestDoMainVerb == null || RequestDoMainVerb(this, action, objParams, false);
    }

    bool RaiseRequestDoMainVerb(nmMainVerbs action)
    {
      return RaiseRequestDoMainVerb(action, null);
    }
    public event EventHandler NeedResetParamsFromDefault;

    void RaiseNeedResetParamsFromDefault()
    {
      if (NeedResetParamsFromDefault != null)
        NeedResetParamsFromDefault(this, EventArgs.Empty);
    }
#endif

    void RaiseOnResetModelProject(nmModelInfo m)
    {
      if (OnResetModelProject != null)
        OnResetModelProject(this, m);
    }

    #endregion

    #region ModelsPanels properties

#if false // repeat of nmProjSettingsAuto.Events.cs
    private void modelsProcesses_MaxProcessesLimitChanged(object sender, EventArgs e)
    {
      SetAddEnblState();
    }

    private void modelsProcesses_ProjInfoChanged(object sender, EventArgs e)
    {
      FireProjInfoChanged();
    }

    private void modelsProcesses_SelectedConnectionChanged(object sender, EventArgs e)
    {
      var id1 = modelsProcesses.SelectedConnectionID;
      if (id1 != null)
        id1 = id1.Replace("localhost", "127.0.0.1");
      var id2 = agentLocator.SelectedHostID;
      if (id2 != null)
        id2 = id2.Replace("localhost", "127.0.0.1");
      if (id1 == id2)
        return;
      agentLocator.SelectedHostID = id1;
    }

    private void modelsProcesses_SelectedModelChanged(object sender, uint idModelOld, uint idModelNew)
    {
      // 0 means no model is selected, and the tree is left as is.
      if (idModelNew == 0)
        return;
      var ELFC = _ignore_FillCpuListIfSelected;
      // CPU list refills are held off while the tree follows the model selection. Errors are
      // swallowed, so the saved flag is always restored.
      _ignore_FillCpuListIfSelected = true;
      try
      {
        SelectTreeViewNode(idModelNew);
      }
      catch (Exception)
      {
      }
      _ignore_FillCpuListIfSelected = ELFC;
    }

    private void agentLocator_AfterValueChange(object sender)
    {
      var id1 = modelsProcesses.SelectedConnectionID;
      // This is the reverse sync, normalised to the localhost spelling. modelsProcesses receives
      // that form.
      if (id1 != null)
        id1 = id1.Replace("127.0.0.1", "localhost");
      var id2 = agentLocator.SelectedHostID;
      if (id2 != null)
        id2 = id2.Replace("127.0.0.1", "localhost");
      if (id1 == id2)
        return;
      modelsProcesses.SelectedConnectionID = id2;
    }  
#endif
    #endregion

    #region Treaview Selected Node
#if false // repeat of nmProjSettingsAuto.Events.cs, nmProjSettingsAuto.cs
    private void trvMain_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      // Only the root label is protected from editing.
      e.CancelEdit = nmTvMainHelper.IsRoot(trvMain.SelectedNode);
    }
    TreeNode _curDragNode_trvMain;
    private void trvMain_MouseDown(object sender, MouseEventArgs e)
    {
      _curDragNode_trvMain = null;
      var nd = trvMain.GetNodeAt(e.X, e.Y);
      // GetNodeAt returns null on empty space, which clears the selection.
      if (!ReferenceEquals(trvMain.SelectedNode, nd))
        trvMain.SelectedNode = nd;
      else
      {
        // Clicking the already selected node raises no selection change, so the current parameter
        // is selected explicitly. Asserts are muted meanwhile, and any error is only logged.
        var saE = SharedLog.Log.SuppressAssert;
        SharedLog.Log.SuppressAssert = true;
        try
        {
          SelectParamCurrent();
        }
        catch (Exception exc)
        {
          SharedLog.AddToLog("", exc, true);
        }
        SharedLog.Log.SuppressAssert = saE;
      }
      // A right click refreshes the menu for the clicked node, and a left click records the drag
      // source.
      if (MouseButtons.Right == e.Button)
        trvMainMenuEnabledReset(nd);
      else if (MouseButtons.Left == e.Button)
        _curDragNode_trvMain = trvMain.SelectedNode;
    }

    void trvMainMenuEnabledReset(TreeNode nd)
    {
      var bDat = tbpDataExchangeFile == tabMain.SelectedTab;
      // Node commands are off when the project is password protected, when no node is selected,
      // and for the loop back anchor and the safe files root.
      var iconIsFile2 = !PasswordProtected && nd != null && !PasswordProtected && !(nd.ImageIndex == nmTvModelIcon.ciImgIndexLoopBackAncor);
      if (nmTvMainHelper.IsSafeFilesRoot(nd))
        iconIsFile2 = false;
      var bLL = iconIsFile2 && !nmTvMainHelper.IsRoot(nd) && !nmTvMainHelper.IsFileExe(nd);

      TreeNodeCollection ndCollect = nd == null ? null : (nd.Parent == null ? trvMain.Nodes : nd.Parent.Nodes);
      // Same sibling rules as GetUpStatus and GetDownStatus, but also blocked by protection.
      mniTvNodeMoveUp.Enabled = bLL && nd.Index > 0 && !nmTvMainHelper.IsFileExe(ndCollect[nd.Index - 1]);
      mniTvNodeMoveDown.Enabled = bLL && nd.Index < ndCollect.Count - 1 && !nmTvMainHelper.IsFileExe(ndCollect[nd.Index + 1]);

      var nfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
      var nmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
      //Python model
      var isPython = nmi != null && nmi.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel;
      //binary data file
      var isBinaryFile = nfi != null && nfi.FileFormat == nmDataFileFormat.dffBinary;

      mniTvNodeAddModel.Enabled = !PasswordProtected;
      mniTvNodeXmlImportModel.Enabled = !PasswordProtected;
      //add model from menu
      mniTvNodeModelImport.Enabled = !PasswordProtected;
      nmModelInfo nmi2 = ModelFromNode(nd);
      mniTvNodeXmlExportModel.Enabled = iconIsFile2 && nmi2 != null && nmModelTypeGuides.standartModel == nmi2.ModelTypeGuid;
      // nmi2.isLoop is reached only when IsModel holds, so ModelFromNode must return a model for
      // model nodes.
      mniTvNodeAddFileIn.Enabled = iconIsFile2 && nmTvMainHelper.IsModel(nd) && !isPython && !nmi2.isLoop;
      mniTvNodeAddFileOut.Enabled = iconIsFile2 && nmTvMainHelper.IsModel(nd) && !isPython && !nmi2.isLoop;
      mniAddTransferFile.Enabled = iconIsFile2 && nmTvMainHelper.IsModel(nd) && !isPython && !nmi2.isLoop;

      mniTvNodeAddParamIn.Enabled = iconIsFile2 & bDat && nmTvMainHelper.IsFileDatIn(nd) && !isBinaryFile;
      mniTvNodeAddParamTransfer.Enabled = iconIsFile2 & bDat && nmTvMainHelper.IsFileDatIn(nd) && !isBinaryFile;
      mniTvNodeAddParamOut.Enabled = iconIsFile2 & bDat && nmTvMainHelper.IsFileDatOut(nd) && !isBinaryFile;
      // Relies on nmi2 being non-null whenever adding output parameters is enabled.
      mniTvNodeAddArray.Enabled = mniTvNodeAddParamOut.Enabled && nmi2.isStandardFileExchange;
      mniTvNodeAddText.Enabled = iconIsFile2 & bDat && nmTvMainHelper.IsFileDatIn(nd) && !isBinaryFile && !isPython;
      mniTvNodeRemove.Enabled = iconIsFile2 && !nmTvMainHelper.IsRoot(nd);
      mniTvNodeClear.Enabled = !PasswordProtected && nmTvMainHelper.GetRoot(trvMain).Nodes.Count > 0;
      // nfi.Encoding is read only after IsFileDat holds, which requires a file info for data file
      // nodes.
      mniTvNodeUpdateTempateContent.Enabled = iconIsFile2 & bDat && nmTvMainHelper.IsFileDat(nd) && !nmTvMainHelper.IsTransferFile(nd) && !isBinaryFile && nfi.Encoding != nmFileEncoding.SolidWorks && !isPython;

      var ObjIsProp = m_ProjInfo != null && m_ProjInfo.Models.Count > 0;
      mniTvNodeProps.Enabled = nd != null && !nmTvMainHelper.IsRoot(nd);
      if (nmi2 != null && nmi2.isExcel && nmTvMainHelper.IsFileDat(nd) && ExcelEditor.IsStandartExcelIntegrFile(nfi))
        mniTvNodeProps.Enabled = false;
      mniTvNodeModelSafeFiles.Enabled = nd != null && ObjIsProp && !isPython;

      bool bLL2 = iconIsFile2 && (nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileExe(nd));
      // Running a model is allowed only when its IP is local, given in either spelling.
      if (bLL2)
        bLL2 = nmi.IP == "127.0.0.1" || nmi.IP.CompareTo("localhost") == 0;

      mniTvNodeModelRun.Enabled = bLL2 && !isPython;//model start allowed only in localhost mode
      mniTvNodeOpenFolder.Enabled = (nmi != null && nmi.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel) && (nmTvMainHelper.IsFileExe(nd) || nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd));

      // The FVDT item and its separator are always hidden here.
      mniTvSeparator4.Visible = mniAddFVDTFile.Visible = false;

      // Python models override the generic rules. Removal and properties follow the node kind even
      // when protected.
      if (isPython)
      {
        mniTvNodeRemove.Enabled = nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd);
        mniTvNodeProps.Enabled = nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd) || nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileExe(nd);
      }
      mniCompressStringID.Enabled = ObjIsProp;
      mniResetParamsFromDefault.Enabled = ObjIsProp;
    }

    private void trvMain_MouseUp(object sender, MouseEventArgs e)
    {
      _curDragNode_trvMain = null;
    }
#endif
    #endregion

    #region SelectedNode Editors

#if false // repeat of nmProjSettingsAuto.Events.cs
    private void SetCurrentProjectDataEditor(TreeNode nd)
    {
      // Redraw is suspended while switching editors and restored in finally, even when an editor
      // throws.
      lock (_oSetCurrentProjectDataEditor)
      {
        var mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
        nmRichEditHelper.SetRedraw(dfFileText, false);
        // The previous editor is hidden here only when there is no model. The other branches hide
        // panels through SetEditorPanelVisible.
        if (mi == null && _previousEditor != null)
          _previousEditor.Visible = false;

        try
        {
          // The tab title is set first. The safe files branch then overrides it.
          DataExchangeFileTextUpdate(nd);
          // Branch order matters. Safe files go first, and ANSYS L scripts use the standard
          // editor. Loop models are handled only if no earlier type matched. An unmatched type
          // leaves the editors unchanged.
          if (nmTvMainHelper.IsSafeFiles(nd))
            SetCurrentProjectDataEditor_SafeFiles(nd, mi);
          else if (mi == null || mi.isStandard || mi.isBash || (mi.isAnsysL && nmTvMainHelper.IsScript(nd)))
            SetCurrentProjectDataEditor_Standard(nd);
          else if (mi.isSolidWorks)
            SetCurrentProjectDataEditor_SolidWorks(nd, mi);
          else if (mi.isAnsysW)
            SetCurrentProjectDataEditor_Ansys(nd, mi);
          else if (nmModelTypeGuides.mcrsftExcelModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_Excel(nd, mi);
          else if (nmModelTypeGuides.creo2Model == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_Creo2(nd, mi);
          else if (nmModelTypeGuides.SiemensNXModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_SiemensNX(nd, mi);
          else if (nmModelTypeGuides.KOMPAS3DModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_Kompas3D(nd, mi);
          else if (nmModelTypeGuides.ConnectionAPIModel == mi.ModelTypeGuid || lornetroCAPIModelLibrary.IsCAPIModel(mi.ModelTypeGuid))
            SetCurrentProjectDataEditor_ConnectionAPI(nd, mi);
          else if (nmModelTypeGuides.IronPYTHONModel == mi.ModelTypeGuid || nmModelTypeGuides.PYTHONModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_Python(nd, mi);
          else if (nmModelTypeGuides.MathcadModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_MathCAD(nd, mi);
          else if (nmModelTypeGuides.MATLABModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_MathLab(nd, mi);
          else if (nmModelTypeGuides.flowVisionModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_FlowVision(nd, mi);
          else if (nmModelTypeGuides.Flow3DModel == mi.ModelTypeGuid)
            SetCurrentProjectDataEditor_Flow3D(nd, mi);
          else if (mi.isLoop)
            SetCurrentProjectDataEditor_Loop(mi);
        }
        finally
        {
          nmRichEditHelper.SetRedraw(dfFileText, true);
        }
      }
    }

    void DataExchangeFileTextUpdate(TreeNode nd)
    {
      var nmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);
      var nfi = DataFileFromNode(nd, nmi);

      if (nmi == null || nmTvMainHelper.IsRoot(nd))
        tbpDataExchangeFile.Text = nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_ProjectSettings;
      else
        if ((nmi.isPython && nfi == null) || isPythonCodeFile(nmi, nfi))
          tbpDataExchangeFile.Text = nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_Python;
        else if (nmTvMainHelper.IsInput(nd) || nmTvMainHelper.IsParamIn(nd))
          tbpDataExchangeFile.Text = nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_InputSettings;
        else if (nmTvMainHelper.IsOutput(nd) || nmTvMainHelper.IsParamOut(nd) || nmTvMainHelper.IsArrayOut(nd))
          tbpDataExchangeFile.Text = nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_OutputSettings;
        else
          tbpDataExchangeFile.Text = nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_ModelSettings;
    }
#endif

    private nmDataFileInfo DataFileFromNode(TreeNode nd, nmModelInfo mi)
    {
      nmDataFileInfo nfi = null;
      if (mi != null)
        if (nmTvMainHelper.IsFileDat(nd))
          nfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd);
        else if (nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd))
          nfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, nd.Parent);
      return nfi;
    }

    private void SetEditorPanelVisible(Control ctlShow, params Control[] cltsHide)
    {
      // Every other panel is hidden before the chosen one is shown.
      ctlShow.Dock = DockStyle.Fill;
      foreach (var ctl in cltsHide)
        ctl.Visible = false;
      ctlShow.Visible = true;
    }

    private void SetEditorPanelVisible_Standard()
    {
      SetEditorPanelVisible(pnlStandart, splEditors, modelSafeFileList, pnlPlugins);
    }

    private void SetEditorPanelVisible_Plugins()
    {
      SetEditorPanelVisible(pnlPlugins, splEditors, modelSafeFileList, pnlStandart);
    }

#if false // left out: its tab caption (..._Text_SafeFilesSettings) is held by no built text of nmMUISupportForm
    void SetCurrentProjectDataEditor_SafeFiles(TreeNode nd, nmModelInfo mi)
    {
      tbpDataExchangeFile.Text = nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text_SafeFilesSettings;
      // A safe file node carries its own uint id in Tag. Otherwise the model id is used, so mi
      // must be non-null here.
      uint orMid = nmTvMainHelper.IsSafeFile(nd) ? (uint)nd.Tag : mi.ID;
      UpdateModelSafeFileList(orMid, mi.ID);
      modelSafeFileList.BringToFront();

      SetEditorPanelVisible(modelSafeFileList, splEditors, pnlStandart, pnlPlugins);

      _previousEditor = modelSafeFileList;
    }
#endif

#if false // repeat of nmProjSettingsAuto.Events.cs
    void SetCurrentProjectDataEditor_Standard(TreeNode nd)
    {
      var mi = nmTvMainHelper.ToModelInfo(m_ProjInfo, nd);

      var bTaskSettingsRoot = mi == null || nmTvMainHelper.IsRoot(nd);
      // .cmd and .bat models get the standard editors instead of the generated model page.
      var bProjectModelText = !bTaskSettingsRoot
                              && mi.isStandard && (nmTvMainHelper.IsModel(nd) || nmTvMainHelper.IsFileExe(nd))
                              && (!mi.LocalPath.EndsWith(".cmd") && !mi.LocalPath.EndsWith(".bat"));

      SetEditorPanelVisible_Standard();

      var webBrowserVisible = bTaskSettingsRoot || bProjectModelText;
      // Reference points are shown only outside the Autonomous connection mode and only for file,
      // parameter or array nodes. mi is non-null here, because a hidden browser means the node is
      // not the task-settings root.
      bool paramRefPointVisible =
        !webBrowserVisible
        && (m_ProjInfo.Connections[mi.connectionSettingsUID].ConnectionMode != IosoConnectionModes.Autonomous)
        && (nmTvMainHelper.IsFileDat(nd) || nmTvMainHelper.IsParam(nd) || nmTvMainHelper.IsArrayOut(nd));
      pnlRefPoints.Visible = paramRefPointVisible;
      splRefPoint.Visible = paramRefPointVisible;
      pnlStdEditors.Visible = !webBrowserVisible;

      webBrowser.Visible = webBrowserVisible;
      if (webBrowserVisible)
      {
        webBrowser.BringToFront();
        webBrowser.DocumentText = bTaskSettingsRoot ? nmInfo.BuildProjectDataEditorHtml(m_ProjInfo) : nmInfo.BuildModelDataEditorHtml(m_ProjInfo, mi);
      }

      RefreshTemplateFileTextView(nd);

      _previousEditor = pnlStandart;
    }
#endif
    #endregion
  }
}
