namespace nmProjSettings {
    using System;
    
    
    public partial class nmProjSettingsAuto {

        private void InitHelpTextValuesnmProjSettingsnmProjSettingsAuto() {
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.tabMain, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.tabMain, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_TabControl_tabMain_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.tbpDataExchangeFile, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.tbpDataExchangeFile, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.dfFileText, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.dfFileText, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_RichTextBox_dfFileText_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.lstRefPoint, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.lstRefPoint, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_ListBox_lstRefPoint_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.tbpLinks, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.tbpLinks, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_TabPage_tbpLinks_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.nmChartCtl1, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.nmChartCtl1, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_nmChartCtl_nmChartCtl1_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.trvMain, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.trvMain, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_nmTreeView_trvMain_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.pnlChart, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.pnlChart, nmMUI.nmMUISupportHelp.nmProjSettings_nmProjSettingsAuto_Panel_panel1_helpProvider_HelpKeyword);
            helpProvider.SetHelpKeyword(this.nmModelDeployment, nmMUI.nmMUISupportHelp.nmProjSettings_deploy_HelpKeyword);
            helpProvider.SetHelpNavigator(this.Flow3DEditor, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.Flow3DEditor, "Integration/FLOW3D_integration.htm");
            helpProvider.SetHelpNavigator(this.SWEditor, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.SWEditor, "Integration/SW_integration.htm");
            helpProvider.SetHelpNavigator(this.ANSYSeditor, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.ANSYSeditor, "Integration/ANSYS_WB_integration.htm");
            helpProvider.SetHelpNavigator(this.LoopEditor, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.LoopEditor, "Setting_project/Auto/SettingObjects/Setting_Loop.htm");
            helpProvider.SetHelpNavigator(this.ExcelEditor, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.ExcelEditor, "start.htm#Excel");
            toolTip.SetToolTip(this.pbLoadCPUProfile, nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Button_pbLoadCPUProfile_helpProvider_HelpString);
            toolTip.SetToolTip(this.pbSaveCPUProfile, nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Button_pbSaveCPUProfile_helpProvider_HelpString);
            toolTip.SetToolTip(this.lblUslovnyeOboznacheniya, nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblUslovnyeOboznacheniya_helpProvider_HelpString);
            toolTip.SetToolTip(this.cbxCoreLoadModeAdaptive, nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbxCoreLoadModeAdaptive_helpProvider_HelpString);
            mniTvNodeXmlImportModel.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_mniTvNodeXmlImportModel_ToolTipText;
            mniTvNodeXmlExportModel.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_mniTvNodeXmlExportModel_ToolTipText;
        }

