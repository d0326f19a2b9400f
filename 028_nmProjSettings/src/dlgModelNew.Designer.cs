namespace nmProjSettings {
	public partial class dlgModelNew : nmWinControls.nmForm {
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitHelpTextValuesnmProjSettingsdlgModelNew()
		{
			this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			this.helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbCancel_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbCancel_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbOk_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbOk_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.dfModelName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelName_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfModelName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfModelName, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelName_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.dfModelDesc, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelDesc_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfModelDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfModelDesc, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelDesc_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.dfModelIP, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelIP_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfModelIP, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfModelIP, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelIP_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.dfModelPort, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelPort_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfModelPort, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfModelPort, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelPort_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.dfModelLocalPath, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelLocalPath_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfModelLocalPath, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfModelLocalPath, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelLocalPath_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.pbLocalPath, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbLocalPath_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbLocalPath, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbLocalPath, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbLocalPath_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbLocalReset, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbLocalReset_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbLocalReset, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbLocalReset, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbLocalReset_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.dfModelRunKeys, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelRunKeys_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfModelRunKeys, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfModelRunKeys, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_TextBox_dfModelRunKeys_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.cmbModelExeRunType, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_ComboBox_cmbModelExeRunType_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.cmbModelExeRunType, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.cmbModelExeRunType, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_ComboBox_cmbModelExeRunType_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.rbShowGUI, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbShowGUI, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbShowGUI, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.rbTimeCalcTopLimit, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbTimeCalcTopLimit, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbTimeCalcTopLimit, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.nudDay, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudDay_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.nudDay, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.nudDay, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudDay_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.nudHour, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudHour_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.nudHour, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.nudHour, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudHour_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.nudMin, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudMin_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.nudMin, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.nudMin, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudMin_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.nudSec, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudSec_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.nudSec, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.nudSec, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_NumericUpDown_nudSec_helpProvider_HelpKeyword);

			this.helpProvider.SetHelpString(this.pbBrowseFromNet, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbBrowseFromNet, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbBrowseFromNet, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_helpProvider_HelpKeyword);
			
			this.helpProvider.SetHelpString(this.rbCopyAllFiles, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbCopyAllFiles_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbCopyAllFiles, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbCopyAllFiles, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbCopyAllFiles_helpProvider_HelpKeyword);
		}

		private void InitTextValuesnmProjSettingsdlgModelNew()
		{
			this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbCancel_Text;
			this.pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbOk_Text;
			this.lblModelName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblModelName_Text;
			this.lblModelDesc.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblModelDesc_Text;
			this.pbLocalPath.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbLocalPath_Text;
			this.pbLocalReset.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbLocalReset_Text;
			this.lblModelExeRunType.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblModelExeRunType_Text;
			this.label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_label1_Text;
			this.lblLocalPath.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_label3_Text;
			this.lblModelRunKeys.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblModelRunKeys_Text;
			this.rbShowGUI.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_Text;
			this.rbTimeCalcTopLimit.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_CheckBox_cbTimeCalcTopLimit_Text;
			this.nudDay.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_NumericUpDown_nudDay_Text;
			this.lblDay.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblDay_Text;
			this.nudHour.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_NumericUpDown_nudHour_Text;
			this.lblHour.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblHour_Text;
			this.nudMin.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_NumericUpDown_nudMin_Text;
			this.lblMin.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblMin_Text;
			this.nudSec.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_NumericUpDown_nudSec_Text;
			this.lblSec.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_lblSec_Text;
			this.pbBrowseFromNet.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbBrowseFromNet_Text;
			this.rbCopyAllFiles.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbCopyAll_Text;
			this.rbOs.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_RadioButton_rbOs_Text;
			this.cbShowOnlyAvailable.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_CheckBox_cbShowOnlyAvailable_Text;
			this.groupBox1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_groupBox1_Text;
			this.pbAdditional.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_Button_pbAdditional_Text;
			this.label7.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_label7_Text;
			this.toolTip.SetToolTip(pbSaveProfile, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbSaveProfile_helpProvider_HelpString);
			this.toolTip.SetToolTip(pbLoadProfile, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Button_pbLoadProfile_helpProvider_HelpString);
			this.link2ConnectionEditor.Text = nmMUI.nmMUISupportForm.soldelin_frmMain_MenuItem_mniConnectionEditor_Text;
			this.pbDnotUseLocator.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_pbDnotUseLocator_Text;
			this.label8.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_label8_Text;
			this.gbxConnection.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_groupBox2_Text;
			this.rbLocator.Text = pbBrowseFromNet.Text;
			this.lblConnection.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lbConnection_Text;
			this.lblModelManagement.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lblModelManagement_Text;
			toolTip.SetToolTip(picBoxFixConnectionHint, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_picBoxFixConnectionHint_Tooltip);
			this.gbSSHmodeFolders.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_gbSSHmodeFolders_Text;
			this.lblScenarioName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lblScenarioName_Text;
			this.gbWorkFolders.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_gbWorlFolders_Text;
			this.lblRemoteFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lblRemoteFolder_Text;
			this.lblLocalFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lblLocalFolder_Text;
			toolTip.SetToolTip(picRemoteFolderHint, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_picRemoteFolderHint_Tooltip);
			toolTip.SetToolTip(picLocalFolderHint, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_picLocalFolderHint_Tooltip);
			this.pbDeployLocalModel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_pbDeployLocalModel_Text;
			toolTip.SetToolTip(picBoxTimeHint, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_picBoxTimeHint_Tooltip);
			this.lblWarningMessage.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lblWarningMessage_Text;
			this.toolTip.SetToolTip(pbNewSSHJob, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_pbNewSSHJob_Tooltip);
			this.toolTip.SetToolTip(pbSSHJobFromTemplate, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_pbSSHJobFromTemplate_Tooltip);
			this.lvModelTypes.Groups[0].Header = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lvModelTypes_Groups0_Header_Text;
			this.lvModelTypes.Groups[1].Header = "CAD";
			this.lvModelTypes.Groups[2].Header = "CAE";
			this.lvModelTypes.Groups[3].Header = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lvModelTypes_Groups1_Header_Text;
			this.chbxApproximationModelMode.Text = nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationCalcMode_Text;
			this.toolTip.SetToolTip(chbxApproximationModelMode, nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationCalcMode_ToolTipText);
			this.pnlPythonHelp.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_lvModelTypes_IronPythonHep;
			this.label9.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_label9_Text;

		}
	}
}
