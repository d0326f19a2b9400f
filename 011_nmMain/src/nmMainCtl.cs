/*
 * Hosts the application's main user control: toolbars, status bar, navigation panel, detail
 * control and a core calculation object. The constructor first copies the per-user ini files from
 * the presets folder if they are missing, then loads and saves the default project settings. After
 * that it builds the designer controls, sets the tooltips and wires up the core, the file-watching
 * controller and the plm dialog. Handlers for project-info events go through Control.Invoke, so
 * their "Safe" counterparts run on the control's thread. Most of those handlers attach only when
 * m_ProjInfo is already set. Both toolbar image lists can also be exported to disk as icon and PNG
 * files.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using iosoLog;
using norteNo;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using nmCore;
using nmChart;
using nmDetail;
using nmGrid;
using nmGraphs;
using nmMUI;
using nmMUISupport = nmMUI.nmMUISupport;
using nmNetworkTools;
using nmOptimizerLib;
using nmParamStudies;
using nmPrintSupport;
using nmProjInfo;
using nmProjSettings;
using nmResult;
using nmShared;
using nmSharedConst;
using nmStatus;
using nmThreadCore;
using nmWinControls;
using nmWordExportSupport;
using nmProtocol;

namespace nmMain
{
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant, InstanceContextMode=InstanceContextMode.Single)]
	public partial class nmMainCtl : System.Windows.Forms.UserControl
	{

		private ToolStrip tbrToolBar;
        protected iosoLog.nmLog m_Log = new nmLog(nmLogFileName.Main, false, true);
    #region Save imageList support
    /// <summary>
    /// Writes every image in the list twice, once into an "ico" folder and once into a "png"
    /// folder, both under SavedImagesFromLists in the application base directory. The file name is
    /// the prefix, an underscore, the image index, then "_" and the key if the key is not blank.
    /// For example, prefix "nmMainCtl_imgLstToolBar16", index 3 and key "open" give
    /// "nmMainCtl_imgLstToolBar16_3_open.png". A blank key gives "nmMainCtl_imgLstToolBar16_3.png".
    /// </summary>
    private void SaveImagesFromList(string namePrefix, ImageList imageList)
    {
      var rootDir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SavedImagesFromLists");
      var icoDir = System.IO.Path.Combine(rootDir, "ico");
      var pngDir = System.IO.Path.Combine(rootDir, "png");

      // Each folder is created only when it does not exist yet, so repeated exports reuse the same
      // folders.
      if (!Directory.Exists(icoDir))
        nmPath.DirectoryCreate(icoDir);
      if (!Directory.Exists(pngDir))
        nmPath.DirectoryCreate(pngDir);

      // Images and Keys are read at the same index, so each key stays paired with its own image.
      for (int i = 0; i < imageList.Images.Count; i++)
      {
        var img = imageList.Images[i];
        var k = imageList.Images.Keys[i];
        // A null, empty or whitespace key adds nothing to the name, so only the index tells such
        // images apart.
        k = string.IsNullOrWhiteSpace(k) ? "" : ("_"+k);

        img.Save(System.IO.Path.Combine(icoDir, namePrefix+"_" + i + k+".ico"), System.Drawing.Imaging.ImageFormat.Icon);
        img.Save(System.IO.Path.Combine(pngDir, namePrefix + "_" + i + k + ".png"), System.Drawing.Imaging.ImageFormat.Png);
      }
    }
    /// <summary>
    /// Exports both toolbar image lists, 16 and 24 pixel, under names that start with this
    /// control's name.
    /// </summary>
    private void SaveImagesFromLists()
    {
      string namePrefix = "nmMainCtl_";
      // Any exception, such as a folder that cannot be written, ends the export silently. Images
      // not saved by then are skipped, and the exception is not logged.
      try
      {
        SaveImagesFromList(namePrefix + "imgLstToolBar16", this.imgLstToolBar16);
        SaveImagesFromList(namePrefix + "imgLstToolBar24", this.imgLstToolBar24);
      }
      catch (Exception)
      { }
    }
    #endregion
    /// <summary>
    /// Public array of four slots, each starting as an empty string rather than null.
    /// </summary>
    public string[]  m_strOldOpenPrjcts = { "", "", "", "" };
        // file watching controller
        private nmPrjFilesController _priFilesController = new nmPrjFilesController();
        private string _sPathToApiIOFolder = "";
        private dlgExternalManagementExportSettings _dlgExternalManagementExportSettings = new dlgExternalManagementExportSettings();
        private string _responseFromServer = "";
        private frmWaitLoadingDlg _dlg = new frmWaitLoadingDlg();
        private nmProjInfo.StatusShowUiType _oldStatusUiTupe = nmProjInfo.StatusShowUiType.UNDEFINED;

        /// <summary>
        /// The core is created with the control. The constructor sets
        /// NoClearCurrentPointFilesTmpDir on it before CoreInitEvents wires its events.
        /// </summary>
        protected nmCore.nmCoreCls m_Core = new nmCoreCls();

        /// <summary>
        /// A second core instance, built with the "Selective" argument and separate from m_Core.
        /// </summary>
        private nmCoreCls test_Core = new nmCoreCls("Selective");


        private object m_Core_BeforeRunModelsOBJ = new object();
        private object objGetSnapshotLock = new object();

		private IContainer components;
		private StatusBar sbrStatusBar;
		private StatusBarPanel sbrPnlInfo;
		private StatusBarPanel sbrPnlMisc;
		private StatusBarPanel sbrPnlPrgrssBar;
		private StatusBarPanel sbrPnlPareto;
    	private bool m_bDoVerbProjOpen = false;
		private ImageList imgLstToolBar24;
		private Panel pnlMain;
		private System.Windows.Forms.Splitter splMain;
        private nmNvgPnl.nmNvgPnlCtl nmNvgPnlCtl1;
		private ToolStripButton tbrBntProjNew;
		/// <summary>
		/// Stays null until a project-info object is assigned. Every Set...EventHandler method
		/// except SetAutoSaveEventHandler does nothing while it is null, so those registrations
		/// only take effect after assignment.
		/// </summary>
		protected nmProjInfo.nmProjInfoCls m_ProjInfo = null;
		private ToolStripButton tbrBntProjOpen;
		private ToolStripButton tbrBntProjClose;
		private ToolStripButton tbrBtnProjSave;
		private ToolStripButton tbrBtnTaskRun;
		private ToolStripButton tbrBtnBreak;
		private ToolStripButton tbrBtnParametricStudioRun;
		private nmDetail.nmDetailCtl nmDetailCtl1;
		private ToolStripButton tbr2BtnAddModel;
		private ToolStripButton tbr2BtnAddFileIn;
		private ToolStripButton tbr2BtnAddParamIn;
		private ToolStripButton tbr2BtnAddParamText;
		private ToolStripButton tbr2BtnAddParamOut;
		private ToolStripButton tbr2BtnAddFileOut;
		private ToolStripButton tbr2BtnAddParamTransfer;
		/// <summary>
		/// Starts true, before any toolbar setup runs.
		/// </summary>
		private bool _disabledToolbarButtonsVisible = true;
		private nmGrid.nmGridCtl grdTmpPojSetting;
		private Splitter spltDetail;
		private ToolStripButton tbrBtnPrint;
		private Panel pnlLeftOffset;
		private ToolStripSeparator tbrBtnFileSeparator, tbrBtnEditSeparator;
		private ToolStripButton tbrBtnCut;
		private ToolStripButton tbrBtnCopy;
		private ToolStripButton tbrBtnInsert;
		private ToolStripButton tbrBtnDelete;
		private ToolStripSeparator tbrBtnStatusSeparator;
		private ToolStripButton tbr2BtnFind;
		private ToolStripSeparator tbr2BtnModelSeparator;
		private ToolStripButton tbr2BtnMoveUp;
		private ToolStripButton tbr2BtnMoveDown;
		private ToolStripSeparator tbr2BtnMoveSeparator;
		private ToolStripButton tbr2BtnAddFileTransfer;
		private ToolStripButton tbr2BtnAddReferencePoint;
		private ToolStripSeparator tbr2BtnFindSeparator;
		private ToolStripButton btrBtnSortAsc;
		private ToolStripButton btrBtnSortDesc;
		private ToolStripButton btrBtnMoveLeft;
		private ToolStripButton btrBtnMoveRight;
		private ToolStripButton btrBtnWidthLess;
		private ToolStripButton btrBtnWidthMore;
		private ToolStripButton btrBtnHeightLess;
		private ToolStripButton btrBtnHeightMore;
		private ToolStripButton btrBtnNumersLess;
		private ToolStripButton btrBtnNumersMore;
		private ToolStripButton btrBtnAddRow;
		private ToolStripSeparator btrBtnGridSeparator;
		private ToolStripButton btrBtnZoomIn;
		private ToolStripButton btrBtnZoomOut;
		private ToolStripButton btrBtnZoomReset;
		private ToolStripButton btrBtnXY;
		private ToolStripButton btrBtnHist;
		private ToolStripButton btrBtnMatrix;
		private ToolStripButton btrBtnPicture;
		private ToolStripSeparator btrBtnGraphSeparator;
		private ToolStripButton btrBtnAddInitialPoint;
		private ToolStripButton btrBtnHelp;
		private HelpProvider helpProvider;
		private ToolTip toolTip;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		/// <summary>
		/// Created by the field initializer, not by InitializeComponent.
		/// </summary>
		private ProgressBar _prgrsBar = new ProgressBar();
		private ToolStripSeparator btrGraphSeparatorSimple;
		private ToolStripButton btrBtnFilters;
		private Label lblUnderToolbars;
		protected dlgRevogrIsRuning dlgRevogr;
		private ToolStripButton btrBtnCriteria;
		private ToolStripButton tbr2BtnSafeFiles;
		private StatusBarPanel sbrPnlProjInfo;
		/// <summary>
		/// Null until SetRegInfo is called.
		/// </summary>
		protected norteNo.nmRegInfo RegInfo = null;
		private StatusBarPanel sbrPnlCpuCount;
		private ToolStripButton tbbViewModeGrid;
		private ToolStripButton tbbViewModeGridGraph;
		private ToolStripButton tbbViewModeGraph; 
		private ToolStripSeparator tbbViewModeSeparator;
		private ToolStripSeparator tbbViewModeSeparator2;
		private ToolStripButton tbbViewModeTracks;
		private ToolStripButton tbbGraphMode1;
		private ToolStripButton tbbGraphMode2;
		private ToolStripButton tbbGraphMode3;
		private ToolStripButton tbbGraphMode4;
		private ToolStripButton tbbGraphMode6;
		private ToolStripSeparator tbbViewModeSeparator3;
		private System.Windows.Forms.Timer getSnapshotTimer;
		private StatusBarPanel sbrPnlDesc;
        private ToolStripButton btrClearAllProtocols;
        private ToolStripButton btrUseAlreadyCountedPoints;
        private ToolStripButton btrConnectionEditor;
        private StatusBarPanel sbrDinamicMinimizeMode;
        private Panel pnlMessages;
        private ToolStrip toolBarMessages;
        private ToolStripButton tsRepeatInspection;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsShowErrors;
        private ToolStripButton tsShowWarnings;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton tsSend;
        private Splitter splitterMessages;
        private WebBrowser wbMessages;
        private ToolStripButton tsShowInformations;
        private Label lblMessagesHide;
        private System.Windows.Forms.Timer OptAPITimer;
        private StatusBarPanel sbrCurrentMsg;
        private ImageList imgLstToolBar16;
        private ToolStripButton btrPlm;
        private ToolStripButton btrPathReplacer;
        private ToolStripButton btrBtnRadar;
		private Panel pnlMainToolBar;
		private Panel pnlSelectTask;
		private ComboBox cmbSelectTask;
		private Label lblSelectTask;
		private ToolStripButton tsbSaveReport;
		private ToolStripButton tsbSendToServer;

		protected nmShared.nmRedrawDriver m_RedrawDriver;
		/// <summary>
		/// Checked through IsDirty by DoAutosaveIfNeed to decide whether an autosave happens.
		/// </summary>
		protected bool m_bIsDirty;
		private bool _parentInitFinished;
		private bool _toolBar2Visible;
		private RegistryKey _regKey;
		private bool _bIsXMLApiViewMode;
		/// <summary>
		/// The two stream-length fields start at 0.
		/// </summary>
		private long _iLastTaskHistoryFileStreamLen;
		private long _iLastParetoHistoryFileStreamLen;
		private nmOptimizerLib.OptDataIn _odiTask;
		private bool _doMainVerb;
		private int m_iModelCallNum;
		/// <summary>
		/// Starts at DateTime.MinValue until assigned.
		/// </summary>
		private DateTime _lastAutoSave;
		private bool _ignoreProjInfoUpdate;
		private bool _projInfoUpdate_called;
		private bool _isCalcRunInProgress;
		private bool _DoVerbBreakInternal_Called;
		private bool _bDoVerbGridRazryadLess;
		private bool _bDoVerbGridRazryadMore;
		private bool _nmNvgPnlButtonPress;
		private bool _FireProjViewChanged_Locked;
		private bool _nmNvgPnlCtl1_ButtonClick;
		private dlgPathReplacer _dlgPathReplacer;
		private frmMCPUStatus frmStatus;
		private nmThreadCore.nmCalcType m_CalcTypeByAfterBreakCalculation;
		private int iCounter;
		private bool _showDialogOnRetryConnecting;
		private bool m_Core_BeforeParamCalculation_called;
		private System.Threading.Thread _xmlFileDataCollectorThread;
		private bool _priFilesControllerIgnoreUpdate;
		private bool _cmbSelectTask_SelectedIndexChanged_called;
		private bool _tbrToolBar_Resize_called;

		protected string m_sProjFileNameCurrent;

		/// <summary>
		/// Every step runs inside one try block. If any step throws, the rest are skipped, the
		/// error goes to AddToLog, and the constructor still returns normally. For example, an
		/// exception in InitializeComponent leaves the designer fields null for every later method.
		/// </summary>
		public nmMainCtl()
		{
			try
			{
				// Both ini files live in the per-user local application data folder.
				string sIniFile = Application.LocalUserAppDataPath + "\\ioso.ini";
				string sIniFile2 = Application.LocalUserAppDataPath + "\\ioso2.ini";
				// A preset is copied only when the user file is missing, so existing user settings
				// are never replaced. If the preset is also missing, nothing is copied and Load
				// receives a path that does not exist.
				if (!File.Exists(sIniFile))
				{
					string sPresetFile = System.IO.Path.Combine(nmGetAdditionalFilePath.GetLocalGUIPresetsFolder(), "ioso.ini");
					if (File.Exists(sPresetFile))
						File.Copy(sPresetFile, sIniFile);
				}
				if (!File.Exists(sIniFile2))
				{
					string sPresetFile2 = System.IO.Path.Combine(nmGetAdditionalFilePath.GetLocalGUIPresetsFolder(), "ioso2.ini");
					if (File.Exists(sPresetFile2))
						File.Copy(sPresetFile2, sIniFile2);
				}
				// Settings are loaded from both ini files and saved right away, before any control
				// is created.
				nmProjInfo.nmProjInfoCls.Default.Load(sIniFile, sIniFile2);
				nmProjInfo.nmProjInfoCls.Default.Save();

				// InitializeComponent must run before everything below it, because the tooltip
				// setup, nmNvgPnlCtl1 and the detail-control properties all use the fields it
				// creates.
				InitializeComponent();
				InitTextValuesnmMainnmMainCtl();

				m_RedrawDriver = new nmShared.nmRedrawDriver(this);
				nmNvgPnlCtl1.BackColor = nmNvgPanelConst.BackColor;
				// The navigation panel starts with everything disabled and gets its back color
				// from the shared panel constant.
				nmNvgPnlCtl1.EnableAll(false);

				InitToolBarAdditionalImages();
				InitToolBarButtons();
				InitStatusBarPanels();
				InitStatusCtlEvents();

				// This flag is set before CoreInitEvents, so it is already in place when the core
				// events are attached.
				m_Core.NoClearCurrentPointFilesTmpDir = true;
				CoreInitEvents();

				_priFilesController.DoUpdateProject += new nmPrjFilesController.UpdateProject(_priFilesController_DoUpdateProject);
				// The controller receives this control as its synchronizing object, alongside the
				// DoUpdateProject subscription.
				_priFilesController.SynchronizingObject = this;
				// Subscribes through the static ActiveDialog of the plm table dialog class. The
				// handler is attached to that shared instance, not to a dialog this control owns.
				nmProjSettings.plm.PlmTableDlg.ActiveDialog.NeedApplyParamValues += new nmProjSettings.plm.PlmTableDlg.NeedApplyParamValuesEventHandler(PlmTableDlg_NeedApplyParamValues);
			}
			catch (Exception ex)
			{
				AddToLog("nmMainCtl. Конструктор.", ex, true);
			}
		}

		/// <summary>
		/// Stores the registration info and passes the same object on to the detail control and the
		/// core.
		/// </summary>
		public void SetRegInfo(norteNo.nmRegInfo regInfo)
		{
			RegInfo = regInfo;
			nmDetailCtl1.SetRegInfo(regInfo);
			m_Core.SetRegInfo(regInfo);
		}

		/// <summary>
		/// Registers six groups of project-info and autosave handlers. Each uses +=, so every call
		/// adds subscriptions, and nothing here removes them.
		/// </summary>
		private void SetProjInfoEventHandlers()
		{
			SetCurFocesedCtrlEventHandler();
			SetIsMainVerbEnabledEventHandler();
			SetDoMainVerbEventHandler();
			SetNeedRunApproximizerEventHandler();
			SetAutoSaveEventHandler();
			SetNeedUpdateWatchFilesListCtrlEventHandler();
		}

		/// <summary>
		/// Unlike the others, this handler attaches to a static event on nmProjInfoCls. It is
		/// therefore registered even when m_ProjInfo is null.
		/// </summary>
		private void SetAutoSaveEventHandler()
		{
			nmProjInfo.nmProjInfoCls.hDoAutosaveIfNeed += new MethodInvoker(m_ProjInfo_DoAutosaveIfNeed);
		}

		/// <summary>
		/// Invoke is synchronous, so whoever raises the event waits until the autosave check has
		/// finished on the control's thread.
		/// </summary>
		private void m_ProjInfo_DoAutosaveIfNeed()
		{
			this.Invoke(new MethodInvoker(DoAutosaveIfNeed));
		}

		/// <summary>
		/// Autosaves only when the project is marked dirty. A clean project is left untouched.
		/// </summary>
		private void DoAutosaveIfNeed()
		{
			if (IsDirty)
				DoProjAutoSave(false);
		}

		private void SetCurFocesedCtrlEventHandler()
		{
			if (m_ProjInfo != null)
				m_ProjInfo.hCurCtrl += new nmProjInfo.OnCurrentFocusCtrlSwitchEventHandler(m_ProjInfo_OnCurrentFocusCtrlSwitch);
		}

		/// <summary>
		/// Returns early while m_ProjInfo is null. Otherwise it attaches both watch-related events
		/// together, so they are always registered as a pair.
		/// </summary>
		private void SetNeedUpdateWatchFilesListCtrlEventHandler()
		{
			if (m_ProjInfo == null) return;
			m_ProjInfo.hNeedUpdateWatchFilesList += new nmProjInfo.NeedUpdateWatchFilesList(m_ProjInfo_OnNeedUpdateWatchFilesList);
			m_ProjInfo.hWatchingEnabled += new nmProjInfo.WatchingEnabled(m_ProjInfo_hWatchingEnabled);
		}

		/// <summary>
		/// Passes the watching flag on to the file controller. The flag is ignored while m_ProjInfo
		/// is null.
		/// </summary>
		private void m_ProjInfo_hWatchingEnabled(bool bEnabled)
		{
			if (m_ProjInfo != null)
				_priFilesController.WatchingEnabled = bEnabled;
		}

		/// <summary>
		/// Refreshes the controller's watched-file list, but only when a project-info object
		/// exists.
		/// </summary>
		private void m_ProjInfo_OnNeedUpdateWatchFilesList()
		{
			if (m_ProjInfo != null)
				_priFilesController.Update();
		}

		private void SetIsMainVerbEnabledEventHandler()
		{
			if (m_ProjInfo != null)
				m_ProjInfo.hIsMainVerbEnabled += new nmProjInfo.IsMainVerbEnabledEventHandler(m_ProjInfo_IsMainVerbEnabled);
		}

		private void SetDoMainVerbEventHandler()
		{
			if (m_ProjInfo != null)
				m_ProjInfo.DoMainVerb += new nmProjInfo.DoMainVerbEventHandler(m_ProjInfo_DoMainVerb);
		}

		private void SetNeedRunApproximizerEventHandler()
		{
			if (m_ProjInfo != null)
				m_ProjInfo.NeedRunApproximizer += new nmProjInfo.NeedRunApproximizerEventHandler(m_ProjInfo_NeedRunApproximizer);
		}

		/// <summary>
		/// Runs the focus-switch handling synchronously on the control's thread.
		/// </summary>
		private void m_ProjInfo_OnCurrentFocusCtrlSwitch()
		{
			this.Invoke(new MethodInvoker(m_ProjInfo_OnCurrentFocusCtrlSwitchSafe));
		}

		/// <summary>
		/// The arguments go to Invoke in the order sender, verb, which matches the
		/// IsMainVerbEnabledEventHandler signature. The boxed result Invoke returns is cast back to
		/// bool.
		/// </summary>
		private bool m_ProjInfo_IsMainVerbEnabled(object sender, nmMainVerbs nmVerb)
		{
			object[] args = new object[] { sender, nmVerb };
			return (bool)this.Invoke(new nmProjInfo.IsMainVerbEnabledEventHandler(m_ProjInfo_IsMainVerbEnabledSafe), args);
		}

		/// <summary>
		/// Wraps the Safe method in IsMainVerbEnabledEventHandler rather than
		/// DoMainVerbEventHandler. This works because both take a sender and an nmMainVerbs and
		/// return bool, and the result is unboxed the same way.
		/// </summary>
		private bool m_ProjInfo_DoMainVerb(object sender, nmMainVerbs nmVerb)
		{
			object[] args = new object[] { sender, nmVerb };
			return (bool)this.Invoke(new nmProjInfo.IsMainVerbEnabledEventHandler(m_ProjInfo_DoMainVerbSafe), args);
		}

		/// <summary>
		/// Same marshaling pattern, but the event args object is passed through and nothing is
		/// returned.
		/// </summary>
		private void m_ProjInfo_NeedRunApproximizer(object sender, nmProjInfo.nmProjInfoCls.NeedRunApproximizerEventArgs e)
		{
			object[] args = new object[] { sender, e };
			this.Invoke(new nmProjInfo.NeedRunApproximizerEventHandler(m_ProjInfo_NeedRunApproximizerSafe), args);
		}

        /// <summary>
        /// Sets each toolbar button's tooltip from the static localized strings in
        /// nmMUISupportForm. The four view-mode buttons reuse the result control's strings. It must
        /// run after InitializeComponent, because every button referenced here is created there.
        /// </summary>
        private void InitTextValuesnmMainnmMainCtl()
        {
            this.tbrBntProjNew.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBntProjNew_ToolTipText;
            this.tbrBntProjOpen.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBntProjOpen_ToolTipText;
            this.tbrBntProjClose.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBntProjClose_ToolTipText;
            this.tbrBtnProjSave.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnProjSave_ToolTipText;
            this.tbrBtnTaskRun.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnTaskRun_ToolTipText;
            this.tbrBtnBreak.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnBreak_ToolTipText;
            this.tbrBtnParametricStudioRun.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnParametricStudioRun_ToolTipText;
            this.btrConnectionEditor.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrViewConnectionEditor_ToolTipText;
            this.tbr2BtnAddModel.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddModel_ToolTipText;
            this.tbr2BtnAddFileIn.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddFileIn_ToolTipText;
            this.tbr2BtnAddParamIn.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddInParam_ToolTipText;
            this.tbr2BtnAddParamText.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddText_ToolTipText;
            this.tbr2BtnAddParamOut.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddOutParam_ToolTipText;
            this.tbr2BtnAddFileOut.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddFileOut_ToolTipText;
            this.tbr2BtnAddParamTransfer.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddTransfer_ToolTipText;
            this.tbrBtnPrint.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnPrint_ToolTipText;
            this.tbrBtnCut.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnCut_ToolTipText;
            this.tbrBtnCopy.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnCopy_ToolTipText;
            this.tbrBtnInsert.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnInsert_ToolTipText;
            this.tbrBtnDelete.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbrBtnDelete_ToolTipText;
            this.tbr2BtnFind.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnFind_ToolTipText;
            this.tbr2BtnMoveUp.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnMoveUp_ToolTipText;
            this.tbr2BtnMoveDown.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnMoveDown_ToolTipText;
            this.tbr2BtnAddFileTransfer.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddFileTransfer_ToolTipText;
            this.tbr2BtnAddReferencePoint.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnAddReferencePoint_ToolTipText;
            this.btrBtnSortAsc.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnSortAsc_ToolTipText;
            this.btrBtnSortDesc.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnSortDesc_ToolTipText;
            this.btrBtnMoveLeft.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnMoveLeft_ToolTipText;
            this.btrBtnMoveRight.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnMoveRight_ToolTipText;
            this.btrBtnWidthLess.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnWidthLess_ToolTipText;
            this.btrBtnWidthMore.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnWidthMore_ToolTipText;
            this.btrBtnHeightLess.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnHeightLess_ToolTipText;
            this.btrBtnHeightMore.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnHeightMore_ToolTipText;
            this.btrBtnNumersMore.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnNumersMore_ToolTipText;
            this.btrBtnNumersLess.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnNumersLess_ToolTipText;
            this.btrBtnAddRow.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnAddRow_ToolTipText;
            this.btrBtnZoomIn.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnZoomIn_ToolTipText;
            this.btrBtnZoomOut.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnZoomOut_ToolTipText;
            this.btrBtnZoomReset.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnZoomReset_ToolTipText;
            this.btrBtnXY.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnXY_ToolTipText;
            this.btrBtnHist.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnHist_ToolTipText;
            this.btrBtnCriteria.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnCriteria_ToolTipText;
            this.btrBtnMatrix.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnMatrix_ToolTipText;
            this.btrBtnPicture.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnPicture_ToolTipText;
            this.btrBtnAddInitialPoint.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnAddInitialPoint_ToolTipText;
            this.btrBtnHelp.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnHelp_ToolTipText;
            this.btrClearAllProtocols.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrClearAllProtocols_ToolTipText;
            this.tbbViewModeGrid.ToolTipText = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_tbbGrid_ToolTipText;
            this.tbbViewModeGraph.ToolTipText = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_tbbGraph_ToolTipText;
            this.tbbViewModeGridGraph.ToolTipText = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_tbbGridGraph_ToolTipText;
            this.tbbViewModeTracks.ToolTipText = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_tbbTrack_ToolTipText;
            this.btrUseAlreadyCountedPoints.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrUseAlreadyCountedPoints_ToolTipText;
            this.btrBtnRadar.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnRadar_ToolTipText;
            this.tbr2BtnSafeFiles.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tbr2BtnSafeFiles_ToolTipText;
            this.btrBtnFilters.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrBtnFilters_ToolTipText;
            this.btrPlm.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrPlm_ToolTipText;
            this.btrPathReplacer.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_btrPathReplacer_ToolTipText;
          this.tsbSaveReport.ToolTipText = nmMUI.nmMUISupportForm.nmMain_nmMainCtl_ToolBarButton_tsbSaveReport_ToolTipText;
        }

		/// <summary>
		/// Has an empty body, so its call in the constructor changes nothing.
		/// </summary>
		private void InitToolBarAdditionalImages()
		{
		}

		/// <summary>
		/// Exposes the 24-pixel toolbar image list that the designer creates.
		/// </summary>
		public ImageList ToolBarImageList24
		{
			get { return imgLstToolBar24; }
		}

		public ImageList ToolBarImageList16
		{
			get { return imgLstToolBar16; }
		}

		/// <summary>
		/// Delegates to nmDetailCtl1, so this property, like ParamStudiesCtl and ResultCtl, is only
		/// usable once InitializeComponent has created that control.
		/// </summary>
		private nmStatus.nmStatusCtl StatusCtl
		{
			get { return nmDetailCtl1.GetStatusCtl; }
		}

		private nmParamStudies.nmParamStudiesCtl ParamStudiesCtl
		{
			get { return nmDetailCtl1.GetParamStudiesCtl; }
		}

		private nmResult.nmResultCtl ResultCtl
		{
			get { return nmDetailCtl1.GetResultCtl; }
		}

		#region __

        /// <summary>
        /// Asks the result control to start or stop the calculation, passing AS_RESULT as the
        /// status display type and true for both flags.
        /// </summary>
        private void _Result_OnStartStopCalcProcessInvited()
        {
            OnStartStopCalcProcessInvited(this.ResultCtl,
                nmProjInfo.StatusShowUiType.AS_RESULT, true, true);
        }
        /// <summary>
        /// Also passes AS_RESULT, but for the parametric-studies control and with false for both
        /// flags. This is the only difference from the result variant.
        /// </summary>
        private void _Parametric_OnStartStopCalcProcessInvited()
        {
            OnStartStopCalcProcessInvited(this.ParamStudiesCtl,
                nmProjInfo.StatusShowUiType.AS_RESULT, false, false);
        }

		#endregion // __

	}
}
