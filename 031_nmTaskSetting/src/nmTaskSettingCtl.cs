/*
 * A WinForms user control that edits the settings of one optimisation task, implementing
 * nmShared.IDetailControl. It uses a tree view with a context menu, tab pages with grids for
 * input, response and synthetic parameters, algorithm options, protocol and initial-point grids,
 * and an info page. The constructor builds the controls, applies localized captions, tooltips and
 * help keywords, then takes four tab pages out of tabMain. The protected fields m_ProjInfo,
 * m_bIsDirty and the loading flags hold state shared by the class's other members.
 * ParamArrowsClear removes and disposes the arrow picture boxes placed on the output and synthetic
 * grids.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using norteNo;
using nmProjInfo;
using nmShared;
using Microsoft.Win32;
using nmMUI;
using nmWinControls;
using nmMathParser;
using nmGrid;
using nmGridEditors;
using nmGridProtocol;

namespace nmTaskSetting
{
    [Guid("C788B975-FC60-4E7F-9D10-80643964B057")]
    public partial class nmTaskSettingCtl : UserControl, nmShared.IDetailControl
    {
        private Splitter splMain;
        private TabControl tabMain;
        private TabPage tbpInput;
        private TabPage tbpResponse;
        private TabPage tbpSynthetic;
        private TabPage tbpAlgorithm;
        private TabPage tbpInitialPoints;
        private ContextMenuStrip mnuTreeView;
        private ToolStripMenuItem mniTvNodeAdd;
        private ToolStripMenuItem mniTvNodeRemove;
        private ToolStripMenuItem mniTvNodeClear;
        private ToolStripMenuItem mniTvNodeProps;
        /// <summary>
        /// Tree view whose right-click menu is mnuTreeView. Its items are add, remove, clear,
        /// properties, modify, rename and copy, and each gets its caption in
        /// InitTextValuesnmTaskSettingnmTaskSettingCtl.
        /// </summary>
        private nmTreeView trvMain;
        private ToolStripSeparator mniTvSeparator1;
        private GroupBox gbxAlgSign;
        /// <summary>
        /// Declared as a Button despite its prefix. It receives both a caption and a help keyword
        /// in the two init methods.
        /// </summary>
        private Button nudAlgDefaultSign;
        private Label lblAlgSignVal;
        private Panel pnlInitialPoints;
        private Splitter splInitialPointsH;
        private Panel pnlProtocol;
        /// <summary>
        /// grdsProtocol and grdsInitialPoints share the nmGridProtocolCtl type and each has its own
        /// help keyword.
        /// </summary>
        private nmGridProtocolCtl grdsProtocol;
        private nmGridProtocolCtl grdsInitialPoints;
        private NumericUpDown nudAlgSignValPercent;
        private nmMathParserUI nmmpInput;
        private nmMathParserUI nmmpSynthetic;
        private nmMathParserUI nmmpOutput;
        private TabPage tbpInfo;
        private nmGridCtl grdInput;
        private nmGridCtl grdOutput;
        private nmGridCtl grdSynthetic;
        private ToolStripMenuItem mniTvNodeModify;
        private nmGridCtl grdAlgSignificance;
        /// <summary>
        /// Created in the constructor with this control as its argument, so it exists before any
        /// other member of the class can use it.
        /// </summary>
        protected nmRedrawDriver m_RedrawDriver;
        /// <summary>
        /// Null until SetRegInfo is called, so any code that reads it must run after the host has
        /// supplied a value.
        /// </summary>
        protected nmRegInfo RegInfo;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private Panel panel10;
        private Panel panel15;
        private Panel pnlInitPointProtocol;
        private Label lblProtocol;
        private CheckBox cbxInitPointProtocolFullFiltered;
        private WebBrowser webBrowser;
        private Button pbAddRow;
        private Panel panel16;
        private Panel panel17;
        private ToolStripMenuItem mniTvNodeRename;
        private ToolStripMenuItem mniTvNodeCopy;
        private ErrorProvider errorProvider;
        private nmGridEditors.nmComboBoxEditor cmbInType;
        private nmGridEditors.nmComboBoxEditor cmbOutObjective;
        private nmGridEditors.nmComboBoxEditor cmbOutType;
        private nmGridEditors.nmComboBoxEditor cmbSynObjective;
        private nmGridEditors.nmComboBoxEditor cmbSynType;

        private SplitContainer sptCntAlgSettings;
        private Panel pnlAlgTop;
        private Panel pnlAlgSettingsMain;
        private GroupBox gbParameters;

        private Panel pnlAlgTaskSettings;
        private TextBox tbAlgAccurConstr;
        private TextBox tbAlgAccurSln;
        private CheckBox chbxTaskAlgMaxIter;
        private CheckBox chbxTaskAlgMaxTime;
        private NumericUpDown nudAlgMaxTimeDay;
        private Label lblAlgMaxTimeDay;
        private NumericUpDown nudAlgMaxTimeHr;
        private Label lblAlgMaxTimeHr;
        private NumericUpDown nudAlgMaxTimeMinute;
        private Label lblAlgMaxTimeMinute;
        private NumericUpDown nudAlgMaxIter;
        private Label lblAlgAccurConstr;
        private Label lblAlgAccurSln;
        private NumericUpDown nudAlgDesiredParetoNum;
        private Label lblAlgDesiredParetoNum;
        private Panel pnlBtnDefault;
        private Button pbAlgDefaultTop;

        private Panel panel12;
        private Panel panel14;
        private Panel panel9;
        private Panel pnlAlgOptSettings;
        private Label lblAlgLabel;
        private RadioButton rbOtherAlg;
        private ComboBox cmbOptAlgoritm;
        private RadioButton rbIOSOAlg;
        private Button pbAlgSettings;

        private PictureBox picbxCheckInputSyn;
        private CheckBox cbCheckInputSyn;

        private Panel panel8;
        private GroupBox gbTaskAlgAdditionalParams;
        private TabPage tbpParameters;
        private nmParameters nmParameters;
        private Button pbAdd2InitialFromProtocol;
        private Label lblProtocolPointCount;
        private Label lblProtocolPointText;

        /// <summary>
        /// Arrow images hosted inside grdOutput.Controls (and, in the next field,
        /// grdSynthetic.Controls). These lists are the only record of the boxes, which lets
        /// ParamArrowsClear find and dispose them.
        /// </summary>
        private List<nmPictureBox> _arrowsOut = new List<nmPictureBox>();
        private List<nmPictureBox> _arrowsSyn = new List<nmPictureBox>();
        private Panel pnlDefinitionIn;
        private Panel pnlDefinitionOut;
        private Panel pnlDefinitionSyn;
        private PictureBox picbxAlgAccurSln;
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool _initialPointEditOutParamWarningShown;

        /// <summary>
        /// The order matters. The text and help setup methods dereference control fields, so
        /// InitializeComponent must run first or they would meet null references.
        /// </summary>
        public nmTaskSettingCtl()
        {
            InitializeComponent();
            InitTextValuesnmTaskSettingnmTaskSettingCtl();
            InitHelpTextValuesnmTaskSettingnmTaskSettingCtl();

            // Built after the texts and help are set.
            m_RedrawDriver = new nmRedrawDriver(this);

            // TabPages.Remove only detaches a page and does not dispose it. These four pages keep
            // their fields, captions and help keywords, so they can be put back into tabMain
            // later. Synthetic, Algorithm and Parameters stay in the tab collection.
            tabMain.TabPages.Remove(tbpInput);
            tabMain.TabPages.Remove(tbpResponse);            
            tabMain.TabPages.Remove(tbpInitialPoints);
            tabMain.TabPages.Remove(tbpInfo);
        }

        /// <summary>
        /// Stores the reference as given, with no null check and no copy. A later call replaces the
        /// earlier value.
        /// </summary>
        public void SetRegInfo(nmRegInfo regInfo)
        {
            this.RegInfo = regInfo;
        }

        /// <summary>
        /// With HelpNavigator.Topic, pressing F1 on the control opens the topic named by the
        /// keyword. The topic is looked up inside the file set as HelpNamespace.
        /// </summary>
        private void SetTopicHelp(Control control, string keyword)
        {
            helpProvider.SetHelpNavigator(control, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(control, keyword);
        }

        private void InitHelpTextValuesnmTaskSettingnmTaskSettingCtl()
        {
            // HelpNamespace is set first because every keyword registered below resolves within
            // this language-specific help file. Changing the language therefore needs this line
            // run again to take effect.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

            // The control itself gets a keyword, so F1 works even when focus is on a child that
            // has none of its own.
            SetTopicHelp(this, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_helpProvider_HelpKeyword);
            SetTopicHelp(tbpInput, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_helpProvider_HelpKeyword);
            SetTopicHelp(tbpResponse, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_helpProvider_HelpKeyword);
            SetTopicHelp(tbpSynthetic, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_helpProvider_HelpKeyword);
            SetTopicHelp(tbpAlgorithm, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpAlgorithm_helpProvider_HelpKeyword);
            SetTopicHelp(tbpInitialPoints, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInitialPoints_helpProvider_HelpKeyword);
            SetTopicHelp(trvMain, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmTreeView_trvMain_helpProvider_HelpKeyword);
            SetTopicHelp(pbAlgDefaultTop, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_Button_pbAlgDefaultTop_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgDesiredParetoNum, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgDesiredParetoNum_helpProvider_HelpKeyword);
            SetTopicHelp(tbAlgAccurConstr, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurConstr_helpProvider_HelpKeyword);
            SetTopicHelp(tbAlgAccurSln, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurSln_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgMaxIter, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxIter_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgMaxTimeMinute, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeMinute_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgMaxTimeHr, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeHr_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgMaxTimeDay, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeDay_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgDefaultSign, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_Button_nudAlgDefaultSign_helpProvider_HelpKeyword);
            SetTopicHelp(grdsProtocol, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsProtocol_helpProvider_HelpKeyword);
            SetTopicHelp(grdsInitialPoints, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridProtocolCtl_grdsInitialPoints_helpProvider_HelpKeyword);
            SetTopicHelp(nudAlgSignValPercent, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgSignValPercent_helpProvider_HelpKeyword);
            SetTopicHelp(nmmpInput, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpInput_helpProvider_HelpKeyword);
            SetTopicHelp(nmmpSynthetic, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpSynthetic_helpProvider_HelpKeyword);
            SetTopicHelp(nmmpOutput, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmMathParserUI_nmmpOutput_helpProvider_HelpKeyword);
            SetTopicHelp(tbpInfo, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInfo_helpProvider_HelpKeyword);
            SetTopicHelp(grdInput, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdInput_helpProvider_HelpKeyword);
            SetTopicHelp(grdOutput, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdOutput_helpProvider_HelpKeyword);
            SetTopicHelp(grdSynthetic, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdSynthetic_helpProvider_HelpKeyword);
            SetTopicHelp(grdAlgSignificance, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_nmGridCtl_grdAlgSignificance_helpProvider_HelpKeyword);
            SetTopicHelp(gbParameters, nmMUISupportHelp.nmTaskSetting_nmTaskSettingCtl_GroupBox_gbParameters_helpProvider_HelpKeyword);

            // Runs after the SetTopicHelp call for trvMain and replaces that keyword with a fixed
            // topic string. The Topic navigator set earlier stays in force. If the two steps were
            // swapped, the resource keyword would win.
            helpProvider.SetHelpKeyword(trvMain, "start.htm#chmtopic410");
        }

        /// <summary>
        /// Copies localized strings from nmMUISupportForm and nmMUISupport into captions, menu
        /// items and tooltips. It must run before the control is shown, or the designer texts would
        /// stay visible. The resource key names are used as they stand, for example
        /// chbxTaskAlgMaxTime takes the label1 key.
        /// </summary>
        private void InitTextValuesnmTaskSettingnmTaskSettingCtl()
        {
            tbpParameters.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpParameters_Text;
            tbpInput.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInput_Text;
            tbpResponse.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpResponse_Text;
            tbpSynthetic.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpSynthetic_Text;
            tbpAlgorithm.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpAlgorithm_Text;
            tbpInitialPoints.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInitialPoints_Text;
            pbAlgDefaultTop.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Button_pbAlgDefaultTop_Text;
            // Setting Text on a NumericUpDown goes through the control's own text handling rather
            // than a plain caption.
            nudAlgDesiredParetoNum.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgDesiredParetoNum_Text;
            tbAlgAccurConstr.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurConstr_Text;
            tbAlgAccurSln.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgAccurSln_Text;
            nudAlgMaxIter.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxIter_Text;
            nudAlgMaxTimeMinute.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeMinute_Text;
            lblAlgMaxTimeMinute.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxTimeMinute_Text;
            nudAlgMaxTimeHr.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeHr_Text;
            lblAlgMaxTimeHr.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxTimeHr_Text;
            nudAlgMaxTimeDay.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgMaxTimeDay_Text;
            lblAlgMaxTimeDay.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxTimeDay_Text;
            lblAlgDesiredParetoNum.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgDesiredParetoNum_Text;
            lblAlgAccurConstr.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgAccurConstr_Text;
            lblAlgAccurSln.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgAccurSln_Text;
            chbxTaskAlgMaxIter.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgMaxIter_Text;
            gbxAlgSign.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_GroupBox_gbxAlgSign_Text;
            nudAlgDefaultSign.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Button_nudAlgDefaultSign_Text;
            lblAlgSignVal.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblAlgSignVal_Text;
            nudAlgSignValPercent.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_NumericUpDown_nudAlgSignValPercent_Text;
            tbpInfo.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_TabPage_tbpInfo_Text;
            chbxTaskAlgMaxTime.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_label1_Text;
            gbParameters.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_GroupBox_gbParameters_Text;
            lblProtocol.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblProtocol_Text;
            cbxInitPointProtocolFullFiltered.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_CheckBox_cbxInitPointProtocolFullFiltered_Text;
            mniTvNodeAdd.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeAdd_Text;
            mniTvNodeRemove.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeRemove_Text;
            mniTvNodeClear.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeClear_Text;
            mniTvNodeProps.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeProps_Text;
            mniTvNodeModify.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeModify_Text;
            mniTvNodeRename.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeRename_Text;
            mniTvNodeCopy.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_MenuItem_mniTvNodeCopy_Text;
            pbAlgSettings.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Button_pbAlgSettings_Text;
            lblAlgLabel.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_Algorithm_Text;
            rbOtherAlg.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_RadioButton_rbOtherAlg_Text;
            // These two strings come from nmMUISupport, not nmMUISupportForm.
            cbCheckInputSyn.Text = nmMUISupport.nmTaskSettingCtl_cbCheckInputSyn_Text;
            gbTaskAlgAdditionalParams.Text = nmMUISupport.nmTaskSettingCtl_gbTaskAlgAdditionalParams_Text;

            // Tooltips are attached through the single toolTip component. Calling SetToolTip again
            // for the same control replaces its text rather than adding a second tip.
            toolTip.SetToolTip(pbAddRow, nmMUISupport.nmTaskSettingCtlgrdSyntheticAddSyn);
            toolTip.SetToolTip(picbxCheckInputSyn, nmMUISupport.nmTaskSettingCtl_pbAlg_picbxCheckInputSyn_ToolTip);
            toolTip.SetToolTip(picbxAlgAccurSln, nmMUISupport.nmTaskSettingCtl_pbAlg_picbxAlgAccurSln_ToolTip);

            // Set last, after the tooltips.
            lblProtocolPointText.Text = nmMUISupportForm.nmTaskSetting_nmTaskSettingCtl_Label_lblProtocolPointText_Text;
        }

        /// <summary>
        /// Project data used by the control. It is protected, so derived classes share the same
        /// instance.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Dirty flag. It starts false because bool fields default to false.
        /// </summary>
        protected bool m_bIsDirty;

        /// <summary>
        /// Guard flags that start false. m_bNodeSelecting and m_bLoading are explicitly initialised
        /// although that matches the default.
        /// </summary>
        protected bool m_bNodeSelecting = false;
        protected bool m_bLoading = false;
        protected bool m_bPasteIsRunning = false;


        #region Headers and column sizes

        /// <summary>
        /// Column layout of the input grid: ciColInCount is 9 and the indexes run 0 to 8, one per
        /// column. Because these are public const values, other assemblies compile the numbers into
        /// their own code and must be rebuilt if any index changes.
        /// </summary>
        public const int ciColInCount = 9;
        public const int ciColInIndex_Number = 0;
        public const int ciColInIndex_ID = 1;
        public const int ciColInIndex_Name = 2;
        public const int ciColInIndex_Desc = 3;
        public const int ciColInIndex_Model = 4;
        public const int ciColInIndex_Format = 5;
        /// <summary>
        /// Input Type sits at 6 with Format at 5. The output grid has Objective at 5 instead, so
        /// the same number means different columns in different grids.
        /// </summary>
        public const int ciColInIndex_Type = 6;
        public const int ciColInIndex_Definition = 7;
        public const int ciColInIndex_InitVal = 8;

        /// <summary>
        /// Output grid layout: 9 columns, indexes 0 to 8. Constraint at 7 and InitVal at 8 take the
        /// places that Definition and InitVal hold in the input grid.
        /// </summary>
        public const int ciColOutCount = 9;
        public const int ciColOutIndex_Number = 0;
        public const int ciColOutIndex_ID = 1;
        public const int ciColOutIndex_Name = 2;
        public const int ciColOutIndex_Desc = 3;
        public const int ciColOutIndex_Model = 4;
        public const int ciColOutIndex_Objective = 5; 
        public const int ciColOutIndex_Type = 6;
        public const int ciColOutIndex_Constraint = 7;
        public const int ciColOutIndex_InitVal = 8;

        /// <summary>
        /// Synthetic grid layout: 8 columns, indexes 0 to 7. Objective is at 4 and Definition at 5,
        /// so code shared between grids cannot reuse the output indexes here.
        /// </summary>
        public const int ciColSynCount = 8;
        public const int ciColSynIndex_Number = 0;
        public const int ciColSynIndex_ID = 1;
        public const int ciColSynIndex_Name = 2;
        public const int ciColSynIndex_Desc = 3;
        public const int ciColSynIndex_Objective = 4;
        public const int ciColSynIndex_Definition = 5;
        public const int ciColSynIndex_Type = 6;
        public const int ciColSynIndex_Constraint = 7;

        /// <summary>
        /// Significance grid layout: 3 columns, indexes 0 to 2. These constants are private, unlike
        /// the three grid layouts above.
        /// </summary>
        private const int ciColAlgSignCount = 3;
        private const int ciColAlgSignIndex_Number = 0;
        private const int ciColAlgSignIndex_Name = 1;
        private const int ciColAlgSignIndex_Significance = 2;

        #endregion Headers and column sizes

        /// <summary>
        /// Guard flags for the algorithm-settings and significance code paths. Both start false.
        /// </summary>
        private bool m_bSetAlgorithmSettingsRuning;

        private bool m_bSetAlgorithmSignificanceRuning;

        /// <summary>
        /// Starts false.
        /// </summary>
        private bool m_bCancelInitPointFill;

        /// <summary>
        /// Starts false.
        /// </summary>
        private bool m_bnudAlgSignValPercent_ValueChanged;

        /// <summary>
        /// Protocol point collection. It stays null until assigned, so readers must allow for null.
        /// </summary>
        private nmProtocolPointCln _ProtocolCln = null;

        /// <summary>
        /// Null until a previous tab is recorded.
        /// </summary>
        private TabPage m_tpSelectedTabOld = null;
        private bool m_bFillGrids;

        #region Variables Data Binding betwenn Grid and dbGrid:
        /// <summary>
        /// Flags grouped for syncing the grid with its data grid. All start false.
        /// </summary>
        private bool m_bgrdsProtGridScrollSync;

        private bool _onBoundChangedEvent_called;

        private bool _ignoreProjInfoUpdate;

        /// <summary>
        /// Two related flags around row-edit completion of grdsInitialPoints. Both start false.
        /// </summary>
        private bool b_grdsInitialPoints_BeforeRowEditEnd;
        private bool _beforeRowEditEnd_called;

        #endregion Variables Data Binding betwenn Grid and dbGrid

        #region Variables ProtocolBinding:
        /// <summary>
        /// Protocol-binding flags. The column-info and row-delete flags are set to false
        /// explicitly, the same as the default.
        /// </summary>
        private bool m_bgrdsProt_ColumnResize;
        private bool m_bgrdsProt_RowResize;
        private bool b_grdsProt_ColumnInfoChange = false;
        /// <summary>
        /// Public field, so code outside the class can set it directly. It starts false.
        /// </summary>
        public bool m_bGetTaskSettingInPrintForm = false;
        private bool b_grdsInitialPoints_RowsDelete = false;
        #endregion Variables ProtocolBinding

        /// <summary>
        /// Protected flag that starts false.
        /// </summary>
        protected bool m_DoTaskModifyRunning;

        /// <summary>
        /// A single wait dialog is created with the control and reused for its lifetime, rather
        /// than made per operation.
        /// </summary>
        private nmInitialPointWaitDlg _ipDlg = new nmInitialPointWaitDlg();
        #region TaskSetting and ProjInfo events handling
        /// <summary>
        /// Flags for tree-view selection and control load. Both start false.
        /// </summary>
        private bool m_btrvMain_AfterSelect = false;

        private bool m_b_nmTaskSettingCtl_Load = false;
        #endregion

        /// <summary>
        /// Both flags start false.
        /// </summary>
        private bool _bIsLoadAlgorithmsDescriptions;

        private bool _bIsChbxTaskAlgMaxTimeOrIter_CheckedChanged;

        /// <summary>
        /// Only grdOutput and grdSynthetic are matched. Any other grid, including null, leaves both
        /// lists untouched and does nothing.
        /// </summary>
        private void ParamArrowsClear(nmGridCtl grd)
        {
            if (grd == grdOutput)
            {
                // The foreach iterates the list while removing boxes from the grid's Controls
                // collection, not from the list itself. This avoids changing the collection being
                // enumerated.
                foreach (PictureBox pb in _arrowsOut)
                {
                    // The box is detached from the grid before Dispose, so the grid no longer
                    // holds a control that is being torn down.
                    grdOutput.Controls.Remove(pb);
                    pb.Dispose();
                }
                // The list is replaced with a new one after the loop, so no reference to a
                // disposed box survives. An empty list simply skips the loop and still ends with a
                // new list.
                _arrowsOut = new List<nmPictureBox>();
            }
            else if (grd == grdSynthetic)
            {
                // The same steps as for the output grid, applied to _arrowsSyn and
                // grdSynthetic.Controls.
                foreach (PictureBox pb in _arrowsSyn)
                {
                    this.grdSynthetic.Controls.Remove(pb);
                    pb.Dispose();
                }
                _arrowsSyn = new List<nmPictureBox>();
            }
        }

    }
}
