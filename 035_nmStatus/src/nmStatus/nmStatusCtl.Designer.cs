using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmChart;
using nmGraphs;
using nmGridProtocol;
using nmNetworkTools;
using nmProjInfo;
using nmProjSettings;
using SolvaTra;
using nmCore;
using nmShared;
using nmSharedConst;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Serialization;

namespace nmStatus
{
    public partial class nmStatusCtl : System.Windows.Forms.UserControl, IDetailControl, IUserLogInterface
    {
        /// <summary>
        /// Fill-docked panels are added before their Top-docked siblings so they get only the space
        /// left; the log pane starts collapsed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmStatusCtl));
            this.components = new System.ComponentModel.Container();
            this.panelMain = new System.Windows.Forms.Panel();
            this.splcMain = new System.Windows.Forms.SplitContainer();
            this.splcLeft = new System.Windows.Forms.SplitContainer();
            this.splcCharts = new System.Windows.Forms.SplitContainer();
            this.pnlStatusBorderHider = new System.Windows.Forms.Panel();
            this.spltStatusBorderHiderRight = new System.Windows.Forms.Splitter();
            this.calcStatusNm = new SolvaTra.SolvaTra();
            this.calcStatusPm = new nmStatus.nmCalcStationStatus();
            this.modelsProcessesStatus = new nmStatus.iosoModelsProcessesStatusCtl();
            this.splcModelLinks = new System.Windows.Forms.SplitContainer();
            this.chartNm = new nmChart.nmChartCtl();
            this.chartPm = new nmChart.nmPMStatusChartCtl();
            this.modelLinksSelective = new nmProjSettings.iosoModelLinksWithBtnsCtl();
            this.modelLinksParam = new nmProjSettings.iosoModelLinksWithBtnsCtl();
            this.modelLinksOptim = new nmProjSettings.iosoModelLinksWithBtnsCtl();
            this.pnlAgentLocatorBorderHider = new System.Windows.Forms.Panel();
            this.pbAgentLocatorMover = new System.Windows.Forms.Button();
            this.agentLocator = new nmNetworkTools.nmAgentLocator();
            this.calcStatusManual = new SolvaTra.nmPrtclStatus();
            this.tabDetail = new System.Windows.Forms.TabControl();
            this.pageCurPointParams = new System.Windows.Forms.TabPage();
            this.modelDataTable = new nmProjSettings.iosoModelDataTableCtl();
            this.pnlModelDataTableDisplayedParams = new System.Windows.Forms.Panel();
            this.rbModelDataTableDisplayAllParams = new System.Windows.Forms.RadioButton();
            this.rbModelDataTableDisplayTaskParams = new System.Windows.Forms.RadioButton();
            this.pageDiagrams = new System.Windows.Forms.TabPage();
            this.splcGraphs = new System.Windows.Forms.SplitContainer();
            this.linkSelectiveGraphImageSrc = new nmWinControls.lornetroLinkLabel();
            this.graphTop = new nmGraphs.nmGraphCtl();
            this.graphBottom = new nmGraphs.nmGraphCtl();
            this.pnlCalcControlSingleCall = new System.Windows.Forms.Panel();
            this.gbCalcSelective = new System.Windows.Forms.GroupBox();
            this.pbSelectiveCalcControl = new System.Windows.Forms.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.gbxCpuNodes = new System.Windows.Forms.GroupBox();
            this.cpuNodes = new nmStatus.lornetroCpuNodesCtl();
            this.mainStatus = new SolvaTra.nmPrcssStatus();
            this.pnlTopModeBar = new System.Windows.Forms.Panel();
            this.pnlNvgBtnsMode = new System.Windows.Forms.Panel();
            this.pbGotoParamStudy = new System.Windows.Forms.Button();
            this.pbGotoOptimTask = new System.Windows.Forms.Button();
            this.pbGotoParamStudies = new System.Windows.Forms.Button();
            this.nvgBtnModeSelective = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnModeParam = new nmWinControls.lornetroNvgButton2();
            this.nvgBtnModeOptim = new nmWinControls.lornetroNvgButton2();
            this.pnlHTMLStatus = new System.Windows.Forms.Panel();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.chbDontUseLocator = new System.Windows.Forms.CheckBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.nmVisualLog = new nmVisualLog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer_iteration = new System.Windows.Forms.Timer(this.components);
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.pnlSuperMain = new System.Windows.Forms.Panel();
            this.timerStopLog = new System.Windows.Forms.Timer(this.components);
            this.picShortViewShowHide = new System.Windows.Forms.PictureBox();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splcMain)).BeginInit();
            this.splcMain.Panel1.SuspendLayout();
            this.splcMain.Panel2.SuspendLayout();
            this.splcMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splcLeft)).BeginInit();
            this.splcLeft.Panel1.SuspendLayout();
            this.splcLeft.Panel2.SuspendLayout();
            this.splcLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splcCharts)).BeginInit();
            this.splcCharts.Panel1.SuspendLayout();
            this.splcCharts.Panel2.SuspendLayout();
            this.splcCharts.SuspendLayout();
            this.pnlStatusBorderHider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splcModelLinks)).BeginInit();
            this.splcModelLinks.Panel1.SuspendLayout();
            this.splcModelLinks.Panel2.SuspendLayout();
            this.splcModelLinks.SuspendLayout();
            this.pnlAgentLocatorBorderHider.SuspendLayout();
            this.tabDetail.SuspendLayout();
            this.pageCurPointParams.SuspendLayout();
            this.pnlModelDataTableDisplayedParams.SuspendLayout();
            this.pageDiagrams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splcGraphs)).BeginInit();
            this.splcGraphs.Panel1.SuspendLayout();
            this.splcGraphs.Panel2.SuspendLayout();
            this.splcGraphs.SuspendLayout();
            this.pnlCalcControlSingleCall.SuspendLayout();
            this.gbCalcSelective.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.gbxCpuNodes.SuspendLayout();
            this.pnlTopModeBar.SuspendLayout();
            this.pnlNvgBtnsMode.SuspendLayout();
            this.pnlHTMLStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.pnlSuperMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picShortViewShowHide)).BeginInit();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.splcMain);
            this.panelMain.Controls.Add(this.pnlTop);
            this.panelMain.Controls.Add(this.pnlHTMLStatus);
            this.panelMain.Controls.Add(this.chbDontUseLocator);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.panelMain, "Status/Status.htm");
            this.helpProvider.SetHelpNavigator(this.panelMain, System.Windows.Forms.HelpNavigator.Topic);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Margin = new System.Windows.Forms.Padding(4);
            this.panelMain.Name = "panelMain";
            this.helpProvider.SetShowHelp(this.panelMain, true);
            this.panelMain.Size = new System.Drawing.Size(1427, 909);
            this.panelMain.TabIndex = 0;
            // 
            // splcMain
            // 
            this.splcMain.BackColor = System.Drawing.SystemColors.Control;
            this.splcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splcMain.Location = new System.Drawing.Point(0, 223);
            this.splcMain.Margin = new System.Windows.Forms.Padding(4);
            this.splcMain.Name = "splcMain";
            // 
            // splcMain.Panel1
            // 
            this.splcMain.Panel1.Controls.Add(this.splcLeft);
            this.splcMain.Panel1.Controls.Add(this.calcStatusManual);
            // 
            // splcMain.Panel2
            // 
            this.splcMain.Panel2.Controls.Add(this.tabDetail);
            this.splcMain.Panel2.Controls.Add(this.pnlCalcControlSingleCall);
            this.splcMain.Size = new System.Drawing.Size(1427, 686);
            this.splcMain.SplitterDistance = 901;
            this.splcMain.TabIndex = 14;
            // 
            // splcLeft
            // 
            this.splcLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splcLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splcLeft.Location = new System.Drawing.Point(0, 0);
            this.splcLeft.Margin = new System.Windows.Forms.Padding(4);
            this.splcLeft.Name = "splcLeft";
            // 
            // splcLeft.Panel1
            // 
            this.splcLeft.Panel1.Controls.Add(this.splcCharts);
            // 
            // splcLeft.Panel2
            // 
            this.splcLeft.Panel2.Controls.Add(this.pnlAgentLocatorBorderHider);
            this.splcLeft.Panel2MinSize = 180;
            this.splcLeft.Size = new System.Drawing.Size(901, 686);
            this.splcLeft.SplitterDistance = 631;
            this.splcLeft.SplitterWidth = 5;
            this.splcLeft.TabIndex = 10;
            // 
            // splcCharts
            // 
            this.splcCharts.BackColor = System.Drawing.SystemColors.Control;
            this.splcCharts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splcCharts.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splcCharts.Location = new System.Drawing.Point(0, 0);
            this.splcCharts.Margin = new System.Windows.Forms.Padding(4);
            this.splcCharts.Name = "splcCharts";
            this.splcCharts.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splcCharts.Panel1
            // 
            this.splcCharts.Panel1.Controls.Add(this.pnlStatusBorderHider);
            this.splcCharts.Panel1MinSize = 140;
            // 
            // splcCharts.Panel2
            // 
            this.splcCharts.Panel2.BackColor = System.Drawing.Color.Silver;
            this.splcCharts.Panel2.Controls.Add(this.splcModelLinks);
            this.splcCharts.Panel2.Margin = new System.Windows.Forms.Padding(6);
            this.splcCharts.Panel2.Resize += new System.EventHandler(this.splcCharts_Panel2_Resize);
            this.splcCharts.Size = new System.Drawing.Size(631, 686);
            this.splcCharts.SplitterDistance = 140;
            this.splcCharts.TabIndex = 9;
            // 
            // pnlStatusBorderHider
            // 
            this.pnlStatusBorderHider.Controls.Add(this.spltStatusBorderHiderRight);
            this.pnlStatusBorderHider.Controls.Add(this.calcStatusNm);
            this.pnlStatusBorderHider.Controls.Add(this.calcStatusPm);
            this.pnlStatusBorderHider.Controls.Add(this.modelsProcessesStatus);
            this.pnlStatusBorderHider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStatusBorderHider.Location = new System.Drawing.Point(0, 0);
            this.pnlStatusBorderHider.Margin = new System.Windows.Forms.Padding(4);
            this.pnlStatusBorderHider.Name = "pnlStatusBorderHider";
            this.pnlStatusBorderHider.Size = new System.Drawing.Size(631, 140);
            this.pnlStatusBorderHider.TabIndex = 7;
            // 
            // spltStatusBorderHiderRight
            // 
            this.spltStatusBorderHiderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.spltStatusBorderHiderRight.Location = new System.Drawing.Point(628, 0);
            this.spltStatusBorderHiderRight.Name = "spltStatusBorderHiderRight";
            this.spltStatusBorderHiderRight.Size = new System.Drawing.Size(3, 140);
            this.spltStatusBorderHiderRight.TabIndex = 7;
            this.spltStatusBorderHiderRight.TabStop = false;
            this.spltStatusBorderHiderRight.Visible = false;
            // 
            // calcStatusNm
            // 
            this.calcStatusNm.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.calcStatusNm.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider.SetHelpKeyword(this.calcStatusNm, "Status/Status.htm");
            this.helpProvider.SetHelpNavigator(this.calcStatusNm, System.Windows.Forms.HelpNavigator.Topic);
            this.calcStatusNm.Location = new System.Drawing.Point(4, 0);
            this.calcStatusNm.Margin = new System.Windows.Forms.Padding(4);
            this.calcStatusNm.Name = "calcStatusNm";
            this.helpProvider.SetShowHelp(this.calcStatusNm, true);
            this.calcStatusNm.Size = new System.Drawing.Size(151, 83);
            this.calcStatusNm.TabIndex = 0;
            this.calcStatusNm.Visible = false;
            this.calcStatusNm.OnAbnormalModel += new SolvaTra.OnAbnormalModelEventHandler(this.mainStatus_OnAbnModel);
            this.calcStatusNm.CurrentTimeChanged += new SolvaTra.ChartNotifyCurrentTimeDelegate(this.calcStatusNm_SetTimeValueForModel);
            this.calcStatusNm.TimeLimitsChanged += new SolvaTra.ChartNotifyTimeLimitsDelegate(this.calcStatusNm_SetTimeLimitsForModel);
            this.calcStatusNm.BeforeTimer += new SolvaTra.nmEventHandler_BeforeTimer(this.mainStatus_BeforeTimer);
            // 
            // calcStatusPm
            // 
            this.calcStatusPm.BackColor = System.Drawing.SystemColors.Control;
            this.calcStatusPm.Location = new System.Drawing.Point(193, 4);
            this.calcStatusPm.Margin = new System.Windows.Forms.Padding(4);
            this.calcStatusPm.Name = "calcStatusPm";
            this.calcStatusPm.Size = new System.Drawing.Size(119, 83);
            this.calcStatusPm.TabIndex = 6;
            this.calcStatusPm.Visible = false;
            // 
            // modelsProcessesStatus
            // 
            this.modelsProcessesStatus.Location = new System.Drawing.Point(328, 6);
            this.modelsProcessesStatus.Name = "modelsProcessesStatus";
            this.modelsProcessesStatus.Size = new System.Drawing.Size(118, 85);
            this.modelsProcessesStatus.TabIndex = 0;
            // 
            // splcModelLinks
            // 
            this.splcModelLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splcModelLinks.Location = new System.Drawing.Point(0, 0);
            this.splcModelLinks.Margin = new System.Windows.Forms.Padding(4);
            this.splcModelLinks.Name = "splcModelLinks";
            this.splcModelLinks.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splcModelLinks.Panel1
            // 
            this.splcModelLinks.Panel1.Controls.Add(this.chartNm);
            this.splcModelLinks.Panel1.Controls.Add(this.chartPm);
            // 
            // splcModelLinks.Panel2
            // 
            this.splcModelLinks.Panel2.Controls.Add(this.modelLinksSelective);
            this.splcModelLinks.Panel2.Controls.Add(this.modelLinksParam);
            this.splcModelLinks.Panel2.Controls.Add(this.modelLinksOptim);
            this.splcModelLinks.Panel2MinSize = 50;
            this.splcModelLinks.Size = new System.Drawing.Size(631, 542);
            this.splcModelLinks.SplitterDistance = 146;
            this.splcModelLinks.TabIndex = 9;
            this.splcModelLinks.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplcModelLinks_SplitterMoved);
            // 
            // chartNm
            // 
            this.chartNm.BackColor = System.Drawing.SystemColors.Control;
            this.chartNm.ChartBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.helpProvider.SetHelpKeyword(this.chartNm, "Status/Status.htm");
            this.helpProvider.SetHelpNavigator(this.chartNm, System.Windows.Forms.HelpNavigator.Topic);
            this.chartNm.ImageList = null;
            this.chartNm.Location = new System.Drawing.Point(28, 0);
            this.chartNm.Margin = new System.Windows.Forms.Padding(4);
            this.chartNm.Name = "chartNm";
            this.chartNm.ProgressBarVisible = false;
            this.chartNm.SelectedID = ((int)(0u));
            this.chartNm.ShortView = false;
            this.helpProvider.SetShowHelp(this.chartNm, true);
            this.chartNm.Size = new System.Drawing.Size(175, 85);
            this.chartNm.State = nmChart.nmChartState.Normal;
            this.chartNm.TabIndex = 5;
            this.chartNm.NeedOpenModel += new nmChart.nmChartCtl.NeedOpenModelEventHandler(this.chartNm_NeedOpenModel);
            this.chartNm.DoCalc += new nmChart.nmChartCtl.DoCalcEventHandler(this.chartNm_DoCalc);
            this.chartNm.ApproximationModelUpdated += new nmChart.nmChartCtl.ApproximationModelUpdatedEventHandler(this.chartNm_ApproximationModelUpdated);
            this.chartNm.NeedUpdateApproximationModel += new nmChart.nmChartCtl.NeedUpdateApproximationModelEventHandler(this.chartNm_NeedUpdateApproximationModel);
            this.chartNm.ProjInfoChanged += new System.EventHandler(this.chartNm_ProjInfoChanged);
            this.chartNm.ElemVerb += new nmChart.ElemVerbEventHandler(this.chartNm_ElemVerb);
            this.chartNm.ElemPropertyChanged += new nmChart.ElemPropertyChangedEventHandler(this.chartNm_ElemPropertyChanged);
            this.chartNm.ElemClick += new nmChart.ElemClickHandler(this.chartNm_ElemClick);
            this.chartNm.ShowModelGUIChanded += new nmChart.ShowModelGUIChandedEventHandler(this.chartNm_ShowModelGUIChanded);
            // 
            // chartPm
            // 
            this.chartPm.AutoScroll = true;
            this.chartPm.BackColor = System.Drawing.SystemColors.Window;
            this.chartPm.HeaderFont = null;
            this.chartPm.Hosts = ((System.Collections.ArrayList)(resources.GetObject("chartPm.Hosts")));
            this.chartPm.Location = new System.Drawing.Point(298, 4);
            this.chartPm.Margin = new System.Windows.Forms.Padding(4);
            this.chartPm.Models = null;
            this.chartPm.Name = "chartPm";
            this.chartPm.SelectedRowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.chartPm.Size = new System.Drawing.Size(173, 81);
            this.chartPm.TabIndex = 7;
            this.chartPm.OnCalcStationChange += new nmProjInfo.OnCalcStationChangeHandler(this.chartPm_OnCalcStationChange);
            // 
            // modelLinksSelective
            // 
            this.modelLinksSelective.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinksSelective.CurrentItemId = ((uint)(0u));
            this.modelLinksSelective.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinksSelective.HeaderText = "Заголовок для таблицы с текущими данными";
            this.modelLinksSelective.Location = new System.Drawing.Point(0, 0);
            this.modelLinksSelective.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.modelLinksSelective.ModeButtonIsPressed = true;
            this.modelLinksSelective.ModeButtonVisible = false;
            this.modelLinksSelective.Name = "modelLinksSelective";
            this.modelLinksSelective.Padding = new System.Windows.Forms.Padding(4);
            this.modelLinksSelective.ProjInfo = null;
            this.modelLinksSelective.ReadOnlyProjSettings = true;
            this.modelLinksSelective.ReadOnlyValues = false;
            this.modelLinksSelective.SetDefaultValues = true;
            this.modelLinksSelective.ShowAllModels = false;
            this.modelLinksSelective.ShowButtons = true;
            this.modelLinksSelective.ShowCalculateAllButton = false;
            this.modelLinksSelective.ShowCalculateModelButton = true;
            this.modelLinksSelective.ShowCalculateWithPreviousModelsButton = true;
            this.modelLinksSelective.ShowCurrentTaskParamInfo = false;
            this.modelLinksSelective.ShowHeader = true;
            this.modelLinksSelective.ShowOpenButton = true;
            this.modelLinksSelective.ShowTools = false;
            this.modelLinksSelective.Size = new System.Drawing.Size(631, 392);
            this.modelLinksSelective.TabIndex = 11;
            this.modelLinksSelective.ItemClick += new nmProjSettings.iosoModelLinksCtl.EventHandlerItemClick(this.modelLinks_ItemClick);
            this.modelLinksSelective.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.modelLinks_BeforeProjParamCalc);
            this.modelLinksSelective.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.modelLinks_ProjParamCalcNeed);
            this.modelLinksSelective.AfterProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerAfterProjParamCalc(this.modelLinks_AfterProjParamCalc);
            this.modelLinksSelective.ValueEndEdit += new nmProjSettings.iosoModelDataTableCtl.EventHandlerValueEndEdit(this.modelLinks_ValueEndEdit);
            // 
            // modelLinksParam
            // 
            this.modelLinksParam.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinksParam.CurrentItemId = ((uint)(0u));
            this.modelLinksParam.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinksParam.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.modelLinksParam.HeaderText = "Заголовок для таблицы с текущими данными";
            this.modelLinksParam.Location = new System.Drawing.Point(0, 0);
            this.modelLinksParam.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.modelLinksParam.ModeButtonIsPressed = true;
            this.modelLinksParam.ModeButtonVisible = true;
            this.modelLinksParam.Name = "modelLinksParam";
            this.modelLinksParam.Padding = new System.Windows.Forms.Padding(4);
            this.modelLinksParam.ProjInfo = null;
            this.modelLinksParam.ReadOnlyProjSettings = true;
            this.modelLinksParam.ReadOnlyValues = true;
            this.modelLinksParam.SetDefaultValues = true;
            this.modelLinksParam.ShowAllModels = true;
            this.modelLinksParam.ShowButtons = false;
            this.modelLinksParam.ShowCalculateAllButton = true;
            this.modelLinksParam.ShowCalculateModelButton = true;
            this.modelLinksParam.ShowCalculateWithPreviousModelsButton = true;
            this.modelLinksParam.ShowCurrentTaskParamInfo = false;
            this.modelLinksParam.ShowHeader = true;
            this.modelLinksParam.ShowOpenButton = true;
            this.modelLinksParam.ShowTools = false;
            this.modelLinksParam.Size = new System.Drawing.Size(631, 392);
            this.modelLinksParam.TabIndex = 10;
            this.modelLinksParam.ItemClick += new nmProjSettings.iosoModelLinksCtl.EventHandlerItemClick(this.modelLinks_ItemClick);
            this.modelLinksParam.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.modelLinks_BeforeProjParamCalc);
            this.modelLinksParam.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.modelLinks_ProjParamCalcNeed);
            this.modelLinksParam.AfterProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerAfterProjParamCalc(this.modelLinks_AfterProjParamCalc);
            // 
            // modelLinksOptim
            // 
            this.modelLinksOptim.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinksOptim.CurrentItemId = ((uint)(0u));
            this.modelLinksOptim.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinksOptim.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.modelLinksOptim.HeaderText = "Заголовок для таблицы с текущими данными";
            this.modelLinksOptim.Location = new System.Drawing.Point(0, 0);
            this.modelLinksOptim.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.modelLinksOptim.ModeButtonIsPressed = true;
            this.modelLinksOptim.ModeButtonVisible = true;
            this.modelLinksOptim.Name = "modelLinksOptim";
            this.modelLinksOptim.Padding = new System.Windows.Forms.Padding(4);
            this.modelLinksOptim.ProjInfo = null;
            this.modelLinksOptim.ReadOnlyProjSettings = true;
            this.modelLinksOptim.ReadOnlyValues = true;
            this.modelLinksOptim.SetDefaultValues = true;
            this.modelLinksOptim.ShowAllModels = true;
            this.modelLinksOptim.ShowButtons = false;
            this.modelLinksOptim.ShowCalculateAllButton = true;
            this.modelLinksOptim.ShowCalculateModelButton = true;
            this.modelLinksOptim.ShowCalculateWithPreviousModelsButton = true;
            this.modelLinksOptim.ShowCurrentTaskParamInfo = true;
            this.modelLinksOptim.ShowHeader = true;
            this.modelLinksOptim.ShowOpenButton = true;
            this.modelLinksOptim.ShowTools = false;
            this.modelLinksOptim.Size = new System.Drawing.Size(631, 392);
            this.modelLinksOptim.TabIndex = 8;
            this.modelLinksOptim.ItemClick += new nmProjSettings.iosoModelLinksCtl.EventHandlerItemClick(this.modelLinks_ItemClick);
            this.modelLinksOptim.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.modelLinks_BeforeProjParamCalc);
            this.modelLinksOptim.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.modelLinks_ProjParamCalcNeed);
            this.modelLinksOptim.AfterProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerAfterProjParamCalc(this.modelLinks_AfterProjParamCalc);
            // 
            // pnlAgentLocatorBorderHider
            // 
            this.pnlAgentLocatorBorderHider.BackColor = System.Drawing.SystemColors.Window;
            this.pnlAgentLocatorBorderHider.Controls.Add(this.pbAgentLocatorMover);
            this.pnlAgentLocatorBorderHider.Controls.Add(this.agentLocator);
            this.pnlAgentLocatorBorderHider.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAgentLocatorBorderHider.Location = new System.Drawing.Point(0, 0);
            this.pnlAgentLocatorBorderHider.Margin = new System.Windows.Forms.Padding(4);
            this.pnlAgentLocatorBorderHider.Name = "pnlAgentLocatorBorderHider";
            this.pnlAgentLocatorBorderHider.Size = new System.Drawing.Size(265, 686);
            this.pnlAgentLocatorBorderHider.TabIndex = 1;
            this.pnlAgentLocatorBorderHider.Resize += new System.EventHandler(this.pnlAgentLocatorBorderHider_Resize);
            // 
            // pbAgentLocatorMover
            // 
            this.pbAgentLocatorMover.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbAgentLocatorMover.Image = global::nmStatus.Properties.Resources.up;
            this.pbAgentLocatorMover.Location = new System.Drawing.Point(241, 0);
            this.pbAgentLocatorMover.Name = "pbAgentLocatorMover";
            this.pbAgentLocatorMover.Size = new System.Drawing.Size(24, 24);
            this.pbAgentLocatorMover.TabIndex = 1;
            this.pbAgentLocatorMover.UseVisualStyleBackColor = true;
            this.pbAgentLocatorMover.Click += new System.EventHandler(this.pbAgentLocatorMover_Click);
            // 
            // agentLocator
            // 
            this.agentLocator.AutoRefresh = false;
            this.agentLocator.BackColor = System.Drawing.SystemColors.Control;
            this.agentLocator.DesignTimeActive = false;
            this.agentLocator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.agentLocator.Location = new System.Drawing.Point(0, 0);
            this.agentLocator.Margin = new System.Windows.Forms.Padding(0);
            this.agentLocator.MultiCheckMode = false;
            this.agentLocator.Name = "agentLocator";
            this.agentLocator.PingNodeMode = true;
            this.agentLocator.PingUnlimited = true;
            this.agentLocator.SelectedHostID = null;
            this.agentLocator.ShowPropertiesMode = false;
            this.agentLocator.Size = new System.Drawing.Size(265, 686);
            this.agentLocator.TabIndex = 0;
            this.agentLocator.TileMode = true;
            this.agentLocator.TileSizeChanged += new nmEventHandlerTileSizeChanged(this.agentLocator_TileSizeChanged);
            // 
            // calcStatusManual
            // 
            this.calcStatusManual.BackColor = System.Drawing.SystemColors.Control;
            this.helpProvider.SetHelpKeyword(this.calcStatusManual, "Status/Status.htm");
            this.helpProvider.SetHelpNavigator(this.calcStatusManual, System.Windows.Forms.HelpNavigator.Topic);
            this.calcStatusManual.Location = new System.Drawing.Point(640, 88);
            this.calcStatusManual.Margin = new System.Windows.Forms.Padding(4);
            this.calcStatusManual.Name = "calcStatusManual";
            this.helpProvider.SetShowHelp(this.calcStatusManual, true);
            this.calcStatusManual.Size = new System.Drawing.Size(197, 246);
            this.calcStatusManual.TabIndex = 4;
            this.calcStatusManual.CurrentPointsComplete += new SolvaTra.nmPrtclStatus.CurrentPointsCompleteEventHandler(this.calcStatusManual_CurrentPointsComplete);
            // 
            // tabDetail
            // 
            this.tabDetail.Controls.Add(this.pageCurPointParams);
            this.tabDetail.Controls.Add(this.pageDiagrams);
            this.tabDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDetail.Location = new System.Drawing.Point(0, 87);
            this.tabDetail.Name = "tabDetail";
            this.tabDetail.SelectedIndex = 0;
            this.tabDetail.Size = new System.Drawing.Size(522, 599);
            this.tabDetail.TabIndex = 19;
            // 
            // pageCurPointParams
            // 
            this.pageCurPointParams.Controls.Add(this.modelDataTable);
            this.pageCurPointParams.Controls.Add(this.pnlModelDataTableDisplayedParams);
            this.pageCurPointParams.Location = new System.Drawing.Point(4, 25);
            this.pageCurPointParams.Name = "pageCurPointParams";
            this.pageCurPointParams.Padding = new System.Windows.Forms.Padding(3);
            this.pageCurPointParams.Size = new System.Drawing.Size(514, 570);
            this.pageCurPointParams.TabIndex = 0;
            this.pageCurPointParams.Text = "Параметры";
            this.pageCurPointParams.UseVisualStyleBackColor = true;
            // 
            // modelDataTable
            // 
            this.modelDataTable.BackColor = System.Drawing.SystemColors.Window;
            this.modelDataTable.CaptionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.modelDataTable.CurrentItemId = ((uint)(0u));
            this.modelDataTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelDataTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.modelDataTable.HiddenItems = ((System.Collections.Generic.HashSet<uint>)(resources.GetObject("modelDataTable.HiddenItems")));
            this.modelDataTable.LeftHeaderOffset = 0;
            this.modelDataTable.Location = new System.Drawing.Point(3, 29);
            this.modelDataTable.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.modelDataTable.Name = "modelDataTable";
            this.modelDataTable.NodeBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.modelDataTable.Padding = new System.Windows.Forms.Padding(4);
            this.modelDataTable.ProjInfo = null;
            this.modelDataTable.ReadOnlyTransfers = true;
            this.modelDataTable.ReadOnlyValues = true;
            this.modelDataTable.ShowCaption = false;
            this.modelDataTable.ShowConditionedItemsOnly = false;
            this.modelDataTable.ShowConditions = false;
            this.modelDataTable.ShowCurrentTaskParamInfo = false;
            this.modelDataTable.ShowModels = true;
            this.modelDataTable.ShowNode = false;
            this.modelDataTable.ShowSynthetics = false;
            this.modelDataTable.ShowTools = false;
            this.modelDataTable.Size = new System.Drawing.Size(508, 538);
            this.modelDataTable.TabIndex = 11;
            this.modelDataTable.ValueEndEdit += new nmProjSettings.iosoModelDataTableCtl.EventHandlerValueEndEdit(this.modelDataTable_ValueEndEdit);
            // 
            // pnlModelDataTableDisplayedParams
            // 
            this.pnlModelDataTableDisplayedParams.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.pnlModelDataTableDisplayedParams.Controls.Add(this.rbModelDataTableDisplayAllParams);
            this.pnlModelDataTableDisplayedParams.Controls.Add(this.rbModelDataTableDisplayTaskParams);
            this.pnlModelDataTableDisplayedParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlModelDataTableDisplayedParams.Location = new System.Drawing.Point(3, 3);
            this.pnlModelDataTableDisplayedParams.Name = "pnlModelDataTableDisplayedParams";
            this.pnlModelDataTableDisplayedParams.Size = new System.Drawing.Size(508, 26);
            this.pnlModelDataTableDisplayedParams.TabIndex = 12;
            // 
            // rbModelDataTableDisplayAllParams
            // 
            this.rbModelDataTableDisplayAllParams.AutoSize = true;
            this.rbModelDataTableDisplayAllParams.Checked = true;
            this.rbModelDataTableDisplayAllParams.ForeColor = System.Drawing.Color.White;
            this.rbModelDataTableDisplayAllParams.Location = new System.Drawing.Point(20, 4);
            this.rbModelDataTableDisplayAllParams.Name = "rbModelDataTableDisplayAllParams";
            this.rbModelDataTableDisplayAllParams.Size = new System.Drawing.Size(51, 21);
            this.rbModelDataTableDisplayAllParams.TabIndex = 11;
            this.rbModelDataTableDisplayAllParams.TabStop = true;
            this.rbModelDataTableDisplayAllParams.Text = "все";
            this.rbModelDataTableDisplayAllParams.CheckedChanged += new System.EventHandler(this.rbModelDataTableDisplayParams_CheckedChanged);
            // 
            // rbModelDataTableDisplayTaskParams
            // 
            this.rbModelDataTableDisplayTaskParams.AutoSize = true;
            this.rbModelDataTableDisplayTaskParams.ForeColor = System.Drawing.Color.White;
            this.rbModelDataTableDisplayTaskParams.Location = new System.Drawing.Point(100, 4);
            this.rbModelDataTableDisplayTaskParams.Name = "rbModelDataTableDisplayTaskParams";
            this.rbModelDataTableDisplayTaskParams.Size = new System.Drawing.Size(95, 21);
            this.rbModelDataTableDisplayTaskParams.TabIndex = 11;
            this.rbModelDataTableDisplayTaskParams.Text = "из задачи";
            this.rbModelDataTableDisplayTaskParams.CheckedChanged += new System.EventHandler(this.rbModelDataTableDisplayParams_CheckedChanged);
            // 
            // pageDiagrams
            // 
            this.pageDiagrams.Controls.Add(this.splcGraphs);
            this.pageDiagrams.Location = new System.Drawing.Point(4, 25);
            this.pageDiagrams.Name = "pageDiagrams";
            this.pageDiagrams.Padding = new System.Windows.Forms.Padding(3);
            this.pageDiagrams.Size = new System.Drawing.Size(514, 570);
            this.pageDiagrams.TabIndex = 1;
            this.pageDiagrams.Text = "Диаграммы";
            this.pageDiagrams.UseVisualStyleBackColor = true;
            // 
            // splcGraphs
            // 
            this.splcGraphs.BackColor = System.Drawing.Color.Silver;
            this.splcGraphs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splcGraphs.Location = new System.Drawing.Point(3, 3);
            this.splcGraphs.Margin = new System.Windows.Forms.Padding(4);
            this.splcGraphs.Name = "splcGraphs";
            this.splcGraphs.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splcGraphs.Panel1
            // 
            this.splcGraphs.Panel1.BackColor = System.Drawing.Color.Silver;
            this.splcGraphs.Panel1.Controls.Add(this.linkSelectiveGraphImageSrc);
            this.splcGraphs.Panel1.Controls.Add(this.graphTop);
            this.splcGraphs.Panel1.Resize += new System.EventHandler(this.splcGraphs_Panel1_Resize);
            // 
            // splcGraphs.Panel2
            // 
            this.splcGraphs.Panel2.BackColor = System.Drawing.Color.Silver;
            this.splcGraphs.Panel2.Controls.Add(this.graphBottom);
            this.splcGraphs.Panel2.Resize += new System.EventHandler(this.splcGraphs_Panel2_Resize);
            this.splcGraphs.Size = new System.Drawing.Size(508, 564);
            this.splcGraphs.SplitterDistance = 312;
            this.splcGraphs.TabIndex = 13;
            // 
            // linkSelectiveGraphImageSrc
            // 
            this.linkSelectiveGraphImageSrc.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.linkSelectiveGraphImageSrc.AutoSize = true;
            this.linkSelectiveGraphImageSrc.BackColor = System.Drawing.Color.Transparent;
            this.linkSelectiveGraphImageSrc.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.linkSelectiveGraphImageSrc.Location = new System.Drawing.Point(8, 8);
            this.linkSelectiveGraphImageSrc.Name = "linkSelectiveGraphImageSrc";
            this.linkSelectiveGraphImageSrc.Size = new System.Drawing.Size(166, 17);
            this.linkSelectiveGraphImageSrc.TabIndex = 1;
            this.linkSelectiveGraphImageSrc.TabStop = true;
            this.linkSelectiveGraphImageSrc.Text = "Выберите изображение";
            this.linkSelectiveGraphImageSrc.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.linkSelectiveGraphImageSrc.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSelectiveGraphImageSrc_LinkClicked);
            // 
            // graphTop
            // 
            this.graphTop.AutoSize = true;
            this.graphTop.BackButtonVisible = false;
            this.graphTop.BackColor = System.Drawing.SystemColors.Control;
            this.graphTop.CurDrawType = nmProjInfo.GraphType.gpXYPlot;
            this.graphTop.DataSetType = nmProjInfo.nmGraphDataSetType.Undefined;
            this.graphTop.FormatsArr = null;
            this.graphTop.GraphIndex = -1;
            this.graphTop.GraphPainterRedrawBackGroundOnly = false;
            this.graphTop.IgnoreVisibleChangedEvent = false;
            this.graphTop.InvalidPointsAvalableForSelection = false;
            this.graphTop.IsCaptionVisible = false;
            this.graphTop.IsInited = false;
            this.graphTop.IsPanelVisible = false;
            this.graphTop.Location = new System.Drawing.Point(129, 33);
            this.graphTop.Margin = new System.Windows.Forms.Padding(4);
            this.graphTop.MatrixExternalDetalization = false;
            this.graphTop.MenuImageList = null;
            this.graphTop.Name = "graphTop";
            this.graphTop.SelIndex = -1;
            this.graphTop.SetRedrawLocked = true;
            this.graphTop.Size = new System.Drawing.Size(185, 97);
            this.graphTop.TabIndex = 0;
            this.graphTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // graphBottom
            // 
            this.graphBottom.AutoSize = true;
            this.graphBottom.BackButtonVisible = false;
            this.graphBottom.BackColor = System.Drawing.SystemColors.Control;
            this.graphBottom.CurDrawType = nmProjInfo.GraphType.gpXYPlot;
            this.graphBottom.DataSetType = nmProjInfo.nmGraphDataSetType.Undefined;
            this.graphBottom.FormatsArr = null;
            this.graphBottom.GraphIndex = -1;
            this.graphBottom.GraphPainterRedrawBackGroundOnly = false;
            this.graphBottom.IgnoreVisibleChangedEvent = false;
            this.graphBottom.InvalidPointsAvalableForSelection = false;
            this.graphBottom.IsCaptionVisible = false;
            this.graphBottom.IsInited = false;
            this.graphBottom.IsPanelVisible = false;
            this.graphBottom.Location = new System.Drawing.Point(154, 4);
            this.graphBottom.Margin = new System.Windows.Forms.Padding(4);
            this.graphBottom.MatrixExternalDetalization = false;
            this.graphBottom.MenuImageList = null;
            this.graphBottom.Name = "graphBottom";
            this.graphBottom.SelIndex = -1;
            this.graphBottom.SetRedrawLocked = true;
            this.graphBottom.Size = new System.Drawing.Size(199, 97);
            this.graphBottom.TabIndex = 0;
            this.graphBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.graph_MouseUp);
            // 
            // pnlCalcControlSingleCall
            // 
            this.pnlCalcControlSingleCall.Controls.Add(this.gbCalcSelective);
            this.pnlCalcControlSingleCall.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCalcControlSingleCall.Location = new System.Drawing.Point(0, 0);
            this.pnlCalcControlSingleCall.Name = "pnlCalcControlSingleCall";
            this.pnlCalcControlSingleCall.Size = new System.Drawing.Size(522, 87);
            this.pnlCalcControlSingleCall.TabIndex = 7;
            // 
            // gbCalcSelective
            // 
            this.gbCalcSelective.Controls.Add(this.pbSelectiveCalcControl);
            this.gbCalcSelective.Location = new System.Drawing.Point(12, 4);
            this.gbCalcSelective.Name = "gbCalcSelective";
            this.gbCalcSelective.Size = new System.Drawing.Size(275, 79);
            this.gbCalcSelective.TabIndex = 18;
            this.gbCalcSelective.TabStop = false;
            this.gbCalcSelective.Text = "Управление расчетом";
            // 
            // pbSelectiveCalcControl
            // 
            this.pbSelectiveCalcControl.Image = global::nmStatus.Properties.Resources.CalcProject_48;
            this.pbSelectiveCalcControl.Location = new System.Drawing.Point(110, 20);
            this.pbSelectiveCalcControl.Margin = new System.Windows.Forms.Padding(2);
            this.pbSelectiveCalcControl.Name = "pbSelectiveCalcControl";
            this.pbSelectiveCalcControl.Size = new System.Drawing.Size(54, 54);
            this.pbSelectiveCalcControl.TabIndex = 17;
            this.pbSelectiveCalcControl.UseVisualStyleBackColor = true;
            this.pbSelectiveCalcControl.Click += new System.EventHandler(this.pbSelectiveCalcControl_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlTop.Controls.Add(this.gbxCpuNodes);
            this.pnlTop.Controls.Add(this.mainStatus);
            this.pnlTop.Controls.Add(this.pnlTopModeBar);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(1427, 223);
            this.pnlTop.TabIndex = 17;
            // 
            // gbxCpuNodes
            // 
            this.gbxCpuNodes.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxCpuNodes.Controls.Add(this.cpuNodes);
            this.gbxCpuNodes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.gbxCpuNodes.Location = new System.Drawing.Point(1054, 38);
            this.gbxCpuNodes.Name = "gbxCpuNodes";
            this.gbxCpuNodes.Size = new System.Drawing.Size(363, 175);
            this.gbxCpuNodes.TabIndex = 15;
            this.gbxCpuNodes.TabStop = false;
            // 
            // cpuNodes
            // 
            this.cpuNodes.isRunning = nmStatus.nmStatusCtl.nmStatusRunningState.NotRunning;
            this.cpuNodes.Location = new System.Drawing.Point(11, 34);
            this.cpuNodes.Margin = new System.Windows.Forms.Padding(2);
            this.cpuNodes.Name = "cpuNodes";
            this.cpuNodes.ProjectMode = nmSharedConst.nmProjectMode.Undefined;
            this.cpuNodes.Size = new System.Drawing.Size(347, 136);
            this.cpuNodes.TabIndex = 14;
            this.cpuNodes.ProjInfoChanged += new System.EventHandler(this.cpuNodes_ProjInfoChanged);
            this.cpuNodes.ProjectModeChanged += new System.EventHandler(this.cpuNodes_ProjectModeChanged);
            this.cpuNodes.ProcessesMaxChanged += new System.EventHandler(this.cpuNodes_ProcessesMaxChanged);
            this.cpuNodes.OnShowCPUSettings += new System.EventHandler(this.cpuNodes_OnShowCPUSettings);
            this.cpuNodes.OnShowOptimAlgSettings += new System.EventHandler(this.cpuNodes_OnShowOptimAlgSettings);
            // 
            // mainStatus
            // 
            this.mainStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainStatus.AutoSize = true;
            this.helpProvider.SetHelpKeyword(this.mainStatus, "Status/Status.htm");
            this.helpProvider.SetHelpNavigator(this.mainStatus, System.Windows.Forms.HelpNavigator.Topic);
            this.mainStatus.isRunning = nmStatus.nmStatusCtl.nmStatusRunningState.NotRunning;
            this.mainStatus.Location = new System.Drawing.Point(8, 36);
            this.mainStatus.Margin = new System.Windows.Forms.Padding(4);
            this.mainStatus.Name = "mainStatus";
            this.mainStatus.ProjectMode = nmSharedConst.nmProjectMode.Undefined;
            this.helpProvider.SetShowHelp(this.mainStatus, true);
            this.mainStatus.Size = new System.Drawing.Size(1039, 181);
            this.mainStatus.TabIndex = 1;
            this.mainStatus.OnTermModel += new SolvaTra.OnTermModelEventHandler(this.mainStatus_OnTermModel);
            this.mainStatus.OnShowCPUSettings += new SolvaTra.OnShowCPUSettingsEventHandler(this.mainStatus_OnShowCPUSettings);
            this.mainStatus.OnShowOptimAlgSettings += new System.EventHandler(this.mainStatus_OnShowOptimAlgSettings);
            this.mainStatus.OnStartStopCalcProcessInvited += new SolvaTra.OnStartStopCalcProcessInvitedEventHandler(this.mainStatus_OnStartStopCalcProcessInvited);
            this.mainStatus.OnAbnormalModel += new SolvaTra.OnAbnormalModelEventHandler(this.mainStatus_OnAbnModel);
            this.mainStatus.OnCurProgressChanged += new SolvaTra.OnCurProgressChangedEventHandler(this.nmPrcssStatus_OnCurProgressChanged);
            this.mainStatus.BeforeTimer += new SolvaTra.nmEventHandler_BeforeTimer(this.mainStatus_BeforeTimer);
            this.mainStatus.AfterTimer += new SolvaTra.nmEventHandler_AfterTimer(this.mainStatus_AfterTimer);
            this.mainStatus.BreakCalculation += new SolvaTra.nmEventHandler_BreakCalculation(this.mainStatus_BreakCalculation);
            this.mainStatus.DoConnectionTest += new SolvaTra.nmEventHandler_DoConnectionTest(this.mainStatus_DoConnectionTest);
            this.mainStatus.hProjInfoChanged += new System.EventHandler(this.mainStatus_hProjInfoChanged);
            this.mainStatus.ProjViewChanged += new System.EventHandler(this.mainStatus_ProjViewChanged);
            this.mainStatus.ProjectModeChanged += new System.EventHandler(this.mainStatus_ProjectModeChanged);
            this.mainStatus.ProcessesMaxChanged += new System.EventHandler(this.mainStatus_ProcessesMaxChanged);
            this.mainStatus.Resize += new System.EventHandler(this.nmPrcssStatus_Resize);
            // 
            // pnlTopModeBar
            // 
            this.pnlTopModeBar.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlTopModeBar.BackColor = System.Drawing.SystemColors.Control;
            this.pnlTopModeBar.Controls.Add(this.pnlNvgBtnsMode);
            this.pnlTopModeBar.Location = new System.Drawing.Point(325, 3);
            this.pnlTopModeBar.Margin = new System.Windows.Forms.Padding(4);
            this.pnlTopModeBar.Name = "pnlTopModeBar";
            this.pnlTopModeBar.Size = new System.Drawing.Size(834, 39);
            this.pnlTopModeBar.TabIndex = 12;
            // 
            // pnlNvgBtnsMode
            // 
            this.pnlNvgBtnsMode.Controls.Add(this.pbGotoParamStudy);
            this.pnlNvgBtnsMode.Controls.Add(this.pbGotoOptimTask);
            this.pnlNvgBtnsMode.Controls.Add(this.pbGotoParamStudies);
            this.pnlNvgBtnsMode.Controls.Add(this.nvgBtnModeSelective);
            this.pnlNvgBtnsMode.Controls.Add(this.nvgBtnModeParam);
            this.pnlNvgBtnsMode.Controls.Add(this.nvgBtnModeOptim);
            this.pnlNvgBtnsMode.Location = new System.Drawing.Point(4, 0);
            this.pnlNvgBtnsMode.Margin = new System.Windows.Forms.Padding(4);
            this.pnlNvgBtnsMode.Name = "pnlNvgBtnsMode";
            this.pnlNvgBtnsMode.Size = new System.Drawing.Size(764, 36);
            this.pnlNvgBtnsMode.TabIndex = 14;
            // 
            // pbGotoParamStudy
            // 
            this.pbGotoParamStudy.FlatAppearance.BorderSize = 0;
            this.pbGotoParamStudy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.pbGotoParamStudy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pbGotoParamStudy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbGotoParamStudy.Image = global::nmStatus.Properties.Resources.arrow_right;
            this.pbGotoParamStudy.Location = new System.Drawing.Point(234, 0);
            this.pbGotoParamStudy.Name = "pbGotoParamStudy";
            this.pbGotoParamStudy.Size = new System.Drawing.Size(28, 26);
            this.pbGotoParamStudy.TabIndex = 18;
            this.toolTip.SetToolTip(this.pbGotoParamStudy, "В раздел \"Параметрия\"");
            this.pbGotoParamStudy.UseVisualStyleBackColor = true;
            this.pbGotoParamStudy.Click += new System.EventHandler(this.pbGotoParamStudy_Click);
            // 
            // pbGotoOptimTask
            // 
            this.pbGotoOptimTask.FlatAppearance.BorderSize = 0;
            this.pbGotoOptimTask.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.pbGotoOptimTask.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pbGotoOptimTask.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbGotoOptimTask.Image = global::nmStatus.Properties.Resources.arrow_right;
            this.pbGotoOptimTask.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbGotoOptimTask.Location = new System.Drawing.Point(725, 0);
            this.pbGotoOptimTask.Name = "pbGotoOptimTask";
            this.pbGotoOptimTask.Size = new System.Drawing.Size(40, 26);
            this.pbGotoOptimTask.TabIndex = 17;
            this.toolTip.SetToolTip(this.pbGotoOptimTask, "В раздел \"Задача оптимизации\"");
            this.pbGotoOptimTask.UseVisualStyleBackColor = true;
            this.pbGotoOptimTask.Click += new System.EventHandler(this.pbGotoOptimTask_Click);
            // 
            // pbGotoParamStudies
            // 
            this.pbGotoParamStudies.FlatAppearance.BorderSize = 0;
            this.pbGotoParamStudies.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.pbGotoParamStudies.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.pbGotoParamStudies.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbGotoParamStudies.Image = global::nmStatus.Properties.Resources.arrow_right;
            this.pbGotoParamStudies.Location = new System.Drawing.Point(479, 0);
            this.pbGotoParamStudies.Name = "pbGotoParamStudies";
            this.pbGotoParamStudies.Size = new System.Drawing.Size(28, 26);
            this.pbGotoParamStudies.TabIndex = 16;
            this.toolTip.SetToolTip(this.pbGotoParamStudies, "В раздел \"Параметрия\"");
            this.pbGotoParamStudies.UseVisualStyleBackColor = true;
            this.pbGotoParamStudies.Click += new System.EventHandler(this.pbGotoParamStudies_Click);
            // 
            // nvgBtnModeSelective
            // 
            this.nvgBtnModeSelective.BackColorGeneral = System.Drawing.SystemColors.Control;
            this.nvgBtnModeSelective.BackColorPressed = System.Drawing.SystemColors.Control;
            this.nvgBtnModeSelective.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnModeSelective.BorderColorPressed = System.Drawing.SystemColors.Control;
            this.nvgBtnModeSelective.BorderWidth = 1;
            this.nvgBtnModeSelective.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nvgBtnModeSelective.LeftIndent = 0;
            this.nvgBtnModeSelective.Location = new System.Drawing.Point(4, -6);
            this.nvgBtnModeSelective.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnModeSelective.Name = "nvgBtnModeSelective";
            this.nvgBtnModeSelective.Pressed = false;
            this.nvgBtnModeSelective.ShowUnderline = true;
            this.nvgBtnModeSelective.Size = new System.Drawing.Size(244, 38);
            this.nvgBtnModeSelective.TabIndex = 14;
            this.nvgBtnModeSelective.Text = "Выборочный расчет";
            this.nvgBtnModeSelective.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nvgBtnModeSelective.OnPress += new System.EventHandler(this.nvgBtnModeSelective_OnPress);
            // 
            // nvgBtnModeParam
            // 
            this.nvgBtnModeParam.BackColorGeneral = System.Drawing.SystemColors.Control;
            this.nvgBtnModeParam.BackColorPressed = System.Drawing.SystemColors.Control;
            this.nvgBtnModeParam.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnModeParam.BorderColorPressed = System.Drawing.SystemColors.Control;
            this.nvgBtnModeParam.BorderWidth = 1;
            this.nvgBtnModeParam.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nvgBtnModeParam.LeftIndent = 0;
            this.nvgBtnModeParam.Location = new System.Drawing.Point(269, -6);
            this.nvgBtnModeParam.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnModeParam.Name = "nvgBtnModeParam";
            this.nvgBtnModeParam.Pressed = false;
            this.nvgBtnModeParam.ShowUnderline = true;
            this.nvgBtnModeParam.Size = new System.Drawing.Size(244, 38);
            this.nvgBtnModeParam.TabIndex = 13;
            this.nvgBtnModeParam.Text = "Параметрия";
            this.nvgBtnModeParam.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nvgBtnModeParam.OnPress += new System.EventHandler(this.nvgBtnModeParam_Click);
            // 
            // nvgBtnModeOptim
            // 
            this.nvgBtnModeOptim.BackColorGeneral = System.Drawing.SystemColors.Control;
            this.nvgBtnModeOptim.BackColorPressed = System.Drawing.SystemColors.Control;
            this.nvgBtnModeOptim.BorderColor = System.Drawing.SystemColors.Control;
            this.nvgBtnModeOptim.BorderColorPressed = System.Drawing.SystemColors.Control;
            this.nvgBtnModeOptim.BorderWidth = 1;
            this.nvgBtnModeOptim.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.nvgBtnModeOptim.LeftIndent = 12;
            this.nvgBtnModeOptim.Location = new System.Drawing.Point(521, -6);
            this.nvgBtnModeOptim.Margin = new System.Windows.Forms.Padding(4);
            this.nvgBtnModeOptim.Name = "nvgBtnModeOptim";
            this.nvgBtnModeOptim.Pressed = true;
            this.nvgBtnModeOptim.ShowUnderline = true;
            this.nvgBtnModeOptim.Size = new System.Drawing.Size(235, 38);
            this.nvgBtnModeOptim.TabIndex = 12;
            this.nvgBtnModeOptim.Text = "Оптимизация";
            this.nvgBtnModeOptim.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.nvgBtnModeOptim.OnPress += new System.EventHandler(this.nvgBtnModeOptim_Click);
            // 
            // pnlHTMLStatus
            // 
            this.pnlHTMLStatus.Controls.Add(this.webBrowser);
            this.pnlHTMLStatus.Location = new System.Drawing.Point(178, 178);
            this.pnlHTMLStatus.Margin = new System.Windows.Forms.Padding(4);
            this.pnlHTMLStatus.Name = "pnlHTMLStatus";
            this.pnlHTMLStatus.Size = new System.Drawing.Size(158, 124);
            this.pnlHTMLStatus.TabIndex = 15;
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Margin = new System.Windows.Forms.Padding(4);
            this.webBrowser.MinimumSize = new System.Drawing.Size(24, 24);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(158, 124);
            this.webBrowser.TabIndex = 0;
            // 
            // chbDontUseLocator
            // 
            this.chbDontUseLocator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbDontUseLocator.Location = new System.Drawing.Point(4, 888);
            this.chbDontUseLocator.Margin = new System.Windows.Forms.Padding(4);
            this.chbDontUseLocator.Name = "chbDontUseLocator";
            this.chbDontUseLocator.Size = new System.Drawing.Size(1077, 20);
            this.chbDontUseLocator.TabIndex = 1;
            this.chbDontUseLocator.Text = "Не использовать локатор при запуске";
            this.chbDontUseLocator.UseVisualStyleBackColor = true;
            this.chbDontUseLocator.Visible = false;
            this.chbDontUseLocator.CheckedChanged += new System.EventHandler(this.chbDontUseLocator_CheckedChanged);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // nmVisualLog
            // 
            this.nmVisualLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.nmVisualLog, "RemoteComputation/RemoteComputation.htm#image013");
            this.helpProvider.SetHelpNavigator(this.nmVisualLog, System.Windows.Forms.HelpNavigator.Topic);
            this.nmVisualLog.Location = new System.Drawing.Point(0, 0);
            this.nmVisualLog.Margin = new System.Windows.Forms.Padding(5);
            this.nmVisualLog.Name = "nmVisualLog";
            this.helpProvider.SetShowHelp(this.nmVisualLog, true);
            this.nmVisualLog.Size = new System.Drawing.Size(150, 46);
            this.nmVisualLog.TabIndex = 0;
            // 
            // timer_iteration
            // 
            this.timer_iteration.Interval = 1000;
            this.timer_iteration.Tick += new System.EventHandler(this.timer_iteration_Tick);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
            this.splitContainerMain.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.pnlSuperMain);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.nmVisualLog);
            this.splitContainerMain.Panel2Collapsed = true;
            this.splitContainerMain.Size = new System.Drawing.Size(1427, 909);
            this.splitContainerMain.SplitterDistance = 246;
            this.splitContainerMain.SplitterWidth = 5;
            this.splitContainerMain.TabIndex = 16;
            // 
            // pnlSuperMain
            // 
            this.pnlSuperMain.Controls.Add(this.panelMain);
            this.pnlSuperMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSuperMain.Location = new System.Drawing.Point(0, 0);
            this.pnlSuperMain.Margin = new System.Windows.Forms.Padding(4);
            this.pnlSuperMain.Name = "pnlSuperMain";
            this.pnlSuperMain.Size = new System.Drawing.Size(1427, 909);
            this.pnlSuperMain.TabIndex = 1;
            this.pnlSuperMain.SizeChanged += new System.EventHandler(this.nmStatusCtl_SizeChanged);
            // 
            // timerStopLog
            // 
            this.timerStopLog.Interval = 11000;
            this.timerStopLog.Tick += new System.EventHandler(this.timerStopLog_Tick);
            // 
            // picShortViewShowHide
            // 
            this.picShortViewShowHide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picShortViewShowHide.BackColor = System.Drawing.Color.Transparent;
            this.picShortViewShowHide.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picShortViewShowHide.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picShortViewShowHide.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picShortViewShowHide.Image = global::nmStatus.Properties.Resources.up;
            this.picShortViewShowHide.Location = new System.Drawing.Point(1395, 4);
            this.picShortViewShowHide.Margin = new System.Windows.Forms.Padding(4);
            this.picShortViewShowHide.Name = "picShortViewShowHide";
            this.picShortViewShowHide.Size = new System.Drawing.Size(28, 22);
            this.picShortViewShowHide.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picShortViewShowHide.TabIndex = 15;
            this.picShortViewShowHide.TabStop = false;
            this.picShortViewShowHide.Click += new System.EventHandler(this.picShortViewShowHide_Click);
            // 
            // nmStatusCtl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.picShortViewShowHide);
            this.Controls.Add(this.splitContainerMain);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "nmStatusCtl";
            this.Size = new System.Drawing.Size(1427, 909);
            this.VisibleChanged += new System.EventHandler(this.nmStatusCtl_VisibleChanged);
            this.Leave += new System.EventHandler(this.nmStatusCtl_Leave);
            this.panelMain.ResumeLayout(false);
            this.splcMain.Panel1.ResumeLayout(false);
            this.splcMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcMain)).EndInit();
            this.splcMain.ResumeLayout(false);
            this.splcLeft.Panel1.ResumeLayout(false);
            this.splcLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcLeft)).EndInit();
            this.splcLeft.ResumeLayout(false);
            this.splcCharts.Panel1.ResumeLayout(false);
            this.splcCharts.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcCharts)).EndInit();
            this.splcCharts.ResumeLayout(false);
            this.pnlStatusBorderHider.ResumeLayout(false);
            this.splcModelLinks.Panel1.ResumeLayout(false);
            this.splcModelLinks.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcModelLinks)).EndInit();
            this.splcModelLinks.ResumeLayout(false);
            this.pnlAgentLocatorBorderHider.ResumeLayout(false);
            this.tabDetail.ResumeLayout(false);
            this.pageCurPointParams.ResumeLayout(false);
            this.pnlModelDataTableDisplayedParams.ResumeLayout(false);
            this.pnlModelDataTableDisplayedParams.PerformLayout();
            this.pageDiagrams.ResumeLayout(false);
            this.splcGraphs.Panel1.ResumeLayout(false);
            this.splcGraphs.Panel1.PerformLayout();
            this.splcGraphs.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splcGraphs)).EndInit();
            this.splcGraphs.ResumeLayout(false);
            this.pnlCalcControlSingleCall.ResumeLayout(false);
            this.gbCalcSelective.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.gbxCpuNodes.ResumeLayout(false);
            this.pnlTopModeBar.ResumeLayout(false);
            this.pnlNvgBtnsMode.ResumeLayout(false);
            this.pnlHTMLStatus.ResumeLayout(false);
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
            this.splitContainerMain.ResumeLayout(false);
            this.pnlSuperMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picShortViewShowHide)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
