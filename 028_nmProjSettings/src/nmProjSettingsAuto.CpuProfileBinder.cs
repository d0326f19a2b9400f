#if false // namespaces of another version, which no built file holds and the members built here do not use
using lornetroEditors;
#endif
using iosoLog;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using lornetroWebDesigns.RBDO;
using lornetroWebServerCommon;
#endif
using nmMUI;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmMUI.ModelImport;
using nmModelDBApi;
using nmModelImport;
#endif
using nmNetworkTools;
using nmOptimizerLib;
#if false // namespaces of another version, which no built file holds and the members built here do not use
using nmProjDataSettings;
#endif
using nmProjInfo;
using nmProjSettings.plugins.FlowVision;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms;
using nmProjSettings.Properties;

namespace nmProjSettings
{
  public partial class nmProjSettingsAuto : UserControl, IDetailControl
  {
    #region setting cpu and node addresses
#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private void SetAddEnblState()
    {
      lblNotSetCalcPointNum.Text = modelsProcesses.MaxProcesses.ToString();
      lblCalcNodesUsedCount.Text = modelsProcesses.MaxProcesses.ToString();
    }

    private bool dlgAutoPortsSettings_CheckPorts(object sender,
      int iMasterPortValue, int iSlavePortValue)
    {
      string sErrText = "";
      if (!nmMultiCPUHelper.IsNoIPConflictGUIModel(m_ProjInfo.iGUIRecivePort,
        iMasterPortValue, iSlavePortValue, out sErrText))
      {
        nmMessageBox.Show(this, sErrText, nmMUISupport.csErrCaptionBadPortAlrUsed2, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      if (!nmMultiCPUHelper.IsNoIPConflictGUISlave(m_ProjInfo.iGUIRecivePort,
        iSlavePortValue, out sErrText))
      {
        nmMessageBox.Show(this, sErrText, nmMUISupport.csErrCaptionBadPortAlrUsed2, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    private void pbSettings_Click(object sender, EventArgs e)
    {
      using (dlgAutoPortsSettings dlg = new dlgAutoPortsSettings(m_ProjInfo.CPUMasterNodeDefPortVal, m_ProjInfo.CPUSlaveNodeDefPortVal))
      {
        dlg.CheckPorts += new dlgAutoPortsSettingsEventHandler_CheckPorts(dlgAutoPortsSettings_CheckPorts);
        if (DialogResult.OK != dlg.ShowDialog(this))
          return;
        m_ProjInfo.CPUMasterNodeDefPortVal = dlg.MasterPortValue;
        m_ProjInfo.CPUSlaveNodeDefPortVal = dlg.SlavePortValue;
      }
    }
#endif
    #endregion

    #region methods used by child usercontrols (SWEditor, nmtabBeforeStartCmds,...)
    #region hAfterAddParam hAfterAddParams 
#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private void SWEditor_hAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
    {
      if (null == nmdfi)
        return;
      if (null == fpiNew)
        return;
      m_ProjInfo.AddNewStringID(fpiNew);
      TreeNode tnParams = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
      int iImageIndex = nmTvMainHelper.ParamImageIndexFromInfo(fpiNew.ID, fpiNew.Type, fpiNew.Format.FormatType);
      nmProjInfoElemType t = nmProjInfoElemType.PARAM___IN;
      if (fpiNew.Type == nmFileParamType.FP_IN)
        t = nmProjInfoElemType.PARAM___IN;
      if (nmFileParamType.FP_OUT == fpiNew.Type)
        t = nmProjInfoElemType.PARAM__OUT;
      TreeNode tnNew = nmTvMainHelper.AddChildUnique(m_ProjInfo, tnParams, fpiNew.Name, t, iImageIndex, fpiNew.ID);
      tnNew.Tag = fpiNew.ID;
      if (nmdfi.FileFormat == nmDataFileFormat.TemplateText)
        RefreshTemplateFileTextView(tnNew);
      ProjInfoUpdateControls(true);
    }

    private void SWEditor_hAfterAddParams(nmDataFileInfo nmdfi)
    {
      ProjInfoUpdateControls(true);
      UpdateMainTreeByDefault();
    }
    private void SWEditor_hAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
    {
      if (bSkipUpdate)
        return;

      TreeNode tnSel = trvMain.SelectedNode;
      bool isCurInFileParam = nmTvMainHelper.IsParam(tnSel);
      SelectedElem(refresh: true);
      UpdateTreeDisableSelection(trvMain, refresh: false);
      TreeNode tnFileParams = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
      RefreshTemplateFileTextView(tnFileParams);

      if (tnFileParams != null && isCurInFileParam)
        trvMain.SelectedNode = tnFileParams;
      else
        trvMain.SelectedNode = tnSel;
      ProjInfoUpdateControls(true);
    }

    private void SWEditor_hAfterRemoveParams(nmDataFileInfo nmdfi)
    {
      ProjInfoUpdateControls(true);
    }
#endif
    #endregion

    #region hBeforeAddParam hBeforeAddParams hBeforeRemove
#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private bool SWEditor_hBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
    {
      return TestFileParam4Remove(fpiRemove, true);
    }

    bool Integrator_DoRemoveDataFile(nmModelInfo _mi, nmDataFileInfo nmdfi, bool bDoSelectNode)
    {
      TreeNode tnFileParams = nmTvMainHelper.Find(m_ProjInfo, trvMain, nmdfi);
      return DataFileRemove(tnFileParams, false, true, bDoSelectNode);
    }
#endif
    bool Integrator_hCheckBeforeChangeProjSettings(bool bCritical)
    {
      return CheckBeforeChangeProjSettings(bCritical);
    }

#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private void SWEditor_hAfterAddDataFile(nmModelInfo _mi, bool bIsInFile, nmDataFileInfo nmdfi)
    {
      string s_FileName = nmdfi.Name;
      int iImgInd;
      if (!nmTvMainHelper.IsGeometryFile(nmdfi))
        iImgInd = bIsInFile ? nmTvModelIcon.ciImgIndexFileDatIn : nmTvModelIcon.ciImgIndexFileDatOut;
      else
        iImgInd = bIsInFile ? nmTvModelIcon.ciImgIndexDataFileGeomIn : nmTvModelIcon.ciImgIndexDataFileGeomOut;
      TreeNode tnModel = nmTvMainHelper.AddChild(
        nmTvMainHelper.FindModel(m_ProjInfo, trvMain, _mi.ID), s_FileName,
        iImgInd, 0, nmProjInfoElemType.FILE);
      if (bIsInFile)
        nmTvMainHelper.MoveNodeOnly(trvMain, tnModel.Parent.Nodes, tnModel,
                                    _mi.InFiles.Count, false);
      tnModel.Tag = nmdfi.ID;
      ProjInfoUpdateControls(true);
    }
#endif
    #endregion

    #region hBefore...
#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private bool SWEditor_hBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
    {
      if (!CheckBeforeChangeProjSettings(true))
        return false;
      if (nmProjInfo.CheckNewParamNameResult.CPNRNone !=
        m_ProjInfo.CheckNewParamName(fpiNew.Name, fpiNew.Type, fpiNew.ID))
      {
        _iParamsCounter++;
        if (((true == _bAddParamsMode) && (1 == _iParamsCounter)) || (false == _bAddParamsMode))
          _drPreviousChoice = nmMessageBox.Show(this, nmMUISupport.csModelParamNameNotUniqueQuestion,
            nmMUISupport.nmProjSettingsAutoFileParamAddCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
        if (DialogResult.Cancel == _drPreviousChoice)
          return false;
        else
        {
          fpiNew.Name = m_ProjInfo.ParamNameNew(fpiNew.Type, fpiNew.Format.FormatType, fpiNew.Name);
        }
      }
      if (nmDataFileFormat.TemplateText != nmdfi.FileFormat)
        return true;
      nmElemTextPos posNew = null;
      try
      {
        posNew = nmRichEditHelper.ParamPosGet(nmdfi.LinesCash, nmRichEditHelper.RefPointPosClnGet(nmdfi.LinesCash,
          nmdfi.RefPoints), nmdfi.RefPoints, fpiNew);
      }
      catch (Exception err)
      {
        nmMessageBox.Show(err.Message, nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      try
      {
        if ((posNew.iStart < 0) || (posNew.iLen < 0))
          return false;
        object oRes = nmRichEditHelper.ParamPosIntersectCln(nmdfi.LinesCash, nmdfi, posNew, -1, false);
        if (oRes != null)
        {
          nmMessageBox.Show(this, nmMUISupport.dlgOutParamNewCoorIntersectErrorText, nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
          return false;
        }
      }
      catch (Exception err)
      {
        nmMessageBox.Show(err.Message, nmMUISupport.dlgOutParamNewCoorIntersectErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }
    private bool SWEditor_hBeforeAddParams(nmDataFileInfo nmdfi)
    {
      if (!CheckBeforeChangeProjSettings(true))
        return false;
      _iParamsCounter = 0;
      _bAddParamsMode = true;
      _drPreviousChoice = DialogResult.Cancel;
      return true;
    }
    private bool FVXMLParamsList_hAfterAddParams(nmDataFileInfo nmdfi)
    {
      _bAddParamsMode = false;
      _iParamsCounter = 0;
      return true;
    }
    private bool SWEditor_hBeforeRemoveParams(nmDataFileInfo nmdfi)
    {
      if (!CheckBeforeChangeProjSettings(true))
        return false;
      for (int i = 0; i < nmdfi.Params.Count; ++i)
      {
        nmFileParamInfo p = nmdfi.Params.GetItem(i);
        if (m_ProjInfo.TransferDestinationExistsForSource(p.ID))
        {
          nmMessageBox.Show(this, string.Format(nmMUISupport.nmProjSettingsAutoFileParamRemoveTransferParamExist,
            m_ProjInfo.ParamGetName(p)), "Удаление параметров", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }
        string sErOut = "";
        if (!m_ProjInfo.CanRemoveParam(p, ref sErOut))
        {
          nmMessageBox.Show(this, string.Format(sErOut, m_ProjInfo.ParamGetName(p)), nmMUISupport.nmProjSettingsAutoFileParamRemoveCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }
      }
      return true;
    }
    private bool SWEditor_hBeforeAddDataFile(nmModelInfo mi, object oParamNames)
    {
      string[] vecParamNames = (string[])oParamNames;
      if (null == vecParamNames)
        return false;
      return true;
    }
#endif
    #endregion

#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private void mniAddFVDTFile_Click(object sender, EventArgs e)
    {
      TreeNode tnSel = trvMain.SelectedNode;
      if (nmTvMainHelper.IsFileExe(tnSel) && !nmTvMainHelper.IsTransferFile(tnSel))
        tnSel = tnSel.Parent;
    }

    private void mniAddFVRTFile_Click(object sender, EventArgs e)
    {
      TreeNode tnSel = trvMain.SelectedNode;
      if (nmTvMainHelper.IsFileExe(tnSel) && !nmTvMainHelper.IsTransferFile(tnSel))
        tnSel = tnSel.Parent;
      if (nmTvMainHelper.IsModel(tnSel))
      {
        if (!nmTvMainHelper.IsTransferFile(tnSel))
          DataFileAdd(nmFileType.INPUT, tnSel, nmDataFileFormat.Microsoft_Excel, 0);
      }
    }
#endif

    #region hBeforeChangeOrRemoveDataFile

#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private bool ExcelEditor_hBeforeChangeOrRemoveDataFile(nmModelInfo _mi, nmDataFileInfo nmdfi, string sNewTemplate)
    {
      if (!m_ProjInfo.ParamsFromFileTextCheck(_mi, nmdfi, sNewTemplate))
        return false;
      return true;
    }
#endif
    #endregion

#if false // repeat of nmProjSettingsAuto.GridAndEditorEvents.cs
    private void InitDefaultModelTimeLimit(nmModelInfo nmmi)
    {
      nmmi.Days = 0;
      nmmi.Hours = 1;
      nmmi.Minutes = 10;
      nmmi.Secunds = 0;
    }
#endif

    #region AddModelFilesAndParams
#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    public bool AddFVModelFilesAndParamsSafe(string sPathToFVProject, string sPathToFVStartFile)
    {
      nmModelInfo nmmi = new nmModelInfo();
      nmmi.Name = nmMUISupport.csModelNewFlowVisionCaption;
      nmmi.Description = nmMUISupport.cs_sFVDesc;
      nmmi.ModelTypeGuid = nmModelTypeGuides.flowVisionModel;
      nmmi.ID = m_ProjInfo.IdNew();
      lornetroTCPConnectionInfo conSett = lornetroTCPConnectionInfo.CreateDefault();
      nmmi.connectionSettingsUID = conSett.GetUniqID();
      nmmi.IP = conSett.IP;
      nmmi.Port = conSett.Port;
      nmmi.LocalPath = sPathToFVStartFile;
      nmmi.RunKeys = "";
      nmmi.ExeRunType = nmFileExeRunType.SHELL_L;
      nmmi.ShowGUI = false;
      nmmi.bTimeCalcTopLimit = false;
      InitDefaultModelTimeLimit(nmmi);

      nmmi.Completion = new nmModelCompletion();
      nmmi.Completion.Sign = nmModelCompletionSign.AND;
      if (!m_ProjInfo.Connections.ContainsKey(nmmi.connectionSettingsUID))
        m_ProjInfo.Connections.Add(nmmi.connectionSettingsUID, conSett);

      m_ProjInfo.AddModel(nmmi);

      ProjInfoUpdateControls(true);
      trvMain.BeginUpdate();
      nmTvMainHelper.Init(trvMain);
      UpdateMainTreeByDefault();
      try
      {
        this.FVXMLParamsList.FillUI(nmmi);
        if (!this.FVXMLParamsList.AddFVlFilesAndParams(sPathToFVProject))
          return false;
      }
      finally
      {
        trvMain.EndUpdate();
      }

      return true;
    }

    public bool AddModelAndParamsByXmlApiFilesSafe(string sPathToApiIOFolder, OptDataIn odiTask)
    {
      nmModelInfo nmmi = new nmModelInfo();
      nmmi.Name = "Model";
      nmmi.Description = "";
      nmmi.ModelTypeGuid = nmModelTypeGuides.standartModel;
      nmmi.ID = m_ProjInfo.IdNew();
      nmmi.IP = nmLocalServerNetMachineInfo.csLocalMachineIP;
      nmmi.Port = m_ProjInfo.CPUMasterNodeDefPortVal;
      nmmi.LocalPath = sPathToApiIOFolder;
      nmmi.RunKeys = "";
      nmmi.ExeRunType = nmFileExeRunType.XML_API;
      nmmi.ShowGUI = false;
      nmmi.bTimeCalcTopLimit = false;
      InitDefaultModelTimeLimit(nmmi);
      nmmi.Completion = new nmModelCompletion();
      lornetroTCPConnectionInfo conSett = new lornetroTCPConnectionInfo();
      conSett.IP = nmmi.IP;
      conSett.Port = nmmi.Port;
      nmmi.connectionSettingsUID = conSett.GetUniqID();
      if (!m_ProjInfo.Connections.ContainsKey(nmmi.connectionSettingsUID))
        m_ProjInfo.Connections.Add(nmmi.connectionSettingsUID, conSett);
      m_ProjInfo.AddModel(nmmi);
      ProjInfoUpdateControls(true);
      trvMain.BeginUpdate();
      nmTvMainHelper.Init(trvMain);
      UpdateMainTreeByDefault();
      try
      {
        if (!AddDataFilesByXmlAPI(odiTask, nmmi))
          return false;
      }
      finally
      {
        trvMain.EndUpdate();
      }

      return true;
    }

    private bool AddDataFilesByXmlAPI(OptDataIn odiTask, nmModelInfo nmmi)
    {
      nmDataFileInfo nmdfIn = null;
      nmDataFileInfo nmdfOut = null;
      nmdfIn = CreateDataFileByXmlAPI("in", "In.dat");
      this.SWEditor_hAfterAddDataFile(nmmi, true, nmdfIn);
      nmmi.InFiles.Add(nmdfIn);

      nmdfOut = CreateDataFileByXmlAPI("out", "Out.dat");
      this.SWEditor_hAfterAddDataFile(nmmi, false, nmdfOut);
      nmmi.OutFiles.Add(nmdfOut);

      string sIn = "";
      for (int input = 0; input < odiTask.arrAnalysisInputs.Length; ++input)
      {
        sIn += "123.1234" + "\r\n";
      }
      nmdfIn.FileTempate = sIn;
      nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfIn);

      for (int input = 0; input < odiTask.arrAnalysisInputs.Length; ++input)
      {
        nmFileParamInfo fpNew = FileParamInfoDefault();
        fpNew.PosType = nmFileParamPosType.nmFileParamPosType_clnNum_clnChars;
        fpNew.Format.FormatType = nmFileParamFormatType.nmFileParamFormatType_floatingcomma;
        fpNew.Format.Length = 10;
        fpNew.Format.Precision = 6;
        fpNew.LineNumber = input;
        fpNew.FieldNumber = 0;
        fpNew.StartColumn = 0;
        fpNew.Separator = "[|#=";
        fpNew.Type = nmFileParamType.FP_IN;
        fpNew.Name = odiTask.arrAnalysisInputNames[input];
        fpNew.PredefinedValue = odiTask.arrAnalysisInputs[input].dLower.ToString();
        m_ProjInfo.AddFileParam(nmdfIn, fpNew);
      }

      string sOut = "";
      for (int input = 0; input < odiTask.arrAnalysisResponses.Length; ++input)
      {
        sOut += "123.1234" + "\r\n";
      }
      nmdfOut.FileTempate = sOut;
      nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfOut);
      for (int input = 0; input < odiTask.arrAnalysisResponses.Length; ++input)
      {
        nmFileParamInfo fpNew = FileParamInfoDefault();
        fpNew.PosType = nmFileParamPosType.nmFileParamPosType_clnNum_clnChars;
        fpNew.Format.FormatType = nmFileParamFormatType.nmFileParamFormatType_floatingcomma;
        fpNew.Format.Length = 10;
        fpNew.Format.Precision = 6;
        fpNew.LineNumber = input;
        fpNew.FieldNumber = 0;
        fpNew.StartColumn = 0;
        fpNew.Separator = "[|#=";
        fpNew.Type = nmFileParamType.FP_OUT;
        fpNew.Name = odiTask.arrAnalysisResponseNames[input];
        m_ProjInfo.AddFileParam(nmdfOut, fpNew);
      }

      return true;
    }

    private nmDataFileInfo CreateDataFileByXmlAPI(string sName, string sFullFileName)
    {
      return new nmDataFileInfo
      {
        Encoding = nmSharedConst.nmFileEncoding.SystemDefault,
        LocalPath = sFullFileName,
        Name = sName,
        FileFormat = nmDataFileFormat.TemplateText,
        ID = m_ProjInfo.IdNew(),
        FileTempate = ""
      };
    }
#endif
    #endregion

#if false // repeat of nmProjSettingsAuto.ModelImport.cs, nmProjSettingsAuto.ModelLinksAndWizard.cs
    private delegate bool AddModelAndParamsByXmlApiFilesDelegate(string sPathToApiIOFolder, OptDataIn odiTask);
    public bool AddModelAndParamsByXmlApiFiles(string sPathToApiIOFolder, OptDataIn odiTask)
    {
      object[] oo = new object[2] { sPathToApiIOFolder, odiTask };
      return (bool)this.Invoke(new AddModelAndParamsByXmlApiFilesDelegate(AddModelAndParamsByXmlApiFilesSafe), oo);
    }

    private delegate bool AddFVModelFilesAndParamsDelegate(string sPathToFVProject, string sPathToFVStartFile);
    public bool AddFVModelFilesAndParams(string sPathToFVProject, string sPathToFVStartFile)
    {
      object[] oo = new object[2] { sPathToFVProject, sPathToFVStartFile };
      return (bool)this.Invoke(new AddFVModelFilesAndParamsDelegate(AddFVModelFilesAndParamsSafe), oo);
    }
#endif
    #endregion

#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    private void mniTvNodeUpdateTempateContent_Click(object sender, EventArgs e)
    {
      try
      {
        TreeNode tnSel = trvMain.SelectedNode;
        String sNewFileTmpl = "";
        nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, tnSel.Parent);
        nmDataFileInfo nmdf = (nmTvMainHelper.IsFileDatIn(tnSel)
          || nmTvMainHelper.IsTransferFile(tnSel)) ? nmmi.InFiles.GetItem((uint)tnSel.Tag)
                                                   : nmmi.OutFiles.GetItem((uint)tnSel.Tag);
        bool bSuccLoad = m_ProjInfo.FileLoad(nmmi, nmdf, this, out sNewFileTmpl);
        bool bSuccParth = false;
        if (bSuccLoad && nmdf.FileFormat == nmDataFileFormat.TemplateText)
          bSuccParth = m_ProjInfo.ParamsFromFileTextCheck(nmmi, nmdf, sNewFileTmpl);
        if (bSuccLoad && nmdf.FileFormat == nmDataFileFormat.XML)
          bSuccParth = m_ProjInfo.ParamsFromFileXMLTextCheck(nmmi, nmdf, sNewFileTmpl);
        if (bSuccParth)
        {
          nmdf.FileTempate = sNewFileTmpl;
          nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdf);
          UpdateTree(trvMain, true, 0);
          ProjInfoChangedInternal();
        }
      }
      catch (Exception err)
      {
        nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeUpdateTempateContent_Click", err, true);
      }
    }

    private void trvMain_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      ShowCurrentProjElemProps();
    }

    private void pbSaveCPUProfile_Click(object sender, EventArgs e)
    {
      this.saveFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_NodesProfileFileFilter;
      this.saveFileDialog.InitialDirectory = nmGetAdditionalFilePath.GetLocalCalcNodePresetsFolder();
      if (DialogResult.OK != this.saveFileDialog.ShowDialog(this))
        return;
      try
      {
        using (Stream fileStream = File.Create(this.saveFileDialog.FileName))
        {
          SoapFormatter serializer = new SoapFormatter();
          serializer.Serialize(fileStream, m_ProjInfo._alCPUArr);
          fileStream.Flush();
          fileStream.Close();
        }
      }
      catch (Exception err)
      {
        nmMessageBox.ShowError(this, err.Message);
      }
    }

    private void pbLoadCPUProfile_Click(object sender, EventArgs e)
    {
      this.openFileDialog.Filter = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_NodesProfileFileFilter;
      this.openFileDialog.InitialDirectory = nmGetAdditionalFilePath.GetLocalCalcNodePresetsFolder();
      if (DialogResult.OK != this.openFileDialog.ShowDialog(this))
        return;
      try
      {
        using (Stream fileStream = File.OpenRead(this.openFileDialog.FileName))
        {
          fileStream.Position = 0;
          SoapFormatter serializer = new SoapFormatter();
          serializer.Binder = new CpuProfileBinder();
          m_ProjInfo._alCPUArr = (ArrayList)serializer.Deserialize(fileStream);
          fileStream.Close();
        }
        FillCpuListIfSelected();
      }
      catch (Exception err)
      {
        nmMessageBox.ShowError(this, err.Message);
      }
    }
#endif

    private sealed class CpuProfileBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        Type t = System.Reflection.Assembly.Load(assemblyName).GetType(typeName);
        if (t == null || !IsAllowed(t))
          throw new SerializationException(typeName);
        return t;
      }

      private static bool IsAllowed(Type t)
      {
        if (t.IsArray)
          return IsAllowed(t.GetElementType());
        if (t == typeof(ArrayList) || t == typeof(string) || t.IsPrimitive || t.IsEnum
          || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid))
          return true;
        return !t.IsGenericType && !t.Assembly.GlobalAssemblyCache;
      }
    }

    #region Agent
#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    private void pbAgentSettingsChangePassword_Click(object sender, EventArgs e)
    {
      using (dlgLogin dlg = new dlgLogin())
      {
        dlg.ShowDialog(this);
      }
    }
#endif
    #endregion

    #region import model from xml model file
#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    private void mniTvNodeModelImport_Click(object sender, EventArgs e)
    {
      try
      {
        if (!CheckBeforeChangeProjSettings(false))
          return;
        frmModelImport dlg = new frmModelImport();
        dlg.Imglist = this.ImageListMain;
        dlg.ProjInfoTarget = this.m_ProjInfo;
        if (DialogResult.OK != dlg.ShowDialog(this))
          return;
        try
        {
          ProjInfoUpdateControls(true);
          UpdateMainTreeByDefault();
        }
        catch (Exception err)
        {
          nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelImport_Click 1", err, true);
        }
      }
      catch (Exception err)
      {
        nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelImport_Click 2", err, true);
      }
    }
    private void mniTvNodeModelRun_Click(object sender, EventArgs e)
    {
      try
      {
        TreeNode tnSel = trvMain.SelectedNode;
        nmModelInfo nmmi = nmTvMainHelper.ToModelInfo(m_ProjInfo, tnSel);
        if (null == nmmi)
          return;
        nmmi.TestRun(null, true, false);
      }
      catch (Exception err)
      {
        nmShared.SharedLog.AddToLog("nmProjSettingsAuto.mniTvNodeModelRun_Click", err, true);
      }
    }
#endif
    #endregion

#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    private void XMLTreeEditor_OnCreateXMLParam(string sParamName, string sXPathExpr, string sSampleValue)
    {
      TreeNode tnSelFile = this.TvNodeChainToFileFromSelectedNode();
      nmDataFileInfo nmdfi = nmTvMainHelper.ToFileInfo(m_ProjInfo, tnSelFile);
      if (null == nmdfi)
        return;
      if (nmdfi.FileFormat != nmDataFileFormat.XML)
        return;
      nmFileParamFormatType fpft = nmFileTypeDetector.FileParamTypeDetect(sSampleValue,
        System.Globalization.CultureInfo.CurrentCulture);
      if (nmFileParamFormatType.nmFileParamFormatType_string == fpft)
        fpft = nmFileParamFormatType.nmFileParamFormatType_floatingcomma;
      this.FtAddXMLParam(nmTvMainHelper.IsFileDatIn(tnSelFile) ? nmFileParamType.FP_IN :
        nmFileParamType.FP_OUT, fpft, sParamName, sXPathExpr, sSampleValue);
    }
#endif

    #region File param info detail
#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    private void lblFileTemplateCurElemInfoSetTextForXml(nmFileParamInfo p)
    {
      if (null == p)
      {
        this.lblFileTemplateCurElemUpdate_NoItemSelected();
        return;
      }
      this.lblFileTemplateCurElemName.Text = m_ProjInfo.ElemGetDisplayName((object)p, false);
      this.lblFileTemplateCurElemInfo.Text = getFileTemplateCurElemInfoParamString(null, p) + " (" + p.Separator + ")";
    }
    private void XMLTreeEditor_MouseGoingThroughElem(object sender, string selectedElem)
    {
      if (null != selectedElem)
      {
        nmDataFileInfo nmdf = nmTvMainHelper.ToFileInfo(m_ProjInfo, trvMain.SelectedNode);
        if (null != nmdf)
          foreach (nmFileParamInfo p in nmdf.Params)
          {
            if (p.Separator == selectedElem)
            {
              this.lblFileTemplateCurElemInfoSetTextForXml(p);
              return;
            }
          }
      }
      this.lblFileTemplateCurElemUpdate_NoItemSelected();
    }

    private void XMLTreeEditor_SelectionChanged(object sender, string selectedElem)
    {
      if (XMLTreeEditor_SelectionChanged_InProcess)
        return;
      if (null != selectedElem)
      {
        nmDataFileInfo nmdf = nmTvMainHelper.ToFileInfo(m_ProjInfo, trvMain.SelectedNode);
        if (null != nmdf)
          foreach (nmFileParamInfo p in nmdf.Params)
          {
            if (p.Separator == selectedElem)
            {
              this.XMLTreeEditor_SelectionChanged_InProcess = true;
              this.trvMain.SelectedNode = nmTvMainHelper.Find(m_ProjInfo, this.trvMain, p);
              this.XMLTreeEditor_SelectionChanged_InProcess = false;

              if(m_waitDlg == null)
                FireProjViewChanged();

              return;
            }
          }
      }
    }
#endif
    #endregion

    #region TEMPLATES
#if false // repeat of nmProjSettingsAuto.ModelImport.cs
    private void TemplatesVisible(bool show)
    {
      Control ctlTemplates = trvTemplates;
      PictureBox pictureToShowHide = picFreeTemplatesShowHide;
      ctlTemplates.Visible = _visibleTemplates = show;
      splitterModelTemplates.Enabled = show && lvModelTypes.Visible;
      if (show)
      {
        pictureToShowHide.Image = Resources.up;
        pnlTemplates.Height = pnlTemplatesShowHide.Height + _elemHeight2;
        trvMain.Height -= _elemHeight2;
      }
      else
      {
        pictureToShowHide.Image = Resources.down;
        _elemHeight2 = ctlTemplates.Height;
        pnlTemplates.Height = pnlTemplatesShowHide.Height;
        trvMain.Height += ctlTemplates.Height;
      }
      splitterTrMainAndTemplates.Enabled = lvModelTypes.Visible || trvTemplates.Visible;
    }
#endif
    #endregion
  }
}
