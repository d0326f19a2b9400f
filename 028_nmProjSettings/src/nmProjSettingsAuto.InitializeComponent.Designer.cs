using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using nmShared;
using System.Xml.Linq;
using nmProjInfo;
using nmNetworkTools;
using System.Drawing;
using System.Xml.Serialization;
using System.Linq.Expressions;
using nmProjSettings.plugins.SSH;
using nmProjSettings.plugins.NX;
using System.Security.Cryptography;
using nmProjSettings.plugins.Mathcad;
using nmProjSettings.plugins.MATLAB;
using nmProjSettings.plugins.PYTHON;
using nmProjSettings.plugins.КОМПАС3D;
using nmProjSettings.plugins.Creo_Parametric;
using nmWinControls;


namespace nmProjSettings
{
    partial class nmProjSettingsAuto
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmProjSettingsAuto));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Выходной файл", 4, 4);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Выходной параметр", 7, 7);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Выходной параметр: источник", 22, 22);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Входной файл", 3, 3);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Входной параметр", 5, 5);
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Вх. текстовый параметр", 15, 15);
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("trvMain", 24, 24);
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("Вх. передаваемый пар-р: клон", 23, 23);
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("Вх. передаваемый пар-р: связанный", 6, 6);
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("Расчетный блок", 0, 0);
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("Модель", 1, 1);
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("Исполняемый файл", 2, 2);
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("Файл передачи", 13, 13);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Обычная модель", 0);
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Bash скрипт", 13);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Модель SolidWorks", 1);
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("NX", 9);
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Модель Creo", 6);
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Модель КОМПАС-3D", 10);
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Модель Flow Vision", 3);
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Модель ANSYS", 4);
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Модель FLOW-3D", 5);
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Модель Microsoft Excel", 2);
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Модель Mathcad", 7);
            System.Windows.Forms.ListViewItem listViewItem12 = new System.Windows.Forms.ListViewItem("Модель MATLAB", 8);
            System.Windows.Forms.ListViewItem listViewItem13 = new System.Windows.Forms.ListViewItem("Python 2.7", 11);
            System.Windows.Forms.ListViewItem listViewItem14 = new System.Windows.Forms.ListViewItem("Python 3.8", 12);
            System.Windows.Forms.TreeNode treeNode14 = new System.Windows.Forms.TreeNode("Мои шаблоны");
            this.mnuTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniTvNodeMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mniTvNodeAddModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeXmlImportModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeXmlExportModel = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mniTvNodeAddFileIn = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeAddFileOut = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAddTransferFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mniTvNodeAddParamIn = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeAddParamTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeAddParamOut = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeAddText = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeAddArray = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mniAddFVDTFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAddFVRTFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mniTvNodeRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeClear = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mniTvNodeProps = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mniTvNodeModelSafeFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeUpdateTempateContent = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeModelImport = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeModelRun = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeOpenFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.mniTvNodeEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCompressStringID = new System.Windows.Forms.ToolStripMenuItem();
            this.mniResetParamsFromDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmTestWizard = new System.Windows.Forms.ToolStripMenuItem();
            this.splMain = new System.Windows.Forms.Splitter();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tbpLinks = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.nmProjectChart = new nmProjectChart();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.nmChartCtl1 = new nmChart.nmChartCtl();
            this.imgListMain = new System.Windows.Forms.ImageList(this.components);
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.nmProjectChartAlgorithm = new nmAlgorithmChart();
            this.modelLinks = new nmProjSettings.iosoModelLinksWithBtnsCtl();
            this.tbpDataExchangeFile = new System.Windows.Forms.TabPage();
            this.pnlDataFileDetail = new System.Windows.Forms.Panel();
            this.modelSafeFileList = new nmProjSettings.nmModelSafeFileListCtl();
            this.pnlStandart = new System.Windows.Forms.Panel();
            this.pnlStdEditors = new System.Windows.Forms.Panel();
            this.pnlStdEditorsInternal = new System.Windows.Forms.Panel();
            this.dfFileText = new nmTextView.nmTextViewer();
            this.mnuFileText = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniFtAddParamIn = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFtAddParamTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFtAddParamOut = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFtAddText = new System.Windows.Forms.ToolStripMenuItem();
            this.mniFtAddArray = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mniFtAddRefPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mniFtFindText = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.mniFtCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.mniFtProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlFileTextEditor = new System.Windows.Forms.Panel();
            this.pnlFileTextEditorButtons = new System.Windows.Forms.Panel();
            this.pbFileTextSave = new System.Windows.Forms.Button();
            this.dfFileTextEditor = new System.Windows.Forms.TextBox();
            this.XMLTreeEditor = new nmXMLTreeViewEditor();
            this.nmSSHCommandsEditor = new nmProjSettings.plugins.SSH.nmSSHBaseControl();
            this.pnlFileTemplateCurElemInfo = new System.Windows.Forms.Panel();
            this.lblFileTemplateCurElemInfo = new System.Windows.Forms.Label();
            this.lblFileTemplateCurElemName = new System.Windows.Forms.Label();
            this.lblFileTemplateInfoRightDelimiter = new System.Windows.Forms.Panel();
            this.pbShowSpecialSymbols = new System.Windows.Forms.Button();
            this.lblFileTemplateInfoLeftDelimiter = new System.Windows.Forms.Panel();
            this.lblFileTemplateInfoLeftOffset = new System.Windows.Forms.Label();
            this.splRefPoint = new System.Windows.Forms.Splitter();
            this.pnlRefPoints = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstRefPoint = new System.Windows.Forms.ListBox();
            this.mnuRefPointList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mniLvRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mniLvClear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mniLvProps = new System.Windows.Forms.ToolStripMenuItem();
            this.lblRefPoint = new System.Windows.Forms.Label();
            this.pictureBoxChart = new System.Windows.Forms.PictureBox();
            this.lblLinks = new System.Windows.Forms.Label();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.pnlPlugins = new System.Windows.Forms.Panel();
            this.ConnectionAPIEditor = new nmProjSettings.plugins.ModelConnectionAPI.nmConnectionAPIModel();
            this.PythonEditor = new nmProjSettings.plugins.PYTHON.nmPythonEditor();
            this.KOMPASEditor = new nmProjSettings.plugins.КОМПАС3D.nmKOMPASModel();
            this.NXEditor = new nmProjSettings.plugins.NX.nmNXModel();
            this.ANSYSeditor = new nmProjSettings.plugins.ANSYS.nmANSYSParamsCtl();
            this.FVXMLParamsList = new nmProjSettings.plugins.FlowVision.nmFVModel();
            this.Flow3DEditor = new nmProjSettings.plugins.Flow3D.nmF3DModel();
            this.ExcelEditor = new nmProjSettings.nmExcelParamsCtl();
            this.SWEditor = new nmProjSettings.nmSWParamsCtl();
            this.nmCreoModel = new nmProjSettings.plugins.Creo_Parametric.nmCreoModel();
            this.LoopEditor = new nmProjSettings.plugins.Loop.lornetroLoopEditor();
            this.nmMATLABctl = new nmProjSettings.plugins.MATLAB.nmMATLABctl();
            this.nmMathcadParamsCtl = new nmProjSettings.plugins.Mathcad.nmMathcadParamsCtl();
            this.splEditors = new System.Windows.Forms.Splitter();
            this.tbpAllParams = new System.Windows.Forms.TabPage();
            this.splitContainerAllParams = new System.Windows.Forms.SplitContainer();
            this.pbSplitContainerAllParamsPanelsChange = new System.Windows.Forms.Button();
            this.rbAllParams = new System.Windows.Forms.RadioButton();
            this.grdAllParams = new nmProjSettings.iosoProjParamsGridCtl();
            this.rbAllParamsOnlyOut = new System.Windows.Forms.RadioButton();
            this.rbAllParamsOnlyIn = new System.Windows.Forms.RadioButton();
            this.tbpInputList = new System.Windows.Forms.TabPage();
            this.grdInput = new nmGrid.nmGridCtl();
            this.tbpOutputList = new System.Windows.Forms.TabPage();
            this.grdOutput = new nmGrid.nmGridCtl();
            this.tbpTask = new System.Windows.Forms.TabPage();
            this.taskSettings = new nmTaskSetting.nmTaskSettingCtl();
            this.tbpCPU = new System.Windows.Forms.TabPage();
            this.modelsProcesses = new nmProjSettings.lornetroModelsProcessesCtl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.splitterCPU = new System.Windows.Forms.Splitter();
            this.pnlLocator = new System.Windows.Forms.Panel();
            this.agentLocator = new nmNetworkTools.nmAgentLocator();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlCpuUnknown = new System.Windows.Forms.Panel();
            this.lblMaxNodeVal = new System.Windows.Forms.Label();
            this.lblCalcNodesUsedCount = new System.Windows.Forms.Label();
            this.lblCalcNodesUsedCountCaption = new System.Windows.Forms.Label();
            this.cbxCoreLoadModeAdaptive = new System.Windows.Forms.CheckBox();
            this.pbSaveCPUProfile = new System.Windows.Forms.Button();
            this.pbLoadCPUProfile = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblNotSetCalcPointNum = new System.Windows.Forms.Label();
            this.tbpDeployment = new System.Windows.Forms.TabPage();
            this.nmModelDeployment = new nmModelDeployment();
            this.tbpTransferLinks = new System.Windows.Forms.TabPage();
            this.transLinkEditor = new nmProjSettings.nmTransferLinkEditor();
            this.tbpFiles = new System.Windows.Forms.TabPage();
            this.files = new nmProjSettings.nmFiles();
            this.pnlUslovnueOboznachenijaMain = new System.Windows.Forms.Panel();
            this.pnlUslovnyeOboznacheniya = new System.Windows.Forms.Panel();
            this.trvUslovnyeOboznacheniyaOutputs = new nmWinControls.nmTreeView();
            this.pnlLineOutput = new System.Windows.Forms.Panel();
            this.lineOutput = new nmWinControls.solriLinelLine();
            this.trvUslovnyeOboznacheniyaInputs = new nmWinControls.nmTreeView();
            this.pnlLineInputs = new System.Windows.Forms.Panel();
            this.lineInputs = new nmWinControls.solriLinelLine();
            this.trvUslovnyeOboznacheniyaGeneral = new nmWinControls.nmTreeView();
            this.pnlLeft6 = new System.Windows.Forms.Panel();
            this.pnlUslovnyeOboznacheniyaShowHide = new System.Windows.Forms.Panel();
            this.lblUslovnyeOboznacheniya = new System.Windows.Forms.Label();
            this.pnlLeft5 = new System.Windows.Forms.Panel();
            this.pnlCpuUnknown2 = new System.Windows.Forms.Panel();
            this.pnlMainLeftBase = new System.Windows.Forms.Panel();
            this.spltTemplatesBase = new System.Windows.Forms.Splitter();
            this.pnlMainLeft = new System.Windows.Forms.Panel();
            this.pnlModelTypes = new System.Windows.Forms.Panel();
            this.lvModelTypes = new System.Windows.Forms.ListView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlLeft4 = new System.Windows.Forms.Panel();
            this.pnlModelsTemplateShowHide = new System.Windows.Forms.Panel();
            this.lblModelTemplates = new System.Windows.Forms.Label();
            this.pnlLeft3 = new System.Windows.Forms.Panel();
            this.picModelTemplatesShowHide = new System.Windows.Forms.PictureBox();
            this.pnlModelTemplatesBottom = new System.Windows.Forms.Panel();
            this.splitterModelTemplates = new System.Windows.Forms.Splitter();
            this.pnlTrMainTrTemplates = new System.Windows.Forms.Panel();
            this.trvMain = new nmWinControls.nmTreeView();
            this.pbMaster = new System.Windows.Forms.Button();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.lblProject = new System.Windows.Forms.ToolStripLabel();
            this.tsbMenu = new System.Windows.Forms.ToolStripButton();
            this.tsbAddModel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbExpandAll = new System.Windows.Forms.ToolStripButton();
            this.tsbCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.pnlTemplatesTop = new System.Windows.Forms.Panel();
            this.pnlProjectBottom = new System.Windows.Forms.Panel();
            this.splitterTrMainAndTemplates = new System.Windows.Forms.Splitter();
            this.pnlTemplates = new System.Windows.Forms.Panel();
            this.pnlModelTemplatesTop = new System.Windows.Forms.Panel();
            this.trvTemplates = new nmWinControls.nmTreeView();
            this.mnuTemplates = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nmiTemplatesAddFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.nmiTemplatesDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.nmiTemplatesClear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.nmiTemplatesProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem29 = new System.Windows.Forms.ToolStripSeparator();
            this.nmiTemplatesImportModels = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.nmiTemplatesSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.nmiTemplatesImport = new System.Windows.Forms.ToolStripMenuItem();
            this.nmiTemplatesExport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.mniRename = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlTemplatesBottom = new System.Windows.Forms.Panel();
            this.pnlTemplatesShowHide = new System.Windows.Forms.Panel();
            this.cbTemplateType = new System.Windows.Forms.ComboBox();
            this.lblFreeTemplates = new System.Windows.Forms.Label();
            this.pnlLeft2 = new System.Windows.Forms.Panel();
            this.picFreeTemplatesShowHide = new System.Windows.Forms.PictureBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.imageListBig = new System.Windows.Forms.ImageList(this.components);
            this.mnuTreeView.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tbpLinks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.pnlChart.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tbpDataExchangeFile.SuspendLayout();
            this.pnlDataFileDetail.SuspendLayout();
            this.pnlStandart.SuspendLayout();
            this.pnlStdEditors.SuspendLayout();
            this.pnlStdEditorsInternal.SuspendLayout();
            this.mnuFileText.SuspendLayout();
            this.pnlFileTextEditor.SuspendLayout();
            this.pnlFileTextEditorButtons.SuspendLayout();
            this.pnlFileTemplateCurElemInfo.SuspendLayout();
            this.pnlRefPoints.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.mnuRefPointList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChart)).BeginInit();
            this.pnlPlugins.SuspendLayout();
            this.tbpAllParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAllParams)).BeginInit();
            this.splitContainerAllParams.Panel2.SuspendLayout();
            this.splitContainerAllParams.SuspendLayout();
            this.tbpInputList.SuspendLayout();
            this.tbpOutputList.SuspendLayout();
            this.tbpTask.SuspendLayout();
            this.tbpCPU.SuspendLayout();
            this.modelsProcesses.SuspendLayout();
            this.pnlLocator.SuspendLayout();
            this.pnlCpuUnknown.SuspendLayout();
            this.tbpDeployment.SuspendLayout();
            this.tbpTransferLinks.SuspendLayout();
            this.tbpFiles.SuspendLayout();
            this.pnlUslovnueOboznachenijaMain.SuspendLayout();
            this.pnlUslovnyeOboznacheniya.SuspendLayout();
            this.pnlLineOutput.SuspendLayout();
            this.pnlLineInputs.SuspendLayout();
            this.pnlUslovnyeOboznacheniyaShowHide.SuspendLayout();
            this.pnlMainLeftBase.SuspendLayout();
            this.pnlMainLeft.SuspendLayout();
            this.pnlModelTypes.SuspendLayout();
            this.pnlModelsTemplateShowHide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picModelTemplatesShowHide)).BeginInit();
            this.pnlTrMainTrTemplates.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.pnlTemplates.SuspendLayout();
            this.mnuTemplates.SuspendLayout();
            this.pnlTemplatesShowHide.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFreeTemplatesShowHide)).BeginInit();
            this.SuspendLayout();
            // 
            // mnuTreeView
            // 
            this.mnuTreeView.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniTvNodeMoveUp,
            this.mniTvNodeMoveDown,
            this.mniTvSeparator1,
            this.mniTvNodeAddModel,
            this.mniTvNodeXmlImportModel,
            this.mniTvNodeXmlExportModel,
            this.mniTvSeparator2,
            this.mniTvNodeAddFileIn,
            this.mniTvNodeAddFileOut,
            this.mniAddTransferFile,
            this.mniTvSeparator3,
            this.mniTvNodeAddParamIn,
            this.mniTvNodeAddParamTransfer,
            this.mniTvNodeAddParamOut,
            this.mniTvNodeAddText,
            this.mniTvNodeAddArray,
            this.mniTvSeparator4,
            this.mniAddFVDTFile,
            this.mniAddFVRTFile,
            this.mniTvSeparator5,
            this.mniTvNodeRemove,
            this.mniTvNodeClear,
            this.mniTvSeparator6,
            this.mniTvNodeProps,
            this.mniTvSeparator7,
            this.mniTvNodeModelSafeFiles,
            this.mniTvNodeUpdateTempateContent,
            this.mniTvNodeModelImport,
            this.mniTvNodeModelRun,
            this.mniTvNodeOpenFolder,
            this.mniTvNodeEdit,
            this.mniCompressStringID,
            this.mniResetParamsFromDefault,
            this.tsmTestWizard});
            this.mnuTreeView.Name = "mnuTreeView";
            this.mnuTreeView.Size = new System.Drawing.Size(476, 748);
            this.mnuTreeView.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTreeView_Opening);
            // 
            // mniTvNodeMoveUp
            // 
            this.mniTvNodeMoveUp.Image = global::nmProjSettings.Properties.Resources.arrow_top_normal;
            this.mniTvNodeMoveUp.Name = "mniTvNodeMoveUp";
            this.mniTvNodeMoveUp.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeMoveUp.Text = "Move Up";
            this.mniTvNodeMoveUp.Visible = false;
            this.mniTvNodeMoveUp.Click += new System.EventHandler(this.mniTvNodeMoveUp_Click);
            // 
            // mniTvNodeMoveDown
            // 
            this.mniTvNodeMoveDown.Image = global::nmProjSettings.Properties.Resources.arrow_bottom_normal;
            this.mniTvNodeMoveDown.Name = "mniTvNodeMoveDown";
            this.mniTvNodeMoveDown.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeMoveDown.Text = "Move Down";
            this.mniTvNodeMoveDown.Visible = false;
            this.mniTvNodeMoveDown.Click += new System.EventHandler(this.mniTvNodeMoveDown_Click);
            // 
            // mniTvSeparator1
            // 
            this.mniTvSeparator1.Name = "mniTvSeparator1";
            this.mniTvSeparator1.Size = new System.Drawing.Size(472, 6);
            this.mniTvSeparator1.Visible = false;
            // 
            // mniTvNodeAddModel
            // 
            this.mniTvNodeAddModel.Name = "mniTvNodeAddModel";
            this.mniTvNodeAddModel.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddModel.Text = "Add Model";
            this.mniTvNodeAddModel.Click += new System.EventHandler(this.mniTvNodeAddModel_Click);
            // 
            // mniTvNodeXmlImportModel
            // 
            this.mniTvNodeXmlImportModel.Name = "mniTvNodeXmlImportModel";
            this.mniTvNodeXmlImportModel.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeXmlImportModel.Text = "Импортировать модель";
            this.mniTvNodeXmlImportModel.ToolTipText = "Загрузить описание модели из файла и создать по нему модель.";
            this.mniTvNodeXmlImportModel.Click += new System.EventHandler(this.mniTvNodeXmlImportModel_Click);
            // 
            // mniTvNodeXmlExportModel
            // 
            this.mniTvNodeXmlExportModel.Name = "mniTvNodeXmlExportModel";
            this.mniTvNodeXmlExportModel.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeXmlExportModel.Text = "Экспортировать модель";
            this.mniTvNodeXmlExportModel.ToolTipText = "Выгрузить описание модели в файл.";
            this.mniTvNodeXmlExportModel.Click += new System.EventHandler(this.mniTvNodeXmlExportModel_Click);
            // 
            // mniTvSeparator2
            // 
            this.mniTvSeparator2.Name = "mniTvSeparator2";
            this.mniTvSeparator2.Size = new System.Drawing.Size(472, 6);
            // 
            // mniTvNodeAddFileIn
            // 
            this.mniTvNodeAddFileIn.Name = "mniTvNodeAddFileIn";
            this.mniTvNodeAddFileIn.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddFileIn.Text = "Add Input Data File";
            this.mniTvNodeAddFileIn.Click += new System.EventHandler(this.mniTvNodeAddFileIn_Click);
            // 
            // mniTvNodeAddFileOut
            // 
            this.mniTvNodeAddFileOut.Name = "mniTvNodeAddFileOut";
            this.mniTvNodeAddFileOut.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddFileOut.Text = "Add Output Data File";
            this.mniTvNodeAddFileOut.Click += new System.EventHandler(this.mniTvNodeAddFileOut_Click);
            // 
            // mniAddTransferFile
            // 
            this.mniAddTransferFile.Name = "mniAddTransferFile";
            this.mniAddTransferFile.Size = new System.Drawing.Size(475, 26);
            this.mniAddTransferFile.Text = "Add Transfer File";
            this.mniAddTransferFile.Click += new System.EventHandler(this.mniAddTransferFile_Click);
            // 
            // mniTvSeparator3
            // 
            this.mniTvSeparator3.Name = "mniTvSeparator3";
            this.mniTvSeparator3.Size = new System.Drawing.Size(472, 6);
            // 
            // mniTvNodeAddParamIn
            // 
            this.mniTvNodeAddParamIn.Name = "mniTvNodeAddParamIn";
            this.mniTvNodeAddParamIn.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddParamIn.Text = "Add Input Parameter";
            this.mniTvNodeAddParamIn.Click += new System.EventHandler(this.mniTvNodeAddParamIn_Click);
            // 
            // mniTvNodeAddParamTransfer
            // 
            this.mniTvNodeAddParamTransfer.Name = "mniTvNodeAddParamTransfer";
            this.mniTvNodeAddParamTransfer.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddParamTransfer.Text = "Add Transfer Parameter";
            this.mniTvNodeAddParamTransfer.Click += new System.EventHandler(this.mniTvNodeAddParamTransfer_Click);
            // 
            // mniTvNodeAddParamOut
            // 
            this.mniTvNodeAddParamOut.Name = "mniTvNodeAddParamOut";
            this.mniTvNodeAddParamOut.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddParamOut.Text = "Add Responses";
            this.mniTvNodeAddParamOut.Click += new System.EventHandler(this.mniTvNodeAddParamOut_Click);
            // 
            // mniTvNodeAddText
            // 
            this.mniTvNodeAddText.Name = "mniTvNodeAddText";
            this.mniTvNodeAddText.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddText.Text = "Add Text";
            this.mniTvNodeAddText.Click += new System.EventHandler(this.mniTvNodeAddText_Click);
            // 
            // mniTvNodeAddArray
            // 
            this.mniTvNodeAddArray.Name = "mniTvNodeAddArray";
            this.mniTvNodeAddArray.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeAddArray.Text = "Добавить массив";
            this.mniTvNodeAddArray.Click += new System.EventHandler(this.mniTvNodeAddArray_Click);
            // 
            // mniTvSeparator4
            // 
            this.mniTvSeparator4.Name = "mniTvSeparator4";
            this.mniTvSeparator4.Size = new System.Drawing.Size(472, 6);
            // 
            // mniAddFVDTFile
            // 
            this.mniAddFVDTFile.Name = "mniAddFVDTFile";
            this.mniAddFVDTFile.Size = new System.Drawing.Size(475, 26);
            this.mniAddFVDTFile.Text = "Add Flow Vision design table file";
            this.mniAddFVDTFile.Click += new System.EventHandler(this.mniAddFVDTFile_Click);
            // 
            // mniAddFVRTFile
            // 
            this.mniAddFVRTFile.Name = "mniAddFVRTFile";
            this.mniAddFVRTFile.Size = new System.Drawing.Size(475, 26);
            this.mniAddFVRTFile.Text = "Add Flow Vision result table file";
            this.mniAddFVRTFile.Visible = false;
            this.mniAddFVRTFile.Click += new System.EventHandler(this.mniAddFVRTFile_Click);
            // 
            // mniTvSeparator5
            // 
            this.mniTvSeparator5.Name = "mniTvSeparator5";
            this.mniTvSeparator5.Size = new System.Drawing.Size(472, 6);
            // 
            // mniTvNodeRemove
            // 
            this.mniTvNodeRemove.Image = global::nmProjSettings.Properties.Resources.DeleteHS;
            this.mniTvNodeRemove.Name = "mniTvNodeRemove";
            this.mniTvNodeRemove.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeRemove.Text = "Remove";
            this.mniTvNodeRemove.Click += new System.EventHandler(this.mniTvNodeRemove_Click);
            // 
            // mniTvNodeClear
            // 
            this.mniTvNodeClear.Name = "mniTvNodeClear";
            this.mniTvNodeClear.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeClear.Text = "Clear All";
            this.mniTvNodeClear.Click += new System.EventHandler(this.mniTvNodeClear_Click);
            // 
            // mniTvSeparator6
            // 
            this.mniTvSeparator6.Name = "mniTvSeparator6";
            this.mniTvSeparator6.Size = new System.Drawing.Size(472, 6);
            // 
            // mniTvNodeProps
            // 
            this.mniTvNodeProps.Name = "mniTvNodeProps";
            this.mniTvNodeProps.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeProps.Text = "Properties...";
            this.mniTvNodeProps.Click += new System.EventHandler(this.mniTvNodeProps_Click);
            // 
            // mniTvSeparator7
            // 
            this.mniTvSeparator7.Name = "mniTvSeparator7";
            this.mniTvSeparator7.Size = new System.Drawing.Size(472, 6);
            // 
            // mniTvNodeModelSafeFiles
            // 
            this.mniTvNodeModelSafeFiles.Name = "mniTvNodeModelSafeFiles";
            this.mniTvNodeModelSafeFiles.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeModelSafeFiles.Text = "Model Safe Files...";
            this.mniTvNodeModelSafeFiles.Click += new System.EventHandler(this.mniTvNodeModelSafeFiles_Click);
            // 
            // mniTvNodeUpdateTempateContent
            // 
            this.mniTvNodeUpdateTempateContent.Name = "mniTvNodeUpdateTempateContent";
            this.mniTvNodeUpdateTempateContent.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeUpdateTempateContent.Text = "Update template content";
            this.mniTvNodeUpdateTempateContent.Click += new System.EventHandler(this.mniTvNodeUpdateTempateContent_Click);
            // 
            // mniTvNodeModelImport
            // 
            this.mniTvNodeModelImport.Name = "mniTvNodeModelImport";
            this.mniTvNodeModelImport.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeModelImport.Text = "Импорт моделей";
            this.mniTvNodeModelImport.Click += new System.EventHandler(this.mniTvNodeModelImport_Click);
            // 
            // mniTvNodeModelRun
            // 
            this.mniTvNodeModelRun.Name = "mniTvNodeModelRun";
            this.mniTvNodeModelRun.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeModelRun.Text = "Запустить модель для настройки";
            this.mniTvNodeModelRun.Visible = false;
            this.mniTvNodeModelRun.Click += new System.EventHandler(this.mniTvNodeModelRun_Click);
            // 
            // mniTvNodeOpenFolder
            // 
            this.mniTvNodeOpenFolder.Name = "mniTvNodeOpenFolder";
            this.mniTvNodeOpenFolder.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeOpenFolder.Text = "Open containing folder";
            this.mniTvNodeOpenFolder.Click += new System.EventHandler(this.mniTvNodeOpenFolder_Click);
            // 
            // mniTvNodeEdit
            // 
            this.mniTvNodeEdit.Enabled = false;
            this.mniTvNodeEdit.Name = "mniTvNodeEdit";
            this.mniTvNodeEdit.Size = new System.Drawing.Size(475, 26);
            this.mniTvNodeEdit.Text = "Edit";
            this.mniTvNodeEdit.Click += new System.EventHandler(this.mniTvNodeEdit_Click);
            // 
            // mniCompressStringID
            // 
            this.mniCompressStringID.Name = "mniCompressStringID";
            this.mniCompressStringID.Size = new System.Drawing.Size(475, 26);
            this.mniCompressStringID.Text = "Упорядочить индексы переменных";
            this.mniCompressStringID.Click += new System.EventHandler(this.mniCompressStringID_Click);
            // 
            // mniResetParamsFromDefault
            // 
            this.mniResetParamsFromDefault.Name = "mniResetParamsFromDefault";
            this.mniResetParamsFromDefault.Size = new System.Drawing.Size(475, 26);
            this.mniResetParamsFromDefault.Text = "Применить начальные значения к параметрам проекта";
            this.mniResetParamsFromDefault.Click += new System.EventHandler(this.mniResetParamsFromDefault_Click);
            // 
            // tsmTestWizard
            // 
            this.tsmTestWizard.Name = "tsmTestWizard";
            this.tsmTestWizard.Size = new System.Drawing.Size(475, 26);
            this.tsmTestWizard.Text = "Мастер CAD + CAE";
            this.tsmTestWizard.Click += new System.EventHandler(this.tsmTestWizard_Click);
            // 
            // splMain
            // 
            this.splMain.Location = new System.Drawing.Point(286, 0);
            this.splMain.Name = "splMain";
            this.splMain.Size = new System.Drawing.Size(3, 790);
            this.splMain.TabIndex = 2;
            this.splMain.TabStop = false;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tbpLinks);
            this.tabMain.Controls.Add(this.tbpDataExchangeFile);
            this.tabMain.Controls.Add(this.tbpAllParams);
            this.tabMain.Controls.Add(this.tbpInputList);
            this.tabMain.Controls.Add(this.tbpOutputList);
            this.tabMain.Controls.Add(this.tbpTask);
            this.tabMain.Controls.Add(this.tbpCPU);
            this.tabMain.Controls.Add(this.tbpDeployment);
            this.tabMain.Controls.Add(this.tbpTransferLinks);
            this.tabMain.Controls.Add(this.tbpFiles);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.helpProvider.SetHelpKeyword(this.tabMain, "Setting_project/Auto/Setting_projekt_1.htm");
            this.helpProvider.SetHelpNavigator(this.tabMain, System.Windows.Forms.HelpNavigator.Topic);
            this.tabMain.Location = new System.Drawing.Point(289, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabMain, true);
            this.tabMain.Size = new System.Drawing.Size(1100, 790);
            this.tabMain.TabIndex = 3;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            this.tabMain.Enter += new System.EventHandler(this.tabMain_Enter);
            this.tabMain.Resize += new System.EventHandler(this.tabMain_Resize);
            // 
            // tbpLinks
            // 
            this.tbpLinks.Controls.Add(this.splitContainer2);
            this.tbpLinks.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.helpProvider.SetHelpKeyword(this.tbpLinks, "Setting_project/Auto/Links.htm");
            this.helpProvider.SetHelpNavigator(this.tbpLinks, System.Windows.Forms.HelpNavigator.Topic);
            this.tbpLinks.ImageIndex = 1;
            this.tbpLinks.Location = new System.Drawing.Point(4, 25);
            this.tbpLinks.Name = "tbpLinks";
            this.helpProvider.SetShowHelp(this.tbpLinks, true);
            this.tbpLinks.Size = new System.Drawing.Size(1092, 761);
            this.tbpLinks.TabIndex = 1;
            this.tbpLinks.Text = "Схема";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.modelLinks);
            this.splitContainer2.Size = new System.Drawing.Size(1092, 761);
            this.splitContainer2.SplitterDistance = 399;
            this.splitContainer2.TabIndex = 15;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1092, 399);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.nmProjectChart);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1084, 370);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Workflow";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // nmProjectChart
            // 
            this.nmProjectChart.AllowDrop = true;
            this.nmProjectChart.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nmProjectChart.ContextMenuStrip = this.mnuTreeView;
            this.nmProjectChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmProjectChart.Image = ((System.Drawing.Bitmap)(resources.GetObject("nmProjectChart.Image")));
            this.nmProjectChart.IsAlgorithmMode = false;
            this.nmProjectChart.Location = new System.Drawing.Point(3, 3);
            this.nmProjectChart.Name = "nmProjectChart";
            this.nmProjectChart.Size = new System.Drawing.Size(1078, 364);
            this.nmProjectChart.TabIndex = 14;
            this.nmProjectChart.ElemModelClick += new nmProjSettings.ModelClick(this.nmProjectChart_ElemModelClick);
            this.nmProjectChart.ElemModelDblClick += new nmProjSettings.ModelDblClick(this.nmProjectChart_ElemModelDblClick);
            this.nmProjectChart.DoCalc += new nmProjSettings.DoCalcEventHandler(this.nmProjectChart_DoCalc);
            this.nmProjectChart.DoRemove += new nmProjSettings.Remove(this.nmProjectChart_DoRemove);
            this.nmProjectChart.DoOpenFolder += new nmProjSettings.OpenFolder(this.nmProjectChart_DoOpenFolder);
            this.nmProjectChart.DoOpenProperties += new nmProjSettings.OpenProperties(this.nmProjectChart_DoOpenProperties);
            this.nmProjectChart.DoOpenSettings += new nmProjSettings.OpenProperties(this.nmProjectChart_DoOpenSettings);
            this.nmProjectChart.DoRepaint += new nmProjSettings.Repaint(this.nmProjectChart_DoRepaint);
            this.nmProjectChart.DoUpdateProject += new nmProjSettings.nmProjectChart.UpdateProject(this.nmProjectChart_DoUpdateProject);
            this.nmProjectChart.DragDrop += new System.Windows.Forms.DragEventHandler(this.trvMain_DragDrop);
            this.nmProjectChart.DragOver += new System.Windows.Forms.DragEventHandler(this.trvMain_DragOver);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.pnlChart);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1084, 370);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Схема старая";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // pnlChart
            // 
            this.pnlChart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlChart.Controls.Add(this.nmChartCtl1);
            this.pnlChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.pnlChart, "Setting_project/Auto/Links.htm");
            this.helpProvider.SetHelpNavigator(this.pnlChart, System.Windows.Forms.HelpNavigator.Topic);
            this.pnlChart.Location = new System.Drawing.Point(3, 3);
            this.pnlChart.Name = "pnlChart";
            this.helpProvider.SetShowHelp(this.pnlChart, true);
            this.pnlChart.Size = new System.Drawing.Size(1078, 364);
            this.pnlChart.TabIndex = 1;
            // 
            // nmChartCtl1
            // 
            this.nmChartCtl1.BackColor = System.Drawing.SystemColors.Control;
            this.nmChartCtl1.ChartBackColor = System.Drawing.SystemColors.Window;
            this.nmChartCtl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.nmChartCtl1, "Setting_project/Auto/Links.htm");
            this.helpProvider.SetHelpNavigator(this.nmChartCtl1, System.Windows.Forms.HelpNavigator.Topic);
            this.nmChartCtl1.ImageList = this.imgListMain;
            this.nmChartCtl1.Location = new System.Drawing.Point(0, 0);
            this.nmChartCtl1.Name = "nmChartCtl1";
            this.nmChartCtl1.ProgressBarVisible = false;
            this.nmChartCtl1.SelectedID = 0;
            this.nmChartCtl1.ShortView = false;
            this.helpProvider.SetShowHelp(this.nmChartCtl1, true);
            this.nmChartCtl1.Size = new System.Drawing.Size(1074, 360);
            this.nmChartCtl1.State = nmChart.nmChartState.Standart;
            this.nmChartCtl1.TabIndex = 0;
            this.nmChartCtl1.ElemDoubleClick += new nmChart.ElemDoubleClickHandler(this.nmChartCtl1_ElemDoubleClick);
            // 
            // imgListMain
            // 
            this.imgListMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListMain.ImageStream")));
            this.imgListMain.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListMain.Images.SetKeyName(0, "run.ico");
            this.imgListMain.Images.SetKeyName(1, "Model");
            this.imgListMain.Images.SetKeyName(2, "FileExe");
            this.imgListMain.Images.SetKeyName(3, "FileIn");
            this.imgListMain.Images.SetKeyName(4, "FileOut");
            this.imgListMain.Images.SetKeyName(5, "ParamIn");
            this.imgListMain.Images.SetKeyName(6, "ParamTransDstXfromY");
            this.imgListMain.Images.SetKeyName(7, "ParamOut");
            this.imgListMain.Images.SetKeyName(8, "");
            this.imgListMain.Images.SetKeyName(9, "");
            this.imgListMain.Images.SetKeyName(10, "");
            this.imgListMain.Images.SetKeyName(11, "");
            this.imgListMain.Images.SetKeyName(12, "");
            this.imgListMain.Images.SetKeyName(13, "FileTransDst");
            this.imgListMain.Images.SetKeyName(14, "");
            this.imgListMain.Images.SetKeyName(15, "ParamText");
            this.imgListMain.Images.SetKeyName(16, "");
            this.imgListMain.Images.SetKeyName(17, "");
            this.imgListMain.Images.SetKeyName(18, "Excel.png");
            this.imgListMain.Images.SetKeyName(19, "");
            this.imgListMain.Images.SetKeyName(20, "ansys100.ico");
            this.imgListMain.Images.SetKeyName(21, "f3d.ico");
            this.imgListMain.Images.SetKeyName(22, "ParamTransSrcYtoX");
            this.imgListMain.Images.SetKeyName(23, "ParamTransSrcXtoX");
            this.imgListMain.Images.SetKeyName(24, "ParamTransDstYtoX");
            this.imgListMain.Images.SetKeyName(25, "OpenFolder");
            this.imgListMain.Images.SetKeyName(26, "mathcad_by_artist-d5lcbg1.png");
            this.imgListMain.Images.SetKeyName(27, "matlab.ico");
            this.imgListMain.Images.SetKeyName(28, "loop-icon-11228_16.png");
            this.imgListMain.Images.SetKeyName(29, "loopback_arrow.png");
            this.imgListMain.Images.SetKeyName(30, "NX.png");
            this.imgListMain.Images.SetKeyName(31, "ModelKompas");
            this.imgListMain.Images.SetKeyName(32, "kisspng-python-installation-pip-appcelerator-titanium-flas-5aec65df5036b8.2226026415254420153286.png");
            this.imgListMain.Images.SetKeyName(33, "ModelSSH");
            this.imgListMain.Images.SetKeyName(34, "python3Ext.png");
            this.imgListMain.Images.SetKeyName(35, "Update");
            this.imgListMain.Images.SetKeyName(36, "Import");
            this.imgListMain.Images.SetKeyName(37, "Properties");
            this.imgListMain.Images.SetKeyName(38, "Delete");
            this.imgListMain.Images.SetKeyName(39, "Save");
            this.imgListMain.Images.SetKeyName(40, "Find");
            this.imgListMain.Images.SetKeyName(41, "RefPoint");
            this.imgListMain.Images.SetKeyName(42, "Copy");
            this.imgListMain.Images.SetKeyName(43, "ANSYS -L.png");
            this.imgListMain.Images.SetKeyName(44, "Data_Schema.ico");
            this.imgListMain.Images.SetKeyName(45, "файл геометрии3.png");
            this.imgListMain.Images.SetKeyName(46, "файл геометрии3.png");
            this.imgListMain.Images.SetKeyName(47, "файл геометрии3.png");
            this.imgListMain.Images.SetKeyName(48, "Сохраняемый файл.png");
            this.imgListMain.Images.SetKeyName(49, "папка.png");
            this.imgListMain.Images.SetKeyName(50, "python input.png");
            this.imgListMain.Images.SetKeyName(51, "python output.png");
            this.imgListMain.Images.SetKeyName(52, "string bold.png");
            this.imgListMain.Images.SetKeyName(53, "array_in_16.png");
            this.imgListMain.Images.SetKeyName(54, "array_out_16.png");
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.nmProjectChartAlgorithm);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1084, 370);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Алгоритм";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // nmProjectChartAlgorithm
            // 
            this.nmProjectChartAlgorithm.AllowDrop = true;
            this.nmProjectChartAlgorithm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nmProjectChartAlgorithm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmProjectChartAlgorithm.Location = new System.Drawing.Point(3, 3);
            this.nmProjectChartAlgorithm.Name = "nmProjectChartAlgorithm";
            this.nmProjectChartAlgorithm.Size = new System.Drawing.Size(1078, 364);
            this.nmProjectChartAlgorithm.TabIndex = 15;
            this.nmProjectChartAlgorithm.ElemModelClick += new nmProjSettings.ModelClick(this.nmProjectChart_ElemModelClick);
            // 
            // modelLinks
            // 
            this.modelLinks.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinks.CurrentItemId = ((uint)(0u));
            this.modelLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinks.HeaderText = "Заголовок для таблицы с текущими данными";
            this.modelLinks.Location = new System.Drawing.Point(0, 0);
            this.modelLinks.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.modelLinks.ModeButtonIsPressed = true;
            this.modelLinks.ModeButtonVisible = false;
            this.modelLinks.Name = "modelLinks";
            this.modelLinks.Padding = new System.Windows.Forms.Padding(4);
            this.modelLinks.ProjInfo = null;
            this.modelLinks.ReadOnlyProjSettings = false;
            this.modelLinks.ReadOnlyValues = false;
            this.modelLinks.SetDefaultValues = true;
            this.modelLinks.ShowAllModels = false;
            this.modelLinks.ShowButtons = true;
            this.modelLinks.ShowCalculateAllButton = false;
            this.modelLinks.ShowCalculateModelButton = true;
            this.modelLinks.ShowCalculateWithPreviousModelsButton = true;
            this.modelLinks.ShowCurrentTaskParamInfo = false;
            this.modelLinks.ShowHeader = false;
            this.modelLinks.ShowOpenButton = true;
            this.modelLinks.ShowTools = true;
            this.modelLinks.Size = new System.Drawing.Size(1092, 358);
            this.modelLinks.TabIndex = 1;
            this.modelLinks.CurrentItemChanged += new iosoModelDataTableCtl.EventHandlerCurrentItemChanged(this.modelLinks_CurrentItemChanged);
            this.modelLinks.LinkChoose += new nmProjSettings.iosoModelLinksCtl.EventHandlerFileLinkChoose(this.modelLinks_FileLinkChoose);
            this.modelLinks.ItemClick += new nmProjSettings.iosoModelLinksCtl.EventHandlerItemClick(this.modelLinks_ItemClick);
            this.modelLinks.LinkCreated += new nmProjSettings.iosoModelLinksCtl.EventHandlerLinkCreated(this.transLinkEditor_LinkCreated);
            this.modelLinks.LinkRemoved += new nmProjSettings.iosoModelLinksCtl.EventHandlerLinkRemoved(this.transLinkEditor_LinkRemoved);
            this.modelLinks.ShowSafeFilesButtonPressed += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerShowSafeFilesButtonPressed(this.modelLinks_ShowSafeFilesButtonPressed);
            this.modelLinks.BeforeProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerBeforeProjParamCalc(this.modelLinks_BeforeProjParamCalc);
            this.modelLinks.ProjParamCalcNeed += new nmProjSettings.EventHandlerProjSettingsParamCalcNeed(this.modelLinks_ProjParamCalcNeed);
            this.modelLinks.AfterProjParamCalc += new nmProjSettings.iosoModelLinksWithBtnsCtl.EventHandlerAfterProjParamCalc(this.modelLinks_AfterProjParamCalc);
            this.modelLinks.ValueEndEdit += new iosoModelDataTableCtl.EventHandlerValueEndEdit(this.modelLinks_ValueEndEdit);
            this.modelLinks.ModeChangeRequired += new iosoModelDataTableCtl.EventHandlerModeChangeRequired(this.modelLinks_ModeChangeRequired);
            // 
            // tbpDataExchangeFile
            // 
            this.tbpDataExchangeFile.BackColor = System.Drawing.SystemColors.Window;
            this.tbpDataExchangeFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbpDataExchangeFile.Controls.Add(this.pnlDataFileDetail);
            this.helpProvider.SetHelpKeyword(this.tbpDataExchangeFile, "Setting_project/Auto/Examples.htm");
            this.helpProvider.SetHelpNavigator(this.tbpDataExchangeFile, System.Windows.Forms.HelpNavigator.Topic);
            this.tbpDataExchangeFile.ImageIndex = 0;
            this.tbpDataExchangeFile.Location = new System.Drawing.Point(4, 25);
            this.tbpDataExchangeFile.Name = "tbpDataExchangeFile";
            this.helpProvider.SetShowHelp(this.tbpDataExchangeFile, true);
            this.tbpDataExchangeFile.Size = new System.Drawing.Size(1092, 761);
            this.tbpDataExchangeFile.TabIndex = 0;
            this.tbpDataExchangeFile.Text = "Шаблон файла данных";
            // 
            // pnlDataFileDetail
            // 
            this.pnlDataFileDetail.Controls.Add(this.modelSafeFileList);
            this.pnlDataFileDetail.Controls.Add(this.pnlStandart);
            this.pnlDataFileDetail.Controls.Add(this.pnlPlugins);
            this.pnlDataFileDetail.Controls.Add(this.splEditors);
            this.pnlDataFileDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDataFileDetail.Location = new System.Drawing.Point(0, 0);
            this.pnlDataFileDetail.Name = "pnlDataFileDetail";
            this.pnlDataFileDetail.Size = new System.Drawing.Size(1090, 759);
            this.pnlDataFileDetail.TabIndex = 12;
            // 
            // modelSafeFileList
            // 
            this.modelSafeFileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelSafeFileList.FilterIndex = -1;
            this.modelSafeFileList.Location = new System.Drawing.Point(0, 759);
            this.modelSafeFileList.Name = "modelSafeFileList";
            this.modelSafeFileList.Size = new System.Drawing.Size(1090, 0);
            this.modelSafeFileList.TabIndex = 0;
            this.modelSafeFileList.FilesAdded += new nmProjSettings.nmModelSafeFileListCtl.FilesEventHandler(this.modelSafeFileList_FilesAdded);
            this.modelSafeFileList.FilesRemoved += new nmProjSettings.nmModelSafeFileListCtl.FilesEventHandler(this.modelSafeFileList_FilesRemoved);
            this.modelSafeFileList.FilesChanged += new nmProjSettings.nmModelSafeFileListCtl.FilesEventHandler(this.modelSafeFileList_FilesChanged);
            this.modelSafeFileList.FilesSelected += new nmProjSettings.nmModelSafeFileListCtl.FilesEventHandler(this.modelSafeFileList_FilesSelected);
            // 
            // pnlStandart
            // 
            this.pnlStandart.Controls.Add(this.pnlStdEditors);
            this.pnlStandart.Controls.Add(this.splRefPoint);
            this.pnlStandart.Controls.Add(this.pnlRefPoints);
            this.pnlStandart.Controls.Add(this.webBrowser);
            this.pnlStandart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStandart.Location = new System.Drawing.Point(0, 759);
            this.pnlStandart.Name = "pnlStandart";
            this.pnlStandart.Size = new System.Drawing.Size(1090, 0);
            this.pnlStandart.TabIndex = 8;
            // 
            // pnlStdEditors
            // 
            this.pnlStdEditors.Controls.Add(this.pnlStdEditorsInternal);
            this.pnlStdEditors.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStdEditors.Location = new System.Drawing.Point(0, 0);
            this.pnlStdEditors.Name = "pnlStdEditors";
            this.pnlStdEditors.Size = new System.Drawing.Size(1090, 0);
            this.pnlStdEditors.TabIndex = 11;
            // 
            // pnlStdEditorsInternal
            // 
            this.pnlStdEditorsInternal.Controls.Add(this.dfFileText);
            this.pnlStdEditorsInternal.Controls.Add(this.pnlFileTextEditor);
            this.pnlStdEditorsInternal.Controls.Add(this.XMLTreeEditor);
            this.pnlStdEditorsInternal.Controls.Add(this.nmSSHCommandsEditor);
            this.pnlStdEditorsInternal.Controls.Add(this.pnlFileTemplateCurElemInfo);
            this.pnlStdEditorsInternal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStdEditorsInternal.Location = new System.Drawing.Point(0, 0);
            this.pnlStdEditorsInternal.Name = "pnlStdEditorsInternal";
            this.pnlStdEditorsInternal.Size = new System.Drawing.Size(1090, 0);
            this.pnlStdEditorsInternal.TabIndex = 11;
            // 
            // dfFileText
            // 
            this.dfFileText.BackColor = System.Drawing.SystemColors.Window;
            this.dfFileText.ContextMenuStrip = this.mnuFileText;
            this.dfFileText.CurrentCharIndex = 0;
            this.dfFileText.CurrentLineIndex = 0;
            this.dfFileText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dfFileText.Font = new System.Drawing.Font("Courier New", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dfFileText.ForeColor = System.Drawing.SystemColors.WindowText;
            this.helpProvider.SetHelpKeyword(this.dfFileText, "Setting_project/Auto/Examples.htm");
            this.helpProvider.SetHelpNavigator(this.dfFileText, System.Windows.Forms.HelpNavigator.Topic);
            this.dfFileText.Location = new System.Drawing.Point(0, 28);
            this.dfFileText.Name = "dfFileText";
            this.dfFileText.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.dfFileText.SelectionBackColorInactive = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.dfFileText.SelectionCharIndex = 0;
            this.dfFileText.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dfFileText.SelectionForeColorInactive = System.Drawing.SystemColors.HighlightText;
            this.dfFileText.SelectionLineIndex = 0;
            this.helpProvider.SetShowHelp(this.dfFileText, true);
            this.dfFileText.ShowSpecialSymbols = false;
            this.dfFileText.Size = new System.Drawing.Size(1090, 0);
            this.dfFileText.TabIndex = 7;
            this.dfFileText.SelectionChanged += new nmTextView.nmEventHandler_SelectionChanged(this.dfFileText_SelectionChanged);
            this.dfFileText.MouseGoingThroughElem += new nmTextView.nmEventHandler_MouseGoingThroughElem(this.dfFileText_MouseGoingThroughElem);
            this.dfFileText.MouseDblClick += new nmTextView.nmEventHandler_MouseDblClick(this.dfFileText_MouseDblClick);
            this.dfFileText.Enter += new System.EventHandler(this.dfFileText_Enter);
            this.dfFileText.Leave += new System.EventHandler(this.dfFileText_Leave);
            // 
            // mnuFileText
            // 
            this.mnuFileText.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuFileText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniFtAddParamIn,
            this.mniFtAddParamTransfer,
            this.mniFtAddParamOut,
            this.mniFtAddText,
            this.mniFtAddArray,
            this.menuItem5,
            this.mniFtAddRefPoint,
            this.menuItem3,
            this.mniFtFindText,
            this.menuItem7,
            this.mniFtCopy,
            this.menuItem12,
            this.mniFtProperties});
            this.mnuFileText.Name = "mnuFileText";
            this.mnuFileText.Size = new System.Drawing.Size(234, 244);
            this.mnuFileText.Opening += new System.ComponentModel.CancelEventHandler(this.mnuFileText_Opening);
            this.mnuFileText.Opened += new System.EventHandler(this.mnuFileText_Opened);
            // 
            // mniFtAddParamIn
            // 
            this.mniFtAddParamIn.Name = "mniFtAddParamIn";
            this.mniFtAddParamIn.Size = new System.Drawing.Size(233, 24);
            this.mniFtAddParamIn.Text = "Add Input Parameter";
            this.mniFtAddParamIn.Click += new System.EventHandler(this.mniFtAddParamIn_Click);
            // 
            // mniFtAddParamTransfer
            // 
            this.mniFtAddParamTransfer.Name = "mniFtAddParamTransfer";
            this.mniFtAddParamTransfer.Size = new System.Drawing.Size(233, 24);
            this.mniFtAddParamTransfer.Text = "Add Transfer Parameter";
            this.mniFtAddParamTransfer.Click += new System.EventHandler(this.mniFtAddParamTransfer_Click);
            // 
            // mniFtAddParamOut
            // 
            this.mniFtAddParamOut.Name = "mniFtAddParamOut";
            this.mniFtAddParamOut.Size = new System.Drawing.Size(233, 24);
            this.mniFtAddParamOut.Text = "Add Responses";
            this.mniFtAddParamOut.Click += new System.EventHandler(this.mniFtAddParamOut_Click);
            // 
            // mniFtAddText
            // 
            this.mniFtAddText.Name = "mniFtAddText";
            this.mniFtAddText.Size = new System.Drawing.Size(233, 24);
            this.mniFtAddText.Text = "Add Text";
            this.mniFtAddText.Click += new System.EventHandler(this.mniFtAddText_Click);
            // 
            // mniFtAddArray
            // 
            this.mniFtAddArray.Name = "mniFtAddArray";
            this.mniFtAddArray.Size = new System.Drawing.Size(233, 24);
            this.mniFtAddArray.Text = "Добавить массив";
            this.mniFtAddArray.Click += new System.EventHandler(this.mniFtAddArray_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Name = "menuItem5";
            this.menuItem5.Size = new System.Drawing.Size(230, 6);
            // 
            // mniFtAddRefPoint
            // 
            this.mniFtAddRefPoint.Name = "mniFtAddRefPoint";
            this.mniFtAddRefPoint.Size = new System.Drawing.Size(233, 24);
            this.mniFtAddRefPoint.Text = "Add Reference Point";
            this.mniFtAddRefPoint.Click += new System.EventHandler(this.mniFtAddRefPoint_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Name = "menuItem3";
            this.menuItem3.Size = new System.Drawing.Size(230, 6);
            // 
            // mniFtFindText
            // 
            this.mniFtFindText.Name = "mniFtFindText";
            this.mniFtFindText.Size = new System.Drawing.Size(233, 24);
            this.mniFtFindText.Text = "Find Text";
            this.mniFtFindText.Click += new System.EventHandler(this.mniFtFindText_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Name = "menuItem7";
            this.menuItem7.Size = new System.Drawing.Size(230, 6);
            // 
            // mniFtCopy
            // 
            this.mniFtCopy.Name = "mniFtCopy";
            this.mniFtCopy.Size = new System.Drawing.Size(233, 24);
            this.mniFtCopy.Text = "Copy";
            this.mniFtCopy.Click += new System.EventHandler(this.mniFtCopy_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Name = "menuItem12";
            this.menuItem12.Size = new System.Drawing.Size(230, 6);
            // 
            // mniFtProperties
            // 
            this.mniFtProperties.Name = "mniFtProperties";
            this.mniFtProperties.Size = new System.Drawing.Size(233, 24);
            this.mniFtProperties.Text = "Properties...";
            this.mniFtProperties.Click += new System.EventHandler(this.mniFtProperties_Click);
            // 
            // pnlFileTextEditor
            // 
            this.pnlFileTextEditor.Controls.Add(this.pnlFileTextEditorButtons);
            this.pnlFileTextEditor.Controls.Add(this.dfFileTextEditor);
            this.pnlFileTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFileTextEditor.Location = new System.Drawing.Point(0, 28);
            this.pnlFileTextEditor.Name = "pnlFileTextEditor";
            this.pnlFileTextEditor.Size = new System.Drawing.Size(1090, 0);
            this.pnlFileTextEditor.TabIndex = 7;
            // 
            // pnlFileTextEditorButtons
            // 
            this.pnlFileTextEditorButtons.Controls.Add(this.pbFileTextSave);
            this.pnlFileTextEditorButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFileTextEditorButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlFileTextEditorButtons.Name = "pnlFileTextEditorButtons";
            this.pnlFileTextEditorButtons.Size = new System.Drawing.Size(1090, 40);
            this.pnlFileTextEditorButtons.TabIndex = 7;
            // 
            // pbFileTextSave
            // 
            this.pbFileTextSave.Location = new System.Drawing.Point(0, 0);
            this.pbFileTextSave.Name = "pbFileTextSave";
            this.pbFileTextSave.Size = new System.Drawing.Size(120, 30);
            this.pbFileTextSave.TabIndex = 7;
            this.pbFileTextSave.Text = "Сохранить";
            this.pbFileTextSave.Click += new System.EventHandler(this.pbFileTextSave_Click);
            // 
            // dfFileTextEditor
            // 
            this.dfFileTextEditor.BackColor = System.Drawing.SystemColors.Window;
            this.dfFileTextEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dfFileTextEditor.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dfFileTextEditor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dfFileTextEditor.Location = new System.Drawing.Point(0, 0);
            this.dfFileTextEditor.Multiline = true;
            this.dfFileTextEditor.Name = "dfFileTextEditor";
            this.dfFileTextEditor.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.dfFileTextEditor.Size = new System.Drawing.Size(1090, 0);
            this.dfFileTextEditor.TabIndex = 7;
            // 
            // XMLTreeEditor
            // 
            this.XMLTreeEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.XMLTreeEditor.Location = new System.Drawing.Point(0, 28);
            this.XMLTreeEditor.Margin = new System.Windows.Forms.Padding(4);
            this.XMLTreeEditor.Name = "XMLTreeEditor";
            this.XMLTreeEditor.Size = new System.Drawing.Size(1090, 0);
            this.XMLTreeEditor.TabIndex = 9;
            this.XMLTreeEditor.Visible = false;
            this.XMLTreeEditor.OnCreateXMLParam += new nmWinControls.nmEventHandlerOnCreateXMLParam(this.XMLTreeEditor_OnCreateXMLParam);
            this.XMLTreeEditor.SelectionChanged += new nmEventHandler_SelectionChanged(this.XMLTreeEditor_SelectionChanged);
            this.XMLTreeEditor.MouseGoingThroughElem += new nmEventHandler_MouseGoingThroughElem(this.XMLTreeEditor_MouseGoingThroughElem);
            // 
            // nmSSHCommandsEditor
            // 
            this.nmSSHCommandsEditor.BackColor = System.Drawing.SystemColors.Control;
            this.nmSSHCommandsEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.nmSSHCommandsEditor, "RemoteComputation/RemoteComputation.htm#image006");
            this.helpProvider.SetHelpNavigator(this.nmSSHCommandsEditor, System.Windows.Forms.HelpNavigator.Topic);
            this.nmSSHCommandsEditor.Location = new System.Drawing.Point(0, 28);
            this.nmSSHCommandsEditor.Margin = new System.Windows.Forms.Padding(4);
            this.nmSSHCommandsEditor.Name = "nmSSHCommandsEditor";
            this.helpProvider.SetShowHelp(this.nmSSHCommandsEditor, true);
            this.nmSSHCommandsEditor.Size = new System.Drawing.Size(1090, 0);
            this.nmSSHCommandsEditor.TabIndex = 7;
            this.nmSSHCommandsEditor.Visible = false;
            // 
            // pnlFileTemplateCurElemInfo
            // 
            this.pnlFileTemplateCurElemInfo.BackColor = System.Drawing.SystemColors.Control;
            this.pnlFileTemplateCurElemInfo.Controls.Add(this.lblFileTemplateCurElemInfo);
            this.pnlFileTemplateCurElemInfo.Controls.Add(this.lblFileTemplateCurElemName);
            this.pnlFileTemplateCurElemInfo.Controls.Add(this.lblFileTemplateInfoRightDelimiter);
            this.pnlFileTemplateCurElemInfo.Controls.Add(this.pbShowSpecialSymbols);
            this.pnlFileTemplateCurElemInfo.Controls.Add(this.lblFileTemplateInfoLeftDelimiter);
            this.pnlFileTemplateCurElemInfo.Controls.Add(this.lblFileTemplateInfoLeftOffset);
            this.pnlFileTemplateCurElemInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFileTemplateCurElemInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlFileTemplateCurElemInfo.Name = "pnlFileTemplateCurElemInfo";
            this.pnlFileTemplateCurElemInfo.Size = new System.Drawing.Size(1090, 28);
            this.pnlFileTemplateCurElemInfo.TabIndex = 10;
            // 
            // lblFileTemplateCurElemInfo
            // 
            this.lblFileTemplateCurElemInfo.AutoSize = true;
            this.lblFileTemplateCurElemInfo.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileTemplateCurElemInfo.Location = new System.Drawing.Point(292, 0);
            this.lblFileTemplateCurElemInfo.Name = "lblFileTemplateCurElemInfo";
            this.lblFileTemplateCurElemInfo.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.lblFileTemplateCurElemInfo.Size = new System.Drawing.Size(182, 20);
            this.lblFileTemplateCurElemInfo.TabIndex = 10;
            this.lblFileTemplateCurElemInfo.Text = "lblFileTemplateCurElemInfo";
            // 
            // lblFileTemplateCurElemName
            // 
            this.lblFileTemplateCurElemName.AutoSize = true;
            this.lblFileTemplateCurElemName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileTemplateCurElemName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblFileTemplateCurElemName.Location = new System.Drawing.Point(70, 0);
            this.lblFileTemplateCurElemName.Name = "lblFileTemplateCurElemName";
            this.lblFileTemplateCurElemName.Padding = new System.Windows.Forms.Padding(3, 3, 0, 0);
            this.lblFileTemplateCurElemName.Size = new System.Drawing.Size(222, 20);
            this.lblFileTemplateCurElemName.TabIndex = 11;
            this.lblFileTemplateCurElemName.Text = "lblFileTemplateCurElemName";
            // 
            // lblFileTemplateInfoRightDelimiter
            // 
            this.lblFileTemplateInfoRightDelimiter.BackColor = System.Drawing.Color.Gainsboro;
            this.lblFileTemplateInfoRightDelimiter.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileTemplateInfoRightDelimiter.Location = new System.Drawing.Point(68, 0);
            this.lblFileTemplateInfoRightDelimiter.Name = "lblFileTemplateInfoRightDelimiter";
            this.lblFileTemplateInfoRightDelimiter.Size = new System.Drawing.Size(2, 28);
            this.lblFileTemplateInfoRightDelimiter.TabIndex = 18;
            // 
            // pbShowSpecialSymbols
            // 
            this.pbShowSpecialSymbols.Dock = System.Windows.Forms.DockStyle.Left;
            this.pbShowSpecialSymbols.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.pbShowSpecialSymbols.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbShowSpecialSymbols.Image = global::nmProjSettings.Properties.Resources.tab;
            this.pbShowSpecialSymbols.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pbShowSpecialSymbols.Location = new System.Drawing.Point(44, 0);
            this.pbShowSpecialSymbols.Name = "pbShowSpecialSymbols";
            this.pbShowSpecialSymbols.Size = new System.Drawing.Size(24, 28);
            this.pbShowSpecialSymbols.TabIndex = 12;
            this.pbShowSpecialSymbols.UseVisualStyleBackColor = true;
            this.pbShowSpecialSymbols.Click += new System.EventHandler(this.pbShowSpecialSymbols_Click);
            // 
            // lblFileTemplateInfoLeftDelimiter
            // 
            this.lblFileTemplateInfoLeftDelimiter.BackColor = System.Drawing.Color.Gainsboro;
            this.lblFileTemplateInfoLeftDelimiter.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileTemplateInfoLeftDelimiter.Location = new System.Drawing.Point(42, 0);
            this.lblFileTemplateInfoLeftDelimiter.Name = "lblFileTemplateInfoLeftDelimiter";
            this.lblFileTemplateInfoLeftDelimiter.Size = new System.Drawing.Size(2, 28);
            this.lblFileTemplateInfoLeftDelimiter.TabIndex = 17;
            // 
            // lblFileTemplateInfoLeftOffset
            // 
            this.lblFileTemplateInfoLeftOffset.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFileTemplateInfoLeftOffset.Location = new System.Drawing.Point(0, 0);
            this.lblFileTemplateInfoLeftOffset.Name = "lblFileTemplateInfoLeftOffset";
            this.lblFileTemplateInfoLeftOffset.Size = new System.Drawing.Size(42, 28);
            this.lblFileTemplateInfoLeftOffset.TabIndex = 13;
            // 
            // splRefPoint
            // 
            this.splRefPoint.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.splRefPoint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splRefPoint.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.splRefPoint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splRefPoint.Location = new System.Drawing.Point(0, -124);
            this.splRefPoint.Name = "splRefPoint";
            this.splRefPoint.Size = new System.Drawing.Size(1090, 3);
            this.splRefPoint.TabIndex = 8;
            this.splRefPoint.TabStop = false;
            // 
            // pnlRefPoints
            // 
            this.pnlRefPoints.BackColor = System.Drawing.SystemColors.Window;
            this.pnlRefPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlRefPoints.Controls.Add(this.splitContainer1);
            this.pnlRefPoints.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlRefPoints.Location = new System.Drawing.Point(0, -121);
            this.pnlRefPoints.Name = "pnlRefPoints";
            this.pnlRefPoints.Size = new System.Drawing.Size(1090, 121);
            this.pnlRefPoints.TabIndex = 3;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstRefPoint);
            this.splitContainer1.Panel1.Controls.Add(this.lblRefPoint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pictureBoxChart);
            this.splitContainer1.Panel2.Controls.Add(this.lblLinks);
            this.splitContainer1.Size = new System.Drawing.Size(1086, 117);
            this.splitContainer1.SplitterDistance = 568;
            this.splitContainer1.TabIndex = 6;
            // 
            // lstRefPoint
            // 
            this.lstRefPoint.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstRefPoint.ContextMenuStrip = this.mnuRefPointList;
            this.lstRefPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstRefPoint.IntegralHeight = false;
            this.lstRefPoint.ItemHeight = 16;
            this.lstRefPoint.Location = new System.Drawing.Point(0, 27);
            this.lstRefPoint.Name = "lstRefPoint";
            this.lstRefPoint.ScrollAlwaysVisible = true;
            this.helpProvider.SetShowHelp(this.lstRefPoint, false);
            this.lstRefPoint.Size = new System.Drawing.Size(568, 90);
            this.lstRefPoint.TabIndex = 5;
            this.lstRefPoint.SelectedIndexChanged += new System.EventHandler(this.lstRefPoint_SelectedIndexChanged);
            this.lstRefPoint.Enter += new System.EventHandler(this.lstRefPoint_Enter);
            this.lstRefPoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstRefPoint_MouseDown);
            // 
            // mnuRefPointList
            // 
            this.mnuRefPointList.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuRefPointList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniLvRemove,
            this.mniLvClear,
            this.menuItem4,
            this.mniLvProps});
            this.mnuRefPointList.Name = "mnuRefPointList";
            this.mnuRefPointList.Size = new System.Drawing.Size(146, 82);
            // 
            // mniLvRemove
            // 
            this.mniLvRemove.Name = "mniLvRemove";
            this.mniLvRemove.Size = new System.Drawing.Size(145, 24);
            this.mniLvRemove.Text = "&Remove";
            this.mniLvRemove.Click += new System.EventHandler(this.mniLvRemove_Click);
            // 
            // mniLvClear
            // 
            this.mniLvClear.Name = "mniLvClear";
            this.mniLvClear.Size = new System.Drawing.Size(145, 24);
            this.mniLvClear.Text = "&Clear";
            this.mniLvClear.Click += new System.EventHandler(this.mniLvClear_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Name = "menuItem4";
            this.menuItem4.Size = new System.Drawing.Size(142, 6);
            // 
            // mniLvProps
            // 
            this.mniLvProps.Name = "mniLvProps";
            this.mniLvProps.Size = new System.Drawing.Size(145, 24);
            this.mniLvProps.Text = "&Properties";
            this.mniLvProps.Click += new System.EventHandler(this.mniLvProps_Click);
            // 
            // lblRefPoint
            // 
            this.lblRefPoint.BackColor = System.Drawing.SystemColors.Control;
            this.lblRefPoint.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblRefPoint.Location = new System.Drawing.Point(0, 0);
            this.lblRefPoint.Name = "lblRefPoint";
            this.lblRefPoint.Size = new System.Drawing.Size(568, 27);
            this.lblRefPoint.TabIndex = 4;
            this.lblRefPoint.Text = "Ссылочные строки";
            // 
            // pictureBoxChart
            // 
            this.pictureBoxChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxChart.Location = new System.Drawing.Point(0, 27);
            this.pictureBoxChart.Name = "pictureBoxChart";
            this.pictureBoxChart.Size = new System.Drawing.Size(514, 90);
            this.pictureBoxChart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBoxChart.TabIndex = 0;
            this.pictureBoxChart.TabStop = false;
            // 
            // lblLinks
            // 
            this.lblLinks.BackColor = System.Drawing.SystemColors.Control;
            this.lblLinks.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLinks.Location = new System.Drawing.Point(0, 0);
            this.lblLinks.Name = "lblLinks";
            this.lblLinks.Size = new System.Drawing.Size(514, 27);
            this.lblLinks.TabIndex = 5;
            this.lblLinks.Text = "Связи";
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1090, 20);
            this.webBrowser.TabIndex = 11;
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            // 
            // pnlPlugins
            // 
            this.pnlPlugins.BackColor = System.Drawing.SystemColors.Control;
            this.pnlPlugins.Controls.Add(this.ConnectionAPIEditor);
            this.pnlPlugins.Controls.Add(this.PythonEditor);
            this.pnlPlugins.Controls.Add(this.KOMPASEditor);
            this.pnlPlugins.Controls.Add(this.NXEditor);
            this.pnlPlugins.Controls.Add(this.ANSYSeditor);
            this.pnlPlugins.Controls.Add(this.FVXMLParamsList);
            this.pnlPlugins.Controls.Add(this.Flow3DEditor);
            this.pnlPlugins.Controls.Add(this.ExcelEditor);
            this.pnlPlugins.Controls.Add(this.SWEditor);
            this.pnlPlugins.Controls.Add(this.nmCreoModel);
            this.pnlPlugins.Controls.Add(this.LoopEditor);
            this.pnlPlugins.Controls.Add(this.nmMATLABctl);
            this.pnlPlugins.Controls.Add(this.nmMathcadParamsCtl);
            this.pnlPlugins.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPlugins.Location = new System.Drawing.Point(0, 8);
            this.pnlPlugins.Name = "pnlPlugins";
            this.pnlPlugins.Size = new System.Drawing.Size(1090, 751);
            this.pnlPlugins.TabIndex = 11;
            // 
            // ConnectionAPIEditor
            // 
            this.ConnectionAPIEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConnectionAPIEditor.Location = new System.Drawing.Point(0, 0);
            this.ConnectionAPIEditor.Margin = new System.Windows.Forms.Padding(4);
            this.ConnectionAPIEditor.Name = "ConnectionAPIEditor";
            this.ConnectionAPIEditor.Size = new System.Drawing.Size(1090, 751);
            this.ConnectionAPIEditor.TabIndex = 10;
            // 
            // PythonEditor
            // 
            this.PythonEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PythonEditor.Location = new System.Drawing.Point(0, 0);
            this.PythonEditor.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PythonEditor.Name = "PythonEditor";
            this.PythonEditor.Size = new System.Drawing.Size(1090, 751);
            this.PythonEditor.TabIndex = 9;
            this.PythonEditor.Visible = false;
            // 
            // KOMPASEditor
            // 
            this.KOMPASEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KOMPASEditor.Location = new System.Drawing.Point(0, 0);
            this.KOMPASEditor.Margin = new System.Windows.Forms.Padding(4);
            this.KOMPASEditor.Name = "KOMPASEditor";
            this.KOMPASEditor.Size = new System.Drawing.Size(1090, 751);
            this.KOMPASEditor.TabIndex = 8;
            this.KOMPASEditor.Visible = false;
            // 
            // NXEditor
            // 
            this.NXEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NXEditor.Location = new System.Drawing.Point(0, 0);
            this.NXEditor.Margin = new System.Windows.Forms.Padding(4);
            this.NXEditor.Name = "NXEditor";
            this.NXEditor.Size = new System.Drawing.Size(1090, 751);
            this.NXEditor.TabIndex = 7;
            this.NXEditor.Visible = false;
            // 
            // ANSYSeditor
            // 
            this.ANSYSeditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ANSYSeditor.Location = new System.Drawing.Point(0, 0);
            this.ANSYSeditor.Name = "ANSYSeditor";
            this.ANSYSeditor.Size = new System.Drawing.Size(1090, 751);
            this.ANSYSeditor.TabIndex = 3;
            this.ANSYSeditor.Visible = false;
            // 
            // FVXMLParamsList
            // 
            this.FVXMLParamsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FVXMLParamsList.Location = new System.Drawing.Point(0, 0);
            this.FVXMLParamsList.Name = "FVXMLParamsList";
            this.FVXMLParamsList.Size = new System.Drawing.Size(1090, 751);
            this.FVXMLParamsList.TabIndex = 2;
            this.FVXMLParamsList.Visible = false;
            // 
            // Flow3DEditor
            // 
            this.Flow3DEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Flow3DEditor.Location = new System.Drawing.Point(0, 0);
            this.Flow3DEditor.Name = "Flow3DEditor";
            this.Flow3DEditor.Size = new System.Drawing.Size(1090, 751);
            this.Flow3DEditor.TabIndex = 2;
            this.Flow3DEditor.Visible = false;
            // 
            // ExcelEditor
            // 
            this.ExcelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExcelEditor.Location = new System.Drawing.Point(0, 0);
            this.ExcelEditor.Name = "ExcelEditor";
            this.ExcelEditor.Size = new System.Drawing.Size(1090, 751);
            this.ExcelEditor.TabIndex = 1;
            this.ExcelEditor.Visible = false;
            // 
            // SWEditor
            // 
            this.SWEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SWEditor.Location = new System.Drawing.Point(0, 0);
            this.SWEditor.Name = "SWEditor";
            this.SWEditor.Size = new System.Drawing.Size(1090, 751);
            this.SWEditor.TabIndex = 0;
            this.SWEditor.Visible = false;
            // 
            // nmCreoModel
            // 
            this.nmCreoModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmCreoModel.Location = new System.Drawing.Point(0, 0);
            this.nmCreoModel.Margin = new System.Windows.Forms.Padding(4);
            this.nmCreoModel.Name = "nmCreoModel";
            this.nmCreoModel.Size = new System.Drawing.Size(1090, 751);
            this.nmCreoModel.TabIndex = 4;
            this.nmCreoModel.Visible = false;
            // 
            // LoopEditor
            // 
            this.LoopEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LoopEditor.Location = new System.Drawing.Point(0, 0);
            this.LoopEditor.Margin = new System.Windows.Forms.Padding(4);
            this.LoopEditor.Name = "LoopEditor";
            this.LoopEditor.Size = new System.Drawing.Size(1090, 751);
            this.LoopEditor.TabIndex = 1;
            this.LoopEditor.Visible = false;
            // 
            // nmMATLABctl
            // 
            this.nmMATLABctl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmMATLABctl.Location = new System.Drawing.Point(0, 0);
            this.nmMATLABctl.Margin = new System.Windows.Forms.Padding(4);
            this.nmMATLABctl.Name = "nmMATLABctl";
            this.nmMATLABctl.Size = new System.Drawing.Size(1090, 751);
            this.nmMATLABctl.TabIndex = 6;
            this.nmMATLABctl.Visible = false;
            // 
            // nmMathcadParamsCtl
            // 
            this.nmMathcadParamsCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmMathcadParamsCtl.Location = new System.Drawing.Point(0, 0);
            this.nmMathcadParamsCtl.Margin = new System.Windows.Forms.Padding(4);
            this.nmMathcadParamsCtl.Name = "nmMathcadParamsCtl";
            this.nmMathcadParamsCtl.Size = new System.Drawing.Size(1090, 751);
            this.nmMathcadParamsCtl.TabIndex = 5;
            this.nmMathcadParamsCtl.Visible = false;
            // 
            // splEditors
            // 
            this.splEditors.BackColor = System.Drawing.SystemColors.Control;
            this.splEditors.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splEditors.Dock = System.Windows.Forms.DockStyle.Top;
            this.splEditors.Location = new System.Drawing.Point(0, 0);
            this.splEditors.Name = "splEditors";
            this.splEditors.Size = new System.Drawing.Size(1090, 8);
            this.splEditors.TabIndex = 12;
            this.splEditors.TabStop = false;
            // 
            // tbpAllParams
            // 
            this.tbpAllParams.Controls.Add(this.splitContainerAllParams);
            this.tbpAllParams.Location = new System.Drawing.Point(4, 25);
            this.tbpAllParams.Name = "tbpAllParams";
            this.tbpAllParams.Padding = new System.Windows.Forms.Padding(3);
            this.tbpAllParams.Size = new System.Drawing.Size(1092, 761);
            this.tbpAllParams.TabIndex = 6;
            this.tbpAllParams.Text = "Все параметры";
            this.tbpAllParams.UseVisualStyleBackColor = true;
            // 
            // splitContainerAllParams
            // 
            this.splitContainerAllParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAllParams.Location = new System.Drawing.Point(3, 3);
            this.splitContainerAllParams.Name = "splitContainerAllParams";
            this.splitContainerAllParams.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerAllParams.Panel2
            // 
            this.splitContainerAllParams.Panel2.Controls.Add(this.pbSplitContainerAllParamsPanelsChange);
            this.splitContainerAllParams.Panel2.Controls.Add(this.rbAllParams);
            this.splitContainerAllParams.Panel2.Controls.Add(this.grdAllParams);
            this.splitContainerAllParams.Panel2.Controls.Add(this.rbAllParamsOnlyOut);
            this.splitContainerAllParams.Panel2.Controls.Add(this.rbAllParamsOnlyIn);
            this.splitContainerAllParams.Size = new System.Drawing.Size(1086, 755);
            this.splitContainerAllParams.SplitterDistance = 224;
            this.splitContainerAllParams.TabIndex = 1;
            // 
            // pbSplitContainerAllParamsPanelsChange
            // 
            this.pbSplitContainerAllParamsPanelsChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbSplitContainerAllParamsPanelsChange.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbSplitContainerAllParamsPanelsChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbSplitContainerAllParamsPanelsChange.Image = global::nmProjSettings.Properties.Resources.Refresh;
            this.pbSplitContainerAllParamsPanelsChange.Location = new System.Drawing.Point(0, 499);
            this.pbSplitContainerAllParamsPanelsChange.Name = "pbSplitContainerAllParamsPanelsChange";
            this.pbSplitContainerAllParamsPanelsChange.Size = new System.Drawing.Size(22, 22);
            this.pbSplitContainerAllParamsPanelsChange.TabIndex = 1;
            this.pbSplitContainerAllParamsPanelsChange.UseVisualStyleBackColor = true;
            this.pbSplitContainerAllParamsPanelsChange.Click += new System.EventHandler(this.pbSplitContainerAllParamsPanelsChange_Click);
            // 
            // rbAllParams
            // 
            this.rbAllParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAllParams.Checked = true;
            this.rbAllParams.Location = new System.Drawing.Point(347, 500);
            this.rbAllParams.Name = "rbAllParams";
            this.rbAllParams.Size = new System.Drawing.Size(110, 22);
            this.rbAllParams.TabIndex = 4;
            this.rbAllParams.TabStop = true;
            this.rbAllParams.Text = "все";
            this.rbAllParams.UseVisualStyleBackColor = true;
            this.rbAllParams.CheckedChanged += new System.EventHandler(this.rbAllParams_CheckedChanged);
            // 
            // grdAllParams
            // 
            this.grdAllParams.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAllParams.CurrentParam = null;
            this.grdAllParams.Location = new System.Drawing.Point(0, 0);
            this.grdAllParams.Name = "grdAllParams";
            this.grdAllParams.ReadOnly = false;
            this.grdAllParams.ShowingParamFilter = nmProjSettings.iosoProjParamsGridCtl.ShowingParamFilters.All;
            this.grdAllParams.Size = new System.Drawing.Size(1086, 495);
            this.grdAllParams.TabIndex = 0;
            this.grdAllParams.CurrentParamChanged += new nmProjSettings.iosoProjParamsGridCtl.CurrentParamChangedEventHandler(this.grdAllParams_CurrentParamChanged);
            this.grdAllParams.CurrentParamDataChanged += new System.EventHandler(this.grdAllParams_CurrentParamDataChanged);
            // 
            // rbAllParamsOnlyOut
            // 
            this.rbAllParamsOnlyOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAllParamsOnlyOut.Location = new System.Drawing.Point(183, 500);
            this.rbAllParamsOnlyOut.Name = "rbAllParamsOnlyOut";
            this.rbAllParamsOnlyOut.Size = new System.Drawing.Size(169, 22);
            this.rbAllParamsOnlyOut.TabIndex = 3;
            this.rbAllParamsOnlyOut.Text = "только выходы";
            this.rbAllParamsOnlyOut.UseVisualStyleBackColor = true;
            this.rbAllParamsOnlyOut.CheckedChanged += new System.EventHandler(this.rbAllParamsOnlyOut_CheckedChanged);
            // 
            // rbAllParamsOnlyIn
            // 
            this.rbAllParamsOnlyIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.rbAllParamsOnlyIn.Location = new System.Drawing.Point(33, 500);
            this.rbAllParamsOnlyIn.Name = "rbAllParamsOnlyIn";
            this.rbAllParamsOnlyIn.Size = new System.Drawing.Size(144, 22);
            this.rbAllParamsOnlyIn.TabIndex = 2;
            this.rbAllParamsOnlyIn.Text = "только входы";
            this.rbAllParamsOnlyIn.UseVisualStyleBackColor = true;
            this.rbAllParamsOnlyIn.CheckedChanged += new System.EventHandler(this.rbAllParamsOnlyIn_CheckedChanged);
            // 
            // tbpInputList
            // 
            this.tbpInputList.Controls.Add(this.grdInput);
            this.tbpInputList.ImageIndex = 2;
            this.tbpInputList.Location = new System.Drawing.Point(4, 25);
            this.tbpInputList.Name = "tbpInputList";
            this.tbpInputList.Size = new System.Drawing.Size(1092, 761);
            this.tbpInputList.TabIndex = 2;
            this.tbpInputList.Text = "Входные параметры";
            this.tbpInputList.Visible = false;
            // 
            // grdInput
            // 
            this.grdInput.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.grdInput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdInput.CellAutoWidth = false;
            this.grdInput.ColumnArr = null;
            this.grdInput.CurrentRowIndex = -1;
            this.grdInput.CursorHighLight = true;
            this.grdInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdInput.FlagsOfUserOperationsEnabled = 6588;
            this.grdInput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdInput.FormatsArr = null;
            this.grdInput.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdInput.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdInput.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdInput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdInput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.grdInput.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdInput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdInput.HeaderOrientation = nmShared.nmGridHeaderOrientation.Vertical;
            this.grdInput.HeaderStyle = nmShared.nmGridHeaderStyle.Normal;
            this.grdInput.Location = new System.Drawing.Point(0, 0);
            this.grdInput.Maxs = null;
            this.grdInput.MenuImageList = null;
            this.grdInput.Mins = null;
            this.grdInput.Name = "grdInput";
            this.grdInput.Redraw = true;
            this.grdInput.ScrollPosH = 0;
            this.grdInput.ScrollPosV = 0;
            this.grdInput.Size = new System.Drawing.Size(1092, 761);
            this.grdInput.SortColumnIndex = -1;
            this.grdInput.SortDirection = nmShared.nmGridSortDirection.None;
            this.grdInput.TabIndex = 0;
            this.grdInput.TextCaption = "";
            this.grdInput.TextVisible = false;
            this.grdInput.ValueArr = null;
            this.grdInput.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdInput.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdInput.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdInput.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdInput_ColumnInfoChange);
            this.grdInput.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdInput.IsMainVerbEnabled += new nmGrid.nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
            // 
            // tbpOutputList
            // 
            this.tbpOutputList.Controls.Add(this.grdOutput);
            this.tbpOutputList.ImageIndex = 3;
            this.tbpOutputList.Location = new System.Drawing.Point(4, 25);
            this.tbpOutputList.Name = "tbpOutputList";
            this.tbpOutputList.Size = new System.Drawing.Size(1092, 761);
            this.tbpOutputList.TabIndex = 3;
            this.tbpOutputList.Text = "Отклики";
            this.tbpOutputList.Visible = false;
            // 
            // grdOutput
            // 
            this.grdOutput.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.grdOutput.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdOutput.CellAutoWidth = false;
            this.grdOutput.ColumnArr = null;
            this.grdOutput.CurrentRowIndex = -1;
            this.grdOutput.CursorHighLight = true;
            this.grdOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdOutput.FlagsOfUserOperationsEnabled = 6588;
            this.grdOutput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdOutput.FormatsArr = null;
            this.grdOutput.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdOutput.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdOutput.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdOutput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdOutput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdOutput.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdOutput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdOutput.HeaderOrientation = nmShared.nmGridHeaderOrientation.Vertical;
            this.grdOutput.HeaderStyle = nmShared.nmGridHeaderStyle.Normal;
            this.grdOutput.Location = new System.Drawing.Point(0, 0);
            this.grdOutput.Maxs = null;
            this.grdOutput.MenuImageList = null;
            this.grdOutput.Mins = null;
            this.grdOutput.Name = "grdOutput";
            this.grdOutput.Redraw = true;
            this.grdOutput.ScrollPosH = 0;
            this.grdOutput.ScrollPosV = 0;
            this.grdOutput.Size = new System.Drawing.Size(1092, 761);
            this.grdOutput.SortColumnIndex = -1;
            this.grdOutput.SortDirection = nmShared.nmGridSortDirection.None;
            this.grdOutput.TabIndex = 0;
            this.grdOutput.TextCaption = "";
            this.grdOutput.TextVisible = false;
            this.grdOutput.ValueArr = null;
            this.grdOutput.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
            this.grdOutput.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grds_AfterRowEditEnd);
            this.grdOutput.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
            this.grdOutput.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdOutput_ColumnInfoChange);
            this.grdOutput.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdOutput.IsMainVerbEnabled += new nmGrid.nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
            // 
            // tbpTask
            // 
            this.tbpTask.Controls.Add(this.taskSettings);
            this.tbpTask.Location = new System.Drawing.Point(4, 25);
            this.tbpTask.Name = "tbpTask";
            this.tbpTask.Size = new System.Drawing.Size(1092, 761);
            this.tbpTask.TabIndex = 9;
            this.tbpTask.Text = "Формулы";
            this.tbpTask.UseVisualStyleBackColor = true;
            // 
            // taskSettings
            // 
            this.taskSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskSettings.IsDirty = false;
            this.taskSettings.Location = new System.Drawing.Point(0, 0);
            this.taskSettings.MenuImageList = null;
            this.taskSettings.Name = "taskSettings";
            this.taskSettings.SelectedTaskIndex = -1;
            this.taskSettings.Size = new System.Drawing.Size(1092, 761);
            this.taskSettings.TabIndex = 0;
            this.taskSettings.ViewMode = nmTaskSetting.nmParameters.ViewModes.ProjectSetting;
            // 
            // tbpCPU
            // 
            this.tbpCPU.Controls.Add(this.modelsProcesses);
            this.tbpCPU.Controls.Add(this.splitterCPU);
            this.tbpCPU.Controls.Add(this.pnlLocator);
            this.tbpCPU.Controls.Add(this.pnlCpuUnknown);
            this.tbpCPU.Location = new System.Drawing.Point(4, 25);
            this.tbpCPU.Name = "tbpCPU";
            this.tbpCPU.Size = new System.Drawing.Size(1092, 761);
            this.tbpCPU.TabIndex = 4;
            this.tbpCPU.Text = "Параллельные процессы";
            // 
            // modelsProcesses
            // 
            this.modelsProcesses.AutoScroll = true;
            this.modelsProcesses.Controls.Add(this.panel6);
            this.modelsProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelsProcesses.Location = new System.Drawing.Point(0, 69);
            this.modelsProcesses.MaxProcesses = 1;
            this.modelsProcesses.Name = "modelsProcesses";
            this.modelsProcesses.ReadOnly = false;
            this.modelsProcesses.SelectedConnectionID = null;
            this.modelsProcesses.SelectedModelID = ((uint)(0u));
            this.modelsProcesses.Size = new System.Drawing.Size(1092, 364);
            this.modelsProcesses.TabIndex = 20;
            this.modelsProcesses.MaxProcessesLimitChanged += new System.EventHandler(this.modelsProcesses_MaxProcessesLimitChanged);
            this.modelsProcesses.ProjInfoChanged += new System.EventHandler(this.modelsProcesses_ProjInfoChanged);
            this.modelsProcesses.SelectedConnectionChanged += new System.EventHandler(this.modelsProcesses_SelectedConnectionChanged);
            this.modelsProcesses.SelectedModelChanged += new nmProjSettings.lornetroModelsProcessesCtl.SelectedModelChangedEventHandler(this.modelsProcesses_SelectedModelChanged);
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel6.Location = new System.Drawing.Point(1267, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(8, 343);
            this.panel6.TabIndex = 21;
            // 
            // splitterCPU
            // 
            this.splitterCPU.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterCPU.Location = new System.Drawing.Point(0, 433);
            this.splitterCPU.Name = "splitterCPU";
            this.splitterCPU.Size = new System.Drawing.Size(1092, 10);
            this.splitterCPU.TabIndex = 15;
            this.splitterCPU.TabStop = false;
            // 
            // pnlLocator
            // 
            this.pnlLocator.Controls.Add(this.agentLocator);
            this.pnlLocator.Controls.Add(this.label3);
            this.pnlLocator.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlLocator.Location = new System.Drawing.Point(0, 443);
            this.pnlLocator.Name = "pnlLocator";
            this.pnlLocator.Size = new System.Drawing.Size(1092, 318);
            this.pnlLocator.TabIndex = 16;
            // 
            // agentLocator
            // 
            this.agentLocator.AutoRefresh = false;
            this.agentLocator.DesignTimeActive = false;
            this.agentLocator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.agentLocator.Location = new System.Drawing.Point(0, 19);
            this.agentLocator.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.agentLocator.MinimumSize = new System.Drawing.Size(400, 0);
            this.agentLocator.MultiCheckMode = false;
            this.agentLocator.Name = "agentLocator";
            this.agentLocator.PingUnlimited = false;
            this.agentLocator.SelectedHostID = null;
            this.agentLocator.ShowPropertiesMode = false;
            this.agentLocator.Size = new System.Drawing.Size(1092, 299);
            this.agentLocator.TabIndex = 14;
            this.agentLocator.TileMode = false;
            this.agentLocator.AfterValueChange += new nmEventHandlerAfterValueChange(this.agentLocator_AfterValueChange);
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(1092, 19);
            this.label3.TabIndex = 85;
            this.label3.Text = "Соединения: Активные";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlCpuUnknown
            // 
            this.pnlCpuUnknown.Controls.Add(this.lblMaxNodeVal);
            this.pnlCpuUnknown.Controls.Add(this.lblCalcNodesUsedCount);
            this.pnlCpuUnknown.Controls.Add(this.lblCalcNodesUsedCountCaption);
            this.pnlCpuUnknown.Controls.Add(this.cbxCoreLoadModeAdaptive);
            this.pnlCpuUnknown.Controls.Add(this.pbSaveCPUProfile);
            this.pnlCpuUnknown.Controls.Add(this.pbLoadCPUProfile);
            this.pnlCpuUnknown.Controls.Add(this.label1);
            this.pnlCpuUnknown.Controls.Add(this.label2);
            this.pnlCpuUnknown.Controls.Add(this.lblNotSetCalcPointNum);
            this.pnlCpuUnknown.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlCpuUnknown.Location = new System.Drawing.Point(0, 0);
            this.pnlCpuUnknown.Name = "pnlCpuUnknown";
            this.pnlCpuUnknown.Size = new System.Drawing.Size(1092, 69);
            this.pnlCpuUnknown.TabIndex = 13;
            // 
            // lblMaxNodeVal
            // 
            this.lblMaxNodeVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblMaxNodeVal.Location = new System.Drawing.Point(478, 8);
            this.lblMaxNodeVal.Name = "lblMaxNodeVal";
            this.lblMaxNodeVal.Size = new System.Drawing.Size(56, 23);
            this.lblMaxNodeVal.TabIndex = 10;
            this.lblMaxNodeVal.Text = "32";
            // 
            // lblCalcNodesUsedCount
            // 
            this.lblCalcNodesUsedCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblCalcNodesUsedCount.ForeColor = System.Drawing.Color.Green;
            this.lblCalcNodesUsedCount.Location = new System.Drawing.Point(873, 8);
            this.lblCalcNodesUsedCount.Name = "lblCalcNodesUsedCount";
            this.lblCalcNodesUsedCount.Size = new System.Drawing.Size(59, 28);
            this.lblCalcNodesUsedCount.TabIndex = 43;
            this.lblCalcNodesUsedCount.Text = "32";
            // 
            // lblCalcNodesUsedCountCaption
            // 
            this.lblCalcNodesUsedCountCaption.Location = new System.Drawing.Point(542, 7);
            this.lblCalcNodesUsedCountCaption.Name = "lblCalcNodesUsedCountCaption";
            this.lblCalcNodesUsedCountCaption.Size = new System.Drawing.Size(344, 26);
            this.lblCalcNodesUsedCountCaption.TabIndex = 42;
            this.lblCalcNodesUsedCountCaption.Text = "Заданно параллельных процессов:";
            this.lblCalcNodesUsedCountCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxCoreLoadModeAdaptive
            // 
            this.cbxCoreLoadModeAdaptive.AutoSize = true;
            this.cbxCoreLoadModeAdaptive.Checked = true;
            this.cbxCoreLoadModeAdaptive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCoreLoadModeAdaptive.Location = new System.Drawing.Point(89, 38);
            this.cbxCoreLoadModeAdaptive.Name = "cbxCoreLoadModeAdaptive";
            this.cbxCoreLoadModeAdaptive.Size = new System.Drawing.Size(572, 21);
            this.cbxCoreLoadModeAdaptive.TabIndex = 0;
            this.cbxCoreLoadModeAdaptive.Text = "Динамическая минимизация эффективного количества параллельных процессов";
            this.cbxCoreLoadModeAdaptive.CheckedChanged += new System.EventHandler(this.cbxCoreLoadModeAdaptive_CheckedChanged);
            // 
            // pbSaveCPUProfile
            // 
            this.pbSaveCPUProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbSaveCPUProfile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pbSaveCPUProfile.FlatAppearance.BorderSize = 0;
            this.pbSaveCPUProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.helpProvider.SetHelpKeyword(this.pbSaveCPUProfile, "Setting_project/Auto/Models/Setting_properties_model.htm");
            this.helpProvider.SetHelpNavigator(this.pbSaveCPUProfile, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbSaveCPUProfile, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbSaveCPUProfile.Image = global::nmProjSettings.Properties.Resources.disk_8056;
            this.pbSaveCPUProfile.Location = new System.Drawing.Point(18, 9);
            this.pbSaveCPUProfile.Name = "pbSaveCPUProfile";
            this.helpProvider.SetShowHelp(this.pbSaveCPUProfile, true);
            this.pbSaveCPUProfile.Size = new System.Drawing.Size(29, 25);
            this.pbSaveCPUProfile.TabIndex = 41;
            this.toolTip.SetToolTip(this.pbSaveCPUProfile, "Сохранить настройки расчетных узлов в файл");
            this.pbSaveCPUProfile.Click += new System.EventHandler(this.pbSaveCPUProfile_Click);
            // 
            // pbLoadCPUProfile
            // 
            this.pbLoadCPUProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbLoadCPUProfile.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pbLoadCPUProfile.FlatAppearance.BorderSize = 0;
            this.pbLoadCPUProfile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.helpProvider.SetHelpKeyword(this.pbLoadCPUProfile, "Setting_project/Auto/Models/Setting_properties_model.htm");
            this.helpProvider.SetHelpNavigator(this.pbLoadCPUProfile, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbLoadCPUProfile, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbLoadCPUProfile.Image = global::nmProjSettings.Properties.Resources.folder_8309;
            this.pbLoadCPUProfile.Location = new System.Drawing.Point(43, 8);
            this.pbLoadCPUProfile.Name = "pbLoadCPUProfile";
            this.helpProvider.SetShowHelp(this.pbLoadCPUProfile, true);
            this.pbLoadCPUProfile.Size = new System.Drawing.Size(29, 25);
            this.pbLoadCPUProfile.TabIndex = 40;
            this.toolTip.SetToolTip(this.pbLoadCPUProfile, "Загрузить настройки расчтеных узлов из файла");
            this.pbLoadCPUProfile.Click += new System.EventHandler(this.pbLoadCPUProfile_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(85, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(387, 25);
            this.label1.TabIndex = 9;
            this.label1.Text = "Доступно параллельных процессов для расчета:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(597, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(296, 17);
            this.label2.TabIndex = 11;
            this.label2.Text = "Не распределённых по расчетным машинам:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.Visible = false;
            // 
            // lblNotSetCalcPointNum
            // 
            this.lblNotSetCalcPointNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblNotSetCalcPointNum.ForeColor = System.Drawing.Color.Red;
            this.lblNotSetCalcPointNum.Location = new System.Drawing.Point(890, 38);
            this.lblNotSetCalcPointNum.Name = "lblNotSetCalcPointNum";
            this.lblNotSetCalcPointNum.Size = new System.Drawing.Size(37, 17);
            this.lblNotSetCalcPointNum.TabIndex = 12;
            this.lblNotSetCalcPointNum.Text = "32";
            this.lblNotSetCalcPointNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblNotSetCalcPointNum.Visible = false;
            // 
            // tbpDeployment
            // 
            this.tbpDeployment.Controls.Add(this.nmModelDeployment);
            this.tbpDeployment.Location = new System.Drawing.Point(4, 25);
            this.tbpDeployment.Name = "tbpDeployment";
            this.tbpDeployment.Size = new System.Drawing.Size(1092, 761);
            this.tbpDeployment.TabIndex = 5;
            this.tbpDeployment.Text = "Размещение";
            this.tbpDeployment.UseVisualStyleBackColor = true;
            // 
            // nmModelDeployment
            // 
            this.nmModelDeployment.BackColor = System.Drawing.SystemColors.Control;
            this.nmModelDeployment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmModelDeployment.Location = new System.Drawing.Point(0, 0);
            this.nmModelDeployment.Margin = new System.Windows.Forms.Padding(4);
            this.nmModelDeployment.Name = "nmModelDeployment";
            this.nmModelDeployment.Size = new System.Drawing.Size(1092, 761);
            this.nmModelDeployment.TabIndex = 0;
            // 
            // tbpTransferLinks
            // 
            this.tbpTransferLinks.Controls.Add(this.transLinkEditor);
            this.tbpTransferLinks.Location = new System.Drawing.Point(4, 25);
            this.tbpTransferLinks.Name = "tbpTransferLinks";
            this.tbpTransferLinks.Padding = new System.Windows.Forms.Padding(3);
            this.tbpTransferLinks.Size = new System.Drawing.Size(1092, 761);
            this.tbpTransferLinks.TabIndex = 7;
            this.tbpTransferLinks.Text = "Настройка связей";
            this.tbpTransferLinks.UseVisualStyleBackColor = true;
            // 
            // transLinkEditor
            // 
            this.transLinkEditor.ColIdVisible = false;
            this.transLinkEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.transLinkEditor.ImageList = null;
            this.transLinkEditor.Location = new System.Drawing.Point(3, 3);
            this.transLinkEditor.Name = "transLinkEditor";
            this.transLinkEditor.SelectedItemId = -1;
            this.transLinkEditor.Size = new System.Drawing.Size(1086, 755);
            this.transLinkEditor.TabIndex = 0;
            this.transLinkEditor.NeedPossibleTransferDestinations += new nmProjSettings.nmTransferLinkEditor.EventHandlerNeedPossibleTransferDestinations(this.transLinkEditor_NeedPossibleTransferDestinations);
            this.transLinkEditor.LinkCreated += new nmProjSettings.nmTransferLinkEditor.EventHandlerLinkCreated(this.transLinkEditor_LinkCreated);
            this.transLinkEditor.LinkRemoved += new nmProjSettings.nmTransferLinkEditor.EventHandlerLinkRemoved(this.transLinkEditor_LinkRemoved);
            this.transLinkEditor.SelectedSrcChanged += new nmProjSettings.nmTransferLinkEditor.EventHandlerSelectedSrcChanged(this.transLinkEditor_SelectedSrcChanged);
            // 
            // tbpFiles
            // 
            this.tbpFiles.Controls.Add(this.files);
            this.tbpFiles.Location = new System.Drawing.Point(4, 25);
            this.tbpFiles.Name = "tbpFiles";
            this.tbpFiles.Size = new System.Drawing.Size(1092, 761);
            this.tbpFiles.TabIndex = 8;
            this.tbpFiles.Text = "Файлы";
            this.tbpFiles.UseVisualStyleBackColor = true;
            // 
            // files
            // 
            this.files.Dock = System.Windows.Forms.DockStyle.Fill;
            this.files.Location = new System.Drawing.Point(0, 0);
            this.files.Name = "files";
            this.files.Size = new System.Drawing.Size(1092, 761);
            this.files.TabIndex = 0;
            // 
            // pnlUslovnueOboznachenijaMain
            // 
            this.pnlUslovnueOboznachenijaMain.Controls.Add(this.pnlUslovnyeOboznacheniya);
            this.pnlUslovnueOboznachenijaMain.Controls.Add(this.pnlUslovnyeOboznacheniyaShowHide);
            this.pnlUslovnueOboznachenijaMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlUslovnueOboznachenijaMain.Location = new System.Drawing.Point(0, 526);
            this.pnlUslovnueOboznachenijaMain.Name = "pnlUslovnueOboznachenijaMain";
            this.pnlUslovnueOboznachenijaMain.Size = new System.Drawing.Size(286, 264);
            this.pnlUslovnueOboznachenijaMain.TabIndex = 5;
            // 
            // pnlUslovnyeOboznacheniya
            // 
            this.pnlUslovnyeOboznacheniya.AutoScroll = true;
            this.pnlUslovnyeOboznacheniya.Controls.Add(this.trvUslovnyeOboznacheniyaOutputs);
            this.pnlUslovnyeOboznacheniya.Controls.Add(this.pnlLineOutput);
            this.pnlUslovnyeOboznacheniya.Controls.Add(this.trvUslovnyeOboznacheniyaInputs);
            this.pnlUslovnyeOboznacheniya.Controls.Add(this.pnlLineInputs);
            this.pnlUslovnyeOboznacheniya.Controls.Add(this.trvUslovnyeOboznacheniyaGeneral);
            this.pnlUslovnyeOboznacheniya.Controls.Add(this.pnlLeft6);
            this.pnlUslovnyeOboznacheniya.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUslovnyeOboznacheniya.Location = new System.Drawing.Point(0, 20);
            this.pnlUslovnyeOboznacheniya.Name = "pnlUslovnyeOboznacheniya";
            this.pnlUslovnyeOboznacheniya.Size = new System.Drawing.Size(286, 244);
            this.pnlUslovnyeOboznacheniya.TabIndex = 5;
            // 
            // trvUslovnyeOboznacheniyaOutputs
            // 
            this.trvUslovnyeOboznacheniyaOutputs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvUslovnyeOboznacheniyaOutputs.Dock = System.Windows.Forms.DockStyle.Top;
            this.trvUslovnyeOboznacheniyaOutputs.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvUslovnyeOboznacheniyaOutputs.ImageIndex = 0;
            this.trvUslovnyeOboznacheniyaOutputs.ImageList = this.imgListMain;
            this.trvUslovnyeOboznacheniyaOutputs.Location = new System.Drawing.Point(9, 228);
            this.trvUslovnyeOboznacheniyaOutputs.Name = "trvUslovnyeOboznacheniyaOutputs";
            treeNode1.ImageIndex = 4;
            treeNode1.Name = "Узел0";
            treeNode1.SelectedImageIndex = 4;
            treeNode1.Text = "Выходной файл";
            treeNode2.ImageIndex = 7;
            treeNode2.Name = "Узел1";
            treeNode2.SelectedImageIndex = 7;
            treeNode2.Text = "Выходной параметр";
            treeNode3.ImageIndex = 22;
            treeNode3.Name = "Узел3";
            treeNode3.SelectedImageIndex = 22;
            treeNode3.Text = "Выходной параметр: источник";
            this.trvUslovnyeOboznacheniyaOutputs.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3});
            this.trvUslovnyeOboznacheniyaOutputs.Scrollable = false;
            this.trvUslovnyeOboznacheniyaOutputs.SelectedImageIndex = 0;
            this.trvUslovnyeOboznacheniyaOutputs.ShowLines = false;
            this.trvUslovnyeOboznacheniyaOutputs.ShowNodeToolTips = true;
            this.trvUslovnyeOboznacheniyaOutputs.ShowPlusMinus = false;
            this.trvUslovnyeOboznacheniyaOutputs.ShowRootLines = false;
            this.trvUslovnyeOboznacheniyaOutputs.Size = new System.Drawing.Size(256, 64);
            this.trvUslovnyeOboznacheniyaOutputs.TabIndex = 7;
            // 
            // pnlLineOutput
            // 
            this.pnlLineOutput.Controls.Add(this.lineOutput);
            this.pnlLineOutput.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLineOutput.Location = new System.Drawing.Point(9, 205);
            this.pnlLineOutput.Name = "pnlLineOutput";
            this.pnlLineOutput.Size = new System.Drawing.Size(256, 23);
            this.pnlLineOutput.TabIndex = 25;
            // 
            // lineOutput
            // 
            this.lineOutput.BackColor = System.Drawing.SystemColors.Window;
            this.lineOutput.Dock = System.Windows.Forms.DockStyle.Left;
            this.lineOutput.ForeColor = System.Drawing.Color.DimGray;
            this.lineOutput.LineColor = System.Drawing.Color.DimGray;
            this.lineOutput.LineType = nmWinControls.solriLinelLine.LineTypes.Dash;
            this.lineOutput.LineWidth = 1;
            this.lineOutput.Location = new System.Drawing.Point(0, 0);
            this.lineOutput.Margin = new System.Windows.Forms.Padding(4);
            this.lineOutput.Name = "lineOutput";
            this.lineOutput.Size = new System.Drawing.Size(112, 23);
            this.lineOutput.TabIndex = 25;
            this.lineOutput.Text = "Выходные";
            // 
            // trvUslovnyeOboznacheniyaInputs
            // 
            this.trvUslovnyeOboznacheniyaInputs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvUslovnyeOboznacheniyaInputs.Dock = System.Windows.Forms.DockStyle.Top;
            this.trvUslovnyeOboznacheniyaInputs.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvUslovnyeOboznacheniyaInputs.ImageIndex = 0;
            this.trvUslovnyeOboznacheniyaInputs.ImageList = this.imgListMain;
            this.trvUslovnyeOboznacheniyaInputs.Location = new System.Drawing.Point(9, 99);
            this.trvUslovnyeOboznacheniyaInputs.Name = "trvUslovnyeOboznacheniyaInputs";
            treeNode4.ImageIndex = 3;
            treeNode4.Name = "Узел0";
            treeNode4.SelectedImageIndex = 3;
            treeNode4.Text = "Входной файл";
            treeNode5.ImageIndex = 5;
            treeNode5.Name = "Узел1";
            treeNode5.SelectedImageIndex = 5;
            treeNode5.Text = "Входной параметр";
            treeNode6.ImageIndex = 15;
            treeNode6.Name = "Узел2";
            treeNode6.SelectedImageIndex = 15;
            treeNode6.Text = "Вх. текстовый параметр";
            treeNode7.ImageIndex = 24;
            treeNode7.Name = "";
            treeNode7.SelectedImageIndex = 24;
            treeNode7.Text = "trvMain";
            treeNode8.ImageIndex = 23;
            treeNode8.Name = "Узел0";
            treeNode8.SelectedImageIndex = 23;
            treeNode8.Text = "Вх. передаваемый пар-р: клон";
            treeNode9.ImageIndex = 6;
            treeNode9.Name = "Узел1";
            treeNode9.SelectedImageIndex = 6;
            treeNode9.Text = "Вх. передаваемый пар-р: связанный";
            this.trvUslovnyeOboznacheniyaInputs.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9});
            this.trvUslovnyeOboznacheniyaInputs.Scrollable = false;
            this.trvUslovnyeOboznacheniyaInputs.SelectedImageIndex = 0;
            this.trvUslovnyeOboznacheniyaInputs.ShowLines = false;
            this.trvUslovnyeOboznacheniyaInputs.ShowNodeToolTips = true;
            this.trvUslovnyeOboznacheniyaInputs.ShowPlusMinus = false;
            this.trvUslovnyeOboznacheniyaInputs.ShowRootLines = false;
            this.trvUslovnyeOboznacheniyaInputs.Size = new System.Drawing.Size(256, 106);
            this.trvUslovnyeOboznacheniyaInputs.TabIndex = 6;
            // 
            // pnlLineInputs
            // 
            this.pnlLineInputs.Controls.Add(this.lineInputs);
            this.pnlLineInputs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLineInputs.Location = new System.Drawing.Point(9, 76);
            this.pnlLineInputs.Name = "pnlLineInputs";
            this.pnlLineInputs.Size = new System.Drawing.Size(256, 23);
            this.pnlLineInputs.TabIndex = 24;
            // 
            // lineInputs
            // 
            this.lineInputs.BackColor = System.Drawing.SystemColors.Window;
            this.lineInputs.Dock = System.Windows.Forms.DockStyle.Left;
            this.lineInputs.ForeColor = System.Drawing.Color.DimGray;
            this.lineInputs.LineColor = System.Drawing.Color.DimGray;
            this.lineInputs.LineType = nmWinControls.solriLinelLine.LineTypes.Dash;
            this.lineInputs.LineWidth = 1;
            this.lineInputs.Location = new System.Drawing.Point(0, 0);
            this.lineInputs.Margin = new System.Windows.Forms.Padding(4);
            this.lineInputs.Name = "lineInputs";
            this.lineInputs.Size = new System.Drawing.Size(112, 23);
            this.lineInputs.TabIndex = 25;
            this.lineInputs.Text = "Text";
            // 
            // trvUslovnyeOboznacheniyaGeneral
            // 
            this.trvUslovnyeOboznacheniyaGeneral.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvUslovnyeOboznacheniyaGeneral.Dock = System.Windows.Forms.DockStyle.Top;
            this.trvUslovnyeOboznacheniyaGeneral.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvUslovnyeOboznacheniyaGeneral.ImageIndex = 0;
            this.trvUslovnyeOboznacheniyaGeneral.ImageList = this.imgListMain;
            this.trvUslovnyeOboznacheniyaGeneral.Location = new System.Drawing.Point(9, 0);
            this.trvUslovnyeOboznacheniyaGeneral.Name = "trvUslovnyeOboznacheniyaGeneral";
            treeNode10.ImageIndex = 0;
            treeNode10.Name = "Узел0";
            treeNode10.SelectedImageIndex = 0;
            treeNode10.Text = "Расчетный блок";
            treeNode11.ImageIndex = 1;
            treeNode11.Name = "Узел1";
            treeNode11.SelectedImageIndex = 1;
            treeNode11.Text = "Модель";
            treeNode12.ImageIndex = 2;
            treeNode12.Name = "Узел2";
            treeNode12.SelectedImageIndex = 2;
            treeNode12.Text = "Исполняемый файл";
            treeNode13.ImageIndex = 13;
            treeNode13.Name = "Узел3";
            treeNode13.SelectedImageIndex = 13;
            treeNode13.Text = "Файл передачи";
            this.trvUslovnyeOboznacheniyaGeneral.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode10,
            treeNode11,
            treeNode12,
            treeNode13});
            this.trvUslovnyeOboznacheniyaGeneral.Scrollable = false;
            this.trvUslovnyeOboznacheniyaGeneral.SelectedImageIndex = 0;
            this.trvUslovnyeOboznacheniyaGeneral.ShowLines = false;
            this.trvUslovnyeOboznacheniyaGeneral.ShowNodeToolTips = true;
            this.trvUslovnyeOboznacheniyaGeneral.ShowPlusMinus = false;
            this.trvUslovnyeOboznacheniyaGeneral.ShowRootLines = false;
            this.trvUslovnyeOboznacheniyaGeneral.Size = new System.Drawing.Size(256, 76);
            this.trvUslovnyeOboznacheniyaGeneral.TabIndex = 5;
            // 
            // pnlLeft6
            // 
            this.pnlLeft6.BackColor = System.Drawing.SystemColors.Window;
            this.pnlLeft6.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft6.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft6.Name = "pnlLeft6";
            this.pnlLeft6.Size = new System.Drawing.Size(9, 292);
            this.pnlLeft6.TabIndex = 20;
            // 
            // pnlUslovnyeOboznacheniyaShowHide
            // 
            this.pnlUslovnyeOboznacheniyaShowHide.BackColor = System.Drawing.SystemColors.Control;
            this.pnlUslovnyeOboznacheniyaShowHide.Controls.Add(this.lblUslovnyeOboznacheniya);
            this.pnlUslovnyeOboznacheniyaShowHide.Controls.Add(this.pnlLeft5);
            this.pnlUslovnyeOboznacheniyaShowHide.Controls.Add(this.pnlCpuUnknown2);
            this.pnlUslovnyeOboznacheniyaShowHide.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUslovnyeOboznacheniyaShowHide.Location = new System.Drawing.Point(0, 0);
            this.pnlUslovnyeOboznacheniyaShowHide.Name = "pnlUslovnyeOboznacheniyaShowHide";
            this.pnlUslovnyeOboznacheniyaShowHide.Size = new System.Drawing.Size(286, 20);
            this.pnlUslovnyeOboznacheniyaShowHide.TabIndex = 13;
            // 
            // lblUslovnyeOboznacheniya
            // 
            this.lblUslovnyeOboznacheniya.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblUslovnyeOboznacheniya.ForeColor = System.Drawing.Color.DimGray;
            this.helpProvider.SetHelpString(this.lblUslovnyeOboznacheniya, "Условные обозначения, применяемые в проекте");
            this.lblUslovnyeOboznacheniya.Location = new System.Drawing.Point(9, 0);
            this.lblUslovnyeOboznacheniya.Name = "lblUslovnyeOboznacheniya";
            this.helpProvider.SetShowHelp(this.lblUslovnyeOboznacheniya, true);
            this.lblUslovnyeOboznacheniya.Size = new System.Drawing.Size(277, 19);
            this.lblUslovnyeOboznacheniya.TabIndex = 3;
            this.lblUslovnyeOboznacheniya.Text = "Обозначения:";
            this.lblUslovnyeOboznacheniya.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLeft5
            // 
            this.pnlLeft5.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft5.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft5.Name = "pnlLeft5";
            this.pnlLeft5.Size = new System.Drawing.Size(9, 19);
            this.pnlLeft5.TabIndex = 5;
            // 
            // pnlCpuUnknown2
            // 
            this.pnlCpuUnknown2.BackColor = System.Drawing.SystemColors.Window;
            this.pnlCpuUnknown2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlCpuUnknown2.Location = new System.Drawing.Point(0, 19);
            this.pnlCpuUnknown2.Name = "pnlCpuUnknown2";
            this.pnlCpuUnknown2.Size = new System.Drawing.Size(286, 1);
            this.pnlCpuUnknown2.TabIndex = 13;
            // 
            // pnlMainLeftBase
            // 
            this.pnlMainLeftBase.BackColor = System.Drawing.SystemColors.Window;
            this.pnlMainLeftBase.Controls.Add(this.spltTemplatesBase);
            this.pnlMainLeftBase.Controls.Add(this.pnlMainLeft);
            this.pnlMainLeftBase.Controls.Add(this.pnlUslovnueOboznachenijaMain);
            this.pnlMainLeftBase.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlMainLeftBase.Location = new System.Drawing.Point(0, 0);
            this.pnlMainLeftBase.Name = "pnlMainLeftBase";
            this.pnlMainLeftBase.Size = new System.Drawing.Size(286, 790);
            this.pnlMainLeftBase.TabIndex = 5;
            this.pnlMainLeftBase.Resize += new System.EventHandler(this.pnlMainLeftBase_Resize);
            // 
            // spltTemplatesBase
            // 
            this.spltTemplatesBase.BackColor = System.Drawing.SystemColors.ControlDark;
            this.spltTemplatesBase.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.spltTemplatesBase.Location = new System.Drawing.Point(0, 523);
            this.spltTemplatesBase.MinExtra = 0;
            this.spltTemplatesBase.MinSize = 0;
            this.spltTemplatesBase.Name = "spltTemplatesBase";
            this.spltTemplatesBase.Size = new System.Drawing.Size(286, 3);
            this.spltTemplatesBase.TabIndex = 6;
            this.spltTemplatesBase.TabStop = false;
            // 
            // pnlMainLeft
            // 
            this.pnlMainLeft.Controls.Add(this.pnlModelTypes);
            this.pnlMainLeft.Controls.Add(this.pnlLeft4);
            this.pnlMainLeft.Controls.Add(this.pnlModelsTemplateShowHide);
            this.pnlMainLeft.Controls.Add(this.splitterModelTemplates);
            this.pnlMainLeft.Controls.Add(this.pnlTrMainTrTemplates);
            this.pnlMainLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainLeft.Location = new System.Drawing.Point(0, 0);
            this.pnlMainLeft.Name = "pnlMainLeft";
            this.pnlMainLeft.Size = new System.Drawing.Size(286, 526);
            this.pnlMainLeft.TabIndex = 4;
            this.pnlMainLeft.SizeChanged += new System.EventHandler(this.pnlMainLeft_SizeChanged);
            this.pnlMainLeft.Resize += new System.EventHandler(this.pnlMainLeft_Resize);
            // 
            // pnlModelTypes
            // 
            this.pnlModelTypes.AutoScroll = true;
            this.pnlModelTypes.Controls.Add(this.lvModelTypes);
            this.pnlModelTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlModelTypes.Location = new System.Drawing.Point(9, 328);
            this.pnlModelTypes.Name = "pnlModelTypes";
            this.pnlModelTypes.Size = new System.Drawing.Size(277, 198);
            this.pnlModelTypes.TabIndex = 11;
            // 
            // lvModelTypes
            // 
            this.lvModelTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvModelTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvModelTypes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvModelTypes.HideSelection = false;
            listViewItem1.Tag = "General";
            listViewItem2.Tag = "BASH";
            listViewItem3.Tag = "SolidWorks";
            listViewItem4.Tag = "NX";
            listViewItem5.Tag = "CREO";
            listViewItem6.Tag = "COMPAS";
            listViewItem7.Tag = "FlowVision";
            listViewItem8.Tag = "ANSYS";
            listViewItem9.Tag = "FLOW-3D";
            listViewItem10.Tag = "Excel";
            listViewItem11.Tag = "MATHCAD";
            listViewItem12.Tag = "MATLAB";
            listViewItem13.Tag = "PYTHON";
            listViewItem14.Tag = "PYTHON_EXT";
            this.lvModelTypes.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11,
            listViewItem12,
            listViewItem13,
            listViewItem14});
            this.lvModelTypes.LabelWrap = false;
            this.lvModelTypes.LargeImageList = this.imageList;
            this.lvModelTypes.Location = new System.Drawing.Point(0, 0);
            this.lvModelTypes.MultiSelect = false;
            this.lvModelTypes.Name = "lvModelTypes";
            this.lvModelTypes.Scrollable = false;
            this.lvModelTypes.ShowItemToolTips = true;
            this.lvModelTypes.Size = new System.Drawing.Size(277, 198);
            this.lvModelTypes.SmallImageList = this.imageList;
            this.lvModelTypes.TabIndex = 2;
            this.lvModelTypes.UseCompatibleStateImageBehavior = false;
            this.lvModelTypes.View = System.Windows.Forms.View.SmallIcon;
            this.lvModelTypes.Enter += new System.EventHandler(this.lvModelTypes_Enter);
            this.lvModelTypes.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvModelTypes_MouseDown);
            this.lvModelTypes.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lvModelTypes_MouseMove);
            this.lvModelTypes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvModelTypes_MouseUp);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Model");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "Excel.png");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "ansys100.ico");
            this.imageList.Images.SetKeyName(5, "f3d.ico");
            this.imageList.Images.SetKeyName(6, "parametric.ico");
            this.imageList.Images.SetKeyName(7, "mathcad_by_artist-d5lcbg1.png");
            this.imageList.Images.SetKeyName(8, "matlab.ico");
            this.imageList.Images.SetKeyName(9, "NX.png");
            this.imageList.Images.SetKeyName(10, "Компас 32.png");
            this.imageList.Images.SetKeyName(11, "kisspng-python-installation-pip-appcelerator-titanium-flas-5aec65df5036b8.2226026415254420153286.png");
            this.imageList.Images.SetKeyName(12, "python 32 inside.png");
            this.imageList.Images.SetKeyName(13, "script2-32.png");
            // 
            // pnlLeft4
            // 
            this.pnlLeft4.BackColor = System.Drawing.SystemColors.Window;
            this.pnlLeft4.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft4.Location = new System.Drawing.Point(0, 328);
            this.pnlLeft4.Name = "pnlLeft4";
            this.pnlLeft4.Size = new System.Drawing.Size(9, 198);
            this.pnlLeft4.TabIndex = 10;
            // 
            // pnlModelsTemplateShowHide
            // 
            this.pnlModelsTemplateShowHide.BackColor = System.Drawing.SystemColors.Control;
            this.pnlModelsTemplateShowHide.Controls.Add(this.lblModelTemplates);
            this.pnlModelsTemplateShowHide.Controls.Add(this.pnlLeft3);
            this.pnlModelsTemplateShowHide.Controls.Add(this.picModelTemplatesShowHide);
            this.pnlModelsTemplateShowHide.Controls.Add(this.pnlModelTemplatesBottom);
            this.pnlModelsTemplateShowHide.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlModelsTemplateShowHide.Location = new System.Drawing.Point(0, 308);
            this.pnlModelsTemplateShowHide.MaximumSize = new System.Drawing.Size(0, 20);
            this.pnlModelsTemplateShowHide.Name = "pnlModelsTemplateShowHide";
            this.pnlModelsTemplateShowHide.Size = new System.Drawing.Size(286, 20);
            this.pnlModelsTemplateShowHide.TabIndex = 4;
            // 
            // lblModelTemplates
            // 
            this.lblModelTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblModelTemplates.ForeColor = System.Drawing.Color.DimGray;
            this.lblModelTemplates.Location = new System.Drawing.Point(9, 0);
            this.lblModelTemplates.Name = "lblModelTemplates";
            this.lblModelTemplates.Size = new System.Drawing.Size(263, 19);
            this.lblModelTemplates.TabIndex = 3;
            this.lblModelTemplates.Text = "Элемент схемы:";
            this.lblModelTemplates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLeft3
            // 
            this.pnlLeft3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft3.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft3.Name = "pnlLeft3";
            this.pnlLeft3.Size = new System.Drawing.Size(9, 19);
            this.pnlLeft3.TabIndex = 6;
            // 
            // picModelTemplatesShowHide
            // 
            this.picModelTemplatesShowHide.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picModelTemplatesShowHide.Dock = System.Windows.Forms.DockStyle.Right;
            this.picModelTemplatesShowHide.Image = global::nmProjSettings.Properties.Resources.up;
            this.picModelTemplatesShowHide.Location = new System.Drawing.Point(272, 0);
            this.picModelTemplatesShowHide.Name = "picModelTemplatesShowHide";
            this.picModelTemplatesShowHide.Size = new System.Drawing.Size(14, 19);
            this.picModelTemplatesShowHide.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picModelTemplatesShowHide.TabIndex = 4;
            this.picModelTemplatesShowHide.TabStop = false;
            this.picModelTemplatesShowHide.Click += new System.EventHandler(this.picModelTemplatesShowHide_Click);
            // 
            // pnlModelTemplatesBottom
            // 
            this.pnlModelTemplatesBottom.BackColor = System.Drawing.Color.White;
            this.pnlModelTemplatesBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlModelTemplatesBottom.Location = new System.Drawing.Point(0, 19);
            this.pnlModelTemplatesBottom.Name = "pnlModelTemplatesBottom";
            this.pnlModelTemplatesBottom.Size = new System.Drawing.Size(286, 1);
            this.pnlModelTemplatesBottom.TabIndex = 12;
            // 
            // splitterModelTemplates
            // 
            this.splitterModelTemplates.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitterModelTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterModelTemplates.Location = new System.Drawing.Point(0, 305);
            this.splitterModelTemplates.MinSize = 24;
            this.splitterModelTemplates.Name = "splitterModelTemplates";
            this.splitterModelTemplates.Size = new System.Drawing.Size(286, 3);
            this.splitterModelTemplates.TabIndex = 9;
            this.splitterModelTemplates.TabStop = false;
            // 
            // pnlTrMainTrTemplates
            // 
            this.pnlTrMainTrTemplates.Controls.Add(this.trvMain);
            this.pnlTrMainTrTemplates.Controls.Add(this.pbMaster);
            this.pnlTrMainTrTemplates.Controls.Add(this.toolStrip);
            this.pnlTrMainTrTemplates.Controls.Add(this.pnlTemplatesTop);
            this.pnlTrMainTrTemplates.Controls.Add(this.pnlProjectBottom);
            this.pnlTrMainTrTemplates.Controls.Add(this.splitterTrMainAndTemplates);
            this.pnlTrMainTrTemplates.Controls.Add(this.pnlTemplates);
            this.pnlTrMainTrTemplates.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTrMainTrTemplates.Location = new System.Drawing.Point(0, 0);
            this.pnlTrMainTrTemplates.Name = "pnlTrMainTrTemplates";
            this.pnlTrMainTrTemplates.Size = new System.Drawing.Size(286, 305);
            this.pnlTrMainTrTemplates.TabIndex = 0;
            // 
            // trvMain
            // 
            this.trvMain.AllowDrop = true;
            this.trvMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvMain.ContextMenuStrip = this.mnuTreeView;
            this.trvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvMain.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.helpProvider.SetHelpKeyword(this.trvMain, "Setting_project/Auto/Models_tree.htm");
            this.helpProvider.SetHelpNavigator(this.trvMain, System.Windows.Forms.HelpNavigator.Topic);
            this.trvMain.HideSelection = false;
            this.trvMain.ImageIndex = 0;
            this.trvMain.ImageList = this.imgListMain;
            this.trvMain.Location = new System.Drawing.Point(0, 28);
            this.trvMain.MinimumSize = new System.Drawing.Size(0, 20);
            this.trvMain.Name = "trvMain";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode7});
            this.trvMain.SelectedImageIndex = 0;
            this.helpProvider.SetShowHelp(this.trvMain, true);
            this.trvMain.Size = new System.Drawing.Size(286, 171);
            this.trvMain.TabIndex = 1;
            this.trvMain.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvMain_BeforeLabelEdit);
            this.trvMain.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterCollapse);
            this.trvMain.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterExpand);
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            this.trvMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.trvMain_DragDrop);
            this.trvMain.DragOver += new System.Windows.Forms.DragEventHandler(this.trvMain_DragOver);
            this.trvMain.Enter += new System.EventHandler(this.trvMain_Enter);
            this.trvMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseDoubleClick);
            this.trvMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseDown);
            this.trvMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseMove);
            this.trvMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseUp);
            // 
            // pbMaster
            // 
            this.pbMaster.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbMaster.Location = new System.Drawing.Point(0, 199);
            this.pbMaster.Name = "pbMaster";
            this.pbMaster.Size = new System.Drawing.Size(286, 32);
            this.pbMaster.TabIndex = 19;
            this.pbMaster.Text = "Мастер: CAD + CAE";
            this.pbMaster.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbMaster.UseVisualStyleBackColor = true;
            this.pbMaster.Click += new System.EventHandler(this.pbMaster_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblProject,
            this.tsbMenu,
            this.tsbAddModel,
            this.toolStripSeparator1,
            this.tsbExpandAll,
            this.tsbCollapseAll});
            this.toolStrip.Location = new System.Drawing.Point(0, 1);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(286, 27);
            this.toolStrip.TabIndex = 18;
            this.toolStrip.Text = "toolStrip1";
            // 
            // lblProject
            // 
            this.lblProject.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.lblProject.Name = "lblProject";
            this.lblProject.Size = new System.Drawing.Size(62, 24);
            this.lblProject.Text = "Проект:";
            // 
            // tsbMenu
            // 
            this.tsbMenu.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbMenu.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbMenu.Image = global::nmProjSettings.Properties.Resources.proj_menu16;
            this.tsbMenu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbMenu.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMenu.Name = "tsbMenu";
            this.tsbMenu.Size = new System.Drawing.Size(29, 24);
            this.tsbMenu.Click += new System.EventHandler(this.tsbMenu_Click);
            // 
            // tsbAddModel
            // 
            this.tsbAddModel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbAddModel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbAddModel.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddModel.Image")));
            this.tsbAddModel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAddModel.Name = "tsbAddModel";
            this.tsbAddModel.Size = new System.Drawing.Size(29, 24);
            this.tsbAddModel.Text = "toolStripButton1";
            this.tsbAddModel.ToolTipText = "Добавить модель";
            this.tsbAddModel.Click += new System.EventHandler(this.tsbAddModel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // tsbExpandAll
            // 
            this.tsbExpandAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExpandAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbExpandAll.Image")));
            this.tsbExpandAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbExpandAll.Name = "tsbExpandAll";
            this.tsbExpandAll.Size = new System.Drawing.Size(29, 24);
            this.tsbExpandAll.Text = "toolStripButton2";
            this.tsbExpandAll.ToolTipText = "Развернуть дерево";
            this.tsbExpandAll.Click += new System.EventHandler(this.tsbExpandAll_Click);
            // 
            // tsbCollapseAll
            // 
            this.tsbCollapseAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCollapseAll.Image = ((System.Drawing.Image)(resources.GetObject("tsbCollapseAll.Image")));
            this.tsbCollapseAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbCollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbCollapseAll.Name = "tsbCollapseAll";
            this.tsbCollapseAll.Size = new System.Drawing.Size(29, 24);
            this.tsbCollapseAll.Text = "toolStripButton1";
            this.tsbCollapseAll.ToolTipText = "Свернуть дерево";
            this.tsbCollapseAll.Click += new System.EventHandler(this.tsbCollapseAll_Click);
            // 
            // pnlTemplatesTop
            // 
            this.pnlTemplatesTop.BackColor = System.Drawing.SystemColors.Window;
            this.pnlTemplatesTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTemplatesTop.Location = new System.Drawing.Point(0, 231);
            this.pnlTemplatesTop.Name = "pnlTemplatesTop";
            this.pnlTemplatesTop.Size = new System.Drawing.Size(286, 1);
            this.pnlTemplatesTop.TabIndex = 17;
            // 
            // pnlProjectBottom
            // 
            this.pnlProjectBottom.BackColor = System.Drawing.SystemColors.Window;
            this.pnlProjectBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProjectBottom.Location = new System.Drawing.Point(0, 0);
            this.pnlProjectBottom.Name = "pnlProjectBottom";
            this.pnlProjectBottom.Size = new System.Drawing.Size(286, 1);
            this.pnlProjectBottom.TabIndex = 7;
            // 
            // splitterTrMainAndTemplates
            // 
            this.splitterTrMainAndTemplates.BackColor = System.Drawing.SystemColors.ControlDark;
            this.splitterTrMainAndTemplates.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitterTrMainAndTemplates.Location = new System.Drawing.Point(0, 232);
            this.splitterTrMainAndTemplates.MinSize = 24;
            this.splitterTrMainAndTemplates.Name = "splitterTrMainAndTemplates";
            this.splitterTrMainAndTemplates.Size = new System.Drawing.Size(286, 3);
            this.splitterTrMainAndTemplates.TabIndex = 3;
            this.splitterTrMainAndTemplates.TabStop = false;
            this.splitterTrMainAndTemplates.SplitterMoving += new System.Windows.Forms.SplitterEventHandler(this.splitterTrMainAndTemplates_SplitterMoving);
            this.splitterTrMainAndTemplates.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterTrMainAndTemplates_SplitterMoved);
            // 
            // pnlTemplates
            // 
            this.pnlTemplates.Controls.Add(this.pnlModelTemplatesTop);
            this.pnlTemplates.Controls.Add(this.trvTemplates);
            this.pnlTemplates.Controls.Add(this.pnlTemplatesBottom);
            this.pnlTemplates.Controls.Add(this.pnlTemplatesShowHide);
            this.pnlTemplates.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTemplates.Location = new System.Drawing.Point(0, 235);
            this.pnlTemplates.Name = "pnlTemplates";
            this.pnlTemplates.Size = new System.Drawing.Size(286, 70);
            this.pnlTemplates.TabIndex = 4;
            // 
            // pnlModelTemplatesTop
            // 
            this.pnlModelTemplatesTop.BackColor = System.Drawing.SystemColors.Window;
            this.pnlModelTemplatesTop.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlModelTemplatesTop.Location = new System.Drawing.Point(0, 69);
            this.pnlModelTemplatesTop.Name = "pnlModelTemplatesTop";
            this.pnlModelTemplatesTop.Size = new System.Drawing.Size(286, 1);
            this.pnlModelTemplatesTop.TabIndex = 18;
            // 
            // trvTemplates
            // 
            this.trvTemplates.AllowDrop = true;
            this.trvTemplates.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.trvTemplates.ContextMenuStrip = this.mnuTemplates;
            this.trvTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvTemplates.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.helpProvider.SetHelpKeyword(this.trvTemplates, "");
            this.helpProvider.SetHelpNavigator(this.trvTemplates, System.Windows.Forms.HelpNavigator.Topic);
            this.trvTemplates.HideSelection = false;
            this.trvTemplates.ImageIndex = 25;
            this.trvTemplates.ImageList = this.imgListMain;
            this.trvTemplates.Location = new System.Drawing.Point(0, 32);
            this.trvTemplates.Name = "trvTemplates";
            treeNode14.Name = "trvRootProjTemplates";
            treeNode14.Text = "Мои шаблоны";
            this.trvTemplates.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode14});
            this.trvTemplates.SelectedImageIndex = 25;
            this.helpProvider.SetShowHelp(this.trvTemplates, true);
            this.trvTemplates.ShowNodeToolTips = true;
            this.trvTemplates.Size = new System.Drawing.Size(286, 38);
            this.trvTemplates.TabIndex = 2;
            this.trvTemplates.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvTemplates_BeforeLabelEdit);
            this.trvTemplates.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvTemplates_AfterLabelEdit);
            this.trvTemplates.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.trvTemplates_AfterCollapse);
            this.trvTemplates.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.trvTemplates_AfterExpand);
            this.trvTemplates.DragDrop += new System.Windows.Forms.DragEventHandler(this.trvTemplates_DragDrop);
            this.trvTemplates.DragOver += new System.Windows.Forms.DragEventHandler(this.trvTemplates_DragOver);
            this.trvTemplates.Enter += new System.EventHandler(this.trvTemplates_Enter);
            this.trvTemplates.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvTemplates_MouseDown);
            this.trvTemplates.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trvTemplates_MouseMove);
            this.trvTemplates.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trvTemplates_MouseUp);
            // 
            // mnuTemplates
            // 
            this.mnuTemplates.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuTemplates.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nmiTemplatesAddFolder,
            this.menuItem24,
            this.nmiTemplatesDelete,
            this.nmiTemplatesClear,
            this.menuItem27,
            this.nmiTemplatesProperties,
            this.menuItem29,
            this.nmiTemplatesImportModels,
            this.menuItem10,
            this.nmiTemplatesSelect,
            this.nmiTemplatesImport,
            this.nmiTemplatesExport,
            this.menuItem11,
            this.mniRename});
            this.mnuTemplates.Name = "mnuTemplates";
            this.mnuTemplates.Size = new System.Drawing.Size(312, 250);
            this.mnuTemplates.Opened += new System.EventHandler(this.mnuTemplates_Popup);
            // 
            // nmiTemplatesAddFolder
            // 
            this.nmiTemplatesAddFolder.Name = "nmiTemplatesAddFolder";
            this.nmiTemplatesAddFolder.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesAddFolder.Text = "Добавить группу";
            this.nmiTemplatesAddFolder.Click += new System.EventHandler(this.nmiTemplatesAddFolder_Click);
            // 
            // menuItem24
            // 
            this.menuItem24.Name = "menuItem24";
            this.menuItem24.Size = new System.Drawing.Size(308, 6);
            // 
            // nmiTemplatesDelete
            // 
            this.nmiTemplatesDelete.Name = "nmiTemplatesDelete";
            this.nmiTemplatesDelete.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesDelete.Text = "Удалить";
            this.nmiTemplatesDelete.Click += new System.EventHandler(this.nmiTemplatesDelete_Click);
            // 
            // nmiTemplatesClear
            // 
            this.nmiTemplatesClear.Name = "nmiTemplatesClear";
            this.nmiTemplatesClear.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesClear.Text = "Удалить все";
            this.nmiTemplatesClear.Click += new System.EventHandler(this.nmiTemplatesClear_Click);
            // 
            // menuItem27
            // 
            this.menuItem27.Name = "menuItem27";
            this.menuItem27.Size = new System.Drawing.Size(308, 6);
            // 
            // nmiTemplatesProperties
            // 
            this.nmiTemplatesProperties.Name = "nmiTemplatesProperties";
            this.nmiTemplatesProperties.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesProperties.Text = "Свойства...";
            this.nmiTemplatesProperties.Visible = false;
            this.nmiTemplatesProperties.Click += new System.EventHandler(this.nmiTemplatesProperties_Click);
            // 
            // menuItem29
            // 
            this.menuItem29.Name = "menuItem29";
            this.menuItem29.Size = new System.Drawing.Size(308, 6);
            // 
            // nmiTemplatesImportModels
            // 
            this.nmiTemplatesImportModels.Name = "nmiTemplatesImportModels";
            this.nmiTemplatesImportModels.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesImportModels.Text = "Импорт моделей...";
            this.nmiTemplatesImportModels.Click += new System.EventHandler(this.nmiTemplatesImportModels_Click);
            // 
            // menuItem10
            // 
            this.menuItem10.Name = "menuItem10";
            this.menuItem10.Size = new System.Drawing.Size(308, 6);
            // 
            // nmiTemplatesSelect
            // 
            this.nmiTemplatesSelect.Name = "nmiTemplatesSelect";
            this.nmiTemplatesSelect.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesSelect.Text = "Выбрать набор шаблонов...";
            this.nmiTemplatesSelect.Visible = false;
            this.nmiTemplatesSelect.Click += new System.EventHandler(this.nmiTemplatesSelect_Click);
            // 
            // nmiTemplatesImport
            // 
            this.nmiTemplatesImport.Name = "nmiTemplatesImport";
            this.nmiTemplatesImport.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesImport.Text = "Открыть набор шаблонов...";
            this.nmiTemplatesImport.Click += new System.EventHandler(this.nmiTemplatesImport_Click);
            // 
            // nmiTemplatesExport
            // 
            this.nmiTemplatesExport.Name = "nmiTemplatesExport";
            this.nmiTemplatesExport.Size = new System.Drawing.Size(311, 24);
            this.nmiTemplatesExport.Text = "Сохранить набор шаблонов как...";
            this.nmiTemplatesExport.Click += new System.EventHandler(this.nmiTemplatesExport_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Name = "menuItem11";
            this.menuItem11.Size = new System.Drawing.Size(308, 6);
            // 
            // mniRename
            // 
            this.mniRename.Name = "mniRename";
            this.mniRename.Size = new System.Drawing.Size(311, 24);
            this.mniRename.Text = "Переименовать";
            this.mniRename.Click += new System.EventHandler(this.mniRename_Click);
            // 
            // pnlTemplatesBottom
            // 
            this.pnlTemplatesBottom.BackColor = System.Drawing.Color.White;
            this.pnlTemplatesBottom.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTemplatesBottom.Location = new System.Drawing.Point(0, 31);
            this.pnlTemplatesBottom.Name = "pnlTemplatesBottom";
            this.pnlTemplatesBottom.Size = new System.Drawing.Size(286, 1);
            this.pnlTemplatesBottom.TabIndex = 8;
            // 
            // pnlTemplatesShowHide
            // 
            this.pnlTemplatesShowHide.BackColor = System.Drawing.SystemColors.Control;
            this.pnlTemplatesShowHide.Controls.Add(this.cbTemplateType);
            this.pnlTemplatesShowHide.Controls.Add(this.lblFreeTemplates);
            this.pnlTemplatesShowHide.Controls.Add(this.pnlLeft2);
            this.pnlTemplatesShowHide.Controls.Add(this.picFreeTemplatesShowHide);
            this.pnlTemplatesShowHide.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTemplatesShowHide.Location = new System.Drawing.Point(0, 0);
            this.pnlTemplatesShowHide.Name = "pnlTemplatesShowHide";
            this.pnlTemplatesShowHide.Size = new System.Drawing.Size(286, 31);
            this.pnlTemplatesShowHide.TabIndex = 5;
            // 
            // cbTemplateType
            // 
            this.cbTemplateType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbTemplateType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTemplateType.FormattingEnabled = true;
            this.cbTemplateType.Items.AddRange(new object[] {
            "- личные",
            "- общие"});
            this.cbTemplateType.Location = new System.Drawing.Point(103, 3);
            this.cbTemplateType.Name = "cbTemplateType";
            this.cbTemplateType.Size = new System.Drawing.Size(150, 24);
            this.cbTemplateType.TabIndex = 6;
            this.cbTemplateType.SelectedIndexChanged += new System.EventHandler(this.cbTemplateType_SelectedIndexChanged);
            // 
            // lblFreeTemplates
            // 
            this.lblFreeTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFreeTemplates.ForeColor = System.Drawing.Color.DimGray;
            this.lblFreeTemplates.Location = new System.Drawing.Point(9, 0);
            this.lblFreeTemplates.Name = "lblFreeTemplates";
            this.helpProvider.SetShowHelp(this.lblFreeTemplates, true);
            this.lblFreeTemplates.Size = new System.Drawing.Size(263, 31);
            this.lblFreeTemplates.TabIndex = 3;
            this.lblFreeTemplates.Text = "Шаблоны:";
            this.lblFreeTemplates.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlLeft2
            // 
            this.pnlLeft2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlLeft2.Location = new System.Drawing.Point(0, 0);
            this.pnlLeft2.Name = "pnlLeft2";
            this.pnlLeft2.Size = new System.Drawing.Size(9, 31);
            this.pnlLeft2.TabIndex = 5;
            // 
            // picFreeTemplatesShowHide
            // 
            this.picFreeTemplatesShowHide.BackColor = System.Drawing.SystemColors.Control;
            this.picFreeTemplatesShowHide.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picFreeTemplatesShowHide.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picFreeTemplatesShowHide.Dock = System.Windows.Forms.DockStyle.Right;
            this.picFreeTemplatesShowHide.Image = global::nmProjSettings.Properties.Resources.up;
            this.picFreeTemplatesShowHide.Location = new System.Drawing.Point(272, 0);
            this.picFreeTemplatesShowHide.Name = "picFreeTemplatesShowHide";
            this.picFreeTemplatesShowHide.Size = new System.Drawing.Size(14, 31);
            this.picFreeTemplatesShowHide.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picFreeTemplatesShowHide.TabIndex = 4;
            this.picFreeTemplatesShowHide.TabStop = false;
            this.picFreeTemplatesShowHide.Click += new System.EventHandler(this.picFreeTemplatesShowHide_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "SOLDELIN.chm";
            // 
            // imageListBig
            // 
            this.imageListBig.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListBig.ImageStream")));
            this.imageListBig.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListBig.Images.SetKeyName(0, "model_general.png");
            this.imageListBig.Images.SetKeyName(1, "");
            this.imageListBig.Images.SetKeyName(2, "Excel.png");
            this.imageListBig.Images.SetKeyName(3, "FV 32.png");
            this.imageListBig.Images.SetKeyName(4, "ansys100.ico");
            this.imageListBig.Images.SetKeyName(5, "f3d.ico");
            this.imageListBig.Images.SetKeyName(6, "parametric.ico");
            this.imageListBig.Images.SetKeyName(7, "mathcad_by_artist-d5lcbg1.png");
            this.imageListBig.Images.SetKeyName(8, "matlab.ico");
            this.imageListBig.Images.SetKeyName(9, "loop-icon-11228.png");
            this.imageListBig.Images.SetKeyName(10, "NX.png");
            this.imageListBig.Images.SetKeyName(11, "Компас 32.png");
            this.imageListBig.Images.SetKeyName(12, "python 32 inside.png");
            this.imageListBig.Images.SetKeyName(13, "script2-32.png");
            this.imageListBig.Images.SetKeyName(14, "модель-y.png");
            this.imageListBig.Images.SetKeyName(15, "модель-ySSHw.png");
            this.imageListBig.Images.SetKeyName(16, "модель-ySSHw4.png");
            this.imageListBig.Images.SetKeyName(17, "python 32 внешний.png");
            this.imageListBig.Images.SetKeyName(18, "kisspng-python-installation-pip-appcelerator-titanium-flas-5aec65df5036b8.2226026415254420153286.png");
            this.imageListBig.Images.SetKeyName(19, "ANSYS -L.png");
            this.imageListBig.Images.SetKeyName(20, "Data_Schema.ico");
            // 
            // nmProjSettingsAuto
            // 
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.splMain);
            this.Controls.Add(this.pnlMainLeftBase);
            this.helpProvider.SetHelpKeyword(this, "Setting_project/Auto/Setting_projekt_1.htm");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.MinimumSize = new System.Drawing.Size(740, 0);
            this.Name = "nmProjSettingsAuto";
            this.helpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(1389, 790);
            this.Load += new System.EventHandler(this.nmProjSettingsAuto_Load);
            this.VisibleChanged += new System.EventHandler(this.nmProjSettingsAuto_VisibleChanged);
            this.mnuTreeView.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tbpLinks.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.pnlChart.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tbpDataExchangeFile.ResumeLayout(false);
            this.pnlDataFileDetail.ResumeLayout(false);
            this.pnlStandart.ResumeLayout(false);
            this.pnlStdEditors.ResumeLayout(false);
            this.pnlStdEditorsInternal.ResumeLayout(false);
            this.mnuFileText.ResumeLayout(false);
            this.pnlFileTextEditor.ResumeLayout(false);
            this.pnlFileTextEditor.PerformLayout();
            this.pnlFileTextEditorButtons.ResumeLayout(false);
            this.pnlFileTemplateCurElemInfo.ResumeLayout(false);
            this.pnlFileTemplateCurElemInfo.PerformLayout();
            this.pnlRefPoints.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.mnuRefPointList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxChart)).EndInit();
            this.pnlPlugins.ResumeLayout(false);
            this.tbpAllParams.ResumeLayout(false);
            this.splitContainerAllParams.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerAllParams)).EndInit();
            this.splitContainerAllParams.ResumeLayout(false);
            this.tbpInputList.ResumeLayout(false);
            this.tbpOutputList.ResumeLayout(false);
            this.tbpTask.ResumeLayout(false);
            this.tbpCPU.ResumeLayout(false);
            this.modelsProcesses.ResumeLayout(false);
            this.pnlLocator.ResumeLayout(false);
            this.pnlCpuUnknown.ResumeLayout(false);
            this.pnlCpuUnknown.PerformLayout();
            this.tbpDeployment.ResumeLayout(false);
            this.tbpTransferLinks.ResumeLayout(false);
            this.tbpFiles.ResumeLayout(false);
            this.pnlUslovnueOboznachenijaMain.ResumeLayout(false);
            this.pnlUslovnyeOboznacheniya.ResumeLayout(false);
            this.pnlLineOutput.ResumeLayout(false);
            this.pnlLineInputs.ResumeLayout(false);
            this.pnlUslovnyeOboznacheniyaShowHide.ResumeLayout(false);
            this.pnlMainLeftBase.ResumeLayout(false);
            this.pnlMainLeft.ResumeLayout(false);
            this.pnlModelTypes.ResumeLayout(false);
            this.pnlModelsTemplateShowHide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picModelTemplatesShowHide)).EndInit();
            this.pnlTrMainTrTemplates.ResumeLayout(false);
            this.pnlTrMainTrTemplates.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.pnlTemplates.ResumeLayout(false);
            this.mnuTemplates.ResumeLayout(false);
            this.pnlTemplatesShowHide.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picFreeTemplatesShowHide)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
