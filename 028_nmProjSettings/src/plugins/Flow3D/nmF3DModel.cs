/*
 * Hosts the FLOW-3D settings for one model: an input and an output parameter list, a button for
 * choosing the FLOW-3D project, and a list of post-process files. The six add/remove events of
 * both lists are re-raised through this control's own events, so subscribers that veto or react
 * see both lists as one source. Choosing a project starts a worker thread that locates the model
 * over UDP, installs the integration module and fetches the input and output texts while a modal
 * wait dialog blocks. On success the UI thread stores those texts as templates of three data files
 * on the model and refills the UI. ProjInfoUpdate and FillUI must run before the button is used,
 * since the click path reads both _projInfo and _mi.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;



using iosoLog;
using nmMUI;
using nmNetworkTools;
using nmOptimizerLib;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using Renci.SshNet;

namespace nmProjSettings.plugins.Flow3D
{
  public class nmF3DModel : UserControl
  {
    /// <summary>
    /// Runs the module install and the in/out text fetch in GetInOutFile; its Started and
    /// CheckStatusError events are handled below.
    /// </summary>
    private iosoPluginCore _pluginCore = new iosoPluginCore("F3DModel");
    private nmF3DXMLParamsList nmFVXMLParamsListInput;
    private nmF3DXMLParamsOUTList nmFVXMLParamsListOutput;
    private Panel panel1;
    private Panel panel4;
    private Splitter splInVsOut;
    private Panel panel3;
    private Panel panel2;
    private GroupBox gbFVProp;
    private Panel pnlProjectSettings;
    private GroupBox gbUsedF3DFiles;
    private Label lblCurrentFlslnk;
    private Label lblCurrentPreprin;
    private Label lblCurrentFlsinp;
    private Button pbAddFiles;
    private PictureBox pictureBox1;
    private Panel panel7;
    private Label lblCurrentFlslnkVal;
    private Label lblCurrentPreprinVal;
    private ComboBox cbPostProcessFilesList;
    private Panel panel6;
    private Panel panel5;
    private Panel panel8;
    private HelpProvider helpProvider;
    private Button button1;
    private Container components = null;
    private nmProjInfoCls _projInfo = null;
    /// <summary>
    /// Input data file found by FillUI; its FileTempate is the input XML that the post-process
    /// combo reads and rewrites.
    /// </summary>
    private nmDataFileInfo _nmdfiDTInFile = null;
    private nmDataFileInfo _nmdfiRTOutFile = null;
    private nmModelInfo _mi = null;
    /// <summary>
    /// Written by the worker through ref parameters and read by the click handler only after the
    /// wait dialog closes.
    /// </summary>
    private string _sInFileText = "";
    private string _sOutFileText = "";
    /// <summary>
    /// Worker result, checked after the dialog closes; a false value skips all data-file changes.
    /// </summary>
    private bool _bThreadingFuncRetVal = true;
    /// <summary>
    /// One dialog reused for every click; the worker closes it by setting DialogResult on the UI
    /// thread.
    /// </summary>
    private frmWaitLoadingDlg _Dlg = new frmWaitLoadingDlg();
    /// <summary>
    /// Last worker started; a click is ignored while it is still alive.
    /// </summary>
    private System.Threading.Thread _thrdWorker = null;
    /// <summary>
    /// Project path chosen by the user, read by the worker inside GetInOutFile.
    /// </summary>
    private string _sProjectPath = "";
    /// <summary>
    /// True while the combo is rebuilt from XML, so SelectedIndexChanged does not write the rebuilt
    /// selection back into the template.
    /// </summary>
    private bool _bPostProcessFilesGUIFromInputXML = false;
    /// <summary>
    /// Re-entrancy guard for the combo selection handler.
    /// </summary>
    private bool _blvPostFiles_ItemCheck = false;

    /// <summary>
    /// Both lists share one set of handlers, so every list event ends in the same Raise method
    /// whichever list fired it.
    /// </summary>
    public nmF3DModel()
    {
      this.InitializeComponent();
      this.InitTextValuesnmProjSettingsnmFVModel();
      this.SetHelpProviderKeyword("Integration/FLOW3D_integration.htm");
      this.nmFVXMLParamsListInput.hAfterAddParam += new AfterAddParamEventHandler(this.nmFVXMLParamsList_hAfterAddParam);
      this.nmFVXMLParamsListInput.hAfterRemoveParam += new AfterRemoveParamEventHandler(this.nmFVXMLParamsList_hAfterRemoveParam);
      this.nmFVXMLParamsListInput.hBeforeAddParam += new BeforeAddParamEventHandler(this.nmFVXMLParamsList_hBeforeAddParam);
      this.nmFVXMLParamsListInput.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(this.nmFVXMLParamsList_hBeforeRemoveParam);
      this.nmFVXMLParamsListInput.hBeforeAddParams += new BeforeAddParamsEventHandler(this.nmFVXMLParamsList_hBeforeAddParams);
      this.nmFVXMLParamsListInput.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(this.nmFVXMLParamsList_hBeforeRemoveParams);
      this.nmFVXMLParamsListOutput.hAfterAddParam += new AfterAddParamEventHandler(this.nmFVXMLParamsList_hAfterAddParam);
      this.nmFVXMLParamsListOutput.hAfterRemoveParam += new AfterRemoveParamEventHandler(this.nmFVXMLParamsList_hAfterRemoveParam);
      this.nmFVXMLParamsListOutput.hBeforeAddParam += new BeforeAddParamEventHandler(this.nmFVXMLParamsList_hBeforeAddParam);
      this.nmFVXMLParamsListOutput.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(this.nmFVXMLParamsList_hBeforeRemoveParam);
      this.nmFVXMLParamsListOutput.hBeforeAddParams += new BeforeAddParamsEventHandler(this.nmFVXMLParamsList_hBeforeAddParams);
      this.nmFVXMLParamsListOutput.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(this.nmFVXMLParamsList_hBeforeRemoveParams);
      this.nmFVXMLParamsListInput.SetHeaderText = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text;
      this.nmFVXMLParamsListOutput.SetHeaderText = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;
      // These assignments replace the label texts set in InitializeComponent with localised
      // strings.
      lblCurrentPreprin.Text = nmMUISupport.cs_sF3DFileInfoSolverInputFile;
      lblCurrentFlsinp.Text = nmMUISupport.cs_sF3DFileInfoPostProcInputFile;
      lblCurrentFlslnk.Text = nmMUISupport.cs_sF3DFileInfoPostProcOutputFile;
      lblCurrentPreprinVal.Text = nmMUISupport.csCalcNodePortDefVal;
      lblCurrentFlslnkVal.Text = nmMUISupport.csCalcNodePortDefVal;


      this._pluginCore.Started += new iosoCalcModelTransactionStarted(this._pluginCore_Started);
      this._pluginCore.CheckStatusError += new CheckStatusErrorEventHandler(this._pluginCore_CheckStatusError);
      // Creates the window handle now, so BeginInvoke from the worker has a handle to post to even
      // before the control is shown.
      CreateHandle();
    }

    /// <summary>
    /// Accepts every start; the client argument is not used.
    /// </summary>
    private bool _pluginCore_Started(object sender, nmNtwrkClient client)
    {
      return true;
    }

    private bool _pluginCore_CheckStatusError(object sender, string statusFileText, string logFileText)
    {
      return this.CheckStatusError(statusFileText, logFileText);
    }

    private void SetHelpProviderKeyword(string strValue)
    {
      // Replaces the designer's HelpNamespace with the help file for the current language.
      this.helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
      this.helpProvider.SetHelpKeyword((Control) this.nmFVXMLParamsListOutput, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.nmFVXMLParamsListInput, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.pnlProjectSettings, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.pbAddFiles, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.gbUsedF3DFiles, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.lblCurrentPreprin, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.lblCurrentFlslnk, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.lblCurrentFlsinp, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.lblCurrentPreprinVal, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.cbPostProcessFilesList, strValue);
      this.helpProvider.SetHelpKeyword((Control) this.lblCurrentFlslnkVal, strValue);
    }

    private void InitTextValuesnmProjSettingsnmFVModel()
    {
      this.gbFVProp.Text = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_GroupBox_gbSWProp_Text;
      this.pbAddFiles.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddF3DTFile_Text;
      this.gbUsedF3DFiles.Text = nmMUISupportForm.nmProjSettings_GBF3DTUsedFiles_Text;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Input list docked at the top, splitter below it, output list filling the rest; button1 is
    /// created hidden.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmF3DModel));
      this.panel1 = new System.Windows.Forms.Panel();
      this.panel4 = new System.Windows.Forms.Panel();
      this.nmFVXMLParamsListOutput = new nmProjSettings.nmF3DXMLParamsOUTList();
      this.splInVsOut = new System.Windows.Forms.Splitter();
      this.nmFVXMLParamsListInput = new nmProjSettings.nmF3DXMLParamsList();
      this.gbFVProp = new System.Windows.Forms.GroupBox();
      this.pnlProjectSettings = new System.Windows.Forms.Panel();
      this.button1 = new System.Windows.Forms.Button();
      this.gbUsedF3DFiles = new System.Windows.Forms.GroupBox();
      this.panel6 = new System.Windows.Forms.Panel();
      this.lblCurrentFlslnkVal = new System.Windows.Forms.Label();
      this.cbPostProcessFilesList = new System.Windows.Forms.ComboBox();
      this.lblCurrentPreprinVal = new System.Windows.Forms.Label();
      this.panel5 = new System.Windows.Forms.Panel();
      this.lblCurrentFlslnk = new System.Windows.Forms.Label();
      this.lblCurrentFlsinp = new System.Windows.Forms.Label();
      this.lblCurrentPreprin = new System.Windows.Forms.Label();
      this.panel8 = new System.Windows.Forms.Panel();
      this.pbAddFiles = new System.Windows.Forms.Button();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.panel7 = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.panel1.SuspendLayout();
      this.panel4.SuspendLayout();
      this.gbFVProp.SuspendLayout();
      this.pnlProjectSettings.SuspendLayout();
      this.gbUsedF3DFiles.SuspendLayout();
      this.panel6.SuspendLayout();
      this.panel5.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.panel4);
      this.panel1.Controls.Add(this.panel3);
      this.panel1.Controls.Add(this.panel2);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(993, 861);
      this.panel1.TabIndex = 23;
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.nmFVXMLParamsListOutput);
      this.panel4.Controls.Add(this.splInVsOut);
      this.panel4.Controls.Add(this.nmFVXMLParamsListInput);
      this.panel4.Controls.Add(this.gbFVProp);
      this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel4.Location = new System.Drawing.Point(10, 0);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(973, 861);
      this.panel4.TabIndex = 2;
      // 
      // nmFVXMLParamsListOutput
      // 
      this.nmFVXMLParamsListOutput.Dock = System.Windows.Forms.DockStyle.Fill;
      this.helpProvider.SetHelpNavigator(this.nmFVXMLParamsListOutput, System.Windows.Forms.HelpNavigator.Topic);
      this.nmFVXMLParamsListOutput.Location = new System.Drawing.Point(0, 417);
      this.nmFVXMLParamsListOutput.Name = "nmFVXMLParamsListOutput";
      this.helpProvider.SetShowHelp(this.nmFVXMLParamsListOutput, true);
      this.nmFVXMLParamsListOutput.Size = new System.Drawing.Size(973, 444);
      this.nmFVXMLParamsListOutput.TabIndex = 22;
      // 
      // splInVsOut
      // 
      this.splInVsOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splInVsOut.Dock = System.Windows.Forms.DockStyle.Top;
      this.splInVsOut.Location = new System.Drawing.Point(0, 409);
      this.splInVsOut.Name = "splInVsOut";
      this.splInVsOut.Size = new System.Drawing.Size(973, 8);
      this.splInVsOut.TabIndex = 22;
      this.splInVsOut.TabStop = false;
      // 
      // nmFVXMLParamsListInput
      // 
      this.nmFVXMLParamsListInput.Dock = System.Windows.Forms.DockStyle.Top;
      this.helpProvider.SetHelpNavigator(this.nmFVXMLParamsListInput, System.Windows.Forms.HelpNavigator.Topic);
      this.nmFVXMLParamsListInput.Location = new System.Drawing.Point(0, 129);
      this.nmFVXMLParamsListInput.Name = "nmFVXMLParamsListInput";
      this.helpProvider.SetShowHelp(this.nmFVXMLParamsListInput, true);
      this.nmFVXMLParamsListInput.Size = new System.Drawing.Size(973, 280);
      this.nmFVXMLParamsListInput.TabIndex = 20;
      // 
      // gbFVProp
      // 
      this.gbFVProp.Controls.Add(this.pnlProjectSettings);
      this.gbFVProp.Controls.Add(this.panel7);
      this.gbFVProp.Dock = System.Windows.Forms.DockStyle.Top;
      this.gbFVProp.Location = new System.Drawing.Point(0, 0);
      this.gbFVProp.Name = "gbFVProp";
      this.gbFVProp.Size = new System.Drawing.Size(973, 129);
      this.gbFVProp.TabIndex = 23;
      this.gbFVProp.TabStop = false;
      this.gbFVProp.Text = "Параметры ";
      // 
      // pnlProjectSettings
      // 
      this.pnlProjectSettings.Controls.Add(this.button1);
      this.pnlProjectSettings.Controls.Add(this.gbUsedF3DFiles);
      this.pnlProjectSettings.Controls.Add(this.pbAddFiles);
      this.pnlProjectSettings.Controls.Add(this.pictureBox1);
      this.pnlProjectSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlProjectSettings.Location = new System.Drawing.Point(3, 24);
      this.pnlProjectSettings.Name = "pnlProjectSettings";
      this.pnlProjectSettings.Size = new System.Drawing.Size(967, 102);
      this.pnlProjectSettings.TabIndex = 7;
      this.pnlProjectSettings.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlProjectSettings_Paint);
      // 
      // button1
      // 
      this.button1.Location = new System.Drawing.Point(120, 79);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(73, 17);
      this.button1.TabIndex = 13;
      this.button1.Text = "button1";
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Visible = false;
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // gbUsedF3DFiles
      // 
      this.gbUsedF3DFiles.Controls.Add(this.panel6);
      this.gbUsedF3DFiles.Controls.Add(this.panel5);
      this.gbUsedF3DFiles.Controls.Add(this.panel8);
      this.gbUsedF3DFiles.Location = new System.Drawing.Point(304, 0);
      this.gbUsedF3DFiles.Name = "gbUsedF3DFiles";
      this.gbUsedF3DFiles.Size = new System.Drawing.Size(490, 97);
      this.gbUsedF3DFiles.TabIndex = 12;
      this.gbUsedF3DFiles.TabStop = false;
      this.gbUsedF3DFiles.Text = "Используемые файлы проекта FLOW-3D";
      // 
      // panel6
      // 
      this.panel6.Controls.Add(this.lblCurrentFlslnkVal);
      this.panel6.Controls.Add(this.cbPostProcessFilesList);
      this.panel6.Controls.Add(this.lblCurrentPreprinVal);
      this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel6.Location = new System.Drawing.Point(266, 16);
      this.panel6.Name = "panel6";
      this.panel6.Size = new System.Drawing.Size(197, 78);
      this.panel6.TabIndex = 17;
      // 
      // lblCurrentFlslnkVal
      // 
      this.lblCurrentFlslnkVal.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblCurrentFlslnkVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.helpProvider.SetHelpNavigator(this.lblCurrentFlslnkVal, System.Windows.Forms.HelpNavigator.Topic);
      this.lblCurrentFlslnkVal.Location = new System.Drawing.Point(0, 42);
      this.lblCurrentFlslnkVal.Name = "lblCurrentFlslnkVal";
      this.helpProvider.SetShowHelp(this.lblCurrentFlslnkVal, true);
      this.lblCurrentFlslnkVal.Size = new System.Drawing.Size(197, 21);
      this.lblCurrentFlslnkVal.TabIndex = 15;
      this.lblCurrentFlslnkVal.Text = "44444444";
      this.lblCurrentFlslnkVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cbPostProcessFilesList
      // 
      this.cbPostProcessFilesList.Dock = System.Windows.Forms.DockStyle.Top;
      this.cbPostProcessFilesList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.cbPostProcessFilesList.FormattingEnabled = true;
      this.helpProvider.SetHelpNavigator(this.cbPostProcessFilesList, System.Windows.Forms.HelpNavigator.Topic);
      this.cbPostProcessFilesList.Location = new System.Drawing.Point(0, 21);
      this.cbPostProcessFilesList.Name = "cbPostProcessFilesList";
      this.helpProvider.SetShowHelp(this.cbPostProcessFilesList, true);
      this.cbPostProcessFilesList.Size = new System.Drawing.Size(197, 21);
      this.cbPostProcessFilesList.TabIndex = 13;
      this.cbPostProcessFilesList.SelectedIndexChanged += new System.EventHandler(this.cbPostProcessFilesList_SelectedIndexChanged);
      // 
      // lblCurrentPreprinVal
      // 
      this.lblCurrentPreprinVal.Dock = System.Windows.Forms.DockStyle.Top;
      this.lblCurrentPreprinVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.helpProvider.SetHelpNavigator(this.lblCurrentPreprinVal, System.Windows.Forms.HelpNavigator.Topic);
      this.lblCurrentPreprinVal.Location = new System.Drawing.Point(0, 0);
      this.lblCurrentPreprinVal.Name = "lblCurrentPreprinVal";
      this.helpProvider.SetShowHelp(this.lblCurrentPreprinVal, true);
      this.lblCurrentPreprinVal.Size = new System.Drawing.Size(197, 21);
      this.lblCurrentPreprinVal.TabIndex = 12;
      this.lblCurrentPreprinVal.Text = "prepin.RectFeeder";
      this.lblCurrentPreprinVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel5
      // 
      this.panel5.Controls.Add(this.lblCurrentFlslnk);
      this.panel5.Controls.Add(this.lblCurrentFlsinp);
      this.panel5.Controls.Add(this.lblCurrentPreprin);
      this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel5.Location = new System.Drawing.Point(8, 16);
      this.panel5.Name = "panel5";
      this.panel5.Size = new System.Drawing.Size(258, 78);
      this.panel5.TabIndex = 16;
      // 
      // lblCurrentFlslnk
      // 
      this.lblCurrentFlslnk.Dock = System.Windows.Forms.DockStyle.Top;
      this.helpProvider.SetHelpNavigator(this.lblCurrentFlslnk, System.Windows.Forms.HelpNavigator.Topic);
      this.lblCurrentFlslnk.Location = new System.Drawing.Point(0, 42);
      this.lblCurrentFlslnk.Name = "lblCurrentFlslnk";
      this.helpProvider.SetShowHelp(this.lblCurrentFlslnk, true);
      this.lblCurrentFlslnk.Size = new System.Drawing.Size(258, 21);
      this.lblCurrentFlslnk.TabIndex = 11;
      this.lblCurrentFlslnk.Text = "44444444";
      this.lblCurrentFlslnk.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblCurrentFlslnk.Click += new System.EventHandler(this.lblCurrentFlslnk_Click);
      // 
      // lblCurrentFlsinp
      // 
      this.lblCurrentFlsinp.Dock = System.Windows.Forms.DockStyle.Top;
      this.helpProvider.SetHelpNavigator(this.lblCurrentFlsinp, System.Windows.Forms.HelpNavigator.Topic);
      this.lblCurrentFlsinp.Location = new System.Drawing.Point(0, 21);
      this.lblCurrentFlsinp.Name = "lblCurrentFlsinp";
      this.helpProvider.SetShowHelp(this.lblCurrentFlsinp, true);
      this.lblCurrentFlsinp.Size = new System.Drawing.Size(258, 21);
      this.lblCurrentFlsinp.TabIndex = 10;
      this.lblCurrentFlsinp.Text = "3333333";
      this.lblCurrentFlsinp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lblCurrentFlsinp.Click += new System.EventHandler(this.lblCurrentFlsinp_Click);
      // 
      // lblCurrentPreprin
      // 
      this.lblCurrentPreprin.Dock = System.Windows.Forms.DockStyle.Top;
      this.helpProvider.SetHelpNavigator(this.lblCurrentPreprin, System.Windows.Forms.HelpNavigator.Topic);
      this.lblCurrentPreprin.Location = new System.Drawing.Point(0, 0);
      this.lblCurrentPreprin.Name = "lblCurrentPreprin";
      this.helpProvider.SetShowHelp(this.lblCurrentPreprin, true);
      this.lblCurrentPreprin.Size = new System.Drawing.Size(258, 21);
      this.lblCurrentPreprin.TabIndex = 8;
      this.lblCurrentPreprin.Text = "dwdwdwdw";
      this.lblCurrentPreprin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panel8
      // 
      this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel8.Location = new System.Drawing.Point(3, 16);
      this.panel8.Name = "panel8";
      this.panel8.Size = new System.Drawing.Size(5, 78);
      this.panel8.TabIndex = 18;
      // 
      // pbAddFiles
      // 
      this.helpProvider.SetHelpNavigator(this.pbAddFiles, System.Windows.Forms.HelpNavigator.Topic);
      this.pbAddFiles.Location = new System.Drawing.Point(71, 25);
      this.pbAddFiles.Name = "pbAddFiles";
      this.helpProvider.SetShowHelp(this.pbAddFiles, true);
      this.pbAddFiles.Size = new System.Drawing.Size(228, 42);
      this.pbAddFiles.TabIndex = 6;
      this.pbAddFiles.Text = "Добавить файлы данных Flow3D...";
      this.pbAddFiles.Click += new System.EventHandler(this.pbAddFiles_Click);
      // 
      // pictureBox1
      // 
      this.helpProvider.SetHelpNavigator(this.pictureBox1, System.Windows.Forms.HelpNavigator.Topic);
      this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
      this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
      this.pictureBox1.Location = new System.Drawing.Point(6, 25);
      this.pictureBox1.Name = "pictureBox1";
      this.helpProvider.SetShowHelp(this.pictureBox1, true);
      this.pictureBox1.Size = new System.Drawing.Size(62, 55);
      this.pictureBox1.TabIndex = 4;
      this.pictureBox1.TabStop = false;
      // 
      // panel7
      // 
      this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel7.Location = new System.Drawing.Point(3, 16);
      this.panel7.Name = "panel7";
      this.panel7.Size = new System.Drawing.Size(967, 8);
      this.panel7.TabIndex = 8;
      // 
      // panel3
      // 
      this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel3.Location = new System.Drawing.Point(983, 0);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(10, 861);
      this.panel3.TabIndex = 1;
      // 
      // panel2
      // 
      this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
      this.panel2.Location = new System.Drawing.Point(0, 0);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(10, 861);
      this.panel2.TabIndex = 0;
      // 
      // helpProvider
      // 
      this.helpProvider.HelpNamespace = "Ioso.chm";
      // 
      // nmF3DModel
      // 
      this.Controls.Add(this.panel1);
      this.Name = "nmF3DModel";
      this.Size = new System.Drawing.Size(993, 861);
      this.SizeChanged += new System.EventHandler(this.nmF3DModel_SizeChanged);
      this.panel1.ResumeLayout(false);
      this.panel4.ResumeLayout(false);
      this.gbFVProp.ResumeLayout(false);
      this.pnlProjectSettings.ResumeLayout(false);
      this.gbUsedF3DFiles.ResumeLayout(false);
      this.panel6.ResumeLayout(false);
      this.panel5.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);

  }
    #endregion 

    #region Add/Remove FV params events

    public event BeforeAddParamEventHandler hBeforeAddParam;
    /// <summary>
    /// Each Raise method below returns true (allow) when nobody subscribed; otherwise the handler
    /// runs through MTDelegate.Invoke and, for Before events, its result is cast to bool as a veto.
    /// </summary>
    public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
    {
      if (this.hBeforeAddParam == null)
        return true;
      return (bool) MTDelegate.Invoke(this.hBeforeAddParam, new object[] { nmdfi, fpiNew });
    }
    
    public event AfterAddParamEventHandler hAfterAddParam;
    public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
    {
      if (this.hAfterAddParam == null)
        return;
      MTDelegate.Invoke(this.hAfterAddParam, new object[] { nmdfi, fpiNew });
    }

    public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
    public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
    {
      if (this.hBeforeRemoveParams == null)
        return true;
      return (bool)MTDelegate.Invoke(this.hBeforeRemoveParams, new object[] { nmdfi });
    }

    public event BeforeAddParamsEventHandler hBeforeAddParams;
    public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
    {
      if (this.hBeforeAddParams == null)
        return true;
      return (bool)MTDelegate.Invoke(this.hBeforeAddParams, new object[] { nmdfi });
    }

    public event BeforeRemoveParamEventHandler hBeforeRemoveParam;

    public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
    {
      if (this.hBeforeRemoveParam == null)
        return true;
      return (bool)MTDelegate.Invoke(this.hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });
    }

    public event AfterRemoveParamEventHandler hAfterRemoveParam;

    /// <summary>
    /// bSkipSelect is passed on unchanged from the list that fired the event.
    /// </summary>
    public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipSelect)
    {
      if (this.hAfterRemoveParam == null)
        return;
      MTDelegate.Invoke(this.hAfterRemoveParam, new object[] { nmdfi, fpiRemove, bSkipSelect });
    }

    public event AfterAddDataFileEventHandler hAfterAddDataFile;

    public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
    {
      if (this.hAfterAddDataFile == null)
        return;
      MTDelegate.Invoke(this.hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
    }

    private void nmFVXMLParamsList_hAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
    {
      this.RaiseAfterAddParam(nmdfi, fpiNew);
    }

    private void nmFVXMLParamsList_hAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipSelect)
    {
      this.RaiseAfterRemoveParam(nmdfi, fpiRemove, bSkipSelect);
    }

    private bool nmFVXMLParamsList_hBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
    {
      return this.RaiseBeforeAddParam(nmdfi, fpiNew);
    }

    private bool nmFVXMLParamsList_hBeforeRemoveParam(
      nmDataFileInfo nmdfi,
      nmFileParamInfo fpiRemove)
    {
      return this.RaiseBeforeRemoveParam(nmdfi, fpiRemove);
    }

    private bool nmFVXMLParamsList_hBeforeAddParams(nmDataFileInfo nmdfi)
    {
      return this.RaiseBeforeAddParams(nmdfi);
    }

    private bool nmFVXMLParamsList_hBeforeRemoveParams(
      nmDataFileInfo nmdfi)
    {
      return this.RaiseBeforeRemoveParams(nmdfi);
    }

    #endregion

    /// <summary>
    /// Keeps the project for IdNew and RunConditions, and hands the same reference on to both
    /// lists.
    /// </summary>
    public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
    {
      this._projInfo = nmpiProj;
      this.nmFVXMLParamsListInput.ProjInfoUpdate(ref nmpiProj);
      this.nmFVXMLParamsListOutput.ProjInfoUpdate(ref nmpiProj);
    }

    /// <summary>
    /// Data files are found by derived names, e.g. model "Pump" gives "Pump input file" and "Pump
    /// output file"; lookups that fail pass null on to the lists. The combo is rebuilt only when
    /// the input template is non-empty, otherwise it keeps its previous items.
    /// </summary>
    public void FillUI(nmModelInfo mi)
    {
      if (mi == null)
        return;
      this._mi = mi;
      string fiNameIn = this.GetFVFileName(mi, true);
      string fiNameOut = this.GetFVFileName(mi, false);
      this._nmdfiDTInFile = null;
      this._nmdfiDTInFile = mi.InFiles.GetItem(fiNameIn);
      this._nmdfiRTOutFile = null;
      this._nmdfiRTOutFile = mi.OutFiles.GetItem(fiNameOut);
      // The setup file is found by a fixed name and passed to the output list with the output
      // file.
      nmDataFileInfo mtncliRTOutPrtFile = mi.InFiles.GetItem("FLOW-3d setup file");
      this.nmFVXMLParamsListInput.FillUI(mi, this._nmdfiDTInFile, (nmFileParamInfo) null);
      this.nmFVXMLParamsListOutput.FillUI(mi, this._nmdfiRTOutFile, mtncliRTOutPrtFile, (nmFileParamInfo) null);
      if (this._nmdfiDTInFile != null && this._nmdfiDTInFile.FileTempate != null && this._nmdfiDTInFile.FileTempate != "")
      {
        this.PostProcessFilesGUIFromInputXML(this._nmdfiDTInFile.FileTempate);
      }
    }

    /// <summary>
    /// Refills only the list whose collection contains nmdfi; a file found in neither does nothing,
    /// and the cached fields and _mi stay untouched.
    /// </summary>
    public void FillUI(nmModelInfo mi, nmDataFileInfo nmdfi, nmFileParamInfo selectedParam)
    {
      if (mi.InFiles.IndexOf(nmdfi) >= 0)
        this.nmFVXMLParamsListInput.FillUI(mi, nmdfi, selectedParam);
      if (mi.OutFiles.IndexOf(nmdfi) < 0)
        return;
      nmDataFileInfo mtncliRTOutPrtFile = mi.InFiles.GetItem("FLOW-3d setup file");
      this.nmFVXMLParamsListOutput.FillUI(mi, nmdfi, mtncliRTOutPrtFile, selectedParam);
    }

    public void ShowInParams(nmFileParamInfo selectedParam)
    {
      this.gbFVProp.Visible = false;
      this.splInVsOut.Visible = false;
      this.nmFVXMLParamsListOutput.Visible = false;
      // The input list fills the whole area here; ShowAllUI docks it back to the top.
      this.nmFVXMLParamsListInput.Dock = DockStyle.Fill;
      this.nmFVXMLParamsListInput.Visible = true;
      this.nmFVXMLParamsListInput.SelectParam(selectedParam);
    }

    public void ShowOutParams(nmFileParamInfo selectedParam)
    {
      this.gbFVProp.Visible = false;
      this.splInVsOut.Visible = false;
      this.nmFVXMLParamsListInput.Visible = false;
      this.nmFVXMLParamsListOutput.Visible = true;
      this.nmFVXMLParamsListOutput.SelectParam(selectedParam);
    }

    public void ShowAllUI()
    {
      this.gbFVProp.Visible = true;
      this.splInVsOut.Visible = true;
      this.nmFVXMLParamsListInput.Dock = DockStyle.Top;
      this.nmFVXMLParamsListInput.Visible = true;
      this.nmFVXMLParamsListOutput.Dock = DockStyle.Fill;
      this.nmFVXMLParamsListOutput.Visible = true;
    }

    /// <summary>
    /// The same names are used for lookup in FillUI and for creation in pbAddFiles_Click.
    /// </summary>
    private string GetFVFileName(nmModelInfo nmmi, bool bGetInputName)
    {
      if (bGetInputName)
        return nmmi.Name + " input file";
      return nmmi.Name + " output file";
    }

    private nmDataFileInfo CreateFVDataFile(string sName, string sFullFileName)
    {
      return this.CreateDataFile(sName, sFullFileName, nmDataFileFormat.FVXML);
    }

    /// <summary>
    /// The path is the folder of the model's LocalPath plus the file name, e.g. "C:\m\run.exe" with
    /// "in.dat" gives "C:\m\in.dat". Needs _mi and _projInfo set, and gives an empty template.
    /// </summary>
    private nmDataFileInfo CreateDataFile(string sName, string sFullFileName, nmDataFileFormat dff)
    {
      return new nmDataFileInfo()
      {
        Encoding = nmFileEncoding.UTF8,
        LocalPath = Path.GetDirectoryName(this._mi.LocalPath) + "\\" + sFullFileName,
        Name = sName,
        FileFormat = dff,
        ID = _projInfo.IdNew(),
        FileTempate = ""
      };
    }

    /// <summary>
    /// A model whose IP equals the local machine IP gets a standard file dialog opened in its
    /// folder; any other gets the remote browser started at LocalPath. Empty string means cancel.
    /// </summary>
    protected string GetFVProjectPath(nmModelInfo nmmi)
    {
      if (nmLocalServerNetMachineInfo.csLocalMachineIP == nmmi.IP)
      {
        using (OpenFileDialog openFileDialog = new OpenFileDialog())
        {
          openFileDialog.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_nmProjSettings_ProjDataSelectFileF3DProjectLocal);
          // Existence checks are off, so a name typed into the dialog is accepted even if no such
          // file exists.
          openFileDialog.CheckFileExists = false;
          openFileDialog.CheckPathExists = false;
          openFileDialog.RestoreDirectory = true;
          openFileDialog.InitialDirectory = Path.GetDirectoryName(nmmi.LocalPath);
          openFileDialog.Filter = nmMUISupport.cs_nmProjSettings_ProjDataFileF3DProjectFilter;
          openFileDialog.FilterIndex = 1;
          if (DialogResult.OK != openFileDialog.ShowDialog((IWin32Window) this))
            return "";
          return openFileDialog.FileName;
        }
      }
      else
      {
        // Returns empty without showing anything while nmNetFileBrowser.Singleton is set.
        if (nmNetFileBrowser.Singleton != null)
        {
          return "";
        }
        using (nmNetFileBrowser nmNetFileBrowser = new nmNetFileBrowser(this._projInfo.RunConditions.IgnoreSchedule))
        {
          nmNetFileBrowser.DialogCaption = nmMUISupport.cs_nmProjSettings_ProjDataSelectFileF3DProjectRemote;
          // The connection is loaded from the model's connection settings UID.
          nmNetFileBrowser.Connection = lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);
          nmNetFileBrowser.RemoteFullFileName = nmmi.LocalPath;
          if (DialogResult.OK != nmNetFileBrowser.ShowDialog((Control) this))
            return "";
          return nmNetFileBrowser.RemoteFullFileName;
        }
      }
    }

    /// <summary>
    /// Runs on the worker. Results go into the shared fields before the dialog is closed, so the UI
    /// thread reads them only after ShowDialog returns OK.
    /// </summary>
    protected void StartCalcThreadFunc()
    {
      this._bThreadingFuncRetVal = this.GetInOutFile(ref this._sInFileText, ref this._sOutFileText);
      this.BeginInvoke(new MethodInvoker(delegate { this._Dlg.DialogResult = DialogResult.OK; }));
    }

    private void pbAddFiles_Click(object sender, EventArgs e)
    {
      // A worker left running after Cancel still owns the shared state and the dialog.
      if (_thrdWorker != null && _thrdWorker.IsAlive) return;
      _Dlg.DlgText = nmMUISupportForm.nmProjSettings_frmWaitLoadingDlg_Label_label1_Text;

      _sProjectPath = GetFVProjectPath(_mi);
      if ("" == _sProjectPath) return;

      System.Threading.Thread thrd = new System.Threading.Thread(new System.Threading.ThreadStart(StartCalcThreadFunc));
      thrd.Name = "FLOW-3D Getparams thread";
      _thrdWorker = thrd;
      // The worker gets a copy of the current culture with "." as decimal separator, so numbers it
      // formats or parses use a dot whatever the user's locale.
      System.Globalization.CultureInfo ci = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
      ci.NumberFormat.NumberDecimalSeparator = ".";
      thrd.CurrentCulture = ci;
      thrd.Start();
      // Blocks until the worker sets OK or the user cancels; after Cancel the worker keeps running
      // and later clicks are ignored until it ends.
      if (DialogResult.Cancel == _Dlg.ShowDialog(this)) return;
      if (!_bThreadingFuncRetVal) return;


      // Both texts must be non-empty, or nothing on the model changes.
      if (_sInFileText.Length <= 0 || _sOutFileText.Length <= 0)
        return;
      nmModelInfo mi = _mi;
      nmDataFileInfo nmdfiDTInFile = (nmDataFileInfo)null;
      nmDataFileInfo nmdfiDTOutFile = (nmDataFileInfo)null;
      nmDataFileInfo nmdfiRTProcessFile = (nmDataFileInfo)null;
      if (this._sProjectPath == null || "" == this._sProjectPath)
        return;


      string infileName = this.GetFVFileName(mi, true);
      // Parameter names found in the input text are offered to hBeforeAddDataFile subscribers, and
      // any of them can veto.
      string[] foundParams1 = this.nmFVXMLParamsListInput.FindParams(this._sInFileText);


      if (!this.RaiseBeforeAddDataFile(_mi, foundParams1))
        return;

      // An existing input file is reused by name; a new one is announced to subscribers before it
      // is added to InFiles.
      nmdfiDTInFile = mi.InFiles.GetItem(infileName);
      if (nmdfiDTInFile == null)
      {
        nmdfiDTInFile = this.CreateFVDataFile(infileName, "in.dat");
        this.RaiseAfterAddDataFile(mi, true, nmdfiDTInFile);
        mi.InFiles.Add(nmdfiDTInFile);
      }
      // The template is replaced only when the project check accepts the text; the line cache is
      // then refreshed from the new template.
      if (this._projInfo.ParamsFromFileFVXMLTextCheck(mi, nmdfiDTInFile, this._sInFileText))
      {
        nmdfiDTInFile.FileTempate = this._sInFileText;
        nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiDTInFile);
      }






      string[] foundParams2 = this.nmFVXMLParamsListOutput.FindParams(this._sOutFileText);
      // A veto here leaves the input file already updated above.
      if (!this.RaiseBeforeAddDataFile(_mi, foundParams2))
        return;
      string outfileName = this.GetFVFileName(mi, false);
      nmdfiDTOutFile = mi.OutFiles.GetItem(outfileName);
      if (nmdfiDTOutFile == null)
      {
        nmdfiDTOutFile = this.CreateFVDataFile(outfileName, "out.dat");
        this.RaiseAfterAddDataFile(mi, false, nmdfiDTOutFile);
        mi.OutFiles.Add(nmdfiDTOutFile);
      }
      if (this._projInfo.ParamsFromFileFVXMLTextCheck(mi, nmdfiDTOutFile, this._sOutFileText))
      {
        nmdfiDTOutFile.FileTempate = this._sOutFileText;
        nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiDTOutFile);
      }
      // The setup file is a Text-format input file whose template also comes from the output text.
      string dfName = "FLOW-3d setup file";
      nmdfiRTProcessFile = mi.InFiles.GetItem(dfName);
      if (nmdfiRTProcessFile == null)
      {
        nmdfiRTProcessFile = this.CreateDataFile(dfName, "in_out.dat", nmDataFileFormat.Text);
        this.RaiseAfterAddDataFile(mi, true, nmdfiRTProcessFile);
        mi.InFiles.Add(nmdfiRTProcessFile);
      }
      if (this._projInfo.ParamsFromFileFVXMLTextCheck(mi, nmdfiRTProcessFile, this._sOutFileText))
      {
        nmdfiRTProcessFile.FileTempate = this._sOutFileText;
        nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiRTProcessFile);
      }


      // Refills both lists and the post-process combo from the updated model.
      FillUI(_mi);


    }
    /// <summary>
    /// Shows only the file name, e.g. "D:\p\prepin.abc" gives "prepin.abc"; the second value label
    /// is always set to "flslnk.tmp".
    /// </summary>
    void SetProjectUsedFilesGUI(string sPrepinName)
    {
      lblCurrentPreprinVal.Text = Path.GetFileName(sPrepinName);
      lblCurrentFlslnkVal.Text = "flslnk.tmp";
    }
    /// <summary>
    /// Each BODY/FLSINPFILESTABLE/FLSINPFILE node must carry Value and Use attributes. E.g. Values
    /// a, b, c with ppFileName "b" give Use false, true, false. The edited XML is written back
    /// through the ref argument.
    /// </summary>
    void InputXMLSetUsePostProcessFile(ref string sInputXMLContent, string ppFileName)
    {
      //col - создаем объект, загружаем в него XML-файл из source
      XmlDocument doc = new XmlDocument();
      // With no resolver, external resources named in the XML are not fetched.
      doc.XmlResolver = null;
      doc.LoadXml(sInputXMLContent);
      //col - Выбираем из него элементы приемника
      XmlNodeList nodes = doc.SelectNodes("BODY/FLSINPFILESTABLE/FLSINPFILE");
      if (nodes == null)
        return;
      for (int i = 0; i < nodes.Count; i++)
      {
        XmlNode node = nodes[i];
        if (node.Attributes["Value"].Value == ppFileName)
        {
          node.Attributes["Use"].Value = "true";
        }
        else
        {
          node.Attributes["Use"].Value = "false";
        }
      }
      sInputXMLContent = doc.InnerXml;
    }
    /// <summary>
    /// Rebuilds the combo from the same FLSINPFILE nodes. The last node with Use "true" is
    /// selected, e.g. "true" at 0 and 2 selects index 2, and with none the combo has no selection.
    /// </summary>
    void PostProcessFilesGUIFromInputXML(string sInputXMLContent)
    {
      cbPostProcessFilesList.BeginUpdate();
      try
      {
        _bPostProcessFilesGUIFromInputXML = true;
        cbPostProcessFilesList.Items.Clear();
        //col - создаем объект, загружаем в него XML-файл из source
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(sInputXMLContent);
        //col - Выбираем из него элементы приемника
        XmlNodeList nodes = doc.SelectNodes("BODY/FLSINPFILESTABLE/FLSINPFILE");
        // An early return here and below still runs the finally block, which ends the update and
        // clears the guard flag.
        if (nodes == null)
          return;
        int selectedIndex = -1;
        //col - проходим по элементам приемника
        for (int i = 0; i < nodes.Count; i++)
        {
          XmlNode node = nodes[i];
          XmlAttribute valueAttr = node.Attributes["Value"];
          XmlAttribute useAttr = node.Attributes["Use"];

          cbPostProcessFilesList.Items.Add(valueAttr.Value);
          if (useAttr.Value == "true")
            selectedIndex = i;
        }
        if (selectedIndex != -1)
          cbPostProcessFilesList.SelectedIndex = selectedIndex;



        // Without a PREPIN element the file labels keep their previous text.
        string sPrepinName = GetPrepinNameFromInputXML(doc);
        if ("" == sPrepinName)
          return;
        SetProjectUsedFilesGUI(sPrepinName);


      }
      finally
      {
        cbPostProcessFilesList.EndUpdate();
        _bPostProcessFilesGUIFromInputXML = false;
      }

    }
    /// <summary>
    /// Uses an absolute path; an empty PREPIN element also yields "" and is treated by the caller
    /// as missing.
    /// </summary>
    string GetPrepinNameFromInputXML(XmlDocument doc)
    {
      XmlNode node = doc.SelectSingleNode("/BODY/PREPIN");
      if (node == null) return "";
      return  node.InnerText;
    }



    public event BeforeAddDataFileEventHandler hBeforeAddDataFile;
    public bool RaiseBeforeAddDataFile(nmModelInfo mi, object oParamNames)
    {
      if (this.hBeforeAddDataFile == null)
        return true;
      return (bool) MTDelegate.Invoke(this.hBeforeAddDataFile, new object[] { mi, oParamNames });
    }

    /// <summary>
    /// An empty status text reports the plugin core's stored error code. A status of "0" after
    /// trimming is success. Any other status shows the log text, or the error code if the log is
    /// empty; those cases all return false.
    /// </summary>
    private bool CheckStatusError(string statusFileText, string logFileText)
    {
      if (statusFileText == null || statusFileText.Length <= 0)
      {
        nmMessageBox.ShowError((Control)this, (string)nmLibErrCodesHelper.getNetwLibErrMsgByCodes((Control)null, (nmNetworkLibErrCodes)this._pluginCore.Core.Info.ErrorInfo.ErrCode, (string)"status-file loading", (nmLog)null), nmMUISupport.csErrCaptCalcNodeNotDef);
        return false;
      }
      if ("0" == statusFileText.Trim())
        return true;
      if (logFileText == null || logFileText.Length <= 0)
      {
        nmMessageBox.ShowError((Control)this, (string)nmLibErrCodesHelper.getNetwLibErrMsgByCodes((Control)null, (nmNetworkLibErrCodes)this._pluginCore.Core.Info.ErrorInfo.ErrCode, (string)"log-file loading", (nmLog)null), nmMUISupport.csErrCaptCalcNodeNotDef);
        return false;
      }
      ShowMessageBox(nmMUISupport.csIntegrModuleError + logFileText, nmMUISupport.csIntegrModuleErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      return false;
    }

    /// <summary>
    /// Runs on the worker. A UDP answer updates the model's LocalPath; a timeout shows an error,
    /// and any other error or no answer returns false without a message.
    /// </summary>
    private bool GetInOutFile(ref string sInFileText, ref string sOutFileText)
    {
      PathRecordAnswerPacket recordAnswerPacket = udpRequestHelper.RecordRequest(this._mi.ModelTypeGuid, this._mi.IP, 20022, 20023, 500);
      if (recordAnswerPacket != null && !recordAnswerPacket.IsErrorPacket)
        this._mi.LocalPath = recordAnswerPacket.FilePath;
      else if (recordAnswerPacket != null && recordAnswerPacket.ErrorCode == nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT)
      {
        nmMessageBox.ShowError((Control)this, (string)nmLibErrCodesHelper.getNetwLibErrMsgByCodes((Control)null, nmNetworkLibErrCodes.NETWLIB_ERR_TIMEOUT, nmMUISupport.csErrCaptCalcNodeNotDef, (nmLog)null), nmMUISupport.csErrCaptCalcNodeNotDef);
        return false;
      }
      else
        return false;
      this._pluginCore.ResetFileNamesToDefault();
      // E.g. path D:\p\case.prj gives /instl="D:\p\case.prj".
      string cmdLine1 = " /instl=\"" + this._sProjectPath + "\"";
      if (!this._pluginCore.InstallIntegrationModule(this._mi, this._sProjectPath, cmdLine1, nmMUISupport.cs_sF3DModelExeFileName, this._projInfo.RunConditions.IgnoreSchedule))
        return false;
      // From here LocalPath sits in the project folder, so files made later by CreateDataFile,
      // such as in.dat, resolve there too.
      this._mi.LocalPath = Path.GetDirectoryName(this._sProjectPath) + "\\" + nmMUISupport.cs_sF3DModelExeFileName;
      // Only the file name goes to /prj, e.g. case.prj, after the model's own run keys.
      string cmdLine2 = this._mi.RunKeys + " /prj=\"" + Path.GetFileName(this._sProjectPath) + "\"";
      return this._pluginCore.GetInOutFile(this._mi, this._sProjectPath, cmdLine2, nmMUISupport.cs_sF3DModelExeFileName, ref sInFileText, ref sOutFileText, "");
    }

    /// <summary>
    /// Sends the box through MTDelegate.Invoke with ShowMessageBoxSafe as the target and returns
    /// its result.
    /// </summary>
    private DialogResult ShowMessageBox(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return (DialogResult) MTDelegate.Invoke(new ShowMessageBoxSafe_Delegate(this.ShowMessageBoxSafe), new object[] { sMessage, sCaption, buttons, icon });
    }

    private DialogResult ShowMessageBoxSafe(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return nmMessageBox.Show((Control)this, sMessage, sCaption, buttons, icon);
    }

    /// <summary>
    /// Writes the chosen name into the input template and refreshes its line cache. Passing
    /// FileTempate by ref means it is a field of nmDataFileInfo, not a property.
    /// </summary>
    private void cbPostProcessFilesList_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (_blvPostFiles_ItemCheck) return;
      if (_bPostProcessFilesGUIFromInputXML) return;

      _blvPostFiles_ItemCheck = true;
      if (this._nmdfiDTInFile != null && this._nmdfiDTInFile.FileTempate != null && this._nmdfiDTInFile.FileTempate != "")
      {
        InputXMLSetUsePostProcessFile(ref this._nmdfiDTInFile.FileTempate, cbPostProcessFilesList.SelectedItem.ToString());
        nmProjInfoHelper.UpdateDataFileInfoLinesCash(this._nmdfiDTInFile);
      }
      _blvPostFiles_ItemCheck = false;


    }

    /// <summary>
    /// Wired in the designer; does nothing.
    /// </summary>
    private void lblCurrentFlsinp_Click(object sender, EventArgs e)
    {

    }

    private void pnlProjectSettings_Paint(object sender, PaintEventArgs e)
    {

    }

    private void nmF3DModel_SizeChanged(object sender, EventArgs e)
    {
      // E.g. a parent 861 pixels high puts the splitter at 287.
      if (splInVsOut.Visible)
        splInVsOut.SplitPosition = splInVsOut.Parent.Height / 3;
    }

    /// <summary>
    /// Hidden button: swaps one prepin name for another inside the input template and refreshes the
    /// line cache.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
      _nmdfiDTInFile.FileTempate = _nmdfiDTInFile.FileTempate.Replace("prepin.Nachalo3", "prepin.RectRiser");
      nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiDTInFile);
    }

    private void lblCurrentFlslnk_Click(object sender, EventArgs e)
    {

    }


    /// <summary>
    /// Signature of ShowMessageBoxSafe, used by ShowMessageBox to build the delegate it invokes.
    /// </summary>
    public delegate DialogResult ShowMessageBoxSafe_Delegate(string sMessage, string sCaption, MessageBoxButtons buttons, MessageBoxIcon icon);
  }
}
