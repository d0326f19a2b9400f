/*
 * Builds a scrollable chart of project models as nmChartElemCtl children of pnlMain, with a
 * toolbar, a thin progress bar and a shared context menu wired to handlers. The constructor runs
 * the designer setup first, then swaps in localized texts, extra toolbar images and help keywords,
 * creates the redraw driver and hooks the progress timer. DrawProjForStatusInternal asks
 * m_ProjInfo for successive levels of models and stacks each level as a vertical column, moving
 * right after each column and recording it in ModelColumns. RedrawChecksInternal paints a check
 * image over each visible element, and GetMaxTransferLinesForColumn counts transfer-file links for
 * a column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Linq;
using Application = System.Windows.Forms.Application;
using System.Timers;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using Font = System.Drawing.Font;

namespace nmChart
{
	/// <summary>
	/// Отображает таблицу всех файлов проекта, моделей и их связей.
	/// </summary>
	public partial class nmChartCtl : System.Windows.Forms.UserControl
	{
		#region Поля
		private nmProjInfo.nmProjInfoElemIndex m_nmpieiIndex = new nmProjInfo.nmProjInfoElemIndex();
		private System.Windows.Forms.ImageList imgListToolBar;
		private System.Windows.Forms.ImageList imgListToolBarDisabled;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private VarList VarListForm = new VarList();
		private ContextMenuStrip cmsMenu;
		private ToolStripMenuItem mniExport;
		private ToolBarButton btnExport;
		private System.Windows.Forms.ProgressBar progressBar;

		/// <summary>
		/// A System.Timers.Timer raises Elapsed on a thread-pool thread unless SynchronizingObject
		/// is set, which it is not here. It is only subscribed in the constructor and is not
		/// enabled by default, so it fires only after something starts it.
		/// </summary>
		System.Timers.Timer _progressCalcTimer = new System.Timers.Timer();

		ToolStripSeparator mniApproximationSeparator;
		ToolStripMenuItem mniApproximationActivate;
		ToolStripMenuItem mniApproximationChangeModel;
		ToolStripMenuItem mniApproximationUpdate;
		ToolStripMenuItem mniApproximationOpenProj;
		ToolStripMenuItem mniApproximationOpenModel;
		ToolStripMenuItem mniApproximationShowCompareDialog;
		ToolStripMenuItem mniApproximationAutoUpdateSettings;
		ToolStripMenuItem mniApproximationDisconnect;
		ToolStripMenuItem mniApproximationCalcMode;
		CallStatistics _callStat = new CallStatistics();

		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem mniOpenModel;
		private ToolStripMenuItem mniCalcModel;
		private ToolStripMenuItem mniShowLocation;

		protected nmShared.nmRedrawDriver m_RedrawDriver;
		private System.Windows.Forms.Panel pnlMain;

		/// <summary>
		/// The default for _iOffsetLarge (30) equals ciOffsetLarge. ciOffsetLargeForShortView is
		/// the smaller 15-pixel alternative.
		/// </summary>
		private const int ciOffsetSmall = 2;
		private const int ciOffsetLarge = 30;
		private const int ciOffsetLargeForShortView = 15;
		/// <summary>
		/// Matches the initial capacity given to m_Nodes below.
		/// </summary>
		private const int ciNodesCount = 16;
		/// <summary>
		/// Added to lblStartWidth and _iOffsetLarge to get the X of the first model column. With
		/// lblStartWidth 80 the first column starts at 30 + 80 + 10 = 120.
		/// </summary>
		private const int RectangleOffset = 10;

		/// <summary>
		/// Models whose ID equals this value are created as selected when the status chart is
		/// built.
		/// </summary>
		private uint m_uiSelectedID;
		/// <summary>
		/// Source of all model levels, per-model approximation flags and the file links counted in
		/// GetMaxTransferLinesForColumn.
		/// </summary>
		private nmProjInfo.nmProjInfoCls m_ProjInfo;

		private System.Windows.Forms.Label bottomScroll;
		private System.Windows.Forms.Label position;
		private System.Windows.Forms.Label lStart;
		private System.Windows.Forms.ToolBarButton btnFiles;
		private System.Windows.Forms.ToolBarButton btnParams;
		private System.Windows.Forms.Label lStop;
		private bool AllFilesDisplayed;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ImageList imgListToolBarHot;
		private bool ModelsPlaced;
		private int TransferDelta;
		private bool _SelectElem;
		/// <summary>
		/// Assigned as TextWidth to every model element, so all models in the status chart share
		/// one text width.
		/// </summary>
		private int _iMaxModelWidth;
		private int _iMaxFileWidth;
		private bool _isStartStopLabelsVisible;
		private bool m_bRedrawIsGoing;
		private bool _shortView;
		private nmChartElemCtl _currentChartElemForMenu;
		private bool _cmsMenu_Opening_Called;
		private bool _isRunning;
		private bool mniApproximationCalcMode_CheckedChanged_called;
		private bool _mniShowModelGUI_CheckedChanged_called;
		private int _counter;

		/// <summary>
		/// Both images come from the assembly resources. ControlCheckImage chooses which one, if
		/// any, is drawn over an element.
		/// </summary>
		Image _imgCheckOn = global::nmChart.Properties.Resources.calc_check_on_24;
		Image _imgCheckOff = global::nmChart.Properties.Resources.calc_check_off_24;

		/// <summary>
		/// The check image is drawn 8 px right of an element's left edge and 6 px above its top. An
		/// element at (100, 50) gets its image at (108, 44), so the image sticks out above the
		/// element.
		/// </summary>
		int _leftPosCheckImg = 8;
		int _topPosCheckImg = -6;

		/// <summary>
		/// Vertical gap between models in a column. Twice this value separates one column from the
		/// next.
		/// </summary>
		private int _iOffsetLarge = 30;

		private ArrayList m_Nodes = new ArrayList(16);
		private ArrayList InOutLines = new ArrayList(20);
		private ArrayList centers = new ArrayList(10);
		private ArrayList heights = new ArrayList(10);
		/// <summary>
		/// Each entry added by DrawProjForStatusInternal is an nmChartElemCtl[] holding one column
		/// of models, in the order the columns were laid out.
		/// </summary>
		private ArrayList ModelColumns = new ArrayList(10);
		private ArrayList m_Lines = new ArrayList(5);
		private ArrayList _tempLines = new ArrayList();
		private int nDeltaStep = 16;
		private ArrayList HorSpaces = new ArrayList();
		private ArrayList VertSpaces = new ArrayList();
		private int nWidth = 1;
		private int nStartWidth = 10;
		private int nWidthOffset = 4;

		#endregion

		#region Код, сгенерированный конструктором

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripMenuItem mniShowModelGUI;

		/// <summary>
		/// The order matters: InitializeComponent creates the controls and menu items that the Init
		/// methods then write to. Calling them earlier would dereference null fields.
		/// </summary>
		public nmChartCtl ()
		{
			InitializeComponent();

			// Overwrites the literal captions set in InitializeComponent with localized strings.
			InitTextValuesnmChartnmChartCtl();
			InitToolBarAdditionalImages();
			InitHelpTextValuesnmChartnmChartCtl();

			// The redraw driver receives this control as its owner.
			m_RedrawDriver = new nmShared.nmRedrawDriver(this);

			this.state = nmChartState.Normal;

			// Only subscribes the handler. Starting the timer is left to other code.
			_progressCalcTimer.Elapsed += _progressCalcTimer_Elapsed;
		}

		/// <summary>
		/// Draws the image stretched into imageRect. RedrawChecksInternal sizes the rectangle to
		/// the image's own width and height, so the image is drawn at natural size.
		/// </summary>
		private void DrawCheckmarkWithClip (Graphics g, Rectangle imageRect, Image image)
		{
			g.DrawImage(image, imageRect);
		}

		/// <summary>
		/// With no Graphics passed in, creates one for pnlMain and disposes it afterwards. A
		/// Graphics supplied by the caller, such as one from a Paint event, is used as-is and left
		/// for the caller to dispose.
		/// </summary>
		private void RedrawChecks (Graphics g = null)
		{
			if (g == null)
			{
				using (g = pnlMain.CreateGraphics())
					RedrawChecksInternal(g);
			} else
				RedrawChecksInternal(g);
		}

		/// <summary>
		/// Applies the scroll offset, draws a check image for each visible chart element, then
		/// resets the transform.
		/// </summary>
		private void RedrawChecksInternal (Graphics g)
		{
			// AutoScrollPosition components are zero or negative. With the panel scrolled 40 px
			// down the value is (0, -40), so every draw below moves up by 40 px.
			Point delta = this.pnlMain.AutoScrollPosition;
			g.TranslateTransform(delta.X, delta.Y);
			// Non-chart children and hidden elements are skipped. An element for which
			// ControlCheckImage returns null also gets no image.
			foreach (var control in pnlMain.Controls)
			{
				nmChartElemCtl nmChart = control as nmChartElemCtl;

				if ((nmChart != null) && (nmChart.Visible))
				{
					Image image = ControlCheckImage(nmChart);
					if (image != null)
					{
						int width = image.Width;
						int height = image.Height;

						Rectangle imageRect = new Rectangle(
								nmChart.Left + _leftPosCheckImg,
								nmChart.Top + _topPosCheckImg,
								width,
								height);

						DrawCheckmarkWithClip(g, imageRect, image);
					}
				}
			}

			// Restores the identity transform rather than any transform the caller had set, so a
			// caller-supplied Graphics leaves this method with no transform.
			g.ResetTransform();
		}

		/// <summary>
		/// The components container owns everything created with it in InitializeComponent: the
		/// context menu, the three image lists and the tooltip. Those are released here along with
		/// the base control's children.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				if ((components != null))
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private System.Windows.Forms.Label lblStop;
		private System.Windows.Forms.Label lblStart;

		private System.Windows.Forms.ImageList m_ImageList;
		private System.Windows.Forms.ToolBar tbrToolBar;

		private System.Windows.Forms.ToolBarButton btnHome;
		private System.Windows.Forms.ToolBarButton btnTransfer;

		private nmChartState state;

		/// <summary>
		/// Must run after InitializeComponent because every target is created there. Each value is
		/// read from the nmMUI resource classes, so the UI follows the current language.
		/// </summary>
		private void InitTextValuesnmChartnmChartCtl ()
		{
			//VarList
			this.VarListForm.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_VarList_VarListForm_Text;
			//tbrToolBar
			this.btnHome.ToolTipText = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_ToolBarButton_btnHome_ToolTipText;
			this.btnTransfer.ToolTipText = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_ToolBarButton_btnTransfer_ToolTipText;
			this.btnFiles.ToolTipText = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_ToolBarButton_btnFiles_ToolTipText;
			this.btnParams.ToolTipText = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_ToolBarButton_btnParams_ToolTipText;
			// The export button reuses the save-file dialog caption as its tooltip instead of a
			// dedicated string.
			this.btnExport.ToolTipText = global::nmMUI.nmMUISupport.cs_SaveFileDialog_Caption;
			this.mniExport.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniExport_Text;
			this.mniOpenModel.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniOpenModel_Text;
			this.mniCalcModel.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniCalcModel_Text;
			this.mniShowLocation.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniShowLocation_Text;
			this.mniApproximationActivate.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationActivate_Text;
			this.mniApproximationChangeModel.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationChangeModel_Text;
			this.mniApproximationOpenModel.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationOpenModel_Text;
			this.mniApproximationOpenProj.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationOpenProj_Text;
			this.mniApproximationUpdate.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationUpdate_Text;
			this.mniApproximationShowCompareDialog.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationShowCompareDialog_Text;
			this.mniApproximationAutoUpdateSettings.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationAutoUpdateSettings_Text;
			this.mniApproximationDisconnect.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationDisconnect_Text;
			this.mniApproximationCalcMode.Text = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationCalcMode_Text;
			this.mniApproximationCalcMode.ToolTipText = global::nmMUI.nmMUISupportForm.nmChart_nmChartCtl_mniApproximationCalcMode_ToolTipText;
			// The Show model GUI item borrows its text and tooltip from the model settings
			// dialog's checkbox strings.
			this.mniShowModelGUI.Text = global::nmMUI.nmMUISupportForm.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_Text;
			this.mniShowModelGUI.ToolTipText = global::nmMUI.nmMUISupportHelp.nmProjSettings_dlgModelNew_CheckBox_cbxShowGUI_helpProvider_HelpString;
		}

		/// <summary>
		/// Replaces the help file and keywords assigned in InitializeComponent with the path and
		/// keywords for the current language. F1 on the control, panel or toolbar then opens the
		/// matching topic.
		/// </summary>
		private void InitHelpTextValuesnmChartnmChartCtl ()
		{
			this.helpProvider.HelpNamespace = global::nmMUI.nmMuiSettings.GetPathToCurrentLang();
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this, global::nmMUI.nmMUISupportHelp.nmChart_nmChartCtl_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpNavigator(this.pnlMain, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pnlMain, global::nmMUI.nmMUISupportHelp.nmChart_nmChartCtl_Panel_pnlMain_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpNavigator(this.tbrToolBar, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.tbrToolBar, global::nmMUI.nmMUISupportHelp.nmChart_nmChartCtl_ToolBar_tbrToolBar_helpProvider_HelpKeyword);
		}

		/// <summary>
		/// Designer-generated layout. Layout is suspended while every property is set and resumed
		/// once at the end, so docking is computed only once.
		/// </summary>
		private void InitializeComponent ()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmChartCtl));
			this.lblStart = new System.Windows.Forms.Label();
			this.lblStop = new System.Windows.Forms.Label();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.cmsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.mniOpenModel = new System.Windows.Forms.ToolStripMenuItem();
			this.mniShowLocation = new System.Windows.Forms.ToolStripMenuItem();
			this.mniShowModelGUI = new System.Windows.Forms.ToolStripMenuItem();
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
			this.mniExport = new System.Windows.Forms.ToolStripMenuItem();
			this.mniCalcModel = new System.Windows.Forms.ToolStripMenuItem();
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
			// The same context menu is also attached to the whole control further down, so
			// right-clicking the panel or the control opens one shared menu.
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
			// Menu order: export, then per-model commands, then the approximation group after its
			// separator. cmsMenu_Opening runs before the menu is shown.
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
			this.cmsMenu.Size = new System.Drawing.Size(307, 380);
			this.cmsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cmsMenu_Opening);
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
			// mniShowLocation
			// 
			this.mniShowLocation.Name = "mniShowLocation";
			this.mniShowLocation.Size = new System.Drawing.Size(306, 26);
			this.mniShowLocation.Text = "Show Location";
			this.mniShowLocation.Click += new System.EventHandler(this.mniShowLocation_Click);
			// 
			// mniShowModelGUI
			// 
			this.mniShowModelGUI.CheckOnClick = true;
			this.mniShowModelGUI.Name = "mniShowModelGUI";
			this.mniShowModelGUI.Size = new System.Drawing.Size(306, 26);
			this.mniShowModelGUI.Text = "Show model GUI";
			this.mniShowModelGUI.CheckedChanged += new System.EventHandler(this.mniShowModelGUI_CheckedChanged);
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
			// This literal is replaced by the localized text in InitTextValuesnmChartnmChartCtl.
			// The item starts hidden.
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
			// tbrToolBar
			// 
			this.tbrToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			// The image indexes 0 to 4 below follow this button order and the key order in the
			// three image lists.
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
			// The files, transfer and parameter buttons are toggle buttons, so each keeps a pushed
			// state between clicks.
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
			// A 4-pixel bar docked under the toolbar and hidden until shown by other code.
			this.progressBar.Visible = false;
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
			// mniCalcModel
			// 
			this.mniCalcModel.Image = global::nmChart.Properties.Resources.run16;
			this.mniCalcModel.Name = "mniCalcModel";
			this.mniCalcModel.Size = new System.Drawing.Size(306, 26);
			this.mniCalcModel.Text = "Calculate";
			this.mniCalcModel.Click += new System.EventHandler(this.mniCalcModel_Click);
			// 
			// nmChartCtl
			// 
			this.ContextMenuStrip = this.cmsMenu;
			// Docked controls are laid out in reverse order of addition. The toolbar, added last,
			// takes the top edge first, the progress bar docks just below it, and pnlMain fills
			// the rest.
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.tbrToolBar);
			this.helpProvider.SetHelpKeyword(this, "Setting_project/Auto/Links.htm");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "nmChartCtl";
			this.helpProvider.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(726, 558);
			// Resizing the control is routed to nmChartCtl_Resize.
			this.Resize += new System.EventHandler(this.nmChartCtl_Resize);
			this.cmsMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Delegates directly to DrawProjOld with the same index.
		/// </summary>
		protected void DrawProj (nmProjInfo.nmProjInfoElemIndex nmpieiIndex)
		{
			DrawProjOld(nmpieiIndex);
		}
		/// <summary>
		/// Any exception thrown while building the status chart is swallowed. Elements already
		/// added to pnlMain stay where they are and the caller gets no error.
		/// </summary>
		protected void DrawProjForStatus ()
		{
			try
			{
				DrawProjForStatusInternal();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Builds the status view. The chart elements are shown in status mode with their progress
		/// bars, with one column per calculation level from NextModelLevelCln.
		/// </summary>
		protected void DrawProjForStatusInternal ()
		{
			// The toolbar is hidden for the whole status view.
			tbrToolBar.Visible = false;

			InitStartStopLabels();

			// Both coordinates use _iOffsetLarge. With the defaults and lblStartWidth 80, the
			// first column starts at (120, 30).
			System.Drawing.Point startPoint = new System.Drawing.Point(this._iOffsetLarge + this.lblStartWidth + nmChartCtl.RectangleOffset, this._iOffsetLarge);
			int nModelBottom = startPoint.Y;
			int nModelRight = 0;

			nmProjInfo.nmModelInfoCln currModels = new nmProjInfo.nmModelInfoCln();
			ArrayList ModelColumn = new ArrayList(12);//Size должен быть несколько больше максимально возможного числа колонок моделей

			// Called before any element is created because each element's TextWidth is taken from
			// _iMaxModelWidth.
			CalculateFileAndModelWidths();

			bool bCurrIsFirstColumn;
			nmChartElemCtl currNmElem = null;
			int nModelColumnIndex = -1;
			do
			{
				//Получим модели для текущей колонки
				nmProjInfo.nmModelInfoCln newModels = nmProjInfo.nmProjInfoCls.NextModelLevelCln(this.m_ProjInfo, currModels);
				// Сколько моделей оказалось в новой колонке
				if ((newModels == null) || (newModels.Count <= 0))
					break;//если ни одна модель не подсоединена...

				//добавляем текущую колонку в будущие блоки моделей
				bCurrIsFirstColumn = true;
				// Each column restarts at the top offset, and nModelRight tracks the widest
				// element in the current column only.
				nModelBottom = startPoint.Y;
				nModelRight = 0;
				ModelColumn.Clear();

				nmChartElemCtl[] nmModelColumn = new nmChartElemCtl[newModels.Count];
				// Column indexes start at 0, since the counter starts at -1 and is incremented
				// before the first column.
				nModelColumnIndex++;
				//выводим все модели текущей колонки
				for (int i = 0; i < newModels.Count; i++)
				{
					uint elemID = newModels[i].ID;
					// The last argument marks the element selected when its ID equals
					// m_uiSelectedID.
					currNmElem = AddElem(elemID, false, nmChartElemArrows.None, elemID == this.m_uiSelectedID);

					// The second argument is false, so the approximation state is set without
					// triggering a redraw during layout. The model is looked up again in
					// m_ProjInfo by the element's ID.
					currNmElem.SetAproximationChecked(this.m_ProjInfo.Models[(uint)currNmElem.ElemID].ApproximationModel.Use, false); // при декорировании не перерисываем

					currNmElem.StatusMode = true;
					currNmElem.ProgressBarVisible = true;

					// Level is the row index within the column, not the column number, which is
					// stored in ColumnIndex.
					currNmElem.Level = i;
					currNmElem.TextWidth = _iMaxModelWidth;

					currNmElem.ColumnIndex = nModelColumnIndex;
					currNmElem.Left = startPoint.X;
					currNmElem.Top = nModelBottom;
					currNmElem.Display = true;
					currNmElem.Stage = newModels[i].Stage;//Текущий этап проектирования заранее известен, поэтому задолго до вычисления tag'а
					//Дополняем модели, добавленные до сих пор, новой моделью. Подвигаем вывод следующей
					if (bCurrIsFirstColumn)
						bCurrIsFirstColumn = false;

					// Elements 40 px tall with the default offset get tops of 30, 100 and 170 in
					// one column.
					nModelBottom += (currNmElem.Height + _iOffsetLarge);
					if (currNmElem.Right > nModelRight)
						nModelRight = currNmElem.Right;

					nmModelColumn[i] = currNmElem;

					this.pnlMain.Controls.Add(currNmElem);

				}
				// The next column starts two offsets past the widest element. If the rightmost
				// edge in the column is 300, the next column begins at X = 360.
				startPoint.X = nModelRight + (2 * _iOffsetLarge);

				//Добавим колонку моделей в массив всех колонок моделей
				ModelColumns.Add(nmModelColumn);

				//Добавляем текущую колонку в уже выведенные
				currModels.AddRange(newModels);

				//000009336  Расположение моделей должно соответствовать структуре расчёта, но последняя модель
				//в расчёте может и не быть последней в расчёте по структуре расчёта, ей может не остаться исходящих файлов,
				//либо она может требоваться только иногда, в важных пользователю точках расчёта. 
				//В этой и подобных ситуациях colModels.Count > lstModels.Count, и даже при отсутствии подсоединённых моделей 
				//наступает бесконечный цикл.
			} while (currModels.Count <= this.m_ProjInfo.Models.Count);

			// When alignment is needed, the offset is the difference between
			// GetInitialModelsPosition() and the starting X computed above. If the initial
			// position is 200 and the start was 120, every element is moved by 80.
			if (this.IsAlignmentNeeded())
			{
				int nDeltaY = this.GetInitialModelsPosition() - (_iOffsetLarge + this.lblStartWidth + nmChartCtl.RectangleOffset);

				foreach (System.Windows.Forms.Control control in this.pnlMain.Controls)
				{
					if (control is nmChartElemCtl)
					{
						currNmElem = (nmChartElemCtl)control;
						// The offset is passed as MoveModel's first shift argument, with 0 as the
						// second.
						this.MoveModel(currNmElem, nDeltaY, 0);
					}
				}
			}

			// Added only after all models are placed, followed by the call that shows the panel's
			// elements.
			AddGhostLabel();

			ShowPanelElems(true);
		}

		/// <summary>
		/// The two modes aggregate differently. For outputs (InFiles false) it returns the maximum
		/// over the column's models, while for inputs it returns the sum. An empty column gives 0
		/// in both cases.
		/// </summary>
		protected int GetMaxTransferLinesForColumn (nmProjInfo.nmModelInfoCln column, bool InFiles)
		{
			int nResult = 0;

			if (!InFiles)
			{
				// For each model in the column, counts the input files across every project model
				// whose nmdfiTransferFile equals one of this model's output files. One output that
				// feeds three inputs counts 3.
				for (int nModOut = 0; nModOut < column.Count; nModOut++)
				{
					// Подсчитаем количество трансферных файлов, выводимых моделью
					int nCountFile = 0;
					foreach (nmProjInfo.nmDataFileInfo fileOut in column[nModOut].OutFiles)
					{
						// Каждый выводимый трансферный файл модели может подсоединяться к нескольким входам,
						// проверим это для каждой модели
						for (int modIn = 0; modIn < this.m_ProjInfo.Models.Count; modIn++)
						{
							// Посмотрим все входные файлы моделей, не только трансферные
							foreach (object fileIn in this.m_ProjInfo.Models[modIn].InFiles)
							{
								// Если для модели modIn в входноми файле определен файл-передатчик, совпадающий
								//с файлом-выходом модели nModOut, то увеличим на единицу количество временных передатчиков
								if (((nmProjInfo.nmDataFileInfo)fileIn).nmdfiTransferFile == fileOut)
									nCountFile++;
							}
						}
					}

					// Only the busiest model counts. If model A scores 3 and model B scores 1, the
					// result is 3.
					if (nCountFile > nResult)
						nResult = nCountFile;
				}
			}
			else
			{
				// Counts every input file that has any transfer file set, across all models in the
				// column. Models with 2 and 1 such inputs give 3.
				foreach (nmProjInfo.nmModelInfo tmpm in column)
				{
					int nCount = 0;
					foreach (object fileIn in tmpm.InFiles)
					{
						if (((nmProjInfo.nmDataFileInfo)fileIn).nmdfiTransferFile != null)
							nCount++;
					}
					nResult += nCount;
				}
			}

			return nResult;
		}
	}
}
