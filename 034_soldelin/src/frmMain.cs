/*
 * Builds the main window and runs its startup sequence. The command-line constructor parses the
 * arguments and may close at once. If the project path has the external-management task extension,
 * it loads that file and swaps in the project path named there. It then decides whether to show a
 * splash window, makes sure registration data exists, initializes the form and finally executes
 * the parsed command line. Initialization builds the designer components, stores the registration
 * object, hands it to nmMainCtl1 and assigns menu images from that control's image list. Remote
 * control pairs a UDP receiver with a timer, and the timer starts only after the receiver is
 * created.
 */
using norteNo;
using iosoLog;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.AccessControl;
using System.Windows.Forms;

namespace soldelin
{
	public partial class frmMain : nmWinControls.nmForm
	{
		#region menu

		/// <summary>
		/// Central control of the window: InitMenuImageKeys takes every menu image from its
		/// ToolBarImageList24, and frmMainInit passes it the registration object.
		/// </summary>
		private nmMain.nmMainCtl nmMainCtl1;
		private System.Windows.Forms.MenuStrip mnuFormMain;
		private System.Windows.Forms.ToolStripMenuItem mniFile;
		private System.Windows.Forms.ToolStripMenuItem mniFileNew;
		private System.Windows.Forms.ToolStripMenuItem mniFileClose;
		private System.Windows.Forms.ToolStripSeparator mniFileSeparator1;
		private System.Windows.Forms.ToolStripSeparator mniFileSeparator2;
		private System.Windows.Forms.ToolStripMenuItem mniFileExit;
		private System.Windows.Forms.ToolStripSeparator menuItem6;
		private System.Windows.Forms.ToolStripMenuItem mniFileOpen;
		private System.Windows.Forms.ToolStripMenuItem mniFileSave;
		private System.Windows.Forms.ToolStripMenuItem mniFileSaveAs;
		private System.Windows.Forms.ToolStripMenuItem mniFilePrint;
		private System.Windows.Forms.ToolStripMenuItem mniProj;
		private System.Windows.Forms.ToolStripMenuItem mniProjProps;
		private System.Windows.Forms.ToolStripMenuItem mniTaskSelect;
		private System.Windows.Forms.ToolStripMenuItem mniTaskRun;
		private System.Windows.Forms.ToolStripMenuItem mniViewViewsBar;
		private System.Windows.Forms.ToolStripMenuItem mniView;
		private System.Windows.Forms.ToolStripMenuItem mniFormat;
		private System.Windows.Forms.ToolStripMenuItem mniHelp;
		private System.Windows.Forms.ToolStripMenuItem mniParametricStudioRun;
		private System.Windows.Forms.ToolStripMenuItem mniRefresh;
		private System.Windows.Forms.ToolStripMenuItem mniViewAutoRefresh;
		private System.Windows.Forms.ToolStripMenuItem mniFileExport;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportTable;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportGraph;
		private System.Windows.Forms.ToolStripSeparator mniFileSeparator4;
		private System.Windows.Forms.ToolStripMenuItem mniEdit;
		private System.Windows.Forms.ToolStripMenuItem mniEditCut;
		private System.Windows.Forms.ToolStripMenuItem mniEditCopy;
		private System.Windows.Forms.ToolStripMenuItem mniEditPaste;
		private System.Windows.Forms.ToolStripMenuItem mniEditDelete;
		private System.Windows.Forms.ToolStripMenuItem mniEditSelectAll;
		private System.Windows.Forms.ToolStripMenuItem mniEditFind;
		private System.Windows.Forms.ToolStripMenuItem mniEditObjectProperties;
		private System.Windows.Forms.ToolStripMenuItem mniViewProjectSettings;
		private System.Windows.Forms.ToolStripMenuItem mniViewParametricStudios;
		private System.Windows.Forms.ToolStripMenuItem mniViewTaskSettings;
		private System.Windows.Forms.ToolStripMenuItem mniViewStatus;
		private System.Windows.Forms.ToolStripMenuItem mniViewResults;
		private System.Windows.Forms.ToolStripMenuItem mniViewProtocol;
		private System.Windows.Forms.ToolStripMenuItem mniViewZoom;
		private System.Windows.Forms.ToolStripMenuItem mniViewZoomIn;
		private System.Windows.Forms.ToolStripMenuItem mniViewZoomOut;
		private System.Windows.Forms.ToolStripMenuItem mniViewZoomFitToWindow;
		private System.Windows.Forms.ToolStripSeparator menuItem14;
		private System.Windows.Forms.ToolStripSeparator menuItem15;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumn;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnFormat;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnAutoWidth;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnWidthMore;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnWidthLess;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnMoveLeft;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnMoveRight;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnHide;
		private System.Windows.Forms.ToolStripMenuItem mniFormatColumnUnhide;
		private System.Windows.Forms.ToolStripMenuItem mniFormatRow;
		private System.Windows.Forms.ToolStripMenuItem mniFormatRowAutoHeight;
		private System.Windows.Forms.ToolStripMenuItem mniFormatRowHeightMore;
		private System.Windows.Forms.ToolStripMenuItem mniFormatRowHeightLess;
		private System.Windows.Forms.ToolStripMenuItem mniFormatOrientation;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraph;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraphXY;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraphHistgr;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraphMatrix;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraphProperties;
		private System.Windows.Forms.ToolStripMenuItem mniData;
		private System.Windows.Forms.ToolStripMenuItem mniDataSortAsc;
		private System.Windows.Forms.ToolStripMenuItem mniDataSortDesc;
		private System.Windows.Forms.ToolStripMenuItem mniDataFilter;
		private System.Windows.Forms.ToolStripMenuItem mniProjSetting;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddModel;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddInputDataFile;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddOutputDataFile;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddTransferDataFile;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddInputParameter;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingTransferParameter;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddResponses;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddText;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingAddReferensPoint;
		private System.Windows.Forms.ToolStripMenuItem mniProjOptimizationTasks;
		private System.Windows.Forms.ToolStripMenuItem mniTaskAddTask;
		private System.Windows.Forms.ToolStripMenuItem mniTaskModifiTask;
		private System.Windows.Forms.ToolStripMenuItem mniTaskProperties;
		private System.Windows.Forms.ToolStripMenuItem mniCalculate;
		private System.Windows.Forms.ToolStripMenuItem mniCalculateBreak;
		private System.Windows.Forms.ToolStripMenuItem mniCalculateMakeAsAbnormal;
		private System.Windows.Forms.ToolStripMenuItem mniCalculateTerminate;
		private System.Windows.Forms.ToolStripMenuItem mniCalculateTryRestart;
		private System.Windows.Forms.ToolStripMenuItem mniCalculateCrashInform;
		private System.Windows.Forms.ToolStripMenuItem mniCalculateSaveFileModeIsActive;
		private System.Windows.Forms.ToolStripSeparator menuItem5;
		private System.Windows.Forms.ToolStripMenuItem mniHelpContent;
		private System.Windows.Forms.ToolStripMenuItem mniHelpIndex;
		private System.Windows.Forms.ToolStripMenuItem mniHelpRegistration;
		private System.Windows.Forms.ToolStripMenuItem mniHelpAboutSoldeLin;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolStripSeparator menuItem2;
		private System.Windows.Forms.ToolStripMenuItem mniFileOldPrj4;
		private System.Windows.Forms.ToolStripMenuItem mniFileOldPrj3;
		private System.Windows.Forms.ToolStripMenuItem mniFileOldPrj2;
		private System.Windows.Forms.ToolStripMenuItem mniFileOldPrj1;
		private System.Windows.Forms.ToolStripSeparator mniFileSeparator5;
		private System.Windows.Forms.ToolStripSeparator menuItem3;
		private System.Windows.Forms.ToolStripMenuItem mniEditSelectRow;
		private System.Windows.Forms.ToolStripMenuItem mniProjAutoSave;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingMoveUp;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingMoveDown;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportChart;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportProjectSetting;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportTaskSettings;
		private System.Windows.Forms.ToolStripMenuItem mniHelpUpdateCheck;
		private System.Windows.Forms.ToolStripSeparator mniSeparator;
		private System.Windows.Forms.ToolStripMenuItem mniDebug;
		private System.Windows.Forms.ToolStripMenuItem mniDebugMode;
		private System.Windows.Forms.ToolStripMenuItem mniDebugModeSoldeLin;
		private System.Windows.Forms.ToolStripMenuItem mniDebugModeParallel;
		private System.Windows.Forms.ToolStripMenuItem mniDebugModeFull;
		private System.Windows.Forms.ToolStripMenuItem mniFileConvert;
		private System.Windows.Forms.ToolStripMenuItem mniFileImport;
		private System.Windows.Forms.ToolStripMenuItem mniOpenSamples;
		private System.Windows.Forms.ToolStripMenuItem mniProjResultViewers;
		private System.Windows.Forms.ToolStripMenuItem mniProjCalcPostProcess;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraphObjective;
		private System.Windows.Forms.ToolStripSeparator menuItem4;
		private System.Windows.Forms.ToolStripMenuItem mniHelpCorporativeLicenseManager;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportParametric;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportInitialPoint;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportInitialPointProtocol;
		private System.Windows.Forms.ToolStripMenuItem mniFileImportBase;
		private System.Windows.Forms.ToolStripMenuItem mniImportFromSDSConcept;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingsPassword;
		private System.Windows.Forms.ToolStripSeparator menuItem10;
		private System.Windows.Forms.ToolStripMenuItem mniConfig;
		private System.Windows.Forms.ToolStripMenuItem nmiViewDisabledToolbarButtonsVisible;
		private System.Windows.Forms.ToolStripMenuItem mniFVViewer;
		private System.Windows.Forms.ToolStripMenuItem mniProjTemplates;
		private System.Windows.Forms.ToolStripMenuItem mniProjTemplateSelect;
		private System.Windows.Forms.ToolStripMenuItem mniProjTemplateImport;
		private System.Windows.Forms.ToolStripMenuItem mniProjTemplateExport;
		private System.Windows.Forms.ToolStripMenuItem mniProjTemplateProperties;
		private System.Windows.Forms.ToolStripMenuItem mniProjSnapshot;
		/// <summary>
		/// Started by startRemoteControl, and only after the UDP receiver on the requested port was
		/// created successfully.
		/// </summary>
		private System.Windows.Forms.Timer remoteControlTimer;
		private System.Windows.Forms.ToolStripMenuItem mniConnectionEditor;
		private System.Windows.Forms.ToolStripMenuItem mniProjSettingSafeFiles;
		private System.Windows.Forms.ToolStripMenuItem mniUseOldPoints;
		private System.Windows.Forms.ToolStripMenuItem mniProjApproximize;
		private System.Windows.Forms.ToolStripMenuItem mniFormatGraphPicture;
		private System.Windows.Forms.ToolStripSeparator menuItem1;
		private System.Windows.Forms.ToolStripMenuItem mniFileExportExternalManagment;
        private System.Windows.Forms.ToolStripMenuItem mniFileDelete;
        private ToolStripMenuItem mniFileSaveAsTemplate;
        private ToolStripMenuItem mniFileRestore;
        private ToolStripMenuItem mniFileSaveAsContainer;
        private Panel pnlMainMenu;
		private ToolStripMenuItem mniFileSaveReport;
		#endregion


