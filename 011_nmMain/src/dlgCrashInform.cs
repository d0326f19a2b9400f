/*
 * Lets the user choose which calculation errors of a project are reported: all, none, or only the
 * checked entries of a list, and whether errors missing from that list are reported. Init copies
 * the project's crash-info entries for the selected task into a checked list view, with each item
 * carrying its entry in Tag, and sets the radio buttons from the project's settings. While
 * selective mode is off, the list items are moved into m_clnLvi and the view is emptied; turning
 * the mode back on restores them. Removals and check changes affect only the view until OK, when
 * ApplyChanges rebuilds the project's list and writes both modes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using nmWinControls;
using nmProjInfo;
using nmShared;
using nmMUI;

namespace nmMain
{
	/// <summary>
	/// Summary description for dlgCrashInform.
	/// </summary>
	public class dlgCrashInform: nmForm
	{
		#region Fields
		/// <summary>
		/// Designer-created controls; the texts and help strings the designer gives them are
		/// replaced by localized values once the constructor has run.
		/// </summary>
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.GroupBox gbxInfoList;
		private System.Windows.Forms.RadioButton rbShowAll;
		private System.Windows.Forms.RadioButton rbHideAll;
		private System.Windows.Forms.RadioButton rbShowList;
		private System.Windows.Forms.ColumnHeader clnStatus;
		private System.Windows.Forms.ColumnHeader clnModel;
		private System.Windows.Forms.ColumnHeader clnFile;
		private System.Windows.Forms.ColumnHeader clnParam;
		private System.Windows.Forms.ColumnHeader clnRefPoint;
		private System.Windows.Forms.Button pbSelectAll;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button pbDeselectAll;
		private System.Windows.Forms.TextBox txtInfo;
		/// <summary>
		/// Checked list of entries; each item's Tag holds its nmCrashInfo, and its Checked state
		/// goes back into that entry only in ApplyChanges.
		/// </summary>
		private System.Windows.Forms.ListView lvInfo;
		private System.Windows.Forms.RadioButton rbUnknownHide;
		private System.Windows.Forms.RadioButton rbUnknownShow;
		private System.Windows.Forms.GroupBox gbxUnknown;
		private System.Windows.Forms.ContextMenuStrip mnuListView;
		private System.Windows.Forms.ToolStripMenuItem mniRemove;
		private System.Windows.Forms.ToolStripMenuItem mniClear;
		private System.Windows.Forms.Button pbRemove;
		private System.Windows.Forms.Button pbClear;

		/// <summary>
		/// Holds the context menu and tooltip created in InitializeComponent, so Dispose releases
		/// them with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Curent project info obj.
		/// </summary>
		protected nmProjInfo.nmProjInfoCls m_ProjInfo;

		/// <summary>
		/// Null or the collection that copy of listview items collection.
		/// </summary>
		protected nmCollection m_clnLvi;
		#endregion

		#region Ctor
		/// <summary>
		/// Initializes the new instanse of the class.
		/// </summary>
		public dlgCrashInform()
		{
            // Without a project the list stays empty and the radio buttons keep the designer
            // defaults: selective diagnosis, and diagnose errors not in the list.
            Init(null);
            InitTextValuesnmMaindlgCrashInform();
            InitHelpTextValuesnmMaindlgCrashInform();
		}
        /// <summary>
        /// Loads the entries and both modes from pi; the localized texts are applied here after
        /// Init has already applied them once.
        /// </summary>
        public dlgCrashInform(nmProjInfo.nmProjInfoCls pi)
		{
			Init(pi);
            InitTextValuesnmMaindlgCrashInform();
            InitHelpTextValuesnmMaindlgCrashInform();
		}
		#endregion

        private void InitHelpTextValuesnmMaindlgCrashInform()
        {
            // Points help at the current language's file instead of the designer's HelpNamespace;
            // the first five controls get their own keywords, and the rest share the group box's
            // keyword.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbCancel_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbOk, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbOk, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbOk_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbShowAll, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbShowAll, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbShowAll, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbShowAll_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbHideAll, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbHideAll, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbHideAll, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbHideAll_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbShowList, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbShowList, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbShowList, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbShowList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbSelectAll, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbSelectAll_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbSelectAll, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbSelectAll, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(pbDeselectAll, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbDeselectAll_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbDeselectAll, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbDeselectAll, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(txtInfo, nmMUISupportHelp.nmMain_dlgCrashInform_TextBox_txtInfo_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(txtInfo, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(txtInfo, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(lvInfo, nmMUISupportHelp.nmMain_dlgCrashInform_ListView_lvInfo_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(lvInfo, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(lvInfo, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbUnknownHide, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbUnknownHide_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbUnknownHide, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbUnknownHide, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(rbUnknownShow, nmMUISupportHelp.nmMain_dlgCrashInform_RadioButton_rbUnknownShow_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(rbUnknownShow, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(rbUnknownShow, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
             helpProvider.SetHelpString(pbRemove, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbRemove_helpProvider_HelpString);
             helpProvider.SetHelpNavigator(pbRemove, System.Windows.Forms.HelpNavigator.Topic);
             helpProvider.SetHelpKeyword(pbRemove, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
             helpProvider.SetHelpString(pbClear, nmMUISupportHelp.nmMain_dlgCrashInform_Button_pbClear_helpProvider_HelpString);
             helpProvider.SetHelpNavigator(pbClear, System.Windows.Forms.HelpNavigator.Topic);
             helpProvider.SetHelpKeyword(pbClear, nmMUISupportHelp.nmMain_dlgCrashInform_GroupBox_gbxInfoList_helpProvider_HelpKeyword);
         }
        private void InitTextValuesnmMaindlgCrashInform()
        {
             // Replaces the designer's texts with localized strings for the caption, buttons,
             // radio buttons, column headers and menu items.
             this.Text = nmMUISupportForm.nmMain_dlgCrashInform_Text;
             pbCancel.Text = nmMUISupportForm.nmMain_dlgCrashInform_Button_pbCancel_Text;
             pbOk.Text = nmMUISupportForm.nmMain_dlgCrashInform_Button_pbOk_Text;
             gbxInfoList.Text = nmMUISupportForm.nmMain_dlgCrashInform_GroupBox_gbxInfoList_Text;
             rbShowAll.Text = nmMUISupportForm.nmMain_dlgCrashInform_RadioButton_rbShowAll_Text;
             rbHideAll.Text = nmMUISupportForm.nmMain_dlgCrashInform_RadioButton_rbHideAll_Text;
             rbShowList.Text = nmMUISupportForm.nmMain_dlgCrashInform_RadioButton_rbShowList_Text;
             pbSelectAll.Text = nmMUISupportForm.nmMain_dlgCrashInform_Button_pbSelectAll_Text;
             lblInfo.Text = nmMUISupportForm.nmMain_dlgCrashInform_Label_lblInfo_Text;
             pbDeselectAll.Text = nmMUISupportForm.nmMain_dlgCrashInform_Button_pbDeselectAll_Text;
             rbUnknownHide.Text = nmMUISupportForm.nmMain_dlgCrashInform_RadioButton_rbUnknownHide_Text;
             rbUnknownShow.Text = nmMUISupportForm.nmMain_dlgCrashInform_RadioButton_rbUnknownShow_Text;
             gbxUnknown.Text = nmMUISupportForm.nmMain_dlgCrashInform_GroupBox_gbxUnknown_Text;
             pbRemove.Text = nmMUISupportForm.nmMain_dlgCrashInform_Button_pbRemove_Text;
             pbClear.Text = nmMUISupportForm.nmMain_dlgCrashInform_Button_pbClear_Text;
             clnStatus.Text = nmMUISupportForm.nmMain_dlgCrashInform_ColumnHeader_clnStatus_Text;
             clnModel.Text = nmMUISupportForm.nmMain_dlgCrashInform_ColumnHeader_clnModel_Text;
             clnFile.Text = nmMUISupportForm.nmMain_dlgCrashInform_ColumnHeader_clnFile_Text;
             clnParam.Text = nmMUISupportForm.nmMain_dlgCrashInform_ColumnHeader_clnParam_Text;
             clnRefPoint.Text = nmMUISupportForm.nmMain_dlgCrashInform_ColumnHeader_clnRefPoint_Text;
             mniRemove.Text = nmMUISupportForm.nmMain_dlgCrashInform_MenuItem_mniRemove_Text;
             mniClear.Text = nmMUISupportForm.nmMain_dlgCrashInform_MenuItem_mniClear_Text;
         }

		#region Public methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposing the container also frees the components registered with it, such as
			// mnuListView and toolTip.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Code Generated by the Windows Form Designer
		/// <summary>
		/// Designer layout. rbShowList is checked before its CheckedChanged handler is attached, so
		/// building the form does not run that handler. pbOk and pbCancel carry DialogResult values
		/// and are the accept and cancel buttons, so Enter and Escape close the dialog, and Enter
		/// first raises pbOk's Click and with it ApplyChanges.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			pbCancel = new System.Windows.Forms.Button();
			pbOk = new System.Windows.Forms.Button();
			helpProvider = new System.Windows.Forms.HelpProvider();
			pbClear = new System.Windows.Forms.Button();
			pbRemove = new System.Windows.Forms.Button();
			gbxUnknown = new System.Windows.Forms.GroupBox();
			rbUnknownHide = new System.Windows.Forms.RadioButton();
			rbUnknownShow = new System.Windows.Forms.RadioButton();
			txtInfo = new System.Windows.Forms.TextBox();
			lblInfo = new System.Windows.Forms.Label();
			pbDeselectAll = new System.Windows.Forms.Button();
			pbSelectAll = new System.Windows.Forms.Button();
			lvInfo = new System.Windows.Forms.ListView();
			clnStatus = new System.Windows.Forms.ColumnHeader();
			clnModel = new System.Windows.Forms.ColumnHeader();
			clnFile = new System.Windows.Forms.ColumnHeader();
			clnParam = new System.Windows.Forms.ColumnHeader();
			clnRefPoint = new System.Windows.Forms.ColumnHeader();
			mnuListView = new System.Windows.Forms.ContextMenuStrip(components);
			mniRemove = new System.Windows.Forms.ToolStripMenuItem();
			mniClear = new System.Windows.Forms.ToolStripMenuItem();
			rbShowAll = new System.Windows.Forms.RadioButton();
			rbHideAll = new System.Windows.Forms.RadioButton();
			rbShowList = new System.Windows.Forms.RadioButton();
			gbxInfoList = new System.Windows.Forms.GroupBox();
			toolTip = new System.Windows.Forms.ToolTip(components);
			gbxUnknown.SuspendLayout();
			mnuListView.SuspendLayout();
			gbxInfoList.SuspendLayout();
			SuspendLayout();
			// 
			// pbCancel
			// 
			pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			helpProvider.SetHelpKeyword(pbCancel, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			pbCancel.Location = new System.Drawing.Point(835, 611);
			pbCancel.Name = "pbCancel";
			helpProvider.SetShowHelp(pbCancel, true);
			pbCancel.Size = new System.Drawing.Size(114, 32);
			pbCancel.TabIndex = 13;
			pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			helpProvider.SetHelpKeyword(pbOk, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(pbOk, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			pbOk.Location = new System.Drawing.Point(708, 611);
			pbOk.Name = "pbOk";
			helpProvider.SetShowHelp(pbOk, true);
			pbOk.Size = new System.Drawing.Size(120, 32);
			pbOk.TabIndex = 11;
			pbOk.Text = "OK";
			pbOk.Click += new System.EventHandler(pbOk_Click);
			// 
			// helpProvider
			// 
			helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// pbClear
			// 
			helpProvider.SetHelpKeyword(pbClear, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(pbClear, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(pbClear, "Удаление из списка всех ошибок.");
			pbClear.Location = new System.Drawing.Point(768, 175);
			pbClear.Name = "pbClear";
			helpProvider.SetShowHelp(pbClear, true);
			pbClear.Size = new System.Drawing.Size(153, 35);
			pbClear.TabIndex = 7;
			pbClear.Text = "Удалить все";
			pbClear.Click += new System.EventHandler(pbClear_Click);
			// 
			// pbRemove
			// 
			helpProvider.SetHelpKeyword(pbRemove, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(pbRemove, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(pbRemove, "Удаление выбранной ошибки из списка.");
			pbRemove.Location = new System.Drawing.Point(768, 129);
			pbRemove.Name = "pbRemove";
			helpProvider.SetShowHelp(pbRemove, true);
			pbRemove.Size = new System.Drawing.Size(153, 34);
			pbRemove.TabIndex = 6;
			pbRemove.Text = "Удалить";
			pbRemove.Click += new System.EventHandler(pbRemove_Click);
			// 
			// gbxUnknown
			// 
			gbxUnknown.Controls.Add(rbUnknownHide);
			gbxUnknown.Controls.Add(rbUnknownShow);
			gbxUnknown.Location = new System.Drawing.Point(13, 358);
			gbxUnknown.Name = "gbxUnknown";
			helpProvider.SetShowHelp(gbxUnknown, false);
			gbxUnknown.Size = new System.Drawing.Size(908, 94);
			gbxUnknown.TabIndex = 9;
			gbxUnknown.TabStop = false;
			gbxUnknown.Text = "Диагностика ошибок, не вошедших в список";
			// 
			// rbUnknownHide
			// 
			helpProvider.SetHelpKeyword(rbUnknownHide, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(rbUnknownHide, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(rbUnknownHide, "Не выдавать сообщения об ошибках, не попавших в список.");
			rbUnknownHide.Location = new System.Drawing.Point(13, 58);
			rbUnknownHide.Name = "rbUnknownHide";
			helpProvider.SetShowHelp(rbUnknownHide, true);
			rbUnknownHide.Size = new System.Drawing.Size(678, 24);
			rbUnknownHide.TabIndex = 10;
			rbUnknownHide.Text = "Не диагностировать";
			// 
			// rbUnknownShow
			// 
			rbUnknownShow.Checked = true;
			helpProvider.SetHelpKeyword(rbUnknownShow, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(rbUnknownShow, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(rbUnknownShow, "Выдавать сообщения об ошибках, не попавших в список.");
			rbUnknownShow.Location = new System.Drawing.Point(13, 23);
			rbUnknownShow.Name = "rbUnknownShow";
			helpProvider.SetShowHelp(rbUnknownShow, true);
			rbUnknownShow.Size = new System.Drawing.Size(678, 24);
			rbUnknownShow.TabIndex = 9;
			rbUnknownShow.TabStop = true;
			rbUnknownShow.Text = "Диагностировать";
			// 
			// txtInfo
			// 
			helpProvider.SetHelpKeyword(txtInfo, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(txtInfo, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(txtInfo, "Краткое описание ошибки с указанием места возникновения ошибки, и рекомендациями по её устранению");
			txtInfo.Location = new System.Drawing.Point(13, 246);
			txtInfo.Multiline = true;
			txtInfo.Name = "txtInfo";
			txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			helpProvider.SetShowHelp(txtInfo, true);
			txtInfo.Size = new System.Drawing.Size(908, 106);
			txtInfo.TabIndex = 8;
			// 
			// lblInfo
			// 
			lblInfo.Location = new System.Drawing.Point(13, 222);
			lblInfo.Name = "lblInfo";
			helpProvider.SetShowHelp(lblInfo, false);
			lblInfo.Size = new System.Drawing.Size(614, 24);
			lblInfo.TabIndex = 3;
			lblInfo.Text = "Информация об ошибке:";
			// 
			// pbDeselectAll
			// 
			helpProvider.SetHelpKeyword(pbDeselectAll, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(pbDeselectAll, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(pbDeselectAll, "Исключение всех ошибок списка из числа диагностируемых.");
			pbDeselectAll.Location = new System.Drawing.Point(768, 82);
			pbDeselectAll.Name = "pbDeselectAll";
			helpProvider.SetShowHelp(pbDeselectAll, true);
			pbDeselectAll.Size = new System.Drawing.Size(153, 35);
			pbDeselectAll.TabIndex = 5;
			pbDeselectAll.Text = "Выключить все";
			pbDeselectAll.Click += new System.EventHandler(pbDeselectAll_Click);
			// 
			// pbSelectAll
			// 
			helpProvider.SetHelpKeyword(pbSelectAll, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(pbSelectAll, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(pbSelectAll, "Включение всех ошибок списка в диагностируемые.");
			pbSelectAll.Location = new System.Drawing.Point(768, 35);
			pbSelectAll.Name = "pbSelectAll";
			helpProvider.SetShowHelp(pbSelectAll, true);
			pbSelectAll.Size = new System.Drawing.Size(153, 35);
			pbSelectAll.TabIndex = 4;
			pbSelectAll.Text = "Включить все";
			pbSelectAll.Click += new System.EventHandler(pbSelectAll_Click);
			// 
			// lvInfo
			// 
			lvInfo.AllowColumnReorder = true;
			lvInfo.CheckBoxes = true;
			lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { clnStatus, clnModel, clnFile, clnParam, clnRefPoint });
			lvInfo.ContextMenuStrip = mnuListView;
			lvInfo.FullRowSelect = true;
			lvInfo.GridLines = true;
			helpProvider.SetHelpKeyword(lvInfo, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(lvInfo, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(lvInfo, "Список диагностируемых ошибок. В списке отображены все ошибки, которые возникали в процессе оптимизационных или параметрических исследований данного проекта.");
			lvInfo.HideSelection = false;
			lvInfo.Location = new System.Drawing.Point(13, 35);
			lvInfo.Name = "lvInfo";
			helpProvider.SetShowHelp(lvInfo, true);
			lvInfo.Size = new System.Drawing.Size(742, 175);
			lvInfo.TabIndex = 3;
			lvInfo.UseCompatibleStateImageBehavior = false;
			lvInfo.View = System.Windows.Forms.View.Details;
			lvInfo.SelectedIndexChanged += new System.EventHandler(lvInfo_SelectedIndexChanged);
			lvInfo.KeyDown += new System.Windows.Forms.KeyEventHandler(lvInfo_KeyDown);
			// 
			// clnStatus
			// 
			clnStatus.Text = "Статус";
			clnStatus.Width = 154;
			// 
			// clnModel
			// 
			clnModel.Text = "Модель";
			clnModel.Width = 102;
			// 
			// clnFile
			// 
			clnFile.Text = "Файл";
			clnFile.Width = 100;
			// 
			// clnParam
			// 
			clnParam.Text = "Параметр";
			clnParam.Width = 95;
			// 
			// clnRefPoint
			// 
			clnRefPoint.Text = "Ссыл. строка";
			clnRefPoint.Width = 100;
			// 
			// mnuListView
			// 
			mnuListView.ImageScalingSize = new System.Drawing.Size(24, 24);
			mnuListView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { mniRemove, mniClear });
			mnuListView.Name = "mnuListView";
			mnuListView.Size = new System.Drawing.Size(189, 68);
			mnuListView.Opened += new System.EventHandler(mnuListView_Popup);
			// 
			// mniRemove
			// 
			mniRemove.Image = nmMain.Properties.Resources.delete;
			mniRemove.Name = "mniRemove";
			mniRemove.Size = new System.Drawing.Size(188, 32);
			mniRemove.Text = "Удалить";
			mniRemove.Click += new System.EventHandler(mniRemove_Click);
			// 
			// mniClear
			// 
			mniClear.Name = "mniClear";
			mniClear.Size = new System.Drawing.Size(188, 32);
			mniClear.Text = "Удалить все";
			mniClear.Click += new System.EventHandler(mniClear_Click);
			// 
			// rbShowAll
			// 
			helpProvider.SetHelpKeyword(rbShowAll, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(rbShowAll, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(rbShowAll, "Выдавать сообщения обо всех ошибках возникающих при расчете.");
			rbShowAll.Location = new System.Drawing.Point(13, 23);
			rbShowAll.Name = "rbShowAll";
			helpProvider.SetShowHelp(rbShowAll, true);
			rbShowAll.Size = new System.Drawing.Size(819, 24);
			rbShowAll.TabIndex = 0;
			rbShowAll.Text = "Диагностировать все";
			// 
			// rbHideAll
			// 
			helpProvider.SetHelpKeyword(rbHideAll, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(rbHideAll, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(rbHideAll, "Не выдавать сообщения об ошибках, возникающих при расчете. ");
			rbHideAll.Location = new System.Drawing.Point(13, 58);
			rbHideAll.Name = "rbHideAll";
			helpProvider.SetShowHelp(rbHideAll, true);
			rbHideAll.Size = new System.Drawing.Size(819, 24);
			rbHideAll.TabIndex = 1;
			rbHideAll.Text = "Не диагностировать";
			// 
			// rbShowList
			// 
			rbShowList.Checked = true;
			helpProvider.SetHelpKeyword(rbShowList, "Run_process/Crash_inform.htm");
			helpProvider.SetHelpNavigator(rbShowList, System.Windows.Forms.HelpNavigator.Topic);
			helpProvider.SetHelpString(rbShowList, "Выдавать сообщения только о выбранных ошибках. Для выбора требуемых ошибок установите перед ними флажки в списке диагностируемых ошибок.");
			rbShowList.Location = new System.Drawing.Point(13, 94);
			rbShowList.Name = "rbShowList";
			helpProvider.SetShowHelp(rbShowList, true);
			rbShowList.Size = new System.Drawing.Size(819, 23);
			rbShowList.TabIndex = 2;
			rbShowList.TabStop = true;
			rbShowList.Text = "Диагностировать выборочно";
			rbShowList.CheckedChanged += new System.EventHandler(rbShowList_CheckedChanged);
			// 
			// gbxInfoList
			// 
			gbxInfoList.Controls.Add(pbClear);
			gbxInfoList.Controls.Add(pbRemove);
			gbxInfoList.Controls.Add(gbxUnknown);
			gbxInfoList.Controls.Add(txtInfo);
			gbxInfoList.Controls.Add(lblInfo);
			gbxInfoList.Controls.Add(pbDeselectAll);
			gbxInfoList.Controls.Add(pbSelectAll);
			gbxInfoList.Controls.Add(lvInfo);
			gbxInfoList.Location = new System.Drawing.Point(11, 132);
			gbxInfoList.Name = "gbxInfoList";
			helpProvider.SetShowHelp(gbxInfoList, false);
			gbxInfoList.Size = new System.Drawing.Size(938, 472);
			gbxInfoList.TabIndex = 4;
			gbxInfoList.TabStop = false;
			gbxInfoList.Text = "Список диагностируемых ошибок";
			// 
			// dlgCrashInform
			// 
			AcceptButton = pbOk;
            AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			CancelButton = pbCancel;
			ClientSize = new System.Drawing.Size(965, 658);
			Controls.Add(rbShowList);
			Controls.Add(rbHideAll);
			Controls.Add(rbShowAll);
			Controls.Add(pbCancel);
			Controls.Add(pbOk);
			Controls.Add(gbxInfoList);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			HelpButton = true;
			helpProvider.SetHelpKeyword(this, "");
			helpProvider.SetHelpString(this, "");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "dlgCrashInform";
			helpProvider.SetShowHelp(this, false);
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Настройка диагностики ошибок";
			gbxUnknown.ResumeLayout(false);
			mnuListView.ResumeLayout(false);
			gbxInfoList.ResumeLayout(false);
			gbxInfoList.PerformLayout();
			ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Initialize widgets on the form.
		/// </summary>
		protected void Init(nmProjInfo.nmProjInfoCls pi)
		{
			// InitializeComponent must run first because every later step uses the controls it
			// creates.
			InitializeComponent();
            this.InitTextValuesnmMaindlgCrashInform();

			m_ProjInfo = pi;
			m_clnLvi = null;

			// The list is filled before the radio buttons are set. If the saved mode is not
			// selective, checking another form-level radio button unchecks rbShowList, and its
			// handler then moves these freshly filled items into m_clnLvi instead of losing them.
			FillListView();

			if (m_ProjInfo == null)
				return;

			// Any show type other than siAll or siList selects rbHideAll, matching ApplyChanges,
			// which writes siNothing for that button.
			switch (m_ProjInfo.CrashInfoSettings.ShowType)
			{
				case nmCrashInfoShowType.siAll:
					rbShowAll.Checked = true;
					break;
				case nmCrashInfoShowType.siList:
					rbShowList.Checked = true;
					break;
				default:
					rbHideAll.Checked = true;
					break;
			}

			// Only siUnknownShow checks rbUnknownShow; every other value selects rbUnknownHide.
			if (m_ProjInfo.CrashInfoSettings.UnknownShowType == nmCrashInfoUnknownShowType.siUnknownShow)
				rbUnknownShow.Checked = true;
			else
				rbUnknownHide.Checked = true;
		}

		/// <summary>
		/// Clear ListView.
		/// </summary>
		protected void ClearListView()
		{
			// Refreshing the description after clearing empties txtInfo, since no item is selected
			// any more.
			lvInfo.Items.Clear();
			OnListSelectedIndexChanged();
		}

		/// <summary>
		/// Fill the listview.
		/// </summary>
		protected void FillListView()
		{
			// Clear ListView and Details TextBox;
			ClearListView();

			// Without a project the list is only cleared.
			if (m_ProjInfo == null)
				return;

			// Fill ListView.
			string strTask = m_ProjInfo.Tasks.Selected != nmTaskInfoCln.ciInvalidIndex? m_ProjInfo.Tasks.SelectedTask.Name: null;
			int count = m_ProjInfo.CrashInfoSettings.InfoList.Count;

			// An empty project list leaves the view empty.
			if (count <= 0)
				return;
			nmProjInfo.nmCrashInfo ci;

			for (int i = 0; i < count; ++i)
			{
				ci = m_ProjInfo.CrashInfoSettings.InfoList.Item(i);

				// An entry is listed when it names no task or when IsEqualStr matches its task
				// name with the selected task's name; strTask is null when no task is selected.
				if ((ci.TaskName == null) || (ci.TaskName.Length == 0) || (nmCrashInfo.IsEqualStr(ci.TaskName, strTask)))
				{
					// Every row gets the same fixed status text and image index 0; the remaining
					// columns come from the entry in the order of the column headers.
					ListViewItem lvi = new ListViewItem(nmMUI.nmMUISupport.cs_nmMain_dlgCrashInform_lvInfo_Column0, 0);

					// Tag keeps the entry so the description box can read it and ApplyChanges can
					// write the check state back.
					lvi.Tag = ci;
					lvi.Checked = ci.Checked;
					lvi.SubItems.Add(ci.ModelName);
					lvi.SubItems.Add(ci.FileName);
					lvi.SubItems.Add(ci.ParamName);
					lvi.SubItems.Add(ci.RefPoint);

					lvInfo.Items.Add(lvi);
				}
			}
		}

		/// <summary>
		/// Show the description of the selected item.
		/// </summary>
		private void OnListSelectedIndexChanged()
		{
			// With no selection the description box is emptied.
			if (lvInfo.SelectedItems.Count <= 0)
			{
				txtInfo.Clear();
				return;
			}

			// Only the first selected item is described.
			nmProjInfo.nmCrashInfo ci = (nmProjInfo.nmCrashInfo)lvInfo.SelectedItems[0].Tag;

			// Stored descriptions mark line breaks with "[i_f_m]"; each marker becomes CRLF for
			// the multiline box.
			if (!ci.Description.Equals(txtInfo.Text))
				txtInfo.Text = ci.Description.Replace("[i_f_m]", "\r\n");
		}

		/// <summary>
		/// Remove the selected items from the list.
		/// </summary>
		private void RemoveCurrentCrashInfoItems()
		{
			// Removal affects only the view. The project keeps these entries until OK, when
			// ApplyChanges rebuilds its list from what remains.
			if (lvInfo.SelectedItems.Count <= 0)
				return;

			foreach (ListViewItem ci in lvInfo.SelectedItems)
				lvInfo.Items.Remove(ci);
		}

		/// <summary>
		/// Remove all items from the list after confirmation.
		/// </summary>
		private void RemoveAllCrashInfoItems()
		{
			// Does nothing without a project or with an empty list, and does nothing unless the
			// user confirms with OK.
			if (m_ProjInfo == null)
				return;

			if (lvInfo.Items.Count <= 0)
				return;

			if (DialogResult.OK != nmMessageBox.Show(this, nmMUI.nmMUISupport.cs_nmMain_dlgCrashInform_RemoveAllCrashInfoItems_Confirm,
				nmMUI.nmMUISupport.cs_nmMain_dlgCrashInform_RemoveAllCrashInfoItems_Confirm_Caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))

				return;

			// Dropping any kept copy makes ApplyChanges read the now empty list, so OK removes
			// every listed entry from the project. Entries of other tasks stay.
			m_clnLvi = null;
			ClearListView();
		}
		
		/// <summary>
		/// Set current values to the project info object.
		/// </summary>
		private void ApplyChanges()
		{
			System.Collections.IList InfoList = null;

			// Without a project there is nothing to write to.
			if (m_ProjInfo == null)
				return;
			
			// While selective mode is off, m_clnLvi holds the items moved out of the view, so
			// those are saved; otherwise the visible items are saved.
			if (m_clnLvi != null)
				InfoList = m_clnLvi;
			else
				InfoList = lvInfo.Items;

			// The project list is rebuilt from the shown or kept items. Entries that
			// FillListView skipped because they name a different task are kept as they are.
			string strTask = m_ProjInfo.Tasks.Selected != nmTaskInfoCln.ciInvalidIndex? m_ProjInfo.Tasks.SelectedTask.Name: null;
			List<nmCrashInfo> otherTasks = new List<nmCrashInfo>();
			for (int i = 0; i < m_ProjInfo.CrashInfoSettings.InfoList.Count; ++i)
			{
				nmCrashInfo oci = m_ProjInfo.CrashInfoSettings.InfoList.Item(i);
				if ((oci.TaskName != null) && (oci.TaskName.Length != 0) && !nmCrashInfo.IsEqualStr(oci.TaskName, strTask))
					otherTasks.Add(oci);
			}
			// Rebuild order: first the other tasks' entries, then the listed ones in their current
			// view order.
			m_ProjInfo.CrashInfoSettings.InfoList.Clear();
			foreach (nmCrashInfo oci in otherTasks)
				m_ProjInfo.CrashInfoSettings.InfoList.Add(oci);

			// Example: project entries A (no task), B (task T1) and C (task T2) with T1 selected,
			// so the view shows A and B; if the user removed A, the project list ends as C, B.
			foreach (ListViewItem lvi in InfoList)
			{
				nmCrashInfo ci = (nmCrashInfo)lvi.Tag;
				
				// Each listed item's check state is copied into its entry before the entry is
				// re-added.
				ci.Checked = lvi.Checked;
				m_ProjInfo.CrashInfoSettings.InfoList.Add(ci);
			}

			// Of the three form-level radio buttons, rbShowAll gives siAll, rbShowList gives
			// siList, and rbHideAll falls through to siNothing.
			m_ProjInfo.CrashInfoSettings.ShowType = rbShowAll.Checked? nmCrashInfoShowType.siAll: 
				( rbShowList.Checked? nmCrashInfoShowType.siList: nmCrashInfoShowType.siNothing );
			m_ProjInfo.CrashInfoSettings.UnknownShowType = rbUnknownShow.Checked? nmCrashInfoUnknownShowType.siUnknownShow: 
				nmCrashInfoUnknownShowType.siUnknownHide;
		}
		#region Event handlers
		/// <summary>
		/// Handle radiobuttons showList callback.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rbShowList_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switch widget enabled
			if (gbxInfoList.Enabled != rbShowList.Checked)
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, gbxInfoList, rbShowList.Checked);

			// Runs both when rbShowList becomes checked and when checking another button unchecks
			// it.
			if (rbShowList.Checked)
			{
				// Without a kept copy, the list is rebuilt from the project's entries.
				if (m_clnLvi == null)
				{
					FillListView();
				}
				else
				{
					// Clear ListView and Details TextBox;
					ClearListView();

					// Restoring the same item objects keeps the check changes and removals the
					// user made before the list was hidden.
					foreach (ListViewItem lvi in m_clnLvi)
					{
						lvInfo.Items.Add(lvi);
					}

					// Dropping the copy makes lvInfo again the source that ApplyChanges reads.
					m_clnLvi = null;
				}
			}
			else
			{
				// Leaving selective mode moves the items aside instead of discarding them.
				m_clnLvi = new nmCollection();
				
				m_clnLvi.AddRange(lvInfo.Items);

				// Clearing detaches the items from lvInfo. A ListViewItem still owned by a list
				// view cannot be added again, so the restore above depends on this step.
				ClearListView();
			}
		}

		/// <summary>
		/// Handle pbSelectAll Click callback.
		/// </summary>
		private void pbSelectAll_Click(object sender, System.EventArgs e)
		{
			// Does nothing without a project; otherwise it checks each visible item. Items held in
			// m_clnLvi are not touched.
			if (m_ProjInfo == null)
				return;

			foreach (ListViewItem lvi in lvInfo.Items)
				lvi.Checked = true;
		}

		/// <summary>
		/// Handle pbDeselectAll click callback.
		/// </summary>
		private void pbDeselectAll_Click(object sender, System.EventArgs e)
		{
			// Same as pbSelectAll_Click, but clears every check.
			if (m_ProjInfo == null)
				return;

			foreach (ListViewItem lvi in lvInfo.Items)
				lvi.Checked = false;
		}

		/// <summary>
		/// Handle pbRemove click callback.
		/// </summary>
		private void pbRemove_Click(object sender, System.EventArgs e)
		{
			// Shares its logic with the Delete key and the context menu's Remove item.
			RemoveCurrentCrashInfoItems();
		}

		/// <summary>
		/// Handle pbClear click callback.
		/// </summary>
		private void pbClear_Click(object sender, System.EventArgs e)
		{
			RemoveAllCrashInfoItems();
		}

		/// <summary>
		/// Handle pbOk Click callback.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// Runs before pbOk's DialogResult closes the dialog, so the project changes only on
			// OK.
			ApplyChanges();
		}

        /// <summary>
        /// Handle listViews index changing callback.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvInfo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps txtInfo in step with the first selected item.
            OnListSelectedIndexChanged();
        }

		/// <summary>
		/// Handle listView key down callback.
		/// </summary>
		private void lvInfo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only a bare Delete removes items; Delete with Shift, Ctrl or Alt is ignored.
			if ((e.Modifiers == Keys.None) && (Keys.Delete == e.KeyCode))
			{
				RemoveCurrentCrashInfoItems();
			}
		}
		#endregion

        #region ContextMenu handlers
        /// <summary>
        /// The mniRemove Click callback.
        /// </summary>
		private void mniRemove_Click(object sender, System.EventArgs e)
		{
			// Same removal as pbRemove and the Delete key.
			RemoveCurrentCrashInfoItems();
		}

        /// <summary>
        /// The mniClear Click callback.
        /// </summary>
		private void mniClear_Click(object sender, System.EventArgs e)
		{
			// Same confirmed clear as pbClear.
			RemoveAllCrashInfoItems();
		}

        /// <summary>
        /// The MenuPopup callback.
        /// </summary>
		private void mnuListView_Popup(object sender, System.EventArgs e)
		{
			// Wired to Opened; Remove needs a selection, and Remove all needs at least one item.
			mniRemove.Enabled = lvInfo.SelectedItems.Count > 0;
			mniClear.Enabled = lvInfo.Items.Count > 0;
        }
        #endregion
	}
}
