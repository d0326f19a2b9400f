/*
 * Declares the child controls and state of the task settings user control, plus the column layout
 * of its input, output, synthetic and significance grids, and the start-up code that fills
 * captions and help links. Construction runs in a fixed order. InitializeComponent builds the
 * controls, two init methods copy localized strings and help keywords from the nmMUI tables onto
 * them, and a redraw driver is bound to the finished control last. The output and synthetic grids
 * each own one list of arrow picture boxes, which ParamArrowsClear removes, disposes and replaces.
 * Every boolean field starts false, and the project info, registration info and protocol
 * collection start null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using norteNo;
using nmGrid;
using nmGridEditors;
using nmGridProtocol;
using nmMathParser;
using nmMUI;
using nmProjInfo;
using nmShared;
using nmWinControls;

namespace nmTaskSetting
{

    //GUID
    [Guid("C788B975-FC60-4E7F-9D10-80643964B057")]
    public partial class nmTaskSettingCtl : UserControl, IDetailControl
    {
        /// <summary>
        /// Child controls created by InitializeComponent; each stays null until that call, so the
        /// constructor may not touch any of them before it runs.
        /// </summary>
        private System.Windows.Forms.Splitter splMain;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tbpInput;
        private System.Windows.Forms.TabPage tbpResponse;
        private System.Windows.Forms.TabPage tbpSynthetic;
        private System.Windows.Forms.TabPage tbpAlgorithm;
        private System.Windows.Forms.TabPage tbpInitialPoints;
        private System.Windows.Forms.ContextMenuStrip mnuTreeView;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeAdd;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeRemove;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeClear;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeProps;
        /// <summary>
        /// Tree view whose help keyword is set twice in
        /// InitHelpTextValuesnmTaskSettingnmTaskSettingCtl; the later, literal keyword is the one
        /// it keeps.
        /// </summary>
        private nmWinControls.nmTreeView trvMain;
        private System.Windows.Forms.ToolStripSeparator mniTvSeparator1;
        private System.Windows.Forms.GroupBox gbxAlgSign;
        /// <summary>
        /// Declared as a Button despite its prefix; it receives a localized caption and a help
        /// keyword in the same way as the other buttons.
        /// </summary>
        private System.Windows.Forms.Button nudAlgDefaultSign;
        private System.Windows.Forms.Label lblAlgSignVal;
        private System.Windows.Forms.Panel pnlInitialPoints;
        private System.Windows.Forms.Splitter splInitialPointsH;
        private System.Windows.Forms.Panel pnlProtocol;
        /// <summary>
        /// Two protocol grids of the same type, each with its own help keyword, separate from the
        /// plain nmGridCtl grids declared further down.
        /// </summary>
        private nmGridProtocol.nmGridProtocolCtl grdsProtocol;
        private nmGridProtocol.nmGridProtocolCtl grdsInitialPoints;
        private System.Windows.Forms.NumericUpDown nudAlgSignValPercent;
        private nmMathParser.nmMathParserUI nmmpInput;
        private nmMathParser.nmMathParserUI nmmpSynthetic;
        private nmMathParser.nmMathParserUI nmmpOutput;
        private System.Windows.Forms.TabPage tbpInfo;
        /// <summary>
        /// Grids addressed through the ciColIn, ciColOut and ciColSyn index constants below;
        /// grdOutput and grdSynthetic also host the arrow picture boxes tracked in _arrowsOut and
        /// _arrowsSyn.
        /// </summary>
        private nmGrid.nmGridCtl grdInput;
        private nmGrid.nmGridCtl grdOutput;
        private nmGrid.nmGridCtl grdSynthetic;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeModify;
        /// <summary>
        /// Significance grid laid out by the private ciColAlgSign constants: three columns for
        /// number, name and significance percentage.
        /// </summary>
        private nmGrid.nmGridCtl grdAlgSignificance;
        /// <summary>
        /// Help provider configured once in the constructor; its HelpNamespace is the current
        /// language's help path, so every keyword set on it is looked up in that file.
        /// </summary>
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// Tool tip attached to three controls in InitTextValuesnmTaskSettingnmTaskSettingCtl: the
        /// add-row button and two picture boxes.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel pnlInitPointProtocol;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.CheckBox cbxInitPointProtocolFullFiltered;
        private System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Button pbAddRow;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeRename;
        private System.Windows.Forms.ToolStripMenuItem mniTvNodeCopy;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.SplitContainer sptCntAlgSettings;
        private System.Windows.Forms.Panel pnlAlgTop;
        private System.Windows.Forms.Panel pnlAlgSettingsMain;
        private System.Windows.Forms.GroupBox gbParameters;
        private System.Windows.Forms.Panel pnlAlgTaskSettings;
        /// <summary>
        /// The two accuracy fields are TextBoxes, yet their captions and help keywords are read
        /// from resource members named for NumericUpDown controls; keep those member names in step
        /// when editing the resource tables.
        /// </summary>
        private System.Windows.Forms.TextBox tbAlgAccurConstr;
        private System.Windows.Forms.TextBox tbAlgAccurSln;
        private System.Windows.Forms.CheckBox chbxTaskAlgMaxIter;
        /// <summary>
        /// These check boxes take their captions from label resource members (lblAlgMaxIter and
        /// label1), not from check box members.
        /// </summary>
        private System.Windows.Forms.CheckBox chbxTaskAlgMaxTime;
        private System.Windows.Forms.NumericUpDown nudAlgMaxTimeDay;
        private System.Windows.Forms.Label lblAlgMaxTimeDay;
        private System.Windows.Forms.NumericUpDown nudAlgMaxTimeHr;
        private System.Windows.Forms.Label lblAlgMaxTimeHr;
        private System.Windows.Forms.NumericUpDown nudAlgMaxTimeMinute;
        private System.Windows.Forms.Label lblAlgMaxTimeMinute;
        private System.Windows.Forms.NumericUpDown nudAlgMaxIter;
        private System.Windows.Forms.Label lblAlgAccurConstr;
        private System.Windows.Forms.Label lblAlgAccurSln;
        private System.Windows.Forms.NumericUpDown nudAlgDesiredParetoNum;
        private System.Windows.Forms.Label lblAlgDesiredParetoNum;
        private System.Windows.Forms.Panel pnlBtnDefault;
        private System.Windows.Forms.Button pbAlgDefaultTop;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel pnlAlgOptSettings;
        private System.Windows.Forms.Label lblAlgLabel;
        private System.Windows.Forms.RadioButton rbOtherAlg;
        private System.Windows.Forms.ComboBox cmbOptAlgoritm;
        private System.Windows.Forms.RadioButton rbLORNETROAlg;
        private System.Windows.Forms.Button pbAlgSettings;
        private System.Windows.Forms.PictureBox picbxCheckInputSyn;
        private System.Windows.Forms.CheckBox cbCheckInputSyn;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.GroupBox gbTaskAlgAdditionalParams;
        private System.Windows.Forms.TabPage tbpParameters;
        /// <summary>
        /// Field that has the same name as its type.
        /// </summary>
        private nmParameters nmParameters;
        private System.Windows.Forms.Button pbAdd2InitialFromProtocol;
        private System.Windows.Forms.Label lblProtocolPointCount;
        private System.Windows.Forms.Label lblProtocolPointText;
        private System.Windows.Forms.Panel pnlDefinitionIn;
        private System.Windows.Forms.Panel pnlDefinitionOut;
        private System.Windows.Forms.Panel pnlDefinitionSyn;
        private System.Windows.Forms.PictureBox picbxAlgAccurSln;
        /// <summary>
        /// Container for the components that InitializeComponent creates.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Redraw helper bound to this control; it is assigned last in the constructor, so it is
        /// still null while the controls are built and the captions are loaded.
        /// </summary>
        protected nmRedrawDriver m_RedrawDriver;
        /// <summary>
        /// Registration info handed in through SetRegInfo; null until that call, and each later
        /// call replaces it.
        /// </summary>
        protected nmRegInfo RegInfo;
        private bool _initialPointEditOutParamWarningShown = false;

        /// <summary>
        /// Protected project info reference, null at start and visible to derived controls.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo = null;

        // «flag of project modification»
        protected bool m_bIsDirty = false;

        /// <summary>
        /// Protected flags, so a derived control can read and change them; each starts false.
        /// </summary>
        protected bool m_bNodeSelecting = false;
        protected bool m_bLoading = false;
        protected bool m_bPasteIsRunning = false;

        /// <summary>
        /// Arrow picture boxes placed on grdOutput and grdSynthetic. Both lists hold
        /// nmWinControls.nmPictureBox, which is the type ParamArrowsClear uses when it replaces
        /// them, and each list is tied to one grid's branch in that method.
        /// </summary>
        List<nmWinControls.nmPictureBox> _arrowsOut = new List<nmWinControls.nmPictureBox>();
        List<nmWinControls.nmPictureBox> _arrowsSyn = new List<nmPictureBox>();

        // number of columns in «grdInput»
        public const int ciColInCount = 9;

        // index of column «№» in «grdInput»
        public const int ciColInIndex_Number = 0;

        // index of column «ID» in «grdInput»
        public const int ciColInIndex_ID = 1;

        // index of column «Name» in «grdInput»
        public const int ciColInIndex_Name = 2;

        // index of column «Description» in «grdInput»
        public const int ciColInIndex_Desc = 3;

        // index of column «Model name» in «grdInput»
        public const int ciColInIndex_Model = 4;

        // index of column «Format» in «grdInput»
        public const int ciColInIndex_Format = 5;

        // index of column «Type» in «grdInput»
        public const int ciColInIndex_Type = 6;

        // index of column «Definition domain» in «grdInput»
        public const int ciColInIndex_Definition = 7;

        // index of column «Initial value» in «grdInput»
        public const int ciColInIndex_InitVal = 8;

        // number of columns in «grdOutput»
        public const int ciColOutCount = 9;

        // index of column «№» in «grdOutput»
        public const int ciColOutIndex_Number = 0;

        // index of column «ID» in «grdOutput»
        public const int ciColOutIndex_ID = 1;

        // index of column «Name» in «grdOutput»
        public const int ciColOutIndex_Name = 2;

        // index of column «Description» in «grdOutput»
        public const int ciColOutIndex_Desc = 3;

        // index of column «Model name» in «grdOutput»
        public const int ciColOutIndex_Model = 4;

        // index of column «Objective» in «grdOutput»
        public const int ciColOutIndex_Objective = 5;

        // index of column «Type» in «grdOutput»
        public const int ciColOutIndex_Type = 6;

        // index of column «Constraint» in «grdOutput»
        public const int ciColOutIndex_Constraint = 7;

        // index of column «Initial value» in «grdOutput»
        public const int ciColOutIndex_InitVal = 8;

        // number of columns in «grdSynthetic»
        public const int ciColSynCount = 8;

        // index of column «№» in «grdSynthetic»
        public const int ciColSynIndex_Number = 0;

        // index of column «ID» in «grdSynthetic»
        public const int ciColSynIndex_ID = 1;

        // index of column «Name» in «grdSynthetic»
        public const int ciColSynIndex_Name = 2;

        // index of column «Description» in «grdSynthetic»
        public const int ciColSynIndex_Desc = 3;

        // index of column «Objective» in «grdSynthetic»
        public const int ciColSynIndex_Objective = 4;

        // index of column «Definition domain» in «grdSynthetic»
        public const int ciColSynIndex_Definition = 5;

        // index of column «Type» in «grdSynthetic»
        public const int ciColSynIndex_Type = 6;

        // index of column «Constraint» in «grdSynthetic»
        public const int ciColSynIndex_Constraint = 7;

        // number of columns in grdAlgSignificance
        private const int ciColAlgSignCount = 3;

        // index of column «№» in «grdAlgSignificance»
        private const int ciColAlgSignIndex_Number = 0;

        // index of column «Name» in «grdAlgSignificance»
        private const int ciColAlgSignIndex_Name = 1;

        // index of column «Significance, %%» in «grdAlgSignificance»
        private const int ciColAlgSignIndex_Significance = 2;


        // ComboBoxEditor: Type for Response and Parameters
        nmComboBoxEditor cmbInType = null;

        // ComboBoxEditor: Objective for Response
        nmComboBoxEditor cmbOutObjective = null;

        // ComboBoxEditor: Type for Response
        nmComboBoxEditor cmbOutType = null;

        // ComboBoxEditor: Objective for Parameters
        nmComboBoxEditor cmbSynObjective = null;

        // ComboBoxEditor: Type for Parameters
        nmComboBoxEditor cmbSynType = null;

        #region vars

        /// <summary>
        /// Wait dialog created by a field initializer, which C# runs before the constructor body,
        /// so it already exists before InitializeComponent is called.
        /// </summary>
        nmInitialPointWaitDlg _ipDlg = new nmInitialPointWaitDlg();

        bool m_bSetAlgorithmSettingsRuning = false;
        bool m_bSetAlgorithmSignificanceRuning = false;

        bool m_bCancelInitPointFill = false;

        #region protocol

        /// <summary>
        /// Protocol point collection, null at start.
        /// </summary>
        nmProjInfo.nmProtocolPointCln _ProtocolCln = null;

        // flag of ignoring protocol update in some situations
        bool m_bFillGrids = false;

        // Flag for synchronizing scroll bars in 'grdsProtocol' and 'grdsOutput'
        bool m_bgrdsProtGridScrollSync = false;

        // flag: refresh the initial point calculating
        bool _ignoreProjInfoUpdate = false;

        #endregion

        /// <summary>
        /// Protected, like m_bIsDirty and the loading flags, so derived controls can read and set
        /// it.
        /// </summary>
        protected bool m_DoTaskModifyRunning = false;
        bool m_btrvMain_AfterSelect = false;

        bool m_b_nmTaskSettingCtl_Load = false;

        #endregion

        /// <summary>
        /// Order matters here. Both init methods dereference controls that InitializeComponent
        /// creates, so calling them first would throw NullReferenceException. The redraw driver
        /// comes last so that it receives a fully built control.
        /// </summary>
        public nmTaskSettingCtl()
        {
            InitializeComponent();

            // initializing langID data from 'nmMUISupportForm.cs'
            InitTextValuesnmTaskSettingnmTaskSettingCtl();

            // Only reads static nmMUI members and writes help settings onto controls, so running
            // it before or after the caption step gives the same result.
            InitHelpTextValuesnmTaskSettingnmTaskSettingCtl();

            // Created after every child control and caption exists, so the driver is handed a
            // completely set-up control.
            m_RedrawDriver = new nmRedrawDriver(this);
        }

        /// <summary>
        /// Stores the reference as given, with no null check; passing null simply sets RegInfo back
        /// to null.
        /// </summary>
        public void SetRegInfo(nmRegInfo regInfo)
        {
            RegInfo = regInfo;
        }

        bool _bIsLoadAlgorithmsDescriptions = false;
        bool m_bnudAlgSignValPercent_ValueChanged = false;

        /// <summary>
        /// Points the help provider at the current language's help file, then binds each tab page,
        /// grid, parser UI and algorithm setting control to Topic navigation with its own keyword
        /// from nmMUISupportHelp. Controls with no call here, such as the radio buttons and check
        /// boxes, get no keyword from this method.
        /// </summary>
        private void InitHelpTextValuesnmTaskSettingnmTaskSettingCtl()
        {
            // Set before any keyword, because the keywords that follow name topics inside this
            // help file.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpInput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpInput, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpResponse, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpResponse, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpSynthetic, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpSynthetic, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpAlgorithm, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpAlgorithm, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpAlgorithm_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpInitialPoints, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpInitialPoints, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInitialPoints_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(trvMain, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(trvMain, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmTreeView_trvMain_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(pbAlgDefaultTop, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbAlgDefaultTop, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_Button_pbAlgDefaultTop_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgDesiredParetoNum, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgDesiredParetoNum, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgDesiredParetoNum_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbAlgAccurConstr, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbAlgAccurConstr, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurConstr_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbAlgAccurSln, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbAlgAccurSln, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurSln_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgMaxIter, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgMaxIter, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxIter_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgMaxTimeMinute, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgMaxTimeMinute, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeMinute_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgMaxTimeHr, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgMaxTimeHr, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeHr_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgMaxTimeDay, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgMaxTimeDay, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeDay_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgDefaultSign, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgDefaultSign, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_Button_nudAlgDefaultSign_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(grdsProtocol, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdsProtocol, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsProtocol_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(grdsInitialPoints, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdsInitialPoints, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsInitialPoints_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nudAlgSignValPercent, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nudAlgSignValPercent, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgSignValPercent_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nmmpInput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nmmpInput, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpInput_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nmmpSynthetic, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nmmpSynthetic, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpSynthetic_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(nmmpOutput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(nmmpOutput, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpOutput_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(tbpInfo, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(tbpInfo, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInfo_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(grdInput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdInput, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdInput_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(grdOutput, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdOutput, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdOutput_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(grdSynthetic, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdSynthetic, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdSynthetic_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(grdAlgSignificance, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(grdAlgSignificance, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdAlgSignificance_helpProvider_HelpKeyword);
            helpProvider.SetHelpNavigator(gbParameters, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(gbParameters, nmMUI.nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_GroupBox_gbParameters_helpProvider_HelpKeyword);


            // Replaces the keyword given to trvMain earlier in this method, because SetHelpKeyword
            // keeps only the last value for each control. Moving this line above that call would
            // let the resource keyword win instead.
            helpProvider.SetHelpKeyword(trvMain, "start.htm#chmtopic410");
        }

        /// <summary>
        /// Copies localized captions from the nmMUI tables onto tab pages, labels, buttons, menu
        /// items and check boxes, and attaches three tool tips. Most strings come from
        /// nmMUISupportForm, while cbCheckInputSyn, gbTaskAlgAdditionalParams and the tool tips
        /// come from nmMUISupport. Controls not listed here, such as rbLORNETROAlg and
        /// cmbOptAlgoritm, keep the text InitializeComponent gave them.
        /// </summary>
        private void InitTextValuesnmTaskSettingnmTaskSettingCtl()
        {

            tbpParameters.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpParameters_Text;
            tbpInput.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_Text;
            tbpResponse.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_Text;
            tbpSynthetic.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_Text;
            tbpAlgorithm.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpAlgorithm_Text;
            tbpInitialPoints.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInitialPoints_Text;
            pbAlgDefaultTop.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Button_pbAlgDefaultTop_Text;
            nudAlgDesiredParetoNum.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgDesiredParetoNum_Text;
            tbAlgAccurConstr.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurConstr_Text;
            tbAlgAccurSln.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurSln_Text;
            nudAlgMaxIter.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxIter_Text;
            nudAlgMaxTimeMinute.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeMinute_Text;
            lblAlgMaxTimeMinute.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxTimeMinute_Text;
            nudAlgMaxTimeHr.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeHr_Text;
            lblAlgMaxTimeHr.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxTimeHr_Text;
            nudAlgMaxTimeDay.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeDay_Text;
            lblAlgMaxTimeDay.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxTimeDay_Text;
            lblAlgDesiredParetoNum.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgDesiredParetoNum_Text;
            lblAlgAccurConstr.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgAccurConstr_Text;
            lblAlgAccurSln.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgAccurSln_Text;
            chbxTaskAlgMaxIter.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxIter_Text;
            gbxAlgSign.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_GroupBox_gbxAlgSign_Text;
            nudAlgDefaultSign.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Button_nudAlgDefaultSign_Text;
            lblAlgSignVal.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgSignVal_Text;
            nudAlgSignValPercent.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgSignValPercent_Text;
            tbpInfo.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInfo_Text;
            chbxTaskAlgMaxTime.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_label1_Text;
            gbParameters.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_GroupBox_gbParameters_Text;
            lblProtocol.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblProtocol_Text;
            cbxInitPointProtocolFullFiltered.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_CheckBox_cbxInitPointProtocolFullFiltered_Text;
            mniTvNodeAdd.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeAdd_Text;
            mniTvNodeRemove.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeRemove_Text;
            mniTvNodeClear.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeClear_Text;
            mniTvNodeProps.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeProps_Text;
            mniTvNodeModify.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeModify_Text;
            mniTvNodeRename.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeRename_Text;
            mniTvNodeCopy.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeCopy_Text;
            pbAlgSettings.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Button_pbAlgSettings_Text;
            lblAlgLabel.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_Algorithm_Text;
            rbOtherAlg.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_RadioButton_rbOtherAlg_Text;
            cbCheckInputSyn.Text = nmMUI.nmMUISupport.nmTaskSettingCtl_cbCheckInputSyn_Text;
            gbTaskAlgAdditionalParams.Text = nmMUI.nmMUISupport.nmTaskSettingCtl_gbTaskAlgAdditionalParams_Text;
            // Tool tips go to the add-row button and to two picture boxes, which have no caption
            // of their own.
            toolTip.SetToolTip(pbAddRow, nmMUI.nmMUISupport.nmTaskSettingCtlgrdSyntheticAddSyn);
            toolTip.SetToolTip(picbxCheckInputSyn, nmMUI.nmMUISupport.nmTaskSettingCtl_pbAlg_picbxCheckInputSyn_ToolTip);
            toolTip.SetToolTip(picbxAlgAccurSln, nmMUI.nmMUISupport.nmTaskSettingCtl_pbAlg_picbxAlgAccurSln_ToolTip);
            lblProtocolPointText.Text = nmMUI.nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblProtocolPointText_Text;
        }

        /// <summary>
        /// Removes and disposes every arrow picture box on grdOutput or grdSynthetic, then gives
        /// that grid a new, empty list. Any other grid, null included, matches neither branch and
        /// nothing changes; for example, ParamArrowsClear(grdInput) leaves both lists as they were.
        /// </summary>
        private void ParamArrowsClear(nmGridCtl grd)
        {
            if (grd == grdOutput)
            {
                // Enumerates the arrow list rather than grdOutput.Controls, so removing items from
                // the Controls collection inside the loop does not break the enumeration.
                foreach (PictureBox pbArrow in _arrowsOut)
                {
                    grdOutput.Controls.Remove(pbArrow);
                    // Each box is detached from the grid before it is disposed, so the grid keeps
                    // no reference to a disposed control.
                    pbArrow.Dispose();
                }
                // Assigns a new list instead of calling Clear, so anyone still holding the old
                // list will still see the disposed boxes in it.
                _arrowsOut = new List<nmPictureBox>();
                // Returns early; for grdOutput only the output list is touched.
                return;
            }

            if (grd == grdSynthetic)
            {
                foreach (PictureBox pbArrow in _arrowsSyn)
                {
                    // Same detach-then-dispose step as for the output grid, applied to the
                    // synthetic grid's own arrow list.
                    grdSynthetic.Controls.Remove(pbArrow);
                    pbArrow.Dispose();
                }
                // Replaced with a new list, as in the output branch.
                _arrowsSyn = new List<nmPictureBox>();
            }
        }

        /// <summary>
        /// Previously selected tab page, null at start.
        /// </summary>
        TabPage m_tpSelectedTabOld = null;

        bool _onBoundChangedEvent_called = false;

        bool b_grdsInitialPoints_BeforeRowEditEnd = false;
        bool _beforeRowEditEnd_called = false;

        bool m_bgrdsProt_ColumnResize = false;
        bool m_bgrdsProt_RowResize = false;
        bool b_grdsProt_ColumnInfoChange = false;

        /// <summary>
        /// Public, unlike the other flags, so any code holding this control can read or set it.
        /// </summary>
        public bool m_bGetTaskSettingInPrintForm = false;

        bool b_grdsInitialPoints_RowsDelete = false;

        // По какой-то причине срабатывают 2 события по очереди
        bool _bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged = false;
    }
}