		#region member variables

		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Для запрета создания нескольких экземпляров программы
		/// </summary>
		private static System.Threading.Mutex mutex;
		/// <summary>
		/// Окно ожидания
		/// </summary>
		private static frmAboutDlg m_waitDlg = null;
		/// <summary>
        /// Current registration information
        /// </summary>
        protected nmRegInfo RegInfo = null;
		/// <summary>
		/// Указатель на файл проекта, передаваемый в обр.строке
		/// </summary>
		private string m_sCommandLineProjectPath;

		/// <summary>
		/// Read right after ParseCommandLine; when true, the command-line constructor closes the
		/// form and returns before frmMainInit, so InitializeComponent never runs for that
		/// instance.
		/// </summary>
		private bool _onlyAct;

		private bool _bIsARfrshSet;

		/// <summary>
		/// Starts as a default instance so the field is never null before parsing; the constructor
		/// then replaces it with ParseCommandLine's result, and external-management mode may
		/// overwrite its ProjectPath.
		/// </summary>
		private frmMain.FrmMainCommandLineArgs _commandLineArgs = new frmMain.FrmMainCommandLineArgs();

		/// <summary>
		/// Holds a default receiver until startRemoteControl replaces it with a new instance bound
		/// to a port.
		/// </summary>
		private nmUDPReciver _remoteControlReciver = new nmUDPReciver();

