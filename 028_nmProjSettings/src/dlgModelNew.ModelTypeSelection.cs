/*
 * Builds the new-model dialog's per-type behaviour: choosing an entry in the model-type list fills
 * in default name, description, run keys, run type and path, and enables or hides the matching
 * controls. The list handler sets these defaults once per choice. cmbModelExeRunTypeEnabledReset
 * later re-derives which run-type and key controls stay usable from the current type, the
 * approximation-model checkbox and the path's extension. SSH-based types switch the shared
 * _connectionInfo to the first saved SSH connection, and the Linux ANSYS type then turns a preset
 * script into an XML custom property. Other types ask RecordRequest for a stored executable path.
 * Hiding the type panel shrinks the form and moves the remaining controls left.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Collections.Concurrent;

using nmNetworkTools;
using nmShared;
using nmSharedConst;
using nmProjInfo;
using nmMUI;
using iosoLog;

using Renci.SshNet;

namespace nmProjSettings
{
	public partial class dlgModelNew : nmWinControls.nmForm
	{
		/// <summary>
		/// Maps the checkbox to the calculation mode: unchecked means Online and checked means
		/// Offline. In the setter, any value other than Offline clears the checkbox.
		/// </summary>
		public nmProjInfo.iosoApproximationModelClient.CalcModes ApproximationModelMode 
		{
			get
			{
				if(chbxApproximationModelMode.Checked == false)
					return nmProjInfo.iosoApproximationModelClient.CalcModes.Online;
				else
					return nmProjInfo.iosoApproximationModelClient.CalcModes.Offline;
			}
			set
			{
				if(nmProjInfo.iosoApproximationModelClient.CalcModes.Offline == value)
					chbxApproximationModelMode.Checked = true;
				else
					chbxApproximationModelMode.Checked = false;
			}
		}

		/// <summary>
		/// Sets visibility for four groups of controls (local path, run keys, run type, open path)
		/// in one call. Every argument defaults to false, so a call with no arguments hides all
		/// four groups.
		/// </summary>
		void UIVisibleStatus(bool localpath = false, bool run_keys = false, bool run_type = false, bool open_path = false)
		{
			lblLocalPath.Visible = pbLocalPath.Visible = dfModelLocalPath.Visible = localpath;
			lblModelRunKeys.Visible = dfModelRunKeys.Visible = run_keys;
			lblModelExeRunType.Visible = cmbModelExeRunType.Visible = run_type;
			label9.Visible = tbOpenPath.Visible = pbOpenPath.Visible = open_path;
		}

		/// <summary>
		/// Re-derives enabled and visible state from ModelType, the approximation-model radio
		/// button and the extension of the local path. For example, "D:\m\calc.MXML" gives bMXML
		/// true, because the comparison ignores case, so the run-type and run-key controls are
		/// turned off for types that check it. Branches that do not call UIVisibleStatus (Excel,
		/// IronPython) leave visibility as it was.
		/// </summary>
		void cmbModelExeRunTypeEnabledReset()
		{
			bool bMXML = string.Compare(Path.GetExtension(dfModelLocalPath.Text), ".mxml", true) == 0;
			bool bACFG = string.Compare(Path.GetExtension(dfModelLocalPath.Text), ".acfg", true) == 0;
			bool bIsUsedApproximationModel = this.rbUseApproximationModel.Checked;

			// For a standard model, the run type also depends on ReadOnly but the run keys do not.
			// Each group's visibility follows its enabled state, and the path and open-path groups
			// stay visible.
			if(ModelType == nmProjInfo.nmModelTypeGuides.standartModel)
			{
				cmbModelExeRunType.Enabled = !ReadOnly && !bIsUsedApproximationModel && !bMXML && !bACFG;
				dfModelRunKeys.Enabled = !bIsUsedApproximationModel && !bMXML && !bACFG;
				UIVisibleStatus(true, dfModelRunKeys.Enabled, cmbModelExeRunType.Enabled, true);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.solidworksModel
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2010Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2012Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2013Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2014Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2015Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2016Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2017Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2018Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2019Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2023Model
				|| ModelType == nmProjInfo.nmModelTypeGuides.solidworks2025Model)
			{
				// For every listed SolidWorks version, only the run-type group can be visible, and
				// only when no approximation model or .mxml/.acfg file is in use. Enabled state is
				// left untouched here.
				UIVisibleStatus(false, false, !bIsUsedApproximationModel && !bMXML && !bACFG, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelW32
				|| ModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelW64
				|| ModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelL32
				|| ModelType == nmProjInfo.nmModelTypeGuides.ANSYSModelL64)
			{
				UIVisibleStatus(false, false, false, false);
				cmbModelExeRunType.Enabled = false;
				dfModelRunKeys.Enabled = false;
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.mcrsftExcelModel)
			{
				// In a remote project an Excel model is forced to the outer run type, and the
				// choice is locked. In a local project the run-type combo keeps its current state.
				if(nmProjInfo.nmProjInfoCls.ActiveProject.Mode == nmProjectMode.Mode_Remote)
				{
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					cmbModelExeRunType.Enabled = false;
				}

				dfModelRunKeys.Enabled = false;
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.Flow3DModel)
			{
				cmbModelExeRunType.Enabled = false;
				dfModelRunKeys.Enabled = false;
				UIVisibleStatus(false, false, false, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.creo2Model)
			{
				cmbModelExeRunType.Enabled = false;
				dfModelRunKeys.Enabled = false;
				UIVisibleStatus(false, false, false, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.flowVisionModel)
			{
				// These two Visible settings are also covered by the UIVisibleStatus call just
				// after, which hides the whole run-type and run-key groups.
				cmbModelExeRunType.Visible = false;
				dfModelRunKeys.Visible = false;
				UIVisibleStatus(false, false, false, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.SiemensNXModel)
			{
				cmbModelExeRunType.Enabled = !bIsUsedApproximationModel && !bMXML && !bACFG;
				dfModelRunKeys.Enabled = false;
				UIVisibleStatus(false, false, cmbModelExeRunType.Enabled, false);
			}
			else if (ModelType == nmProjInfo.nmModelTypeGuides.KOMPAS3DModel)
			{
				cmbModelExeRunType.Enabled = !bIsUsedApproximationModel && !bMXML && !bACFG;
				dfModelRunKeys.Enabled = false;
				UIVisibleStatus(false, false, cmbModelExeRunType.Enabled, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.MathcadModel)
			{
				cmbModelExeRunType.Enabled = false;
				dfModelRunKeys.Enabled = false;
				UIVisibleStatus(false, false, false, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.MATLABModel)
			{
				cmbModelExeRunType.Enabled = !bIsUsedApproximationModel && !bMXML && !bACFG;
				dfModelRunKeys.Enabled = false;
				UIVisibleStatus(false, false, cmbModelExeRunType.Enabled, false);
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.IronPYTHONModel)
			{
				// IronPython only hides and clears the show-GUI option; the other controls keep
				// the state left by earlier steps.
				rbShowGUI.Visible = false;
				rbShowGUI.Checked = false;
			}
			else if(ModelType == nmProjInfo.nmModelTypeGuides.PYTHONModel)
			{
				cmbModelExeRunType.Enabled = !bIsUsedApproximationModel && !bMXML && !bACFG;
				dfModelRunKeys.Enabled = false;
				rbShowGUI.Checked = false;
				dfModelLocalPath.Enabled = false;
				UIVisibleStatus(false, false, false, false);
			}

			// This check runs after the if/else chain, whatever branch ran above. The plain
			// connection-API type and any library CAPI type end with the path field disabled and
			// all four groups hidden.
			if(ModelType == nmProjInfo.nmModelTypeGuides.ConnectionAPIModel || nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(ModelType))
			{
				cmbModelExeRunType.Enabled = !bIsUsedApproximationModel && !bMXML && !bACFG;
				dfModelRunKeys.Enabled = false;
				dfModelLocalPath.Enabled = false;
				UIVisibleStatus(false, false, false, false);
			}

		}
		
		public bool ShowModelTypeSelectUI {
			get
			{
				return _ShowModelTypeSelectUI;
			}
			// Only false changes the layout. The dialog becomes a fixed-size form, its width
			// shrinks by the type panel's width, and the main panel and buttons move left by the
			// sub-type combo's X offset. Setting true only shows the panel again.
			set
			{
				_ShowModelTypeSelectUI = value;
				pnlModelType.Visible = value;
				if(value == false)
				{
					this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
					this.MinimumSize = new Size(0, 0);
					this.pnlMain.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Left;
					this.Width -= pnlModelType.Width;
					this.pnlMain.Width -= pnlModelType.Width;
					this.pnlMain.Left -= cbModelSubType.Location.X;
					this.pbSaveProfile.Left -= cbModelSubType.Location.X;
					this.pbLoadProfile.Left -= cbModelSubType.Location.X;
					this.pbOk.Left -= cbModelSubType.Location.X;
					this.pbCancel.Left -= cbModelSubType.Location.X;
					// The warning label is placed 5 pixels left of the moved OK button, and its
					// icon 5 pixels left of the label. That keeps both aligned after the shift.
					this.lblWarningMessage.Left = this.pbOk.Left - this.lblWarningMessage.Width - 5;
					this.picHintWarning.Left = this.lblWarningMessage.Left - this.picHintWarning.Width - 5;
					
					// With the type panel gone, the enabled and visible state is recomputed for
					// the type already set.
					cmbModelExeRunTypeEnabledReset();
				}
			}
		}
		
		public nmModelDividerType DividerType {
			set
			{
				_dividerType = value;
			}
			get
			{
				return _dividerType;
			}
		}
		
		/// <summary>
		/// The getter passes the stored value and the current run type through a dlgModelAdditional
		/// and keeps whatever Completion that dialog gives back. The result can therefore depend on
		/// the run type, not only on the last value set. The dialog is disposed when the using
		/// block ends.
		/// </summary>
		public nmModelCompletion Completion {
			set
			{
				_Completion = value;
			}
			
			get
			{
				using(dlgModelAdditional dlg = new dlgModelAdditional())
				{
					dlg.ModelExeRunType = this.ModelExeRunType;
					dlg.Completion = _Completion;
					_Completion = dlg.Completion;
				}
				return _Completion;
			}
		}
		
		/// <summary>
		/// Selects the first saved connection whose mode is SSH and shows it in the connection
		/// combo. Callers use the result to decide whether SSH-only setup can go on.
		/// </summary>
		private bool UpdateToSSHConnetion()
		{
			var conns = lornetroConnectionInfoHelper.LoadList();
			IConnectionInfo connectionInfo = null;
			// Enumeration order of the loaded list decides which SSH entry is chosen when there
			// are several.
			foreach (var ci in conns.Values)
			{
				if (ci.ConnectionMode == IosoConnectionModes.SSH)
				{
					connectionInfo = ci;
					break;
				}
			}
			// With no SSH entry the dialog result is set to Retry and false is returned;
			// _connectionInfo keeps its old value.
			if (connectionInfo == null)
			{
				System.Windows.Forms.MessageBox.Show(this, "Нет доступных SSH соединений, создайте.");
				this.DialogResult = System.Windows.Forms.DialogResult.Retry;
				return false;
			}
			
			// The shared field changes only on success. cmbConnectionUpdate then receives the
			// chosen entry's unique ID.
			_connectionInfo = connectionInfo;
			cmbConnectionUpdate(_connectionInfo.GetUniqID());
			return true;
		}
		
		/// <summary>
		/// Loads the ANSYS Linux preset script into a pipeline built on the current connection,
		/// stores its XML form under the SSH task custom property and shows its name as the job
		/// name. The cast requires _connectionInfo to already be an SSH command connection, so
		/// UpdateToSSHConnetion has to succeed first.
		/// </summary>
		private void SetupDefaultSSHAnsysSettings()
		{
			sshScriptPippeline p = new sshScriptPippeline((lornetroSSHCommandConnectionInfo)_connectionInfo);
			string path = nmGetAdditionalFilePath.GetLocalSSHScriptsPresetsFolder() + "\\ansys_linux.sshs";
			p.ReadFromFile(path);
			// An existing entry has its value overwritten; otherwise a new property is added with
			// the first flag false. Either way the key holds exactly one entry afterwards.
			if(_CustomProperties.ContainsKey(nmCustomPropertiesNames.csSSHXMLTask))
			{
				this._CustomProperties[nmCustomPropertiesNames.csSSHXMLTask].value = p.WriteToXElement().ToString();
			}
			else
			{
				this._CustomProperties.Add(nmCustomPropertiesNames.csSSHXMLTask,  new nmModelInfo.CustomProperty(false, p.WriteToXElement().ToString()));
			}
			this.tbSSHJobName.Text = p.Name;
		}
		
		/// <summary>
		/// Shows or hides the remote work-folder group, including its deploy, browse and hint
		/// controls, as one unit.
		/// </summary>
		private void ShowRemoteFolderSSHGui(bool bEnable)
		{
			lblRemoteFolder.Visible
					= pbDeployLocalModel.Visible
					= tbRemoteWorkDir.Visible
					= pbBrowseSSHremoteFolder.Visible
					= picRemoteFolderHint.Visible
					= bEnable;
		}
		
		/// <summary>
		/// Applies the defaults for the chosen model type. Common state is reset first and then one
		/// per-type branch runs. The Tag of each list item must hold a Guid, because the cast would
		/// throw otherwise.
		/// </summary>
		private void lvModelTypes_SelectedIndexChangedInternal(ListViewItem lvi)
		{
			if(lvi == null)
				return;
			// Re-entry guard: any nested call made while this method runs returns at once. The
			// finally block clears the flag, including after the early returns in the ANSYS Linux
			// and Loop branches.
			if(_lvModelTypes_SelectedIndexChangedInternal)
				return;
			
			_lvModelTypes_SelectedIndexChangedInternal = true;
			try{
				pnlModelProterties.Enabled = true;
				
				rbShowGUI.Visible = true;
				rbShowGUI.Checked = false;
				
				lblLocalPath.Visible = dfModelLocalPath.Enabled = true;
				Guid selTag = (Guid)lvi.Tag;
				
				pbLocalPath.Visible = dfModelLocalPath.Visible = true;
				// The Loop type hides the additional-settings panel. The Python help panel and the
				// Additional button replace each other.
				pnlAdditional.Visible = selTag != nmModelTypeGuides.Loop;
				
				pnlPythonHelp.Visible = (selTag == nmModelTypeGuides.IronPYTHONModel);
				pbAdditional.Visible = !pnlPythonHelp.Visible;

				ShowNotAllModelSettingWarning();
				
				rbUseApproximationModel.Enabled = true;
				rbUseApproximationModel.Checked = false;
				// IronPython forces the approximation mode checkbox on and locks it; every other
				// type unlocks it and starts unchecked.
				chbxApproximationModelMode.Checked = (nmModelTypeGuides.IronPYTHONModel == selTag);
				chbxApproximationModelMode.Enabled = (nmModelTypeGuides.IronPYTHONModel != selTag);

				// When the previous choice left an SSH connection and the new type is not bash,
				// the connection goes back to the default TCP one. This stops SSH settings from
				// carrying over to local types.
				if(_connectionInfo != null && _connectionInfo.ConnectionMode == IosoConnectionModes.SSH && selTag != nmModelTypeGuides.bashModel)
				{
					_connectionInfo = lornetroTCPConnectionInfo.CreateDefault();
					cmbConnectionUpdate(_connectionInfo.GetUniqID());
				}
				
				if(selTag == nmModelTypeGuides.standartModel)
				{
					ModelDescription = "";
					ModelName = nmMUI.nmMUISupport.nmProjSettingsAutoDefaultModelName;
					cmbModelExeRunType.Enabled = true;
					ModelRunKeys = "";
					dfModelRunKeys.Enabled = true;
					ModelLocalPath = "";
					cbModelSubType.Visible = false;
				}
				else if(selTag == nmModelTypeGuides.bashModel)
				{
					ShowRemoteFolderSSHGui(true);
					// The result is not checked here, so the bash name and description are set
					// even when no SSH connection exists and the dialog result has been set to
					// Retry.
					UpdateToSSHConnetion();
					ModelDescription = nmMUI.nmMUISupport.cs_sBashDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewBashModelCaption;
				}
				else if(selTag == nmModelTypeGuides.solidworksModel)
				{
					// The sub-type combo is filled for SolidWorks and its first entry selected.
					// The handler is then called directly, so the sub-type defaults apply even if
					// the index did not change.
					if(ShowModelTypeSelectUI)
						cbModelSubType.Visible = true;
					InitModelSubType(selTag);
					cbModelSubType.SelectedIndex = 0;
					cbModelSubType_SelectedIndexChanged(null, null);
				}
				else if(selTag == nmModelTypeGuides.ANSYSModelW32)
				{
					cbModelSubType.Visible = false;
					ModelDescription = nmMUI.nmMUISupport.cs_sANSYS32Desc;
					ModelName = nmMUI.nmMUISupport.csModelNewANSYSCaptionW32;
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					ModelRunKeys = "";
					cmbModelExeRunType.Enabled = false;
					dfModelRunKeys.Enabled = false;
					dfModelLocalPath.Enabled = true;
					// The stored path is requested only over a TCP/IP connection. In every
					// RecordRequest branch, a null or error answer leaves ModelLocalPath
					// unchanged.
					if(_connectionInfo.ConnectionMode == IosoConnectionModes.TCPIP)
					{
						PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.ANSYSModelW32, ModelIP);
						if(p != null && p.IsErrorPacket == false)
						{
							ModelLocalPath = p.FilePath;
						}
					}
				}
				else if(selTag == nmModelTypeGuides.ANSYSModelL64)
				{
					// The SSH connection must be in place before SetupDefaultSSHAnsysSettings,
					// which casts _connectionInfo to the SSH command type to build the script
					// pipeline; without one the rest is skipped.
					if(!UpdateToSSHConnetion())
						return;
					cbModelSubType.Visible = false;
					ModelDescription = nmMUI.nmMUISupport.cs_sANSYS64Desc;
					ModelName = nmMUI.nmMUISupport.csModelNewANSYSCaptionL64;
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					ModelRunKeys = "";
					cmbModelExeRunType.Enabled = false;
					dfModelLocalPath.Enabled = false;
					dfModelRunKeys.Enabled = false;
					ModelLocalPath = _sANSYSModelExeFileName;
					
					ShowRemoteFolderSSHGui(false);
					SetupDefaultSSHAnsysSettings();
				}
				else if(selTag == nmModelTypeGuides.mcrsftExcelModel)
				{
					// Excel keeps the run-type combo enabled even though the outer run type is
					// preset, so the user can still change it.
					ModelDescription = _sMEDesc;
					ModelName = cs_sMEDefaultModelName;
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					
					cmbModelExeRunType.Enabled = true;
					
					dfModelRunKeys.Enabled = false;
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.mcrsftExcelModel, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
					cbModelSubType.Visible = false;
				}
				else if(selTag == nmModelTypeGuides.flowVisionModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sFVDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewFlowVisionCaption;
					ModelRunKeys = "";
					// FlowVision uses a fixed executable name and hides the path field and its
					// browse button, so the user cannot edit it.
					ModelLocalPath = "LORNETROAdapter.exe";
					pbLocalPath.Visible = dfModelLocalPath.Visible = false;
					cbModelSubType.Visible = false;
				}
				else if(selTag == nmModelTypeGuides.Flow3DModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sF3DDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewFlow3DCaption;
					ModelRunKeys = "";
					cmbModelExeRunType.Enabled = false;
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					
					rbShowGUI.Checked = true;
					
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.Flow3DModel, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
				}
				else if(selTag == nmModelTypeGuides.creo2Model)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sCreoDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewCreoCaption;
					ModelRunKeys = "";
					cmbModelExeRunType.Enabled = false;
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					
					rbShowGUI.Checked = true;
					
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.creo2Model, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
				}
				else if(selTag == nmModelTypeGuides.SiemensNXModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sNXDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewNXCaption;
					// NX, KOMPAS-3D and MATLAB all preset "/rfc" as run keys and lock the keys
					// field, so that value is used unchanged.
					ModelRunKeys = "/rfc";
					cmbModelExeRunType.Enabled = true;
					
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeInner;
					
					rbShowGUI.Checked = true;
					
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.SiemensNXModel, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
				}
				else if (selTag == nmModelTypeGuides.KOMPAS3DModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sKOMPASDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewKOMPASCaption;
					ModelRunKeys = "/rfc";

					cmbModelExeRunType.Enabled = true;
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeInner;

					rbShowGUI.Checked = true;

					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.KOMPAS3DModel, ModelIP);
					if (p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
				}
				else if(selTag == nmModelTypeGuides.ConnectionAPIModel || nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(selTag))
				{
					// Library CAPI types take their caption and description from the library; the
					// plain connection-API type uses the localized strings.
					if(nmProjInfo.iosoCAPIModelLibrary.IsCAPIModel(selTag))
					{
						ModelDescription = nmProjInfo.iosoCAPIModelLibrary.GetDescription(selTag);
						ModelName = nmProjInfo.iosoCAPIModelLibrary.GetCaption(selTag);
					}
					else
					{
						ModelDescription = nmMUI.nmMUISupport.cs_sConnectionAPIDesc;
						ModelName = nmMUI.nmMUISupport.csModelNewConnectionAPICaption;
					}

					ModelRunKeys = "";
					
					cmbModelExeRunType.Enabled = false;
					dfModelRunKeys.Enabled = false;
					dfModelLocalPath.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeOuter;

					rbShowGUI.Checked = false;

					// The path is locked and set to fixed text, because this type has no
					// executable path to browse for.
					ModelLocalPath = "Integration file";
				}
				else if(selTag == nmModelTypeGuides.MathcadModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sMathcadDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewMathcadCaption;
					ModelRunKeys = "";
					cmbModelExeRunType.Enabled = false;
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeInner;
					
					rbShowGUI.Checked = true;
					
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.MathcadModel, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
				}
				else if(selTag == nmModelTypeGuides.MATLABModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sMATLABDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewMATLABCaption;
					ModelRunKeys = "/rfc";
					cmbModelExeRunType.Enabled = true;
					
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeInner;
					
					rbShowGUI.Checked = true;
					
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.MATLABModel, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
				}
				else if(selTag == nmModelTypeGuides.IronPYTHONModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sIronPythonDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewIronPythonCaption;
					cbModelSubType.Visible = false;
					// IronPython sets fixed text as the path and hides the show-GUI option. The
					// run keys and run type stay at whatever an earlier selection left.
					ModelLocalPath = "Source code";
					rbShowGUI.Visible = false;
				}
				else if(selTag == nmModelTypeGuides.PYTHONModel)
				{
					ModelDescription = nmMUI.nmMUISupport.cs_sPythonDesc;
					ModelName = nmMUI.nmMUISupport.csModelNewPythonCaption;
					ModelRunKeys = "";

					cmbModelExeRunType.Enabled = false;
					dfModelRunKeys.Enabled = false;
					cbModelSubType.Visible = false;
					ModelExeRunType = nmFileExeRunType.ExeOuter;
					
					rbShowGUI.Checked = false;
					lblLocalPath.Visible = false;
					
					PathRecordAnswerPacket p = RecordRequest(nmModelTypeGuides.PYTHONModel, ModelIP);
					if(p != null && p.IsErrorPacket == false)
					{
						ModelLocalPath = p.FilePath;
					}
					// The path field stays editable for Python even though its label is hidden.
					dfModelLocalPath.Enabled = true;
				}
				else if (selTag == nmModelTypeGuides.Loop)
				{
					// A disabled-colour Loop item marks a project that already has a loop. The
					// properties panel is disabled, and returning here still runs the finally
					// block.
					if (lvi.ForeColor == ListViewItemColorDisabled)
					{
						ModelName = "";
						ModelDescription = "Цикл в проекте уже задан.\r\nДопускается только один цикл в проекте.";
						pnlModelProterties.Enabled = false;
						return;
					}
					else
					{
						ModelName = nmMUI.nmMUISupport.csModelNewLoopCaption;
						ModelDescription = nmMUI.nmMUISupport.csModelNewLoopDesc;
						// A loop cannot use an approximation model, so both controls are cleared
						// and locked.
						chbxApproximationModelMode.Checked = chbxApproximationModelMode.Enabled = rbUseApproximationModel.Checked = rbUseApproximationModel.Enabled = false;
					}
				}
			}
			catch(Exception e) {
				throw e;
			}
			finally{
				// EnableControls runs after every path through the method, including early returns
				// and exceptions.
				EnableControls();
				_lvModelTypes_SelectedIndexChangedInternal = false;
			}
		}
		
		/// <summary>
		/// The list also raises this event while a selection is being cleared, when nothing is
		/// selected; that case is ignored. Otherwise only the first selected item is used.
		/// </summary>
		private void lvModelTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(lvModelTypes.SelectedItems.Count <= 0)
				return;
			lvModelTypes_SelectedIndexChangedInternal(lvModelTypes.SelectedItems[0]);
		}
		
		public bool NonSTDModelPResent {
			set
			{
				_bNonSTDModelPResent = value;
				_bNonSTDModelPResent = false;//ignore at current Stage
			}
		}
		
		private void SetSubTypeForPropertyDlgMode()
		{
			// The method returns at once unless the sub-type combo is visible and has a selected
			// item, and no run of it is already under way.
			if(-1 == cbModelSubType.SelectedIndex)
				return;
			
			if(!cbModelSubType.Visible)
				return;
			if(cbModelSubType.SelectedItem == null)
				return;
			if(_bcbModelSubType_SelectedIndexChanged)
				return;
			
			_bcbModelSubType_SelectedIndexChanged = true;
			
			_bcbModelSubType_SelectedIndexChanged = false;
		}
	}
}
