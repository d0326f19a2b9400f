/*
 * Builds and localizes the chart control's toolbar, context menu, image lists, help bindings and
 * progress bar, then lays out the project's models as columns of element controls for the status
 * view. The constructor runs InitializeComponent first, then overwrites its texts and help
 * keywords with localized values and wires the progress timer. DrawProjForStatusInternal fills
 * ModelColumns with one element array per model level, and GetMaxTransferLinesForLine later reads
 * those arrays by column and row. GetMaxTransferLinesForColumn counts transfer-file links from the
 * project data for one level of models.
 */
namespace nmChart
{
    using m = nmMUI.nmMUISupportForm;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using nmProjInfo;

    public partial class nmChartCtl : System.Windows.Forms.UserControl {

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripMenuItem mniShowModelGUI;
        private System.Windows.Forms.ImageList imgListToolBar;
        private System.Windows.Forms.ImageList imgListToolBarDisabled;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ContextMenuStrip cmsMenu;
        private System.Windows.Forms.ToolStripMenuItem mniExport;
        private System.Windows.Forms.ToolBarButton btnExport;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripSeparator mniApproximationSeparator;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationActivate;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationChangeModel;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationUpdate;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationOpenProj;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationOpenModel;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationShowCompareDialog;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationAutoUpdateSettings;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationDisconnect;
        private System.Windows.Forms.ToolStripMenuItem mniApproximationCalcMode;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mniOpenModel;
        private System.Windows.Forms.ToolStripMenuItem mniCalcModel;
        private System.Windows.Forms.ToolStripMenuItem mniShowLocation;
        protected nmShared.nmRedrawDriver m_RedrawDriver;
        private System.Windows.Forms.Panel pnlMain;

        //				Константы

        private const int ciOffsetSmall = 2;
        /// <summary>
        /// Gap in pixels between stacked elements; half of it is ciOffsetLargeForShortView.
        /// </summary>
        private const int ciOffsetLarge = 30;
        private const int ciOffsetLargeForShortView = 15;

        /// <summary>
        /// Working large gap used by the status layout; it starts equal to ciOffsetLarge.
        /// </summary>
        private int _iOffsetLarge = 30;

        /// <summary>
        /// Sizes several lists up front: m_Nodes gets capacity 16, InOutLines 20, and the status
        /// layout's lineLabels 3 * 16 / 4 = 12.
        /// </summary>
        private const int ciNodesCount = 16;
        private bool m_bRedrawIsGoing = false;

        private const int RectangleOffset = 10;

        //						Переменные

        private nmProjInfo.nmProjInfoElemIndex m_nmpieiIndex = new nmProjInfo.nmProjInfoElemIndex();

        private VarList VarListForm = new VarList();
        private ArrayList m_Nodes = new ArrayList(ciNodesCount);
        private ArrayList InOutLines = new ArrayList(ciNodesCount + 4);
        private ArrayList centers = new ArrayList(10);
        private ArrayList heights = new ArrayList(10);
        /// <summary>
        /// Each entry is an nmChartElemCtl[] holding one column of the status layout, indexed by
        /// row; GetMaxTransferLinesForLine reads it as [column][Level].
        /// </summary>
        private ArrayList ModelColumns = new ArrayList(10);
        private ArrayList m_Lines = new ArrayList(5);
        private ArrayList _tempLines = new ArrayList();
        private int nDeltaStep = ciNodesCount;
        /// <summary>
        /// The element whose ID equals this value is created as selected in the status layout.
        /// </summary>
        private uint m_uiSelectedID = 0;
        private ArrayList HorSpaces = new ArrayList();
        private ArrayList VertSpaces = new ArrayList();
        private nmProjInfo.nmProjInfoCls m_ProjInfo;

        private int nWidth = 1;
        private int nStartWidth = 10;
        private int nWidthOffset = 4;

        private System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.ImageList m_ImageList;

