using nmMUI;

namespace nmProjSettings
{
  public partial class nmProjSettingsAuto : System.Windows.Forms.UserControl, nmShared.IDetailControl
  {
    private void InitTextValuesnmProjSettingsnmProjSettingsAuto()
    {
      this.tbpDataExchangeFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text;
      this.lblRefPoint.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblRefPoint_Text;
      this.tbpLinks.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpLinks_Text;
      this.tbpInputList.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpInputList_Text;
      this.tbpOutputList.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpOutputList_Text;
      this.tbpTransferLinks.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpTransferLinks_Text;
      this.mniTvNodeRemove.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemove_Text;
      this.mniTvNodeProps.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeProps_Text;
      this.mniLvRemove.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniLvRemove_Text;
      this.mniLvProps.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniLvProps_Text;
      this.mniLvClear.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniLvClear_Text;
      this.mniTvNodeAddModel.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddModel_Text;
      this.mniTvNodeXmlImportModel.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeXmlImportModel_Text;
      this.mniTvNodeXmlExportModel.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeXmlExportModel_Text;
      this.mniTvNodeAddFileIn.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddFileIn_Text;
      this.mniTvNodeAddFileOut.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddFileOut_Text;
      this.mniTvNodeAddParamIn.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddParamIn_Text;
      this.mniTvNodeAddParamOut.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddParamOut_Text;
      this.mniTvNodeAddParamTransfer.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddParamTransfer_Text;
      this.mniFtAddParamIn.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamIn_Text;
      this.mniFtAddParamTransfer.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamTransfer_Text;
      this.mniFtAddParamOut.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamOut_Text;
      this.mniFtAddRefPoint.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddRefPoint_Text;
      this.mniFtFindText.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtFindText_Text;
      this.mniFtCopy.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtCopy_Text;
      this.mniFtAddText.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddText_Text;
      this.mniFtProperties.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtProperties_Text;
      this.mniTvNodeAddText.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddText_Text;
      this.mniTvNodeMoveUp.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeMoveUp_Text;
      this.mniTvNodeMoveDown.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeMoveDown_Text;
      this.mniAddTransferFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddTransferFile_Text;
      this.mniTvNodeModelSafeFiles.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniModelSafeFiles_Text;
      this.mniCompressStringID.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniCompressStringID_Text;
      this.mniResetParamsFromDefault.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniResetParamsFromDefault_Text;
      this.tsmTestWizard.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_tsmTestWizard_Text;
      this.mniTvNodeUpdateTempateContent.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeUpdateTempateContent_Text;
      this.mniTvNodeModelImport.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeModelImport_Text;
      this.mniTvNodeModelRun.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeModelRun_Text;
      this.mniAddFVDTFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddFVDTFile_Text;
      this.mniAddFVRTFile.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddFVRTFile_Text;
      this.mniTvNodeOpenFolder.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeOpenFolder_Text;
      this.mniTvNodeEdit.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeEdit_Text;
      this.tbpCPU.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpCPU_Text;
      this.label1.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_label1_Text;
      this.label2.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_label2_Text;
      this.label3.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_label3_Text;
      this.lblCalcNodesUsedCountCaption.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblCalcNodesUsedCountCaption_Text;
      this.tbpDeployment.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tbpDeployment_Text;
      this.nmiTemplatesSelect.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesSelect_Text;
      this.nmiTemplatesImport.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesImport_Text;
      this.nmiTemplatesExport.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesExport_Text;
      this.nmiTemplatesImportModels.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesImportModels_Text;
      this.nmiTemplatesClear.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesClear_Text;
      this.nmiTemplatesDelete.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesDelete_Text;
      this.nmiTemplatesAddFolder.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesAddFolder_Text;
      this.lblProject.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblProject_Text;
      this.lblFreeTemplates.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblFreeTemplates_Text;
      this.lblModelTemplates.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblModelTemplates_Text;
      this.mniRename.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeRename_Text;
      try
      {
        System.Windows.Forms.TreeView generalTree = this.trvUslovnyeOboznacheniyaGeneral;
        System.Windows.Forms.TreeView inputsTree = this.trvUslovnyeOboznacheniyaInputs;
        System.Windows.Forms.TreeView outputsTree = this.trvUslovnyeOboznacheniyaOutputs;
        System.Windows.Forms.TreeView templatesTree = this.trvTemplates;
        generalTree.Nodes[0].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode1_Text;
        generalTree.Nodes[1].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode2_Text;
        generalTree.Nodes[2].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode3_Text;
        generalTree.Nodes[3].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode4_Text;
        inputsTree.Nodes[0].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode5_Text;
        inputsTree.Nodes[1].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode6_Text;
        inputsTree.Nodes[2].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode7_Text;
        inputsTree.Nodes[3].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode8_Text;
        inputsTree.Nodes[4].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode9_Text;
        inputsTree.Nodes[5].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode10_Text;
        outputsTree.Nodes[0].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode11_Text;
        outputsTree.Nodes[1].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode12_Text;
        outputsTree.Nodes[2].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode13_Text;
        templatesTree.Nodes[0].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode15_Text;
        System.Windows.Forms.ListView.ListViewItemCollection modelTypes = this.lvModelTypes.Items;
        modelTypes[0].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem1_Text;
        modelTypes[1].Text = "Bash";
        modelTypes[2].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem2_Text;
        modelTypes[4].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem7_Text;
        modelTypes[5].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem10_Text;
        modelTypes[6].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem4_Text;
        modelTypes[7].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem5_Text;
        modelTypes[8].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem6_Text;
        modelTypes[9].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem3_Text;
        modelTypes[10].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem8_Text;
        modelTypes[11].Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem9_Text;
      }
      catch (System.Exception)
      {
      }
      this.lblUslovnyeOboznacheniya.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblUslovnyeOboznacheniya_Text;
      this.cbxCoreLoadModeAdaptive.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbxCoreLoadModeAdaptive_Text;
      System.Windows.Forms.Control inputsLine = this.lineInputs;
      System.Windows.Forms.Control outputsLine = this.lineOutput;
      inputsLine.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_solriLinelLine_lineInputs_Text;
      outputsLine.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_solriLinelLine_lineOutputs_Text;
      this.tbpAllParams.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tbpAllParams_Text;
      this.rbAllParams.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_rbAllParams_Text;
      this.rbAllParamsOnlyIn.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_rbAllParamsOnlyIn_Text;
      this.rbAllParamsOnlyOut.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_rbAllParamsOnlyOut_Text;
      this.tabPage1.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tabPage1_Text;
      this.lblLinks.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tabPage1_Text;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        nmProjInfo.iosoCAPIModelLibrary.ClearUpdatedElems();
      }
      base.Dispose(disposing);
    }
  }
}
