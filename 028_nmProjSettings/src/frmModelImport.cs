/*
 * Lets the user open a saved project file, pick models from it and merge them into a target
 * project that the caller supplies. Opening a file deserializes the source project, builds the
 * tree and fills a checklist of its models, with each list item's Tag holding its model object.
 * When the dialog closes with OK, FormClosing gathers the checked models and may pull in models
 * linked to them by transfers. It then asks the user to resolve name clashes with the target and
 * gives imported params, reference points, data files and models fresh IDs from the target before
 * adding them. The caller sets ProjInfoTarget before an OK close, and Imglist for the icons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using nmTextView;
using nmWinControls;

namespace nmProjSettings
{
	public class frmModelImport : nmForm
	{
		/// <summary>
		/// Receives the imported models and supplies every new ID and suggested name; it is
		/// assigned only through ProjInfoTarget.
		/// </summary>
		private nmProjInfoCls _ProjInfoTarget;
		/// <summary>
		/// Replaced on each file open; null before the first open or when loading throws before
		/// deserialization finishes.
		/// </summary>
		private nmProjInfoCls _ProjInfoSource;
		private nmTreeView trvSource;
		private Button pbOk;
		private Button pbCancel;
		private Button pbOpenIOSOPRojectFile;
		private OpenFileDialog openFileDialog;
		private ListView lbTarget;
		private TextBox tbProjectPath;
		private Label label1;
		private Label label2;
		private Label label3;
		private TextBox tbModelDesc;
		private Label label4;
		private TextBox tbModelIPPort;
		private TextBox tbModelLocalPath;
		private Label label5;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Transfer params whose RefID has already been moved during this import. Without it, a
		/// remap could be followed twice: if param A's ID 5 becomes 9 and transfer T follows it to
		/// 9, a later param whose old ID is 9 would otherwise drag T to its own new ID.
		/// </summary>
		private List<nmFileParamInfo> _RemappedTransfers = new List<nmFileParamInfo>();
		public frmModelImport()
			//
			// Required for Windows Form Designer support
			//
		{
			// Must run before the text setup below, because the labels and buttons it fills are
			// created here.
			InitializeComponent();

		#region MUI 
			InitTextValuesnmProjSettings();
		#endregion

		}

		#region MUI 
		/// <summary>
		/// Overwrites the designer's fixed captions with strings from nmMUI.
		/// </summary>
		private void InitTextValuesnmProjSettings()
		{
			this.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_Text;
			label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_label1_Text;
			label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_label2_Text;
			label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_label3_Text;
			label4.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_label4_Text;
			label5.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_label5_Text;
			pbOpenIOSOPRojectFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_pbOpenIOSOPRojectFile_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_pbCancel_Text;
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmModelImport_pbOk_Text;
		}
		#endregion

		/// <summary>
		/// Returns false if the user cancels a rename; any renames already accepted stay applied.
		/// Names are compared case-insensitively, and each imported name is added to the blocked
		/// list once accepted. So with target "Pump" and imports "pump" then "PUMP", both imports
		/// are prompted.
		/// </summary>
		private bool CheckUnionCompatibleForModels(nmModelInfoCln nmmiUnion)
		{
			List<string> asBadNames = new List<string>();
			foreach (nmModelInfo nmi in _ProjInfoTarget.Models)
			{
				asBadNames.Add(nmi.Name);
			}
			foreach (nmModelInfo nmiNew in nmmiUnion)
			{
				bool bNeedUpdateName = false;
				foreach (string sBadName in asBadNames)
				{
					bNeedUpdateName = (0 == string.Compare(sBadName, nmiNew.Name, true));
					if (bNeedUpdateName)
					{
						break;
					}
				}
				if (bNeedUpdateName)
				{
					dlgChangeName dlgN = new dlgChangeName();
					dlgN.DialogCaption = nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_IncorrectModelName_Caption;
					dlgN.DialogMessage = string.Format(nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_IncorrectModelName_Message, nmiNew.Name);
					// The suggested name is built from the clashing name and the names already
					// taken.
					dlgN.NameValue = _ProjInfoTarget.NameNew(nmiNew.Name, asBadNames);
					dlgN.BadNames = asBadNames;
					if (DialogResult.OK != dlgN.ShowDialog(this))
					{
						return false;
					}
					nmiNew.Name = dlgN.NameValue;
				}
				asBadNames.Add(nmiNew.Name);
			}
			return true;
		}
		/// <summary>
		/// Compares every target input and output param with every imported one by exact,
		/// case-sensitive name, and prompts a rename for each match. Only target names go into the
		/// blocked list passed to the dialog. Returns false as soon as a prompt is cancelled.
		/// </summary>
		private bool CheckUnionCompatibleForParams(nmModelInfoCln nmmiUnion)
		{
			nmFileParamInfoCln nmfpiArrayParams = nmProjInfoHelper.GetFileParamsByType(nmmiUnion, nmFileParamType.Input);
			nmFileParamInfoCln nmfpiArrayParamsOut = nmProjInfoHelper.GetFileParamsByType(nmmiUnion, nmFileParamType.Output);

			nmFileParamInfoCln nmfpiUnionInOut = new nmFileParamInfoCln();
			nmfpiUnionInOut.AddCln(nmfpiArrayParams);
			nmfpiUnionInOut.AddCln(nmfpiArrayParamsOut);

			nmFileParamInfoCln nmfpiArrayPTargetInT = new nmFileParamInfoCln();
			nmfpiArrayPTargetInT.AddCln(nmProjInfoHelper.GetFileParamsByType(_ProjInfoTarget, nmFileParamType.Input));
			nmfpiArrayPTargetInT.AddCln(nmProjInfoHelper.GetFileParamsByType(_ProjInfoTarget, nmFileParamType.Output));
			List<string> asBadNames = new List<string>();
			foreach (nmFileParamInfo nmfpiT in nmfpiArrayPTargetInT)
			{
				asBadNames.Add(nmfpiT.Name);
			}
			foreach (nmFileParamInfo nmfpiV in nmfpiArrayPTargetInT)
			{
				foreach (nmFileParamInfo nmfpi in nmfpiUnionInOut)
				{
					if (nmfpi.Name == nmfpiV.Name)
					{
						dlgChangeName dlgN = new dlgChangeName();
						dlgN.DialogCaption= nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_IncorrectParamName_Caption;
						dlgN.DialogMessage= string.Format(nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_IncorrectParamName_Message, nmfpiV.Name);
						dlgN.NameValue = _ProjInfoTarget.NameNew(nmfpi.Name, asBadNames);
						dlgN.BadNames = asBadNames;
						if (DialogResult.OK != dlgN.ShowDialog(this))
						{
							return false;
						}
						nmfpi.Name = dlgN.NameValue;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Follows the same pattern as the param check, but covers input, output and telegram data
		/// files.
		/// </summary>
		private bool CheckUnionCompatibleForFiles(nmModelInfoCln nmmiUnion)
		{
			nmDataFileInfoCln nmdfiInFiles = new nmDataFileInfoCln();
			nmdfiInFiles.AddCln(nmProjInfoHelper.GetFilesByType(nmmiUnion, nmFileType.Input));
			nmdfiInFiles.AddCln(nmProjInfoHelper.GetFilesByType(nmmiUnion, nmFileType.Output));
			nmdfiInFiles.AddCln(nmProjInfoHelper.GetFilesByType(nmmiUnion, nmFileType.Telegram));

			nmDataFileInfoCln nmdfiTargetFiles = new nmDataFileInfoCln();
			nmdfiTargetFiles.AddCln(nmProjInfoHelper.GetFilesByType(_ProjInfoTarget, nmFileType.Input));
			nmdfiTargetFiles.AddCln(nmProjInfoHelper.GetFilesByType(_ProjInfoTarget, nmFileType.Output));
			nmdfiTargetFiles.AddCln(nmProjInfoHelper.GetFilesByType(_ProjInfoTarget, nmFileType.Telegram));
			List<string> asBadNames = new List<string>();
			foreach (nmDataFileInfo nmdfiT in nmdfiTargetFiles)
			{
				asBadNames.Add(nmdfiT.Name);
			}
			foreach (nmDataFileInfo nmdfiV in nmdfiTargetFiles)
			{
				foreach (nmDataFileInfo nmdfi in nmdfiInFiles)
				{
					if (nmdfi.Name == nmdfiV.Name)
					{
						dlgChangeName dlgN = new dlgChangeName();
						dlgN.DialogCaption = nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_IncorrectParamName_Caption;
						dlgN.DialogMessage = string.Format(nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_IncorrectFileName_Message, nmdfiV.Name);
						dlgN.NameValue = _ProjInfoTarget.NameNew(nmdfi.Name, asBadNames);
						dlgN.BadNames = asBadNames;
						if (DialogResult.OK != dlgN.ShowDialog(this))
						{
							return false;
						}
						nmdfi.Name = dlgN.NameValue;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Works in two passes so that nothing changes unless the whole model qualifies. If any
		/// input file has a transfer file set, it returns false untouched; otherwise every Transfer
		/// param in the input files becomes an Input param.
		/// </summary>
		private bool ClearModelTransferLinks(nmModelInfo nmi)
		{
			foreach (nmDataFileInfo nmdfi in nmi.InFiles)
			{
				if (nmdfi.nmdfiTransferFile != null)
				{
					return false;
				}
			}
			foreach (nmDataFileInfo nmdfi in nmi.InFiles)
			{
				foreach (nmFileParamInfo nmfpi in nmdfi.Params)
				{
					if (nmfpi.Type == nmFileParamType.Transfer)
					{
						nmfpi.Type = nmFileParamType.Input;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Matches by reference against the model objects stored in the list items' Tags.
		/// </summary>
		private bool FindModelInfo(nmModelInfo nmi)
		{
			for (int pos = 0; pos < lbTarget.Items.Count; pos++)
			{
				if (((nmModelInfo)lbTarget.Items[pos].Tag) == nmi)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Takes one fresh target ID and points each not-yet-remapped transfer param whose RefID
		/// equals this param's old ID at it.
		/// </summary>
		private void ReInitIDsForParam(nmFileParamInfo nmfpi, nmFileParamInfoCln TransferParams)
		{
			uint uiNewID = _ProjInfoTarget.IdNew();
			for (int pos = 0; pos < TransferParams.Count; pos++)
			{
				nmFileParamInfo nmfpiTrans = TransferParams[pos];
				if (nmfpiTrans.RefID == nmfpi.ID && !_RemappedTransfers.Contains(nmfpiTrans))
				{
					nmfpiTrans.RefID = uiNewID;
					_RemappedTransfers.Add(nmfpiTrans);
				}
			}
			// Assigned only after the loop, because the loop matches on the old ID.
			nmfpi.ID = uiNewID;
		}
		/// <summary>
		/// Reference points are renumbered before the file's own ID, so params in the file can
		/// follow their points.
		/// </summary>
		private void ReInitIDsForDataFiles(nmDataFileInfoCln nmdfiFiles)
		{
			for (int pos = 0; pos < nmdfiFiles.Count; pos++)
			{
				nmDataFileInfo nmdfi = nmdfiFiles[pos];
				ReInitIDsForRefPointsByDataFile(nmdfi);
				nmdfi.ID = _ProjInfoTarget.IdNew();
			}
		}
		/// <summary>
		/// Each reference point gets a new ID, and only params of the same file that pointed at the
		/// old ID are updated. Null or empty input returns without changes.
		/// </summary>
		private void ReInitIDsForRefPointsByDataFile(nmDataFileInfo nmdfi)
		{
			if (null == nmdfi || null == nmdfi.RefPoints || nmdfi.RefPoints.Count <= 0)
			{
				return;
			}
			for (int pos = 0; pos < nmdfi.RefPoints.Count; pos++)
			{
				nmRefPoint nmrp = nmdfi.RefPoints.Item(pos);
				uint uiNewID = _ProjInfoTarget.IdNew();
				if (nmdfi.Params != null && nmdfi.Params.Count > 0)
				{
					ReplaceRefPointIds(nmdfi.Params, nmrp.ID, uiNewID);
				}
				nmrp.ID = uiNewID;
			}
		}
		/// <summary>
		/// Rewrites every matching RefPointID in the given collection; params with other values are
		/// left alone.
		/// </summary>
		public void ReplaceRefPointIds(nmFileParamInfoCln Params, uint uiOldID, uint uiNewID)
		{
			for (int pos = 0; pos < Params.Count; pos++)
			{
				nmFileParamInfo nmfpi = Params[pos];
				if (uiOldID == nmfpi.RefPointID)
				{
					nmfpi.RefPointID = uiNewID;
				}
			}
		}
		private void lbTarget_DragDrop(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// Cancelling the file dialog changes nothing, and so does declining the confirmation when
		/// models are already listed. The tree is cleared before loading, so a failed load leaves
		/// an empty tree and list.
		/// </summary>
		private void pbOpenIOSOPRojectFile_Click(object sender, EventArgs e)
		{
			openFileDialog.Filter = nmMUI.nmMUISupport.cs_frmModelImport_openFileDialog_Filter;
			if (DialogResult.OK != openFileDialog.ShowDialog(this))
			{
				return;
			}
			if (lbTarget.Items.Count > 0)
			{
				if (DialogResult.OK != nmMessageBox.Show(this,nmMUI.nmMUISupport.cs_frmModelImport_ConfirmDeleteModels_Message, nmMUI.nmMUISupport.cs_frmModelImport_ConfirmDeleteModels_Caption, MessageBoxButtons.OKCancel))
				{
					return;
				}
				lbTarget.Items.Clear();
			}
			trvSource.Nodes.Clear();
			tbProjectPath.Text = openFileDialog.FileName;
			// May be null after a failed load; UpdateTree and UpdateLV both return early on null.
			_ProjInfoSource = LoadProject(openFileDialog.FileName);
			UpdateTree(trvSource);
			UpdateLV();
		}

		/// <summary>
		/// Adds one item per source model, using the icon of the model's tree node. It therefore
		/// needs UpdateTree to have run first so that FindModel can locate each node.
		/// </summary>
		private void UpdateLV()
		{
			if (null == _ProjInfoSource)
			{
				return;
			}
			foreach (nmModelInfo nmi in _ProjInfoSource.Models)
			{
				TreeNode nmtlo = nmTvMainHelper.FindModel(_ProjInfoSource, trvSource, nmi.ID);

				// The Tag carries the model object itself, which FormClosing and
				// SelectedIndexChanged read back.
				lbTarget.Items.Add(nmi.Name, nmtlo.ImageIndex).Tag = nmi;
			}
		}


		/// <summary>
		/// Sharing one list between tree and list view keeps the tree node's image index valid for
		/// the list item.
		/// </summary>
		public ImageList Imglist
		{
			set
			{
				trvSource.ImageList = value;
				lbTarget.SmallImageList = value;
			}
		}

		public nmProjInfoCls ProjInfoTarget
		{
			set
			{
				_ProjInfoTarget = value;
			}
		}
		/// <summary>
		/// Opens the file read-only while letting other processes keep it open for writing, and
		/// deserializes it through ProjFileBinder. It then fills empty param separators with the
		/// default, reads file text for file-based exchange, and merges connections. Any exception
		/// is shown as a message, and npi is returned as far as it got.
		/// </summary>
		private nmProjInfoCls LoadProject(string sPath)
		{
			nmProjInfoCls npi = null;
			try
			{
				using (System.IO.Stream stream1 = System.IO.File.Open(sPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
				{
					stream1.Position = 0;

					System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					bf.Binder = new nmProjInfoCls.ProjFileBinder();
					npi = (nmProjInfoCls)bf.Deserialize(stream1);
					stream1.Close();
				}
				foreach (nmModelInfo nmi in npi.Models)
				{
					foreach (nmDataFileInfo nmdfi in nmi.InFiles)
					{
						foreach (nmFileParamInfo nmfpi in nmdfi.Params)
						{
							if (null == nmfpi.Separator || 0 == nmfpi.Separator.Length)
							{
								nmfpi.Separator = nmSeparatorConst.csSeparatorDefault;
							}
						}
					}
					foreach (nmDataFileInfo nmdfi in nmi.OutFiles)
					{
						foreach (nmFileParamInfo nmfpi in nmdfi.Params)
						{
							if (null == nmfpi.Separator || 0 == nmfpi.Separator.Length)
							{
								nmfpi.Separator = nmSeparatorConst.csSeparatorDefault;
							}
						}
					}
				}

				// Each input and output file's text is read only for file-based data exchange.
				if (npi.Type == nmProjDataExchangeType.File)
				{
					foreach (nmModelInfo nmi in npi.Models)
					{
						foreach (nmDataFileInfo nmdfi in nmi.InFiles)
						{
							nmProjInfoHelper.FileGetText(npi, nmi, nmdfi, false, null,false);
						}
						foreach (nmDataFileInfo nmdfi in nmi.OutFiles)
						{
							nmProjInfoHelper.FileGetText(npi, nmi, nmdfi, false, null,false);
						}
						
					}
				}
				
				npi.CheckAndMergeConnectionsIfNeed();
			}
			catch (Exception e)
			{
				nmMessageBox.Show(e.Message);
            }
			return npi;
		}

		/// <summary>
		/// BeginUpdate is matched by EndUpdate on both return paths. The source models are
		/// synchronized before the tree is rebuilt from them.
		/// </summary>
		private void UpdateTree(nmTreeView trvMain)
		{
			trvMain.BeginUpdate();
			nmTvMainHelper.Init(trvMain);
			if (null == _ProjInfoSource)
			{
				trvMain.EndUpdate();
				return;
			}

			_ProjInfoSource.SynchronizeModels();
			nmTvMainHelper.Update(trvMain, _ProjInfoSource, true, true, true);
			trvMain.EndUpdate();
		}
		private void pbOk_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Does nothing unless the dialog result is OK. With nothing checked, the form closes and
		/// nothing is imported. Setting e.Cancel keeps the dialog open after a cancelled prompt.
		/// </summary>
		private void frmModelImport_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
			{
				return;
			}
			nmModelInfoCln nmiTargetCln = new nmModelInfoCln();
			for (int pos = 0; pos < lbTarget.Items.Count; pos++)
			{
				if (lbTarget.Items[pos].Checked)
				{
					nmModelInfo nmi = (nmModelInfo)lbTarget.Items[pos].Tag;
					nmiTargetCln.Add(nmi);
				}
			}
			if (nmiTargetCln.Count <= 0)
			{
				return;
			}
			#region Checking transfering links
			nmModelInfoCln nmiVariation = new nmModelInfoCln();
			foreach (nmModelInfo nmi in nmiTargetCln)
			{
				// For each checked model with transfer links, the user chooses. Yes adds the
				// linked models. No tries to clear the links, and if that is refused it informs
				// the user and adds the linked models anyway. Cancel keeps the form open. IndexOf
				// checks keep each model in the set only once.
				nmModelInfoCln nmiTransfers = _ProjInfoSource.GetModelListWithTransferLinks(nmi);
				if (null != nmiTransfers && nmiTransfers.Count > 0)
				{
					StringBuilder sBuilder = new StringBuilder();
					for (int pos = 0; pos < nmiTransfers.Count; pos++)
					{
						sBuilder.Append(nmiTransfers[pos].Name + "\r\n");
					}
					DialogResult dr = nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_frmModelImport_FormClosing_Message, nmi.Name, sBuilder.ToString()), nmMUI.nmMUISupport.cs_frmModelImport_FormClosing_Caption, MessageBoxButtons.YesNoCancel);

					if (DialogResult.Yes == dr)
					{
						foreach (nmModelInfo nmiTransf in nmiTransfers)
						{
							if (-1 == nmiVariation.IndexOf(nmiTransf) && -1 == nmiTargetCln.IndexOf(nmiTransf))
							{
								nmiVariation.Add(nmiTransf);
							}
						}
					}
					if (DialogResult.No == dr)
					{
						if (!ClearModelTransferLinks(nmi))
						{
							nmMessageBox.Show(this, string.Format(nmMUI.nmMUISupport.cs_frmModelImport_FormClosing_Message2,   nmi.Name), nmMUI.nmMUISupport.cs_frmModelImport_FormClosing_Caption, MessageBoxButtons.OK);
							foreach (nmModelInfo nmiTransf in nmiTransfers)
							{
								if (-1 == nmiVariation.IndexOf(nmiTransf) && -1 == nmiTargetCln.IndexOf(nmiTransf))
								{
									nmiVariation.Add(nmiTransf);
								}
							}
						}
					}
					if (DialogResult.Cancel == dr)
					{
						e.Cancel = true;
						return;
					}
				}
			}
			// Linked models are appended after the loop, so their own transfer links are not
			// examined.
			if (null != nmiVariation && nmiVariation.Count > 0)
			{
				nmiTargetCln.AddRange(nmiVariation);
			}
			#endregion
			// The checks run in order: models, then params, then files. Any cancelled prompt stops
			// the import and keeps the form open, but renames made earlier remain on the source
			// objects.
			if (!CheckUnionCompatibleForModels(nmiTargetCln))
			{
				e.Cancel = true;
				return;
			}
			if (!CheckUnionCompatibleForParams(nmiTargetCln))
			{
				e.Cancel = true;
				return;
			}
			if (!CheckUnionCompatibleForFiles(nmiTargetCln))
			{
				e.Cancel = true;
				return;
			}

			// The target takes over the source project's name and description.
			_ProjInfoTarget.Name = _ProjInfoSource.Name;
			_ProjInfoTarget.Description = _ProjInfoSource.Description;

			// Renumbering order matters. Input and output params go first so transfer RefIDs
			// follow them, then transfer params get their own IDs, then files together with their
			// reference points, then models, all before any model is added.
			nmFileParamInfoCln nmfpiArrayParams = nmProjInfoHelper.GetFileParamsByType(nmiTargetCln, nmFileParamType.Input);
			nmFileParamInfoCln nmfpiArrayParamsOut = nmProjInfoHelper.GetFileParamsByType(nmiTargetCln, nmFileParamType.Output);
		    nmFileParamInfoCln nmfpiArrayParams_TransferArray = nmProjInfoHelper.GetFileParamsByType(nmiTargetCln, nmFileParamType.Transfer);

			for (int pos = 0; pos < nmfpiArrayParams.Count; pos++)
			{
				ReInitIDsForParam(nmfpiArrayParams[pos], nmfpiArrayParams_TransferArray);
			}
			for (int pos = 0; pos < nmfpiArrayParamsOut.Count; pos++)
			{
				ReInitIDsForParam(nmfpiArrayParamsOut[pos], nmfpiArrayParams_TransferArray);
			}
			for (int pos = 0; pos < nmfpiArrayParams_TransferArray.Count; pos++)
			{
				// Done after the RefID pass, because that pass looked transfers up by their
				// references rather than by their own IDs.
				nmfpiArrayParams_TransferArray[pos].ID = _ProjInfoTarget.IdNew();
			}
		
			nmDataFileInfoCln nmdfiInFiles = nmProjInfoHelper.GetFilesByType(nmiTargetCln, nmFileType.Input);
			nmDataFileInfoCln nmdfiOutFiles = nmProjInfoHelper.GetFilesByType(nmiTargetCln, nmFileType.Output);
			nmDataFileInfoCln nmdfiTelegrams = nmProjInfoHelper.GetFilesByType(nmiTargetCln, nmFileType.Telegram);

			ReInitIDsForDataFiles(nmdfiInFiles);
			ReInitIDsForDataFiles(nmdfiOutFiles);
			ReInitIDsForDataFiles(nmdfiTelegrams);
			foreach (nmModelInfo nmi in nmiTargetCln)
			{
				nmi.ID = _ProjInfoTarget.IdNew();
			}
			foreach (nmModelInfo nmi in nmiTargetCln)
			{
				// Each model is added with the source connection found by its
				// connectionSettingsUID.
				_ProjInfoTarget.AddModel(nmi, _ProjInfoSource.Connections[nmi.connectionSettingsUID]);
			}

			// Connections are merged and models synchronized once, after every model has been
			// added.
			_ProjInfoTarget.CheckAndMergeConnectionsIfNeed();
			_ProjInfoTarget.SynchronizeModels();
		}

		/// <summary>
		/// The designer starts OK disabled; it becomes enabled only while at least one model is
		/// checked.
		/// </summary>
		private void lbTarget_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			pbOk.Enabled = lbTarget.CheckedItems.Count > 0;
		}

		/// <summary>
		/// Shows details of the first selected model; the description box shows its Name, and IP
		/// and port are joined with " : ". With no selection, all three boxes are cleared.
		/// </summary>
		private void lbTarget_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lbTarget.SelectedItems.Count > 0)
			{
				nmModelInfo nmi = (nmModelInfo)lbTarget.SelectedItems[0].Tag;
				tbModelDesc.Text = nmi.Name;
				tbModelIPPort.Text = nmi.IP + " : " + nmi.Port.ToString();
				tbModelLocalPath.Text = nmi.LocalPath;
			}
			else
			{
				tbModelIPPort.Text = tbModelLocalPath.Text = tbModelDesc.Text = "";
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only on explicit disposal are the designer components released.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.trvSource = new nmWinControls.nmTreeView();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOpenIOSOPRojectFile = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.lbTarget = new System.Windows.Forms.ListView();
			this.tbProjectPath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tbModelDesc = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbModelIPPort = new System.Windows.Forms.TextBox();
			this.tbModelLocalPath = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// trvSource
			// 
			this.trvSource.Location = new System.Drawing.Point(224, 86);
			this.trvSource.Name = "trvSource";
			this.trvSource.Size = new System.Drawing.Size(339, 270);
			this.trvSource.TabIndex = 0;
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Enabled = false;
			this.pbOk.Location = new System.Drawing.Point(421, 474);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(68, 32);
			this.pbOk.TabIndex = 2;
			this.pbOk.Text = "Ok";
			this.pbOk.UseVisualStyleBackColor = true;
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(495, 474);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(68, 32);
			this.pbCancel.TabIndex = 3;
			this.pbCancel.Text = "Отменить";
			this.pbCancel.UseVisualStyleBackColor = true;
			// 
			// pbOpenIOSOPRojectFile
			// 
			this.pbOpenIOSOPRojectFile.Location = new System.Drawing.Point(390, 23);
			this.pbOpenIOSOPRojectFile.Name = "pbOpenIOSOPRojectFile";
			this.pbOpenIOSOPRojectFile.Size = new System.Drawing.Size(174, 31);
			this.pbOpenIOSOPRojectFile.TabIndex = 5;
			this.pbOpenIOSOPRojectFile.Text = "Открыть файл проекта...";
			this.pbOpenIOSOPRojectFile.UseVisualStyleBackColor = true;
			this.pbOpenIOSOPRojectFile.Click += new System.EventHandler(this.pbOpenIOSOPRojectFile_Click);
			// 
			// lbTarget
			// 
			this.lbTarget.CheckBoxes = true;
			this.lbTarget.Location = new System.Drawing.Point(14, 86);
			this.lbTarget.Name = "lbTarget";
			this.lbTarget.Size = new System.Drawing.Size(207, 270);
			this.lbTarget.TabIndex = 6;
			this.lbTarget.UseCompatibleStateImageBehavior = false;
			this.lbTarget.View = System.Windows.Forms.View.List;
			this.lbTarget.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lbTarget_ItemChecked);
			this.lbTarget.SelectedIndexChanged += new System.EventHandler(this.lbTarget_SelectedIndexChanged);
			// 
			// tbProjectPath
			// 
			this.tbProjectPath.Location = new System.Drawing.Point(12, 29);
			this.tbProjectPath.Name = "tbProjectPath";
			this.tbProjectPath.ReadOnly = true;
			this.tbProjectPath.Size = new System.Drawing.Size(358, 20);
			this.tbProjectPath.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 62);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(84, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Выбор модели:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(231, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(110, 13);
			this.label2.TabIndex = 9;
			this.label2.Text = "Параметры модели:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(13, 365);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 13);
			this.label3.TabIndex = 10;
			this.label3.Text = "Описание:";
			// 
			// tbModelDesc
			// 
			this.tbModelDesc.Location = new System.Drawing.Point(133, 362);
			this.tbModelDesc.Multiline = true;
			this.tbModelDesc.Name = "tbModelDesc";
			this.tbModelDesc.ReadOnly = true;
			this.tbModelDesc.Size = new System.Drawing.Size(430, 50);
			this.tbModelDesc.TabIndex = 11;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(13, 425);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 13);
			this.label4.TabIndex = 12;
			this.label4.Text = "Ip-адрес/TCP-порт:";
			// 
			// tbModelIPPort
			// 
			this.tbModelIPPort.Location = new System.Drawing.Point(133, 422);
			this.tbModelIPPort.Name = "tbModelIPPort";
			this.tbModelIPPort.ReadOnly = true;
			this.tbModelIPPort.Size = new System.Drawing.Size(430, 20);
			this.tbModelIPPort.TabIndex = 13;
			// 
			// tbModelLocalPath
			// 
			this.tbModelLocalPath.Location = new System.Drawing.Point(133, 448);
			this.tbModelLocalPath.Name = "tbModelLocalPath";
			this.tbModelLocalPath.ReadOnly = true;
			this.tbModelLocalPath.Size = new System.Drawing.Size(430, 20);
			this.tbModelLocalPath.TabIndex = 15;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(13, 451);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(93, 13);
			this.label5.TabIndex = 14;
			this.label5.Text = "Локальный путь:";
			// 
			// frmModelImport
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(576, 517);
			this.Controls.Add(this.tbModelLocalPath);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.tbModelIPPort);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbModelDesc);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbProjectPath);
			this.Controls.Add(this.lbTarget);
			this.Controls.Add(this.pbOpenIOSOPRojectFile);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.trvSource);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmModelImport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Импорт моделей";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmModelImport_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
