/*
 * Backs the connection, model-type and SSH-settings parts of a model dialog. Saved connections are
 * loaded and saved through lornetroConnectionInfoHelper, filtered into a combo box, and the chosen
 * one is copied into the model IP, port and connection after a local-path conflict check. A timer
 * polls two pending asynchronous TCP requests, using -1 to mean no pending request, and feeds each
 * answer into the model-manager combo or the model-type list. SSH work paths, the open path and
 * the SSH job XML move between text boxes and the shared _CustomProperties dictionary. Reentry
 * flags keep selection and browse handlers from nesting, and a small nmModelType class pairs a
 * name with a type GUID.
 */
namespace nmProjSettings
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	using nmMUI;
	using nmNetworkTools;
	using nmProjInfo;
	using nmShared;
	using nmSharedConst;
	using nmWinControls;
	using Renci.SshNet;

	public partial class dlgModelNew : nmWinControls.nmForm
	{
		private static readonly Color ListViewItemColorDisabled = SystemColors.GrayText;
		private static readonly Color ListViewItemColorEnabled  = SystemColors.WindowText;

		private static string csProjFileExtModel = nmMUISupport.cs_nmProjSettings_ProjModelExeFileExt;

		public static readonly string cs_sMEDefaultModelName = nmMUISupport.csModelNewExcelModelCaption;

		/// <summary>
		/// Refills the combo and then selects connectionInfoUID. With no current
		/// ModelConnectionInfo only TCP entries are offered; otherwise only entries of the current
		/// connection's mode, so this list never offers a switch between modes. BeginUpdate and
		/// EndUpdate hold repainting until the refill and selection are done.
		/// </summary>
		private void cmbConnectionUpdate(string connectionInfoUID)
		{
			this.cmbConnection.BeginUpdate();
			this.cmbConnection.Items.Clear();
			foreach (IConnectionInfo connection in lornetroConnectionInfoHelper.LoadList().Values)
			{
                if (this.ModelConnectionInfo == null)
                {
                    if (connection.ConnectionMode == IosoConnectionModes.TCP)
                        this.cmbConnection.Items.Add(connection);
                    continue;
                }
                if (this.ModelConnectionInfo.ConnectionMode == connection.ConnectionMode)
				    this.cmbConnection.Items.Add(connection);
			}
			this.cmbConnectionSelect(connectionInfoUID);
			this.cmbConnection.EndUpdate();
		}

		/// <summary>
		/// Marks the form as loaded, shows the approximation controls only when lornetroSettings
		/// allows it, and fills the connection combo with the current UID, or null when there is
		/// none. When the type-select UI is hidden and the type is ANSYSModelL64, it remembers the
		/// local work path in _oldLocalPath; the dictionary indexer throws KeyNotFoundException if
		/// that key is missing.
		/// </summary>
		private void dlgModelNew_Load(object sender, EventArgs e)
        {
            _bIsLoaded = true;
			chbxApproximationModelMode.Visible = false;
			dfApproximationModel.Visible = pbSelectApproximationModel.Visible = rbUseApproximationModel.Visible = lornetroSettings.ApproximationIsAvailable;
			cmbConnectionUpdate(this.ModelConnectionInfo == null ? null : this.ModelConnectionInfo.GetUniqID());
			if (!_ShowModelTypeSelectUI)
			{
				if (this.ModelType == nmModelTypeGuides.ANSYSModelL64)
				{
					_oldLocalPath = _CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
					this.ShowRemoteFolderSSHGui(false);
				}
			}

		}

		/// <summary>
		/// Runs only while the dialog is visible and ShowModelTypeSelectUI is false; otherwise it
		/// returns OK without asking. It walks each connection of every project model process whose
		/// RefID matches ModelID. Connections with the same IP that use a non-empty LocalPath
		/// different from ModelLocalPath each raise a Yes/No question. The last answer is returned,
		/// and OK is returned when nothing conflicts.
		/// </summary>
		private System.Windows.Forms.DialogResult CheckAndresolvePathConflict(string ip)
		{
			System.Windows.Forms.DialogResult  resUser = System.Windows.Forms.DialogResult.OK;
			if (!Visible)
				return resUser;
			if (ShowModelTypeSelectUI) // проверка конфликтов только для диалога создания новой модели 
				return resUser;

			foreach (var model_pair in nmProjInfoCls.ActiveProject.ModelsProcesses.List)
			{
				if (model_pair.Value.RefID == this.ModelID)
				{
					foreach (var elem in model_pair.Value.Connections)
					{
						var info = elem.Value;
						if (!lornetroConnectionInfoHelper.IpEquals(info.Connection.IP, ip, true))
							continue;
						if (!info.UseLocalPath)
							continue;
						if (string.IsNullOrEmpty(info.LocalPath)) continue;
						if (!this.ModelLocalPath.Equals(info.LocalPath))
						{
							resUser =  nmMessageBox.ShowQuestionYesNo(this, nmMUISupport.cs_LocalPathConflict_Msg, nmMUISupport.cs_LocalPathConflict_Caption);
							// Example: ModelLocalPath "C:\a" and another connection's "C:\b". Yes
							// clears the other connection's LocalPath, and No makes ModelLocalPath
							// "C:\b", so later connections holding "C:\b" no longer conflict.
							switch (resUser)
							{
								case System.Windows.Forms.DialogResult.Yes:
									info.LocalPath = null;
									break;
								case System.Windows.Forms.DialogResult.No:
									this.ModelLocalPath = info.LocalPath;
									break;
								default:
									break;
							}
						}
					}
				}
			}// проверка конфликтов 
			return resUser;
		}

		/// <summary>
		/// The flag stops reentry, because reverting SelectedItem below raises this event again;
		/// finally always clears it. IP and port start from the current model values and are
		/// replaced only for TCP or SSH entries. The conflict check runs before anything is
		/// committed, so a Cancel leaves the model fields untouched.
		/// </summary>
		private void cmbConnection_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_cmbConnection_SelectedIndexChanged_called) return;
			if (this.cmbConnection.SelectedIndex < 0) return;

			_cmbConnection_SelectedIndexChanged_called = true;
			try
			{
				string ip = this.ModelIP;
				int port = this.ModelPort;
				IConnectionInfo connection = (IConnectionInfo) this.cmbConnection.SelectedItem;

				if (connection.ConnectionMode == IosoConnectionModes.TCP)
				{
					ip = ((lornetroTCPConnectionInfo) connection).IP;
					port = ((lornetroTCPConnectionInfo) connection).Port;
				}
				else if (IosoConnectionModes.SSH == connection.ConnectionMode)
				{
					ip = ((lornetroSSHCommandConnectionInfo) connection).IP;
					port = ((lornetroSSHCommandConnectionInfo) connection).Port;
				}

				// здесь сначала проверяем конфликт на локальный каталог и запускаем диалог для его разрешения 
				if (this.CheckAndresolvePathConflict(ip) == System.Windows.Forms.DialogResult.Cancel)
				{
					var logString = "dlgModelNew.cmbConnection_SelectedIndexChanged. Ничего не изменяли, и уже влетели в сравнение с параллельными процессами? Это как?";
					nmProjInfoCls.AddToLogAssertIf(logString, true);
					// Restores the previous connection; the reentry flag keeps this assignment
					// from running the handler a second time.
					this.cmbConnection.SelectedItem = _connectionOld;
					return;
				}

				this.ModelIP   = ip;
				this.ModelPort = port;

				// The SSH folder group is shown only for SSH connections, and local connections
				// cannot be deleted. _connectionOld is stored last, so it is updated only after a
				// fully applied change.
				this.gbSSHmodeFolders.Visible = IosoConnectionModes.SSH == connection.ConnectionMode;
				ModelConnectionInfo = connection;

				bool local = lornetroConnectionInfoHelper.IsLocalConnection(this._LocalConnections, connection);
				this.pbDeleteConnection.Enabled = !local;
				this.ShowNotAllModelSettingWarning();
				_connectionOld = connection;

			}
			catch (Exception exception)
			{
				// Exceptions are logged and not rethrown, so a failed switch leaves the dialog
				// open with whatever fields had already been set.
				nmProjInfoCls.AddToLog("dlgModelNew.cmbConnection_SelectedIndexChanged.",exception,true);
			}
			finally
			{
				_cmbConnection_SelectedIndexChanged_called = false;
			}
		}

		/// <summary>
		/// On OK the new entry is added under its UID. Dictionary.Add throws ArgumentException if
		/// that UID already exists. The whole list is then saved, and the combo is refilled with
		/// the new entry selected.
		/// </summary>
		private void pbNewConnection_Click(object sender, EventArgs e)
		{
			Dictionary<string, IConnectionInfo> connections = lornetroConnectionInfoHelper.LoadList();

			var dialog = new dlgConnectionNew(this._LocalConnections, connections, true);
			if (DialogResult.OK != dialog.ShowDialog(this))
				return;

			IConnectionInfo cinfo = dialog.ConnectionInfo;
			connections.Add(dialog.ConnectionInfo.GetUniqID(), cinfo);
			lornetroConnectionInfoHelper.SaveList(connections.Values.ToList());
			this.cmbConnectionUpdate(dialog.ConnectionInfo.GetUniqID());
		}

		/// <summary>
		/// Owner-draw handler. It returns early for index -1, which is passed when the combo is
		/// empty. SSH color is the default, so any non-TCP mode draws in it, and TCP entries use
		/// the local or remote color.
		/// </summary>
		private void cmbConnection_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox cb = (ComboBox) sender;
			if (e.Index < 0 || e.Index >= cb.Items.Count)
				return;

			IConnectionInfo connection = (IConnectionInfo) cb.Items[e.Index];
			e.DrawBackground();
			Rectangle r = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height - 4);

			Color color = dlgConnectionNew.clrSSH;
			if (connection.ConnectionMode == IosoConnectionModes.TCP)
			{
				if (lornetroConnectionInfoHelper.IsLocalConnection(this._LocalConnections, connection))
					color = dlgConnectionNew.clrLocal;
				else
					color = dlgConnectionNew.clrRemote;
			}

			// Focused, selected or hot items are drawn in white instead of their mode color.
			bool selected = (e.State & DrawItemState.Focus) == DrawItemState.Focus
				|| (e.State & DrawItemState.Selected) == DrawItemState.Selected
				|| (e.State & DrawItemState.HotLight) == DrawItemState.HotLight;
			e.Graphics.DrawString(connection.ToString(), cb.Font, new SolidBrush(selected ? Color.White : color)
				, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height));
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Stops the timer and pending requests so no answers are applied while the connection is
		/// edited; polling is not restarted here. The dialog edits a copy, so Cancel leaves
		/// _connectionInfo unchanged.
		/// </summary>
		private void pbEditConnection_Click(object sender, EventArgs e)
		{
			// прерываем обновление только для этой иконки
			this.timerNetworkDataGet.Enabled = false;
			this._tcpAsyncRequest.StopRequestsAndClearAllData();
			if (this._tcpAsyncRequest.IsConnected())
				this._tcpAsyncRequest.CloseConnections();
			// закончили прерывание обновления 

			Dictionary<string, IConnectionInfo> connections = lornetroConnectionInfoHelper.LoadList();
			connections.Remove(_connectionInfo.GetUniqID());

			dlgConnectionNew dialog = new dlgConnectionNew(this._LocalConnections , connections, false);
			dialog.ConnectionInfo = _connectionInfo.CreateCopy();
			if (DialogResult.OK != dialog.ShowDialog(this) )
				return;

			IConnectionInfo cinfo = dialog.ConnectionInfo;
			// The dictionary key stays the old UID, which is harmless because only Values are
			// saved; selection then uses the edited entry's UID.
			connections[_connectionInfo.GetUniqID()] = cinfo;

			lornetroConnectionInfoHelper.SaveList(connections.Values.ToList());
			this.cmbConnectionUpdate(cinfo.GetUniqID());
		}

		/// <summary>
		/// Removes the current connection, saves, and selects the first remaining entry.
		/// ToList()[0] throws ArgumentOutOfRangeException if nothing remains.
		/// </summary>
		private void pbDeleteConnection_Click(object sender, EventArgs e)
		{
			Dictionary<string, IConnectionInfo> connections = lornetroConnectionInfoHelper.LoadList();
			connections.Remove(_connectionInfo.GetUniqID());
			lornetroConnectionInfoHelper.SaveList(connections.Values.ToList());
			this.cmbConnectionUpdate(connections.Values.ToList()[0].GetUniqID());
		}

		/// <summary>
		/// Rebuilds the model-manager combo from a list file named by a good answer packet; an
		/// error or missing packet gives an empty list. ModelManager falls back to the general
		/// manager when unset. If the server has a manager with the same name (case-insensitive),
		/// its definition replaces ModelManager, keeping the user's values only for properties it
		/// still defines.
		/// </summary>
		private void DoUpdateModelManagement(PathRecordAnswerPacket record)
		{
			this.InitModelManagementComboBox(false);

			iosoAgentModelManagerInfo defaultModelManager = iosoAgentModelManagerInfo.CreateGeneral();
			List<iosoAgentModelManagerInfo> modelList = null;

			if (record != null && !record.IsErrorPacket)                                           
				modelList = iosoAgentModelManagerInfo.LoadModelManagerList(record.FilePath);            
			if (modelList == null)
				modelList = new List<iosoAgentModelManagerInfo>();

			defaultModelManager = this.ModelManager == null ? defaultModelManager : this.ModelManager;
			if (this.ModelManager == null)
				this.ModelManager = defaultModelManager;

			foreach (iosoAgentModelManagerInfo model in modelList)
			{
				if (string.Compare(this.ModelManager.Name, model.Name, true) != 0)
					continue;

				StringBuilder missedProps = new StringBuilder();
				// Example: current properties {a=1, b=2} and server definition {a=0, c=5} merge to
				// {a=1, c=5}, and b is listed in the warning as lost.
				Dictionary<string, string> oldProps = nmDynamicObject.ParseAlgProperties(model.Properties);
				Dictionary<string, string> newOrUsedProps = nmDynamicObject.ParseAlgProperties(this.ModelManager.Properties);
				foreach (string prop in newOrUsedProps.Keys)
				{
					if (oldProps.ContainsKey(prop))
						oldProps[prop] = newOrUsedProps[prop];
					else
						missedProps.AppendLine("   " + prop);
				}
				model.Properties = nmDynamicObject.JoinAlgProperties(oldProps);
				this.ModelManager = model;

				if (missedProps.Length > 0)
					nmMessageBox.ShowWarning(string.Format("Current IOSO agent control software was changed.\r\nNew definition \"{0}\" does not contain old properties:\r\n{1}\r\nIf you don't want to lose these properties then don't save the project and contact the IOSO Agent administrator."
						, ((iosoAgentModelManagerInfo)model).ToString(), missedProps.ToString())
						, "Current IOSO agent control software");

				break;
			}

			// Walks backwards so RemoveAt does not skip the element that shifts into the freed
			// slot. Every name match with ModelManager is removed, so it is not added again below.
			for (int i = modelList.Count - 1; i >= 0; i--)
			{
				if (string.Compare(this.ModelManager.Name, modelList[i].Name, true) == 0)
					modelList.RemoveAt(i);
			}

			foreach (iosoAgentModelManagerInfo model in modelList)
				this.cmbModelManagement.Items.Add(model);
			
			this.cmbModelManagementSelect(this.ModelManager);

			// With one choice or none, the manager label, button and combo stay hidden.
			this.pbModelManagement.Visible = this.lblModelManagement.Visible = this.cmbModelManagement.Visible = this.cmbModelManagement.Items.Count > 1;
		}

		/// <summary>
		/// Reuses a prebuilt item from _standartItems. It is removed first because WinForms throws
		/// ArgumentException when one ListViewItem is added to a list twice. Tag must hold a Guid,
		/// or the cast throws.
		/// </summary>
		private void lvModelTypesItemsAdd(int index)
		{
			ListViewItem newItem = _standartItems[index];

			if (this.lvModelTypes.Items.Contains(newItem))
				this.lvModelTypes.Items.Remove(newItem);

			newItem.Group = GetGroupByModelID((Guid)newItem.Tag);
			this.lvModelTypes.Items.Add(newItem);
		}

		/// <summary>
		/// Rebuilds only when the answer changes what should show. It returns if the list is not at
		/// full count and the answer is missing or an error, or if it is at full count and the
		/// answer is good. Items at indexes 5 and 6 are added only with a good answer. EndUpdate in
		/// finally keeps the list from staying frozen if an add throws.
		/// </summary>
		private void DoUpdateModelTypesList(PathRecordAnswerPacket record)
		{
			if (this.lvModelTypes.Items.Count != _standartItems.Count
					&& (record == null || record.IsErrorPacket))
				return;
			if (this.lvModelTypes.Items.Count == _standartItems.Count &&
					(record != null && !record.IsErrorPacket))
				return;// нет ничего интересного 

			this.lvModelTypes.BeginUpdate();
			this.lvModelTypes.Items.Clear();
			try
			{
				this.lvModelTypesItemsAdd(0);
				if (record != null && !record.IsErrorPacket)
				{
					this.lvModelTypesItemsAdd(5);
					this.lvModelTypesItemsAdd(6);
				}
				this.lvModelTypesItemsAdd(indx_IronPython);
				this.lvModelTypesItemsAdd(indx_Python);
				if (_standard_model_count < _standartItems.Count)
				{// нужен backward в связи со спец элементами 
					for (int i = _standard_model_count; i < _standartItems.Count; i++)
					{
						this.lvModelTypesItemsAdd(i);
					}
				}
			}
			finally
			{
				this.lvModelTypes.EndUpdate();
			}
		}

		private delegate void DoUpdateDelegat(PathRecordAnswerPacket reqAnswer);

		/// <summary>
		/// Polls each pending request. Results other than SyncAnswerReceived leave the ID set, so
		/// the next tick tries again. A received record is assumed non-null, since IsErrorPacket is
		/// read at once. Each answer is cached under its own key, applied, and its ID reset to -1.
		/// </summary>
		private void timerNetworkDataGet_Tick(object sender, EventArgs e)
		{
			if (-1 != this._tcpUpdateModelManagementRequestID)
			{
				PathRecordAnswerPacket record;
				AsyncRequestResult result = _tcpAsyncRequest.tcpRecordRequestEnd(_tcpUpdateModelManagementRequestID, out record);

				if (AsyncRequestResult.SyncAnswerReceived == result)
				{
					AddConnectionPastResultStatus(_connectionInfo, record.IsErrorPacket ? RequestResult.rrFail : RequestResult.rrTcp);
					AddAnswerPacket2Cache(_connectionInfo,
						nmAsyncRecordRequest.modelManagementListRecordID,
						record
						);

					this.DoUpdateModelManagement(record);
					this._tcpUpdateModelManagementRequestID = -1;
				}
			}

			if (-1 != this._tcpUpdateModelTypesListRequestID)
			{
				PathRecordAnswerPacket record;
				AsyncRequestResult result = _tcpAsyncRequest.tcpRecordRequestEnd(_tcpUpdateModelTypesListRequestID, out record);

				if (AsyncRequestResult.SyncAnswerReceived == result)
				{
					AddConnectionPastResultStatus(_connectionInfo, record.IsErrorPacket ? RequestResult.rrFail : RequestResult.rrTcp);
					AddAnswerPacket2Cache(_connectionInfo,
						nmModelTypeGuides.mcrsftExcelModel,
						record
						);

					this.DoUpdateModelTypesList(record);
					this._tcpUpdateModelTypesListRequestID = -1;
				}
			}

			// Once both IDs are -1 the timer stops and the request object is cleared, so ticks do
			// no further work until new requests are set up.
			if (-1 == this._tcpUpdateModelManagementRequestID && -1 == this._tcpUpdateModelTypesListRequestID)
			{ // закончилась вторая информация
				this.timerNetworkDataGet.Enabled = false;
				this._tcpAsyncRequest.StopRequestsAndClearAllData();
				if (this._tcpAsyncRequest.IsRequestPresent)
					this._tcpAsyncRequest.CloseConnections();
			}
		}

		/// <summary>
		/// Status passed to AddConnectionPastResultStatus; the tick sets rrFail for error packets
		/// and rrTcp for good answers.
		/// </summary>
		private enum RequestResult
		{
			rrNotFound,
			rrFail,
			rrUdp,
			rrTcp,
		}

		/// <summary>
		/// Stops polling so no tick runs against a closed form.
		/// </summary>
		private void dlgModelNew_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.timerNetworkDataGet.Enabled = false;
		}

		private void link2ConnectionEditor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Setting DialogResult on a modal form closes it, so the caller receives Retry.
			this.DialogResult = DialogResult.Retry;
		}

		private void pbOk_EnabledChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The getter first copies the text boxes into the dictionary, so every read changes
		/// _CustomProperties. The setter keeps the caller's dictionary reference and fills the GUI
		/// from it; a null value throws there.
		/// </summary>
		public Dictionary<string, nmModelInfo.CustomProperty> CustomProperties
		{
			get
			{
				SaveCustomProtertiesFromGUI();
				return _CustomProperties;
			}
			set
			{
				_CustomProperties = value;
				LoadCustomProterties2GUI(_CustomProperties);
			}
		}

		/// <summary>
		/// Each key is optional, and a missing key leaves its text box unchanged. Only the name of
		/// the SSH task is shown, parsed from its XML; XElement.Parse throws on malformed text.
		/// </summary>
		private void LoadCustomProterties2GUI(Dictionary<string, nmModelInfo.CustomProperty> customProperties)
		{
			nmModelInfo.CustomProperty cp;
			if (customProperties.TryGetValue(nmCustomPropertiesNames.csLocalWorkPath, out cp))
			{
				this.tbLocalWorkDir.Text = cp.value;
			}
			if (customProperties.TryGetValue(nmCustomPropertiesNames.csRemoteWorkPath, out cp))
			{
				this.tbRemoteWorkDir.Text  = cp.value;
			}
			if (customProperties.TryGetValue(nmCustomPropertiesNames.csSSHXMLTask, out cp))
			{
				nmShared.sshScriptPippeline sshScriptPippeline = new nmShared.sshScriptPippeline();
				sshScriptPippeline.ReadFromXElement(System.Xml.Linq.XElement.Parse(cp.value));
				this.tbSSHJobName.Text = sshScriptPippeline.Name;
			}
			if (customProperties.TryGetValue(nmCustomPropertiesNames.csModelOpenPath, out cp))
			{
				this.tbOpenPath.Text = cp.value;
			}
		}

		/// <summary>
		/// Local and remote paths are written only for SSH connections, and the open path always.
		/// Existing entries keep their flag and only get a new value; _connectionInfo must not be
		/// null.
		/// </summary>
		private void SaveCustomProtertiesFromGUI()
		{
			if (_connectionInfo.ConnectionMode == IosoConnectionModes.SSH)
			{
				if (_CustomProperties.ContainsKey(nmCustomPropertiesNames.csLocalWorkPath))
					_CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value = this.tbLocalWorkDir.Text;
				else
					_CustomProperties.Add(nmCustomPropertiesNames.csLocalWorkPath, new nmModelInfo.CustomProperty(false, this.tbLocalWorkDir.Text));

				if (_CustomProperties.ContainsKey(nmCustomPropertiesNames.csRemoteWorkPath))
					_CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value = this.tbRemoteWorkDir.Text;
				else
					_CustomProperties.Add(nmCustomPropertiesNames.csRemoteWorkPath, new nmModelInfo.CustomProperty(true, this.tbRemoteWorkDir.Text));
			}

			if (_CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
				_CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value = this.tbOpenPath.Text;
			else
				_CustomProperties.Add(nmCustomPropertiesNames.csModelOpenPath, new nmModelInfo.CustomProperty(true, this.tbOpenPath.Text));
		}

		/// <summary>
		/// Returns when a browse is already running here or when another nmNetFileBrowser instance
		/// exists. The flag is cleared in finally, also on those early returns. The remote text box
		/// is changed only on OK.
		/// </summary>
		private void pbBrowseSSHremoteFolder_Click_1(object sender, EventArgs e)
		{
			if (_bpbBrowseSSHremoteFolder_Click_1)
				return;
			try
			{
				_bpbBrowseSSHremoteFolder_Click_1 = true;


				if (null != nmNetFileBrowser.Singleton)
					return;

				using (nmNetFileBrowser dlgNetFileBrowser = new nmNetFileBrowser())
				{
					dlgNetFileBrowser.Connection = _connectionInfo;
					dlgNetFileBrowser.FolderSelectMode = true;
					dlgNetFileBrowser.FileFilter = "";
					if (this.tbRemoteWorkDir.Text.Length > 0)
						dlgNetFileBrowser.RemoteFullFileName = this.tbRemoteWorkDir.Text;

					if (DialogResult.OK != dlgNetFileBrowser.ShowDialog(this))
						return;

					this.tbRemoteWorkDir.Text = dlgNetFileBrowser.RemoteFullFileName;
				}
			}
			finally
			{
				_bpbBrowseSSHremoteFolder_Click_1 = false;
			}
		}


		/// <summary>
		/// The dialog starts at the current folder only for standard, bash and FlowVision types,
		/// and only if that folder exists. Errors from showing the dialog are reported in a message
		/// box rather than thrown.
		/// </summary>
		private void pbBrowseLocalFolder_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				if (nmModelTypeGuides.standartModel == this.ModelType || nmModelTypeGuides.bashModel == this.ModelType || nmModelTypeGuides.flowVisionModel == this.ModelType)
				{
					if (Directory.Exists(tbLocalWorkDir.Text))
						dlg.SelectedPath = tbLocalWorkDir.Text;
				}
				try
				{
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return;

					this.tbLocalWorkDir.Text = dlg.SelectedPath;
				}
				catch (Exception ex)
				{
					nmMessageBox.Show(this, nmMUISupport.cs_LocalPathError_Msg + ex.Message, nmMUISupport.cs_LocalPathError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		public bool CopyLocal2Remote
		{
			get	{			return this.cbCopyLocal2Remote.Checked;}
		}

		public string OldLocalPAth { get { return _oldLocalPath; } set { _oldLocalPath = value; } }

		public bool UpdateFilePathByLocalFolderNeed
		{
			get { return _UpdateFilePathByLocalFolderNeed; }
			set { _UpdateFilePathByLocalFolderNeed = value; }
		}

		public ImageList ImageList {set { lvModelTypes.LargeImageList = value; } }

		/// <summary>
		/// Asks for a name, then builds a pipeline for the current connection; the cast throws
		/// InvalidCastException unless it is an SSH command connection. default.sshs from the
		/// startup folder is the base, and the result is stored as XML under csSSHXMLTask.
		/// </summary>
		private void pbNewSSHJob_Click(object sender, EventArgs e)
		{
			nmProjSettings.plugins.SSH.nmInputName dlg = new nmProjSettings.plugins.SSH.nmInputName();
			dlg.UseTypeName = " сценария";
			if (DialogResult.OK != dlg.ShowDialog(this))
				return;

			nmShared.sshScriptPippeline script = new nmShared.sshScriptPippeline((lornetroSSHCommandConnectionInfo) _connectionInfo);
			script.ReadFromFile(Application.StartupPath + "\\default.sshs");
			this.tbSSHJobName.Text = script.Name = dlg.StepName;
			script.Desc = dlg.StepDesc;
			script.ResetToDefault();

			if (_CustomProperties.ContainsKey(nmCustomPropertiesNames.csSSHXMLTask))
				_CustomProperties[nmCustomPropertiesNames.csSSHXMLTask].value = script.WriteToXElement().ToString();
			else
				_CustomProperties.Add(nmCustomPropertiesNames.csSSHXMLTask, new nmModelInfo.CustomProperty(false, script.WriteToXElement().ToString()));
			ShowNotAllModelSettingWarning();
		}

		/// <summary>
		/// Loads a script preset from the presets folder. A failed read shows an error and leaves
		/// the stored task and job name unchanged.
		/// </summary>
		private void pbSSHJobFromTemplate_Click(object sender, EventArgs e)
		{
			openFileDialog.Filter = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_SSHScenarioProfileFileFilter;
			openFileDialog.InitialDirectory = nmShared.nmGetAdditionalFilePath.GetLocalSSHScriptsPresetsFolder();
			if (DialogResult.OK != openFileDialog.ShowDialog(this))
				return;

			nmShared.sshScriptPippeline script = new nmShared.sshScriptPippeline((lornetroSSHCommandConnectionInfo) _connectionInfo);
			if (!script.ReadFromFile(openFileDialog.FileName))
			{
				nmMessageBox.Show(this, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_LoadProfileError, nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_LoadProfileErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.tbSSHJobName.Text = script.Name;

			if (_CustomProperties.ContainsKey(nmCustomPropertiesNames.csSSHXMLTask))
				_CustomProperties[nmCustomPropertiesNames.csSSHXMLTask].value = script.WriteToXElement().ToString();
			else
				_CustomProperties.Add(nmCustomPropertiesNames.csSSHXMLTask, new nmModelInfo.CustomProperty(false, script.WriteToXElement().ToString()));
			ShowNotAllModelSettingWarning();
		}

		private void pbDeployLocalModel_Click(object sender, EventArgs e)
		{
			DeployFilesBySSH();
		}

		/// <summary>
		/// True only when the dictionary holds non-empty local and remote work paths. It reads the
		/// stored values, not the text boxes.
		/// </summary>
		private bool EnableDeployFilesBySSH()
		{
			if (_CustomProperties == null)
				return false;
			if (!_CustomProperties.ContainsKey(nmCustomPropertiesNames.csLocalWorkPath)
				|| string.IsNullOrEmpty(_CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value))
				return false;
			if (!_CustomProperties.ContainsKey(nmCustomPropertiesNames.csRemoteWorkPath)
				|| string.IsNullOrEmpty(_CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value))
				return false;
			return true;
		}

		/// <summary>
		/// The warning is hidden for non-SSH or missing connections and for Loop models. Otherwise
		/// it shows if properties are null or the local dir or job name is empty. An empty remote
		/// dir counts too, except for ANSYSModelL64; for example, an ANSYSModelL64 model with local
		/// "C:\m", no remote dir and job "run" shows no warning.
		/// </summary>
		private void ShowNotAllModelSettingWarning()
		{
			if (_connectionInfo == null || _connectionInfo.ConnectionMode != IosoConnectionModes.SSH || this.ModelType == nmModelTypeGuides.Loop)
			{
				this.picHintWarning.Visible = 
				this.lblWarningMessage.Visible = false;
				return;
			}

			bool visible = false;

			if (_CustomProperties == null)
				visible = true;
			else if (this.tbLocalWorkDir.Text.Length == 0)
				visible = true;
			else if (this.tbRemoteWorkDir.Text.Length == 0 && this.ModelType != nmModelTypeGuides.ANSYSModelL64)
				visible = true;
			else if (this.tbSSHJobName.Text.Length == 0)
				visible = true;

            this.picHintWarning.Visible =
			this.lblWarningMessage.Visible =  visible;
		}

		/// <summary>
		/// Does nothing for non-SSH connections. Both paths come from the dictionary, whose indexer
		/// throws if a key is missing; the deploy button is enabled only when
		/// EnableDeployFilesBySSH finds both.
		/// </summary>
		private void DeployFilesBySSH()
		{
			if (_connectionInfo.ConnectionMode != IosoConnectionModes.SSH)
			{
				return;
			}

			string fromFolder = "";
			fromFolder = _CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;

			string toFolder = "";
			toFolder = _CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;


			nmNetworkTools.dlgSSHDeploy dlg = new nmNetworkTools.dlgSSHDeploy();
			dlg.Connection  = _connectionInfo;

			dlg.FromFolder = fromFolder;
			dlg.ToFolder = toFolder;
			dlg.ShowDialog(this);
		}

		private void tbRemoteWorkDir_TextChanged(object sender, EventArgs e)
		{
			// The deploy state is read from the dictionary, which this handler does not update, so
			// it reflects the remote path last stored there.
			this.pbDeployLocalModel.Enabled = EnableDeployFilesBySSH();
			this.ShowNotAllModelSettingWarning();
			this.EnableControls();
		}

		private void tbLocalWorkDir_TextChanged(object sender, EventArgs e)
		{
			this.pbDeployLocalModel.Enabled = EnableDeployFilesBySSH();
			// Only an existing folder is stored. For example, "D:\work" sets ModelLocalPath to
			// "D:\work\" followed by the start-script name and saves "D:\work" as the local work
			// path.
			if (!string.IsNullOrWhiteSpace(tbLocalWorkDir.Text) && tbLocalWorkDir.Text.Length > 0 && Directory.Exists(tbLocalWorkDir.Text))
			{
				this.ModelLocalPath = tbLocalWorkDir.Text + "\\" + nmMUISupport.cs_sSSHStartScriptFileName;
				if (_CustomProperties.ContainsKey(nmCustomPropertiesNames.csLocalWorkPath))
					_CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value = tbLocalWorkDir.Text;
				else
					_CustomProperties.Add(nmCustomPropertiesNames.csLocalWorkPath, new nmModelInfo.CustomProperty(false, tbLocalWorkDir.Text));
			}
			this.ShowNotAllModelSettingWarning();
			this.EnableControls();

		}

		private void tbSSHJobName_TextChanged(object sender, EventArgs e)
		{
			this.ShowNotAllModelSettingWarning();
			this.EnableControls();
		}

		/// <summary>
		/// Acts only when dfModelIP names a local connection; for remote hosts the button does
		/// nothing. The file and folder are prefilled only for standard and FlowVision types whose
		/// current file exists.
		/// </summary>
		private void pbOpenPath_Click(object sender, EventArgs e)
		{
			if (lornetroConnectionInfoHelper.IsLocalConnection(dfModelIP.Text))
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
					dlg.CheckPathExists = true;
					dlg.CheckFileExists = true;
					dlg.RestoreDirectory = false;
					if (nmModelTypeGuides.standartModel == this.ModelType || nmModelTypeGuides.flowVisionModel == this.ModelType )
					{
						if (File.Exists(tbOpenPath.Text))
						{
							dlg.InitialDirectory = Path.GetDirectoryName(tbOpenPath.Text);
							dlg.FileName = Path.GetFileName(tbOpenPath.Text);
						}
					}

					dlg.Filter =
						"Model files (*.exe;*.bat;*.cmd)|*.exe;*.bat;*.cmd|All files (*.*)|*.*";
					dlg.FilterIndex = 0;

					try
					{
						if (dlg.ShowDialog(this) != DialogResult.OK)
							return;
					}
					catch (Exception ex)
					{
						nmMessageBox.Show(this, nmMUISupport.cs_LocalPathError_Msg + ex.Message, nmMUISupport.cs_LocalPathError_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
					this.tbOpenPath.Text = dlg.FileName;
				}
			}
		}
	}

	/// <summary>
	/// Pairs a display name with a model type GUID, which defaults to standartModel; ToString
	/// returns Name so list controls show it.
	/// </summary>
	public class nmModelType
	{
		public string Name;

		override public string ToString()
		{
			return Name;
		}

		public Guid ModelTypeGuid = nmModelTypeGuides.standartModel;
	}
}