        private System.Windows.Forms.ToolBar tbrToolBar;
        private System.Windows.Forms.ToolBarButton btnHome;
        private System.Windows.Forms.ToolBarButton btnTransfer;

        private nmChartState state = nmChartState.Normal;

        private System.Windows.Forms.Label bottomScroll;
        private System.Windows.Forms.Label position;
        private System.Windows.Forms.Label lStart;
        private System.Windows.Forms.ToolBarButton btnFiles;
        private System.Windows.Forms.ToolBarButton btnParams;
        private System.Windows.Forms.Label lStop;
        private bool AllFilesDisplayed = false;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;

        private System.Windows.Forms.ImageList imgListToolBarHot;
        private bool ModelsPlaced = false;
        private int TransferDelta = 0;
        private bool _SelectElem = false;
        private int _iMaxModelWidth = 0;
        private int _iMaxFileWidth = 0;
        private bool _isStartStopLabelsVisible = false;

        //                      shot view support
        private bool _shortView = false;
        private nmChartElemCtl _currentChartElemForMenu = null;
        private bool _cmsMenu_Opening_Called = false;
        private bool _isRunning = false;
        private bool mniApproximationCalcMode_CheckedChanged_called = false;
        private bool _mniShowModelGUI_CheckedChanged_called = false;
        private int _counter = 0;

        /// <summary>
        /// Its Elapsed event is wired in the constructor; no SynchronizingObject is set here, so
        /// System.Timers.Timer raises it on a thread-pool thread rather than the UI thread.
        /// </summary>
        private System.Timers.Timer _progressCalcTimer = new System.Timers.Timer();
        private CallStatistics _callStat = new CallStatistics();

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <remarks>
        /// Creation of subcomponents and special initialization
        /// </remarks>
        public nmChartCtl() {
            // Must come first: the text and help initializers below dereference btnHome,
            // mniExport, pnlMain and other controls that only exist after this call.
            InitializeComponent();
            InitTextValuesnmChartnmChartCtl();
            InitToolBarAdditionalImages();
            InitHelpTextValuesnmChartnmChartCtl();
            // The redraw driver is given this control, so it is created only after all child
            // controls exist.
            m_RedrawDriver = new nmShared.nmRedrawDriver(this);
            state = nmChartState.Normal;

            _progressCalcTimer.Elapsed += new System.Timers.ElapsedEventHandler(_progressCalcTimer_Elapsed);
        }

