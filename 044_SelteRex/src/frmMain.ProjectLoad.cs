/*
 * Loads a saved project file into the main form. It first tries to read the file as compressed
 * UTF-8 XML and falls back to plain XML, then detaches the Data and legacy Parameter nodes before
 * the model sees the document. From those parameter nodes it rebuilds matching columns in the
 * model and parametric grids, then fills both grids from tab-separated text. The
 * deleteCols/insertCols sets computed from CorrectAlgorithms are what reconcile the saved column
 * layout with the current algorithms. Several shared flags (_ignoreSetCoeffDeterm,
 * _freezeDrawInterpolatedData, the chart freeze flags, _noHandled_rowEnter) are saved, set and
 * restored around steps to hold back event handling while chart, toolbar and page settings are
 * restored.
 */
using CalraTo;
using static CalraTo.Utils;
using nmGraphs;
using static nmMUI.nmMUISupport;
using static nmRegMUIConst.nmMUIConst;
using static nmOptimizerLib.nmOptimizer;
using nmParamStudies;
using nmProjInfo;
using nmSharedConst;
using nmWinControls;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics.Eventing.Reader;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Returns false only when reading, parsing or model loading in the first try block fails.
        /// Any failure there leaves the GUI untouched. Once that block succeeds, the method always
        /// runs to the end and returns true.
        /// </summary>
        private bool LoadApprProject(string path)
        {
            var doc = new XmlDocument();
            XmlNode xmlNodeData = null;
            XmlNodeList xmlNodesOldParams = null;
            XmlNode xmlRoot, xmlTools, xmlNodeCharts, xmlNodePages;
            int version = -1;

            try
            {
                try
                {
                    // The compressed form is tried first. Any exception from Unpack, decoding or
                    // LoadXml drops into the catch, which reads the same path as plain XML. If
                    // that also throws, the outer catch returns false.
                    var data = File.ReadAllBytes(path);
                    var bytes = Compressor.Unpack(data);
                    var xmlSerializedData = Encoding.UTF8.GetString(bytes);
                    doc.LoadXml(xmlSerializedData);
                }
                catch
                {
                    doc.Load(path);
                }

                // A document without a Root element leaves xmlRoot null, so the next line throws
                // and the load returns false.
                xmlRoot = doc.SelectSingleNode("Root");

                xmlNodeData = xmlRoot.SelectSingleNode("Data");
                if (xmlNodeData != null)
                {
                    // The Data node is detached so _model.Load only sees the project structure.
                    // The node is still held in xmlNodeData and is read later to fill the grids.
                    xmlRoot.RemoveChild(xmlNodeData);
                }
                // Legacy Parameter nodes are removed from the tree before _model.Load but remain
                // referenced in xmlNodesOldParams; the column-building loops below read them.
                xmlNodesOldParams = xmlRoot.SelectNodes("Parameter");
                foreach (XmlNode node in xmlNodesOldParams)
                {
                    xmlRoot.RemoveChild(node);
                }

                _model.Load(doc);
                // The file's own version is captured before the model is stamped with 28.
                // Algorithm names are later mapped by it: rbf is skipped below 4, and lagrange
                // becomes Polynomial up to 6.
                version = _model.Version;
                _model.Version = 28;
            }
            catch (Exception)
            {
                return false;
            }

            ClearGUI();

            if (!_LoadDefaultGUISettings_called)
            {
                sstProgress.Visible = true;
            }

            // Only parameter nodes that carry a Checked attribute, whatever its value, become grid
            // columns. A value of "true" additionally marks the column's header checkbox.
            var checkedParams = new List<XmlNode>();
            foreach (XmlNode node in xmlNodesOldParams)
            {
                if (node.Attributes["Checked"] != null)
                {
                    checkedParams.Add(node);
                }
            }

            var columnsToCheck = new HashSet<string>();
            // The last AlgorithmList.Count entries of checkedParams are treated as
            // output/synthetic columns and the rest as inputs. For example, 5 nodes and 2
            // algorithms give 3 input columns followed by 2 output columns.
            var countCheckedParams = checkedParams.Count - _model.AlgorithmList.Count;
            List<string> tracedColumn;
            var missingInLoadingColumns = new List<string>();
            var unnecessaryColumns = new List<string>();
            CorrectAlgorithms(out missingInLoadingColumns, out unnecessaryColumns, out tracedColumn);

            InitResearching();
            HashSet<int> deleteCols = null;
            HashSet<int> insertCols = null;
            // Remapping is only needed when some columns are missing from the file. deleteCols
            // holds file column indices and uses a per-algorithm block width of
            // missingInLoadingColumns.Count + 1. insertCols holds grid indices and uses a block
            // width of tmp + 1. Both sit after the fixed and input columns. For example, with 2
            // fixed cols, 3 inputs, 2 missing names, k = 1 and indexPrev = 0, the deleted index is
            // 2 + 3 + 1*3 + 0 + 1 = 9.
            if (missingInLoadingColumns.Count > 0)
            {
                // не должно быть unnecessaryColumns.Count = 0, поскольку вначале идет форматирование методов при загрузке
                // и загрузка может загружать только те данные, для которых есть столбцы. 
                // Поэтому, если есть потребности в новых и старых алгоритмов в загрузки, они автоматически удаляются из загружаемых данных
                int tmp = missingInLoadingColumns.Count + tracedColumn.Count - unnecessaryColumns.Count;
                int algCount = _model.AlgorithmList.Count;
                int currentFixedCols = GetFixedColsCount();
                deleteCols = new HashSet<int>();
                insertCols = new HashSet<int>();
                for (int k = 0; k < algCount; k++)
                {
                    var alg = _model.AlgorithmList[k];
                    for (int j = 0; j < alg.Count; j++)
                    {
                        var item = alg.ElementAt(j);
                        var name = item.Key;
                        // Each algorithm entry lands in at most one set: names that are
                        // unnecessary are deleted from the file data, and traced names get an
                        // empty inserted grid column.
                        if (unnecessaryColumns.Contains(name))
                        {
                            int indexPrev = missingInLoadingColumns.IndexOf(name);
                            deleteCols.Add(currentFixedCols + countCheckedParams + k * (missingInLoadingColumns.Count + 1) + indexPrev + 1);
                        }
                        else if (tracedColumn.Contains(name))
                        {
                            insertCols.Add(currentFixedCols + countCheckedParams + k * (tmp + 1) + j + 1);
                        }
                    }
                }
            }

            // The two lists are filled in step, so index i in list and listParametric always
            // describes the same parameter. Each input column is created twice, once per grid,
            // with its position in its list as the index.
            List<DataGridViewTextBoxColumn> list = new List<DataGridViewTextBoxColumn>();
            List<DataGridViewTextBoxColumn> listParametric = new List<DataGridViewTextBoxColumn>();
            for (int i = 0; i < countCheckedParams; i++)
            {
                string nameColumn = checkedParams[i].GetAttribute("Name");
                var col = CreateParamColumn(nameColumn, iosoDataGridViewColumnType.Input, list.Count, null, true);
                list.Add(col);
                listParametric.Add(CreateParamColumn(nameColumn, iosoDataGridViewColumnType.Input, listParametric.Count, null, true));

                var attrChecked = checkedParams[i].Attributes["Checked"];
                if (attrChecked != null && "true" == attrChecked.Value)
                {
                    columnsToCheck.Add(col.Name);
                }
            }

            // Output columns take their index relative to the first output (list.Count -
            // countCheckedParams), so they are numbered from 0. A Type attribute equal to
            // "Synthetic", in any case, makes a synthetic column; any other value or a missing one
            // gives Output.
            for (int i = countCheckedParams; i < checkedParams.Count; i++)
            {
                var node = checkedParams[i];
                string nameColumn = node.GetAttribute("Name");
                string type = node.GetAttribute(csSeriesCustomPropertyName_Type, "Output");
                

                iosoDataGridViewColumnType dgvType;
                if (string.Compare("Synthetic", type, true) == 0)
                {
                    dgvType = iosoDataGridViewColumnType.Synthetic;
                }
                else
                {
                    dgvType = iosoDataGridViewColumnType.Output;
                }

                var col = CreateParamColumn(nameColumn, dgvType, list.Count - countCheckedParams, null, true);
                list.Add(col);

                var attrChecked = node.Attributes["Checked"];
                if (attrChecked != null && "true" == attrChecked.Value)
                {
                    columnsToCheck.Add(col.Name);
                }

                listParametric.Add(CreateParamColumn(nameColumn, dgvType, listParametric.Count - countCheckedParams, null, true));
                // In the parametric grid, the copy of each output column is made read-only; input
                // columns there stay editable.
                listParametric[listParametric.Count - 1].ReadOnly = true;
            }

            // Columns are added pairwise, so both grids share one column order. This is why the
            // same deleteCols/insertCols sets can be applied to both grids' data below.
            for (int i = 0; i < list.Count; i++)
            {
                dgModel.Columns.Add(list[i]);
                dgParametric.Columns.Add(listParametric[i]);
            }

            ResetAlgorithmsChecked();

            UpdateParamComboBoxes(0, list.Count - 1);

            // Coefficient-of-determination handling is switched off while headers, tracks and
            // approximation columns are set up. The finally restores the caller's flag even when a
            // step throws. The empty catch lets loading go on after such a failure.
            bool ignoreSetCoeffDeterm = _ignoreSetCoeffDeterm;
            _ignoreSetCoeffDeterm = true;
            try
            {
                CreateHeaderCheckboxesAndTracks(columnsToCheck);
                ApprColsReinit(CurrentGrid);
                InitLornetroActiveProject();
            }
            catch { }
            finally
            {
                _ignoreSetCoeffDeterm = ignoreSetCoeffDeterm;
            }

            
            // Row data is read only when a Data node existed and default GUI settings were not
            // loaded. The progress bar spans 0..2 and advances once after each grid is filled.
            if (!_LoadDefaultGUISettings_called && xmlNodeData != null)
            {
                sstLabelProgress.Text = Approximator.frmMain_sstLabelProgress_DataLoading_Text;
                statusStripMain.Refresh();

                sstProgress.Minimum = 0;
                sstProgress.Maximum = 2;
                sstProgress.Value = 0;

                var data1 = xmlNodeData.SelectSingleNode("Model");
                FillDataGrid(data1, dgModel, deleteCols, insertCols);
                sstProgress.Value = 1;

                var data2 = xmlNodeData.SelectSingleNode("Parametric");
                FillDataGrid(data2, dgParametric, deleteCols, insertCols);
                sstProgress.Value = 2;

                FillApprCols();
            }

            UpdateTracksMinMax(true);

            // Interpolated drawing stays frozen from here until the finally after UpdateGraph,
            // which restores the saved value.
            var freezeDrawInterpolatedData = _freezeDrawInterpolatedData;
            _freezeDrawInterpolatedData = true;

            var availableCtls = AvailableAlgCtlsList();
            
            XmlNode xmlNodeSettings;

            // Visibility read from the file applies only to controls listed by
            // AvailableAlgCtlsList; any other named control is forced hidden. A missing Visible
            // attribute means visible. Names for which AlgCtl returns null are ignored.
            xmlNodeSettings = xmlRoot.SelectSingleNode("AlgCtls");
            if (xmlNodeSettings != null)
            {
                var nodes = xmlNodeSettings.SelectNodes("AlgCtl");
                foreach (XmlNode node in nodes)
                {
                    var name = node.GetAttribute("Name");
                    var chart = AlgCtl(name);
                    
                    if (chart != null)
                    {
                        chart.Visible = availableCtls.ContainsKey(chart) ? node.GetAtributeBool("Visible", true) : false;
                    }
                }
            }

            // selectedIndex stays -1 when there is no Charts node; it becomes 0 when the node
            // exists without a SelectedIndex attribute. In the -1 case, no chart's algorithm line
            // settings are applied below.
            int selectedIndex = -1;
            xmlNodeCharts = xmlRoot.SelectSingleNode("Charts");
            if (xmlNodeCharts != null)
            {
                var nodes = xmlNodeCharts.SelectNodes("Chart");

                chartUnion.ViewMode = (lornetroChartUnionCtl.Mode)xmlNodeCharts.GetAttributeInt("ViewMode", 0);
                selectedIndex = xmlNodeCharts.GetAttributeInt("SelectedIndex", 0);
                // Chart-settings control events are suppressed only while SelectedIndex is
                // assigned, so a stored index does not fire the handlers mid-load. The assignment
                // itself is skipped when the index already matches.
                var ignoreSetSelectedChangedEvnets = _freezeChartSettingsControlsEvents;
                _freezeChartSettingsControlsEvents = true;
                if (chartUnion.SelectedIndex != selectedIndex)
                {
                    chartUnion.SelectedIndex = selectedIndex; 
                }
                _freezeChartSettingsControlsEvents = ignoreSetSelectedChangedEvnets;

                // At most six chart nodes are applied, matched by position to chartUnion. Extra
                // nodes are ignored, and charts without a node keep their current settings. Each
                // attribute falls back to the chart's current value when it is absent.
                for (int i = 0; i < 6 && i < nodes.Count; i++)
                {
                    var node = nodes[i];
                    var chartCtl = chartUnion[i];
                    var chartSettings = chartCtl.Settings;

                    chartSettings.AutoAxisesMode = (lornetroChartCtl.AutoAxisesModes)node.GetAttributeInt("AutoAxisesMode", (int)chartSettings.AutoAxisesMode);
                    chartSettings.ParamIndexX = node.GetAttributeInt("ParamIndexX", chartSettings.ParamIndexX);
                    chartSettings.ParamIndexY = node.GetAttributeInt("ParamIndexY", chartSettings.ParamIndexY);
                    chartSettings.XSteps = node.GetAttributeInt("XSteps", chartSettings.XSteps);
                    chartSettings.InterpolationLineStyle = (lornetroChartCtl.ChartFillingModes)node.GetAttributeInt("InterpolationLineStyle", (int)chartSettings.InterpolationLineStyle);
                    chartSettings.HistoryLineAmount = node.GetAttributeInt("HistoryLineAmount", chartSettings.HistoryLineAmount);
                    var xmlNodeBasePoinsProps = node.SelectSingleNode("BasePointsProps");
                    if (xmlNodeBasePoinsProps != null)
                    {
                        LoadPointsProps(xmlNodeBasePoinsProps,"General", chartSettings.BasePointsProps.General);
                        LoadPointsProps(xmlNodeBasePoinsProps, "Selected", chartSettings.BasePointsProps.Selected);
                        LoadPointsProps(xmlNodeBasePoinsProps, "Pareto", chartSettings.BasePointsProps.Pareto);
                    }
                    // The edited settings are assigned back to the control before its point draw
                    // styles are refreshed, so the refresh sees the loaded values.
                    chartCtl.Settings = chartSettings;
                    chartCtl.UpdateGeneralPointsDrawStyle();
                    chartCtl.UpdateSelectedPointDrawStyle();

                    // Per-algorithm line and point styles are restored only for the selected
                    // chart. Line events are frozen while the series properties are assigned.
                    if (i == selectedIndex)
                    {
                        var xmlNodesAlgCtl = node.SelectNodes("Algorithm");
                        var freezeChartCtlEvents = _freezeChartCtlLineEvents;
                        _freezeChartCtlLineEvents = true;
                        nudHistoryLineAmount.Value = chartSettings.HistoryLineAmount;
                        foreach (XmlNode xmlNodeAlgCtl in xmlNodesAlgCtl)
                        {
                            var name = xmlNodeAlgCtl.GetAttribute("Name");
                            if (version < 4 && name.ToLower() == "rbf") 
                            {
                                continue;
                            }
                            if (version <= 6 && name.ToLower() == "lagrange") 
                            {
                                name = "Polynomial";
                            }
                            var series = AlgCtl(name);
                            if (series != null)
                            {
                                series.ChartMode = chartSettings.InterpolationLineStyle;

                                // Each step returns a new copy built on the previous one. Extrema
                                // defaults come first, then Pareto defaults, then the line
                                // settings from the file; the explicit point overrides below are
                                // then applied on top. The same object is passed as both default
                                // and target, so an absent node keeps the derived value.
                                dlgLinePointProps.LinesAndPointsProps props = InitExtremaPointProps(xmlNodeAlgCtl, series.LinePointProps);
                                props = InitParetoPointProps(xmlNodeAlgCtl, props);
                                props = LoadLineProps(xmlNodeAlgCtl, props);

                                LoadPointsProps2(xmlNodeAlgCtl, "ExtremaMinCommonPoints", props.ExtremaMinCommonPoints, props.ExtremaMinCommonPoints);
                                LoadPointsProps2(xmlNodeAlgCtl, "ExtremaMinBestPoint", props.ExtremaMinBestPoint, props.ExtremaMinBestPoint);

                                LoadPointsProps2(xmlNodeAlgCtl, "ExtremaMaxCommonPoints", props.ExtremaMaxCommonPoints, props.ExtremaMaxCommonPoints);
                                LoadPointsProps2(xmlNodeAlgCtl, "ExtremaMaxBestPoint", props.ExtremaMaxBestPoint, props.ExtremaMaxBestPoint);

                                LoadPointsProps2(xmlNodeAlgCtl, "ParetoPoint", props.ParetoPoint, props.ParetoPoint);

                                series.LinePointProps = props;
                            }
                        }
                        _freezeChartCtlLineEvents = freezeChartCtlEvents;
                    }
                }
            }

            
            // The selection-changed handler is invoked directly with null arguments, so it runs
            // once against the freshly loaded chart settings.
            chartUnion_SelectedChanged(null, null);

            xmlTools = xmlRoot.SelectSingleNode("Tools");
            if(xmlTools != null)
            {
                tsGraphTrackApprCols.Checked = xmlTools.GetAtributeBool("ShowApprColsInVertexDiagrams", tsGraphTrackApprCols.Checked);
                tsUncheckedParamsVisible.Checked = xmlTools.GetAtributeBool("ShowUncheckedParams", tsUncheckedParamsVisible.Checked);
                tsAutoCheckDependencyParams.Checked = xmlTools.GetAtributeBool("AutoCheckDependencyParams", tsAutoCheckDependencyParams.Checked);
                // The view-mode menu item is synced only when a Tools node exists. View modes not
                // listed here leave every mode item as it was.
                switch (chartUnion.ViewMode)
                {
                    
                    case lornetroChartUnionCtl.Mode.N1:
                        tsGraphMode1.Checked = true; break;
                    case lornetroChartUnionCtl.Mode.N2:
                        tsGraphMode2.Checked = true; break;
                    case lornetroChartUnionCtl.Mode.N3:
                        tsGraphMode3.Checked = true; break;
                    case lornetroChartUnionCtl.Mode.N4:
                        tsGraphMode4.Checked = true; break;
                    case lornetroChartUnionCtl.Mode.N6:
                        tsGraphMode6.Checked = true; break;
                }

                tsShowGraphics.Checked = xmlTools.GetAtributeBool("ShowCharts", tsShowGraphics.Checked); ;
                tsShowGraphSettings.Checked = xmlTools.GetAtributeBool("ShowGraphSettings", tsShowGraphSettings.Checked);
                tsShowAlgorithms.Checked = xmlTools.GetAtributeBool("ShowAlgorithms", tsShowAlgorithms.Checked);
                tsShowTracks.Checked = xmlTools.GetAtributeBool("ShowTracks", tsShowTracks.Checked);
                tsShowVertexDiagrams.Checked = xmlTools.GetAtributeBool("ShowVertexDiagrams", tsShowVertexDiagrams.Checked);
                tsShowGrid.Checked = xmlTools.GetAtributeBool("ShowGrid", tsShowGrid.Checked);
            }

            // When a Pages node exists, saved vertex-diagram filters whose setting count differs
            // from the current filter are replaced with a copy of the current one. For example, a
            // filter saved for 4 parameters is replaced while 5 are loaded. The Model page then
            // becomes current.
            xmlNodePages = xmlRoot.SelectSingleNode("Pages");
            if(xmlNodePages != null)
            {
                PageSettingsModel.Load(xmlNodePages.SelectSingleNode("Model"));
                PageSettingsParametric.Load(xmlNodePages.SelectSingleNode("Parametric"));

                var filter = CurrentFilterNoAssert;
                if (PageSettingsModel.VertexDiagrams.Filter != null 
                    && PageSettingsModel.VertexDiagrams.Filter.m_FilterSettings.Count != filter.m_FilterSettings.Count)
                {
                    PageSettingsModel.VertexDiagrams.Filter = filter.CreateCopy();
                }

                if (PageSettingsParametric.VertexDiagrams.Filter != null
                    && PageSettingsParametric.VertexDiagrams.Filter.m_FilterSettings.Count != filter.m_FilterSettings.Count)
                {
                    PageSettingsParametric.VertexDiagrams.Filter = filter.CreateCopy();
                }
                CurrentPageSettings = PageSettingsModel;
            }
            // Charting and the parameter value generator are enabled only when the model grid has
            // at least one column beyond the fixed ones.
            pbParamValGenerator.Enabled = ChartModeEnabled = dgModel.Columns.Count > GetFixedColsCount();
            try {
                ResetXStepsEnabled(false);
                UpdateGraph(false);
            } finally
            {
                _freezeDrawInterpolatedData = freezeDrawInterpolatedData;
            }
          

            // The coefficient flag is suppressed again while interpolation methods, the filter and
            // track values are reapplied, and it is restored in the finally.
            ignoreSetCoeffDeterm = _ignoreSetCoeffDeterm;
            _ignoreSetCoeffDeterm = true;
            try
            {
                ReinitEnabledInterpolationMethods();
                OnGraphVertexDiagramsFilterChanged();
                SetTracksValues(CurrentPageSettings.TracksValues, false);
            }
            finally
            {
                _ignoreSetCoeffDeterm = ignoreSetCoeffDeterm;
            }
            
            // Track control events are frozen during the final redraw so it does not trigger track
            // handlers; the finally always unfreezes them.
            lornetroTrackCtl.FreezeEvents(true);
            try
            {
                DrawInterpolatedData(false, false);
            }
            finally
            {
                lornetroTrackCtl.FreezeEvents(false);
            }
            ResetToolStripsEnabled();
            UpdateCheckBoxColumnState();
            return true;
        }

        /// <summary>
        /// Overload that takes the control and delegates to the props-based version with the
        /// control's current LinePointProps.
        /// </summary>
        private dlgLinePointProps.LinesAndPointsProps InitExtremaPointProps(XmlNode xmlNodeAlgCtl, iosoCheckCtl ctl)
        {
            return InitExtremaPointProps(xmlNodeAlgCtl, ctl.LinePointProps);
        }

        /// <summary>
        /// Derives extrema marker styles from the base points on a copy, leaving propsOld
        /// unchanged. If the points have no marker, a circle in the line's colour and width is
        /// used. Sizes below 6 become 9; larger ones are scaled by 1.5 with Math.Round, so 7 gives
        /// 10.5, which rounds to 10. Min points get a blue border of width 2, and the max variants
        /// copy them with a red border.
        /// </summary>
        private dlgLinePointProps.LinesAndPointsProps InitExtremaPointProps(XmlNode xmlNodeAlgCtl, dlgLinePointProps.LinesAndPointsProps propsOld)
        {
            dlgLinePointProps.LinesAndPointsProps props = propsOld.CreateCopy();

            props.Points.CopyTo(props.ExtremaMinCommonPoints);
            if (props.ExtremaMinCommonPoints.Style == MarkerStyle.None)
            {
                props.ExtremaMinCommonPoints.Style = MarkerStyle.Circle;
                props.ExtremaMinCommonPoints.Color = props.Line.Color;
                props.ExtremaMinCommonPoints.Size = props.Line.Size.Width;
            }
            else
            {
                props.ExtremaMinCommonPoints.Color = props.Points.Color;
            }
            props.ExtremaMinCommonPoints.BorderColor = Color.Blue;
            props.ExtremaMinCommonPoints.BorderWidth = 2;
            props.ExtremaMinCommonPoints.Size = (int)Math.Round(props.ExtremaMinCommonPoints.Size < 6 ? 9 : (props.ExtremaMinCommonPoints.Size * 1.5));

            props.ExtremaMinCommonPoints.CopyTo(props.ExtremaMinBestPoint);
            // The best point is half again larger than the common points; for example, 9 becomes
            // 13.5, which rounds to 14.
            props.ExtremaMinBestPoint.Size = (int)Math.Round(props.ExtremaMinBestPoint.Size * 1.5);

            props.ExtremaMinCommonPoints.CopyTo(props.ExtremaMaxCommonPoints);
            props.ExtremaMaxCommonPoints.BorderColor = Color.Red;

            props.ExtremaMinBestPoint.CopyTo(props.ExtremaMaxBestPoint);
            props.ExtremaMaxBestPoint.BorderColor = Color.Red;

            return props;
        }

        private dlgLinePointProps.LinesAndPointsProps InitParetoPointProps(XmlNode xmlNodeAlgCtl, iosoCheckCtl ctl)
        {
            return InitParetoPointProps(xmlNodeAlgCtl, ctl.LinePointProps);
        }

        /// <summary>
        /// Builds the Pareto marker on a copy with the same fallback and size rule as the extrema
        /// markers, but with an orange border of width 3. For example, a point size of 4 becomes 9.
        /// </summary>
        private dlgLinePointProps.LinesAndPointsProps InitParetoPointProps(XmlNode xmlNodeAlgCtl, dlgLinePointProps.LinesAndPointsProps propsOld)
        {
            dlgLinePointProps.LinesAndPointsProps props = propsOld.CreateCopy();

            props.Points.CopyTo(props.ParetoPoint);
            if (props.ParetoPoint.Style == MarkerStyle.None)
            {
                props.ParetoPoint.Style = MarkerStyle.Circle;
                props.ParetoPoint.Color = props.Line.Color;
                props.ParetoPoint.Size = props.Line.Size.Width;
            }
            else
            {
                props.ParetoPoint.Color = props.Points.Color;
            }
            props.ParetoPoint.BorderColor = Color.Orange;
            props.ParetoPoint.BorderWidth = 3;
            props.ParetoPoint.Size = (int)Math.Round(props.ParetoPoint.Size < 6 ? 9 : (props.ParetoPoint.Size * 1.5));

            return props;
        }

        /// <summary>
        /// Without a Line child node, this returns an unchanged copy. Otherwise each line attribute
        /// falls back to propsOld's value. UsePointsOnLine is read only when LoadPointsProps2 finds
        /// a Points node.
        /// </summary>
        private dlgLinePointProps.LinesAndPointsProps LoadLineProps(XmlNode xmlNodeAlgCtl, dlgLinePointProps.LinesAndPointsProps propsOld)
        {
            dlgLinePointProps.LinesAndPointsProps props = propsOld.CreateCopy();

            XmlNode xmlLine = xmlNodeAlgCtl.SelectSingleNode("Line");
            if (xmlLine != null)
            {
                props.Line.Color = GetAttributeColor(xmlLine, "Color", propsOld.Line.Color);
                props.Line.Type = (nmProjInfo.nmLineType)xmlLine.GetAttributeInt(csSeriesCustomPropertyName_Type, (int)propsOld.Line.Type);
                props.Line.Size.Width = xmlLine.GetAttributeInt("Width", propsOld.Line.Size.Width);
                var xmlNodePoins = LoadPointsProps2(xmlLine, "Points", propsOld.Points, props.Points);
                if (xmlNodePoins != null)
                {
                    props.UsePointsOnLine = xmlNodePoins.GetAtributeBool("UseOnLine", propsOld.UsePointsOnLine);
                }
            }

            return props;
        }
        
        /// <summary>
        /// Parses tab-separated rows from the node text and returns null for a null node. CR and LF
        /// both split lines and empty lines are dropped; lines with fewer than 2 fields are
        /// skipped. Each value is placed at its remapped grid column.
        /// </summary>
        private static List<object[]> LoadData(XmlNode xmlNodeDataDetail, HashSet<int> deleteCols, HashSet<int> insertCols)
        {
            if (xmlNodeDataDetail == null)
            {
                return null;
            }

            List<int> cols = null; //col_in file -> col in dataGridView
            var rows = xmlNodeDataDetail.InnerText.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            var allrows = new List<object[]>();
            for (int i = 0; i < rows.Length; i++)
            {
                string text = rows[i];
                var columns = text.Split("\t".ToCharArray(), StringSplitOptions.None);
                if (columns != null && columns.Length >= 2)
                {
                    // The file-to-grid column map is built once, from the first accepted line.
                    // Grid indices in insertCols are skipped, and file columns in deleteCols map
                    // to -1. For example, with 6 fields, insertCols {2} and deleteCols {4}, the
                    // map is 0,1,3,4,-1,5 and each row has 6 + 1 - 1 = 6 slots, leaving index 2
                    // null.
                    if (cols == null)
                    {
                        int currCol = 0;
                        cols = new List<int>();
                        for (int j = 0; j < columns.Length; j++)
                        {
                            while(insertCols != null && insertCols.Contains(currCol))
                            {
                                currCol++;
                            }
                            if(insertCols == null || !insertCols.Contains(currCol))
                            {
                                if(deleteCols == null || !deleteCols.Contains(j)){
                                    cols.Add(currCol);
                                    currCol++;
                                } else {
                                    cols.Add(-1);
                                }
                            }
                        }
                    }

                    object[] row = new object[columns.Length + (insertCols != null ? insertCols.Count : 0) - (deleteCols != null ? deleteCols.Count : 0)];
                    for (int j = 0; j < columns.Length; j++)
                    {
                        var col = cols[j];
                        if (col >= 0)
                        {
                            var column = columns[j];

                            // Values are tried in this order: "nan" in any case becomes NaN, then
                            // a double parsed in the current culture, then a bool. An empty field
                            // becomes null, and any other text is kept as a string after a debug
                            // assertion.
                            if (string.Compare("nan", column, true) == 0)
                            {
                                row[col] = double.NaN;
                            }
                            else
                            {
                                double value;
                                if (double.TryParse(column, out value))
                                {
                                    row[col] = value;
                                }
                                else
                                {
                                    bool b;
                                    if(bool.TryParse(column, out b))
                                    {
                                        row[col] = b;
                                    }
                                    else if (string.IsNullOrEmpty(column))
                                    {
                                        row[col] = null;
                                    }
                                    else
                                    {
                                        Debug.Assert(false);
                                        row[col] = column;
                                    }
                                }
                            }
                        }
                    }

                    // Every row must have the same length as the first kept row. Since row length
                    // depends only on the field count, lines whose field count differs from the
                    // first are dropped.
                    if (allrows.Count <= 0 || allrows[0].Length == row.Length)
                    {
                        allrows.Add(row);
                    }
                }
            }
            return allrows;
        }

        /// <summary>
        /// Reads the saved CurrentRowIndex attribute. When it is absent, the grid's current row
        /// index is used, or -1 if there is none.
        /// </summary>
        private static int LoadSelectedRowIndex(XmlNode xmlNodeDataDetail, DataGridView grid)
        {
            return xmlNodeDataDetail.GetAttributeInt("CurrentRowIndex", grid.CurrentRow != null ? grid.CurrentRow.Index : -1);
        }

        /// <summary>
        /// Appends every row, refreshes column formats and the status bar line count, then selects
        /// the saved row. A negative index skips the selection, and null data does nothing at all.
        /// </summary>
        private void FillDataGrid(DataGridView grid, List<object[]> data, int currentRowIndex)
        {
            if (data == null)
            {
                return;
            }
            foreach (var row in data)
            {
                AppendRow(grid, row, false, false, false);
            }

            ResetColFormats(grid);

            UpdateStatusBarLinesCount();

            if (currentRowIndex < 0)
            {
                return;
            }

            // Row-enter handling is suppressed only when the grid being filled is not the current
            // one, so selecting a row in the background grid does not run that handler. The
            // finally restores the previous flag.
            var noHandled_rowEnter = _noHandled_rowEnter;
            if (grid != CurrentGrid)
            {
                _noHandled_rowEnter = true;
            }
            try
            {

                grid.CurrentCell = grid.Rows[currentRowIndex].Cells[0];
            }
            finally
            {
                _noHandled_rowEnter = noHandled_rowEnter;
            }
        }

        /// <summary>
        /// Parses the rows and reads the saved row index from the same node, then delegates to the
        /// grid-filling overload. The model and parametric grids call this with the same column
        /// sets.
        /// </summary>
        private void FillDataGrid(XmlNode xmlNodeDataDetail, DataGridView grid, HashSet<int> deleteCols, HashSet<int> insertCols)
        {
            var data = LoadData(xmlNodeDataDetail, deleteCols, insertCols);
            var currentRowIndex = LoadSelectedRowIndex(xmlNodeDataDetail, grid);
            FillDataGrid(grid, data, currentRowIndex);
        }
    }
}
