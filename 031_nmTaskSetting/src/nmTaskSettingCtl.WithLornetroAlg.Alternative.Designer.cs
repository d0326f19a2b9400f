using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using nmShared;
using nmGrid;
using nmGridProtocol;
using nmMathParser;
using nmProjInfo;
using nmSharedConst;
using nmWinControls;

namespace nmTaskSetting
{
	public partial class nmTaskSettingCtl : System.Windows.Forms.UserControl, IDetailControl
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("trvMain");
			nmParameters.Positions positions1 = new nmParameters.Positions();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmTaskSettingCtl));
			this.trvMain = new nmWinControls.nmTreeView();
			this.mnuTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mniTvNodeAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.mniTvNodeModify = new System.Windows.Forms.ToolStripMenuItem();
			this.mniTvNodeCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mniTvNodeRename = new System.Windows.Forms.ToolStripMenuItem();
			this.mniTvNodeRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.mniTvNodeClear = new System.Windows.Forms.ToolStripMenuItem();
			this.mniTvSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mniTvNodeProps = new System.Windows.Forms.ToolStripMenuItem();
			this.splMain = new System.Windows.Forms.Splitter();
			this.tabMain = new System.Windows.Forms.TabControl();
			this.tbpParameters = new System.Windows.Forms.TabPage();
			this.nmParameters = new nmTaskSetting.Parameters.nmParameters();
			this.tbpInput = new System.Windows.Forms.TabPage();
			this.grdInput = new nmGrid.nmGridCtl();
			this.pnlDefinitionIn = new System.Windows.Forms.Panel();
			this.nmmpInput = new nmMathParser.nmMathParserUI();
			this.tbpResponse = new System.Windows.Forms.TabPage();
			this.grdOutput = new nmGrid.nmGridCtl();
			this.pnlDefinitionOut = new System.Windows.Forms.Panel();
			this.nmmpOutput = new nmMathParser.nmMathParserUI();
			this.tbpSynthetic = new System.Windows.Forms.TabPage();
			this.grdSynthetic = new nmGrid.nmGridCtl();
			this.pnlDefinitionSyn = new System.Windows.Forms.Panel();
			this.nmmpSynthetic = new nmMathParser.nmMathParserUI();
			this.pbAddRow = new System.Windows.Forms.Button();
			this.tbpInitialPoints = new System.Windows.Forms.TabPage();
			this.pnlProtocol = new System.Windows.Forms.Panel();
			this.grdsProtocol = new nmGridProtocol.nmGridProtocolCtl();
			this.pnlInitPointProtocol = new System.Windows.Forms.Panel();
			this.lblProtocolPointCount = new System.Windows.Forms.Label();
			this.lblProtocolPointText = new System.Windows.Forms.Label();
			this.pbAdd2InitialFromProtocol = new System.Windows.Forms.Button();
			this.cbxInitPointProtocolFullFiltered = new System.Windows.Forms.CheckBox();
			this.lblProtocol = new System.Windows.Forms.Label();
			this.splInitialPointsH = new System.Windows.Forms.Splitter();
			this.pnlInitialPoints = new System.Windows.Forms.Panel();
			this.grdsInitialPoints = new nmGridProtocol.nmGridProtocolCtl();
			this.tbpAlgorithm = new System.Windows.Forms.TabPage();
			this.sptCntAlgSettings = new System.Windows.Forms.SplitContainer();
			this.pnlAlgTop = new System.Windows.Forms.Panel();
			this.pnlAlgSettingsMain = new System.Windows.Forms.Panel();
			this.gbParameters = new System.Windows.Forms.GroupBox();
			this.pnlAlgTaskSettings = new System.Windows.Forms.Panel();
			this.picbxAlgAccurSln = new System.Windows.Forms.PictureBox();
			this.gbTaskAlgAdditionalParams = new System.Windows.Forms.GroupBox();
			this.panel8 = new System.Windows.Forms.Panel();
			this.picbxCheckInputSyn = new System.Windows.Forms.PictureBox();
			this.cbCheckInputSyn = new System.Windows.Forms.CheckBox();
			this.tbAlgAccurConstr = new System.Windows.Forms.TextBox();
			this.tbAlgAccurSln = new System.Windows.Forms.TextBox();
			this.chbxTaskAlgMaxIter = new System.Windows.Forms.CheckBox();
			this.chbxTaskAlgMaxTime = new System.Windows.Forms.CheckBox();
			this.nudAlgMaxTimeDay = new System.Windows.Forms.NumericUpDown();
			this.lblAlgMaxTimeDay = new System.Windows.Forms.Label();
			this.nudAlgMaxTimeHr = new System.Windows.Forms.NumericUpDown();
			this.lblAlgMaxTimeHr = new System.Windows.Forms.Label();
			this.nudAlgMaxTimeMinute = new System.Windows.Forms.NumericUpDown();
			this.lblAlgMaxTimeMinute = new System.Windows.Forms.Label();
			this.nudAlgMaxIter = new System.Windows.Forms.NumericUpDown();
			this.lblAlgAccurConstr = new System.Windows.Forms.Label();
			this.lblAlgAccurSln = new System.Windows.Forms.Label();
			this.nudAlgDesiredParetoNum = new System.Windows.Forms.NumericUpDown();
			this.lblAlgDesiredParetoNum = new System.Windows.Forms.Label();
			this.pnlBtnDefault = new System.Windows.Forms.Panel();
			this.pbAlgDefaultTop = new System.Windows.Forms.Button();
			this.panel12 = new System.Windows.Forms.Panel();
			this.panel14 = new System.Windows.Forms.Panel();
			this.panel9 = new System.Windows.Forms.Panel();
			this.pnlAlgOptSettings = new System.Windows.Forms.Panel();
			this.pbAlgSettings = new System.Windows.Forms.Button();
			this.lblAlgLabel = new System.Windows.Forms.Label();
			this.rbOtherAlg = new System.Windows.Forms.RadioButton();
			this.cmbOptAlgoritm = new System.Windows.Forms.ComboBox();
			this.rbLORNETROAlg = new System.Windows.Forms.RadioButton();
			this.gbxAlgSign = new System.Windows.Forms.GroupBox();
			this.grdAlgSignificance = new nmGrid.nmGridCtl();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.nudAlgDefaultSign = new System.Windows.Forms.Button();
			this.panel16 = new System.Windows.Forms.Panel();
			this.nudAlgSignValPercent = new System.Windows.Forms.NumericUpDown();
			this.panel10 = new System.Windows.Forms.Panel();
			this.lblAlgSignVal = new System.Windows.Forms.Label();
			this.panel17 = new System.Windows.Forms.Panel();
			this.panel15 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.tbpInfo = new System.Windows.Forms.TabPage();
			this.webBrowser = new System.Windows.Forms.WebBrowser();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mnuTreeView.SuspendLayout();
			this.tabMain.SuspendLayout();
			this.tbpParameters.SuspendLayout();
			this.tbpInput.SuspendLayout();
			this.pnlDefinitionIn.SuspendLayout();
			this.tbpResponse.SuspendLayout();
			this.pnlDefinitionOut.SuspendLayout();
			this.tbpSynthetic.SuspendLayout();
			this.pnlDefinitionSyn.SuspendLayout();
			this.tbpInitialPoints.SuspendLayout();
			this.pnlProtocol.SuspendLayout();
			this.pnlInitPointProtocol.SuspendLayout();
			this.pnlInitialPoints.SuspendLayout();
			this.tbpAlgorithm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.sptCntAlgSettings)).BeginInit();
			this.sptCntAlgSettings.Panel1.SuspendLayout();
			this.sptCntAlgSettings.Panel2.SuspendLayout();
			this.sptCntAlgSettings.SuspendLayout();
			this.pnlAlgTop.SuspendLayout();
			this.pnlAlgSettingsMain.SuspendLayout();
			this.gbParameters.SuspendLayout();
			this.pnlAlgTaskSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picbxAlgAccurSln)).BeginInit();
			this.gbTaskAlgAdditionalParams.SuspendLayout();
			this.panel8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picbxCheckInputSyn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxTimeDay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxTimeHr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxTimeMinute)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxIter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgDesiredParetoNum)).BeginInit();
			this.pnlBtnDefault.SuspendLayout();
			this.pnlAlgOptSettings.SuspendLayout();
			this.gbxAlgSign.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgSignValPercent)).BeginInit();
			this.tbpInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// trvMain
			// 
			this.trvMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.trvMain.ContextMenuStrip = this.mnuTreeView;
			this.trvMain.Dock = System.Windows.Forms.DockStyle.Left;
			this.trvMain.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
			this.helpProvider.SetHelpKeyword(this.trvMain, "Setting_task/Setting_task.htm");
			this.helpProvider.SetHelpNavigator(this.trvMain, System.Windows.Forms.HelpNavigator.Topic);
			this.trvMain.HideSelection = false;
			this.trvMain.Location = new System.Drawing.Point(0, 0);
			this.trvMain.Name = "trvMain";
			treeNode1.Name = "";
			treeNode1.Text = "trvMain";
			this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
			this.helpProvider.SetShowHelp(this.trvMain, true);
			this.trvMain.Size = new System.Drawing.Size(241, 1030);
			this.trvMain.TabIndex = 2;
			this.trvMain.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.trvMain_AfterLabelEdit);
			this.trvMain.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.trvMain_BeforeSelect);
			this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
			this.trvMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseDown);
			// 
			// mnuTreeView
			// 
			this.mnuTreeView.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.mnuTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniTvNodeAdd,
            this.mniTvNodeModify,
            this.mniTvNodeCopy,
            this.mniTvNodeRename,
            this.mniTvNodeRemove,
            this.mniTvNodeClear,
            this.mniTvSeparator1,
            this.mniTvNodeProps});
			this.mnuTreeView.Name = "mnuTreeView";
			this.mnuTreeView.Size = new System.Drawing.Size(150, 192);
			// 
			// mniTvNodeAdd
			// 
			this.mniTvNodeAdd.Image = nmTaskSetting.Properties.Resources.new_document;
			this.mniTvNodeAdd.Name = "mniTvNodeAdd";
			this.mniTvNodeAdd.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeAdd.Text = "&Add";
			this.mniTvNodeAdd.Click += new System.EventHandler(this.mniTvNodeAdd_Click);
			// 
			// mniTvNodeModify
			// 
			this.mniTvNodeModify.Image = nmTaskSetting.Properties.Resources.edit;
			this.mniTvNodeModify.Name = "mniTvNodeModify";
			this.mniTvNodeModify.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeModify.Text = "&Modify";
			this.mniTvNodeModify.Click += new System.EventHandler(this.mniTvNodeModify_Click);
			// 
			// mniTvNodeCopy
			// 
			this.mniTvNodeCopy.Image = nmTaskSetting.Properties.Resources.copy;
			this.mniTvNodeCopy.Name = "mniTvNodeCopy";
			this.mniTvNodeCopy.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeCopy.Text = "Copy";
			this.mniTvNodeCopy.Click += new System.EventHandler(this.mniTvNodeCopy_Click);
			// 
			// mniTvNodeRename
			// 
			this.mniTvNodeRename.Name = "mniTvNodeRename";
			this.mniTvNodeRename.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeRename.Text = "Rename";
			this.mniTvNodeRename.Click += new System.EventHandler(this.mniTvNodeRename_Click);
			// 
			// mniTvNodeRemove
			// 
			this.mniTvNodeRemove.Image = nmTaskSetting.Properties.Resources.delete;
			this.mniTvNodeRemove.Name = "mniTvNodeRemove";
			this.mniTvNodeRemove.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeRemove.Text = "&Remove";
			this.mniTvNodeRemove.Click += new System.EventHandler(this.mniTvNodeRemove_Click);
			// 
			// mniTvNodeClear
			// 
			this.mniTvNodeClear.Name = "mniTvNodeClear";
			this.mniTvNodeClear.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeClear.Text = "&Clear";
			this.mniTvNodeClear.Click += new System.EventHandler(this.mniTvNodeClear_Click);
			// 
			// mniTvSeparator1
			// 
			this.mniTvSeparator1.Name = "mniTvSeparator1";
			this.mniTvSeparator1.Size = new System.Drawing.Size(146, 6);
			// 
			// mniTvNodeProps
			// 
			this.mniTvNodeProps.Image = nmTaskSetting.Properties.Resources.settings;
			this.mniTvNodeProps.Name = "mniTvNodeProps";
			this.mniTvNodeProps.Size = new System.Drawing.Size(149, 26);
			this.mniTvNodeProps.Text = "&Properties";
			this.mniTvNodeProps.Click += new System.EventHandler(this.mniTvNodeProps_Click);
			// 
			// splMain
			// 
			this.splMain.Location = new System.Drawing.Point(241, 0);
			this.splMain.Name = "splMain";
			this.splMain.Size = new System.Drawing.Size(4, 1030);
			this.splMain.TabIndex = 3;
			this.splMain.TabStop = false;
			// 
			// tabMain
			// 
			this.tabMain.Controls.Add(this.tbpParameters);
			this.tabMain.Controls.Add(this.tbpInput);
			this.tabMain.Controls.Add(this.tbpResponse);
			this.tabMain.Controls.Add(this.tbpSynthetic);
			this.tabMain.Controls.Add(this.tbpInitialPoints);
			this.tabMain.Controls.Add(this.tbpAlgorithm);
			this.tabMain.Controls.Add(this.tbpInfo);
			this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.helpProvider.SetHelpKeyword(this.tabMain, "");
			this.helpProvider.SetHelpNavigator(this.tabMain, System.Windows.Forms.HelpNavigator.Topic);
			this.tabMain.Location = new System.Drawing.Point(245, 0);
			this.tabMain.Name = "tabMain";
			this.tabMain.SelectedIndex = 0;
			this.helpProvider.SetShowHelp(this.tabMain, true);
			this.tabMain.Size = new System.Drawing.Size(1762, 1030);
			this.tabMain.TabIndex = 4;
			this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
			// 
			// tbpParameters
			// 
			this.tbpParameters.Controls.Add(this.nmParameters);
			this.tbpParameters.Location = new System.Drawing.Point(4, 26);
			this.tbpParameters.Name = "tbpParameters";
			this.tbpParameters.Size = new System.Drawing.Size(1754, 1000);
			this.tbpParameters.TabIndex = 6;
			this.tbpParameters.Text = "Все параметры";
			this.tbpParameters.UseVisualStyleBackColor = true;
			// 
			// nmParameters
			// 
			this.nmParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpProvider.SetHelpNavigator(this.nmParameters, System.Windows.Forms.HelpNavigator.Topic);
			this.nmParameters.Location = new System.Drawing.Point(0, 0);
			this.nmParameters.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.nmParameters.Name = "nmParameters";
			this.nmParameters.Position = positions1;
			this.helpProvider.SetShowHelp(this.nmParameters, true);
			this.nmParameters.Size = new System.Drawing.Size(1754, 1000);
			this.nmParameters.TabIndex = 0;
			this.nmParameters.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grds_BeforeRowEditBegin);
			this.nmParameters.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
			this.nmParameters.BeforeAddSynthetic += new nmGrid.nmEventHandlerBeforeRowAdd(this.grdSynthetic_BeforeRowAdd);
			this.nmParameters.AfterAddSynthetic += new nmGrid.nmEventHandlerAfterRowAdd(this.grdSynthetic_AfterRowAdd);
			this.nmParameters.BeforeDeleteSynthetic += new nmGrid.nmEventHandlerBeforeRowDelete(this.grdSynthetic_BeforeRowDelete);
			this.nmParameters.HeaderClicked += new nmTaskSetting.Parameters.nmParameters.HeaderClickedEventHandler(this.grds_HeaderClicked);
			this.nmParameters.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
			// 
			// tbpInput
			// 
			this.tbpInput.Controls.Add(this.grdInput);
			this.tbpInput.Controls.Add(this.pnlDefinitionIn);
			this.helpProvider.SetHelpKeyword(this.tbpInput, "Setting_task/Task_setting/Analysis_Input.htm");
			this.helpProvider.SetHelpNavigator(this.tbpInput, System.Windows.Forms.HelpNavigator.Topic);
			this.tbpInput.Location = new System.Drawing.Point(4, 26);
			this.tbpInput.Name = "tbpInput";
			this.helpProvider.SetShowHelp(this.tbpInput, true);
			this.tbpInput.Size = new System.Drawing.Size(192, 70);
			this.tbpInput.TabIndex = 0;
			this.tbpInput.Text = "Входные параметры";
			// 
			// grdInput
			// 
			this.grdInput.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
			this.grdInput.CellAutoWidth = false;
			this.grdInput.ColumnArr = null;
			this.grdInput.CursorHighLight = true;
			this.grdInput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdInput.FlagsOfUserOperationsEnabled = ((uint)(508u));
			this.grdInput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
			this.grdInput.FormatsArr = null;
			this.grdInput.GridBackColor = System.Drawing.SystemColors.Window;
			this.grdInput.GridBackColorBkg = System.Drawing.Color.Gray;
			this.grdInput.GridBackColorFixed = System.Drawing.SystemColors.Control;
			this.grdInput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
			this.grdInput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.grdInput.GridForeColor = System.Drawing.SystemColors.WindowText;
			this.grdInput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
			this.grdInput.HeaderOrientation = nmShared.nmGridHeaderOrientation.HorizontalHeader;
			this.grdInput.HeaderStyle = nmShared.nmGridHeaderStyle.Standard3D;
			this.helpProvider.SetHelpKeyword(this.grdInput, "Setting_task/Task_setting/Analysis_Input.htm");
			this.helpProvider.SetHelpNavigator(this.grdInput, System.Windows.Forms.HelpNavigator.Topic);
			this.grdInput.Location = new System.Drawing.Point(0, 32);
			this.grdInput.Maxs = null;
			this.grdInput.MenuImageList = null;
			this.grdInput.Mins = null;
			this.grdInput.Name = "grdInput";
			this.grdInput.Redraw = true;
			this.grdInput.ScrollPosH = 0;
			this.grdInput.ScrollPosV = 0;
			this.helpProvider.SetShowHelp(this.grdInput, true);
			this.grdInput.Size = new System.Drawing.Size(192, 38);
			this.grdInput.SortColumnIndex = -1;
			this.grdInput.SortDirection = nmShared.nmGridSortDirection.NoSort;
			this.grdInput.TabIndex = 2;
			this.grdInput.TextCaption = "";
			this.grdInput.TextVisible = false;
			this.grdInput.ValueArr = null;
			this.grdInput.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grds_BeforeRowEditBegin);
			this.grdInput.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
			this.grdInput.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grdInput_AfterRowEditEnd);
			this.grdInput.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
			this.grdInput.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grds_GridCopy);
			this.grdInput.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grds_GridPaste);
			this.grdInput.GridClipBoardDataCheck += new nmGrid.nmEventHandlerGridClipBoardDataCheck(this.grds_GridClipBoardDataCheck);
			this.grdInput.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grds_AfterSort);
			this.grdInput.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
			this.grdInput.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
			this.grdInput.ModifyMenuBeforePopUp += new nmGrid.nmEventHandlerModifyMenuBeforePopUp(this.grds_ModifyMenuBeforePopUp);
			this.grdInput.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grdInput_AfterPaint);
			this.grdInput.IsMainVerbEnabled += new nmGrid.nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
			this.grdInput.Leave += new System.EventHandler(this.grds_Leave);
			// 
			// pnlDefinitionIn
			// 
			this.pnlDefinitionIn.Controls.Add(this.nmmpInput);
			this.pnlDefinitionIn.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDefinitionIn.Location = new System.Drawing.Point(0, 0);
			this.pnlDefinitionIn.Name = "pnlDefinitionIn";
			this.pnlDefinitionIn.Size = new System.Drawing.Size(192, 32);
			this.pnlDefinitionIn.TabIndex = 8;
			// 
			// nmmpInput
			// 
			this.nmmpInput.CmbModeUIFrml = false;
			this.nmmpInput.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.nmmpInput.EnumMode = false;
			this.nmmpInput.EnumText = "Экономические потребности";
			this.nmmpInput.EnumVisible = false;
			this.helpProvider.SetHelpKeyword(this.nmmpInput, "Setting_task/rul_insert_formules.htm");
			this.helpProvider.SetHelpNavigator(this.nmmpInput, System.Windows.Forms.HelpNavigator.Topic);
			this.nmmpInput.Location = new System.Drawing.Point(0, 0);
			this.nmmpInput.Name = "nmmpInput";
			this.helpProvider.SetShowHelp(this.nmmpInput, true);
			this.nmmpInput.Size = new System.Drawing.Size(192, 32);
			this.nmmpInput.TabIndex = 1;
			this.nmmpInput.UIMode = nmMathParser.MathParserUIMode.ModeFormula;
			this.nmmpInput.OnBoundChangedEvent += new nmMathParser.OnBoundChangedEventHandler(this.nmmps_OnBoundChangedEvent);
			// 
			// tbpResponse
			// 
			this.tbpResponse.Controls.Add(this.grdOutput);
			this.tbpResponse.Controls.Add(this.pnlDefinitionOut);
			this.helpProvider.SetHelpKeyword(this.tbpResponse, "Setting_task/Task_setting/Analysis_Output.htm");
			this.helpProvider.SetHelpNavigator(this.tbpResponse, System.Windows.Forms.HelpNavigator.Topic);
			this.tbpResponse.Location = new System.Drawing.Point(4, 26);
			this.tbpResponse.Name = "tbpResponse";
			this.helpProvider.SetShowHelp(this.tbpResponse, true);
			this.tbpResponse.Size = new System.Drawing.Size(192, 70);
			this.tbpResponse.TabIndex = 2;
			this.tbpResponse.Text = "Отклики";
			this.tbpResponse.Visible = false;
			// 
			// grdOutput
			// 
			this.grdOutput.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
			this.grdOutput.CellAutoWidth = false;
			this.grdOutput.ColumnArr = null;
			this.grdOutput.CursorHighLight = true;
			this.grdOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdOutput.FlagsOfUserOperationsEnabled = ((uint)(508u));
			this.grdOutput.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
			this.grdOutput.FormatsArr = null;
			this.grdOutput.GridBackColor = System.Drawing.SystemColors.Window;
			this.grdOutput.GridBackColorBkg = System.Drawing.Color.Gray;
			this.grdOutput.GridBackColorFixed = System.Drawing.SystemColors.Control;
			this.grdOutput.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
			this.grdOutput.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.grdOutput.GridForeColor = System.Drawing.SystemColors.WindowText;
			this.grdOutput.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
			this.grdOutput.HeaderOrientation = nmShared.nmGridHeaderOrientation.HorizontalHeader;
			this.grdOutput.HeaderStyle = nmShared.nmGridHeaderStyle.Standard3D;
			this.helpProvider.SetHelpKeyword(this.grdOutput, "Setting_task/Task_setting/Analysis_Output.htm");
			this.helpProvider.SetHelpNavigator(this.grdOutput, System.Windows.Forms.HelpNavigator.Topic);
			this.grdOutput.Location = new System.Drawing.Point(0, 32);
			this.grdOutput.Maxs = null;
			this.grdOutput.MenuImageList = null;
			this.grdOutput.Mins = null;
			this.grdOutput.Name = "grdOutput";
			this.grdOutput.Redraw = true;
			this.grdOutput.ScrollPosH = 0;
			this.grdOutput.ScrollPosV = 0;
			this.helpProvider.SetShowHelp(this.grdOutput, true);
			this.grdOutput.Size = new System.Drawing.Size(192, 38);
			this.grdOutput.SortColumnIndex = -1;
			this.grdOutput.SortDirection = nmShared.nmGridSortDirection.NoSort;
			this.grdOutput.TabIndex = 3;
			this.grdOutput.TextCaption = "";
			this.grdOutput.TextVisible = false;
			this.grdOutput.ValueArr = null;
			this.grdOutput.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grds_BeforeRowEditBegin);
			this.grdOutput.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
			this.grdOutput.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grdOutput_AfterRowEditEnd);
			this.grdOutput.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
			this.grdOutput.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grds_ColumnResize);
			this.grdOutput.RowResize += new nmGrid.nmEventHandlerRowResize(this.grds_RowResize);
			this.grdOutput.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grds_GridCopy);
			this.grdOutput.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grds_GridPaste);
			this.grdOutput.GridClipBoardDataCheck += new nmGrid.nmEventHandlerGridClipBoardDataCheck(this.grds_GridClipBoardDataCheck);
			this.grdOutput.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grds_Scroll);
			this.grdOutput.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grds_AfterSort);
			this.grdOutput.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
			this.grdOutput.BeforeGridScroll += new nmGrid.nmEventHandlerBeforeGridScroll(this.grdOutput_BeforeGridScroll);
			this.grdOutput.AfterGridScroll += new nmGrid.nmEventHandlerAfterGridScroll(this.grds_AfterGridScroll);
			this.grdOutput.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
			this.grdOutput.ModifyMenuBeforePopUp += new nmGrid.nmEventHandlerModifyMenuBeforePopUp(this.grds_ModifyMenuBeforePopUp);
			this.grdOutput.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grdOutput_AfterPaint);
			this.grdOutput.IsMainVerbEnabled += new nmGrid.nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
			this.grdOutput.Leave += new System.EventHandler(this.grds_Leave);
			// 
			// pnlDefinitionOut
			// 
			this.pnlDefinitionOut.Controls.Add(this.nmmpOutput);
			this.pnlDefinitionOut.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDefinitionOut.Location = new System.Drawing.Point(0, 0);
			this.pnlDefinitionOut.Name = "pnlDefinitionOut";
			this.pnlDefinitionOut.Size = new System.Drawing.Size(192, 32);
			this.pnlDefinitionOut.TabIndex = 8;
			// 
			// nmmpOutput
			// 
			this.nmmpOutput.CmbModeUIFrml = false;
			this.nmmpOutput.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nmmpOutput.EnumMode = false;
			this.nmmpOutput.EnumText = "Экономические потребности";
			this.nmmpOutput.EnumVisible = false;
			this.helpProvider.SetHelpKeyword(this.nmmpOutput, "Setting_task/rul_insert_formules.htm");
			this.helpProvider.SetHelpNavigator(this.nmmpOutput, System.Windows.Forms.HelpNavigator.Topic);
			this.nmmpOutput.Location = new System.Drawing.Point(0, 0);
			this.nmmpOutput.Name = "nmmpOutput";
			this.helpProvider.SetShowHelp(this.nmmpOutput, true);
			this.nmmpOutput.Size = new System.Drawing.Size(192, 32);
			this.nmmpOutput.TabIndex = 2;
			this.nmmpOutput.UIMode = nmMathParser.MathParserUIMode.ModeFormula;
			this.nmmpOutput.OnBoundChangedEvent += new nmMathParser.OnBoundChangedEventHandler(this.nmmps_OnBoundChangedEvent);
			// 
			// tbpSynthetic
			// 
			this.tbpSynthetic.Controls.Add(this.grdSynthetic);
			this.tbpSynthetic.Controls.Add(this.pnlDefinitionSyn);
			this.helpProvider.SetHelpKeyword(this.tbpSynthetic, "Setting_task/Synthetic_setting.htm");
			this.helpProvider.SetHelpNavigator(this.tbpSynthetic, System.Windows.Forms.HelpNavigator.Topic);
			this.tbpSynthetic.Location = new System.Drawing.Point(4, 26);
			this.tbpSynthetic.Name = "tbpSynthetic";
			this.helpProvider.SetShowHelp(this.tbpSynthetic, true);
			this.tbpSynthetic.Size = new System.Drawing.Size(192, 70);
			this.tbpSynthetic.TabIndex = 1;
			this.tbpSynthetic.Text = "Синтетические параметры";
			this.tbpSynthetic.Visible = false;
			// 
			// grdSynthetic
			// 
			this.grdSynthetic.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
			this.grdSynthetic.CellAutoWidth = false;
			this.grdSynthetic.ColumnArr = null;
			this.grdSynthetic.CursorHighLight = true;
			this.grdSynthetic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdSynthetic.FlagsOfUserOperationsEnabled = ((uint)(8701u));
			this.grdSynthetic.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
			this.grdSynthetic.FormatsArr = null;
			this.grdSynthetic.GridBackColor = System.Drawing.SystemColors.Window;
			this.grdSynthetic.GridBackColorBkg = System.Drawing.Color.Gray;
			this.grdSynthetic.GridBackColorFixed = System.Drawing.SystemColors.Control;
			this.grdSynthetic.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
			this.grdSynthetic.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.grdSynthetic.GridForeColor = System.Drawing.SystemColors.WindowText;
			this.grdSynthetic.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
			this.grdSynthetic.HeaderOrientation = nmShared.nmGridHeaderOrientation.HorizontalHeader;
			this.grdSynthetic.HeaderStyle = nmShared.nmGridHeaderStyle.Standard3D;
			this.helpProvider.SetHelpKeyword(this.grdSynthetic, "Setting_task/Synthetic_setting.htm");
			this.helpProvider.SetHelpNavigator(this.grdSynthetic, System.Windows.Forms.HelpNavigator.Topic);
			this.grdSynthetic.Location = new System.Drawing.Point(0, 32);
			this.grdSynthetic.Maxs = null;
			this.grdSynthetic.MenuImageList = null;
			this.grdSynthetic.Mins = null;
			this.grdSynthetic.Name = "grdSynthetic";
			this.grdSynthetic.Redraw = true;
			this.grdSynthetic.ScrollPosH = 0;
			this.grdSynthetic.ScrollPosV = 0;
			this.helpProvider.SetShowHelp(this.grdSynthetic, true);
			this.grdSynthetic.Size = new System.Drawing.Size(192, 38);
			this.grdSynthetic.SortColumnIndex = -1;
			this.grdSynthetic.SortDirection = nmShared.nmGridSortDirection.NoSort;
			this.grdSynthetic.TabIndex = 3;
			this.grdSynthetic.TextCaption = "";
			this.grdSynthetic.TextVisible = false;
			this.grdSynthetic.ValueArr = null;
			this.grdSynthetic.BeforeRowAdd += new nmGrid.nmEventHandlerBeforeRowAdd(this.grdSynthetic_BeforeRowAdd);
			this.grdSynthetic.AfterRowAdd += new nmGrid.nmEventHandlerAfterRowAdd(this.grdSynthetic_AfterRowAdd);
			this.grdSynthetic.BeforeRowDelete += new nmGrid.nmEventHandlerBeforeRowDelete(this.grdSynthetic_BeforeRowDelete);
			this.grdSynthetic.BeforeRowEditBegin += new nmGrid.nmEventHandlerBeforeRowEditBegin(this.grds_BeforeRowEditBegin);
			this.grdSynthetic.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grds_BeforeRowEditEnd);
			this.grdSynthetic.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grdSynthetic_AfterRowEditEnd);
			this.grdSynthetic.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grds_CellEnter);
			this.grdSynthetic.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grds_ColumnResize);
			this.grdSynthetic.RowResize += new nmGrid.nmEventHandlerRowResize(this.grds_RowResize);
			this.grdSynthetic.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grds_GridCopy);
			this.grdSynthetic.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grds_GridPaste);
			this.grdSynthetic.GridClipBoardDataCheck += new nmGrid.nmEventHandlerGridClipBoardDataCheck(this.grds_GridClipBoardDataCheck);
			this.grdSynthetic.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grds_Scroll);
			this.grdSynthetic.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grds_AfterSort);
			this.grdSynthetic.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
			this.grdSynthetic.AfterGridScroll += new nmGrid.nmEventHandlerAfterGridScroll(this.grds_AfterGridScroll);
			this.grdSynthetic.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
			this.grdSynthetic.RowsDelete += new nmGrid.nmEventHandlerRowsDelete(this.grdSynthetic_RowsDelete);
			this.grdSynthetic.RowsDeleteIsEnabled += new nmGrid.nmEventHandlerRowsDeleteIsEnabled(this.grdSynthetic_RowsDeleteIsEnabled);
			this.grdSynthetic.ModifyMenuBeforePopUp += new nmGrid.nmEventHandlerModifyMenuBeforePopUp(this.grds_ModifyMenuBeforePopUp);
			this.grdSynthetic.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grdSynthetic_AfterPaint);
			this.grdSynthetic.IsMainVerbEnabled += new nmGrid.nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
			this.grdSynthetic.Leave += new System.EventHandler(this.grds_Leave);
			// 
			// pnlDefinitionSyn
			// 
			this.pnlDefinitionSyn.Controls.Add(this.nmmpSynthetic);
			this.pnlDefinitionSyn.Controls.Add(this.pbAddRow);
			this.pnlDefinitionSyn.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDefinitionSyn.Location = new System.Drawing.Point(0, 0);
			this.pnlDefinitionSyn.Name = "pnlDefinitionSyn";
			this.pnlDefinitionSyn.Size = new System.Drawing.Size(192, 32);
			this.pnlDefinitionSyn.TabIndex = 9;
			// 
			// nmmpSynthetic
			// 
			this.nmmpSynthetic.CmbModeUIFrml = false;
			this.nmmpSynthetic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.nmmpSynthetic.EnumMode = false;
			this.nmmpSynthetic.EnumText = "Экономические потребности";
			this.nmmpSynthetic.EnumVisible = false;
			this.helpProvider.SetHelpKeyword(this.nmmpSynthetic, "Setting_task/rul_insert_formules.htm");
			this.helpProvider.SetHelpNavigator(this.nmmpSynthetic, System.Windows.Forms.HelpNavigator.Topic);
			this.nmmpSynthetic.Location = new System.Drawing.Point(41, 0);
			this.nmmpSynthetic.Name = "nmmpSynthetic";
			this.helpProvider.SetShowHelp(this.nmmpSynthetic, true);
			this.nmmpSynthetic.Size = new System.Drawing.Size(151, 32);
			this.nmmpSynthetic.TabIndex = 2;
			this.nmmpSynthetic.UIMode = nmMathParser.MathParserUIMode.ModeFormula;
			this.nmmpSynthetic.OnBoundChangedEvent += new nmMathParser.OnBoundChangedEventHandler(this.nmmps_OnBoundChangedEvent);
			// 
			// pbAddRow
			// 
			this.pbAddRow.Dock = System.Windows.Forms.DockStyle.Left;
			this.pbAddRow.Image = ((System.Drawing.Image)(resources.GetObject("pbAddRow.Image")));
			this.pbAddRow.Location = new System.Drawing.Point(0, 0);
			this.pbAddRow.Name = "pbAddRow";
			this.pbAddRow.Size = new System.Drawing.Size(41, 32);
			this.pbAddRow.TabIndex = 3;
			this.pbAddRow.UseVisualStyleBackColor = true;
			this.pbAddRow.Click += new System.EventHandler(this.pbAddRow_Click);
			// 
			// tbpInitialPoints
			// 
			this.tbpInitialPoints.Controls.Add(this.pnlProtocol);
			this.tbpInitialPoints.Controls.Add(this.splInitialPointsH);
			this.tbpInitialPoints.Controls.Add(this.pnlInitialPoints);
			this.helpProvider.SetHelpKeyword(this.tbpInitialPoints, "Setting_task/Add_Initial_Points.htm");
			this.helpProvider.SetHelpNavigator(this.tbpInitialPoints, System.Windows.Forms.HelpNavigator.Topic);
			this.tbpInitialPoints.Location = new System.Drawing.Point(4, 26);
			this.tbpInitialPoints.Name = "tbpInitialPoints";
			this.helpProvider.SetShowHelp(this.tbpInitialPoints, true);
			this.tbpInitialPoints.Size = new System.Drawing.Size(192, 70);
			this.tbpInitialPoints.TabIndex = 4;
			this.tbpInitialPoints.Text = "Начальные точки";
			// 
			// pnlProtocol
			// 
			this.pnlProtocol.Controls.Add(this.grdsProtocol);
			this.pnlProtocol.Controls.Add(this.pnlInitPointProtocol);
			this.pnlProtocol.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlProtocol.Location = new System.Drawing.Point(0, 155);
			this.pnlProtocol.Name = "pnlProtocol";
			this.pnlProtocol.Size = new System.Drawing.Size(192, 0);
			this.pnlProtocol.TabIndex = 3;
			// 
			// grdsProtocol
			// 
			this.grdsProtocol.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdsProtocol.FlagsOfUserOperationsEnabled = ((uint)(436u));
			this.grdsProtocol.GridsRedraw = true;
			this.helpProvider.SetHelpKeyword(this.grdsProtocol, "Setting_task/Add_Initial_Points.htm");
			this.helpProvider.SetHelpNavigator(this.grdsProtocol, System.Windows.Forms.HelpNavigator.Topic);
			this.grdsProtocol.InParamsGridVisible = true;
			this.grdsProtocol.IsActiveSelection = true;
			this.grdsProtocol.IsDirty = false;
			this.grdsProtocol.IsParamStudio = false;
			this.grdsProtocol.Location = new System.Drawing.Point(0, 40);
			this.grdsProtocol.MenuImageList = null;
			this.grdsProtocol.Name = "grdsProtocol";
			this.grdsProtocol.OutParamsGridVisible = true;
			this.grdsProtocol.Protocol = ((nmProjInfo.nmProtocolPointCln)(resources.GetObject("grdsProtocol.Protocol")));
			this.grdsProtocol.ScrollAutoSynchronize = true;
			this.grdsProtocol.SelectedCallIndex = -1;
			this.grdsProtocol.SelectedRowIndex = -1;
			this.helpProvider.SetShowHelp(this.grdsProtocol, true);
			this.grdsProtocol.Size = new System.Drawing.Size(192, 0);
			this.grdsProtocol.SynParamsGridVisible = true;
			this.grdsProtocol.TabIndex = 17;
			this.grdsProtocol.TableInfoVisible = false;
			this.grdsProtocol.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdsProtocol_CellEnter);
			this.grdsProtocol.GridSplit += new nmGridProtocol.nmEventHandlerGridSplit(this.grdsProt_GridSplit);
			this.grdsProtocol.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grdsProt_ColumnResize);
			this.grdsProtocol.RowResize += new nmGrid.nmEventHandlerRowResize(this.grdsProt_RowResize);
			this.grdsProtocol.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grdsProt_GridCopy);
			this.grdsProtocol.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grdsProt_GridPaste);
			this.grdsProtocol.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grdsProt_Scroll);
			this.grdsProtocol.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grdsProtocol_AfterSort);
			this.grdsProtocol.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdsProt_ColumnInfoChange);
			this.grdsProtocol.hGetGridProtocolString += new nmGridProtocol.nmEventHandlerGetGridProtocolString(this.grdsProtocol_hGetGridProtocolString);
			this.grdsProtocol.hOnAddPointsToInitialGrid += new nmGridProtocol.nmEventHandlerOnAddPointsToInitialGrid(this.grdsProtocol_hOnAddPointsToInitialGrid);
			this.grdsProtocol.Enter += new System.EventHandler(this.grdsProt_Enter);
			this.grdsProtocol.Leave += new System.EventHandler(this.grdsProt_Leave);
			// 
			// pnlInitPointProtocol
			// 
			this.pnlInitPointProtocol.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlInitPointProtocol.Controls.Add(this.lblProtocolPointCount);
			this.pnlInitPointProtocol.Controls.Add(this.lblProtocolPointText);
			this.pnlInitPointProtocol.Controls.Add(this.pbAdd2InitialFromProtocol);
			this.pnlInitPointProtocol.Controls.Add(this.cbxInitPointProtocolFullFiltered);
			this.pnlInitPointProtocol.Controls.Add(this.lblProtocol);
			this.pnlInitPointProtocol.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlInitPointProtocol.Location = new System.Drawing.Point(0, 0);
			this.pnlInitPointProtocol.Name = "pnlInitPointProtocol";
			this.pnlInitPointProtocol.Size = new System.Drawing.Size(192, 40);
			this.pnlInitPointProtocol.TabIndex = 18;
			// 
			// lblProtocolPointCount
			// 
			this.lblProtocolPointCount.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblProtocolPointCount.Location = new System.Drawing.Point(519, 0);
			this.lblProtocolPointCount.Name = "lblProtocolPointCount";
			this.lblProtocolPointCount.Size = new System.Drawing.Size(64, 36);
			this.lblProtocolPointCount.TabIndex = 19;
			this.lblProtocolPointCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblProtocolPointText
			// 
			this.lblProtocolPointText.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblProtocolPointText.Location = new System.Drawing.Point(456, 0);
			this.lblProtocolPointText.Name = "lblProtocolPointText";
			this.lblProtocolPointText.Size = new System.Drawing.Size(63, 36);
			this.lblProtocolPointText.TabIndex = 18;
			this.lblProtocolPointText.Text = "Точек:";
			this.lblProtocolPointText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbAdd2InitialFromProtocol
			// 
			this.pbAdd2InitialFromProtocol.Image = ((System.Drawing.Image)(resources.GetObject("pbAdd2InitialFromProtocol.Image")));
			this.pbAdd2InitialFromProtocol.Location = new System.Drawing.Point(589, 3);
			this.pbAdd2InitialFromProtocol.Name = "pbAdd2InitialFromProtocol";
			this.pbAdd2InitialFromProtocol.Size = new System.Drawing.Size(76, 29);
			this.pbAdd2InitialFromProtocol.TabIndex = 17;
			this.toolTip.SetToolTip(this.pbAdd2InitialFromProtocol, "Сделать выбранные точки начальными");
			this.pbAdd2InitialFromProtocol.UseVisualStyleBackColor = true;
			this.pbAdd2InitialFromProtocol.Click += new System.EventHandler(this.pbAdd2InitialFromProtocol_Click);
			// 
			// cbxInitPointProtocolFullFiltered
			// 
			this.cbxInitPointProtocolFullFiltered.Checked = true;
			this.cbxInitPointProtocolFullFiltered.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxInitPointProtocolFullFiltered.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbxInitPointProtocolFullFiltered.Location = new System.Drawing.Point(156, 0);
			this.cbxInitPointProtocolFullFiltered.Name = "cbxInitPointProtocolFullFiltered";
			this.cbxInitPointProtocolFullFiltered.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.cbxInitPointProtocolFullFiltered.Size = new System.Drawing.Size(300, 36);
			this.cbxInitPointProtocolFullFiltered.TabIndex = 16;
			this.cbxInitPointProtocolFullFiltered.Text = "Фильтрация по ограничениям";
			this.cbxInitPointProtocolFullFiltered.CheckedChanged += new System.EventHandler(this.cbxInitPointProtocolFullFiltered_CheckedChanged);
			// 
			// lblProtocol
			// 
			this.lblProtocol.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblProtocol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblProtocol.Location = new System.Drawing.Point(0, 0);
			this.lblProtocol.Name = "lblProtocol";
			this.helpProvider.SetShowHelp(this.lblProtocol, false);
			this.lblProtocol.Size = new System.Drawing.Size(156, 36);
			this.lblProtocol.TabIndex = 15;
			this.lblProtocol.Text = "Протокол";
			this.lblProtocol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splInitialPointsH
			// 
			this.splInitialPointsH.Dock = System.Windows.Forms.DockStyle.Top;
			this.splInitialPointsH.Location = new System.Drawing.Point(0, 152);
			this.splInitialPointsH.Name = "splInitialPointsH";
			this.splInitialPointsH.Size = new System.Drawing.Size(192, 3);
			this.splInitialPointsH.TabIndex = 2;
			this.splInitialPointsH.TabStop = false;
			// 
			// pnlInitialPoints
			// 
			this.pnlInitialPoints.Controls.Add(this.grdsInitialPoints);
			this.pnlInitialPoints.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlInitialPoints.Location = new System.Drawing.Point(0, 0);
			this.pnlInitialPoints.Name = "pnlInitialPoints";
			this.pnlInitialPoints.Size = new System.Drawing.Size(192, 152);
			this.pnlInitialPoints.TabIndex = 0;
			// 
			// grdsInitialPoints
			// 
			this.grdsInitialPoints.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdsInitialPoints.FlagsOfUserOperationsEnabled = ((uint)(8319u));
			this.grdsInitialPoints.GridsRedraw = true;
			this.helpProvider.SetHelpKeyword(this.grdsInitialPoints, "Setting_task/Add_Initial_Points.htm");
			this.helpProvider.SetHelpNavigator(this.grdsInitialPoints, System.Windows.Forms.HelpNavigator.Topic);
			this.grdsInitialPoints.InParamsGridVisible = true;
			this.grdsInitialPoints.IsActiveSelection = true;
			this.grdsInitialPoints.IsDirty = false;
			this.grdsInitialPoints.IsParamStudio = false;
			this.grdsInitialPoints.Location = new System.Drawing.Point(0, 0);
			this.grdsInitialPoints.MenuImageList = null;
			this.grdsInitialPoints.Name = "grdsInitialPoints";
			this.grdsInitialPoints.OutParamsGridVisible = true;
			this.grdsInitialPoints.Protocol = ((nmProjInfo.nmProtocolPointCln)(resources.GetObject("grdsInitialPoints.Protocol")));
			this.grdsInitialPoints.ScrollAutoSynchronize = true;
			this.grdsInitialPoints.SelectedCallIndex = -1;
			this.grdsInitialPoints.SelectedRowIndex = -1;
			this.helpProvider.SetShowHelp(this.grdsInitialPoints, true);
			this.grdsInitialPoints.Size = new System.Drawing.Size(192, 152);
			this.grdsInitialPoints.SynParamsGridVisible = true;
			this.grdsInitialPoints.TabIndex = 0;
			this.grdsInitialPoints.TableInfoVisible = false;
			this.grdsInitialPoints.ProtocolChanged += new nmGridProtocol.nmEventHandlerProtocolChanged(this.grdsInitialPoints_ProtocolChanged);
			this.grdsInitialPoints.BeforeRowAdd += new nmGrid.nmEventHandlerBeforeRowAdd(this.grdsInitialPoints_BeforeRowAdd);
			this.grdsInitialPoints.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grdsInitialPoints_BeforeRowEditEnd);
			this.grdsInitialPoints.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdsInitialPoints_CellEnter);
			this.grdsInitialPoints.GridSplit += new nmGridProtocol.nmEventHandlerGridSplit(this.grdsProt_GridSplit);
			this.grdsInitialPoints.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grdsProt_ColumnResize);
			this.grdsInitialPoints.RowResize += new nmGrid.nmEventHandlerRowResize(this.grdsProt_RowResize);
			this.grdsInitialPoints.GridCopy += new nmGrid.nmEventHandlerGridCopy(this.grdsProt_GridCopy);
			this.grdsInitialPoints.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grdsProt_GridPaste);
			this.grdsInitialPoints.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grdsProt_Scroll);
			this.grdsInitialPoints.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdsProt_ColumnInfoChange);
			this.grdsInitialPoints.GridProtocolAfterPaste += new nmGridProtocol.nmEventHandlerGridProtocolAfterPaste(this.grdsInitialPoints_GridProtocolAfterPaste);
			this.grdsInitialPoints.RedrawRow += new nmGridProtocol.nmEventHandlerGridProtocolRedrawRow(this.grdsInitialPoints_RedrawRow);
			this.grdsInitialPoints.hGetGridProtocolString += new nmGridProtocol.nmEventHandlerGetGridProtocolString(this.grdsInitialPoints_hGetGridProtocolString);
			this.grdsInitialPoints.RowsDelete += new nmGrid.nmEventHandlerRowsDelete(this.grdsInitialPoints_RowsDelete);
			this.grdsInitialPoints.Enter += new System.EventHandler(this.grdsInitialPoints_Enter);
			this.grdsInitialPoints.Leave += new System.EventHandler(this.grdsInitialPoints_Leave);
			// 
			// tbpAlgorithm
			// 
			this.tbpAlgorithm.AutoScroll = true;
			this.tbpAlgorithm.Controls.Add(this.sptCntAlgSettings);
			this.tbpAlgorithm.Controls.Add(this.panel4);
			this.tbpAlgorithm.Controls.Add(this.panel3);
			this.helpProvider.SetHelpKeyword(this.tbpAlgorithm, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.tbpAlgorithm, System.Windows.Forms.HelpNavigator.Topic);
			this.tbpAlgorithm.Location = new System.Drawing.Point(4, 26);
			this.tbpAlgorithm.Name = "tbpAlgorithm";
			this.helpProvider.SetShowHelp(this.tbpAlgorithm, true);
			this.tbpAlgorithm.Size = new System.Drawing.Size(1754, 1000);
			this.tbpAlgorithm.TabIndex = 3;
			this.tbpAlgorithm.Text = "Алгоритм";
			this.tbpAlgorithm.Visible = false;
			// 
			// sptCntAlgSettings
			// 
			this.sptCntAlgSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sptCntAlgSettings.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.sptCntAlgSettings.Location = new System.Drawing.Point(8, 0);
			this.sptCntAlgSettings.Name = "sptCntAlgSettings";
			this.sptCntAlgSettings.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// sptCntAlgSettings.Panel1
			// 
			this.sptCntAlgSettings.Panel1.Controls.Add(this.pnlAlgTop);
			this.sptCntAlgSettings.Panel1MinSize = 160;
			// 
			// sptCntAlgSettings.Panel2
			// 
			this.sptCntAlgSettings.Panel2.Controls.Add(this.gbxAlgSign);
			this.sptCntAlgSettings.Size = new System.Drawing.Size(1738, 1000);
			this.sptCntAlgSettings.SplitterDistance = 360;
			this.sptCntAlgSettings.TabIndex = 21;
			// 
			// pnlAlgTop
			// 
			this.pnlAlgTop.Controls.Add(this.pnlAlgSettingsMain);
			this.pnlAlgTop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAlgTop.Location = new System.Drawing.Point(0, 0);
			this.pnlAlgTop.Name = "pnlAlgTop";
			this.helpProvider.SetShowHelp(this.pnlAlgTop, true);
			this.pnlAlgTop.Size = new System.Drawing.Size(1738, 360);
			this.pnlAlgTop.TabIndex = 17;
			// 
			// pnlAlgSettingsMain
			// 
			this.pnlAlgSettingsMain.Controls.Add(this.gbParameters);
			this.pnlAlgSettingsMain.Controls.Add(this.panel9);
			this.pnlAlgSettingsMain.Controls.Add(this.pnlAlgOptSettings);
			this.pnlAlgSettingsMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAlgSettingsMain.Location = new System.Drawing.Point(0, 0);
			this.pnlAlgSettingsMain.Name = "pnlAlgSettingsMain";
			this.pnlAlgSettingsMain.Size = new System.Drawing.Size(1738, 360);
			this.pnlAlgSettingsMain.TabIndex = 53;
			// 
			// gbParameters
			// 
			this.gbParameters.Controls.Add(this.pnlAlgTaskSettings);
			this.gbParameters.Controls.Add(this.pnlBtnDefault);
			this.gbParameters.Controls.Add(this.panel14);
			this.gbParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helpProvider.SetHelpKeyword(this.gbParameters, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.gbParameters, System.Windows.Forms.HelpNavigator.Topic);
			this.gbParameters.Location = new System.Drawing.Point(0, 65);
			this.gbParameters.Name = "gbParameters";
			this.helpProvider.SetShowHelp(this.gbParameters, true);
			this.gbParameters.Size = new System.Drawing.Size(1730, 295);
			this.gbParameters.TabIndex = 52;
			this.gbParameters.TabStop = false;
			this.gbParameters.Text = "Параметры";
			// 
			// pnlAlgTaskSettings
			// 
			this.pnlAlgTaskSettings.AutoScroll = true;
			this.pnlAlgTaskSettings.Controls.Add(this.picbxAlgAccurSln);
			this.pnlAlgTaskSettings.Controls.Add(this.gbTaskAlgAdditionalParams);
			this.pnlAlgTaskSettings.Controls.Add(this.tbAlgAccurConstr);
			this.pnlAlgTaskSettings.Controls.Add(this.tbAlgAccurSln);
			this.pnlAlgTaskSettings.Controls.Add(this.chbxTaskAlgMaxIter);
			this.pnlAlgTaskSettings.Controls.Add(this.chbxTaskAlgMaxTime);
			this.pnlAlgTaskSettings.Controls.Add(this.nudAlgMaxTimeDay);
			this.pnlAlgTaskSettings.Controls.Add(this.lblAlgMaxTimeDay);
			this.pnlAlgTaskSettings.Controls.Add(this.nudAlgMaxTimeHr);
			this.pnlAlgTaskSettings.Controls.Add(this.lblAlgMaxTimeHr);
			this.pnlAlgTaskSettings.Controls.Add(this.nudAlgMaxTimeMinute);
			this.pnlAlgTaskSettings.Controls.Add(this.lblAlgMaxTimeMinute);
			this.pnlAlgTaskSettings.Controls.Add(this.nudAlgMaxIter);
			this.pnlAlgTaskSettings.Controls.Add(this.lblAlgAccurConstr);
			this.pnlAlgTaskSettings.Controls.Add(this.lblAlgAccurSln);
			this.pnlAlgTaskSettings.Controls.Add(this.nudAlgDesiredParetoNum);
			this.pnlAlgTaskSettings.Controls.Add(this.lblAlgDesiredParetoNum);
			this.pnlAlgTaskSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlAlgTaskSettings.Location = new System.Drawing.Point(3, 19);
			this.pnlAlgTaskSettings.Name = "pnlAlgTaskSettings";
			this.pnlAlgTaskSettings.Size = new System.Drawing.Size(1724, 235);
			this.pnlAlgTaskSettings.TabIndex = 52;
			// 
			// picbxAlgAccurSln
			// 
			this.picbxAlgAccurSln.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picbxAlgAccurSln.BackgroundImage")));
			this.picbxAlgAccurSln.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.picbxAlgAccurSln.Location = new System.Drawing.Point(572, 58);
			this.picbxAlgAccurSln.Name = "picbxAlgAccurSln";
			this.picbxAlgAccurSln.Size = new System.Drawing.Size(26, 28);
			this.picbxAlgAccurSln.TabIndex = 59;
			this.picbxAlgAccurSln.TabStop = false;
			this.toolTip.SetToolTip(this.picbxAlgAccurSln, "Точность решения включается только для однокритериальных задач.");
			// 
			// gbTaskAlgAdditionalParams
			// 
			this.gbTaskAlgAdditionalParams.Controls.Add(this.panel8);
			this.gbTaskAlgAdditionalParams.Location = new System.Drawing.Point(9, 160);
			this.gbTaskAlgAdditionalParams.Name = "gbTaskAlgAdditionalParams";
			this.gbTaskAlgAdditionalParams.Size = new System.Drawing.Size(973, 66);
			this.gbTaskAlgAdditionalParams.TabIndex = 58;
			this.gbTaskAlgAdditionalParams.TabStop = false;
			this.gbTaskAlgAdditionalParams.Text = "Дополнительные параметры:";
			// 
			// panel8
			// 
			this.panel8.Controls.Add(this.picbxCheckInputSyn);
			this.panel8.Controls.Add(this.cbCheckInputSyn);
			this.panel8.Location = new System.Drawing.Point(6, 22);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(955, 28);
			this.panel8.TabIndex = 57;
			// 
			// picbxCheckInputSyn
			// 
			this.picbxCheckInputSyn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picbxCheckInputSyn.BackgroundImage")));
			this.picbxCheckInputSyn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.picbxCheckInputSyn.Dock = System.Windows.Forms.DockStyle.Left;
			this.picbxCheckInputSyn.Location = new System.Drawing.Point(917, 0);
			this.picbxCheckInputSyn.Name = "picbxCheckInputSyn";
			this.picbxCheckInputSyn.Size = new System.Drawing.Size(26, 28);
			this.picbxCheckInputSyn.TabIndex = 56;
			this.picbxCheckInputSyn.TabStop = false;
			this.toolTip.SetToolTip(this.picbxCheckInputSyn, resources.GetString("picbxCheckInputSyn.ToolTip"));
			// 
			// cbCheckInputSyn
			// 
			this.cbCheckInputSyn.Dock = System.Windows.Forms.DockStyle.Left;
			this.cbCheckInputSyn.Location = new System.Drawing.Point(0, 0);
			this.cbCheckInputSyn.Name = "cbCheckInputSyn";
			this.cbCheckInputSyn.Size = new System.Drawing.Size(917, 28);
			this.cbCheckInputSyn.TabIndex = 55;
			this.cbCheckInputSyn.Text = "Не запускать расчет моделей, если значение синтетика \"комбинация входных параметров" +
    "\" - не попадает в заданное ограничение";
			this.cbCheckInputSyn.UseVisualStyleBackColor = true;
			this.cbCheckInputSyn.CheckedChanged += new System.EventHandler(this.cbCheckInputSyn_CheckedChanged);
			// 
			// tbAlgAccurConstr
			// 
			this.tbAlgAccurConstr.Location = new System.Drawing.Point(470, 88);
			this.tbAlgAccurConstr.Name = "tbAlgAccurConstr";
			this.tbAlgAccurConstr.Size = new System.Drawing.Size(96, 23);
			this.tbAlgAccurConstr.TabIndex = 54;
			this.tbAlgAccurConstr.TextChanged += new System.EventHandler(this.nudAlgAccurConstr_ValueChanged);
			this.tbAlgAccurConstr.Leave += new System.EventHandler(this.nudAlgAccurConstr_ValueChanged);
			// 
			// tbAlgAccurSln
			// 
			this.tbAlgAccurSln.Location = new System.Drawing.Point(470, 60);
			this.tbAlgAccurSln.Name = "tbAlgAccurSln";
			this.tbAlgAccurSln.Size = new System.Drawing.Size(96, 23);
			this.tbAlgAccurSln.TabIndex = 53;
			this.tbAlgAccurSln.TextChanged += new System.EventHandler(this.nudAlgAccurSln_ValueChanged);
			this.tbAlgAccurSln.Leave += new System.EventHandler(this.nudAlgAccurSln_ValueChanged);
			// 
			// chbxTaskAlgMaxIter
			// 
			this.chbxTaskAlgMaxIter.AutoSize = true;
			this.chbxTaskAlgMaxIter.Location = new System.Drawing.Point(9, 33);
			this.chbxTaskAlgMaxIter.Name = "chbxTaskAlgMaxIter";
			this.chbxTaskAlgMaxIter.Size = new System.Drawing.Size(278, 21);
			this.chbxTaskAlgMaxIter.TabIndex = 52;
			this.chbxTaskAlgMaxIter.Text = "Максимальное количество итераций:";
			this.chbxTaskAlgMaxIter.UseVisualStyleBackColor = true;
			this.chbxTaskAlgMaxIter.CheckedChanged += new System.EventHandler(this.chbxTaskAlgMaxIter_CheckedChanged);
			// 
			// chbxTaskAlgMaxTime
			// 
			this.chbxTaskAlgMaxTime.AutoSize = true;
			this.chbxTaskAlgMaxTime.Location = new System.Drawing.Point(9, 5);
			this.chbxTaskAlgMaxTime.Name = "chbxTaskAlgMaxTime";
			this.chbxTaskAlgMaxTime.Size = new System.Drawing.Size(243, 21);
			this.chbxTaskAlgMaxTime.TabIndex = 51;
			this.chbxTaskAlgMaxTime.Text = "Предельное время вычислений:";
			this.chbxTaskAlgMaxTime.UseVisualStyleBackColor = true;
			this.chbxTaskAlgMaxTime.CheckedChanged += new System.EventHandler(this.chbxTaskAlgMaxTime_CheckedChanged);
			// 
			// nudAlgMaxTimeDay
			// 
			this.nudAlgMaxTimeDay.Enabled = false;
			this.helpProvider.SetHelpKeyword(this.nudAlgMaxTimeDay, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgMaxTimeDay, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgMaxTimeDay.Location = new System.Drawing.Point(470, 4);
			this.nudAlgMaxTimeDay.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudAlgMaxTimeDay.Name = "nudAlgMaxTimeDay";
			this.helpProvider.SetShowHelp(this.nudAlgMaxTimeDay, true);
			this.nudAlgMaxTimeDay.Size = new System.Drawing.Size(56, 23);
			this.nudAlgMaxTimeDay.TabIndex = 38;
			this.nudAlgMaxTimeDay.ValueChanged += new System.EventHandler(this.nudAlgMaxTimeDay_ValueChanged);
			this.nudAlgMaxTimeDay.Leave += new System.EventHandler(this.nudAlgMaxTimeDay_ValueChanged);
			// 
			// lblAlgMaxTimeDay
			// 
			this.lblAlgMaxTimeDay.Enabled = false;
			this.lblAlgMaxTimeDay.Location = new System.Drawing.Point(526, 5);
			this.lblAlgMaxTimeDay.Name = "lblAlgMaxTimeDay";
			this.helpProvider.SetShowHelp(this.lblAlgMaxTimeDay, false);
			this.lblAlgMaxTimeDay.Size = new System.Drawing.Size(59, 23);
			this.lblAlgMaxTimeDay.TabIndex = 37;
			this.lblAlgMaxTimeDay.Text = "дней";
			this.lblAlgMaxTimeDay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAlgMaxTimeHr
			// 
			this.nudAlgMaxTimeHr.Enabled = false;
			this.helpProvider.SetHelpKeyword(this.nudAlgMaxTimeHr, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgMaxTimeHr, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgMaxTimeHr.Location = new System.Drawing.Point(591, 4);
			this.nudAlgMaxTimeHr.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
			this.nudAlgMaxTimeHr.Name = "nudAlgMaxTimeHr";
			this.helpProvider.SetShowHelp(this.nudAlgMaxTimeHr, true);
			this.nudAlgMaxTimeHr.Size = new System.Drawing.Size(56, 23);
			this.nudAlgMaxTimeHr.TabIndex = 40;
			this.nudAlgMaxTimeHr.ValueChanged += new System.EventHandler(this.nudAlgMaxTimeHr_ValueChanged);
			this.nudAlgMaxTimeHr.Leave += new System.EventHandler(this.nudAlgMaxTimeHr_ValueChanged);
			// 
			// lblAlgMaxTimeHr
			// 
			this.lblAlgMaxTimeHr.Enabled = false;
			this.lblAlgMaxTimeHr.Location = new System.Drawing.Point(648, 5);
			this.lblAlgMaxTimeHr.Name = "lblAlgMaxTimeHr";
			this.helpProvider.SetShowHelp(this.lblAlgMaxTimeHr, false);
			this.lblAlgMaxTimeHr.Size = new System.Drawing.Size(65, 23);
			this.lblAlgMaxTimeHr.TabIndex = 39;
			this.lblAlgMaxTimeHr.Text = "часов";
			this.lblAlgMaxTimeHr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAlgMaxTimeMinute
			// 
			this.nudAlgMaxTimeMinute.Enabled = false;
			this.helpProvider.SetHelpKeyword(this.nudAlgMaxTimeMinute, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgMaxTimeMinute, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgMaxTimeMinute.Location = new System.Drawing.Point(714, 4);
			this.nudAlgMaxTimeMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.nudAlgMaxTimeMinute.Name = "nudAlgMaxTimeMinute";
			this.helpProvider.SetShowHelp(this.nudAlgMaxTimeMinute, true);
			this.nudAlgMaxTimeMinute.Size = new System.Drawing.Size(56, 23);
			this.nudAlgMaxTimeMinute.TabIndex = 42;
			this.nudAlgMaxTimeMinute.ValueChanged += new System.EventHandler(this.nudAlgMaxTimeMinute_ValueChanged);
			this.nudAlgMaxTimeMinute.Leave += new System.EventHandler(this.nudAlgMaxTimeMinute_ValueChanged);
			// 
			// lblAlgMaxTimeMinute
			// 
			this.lblAlgMaxTimeMinute.Enabled = false;
			this.lblAlgMaxTimeMinute.Location = new System.Drawing.Point(771, 4);
			this.lblAlgMaxTimeMinute.Name = "lblAlgMaxTimeMinute";
			this.helpProvider.SetShowHelp(this.lblAlgMaxTimeMinute, false);
			this.lblAlgMaxTimeMinute.Size = new System.Drawing.Size(68, 23);
			this.lblAlgMaxTimeMinute.TabIndex = 41;
			this.lblAlgMaxTimeMinute.Text = "минут";
			this.lblAlgMaxTimeMinute.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAlgMaxIter
			// 
			this.nudAlgMaxIter.Enabled = false;
			this.helpProvider.SetHelpKeyword(this.nudAlgMaxIter, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgMaxIter, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgMaxIter.Location = new System.Drawing.Point(470, 32);
			this.nudAlgMaxIter.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.nudAlgMaxIter.Name = "nudAlgMaxIter";
			this.helpProvider.SetShowHelp(this.nudAlgMaxIter, true);
			this.nudAlgMaxIter.Size = new System.Drawing.Size(96, 23);
			this.nudAlgMaxIter.TabIndex = 43;
			this.nudAlgMaxIter.ValueChanged += new System.EventHandler(this.nudAlgMaxIter_ValueChanged);
			this.nudAlgMaxIter.Leave += new System.EventHandler(this.nudAlgMaxIter_ValueChanged);
			// 
			// lblAlgAccurConstr
			// 
			this.lblAlgAccurConstr.Location = new System.Drawing.Point(6, 88);
			this.lblAlgAccurConstr.Name = "lblAlgAccurConstr";
			this.helpProvider.SetShowHelp(this.lblAlgAccurConstr, false);
			this.lblAlgAccurConstr.Size = new System.Drawing.Size(370, 23);
			this.lblAlgAccurConstr.TabIndex = 35;
			this.lblAlgAccurConstr.Text = "Точность соблюдения ограничений:";
			this.lblAlgAccurConstr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAlgAccurSln
			// 
			this.lblAlgAccurSln.Location = new System.Drawing.Point(6, 60);
			this.lblAlgAccurSln.Name = "lblAlgAccurSln";
			this.helpProvider.SetShowHelp(this.lblAlgAccurSln, false);
			this.lblAlgAccurSln.Size = new System.Drawing.Size(370, 23);
			this.lblAlgAccurSln.TabIndex = 34;
			this.lblAlgAccurSln.Text = "Точность решения задачи:";
			this.lblAlgAccurSln.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudAlgDesiredParetoNum
			// 
			this.helpProvider.SetHelpKeyword(this.nudAlgDesiredParetoNum, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgDesiredParetoNum, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgDesiredParetoNum.Location = new System.Drawing.Point(470, 116);
			this.nudAlgDesiredParetoNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudAlgDesiredParetoNum.Name = "nudAlgDesiredParetoNum";
			this.helpProvider.SetShowHelp(this.nudAlgDesiredParetoNum, true);
			this.nudAlgDesiredParetoNum.Size = new System.Drawing.Size(96, 23);
			this.nudAlgDesiredParetoNum.TabIndex = 46;
			this.nudAlgDesiredParetoNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudAlgDesiredParetoNum.ValueChanged += new System.EventHandler(this.nudAlgDesiredParetoNum_ValueChanged);
			this.nudAlgDesiredParetoNum.Leave += new System.EventHandler(this.nudAlgDesiredParetoNum_ValueChanged);
			// 
			// lblAlgDesiredParetoNum
			// 
			this.lblAlgDesiredParetoNum.Location = new System.Drawing.Point(6, 115);
			this.lblAlgDesiredParetoNum.Name = "lblAlgDesiredParetoNum";
			this.helpProvider.SetShowHelp(this.lblAlgDesiredParetoNum, false);
			this.lblAlgDesiredParetoNum.Size = new System.Drawing.Size(454, 23);
			this.lblAlgDesiredParetoNum.TabIndex = 36;
			this.lblAlgDesiredParetoNum.Text = "Заданное количество Парето-оптимальных решений:";
			this.lblAlgDesiredParetoNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlBtnDefault
			// 
			this.pnlBtnDefault.Controls.Add(this.pbAlgDefaultTop);
			this.pnlBtnDefault.Controls.Add(this.panel12);
			this.pnlBtnDefault.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBtnDefault.Location = new System.Drawing.Point(3, 254);
			this.pnlBtnDefault.Name = "pnlBtnDefault";
			this.pnlBtnDefault.Size = new System.Drawing.Size(1724, 28);
			this.pnlBtnDefault.TabIndex = 51;
			// 
			// pbAlgDefaultTop
			// 
			this.pbAlgDefaultTop.Dock = System.Windows.Forms.DockStyle.Left;
			this.pbAlgDefaultTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.helpProvider.SetHelpKeyword(this.pbAlgDefaultTop, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.pbAlgDefaultTop, System.Windows.Forms.HelpNavigator.Topic);
			this.pbAlgDefaultTop.Location = new System.Drawing.Point(8, 0);
			this.pbAlgDefaultTop.Name = "pbAlgDefaultTop";
			this.helpProvider.SetShowHelp(this.pbAlgDefaultTop, true);
			this.pbAlgDefaultTop.Size = new System.Drawing.Size(158, 28);
			this.pbAlgDefaultTop.TabIndex = 47;
			this.pbAlgDefaultTop.Text = "По умолчанию";
			this.pbAlgDefaultTop.Click += new System.EventHandler(this.pbAlgDefaultTop_Click);
			// 
			// panel12
			// 
			this.panel12.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel12.Location = new System.Drawing.Point(0, 0);
			this.panel12.Name = "panel12";
			this.panel12.Size = new System.Drawing.Size(8, 28);
			this.panel12.TabIndex = 0;
			// 
			// panel14
			// 
			this.panel14.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel14.Location = new System.Drawing.Point(3, 282);
			this.panel14.Name = "panel14";
			this.panel14.Size = new System.Drawing.Size(1724, 10);
			this.panel14.TabIndex = 53;
			// 
			// panel9
			// 
			this.panel9.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel9.Location = new System.Drawing.Point(1730, 65);
			this.panel9.Name = "panel9";
			this.panel9.Size = new System.Drawing.Size(8, 295);
			this.panel9.TabIndex = 1;
			// 
			// pnlAlgOptSettings
			// 
			this.pnlAlgOptSettings.Controls.Add(this.pbAlgSettings);
			this.pnlAlgOptSettings.Controls.Add(this.lblAlgLabel);
			this.pnlAlgOptSettings.Controls.Add(this.rbOtherAlg);
			this.pnlAlgOptSettings.Controls.Add(this.cmbOptAlgoritm);
			this.pnlAlgOptSettings.Controls.Add(this.rbLORNETROAlg);
			this.pnlAlgOptSettings.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlAlgOptSettings.Location = new System.Drawing.Point(0, 0);
			this.pnlAlgOptSettings.Name = "pnlAlgOptSettings";
			this.pnlAlgOptSettings.Size = new System.Drawing.Size(1738, 65);
			this.pnlAlgOptSettings.TabIndex = 58;
			// 
			// pbAlgSettings
			// 
			this.pbAlgSettings.Enabled = false;
			this.pbAlgSettings.Location = new System.Drawing.Point(540, 30);
			this.pbAlgSettings.Name = "pbAlgSettings";
			this.pbAlgSettings.Size = new System.Drawing.Size(125, 30);
			this.pbAlgSettings.TabIndex = 58;
			this.pbAlgSettings.Text = "Настройки";
			this.pbAlgSettings.UseVisualStyleBackColor = true;
			this.pbAlgSettings.Click += new System.EventHandler(this.pbAlgSettings_Click);
			// 
			// lblAlgLabel
			// 
			this.lblAlgLabel.AutoSize = true;
			this.lblAlgLabel.Location = new System.Drawing.Point(9, 10);
			this.lblAlgLabel.Name = "lblAlgLabel";
			this.lblAlgLabel.Size = new System.Drawing.Size(74, 17);
			this.lblAlgLabel.TabIndex = 53;
			this.lblAlgLabel.Text = "Алгоритм:";
			// 
			// rbOtherAlg
			// 
			this.rbOtherAlg.AutoSize = true;
			this.rbOtherAlg.Location = new System.Drawing.Point(110, 33);
			this.rbOtherAlg.Name = "rbOtherAlg";
			this.rbOtherAlg.Size = new System.Drawing.Size(80, 21);
			this.rbOtherAlg.TabIndex = 57;
			this.rbOtherAlg.Text = "Другой:";
			this.rbOtherAlg.UseVisualStyleBackColor = true;
			this.rbOtherAlg.CheckedChanged += new System.EventHandler(this.rbOtherAlg_CheckedChanged);
			// 
			// cmbOptAlgoritm
			// 
			this.cmbOptAlgoritm.Enabled = false;
			this.cmbOptAlgoritm.FormattingEnabled = true;
			this.cmbOptAlgoritm.Location = new System.Drawing.Point(211, 32);
			this.cmbOptAlgoritm.Name = "cmbOptAlgoritm";
			this.cmbOptAlgoritm.Size = new System.Drawing.Size(323, 25);
			this.cmbOptAlgoritm.TabIndex = 54;
			this.cmbOptAlgoritm.SelectedIndexChanged += new System.EventHandler(this.cmbOptAlgoritm_SelectedIndexChanged);
			// 
			// rbLORNETROAlg
			// 
			this.rbLORNETROAlg.AutoSize = true;
			this.rbLORNETROAlg.Checked = true;
			this.rbLORNETROAlg.Location = new System.Drawing.Point(110, 8);
			this.rbLORNETROAlg.Name = "rbLORNETROAlg";
			this.rbLORNETROAlg.Size = new System.Drawing.Size(63, 21);
			this.rbLORNETROAlg.TabIndex = 56;
			this.rbLORNETROAlg.TabStop = true;
			this.rbLORNETROAlg.Text = "LORNETRO";
			this.rbLORNETROAlg.UseVisualStyleBackColor = true;
			this.rbLORNETROAlg.CheckedChanged += new System.EventHandler(this.rbLORNETROAlg_CheckedChanged);
			// 
			// gbxAlgSign
			// 
			this.gbxAlgSign.Controls.Add(this.grdAlgSignificance);
			this.gbxAlgSign.Controls.Add(this.panel6);
			this.gbxAlgSign.Controls.Add(this.panel5);
			this.gbxAlgSign.Controls.Add(this.panel2);
			this.gbxAlgSign.Controls.Add(this.panel1);
			this.gbxAlgSign.Controls.Add(this.panel15);
			this.gbxAlgSign.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxAlgSign.Location = new System.Drawing.Point(0, 0);
			this.gbxAlgSign.Name = "gbxAlgSign";
			this.helpProvider.SetShowHelp(this.gbxAlgSign, true);
			this.gbxAlgSign.Size = new System.Drawing.Size(1738, 636);
			this.gbxAlgSign.TabIndex = 18;
			this.gbxAlgSign.TabStop = false;
			this.gbxAlgSign.Text = "Значимость частных критериев";
			// 
			// grdAlgSignificance
			// 
			this.grdAlgSignificance.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
			this.grdAlgSignificance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.grdAlgSignificance.CellAutoWidth = true;
			this.grdAlgSignificance.ColumnArr = null;
			this.grdAlgSignificance.CursorHighLight = true;
			this.grdAlgSignificance.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdAlgSignificance.FlagsOfUserOperationsEnabled = ((uint)(436u));
			this.grdAlgSignificance.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
			this.grdAlgSignificance.FormatsArr = null;
			this.grdAlgSignificance.GridBackColor = System.Drawing.SystemColors.Window;
			this.grdAlgSignificance.GridBackColorBkg = System.Drawing.Color.Gray;
			this.grdAlgSignificance.GridBackColorFixed = System.Drawing.SystemColors.Control;
			this.grdAlgSignificance.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
			this.grdAlgSignificance.GridFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.grdAlgSignificance.GridForeColor = System.Drawing.SystemColors.WindowText;
			this.grdAlgSignificance.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
			this.grdAlgSignificance.HeaderOrientation = nmShared.nmGridHeaderOrientation.HorizontalHeader;
			this.grdAlgSignificance.HeaderStyle = nmShared.nmGridHeaderStyle.Standard3D;
			this.helpProvider.SetHelpKeyword(this.grdAlgSignificance, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.grdAlgSignificance, System.Windows.Forms.HelpNavigator.Topic);
			this.grdAlgSignificance.Location = new System.Drawing.Point(11, 19);
			this.grdAlgSignificance.Maxs = null;
			this.grdAlgSignificance.MenuImageList = null;
			this.grdAlgSignificance.Mins = null;
			this.grdAlgSignificance.Name = "grdAlgSignificance";
			this.grdAlgSignificance.Redraw = true;
			this.grdAlgSignificance.ScrollPosH = 0;
			this.grdAlgSignificance.ScrollPosV = 0;
			this.helpProvider.SetShowHelp(this.grdAlgSignificance, true);
			this.grdAlgSignificance.Size = new System.Drawing.Size(1716, 566);
			this.grdAlgSignificance.SortColumnIndex = -1;
			this.grdAlgSignificance.SortDirection = nmShared.nmGridSortDirection.NoSort;
			this.grdAlgSignificance.TabIndex = 46;
			this.grdAlgSignificance.TextCaption = "";
			this.grdAlgSignificance.TextVisible = false;
			this.grdAlgSignificance.ValueArr = null;
			this.grdAlgSignificance.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdAlgSignificance_CellEnter);
			this.grdAlgSignificance.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grds_ColumnInfoChange);
			this.grdAlgSignificance.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
			this.grdAlgSignificance.ModifyMenuBeforePopUp += new nmGrid.nmEventHandlerModifyMenuBeforePopUp(this.grds_ModifyMenuBeforePopUp);
			this.grdAlgSignificance.IsMainVerbEnabled += new nmGrid.nmEventHandlerIsMainVerbEnabled(this.grds_IsMainVerbEnabled);
			// 
			// panel6
			// 
			this.panel6.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel6.Location = new System.Drawing.Point(1727, 19);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(8, 566);
			this.panel6.TabIndex = 50;
			// 
			// panel5
			// 
			this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel5.Location = new System.Drawing.Point(3, 19);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(8, 566);
			this.panel5.TabIndex = 49;
			// 
			// panel2
			// 
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(3, 585);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(1732, 8);
			this.panel2.TabIndex = 48;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.nudAlgDefaultSign);
			this.panel1.Controls.Add(this.panel16);
			this.panel1.Controls.Add(this.nudAlgSignValPercent);
			this.panel1.Controls.Add(this.panel10);
			this.panel1.Controls.Add(this.lblAlgSignVal);
			this.panel1.Controls.Add(this.panel17);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(3, 593);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(1732, 32);
			this.panel1.TabIndex = 47;
			// 
			// nudAlgDefaultSign
			// 
			this.nudAlgDefaultSign.Dock = System.Windows.Forms.DockStyle.Left;
			this.helpProvider.SetHelpKeyword(this.nudAlgDefaultSign, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgDefaultSign, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgDefaultSign.Location = new System.Drawing.Point(337, 0);
			this.nudAlgDefaultSign.Name = "nudAlgDefaultSign";
			this.helpProvider.SetShowHelp(this.nudAlgDefaultSign, true);
			this.nudAlgDefaultSign.Size = new System.Drawing.Size(159, 32);
			this.nudAlgDefaultSign.TabIndex = 5;
			this.nudAlgDefaultSign.Text = "По умолчанию";
			this.nudAlgDefaultSign.Click += new System.EventHandler(this.nudAlgDefaultSign_Click);
			// 
			// panel16
			// 
			this.panel16.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel16.Location = new System.Drawing.Point(329, 0);
			this.panel16.Name = "panel16";
			this.panel16.Size = new System.Drawing.Size(8, 32);
			this.panel16.TabIndex = 46;
			// 
			// nudAlgSignValPercent
			// 
			this.nudAlgSignValPercent.DecimalPlaces = 2;
			this.nudAlgSignValPercent.Dock = System.Windows.Forms.DockStyle.Left;
			this.helpProvider.SetHelpKeyword(this.nudAlgSignValPercent, "Setting_task/Algorithm_setting.htm");
			this.helpProvider.SetHelpNavigator(this.nudAlgSignValPercent, System.Windows.Forms.HelpNavigator.Topic);
			this.nudAlgSignValPercent.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.nudAlgSignValPercent.Location = new System.Drawing.Point(241, 0);
			this.nudAlgSignValPercent.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.nudAlgSignValPercent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudAlgSignValPercent.Name = "nudAlgSignValPercent";
			this.helpProvider.SetShowHelp(this.nudAlgSignValPercent, true);
			this.nudAlgSignValPercent.Size = new System.Drawing.Size(88, 23);
			this.nudAlgSignValPercent.TabIndex = 44;
			this.nudAlgSignValPercent.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudAlgSignValPercent.ValueChanged += new System.EventHandler(this.nudAlgSignValPercent_ValueChanged);
			this.nudAlgSignValPercent.Leave += new System.EventHandler(this.nudAlgSignValPercent_ValueChanged);
			// 
			// panel10
			// 
			this.panel10.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel10.Location = new System.Drawing.Point(1724, 0);
			this.panel10.Name = "panel10";
			this.panel10.Size = new System.Drawing.Size(8, 32);
			this.panel10.TabIndex = 45;
			// 
			// lblAlgSignVal
			// 
			this.lblAlgSignVal.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblAlgSignVal.Location = new System.Drawing.Point(4, 0);
			this.lblAlgSignVal.Name = "lblAlgSignVal";
			this.helpProvider.SetShowHelp(this.lblAlgSignVal, false);
			this.lblAlgSignVal.Size = new System.Drawing.Size(237, 32);
			this.lblAlgSignVal.TabIndex = 1;
			this.lblAlgSignVal.Text = "Занчение значимости:";
			this.lblAlgSignVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel17
			// 
			this.panel17.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel17.Location = new System.Drawing.Point(0, 0);
			this.panel17.Name = "panel17";
			this.panel17.Size = new System.Drawing.Size(4, 32);
			this.panel17.TabIndex = 47;
			// 
			// panel15
			// 
			this.panel15.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel15.Location = new System.Drawing.Point(3, 625);
			this.panel15.Name = "panel15";
			this.panel15.Size = new System.Drawing.Size(1732, 8);
			this.panel15.TabIndex = 51;
			// 
			// panel4
			// 
			this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel4.Location = new System.Drawing.Point(1746, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(8, 1000);
			this.panel4.TabIndex = 20;
			// 
			// panel3
			// 
			this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(8, 1000);
			this.panel3.TabIndex = 19;
			// 
			// tbpInfo
			// 
			this.tbpInfo.Controls.Add(this.webBrowser);
			this.helpProvider.SetHelpKeyword(this.tbpInfo, "Setting_task/Info.htm");
			this.helpProvider.SetHelpNavigator(this.tbpInfo, System.Windows.Forms.HelpNavigator.Topic);
			this.tbpInfo.Location = new System.Drawing.Point(4, 26);
			this.tbpInfo.Name = "tbpInfo";
			this.helpProvider.SetShowHelp(this.tbpInfo, true);
			this.tbpInfo.Size = new System.Drawing.Size(192, 70);
			this.tbpInfo.TabIndex = 5;
			this.tbpInfo.Text = "Инфо";
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Location = new System.Drawing.Point(0, 0);
			this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.Size = new System.Drawing.Size(192, 70);
			this.webBrowser.TabIndex = 0;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// toolTip
			// 
			this.toolTip.AutomaticDelay = 500;
			this.toolTip.AutoPopDelay = 50000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.IsBalloon = true;
			this.toolTip.ReshowDelay = 100;
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// nmTaskSettingCtl
			// 
			this.Controls.Add(this.tabMain);
			this.Controls.Add(this.splMain);
			this.Controls.Add(this.trvMain);
			this.helpProvider.SetHelpKeyword(this, "Setting_task/Setting_task.htm");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Name = "nmTaskSettingCtl";
			this.helpProvider.SetShowHelp(this, true);
			this.Size = new System.Drawing.Size(2007, 1030);
			this.Load += new System.EventHandler(this.nmTaskSettingCtl_Load);
			this.VisibleChanged += new System.EventHandler(this.nmTaskSettingCtl_VisibleChanged);
			this.Leave += new System.EventHandler(this.nmTaskSettingCtl_Leave);
			this.mnuTreeView.ResumeLayout(false);
			this.tabMain.ResumeLayout(false);
			this.tbpParameters.ResumeLayout(false);
			this.tbpInput.ResumeLayout(false);
			this.pnlDefinitionIn.ResumeLayout(false);
			this.tbpResponse.ResumeLayout(false);
			this.pnlDefinitionOut.ResumeLayout(false);
			this.tbpSynthetic.ResumeLayout(false);
			this.pnlDefinitionSyn.ResumeLayout(false);
			this.tbpInitialPoints.ResumeLayout(false);
			this.pnlProtocol.ResumeLayout(false);
			this.pnlInitPointProtocol.ResumeLayout(false);
			this.pnlInitialPoints.ResumeLayout(false);
			this.tbpAlgorithm.ResumeLayout(false);
			this.sptCntAlgSettings.Panel1.ResumeLayout(false);
			this.sptCntAlgSettings.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.sptCntAlgSettings)).EndInit();
			this.sptCntAlgSettings.ResumeLayout(false);
			this.pnlAlgTop.ResumeLayout(false);
			this.pnlAlgSettingsMain.ResumeLayout(false);
			this.gbParameters.ResumeLayout(false);
			this.pnlAlgTaskSettings.ResumeLayout(false);
			this.pnlAlgTaskSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picbxAlgAccurSln)).EndInit();
			this.gbTaskAlgAdditionalParams.ResumeLayout(false);
			this.panel8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picbxCheckInputSyn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxTimeDay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxTimeHr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxTimeMinute)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgMaxIter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudAlgDesiredParetoNum)).EndInit();
			this.pnlBtnDefault.ResumeLayout(false);
			this.pnlAlgOptSettings.ResumeLayout(false);
			this.pnlAlgOptSettings.PerformLayout();
			this.gbxAlgSign.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudAlgSignValPercent)).EndInit();
			this.tbpInfo.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