        private void InitTextValuesnmChartnmChartCtl() {
            // Each assignment replaces the text the designer set with the string for the current
            // language from the localization support class.
            VarListForm.Text = m.nmChart_nmChartCtl_VarList_VarListForm_Text;//Variables and Constraints
            btnHome.ToolTipText = m.nmChart_nmChartCtl_ToolBarButton_btnHome_ToolTipText;//Overall view
            btnTransfer.ToolTipText = m.nmChart_nmChartCtl_ToolBarButton_btnTransfer_ToolTipText;//Show all transfer files
            btnFiles.ToolTipText = m.nmChart_nmChartCtl_ToolBarButton_btnFiles_ToolTipText;//Display Files
            btnParams.ToolTipText = m.nmChart_nmChartCtl_ToolBarButton_btnParams_ToolTipText;//Display parameters
            // The export button's tooltip reuses the save-file dialog caption from a different
            // support class than the other strings.
            btnExport.ToolTipText = nmMUI.nmMUISupport.cs_SaveFileDialog_Caption;//Export
            mniExport.Text = m.nmChart_nmChartCtl_mniExport_Text;//Export
            mniOpenModel.Text = m.nmChart_nmChartCtl_mniOpenModel_Text; //Open model directory
            mniCalcModel.Text = m.nmChart_nmChartCtl_mniCalcModel_Text;//Run model
            mniShowLocation.Text = m.nmChart_nmChartCtl_mniShowLocation_Text;//Display Spatial-location map
            mniApproximationActivate.Text = m.nmChart_nmChartCtl_mniApproximationActivate_Text;//Activate approximation model
            mniApproximationChangeModel.Text = m.nmChart_nmChartCtl_mniApproximationChangeModel_Text; //Change approximation model
            mniApproximationOpenModel.Text = m.nmChart_nmChartCtl_mniApproximationOpenModel_Text;//Configure approximation model
            mniApproximationOpenProj.Text = m.nmChart_nmChartCtl_mniApproximationOpenProj_Text; //Create approximation model
            mniApproximationUpdate.Text = m.nmChart_nmChartCtl_mniApproximationUpdate_Text; //Update approximation model
            mniApproximationShowCompareDialog.Text = m.nmChart_nmChartCtl_mniApproximationShowCompareDialog_Text;
            mniApproximationAutoUpdateSettings.Text = m.nmChart_nmChartCtl_mniApproximationAutoUpdateSettings_Text;
            mniApproximationDisconnect.Text = m.nmChart_nmChartCtl_mniApproximationDisconnect_Text;  //Disconnect approximation model
            mniApproximationCalcMode.Text = m.nmChart_nmChartCtl_mniApproximationCalcMode_Text;
            mniApproximationCalcMode.ToolTipText = m.nmChart_nmChartCtl_mniApproximationCalcMode_ToolTipText;
            // The show-model-GUI item reuses the label and help string of a checkbox from the
            // project settings dialog.
            mniShowModelGUI.Text = m.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_Text;
            mniShowModelGUI.ToolTipText = nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpString;
        }
        