        private void InitTextValuesnmProjSettingsnmProjSettingsAuto() {
            this.tbpDataExchangeFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpDataExchangeFile_Text;
            this.lblRefPoint.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblRefPoint_Text;
            this.tbpLinks.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpLinks_Text;
            this.tbpInputList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpInputList_Text;
            this.tbpOutputList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpOutputList_Text;
            this.tbpTransferLinks.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpTransferLinks_Text;
            this.mniTvNodeRemove.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeRemove_Text;
            this.mniTvNodeProps.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeProps_Text;
            this.mniLvRemove.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniLvRemove_Text;
            this.mniLvProps.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniLvProps_Text;
            this.mniLvClear.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniLvClear_Text;
            this.mniTvNodeAddModel.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddModel_Text;
            this.mniTvNodeXmlImportModel.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeXmlImportModel_Text;
            this.mniTvNodeXmlExportModel.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeXmlExportModel_Text;
            this.mniTvNodeAddFileIn.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddFileIn_Text;
            this.mniTvNodeAddFileOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddFileOut_Text;
            this.mniTvNodeAddParamIn.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddParamIn_Text;
            this.mniTvNodeAddParamOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddParamOut_Text;
            this.mniTvNodeAddParamTransfer.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddParamTransfer_Text;
            this.mniFtAddParamIn.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamIn_Text;
            this.mniFtAddParamTransfer.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamTransfer_Text;
            this.mniFtAddParamOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddParamOut_Text;
            this.mniFtAddRefPoint.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddRefPoint_Text;
            this.mniFtFindText.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtFindText_Text;
            this.mniFtCopy.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtCopy_Text;
            this.mniFtAddText.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtAddText_Text;
            this.mniFtProperties.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniFtProperties_Text;
            this.mniTvNodeAddText.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeAddText_Text;
            this.mniTvNodeMoveUp.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeMoveUp_Text;
            this.mniTvNodeMoveDown.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeMoveDown_Text;
            this.mniAddTransferFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddTransferFile_Text;
            this.mniTvNodeModelSafeFiles.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniModelSafeFiles_Text;
            this.mniCompressStringID.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniCompressStringID_Text;
            this.mniResetParamsFromDefault.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniResetParamsFromDefault_Text;
            this.tsmTestWizard.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_tsmTestWizard_Text;
            this.pbMaster.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_tsmTestWizard_Text;
            this.mniTvNodeUpdateTempateContent.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeUpdateTempateContent_Text;
            this.mniTvNodeModelImport.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeModelImport_Text;
            this.mniTvNodeModelRun.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeModelRun_Text;
            this.mniAddFVDTFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddFVDTFile_Text;
            this.mniAddFVRTFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddFVRTFile_Text;
            this.mniTvNodeOpenFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeOpenFolder_Text;
            this.mniTvNodeEdit.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniTvNodeEdit_Text;
            this.tbpCPU.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TabPage_tbpCPU_Text;
            this.label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_label1_Text;
            this.label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_label2_Text;
            this.label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_label3_Text;
            this.lblCalcNodesUsedCountCaption.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblCalcNodesUsedCountCaption_Text;
            this.tbpDeployment.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tbpDeployment_Text;
            this.tbpFiles.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tbpFiles_Text;
            this.nmiTemplatesSelect.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesSelect_Text;
            this.nmiTemplatesImport.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesImport_Text;
            this.nmiTemplatesExport.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesExport_Text;
            this.nmiTemplatesImportModels.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesImportModels_Text;
            this.nmiTemplatesClear.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesClear_Text;
            this.nmiTemplatesDelete.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesDelete_Text;
            this.nmiTemplatesAddFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_nmiTemplatesAddFolder_Text;
            this.lblProject.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblProject_Text;
            this.lblFreeTemplates.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblFreeTemplates_Text;
            this.lblModelTemplates.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_lblModelTemplates_Text;
            this.mniRename.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeRename_Text;

            try {
                #region Set text to trvUslovnyeOboznacheniyaGeneral nodes
                this.trvUslovnyeOboznacheniyaGeneral.Nodes[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode1_Text;
                this.trvUslovnyeOboznacheniyaGeneral.Nodes[1].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode2_Text;
                this.trvUslovnyeOboznacheniyaGeneral.Nodes[2].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode3_Text;
                this.trvUslovnyeOboznacheniyaGeneral.Nodes[3].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode4_Text;
                #endregion Set text to trvUslovnyeOboznacheniyaGeneral nodes

                #region Set text to trvUslovnyeOboznacheniyaInputs nodes
                this.trvUslovnyeOboznacheniyaInputs.Nodes[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode5_Text;
                this.trvUslovnyeOboznacheniyaInputs.Nodes[1].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode6_Text;
                this.trvUslovnyeOboznacheniyaInputs.Nodes[2].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode7_Text;
                this.trvUslovnyeOboznacheniyaInputs.Nodes[3].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode8_Text;
                this.trvUslovnyeOboznacheniyaInputs.Nodes[4].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode9_Text;
                this.trvUslovnyeOboznacheniyaInputs.Nodes[5].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode10_Text;
                #endregion Set text to trvUslovnyeOboznacheniyaInputs nodes

                #region Set text to trvUslovnyeOboznacheniyaOutputs nodes
                this.trvUslovnyeOboznacheniyaOutputs.Nodes[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode11_Text;
                this.trvUslovnyeOboznacheniyaOutputs.Nodes[1].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode12_Text;
                this.trvUslovnyeOboznacheniyaOutputs.Nodes[2].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode13_Text;
                #endregion Set text to trvUslovnyeOboznacheniyaOutputs nodes
                this.trvTemplates.Nodes[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_TreeNode_treeNode15_Text;

                #region Set text to lvModelTypes SubItems
                this.lvModelTypes.Items[0].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem1_Text;
                this.lvModelTypes.Items[1].Text = "Bash";
                this.lvModelTypes.Items[2].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem2_Text;
                this.lvModelTypes.Items[4].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem7_Text;
                this.lvModelTypes.Items[5].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem10_Text;
                this.lvModelTypes.Items[6].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem4_Text;
                this.lvModelTypes.Items[7].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem5_Text;
                this.lvModelTypes.Items[8].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem6_Text;
                this.lvModelTypes.Items[9].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem3_Text;
                this.lvModelTypes.Items[10].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem8_Text;
                this.lvModelTypes.Items[11].Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_ListViewItem_listViewItem9_Text;
                #endregion Set text to lvModelTypes SubItems
            } catch(Exception) {}
            this.lblUslovnyeOboznacheniya.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Label_lblUslovnyeOboznacheniya_Text;
            this.cbxCoreLoadModeAdaptive.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbxCoreLoadModeAdaptive_Text;

            #region Set text to lineInputs
            this.lineInputs.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_solriLinelLine_lineInputs_Text;
            #endregion Set text to lineInputs

            #region Set text to lineOutput
            this.lineOutput.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_solriLinelLine_lineOutputs_Text;
            #endregion Set text to lineOutput
            this.tbpAllParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tbpAllParams_Text;
            this.rbAllParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_rbAllParams_Text;
            this.rbAllParamsOnlyIn.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_rbAllParamsOnlyIn_Text;
            this.rbAllParamsOnlyOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_rbAllParamsOnlyOut_Text;
            this.tabPage1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tabPage1_Text;
            this.tabPage3.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tabPageAlgorithm_Text;
            this.lblLinks.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_tabPage1_Text;
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            nmProjInfo.nmProjInfoCls.Notify -= new nmProjInfo.nmProjInfoCls.NotifyEventHandler(nmProjInfoCls_Notify);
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
