/*
 * Edits one data file entry of a project model in a modal dialog: its display name, its path on
 * the model machine, its encoding, its binary and XML flags and, for non-output files, whether it
 * is a transfer file fed from another data file. Text changes, the FileType setter, the transfer
 * check box and ShowDialog all go through ReInitDialogControls, which recomputes the title,
 * visibility, enabled states and whether OK is allowed. Paths come from a local file dialog or a
 * network file browser. Under SSH, a path inside the remote work folder is mapped to the local
 * work folder, and OK downloads that file over SFTP before the project-wide duplicate path check.
 * Model must be set before FileType or ShowDialog, because both read the model's connection.
 */
namespace nmProjSettings
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using nmSharedConst;
    using nmShared;
    using nmNetworkTools;
    using nmMUI;

	public class dlgFileNew : nmWinControls.nmForm
	{
		#region Current work vars
		/// <summary>
		/// Set only by the readOnly constructor. When true, ReInitDialogControls disables every
		/// editing control and OK can never become enabled.
		/// </summary>
		private bool ReadOnly = false;
		/// <summary>
		/// Starts as an input file. The FileType setter and the transfer check box change it, and
		/// it drives the captions, help strings and which controls are shown.
		/// </summary>
		protected nmProjInfo.nmFileType m_FileType = nmProjInfo.nmFileType.nmFILE_IN;
		/// <summary>
		/// Chooses the dialog title, the file dialog filter and the XML check box state.
		/// cbXML_CheckedChanged switches it between text and XML.
		/// </summary>
		protected nmProjInfo.nmDataFileFormat _FileFormat;
		/// <summary>
		/// Remembers the binary choice made while the file is not a transfer file. Transfer mode
		/// forces binary on, and this value lets ReInitDialogControls restore the earlier choice
		/// when transfer mode is switched off.
		/// </summary>
		private bool _cbBinary_Checked_old = false;
		/// <summary>
		/// Set by GetDataFilePath when an SSH path lies under the remote work folder. pbOk_Click
		/// then downloads _sRemoteDataFilePath to _sLocalDataFilePath before closing.
		/// </summary>
		private bool _bNeedLocalDeploy = false;
		/// <summary>
		/// Re-entrancy guard, so a second click on the browse button while its file dialog is still
		/// open does nothing.
		/// </summary>
		private bool _bpbFileLocalPath_Click = false;
	#endregion

		/// <summary>
		/// The whole project. Duplicate path checks span all of its models, and transfer source
		/// lookups use it, so the caller must set it before OK or transfer selection can run.
		/// </summary>
		public nmProjInfo.nmProjInfoCls m_nmpiProjInfo;
		private nmProjInfo.nmModelInfo m_nmmiCur;
		/// <summary>
		/// ID of the entry being edited. It is left out of duplicate checks so an entry never
		/// collides with itself, and 0 is treated as having no stored entry in
		/// chbTransfer_CheckedChanged.
		/// </summary>
		private uint _curFileID = 0;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.TextBox dfFileAlias;
		private System.Windows.Forms.Label lblFileAlias;
		private System.Windows.Forms.TextBox dfFileLocalPath;
		private System.Windows.Forms.Button pbFileLocalPath;
		private System.Windows.Forms.Button pbTransferFileSelect;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ComboBox cmbEncoding;
		private System.Windows.Forms.Label lblEncoding;
        private System.Windows.Forms.CheckBox cbXML;
        private System.Windows.Forms.CheckBox cbAllowZeroLen;
        private Button pbSelectFileSourceSSH;
        private ContextMenuStrip cmsSelectNodeMenuSSH;
        private ToolStripMenuItem tsmiSelectNewNode;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem tsmiFromRemote;
        private ToolStripMenuItem tsmiFromLocal;
        /// <summary>
        /// Designer position of the SSH menu button, restored by the Model setter when the
        /// connection is not SSH.
        /// </summary>
        private Point _pbSelectFileSource_OldLocation;
        private CheckBox cbBinary;
        private CheckBox chbTransfer;
	#region Designer generated code
        /// <summary>
        /// Image list handed to the transfer source selection dialog.
        /// </summary>
        public System.Windows.Forms.ImageList m_imgListMain;
	
#region PN

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer layout. The captions and help texts set here are replaced by the localized ones
		/// applied in the constructor, and the encoding items are replaced by
		/// InitializeComponentManual.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgFileNew));
            this.pbFileLocalPath = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.dfFileLocalPath = new System.Windows.Forms.TextBox();
            this.dfFileAlias = new System.Windows.Forms.TextBox();
            this.lblFileAlias = new System.Windows.Forms.Label();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbTransferFileSelect = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.cmbEncoding = new System.Windows.Forms.ComboBox();
            this.lblEncoding = new System.Windows.Forms.Label();
            this.chbTransfer = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cbXML = new System.Windows.Forms.CheckBox();
            this.cbAllowZeroLen = new System.Windows.Forms.CheckBox();
            this.pbSelectFileSourceSSH = new System.Windows.Forms.Button();
            this.cmsSelectNodeMenuSSH = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiSelectNewNode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiFromRemote = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiFromLocal = new System.Windows.Forms.ToolStripMenuItem();
            this.cbBinary = new System.Windows.Forms.CheckBox();
            this.cmsSelectNodeMenuSSH.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbFileLocalPath
            // 
            this.helpProvider.SetHelpKeyword(this.pbFileLocalPath, "");
            this.helpProvider.SetHelpNavigator(this.pbFileLocalPath, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbFileLocalPath, "Открытие диалогового окна для поиска файла ввода данных.");
            this.pbFileLocalPath.Location = new System.Drawing.Point(420, 91);
            this.pbFileLocalPath.Name = "pbFileLocalPath";
            this.helpProvider.SetShowHelp(this.pbFileLocalPath, true);
            this.pbFileLocalPath.Size = new System.Drawing.Size(29, 24);
            this.pbFileLocalPath.TabIndex = 25;
            this.pbFileLocalPath.Text = "...";
            this.pbFileLocalPath.Click += new System.EventHandler(this.pbFileLocalPath_Click);
            // 
            // label3
            // 
            this.helpProvider.SetHelpKeyword(this.label3, "");
            this.helpProvider.SetHelpNavigator(this.label3, System.Windows.Forms.HelpNavigator.Topic);
            this.label3.Location = new System.Drawing.Point(8, 65);
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, false);
            this.label3.Size = new System.Drawing.Size(432, 26);
            this.label3.TabIndex = 24;
            this.label3.Text = "Полный путь файла данных (в рамках компьютера модели):";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dfFileLocalPath
            // 
            this.helpProvider.SetHelpKeyword(this.dfFileLocalPath, "");
            this.helpProvider.SetHelpNavigator(this.dfFileLocalPath, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfFileLocalPath, "Путь к файлу ввода данных. Для поиска файла нажмите кнопку [...] .");
            this.dfFileLocalPath.Location = new System.Drawing.Point(10, 92);
            this.dfFileLocalPath.Name = "dfFileLocalPath";
            this.helpProvider.SetShowHelp(this.dfFileLocalPath, true);
            this.dfFileLocalPath.Size = new System.Drawing.Size(403, 22);
            this.dfFileLocalPath.TabIndex = 23;
            this.dfFileLocalPath.Text = "dfFileLocalPath";
            this.dfFileLocalPath.TextChanged += new System.EventHandler(this.dfFileLocalPath_TextChanged);
            // 
            // dfFileAlias
            // 
            this.helpProvider.SetHelpKeyword(this.dfFileAlias, "");
            this.helpProvider.SetHelpNavigator(this.dfFileAlias, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.dfFileAlias, "Поле ввода имени файла.");
            this.dfFileAlias.Location = new System.Drawing.Point(172, 37);
            this.dfFileAlias.Name = "dfFileAlias";
            this.helpProvider.SetShowHelp(this.dfFileAlias, true);
            this.dfFileAlias.Size = new System.Drawing.Size(241, 22);
            this.dfFileAlias.TabIndex = 22;
            this.dfFileAlias.Text = "dfFileAlias";
            this.dfFileAlias.TextChanged += new System.EventHandler(this.dfFileAlias_TextChanged);
            // 
            // lblFileAlias
            // 
            this.lblFileAlias.Location = new System.Drawing.Point(8, 9);
            this.lblFileAlias.Name = "lblFileAlias";
            this.helpProvider.SetShowHelp(this.lblFileAlias, false);
            this.lblFileAlias.Size = new System.Drawing.Size(432, 27);
            this.lblFileAlias.TabIndex = 21;
            this.lblFileAlias.Text = "Название файла данных в проекте:";
            this.lblFileAlias.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(359, 245);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(90, 26);
            this.pbCancel.TabIndex = 20;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.helpProvider.SetHelpKeyword(this.pbOk, "");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(262, 245);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(90, 26);
            this.pbOk.TabIndex = 19;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbTransferFileSelect
            // 
            this.helpProvider.SetHelpKeyword(this.pbTransferFileSelect, "");
            this.helpProvider.SetHelpNavigator(this.pbTransferFileSelect, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbTransferFileSelect, "Открытие диалогового окна выбора файла – источника для трансфер файла.");
            this.pbTransferFileSelect.Location = new System.Drawing.Point(420, 36);
            this.pbTransferFileSelect.Name = "pbTransferFileSelect";
            this.helpProvider.SetShowHelp(this.pbTransferFileSelect, true);
            this.pbTransferFileSelect.Size = new System.Drawing.Size(29, 24);
            this.pbTransferFileSelect.TabIndex = 26;
            this.pbTransferFileSelect.Text = "...";
            this.pbTransferFileSelect.Click += new System.EventHandler(this.pbTransferFileSelect_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // cmbEncoding
            // 
            this.cmbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpKeyword(this.cmbEncoding, "");
            this.helpProvider.SetHelpNavigator(this.cmbEncoding, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.cmbEncoding, "Выбор типа кодировки файла ввода данных.");
            this.cmbEncoding.ImeMode = System.Windows.Forms.ImeMode.Katakana;
            this.cmbEncoding.Items.AddRange(new object[] {
            "ANSI",
            "ASCII",
            "Unicode"});
            this.cmbEncoding.Location = new System.Drawing.Point(102, 150);
            this.cmbEncoding.Name = "cmbEncoding";
            this.helpProvider.SetShowHelp(this.cmbEncoding, true);
            this.cmbEncoding.Size = new System.Drawing.Size(202, 24);
            this.cmbEncoding.TabIndex = 27;
            // 
            // lblEncoding
            // 
            this.lblEncoding.Location = new System.Drawing.Point(8, 148);
            this.lblEncoding.Name = "lblEncoding";
            this.helpProvider.SetShowHelp(this.lblEncoding, false);
            this.lblEncoding.Size = new System.Drawing.Size(85, 26);
            this.lblEncoding.TabIndex = 28;
            this.lblEncoding.Text = "Кодировка:";
            this.lblEncoding.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chbTransfer
            // 
            this.helpProvider.SetHelpKeyword(this.chbTransfer, "");
            this.helpProvider.SetHelpNavigator(this.chbTransfer, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chbTransfer, "");
            this.chbTransfer.Location = new System.Drawing.Point(8, 37);
            this.chbTransfer.Name = "chbTransfer";
            this.chbTransfer.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.helpProvider.SetShowHelp(this.chbTransfer, true);
            this.chbTransfer.Size = new System.Drawing.Size(158, 21);
            this.chbTransfer.TabIndex = 89;
            this.chbTransfer.Text = "Передаваемый";
            this.chbTransfer.CheckedChanged += new System.EventHandler(this.chbTransfer_CheckedChanged);
            // 
            // cbXML
            // 
            this.cbXML.AutoSize = true;
            this.cbXML.Location = new System.Drawing.Point(10, 205);
            this.cbXML.Name = "cbXML";
            this.cbXML.Size = new System.Drawing.Size(113, 21);
            this.cbXML.TabIndex = 29;
            this.cbXML.Text = "XML формат";
            this.cbXML.UseVisualStyleBackColor = true;
            this.cbXML.CheckedChanged += new System.EventHandler(this.cbXML_CheckedChanged);
            // 
            // cbAllowZeroLen
            // 
            this.cbAllowZeroLen.AutoSize = true;
            this.cbAllowZeroLen.Location = new System.Drawing.Point(10, 179);
            this.cbAllowZeroLen.Name = "cbAllowZeroLen";
            this.cbAllowZeroLen.Size = new System.Drawing.Size(251, 21);
            this.cbAllowZeroLen.TabIndex = 30;
            this.cbAllowZeroLen.Text = "Допускать файл нулевой длинны";
            this.cbAllowZeroLen.UseVisualStyleBackColor = true;
            // 
            // pbSelectFileSourceSSH
            // 
            this.pbSelectFileSourceSSH.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbSelectFileSourceSSH.BackgroundImage")));
            this.pbSelectFileSourceSSH.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbSelectFileSourceSSH.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
            this.pbSelectFileSourceSSH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbSelectFileSourceSSH.Location = new System.Drawing.Point(420, 123);
            this.pbSelectFileSourceSSH.Name = "pbSelectFileSourceSSH";
            this.pbSelectFileSourceSSH.Size = new System.Drawing.Size(29, 24);
            this.pbSelectFileSourceSSH.TabIndex = 87;
            this.pbSelectFileSourceSSH.UseVisualStyleBackColor = true;
            this.pbSelectFileSourceSSH.Visible = false;
            this.pbSelectFileSourceSSH.Click += new System.EventHandler(this.pbSelectFileSourceSSH_Click);
            // 
            // cmsSelectNodeMenuSSH
            // 
            this.cmsSelectNodeMenuSSH.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsSelectNodeMenuSSH.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSelectNewNode,
            this.toolStripMenuItem2,
            this.tsmiFromRemote,
            this.tsmiFromLocal});
            this.cmsSelectNodeMenuSSH.Name = "cmsSelectTCPNodeMenu";
            this.cmsSelectNodeMenuSSH.Size = new System.Drawing.Size(320, 82);
            // 
            // tsmiSelectNewNode
            // 
            this.tsmiSelectNewNode.Enabled = false;
            this.tsmiSelectNewNode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.tsmiSelectNewNode.Name = "tsmiSelectNewNode";
            this.tsmiSelectNewNode.ShowShortcutKeys = false;
            this.tsmiSelectNewNode.Size = new System.Drawing.Size(319, 24);
            this.tsmiSelectNewNode.Text = "Выбрать путь и загрузить шаблон:";
            this.tsmiSelectNewNode.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(316, 6);
            // 
            // tsmiFromRemote
            // 
            this.tsmiFromRemote.Name = "tsmiFromRemote";
            this.tsmiFromRemote.Size = new System.Drawing.Size(319, 24);
            this.tsmiFromRemote.Text = "из удаленной рабочей папки";
            this.tsmiFromRemote.Click += new System.EventHandler(this.tsmiFromRemote_Click);
            // 
            // tsmiFromLocal
            // 
            this.tsmiFromLocal.Name = "tsmiFromLocal";
            this.tsmiFromLocal.Size = new System.Drawing.Size(319, 24);
            this.tsmiFromLocal.Text = "из локальной рабочей папки";
            this.tsmiFromLocal.Click += new System.EventHandler(this.tsmiFromLocal_Click);
            // 
            // cbBinary
            // 
            this.cbBinary.AutoSize = true;
            this.cbBinary.Location = new System.Drawing.Point(10, 127);
            this.cbBinary.Name = "cbBinary";
            this.cbBinary.Size = new System.Drawing.Size(311, 21);
            this.cbBinary.TabIndex = 88;
            this.cbBinary.Text = "Не загружать содержимое файла в проект";
            this.cbBinary.UseVisualStyleBackColor = true;
            this.cbBinary.CheckedChanged += new System.EventHandler(this.cbBinary_CheckedChanged);
            // 
            // dlgFileNew
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(456, 278);
            this.Controls.Add(this.chbTransfer);
            this.Controls.Add(this.cbBinary);
            this.Controls.Add(this.pbSelectFileSourceSSH);
            this.Controls.Add(this.cbAllowZeroLen);
            this.Controls.Add(this.cbXML);
            this.Controls.Add(this.dfFileLocalPath);
            this.Controls.Add(this.dfFileAlias);
            this.Controls.Add(this.lblEncoding);
            this.Controls.Add(this.cmbEncoding);
            this.Controls.Add(this.pbTransferFileSelect);
            this.Controls.Add(this.pbFileLocalPath);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblFileAlias);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.helpProvider.SetHelpString(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgFileNew";
            this.helpProvider.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Свойства файла данных";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgFileNew_Closing);
            this.Shown += new System.EventHandler(this.dlgFileNew_Shown);
            this.cmsSelectNodeMenuSSH.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
#endregion
#endregion
		#endregion

		/// <summary>
		/// Order matters here: controls must exist before localization, and the encoding items must
		/// be loaded before FileEncoding sets an index into them. The SSH button position and the
		/// binary state are captured last, after layout and defaults are in place.
		/// </summary>
		public dlgFileNew()
		{
			InitializeComponent();
            InitializeComponentManual();
            InitTextValuesnmProjSettingsdlgFileNew();
            InitHelpTextValuesnmProjSettingsdlgFileNew();
            // Selects the default encoding by index. This relies on the combo items filled just
            // above, since SelectedIndex must fall inside the item range.
            this.FileEncoding = nmFileEncoding.ANSI;
            _pbSelectFileSource_OldLocation = pbSelectFileSourceSSH.Location;
            _cbBinary_Checked_old = cbBinary.Checked;
		}

		public dlgFileNew(bool readOnly) : this()
		{
			ReadOnly = readOnly;
		}

		/// <summary>
		/// Replaces the three designer items with four localized entries. Their order must match
		/// nmFileEncoding, because FileEncoding casts SelectedIndex straight to that enum and back.
		/// </summary>
		private void InitializeComponentManual()
		{
			this.cmbEncoding.Items.Clear();
			this.cmbEncoding.Items.AddRange(new object[] {nmMUISupport.cs_nmProjSettings_dlgFileNew_cmbEncoding_Item0
															,nmMUISupport.cs_nmProjSettings_dlgFileNew_cmbEncoding_Item1
															,nmMUISupport.cs_nmProjSettings_dlgFileNew_cmbEncoding_Item2
															,nmMUISupport.cs_nmProjSettings_dlgFileNew_cmbEncoding_Item3});
		}

		private void InitTextValuesnmProjSettingsdlgFileNew()
		{
			label3.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_label3_Text;
			pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Button_pbCancel_Text;
			pbOk.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Button_pbOk_Text;
			lblFileAlias.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_lblFileAlias_Text;
			pbFileLocalPath.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Button_pbFileLocalPath_Text;
			pbTransferFileSelect.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Button_pbTransferFileSelect_Text;
			lblEncoding.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_lblEncoding_Text;
			cbAllowZeroLen.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_cbAllowZeroLen_Text;
			cbXML.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_cbXML_Text;
			cbBinary.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_cbBinary_Text;
			tsmiSelectNewNode.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_tsmiSelectNewNode_Text;
			tsmiFromRemote.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_tsmiFromRemote_Text;
			tsmiFromLocal.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_tsmiFromLocal_Text;
			chbTransfer.Text = nmMUISupportForm.nmProjSettings_dlgParamNew_CheckBox_chbTransfer_Text;
		}

		/// <summary>
		/// Points help at the current language, then applies the help texts for the current file
		/// type. A transfer file also swaps the alias and path labels. It runs both at construction
		/// and on every ReInitDialogControls, so the texts follow FileType changes.
		/// </summary>
		private void InitHelpTextValuesnmProjSettingsdlgFileNew()
		{
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
			switch (m_FileType)
			{
				case nmProjInfo.nmFileType.nmFILE_IN : InitHelpTextValuesnmProjSettingsdlgFileNew_In(); break; 
				case nmProjInfo.nmFileType.nmFILE_OUT : InitHelpTextValuesnmProjSettingsdlgFileNew_Out(); break; 
				case nmProjInfo.nmFileType.nmFILE_TRANSFER :
					InitHelpTextValuesnmProjSettingsdlgFileNew_Transfer();
					lblFileAlias.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_lblFileAliasTransfer_Text;
					label3.Text = nmMUISupportForm.nmProjSettings_dlgFileNew_Label_label3_Text_Transfer;
					break; 
			}
		}

		private void InitHelpTextValuesnmProjSettingsdlgFileNew_In()
		{
			SetHelpStrings(nmMUISupportHelp.nmProjSettings_dlgFileNew_In_Button_pbCancel_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_Button_pbOk_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_TextBox_dfFileAlias_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_TextBox_dfFileLocalPath_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_Button_pbFileLocalPath_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_Button_pbTransferFileSelect_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_ComboBox_cmbEncoding_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_In_helpProvider_HelpKeyword);
		}

		private void InitHelpTextValuesnmProjSettingsdlgFileNew_Out()
		{
			SetHelpStrings(nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_Button_pbCancel_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_Button_pbOk_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_TextBox_dfFileAlias_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_TextBox_dfFileLocalPath_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_Button_pbFileLocalPath_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_Button_pbTransferFileSelect_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_ComboBox_cmbEncoding_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Out_helpProvider_HelpKeyword);
		}

		private void InitHelpTextValuesnmProjSettingsdlgFileNew_Transfer()
		{
			SetHelpStrings(nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_Button_pbCancel_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_Button_pbOk_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_TextBox_dfFileAlias_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_TextBox_dfFileLocalPath_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_Button_pbFileLocalPath_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_Button_pbTransferFileSelect_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_ComboBox_cmbEncoding_helpProvider_HelpString,
				nmMUISupportHelp.nmProjSettings_dlgFileNew_Transfer_helpProvider_HelpKeyword);
		}

		/// <summary>
		/// Applies one help string to each of seven controls and one keyword to the same seven
		/// controls. The three per-type methods above differ only in which localized strings they
		/// pass in.
		/// </summary>
		private void SetHelpStrings(string sCancel, string sOk, string sAlias, string sLocalPath,
			string sLocalPathButton, string sTransferButton, string sEncoding, string sKeyword)
		{
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpString(pbCancel, sCancel);
			helpProvider.SetHelpString(pbOk, sOk);
			helpProvider.SetHelpString(dfFileAlias, sAlias);
			helpProvider.SetHelpString(dfFileLocalPath, sLocalPath);
			helpProvider.SetHelpString(pbFileLocalPath, sLocalPathButton);
			helpProvider.SetHelpString(pbTransferFileSelect, sTransferButton);
			helpProvider.SetHelpString(cmbEncoding, sEncoding);
			SetHelpProviderKeyword(sKeyword);
		}

		/// <summary>
		/// Central refresh, called on every text change and type change. It sets
		/// chbTransfer.Checked itself, so it suppresses chbTransfer_CheckedChanged for that time.
		/// The previous flag value is restored in finally, so a call nested inside that handler
		/// keeps the outer suppression.
		/// </summary>
		protected void ReInitDialogControls()
		{
			bool bBackup_ignore = _ignore_chbTransfer_CheckedChanged;
			_ignore_chbTransfer_CheckedChanged = true;
			try
			{
				InitHelpTextValuesnmProjSettingsdlgFileNew();

				// Text and XML formats share one title per direction, and FVDT has its own. Any
				// other format leaves the title unchanged.
				switch (m_FileType)
				{
					case nmProjInfo.nmFileType.nmFILE_IN : 
						if ((_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_TEXT) || (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_XML))
							this.Text = nmMUI.nmMUISupport.dlgFileNewIn;
						if (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_FVDT)
							this.Text = nmMUI.nmMUISupport.dlgFileNewInFVDT;
						break;
					case nmProjInfo.nmFileType.nmFILE_OUT: 
						if ((_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_TEXT) ||( _FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_XML))
							this.Text = nmMUI.nmMUISupport.dlgFileNewOut;
						if (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_FVDT)
							this.Text = nmMUI.nmMUISupport.dlgFileNewOutFVRT;
						break;
					case nmProjInfo.nmFileType.nmFILE_TRANSFER: 
						this.Text = nmMUI.nmMUISupport.dlgFileNewTransfer;
						break;
				}

				bool bOut = (nmProjInfo.nmFileType.nmFILE_OUT == m_FileType);
				bool bTransfer = (nmProjInfo.nmFileType.nmFILE_TRANSFER == m_FileType);
				// Output files hide the transfer check box, so the alias box takes the full width
				// of the path box. Otherwise it starts 2 px right of the check box and ends at the
				// path box's right edge; the width uses the Left value just assigned.
				dfFileAlias.Left = bOut ? dfFileLocalPath.Left : chbTransfer.Right + 2;
				dfFileAlias.Width = bOut ? dfFileLocalPath.Width : dfFileLocalPath.Right - dfFileAlias.Left;
				chbTransfer.Visible = !bOut;
				pbTransferFileSelect.Visible = !bOut;
				cbAllowZeroLen.Visible = bOut;
				cbXML.Checked = _FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_XML;
				chbTransfer.Checked = bTransfer;
				// Transfer files are always binary. If binary was off before, the remembered state
				// is set to false so that leaving transfer mode turns it off again. Example:
				// binary unchecked, transfer checked → remembered false, binary forced on;
				// transfer unchecked → binary restored to off.
				if (bTransfer)
				{
					if (!cbBinary.Checked)
						_cbBinary_Checked_old = false;
					cbBinary.Checked = true;
				}
				else if (cbBinary.Checked != _cbBinary_Checked_old)
					cbBinary.Checked = _cbBinary_Checked_old;

				// The transfer source button works only for transfer files in an editable dialog.
				nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbTransferFileSelect, chbTransfer.Checked && !ReadOnly);
				// Gives an empty non-transfer alias a default name. Transfer aliases are instead
				// copied from the source file.
				if ((dfFileAlias.TextLength == 0) && (m_FileType != nmProjInfo.nmFileType.nmFILE_TRANSFER))
					dfFileAlias.Text = (m_FileType == nmProjInfo.nmFileType.nmFILE_IN) ? "Input Data" : "Output Data";

				// The connection is reloaded on each refresh, which requires m_nmmiCur to be set.
				IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(m_nmmiCur.connectionSettingsUID);

				// Under SSH the path can be set only through the SSH menu, not typed.
				dfFileLocalPath.ReadOnly = (ReadOnly || (ci.ConnectionMode == IosoConnectionModes.iosoSSHConnectionMode));

				// A transfer alias is copied from the source file in OnTransferFileSrcSelect, so
				// it cannot be edited here.
				dfFileAlias.ReadOnly = ReadOnly | bTransfer;
				pbFileLocalPath.Enabled = !ReadOnly;
				cbAllowZeroLen.Enabled = !ReadOnly;
	            pbSelectFileSourceSSH.Enabled = !ReadOnly;
				cbXML.Enabled = !ReadOnly && !bTransfer && !_DisableUseXMLBox;
	            cbBinary.Enabled = !ReadOnly && !bTransfer;
	            chbTransfer.Enabled = !ReadOnly && (nmProjInfo.nmFileType.nmFILE_OUT != m_FileType);
	            cmbEncoding.Enabled = !ReadOnly && !cbBinary.Checked;
				// OK needs an editable dialog, a non-empty alias and path, a source for transfer
				// files, and a trimmed path not ending in a separator. On the local machine the
				// path also must not be an existing folder. Example: "C:\data\" fails on the
				// trailing backslash; "C:\data" fails locally if that folder exists.
				bool bIsValid = !ReadOnly && (dfFileAlias.TextLength > 0) && (dfFileLocalPath.TextLength > 0);
				if (bIsValid)
					bIsValid &= ((TransferFileSrc != null) || (m_FileType != nmProjInfo.nmFileType.nmFILE_TRANSFER));
				if (bIsValid)
				{
					string tmpPath = dfFileLocalPath.Text.Trim();
					bIsValid &= !String.IsNullOrWhiteSpace(tmpPath) && tmpPath[tmpPath.Length - 1] != '\\' && tmpPath[tmpPath.Length - 1] != '/';
					bIsValid &= !_bLocalMachine || !Directory.Exists(tmpPath);
				}
				nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, bIsValid);
			}
			finally
			{
				_ignore_chbTransfer_CheckedChanged = bBackup_ignore;
			}
		}

		private void pbCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Runs in two phases: first an optional SSH download, then a project-wide duplicate path
		/// check. Any failure keeps the dialog open, because DialogResult is set only at the end.
		/// </summary>
		private void pbOk_Click(object sender, EventArgs e)
		{
			if (_bNeedLocalDeploy)
			{
				IConnectionInfo conInf = lornetroConnectionInfoHelper.LoadConnection(m_nmmiCur.connectionSettingsUID);
				COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(conInf);	// Should be called before switching to SSH from <Preprocess mode>
				// The cast holds because _bNeedLocalDeploy is set only when the connection is in
				// SSH mode.
				lornetroSSHCommandConnectionInfo sshInfo = (lornetroSSHCommandConnectionInfo)conInf;
				var errMessage = String.Empty;
				var sFileText = String.Empty;
				// Reads the remote file as text with the selected encoding, then writes it to the
				// mapped local path with the same encoding, replacing any existing file.
				nmNetworkLibErrCodes iNetErr = sshHelper.GetFileTextBySFTP(_sRemoteDataFilePath,
					nmDataConvert.GetEncoding(this.FileEncoding), sshInfo.GetAsRenciConnectionInfo(), out sFileText, out errMessage);
				switch (iNetErr)
				{
				case nmNetworkLibErrCodes.nmOk:
					try
					{
                        File.WriteAllText(_sLocalDataFilePath, sFileText, nmDataConvert.GetEncoding(this.FileEncoding));
					}
					catch (Exception ex)
					{
						nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.cs_LocalPathError_Msg + " " + ex.Message, nmMUI.nmMUISupport.cs_LocalPathError_Caption);
						return;
					}
					break;
				// These two codes also post-process the open connections before the error is
				// reported. Every other code is reported the same way without that step.
				case nmNetworkLibErrCodes.iosoNetLibPathDoesNotExist:
				case nmNetworkLibErrCodes.iosoBrowseFileLibCouldNotCreateInstance:
					nmNetworkTools.COMNtwrkHlprClassSingleton.PostprocessConnections();
					nmProjInfo.nmProjInfoHelper.OnNtwrlErr(null, 0, (int)iNetErr, errMessage);
					return;
				default:
					nmProjInfo.nmProjInfoHelper.OnNtwrlErr(null, 0, (int)iNetErr, errMessage);
					return;
				}
			}
			// Scans the input and output files of every model for another entry whose LocalPath
			// equals FileLocalPath exactly, case included. The first match stops the scan and its
			// file and model are named in the error.
			bool bDuplicated = false;
			nmProjInfo.nmDataFileInfo dfi = null;
			nmProjInfo.nmModelInfo mi = null;
			foreach (nmProjInfo.nmModelInfo mi2 in m_nmpiProjInfo.Models)
			{
				if (!bDuplicated)
					foreach (nmProjInfo.nmDataFileInfo dfi2 in mi2.InFiles)
						if ((bDuplicated = (dfi2.ID != _curFileID) && dfi2.LocalPath.Equals(FileLocalPath)))
						{
							dfi = dfi2; break;
						}
				if (!bDuplicated)
					foreach (nmProjInfo.nmDataFileInfo dfi2 in mi2.OutFiles)
						if ((bDuplicated = (dfi2.ID != _curFileID) && dfi2.LocalPath.Equals(FileLocalPath)))
						{
							dfi = dfi2; break;
						}
				if (bDuplicated)
				{
					mi = mi2; break;
				}
			}
			if (bDuplicated)
			{
				nmWinControls.nmMessageBox.ShowError(this, string.Format(nmMUI.nmMUISupport.cs_TransferDstLocalPathExistsError_Msg, dfi.Name, mi.Name, FileLocalPath),
					nmMUI.nmMUISupport.cs_TransferDstLocalPathExistsError_Caption);
				return; 
			}
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Wraps the picker and, under SSH, maps a path under the remote work folder to the local
		/// one. Example: remote "/home/u/work", local "C:\work", picked "/home/u/work/in.txt" →
		/// returns "C:\work/in.txt", remembers both paths and sets the deploy flag. An empty string
		/// means cancelled or rejected.
		/// </summary>
		protected string GetDataFilePath(bool bForceLocal, bool isTransfer)
		{
			string retVal = GetDataFilePathInternal(bForceLocal, isTransfer);
			// The previous deploy state is saved so it can be rolled back if the new path is
			// rejected below.
			bool bOldNeedLocalDeploy = _bNeedLocalDeploy;
			string sOldRemoteDataFilePath = _sRemoteDataFilePath;
			string sOldLocalDataFilePath = _sLocalDataFilePath;
			IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(m_nmmiCur.connectionSettingsUID);
			if (ci.ConnectionMode == IosoConnectionModes.iosoSSHConnectionMode)
			{
				string sRemoteMachinePath = m_nmmiCur.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
				string sLocalMachinePath = m_nmmiCur.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
				if (!string.IsNullOrEmpty(sRemoteMachinePath) && (retVal.IndexOf(sRemoteMachinePath) == 0))
				{
					_bNeedLocalDeploy = true;
					_sRemoteDataFilePath = retVal;
					retVal = retVal.Replace(sRemoteMachinePath, sLocalMachinePath);
					_sLocalDataFilePath = retVal;
				}
				else if (retVal.Length > 0)
				{
					_bNeedLocalDeploy = false;
				}
			}
			// Rejects a path that another entry of the current model already uses, compared
			// without regard to case. It restores the saved deploy state and returns empty, so
			// GetFilePath leaves the field as it was.
			bool bFound = false;
			foreach (nmProjInfo.nmDataFileInfo dfi in m_nmmiCur.InFiles)
			{
				if (_curFileID != dfi.ID && string.Compare(dfi.LocalPath, retVal, true) == 0)
				{
					bFound = true;
					break;
				}
			}
			if (!bFound)
			{
				foreach (nmProjInfo.nmDataFileInfo dfi in m_nmmiCur.OutFiles)
				{
					if (_curFileID != dfi.ID && string.Compare(dfi.LocalPath, retVal, true) == 0)
					{
						bFound = true;
						break;
					}
				}
			}
			if (bFound)
			{
				_bNeedLocalDeploy = bOldNeedLocalDeploy;
				_sRemoteDataFilePath = sOldRemoteDataFilePath;
				_sLocalDataFilePath = sOldLocalDataFilePath;
				nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.cs_LocalPathExistsError_Msg, nmMUI.nmMUISupport.cs_LocalPathError_Caption);
				return string.Empty;
			}
			return retVal;
		}

        /// <summary>
        /// Reverse of the mapping in GetDataFilePath: the shown local path is turned back into a
        /// remote one so the browser opens on the matching file. Only the prefix text is swapped,
        /// and separators after it are kept as they are.
        /// </summary>
        private string SetRemotePathByLocalPathForSSH(string sLocalPath)
        {
            var sRemoteMachinePath = m_nmmiCur.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
            var sLocalMachinePath = m_nmmiCur.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;

            if (!string.IsNullOrEmpty(sRemoteMachinePath) && !string.IsNullOrEmpty(sLocalMachinePath) && (sLocalPath.IndexOf(sLocalMachinePath) == 0))
            {
                sLocalPath = sLocalPath.Replace(sLocalMachinePath, sRemoteMachinePath);
            }
            return sLocalPath;
        }

		/// <summary>
		/// Returns the chosen full path, or empty on cancel. The work folder is the default folder,
		/// or under SSH the remote or local work path depending on bForceLocal; only the network
		/// browser uses it.
		/// </summary>
		protected string GetDataFilePathInternal(bool bForceLocal, bool isTransfer)
		{
			//get absolute working directory
			IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(m_nmmiCur.connectionSettingsUID);
			string workUri = m_sDefaultInitDir;
			if (ci.ConnectionMode == IosoConnectionModes.iosoSSHConnectionMode && !bForceLocal)
				workUri = m_nmmiCur.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
			if (ci.ConnectionMode == IosoConnectionModes.iosoSSHConnectionMode && bForceLocal)
				workUri = m_nmmiCur.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;

			// The local Windows dialog is used on the local machine or when local is forced, and
			// the network browser is used otherwise.
			if (_bLocalMachine || bForceLocal)
			{
				FileDialog fd = null;
				// A transfer file is a target to be written, so it uses a save dialog without
				// existence checks. Other files must already exist.
				if (isTransfer)
                    fd = new SaveFileDialog();
                else
                    fd = new OpenFileDialog();        
				using (fd)
				{
					fd.Title = nmWinControls.nmMessageBox.WrapCaption(
						isTransfer ? nmMUISupport.cs_SaveFileDialog_Caption : nmMUISupport.cs_OpenFileDialog_Caption);
					fd.CheckPathExists = !isTransfer;
					fd.CheckFileExists = !isTransfer;
					fd.RestoreDirectory = false;
					// Starts in the folder of the current path with its file name preselected.
					if (this.dfFileLocalPath.TextLength > 0)
					{
						fd.InitialDirectory = System.IO.Path.GetDirectoryName(this.dfFileLocalPath.Text);
						fd.FileName = System.IO.Path.GetFileName(this.dfFileLocalPath.Text);
					}
					else
						fd.InitialDirectory = m_sDefaultInitDir;
					// For text files with an extension, the filter is built from that extension
					// and its first entry is selected. Example: "in.dat" puts ".dat" into
					// csProjFileDataDlgFilter. Without an extension, a fixed filter is used with
					// its second entry selected.
					if (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_TEXT)
					{
						string ext = Path.GetExtension(this.dfFileLocalPath.Text);
						if (ext.Length > 0)
						{
							ext = string.Format(csProjFileDataDlgFilter, ext);
							fd.Filter = ext;
							fd.FilterIndex = 1;
						}
						else
						{
							fd.Filter = nmMUISupport.cs_nmProjSettings_ProjDataFileFilterFirstSelect;
							fd.FilterIndex = 2;
						}
					}
					// FVDT files get a direction-specific filter; other formats keep whatever the
					// text branch set, or no filter.
					if (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_FVDT && m_FileType == nmProjInfo.nmFileType.nmFILE_IN)
					{
						fd.Filter = nmMUISupport.cs_nmProjSettings_ProjDataFileFVDTFilter;
						fd.FilterIndex = 1;
					}
					if (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_FVDT && m_FileType == nmProjInfo.nmFileType.nmFILE_OUT)
					{
						fd.Filter = nmMUISupport.cs_nmProjSettings_ProjDataFileFVRTFilter;
						fd.FilterIndex = 1;
					}

					if (System.Windows.Forms.DialogResult.OK != fd.ShowDialog(this))
						return string.Empty;
					return fd.FileName;
				}
			}
			else
			{
                // Only one network browser may exist at a time. While another is open, this
                // returns empty, which callers treat as cancel.
                if(nmNetFileBrowser.Singleton != null)
                    return string.Empty;

				using (nmNetFileBrowser fd = new nmNetFileBrowser())
				{
					fd.Connection = ci;
					fd.WorkDirectory = workUri;
					// Under SSH the field holds a local path, so it is mapped to the remote folder
					// before being used as the starting file.
					fd.RemoteFullFileName = (ci.ConnectionMode == IosoConnectionModes.iosoSSHConnectionMode
                            ? SetRemotePathByLocalPathForSSH(this.dfFileLocalPath.Text) : this.dfFileLocalPath.Text);

					if (System.Windows.Forms.DialogResult.OK != fd.ShowDialog(this))
						return string.Empty;
					return fd.RemoteFullFileName;
				}
			}
			
		}

		/// <summary>
		/// Assigning the text raises dfFileLocalPath_TextChanged, which refreshes the whole dialog.
		/// A ".xml" extension, in any case, turns on XML and selects UTF-8, but only while the XML
		/// box is enabled.
		/// </summary>
		private void GetFilePath(bool bForceLocal, bool isTransfer)
		{
			string sNewPath = GetDataFilePath(bForceLocal, isTransfer);
			if (sNewPath.Length > 0)
			{
				this.dfFileLocalPath.Text = sNewPath;

				//auto-enable xml if filename does end in .xml.
				string uriExt = Path.GetExtension(sNewPath).ToLower();
				if ((cbXML.Enabled) && (uriExt == ".xml"))
				{
					cbXML.Checked = true;
					cmbEncoding.SelectedIndex = (int)nmSharedConst.nmFileEncoding.UTF8;
				}
			}
		}

		/// <summary>
		/// The flag is cleared in finally, so an exception from the dialog cannot leave the button
		/// stuck.
		/// </summary>
		private void pbFileLocalPath_Click(object sender, EventArgs e)
		{
			if (_bpbFileLocalPath_Click)
				return;
			try
			{
				_bpbFileLocalPath_Click = true;
				GetFilePath(false, m_FileType == nmProjInfo.nmFileType.nmFILE_TRANSFER);
			}
			finally
			{
				_bpbFileLocalPath_Click = false;
			}
		}

		private void dfFileAlias_TextChanged(object sender, EventArgs e)
		{
			ReInitDialogControls();
		}

		private void dfFileLocalPath_TextChanged(object sender, EventArgs e)
		{
			ReInitDialogControls();
		}

		public uint CurFileID
		{
			get { return _curFileID; }
			set { _curFileID = value; }
		}

		/// <summary>
		/// Loads the model's connection at once. Under SSH the menu button takes the browse
		/// button's place, 1 px lower, and the path becomes read-only. Otherwise the designer
		/// layout and the ReadOnly setting come back. Set this before FileType or ShowDialog.
		/// </summary>
		public nmProjInfo.nmModelInfo Model
		{
			get { return m_nmmiCur; }
			set
			{
				m_nmmiCur = value;
				IConnectionInfo ci = lornetroConnectionInfoHelper.LoadConnection(m_nmmiCur.connectionSettingsUID);
				if (ci.ConnectionMode == IosoConnectionModes.iosoSSHConnectionMode)
				{
					pbSelectFileSourceSSH.Location = pbFileLocalPath.Location;
					pbSelectFileSourceSSH.Top += 1;
					pbFileLocalPath.Visible = false;
					pbSelectFileSourceSSH.Visible = true;
					dfFileLocalPath.ReadOnly = true;
				}
				else
				{
					pbSelectFileSourceSSH.Location = _pbSelectFileSource_OldLocation;
					pbFileLocalPath.Visible = true;
					pbSelectFileSourceSSH.Visible = false;
					dfFileLocalPath.ReadOnly = ReadOnly;
				}
			}
		}

		/// <summary>
		/// Appends a separator that matches the path's style: a backslash if the path contains one
		/// anywhere, otherwise a slash. Examples: "C:\work" → "C:\work\", "/home/u" → "/home/u/".
		/// An empty string or a path already ending in a separator is returned unchanged.
		/// </summary>
		private string AddSlash(string sSourcePath)
		{
			if (sSourcePath.Length > 0 && sSourcePath[sSourcePath.Length-1] != '\\' && sSourcePath[sSourcePath.Length-1] != '/' )
			{
				string s = sSourcePath.IndexOf("\\") >= 0 ? "\\": "/";
				sSourcePath += s;
			}
			return sSourcePath;
		}


		/// <summary>
		/// Collects the IDs of input files in every model that already have a transfer link and
		/// passes them to the selection dialog. The current source's linked file ID is preselected,
		/// or 0 when there is none.
		/// </summary>
		private void pbTransferFileSelect_Click(object sender, EventArgs e)
		{
			HashSet<uint> vUsedDataFileIDs = new HashSet<uint>();
			foreach (nmProjInfo.nmModelInfo mi in m_nmpiProjInfo.Models)
				foreach (nmProjInfo.nmDataFileInfo df in mi.InFiles)
					if (df.nmdfiTransferFile != null)
						vUsedDataFileIDs.Add(df.ID);
			uint qTransferDataFileID = TransferFileSrc != null && TransferFileSrc.nmdfiTransferFile != null ? TransferFileSrc.nmdfiTransferFile.ID : 0;
			using (dlgFileTransferSelect ctd = new dlgFileTransferSelect(m_nmpiProjInfo, m_nmmiCur, qTransferDataFileID, m_imgListMain, vUsedDataFileIDs))
			{
				ctd.TransferFileInfo = TransferFileSrc;
				if (DialogResult.OK != ctd.ShowDialog(this))
					return;
				// CollectTransfers maps each source ID to the data files in this model that use
				// it. If the chosen source is used by another entry, the user is warned with the
				// first user's name, and Cancel leaves TransferFileSrc unchanged.
				var vDataFileIDsForEachTransfer = m_nmpiProjInfo.CollectTransfers(new[] { Model });
				foreach (var kvp in vDataFileIDsForEachTransfer)
					if (ctd.TransferFileInfo.ID == kvp.Key)
					{
						if (kvp.Value.Contains(_curFileID))
							break;
						nmProjInfo.nmDataFileInfo dfi = m_nmpiProjInfo.IdToDataFile(kvp.Value[0]);
						if (DialogResult.OK != nmWinControls.nmMessageBox.ShowWarningOkCancel(this,
							string.Format(nmMUISupport.cs_TransferSrcAlreadyUsedWarning_Msg, dfi.Name),
							nmMUISupport.cs_TransferSrcAlreadyUsedWarning_Msg, MessageBoxDefaultButton.Button1))
						{
							return;
						}
					}
				TransferFileSrc = ctd.TransferFileInfo;
			}
			OnTransferFileSrcSelect();
		}

		/// <summary>
		/// On the local machine, a missing default folder stops the update with a warning.
		/// Otherwise the encoding and alias are copied from the source. The path gets the source's
		/// file name only while the field holds just the default folder, e.g. "C:\work\" with
		/// source "D:\x\in.txt" → "C:\work\in.txt".
		/// </summary>
		private void OnTransferFileSrcSelect()
		{
			if (_bLocalMachine && !Directory.Exists(this.m_sDefaultInitDir))
			{
				nmWinControls.nmMessageBox.Show(this, string.Format(nmMUISupport.dlgFileNewIncorrectBasePath, m_nmmiCur.Name),
					string.Format(nmMUISupport.dlgFileNewIncorrectBasePathCaption, m_nmmiCur.Name),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			this.FileEncoding = TransferFileSrc.Encoding;
			string strPath = this.dfFileLocalPath.Text.Trim();
			if (strPath == AddSlash(m_sDefaultInitDir))
			{
				strPath = AddSlash(strPath);
				this.dfFileLocalPath.Text = strPath + Path.GetFileName(TransferFileSrc.LocalPath);
			}
			this.FileAlias = TransferFileSrc.Name;
		}

		public string FileAlias
		{
			get { return  this.dfFileAlias.Text; }
			set { this.dfFileAlias.Text = value; }
		}

		/// <summary>
		/// Strips quotes and outer spaces, so "\"C:\a b.txt\" " yields C:\a b.txt. The duplicate
		/// check in pbOk_Click compares this value.
		/// </summary>
		public string FileLocalPath
		{
			get { return this.dfFileLocalPath.Text.Replace("\"", "").Trim(); }
			set { this.dfFileLocalPath.Text = value; }
		}

		/// <summary>
		/// Assigning the type triggers a full refresh, which needs Model to be set already.
		/// </summary>
		public nmProjInfo.nmFileType FileType
		{
			get { return m_FileType; }
			set 
			{ 
				m_FileType = value;
				ReInitDialogControls();
			}
		}

		public string DefaultInitDir
		{
			get { return m_sDefaultInitDir; }
			set { m_sDefaultInitDir = value; }
		}

        /// <summary>
        /// Closing with OK is cancelled while the path has any forward slash. The user is told, the
        /// slashes become backslashes (e.g. "C:\work/in.txt" → "C:\work\in.txt"), and OK must be
        /// pressed again. That text change also refreshes the dialog.
        /// </summary>
        private void dlgFileNew_Closing(object sender, CancelEventArgs e)
        {
            if (DialogResult != DialogResult.OK) return;
            if (this.dfFileLocalPath.Text.IndexOf('/') < 0) return;
            nmWinControls.nmMessageBox.Show(this, nmMUISupport.dlgFileNewIncorrectPathCaption,
                nmMUISupport.dlgFileNewIncorrectPathText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            this.dfFileLocalPath.Text = this.dfFileLocalPath.Text.Replace('/', '\\');
            e.Cancel = true;
        }

		public bool LocalMachine
		{
			get { return _bLocalMachine; }
			set { _bLocalMachine = value; }
		}

		/// <summary>
		/// Binary takes priority over the combo. Other values are the combo index cast to
		/// nmFileEncoding. The setter for Binary checks the box and resets the combo to ANSI; for
		/// other values it sets only the index and leaves the binary box as it is.
		/// </summary>
		public nmFileEncoding FileEncoding
		{
            get
            {
                return (this.cbBinary.Checked ? nmFileEncoding.Binary : (nmSharedConst.nmFileEncoding)this.cmbEncoding.SelectedIndex);
            }
			set
			{
                if (value == nmFileEncoding.Binary)
                {
                    this.cbBinary.Checked = true;
                    this.cmbEncoding.SelectedIndex = (int)nmFileEncoding.ANSI;
                }
                else
                {
                    this.cmbEncoding.SelectedIndex = (int)value;
                }
			}
		}

        /// <summary>
        /// Keeps the XML box disabled. It is read by the FileFormat setter and on each refresh, so
        /// set it before FileFormat for the setter to apply it.
        /// </summary>
        private bool _DisableUseXMLBox = false;
        public bool DisableUseXMLBox
        {
            set { _DisableUseXMLBox = value; }
        }

		/// <summary>
		/// The XML box is shown only for text and XML formats; FVDT hides it.
		/// </summary>
		public nmProjInfo.nmDataFileFormat FileFormat
		{
			get { return _FileFormat; }
			set 
			{ 
				_FileFormat = value;
				cbXML.Visible = (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_TEXT)
								|| (_FileFormat == nmProjInfo.nmDataFileFormat.nmDFF_XML);
				if (_DisableUseXMLBox)
				{
					cbXML.Enabled = false;
				}
			}
		}

		private void SetHelpProviderKeyword(string strValue)
		{
			helpProvider.SetHelpKeyword(dfFileAlias,strValue);
			helpProvider.SetHelpKeyword(pbTransferFileSelect,strValue);
			helpProvider.SetHelpKeyword(dfFileLocalPath,strValue);
			helpProvider.SetHelpKeyword(pbFileLocalPath,strValue);
			helpProvider.SetHelpKeyword(cmbEncoding,strValue);
			helpProvider.SetHelpKeyword(pbOk,strValue);
			helpProvider.SetHelpKeyword(pbCancel,strValue);
		}

        /// <summary>
        /// Only a visible, enabled box changes the format. When a refresh sets Checked on a hidden
        /// or disabled box, _FileFormat stays as it is.
        /// </summary>
        void cbXML_CheckedChanged(object sender, EventArgs e)
        {
            if (cbXML.Visible && cbXML.Enabled)
                _FileFormat = cbXML.Checked ? nmProjInfo.nmDataFileFormat.nmDFF_XML : nmProjInfo.nmDataFileFormat.nmDFF_TEXT;
        }

        public bool AllowZeroFileLen
        {
            get { return cbAllowZeroLen.Checked; }
            set { cbAllowZeroLen.Checked = value; }
        }

        private void pbSelectFileSourceSSH_Click(object sender, EventArgs e)
        {
            // Opens the SSH source menu at the button's top-left corner.
            cmsSelectNodeMenuSSH.Show(pbSelectFileSourceSSH, new Point(0, 0));
        }

        private void tsmiFromRemote_Click(object sender, EventArgs e)
        {
            // Browses from the remote work folder. GetDataFilePath then maps the result to the
            // local folder and arms the download.
            GetFilePath(false, m_FileType == nmProjInfo.nmFileType.nmFILE_TRANSFER);
        }

        private void tsmiFromLocal_Click(object sender, EventArgs e)
        {
            // Forces the local file dialog starting in the local work folder, so no download is
            // armed.
            GetFilePath(true, m_FileType == nmProjInfo.nmFileType.nmFILE_TRANSFER);
        }

        /// <summary>
        /// Records the binary choice only outside transfer mode, so the value forced by transfer
        /// mode never overwrites the remembered one. A binary file has no text encoding to choose.
        /// </summary>
        private void cbBinary_CheckedChanged(object sender, EventArgs e)
        {
            bool bBinaryChecked = cbBinary.Checked;
            if (!chbTransfer.Checked)
                _cbBinary_Checked_old = bBinaryChecked;
            lblEncoding.Enabled = cmbEncoding.Enabled = !ReadOnly && !bBinaryChecked;
        }

        /// <summary>
        /// Refreshes the controls from the properties set so far before the dialog becomes visible.
        /// </summary>
        public override DialogResult ShowDialog(Control parent)
        {
            ReInitDialogControls();
            return base.ShowDialog(parent);
        }

        /// <summary>
        /// Format string that receives the current file extension to build the text file filter.
        /// </summary>
        public static string csProjFileDataDlgFilter = nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFilter;
        /// <summary>
        /// Source data file for a transfer file. It is null for other types, cleared when transfer
        /// mode is left, and required before OK is allowed for transfer files.
        /// </summary>
        public nmProjInfo.nmDataFileInfo TransferFileSrc = null;
        protected string m_sDefaultInitDir = "";
        private string _sLocalDataFilePath = "";
        private string _sRemoteDataFilePath = "";
        /// <summary>
        /// Chooses the local dialog over the network browser. It also turns on the checks that the
        /// default folder exists and that the path is not a folder.
        /// </summary>
        private bool _bLocalMachine = true;
        public bool ShowTransferSelectDlgOnStart = false;

        /// <summary>
        /// When asked to start with transfer selection, output files are skipped. A file already in
        /// transfer mode opens the selector directly; otherwise checking the box goes through
        /// chbTransfer_CheckedChanged, which switches the type and opens it. A transfer file with a
        /// source instead has that source reapplied.
        /// </summary>
        private void dlgFileNew_Shown(object sender, EventArgs e)
        {
            if (ShowTransferSelectDlgOnStart)
            {
                if (nmProjInfo.nmFileType.nmFILE_OUT == this.FileType)
                    return;
                if(chbTransfer.Checked)
                    this.pbTransferFileSelect_Click(pbSelectFileSourceSSH, EventArgs.Empty);
                else
                    chbTransfer.Checked = true;
            }
            else if (nmProjInfo.nmFileType.nmFILE_TRANSFER == FileType && TransferFileSrc != null)
                OnTransferFileSrcSelect();
        }

        private bool _ignore_chbTransfer_CheckedChanged = false;
        /// <summary>
        /// Runs only for user changes, since refreshes set the suppression flag. Setting the flag
        /// here also ignores the reverts to Checked made below. Output files can never be transfer
        /// files, and a stored entry with parameters cannot become one: the box is reverted after a
        /// warning.
        /// </summary>
        private void chbTransfer_CheckedChanged(object sender, EventArgs e)
        {
            if (_ignore_chbTransfer_CheckedChanged)
                return;
            bool bBackup_ignore = _ignore_chbTransfer_CheckedChanged;
            _ignore_chbTransfer_CheckedChanged = true;
            try
            {
                if (nmProjInfo.nmFileType.nmFILE_OUT == m_FileType)
                {
                    chbTransfer.Checked = false;
                    chbTransfer.Enabled = false;
                    chbTransfer.Visible = false;
                    return;
                }
                nmProjInfo.nmDataFileInfo dfiCur = _curFileID != 0 ? m_nmpiProjInfo.IdToDataFile(_curFileID) : null;
                if (chbTransfer.Checked)
                {
                    nmShared.SharedLog.AddToLogAssertIf("dlgFileNew.chbTransfer_CheckedChanged.", dfiCur != null);
                    if (dfiCur != null && dfiCur.Params.Count > 0)
                    {
                        nmWinControls.nmMessageBox.ShowWarning(nmMUISupport.cs_nmProjSettings_dlgFileNew_ToTransfer_HasParams_Warning);
                        chbTransfer.Checked = false;
                        return;
                    }
                }

                // Leaving transfer mode drops the source and restores the stored entry's alias.
                // Entering it opens source selection at once, and a full refresh follows either
                // way.
                m_FileType = chbTransfer.Checked ? nmProjInfo.nmFileType.nmFILE_TRANSFER : nmProjInfo.nmFileType.nmFILE_IN;
                if (nmProjInfo.nmFileType.nmFILE_TRANSFER != m_FileType)
                    TransferFileSrc = null;
                if (chbTransfer.Checked)
                    pbTransferFileSelect_Click(pbSelectFileSourceSSH, EventArgs.Empty);
                else if (dfiCur != null)
                    FileAlias = dfiCur.Name;

                ReInitDialogControls();
            }
            finally
            {
                _ignore_chbTransfer_CheckedChanged = bBackup_ignore;
            }
        }
    }
}
