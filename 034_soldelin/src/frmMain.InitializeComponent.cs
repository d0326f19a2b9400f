/*
 * Builds the main form's menus, docked main control, timer and event handlers.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using nmMain;
using nmWinControls;
using nmSharedConst;

#endregion

namespace soldelin
{
	
	public partial class frmMain : nmForm
	{
		/// <summary>
		/// All four recent-project menu items share one click handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
			this.nmMainCtl1 = new nmMain.nmMainCtl();
			this.mnuFormMain = new MenuStrip();
			this.mniFile = new ToolStripMenuItem();
			this.mniFileNew = new ToolStripMenuItem();
			this.mniFileOpen = new ToolStripMenuItem();
			this.mniOpenSamples = new ToolStripMenuItem();
			this.mniFileRestore = new ToolStripMenuItem();
			this.mniFileClose = new ToolStripMenuItem();
			this.mniFileDelete = new ToolStripMenuItem();
			this.mniFileSeparator1 = new ToolStripSeparator();
			this.mniFileSave = new ToolStripMenuItem();
			this.mniFileSaveAs = new ToolStripMenuItem();
			this.mniFileSaveAsTemplate = new ToolStripMenuItem();
			this.mniFileSaveAsContainer = new ToolStripMenuItem();
			this.mniFileSaveReport = new ToolStripMenuItem();
			this.mniProjSnapshot = new ToolStripMenuItem();
			this.menuItem6 = new ToolStripSeparator();
			this.mniFilePrint = new ToolStripMenuItem();
			this.mniFileSeparator2 = new ToolStripSeparator();
			this.mniFileImportBase = new ToolStripMenuItem();
			this.mniFileImport = new ToolStripMenuItem();
			this.mniImportFromSDSConcept = new ToolStripMenuItem();
			this.mniFileExport = new ToolStripMenuItem();
			this.mniFileExportTable = new ToolStripMenuItem();
			this.mniFileExportGraph = new ToolStripMenuItem();
			this.mniFileExportChart = new ToolStripMenuItem();
			this.mniFileExportParametric = new ToolStripMenuItem();
			this.mniFileExportInitialPoint = new ToolStripMenuItem();
			this.mniFileExportInitialPointProtocol = new ToolStripMenuItem();
			this.mniFileExportProjectSetting = new ToolStripMenuItem();
			this.mniFileExportTaskSettings = new ToolStripMenuItem();
			this.menuItem1 = new ToolStripSeparator();
			this.mniFileExportExternalManagment = new ToolStripMenuItem();
			this.mniFileConvert = new ToolStripMenuItem();
			this.mniFileSeparator4 = new ToolStripSeparator();
			this.mniFileOldPrj1 = new ToolStripMenuItem();
			this.mniFileOldPrj2 = new ToolStripMenuItem();
			this.mniFileOldPrj3 = new ToolStripMenuItem();
			this.mniFileOldPrj4 = new ToolStripMenuItem();
			this.mniFileSeparator5 = new ToolStripSeparator();
			this.mniConnectionEditor = new ToolStripMenuItem();
			this.mniConfig = new ToolStripMenuItem();
			this.mniFileExit = new ToolStripMenuItem();
			this.mniEdit = new ToolStripMenuItem();
			this.mniEditCut = new ToolStripMenuItem();
			this.mniEditCopy = new ToolStripMenuItem();
			this.mniEditPaste = new ToolStripMenuItem();
			this.mniEditDelete = new ToolStripMenuItem();
			this.mniSeparator = new ToolStripSeparator();
			this.mniEditFind = new ToolStripMenuItem();
			this.menuItem3 = new ToolStripSeparator();
			this.mniEditSelectRow = new ToolStripMenuItem();
			this.mniEditSelectAll = new ToolStripMenuItem();
			this.menuItem2 = new ToolStripSeparator();
			this.mniEditObjectProperties = new ToolStripMenuItem();
			this.mniView = new ToolStripMenuItem();
			this.mniViewProjectSettings = new ToolStripMenuItem();
			this.mniViewStatus = new ToolStripMenuItem();
			this.mniViewParametricStudios = new ToolStripMenuItem();
			this.mniViewTaskSettings = new ToolStripMenuItem();
			this.mniViewResults = new ToolStripMenuItem();
			this.mniViewProtocol = new ToolStripMenuItem();
			this.menuItem14 = new ToolStripSeparator();
			this.mniViewViewsBar = new ToolStripMenuItem();
			this.mniRefresh = new ToolStripMenuItem();
			this.mniViewAutoRefresh = new ToolStripMenuItem();
			this.nmiViewDisabledToolbarButtonsVisible = new ToolStripMenuItem();
			this.menuItem15 = new ToolStripSeparator();
			this.mniViewZoom = new ToolStripMenuItem();
			this.mniViewZoomIn = new ToolStripMenuItem();
			this.mniViewZoomOut = new ToolStripMenuItem();
			this.mniViewZoomFitToWindow = new ToolStripMenuItem();
			this.mniFormat = new ToolStripMenuItem();
			this.mniFormatColumn = new ToolStripMenuItem();
			this.mniFormatColumnFormat = new ToolStripMenuItem();
			this.mniFormatColumnAutoWidth = new ToolStripMenuItem();
			this.mniFormatColumnWidthMore = new ToolStripMenuItem();
			this.mniFormatColumnWidthLess = new ToolStripMenuItem();
			this.mniFormatColumnMoveLeft = new ToolStripMenuItem();
			this.mniFormatColumnMoveRight = new ToolStripMenuItem();
			this.mniFormatColumnHide = new ToolStripMenuItem();
			this.mniFormatColumnUnhide = new ToolStripMenuItem();
			this.mniFormatRow = new ToolStripMenuItem();
			this.mniFormatRowAutoHeight = new ToolStripMenuItem();
			this.mniFormatRowHeightMore = new ToolStripMenuItem();
			this.mniFormatRowHeightLess = new ToolStripMenuItem();
			this.mniFormatOrientation = new ToolStripMenuItem();
			this.mniFormatGraph = new ToolStripMenuItem();
			this.mniFormatGraphXY = new ToolStripMenuItem();
			this.mniFormatGraphHistgr = new ToolStripMenuItem();
			this.mniFormatGraphObjective = new ToolStripMenuItem();
			this.mniFormatGraphMatrix = new ToolStripMenuItem();
			this.mniFormatGraphPicture = new ToolStripMenuItem();
			this.menuItem4 = new ToolStripSeparator();
			this.mniFormatGraphProperties = new ToolStripMenuItem();
			this.mniData = new ToolStripMenuItem();
			this.mniDataSortAsc = new ToolStripMenuItem();
			this.mniDataSortDesc = new ToolStripMenuItem();
			this.mniDataFilter = new ToolStripMenuItem();
			this.mniProj = new ToolStripMenuItem();
			this.mniProjSettingsPassword = new ToolStripMenuItem();
			this.menuItem10 = new ToolStripSeparator();
			this.mniProjProps = new ToolStripMenuItem();
			this.mniProjSetting = new ToolStripMenuItem();
			this.mniProjSettingAddModel = new ToolStripMenuItem();
			this.mniProjSettingAddInputDataFile = new ToolStripMenuItem();
			this.mniProjSettingAddOutputDataFile = new ToolStripMenuItem();
			this.mniProjSettingAddTransferDataFile = new ToolStripMenuItem();
			this.mniProjSettingAddInputParameter = new ToolStripMenuItem();
			this.mniProjSettingTransferParameter = new ToolStripMenuItem();
			this.mniProjSettingAddResponses = new ToolStripMenuItem();
			this.mniProjSettingAddText = new ToolStripMenuItem();
			this.mniProjSettingAddReferensPoint = new ToolStripMenuItem();
			this.mniProjSettingMoveUp = new ToolStripMenuItem();
			this.mniProjSettingMoveDown = new ToolStripMenuItem();
			this.mniProjSettingSafeFiles = new ToolStripMenuItem();
			this.mniProjOptimizationTasks = new ToolStripMenuItem();
			this.mniTaskSelect = new ToolStripMenuItem();
			this.mniTaskAddTask = new ToolStripMenuItem();
			this.mniTaskModifiTask = new ToolStripMenuItem();
			this.mniTaskProperties = new ToolStripMenuItem();
			this.mniProjAutoSave = new ToolStripMenuItem();
			this.mniProjResultViewers = new ToolStripMenuItem();
			this.mniProjCalcPostProcess = new ToolStripMenuItem();
			this.mniFVViewer = new ToolStripMenuItem();
			this.mniProjTemplates = new ToolStripMenuItem();
			this.mniProjTemplateSelect = new ToolStripMenuItem();
			this.mniProjTemplateImport = new ToolStripMenuItem();
			this.mniProjTemplateExport = new ToolStripMenuItem();
			this.mniProjTemplateProperties = new ToolStripMenuItem();
			this.mniProjApproximize = new ToolStripMenuItem();
			this.mniCalculate = new ToolStripMenuItem();
			this.mniParametricStudioRun = new ToolStripMenuItem();
			this.mniTaskRun = new ToolStripMenuItem();
			this.mniCalculateBreak = new ToolStripMenuItem();
			this.mniCalculateMakeAsAbnormal = new ToolStripMenuItem();
			this.mniCalculateTerminate = new ToolStripMenuItem();
			this.mniCalculateTryRestart = new ToolStripMenuItem();
			this.mniCalculateCrashInform = new ToolStripMenuItem();
			this.mniCalculateSaveFileModeIsActive = new ToolStripMenuItem();
			this.mniUseOldPoints = new ToolStripMenuItem();
			this.mniHelp = new ToolStripMenuItem();
			this.mniHelpContent = new ToolStripMenuItem();
			this.mniHelpIndex = new ToolStripMenuItem();
			this.mniHelpRegistration = new ToolStripMenuItem();
			this.mniHelpCorporativeLicenseManager = new ToolStripMenuItem();
			this.mniHelpUpdateCheck = new ToolStripMenuItem();
			this.menuItem5 = new ToolStripSeparator();
			this.mniHelpAboutSoldeLin = new ToolStripMenuItem();
			this.mniDebug = new ToolStripMenuItem();
			this.mniDebugMode = new ToolStripMenuItem();
			this.mniDebugModeSoldeLin = new ToolStripMenuItem();
			this.mniDebugModeParallel = new ToolStripMenuItem();
			this.mniDebugModeFull = new ToolStripMenuItem();
			this.toolTip = new ToolTip(this.components);
			this.helpProvider = new HelpProvider();
			this.remoteControlTimer = new Timer(this.components);
			this.pnlMainMenu = new Panel();
			this.mnuFormMain.SuspendLayout();
			this.pnlMainMenu.SuspendLayout();
			this.SuspendLayout();

			// nmMainCtl1
			this.nmMainCtl1.BackColor = SystemColors.Control;
			this.nmMainCtl1.Dock = DockStyle.Fill;
			this.helpProvider.SetHelpKeyword(this.nmMainCtl1, "");
			this.helpProvider.SetHelpString(this.nmMainCtl1, "");
			this.nmMainCtl1.IsDirty = false;
			this.nmMainCtl1.Location = new Point(0, 35);
			this.nmMainCtl1.LogIsLocked = false;
			this.nmMainCtl1.Name = "nmMainCtl1";
			this.nmMainCtl1.ProjInfo = null;
			this.helpProvider.SetShowHelp(this.nmMainCtl1, false);
			this.nmMainCtl1.Size = new Size(1184, 685);
			this.nmMainCtl1.TabIndex = 0;
			this.nmMainCtl1.ProjInfoChanged += new EventHandler(this.nmMainCtl1_ProjInfoChanged);
			this.nmMainCtl1.ProjViewChanged += new EventHandler(this.nmMainCtl1_ProjViewChanged);
			this.nmMainCtl1.OnControlMessage += new OnControlMessageEvent(this.Controls_OnControlMessage);

			// mnuFormMain
			this.mnuFormMain.Dock = DockStyle.None;
			this.mnuFormMain.ImageScalingSize = new Size(20, 20);
			this.mnuFormMain.Items.AddRange(new ToolStripItem[] {
				this.mniFile, this.mniEdit, this.mniView, this.mniFormat, this.mniData,
				this.mniProj, this.mniCalculate, this.mniHelp, this.mniDebug });
			this.mnuFormMain.Location = new Point(0, 0);
			this.mnuFormMain.Name = "mnuFormMain";
			this.mnuFormMain.Size = new Size(796, 28);
			this.mnuFormMain.TabIndex = 42;
			this.mnuFormMain.Text = "mnuFormMain";

			// mniFile
			this.mniFile.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFileNew, this.mniFileOpen, this.mniOpenSamples, this.mniFileRestore,
				this.mniFileClose, this.mniFileDelete, this.mniFileSeparator1, this.mniFileSave,
				this.mniFileSaveAs, this.mniFileSaveAsTemplate, this.mniFileSaveAsContainer,
				this.mniFileSaveReport, this.mniProjSnapshot, this.menuItem6, this.mniFilePrint,
				this.mniFileSeparator2, this.mniFileImportBase, this.mniFileExport, this.mniFileConvert,
				this.mniFileSeparator4, this.mniFileOldPrj1, this.mniFileOldPrj2, this.mniFileOldPrj3,
				this.mniFileOldPrj4, this.mniFileSeparator5, this.mniConnectionEditor, this.mniConfig,
				this.mniFileExit });
			this.mniFile.Name = "mniFile";
			this.mniFile.Size = new Size(59, 24);
			this.mniFile.Text = "&Файл";
			this.mniFile.DropDownOpened += new EventHandler(this.mniFile_Popup);

			this.mniFileNew.Image = Properties.Resources.new_document;
			this.mniFileNew.Name = "mniFileNew";
			this.mniFileNew.ShortcutKeys = Keys.Control | Keys.P;
			this.mniFileNew.Size = new Size(323, 26);
			this.mniFileNew.Text = "&Создать...";
			this.mniFileNew.Click += new EventHandler(this.mniFileNew_Click);

			this.mniFileOpen.Image = Properties.Resources.load;
			this.mniFileOpen.Name = "mniFileOpen";
			this.mniFileOpen.Size = new Size(323, 26);
			this.mniFileOpen.Text = "&Открыть...";
			this.mniFileOpen.Click += new EventHandler(this.mniFileOpen_Click);

			this.mniOpenSamples.Name = "mniOpenSamples";
			this.mniOpenSamples.Size = new Size(323, 26);
			this.mniOpenSamples.Text = "Открыть примеры";
			this.mniOpenSamples.Click += new EventHandler(this.mniOpenSamples_Click);

			this.mniFileRestore.Name = "mniFileRestore";
			this.mniFileRestore.Size = new Size(323, 26);
			this.mniFileRestore.Text = "&Восстановить...";
			this.mniFileRestore.Click += new EventHandler(this.mniFileRestore_Click);

			this.mniFileClose.Image = Properties.Resources.close;
			this.mniFileClose.Name = "mniFileClose";
			this.mniFileClose.Size = new Size(323, 26);
			this.mniFileClose.Text = "&Закрыть";
			this.mniFileClose.Click += new EventHandler(this.mniFileClose_Click);

			this.mniFileDelete.Image = Properties.Resources.delete;
			this.mniFileDelete.Name = "mniFileDelete";
			this.mniFileDelete.Size = new Size(323, 26);
			this.mniFileDelete.Text = "&Удалить";
			this.mniFileDelete.Click += new EventHandler(this.mniFileDelete_Click);

			this.mniFileSeparator1.Name = "mniFileSeparator1";
			this.mniFileSeparator1.Size = new Size(320, 6);

			this.mniFileSave.Image = Properties.Resources.save;
			this.mniFileSave.Name = "mniFileSave";
			this.mniFileSave.Size = new Size(323, 26);
			this.mniFileSave.Text = "Со&хранить";
			this.mniFileSave.Click += new EventHandler(this.mniFileSave_Click);

			this.mniFileSaveAs.Name = "mniFileSaveAs";
			this.mniFileSaveAs.Size = new Size(323, 26);
			this.mniFileSaveAs.Text = "Сохранить &как...";
			this.mniFileSaveAs.Click += new EventHandler(this.mniFileSaveAs_Click);

			this.mniFileSaveAsTemplate.Name = "mniFileSaveAsTemplate";
			this.mniFileSaveAsTemplate.Size = new Size(323, 26);
			this.mniFileSaveAsTemplate.Text = "Сохранить как &шаблон...";
			this.mniFileSaveAsTemplate.Click += new EventHandler(this.mniFileSaveAsTemplate_Click);

			this.mniFileSaveAsContainer.Name = "mniFileSaveAsContainer";
			this.mniFileSaveAsContainer.Size = new Size(323, 26);
			this.mniFileSaveAsContainer.Text = "Сохранить как opmx-конте&йнер...";
			this.mniFileSaveAsContainer.Click += new EventHandler(this.mniFileSaveAsContainer_Click);

			this.mniFileSaveReport.Name = "mniFileSaveReport";
			this.mniFileSaveReport.Size = new Size(323, 26);
			this.mniFileSaveReport.Text = "Записать отчет";
			this.mniFileSaveReport.Click += new EventHandler(this.mniFileSaveReport_Click);

			this.mniProjSnapshot.Name = "mniProjSnapshot";
			this.mniProjSnapshot.Size = new Size(323, 26);
			this.mniProjSnapshot.Text = "Общий доступ...";
			this.mniProjSnapshot.Click += new EventHandler(this.mniProjSnapshot_Click);

			this.menuItem6.Name = "menuItem6";
			this.menuItem6.Size = new Size(320, 6);

			this.mniFilePrint.Image = Properties.Resources.print;
			this.mniFilePrint.Name = "mniFilePrint";
			this.mniFilePrint.Size = new Size(323, 26);
			this.mniFilePrint.Text = "&Печать...";
			this.mniFilePrint.Click += new EventHandler(this.mniFilePrint_Click);

			this.mniFileSeparator2.Name = "mniFileSeparator2";
			this.mniFileSeparator2.Size = new Size(320, 6);

			this.mniFileImportBase.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFileImport, this.mniImportFromSDSConcept });
			this.mniFileImportBase.Name = "mniFileImportBase";
			this.mniFileImportBase.Size = new Size(323, 26);
			this.mniFileImportBase.Text = "Импорт";

			this.mniFileImport.Name = "mniFileImport";
			this.mniFileImport.Size = new Size(310, 26);
			this.mniFileImport.Text = "Импорт проекта LORNETRO";
			this.mniFileImport.Visible = false;
			this.mniFileImport.Click += new EventHandler(this.mniFileImport_Click);

			this.mniImportFromSDSConcept.Name = "mniImportFromSDSConcept";
			this.mniImportFromSDSConcept.Size = new Size(310, 26);
			this.mniImportFromSDSConcept.Text = "Из sds проекта Concepts NREC...";
			this.mniImportFromSDSConcept.Click += new EventHandler(this.mniImportFromSDSConcept_Click);

			this.mniFileExport.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFileExportTable, this.mniFileExportGraph, this.mniFileExportChart,
				this.mniFileExportParametric, this.mniFileExportInitialPoint,
				this.mniFileExportInitialPointProtocol, this.mniFileExportProjectSetting,
				this.mniFileExportTaskSettings, this.menuItem1, this.mniFileExportExternalManagment });
			this.mniFileExport.Name = "mniFileExport";
			this.mniFileExport.Size = new Size(323, 26);
			this.mniFileExport.Text = "&Экспорт";

			this.mniFileExportTable.Name = "mniFileExportTable";
			this.mniFileExportTable.Size = new Size(297, 26);
			this.mniFileExportTable.Text = "&Таблица...";
			this.mniFileExportTable.Click += new EventHandler(this.mniFileExportTable_Click);

			this.mniFileExportGraph.Name = "mniFileExportGraph";
			this.mniFileExportGraph.Size = new Size(297, 26);
			this.mniFileExportGraph.Text = "&Диаграмма...";
			this.mniFileExportGraph.Click += new EventHandler(this.mniFileExportGraph_Click);

			this.mniFileExportChart.Name = "mniFileExportChart";
			this.mniFileExportChart.Size = new Size(297, 26);
			this.mniFileExportChart.Text = "&Схема...";
			this.mniFileExportChart.Click += new EventHandler(this.mniFileExportChart_Click);

			this.mniFileExportParametric.Name = "mniFileExportParametric";
			this.mniFileExportParametric.Size = new Size(297, 26);
			this.mniFileExportParametric.Text = "Протокол параметрии...";
			this.mniFileExportParametric.Click += new EventHandler(this.mniFileExportParametric_Click);

			this.mniFileExportInitialPoint.Name = "mniFileExportInitialPoint";
			this.mniFileExportInitialPoint.Size = new Size(297, 26);
			this.mniFileExportInitialPoint.Text = "Начальные точки...";
			this.mniFileExportInitialPoint.Click += new EventHandler(this.mniFileExportInitialPoint_Click);

			this.mniFileExportInitialPointProtocol.Name = "mniFileExportInitialPointProtocol";
			this.mniFileExportInitialPointProtocol.Size = new Size(297, 26);
			this.mniFileExportInitialPointProtocol.Text = "Протокол начальных точек...";
			this.mniFileExportInitialPointProtocol.Click += new EventHandler(this.mniFileExportInitialPointProtocol_Click);

			this.mniFileExportProjectSetting.Name = "mniFileExportProjectSetting";
			this.mniFileExportProjectSetting.Size = new Size(297, 26);
			this.mniFileExportProjectSetting.Text = "Настройки &проекта...";
			this.mniFileExportProjectSetting.Click += new EventHandler(this.mniFileExportProjectSetting_Click);

			this.mniFileExportTaskSettings.Name = "mniFileExportTaskSettings";
			this.mniFileExportTaskSettings.Size = new Size(297, 26);
			this.mniFileExportTaskSettings.Text = "Настройки &задачи...";
			this.mniFileExportTaskSettings.Click += new EventHandler(this.mniFileExportTaskSettings_Click);

			this.menuItem1.Name = "menuItem1";
			this.menuItem1.Size = new Size(294, 6);

			this.mniFileExportExternalManagment.Name = "mniFileExportExternalManagment";
			this.mniFileExportExternalManagment.Size = new Size(297, 26);
			this.mniFileExportExternalManagment.Text = "Файл внешнего &управления...";
			this.mniFileExportExternalManagment.Click += new EventHandler(this.mniFileExportExternalManagment_Click);

			this.mniFileConvert.Name = "mniFileConvert";
			this.mniFileConvert.Size = new Size(323, 26);
			this.mniFileConvert.Text = "Конвертировать в...";
			this.mniFileConvert.Visible = false;
			this.mniFileConvert.Click += new EventHandler(this.mniFileConvert_Click);

			this.mniFileSeparator4.Name = "mniFileSeparator4";
			this.mniFileSeparator4.Size = new Size(320, 6);

			this.mniFileOldPrj1.Name = "mniFileOldPrj1";
			this.mniFileOldPrj1.Size = new Size(323, 26);
			this.mniFileOldPrj1.Click += new EventHandler(this.mniFileOldPrj1_Click);

			this.mniFileOldPrj2.Name = "mniFileOldPrj2";
			this.mniFileOldPrj2.Size = new Size(323, 26);
			this.mniFileOldPrj2.Click += new EventHandler(this.mniFileOldPrj1_Click);

			this.mniFileOldPrj3.Name = "mniFileOldPrj3";
			this.mniFileOldPrj3.Size = new Size(323, 26);
			this.mniFileOldPrj3.Click += new EventHandler(this.mniFileOldPrj1_Click);

			this.mniFileOldPrj4.Name = "mniFileOldPrj4";
			this.mniFileOldPrj4.Size = new Size(323, 26);
			this.mniFileOldPrj4.Click += new EventHandler(this.mniFileOldPrj1_Click);

			this.mniFileSeparator5.Name = "mniFileSeparator5";
			this.mniFileSeparator5.Size = new Size(320, 6);

			this.mniConnectionEditor.Name = "mniConnectionEditor";
			this.mniConnectionEditor.Size = new Size(323, 26);
			this.mniConnectionEditor.Text = "Настройка соединений...";
			this.mniConnectionEditor.Click += new EventHandler(this.mniConnectionEditor_Click);

			this.mniConfig.Image = Properties.Resources.settings;
			this.mniConfig.Name = "mniConfig";
			this.mniConfig.Size = new Size(323, 26);
			this.mniConfig.Text = "Параметры...";
			this.mniConfig.Click += new EventHandler(this.nmiConfigDefaultSettings_Click);

			this.mniFileExit.Name = "mniFileExit";
			this.mniFileExit.ShortcutKeys = Keys.Control | Keys.F6;
			this.mniFileExit.Size = new Size(323, 26);
			this.mniFileExit.Text = "В&ыход";
			this.mniFileExit.Click += new EventHandler(this.mniFileExit_Click);

			// mniEdit
			this.mniEdit.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniEditCut, this.mniEditCopy, this.mniEditPaste, this.mniEditDelete,
				this.mniSeparator, this.mniEditFind, this.menuItem3, this.mniEditSelectRow,
				this.mniEditSelectAll, this.menuItem2, this.mniEditObjectProperties });
			this.mniEdit.Name = "mniEdit";
			this.mniEdit.Size = new Size(74, 24);
			this.mniEdit.Text = "Прав&ка";

			this.mniEditCut.Image = Properties.Resources.cut;
			this.mniEditCut.Name = "mniEditCut";
			this.mniEditCut.Size = new Size(227, 26);
			this.mniEditCut.Text = "В&ырезать";
			this.mniEditCut.Click += new EventHandler(this.mniEditCut_Click);

			this.mniEditCopy.Image = Properties.Resources.copy;
			this.mniEditCopy.Name = "mniEditCopy";
			this.mniEditCopy.Size = new Size(227, 26);
			this.mniEditCopy.Text = "&Копировать";
			this.mniEditCopy.Click += new EventHandler(this.mniEditCopy_Click);

			this.mniEditPaste.Image = Properties.Resources.paste;
			this.mniEditPaste.Name = "mniEditPaste";
			this.mniEditPaste.Size = new Size(227, 26);
			this.mniEditPaste.Text = "&Вставить";
			this.mniEditPaste.Click += new EventHandler(this.mniEditPaste_Click);

			this.mniEditDelete.Image = Properties.Resources.delete;
			this.mniEditDelete.Name = "mniEditDelete";
			this.mniEditDelete.Size = new Size(227, 26);
			this.mniEditDelete.Text = "&Удалить";
			this.mniEditDelete.Click += new EventHandler(this.mniEditDelete_Click);

			this.mniSeparator.Name = "mniSeparator";
			this.mniSeparator.Size = new Size(224, 6);

			this.mniEditFind.Image = Properties.Resources.find;
			this.mniEditFind.Name = "mniEditFind";
			this.mniEditFind.Size = new Size(227, 26);
			this.mniEditFind.Text = "&Найти…";
			this.mniEditFind.Click += new EventHandler(this.mniEditFind_Click);

			this.menuItem3.Name = "menuItem3";
			this.menuItem3.Size = new Size(224, 6);

			this.mniEditSelectRow.Name = "mniEditSelectRow";
			this.mniEditSelectRow.Size = new Size(227, 26);
			this.mniEditSelectRow.Text = "Выделить &строку";
			this.mniEditSelectRow.Click += new EventHandler(this.mniEditSelectRow_Click);

			this.mniEditSelectAll.Name = "mniEditSelectAll";
			this.mniEditSelectAll.Size = new Size(227, 26);
			this.mniEditSelectAll.Text = "Выделить в&се";
			this.mniEditSelectAll.Click += new EventHandler(this.mniEditSelectAll_Click);

			this.menuItem2.Name = "menuItem2";
			this.menuItem2.Size = new Size(224, 6);

			this.mniEditObjectProperties.Image = Properties.Resources.settings;
			this.mniEditObjectProperties.Name = "mniEditObjectProperties";
			this.mniEditObjectProperties.Size = new Size(227, 26);
			this.mniEditObjectProperties.Text = "Свойства &объекта…";
			this.mniEditObjectProperties.Click += new EventHandler(this.mniEditObjectProperties_Click);

			// mniView
			this.mniView.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniViewProjectSettings, this.mniViewStatus, this.mniViewParametricStudios,
				this.mniViewTaskSettings, this.mniViewResults, this.mniViewProtocol, this.menuItem14,
				this.mniViewViewsBar, this.mniRefresh, this.mniViewAutoRefresh,
				this.nmiViewDisabledToolbarButtonsVisible, this.menuItem15, this.mniViewZoom });
			this.mniView.Name = "mniView";
			this.mniView.Size = new Size(49, 24);
			this.mniView.Text = "&Вид";

			this.mniViewProjectSettings.Image = (Image)resources.GetObject("mniViewProjectSettings.Image");
			this.mniViewProjectSettings.Name = "mniViewProjectSettings";
			this.mniViewProjectSettings.Size = new Size(341, 26);
			this.mniViewProjectSettings.Text = "Настройка &проекта";
			this.mniViewProjectSettings.Click += new EventHandler(this.mniViewProjectSettings_Click);

			this.mniViewStatus.Image = Properties.Resources.nav_status;
			this.mniViewStatus.Name = "mniViewStatus";
			this.mniViewStatus.Size = new Size(341, 26);
			this.mniViewStatus.Text = "&Расчет";
			this.mniViewStatus.Click += new EventHandler(this.mniViewStatus_Click);

			this.mniViewParametricStudios.Image = Properties.Resources.nav_parametric;
			this.mniViewParametricStudios.Name = "mniViewParametricStudios";
			this.mniViewParametricStudios.Size = new Size(341, 26);
			this.mniViewParametricStudios.Text = "Параметрические &исследования";
			this.mniViewParametricStudios.Click += new EventHandler(this.mniViewParametricStudios_Click);

			this.mniViewTaskSettings.Image = Properties.Resources.nav_task_settings;
			this.mniViewTaskSettings.Name = "mniViewTaskSettings";
			this.mniViewTaskSettings.Size = new Size(341, 26);
			this.mniViewTaskSettings.Text = "Постановка &задачи";
			this.mniViewTaskSettings.Click += new EventHandler(this.mniViewTaskSettings_Click);

			this.mniViewResults.Image = Properties.Resources.nav_result;
			this.mniViewResults.Name = "mniViewResults";
			this.mniViewResults.Size = new Size(341, 26);
			this.mniViewResults.Text = "&Результаты";
			this.mniViewResults.Click += new EventHandler(this.mniViewResults_Click);

			this.mniViewProtocol.Image = Properties.Resources.nav_protocol;
			this.mniViewProtocol.Name = "mniViewProtocol";
			this.mniViewProtocol.Size = new Size(341, 26);
			this.mniViewProtocol.Text = "Протоко&л";
			this.mniViewProtocol.Click += new EventHandler(this.mniViewProtocol_Click);

			this.menuItem14.Name = "menuItem14";
			this.menuItem14.Size = new Size(338, 6);

			this.mniViewViewsBar.Checked = true;
			this.mniViewViewsBar.CheckState = CheckState.Checked;
			this.mniViewViewsBar.Name = "mniViewViewsBar";
			this.mniViewViewsBar.Size = new Size(341, 26);
			this.mniViewViewsBar.Text = "Панель ре&жимов";
			this.mniViewViewsBar.Click += new EventHandler(this.mniViewViewsBar_Click);

			this.mniRefresh.Image = Properties.Resources.update;
			this.mniRefresh.Name = "mniRefresh";
			this.mniRefresh.Size = new Size(341, 26);
			this.mniRefresh.Text = "&Обновить";
			this.mniRefresh.Click += new EventHandler(this.mniRefresh_Click);

			this.mniViewAutoRefresh.Checked = true;
			this.mniViewAutoRefresh.CheckState = CheckState.Checked;
			this.mniViewAutoRefresh.Name = "mniViewAutoRefresh";
			this.mniViewAutoRefresh.Size = new Size(341, 26);
			this.mniViewAutoRefresh.Text = "&Автообновление";
			this.mniViewAutoRefresh.Click += new EventHandler(this.mniViewAutoRefresh_Click);

			this.nmiViewDisabledToolbarButtonsVisible.Checked = true;
			this.nmiViewDisabledToolbarButtonsVisible.CheckState = CheckState.Checked;
			this.nmiViewDisabledToolbarButtonsVisible.Name = "nmiViewDisabledToolbarButtonsVisible";
			this.nmiViewDisabledToolbarButtonsVisible.Size = new Size(341, 26);
			this.nmiViewDisabledToolbarButtonsVisible.Text = "Скрывать &неактивные инструменты";
			this.nmiViewDisabledToolbarButtonsVisible.Click += new EventHandler(this.nmiViewDisabledToolbarButtonsVisiblee_Click);

			this.menuItem15.Name = "menuItem15";
			this.menuItem15.Size = new Size(338, 6);

			this.mniViewZoom.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniViewZoomIn, this.mniViewZoomOut, this.mniViewZoomFitToWindow });
			this.mniViewZoom.Name = "mniViewZoom";
			this.mniViewZoom.Size = new Size(341, 26);
			this.mniViewZoom.Text = "&Масштаб";

			this.mniViewZoomIn.Image = Properties.Resources.zoom_in;
			this.mniViewZoomIn.Name = "mniViewZoomIn";
			this.mniViewZoomIn.Size = new Size(212, 26);
			this.mniViewZoomIn.Text = "У&величить";
			this.mniViewZoomIn.Click += new EventHandler(this.mniViewZoomIn_Click);

			this.mniViewZoomOut.Image = Properties.Resources.zoom_out;
			this.mniViewZoomOut.Name = "mniViewZoomOut";
			this.mniViewZoomOut.Size = new Size(212, 26);
			this.mniViewZoomOut.Text = "У&меньшить";
			this.mniViewZoomOut.Click += new EventHandler(this.mniViewZoomOut_Click);

			this.mniViewZoomFitToWindow.Image = Properties.Resources.zoom_reset;
			this.mniViewZoomFitToWindow.Name = "mniViewZoomFitToWindow";
			this.mniViewZoomFitToWindow.Size = new Size(212, 26);
			this.mniViewZoomFitToWindow.Text = "По размеру &окна";
			this.mniViewZoomFitToWindow.Click += new EventHandler(this.mniViewZoomFitToWindow_Click);

			// mniFormat
			this.mniFormat.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFormatColumn, this.mniFormatRow, this.mniFormatOrientation, this.mniFormatGraph });
			this.mniFormat.Name = "mniFormat";
			this.mniFormat.Size = new Size(77, 24);
			this.mniFormat.Text = "&Формат";

			this.mniFormatColumn.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFormatColumnFormat, this.mniFormatColumnAutoWidth, this.mniFormatColumnWidthMore,
				this.mniFormatColumnWidthLess, this.mniFormatColumnMoveLeft, this.mniFormatColumnMoveRight,
				this.mniFormatColumnHide, this.mniFormatColumnUnhide });
			this.mniFormatColumn.Name = "mniFormatColumn";
			this.mniFormatColumn.Size = new Size(242, 26);
			this.mniFormatColumn.Text = "Стол&бец";

			this.mniFormatColumnFormat.Image = Properties.Resources.column_format;
			this.mniFormatColumnFormat.Name = "mniFormatColumnFormat";
			this.mniFormatColumnFormat.Size = new Size(241, 26);
			this.mniFormatColumnFormat.Text = "&Формат…";
			this.mniFormatColumnFormat.Click += new EventHandler(this.mniFormatColumnFormat_Click);

			this.mniFormatColumnAutoWidth.Name = "mniFormatColumnAutoWidth";
			this.mniFormatColumnAutoWidth.Size = new Size(241, 26);
			this.mniFormatColumnAutoWidth.Text = "&Автоподбор ширины";
			this.mniFormatColumnAutoWidth.Click += new EventHandler(this.mniFormatColumnAutoWidth_Click);

			this.mniFormatColumnWidthMore.Image = Properties.Resources.width_more;
			this.mniFormatColumnWidthMore.Name = "mniFormatColumnWidthMore";
			this.mniFormatColumnWidthMore.Size = new Size(241, 26);
			this.mniFormatColumnWidthMore.Text = "Ширина &больше";
			this.mniFormatColumnWidthMore.Click += new EventHandler(this.mniFormatColumnWidthMore_Click);

			this.mniFormatColumnWidthLess.Image = Properties.Resources.width_less;
			this.mniFormatColumnWidthLess.Name = "mniFormatColumnWidthLess";
			this.mniFormatColumnWidthLess.Size = new Size(241, 26);
			this.mniFormatColumnWidthLess.Text = "Ширина &меньше";
			this.mniFormatColumnWidthLess.Click += new EventHandler(this.mniFormatColumnWidthLess_Click);

			this.mniFormatColumnMoveLeft.Image = Properties.Resources.move_left;
			this.mniFormatColumnMoveLeft.Name = "mniFormatColumnMoveLeft";
			this.mniFormatColumnMoveLeft.Size = new Size(241, 26);
			this.mniFormatColumnMoveLeft.Text = "Переместить в&лево";
			this.mniFormatColumnMoveLeft.Click += new EventHandler(this.mniFormatColumnMoveLeft_Click);

			this.mniFormatColumnMoveRight.Image = Properties.Resources.move_right;
			this.mniFormatColumnMoveRight.Name = "mniFormatColumnMoveRight";
			this.mniFormatColumnMoveRight.Size = new Size(241, 26);
			this.mniFormatColumnMoveRight.Text = "Переместить в&право";
			this.mniFormatColumnMoveRight.Click += new EventHandler(this.mniFormatColumnMoveRight_Click);

			this.mniFormatColumnHide.Name = "mniFormatColumnHide";
			this.mniFormatColumnHide.Size = new Size(241, 26);
			this.mniFormatColumnHide.Text = "&Скрыть";
			this.mniFormatColumnHide.Click += new EventHandler(this.mniFormatColumnHide_Click);

			this.mniFormatColumnUnhide.Name = "mniFormatColumnUnhide";
			this.mniFormatColumnUnhide.Size = new Size(241, 26);
			this.mniFormatColumnUnhide.Text = "П&оказать…";
			this.mniFormatColumnUnhide.Click += new EventHandler(this.mniFormatColumnUnhide_Click);

			this.mniFormatRow.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFormatRowAutoHeight, this.mniFormatRowHeightMore, this.mniFormatRowHeightLess });
			this.mniFormatRow.Name = "mniFormatRow";
			this.mniFormatRow.Size = new Size(242, 26);
			this.mniFormatRow.Text = "Ст&рока";

			this.mniFormatRowAutoHeight.Name = "mniFormatRowAutoHeight";
			this.mniFormatRowAutoHeight.Size = new Size(234, 26);
			this.mniFormatRowAutoHeight.Text = "&Автоподбор высоты";
			this.mniFormatRowAutoHeight.Click += new EventHandler(this.mniFormatRowAutoHeight_Click);

			this.mniFormatRowHeightMore.Image = Properties.Resources.height_more;
			this.mniFormatRowHeightMore.Name = "mniFormatRowHeightMore";
			this.mniFormatRowHeightMore.Size = new Size(234, 26);
			this.mniFormatRowHeightMore.Text = "Высота &больше";
			this.mniFormatRowHeightMore.Click += new EventHandler(this.mniFormatRowHeightMore_Click);

			this.mniFormatRowHeightLess.Image = Properties.Resources.height_less;
			this.mniFormatRowHeightLess.Name = "mniFormatRowHeightLess";
			this.mniFormatRowHeightLess.Size = new Size(234, 26);
			this.mniFormatRowHeightLess.Text = "Высота &меньше";
			this.mniFormatRowHeightLess.Click += new EventHandler(this.mniFormatRowHeightLess_Click);

			this.mniFormatOrientation.Name = "mniFormatOrientation";
			this.mniFormatOrientation.Size = new Size(242, 26);
			this.mniFormatOrientation.Text = "&Ориентация таблицы";
			this.mniFormatOrientation.Click += new EventHandler(this.mniFormatOrientation_Click);

			this.mniFormatGraph.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniFormatGraphXY, this.mniFormatGraphHistgr, this.mniFormatGraphObjective,
				this.mniFormatGraphMatrix, this.mniFormatGraphPicture, this.menuItem4,
				this.mniFormatGraphProperties });
			this.mniFormatGraph.Name = "mniFormatGraph";
			this.mniFormatGraph.Size = new Size(242, 26);
			this.mniFormatGraph.Text = "&Диаграмма";

			this.mniFormatGraphXY.Image = Properties.Resources.graph_plot;
			this.mniFormatGraphXY.Name = "mniFormatGraphXY";
			this.mniFormatGraphXY.Size = new Size(190, 26);
			this.mniFormatGraphXY.Text = "&График";
			this.mniFormatGraphXY.Click += new EventHandler(this.mniFormatGraphXY_Click);

			this.mniFormatGraphHistgr.Image = Properties.Resources.graph_histogram;
			this.mniFormatGraphHistgr.Name = "mniFormatGraphHistgr";
			this.mniFormatGraphHistgr.Size = new Size(190, 26);
			this.mniFormatGraphHistgr.Text = "Гис&тограмма";
			this.mniFormatGraphHistgr.Click += new EventHandler(this.mniFormatGraphHistgr_Click);

			this.mniFormatGraphObjective.Image = Properties.Resources.graph_criteria;
			this.mniFormatGraphObjective.Name = "mniFormatGraphObjective";
			this.mniFormatGraphObjective.Size = new Size(190, 26);
			this.mniFormatGraphObjective.Text = "Критерии";
			this.mniFormatGraphObjective.Click += new EventHandler(this.mniFormatGraphObjective_Click);

			this.mniFormatGraphMatrix.Image = Properties.Resources.graph_matrix;
			this.mniFormatGraphMatrix.Name = "mniFormatGraphMatrix";
			this.mniFormatGraphMatrix.Size = new Size(190, 26);
			this.mniFormatGraphMatrix.Text = "&Матрица";
			this.mniFormatGraphMatrix.Click += new EventHandler(this.mniFormatGraphMatrix_Click);

			this.mniFormatGraphPicture.Image = Properties.Resources.graph_picture;
			this.mniFormatGraphPicture.Name = "mniFormatGraphPicture";
			this.mniFormatGraphPicture.Size = new Size(190, 26);
			this.mniFormatGraphPicture.Text = "Изображение";
			this.mniFormatGraphPicture.Click += new EventHandler(this.mniFormatGraphPicture_Click);

			this.menuItem4.Name = "menuItem4";
			this.menuItem4.Size = new Size(187, 6);

			this.mniFormatGraphProperties.Image = Properties.Resources.settings;
			this.mniFormatGraphProperties.Name = "mniFormatGraphProperties";
			this.mniFormatGraphProperties.Size = new Size(190, 26);
			this.mniFormatGraphProperties.Text = "&Свойства…";
			this.mniFormatGraphProperties.Click += new EventHandler(this.mniFormatGraphProperties_Click);

			// mniData
			this.mniData.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniDataSortAsc, this.mniDataSortDesc, this.mniDataFilter });
			this.mniData.Name = "mniData";
			this.mniData.Size = new Size(78, 24);
			this.mniData.Text = "&Данные";

			this.mniDataSortAsc.Image = Properties.Resources.sort_asc;
			this.mniDataSortAsc.Name = "mniDataSortAsc";
			this.mniDataSortAsc.Size = new Size(300, 26);
			this.mniDataSortAsc.Text = "Сортировать по &возрастанию";
			this.mniDataSortAsc.Click += new EventHandler(this.mniDataSortAsc_Click);

			this.mniDataSortDesc.Image = Properties.Resources.sort_desc;
			this.mniDataSortDesc.Name = "mniDataSortDesc";
			this.mniDataSortDesc.Size = new Size(300, 26);
			this.mniDataSortDesc.Text = "Сортировать по &убыванию";
			this.mniDataSortDesc.Click += new EventHandler(this.mniDataSortDesc_Click);

			this.mniDataFilter.Image = Properties.Resources.filter;
			this.mniDataFilter.Name = "mniDataFilter";
			this.mniDataFilter.Size = new Size(300, 26);
			this.mniDataFilter.Text = "&Фильтр…";
			this.mniDataFilter.Click += new EventHandler(this.mniDataFilter_Click);

			// mniProj
			this.mniProj.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniProjSettingsPassword, this.menuItem10, this.mniProjProps, this.mniProjSetting,
				this.mniProjOptimizationTasks, this.mniProjAutoSave, this.mniProjResultViewers,
				this.mniProjCalcPostProcess, this.mniFVViewer, this.mniProjTemplates,
				this.mniProjApproximize });
			this.mniProj.Name = "mniProj";
			this.mniProj.Size = new Size(73, 24);
			this.mniProj.Text = "&Проект";

			this.mniProjSettingsPassword.Name = "mniProjSettingsPassword";
			this.mniProjSettingsPassword.Size = new Size(353, 26);
			this.mniProjSettingsPassword.Text = "Защищать паролем";
			this.mniProjSettingsPassword.Click += new EventHandler(this.mniProjSettingsPassword_Click);

			this.menuItem10.Name = "menuItem10";
			this.menuItem10.Size = new Size(350, 6);

			this.mniProjProps.Image = Properties.Resources.settings;
			this.mniProjProps.Name = "mniProjProps";
			this.mniProjProps.Size = new Size(353, 26);
			this.mniProjProps.Text = "&Свойства проекта...";
			this.mniProjProps.Click += new EventHandler(this.mniProjProps_Click);

			this.mniProjSetting.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniProjSettingAddModel, this.mniProjSettingAddInputDataFile,
				this.mniProjSettingAddOutputDataFile, this.mniProjSettingAddTransferDataFile,
				this.mniProjSettingAddInputParameter, this.mniProjSettingTransferParameter,
				this.mniProjSettingAddResponses, this.mniProjSettingAddText,
				this.mniProjSettingAddReferensPoint, this.mniProjSettingMoveUp,
				this.mniProjSettingMoveDown, this.mniProjSettingSafeFiles });
			this.mniProjSetting.Name = "mniProjSetting";
			this.mniProjSetting.Size = new Size(353, 26);
			this.mniProjSetting.Text = "Настройка &проекта";

			this.mniProjSettingAddModel.Image = Properties.Resources.model_standard;
			this.mniProjSettingAddModel.Name = "mniProjSettingAddModel";
			this.mniProjSettingAddModel.Size = new Size(319, 26);
			this.mniProjSettingAddModel.Text = "Добавить &модель...";
			this.mniProjSettingAddModel.Click += new EventHandler(this.mniProjSettingAddModel_Click);

			this.mniProjSettingAddInputDataFile.Image = Properties.Resources.file_in;
			this.mniProjSettingAddInputDataFile.Name = "mniProjSettingAddInputDataFile";
			this.mniProjSettingAddInputDataFile.Size = new Size(319, 26);
			this.mniProjSettingAddInputDataFile.Text = "Добавить файл &ввода данных...";
			this.mniProjSettingAddInputDataFile.Click += new EventHandler(this.mniProjSettingAddInputDataFile_Click);

			this.mniProjSettingAddOutputDataFile.Image = Properties.Resources.file_out;
			this.mniProjSettingAddOutputDataFile.Name = "mniProjSettingAddOutputDataFile";
			this.mniProjSettingAddOutputDataFile.Size = new Size(319, 26);
			this.mniProjSettingAddOutputDataFile.Text = "Добавить файл в&ывода данных...";
			this.mniProjSettingAddOutputDataFile.Click += new EventHandler(this.mniProjSettingAddOutputDataFile_Click);

			this.mniProjSettingAddTransferDataFile.Image = Properties.Resources.file_transfer;
			this.mniProjSettingAddTransferDataFile.Name = "mniProjSettingAddTransferDataFile";
			this.mniProjSettingAddTransferDataFile.Size = new Size(319, 26);
			this.mniProjSettingAddTransferDataFile.Text = "Добавить &трансфер файл...";
			this.mniProjSettingAddTransferDataFile.Click += new EventHandler(this.mniProjSettingAddTransferDataFile_Click);

			this.mniProjSettingAddInputParameter.Image = Properties.Resources.param_in;
			this.mniProjSettingAddInputParameter.Name = "mniProjSettingAddInputParameter";
			this.mniProjSettingAddInputParameter.Size = new Size(319, 26);
			this.mniProjSettingAddInputParameter.Text = "Добавить в&ходной параметр...";
			this.mniProjSettingAddInputParameter.Click += new EventHandler(this.mniProjSettingAddInputParameter_Click);

			this.mniProjSettingTransferParameter.Image = Properties.Resources.param_transfer;
			this.mniProjSettingTransferParameter.Name = "mniProjSettingTransferParameter";
			this.mniProjSettingTransferParameter.Size = new Size(319, 26);
			this.mniProjSettingTransferParameter.Text = "Добавить т&рансфер параметр...";
			this.mniProjSettingTransferParameter.Click += new EventHandler(this.mniProjSettingTransferParameter_Click);

			this.mniProjSettingAddResponses.Image = Properties.Resources.param_out;
			this.mniProjSettingAddResponses.Name = "mniProjSettingAddResponses";
			this.mniProjSettingAddResponses.Size = new Size(319, 26);
			this.mniProjSettingAddResponses.Text = "Добавить &отклик...";
			this.mniProjSettingAddResponses.Click += new EventHandler(this.mniProjSettingAddResponses_Click);

			this.mniProjSettingAddText.Image = Properties.Resources.param_text;
			this.mniProjSettingAddText.Name = "mniProjSettingAddText";
			this.mniProjSettingAddText.Size = new Size(319, 26);
			this.mniProjSettingAddText.Text = "Добавить текстовый &параметр...";
			this.mniProjSettingAddText.Click += new EventHandler(this.mniProjSettingAddText_Click);

			this.mniProjSettingAddReferensPoint.Image = Properties.Resources.refpoint;
			this.mniProjSettingAddReferensPoint.Name = "mniProjSettingAddReferensPoint";
			this.mniProjSettingAddReferensPoint.Size = new Size(319, 26);
			this.mniProjSettingAddReferensPoint.Text = "Добавить &ссылочную строку...";
			this.mniProjSettingAddReferensPoint.Click += new EventHandler(this.mniProjSettingAddReferensPoint_Click);

			this.mniProjSettingMoveUp.Image = Properties.Resources.move_up;
			this.mniProjSettingMoveUp.Name = "mniProjSettingMoveUp";
			this.mniProjSettingMoveUp.Size = new Size(319, 26);
			this.mniProjSettingMoveUp.Text = "Переместить ввер&х";
			this.mniProjSettingMoveUp.Visible = false;
			this.mniProjSettingMoveUp.Click += new EventHandler(this.mniProjSettingMoveUp_Click);

			this.mniProjSettingMoveDown.Image = Properties.Resources.move_down;
			this.mniProjSettingMoveDown.Name = "mniProjSettingMoveDown";
			this.mniProjSettingMoveDown.Size = new Size(319, 26);
			this.mniProjSettingMoveDown.Text = "Переместить вни&з";
			this.mniProjSettingMoveDown.Visible = false;
			this.mniProjSettingMoveDown.Click += new EventHandler(this.mniProjSettingMoveDown_Click);

			this.mniProjSettingSafeFiles.Name = "mniProjSettingSafeFiles";
			this.mniProjSettingSafeFiles.Size = new Size(319, 26);
			this.mniProjSettingSafeFiles.Text = "Сохраненные файлы модели...";
			this.mniProjSettingSafeFiles.Click += new EventHandler(this.mniProjSettingSafeFiles_Click);

			this.mniProjOptimizationTasks.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniTaskSelect, this.mniTaskAddTask, this.mniTaskModifiTask, this.mniTaskProperties });
			this.mniProjOptimizationTasks.Name = "mniProjOptimizationTasks";
			this.mniProjOptimizationTasks.Size = new Size(353, 26);
			this.mniProjOptimizationTasks.Text = "&Задачи оптимизации";

			this.mniTaskSelect.Name = "mniTaskSelect";
			this.mniTaskSelect.ShortcutKeys = Keys.Control | Keys.F9;
			this.mniTaskSelect.Size = new Size(275, 26);
			this.mniTaskSelect.Text = "&Выбор задачи...";
			this.mniTaskSelect.Click += new EventHandler(this.mniTaskSelect_Click);

			this.mniTaskAddTask.Name = "mniTaskAddTask";
			this.mniTaskAddTask.Size = new Size(275, 26);
			this.mniTaskAddTask.Text = "&Добавить задачу...";
			this.mniTaskAddTask.Click += new EventHandler(this.mniTaskAddTask_Click);

			this.mniTaskModifiTask.Image = Properties.Resources.edit;
			this.mniTaskModifiTask.Name = "mniTaskModifiTask";
			this.mniTaskModifiTask.Size = new Size(275, 26);
			this.mniTaskModifiTask.Text = "&Модифицировать задачу...";
			this.mniTaskModifiTask.Click += new EventHandler(this.mniTaskModifiTask_Click);

			this.mniTaskProperties.Image = Properties.Resources.settings;
			this.mniTaskProperties.Name = "mniTaskProperties";
			this.mniTaskProperties.Size = new Size(275, 26);
			this.mniTaskProperties.Text = "&Свойства задачи...";
			this.mniTaskProperties.Click += new EventHandler(this.mniTaskProperties_Click);

			this.mniProjAutoSave.Name = "mniProjAutoSave";
			this.mniProjAutoSave.Size = new Size(353, 26);
			this.mniProjAutoSave.Text = "&Автосохранение...";
			this.mniProjAutoSave.Click += new EventHandler(this.mniProjAutoSave_Click);

			this.mniProjResultViewers.Name = "mniProjResultViewers";
			this.mniProjResultViewers.Size = new Size(353, 26);
			this.mniProjResultViewers.Text = "Внешняя визуализация результатов...";
			this.mniProjResultViewers.Click += new EventHandler(this.mniProjResultViewers_Click);

			this.mniProjCalcPostProcess.Name = "mniProjCalcPostProcess";
			this.mniProjCalcPostProcess.Size = new Size(353, 26);
			this.mniProjCalcPostProcess.Text = "Внешняя обработка результатов...";
			this.mniProjCalcPostProcess.Click += new EventHandler(this.mniProjCalcPostProcess_Click);

			this.mniFVViewer.Name = "mniFVViewer";
			this.mniFVViewer.Size = new Size(353, 26);
			this.mniFVViewer.Text = "Визуализатор Flow Vision...";
			this.mniFVViewer.Click += new EventHandler(this.mniFVViewer_Click);

			this.mniProjTemplates.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniProjTemplateSelect, this.mniProjTemplateImport, this.mniProjTemplateExport,
				this.mniProjTemplateProperties });
			this.mniProjTemplates.Name = "mniProjTemplates";
			this.mniProjTemplates.Size = new Size(353, 26);
			this.mniProjTemplates.Text = "Шаблоны";

			this.mniProjTemplateSelect.Name = "mniProjTemplateSelect";
			this.mniProjTemplateSelect.Size = new Size(325, 26);
			this.mniProjTemplateSelect.Text = "Выбрать набор шаблонов...";
			this.mniProjTemplateSelect.Visible = false;
			this.mniProjTemplateSelect.Click += new EventHandler(this.mniProjTemplateSelect_Click);

			this.mniProjTemplateImport.Image = Properties.Resources.save;
			this.mniProjTemplateImport.Name = "mniProjTemplateImport";
			this.mniProjTemplateImport.Size = new Size(325, 26);
			this.mniProjTemplateImport.Text = "Сохранить набор шаблонов как...";
			this.mniProjTemplateImport.Click += new EventHandler(this.mniProjTemplateImport_Click);

			this.mniProjTemplateExport.Image = Properties.Resources.load;
			this.mniProjTemplateExport.Name = "mniProjTemplateExport";
			this.mniProjTemplateExport.Size = new Size(325, 26);
			this.mniProjTemplateExport.Text = "Открыть набор шаблонов...";
			this.mniProjTemplateExport.Click += new EventHandler(this.mniProjTemplateExport_Click);

			this.mniProjTemplateProperties.Image = Properties.Resources.settings;
			this.mniProjTemplateProperties.Name = "mniProjTemplateProperties";
			this.mniProjTemplateProperties.Size = new Size(325, 26);
			this.mniProjTemplateProperties.Text = "Свойства набора шаблонов...";
			this.mniProjTemplateProperties.Visible = false;
			this.mniProjTemplateProperties.Click += new EventHandler(this.mniProjTemplateProperties_Click);

			this.mniProjApproximize.Name = "mniProjApproximize";
			this.mniProjApproximize.Size = new Size(353, 26);
			this.mniProjApproximize.Text = "Аппроксимировать...";
			this.mniProjApproximize.Click += new EventHandler(this.mniProjApproximize_Click);

			// mniCalculate
			this.mniCalculate.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniParametricStudioRun, this.mniTaskRun, this.mniCalculateBreak,
				this.mniCalculateMakeAsAbnormal, this.mniCalculateTerminate, this.mniCalculateTryRestart,
				this.mniCalculateCrashInform, this.mniCalculateSaveFileModeIsActive, this.mniUseOldPoints });
			this.mniCalculate.Name = "mniCalculate";
			this.mniCalculate.Size = new Size(68, 24);
			this.mniCalculate.Text = "&Расчет";

			this.mniParametricStudioRun.Image = Properties.Resources.run_parametric;
			this.mniParametricStudioRun.Name = "mniParametricStudioRun";
			this.mniParametricStudioRun.Size = new Size(431, 26);
			this.mniParametricStudioRun.Text = "Запуск &параметрических исследований";
			this.mniParametricStudioRun.Click += new EventHandler(this.mniParametricStudioRun_Click);

			this.mniTaskRun.Image = Properties.Resources.run_optimization;
			this.mniTaskRun.Name = "mniTaskRun";
			this.mniTaskRun.Size = new Size(431, 26);
			this.mniTaskRun.Text = "Запуск &оптимизации";
			this.mniTaskRun.Click += new EventHandler(this.mniTaskRun_Click);

			this.mniCalculateBreak.Image = Properties.Resources.stop;
			this.mniCalculateBreak.Name = "mniCalculateBreak";
			this.mniCalculateBreak.Size = new Size(431, 26);
			this.mniCalculateBreak.Text = "Прервать про&цесс";
			this.mniCalculateBreak.Click += new EventHandler(this.mniTaskBreak_Click);

			this.mniCalculateMakeAsAbnormal.Name = "mniCalculateMakeAsAbnormal";
			this.mniCalculateMakeAsAbnormal.Size = new Size(431, 26);
			this.mniCalculateMakeAsAbnormal.Text = "Пометить точку как «&невычисляемая»";
			this.mniCalculateMakeAsAbnormal.Click += new EventHandler(this.mniCalculateMakeAsAbnormal_Click);

			this.mniCalculateTerminate.Name = "mniCalculateTerminate";
			this.mniCalculateTerminate.Size = new Size(431, 26);
			this.mniCalculateTerminate.Text = "П&рервать работу моделей";
			this.mniCalculateTerminate.Click += new EventHandler(this.mniCalculateTerminate_Click);

			this.mniCalculateTryRestart.Name = "mniCalculateTryRestart";
			this.mniCalculateTryRestart.Size = new Size(431, 26);
			this.mniCalculateTryRestart.Text = "Пере&запустить модели";
			this.mniCalculateTryRestart.Click += new EventHandler(this.mniCalculateTryRestart_Click);

			this.mniCalculateCrashInform.Name = "mniCalculateCrashInform";
			this.mniCalculateCrashInform.Size = new Size(431, 26);
			this.mniCalculateCrashInform.Text = "&Диагностика ошибок...";
			this.mniCalculateCrashInform.Click += new EventHandler(this.mniCalculateCrashInform_Click);

			this.mniCalculateSaveFileModeIsActive.Checked = true;
			this.mniCalculateSaveFileModeIsActive.CheckState = CheckState.Checked;
			this.mniCalculateSaveFileModeIsActive.Name = "mniCalculateSaveFileModeIsActive";
			this.mniCalculateSaveFileModeIsActive.Size = new Size(431, 26);
			this.mniCalculateSaveFileModeIsActive.Text = "Сохранять выбранные файлы моделей";
			this.mniCalculateSaveFileModeIsActive.Click += new EventHandler(this.mniCalculateSaveFileModeIsActive_Click);

			this.mniUseOldPoints.Checked = true;
			this.mniUseOldPoints.CheckState = CheckState.Checked;
			this.mniUseOldPoints.Name = "mniUseOldPoints";
			this.mniUseOldPoints.Size = new Size(431, 26);
			this.mniUseOldPoints.Text = "Использовать результаты предыдущих расчетов";
			this.mniUseOldPoints.Click += new EventHandler(this.mniUseOldPoints_Click);

			// mniHelp
			this.mniHelp.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniHelpContent, this.mniHelpIndex, this.mniHelpRegistration,
				this.mniHelpCorporativeLicenseManager, this.mniHelpUpdateCheck, this.menuItem5,
				this.mniHelpAboutSoldeLin });
			this.mniHelp.Name = "mniHelp";
			this.mniHelp.Size = new Size(81, 24);
			this.mniHelp.Text = "&Справка";

			this.mniHelpContent.Image = Properties.Resources.help;
			this.mniHelpContent.Name = "mniHelpContent";
			this.mniHelpContent.Size = new Size(297, 26);
			this.mniHelpContent.Text = "&Содержание";
			this.mniHelpContent.Click += new EventHandler(this.mniHelpContent_Click);

			this.mniHelpIndex.Name = "mniHelpIndex";
			this.mniHelpIndex.Size = new Size(297, 26);
			this.mniHelpIndex.Text = "Предметный &указатель";
			this.mniHelpIndex.Click += new EventHandler(this.mniHelpIndex_Click);

			this.mniHelpRegistration.Name = "mniHelpRegistration";
			this.mniHelpRegistration.Size = new Size(297, 26);
			this.mniHelpRegistration.Text = "&Регистрация";
			this.mniHelpRegistration.Click += new EventHandler(this.mniHelpRegistration_Click);

			this.mniHelpCorporativeLicenseManager.Enabled = false;
			this.mniHelpCorporativeLicenseManager.Name = "mniHelpCorporativeLicenseManager";
			this.mniHelpCorporativeLicenseManager.Size = new Size(297, 26);
			this.mniHelpCorporativeLicenseManager.Text = "&Менеджер сетевых лицензий";
			this.mniHelpCorporativeLicenseManager.Visible = false;
			this.mniHelpCorporativeLicenseManager.Click += new EventHandler(this.mniHelpCorporativeLicenseManager_Click);

			this.mniHelpUpdateCheck.Name = "mniHelpUpdateCheck";
			this.mniHelpUpdateCheck.Size = new Size(297, 26);
			this.mniHelpUpdateCheck.Text = "Проверить &обновления...";
			this.mniHelpUpdateCheck.Visible = false;
			this.mniHelpUpdateCheck.Click += new EventHandler(this.mniHelpUpdateCheck_Click);

			this.menuItem5.Name = "menuItem5";
			this.menuItem5.Size = new Size(294, 6);

			this.mniHelpAboutSoldeLin.Name = "mniHelpAboutSoldeLin";
			this.mniHelpAboutSoldeLin.Size = new Size(297, 26);
			this.mniHelpAboutSoldeLin.Text = "О &программе";
			this.mniHelpAboutSoldeLin.Click += new EventHandler(this.mniHelpAboutSoldeLin_Click);

			// mniDebug
			this.mniDebug.DropDownItems.AddRange(new ToolStripItem[] { this.mniDebugMode });
			this.mniDebug.Name = "mniDebug";
			this.mniDebug.Size = new Size(79, 24);
			this.mniDebug.Text = "Отладка";
			this.mniDebug.Visible = false;

			this.mniDebugMode.DropDownItems.AddRange(new ToolStripItem[] {
				this.mniDebugModeSoldeLin, this.mniDebugModeParallel, this.mniDebugModeFull });
			this.mniDebugMode.Name = "mniDebugMode";
			this.mniDebugMode.Size = new Size(150, 26);
			this.mniDebugMode.Text = "Режимы";

			this.mniDebugModeSoldeLin.Checked = true;
			this.mniDebugModeSoldeLin.CheckState = CheckState.Checked;
			this.mniDebugModeSoldeLin.Name = "mniDebugModeSoldeLin";
			this.mniDebugModeSoldeLin.Size = new Size(179, 26);
			this.mniDebugModeSoldeLin.Text = "Lornetro Nm";
			this.mniDebugModeSoldeLin.Click += new EventHandler(this.mniDebugModeSoldeLin_Click);

			this.mniDebugModeParallel.Checked = true;
			this.mniDebugModeParallel.CheckState = CheckState.Checked;
			this.mniDebugModeParallel.Name = "mniDebugModeParallel";
			this.mniDebugModeParallel.Size = new Size(179, 26);
			this.mniDebugModeParallel.Text = "Параллель";
			this.mniDebugModeParallel.Click += new EventHandler(this.mniDebugModeParallel_Click);

			this.mniDebugModeFull.Checked = true;
			this.mniDebugModeFull.CheckState = CheckState.Checked;
			this.mniDebugModeFull.Name = "mniDebugModeFull";
			this.mniDebugModeFull.Size = new Size(179, 26);
			this.mniDebugModeFull.Text = "Все режимы";
			this.mniDebugModeFull.Click += new EventHandler(this.mniDebugModeFull_Click);

			// helpProvider
			this.helpProvider.HelpNamespace = "Lornetro.chm";

			// remoteControlTimer
			this.remoteControlTimer.Interval = 250;
			this.remoteControlTimer.Tick += new EventHandler(this.remoteControlTimer_Tick);

			// pnlMainMenu
			this.pnlMainMenu.Controls.Add(this.mnuFormMain);
			this.pnlMainMenu.Dock = DockStyle.Top;
			this.pnlMainMenu.Location = new Point(0, 0);
			this.pnlMainMenu.Name = "pnlMainMenu";
			this.pnlMainMenu.Size = new Size(1184, 35);
			this.pnlMainMenu.TabIndex = 43;

			// frmMain
			this.AutoScaleBaseSize = new Size(6, 15);
			this.ClientSize = new Size(1184, 720);
			this.Controls.Add(this.nmMainCtl1);
			this.Controls.Add(this.pnlMainMenu);
			this.helpProvider.SetHelpKeyword(this, "");
			this.helpProvider.SetHelpString(this, "");
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.KeyPreview = true;
			this.MainMenuStrip = this.mnuFormMain;
			this.MinimumSize = new Size(482, 631);
			this.Name = "frmMain";
			this.helpProvider.SetShowHelp(this, false);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "LORNETRO";
			this.WindowState = FormWindowState.Maximized;
			this.Closing += new CancelEventHandler(this.frmMain_Closing);
			this.Load += new EventHandler(this.frmMain_Load);
			this.Shown += new EventHandler(this.frmMain_Shown);
			this.EnabledChanged += new EventHandler(this.frmMain_EnabledChanged);
			this.mnuFormMain.ResumeLayout(false);
			this.mnuFormMain.PerformLayout();
			this.pnlMainMenu.ResumeLayout(false);
			this.pnlMainMenu.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
