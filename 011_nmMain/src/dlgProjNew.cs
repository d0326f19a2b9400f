/*
 * Runs the dialog used to start a project. The user picks a starting point: a blank project, the
 * CAD wizard, or a template file from the private or public storage folder. The user then edits
 * the name and description and chooses the data-exchange type and project mode. `_src_type`
 * records the starting point; each `Push*` method sets it and outlines the matching button.
 * `ReloadListByPath` fills the template list with the `*.opmt` files of one folder. Selecting a
 * template loads it into `_projInfo`, fills the name and description, and draws a chart preview.
 * `EnableButtons` decides whether OK is enabled, and the `Closing` handler copies the radio-button
 * state back into `ProjType` and `ProjMode`.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using nmSharedConst;
using nmShared;
using norteNo;
using nmProjInfo;
using nmResult;
using nmParamStudies;
using nmTaskSetting;
using nmOptimizerLib;
using nmProjSettings;
using nmChart;


namespace nmMain
{
	public class dlgProjNew : nmWinControls.nmForm
	{
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Label lblProjName;
		private System.Windows.Forms.Label lblProjDesc;
		private System.Windows.Forms.TextBox dfProjName;
		private System.Windows.Forms.TextBox dfProjDesc;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblGUIPort;
		private System.Windows.Forms.NumericUpDown nudGUIRecivePort;
		private System.Windows.Forms.Label lblAdditionalInfo;
		/// <summary>
		/// Starts as automatic exchange. The `ProjType` setter changes it and keeps
		/// `rbProjAuto`/`rbProjManual` in step with it.
		/// </summary>
		protected nmProjInfo.nmProjDataExchangeType m_nmProjType = nmProjDataExchangeType.nmPDEAuto;
		private System.Windows.Forms.GroupBox gbxProjectMode;
		private System.Windows.Forms.RadioButton rbProjectModeParallel;
		private System.Windows.Forms.RadioButton rbProjectModeSoldeLin;
		protected nmSharedConst.nmProjectMode m_nmProjMode = nmSharedConst.nmProjectMode.ProjectModeSoldeLin;
		protected norteNo.nmRegInfo m_RegInfo;
		private System.Windows.Forms.Panel pnlGroupBoxes;
		private System.Windows.Forms.GroupBox gbxDataExchange;
		private System.Windows.Forms.RadioButton rbProjManual;
		private System.Windows.Forms.RadioButton rbProjAuto;
		/// <summary>
		/// Read by the `ProjMode` setter and by `rbProjectModeParallel_CheckedChanged`, so it must
		/// be set before either of them runs.
		/// </summary>
		private bool _isNew;
		/// <summary>
		/// Never added to the form's controls. It only renders the selected template's chart into a
		/// bitmap for `pbPreview`.
		/// </summary>
		private nmChart.nmChartCtl _preview_chart = new nmChart.nmChartCtl();
		/// <summary>
		/// Holds the port value captured at the last edit of the project name. `pbCancel_Click`
		/// writes it back into `nudGUIRecivePort`.
		/// </summary>
		private int _iStartPortValue;
		/// <summary>
		/// Only stored and returned through `LogIsLocked`; nothing else here reads it.
		/// </summary>
		private bool m_bLogIsLocked;
		private System.Windows.Forms.ListView lvTemplates;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.PictureBox pbPreview;
		private System.Windows.Forms.Button pbNewProject;
		private System.Windows.Forms.Button pbFromPrivate;
		private System.Windows.Forms.Button pbFromPublic;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.SplitContainer splContainerPreview;
		/// <summary>
		/// `PushMaster` also sets 3 for the CAD wizard. `IsFromTempate` treats only values other
		/// than 0 and 3 as template sources, and `EnableButtons` requires a loaded template for 1
		/// and 2.
		/// </summary>
		private int _src_type = 0; //0 - new project, 1 - from private, 2 - from public
		/// <summary>
		/// Chooses which storage folder the new-project and wizard buttons list, so the last
		/// template tab chosen stays in effect.
		/// </summary>
		private int _storage_type = 0; // 0 - private, 1 - public
		/// <summary>
		/// Set to true while `ReloadListByPath` runs, so that a nested call returns at once instead
		/// of rebuilding the list again.
		/// </summary>
		private bool _ReloadListByPath = false;
		/// <summary>
		/// The folder last listed. The selection handler compares it with the private and public
		/// paths to learn the template's origin, and the delete handler reloads it.
		/// </summary>
		private string _lastTemplatePath = "";
		/// <summary>
		/// The project loaded from the selected template. It is reset to null on every reload, and
		/// `EnableButtons` keeps OK disabled for template sources until it is loaded.
		/// </summary>
		private nmProjInfo.nmProjInfoCls _projInfo = null;
		private System.Windows.Forms.ContextMenuStrip cmsTemplates;
		private System.Windows.Forms.ToolStripMenuItem miDeleteTemplate;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.PictureBox picBoxTimeHint;
		private System.Windows.Forms.Button pbCAD_FV_Wizard;
		private IContainer components = null;

		/// <summary>
		/// `InitializeComponent` must run first because the later calls write into the controls it
		/// creates. Simulating a click on New Project then opens the dialog in mode 0, with the
		/// default name and the private template list.
		/// </summary>
		public dlgProjNew()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitTextValuesnmMaindlgProjNew();
			InitHelpTextValuesnmMaindlgProjNew();
			pbNewProject_Click(this, null);
		}

		/// <summary>
		/// Overwrites the designer's built-in texts with localized strings. The CAD wizard button
		/// reuses a string from another dialog.
		/// </summary>
		private void InitTextValuesnmMaindlgProjNew()
		{
			this.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_Text;
			this.pbOk.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_Button_pbOk_Text;
			this.pbCancel.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_Button_pbCancel_Text;
			this.lblProjName.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_Label_lblProjName_Text;
			this.lblProjDesc.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_Label_lblProjDesc_Text;
			this.gbxDataExchange.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_GroupBox_gbxDataExchange_Text;
			this.gbxProjectMode.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_GroupBox_gbxProjectMode_Text;
			this.rbProjAuto.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjAuto_Text;
			this.rbProjManual.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjManual_Text;
			this.rbProjectModeSoldeLin.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_Text;
			this.rbProjectModeParallel.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_Text;
			this.lblGUIPort.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_Label_lblGUIPort_Text;
			this.nudGUIRecivePort.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_Text;
			this.toolTip.SetToolTip(this.picBoxTimeHint, nmMUI.nmMUISupportForm.nmMain_dlgProjNew_picBoxTimeHint_Tooltip);
			this.pbNewProject.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_label1_Text;
			this.label4.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_label4_Text;
			this.pbFromPrivate.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_pbFromPrivate_Text;
			this.pbFromPublic.Text = nmMUI.nmMUISupportForm.nmMain_dlgProjNew_pbFromPublic_Text;
			this.pbCAD_FV_Wizard.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_tsmTestWizard_Text;
		}
		/// <summary>
		/// Points the help file at the current language and replaces the designer's help strings
		/// and keywords with localized ones.
		/// </summary>
		private void InitHelpTextValuesnmMaindlgProjNew()
		{
			this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			this.helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbOk, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_Button_pbOk_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbCancel, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_Button_pbCancel_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.dfProjName, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfProjName, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfProjName, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjName_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.dfProjDesc, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.dfProjDesc, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.dfProjDesc, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_TextBox_dfProjDesc_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.rbProjAuto, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbProjAuto, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbProjAuto, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjAuto_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.rbProjManual, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbProjManual, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbProjManual, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjManual_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.rbProjectModeSoldeLin, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbProjectModeSoldeLin, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbProjectModeSoldeLin, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeSoldeLin_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.rbProjectModeParallel, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.rbProjectModeParallel, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.rbProjectModeParallel, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_RadioButton_rbProjectModeParallel_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.nudGUIRecivePort, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.nudGUIRecivePort, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.nudGUIRecivePort, nmMUI.nmMUISupportHelp.nmMain_dlgProjNew_NumericUpDown_nudGUIRecivePort_helpProvider_HelpKeyword);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgProjNew));
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.lblProjName = new System.Windows.Forms.Label();
			this.lblProjDesc = new System.Windows.Forms.Label();
			this.dfProjName = new System.Windows.Forms.TextBox();
			this.dfProjDesc = new System.Windows.Forms.TextBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.nudGUIRecivePort = new System.Windows.Forms.NumericUpDown();
			this.lblGUIPort = new System.Windows.Forms.Label();
			this.rbProjectModeParallel = new System.Windows.Forms.RadioButton();
			this.rbProjectModeSoldeLin = new System.Windows.Forms.RadioButton();
			this.rbProjManual = new System.Windows.Forms.RadioButton();
			this.rbProjAuto = new System.Windows.Forms.RadioButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.picBoxTimeHint = new System.Windows.Forms.PictureBox();
			this.lblAdditionalInfo = new System.Windows.Forms.Label();
			this.gbxProjectMode = new System.Windows.Forms.GroupBox();
			this.pbPreview = new System.Windows.Forms.PictureBox();
			this.pnlGroupBoxes = new System.Windows.Forms.Panel();
			this.gbxDataExchange = new System.Windows.Forms.GroupBox();
			this.lvTemplates = new System.Windows.Forms.ListView();
			this.cmsTemplates = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miDeleteTemplate = new System.Windows.Forms.ToolStripMenuItem();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.pbNewProject = new System.Windows.Forms.Button();
			this.pbFromPrivate = new System.Windows.Forms.Button();
			this.pbFromPublic = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splContainerPreview = new System.Windows.Forms.SplitContainer();
			this.label4 = new System.Windows.Forms.Label();
			this.pbCAD_FV_Wizard = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudGUIRecivePort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picBoxTimeHint)).BeginInit();
			this.gbxProjectMode.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
			this.pnlGroupBoxes.SuspendLayout();
			this.gbxDataExchange.SuspendLayout();
			this.cmsTemplates.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splContainerPreview)).BeginInit();
			this.splContainerPreview.Panel1.SuspendLayout();
			this.splContainerPreview.Panel2.SuspendLayout();
			this.splContainerPreview.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpKeyword(this.pbOk, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(701, 5);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(90, 27);
			this.pbOk.TabIndex = 0;
			this.pbOk.Text = "OK";
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(797, 5);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(90, 27);
			this.pbCancel.TabIndex = 1;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// lblProjName
			// 
			this.helpProvider.SetHelpNavigator(this.lblProjName, System.Windows.Forms.HelpNavigator.Topic);
			this.lblProjName.Location = new System.Drawing.Point(7, 52);
			this.lblProjName.Name = "lblProjName";
			this.helpProvider.SetShowHelp(this.lblProjName, false);
			this.lblProjName.Size = new System.Drawing.Size(442, 16);
			this.lblProjName.TabIndex = 2;
			this.lblProjName.Text = "Название проекта:";
			// 
			// lblProjDesc
			// 
			this.helpProvider.SetHelpNavigator(this.lblProjDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.lblProjDesc.Location = new System.Drawing.Point(7, 108);
			this.lblProjDesc.Name = "lblProjDesc";
			this.helpProvider.SetShowHelp(this.lblProjDesc, false);
			this.lblProjDesc.Size = new System.Drawing.Size(442, 16);
			this.lblProjDesc.TabIndex = 3;
			this.lblProjDesc.Text = "Описание проекта:";
			// 
			// dfProjName
			// 
			this.helpProvider.SetHelpKeyword(this.dfProjName, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.dfProjName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfProjName, "Поле ввода названия проекта");
			this.dfProjName.Location = new System.Drawing.Point(7, 71);
			this.dfProjName.Name = "dfProjName";
			this.helpProvider.SetShowHelp(this.dfProjName, true);
			this.dfProjName.Size = new System.Drawing.Size(442, 22);
			this.dfProjName.TabIndex = 4;
			this.dfProjName.Text = "dfProjName";
			this.dfProjName.TextChanged += new System.EventHandler(this.dfProjName_TextChanged);
			// 
			// dfProjDesc
			// 
			this.helpProvider.SetHelpKeyword(this.dfProjDesc, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.dfProjDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfProjDesc, "Поле ввода краткого описания проекта");
			this.dfProjDesc.Location = new System.Drawing.Point(7, 126);
			this.dfProjDesc.Multiline = true;
			this.dfProjDesc.Name = "dfProjDesc";
			this.helpProvider.SetShowHelp(this.dfProjDesc, true);
			this.dfProjDesc.Size = new System.Drawing.Size(442, 107);
			this.dfProjDesc.TabIndex = 5;
			this.dfProjDesc.Text = "dfProjDesc";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// nudGUIRecivePort
			// 
			this.helpProvider.SetHelpKeyword(this.nudGUIRecivePort, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.nudGUIRecivePort, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.nudGUIRecivePort, "Порт главного модуля пакета, через который осуществляется обмен данными с " +
					" расчетными модулями. ");
			this.nudGUIRecivePort.Location = new System.Drawing.Point(288, 199);
			this.nudGUIRecivePort.Maximum = new decimal(new int[] {
            32000,
            0,
            0,
            0});
			this.nudGUIRecivePort.Name = "nudGUIRecivePort";
			this.helpProvider.SetShowHelp(this.nudGUIRecivePort, true);
			this.nudGUIRecivePort.Size = new System.Drawing.Size(164, 22);
			this.nudGUIRecivePort.TabIndex = 10;
			this.nudGUIRecivePort.Visible = false;
			// 
			// lblGUIPort
			// 
			this.lblGUIPort.Location = new System.Drawing.Point(7, 357);
			this.lblGUIPort.Name = "lblGUIPort";
			this.helpProvider.SetShowHelp(this.lblGUIPort, false);
			this.lblGUIPort.Size = new System.Drawing.Size(268, 22);
			this.lblGUIPort.TabIndex = 8;
			this.lblGUIPort.Text = "Значение TCP порта главного модуля:";
			this.lblGUIPort.UseMnemonic = false;
			this.lblGUIPort.Visible = false;
			// 
			// rbProjectModeParallel
			// 
			this.helpProvider.SetHelpKeyword(this.rbProjectModeParallel, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjectModeParallel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjectModeParallel, "Вектора расчитываются параллельно, все модели вектора на одном IP с совпадающим" +
					" локальным путем.");
			this.rbProjectModeParallel.Location = new System.Drawing.Point(10, 46);
			this.rbProjectModeParallel.Name = "rbProjectModeParallel";
			this.helpProvider.SetShowHelp(this.rbProjectModeParallel, true);
			this.rbProjectModeParallel.Size = new System.Drawing.Size(202, 28);
			this.rbProjectModeParallel.TabIndex = 7;
			this.rbProjectModeParallel.Text = "Параллель";
			this.rbProjectModeParallel.CheckedChanged += new System.EventHandler(this.rbProjectModeParallel_CheckedChanged);
			// 
			// rbProjectModeSoldeLin
			// 
			this.rbProjectModeSoldeLin.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbProjectModeSoldeLin, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjectModeSoldeLin, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjectModeSoldeLin, "Модели могут быть на разных IP, вектора расчитываются последовательно.");
			this.rbProjectModeSoldeLin.Location = new System.Drawing.Point(10, 18);
			this.rbProjectModeSoldeLin.Name = "rbProjectModeSoldeLin";
			this.helpProvider.SetShowHelp(this.rbProjectModeSoldeLin, true);
			this.rbProjectModeSoldeLin.Size = new System.Drawing.Size(202, 28);
			this.rbProjectModeSoldeLin.TabIndex = 6;
			this.rbProjectModeSoldeLin.TabStop = true;
			this.rbProjectModeSoldeLin.Text = "LORNETRO NM";
			// 
			// rbProjManual
			// 
			this.helpProvider.SetHelpKeyword(this.rbProjManual, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjManual, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjManual, "Ручной обмен данными между пакетом и исполняемым файлом математической модели. В э" +
					"том случае ввод и считывание данных осуществляется пользователем.");
			this.rbProjManual.Location = new System.Drawing.Point(10, 46);
			this.rbProjManual.Name = "rbProjManual";
			this.helpProvider.SetShowHelp(this.rbProjManual, true);
			this.rbProjManual.Size = new System.Drawing.Size(192, 28);
			this.rbProjManual.TabIndex = 7;
			this.rbProjManual.Text = "Ручной";
			this.rbProjManual.CheckedChanged += new System.EventHandler(this.rbProjManual_CheckedChanged);
			// 
			// rbProjAuto
			// 
			this.rbProjAuto.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbProjAuto, "Project/New_project.htm");
			this.helpProvider.SetHelpNavigator(this.rbProjAuto, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbProjAuto, "Автоматический обмен данными между пакетом и исполняемым файлом математической м" +
					"одели через текстовые файлы ввода и вывода данных. ");
			this.rbProjAuto.Location = new System.Drawing.Point(10, 18);
			this.rbProjAuto.Name = "rbProjAuto";
			this.helpProvider.SetShowHelp(this.rbProjAuto, true);
			this.rbProjAuto.Size = new System.Drawing.Size(192, 28);
			this.rbProjAuto.TabIndex = 6;
			this.rbProjAuto.TabStop = true;
			this.rbProjAuto.Text = "Автоматический";
			this.rbProjAuto.CheckedChanged += new System.EventHandler(this.rbProjAuto_CheckedChanged);
			// 
			// picBoxTimeHint
			// 
			this.picBoxTimeHint.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picBoxTimeHint.BackgroundImage")));
			this.picBoxTimeHint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.picBoxTimeHint.Location = new System.Drawing.Point(865, 16);
			this.picBoxTimeHint.Margin = new System.Windows.Forms.Padding(2);
			this.picBoxTimeHint.Name = "picBoxTimeHint";
			this.picBoxTimeHint.Size = new System.Drawing.Size(18, 17);
			this.picBoxTimeHint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picBoxTimeHint.TabIndex = 76;
			this.picBoxTimeHint.TabStop = false;
			this.toolTip.SetToolTip(this.picBoxTimeHint, "On achievement of the preset time operation of model will be stopped");
			// 
			// lblAdditionalInfo
			// 
			this.lblAdditionalInfo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblAdditionalInfo.Location = new System.Drawing.Point(7, 431);
			this.lblAdditionalInfo.Name = "lblAdditionalInfo";
			this.lblAdditionalInfo.Size = new System.Drawing.Size(442, 27);
			this.lblAdditionalInfo.TabIndex = 11;
			this.lblAdditionalInfo.Text = "Проект сохранен версией LORNETRO NM 1.0.0";
			// 
			// gbxProjectMode
			// 
			this.gbxProjectMode.Controls.Add(this.rbProjectModeParallel);
			this.gbxProjectMode.Controls.Add(this.rbProjectModeSoldeLin);
			this.gbxProjectMode.Location = new System.Drawing.Point(25, 445);
			this.gbxProjectMode.Name = "gbxProjectMode";
			this.gbxProjectMode.Size = new System.Drawing.Size(222, 83);
			this.gbxProjectMode.TabIndex = 13;
			this.gbxProjectMode.TabStop = false;
			this.gbxProjectMode.Text = "Режим работы:";
			this.gbxProjectMode.Visible = false;
			// 
			// pbPreview
			// 
			this.pbPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pbPreview.Location = new System.Drawing.Point(0, 0);
			this.pbPreview.Name = "pbPreview";
			this.pbPreview.Size = new System.Drawing.Size(432, 192);
			this.pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbPreview.TabIndex = 19;
			this.pbPreview.TabStop = false;
			// 
			// pnlGroupBoxes
			// 
			this.pnlGroupBoxes.Controls.Add(this.gbxDataExchange);
			this.pnlGroupBoxes.Location = new System.Drawing.Point(7, 255);
			this.pnlGroupBoxes.Name = "pnlGroupBoxes";
			this.pnlGroupBoxes.Size = new System.Drawing.Size(442, 93);
			this.pnlGroupBoxes.TabIndex = 14;
			// 
			// gbxDataExchange
			// 
			this.gbxDataExchange.Controls.Add(this.rbProjManual);
			this.gbxDataExchange.Controls.Add(this.rbProjAuto);
			this.gbxDataExchange.Location = new System.Drawing.Point(0, 9);
			this.gbxDataExchange.Name = "gbxDataExchange";
			this.gbxDataExchange.Size = new System.Drawing.Size(442, 83);
			this.gbxDataExchange.TabIndex = 12;
			this.gbxDataExchange.TabStop = false;
			this.gbxDataExchange.Text = "Обмен данными:";
			// 
			// lvTemplates
			// 
			this.lvTemplates.ContextMenuStrip = this.cmsTemplates;
			this.lvTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvTemplates.HideSelection = false;
			this.lvTemplates.LargeImageList = this.imageList;
			this.lvTemplates.Location = new System.Drawing.Point(0, 0);
			this.lvTemplates.Name = "lvTemplates";
			this.lvTemplates.Size = new System.Drawing.Size(432, 203);
			this.lvTemplates.TabIndex = 18;
			this.lvTemplates.TileSize = new System.Drawing.Size(560, 36);
			this.lvTemplates.UseCompatibleStateImageBehavior = false;
			this.lvTemplates.View = System.Windows.Forms.View.Tile;
			this.lvTemplates.SelectedIndexChanged += new System.EventHandler(this.lvTemplates_SelectedIndexChanged);
			// 
			// cmsTemplates
			// 
			this.cmsTemplates.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.cmsTemplates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDeleteTemplate});
			this.cmsTemplates.Name = "cmsTemplates";
			this.cmsTemplates.Size = new System.Drawing.Size(194, 28);
			this.cmsTemplates.Opening += new System.ComponentModel.CancelEventHandler(this.cmsTemplates_Opening);
			// 
			// miDeleteTemplate
			// 
			this.miDeleteTemplate.Name = "miDeleteTemplate";
			this.miDeleteTemplate.Size = new System.Drawing.Size(193, 24);
			this.miDeleteTemplate.Text = "Удалить шаблон";
			this.miDeleteTemplate.Click += new System.EventHandler(this.miDeleteTemplate_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "App_nm.ico");
			// 
			// pbNewProject
			// 
			this.pbNewProject.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pbNewProject.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.pbNewProject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
			this.pbNewProject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbNewProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.pbNewProject.Location = new System.Drawing.Point(7, 8);
			this.pbNewProject.Name = "pbNewProject";
			this.pbNewProject.Size = new System.Drawing.Size(124, 34);
			this.pbNewProject.TabIndex = 21;
			this.pbNewProject.Text = "Новый проект";
			this.pbNewProject.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.pbNewProject.UseVisualStyleBackColor = false;
			this.pbNewProject.Click += new System.EventHandler(this.pbNewProject_Click);
			// 
			// pbFromPrivate
			// 
			this.pbFromPrivate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pbFromPrivate.FlatAppearance.BorderSize = 0;
			this.pbFromPrivate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbFromPrivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.pbFromPrivate.Location = new System.Drawing.Point(575, 8);
			this.pbFromPrivate.Name = "pbFromPrivate";
			this.pbFromPrivate.Size = new System.Drawing.Size(97, 31);
			this.pbFromPrivate.TabIndex = 23;
			this.pbFromPrivate.Text = "Личные";
			this.pbFromPrivate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.pbFromPrivate.UseVisualStyleBackColor = false;
			this.pbFromPrivate.Click += new System.EventHandler(this.pbFromPrivate_Click);
			// 
			// pbFromPublic
			// 
			this.pbFromPublic.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pbFromPublic.FlatAppearance.BorderSize = 0;
			this.pbFromPublic.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbFromPublic.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.pbFromPublic.Location = new System.Drawing.Point(678, 8);
			this.pbFromPublic.Name = "pbFromPublic";
			this.pbFromPublic.Size = new System.Drawing.Size(83, 31);
			this.pbFromPublic.TabIndex = 24;
			this.pbFromPublic.Text = "Общие";
			this.pbFromPublic.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.pbFromPublic.UseVisualStyleBackColor = false;
			this.pbFromPublic.Click += new System.EventHandler(this.pbFromPublic_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.pbCancel);
			this.panel1.Controls.Add(this.pbOk);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 454);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(894, 41);
			this.panel1.TabIndex = 25;
			// 
			// splContainerPreview
			// 
			this.splContainerPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.splContainerPreview.Location = new System.Drawing.Point(455, 47);
			this.splContainerPreview.Name = "splContainerPreview";
			this.splContainerPreview.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splContainerPreview.Panel1
			// 
			this.splContainerPreview.Panel1.Controls.Add(this.lvTemplates);
			// 
			// splContainerPreview.Panel2
			// 
			this.splContainerPreview.Panel2.Controls.Add(this.pbPreview);
			this.splContainerPreview.Size = new System.Drawing.Size(432, 399);
			this.splContainerPreview.SplitterDistance = 203;
			this.splContainerPreview.TabIndex = 26;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.label4.Location = new System.Drawing.Point(451, 13);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(79, 18);
			this.label4.TabIndex = 30;
			this.label4.Text = "Шаблоны:";
			// 
			// pbCAD_FV_Wizard
			// 
			this.pbCAD_FV_Wizard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.pbCAD_FV_Wizard.FlatAppearance.BorderColor = System.Drawing.Color.DimGray;
			this.pbCAD_FV_Wizard.FlatAppearance.BorderSize = 0;
			this.pbCAD_FV_Wizard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
			this.pbCAD_FV_Wizard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.pbCAD_FV_Wizard.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.pbCAD_FV_Wizard.Location = new System.Drawing.Point(161, 8);
			this.pbCAD_FV_Wizard.Name = "pbCAD_FV_Wizard";
			this.pbCAD_FV_Wizard.Size = new System.Drawing.Size(202, 34);
			this.pbCAD_FV_Wizard.TabIndex = 77;
			this.pbCAD_FV_Wizard.Text = "Мастер CAD + CAE";
			this.pbCAD_FV_Wizard.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.pbCAD_FV_Wizard.UseVisualStyleBackColor = false;
			this.pbCAD_FV_Wizard.Click += new System.EventHandler(this.pbCAD_FV_Wizard_Click);
			// 
			// dlgProjNew
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(894, 495);
			this.Controls.Add(this.pbCAD_FV_Wizard);
			this.Controls.Add(this.picBoxTimeHint);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.splContainerPreview);
			this.Controls.Add(this.pbFromPublic);
			this.Controls.Add(this.pbFromPrivate);
			this.Controls.Add(this.pbNewProject);
			this.Controls.Add(this.lblAdditionalInfo);
			this.Controls.Add(this.lblGUIPort);
			this.Controls.Add(this.dfProjDesc);
			this.Controls.Add(this.dfProjName);
			this.Controls.Add(this.lblProjDesc);
			this.Controls.Add(this.lblProjName);
			this.Controls.Add(this.pnlGroupBoxes);
			this.Controls.Add(this.gbxProjectMode);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.nudGUIRecivePort);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgProjNew";
			this.helpProvider.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Свойства проекта";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgProjNew_Closing);
			this.Load += new System.EventHandler(this.dlgProjNew_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudGUIRecivePort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picBoxTimeHint)).EndInit();
			this.gbxProjectMode.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
			this.pnlGroupBoxes.ResumeLayout(false);
			this.gbxDataExchange.ResumeLayout(false);
			this.cmsTemplates.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.splContainerPreview.Panel1.ResumeLayout(false);
			this.splContainerPreview.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splContainerPreview)).EndInit();
			this.splContainerPreview.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public norteNo.nmRegInfo RegInfo
		{
			get
			{
				return m_RegInfo;
			}
			set
			{
				// The setter dereferences `value.RegInfo` at once, so a null value throws. The
				// access level either forces one mode and disables the group, or leaves the choice
				// to the user.
				m_RegInfo = value;
				// validate possible modes
				nmProjectMode acc_val = m_RegInfo.RegInfo.ProjectModeUserAccess;
				if (nmProjectModeUserAccess.ProjectModeUserAccessSingle == acc_val)
				{
					gbxProjectMode.Enabled = false;
					rbProjectModeSoldeLin.Checked = true;
				}
				else if (nmProjectModeUserAccess.ProjectModeUserAccessParallel == acc_val)
				{
					gbxProjectMode.Enabled = false;
					rbProjectModeParallel.Checked = true;
				}
				else
					// user mode is configurable
					gbxProjectMode.Enabled = true;
			}
		}

		public string ProjName
		{
			get
			{
				return dfProjName.Text;
			}
			set
			{
				dfProjName.Text = value;
			}
		}

		public string ProjDescription
		{
			get
			{
				return dfProjDesc.Text;
			}
			set
			{
				dfProjDesc.Text = value;
			}
		}

		public string AdditionalInfo
		{
			get
			{
				return lblAdditionalInfo.Text;
			}
			set
			{
				lblAdditionalInfo.Text = value;
			}
		}

		/// <summary>
		/// `NumericUpDown` holds a decimal, so the getter converts it to int. The setter throws
		/// `ArgumentOutOfRangeException` for values outside 0..32000, the control's minimum and
		/// maximum.
		/// </summary>
		public int GUIRecivePort
		{
			get
			{
				return (Convert.ToInt32(nudGUIRecivePort.Value));
			}
			set
			{
				nudGUIRecivePort.Value = value;
			}
		}
		public nmProjDataExchangeType ProjType
		{
			get
			{
				return m_nmProjType;
			}
			set
			{
				// Checking a radio raises its `CheckedChanged` handler, which reruns
				// `EnableButtons`. Any value other than Auto or Manual unchecks both radios, which
				// keeps OK disabled. Manual exchange always disables the parallel mode option.
				m_nmProjType = value;
				switch (m_nmProjType)
				{
					case nmProjDataExchangeType.nmPDEAuto:
						rbProjAuto.Checked = true;
                        
					    break;
					case nmProjDataExchangeType.nmPDEManual:
						rbProjManual.Checked = true;
						break;
					default:
						rbProjAuto.Checked = false;
						rbProjManual.Checked = false;
						break;
				}
				rbProjectModeParallel.Enabled = !(nmProjDataExchangeType.nmPDEManual == ProjType);
			}
		}

		public nmSharedConst.nmProjectMode ProjMode
		{
			get
			{
				return m_nmProjMode;
			}
			set
			{
				// Reads `IsNew` and `ProjType` at the moment it is set, so the caller should set
				// `IsNew` and `ProjType` before `ProjMode`. For example, with `IsNew` false and
				// Parallel mode, the exchange group is hidden instead of being locked to Auto.
				m_nmProjMode = value;
       
				switch (m_nmProjMode)
				{
					case nmProjectMode.ProjectModeSoldeLin:
						rbProjectModeSoldeLin.Checked = true;
						gbxDataExchange.Visible = IsNew;
					    break;
					case nmProjectMode.ProjectModeParallel:
						rbProjectModeParallel.Checked = true;
						if (IsNew)
						{
							rbProjManual.Enabled = false;
							rbProjAuto.Checked = true;
						}
						else
							gbxDataExchange.Visible = false;
						break;
					default:
						rbProjectModeParallel.Checked = false;
						// Re-applies the same rule as the `ProjType` setter, because the mode
						// switch above may have changed the radio buttons.
						rbProjectModeParallel.Checked = false;
						break;
				}
				rbProjectModeParallel.Enabled = !(nmProjDataExchangeType.nmPDEManual == ProjType);
			}
		}

		protected void EnableButtons()
		{
			// Example: a name of only spaces trims to length 0 and disables OK. The name "A" with
			// Auto checked in mode 1 still disables OK until a template has loaded. Modes 0 and 3
			// need no template.
			bool enabled = ((dfProjName.Text.Trim().Length > 0) &&
				(rbProjAuto.Checked || rbProjManual.Checked));
			if (enabled && 0 < _src_type && _src_type < 3)
				if (_projInfo == null) enabled = false;
			// Enabling goes through `nmHelpDriver` with the help provider instead of setting
			// `pbOk.Enabled` directly.
			nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, enabled);
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			// Restores the port to the value saved at the last name edit before the dialog closes
			// as cancelled.
			GUIRecivePort = _iStartPortValue;
			this.DialogResult = DialogResult.Cancel;
		}

		private void dfProjName_TextChanged(object sender, System.EventArgs e)
		{
			// Every keystroke in the name field refreshes the restore point for Cancel.
			_iStartPortValue = GUIRecivePort;
			EnableButtons();
		}

		private void dlgProjNew_Load(object sender, System.EventArgs e)
		{
			EnableButtons();
		}


		private void rbProjAuto_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}

		private void rbProjManual_CheckedChanged(object sender, System.EventArgs e)
		{
			EnableButtons();
		}
		public bool LogIsLocked
		{
			get
			{
				return m_bLogIsLocked;
			}
			set
			{
				m_bLogIsLocked = value;
			}
		}
		private void dlgProjNew_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only an OK close commits the radio state; Cancel and other results leave the
			// properties as they were.
			if (DialogResult.OK != this.DialogResult)
				return;
			try
			{
				string strErr = "";
				ProjName = dfProjName.Text;
				ProjDescription = dfProjDesc.Text;
				// The values go through the setters, so the radios and the enabling rules are
				// re-applied. If neither exchange radio is checked, the method returns before the
				// mode is copied.
				if (rbProjAuto.Checked)
					ProjType = nmProjDataExchangeType.nmPDEAuto;
				else if (rbProjManual.Checked)
					ProjType = nmProjDataExchangeType.nmPDEManual;
				else
					return;
				if (rbProjectModeSoldeLin.Checked)
					ProjMode = nmProjectMode.ProjectModeSoldeLin;
				else if (rbProjectModeParallel.Checked)
					ProjMode = nmProjectMode.ProjectModeParallel;
			}
			catch (System.Exception ex)
			{
				// The error is shown, but `e.Cancel` is left unset, so the dialog still closes
				// with OK.
				nmWinControls.nmMessageBox.Show(this, ex.Message, this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		private void rbProjectModeParallel_CheckedChanged(object sender, System.EventArgs e)
		{
			// Parallel mode forbids manual exchange only while a project is being created.
			// Checking Auto here also raises `rbProjAuto_CheckedChanged`, which refreshes OK.
			if (!IsNew) return; // posible only on new projects
			rbProjManual.Enabled = !rbProjectModeParallel.Checked;
			if (!rbProjManual.Enabled)
				rbProjAuto.Checked = true;
		}

		public bool ProjTypeChangingEnabled
		{
			get
			{
				// True only when both exchange radios are enabled.
				return (rbProjAuto.Enabled && rbProjManual.Enabled);
			}
			set
			{
				// Auto follows the value, but Manual is enabled only in `SoldeLin` mode, whatever
				// the value.
				nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, rbProjAuto, value);
				nmShared.nmHelpDriver.SwitchEnabledWithHelp(helpProvider, rbProjManual, ProjMode == nmProjectMode.ProjectModeSoldeLin);
			}
		}

		public bool IsNew
		{
			get { return _isNew; }
			set { _isNew = value; }
		}

		private void pbNewProject_Click(object sender, EventArgs e)
		{
			// Mode 0 still lists templates from the current storage folder. The reload clears
			// `_projInfo`, so no template data carries over into a blank project.
			PushNewProject();
			ReloadListByPath(_storage_type == 0 ? nmProjInfo.nmProjInfoCls.Default.Project.StoragePrivatePath :
					nmProjInfo.nmProjInfoCls.Default.Project.StoragePublicPath);
			// Replaces any name a template filled in with the localized default name.
			ProjName = nmMUI.nmMUISupport.nmMainCtlNewDlgProjName;
			ProjDescription = "";
			EnableButtons();
		}

		/// <summary>
		/// The same pattern holds for all four `Push*` methods: the active source button gets a
		/// 1-pixel border, and the other three get none.
		/// </summary>
		private void PushNewProject()
		{
			_src_type = 0;
			pbNewProject.FlatAppearance.BorderColor = Color.DimGray;
			pbNewProject.FlatAppearance.BorderSize = 1;
			pbCAD_FV_Wizard.FlatAppearance.BorderColor = Color.DimGray;
			pbCAD_FV_Wizard.FlatAppearance.BorderSize = 0;
			pbFromPrivate.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPrivate.FlatAppearance.BorderSize = 0;
			pbFromPublic.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPublic.FlatAppearance.BorderSize = 0;
		}

		public bool IsFromTempate
		{
			// True for 1 and 2, the private and public template sources.
			get { return (_src_type != 0 && _src_type != 3); }
		}
		public bool IsFromMaster
		{
			get { return _src_type == 3; }
		}
		public nmProjInfo.nmProjInfoCls ProjInfoFromTemplate
		{
			get { return _projInfo; }
			set { _projInfo = value; }
		}

		private void pbFromPrivate_Click(object sender, EventArgs e)
		{
			// Name and description are cleared first. Selecting the first item then raises
			// `lvTemplates_SelectedIndexChanged`, which loads that template and fills them in
			// again; an empty folder leaves them blank and OK disabled.
			PushFromPrivate();
			ProjName = "";
			ProjDescription = "";
			ReloadListByPath(nmProjInfo.nmProjInfoCls.Default.Project.StoragePrivatePath);
			if (lvTemplates.Items.Count > 0)
				lvTemplates.Items[0].Selected = true;
			EnableButtons();
		}

		private void PushFromPrivate()
		{
			_src_type = 1;
			pbNewProject.FlatAppearance.BorderColor = Color.DimGray;
			pbNewProject.FlatAppearance.BorderSize = 0;
			pbCAD_FV_Wizard.FlatAppearance.BorderColor = Color.DimGray;
			pbCAD_FV_Wizard.FlatAppearance.BorderSize = 0;
			pbFromPrivate.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPrivate.FlatAppearance.BorderSize = 1;
			pbFromPublic.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPublic.FlatAppearance.BorderSize = 0;
			// Bold underline marks the active storage tab. The public button's regular font is
			// built from the private button's new font, but with the Regular style, so only the
			// size and family carry over.
			pbFromPrivate.Font = new Font(pbFromPrivate.Font, FontStyle.Bold | FontStyle.Underline);
			pbFromPublic.Font = new Font(pbFromPrivate.Font, FontStyle.Regular);
			_storage_type = 0; // private
		}

		private void pbFromPublic_Click(object sender, EventArgs e)
		{
			// Same flow as the private button, but listing the public storage folder and starting
			// from mode 2.
			PushFromPublic();
			ProjName = "";
			ProjDescription = "";
			ReloadListByPath(nmProjInfo.nmProjInfoCls.Default.Project.StoragePublicPath);
			if (lvTemplates.Items.Count > 0)
				lvTemplates.Items[0].Selected = true;
			EnableButtons();
		}

		private void PushFromPublic()
		{
			_src_type = 2;
			pbNewProject.FlatAppearance.BorderColor = Color.DimGray;
			pbNewProject.FlatAppearance.BorderSize = 0;
			pbCAD_FV_Wizard.FlatAppearance.BorderColor = Color.DimGray;
			pbCAD_FV_Wizard.FlatAppearance.BorderSize = 0;
			pbFromPrivate.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPrivate.FlatAppearance.BorderSize = 0;
			pbFromPublic.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPublic.FlatAppearance.BorderSize = 1;
			// Mirrors `PushFromPrivate`: the public tab gets the bold underline and the private
			// tab goes back to regular.
			pbFromPublic.Font = new Font(pbFromPrivate.Font, FontStyle.Bold | FontStyle.Underline);
			pbFromPrivate.Font = new Font(pbFromPrivate.Font, FontStyle.Regular);
			_storage_type = 1; // public
		}

		private void ReloadListByPath(string base_path)
		{
			// Guards against re-entry while a reload is in progress; the `finally` block always
			// clears the flag.
			if (_ReloadListByPath) return;
			try
			{
				_ReloadListByPath = true;
				// The path is recorded, and the list, preview and loaded template are cleared,
				// before the path is checked. A null or empty path therefore leaves an empty list
				// and no template.
				_lastTemplatePath = base_path;
				lvTemplates.Items.Clear();
				pbPreview.Image = null;
				_projInfo = null;
				if (base_path == null || base_path.Length <= 0)
					return;
				lvTemplates.BeginUpdate();
				// `GetFiles` is not recursive and throws if the folder is missing. Each item shows
				// the file name, keeps the full path in `Tag`, and uses image 0.
				string[] file_names = System.IO.Directory.GetFiles(base_path, "*.opmt");
				foreach (string file_name in file_names)
				{
					ListViewItem itm = lvTemplates.Items.Add(Path.GetFileName(file_name), 0);
					itm.Tag = file_name;
				}
				lvTemplates.EndUpdate();
			}
			finally
			{
				_ReloadListByPath = false;
			}
		}

		private void lvTemplates_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The event also fires when the selection is removed, so an empty selection is
			// ignored.
			if (null == lvTemplates.SelectedIndices)
				return;
			if (0 >= lvTemplates.SelectedIndices.Count)
				return;
			// Selecting a template while in mode 0 or 3 moves the dialog into the template mode of
			// the folder being shown.
			if (string.Equals(_lastTemplatePath, nmProjInfo.nmProjInfoCls.Default.Project.StoragePrivatePath))
				if (_src_type != 1) PushFromPrivate();
			if (string.Equals(_lastTemplatePath, nmProjInfo.nmProjInfoCls.Default.Project.StoragePublicPath))
				if (_src_type != 2) PushFromPublic();
			string file_name = (string)lvTemplates.Items[lvTemplates.SelectedIndices[0]].Tag;
			try
			{
				// Tries the template loader first. A failure or a null result falls through to
				// reading the file as a `BinaryFormatter` stream with the project file binder.
				_projInfo = nmProjInfo.nmProjInfoCls.LoadFromOpmxFile(file_name,
					nmProjInfo.nmProjInfoCls.XmlStorageFlags.XmlStorageAll, false, false);
				if (_projInfo == null) throw new System.Exception();
			}
			catch (System.Exception)
			{
				Stream s;
				try
				{
					s = File.OpenRead(file_name);
				}
				catch (System.Exception ignore)
				{
					// If the file cannot even be opened, the error is shown and the method returns
					// without touching the name, description or preview.
					nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmMainCtlOpenPrjFileErr + ignore.Message + "\"",
						nmMUI.nmMUISupport.nmMainCtlReadPrjCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				try
				{
					System.Runtime.Serialization.Formatters.Binary.BinaryFormatter fmt =
						new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					fmt.Binder = new nmProjInfo.nmProjInfoCls.ProjFileBinder();
					s.Position = 0;
					_projInfo = (nmProjInfo.nmProjInfoCls)fmt.Deserialize(s);
				}
				catch (System.Exception ignore1)
				{
					string err = null;
					// A wrapped `nmException` gives the more specific message, so it is preferred
					// over the outer exception's message.
					if (ignore1.InnerException is nmException)
						err = ignore1.InnerException.Message;
					else
						err = ignore1.Message;
					err = string.Format(nmMUI.nmMUISupport.nmMainCtlReadPrjText, err);
					nmWinControls.nmMessageBox.Show(this, err,
						nmMUI.nmMUISupport.nmMainCtlReadPrjCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				if (s != null)
					s.Close();
			}
			if (_projInfo == null)
				return;
			ProjName = _projInfo.Name;
			ProjDescription = _projInfo.Description;
			// As a side effect of previewing, the static `ActiveProject` is replaced with the
			// template.
			nmProjInfoCls.ActiveProject = _projInfo; // !!! Do NOT set the m_MainData
			_preview_chart.ProjInfoUpdate(_projInfo);
			// The preview is drawn by the off-screen chart from the loaded template.
			pbPreview.Image = _preview_chart.SaveChartToBitmap(true);
		}

		private void miDeleteTemplate_Click(object sender, EventArgs e)
		{
			if (null == lvTemplates.SelectedIndices)
				return;
			if (0 >= lvTemplates.SelectedIndices.Count)
				return;
			string file_name = (string)lvTemplates.Items[lvTemplates.SelectedIndices[0]].Tag;
			// Only the first selected item is deleted. Reloading the same folder clears the
			// selection and `_projInfo`, so for template sources `EnableButtons` then disables OK.
			if (File.Exists(file_name)) File.Delete(file_name);
			ReloadListByPath(_lastTemplatePath);
			ProjName = "";
			ProjDescription = "";
			EnableButtons();
		}

		private void cmsTemplates_Opening(object sender, CancelEventArgs e)
		{
			// Enabled whenever the list has items, even with none selected; the click handler then
			// returns without deleting.
			miDeleteTemplate.Enabled = (lvTemplates.Items.Count != 0);
		}

		private void pbCAD_FV_Wizard_Click(object sender, EventArgs e)
		{
			// Mode 3 behaves like New Project: the current storage folder is listed, the template
			// is cleared and the default name is set.
			PushMaster();
			ReloadListByPath(_storage_type == 0 ? nmProjInfo.nmProjInfoCls.Default.Project.StoragePrivatePath :
									nmProjInfo.nmProjInfoCls.Default.Project.StoragePublicPath);
			ProjName = nmMUI.nmMUISupport.nmMainCtlNewDlgProjName;
			ProjDescription = "";
			EnableButtons();
		}

		private void PushMaster()
		{
			// Outlines the wizard button and removes the outline from the other three source
			// buttons; the tab fonts are left unchanged.
			_src_type = 3;
			pbCAD_FV_Wizard.FlatAppearance.BorderColor = Color.DimGray;
			pbCAD_FV_Wizard.FlatAppearance.BorderSize = 1;
			pbNewProject.FlatAppearance.BorderColor = Color.DimGray;
			pbNewProject.FlatAppearance.BorderSize = 0;
			pbFromPrivate.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPrivate.FlatAppearance.BorderSize = 0;
			pbFromPublic.FlatAppearance.BorderColor = Color.DimGray;
			pbFromPublic.FlatAppearance.BorderSize = 0;
		}
	}
}
