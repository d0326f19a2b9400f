/*
 * Drives the dialog that creates or edits a model entry: EnableControls recomputes which fields
 * are editable and whether OK is allowed, based on ReadOnly, the extension of the local path and
 * the selected model type. Most text and check handlers simply call it again. Browsing for the
 * model executable opens a local file dialog when the IP names the local machine, and a remote
 * file browser otherwise; picking an .amdl file rewrites the fields for the approximation runner.
 * The public properties read and write control values directly, so the controls hold the dialog's
 * state. pbOk_Click validates the port and finalizes the path before closing with OK, and
 * dlgModelNew_Closing can still cancel that close.
 */
using System;
using System.Windows.Forms;
using System.IO;
using nmWinControls;
using nmMUI;
using nmNetworkTools;
using nmShared;
using nmShared2;
using nmProjInfo;
using nmSharedConst;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgModelNew.
	/// </summary>
	public partial class dlgModelNew : nmForm
	{
		/// <summary>
		/// Recomputes read-only and enabled state from current control values, so it can be called
		/// after any change. An .mxml or .acfg path locks the dialog much like ReadOnly does,
		/// except that pbLocalPath stays enabled so another file can be picked.
		/// </summary>
		protected void EnableControls()
		{
			// The extension is compared ignoring case, so "a.MXML" counts. Empty text gives an
			// empty extension, which leaves both flags false.
			bool imTypeIsMXML = String.Compare(Path.GetExtension(dfModelLocalPath.Text), ".mxml", true) == 0;
			bool imTypeIsACFGApprox = String.Compare(Path.GetExtension(dfModelLocalPath.Text), ".acfg", true) == 0;
			cmbModelExeRunTypeEnabledReset();
			dfModelName.ReadOnly = dfModelRunKeys.ReadOnly = dfModelDesc.ReadOnly = dfModelLocalPath.ReadOnly = ReadOnly || imTypeIsMXML || imTypeIsACFGApprox;
			rbCopyAllFiles.Enabled = rbShowGUI.Enabled = rbTimeCalcTopLimit.Enabled = !ReadOnly && !imTypeIsMXML && !imTypeIsACFGApprox;
			pbLocalPath.Enabled = !ReadOnly;
			pbBrowseFromNet.Enabled = pbLoadProfile.Enabled = pbLocalReset.Enabled = pbSaveProfile.Enabled = !ReadOnly && !imTypeIsMXML && !imTypeIsACFGApprox;
			// OK needs ReadOnly off and then one of two things. Either the path is a locked
			// .mxml/.acfg path, or the name is non-empty and the type rule passes. For Loop the
			// rule always passes. For bashModel and ANSYSModelL64 it needs the warning label
			// hidden. Any other type needs a local path (plus an approximation path if that option
			// is on), or else no local path with the approximation option on and its path set.
			// Example: name "M", standard type, empty local path, approximation on with path
			// "a.amdl": OK is enabled.
			helpProvider.SwitchEnabledWithHelp(pbOk, !ReadOnly && (imTypeIsMXML || imTypeIsACFGApprox || dfModelName.TextLength > 0 && 
				(ModelType == nmModelTypeGuides.Loop || 
					((ModelType == nmModelTypeGuides.bashModel || ModelType == nmModelTypeGuides.ANSYSModelL64) ? !lblWarningMessage.Visible :
						(!String.IsNullOrWhiteSpace(ModelLocalPath) && (!UseApproximationModel || !String.IsNullOrWhiteSpace(ApproximationModelPath))) || 
						(String.IsNullOrWhiteSpace(ModelLocalPath) && UseApproximationModel && !String.IsNullOrWhiteSpace(ApproximationModelPath))
					)
				)));
			pnlAdditional.Enabled = cmbConnection.Enabled = !ReadOnly && !imTypeIsMXML && !imTypeIsACFGApprox;
			// The connection group is hidden only for the Loop and IronPYTHONModel types.
			gbxConnection.Visible = ModelType != nmModelTypeGuides.Loop && ModelType != nmModelTypeGuides.IronPYTHONModel;
		}
		#region Конструктор
		/// <summary>
		/// An existing key keeps its send2Model flag, and only its value is replaced. A new key is
		/// added with send2Model false.
		/// </summary>
		new public void SetCustomProperty(string prop_id, string prop_value) // обновление или добавление нового пользовательского свойства
		{
			if (_CustomProperties.ContainsKey(prop_id))
			{
				_CustomProperties[prop_id].value = prop_value;
			}
			else
			{
				nmModelInfo.CustomProperty newcp = new nmModelInfo.CustomProperty() { send2Model = false, value = prop_value };
				_CustomProperties.Add(prop_id, newcp);
			}
		}
		#region Эвенты
		/// <summary>
		/// The port must parse as a ushort (0 to 65535). Input such as "70000", "-1" or an empty
		/// string throws, the text is selected, and the dialog stays open.
		/// </summary>
		private void pbOk_Click(object sender, EventArgs e)
		{
			try
			{
				ushort.Parse(dfModelPort.Text);
			}
			catch
			{
				dfModelPort.Focus();
				dfModelPort.SelectionStart = 0;
				dfModelPort.SelectionLength = dfModelPort.TextLength;
				return;
			}

			// Matches the last branch of the OK rule in EnableControls. When only an approximation
			// path was given, it becomes the model path, so callers read a non-empty
			// ModelLocalPath.
			if (String.IsNullOrWhiteSpace(ModelLocalPath) && UseApproximationModel && !String.IsNullOrWhiteSpace(ApproximationModelPath))
			{
				ModelLocalPath = ApproximationModelPath;
			}
			// Only when type selection is hidden and the type is ANSYSModelL64: the work-path
			// custom property is compared with _oldLocalPath, ignoring case, and any difference
			// raises the update flag for the caller.
			if (!_ShowModelTypeSelectUI && ModelType == nmModelTypeGuides.ANSYSModelL64 && !string.Equals(_oldLocalPath.ToLower(), _CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value.ToLower()))
			{
				_UpdateFilePathByLocalFolderNeed = true;
			}
			// Setting DialogResult closes the modal form, which raises dlgModelNew_Closing; that
			// handler may still cancel the close.
			DialogResult = DialogResult.OK;
		}
		private void pbCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		private void dfModelName_TextChanged(object sender, EventArgs e)
		{
			EnableControls();
		}
		private void dfModelLocalPath_TextChanged(object sender, EventArgs e)
		{
			// Reverting the text below raises TextChanged again. This flag makes that nested call
			// return at once instead of repeating the conflict check.
			if (_dfModelLocalPath_TextChanged_called) return;
			_dfModelLocalPath_TextChanged_called = true;
			try
			{
				// A Cancel result from the conflict check undoes the edit by restoring the last
				// accepted path.
				if (CheckAndresolvePathConflict(ModelIP) == DialogResult.Cancel)
				{
					nmProjInfoCls.AddToLogAssertIf($"dfModelLocalPath_TextChanged. Ничего не изменяли, и уже влетели в сравнение с параллельными процессами? Это как?", true);
					dfModelLocalPath.Text = _dfModelLocalPathOld;
					return;
				}
				EnableControls();

				// _dfModelLocalPathOld only changes after a check that was not cancelled, so it
				// always holds the last accepted path.
				_dfModelLocalPathOld = dfModelLocalPath.Text;
			}
			catch (Exception ex)
			{
				nmProjInfoCls.AddToLog($"dlgModelNew.dfModelLocalPath_TextChanged.", ex, true);
			}
			finally
			{
				// Cleared in finally, so an exception cannot leave every later edit ignored.
				_dfModelLocalPath_TextChanged_called = false;
			}
		}
		private void dfModelIP_TextChanged(object sender, EventArgs e)
		{
			EnableControls();
		}
		private void dfModelPort_TextChanged(object sender, EventArgs e)
		{
			EnableControls();
		}
		private void pbLocalPath_Click(object sender, EventArgs e)
		{
			// Guard against re-entry while a browse dialog is open. Network polling and any open
			// TCP connection are stopped before browsing begins.
			if (_bpbLocalPath_Click) return;
			try
			{
				_bpbLocalPath_Click = true;

				timerNetworkDataGet.Enabled = false;
				if (_tcpAsyncRequest.IsConnected())
				{
					_tcpAsyncRequest.StopRequestsAndClearAllData();
					_tcpAsyncRequest.CloseConnections();
				}

				if (lornetroConnectionInfoHelper.IsLocalConnection(dfModelIP.Text))
				{
					using (OpenFileDialog fdlg = new OpenFileDialog())
					{
						fdlg.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
						fdlg.CheckPathExists = true;
						fdlg.CheckFileExists = true;
						fdlg.RestoreDirectory = false;

						// Each type branch follows the same rule. If the current path exists, the
						// dialog opens in its folder with its file name; otherwise the type's
						// default executable name is suggested. The tests are separate ifs, and
						// each one re-reads ModelType from the list view.
						if (nmModelTypeGuides.solidworksModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2010Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2012Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2013Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2014Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2015Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2016Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2017Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2018Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2019Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.solidworks2023Model == ModelType || nmModelTypeGuides.solidworks2025Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sSWModelExeFileName;
							}
						}
						if (nmModelTypeGuides.mcrsftExcelModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sMEModelExeFileName;
							}
						}
						if (nmModelTypeGuides.ANSYSModelW32 == ModelType || nmModelTypeGuides.ANSYSModelW64 == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sANSYSModelExeFileName;
							}
						}
						if (nmModelTypeGuides.Flow3DModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sF3DModelExeFileName;
							}
						}
						if (nmModelTypeGuides.creo2Model == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sCreoModelExeFileName;
							}
						}
						if (nmModelTypeGuides.SiemensNXModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sNXModelExeFileName;
							}
						}
						if (nmModelTypeGuides.KOMPAS3DModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sCMPSModelExeFileName;
							}
						}
						if (nmModelTypeGuides.MathcadModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sMathcadModelExeFileName;
							}
						}
						if (nmModelTypeGuides.MATLABModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
							else
							{
								fdlg.FileName = _sMATLABModelExeFileName;
							}
						}
						// These two types get no default file name; an existing path is
						// preselected only.
						if (nmModelTypeGuides.standartModel == ModelType || nmModelTypeGuides.flowVisionModel == ModelType)
						{
							if (File.Exists(ModelLocalPath))
							{
								fdlg.InitialDirectory = Path.GetDirectoryName(ModelLocalPath);
								fdlg.FileName = Path.GetFileName(ModelLocalPath);
							}
						}
						// The filter depends on whether the type list is visible, so a new model
						// and a change of model offer different filters.
						fdlg.Filter = lvModelTypes.Visible ? nmMUISupport.cs_nmProjSettings_ProjModelExeFileFilter_NewModel : nmMUISupport.cs_nmProjSettings_ProjModelExeFileFilter_ChangeModel;
						fdlg.FilterIndex = 0;
						try
						{
							if (fdlg.ShowDialog(this) != DialogResult.OK)
							{
								return;
							}
							// Assigning Text raises dfModelLocalPath_TextChanged, which runs the
							// conflict check and EnableControls before the code below.
							dfModelLocalPath.Text = fdlg.FileName;

							var scheme = Path.GetExtension(dfModelLocalPath.Text);

							// An .amdl pick becomes the approximation model. The local path is
							// replaced by the approximator executable, and the name is taken from
							// the file. Example: "D:\x\pump.amdl" gives the name "pump", and the
							// approximation field gets "D:\x\pump.amdl".
							if (String.Compare(scheme, ".amdl", true) == 0)
							{
								iosoApproximationModelClient Client = new iosoApproximationModelClient();

								dfApproximationModel.Text = Client.ModelPath = dfModelLocalPath.Text;
								dfModelLocalPath.Text = iosoApproximationModelClient.ApproximatorExeFile;
								dfModelRunKeys.Text = Client.RunKeys;
								ModelExeRunType = nmFileExeRunType.nmctNeedUserLogon;
								dfModelName.Text = Path.GetFileNameWithoutExtension(Client.ModelPath);
								dfModelDesc.Text = "Approximation model";

								rbUseApproximationModel.Checked = true;
								// The handler is called directly because setting Checked to a
								// value it already has raises no CheckedChanged event.
								rbUseApproximationModel_CheckedChanged(null, null);
							}

							EnableControls();
						}
						catch (Exception ex)
						{
							// Any failure in the dialog or in the .amdl setup is shown as a
							// warning. The path text may already have changed by then.
							nmMessageBox.Show(this, nmMUISupport.cs_LocalPathError_Msg + ex.Message,
								nmMUISupport.cs_LocalPathError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						}
					} //OpenFileDialog
				} //локальная комьютерная сеть
				else
				{
					// A non-null Singleton means a remote browser is already open, so a second one
					// is not created.
					if (nmNetFileBrowser.Singleton != null)
					{
						return;
					}
					using (nmNetFileBrowser fbrowser = new nmNetFileBrowser())
					{
						fbrowser.Connection = _connectionInfo;
						fbrowser.RemoteFullFileName = dfModelLocalPath.Text;
						// Standard and flowVision types clear the filter. The listed types filter
						// on their default executable name. Any other type keeps the browser's own
						// filter.
						if (nmModelTypeGuides.standartModel == ModelType || nmModelTypeGuides.flowVisionModel == ModelType )
						{
							fbrowser.FileFilter = "";
						}
						if(nmModelTypeGuides.solidworksModel == ModelType 
							|| nmModelTypeGuides.solidworks2010Model == ModelType
							|| nmModelTypeGuides.solidworks2012Model == ModelType 
							|| nmModelTypeGuides.solidworks2013Model == ModelType
							|| nmModelTypeGuides.solidworks2014Model == ModelType
							|| nmModelTypeGuides.solidworks2015Model == ModelType
							|| nmModelTypeGuides.solidworks2016Model == ModelType
							|| nmModelTypeGuides.solidworks2017Model == ModelType 
							|| nmModelTypeGuides.solidworks2018Model == ModelType 
							|| nmModelTypeGuides.solidworks2019Model == ModelType 
							|| nmModelTypeGuides.solidworks2023Model == ModelType 
							|| nmModelTypeGuides.solidworks2025Model == ModelType)
						{
							fbrowser.FileFilter = _sSWModelExeFileName;
						}
						if(nmModelTypeGuides.ANSYSModelW32 == ModelType 
							|| nmModelTypeGuides.ANSYSModelW64 == ModelType)
						{
							fbrowser.FileFilter = _sANSYSModelExeFileName;
						}
						if(nmModelTypeGuides.mcrsftExcelModel == ModelType)
						{
							fbrowser.FileFilter = _sMEModelExeFileName;
						}
						if(nmModelTypeGuides.Flow3DModel == ModelType)
						{
							fbrowser.FileFilter = _sF3DModelExeFileName;
						}
						if(nmModelTypeGuides.creo2Model == ModelType)
						{
							fbrowser.FileFilter = _sCreoModelExeFileName;
						}
						if(nmModelTypeGuides.SiemensNXModel == ModelType)
						{
							fbrowser.FileFilter = _sNXModelExeFileName;
						}
						if(nmModelTypeGuides.KOMPAS3DModel == ModelType)
						{
							fbrowser.FileFilter = _sCMPSModelExeFileName;
						}
						if(nmModelTypeGuides.MathcadModel == ModelType)
						{
							fbrowser.FileFilter = _sMathcadModelExeFileName;
						}
						if(nmModelTypeGuides.MATLABModel == ModelType)
						{
							fbrowser.FileFilter = _sMATLABModelExeFileName;
						}
						if(DialogResult.OK != fbrowser.ShowDialog(this))
						{
							return;
						}
						// The remote path is written back only when the browser returns OK.
						dfModelLocalPath.Text = fbrowser.RemoteFullFileName;
					}
				}
			}
			finally
			{
				// Runs on every exit, including the early returns, so the button works again
				// afterwards.
				_bpbLocalPath_Click = false;
			}
		}
		//чтобы не дублировать код
		private static void SetDlgPath(OpenFileDialog dlg, string path, string defaultFileName) 
		{
			// Same rule as the per-type branches above: an existing file gives its folder and
			// name; otherwise only the default name is set.
			if (File.Exists(path))
			{
				dlg.InitialDirectory = Path.GetDirectoryName(path);
				dlg.FileName = Path.GetFileName(path);
			}
			else
			{
				dlg.FileName = defaultFileName;
			}
		}

		/// <summary>
		/// Write-only; it stores the value in iGuiRecivePort for use elsewhere in the class.
		/// </summary>
		public int GuiRecivePort
		{
			set
			{
				iGuiRecivePort = value;
			}
		}

		private void chbLocal_CheckedChanged(object sender, EventArgs e)
		{
			EnableControls();
		}
		private void pbLocalReset_Click(object sender, EventArgs e)
		{
			// After confirmation, the IP is reset to the local machine and the port to the value
			// given through DefaultModelPortVal.
			DialogResult dr = nmMessageBox.Show(this, nmMUISupport.dlgModelNewText,
				nmMUISupport.dlgModelNewCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
			if (DialogResult.Cancel == dr)
				return;
			ModelIP = nmLocalServerNetMachineInfo.csLocalMachineIP;
			dfModelPort.Text = _defModelPortVal.ToString();
		}
		private void TimeLimitEnable(bool bEnabled)
		{
			// All four time spinners follow one rule: they are enabled only when the dialog is not
			// ReadOnly and the limit is on.
			helpProvider.SwitchEnabledWithHelp(nudDay, !ReadOnly && bEnabled);
			helpProvider.SwitchEnabledWithHelp(nudHour, !ReadOnly && bEnabled);
			helpProvider.SwitchEnabledWithHelp(nudMin, !ReadOnly && bEnabled);
			helpProvider.SwitchEnabledWithHelp(nudSec, !ReadOnly && bEnabled);
		}
		private void cbTimeCalcTopLimit_CheckedChanged(object sender, EventArgs e)
		{
			TimeLimitEnable(rbTimeCalcTopLimit.Checked);
		}
		private void pbBrowseFromNet_Click(object sender, EventArgs e)
		{
			dlgAgentLocator al = new dlgAgentLocator();
			// Yes takes the host parsed from SIpValue. OK takes SHostName. Both take the port from
			// SIpValue. Any other result except Cancel changes nothing but still reruns
			// EnableControls.
			DialogResult dr = al.ShowDialog(this);
			if (DialogResult.Cancel == dr)
				return;
			if (DialogResult.Yes == dr)
			{
				ModelIP = nmAgentLocator.GetHost(al.SIpValue);
				dfModelPort.Text = nmAgentLocator.GetPort(al.SIpValue);
			}
			if (DialogResult.OK == dr)
			{
				ModelIP = al.SHostName;
				dfModelPort.Text = nmAgentLocator.GetPort(al.SIpValue);
			}
			EnableControls();
		}
		private void dlgModelNew_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only a close with OK is checked. A path that contains '/' triggers a warning, the
			// slashes are turned into backslashes ("C:/m/a.exe" becomes "C:\m\a.exe"), and the
			// close is cancelled so the corrected path is shown.
			if (DialogResult != DialogResult.OK)
				return;
			if (dfModelLocalPath.Text.IndexOf('/') < 0)
				return;
			nmMessageBox.Show(this, nmMUISupport.dlgFileNewIncorrectPathCaption, nmMUISupport.dlgFileNewIncorrectPathText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			dfModelLocalPath.Text = dfModelLocalPath.Text.Replace('/', '\\');
			e.Cancel = true;
		}
		#endregion
		#region nmModelOptions Реализация
		public UInt32 ModelID
		{
			get { return _modelID; }
			set { _modelID = value; }
		}
		public string ModelName
		{
			get { return dfModelName.Text; }
			set { dfModelName.Text = value; }
		}
		public string ModelDescription
		{
			get { return dfModelDesc.Text; }
			set { dfModelDesc.Text = value; }
		}
		public string ModelIP 
		{
			get { return dfModelIP.Text; }
			set 
			{
				// The text is written only when it differs, so an equal value raises no
				// TextChanged event and no EnableControls call.
				if (dfModelIP.Text != value)
				{
					dfModelIP.Text = value;
				}
			}
		}
		private void dlgModelNew_VisibleChanged(object sender, EventArgs e)
		{
			// Runs on each show, so these two controls are hidden again every time the dialog
			// becomes visible.
			if (Visible)
			{
				rbCopyAllFiles.Visible = false;
				picBoxFixConnectionHint.Visible = false;
			}
		}
		public int DefaultModelPortVal
		{
			set { _defModelPortVal = value; }
		}
		public int ModelPort
		{
			// Parses the text in the numeric base held by indx_Excel. Convert.ToInt32 accepts only
			// bases 2, 8, 10 and 16 and throws on text it cannot parse.
			get { return System.Convert.ToInt32(dfModelPort.Text, indx_Excel); }
			set { dfModelPort.Text = value.ToString(); }
		}
		public string ModelLocalPath
		{
			get 
			{ 
				// Removes every double quote and trims, so " \"C:\a b\m.exe\" " reads as C:\a
				// b\m.exe. The setter stores the text unchanged.
				return dfModelLocalPath.Text.Replace("\"", "").Trim(); 
			}
			set { dfModelLocalPath.Text = value; }
		}
		public string ModelRunKeys
		{
			get { return dfModelRunKeys.Text; }
			set { dfModelRunKeys.Text = value;}
		}
		public nmFileExeRunType ModelExeRunType
		{
			get 
			{ 
				// The combo index is cast straight to the enum, so the item order must match the
				// enum order. With nothing selected, the index is -1.
				return (nmFileExeRunType)cmbModelExeRunType.SelectedIndex; 
			}
			set 
			{
				// WinForms throws ArgumentOutOfRangeException when the value is outside the
				// combo's item range.
				cmbModelExeRunType.SelectedIndex = (int)value; 
			}
		}
		public bool ModelShowGUI
		{
			get { return rbShowGUI.Checked; }
			set { rbShowGUI.Checked = value; }
		}
		private void pbAdditional_Click(object sender, EventArgs e)
		{
			// The second argument is true for every type except standartModel.
			using (dlgModelAdditional dlgAdd = new dlgModelAdditional(ReadOnly, ModelType != nmModelTypeGuides.standartModel))
			{
				dlgAdd.ModelExeRunType = ModelExeRunType;
				dlgAdd.Completion = _Completion;
				dlgAdd.DividerType = _dividerType;

				if (DialogResult.OK == dlgAdd.ShowDialog(this))
				{
					// Completion and divider type are taken only when the sub-dialog returns OK.
					// The divider is forced to Modular for any non-standard type.
					_Completion = dlgAdd.Completion;
					_dividerType = ModelType != nmModelTypeGuides.standartModel ? nmModelDividerType.Modular : dlgAdd.DividerType;
				}
			} //dlgAdd
		}
		public bool TimeCalcTopLimit
		{
			set 
			{ 
				rbTimeCalcTopLimit.Checked = value;
				// Keeps the time spinners' enabled state in step with the new checkbox value.
				TimeLimitEnable(rbTimeCalcTopLimit.Checked);
			}
			get { return rbTimeCalcTopLimit.Checked;}
		}
		public int TimeCalcTopLimitValueDays
		{
			set { nudDay.Value = value; }
			get { return 0; }
		}
		public int TimeCalcTopLimitValueHours
		{
			set { nudHour.Value = value; }
			get { return (int)nudHour.Value; }
		}
		public int TimeCalcTopLimitValueMinutes
		{
			set { nudMin.Value = value; }
			get { return (int)nudMin.Value; }
		}
		public int TimeCalcTopLimitValueSec
		{
			set { nudSec.Value = value; }
			get { return (int)nudSec.Value; }
		}
		public Guid ModelType
		{
			get
			{
				ListViewItem item = null;
				// While the list is hidden, items are scanned for their Selected flag; while it is
				// visible, the first selected item is used.
				if (lvModelTypes.Visible == false)
				{
					foreach (ListViewItem itm in lvModelTypes.Items)
					{
						if (itm.Selected)
						{
							item = itm;
							break;
						}
					}
				}
				else
				{
					if (lvModelTypes.SelectedItems.Count > 0)
						item = lvModelTypes.SelectedItems[0];
				}
				// No selection falls back to standartModel.
				if (item == null)
				{
					return nmModelTypeGuides.standartModel;
				}
				// The shared list entry resolves to the GUID of the subtype chosen in the combo,
				// or to the base GUID when no subtype is chosen.
				if ((Guid)item.Tag == nmModelTypeGuides.solidworksModel)
				{
					if (cbModelSubType.SelectedItem == null)
					{
						// SW модель
						return nmModelTypeGuides.solidworksModel;
					}
					else
					{
						return ((nmModelType)cbModelSubType.SelectedItem).ModelTypeGuid;
					}
				}
				return (Guid)item.Tag;
			}
			set
			{
				// Ignored while the subtype combo's change handler is running, so that handler's
				// own updates do not feed back into this setter.
				if (_bcbModelSubType_SelectedIndexChanged) return;
				pnlAdditional.Visible = value != nmModelTypeGuides.Loop;
				pnlPythonHelp.Visible = value == nmModelTypeGuides.IronPYTHONModel;
				pbAdditional.Visible = !pnlPythonHelp.Visible;
				// The year-suffixed variants share one list entry, so they map to its base GUID.
				// On the next line ANSYSModelW64 maps to W32, and L32/L64 map to L64; any other
				// value keeps the type found here.
				Guid type = (value == nmModelTypeGuides.solidworks2012Model || value == nmModelTypeGuides.solidworks2013Model || value == nmModelTypeGuides.solidworks2010Model || value == nmModelTypeGuides.solidworks2014Model || value == nmModelTypeGuides.solidworks2015Model || value == nmModelTypeGuides.solidworks2016Model || value == nmModelTypeGuides.solidworks2017Model || value == nmModelTypeGuides.solidworks2018Model || value == nmModelTypeGuides.solidworks2019Model || value == nmModelTypeGuides.solidworks2023Model || value == nmModelTypeGuides.solidworks2025Model) ? nmModelTypeGuides.solidworksModel : value;
				type = (value == nmModelTypeGuides.ANSYSModelW64) ? nmModelTypeGuides.ANSYSModelW32 : (value == nmModelTypeGuides.ANSYSModelL32 || value == nmModelTypeGuides.ANSYSModelL64) ? nmModelTypeGuides.ANSYSModelL64 : type;
				// Selects the first list item whose Tag matches. If none matches, the selection is
				// left as it was.
				for (int i = 0; i < lvModelTypes.Items.Count; i++)
				{
					if ((Guid)lvModelTypes.Items[i].Tag == type)
					{
						lvModelTypes.Items[i].Selected = true;
						break;
					}
				}
				// Versions from 2014 to 2025 map to fixed combo indexes 0 to 7, so the combo must
				// hold at least eight items in that order. The 2010, 2012 and 2013 variants select
				// only the list entry.
				if (value == nmModelTypeGuides.solidworks2014Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[0];
				if (value == nmModelTypeGuides.solidworks2015Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[1];
				if (value == nmModelTypeGuides.solidworks2016Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[2];
				if (value == nmModelTypeGuides.solidworks2017Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[3];
				if (value == nmModelTypeGuides.solidworks2018Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[4];
				if (value == nmModelTypeGuides.solidworks2019Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[5];
				if (value == nmModelTypeGuides.solidworks2023Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[6];
				if (value == nmModelTypeGuides.solidworks2025Model)
					cbModelSubType.SelectedItem = cbModelSubType.Items[7];
			}
		}
		public bool UseApproximationModel
		{
			set { rbUseApproximationModel.Checked = value; }
			get { return rbUseApproximationModel.Checked; }
		}
		public string ApproximationModelPath
		{
			set { dfApproximationModel.Text = value; }
			get { return dfApproximationModel.Text; }
		}
		#endregion
		#endregion
	}
}
