/*
 * Runs a modal print dialog in which the user picks one of up to four printable documents: project
 * settings, task settings, the current grid or the current graph. The user can then preview it,
 * change its page setup, edit how its table or image prints, or print it. The caller sets
 * m_ProjInfo, and may replace the two settings documents through TaskDocument and
 * ProjSettingDocument, before calling ShowPrintDlg. ShowPrintDlg fills the list from the project's
 * state, Load selects the first entry, and the selection handler loads the grid or graph into its
 * print document and enables the matching controls. Each action handler compares the selected list
 * string with the localized item names to choose which of the four nmPrintDocument fields to use,
 * so those fields are the state the handlers share.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace nmMain
{
	public class nmPrintDlg : nmWinControls.nmForm
	{
		/// <summary>
		/// The four nmPrintDocument fields below are created in InitializeComponent on
		/// this.components. Each handler picks one of them by the selected list text and only sets
		/// its header, page settings or items.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Holds the localized document-type strings added by ShowPrintDlg. Handlers compare
        /// SelectedItem with those same strings, so the list text and the nmMUISupport constants
        /// must stay identical.
        /// </summary>
        private System.Windows.Forms.ListBox lstDocType;
        private System.Windows.Forms.CheckBox chkbFilterPrint;
        private System.Windows.Forms.Button pbDocProp;
		private System.Windows.Forms.Button pbDocPreview;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.PrintDialog printDialog;
		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;
        nmPrintSupport.nmPrintDocument nmGraphDoc;
		nmPrintSupport.nmPrintDocument nmGridDoc;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog;
        private nmPrintSupport.nmPrintDocument nmTascSetDoc;
		private nmPrintSupport.nmPrintDocument nmPojSetDoc;
		private System.Windows.Forms.Button pbPageSettings;
		private System.Windows.Forms.Button pbPrint;
		private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;

        /// <summary>
        /// Must be assigned before ShowPrintDlg. When it is null, ShowPrintDlg leaves the list
        /// untouched and the preview handler returns at once. The grid and graph branches cast its
        /// oCurrentGrid and oCurrentGraph to nmGridCtl and nmGraphCtl.
        /// </summary>
        public nmProjInfo.nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Set by ShowPrintDlg and copied into the chosen document's HeaderText just before preview
        /// or print. Starts empty, so headers are blank until ShowPrintDlg runs.
        /// </summary>
        string _sCurrentLornetroName = "";
		private System.Windows.Forms.Button pbClose;

        /// <summary>
        /// Localized text and help must be applied after InitializeComponent, because both init
        /// methods write to controls it creates and overwrite the designer's literal strings.
        /// </summary>
        public nmPrintDlg()
        {
            InitializeComponent();
            InitTextValues_nmMain_nmPrintDlg();
            InitHelpTextValues_nmMain_nmPrintDlg();
        }

        /// <summary>
        /// Points the help provider at the current language's help path and replaces the designer's
        /// help strings and keywords with localized ones. The lstDocType keyword set here is later
        /// swapped per selection by lstDocType_SelectedIndexChanged.
        /// </summary>
        private void InitHelpTextValues_nmMain_nmPrintDlg()
        {
            this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            this.helpProvider.SetHelpString(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.lstDocType, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.chkbFilterPrint, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.chkbFilterPrint, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.chkbFilterPrint, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.pbDocProp, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbDocProp_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbDocProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbDocProp, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbDocProp_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.pbDocPreview, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbDocPreview_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbDocPreview, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbDocPreview, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbDocPreview_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpNavigator(this.printPreviewDialog, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.printPreviewDialog, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_PrintPreviewDialog_printPreviewDialog_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.pbPageSettings, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbPageSettings_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbPageSettings, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbPageSettings, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbPageSettings_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.pbPrint, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbPrint_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbPrint, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbPrint, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbPrint_helpProvider_HelpKeyword);
            this.helpProvider.SetHelpString(this.pbClose, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbClose_helpProvider_HelpString);
            this.helpProvider.SetHelpNavigator(this.pbClose, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpKeyword(this.pbClose, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_Button_pbClose_helpProvider_HelpKeyword);
        }

        /// <summary>
        /// Overwrites the designer's literal captions for the form, group box, checkbox and buttons
        /// with the strings of the current UI language.
        /// </summary>
        private void InitTextValues_nmMain_nmPrintDlg()
        {
            this.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_Text;
            this.groupBox2.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_GroupBox_groupBox2_Text;
            this.chkbFilterPrint.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_CheckBox_chkbFilterPrint_Text;
            this.pbDocProp.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_Button_pbDocProp_Text;
            this.pbDocPreview.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_Button_pbDocPreview_Text;
            this.pbPageSettings.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_Button_pbPageSettings_Text;
            this.pbPrint.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_Button_pbPrint_Text;
            this.pbClose.Text = nmMUI.nmMUISupportForm.nmMain_nmPrintDlg_Button_pbClose_Text;
        }
			
		/// <summary>
		/// Disposes the container first, then clears and disposes the four print documents and the
		/// three print dialogs, and nulls each field. The dialogs are created without the container
		/// in InitializeComponent, so only these explicit calls release them.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing && this.components != null ) this.components.Dispose();

            base.Dispose(disposing);

            nmTascSetDoc.ClearItems();
            nmPojSetDoc.ClearItems();
            nmGraphDoc.ClearItems();
            nmGridDoc.ClearItems();
            this.nmTascSetDoc.Dispose();
            this.nmPojSetDoc.Dispose();
            this.nmGraphDoc.Dispose();
            this.nmGridDoc.Dispose();
            this.nmTascSetDoc = null;
            this.nmPojSetDoc = null;
            this.nmGraphDoc = null;
            this.nmGridDoc = null;

            this.printDialog.Dispose();
            this.printPreviewDialog.Dispose();
            this.pageSetupDialog.Dispose();
            this.printDialog = null;
            this.printPreviewDialog = null;
            this.pageSetupDialog = null;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Besides layout, this wires behaviour: pbPrint's Click runs pbClose_Click,
		/// pbPageSettings's Click runs pbPrint_Click, pbDocProp starts disabled, and both
		/// printDialog and printPreviewDialog start on nmGraphDoc. The form's AcceptButton is
		/// pbPrint, so Enter also runs pbClose_Click.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmPrintDlg));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lstDocType = new System.Windows.Forms.ListBox();
            this.chkbFilterPrint = new System.Windows.Forms.CheckBox();
            this.pbDocProp = new System.Windows.Forms.Button();
            this.pbDocPreview = new System.Windows.Forms.Button();
            this.pbPrint = new System.Windows.Forms.Button();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.nmGraphDoc = new nmPrintSupport.nmPrintDocument(this.components);
            this.printPreviewDialog = new System.Windows.Forms.PrintPreviewDialog();
            this.pbPageSettings = new System.Windows.Forms.Button();
            this.nmGridDoc = new nmPrintSupport.nmPrintDocument(this.components);
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.pbClose = new System.Windows.Forms.Button();
            this.nmTascSetDoc = new nmPrintSupport.nmPrintDocument(this.components);
            this.nmPojSetDoc = new nmPrintSupport.nmPrintDocument(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lstDocType);
            this.helpProvider.SetHelpKeyword(this.groupBox2, "");
            this.groupBox2.Location = new System.Drawing.Point(13, 11);
            this.groupBox2.Name = "groupBox2";
            this.helpProvider.SetShowHelp(this.groupBox2, false);
            this.groupBox2.Size = new System.Drawing.Size(531, 213);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Документы для печати";
            // 
            // lstDocType
            // 
            this.helpProvider.SetHelpKeyword(this.lstDocType, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.lstDocType, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lstDocType, "•	Список доступных для печати документов");
            this.lstDocType.ItemHeight = 20;
            this.lstDocType.Location = new System.Drawing.Point(16, 23);
            this.lstDocType.Name = "lstDocType";
            this.helpProvider.SetShowHelp(this.lstDocType, true);
            this.lstDocType.Size = new System.Drawing.Size(496, 104);
            this.lstDocType.TabIndex = 0;
            this.lstDocType.SelectedIndexChanged += new System.EventHandler(this.lstDocType_SelectedIndexChanged);
            // 
            // chkbFilterPrint
            // 
            this.chkbFilterPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.chkbFilterPrint, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.chkbFilterPrint, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.chkbFilterPrint, "Установите флажок для печати в выбранном документе настроек фильтра.");
            this.chkbFilterPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.chkbFilterPrint.Location = new System.Drawing.Point(171, 232);
            this.chkbFilterPrint.Name = "chkbFilterPrint";
            this.chkbFilterPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.helpProvider.SetShowHelp(this.chkbFilterPrint, true);
            this.chkbFilterPrint.Size = new System.Drawing.Size(373, 25);
            this.chkbFilterPrint.TabIndex = 7;
            this.chkbFilterPrint.Text = "Печать настройки фильтра";
            this.chkbFilterPrint.CheckedChanged += new System.EventHandler(this.chkbFilterPrint_CheckedChanged);
            // 
            // pbDocProp
            // 
            this.pbDocProp.Enabled = false;
            this.pbDocProp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbDocProp, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.pbDocProp, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbDocProp, "Открывает диалоговое окно для изменения свойств выводимых на печать диаграмм и таблиц.");
            this.pbDocProp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbDocProp.Location = new System.Drawing.Point(13, 274);
            this.pbDocProp.Name = "pbDocProp";
            this.helpProvider.SetShowHelp(this.pbDocProp, false);
            this.pbDocProp.Size = new System.Drawing.Size(264, 34);
            this.pbDocProp.TabIndex = 8;
            this.pbDocProp.Text = "Параметры документа";
            this.pbDocProp.EnabledChanged += new System.EventHandler(this.pbDocProp_EnabledChanged);
            this.pbDocProp.Click += new System.EventHandler(this.pbDocProp_Click);
            // 
            // pbDocPreview
            // 
            this.pbDocPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbDocPreview, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.pbDocPreview, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbDocPreview, "Открывает диалоговое окно предварительного просмотра выбранного для печати докумен" +
        "та.");
            this.pbDocPreview.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbDocPreview.Location = new System.Drawing.Point(13, 324);
            this.pbDocPreview.Name = "pbDocPreview";
            this.helpProvider.SetShowHelp(this.pbDocPreview, true);
            this.pbDocPreview.Size = new System.Drawing.Size(264, 34);
            this.pbDocPreview.TabIndex = 9;
            this.pbDocPreview.Text = "Просмотр";
            this.pbDocPreview.Click += new System.EventHandler(this.pbDocPreview_Click);
            // 
            // pbPrint
            // 
            this.pbPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbPrint, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.pbPrint, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbPrint, "Открывает  диалоговое окно для настройки печати.");
            this.pbPrint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbPrint.Location = new System.Drawing.Point(288, 324);
            this.pbPrint.Name = "pbPrint";
            this.helpProvider.SetShowHelp(this.pbPrint, true);
            this.pbPrint.Size = new System.Drawing.Size(256, 34);
            this.pbPrint.TabIndex = 10;
            this.pbPrint.Text = "Печать";
            this.pbPrint.Click += new System.EventHandler(this.pbClose_Click);
            // 
            // printDialog
            // 
            this.printDialog.AllowSomePages = true;
            this.printDialog.Document = this.nmGraphDoc;
            // 
            // nmGraphDoc
            // 
            this.nmGraphDoc.FooterHeight = 1F;
            this.nmGraphDoc.HeaderHeight = 1F;
            this.nmGraphDoc.HeaderText = "";
            // 
            // printPreviewDialog
            // 
            this.printPreviewDialog.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog.Document = this.nmGraphDoc;
            this.printPreviewDialog.Enabled = true;
            this.helpProvider.SetHelpKeyword(this.printPreviewDialog, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.printPreviewDialog, System.Windows.Forms.HelpNavigator.Topic);
            this.printPreviewDialog.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog.Icon")));
            this.printPreviewDialog.Name = "printPreviewDialog";
            this.helpProvider.SetShowHelp(this.printPreviewDialog, true);
            this.printPreviewDialog.Visible = false;
            // 
            // pbPageSettings
            // 
            this.pbPageSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbPageSettings, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.pbPageSettings, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbPageSettings, "Открывает диалоговое окно для  выбора размера используемой бумаги, изменения разм" +
        "ещение документа на странице и установления границы области печати на странице." +
        "");
            this.pbPageSettings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbPageSettings.Location = new System.Drawing.Point(288, 274);
            this.pbPageSettings.Name = "pbPageSettings";
            this.helpProvider.SetShowHelp(this.pbPageSettings, true);
            this.pbPageSettings.Size = new System.Drawing.Size(256, 34);
            this.pbPageSettings.TabIndex = 11;
            this.pbPageSettings.Text = "Параметры страницы";
            this.pbPageSettings.Click += new System.EventHandler(this.pbPrint_Click);
            // 
            // nmGridDoc
            // 
            this.nmGridDoc.FooterHeight = 1F;
            this.nmGridDoc.HeaderHeight = 1F;
            this.nmGridDoc.HeaderText = "";
            // 
            // pbClose
            // 
            this.pbClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbClose, "Print/Print_setting.htm");
            this.helpProvider.SetHelpNavigator(this.pbClose, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbClose, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbClose.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbClose.Location = new System.Drawing.Point(213, 375);
            this.pbClose.Name = "pbClose";
            this.helpProvider.SetShowHelp(this.pbClose, true);
            this.pbClose.Size = new System.Drawing.Size(142, 33);
            this.pbClose.TabIndex = 11;
            this.pbClose.Text = "Закрыть";
            // 
            // nmTascSetDoc
            // 
            this.nmTascSetDoc.FooterHeight = 1F;
            this.nmTascSetDoc.HeaderHeight = 1F;
            this.nmTascSetDoc.HeaderText = "";
            // 
            // nmPojSetDoc
            // 
            this.nmPojSetDoc.FooterHeight = 1F;
            this.nmPojSetDoc.HeaderHeight = 1F;
            this.nmPojSetDoc.HeaderText = "";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // nmPrintDlg
            // 
            this.AcceptButton = this.pbPrint;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.CancelButton = this.pbClose;
            this.ClientSize = new System.Drawing.Size(561, 425);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.pbPageSettings);
            this.Controls.Add(this.pbPrint);
            this.Controls.Add(this.pbDocPreview);
            this.Controls.Add(this.pbDocProp);
            this.Controls.Add(this.chkbFilterPrint);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.helpProvider.SetHelpKeyword(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "nmPrintDlg";
            this.helpProvider.SetShowHelp(this, false);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Печать";
            this.Closing += new CancelEventHandler(this.nmPrintDlg_Closing);
            this.Load += new System.EventHandler(this.nmPrintDlg_Load);
            this.EnabledChanged += new System.EventHandler(this.pbDocProp_EnabledChanged);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

		private void pbPrinterProp_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Rebuilds the list in a fixed order: project settings if there are models, task settings
		/// if there are tasks, then the current grid and current graph if each exists. For example,
		/// a project with models, no tasks and only a current graph shows two entries, and Load
		/// selects the project settings. The grid and graph documents are emptied so that the
		/// selection handler refills them from the current objects.
		/// </summary>
		public void ShowPrintDlg(string sCurrentLornetroName, Control owner)
		{
            _sCurrentLornetroName = sCurrentLornetroName;
            if (this.m_ProjInfo != null)
            {
                this.lstDocType.Items.Clear();

                if (this.m_ProjInfo.Models.Count > 0)
                    this.lstDocType.Items.Add(nmMUI.nmMUISupport.nmPrintDlgDocTypeProjectSetting);
                if (this.m_ProjInfo.Tasks.Count > 0)
                    this.lstDocType.Items.Add(nmMUI.nmMUISupport.nmPrintDlgDocTypeTaskSetting);
                if (this.m_ProjInfo.oCurrentGrid != null)
                    this.lstDocType.Items.Add(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid);
                if (this.m_ProjInfo.oCurrentGraph != null)
                    this.lstDocType.Items.Add(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph);
            }
            nmGridDoc.ClearItems();
            nmGraphDoc.ClearItems();

            // Blocks until the dialog closes. Load fires during this call and selects the first
            // entry, or runs the selection handler with nothing selected.
            this.ShowDialog(owner);
		}

		private void InitPrinterStatusLabels()
		{ 
		}

		private void cbName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets the preview caption from the project name, then points the shared preview dialog at
		/// whichever document matches the selection and shows it modally. With no selection no
		/// branch matches and nothing opens. Any exception, including one thrown while the document
		/// renders pages, ends in the generic print error box.
		/// </summary>
		private void pbDocPreview_Click(object sender, System.EventArgs e)
		{
            if (m_ProjInfo == null) return;

            try
            {
                // The leading space and the project name come before the localized preview suffix.
                // For a project named Demo the caption reads " Demo" followed by that suffix.
                printPreviewDialog.Text = " " + m_ProjInfo.Name + nmMUI.nmMUISupport.nmPrintDlgPreviewCaption;
                if ((string)lstDocType.SelectedItem==nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid)
                {
                    nmGridDoc.HeaderText = _sCurrentLornetroName;
                    printPreviewDialog.Document = nmGridDoc;
                    printPreviewDialog.ShowDialog(this);
                }

                if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
                {
                    nmGraphDoc.HeaderText = _sCurrentLornetroName;
                    printPreviewDialog.Document = nmGraphDoc;
                    printPreviewDialog.ShowDialog(this);
                }

                if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeTaskSetting)
                {
                    nmTascSetDoc.HeaderText = _sCurrentLornetroName;
                    printPreviewDialog.Document = nmTascSetDoc;
                    printPreviewDialog.ShowDialog(this);
                }

                if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeProjectSetting)
                {
                    nmPojSetDoc.HeaderText = _sCurrentLornetroName;
                    printPreviewDialog.Document = nmPojSetDoc;
                    printPreviewDialog.ShowDialog(this);
                }
            }
            catch
            {
                nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrintDlgError, nmMUI.nmMUISupport.nmPrintDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
		}

		private void axWebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
		}


		/// <summary>
		/// Handles the Print button, as wired in InitializeComponent. It opens the system print
		/// dialog for the selected document and prints only when that dialog returns OK. oResult
		/// starts as Cancel, so with no selection nothing is shown or printed.
		/// </summary>
		private void pbClose_Click(object sender, System.EventArgs e)
		{
			try
			{
			DialogResult oResult = DialogResult.Cancel;
			if ((string)lstDocType.SelectedItem==nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid)
			{
				nmGridDoc.HeaderText = this._sCurrentLornetroName;
				printDialog.Document = nmGridDoc;
				oResult=printDialog.ShowDialog(this);
			}

			if ((string)lstDocType.SelectedItem==nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
			{
				nmGraphDoc.HeaderText = this._sCurrentLornetroName;
				printDialog.Document = nmGraphDoc;
				oResult=printDialog.ShowDialog(this);
			}

			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeTaskSetting)
			{
				nmTascSetDoc.HeaderText = this._sCurrentLornetroName;
				printDialog.Document = nmTascSetDoc;
                oResult = printDialog.ShowDialog(this);
			}

			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeProjectSetting)
			{
				nmPojSetDoc.HeaderText = this._sCurrentLornetroName;
				printDialog.Document = nmPojSetDoc;
                oResult = printDialog.ShowDialog(this);
			}

			// printDialog.Document was reassigned in the matching branch, so Print runs on the
			// selected document with the printer and page range chosen in the dialog, which allows
			// a page range because AllowSomePages is true.
			if (oResult==DialogResult.OK) printDialog.Document.Print();
			}
			catch
			{
                nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrintDlgError, nmMUI.nmMUISupport.nmPrintDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Sets which controls are enabled, and the list's help keyword, for the selected entry.
		/// For the grid or graph entry it also loads the object to print into its document. The two
		/// settings entries disable the properties button and the filter checkbox, then return
		/// early.
		/// </summary>
		private void lstDocType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			#region nmMUISupportHelp
			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeProjectSetting)
			{
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.pbDocProp, false);
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.chkbFilterPrint, false);
                this.helpProvider.SetHelpKeyword(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_Item_ProjSettings_helpProvider_HelpKeyword);
                return;
            }

			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeTaskSetting)
			{
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.pbDocProp, false);
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.chkbFilterPrint, false);
                this.helpProvider.SetHelpKeyword(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_Item_TaskSettings_helpProvider_HelpKeyword);
                return;
            }

			// Stores the current grid under the grid item key. When the checkbox is already ticked
			// and a filter grid exists, it also stores that grid under the "Filter grid" key,
			// which chkbFilterPrint_CheckedChanged later replaces or removes.
			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid)
			{
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.chkbFilterPrint, true);
                nmGrid.nmGridCtl oCurGrid = (nmGrid.nmGridCtl)m_ProjInfo.oCurrentGrid;
                nmGridDoc.TableItems(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid).PrintedGrid =oCurGrid; 
                nmGrid.nmGridCtl oFiltGrid = oCurGrid.GetFilterGrid();
                if (oFiltGrid != null && this.chkbFilterPrint.Checked)
                {
                    nmGridDoc.TableItems("Filter grid").PrintedGrid = oFiltGrid;
                }
                // The document name comes from the grid's table string. The properties button gets
                // its table caption and becomes enabled, because pbDocProp_Click edits this table
                // entry.
                nmGridDoc.DocumentName = oCurGrid.GetTableString();
                pbDocProp.Text = nmMUI.nmMUISupport.nmPrintDlgpbDocPropText;
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.pbDocProp, true);
                this.helpProvider.SetHelpKeyword(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_Item_CurrentTable_helpProvider_HelpKeyword);
            }

			// Clears the graph's image entry and refills it with a fresh bitmap of the current
			// graph. Reselecting the graph therefore captures its present state rather than an
			// earlier image.
			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
			{
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.chkbFilterPrint, true);
                nmGraphs.nmGraphCtl oCurGraph = (nmGraphs.nmGraphCtl)m_ProjInfo.oCurrentGraph;
                nmPrintSupport.PrintedImage oImage = nmGraphDoc.ImageItems(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph);
                oImage.Clear();
                oImage.m_ImageID = nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph;
                oImage.m_bmpImage = oCurGraph.GetGraphBitmap();
                nmGrid.nmGridCtl oGrid = oCurGraph.GetFilterGrid();
                if (oGrid != null && chkbFilterPrint.Checked)
                {
                    nmGraphDoc.TableItems("Filter grid").PrintedGrid = oGrid;
                }
                nmGraphDoc.DocumentName = oCurGraph.GetGraphString();
                pbDocProp.Text = nmMUI.nmMUISupport.nmPrintDlgpbDocPropTextGraph;
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.pbDocProp, true);
                this.helpProvider.SetHelpKeyword(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_Item_CurrentGraph_helpProvider_HelpKeyword);
			}
            #endregion // nmMUISupportHelp

			// Neither grid nor graph is selected here. This also covers a null SelectedItem, which
			// happens when Load calls the handler on an empty list, so both controls end disabled
			// with the general help keyword.
			if ((string)lstDocType.SelectedItem!=nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid && (string)lstDocType.SelectedItem!=nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
			{
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.pbDocProp, false);
                nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.chkbFilterPrint, false);
                this.helpProvider.SetHelpKeyword(this.lstDocType, nmMUI.nmMUISupportHelp.nmMain_nmPrintDlg_ListBox_lstDocType_helpProvider_HelpKeyword);
			}
		
		}

        /// <summary>
        /// Selecting index 0 raises SelectedIndexChanged, which prepares the first document. On an
        /// empty list the handler is called directly so the controls still get their disabled
        /// state.
        /// </summary>
        private void nmPrintDlg_Load(object sender, System.EventArgs e)
        {
            if (this.lstDocType.Items.Count > 0)
            {
                this.lstDocType.SelectedIndex = 0;
            }
            else
            {
                this.lstDocType_SelectedIndexChanged(null, null);
            }
        }


		/// <summary>
		/// Opens the table-or-image properties dialog for the grid or graph entry and writes the
		/// edits back only when it returns OK. The grid path replaces the dialog's caption and uses
		/// table mode (true). The graph path appends to the caption and uses image mode (false).
		/// </summary>
		private void pbDocProp_Click(object sender, System.EventArgs e)
		{
			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid)
			{
                nmPrintSupport.frmGraphTableDlg oDlg = new nmPrintSupport.frmGraphTableDlg();
				nmPrintSupport.PrintedTable oTable = nmGridDoc.TableItems(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid);
				oDlg.SetDlgFromTable(oTable);
				oDlg.Text = nmMUI.nmMUISupport.nmPrintDlgCaptionTable;
				oDlg.SetDlgMode(true);
                if(DialogResult.OK!=oDlg.ShowDialog(this))
				{
					return;
                }
				// Copies the edited values back into the PrintedTable that the grid document
				// already holds, so the next preview or print uses them.
				oDlg.GetDlgFromTable(ref oTable);
			}

			if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
			{
				nmPrintSupport.frmGraphTableDlg oDlg = new nmPrintSupport.frmGraphTableDlg();
				nmPrintSupport.PrintedImage oImage=nmGraphDoc.ImageItems(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph);
				oDlg.SetDlgFromGraph(oImage);
				oDlg.Text+=nmMUI.nmMUISupport.nmPrintDlgCaptionGraph;
				oDlg.SetDlgMode(false);
                if (DialogResult.OK != oDlg.ShowDialog(this))
				{
					return;
                }
				oDlg.GetDlgFromGraph(ref oImage);
			}
		}

		
		private void nmPrintDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
		}

		private void pbDocProp_EnabledChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Handles the Page settings button, as wired in InitializeComponent. It runs the page
		/// setup dialog on the selected document's DefaultPageSettings and assigns the result back
		/// to that document.
		/// </summary>
		private void pbPrint_Click(object sender, System.EventArgs e)
		{
			try
			{
				 if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid)
					 nmGridDoc.DefaultPageSettings=ShowPageSettingsDlg(nmGridDoc.DefaultPageSettings);

				if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
					nmGraphDoc.DefaultPageSettings=ShowPageSettingsDlg(nmGraphDoc.DefaultPageSettings);

				if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeTaskSetting)
					nmTascSetDoc.DefaultPageSettings=ShowPageSettingsDlg(nmTascSetDoc.DefaultPageSettings);

				if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeProjectSetting)
					nmPojSetDoc.DefaultPageSettings=ShowPageSettingsDlg(nmPojSetDoc.DefaultPageSettings);
			}
			catch
			{
                nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrintDlgError, nmMUI.nmMUISupport.nmPrintDlgErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Converts ps's margins from display units (hundredths of an inch) to tenths of a
		/// millimetre, then reopens the page setup dialog until the printable area is at least 500
		/// tenths of a millimetre (50 mm) high and wide. The returned object is
		/// pageSetupDialog.PageSettings, which is ps itself.
		/// </summary>
		private PageSettings ShowPageSettingsDlg(PageSettings ps)
		{
			ps.Margins=PrinterUnitConvert.Convert(ps.Margins,PrinterUnit.Display,PrinterUnit.TenthsOfAMillimeter);

			while(true)
			{
				pageSetupDialog.PageSettings=ps;
                // When the dialog does not return OK, its margins are converted back from tenths
                // of a millimetre to display units before the size check runs.
                if (DialogResult.OK != pageSetupDialog.ShowDialog(this)) pageSetupDialog.PageSettings.Margins = PrinterUnitConvert.Convert(pageSetupDialog.PageSettings.Margins, PrinterUnit.TenthsOfAMillimeter, PrinterUnit.Display);

				Margins oMarg=pageSetupDialog.PageSettings.Margins;
				oMarg=PrinterUnitConvert.Convert(pageSetupDialog.PageSettings.Margins,PrinterUnit.Display,PrinterUnit.TenthsOfAMillimeter);
				Rectangle oRect=PrinterUnitConvert.Convert(pageSetupDialog.PageSettings.Bounds,PrinterUnit.Display,PrinterUnit.TenthsOfAMillimeter);

				// Example: A4 bounds of 827 by 1169 display units convert to about 2101 by 2969
				// tenths of a millimetre. With 1-inch margins (254 each) the usable height is 2969
				// - 254 - 254 = 2461, so the check passes. Margins that leave under 500 show a
				// warning and reopen the dialog.
				if ((oRect.Height-oMarg.Top-oMarg.Bottom)<500)
				{
                    nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrintDlgHeightVeryLow, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    continue;
				}

				if ((oRect.Width-oMarg.Left-oMarg.Right)<500)
				{
                    nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmPrintDlgWidthVeryLow, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    continue;
				}

				break;
			}
			return pageSetupDialog.PageSettings;
		}

		private void nmPrintDlg_Closing(object sender, CancelEventArgs e)
		{

		}

        /// <summary>
        /// Keeps the "Filter grid" entry of the grid or graph document in step with the checkbox.
        /// For the grid it reads the grid stored by the selection handler rather than m_ProjInfo.
        /// For the graph it asks the current graph for its filter grid.
        /// </summary>
        private void chkbFilterPrint_CheckedChanged(object sender, EventArgs e)
        {
            if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid)
            {
                nmGrid.nmGridCtl oCurGrid = nmGridDoc.TableItems(nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGrid).PrintedGrid;
                if (this.chkbFilterPrint.Checked)
                {
                    nmGrid.nmGridCtl oFiltGrid = oCurGrid.GetFilterGrid();
                    if (oFiltGrid != null && this.chkbFilterPrint.Checked)
                    {
                        nmGridDoc.TableItems("Filter grid").PrintedGrid = oFiltGrid;
                    }
                    nmGridDoc.DocumentName = oCurGrid.GetTableString();
                    pbDocProp.Text = nmMUI.nmMUISupport.nmPrintDlgpbDocPropText;
                    nmShared.nmHelpDriver.SwitchEnabledWithHelp(this.helpProvider, this.pbDocProp, true);
                }
                else
                {
                    // Unticking drops the filter table from the grid document. Ticking again
                    // re-adds it only if GetFilterGrid returns a grid.
                    this.nmGridDoc.RemoveItem("Filter grid");
                }
            }

            if ((string)lstDocType.SelectedItem == nmMUI.nmMUISupport.nmPrintDlgDocTypeCurrentGraph)
            {
                // When the box is ticked but no filter grid exists, the else branch still removes
                // any stale "Filter grid" entry.
                nmGrid.nmGridCtl oGrid = ((nmGraphs.nmGraphCtl)(m_ProjInfo.oCurrentGraph)).GetFilterGrid();
                if (oGrid != null && this.chkbFilterPrint.Checked)
                {
                    this.nmGraphDoc.TableItems("Filter grid").PrintedGrid = oGrid;
                }
                else
                {
                    this.nmGraphDoc.RemoveItem("Filter grid");
                }
            }
        }


        /// <summary>
        /// Replaces the task settings document created in InitializeComponent. The replacement is
        /// later used for preview, page setup and print, and is cleared and disposed in Dispose.
        /// Nothing in this form adds content to it, so the caller supplies it already filled.
        /// </summary>
        public nmPrintSupport.nmPrintDocument TaskDocument
        {
            set 
            {
                this.nmTascSetDoc = value;
            }
        }

        /// <summary>
        /// Replaces the project settings document in the same way. Dispose will call ClearItems and
        /// Dispose on whatever object is assigned here.
        /// </summary>
        public nmPrintSupport.nmPrintDocument ProjSettingDocument
        {
            set
            {
                this.nmPojSetDoc = value;
            }
        }
	}
}