		private string m_sCommandLineFVStartFilePath = "";

		private System.Drawing.Size _oldMinimumSize = new System.Drawing.Size(0, 0);

		#endregion

		#region constructor and destructor

		/// <summary>
		/// Create new window with default registration information.
		/// </summary>
		public frmMain()
		{
			// Passes the same nmRegInfo arguments (this, false, true) that the command-line
			// constructor uses when it receives null, but skips command-line parsing, the splash
			// window and ExecuteCommandLine.
			frmMainInit(new nmRegInfo(this, false, true));
		}

		/// <summary>
		/// Запуск программы
		/// </summary>
		/// <param name="args"></param>
		/// <param name="regInfo">Сведения о регистрации.</param>
		public frmMain(string[] args, nmRegInfo regInfo)
        {
            // Logging starts before any other work so that early exits below still leave a trace.
            AddToLog("frmMain begin");

            // Set before the external-management task file can be loaded below, so the schema
            // location is the application's startup directory in every mode.
            nmShared.lornetroExternalManagement.XsdPath = Application.StartupPath;

            // проанализировать командную строку
            _commandLineArgs = ParseCommandLine(args);
   
            // Closing here happens inside the constructor, before the window handle or any
            // component exists; control returns to the caller with an uninitialized form.
            if (_onlyAct)
            {
                Close();
                return;
            }

            // GetExtension keeps the leading dot and returns null for a null path, so with no
            // project argument the comparison below is simply false.
            string extension = System.IO.Path.GetExtension(_commandLineArgs.ProjectPath);

            // The string == comparison is ordinal and case-sensitive, so the extension must match
            // TaskFileExt exactly, letter case included.
            if (nmMUI.nmMUISupport.ExternalManagement.TaskFileExt == extension)
            {
                AddToLog("External management started: " + _commandLineArgs.ProjectPath);

                string errorText;

                // Load fills the shared lornetroExternalManagement settings (Project,
                // CurrentDirectory, Visible) that the following lines read. When it fails,
                // errorText holds the message shown to the user, and the form closes before
                // initialization.
                if (!nmCore.iosoExternalManagement2.Load(_commandLineArgs.ProjectPath, out errorText))
                {
                    nmWinControls.nmMessageBox.ShowError(null, errorText, "LORNETRO External Management Task File Error");
                    AddToLog("ERROR! External management iosotask-file error:\r\n" + errorText);
                    Close();
                    return;
                }

                // Mode and Started are set only after a successful Load; Started later decides,
                // together with Visible, whether the splash window is shown.
                nmShared.lornetroExternalManagement.Mode         = nmShared.lornetroExternalManagement.Modes.Optimization;
                nmShared.lornetroExternalManagement.Started      = true;

                // A rooted project path is kept as is; a relative one is resolved against the task
                // file's CurrentDirectory, e.g. Project "sub\a.prj" with CurrentDirectory
                // "D:\runs" gives "D:\runs\sub\a.prj".
                _commandLineArgs.ProjectPath = System.IO.Path.IsPathRooted(nmShared.lornetroExternalManagement.Project)
                        ? nmShared.lornetroExternalManagement.Project
                        : System.IO.Path.Combine(nmShared.lornetroExternalManagement.CurrentDirectory, nmShared.lornetroExternalManagement.Project);

                // Records a success entry in the external-management report; the Russian text
                // means "Started under external management".
                nmShared.lornetroExternalManagement.ReportCurrentAppend(nmShared.lornetroExternalManagement.MessageCodes.Success, "Запуск под внешним управлением.");
            }

            // The same mode string is written to the log and used to pick the start screen
            // picture.
            string sMode = lornetroProjModeToString(_commandLineArgs.ProjectMode);
            AddToLog("LORNETRO mode is " + sMode);

            // The splash path is computed before the splash decision, so it is available when
            // frmAboutDlg is created below.
            m_sStartScreenPath = GetStartScreenPath(regInfo, sMode);

            AddToLog("Start screen path: " + m_sStartScreenPath);

            // True means running without the splash window, in two cases: a normal run with an
            // export path, or an external-management run whose Visible flag is false. For example,
            // a plain launch with no export path gives false in both checks, so the splash is
            // shown.
            bool bStrarup = !nmShared.lornetroExternalManagement.Started  && _commandLineArgs.ExportPath != null;
            if (!bStrarup)
                bStrarup = nmShared.lornetroExternalManagement.Started && !nmShared.lornetroExternalManagement.Visible;

            if (!bStrarup)
            {
                // The splash is a static field, owned by this form. Refresh paints it at once
                // because no message loop is running yet, and the two-second Sleep blocks this
                // thread so it stays on screen.
                m_waitDlg = new frmAboutDlg(m_sStartScreenPath);
                m_waitDlg.Show(this);
                m_waitDlg.Refresh();

                System.Threading.Thread.Sleep(2000);
            }

            //инит регистр информации
            try
            {
                AddToLog("Init reginfo");
                // A registration object is created only when the caller supplied null; if its
                // constructor throws, the error is shown and the form closes before
                // initialization.
                if (regInfo == null)
                    regInfo = new nmRegInfo(this, false, true);
            }
            catch (Exception err)
            {
                nmWinControls.nmMessageBox.Show(
                    nmMUI.nmMUISupport.lornetroRegInfoRegErrorText + err.Message,
                    nmMUI.nmMUISupport.lornetroRegInfoRegErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                AddToLog("ERROR! " + err.Message);
                Close();
                return;           
            }

			// Runs only after every early exit above has been passed, so a closed form never
			// reaches InitializeComponent.
			frmMainInit(regInfo);

            // Runs after frmMainInit, so the designer components, RegInfo and the nmMainCtl1
            // registration are already in place when the command line is executed.
            ExecuteCommandLine();

            AddToLog("frmMain end");
        }

		/// <summary>
		/// Main form initialisation.
		/// </summary>
		/// <param name="regInfo">Сведения о регистрации</param>
        protected void frmMainInit(nmRegInfo regInfo)
		{
            // Shared by both constructors; the order InitializeComponent, RegInfo, log, control,
            // texts, images matters because each later step uses fields the earlier ones create.
            AddToLog("frmMainInit begin");

            //
			// Обязательная инициализация конструктора.
			//
			InitializeComponent();

			// RegInfo is assigned only after InitializeComponent, so nmMainCtl1 exists when it
			// receives the same object just below.
			RegInfo = regInfo;
			InitLog();
			// Pass regInfo to nmMainCtl.
			// Reference to it will be used in NewProject()
			nmMainCtl1.SetRegInfo (regInfo);

			// Texts are assigned before the images, once every menu item field has been created by
			// InitializeComponent.
			InitTextValuessoldelinfrmMain();

			// создать списки картинок и обработчиков для клавиатуры
			InitMenuImageKeys();

            AddToLog("frmMainInit end");
        }

		#endregion

		#region InitForm

		/// <summary>
		/// Создать списки картинок и обработчиков для клавиатуры
		/// </summary>
		private void InitMenuImageKeys()
		{
			// The string indexer of ImageCollection returns null for an unknown key, so a key
			// missing from the list leaves that item without an image instead of throwing.
			System.Windows.Forms.ImageList.ImageCollection ic = nmMainCtl1.ToolBarImageList24.Images;
			mniFileNew.Image				= ic["ProjNew"];
			mniFileClose.Image				= ic["ProjClose"];
			mniFileOpen.Image				= ic["ProjOpen"];
			mniFileSave.Image				= ic["ProjSave"];
			mniFilePrint.Image				= ic["Print"];
			// The "Delete" image is shared with the Edit menu's delete item.
			mniFileDelete.Image				= ic["Delete"];

			// The "Properties" key is reused for project, object, graph and task properties, so
			// all four items show the same picture.
			mniProjProps.Image				= ic["Properties"];
			mniTaskRun.Image				= ic["run_optimization"];
			mniParametricStudioRun.Image	= ic["run_parametric"];
			mniRefresh.Image				= ic["Refresh"];
			mniFileExport.Image				= ic["Export"];

			mniEditCut.Image				= ic["Cut"];
			mniEditCopy.Image				= ic["Copy"];
			// Paste is drawn with the image keyed "Insert", not a key named after paste.
			mniEditPaste.Image				= ic["Insert"];
			mniEditDelete.Image				= ic["Delete"];
			mniEditFind.Image				= ic["Find"];
			mniEditObjectProperties.Image	= ic["Properties"];

			mniViewZoomIn.Image				= ic["ZoomIn"];
			mniViewZoomOut.Image			= ic["ZoomOut"];
			// Fit-to-window takes the image keyed "ZoomReset".
			mniViewZoomFitToWindow.Image	= ic["ZoomReset"];

			mniFormatColumnFormat.Image		= ic["ColumnFormat"];
			mniFormatColumnWidthMore.Image	= ic["GridWidthMore"];
			mniFormatColumnWidthLess.Image	= ic["GridWidthLess"];
			mniFormatColumnMoveLeft.Image	= ic["MoveLeft"];
			mniFormatColumnMoveRight.Image	= ic["MoveRight"];
			mniFormatRowHeightMore.Image	= ic["GridHeightMore"];
			mniFormatRowHeightLess.Image	= ic["GridHeightLess"];
			mniFormatGraphXY.Image			= ic["GraphXY"];
			mniFormatGraphHistgr.Image		= ic["GraphHistogram"];
			mniFormatGraphObjective.Image	= ic["GraphCriteria"];
			mniFormatGraphMatrix.Image		= ic["GraphMatrix"];
			mniFormatGraphPicture.Image		= ic["GraphPicture"];
			mniFormatGraphProperties.Image	= ic["Properties"];

			mniDataSortAsc.Image			= ic["GridSortAsc"];
			mniDataSortDesc.Image			= ic["GridSortDesc"];
			mniDataFilter.Image				= ic["Filter"];

			// The project-setting images follow the order of the items: model, data files in, out
			// and transfer, then parameters, text, reference point and the move buttons.
			mniProjSettingAddModel.Image			= ic["Model"];
			mniProjSettingAddInputDataFile.Image	= ic["AddFileIn"];
			mniProjSettingAddOutputDataFile.Image	= ic["AddFileOut"];
			mniProjSettingAddTransferDataFile.Image	= ic["AddFileTransfer"];
			mniProjSettingAddInputParameter.Image	= ic["AddParamIn"];
			mniProjSettingTransferParameter.Image	= ic["AddParamTransfer"];
			mniProjSettingAddResponses.Image		= ic["AddParamOut"];
			mniProjSettingAddText.Image				= ic["AddParamText"];
			mniProjSettingAddReferensPoint.Image	= ic["AddReferencePoint"];
			mniProjSettingMoveUp.Image				= ic["MoveUp"];
			mniProjSettingMoveDown.Image			= ic["MoveDown"];
			
			mniTaskProperties.Image			= ic["Properties"];

			// Only the break item of the calculation menu gets an image; the other calculation
			// items keep whatever InitializeComponent gave them.
			mniCalculateBreak.Image			= ic["Stop"];
            // Uses the key "UseAlreadyCountedPoints" from the same toolbar list.
            mniUseOldPoints.Image           = ic["UseAlreadyCountedPoints"];

			mniHelpContent.Image			= ic["Help"];

			// Template import shows the image keyed "ProjSave", and template export the one keyed
			// "ProjOpen".
			mniProjTemplateImport.Image		= ic["ProjSave"];
			mniProjTemplateExport.Image		= ic["ProjOpen"];

            // This is the last assignment; menu items not listed here keep whatever image
            // InitializeComponent gave them.
            mniProjSettingSafeFiles.Image   = ic["SafeFiles"];
		}
        #endregion

        #region RemoteControl

        /// <summary>
        /// Returns true only when the receiver was created and the timer started; on false the
        /// timer is left as it was and the caller decides what to do.
        /// </summary>
        private bool startRemoteControl(int iRCPortValue)
        {
            // Each call makes a fresh receiver and replaces the field, so the timer always works
            // with the receiver from the latest call.
            _remoteControlReciver = new nmUDPReciver();
            // The port is passed through unchanged with false as the second argument; a failed
            // creation returns before the timer is touched.
            if (!_remoteControlReciver.CreateReciver(iRCPortValue, false)) return false;

            // The timer starts only after the receiver exists, so its ticks never work with a
            // receiver that failed to open.
            this.remoteControlTimer.Start();
            return true;
        }

        #endregion
    }
}
