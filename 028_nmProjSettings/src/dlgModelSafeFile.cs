/*
 * Edits one model safe-file entry: one source path (or several quoted paths) on the model's
 * computer, and the destination name(s) under the storage root. The entry is held in a private
 * nmModelSafeFileInfo that callers read through SafeFileInfo. Each constructor taking project and
 * model info runs Init, which fills the text boxes and works out the preview root. Browse actions
 * pick paths through a local file dialog or an nmNetFileBrowser, depending on the model's
 * connection, and translate SSH work paths. Editing the destination refreshes a read-only preview
 * and enables OK; pbOk_Click rebuilds the destination, assigns an ID when it is 0 and closes with
 * OK.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Windows.Forms;

using nmProjInfo;

using nmWinControls;
using nmShared;
using System.Drawing;
using nmShared2;
using nmSharedConst;
using nmNetworkTools;


namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgModelSafeFile.
	/// </summary>
	public class dlgModelSafeFile : nmForm
	{
        #region Вспомогательные переменные и методы
        private nmProjInfo.nmModelInfo _modelInfo = null;
        private nmProjInfo.nmProjInfoCls _projInfo = null;

        /// <summary>
        /// Init passes the caller's entry to CopyTo instead of keeping it, and pbOk_Click writes
        /// the results into this object, which is exposed through SafeFileInfo.
        /// </summary>
        private nmModelSafeFileInfo _safeFileInfo = new nmModelSafeFileInfo();

        /// <summary>
        /// Storage root prefixed to destinations in the dfDestinationFull preview; it stays empty
        /// until Init computes it near its end.
        /// </summary>
        private String _rootPath = "";
        /// <summary>
        /// Folder put in front of each name when several destinations are saved. Init takes it from
        /// the model name or from the directory of the existing destination, and the browse methods
        /// fill it from the model name if it is still blank.
        /// </summary>
        private String _destinationFolder = "";

        public bool Multiselect = false;
        /// <summary>
        /// A negative value makes dlgGetPaths fall back to filter index 4.
        /// </summary>
        public int FilterIndex = -1;
        #endregion

		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.TextBox dfSource;
        private System.Windows.Forms.TextBox dfDestination;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.Label lblDestination;
        private System.Windows.Forms.Button pbSource;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set only by the source-path constructor; dlgModelSafeFile_Shown then opens the file
        /// browser at once.
        /// </summary>
        private bool _addingMode = false;
        #region Методы доступа

        public nmModelSafeFileInfo SafeFileInfo
        {
            get
            {
                return _safeFileInfo;
            }
        }
        #endregion
        private System.Windows.Forms.TextBox dfDestinationFull;
        private System.Windows.Forms.ContextMenuStrip cmsSelectTCPNodeMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiSelectNewNode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmiFromRemote;
        private System.Windows.Forms.ToolStripMenuItem tsmiFromLocal;
        private Button pbSelectFileSource;

        #region Конструкторы и деструктор

		public dlgModelSafeFile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitTextValuesnmProjSettingsdlgModelSafeFile();
		}

        public dlgModelSafeFile(nmProjInfoCls projInfo, nmModelInfo modelInfo, nmModelSafeFileInfo safeFileInfo) : this()
        {
            Init(projInfo, modelInfo, safeFileInfo);
        }

        /// <summary>
        /// Example: sourcePath C:\runs\case1\out.dat gives destination case1\out.dat (parent folder
        /// name plus file name) and an ID from IdNew, or 0 when there is no active project. A blank
        /// path passes null instead, so Init keeps a freshly constructed entry.
        /// </summary>
        public dlgModelSafeFile(nmProjInfoCls projInfo, nmModelInfo modelInfo, String sourcePath) : this(projInfo, modelInfo, String.IsNullOrWhiteSpace(sourcePath) ? null : 
            new nmModelSafeFileInfo((uint)(nmProjInfoCls.ActiveProject == null ? 0 : nmProjInfoCls.ActiveProject.IdNew()), sourcePath,
            Path.Combine(Path.GetFileName(Path.GetDirectoryName(sourcePath)), Path.GetFileName(sourcePath)))
            )
        {
            _addingMode = true;
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgModelSafeFile));
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.dfSource = new System.Windows.Forms.TextBox();
			this.dfDestination = new System.Windows.Forms.TextBox();
			this.pbSource = new System.Windows.Forms.Button();
			this.lblSource = new System.Windows.Forms.Label();
			this.lblDestination = new System.Windows.Forms.Label();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.dfDestinationFull = new System.Windows.Forms.TextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cmsSelectTCPNodeMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiSelectNewNode = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsmiFromRemote = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiFromLocal = new System.Windows.Forms.ToolStripMenuItem();
			this.pbSelectFileSource = new System.Windows.Forms.Button();
			this.cmsSelectTCPNodeMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// dfSource
			// 
			this.helpProvider.SetHelpKeyword(this.dfSource, "Setting_project/Save_files.htm");
			this.helpProvider.SetHelpNavigator(this.dfSource, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfSource, "Путь к сохраняемому файлу. Для поиска файла нажмите кнопку [...] .");
			this.dfSource.Location = new System.Drawing.Point(10, 37);
			this.dfSource.Name = "dfSource";
			this.helpProvider.SetShowHelp(this.dfSource, true);
			this.dfSource.Size = new System.Drawing.Size(576, 22);
			this.dfSource.TabIndex = 5;
			this.dfSource.Text = "dfSource";
			this.dfSource.TextChanged += new System.EventHandler(this.dfSource_TextChanged);
			// 
			// dfDestination
			// 
			this.helpProvider.SetHelpKeyword(this.dfDestination, "Setting_project/Save_files.htm");
			this.helpProvider.SetHelpNavigator(this.dfDestination, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfDestination, "Путь создается относительно корневого каталога в хранилище. "+
				 " Будьте внимательны с расширением - по нему определяется программа для просмотра файла.");
			this.dfDestination.Location = new System.Drawing.Point(10, 91);
			this.dfDestination.Name = "dfDestination";
			this.helpProvider.SetShowHelp(this.dfDestination, true);
			this.dfDestination.Size = new System.Drawing.Size(604, 22);
			this.dfDestination.TabIndex = 2;
			this.dfDestination.Text = "dfDestination";
			this.dfDestination.TextChanged += new System.EventHandler(this.dfDestination_TextChanged);
			// 
			// pbSource
			// 
			this.helpProvider.SetHelpKeyword(this.pbSource, "Setting_project/Save_files.htm");
			this.helpProvider.SetHelpNavigator(this.pbSource, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbSource, "Открытие диалогового окна для поиска файла для выбора файла.");
			this.pbSource.Location = new System.Drawing.Point(586, 36);
			this.pbSource.Name = "pbSource";
			this.helpProvider.SetShowHelp(this.pbSource, true);
			this.pbSource.Size = new System.Drawing.Size(28, 24);
			this.pbSource.TabIndex = 31;
			this.pbSource.Text = "...";
			this.pbSource.Click += new System.EventHandler(this.pbSource_Click);
			// 
			// lblSource
			// 
			this.helpProvider.SetHelpKeyword(this.lblSource, "");
			this.helpProvider.SetHelpNavigator(this.lblSource, System.Windows.Forms.HelpNavigator.Topic);
			this.lblSource.Location = new System.Drawing.Point(10, 9);
			this.lblSource.Name = "lblSource";
			this.helpProvider.SetShowHelp(this.lblSource, false);
			this.lblSource.Size = new System.Drawing.Size(604, 27);
			this.lblSource.TabIndex = 30;
			this.lblSource.Text = "Файлы, которые будут сохраняться (с компьютера модели):";
			this.lblSource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDestination
			// 
            this.lblDestination.Location = new System.Drawing.Point(10, 63);
			this.lblDestination.Name = "lblDestination";
			this.helpProvider.SetShowHelp(this.lblDestination, false);
			this.lblDestination.Size = new System.Drawing.Size(604, 27);
			this.lblDestination.TabIndex = 27;
			this.lblDestination.Text = "Новые имена сохраняемых файлов:";
			this.lblDestination.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Save_files.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(526, 119);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(90, 27);
			this.pbCancel.TabIndex = 34;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_project/Save_files.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(421, 119);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(90, 27);
			this.pbOk.TabIndex = 33;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// dfDestinationFull
			// 
			this.helpProvider.SetHelpKeyword(this.dfDestinationFull, "Setting_project/Save_files.htm");
			this.helpProvider.SetHelpNavigator(this.dfDestinationFull, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfDestinationFull, "");
			this.dfDestinationFull.Location = new System.Drawing.Point(10, 119);
			this.dfDestinationFull.Name = "dfDestinationFull";
			this.dfDestinationFull.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.dfDestinationFull, true);
			this.dfDestinationFull.Size = new System.Drawing.Size(605, 22);
			this.dfDestinationFull.TabIndex = 35;
			this.dfDestinationFull.Text = "dfDestinationFull";
			this.dfDestinationFull.Visible = false;
			// 
			// cmsSelectTCPNodeMenu
			// 
			this.cmsSelectTCPNodeMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.cmsSelectTCPNodeMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSelectNewNode,
            this.toolStripMenuItem2,
            this.tsmiFromRemote,
            this.tsmiFromLocal});
			this.cmsSelectTCPNodeMenu.Name = "cmsSelectTCPNodeMenu";
			this.cmsSelectTCPNodeMenu.Size = new System.Drawing.Size(320, 82);
			// 
			// tsmiSelectNewNode
			// 
			this.tsmiSelectNewNode.Enabled = false;
			this.tsmiSelectNewNode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			// pbSelectFileSource
			// 
			this.pbSelectFileSource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pbSelectFileSource.BackgroundImage")));
			this.pbSelectFileSource.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbSelectFileSource.FlatAppearance.BorderColor = System.Drawing.Color.Silver;
			this.pbSelectFileSource.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbSelectFileSource.Location = new System.Drawing.Point(587, 36);
			this.pbSelectFileSource.Name = "pbSelectFileSource";
			this.pbSelectFileSource.Size = new System.Drawing.Size(29, 24);
			this.pbSelectFileSource.TabIndex = 88;
			this.pbSelectFileSource.UseVisualStyleBackColor = true;
			this.pbSelectFileSource.Visible = false;
			this.pbSelectFileSource.Click += new System.EventHandler(this.pbSelectFileSource_Click);
			// 
			// dlgModelSafeFile
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(629, 158);
			this.Controls.Add(this.pbSelectFileSource);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.dfSource);
			this.Controls.Add(this.dfDestination);
			this.Controls.Add(this.pbSource);
			this.Controls.Add(this.lblSource);
			this.Controls.Add(this.lblDestination);
			this.Controls.Add(this.dfDestinationFull);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgModelSafeFile";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Свойства сохраняемого файла модели";
			this.Shown += new System.EventHandler(this.dlgModelSafeFile_Shown);
			this.cmsSelectTCPNodeMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
        private void InitTextValuesnmProjSettingsdlgModelSafeFile()
        {
            this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_Text;
            this.toolTip.SetToolTip(this, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_toolTip);
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_Button_pbCancel_Text;
            this.toolTip.SetToolTip(this.pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Button_pbCancel_toolTip);
            this.helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Button_pbCancel_helpProvider_HelpString);
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_Button_pbOk_Text;
            this.toolTip.SetToolTip(this.pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Button_pbOk_toolTip);
            this.helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Button_pbOk_helpProvider_HelpString);
            this.dfSource.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_TextBox_dfSource_Text;
            this.toolTip.SetToolTip(this.dfSource, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_TextBox_dfSource_toolTip);
            this.helpProvider.SetHelpString(this.dfSource, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_TextBox_dfSource_helpProvider_HelpString);
            this.dfDestination.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_Text;
            this.toolTip.SetToolTip(this.dfDestination, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_toolTip);
            this.helpProvider.SetHelpString(this.dfDestination, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_TextBox_dfDestination_helpProvider_HelpString);
            this.lblSource.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_Label_lblSource_Text;
            this.toolTip.SetToolTip(this.lblSource, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Label_lblSource_toolTip);
            this.lblDestination.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_Label_lblDestination_Text;
            this.toolTip.SetToolTip(this.lblDestination, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Label_lblDestination_toolTip);
            this.pbSource.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelSafeFile_Button_pbSource_Text;
            this.toolTip.SetToolTip(this.pbSource, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Button_pbSource_toolTip);
            this.helpProvider.SetHelpString(this.pbSource, nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelSafeFile_Button_pbSource_helpProvider_HelpString);
            this.dfDestinationFull.Text = "";
        }
        #region Методы реализации
        private void Init(nmProjInfoCls projInfo, nmModelInfo modelInfo, nmModelSafeFileInfo safeFileInfo)
        {
            _destinationFolder = "";

            if (safeFileInfo != null)
            {
                safeFileInfo.CopyTo(_safeFileInfo);
            }
           
            _modelInfo = modelInfo;
            // Only bash models get the menu button, and the source box is editable only in that
            // case.
            pbSelectFileSource.Visible = _modelInfo.ModelTypeGuid == nmProjInfo.nmModelTypeGuides.bashModel;
            dfSource.Enabled = pbSelectFileSource.Visible;
            _projInfo = projInfo;
            try
            {
                // If this throws, the empty catch leaves _destinationFolder as "", and the browse
                // methods later refill it from the model name.
                _destinationFolder = safeFileInfo == null ? nmFileHelper.RemoveInvalidFilePathCharacters(_modelInfo.Name, "_") :
                    Path.GetDirectoryName(_safeFileInfo.Destination);            
            }
            catch
            {
               
            }
            // _modelInfo is assigned above because setting dfDestination.Text fires
            // dfDestination_TextChanged, which reads _modelInfo.Name.
            dfDestination.Text = string.IsNullOrWhiteSpace(_safeFileInfo.Destination) ? "" : nmModelSafeFileInfo.ModelPathPrefixRemove(_safeFileInfo.Destination, _modelInfo.Name);
            dfSource.Text = _safeFileInfo.Source;
            string destinationPath = nmModelSafeFileInfo.GetTaskSubPath(nmMUI.nmMUISupport.csTasksSafeFilesDirName, "[Sample Task Name]");
       
            // The root is derived from a sample task path; the same root serves every destination
            // preview in this dialog.
            _rootPath = nmModelSafeFileInfo.GetRootDirectoryWorkPath(nmModelSafeFileInfo.GetRootDirectoryWorkPath(), destinationPath, 1);

            // Replaces any preview the TextChanged handler wrote while _rootPath was still empty.
            dfDestinationFull.Text = _rootPath + (safeFileInfo == null ? "" : safeFileInfo.Destination);
        }

        /// <summary>
        /// Защищенный метод, делающий выборку из диалогового окна механизма централизованного
        /// сохранения данных.
        /// </summary>
        /// <returns></returns>
        protected String[] dlgGetPaths()
        {
            if (nmShared.lornetroConnectionInfoHelper.IsLocalConnection(_modelInfo.IP))
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                    dlg.Multiselect = Multiselect;
                    dlg.CheckFileExists = false;
                    dlg.CheckPathExists = false;
                    dlg.RestoreDirectory = true;
                    // For a quoted list such as "C:\a\x.txt" "C:\a\y.txt", TrimStart plus
                    // Split('"')[0] yields C:\a\x.txt, so the dialog opens in C:\a. With an empty
                    // box it uses the model's local path.
                    dlg.InitialDirectory = Path.GetDirectoryName(dfSource.TextLength > 0 ? dfSource.Text.TrimStart('"').Split('"')[0] : _modelInfo.LocalPath);
                    dlg.Filter = nmMUI.nmMUISupport.cs_nmProjSettings_ModelSafeFileFilter;
                    dlg.FilterIndex = FilterIndex >= 0 ? FilterIndex : 4;
                    // Cancel yields an empty array, and pbSource_Click treats that as no change.
                    if (DialogResult.OK != dlg.ShowDialog(this))
                    {
                        return new String[0];
                    }
                    if (String.IsNullOrWhiteSpace(_destinationFolder))
                    {
                        _destinationFolder = nmFileHelper.RemoveInvalidFilePathCharacters(_modelInfo.Name, "_");
                    }
                    return dlg.FileNames;
                }                   
            }

            // If an nmNetFileBrowser instance already exists, no second one is opened and an empty
            // array is returned.
            if (nmNetFileBrowser.Singleton != null) return new String[] { };
            using (nmNetFileBrowser dlg = new nmNetFileBrowser())
            {
                dlg.Multiselect = Multiselect;
                 dlg.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(_modelInfo.connectionSettingsUID);
                 dlg.RemoteFullFileName = dfSource.Text;
                if (DialogResult.OK != dlg.ShowDialog(this)) return new String[0];
                if (String.IsNullOrWhiteSpace(_destinationFolder))
                {
                    _destinationFolder = nmFileHelper.RemoveInvalidFilePathCharacters(_modelInfo.Name, "_");
                }
                return dlg.RemoteFullFileNames;
            }
        }

        #endregion

        private void dfDestination_TextChanged(object sender, System.EventArgs e)
        {
			String sDestination = dfDestination.Text.Trim();
            // RemoveEmptyEntries drops only zero-length pieces, so the spaces between quoted names
            // stay as entries; only the first entry is previewed.
            String[] paths = sDestination.Split("\"".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            dfDestinationFull.Text = paths.Length != 0 ? Path.Combine(_rootPath, nmModelSafeFileInfo.ModelPathPrefixAdd(paths[0], _modelInfo.Name)) : _rootPath + "???";

            // OK is enabled from whichever box changed last, because dfSource_TextChanged also
            // sets it.
            pbOk.Enabled = sDestination.Length > 0;
        }

        private void dfSource_TextChanged(object sender, System.EventArgs e)
        {
            pbOk.Enabled = dfSource.Text.Trim().Length > 0;
        }

        private void pbSource_Click(object sender, System.EventArgs e)
        {
            String[] filePath = dlgGetPaths();
            if (filePath.Length == 0) return;
            else  if (filePath.Length > 1)
            {
                // Several files become space-separated quoted lists, e.g. "C:\a\x.txt"
                // "C:\a\y.txt" with destinations "x.txt" "y.txt". This quoted format is what
                // dfDestination_TextChanged and pbOk_Click split apart.
                String sDestination = "";
                String sSourses = "";
                foreach (String path in filePath)
                {
                    sSourses += "\"" + path + "\" ";
                    sDestination += "\"" + Path.GetFileName(path) + "\" ";
                }
                    dfSource.Text = sSourses;
                    dfDestination.Text = sDestination;
            }
            else
            {
                String path = filePath[0];
                dfSource.Text = path;
                dfDestination.Text = Path.GetFileName(path);
            }
        }

        private void pbOk_Click(object sender, System.EventArgs e)
        {
			String sDestination = dfDestination.Text.Trim();

            String sCustomFolder = _destinationFolder.Trim();
            String[] paths = sDestination.Split("\"".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // With no destination text, OK leaves the dialog open and changes nothing.
            if (paths.Length == 0) return;
            String resultDestination = "";
            try
            {
                if (paths.Length > 1)
                {
                    foreach (String path in paths)
                    {
                        // Pieces of length 1 or less are skipped, which drops the single spaces
                        // between quoted names. Example: "x.txt" "y.txt" with folder Model gives
                        // "Model\x.txt" "Model\y.txt" with a trailing space. A single name instead
                        // gets the model prefix through ModelPathPrefixAdd.
                        if (path.Length > 1)
                            resultDestination += String.Format("\"{0}\" ", String.IsNullOrEmpty(sCustomFolder) ? path.Trim() : Path.Combine(sCustomFolder, path.Trim()));
                    }
                }
                else resultDestination += nmModelSafeFileInfo.ModelPathPrefixAdd(paths[0].Trim(), _modelInfo.Name);
            }
            catch(Exception exp)
            {
                // A path error is shown to the user and the dialog stays open with the entry
                // unchanged.
                nmMessageBox.Show(exp.Message);
                return;
            }

            // A new entry gets its ID here from the active project, or from the project passed in
            // when none is active.
            if (_safeFileInfo.ID == 0)
                _safeFileInfo.ID = (nmProjInfoCls.ActiveProject ?? _projInfo).IdNew();
            _safeFileInfo.Destination = resultDestination;
            _safeFileInfo.Source = dfSource.Text;
            // Setting DialogResult closes the modal dialog; Cancel closes it through CancelButton
            // without touching _safeFileInfo.
            this.DialogResult = DialogResult.OK;
        }

        private void tsmiFromRemote_Click(object sender, EventArgs e)
        {
            GetFilePath(false, false);
        }
        /// <summary>
        /// Fills the source with the chosen path and the destination with its bare file name; an
        /// empty result from a cancelled or blocked dialog leaves both boxes unchanged.
        /// </summary>
        private void GetFilePath(Boolean bForceLocal, bool isTransfer)
        {
            String path = GetDataFilePath(bForceLocal, isTransfer);
            if (path.Length > 0)
            {
                dfSource.Text = path;
                dfDestination.Text = Path.GetFileName(path);
            }
        }

        /// <summary>
        /// On SSH connections a path returned under the remote work path is mapped to the local
        /// work path. Example: remote /home/u/work and local C:\work turn /home/u/work/out.dat into
        /// C:\work/out.dat.
        /// </summary>
        protected string GetDataFilePath(bool bForceLocal, bool isTransfer)
        {
            string path = GetDataFilePathInternal(bForceLocal, isTransfer);
            String WorkPath2 = "";
            String WorkPath1 = "";
            
            nmShared.IConnectionInfo conInfo = lornetroConnectionInfoHelper.LoadConnection(_modelInfo.connectionSettingsUID);

            if (conInfo.ConnectionMode == IosoConnectionModes.SSH)
            {

                WorkPath2 = _modelInfo.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
                WorkPath1 = _modelInfo.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
                // The prefix test gates the swap; String.Replace then swaps every occurrence of
                // the remote work path in the string.
                if (!String.IsNullOrEmpty(WorkPath2) && path.IndexOf(WorkPath2) == 0)
                {
                    path = path.Replace(WorkPath2, WorkPath1);
                }
            }

            return path;
        }

        /// <summary>
        /// Reverse of the mapping in GetDataFilePath: a source under the local work path is
        /// rewritten under the remote work path before it is given to the remote browser. Both work
        /// paths must be non-empty.
        /// </summary>
        private string SetRemotePathByLocalPathForSSH(String sLocalPath)
        {

                String WorkPath2 = _modelInfo.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
                String WorkPath1 = _modelInfo.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value;
                if (!String.IsNullOrEmpty(WorkPath2) && !String.IsNullOrEmpty(WorkPath1) && sLocalPath.IndexOf(WorkPath1) == 0)
                {
                    sLocalPath = sLocalPath.Replace(WorkPath1, WorkPath2);
                }
            

            return sLocalPath;
        }

        protected string GetDataFilePathInternal(Boolean bForceLocal, bool isTransfer)
        {
            nmShared.IConnectionInfo conInfo = nmShared.lornetroConnectionInfoHelper.LoadConnection(_modelInfo.connectionSettingsUID);
            String workpath = "";


            if (conInfo.ConnectionMode == nmShared.IosoConnectionModes.SSH)
            {

                // The starting folder is the local or the remote work path depending on
                // bForceLocal; for non-SSH connections it stays "".
                workpath = bForceLocal ? _modelInfo.CustomProperties[nmCustomPropertiesNames.csLocalWorkPath].value : _modelInfo.CustomProperties[nmCustomPropertiesNames.csRemoteWorkPath].value;
               
            }
           
            if (bForceLocal)
            {
                FileDialog dlg = null;
                // A transfer uses a save dialog, which may name a file that does not exist yet, so
                // both existence checks are turned off for it.
                if (isTransfer)
                {
                    dlg = new SaveFileDialog();
                }
                else
                {
                    dlg = new OpenFileDialog();
                }
                using (dlg)
                {
                    dlg.Title = nmMessageBox.WrapCaption(isTransfer ? nmMUI.nmMUISupport.cs_SaveFileDialog_Caption : nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                    dlg.CheckPathExists = !isTransfer;
                    dlg.CheckFileExists = !isTransfer;
                    dlg.RestoreDirectory = false;
                    // An existing source selects its folder and file name; otherwise the dialog
                    // starts in the work path.
                    if (dfSource.TextLength > 0)
                    {
                        dlg.InitialDirectory = Path.GetDirectoryName(dfSource.Text);
                        dlg.FileName = Path.GetFileName(dfSource.Text);
                    }
                    else dlg.InitialDirectory = workpath;
                    if (DialogResult.OK != dlg.ShowDialog(this)) return "";
                    return dlg.FileName;
                }
            }

            // With a browser instance already open, nothing is returned, and GetFilePath then
            // changes nothing.
            if (nmNetFileBrowser.Singleton != null) return "";

            using (nmNetworkTools.nmNetFileBrowser dlg = new nmNetFileBrowser())
            {
                dlg.Connection = conInfo;
                dlg.WorkDirectory = workpath;
                // The source box holds a local-side path, so on SSH it is translated before being
                // shown as the remote selection.
                dlg.RemoteFullFileName = conInfo.ConnectionMode == IosoConnectionModes.SSH ? SetRemotePathByLocalPathForSSH(dfSource.Text) : dfSource.Text;


                if (DialogResult.OK != dlg.ShowDialog(this)) return "";

                return dlg.RemoteFullFileName;
            }
        }
        private void tsmiFromLocal_Click(object sender, EventArgs e)
        {
            GetFilePath(true, false);
        }

        private void pbSelectFileSource_Click(object sender, EventArgs e)
        {
            // The node menu opens at the button's top-left corner and offers the local and remote
            // work folders.
            cmsSelectTCPNodeMenu.Show(pbSelectFileSource, new Point(0, 0));
        }

        private void dlgModelSafeFile_Shown(object sender, EventArgs e)
        {
            // In adding mode the file browser opens as soon as the form first shows, as if
            // pbSource had been clicked.
            if (!_addingMode)
            {
                return;
            }
            pbSource_Click(pbSource, EventArgs.Empty);
        }

    }
}
