/*
 * Status panel for a calculation run. It shows optimization progress (iterations and elapsed time
 * against editable limits) or parametric progress (points against a total). It passes the user's
 * start/stop, terminate/restart, abnormal-point and connection-test actions to subscribers through
 * events. SetGUIType reads m_ProjInfo, so ProjInfoUpdate must supply a project first. SetTotalVal
 * then sets the limits and may start the one-second timer, and SetCurVal pushes each new iteration
 * or point. The timer counts seconds in m_iSec, enforces the time limit in optimization views and
 * raises BreakCalculation when it is passed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using nmMUI;
using nmProjInfo;
using CalraTo;
using nmShared;
using nmSharedConst;
using nmStatus;
using static nmStatus.nmStatusCtl;
using nmWinControls;
using nmGridProtocol;

namespace SolvaTra
{
    /// <summary>
    /// The view type stored by SetGUIType decides which progress bar, value label and calc-control
    /// image most members below use.
    /// </summary>
    public class nmPrcssStatus : UserControl
    {
        #region
        private Panel pnlInfoCol1;
        private Label lblIterations;
        private Label lblTaskComputationTime;
        private Panel pnlInfoCol2;
        private Label label4;
        private Label lblIterVal;
        private Label lblTaskTimeVal;
        private Label label5;
        private Panel pnlInfoCol3;
        private Label label6;
        private Panel pnlIterTotalVal;
        /// <summary>
        /// Editable iteration limit. Its edits are written back to the selected task only in the
        /// Task view, by dfIterTotalVal_ValueChanged.
        /// </summary>
        private lornetroValLimitEditor2 dfIterTotalVal;
        private Panel pnlTotalTimeVal;
        /// <summary>
        /// Editable time limit. GetPrcssStatusInXML parses its Text as a TimeSpan, and its value is
        /// copied into the selected task in the Task view.
        /// </summary>
        private lornetroTimeLimitEditor2 dfTotalTimeVal;
        private Panel pnlInfoCol4;
        private Label label7;
        private ProgressBar pbIterBar;
        private ProgressBar pbTimeVal;
        /// <summary>
        /// The timer ticks every 1000 ms, so each tick adds exactly one second to m_iSec.
        /// </summary>
        private Timer timer;
        private ToolTip toolTip;
        private Button pbTerm;
        private Button pbAbnormal;
        private Button pbCalcControl;
        private Button pbConnectionsTest;
        private HelpProvider helpProvider;
        private GroupBox gbModels;
        private GroupBox gbTaskInfo;
        private GroupBox gbParamInfo;
        private Panel panel11;
        private Label label8;
        private Panel panel12;
        private Label label11;
        private Panel panel13;
        private Label label15;
        private Panel panel14;
        private Label label18;
        private Label label19;
        private ProgressBar pbCountBar;
        private Label lblCountTotalVal;
        private Label lblCountVal;
        private Panel panel15;
        private Panel panel16;
        private Panel panel17;
        private Panel panel18;
        private Panel panel19;
        private Panel panel20;
        private Panel panel10;
        private Panel panel9;
        private Panel panel8;
        private Panel panel7;
        private Panel panel6;
        private Panel panel21;
        private Panel panel5;
        private Panel panel23;
        private Panel panel22;
        private Panel panel25;
        private Panel panel28;
        private Panel panel27;
        private Panel panel2;
        private Panel panel1;
        private Panel panel3;
        private Panel panel24;
        /// <summary>
        /// Connection-test icons. ReinitConnectionTestImage picks index 0, 1 or 2 from the static
        /// connection status.
        /// </summary>
        private ImageList imListTestConn;
        private Panel pnlStartStopTestButtons;
        /// <summary>
        /// Mirrors m_ProjInfo._bUseAlreadyCountedPoints in both directions: ProjInfoUpdate sets it
        /// and its CheckedChanged handler writes it back.
        /// </summary>
        private CheckBox cbGetCalcedResult;
        private Label lblParamComputationTime;
        private Label lblParamTimeVal;
        /// <summary>
        /// Images for pbCalcControl. The CalcControlImageIndexes values are positions in this list.
        /// </summary>
        private ImageList imageList;
        private iosoCalcNodesInfoButton pbShowCalcNodesStatInfo;
        #endregion

        #region variable

        private Button pbRunConditions;
        /// <summary>
        /// Written only by SetGUIType; isManualGUI, isParamGUI, isTaskGUI and isSelectiveGUI all
        /// compare against it.
        /// </summary>
        private StatusShowUiType m_enmStatusShowUiType;

        #endregion // variable

        #region private variable

        /// <summary>
        /// Limits last passed to SetTotalVal. SetCurVal reads Iterations and IterationsDelta from
        /// it in non-optimization views, so SetTotalVal has to run first there.
        /// </summary>
        private nmTaskExecuteInfo _elExecLimit;
        /// <summary>
        /// Can be null after ProjInfoUpdate(null). CurrentCallIndex and the ProjectMode setter
        /// check for that; most other members dereference it directly.
        /// </summary>
        protected nmProjInfoCls m_ProjInfo;
        /// <summary>
        /// Seconds counted since the last SetTotalVal. It feeds the time bar and the time label,
        /// and AfterTimer receives it converted to milliseconds.
        /// </summary>
        private long m_iSec = 0;
        /// <summary>
        /// Only stored and returned by the isRunning property.
        /// </summary>
        private nmStatusRunningState _isRunning;

        /// <summary>
        /// Public backing delegate for ProjInfoChanged; RaiseProjInfoChanged invokes it directly.
        /// </summary>
        public event EventHandler hProjInfoChanged;
        public event EventHandler ProjInfoChanged
        {
            add { hProjInfoChanged += value; }
            remove { hProjInfoChanged -= value; }
        }
        public event EventHandler ProjViewChanged;
        public event EventHandler ProjectModeChanged;
        public event EventHandler ProcessesMaxChanged;

        /// <summary>
        /// Designer width of gbModels, captured in the Load handler. SetGUIType restores it in
        /// resident mode after shrinking the box for other modes.
        /// </summary>
        private int _gbModelsAutomaticProjTypeWidth = -1;

        /// <summary>
        /// Режим расчета.
        /// Ручной/задача/парам.
        /// </summary>
        private nmProjectMode _projectMode = nmProjectMode.Task;

        #endregion // private variable

        /// <summary>
        /// Конструктор.
        /// </summary>
        public nmPrcssStatus()
        {
            // Controls must exist before the localized texts and help keywords are applied to
            // them.
            InitializeComponent();
            InitTextValuesSolvaTranmPrcssStatus();
            InitHelpTextValuesSolvaTranmPrcssStatus();
            // The terminate and abnormal buttons start disabled until EnableTermBut is called.
            DisableTermBut();
            ReinitConnectionTestImage();
        }

        private void ReinitConnectionTestImage()
        {
            // Untested maps to index 0 and Fail to index 1; any other status maps to index 2. This
            // reads the static status, so it works before any project is supplied.
            pbConnectionsTest.ImageIndex = nmProjInfoCls.ConnectionStatus ==
                                           nmProjInfoCls.ConnectionStatusTypes.Untested
                ? 0
                : nmProjInfoCls.ConnectionStatus == nmProjInfoCls.ConnectionStatusTypes.Fail
                    ? 1
                    : 2;
        }

        #region public function;

        private void InitHelpTextValuesSolvaTranmPrcssStatus()
        {
            // Replaces the help file set in InitializeComponent with the path for the current UI
            // language. Only pbTerm and pbAbnormal get their keywords re-registered here;
            // pbConnectionsTest keeps the designer keyword.
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

            helpProvider.SetHelpNavigator(pbTerm, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbTerm,
                nmMUISupportHelp.SolvaTra_nmPrcssStatus_Button_pbTerm_helpProvider_HelpKeyword);

            helpProvider.SetHelpNavigator(pbAbnormal, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbAbnormal,
                nmMUISupportHelp.SolvaTra_nmPrcssStatus_Button_pbAbnormal_helpProvider_HelpKeyword);
        }

        private void InitTextValuesSolvaTranmPrcssStatus()
        {
            lblIterations.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label1_Text;
            lblTaskComputationTime.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label2_Text;
            // The parametric time caption reuses the same localized string as the task time
            // caption.
            lblParamComputationTime.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label2_Text;
            label4.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label4_Text;
            label6.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label6_Text;
            label7.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label7_Text;
            pbTerm.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Button_pbTerm_Text;
            pbAbnormal.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Button_pbAbnormal_Text;
            gbModels.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_GroupBox_gbModels_Text;
            gbTaskInfo.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_GroupBox_gbTaskInfo_Text;
            gbParamInfo.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_GroupBox_gbProtInfo_Text;
            label8.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label8_Text;
            label11.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label11_Text;
            label15.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label15_Text;
            label18.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_Label_label18_Text;
            pbConnectionsTest.Text = nmMUISupportForm.SolvaTra_nmPrcssStatus_pbConnectionsTest_Text;
            cbGetCalcedResult.Text = nmMUISupport.nmTaskSettingCtl_chbTaskAlgUseResults_Text;
        }

        #endregion // public function;

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            var timeLimit1 = new lornetroTimeLimitEditor2.TimeLimit();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(nmPrcssStatus));
            this.gbTaskInfo = new System.Windows.Forms.GroupBox();
            this.pnlInfoCol4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbTimeVal = new System.Windows.Forms.ProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbIterBar = new System.Windows.Forms.ProgressBar();
            this.panel25 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.pnlInfoCol3 = new System.Windows.Forms.Panel();
            this.pnlTotalTimeVal = new System.Windows.Forms.Panel();
            this.dfTotalTimeVal = new nmWinControls.lornetroTimeLimitEditor2();
            this.panel28 = new System.Windows.Forms.Panel();
            this.pnlIterTotalVal = new System.Windows.Forms.Panel();
            this.dfIterTotalVal = new nmWinControls.lornetroValLimitEditor2();
            this.label6 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.pnlInfoCol2 = new System.Windows.Forms.Panel();
            this.lblTaskTimeVal = new System.Windows.Forms.Label();
            this.panel27 = new System.Windows.Forms.Panel();
            this.lblIterVal = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel21 = new System.Windows.Forms.Panel();
            this.pnlInfoCol1 = new System.Windows.Forms.Panel();
            this.lblTaskComputationTime = new System.Windows.Forms.Label();
            this.lblIterations = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.pbAbnormal = new System.Windows.Forms.Button();
            this.pbTerm = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.pbConnectionsTest = new System.Windows.Forms.Button();
            this.imListTestConn = new System.Windows.Forms.ImageList(this.components);
            this.gbModels = new System.Windows.Forms.GroupBox();
            this.pnlStartStopTestButtons = new System.Windows.Forms.Panel();
            this.cbGetCalcedResult = new System.Windows.Forms.CheckBox();
            this.pbCalcControl = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gbParamInfo = new System.Windows.Forms.GroupBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pbCountBar = new System.Windows.Forms.ProgressBar();
            this.label8 = new System.Windows.Forms.Label();
            this.panel24 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.lblCountTotalVal = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panel23 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.lblParamTimeVal = new System.Windows.Forms.Label();
            this.lblCountVal = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.panel22 = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.lblParamComputationTime = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.pbRunConditions = new System.Windows.Forms.Button();
            this.panel17 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.panel18 = new System.Windows.Forms.Panel();
            this.panel19 = new System.Windows.Forms.Panel();
            this.pbShowCalcNodesStatInfo = new nmGridProtocol.iosoCalcNodesInfoButton();
            this.gbTaskInfo.SuspendLayout();
            this.pnlInfoCol4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlInfoCol3.SuspendLayout();
            this.pnlTotalTimeVal.SuspendLayout();
            this.pnlIterTotalVal.SuspendLayout();
            this.pnlInfoCol2.SuspendLayout();
            this.pnlInfoCol1.SuspendLayout();
            this.gbModels.SuspendLayout();
            this.pnlStartStopTestButtons.SuspendLayout();
            this.gbParamInfo.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel15.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTaskInfo
            // 
            this.gbTaskInfo.Controls.Add(this.pnlInfoCol4);
            this.gbTaskInfo.Controls.Add(this.panel10);
            this.gbTaskInfo.Controls.Add(this.pnlInfoCol3);
            this.gbTaskInfo.Controls.Add(this.pnlInfoCol2);
            this.gbTaskInfo.Controls.Add(this.pnlInfoCol1);
            this.gbTaskInfo.Controls.Add(this.panel9);
            this.gbTaskInfo.Location = new System.Drawing.Point(206, 13);
            this.gbTaskInfo.Margin = new System.Windows.Forms.Padding(2);
            this.gbTaskInfo.Name = "gbTaskInfo";
            this.gbTaskInfo.Padding = new System.Windows.Forms.Padding(2);
            this.gbTaskInfo.Size = new System.Drawing.Size(554, 129);
            this.gbTaskInfo.TabIndex = 0;
            this.gbTaskInfo.TabStop = false;
            this.gbTaskInfo.Text = "Информация о процессе оптимизации";
            // 
            // pnlInfoCol4
            // 
            this.pnlInfoCol4.Controls.Add(this.panel2);
            this.pnlInfoCol4.Controls.Add(this.panel1);
            this.pnlInfoCol4.Controls.Add(this.panel25);
            this.pnlInfoCol4.Controls.Add(this.label7);
            this.pnlInfoCol4.Controls.Add(this.panel5);
            this.pnlInfoCol4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlInfoCol4.Location = new System.Drawing.Point(340, 17);
            this.pnlInfoCol4.Margin = new System.Windows.Forms.Padding(2);
            this.pnlInfoCol4.Name = "pnlInfoCol4";
            this.pnlInfoCol4.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.pnlInfoCol4.Size = new System.Drawing.Size(206, 110);
            this.pnlInfoCol4.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbTimeVal);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(1, 70);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(205, 25);
            this.panel2.TabIndex = 6;
            // 
            // pbTimeVal
            // 
            this.pbTimeVal.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Left)
                                                       | System.Windows.Forms.AnchorStyles.Right)));
            this.pbTimeVal.Location = new System.Drawing.Point(4, 4);
            this.pbTimeVal.Margin = new System.Windows.Forms.Padding(2);
            this.pbTimeVal.Name = "pbTimeVal";
            this.pbTimeVal.Size = new System.Drawing.Size(199, 17);
            this.pbTimeVal.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pbIterBar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(1, 45);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(205, 25);
            this.panel1.TabIndex = 5;
            // 
            // pbIterBar
            // 
            this.pbIterBar.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Left)
                                                       | System.Windows.Forms.AnchorStyles.Right)));
            this.pbIterBar.Location = new System.Drawing.Point(4, 4);
            this.pbIterBar.Margin = new System.Windows.Forms.Padding(2);
            this.pbIterBar.Name = "pbIterBar";
            this.pbIterBar.Size = new System.Drawing.Size(199, 17);
            this.pbIterBar.TabIndex = 1;
            // 
            // panel25
            // 
            this.panel25.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel25.Location = new System.Drawing.Point(1, 43);
            this.panel25.Margin = new System.Windows.Forms.Padding(2);
            this.panel25.Name = "panel25";
            this.panel25.Size = new System.Drawing.Size(205, 2);
            this.panel25.TabIndex = 4;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label7.Location = new System.Drawing.Point(1, 9);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.label7.Size = new System.Drawing.Size(205, 34);
            this.label7.TabIndex = 0;
            this.label7.Text = "Статус:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(1, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(2);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(205, 9);
            this.panel5.TabIndex = 3;
            // 
            // panel10
            // 
            this.panel10.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel10.Location = new System.Drawing.Point(546, 17);
            this.panel10.Margin = new System.Windows.Forms.Padding(2);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(6, 110);
            this.panel10.TabIndex = 5;
            // 
            // pnlInfoCol3
            // 
            this.pnlInfoCol3.Controls.Add(this.pnlTotalTimeVal);
            this.pnlInfoCol3.Controls.Add(this.panel28);
            this.pnlInfoCol3.Controls.Add(this.pnlIterTotalVal);
            this.pnlInfoCol3.Controls.Add(this.label6);
            this.pnlInfoCol3.Controls.Add(this.panel6);
            this.pnlInfoCol3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlInfoCol3.Location = new System.Drawing.Point(235, 17);
            this.pnlInfoCol3.Margin = new System.Windows.Forms.Padding(2);
            this.pnlInfoCol3.Name = "pnlInfoCol3";
            this.pnlInfoCol3.Size = new System.Drawing.Size(105, 110);
            this.pnlInfoCol3.TabIndex = 2;
            // 
            // pnlTotalTimeVal
            // 
            this.pnlTotalTimeVal.Controls.Add(this.dfTotalTimeVal);
            this.pnlTotalTimeVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTotalTimeVal.Location = new System.Drawing.Point(0, 70);
            this.pnlTotalTimeVal.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTotalTimeVal.Name = "pnlTotalTimeVal";
            this.pnlTotalTimeVal.Size = new System.Drawing.Size(105, 25);
            this.pnlTotalTimeVal.TabIndex = 2;
            // 
            // dfTotalTimeVal
            // 
            this.dfTotalTimeVal.BackColor = System.Drawing.SystemColors.Window;
            this.dfTotalTimeVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dfTotalTimeVal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dfTotalTimeVal.Location = new System.Drawing.Point(0, 0);
            this.dfTotalTimeVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.dfTotalTimeVal.Name = "dfTotalTimeVal";
            this.dfTotalTimeVal.ReadOnly = false;
            this.dfTotalTimeVal.Size = new System.Drawing.Size(105, 25);
            this.dfTotalTimeVal.TabIndex = 2;
            this.dfTotalTimeVal.TabStop = false;
            this.dfTotalTimeVal.Text = "00:05:00";
            this.dfTotalTimeVal.Value = timeLimit1;
            this.dfTotalTimeVal.ValueChanged += new System.EventHandler(this.dfTotalTimeVal_ValueChanged);
            // 
            // panel28
            // 
            this.panel28.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel28.Location = new System.Drawing.Point(0, 68);
            this.panel28.Margin = new System.Windows.Forms.Padding(2);
            this.panel28.Name = "panel28";
            this.panel28.Size = new System.Drawing.Size(105, 2);
            this.panel28.TabIndex = 6;
            // 
            // pnlIterTotalVal
            // 
            this.pnlIterTotalVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlIterTotalVal.Controls.Add(this.dfIterTotalVal);
            this.pnlIterTotalVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlIterTotalVal.Location = new System.Drawing.Point(0, 43);
            this.pnlIterTotalVal.Margin = new System.Windows.Forms.Padding(0);
            this.pnlIterTotalVal.Name = "pnlIterTotalVal";
            this.pnlIterTotalVal.Size = new System.Drawing.Size(105, 25);
            this.pnlIterTotalVal.TabIndex = 1;
            // 
            // dfIterTotalVal
            // 
            this.dfIterTotalVal.BackColor = System.Drawing.SystemColors.Window;
            this.dfIterTotalVal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dfIterTotalVal.ForeColor = System.Drawing.Color.SpringGreen;
            this.dfIterTotalVal.Location = new System.Drawing.Point(0, 0);
            this.dfIterTotalVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.dfIterTotalVal.Name = "dfIterTotalVal";
            this.dfIterTotalVal.ReadOnly = false;
            this.dfIterTotalVal.Size = new System.Drawing.Size(103, 23);
            this.dfIterTotalVal.TabIndex = 1;
            this.dfIterTotalVal.TabStop = false;
            this.dfIterTotalVal.Text = "0";
            this.dfIterTotalVal.Value = 0;
            this.dfIterTotalVal.ValueChanged += new System.EventHandler(this.dfIterTotalVal_ValueChanged);
            // 
            // label6
            // 
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label6.Location = new System.Drawing.Point(0, 9);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.label6.Size = new System.Drawing.Size(105, 34);
            this.label6.TabIndex = 0;
            this.label6.Text = "Предельное";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(105, 9);
            this.panel6.TabIndex = 4;
            // 
            // pnlInfoCol2
            // 
            this.pnlInfoCol2.Controls.Add(this.lblTaskTimeVal);
            this.pnlInfoCol2.Controls.Add(this.panel27);
            this.pnlInfoCol2.Controls.Add(this.lblIterVal);
            this.pnlInfoCol2.Controls.Add(this.label4);
            this.pnlInfoCol2.Controls.Add(this.panel21);
            this.pnlInfoCol2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlInfoCol2.Location = new System.Drawing.Point(147, 17);
            this.pnlInfoCol2.Margin = new System.Windows.Forms.Padding(2);
            this.pnlInfoCol2.Name = "pnlInfoCol2";
            this.pnlInfoCol2.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.pnlInfoCol2.Size = new System.Drawing.Size(88, 110);
            this.pnlInfoCol2.TabIndex = 1;
            // 
            // lblTaskTimeVal
            // 
            this.lblTaskTimeVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTaskTimeVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.8F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point,
                ((byte) (204)));
            this.lblTaskTimeVal.Location = new System.Drawing.Point(0, 70);
            this.lblTaskTimeVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTaskTimeVal.Name = "lblTaskTimeVal";
            this.lblTaskTimeVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.lblTaskTimeVal.Size = new System.Drawing.Size(87, 25);
            this.lblTaskTimeVal.TabIndex = 2;
            this.lblTaskTimeVal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel27
            // 
            this.panel27.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel27.Location = new System.Drawing.Point(0, 68);
            this.panel27.Margin = new System.Windows.Forms.Padding(2);
            this.panel27.Name = "panel27";
            this.panel27.Size = new System.Drawing.Size(87, 2);
            this.panel27.TabIndex = 6;
            // 
            // lblIterVal
            // 
            this.lblIterVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblIterVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.8F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point,
                ((byte) (204)));
            this.lblIterVal.Location = new System.Drawing.Point(0, 43);
            this.lblIterVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblIterVal.Name = "lblIterVal";
            this.lblIterVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.lblIterVal.Size = new System.Drawing.Size(87, 25);
            this.lblIterVal.TabIndex = 1;
            this.lblIterVal.Text = "333";
            this.lblIterVal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label4.Location = new System.Drawing.Point(0, 9);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.label4.Size = new System.Drawing.Size(87, 34);
            this.label4.TabIndex = 0;
            this.label4.Text = "Текущее";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel21
            // 
            this.panel21.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel21.Location = new System.Drawing.Point(0, 0);
            this.panel21.Margin = new System.Windows.Forms.Padding(2);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(87, 9);
            this.panel21.TabIndex = 5;
            // 
            // pnlInfoCol1
            // 
            this.pnlInfoCol1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlInfoCol1.Controls.Add(this.lblTaskComputationTime);
            this.pnlInfoCol1.Controls.Add(this.lblIterations);
            this.pnlInfoCol1.Controls.Add(this.label5);
            this.pnlInfoCol1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlInfoCol1.Location = new System.Drawing.Point(7, 17);
            this.pnlInfoCol1.Margin = new System.Windows.Forms.Padding(2);
            this.pnlInfoCol1.Name = "pnlInfoCol1";
            this.pnlInfoCol1.Size = new System.Drawing.Size(140, 110);
            this.pnlInfoCol1.TabIndex = 0;
            // 
            // lblTaskComputationTime
            // 
            this.lblTaskComputationTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTaskComputationTime.Location = new System.Drawing.Point(0, 68);
            this.lblTaskComputationTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblTaskComputationTime.Name = "lblTaskComputationTime";
            this.lblTaskComputationTime.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblTaskComputationTime.Size = new System.Drawing.Size(140, 25);
            this.lblTaskComputationTime.TabIndex = 1;
            this.lblTaskComputationTime.Text = "Computation time";
            this.lblTaskComputationTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblIterations
            // 
            this.lblIterations.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblIterations.Location = new System.Drawing.Point(0, 43);
            this.lblIterations.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblIterations.Name = "lblIterations";
            this.lblIterations.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblIterations.Size = new System.Drawing.Size(140, 25);
            this.lblIterations.TabIndex = 4;
            this.lblIterations.Text = "iterations";
            this.lblIterations.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(140, 43);
            this.label5.TabIndex = 0;
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(2, 17);
            this.panel9.Margin = new System.Windows.Forms.Padding(2);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(5, 110);
            this.panel9.TabIndex = 4;
            // 
            // pbAbnormal
            // 
            this.pbAbnormal.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Left)
                                                       | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpKeyword(this.pbAbnormal, "Status/Control_modules.htm");
            this.helpProvider.SetHelpNavigator(this.pbAbnormal, System.Windows.Forms.HelpNavigator.Topic);
            this.pbAbnormal.Location = new System.Drawing.Point(96, 43);
            this.pbAbnormal.Margin = new System.Windows.Forms.Padding(2);
            this.pbAbnormal.Name = "pbAbnormal";
            this.helpProvider.SetShowHelp(this.pbAbnormal, true);
            this.pbAbnormal.Size = new System.Drawing.Size(250, 28);
            this.pbAbnormal.TabIndex = 4;
            this.pbAbnormal.Text = "Пометить точку невычисляемой";
            this.pbAbnormal.Click += new System.EventHandler(this.pbAbnormal_Click);
            // 
            // pbTerm
            // 
            this.pbTerm.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Left)
                                                       | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpKeyword(this.pbTerm, "Status/Control_modules.htm");
            this.helpProvider.SetHelpNavigator(this.pbTerm, System.Windows.Forms.HelpNavigator.Topic);
            this.pbTerm.Location = new System.Drawing.Point(96, 14);
            this.pbTerm.Margin = new System.Windows.Forms.Padding(2);
            this.pbTerm.Name = "pbTerm";
            this.helpProvider.SetShowHelp(this.pbTerm, true);
            this.pbTerm.Size = new System.Drawing.Size(250, 28);
            this.pbTerm.TabIndex = 3;
            this.pbTerm.Text = "Прервать";
            this.pbTerm.Click += new System.EventHandler(this.pbTerm_Click);
            // 
            // timer
            // 
            this.timer.Interval = 1000;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // pbConnectionsTest
            // 
            this.pbConnectionsTest.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Left)
                                                       | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpKeyword(this.pbConnectionsTest, "Status/Control_modules.htm");
            this.helpProvider.SetHelpNavigator(this.pbConnectionsTest, System.Windows.Forms.HelpNavigator.Topic);
            this.pbConnectionsTest.ImageIndex = 2;
            this.pbConnectionsTest.ImageList = this.imListTestConn;
            this.pbConnectionsTest.Location = new System.Drawing.Point(96, 72);
            this.pbConnectionsTest.Margin = new System.Windows.Forms.Padding(2);
            this.pbConnectionsTest.Name = "pbConnectionsTest";
            this.helpProvider.SetShowHelp(this.pbConnectionsTest, true);
            this.pbConnectionsTest.Size = new System.Drawing.Size(250, 28);
            this.pbConnectionsTest.TabIndex = 5;
            this.pbConnectionsTest.Text = "Тест соединений";
            this.pbConnectionsTest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pbConnectionsTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbConnectionsTest.UseVisualStyleBackColor = true;
            this.pbConnectionsTest.Click += new System.EventHandler(this.pbConnectionsTest_Click);
            // 
            // imListTestConn
            // 
            this.imListTestConn.ImageStream =
                ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imListTestConn.ImageStream")));
            this.imListTestConn.TransparentColor = System.Drawing.Color.White;
            this.imListTestConn.Images.SetKeyName(0, "Grey check.png");
            this.imListTestConn.Images.SetKeyName(1, "cancel_stop_exit_1583.png");
            this.imListTestConn.Images.SetKeyName(2, "Green check.png");
            // 
            // gbModels
            // 
            this.gbModels.Controls.Add(this.pnlStartStopTestButtons);
            this.gbModels.Dock = System.Windows.Forms.DockStyle.Right;
            this.gbModels.Location = new System.Drawing.Point(819, 0);
            this.gbModels.Margin = new System.Windows.Forms.Padding(2);
            this.gbModels.Name = "gbModels";
            this.gbModels.Padding = new System.Windows.Forms.Padding(2);
            this.gbModels.Size = new System.Drawing.Size(363, 205);
            this.gbModels.TabIndex = 5;
            this.gbModels.TabStop = false;
            this.gbModels.Text = "Управление моделями";
            // 
            // pnlStartStopTestButtons
            // 
            this.pnlStartStopTestButtons.Controls.Add(this.cbGetCalcedResult);
            this.pnlStartStopTestButtons.Controls.Add(this.pbCalcControl);
            this.pnlStartStopTestButtons.Controls.Add(this.pbTerm);
            this.pnlStartStopTestButtons.Controls.Add(this.pbAbnormal);
            this.pnlStartStopTestButtons.Controls.Add(this.pbConnectionsTest);
            this.pnlStartStopTestButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStartStopTestButtons.Location = new System.Drawing.Point(2, 17);
            this.pnlStartStopTestButtons.Margin = new System.Windows.Forms.Padding(2);
            this.pnlStartStopTestButtons.Name = "pnlStartStopTestButtons";
            this.pnlStartStopTestButtons.Size = new System.Drawing.Size(359, 186);
            this.pnlStartStopTestButtons.TabIndex = 12;
            // 
            // cbGetCalcedResult
            // 
            this.cbGetCalcedResult.AutoSize = true;
            this.cbGetCalcedResult.Location = new System.Drawing.Point(8, 104);
            this.cbGetCalcedResult.Name = "cbGetCalcedResult";
            this.cbGetCalcedResult.Size = new System.Drawing.Size(312, 21);
            this.cbGetCalcedResult.TabIndex = 16;
            this.cbGetCalcedResult.Text = "Не пересчитывать известные результаты ";
            this.cbGetCalcedResult.UseVisualStyleBackColor = true;
            this.cbGetCalcedResult.CheckedChanged += new System.EventHandler(this.cbGetCalcedResult_CheckedChanged);
            // 
            // pbCalcControl
            // 
            this.pbCalcControl.ImageIndex = 2;
            this.pbCalcControl.ImageList = this.imageList;
            this.pbCalcControl.Location = new System.Drawing.Point(7, 15);
            this.pbCalcControl.Margin = new System.Windows.Forms.Padding(2);
            this.pbCalcControl.Name = "pbCalcControl";
            this.pbCalcControl.Size = new System.Drawing.Size(84, 84);
            this.pbCalcControl.TabIndex = 0;
            this.pbCalcControl.UseVisualStyleBackColor = true;
            this.pbCalcControl.Click += new System.EventHandler(this.pbCalcControl_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream =
                ((System.Windows.Forms.ImageListStreamer) (resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.White;
            this.imageList.Images.SetKeyName(0, "tbtn_stop_1.png");
            this.imageList.Images.SetKeyName(1, "расчет оптимизации 48х48.png");
            this.imageList.Images.SetKeyName(2, "расчет параметрии 48х48.png");
            this.imageList.Images.SetKeyName(3, "пауза64.png");
            this.imageList.Images.SetKeyName(4, "пауза оптимизации 48х48.png");
            this.imageList.Images.SetKeyName(5, "server-add.png");
            // 
            // gbParamInfo
            // 
            this.gbParamInfo.Controls.Add(this.panel11);
            this.gbParamInfo.Controls.Add(this.panel8);
            this.gbParamInfo.Controls.Add(this.panel12);
            this.gbParamInfo.Controls.Add(this.panel13);
            this.gbParamInfo.Controls.Add(this.panel14);
            this.gbParamInfo.Controls.Add(this.panel7);
            this.gbParamInfo.Location = new System.Drawing.Point(42, 31);
            this.gbParamInfo.Margin = new System.Windows.Forms.Padding(2);
            this.gbParamInfo.Name = "gbParamInfo";
            this.gbParamInfo.Padding = new System.Windows.Forms.Padding(2);
            this.gbParamInfo.Size = new System.Drawing.Size(551, 139);
            this.gbParamInfo.TabIndex = 6;
            this.gbParamInfo.TabStop = false;
            this.gbParamInfo.Text = "Информация о параметрическом расчете:";
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.panel3);
            this.panel11.Controls.Add(this.label8);
            this.panel11.Controls.Add(this.panel24);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(270, 17);
            this.panel11.Margin = new System.Windows.Forms.Padding(2);
            this.panel11.Name = "panel11";
            this.panel11.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.panel11.Size = new System.Drawing.Size(273, 120);
            this.panel11.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pbCountBar);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(1, 43);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(272, 25);
            this.panel3.TabIndex = 5;
            // 
            // pbCountBar
            // 
            this.pbCountBar.Anchor =
                ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top |
                                                        System.Windows.Forms.AnchorStyles.Left)
                                                       | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCountBar.Location = new System.Drawing.Point(3, 4);
            this.pbCountBar.Margin = new System.Windows.Forms.Padding(2);
            this.pbCountBar.Name = "pbCountBar";
            this.pbCountBar.Size = new System.Drawing.Size(267, 17);
            this.pbCountBar.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Top;
            this.label8.Location = new System.Drawing.Point(1, 9);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.label8.Size = new System.Drawing.Size(272, 34);
            this.label8.TabIndex = 0;
            this.label8.Text = "Status:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel24
            // 
            this.panel24.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel24.Location = new System.Drawing.Point(1, 0);
            this.panel24.Margin = new System.Windows.Forms.Padding(2);
            this.panel24.Name = "panel24";
            this.panel24.Size = new System.Drawing.Size(272, 9);
            this.panel24.TabIndex = 4;
            // 
            // panel8
            // 
            this.panel8.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel8.Location = new System.Drawing.Point(543, 17);
            this.panel8.Margin = new System.Windows.Forms.Padding(2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(6, 120);
            this.panel8.TabIndex = 5;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.lblCountTotalVal);
            this.panel12.Controls.Add(this.label11);
            this.panel12.Controls.Add(this.panel23);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel12.Location = new System.Drawing.Point(210, 17);
            this.panel12.Margin = new System.Windows.Forms.Padding(2);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(60, 120);
            this.panel12.TabIndex = 2;
            // 
            // lblCountTotalVal
            // 
            this.lblCountTotalVal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCountTotalVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCountTotalVal.Location = new System.Drawing.Point(0, 43);
            this.lblCountTotalVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCountTotalVal.Name = "lblCountTotalVal";
            this.lblCountTotalVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.lblCountTotalVal.Size = new System.Drawing.Size(60, 25);
            this.lblCountTotalVal.TabIndex = 1;
            this.lblCountTotalVal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Location = new System.Drawing.Point(0, 9);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.label11.Size = new System.Drawing.Size(60, 34);
            this.label11.TabIndex = 0;
            this.label11.Text = "Total";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel23
            // 
            this.panel23.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel23.Location = new System.Drawing.Point(0, 0);
            this.panel23.Margin = new System.Windows.Forms.Padding(2);
            this.panel23.Name = "panel23";
            this.panel23.Size = new System.Drawing.Size(60, 9);
            this.panel23.TabIndex = 5;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.lblParamTimeVal);
            this.panel13.Controls.Add(this.lblCountVal);
            this.panel13.Controls.Add(this.label15);
            this.panel13.Controls.Add(this.panel22);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel13.Location = new System.Drawing.Point(129, 17);
            this.panel13.Margin = new System.Windows.Forms.Padding(2);
            this.panel13.Name = "panel13";
            this.panel13.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.panel13.Size = new System.Drawing.Size(81, 120);
            this.panel13.TabIndex = 1;
            // 
            // lblParamTimeVal
            // 
            this.lblParamTimeVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblParamTimeVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.8F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point,
                ((byte) (204)));
            this.lblParamTimeVal.Location = new System.Drawing.Point(0, 68);
            this.lblParamTimeVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblParamTimeVal.Name = "lblParamTimeVal";
            this.lblParamTimeVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.lblParamTimeVal.Size = new System.Drawing.Size(80, 25);
            this.lblParamTimeVal.TabIndex = 7;
            this.lblParamTimeVal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCountVal
            // 
            this.lblCountVal.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCountVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.8F, System.Drawing.FontStyle.Regular,
                System.Drawing.GraphicsUnit.Point,
                ((byte) (204)));
            this.lblCountVal.Location = new System.Drawing.Point(0, 43);
            this.lblCountVal.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCountVal.Name = "lblCountVal";
            this.lblCountVal.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.lblCountVal.Size = new System.Drawing.Size(80, 25);
            this.lblCountVal.TabIndex = 1;
            this.lblCountVal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Dock = System.Windows.Forms.DockStyle.Top;
            this.label15.Location = new System.Drawing.Point(0, 9);
            this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label15.Name = "label15";
            this.label15.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this.label15.Size = new System.Drawing.Size(80, 34);
            this.label15.TabIndex = 0;
            this.label15.Text = "Current №";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel22
            // 
            this.panel22.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel22.Location = new System.Drawing.Point(0, 0);
            this.panel22.Margin = new System.Windows.Forms.Padding(2);
            this.panel22.Name = "panel22";
            this.panel22.Size = new System.Drawing.Size(80, 9);
            this.panel22.TabIndex = 6;
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.lblParamComputationTime);
            this.panel14.Controls.Add(this.label18);
            this.panel14.Controls.Add(this.label19);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel14.Location = new System.Drawing.Point(8, 17);
            this.panel14.Margin = new System.Windows.Forms.Padding(2);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(121, 120);
            this.panel14.TabIndex = 0;
            // 
            // lblParamComputationTime
            // 
            this.lblParamComputationTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblParamComputationTime.Location = new System.Drawing.Point(0, 68);
            this.lblParamComputationTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblParamComputationTime.Name = "lblParamComputationTime";
            this.lblParamComputationTime.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.lblParamComputationTime.Size = new System.Drawing.Size(121, 25);
            this.lblParamComputationTime.TabIndex = 5;
            this.lblParamComputationTime.Text = "Time";
            this.lblParamComputationTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Dock = System.Windows.Forms.DockStyle.Top;
            this.label18.Location = new System.Drawing.Point(0, 43);
            this.label18.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label18.Name = "label18";
            this.label18.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
            this.label18.Size = new System.Drawing.Size(121, 25);
            this.label18.TabIndex = 4;
            this.label18.Text = "Points";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Dock = System.Windows.Forms.DockStyle.Top;
            this.label19.Location = new System.Drawing.Point(0, 0);
            this.label19.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(121, 43);
            this.label19.TabIndex = 0;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(2, 17);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(6, 120);
            this.panel7.TabIndex = 4;
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.pbShowCalcNodesStatInfo);
            this.panel15.Controls.Add(this.pbRunConditions);
            this.panel15.Controls.Add(this.gbTaskInfo);
            this.panel15.Controls.Add(this.gbParamInfo);
            this.panel15.Controls.Add(this.panel17);
            this.panel15.Controls.Add(this.gbModels);
            this.panel15.Controls.Add(this.panel16);
            this.panel15.Controls.Add(this.panel20);
            this.panel15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel15.Location = new System.Drawing.Point(0, 3);
            this.panel15.Margin = new System.Windows.Forms.Padding(2);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(1188, 205);
            this.panel15.TabIndex = 7;
            // 
            // pbRunConditions
            // 
            this.pbRunConditions.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.pbRunConditions.BackgroundImage = global::nmStatus.Properties.Resources.settings_appr;
            this.pbRunConditions.BackgroundImageLayout =ImageLayout.Center;
            this.pbRunConditions.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbRunConditions.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.pbRunConditions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbRunConditions.ForeColor = System.Drawing.Color.MediumTurquoise;
            this.pbRunConditions.Location = new System.Drawing.Point(11, 175);
            this.pbRunConditions.Name = "pbRunConditions";
            this.pbRunConditions.Size = new System.Drawing.Size(25, 25);
            this.pbRunConditions.TabIndex = 11;
            this.pbRunConditions.UseVisualStyleBackColor = true;
            this.pbRunConditions.Click += new System.EventHandler(this.pbRunConditions_Click);

            
            // 
            // panel17
            // 
            this.panel17.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel17.Location = new System.Drawing.Point(809, 0);
            this.panel17.Margin = new System.Windows.Forms.Padding(2);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(10, 205);
            this.panel17.TabIndex = 8;
            // 
            // panel16
            // 
            this.panel16.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel16.Location = new System.Drawing.Point(1182, 0);
            this.panel16.Margin = new System.Windows.Forms.Padding(2);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(6, 205);
            this.panel16.TabIndex = 7;
            // 
            // panel20
            // 
            this.panel20.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel20.Location = new System.Drawing.Point(0, 0);
            this.panel20.Margin = new System.Windows.Forms.Padding(2);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(6, 205);
            this.panel20.TabIndex = 9;
            // 
            // panel18
            // 
            this.panel18.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel18.Location = new System.Drawing.Point(0, 0);
            this.panel18.Margin = new System.Windows.Forms.Padding(2);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(1188, 3);
            this.panel18.TabIndex = 8;
            // 
            // panel19
            // 
            this.panel19.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel19.Location = new System.Drawing.Point(0, 208);
            this.panel19.Margin = new System.Windows.Forms.Padding(2);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(1188, 3);
            this.panel19.TabIndex = 9;
            // 
            // pbShowCalcNodesStatInfo
            // 
            this.pbShowCalcNodesStatInfo.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.pbShowCalcNodesStatInfo.CurrentCallIndex = -1;
            this.pbShowCalcNodesStatInfo.Cursor = Cursors.Hand;
            this.pbShowCalcNodesStatInfo.Location = new System.Drawing.Point(42, 175);
            this.pbShowCalcNodesStatInfo.MaximumSize = new System.Drawing.Size(25, 25);
            this.pbShowCalcNodesStatInfo.MinimumSize = new System.Drawing.Size(25, 25);
            this.pbShowCalcNodesStatInfo.Name = "pbShowCalcNodesStatInfo";
            this.pbShowCalcNodesStatInfo.Size = new System.Drawing.Size(25, 25);
            this.pbShowCalcNodesStatInfo.TabIndex = 10;
            this.pbShowCalcNodesStatInfo.CurrentCallIndexChanged += new nmGridProtocol.CurrentCallIndexChangedEventHandler(this.pbShowCalcNodesStatInfo_CurrentCallIndexChanged);

            // 
            // nmPrcssStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.Controls.Add(this.panel15);
            this.Controls.Add(this.panel19);
            this.Controls.Add(this.panel18);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "nmPrcssStatus";
            this.Size = new System.Drawing.Size(1188, 211);
            this.Load += new System.EventHandler(this.nmPrcssStatus_Load);
            this.gbTaskInfo.ResumeLayout(false);
            this.pnlInfoCol4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlInfoCol3.ResumeLayout(false);
            this.pnlTotalTimeVal.ResumeLayout(false);
            this.pnlIterTotalVal.ResumeLayout(false);
            this.pnlInfoCol2.ResumeLayout(false);
            this.pnlInfoCol1.ResumeLayout(false);
            this.gbModels.ResumeLayout(false);
            this.pnlStartStopTestButtons.ResumeLayout(false);
            this.pnlStartStopTestButtons.PerformLayout();
            this.gbParamInfo.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        #endregion

        /// <summary>
        /// Shows the task group in both optimization views and the parametric group in the
        /// Parametric view; neither group is shown in the Selective view. Resident projects
        /// additionally get the result-reuse check box and the terminate, abnormal and
        /// connection-test buttons.
        /// </summary>
        public void SetGUIType(StatusShowUiType uiType)
        {
            gbTaskInfo.Visible = StatusShowUiType.OptimManual == uiType || StatusShowUiType.OptimAuto == uiType;
            gbParamInfo.Visible = StatusShowUiType.Parametric == uiType;
            // Reads m_ProjInfo without a null check, so a project must already be set.
            var isResidentCalculationMode = m_ProjInfo.Type == nmProjDataExchangeType.Resident;
            cbGetCalcedResult.Visible = isResidentCalculationMode;

            pbTerm.Visible = isResidentCalculationMode;
            pbAbnormal.Visible = isResidentCalculationMode;
            pbConnectionsTest.Visible = isResidentCalculationMode;

            // Outside resident mode the box shrinks to fit the calc button alone: its right edge
            // plus twice its left offset. With the designer values (Left 7, width 84) that is 91 +
            // 14 = 105.
            gbModels.Width = isResidentCalculationMode ? _gbModelsAutomaticProjTypeWidth : pbCalcControl.Right + 2 * pbCalcControl.Left;
            gbModels.Text = isResidentCalculationMode 
                ? nmMUISupportForm.SolvaTra_nmPrcssStatus_GroupBox_gbModels_Text 
                : nmMUISupportForm.SolvaTra_nmPrcssStatus_GroupBox_gbModels_Manual_Text;

            // Stored before the calls below because SetStartIcon, pbShowCalcNodesStatInfoInit,
            // RaiseOnCurProgressChanged and SetPbCalcControlEnabled read the view type.
            m_enmStatusShowUiType = uiType;
            SetStartIcon();
            pbShowCalcNodesStatInfoInit();
            RaiseOnCurProgressChanged();
            ReinitConnectionTestImage();
            SetPbCalcControlEnabled(uiType);
        }

        public bool isManualGUI
        {
            get
            {
                return
                    StatusShowUiType.OptimManual == m_enmStatusShowUiType;
            }
        }

        public bool isParamGUI
        {
            get
            {
                return
                    StatusShowUiType.Parametric == m_enmStatusShowUiType;
            }
        }

        public bool isTaskGUI
        {
            get
            {
                return
                    StatusShowUiType.OptimAuto == m_enmStatusShowUiType;
            }
        }

        /// <summary>
        /// The Parametric and Selective views are not optimization views, so they take the
        /// point-based branches in SetTotalVal, SetCurVal and SetPrevCalcTime.
        /// </summary>
        public bool isOptimGUI
        {
            get { return isManualGUI || isTaskGUI; }
        }
        public bool isSelectiveGUI
        {
            get { return StatusShowUiType.Selective == m_enmStatusShowUiType; }
        }

        #region public function;

        public void SetTotalVal(nmTaskExecuteInfo elExecLimit, bool bStartTimer)
        {
            // Puts the terminate button in its "terminate" state; ContinueStatus and pbTerm_Click
            // both branch on this text.
            pbTerm.Text = nmMUISupport.SolvaTrapbTermText;
            _elExecLimit = elExecLimit;

            if (isOptimGUI)
            {
                // When the limit is exactly 100000 iterations, the iteration-limit editor is
                // hidden; otherwise it shows the limit.
                if (elExecLimit.Iterations == 100000)
                    dfIterTotalVal.Visible = false;
                else
                {
                    dfIterTotalVal.Visible = true;
                    dfIterTotalVal.Text = elExecLimit.Iterations.ToString();
                }

                pbIterBar.Minimum = 0;
                pbIterBar.Maximum = elExecLimit.Iterations;
                pbIterBar.Value = 0;

                m_iSec = 0;
                pbTimeVal.Minimum = 0;
                // Converts the limit to seconds. For example, 0 days, 1 hour and 30 minutes gives
                // ((0*24+1)*60+30)*60 = 5400.
                pbTimeVal.Maximum = ((elExecLimit.Days * 24 + elExecLimit.Hours) * 60 + elExecLimit.Minutes) * 60;
                pbTimeVal.Value = 0;

                // The editor is given the days, hours and minutes of the limit, with seconds set
                // to 0.
                dfTotalTimeVal.Value =
                    new lornetroTimeLimitEditor2.TimeLimit(elExecLimit.Days, elExecLimit.Hours, elExecLimit.Minutes, 0);
                RaiseOnCurProgressChanged();
            }
            else
            {
                // The second counter is reset in both branches, so the elapsed-time label restarts
                // from zero on the next tick.
                m_iSec = 0;
                lblCountTotalVal.Text = elExecLimit.Iterations.ToString();
                pbCountBar.Minimum = 0;
                pbCountBar.Maximum = elExecLimit.Iterations;
                pbCountBar.Value = 0;
                pbCountBar.Refresh();
            }

            // The timer is started only on request; ContinueStatus can start it later.
            if (bStartTimer) timer.Start();
        }

        #endregion public function;

        #region Update gui informations

        /// <summary>
        /// The reference is stored even when it is null, and the rest of the update is then
        /// skipped.
        /// </summary>
        public void ProjInfoUpdate(nmProjInfoCls projInfo)
        {
            m_ProjInfo = projInfo;
            if (null == projInfo)
                return;

            // Goes through the setter so that subscribers get ProjectModeChanged and
            // ProjInfoChanged when the mode actually differs.
            if (ProjectMode != projInfo.Mode)
                ProjectMode = projInfo.Mode;

            pbShowCalcNodesStatInfoInit();
            // If the value changes, this fires cbGetCalcedResult_CheckedChanged, which writes the
            // same value back and raises ProjInfoChanged and ProjViewChanged.
            cbGetCalcedResult.Checked = m_ProjInfo._bUseAlreadyCountedPoints;
        }

        private int CurrentCallIndex
        {
            get
            {
                // Returns -1 with no project, or in optimization views with no selected task.
                // Otherwise it returns the protocol length: the selected task's CalcProtocol in
                // optimization views, ParamStudioProtocol in the others.
                if (null == m_ProjInfo)
                    return -1;

                if (isOptimGUI)
                {
                    if (!m_ProjInfo.Tasks.SelectedExists)
                        return -1;

                    return m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count;
                }

                return m_ProjInfo.ParamStudioProtocol.Count;
            }
        }

        private void pbShowCalcNodesStatInfoInit()
        {
            // The second argument is true in every view except Parametric.
            pbShowCalcNodesStatInfo.Init(m_ProjInfo, !(m_enmStatusShowUiType == StatusShowUiType.Parametric),
                CurrentCallIndex);
        }

        public void SetCurVal(int iCurIter, int iCurParOptPnt)
        {
            if (isOptimGUI)
            {
                // The label always shows the new iteration, but a value above the bar's Maximum
                // returns here. That also skips the node-index update and the progress event
                // below.
                lblIterVal.Text = iCurIter.ToString();
                if (iCurIter > pbIterBar.Maximum) return;
                pbIterBar.Value = iCurIter;

                // Taskbar progress and disabling the connection test happen only while the timer
                // is running.
                if (timer.Enabled)
                {
                    pbIterBar.SetTaskbarProgress();
                    pbConnectionsTest.Enabled = false;
                }
            }
            else
            {
                // Turns the run-relative index into an absolute point number. For example,
                // Iterations 50, IterationsDelta 20 and iCurIter 5 give 50 - 20 + 5 = 35.
                iCurIter = _elExecLimit.Iterations - _elExecLimit.IterationsDelta + iCurIter;
                lblCountVal.Text = iCurIter.ToString();
                if(iCurIter > pbCountBar.Maximum)
                    return;
                pbCountBar.Value = iCurIter;
                pbCountBar.Refresh();
                // Only while the calc button shows a stop image is the point treated as part of an
                // active run.
                if (pbCalcControl.ImageIndex == (int) CalcControlImageIndexes.ParamStop ||
                    pbCalcControl.ImageIndex == (int) CalcControlImageIndexes.OptimStop)
                {
                    pbCountBar.SetTaskbarProgress();
                    pbConnectionsTest.Enabled = false;
                }
            }

            // Обновление текущего вычисляемого узла на панели управления.
            pbShowCalcNodesStatInfo.CurrentCallIndex = CurrentCallIndex;
            RaiseOnCurProgressChanged();
        }

        private void SetPbCalcControlEnabled(StatusShowUiType uiType)
        {
            // Always enabled in non-Parametric views. In Parametric it needs at least one protocol
            // point and a non-snapshot project, and it then reads m_ProjInfo.
            pbCalcControl.Enabled =
                uiType != StatusShowUiType.Parametric ||
                (m_ProjInfo.ParamStudioProtocol.Count > 0 && !m_ProjInfo.IsSnapshotProject);
        }

        private void SetPbCalcControlEnabled()
        {
            SetPbCalcControlEnabled(m_enmStatusShowUiType);
        }

        private void ReInitCPUGui()
        {
            SetPbCalcControlEnabled();
            // The connection test is allowed only while the calc button shows a run or continue
            // image, not a stop image.
            pbConnectionsTest.Enabled = pbCalcControl.ImageIndex != (int)CalcControlImageIndexes.ParamStop &&
                                        !(pbCalcControl.ImageIndex == (int)CalcControlImageIndexes.OptimStop);
        }


        public void SetStartIcon()
        {
            // Unlocks both limit editors so the user can change them before starting.
            LimitsReadOnly(false);

            // In optimization views, any progress on the iteration bar gives the continue image,
            // otherwise the run image; other views always get the parametric run image.
            pbCalcControl.ImageIndex = isOptimGUI
                ? (pbIterBar.Value > 0 ? (int)CalcControlImageIndexes.OptimContinue : (int)CalcControlImageIndexes.OptimRun)
                : (int)CalcControlImageIndexes.ParamRun;
            ReInitCPUGui();
        }

        public void StopStatus()
        {
            // Stops the timer only; m_iSec is kept, so ContinueStatus resumes counting from the
            // same second.
            timer.Stop();
        }

        public void SetPrevCalcTime(TimeSpan sp)
        {
            // Uses TimeSpan's default format; for example, 90 seconds gives "00:01:30". Refresh
            // repaints the label at once.
            string strDate = sp.ToString();
            var timeLabel = isOptimGUI ? lblTaskTimeVal : lblParamTimeVal;
            timeLabel.Text = strDate;
            timeLabel.Refresh();
        }

        public TimeSpan GetCalcTime()
        {
            try
            {
                // Reads back the label written by SetPrevCalcTime. Empty or unparsable text gives
                // TimeSpan.Zero.
                return TimeSpan.Parse(isOptimGUI ? lblTaskTimeVal.Text : lblParamTimeVal.Text);
            }
            catch
            {
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Обновление информации о расчете
        /// </summary>
        public void ContinueStatus()
        {
            // Restarts the timer only in optimization views, and only while the terminate button
            // is in its "terminate" state.
            if (!isOptimGUI) return;

            if (pbTerm.Text == nmMUISupport.SolvaTrapbTermText)
            {
                timer.Start();
            }
        }

        #endregion Update gui informations

        /// <summary>
        /// Таймер. Используется ыля определения истечения лмта времени, обновления информации о текущем времени расчета.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // A BeforeTimer subscriber can skip a tick by returning false; with no subscriber
            // every tick proceeds.
            if (!RaiseBeforeTimer())
                return;

            UpdateTimerVals();
            RaiseAfterTimer();
        }

        private void UpdateTimerVals()
        {
            // Incremented before the limit check. With a 300 s limit, tick 301 stops the timer,
            // shows the message and raises BreakCalculation, and the bar stays at 300. A zero
            // limit stops on the first tick.
            m_iSec++;

            if (isOptimGUI)
            {
                if (m_iSec > pbTimeVal.Maximum || m_iSec < pbTimeVal.Minimum)
                {
                    StopStatus();

                    nmMessageBox.Show(this, nmMUISupport.nmMainCtlStopCritMaxTimeMsg);
                    RaiseBreakCalculation();

                    return;
                }

                pbTimeVal.Value = (int) m_iSec;
            }

            // The elapsed-time label is updated in every view, but not on the tick that exceeded
            // the limit.
            SetPrevCalcTime(new TimeSpan(0, 0, (int) m_iSec));
        }

        private void LimitsReadOnly(bool isReadOnly)
        {
            dfIterTotalVal.ReadOnly = dfTotalTimeVal.ReadOnly = isReadOnly;
        }

        #region CPU button event Bengin

        /// <summary>
        /// Состояние текущего расчета.
        /// </summary>
        public nmStatusRunningState isRunning
        {
            get
            {
                return _isRunning;
            }
            set{
            _isRunning = value;}
        }

        /// <summary>
        /// A two-state toggle keyed on the button text. Terminate asks subscribers with
        /// OnTermModel(true) and, only if they return true, switches to the restart text and stops
        /// the timer. Restart asks with false and, on true, switches back and resumes the timer.
        /// Any exception ends the click with no further action.
        /// </summary>
        private void pbTerm_Click(object sender, EventArgs e)
        {
            try
            {
                if (pbTerm.Text == nmMUISupport.SolvaTrapbTermText)
                {
                    if (RaiseOnTermModel(true))
                    {
                        SwitchTermTextToTryRest();
                        StopStatus();
                    }
                }
                else if (pbTerm.Text == nmMUISupport.SolvaTrapbTermTextTryRestart)
                {
                    if (RaiseOnTermModel(false))
                    {
                        SwitchTermTextToTerminate();
                        ContinueStatus();
                    }
                }
            }
            catch
            {
            }
        }

        #region Enable/Disable button



        /// <summary>
        /// Locks the limits, switches the calc button to the stop image for the current view, and
        /// through ReInitCPUGui disables the connection test. The abnormal button follows the
        /// terminate state.
        /// </summary>
        public void EnableTermBut()
        {
            LimitsReadOnly(true);
            pbTerm.Enabled = true;
            pbAbnormal.Enabled = (pbTerm.Text == nmMUISupport.SolvaTrapbTermText);
            pbCalcControl.ImageIndex = isOptimGUI ? (int)CalcControlImageIndexes.OptimStop : (int)CalcControlImageIndexes.ParamStop;
            ReInitCPUGui();
        }

        /// <summary>
        /// Leaves the calc button image as it is; ReInitCPUGui recomputes its enabled state and
        /// that of the connection test.
        /// </summary>
        public void DisableTermBut()
        {
            pbTerm.Enabled = false;
            pbAbnormal.Enabled = false;
            ReInitCPUGui();
        }
        #endregion Enable/Disable button

        /// <summary>
        /// Each value is a position in imageList as filled in InitializeComponent.
        /// </summary>
        private enum CalcControlImageIndexes
        {
            ParamStop = 0,
            OptimRun = 1,
            ParamRun = 2,
            OptimStop = 3,
            OptimContinue = 4
        }
        #endregion CPU button event End

        #region OnAbnormalModel

        #region private function

        private void pbAbnormal_Click(object sender, EventArgs e)
        {
            RaiseOnAbnormalModel();
        }

        public void SwitchTermTextToTerminate()
        {
            // The abnormal button is enabled only in the "terminate" state and disabled in the
            // restart state.
            pbTerm.Text = nmMUISupport.SolvaTrapbTermText;
            pbAbnormal.Enabled = true;
        }

        public void SwitchTermTextToTryRest()
        {
            pbTerm.Text = nmMUISupport.SolvaTrapbTermTextTryRestart;
            pbAbnormal.Enabled = false;
        }

        #endregion private function

        #region events

        public event OnTermModelEventHandler OnTermModel
        {
            add { hOnTermModel += value; }
            remove { hOnTermModel -= value; }
        }
        OnTermModelEventHandler hOnTermModel = null;
        protected virtual bool RaiseOnTermModel(bool bTerm)
        {
            // Returns false when nobody subscribes. Otherwise the handler receives the selected
            // CPU and the flag, and its result is cast to bool.
            return null != hOnTermModel && (bool)MTDelegate.Invoke(hOnTermModel, this.m_ProjInfo.SelectedCPU, bTerm);
        }

        public event OnShowCPUSettingsEventHandler OnShowCPUSettings
        {
            add { hOnShowCPUSettingsEventHandler += value; }
            remove { hOnShowCPUSettingsEventHandler -= value; }
        }
        OnShowCPUSettingsEventHandler hOnShowCPUSettingsEventHandler = null;
        protected virtual void RaiseOnShowCPUSettings()
        {
            // Invokes the handler with no arguments, and only when one is attached.
            if (null != hOnShowCPUSettingsEventHandler)
                MTDelegate.Invoke(hOnShowCPUSettingsEventHandler);
        }

        public event EventHandler OnShowOptimAlgSettings;
        private void RaiseOnShowOptimAlgSettings()
        {
            // A plain event with no arguments; it is raised only when a subscriber exists.
            if (null != OnShowOptimAlgSettings)
                OnShowOptimAlgSettings(this, EventArgs.Empty);
        }

        public event OnStartStopCalcProcessInvitedEventHandler OnStartStopCalcProcessInvited
        {
            add { hOnStartStopCalcProcessInvited += value; }
            remove { hOnStartStopCalcProcessInvited -= value; }
        }
        OnStartStopCalcProcessInvitedEventHandler hOnStartStopCalcProcessInvited = null;
        protected virtual void RaiseOnStartStopCalcProcessInvited()
        {
            // Reached from pbCalcControl_Click. Subscribers decide whether to start or stop the
            // run.
            if (null != hOnStartStopCalcProcessInvited)
                MTDelegate.Invoke(hOnStartStopCalcProcessInvited);
        }

        public event OnAbnormalModelEventHandler OnAbnormalModel
        {
            add { hOnAbnormalModel += value; }
            remove { hOnAbnormalModel -= value; }
        }
        OnAbnormalModelEventHandler hOnAbnormalModel = null;
        protected virtual void RaiseOnAbnormalModel()
        {
            // Does nothing without subscribers. With no selected CPU it logs an assertion and
            // selects the default one before the handler gets it with false.
            if (null == hOnAbnormalModel) return;
            if (null == m_ProjInfo.SelectedCPU)
            {
                SharedLog.AddToLogAssert("nmPrcssStatus.RaiseOnAbnormalModel. Нет выбранного расчетного узла. Будет взят первый.");
                m_ProjInfo.SetDefaultSelectedCPU();
            }

            MTDelegate.Invoke(hOnAbnormalModel, m_ProjInfo.SelectedCPU, false);
        }

        public event OnCurProgressChangedEventHandler OnCurProgressChanged
        {
            add { hOnCurProgressChanged += value; }
            remove { hOnCurProgressChanged -= value; }
        }
        OnCurProgressChangedEventHandler hOnCurProgressChanged = null;
        protected virtual void RaiseOnCurProgressChanged()
        {
            // The minimum always comes from the iteration bar. Maximum and value come from the
            // iteration bar in the optimization views (Task and Manual), and from the point bar in
            // all others.
            if (null != hOnCurProgressChanged)
                MTDelegate.Invoke(hOnCurProgressChanged, pbIterBar.Minimum, isOptimGUI ? pbIterBar.Maximum : pbCountBar.Maximum, isOptimGUI ? pbIterBar.Value : pbCountBar.Value);
        }

        public event nmEventHandler_BeforeTimer BeforeTimer
        {
            add { hBeforeTimer += value; }
            remove { hBeforeTimer -= value; }
        }
        nmEventHandler_BeforeTimer hBeforeTimer = null;
        protected virtual bool RaiseBeforeTimer()
        {
            // Returns true when nobody subscribes, so the tick proceeds.
            if (null == hBeforeTimer) return true;
            return (bool)MTDelegate.Invoke(hBeforeTimer, this);
        }

        public event nmEventHandler_AfterTimer AfterTimer
        {
            add { hAfterTimer += value; }
            remove { hAfterTimer -= value; }
        }
        nmEventHandler_AfterTimer hAfterTimer = null;
        protected virtual void RaiseAfterTimer()
        {
            // Passes elapsed time in milliseconds; for example, 90 seconds gives 90000, computed
            // in long arithmetic.
            if (null != hAfterTimer) MTDelegate.Invoke(hAfterTimer, this, m_iSec * 1000);
        }

        public event nmEventHandler_BreakCalculation BreakCalculation
        {
            add { hBreakCalculation += value; }
            remove { hBreakCalculation -= value; }
        }
        nmEventHandler_BreakCalculation hBreakCalculation = null;
        protected virtual void RaiseBreakCalculation()
        {
            if (null != hBreakCalculation) MTDelegate.Invoke(hBreakCalculation, this);
        }

        #endregion events

        #endregion OnAbnormalModel

        public event nmEventHandler_DoConnectionTest DoConnectionTest
        {
            add { hDoConnectionTest += value; }
            remove { hDoConnectionTest -= value; }
        }
        nmEventHandler_DoConnectionTest hDoConnectionTest = null;
        protected virtual bool RaiseDoConnectionTest()
        {
            // Returns true when nobody subscribes. The click handler ignores this result and
            // re-reads the static connection status.
            return null == hDoConnectionTest ? true : (bool)MTDelegate.Invoke(hDoConnectionTest, this);
        }

        #region Projinfo changed notification

        protected void RaiseProjInfoChanged()
        {
            if (hProjInfoChanged != null)
            {
                // Subscribers receive null rather than EventArgs.Empty as their argument.
                System.EventArgs e = null;
                hProjInfoChanged(this, e);
            }
        }

        protected void FireProjViewChanged()
        {
            if (ProjViewChanged != null) ProjViewChanged(this, new EventArgs());
        }

        #endregion Projinfo changed notification

        private void pbCalcControl_Click(object sender, EventArgs e)
        {
            // Disabled until ReInitCPUGui runs again (via SetStartIcon, EnableTermBut,
            // DisableTermBut or SetGUIType), so a second click cannot repeat the request.
            pbCalcControl.Enabled = false;
            RaiseOnStartStopCalcProcessInvited();
        }

        private void nmPrcssStatus_Load(object sender, EventArgs e)
        {
            // The group boxes have fixed designer positions; on load both are docked to fill, and
            // SetGUIType decides which is visible.
            gbTaskInfo.Dock = gbParamInfo.Dock = DockStyle.Fill;

            // Captured here, before SetGUIType can shrink the box for a non-resident project.
            _gbModelsAutomaticProjTypeWidth = gbModels.Width;
        }

        public XElement GetPrcssStatusInXML()
        {
            // The Parametric view reports only the point labels. Every other view, Selective
            // included, reports the optimization fields.
            if (isParamGUI)
            {
                return new XElement("ParamCalcInfo",
                    new XAttribute("curPoint", lblCountVal.Text),
                    new XAttribute("maxPoint", lblCountTotalVal.Text)
                );
            }
            var elapsedTime = GetCalcTime();
            // timePercentProgress is elapsed over limit times 100; for example, 150 s elapsed of
            // "00:05:00" (300 s) gives 50.
            TimeSpan taskTimeSpan = TimeSpan.Parse(dfTotalTimeVal.Text);
            return new XElement("OptimCalcInfo",
                new XAttribute("curIter", lblIterVal.Text),
                new XAttribute("maxIter", dfIterTotalVal.Text),
                new XAttribute("curTime", lblTaskTimeVal.Text),
                new XAttribute("maxTime", dfTotalTimeVal.Text),
                new XAttribute("timePercentProgress", elapsedTime.TotalSeconds/taskTimeSpan.TotalSeconds*100.0)
            );
        }

        private void pbConnectionsTest_Click(object sender, EventArgs e)
        {
            RaiseDoConnectionTest();
            ReinitConnectionTestImage();
        }

        private void dfIterTotalVal_ValueChanged(object sender, EventArgs e)
        {
            // Only the Task view writes the limit into the selected task; Manual view edits stay
            // in the editor.
            if(!isTaskGUI)
                return;
            m_ProjInfo.Tasks.SelectedTask.ExecLimit.Iterations = dfIterTotalVal.Value;
        }

        private void dfTotalTimeVal_ValueChanged(object sender, EventArgs e)
        {
            if (!isTaskGUI)
                return;

            // The editor's seconds are not copied; the task stores days, hours and minutes only.
            var timeLimit = dfTotalTimeVal.Value;
            m_ProjInfo.Tasks.SelectedTask.ExecLimit.Days = timeLimit.Days;
            m_ProjInfo.Tasks.SelectedTask.ExecLimit.Hours = timeLimit.Hours;
            m_ProjInfo.Tasks.SelectedTask.ExecLimit.Minutes = timeLimit.Minutes;
        }

        public nmProjectMode ProjectMode
        {
            get { return _projectMode; }
            set
            {
                // Setting the same value does nothing. With no project the mode is stored locally
                // and no events are raised.
                if (_projectMode == value)
                    return;
                _projectMode = value;
                if (null == m_ProjInfo)
                    return;
                m_ProjInfo.Mode = value;
                RaiseProjectModeChanged();
                RaiseProjInfoChanged();
            }
        }

        private void RaiseProjectModeChanged()
        {
            if (null == ProjectModeChanged)
                return;
            ProjectModeChanged(this, EventArgs.Empty);
        }

        private void RaiseProcessesMaxChanged()
        {
            if (null == ProcessesMaxChanged)
                return;
            ProcessesMaxChanged(this, EventArgs.Empty);
        }

        private void cbGetCalcedResult_CheckedChanged(object sender, EventArgs e)
        {
            // Writes to the project without a null check, then notifies both project-data and view
            // subscribers.
            m_ProjInfo._bUseAlreadyCountedPoints = cbGetCalcedResult.Checked;

            RaiseProjInfoChanged();
            FireProjViewChanged();
        }

        private void pbShowCalcNodesStatInfo_CurrentCallIndexChanged(object sender, int callIndex)
        {
        }

        private void pbSendToCalcServer_Click(object sender, EventArgs e)
        {
        }

        private void pbRunConditions_Click(object sender, EventArgs e)
        {
            using (var dlgRunConditions = new dlgRunConditions())
            {
                var ipList = new UniqueList<string>();
                // In Task mode every model's connection contributes an address. In other modes
                // only the checked connections of each model process do.
                if (nmProjectMode.Task == m_ProjInfo.Mode)
                {
                    foreach (nmModelInfo modelInfo in m_ProjInfo.Models)
                    {
                        ipList.Add(lornetroTCPConnectionInfo.IpFromUID(modelInfo.connectionSettingsUID));
                    }
                }
                else
                {
                    foreach (var lornetroModelProccess in m_ProjInfo.ModelsProcesses.List)
                    {
                        foreach (var connection in lornetroModelProccess.Value.Connections)
                        {
                            if (!connection.Value.Checked) continue;
                            ipList.Add(lornetroTCPConnectionInfo.IpFromUID(connection.Key));
                        }
                    }
                }

                // The collected addresses are passed to the dialog as a list of objects alongside
                // the current run conditions.
                dlgRunConditions.Init(m_ProjInfo.RunConditions, ipList.ToList().ConvertAll(i => (object)i));

                // The project's run conditions are replaced only when the dialog returns OK; the
                // using block disposes the dialog either way.
                if (DialogResult.OK != dlgRunConditions.ShowDialog(this))
                    return;

                m_ProjInfo.RunConditions = dlgRunConditions.Conditions;
            }
        }
    }
}
