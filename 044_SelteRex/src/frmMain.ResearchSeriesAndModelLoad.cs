/*
 * Draws research overlays on the charts, loads data and models into the two grids and chart
 * controls, and reads and writes marker styles as XML. DrawExtremaSeries and DrawParetoSeries each
 * rebuild one point series from the research result dictionaries. The loading paths (CSV text, an
 * approximator model file or a requested model, an IOSO project, default settings) all end in the
 * same grid and chart refresh sequence. LoadCsvData and LoadDataToGUI both assume dgModel and
 * dgParametric receive matching column sets in the same order. The *PointsProps methods convert
 * between marker properties and two XML layouts: flat attributes, or a node with a nested Border
 * child.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Replaces the extrema series that belongs to seriesAlg with a fresh one placed directly
        /// after it. It plots every maximum and minimum for output yParamIndex against input
        /// xParamIndex, or with the axes swapped when reverseAxises is set. Negative indices do
        /// nothing, and any exception is swallowed.
        /// </summary>
        private void DrawExtremaSeries(lornetroChartCtl chartCtl, Series seriesAlg, int xParamIndex, int yParamIndex, bool reverseAxises, iosoCheckCtl checkCtl)
        {
            if (xParamIndex < 0 || yParamIndex < 0)
                return;
            try
            {
                var serName = GetAlgExtremaSeriesName(seriesAlg.Name);
                // An existing series with this name is removed first, so repeated calls never pile
                // up duplicate series.
                var ser = chartCtl.Chart.Series.FindByName(serName);
                if (ser != null)
                    chartCtl.Chart.Series.Remove(ser);
                ser = new Series(serName);
                ser.SetCustomProperty(csSeriesCustomPropertyName_Type, csExtremaSeriesKey);
                ser.ChartType = SeriesChartType.Point;
                ser.MarkerSize = 12;
                ser.MarkerStyle = MarkerStyle.Circle;
                // The series is inserted, still empty, before the results are checked, so a layer
                // with no results keeps an empty extrema series.
                chartCtl.Chart.Series.Insert(chartCtl.Chart.Series.IndexOf(seriesAlg) + 1, ser);
                if (!_extremaResearchingResults[yParamIndex].ContainsKey(seriesAlg.Name))
                {
                    Assert(IsAdditionalSeriesName(seriesAlg.Name), "Слой не является дополнительным и не найден в списке результатов поиска экстремумов: " + seriesAlg.Name);
                    return;
                }
                var algResults = _extremaResearchingResults[yParamIndex][seriesAlg.Name];
                // The last entry of Max gets the best-point style and all earlier entries get the
                // common style. With three maxima, points 1 and 2 are common and point 3 is best.
                // The point label index is i + 1.
                for (int i = 0; i < algResults.Max.Count; i++)
                {
                    var p = algResults.Max[i];
                    var dp = Utils.Chart.AddPoint(ser, reverseAxises ? p.Y : p.Xs[xParamIndex], reverseAxises ? p.Xs[xParamIndex] : p.Y, i + 1,
                        chartCtl.Chart.ChartAreas[0], "MAX", new Utils.Chart.PointCustomPropVal(csPointCustomProp_ExtremumType, csPointCustomProp_ExtremumType_Max));
                    if (i < algResults.Max.Count - 1)
                    {
                        dp.MarkerColor = checkCtl.LinePointProps.ExtremaMaxCommonPoints.Color;
                        dp.MarkerBorderColor = checkCtl.LinePointProps.ExtremaMaxCommonPoints.BorderColor;
                        dp.MarkerBorderWidth = checkCtl.LinePointProps.ExtremaMaxCommonPoints.BorderWidth;
                        dp.MarkerSize = checkCtl.LinePointProps.ExtremaMaxCommonPoints.Size;
                        dp.MarkerStyle = checkCtl.LinePointProps.ExtremaMaxCommonPoints.Style;
                    }
                    else
                    {
                        dp.MarkerColor = checkCtl.LinePointProps.ExtremaMaxBestPoint.Color;
                        dp.MarkerBorderColor = checkCtl.LinePointProps.ExtremaMaxBestPoint.BorderColor;
                        dp.MarkerBorderWidth = checkCtl.LinePointProps.ExtremaMaxBestPoint.BorderWidth;
                        dp.MarkerSize = checkCtl.LinePointProps.ExtremaMaxBestPoint.Size;
                        dp.MarkerStyle = checkCtl.LinePointProps.ExtremaMaxBestPoint.Style;
                    }
                }
                // Min uses the opposite convention: the first entry gets the best-point style.
                // With three minima, point 1 is best and points 2 and 3 are common.
                for (int i = 0; i < algResults.Min.Count; i++)
                {
                    var p = algResults.Min[i];
                    var dp = Utils.Chart.AddPoint(ser, reverseAxises ? p.Y : p.Xs[xParamIndex], reverseAxises ? p.Xs[xParamIndex] : p.Y, i + 1,
                        chartCtl.Chart.ChartAreas[0], "MIN", new Utils.Chart.PointCustomPropVal(csPointCustomProp_ExtremumType, csPointCustomProp_ExtremumType_Min));
                    if (i > 0)
                    {
                        dp.MarkerColor = checkCtl.LinePointProps.ExtremaMinCommonPoints.Color;
                        dp.MarkerBorderColor = checkCtl.LinePointProps.ExtremaMinCommonPoints.BorderColor;
                        dp.MarkerBorderWidth = checkCtl.LinePointProps.ExtremaMinCommonPoints.BorderWidth;
                        dp.MarkerSize = checkCtl.LinePointProps.ExtremaMinCommonPoints.Size;
                        dp.MarkerStyle = checkCtl.LinePointProps.ExtremaMinCommonPoints.Style;
                    }
                    else
                    {
                        dp.MarkerColor = checkCtl.LinePointProps.ExtremaMinBestPoint.Color;
                        dp.MarkerBorderColor = checkCtl.LinePointProps.ExtremaMinBestPoint.BorderColor;
                        dp.MarkerBorderWidth = checkCtl.LinePointProps.ExtremaMinBestPoint.BorderWidth;
                        dp.MarkerSize = checkCtl.LinePointProps.ExtremaMinBestPoint.Size;
                        dp.MarkerStyle = checkCtl.LinePointProps.ExtremaMinBestPoint.Style;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds the Pareto point series for one algorithm, or for the base data when checkCtl
        /// is null. The old series is removed before the results are read, so an empty or null
        /// result list leaves no Pareto series at all. Any exception is swallowed.
        /// </summary>
        private void DrawParetoSeries(lornetroChartCtl chartCtl, int xParamIndex, int yParamIndex, int yParamIndex2, bool reverseAxises, iosoCheckCtl checkCtl)
        {
            try
            {
                // "Base" is the dictionary key used when there is no algorithm control.
                var name = checkCtl == null ? "Base" : AlgName(checkCtl);
                var serName = GetAlgParetoSeriesName(name);
                var ser = chartCtl.Chart.Series.FindByName(serName);
                if (ser != null)
                    chartCtl.Chart.Series.Remove(ser);
                var algResults = _paretoResearchingResults[name];
                if (algResults == null || algResults.Count == 0)
                    return;
                ser = chartCtl.AddSeries(serName);
                ser.SetCustomProperty(csSeriesCustomPropertyName_Type, csParetoSeriesKey);
                ser.ChartType = SeriesChartType.Point;
                ser.MarkerSize = chartCtl.BaseSeries.MarkerSize;
                ser.MarkerStyle = MarkerStyle.Circle;
                ser.MarkerColor = Color.Orange;
                
                for (int i = 0; i < algResults.Count; i++)
                {
                    var p = algResults[i];
                    double x, y;
                    // A negative xParamIndex plots the second output yParamIndex2 on X instead of
                    // an input, giving an output-versus-output view.
                    x = xParamIndex >= 0 ? (double)p.Protocol.InParams[xParamIndex] : (double)p.Protocol.OutParams[yParamIndex2];
                    y = (double)p.Protocol.OutParams[yParamIndex];
                    if (reverseAxises)
                    {
                        var swap = x;
                        x = y;
                        y = swap;
                    }
                    // Points are labelled with the protocol's CallIndex, not their position in the
                    // list.
                    var dp = Utils.Chart.AddPoint(ser, x, y, p.CallIndex, chartCtl.Chart.ChartAreas[0], nmMUI.nmMUISupport.Approximator.dlgResearching.pagePareto_Text);
                    // With an algorithm control, marker styling comes from that control's
                    // settings; without one it comes from the chart's base point settings.
                    if (checkCtl != null)
                    {
                        dp.MarkerColor = checkCtl.LinePointProps.ParetoPoint.Color;
                        dp.MarkerBorderColor = checkCtl.LinePointProps.ParetoPoint.BorderColor;
                        dp.MarkerBorderWidth = checkCtl.LinePointProps.ParetoPoint.BorderWidth;
                        dp.MarkerSize = checkCtl.LinePointProps.ParetoPoint.Size;
                        dp.MarkerStyle = checkCtl.LinePointProps.ParetoPoint.Style;
                    }
                    else
                    {
                        dp.MarkerColor = chartCtl.Settings.BasePointsProps.Pareto.Color;
                        dp.MarkerBorderColor = chartCtl.Settings.BasePointsProps.Pareto.BorderColor;
                        dp.MarkerBorderWidth = chartCtl.Settings.BasePointsProps.Pareto.BorderWidth;
                        dp.MarkerSize = chartCtl.Settings.BasePointsProps.Pareto.Size;
                        dp.MarkerStyle = chartCtl.Settings.BasePointsProps.Pareto.Style;
                    }
                }
            }
            catch (Exception) { }
        }

        private static string AlgName(iosoCheckCtl checkCtl)
        {
            // Relies on Tag holding an Algorithm, which ResetAlgorithmsChecked assigns; any other
            // Tag makes the cast throw.
            return ((CalraTo.SelteRexModel.Algorithms.Algorithm)checkCtl.Tag).Name;
        }

        /// <summary>
        /// Временное решение из-за рассинхронизации нуля в двух системах расчета с плавающей точкой
        /// </summary>
        private static void ChartSeriesAllZeroPointsValues_PATCH(List<double> listX, List<double> listY)
        {
            // all0 ends up true only if every element of listX is exactly 0. An empty list also
            // leaves it true, and the Count check covers that case.
            bool all0 = true;
            foreach (var item in listX)
            {
                if (!(all0 = 0 == item))
                    break;
            }
            // Only the first element is nudged. For X = {0, 0, 0}, X becomes {1E-23, 0, 0}, so the
            // values are no longer identically zero.
            if (all0 && listX.Count > 0)
                listX[0] = 1E-23;
            // all0 is reused for listY. The loop below reassigns it for each element, so the
            // result depends on listY alone whenever listY has elements.
            foreach (var item in listY)
            {
                if (!(all0 = 0 == item))
                    break;
            }
            if (all0 && listY.Count > 0)
                listY[0] = 1E-23;
        }

        private string DefaultSettingsPath
        {
            get
            {
                // Application.LocalUserAppDataPath is the per-user local folder for this
                // application, so each user gets a private copy of the settings file.
                return Path.Combine(Application.LocalUserAppDataPath, "ini.apr");
            }
        }

        private void LoadDefaultGUISettings()
        {
            // Guards against re-entry while loading is in progress. The flag is cleared at the end
            // even when loading throws, because the catch swallows the exception first.
            if (_LoadDefaultGUISettings_called)
                return;
            _LoadDefaultGUISettings_called = true;
            try
            {
                var iniPath = DefaultSettingsPath;
                // On the first run, a settings file with the same name next to the executable is
                // copied into the user folder as the starting defaults. A missing target directory
                // is created first.
                if (!File.Exists(iniPath))
                {
                    var iniName = Path.GetFileName(iniPath);
                    var iniSource = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, iniName);
                    if (File.Exists(iniSource))
                    {
                        var dir = Path.GetDirectoryName(iniPath);
                        if (!Directory.Exists(dir))
                            nmShared.nmPath.DirectoryCreate(dir);
                        File.Copy(iniSource, iniPath);
                    }
                }
                if (File.Exists(iniPath))
                {
                    // Loading the file as a project restores its settings. The axis parameter
                    // indices of the six charts are then reset to 0, so no stale index exceeds the
                    // current column count.
                    LoadApprProject(iniPath);
                    for (int i = 0; i < 6; i++)
                    {
                        var chartCtl = chartUnion[i];
                        chartCtl.Settings.ParamIndexX = 0;
                        chartCtl.Settings.ParamIndexY = 0;
                    }
                }
                else
                    ClearGUI();
            }
            catch (Exception) { }
            _LoadDefaultGUISettings_called = false;
        }

        private bool LoadCsv(string path)
        {
            // Reads with the system default ANSI code page, not UTF-8.
            var lines = File.ReadAllLines(path, System.Text.Encoding.Default);
            return LoadCsv(lines);
        }

        /// <summary>
        /// Returns false only when the user cancels the dialog or parsing fails. Empty input, or
        /// parsed data with no rows, counts as success and loads nothing.
        /// </summary>
        private bool LoadCsv(string[] lines)
        {
            if (lines == null || lines.Length == 0)
                return true;
            using (var dlg = new dlgSelectOutParams())
            {
                // The lines are joined back into one text for the dialog. The dialog parses it and
                // lets the user choose how many trailing columns are outputs.
                dlg.DataText = String.Join("\r\n", lines);
                if (DialogResult.OK != dlg.ShowDialog(this))
                    return false;
                if (!dlg.ParsingResult)
                    return false;
                if (dlg.Data.Count == 0)
                    return true;
                // An empty caption list becomes null, so LoadCsvData falls back to generated
                // In_/Out_ names.
                var paramsNames = dlg.ParamsCaptions.Count > 0 ? dlg.ParamsCaptions.ToArray() : null;
                LoadCsvData(dlg.Data, dlg.OutParams, paramsNames);
            }
            return true;
        }

        /// <summary>
        /// Builds matching input and output column sets in dgModel and dgParametric from the first
        /// row's width, appends every row to dgModel, then runs the full refresh chain. The last
        /// outParams columns are outputs.
        /// </summary>
        private void LoadCsvData(List<double[]> data, int outParams, string[] paramsNames)
        {
            // Width comes from the first data row, or from the name count when there is no data.
            // Zero means there is nothing to build.
            var fullParamsCount = data != null && data.Count > 0 ? data[0].Length : paramsNames != null ? paramsNames.Length : 0;
            if (0 == fullParamsCount)
                return;
            var inParams = fullParamsCount - outParams;
            // At least one input and one output are required. With 5 columns, outParams = 2 gives
            // 3 inputs. outParams = 0 gives inParams = 5, which equals the total and is rejected.
            // outParams = 5 gives 0 inputs and is also rejected.
            if (inParams <= 0 || inParams >= fullParamsCount)
                return;
            var colsModel = new List<DataGridViewTextBoxColumn>();
            var colsParam = new List<DataGridViewTextBoxColumn>();
            for (int i = 0; i < inParams; i++)
            {
                // Missing names fall back to generated ones. With 3 inputs and no captions, the
                // names are In_1, In_2, In_3.
                var pname = paramsNames != null && colsModel.Count < paramsNames.Length ? paramsNames[colsModel.Count] : "In_" + (colsModel.Count + 1).ToString();
                colsModel.Add(CreateParamColumn(pname, iosoDataGridViewColumnType.Input, colsModel.Count));
                colsParam.Add(CreateParamColumn(pname, iosoDataGridViewColumnType.Input, colsParam.Count));
            }
            for (int i = inParams; i < data[0].Length; i++)
            {
                // Output numbering restarts at 1 and the column index passed restarts at 0. The
                // fourth column of a 3-input layout becomes Out_1 with output index 0.
                var pname = paramsNames != null && colsModel.Count < paramsNames.Length ? paramsNames[colsModel.Count] : "Out_" + (colsModel.Count - inParams + 1).ToString();
                colsModel.Add(CreateParamColumn(pname, iosoDataGridViewColumnType.Output, colsModel.Count - inParams));
                colsParam.Add(CreateParamColumn(pname, iosoDataGridViewColumnType.Output, colsParam.Count - inParams));
                // Outputs in the parametric grid are read-only; only their inputs are editable
                // there.
                colsParam[colsParam.Count - 1].ReadOnly = true;
            }
            // Columns are added pairwise, so both grids keep identical column order and indices.
            for (int i = 0; i < colsModel.Count; i++)
            {
                dgModel.Columns.Add(colsModel[i]);
                dgParametric.Columns.Add(colsParam[i]);
            }
            foreach (var row in data)
            {
                AppendRow(dgModel, row, false, false, true);
            }
            // The refresh order matters: algorithms and parameter combo boxes must exist before
            // the header checkboxes and tracks, the chart project, and the graph redraw that read
            // them.
            InitAlgorithms();
            UpdateParamComboBoxes(0, colsModel.Count - 1);
            CreateHeaderCheckboxesAndTracks();
            ApprColsReinit(CurrentGrid);
            InitLornetroActiveProject();
            GraphTracksUpdate();
            UpdateGraph(false);
            DrawInterpolatedDataInvoke(false, false);
            UpdateCheckBoxColumnState();
            UpdateStatusBarLinesCount();
            ResetColFormats(dgModel);
            UpdateStatDlg(false);
        }

        /// <summary>
        /// Fills the grids from a loaded model. The number of output columns equals the number of
        /// algorithm groups, and all remaining leading columns are inputs. Nothing happens without
        /// algorithms, or when rows are not wider than the algorithm count.
        /// </summary>
        private void LoadDataToGUI(CalraTo.SelteRexModel model)
        {
            if (model.AlgorithmList == null || model.AlgorithmList.Count == 0)
                return;
            if (model.Data == null || model.Data.Count == 0 || model.Data[0].Length <= model.AlgorithmList.Count)
                return;
            var colsModel = new List<DataGridViewTextBoxColumn>();
            var colsParam = new List<DataGridViewTextBoxColumn>();
            // With rows of width 6 and 2 algorithm groups, the first 4 columns are inputs.
            for (int i = 0; i < model.Data[0].Length - model.AlgorithmList.Count; i++)
            {
                colsModel.Add(CreateParamColumn(model.Params == null || model.Params.Count == 0 ? "In_" + (i + 1).ToString() : model.Params[i], iosoDataGridViewColumnType.Input, colsModel.Count));
                colsParam.Add(CreateParamColumn(model.Params == null || model.Params.Count == 0 ? "In_" + (i + 1).ToString() : model.Params[i], iosoDataGridViewColumnType.Input, colsParam.Count));
            }
            var inputOffset = colsModel.Count;
            for (int i = 0; i < model.AlgorithmList.Count; i++)
            {
                // Output names come from model.Params after the input names, at offset inputOffset
                // + i. Output column indices start again at 0.
                colsModel.Add(CreateParamColumn(model.Params == null || model.Params.Count == 0 ? "Out_" + (i + 1).ToString() : model.Params[inputOffset + i], iosoDataGridViewColumnType.Output, colsModel.Count - inputOffset));
                colsParam.Add(CreateParamColumn(model.Params == null || model.Params.Count == 0 ? "Out_" + (i + 1).ToString() : model.Params[inputOffset + i], iosoDataGridViewColumnType.Output, colsParam.Count - inputOffset));
                colsParam[colsParam.Count - 1].ReadOnly = true;
            }
            for (int i = 0; i < colsModel.Count; i++)
            {
                dgModel.Columns.Add(colsModel[i]);
                dgParametric.Columns.Add(colsParam[i]);
            }
            foreach (var row in model.Data)
            {
                AppendRow(dgModel, row, false, false, true);
            }
            CreateHeaderCheckboxesAndTracks();
            ApprColsReinit(CurrentGrid);
            InitLornetroActiveProject();
            UpdateParamComboBoxes(0, colsModel.Count - 1);
            UpdateGraph(false);
            DrawInterpolatedDataInvoke(false, false);
            UpdateCheckBoxColumnState();
            UpdateStatusBarLinesCount();
            ResetColFormats(dgModel);
            // The model grid stays disabled when it holds only its fixed columns and no parameter
            // columns.
            dgModel.Enabled = dgModel.ColumnCount > GetFixedColsCount();
        }
        
        private bool LoadApproximatorModelCfg(string path)
        {
            return LoadApproximatorModel(path);
        }

        /// <summary>
        /// Loads an approximator model from path and rebuilds the algorithm controls and grids
        /// around it. Progress runs from step 1 to 4 in the status bar. While it runs,
        /// _no_reinit_algorithm is set, and the finally block clears it again even on exceptions.
        /// </summary>
        private bool LoadApproximatorModel(string path)
        {
            _no_reinit_algorithm = true;
            sstLabelProgress.Text = nmMUI.nmMUISupport.Approximator.frmMain_sstLabelProgress_DataLoading_Text;
            sstProgress.Minimum = 0;
            sstProgress.Maximum = 4;
            sstProgress.Value = 1;
            statusStripMain.Refresh();
            try
            {
                try
                {
                    // When preparation fails, the log message tells empty data apart from a
                    // general load failure. In every mode except NoCalc, the model then writes its
                    // log file and exits.
                    if (!_model.Prepare(path))
                    {
                        if (_model.Data == null || _model.Data.Count==0)
                        {
                            AddToLogAssert(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_DataIsEmpty);
                            if (_rebuildModel != RebuildModelModes.NoCalc)
                                _model.WriteLogFileAndExit(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_DataIsEmpty);
                        }
                        else
                        {
                            AddToLogAssert(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_LoadModelFailed);
                            if (_rebuildModel != RebuildModelModes.NoCalc)
                                _model.WriteLogFileAndExit(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_LoadModelFailed);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // alglib exceptions carry their text in msg instead of Message, so that field
                    // is used for them.
                    var mes = string.Format(nmMUI.nmMUISupport.Approximator.Log_Msg_Err_ApproximationFailed, ex is alglib.alglibexception ? ((alglib.alglibexception)ex).msg : ex.Message);
                    AddToLog("LoadApproximatorModel(" + path + ").\r\n" + mes, ex, true);
                    if (_rebuildModel != RebuildModelModes.NoCalc)
                        _model.WriteLogFileAndExit(mes);
                }
                sstProgress.Value = 2;
                // Takes a copy of each algorithm group, keeping references to the same algorithm
                // objects, before the GUI initialisation below runs. A group holding only one
                // algorithm gets it marked checked.
                var lstAlgs = new List<CalraTo.SelteRexModel.Algorithms>();
                foreach (var item in _model.AlgorithmList)
                {
                    var item2 = new CalraTo.SelteRexModel.Algorithms();
                    lstAlgs.Add(item2);
                    foreach (var item3 in item)
                    {
                        item2.Add(item3.Key, item3.Value);
                        if (1 == item.Count)
                            item3.Value.Checked = true;
                    }
                }
                InitAlgorithms(lstAlgs.Count);
                List<string> required;
                List<string> bkp;
                List<string> tmp2;
                CorrectAlgorithms(out required, out bkp, out tmp2);
                _ = bkp.Count;
                LoadDataToGUI(_model);
                sstProgress.Value = 3;
                HeaderCheckAllBoxes(true);
                // Writes the saved algorithm objects back into the model's groups by key. This
                // restores the loaded algorithms after InitAlgorithms, CorrectAlgorithms and
                // LoadDataToGUI have run.
                for (int i = 0; i < lstAlgs.Count; i++)
                    foreach (var item2 in lstAlgs[i])
                        _model.AlgorithmList[i][item2.Key] = item2.Value;
                ResetAlgorithmsChecked();
                // Only in NoCalc mode is interpolation run immediately and the graph tracks
                // refreshed. Other modes leave calculation to a later step.
                if (_rebuildModel == RebuildModelModes.NoCalc)
                {
                    InterpolateInternal(false, null, true, true);
                    GraphTracksUpdate();
                }
                sstProgress.Value = 4;
                sstLabelProgress.Text = nmMUI.nmMUISupport.Approximator.frmMain_sstLabelProgress_DataLoaded_Text;
                statusStripMain.Refresh();
                return true;
            }
            finally
            {
                _no_reinit_algorithm = false;
            }
        }

        /// <summary>
        /// Binds each algorithm control to the algorithm of the same name in the first group and
        /// copies its checked state. The CheckedChanged handler is suppressed meanwhile and its
        /// previous suppression state is restored afterwards. A missing name throws, and the catch
        /// stops the loop at that control.
        /// </summary>
        private void ResetAlgorithmsChecked()
        {
            if (_model.AlgorithmList.Count == 0)
                return;
            bool ctlAlgs_CheckedChanged_Ignored_saved = ctlAlgs_CheckedChanged_Ignored;
            try
            {
                ctlAlgs_CheckedChanged_Ignored = true;
                foreach (var item in AlgorithmsControls(false))
                {
                    var alg = _model.AlgorithmList[0][AlgName(item)];
                    item.Tag = alg;
                    item.Checked = alg.Checked;
                }
            }
            catch (Exception) { }
            ctlAlgs_CheckedChanged_Ignored = ctlAlgs_CheckedChanged_Ignored_saved;
        }

        /// <summary>
        /// Asks the model client for a model file derived from path, loads it, and deletes the
        /// returned file afterwards whether loading succeeded or not. File.Exists on a null path
        /// returns false, so a failed request deletes nothing.
        /// </summary>
        private bool LoadApproximatorModelExe(string path)
        {
            string resultPath = null;
            try
            {
                resultPath = nmProjInfo.iosoApproximationModelClient.RequestAmdlFile(path);
                return LoadApproximatorModel(resultPath);
            }
            finally
            {
                if (File.Exists(resultPath)) File.Delete(resultPath);
            }
        }
                
        /// <summary>
        /// Loads the project and picks which models to show only when project info or the model
        /// selection is not cached yet. Otherwise the cached selection is reloaded as is.
        /// </summary>
        private bool LoadIosoProject(string path, int idModel = -1)
        {
            sstProgress.Visible = false;
            sstLabelProgress.Text = nmMUI.nmMUISupport.Approximator.frmMain_sstLabelProgress_IosoProjLoading_Text;
            statusStripMain.Refresh();
            if (_projInfo == null || _checkedIosoModels == null)
            {
                _projInfo = Utils.iosoLoadProject(path, true);
                if (_projInfo == null)
                    return false;
                _checkedIosoModels = null;
                // A positive idModel selects that single model by id. Zero, a negative id, or an
                // id with no model selects every model in the project.
                if (idModel > 0)
                {
                    var item = _projInfo.Models[(uint)idModel];
                    if (item != null)
                    {
                        _checkedIosoModels = new nmProjInfo.nmModelInfo[1];
                        _checkedIosoModels[0] = item;
                    }
                }
                if (_checkedIosoModels == null)
                {
                    _checkedIosoModels = new nmProjInfo.nmModelInfo[_projInfo.Models.Count];
                    for (int i = 0; i < _checkedIosoModels.Length; i++)
                        _checkedIosoModels[i] = _projInfo.Models[i];
                }
            }
            LoadCheckedIosoModels();
            return true;
        }

        private Color GetAttributeColor(System.Xml.XmlNode xmlNode, string strAttrName, Color defaultValue)
        {
            // Colours are stored as "R;G;B" decimal text, for example "255;165;0" for orange.
            // Alpha is not stored. The default is formatted the same way so a missing attribute
            // parses back to defaultValue.
            var strDefaultValue = string.Format("{0};{1};{2}", defaultValue.R, defaultValue.G, defaultValue.B);
            var strValue = CalraTo.XmlNodeExtension.GetAttribute(xmlNode, strAttrName, strDefaultValue);
            return nmShared.iosoIniFile.ColorFromRgbString(strValue, defaultValue);
        }

        private void AppendAttributeColor(System.Xml.XmlNode xmlNode, string strAttrName, Color attrValue)
        {
            var strValue = string.Format("{0};{1};{2}", attrValue.R, attrValue.G, attrValue.B);
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNode, strAttrName, strValue);
        }

        /// <summary>
        /// Reads the flat layout written by SavePointsProps, with all five values as attributes of
        /// one node. Each missing attribute keeps the current value, and a missing node leaves
        /// pointProps unchanged.
        /// </summary>
        private void LoadPointsProps(System.Xml.XmlNode xmlNodeParent, string nodeName, lornetroChartCtl.PointProperties pointProps)
        {
            var xmlNode = xmlNodeParent.SelectSingleNode(nodeName);
            if (xmlNode == null)
                return;
            pointProps.BorderColor = GetAttributeColor(xmlNode, "BorderColor", pointProps.BorderColor);
            pointProps.BorderWidth = CalraTo.XmlNodeExtension.GetAttributeInt(xmlNode, "BorderWidth", pointProps.BorderWidth);
            pointProps.Color = GetAttributeColor(xmlNode, "Color", pointProps.Color);
            pointProps.Size = CalraTo.XmlNodeExtension.GetAttributeInt(xmlNode, "Size", pointProps.Size);
            pointProps.Style = (MarkerStyle)CalraTo.XmlNodeExtension.GetAttributeInt(xmlNode, "Style", (int)pointProps.Style);
        }

        /// <summary>
        /// Reads the nested layout written by SavePointsProps2. Defaults come from propsOld while
        /// results go to propsNew. Border values are set only when the Border child exists,
        /// otherwise propsNew keeps its own border. Returns the node, or null when it is absent.
        /// </summary>
        private System.Xml.XmlNode LoadPointsProps2(System.Xml.XmlNode xmlNodeLine, string nodePointsName, lornetroChartCtl.PointProperties propsOld, lornetroChartCtl.PointProperties propsNew)
        {
            var xmlNode = xmlNodeLine.SelectSingleNode(nodePointsName);
            if (xmlNode == null)
                return null;
            propsNew.Style = (MarkerStyle)CalraTo.XmlNodeExtension.GetAttributeInt(xmlNode, "Style", (int)propsOld.Style);
            propsNew.Color = GetAttributeColor(xmlNode, "Color", propsOld.Color);
            propsNew.Size = CalraTo.XmlNodeExtension.GetAttributeInt(xmlNode, "Size", propsOld.Size);
            var xmlBorder = xmlNode.SelectSingleNode("Border");
            if (xmlBorder != null)
            {
                propsNew.BorderColor = GetAttributeColor(xmlBorder, "Color", propsOld.BorderColor);
                propsNew.BorderWidth = CalraTo.XmlNodeExtension.GetAttributeInt(xmlBorder, "Width", propsOld.BorderWidth);
            }
            return xmlNode;
        }

        private void SavePointsProps(System.Xml.XmlNode xmlNodeParent, string nodeName, lornetroChartCtl.PointProperties pointProps)
        {
            // Writes the flat attribute layout that LoadPointsProps reads back. The marker style
            // is stored as its integer enum value.
            var xmlNode = CalraTo.XmlNodeExtension.AppendNode(xmlNodeParent, nodeName);
            AppendAttributeColor(xmlNode, "BorderColor", pointProps.BorderColor);
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNode, "BorderWidth", pointProps.BorderWidth.ToString());
            AppendAttributeColor(xmlNode, "Color", pointProps.Color);
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNode, "Size", pointProps.Size.ToString());
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNode, "Style", ((int)pointProps.Style).ToString());
        }

        /// <summary>
        /// Writes the nested layout that LoadPointsProps2 reads, with the border colour and width
        /// on a child Border node. Returns the new node so callers can append more to it.
        /// </summary>
        private System.Xml.XmlNode SavePointsProps2(System.Xml.XmlNode xmlNodeParent, string nodeName, lornetroChartCtl.PointProperties pointProps)
        {
            var xmlNode = CalraTo.XmlNodeExtension.AppendNode(xmlNodeParent, nodeName);
            AppendAttributeColor(xmlNode, "Color", pointProps.Color);
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNode, "Size", pointProps.Size.ToString());
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNode, "Style", ((int)pointProps.Style).ToString());
            var xmlBorder = CalraTo.XmlNodeExtension.AppendNode(xmlNode, "Border");
            AppendAttributeColor(xmlBorder, "Color", pointProps.BorderColor);
            CalraTo.XmlNodeExtension.AppendAttribute(xmlBorder, "Width", pointProps.BorderWidth.ToString());
            return xmlNode;
        }

        #region frmMain_Nn
        #endregion

    }
}
