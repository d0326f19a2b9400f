/*
 * Builds a WinForms status control for calculation runs, declared as a single-instance, reentrant
 * WCF service class. It holds separate status views for automatic, parametric and selective
 * calculation, plus charts, graphs, an agent-locator panel and model-link panels. The constructor
 * creates the designer components, fills localized texts and help keywords, reads viewer settings
 * from the current user's registry hive, docks the status views and wires dialog,
 * static-notification and context-menu events. Dispose undoes the static subscription and releases
 * the comparison dialog and designer components.
 */
using System;
using System.Threading;
using Microsoft.Win32;

using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;

using nmCore;
using nmGrid;
using nmGraphs;
using nmProjInfo;
using nmProjSettings;

using nmShared;
using nmSharedConst;
using nmGridProtocol;

using nmNetworkTools;
using nmWinControls;

using nmChart;
using System.Windows.Forms.DataVisualization.Charting;


using System.Xml.Serialization;
using Newtonsoft.Json;


namespace nmStatus
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Reentrant)]
    public partial class nmStatusCtl : UserControl, IDetailControl, IUserLogInterface
    {
        private Panel panelMain;
        private nmPMStatusChartCtl chartPm;

        /// <summary>
        /// Объект статуса расчета Чистой Оптимизации(Automatic calculation).
        /// </summary>
        private SolvaTra.SolvaTra calcStatusNm;

        /// <summary>
        /// Объект статуса расчета Чистой Параметризации(Manual calculation, Non automatic).
        /// </summary>
        private SolvaTra.nmPrcssStatus mainStatus;

        /// <summary>
        /// Объект статуса для Избирательных расчетов (не автоматический && не параметризация).
        /// </summary>
        private SolvaTra.nmPrtclStatus calcStatusManual;

        /// <summary>
        /// Объект статуса для Избирательных расчетов (расчет пм, ст).
        /// </summary>
        private nmCalcStationStatus calcStatusPm;

        /// <summary>
        /// Тултип.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
#nullable enable annotations
        /// <summary>
        /// Designer component container; Dispose releases it only when disposing is true and it is
        /// non-null.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;
#nullable restore
        nmChart.nmChartCtl chartNm;
        private HelpProvider helpProvider;

        /// <summary>
        /// Таймер для показа текущей итерации расчета в ПМ-Таблице
        /// </summary>
        System.Windows.Forms.Timer timer_iteration;

        /// <summary>
        /// Set at the very end of the constructor, after the try/catch, so it becomes true even
        /// when initialization threw and was only logged; it marks that construction finished, not
        /// that it succeeded.
        /// </summary>
        private bool _loaded = false;

        private SplitContainer splcCharts;

        /// <summary>
        /// Признак автоматического запуска формы анимации
        /// </summary>
        private bool _bAutostartFirstFVViver = false;

        private nmAgentLocator agentLocator;
        /// <summary>
        /// Панель в которую "выползает" блок проверки доступности удалённых агентов.
        /// </summary>
        private Panel pnlTopModeBar;
        private Panel pnlNvgBtnsMode;
        private lornetroNvgButton2 nvgBtnModeOptim;
        private lornetroNvgButton2 nvgBtnModeParam;
        private CheckBox chbDontUseLocator;
        private SplitContainer splcGraphs;
        private nmGraphCtl graphTop;
        private nmGraphCtl graphBottom;
        private SplitContainer splcMain;
        private Panel pnlStatusBorderHider;
        private Panel pnlAgentLocatorBorderHider;
        private RadioButton rbModelDataTableDisplayAllParams;
        private RadioButton rbModelDataTableDisplayTaskParams;
        private Panel pnlModelDataTableDisplayedParams;
        private Panel pnlHTMLStatus;
        private WebBrowser webBrowser;
        private PictureBox picShortViewShowHide;
        private SplitContainer splitContainerMain;
        private Panel pnlSuperMain;
        private nmVisualLog nmVisualLog;
        private System.Windows.Forms.Timer timerStopLog;
        private nmShared.nmRedrawDriver _redrawDriver;
        private iosoModelsProcessesStatusCtl modelsProcessesStatus;
        private SplitContainer splcLeft;
        protected nmProjInfoCls m_ProjInfo;
        protected bool m_bIsDirty;
        private bool _ignore_SaveSplitterLayout;
        private Panel pnlTop;
        private Button pbAgentLocatorMover;
        private iosoModelLinksWithBtnsCtl modelLinksOptim;
        private SplitContainer splcModelLinks;
        private lornetroNvgButton2 nvgBtnModeSelective;
        private Button pbSelectiveCalcControl;
        private Panel pnlCalcControlSingleCall;
        private iosoModelLinksWithBtnsCtl modelLinksParam;
        private iosoModelLinksWithBtnsCtl modelLinksSelective;
        private GroupBox gbCalcSelective;
        private TabControl tabDetail;
        private TabPage pageCurPointParams;
        private iosoModelDataTableCtl modelDataTable;
        private TabPage pageDiagrams;
        private lornetroLinkLabel linkSelectiveGraphImageSrc;
        private lornetroCpuNodesCtl cpuNodes;
        private GroupBox gbxCpuNodes;
        private Splitter spltStatusBorderHiderRight;
        private Button pbGotoParamStudies;
        private Button pbGotoOptimTask;
        private Button pbGotoParamStudy;

        private SolvaTra.nmEventHandler_BreakCalculation hBreakCalculation;

        private SolvaTra.OnStartStopCalcProcessInvitedEventHandler hOnStartStopCalcProcessInvited;
        private SolvaTra.OnShowCPUSettingsEventHandler hOnShowCPUSettingsEventHandler;

#pragma warning disable IDE1006 // Стили именования
        private Microsoft.Win32.RegistryKey _regKey;
#pragma warning restore IDE1006 // Стили именования

        public bool IgnoreApproximationCompareUpdateProtocol;

        private uint _oldTaskId;

        private uint _oldStudyId;

        private bool _projInfoUpdate_called = false;

        //Высота верхней панели
        private int _pnlTopHeight;

        // Высота верхней панели, 
        // с учётом локатора агентов
        private int _pnlTopHeightBase;

        /// <summary>
        /// Режим отображения прогресса бара:
        /// - выполняется основной расчет
        /// - выполняется пересчет нижних уровней
        /// </summary>
        private bool _nmPrcssStatusSetGUIType_IsRunnung = false;

        /// <summary>
        /// Флаг, определяющий режим метода StopCalcProcess, 
        /// при котором не надо выводить запрос на остановку, так как 
        /// избирательный расчет только что закончился
        /// </summary>
        private bool _isSelectiveCalcRunning = false;

        private bool _oldSuppressMsg_nmMainCtlParamCalcComplete;

        private StatusShowUiType m_enmStatusShowUiType;

        /// <summary>
        /// Состояние выполнения расчета.
        /// </summary>
        private nmStatusRunningState _isRunning;

        private nmTaskExecuteInfo _elExecLimit;

        private bool _bStatusActivated = false;

        private bool _bDoAfterActivateControl = false;

        private bool _dontDropStages;

        private bool _bCheckPingInUse = false;

        /// <summary>
        /// Created at field initialization, so the collection exists before any constructor code
        /// runs.
        /// </summary>
        private nmModelInfoCln currentModels = new nmModelInfoCln();

        /// <summary>
        /// Created at field initialization so the constructor can subscribe to its events
        /// immediately; Dispose disposes it and sets the field to null.
        /// </summary>
        private dlgApproximationCompare _dlgApproximationCompare = new dlgApproximationCompare();

        /// <summary>
        /// Stays empty when the registry key or its FVViewerPath value is absent.
        /// </summary>
        string _sFVViewerPAth = "";

        /// <summary>
        /// Текущий номер итерации в режиме оптимизации
        /// </summary>
        private int _currentIteration_Task = 1;

        /// <summary>
        /// Текущий номер итерации в режиме параметризации
        /// </summary>
        private int _currentIteration_Param = 1;

        /// <summary>
        /// Текущий ИД фильтра используемый в данный момент
        /// </summary>
        private uint[] _iArrFilterID;

        /// <summary>
        /// Минимальное ИВ для данного ядра.
        /// </summary>
        private double[] _dArrObjImpMin;

        private double[] _dArrObjImpMax;

        private object _lockObject_CalcMinMaxSet = new object();
        private int _iRunCounter;
        private bool _isDirty;

        /// <summary>
        /// Флаг перед инициализацией
        /// </summary>
        private bool Shown;

        private bool _projInfoChanged_Raising;

        /// <summary>
        /// Starts as a zero size.
        /// </summary>
        Size _oldMinimumSize = new System.Drawing.Size(0, 0);

        private bool _shortView;

        private ServiceHost _hostLog;

        private Thread _IncomingLogMsgThread;

        private bool bIsNeedCloseIncomingLogMsgThread;

        private nmProjectMode _projModeBeforeSelectiveCalc = nmProjectMode.nmCalcModeParam;

        #region Конструкторы управляющего ActiveX

        /// <summary>
        /// The whole body is wrapped in one try, so a failure at any step skips all later steps and
        /// leaves the control partly wired. Outside design mode the exception is written to the
        /// shared log; in the designer it is swallowed silently.
        /// </summary>
        public nmStatusCtl()
        {
            try
            {
                // Must run first: every following line dereferences controls that the designer
                // code creates.
                InitializeComponent();
                InitTextValuesnmStatusnmStatusCtl();
                InitHelpTextValuesnmStatusnmStatusCtl();

                // The redraw driver is bound to this control instance.
                _redrawDriver = new nmRedrawDriver(this);

                _pnlTopHeightBase = pnlTop.Height;

                // The chart is given the default graph background color and put into the state for
                // use embedded in the status view.
                chartNm.ChartBackColor = nmMUI.nmMUISupport.clrGraphBackColorDefault;

                chartNm.State = nmChartState.StatusIntegrated;

                // Runs after InitializeComponent because the splitters belong to a
                // designer-created control.
                calcStatusManual.InitSplitters();

                RegistryKey regKey;
                // OpenSubKey returns null when the key does not exist, and then both viewer
                // settings keep their field defaults. The key is opened writable.
                regKey = Registry.CurrentUser.OpenSubKey(nmRegMUIConst.nmMUIConst.csRegKeyAppName, true);
                if (regKey != null)
                {
                    object obj;
                    obj = regKey.GetValue("FVViewerPath");
                    // The value is cast directly to string, so a value stored with a non-string
                    // registry type throws InvalidCastException and the outer catch skips the rest
                    // of the constructor.
                    if (obj != null)
                        _sFVViewerPAth = (string)obj;
                    obj = regKey.GetValue("FVViewerAutostart");
                    // Autostart is on only when the stored string is exactly "1"; values such as
                    // "true" or "01" give false.
                    if (obj != null)
                        _bAutostartFirstFVViver = (string)obj == "1";
                }

                // The chained assignment evaluates right to left, giving all six controls
                // DockStyle.Fill.
                calcStatusManual.Dock = calcStatusNm.Dock = modelsProcessesStatus.Dock = chartNm.Dock = chartPm.Dock = splcCharts.Dock = DockStyle.Fill;
                calcStatusManual.Dock = splcCharts.Dock = DockStyle.Fill;

                // Both comparison-dialog notifications are handled by methods of this control, so
                // the dialog must not outlive it; Dispose disposes the dialog.
                _dlgApproximationCompare.NeedUpdateApprModel += _dlgApproximationCompare_NeedUpdateApprModel;
                _dlgApproximationCompare.NeedAutoUpdateApprModel += _dlgApproximationCompare_NeedAutoUpdateApprModel;

                // Notify is static, so this subscription keeps the control reachable until Dispose
                // removes it.
                nmProjInfoCls.Notify += nmProjInfoCls_Notify;
                // Both graphs share one Opened handler, which therefore has to use the sender to
                // tell which menu opened. A null ContextMenuStrip on either graph would throw here
                // and end up in the catch.
                graphTop.ContextMenuStrip.Opened += ContextMenuStrip_Opened;
                graphBottom.ContextMenuStrip.Opened += ContextMenuStrip_Opened;

                // The click handler is called directly with null sender and arguments, so it must
                // not rely on either; it runs after _pnlTopHeightBase has been recorded.
                pbAgentLocatorMover_Click(null, null);

                // Model links start from the parametric-calculation source, passing -1 as the
                // second argument.
                SetModelLinksSource(ModelLinksSources.nmMLSParamCalc, -1);
            }
            catch (Exception ex)
            {
                // DesignModeLORNETRO decides whether the failure is logged; the true flag is
                // passed on to SharedLog.AddToLog with the exception.
                if (!this.DesignModeLORNETRO())
                {
                    nmShared.SharedLog.AddToLog("nmStatusCtl. Конструктор", ex, true);
                }
            }
            _loaded = true;
        }

        /// <summary>
        /// Points the help provider at the help file for the current UI language and gives the main
        /// panel and each status view a topic keyword; F1 on any other control gets no topic from
        /// here.
        /// </summary>
        private void InitHelpTextValuesnmStatusnmStatusCtl()
        {
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpNavigator(this.panelMain, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.panelMain, nmMUI.nmMUISupportHelp.nmStatus_nmStatusCtl_Panel_panel1_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.calcStatusNm, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.calcStatusNm, nmMUI.nmMUISupportHelp.nmStatus_nmStatusCtl_SolvaTra_solvaTra_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.mainStatus, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.mainStatus, nmMUI.nmMUISupportHelp.nmStatus_nmStatusCtl_nmPrcssStatus_nmPrcssStatus_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.calcStatusManual, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.calcStatusManual, nmMUI.nmMUISupportHelp.nmStatus_nmStatusCtl_nmPrtclStatus_nmPrtclStatus1_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(this.chartNm, System.Windows.Forms.HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.chartNm, nmMUI.nmMUISupportHelp.nmStatus_nmStatusCtl_nmChartCtl_chart_helpProvider_HelpKeyword);
            // Tooltips are set only for the two navigation buttons to parameter studies and to
            // task settings.
            this.toolTip.SetToolTip(this.pbGotoParamStudies, nmMUI.nmMUISupport.nmStatusCtl_pbGotoParamStudies_Tooltip);
            this.toolTip.SetToolTip(this.pbGotoOptimTask, nmMUI.nmMUISupport.nmStatusCtl_pbGotoTaskSettings_Tooltip);
        }

        /// <summary>
        /// Replaces designer captions with localized strings from the MUI resource classes; called
        /// in the constructor right after InitializeComponent so the controls exist.
        /// </summary>
        private void InitTextValuesnmStatusnmStatusCtl()
        {
            nvgBtnModeSelective.Text = nmMUI.nmMUISupport.nmStatusCtlSelective;
            nvgBtnModeParam.Text = nmMUI.nmMUISupport.nmStatusCtlParametric;
            nvgBtnModeOptim.Text = nmMUI.nmMUISupport.nmStatusCtlAutomatic;
            chbDontUseLocator.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_Label_cbAgentLocatorUse_Text;
            // The selective-graph link starts with the text meant for the state when no image
            // source is set.
            linkSelectiveGraphImageSrc.Text = nmMUI.nmMUISupport.nmStatusCtl_linkSelectiveGraphImageSrc_Empty_Text;

            rbModelDataTableDisplayAllParams.Text = nmMUI.nmMUISupportForm.nmStatus_nmStatusCtl_rbModelDataTableDisplayAllParams_Text;
            rbModelDataTableDisplayTaskParams.Text = nmMUI.nmMUISupportForm.nmStatus_nmStatusCtl_rbModelDataTableDisplayTaskParams_Text;

            this.gbCalcSelective.Text = nmMUI.nmMUISupportForm.nmStatus_nmStatusCtl_gbCalcSelective_Text;

            this.pageCurPointParams.Text = nmMUI.nmMUISupportForm.nmStatus_nmStatusCtl_pageCurPointParams_Text;
            this.pageDiagrams.Text = nmMUI.nmMUISupportForm.nmStatus_nmStatusCtl_pageDiagrams_Text;
        }

        #endregion

        /// <summary>
        /// The static Notify subscription is removed and the comparison dialog is disposed on every
        /// call, whatever the value of disposing, because the static event would otherwise keep
        /// this instance alive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            nmProjInfoCls.Notify -= nmProjInfoCls_Notify;

            // The null check lets Dispose run more than once: after the first call the field is
            // null and the dialog is not disposed again.
            if ((_dlgApproximationCompare != null))
            {
                _dlgApproximationCompare.Dispose();
                _dlgApproximationCompare = null;
            }

            // Designer components are released only on an explicit dispose, before the base class
            // disposes the control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
