/*
 * Edits a project's Excel integration: a list of workbook files and, for the selected one, its
 * save and link flags, macros, add-ins and the named cells used as input or output parameters.
 * Selecting a file fetches its bytes through the network client on a worker thread behind a modal
 * wait dialog and keeps a temp copy per FileID. That copy is opened in a hidden Excel instance
 * over COM, and its single-cell names are sorted into formula-free inputs and formula outputs.
 * pnlExcelEditors.Tag holds the parameter being edited, and pbAddParam's text marks add or change
 * mode. Closing quits Excel before the temp copies are deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using nmWinControls;
using nmShared;
using nmNetworkTools;
using nmProjInfo;
using nmSharedConst;

namespace nmProjSettings
{
	public partial class dlgExcelProjectEditor : nmWinControls.nmForm
	{
		private System.Windows.Forms.Panel pnlExcelFilesList;
		private System.Windows.Forms.ListView lvExcelFiles;
		private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.Panel pnlStdCtrls;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Panel pnlExcelEditor;
		private System.Windows.Forms.TabPage tpExcelFileSettings;
		private System.Windows.Forms.Panel pnlExcelEditors;
		private System.Windows.Forms.Label lblAdress;
		private System.Windows.Forms.TextBox tbAdress;

		#region Используемые переменные

		/// <summary>
		/// Files being edited. UpdateExcelFilesList builds the list view from it, and
		/// GetCurrentExcelFile looks entries up in it by FileID. The ExcelFiles setter swaps it
		/// without refreshing the list, so LoadExcelFiles must run afterwards.
		/// </summary>
		nmShared.nmExcelFiles _ExcelFiles = new nmShared.nmExcelFiles();
		private ColumnHeader chExcelFileName;
		/// <summary>
		/// Temp copies already fetched, held as TmpExcelFileCasheItem entries. GetFileFromCasheByID
		/// adds an entry only when none exists for the FileID, so each ID has at most one entry
		/// here.
		/// </summary>
		readonly ArrayList _alExcelFilesCashe = new ArrayList();

		private int _iGuiRecivePort;
		/// <summary>
		/// Model whose connectionSettingsUID selects the connection used to fetch and browse files,
		/// and whose IP decides between the local and the remote file picker. It must be set
		/// through Mi before any file is loaded.
		/// </summary>
		private nmProjInfo.nmModelInfo _mi;

		#region Вспомогательные структуры и классы

		/// <summary>
		/// Links a FileID to the local temp path of its downloaded copy.
		/// </summary>
		private class TmpExcelFileCasheItem
		{
			public UInt32 FileID;
			public string PathToExcelFileName;
		}

		#endregion

		#endregion

		#region Методы для работы с кешем временных файлов

		/// <summary>
		/// Deletes the temp copy of every cached entry but leaves the entries themselves in the
		/// list; it runs from the Closed handler.
		/// </summary>
		private void ClearCashedExcelFiles()
		{
			for (int i = 0; i < _alExcelFilesCashe.Count; i++)
			{
				File.Delete(((TmpExcelFileCasheItem)_alExcelFilesCashe[i]).PathToExcelFileName);
			}
		}
		/// <summary>
		/// Deletes the temp copy of the first entry with this FileID and drops that entry; an
		/// unknown ID does nothing. AddExcelFileInternal uses it to discard a copy so that the next
		/// GetFileFromCasheByID fetches the file again from its new path.
		/// </summary>
		private void RemoveFileFromCasheByID(UInt32 FileID)
		{
			for (int i = 0; i < _alExcelFilesCashe.Count; i++)
			{
				TmpExcelFileCasheItem cfcItem = (TmpExcelFileCasheItem)_alExcelFilesCashe[i];
				if (cfcItem.FileID == FileID)
				{
					File.Delete(cfcItem.PathToExcelFileName);
					_alExcelFilesCashe.RemoveAt(i);
					return;
				}
			}
		}
		/// <summary>
		/// Returns the cached copy for FileID, downloading sRealFilePath first when none is cached.
		/// The download runs in StartCalcThreadFunc while _Dlg is shown modally; the worker closes
		/// the dialog with OK, and a user cancel closes it with Cancel. Returns null on cancel, on
		/// a failed download or save (whose messages come from LoadExcelFile and
		/// SaveExcelFileToTMPPath), or when the temp file is gone from disk.
		/// </summary>
		private TmpExcelFileCasheItem GetFileFromCasheByID(UInt32 FileID, string sRealFilePath)
		{
			TmpExcelFileCasheItem tfciRetval = null;

			for (int i = 0; i < _alExcelFilesCashe.Count; i++)
			{
				TmpExcelFileCasheItem cfcItem = (TmpExcelFileCasheItem)_alExcelFilesCashe[i];
				if (cfcItem.FileID == FileID)
				{
					tfciRetval = cfcItem;
					break;
				}
			}
			// Если такого файла нету  - его надо загрузить
			if (null == tfciRetval)
			{
				// Заведем окно для того, чтобы скрыть процесс загрузки 
				_Dlg.DlgText = nmMUI.nmMUISupport.csExcelWaitMessage;
				Thread myLoadExcelFileThread = new Thread(new ThreadStart(this.StartCalcThreadFunc));
				myLoadExcelFileThread.Name = "LoadExcelFile thread";

				// CurrentCulture can be read-only, so a clone is edited instead. Culture-sensitive
				// number formatting on the worker then uses '.' as the decimal separator, whatever
				// the user's locale.
				System.Globalization.CultureInfo CurrentCultureInfo = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
				CurrentCultureInfo.NumberFormat.NumberDecimalSeparator = ".";
				myLoadExcelFileThread.CurrentCulture = CurrentCultureInfo;
				// The path reaches the worker only through _sExcelFileName, so it must be set
				// before Start. Registering the thread under _LoadThreadLock lets the worker check
				// later whether this wait is still the one expecting its result.
				_sExcelFileName = sRealFilePath;
				lock (_LoadThreadLock)
				{
					_LoadExcelFileThread = myLoadExcelFileThread;
				}
				myLoadExcelFileThread.Start();

				_Dlg.StartPosition = FormStartPosition.CenterScreen;
				// ShowDialog blocks here, pumping messages, until the worker's BeginInvoke sets OK
				// or the user cancels.
				if (DialogResult.Cancel == _Dlg.ShowDialog(this))
				{
					// Under the lock exactly one of two states holds. Either the worker has not
					// yet published, so clearing the registration makes it delete its own copy, or
					// it already published, and a successful copy is deleted here because it will
					// not be cached.
					lock (_LoadThreadLock)
					{
						if (_LoadExcelFileThread == myLoadExcelFileThread)
						{
							// The worker is abandoned and discards its own result.
							_LoadExcelFileThread = null;
						}
						else if (_bThreadingFuncRetVal && !string.IsNullOrEmpty(_sTmpExcelFileName))
						{
							File.Delete(_sTmpExcelFileName);
						}
					}
					nmWinControls.nmMessageBox.Show(this.ActuallyParent, String.Format(nmMUI.nmMUISupport.csLoadExcelDocAbortByUser, sRealFilePath),
								nmMUI.nmMUISupport.csLoadExcelDocCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
				// Считываем файл в кеш или прибил по ошибке ?
				if (!_bThreadingFuncRetVal)
				{
					return null;
				}
				// Создаем объект для хранения информации о документе в кеше и добавляем в кеш
				tfciRetval = new TmpExcelFileCasheItem();
				tfciRetval.FileID = FileID;
				tfciRetval.PathToExcelFileName = _sTmpExcelFileName;
				_alExcelFilesCashe.Add(tfciRetval);
			}
			// Проверим, может быть - оператор
			//   заглянул в TMP мимо форточки
			if (!File.Exists(tfciRetval.PathToExcelFileName))
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, String.Format(nmMUI.nmMUISupport.csReadExcelDocFromTMPStorageError, sRealFilePath),
							nmMUI.nmMUISupport.csLoadExcelDocCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			return tfciRetval;
		}

		#endregion

		#region Методы для работы с Excel-книжкой

		/// <summary>
		/// Runs on the worker thread started in GetFileFromCasheByID. Unless the wait was
		/// cancelled, it sets the wait dialog's result to OK, even on failure, so success must be
		/// read from _bThreadingFuncRetVal and not from the dialog.
		/// </summary>
		protected void StartCalcThreadFunc()
		{
			string sExcelFileName = _sExcelFileName;
			byte[] arrExcelFileContent = null;
			// Fetches the bytes and writes the temp copy off the UI thread. An empty name from
			// SaveExcelFileToTMPPath counts as failure.
			bool bRetVal = LoadExcelFile(sExcelFileName, ref arrExcelFileContent);
			string sTmpExcelFileName = "";
			if (bRetVal)
			{
				sTmpExcelFileName = SaveExcelFileToTMPPath(arrExcelFileContent, Path.GetExtension(sExcelFileName));
				if (string.IsNullOrEmpty(sTmpExcelFileName))
				{
					bRetVal = false;
				}
			}
			lock (_LoadThreadLock)
			{
				// After a cancel the slot is null or holds a newer worker; either way this result
				// is dropped, and the dialog, which is no longer waiting on this thread, is left
				// alone.
				if (Thread.CurrentThread != _LoadExcelFileThread)
				{
					// The wait was cancelled, so the copy is not cached.
					if (bRetVal)
					{
						File.Delete(sTmpExcelFileName);
					}
					return;
				}
				// Clearing the registration under the same lock tells a cancel that comes after
				// this point that the result was published and that any copy is its to delete. The
				// results are stored before BeginInvoke, so the UI thread sees them once the
				// dialog returns.
				_LoadExcelFileThread = null;
				_bThreadingFuncRetVal = bRetVal;
				_sTmpExcelFileName = sTmpExcelFileName;
				// The assignment runs on the UI thread; setting DialogResult on the modal _Dlg
				// closes it and ends ShowDialog.
				BeginInvoke(new MethodInvoker(delegate { _Dlg.DialogResult = DialogResult.OK; }));
			}
		}

		public int GuiRecivePort
		{
			set
			{
				_iGuiRecivePort = value;
			}
		}

		/// <summary>
		/// Names of parameters in use elsewhere. pbAddParam_Click and pbRemoveParam_Click refuse to
		/// move or delete any of them. Elements are cast to string, so the list must hold only
		/// strings.
		/// </summary>
		private ArrayList _alUsedParams = new ArrayList();
		public ArrayList UsedParams
		{
			set
			{
				_alUsedParams = value;
			}
		}
		/// <summary>
		/// Linear, case-sensitive ordinal comparison against every entry; an empty list gives
		/// false.
		/// </summary>
		private bool IsUsedParam(string sName)
		{
			for (int i = 0; i < _alUsedParams.Count; i++)
			{
				if (sName == (string)_alUsedParams[i])
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Modal wait dialog shown during downloads. While it is visible, ActuallyParent makes it
		/// the owner of error boxes.
		/// </summary>
		nmNetworkTools.frmWaitLoadingDlg _Dlg = new frmWaitLoadingDlg();

		/// <summary>
		/// Result passed from the worker to the UI thread. Only a worker that is still registered
		/// writes it, and only under _LoadThreadLock.
		/// </summary>
		private bool _bThreadingFuncRetVal = true;

		private string _sExcelFileName = "";
		/// <summary>
		/// Temp path written by the worker; empty when saving failed.
		/// </summary>
		private string _sTmpExcelFileName = "";

		/// <summary>
		/// Worker whose result is still awaited, or null once it has published or been abandoned.
		/// It is compared and changed only under _LoadThreadLock.
		/// </summary>
		private Thread _LoadExcelFileThread = null;
		private readonly object _LoadThreadLock = new object();

		/// <summary>
		/// Downloads the file through a fresh nmNtwrkClient, using the connection selected by
		/// _mi.connectionSettingsUID, between nmCalcService.Start and Stop. On a null or empty
		/// reply it waits for the client's error, shows a message built from the error code and
		/// returns false. The client is shut down and disposed in either case.
		/// </summary>
		private bool LoadExcelFile(string sExcelFileName, ref byte[] arrExcelFileContent)
		{
			nmNtwrkClient ClientNode = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.dlgExcelProjectEditorID, "ExcelProjectEditor");
			ClientNode.LogIsLocked = SharedLog.LogIsLocked;

			// Защитили себя
			nmShared.nmCalcService.Start();
			// bRetVal starts true, so the request block always runs.
			bool bRetVal = true;
			if (bRetVal)
			{
				// Запрос на загрузку файла и проверка корректности
				arrExcelFileContent = ClientNode
										.RequestFile(
											1,
											nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID),
											sExcelFileName,
											false,
											nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule);
				if (null == arrExcelFileContent || (arrExcelFileContent.Length == 0))
				{
					ClientNode.WaitError();
					nmNetworkLibErrCodes nlecErr = (nmNetworkLibErrCodes)ClientNode.LastErrorInfo.ErrCode;
					// The library text is used only when it is not blank. It is followed by a
					// blank line and, for error codes below 12, by the formatted abort message
					// naming the file. A blank ErrStr leaves the extra text empty whatever the
					// code.
					string sErrLibPath = string.IsNullOrWhiteSpace(ClientNode.LastErrorInfo.ErrStr) ? "" :
										 ClientNode.LastErrorInfo.ErrStr + "\r\n\r\n" +
										 (((int)nlecErr < 12) ?
										  String.Format(nmMUI.nmMUISupport.csLoadExcelDocAbortByError, sExcelFileName) :
										  "");

					nmWinControls.nmMessageBox.Show(this.ActuallyParent, nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, nlecErr, sErrLibPath, null),
													nmMUI.nmMUISupport.csErrCaptCalcNodeNotDef,
													MessageBoxButtons.OK, MessageBoxIcon.Error);
					bRetVal = false;
				}
			}
			if (null != ClientNode)
			{
				ClientNode.ShutdownAllServers(false);
				ClientNode.Dispose();
			}
			// И снимаем защиту
			nmShared.nmCalcService.Stop();
			return bRetVal;
		}

		/// <summary>
		/// Writes the bytes to a new temp file that keeps the source extension and returns its
		/// path, or an empty string after showing an error. For sExt ".xls", a name from
		/// GetTempFileName that ends in .tmp becomes the same name ending in .xls. The empty file
		/// is moved there first and then filled.
		/// </summary>
		public string SaveExcelFileToTMPPath(byte[] arrExcelFileContent, string sExt)
		{
			string sTMPFileName = Path.GetTempFileName();
			string sTMPExcelDocName = Path.ChangeExtension(sTMPFileName, sExt);
			// Защита от пустых массивов
			if (null == arrExcelFileContent || (arrExcelFileContent.Length == 0))
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, sTMPExcelDocName + "\r\nData is empty", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return "";
			}

			// Сохраняем во временном файле
			try
			{
				nmShared.nmPath.FileMove(sTMPFileName, sTMPExcelDocName);
			}
			catch (Exception e)
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, sTMPExcelDocName + "\r\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return "";
			}
			try
			{
				// FileMode.Open needs the file to exist, which the move has just ensured; writing
				// starts at offset zero of the empty file.
				FileStream fs = new FileStream(sTMPExcelDocName, FileMode.Open);
				BinaryWriter bw = new BinaryWriter(fs);
				bw.Write(arrExcelFileContent);
				bw.Close();
				fs.Close();
			}
			catch (Exception e)
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, sTMPExcelDocName + "\r\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return "";
			}
			return sTMPExcelDocName;
		}

		#endregion

		private void UpdateExcelFilesList()
		{
			UpdateExcelFilesList(_ExcelFiles);
		}

		/// <summary>
		/// Rebuilds the list with one row per file, showing its path. Each Tag is the boxed FileID,
		/// which GetCurrentExcelFile and LoadExcelFiles unbox with a cast to UInt32. Clearing the
		/// items drops the selection, so callers that need it must select again.
		/// </summary>
		private void UpdateExcelFilesList(nmShared.nmExcelFiles nmefFiles)
		{
			lvExcelFiles.BeginUpdate();
			lvExcelFiles.Items.Clear();
			for (int i = 0; i < nmefFiles.Count(); i++)
			{
				nmShared.nmExcelFile nmefFile = nmefFiles.GetExcelFileByIndex(i);
				ListViewItem lviNew = lvExcelFiles.Items.Add(nmefFile.PathToFile);
				lviNew.Tag = nmefFile.FileID;
			}
			lvExcelFiles.EndUpdate();
		}
		private System.Windows.Forms.Panel pnlTab;
		private System.Windows.Forms.Panel panel12;
		private System.Windows.Forms.Panel panel13;
		private System.Windows.Forms.Panel panel14;
		private System.Windows.Forms.Panel panel15;
		private System.Windows.Forms.Panel panel16;
		private System.Windows.Forms.GroupBox gbExcelFileProps;
		private System.Windows.Forms.GroupBox gbExcelFilesList;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Panel panel11;
		private System.Windows.Forms.Panel panel17;
		private System.Windows.Forms.Panel panel18;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel10;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.TextBox tbDefVal;
		private System.Windows.Forms.Label lblDefVal;
		private System.Windows.Forms.GroupBox gbMainProperties;
		private System.Windows.Forms.GroupBox gbMacroes;
		private System.Windows.Forms.Label lbExcelFileName;
		private System.Windows.Forms.TextBox tbExcelFileName;
		private System.Windows.Forms.Button pbLoad;
		private System.Windows.Forms.CheckBox cbSaveFileAfterCalc;
		private System.Windows.Forms.Button pbAddMacro;
		private System.Windows.Forms.Button pbDelete;
		private System.Windows.Forms.ListBox lbMacroesList;
		private System.Windows.Forms.Button pbUp;
		private System.Windows.Forms.Button pbDown;
		private System.Windows.Forms.Panel pnlOutputExcelEditor;
		private System.Windows.Forms.Panel pnlParams;
		private System.Windows.Forms.ListView lvParamsIn;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chList;
		private System.Windows.Forms.ColumnHeader chCoor;
		private System.Windows.Forms.ColumnHeader chDefValue;
		private System.Windows.Forms.Button pbAddParam;
		private System.Windows.Forms.Button pbRemoveParam;
		private System.Windows.Forms.TabPage tpParams;
		private System.Windows.Forms.TabControl tabExcelParams;
		private System.Windows.Forms.TabPage tbParamsIn;
		private System.Windows.Forms.TabPage tpParamsOut;
		private System.Windows.Forms.CheckBox cbUpdateLinks;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.GroupBox gbAddins;
		private System.Windows.Forms.Button pbAddInsSelect;
		private System.Windows.Forms.Button pbAddInsRemove;
		private System.Windows.Forms.ListBox lbAddInsList;
		private System.Windows.Forms.TextBox lbAddInInfo;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView lvParamsOut;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clears and disables the parameter editor before localizing the captions, so the form
		/// starts with no parameter attached to pnlExcelEditors.Tag.
		/// </summary>
		public dlgExcelProjectEditor()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			DisableExcelEditors();
			InitTextValuesnmProjSettingsdlgExcelProjectEditor();
		}

		/// <summary>
		/// Replaces designer captions with localized strings, including the wait dialog's title.
		/// label1 and label2 reuse the input and output tab captions.
		/// </summary>
		private void InitTextValuesnmProjSettingsdlgExcelProjectEditor()
		{
			this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Text;
			//Перевод контролов
			pnlExcelFilesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlExcelFilesList_Text;
			lvExcelFiles.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ListView_lvExcelFiles_Text;
			tabMain.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabControl_tabMain_Text;
			pnlStdCtrls.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlStdCtrls_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbCancel_Text;
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbOk_Text;
			pnlExcelEditor.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlExcelEditor_Text;
			tpExcelFileSettings.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabPage_tpExcelFileSettings_Text;
			pnlExcelEditors.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlExcelEditors_Text;
			lblAdress.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Label_lbl_Text;
			tbAdress.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TextBox_tbAdress_Text;
			lvParamsOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ListView_lvParamsOut_Text;
			gbMainProperties.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_GroupBox_gbMainProperties_Text;
			gbMacroes.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_GroupBox_gbMacroes_Text;
			lbExcelFileName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Label_lbExcelFileName_Text;
			tbExcelFileName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TextBox_tbExcelFileName_Text;
			pbLoad.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbLoad_Text;
			cbSaveFileAfterCalc.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_CheckBox_cbSaveFileAfterCalc_Text;
			pbAddMacro.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbAddMacro_Text;
			pbDelete.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbDelete_Text;
			lbMacroesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ListBox_lbMacroesList_Text;
			pbUp.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbUp_Text;
			pbDown.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbDown_Text;
			lblName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Label_lblName_Text;
			tbName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TextBox_tbName_Text;
			lblDefVal.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Label_label1_Text;
			tbDefVal.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TextBox_tbDefVal_Text;
			pnlOutputExcelEditor.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlOutputExcelEditor_Text;
			panel1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel1_Text;
			panel3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel3_Text;
			panel4.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel4_Text;
			panel5.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel5_Text;
			panel6.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel6_Text;
			panel7.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel7_Text;
			panel8.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel8_Text;
			panel9.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel9_Text;
			pnlTab.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlTab_Text;
			panel12.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel12_Text;
			panel13.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel13_Text;
			panel14.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel14_Text;
			panel15.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel15_Text;
			panel16.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel16_Text;
			gbExcelFileProps.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_GroupBox_gbExcelFileProps_Text;
			gbExcelFilesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_GroupBox_gbExcelFilesList_Text;
			pnlMain.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlMain_Text;
			panel11.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel11_Text;
			panel17.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel17_Text;
			panel18.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel18_Text;
			splitter1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Splitter_splitter1_Text;
			panel10.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel10_Text;
			pnlParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_pnlParams_Text;
			lvParamsIn.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ListView_lvParamsIn_Text;
			pbAddParam.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbAddParam_Text;
			pbRemoveParam.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbRemoveParam_Text;
			tpParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabPage_tpParams_Text;
			tabExcelParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabControl_tabExcelParams_Text;
			tbParamsIn.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabPage_tbParamsIn_Text;
			tpParamsOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabPage_tpParamsOut_Text;
			cbUpdateLinks.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_CheckBox_cbUpdateLinks_Text;
			panel2.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Panel_panel2_Text;
			splitter3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Splitter_splitter3_Text;
			gbAddins.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_GroupBox_gbAddins_Text;
			lbAddInInfo.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Label_lbAddInInfo_Text;
			pbAddInsSelect.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbAddInsSelect_Text;
			pbAddInsRemove.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_Button_pbAddInsRemove_Text;
			lbAddInsList.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ListBox_lbAddInsList_Text;
			_Dlg.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_frmWaitLoadingDlg__Dlg_Text;

			columnHeader1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_columnHeader1_Text;
			columnHeader2.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_columnHeader2_Text;
			columnHeader3.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_columnHeader3_Text;
			columnHeader5.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_columnHeader5_Text;
			chExcelFileName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_chExcelFileName_Text;
			chName.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_chName_Text;
			chList.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_chList_Text;
			chCoor.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_chCoor_Text;
			chDefValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_ColumnHeader_chDefValue_Text;
			label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabPage_tbParamsIn_Text;
			label2.Text =  nmMUI.nmMUISupportForm.nmProjSettings_dlgExcelProjectEditor_TabPage_tpParamsOut_Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgExcelProjectEditor));
			this.pnlExcelFilesList = new System.Windows.Forms.Panel();
			this.lvExcelFiles = new System.Windows.Forms.ListView();
			this.chExcelFileName = new System.Windows.Forms.ColumnHeader();
			this.panel8 = new System.Windows.Forms.Panel();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tpParams = new System.Windows.Forms.TabPage();
			this.pnlParams = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.tabExcelParams = new System.Windows.Forms.TabControl();
			this.tbParamsIn = new System.Windows.Forms.TabPage();
			this.lvParamsIn = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chList = new System.Windows.Forms.ColumnHeader();
			this.chCoor = new System.Windows.Forms.ColumnHeader();
			this.chDefValue = new System.Windows.Forms.ColumnHeader();
			this.tpParamsOut = new System.Windows.Forms.TabPage();
			this.pnlOutputExcelEditor = new System.Windows.Forms.Panel();
			this.pnlExcelEditor = new System.Windows.Forms.Panel();
			this.pnlExcelEditors = new System.Windows.Forms.Panel();
			this.tbDefVal = new System.Windows.Forms.TextBox();
			this.lblDefVal = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.pbAddParam = new System.Windows.Forms.Button();
			this.tbAdress = new System.Windows.Forms.TextBox();
			this.lblAdress = new System.Windows.Forms.Label();
			this.pbRemoveParam = new System.Windows.Forms.Button();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tpExcelFileSettings = new System.Windows.Forms.TabPage();
			this.panel2 = new System.Windows.Forms.Panel();
			this.gbAddins = new System.Windows.Forms.GroupBox();
			this.lbAddInInfo = new System.Windows.Forms.TextBox();
			this.lbAddInsList = new System.Windows.Forms.ListBox();
			this.pbAddInsRemove = new System.Windows.Forms.Button();
			this.pbAddInsSelect = new System.Windows.Forms.Button();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.gbMacroes = new System.Windows.Forms.GroupBox();
			this.pbDown = new System.Windows.Forms.Button();
			this.pbUp = new System.Windows.Forms.Button();
			this.lbMacroesList = new System.Windows.Forms.ListBox();
			this.pbDelete = new System.Windows.Forms.Button();
			this.pbAddMacro = new System.Windows.Forms.Button();
			this.gbMainProperties = new System.Windows.Forms.GroupBox();
			this.cbUpdateLinks = new System.Windows.Forms.CheckBox();
			this.cbSaveFileAfterCalc = new System.Windows.Forms.CheckBox();
			this.pbLoad = new System.Windows.Forms.Button();
			this.tbExcelFileName = new System.Windows.Forms.TextBox();
			this.lbExcelFileName = new System.Windows.Forms.Label();
			this.pnlStdCtrls = new System.Windows.Forms.Panel();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.panel9 = new System.Windows.Forms.Panel();
			this.pnlTab = new System.Windows.Forms.Panel();
			this.panel14 = new System.Windows.Forms.Panel();
			this.panel16 = new System.Windows.Forms.Panel();
			this.panel15 = new System.Windows.Forms.Panel();
			this.panel13 = new System.Windows.Forms.Panel();
			this.panel12 = new System.Windows.Forms.Panel();
			this.gbExcelFileProps = new System.Windows.Forms.GroupBox();
			this.gbExcelFilesList = new System.Windows.Forms.GroupBox();
			this.panel10 = new System.Windows.Forms.Panel();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.panel18 = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel17 = new System.Windows.Forms.Panel();
			this.panel11 = new System.Windows.Forms.Panel();
			this.lvParamsOut = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlExcelFilesList.SuspendLayout();
			this.tabMain.SuspendLayout();
			this.tpParams.SuspendLayout();
			this.pnlParams.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel7.SuspendLayout();
			this.tabExcelParams.SuspendLayout();
			this.pnlOutputExcelEditor.SuspendLayout();
			this.pnlExcelEditor.SuspendLayout();
			this.pnlExcelEditors.SuspendLayout();
			this.tpExcelFileSettings.SuspendLayout();
			this.panel2.SuspendLayout();
			this.gbAddins.SuspendLayout();
			this.gbMacroes.SuspendLayout();
			this.gbMainProperties.SuspendLayout();
			this.pnlStdCtrls.SuspendLayout();
			this.pnlTab.SuspendLayout();
			this.panel14.SuspendLayout();
			this.gbExcelFileProps.SuspendLayout();
			this.gbExcelFilesList.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.panel18.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlExcelFilesList
			// 
			this.pnlExcelFilesList.Controls.Add(this.lvExcelFiles);
			this.pnlExcelFilesList.Controls.Add(this.panel8);
			this.pnlExcelFilesList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlExcelFilesList.Location = new System.Drawing.Point(3, 27);
			this.pnlExcelFilesList.Name = "pnlExcelFilesList";
			this.pnlExcelFilesList.Size = new System.Drawing.Size(1257, 119);
			this.pnlExcelFilesList.TabIndex = 2;
			// 
			// lvExcelFiles
			// 
			this.lvExcelFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chExcelFileName});
			this.lvExcelFiles.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvExcelFiles.FullRowSelect = true;
			this.lvExcelFiles.GridLines = true;
			this.lvExcelFiles.HideSelection = false;
			this.lvExcelFiles.Location = new System.Drawing.Point(0, 0);
			this.lvExcelFiles.MultiSelect = false;
			this.lvExcelFiles.Name = "lvExcelFiles";
			this.lvExcelFiles.Size = new System.Drawing.Size(1247, 119);
			this.lvExcelFiles.TabIndex = 0;
			this.lvExcelFiles.UseCompatibleStateImageBehavior = false;
			this.lvExcelFiles.View = System.Windows.Forms.View.Details;
			this.lvExcelFiles.SelectedIndexChanged += new System.EventHandler(this.lvExcelFiles_SelectedIndexChanged);
			// 
			// chExcelFileName
			// 
			this.chExcelFileName.Text = "Имя файла Excel(*.xls)";
			this.chExcelFileName.Width = 919;
			// 
			// panel8
			// 
			this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel8.Location = new System.Drawing.Point(1247, 0);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(10, 119);
			this.panel8.TabIndex = 2;
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tpParams);
			this.tabMain.Controls.Add(this.tpExcelFileSettings);
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Enabled = false;
			this.tabMain.Location = new System.Drawing.Point(10, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.tabMain.Size = new System.Drawing.Size(1237, 434);
			this.tabMain.TabIndex = 4;
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tpParams
			// 
			this.tpParams.Controls.Add(this.pnlParams);
			this.tpParams.Location = new System.Drawing.Point(4, 25);
			this.tpParams.Name = "tpParams";
			this.tpParams.Size = new System.Drawing.Size(1229, 405);
			this.tpParams.TabIndex = 3;
			this.tpParams.Text = "Параметры Excel";
			this.tpParams.Visible = false;
			// 
			// pnlParams
			// 
			this.pnlParams.Controls.Add(this.panel4);
			this.pnlParams.Controls.Add(this.panel3);
			this.pnlParams.Controls.Add(this.panel1);
			this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlParams.Location = new System.Drawing.Point(0, 0);
			this.pnlParams.Name = "pnlParams";
			this.pnlParams.Size = new System.Drawing.Size(1229, 405);
			this.pnlParams.TabIndex = 5;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.panel7);
			this.panel4.Controls.Add(this.panel6);
			this.panel4.Controls.Add(this.panel5);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(0, 9);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(1229, 387);
			this.panel4.TabIndex = 2;
			// 
			// panel7
			// 
			this.panel7.Controls.Add(this.splitContainer1);
			this.panel7.Controls.Add(this.tabExcelParams);
			this.panel7.Controls.Add(this.pnlOutputExcelEditor);
			this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel7.Location = new System.Drawing.Point(10, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(1210, 387);
			this.panel7.TabIndex = 2;
			// 
			// tabExcelParams
			// 
			this.tabExcelParams.Controls.Add(this.tbParamsIn);
			this.tabExcelParams.Controls.Add(this.tpParamsOut);
			this.tabExcelParams.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabExcelParams.Location = new System.Drawing.Point(0, 0);
			this.tabExcelParams.Name = "tabExcelParams";
			this.tabExcelParams.SelectedIndex = 0;
			this.tabExcelParams.Size = new System.Drawing.Size(1210, 387);
			this.tabExcelParams.TabIndex = 7;
			this.tabExcelParams.SelectedIndexChanged += new System.EventHandler(this.tabExcelParams_SelectedIndexChanged);
			// 
			// tbParamsIn
			// 
			this.tbParamsIn.Location = new System.Drawing.Point(4, 25);
			this.tbParamsIn.Name = "tbParamsIn";
			this.tbParamsIn.Size = new System.Drawing.Size(1202, 358);
			this.tbParamsIn.TabIndex = 0;
			this.tbParamsIn.Text = "Входные параметры";
			// 
			// lvParamsIn
			// 
			this.lvParamsIn.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chName,
			this.chList,
			this.chCoor,
			this.chDefValue});
			this.lvParamsIn.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvParamsIn.FullRowSelect = true;
			this.lvParamsIn.GridLines = true;
			this.lvParamsIn.HideSelection = false;
			this.lvParamsIn.Location = new System.Drawing.Point(0, 22);
			this.lvParamsIn.MultiSelect = false;
			this.lvParamsIn.Name = "lvParamsIn";
			this.lvParamsIn.Size = new System.Drawing.Size(605, 365);
			this.lvParamsIn.TabIndex = 6;
			this.lvParamsIn.UseCompatibleStateImageBehavior = false;
			this.lvParamsIn.View = System.Windows.Forms.View.Details;
			this.lvParamsIn.SelectedIndexChanged += new System.EventHandler(this.lvParamsIn_SelectedIndexChanged);
			// 
			// chName
			// 
			this.chName.Text = "Имя";
			this.chName.Width = 68;
			// 
			// chList
			// 
			this.chList.Text = "Лист";
			this.chList.Width = 75;
			// 
			// chCoor
			// 
			this.chCoor.Text = "Адрес";
			this.chCoor.Width = 65;
			// 
			// chDefValue
			// 
			this.chDefValue.Text = "Значение";
			this.chDefValue.Width = 161;
			// 
			// tpParamsOut
			// 
			this.tpParamsOut.Location = new System.Drawing.Point(4, 25);
			this.tpParamsOut.Name = "tpParamsOut";
			this.tpParamsOut.Size = new System.Drawing.Size(1202, 358);
			this.tpParamsOut.TabIndex = 1;
			this.tpParamsOut.Text = "Выходные параметры";
			// 
			// pnlOutputExcelEditor
			// 
			this.pnlOutputExcelEditor.Controls.Add(this.pnlExcelEditor);
			this.pnlOutputExcelEditor.Location = new System.Drawing.Point(0, 0);
			this.pnlOutputExcelEditor.MinimumSize = new System.Drawing.Size(650, 0);
			this.pnlOutputExcelEditor.Name = "pnlOutputExcelEditor";
			this.pnlOutputExcelEditor.Size = new System.Drawing.Size(650, 387);
			this.pnlOutputExcelEditor.TabIndex = 4;
			// 
			// pnlExcelEditor
			// 
			this.pnlExcelEditor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlExcelEditor.Controls.Add(this.pnlExcelEditors);
			this.pnlExcelEditor.Location = new System.Drawing.Point(0, 0);
			this.pnlExcelEditor.Name = "pnlExcelEditor";
			this.pnlExcelEditor.Size = new System.Drawing.Size(396, 387);
			this.pnlExcelEditor.TabIndex = 7;
			// 
			// pnlExcelEditors
			// 
			this.pnlExcelEditors.Controls.Add(this.tbDefVal);
			this.pnlExcelEditors.Controls.Add(this.lblDefVal);
			this.pnlExcelEditors.Controls.Add(this.tbName);
			this.pnlExcelEditors.Controls.Add(this.lblName);
			this.pnlExcelEditors.Controls.Add(this.pbAddParam);
			this.pnlExcelEditors.Controls.Add(this.tbAdress);
			this.pnlExcelEditors.Controls.Add(this.lblAdress);
			this.pnlExcelEditors.Controls.Add(this.pbRemoveParam);
			this.pnlExcelEditors.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlExcelEditors.Location = new System.Drawing.Point(0, 337);
			this.pnlExcelEditors.Name = "pnlExcelEditors";
			this.pnlExcelEditors.Size = new System.Drawing.Size(392, 46);
			this.pnlExcelEditors.TabIndex = 0;
			// 
			// tbDefVal
			// 
			this.tbDefVal.Location = new System.Drawing.Point(420, 13);
			this.tbDefVal.Name = "tbDefVal";
			this.tbDefVal.Size = new System.Drawing.Size(96, 22);
			this.tbDefVal.TabIndex = 13;
			this.tbDefVal.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			this.tbDefVal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbDefVal_KeyDown);
			// 
			// lblDefVal
			// 
			this.lblDefVal.Location = new System.Drawing.Point(344, 9);
			this.lblDefVal.Name = "lblDefVal";
			this.lblDefVal.Size = new System.Drawing.Size(101, 28);
			this.lblDefVal.TabIndex = 12;
			this.lblDefVal.Text = "Значение:";
			this.lblDefVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbName
			// 
			this.tbName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.tbName.ForeColor = System.Drawing.SystemColors.WindowText;
			this.tbName.Location = new System.Drawing.Point(50, 13);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(120, 23);
			this.tbName.TabIndex = 11;
			this.tbName.Text = "Введите имя";
			this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
			this.tbName.Enter += new System.EventHandler(this.tbName_Enter);
			this.tbName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbName_KeyDown);
			this.tbName.Leave += new System.EventHandler(this.tbName_Leave);
			this.tbName.MouseEnter += new System.EventHandler(this.tbName_Enter);
			this.tbName.MouseLeave += new System.EventHandler(this.tbName_Leave);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(2, 9);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(60, 27);
			this.lblName.TabIndex = 10;
			this.lblName.Text = "Имя:";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbAddParam
			// 
			this.pbAddParam.Enabled = false;
			this.pbAddParam.Location = new System.Drawing.Point(535, 9);
			this.pbAddParam.Name = "pbAddParam";
			this.pbAddParam.Size = new System.Drawing.Size(106, 28);
			this.pbAddParam.TabIndex = 9;
			this.pbAddParam.Text = "Добавить";
			this.pbAddParam.Click += new System.EventHandler(this.pbAddParam_Click);
			// 
			// tbAdress
			// 
			this.tbAdress.Location = new System.Drawing.Point(232, 13);
			this.tbAdress.Name = "tbAdress";
			this.tbAdress.Size = new System.Drawing.Size(105, 22);
			this.tbAdress.TabIndex = 1;
			this.tbAdress.TextChanged += new System.EventHandler(this.tbAdress_TextChanged);
			// 
			// lblAdress
			// 
			this.lblAdress.Location = new System.Drawing.Point(178, 9);
			this.lblAdress.Name = "lblAdress";
			this.lblAdress.Size = new System.Drawing.Size(69, 27);
			this.lblAdress.TabIndex = 0;
			this.lblAdress.Text = "Адрес:";
			this.lblAdress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbRemoveParam
			// 
			this.pbRemoveParam.Location = new System.Drawing.Point(646, 9);
			this.pbRemoveParam.Name = "pbRemoveParam";
			this.pbRemoveParam.Size = new System.Drawing.Size(115, 28);
			this.pbRemoveParam.TabIndex = 9;
			this.pbRemoveParam.Text = "Удалить";
			this.pbRemoveParam.Click += new System.EventHandler(this.pbRemoveParam_Click);
			// 
			// panel6
			// 
			this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel6.Location = new System.Drawing.Point(1220, 0);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(9, 387);
			this.panel6.TabIndex = 1;
			// 
			// panel5
			// 
			this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(10, 387);
			this.panel5.TabIndex = 0;
			// 
			// panel3
			// 
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 396);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(1229, 9);
			this.panel3.TabIndex = 1;
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1229, 9);
			this.panel1.TabIndex = 0;
			// 
			// tpExcelFileSettings
			// 
			this.tpExcelFileSettings.Controls.Add(this.panel2);
			this.tpExcelFileSettings.Controls.Add(this.gbMainProperties);
			this.tpExcelFileSettings.Location = new System.Drawing.Point(4, 25);
			this.tpExcelFileSettings.Name = "tpExcelFileSettings";
			this.tpExcelFileSettings.Size = new System.Drawing.Size(1229, 405);
			this.tpExcelFileSettings.TabIndex = 1;
			this.tpExcelFileSettings.Text = "Общие";
			this.tpExcelFileSettings.Visible = false;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.gbAddins);
			this.panel2.Controls.Add(this.splitter3);
			this.panel2.Controls.Add(this.gbMacroes);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 111);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1229, 294);
			this.panel2.TabIndex = 2;
			// 
			// gbAddins
			// 
			this.gbAddins.Controls.Add(this.lbAddInInfo);
			this.gbAddins.Controls.Add(this.lbAddInsList);
			this.gbAddins.Controls.Add(this.pbAddInsRemove);
			this.gbAddins.Controls.Add(this.pbAddInsSelect);
			this.gbAddins.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbAddins.Location = new System.Drawing.Point(384, 0);
			this.gbAddins.Name = "gbAddins";
			this.gbAddins.Size = new System.Drawing.Size(845, 294);
			this.gbAddins.TabIndex = 3;
			this.gbAddins.TabStop = false;
			this.gbAddins.Text = "Запускаемые надстройки";
			// 
			// lbAddInInfo
			// 
			this.lbAddInInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbAddInInfo.BackColor = System.Drawing.SystemColors.Info;
			this.lbAddInInfo.Enabled = false;
			this.lbAddInInfo.Location = new System.Drawing.Point(10, 21);
			this.lbAddInInfo.Multiline = true;
			this.lbAddInInfo.Name = "lbAddInInfo";
			this.lbAddInInfo.ReadOnly = true;
			this.lbAddInInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.lbAddInInfo.Size = new System.Drawing.Size(823, 86);
			this.lbAddInInfo.TabIndex = 5;
			this.lbAddInInfo.Text = resources.GetString("lbAddInInfo.Text");
			// 
			// lbAddInsList
			// 
			this.lbAddInsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbAddInsList.ItemHeight = 16;
			this.lbAddInsList.Location = new System.Drawing.Point(10, 120);
			this.lbAddInsList.Name = "lbAddInsList";
			this.lbAddInsList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbAddInsList.Size = new System.Drawing.Size(823, 84);
			this.lbAddInsList.TabIndex = 5;
			this.lbAddInsList.SelectedIndexChanged += new System.EventHandler(this.lbAddInsList_SelectedIndexChanged);
			// 
			// pbAddInsRemove
			// 
			this.pbAddInsRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbAddInsRemove.Location = new System.Drawing.Point(122, 261);
			this.pbAddInsRemove.Name = "pbAddInsRemove";
			this.pbAddInsRemove.Size = new System.Drawing.Size(106, 26);
			this.pbAddInsRemove.TabIndex = 4;
			this.pbAddInsRemove.Text = "Удалить";
			this.pbAddInsRemove.Click += new System.EventHandler(this.pbAddInsRemove_Click);
			// 
			// pbAddInsSelect
			// 
			this.pbAddInsSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbAddInsSelect.Location = new System.Drawing.Point(10, 260);
			this.pbAddInsSelect.Name = "pbAddInsSelect";
			this.pbAddInsSelect.Size = new System.Drawing.Size(105, 26);
			this.pbAddInsSelect.TabIndex = 3;
			this.pbAddInsSelect.Text = "Добавить...";
			this.pbAddInsSelect.Click += new System.EventHandler(this.pbAddInsSelect_Click);
			// 
			// splitter3
			// 
			this.splitter3.Location = new System.Drawing.Point(374, 0);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(10, 294);
			this.splitter3.TabIndex = 2;
			this.splitter3.TabStop = false;
			// 
			// gbMacroes
			// 
			this.gbMacroes.Controls.Add(this.pbDown);
			this.gbMacroes.Controls.Add(this.pbUp);
			this.gbMacroes.Controls.Add(this.lbMacroesList);
			this.gbMacroes.Controls.Add(this.pbDelete);
			this.gbMacroes.Controls.Add(this.pbAddMacro);
			this.gbMacroes.Dock = System.Windows.Forms.DockStyle.Left;
			this.gbMacroes.Location = new System.Drawing.Point(0, 0);
			this.gbMacroes.Name = "gbMacroes";
			this.gbMacroes.Size = new System.Drawing.Size(374, 294);
			this.gbMacroes.TabIndex = 1;
			this.gbMacroes.TabStop = false;
			this.gbMacroes.Text = "Запускаемые макросы";
			// 
			// pbDown
			// 
			this.pbDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbDown.Location = new System.Drawing.Point(154, 261);
			this.pbDown.Name = "pbDown";
			this.pbDown.Size = new System.Drawing.Size(124, 25);
			this.pbDown.TabIndex = 4;
			this.pbDown.Text = "Вниз";
			this.pbDown.Visible = false;
			// 
			// pbUp
			// 
			this.pbUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbUp.Location = new System.Drawing.Point(19, 261);
			this.pbUp.Name = "pbUp";
			this.pbUp.Size = new System.Drawing.Size(125, 25);
			this.pbUp.TabIndex = 3;
			this.pbUp.Text = "Вверх";
			this.pbUp.Visible = false;
			// 
			// lbMacroesList
			// 
			this.lbMacroesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)));
			this.lbMacroesList.ItemHeight = 16;
			this.lbMacroesList.Location = new System.Drawing.Point(19, 53);
			this.lbMacroesList.Name = "lbMacroesList";
			this.lbMacroesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbMacroesList.Size = new System.Drawing.Size(336, 164);
			this.lbMacroesList.TabIndex = 2;
			this.lbMacroesList.SelectedIndexChanged += new System.EventHandler(this.lbMacroesList_SelectedIndexChanged);
			// 
			// pbDelete
			// 
			this.pbDelete.Enabled = false;
			this.pbDelete.Location = new System.Drawing.Point(154, 18);
			this.pbDelete.Name = "pbDelete";
			this.pbDelete.Size = new System.Drawing.Size(124, 28);
			this.pbDelete.TabIndex = 1;
			this.pbDelete.Text = "Удалить";
			this.pbDelete.Click += new System.EventHandler(this.pbDelete_Click);
			// 
			// pbAddMacro
			// 
			this.pbAddMacro.Location = new System.Drawing.Point(19, 18);
			this.pbAddMacro.Name = "pbAddMacro";
			this.pbAddMacro.Size = new System.Drawing.Size(125, 28);
			this.pbAddMacro.TabIndex = 0;
			this.pbAddMacro.Text = "Добавить...";
			this.pbAddMacro.Click += new System.EventHandler(this.pbAddMacro_Click);
			// 
			// gbMainProperties
			// 
			this.gbMainProperties.Controls.Add(this.cbUpdateLinks);
			this.gbMainProperties.Controls.Add(this.cbSaveFileAfterCalc);
			this.gbMainProperties.Controls.Add(this.pbLoad);
			this.gbMainProperties.Controls.Add(this.tbExcelFileName);
			this.gbMainProperties.Controls.Add(this.lbExcelFileName);
			this.gbMainProperties.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbMainProperties.Location = new System.Drawing.Point(0, 0);
			this.gbMainProperties.Name = "gbMainProperties";
			this.gbMainProperties.Size = new System.Drawing.Size(1229, 111);
			this.gbMainProperties.TabIndex = 0;
			this.gbMainProperties.TabStop = false;
			this.gbMainProperties.Text = "Основные свойства";
			// 
			// cbUpdateLinks
			// 
			this.cbUpdateLinks.Location = new System.Drawing.Point(19, 46);
			this.cbUpdateLinks.Name = "cbUpdateLinks";
			this.cbUpdateLinks.Size = new System.Drawing.Size(682, 28);
			this.cbUpdateLinks.TabIndex = 4;
			this.cbUpdateLinks.Text = "Обновить связи с источниками данных(перед вычислениями)";
			this.cbUpdateLinks.Click += new System.EventHandler(this.cbUpdateLinks_Click);
			// 
			// cbSaveFileAfterCalc
			// 
			this.cbSaveFileAfterCalc.Location = new System.Drawing.Point(19, 74);
			this.cbSaveFileAfterCalc.Name = "cbSaveFileAfterCalc";
			this.cbSaveFileAfterCalc.Size = new System.Drawing.Size(375, 28);
			this.cbSaveFileAfterCalc.TabIndex = 3;
			this.cbSaveFileAfterCalc.Text = "Сохранять файл после вычислений";
			this.cbSaveFileAfterCalc.CheckedChanged += new System.EventHandler(this.cbSaveFileAfterCalc_CheckedChanged);
			this.cbSaveFileAfterCalc.Click += new System.EventHandler(this.cbSaveFileAfterCalc_Click);
			// 
			// pbLoad
			// 
			this.pbLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbLoad.Location = new System.Drawing.Point(1127, 16);
			this.pbLoad.Name = "pbLoad";
			this.pbLoad.Size = new System.Drawing.Size(90, 27);
			this.pbLoad.TabIndex = 2;
			this.pbLoad.Text = "Изменить";
			this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
			// 
			// tbExcelFileName
			// 
			this.tbExcelFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbExcelFileName.BackColor = System.Drawing.SystemColors.ControlLight;
			this.tbExcelFileName.Location = new System.Drawing.Point(106, 18);
			this.tbExcelFileName.Name = "tbExcelFileName";
			this.tbExcelFileName.ReadOnly = true;
			this.tbExcelFileName.Size = new System.Drawing.Size(1014, 22);
			this.tbExcelFileName.TabIndex = 1;
			// 
			// lbExcelFileName
			// 
			this.lbExcelFileName.Location = new System.Drawing.Point(19, 18);
			this.lbExcelFileName.Name = "lbExcelFileName";
			this.lbExcelFileName.Size = new System.Drawing.Size(96, 27);
			this.lbExcelFileName.TabIndex = 0;
			this.lbExcelFileName.Text = "Имя файла:";
			// 
			// pnlStdCtrls
			// 
			this.pnlStdCtrls.Controls.Add(this.pbCancel);
			this.pnlStdCtrls.Controls.Add(this.pbOk);
			this.pnlStdCtrls.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlStdCtrls.Location = new System.Drawing.Point(0, 639);
			this.pnlStdCtrls.Name = "pnlStdCtrls";
			this.pnlStdCtrls.Size = new System.Drawing.Size(1282, 46);
			this.pnlStdCtrls.TabIndex = 5;
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(1148, 9);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(125, 28);
			this.pbCancel.TabIndex = 6;
			this.pbCancel.Text = "Отменить";
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(1014, 9);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(124, 28);
			this.pbOk.TabIndex = 7;
			this.pbOk.Text = "OK";
			// 
			// panel9
			// 
			this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel9.Location = new System.Drawing.Point(3, 18);
			this.panel9.Name = "panel9";
			this.panel9.Size = new System.Drawing.Size(1257, 9);
			this.panel9.TabIndex = 6;
			// 
			// pnlTab
			// 
			this.pnlTab.Controls.Add(this.panel14);
			this.pnlTab.Controls.Add(this.panel13);
			this.pnlTab.Controls.Add(this.panel12);
			this.pnlTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlTab.Location = new System.Drawing.Point(3, 18);
			this.pnlTab.Name = "pnlTab";
			this.pnlTab.Size = new System.Drawing.Size(1257, 452);
			this.pnlTab.TabIndex = 8;
			// 
			// panel14
			// 
			this.panel14.Controls.Add(this.tabMain);
			this.panel14.Controls.Add(this.panel16);
			this.panel14.Controls.Add(this.panel15);
			this.panel14.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel14.Location = new System.Drawing.Point(0, 9);
			this.panel14.Name = "panel14";
			this.panel14.Size = new System.Drawing.Size(1257, 434);
			this.panel14.TabIndex = 2;
			// 
			// panel16
			// 
			this.panel16.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel16.Location = new System.Drawing.Point(1247, 0);
			this.panel16.Name = "panel16";
			this.panel16.Size = new System.Drawing.Size(10, 434);
			this.panel16.TabIndex = 1;
			// 
			// panel15
			// 
			this.panel15.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel15.Location = new System.Drawing.Point(0, 0);
			this.panel15.Name = "panel15";
			this.panel15.Size = new System.Drawing.Size(10, 434);
			this.panel15.TabIndex = 0;
			// 
			// panel13
			// 
			this.panel13.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel13.Location = new System.Drawing.Point(0, 443);
			this.panel13.Name = "panel13";
			this.panel13.Size = new System.Drawing.Size(1257, 9);
			this.panel13.TabIndex = 1;
			// 
			// panel12
			// 
			this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel12.Location = new System.Drawing.Point(0, 0);
			this.panel12.Name = "panel12";
			this.panel12.Size = new System.Drawing.Size(1257, 9);
			this.panel12.TabIndex = 0;
			// 
			// gbExcelFileProps
			// 
			this.gbExcelFileProps.Controls.Add(this.pnlTab);
			this.gbExcelFileProps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbExcelFileProps.Location = new System.Drawing.Point(0, 166);
			this.gbExcelFileProps.Name = "gbExcelFileProps";
			this.gbExcelFileProps.Size = new System.Drawing.Size(1263, 473);
			this.gbExcelFileProps.TabIndex = 9;
			this.gbExcelFileProps.TabStop = false;
			this.gbExcelFileProps.Text = "Настройки Excel файла";
			// 
			// gbExcelFilesList
			// 
			this.gbExcelFilesList.Controls.Add(this.pnlExcelFilesList);
			this.gbExcelFilesList.Controls.Add(this.panel9);
			this.gbExcelFilesList.Controls.Add(this.panel10);
			this.gbExcelFilesList.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbExcelFilesList.Location = new System.Drawing.Point(0, 0);
			this.gbExcelFilesList.Name = "gbExcelFilesList";
			this.gbExcelFilesList.Size = new System.Drawing.Size(1263, 157);
			this.gbExcelFilesList.TabIndex = 10;
			this.gbExcelFilesList.TabStop = false;
			this.gbExcelFilesList.Text = "Список Excel файлов";
			// 
			// panel10
			// 
			this.panel10.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel10.Location = new System.Drawing.Point(3, 146);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(1257, 8);
			this.panel10.TabIndex = 7;
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.panel18);
			this.pnlMain.Controls.Add(this.panel17);
			this.pnlMain.Controls.Add(this.panel11);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 0);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(1282, 639);
			this.pnlMain.TabIndex = 11;
			// 
			// panel18
			// 
			this.panel18.Controls.Add(this.gbExcelFileProps);
			this.panel18.Controls.Add(this.splitter1);
			this.panel18.Controls.Add(this.gbExcelFilesList);
			this.panel18.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel18.Location = new System.Drawing.Point(10, 0);
			this.panel18.Name = "panel18";
			this.panel18.Size = new System.Drawing.Size(1263, 639);
			this.panel18.TabIndex = 2;
			// 
			// splitter1
			// 
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 157);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(1263, 9);
			this.splitter1.TabIndex = 11;
			this.splitter1.TabStop = false;
			// 
			// panel17
			// 
			this.panel17.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel17.Location = new System.Drawing.Point(1273, 0);
			this.panel17.Name = "panel17";
			this.panel17.Size = new System.Drawing.Size(9, 639);
			this.panel17.TabIndex = 1;
			// 
			// panel11
			// 
			this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel11.Location = new System.Drawing.Point(0, 0);
			this.panel11.Name = "panel11";
			this.panel11.Size = new System.Drawing.Size(10, 639);
			this.panel11.TabIndex = 0;
			// 
			// lvParamsOut
			// 
			this.lvParamsOut.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader1,
			this.columnHeader2,
			this.columnHeader3,
			this.columnHeader5});
			this.lvParamsOut.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvParamsOut.FullRowSelect = true;
			this.lvParamsOut.GridLines = true;
			this.lvParamsOut.HideSelection = false;
			this.lvParamsOut.Location = new System.Drawing.Point(0, 22);
			this.lvParamsOut.MultiSelect = false;
			this.lvParamsOut.Name = "lvParamsOut";
			this.lvParamsOut.Size = new System.Drawing.Size(601, 365);
			this.lvParamsOut.TabIndex = 7;
			this.lvParamsOut.UseCompatibleStateImageBehavior = false;
			this.lvParamsOut.View = System.Windows.Forms.View.Details;
			this.lvParamsOut.SelectedIndexChanged += new System.EventHandler(this.lvParamsOut_SelectedIndexChanged);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Имя";
			this.columnHeader1.Width = 68;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Лист";
			this.columnHeader2.Width = 75;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Адрес";
			this.columnHeader3.Width = 65;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Значение";
			this.columnHeader5.Width = 161;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.lvParamsIn);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.lvParamsOut);
			this.splitContainer1.Panel2.Controls.Add(this.label2);
			this.splitContainer1.Size = new System.Drawing.Size(1210, 387);
			this.splitContainer1.SplitterDistance = 605;
			this.splitContainer1.TabIndex = 8;
			// 
			// label1
			// 
			this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(605, 22);
			this.label1.TabIndex = 0;
			this.label1.Text = "Входные параметры";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label2
			// 
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label2.Dock = System.Windows.Forms.DockStyle.Top;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(601, 22);
			this.label2.TabIndex = 1;
			this.label2.Text = "Выходные параметры";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// dlgExcelProjectEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(1282, 685);
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.pnlStdCtrls);
			this.MinimizeBox = false;
			this.Name = "dlgExcelProjectEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Редактор интеграции с Microsoft Excel";
			this.Closed += new System.EventHandler(this.dlgExcelProjectEditor_Closed);
			this.Load += new System.EventHandler(this.dlgExcelProjectEditor_Load);
			this.pnlExcelFilesList.ResumeLayout(false);
			this.tabMain.ResumeLayout(false);
			this.tpParams.ResumeLayout(false);
			this.pnlParams.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.tabExcelParams.ResumeLayout(false);
			this.pnlOutputExcelEditor.ResumeLayout(false);
			this.pnlExcelEditor.ResumeLayout(false);
			this.pnlExcelEditors.ResumeLayout(false);
			this.pnlExcelEditors.PerformLayout();
			this.tpExcelFileSettings.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.gbAddins.ResumeLayout(false);
			this.gbAddins.PerformLayout();
			this.gbMacroes.ResumeLayout(false);
			this.gbMainProperties.ResumeLayout(false);
			this.gbMainProperties.PerformLayout();
			this.pnlStdCtrls.ResumeLayout(false);
			this.pnlTab.ResumeLayout(false);
			this.panel14.ResumeLayout(false);
			this.gbExcelFileProps.ResumeLayout(false);
			this.gbExcelFilesList.ResumeLayout(false);
			this.pnlMain.ResumeLayout(false);
			this.panel18.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Методы для работы с параметрами модели
		public nmShared.nmExcelFiles ExcelFiles
		{
			get
			{
				return _ExcelFiles;
			}
			set
			{
				_ExcelFiles = value;
			}
		}

		public nmProjInfo.nmModelInfo Mi
		{
			get
			{
				return _mi;
			}
			set
			{
				_mi = value;
			}
		}

		public void ViewPropPage()
		{
		}

		#endregion

		#region Методы для работы с Excel-книжкой

		/// <summary>
		/// The workbook open in _excelApp, or null when none is open. IsOpenedExcelFile and the
		/// parameter handlers test it before touching Excel.
		/// </summary>
		Excel.Workbook _ExcelBook = null;
		/// <summary>
		/// Hidden Excel instance created by OpenExcelFile; CloseExcelFile quits it before another
		/// is created.
		/// </summary>
		Excel.Application _excelApp = null;
		/// <summary>
		/// Set when creating Excel or Workbooks.Open threw; read through IsFailedOpenBook.
		/// </summary>
		bool _failed_book = false;

		/// <summary>
		/// Besides closing, it prepares the next open. With no file selected, it closes the
		/// workbook, quits Excel, clears the UI, disables tabMain and returns false. With a file
		/// selected, it first makes sure that file's temp copy is cached, which may download it,
		/// then closes the previous workbook and quits Excel and returns true. False in that case
		/// means the copy could not be obtained, and the old workbook stays open.
		/// </summary>
		public bool CloseExcelFile()
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				// Close(false, ...) discards unsaved changes. The cast to _Workbook picks the
				// Close method over the interop Close event of the same name. The wrapper is then
				// released.
				if (null != _ExcelBook)
				{
					((Excel._Workbook)_ExcelBook).Close(false, Type.Missing, Type.Missing);
					Marshal.ReleaseComObject(_ExcelBook);
					_ExcelBook = null;
				}
				// Excel is quit even with no workbook open, as after a workbook that failed to
				// open.
				if (null != _excelApp)
				{
					_excelApp.Quit();
					_excelApp.DisplayAlerts = true;
					Marshal.ReleaseComObject(_excelApp);
					_excelApp = null;
					// Forcing collections and finalizers makes the remaining COM wrappers drop
					// their references to Excel.
					GC.GetTotalMemory(true);
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
				}
				DisableExcelEditors();
				UpdateMainPropsGUI(null);
				UpdateParams(lvParamsIn, (nmShared.nmExcelParams)null);
				UpdateParams(lvParamsOut, (nmShared.nmExcelParams)null);
				tabMain.Enabled = false;
				return false;
			}
			tabMain.Enabled = true;
			// The copy is fetched while the old workbook is still open; on failure the method
			// returns early and leaves it open.
			TmpExcelFileCasheItem cfcItem = GetFileFromCasheByID(excelFile.FileID, excelFile.PathToFile);
			if (null == cfcItem)
			{
				return false;
			}
			if (null != _ExcelBook)
			{
				((Excel._Workbook)_ExcelBook).Close(false, Type.Missing, Type.Missing);
				Marshal.ReleaseComObject(_ExcelBook);
				_ExcelBook = null;
			}
			try
			{
				// Errors while quitting Excel are swallowed so that the next open can still go
				// ahead.
				if (null != _excelApp)
				{
					_excelApp.Quit();
					_excelApp.DisplayAlerts = true;
					Marshal.ReleaseComObject(_excelApp);
					_excelApp = null;
				}
			}
			catch (Exception)
			{
			}
			GC.GetTotalMemory(true);
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
			return true;
		}

		public bool IsFailedOpenBook()
		{
			return _failed_book;
		}

		public bool IsOpenedExcelFile()
		{
			return null != _ExcelBook;
		}

		/// <summary>
		/// Opens the selected file's cached copy in a new hidden Excel and loads its named cells
		/// into the parameter lists. It returns false when nothing is selected, the copy is
		/// unavailable, Excel or the workbook fails to open, or Synhronize rejects either list.
		/// </summary>
		public bool OpenExcelFile()
		{
			if (!CloseExcelFile())
			{
				return false;
			}
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return false;
			}
			UpdateMainPropsGUI(excelFile);
			// CloseExcelFile already cached the copy, so this lookup normally hits the cache and
			// mainly checks again that the temp file still exists.
			TmpExcelFileCasheItem cfcItem = GetFileFromCasheByID(excelFile.FileID, excelFile.PathToFile);
			if (null == cfcItem)
			{
				return false;
			}
			try
			{
				// Creates Excel from its COM class id and keeps it hidden. The second argument of
				// Workbooks.Open is the link-update mode: 3 when the file's UpdateLinks flag is
				// set, otherwise 0.
				_excelApp = (Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
				_excelApp.Visible = false;
				_excelApp.DisplayAlerts = true;
				_ExcelBook = _excelApp.Workbooks.Open(cfcItem.PathToExcelFileName, excelFile.UpdateLinks ? 3 : 0);
			}
			catch (Exception ex)
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, nmMUI.nmMUISupport.csOpenExcelDocError + ex.Message,
												nmMUI.nmMUISupport.csOpenExcelDocCaption,
												MessageBoxButtons.OK, MessageBoxIcon.Error);
				_failed_book = true;
				return false;
			}
			// Разделим именованные ячейки на входные и выходные
			List<Excel.Name> lstInNames = new List<Excel.Name>();
			List<Excel.Name> lstOutNames = new List<Excel.Name>();
			// Only names that resolve to a range of exactly one cell become parameters; names
			// whose RefersToRange throws a COMException are skipped. For example, a name on a cell
			// holding 5 goes to inputs, a name on a cell with =A1*2 goes to outputs, and a name
			// covering A1:A3 is ignored.
			foreach (Excel.Name name in _ExcelBook.Names)
			{
				Excel.Range range = null;
				try
				{
					range = name.RefersToRange;
				}
				catch (COMException)
				{
				}
				if (null != range && range.Cells.Count == 1)
				{
					if (!(bool)range.HasFormula)
					{
						lstInNames.Add(name);
					}
					else
					{
						lstOutNames.Add(name);
					}
				}
			}
			// If either list fails Synhronize, the method stops before the list views are
			// refreshed.
			if (!Synhronize(lstInNames, excelFile.InParams))
			{
				return false;
			}
			if (!Synhronize(lstOutNames, excelFile.OutParams))
			{
				return false;
			}
			UpdateParams(lvParamsIn, excelFile.InParams);
			UpdateParams(lvParamsOut, excelFile.OutParams);
			return true;
		}

		/// <summary>
		/// Selecting a file opens it. _bTest_open suppresses this while AddExcelFileInternal
		/// controls the selection itself.
		/// </summary>
		private void lvExcelFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (_bTest_open)
			{
				return;
			}
			OpenExcelFile();
		}

		/// <summary>
		/// Maps the selected row's Tag back to a file, or returns null with no selection.
		/// MultiSelect is off, so only the first selected row is read.
		/// </summary>
		private nmShared.nmExcelFile GetCurrentExcelFile()
		{
			if (lvExcelFiles.SelectedItems.Count <= 0)
			{
				return null;
			}
			if (null == lvExcelFiles.SelectedItems[0])
			{
				return null;
			}
			UInt32 uiFileID = (UInt32)lvExcelFiles.SelectedItems[0].Tag;
			return _ExcelFiles.GetExcelFileByID(uiFileID);
		}

		/// <summary>
		/// Fills the general tab from the file, or with defaults when it is null: empty name,
		/// save-after-calc checked, update-links off, and empty macro and add-in lists. Setting
		/// Checked raises CheckedChanged but not Click, so the Click handlers do not write these
		/// values back.
		/// </summary>
		private void UpdateMainPropsGUI(nmShared.nmExcelFile ExcelFile)
		{
			if (null == (object)ExcelFile)
			{
				tbExcelFileName.Text = "";
				cbSaveFileAfterCalc.Checked = true;
				cbUpdateLinks.Checked = false;
				UpdateMacroesList(null);
				UpdateAddInsList(null);
				return;
			}
			tbExcelFileName.Text = ExcelFile.PathToFile;
			cbSaveFileAfterCalc.Checked = ExcelFile.SaveFileAfterCalc;
			cbUpdateLinks.Checked = ExcelFile.UpdateLinks;
			UpdateMacroesList(ExcelFile);
			UpdateAddInsList(ExcelFile);
		}

		/// <summary>
		/// Rebuilds the macro list from the file; a null file leaves the list empty.
		/// </summary>
		private void UpdateMacroesList(nmShared.nmExcelFile ExcelFile)
		{
			lbMacroesList.Items.Clear();
			if (null == (object)ExcelFile)
			{
				return;
			}

			lbMacroesList.BeginUpdate();
			for (int i = 0; i < ExcelFile.Macroes.Count(); i++)
			{
				lbMacroesList.Items.Add(ExcelFile.Macroes.GetExcelMacroByIndex(i));
			}
			lbMacroesList.EndUpdate();
		}

		/// <summary>
		/// Asks dlgMacroNameInput for a macro name, passing it the open workbook. A non-empty
		/// result is appended to the file's macros, and then the list is rebuilt.
		/// </summary>
		private void pbAddMacro_Click(object sender, System.EventArgs e)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			dlgMacroNameInput dlgMacro = new dlgMacroNameInput();
			dlgMacro.WrkBook = _ExcelBook;
			if (DialogResult.Cancel == dlgMacro.ShowDialog(this))
			{
				return;
			}
			if (dlgMacro.MacrosName.Length <= 0)
			{
				return;
			}
			excelFile.Macroes.AddExcelMacro(dlgMacro.MacrosName);
			UpdateMacroesList(excelFile);
		}

		private void UpdateParams(ListView lv, nmShared.nmExcelParams Params)
		{
			UpdateParams(lv, Params, null);
		}

		/// <summary>
		/// Clears the view even when Params is null, so passing null empties it. Each row shows the
		/// name, the sheet, the address without '$' ("$B$3" becomes "B3") and the default value or
		/// a blank. Its Tag is the nmExcelParam itself, which the selection handlers read back.
		/// When sEnsureVParamName matches, the last matching row is scrolled into view.
		/// </summary>
		private void UpdateParams(ListView lv, nmShared.nmExcelParams Params, string sEnsureVParamName)
		{
			lv.Items.Clear();
			if (null == (object)Params)
			{
				return;
			}
			lv.BeginUpdate();
			ListViewItem lviEnsureVisible = null;
			for (int i = 0; i < Params.Count(); i++)
			{
				nmShared.nmExcelParam param = Params.GetParamByIndex(i);
				ListViewItem lviNew = lv.Items.Add(param.ParamName);
				if (null != sEnsureVParamName && param.ParamName == sEnsureVParamName)
				{
					lviEnsureVisible = lviNew;
				}
				lviNew.Tag = param;
				lviNew.SubItems.Add(param.SheetName);
				lviNew.SubItems.Add(param.Address.Replace("$", ""));
				lviNew.SubItems.Add(null != param.ParamDefaultVal ? param.ParamDefaultVal.ToString() : "");
			}
			if (null != lviEnsureVisible)
			{
				lviEnsureVisible.EnsureVisible();
			}
			lv.EndUpdate();
		}

		#endregion

		#region Делегат обработки события выделения в листе Excel книги

		/// <summary>
		/// Signature used to marshal _ExcelBook_SheetSelectionChangeSafe onto the UI thread through
		/// Invoke.
		/// </summary>
		public delegate void _ExcelBook_SheetSelectionChangeDelegate(Excel.Range Target);

		#endregion


		#region Методы для работы с интерфейсами редакторов и параметров

		private void ClearLVSelection()
		{
			lvParamsIn.SelectedItems.Clear();
			lvParamsOut.SelectedItems.Clear();
		}

		/// <summary>
		/// Set while SelectParamInLV changes the tab and selection in code.
		/// tabExcelParams_SelectedIndexChanged then does not clear the new selection, and
		/// SelectParamInExcelByLv does not select the cell in Excel again.
		/// </summary>
		private bool _bSelectParamInLV = false;

		/// <summary>
		/// Switches to the input or output tab and selects the first row whose parameter matches
		/// param's coordinates by IsParamCoorEqual. If none matches, the list is left with no
		/// selection.
		/// </summary>
		private void SelectParamInLV(bool bIsInParam, nmShared.nmExcelParam param)
		{
			_bSelectParamInLV = true;

			tabExcelParams.SelectedTab = bIsInParam ? tbParamsIn : tpParamsOut;
			ListView lv = bIsInParam ? lvParamsIn : lvParamsOut;
			lv.SelectedItems.Clear();
			for (int i = 0; i < lv.Items.Count; i++)
			{
				ListViewItem lvi = lv.Items[i];
				nmShared.nmExcelParam tmpParam = (nmShared.nmExcelParam)lvi.Tag;
				if (tmpParam.IsParamCoorEqual(param))
				{
					lvi.Selected = true;
					break;
				}
			}
			_bSelectParamInLV = false;
		}

		/// <summary>
		/// Empties and disables the editor and detaches any parameter from pnlExcelEditors.Tag.
		/// tbName is cleared first, so the TextChanged checks raised by the next two lines stop at
		/// the empty name and never query the workbook, which may not be open.
		/// </summary>
		private void DisableExcelEditors()
		{
			tbName.Text = "";
			tbAdress.Text = "";
			tbDefVal.Text = "";
			tbName.Enabled = false;

			tbDefVal.Enabled = false;
			tbAdress.Enabled = false;
			pbAddParam.Enabled = false;
			pbRemoveParam.Enabled = false;
			pnlExcelEditors.Tag = null;
		}
		/// <summary>
		/// Placeholder shown in tbName while a new parameter has no name.
		/// CheckExcelEditorDisButStatus rejects it as a name, and tbName_Enter and tbName_Leave
		/// swap it in and out.
		/// </summary>
		public string csSetNameConst = nmMUI.nmMUISupport.csExcelFileEditorSetNameConst;

		/// <summary>
		/// The &amp;&amp; chain short-circuits, so EditorAddressIsCoorect, which reads the open
		/// workbook, runs only after the name and value checks pass. For example, name "Rate",
		/// value "0.5" and address "Data(C4)", with no formula in C4 of sheet Data, enable the
		/// button on the input tab.
		/// </summary>
		private void CheckExcelEditorDisButStatus()
		{
			pbAddParam.Enabled =
				   tbName.Text.Length > 0
				&& tbDefVal.Text.Length > 0
				&& tbName.Text != csSetNameConst
				&& EditorAddressIsCoorect(tbAdress.Text)
				;
		}

		/// <summary>
		/// Prepares the editor for a cell that is not yet a parameter: the placeholder name in gray
		/// italics, the address shown as sheet and cell, and the button labelled for adding. For
		/// example, sheet Data and "$C$4" give "Data(C4)". A new nmExcelParam for the cell goes
		/// into pnlExcelEditors.Tag; it joins a list only in pbAddParam_Click.
		/// </summary>
		private void InitExcelEditorsToNewParam(string sSheetName, string sAddress, string sDefVal)
		{

			// Загоним в редакторы дефолт-значения
			tbName.Text = csSetNameConst;
			tbName.ForeColor = SystemColors.GrayText;
			tbName.Font = new System.Drawing.Font(tbName.Font,
				System.Drawing.FontStyle.Italic);
			tbAdress.Text = sSheetName + "(" + sAddress.Replace("$", "") + ")";
			tbDefVal.Text = sDefVal;

			// Установим состояние для кнопки
			pbAddParam.Text = nmMUI.nmMUISupport.csExcelFileEditorAddButton;
			// А это параметр в реестре выделенных - будет добавлен автоматически, но пока его нету
			tbName.Enabled = true;
			tbDefVal.Enabled = true;
			// For a new parameter the address comes from the cell and cannot be edited. The button
			// stays disabled until a name is typed.
			tbAdress.Enabled = false;
			pbAddParam.Enabled = false;
			pbRemoveParam.Enabled = false;
			// Загоним в тэг для кнопки указатель на параметр, который должен быть добавлен
			nmShared.nmExcelParam param = new nmShared.nmExcelParam(sSheetName, sAddress, "", 0, sDefVal);
			pnlExcelEditors.Tag = param;

		}
		/// <summary>
		/// Prepares the editor for an existing parameter: its values shown in normal style and the
		/// button labelled for changing. The address is editable, so the parameter can be moved to
		/// another cell. pnlExcelEditors.Tag then refers to this parameter object.
		/// </summary>
		private void InitExcelEditorsToOldParam(bool bIsInParam, nmShared.nmExcelParam param)
		{

			// Загоним в редакторы значения
			tbName.Text = param.ParamName;
			tbName.ForeColor = SystemColors.WindowText;
			tbName.Font = new System.Drawing.Font(tbName.Font,
				System.Drawing.FontStyle.Regular);
			tbAdress.Text = param.SheetName + "(" + param.Address.Replace("$", "") + ")";
			tbDefVal.Text = param.ParamDefaultVal.ToString();

			// Установим состояние для кнопки
			tbAdress.Enabled = true;
			pbAddParam.Text = nmMUI.nmMUISupport.csExcelFileEditorChangeButton;
			// А это параметр в реестре текущих параметров
			tbName.Enabled = true;
			tbDefVal.Enabled = true;
			pbAddParam.Enabled = true;
			pbRemoveParam.Enabled = true;
			// Загоним в тэг для кнопки указатель на параметр, в отношении которого принимается решение
			pnlExcelEditors.Tag = param;

		}

		/// <summary>
		/// Used when the parameter's sheet is not in the workbook: the name and value are locked
		/// and only removal is enabled. The address stays editable. Editing it runs
		/// CheckExcelEditorDisButStatus, which can enable the change button once the address
		/// resolves.
		/// </summary>
		private void InitExcelEditorsToErrorParam(bool bIsInParam, nmShared.nmExcelParam param)
		{

			// Загоним в редакторы значения
			tbName.Text = param.ParamName;
			tbName.ForeColor = SystemColors.WindowText;
			tbName.Font = new System.Drawing.Font(tbName.Font,
				System.Drawing.FontStyle.Regular);
			tbAdress.Text = param.SheetName + "(" + param.Address.Replace("$", "") + ")";
			tbDefVal.Text = param.ParamDefaultVal.ToString();
			// Установим состояние для кнопки
			tbAdress.Enabled = true;
			pbAddParam.Text = nmMUI.nmMUISupport.csExcelFileEditorChangeButton;
			// А это параметр в реестре текущих параметров
			tbName.Enabled = false;
			tbDefVal.Enabled = false;
			pbAddParam.Enabled = false;
			pbRemoveParam.Enabled = true;
			// Загоним в тэг для кнопки указатель на параметр, в отношении которого принимается решение
			pnlExcelEditors.Tag = param;
		}
		#endregion

		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}
		#region Вспомогательные методы для работы с GUI

		/// <summary>
		/// Shared by the TextChanged events of both tbName and tbDefVal.
		/// </summary>
		private void tbName_TextChanged(object sender, System.EventArgs e)
		{
			CheckExcelEditorDisButStatus();
		}

		#region Работа с адресом активного редактора параметра

		/// <summary>
		/// Returns the text before the last '(' of an editor address; without a '(' it returns an
		/// empty string. For example, "Data(C4)" gives "Data" and "Q(1)(B2)" gives "Q(1)".
		/// </summary>
		private string GetSheetNameFromEditorAdress(string sEditorAdress)
		{
			int iSepPos = sEditorAdress.LastIndexOf('(');
			if (-1 == iSepPos)
			{
				return "";
			}
			return sEditorAdress.Substring(0, iSepPos);
		}
		/// <summary>
		/// Returns the text between the last '(' and the last ')'; for example, "Data(C4)" gives
		/// "C4". It returns an empty string when the '(' is missing, or when the ')' is missing or
		/// comes before it, as in "Data(C4".
		/// </summary>
		private string GetCoorFromEditorAdress(string sEditorAdress)
		{
			int iSepPos = sEditorAdress.LastIndexOf('(');
			if (-1 == iSepPos)
			{
				return "";
			}
			int iCloseSepPos = sEditorAdress.LastIndexOf(')');
			if (iCloseSepPos < iSepPos)
			{
				return "";
			}
			return sEditorAdress.Substring(iSepPos + 1, iCloseSepPos - iSepPos - 1);
		}
		/// <summary>
		/// True only when the sheet and cell text are present, a worksheet with exactly that name
		/// exists, and get_Range accepts the cell text. The cell must also be formula-free unless
		/// the output tab is selected. Worksheets are indexed from 1 as in COM, and any exception
		/// from Excel counts as false.
		/// </summary>
		private bool EditorAddressIsCoorect(string sEditorAdress)
		{
			string sSheetName = GetSheetNameFromEditorAdress(sEditorAdress);
			if (sSheetName == "")
			{
				return false;
			}
			string sCoor = GetCoorFromEditorAdress(sEditorAdress);
			if (sCoor == "")
			{
				return false;
			}
			for (int i = 1; i <= _ExcelBook.Worksheets.Count; i++)
			{
				Excel.Worksheet wsSheet = _ExcelBook.Worksheets[i];
				if (wsSheet.Name == sSheetName)
				{
					try
					{
						Excel.Range reg = wsSheet.get_Range(sCoor, Type.Missing);
						// Excel работает в режиме корректировки
						if (reg.HasFormula && tabExcelParams.SelectedTab != tpParamsOut)
						{
							return false;
						}
						return true;
					}
					catch
					{
						return false;
					}
				}
			}
			return false;
		}
		#endregion

		/// <summary>
		/// Saves the editor into the parameter held in pnlExcelEditors.Tag. The mode comes from
		/// pbAddParam's text: the add label set by InitExcelEditorsToNewParam adds the parameter to
		/// the selected tab's list, and any other label changes it in place. The name must not
		/// contain the separator character, must not clash with other names, and must pass
		/// RaiseCheckParamNames.
		/// </summary>
		private void pbAddParam_Click(object sender, System.EventArgs e)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			nmShared.nmExcelParam param = (nmShared.nmExcelParam)pnlExcelEditors.Tag;
			if (tbName.Text.IndexOf(nmShared.DataMarkConsts.cchrSeparator) > -1)
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, String.Format(nmMUI.nmMUISupport.csAddExcelParamBadSymbolErr,
												tbName.Text,
												nmShared.DataMarkConsts.cchrSeparator),
												nmMUI.nmMUISupport.csAddExcelParamCaption,
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
				return;
			}
			if (_ExcelFiles.IsParamNamePresent(tbName.Text, param))
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, String.Format(nmMUI.nmMUISupport.csAddExcelParamNameAllreadyUsedErr, tbName.Text),
												nmMUI.nmMUISupport.csAddExcelParamCaption,
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
				return;
			}
			if (!RaiseCheckParamNames(_ExcelFiles.GetParamNamesArray(tbName.Text, param)))
			{
				return;
			}
			// Перемещаем ?
			if (pbAddParam.Text != nmMUI.nmMUISupport.csExcelFileEditorAddButton)
			{
				// Убедимся, что параметр не используется в расчетах, в противном
				// случае - это перемещение недопустимо
				if (IsUsedParam(param.ParamName))
				{
					nmWinControls.nmMessageBox.Show(this.ActuallyParent, String.Format(nmMUI.nmMUISupport.csRemoveExcelParamAllreadyUsedErr, param.ParamName),
													nmMUI.nmMUISupport.csRemoveExcelParamCaption,
													MessageBoxButtons.OK,
													MessageBoxIcon.Error);
					return;
				}
			}
			// Сохраняем текущее значение
			param.ParamName = tbName.Text;
			param.ParamDefaultVal = tbDefVal.Text;

			// Считываем отображение листа
			if (pbAddParam.Text != nmMUI.nmMUISupport.csExcelFileEditorAddButton)
			{
				// In change mode an address that does not resolve is ignored. The parameter keeps
				// its cell, while the new name and value still apply.
				if (EditorAddressIsCoorect(tbAdress.Text))
				{
					string sSheetName = GetSheetNameFromEditorAdress(tbAdress.Text);
					string sAddress = GetCoorFromEditorAdress(tbAdress.Text);
					param.Address = sAddress;
					param.SheetName = sSheetName;
				}
			}
			if (pbAddParam.Text == nmMUI.nmMUISupport.csExcelFileEditorAddButton)
			{
				if (tabExcelParams.SelectedTab == tbParamsIn)
				{
					// After adding, the editor switches to change mode for the same object. Its
					// row is selected under the _bSelectParamInLV guard, so Excel's selection is
					// not moved again.
					excelFile.InParams.AddParam(param);
					UpdateParams(lvParamsIn, excelFile.InParams, param.ParamName);
					InitExcelEditorsToOldParam(true, param);
					SelectParamInLV(true, param);
				}
				if (tabExcelParams.SelectedTab == tpParamsOut)
				{
					excelFile.OutParams.AddParam(param);
					UpdateParams(lvParamsOut, excelFile.OutParams, param.ParamName);
					InitExcelEditorsToOldParam(false, param);
					SelectParamInLV(false, param);
				}
			}
			else
			{
				// A change may affect either list, so both are rebuilt.
				UpdateParams(lvParamsIn, excelFile.InParams);
				UpdateParams(lvParamsOut, excelFile.OutParams);
			}
		}

		/// <summary>
		/// Removes the parameter in pnlExcelEditors.Tag unless it is in use. The input list is
		/// searched first by sheet and address, then the output list. When neither holds the
		/// parameter, nothing changes and the editor stays as it is.
		/// </summary>
		private void pbRemoveParam_Click(object sender, System.EventArgs e)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			nmShared.nmExcelParam param = (nmShared.nmExcelParam)pnlExcelEditors.Tag;
			// Убедимся, что параметр не используется в расчетах, в противном
			// случае - это удаление недопустимо
			if (IsUsedParam(param.ParamName))
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, String.Format(nmMUI.nmMUISupport.csRemoveExcelParamAllreadyUsedErr, param.ParamName),
				                                nmMUI.nmMUISupport.csRemoveExcelParamCaption,
												MessageBoxButtons.OK,
												MessageBoxIcon.Error);
				return;
			}
			// Определим, откуда
			bool bIsInputParam = true;
			if (null == excelFile.InParams.GetParamByCoor(param.SheetName, param.Address))
			{
				if (null != excelFile.OutParams.GetParamByCoor(param.SheetName, param.Address))
				{
					bIsInputParam = false;
				}
				else
				{
					return;
				}
			}
			// и удаляем
			if (bIsInputParam)
			{
				excelFile.InParams.RemoveParamByCoor(param.SheetName, param.Address);
				UpdateParams(lvParamsIn, excelFile.InParams);
			}
			else
			{
				excelFile.OutParams.RemoveParamByCoor(param.SheetName, param.Address);
				UpdateParams(lvParamsOut, excelFile.OutParams);
			}
			DisableExcelEditors();
		}

		private void lvParamsIn_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectParamInExcelByLv(lvParamsIn);
		}

		/// <summary>
		/// Mirrors a row selection into Excel: it activates the parameter's sheet, selects its cell
		/// and loads the editor in change mode. It is skipped while _bSelectParamInLV is set, with
		/// nothing selected, or with no workbook open. When no sheet has that name, the editor is
		/// loaded in error mode instead.
		/// </summary>
		private void SelectParamInExcelByLv(ListView lv)
		{
			if (_bSelectParamInLV)
			{
				return;
			}
			if (lv.SelectedItems.Count <= 0)
			{
				return;
			}
			if (null == _ExcelBook)
			{
				return;
			}
			// Set before the cell is selected, so that _ExcelBook_SheetSelectionChange, on its
			// next call, clears the flag and runs the safe handler directly instead of going
			// through Invoke.
			_bNoInvoc = true;
			ListViewItem lvi = lv.SelectedItems[0];
			nmShared.nmExcelParam param = (nmShared.nmExcelParam)lvi.Tag;
			// Найдем лист по имени
			for (int i = 1; i <= _ExcelBook.Worksheets.Count; i++)
			{
				Excel.Worksheet wsSheet = _ExcelBook.Worksheets[i];
				if (wsSheet.Name == param.SheetName)
				{
					wsSheet.Activate();
					Excel.Range reg = wsSheet.get_Range(param.Address, Type.Missing);
					reg.Select();
					InitExcelEditorsToOldParam((lv == lvParamsIn), param);
					return;
				}
			}
			InitExcelEditorsToErrorParam((lv == lvParamsIn), param);
		}

		private void lvParamsOut_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SelectParamInExcelByLv(lvParamsOut);
		}

		/// <summary>
		/// Set by SelectParamInExcelByLv so that the selection change it causes is handled without
		/// Invoke.
		/// </summary>
		bool _bNoInvoc;

		/// <summary>
		/// Handles Excel's selection change. The unflagged path uses Invoke, which blocks until the
		/// UI thread has run _ExcelBook_SheetSelectionChangeSafe, so Target is released only after
		/// it has been used.
		/// </summary>
		private void _ExcelBook_SheetSelectionChange(object Sh, Excel.Range Target)
		{
			if (_bNoInvoc)
			{
				_bNoInvoc = false;
				_ExcelBook_SheetSelectionChangeSafe(Target);
				return;
			}
			else
			{
				this.Invoke(new _ExcelBook_SheetSelectionChangeDelegate(_ExcelBook_SheetSelectionChangeSafe), new object[] { Target });
			}
			Marshal.ReleaseComObject(Target);
			Target = null;
		}

		#endregion

		#region Методы для работы с параметрами входных файлов

		// Загрузим список файлов
		public void LoadExcelFiles(nmShared.nmExcelFile ExcelFile = null)
		{
			// Настроим список
			UpdateExcelFilesList();
			// Выделим в списке тот, которого имеем
			if (ExcelFile == null)
			{
				return;
			}
			// Выделим переданный
			foreach (ListViewItem lvItem in lvExcelFiles.Items)
			{
				// Selecting the row raises SelectedIndexChanged, which opens the file. The first
				// row with a matching FileID is chosen.
				if ((UInt32)(lvItem.Tag) == ExcelFile.FileID)
				{
					lvItem.Selected = true;
					return;
				}
			}
		}
		/// <summary>
		/// Fills the list. A lone file is selected at once, which opens it through the selection
		/// handler.
		/// </summary>
		private void dlgExcelProjectEditor_Load(object sender, System.EventArgs e)
		{
			LoadExcelFiles();
			if (lvExcelFiles.Items.Count == 1)
			{
				lvExcelFiles.Items[0].Selected = true;
			}
		}
		#endregion


		/// <summary>
		/// Click fires only when the user toggles the box, so the flag is stored only then.
		/// </summary>
		private void cbSaveFileAfterCalc_Click(object sender, System.EventArgs e)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			excelFile.SaveFileAfterCalc = cbSaveFileAfterCalc.Checked;
		}

		public event CheckParamNamesEventHandler hCheckParamNames;

		// Определим оболочку для возбуждания события проверки имен параметров
		public bool RaiseCheckParamNames(Object oParamNames)
		{
			// Invokes the handlers through MTDelegate.Invoke and casts the result to Boolean. With
			// no subscriber the answer is false, which pbAddParam_Click treats as a refusal.
			if (null != hCheckParamNames)
			{
				return (Boolean)nmShared.MTDelegate.Invoke(hCheckParamNames, new object[] { oParamNames });
			}

			return false;
		}

		public event ChangeParamNameEventHandler hChangeParamName;

		// Определим оболочку для возбуждания события изменения имени параметра
		public bool RaiseChangeParamName(nmShared.nmExcelParam param)
		{
			// Same pattern for renames: false when no handler is attached.
			if (null != hChangeParamName)
			{
				return (Boolean)nmShared.MTDelegate.Invoke(hChangeParamName, new object[] { param });
			}

			return false;
		}

		/// <summary>
		/// Removes every selected macro by its displayed text. The list is rebuilt only after the
		/// loop, so SelectedItems does not change while it is iterated.
		/// </summary>
		private void pbDelete_Click(object sender, System.EventArgs e)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			for (int i = 0; i < lbMacroesList.SelectedItems.Count; i++)
			{
				excelFile.Macroes.RemoveExcelMacroByName(lbMacroesList.SelectedItems[i].ToString());
			}
			UpdateMacroesList(excelFile);
		}

		/// <summary>
		/// Delete is enabled only while at least one macro is selected.
		/// </summary>
		private void lbMacroesList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pbDelete.Enabled = (lbMacroesList.SelectedItems.Count > 0);
		}

		private void cbSaveFileAfterCalc_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Stored on the file but takes effect only at the next open, because OpenExcelFile passes
		/// the flag to Workbooks.Open.
		/// </summary>
		private void cbUpdateLinks_Click(object sender, System.EventArgs e)
		{
			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			excelFile.UpdateLinks = cbUpdateLinks.Checked;
		}

		/// <summary>
		/// Also wired to MouseEnter, so hovering clears the placeholder just as focus does; real
		/// text is left alone.
		/// </summary>
		private void tbName_Enter(object sender, System.EventArgs e)
		{
			if (tbName.Text == csSetNameConst)
			{
				tbName.Text = "";
				tbName.ForeColor = SystemColors.WindowText;
				tbName.Font = new System.Drawing.Font(tbName.Font,
					System.Drawing.FontStyle.Regular);
			}
		}

		/// <summary>
		/// Also wired to MouseLeave. The Focused test keeps the placeholder from coming back while
		/// the user is still in the box, and a disabled box, as after DisableExcelEditors, stays
		/// empty.
		/// </summary>
		private void tbName_Leave(object sender, System.EventArgs e)
		{
			if (tbName.Text == "" && tbName.Enabled == true
				&& tbName.Focused == false)
			{
				tbName.Text = csSetNameConst;
				tbName.ForeColor = SystemColors.GrayText;
				tbName.Font = new System.Drawing.Font(tbName.Font,
					System.Drawing.FontStyle.Italic);
			}
		}

		/// <summary>
		/// Clears the selection in both lists and checks the button again, because
		/// EditorAddressIsCoorect accepts formula cells only while the output tab is selected.
		/// </summary>
		private void tabExcelParams_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Должны успеть при Selecting-е вызвать обработчик
			if (_bSelectParamInLV)
			{
				return;
			}
			// Если текущее выделение есть - его нужно снять, так как текущее выделение не в том табе
			if (lvParamsIn.SelectedItems.Count > 0)
			{
				lvParamsIn.SelectedItems.Clear();
			}
			if (lvParamsOut.SelectedItems.Count > 0)
			{
				lvParamsOut.SelectedItems.Clear();
			}
			CheckExcelEditorDisButStatus();
		}

		private void dlgExcelProjectEditor_Closed(object sender, System.EventArgs e)
		{
			// Excel is closed before the temp copies are deleted, because the open workbook still
			// uses its file. The selection is cleared first, so CloseExcelFile closes the workbook
			// and quits Excel without fetching the selected file's copy again.
			lvExcelFiles.SelectedItems.Clear();
			CloseExcelFile();
			ClearCashedExcelFiles();
		}
		/// <summary>
		/// Lets the user pick add-ins through the open workbook's Excel instance. Picks already in
		/// the file are skipped and the others are appended. It returns before the try block when
		/// no workbook is open, and the finally block releases the Application reference taken from
		/// the workbook.
		/// </summary>
		private void pbAddInsSelect_Click(object sender, System.EventArgs e)
		{
			// Если мы еще не открыли книгу ?
			if (null == _ExcelBook)
			{
				return;
			}

			Excel.Application excelApp = null;
			try
			{
				excelApp = _ExcelBook.Application;

				nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
				ArrayList alUsedAddIns = new ArrayList();
				for (int i = 0; i < excelFile.AddIns.Count(); i++)
				{
					alUsedAddIns.Add(excelFile.AddIns.GetExcelAddInByIndex(i));
				}
				dlgAddInsSelect dlgAddIns = new dlgAddInsSelect();
				dlgAddIns.ExcelApp = excelApp;
				dlgAddIns.UsedAddIns = alUsedAddIns;
				if (DialogResult.Cancel == dlgAddIns.ShowDialog(this))
				{
					return;
				}

				ArrayList alAddInsList = dlgAddIns.UsedAddIns;
				for (int i = 0; i < alAddInsList.Count; i++)
				{
					stAddIn stAI = (stAddIn)alAddInsList[i];
					if (!excelFile.AddIns.IsAddPresent(stAI.sName))
					{
						excelFile.AddIns.AddExcelAddIn(stAI.sName);
					}
				}
				UpdateAddInsList(excelFile);
			}
			finally
			{
                Marshal.ReleaseComObject(excelApp);
                excelApp = null;
			}
		}

		/// <summary>
		/// Same rebuild as UpdateMacroesList, for add-ins; a null file leaves the list empty.
		/// </summary>
		private void UpdateAddInsList(nmShared.nmExcelFile ExcelFile)
		{
			lbAddInsList.Items.Clear();
			if (null == (object)ExcelFile)
			{
				return;
			}

			lbAddInsList.BeginUpdate();
			for (int i = 0; i < ExcelFile.AddIns.Count(); i++)
			{
				lbAddInsList.Items.Add(ExcelFile.AddIns.GetExcelAddInByIndex(i));
			}
			lbAddInsList.EndUpdate();
		}

		private void lbAddInsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pbAddInsRemove.Enabled = (lbAddInsList.SelectedItems.Count > 0);
		}

		/// <summary>
		/// Needs an open workbook. Removes each selected add-in by its displayed text; the list is
		/// rebuilt after the loop, so the selection stays stable while it is iterated.
		/// </summary>
		private void pbAddInsRemove_Click(object sender, System.EventArgs e)
		{
			if (_ExcelBook == null)
			{
				return;
			}

			nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
			if (null == (object)excelFile)
			{
				return;
			}
			for (int i = 0; i < lbAddInsList.SelectedItems.Count; i++)
			{
				excelFile.AddIns.RemoveExcelAddInByName(lbAddInsList.SelectedItems[i].ToString());
			}
			UpdateAddInsList(excelFile);
		}

		/// <summary>
		/// Owner for message boxes: the wait dialog while it is visible, because this form is
		/// blocked behind it, and otherwise this form.
		/// </summary>
		private nmForm ActuallyParent
		{
			get
			{
				if (!_Dlg.Visible)
				{
					return this;
				}
				else
				{
					return _Dlg;
				}
			}
		}

		/// <summary>
		/// Picks a new path for the selected file once Excel is found to be installed. A local
		/// connection in _mi.IP gets an OpenFileDialog; otherwise the remote file browser is used,
		/// unless a browser singleton already exists. Either way the chosen path goes to
		/// AddExcelFileInternal.
		/// </summary>
		private void pbLoad_Click(object sender, System.EventArgs e)
		{
			// Проверка, что Excel установлен в системе
			if (!nmExcelHelper.CheckExcelInstallation())
			{
				nmWinControls.nmMessageBox.Show(this.ActuallyParent, nmMUI.nmMUISupport.csCheckExcelWaring,
															nmMUI.nmMUISupport.csCheckExcelCaption,
															MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (nmShared.lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
			{
				using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
				{
					openFileDialog.Title = nmWinControls.nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
					openFileDialog.CheckPathExists = true;
					openFileDialog.CheckFileExists = true;
					openFileDialog.RestoreDirectory = true;
					openFileDialog.Filter = nmMUI.nmMUISupport.csExcelFilters;
					openFileDialog.FilterIndex = 1;
					if (openFileDialog.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}

					string sExcelFileName = openFileDialog.FileName;

					AddExcelFileInternal(sExcelFileName);
				}
			}
			else
			{
				if (nmNetworkTools.nmNetFileBrowser.Singleton != null)
					return;

				using (nmNetworkTools.nmNetFileBrowser nfbBrowser = new nmNetworkTools.nmNetFileBrowser(nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule))
				{
					nfbBrowser.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
					if (DialogResult.OK != nfbBrowser.ShowDialog(this))
					{
						return;
					}
					string sFileName = nfbBrowser.RemoteFullFileName;

					AddExcelFileInternal(sFileName);
				}
			}
		}

		/// <summary>
		/// Метод добавления excel файла в список
		/// </summary>
		/// <param name="sFileName"></param>
		private void AddExcelFileInternal(string sFileName)
		{
				// Needs a selected file, because excelFile is used at once. The path is changed
				// first. In the usual case the old copy is still cached under the FileID, so
				// CloseExcelFile just closes Excel, and RemoveFileFromCasheByID then deletes that
				// copy so that OpenExcelFile fetches the new path.
				nmShared.nmExcelFile excelFile = GetCurrentExcelFile();
				string sPrevFileName = excelFile.PathToFile;
				excelFile.PathToFile = sFileName;

				int iCurrIdx = -1;
				if (lvExcelFiles.SelectedIndices.Count > 0)
				{
					iCurrIdx = lvExcelFiles.SelectedIndices[0];
				}

				CloseExcelFile();
				RemoveFileFromCasheByID(excelFile.FileID);

				// Keeps the selection handler from opening the file again while this method
				// changes the list and its selection.
				_bTest_open = true;
				try
				{
					if (!OpenExcelFile())
					{
						// On failure the copy fetched for the new path is discarded and the old
						// path is restored. The old file is then fetched again so the cache holds
						// it, and the workbook stays closed.
						CloseExcelFile();
						RemoveFileFromCasheByID(excelFile.FileID);
						excelFile.PathToFile = sPrevFileName;
						UpdateMainPropsGUI(excelFile);
						GetFileFromCasheByID(excelFile.FileID, excelFile.PathToFile);
					}
					else
					{
						// Rebuilding shows the new path; the selection it drops is restored in the
						// finally block.
						UpdateExcelFilesList();
					}
				}
				finally
				{
					// Selects the row again by its earlier index while _bTest_open is still true,
					// so the highlight returns without reopening the workbook. For example, if row
					// 2 was selected, row 2 is selected again after the rebuild.
					if (-1 != iCurrIdx)
					{
						lvExcelFiles.Items[iCurrIdx].Selected = true;
					}
					_bTest_open = false;
				}
		}

		/// <summary>
		/// True while AddExcelFileInternal runs; lvExcelFiles_SelectedIndexChanged reads it.
		/// </summary>
		private bool _bTest_open = false;

		private void tbAdress_TextChanged(object sender, System.EventArgs e)
		{
			CheckExcelEditorDisButStatus();
		}

		/// <summary>
		/// Enter in the value box runs the same handler as the button.
		/// </summary>
		private void tbDefVal_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				pbAddParam_Click(pbAddParam, null);
			}
		}

		/// <summary>
		/// Enter in the name box moves focus to the value box.
		/// </summary>
		private void tbName_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				tbDefVal.Focus();
			}
		}
	}
}
