namespace soldelin
{
    using System;
    using System.Windows.Forms;

    using System.ComponentModel;

    using nmMUI;

    using nmWinControls;

    public partial class frmMain : nmWinControls.nmForm{
        private void InitTextValuessoldelinfrmMain()
        {// отделен для ускорения обновления
            Text = nmMUISupportForm.soldelin_frmMain_Text;
            mniFile.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFile_Text;
            mniFile.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFile_Shortcut;
            mniFileNew.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileNew_Text;
            mniFileNew.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileNew_Shortcut;
            mniFileClose.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileClose_Text;
            mniFileExit.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExit_Text;
            mniFileExit.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExit_Shortcut;
            mniFileOpen.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileOpen_Text;
            mniFileOpen.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileOpen_Shortcut;
            mniFileSave.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileSave_Text;
            mniFileSave.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileSave_Shortcut;
            mniFileSaveAs.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileSaveAs_Text;
            mniFileSaveReport.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileSaveReport_Text;
            mniFileRestore.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileRestore_Text;
            mniFileSaveAsTemplate.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileSaveAsTemplate_Text;
            mniFileSaveAsContainer.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_SaveAsContainer_Text;
            mniFilePrint.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFilePrint_Text;
            mniFilePrint.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFilePrint_Shortcut;
            mniProj.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProj_Text;
            mniProjSettingsPassword.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingsPassword_Text;
            mniProjProps.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjProps_Text;
            mniTaskSelect.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskSelect_Text;
            mniTaskSelect.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskSelect_Shortcut;
            mniTaskRun.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskRun_Text;
            mniTaskRun.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskRun_Shortcut;
            mniViewViewsBar.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewViewsBar_Text;
            mniView.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniView_Text;
            mniFormat.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormat_Text;
            mniHelp.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelp_Text;
            mniParametricStudioRun.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniParametricStudioRun_Text;
            mniParametricStudioRun.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniParametricStudioRun_Shortcut;
            mniRefresh.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniRefresh_Text;
            mniRefresh.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniRefresh_Shortcut;
            mniViewAutoRefresh.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewAutoRefresh_Text;
            mniFileExport.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExport_Text;
            mniFileExportTable.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportTable_Text;
            mniFileExportGraph.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportGraph_Text;
            mniEdit.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEdit_Text;
            mniEditCut.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditCut_Text;
            mniEditCut.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditCut_Shortcut;
            mniEditCopy.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditCopy_Text;
            mniEditCopy.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditCopy_Shortcut;
            mniEditPaste.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditPaste_Text;
            mniEditPaste.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditPaste_Shortcut;
            mniEditDelete.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditDelete_Text;
            mniEditDelete.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditDelete_Shortcut;
            mniEditSelectAll.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditSelectAll_Text;
            mniEditSelectAll.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditSelectAll_Shortcut;
            mniEditFind.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditFind_Text;
            mniEditFind.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditFind_Shortcut;
            mniEditObjectProperties.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditObjectProperties_Text;
            mniViewProjectSettings.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewProjectSettings_Text;
            mniViewParametricStudios.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewParametricStudios_Text;
            mniViewTaskSettings.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewTaskSettings_Text;
            mniViewStatus.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewStatus_Text;
            mniViewResults.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewResults_Text;
            mniViewProtocol.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewProtocol_Text;
            mniViewZoom.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoom_Text;
            mniViewZoomIn.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoomIn_Text;
            mniViewZoomIn.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoomIn_Shortcut;
            mniViewZoomOut.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoomOut_Text;
            mniViewZoomOut.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoomOut_Shortcut;
            mniViewZoomFitToWindow.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoomFitToWindow_Text;
            mniViewZoomFitToWindow.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniViewZoomFitToWindow_Shortcut;
            mniFormatColumn.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumn_Text;
            mniFormatColumnFormat.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnFormat_Text;
            mniFormatColumnAutoWidth.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnAutoWidth_Text;
            mniFormatColumnWidthMore.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnWidthMore_Text;
            mniFormatColumnWidthLess.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnWidthLess_Text;
            mniFormatColumnMoveLeft.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnMoveLeft_Text;
            mniFormatColumnMoveRight.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnMoveRight_Text;
            mniFormatColumnHide.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnHide_Text;
            mniFormatColumnUnhide.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatColumnUnhide_Text;
            mniFormatRow.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatRow_Text;
            mniFormatRowAutoHeight.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatRowAutoHeight_Text;
            mniFormatRowHeightMore.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatRowHeightMore_Text;
            mniFormatRowHeightLess.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatRowHeightLess_Text;
            mniFormatOrientation.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatOrientation_Text;
            mniFormatGraph.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatGraph_Text;
            mniFormatGraphXY.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatGraphXY_Text;
            mniFormatGraphHistgr.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatGraphHistgr_Text;
            mniFormatGraphMatrix.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatGraphMatrix_Text;
            mniFormatGraphProperties.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatGraphProperties_Text;
            mniFormatGraphObjective.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFormatGraphObject_Text;
            mniData.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniData_Text;
            mniDataSortAsc.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniDataSortAsc_Text;
            mniDataSortDesc.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniDataSortDesc_Text;
            mniDataFilter.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniDataFilter_Text;
            mniProjSetting.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSetting_Text;
            mniProjSettingAddModel.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddModel_Text;
            mniProjSettingAddInputDataFile.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddInputDataFile_Text;
            mniProjSettingAddOutputDataFile.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddOutputDataFile_Text;
            mniProjSettingAddTransferDataFile.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddTransferDataFile_Text;
            mniProjSettingAddInputParameter.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddInputParameter_Text;
            mniProjSettingTransferParameter.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingTransferParameter_Text;
            mniProjSettingAddResponses.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddResponses_Text;
            mniProjSettingAddText.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddText_Text;
            mniProjSettingAddReferensPoint.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingAddReferensPoint_Text;
            mniProjOptimizationTasks.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjOptimizationTasks_Text;
            mniTaskAddTask.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskAddTask_Text;
            mniTaskAddTask.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskAddTask_Shortcut;
            mniTaskModifiTask.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskModifiTask_Text;
            mniTaskModifiTask.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskModifiTask_Shortcut;
            mniTaskProperties.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniTaskProperties_Text;
            mniCalculate.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculate_Text;
            mniCalculateBreak.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateBreak_Text;
            mniCalculateBreak.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateBreak_Shortcut;
            mniCalculateMakeAsAbnormal.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateMakeAsAbnormal_Text;
            mniCalculateMakeAsAbnormal.ShortcutKeys = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateMakeAsAbnormal_Shortcut;
            mniCalculateTerminate.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateTerminate_Text;
            mniCalculateTryRestart.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateTryRestart_Text;
            mniCalculateCrashInform.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateCrashInform_Text;
            mniCalculateSaveFileModeIsActive.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniCalculateSaveFileModeIsActive_Text;
            mniUseOldPoints.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniUseOldPoints_Text;
            mniProjApproximize.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjApproximize_Text;
            mniHelpContent.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelpContent_Text;
            mniHelpIndex.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelpIndex_Text;
            mniHelpRegistration.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelpRegistration_Text;
            mniHelpCorporativeLicenseManager.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_HelpCorporativeLicenseManager_Text;
            mniHelpAboutSoldeLin.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelpAboutSoldeLin_Text;
            mniEditSelectRow.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniEditSelectRow_Text;
            mniProjAutoSave.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjAutoSave_Text;
            mniProjSettingMoveUp.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingMoveUp_Text;
            mniProjSettingMoveDown.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingMoveDown_Text;
            mniFileExportChart.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportChart_Text;
            mniFileExportProjectSetting.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportProjectSetting_Text;
            mniFileExportTaskSettings.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportTaskSettings_Text;
            mniFileExportExternalManagment.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportExternalManagment_Text;
            mniFileConvert.Text = "[UNEXPECTED]";
            mniHelpUpdateCheck.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniHelpUpdateCheck_Text;
            mniOpenSamples.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniOpenSamples_Text;
            mniFileExportParametric.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportParametric_Text;
            mniFileExportInitialPoint.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportInitialPoint_Text;
            mniFileExportInitialPointProtocol.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFileExportInitialPointProtocol_Text;
            mniProjResultViewers.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjResultViewers_Text;
            mniFileImportBase.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniImportBase_Text;
            mniFileImport.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniImportIosoProj_Text;
            mniImportFromSDSConcept.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniImportFromSDSConcept_Text;
            mniProjCalcPostProcess.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjCalcPostProcess_Text;
            mniConfig.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniConfig_Text;
            mniFVViewer.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniFVViewer_Text;
            nmiViewDisabledToolbarButtonsVisible.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_nmiViewDisabledToolbarButtonsVisible_Text;
            mniProjSnapshot.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSnapshot_Text;
            mniProjTemplates.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjTemplates_Text;
            mniProjTemplateImport.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjTemplateImport_Text;
            mniProjTemplateExport.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjTemplateExport_Text;
            mniConnectionEditor.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniConnectionEditor_Text;
            mniProjSettingSafeFiles.Text = nmMUISupportForm.soldelin_frmMain_MenuItem_mniProjSettingSafeFiles_Text;
            mniFileDelete.Text = nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnDelete_ToolTipText;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose (disposing);
            }
            catch (Exception ex)
            {
                AddToLog ("ERROR! frmMain.Dispose: " + ex.Message + "\r\n" + ex.StackTrace, null, false);
                if (nmShared.iosoExternalManagement.Started)
                {
                }
            }
        }
        #region Windows Form Designer generated code
        #endregion
    }
}
