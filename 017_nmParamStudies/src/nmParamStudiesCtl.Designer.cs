namespace nmParamStudies {
    
    
    partial class nmParamStudiesCtl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ImageList ilGraphTypeImageList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button pbRunParametric;
        private System.Windows.Forms.Panel pnlMain;
        private nmGridProtocol.nmGridProtocolCtl grdsProtocol;
        private System.Windows.Forms.Splitter splMain;
        private System.Windows.Forms.TextBox tbParamStudioInGrid;
        private System.Windows.Forms.TextBox tbParamStudioOutGrid;
        private nmGraphs.iosoGraphUnionCtl graphUnion;
        private System.Windows.Forms.ToolStrip tsViewMode;
        private System.Windows.Forms.ToolStripButton tsbViewModeGrid;
        private System.Windows.Forms.ToolStripButton tsbViewModeGridGraph;
        private System.Windows.Forms.ToolStripButton tsbViewModeGraph;
        private System.Windows.Forms.ToolStripSeparator tssSeparator;
        private System.Windows.Forms.Label calcStatus;
        private System.Windows.Forms.ProgressBar pbcalcStatus;
        private System.Windows.Forms.Label lblCPUCount;
        private System.Windows.Forms.Panel pnlProfilies;
        private System.Windows.Forms.ComboBox cbParamTaskList;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStripButton tsbViewModeTracks;
        private nmGraphs.nmGraphTracks graphTracks;
        private System.Windows.Forms.Panel pnlGrdHistoryPaperclips;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel pnlToolbar;
        private System.Windows.Forms.ToolStrip tsTop;
        private System.Windows.Forms.ToolStripButton tsbTopAdd;
        private System.Windows.Forms.ToolStripButton tsbTopAddByCopyCurrent;
        private System.Windows.Forms.ToolStripButton tsbTopDeleteCurrent;
        private System.Windows.Forms.ToolStripSeparator tsbTopSeparator;
        private System.Windows.Forms.ToolStripButton tsbTopApproximator;
        private System.Windows.Forms.Label lblHideVertexDiagrams;
        private System.Windows.Forms.Label lblCaption;
        
        protected void InitTextValues() {
            this.label8.Text = global::nmMUI.nmMUISupportForm.nmParamStudies_label8_ParametricJob_Text;
            this.tsbTopAdd.ToolTipText = global::nmMUI.nmMUISupportForm.nmParamStudies_tbbAdd_ToolTipText;
            this.tsbTopAddByCopyCurrent.ToolTipText = global::nmMUI.nmMUISupportForm.nmParamStudies_tbbAddByCopyCurrent_ToolTipText;
            this.tsbTopDeleteCurrent.ToolTipText = global::nmMUI.nmMUISupportForm.nmParamStudies_tbbDeleteCurrent_ToolTipText;
            this.tsbTopApproximator.ToolTipText = global::nmMUI.nmMUISupportForm.nmParamStudies_tbbApproximator_ToolTipText;
            this.pbRunParametric.Text = global::nmMUI.nmMUISupportForm.nmParamStudies_pbRunParametric_Text;
            this.lblCaption.Text = global::nmMUI.nmMUISupportForm.nmParamStudies_lblCaption_SelectiveCalc_Text;
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this._dlgParametricValGenerator != null) {
                    this._dlgParametricValGenerator.Dispose();
                    this._dlgParametricValGenerator = null;
                }
                if (components != null) {
                    components.Dispose();
                }
            }
            if (nmProjSettings.plm.PlmTableDlg.ActiveDialog != null
                && !nmProjSettings.plm.PlmTableDlg.ActiveDialog.Disposing
                && !nmProjSettings.plm.PlmTableDlg.ActiveDialog.IsDisposed) {
                nmProjSettings.plm.PlmTableDlg.ActiveDialog.NeedUpdateFilters -= new nmProjSettings.plm.PlmTableDlg.NeedUpdateFiltersEventHandlers(this.PlmTableDlg_NeedUpdateFilters);
            }
            this.grdsProtocol.Disposing_PATCH = true;
            base.Dispose(disposing);
        }
        
        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmParamStudiesCtl));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tbParamStudioInGrid = new System.Windows.Forms.TextBox();
            this.tbParamStudioOutGrid = new System.Windows.Forms.TextBox();
            this.cbParamTaskList = new System.Windows.Forms.ComboBox();
            this.graphTracks = new nmGraphs.nmGraphTracks();
            this.tsTop = new System.Windows.Forms.ToolStrip();
            this.tsbTopAdd = new System.Windows.Forms.ToolStripButton();
            this.tsbTopAddByCopyCurrent = new System.Windows.Forms.ToolStripButton();
            this.tsbTopDeleteCurrent = new System.Windows.Forms.ToolStripButton();
            this.tsbTopSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTopApproximator = new System.Windows.Forms.ToolStripButton();
            this.lblHideVertexDiagrams = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbcalcStatus = new System.Windows.Forms.ProgressBar();
            this.calcStatus = new System.Windows.Forms.Label();
            this.pbRunParametric = new System.Windows.Forms.Button();
            this.lblCPUCount = new System.Windows.Forms.Label();
            this.tsViewMode = new System.Windows.Forms.ToolStrip();
            this.tsbViewModeGrid = new System.Windows.Forms.ToolStripButton();
            this.tsbViewModeGridGraph = new System.Windows.Forms.ToolStripButton();
            this.tsbViewModeGraph = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsbViewModeTracks = new System.Windows.Forms.ToolStripButton();
            this.graphUnion = new nmGraphs.iosoGraphUnionCtl();
            this.pnlProfilies = new System.Windows.Forms.Panel();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.ilGraphTypeImageList = new System.Windows.Forms.ImageList(this.components);
            this.pnlMain = new System.Windows.Forms.Panel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.grdsProtocol = new nmGridProtocol.nmGridProtocolCtl();
            this.pnlGrdHistoryPaperclips = new System.Windows.Forms.Panel();
            this.splMain = new System.Windows.Forms.Splitter();
            this.lblCaption = new System.Windows.Forms.Label();
            this.tsTop.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tsViewMode.SuspendLayout();
            this.pnlProfilies.SuspendLayout();
            this.pnlToolbar.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // tbParamStudioInGrid
            // 
            this.helpProvider.SetHelpKeyword(this.tbParamStudioInGrid, "Parametric_Studies/Setting_parametric_studies.htm");
            this.helpProvider.SetHelpNavigator(this.tbParamStudioInGrid, System.Windows.Forms.HelpNavigator.Topic);
            this.tbParamStudioInGrid.Location = new System.Drawing.Point(223, 8);
            this.tbParamStudioInGrid.Name = "tbParamStudioInGrid";
            this.helpProvider.SetShowHelp(this.tbParamStudioInGrid, true);
            this.tbParamStudioInGrid.Size = new System.Drawing.Size(49, 22);
            this.tbParamStudioInGrid.TabIndex = 9;
            this.tbParamStudioInGrid.Text = "textBox1";
            this.tbParamStudioInGrid.Visible = false;
            // 
            // tbParamStudioOutGrid
            // 
            this.helpProvider.SetHelpKeyword(this.tbParamStudioOutGrid, "Parametric_Studies/Analyzer_results.htm");
            this.helpProvider.SetHelpNavigator(this.tbParamStudioOutGrid, System.Windows.Forms.HelpNavigator.Topic);
            this.tbParamStudioOutGrid.Location = new System.Drawing.Point(278, 8);
            this.tbParamStudioOutGrid.Name = "tbParamStudioOutGrid";
            this.helpProvider.SetShowHelp(this.tbParamStudioOutGrid, true);
            this.tbParamStudioOutGrid.Size = new System.Drawing.Size(57, 22);
            this.tbParamStudioOutGrid.TabIndex = 10;
            this.tbParamStudioOutGrid.Text = "textBox2";
            this.tbParamStudioOutGrid.Visible = false;
            // 
            // cbParamTaskList
            // 
            this.cbParamTaskList.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cbParamTaskList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpKeyword(this.cbParamTaskList, "Results/Profil.htm");
            this.helpProvider.SetHelpNavigator(this.cbParamTaskList, System.Windows.Forms.HelpNavigator.Topic);
            this.cbParamTaskList.ItemHeight = 16;
            this.cbParamTaskList.Location = new System.Drawing.Point(177, 2);
            this.cbParamTaskList.Name = "cbParamTaskList";
            this.helpProvider.SetShowHelp(this.cbParamTaskList, true);
            this.cbParamTaskList.Size = new System.Drawing.Size(216, 24);
            this.cbParamTaskList.TabIndex = 1;
            this.cbParamTaskList.SelectedIndexChanged += new System.EventHandler(this.cbParamTaskList_SelectedIndexChanged);
            // 
            // graphTracks
            // 
            this.graphTracks.BackColor = System.Drawing.SystemColors.Control;
            this.graphTracks.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.graphTracks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.graphTracks, "");
            this.helpProvider.SetHelpNavigator(this.graphTracks, System.Windows.Forms.HelpNavigator.Topic);
            this.graphTracks.Location = new System.Drawing.Point(0, 0);
            this.graphTracks.MinimumSize = new System.Drawing.Size(75, 75);
            this.graphTracks.Name = "graphTracks";
            this.graphTracks.RowCurrent = 0;
            this.helpProvider.SetShowHelp(this.graphTracks, true);
            this.graphTracks.Size = new System.Drawing.Size(1646, 141);
            this.graphTracks.TabIndex = 7;
            this.graphTracks.UseFilters = false;
            this.graphTracks.UseGradient = false;
            this.graphTracks.FilterChanged += new nmGraphs.nmGraphTracksFilterChanged(this.graphTracks_FilterChanged);
            // 
            // tsTop
            // 
            this.tsTop.CanOverflow = false;
            this.tsTop.Dock = System.Windows.Forms.DockStyle.None;
            this.tsTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.helpProvider.SetHelpKeyword(this.tsTop, "");
            this.tsTop.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbTopAdd,
            this.tsbTopAddByCopyCurrent,
            this.tsbTopDeleteCurrent,
            this.tsbTopSeparator,
            this.tsbTopApproximator});
            this.tsTop.Location = new System.Drawing.Point(0, 0);
            this.tsTop.Name = "tsTop";
            this.helpProvider.SetShowHelp(this.tsTop, true);
            this.tsTop.Size = new System.Drawing.Size(125, 31);
            this.tsTop.TabIndex = 0;
            this.tsTop.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsTop_ItemClicked);
            // 
            // tsbTopAdd
            // 
            this.tsbTopAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopAdd.Image = global::nmParamStudies.Properties.Resources.document;
            this.tsbTopAdd.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTopAdd.Name = "tsbTopAdd";
            this.tsbTopAdd.Size = new System.Drawing.Size(29, 28);
            // 
            // tsbTopAddByCopyCurrent
            // 
            this.tsbTopAddByCopyCurrent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopAddByCopyCurrent.Image = global::nmParamStudies.Properties.Resources.CopyHS2;
            this.tsbTopAddByCopyCurrent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopAddByCopyCurrent.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbTopAddByCopyCurrent.Name = "tsbTopAddByCopyCurrent";
            this.tsbTopAddByCopyCurrent.Size = new System.Drawing.Size(29, 28);
            // 
            // tsbTopDeleteCurrent
            // 
            this.tsbTopDeleteCurrent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopDeleteCurrent.Image = global::nmParamStudies.Properties.Resources.DeleteHS;
            this.tsbTopDeleteCurrent.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopDeleteCurrent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTopDeleteCurrent.Name = "tsbTopDeleteCurrent";
            this.tsbTopDeleteCurrent.Size = new System.Drawing.Size(29, 28);
            // 
            // tsbTopSeparator
            // 
            this.tsbTopSeparator.Name = "tsbTopSeparator";
            this.tsbTopSeparator.Size = new System.Drawing.Size(6, 31);
            // 
            // tsbTopApproximator
            // 
            this.tsbTopApproximator.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopApproximator.Image = global::nmParamStudies.Properties.Resources.run_approximator;
            this.tsbTopApproximator.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopApproximator.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTopApproximator.Name = "tsbTopApproximator";
            this.tsbTopApproximator.Size = new System.Drawing.Size(29, 28);
            this.tsbTopApproximator.Text = "toolStripButton4";
            // 
            // lblHideVertexDiagrams
            // 
            this.lblHideVertexDiagrams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHideVertexDiagrams.BackColor = System.Drawing.Color.White;
            this.lblHideVertexDiagrams.Image = ((System.Drawing.Image)(resources.GetObject("lblHideVertexDiagrams.Image")));
            this.lblHideVertexDiagrams.ImeMode = System.Windows.Forms.ImeMode.On;
            this.lblHideVertexDiagrams.Location = new System.Drawing.Point(1622, -1);
            this.lblHideVertexDiagrams.Name = "lblHideVertexDiagrams";
            this.helpProvider.SetShowHelp(this.lblHideVertexDiagrams, true);
            this.lblHideVertexDiagrams.Size = new System.Drawing.Size(24, 24);
            this.lblHideVertexDiagrams.TabIndex = 95;
            this.lblHideVertexDiagrams.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblHideVertexDiagrams.Click += new System.EventHandler(this.lblHideVertexDiagrams_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.pbcalcStatus);
            this.panel1.Controls.Add(this.calcStatus);
            this.panel1.Controls.Add(this.tbParamStudioOutGrid);
            this.panel1.Controls.Add(this.tbParamStudioInGrid);
            this.panel1.Controls.Add(this.pbRunParametric);
            this.panel1.Controls.Add(this.lblCPUCount);
            this.panel1.Controls.Add(this.tsViewMode);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpProvider.SetHelpNavigator(this.panel1, System.Windows.Forms.HelpNavigator.Topic);
            this.panel1.Location = new System.Drawing.Point(0, 756);
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, true);
            this.panel1.Size = new System.Drawing.Size(1646, 54);
            this.panel1.TabIndex = 4;
            // 
            // pbcalcStatus
            // 
            this.pbcalcStatus.Location = new System.Drawing.Point(599, 17);
            this.pbcalcStatus.Name = "pbcalcStatus";
            this.pbcalcStatus.Size = new System.Drawing.Size(232, 14);
            this.pbcalcStatus.TabIndex = 13;
            // 
            // calcStatus
            // 
            this.calcStatus.Location = new System.Drawing.Point(353, 13);
            this.calcStatus.Name = "calcStatus";
            this.calcStatus.Size = new System.Drawing.Size(240, 25);
            this.calcStatus.TabIndex = 15;
            this.calcStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbRunParametric
            // 
            this.pbRunParametric.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.helpProvider.SetHelpNavigator(this.pbRunParametric, System.Windows.Forms.HelpNavigator.Topic);
            this.pbRunParametric.Image = ((System.Drawing.Image)(resources.GetObject("pbRunParametric.Image")));
            this.pbRunParametric.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbRunParametric.Location = new System.Drawing.Point(175, 3);
            this.pbRunParametric.Name = "pbRunParametric";
            this.helpProvider.SetShowHelp(this.pbRunParametric, true);
            this.pbRunParametric.Size = new System.Drawing.Size(162, 44);
            this.pbRunParametric.TabIndex = 11;
            this.pbRunParametric.Text = "Расчет";
            this.pbRunParametric.Click += new System.EventHandler(this.pbRunParametric_Click);
            // 
            // lblCPUCount
            // 
            this.lblCPUCount.Location = new System.Drawing.Point(846, 11);
            this.lblCPUCount.Name = "lblCPUCount";
            this.lblCPUCount.Size = new System.Drawing.Size(279, 28);
            this.lblCPUCount.TabIndex = 15;
            this.lblCPUCount.Text = "0";
            this.lblCPUCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tsViewMode
            // 
            this.tsViewMode.AutoSize = false;
            this.tsViewMode.BackColor = System.Drawing.SystemColors.Control;
            this.tsViewMode.CanOverflow = false;
            this.tsViewMode.Dock = System.Windows.Forms.DockStyle.None;
            this.tsViewMode.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.helpProvider.SetHelpNavigator(this.tsViewMode, System.Windows.Forms.HelpNavigator.Topic);
            this.tsViewMode.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsViewMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbViewModeGrid,
            this.tsbViewModeGridGraph,
            this.tsbViewModeGraph,
            this.tssSeparator,
            this.tsbViewModeTracks});
            this.tsViewMode.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.tsViewMode.Location = new System.Drawing.Point(10, 11);
            this.tsViewMode.Name = "tsViewMode";
            this.helpProvider.SetShowHelp(this.tsViewMode, true);
            this.tsViewMode.Size = new System.Drawing.Size(160, 39);
            this.tsViewMode.TabIndex = 1103;
            // 
            // tsbViewModeGrid
            // 
            this.tsbViewModeGrid.CheckOnClick = true;
            this.tsbViewModeGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewModeGrid.DoubleClickEnabled = true;
            this.tsbViewModeGrid.Image = global::nmParamStudies.Properties.Resources.b1;
            this.tsbViewModeGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewModeGrid.Name = "tsbViewModeGrid";
            this.tsbViewModeGrid.Size = new System.Drawing.Size(29, 28);
            this.tsbViewModeGrid.CheckedChanged += new System.EventHandler(this.tsbViewMode_CheckedChanged);
            this.tsbViewModeGrid.EnabledChanged += new System.EventHandler(this.tsbViewMode_EnabledChanged);
            // 
            // tsbViewModeGridGraph
            // 
            this.tsbViewModeGridGraph.CheckOnClick = true;
            this.tsbViewModeGridGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewModeGridGraph.Image = global::nmParamStudies.Properties.Resources.b2;
            this.tsbViewModeGridGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewModeGridGraph.Name = "tsbViewModeGridGraph";
            this.tsbViewModeGridGraph.Size = new System.Drawing.Size(29, 28);
            this.tsbViewModeGridGraph.CheckedChanged += new System.EventHandler(this.tsbViewMode_CheckedChanged);
            this.tsbViewModeGridGraph.EnabledChanged += new System.EventHandler(this.tsbViewMode_EnabledChanged);
            // 
            // tsbViewModeGraph
            // 
            this.tsbViewModeGraph.CheckOnClick = true;
            this.tsbViewModeGraph.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewModeGraph.Image = global::nmParamStudies.Properties.Resources.b3;
            this.tsbViewModeGraph.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewModeGraph.Name = "tsbViewModeGraph";
            this.tsbViewModeGraph.Size = new System.Drawing.Size(29, 28);
            this.tsbViewModeGraph.CheckedChanged += new System.EventHandler(this.tsbViewMode_CheckedChanged);
            this.tsbViewModeGraph.EnabledChanged += new System.EventHandler(this.tsbViewMode_EnabledChanged);
            // 
            // tssSeparator
            // 
            this.tssSeparator.Name = "tssSeparator";
            this.tssSeparator.Size = new System.Drawing.Size(6, 23);
            // 
            // tsbViewModeTracks
            // 
            this.tsbViewModeTracks.CheckOnClick = true;
            this.tsbViewModeTracks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewModeTracks.Image = global::nmParamStudies.Properties.Resources.b4;
            this.tsbViewModeTracks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewModeTracks.Name = "tsbViewModeTracks";
            this.tsbViewModeTracks.Size = new System.Drawing.Size(29, 28);
            this.tsbViewModeTracks.CheckedChanged += new System.EventHandler(this.tsbViewMode_CheckedChanged);
            this.tsbViewModeTracks.EnabledChanged += new System.EventHandler(this.tsbViewMode_EnabledChanged);
            // 
            // graphUnion
            // 
            this.graphUnion.BackColor = System.Drawing.SystemColors.Window;
            this.graphUnion.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpProvider.SetHelpNavigator(this.graphUnion, System.Windows.Forms.HelpNavigator.Topic);
            this.graphUnion.IgnoreVisibleChangedEvent = false;
            this.graphUnion.InvalidPointsAvalableForSelection = false;
            this.graphUnion.IsTask = false;
            this.graphUnion.Location = new System.Drawing.Point(0, 0);
            this.graphUnion.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.graphUnion.MenuImageList = null;
            this.graphUnion.Name = "graphUnion";
            this.graphUnion.SelectedCallIndex = -18;
            this.graphUnion.SelectedCurDrawType = nmProjInfo.GraphType.gt100AChart;
            this.graphUnion.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.graphUnion, true);
            this.graphUnion.Size = new System.Drawing.Size(1646, 294);
            this.graphUnion.TabIndex = 8;
            this.graphUnion.ViewMode = nmGraphs.iosoGraphUnionCtl.Mode.gm1x1;
            this.graphUnion.OnShowFilter += new nmGraphs.nmEventHandlerOnShowFilter(this.grds_OnShowFilters);
            this.graphUnion.OnRequestGraphString += new nmGraphs.nmEventHandlerOnRequestGraphString(this.graphUnion_OnRequestGraphString);
            this.graphUnion.OnRequestFilterGrid += new nmGraphs.nmEventHandlerOnRequestFilterGrid(this.grds_QueryFilterGrid);
            this.graphUnion.OnGraphPropChanged += new nmGraphs.nmEventHandlerOnGraphPropChanged(this.graphUnion_OnGraphPropChanged);
            this.graphUnion.OnGraphXYSelPoint += new nmGraphs.nmEventHandlerOnGraphXYSelPoint(this.graphUnion_OnGraphXYSelPoint);
            this.graphUnion.SelectedChanged += new nmGraphs.nmEventHandlerSelectedChanged(this.graphUnion_SelectedChanged);
            this.graphUnion.ViewModeChanged += new nmGraphs.iosoEventHandlerGraphUnionViewModeChanged(this.graphUnion_ViewModeChanged);
            // 
            // pnlProfilies
            // 
            this.pnlProfilies.Controls.Add(this.pnlToolbar);
            this.pnlProfilies.Controls.Add(this.cbParamTaskList);
            this.pnlProfilies.Controls.Add(this.label8);
            this.pnlProfilies.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpProvider.SetHelpNavigator(this.pnlProfilies, System.Windows.Forms.HelpNavigator.Topic);
            this.pnlProfilies.Location = new System.Drawing.Point(0, 23);
            this.pnlProfilies.Name = "pnlProfilies";
            this.helpProvider.SetShowHelp(this.pnlProfilies, true);
            this.pnlProfilies.Size = new System.Drawing.Size(1646, 33);
            this.pnlProfilies.TabIndex = 6;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Controls.Add(this.tsTop);
            this.pnlToolbar.Location = new System.Drawing.Point(399, 2);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(166, 32);
            this.pnlToolbar.TabIndex = 3;
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Left;
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(172, 33);
            this.label8.TabIndex = 0;
            this.label8.Text = "Параметрическое задание:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ilGraphTypeImageList
            // 
            this.ilGraphTypeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilGraphTypeImageList.ImageStream")));
            this.ilGraphTypeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.ilGraphTypeImageList.Images.SetKeyName(0, "");
            this.ilGraphTypeImageList.Images.SetKeyName(1, "");
            this.ilGraphTypeImageList.Images.SetKeyName(2, "");
            this.ilGraphTypeImageList.Images.SetKeyName(3, "show_table_normal.ico");
            this.ilGraphTypeImageList.Images.SetKeyName(4, "P-del.png");
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.splitContainer);
            this.pnlMain.Controls.Add(this.splMain);
            this.pnlMain.Controls.Add(this.graphUnion);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 56);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1646, 700);
            this.pnlMain.TabIndex = 5;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 302);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lblHideVertexDiagrams);
            this.splitContainer.Panel1.Controls.Add(this.graphTracks);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.grdsProtocol);
            this.splitContainer.Panel2.Controls.Add(this.pnlGrdHistoryPaperclips);
            this.splitContainer.Size = new System.Drawing.Size(1646, 398);
            this.splitContainer.SplitterDistance = 141;
            this.splitContainer.TabIndex = 9;
            // 
            // grdsProtocol
            // 
            this.grdsProtocol.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdsProtocol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdsProtocol.FlagsOfUserOperationsEnabled = ((ushort)(9343));
            this.grdsProtocol.GridsRedraw = true;
            this.grdsProtocol.InParamsGridVisible = true;
            this.grdsProtocol.IsActiveSelection = true;
            this.grdsProtocol.IsDirty = false;
            this.grdsProtocol.IsParamStudio = true;
            this.grdsProtocol.Location = new System.Drawing.Point(0, 0);
            this.grdsProtocol.MenuImageList = null;
            this.grdsProtocol.Name = "grdsProtocol";
            this.grdsProtocol.OutParamsGridVisible = true;
            this.grdsProtocol.Protocol = ((nmProjInfo.nmProtocolPointCln)(resources.GetObject("grdsProtocol.Protocol")));
            this.grdsProtocol.ScrollAutoSynchronize = true;
            this.grdsProtocol.SelectedCallIndex = -1;
            this.grdsProtocol.SelectedRowIndex = -1;
            this.grdsProtocol.Size = new System.Drawing.Size(1646, 253);
            this.grdsProtocol.SynParamsGridVisible = false;
            this.grdsProtocol.TabIndex = 5;
            this.grdsProtocol.TableInfoVisible = true;
            this.grdsProtocol.ProtocolChanged += new nmGridProtocol.nmEventHandlerProtocolChanged(this.grdsProtocol_ProtocolChanged);
            this.grdsProtocol.AfterRowAdd += new nmGrid.nmEventHandlerAfterRowAdd(this.grdsProtocol_AfterRowAdd);
            this.grdsProtocol.BeforeRowEditEnd += new nmGrid.nmEventHandlerBeforeRowEditEnd(this.grdsProtocol_BeforeRowEditEnd);
            this.grdsProtocol.AfterRowEditEnd += new nmGrid.nmEventHandlerAfterRowEditEnd(this.grdsProtocol_AfterRowEditEnd);
            this.grdsProtocol.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdsProtocol_CellEnter);
            this.grdsProtocol.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grdsProtocol_ColumnResize);
            this.grdsProtocol.RowResize += new nmGrid.nmEventHandlerRowResize(this.grdsProtocol_RowResize);
            this.grdsProtocol.GridPaste += new nmGrid.nmEventHandlerGridPaste(this.grdsProtocol_GridPaste);
            this.grdsProtocol.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grdsProtocol_Scroll);
            this.grdsProtocol.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdsProtocol_ColumnInfoChange);
            this.grdsProtocol.ModifyMenuBeforePopUp += new nmGrid.nmEventHandlerModifyMenuBeforePopUp(this.grds_ModifyMenuBeforePopUp);
            this.grdsProtocol.ChangeRowOnPaste += new nmGridProtocol.nmEventHandlerGridProtocolChangeRowOnPaste(this.grdsProtocol_ChangeRowOnPaste);
            this.grdsProtocol.NeedGridFirstColRefresh += new nmGridProtocol.nmEventHandlerNeedGridFirstColRefresh(this.grdsProtocol_NeedGridFirstColRefresh);
            this.grdsProtocol.DoSpecFunc += new nmGrid.nmEventHandlerDoSpecFunc(this.grdsProtocol_DoSpecFunc);
            this.grdsProtocol.ShowFilters += new nmGridProtocol.nmEventHandlerShowFilters(this.grds_OnShowFilters);
            this.grdsProtocol.hGetGridProtocolString += new nmGridProtocol.nmEventHandlerGetGridProtocolString(this.grdsProtocol_hGetGridProtocolString);
            this.grdsProtocol.QueryFilterGrid += new nmGridProtocol.nmEventHandlerQueryFilterGrid(this.grds_QueryFilterGrid);
            this.grdsProtocol.RowsDelete += new nmGrid.nmEventHandlerRowsDelete(this.grdsProtocol_RowsDelete);
            this.grdsProtocol.DialogShowAbnormalPointInfo += new nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler(this.grdsProtocol_DialogShowAbnormalPointInfo);
            this.grdsProtocol.Leave += new System.EventHandler(this.grdsProtocol_Leave);
            // 
            // pnlGrdHistoryPaperclips
            // 
            this.pnlGrdHistoryPaperclips.Location = new System.Drawing.Point(0, 0);
            this.pnlGrdHistoryPaperclips.Name = "pnlGrdHistoryPaperclips";
            this.pnlGrdHistoryPaperclips.Size = new System.Drawing.Size(200, 100);
            this.pnlGrdHistoryPaperclips.TabIndex = 6;
            // 
            // splMain
            // 
            this.splMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.splMain.Location = new System.Drawing.Point(0, 294);
            this.splMain.Name = "splMain";
            this.splMain.Size = new System.Drawing.Size(1646, 8);
            this.splMain.TabIndex = 7;
            this.splMain.TabStop = false;
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(1646, 23);
            this.lblCaption.TabIndex = 4;
            this.lblCaption.Text = "Единичные расчеты";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCaption.Visible = false;
            // 
            // nmParamStudiesCtl
            // 
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pnlProfilies);
            this.Controls.Add(this.lblCaption);
            this.Name = "nmParamStudiesCtl";
            this.Size = new System.Drawing.Size(1646, 810);
            this.Load += new System.EventHandler(this.nmParamStudiesCtl_Load);
            this.VisibleChanged += new System.EventHandler(this.nmParamStudiesCtl_VisibleChanged);
            this.Enter += new System.EventHandler(this.nmParamStudiesCtl_Enter);
            this.tsTop.ResumeLayout(false);
            this.tsTop.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tsViewMode.ResumeLayout(false);
            this.tsViewMode.PerformLayout();
            this.pnlProfilies.ResumeLayout(false);
            this.pnlToolbar.ResumeLayout(false);
            this.pnlToolbar.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        #endregion
    }
}
