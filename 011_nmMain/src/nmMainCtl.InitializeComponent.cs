/*
 * Builds the control's designer layout: a flow toolbar whose item clicks all go to one handler, a
 * status bar with an owner-drawn progress panel, and a main panel with navigation, a detail view
 * and a hidden message area. It also creates two timers, one ticking every 5000 ms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using nmChart;
using nmCore;
using nmDetail;
using nmGraphs;
using nmGrid;
using nmGridProtocol;
using nmMUISupport = nmMUI.nmMUISupport;
using nmNetworkTools;
using nmNvgPnl;
using nmOptimizerLib;
using nmParamStudies;
using nmPrintSupport;
using nmProjInfo;
using nmProjSettings;
using nmResult;
using nmShared;
using nmSharedConst;
using nmStatus;
using nmTaskSetting;
using nmWordExportSupport;
using nmWinControls;
using System.Diagnostics.Eventing.Reader;
using Newtonsoft.Json.Linq;
using nmThreadCore;

namespace nmMain
{
    /// <summary>
    /// nmMainCtl - бизнес-логика
    /// </summary>
    public partial class nmMainCtl:UserControl
    {
        /// <summary>
        /// Layout stays suspended and each status bar panel stays inside BeginInit until the whole
        /// control tree is assembled. Only then do the EndInit and ResumeLayout calls at the end
        /// run.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmMain.nmMainCtl));
            this.tbrToolBar = new System.Windows.Forms.ToolStrip();
            this.imgLstToolBar24 = new System.Windows.Forms.ImageList(this.components);
            this.tbrBntProjNew = new System.Windows.Forms.ToolStripButton();
            this.tbrBntProjOpen = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnProjSave = new System.Windows.Forms.ToolStripButton();
            this.tbrBntProjClose = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnPrint = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tbrBtnCut = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnCopy = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnInsert = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnDelete = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnEditSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tbrBtnParametricStudioRun = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnTaskRun = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnBreak = new System.Windows.Forms.ToolStripButton();
            this.tbrBtnStatusSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.btrBtnSortAsc = new System.Windows.Forms.ToolStripButton();
            this.btrBtnSortDesc = new System.Windows.Forms.ToolStripButton();
            this.btrBtnMoveLeft = new System.Windows.Forms.ToolStripButton();
            this.btrBtnMoveRight = new System.Windows.Forms.ToolStripButton();
            this.btrBtnWidthMore = new System.Windows.Forms.ToolStripButton();
            this.btrBtnWidthLess = new System.Windows.Forms.ToolStripButton();
            this.btrBtnHeightMore = new System.Windows.Forms.ToolStripButton();
            this.btrBtnHeightLess = new System.Windows.Forms.ToolStripButton();
            this.btrBtnNumersLess = new System.Windows.Forms.ToolStripButton();
            this.btrBtnNumersMore = new System.Windows.Forms.ToolStripButton();
            this.btrBtnAddRow = new System.Windows.Forms.ToolStripButton();
            this.btrBtnGridSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.btrBtnZoomIn = new System.Windows.Forms.ToolStripButton();
            this.btrBtnZoomOut = new System.Windows.Forms.ToolStripButton();
            this.btrBtnZoomReset = new System.Windows.Forms.ToolStripButton();
            this.btrGraphSeparatorSimple = new System.Windows.Forms.ToolStripSeparator();
            this.btrBtnXY = new System.Windows.Forms.ToolStripButton();
            this.btrBtnHist = new System.Windows.Forms.ToolStripButton();
            this.btrBtnCriteria = new System.Windows.Forms.ToolStripButton();
            this.btrBtnMatrix = new System.Windows.Forms.ToolStripButton();
            this.btrBtnPicture = new System.Windows.Forms.ToolStripButton();
            this.btrBtnRadar = new System.Windows.Forms.ToolStripButton();
            this.btrBtnGraphSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.btrBtnAddInitialPoint = new System.Windows.Forms.ToolStripButton();
            this.tbbViewModeSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tbbViewModeGrid = new System.Windows.Forms.ToolStripButton();
            this.tbbViewModeGridGraph = new System.Windows.Forms.ToolStripButton();
            this.tbbViewModeGraph = new System.Windows.Forms.ToolStripButton();
            this.tbbViewModeSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbViewModeTracks = new System.Windows.Forms.ToolStripButton();
            this.tbbViewModeSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tbbGraphMode1 = new System.Windows.Forms.ToolStripButton();
            this.tbbGraphMode2 = new System.Windows.Forms.ToolStripButton();
            this.tbbGraphMode3 = new System.Windows.Forms.ToolStripButton();
            this.tbbGraphMode4 = new System.Windows.Forms.ToolStripButton();
            this.tbbGraphMode6 = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnFind = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnFindSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tbr2BtnMoveUp = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnMoveDown = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnMoveSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.btrConnectionEditor = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddModel = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddFileIn = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddFileOut = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddFileTransfer = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnModelSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tbr2BtnAddParamIn = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddParamOut = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddParamTransfer = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddReferencePoint = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnAddParamText = new System.Windows.Forms.ToolStripButton();
            this.tbr2BtnSafeFiles = new System.Windows.Forms.ToolStripButton();
            this.btrBtnFilters = new System.Windows.Forms.ToolStripButton();
            this.btrClearAllProtocols = new System.Windows.Forms.ToolStripButton();
            this.btrUseAlreadyCountedPoints = new System.Windows.Forms.ToolStripButton();
            this.btrBtnHelp = new System.Windows.Forms.ToolStripButton();
            this.btrPlm = new System.Windows.Forms.ToolStripButton();
            this.btrPathReplacer = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveReport = new System.Windows.Forms.ToolStripButton();
            this.pnlLeftOffset = new System.Windows.Forms.Panel();
            this.sbrStatusBar = new System.Windows.Forms.StatusBar();
            this.sbrCurrentMsg = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlPrgrssBar = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlMisc = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlPareto = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlCpuCount = new System.Windows.Forms.StatusBarPanel();
            this.sbrDinamicMinimizeMode = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlInfo = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlDesc = new System.Windows.Forms.StatusBarPanel();
            this.sbrPnlProjInfo = new System.Windows.Forms.StatusBarPanel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.nmDetailCtl1 = new nmDetail.nmDetailCtl();
            this.splMain = new System.Windows.Forms.Splitter();
            this.nmNvgPnlCtl1 = new nmNvgPnl.nmNvgPnlCtl();
            this.spltDetail = new System.Windows.Forms.Splitter();
            this.splitterMessages = new System.Windows.Forms.Splitter();
            this.pnlMessages = new System.Windows.Forms.Panel();
            this.lblMessagesHide = new System.Windows.Forms.Label();
            this.wbMessages = new System.Windows.Forms.WebBrowser();
            this.toolBarMessages = new System.Windows.Forms.ToolStrip();
            this.tsRepeatInspection = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsShowErrors = new System.Windows.Forms.ToolStripButton();
            this.tsShowWarnings = new System.Windows.Forms.ToolStripButton();
            this.tsShowInformations = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSend = new System.Windows.Forms.ToolStripButton();
            this.pnlMainToolBar = new System.Windows.Forms.Panel();
            this.pnlSelectTask = new System.Windows.Forms.Panel();
            this.cmbSelectTask = new System.Windows.Forms.ComboBox();
            this.lblSelectTask = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.lblUnderToolbars = new System.Windows.Forms.Label();
            this.getSnapshotTimer = new System.Windows.Forms.Timer(this.components);
            this.OptAPITimer = new System.Windows.Forms.Timer(this.components);
            this.imgLstToolBar16 = new System.Windows.Forms.ImageList(this.components);
            this.tsbSendToServer = new System.Windows.Forms.ToolStripButton();
            this.tbrToolBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbrCurrentMsg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlPrgrssBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlMisc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlPareto)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlCpuCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrDinamicMinimizeMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlDesc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlProjInfo)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.pnlMessages.SuspendLayout();
            this.toolBarMessages.SuspendLayout();
            this.pnlMainToolBar.SuspendLayout();
            this.pnlSelectTask.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbrToolBar
            // 
            this.tbrToolBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tbrToolBar.ImageList = this.imgLstToolBar24;
            this.tbrToolBar.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tbrToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbrBntProjNew,
            this.tbrBntProjOpen,
            this.tbrBtnProjSave,
            this.tbrBntProjClose,
            this.tbrBtnPrint,
            this.tbrBtnFileSeparator,
            this.tbrBtnCut,
            this.tbrBtnCopy,
            this.tbrBtnInsert,
            this.tbrBtnDelete,
            this.tbrBtnEditSeparator,
            this.tbrBtnParametricStudioRun,
            this.tbrBtnTaskRun,
            this.tbrBtnBreak,
            this.tbrBtnStatusSeparator,
            this.btrBtnSortAsc,
            this.btrBtnSortDesc,
            this.btrBtnMoveLeft,
            this.btrBtnMoveRight,
            this.btrBtnWidthMore,
            this.btrBtnWidthLess,
            this.btrBtnHeightMore,
            this.btrBtnHeightLess,
            this.btrBtnNumersLess,
            this.btrBtnNumersMore,
            this.btrBtnAddRow,
            this.btrBtnGridSeparator,
            this.btrBtnZoomIn,
            this.btrBtnZoomOut,
            this.btrBtnZoomReset,
            this.btrGraphSeparatorSimple,
            this.btrBtnXY,
            this.btrBtnHist,
            this.btrBtnCriteria,
            this.btrBtnMatrix,
            this.btrBtnPicture,
            this.btrBtnRadar,
            this.btrBtnGraphSeparator,
            this.btrBtnAddInitialPoint,
            this.tbbViewModeSeparator,
            this.tbbViewModeGrid,
            this.tbbViewModeGridGraph,
            this.tbbViewModeGraph,
            this.tbbViewModeSeparator2,
            this.tbbViewModeTracks,
            this.tbbViewModeSeparator3,
            this.tbbGraphMode1,
            this.tbbGraphMode2,
            this.tbbGraphMode3,
            this.tbbGraphMode4,
            this.tbbGraphMode6,
            this.tbr2BtnFind,
            this.tbr2BtnFindSeparator,
            this.tbr2BtnMoveUp,
            this.tbr2BtnMoveDown,
            this.tbr2BtnMoveSeparator,
            this.btrConnectionEditor,
            this.tbr2BtnAddModel,
            this.tbr2BtnAddFileIn,
            this.tbr2BtnAddFileOut,
            this.tbr2BtnAddFileTransfer,
            this.tbr2BtnModelSeparator,
            this.tbr2BtnAddParamIn,
            this.tbr2BtnAddParamOut,
            this.tbr2BtnAddParamTransfer,
            this.tbr2BtnAddReferencePoint,
            this.tbr2BtnAddParamText,
            this.tbr2BtnSafeFiles,
            this.btrBtnFilters,
            this.btrClearAllProtocols,
            this.btrUseAlreadyCountedPoints,
            this.btrBtnHelp,
            this.btrPlm,
            this.btrPathReplacer,
            this.tsbSaveReport,
            this.tsbSendToServer});
            this.tbrToolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.tbrToolBar.Location = new System.Drawing.Point(0, 0);
            this.tbrToolBar.Name = "tbrToolBar";
            this.tbrToolBar.Padding = new System.Windows.Forms.Padding(1);
            this.tbrToolBar.Size = new System.Drawing.Size(1459, 64);
            this.tbrToolBar.TabIndex = 0;
            this.tbrToolBar.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tbrToolBar_ButtonClick);
            this.tbrToolBar.Resize += new System.EventHandler(this.tbrToolBar_Resize);
            // 
            // imgLstToolBar24
            // 
            this.imgLstToolBar24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstToolBar24.ImageStream")));
            this.imgLstToolBar24.TransparentColor = System.Drawing.Color.White;
            this.imgLstToolBar24.Images.SetKeyName(0, "ProjNew");
            this.imgLstToolBar24.Images.SetKeyName(1, "ProjOpen");
            this.imgLstToolBar24.Images.SetKeyName(2, "ProjSave");
            this.imgLstToolBar24.Images.SetKeyName(3, "ProjClose");
            this.imgLstToolBar24.Images.SetKeyName(4, "Print");
            this.imgLstToolBar24.Images.SetKeyName(5, "Cut");
            this.imgLstToolBar24.Images.SetKeyName(6, "Copy");
            this.imgLstToolBar24.Images.SetKeyName(7, "Insert");
            this.imgLstToolBar24.Images.SetKeyName(8, "Delete");
            this.imgLstToolBar24.Images.SetKeyName(9, "run_parametric");
            this.imgLstToolBar24.Images.SetKeyName(10, "run_optimization");
            this.imgLstToolBar24.Images.SetKeyName(11, "continue_optimization");
            this.imgLstToolBar24.Images.SetKeyName(12, "Stop");
            this.imgLstToolBar24.Images.SetKeyName(13, "GridSortAsc");
            this.imgLstToolBar24.Images.SetKeyName(14, "GridSortDesc");
            this.imgLstToolBar24.Images.SetKeyName(15, "MoveLeft");
            this.imgLstToolBar24.Images.SetKeyName(16, "MoveRight");
            this.imgLstToolBar24.Images.SetKeyName(17, "GridWidthMore");
            this.imgLstToolBar24.Images.SetKeyName(18, "GridWidthLess");
            this.imgLstToolBar24.Images.SetKeyName(19, "GridHeightMore");
            this.imgLstToolBar24.Images.SetKeyName(20, "GridHeightLess");
            this.imgLstToolBar24.Images.SetKeyName(21, "LessDecimalDigits");
            this.imgLstToolBar24.Images.SetKeyName(22, "MoreDecimalDigits");
            this.imgLstToolBar24.Images.SetKeyName(23, "Add");
            this.imgLstToolBar24.Images.SetKeyName(24, "ZoomIn");
            this.imgLstToolBar24.Images.SetKeyName(25, "ZoomOut");
            this.imgLstToolBar24.Images.SetKeyName(26, "ZoomReset");
            this.imgLstToolBar24.Images.SetKeyName(27, "GraphXY");
            this.imgLstToolBar24.Images.SetKeyName(28, "GraphHistogram");
            this.imgLstToolBar24.Images.SetKeyName(29, "GraphCriteria");
            this.imgLstToolBar24.Images.SetKeyName(30, "GraphMatrix");
            this.imgLstToolBar24.Images.SetKeyName(31, "GraphPicture");
            this.imgLstToolBar24.Images.SetKeyName(32, "Help");
            this.imgLstToolBar24.Images.SetKeyName(33, "Filter");
            this.imgLstToolBar24.Images.SetKeyName(34, "GraphN1");
            this.imgLstToolBar24.Images.SetKeyName(35, "GraphN2");
            this.imgLstToolBar24.Images.SetKeyName(36, "GraphN3");
            this.imgLstToolBar24.Images.SetKeyName(37, "GraphN4");
            this.imgLstToolBar24.Images.SetKeyName(38, "GraphN6");
            this.imgLstToolBar24.Images.SetKeyName(39, "Find");
            this.imgLstToolBar24.Images.SetKeyName(40, "MoveUp");
            this.imgLstToolBar24.Images.SetKeyName(41, "MoveDown");
            this.imgLstToolBar24.Images.SetKeyName(42, "Model");
            this.imgLstToolBar24.Images.SetKeyName(43, "AddFileIn");
            this.imgLstToolBar24.Images.SetKeyName(44, "AddFileOut");
            this.imgLstToolBar24.Images.SetKeyName(45, "AddFileTransfer");
            this.imgLstToolBar24.Images.SetKeyName(46, "AddParamIn");
            this.imgLstToolBar24.Images.SetKeyName(47, "AddParamOut");
            this.imgLstToolBar24.Images.SetKeyName(48, "AddParamTransfer");
            this.imgLstToolBar24.Images.SetKeyName(49, "AddReferencePoint");
            this.imgLstToolBar24.Images.SetKeyName(50, "AddParamText");
            this.imgLstToolBar24.Images.SetKeyName(51, "SafeFiles");
            this.imgLstToolBar24.Images.SetKeyName(52, "ParametricPointsGeneration");
            this.imgLstToolBar24.Images.SetKeyName(53, "ClearAllProtocols");
            this.imgLstToolBar24.Images.SetKeyName(54, "ConnectionEditor");
            this.imgLstToolBar24.Images.SetKeyName(55, "UseAlreadyCountedPoints");
            this.imgLstToolBar24.Images.SetKeyName(56, "CopyToParametric");
            this.imgLstToolBar24.Images.SetKeyName(57, "ColumnSettings");
            this.imgLstToolBar24.Images.SetKeyName(58, "RecalcPoint");
            this.imgLstToolBar24.Images.SetKeyName(59, "ColumnFormat");
            this.imgLstToolBar24.Images.SetKeyName(60, "Export");
            this.imgLstToolBar24.Images.SetKeyName(61, "Properties");
            this.imgLstToolBar24.Images.SetKeyName(62, "CopyToInitialPoints");
            this.imgLstToolBar24.Images.SetKeyName(63, "Refresh");
            this.imgLstToolBar24.Images.SetKeyName(64, "Radar");
            this.imgLstToolBar24.Images.SetKeyName(65, "47.png");
            this.imgLstToolBar24.Images.SetKeyName(66, "ModelSSH");
            this.imgLstToolBar24.Images.SetKeyName(67, "59.png");
            this.imgLstToolBar24.Images.SetKeyName(68, "ParamTransDstXfromX");
            this.imgLstToolBar24.Images.SetKeyName(69, "ParamTransDstXfromy");
            this.imgLstToolBar24.Images.SetKeyName(70, "Plm");
            this.imgLstToolBar24.Images.SetKeyName(71, "PathReplace");
            this.imgLstToolBar24.Images.SetKeyName(72, "43.png");
            // 
            // tbrBntProjNew
            // 
            this.tbrBntProjNew.AutoSize = false;
            this.tbrBntProjNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBntProjNew.Image = global::nmMain.Properties.Resources._1;
            this.tbrBntProjNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBntProjNew.Name = "tbrBntProjNew";
            this.tbrBntProjNew.Size = new System.Drawing.Size(30, 28);
            this.tbrBntProjNew.ToolTipText = "Новый проект";
            // 
            // tbrBntProjOpen
            // 
            this.tbrBntProjOpen.AutoSize = false;
            this.tbrBntProjOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBntProjOpen.Image = global::nmMain.Properties.Resources._2;
            this.tbrBntProjOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBntProjOpen.Name = "tbrBntProjOpen";
            this.tbrBntProjOpen.Size = new System.Drawing.Size(30, 28);
            this.tbrBntProjOpen.ToolTipText = "Открыть проект";
            // 
            // tbrBtnProjSave
            // 
            this.tbrBtnProjSave.AutoSize = false;
            this.tbrBtnProjSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnProjSave.Image = global::nmMain.Properties.Resources._3;
            this.tbrBtnProjSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnProjSave.Name = "tbrBtnProjSave";
            this.tbrBtnProjSave.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnProjSave.ToolTipText = "Сохранить проект";
            // 
            // tbrBntProjClose
            // 
            this.tbrBntProjClose.AutoSize = false;
            this.tbrBntProjClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBntProjClose.Image = global::nmMain.Properties.Resources._4;
            this.tbrBntProjClose.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBntProjClose.Name = "tbrBntProjClose";
            this.tbrBntProjClose.Size = new System.Drawing.Size(30, 28);
            this.tbrBntProjClose.ToolTipText = "Закрыть проект";
            // 
            // tbrBtnPrint
            // 
            this.tbrBtnPrint.AutoSize = false;
            this.tbrBtnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnPrint.Image = global::nmMain.Properties.Resources._5;
            this.tbrBtnPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnPrint.Name = "tbrBtnPrint";
            this.tbrBtnPrint.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnPrint.ToolTipText = "Печать";
            // 
            // tbrBtnFileSeparator
            // 
            this.tbrBtnFileSeparator.Name = "tbrBtnFileSeparator";
            this.tbrBtnFileSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // tbrBtnCut
            // 
            this.tbrBtnCut.AutoSize = false;
            this.tbrBtnCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnCut.Image = global::nmMain.Properties.Resources._6;
            this.tbrBtnCut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnCut.Name = "tbrBtnCut";
            this.tbrBtnCut.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnCut.ToolTipText = "Вырезать";
            // 
            // tbrBtnCopy
            // 
            this.tbrBtnCopy.AutoSize = false;
            this.tbrBtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnCopy.Image = global::nmMain.Properties.Resources._7;
            this.tbrBtnCopy.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnCopy.Name = "tbrBtnCopy";
            this.tbrBtnCopy.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnCopy.ToolTipText = "Копировать";
            // 
            // tbrBtnInsert
            // 
            this.tbrBtnInsert.AutoSize = false;
            this.tbrBtnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnInsert.Image = global::nmMain.Properties.Resources._8;
            this.tbrBtnInsert.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnInsert.Name = "tbrBtnInsert";
            this.tbrBtnInsert.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnInsert.ToolTipText = "Вставить";
            // 
            // tbrBtnDelete
            // 
            this.tbrBtnDelete.AutoSize = false;
            this.tbrBtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnDelete.Image = global::nmMain.Properties.Resources._9;
            this.tbrBtnDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnDelete.Name = "tbrBtnDelete";
            this.tbrBtnDelete.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnDelete.ToolTipText = "Удалить";
            // 
            // tbrBtnEditSeparator
            // 
            this.tbrBtnEditSeparator.Name = "tbrBtnEditSeparator";
            this.tbrBtnEditSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // tbrBtnParametricStudioRun
            // 
            this.tbrBtnParametricStudioRun.AutoSize = false;
            this.tbrBtnParametricStudioRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnParametricStudioRun.Image = global::nmMain.Properties.Resources.старт_параметрии_24_3;
            this.tbrBtnParametricStudioRun.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnParametricStudioRun.Name = "tbrBtnParametricStudioRun";
            this.tbrBtnParametricStudioRun.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnParametricStudioRun.ToolTipText = "Начать расчет для параметрического исследования";
            // 
            // tbrBtnTaskRun
            // 
            this.tbrBtnTaskRun.AutoSize = false;
            this.tbrBtnTaskRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnTaskRun.Image = global::nmMain.Properties.Resources._11;
            this.tbrBtnTaskRun.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnTaskRun.Name = "tbrBtnTaskRun";
            this.tbrBtnTaskRun.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnTaskRun.ToolTipText = "Запустить задачу на расчет";
            // 
            // tbrBtnBreak
            // 
            this.tbrBtnBreak.AutoSize = false;
            this.tbrBtnBreak.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbrBtnBreak.Image = global::nmMain.Properties.Resources._12;
            this.tbrBtnBreak.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbrBtnBreak.Name = "tbrBtnBreak";
            this.tbrBtnBreak.Size = new System.Drawing.Size(30, 28);
            this.tbrBtnBreak.ToolTipText = "Прервать расчет";
            // 
            // tbrBtnStatusSeparator
            // 
            this.tbrBtnStatusSeparator.Name = "tbrBtnStatusSeparator";
            this.tbrBtnStatusSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // btrBtnSortAsc
            // 
            this.btrBtnSortAsc.AutoSize = false;
            this.btrBtnSortAsc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnSortAsc.Image = global::nmMain.Properties.Resources._14;
            this.btrBtnSortAsc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnSortAsc.Name = "btrBtnSortAsc";
            this.btrBtnSortAsc.Size = new System.Drawing.Size(30, 28);
            this.btrBtnSortAsc.ToolTipText = "Сортировать по возрастанию";
            // 
            // btrBtnSortDesc
            // 
            this.btrBtnSortDesc.AutoSize = false;
            this.btrBtnSortDesc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnSortDesc.Image = global::nmMain.Properties.Resources._15;
            this.btrBtnSortDesc.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnSortDesc.Name = "btrBtnSortDesc";
            this.btrBtnSortDesc.Size = new System.Drawing.Size(30, 28);
            this.btrBtnSortDesc.ToolTipText = "Сортировать по убыванию";
            // 
            // btrBtnMoveLeft
            // 
            this.btrBtnMoveLeft.AutoSize = false;
            this.btrBtnMoveLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnMoveLeft.Image = global::nmMain.Properties.Resources._16;
            this.btrBtnMoveLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnMoveLeft.Name = "btrBtnMoveLeft";
            this.btrBtnMoveLeft.Size = new System.Drawing.Size(30, 28);
            this.btrBtnMoveLeft.ToolTipText = "Передвинуть влево";
            // 
            // btrBtnMoveRight
            // 
            this.btrBtnMoveRight.AutoSize = false;
            this.btrBtnMoveRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnMoveRight.Image = global::nmMain.Properties.Resources._17;
            this.btrBtnMoveRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnMoveRight.Name = "btrBtnMoveRight";
            this.btrBtnMoveRight.Size = new System.Drawing.Size(30, 28);
            this.btrBtnMoveRight.ToolTipText = "Передвинуть вправо";
            // 
            // btrBtnWidthMore
            // 
            this.btrBtnWidthMore.AutoSize = false;
            this.btrBtnWidthMore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnWidthMore.Image = global::nmMain.Properties.Resources._18;
            this.btrBtnWidthMore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnWidthMore.Name = "btrBtnWidthMore";
            this.btrBtnWidthMore.Size = new System.Drawing.Size(30, 28);
            this.btrBtnWidthMore.ToolTipText = "Увеличить ширину колонки";
            // 
            // btrBtnWidthLess
            // 
            this.btrBtnWidthLess.AutoSize = false;
            this.btrBtnWidthLess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnWidthLess.Image = global::nmMain.Properties.Resources._19;
            this.btrBtnWidthLess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnWidthLess.Name = "btrBtnWidthLess";
            this.btrBtnWidthLess.Size = new System.Drawing.Size(30, 28);
            this.btrBtnWidthLess.ToolTipText = "Уменьшить ширину колонки";
            // 
            // btrBtnHeightMore
            // 
            this.btrBtnHeightMore.AutoSize = false;
            this.btrBtnHeightMore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnHeightMore.Image = global::nmMain.Properties.Resources._20;
            this.btrBtnHeightMore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnHeightMore.Name = "btrBtnHeightMore";
            this.btrBtnHeightMore.Size = new System.Drawing.Size(30, 28);
            this.btrBtnHeightMore.ToolTipText = "Увеличить высоту колонки";
            // 
            // btrBtnHeightLess
            // 
            this.btrBtnHeightLess.AutoSize = false;
            this.btrBtnHeightLess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnHeightLess.Image = global::nmMain.Properties.Resources._21;
            this.btrBtnHeightLess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnHeightLess.Name = "btrBtnHeightLess";
            this.btrBtnHeightLess.Size = new System.Drawing.Size(30, 28);
            this.btrBtnHeightLess.ToolTipText = "Уменьшить высоту колонки";
            // 
            // btrBtnNumersLess
            // 
            this.btrBtnNumersLess.AutoSize = false;
            this.btrBtnNumersLess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnNumersLess.Image = global::nmMain.Properties.Resources._22;
            this.btrBtnNumersLess.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnNumersLess.Name = "btrBtnNumersLess";
            this.btrBtnNumersLess.Size = new System.Drawing.Size(30, 28);
            this.btrBtnNumersLess.ToolTipText = "Количество значащих цифр меньше";
            // 
            // btrBtnNumersMore
            // 
            this.btrBtnNumersMore.AutoSize = false;
            this.btrBtnNumersMore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnNumersMore.Image = global::nmMain.Properties.Resources._23;
            this.btrBtnNumersMore.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnNumersMore.Name = "btrBtnNumersMore";
            this.btrBtnNumersMore.Size = new System.Drawing.Size(30, 28);
            this.btrBtnNumersMore.ToolTipText = "Количество значащих цифр больше";
            // 
            // btrBtnAddRow
            // 
            this.btrBtnAddRow.AutoSize = false;
            this.btrBtnAddRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnAddRow.Image = global::nmMain.Properties.Resources._24;
            this.btrBtnAddRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnAddRow.Name = "btrBtnAddRow";
            this.btrBtnAddRow.Size = new System.Drawing.Size(30, 28);
            this.btrBtnAddRow.ToolTipText = "Добавить строку (в начальные точки, в параметрические исследования, в синтетики)";
            // 
            // btrBtnGridSeparator
            // 
            this.btrBtnGridSeparator.Name = "btrBtnGridSeparator";
            this.btrBtnGridSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // btrBtnZoomIn
            // 
            this.btrBtnZoomIn.AutoSize = false;
            this.btrBtnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnZoomIn.Image = global::nmMain.Properties.Resources._28;
            this.btrBtnZoomIn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnZoomIn.Name = "btrBtnZoomIn";
            this.btrBtnZoomIn.Size = new System.Drawing.Size(30, 28);
            this.btrBtnZoomIn.ToolTipText = "Масштаб больше";
            // 
            // btrBtnZoomOut
            // 
            this.btrBtnZoomOut.AutoSize = false;
            this.btrBtnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnZoomOut.Image = global::nmMain.Properties.Resources._29;
            this.btrBtnZoomOut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnZoomOut.Name = "btrBtnZoomOut";
            this.btrBtnZoomOut.Size = new System.Drawing.Size(30, 28);
            this.btrBtnZoomOut.ToolTipText = "Масштаб меньше";
            // 
            // btrBtnZoomReset
            // 
            this.btrBtnZoomReset.AutoSize = false;
            this.btrBtnZoomReset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnZoomReset.Image = global::nmMain.Properties.Resources._30;
            this.btrBtnZoomReset.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnZoomReset.Name = "btrBtnZoomReset";
            this.btrBtnZoomReset.Size = new System.Drawing.Size(30, 28);
            this.btrBtnZoomReset.ToolTipText = "Масштаб по умолчанию";
            // 
            // btrGraphSeparatorSimple
            // 
            this.btrGraphSeparatorSimple.Name = "btrGraphSeparatorSimple";
            this.btrGraphSeparatorSimple.Size = new System.Drawing.Size(6, 23);
            // 
            // btrBtnXY
            // 
            this.btrBtnXY.AutoSize = false;
            this.btrBtnXY.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnXY.Image = global::nmMain.Properties.Resources._31;
            this.btrBtnXY.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnXY.Name = "btrBtnXY";
            this.btrBtnXY.Size = new System.Drawing.Size(30, 28);
            this.btrBtnXY.ToolTipText = "Переключить на график XY";
            // 
            // btrBtnHist
            // 
            this.btrBtnHist.AutoSize = false;
            this.btrBtnHist.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnHist.Image = global::nmMain.Properties.Resources._32;
            this.btrBtnHist.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnHist.Name = "btrBtnHist";
            this.btrBtnHist.Size = new System.Drawing.Size(30, 28);
            this.btrBtnHist.ToolTipText = "Переключить на гистограмму";
            // 
            // btrBtnCriteria
            // 
            this.btrBtnCriteria.AutoSize = false;
            this.btrBtnCriteria.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnCriteria.Image = global::nmMain.Properties.Resources._33;
            this.btrBtnCriteria.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnCriteria.Name = "btrBtnCriteria";
            this.btrBtnCriteria.Size = new System.Drawing.Size(30, 28);
            // 
            // btrBtnMatrix
            // 
            this.btrBtnMatrix.AutoSize = false;
            this.btrBtnMatrix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnMatrix.Image = global::nmMain.Properties.Resources._34;
            this.btrBtnMatrix.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnMatrix.Name = "btrBtnMatrix";
            this.btrBtnMatrix.Size = new System.Drawing.Size(30, 28);
            this.btrBtnMatrix.ToolTipText = "Переключить на матрицу";
            // 
            // btrBtnPicture
            // 
            this.btrBtnPicture.AutoSize = false;
            this.btrBtnPicture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnPicture.Image = global::nmMain.Properties.Resources._35;
            this.btrBtnPicture.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnPicture.Name = "btrBtnPicture";
            this.btrBtnPicture.Size = new System.Drawing.Size(30, 28);
            // 
            // btrBtnRadar
            // 
            this.btrBtnRadar.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnRadar.Image = ((System.Drawing.Image)(resources.GetObject("btrBtnRadar.Image")));
            this.btrBtnRadar.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btrBtnRadar.Name = "btrBtnRadar";
            this.btrBtnRadar.Size = new System.Drawing.Size(29, 28);
            this.btrBtnRadar.Text = "toolStripButton1";
            // 
            // btrBtnGraphSeparator
            // 
            this.btrBtnGraphSeparator.Name = "btrBtnGraphSeparator";
            this.btrBtnGraphSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // btrBtnAddInitialPoint
            // 
            this.btrBtnAddInitialPoint.AutoSize = false;
            this.btrBtnAddInitialPoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnAddInitialPoint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnAddInitialPoint.Name = "btrBtnAddInitialPoint";
            this.btrBtnAddInitialPoint.Size = new System.Drawing.Size(30, 28);
            this.btrBtnAddInitialPoint.ToolTipText = "Добавить начальную точку из протокола";
            this.btrBtnAddInitialPoint.Visible = false;
            // 
            // tbbViewModeSeparator
            // 
            this.tbbViewModeSeparator.Name = "tbbViewModeSeparator";
            this.tbbViewModeSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // tbbViewModeGrid
            // 
            this.tbbViewModeGrid.AutoSize = false;
            this.tbbViewModeGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbViewModeGrid.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbViewModeGrid.Name = "tbbViewModeGrid";
            this.tbbViewModeGrid.Size = new System.Drawing.Size(30, 28);
            this.tbbViewModeGrid.Visible = false;
            // 
            // tbbViewModeGridGraph
            // 
            this.tbbViewModeGridGraph.AutoSize = false;
            this.tbbViewModeGridGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbViewModeGridGraph.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbViewModeGridGraph.Name = "tbbViewModeGridGraph";
            this.tbbViewModeGridGraph.Size = new System.Drawing.Size(30, 28);
            this.tbbViewModeGridGraph.Visible = false;
            // 
            // tbbViewModeGraph
            // 
            this.tbbViewModeGraph.AutoSize = false;
            this.tbbViewModeGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbViewModeGraph.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbViewModeGraph.Name = "tbbViewModeGraph";
            this.tbbViewModeGraph.Size = new System.Drawing.Size(30, 28);
            this.tbbViewModeGraph.Visible = false;
            // 
            // tbbViewModeSeparator2
            // 
            this.tbbViewModeSeparator2.Name = "tbbViewModeSeparator2";
            this.tbbViewModeSeparator2.Size = new System.Drawing.Size(6, 23);
            this.tbbViewModeSeparator2.Visible = false;
            // 
            // tbbViewModeTracks
            // 
            this.tbbViewModeTracks.AutoSize = false;
            this.tbbViewModeTracks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbViewModeTracks.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbViewModeTracks.Name = "tbbViewModeTracks";
            this.tbbViewModeTracks.Size = new System.Drawing.Size(30, 28);
            this.tbbViewModeTracks.Visible = false;
            // 
            // tbbViewModeSeparator3
            // 
            this.tbbViewModeSeparator3.Name = "tbbViewModeSeparator3";
            this.tbbViewModeSeparator3.Size = new System.Drawing.Size(6, 23);
            this.tbbViewModeSeparator3.Visible = false;
            // 
            // tbbGraphMode1
            // 
            this.tbbGraphMode1.AutoSize = false;
            this.tbbGraphMode1.Checked = true;
            this.tbbGraphMode1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tbbGraphMode1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbGraphMode1.Image = global::nmMain.Properties.Resources._36;
            this.tbbGraphMode1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbGraphMode1.Name = "tbbGraphMode1";
            this.tbbGraphMode1.Size = new System.Drawing.Size(30, 28);
            // 
            // tbbGraphMode2
            // 
            this.tbbGraphMode2.AutoSize = false;
            this.tbbGraphMode2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbGraphMode2.Image = global::nmMain.Properties.Resources._37;
            this.tbbGraphMode2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbGraphMode2.Name = "tbbGraphMode2";
            this.tbbGraphMode2.Size = new System.Drawing.Size(30, 28);
            // 
            // tbbGraphMode3
            // 
            this.tbbGraphMode3.AutoSize = false;
            this.tbbGraphMode3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbGraphMode3.Image = global::nmMain.Properties.Resources._38;
            this.tbbGraphMode3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbGraphMode3.Name = "tbbGraphMode3";
            this.tbbGraphMode3.Size = new System.Drawing.Size(30, 28);
            // 
            // tbbGraphMode4
            // 
            this.tbbGraphMode4.AutoSize = false;
            this.tbbGraphMode4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbGraphMode4.Image = global::nmMain.Properties.Resources._39;
            this.tbbGraphMode4.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbGraphMode4.Name = "tbbGraphMode4";
            this.tbbGraphMode4.Size = new System.Drawing.Size(30, 28);
            // 
            // tbbGraphMode6
            // 
            this.tbbGraphMode6.AutoSize = false;
            this.tbbGraphMode6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbbGraphMode6.Image = global::nmMain.Properties.Resources._40;
            this.tbbGraphMode6.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbbGraphMode6.Name = "tbbGraphMode6";
            this.tbbGraphMode6.Size = new System.Drawing.Size(30, 28);
            // 
            // tbr2BtnFind
            // 
            this.tbr2BtnFind.AutoSize = false;
            this.tbr2BtnFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnFind.Image = global::nmMain.Properties.Resources._25;
            this.tbr2BtnFind.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnFind.Name = "tbr2BtnFind";
            this.tbr2BtnFind.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnFind.ToolTipText = "Поиск строки";
            // 
            // tbr2BtnFindSeparator
            // 
            this.tbr2BtnFindSeparator.Name = "tbr2BtnFindSeparator";
            this.tbr2BtnFindSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // tbr2BtnMoveUp
            // 
            this.tbr2BtnMoveUp.AutoSize = false;
            this.tbr2BtnMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnMoveUp.Image = global::nmMain.Properties.Resources._26;
            this.tbr2BtnMoveUp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnMoveUp.Name = "tbr2BtnMoveUp";
            this.tbr2BtnMoveUp.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnMoveUp.ToolTipText = "передвинуть вверх";
            // 
            // tbr2BtnMoveDown
            // 
            this.tbr2BtnMoveDown.AutoSize = false;
            this.tbr2BtnMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnMoveDown.Image = global::nmMain.Properties.Resources._27;
            this.tbr2BtnMoveDown.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnMoveDown.Name = "tbr2BtnMoveDown";
            this.tbr2BtnMoveDown.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnMoveDown.ToolTipText = "передвинуть вниз";
            // 
            // tbr2BtnMoveSeparator
            // 
            this.tbr2BtnMoveSeparator.Name = "tbr2BtnMoveSeparator";
            this.tbr2BtnMoveSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // btrConnectionEditor
            // 
            this.btrConnectionEditor.AutoSize = false;
            this.btrConnectionEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrConnectionEditor.Image = global::nmMain.Properties.Resources._46;
            this.btrConnectionEditor.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrConnectionEditor.Name = "btrConnectionEditor";
            this.btrConnectionEditor.Size = new System.Drawing.Size(30, 28);
            // 
            // tbr2BtnAddModel
            // 
            this.tbr2BtnAddModel.AutoSize = false;
            this.tbr2BtnAddModel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddModel.Image = global::nmMain.Properties.Resources._57;
            this.tbr2BtnAddModel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddModel.Name = "tbr2BtnAddModel";
            this.tbr2BtnAddModel.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddModel.ToolTipText = "Добавить модель";
            // 
            // tbr2BtnAddFileIn
            // 
            this.tbr2BtnAddFileIn.AutoSize = false;
            this.tbr2BtnAddFileIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddFileIn.Image = global::nmMain.Properties.Resources._48;
            this.tbr2BtnAddFileIn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddFileIn.Name = "tbr2BtnAddFileIn";
            this.tbr2BtnAddFileIn.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddFileIn.ToolTipText = "Добавить входной файл";
            // 
            // tbr2BtnAddFileOut
            // 
            this.tbr2BtnAddFileOut.AutoSize = false;
            this.tbr2BtnAddFileOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddFileOut.Image = global::nmMain.Properties.Resources._49;
            this.tbr2BtnAddFileOut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddFileOut.Name = "tbr2BtnAddFileOut";
            this.tbr2BtnAddFileOut.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddFileOut.ToolTipText = "Добавить выходной файл";
            // 
            // tbr2BtnAddFileTransfer
            // 
            this.tbr2BtnAddFileTransfer.AutoSize = false;
            this.tbr2BtnAddFileTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddFileTransfer.Image = global::nmMain.Properties.Resources._50;
            this.tbr2BtnAddFileTransfer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddFileTransfer.Name = "tbr2BtnAddFileTransfer";
            this.tbr2BtnAddFileTransfer.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddFileTransfer.ToolTipText = "добавить трансфер файл";
            // 
            // tbr2BtnModelSeparator
            // 
            this.tbr2BtnModelSeparator.Name = "tbr2BtnModelSeparator";
            this.tbr2BtnModelSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // tbr2BtnAddParamIn
            // 
            this.tbr2BtnAddParamIn.AutoSize = false;
            this.tbr2BtnAddParamIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddParamIn.Image = global::nmMain.Properties.Resources._51;
            this.tbr2BtnAddParamIn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddParamIn.Name = "tbr2BtnAddParamIn";
            this.tbr2BtnAddParamIn.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddParamIn.ToolTipText = "Добавить входной параметр";
            // 
            // tbr2BtnAddParamOut
            // 
            this.tbr2BtnAddParamOut.AutoSize = false;
            this.tbr2BtnAddParamOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddParamOut.Image = global::nmMain.Properties.Resources._53;
            this.tbr2BtnAddParamOut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddParamOut.Name = "tbr2BtnAddParamOut";
            this.tbr2BtnAddParamOut.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddParamOut.ToolTipText = "Добавить отклик";
            // 
            // tbr2BtnAddParamTransfer
            // 
            this.tbr2BtnAddParamTransfer.AutoSize = false;
            this.tbr2BtnAddParamTransfer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddParamTransfer.Image = global::nmMain.Properties.Resources._54;
            this.tbr2BtnAddParamTransfer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddParamTransfer.Name = "tbr2BtnAddParamTransfer";
            this.tbr2BtnAddParamTransfer.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddParamTransfer.ToolTipText = "Добавить трансфер";
            // 
            // tbr2BtnAddReferencePoint
            // 
            this.tbr2BtnAddReferencePoint.AutoSize = false;
            this.tbr2BtnAddReferencePoint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddReferencePoint.Image = global::nmMain.Properties.Resources._55;
            this.tbr2BtnAddReferencePoint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddReferencePoint.Name = "tbr2BtnAddReferencePoint";
            this.tbr2BtnAddReferencePoint.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddReferencePoint.ToolTipText = "добавить reference point";
            // 
            // tbr2BtnAddParamText
            // 
            this.tbr2BtnAddParamText.AutoSize = false;
            this.tbr2BtnAddParamText.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnAddParamText.Image = global::nmMain.Properties.Resources._56;
            this.tbr2BtnAddParamText.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnAddParamText.Name = "tbr2BtnAddParamText";
            this.tbr2BtnAddParamText.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnAddParamText.ToolTipText = "Добавить текстовый параметр";
            // 
            // tbr2BtnSafeFiles
            // 
            this.tbr2BtnSafeFiles.AutoSize = false;
            this.tbr2BtnSafeFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbr2BtnSafeFiles.Image = global::nmMain.Properties.Resources._52;
            this.tbr2BtnSafeFiles.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tbr2BtnSafeFiles.Name = "tbr2BtnSafeFiles";
            this.tbr2BtnSafeFiles.Size = new System.Drawing.Size(30, 28);
            this.tbr2BtnSafeFiles.ToolTipText = "Показать диалог для настройки хранимых файлов модели";
            // 
            // btrBtnFilters
            // 
            this.btrBtnFilters.AutoSize = false;
            this.btrBtnFilters.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnFilters.Image = global::nmMain.Properties.Resources._41;
            this.btrBtnFilters.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnFilters.Name = "btrBtnFilters";
            this.btrBtnFilters.Size = new System.Drawing.Size(30, 28);
            this.btrBtnFilters.ToolTipText = "Фильтры";
            // 
            // btrClearAllProtocols
            // 
            this.btrClearAllProtocols.AutoSize = false;
            this.btrClearAllProtocols.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrClearAllProtocols.Image = global::nmMain.Properties.Resources._42;
            this.btrClearAllProtocols.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrClearAllProtocols.Name = "btrClearAllProtocols";
            this.btrClearAllProtocols.Size = new System.Drawing.Size(30, 28);
            this.btrClearAllProtocols.ToolTipText = "Clear all protocols";
            // 
            // btrUseAlreadyCountedPoints
            // 
            this.btrUseAlreadyCountedPoints.AutoSize = false;
            this.btrUseAlreadyCountedPoints.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrUseAlreadyCountedPoints.Image = global::nmMain.Properties.Resources._43_v2_off;
            this.btrUseAlreadyCountedPoints.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrUseAlreadyCountedPoints.Name = "btrUseAlreadyCountedPoints";
            this.btrUseAlreadyCountedPoints.Size = new System.Drawing.Size(30, 28);
            // 
            // btrBtnHelp
            // 
            this.btrBtnHelp.AutoSize = false;
            this.btrBtnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrBtnHelp.Image = global::nmMain.Properties.Resources._44;
            this.btrBtnHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrBtnHelp.Name = "btrBtnHelp";
            this.btrBtnHelp.Size = new System.Drawing.Size(30, 28);
            this.btrBtnHelp.ToolTipText = "Справка";
            // 
            // btrPlm
            // 
            this.btrPlm.AutoSize = false;
            this.btrPlm.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrPlm.Image = global::nmMain.Properties.Resources.plm2;
            this.btrPlm.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrPlm.Name = "btrPlm";
            this.btrPlm.Size = new System.Drawing.Size(30, 28);
            this.btrPlm.ToolTipText = "PLM. Управление требованиями";
            // 
            // btrPathReplacer
            // 
            this.btrPathReplacer.AutoSize = false;
            this.btrPathReplacer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btrPathReplacer.Enabled = false;
            this.btrPathReplacer.Image = global::nmMain.Properties.Resources.find_replace_black_24;
            this.btrPathReplacer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btrPathReplacer.Name = "btrPathReplacer";
            this.btrPathReplacer.Size = new System.Drawing.Size(30, 28);
            this.btrPathReplacer.ToolTipText = "Заменить пути к файлам проекта";
            this.btrPathReplacer.Visible = false;
            // 
            // tsbSaveReport
            // 
            this.tsbSaveReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSaveReport.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveReport.Image")));
            this.tsbSaveReport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveReport.Name = "tsbSaveReport";
            this.tsbSaveReport.Size = new System.Drawing.Size(29, 28);
            this.tsbSaveReport.Text = "S";
            this.tsbSaveReport.ToolTipText = "Выгрузить отчет";
            // 
            // pnlLeftOffset
            // 
            this.pnlLeftOffset.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeftOffset.Location = new System.Drawing.Point(0, 0);
            this.pnlLeftOffset.Name = "pnlLeftOffset";
            this.pnlLeftOffset.Size = new System.Drawing.Size(3, 813);
            this.pnlLeftOffset.TabIndex = 13;
            // 
            // sbrStatusBar
            // 
            this.sbrStatusBar.Location = new System.Drawing.Point(0, 1002);
            this.sbrStatusBar.Name = "sbrStatusBar";
            this.sbrStatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.sbrCurrentMsg,
            this.sbrPnlPrgrssBar,
            this.sbrPnlMisc,
            this.sbrPnlPareto,
            this.sbrPnlCpuCount,
            this.sbrDinamicMinimizeMode,
            this.sbrPnlInfo,
            this.sbrPnlDesc,
            this.sbrPnlProjInfo});
            this.sbrStatusBar.ShowPanels = true;
            this.sbrStatusBar.Size = new System.Drawing.Size(1794, 18);
            this.sbrStatusBar.TabIndex = 2;
            this.sbrStatusBar.DrawItem += new System.Windows.Forms.StatusBarDrawItemEventHandler(this.sbrStatusBar_DrawItem);
            this.sbrStatusBar.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.sbrStatusBar_PanelClick);
            // 
            // sbrCurrentMsg
            // 
            this.sbrCurrentMsg.Name = "sbrCurrentMsg";
            this.sbrCurrentMsg.Text = "sbrCurrentMsg";
            // 
            // sbrPnlPrgrssBar
            // 
            this.sbrPnlPrgrssBar.MinWidth = 0;
            this.sbrPnlPrgrssBar.Name = "sbrPnlPrgrssBar";
            this.sbrPnlPrgrssBar.Style = System.Windows.Forms.StatusBarPanelStyle.OwnerDraw;
            this.sbrPnlPrgrssBar.Text = "sbrPnlPrgrssBar";
            this.sbrPnlPrgrssBar.Width = 120;
            // 
            // sbrPnlMisc
            // 
            this.sbrPnlMisc.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbrPnlMisc.MinWidth = 0;
            this.sbrPnlMisc.Name = "sbrPnlMisc";
            this.sbrPnlMisc.Text = "sbrPnlMisc";
            this.sbrPnlMisc.Width = 80;
            // 
            // sbrPnlPareto
            // 
            this.sbrPnlPareto.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbrPnlPareto.MinWidth = 0;
            this.sbrPnlPareto.Name = "sbrPnlPareto";
            this.sbrPnlPareto.Text = "sbrPnlPareto";
            this.sbrPnlPareto.Width = 92;
            // 
            // sbrPnlCpuCount
            // 
            this.sbrPnlCpuCount.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbrPnlCpuCount.MinWidth = 0;
            this.sbrPnlCpuCount.Name = "sbrPnlCpuCount";
            this.sbrPnlCpuCount.Text = "sbrPnlCpuCount";
            this.sbrPnlCpuCount.Width = 113;
            // 
            // sbrDinamicMinimizeMode
            // 
            this.sbrDinamicMinimizeMode.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbrDinamicMinimizeMode.Name = "sbrDinamicMinimizeMode";
            this.sbrDinamicMinimizeMode.Text = "sbrDinamicMinimizeMode";
            this.sbrDinamicMinimizeMode.Width = 168;
            // 
            // sbrPnlInfo
            // 
            this.sbrPnlInfo.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbrPnlInfo.MinWidth = 0;
            this.sbrPnlInfo.Name = "sbrPnlInfo";
            this.sbrPnlInfo.Text = "sbrPnlInfo";
            this.sbrPnlInfo.Width = 75;
            // 
            // sbrPnlDesc
            // 
            this.sbrPnlDesc.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.sbrPnlDesc.Name = "sbrPnlDesc";
            this.sbrPnlDesc.Text = "sbrPnlDesc (всякие пояснения)";
            this.sbrPnlDesc.Width = 926;
            // 
            // sbrPnlProjInfo
            // 
            this.sbrPnlProjInfo.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbrPnlProjInfo.MinWidth = 0;
            this.sbrPnlProjInfo.Name = "sbrPnlProjInfo";
            this.sbrPnlProjInfo.Text = "sbrPnlProjInfo";
            this.sbrPnlProjInfo.Width = 99;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.nmDetailCtl1);
            this.pnlMain.Controls.Add(this.splMain);
            this.pnlMain.Controls.Add(this.nmNvgPnlCtl1);
            this.pnlMain.Controls.Add(this.spltDetail);
            this.pnlMain.Controls.Add(this.pnlLeftOffset);
            this.pnlMain.Controls.Add(this.splitterMessages);
            this.pnlMain.Controls.Add(this.pnlMessages);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 35);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1794, 967);
            this.pnlMain.TabIndex = 3;
            // 
            // nmDetailCtl1
            // 
            this.nmDetailCtl1.BackColor = System.Drawing.SystemColors.Control;
            this.nmDetailCtl1.CurrentNvgStatus = ((nmSharedConst.nmNvgState)(0));
            this.nmDetailCtl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmDetailCtl1.IsDirty = false;
            this.nmDetailCtl1.Location = new System.Drawing.Point(222, 3);
            this.nmDetailCtl1.Name = "nmDetailCtl1";
            this.nmDetailCtl1.Size = new System.Drawing.Size(1572, 810);
            this.nmDetailCtl1.TabIndex = 8;
            this.nmDetailCtl1.DialogShowAbnormalPointInfo += new nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler(this.nmDetailCtl1_DialogShowAbnormalPointInfo);
            this.nmDetailCtl1.CalculatedTaskCopied += new nmShared.EventHandlerCalculatedTaskCopied(this.nmDetailCtl1_CalculatedTaskCopied);
            this.nmDetailCtl1.ProjInfoChanged += new System.EventHandler(this.nmDetailCtl1_ProjInfoChanged);
            this.nmDetailCtl1.ProjViewChanged += new nmDetail.EventHandlerDetailViewInfo(this.nmDetailCtl1_ProjViewChanged);
            this.nmDetailCtl1.CalculatedTaskModified += new nmShared.EventHandlerCalculatedTaskModified(this.nmDetailCtl1_CalculatedTaskModified);
            this.nmDetailCtl1.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.nmDetailCtl1_BeforeProjParamCalc);
            this.nmDetailCtl1.hProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.nmDetailCtl1_hProjParamCalcNeed);
            this.nmDetailCtl1.RequestDoMainVerb += new nmSharedConst.EventHandlerRequestDoMainVerb(this.nmDetailCtl1_RequestDoMainVerb);
            this.nmDetailCtl1.BeforeActivateControl += new nmDetail.nmDetailCtl.BeforeActivateControlEventHandler(this.nmDetailCtl_BeforeActivateControl);
            this.nmDetailCtl1.OnControlMessage += new nmSharedConst.OnControlMessageEvent(this.Controls_OnControlMessage);
            // 
            // splMain
            // 
            this.splMain.BackColor = System.Drawing.SystemColors.ControlLight;
            this.splMain.Location = new System.Drawing.Point(219, 3);
            this.splMain.MinExtra = 250;
            this.splMain.MinSize = 100;
            this.splMain.Name = "splMain";
            this.splMain.Size = new System.Drawing.Size(3, 810);
            this.splMain.TabIndex = 7;
            this.splMain.TabStop = false;
            this.splMain.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splMain_SplitterMoved);
            // 
            // nmNvgPnlCtl1
            // 
            this.nmNvgPnlCtl1.AutoScroll = true;
            this.nmNvgPnlCtl1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.nmNvgPnlCtl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.nmNvgPnlCtl1.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.helpProvider.SetHelpNavigator(this.nmNvgPnlCtl1, System.Windows.Forms.HelpNavigator.Topic);
            this.nmNvgPnlCtl1.Location = new System.Drawing.Point(3, 3);
            this.nmNvgPnlCtl1.Margin = new System.Windows.Forms.Padding(0);
            this.nmNvgPnlCtl1.MaximumSize = new System.Drawing.Size(395, 0);
            this.nmNvgPnlCtl1.Name = "nmNvgPnlCtl1";
            this.helpProvider.SetShowHelp(this.nmNvgPnlCtl1, true);
            this.nmNvgPnlCtl1.Size = new System.Drawing.Size(216, 810);
            this.nmNvgPnlCtl1.TabIndex = 6;
            this.nmNvgPnlCtl1.ButtonClick += new nmNvgPnl.EventHandlerInt(this.nmNvgPnlCtl1_ButtonClick);
            this.nmNvgPnlCtl1.BeforeButtonClick += new nmWinControls.lornetroBeforeButtonClick(this.nmNvgPnlCtl1_BeforeButtonClick);
            this.nmNvgPnlCtl1.VisibleChanged += new System.EventHandler(this.nmNvgPnlCtl1_VisibleChanged);
            // 
            // spltDetail
            // 
            this.spltDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spltDetail.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.spltDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.spltDetail.Enabled = false;
            this.spltDetail.Location = new System.Drawing.Point(3, 0);
            this.spltDetail.Name = "spltDetail";
            this.spltDetail.Size = new System.Drawing.Size(1791, 3);
            this.spltDetail.TabIndex = 10;
            this.spltDetail.TabStop = false;
            // 
            // splitterMessages
            // 
            this.splitterMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterMessages.Location = new System.Drawing.Point(0, 813);
            this.splitterMessages.Name = "splitterMessages";
            this.splitterMessages.Size = new System.Drawing.Size(1794, 4);
            this.splitterMessages.TabIndex = 15;
            this.splitterMessages.TabStop = false;
            this.splitterMessages.Visible = false;
            // 
            // pnlMessages
            // 
            this.pnlMessages.Controls.Add(this.lblMessagesHide);
            this.pnlMessages.Controls.Add(this.wbMessages);
            this.pnlMessages.Controls.Add(this.toolBarMessages);
            this.pnlMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlMessages.Location = new System.Drawing.Point(0, 817);
            this.pnlMessages.Name = "pnlMessages";
            this.pnlMessages.Size = new System.Drawing.Size(1794, 150);
            this.pnlMessages.TabIndex = 14;
            this.pnlMessages.Visible = false;
            // 
            // lblMessagesHide
            // 
            this.lblMessagesHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessagesHide.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblMessagesHide.ImeMode = System.Windows.Forms.ImeMode.On;
            this.lblMessagesHide.Location = new System.Drawing.Point(1773, 1);
            this.lblMessagesHide.Name = "lblMessagesHide";
            this.lblMessagesHide.Size = new System.Drawing.Size(20, 20);
            this.lblMessagesHide.TabIndex = 94;
            this.lblMessagesHide.Text = "x";
            this.lblMessagesHide.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMessagesHide.Click += new System.EventHandler(this.lblMessagesHide_Click);
            // 
            // wbMessages
            // 
            this.wbMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbMessages.Location = new System.Drawing.Point(0, 27);
            this.wbMessages.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbMessages.Name = "wbMessages";
            this.wbMessages.Size = new System.Drawing.Size(1794, 123);
            this.wbMessages.TabIndex = 93;
            // 
            // toolBarMessages
            // 
            this.toolBarMessages.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolBarMessages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsRepeatInspection,
            this.toolStripSeparator1,
            this.tsShowErrors,
            this.tsShowWarnings,
            this.tsShowInformations,
            this.toolStripSeparator2,
            this.tsSend});
            this.toolBarMessages.Location = new System.Drawing.Point(0, 0);
            this.toolBarMessages.Name = "toolBarMessages";
            this.toolBarMessages.Size = new System.Drawing.Size(1794, 27);
            this.toolBarMessages.TabIndex = 92;
            this.toolBarMessages.Text = "toolStrip1";
            // 
            // tsRepeatInspection
            // 
            this.tsRepeatInspection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsRepeatInspection.Image = global::nmMain.Properties.Resources.black_loop;
            this.tsRepeatInspection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsRepeatInspection.Name = "tsRepeatInspection";
            this.tsRepeatInspection.Size = new System.Drawing.Size(29, 24);
            this.tsRepeatInspection.ToolTipText = "Выполнить расширенную проверку состояния";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // tsShowErrors
            // 
            this.tsShowErrors.BackColor = System.Drawing.SystemColors.Control;
            this.tsShowErrors.Checked = true;
            this.tsShowErrors.CheckOnClick = true;
            this.tsShowErrors.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsShowErrors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowErrors.Image = global::nmMain.Properties.Resources.error;
            this.tsShowErrors.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShowErrors.Name = "tsShowErrors";
            this.tsShowErrors.Size = new System.Drawing.Size(29, 24);
            this.tsShowErrors.ToolTipText = "Показывать ошибки";
            this.tsShowErrors.CheckedChanged += new System.EventHandler(this.toolBarMessages_CheckedChanged);
            // 
            // tsShowWarnings
            // 
            this.tsShowWarnings.Checked = true;
            this.tsShowWarnings.CheckOnClick = true;
            this.tsShowWarnings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsShowWarnings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowWarnings.Image = global::nmMain.Properties.Resources.warning;
            this.tsShowWarnings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShowWarnings.Name = "tsShowWarnings";
            this.tsShowWarnings.Size = new System.Drawing.Size(29, 24);
            this.tsShowWarnings.ToolTipText = "Показывать предупреждения";
            this.tsShowWarnings.CheckedChanged += new System.EventHandler(this.toolBarMessages_CheckedChanged);
            // 
            // tsShowInformations
            // 
            this.tsShowInformations.Checked = true;
            this.tsShowInformations.CheckOnClick = true;
            this.tsShowInformations.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsShowInformations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsShowInformations.Image = global::nmMain.Properties.Resources.ok;
            this.tsShowInformations.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsShowInformations.Name = "tsShowInformations";
            this.tsShowInformations.Size = new System.Drawing.Size(29, 24);
            this.tsShowInformations.ToolTipText = "Показывать обычные сообщения";
            this.tsShowInformations.CheckedChanged += new System.EventHandler(this.toolBarMessages_CheckedChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tsSend
            // 
            this.tsSend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSend.Image = global::nmMain.Properties.Resources.upload;
            this.tsSend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsSend.Name = "tsSend";
            this.tsSend.Size = new System.Drawing.Size(29, 24);
            this.tsSend.ToolTipText = "Отправить сообщение разработчикам LORNETRO";
            // 
            // pnlMainToolBar
            // 
            this.pnlMainToolBar.Controls.Add(this.tbrToolBar);
            this.pnlMainToolBar.Controls.Add(this.pnlSelectTask);
            this.pnlMainToolBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMainToolBar.Location = new System.Drawing.Point(0, 0);
            this.pnlMainToolBar.Name = "pnlMainToolBar";
            this.pnlMainToolBar.Size = new System.Drawing.Size(1794, 35);
            this.pnlMainToolBar.TabIndex = 13;
            // 
            // pnlSelectTask
            // 
            this.pnlSelectTask.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.pnlSelectTask.Controls.Add(this.cmbSelectTask);
            this.pnlSelectTask.Controls.Add(this.lblSelectTask);
            this.pnlSelectTask.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlSelectTask.Location = new System.Drawing.Point(1459, 0);
            this.pnlSelectTask.Name = "pnlSelectTask";
            this.pnlSelectTask.Size = new System.Drawing.Size(335, 35);
            this.pnlSelectTask.TabIndex = 44;
            // 
            // cmbSelectTask
            // 
            this.cmbSelectTask.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSelectTask.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.cmbSelectTask.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbSelectTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSelectTask.FormattingEnabled = true;
            this.cmbSelectTask.Location = new System.Drawing.Point(75, 3);
            this.cmbSelectTask.Name = "cmbSelectTask";
            this.cmbSelectTask.Size = new System.Drawing.Size(255, 23);
            this.cmbSelectTask.TabIndex = 1;
            this.cmbSelectTask.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbSelectTask_DrawItem);
            this.cmbSelectTask.SelectedIndexChanged += new System.EventHandler(this.cmbSelectTask_SelectedIndexChanged);
            // 
            // lblSelectTask
            // 
            this.lblSelectTask.Location = new System.Drawing.Point(8, 6);
            this.lblSelectTask.Name = "lblSelectTask";
            this.lblSelectTask.Size = new System.Drawing.Size(85, 23);
            this.lblSelectTask.TabIndex = 0;
            this.lblSelectTask.Text = "Задача:";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // lblUnderToolbars
            // 
            this.lblUnderToolbars.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblUnderToolbars.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblUnderToolbars.Location = new System.Drawing.Point(0, 35);
            this.lblUnderToolbars.Name = "lblUnderToolbars";
            this.lblUnderToolbars.Size = new System.Drawing.Size(1794, 2);
            this.lblUnderToolbars.TabIndex = 12;
            // 
            // getSnapshotTimer
            // 
            this.getSnapshotTimer.Tick += new System.EventHandler(this.getSnapshotTimer_Tick);
            // 
            // OptAPITimer
            // 
            this.OptAPITimer.Interval = 5000;
            this.OptAPITimer.Tick += new System.EventHandler(this.OptAPITimer_Tick);
            // 
            // imgLstToolBar16
            // 
            this.imgLstToolBar16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLstToolBar16.ImageStream")));
            this.imgLstToolBar16.TransparentColor = System.Drawing.Color.White;
            this.imgLstToolBar16.Images.SetKeyName(0, "ProjNew");
            this.imgLstToolBar16.Images.SetKeyName(1, "ProjOpen");
            this.imgLstToolBar16.Images.SetKeyName(2, "ProjSave");
            this.imgLstToolBar16.Images.SetKeyName(3, "ProjClose");
            this.imgLstToolBar16.Images.SetKeyName(4, "Print");
            this.imgLstToolBar16.Images.SetKeyName(5, "Cut");
            this.imgLstToolBar16.Images.SetKeyName(6, "Copy");
            this.imgLstToolBar16.Images.SetKeyName(7, "Insert");
            this.imgLstToolBar16.Images.SetKeyName(8, "Delete");
            this.imgLstToolBar16.Images.SetKeyName(9, "run_parametric");
            this.imgLstToolBar16.Images.SetKeyName(10, "run_optimization");
            this.imgLstToolBar16.Images.SetKeyName(11, "continue_optimization");
            this.imgLstToolBar16.Images.SetKeyName(12, "Stop");
            this.imgLstToolBar16.Images.SetKeyName(13, "GridSortAsc");
            this.imgLstToolBar16.Images.SetKeyName(14, "GridSortDesc");
            this.imgLstToolBar16.Images.SetKeyName(15, "MoveLeft");
            this.imgLstToolBar16.Images.SetKeyName(16, "MoveRight");
            this.imgLstToolBar16.Images.SetKeyName(17, "GridWidthMore");
            this.imgLstToolBar16.Images.SetKeyName(18, "GridWidthLess");
            this.imgLstToolBar16.Images.SetKeyName(19, "GridHeightMore");
            this.imgLstToolBar16.Images.SetKeyName(20, "GridHeightLess");
            this.imgLstToolBar16.Images.SetKeyName(21, "NumersLess");
            this.imgLstToolBar16.Images.SetKeyName(22, "NumersMore");
            this.imgLstToolBar16.Images.SetKeyName(23, "Add");
            this.imgLstToolBar16.Images.SetKeyName(24, "ZoomIn");
            this.imgLstToolBar16.Images.SetKeyName(25, "ZoomOut");
            this.imgLstToolBar16.Images.SetKeyName(26, "ZoomReset");
            this.imgLstToolBar16.Images.SetKeyName(27, "GraphXY");
            this.imgLstToolBar16.Images.SetKeyName(28, "GraphHistogram");
            this.imgLstToolBar16.Images.SetKeyName(29, "GraphCriteria");
            this.imgLstToolBar16.Images.SetKeyName(30, "GraphMatrix");
            this.imgLstToolBar16.Images.SetKeyName(31, "GraphPicture");
            this.imgLstToolBar16.Images.SetKeyName(32, "Help");
            this.imgLstToolBar16.Images.SetKeyName(33, "Filter");
            this.imgLstToolBar16.Images.SetKeyName(34, "GraphN1");
            this.imgLstToolBar16.Images.SetKeyName(35, "GraphN2");
            this.imgLstToolBar16.Images.SetKeyName(36, "GraphN3");
            this.imgLstToolBar16.Images.SetKeyName(37, "GraphN4");
            this.imgLstToolBar16.Images.SetKeyName(38, "GraphN6");
            this.imgLstToolBar16.Images.SetKeyName(39, "Find");
            this.imgLstToolBar16.Images.SetKeyName(40, "MoveUp");
            this.imgLstToolBar16.Images.SetKeyName(41, "MoveDown");
            this.imgLstToolBar16.Images.SetKeyName(42, "Model");
            this.imgLstToolBar16.Images.SetKeyName(43, "AddFileIn");
            this.imgLstToolBar16.Images.SetKeyName(44, "AddFileOut");
            this.imgLstToolBar16.Images.SetKeyName(45, "AddFileTransfer");
            this.imgLstToolBar16.Images.SetKeyName(46, "AddParamIn");
            this.imgLstToolBar16.Images.SetKeyName(47, "AddParamOut");
            this.imgLstToolBar16.Images.SetKeyName(48, "AddParamTransfer");
            this.imgLstToolBar16.Images.SetKeyName(49, "AddReferencePoint");
            this.imgLstToolBar16.Images.SetKeyName(50, "AddParamText");
            this.imgLstToolBar16.Images.SetKeyName(51, "SafeFiles");
            this.imgLstToolBar16.Images.SetKeyName(52, "ParametricPointsGeneration");
            this.imgLstToolBar16.Images.SetKeyName(53, "ClearAllProtocols");
            this.imgLstToolBar16.Images.SetKeyName(54, "ConnectionEditor");
            this.imgLstToolBar16.Images.SetKeyName(55, "UseAlreadyCountedPoints");
            this.imgLstToolBar16.Images.SetKeyName(56, "CopyToParametric");
            this.imgLstToolBar16.Images.SetKeyName(57, "ColumnSettings");
            this.imgLstToolBar16.Images.SetKeyName(58, "RecalcPoint");
            this.imgLstToolBar16.Images.SetKeyName(59, "ColumnFormat");
            this.imgLstToolBar16.Images.SetKeyName(60, "Export");
            this.imgLstToolBar16.Images.SetKeyName(61, "Properties");
            this.imgLstToolBar16.Images.SetKeyName(62, "CopyToInitialPoints");
            this.imgLstToolBar16.Images.SetKeyName(63, "Refresh");
            this.imgLstToolBar16.Images.SetKeyName(64, "Radar");
            this.imgLstToolBar16.Images.SetKeyName(65, "47.png");
            this.imgLstToolBar16.Images.SetKeyName(66, "ModelSSH");
            this.imgLstToolBar16.Images.SetKeyName(67, "59.png");
            this.imgLstToolBar16.Images.SetKeyName(68, "ParamTransDstXfromX");
            this.imgLstToolBar16.Images.SetKeyName(69, "ParamTransDstXfromY");
            this.imgLstToolBar16.Images.SetKeyName(70, "Plm");
            this.imgLstToolBar16.Images.SetKeyName(71, "PathReplace");
            this.imgLstToolBar16.Images.SetKeyName(72, "43.png");
            // 
            // tsbSendToServer
            // 
            this.tsbSendToServer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbSendToServer.Image = ((System.Drawing.Image)(resources.GetObject("tsbSendToServer.Image")));
            this.tsbSendToServer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSendToServer.Name = "tsbSendToServer";
            this.tsbSendToServer.Size = new System.Drawing.Size(29, 28);
            this.tsbSendToServer.Text = "Разместить проект на расчетном сервере...";
            // 
            // nmMainCtl
            // 
            this.Controls.Add(this.lblUnderToolbars);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.sbrStatusBar);
            this.Controls.Add(this.pnlMainToolBar);
            this.Name = "nmMainCtl";
            this.Size = new System.Drawing.Size(1794, 1020);
            this.Load += new System.EventHandler(this.nmMainCtl_Load);
            this.tbrToolBar.ResumeLayout(false);
            this.tbrToolBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbrCurrentMsg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlPrgrssBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlMisc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlPareto)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlCpuCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrDinamicMinimizeMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlDesc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbrPnlProjInfo)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.pnlMessages.ResumeLayout(false);
            this.pnlMessages.PerformLayout();
            this.toolBarMessages.ResumeLayout(false);
            this.toolBarMessages.PerformLayout();
            this.pnlMainToolBar.ResumeLayout(false);
            this.pnlMainToolBar.PerformLayout();
            this.pnlSelectTask.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
