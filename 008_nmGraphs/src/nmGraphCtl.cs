extern alias nmProjSettingsAsm;
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using nmProjSettingsAsm::nmProjSettings;
using nmProjSettingsAsm::nmProjSettings.plm;
using nmProjInfo;
using nmShared;
using nmGraphs.GraphsDlgs;
using nmMUI;

namespace nmGraphs
{
	///<summary>
	///Класс-обертка для графиков только. т.е. ф-ций: постр., анализа, заполнения данными и, конечно же, закрашивания. 
	///</summary>
	public partial class nmGraphCtl : UserControl, IMessageFilter
	{
		/// <summary>
		/// Win32 message id for a left mouse button release; PreFilterMessage compares every pumped
		/// message against it to raise this control's own Click.
		/// </summary>
		private const int WM_LBUTTONUP = 0x0202;

		/// <summary>
		/// Fills the control above pnlUI and holds both the painter and the back picture box, so
		/// the back button floats over the graph.
		/// </summary>
		private Panel pnlDrawArea;
		/// <summary>
		/// The painter does all drawing; this control only chooses what to draw and forwards
		/// settings and events to and from it.
		/// </summary>
		private nmGraphPainterCtl nmGraphPainterCtl1;
		private Panel panel15;
		private HelpProvider helpProvider;
		private ToolTip toolTip;
		private ImageList imageList;
		/// <summary>
		/// Back button that appears after a matrix cell is opened as a single graph; clicking it
		/// hides itself and returns the painter to matrix mode.
		/// </summary>
		private PictureBox pbBack;
		/// <summary>
		/// Criteria strip: sorting labels, row number and previous/next buttons, filled from
		/// outside by SetRowNumber, SetSortingColName and SetSortDirection.
		/// </summary>
		private Panel pnlCritGUI;
		private Panel panel8;
		private Panel panel17;
		private Button pbNext;
		private Panel panel19;
		/// <summary>
		/// Read-only box; its text comes only from SetRowNumber.
		/// </summary>
		private TextBox tbRowNum;
		private Panel panel18;
		private Panel panel16;
		private Panel panel20;
		private Panel panel21;
		private Label lblSortDir;
		private Panel panel22;
		private Label lblSortColName;
		private Panel panel23;
		private Label label9;
		private Panel panel14;
		/// <summary>
		/// XY strip; it and the three other strips are docked Fill inside pnlUI, and
		/// OnGraphModeChange keeps at most one of them visible.
		/// </summary>
		private Panel pnlParamGrUI;
		private Button pbXYPlotApl;
		private Panel panel4;
		/// <summary>
		/// When unchecked, non-forced XY updates only repaint the background until the apply button
		/// is pressed.
		/// </summary>
		private CheckBox chbXYAutoRedraw;
		private Panel panel3;
		private RadioButton rbShowFiltered;
		private RadioButton rbShowAll;
		private Panel panel1;
		private RadioButton rbLogX;
		private RadioButton rbLinX;
		private ComboBox cbXParams;
		private Label label1;
		private Panel panel2;
		private RadioButton rbLogY;
		private RadioButton rbLinY;
		/// <summary>
		/// Owner-drawn, so cbYParams_DrawItem paints its items from the GraphParam they hold.
		/// </summary>
		private ComboBox cbYParams;
		private Label label2;
		/// <summary>
		/// Histogram strip: X parameter, count/percent choice, auto-redraw and apply button.
		/// </summary>
		private Panel pnlHistgrmGRUI;
		private Panel panel10;
		private Button pbHistrApl;
		private Panel panel9;
		private CheckBox chbHistrAutoRedraw;
		private Panel panel7;
        private Label label4;
		private RadioButton rbPercent;
		private RadioButton rbNumberPnt;
		private Panel panel6;
		private ComboBox cbHistXPar;
		private Label label3;
		/// <summary>
		/// Matrix strip: chosen parameter list, axis names and cursor values of the opened cell,
		/// and the select and repaint buttons.
		/// </summary>
		private Panel pnlMtrxGRUI;
		private Panel panel13;
		private Button pbRepaintMatrixGraph;
		private Button pbSelectParam;
		private Panel panel11;
		/// <summary>
		/// Shows the Y value under the cursor in an opened matrix cell, formatted by
		/// nmGraphPainterCtl1_OnMatrixShowCurrentXY.
		/// </summary>
		private TextBox tbAxisYVal;
		private TextBox tbAxisXVal;
		private Label label7;
		private Label label8;
		private TextBox tbAxisY;
		private TextBox tbAxisX;
		private Label label6;
		private Label label5;
		private GroupBox groupBox1;
		/// <summary>
		/// Shows the comma-joined names of the matrix parameters built by UpdateMatrixGUI;
		/// GetMatrixParamsString returns this text.
		/// </summary>
		private TextBox tbParameters;
		private Panel pnlUI;
		private Label lblCaption;
		private Panel panel25;
		/// <summary>
		/// Disabled display of the marker value for the current Y parameter, written by
		/// InitLabelsTBoxs and UpdateMarkDrawValues.
		/// </summary>
		private TextBox tbLabelYValue;
		private Label label12;
		private TextBox tbLabelXValue;
		/// <summary>
		/// Mirrors the XY property _bDrawLabel; its handler writes the state straight into the
		/// painter.
		/// </summary>
		private CheckBox chBoxDrawLabel;
		private Label label10;
		private ErrorProvider errorProvider;
		private Button pbMarkerValues;
		private Label label13;
		private Button pbPrev;
		private Label label11;
		private IContainer components;
		/// <summary>
		/// Project set by SetPrjInfoSafe; null until then, and most methods check for null before
		/// using it.
		/// </summary>
		private nmProjInfo.nmProjInfoCls m_ProjInfo = null;
		/// <summary>
		/// When true, SaveGraphSettings returns at once, so nothing is written back and
		/// OnGraphPropChanged is not raised from it.
		/// </summary>
		public bool IgnoreSaveGraphSettings = false;
		/// <summary>
		/// Set by InitParams once the combos hold a non-empty list; UpdatePlot does nothing while
		/// it is false.
		/// </summary>
		private bool m_bIsInited = false;
		/// <summary>
		/// Record indexes the graphs draw and SelIndex searches; in parametric mode SetDrawDataSafe
		/// fills it with 0..Count-1 when none are given.
		/// </summary>
		private int[] _valsArrIndexes = null;
		/// <summary>
		/// Chooses the task-based or the parametric overloads of the painter calls; SetDrawDataSafe
		/// sets it from whether a task was passed, ClearDrawDataSafe forces it true.
		/// </summary>
		private bool m_bUseTask = false;
		/// <summary>
		/// Task whose calculation protocol is drawn in task mode; null in parametric mode and after
		/// ClearDrawDataSafe.
		/// </summary>
		private nmTaskInfo m_nmtiItem = null;
		/// <summary>
		/// List last passed to InitParams and the source of the three combos' items; raised to
		/// OnSetProjInfo subscribers.
		/// </summary>
		private GraphParam[] _paramList = null;
		/// <summary>
		/// Selected X column as kept by this control; SaveGraphSettings stores it and
		/// LoadGraphSettings restores the combo from it.
		/// </summary>
		private int m_iCurXParamSelectedIndex = 0;
		private int m_iCurYParamSelectedIndex = 0;
		/// <summary>
		/// Histogram column selection; UpdateHistgrPlot subtracts one from it because the histogram
		/// combo leaves out entry 0.
		/// </summary>
		private int m_iCurHistXParamsSelectedIndex = 0;
		/// <summary>
		/// Full list of names the matrix parameters are picked from; the entries may be GraphParam
		/// values or strings.
		/// </summary>
		private object[] m_arrMatrixParamNames = null;
		/// <summary>
		/// Positions in m_arrMatrixParamNames chosen for the matrix; UpdateMatrixGUI and
		/// SearchCheckStatus read names through them.
		/// </summary>
		private int[] m_arriMatrixParamIndexes = null;
		/// <summary>
		/// Radar display options; LoadGraphSettings copies them from the settings,
		/// SaveGraphSettings copies them back, and the Do_* methods change them.
		/// </summary>
		private bool _use_radar_abs_value = false;
		private bool _use_radar_area_draw = false;
		private bool _use_radar_circle_mode = false;
		private bool _show_radar_constraints = false;
		private bool _show_radar_values = false;
		private bool _use_radar_inversion = false;
		private bool _show_pareto = false;
		private bool _use_manual_scale = false;
		private double _manual_min = 0;
		private double _manual_max = 0;
		/// <summary>
		/// Where radar requirement values come from; Do_RadarSourceChange switches it and fills
		/// _RadarParams from that source.
		/// </summary>
		private RadarRequirementSource _RequirementSource = RadarRequirementSource.ResultsProfiles;
		/// <summary>
		/// Non-null while a matrix operation thread started by StartMatrixOperationsThread may
		/// still run; a second start is refused until it is cleared.
		/// </summary>
		private System.Threading.Thread _matrixOperationsThread = null;
		/// <summary>
		/// Parameter names saved by StoreSelectedParams so RestoreSelectedParamIndexes can reselect
		/// by name after the combos are refilled.
		/// </summary>
		private string _tmpStoredSelectedParamX = null;
		private string _tmpStoredSelectedParamY = null;
		private string _tmpStoredSelectedHistParam = null;
		/// <summary>
		/// Settings object bound to this control; null until LoadGraphSettings, and
		/// SaveGraphSettings writes into it in place.
		/// </summary>
		public nmGraphSettings m_GraphSettings = null;
		/// <summary>
		/// When true, RaiseOnGraphSettings returns without raising OnGraphSettings.
		/// </summary>
		public bool LockOnGraphSettingsEvent = false;
		/// <summary>
		/// Log-scale flags derived from the linear radio buttons; pushed to the painter and saved
		/// as bXLog and bYLog.
		/// </summary>
		private bool m_bLogX = false;
		private bool m_bLogY = false;
		/// <summary>
		/// Set in the finally of rbLin_CheckedChanged; Do_rbLinX_Check and Do_rbLinY_Check read it
		/// to skip a second direct call when setting Checked already ran the handler, then reset
		/// it.
		/// </summary>
		private bool m_bCheckedProbe = false;
		/// <summary>
		/// When true, opening a matrix cell does not show the back button.
		/// </summary>
		private bool _matrixExternalDetalization = false;
		/// <summary>
		/// One wait dialog per control; its HandleCreated handler is hooked in the constructor so a
		/// finished operation can close it as soon as it opens.
		/// </summary>
		private dlgMatrixRedrawWaitDlg _dlgMatrixOperationsWait = new dlgMatrixRedrawWaitDlg();
		/// <summary>
		/// Iteration number passed on to the painter; -1 when SetDrawData was called without one.
		/// </summary>
		private int _iDrawIterNum = -1;
		/// <summary>
		/// Selected record index; -1 means no selection.
		/// </summary>
		protected int m_iSelIndex = -1;
		/// <summary>
		/// Radar parameters being drawn; entry i carries a protocol column index and a requirement
		/// value.
		/// </summary>
		private List<RadarParam> _RadarParams = new List<RadarParam>();
		/// <summary>
		/// User-entered radar requirements; SetRadarUserParams copies them into _RadarParams by
		/// position.
		/// </summary>
		private List<RadarParam> _UserRadarParams = new List<RadarParam>();
		/// <summary>
		/// Parameter indexes of the opened matrix cell, -1 until set; used to pick number formats
		/// for the cursor values.
		/// </summary>
		private int _curMatrixGraphIndexX = -1;
		private int _curMatrixGraphIndexY = -1;

		///<summary>
		///Конструктор.
		///</summary>
		public nmGraphCtl()
		{
			// Must run first, since every following line uses controls it creates.
			InitializeComponent();

			//[Multiling]
			InitTextValuesnmGraphsnmGraphCtl();
			// Points help at the current language's help file and sets per-control topic keywords.
			InitHelpTextValuesnmGraphsnmGraphCtl();
			// Double buffering and redraw on resize keep the control from flickering while the
			// graph is repainted.
			this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
			//[End_Multiling]

			pnlParamGrUI.Visible = true;
			// Starts with only the XY strip shown, matching the painter's initial gtXYChart mode;
			// this overrides the designer's hidden XY strip.
			pnlHistgrmGRUI.Visible = false;
			pnlMtrxGRUI.Visible = false;
			pnlCritGUI.Visible = false;

			// Registers for every message pumped by the application, so left clicks in any child
			// window, the painter included, reach PreFilterMessage; Dispose removes the filter.
			Application.AddMessageFilter( this );

			// If the matrix thread already finished when the wait dialog is created, the handler
			// closes the dialog straight away instead of leaving it open.
			_dlgMatrixOperationsWait.HandleCreated += _dlgMatrixOperationsWait_HandleCreated;
		}

		//[Multiling]
		private void InitHelpTextValuesnmGraphsnmGraphCtl()
		{
			// Help file path follows the current language, so the designer's fixed help namespace
			// is replaced.
			helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			// Each control below gets the Topic navigator with a localized keyword, so F1 opens
			// that control's help page.
			helpProvider.SetHelpNavigator( this.panel11, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.panel11, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Panel_panel11_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.panel10, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.panel10, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Panel_panel10_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.panel9, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.panel9, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Panel_panel9_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.panel7, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.panel7, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Panel_panel7_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.cbYParams, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.cbYParams, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_ComboBox_cbYParams_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.cbXParams, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.cbXParams, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_ComboBox_cbXParams_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.pbXYPlotApl, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.pbXYPlotApl, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Button_pbXYPlotApl_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.chbXYAutoRedraw, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.chbXYAutoRedraw, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_CheckBox_chbXYAutoRedraw_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbShowFiltered, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbShowFiltered, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbShowFiltered_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbShowAll, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbShowAll, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbShowAll_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbLogY, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbLogY, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbLogY_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbLinY, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbLinY, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbLinY_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbLogX, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbLogX, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbLogX_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbLinX, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbLinX, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbLinX_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.pbHistrApl, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.pbHistrApl, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Button_pbHistrApl_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.chbHistrAutoRedraw, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.chbHistrAutoRedraw, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_CheckBox_chbHistrAutoRedraw_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbPercent, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbPercent, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbPercent_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.rbNumberPnt, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.rbNumberPnt, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_RadioButton_rbNumberPnt_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.cbHistXPar, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.cbHistXPar, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_ComboBox_cbHistXPar_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.pbSelectParam, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.pbSelectParam, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Button_pbSelectParam_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.tbParameters, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.tbParameters, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_TextBox_tbParameters_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.tbAxisX, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.tbAxisX, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_TextBox_tbAxisX_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.tbAxisY, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.tbAxisY, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_TextBox_tbAxisY_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.tbAxisYVal, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.tbAxisYVal, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_TextBox_tbAxisYVal_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.tbAxisXVal, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.tbAxisXVal, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_TextBox_tbAxisXVal_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.pbPrev, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.pbPrev, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Button_pbPrev_helpProvider_HelpKeyword );
			helpProvider.SetHelpNavigator( this.pbNext, System.Windows.Forms.HelpNavigator.Topic );
			helpProvider.SetHelpKeyword( this.pbNext, nmMUI.nmMUISupportHelp.nmGraphs_nmGraphCtl_Button_pbNext_helpProvider_HelpKeyword );
		}

		private void InitTextValuesnmGraphsnmGraphCtl()
		{
			// Same localization step for visible texts; pbRepaintMatrixGraph reuses the text of
			// the XY apply button.
			this.groupBox1.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_GroupBox_groupBox1_Text;
			this.label4.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label4_Text;
			this.label3.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label3_Text;
			this.label2.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label2_Text;
			this.label1.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label1_Text;
			this.pbXYPlotApl.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbXYPlotApl_Text;
			this.chbXYAutoRedraw.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_CheckBox_chbXYAutoRedraw_Text;
			this.rbShowFiltered.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbShowFiltered_Text;
			this.rbShowAll.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbShowAll_Text;
			this.rbLogY.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLogY_Text;
			this.rbLinY.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLinY_Text;
			this.rbLogX.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLogX_Text;
			this.rbLinX.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbLinX_Text;
			this.pbHistrApl.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbHistrApl_Text;
			this.chbHistrAutoRedraw.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_CheckBox_chbHistrAutoRedraw_Text;
			this.rbPercent.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbPercent_Text;
			this.rbNumberPnt.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_RadioButton_rbNumberPnt_Text;
			this.pbSelectParam.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbSelectParam_Text;
			this.label5.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label5_Text;
			this.label6.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label6_Text;
			this.label7.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label7_Text;
			this.label8.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label8_Text;
			this.pbRepaintMatrixGraph.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Button_pbXYPlotApl_Text;
			this.chBoxDrawLabel.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_DrawUserMarker_Text;
			this.label9.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label9_Text;
			this.label11.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_Label_label11_Text;
			this.pbMarkerValues.Text = nmMUI.nmMUISupportForm.nmGraphs_nmGraphCtl_MarkerValues_Text;
		}
		//[End_Multiling]