        private void InitHelpTextValuesnmChartnmChartCtl() {
            // Replaces the help file the designer set with the one for the current language; the
            // keywords below likewise override the designer's keywords for this control, pnlMain
            // and tbrToolBar.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this, nmMUI.nmMUISupportHelp.nmChart_nmChartCtl_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(pnlMain, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pnlMain, nmMUI.nmMUISupportHelp.nmChart_nmChartCtl_Panel_pnlMain_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbrToolBar, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbrToolBar, nmMUI.nmMUISupportHelp.nmChart_nmChartCtl_ToolBar_tbrToolBar_helpProvider_HelpKeyword);

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container holds the context menu, image lists and tooltip created with
            // this.components; child controls in Controls are disposed by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmChartCtl));
            this.lblStart = new System.Windows.Forms.Label();
            this.lblStop = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cmsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniExport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mniOpenModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCalcModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniShowLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mniApproximationOpenProj = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationChangeModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationOpenModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationActivate = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationCalcMode = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationAutoUpdateSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.mniApproximationShowCompareDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.mniShowModelGUI = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrToolBar = new System.Windows.Forms.ToolBar();
            this.btnHome = new System.Windows.Forms.ToolBarButton();
            this.btnFiles = new System.Windows.Forms.ToolBarButton();
            this.btnTransfer = new System.Windows.Forms.ToolBarButton();
            this.btnParams = new System.Windows.Forms.ToolBarButton();
            this.btnExport = new System.Windows.Forms.ToolBarButton();
            this.imgListToolBar = new System.Windows.Forms.ImageList(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.imgListToolBarDisabled = new System.Windows.Forms.ImageList(this.components);
            this.imgListToolBarHot = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.cmsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(0, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(100, 23);
            this.lblStart.TabIndex = 0;
            // 
            // lblStop
            // 
            this.lblStop.Location = new System.Drawing.Point(0, 0);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(100, 23);
            this.lblStop.TabIndex = 0;
            // 
            // pnlMain
            // 
            this.pnlMain.AutoScroll = true;
            this.pnlMain.BackColor = System.Drawing.SystemColors.Info;
            this.pnlMain.ContextMenuStrip = this.cmsMenu;
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.pnlMain, "Setting_project/Auto/Links.htm");
            this.helpProvider.SetHelpNavigator(this.pnlMain, System.Windows.Forms.HelpNavigator.Topic);
            this.pnlMain.Location = new System.Drawing.Point(0, 32);
            this.pnlMain.Name = "pnlMain";
            this.helpProvider.SetShowHelp(this.pnlMain, true);
            this.pnlMain.Size = new System.Drawing.Size(726, 526);
            this.pnlMain.TabIndex = 2;
            this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
            this.pnlMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseMove);
            this.pnlMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseUp);
            // 
            // cmsMenu
            // 
            this.cmsMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniExport,
            this.toolStripMenuItem2,
            this.mniOpenModel,
            this.mniCalcModel,
            this.mniShowLocation,
            this.mniShowModelGUI,
            this.mniApproximationSeparator,
            this.mniApproximationOpenProj,
            this.mniApproximationChangeModel,
            this.mniApproximationOpenModel,
            this.mniApproximationUpdate,
            this.mniApproximationActivate,
            this.mniApproximationDisconnect,
            this.mniApproximationCalcMode,
            this.mniApproximationAutoUpdateSettings,
            this.mniApproximationShowCompareDialog});
            this.cmsMenu.Name = "cmsMenu";
            this.cmsMenu.Size = new System.Drawing.Size(307, 408);
            this.cmsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cmsMenu_Opening);
            // 
            // mniExport
            // 
            this.mniExport.Image = global::nmChart.Properties.Resources.chart_export;
            this.mniExport.ImageTransparentColor = System.Drawing.Color.White;
            this.mniExport.Name = "mniExport";
            this.mniExport.Size = new System.Drawing.Size(306, 26);
            this.mniExport.Text = "Export";
            this.mniExport.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(303, 6);
            // 
            // mniOpenModel
            // 
            this.mniOpenModel.Name = "mniOpenModel";
            this.mniOpenModel.Size = new System.Drawing.Size(306, 26);
            this.mniOpenModel.Text = "Open";
            this.mniOpenModel.Click += new System.EventHandler(this.mniOpenModel_Click);
            // 
            // mniCalcModel
            // 
            this.mniCalcModel.Image = global::nmChart.Properties.Resources.run16;
            this.mniCalcModel.Name = "mniCalcModel";
            this.mniCalcModel.Size = new System.Drawing.Size(306, 26);
            this.mniCalcModel.Text = "Calculate";
            this.mniCalcModel.Click += new System.EventHandler(this.mniCalcModel_Click);
            // 
            // mniShowLocation
            // 
            this.mniShowLocation.Name = "mniShowLocation";
            this.mniShowLocation.Size = new System.Drawing.Size(306, 26);
            this.mniShowLocation.Text = "Show Location";
            this.mniShowLocation.Click += new System.EventHandler(this.mniShowLocation_Click);
            // 
            // mniApproximationSeparator
            // 
            this.mniApproximationSeparator.Name = "mniApproximationSeparator";
            this.mniApproximationSeparator.Size = new System.Drawing.Size(303, 6);
            // 
            // mniApproximationOpenProj
            // 
            this.mniApproximationOpenProj.Name = "mniApproximationOpenProj";
            this.mniApproximationOpenProj.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationOpenProj.Text = "Create approximation model...";
            this.mniApproximationOpenProj.Click += new System.EventHandler(this.mniApproximationOpenProj_Click);
            // 
            // mniApproximationChangeModel
            // 
            this.mniApproximationChangeModel.Name = "mniApproximationChangeModel";
            this.mniApproximationChangeModel.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationChangeModel.Text = "Change approximation model...";
            this.mniApproximationChangeModel.Click += new System.EventHandler(this.mniApproximationChangeModel_Click);
            // 
            // mniApproximationOpenModel
            // 
            this.mniApproximationOpenModel.Name = "mniApproximationOpenModel";
            this.mniApproximationOpenModel.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationOpenModel.Text = "Configure approximation model...";
            this.mniApproximationOpenModel.Click += new System.EventHandler(this.mniApproximationOpenModel_Click);
            // 
            // mniApproximationUpdate
            // 
            this.mniApproximationUpdate.Name = "mniApproximationUpdate";
            this.mniApproximationUpdate.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationUpdate.Text = "Update approximation model";
            this.mniApproximationUpdate.Click += new System.EventHandler(this.mniApproximationUpdate_Click);
            // 
            // mniApproximationActivate
            // 
            this.mniApproximationActivate.CheckOnClick = true;
            this.mniApproximationActivate.Name = "mniApproximationActivate";
            this.mniApproximationActivate.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationActivate.Text = "Activate approximation model";
            this.mniApproximationActivate.CheckedChanged += new System.EventHandler(this.mniApproximationActivate_CheckedChanged);
            // 
            // mniApproximationDisconnect
            // 
            this.mniApproximationDisconnect.Name = "mniApproximationDisconnect";
            this.mniApproximationDisconnect.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationDisconnect.Text = "Disconnect approximation model";
            this.mniApproximationDisconnect.Click += new System.EventHandler(this.mniApproximationDisconnect_Click);
            // 
            // mniApproximationCalcMode
            // 
            this.mniApproximationCalcMode.AutoToolTip = true;
            this.mniApproximationCalcMode.CheckOnClick = true;
            this.mniApproximationCalcMode.Name = "mniApproximationCalcMode";
            this.mniApproximationCalcMode.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationCalcMode.Text = "Запускать как расширение LORNETRO";
            this.mniApproximationCalcMode.Visible = false;
            this.mniApproximationCalcMode.CheckedChanged += new System.EventHandler(this.mniApproximationCalcMode_CheckedChanged);
            // 
            // mniApproximationAutoUpdateSettings
            // 
            this.mniApproximationAutoUpdateSettings.Name = "mniApproximationAutoUpdateSettings";
            this.mniApproximationAutoUpdateSettings.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationAutoUpdateSettings.Text = "Auto update settings...";
            this.mniApproximationAutoUpdateSettings.Click += new System.EventHandler(this.mniApproximationAutoUpdateSettings_Click);
            // 
            // mniApproximationShowCompareDialog
            // 
            this.mniApproximationShowCompareDialog.Name = "mniApproximationShowCompareDialog";
            this.mniApproximationShowCompareDialog.Size = new System.Drawing.Size(306, 26);
            this.mniApproximationShowCompareDialog.Text = "Show compare dialog...";
            this.mniApproximationShowCompareDialog.Click += new System.EventHandler(this.mniApproximationShowCompareDialog_Click);
            // 
            // mniShowModelGUI
            // 
            this.mniShowModelGUI.CheckOnClick = true;
            this.mniShowModelGUI.Name = "mniShowModelGUI";
            this.mniShowModelGUI.Size = new System.Drawing.Size(306, 26);
            this.mniShowModelGUI.Text = "Show model GUI";
            this.mniShowModelGUI.CheckedChanged += new System.EventHandler(this.mniShowModelGUI_CheckedChanged);
            // 
            // tbrToolBar
            // 
            this.tbrToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.tbrToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnHome,
            this.btnFiles,
            this.btnTransfer,
            this.btnParams,
            this.btnExport});
            this.tbrToolBar.ButtonSize = new System.Drawing.Size(16, 16);
            this.tbrToolBar.DropDownArrows = true;
            this.helpProvider.SetHelpKeyword(this.tbrToolBar, "Setting_project/Auto/Links.htm");
            this.helpProvider.SetHelpNavigator(this.tbrToolBar, System.Windows.Forms.HelpNavigator.Topic);
            this.tbrToolBar.ImageList = this.imgListToolBar;
            this.tbrToolBar.Location = new System.Drawing.Point(0, 0);
            this.tbrToolBar.Name = "tbrToolBar";
            this.helpProvider.SetShowHelp(this.tbrToolBar, true);
            this.tbrToolBar.ShowToolTips = true;
            this.tbrToolBar.Size = new System.Drawing.Size(726, 28);
            this.tbrToolBar.TabIndex = 0;
            this.tbrToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // btnHome
            // 
            this.btnHome.ImageIndex = 0;
            this.btnHome.Name = "btnHome";
            this.btnHome.ToolTipText = "Вернуться к просмотру всей диаграммы";
            // 
            // btnFiles
            // 
            this.btnFiles.ImageIndex = 1;
            this.btnFiles.Name = "btnFiles";
            this.btnFiles.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnFiles.ToolTipText = "Показать файлы";
            // 
            // btnTransfer
            // 
            this.btnTransfer.ImageIndex = 2;
            this.btnTransfer.Name = "btnTransfer";
            this.btnTransfer.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnTransfer.ToolTipText = "Показать все файлы трансферы";
            // 
            // btnParams
            // 
            this.btnParams.ImageIndex = 3;
            this.btnParams.Name = "btnParams";
            this.btnParams.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnParams.ToolTipText = "Показать параметры";
            // 
            // btnExport
            // 
            this.btnExport.ImageIndex = 4;
            this.btnExport.Name = "btnExport";
            // 
            // imgListToolBar
            // 
            this.imgListToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListToolBar.ImageStream")));
            this.imgListToolBar.TransparentColor = System.Drawing.Color.White;
            this.imgListToolBar.Images.SetKeyName(0, "");
            this.imgListToolBar.Images.SetKeyName(1, "");
            this.imgListToolBar.Images.SetKeyName(2, "");
            this.imgListToolBar.Images.SetKeyName(3, "");
            this.imgListToolBar.Images.SetKeyName(4, "chart_export.png");
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // imgListToolBarDisabled
            // 
            this.imgListToolBarDisabled.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListToolBarDisabled.ImageStream")));
            this.imgListToolBarDisabled.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListToolBarDisabled.Images.SetKeyName(0, "");
            this.imgListToolBarDisabled.Images.SetKeyName(1, "");
            this.imgListToolBarDisabled.Images.SetKeyName(2, "");
            this.imgListToolBarDisabled.Images.SetKeyName(3, "");
            this.imgListToolBarDisabled.Images.SetKeyName(4, "chart_export.png");
            // 
            // imgListToolBarHot
            // 
            this.imgListToolBarHot.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListToolBarHot.ImageStream")));
            this.imgListToolBarHot.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListToolBarHot.Images.SetKeyName(0, "");
            this.imgListToolBarHot.Images.SetKeyName(1, "");
            this.imgListToolBarHot.Images.SetKeyName(2, "");
            this.imgListToolBarHot.Images.SetKeyName(3, "");
            this.imgListToolBarHot.Images.SetKeyName(4, "chart_export.png");
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar.Location = new System.Drawing.Point(0, 28);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(726, 4);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 11;
            this.progressBar.Visible = false;
            // 
            // nmChartCtl
            // 
            this.ContextMenuStrip = this.cmsMenu;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.tbrToolBar);
            this.helpProvider.SetHelpKeyword(this, "Setting_project/Auto/Links.htm");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "nmChartCtl";
            this.helpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(726, 558);
            this.Resize += new System.EventHandler(this.nmChartCtl_Resize);
            this.cmsMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Passes the index straight to DrawProjOld.
        /// </summary>
        protected void DrawProj(nmProjInfo.nmProjInfoElemIndex nmpieiIndex) {
            DrawProjOld(nmpieiIndex);
        }

        protected void DrawProjForStatus() {
            // Any exception thrown while building the status layout is caught and discarded, so
            // callers never see it and the panel keeps whatever was added before the failure.
            try {
                DrawProjForStatusInternal();
            }
            catch (Exception) {

            }
        }

         protected void DrawProjForStatusInternal()  {
            // The status view hides the toolbar entirely.
            tbrToolBar.Visible = false;
            InitStartStopLabels();

            // The first column starts right of the start label. If lblStartWidth were 50, X = 30 +
            // 50 + 10 = 90 and Y = 30.
            Point location = new Point( _iOffsetLarge + lblStartWidth + RectangleOffset, _iOffsetLarge);

            int top = location.Y;
            int nMaxRight = 0;
            // Collects every model already placed. It is passed to NextModelLevelCln on each pass
            // and grows by one level per iteration.
            nmProjInfo.nmModelInfoCln curCln = new nmProjInfo.nmModelInfoCln();
            
            ArrayList lineLabels = new ArrayList(3 * ciNodesCount / 4);
            
            // Runs before the loop, which assigns _iMaxModelWidth to every element's TextWidth.
            CalculateFileAndModelWidths();
            
            bool bFirst;
            nmChartElemCtl label1 = null;
            
            // Starts at -1 because it is incremented before first use, so the first column gets
            // index 0.
            int iColumn = -1;
            nmProjInfo.nmModelInfoCln mic;
            do {
                // The loop ends when this returns null or an empty collection, or once curCln
                // holds more models than the project has.
                mic = nmProjInfoCls.NextModelLevelCln(m_ProjInfo, curCln);
                if (null == mic || (0 == (int)mic.Count))
                    break;
                    
                // Per-column resets: each column starts again at the top row, and its widest right
                // edge is measured afresh.
                bFirst = true;
                top = location.Y;
                nMaxRight = 0;
                lineLabels.Clear();

                nmChartElemCtl[] pNodes = new nmChartElemCtl[(int)mic.Count];
                ++iColumn;

                for (int i = 0; i < (int)mic.Count; i++) {
                    uint id = mic[i].ID;
                    // The element is created as selected when its ID matches m_uiSelectedID.
                    label1 = AddElem(id, false, nmChartElemArrows.None, id == m_uiSelectedID);
                    // The approximation check mark mirrors the model's ApproximationModel.Use
                    // flag, looked up by the element's own ID.
                    label1.SetAproximationChecked(m_ProjInfo.Models[(uint)label1.ElemID].ApproximationModel.Use , false);
                    label1.StatusMode = true;
                    label1.ProgressBarVisible = true;
                    // Level is the row within the column; GetMaxTransferLinesForLine uses it to
                    // pick the element in each column.
                    label1.Level = i;
                    label1.TextWidth = _iMaxModelWidth;
                    label1.ColumnIndex = iColumn;
                    label1.Left = location.X;
                    label1.Top = top;
                    label1.Display = true;
                    if (bFirst) {
                        bFirst = false;
                    }

                    // Stacks elements vertically. With a height of 40, the second element sits at
                    // 30 + 40 + 30 = 100.
                    top += label1.Height + _iOffsetLarge;
                    if (label1.Right > nMaxRight) {
                        nMaxRight = label1.Right;
                    }

                    pNodes[i] = label1;
                    pnlMain.Controls.Add(label1);
                }
                    
                // The next column starts two gaps past the widest element. A widest right edge of
                // 250 puts the next column at 250 + 60 = 310.
                location.X = nMaxRight + 2 * _iOffsetLarge;
                ModelColumns.Add(pNodes);
                curCln.AddRange(mic);
            }
            while (curCln.Count <= m_ProjInfo.Models.Count);

            // Shifts every element control horizontally by the difference between the computed
            // initial position and the start X used above. For example, 140 - 90 moves each one 50
            // pixels right; the vertical shift is 0.
            if (IsAlignmentNeeded()) {
                int iNewStartLocationX = (GetInitialModelsPosition() - (_iOffsetLarge + lblStartWidth + RectangleOffset));
                foreach (Control ctrl in pnlMain.Controls) {
                    if (! (ctrl is nmChartElemCtl))
                        continue;
                    nmChartElemCtl elem = (nmChartElemCtl)ctrl;
                    MoveModel(elem, iNewStartLocationX, 0);
                }
            }
            
            // Runs only after all columns are placed, followed by making the panel's elements
            // visible.
            AddGhostLabel();
            ShowPanelElems(true);
        }

        /// <summary>
        /// With InFiles false, each model in the column counts the input files of every project
        /// model whose transfer file equals one of its output files, and the largest per-model
        /// count is returned. With InFiles true, the counts of input files that have a transfer
        /// file are summed over the column. For per-model counts of 2 and 3, the first mode returns
        /// 3 and the second returns 5.
        /// </summary>
        protected int GetMaxTransferLinesForColumn(nmProjInfo.nmModelInfoCln column, bool InFiles) {
            int nCountOfLineEnds = 0;
            if (false == InFiles) {
                for (int i = 0; i < column.Count; i++) {
                    int count = 0;
                    foreach (nmProjInfo.nmDataFileInfo file in column[i].OutFiles) {
                        for (int j = 0; j < m_ProjInfo.Models.Count; j++) {
                            foreach (nmProjInfo.nmDataFileInfo yetAnotherFile in m_ProjInfo.Models[j].InFiles) {
                                if (yetAnotherFile.nmdfiTransferFile == file) {
                                    count++;
                                }
                            }
                        }
                    }

                    if (count > nCountOfLineEnds) {
                        nCountOfLineEnds = count;
                    }
                }
            }
            else {
                foreach (nmProjInfo.nmModelInfo model in column) {
                    int count = 0;
                    foreach (nmProjInfo.nmDataFileInfo file in model.InFiles) {
                        if (file.nmdfiTransferFile != null) {
                            count++;
                        }
                    }

                    nCountOfLineEnds += count;
                }
            }
            
            return nCountOfLineEnds;
        }
        
        /// <summary>
        /// For the element at row Level in each column, counts input files of elements in later
        /// columns whose transfer source model has that element's ID, and returns the largest count
        /// over all columns. For example, 2 links into column 1 plus 1 into column 2 gives 3 for
        /// that column.
        /// </summary>
        protected int GetMaxTransferLinesForLine(int Level) {
            int max = 0;
            ArrayList lines = new ArrayList(20);
            
            // The last column is skipped because no later column can receive its transfers.
            for (int i = 0; i < ModelColumns.Count - 1; i++) {
                nmChartElemCtl[] column1 = (nmChartElemCtl[]) ModelColumns[i];
                // Columns shorter than Level have no element on that row and are skipped.
                if (Level >= column1.Length)  
                    continue;

                    nmChartElemCtl label1 = column1[Level];
                    int count = 0;
                    for (int j = i + 1; j < ModelColumns.Count; j++) {
                        nmChartElemCtl[] column2 = (nmChartElemCtl[]) ModelColumns[j];

                        foreach (nmChartElemCtl label2 in column2) {
                            foreach (nmProjInfo.nmDataFileInfo file in ((nmProjInfo.nmModelInfo)m_ProjInfo.ElemFromIndex(label2.ElemIndex)).InFiles) {
                                nmFileType type;
                                if (file.nmdfiTransferFile != null) {
                                    // Resolves the transfer file back to the model that produces
                                    // it; the model's ID is then compared with the element on the
                                    // requested row.
                                    nmProjInfo.nmModelInfo output = m_ProjInfo.DataFileInfoToModelInfo(file.nmdfiTransferFile, out type);
                                    if (output.ID == label1.ElemID && !(i == j + 1 && type != default(nmFileType))) {
                                        count++;
                                        TransferLink link = new TransferLink(i, j);
                                        lines.Add(link);
                                    }
                                }
                            }
                        }
                    }
                    
                    if (count > max) {
                        max = count;
                    }
            }
            
            return max;
        }
    }
}
