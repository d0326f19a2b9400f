namespace nmResult
{
    public partial class nmResultCtl
    {
        #region Component Designer generated code

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmResult.nmResultCtl));
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabPareto = new System.Windows.Forms.TabPage();
            this.splitContainerPareto = new System.Windows.Forms.SplitContainer();
            this.nmParetoGraphTracks = new nmGraphs.nmGraphTracks();
            this.grdPareto = new nmGrid.nmGridCtl();
            this.tabObjImpr = new System.Windows.Forms.TabPage();
            this.splitContainerObjImpr = new System.Windows.Forms.SplitContainer();
            this.nmObjImprGraphTracks = new nmGraphs.nmGraphTracks();
            this.grdObjImpr = new nmGrid.nmGridCtl();
            this.tabHistory = new System.Windows.Forms.TabPage();
            this.splitContainerHistory = new System.Windows.Forms.SplitContainer();
            this.lblHideVertexDiagrams = new System.Windows.Forms.Label();
            this.nmGphTrcksHistory = new nmGraphs.nmGraphTracks();
            this.grdHistory = new nmGrid.nmGridCtl();
            this.splTableInfo = new System.Windows.Forms.Splitter();
            this.tableInfo = new nmGridProtocol.iosoTableInfoCtl();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.cmbObjImpr = new System.Windows.Forms.ComboBox();
            this.lblObjImpr = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.cbProfilies = new System.Windows.Forms.ComboBox();
            this.nudIterIndex = new System.Windows.Forms.NumericUpDown();
            this.tsTop = new System.Windows.Forms.ToolStrip();
            this.tsbTopSaveAsNew = new System.Windows.Forms.ToolStripButton();
            this.tsbTopSave = new System.Windows.Forms.ToolStripButton();
            this.tsbTopDeleteCurrent = new System.Windows.Forms.ToolStripButton();
            this.tsbTopSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsbTopApproximator = new System.Windows.Forms.ToolStripButton();
            this.picBoxFilterState = new System.Windows.Forms.PictureBox();
            this.imgListProfile = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.label10 = new System.Windows.Forms.Label();
            this.pbIterIndexFirst = new System.Windows.Forms.Button();
            this.pbIterIndexLast = new System.Windows.Forms.Button();
            this.pbChangeSpeed = new System.Windows.Forms.Button();
            this.pnlProfilies = new System.Windows.Forms.Panel();
            this.pnlToolbar = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.pnlOffsetLeft_Profile = new System.Windows.Forms.Panel();
            this.splitterViewMode = new System.Windows.Forms.Splitter();
            this.pnlSettings = new System.Windows.Forms.Panel();
            this.chbxTrackWatch = new System.Windows.Forms.CheckBox();
            this.pbPlayMove = new System.Windows.Forms.Button();
            this.chbxShowLastPoint = new System.Windows.Forms.CheckBox();
            this.pnlDelimiter = new System.Windows.Forms.Panel();
            this.tbarIter = new System.Windows.Forms.TrackBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tsViewMode = new System.Windows.Forms.ToolStrip();
            this.tsbViewModeGrid = new System.Windows.Forms.ToolStripButton();
            this.tsbViewModeGridGraph = new System.Windows.Forms.ToolStripButton();
            this.tsbViewModeGraph = new System.Windows.Forms.ToolStripButton();
            this.tssSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tsbViewModeTracks = new System.Windows.Forms.ToolStripButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pnlUnderline = new System.Windows.Forms.Panel();
            this.timerMovie = new System.Windows.Forms.Timer(this.components);
            this.graphUnion = new nmGraphs.iosoGraphUnionCtl();
            this.tabMain.SuspendLayout();
            this.tabPareto.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPareto)).BeginInit();
            this.splitContainerPareto.Panel1.SuspendLayout();
            this.splitContainerPareto.Panel2.SuspendLayout();
            this.splitContainerPareto.SuspendLayout();
            this.tabObjImpr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerObjImpr)).BeginInit();
            this.splitContainerObjImpr.Panel1.SuspendLayout();
            this.splitContainerObjImpr.Panel2.SuspendLayout();
            this.splitContainerObjImpr.SuspendLayout();
            this.tabHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHistory)).BeginInit();
            this.splitContainerHistory.Panel1.SuspendLayout();
            this.splitContainerHistory.Panel2.SuspendLayout();
            this.splitContainerHistory.SuspendLayout();
            this.tabInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIterIndex)).BeginInit();
            this.tsTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxFilterState)).BeginInit();
            this.pnlProfilies.SuspendLayout();
            this.pnlToolbar.SuspendLayout();
            this.pnlSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarIter)).BeginInit();
            this.tsViewMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPareto);
            this.tabMain.Controls.Add(this.tabObjImpr);
            this.tabMain.Controls.Add(this.tabHistory);
            this.tabMain.Controls.Add(this.tabInfo);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.tabMain, "Results/Results.htm");
            this.helpProvider.SetHelpNavigator(this.tabMain, System.Windows.Forms.HelpNavigator.Topic);
            this.tabMain.Location = new System.Drawing.Point(0, 290);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.helpProvider.SetShowHelp(this.tabMain, true);
            this.tabMain.Size = new System.Drawing.Size(1220, 292);
            this.tabMain.TabIndex = 0;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tabPareto
            // 
            this.tabPareto.Controls.Add(this.splitContainerPareto);
            this.tabPareto.Location = new System.Drawing.Point(4, 25);
            this.tabPareto.Name = "tabPareto";
            this.tabPareto.Size = new System.Drawing.Size(1212, 263);
            this.tabPareto.TabIndex = 0;
            this.tabPareto.Text = "Множество Парето";
            // 
            // splitContainerPareto
            // 
            this.splitContainerPareto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerPareto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerPareto.Location = new System.Drawing.Point(0, 0);
            this.splitContainerPareto.Name = "splitContainerPareto";
            this.splitContainerPareto.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerPareto.Panel1
            // 
            this.splitContainerPareto.Panel1.Controls.Add(this.nmParetoGraphTracks);
            // 
            // splitContainerPareto.Panel2
            // 
            this.splitContainerPareto.Panel2.Controls.Add(this.grdPareto);
            this.splitContainerPareto.Size = new System.Drawing.Size(1212, 263);
            this.splitContainerPareto.SplitterDistance = 104;
            this.splitContainerPareto.TabIndex = 9;
            // 
            // nmParetoGraphTracks
            // 
            this.nmParetoGraphTracks.BackColor = System.Drawing.SystemColors.Window;
            this.nmParetoGraphTracks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.nmParetoGraphTracks, "start.htm#chmtopic500");
            this.helpProvider.SetHelpNavigator(this.nmParetoGraphTracks, System.Windows.Forms.HelpNavigator.Topic);
            this.nmParetoGraphTracks.Location = new System.Drawing.Point(0, 0);
            this.nmParetoGraphTracks.MinimumSize = new System.Drawing.Size(75, 75);
            this.nmParetoGraphTracks.Name = "nmParetoGraphTracks";
            this.nmParetoGraphTracks.RowCurrent = 0;
            this.helpProvider.SetShowHelp(this.nmParetoGraphTracks, true);
            this.nmParetoGraphTracks.Size = new System.Drawing.Size(1210, 102);
            this.nmParetoGraphTracks.TabIndex = 6;
            this.nmParetoGraphTracks.UseFilters = false;
            this.nmParetoGraphTracks.UseGradient = false;
            this.nmParetoGraphTracks.FilterChanged += new nmGraphs.nmGraphTracksFilterChanged(this.graphTracks_FilterChanged);
            // 
            // grdPareto
            // 
            this.grdPareto.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.grdPareto.CellAutoWidth = false;
            this.grdPareto.ColumnArr = null;
            this.grdPareto.CurrentRowIndex = -1;
            this.grdPareto.CursorHighLight = true;
            this.grdPareto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdPareto.FlagsOfUserOperationsEnabled = 7608;
            this.grdPareto.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdPareto.FormatsArr = null;
            this.grdPareto.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdPareto.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdPareto.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdPareto.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdPareto.GridFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdPareto.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdPareto.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdPareto.HeaderOrientation = nmShared.nmGridHeaderOrientation.nmHeaderOrientationHorisontal;
            this.grdPareto.HeaderStyle = nmShared.nmGridHeaderStyle.nmHeaderStyleFlat;
            this.helpProvider.SetHelpKeyword(this.grdPareto, "Results/Pareto_set.htm");
            this.helpProvider.SetHelpNavigator(this.grdPareto, System.Windows.Forms.HelpNavigator.Topic);
            this.grdPareto.Location = new System.Drawing.Point(0, 0);
            this.grdPareto.Maxs = null;
            this.grdPareto.MenuImageList = null;
            this.grdPareto.Mins = null;
            this.grdPareto.Name = "grdPareto";
            this.grdPareto.Redraw = true;
            this.grdPareto.ScrollPosH = 0;
            this.grdPareto.ScrollPosV = 0;
            this.helpProvider.SetShowHelp(this.grdPareto, true);
            this.grdPareto.Size = new System.Drawing.Size(1210, 153);
            this.grdPareto.SortColumnIndex = -1;
            this.grdPareto.SortDirection = nmShared.nmGridSortDirection.None;
            this.grdPareto.TabIndex = 4;
            this.grdPareto.TextCaption = "";
            this.grdPareto.TextVisible = false;
            this.grdPareto.ValueArr = null;
            this.grdPareto.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdPareto_CellEnter);
            this.grdPareto.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grdPareto_ColumnResize);
            this.grdPareto.RowResize += new nmGrid.nmEventHandlerRowResize(this.grdPareto_RowResize);
            this.grdPareto.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grdPareto_Scroll);
            this.grdPareto.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grd_AfterSort);
            this.grdPareto.GridUpdateViewFinished += new nmGrid.nmEventHandlerGridUpdateViewFinished(this.grdPareto_GridUpdateViewFinished);
            this.grdPareto.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdPareto_ColumnInfoChange);
            this.grdPareto.BeforeGridScroll += new nmGrid.nmEventHandlerBeforeGridScroll(this.grdPareto_BeforeGridScroll);
            this.grdPareto.AfterGridScroll += new nmGrid.nmEventHandlerAfterGridScroll(this.grdPareto_AfterGridScroll);
            this.grdPareto.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdPareto.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grds_AfterPaint);
            this.grdPareto.QueryTableString += new nmGrid.nmEventHandlerQueryTableString(this.grdPareto_QueryTableString);
            this.grdPareto.GridMouseMoveLogical += new nmGrid.nmEventHandlerGridMouseMoveLogical(this.grd_GridMouseMoveLogical);
            // 
            // tabObjImpr
            // 
            this.tabObjImpr.Controls.Add(this.splitContainerObjImpr);
            this.tabObjImpr.Location = new System.Drawing.Point(4, 25);
            this.tabObjImpr.Name = "tabObjImpr";
            this.tabObjImpr.Size = new System.Drawing.Size(1212, 263);
            this.tabObjImpr.TabIndex = 1;
            this.tabObjImpr.Text = "Улучшение критерия";
            // 
            // splitContainerObjImpr
            // 
            this.splitContainerObjImpr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerObjImpr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerObjImpr.Location = new System.Drawing.Point(0, 0);
            this.splitContainerObjImpr.Name = "splitContainerObjImpr";
            this.splitContainerObjImpr.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerObjImpr.Panel1
            // 
            this.splitContainerObjImpr.Panel1.Controls.Add(this.nmObjImprGraphTracks);
            // 
            // splitContainerObjImpr.Panel2
            // 
            this.splitContainerObjImpr.Panel2.Controls.Add(this.grdObjImpr);
            this.splitContainerObjImpr.Size = new System.Drawing.Size(1212, 263);
            this.splitContainerObjImpr.SplitterDistance = 104;
            this.splitContainerObjImpr.TabIndex = 8;
            // 
            // nmObjImprGraphTracks
            // 
            this.nmObjImprGraphTracks.BackColor = System.Drawing.SystemColors.Window;
            this.nmObjImprGraphTracks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.nmObjImprGraphTracks, "start.htm#chmtopic500");
            this.helpProvider.SetHelpNavigator(this.nmObjImprGraphTracks, System.Windows.Forms.HelpNavigator.Topic);
            this.nmObjImprGraphTracks.Location = new System.Drawing.Point(0, 0);
            this.nmObjImprGraphTracks.MinimumSize = new System.Drawing.Size(75, 75);
            this.nmObjImprGraphTracks.Name = "nmObjImprGraphTracks";
            this.nmObjImprGraphTracks.RowCurrent = 0;
            this.helpProvider.SetShowHelp(this.nmObjImprGraphTracks, true);
            this.nmObjImprGraphTracks.Size = new System.Drawing.Size(1210, 102);
            this.nmObjImprGraphTracks.TabIndex = 7;
            this.nmObjImprGraphTracks.UseFilters = false;
            this.nmObjImprGraphTracks.UseGradient = false;
            this.nmObjImprGraphTracks.FilterChanged += new nmGraphs.nmGraphTracksFilterChanged(this.graphTracks_FilterChanged);
            // 
            // grdObjImpr
            // 
            this.grdObjImpr.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.grdObjImpr.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdObjImpr.CellAutoWidth = false;
            this.grdObjImpr.ColumnArr = null;
            this.grdObjImpr.CurrentRowIndex = -1;
            this.grdObjImpr.CursorHighLight = true;
            this.grdObjImpr.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdObjImpr.FlagsOfUserOperationsEnabled = 7608;
            this.grdObjImpr.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdObjImpr.FormatsArr = null;
            this.grdObjImpr.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdObjImpr.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdObjImpr.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdObjImpr.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdObjImpr.GridFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdObjImpr.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdObjImpr.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdObjImpr.HeaderOrientation = nmShared.nmGridHeaderOrientation.nmHeaderOrientationHorisontal;
            this.grdObjImpr.HeaderStyle = nmShared.nmGridHeaderStyle.nmHeaderStyleFlat;
            this.helpProvider.SetHelpKeyword(this.grdObjImpr, "Results/Objective_improvement.htm");
            this.helpProvider.SetHelpNavigator(this.grdObjImpr, System.Windows.Forms.HelpNavigator.Topic);
            this.grdObjImpr.Location = new System.Drawing.Point(0, 0);
            this.grdObjImpr.Maxs = null;
            this.grdObjImpr.MenuImageList = null;
            this.grdObjImpr.Mins = null;
            this.grdObjImpr.Name = "grdObjImpr";
            this.grdObjImpr.Redraw = true;
            this.grdObjImpr.ScrollPosH = 0;
            this.grdObjImpr.ScrollPosV = 0;
            this.helpProvider.SetShowHelp(this.grdObjImpr, true);
            this.grdObjImpr.Size = new System.Drawing.Size(1210, 153);
            this.grdObjImpr.SortColumnIndex = -1;
            this.grdObjImpr.SortDirection = nmShared.nmGridSortDirection.None;
            this.grdObjImpr.TabIndex = 3;
            this.grdObjImpr.TextCaption = "";
            this.grdObjImpr.TextVisible = false;
            this.grdObjImpr.ValueArr = null;
            this.grdObjImpr.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdObjImpr_CellEnter);
            this.grdObjImpr.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grdObjImpr_ColumnResize);
            this.grdObjImpr.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grdObjImpr_Scroll);
            this.grdObjImpr.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grd_AfterSort);
            this.grdObjImpr.GridUpdateViewFinished += new nmGrid.nmEventHandlerGridUpdateViewFinished(this.grdObjImpr_GridUpdateViewFinished);
            this.grdObjImpr.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdObjImpr_ColumnInfoChange);
            this.grdObjImpr.BeforeGridScroll += new nmGrid.nmEventHandlerBeforeGridScroll(this.grdObjImpr_BeforeGridScroll);
            this.grdObjImpr.AfterGridScroll += new nmGrid.nmEventHandlerAfterGridScroll(this.grdObjImpr_AfterGridScroll);
            this.grdObjImpr.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdObjImpr.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grds_AfterPaint);
            this.grdObjImpr.QueryTableString += new nmGrid.nmEventHandlerQueryTableString(this.grdObjImpr_QueryTableString);
            this.grdObjImpr.GridMouseMoveLogical += new nmGrid.nmEventHandlerGridMouseMoveLogical(this.grd_GridMouseMoveLogical);
            // 
            // tabHistory
            // 
            this.tabHistory.Controls.Add(this.splitContainerHistory);
            this.tabHistory.Location = new System.Drawing.Point(4, 25);
            this.tabHistory.Name = "tabHistory";
            this.tabHistory.Size = new System.Drawing.Size(1212, 263);
            this.tabHistory.TabIndex = 2;
            this.tabHistory.Text = "История поиска";
            // 
            // splitContainerHistory
            // 
            this.splitContainerHistory.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainerHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerHistory.Location = new System.Drawing.Point(0, 0);
            this.splitContainerHistory.Name = "splitContainerHistory";
            this.splitContainerHistory.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerHistory.Panel1
            // 
            this.splitContainerHistory.Panel1.Controls.Add(this.lblHideVertexDiagrams);
            this.splitContainerHistory.Panel1.Controls.Add(this.nmGphTrcksHistory);
            // 
            // splitContainerHistory.Panel2
            // 
            this.splitContainerHistory.Panel2.Controls.Add(this.grdHistory);
            this.splitContainerHistory.Panel2.Controls.Add(this.splTableInfo);
            this.splitContainerHistory.Panel2.Controls.Add(this.tableInfo);
            this.splitContainerHistory.Size = new System.Drawing.Size(1212, 263);
            this.splitContainerHistory.SplitterDistance = 104;
            this.splitContainerHistory.TabIndex = 20;
            // 
            // lblHideVertexDiagrams
            // 
            this.lblHideVertexDiagrams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHideVertexDiagrams.BackColor = System.Drawing.Color.White;
            this.lblHideVertexDiagrams.Image = ((System.Drawing.Image)(resources.GetObject("lblHideVertexDiagrams.Image")));
            this.lblHideVertexDiagrams.ImeMode = System.Windows.Forms.ImeMode.On;
            this.lblHideVertexDiagrams.Location = new System.Drawing.Point(1185, 1);
            this.lblHideVertexDiagrams.Name = "lblHideVertexDiagrams";
            this.helpProvider.SetShowHelp(this.lblHideVertexDiagrams, true);
            this.lblHideVertexDiagrams.Size = new System.Drawing.Size(24, 24);
            this.lblHideVertexDiagrams.TabIndex = 94;
            this.lblHideVertexDiagrams.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblHideVertexDiagrams.Click += new System.EventHandler(this.lblHideVertexDiagrams_Click);
            // 
            // nmGphTrcksHistory
            // 
            this.nmGphTrcksHistory.BackColor = System.Drawing.SystemColors.Window;
            this.nmGphTrcksHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpProvider.SetHelpKeyword(this.nmGphTrcksHistory, "start.htm#chmtopic500");
            this.helpProvider.SetHelpNavigator(this.nmGphTrcksHistory, System.Windows.Forms.HelpNavigator.Topic);
            this.nmGphTrcksHistory.Location = new System.Drawing.Point(0, 0);
            this.nmGphTrcksHistory.MinimumSize = new System.Drawing.Size(75, 75);
            this.nmGphTrcksHistory.Name = "nmGphTrcksHistory";
            this.nmGphTrcksHistory.RowCurrent = 0;
            this.helpProvider.SetShowHelp(this.nmGphTrcksHistory, true);
            this.nmGphTrcksHistory.Size = new System.Drawing.Size(1210, 102);
            this.nmGphTrcksHistory.TabIndex = 10;
            this.nmGphTrcksHistory.UseFilters = false;
            this.nmGphTrcksHistory.UseGradient = false;
            this.nmGphTrcksHistory.FilterChanged += new nmGraphs.nmGraphTracksFilterChanged(this.graphTracks_FilterChanged);
            // 
            // grdHistory
            // 
            this.grdHistory.BackColorCursorSel = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(114)))), ((int)(((byte)(161)))));
            this.grdHistory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.grdHistory.CellAutoWidth = false;
            this.grdHistory.ColumnArr = null;
            this.grdHistory.CurrentRowIndex = -1;
            this.grdHistory.CursorHighLight = true;
            this.grdHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdHistory.FlagsOfUserOperationsEnabled = 7608;
            this.grdHistory.ForeColorCursorSel = System.Drawing.SystemColors.HighlightText;
            this.grdHistory.FormatsArr = null;
            this.grdHistory.GridBackColor = System.Drawing.SystemColors.Window;
            this.grdHistory.GridBackColorBkg = System.Drawing.Color.Gray;
            this.grdHistory.GridBackColorFixed = System.Drawing.SystemColors.Control;
            this.grdHistory.GridBorderStyle = MSFlexGridLib.BorderStyleSettings.flexBorderNone;
            this.grdHistory.GridFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.grdHistory.GridForeColor = System.Drawing.SystemColors.WindowText;
            this.grdHistory.GridForeColorFixed = System.Drawing.SystemColors.ControlText;
            this.grdHistory.HeaderOrientation = nmShared.nmGridHeaderOrientation.nmHeaderOrientationHorisontal;
            this.grdHistory.HeaderStyle = nmShared.nmGridHeaderStyle.nmHeaderStyleFlat;
            this.helpProvider.SetHelpKeyword(this.grdHistory, "Results/History.htm");
            this.helpProvider.SetHelpNavigator(this.grdHistory, System.Windows.Forms.HelpNavigator.Topic);
            this.grdHistory.Location = new System.Drawing.Point(0, 0);
            this.grdHistory.Maxs = null;
            this.grdHistory.MenuImageList = null;
            this.grdHistory.Mins = null;
            this.grdHistory.Name = "grdHistory";
            this.grdHistory.Redraw = true;
            this.grdHistory.ScrollPosH = 0;
            this.grdHistory.ScrollPosV = 0;
            this.helpProvider.SetShowHelp(this.grdHistory, true);
            this.grdHistory.Size = new System.Drawing.Size(1186, 153);
            this.grdHistory.SortColumnIndex = -1;
            this.grdHistory.SortDirection = nmShared.nmGridSortDirection.None;
            this.grdHistory.TabIndex = 3;
            this.grdHistory.TextCaption = "";
            this.grdHistory.TextVisible = false;
            this.grdHistory.ValueArr = null;
            this.grdHistory.CellEnter += new nmGrid.nmEventHandlerCellEnter(this.grdHistory_CellEnter);
            this.grdHistory.ColumnResize += new nmGrid.nmEventHandlerColumnResize(this.grdHistory_ColumnResize);
            this.grdHistory.Scroll += new System.Windows.Forms.ScrollEventHandler(this.grdHistory_Scroll);
            this.grdHistory.AfterSort += new nmGrid.nmEventHandlerAfterSort(this.grd_AfterSort);
            this.grdHistory.GridUpdateViewFinished += new nmGrid.nmEventHandlerGridUpdateViewFinished(this.grdHistory_GridUpdateViewFinished);
            this.grdHistory.ColumnInfoChange += new nmGrid.nmEventHandlerColumnInfoChange(this.grdHistory_ColumnInfoChange);
            this.grdHistory.BeforeGridScroll += new nmGrid.nmEventHandlerBeforeGridScroll(this.grdHistory_BeforeGridScroll);
            this.grdHistory.AfterGridScroll += new nmGrid.nmEventHandlerAfterGridScroll(this.grdHistory_AfterGridScroll);
            this.grdHistory.AfterHeaderOrientation += new nmGrid.nmEventHandlerAfterHeaderOrientation(this.grds_AfterHeaderOrientation);
            this.grdHistory.AfterPaint += new nmGrid.nmEventHandlerAfterPaint(this.grds_AfterPaint);
            this.grdHistory.QueryTableString += new nmGrid.nmEventHandlerQueryTableString(this.grdHistory_QueryTableString);
            this.grdHistory.GridMouseMoveLogical += new nmGrid.nmEventHandlerGridMouseMoveLogical(this.grd_GridMouseMoveLogical);
            // 
            // splTableInfo
            // 
            this.splTableInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.splTableInfo.Location = new System.Drawing.Point(1186, 0);
            this.splTableInfo.Name = "splTableInfo";
            this.splTableInfo.Size = new System.Drawing.Size(4, 153);
            this.splTableInfo.TabIndex = 19;
            this.splTableInfo.TabStop = false;
            // 
            // tableInfo
            // 
            this.tableInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableInfo.Dock = System.Windows.Forms.DockStyle.Right;
            this.tableInfo.Location = new System.Drawing.Point(1190, 0);
            this.tableInfo.MinimumSize = new System.Drawing.Size(16, 0);
            this.tableInfo.Name = "tableInfo";
            this.tableInfo.ShowResizeButton = true;
            this.tableInfo.Size = new System.Drawing.Size(20, 153);
            this.tableInfo.TabIndex = 18;
            this.tableInfo.TopOffset = 0;
            this.tableInfo.DialogShowAbnormalPointInfo += new nmGridProtocol.iosoTableInfoCtl.DialogShowAbnormalPointInfoEventHandler(this.tableInfo_DialogShowAbnormalPointInfo);
            this.tableInfo.CurrentCallIndexChanged += new nmGridProtocol.CurrentCallIndexChangedEventHandler(this.tableInfo_CurrentCallIndexChanged);
            // 
            // tabInfo
            // 
            this.tabInfo.Controls.Add(this.webBrowser);
            this.helpProvider.SetHelpKeyword(this.tabInfo, "Setting_task/Info.htm");
            this.helpProvider.SetHelpNavigator(this.tabInfo, System.Windows.Forms.HelpNavigator.Topic);
            this.tabInfo.Location = new System.Drawing.Point(4, 25);
            this.tabInfo.Name = "tabInfo";
            this.helpProvider.SetShowHelp(this.tabInfo, true);
            this.tabInfo.Size = new System.Drawing.Size(1212, 263);
            this.tabInfo.TabIndex = 3;
            this.tabInfo.Text = "Инфо";
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1212, 263);
            this.webBrowser.TabIndex = 0;
            // 
            // cmbObjImpr
            // 
            this.cmbObjImpr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.helpProvider.SetHelpKeyword(this.cmbObjImpr, "Results/Objective_improvement.htm");
            this.helpProvider.SetHelpNavigator(this.cmbObjImpr, System.Windows.Forms.HelpNavigator.Topic);
            this.cmbObjImpr.Location = new System.Drawing.Point(883, 3);
            this.cmbObjImpr.Name = "cmbObjImpr";
            this.helpProvider.SetShowHelp(this.cmbObjImpr, true);
            this.cmbObjImpr.Size = new System.Drawing.Size(86, 24);
            this.cmbObjImpr.TabIndex = 3;
            this.cmbObjImpr.SelectedIndexChanged += new System.EventHandler(this.cmbObjImpr_SelectedIndexChanged);
            // 
            // lblObjImpr
            // 
            this.lblObjImpr.Location = new System.Drawing.Point(730, 3);
            this.lblObjImpr.Name = "lblObjImpr";
            this.lblObjImpr.Size = new System.Drawing.Size(157, 24);
            this.lblObjImpr.TabIndex = 8;
            this.lblObjImpr.Text = "Текущий критерий:";
            this.lblObjImpr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // cbProfilies
            // 
            this.helpProvider.SetHelpKeyword(this.cbProfilies, "Results/Profil.htm");
            this.helpProvider.SetHelpNavigator(this.cbProfilies, System.Windows.Forms.HelpNavigator.Topic);
            this.cbProfilies.Location = new System.Drawing.Point(124, 4);
            this.cbProfilies.Name = "cbProfilies";
            this.helpProvider.SetShowHelp(this.cbProfilies, true);
            this.cbProfilies.Size = new System.Drawing.Size(270, 24);
            this.cbProfilies.TabIndex = 1;
            this.cbProfilies.Text = "cbProfilies";
            this.cbProfilies.SelectedIndexChanged += new System.EventHandler(this.cbProfilies_SelectedIndexChanged);
            // 
            // nudIterIndex
            // 
            this.helpProvider.SetHelpKeyword(this.nudIterIndex, "Results/Pareto_set.htm");
            this.helpProvider.SetHelpNavigator(this.nudIterIndex, System.Windows.Forms.HelpNavigator.Topic);
            this.nudIterIndex.Location = new System.Drawing.Point(466, 5);
            this.nudIterIndex.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.nudIterIndex.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudIterIndex.Name = "nudIterIndex";
            this.helpProvider.SetShowHelp(this.nudIterIndex, true);
            this.nudIterIndex.Size = new System.Drawing.Size(62, 22);
            this.nudIterIndex.TabIndex = 3;
            this.toolTip.SetToolTip(this.nudIterIndex, "История поиска решения");
            this.nudIterIndex.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudIterIndex.ValueChanged += new System.EventHandler(this.nudIterIndex_ValueChanged);
            // 
            // tsTop
            // 
            this.tsTop.CanOverflow = false;
            this.tsTop.Dock = System.Windows.Forms.DockStyle.None;
            this.tsTop.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.helpProvider.SetHelpKeyword(this.tsTop, "");
            this.tsTop.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbTopSaveAsNew,
            this.tsbTopSave,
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
            // tsbTopSaveAsNew
            // 
            this.tsbTopSaveAsNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopSaveAsNew.Image = global::nmResult.Properties.Resources.document;
            this.tsbTopSaveAsNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopSaveAsNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTopSaveAsNew.Name = "tsbTopSaveAsNew";
            this.tsbTopSaveAsNew.Size = new System.Drawing.Size(29, 28);
            // 
            // tsbTopSave
            // 
            this.tsbTopSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopSave.Image = global::nmResult.Properties.Resources.save;
            this.tsbTopSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopSave.ImageTransparentColor = System.Drawing.Color.White;
            this.tsbTopSave.Name = "tsbTopSave";
            this.tsbTopSave.Size = new System.Drawing.Size(29, 28);
            // 
            // tsbTopDeleteCurrent
            // 
            this.tsbTopDeleteCurrent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbTopDeleteCurrent.Image = global::nmResult.Properties.Resources.DeleteHS;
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
            this.tsbTopApproximator.Image = global::nmResult.Properties.Resources.run_approximator;
            this.tsbTopApproximator.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbTopApproximator.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbTopApproximator.Name = "tsbTopApproximator";
            this.tsbTopApproximator.Size = new System.Drawing.Size(29, 28);
            this.tsbTopApproximator.Text = "toolStripButton4";
            // 
            // picBoxFilterState
            // 
            this.picBoxFilterState.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpProvider.SetHelpString(this.picBoxFilterState, "");
            this.picBoxFilterState.Image = global::nmResult.Properties.Resources.filter24;
            this.picBoxFilterState.Location = new System.Drawing.Point(1190, 2);
            this.picBoxFilterState.Name = "picBoxFilterState";
            this.helpProvider.SetShowHelp(this.picBoxFilterState, false);
            this.picBoxFilterState.Size = new System.Drawing.Size(24, 24);
            this.picBoxFilterState.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBoxFilterState.TabIndex = 3;
            this.picBoxFilterState.TabStop = false;
            this.toolTip.SetToolTip(this.picBoxFilterState, "Фильтр активен");
            // 
            // imgListProfile
            // 
            this.imgListProfile.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListProfile.ImageStream")));
            this.imgListProfile.TransparentColor = System.Drawing.Color.White;
            this.imgListProfile.Images.SetKeyName(0, "document.bmp");
            this.imgListProfile.Images.SetKeyName(1, "save.png");
            this.imgListProfile.Images.SetKeyName(2, "DeleteHS.png");
            this.imgListProfile.Images.SetKeyName(3, "run_approximator");
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(346, 4);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(87, 28);
            this.label10.TabIndex = 7;
            this.label10.Text = "Итерация:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label10, "История поиска решения");
            // 
            // pbIterIndexFirst
            // 
            this.pbIterIndexFirst.Image = ((System.Drawing.Image)(resources.GetObject("pbIterIndexFirst.Image")));
            this.pbIterIndexFirst.Location = new System.Drawing.Point(443, 5);
            this.pbIterIndexFirst.Name = "pbIterIndexFirst";
            this.pbIterIndexFirst.Size = new System.Drawing.Size(22, 22);
            this.pbIterIndexFirst.TabIndex = 10;
            this.toolTip.SetToolTip(this.pbIterIndexFirst, "На первый номер.");
            this.pbIterIndexFirst.Click += new System.EventHandler(this.pbIterIndexMove_Click);
            // 
            // pbIterIndexLast
            // 
            this.pbIterIndexLast.Image = ((System.Drawing.Image)(resources.GetObject("pbIterIndexLast.Image")));
            this.pbIterIndexLast.Location = new System.Drawing.Point(529, 5);
            this.pbIterIndexLast.Name = "pbIterIndexLast";
            this.pbIterIndexLast.Size = new System.Drawing.Size(22, 22);
            this.pbIterIndexLast.TabIndex = 9;
            this.toolTip.SetToolTip(this.pbIterIndexLast, "На последний номер.");
            this.pbIterIndexLast.Click += new System.EventHandler(this.pbIterIndexMove_Click);
            // 
            // pbChangeSpeed
            // 
            this.pbChangeSpeed.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.pbChangeSpeed.Location = new System.Drawing.Point(583, 5);
            this.pbChangeSpeed.Name = "pbChangeSpeed";
            this.pbChangeSpeed.Size = new System.Drawing.Size(42, 22);
            this.pbChangeSpeed.TabIndex = 1107;
            this.pbChangeSpeed.Text = "1x";
            this.pbChangeSpeed.Click += new System.EventHandler(this.pbChangeSpeed_Click);
            // 
            // pnlProfilies
            // 
            this.pnlProfilies.Controls.Add(this.pnlToolbar);
            this.pnlProfilies.Controls.Add(this.picBoxFilterState);
            this.pnlProfilies.Controls.Add(this.cbProfilies);
            this.pnlProfilies.Controls.Add(this.label8);
            this.pnlProfilies.Controls.Add(this.pnlOffsetLeft_Profile);
            this.pnlProfilies.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlProfilies.Location = new System.Drawing.Point(0, 0);
            this.pnlProfilies.Name = "pnlProfilies";
            this.pnlProfilies.Size = new System.Drawing.Size(1222, 33);
            this.pnlProfilies.TabIndex = 1;
            // 
            // pnlToolbar
            // 
            this.pnlToolbar.Controls.Add(this.tsTop);
            this.pnlToolbar.Location = new System.Drawing.Point(400, 3);
            this.pnlToolbar.Name = "pnlToolbar";
            this.pnlToolbar.Size = new System.Drawing.Size(188, 32);
            this.pnlToolbar.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Left;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(10, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(114, 33);
            this.label8.TabIndex = 0;
            this.label8.Text = "Профиль:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlOffsetLeft_Profile
            // 
            this.pnlOffsetLeft_Profile.BackColor = System.Drawing.SystemColors.Control;
            this.pnlOffsetLeft_Profile.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlOffsetLeft_Profile.Location = new System.Drawing.Point(0, 0);
            this.pnlOffsetLeft_Profile.Name = "pnlOffsetLeft_Profile";
            this.pnlOffsetLeft_Profile.Size = new System.Drawing.Size(10, 33);
            this.pnlOffsetLeft_Profile.TabIndex = 4;
            // 
            // splitterViewMode
            // 
            this.splitterViewMode.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitterViewMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterViewMode.Location = new System.Drawing.Point(0, 282);
            this.splitterViewMode.Name = "splitterViewMode";
            this.splitterViewMode.Size = new System.Drawing.Size(1220, 8);
            this.splitterViewMode.TabIndex = 2;
            this.splitterViewMode.TabStop = false;
            this.splitterViewMode.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterViewMode_SplitterMoved);
            // 
            // pnlSettings
            // 
            this.pnlSettings.Controls.Add(this.chbxTrackWatch);
            this.pnlSettings.Controls.Add(this.pbChangeSpeed);
            this.pnlSettings.Controls.Add(this.pbPlayMove);
            this.pnlSettings.Controls.Add(this.chbxShowLastPoint);
            this.pnlSettings.Controls.Add(this.label10);
            this.pnlSettings.Controls.Add(this.pnlDelimiter);
            this.pnlSettings.Controls.Add(this.pbIterIndexFirst);
            this.pnlSettings.Controls.Add(this.tbarIter);
            this.pnlSettings.Controls.Add(this.pbIterIndexLast);
            this.pnlSettings.Controls.Add(this.nudIterIndex);
            this.pnlSettings.Controls.Add(this.cmbObjImpr);
            this.pnlSettings.Controls.Add(this.lblObjImpr);
            this.pnlSettings.Controls.Add(this.panel1);
            this.pnlSettings.Controls.Add(this.tsViewMode);
            this.pnlSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSettings.Location = new System.Drawing.Point(0, 582);
            this.pnlSettings.Name = "pnlSettings";
            this.pnlSettings.Size = new System.Drawing.Size(1222, 44);
            this.pnlSettings.TabIndex = 3;
            // 
            // chbxTrackWatch
            // 
            this.chbxTrackWatch.Location = new System.Drawing.Point(194, 5);
            this.chbxTrackWatch.Name = "chbxTrackWatch";
            this.chbxTrackWatch.Size = new System.Drawing.Size(146, 28);
            this.chbxTrackWatch.TabIndex = 1101;
            this.chbxTrackWatch.Text = "Отслеживать";
            this.chbxTrackWatch.UseVisualStyleBackColor = true;
            this.chbxTrackWatch.Visible = false;
            this.chbxTrackWatch.CheckedChanged += new System.EventHandler(this.chbxTrackWatch_CheckedChanged);
            // 
            // pbPlayMove
            // 
            this.pbPlayMove.Image = global::nmResult.Properties.Resources.animation_play;
            this.pbPlayMove.Location = new System.Drawing.Point(557, 5);
            this.pbPlayMove.Name = "pbPlayMove";
            this.pbPlayMove.Size = new System.Drawing.Size(22, 22);
            this.pbPlayMove.TabIndex = 1106;
            this.pbPlayMove.Click += new System.EventHandler(this.pbPlayMove_Click);
            // 
            // chbxShowLastPoint
            // 
            this.chbxShowLastPoint.Checked = true;
            this.chbxShowLastPoint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxShowLastPoint.Enabled = false;
            this.chbxShowLastPoint.Location = new System.Drawing.Point(733, 5);
            this.chbxShowLastPoint.Name = "chbxShowLastPoint";
            this.chbxShowLastPoint.Size = new System.Drawing.Size(321, 28);
            this.chbxShowLastPoint.TabIndex = 1105;
            this.chbxShowLastPoint.Text = "Показывать текущее обращение";
            this.chbxShowLastPoint.UseVisualStyleBackColor = true;
            // 
            // pnlDelimiter
            // 
            this.pnlDelimiter.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlDelimiter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pnlDelimiter.ForeColor = System.Drawing.Color.Black;
            this.pnlDelimiter.Location = new System.Drawing.Point(273, 0);
            this.pnlDelimiter.Name = "pnlDelimiter";
            this.pnlDelimiter.Size = new System.Drawing.Size(2, 32);
            this.pnlDelimiter.TabIndex = 1104;
            // 
            // tbarIter
            // 
            this.tbarIter.LargeChange = 0;
            this.tbarIter.Location = new System.Drawing.Point(621, 4);
            this.tbarIter.Maximum = 100;
            this.tbarIter.Minimum = 1;
            this.tbarIter.Name = "tbarIter";
            this.tbarIter.Size = new System.Drawing.Size(106, 56);
            this.tbarIter.TabIndex = 1100;
            this.tbarIter.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbarIter.Value = 1;
            this.tbarIter.ValueChanged += new System.EventHandler(this.tbarIter_ValueChanged);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(181, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(10, 32);
            this.panel1.TabIndex = 1103;
            // 
            // tsViewMode
            // 
            this.tsViewMode.AutoSize = false;
            this.tsViewMode.BackColor = System.Drawing.SystemColors.Control;
            this.tsViewMode.CanOverflow = false;
            this.tsViewMode.Dock = System.Windows.Forms.DockStyle.None;
            this.tsViewMode.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsViewMode.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsViewMode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbViewModeGrid,
            this.tsbViewModeGridGraph,
            this.tsbViewModeGraph,
            this.tssSeparator,
            this.tsbViewModeTracks});
            this.tsViewMode.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.tsViewMode.Location = new System.Drawing.Point(10, 5);
            this.tsViewMode.Name = "tsViewMode";
            this.tsViewMode.Size = new System.Drawing.Size(152, 39);
            this.tsViewMode.TabIndex = 1102;
            // 
            // tsbViewModeGrid
            // 
            this.tsbViewModeGrid.CheckOnClick = true;
            this.tsbViewModeGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbViewModeGrid.Image = global::nmResult.Properties.Resources.b1;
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
            this.tsbViewModeGridGraph.Image = global::nmResult.Properties.Resources.b2;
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
            this.tsbViewModeGraph.Image = global::nmResult.Properties.Resources.b3;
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
            this.tsbViewModeTracks.Image = global::nmResult.Properties.Resources.b4;
            this.tsbViewModeTracks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbViewModeTracks.Name = "tsbViewModeTracks";
            this.tsbViewModeTracks.Size = new System.Drawing.Size(29, 28);
            this.tsbViewModeTracks.CheckedChanged += new System.EventHandler(this.tsbViewMode_CheckedChanged);
            this.tsbViewModeTracks.EnabledChanged += new System.EventHandler(this.tsbViewMode_EnabledChanged);
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(1220, 282);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(2, 300);
            this.panel4.TabIndex = 2;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 282);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(1220, 300);
            this.panel5.TabIndex = 3;
            // 
            // pnlUnderline
            // 
            this.pnlUnderline.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlUnderline.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlUnderline.Location = new System.Drawing.Point(0, 33);
            this.pnlUnderline.Name = "pnlUnderline";
            this.pnlUnderline.Size = new System.Drawing.Size(1222, 1);
            this.pnlUnderline.TabIndex = 6;
            // 
            // timerMovie
            // 
            this.timerMovie.Tick += new System.EventHandler(this.timerMovie_Tick);
            // 
            // graphUnion
            // 
            this.graphUnion.BackColor = System.Drawing.SystemColors.Window;
            this.graphUnion.Dock = System.Windows.Forms.DockStyle.Top;
            this.graphUnion.IgnoreVisibleChangedEvent = false;
            this.graphUnion.InvalidPointsAvalableForSelection = false;
            this.graphUnion.IsTask = true;
            this.graphUnion.Location = new System.Drawing.Point(0, 34);
            this.graphUnion.Margin = new System.Windows.Forms.Padding(4);
            this.graphUnion.MenuImageList = null;
            this.graphUnion.Name = "graphUnion";
            this.graphUnion.SelectedCallIndex = -8;
            this.graphUnion.SelectedCurDrawType = nmProjInfo.GraphType.nmGTNone;
            this.graphUnion.SelectedIndex = 0;
            this.graphUnion.Size = new System.Drawing.Size(1222, 248);
            this.graphUnion.TabIndex = 0;
            this.graphUnion.ViewMode = nmGraphs.iosoGraphUnionCtl.Mode.Peeled;
            this.graphUnion.OnShowFilter += new nmGraphs.nmEventHandlerOnShowFilter(this.graphUnion_OnShowFilter);
            this.graphUnion.OnRequestGraphString += new nmGraphs.nmEventHandlerOnRequestGraphString(this.graphUnion_OnRequestGraphString);
            this.graphUnion.OnPrevPress += new nmGraphs.nmEventHandlerOnPrevPress(this.graphUnion_OnPrevPress);
            this.graphUnion.OnNextPress += new nmGraphs.nmEventHandlerOnPrevPress(this.graphUnion_OnNextPress);
            this.graphUnion.OnRequestFilterGrid += new nmGraphs.nmEventHandlerOnRequestFilterGrid(this.graphUnion_OnRequestFilterGrid);
            this.graphUnion.OnGraphPropChanged += new nmGraphs.nmEventHandlerOnGraphPropChanged(this.graphUnion_OnGraphPropChanged);
            this.graphUnion.OnGraphXYSelPoint += new nmGraphs.nmEventHandlerOnGraphXYSelPoint(this.graphUnion_OnGraphXYSelPoint);
            this.graphUnion.OnChangeDataSetType += new nmGraphs.nmEventHandlerOnChangeDataSetType(this.graphUnion_OnChangeDataSetType);
            this.graphUnion.SelectedChanged += new nmGraphs.nmEventHandlerSelectedChanged(this.graphUnion_SelectedChanged);
            this.graphUnion.SettingChanged += new nmGraphs.nmEventHandlerSettingChanged(this.graphUnion_SettingChanged);
            this.graphUnion.ViewModeChanged += new nmGraphs.iosoEventHandlerGraphUnionViewModeChanged(this.graphUnion_ViewModeChanged);
            // 
            // nmResultCtl
            // 
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.splitterViewMode);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.pnlSettings);
            this.Controls.Add(this.graphUnion);
            this.Controls.Add(this.pnlUnderline);
            this.Controls.Add(this.pnlProfilies);
            this.helpProvider.SetHelpKeyword(this, "Results/Results.htm");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            this.Name = "nmResultCtl";
            this.helpProvider.SetShowHelp(this, true);
            this.Size = new System.Drawing.Size(1222, 626);
            this.Load += new System.EventHandler(this.nmResultCtl_Load);
            this.SizeChanged += new System.EventHandler(this.nmResultCtl_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.nmResultCtl_VisibleChanged);
            this.Leave += new System.EventHandler(this.nmResultCtl_Leave);
            this.tabMain.ResumeLayout(false);
            this.tabPareto.ResumeLayout(false);
            this.splitContainerPareto.Panel1.ResumeLayout(false);
            this.splitContainerPareto.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerPareto)).EndInit();
            this.splitContainerPareto.ResumeLayout(false);
            this.tabObjImpr.ResumeLayout(false);
            this.splitContainerObjImpr.Panel1.ResumeLayout(false);
            this.splitContainerObjImpr.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerObjImpr)).EndInit();
            this.splitContainerObjImpr.ResumeLayout(false);
            this.tabHistory.ResumeLayout(false);
            this.splitContainerHistory.Panel1.ResumeLayout(false);
            this.splitContainerHistory.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerHistory)).EndInit();
            this.splitContainerHistory.ResumeLayout(false);
            this.tabInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudIterIndex)).EndInit();
            this.tsTop.ResumeLayout(false);
            this.tsTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxFilterState)).EndInit();
            this.pnlProfilies.ResumeLayout(false);
            this.pnlToolbar.ResumeLayout(false);
            this.pnlToolbar.PerformLayout();
            this.pnlSettings.ResumeLayout(false);
            this.pnlSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarIter)).EndInit();
            this.tsViewMode.ResumeLayout(false);
            this.tsViewMode.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