		/// <summary>
		///Освободить используемые ресурсы. 
		///</summary>
		protected override void Dispose( bool disposing )
		{
			// Only when disposed explicitly; the message filter and components are released here,
			// then the base class cleans up.
			if( disposing )
			{
				// Without this the application keeps calling PreFilterMessage on a disposed
				// control.
				Application.RemoveMessageFilter( this );

				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Требуемый метод для поддержки конструктора – не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmGraphCtl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlDrawArea = new System.Windows.Forms.Panel();
            this.pbBack = new System.Windows.Forms.PictureBox();
            this.panel15 = new System.Windows.Forms.Panel();
            this.nmGraphPainterCtl1 = new nmGraphs.nmGraphPainterCtl();
            this.lblCaption = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lblSortColName = new System.Windows.Forms.Label();
            this.lblSortDir = new System.Windows.Forms.Label();
            this.tbRowNum = new System.Windows.Forms.TextBox();
            this.pbNext = new System.Windows.Forms.Button();
            this.cbYParams = new System.Windows.Forms.ComboBox();
            this.rbLinY = new System.Windows.Forms.RadioButton();
            this.rbLogY = new System.Windows.Forms.RadioButton();
            this.cbXParams = new System.Windows.Forms.ComboBox();
            this.rbLinX = new System.Windows.Forms.RadioButton();
            this.rbLogX = new System.Windows.Forms.RadioButton();
            this.rbShowAll = new System.Windows.Forms.RadioButton();
            this.rbShowFiltered = new System.Windows.Forms.RadioButton();
            this.chbXYAutoRedraw = new System.Windows.Forms.CheckBox();
            this.pbXYPlotApl = new System.Windows.Forms.Button();
            this.cbHistXPar = new System.Windows.Forms.ComboBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.rbPercent = new System.Windows.Forms.RadioButton();
            this.rbNumberPnt = new System.Windows.Forms.RadioButton();
            this.panel9 = new System.Windows.Forms.Panel();
            this.chbHistrAutoRedraw = new System.Windows.Forms.CheckBox();
            this.panel10 = new System.Windows.Forms.Panel();
            this.pbHistrApl = new System.Windows.Forms.Button();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tbAxisYVal = new System.Windows.Forms.TextBox();
            this.tbAxisXVal = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbAxisY = new System.Windows.Forms.TextBox();
            this.tbAxisX = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbParameters = new System.Windows.Forms.TextBox();
            this.pbSelectParam = new System.Windows.Forms.Button();
            this.pbRepaintMatrixGraph = new System.Windows.Forms.Button();
            this.pbMarkerValues = new System.Windows.Forms.Button();
            this.pbPrev = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.pnlCritGUI = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.panel19 = new System.Windows.Forms.Panel();
            this.panel18 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.panel20 = new System.Windows.Forms.Panel();
            this.panel21 = new System.Windows.Forms.Panel();
            this.panel22 = new System.Windows.Forms.Panel();
            this.panel23 = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.panel14 = new System.Windows.Forms.Panel();
            this.panel25 = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.tbLabelYValue = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbLabelXValue = new System.Windows.Forms.TextBox();
            this.chBoxDrawLabel = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.pnlParamGrUI = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlHistgrmGRUI = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlMtrxGRUI = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.pnlUI = new System.Windows.Forms.Panel();
            this.pnlDrawArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBack)).BeginInit();
            this.panel15.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.pnlCritGUI.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel17.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel21.SuspendLayout();
            this.panel25.SuspendLayout();
            this.pnlParamGrUI.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlHistgrmGRUI.SuspendLayout();
            this.panel6.SuspendLayout();
            this.pnlMtrxGRUI.SuspendLayout();
            this.panel13.SuspendLayout();
            this.pnlUI.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.White;
            this.imageList.Images.SetKeyName(0, "Back_button 1.png");
            this.imageList.Images.SetKeyName(1, "performance.ico");
            // 
            // pnlDrawArea
            // 
            this.pnlDrawArea.Controls.Add(this.pbBack);
            this.pnlDrawArea.Controls.Add(this.panel15);
            this.pnlDrawArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDrawArea.Location = new System.Drawing.Point(0, 0);
            this.pnlDrawArea.Name = "pnlDrawArea";
            this.pnlDrawArea.Size = new System.Drawing.Size(1529, 559);
            this.pnlDrawArea.TabIndex = 4;
            // 
            // pbBack
            // 
            this.pbBack.BackColor = System.Drawing.Color.White;
            this.pbBack.Image = global::nmGraphs.Properties.Resources.Back_button_1;
            this.pbBack.Location = new System.Drawing.Point(23, 25);
            this.pbBack.Name = "pbBack";
            this.pbBack.Size = new System.Drawing.Size(30, 23);
            this.pbBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbBack.TabIndex = 2;
            this.pbBack.TabStop = false;
            this.pbBack.Visible = false;
            this.pbBack.Click += new System.EventHandler(this.pbBack_Click_1);
            // 
            // panel15
            // 
            this.panel15.BackColor = System.Drawing.Color.White;
            this.panel15.Controls.Add(this.nmGraphPainterCtl1);
            this.panel15.Controls.Add(this.lblCaption);
            this.panel15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel15.Location = new System.Drawing.Point(0, 0);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(1529, 559);
            this.panel15.TabIndex = 1;
            // 
            // nmGraphPainterCtl1
            // 
            this.nmGraphPainterCtl1.AutoSize = true;
            this.nmGraphPainterCtl1.BackColor = System.Drawing.Color.White;
            this.nmGraphPainterCtl1.BorderColor = System.Drawing.Color.White;
            this.nmGraphPainterCtl1.BorderIsVisible = true;
            this.nmGraphPainterCtl1.CurDrawType = nmProjInfo.GraphType.gtXYChart;
            this.nmGraphPainterCtl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmGraphPainterCtl1.FormatsArr = null;
            this.nmGraphPainterCtl1.IgnoreVisibleChangedEvent = false;
            this.nmGraphPainterCtl1.Location = new System.Drawing.Point(0, 16);
            this.nmGraphPainterCtl1.MatrixFreeseEvents = false;
            this.nmGraphPainterCtl1.MenuImageList = null;
            this.nmGraphPainterCtl1.Name = "nmGraphPainterCtl1";
            this.nmGraphPainterCtl1.PropMenuEnable = true;
            this.nmGraphPainterCtl1.RedrawBackGroundOnly = false;
            this.nmGraphPainterCtl1.SetRedrawLocked = false;
            this.nmGraphPainterCtl1.ShowFiltered = false;
            this.nmGraphPainterCtl1.ShowOnlyBoundDigValue = false;
            this.nmGraphPainterCtl1.Size = new System.Drawing.Size(1529, 543);
            this.nmGraphPainterCtl1.TabIndex = 0;
            this.nmGraphPainterCtl1.OnGraphModeChange += new nmEventHandlerOnGraphModeChange(this.nmGraphPainterCtl1_OnGraphModeChange);
            this.nmGraphPainterCtl1.OnGraphXYSelPoint += new nmEventHandlerOnGraphXYSelPoint(this.nmGraphPainterCtl1_OnGraphXYSelPoint);
            this.nmGraphPainterCtl1.OnShowFilter += new nmEventHandlerOnShowFilter(this.nmGraphPainterCtl1_OnShowFilter);
            this.nmGraphPainterCtl1.OnGraphPropChanged += new nmEventHandlerOnGraphPropChanged(this.nmGraphPainterCtl1_OnGraphPropChanged);
            this.nmGraphPainterCtl1.OnAfterDrawMatrix += new nmEventHandlerOnAfterDrawMatrix(this.nmGraphPainterCtl1_OnAfterDrawMatrix);
            this.nmGraphPainterCtl1.OnDrawMatrixProgress += new nmEventHandlerOnDrawMatrixProgress(this.nmGraphPainterCtl1_OnDrawMatrixProgress);
            this.nmGraphPainterCtl1.NeedUpdatePlot += new nmEventHandlerNeedUpdatePlot(this.nmGraphPainterCtl1_NeedUpdatePlot);
            this.nmGraphPainterCtl1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nmGraphPainterCtl1_MouseDown);
            this.nmGraphPainterCtl1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.nmGraphPainterCtl1_MouseUp);
            this.nmGraphPainterCtl1.OnChoiceCurrentGraph += new nmEventHandlerOnMatrixChoiceCurrentGraph(this.nmGraphPainterCtl1_OnMatrixChoiceCurrentGraph);
            this.nmGraphPainterCtl1.OnRepaintNeed += new nmEventHandlerOnMatrixRepaintNeed(this.nmGraphPainterCtl1_OnMatrixRepaintNeed);
            this.nmGraphPainterCtl1.OnShowCurrentXY += new nmEventHandlerOnMatrixShowCurrentXY(this.nmGraphPainterCtl1_OnMatrixShowCurrentXY);
            this.nmGraphPainterCtl1.Load += new System.EventHandler(this.nmGraphPainterCtl1_Load);
            this.nmGraphPainterCtl1.BackColorChanged += new System.EventHandler(this.nmGraphPainterCtl1_BackColorChanged);
            // 
            // lblCaption
            // 
            this.lblCaption.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.ForeColor = System.Drawing.Color.Black;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(1529, 16);
            this.lblCaption.TabIndex = 1;
            this.lblCaption.Text = "Тип источника данных";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // lblSortColName
            // 
            this.lblSortColName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSortColName.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpProvider.SetHelpKeyword(this.lblSortColName, "Tabl_and_graphics/Graphics/Criterion.htm");
            this.helpProvider.SetHelpNavigator(this.lblSortColName, System.Windows.Forms.HelpNavigator.Topic);
            this.lblSortColName.Location = new System.Drawing.Point(8, 0);
            this.lblSortColName.Name = "lblSortColName";
            this.helpProvider.SetShowHelp(this.lblSortColName, true);
            this.lblSortColName.Size = new System.Drawing.Size(112, 24);
            this.lblSortColName.TabIndex = 11;
            this.lblSortColName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSortDir
            // 
            this.lblSortDir.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblSortDir.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpProvider.SetHelpKeyword(this.lblSortDir, "Tabl_and_graphics/Graphics/Criterion.htm");
            this.helpProvider.SetHelpNavigator(this.lblSortDir, System.Windows.Forms.HelpNavigator.Topic);
            this.lblSortDir.Location = new System.Drawing.Point(128, 0);
            this.lblSortDir.Name = "lblSortDir";
            this.helpProvider.SetShowHelp(this.lblSortDir, true);
            this.lblSortDir.Size = new System.Drawing.Size(112, 24);
            this.lblSortDir.TabIndex = 12;
            this.lblSortDir.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbRowNum
            // 
            this.tbRowNum.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpProvider.SetHelpKeyword(this.tbRowNum, "Tabl_and_graphics/Graphics/Criterion.htm");
            this.helpProvider.SetHelpNavigator(this.tbRowNum, System.Windows.Forms.HelpNavigator.Topic);
            this.tbRowNum.Location = new System.Drawing.Point(89, 0);
            this.tbRowNum.Name = "tbRowNum";
            this.tbRowNum.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbRowNum, true);
            this.tbRowNum.Size = new System.Drawing.Size(57, 22);
            this.tbRowNum.TabIndex = 8;
            // 
            // pbNext
            // 
            this.pbNext.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbNext.Enabled = false;
            this.helpProvider.SetHelpKeyword(this.pbNext, "Tabl_and_graphics/Graphics/Criterion.htm");
            this.helpProvider.SetHelpNavigator(this.pbNext, System.Windows.Forms.HelpNavigator.Topic);
            this.pbNext.Location = new System.Drawing.Point(154, 0);
            this.pbNext.Name = "pbNext";
            this.helpProvider.SetShowHelp(this.pbNext, true);
            this.pbNext.Size = new System.Drawing.Size(22, 24);
            this.pbNext.TabIndex = 2;
            this.pbNext.Text = ">";
            this.pbNext.Click += new System.EventHandler(this.pbNext_Click);
            // 
            // cbYParams
            // 
            this.cbYParams.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbYParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbYParams.DropDownWidth = 160;
            this.helpProvider.SetHelpKeyword(this.cbYParams, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.cbYParams, System.Windows.Forms.HelpNavigator.Topic);
            this.cbYParams.Location = new System.Drawing.Point(10, 27);
            this.cbYParams.Name = "cbYParams";
            this.helpProvider.SetShowHelp(this.cbYParams, true);
            this.cbYParams.Size = new System.Drawing.Size(120, 23);
            this.cbYParams.TabIndex = 5;
            this.cbYParams.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbYParams_DrawItem);
            this.cbYParams.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cbYParams_MeasureItem);
            this.cbYParams.SelectedIndexChanged += new System.EventHandler(this.cbYParams_SelectedIndexChanged);
            // 
            // rbLinY
            // 
            this.rbLinY.Checked = true;
            this.rbLinY.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.rbLinY, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.rbLinY, System.Windows.Forms.HelpNavigator.Topic);
            this.rbLinY.Location = new System.Drawing.Point(136, 8);
            this.rbLinY.Name = "rbLinY";
            this.helpProvider.SetShowHelp(this.rbLinY, true);
            this.rbLinY.Size = new System.Drawing.Size(98, 16);
            this.rbLinY.TabIndex = 6;
            this.rbLinY.TabStop = true;
            this.rbLinY.Text = "Лин.";
            this.rbLinY.CheckedChanged += new System.EventHandler(this.rbLin_CheckedChanged);
            // 
            // rbLogY
            // 
            this.rbLogY.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.rbLogY, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.rbLogY, System.Windows.Forms.HelpNavigator.Topic);
            this.rbLogY.Location = new System.Drawing.Point(136, 28);
            this.rbLogY.Name = "rbLogY";
            this.helpProvider.SetShowHelp(this.rbLogY, true);
            this.rbLogY.Size = new System.Drawing.Size(99, 15);
            this.rbLogY.TabIndex = 7;
            this.rbLogY.Text = "Лог.";
            // 
            // cbXParams
            // 
            this.cbXParams.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbXParams.DropDownWidth = 160;
            this.helpProvider.SetHelpKeyword(this.cbXParams, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.cbXParams, System.Windows.Forms.HelpNavigator.Topic);
            this.cbXParams.Location = new System.Drawing.Point(8, 26);
            this.cbXParams.Name = "cbXParams";
            this.helpProvider.SetShowHelp(this.cbXParams, true);
            this.cbXParams.Size = new System.Drawing.Size(120, 24);
            this.cbXParams.TabIndex = 1;
            this.cbXParams.SelectedIndexChanged += new System.EventHandler(this.cbXParams_SelectedIndexChanged);
            // 
            // rbLinX
            // 
            this.rbLinX.Checked = true;
            this.rbLinX.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.rbLinX, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.rbLinX, System.Windows.Forms.HelpNavigator.Topic);
            this.rbLinX.Location = new System.Drawing.Point(136, 8);
            this.rbLinX.Name = "rbLinX";
            this.helpProvider.SetShowHelp(this.rbLinX, true);
            this.rbLinX.Size = new System.Drawing.Size(64, 16);
            this.rbLinX.TabIndex = 2;
            this.rbLinX.TabStop = true;
            this.rbLinX.Text = "Лин.";
            this.rbLinX.CheckedChanged += new System.EventHandler(this.rbLin_CheckedChanged);
            // 
            // rbLogX
            // 
            this.rbLogX.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.rbLogX, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.rbLogX, System.Windows.Forms.HelpNavigator.Topic);
            this.rbLogX.Location = new System.Drawing.Point(136, 28);
            this.rbLogX.Name = "rbLogX";
            this.helpProvider.SetShowHelp(this.rbLogX, true);
            this.rbLogX.Size = new System.Drawing.Size(64, 16);
            this.rbLogX.TabIndex = 3;
            this.rbLogX.Text = "Лог.";
            // 
            // rbShowAll
            // 
            this.rbShowAll.Checked = true;
            this.rbShowAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.rbShowAll, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.rbShowAll, System.Windows.Forms.HelpNavigator.Topic);
            this.rbShowAll.Location = new System.Drawing.Point(8, 8);
            this.rbShowAll.Name = "rbShowAll";
            this.helpProvider.SetShowHelp(this.rbShowAll, true);
            this.rbShowAll.Size = new System.Drawing.Size(143, 20);
            this.rbShowAll.TabIndex = 0;
            this.rbShowAll.TabStop = true;
            this.rbShowAll.Text = "Показать все";
            this.rbShowAll.CheckedChanged += new System.EventHandler(this.rbShowAll_CheckedChanged);
            // 
            // rbShowFiltered
            // 
            this.rbShowFiltered.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.rbShowFiltered, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.rbShowFiltered, System.Windows.Forms.HelpNavigator.Topic);
            this.rbShowFiltered.Location = new System.Drawing.Point(8, 30);
            this.rbShowFiltered.Name = "rbShowFiltered";
            this.helpProvider.SetShowHelp(this.rbShowFiltered, true);
            this.rbShowFiltered.Size = new System.Drawing.Size(159, 20);
            this.rbShowFiltered.TabIndex = 1;
            this.rbShowFiltered.Text = "Фильтрованные";
            this.rbShowFiltered.CheckedChanged += new System.EventHandler(this.rbShowFiltered_CheckedChanged);
            // 
            // chbXYAutoRedraw
            // 
            this.chbXYAutoRedraw.Checked = true;
            this.chbXYAutoRedraw.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbXYAutoRedraw.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.chbXYAutoRedraw, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.chbXYAutoRedraw, System.Windows.Forms.HelpNavigator.Topic);
            this.chbXYAutoRedraw.Location = new System.Drawing.Point(8, 0);
            this.chbXYAutoRedraw.Name = "chbXYAutoRedraw";
            this.helpProvider.SetShowHelp(this.chbXYAutoRedraw, true);
            this.chbXYAutoRedraw.Size = new System.Drawing.Size(212, 28);
            this.chbXYAutoRedraw.TabIndex = 0;
            this.chbXYAutoRedraw.Text = "Автоперерисовка";
            this.chbXYAutoRedraw.CheckedChanged += new System.EventHandler(this.chbXYAutoRedraw_CheckedChanged);
            // 
            // pbXYPlotApl
            // 
            this.pbXYPlotApl.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbXYPlotApl, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.pbXYPlotApl, System.Windows.Forms.HelpNavigator.Topic);
            this.pbXYPlotApl.Location = new System.Drawing.Point(8, 26);
            this.pbXYPlotApl.Name = "pbXYPlotApl";
            this.helpProvider.SetShowHelp(this.pbXYPlotApl, true);
            this.pbXYPlotApl.Size = new System.Drawing.Size(120, 24);
            this.pbXYPlotApl.TabIndex = 0;
            this.pbXYPlotApl.Text = "Перерисовать";
            this.pbXYPlotApl.Click += new System.EventHandler(this.pbXYPlotApl_Click);
            // 
            // cbHistXPar
            // 
            this.cbHistXPar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpKeyword(this.cbHistXPar, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.cbHistXPar, System.Windows.Forms.HelpNavigator.Topic);
            this.cbHistXPar.Location = new System.Drawing.Point(8, 23);
            this.cbHistXPar.Name = "cbHistXPar";
            this.helpProvider.SetShowHelp(this.cbHistXPar, true);
            this.cbHistXPar.Size = new System.Drawing.Size(160, 24);
            this.cbHistXPar.TabIndex = 1;
            this.cbHistXPar.SelectedIndexChanged += new System.EventHandler(this.cbHistXPar_SelectedIndexChanged);
            // 
            // panel7
            // 
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel7.Controls.Add(this.label4);
            this.panel7.Controls.Add(this.rbPercent);
            this.panel7.Controls.Add(this.rbNumberPnt);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpProvider.SetHelpKeyword(this.panel7, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.panel7, System.Windows.Forms.HelpNavigator.Topic);
            this.panel7.Location = new System.Drawing.Point(176, 0);
            this.panel7.Name = "panel7";
            this.helpProvider.SetShowHelp(this.panel7, true);
            this.panel7.Size = new System.Drawing.Size(259, 58);
            this.panel7.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 16);
            this.label4.TabIndex = 2;
            this.label4.Text = "Ось Y:";
            // 
            // rbPercent
            // 
            this.helpProvider.SetHelpKeyword(this.rbPercent, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.rbPercent, System.Windows.Forms.HelpNavigator.Topic);
            this.rbPercent.Location = new System.Drawing.Point(80, 27);
            this.rbPercent.Name = "rbPercent";
            this.helpProvider.SetShowHelp(this.rbPercent, true);
            this.rbPercent.Size = new System.Drawing.Size(144, 24);
            this.rbPercent.TabIndex = 1;
            this.rbPercent.Text = "Процент";
            this.rbPercent.CheckedChanged += new System.EventHandler(this.rbPercent_CheckedChanged);
            // 
            // rbNumberPnt
            // 
            this.rbNumberPnt.Checked = true;
            this.helpProvider.SetHelpKeyword(this.rbNumberPnt, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.rbNumberPnt, System.Windows.Forms.HelpNavigator.Topic);
            this.rbNumberPnt.Location = new System.Drawing.Point(80, 5);
            this.rbNumberPnt.Name = "rbNumberPnt";
            this.helpProvider.SetShowHelp(this.rbNumberPnt, true);
            this.rbNumberPnt.Size = new System.Drawing.Size(179, 23);
            this.rbNumberPnt.TabIndex = 0;
            this.rbNumberPnt.TabStop = true;
            this.rbNumberPnt.Text = "Количество точек";
            this.rbNumberPnt.CheckedChanged += new System.EventHandler(this.rbNumberPnt_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel9.Controls.Add(this.chbHistrAutoRedraw);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpProvider.SetHelpKeyword(this.panel9, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.panel9, System.Windows.Forms.HelpNavigator.Topic);
            this.panel9.Location = new System.Drawing.Point(435, 0);
            this.panel9.Name = "panel9";
            this.helpProvider.SetShowHelp(this.panel9, true);
            this.panel9.Size = new System.Drawing.Size(210, 58);
            this.panel9.TabIndex = 3;
            // 
            // chbHistrAutoRedraw
            // 
            this.chbHistrAutoRedraw.Checked = true;
            this.chbHistrAutoRedraw.CheckState = System.Windows.Forms.CheckState.Checked;
            this.helpProvider.SetHelpKeyword(this.chbHistrAutoRedraw, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.chbHistrAutoRedraw, System.Windows.Forms.HelpNavigator.Topic);
            this.chbHistrAutoRedraw.Location = new System.Drawing.Point(16, 8);
            this.chbHistrAutoRedraw.Name = "chbHistrAutoRedraw";
            this.helpProvider.SetShowHelp(this.chbHistrAutoRedraw, true);
            this.chbHistrAutoRedraw.Size = new System.Drawing.Size(182, 32);
            this.chbHistrAutoRedraw.TabIndex = 1;
            this.chbHistrAutoRedraw.Text = "Автоперерисовка";
            this.chbHistrAutoRedraw.CheckedChanged += new System.EventHandler(this.chbHistrAutoRedraw_CheckedChanged);
            // 
            // panel10
            // 
            this.panel10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel10.Controls.Add(this.pbHistrApl);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.panel10, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.panel10, System.Windows.Forms.HelpNavigator.Topic);
            this.panel10.Location = new System.Drawing.Point(645, 0);
            this.panel10.Name = "panel10";
            this.helpProvider.SetShowHelp(this.panel10, true);
            this.panel10.Size = new System.Drawing.Size(880, 58);
            this.panel10.TabIndex = 4;
            // 
            // pbHistrApl
            // 
            this.helpProvider.SetHelpKeyword(this.pbHistrApl, "Tabl_and_graphics/Graphics/frequency_histogram.htm");
            this.helpProvider.SetHelpNavigator(this.pbHistrApl, System.Windows.Forms.HelpNavigator.Topic);
            this.pbHistrApl.Location = new System.Drawing.Point(16, 11);
            this.pbHistrApl.Name = "pbHistrApl";
            this.helpProvider.SetShowHelp(this.pbHistrApl, true);
            this.pbHistrApl.Size = new System.Drawing.Size(145, 24);
            this.pbHistrApl.TabIndex = 1;
            this.pbHistrApl.Text = "Перерисовать";
            this.pbHistrApl.Click += new System.EventHandler(this.pbHistrApl_Click);
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.tbAxisYVal);
            this.panel11.Controls.Add(this.tbAxisXVal);
            this.panel11.Controls.Add(this.label7);
            this.panel11.Controls.Add(this.label8);
            this.panel11.Controls.Add(this.tbAxisY);
            this.panel11.Controls.Add(this.tbAxisX);
            this.panel11.Controls.Add(this.label6);
            this.panel11.Controls.Add(this.label5);
            this.panel11.Controls.Add(this.groupBox1);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpProvider.SetHelpKeyword(this.panel11, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.panel11, System.Windows.Forms.HelpNavigator.Topic);
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Name = "panel11";
            this.helpProvider.SetShowHelp(this.panel11, true);
            this.panel11.Size = new System.Drawing.Size(640, 58);
            this.panel11.TabIndex = 0;
            // 
            // tbAxisYVal
            // 
            this.helpProvider.SetHelpKeyword(this.tbAxisYVal, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.tbAxisYVal, System.Windows.Forms.HelpNavigator.Topic);
            this.tbAxisYVal.Location = new System.Drawing.Point(248, 4);
            this.tbAxisYVal.Name = "tbAxisYVal";
            this.tbAxisYVal.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbAxisYVal, true);
            this.tbAxisYVal.Size = new System.Drawing.Size(72, 22);
            this.tbAxisYVal.TabIndex = 8;
            // 
            // tbAxisXVal
            // 
            this.helpProvider.SetHelpKeyword(this.tbAxisXVal, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.tbAxisXVal, System.Windows.Forms.HelpNavigator.Topic);
            this.tbAxisXVal.Location = new System.Drawing.Point(248, 26);
            this.tbAxisXVal.Name = "tbAxisXVal";
            this.tbAxisXVal.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbAxisXVal, true);
            this.tbAxisXVal.Size = new System.Drawing.Size(72, 22);
            this.tbAxisXVal.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(168, 4);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 22);
            this.label7.TabIndex = 6;
            this.label7.Text = "Значение:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(168, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(98, 22);
            this.label8.TabIndex = 5;
            this.label8.Text = "Значение:";
            // 
            // tbAxisY
            // 
            this.helpProvider.SetHelpKeyword(this.tbAxisY, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.tbAxisY, System.Windows.Forms.HelpNavigator.Topic);
            this.tbAxisY.Location = new System.Drawing.Point(70, 4);
            this.tbAxisY.Name = "tbAxisY";
            this.tbAxisY.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbAxisY, true);
            this.tbAxisY.Size = new System.Drawing.Size(90, 22);
            this.tbAxisY.TabIndex = 4;
            // 
            // tbAxisX
            // 
            this.helpProvider.SetHelpKeyword(this.tbAxisX, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.tbAxisX, System.Windows.Forms.HelpNavigator.Topic);
            this.tbAxisX.Location = new System.Drawing.Point(70, 26);
            this.tbAxisX.Name = "tbAxisX";
            this.tbAxisX.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.tbAxisX, true);
            this.tbAxisX.Size = new System.Drawing.Size(90, 22);
            this.tbAxisX.TabIndex = 3;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 22);
            this.label6.TabIndex = 2;
            this.label6.Text = "Ось Y:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 22);
            this.label5.TabIndex = 1;
            this.label5.Text = "Ось X:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbParameters);
            this.groupBox1.Location = new System.Drawing.Point(336, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(288, 53);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Параметры на матрице:";
            // 
            // tbParameters
            // 
            this.helpProvider.SetHelpKeyword(this.tbParameters, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.tbParameters, System.Windows.Forms.HelpNavigator.Topic);
            this.tbParameters.Location = new System.Drawing.Point(8, 19);
            this.tbParameters.Multiline = true;
            this.tbParameters.Name = "tbParameters";
            this.tbParameters.ReadOnly = true;
            this.tbParameters.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.helpProvider.SetShowHelp(this.tbParameters, true);
            this.tbParameters.Size = new System.Drawing.Size(264, 24);
            this.tbParameters.TabIndex = 0;
            // 
            // pbSelectParam
            // 
            this.helpProvider.SetHelpKeyword(this.pbSelectParam, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.pbSelectParam, System.Windows.Forms.HelpNavigator.Topic);
            this.pbSelectParam.Location = new System.Drawing.Point(11, 4);
            this.pbSelectParam.Name = "pbSelectParam";
            this.helpProvider.SetShowHelp(this.pbSelectParam, true);
            this.pbSelectParam.Size = new System.Drawing.Size(144, 24);
            this.pbSelectParam.TabIndex = 1;
            this.pbSelectParam.Text = "Выбор параметров...";
            this.pbSelectParam.Click += new System.EventHandler(this.pbSelectParam_Click);
            // 
            // pbRepaintMatrixGraph
            // 
            this.pbRepaintMatrixGraph.Enabled = false;
            this.helpProvider.SetHelpKeyword(this.pbRepaintMatrixGraph, "Tabl_and_graphics/Graphics/matrix_plot.htm");
            this.helpProvider.SetHelpNavigator(this.pbRepaintMatrixGraph, System.Windows.Forms.HelpNavigator.Topic);
            this.pbRepaintMatrixGraph.Location = new System.Drawing.Point(11, 29);
            this.pbRepaintMatrixGraph.Name = "pbRepaintMatrixGraph";
            this.helpProvider.SetShowHelp(this.pbRepaintMatrixGraph, true);
            this.pbRepaintMatrixGraph.Size = new System.Drawing.Size(144, 24);
            this.pbRepaintMatrixGraph.TabIndex = 2;
            this.pbRepaintMatrixGraph.Text = "Перерисовать график";
            this.pbRepaintMatrixGraph.Click += new System.EventHandler(this.pbRepaintMatrixGraph_Click);
            // 
            // pbMarkerValues
            // 
            this.pbMarkerValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.helpProvider.SetHelpKeyword(this.pbMarkerValues, "Tabl_and_graphics/Graphics/x-y_plot.htm");
            this.helpProvider.SetHelpNavigator(this.pbMarkerValues, System.Windows.Forms.HelpNavigator.Topic);
            this.pbMarkerValues.Location = new System.Drawing.Point(8, 27);
            this.pbMarkerValues.Name = "pbMarkerValues";
            this.helpProvider.SetShowHelp(this.pbMarkerValues, true);
            this.pbMarkerValues.Size = new System.Drawing.Size(106, 24);
            this.pbMarkerValues.TabIndex = 6;
            this.pbMarkerValues.Text = "Значения...";
            this.pbMarkerValues.Click += new System.EventHandler(this.pbMarkerValues_Click);
            // 
            // pbPrev
            // 
            this.pbPrev.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbPrev.Enabled = false;
            this.helpProvider.SetHelpKeyword(this.pbPrev, "Tabl_and_graphics/Graphics/Criterion.htm");
            this.helpProvider.SetHelpNavigator(this.pbPrev, System.Windows.Forms.HelpNavigator.Topic);
            this.pbPrev.Location = new System.Drawing.Point(0, 0);
            this.pbPrev.Name = "pbPrev";
            this.helpProvider.SetShowHelp(this.pbPrev, true);
            this.pbPrev.Size = new System.Drawing.Size(81, 24);
            this.pbPrev.TabIndex = 1;
            this.pbPrev.Text = "<";
            this.pbPrev.Click += new System.EventHandler(this.pbPrev_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // pnlCritGUI
            // 
            this.pnlCritGUI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlCritGUI.Controls.Add(this.panel8);
            this.pnlCritGUI.Controls.Add(this.label11);
            this.pnlCritGUI.Controls.Add(this.panel20);
            this.pnlCritGUI.Controls.Add(this.label9);
            this.pnlCritGUI.Controls.Add(this.panel14);
            this.pnlCritGUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCritGUI.Location = new System.Drawing.Point(0, 0);
            this.pnlCritGUI.Name = "pnlCritGUI";
            this.pnlCritGUI.Size = new System.Drawing.Size(1529, 62);
            this.pnlCritGUI.TabIndex = 5;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.panel17);
            this.panel8.Controls.Add(this.panel16);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(544, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(168, 58);
            this.panel8.TabIndex = 9;
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.pbNext);
            this.panel17.Controls.Add(this.panel19);
            this.panel17.Controls.Add(this.tbRowNum);
            this.panel17.Controls.Add(this.panel18);
            this.panel17.Controls.Add(this.pbPrev);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel17.Location = new System.Drawing.Point(0, 22);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(168, 24);
            this.panel17.TabIndex = 1;
            // 
            // panel19
            // 
            this.panel19.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel19.Location = new System.Drawing.Point(146, 0);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(8, 24);
            this.panel19.TabIndex = 10;
            // 
            // panel18
            // 
            this.panel18.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel18.Location = new System.Drawing.Point(81, 0);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(8, 24);
            this.panel18.TabIndex = 9;
            // 
            // panel16
            // 
            this.panel16.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel16.Location = new System.Drawing.Point(0, 0);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(168, 22);
            this.panel16.TabIndex = 0;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Left;
            this.label11.Location = new System.Drawing.Point(400, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 58);
            this.label11.TabIndex = 7;
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.panel21);
            this.panel20.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel20.Location = new System.Drawing.Point(152, 0);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(248, 58);
            this.panel20.TabIndex = 10;
            // 
            // panel21
            // 
            this.panel21.Controls.Add(this.lblSortDir);
            this.panel21.Controls.Add(this.panel22);
            this.panel21.Controls.Add(this.lblSortColName);
            this.panel21.Controls.Add(this.panel23);
            this.panel21.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel21.Location = new System.Drawing.Point(0, 0);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(248, 24);
            this.panel21.TabIndex = 1;
            // 
            // panel22
            // 
            this.panel22.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel22.Location = new System.Drawing.Point(120, 0);
            this.panel22.Name = "panel22";
            this.panel22.Size = new System.Drawing.Size(8, 24);
            this.panel22.TabIndex = 10;
            // 
            // panel23
            // 
            this.panel23.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel23.Location = new System.Drawing.Point(0, 0);
            this.panel23.Name = "panel23";
            this.panel23.Size = new System.Drawing.Size(8, 24);
            this.panel23.TabIndex = 9;
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Left;
            this.label9.Location = new System.Drawing.Point(8, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(144, 58);
            this.label9.TabIndex = 3;
            this.label9.Text = "Сортировка по:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel14
            // 
            this.panel14.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel14.Location = new System.Drawing.Point(0, 0);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(8, 58);
            this.panel14.TabIndex = 0;
            // 
            // panel25
            // 
            this.panel25.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel25.Controls.Add(this.label13);
            this.panel25.Controls.Add(this.pbMarkerValues);
            this.panel25.Controls.Add(this.tbLabelYValue);
            this.panel25.Controls.Add(this.label12);
            this.panel25.Controls.Add(this.tbLabelXValue);
            this.panel25.Controls.Add(this.chBoxDrawLabel);
            this.panel25.Controls.Add(this.label10);
            this.panel25.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel25.Location = new System.Drawing.Point(593, 0);
            this.panel25.Name = "panel25";
            this.panel25.Size = new System.Drawing.Size(226, 58);
            this.panel25.TabIndex = 6;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(120, 30);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(21, 17);
            this.label13.TabIndex = 7;
            this.label13.Text = "X:";
            // 
            // tbLabelYValue
            // 
            this.tbLabelYValue.Enabled = false;
            this.tbLabelYValue.Location = new System.Drawing.Point(143, 5);
            this.tbLabelYValue.Name = "tbLabelYValue";
            this.tbLabelYValue.Size = new System.Drawing.Size(70, 22);
            this.tbLabelYValue.TabIndex = 5;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(120, 8);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(21, 17);
            this.label12.TabIndex = 3;
            this.label12.Text = "Y:";
            // 
            // tbLabelXValue
            // 
            this.tbLabelXValue.Enabled = false;
            this.tbLabelXValue.Location = new System.Drawing.Point(143, 29);
            this.tbLabelXValue.Name = "tbLabelXValue";
            this.tbLabelXValue.Size = new System.Drawing.Size(70, 22);
            this.tbLabelXValue.TabIndex = 4;
            // 
            // chBoxDrawLabel
            // 
            this.chBoxDrawLabel.AutoSize = true;
            this.chBoxDrawLabel.Location = new System.Drawing.Point(8, 5);
            this.chBoxDrawLabel.Name = "chBoxDrawLabel";
            this.chBoxDrawLabel.Size = new System.Drawing.Size(71, 21);
            this.chBoxDrawLabel.TabIndex = 1;
            this.chBoxDrawLabel.Text = "Метка";
            this.chBoxDrawLabel.UseVisualStyleBackColor = true;
            this.chBoxDrawLabel.CheckedChanged += new System.EventHandler(this.chBoxDrawLabel_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(0, 17);
            this.label10.TabIndex = 0;
            // 
            // pnlParamGrUI
            // 
            this.pnlParamGrUI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlParamGrUI.Controls.Add(this.panel4);
            this.pnlParamGrUI.Controls.Add(this.panel25);
            this.pnlParamGrUI.Controls.Add(this.panel3);
            this.pnlParamGrUI.Controls.Add(this.panel1);
            this.pnlParamGrUI.Controls.Add(this.panel2);
            this.pnlParamGrUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParamGrUI.Location = new System.Drawing.Point(0, 0);
            this.pnlParamGrUI.Name = "pnlParamGrUI";
            this.pnlParamGrUI.Size = new System.Drawing.Size(1529, 62);
            this.pnlParamGrUI.TabIndex = 4;
            this.pnlParamGrUI.Visible = false;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel4.Controls.Add(this.pbXYPlotApl);
            this.panel4.Controls.Add(this.chbXYAutoRedraw);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(819, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(706, 58);
            this.panel4.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel3.Controls.Add(this.rbShowFiltered);
            this.panel3.Controls.Add(this.rbShowAll);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(418, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(175, 58);
            this.panel3.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.rbLogX);
            this.panel1.Controls.Add(this.rbLinX);
            this.panel1.Controls.Add(this.cbXParams);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(209, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(209, 58);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(8, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Ось Х:";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.cbYParams);
            this.panel2.Controls.Add(this.rbLogY);
            this.panel2.Controls.Add(this.rbLinY);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(209, 58);
            this.panel2.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(8, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Ось Y:";
            // 
            // pnlHistgrmGRUI
            // 
            this.pnlHistgrmGRUI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlHistgrmGRUI.Controls.Add(this.panel10);
            this.pnlHistgrmGRUI.Controls.Add(this.panel9);
            this.pnlHistgrmGRUI.Controls.Add(this.panel7);
            this.pnlHistgrmGRUI.Controls.Add(this.panel6);
            this.pnlHistgrmGRUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHistgrmGRUI.Location = new System.Drawing.Point(0, 0);
            this.pnlHistgrmGRUI.Name = "pnlHistgrmGRUI";
            this.pnlHistgrmGRUI.Size = new System.Drawing.Size(1529, 62);
            this.pnlHistgrmGRUI.TabIndex = 3;
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel6.Controls.Add(this.cbHistXPar);
            this.panel6.Controls.Add(this.label3);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(176, 58);
            this.panel6.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 16);
            this.label3.TabIndex = 0;
            this.label3.Text = "Ось Х:";
            // 
            // pnlMtrxGRUI
            // 
            this.pnlMtrxGRUI.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlMtrxGRUI.Controls.Add(this.panel13);
            this.pnlMtrxGRUI.Controls.Add(this.panel11);
            this.pnlMtrxGRUI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMtrxGRUI.Location = new System.Drawing.Point(0, 0);
            this.pnlMtrxGRUI.Name = "pnlMtrxGRUI";
            this.pnlMtrxGRUI.Size = new System.Drawing.Size(1529, 62);
            this.pnlMtrxGRUI.TabIndex = 2;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.pbRepaintMatrixGraph);
            this.panel13.Controls.Add(this.pbSelectParam);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel13.Location = new System.Drawing.Point(640, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(885, 58);
            this.panel13.TabIndex = 2;
            // 
            // pnlUI
            // 
            this.pnlUI.Controls.Add(this.pnlCritGUI);
            this.pnlUI.Controls.Add(this.pnlParamGrUI);
            this.pnlUI.Controls.Add(this.pnlMtrxGRUI);
            this.pnlUI.Controls.Add(this.pnlHistgrmGRUI);
            this.pnlUI.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlUI.Location = new System.Drawing.Point(0, 559);
            this.pnlUI.Name = "pnlUI";
            this.pnlUI.Size = new System.Drawing.Size(1529, 62);
            this.pnlUI.TabIndex = 3;
            // 
            // nmGraphCtl
            // 
            this.Controls.Add(this.pnlDrawArea);
            this.Controls.Add(this.pnlUI);
            this.Name = "nmGraphCtl";
            this.Size = new System.Drawing.Size(1529, 621);
            this.VisibleChanged += new System.EventHandler(this.nmGraphCtl_VisibleChanged);
            this.pnlDrawArea.ResumeLayout(false);
            this.pnlDrawArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBack)).EndInit();
            this.panel15.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.pnlCritGUI.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            this.panel20.ResumeLayout(false);
            this.panel21.ResumeLayout(false);
            this.panel25.ResumeLayout(false);
            this.panel25.PerformLayout();
            this.pnlParamGrUI.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.pnlHistgrmGRUI.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.pnlMtrxGRUI.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.pnlUI.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		///Опрашиваемое свойство. Указывает, видна ли подпись.
		///</summary>
		public bool IsCaptionVisible
		{
			// Caption label above the graph; hiding it gives the painter the full height.
			get { return lblCaption.Visible; }
			set { lblCaption.Visible = value; }
		}

		public nmProjInfoCls ProjInfo
		{
			get{ return m_ProjInfo; }
		}

		public System.Windows.Forms.ImageList MenuImageList
		{
			// Stored in the painter, which builds the menus.
			get { return nmGraphPainterCtl1.MenuImageList; }
			set { nmGraphPainterCtl1.MenuImageList = value; }
		}

		public bool IgnoreVisibleChangedEvent
		{
			get { return nmGraphPainterCtl1.IgnoreVisibleChangedEvent; }
			set { nmGraphPainterCtl1.IgnoreVisibleChangedEvent = value; }
		}

		/// <summary>
		/// Iteration number last passed to SetDrawData; -1 when none was given.
		/// </summary>
		public int IterationNumber
		{
			get { return _iDrawIterNum; }
		}

		/// <summary>
		/// Passed straight to and from the painter.
		/// </summary>
		public int GraphIndex 
		{
			get { return nmGraphPainterCtl1.GraphIndex; }
			set { nmGraphPainterCtl1.GraphIndex = value; }
		}

		public nmGraphDataSetType DataSetType
		{
			get
			{
                // dstNoDefinition when no settings are loaded yet.
                return (null != m_GraphSettings) ? m_GraphSettings.DataSetType : nmGraphDataSetType.dstNoDefinition;
            }
			set 
			{ 
                // Without loaded settings the value is dropped silently.
                if(null != m_GraphSettings)
				    m_GraphSettings.DataSetType = value; 
			}
		}

		//-- >  Добавлено для устранения багов потоковой запускалки
		public bool SetRedrawLocked
		{
			// Passed straight to the painter so callers on worker threads can hold back redraws.
			get { return nmGraphPainterCtl1.SetRedrawLocked; }
			set { nmGraphPainterCtl1.SetRedrawLocked = value; }
		}

		public void SetRedraw( bool redraw )
		{
			nmGraphPainterCtl1.SetRedraw( redraw );
		}
		// < --


		/// <summary>
		///устанавливает границу графика Plot в заданный цвет и делает ее видимой
		///</summary>
		public void SetBorder( Color color )
		{
			// Also refreshes the caption so its text and style match the current graph type.
			nmGraphPainterCtl1.BorderColor = color;
			nmGraphPainterCtl1.BorderIsVisible = true;
			UpdateDataSetTypeCaption();
		}

		/// <summary>
		///Инициализация панелей представления по информации о проекте. 
		///</summary>
		public void SetPrjInfoSafe( nmProjInfoCls picInfo, GraphParam[] visibleParamList )
		{
			// UpdatePlot and SaveGraphSettings return early while this is set, so refilling the
			// combos below neither redraws nor writes settings.
			m_IsLoading = true; 
			m_ProjInfo = picInfo;

			//сбрасываем
			m_iCurHistXParamsSelectedIndex = 0;

			// The painter needs the project before InitParams, whose selection handlers may reach
			// it.
			nmGraphPainterCtl1.SetPrjInfo( m_ProjInfo );
			InitParams( visibleParamList );

			// Raised after the lists are rebuilt, so subscribers get the new project and
			// _paramList together.
			RaiseOnSetProjInfo();

			m_IsLoading = false;
		}

		public void SetPrjInfo( nmProjInfoCls picInfo, bool withSinthetics )
		{
            // Builds a list with the call number first, then every protocol parameter; with names
            // {"A","B"} the result is [call number at 0, A at 1, B at 2].
            object[] arrParamNames = nmProjGridHelper.GetParamNames(picInfo, true, true, withSinthetics);
            // Without names nothing changes, and the existing lists stay.
            if (null == arrParamNames)
                return;

			ArrayList AlParamNames = new ArrayList( arrParamNames );
			// Assigning fields into fresh array slots works because GraphParam is a value type;
			// one extra slot holds the call number entry.
			GraphParam[] gp = new GraphParam[AlParamNames.Count + 1];
			gp[0].Name = nmMUI.nmMUISupport.nmGraphCtlNCall;
			gp[0].ArrIndex = 0;
			for ( int i = 0; i < AlParamNames.Count; i++ )
			{
				// ArrIndex is i + 1, so each entry keeps its protocol column index behind the call
				// number column.
				gp[i+1].Name = AlParamNames[i].ToString();
				gp[i+1].ArrIndex = i + 1;//попали на индексы протокола
			}
	
			// Goes through the Invoke path, so it also works from a worker thread.
			SetPrjInfo( picInfo, gp );
			return;
		}

		/// <summary>
		///Инициализация панелей представления по информации о проекте. 
		///</summary>
		public void SetPrjInfo( nmProjInfoCls picInfo, GraphParam[] visibleParamList )
		{
			object [] mas = { picInfo, visibleParamList };
			// Invoke blocks the caller until the UI thread has run SetPrjInfoSafe, and needs this
			// control's handle to exist.
			Invoke( new SetPrjInfoDelegate( SetPrjInfoSafe ), mas );
		}

		/// <summary>
		/// Находит два индекса колонок значений, которые в таблице описываются первым и вторым критериями. Если параметр послеждовательного расчета, то криетрии не нужны и значения не заполняются.
		/// </summary>
		/// <param name="firstCriterIndex">Индекс значения, соответствующего первому критерию.</param>
		/// <param name="secondCriterIndex">Индекс значения, соответствующего второму критерию.</param>
		private void GetFirstAndSecondCritIndex(out int firstCriterIndex, out int secondCriterIndex)
		{
			// Column layout assumed: 0 is the call number, then input, output and synthetic
			// parameters, each shifted by one.
			firstCriterIndex = -1;
			secondCriterIndex = -1;

			// Without settings or a project both stay -1.
			if (null == m_GraphSettings || null == m_ProjInfo)
				return;

			if(m_bUseTask && null != m_nmtiItem)
			{
				nmTaskInfo taskInfo = m_nmtiItem;
                // First two outputs that are not MINMAX become the criteria; with 3 inputs and
                // outputs [MINMAX, P, Q] this gives 3+1+1 = 5 and 3+2+1 = 6.
                for (int i = 0; i < taskInfo.OutParams.Count && (firstCriterIndex < 0 || secondCriterIndex < 0); i++)
                {
                    if (nmOutTaskParamType.MINMAX != taskInfo.OutParams.Item(i).Type)
                    {
                        //выходные расчетные параметры
                        if (firstCriterIndex < 0)
                            firstCriterIndex = taskInfo.InParams.Count + i + 1;
                        else if (secondCriterIndex < 0)
                            secondCriterIndex = taskInfo.InParams.Count + i + 1;
                    }
                }

				// Synthetics are searched only for the criteria still missing, skipping COEFF
				// ones; their index also skips all outputs.
				for( int i = 0; i < taskInfo.SyntheticParams.Count && ( firstCriterIndex < 0 || secondCriterIndex < 0 ); i++ )
				{
					if ( nmSyntheticTaskParamType.COEFF != taskInfo.SyntheticParams.Item(i).Type)
					{
						//синтетические параметры
						if( firstCriterIndex < 0 )
							firstCriterIndex = taskInfo.InParams.Count + taskInfo.OutParams.Count + i + 1;
						else if( secondCriterIndex < 0 )
							secondCriterIndex = taskInfo.InParams.Count + taskInfo.OutParams.Count + i + 1;

					}
				}
			}

			// Fallbacks: column 1 for Y and 0 for X, so a sequential-calculation task still gets
			// valid selections.
			if(firstCriterIndex < 0) // если это вычислительная задача последовательность, то криетрии не нужны и значения не важны
				firstCriterIndex = 1;	
				
			if(secondCriterIndex < 0) 
				secondCriterIndex = 0;
		}

		/// <summary>
		/// Chooses default XY axes from the criteria, but only while neither axis has been chosen
		/// yet.
		/// </summary>
		private void SetDrawDataSafePATCH()
		{
			if(null == m_GraphSettings)
				return;

			// Any saved non-zero X or Y selection is kept as it is.
			if( 0 != m_GraphSettings.m_iCurXParamSelectedIndex || 0 != m_GraphSettings.m_iCurYParamSelectedIndex )
				return;

			int iPrimeCritIndex = -1, iSecondCritIndex = -1;
			GetFirstAndSecondCritIndex(out iPrimeCritIndex, out iSecondCritIndex);
            // Negative only when m_ProjInfo is null, because GetFirstAndSecondCritIndex otherwise
            // falls back to 1.
            if ( iPrimeCritIndex >= 0 )
			{
				SetYCb2FirstCritIndex( iPrimeCritIndex );
				// X is set only for a real second criterion; the fallback 0 and column 1 leave X
				// unchanged.
				if( iSecondCritIndex > 1)
				{
					SetXCb2SecondCritIndex( iSecondCritIndex );
				}
													
			}
		}

		/// <summary>
		///В этой ф-ции необходимо прописать установку типа данных графика в ... перед началом обработки запроса котор приходит по ссылке
		/// если графику нужно нечто... например в режиме xy пришел вычисл набор и нужно переключить xь в матрице он автоматом переключится на ь тк надо строить...
		///</summary>
		private void SetDrawDataSafe(nmTaskInfo nmtiItem, int[] valsArrIndexes, int iDrawIterNum)
		{
			// Every exception is caught and discarded, so callers going through Invoke never see a
			// failure here.
			try
			{
				m_bUseTask = (null != nmtiItem);
				// The painter keeps its own copy of the mode flag and must agree with this
				// control.
				nmGraphPainterCtl1.m_bUseTask = m_bUseTask;

				m_nmtiItem = nmtiItem;
				_valsArrIndexes = valsArrIndexes;
				// Parametric mode without indexes draws every record: a protocol of 4 points gives
				// {0,1,2,3}.
				if( null == _valsArrIndexes && !m_bUseTask && null != m_ProjInfo)
				{
                    _valsArrIndexes = new int[m_ProjInfo.ParamStudioProtocol.Count];
					for( int i = 0; i < _valsArrIndexes.Length; i++ )
						_valsArrIndexes[i] = i;
				}
				_iDrawIterNum = iDrawIterNum;

				//если профиля нет, и параметров в обзоре меньше 3х - заполняем обзор
				int iNotNullVals = 0;
				if(m_GraphSettings != null && m_GraphSettings.RadarParams != null && m_GraphSettings.RadarParams.Count != 0)
				{
					foreach(RadarParam param in m_GraphSettings.RadarParams)
						if(param.bUsed == true)
							iNotNullVals++;
				}
				// Fills default radar selections from the task's current result profile when fewer
				// than three radar parameters are in use.
				if (m_bUseTask && 
					null != m_GraphSettings && 
					null != m_nmtiItem && 
					m_nmtiItem._iCurResultGUIProfile >= 0 &&
                    iNotNullVals < 3 )
				{
					// The current profile index was checked to be non-negative above.
					ResultGUIProfile rGui = (ResultGUIProfile)m_nmtiItem._arrResultGUIProfiles[m_nmtiItem._iCurResultGUIProfile];
					m_GraphSettings.RequirementSource = RadarRequirementSource.ResultsProfiles;
					nmCollection parReqs, parGets, fileList, syntheticList;
					// Gets the task's required parameters, files and synthetics that the default
					// radar selection is built from.
					nmProjInfoCls.ActiveProject.GetSortedParams( m_nmtiItem, nmProjInfoCls.SortedParamsRetModes.ProtocolNameLimited |
						nmProjInfoCls.SortedParamsRetModes.WithSynthetics, out parGets, out parReqs, out fileList, out syntheticList );
					m_nmtiItem.InitDefaultRadarSelectedParams(m_GraphSettings, rGui, parReqs, fileList, syntheticList);
					// Takes the user list the defaults produced, so the User source works from
					// them later.
					_UserRadarParams = m_GraphSettings.UserRadarParams;
				}
				// Default axes are set before the redraw, so the first drawing already uses them.
				SetDrawDataSafePATCH();	
				UpdatePlot();
			}
			catch( Exception )
			{
			}
		}

		private void SetDrawDataSafe(nmTaskInfo nmtiItem)
		{
			// Task without explicit indexes or iteration.
			SetDrawDataSafe( nmtiItem, null, -1 );
		}

		private void SetParamDrawDataSafe()
		{
			// Null task selects parametric mode.
			SetDrawDataSafe( null );
		}

		public void SetDrawData(nmTaskInfo nmtiItem, int[] valsArrIndexes, int iDrawIterNum)
		{
			object [] mas = { nmtiItem, valsArrIndexes, iDrawIterNum };			
			// Marshals to the UI thread and blocks until SetDrawDataSafe finishes.
			Invoke( new SetTaskDrawDataByIndexDelegate(SetDrawDataSafe), mas );
		}

		public void SetDrawData(nmTaskInfo nmtiItem)
		{
			Invoke(new SetTaskDrawDataDelegate(SetDrawDataSafe), new object[]{nmtiItem});
		}

		public void SetParamDrawData()
		{
			// Parametric data needs no arguments; SetParamDrawDataSafe passes a null task.
			Invoke( new MethodInvoker( SetParamDrawDataSafe ) );
		}

		/// <summary>
		/// Leaves task mode on with no task and no indexes, then redraws, so the painter gets empty
		/// data.
		/// </summary>
		protected void ClearDrawDataSafe( )
		{
			m_bUseTask = true;
			m_nmtiItem = null;
			_valsArrIndexes = null;

			UpdatePlot();
		}

		public void ClearDrawData( )
		{
			// Marshals to the UI thread; UpdatePlot also calls this when the task protocol is
			// empty.
			Invoke( new ClearDrawDataDelegate( ClearDrawDataSafe ) );
		}

		/// <summary>
		///Получает и задает режим перерисовки графика без учета того, нужно констры отображать или нет. Нужно для того, чтобы не перерисовывать график 2 раза, если сначала задается новый тип данных для графо построителя. при этом изменяется режим перерисовки, а потом происходит перерисовка, которая происходит снова, а нужно 1 раз.
		///</summary>
		public bool GraphPainterRedrawBackGroundOnly
		{
			// Passed to the painter; UpdatePlot sets it when auto-redraw is off so only the
			// background is repainted.
			get{ return nmGraphPainterCtl1.RedrawBackGroundOnly; }
			set{ nmGraphPainterCtl1.RedrawBackGroundOnly = value; }
		} //GraphPainterRedrawBackGroundOnly;


		/// <summary>
		/// Picture graphs show the owning model's name in bold gray; other graphs show the data set
		/// type in black regular text.
		/// </summary>
		private void UpdateDataSetTypeCaption()
		{
			if(null == m_GraphSettings)
				return;

			if( GraphType.gtPicture == m_GraphSettings.grType )
			{
				// Font and color are changed only when they differ, so repeated calls create no
				// new Font objects.
				if( lblCaption.ForeColor != Color.DimGray ) 
					lblCaption.ForeColor = Color.DimGray;
				if( lblCaption.Font.Style != FontStyle.Bold )
					lblCaption.Font = new Font( lblCaption.Font, FontStyle.Bold );

				bool found = false;
				// Finds the model whose saved file ID matches the picture's ID.
				if (null != ProjInfo)
				{
					foreach (nmModelInfo ModelInfo in ProjInfo.Models)
					{
						foreach (nmModelSafeFileInfo SafeFile in ModelInfo.SafeFiles)
						{
							// The assignment inside the test records the match so both loops can
							// stop.
							if (found = SafeFile.ID == m_GraphSettings.GraphPicture.ID)
							{
								lblCaption.Text = ModelInfo.Name;
								break;
							}
							else if(found)
								break;
						}
						if (found)
							break;
					}
				}
				// No matching file, or no project, leaves the caption empty.
				if (!found)
					lblCaption.Text = "";
				return;
			}

			if( lblCaption.ForeColor != Color.Black ) 
				lblCaption.ForeColor = Color.Black;
			if( FontStyle.Regular != lblCaption.Font.Style )
				lblCaption.Font = new Font( lblCaption.Font, FontStyle.Regular );


			// Only history, objective improvement and Pareto sets have captions; every other type
			// clears it.
			switch( m_GraphSettings.DataSetType )
			{
				case nmGraphDataSetType.dstHistory:
					lblCaption.Text = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabHistory_Text;
					break;
				case nmGraphDataSetType.dstObjImpr:
					lblCaption.Text = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabObjImpr_Text;
					break;
				case nmGraphDataSetType.dstPareto:
					lblCaption.Text = nmMUI.nmMUISupportForm.nmResult_nmResultCtl_TabPage_tabPareto_Text;
					break;
				default :
					lblCaption.Text = "";
					break;
			}
		}

		/// <summary>
		///обновление графика в соответствии с текущими установками. 
		///</summary>
		public void UpdatePlot( bool bIsApply )
		{
            try
            {
                // Guards, in this order: settings being loaded, the NotUpdatePlot counter, and a
                // hidden control.
                if (m_IsLoading)
                    return;

                if (NotUpdatePlot)
                    return;

                // A hidden control is not drawn; becoming visible later does not redraw by itself.
                if (!this.Visible)
                    return;

                // The caption is refreshed before the auto-redraw check, so it stays current even
                // when drawing is deferred.
                UpdateDataSetTypeCaption();

                //===============================================================
                // Защита от переинициализации, в случае если bIsApply == false

                if (!bIsApply)
                    if (((GraphType.gtXYChart == nmGraphPainterCtl1.CurDrawType && !chbXYAutoRedraw.Checked)
                        || (GraphType.gtHistogram == nmGraphPainterCtl1.CurDrawType && !chbHistrAutoRedraw.Checked)))
                    {
                        // With auto-redraw off, a non-forced XY or histogram update only repaints
                        // the background until the user applies.
                        GraphPainterRedrawBackGroundOnly = true;
                        return;
                    }

                // A forced update ends any deferred background-only state.
                if (bIsApply && GraphPainterRedrawBackGroundOnly == true)
                {
                    GraphPainterRedrawBackGroundOnly = false;
                }

                // Nothing can be drawn before InitParams has filled the parameter lists.
                if (!IsInited)
                    return;

                // Settings are saved before each drawing, which also raises OnGraphPropChanged.
                SaveGraphSettings();

                // A task with no calculated points is cleared; the nested redraw in
                // ClearDrawDataSafe runs first, and this call then goes on with m_nmtiItem null.
                if (m_bUseTask && null != m_nmtiItem)
                    if (0 == m_nmtiItem.CalcProtocol.Count)
                        ClearDrawData();

                // Picks the per-mode update from the painter's current type; other types draw
                // nothing here.
                switch (nmGraphPainterCtl1.CurDrawType)
                {
                    case GraphType.gtXYChart:
                        UpdatePlotXY();
                        break;
                    case GraphType.gtHistogram:
                        UpdateHistgrPlot();
                        break;
                    case GraphType.gtMatrix:
                        UpdateMatrixPlot();
                        break;
                    case GraphType.gtCriteries:
                        UpdateCriterPlot();
                        break;
                    case GraphType.gtPicture:
                        UpdatePicturePlot();
                        break;
                    case GraphType.gtRadar:
                        UpdateRadarChart();
                        break;
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
		}

		/// <summary>
		///Индекс записи, для которой подсвечивается цветом 
		///</summary>
		public int SelIndex
		{
			// Writing it highlights the record, sets the picture identifier for that record and
			// repaints.
			get	{ return m_iSelIndex; }
			set
			{
				m_iSelIndex = value;
				// Stays -1 unless the value is among the drawn indexes: with {2,5,7}, value 5 is
				// highlighted and 3 is not.
				int iTmp = -1;
				//поиск индекса записи по индексу массива значений
				if( null != this._valsArrIndexes )
					foreach( int i in this._valsArrIndexes )
						if( i == m_iSelIndex )
						{
							iTmp = m_iSelIndex;
							break; 
						}

				 // The painter gets -1 for records that are not drawn, so nothing is highlighted
				 // for them.
				 nmGraphPainterCtl1.SetDrawCritIndex(iTmp);

				 // Default identifier when no matching record or path is found.
				 string tmp = nmGraph4.InvalidCurrentIdentifier;

				// Task mode builds the folder of the selected calculation point from the task
				// sub-path and that point's call index.
				if(m_bUseTask)
				{
					if (null != m_nmtiItem)
					 {
						if( m_nmtiItem.CalcProtocol.Count > m_iSelIndex && m_iSelIndex >= 0)
							tmp = nmModelSafeFileInfo.GetFinalDirectoryPath(nmModelSafeFileInfo.GetTaskSubPath(m_nmtiItem),
								m_nmtiItem.CalcProtocol[m_iSelIndex].CallIndex);
					 }
				}
				else
				{
                    // Parametric mode uses the current study's sub-path and a one-based number, so
                    // record 0 maps to folder 1.
                    if (null != m_ProjInfo && m_ProjInfo.ParamStudioProtocol.Count > m_iSelIndex && m_iSelIndex >= 0)
						tmp = nmModelSafeFileInfo.GetFinalDirectoryPath(nmModelSafeFileInfo.GetTaskSubPath(m_ProjInfo.GetCurrentParametricStudy()), m_iSelIndex + 1);
				}

				nmGraphPainterCtl1.GetPicturePlotProp().CurrentIdentifier = tmp;
				 // The picture graph reloads for the new identifier before the repaint.
				 nmGraphPainterCtl1.RefreshPictureDocType();

				this.Refresh();
			}

		}

//-----------------
		private bool m_IsLoading = false;

		/// <summary>
		///
		///Предполагается, что ф-ция запускается, когда разработчик выставил GraphParam.GraphType в xy.
		///</summary>
		private void UpdatePlotXY()
		{
			// Needs X and Y selections; InitParams leaves both combos with a selected item before
			// IsInited lets UpdatePlot get here.
			if( NotUpdatePlot )
				return;

			// The filter choice is read from the XY strip's radio button.
			bool bIsFilter = rbShowFiltered.Checked;

			// Column and row are the stored X and Y selections.
			int col = m_iCurXParamSelectedIndex;
			int row = m_iCurYParamSelectedIndex;

			// The task call also passes the iteration and a Pareto-range flag that is on only
			// outside objective-improvement sets and when the settings request it.
			if( m_bUseTask )
				nmGraphPainterCtl1.SetXYPlotParamDraw( cbXParams.SelectedItem.ToString(), cbYParams.SelectedItem.ToString(), 
					col, row, 
					m_nmtiItem, _valsArrIndexes, 
					m_bLogX, m_bLogY, 
					m_iSelIndex, bIsFilter, _iDrawIterNum, m_GraphSettings.DataSetType != nmGraphDataSetType.dstObjImpr && m_GraphSettings.bXYParetoRangeOnly );
			else
				nmGraphPainterCtl1.SetXYPlotParamDraw( cbXParams.SelectedItem.ToString(), cbYParams.SelectedItem.ToString(), 
					col, row,
					_valsArrIndexes, 
					m_bLogX, m_bLogY, 
					m_iSelIndex, bIsFilter );
			
			// Repaints so the new data shows at once.
			this.Refresh();
		}

		private void UpdateCriterPlot()
		{
			// Criteria graphs exist only for a task; without one nothing changes.
			if( null == m_nmtiItem )
				return;
			nmGraphPainterCtl1.SetCriterParamDraw( m_nmtiItem, _valsArrIndexes, _iDrawIterNum );
		}


		private void UpdateHistgrPlot()
		{
			if( NotUpdatePlot )
				return;

			// An empty combo gives an empty name instead of reading a missing selection.
			string sXParam = cbHistXPar.Items.Count > 0 ? cbHistXPar.SelectedItem.ToString() : "";
			bool bShowPercent = false;
			if( rbPercent.Checked )
				bShowPercent = true;
			bool bIsFilter = false;
			if( rbShowFiltered.Checked )
				bIsFilter = true;

			// Entry 0 of the parameter list is not in the histogram combo, so the column is one
			// lower: stored 3 gives column 2.
			int col = m_iCurHistXParamsSelectedIndex -1; //т.к. первый элемент это N вызова

			// Task and parametric overloads differ only in the task argument.
			if( m_bUseTask )
				nmGraphPainterCtl1.SetHistPlotParamDraw( sXParam,
					"",
                    col,
					m_nmtiItem, 
					_valsArrIndexes, 
					bShowPercent,
					m_iSelIndex, bIsFilter );
			else
				nmGraphPainterCtl1.SetHistPlotParamDraw( sXParam,
					"",
                    col, 
					_valsArrIndexes, 
					bShowPercent, 
					m_iSelIndex, bIsFilter );

			this.Refresh();
		}
		
		/// <summary>
		/// Matrix data goes to the painter through dlgMatrixOperationsWaitShow; here only a repaint
		/// is needed.
		/// </summary>
		private void UpdateMatrixPlot()
		{
			if( NotUpdatePlot )
				return;

			this.Refresh();
		} //UpdateMatrixPlot()


		/// <summary>
		/// Picture contents come from the picture properties; only a repaint is needed.
		/// </summary>
		private void UpdatePicturePlot()
		{
			if( NotUpdatePlot )
				return;

			this.Refresh();
		}

		/// <summary>
		///обновление графика в соответствии с текущими установками полученными с панели GUI. 
		///</summary>
		private void UpdateRadarChart()
		{
			// Passes all radar flags and the manual scale to the painter, then repaints.
			if( NotUpdatePlot )
				return;

			// The task call also gets the constraint flag and the task; the parametric call has
			// neither.
			if (m_bUseTask)
			{
				nmGraphPainterCtl1.PrepareRadarPlotData(_RadarParams, 
					_use_radar_abs_value,
					_use_radar_area_draw,
					_use_radar_circle_mode,
					_show_radar_constraints,
					_show_radar_values,
					_use_radar_inversion,
					_show_pareto,
					m_nmtiItem,
					m_iSelIndex,
					_iDrawIterNum,
					_use_manual_scale,
					_manual_min,
					_manual_max);
			}
			else
			{
				nmGraphPainterCtl1.PrepareRadarPlotDataParametric(_RadarParams, 
					_use_radar_abs_value,
					_use_radar_area_draw,
					_use_radar_circle_mode,
					_show_radar_values,
					_use_radar_inversion,
					_show_pareto,
                    m_iSelIndex,
					_iDrawIterNum,
					_use_manual_scale,
					_manual_min,
					_manual_max);
			}

			this.Refresh();
		}//UpdateRadarChart

		/// <summary>
		///обновление графика в соответствии с текущими установками. bIsApply используется только с типом графика xy и помогает указать правильность использования панели управления ил указывает, зарегистрировано ли одподдерживается примнение.
		///</summary>
		public void UpdatePlot( )
		{
			// Auto-redraw XY and histogram graphs and matrix graphs count as applied; others pass
			// false, which does not stop them since only XY and histogram defer.
			bool bIsApply = false; 
			if( ( GraphType.gtXYChart == nmGraphPainterCtl1.CurDrawType && chbXYAutoRedraw.Checked == true ) ||
				( GraphType.gtHistogram == nmGraphPainterCtl1.CurDrawType && chbHistrAutoRedraw.Checked == true ) ||
                ( GraphType.gtMatrix == nmGraphPainterCtl1.CurDrawType ) )
				bIsApply=true;

			UpdatePlot( bIsApply );
		}

		/// <summary>
		///процедура инициализации списка параметров.
		///</summary>
		public static void InitParams( System.Windows.Forms.ComboBox cbXParams, System.Windows.Forms.ComboBox cbYParams, System.Windows.Forms.ComboBox cbHistXPar, GraphParam[] visibleParamList )
		{			
			// Null or empty input leaves the combos unchanged.
			if( null == visibleParamList || 0 == visibleParamList.Length)
				return;

			// BeginUpdate stops repainting while the three lists are rebuilt.
			cbXParams.BeginUpdate();
			cbYParams.BeginUpdate();
			cbHistXPar.BeginUpdate();

			cbXParams.Items.Clear();
			cbYParams.Items.Clear();
			cbHistXPar.Items.Clear();

			// Drop-down widths start at 160 pixels and only grow to fit longer names.
			int maxXWidth = 160;
			int maxYWidth = 160;
			int maxHistWidth = 160;

			// X and Y get every entry; the histogram combo skips entry 0.
			for( int i=0; i < visibleParamList.Length; i++ )
			{
				cbXParams.Items.Add(visibleParamList[i]);
				cbYParams.Items.Add(visibleParamList[i]);

				//нулевой параметр (обозначает итерацию) не нужен для гистограмм, поэтому он не добавляется:
				if(i > 0)
					cbHistXPar.Items.Add( (GraphParam)visibleParamList[i] );
                
                // A Graphics object is created and disposed for each entry to measure its text.
                using (Graphics objGraphics = cbXParams.CreateGraphics())
                {
                    // Width is the measured text plus 10 pixels: 200.4 rounds to 200, so 210
                    // exceeds 160 and becomes the width.
                    int x_itemWidth = (int)Math.Round(objGraphics.MeasureString(visibleParamList[i].ToString(), cbXParams.Font).Width) + 10;
                    int y_itemWidth = (int)Math.Round(objGraphics.MeasureString(visibleParamList[i].ToString(), cbYParams.Font).Width) + 10;
                    int hist_itemWidth = (int)Math.Round(objGraphics.MeasureString(visibleParamList[i].ToString(), cbHistXPar.Font).Width) + 10;

                    if (x_itemWidth > maxXWidth)
                        maxXWidth = x_itemWidth;

                    if (y_itemWidth > maxYWidth)
                        maxYWidth = y_itemWidth;

                    if (hist_itemWidth > maxHistWidth)
                        maxHistWidth = hist_itemWidth;
                }
				
			}

			// Each drop-down gets the widest measured name, or 160.
			cbXParams.DropDownWidth = maxXWidth;
			cbYParams.DropDownWidth = maxYWidth;
			cbHistXPar.DropDownWidth = maxHistWidth;

			cbXParams.EndUpdate();
			cbYParams.EndUpdate();
			cbHistXPar.EndUpdate();

			return;

		} //InitParams(..)


		private void InitParams(GraphParam[] paramList)
		{			
			// An empty list leaves the combos and IsInited as they were.
			if(null == paramList || 0 == paramList.Length)
				return;
				
			// Kept so callers and OnSetProjInfo subscribers can read the list.
			_paramList = paramList;
			
			InitParams(cbXParams, cbYParams, cbHistXPar, this._paramList);

			// Set before the selections, so the handlers below may redraw unless m_IsLoading holds
			// them back.
			IsInited = true;

			// Reselects the stored columns; SetCmbSelIndex falls back to item 0 when the mapped
			// position is out of range.
			SetCmbSelIndex(cbXParams, ColToComboIndex(cbXParams, m_iCurXParamSelectedIndex));
			SetCmbSelIndex(cbYParams, ColToComboIndex(cbYParams, m_iCurYParamSelectedIndex));
			SetCmbSelIndex(cbHistXPar, ColToComboIndex(cbHistXPar, m_iCurHistXParamsSelectedIndex));
			
			// Handlers are called directly because SelectedIndexChanged does not fire when the
			// index did not change.
			cbXParams_SelectedIndexChanged(cbXParams, null);
			cbYParams_SelectedIndexChanged(cbYParams, null);
			cbHistXPar_SelectedIndexChanged(cbHistXPar, null);
			
			return;
		} //InitParams(..)


		/* заполняет структуру, чтобы сохранить собственные списки параметров панели
		 */
		public PanelInfo GetPanelInfo()
		{
			// Copies the combo items into new arrays, so later changes to the combos do not alter
			// the result.
			PanelInfo ret = new PanelInfo();

			ret.cbXParamsItems = new object[cbXParams.Items.Count];
			cbXParams.Items.CopyTo( ret.cbXParamsItems, 0 );

			ret.cbYParamsItems = new object[cbYParams.Items.Count];
			cbYParams.Items.CopyTo( ret.cbYParamsItems, 0 );

			ret.cbHistXParItems = new object[cbHistXPar.Items.Count];
			cbHistXPar.Items.CopyTo( ret.cbHistXParItems, 0 );

			return ret;
		}




		private static void SetCmbSelIndex( System.Windows.Forms.ComboBox cbTmp, int comboIndex )
		{
			try
			{
				// Out-of-range positions select item 0, or nothing in an empty combo: with 5
				// items, 7 or -1 selects 0.
				if( cbTmp.Items.Count - 1 < comboIndex || comboIndex < 0 )
					cbTmp.SelectedIndex = cbTmp.Items.Count > 0 ? 0 : -1;
				else
					cbTmp.SelectedIndex = comboIndex;
			}
			catch( Exception ex )
			{
				// Exceptions from setting the index, including from SelectedIndexChanged handlers,
				// are shown in a message box instead of being thrown.
				nmWinControls.nmMessageBox.Show( ex.Message, nmMUI.nmMUISupport.nmGraphCtlSetCmbSelIndexErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			return;
		} //SetCmbSelIndex(..)




		#region < "Инициализация графика" >
		/// <summary>
		///True, если список колонок успешно инициализирован через функцию InitParams.
		///</summary>
		public bool IsInited
		{
			// Written by InitParams and readable and writable from outside.
			get { return m_bIsInited; }
			set { m_bIsInited = value; }
		}

		public int[] ValsArrIndexes
		{
			// The same array this control uses, not a copy.
			get { return _valsArrIndexes; }
		}

		public nmTaskInfo TaskInfo
		{
			get { return m_nmtiItem; }
		}

		public GraphParam[] ParamList
		{
			get { return _paramList; }
		}
        #endregion









		#region < Матрица >

		/// <summary>
		/// Linear search: true when iIndex is one of the chosen matrix indexes.
		/// </summary>
		private bool SearchCheckStatus(int iIndex)
		{
			if (null == m_arriMatrixParamIndexes || 0 == m_arriMatrixParamIndexes.GetLength(0))
				return false;
			for(int i = 0; i< m_arriMatrixParamIndexes.Length; i++ )
				if(m_arriMatrixParamIndexes[i]==iIndex)
						return true;
			return false;
		}
	
		private void UpdateParamNames()
		{
			// Only the parameter caption is refreshed.
			UpdateMatrixGUI();
		}


		public void UpdateMatrixParams(int[] arriMatrixParamIndexes, object[] arrMatrixParamNames)
		{
			// Both arrays are replaced before the full rebuild below.
			m_arrMatrixParamNames = arrMatrixParamNames;
			m_arriMatrixParamIndexes = arriMatrixParamIndexes;
			UpdateMatrixParams();
		}
		
		private void MatrixOperationsThreadWait()
		{
            // Polls every 20 ms and pumps messages so the painter's progress and completion events
            // can run while the UI thread waits.
            while (null != _matrixOperationsThread && _matrixOperationsThread.IsAlive)
            {
                nmThreadHlpr.WaitMSec(20, true);
                Application.DoEvents();
            }
			// Cleared once the thread has ended, so a new operation can start.
			_matrixOperationsThread = null;
		}
		
		
		public void UpdateMatrixParams()
		{
			// The counter from SetNotUpdatePlot blocks matrix rebuilds as well.
			if ( NotUpdatePlot )
				return;

			// Resets the matrix selection before the parameters change.
			nmGraphPainterCtl1.ResetMatrixSelect();

			UpdateMatrixGUI();
			// Axis names and values belong to the old cell, so they are cleared.
			tbAxisX.Text = "";
			tbAxisY.Text = "";
			tbAxisXVal.Text = "";
			tbAxisYVal.Text = "";
			// The plot is cleared before the check below, so removing every parameter leaves an
			// empty graph.
			nmGraphPainterCtl1.ClearMatrixPlot();

			if ( null == m_arriMatrixParamIndexes || 
				 0 == m_arriMatrixParamIndexes.Length ||
				 null == m_arrMatrixParamNames ||
				 0 == m_arrMatrixParamNames.Length )
				return;

            // Disabled while the operation runs so repaint cannot be requested in the middle.
            pbRepaintMatrixGraph.Enabled = false;
			try
			{
                // Task mode draws from the task's protocol; otherwise the parametric protocol is
                // used.
                if(m_bUseTask)
				    dlgMatrixOperationsWaitShow(MatrixOperationModes.UpdateParamsTask);
                else
					dlgMatrixOperationsWaitShow(MatrixOperationModes.UpdateParamsParametric);

				// Refreshes the parameter caption after the operation.
				UpdateParamNames(); 
			
			}catch(Exception)
			{}

			// Re-enabled even when the operation threw, since that exception is discarded above.
			pbRepaintMatrixGraph.Enabled = true;

			return;

		} //void UpdateMatrixParams()

        private void StartMatrixOperationsThread(MatrixOperationModes mode)
        {
            // Only one operation at a time; a start while one is running is ignored.
            if (null != _matrixOperationsThread)
                return;
            switch (mode)
            {
                //устанавливает выбранные пользователем параметры и пробует отрисовать 
                case MatrixOperationModes.UpdateParamsParametric:
                    
					// The painter starts the work and returns its thread; the parametric form
					// takes the stored indexes and display flags.
					_matrixOperationsThread = nmGraphPainterCtl1.SetMatrixPlotParamDraw(m_arrMatrixParamNames, m_arriMatrixParamIndexes, _valsArrIndexes,
                                                        rbPercent.Checked, m_bLogX, m_bLogY, rbShowFiltered.Checked);
                    break;
                //устанавливает выбранные пользователем параметры задачи и пробует отрисовать 
                case MatrixOperationModes.UpdateParamsTask:

					// The task form also passes the task, the iteration and the Pareto-range flag
					// from the settings.
					_matrixOperationsThread = nmGraphPainterCtl1.SetMatrixPlotParamDraw(m_arrMatrixParamNames, m_arriMatrixParamIndexes, m_nmtiItem, _valsArrIndexes,
                                                        rbPercent.Checked, m_bLogX, m_bLogY, rbShowFiltered.Checked, _iDrawIterNum, m_GraphSettings.bXYParetoRangeOnly);
                    break;
                //только перерисовать
                case MatrixOperationModes.RedrawOnly:
                    // Redraws the matrix with the parameters already set.
                    _matrixOperationsThread = nmGraphPainterCtl1.RedrawMatrixPlot();
                    break;
            }
        }
		
		private void dlgMatrixOperationsWaitShow(MatrixOperationModes mode)
		{
			// Counts 100 ms waits, up to 15.
			int i =0;

            // Wait cursor for the short wait; the old cursor is restored in finally.
            Cursor формаCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // Painter events are frozen during the short wait and the previous state restored
            // afterwards.
            bool bPrimFreeze = nmGraphPainterCtl1.MatrixFreeseEvents;
            nmGraphPainterCtl1.MatrixFreeseEvents = true;

            try
            {
                StartMatrixOperationsThread(mode);

			    // Waits up to 15 × 100 ms, about 1.5 seconds, before showing the dialog.
			    while ((i < 15) && (null != _matrixOperationsThread && _matrixOperationsThread.IsAlive))
                {
                    _matrixOperationsThread.Join(100);
                    i++;
                }
            }
			finally
			{
                nmGraphPainterCtl1.MatrixFreeseEvents=bPrimFreeze;
                Cursor=формаCursor;
			}
			// The budget ran out: a modal dialog shows progress, and Cancel asks the painter to
			// stop the data set work.
			if(15 == i)
			{
				if( DialogResult.Cancel == _dlgMatrixOperationsWait.ShowDialog(this) )
					nmGraphPainterCtl1.CancelMatrixDataSet();

				// After the dialog closes, waits for the thread to end before going on.
				MatrixOperationsThreadWait();
			}
			else
			{
				// Finished within the budget, so no dialog is shown.
				_matrixOperationsThread = null;
			}

            // A parameter update always goes on with a redraw-only pass, which ends in the
            // painter's Refresh.
            if (mode != MatrixOperationModes.RedrawOnly)
            {
                dlgMatrixOperationsWaitShow(MatrixOperationModes.RedrawOnly);
            }
            else
            {
                nmGraphPainterCtl1.Refresh();
            }
		}//dlgMatrixOperationsWaitShow()


		private void _dlgMatrixOperationsWait_HandleCreated(object sender, EventArgs e)
		{
			// If a thread is still set, completion will close the dialog later; otherwise it
			// closes now.
			if (null != _matrixOperationsThread)
				return;
			nmGraphPainterCtl1_OnAfterDrawMatrix(null);
		}



		/// <summary>
		///управляет отображением формы для выбора параметров.используется в ф-ции матрица и в ф-ции нажатия кнопки на форме матрицы.
		///</summary>
		public void ShowMatrixParamDlg(bool bCheckToParamNum)
		{
			// Offers all X combo items and the current indexes; OK replaces the matrix parameters
			// and rebuilds.
			frmMatrixParamDlg frmMatrixParam = new frmMatrixParamDlg();

			object[] masTmpNames = new object[cbXParams.Items.Count];
			cbXParams.Items.CopyTo(masTmpNames, 0);

			if( null == masTmpNames )
				return;
	
			// The dialog gets the current selection for preselection and returns its choice in the
			// same fields.
			frmMatrixParam.m_arrMatrixSelectedParamNames = masTmpNames;
			frmMatrixParam.m_arriMatrixSelectedParamIndexes = m_arriMatrixParamIndexes;
			// Tells the dialog whether to check the parameter count right after loading.
			frmMatrixParam._bCheckParamNumAfterLoad = bCheckToParamNum;//передаем параметр о том нужно ли проверить параметры для матрицы или нет, не перебирая вручную
			// Cancel leaves the matrix as it was.
			if( DialogResult.OK != frmMatrixParam.ShowDialog(this))
				return;
			UpdateMatrixParams( frmMatrixParam.m_arriMatrixSelectedParamIndexes, frmMatrixParam.m_arrMatrixSelectedParamNames );
		}

		private void UpdateMatrixGUI()
		{
			// Starts with the caption prefix; the not-found text is appended when names or indexes
			// are missing.
			tbParameters.Text = nmMUI.nmMUISupport.nmGraphCtlParamCaption;
			if( null == m_arrMatrixParamNames || 
				0 == m_arrMatrixParamNames.GetLength(0) ||
				null == m_arriMatrixParamIndexes ||
				0 == m_arriMatrixParamIndexes.Length )
			{
				tbParameters.Text += nmMUI.nmMUISupport.nmGraphCtlNotFound;
				return;
			}

			// Reads names through the indexes: names [N,A,B,C] with indexes {1,3} give "A, C.".
			List<string> MatrixParamNames = new List<string>();

			foreach( int index in m_arriMatrixParamIndexes )
			{
				// Any out-of-range index stops here and leaves only the caption prefix.
				if( m_arrMatrixParamNames.Length <= index || index < 0 )
					return;
				object o = m_arrMatrixParamNames[index];
				// Null entries are skipped.
				if (o != null)
					MatrixParamNames.Add(o.ToString());
			}

            // Replaces the prefix with the joined names.
            tbParameters.Text = string.Join(", ", MatrixParamNames);
			// A period is added only when some name was found.
			if( tbParameters.TextLength > 0 )
				tbParameters.Text += ".";
			return;
		}
		#endregion




		#region  < Перерисовка графика >
		/// <summary>
		///Запоминает в строковом виде значения параметров, если необходимо сделать обновление параметров, а они уже были, и нужно потом восстановить значения.
		///</summary>
		public void StoreSelectedParams()
		{
			// Each name is null when its combo is empty or the stored index is negative.
			_tmpStoredSelectedParamX = cbXParams.Items.Count > 0 && m_iCurXParamSelectedIndex >= 0 ? cbXParams.SelectedItem.ToString() : null;
			_tmpStoredSelectedParamY = cbYParams.Items.Count > 0 && m_iCurYParamSelectedIndex >= 0 ? cbYParams.SelectedItem.ToString() : null;
			_tmpStoredSelectedHistParam = cbHistXPar.Items.Count > 0 && m_iCurHistXParamsSelectedIndex >= 0 ? cbHistXPar.SelectedItem.ToString() : null;
		}

		private static void RestoreSelectedParamIndexes(string paramName, ComboBox paramCombo)
		{
			// An empty combo is left as it is.
			if (paramCombo.Items.Count > 0)
			{
				try
				{
					// Reselects the first item whose displayed name equals the stored one.
					for (int idx = 0; idx < paramCombo.Items.Count; ++idx)
					{
						// The cast fails if an item is not a GraphParam; the catch then selects
						// item 0.
						if (((GraphParam)paramCombo.Items[idx]).ToString() == paramName)
						{
							SetCmbSelIndex(paramCombo, idx);
							break;
						}
					}
				}
				catch
				{
					SetCmbSelIndex(paramCombo, 0);
				}
				// No matching name, or a null name, selects item 0.
				if (paramCombo.SelectedIndex < 0)
				{
					SetCmbSelIndex(paramCombo, 0);
				}
			}
		}
		
		/// <summary>
		///Восстанавливает из строки значения параметров, когда прерываем перерисовку. [и так используется ф-ция как initParam]
		///</summary>
		public void RestoreSelectedParamIndexes(bool updatePlot)
		{
			// Saves and restores the previous flag, so nested loading stays in force; while it is
			// set, handlers fired by reselection do not redraw.
			bool bFreeze = m_IsLoading;
			m_IsLoading = true;

			RestoreSelectedParamIndexes(_tmpStoredSelectedParamX, cbXParams);
			RestoreSelectedParamIndexes(_tmpStoredSelectedParamY, cbYParams);
			RestoreSelectedParamIndexes(_tmpStoredSelectedHistParam, cbHistXPar);

			m_IsLoading = bFreeze;

			// Redraws only when asked, once all three combos are restored.
			if (updatePlot)
				UpdatePlot();
		}

		/// <summary>
		///выресовывает цвет в contorl-е списка параметров для графика.
		///</summary>
		private void cbYParams_DrawItem( object sender, System.Windows.Forms.DrawItemEventArgs e )
		{
			// e.Index is -1 when the combo draws with no selection: there is no item to draw.
			if (e.Index < 0) return;
			// Items are GraphParam values; the text is shifted right by a square as wide as the
			// item is tall, and that square is not painted.
			GraphParam t = (GraphParam)cbYParams.Items[ e.Index ]; 

			// Draw the background of the ListBox control for each item.
			e.DrawBackground();

			// Define the bounding rectangle.
			Rectangle rectangle = new Rectangle(2, e.Bounds.Top + 2, e.Bounds.Height, e.Bounds.Height-4 );
			
			// Draw the text on the ListBox control for the collection of items (in the combo's font and colour where
			// the item has none: the lists InitParams and the grids' GetVisibleParams make carry neither, and an empty
			// colour drew the names transparent).
			e.Graphics.DrawString( t.Name,
				t.Font ?? e.Font, new SolidBrush( t.ForeColor.IsEmpty ? e.ForeColor : t.ForeColor ), new RectangleF(e.Bounds.X + rectangle.Width, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height ) );

			// If the ListBox has focus, draw a focus rectangle around the selected item.
			e.DrawFocusRectangle();		
		}

		/// <summary>
		/// MeasureItem is raised only for OwnerDrawVariable, so with OwnerDrawFixed this handler
		/// does not run.
		/// </summary>
		private void cbYParams_MeasureItem( object sender, System.Windows.Forms.MeasureItemEventArgs e )
		{
		}
						

		/// <summary>
		///установка параметров в graphCtl, установка признака состояния.
		///</summary>
		public static void SetComboParams( ComboBox combo, int iIndex )
		{
			// Maps the column index to a combo position, then selects with fallback to item 0.
			int rrr = ColToComboIndex( combo, iIndex );
			SetCmbSelIndex( combo, rrr );
		}

		public void SetCBXParams(ComboBox combo, int iIndex, bool updatePlot)
		{
			SetComboParams(combo, iIndex);
			// true forces a redraw, bypassing the auto-redraw deferral.
			if (updatePlot)
				UpdatePlot(true);
		}

		public void SetCBXParams( int iIndex, bool updatePlot )
		{
			SetCBXParams(cbXParams, iIndex, updatePlot);
		}

		public void SetCBYParams( int iIndex, bool updatePlot )
		{
			// Shares the X implementation with the Y combo.
			SetCBXParams(cbYParams, iIndex, updatePlot);
		}

		public void SetCBHistXPar( int iIndex, bool updatePlot )
		{
			// Histogram combo, same path.
			SetCBXParams(cbHistXPar, iIndex, updatePlot);
		}
		#endregion




		#region  < "Параметры для матрицы" >
		//задает новые имена и пересчитывает сущ.
		public void SetMatrixPlot(int[] arriMatrixParamIndexes,
				object[] arrMatrixParamNames)
		{
			// Compares old and new matrix parameters only when the current graph type is matrix;
			// otherwise it stores them and redraws.
			bool isParamsChanged = false;
			// Requires m_GraphSettings to be loaded.
			if (GraphType.gtMatrix == m_GraphSettings.grType)
			{
                try
                {
                    // Any null/non-null mismatch between stored and new arrays counts as a change.
                    isParamsChanged =
                        m_arriMatrixParamIndexes == null && arriMatrixParamIndexes != null
                        || arriMatrixParamIndexes != null && m_arriMatrixParamIndexes == null
                        || m_arrMatrixParamNames == null && arrMatrixParamNames != null
                        || m_arrMatrixParamNames != null && arrMatrixParamNames == null
                        || arriMatrixParamIndexes != null && m_arrMatrixParamNames == null;
                    // With all four arrays present, lengths are compared first, then elements.
                    if (!isParamsChanged && m_arriMatrixParamIndexes != null && arriMatrixParamIndexes != null
                        && m_arrMatrixParamNames != null && arrMatrixParamNames != null)
                    {
                        isParamsChanged = m_arriMatrixParamIndexes.Length != arriMatrixParamIndexes.Length
                         || m_arrMatrixParamNames.Length != arrMatrixParamNames.Length;
                        if (!isParamsChanged)
                        {
                            // Names may be GraphParam or string: two GraphParam entries compare
                            // index and name, a mixed pair compares the name, and any other
                            // pairing counts as a change.
                            for (int i = 0; i < arrMatrixParamNames.Length; i++)
                            {
                                object oldName = m_arrMatrixParamNames[i];
                                object newName = arrMatrixParamNames[i];

                                if (oldName is GraphParam && newName is GraphParam)
                                {
                                    GraphParam oldParam = (GraphParam)oldName;
                                    GraphParam newParam = (GraphParam)newName;
                                    isParamsChanged =
                                        oldParam.ArrIndex != newParam.ArrIndex || oldParam.Name != newParam.Name;
                                }
                                else if (oldName is GraphParam && newName is string)
                                {
                                    isParamsChanged = ((GraphParam)oldName).Name != (string)newName;
                                }
                                else if (newName is GraphParam && oldName is string)
                                {
                                    isParamsChanged = ((GraphParam)newName).Name != (string)oldName;
                                }
                                else if (newName is string && oldName is string)
                                {
                                    isParamsChanged = ((string)oldName != (string)newName);
                                }
                                else
                                {
                                    isParamsChanged = true;
                                }
                                if (isParamsChanged)
                                    break;
                            }
                        }
                        // Indexes are compared one by one: old {1,2} and new {1,3} differ at
                        // position 1.
                        if (!isParamsChanged)//повторная потому что длина объекта несравнима с длиной int
                        {
                            for (int i = 0; i < arriMatrixParamIndexes.Length; i++)
                            {
                                isParamsChanged =
                                    m_arriMatrixParamIndexes[i] != arriMatrixParamIndexes[i];
                                if (isParamsChanged)
                                    break;
                            }
                        }
                    }
                }
                catch(Exception)
                {
                    // An exception during comparison counts as a change.
                    isParamsChanged = true;
                }
			}

			if (isParamsChanged)
			{
				// A change rebuilds the matrix, with the wait dialog if it takes long.
				UpdateMatrixParams(arriMatrixParamIndexes, arrMatrixParamNames);
			}
			else
			{
                // Unchanged: axis fields are cleared and the new arrays, equal in content, are
                // kept.
                tbAxisX.Text = "";
                tbAxisY.Text = "";
                tbAxisXVal.Text = "";
                tbAxisYVal.Text = "";

                m_arriMatrixParamIndexes = arriMatrixParamIndexes;
                m_arrMatrixParamNames = arrMatrixParamNames;

                // During loading only the caption is refreshed, with no redraw.
                if (m_IsLoading)
                {
                    UpdateMatrixGUI();
                    return;
                }

                m_IsLoading = true;
                UpdateMatrixGUI();
                m_IsLoading = false;

                // Outside loading the matrix is redrawn.
                UpdatePlot(true);
            }
		} //SetMatrixPlot(..)
		#endregion




		#region "Обработка координат определения записи по нажатию кнопки в графе"
		//ф-ции определения подписи метки

		/// <summary>
		///Метка координат графика xy.
		///</summary>
		public string LabelXValue
		{
			// Marker value shown for the current X parameter.
			get	{ return tbLabelXValue.Text;  }
		}

		/// <summary>
		///Метка координат графика xy.
		///</summary>
		public string LabelYValue
		{
			get	{ return tbLabelYValue.Text; }
		}
		#endregion




		public nmProjInfo.GraphType CurDrawType
		{
			// Passed straight to and from the painter.
			get { return nmGraphPainterCtl1.CurDrawType; }
			set { nmGraphPainterCtl1.CurDrawType = value; }
		}




		private string LabelValToStr( object obj )
		{
			// Null and NaN doubles give an empty string; other values use ToString in the current
			// culture.
			if( null == obj )
				return "";
			if( obj is double && double.IsNaN( (double)obj ) )
				return "";
			return obj.ToString();
		}



		private void InitLabelsTBoxs( nmGraphSettings GraphSettings )
		{
			// Clears both boxes, then fills them from markers whose name matches the selected X or
			// Y item.
			tbLabelXValue.Text = "";
			tbLabelYValue.Text = "";

			string sCbYVal = null != cbYParams.SelectedItem ? cbYParams.SelectedItem.ToString() : "";
			string sCbXVal = null != cbXParams.SelectedItem ? cbXParams.SelectedItem.ToString() : "";
			
			// Graph1 must be set; a null marker list leaves both boxes empty.
			List<MarkParam> MarkParams = GraphSettings.Graph1._MarkParams;
			if( null == MarkParams )
				return;

			// If several markers share a name, the last one wins.
			for( int i = 0; i < MarkParams.Count; i++ )
			{
				if( sCbXVal == MarkParams[i].Name )
					tbLabelXValue.Text = LabelValToStr( MarkParams[i].dValue );
				if( sCbYVal == MarkParams[i].Name )
					tbLabelYValue.Text = LabelValToStr( MarkParams[i].dValue );
			}

			return;
		}

		private bool NotUpdatePlot
		{
			// A positive counter blocks redraws and matrix rebuilds.
			get{ return _notUpdatePlotCounter > 0; }
		}

		private int _notUpdatePlotCounter = 0;
		public void SetNotUpdatePlot(bool val)
		{
			// Calls must be paired: true, true, false leaves 1 and still blocks; a false without a
			// true drives it to -1.
			if (val) 
				++_notUpdatePlotCounter;
			else
				--_notUpdatePlotCounter;
		}
		
		private void LoadGraphSettings( nmGraphSettings graphSettings )
		{
			// Null settings are logged as an assertion and ignored.
			if ( null == graphSettings )
			{
				nmShared.SharedLog.AddToLogAssert("[" + Name + "]: nmGraphCtl.LoadGraphSettings: null == GraphSettings");
				return;
			}

            nmShared.SharedLog.AddToLog("[" + Name + "]: nmGraphCtl.LoadGraphSettings");
			
			// Loading runs with m_IsLoading set so the handlers fired below neither redraw nor
			// save; finally clears it.
			m_IsLoading = true; 
			try
			{
				m_GraphSettings = graphSettings;

				// Sends each graph type's properties to the painter.
				nmGraphPainterCtl1.SetXYPlotProp( graphSettings.Graph1 );
				nmGraphPainterCtl1.SetHistPlotProp( graphSettings.Graph2 );
				nmGraphPainterCtl1.SetMatrixPlotProp( graphSettings.GraphMatrixZoom );
				nmGraphPainterCtl1.SetCritPlotProp( graphSettings.GraphCriteriaZoom);
				nmGraphPainterCtl1.SetPicturePlotProp( graphSettings.GraphPicture );

                // Names include synthetics only in task mode.
                object[] arrParamNames = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, m_bUseTask);

                if (arrParamNames != null)
                {
                    // The radar list is rebuilt when missing, empty, or not the same length as the
                    // names: 5 names and 4 saved entries give 5 fresh entries.
                    if (graphSettings.RadarParams == null || graphSettings.RadarParams.Count == 0 || arrParamNames.Length != graphSettings.RadarParams.Count)
                    {
                        List<RadarParam> lTmp = new List<RadarParam>();
                        for (int i = 0; i < arrParamNames.Length; i++)
                        {
                            RadarParam pTmp = new RadarParam();
                            pTmp.Name = (string)arrParamNames[i];
                            // Each entry's index is its position in the name list, with no
                            // requirement until defaults are applied.
                            pTmp.index = i;
                            pTmp.dRequirement = null;
                            lTmp.Add(pTmp);
                        }
                        graphSettings.RadarParams = lTmp;
                        nmGraphSettings.SetRadarDefaultParams(m_ProjInfo, graphSettings.RadarParams, m_bUseTask ? m_nmtiItem : null);
                    }
                }
				// Radar fields take the values saved in the settings.
				_RadarParams = graphSettings.RadarParams;
				_use_radar_abs_value = graphSettings.use_radar_abs_value;
				_use_radar_area_draw = graphSettings.use_radar_area_draw;
				_use_radar_circle_mode = graphSettings.use_radar_circle_mode;
				_show_radar_constraints = graphSettings.show_radar_constraints;
				_show_radar_values = graphSettings.show_radar_values;
				_use_radar_inversion = graphSettings.use_radar_inversion;
				_RequirementSource = graphSettings.RequirementSource;
				_UserRadarParams = graphSettings.UserRadarParams;
				_show_pareto = graphSettings.show_pareto;
				_use_manual_scale = graphSettings.use_manual_scale;
				_manual_min = graphSettings.manual_min;
				_manual_max = graphSettings.manual_max;

				chBoxDrawLabel.Checked = graphSettings.Graph1._bDrawLabel;

                // Without an X selection the X marker label is NaN, so none is drawn; the same
                // holds for Y below.
                if (graphSettings.m_iCurXParamSelectedIndex <= 0)
                {
                    graphSettings.Graph1._dLabelX = Double.NaN;
                }
                if (graphSettings.m_iCurYParamSelectedIndex <= 0)
                {
                    graphSettings.Graph1._dLabelY = Double.NaN;
                }
				// Runs before the combos are set below, so it matches markers against the
				// selections the combos hold now.
				InitLabelsTBoxs( graphSettings );

				// Setting Checked fires the handlers, whose UpdatePlot calls return while loading.
				chbHistrAutoRedraw.Checked = graphSettings.bHistAutoRedraw;
				chbXYAutoRedraw.Checked = graphSettings.bXYAutoRedraw;

				// Log flags are set first and forced into the painter; the radio changes that
				// follow fire rbLin_CheckedChanged, which returns while loading.
				m_bLogX = graphSettings.bXLog;
				m_bLogY = graphSettings.bYLog;
				nmGraphPainterCtl1.PATCH_ForceSetLog( m_bLogX, m_bLogY );
				rbLogX.Checked = m_bLogX;
				rbLogY.Checked = m_bLogY;

				// false avoids a redraw per combo during loading.
				SetCBXParams( graphSettings.m_iCurXParamSelectedIndex, false );
				SetCBYParams( graphSettings.m_iCurYParamSelectedIndex, false );
				SetCBHistXPar( graphSettings.m_iCurHistXParamsSelectedIndex, false );

				// These handlers do not check m_IsLoading, so the painter's ShowFiltered follows
				// the saved choice at once.
				rbShowAll.Checked = !graphSettings.m_bUseFilters;
				rbShowFiltered.Checked = graphSettings.m_bUseFilters;
				rbPercent.Checked = graphSettings.bHistPercent;

				// An unchanged matrix only updates its caption while loading; a changed one is
				// rebuilt at once.
				SetMatrixPlot( graphSettings.m_arriMatrixParamIndexes, (object[]) graphSettings.m_arrMatrixParamNames );

			// Sizes are base size times zoom factor, truncated: 400 × 1.25 gives 500 and 300 ×
			// 1.333 gives 399.
			nmGraphPainterCtl1.m_iXYGraphWidth  = (int)( graphSettings.Graph1.dBaseW * graphSettings.Graph1.m_fx );
			nmGraphPainterCtl1.m_iXYGraphHeight = (int)( graphSettings.Graph1.dBaseH * graphSettings.Graph1.m_fy );

			nmGraphPainterCtl1.m_iHistGraphWidth  = (int)( graphSettings.Graph2.dBaseW * graphSettings.Graph2.m_fx );
			nmGraphPainterCtl1.m_iHistGraphHeight = (int)( graphSettings.Graph2.dBaseH * graphSettings.Graph2.m_fy );

			nmGraphPainterCtl1.m_iGraphWidth  = (int)( graphSettings.GraphMatrixZoom.dBaseW * graphSettings.GraphMatrixZoom.m_fx );
			nmGraphPainterCtl1.m_iGraphHeight = (int)( graphSettings.GraphMatrixZoom.dBaseH * graphSettings.GraphMatrixZoom.m_fy );

			nmGraphPainterCtl1.m_iCritWidth  = (int)( graphSettings.GraphCriteriaZoom.dBaseW * graphSettings.GraphCriteriaZoom.m_fx );
			nmGraphPainterCtl1.m_iCritHeight = (int)( graphSettings.GraphCriteriaZoom.dBaseH * graphSettings.GraphCriteriaZoom.m_fy );

			nmGraphPainterCtl1.m_iPictureWidth  = (int)( graphSettings.GraphPicture.dBaseW * graphSettings.GraphPicture.m_fx );
			nmGraphPainterCtl1.m_iPictureHeight = (int)( graphSettings.GraphPicture.dBaseH * graphSettings.GraphPicture.m_fy );

            // The marker list is rebuilt like the radar list when its length does not match the
            // names; all values start null.
            if(null != arrParamNames)
                if(null == graphSettings.Graph1._MarkParams
                        || 0 == graphSettings.Graph1._MarkParams.Count
                        || arrParamNames.Length != graphSettings.Graph1._MarkParams.Count )
                {
                    List<MarkParam> mpTmp = new List<MarkParam>();
                    for( int i = 0; i < arrParamNames.Length; i++ )
                    {
                        MarkParam mpT = new MarkParam();
                        mpT.Name = (string)arrParamNames[i];
                        mpT.dValue = null;
                        mpTmp.Add( mpT );
                    }
                    graphSettings.Graph1._MarkParams = mpTmp;
                }

				// Sets the type, then sizes the picture box for that type; radar has no stored
				// size here.
				CurDrawType = graphSettings.grType;
                switch (CurDrawType)
                {
                    case GraphType.gtXYChart:
                        nmGraphPainterCtl1.SetPicBox(nmGraphPainterCtl1.m_iXYGraphWidth, nmGraphPainterCtl1.m_iXYGraphHeight);
                        break;
                    case GraphType.gtHistogram:
                        nmGraphPainterCtl1.SetPicBox(nmGraphPainterCtl1.m_iHistGraphWidth, nmGraphPainterCtl1.m_iHistGraphHeight);
                        break;
                    case GraphType.gtCriteries:
                        nmGraphPainterCtl1.SetPicBox(nmGraphPainterCtl1.m_iCritWidth, nmGraphPainterCtl1.m_iCritHeight);
                        break;
                    case GraphType.gtMatrix:
                        nmGraphPainterCtl1.SetPicBox(nmGraphPainterCtl1.m_iGraphWidth, nmGraphPainterCtl1.m_iGraphHeight);
                        break;
                    case GraphType.gtPicture:
                        nmGraphPainterCtl1.SetPicBox(nmGraphPainterCtl1.m_iPictureWidth, nmGraphPainterCtl1.m_iPictureHeight);
                        break;
                }

				// Zoom is reset after the sizes change.
				nmGraphPainterCtl1.ZoomReset();

				UpdateDataSetTypeCaption();

			} //try
			catch(Exception ex)
			{
				// Errors are logged rather than thrown, and finally clears the loading flag.
				nmShared.SharedLog.AddToLog("[" + Name + "]: nmGraphCtl.LoadGraphSettings", ex, true);
			}
			finally
			{
				m_IsLoading = false;
			}

			try
			{
                // Raised after the load, even a failed one; errors from subscribers are only
                // logged.
                RaiseOnGraphSettings();
            }
            catch(Exception ex)
            {
                nmShared.SharedLog.AddToLog("[" + Name + "]: nmGraphCtl.nmGraphCtl.LoadGraphSettings.RaiseOnGraphSettings", ex, true);
            }
		} //LoadGraphSettings(..)

		public void SaveGraphSettings()
		{
			// Saves without applying to all graphs.
			SaveGraphSettings(false);
		}

		/// <summary>
		/// Сохраняет усттановки графо строителя в переменной для последующего использования.
		/// </summary>
		public void SaveGraphSettings(bool applyToAll)
		{
			// No saving when disabled, while loading, or without a settings object.
			if(IgnoreSaveGraphSettings)
				return;
				
			if (m_IsLoading)
				return;

			if (null == m_GraphSettings)
				return;

            nmShared.SharedLog.AddToLog("[" + Name + "]: nmGraphCtl.SaveGraphSettings");

			// Properties are read back from the painter, so changes made through its menus are
			// kept.
			m_GraphSettings.Graph1 = nmGraphPainterCtl1.GetXYPlotProp();
			m_GraphSettings.Graph2 = nmGraphPainterCtl1.GetHistPlotProp();
			m_GraphSettings.GraphCriteriaZoom = nmGraphPainterCtl1.GetCritPlotProp();

			m_GraphSettings.bHistAutoRedraw = chbHistrAutoRedraw.Checked;
			m_GraphSettings.bXYAutoRedraw = chbXYAutoRedraw.Checked;

			m_GraphSettings.grType = CurDrawType;
			m_GraphSettings.bXLog = m_bLogX;
			m_GraphSettings.bYLog = m_bLogY;

			m_GraphSettings.m_iCurXParamSelectedIndex = m_iCurXParamSelectedIndex;
			m_GraphSettings.m_iCurYParamSelectedIndex = m_iCurYParamSelectedIndex;
			m_GraphSettings.m_iCurHistXParamsSelectedIndex = m_iCurHistXParamsSelectedIndex;

			// Filters are in use whenever "show all" is not checked.
			m_GraphSettings.m_bUseFilters = !rbShowAll.Checked; 
			m_GraphSettings.bHistPercent = rbPercent.Checked;

			// The stored arrays are the same objects this control holds.
			m_GraphSettings.m_arriMatrixParamIndexes = m_arriMatrixParamIndexes;
			m_GraphSettings.m_arrMatrixParamNames = m_arrMatrixParamNames;

			m_GraphSettings.GraphMatrixZoom = nmGraphPainterCtl1.GetMatrixPlotProp();
			m_GraphSettings.GraphPicture = nmGraphPainterCtl1.GetPicturePlotProp();
			m_GraphSettings.RadarParams = _RadarParams;
			m_GraphSettings.UserRadarParams = _UserRadarParams;
			m_GraphSettings.use_radar_abs_value = _use_radar_abs_value;
			m_GraphSettings.use_radar_area_draw = _use_radar_area_draw;
			m_GraphSettings.use_radar_circle_mode = _use_radar_circle_mode;
			m_GraphSettings.show_radar_constraints = _show_radar_constraints;
			m_GraphSettings.show_radar_values = _show_radar_values;
			m_GraphSettings.use_radar_inversion = _use_radar_inversion;
			m_GraphSettings.show_pareto = _show_pareto;
			m_GraphSettings.RequirementSource = _RequirementSource;
			m_GraphSettings.use_manual_scale = _use_manual_scale;
			m_GraphSettings.manual_min = _manual_min;
			m_GraphSettings.manual_max = _manual_max;

			// Subscribers learn of the change and whether it applies to all graphs.
			RaiseOnGraphPropChanged(applyToAll);
			return;
		} //SaveGraphSettings()

		private void SetGraphSettingsSafe( nmGraphSettings GraphSettings )
		{
			// UI-thread body of SetGraphSettings.
			LoadGraphSettings( GraphSettings );
		}

		public System.Drawing.Bitmap GetGraphBitmap()
		{
			// The painter renders the bitmap.
			return nmGraphPainterCtl1.GetGraphBitmap();
		}

		public string GetGraphString()
		{
			// Without a subscriber the result is an empty string.
			return RaiseOnRequestGraphString();
		}

		/// <summary>Вызывается из другого потока, чтобы изменить параметры графика.</summary>
		public void SetGraphSettings( nmGraphSettings GraphSettings )
		{
			object [] mas = { GraphSettings };
			// Blocks the caller until the settings are loaded on the UI thread.
			Invoke( new GraphSettingsDelegate( SetGraphSettingsSafe ), mas );
		}

		public nmGrid.nmGridCtl GetFilterGrid()
		{
			// Without a subscriber the result is null.
			return RaiseOnRequestFilterGrid();
		}

		public string[] FormatsArr
		{
			// Number formats per parameter; matrix cursor values use them by index.
			get{ return nmGraphPainterCtl1.FormatsArr; }
			set{ nmGraphPainterCtl1.FormatsArr = value; }
		}

		/// <summary> Показать форму фильтров и обработать результат ее закрытия. </summary>
		public void ShowFilter()
		{
			// Saves first so the filter handler sees current settings.
			SaveGraphSettings();
			RaiseOnShowFilter();
		}

		/// <summary> Возвращает имя параметра, который описывает X ось гистограммы. </summary>
		public string GetXHistParam()
		{
			// Text shown in the combo, not its index.
			return cbHistXPar.Text;
		}

		/// <summary> Возвращает имя параметра, который описывает X ось XY графика. </summary>
		public string GetXParams()
		{
			return cbXParams.Text;
		}

		/// <summary> Возвращает имя параметра, который описывает Y ось XY графика. </summary>
		public string GetYParams()
		{
			return cbYParams.Text;
		}
	
		/// <summary> Возвращает число параметров матрицы. </summary>
		public int GetMatrixParamNum()
		{
			// Counts all available names, not only those chosen by index.
			if( null == m_arrMatrixParamNames || 0 == m_arrMatrixParamNames.Length ) 
				return 0; 

			return m_arrMatrixParamNames.Length;
		}

		/// <summary> Возвращает список параметров, которые участвуют в формировании матрицы. </summary>
		public string GetMatrixParamsString()
		{
			// The caption built by UpdateMatrixGUI.
			return tbParameters.Text;
		}

		public bool AutoSize
		{
			// Passed through to the painter.
			get { return nmGraphPainterCtl1.AutoSize; }
			set { nmGraphPainterCtl1.AutoSize = value; }
		}


		public bool AutoScroll
		{
			get { return nmGraphPainterCtl1.AutoScroll; }
			set { nmGraphPainterCtl1.AutoScroll = value; }
		}

		private bool _isPanelVisible = true;
		private void PanelShowOnShowControl()
		{
			// Shows the strip panel again on becoming visible if it is meant to be visible.
			if ( _isPanelVisible && !pnlUI.Visible )
				pnlUI.Visible = true;
		}

		public bool IsPanelVisible
		{
			get { return _isPanelVisible; }
			// Sets both the wanted state and the panel's visibility.
			set { pnlUI.Visible = _isPanelVisible = value;}
		}
        
        private void SafeCloseDlg() 
        {
            // Closes the wait dialog, which ends its modal loop.
            if (null == _dlgMatrixOperationsWait)
                return;
            _dlgMatrixOperationsWait.CloseDialog();
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            // The menu belongs to the painter, so both the getter and setter go to it.
            get { return nmGraphPainterCtl1.ContextMenuStrip; }
            set { nmGraphPainterCtl1.ContextMenuStrip = value; }
        }

        #region IMessageFilter Members

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // Only left-button releases in this control's child windows raise Click.
            if (WM_LBUTTONUP == m.Msg)
                if ( nmWin32.IsChild(Handle, m.HWnd))
                {
                    RaiseClick();
                    // false in every case, so the message is still delivered normally.
                    return false;
                }
            return false;
        }
        #endregion

		#region < События >
		/// <summary>
		/// Hides Control.Click; it is raised from the message filter, so clicks on child controls
		/// count.
		/// </summary>
		public new event EventHandler Click;
		protected virtual void RaiseClick()
		{
			// Sends empty event arguments.
			if (Click != null)
				Click(this, new EventArgs());
		}

		public event nmEventHandlerOnShowFilter OnShowFilter;
		protected virtual void RaiseOnShowFilter()
		{
			// Passes only the sender.
			if (OnShowFilter != null)
				OnShowFilter(this);
		}

		public event nmEventHandlerOnSetMarkParamsToAllGraph OnSetMarkParamsToAllGraph;
		protected void RaiseOnSetMarkParamsToAllGraph(List<MarkParam> MarkParams)
		{
			// Sends the marker list so other graphs can take the same markers.
			if (OnSetMarkParamsToAllGraph != null)
				OnSetMarkParamsToAllGraph(this, MarkParams);
		}

		public event nmEventHandlerOnRequestGraphString OnRequestGraphString;
		protected string RaiseOnRequestGraphString()
		{
			// An empty string when no one is subscribed.
			if (OnRequestGraphString != null)
				return OnRequestGraphString(this);
			return "";
		}

		public event nmEventHandlerOnPrevPress OnPrevPress;
		protected bool RaiseOnPrevPressEvent()
		{
			// false without a subscriber, otherwise the subscriber's answer.
			return OnPrevPress != null && OnPrevPress();
		}

		/// <summary>
		/// Uses the same delegate type as OnPrevPress.
		/// </summary>
		public event nmEventHandlerOnPrevPress OnNextPress;
		protected bool RaiseOnNextPressEvent()
		{
			return OnNextPress != null && OnNextPress();
		}

		public event nmEventHandlerOnRequestFilterGrid OnRequestFilterGrid;
		protected nmGrid.nmGridCtl RaiseOnRequestFilterGrid()
		{
			// null without a subscriber.
			if (OnRequestFilterGrid != null)
				return OnRequestFilterGrid(this);
			return null;
		}

		public event nmEventHandlerOnGraphPropChanged OnGraphPropChanged;
		protected virtual void RaiseOnGraphPropChanged(bool applyToAll)
		{
			// Passes whether the change applies to all graphs.
			if (OnGraphPropChanged != null)
				OnGraphPropChanged(this, applyToAll);
		}

		public event nmEventHandlerOnGraphXYSelPoint OnGraphXYSelPoint;
		protected virtual void RaiseOnGraphXYSelPoint(int iIndex)
		{
			// Passes the selected point's index.
			if (OnGraphXYSelPoint != null)
				OnGraphXYSelPoint(this, iIndex);
		}

		public event nmEventHandlerGraphSettings OnGraphSettings;
		protected void RaiseOnGraphSettings()
		{
			// LockOnGraphSettingsEvent silences this event.
			if (LockOnGraphSettingsEvent)
				return;
			if (OnGraphSettings != null)
				OnGraphSettings(this, m_GraphSettings);
		}

		public event nmEventHandlerSetProjInfo OnSetProjInfo;
		protected void RaiseOnSetProjInfo()
		{
			// Sends the project and the parameter list together.
			if (OnSetProjInfo != null)
				OnSetProjInfo(this, m_ProjInfo, _paramList);
		}

		public event nmEventHandlerOnGraphModeChange OnGraphModeChange;
		protected void RaiseOnGraphModeChange(GraphType gtNewMode)
		{
			// Raised after the strips have been switched.
			if (OnGraphModeChange != null)
				OnGraphModeChange(this, gtNewMode);
		}

		public event nmEventHandlerOnMatrixChoiceCurrentGraph OnMatrixChoiceCurrentGraph;
		protected bool RaiseOnMatrixChoiceCurrentGraph(int iXAxis, int iYAxis, bool bIsXYGrph)
		{
			// false without a subscriber, which tells the painter the cell was not opened.
			return OnMatrixChoiceCurrentGraph != null && OnMatrixChoiceCurrentGraph(this, iXAxis, iYAxis, bIsXYGrph);
		}

		public event nmEventHandlerOnMatrixRepaintNeed OnMatrixRepaintNeed;
		protected void RaiseOnMatrixRepaintNeed(int iXAxis, int iYAxis, bool bIsXYGrph)
		{
			// Passes the cell's axis indexes and whether it is an XY graph.
			if (OnMatrixRepaintNeed != null)
				OnMatrixRepaintNeed(this, iXAxis, iYAxis, bIsXYGrph);
		}

		public event nmEventHandlerOnMatrixShowCurrentXY OnMatrixShowCurrentXY;
		protected void RaiseOnMatrixShowCurrentXY(double iXVal, double iYVal, bool bShowXY)
		{
			// Passes raw cursor values; the text boxes hold the formatted ones.
			if (OnMatrixShowCurrentXY != null)
				OnMatrixShowCurrentXY(this, iXVal, iYVal, bShowXY);
		}

		private void RaiseGraphPatch_SetDrawDataSafePATCH(int arrParamIndex)
		{
			// Sends a named patch event with the parameter index as its only argument.
			RaiseGraphPatch("SetDrawDataSafePATCH", new object[] { arrParamIndex });
		}

		private void RaiseGraphPatch_SetDrawDataSafePATCH_X(int arrParamIndex)
		{
			RaiseGraphPatch("SetDrawDataSafePATCH_X", new object[] { arrParamIndex });
		}

		public event nmEventHandlerGraphPatch GraphPatch;
		/// <summary>
		/// Subscribers tell patches apart by the name string.
		/// </summary>
		private void RaiseGraphPatch(string name, params object[] parameters)
		{
			if (GraphPatch != null)
				GraphPatch(this, name, parameters);
		}

		/// <summary>
		/// Hides Control.MouseDown so painter mouse events can be raised with arguments adjusted to
		/// this control.
		/// </summary>
		public new event MouseEventHandler MouseDown;
		private void FireMouseDown(MouseEventArgs e)
		{
			// A helper adjusts the event arguments relative to this control before raising.
			if (MouseDown != null)
				MouseDown(this, lornetroWinControlHelper.CorrectMouseEventArgs(this, e));
		}

		public new event MouseEventHandler MouseUp;
		private void FireMouseUp(MouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, lornetroWinControlHelper.CorrectMouseEventArgs(this, e));
		}
		#endregion

		#region < Обработчики >
		private void LockProjInfo()
		{
			// Locks the project for the graph control while a handler runs; every handler pairs
			// this with UnlockProjInfo in finally.
			if (null != m_ProjInfo)
				m_ProjInfo.LockObject.Lock(nmProjInfoLockType.GraphCtr);
		}

		private void UnlockProjInfo()
		{
			if (null != m_ProjInfo)
				m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.GraphCtr);
		}

		/// <summary>
		/// Same locked pattern: forwards the selected point's index to subscribers.
		/// </summary>
		private void nmGraphPainterCtl1_OnGraphXYSelPoint(object sender, int iIndex)
		{
			LockProjInfo();
			try
			{
				RaiseOnGraphXYSelPoint(iIndex);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// A painter property change is saved, passing on the apply-to-all flag, then redrawn.
		/// </summary>
		private void nmGraphPainterCtl1_OnGraphPropChanged(object sender, bool applyToAll)
		{
			LockProjInfo();
			try
			{
				SaveGraphSettings(applyToAll);
				UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// Opening the filter saves settings first.
		/// </summary>
		protected void nmGraphPainterCtl1_OnShowFilter(object sender)
		{
			LockProjInfo();
			try
			{
				ShowFilter();
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// The painter asks for a normal update, which respects auto-redraw.
		/// </summary>
		private void nmGraphPainterCtl1_NeedUpdatePlot(object sender)
		{
			LockProjInfo();
			try
			{
				UpdatePlot();
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// Opens the matrix parameter dialog without the count check.
		/// </summary>
		private void pbSelectParam_Click(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				ShowMatrixParamDlg(false);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// Apply forces the redraw even with auto-redraw off.
		/// </summary>
		private void pbXYPlotApl_Click(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// Turning auto-redraw on applies pending changes; turning it off draws nothing.
		/// </summary>
		private void chbXYAutoRedraw_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				if (chbXYAutoRedraw.Checked)
					UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		/// <summary>
		/// Only the newly checked radio updates the painter; both handlers run when the choice
		/// switches.
		/// </summary>
		private void rbShowFiltered_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				if (rbShowFiltered.Checked)
					nmGraphPainterCtl1.ShowFiltered = true;
				// With auto-redraw off, the next painter update repaints only the background.
				GraphPainterRedrawBackGroundOnly = !chbXYAutoRedraw.Checked;
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void rbShowAll_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				if (rbShowAll.Checked)
					nmGraphPainterCtl1.ShowFiltered = false;
				GraphPainterRedrawBackGroundOnly = !chbXYAutoRedraw.Checked;
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void rbLin_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				// The early return still runs the finally block.
				if (m_IsLoading)
					return;

				RadioButton rbLin = sender as RadioButton;
				// Acts only for the linear button that lost its check, that is when log scale is
				// being switched on.
				if (!rbLin.Checked)
				{
					bool bLogNotAllowed;
					// The painter checks whether that axis's data allows log scale.
					if (sender == rbLinX)
						bLogNotAllowed = !nmGraphPainterCtl1.CheckBeforeAxisLogScaleEnabling_X();
					else
						bLogNotAllowed = !nmGraphPainterCtl1.CheckBeforeAxisLogScaleEnabling_Y();

					// Refused: an error is shown and linear is restored, which runs this handler
					// again with the button checked.
					if (bLogNotAllowed)
					{
						nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.csGraphCtlAxisLogScaleEnablingError, nmMUI.nmMUISupport.csGraphCtlAxisLogScaleEnablingErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
						rbLin.Focus();
						rbLin.Checked = true;
					}
					else
					{
						// Allowed: a warning is shown and log scale stays.
						nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmGraphCtlLogWarnig, nmMUI.nmMUISupport.nmGraphCtlLogWarnigCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
				// Both flags are read from the linear buttons, whichever one changed.
				m_bLogX = !rbLinX.Checked;
				m_bLogY = !rbLinY.Checked;
				// A non-forced update, so with auto-redraw off only the background is repainted.
				UpdatePlot(false);
			}
			finally
			{
				UnlockProjInfo();
				// Tells Do_rbLinX_Check and Do_rbLinY_Check that this handler already ran.
				m_bCheckedProbe = true;
			}
		}

		private void UpdateAfterComboXYChanged()
		{
			// After an axis change: redraw, show marker values for the new axes, and report the
			// change.
			UpdatePlot(false);
			UpdateMarkDrawValues();
			RaiseOnGraphPropChanged(false);
		}

		private void pbHistrApl_Click(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				// Forces the histogram redraw.
				UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void chbHistrAutoRedraw_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				// Same as XY: only turning auto-redraw on redraws.
				if (chbHistrAutoRedraw.Checked)
					UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void rbPercent_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				// Both count and percent buttons call UpdatePlot(false), so switching between them
				// runs it twice.
				UpdatePlot(false);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void rbNumberPnt_CheckedChanged(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				UpdatePlot(false);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void nmGraphPainterCtl1_Load(object sender, EventArgs e)
		{
			LockProjInfo();
			try
			{
				// Gives the surrounding panel the painter's menu, so right-clicks around the graph
				// show it as well.
				panel15.ContextMenuStrip = nmGraphPainterCtl1.ContextMenuStrip;
				nmGraphPainterCtl1.ContextMenuStrip = nmGraphPainterCtl1.ContextMenuStrip;
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void nmGraphPainterCtl1_OnGraphModeChange(object sender, GraphType gtNewMode)
		{
			LockProjInfo();
			try
			{
				// Shows the strip for the new mode, forces a redraw and focuses that strip's main
				// control.
				switch (gtNewMode)
				{
					case GraphType.gtXYChart:
						pnlHistgrmGRUI.Visible = false;
						pnlMtrxGRUI.Visible = false;
						pnlParamGrUI.Visible = true;
						pnlCritGUI.Visible = false;
						UpdatePlot(true);
						if (pbXYPlotApl.Visible)
							pbXYPlotApl.Focus();
						break;
					case GraphType.gtHistogram:
						pnlHistgrmGRUI.Visible = true;
						pnlMtrxGRUI.Visible = false;
						pnlParamGrUI.Visible = false;
						pnlCritGUI.Visible = false;
						UpdatePlot(true);
						if (pbHistrApl.Visible)
							pbHistrApl.Focus();
						break;
					case GraphType.gtMatrix:
						pnlHistgrmGRUI.Visible = false;
						pnlMtrxGRUI.Visible = true;
						pnlParamGrUI.Visible = false;
						pnlCritGUI.Visible = false;
						UpdatePlot(true);
						if (pbSelectParam.Visible)
							pbSelectParam.Focus();
						break;
					case GraphType.gtCriteries:
						pnlHistgrmGRUI.Visible = false;
						pnlMtrxGRUI.Visible = false;
						pnlParamGrUI.Visible = false;
						pnlCritGUI.Visible = true;
						UpdatePlot(true);
						if (tbRowNum.Visible)
							tbRowNum.Focus();
						break;
					// Picture and radar graphs hide every strip.
					case GraphType.gtPicture:
					case GraphType.gtRadar:
						pnlHistgrmGRUI.Visible = pnlMtrxGRUI.Visible = pnlParamGrUI.Visible = pnlCritGUI.Visible = false;
						UpdatePlot(true);
						break;
				}
				// Subscribers are told after the UI has switched.
				RaiseOnGraphModeChange(gtNewMode);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		public bool BackButtonVisible
		{
			// Passed straight to the picture box.
			get { return pbBack.Visible; }
			set { pbBack.Visible = value; }
		}

		private bool nmGraphPainterCtl1_OnMatrixChoiceCurrentGraph(object sender, int paramIndexX, int paramIndexY, bool bIsXYGrph)
		{
			LockProjInfo();
			// Redraws are suspended while subscribers open the cell, and restored in finally.
			SetRedraw(false);
			try
			{
				// The back button appears only when drilling down inside this control.
				if (!MatrixExternalDetalization)
					pbBack.Visible = true;
				return RaiseOnMatrixChoiceCurrentGraph(paramIndexX, paramIndexY, bIsXYGrph);
			}
			catch (Exception)
			{
				// Errors mean the cell was not opened.
				return false;
			}
			finally
			{
				SetRedraw(true);
				UnlockProjInfo();
			}
		}

		public string ParamNameByArrayIndex(int arrParamIndex)
		{
			// Only GraphParam entries are searched; strings never match.
			if (null == m_arrMatrixParamNames)
				return null;

			foreach (object o in m_arrMatrixParamNames)
			{
				if (o != null && o is GraphParam)
				{
					GraphParam param = (GraphParam)o;
					if (arrParamIndex == param.ArrIndex)
						return param.Name;
				}
			}
			return null;
		}

		public string ParamNameByIndex(int index)
		{
			// Index into the X combo; out of range gives null.
			if (index < 0 || index >= cbXParams.Items.Count)
				return null;
			return cbXParams.Items[index].ToString();
		}

		private void nmGraphPainterCtl1_OnMatrixRepaintNeed(object sender, int paramIndexX, int paramIndexY, bool bIsXYGrph)
		{
			LockProjInfo();
			try
			{
				// For non-XY cells the axis fields are cleared.
				if (!bIsXYGrph)
				{
					tbAxisX.Text = "";
					tbAxisY.Text = "";
					tbAxisXVal.Text = "";
					tbAxisYVal.Text = "";
					return;
				}
				// Kept for number formats in the cursor-value handler.
				_curMatrixGraphIndexX = paramIndexX;
				_curMatrixGraphIndexY = paramIndexY;
				tbAxisX.Text = ParamNameByIndex(paramIndexX);
				tbAxisY.Text = ParamNameByIndex(paramIndexY);
				RaiseOnMatrixRepaintNeed(paramIndexX, paramIndexY, bIsXYGrph);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void nmGraphPainterCtl1_OnMatrixShowCurrentXY(object sender, double iXVal, double iYVal, bool bIsXYGrph)
		{
			LockProjInfo();
			try
			{
				if (bIsXYGrph)
				{
					// Each axis uses its parameter's format when one exists: 3 formats and index 5
					// give an empty format.
					string[] formats = nmGraphPainterCtl1.FormatsArr;
					string format = formats != null && formats.Length > _curMatrixGraphIndexX && _curMatrixGraphIndexX >= 0 && formats[_curMatrixGraphIndexX] != null ? formats[_curMatrixGraphIndexX] : "";
					// Formatted with the text for an abnormal point.
					tbAxisXVal.Text = nmMathHelper.Format(iXVal, format, nmMUI.nmMUISupport.nmSharedConstcsAbnormalPoint);
					format = formats != null && formats.Length > _curMatrixGraphIndexY && _curMatrixGraphIndexY >= 0 && formats[_curMatrixGraphIndexY] != null ? formats[_curMatrixGraphIndexY] : "";
					tbAxisYVal.Text = nmMathHelper.Format(iYVal, format, nmMUI.nmMUISupport.nmSharedConstcsAbnormalPoint);
				}
				else
				{
					// Non-XY cells show no values.
					tbAxisXVal.Text = "";
					tbAxisYVal.Text = "";
				}
				RaiseOnMatrixShowCurrentXY(iXVal, iYVal, bIsXYGrph);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		private void pbPrev_Click(object sender, EventArgs e)
		{
			// The subscriber's result is ignored.
			RaiseOnPrevPressEvent();
		}

		private void pbNext_Click(object sender, EventArgs e)
		{
			RaiseOnNextPressEvent();
		}

		public void SetRowNumber(string sRowNumberText)
		{
			// Filled from outside; the box is read-only.
			tbRowNum.Text = sRowNumberText;
		}

		public void SetSortingColName(string sName)
		{
			lblSortColName.Text = sName;
		}

		public void SetSortDirection(string sDirection)
		{
			lblSortDir.Text = sDirection;
		}

		public void SetEnabledPrev(bool bEnabled)
		{
			// Outside code enables or disables navigation.
			pbPrev.Enabled = bEnabled;
		}

		public void SetEnabledNext(bool bEnabled)
		{
			pbNext.Enabled = bEnabled;
		}

		private void nmGraphPainterCtl1_BackColorChanged(object sender, EventArgs e)
		{
			// The back button's background matches the graph.
			pbBack.BackColor = nmGraphPainterCtl1.BackColor;
		}

		private void pbBack_Click_1(object sender, EventArgs e)
		{
			// Leaves the opened cell and shows the whole matrix again.
			pbBack.Visible = false;
			nmGraphPainterCtl1.SetToMatrixMode();
		}

		private void pbCancelMatrixDraw_Click(object sender, EventArgs e)
		{
			// Asks the painter to stop the current matrix drawing.
			nmGraphPainterCtl1.CancelMatrixDraw();
		}

		private void nmGraphPainterCtl1_OnAfterDrawMatrix(object sender)
		{
			// May arrive from the worker thread, so the dialog is closed through Invoke when
			// needed.
			if (null == _dlgMatrixOperationsWait)
				return;

			if (!_dlgMatrixOperationsWait.IsDisposed && _dlgMatrixOperationsWait.IsHandleCreated)
			{
				if (_dlgMatrixOperationsWait.InvokeRequired)
					_dlgMatrixOperationsWait.Invoke(new MethodInvoker(SafeCloseDlg));
				else
					SafeCloseDlg();
			}
			// Clearing the field ends the wait loops and lets a new operation start.
			_matrixOperationsThread = null;
		}

		private void nmGraphPainterCtl1_OnDrawMatrixProgress(object sender, int iCurrent, int iMax, string sStadyDesc)
		{
			if (null == _dlgMatrixOperationsWait)
				return;

			// Progress goes to the dialog only once its handle exists.
			if (_dlgMatrixOperationsWait.IsHandleCreated && !_dlgMatrixOperationsWait.IsDisposed)
				_dlgMatrixOperationsWait.nmGraphPainterCtl1_OnDrawMatrixProgress(iCurrent, iMax, sStadyDesc);
		}

		private void RepaintMatrixGraph()
		{
			// Without chosen parameters nothing is redrawn.
			if (null == m_arriMatrixParamIndexes ||
				0 == m_arriMatrixParamIndexes.Length ||
				null == m_arrMatrixParamNames ||
				0 == m_arrMatrixParamNames.Length)
				return;

			// Redraw only, with the wait dialog if it takes long.
			dlgMatrixOperationsWaitShow(MatrixOperationModes.RedrawOnly);
			this.Refresh();
		}

		private void pbRepaintMatrixGraph_Click(object sender, EventArgs e)
		{
			// Same redraw as Do_pbRepaintMatrixGraph_Click.
			RepaintMatrixGraph();
		}

		private void nmGraphCtl_VisibleChanged(object sender, EventArgs e)
		{
			// Skipped while the project is closing.
			if (nmProjInfoCls.ProjClosing)
				return;

			try
			{
				// Shows the strip panel again if it is meant to be visible; errors are ignored.
				if (this.Visible)
					PanelShowOnShowControl();
			}
			catch (Exception)
			{
			}
		}

		private void chBoxDrawLabel_CheckedChanged(object sender, EventArgs e)
		{
			// Skipped while loading, since LoadGraphSettings sets the box from the same property.
			if (m_IsLoading)
				return;

			// Written into the painter's XY properties and saved on the next SaveGraphSettings.
			nmGraphPainterCtl1.GetXYPlotProp()._bDrawLabel = chBoxDrawLabel.Checked;
			this.Refresh();
		}
		#endregion

		#region < Метки >
		public void SetUserMarkPoint(nmProtocolPoint p)
		{
			// Builds one marker per parameter, synthetics included, taking values from the point
			// by position.
			object[] arrParamNames = nmProjGridHelper.GetParamNames(m_ProjInfo, true, true, true);
			List<MarkParam> markParams = new List<MarkParam>();
			for (int i = 0; i < arrParamNames.Length; i++)
			{
				MarkParam markParam = new MarkParam();
				markParam.Name = (string)arrParamNames[i];
				markParam.dValue = p.GetValByIndex(i);
				markParams.Add(markParam);
			}
			nmGraphPainterCtl1.GetXYPlotProp()._MarkParams = markParams;
			// Sends the markers to other graphs, updates labels and settings subscribers.
			RaiseOnSetMarkParamsToAllGraph(markParams);
			UpdateMarkDrawValues();
			RaiseOnGraphPropChanged(false);
			RaiseOnGraphSettings();
		}

		private void pbMarkerValues_Click(object sender, EventArgs e)
		{
			// Edits the XY markers; OK turns label drawing on and stores the result.
			frmMarValsDlg dlg = new frmMarValsDlg();
			dlg.ProjInfo = ProjInfo;
			dlg.MarkParams = nmGraphPainterCtl1.GetXYPlotProp()._MarkParams;
			if (DialogResult.OK != dlg.ShowDialog(this))
				return;

			chBoxDrawLabel.Checked = true;
			nmGraphPainterCtl1.GetXYPlotProp()._MarkParams = dlg.MarkParams;
			// The dialog decides whether every task graph gets the markers.
			if (dlg.ToAllTaskGraph)
				RaiseOnSetMarkParamsToAllGraph(dlg.MarkParams);
			UpdateMarkDrawValues();
			RaiseOnGraphPropChanged(false);
			RaiseOnGraphSettings();
		}

		private bool SelectPictureFile(bool readOnly)
		{
			bool result = false;
			// The dialog lists saved model files and preselects the one the picture uses.
			using (dlgModelSafeFileList dlg = new dlgModelSafeFileList(m_ProjInfo, readOnly))
			{
				dlg.FilterIndex = 0;
				string pictureFile = nmGraphPainterCtl1.GetPicturePlotProp().PictureFile;
				if (!string.IsNullOrEmpty(pictureFile))
				{
					string source = null;
					uint modelID = 0;
					foreach (nmModelInfo model in ProjInfo.Models)
					{
						// Exact comparison of destination paths; the inner break stops only that
						// model, so a later model with a match overrides.
						foreach (nmModelSafeFileInfo safeFile in model.SafeFiles)
						{
							if (string.Compare(pictureFile, safeFile.Destination) == 0)
							{
								source = safeFile.Source;
								modelID = model.ID;
								break;
							}
						}
					}
					if (!string.IsNullOrEmpty(source))
						dlg.SelectNode(modelID, source);
				}

				// Shown modally over this control.
				result = DialogResult.OK == ((nmWinControls.nmForm)dlg).ShowDialog(this);
				if (result)
				{
					// Clearing the selection sets no file and ID 0.
					nmGraphPainterCtl1.GetPicturePlotProp().PictureFile = null != dlg.SelectedFile ? dlg.SelectedFile.Destination : null;
					nmGraphPainterCtl1.GetPicturePlotProp().ID = null != dlg.SelectedFile ? dlg.SelectedFile.ID : 0u;
				}
			}
			// Caption, change event and picture refresh run even when the dialog was cancelled.
			UpdateDataSetTypeCaption();
			RaiseOnGraphPropChanged(false);
			nmGraphPainterCtl1.RefreshPictureDocType();
			this.Refresh();
			return result;
		}

		private bool pbPictureFile_Click()
		{
			// Opens the picture file dialog in editable mode.
			return SelectPictureFile(false);
		}

		public void PictureChange(string PictureFile, uint ID)
		{
			// Same updates as the dialog path, without the dialog.
			nmGraphPainterCtl1.GetPicturePlotProp().PictureFile = PictureFile;
			nmGraphPainterCtl1.GetPicturePlotProp().ID = ID;
			UpdateDataSetTypeCaption();
			RaiseOnGraphPropChanged(false);
			nmGraphPainterCtl1.RefreshPictureDocType();
			this.Refresh();
		}

		public void UpdateMarkDrawValues()
		{
			// Needs both axis selections; otherwise nothing changes.
			if (null == cbYParams.SelectedItem || null == cbXParams.SelectedItem)
				return;

			string sCbYVal = cbYParams.SelectedItem.ToString();
			string sCbXVal = cbXParams.SelectedItem.ToString();
			List<MarkParam> markParams = nmGraphPainterCtl1.GetXYPlotProp()._MarkParams;

			// Labels start cleared and NaN, so an axis with no marker gets none.
			tbLabelXValue.Text = "";
			tbLabelYValue.Text = "";
			nmGraphPainterCtl1.GetXYPlotProp()._dLabelX = double.NaN;
			nmGraphPainterCtl1.GetXYPlotProp()._dLabelY = double.NaN;

			for (int i = 0; i < markParams.Count; i++)
			{
				object value = markParams[i].dValue;
				double dValue = null == value ? double.NaN : Convert.ToDouble(value);
				if (sCbXVal == markParams[i].Name)
				{
					nmGraphPainterCtl1.GetXYPlotProp()._dLabelX = dValue;
					tbLabelXValue.Text = double.IsNaN(dValue) ? "" : dValue.ToString();
				}
				if (sCbYVal == markParams[i].Name)
				{
					nmGraphPainterCtl1.GetXYPlotProp()._dLabelY = dValue;
					tbLabelYValue.Text = double.IsNaN(dValue) ? "" : dValue.ToString();
				}
			}

			// Repaints only when labels are drawn.
			if (nmGraphPainterCtl1.GetXYPlotProp()._bDrawLabel)
				this.Refresh();
		}

		public void Do_pbMarkerValues_Click()
		{
			// Runs the marker dialog as if the button were pressed.
			pbMarkerValues_Click(null, null);
		}

		public bool Do_pbPictureFile_Click(bool readOnly = false)
		{
			// Read-only mode lets the dialog show files without changing them.
			return SelectPictureFile(readOnly);
		}
		#endregion

		#region < Лепестковая диаграмма >
		private void SetCurrentMarkerParams()
		{
			// Each requirement comes from the marker at the same position; LoadGraphSettings
			// builds both lists from one name list, which keeps them aligned.
			for (int i = 0; i < _RadarParams.Count; i++)
			{
				RadarParam param = _RadarParams[i];
				param.dRequirement = nmGraphPainterCtl1.GetXYPlotProp()._MarkParams[i].dValue;
				_RadarParams[i] = param;
			}
		}

		private void SetCurrentValueParams()
		{
			// Task mode: requirements come from the selected calculation point, each by its column
			// index, only when the index is in bounds.
			if (m_bUseTask && m_iSelIndex != -1 && m_nmtiItem.CalcProtocol.CheckBounds(m_iSelIndex, false))
			{
				nmCalcProtocolPoint point = m_nmtiItem.CalcProtocol[m_iSelIndex];
				for (int i = 0; i < _RadarParams.Count; i++)
				{
					RadarParam param = _RadarParams[i];
					param.dRequirement = point.Protocol.GetValByIndex(param.index);
					_RadarParams[i] = param;
				}
			}

			// Task mode ends here.
			if (m_bUseTask)
				return;

			nmProtocolPointCln protocol = m_ProjInfo.ParamStudioProtocol;
			// Parametric mode uses the selected protocol point when it exists.
			if (!m_bUseTask && m_iSelIndex != -1 && null != protocol[m_iSelIndex])
			{
				nmProtocolPoint point = protocol[m_iSelIndex];
				for (int i = 0; i < _RadarParams.Count; i++)
				{
					RadarParam param = _RadarParams[i];
					param.dRequirement = point.GetValByIndex(param.index);
					_RadarParams[i] = param;
				}
			}
		}

		private void SetRadarPLMParams()
		{
			// Only valid in PLM mode; otherwise an assertion is logged and nothing changes.
			if (!SharedData.IsPlm)
			{
				nmShared.SharedLog.AddToLogAssert("Не в режиме PLM. Не должен вызываться SetRadarPLMParams.");
				return;
			}

			nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.csSetRadarPLMParamsHint);

			// Radar parameter i is linked through map[i] to the PLM link with the same parameter
			// ID.
			List<nmFileParamInfo> map = ProjInfo.GetParamsToProtocolMap();
			PlmParamLinkList links = PlmTableDlg.ActiveDialog.PlmParamLinks;
			for (int i = 0; i < _RadarParams.Count; i++)
			{
				RadarParam param = _RadarParams[i];
				PlmParamLink link = links.Find(p => null != p.IosoParam && p.IosoParam.ID == map[i].ID);
				if (null != link)
				{
					PlmParameter plmParam = link.PlmParam;
					// The minimum is used when it exists, otherwise the maximum; without a link
					// the requirement stays.
					param.dRequirement = plmParam.MinValExists ? plmParam.MinVal : plmParam.MaxVal;
				}
				_RadarParams[i] = param;
			}
		}

		private void SetRadarUserParams()
		{
			// With no user values yet, defaults are filled and copied as the user list.
			if (null == _UserRadarParams || 0 == _UserRadarParams.Count)
			{
				nmGraphSettings.SetRadarDefaultParams(m_ProjInfo, _RadarParams, m_bUseTask ? m_nmtiItem : null);
				_UserRadarParams = new List<RadarParam>(_RadarParams);
			}
			// Requirements are copied by position.
			for (int i = 0; i < _RadarParams.Count; i++)
			{
				RadarParam param = _RadarParams[i];
				param.dRequirement = _UserRadarParams[i].dRequirement;
				_RadarParams[i] = param;
			}
		}

		public void Do_RadarSourceChange(RadarRequirementSource rsrc_new_value)
		{
			// Choosing the same source again does nothing, except SelectedPoint, which re-reads
			// the current selection each time.
			if (_RequirementSource == rsrc_new_value && rsrc_new_value != RadarRequirementSource.SelectedPoint)
				return;

			_RequirementSource = rsrc_new_value;
			// Profiles use defaults; the others use markers, the selected point, PLM or user
			// values.
			if (_RequirementSource == RadarRequirementSource.ResultsProfiles)
				nmGraphSettings.SetRadarDefaultParams(m_ProjInfo, _RadarParams, m_bUseTask ? m_nmtiItem : null);
			else if (_RequirementSource == RadarRequirementSource.Marker)
				SetCurrentMarkerParams();
			else if (_RequirementSource == RadarRequirementSource.SelectedPoint)
				SetCurrentValueParams();
			else if (_RequirementSource == RadarRequirementSource.Plm)
				SetRadarPLMParams();
			else if (_RequirementSource == RadarRequirementSource.User)
				SetRadarUserParams();

			// Redraws under the project lock.
			LockProjInfo();
			try
			{
				UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		public void Do_pbRadarSettings_Click()
		{
			// Opens the radar settings dialog with current values and, when a point is selected,
			// its values.
			using (frmRadarSettingsDlg dlg = new frmRadarSettingsDlg())
			{
				dlg.ProjInfo = m_ProjInfo;
				dlg.ForTask = m_bUseTask;
				// Parametric mode uses the project's first task.
				dlg.TaskInfo = m_bUseTask ? m_nmtiItem : m_ProjInfo.Tasks[0];
				dlg.RadarParams = _RadarParams;

				// The selected point's values are offered only when the index is in bounds.
				if (m_bUseTask && m_iSelIndex != -1 && m_nmtiItem.CalcProtocol.CheckBounds(m_iSelIndex, false))
				{
					nmCalcProtocolPoint point = m_nmtiItem.CalcProtocol[m_iSelIndex];
					List<object> selectedParams = new List<object>();
					for (int i = 0; i < _RadarParams.Count; i++)
						selectedParams.Add(point.Protocol.GetValByIndex(_RadarParams[i].index));
					dlg.SelectedParams = selectedParams;
				}
				if (!m_bUseTask)
				{
					nmProtocolPointCln protocol = m_ProjInfo.ParamStudioProtocol;
					if (m_iSelIndex != -1 && null != protocol[m_iSelIndex])
					{
						nmProtocolPoint point = protocol[m_iSelIndex];
						List<object> selectedParams = new List<object>();
						for (int i = 0; i < _RadarParams.Count; i++)
							selectedParams.Add(point.GetValByIndex(_RadarParams[i].index));
						dlg.SelectedParams = selectedParams;
					}
				}

				// Cancel changes nothing.
				if (DialogResult.OK != dlg.ShowDialog(this))
					return;

				_RadarParams = dlg.RadarParams;
				// User-entered values become the user list and switch the source to User.
				if (dlg.IsUserValues)
				{
					_UserRadarParams = new List<RadarParam>(_RadarParams);
					_RequirementSource = RadarRequirementSource.User;
				}
				RaiseOnGraphPropChanged(false);
				RaiseOnGraphSettings();
				// Redraws the radar directly, bypassing UpdatePlot's guards except NotUpdatePlot.
				UpdateRadarChart();
			}
		}

		private void UpdatePlotLocked()
		{
			// Forced redraw under the project lock.
			LockProjInfo();
			try
			{
				UpdatePlot(true);
			}
			finally
			{
				UnlockProjInfo();
			}
		}

		public void Do_rbadarValues_Check(bool use_radar_abs_value)
		{
			// A value equal to the current one does nothing.
			if (_use_radar_abs_value == use_radar_abs_value)
				return;
			_use_radar_abs_value = use_radar_abs_value;
			UpdatePlotLocked();
		}

		public void Do_rbadarCircle_Check(bool use_radar_circle_mode)
		{
			if (_use_radar_circle_mode == use_radar_circle_mode)
				return;
			_use_radar_circle_mode = use_radar_circle_mode;
			UpdatePlotLocked();
		}

		public void Do_rbadarDataDraw_Check(bool use_radar_area_draw)
		{
			if (_use_radar_area_draw == use_radar_area_draw)
				return;
			_use_radar_area_draw = use_radar_area_draw;
			UpdatePlotLocked();
		}

		public void Do_radarInverc_Check(bool use_radar_inversion)
		{
			if (_use_radar_inversion == use_radar_inversion)
				return;
			_use_radar_inversion = use_radar_inversion;
			UpdatePlotLocked();
		}

		public void Do_radarScaleChange(bool use_manual_scale, double manual_min, double manual_max)
		{
			// Ignored only when staying in automatic scale; manual scale redraws even with
			// unchanged bounds.
			if (_use_manual_scale == use_manual_scale && !_use_manual_scale)
				return;

			// Switching to automatic keeps the old bounds stored.
			if (_use_manual_scale != use_manual_scale)
				_use_manual_scale = use_manual_scale;

			// Manual scale takes the new bounds, so 0..10 changed to 0..20 redraws with 20 as the
			// top.
			if (_use_manual_scale)
			{
				if (_manual_min != manual_min || _manual_max != manual_max)
				{
					_manual_min = manual_min;
					_manual_max = manual_max;
				}
			}
			UpdatePlotLocked();
		}

		public void Do_radarShowLabels_Check(bool show_radar_values)
		{
			// A value equal to the current one does nothing.
			if (_show_radar_values == show_radar_values)
				return;
			_show_radar_values = show_radar_values;
			UpdatePlotLocked();
		}

		public void Do_radarShowPareto_Check(bool show_pareto)
		{
			if (_show_pareto == show_pareto)
				return;
			// Same no-op rule for the Pareto display.
			_show_pareto = show_pareto;
			UpdatePlotLocked();
		}
		#endregion

		#region < Внешнее управление панелью >
		public string Do_pbSelectParam_Click()
		{
			// Opens the matrix dialog and returns the resulting caption.
			pbSelectParam_Click(null, null);
			return tbParameters.Text;
		}

		public void Do_pbXYPlotApl_Click()
		{
			pbXYPlotApl_Click(null, null);
		}

		public void Do_chBoxDrawLabel_Check(bool isChecked)
		{
			// Assigning Checked raises the wired handler, and the direct call below runs it again.
			if (chBoxDrawLabel.Checked == isChecked)
				return;
			chBoxDrawLabel.Checked = isChecked;
			chBoxDrawLabel_CheckedChanged(null, null);
		}

		public void Do_chbXYAutoRedraw_Check(bool isChecked)
		{
			if (chbXYAutoRedraw.Checked == isChecked)
				return;
			chbXYAutoRedraw.Checked = isChecked;
			chbXYAutoRedraw_CheckedChanged(null, null);
		}

		public void Do_rbShowFiltered_Check(bool isChecked)
		{
			if (rbShowFiltered.Checked == isChecked)
				return;
			rbShowFiltered.Checked = isChecked;
			rbShowFiltered_CheckedChanged(null, null);
		}

		public void Do_rbShowAll_Check(bool isChecked)
		{
			if (rbShowAll.Checked == isChecked)
				return;
			rbShowAll.Checked = isChecked;
			rbShowAll_CheckedChanged(null, null);
		}

		public void Do_rbLinX_Check(bool isChecked)
		{
			if (rbLinX.Checked == isChecked)
				return;
			// The direct call runs only if setting Checked did not already run the handler.
			rbLinX.Checked = isChecked;
			if (!m_bCheckedProbe)
				rbLin_CheckedChanged(rbLinX, null);
			m_bCheckedProbe = false;
		}

		public void Do_rbLinY_Check(bool isChecked)
		{
			if (rbLinY.Checked == isChecked)
				return;
			rbLinY.Checked = isChecked;
			if (!m_bCheckedProbe)
				rbLin_CheckedChanged(rbLinY, null);
			m_bCheckedProbe = false;
		}

		public void Do_cbXParams_Select(int index)
		{
			// Setting SelectedIndex fires the wired handler, and the direct call below runs it
			// again.
			if (cbXParams.SelectedIndex == index)
				return;
			cbXParams.SelectedIndex = index;
			cbXParams_SelectedIndexChanged(null, null);
		}

		public void Do_cbYParams_Select(int index)
		{
			if (cbYParams.SelectedIndex == index)
				return;
			cbYParams.SelectedIndex = index;
			cbYParams_SelectedIndexChanged(null, null);
		}

		public void Do_pbHistrApl_Click()
		{
			pbHistrApl_Click(null, null);
		}

		public void Do_chbHistrAutoRedraw_Check(bool isChecked)
		{
			if (chbHistrAutoRedraw.Checked == isChecked)
				return;
			chbHistrAutoRedraw.Checked = isChecked;
			chbHistrAutoRedraw_CheckedChanged(null, null);
		}

		public void Do_rbPercent_Check(bool isChecked)
		{
			if (rbPercent.Checked == isChecked)
				return;
			rbPercent.Checked = isChecked;
			rbPercent_CheckedChanged(null, null);
		}

		public void Do_rbNumberPnt_Check(bool isChecked)
		{
			if (rbNumberPnt.Checked == isChecked)
				return;
			rbNumberPnt.Checked = isChecked;
			rbNumberPnt_CheckedChanged(null, null);
		}

		public void Do_cbHistXPar_Select(int index)
		{
			if (cbHistXPar.SelectedIndex == index)
				return;
			cbHistXPar.SelectedIndex = index;
			cbHistXPar_SelectedIndexChanged(null, null);
		}

		public void Do_pbPrev_Click()
		{
			pbPrev_Click(null, null);
		}

		public void Do_pbNext_Click()
		{
			pbNext_Click(null, null);
		}

		public void Do_pbRepaintMatrixGraph_Click()
		{
			RepaintMatrixGraph();
		}
		#endregion

		public bool MatrixExternalDetalization
		{
			// Read by the matrix cell handler to decide on the back button.
			get { return _matrixExternalDetalization; }
			set { _matrixExternalDetalization = value; }
		}

		private void nmGraphPainterCtl1_MouseDown(object sender, MouseEventArgs e)
		{
			// Forwards painter mouse events as this control's own.
			FireMouseDown(e);
		}

		private void nmGraphPainterCtl1_MouseUp(object sender, MouseEventArgs e)
		{
			FireMouseUp(e);
		}

		public void RefreshOff()
		{
			// Passed to the painter.
			nmGraphPainterCtl1.RefreshOff();
		}

		public void RefreshOn(bool refreshNow)
		{
			nmGraphPainterCtl1.RefreshOn(refreshNow);
		}

		public void ZoomReset()
		{
			nmGraphPainterCtl1.ZoomReset();
		}

		public void ZoomIn()
		{
			nmGraphPainterCtl1.ZoomIn();
		}

		public void ZoomOut()
		{
			nmGraphPainterCtl1.ZoomOut();
		}

		public bool ZoomInIsEnabled
		{
			get { return nmGraphPainterCtl1.ZoomInIsEnabled; }
		}

		public bool ZoomOutIsEnabled
		{
			get { return nmGraphPainterCtl1.ZoomOutIsEnabled; }
		}

		internal MatrixPlot MatrixPlotStore()
		{
			// Builds a MatrixPlot from the painter's current matrix state so MatrixPlotRestore can
			// put it back.
			return new MatrixPlot() 
			 {  _arrGraphs = nmGraphPainterCtl1.m_MatrixPlot._arrGraphs,
				 _arrIndexGraphs = nmGraphPainterCtl1.m_MatrixPlot._arrIndexGraphs,
				 _iSelectedI = nmGraphPainterCtl1.m_MatrixPlot._iSelectedI,
				 _iSelectedJ = nmGraphPainterCtl1.m_MatrixPlot._iSelectedJ,
				 m_HistPlotSettingsTMP = nmGraphPainterCtl1.m_MatrixPlot.m_HistPlotSettingsTMP};
		}

		internal void MatrixPlotRestore( MatrixPlot matrixPlot )
		{
				// Writes a stored state back into the painter's matrix plot.
				nmGraphPainterCtl1.m_MatrixPlot._arrGraphs = matrixPlot._arrGraphs;
				nmGraphPainterCtl1.m_MatrixPlot._arrIndexGraphs = matrixPlot._arrIndexGraphs;
				nmGraphPainterCtl1.m_MatrixPlot._iSelectedI = matrixPlot._iSelectedI;
				nmGraphPainterCtl1.m_MatrixPlot._iSelectedJ = matrixPlot._iSelectedJ;
				nmGraphPainterCtl1.m_MatrixPlot.m_HistPlotSettingsTMP = matrixPlot.m_HistPlotSettingsTMP;
		}

		public void ExportGraph()
		{
			// Export is done by the painter.
			nmGraphPainterCtl1.ExportGraph();
		}

		public void ViewGraphProp()
		{
			nmGraphPainterCtl1.ViewGraphProp();
		}

		public void SetToXYMode()
		{
			// Switching mode in the painter raises OnGraphModeChange, which switches the strips.
			nmGraphPainterCtl1.SetToXYMode();
		}

		public void SetToHistMode()
		{
			nmGraphPainterCtl1.SetToHistMode();
		}

		public void SetToCritMode()
		{
			nmGraphPainterCtl1.SetToCritMode();
		}

		public void SetToMatrixMode()
		{
			nmGraphPainterCtl1.SetToMatrixMode();
		}

		public void SetToPictureMode()
		{
			nmGraphPainterCtl1.SetToPictureMode();
		}

		public void SetToRadarMode()
		{
			nmGraphPainterCtl1.SetToRadarMode();
		}

		public bool InvalidPointsAvalableForSelection
		{
			get { return nmGraphPainterCtl1.InvalidPointsAvalableForSelection; }
			set { nmGraphPainterCtl1.InvalidPointsAvalableForSelection = value; }
		}

		/// <summary>
		/// Operations StartMatrixOperationsThread can run.
		/// </summary>
		private enum MatrixOperationModes
		{
			/// <summary>
			/// Sets matrix parameters from the parametric protocol.
			/// </summary>
			UpdateParamsParametric = 0,
			/// <summary>
			/// Sets matrix parameters from the task's protocol.
			/// </summary>
			UpdateParamsTask = 1,
			/// <summary>
			/// Redraws with the parameters already set.
			/// </summary>
			RedrawOnly = 2,
		}

		/// <summary>
		///Собственные списки параметров панели.
		///</summary>
		public struct PanelInfo
		{
			/// <summary>
			/// Item arrays copied by GetPanelInfo from the three combos.
			/// </summary>
			public object[] cbXParamsItems;
			public object[] cbYParamsItems;
			public object[] cbHistXParItems;
		}
    }//nmGraphCtl
}
