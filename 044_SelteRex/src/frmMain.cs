/*
 * Sets up the main form at startup and provides its shared support code. It fills control
 * captions, tooltips and combo items from the Approximator strings, and loads default project
 * settings from a folder under the per-user local application data path. It parses command-line
 * switches into the model mode, the rebuild request, the project source type, the log file and a
 * source file. It then loads or builds from that file. Logging goes through static members that
 * buffer text in _logCache until InitLog runs, so messages logged during startup are written later
 * as one block. It also passes vertex-diagram page settings to the graph and project info, and
 * rebuilds a chart with one area and two point series.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using CalraTo;
using System.Drawing;
using norteNo;
using iosoLog;
using nmGraphs;
using nmProjInfo;
using System.Security.Cryptography;
using static nmMUI.nmMUISupport;
using Microsoft.Win32;
using System.Linq.Expressions;

namespace SelteRex
{    
    public partial class frmMain : Form
    {
        /// <summary>
        /// Puts the display texts into the form, controls, toolbar, grids, pages and context menu.
        /// The chained assignment stores the base caption in Tag as well as in Text.
        /// </summary>
        private void InitTextValues()
        {
            this.Tag = this.Text = Approximator.frmMain_Text;
            // contols
            lblAutoAxises.Text = Approximator.frmMain_lblAutoAxises_Text;
            lblInterpolationLineStyle.Text = Approximator.frmMain_lblInterpolationLineStyle_Text;
            lblXSteps.Text = Approximator.frmMain_lblXSteps_Text;
            lblParamY.Text = Approximator.frmMain_lblParamY_Text;
            lblParamX.Text = Approximator.frmMain_lblParamX_Text;
            sstLabelProgress.Text = Approximator.frmMain_sstLabelProgress_Text;
            lblLineHistory.Text = Approximator.frmMain_lblLineHistory_Text;
            pbResearch.Text = Approximator.frmMain_pbResearch_Text;
            // The list is cleared before AddRange so that calling this method again does not add
            // the items twice. The AddRange order fixes the indices: 0 is source data and 1 is
            // interpolation result, and any code that reads SelectedIndex depends on that order.
            cmbAutoAxises.Items.Clear();
            cmbAutoAxises.Items.AddRange(new object[] {
                Approximator.frmMain_cmbAutoAxises_Item_SrcData,
                Approximator.frmMain_cmbAutoAxises_Item_InterpolationResult});
            rbChartModePoints.Text = Approximator.frmMain_cmbInterpolationLineStyle_Item_Points;
            rbChartModeDependency.Text = Approximator.frmMain_cmbInterpolationLineStyle_Item_Lines;
            toolTip.SetToolTip(cmbParamX, Approximator.frmMain_cmbParamX_ToolTip);
            toolTip.SetToolTip(cmbParamY, Approximator.frmMain_cmbParamY_ToolTip);
            toolTip.SetToolTip(rbChartModePoints, Approximator.frmMain_cmbInterpolationLineStyle_ToolTip);
            toolTip.SetToolTip(rbChartModeDependency, Approximator.frmMain_cmbInterpolationLineStyle_ToolTip);
            // toolbar
            ToolStripButton[] tsbs = new ToolStripButton[] {tsShowGraphics, tsShowGraphSettings, tsShowAlgorithms, tsShowTracks, tsShowVertexDiagrams, tsShowGrid};
            // These toggle buttons get their tooltip text cleared here rather than given a
            // resource string.
            foreach (ToolStripButton tsb in tsbs) tsb.ToolTipText = "";

            tsLoad.ToolTipText = Approximator.frmMain_tsLoad_ToolTip;
            tsInterpolate.ToolTipText = Approximator.frmMain_tsInterpolate_ToolTip;
            tsSaveProject.ToolTipText = Approximator.frmMain_tsSaveProject_ToolTip;
            tsCreateModel.ToolTipText = Approximator.frmMain_tsCreateModel_ToolTip;
            // The initial tooltip is the "disabled" variant, which matches the state the button
            // starts in.
            tsCheckColumns.ToolTipText = Approximator.frmMain_tsCheckColumns_ToolTip_Disabled;
            tsUncheckedParamsVisible.ToolTipText = Approximator.frmMain_tsUncheckedParamsVisible_ToolTip;
            tsGraphTrackApprCols.ToolTipText = Approximator.frmMain_tsGraphTrackApprCols_ToolTip;
            tsGraphMode1.ToolTipText = Approximator.frmMain_tsGraphMode1_ToolTip;
            tsGraphMode2.ToolTipText = Approximator.frmMain_tsGraphMode2_ToolTip;
            tsGraphMode3.ToolTipText = Approximator.frmMain_tsGraphMode3_ToolTip;
            tsGraphMode4.ToolTipText = Approximator.frmMain_tsGraphMode4_ToolTip;
            tsGraphMode6.ToolTipText = Approximator.frmMain_tsGraphMode6_ToolTip;
            tsAutoCheckDependencyParams.ToolTipText = Approximator.frmMain_tsAutoCheckDependencyParams_ToolTip;
            tsSaveSettingsAsDefault.ToolTipText = Approximator.frmMain_tsSaveSettingsAsDefault_ToolTip;
            tsRegistration.ToolTipText = Approximator.frmMain_tsRegistration_ToolTip;
            tsFilter.ToolTipText = Approximator.frmMain_tsFilter_ToolTip;
            // Grids
            cmbApprDataShowType.Items.Clear();
            cmbApprDataShowType.Items.AddRange(new object[] {
                Approximator.frmMain_cmbApprDataShowType_Item0,
                Approximator.frmMain_cmbApprDataShowType_Item1 });
            toolTip.SetToolTip(this.cmbApprDataShowType, Approximator.frmMain_cmbApprDataShowType_ToolTip);
            // Selecting index 0 right after refilling makes the first entry current. Assigning
            // SelectedIndex can raise the combo's SelectedIndexChanged event during
            // initialization.
            this.cmbApprDataShowType.SelectedIndex = 0;
            // Datagrids
            this.colNumber.HeaderText = Approximator.frmMain_dgParams_colNumber_HeaderText;
            // Pages names
            this.pageModel.Text = Approximator.frmMain_pageModel_Text;
            this.pageModel.ToolTipText = Approximator.frmMain_pageModel_ToolTip;
            this.pageParametric.Text = Approximator.frmMain_pageParametric_Text;
            this.pageParametric.ToolTipText = Approximator.frmMain_pageParametric_ToolTip;
            this.pbParamValGenerator.Text = Approximator.frmMain_pbParamValGenerator_Text;
            this.cbxReapproximate.Text = Approximator.frmMain_cbxReapproximate_Text;
            // Menu
            this.mniGridsUncheckConstants.Text = Approximator.frmMain_Menu_GridsUncheckConstants;
            this.mniGridsUncheckedParamsVisible.Text = Approximator.frmMain_Menu_UncheckedParamsVisible;
            this.mniGridsRenameHeader.Text = Approximator.frmMain_Menu_GridsRenameHeader;
            this.mniGridsDeleteCol.Text = Approximator.frmMain_Menu_mniGridsDeleteCol;
            this.mniGridsCopy.Text = Approximator.frmMain_Menu_GridsCopy;
            this.mniGridsCopyToParametric.Text = Approximator.frmMain_Menu_GridsCopyToParametric;
            this.mniGridsInsert.Text = Approximator.frmMain_Menu_GridsInsert;
            this.mniGridsDeleteRow.Text = Approximator.frmMain_Menu_GridsDelete;
            this.mniGridsDeleteAllRows.Text = Approximator.frmMain_Menu_GridsDeleteAll;
            this.mniGridsCheckAllRows.Text = Approximator.frmMain_Menu_GridsCheckAll;
            this.mniGridsUncheckAllRows.Text = Approximator.frmMain_Menu_GridsUncheckAll;
            this.mniGridsCheckColumns.Text = Approximator.frmMain_Menu_GridsCheckColumns;
            this.mniGridsSelectAll.Text = Approximator.frmMain_Menu_GridsSelectAll;
            this.mniGridsFilters.Text = Approximator.frmMain_Menu_mniGridsFilters;
            this.mniGridsToPow.Text = Approximator.frmMain_Menu_GridsToPow;
            this.lblAlgListCaption.Text = Approximator.frmMain_lblAlgListCaptions_Text;
            this.lblAlgsDelimiterMultiparams.Text = Approximator.frmMain_pnlAlgsDelimiterMultiparams_Text;
            this.lblAlgsDelimiterSingleparams.Text = Approximator.frmMain_pnlAlgsDelimiterSingleparams_Text;
            this.cbxGridColAutoFormat.Text = Approximator.frmMain_cbxGridColAutoFormat_Text;
            toolTip.SetToolTip(this.cbxGridColAutoFormat, Approximator.frmMain_cbxGridColAutoFormat_TollTip);
            this.sstStat.ToolTipText = Approximator.frmMain_sstStat_ToolTip;
        }                
        /// <summary>
        /// Passes the redraw flag straight to _redrawDriver; this form keeps no redraw state of its
        /// own.
        /// </summary>
        public void SetRedraw(bool redraw)
        {
            _redrawDriver.SetRedraw(redraw);
        }
        /// <summary>
        /// Resets nmProjInfoCls.Default and then tries to fill it from two ini files in a versioned
        /// settings folder. Application.LocalUserAppDataPath has the form
        /// LocalAppData\Company\Product\Version. The two GetDirectoryName calls climb to the
        /// company level, and the fixed subfolder name is then appended under it.
        /// </summary>
        private void LoadLornetroDefaultProjSettings()
        {
            string sSettingsBaseDirectory = Path.GetDirectoryName(Path.GetDirectoryName(Application.LocalUserAppDataPath));
            string sPath = Path.Combine(sSettingsBaseDirectory, @"LORNETRO Optimization");
                        
            // A missing folder gives an empty array. Default is still replaced below, so the
            // result is a fresh default project with nothing loaded.
            string[] lornetroSettingsPaths = (Directory.Exists(sPath)) ?Directory.GetDirectories(sPath) : new string[0];
            List<string> CorrectSettingsPaths = new List<string>();
            foreach(string path in lornetroSettingsPaths)
            {
                string path1 = Path.GetFileName(path);
                string[] parts = path1.Split(@".".ToCharArray());
                if (4 == parts.Length)
                {
                    CorrectSettingsPaths.Add(path);
                }
            }

            // Default is replaced before any load is tried. If no folder qualifies, a file is
            // missing or Load throws, the program continues with this new instance.
            nmProjInfoCls.Default = new nmProjInfoCls.DefaultProject();
            if (CorrectSettingsPaths.Count > 0)
            {
                // Takes the last qualifying folder in the order Directory.GetDirectories returned
                // them.
                string path = CorrectSettingsPaths[CorrectSettingsPaths.Count - 1];                
                
                string path1 = Path.Combine(path, "lornetro.ini");
                string path2 = Path.Combine(path, "lornetro2.ini");
                // Both ini files must exist; if only one is present, nothing is loaded.
                if (File.Exists(path1) && File.Exists(path2))
                {
                    // Any exception from Load is swallowed, so a bad settings file does not stop
                    // startup.
                    try
                    {
                        nmProjInfoCls.Default.Load(path1, path2);
                    }
                    catch (Exception)
                    {                        
                    }
                }
            }
        }
        /// <summary>
        /// Parses the arguments, initializes the log, optionally loads the source file and
        /// optionally builds a model. It returns true when no rebuild was requested. It returns
        /// false after a rebuild request, whether or not a file was given. On a missing source file
        /// it returns early, with true only if the mode is not batch and no rebuild has been
        /// requested by then.
        /// </summary>
        private bool ExecCommandLine(string[] args)
        {
            // These fields are reset before parsing, so switches that are absent leave the
            // interactive, no-rebuild, undefined-source defaults in place.
            _model.Mode = SelteRexModel.Modes.Interactive;
            _rebuildModel = RebuildModelModes.None;
            _iosoProjSrcType = IosoProjSrcTypes.Undefined;
            bool init_log = true;
            string fileToApprox = null;
            int iModelToBuild = -1;
            // The arguments are handled left to right. Every comparison ignores case and accepts
            // either a '-' or a '/' prefix. A later switch of the same kind overwrites an earlier
            // one, and a later plain argument replaces an earlier source file.
            foreach (string cmd in args)
            {
                if (String.Compare("-i", cmd, true) == 0 || String.Compare("/i", cmd, true) == 0)
                {
                    // Only shows an information box; it changes no state, and parsing goes on with
                    // the next argument.
                    MessageBox.Show(null, "Version 1.3.19", "LORNETRO Approximation");
                }
                else if (String.Compare("-D", cmd, true) == 0 || String.Compare("/D", cmd, true) == 0)
                {
                    // Debug mode also shows the test menu item. It sets init_log to false, which
                    // InitLog below receives as isLocked.
                    DebugMode = true;
                    mniGridsTest.Visible = DebugMode;
                    init_log = false;
                }
                else if (String.Compare("-m", cmd, true) == 0 || String.Compare("/m", cmd, true) == 0)
                {
                    _model.Mode = SelteRexModel.Modes.Batch;
                }
                else if (String.Compare("-" + iosoApproximationModelClient.CommandLineArgument_iosoprojparam, cmd, true) == 0 || String.Compare("/" + iosoApproximationModelClient.CommandLineArgument_iosoprojparam, cmd, true) == 0)
                {
                    _iosoProjSrcType = IosoProjSrcTypes.Parametric;
                }
                else if (String.Compare("-" + iosoApproximationModelClient.CommandLineArgument_iosoprojtask, cmd, true) == 0 || String.Compare("/" + iosoApproximationModelClient.CommandLineArgument_iosoprojtask, cmd, true) == 0)
                {
                    _iosoProjSrcType = IosoProjSrcTypes.CurrentTask;
                }
                else if (String.Compare("-" + iosoApproximationModelClient.CommandLineArgument_iosoprojfull, cmd, true) == 0 || String.Compare("/" + iosoApproximationModelClient.CommandLineArgument_iosoprojfull, cmd, true) == 0)
                {
                    _iosoProjSrcType = IosoProjSrcTypes.FullProtocol;
                }
                else if (cmd.Length > iosoApproximationModelClient.CommandLineArgument_model.Length + 2 && (String.Compare("-" + iosoApproximationModelClient.CommandLineArgument_model, cmd.Substring(0, iosoApproximationModelClient.CommandLineArgument_model.Length + 1), true) == 0 || String.Compare("/" + iosoApproximationModelClient.CommandLineArgument_model, cmd.Substring(0, iosoApproximationModelClient.CommandLineArgument_model.Length + 1), true) == 0))
                {
                    string value = cmd.Substring(iosoApproximationModelClient.CommandLineArgument_model.Length + 2);
                    // int.TryParse sets its output to 0 on failure, so -1 is put back explicitly
                    // to mean "no model index given".
                    if (!int.TryParse(value, out iModelToBuild))
                    {
                        iModelToBuild = -1;
                    }
                }
                else if (cmd.Length > iosoApproximationModelClient.CommandLineArgument_logfile.Length + 2 && (String.Compare("-" + iosoApproximationModelClient.CommandLineArgument_logfile, cmd.Substring(0, iosoApproximationModelClient.CommandLineArgument_logfile.Length + 1), true) == 0 || String.Compare("/" + iosoApproximationModelClient.CommandLineArgument_logfile, cmd.Substring(0, iosoApproximationModelClient.CommandLineArgument_logfile.Length + 1), true) == 0))
                {
                    string value = cmd.Substring(iosoApproximationModelClient.CommandLineArgument_logfile.Length + 2).Replace("\"","").Replace("'","").Trim();
                    // A value that is empty after stripping leaves the current LogFileName
                    // unchanged.
                    if (value.Length > 0)
                    {
                        _model.LogFileName = value;
                    }
                }
                else
                {
                    bool buildmodel_option = false;
                    // Handles the build-model switch. "-bm" alone selects Amdl. "-bm:exe" compares
                    // Substring(4), which is "exe" ignoring case, and selects Exe. Any other tail,
                    // such as "-bmx" whose Substring(4) is "", or "-bm:foo", selects Amdl.
                    // Arguments shorter than three characters never match this switch.
                    if (('-' == cmd[0] || '/' == cmd[0]) && cmd.Length >= 3)
                    {
                        string s = cmd.Substring(1, 2);
                        if (String.Compare("bm", s, true) == 0
                            || (String.Compare("bm", s, true) == 0 && (3 == cmd.Length || ':' == cmd[3])))
                        {
                            buildmodel_option = true;
                            if (3 == cmd.Length
                                || String.Compare(cmd.Substring(4), "exe", true) != 0)
                            {
                                _rebuildModel = RebuildModelModes.Amdl;
                            }
                            else
                            {
                                _rebuildModel = RebuildModelModes.Exe;
                            }
                        }
                    }

                    // Any argument not recognized as a switch is treated as the source file path.
                    if (!buildmodel_option)
                    {
                        fileToApprox = cmd;
                        if (!File.Exists(cmd))
                        {                            
                            // A missing file is reported through the model's log-and-exit call.
                            // Parsing stops at this point, so later arguments are never read and
                            // the log is not initialized here.
                            _model.WriteLogFileAndExit(String.Format(Approximator.Log_Msg_Err_SrcFileExpected, cmd));
                            return (_model.Mode != SelteRexModel.Modes.Batch && RebuildModelModes.None == _rebuildModel);
                        }
                    }
                }
            }
            // The log is initialized only after every argument has been parsed, so the debug flag
            // and the log file name are already set. Lines cached earlier are written out at this
            // point.
            InitLog(init_log);
            AddToLog("######### Log inited #########");
            
            if (!String.IsNullOrEmpty(fileToApprox))
            {
                // The previous project info and checked models are cleared so that LoadFromFile
                // starts from the new source path alone.
                _sourcePath = fileToApprox;
                _projInfo = null;
                _checkedIosoModels = null;
                // The mode chosen by the switches is saved and restored around LoadFromFile, so it
                // is still in effect afterward.
                SelteRexModel.Modes saveMode = _model.Mode;
                LoadFromFile(iModelToBuild);
                _model.Mode = saveMode;
            }

            // With no rebuild requested, the caller continues with a normal start.
            if (RebuildModelModes.None == _rebuildModel)
            {
                return true;
            }

            // A rebuild request without a source file skips BuildModel but still returns false.
            if (!String.IsNullOrEmpty(fileToApprox))
            {
                BuildModel(fileToApprox);
            }
            return false;
        }
                 
        /// <summary>
        /// Short form that logs plain text with no exception attached.
        /// </summary>
        public static void AddToLog(string s)
        {
            AddToLog(s, null, false);
        }

        /// <summary>
        /// Writes straight to _log with the given assert flag.
        /// </summary>
        public static void AddToLogAssertIf(string sStr, bool assert)
        {
            _log.Add(sStr, assert);
        }

        /// <summary>
        /// Writes straight to _log with the assert flag set to true.
        /// </summary>
        public static void AddToLogAssert(string sStr)
        {
            _log.Add(sStr, true);
        }

        /// <summary>
        /// The lock is shared with InitLog, so a message cannot be written between the cache flush
        /// and the moment _logIsInited changes. Before initialization, the text is appended to
        /// _logCache, along with the exception's message and stack trace when one is given.
        /// </summary>
        public static void AddToLog(string s, Exception exc = null, bool assert = true)
        {
            lock (_log_lock_object)
            {
                if (_logIsInited)
                {
                    if (null != exc)
                    {
                        _log.Add(s, exc);
                    }
                    else
                    {
                        _log.Add(s);
                    }
                }
                else
                {
                    _logCache.AppendLine(s);
                    if (null != exc)
                    {
                        _logCache.AppendLine("Exception message: " + exc.Message);
                        _logCache.AppendLine("Exception stack: " + exc.StackTrace);
                    }
                }
            }
        }

        /// <summary>
        /// Switches logging from the cache to _log, sets its Locked flag, and writes the cached
        /// lines as a single entry.
        /// </summary>
        public static void InitLog(bool isLocked)
        {
            lock (_log_lock_object)
            {                
                _logIsInited = true;
                _log.Locked = isLocked;
                _log.Add(_logCache.ToString());
            }
        }

        /// <summary>
        /// Logs only when the check failed and AssertsToLog is on; a passing check writes nothing.
        /// </summary>
        public static void Assert(bool success, string message, Exception exc = null)
        {
            if (!success && AssertsToLog)
            {
                AddToLog(message, exc);
            }
        }

        /// <summary>
        /// The setter reads value.VertexDiagrams, so assigning null throws. The filter is copied
        /// into the project info only when one exists, while the filter and gradient flags always
        /// go to the vertex diagram graph.
        /// </summary>
        private PageSettings CurrentPageSettings
        {
            get
            {
                return _currentPageSettings;
            }
            set
            {
                _currentPageSettings = value;
                if (null != LORNETROProjInfo)
                {
                    LORNETROProjInfo.ParamStudioProtocolFilter = _currentPageSettings.VertexDiagrams.Filter;
                }                
                graphVertexDiagrams.UseFilters = _currentPageSettings.VertexDiagrams.UseFilters;
                graphVertexDiagrams.UseGradient = _currentPageSettings.VertexDiagrams.UseGradient;
            }
        }

        /// <summary>
        /// Removes all series and areas from the chart, then adds one area named "ChartArea1" and
        /// two point series bound to it by that name. If the area name changes, the series
        /// ChartArea values must change with it. Axis ranges start fixed at 0..10 for X and 0..8
        /// for Y, with interval 1.
        /// </summary>
        private void ReinitChart(System.Windows.Forms.DataVisualization.Charting.Chart chart)
        {
            chart.Series.Clear();
            chart.ChartAreas.Clear();

            System.Windows.Forms.DataVisualization.Charting.ChartArea area = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            area.AxisX.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.True;
            area.AxisX.Interval = 1D;
            area.AxisX.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.IsStartedFromZero = false;
            area.AxisX.LabelAutoFitMaxFontSize = 8;
            area.AxisX.LabelAutoFitStyle = System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.DecreaseFont | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.StaggeredLabels | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.LabelsAngleStep30 | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.WordWrap;
            area.AxisX.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            // The "0.###" format shows up to three decimals without trailing zeros: 2.5 shows as
            // "2.5", and 1.23456 shows as "1.235".
            area.AxisX.LabelStyle.Format = "0.###";
            area.AxisX.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisX.MajorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MajorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            area.AxisX.MajorTickMark.Enabled = false;
            area.AxisX.MajorTickMark.Interval = 0D;
            area.AxisX.MajorTickMark.IntervalOffset = 0D;
            area.AxisX.MajorTickMark.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MajorTickMark.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.Maximum = 10D;
            area.AxisX.Minimum = 0D;
            area.AxisX.MinorGrid.Interval = 2000D;
            area.AxisX.MinorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MinorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MinorGrid.LineColor = System.Drawing.Color.LightGray;
            area.AxisX.MinorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            area.AxisX.MinorTickMark.Interval = double.NaN;
            area.AxisX.MinorTickMark.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MinorTickMark.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX.MinorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.None;
            area.AxisX.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Horizontal;
            area.AxisX.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            area.AxisX.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            // Only the primary axes are enabled; the secondary X and Y axes are styled but hidden.
            area.AxisX2.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.False;
            area.AxisX2.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisX2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisX2.MajorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MajorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MajorTickMark.Enabled = false;
            area.AxisX2.MajorTickMark.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MajorTickMark.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MinorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MinorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MinorTickMark.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.MinorTickMark.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisX2.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisY.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.True;
            area.AxisY.Interval = 1D;
            area.AxisY.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.IsStartedFromZero = false;
            area.AxisY.LabelAutoFitMaxFontSize = 8;
            area.AxisY.LabelAutoFitStyle = System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.DecreaseFont | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.StaggeredLabels | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.LabelsAngleStep30 | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.WordWrap;
            area.AxisY.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisY.LabelStyle.Format = "0.###";
            area.AxisY.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisY.MajorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.MajorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.MajorGrid.LineColor = System.Drawing.Color.LightGray;
            area.AxisY.MajorTickMark.Enabled = false;
            area.AxisY.MajorTickMark.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.MajorTickMark.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY.Maximum = 8D;
            area.AxisY.Minimum = 0D;
            area.AxisY.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Rotated270;
            area.AxisY.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            area.AxisY.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisY2.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.False;
            area.AxisY2.Interval = 1D;
            area.AxisY2.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY2.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY2.IsStartedFromZero = false;
            area.AxisY2.LabelAutoFitMaxFontSize = 8;
            area.AxisY2.LabelAutoFitStyle = System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.DecreaseFont | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.StaggeredLabels | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.LabelsAngleStep30 | System.Windows.Forms.DataVisualization.Charting.LabelAutoFitStyles.WordWrap;
            area.AxisY2.LabelStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            area.AxisY2.LabelStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisY2.LabelStyle.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY2.LabelStyle.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.AxisY2.MajorGrid.Enabled = false;
            area.AxisY2.MajorGrid.LineColor = System.Drawing.Color.Silver;
            area.AxisY2.MajorTickMark.Enabled = false;
            area.AxisY2.MajorTickMark.LineColor = System.Drawing.Color.DarkGoldenrod;
            area.AxisY2.Maximum = 8D;
            area.AxisY2.Minimum = 0D;
            area.AxisY2.MinorGrid.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.AxisY2.MinorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Milliseconds;
            area.AxisY2.TextOrientation = System.Windows.Forms.DataVisualization.Charting.TextOrientation.Rotated270;
            area.AxisY2.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 13F);
            area.AxisY2.TitleForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            area.CursorX.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.CursorX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.CursorY.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.CursorY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            area.Name = "ChartArea1";
            // Manual position in percent of the chart: 3 from the left, 94 wide and 95 high, which
            // leaves room for the axis labels.
            area.Position.Auto = false;
            area.Position.Height = 95F;
            area.Position.Width = 94F;
            area.Position.X = 3F;
            chart.ChartAreas.Add(area);

            // "Base" uses orange circles of size 8 for the ordinary points.
            System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series();
            series.ChartArea = "ChartArea1";
            series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series.MarkerBorderColor = System.Drawing.Color.White;
            series.MarkerBorderWidth = 0;
            series.MarkerColor = System.Drawing.Color.Orange;
            series.MarkerSize = 8;
            series.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            series.Name = "Base";
            // "Selection" uses larger red circles of size 10. It is added after "Base", so its
            // markers are drawn over the base points.
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Point;
            series2.MarkerBorderWidth = 0;
            series2.MarkerColor = System.Drawing.Color.Red;
            series2.MarkerSize = 10;
            series2.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
            series2.Name = "Selection";

            chart.Series.Add(series);
            chart.Series.Add(series2);
        }
    }
}
