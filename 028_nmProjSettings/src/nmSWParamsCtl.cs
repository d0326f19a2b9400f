/*
 * Links a model in the project to an external CAD project through a user control. It asks the
 * model's calculation node, over UDP and a plugin, for input and output parameter text. It parses
 * lines of the form name=value|type#description into two checkable lists and keeps the model's
 * in.dat and out.dat data files in step with what the user checks. Loading runs on a worker thread
 * while a modal wait dialog blocks the UI; the worker stores the fetched text in shared fields and
 * closes the dialog, after which the UI thread checks compatibility, rewrites a settings header in
 * in.dat and refills the lists. Checking or unchecking a row adds or removes a file parameter and
 * its reference point, with before-events that listeners can veto and after-events that announce
 * the change, while one shared flag keeps programmatic checks and refreshes from being taken as
 * user edits. ProjInfoUpdate must supply project info before FillUI or a load, because new IDs,
 * run conditions and the GUI port come from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using nmMUI;

using nmNetworkTools;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System.Net.Sockets;
using nmProjSettings.plugins;
using loc = nmMUI.nmMUISupport;

namespace nmProjSettings
{
    /// <summary>
    /// Laid out as a settings group on top and the input/output lists below; ShowInParams,
    /// ShowOutParams and ShowAllUI switch which parts are visible, and all data work goes through
    /// the two data-file fields and the model held in _mi.
    /// </summary>
    public class nmSWParamsCtl : UserControl
    {
        /// <summary>
        /// Created once per control with a fixed key; its Started and CheckStatusError events are
        /// wired in the constructor, and its file names are reset before every install in
        /// GetInOutFile.
        /// </summary>
        plugins.iosoPluginCore _pluginCore = new plugins.iosoPluginCore("SWParams");

        /// <summary>
        /// Top strip with the project name, browse and load buttons, type label and the
        /// extra-settings button; ShowInParams and ShowOutParams hide it.
        /// </summary>
        private System.Windows.Forms.GroupBox gbSWProp;

        private System.Windows.Forms.Panel pnlProjectSettings;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox tbProjectName;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button pbLoad;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ColumnHeader clDesc;
        private System.Windows.Forms.ColumnHeader clValue;
        private System.Windows.Forms.RichTextBox richTextBox;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.HelpProvider helpProvider;
        /// <summary>
        /// Output list; each row's Name is the bare parameter name parsed from the template and its
        /// Tag a ParsedParam, while the list's own Tag is set to true only during a bulk uncheck.
        /// </summary>
        private System.Windows.Forms.ListView lvFoundOutParams;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Input list with the same row layout and Tag use as lvFoundOutParams; it is the only list
        /// the filter box applies to.
        /// </summary>
        private System.Windows.Forms.ListView lvFoundInParams;
        private System.Windows.Forms.ColumnHeader clUse;
        private System.Windows.Forms.ColumnHeader clType;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button pbGetProjectFile;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Button pbParams;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel14;
        /// <summary>
        /// Preview pane: UpdatePreview refreshes or clears it, and a successful load reloads it
        /// from the chosen project.
        /// </summary>
        private nmNetworkTools.nmNetPicPreview nmNetPicPreview;

        #region Private stuff

        /// <summary>
        /// Raw input text written by the worker thread through GetInOutFile; pbLoad_Click reads it
        /// only after the wait dialog closes, and an empty value aborts the load.
        /// </summary>
        private string _sInFileText = "";
        private string _sOutFileText = "";
        /// <summary>
        /// Result of the last GetInOutFile run on the worker; false makes pbLoad_Click restore the
        /// previous project name and stop.
        /// </summary>
        private bool _bThreadingFuncRetVal = true;

        /// <summary>
        /// Modal wait dialog shown by pbLoad_Click; the worker closes it with DialogResult.OK
        /// through BeginInvoke, while a user Cancel makes the load stop without using the worker's
        /// results.
        /// </summary>
        private nmNetworkTools.frmWaitLoadingDlg _Dlg = new nmNetworkTools.frmWaitLoadingDlg();
        /// <summary>
        /// Обновляем полность, если только не меняется IP машины
        /// </summary>
        private bool _bFullUpate = true;
        /// <summary>
        /// Project info stored by ProjInfoUpdate; source of new IDs, run conditions and the GUI
        /// port.
        /// </summary>
        private nmProjInfo.nmProjInfoCls _projInfo;
        /// <summary>
        /// Model currently shown; FillUIifNeed compares references with it to skip repeated
        /// refreshes.
        /// </summary>
        private nmModelInfo _mi;
        private nmDataFileInfo _nmdfiIn;
        /// <summary>
        /// The model's output data file named out.dat, or null.
        /// </summary>
        private nmDataFileInfo _nmdfiOut;
        /// <summary>
        /// Re-entrancy flag shared by both lists: set while an ItemCheck handler or
        /// SynchronizeParamsUseCheck runs, so nested ItemCheck events return early and FillUI
        /// refuses to rebuild the lists in the middle of a change.
        /// </summary>
        private bool _blvFoundInParams_ItemCheck = false;
        private Panel pnlInParams;
        private Panel pnlParams;
        private Splitter splInVsOut;
        private Panel pnlOutParams;
        private Panel pnlInSearch;
        private CheckBox cbUseFilter;
        private TextBox tbFilterVal;
        private Panel panel4;
        private Panel panel8;
        private Button pbInRemoveAll;
        private Button pbInAddAll;
        private Panel panel9;
        private Panel pnlOutSelectAll;
        private Button pbOutRemoveAll;
        private Button pbOutAddAll;
        private Panel panel7;
        private Panel panel11;
        private Panel panel13;
        private Panel panel12;
        private PictureBox pictureBox1;
        /// <summary>
        /// When true, pbLoad_Click skips asking project info to refresh its watched-files list;
        /// only UpdateModelByFilePoject sets it.
        /// </summary>
        private bool _bSuspendUpdateFileControll = false;
        /// <summary>
        /// Geometry format requested by UpdateModelByFilePoject; not_used lets the user choose
        /// settings in a dialog, any other value applies fixed settings without asking.
        /// </summary>
        private nmProjInfo.geometry_formats _required_format;
        /// <summary>
        /// Settings chosen for the latest fetch by GetNewAdditionalParamsData; pbLoad_Click writes
        /// them into the in.dat header after a successful fetch.
        /// </summary>
        private AdditParams _apNewParams;
        /// <summary>
        /// Settings last read from or written to the header; UpdateGeometryFiles uses it to find
        /// the earlier screenshot file and replaces it with the new settings afterwards.
        /// </summary>
        private AdditParams _prevAddParam;

        #endregion

        /// <summary>
        /// Localized texts are applied after InitializeComponent so they replace the designer
        /// captions; CreateHandle forces a window handle so Invoke and BeginInvoke from the load
        /// worker work even before the control is shown.
        /// </summary>
        public nmSWParamsCtl()
        {
            InitializeComponent();
            InitTextValuesnmProjSettingsnmSWParamsCtl();
            CreateHandle();
            _pluginCore.Started += new nmProjInfo.iosoCalcModelTransactionStarted(_pluginCore_Started);
            _pluginCore.CheckStatusError += new plugins.CheckStatusErrorEventHandler(_plaginCore_CheckStatusError);
        }

        /// <summary>
        /// Accepts every plugin transaction start without further checks.
        /// </summary>
        private bool _pluginCore_Started(object sender, nmNetworkTools.nmNtwrkClient client)
        {
            return true;
        }

        /// <summary>
        /// Forwards the status text and log text to CheckStatusError, whose true means the module
        /// reported success.
        /// </summary>
        private bool _plaginCore_CheckStatusError(object sender, string statusFileText, string logFileText)
        {
            return CheckStatusError(statusFileText, logFileText);
        }

        /// <summary>
        /// Overwrites designer captions, including the wait dialog title, with localized strings;
        /// it needs the controls created by InitializeComponent.
        /// </summary>
        void InitTextValuesnmProjSettingsnmSWParamsCtl ()
        {
            gbSWProp.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_GroupBox_gbSWProp_Text;
            pbLoad.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Button_pbLoad_Text;
            label3.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label3_Text;
            label2.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;
            label1.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text;
            pbOutAddAll.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Button_pbOutAddAll_Text;
            pbOutRemoveAll.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Button_pbOutRemoveAll_Text;
            pbInRemoveAll.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Button_pbInRemoveAll_Text;
            pbInAddAll.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Button_pbInAddAll_Text;
            cbUseFilter.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_CheckBox_cbUseFilter_Text;
            _Dlg.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_frmWaitLoadingDlg__Dlg_Text;
            clDesc.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clDesc_Text;
            clValue.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clValue_Text;
            columnHeader5.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_columnHeader5_Text;
            columnHeader1.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_columnHeader1_Text;
            columnHeader2.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_columnHeader2_Text;
            columnHeader3.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_columnHeader3_Text;
            clUse.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clUse_Text;
            clType.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_ColumnHeader_clType_Text;
            pbParams.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Button_pbParams_Text;
        }

        /// <summary>
        /// The designer container holds the tooltip and is released here; child controls are
        /// disposed by the base class.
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
        private System.Windows.Forms.Label lbSWVersion;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            // Non-control components such as the tooltip are registered in this container so
            // Dispose can release them.
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmProjSettings.nmSWParamsCtl));
            this.gbSWProp = new System.Windows.Forms.GroupBox();
            this.pnlProjectSettings = new System.Windows.Forms.Panel();
            this.pbParams = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tbProjectName = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pbLoad = new System.Windows.Forms.Button();
            this.panel10 = new System.Windows.Forms.Panel();
            this.pbGetProjectFile = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lbSWVersion = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.clDesc = new System.Windows.Forms.ColumnHeader();
            this.clValue = new System.Windows.Forms.ColumnHeader();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.lvFoundOutParams = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.lvFoundInParams = new System.Windows.Forms.ListView();
            this.clUse = new System.Windows.Forms.ColumnHeader();
            this.clType = new System.Windows.Forms.ColumnHeader();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlOutParams = new System.Windows.Forms.Panel();
            this.pnlOutSelectAll = new System.Windows.Forms.Panel();
            this.pbOutRemoveAll = new System.Windows.Forms.Button();
            this.pbOutAddAll = new System.Windows.Forms.Button();
            this.pnlInParams = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlInSearch = new System.Windows.Forms.Panel();
            this.tbFilterVal = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cbUseFilter = new System.Windows.Forms.CheckBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.pbInRemoveAll = new System.Windows.Forms.Button();
            this.pbInAddAll = new System.Windows.Forms.Button();
            this.panel14 = new System.Windows.Forms.Panel();
            this.nmNetPicPreview = new nmNetworkTools.nmNetPicPreview();
            this.pnlParams = new System.Windows.Forms.Panel();
            this.splInVsOut = new System.Windows.Forms.Splitter();
            // Layout is suspended on every container while children and docking are set up, then
            // resumed in one pass at the end.
            this.gbSWProp.SuspendLayout();
            this.pnlProjectSettings.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel11.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlOutParams.SuspendLayout();
            this.pnlOutSelectAll.SuspendLayout();
            this.pnlInParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlInSearch.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel14.SuspendLayout();
            this.pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSWProp
            // 
            this.gbSWProp.Controls.Add(this.pnlProjectSettings);
            this.gbSWProp.Controls.Add(this.panel7);
            this.gbSWProp.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbSWProp.Location = new System.Drawing.Point(0, 0);
            this.gbSWProp.Name = "gbSWProp";
            this.gbSWProp.Size = new System.Drawing.Size(1541, 115);
            this.gbSWProp.TabIndex = 18;
            this.gbSWProp.TabStop = false;
            this.gbSWProp.Text = "Параметры ";
            // 
            // pnlProjectSettings
            // 
            this.pnlProjectSettings.Controls.Add(this.pbParams);
            this.pnlProjectSettings.Controls.Add(this.panel1);
            this.pnlProjectSettings.Controls.Add(this.panel6);
            this.pnlProjectSettings.Controls.Add(this.panel5);
            this.pnlProjectSettings.Controls.Add(this.lbSWVersion);
            this.pnlProjectSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProjectSettings.Location = new System.Drawing.Point(3, 26);
            this.pnlProjectSettings.Name = "pnlProjectSettings";
            this.pnlProjectSettings.Size = new System.Drawing.Size(1535, 86);
            this.pnlProjectSettings.TabIndex = 7;
            // 
            // pbParams
            // 
            this.pbParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // Stays disabled until FillUI finds an in.dat with a non-empty template.
            this.pbParams.Enabled = false;
            this.pbParams.Location = new System.Drawing.Point(1363, 42);
            this.pbParams.Name = "pbParams";
            this.pbParams.Size = new System.Drawing.Size(164, 31);
            this.pbParams.TabIndex = 5;
            this.pbParams.Text = "Дополнительно...";
            this.pbParams.Click += new System.EventHandler(this.pbParams_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.panel11);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(8, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1519, 32);
            this.panel1.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(6, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(72, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.SystemColors.Control;
            this.panel11.Controls.Add(this.tbProjectName);
            this.panel11.Controls.Add(this.panel2);
            this.panel11.Controls.Add(this.panel13);
            this.panel11.Controls.Add(this.panel12);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(192, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(1327, 32);
            this.panel11.TabIndex = 4;
            // 
            // tbProjectName
            // 
            this.tbProjectName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbProjectName.Location = new System.Drawing.Point(0, 2);
            this.tbProjectName.Margin = new System.Windows.Forms.Padding(0);
            this.tbProjectName.MinimumSize = new System.Drawing.Size(0, 21);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.Size = new System.Drawing.Size(1156, 22);
            this.tbProjectName.TabIndex = 1;
            // Enables pbLoad whenever the box holds any text.
            this.tbProjectName.TextChanged += new System.EventHandler(this.tbProjectName_TextChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pbLoad);
            this.panel2.Controls.Add(this.panel10);
            this.panel2.Controls.Add(this.pbGetProjectFile);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(1156, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(171, 28);
            this.panel2.TabIndex = 3;
            // 
            // pbLoad
            // 
            this.pbLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            // Enabled by tbProjectName_TextChanged once a name is present.
            this.pbLoad.Enabled = false;
            this.pbLoad.Location = new System.Drawing.Point(48, 0);
            this.pbLoad.Name = "pbLoad";
            this.pbLoad.Size = new System.Drawing.Size(123, 28);
            this.pbLoad.TabIndex = 2;
            this.pbLoad.Text = "Загрузить";
            this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
            // 
            // panel10
            // 
            this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel10.Location = new System.Drawing.Point(40, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(8, 28);
            this.panel10.TabIndex = 4;
            // 
            // pbGetProjectFile
            // 
            this.pbGetProjectFile.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbGetProjectFile.Location = new System.Drawing.Point(8, 0);
            this.pbGetProjectFile.Name = "pbGetProjectFile";
            this.pbGetProjectFile.Size = new System.Drawing.Size(32, 28);
            this.pbGetProjectFile.TabIndex = 3;
            this.pbGetProjectFile.Text = "...";
            this.pbGetProjectFile.Click += new System.EventHandler(this.pbGetProjectFile_Click);
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(8, 28);
            this.panel3.TabIndex = 0;
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.SystemColors.Control;
            this.panel13.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel13.Location = new System.Drawing.Point(0, 30);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(1327, 2);
            this.panel13.TabIndex = 3;
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.SystemColors.Control;
            this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel12.Location = new System.Drawing.Point(0, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(1327, 2);
            this.panel12.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Left;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 0, 3, 1);
            this.label3.Size = new System.Drawing.Size(192, 32);
            this.label3.TabIndex = 0;
            this.label3.Text = "Имя проекта:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(8, 86);
            this.panel6.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(1527, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(8, 86);
            this.panel5.TabIndex = 3;
            // 
            // lbSWVersion
            // 
            this.lbSWVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbSWVersion.ForeColor = System.Drawing.Color.Red;
            this.lbSWVersion.Location = new System.Drawing.Point(8, 35);
            this.lbSWVersion.Name = "lbSWVersion";
            this.lbSWVersion.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbSWVersion.Size = new System.Drawing.Size(139, 38);
            this.lbSWVersion.TabIndex = 6;
            // Designer placeholder; FillUI replaces it with the label for the model type or clears
            // it.
            this.lbSWVersion.Text = "2019";
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(3, 18);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1535, 8);
            this.panel7.TabIndex = 8;
            this.panel7.Paint += new System.Windows.Forms.PaintEventHandler(this.panel7_Paint);
            // 
            // clDesc
            // 
            this.clDesc.Text = "Описание";
            this.clDesc.Width = 525;
            // 
            // clValue
            // 
            this.clValue.Text = "Значение";
            this.clValue.Width = 133;
            // 
            // richTextBox
            // 
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Location = new System.Drawing.Point(8, 616);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(104, 32);
            this.richTextBox.TabIndex = 16;
            this.richTextBox.Text = "richTextBox1";
            this.richTextBox.Visible = false;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Описание";
            this.columnHeader5.Width = 531;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(1541, 26);
            this.label2.TabIndex = 15;
            this.label2.Text = "Список выходных параметров ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(904, 26);
            this.label1.TabIndex = 14;
            this.label1.Text = "Список входных параметров";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "nmHelp.chm";
            // 
            // lvFoundOutParams
            // 
            this.lvFoundOutParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            // Checkboxes drive lvFoundOutParams_ItemCheck, which adds or removes out.dat
            // parameters.
            this.lvFoundOutParams.CheckBoxes = true;
            // Column order fixes the SubItems indexes read by the ItemCheck handler: 0 name, 1
            // type, 2 value, 3 description.
            this.lvFoundOutParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader5});
            this.lvFoundOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundOutParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lvFoundOutParams.FullRowSelect = true;
            this.lvFoundOutParams.GridLines = true;
            this.helpProvider.SetHelpKeyword(this.lvFoundOutParams, "Module_PRB/Setting_PRB/Servise_function/Example_files.htm");
            this.helpProvider.SetHelpNavigator(this.lvFoundOutParams, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lvFoundOutParams, resources.GetString("lvFoundOutParams.HelpString"));
            this.lvFoundOutParams.HideSelection = false;
            // Label editing lets the user change a row's text, which the ItemCheck handler then
            // stores as the parameter name; the row's Name, used for matching, keeps the parsed
            // name.
            this.lvFoundOutParams.LabelEdit = true;
            this.lvFoundOutParams.Location = new System.Drawing.Point(0, 26);
            this.lvFoundOutParams.Name = "lvFoundOutParams";
            this.helpProvider.SetShowHelp(this.lvFoundOutParams, true);
            this.lvFoundOutParams.Size = new System.Drawing.Size(1541, 178);
            this.lvFoundOutParams.TabIndex = 17;
            this.lvFoundOutParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundOutParams.View = System.Windows.Forms.View.Details;
            this.lvFoundOutParams.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFoundOutParams_ItemCheck);
            this.lvFoundOutParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundOutParams_ItemChecked);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Имя";
            this.columnHeader1.Width = 400;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Тип";
            this.columnHeader2.Width = 130;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Значение";
            this.columnHeader3.Width = 133;
            // 
            // lvFoundInParams
            // 
            this.lvFoundInParams.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvFoundInParams.CheckBoxes = true;
            // Same SubItems layout as the output list: clUse holds the name, clType the type,
            // clValue the value and clDesc the description.
            this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.clUse,
            this.clType,
            this.clValue,
            this.clDesc});
            this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundInParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lvFoundInParams.FullRowSelect = true;
            this.lvFoundInParams.GridLines = true;
            this.helpProvider.SetHelpKeyword(this.lvFoundInParams, "Module_PRB/Setting_PRB/Servise_function/Example_files.htm");
            this.helpProvider.SetHelpNavigator(this.lvFoundInParams, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.lvFoundInParams, resources.GetString("lvFoundInParams.HelpString"));
            this.lvFoundInParams.HideSelection = false;
            this.lvFoundInParams.LabelEdit = true;
            this.lvFoundInParams.Location = new System.Drawing.Point(0, 50);
            this.lvFoundInParams.Name = "lvFoundInParams";
            this.helpProvider.SetShowHelp(this.lvFoundInParams, true);
            this.lvFoundInParams.Size = new System.Drawing.Size(904, 222);
            this.lvFoundInParams.TabIndex = 13;
            this.lvFoundInParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundInParams.View = System.Windows.Forms.View.Details;
            // ItemCheck runs before the box changes and can veto by resetting NewValue;
            // ItemChecked runs afterwards and only refreshes the bulk buttons.
            this.lvFoundInParams.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFoundInParams_ItemCheck);
            this.lvFoundInParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
            // 
            // clUse
            // 
            this.clUse.Text = "Имя";
            this.clUse.Width = 400;
            // 
            // clType
            // 
            this.clType.Text = "Тип";
            this.clType.Width = 130;
            // 
            // pnlOutParams
            // 
            this.pnlOutParams.Controls.Add(this.lvFoundOutParams);
            this.pnlOutParams.Controls.Add(this.pnlOutSelectAll);
            this.pnlOutParams.Controls.Add(this.label2);
            this.pnlOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOutParams.Location = new System.Drawing.Point(0, 320);
            this.pnlOutParams.Name = "pnlOutParams";
            this.pnlOutParams.Size = new System.Drawing.Size(1541, 244);
            this.pnlOutParams.TabIndex = 19;
            // 
            // pnlOutSelectAll
            // 
            this.pnlOutSelectAll.Controls.Add(this.pbOutRemoveAll);
            this.pnlOutSelectAll.Controls.Add(this.pbOutAddAll);
            this.pnlOutSelectAll.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlOutSelectAll.Location = new System.Drawing.Point(0, 204);
            this.pnlOutSelectAll.Name = "pnlOutSelectAll";
            this.pnlOutSelectAll.Size = new System.Drawing.Size(1541, 40);
            this.pnlOutSelectAll.TabIndex = 18;
            // 
            // pbOutRemoveAll
            // 
            this.pbOutRemoveAll.Enabled = false;
            this.pbOutRemoveAll.Location = new System.Drawing.Point(137, 6);
            this.pbOutRemoveAll.Name = "pbOutRemoveAll";
            this.pbOutRemoveAll.Size = new System.Drawing.Size(132, 28);
            this.pbOutRemoveAll.TabIndex = 1;
            this.pbOutRemoveAll.Text = "Удалить все";
            this.pbOutRemoveAll.Click += new System.EventHandler(this.pbOutRemoveAll_Click);
            // 
            // pbOutAddAll
            // 
            this.pbOutAddAll.Enabled = false;
            this.pbOutAddAll.Location = new System.Drawing.Point(5, 7);
            this.pbOutAddAll.Name = "pbOutAddAll";
            this.pbOutAddAll.Size = new System.Drawing.Size(126, 28);
            this.pbOutAddAll.TabIndex = 0;
            this.pbOutAddAll.Text = "Добавить все";
            this.pbOutAddAll.Click += new System.EventHandler(this.pbOutAddAll_Click);
            // 
            // pnlInParams
            // 
            this.pnlInParams.Controls.Add(this.splitContainer1);
            this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInParams.Location = new System.Drawing.Point(0, 0);
            this.pnlInParams.Name = "pnlInParams";
            this.pnlInParams.Size = new System.Drawing.Size(1541, 312);
            this.pnlInParams.TabIndex = 20;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvFoundInParams);
            this.splitContainer1.Panel1.Controls.Add(this.pnlInSearch);
            this.splitContainer1.Panel1.Controls.Add(this.panel8);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel14);
            this.splitContainer1.Size = new System.Drawing.Size(1541, 312);
            // Left pane holds the input list with its filter and bulk buttons, right pane the
            // preview.
            this.splitContainer1.SplitterDistance = 904;
            this.splitContainer1.TabIndex = 21;
            // 
            // pnlInSearch
            // 
            this.pnlInSearch.Controls.Add(this.tbFilterVal);
            this.pnlInSearch.Controls.Add(this.panel4);
            this.pnlInSearch.Controls.Add(this.cbUseFilter);
            this.pnlInSearch.Controls.Add(this.panel9);
            this.pnlInSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInSearch.Location = new System.Drawing.Point(0, 26);
            this.pnlInSearch.Name = "pnlInSearch";
            this.pnlInSearch.Size = new System.Drawing.Size(904, 24);
            this.pnlInSearch.TabIndex = 20;
            // 
            // tbFilterVal
            // 
            this.tbFilterVal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbFilterVal.Enabled = false;
            this.tbFilterVal.Location = new System.Drawing.Point(195, 0);
            this.tbFilterVal.Name = "tbFilterVal";
            this.tbFilterVal.Size = new System.Drawing.Size(701, 22);
            this.tbFilterVal.TabIndex = 4;
            // Each keystroke refills the input list through FillUI with the current filter text.
            this.tbFilterVal.TextChanged += new System.EventHandler(this.tbFilterVal_TextChanged);
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(896, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(8, 24);
            this.panel4.TabIndex = 5;
            // 
            // cbUseFilter
            // 
            this.cbUseFilter.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbUseFilter.Location = new System.Drawing.Point(86, 0);
            this.cbUseFilter.Name = "cbUseFilter";
            this.cbUseFilter.Size = new System.Drawing.Size(109, 24);
            this.cbUseFilter.TabIndex = 3;
            this.cbUseFilter.Text = "Фильтр:";
            this.cbUseFilter.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbUseFilter.CheckedChanged += new System.EventHandler(this.cbUseFilter_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(86, 24);
            this.panel9.TabIndex = 6;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.pbInRemoveAll);
            this.panel8.Controls.Add(this.pbInAddAll);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel8.Location = new System.Drawing.Point(0, 272);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(904, 40);
            this.panel8.TabIndex = 19;
            // 
            // pbInRemoveAll
            // 
            this.pbInRemoveAll.Enabled = false;
            this.pbInRemoveAll.Location = new System.Drawing.Point(137, 6);
            this.pbInRemoveAll.Name = "pbInRemoveAll";
            this.pbInRemoveAll.Size = new System.Drawing.Size(132, 28);
            this.pbInRemoveAll.TabIndex = 1;
            this.pbInRemoveAll.Text = "Удалить все";
            this.pbInRemoveAll.Click += new System.EventHandler(this.pbInRemoveAll_Click);
            // 
            // pbInAddAll
            // 
            this.pbInAddAll.Enabled = false;
            this.pbInAddAll.Location = new System.Drawing.Point(5, 6);
            this.pbInAddAll.Name = "pbInAddAll";
            this.pbInAddAll.Size = new System.Drawing.Size(126, 28);
            this.pbInAddAll.TabIndex = 0;
            this.pbInAddAll.Text = "Добавить все";
            this.pbInAddAll.Click += new System.EventHandler(this.pbInAddAll_Click);
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.nmNetPicPreview);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel14.Location = new System.Drawing.Point(0, 0);
            this.panel14.Margin = new System.Windows.Forms.Padding(4);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(633, 312);
            this.panel14.TabIndex = 12;
            // 
            // nmNetPicPreview
            // 
            this.nmNetPicPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmNetPicPreview.Location = new System.Drawing.Point(0, 0);
            this.nmNetPicPreview.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.nmNetPicPreview.Name = "nmNetPicPreview";
            this.nmNetPicPreview.Size = new System.Drawing.Size(633, 312);
            this.nmNetPicPreview.TabIndex = 0;
            // 
            // pnlParams
            // 
            this.pnlParams.Controls.Add(this.pnlOutParams);
            // Docking is applied in reverse of the Controls order, so pnlInParams (added last)
            // takes the top, the splitter sits under it and pnlOutParams fills the rest, matching
            // their locations 0, 312 and 320.
            this.pnlParams.Controls.Add(this.splInVsOut);
            this.pnlParams.Controls.Add(this.pnlInParams);
            this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParams.Location = new System.Drawing.Point(0, 115);
            this.pnlParams.Name = "pnlParams";
            this.pnlParams.Size = new System.Drawing.Size(1541, 564);
            this.pnlParams.TabIndex = 23;
            // 
            // splInVsOut
            // 
            this.splInVsOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splInVsOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.splInVsOut.Location = new System.Drawing.Point(0, 312);
            this.splInVsOut.Name = "splInVsOut";
            this.splInVsOut.Size = new System.Drawing.Size(1541, 8);
            this.splInVsOut.TabIndex = 21;
            this.splInVsOut.TabStop = false;
            // 
            // nmSWParamsCtl
            // 
            this.Controls.Add(this.pnlParams);
            // gbSWProp is added after pnlParams and so is docked first, taking the top 115 pixels
            // before pnlParams fills the remainder.
            this.Controls.Add(this.gbSWProp);
            this.Controls.Add(this.richTextBox);
            this.Name = "nmSWParamsCtl";
            this.Size = new System.Drawing.Size(1541, 679);
            this.gbSWProp.ResumeLayout(false);
            this.pnlProjectSettings.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.pnlOutParams.ResumeLayout(false);
            this.pnlOutSelectAll.ResumeLayout(false);
            this.pnlInParams.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlInSearch.ResumeLayout(false);
            this.pnlInSearch.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.pnlParams.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Fill GUI

        /// <summary>
        /// Must run before FillUI or a load: FileParamInfoInit, AddParam and CreateDataFile take
        /// new IDs from the stored object, and UpdatePreview reads its run conditions. The ref
        /// parameter is only read, never reassigned.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _projInfo = nmpiProj;
            GuiRecivePort = _projInfo.iGUIRecivePort;
        }

        /// <summary>
        /// Reference comparison only: passing the same model object again does nothing, so changes
        /// made inside it need a direct FillUI call to show.
        /// </summary>
        public void FillUIifNeed(nmModelInfo mi)
        {
            if (_mi != mi) FillUI(mi);
        }

        /// <summary>
        /// Rebuilds both lists from the current data-file templates, ticks rows already stored as
        /// parameters, then sets button states and the preview. in.dat and the previous header
        /// settings are re-read only when the model object changes, while out.dat is looked up on
        /// every call. It returns at once while a check change is being handled.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            if (_blvFoundInParams_ItemCheck)
                return;
            // Everything starts disabled so that the buttons of a missing data file stay off.
            pbInAddAll.Enabled = pbInRemoveAll.Enabled = pbOutAddAll.Enabled = pbOutRemoveAll.Enabled = false;

            if (_mi != mi)
            {
                _mi = mi;
                _nmdfiIn = GetStandartDataFile(_mi.InFiles, "in.dat");
                // With no in.dat there is no header to decode, so the previous settings start as a
                // new empty AdditParams.
                _prevAddParam = _nmdfiIn == null ? new AdditParams() : ReadAdditionalParamsData();
            }
            // The label stays empty for model types not listed below.
            lbSWVersion.Text = "";
            if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2015Model)
                lbSWVersion.Text = "2015";
            else if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2016Model)
                lbSWVersion.Text = "2016";
            else if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2017Model)
                lbSWVersion.Text = "2017";
            else if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2018Model)
                lbSWVersion.Text = "Flow Simulation 2018";
            else if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2019Model)
                lbSWVersion.Text = "Flow Simulation 2019";
            else if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2023Model)
                lbSWVersion.Text = "Flow Simulation 2023";
			else if (_mi.ModelTypeGuid == nmModelTypeGuides.solidworks2025Model)
				lbSWVersion.Text = "Flow Simulation 2025";

			if (_nmdfiIn != null)
            {
                // The filter applies only while its checkbox is on; the output list is never
                // filtered.
                FindParams(_nmdfiIn.FileTempate, lvFoundInParams, cbUseFilter.Checked ? tbFilterVal.Text : "");
                // Ticks rows whose names match stored parameters without running the add logic.
                SynchronizeParamsUseCheck(_nmdfiIn, _nmdfiIn.Params, lvFoundInParams);
                tbProjectName.Text = _nmdfiIn.LinesCash.Lines.Line(0);
                pbInRemoveAll.Enabled = pbInAddAll.Enabled = lvFoundInParams.Items.Count > 0;
            }
            else
            {
                lvFoundInParams.Items.Clear();
                tbProjectName.Text = "";
            }
            _nmdfiOut = GetStandartDataFile(mi.OutFiles, "out.dat");
            if (_nmdfiOut != null)
            {
                FindParams(_nmdfiOut.FileTempate, lvFoundOutParams, "");
                SynchronizeParamsUseCheck(_nmdfiOut, _nmdfiOut.Params, lvFoundOutParams);
                pbOutRemoveAll.Enabled = pbOutAddAll.Enabled = lvFoundOutParams.Items.Count > 0;
            }
            else
            {
                lvFoundOutParams.Items.Clear();
            }
            // Same conditions pbParams_Click checks before opening the settings dialog.
            pbParams.Enabled = _nmdfiIn != null && _nmdfiIn.FileTempate != null && _nmdfiIn.FileTempate.Length > 0;

            EnableButtonsInGUI();
            EnableButtonsOutGUI();
            // Runs after the project name box is set, since the preview is built from that text.
            UpdatePreview();
        }

        /// <summary>
        /// Add-all needs at least one unchecked row, remove-all at least one checked row: with 5
        /// rows and 3 ticked both are on, with all 5 ticked only remove-all is on, with none ticked
        /// only add-all.
        /// </summary>
        private void EnableButtonsInGUI()
        {
            pbInAddAll.Enabled = lvFoundInParams.Items.Count > 0 && lvFoundInParams.Items.Count > lvFoundInParams.CheckedItems.Count;
            pbInRemoveAll.Enabled = lvFoundInParams.CheckedItems.Count > 0;
        }

        /// <summary>
        /// Same rules applied to the output list.
        /// </summary>
        private void EnableButtonsOutGUI()
        {
            pbOutAddAll.Enabled = lvFoundOutParams.Items.Count > 0 && lvFoundOutParams.Items.Count > lvFoundOutParams.CheckedItems.Count;
            pbOutRemoveAll.Enabled = lvFoundOutParams.CheckedItems.Count > 0;
        }

        /// <summary>
        /// Selects exactly the row whose Name equals the parameter's reference-point name after
        /// trimming and removing '=', and clears every other selection; a null parameter leaves the
        /// selection untouched.
        /// </summary>
        private void SelectParam(nmDataFileInfo dfi, nmFileParamInfo selectedParam, ListView lv)
        {
            if (selectedParam == null) return;
            string swPName = SWParamNameByIOSOParam(dfi, selectedParam);

            for (int i = 0; i < lv.Items.Count; i++)
            {
                if (swPName == lv.Items[i].Name)
                {
                    lv.Items[i].Selected = true;
                }
                else
                {
                    lv.Items[i].Selected = false;
                }
            }
        }

        /// <summary>
        /// Отмечаем в ListView параметры, уже заданные в файле данных.
        /// </summary>
        /// <param name="dfi"></param>
        /// <param name="Params"></param>
        /// <param name="lv"></param>
        private void SynchronizeParamsUseCheck(nmDataFileInfo dfi, nmFileParamInfoCln Params, ListView lv)
        {
            // With the flag set, each Checked = true below returns early in the ItemCheck
            // handlers, so parameters already in the file are not added a second time.
            _blvFoundInParams_ItemCheck = true;
            try
            {
                // The finally block still clears the flag on this early return.
                if (Params == null)
                    return;
                // Every stored parameter is compared with every row, so several rows with the same
                // name would all be ticked.
                for (int i = 0; i < Params.Count; i++)
                {
                    string swPName = SWParamNameByIOSOParam(dfi, Params[i]);

                    for (int j = 0; j < lv.Items.Count; j++)
                    {
                        if (swPName == lv.Items[j].Name)
                        {
                            lv.Items[j].Checked = true;
                        }
                    }
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
            }
        }

        /// <summary>
        /// Turns the stored reference-point name into the row key: " D1@Sketch1= " becomes
        /// "D1@Sketch1". Every match between stored parameters and list rows in this control goes
        /// through it.
        /// </summary>
        private string SWParamNameByIOSOParam(nmDataFileInfo dfi, nmFileParamInfo selectedParam)
        {
            return dfi.RefPoints.Item(selectedParam.RefPointID).Name.Trim().Replace("=", "");
        }

        #endregion

        /// <summary>
        /// Needs _mi and _projInfo whenever in.dat exists; it passes the path shown in the name
        /// box, the model ID and the model's connection settings.
        /// </summary>
        private void UpdatePreview()
        {
            if (_nmdfiIn != null)
                nmNetPicPreview.UpdatePreview(tbProjectName.Text, _mi.ID, _mi.connectionSettingsUID, true, _projInfo.RunConditions.IgnoreSchedule);
            else
                nmNetPicPreview.ClearPreview();
        }

        /// <summary>
        /// Switches to an input-only view by hiding the header, splitter and output panel and
        /// filling the area with the input panel. The layout changes happen even while a check is
        /// being handled; only the row selection is skipped then.
        /// </summary>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            gbSWProp.Visible = false;
            splInVsOut.Visible = false;
            pnlOutParams.Visible = false;
            pnlInParams.Dock = DockStyle.Fill;
            pnlInParams.Visible = true;
            
            if (_blvFoundInParams_ItemCheck)
                return;
            SelectParam(_nmdfiIn, selectedParam, lvFoundInParams);
        }

        /// <summary>
        /// Hides the input panel; pnlOutParams keeps its Fill dock from the designer, so it takes
        /// the whole area.
        /// </summary>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            gbSWProp.Visible = false;
            splInVsOut.Visible = false;
            pnlInParams.Visible = false;
            pnlOutParams.Visible = true;
            if (_blvFoundInParams_ItemCheck)
                return;
            SelectParam(_nmdfiOut, selectedParam, lvFoundOutParams);
        }

        /// <summary>
        /// Restores the full layout and puts back the Top dock that ShowInParams replaced with
        /// Fill.
        /// </summary>
        public void ShowAllUI()
        {
            gbSWProp.Visible = true;
            splInVsOut.Visible = true;
            pnlInParams.Dock = DockStyle.Top;
            pnlInParams.Visible = true;
            pnlOutParams.Dock = DockStyle.Fill;
            pnlOutParams.Visible = true;
        }

        #region Find params (special parser)

        /// <summary>
        /// Display mode: fills the list and returns null.
        /// </summary>
        string[] FindParams(string sFileText, ListView lv, string sFilter)
        {
            return FindParams(sFileText, lv, sFilter, false);
        }

        /// <summary>
        /// Parses template text into parameter rows. In display mode it clears and refills lv
        /// between BeginUpdate and EndUpdate, and the finally ends the update even on an exception
        /// or early return. In test mode lv may be null and it returns the parsed names, or null
        /// when none matched.
        /// </summary>
        string[] FindParams(string sFileText, ListView lv, string sFilter, bool bIsTestCall)
        {
            try
            {
                if (!bIsTestCall)
                {
                    lv.BeginUpdate();
                    lv.Items.Clear();
                }
                // Null only when the regular expression throws, after an error box has been shown.
                Match m = ParseFile(sFileText);
                if (m == null)
                    return null;
                System.Collections.ArrayList alInNamesOut = new System.Collections.ArrayList();
                while (m.Success)
                {
                    string name = GetName(m.Value);
                    if (!bIsTestCall)
                    {
                        ParamPos mtch;
                        mtch.iStartIndex = 0;
                        mtch.iLen = 0;
                        string refPointName = GetRefPointName(m.Value, out mtch.iStartIndex, out mtch.iLen);
                        int iValueStart, iValueLen;
                        string value = GetValue(m.Value, out iValueStart, out iValueLen).Trim();
                        value = value.Trim(new char[] { '"' });
                        // Made absolute within the whole text so AddParam can find the reference
                        // point by its position in the template.
                        mtch.iStartIndex = m.Index + mtch.iStartIndex;
                        // The description is whatever follows the first occurrence of the value:
                        // for "D1@Sketch1= 10.5 |0 # width" the value is 10.5 and this yields " |0
                        // # width", of which AddCorrectParam keeps " width".
                        string desc = m.Value.Substring(m.Value.IndexOf(value) + value.Length);
                        // Case-insensitive substring test on the name, so filter "d1" keeps
                        // "D1@Sketch1". The two conditions exclude each other, so each line adds
                        // at most one row.
                        if (sFilter != "" && name.ToLower().IndexOf(sFilter.ToLower()) >= 0)
                            this.AddCorrectParam(lv, name, refPointName, value, m.Value, m.Value, false, mtch, desc);
                        if (sFilter == "")
                            this.AddCorrectParam(lv, name, refPointName, value, m.Value, m.Value, false, mtch, desc);
                    }
                    else
                    {
                        alInNamesOut.Add(name);
                    }
                    m = m.NextMatch();
                }
                // An empty result comes back as null, which GetOutOfDateParametersList treats as
                // no names at all.
                if (bIsTestCall && alInNamesOut.Count > 0)
                {
                    return (string[])alInNamesOut.ToArray(typeof(string));
                }
            }
            finally
            {
                if (!bIsTestCall)
                {
                    lv.EndUpdate();
                }
            }
            return null;
        }

        /// <summary>
        /// Adds one unchecked row. sType and sSrcString both receive the full matched line; the
        /// type code between its first '|' and first '#' picks the type label and the unit suffix.
        /// Values containing '#' produce no row.
        /// </summary>
        void AddCorrectParam(ListView lv, string sName, string sRefPointName, string sValue, string sType, string sSrcString, bool bIsIncorrectName, ParamPos mtch, string sDesc)
        {
            if (-1 != sValue.IndexOf("#"))
                return;
            // Row text is the name plus a unit suffix, for example ": T" for type code 10, while
            // Name keeps the bare name used for matching.
            ListViewItem lvi = lv.Items.Add(sName + GetUMFromDesc(sType));
            lvi.Name = sName;
            lvi.Checked = false;
            if (bIsIncorrectName)
                lvi.ForeColor = System.Drawing.Color.Red;

            string value = sValue.Replace('\t', ' ');

            nmFileParamFormatType pType = FileParamTypeDetect(sType, value);

            // The three checks exclude each other, so exactly one type cell is added and the value
            // lands in SubItems[2].
            if (nmFileParamFormatType.Real == pType)
                lvi.SubItems.Add(loc.csSWErrParsedTypeReal);

            if (nmFileParamFormatType.Integer == pType)
                lvi.SubItems.Add(loc.csSWErrParsedTypeInteger);

            if (nmFileParamFormatType.String == pType)
                lvi.SubItems.Add(loc.csSWErrParsedTypeString);

            lvi.SubItems.Add(value);
            sDesc = sDesc.Trim();
            ParsedParam p = new ParsedParam();
            p.sRefPointName = sRefPointName;
            p.pos = mtch;
            p.FormatType = pType;
            // Keeps the text after the first '#'; with no '#' IndexOf gives -1 and the whole
            // trimmed description is kept.
            lvi.SubItems.Add(sDesc.Substring(sDesc.IndexOf('#') + 1));
            // The Tag carries the reference-point name, match position and format type into the
            // ItemCheck handlers.
            lvi.Tag = p;


        }

        /// <summary>
        /// Returns the trimmed line up to and including the first '=', e.g. "D1@Sketch1=" with iLen
        /// 11; iStartIndex is always 0, so the caller's position is the start of the match.
        /// </summary>
        string GetRefPointName(string sSrcString, out int iStartIndex, out int iLen)
        {
            sSrcString = sSrcString.Trim();
            iStartIndex = 0;
            iLen = sSrcString.Substring(0, sSrcString.IndexOf("=") + 1).Length;
            return sSrcString.Substring(0, sSrcString.IndexOf("=") + 1);
        }

        /// <summary>
        /// Text before the first '=' of the trimmed line; the pattern in ParseFile guarantees an
        /// '=' is present.
        /// </summary>
        string GetName(string sSrcString)
        {
            sSrcString = sSrcString.Trim();
            return sSrcString.Substring(0, sSrcString.IndexOf("="));
        }
        /// <summary>
        /// The value starts just after the first '='. With a single '|' it ends there: "A= 5 |2 #
        /// n" gives " 5 " (start 2, length 3). With several '|' the line is scanned for
        /// double-quoted strings: none ends at the first '|', one ends at the first '|' after that
        /// string, so S= "a|b" |3 # t yields the quoted a|b, and two or more end at the last '|'
        /// with the result trimmed.
        /// </summary>
        string GetValue(string sSrcString, out int iStartIndex, out int iLen)
        {
            iStartIndex = sSrcString.IndexOf("=") + 1;
            iLen = 0;
            if (sSrcString.LastIndexOf("|") != sSrcString.IndexOf("|"))
            {
                // A double-quoted run whose inside may contain escaped quotes or escaped
                // backslashes.
                string Pattern = "(\"(\\\\\"|\\\\\\\\|[^\"])*\")";
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(Pattern);
                System.Text.RegularExpressions.MatchCollection col = rgx.Matches(sSrcString);
                if (col.Count == 0)
                {
                    iLen = sSrcString.IndexOf("|") - iStartIndex;
                }
                else if (col.Count > 1)
                {
                    iLen = sSrcString.LastIndexOf("|") - iStartIndex;
                    return sSrcString.Substring(iStartIndex, iLen).Trim();
                }
                else
                {
                    iLen = (sSrcString.IndexOf("|", col[0].Index + col[0].Length)) - iStartIndex;
                }
            }
            else
            {
                iLen = sSrcString.IndexOf("|") - iStartIndex;
            }
            return sSrcString.Substring(iStartIndex, iLen);
        }

        /// <summary>
        /// Finds lines made of a name, '=', a value, '|', a type, one or more '#' and a
        /// description, each part non-empty; Multiline makes ^ and $ apply per line, and callers
        /// walk further lines with NextMatch. Only an exception from the regex engine yields null;
        /// no match yields an unsuccessful Match.
        /// </summary>
        Match ParseFile(string sFileText)
        {
            Match m = null;

      try { m = Regex.Match(sFileText, "(^.+\\=.+\\|.+\\#+.+$)", RegexOptions.Multiline); }
            catch (Exception mse) { nmMessageBox.Show(loc.csSWErrParseError + mse.Message, loc.csSWErrParseCaption, MessageBoxButtons.OK, MessageBoxIcon.Error); return null; }



            return m;
        }

        #endregion

        /// <summary>
        /// Reads the integer between the first '|' and the first '#': 0 or 1 gives Real, 2 gives
        /// Integer, and any other code is decided by the value, Real if Double.Parse accepts it
        /// under the calling thread's culture, otherwise String. E.g. code 5 with value "abc" gives
        /// String, with "3" gives Real. A code that is not an integer makes Convert.ToInt32 throw.
        /// </summary>
        protected nmFileParamFormatType FileParamTypeDetect(string sText, string sVarVal)
        {
            int iBegin = sText.IndexOf('|') + 1;
            int iEnd = sText.IndexOf('#') - iBegin;

            int iTypeId = Convert.ToInt32(sText.Substring(iBegin, iEnd).Trim());

            if (iTypeId == 0 || 1 == iTypeId) return nmFileParamFormatType.Real;
            if (2 == iTypeId) return nmFileParamFormatType.Integer;
            try
            {
                double d = Double.Parse(sVarVal);
                return nmFileParamFormatType.Real;
            }
            catch { }

            return nmFileParamFormatType.String;
        }

        /// <summary>
        /// Maps the type code to a unit suffix: codes 0 to 2 give none, codes in the table give ":
        /// " plus the label (10 gives ": T", both 24 and 9 give ": P"), and any other code none.
        /// </summary>
        protected string GetUMFromDesc(string sText)
        {
            int iBegin = sText.IndexOf('|') + 1;
            int iEnd = sText.IndexOf('#') - iBegin;

            int iTypeId = Convert.ToInt32(sText.Substring(iBegin, iEnd).Trim());

            if (0 == iTypeId || 1 == iTypeId) return "";
            if (2 == iTypeId) return "";
            if (iTypeId < 20 && iTypeId > 38)
                return "";

            Dictionary<int, string> dctUMs = new Dictionary<int, string>() 
            {
                {17,"m"},
                {10,"T"},
                {27,"w"},
                {24,"P"},
                {9,"P"},
                {25,"Po"},
                {18,"Q"},
                {19,"V"},
                {11,"Vx"},
                {12,"Vy"},
                {13,"Vz"},
                {20,"M"},
                {14,"Mx"},
                {15,"My"},
                {16,"Mz"},
            };

            string sUM;
            return dctUMs.TryGetValue(iTypeId, out sUM) ? ": " + sUM : "";
        }

        /// <summary>
        /// Baseline for a new parameter: input type, positioned by line, real format with no width
        /// or precision, a fresh ID from _projInfo and the default separator; AddParam then
        /// overrides position and format for reference-point parameters.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.Line;

            nmfpi.Format.FormatType = nmFileParamFormatType.Real;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 0;

            nmfpi.ID = _projInfo.IdNew();
            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.Input;
            nmfpi.Name = "";
            nmfpi.RefPointID = 0;
            nmfpi.Separator = nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;

        }

        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            FileParamInfoInit(nmfpi);
            return nmfpi;
        }

        /// <summary>
        /// Applies a user check change to in.dat. ItemCheck fires before the box changes, so
        /// setting e.NewValue back to e.CurrentValue cancels the visible change when a before-event
        /// listener refuses.
        /// </summary>
        void lvFoundInParams_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Ignores notifications that change nothing and nested calls made while the flag is
            // set by SynchronizeParamsUseCheck or another handler.
            if (e.NewValue == e.CurrentValue) return;
            if (_blvFoundInParams_ItemCheck)
                return;
            _blvFoundInParams_ItemCheck = true;
            try
            {
                // Name, value and description are read from the row at check time, so an edited
                // row text, unit suffix included (e.g. "Flow: Q"), becomes the parameter name.
                ParsedParam p = (ParsedParam)lvFoundInParams.Items[e.Index].Tag;
                p.sName = lvFoundInParams.Items[e.Index].Text;
                p.sValue = lvFoundInParams.Items[e.Index].SubItems[2].Text;
                p.sDesc = lvFoundInParams.Items[e.Index].SubItems[3].Text;
                p.ParamType = nmFileParamType.Input;
                if (System.Windows.Forms.CheckState.Checked == e.NewValue)
                {
                    nmFileParamInfo nmfpi = AddParam(_nmdfiIn, p);
                    if (!RaiseBeforeAddParam(_nmdfiIn, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }
                    _nmdfiIn.Params.Add(nmfpi);
                    RaiseAfterAddParam(_nmdfiIn, nmfpi);
                }
                // 0 is CheckState.Unchecked; Indeterminate is neither added nor removed.
                if (0 == (int)e.NewValue)
                {
                    // Found by the row's Name, not by its displayed text.
                    nmFileParamInfo nmfpi = GetIOSOParamBySWName(_nmdfiIn, lvFoundInParams.Items[e.Index].Name);
                    // lv.Tag is true only while RemoveByIndexList unchecks all but the last of
                    // several rows, and that value is passed on to listeners as bSkipUpdate.
                    bool bSkipUpdate = lvFoundInParams.Tag == null ? false : (bool)lvFoundInParams.Tag;
                    if (!RaiseBeforeRemoveParam(_nmdfiIn, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }
                    // The parameter and its reference point are removed together, mirroring
                    // AddParam which created both.
                    _nmdfiIn.Params.Remove(nmfpi);
                    nmProjInfo.nmRefPoint rp = _nmdfiIn.RefPoints.Item(nmfpi.RefPointID);
                    int iRefPointIDX = _nmdfiIn.RefPoints.IndexOf(rp);
                    _nmdfiIn.RefPoints.RemoveAt(iRefPointIDX);
                    RaiseAfterRemoveParam(_nmdfiIn, nmfpi, bSkipUpdate);
                }
            }
            finally
            {
                // Clearing Tag here makes every later single removal default to bSkipUpdate false.
                _blvFoundInParams_ItemCheck = false;
                lvFoundInParams.Tag = null;
            }
        }

        /// <summary>
        /// Builds a parameter bound to a new reference point; the reference point is appended to
        /// nmdfi.RefPoints here, while the parameter is added to Params by the caller. The
        /// reference point's Index is resolved from its name and the match position in the current
        /// template, so the template must be the text the rows were parsed from. Format is fixed at
        /// length 9 and precision 4, and string inputs keep the parsed value as PredefinedValue.
        /// </summary>
        nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {
            nmRefPoint rp = new nmRefPoint();
            rp.Name = param.sRefPointName;
            rp.Index = nmdfi.LinesCash.RefPointsCashe.GetRefPointIndexByPos(nmdfi.FileTempate, rp.Name, param.pos.iStartIndex);
            rp.ID = _projInfo.IdNew();
            nmdfi.RefPoints.Add(rp);
            nmFileParamInfo nmfpi = FileParamInfoDefault();
            nmfpi.PosType = nmFileParamPosType.RefPoint;
            nmfpi.Format.FormatType = param.FormatType;
            nmfpi.Format.Length = 9;
            nmfpi.Format.Precision = 4;
            nmfpi.RefPointID = rp.ID;
            // -1 marks that the position comes from the reference point rather than a line number.
            nmfpi.LineNumber = -1;
            nmfpi.FieldNumber = 1;
            nmfpi.StartColumn = 0;
            nmfpi.Separator = "|#=";
            nmfpi.Type = param.ParamType;
            if (nmfpi.Type == nmFileParamType.Input && nmFileParamFormatType.String == param.FormatType)
            {
                nmfpi.PredefinedValue = param.sValue;
            }
            nmfpi.Name = param.sName;
            nmfpi.Description = param.sDesc;
            return nmfpi;
        }

        /// <summary>
        /// Each Raise method calls its handlers through MTDelegate.Invoke and casts the returned
        /// object to bool for vetoable events; with no subscriber the before-param checks return
        /// true so the action goes ahead.
        /// </summary>
        public event BeforeAddParamEventHandler hBeforeAddParam;
        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hBeforeAddParam == null) return true;
            return (bool)MTDelegate.Invoke(hBeforeAddParam, nmdfi, fpiNew);
        }

        public event AfterAddParamEventHandler hAfterAddParam;
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
                MTDelegate.Invoke(hAfterAddParam, nmdfi, fpiNew);
        }

        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            if (hBeforeRemoveParams == null) return true;
            return (bool)MTDelegate.Invoke(hBeforeRemoveParams, nmdfi);
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;
        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            if (hBeforeAddParams == null) return true;
            return (bool)MTDelegate.Invoke(hBeforeAddParams, nmdfi);
        }

        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            if (hBeforeRemoveParam == null) return true;
            return (bool)MTDelegate.Invoke(hBeforeRemoveParam, nmdfi, fpiRemove);
        }

        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
                MTDelegate.Invoke(hAfterRemoveParam, nmdfi, fpiRemove, bSkipUpdate);
        }

        public event AfterAddParamsEventHandler hAfterAddParams;
        public void RaiseAfterAddParams(nmDataFileInfo nmdfi)
        {
            if (hAfterAddParams != null)
                MTDelegate.Invoke(hAfterAddParams, nmdfi);
        }

        /// <summary>
        /// Listeners also receive the current model, which the other before-events do not get.
        /// </summary>
        public event BeforeChangeOrRemoveDataFileEventHandler hBeforeChangeOrRemoveDataFile;
        public bool RaiseBeforeChangeOrRemoveDataFile(nmDataFileInfo nmdfi, string sNewTemplate)
        {
            if (hBeforeChangeOrRemoveDataFile == null) return true;
            return (bool)MTDelegate.Invoke(hBeforeChangeOrRemoveDataFile, _mi, nmdfi, sNewTemplate);
        }

        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;
        /// <summary>
        /// Unlike the before-param checks, this returns false when nobody subscribes.
        /// </summary>
        public bool RaiseBeforeAddDataFile(nmModelInfo mi, object oParamNames)
        {
            if (hBeforeAddDataFile == null) return false;
            return (bool)MTDelegate.Invoke(hBeforeAddDataFile, mi, oParamNames);
        }

        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            if (hAfterAddDataFile != null)
                MTDelegate.Invoke(hAfterAddDataFile, mi, bIsInFile, nmdfi);
        }

        /// <summary>
        /// Also false with no subscriber; WriteAdditionalParamsData passes this method as a
        /// callback to RemoveGeometryFilesIfNeed.
        /// </summary>
        public event DoRemoveDataFileDelegate hDoRemoveOutDataFile;
        public bool RaiseDoRemoveOutDataFile(nmModelInfo mi, nmDataFileInfo nmdfi, bool bDoSelectNode)
        {
            if (hDoRemoveOutDataFile == null) return false;
            return (bool)MTDelegate.Invoke(hDoRemoveOutDataFile, mi, nmdfi, bDoSelectNode);
        }

        public event CheckBeforeChangeProjSettings hCheckBeforeChangeProjSettings;
        /// <summary>
        /// Returns false with no subscriber; also passed as a callback to
        /// RemoveGeometryFilesIfNeed.
        /// </summary>
        public bool RaiseCheckBeforeChangeProjSettings(bool bCritical)
        {
            if (hCheckBeforeChangeProjSettings != null)
            {
                return (bool)MTDelegate.Invoke(hCheckBeforeChangeProjSettings, bCritical);
            }
            return false;
        }

        /// <summary>
        /// Linear search: the first stored parameter whose reference-point name equals the row name
        /// wins, or null when none does.
        /// </summary>
        private nmFileParamInfo GetIOSOParamBySWName(nmDataFileInfo dfi, string swName)
        {
            foreach (nmFileParamInfo pi in dfi.Params)
            {
                string sWP = SWParamNameByIOSOParam(dfi, pi);
                if (swName == sWP) return pi;
            }
            return null;
        }

        /// <summary>
        /// Same flow as lvFoundInParams_ItemCheck but for out.dat; both handlers share one
        /// re-entrancy flag, so a change in one list cannot start while the other is being handled.
        /// </summary>
        void lvFoundOutParams_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == e.CurrentValue) return;
            if (_blvFoundInParams_ItemCheck)
                return;
            _blvFoundInParams_ItemCheck = true;
            try
            {
                ParsedParam p = (ParsedParam)lvFoundOutParams.Items[e.Index].Tag;
                p.sName = lvFoundOutParams.Items[e.Index].Text;
                p.sValue = lvFoundOutParams.Items[e.Index].SubItems[2].Text;
                p.sDesc = lvFoundOutParams.Items[e.Index].SubItems[3].Text;
                p.ParamType = nmFileParamType.Output;
                if (System.Windows.Forms.CheckState.Checked == e.NewValue)
                {
                    nmFileParamInfo nmfpi = AddParam(_nmdfiOut, p);
                    // AddParam already took Output from p.ParamType, so output strings get no
                    // PredefinedValue.
                    nmfpi.Type = nmFileParamType.Output;
                    if (!RaiseBeforeAddParam(_nmdfiOut, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }
                    _nmdfiOut.Params.Add(nmfpi);
                    RaiseAfterAddParam(_nmdfiOut, nmfpi);
                }
                if (0 == (int)e.NewValue)
                {
                    nmFileParamInfo nmfpi = GetIOSOParamBySWName(_nmdfiOut, lvFoundOutParams.Items[e.Index].Name);
                    bool bSkipUpdate = lvFoundOutParams.Tag == null ? false : (bool)lvFoundOutParams.Tag;
                    if (!RaiseBeforeRemoveParam(_nmdfiOut, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }
                    _nmdfiOut.Params.Remove(nmfpi);
                    nmProjInfo.nmRefPoint rp = _nmdfiOut.RefPoints.Item(nmfpi.RefPointID);
                    int iRefPointIDX = _nmdfiOut.RefPoints.IndexOf(rp);
                    _nmdfiOut.RefPoints.RemoveAt(iRefPointIDX);
                    RaiseAfterRemoveParam(_nmdfiOut, nmfpi, bSkipUpdate);
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
                lvFoundOutParams.Tag = null;
            }
        }

        void MessageBoxSafeInternal(string sMessage, string sCaption)
        {
            nmMessageBox.Show(this, sMessage, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public delegate void MessageBoxSafeDelegate(string sMessage, string sCaption);

        /// <summary>
        /// Shows an error box on the UI thread; Control.Invoke blocks the calling thread until
        /// MessageBoxSafeInternal returns.
        /// </summary>
        void MessageBoxSafe(string sMessage, string sCaption)
        {
            Object[] args = new Object[2];
            args[0] = sMessage;
            args[1] = sCaption;
            this.Invoke(new MessageBoxSafeDelegate(MessageBoxSafeInternal), args);
        }

        /// <summary>
        /// Label for the model type used in error captions and messages; unknown types yield an
        /// empty string, which the formatted messages then show as an empty version.
        /// </summary>
        private string ModelVersion()
        {
            if (nmModelTypeGuides.solidworksModel == _mi.ModelTypeGuid)
                return "2009";
            if (nmModelTypeGuides.solidworks2010Model == _mi.ModelTypeGuid)
                return "2010";
            if (nmModelTypeGuides.solidworks2012Model == _mi.ModelTypeGuid)
                return "2012";
            if (nmModelTypeGuides.solidworks2013Model == _mi.ModelTypeGuid)
                return "2013";
            if (nmModelTypeGuides.solidworks2014Model == _mi.ModelTypeGuid)
                return "2014";
            if (nmModelTypeGuides.solidworks2015Model == _mi.ModelTypeGuid)
                return "2015";
            if (nmModelTypeGuides.solidworks2016Model == _mi.ModelTypeGuid)
                return "2016";
            if (nmModelTypeGuides.solidworks2017Model == _mi.ModelTypeGuid)
                return "2017";
            if (nmModelTypeGuides.solidworks2018Model == _mi.ModelTypeGuid)
                return "2018";
            if (nmModelTypeGuides.solidworks2019Model == _mi.ModelTypeGuid)
                return "2019";
            if (nmModelTypeGuides.solidworks2023Model == _mi.ModelTypeGuid)
                return "2023";
			if (nmModelTypeGuides.solidworks2025Model == _mi.ModelTypeGuid)
				return "2025";
			return "";
        }
        /// <summary>
        /// Interprets the status code returned by the integration module. "0", after trimming, is
        /// success and returns true; every other code shows one error box and returns false.
        /// </summary>
        private bool CheckStatusError(string statusFileText, string logFileText)
        {
            if ("0" == statusFileText.Trim())
                return true;

            string swVersion = ModelVersion();

            // The caption format receives the version label from ModelVersion.
            string sCaption = string.Format(loc.csSWErrCaption,
                swVersion);
            // The switch compares the untrimmed text, so "3" shows the design-table message while
            // " 3" falls to the generic message with the raw code in its caption.
            switch (statusFileText)
            {
                case "100": //wrong args
                    nmMessageBox.ShowError(this,
                        loc.csSWErrWrongArgs,
                        sCaption);
                    break;
                case "1": //PRJ_FILE_NF_ERR
                    nmMessageBox.ShowError(this, loc.csSWErrProjNotFound,
                        sCaption);
                    break;
                case "2": //DT_IN_PARAM_NOT_DEFINE_ERR
                    nmMessageBox.ShowError(this, loc.csSWErrInParamNotFoundInDT,
                        sCaption);
                    break;
                case "3": // DEFI DT NOT FOUND ERR
                    nmMessageBox.ShowError(this, loc.csSWErrDTorExcelNotFound,
                        sCaption);
                    break;
                case "4":
                    nmMessageBox.ShowError(this, string.Format(loc.csSWErrParamsNotFoundInSW, swVersion),
                        sCaption);
                    break;
                case "5": //Unexpected PARSING RUN RES TOKEN
                    nmMessageBox.ShowError(this, loc.csSWErrAbnormalCalc,
                        sCaption);
                    break;
                case "6": //INPUT FILE OPEN ERR
                    nmMessageBox.ShowError(this, loc.csSWErrInFileReadError,
                        sCaption);
                    break;
                case "7": //FOLLOWING PARAMETER_NOT_FOUND_IN_INPUT_FILE_ERR
                    nmMessageBox.ShowError(this, loc.csSWErrParamInInputFilenotFound,
                        sCaption);
                    break;
                case "8": //OUTPUT FILE CREATE ERR 
                    nmMessageBox.ShowError(this, loc.csSWErrOutFileWriteError,
                        sCaption);
                    break;
                case "9": // VRML FILE SAVING ERR
                    nmMessageBox.ShowError(this, loc.csSWErrVRMLFileWriteError,
                        sCaption);
                    break;
                case "10": //BAD VRML FILE ERR
                    nmMessageBox.ShowError(this, loc.csSWErrBadVRMLFilePath,
                        sCaption);
                    break;
                case "11": // CANT_FIND_EXE_PATH
                    nmMessageBox.ShowError(this, string.Format(loc.csSWErrSWNotFound, swVersion),
                        sCaption);
                    break;
                case "12": // CANT_INIT_SW_API
                    nmMessageBox.ShowError(this, string.Format(loc.csSWErrSWAPIError, swVersion),
                        sCaption);
                    break;
                // Only this code adds the log file text to the message.
                case "20": // OtherErr
                    nmMessageBox.ShowError(this, "Error: " + loc.csSWErrOtherSystemError + "\n\rLog file: " + logFileText,
                        sCaption);
                    break;
                case "14": //DESIGN_TABLE_ERROR
                    nmMessageBox.ShowError(this, loc.csSWErrDTAccessDeny,
                        sCaption);
                    break;
                case "18": //IN_FILE_W_ERR 18    
                    nmMessageBox.ShowError(this, loc.csSWErrInputWileWriteError,
                        sCaption);
                    break;
                default:
                    nmMessageBox.ShowError(this, loc.csSWErrUnexpectedError,
                        "Unexpected error (" + statusFileText + ")");
                    break;
            }

            return false;
        }

        /// <summary>
        /// Removes every double quote so a value can be wrapped in quotes on the module's command
        /// line: a"b becomes ab; null passes through.
        /// </summary>
        private static string StripQuotes(string s)
        {
            return s == null ? null : s.Replace("\"", "");
        }

        /// <summary>
        /// Runs on the load worker thread. It first asks the model's node over UDP for a path
        /// record; failure returns false, with a message only when the answer timed out. It then
        /// installs the integration module beside the project, builds the argument string (null
        /// when the settings dialog is cancelled) and asks the plugin for the input and output text
        /// through the ref parameters.
        /// </summary>
        private bool GetInOutFile(ref string sInFileText, ref string sOutFileText)
        {
            PathRecordAnswerPacket bap = udpRequestHelper.RecordRequest(_mi.ModelTypeGuid, _mi.IP, 20022, 20023, 500 );
            if (bap == null || bap.IsErrorPacket)
            {
                if (bap != null && bap.ErrorCode == nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT)

                    nmMessageBox.ShowError(this,
                        nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, nmNetworkLibErrCodes.NtwrkErr_No_Calc_Node,
                            loc.csErrCaptCalcNodeNotDef,null),
                        loc.csErrCaptCalcNodeNotDef);

                return false;
            }
            else
            {
                // The path answered by the node is stored on the model before
                // InstallIntegrationModule receives it.
                _mi.LocalPath = bap.FilePath;
            }

            string projName = StripQuotes(tbProjectName.Text);
            _pluginCore.ResetFileNamesToDefault();// Это - разделяемая для плагмина переменная. Если подключаемся к машине с другой ОС, то нужно вернуться к начальному имени плагина.
            string addParams = " /instl=\"" + projName + "\"";

            if (!_pluginCore.InstallIntegrationModule(_mi, projName, addParams, loc.cs_sSWModelExeFileName, _projInfo.RunConditions.IgnoreSchedule))
                return false;
            // From here the model path points to the module executable in the project's folder;
            // CreateDataFile and UpdateGeometryFile use its folder as the base, so for
            // D:\work\box.prt the data files go to D:\work.
            _mi.LocalPath = Path.GetDirectoryName(projName) + "\\" + loc.cs_sSWModelExeFileName;

            // Header settings are reused only when in.dat exists; a null result means the dialog
            // was cancelled and aborts the fetch.
            string sParams = GetNewAdditionalParamsData(_nmdfiIn != null, _required_format);
            if (sParams == null) return false;
            // E.g. model="D:\work\box.prt" /nodt VRML="box.wrl" IMG="box.png".
            addParams = "model=\"" + projName + "\"" + sParams;
            return _pluginCore.GetInOutFile(_mi, projName, addParams, loc.cs_sSWModelExeFileName,
                ref sInFileText, ref sOutFileText, "");
        }

        /// <summary>
        /// Case-insensitive match on the file-name part of each LocalPath, so the folder does not
        /// matter; the first match is returned, or null.
        /// </summary>
        private nmDataFileInfo GetStandartDataFile(nmDataFileInfoCln files, string sFileName)
        {
            foreach (nmDataFileInfo dfi in files)
            {
                if (Path.GetFileName(dfi.LocalPath).ToLower() == sFileName.ToLower())
                    return dfi;
            }
            return null;
        }

        /// <summary>
        /// New ANSI data file with an empty template, placed in the folder of _mi.LocalPath, which
        /// GetInOutFile has set to the project's folder.
        /// </summary>
        private nmDataFileInfo CreateDataFile(string sName, string sFileName)
        {
            nmDataFileInfo nmdfi = new nmDataFileInfo();   // Create new DataFile !
            nmdfi.Encoding = nmFileEncoding.ANSI;
            nmdfi.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
            nmdfi.Name = sName;
            nmdfi.ID = _projInfo.IdNew();
            nmdfi.FileTempate = "";
            return nmdfi;
        }

        /// <summary>
        /// Like CreateDataFile but without an encoding, for geometry output files.
        /// </summary>
        private nmDataFileInfo CreateOutGeometryDataFile(string sName, string sFileName)
        {
            nmDataFileInfo nmdfi = new nmDataFileInfo();   // Create new DataFile !
            nmdfi.Encoding = nmFileEncoding.None;
            nmdfi.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
            nmdfi.Name = sName;
            nmdfi.ID = _projInfo.IdNew();
            nmdfi.FileTempate = "";
            return nmdfi;
        }

        /// <summary>
        /// Вызывается только для обновления из SW файла!!
        /// </summary>
        public void UpdateModelByFilePoject(bool bFull, bool bSuspendUpdateFileControll, string project_name, nmProjInfo.geometry_formats required_format = nmProjInfo.geometry_formats.not_used)
        {
            // Stores the options the load will read, then runs the same path as the Load button
            // synchronously on the calling thread; an empty project_name keeps the name already in
            // the box.
            _bFullUpate = bFull;
            _bSuspendUpdateFileControll = bSuspendUpdateFileControll;
            if (!string.IsNullOrEmpty(project_name))
                tbProjectName.Text = project_name;
            _required_format = required_format;
            pbLoad_Click(this, null);
        }
        /// <summary>
        /// Name before the current load attempt; it is put back into the box whenever the load is
        /// cancelled or fails.
        /// </summary>
        string _sOldProjectName = "";
        /// <summary>
        /// Guards against a second load starting while one is running, for example through a click
        /// or a nested call while the modal wait dialog pumps messages.
        /// </summary>
        bool _pbLoad_Click = false;
        /// <summary>
        /// Loads parameters for the named project. A worker thread fetches the in/out text while
        /// the wait dialog blocks; back on the UI thread, every abort path restores the old name:
        /// user cancel, worker failure, empty text, or a declined compatibility prompt. On success
        /// both data files are created or moved, in.dat's header is rewritten, geometry output
        /// files are synced and the lists refilled.
        /// </summary>
        private void pbLoad_Click(object sender, EventArgs e)
        {
            if (_pbLoad_Click) return;
            try
            {
                // Only the first load records the name here; later values are set at the end of a
                // successful load or by pbGetProjectFile_Click.
                if (string.IsNullOrEmpty(_sOldProjectName) && !string.IsNullOrEmpty(tbProjectName.Text))
                    _sOldProjectName = tbProjectName.Text;
                _pbLoad_Click = true;

                _Dlg.DlgText = nmMUISupportForm.nmProjSettings_frmWaitLoadingDlg_Label_label1_Text;




                Thread tCalcThread = new Thread(new ThreadStart(this.StartCalcThreadFunc));
                tCalcThread.Name = "SW Getparams thread";
                // The worker gets a culture copy with '.' as decimal separator, so number
                // formatting on that thread does not depend on the user's locale.
                System.Globalization.CultureInfo culture = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                culture.NumberFormat.NumberDecimalSeparator = ".";
                tCalcThread.CurrentCulture = culture;
                tCalcThread.Start();
                // Blocks until the worker closes the dialog with OK or the user cancels; after a
                // cancel the fetched results are not used.
                if (DialogResult.Cancel == _Dlg.ShowDialog(this))
                {
                    tbProjectName.Text = _sOldProjectName;
                    return;
                }
                if (!_bThreadingFuncRetVal)
                {
                    tbProjectName.Text = _sOldProjectName;
                    return;
                }

                if (_sInFileText.Length <= 0 || _sOutFileText.Length <= 0)
                {
                    tbProjectName.Text = _sOldProjectName;
                    return;
                }

                // Test-mode parse only collects names to compare with the stored parameters; the
                // lists are not touched.
                string[] sParams = FindParams(_sInFileText, null, "", true);

                _nmdfiIn = GetStandartDataFile(_mi.InFiles, "in.dat");
                // If the user agrees to drop missing parameters, they are removed through their
                // rows in the old list before it is rebuilt; declining aborts the load.
                if (!CheckParamsCompatibility(sParams, _nmdfiIn, lvFoundInParams))
                {
                    tbProjectName.Text = _sOldProjectName;
                    return;
                }
                sParams = FindParams(_sOutFileText, null, "", true);

                _nmdfiOut = GetStandartDataFile(_mi.OutFiles, "out.dat");
                if (!CheckParamsCompatibility(sParams, _nmdfiOut, lvFoundOutParams))
                {
                    tbProjectName.Text = _sOldProjectName;
                    return;
                }

                nmNetPicPreview.LoadPreviewFromProject(tbProjectName.Text, _mi.ID, _mi.connectionSettingsUID, _projInfo.RunConditions.IgnoreSchedule);

                if (_nmdfiIn == null)
                {
                    _nmdfiIn = CreateDataFile("Input Data", "in.dat");
                    _mi.InFiles.Add(_nmdfiIn);
                    RaiseAfterAddDataFile(_mi, true, _nmdfiIn);
                }
                else
                {
                    // An existing in.dat is moved to the new project's folder and keeps its
                    // parameters.
                    _nmdfiIn.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\in.dat";
                }
                _nmdfiOut = GetStandartDataFile(_mi.OutFiles, "out.dat");
                if (_nmdfiOut == null)
                {
                    _nmdfiOut = CreateDataFile("Output Data", "out.dat");
                    _mi.OutFiles.Add(_nmdfiOut);
                    RaiseAfterAddDataFile(_mi, false, _nmdfiOut);
                }
                else
                {
                    _nmdfiOut.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\out.dat";
                }

                _nmdfiIn.FileTempate = _sInFileText;
                nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);

                WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, _apNewParams);
                nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
                _nmdfiOut.FileTempate = _sOutFileText;
                nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiOut);
                // The old name lets UpdateGeometryFiles locate the previous screenshot file.
                UpdateGeometryFiles(_sOldProjectName);

                FillUI(_mi);
                // Becomes the name restored by the next failed load.
                _sOldProjectName = tbProjectName.Text;
                if (!_bSuspendUpdateFileControll)
                    _projInfo.RaiseOnNeedUpdateWatchFilesList();
            }
            finally
            {
                _pbLoad_Click = false;
            }
        }

        /// <summary>
        /// True when there is no data file or every stored parameter's name occurs in sParams,
        /// compared case-insensitively. Otherwise it lists the missing names and asks the user: Yes
        /// removes them and returns true, No returns false. A null sParams counts every stored
        /// parameter as missing.
        /// </summary>
        private bool CheckParamsCompatibility(string[] sParams, nmDataFileInfo dfi, ListView lv)
        {
            if (dfi == null) return true;

            List<nmFileParamInfo> params2Remove = GetOutOfDateParametersList(dfi, sParams);
            if (params2Remove.Count > 0)
            {
                string sNamesNotFound = "";
                foreach (nmFileParamInfo nmfpi in params2Remove)
                {
                    sNamesNotFound += nmfpi.Name + "\n";
                }
                if (MessageBox.Show(this,
                    "В загружаемом проекте SolidWorks не найдены параметры данной модели:\n" + sNamesNotFound +
                    "Можно: удалить эти параметры из дерева проектной информации (Да), прервать загрузку проекта SolidWorks (Нет)",
                    "Несовместимые параметры",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.Yes)
                    RemoveIOSOParamsByList(dfi, params2Remove, lv);
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the first row matching each parameter and unchecks those rows, which makes the
        /// ItemCheck handlers remove the parameters and their reference points. A parameter without
        /// a row is not removed here.
        /// </summary>
        private void RemoveIOSOParamsByList(nmDataFileInfo file, List<nmFileParamInfo> params2Remove, ListView lv)
        {
            List<int> listRemoveIndex = new List<int>();
            for (int i = 0; i < params2Remove.Count; i++)
            {
                string swPName = SWParamNameByIOSOParam(file, params2Remove[i]);
                for (int j = 0; j < lv.Items.Count; j++)
                    if (swPName == lv.Items[j].Name)
                    {
                        listRemoveIndex.Add(j);
                        break;
                    }
            }
            RemoveByIndexList(lv, listRemoveIndex);
        }

        /// <summary>
        /// Worked case: stored D1 and D2 with new names ["d1"] returns only D2.
        /// </summary>
        private List<nmFileParamInfo> GetOutOfDateParametersList(nmDataFileInfo oldFile, string[] sSWNewParams)
        {
            List<nmFileParamInfo> params2Remove = new List<nmFileParamInfo>();
            foreach (nmFileParamInfo nmfpiOld in oldFile.Params)
            {
                string swOldParcName = SWParamNameByIOSOParam(oldFile, nmfpiOld);

                bool bFind = false;
                if (sSWNewParams != null && sSWNewParams.Length > 0)
                    for (int i = 0; i < sSWNewParams.Length; i++)
                    {
                        if (sSWNewParams[i].ToLower() == swOldParcName.ToLower())
                        {
                            bFind = true;
                            break;
                        }
                    }
                if (!bFind)
                    params2Remove.Add(nmfpiOld);
            }
            return params2Remove;
        }

        /// <summary>
        /// Worker body: stores the fetch results in the fields read by pbLoad_Click, then closes
        /// the wait dialog on the UI thread through BeginInvoke.
        /// </summary>
        protected
        void StartCalcThreadFunc()
        {

            _bThreadingFuncRetVal = GetInOutFile(ref _sInFileText, ref _sOutFileText);
            BeginInvoke(new MethodInvoker(delegate { _Dlg.DialogResult = DialogResult.OK; }));
        }

        private void pbSort_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turning the filter on only enables the text box; turning it off clears the text and
        /// refills, so the full list returns.
        /// </summary>
        private void cbUseFilter_CheckedChanged(object sender, EventArgs e)
        {
            if (cbUseFilter.Checked)
            {
                tbFilterVal.Enabled = true;
            }
            else
            {
                tbFilterVal.Enabled = false;
                tbFilterVal.Text = "";
                FillUI(_mi);
            }
        }

        /// <summary>
        /// Ticks every unchecked row, each tick going through lvFoundInParams_ItemCheck, so
        /// listeners can veto single rows. The after-bulk event fires from finally even when the
        /// before-check refuses.
        /// </summary>
        private void pbInAddAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (!RaiseBeforeAddParams(_nmdfiIn)) return;
                for (int i = 0; i < lvFoundInParams.Items.Count; i++)
                {
                    if (!lvFoundInParams.Items[i].Checked)
                        lvFoundInParams.Items[i].Checked = true;
                }
                EnableButtonsInGUI();
            }
            finally
            {
                RaiseAfterAddParams(_nmdfiIn);
            }
        }

        /// <summary>
        /// Unchecks every checked row through RemoveAllElems once the before-bulk check allows it.
        /// </summary>
        private void pbInRemoveAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeRemoveParams(_nmdfiIn))
                return;
            RemoveAllElems(lvFoundInParams);
            EnableButtonsInGUI();
        }

        /// <summary>
        /// Output counterpart of pbInAddAll_Click, with the same per-row checks and the after-bulk
        /// event raised from finally.
        /// </summary>
        private void pbOutAddAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (!RaiseBeforeAddParams(_nmdfiOut)) return;
                for (int i = 0; i < lvFoundOutParams.Items.Count; i++)
                {
                    if (!lvFoundOutParams.Items[i].Checked)
                        lvFoundOutParams.Items[i].Checked = true;
                }
                EnableButtonsOutGUI();
            }
            finally
            {
                RaiseAfterAddParams(_nmdfiOut);
            }
        }

        /// <summary>
        /// Collects indexes of checked rows in ascending order for RemoveByIndexList.
        /// </summary>
        void RemoveAllElems(ListView lv)
        {
            List<int> removeIndexs = new List<int>();
            for (int i = 0; i < lv.Items.Count; i++)
            {
                if (lv.Items[i].Checked)
                {
                    removeIndexs.Add(i);
                }
            }
            RemoveByIndexList(lv, removeIndexs);
        }

        /// <summary>
        /// Unchecks rows from the last index backwards. For all but the final row lv.Tag is set
        /// true, which the ItemCheck handler passes as bSkipUpdate and then clears; the final row
        /// is unchecked with Tag null. E.g. indexes [1,4,6]: 6 and 4 are removed with bSkipUpdate
        /// true, 1 with false.
        /// </summary>
        void RemoveByIndexList(ListView lv, List<int> removeIndexs)
        {
            while (removeIndexs.Count > 1)
            {
                int i = removeIndexs.Last();
                removeIndexs.RemoveAt(removeIndexs.Count - 1);
                lv.Tag = true;
                lv.Items[i].Checked = false;
            }
            if (removeIndexs.Count > 0)
                lv.Items[removeIndexs.Last()].Checked = false;
        }

        private void pbOutRemoveAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeRemoveParams(_nmdfiOut))
                return;
            RemoveAllElems(lvFoundOutParams);
            EnableButtonsOutGUI();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refills both lists on every keystroke; only the input list uses the filter.
        /// </summary>
        private void tbFilterVal_TextChanged(object sender, EventArgs e)
        {
            FillUI(_mi);
        }

        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {
            pbLoad.Enabled = tbProjectName.Text.Length > 0;
        }

        /// <summary>
        /// Lets the user pick the project file: a local file dialog when the model's connection is
        /// local, otherwise the network browser for the model's connection, of which only one may
        /// be open at a time. After OK the load starts at once; the old name is saved first so a
        /// failed load restores it.
        /// </summary>
        private void pbGetProjectFile_Click(object sender, EventArgs e)
        {
            _sOldProjectName = tbProjectName.Text;
            if (nmShared.lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
                    dlg.CheckPathExists = true;
                    dlg.CheckFileExists = true;
                    dlg.RestoreDirectory = true;
                    // Lists part and assembly files only.
                    dlg.Filter = "SolidWorks Part files (*.SLDPRT)|*.SLDPRT|SolidWorks Part assembly files(*.SLDASM)| *.SLDASM";

                    if (DialogResult.OK != dlg.ShowDialog(this))
                        return;
                    tbProjectName.Text = dlg.FileName;
                }
            }
            else
            {
                if (nmNetworkTools.nmNetFileBrowser.Singleton != null)
                    return;
                using (nmNetworkTools.nmNetFileBrowser dlg = new nmNetworkTools.nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
                {
                    dlg.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
                    dlg.RemoteFullFileName = tbProjectName.Text;
                    if (DialogResult.OK != dlg.ShowDialog(this))
                        return;
                    tbProjectName.Text = dlg.RemoteFullFileName;
                }
            }
            pbLoad_Click(null, null);
        }

        /// <summary>
        /// Reads the header just written and makes sure an output data file exists for each enabled
        /// geometry format. It then hands the new and previous screenshot paths to
        /// IntegratorSafeFileHelper.UpdateSafeFile and stores the settings as previous. Any
        /// exception is caught and dropped, leaving _prevAddParam unchanged.
        /// </summary>
        private void UpdateGeometryFiles(string sOldProjectName)
        {
            try
            {
                AdditParams np = ReadAdditionalParamsData();

                if (np.bSaveIGES_mode)
                    UpdateGeometryFile("SW IGES output", np.sIGESFilePath);
                if (np.bSaveParaSolid_mode)
                    UpdateGeometryFile("SW ParaSolid output", np.sParasolidFilePath);
                if (np.bSaveSTLText_mode)
                    UpdateGeometryFile("SW STL output", np.sSTLTextFilePath);
                if (np.bSaveWRL_mode)
                    UpdateGeometryFile("SW VRML output", np.sWrlFilePath);
                // E.g. project D:\work\box.prt with screenshot box.png gives D:\work\box.png and
                // the display name work\box.png.
                string sNewFN = String.IsNullOrWhiteSpace(np.sScreenShootFileName) ? "" : Path.GetDirectoryName(tbProjectName.Text) + "\\" + np.sScreenShootFileName;
                string sDisplayNameNewFN = String.IsNullOrWhiteSpace(np.sScreenShootFileName) ? "" : Path.Combine(Path.GetFileName(Path.GetDirectoryName(sNewFN)), np.sScreenShootFileName);
                // Empty when there was no previous screenshot or no previous project name.
                string sPrevLocalI = String.IsNullOrWhiteSpace(_prevAddParam.sScreenShootFileName) || String.IsNullOrWhiteSpace(sOldProjectName) ? "" : Path.GetDirectoryName(sOldProjectName) + "\\" + _prevAddParam.sScreenShootFileName;
                IntegratorSafeFileHelper.UpdateSafeFile(_mi, np.bSaveScreenShoot, sNewFN, sDisplayNameNewFN, sPrevLocalI);

                _prevAddParam = np;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Looks up the output data file for a format by the file name stored in the in.dat header;
        /// formats not listed, such as not_used, return null. Needs in.dat to exist.
        /// </summary>
        public nmDataFileInfo GetGeometryFile(nmProjInfo.geometry_formats format)
        {
            var params1 = ReadAdditionalParamsData();
            switch (format)
            {
                case nmProjInfo.geometry_formats.vrlm:
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, params1.sWrlFilePath);
                case nmProjInfo.geometry_formats.iges:
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, params1.sIGESFilePath);
                case nmProjInfo.geometry_formats.parasolid:
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, params1.sParasolidFilePath);
                case nmProjInfo.geometry_formats.stl:
                    return IntegratorSafeFileHelper.FindGeometryFile(_mi, params1.sSTLTextFilePath);
            }
            return null;
        }

        /// <summary>
        /// Creates and announces a geometry output file when none matches the name, otherwise moves
        /// the existing one into the model's folder.
        /// </summary>
        private void UpdateGeometryFile(string sIOSOName, string sRealPath)
        {
            nmDataFileInfo nmdfi = IntegratorSafeFileHelper.FindGeometryFile(_mi, sRealPath);
            if (nmdfi == null)
            {
                nmdfi = CreateOutGeometryDataFile(sIOSOName, sRealPath);
                _mi.OutFiles.Add(nmdfi);
                RaiseAfterAddDataFile(_mi, false, nmdfi);
            }
            else
                nmdfi.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sRealPath;
        }

        private AdditParams ReadAdditionalParamsData()
        {
            AdditParams swParams = new AdditParams();
            swParams.sProjectFileName = tbProjectName.Text;
            string s;

            s = _nmdfiIn.LinesCash.Lines.Line(2);
            // '0' means off here, but the design-table and screenshot characters use the opposite
            // sense, '1' meaning off. E.g. "000|box.png" gives save project off, design table on,
            // screenshot on with name box.png.
            swParams.bUseSaveProject_mode = '0' == s[0] ? false : true;
            if (s.Length > 1)
            {
                swParams.bUseDesignTable = '1' == s[1] ? false : true;
                if (s.Length > 2)
                {
                    swParams.bSaveScreenShoot = '1' == s[2] ? false : true;
                    // Index 3 is the '|' written by WriteAdditionalParamsData, so the name starts
                    // at index 4 and is reduced to its file name.
                    swParams.sScreenShootFileName = s.Length > 3 ? GetPathFromAddPAram(_nmdfiIn.LinesCash.Lines.Line(2).Substring(4), "") : "";
                }
            }
            else
            {
                swParams.bUseDesignTable = true;
                swParams.bSaveScreenShoot = true;
                swParams.sScreenShootFileName = "";
            }

            // Substring(0, 1) needs a non-empty line; WriteAdditionalParamsData always writes two
            // flag characters on this line.
            s = _nmdfiIn.LinesCash.Lines.Line(3).Substring(0, 1);
            swParams.bSaveWRL_mode = "0" == s ? false : true;
            if (swParams.bSaveWRL_mode)
            {
                swParams.sWrlFilePath = GetPathFromAddPAram(_nmdfiIn.LinesCash.Lines.Line(4), "\\out.wrl");
            }
            swParams.bUseFlowSimulation = false;
            if (_nmdfiIn.LinesCash.Lines.Line(3).Length > 1)
            {
                s = _nmdfiIn.LinesCash.Lines.Line(3).Substring(1, 1);
                swParams.bUseFlowSimulation = (string.Equals("0", s) ? false : true);
            }
            s = _nmdfiIn.LinesCash.Lines.Line(5).Substring(0, 1);
            swParams.bSaveParaSolid_mode = "0" == s ? false : true;
            if (swParams.bSaveParaSolid_mode)
                swParams.sParasolidFilePath = GetPathFromAddPAram(_nmdfiIn.LinesCash.Lines.Line(6), "\\out.x_t");

            s = _nmdfiIn.LinesCash.Lines.Line(7).Substring(0, 1);
            swParams.bSaveIGES_mode = "0" == s ? false : true;
            if (swParams.bSaveIGES_mode)
                swParams.sIGESFilePath = GetPathFromAddPAram(_nmdfiIn.LinesCash.Lines.Line(8), "\\out.igs");

            s = _nmdfiIn.LinesCash.Lines.Line(9).Substring(0, 1);
            swParams.bSaveSTLText_mode = "0" == s ? false : true;
            if (swParams.bSaveSTLText_mode)
                swParams.sSTLTextFilePath = GetPathFromAddPAram(_nmdfiIn.LinesCash.Lines.Line(10), "\\out.stl");

            swParams.bIsInited = true;
            return swParams;
        }

        /// <summary>
        /// Returns only the file-name part of the trimmed line: " D:\work\box.wrl" gives "box.wrl".
        /// </summary>
        private string GetPathFromAddPAram(string sInitialString, string sDefFileName)
        {
            string sTmp = Path.GetFileName(sInitialString.Trim());
            return sTmp;
        }

        private void WriteAdditionalParamsData(ref string sFileTemplate, AdditParams swParams)
        {
            // Runs before the header is rebuilt and may change swParams and _prevAddParam, which
            // are passed by reference, with two of this control's raise methods as callbacks.
            IntegratorSafeFileHelper.RemoveGeometryFilesIfNeed(_mi,
                ref swParams, ref _prevAddParam,
                RaiseDoRemoveOutDataFile, RaiseCheckBeforeChangeProjSettings);

            string sNew;
            sNew = _nmdfiIn.LinesCash.Lines.Line(0) + "\n";
            sNew += _nmdfiIn.LinesCash.Lines.Line(1) + "\n";
            sNew += (swParams.bUseSaveProject_mode ? "1" : "0");
            sNew += (swParams.bUseDesignTable ? "0" : "1");
            sNew += (swParams.bSaveScreenShoot ? ("0" + "|" + swParams.sScreenShootFileName + "\n") : "1" + "|" + "" + "\n");

            sNew += (swParams.bSaveWRL_mode ? "1" : "0");
            sNew += (swParams.bUseFlowSimulation ? ("1" + "\n") : ("0" + "\n"));
            // A disabled format writes an empty path line, so the later flags stay on their fixed
            // template lines.
            sNew += ((swParams.bSaveWRL_mode) ? (Path.GetDirectoryName(swParams.sProjectFileName) + "\\" + swParams.sWrlFilePath + "\n") : "\r\n");

            sNew += (swParams.bSaveParaSolid_mode ? ("1" + "\n") : ("0" + "\n"));
            sNew += ((swParams.bSaveParaSolid_mode) ? (Path.GetDirectoryName(swParams.sProjectFileName) + "\\" + swParams.sParasolidFilePath + "\n") : "\r\n");


            sNew += (swParams.bSaveIGES_mode ? ("1" + "\n") : ("0" + "\n"));
            sNew += (swParams.bSaveIGES_mode ? (Path.GetDirectoryName(swParams.sProjectFileName) + "\\" + swParams.sIGESFilePath + "\n") : "\r\n");
            sNew += (swParams.bSaveSTLText_mode ? ("1" + "\n") : ("0" + "\n"));
            sNew += (swParams.bSaveSTLText_mode ? (Path.GetDirectoryName(swParams.sProjectFileName) + "\\" + swParams.sSTLTextFilePath + "\n") : "\r\n");
            // Lines[11].Pos is the offset of the first line after the header in the current cache.
            string sAnother = sFileTemplate.Substring(_nmdfiIn.LinesCash.Lines[11].Pos);
            sFileTemplate = sNew + sAnother;
        }

        /// <summary>
        /// Командная строка для запуска модуля интеграции.
        /// </summary>
        /// <param name="bIsOldParamPresent"></param>
        /// <param name="required_format"></param>
        /// <returns></returns>
        private string GetNewAdditionalParamsData(bool bIsOldParamPresent, nmProjInfo.geometry_formats required_format)
        {
            // NULL from this function means that cnaceled event!!
            if (_mi == null) return null;
            // With an existing header, each format keeps its on/off state but file names follow
            // the project: box.prt with WRL on gives box.wrl. In both branches save-project and
            // design table start off.
            AdditParams enResult = new AdditParams();

            if (bIsOldParamPresent)
            {
                AdditParams aOldPar = ReadAdditionalParamsData();
                string sFNotEx = Path.GetFileNameWithoutExtension(tbProjectName.Text);
                enResult.sProjectFileName = tbProjectName.Text;
                enResult.bUseSaveProject_mode = false;
                enResult.bSaveWRL_mode = aOldPar.bSaveWRL_mode;
                enResult.sWrlFilePath = aOldPar.bSaveWRL_mode ? sFNotEx + ".wrl" : "";
                enResult.bSaveParaSolid_mode = aOldPar.bSaveParaSolid_mode;
                enResult.sParasolidFilePath = aOldPar.bSaveParaSolid_mode ? sFNotEx + ".x_t" : "";
                enResult.bSaveIGES_mode = aOldPar.bSaveIGES_mode;
                enResult.sIGESFilePath = aOldPar.bSaveIGES_mode ? sFNotEx + ".igs" : "";
                enResult.bSaveSTLText_mode = aOldPar.bSaveSTLText_mode;
                enResult.sSTLTextFilePath = aOldPar.bSaveSTLText_mode ? sFNotEx + ".stl" : "";
                enResult.bUseDesignTable = false;
                enResult.bSaveScreenShoot = aOldPar.bSaveScreenShoot;
                enResult.sScreenShootFileName = aOldPar.bSaveScreenShoot ? sFNotEx + ".png" : "";
                enResult.bUseFlowSimulation = aOldPar.bUseFlowSimulation;
                enResult.bIsInited = true;
            }
            else
            {
                string sFNotEx = Path.GetFileNameWithoutExtension(tbProjectName.Text);
                enResult.sProjectFileName = tbProjectName.Text;
                enResult.bUseSaveProject_mode = false;
                // Without a header, not_used or vrlm turns WRL on, parasolid, stl and iges each
                // turn on only their own format, and the screenshot is on.
                if (required_format == nmProjInfo.geometry_formats.vrlm || required_format == nmProjInfo.geometry_formats.not_used)
                {
                    enResult.bSaveWRL_mode = true;
                    enResult.sWrlFilePath = sFNotEx + ".wrl";
                }
                else
                {
                    enResult.bSaveWRL_mode = false;
                    enResult.sWrlFilePath = "";
                }
                enResult.bSaveParaSolid_mode = required_format == nmProjInfo.geometry_formats.parasolid;
                enResult.sParasolidFilePath = enResult.bSaveParaSolid_mode ? sFNotEx + ".x_t" : "";
                enResult.bSaveSTLText_mode = required_format == nmProjInfo.geometry_formats.stl;
                enResult.sSTLTextFilePath = enResult.bSaveSTLText_mode ? sFNotEx + ".stl" : "";
                enResult.bSaveIGES_mode = required_format == nmProjInfo.geometry_formats.iges;
                enResult.sIGESFilePath = enResult.bSaveIGES_mode ? sFNotEx + ".igs" : "";
                enResult.bUseDesignTable = false;
                enResult.bSaveScreenShoot = true;
                enResult.sScreenShootFileName = sFNotEx + ".png";
                enResult.bIsInited = true;
                enResult.bUseFlowSimulation = false;
            }

            // Only not_used shows the settings dialog; this method runs on the load worker, so the
            // dialog is shown on the UI thread through Invoke. Other formats apply the computed
            // settings without asking.
            if (required_format == nmProjInfo.geometry_formats.not_used)
            {
                dlgSWParams dlg = new dlgSWParams();
                dlg.Model = _mi;
                dlg.GuiRecivePort = iGuiRecivePort;
                dlg.Params = enResult;
                DialogResult dr = DialogResult.Cancel;
                if (this.InvokeRequired)
                    this.Invoke(new MethodInvoker(() => dr = dlg.ShowDialog(this)));
                else
                    dr = dlg.ShowDialog(this);
                if (DialogResult.OK != dr)
                    return null;
                _apNewParams = dlg.Params;
            }
            else
                _apNewParams = enResult;
            // E.g. for box with design table off and WRL and screenshot on: " /nodt VRML="box.wrl"
            // IMG="box.png"". Options always follow the order IGES, PSLD, VRML, STL, IMG, then
            // /fs.
            string s = _apNewParams.bUseDesignTable ? ("") : (" /nodt");
            if (_apNewParams.bSaveIGES_mode)
                s += " IGES=\"" + StripQuotes(_apNewParams.sIGESFilePath) + "\"";
            if (_apNewParams.bSaveParaSolid_mode)
                s += " PSLD=\"" + StripQuotes(_apNewParams.sParasolidFilePath) + "\"";
            if (_apNewParams.bSaveWRL_mode)
                s += " VRML=\"" + StripQuotes(_apNewParams.sWrlFilePath) + "\"";
            if (_apNewParams.bSaveSTLText_mode)
                s += " STL=\"" + StripQuotes(_apNewParams.sSTLTextFilePath) + "\"";
            if (_apNewParams.bSaveScreenShoot)
                s += " IMG=\"" + StripQuotes(_apNewParams.sScreenShootFileName) + "\"";
            if (_apNewParams.bUseFlowSimulation)
                s += " /fs";

            return s;
        }

        /// <summary>
        /// Edits the header of an already loaded in.dat: the current settings become the previous
        /// ones and are shown in the dialog. On OK the header is rewritten, the cache refreshed,
        /// geometry files synced under the same project name and the lists refilled.
        /// </summary>
        private void pbParams_Click(object sender, EventArgs e)
        {
            if (_mi == null) return;
            if (_nmdfiIn == null) return;
            if (_nmdfiIn.FileTempate == null || _nmdfiIn.FileTempate.Length <= 0) return;
            dlgSWParams frm = new dlgSWParams();
            _prevAddParam = ReadAdditionalParamsData();
            frm.Params = _prevAddParam;
            frm.Model = _mi;
            frm.GuiRecivePort = iGuiRecivePort;
            if (DialogResult.OK != frm.ShowDialog(this))
                return;
            WriteAdditionalParamsData(ref _nmdfiIn.FileTempate, frm.Params);
            nmProjInfo.nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            UpdateGeometryFiles(tbProjectName.Text);
            FillUI(_mi);
        }

        /// <summary>
        /// Port handed to the settings dialogs; it holds the local machine port until
        /// ProjInfoUpdate sets the project's value.
        /// </summary>
        private int iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;

        /// <summary>
        /// Write-only; the value is read only when a settings dialog is created.
        /// </summary>
        public int GuiRecivePort
        {
            set { iGuiRecivePort = value; }
        }

        /// <summary>
        /// ItemChecked fires after the state changed, so the counts used by EnableButtonsInGUI
        /// already include this change.
        /// </summary>
        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableButtonsInGUI();
        }

        private void lvFoundOutParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableButtonsOutGUI();
        }

        private void panel7_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
