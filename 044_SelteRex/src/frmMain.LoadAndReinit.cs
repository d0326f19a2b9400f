/*
 * Builds the main form's grids from a chosen data source and rebuilds form state around each load.
 * LoadFile asks for a source through a dialog and copies the choices into form fields. It then
 * calls the parameterless LoadFromFile and adds the path to a recent-files list kept in the
 * registry. LoadFromFile picks a loader by file extension, resets algorithms, charts and tool
 * strips, and runs interpolation when a checked algorithm is not prepared. LoadCheckedIosoModels
 * turns the checked models of a project into paired columns on dgModel and dgParametric and fills
 * dgModel with normal protocol points, while DrawInterpolatedData maps chart axis choices to grid
 * columns before drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using nmProjInfo;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using nmWinControls;
using CalraTo;
using nmSharedConst;
using nmRegMUIConst;
using static nmMUI.nmMUISupport;
using static nmMUI.nmMUISupport.Approximator;

namespace SelteRex
{    
    public partial class frmMain : Form
    {
        /// <summary>
        /// Creates one column per usable parameter of the checked models in both grids, then loads
        /// the normal, fully calculated protocol points as dgModel rows. Input columns come first,
        /// then output columns, then synthetic task parameters. Output and synthetic columns get
        /// ordinals counted from zero after the inputs. colGlobalIndexes ties each input and output
        /// column position to a position in the full project's inputs-then-outputs parameter order,
        /// and that order is how values are picked from a protocol point when only some models are
        /// checked.
        /// </summary>
        private void LoadCheckedIosoModels()
        {
            // Refreshing the status strip right away repaints the new label before the long column
            // build below runs on the UI thread.
            sstLabelProgress.Text = frmMain_sstLabelProgress_ColumnsCreating_Text;
            statusStripMain.Refresh();
            //
            dgModel.Visible = dgModel.Enabled = false;
            // Maps a dgModel column to whether its header checkbox should start checked. Input and
            // output entries are added only for the current-task source with the only-optimized
            // option on, and synthetic columns always add one. The map is applied at the very end,
            // and only if it is not empty.
            Dictionary<DataGridViewColumn, bool> inCheckedCols = new Dictionary<DataGridViewColumn, bool>();
            List<DataGridViewTextBoxColumn> dgModelColumns = new List<DataGridViewTextBoxColumn>();
            List<DataGridViewTextBoxColumn> dgParametricColumns = new List<DataGridViewTextBoxColumn>();
            // Keys are positions in dgModelColumns for input and output columns only. Values are
            // global parameter indexes in which all inputs come first and outputs follow.
            // Synthetic columns get no entry.
            Dictionary<int, int> colGlobalIndexes = new Dictionary<int, int>();
            //
            if (_checkedIosoModels != null)
            {
                // For in-file parameters switched from OutParam to InParam below, maps the
                // parameter's own ID to its RefID, which is later looked up as a file parameter of
                // the full project.
                Dictionary<uint, uint> toInParamsFileParamId = new Dictionary<uint, uint>();
                nmProjInfoCls projInfo;
                // When every model is checked, the loaded project is used as is. Otherwise a
                // separate project is built from CreateCopy results of the checked models, and the
                // in-file parameter types of that project are adjusted below.
                if (_projInfo.Models.Count == _checkedIosoModels.Length)
                {
                    projInfo = _projInfo;                    
                }
                else
                {
                    projInfo = new nmProjInfoCls();
                    foreach (nmModelInfo modelInfo in _checkedIosoModels)
                    {
                        projInfo.Models.Add(modelInfo.CreateCopy(null));
                    }                    
                    foreach (nmModelInfo modelInfo in projInfo.Models)
                    {
                        foreach (nmDataFileInfo dataFileInfo in modelInfo.InFiles)
                        {
                            foreach (nmFileParamInfo paramInfo in dataFileInfo.Params)
                            {
                                // An in-file OutParam takes its value from another model's output.
                                // When the model found by its RefID is not among the copied
                                // models, the parameter becomes an input, and its link is
                                // remembered for the value lookup below.
                                if (nmFileParamType.OutParam == paramInfo.Type)
                                {
                                    nmModelInfo rmi = projInfo.IdToModel(paramInfo.RefID);                                    
                                    if (projInfo.Models.IndexOf(rmi) < 0)
                                    {
                                        paramInfo.Type = nmFileParamType.InParam;
                                        toInParamsFileParamId.Add(paramInfo.ID, paramInfo.RefID);
                                    }
                                }
                            }
                        }
                    }
                }
                // Global indexes are positions in these two full-project lists, and the row
                // loading below reads a protocol point's InParams and OutParams by the same
                // positions.
                var allInParamFileParamInfos = nmProjInfoHelper.GetFileParamsByType(_projInfo, nmFileParamType.InParam);
                var allOutParamFileParamInfos = nmProjInfoHelper.GetFileParamsByType(_projInfo, nmFileParamType.ResultParam);
                //
                foreach (nmModelInfo modelInfo in projInfo.Models)
                {
                    foreach (nmDataFileInfo dataFileInfo in modelInfo.InFiles)
                    {
                        foreach (nmFileParamInfo paramInfo in dataFileInfo.Params)
                        {
                            if (nmFileParamType.OutParam == paramInfo.Type || nmFileParamFormatType.ArrayLike == paramInfo.Format.FormatType)
                            {//Не включаем в график входные параметры, связанные с массивами и входные параметры, при условии,
                                //когда они ранее были определены как выходные
                                continue;
                            }
                            // A converted parameter is looked up by the RefID it was linked to, so
                            // its column takes the referenced parameter's position; every other
                            // parameter uses its own ID. Example: with 3 project inputs and the
                            // referenced parameter at position 1 of the result list, the global
                            // index is 1 + 3 = 4.
                            uint paramInfoId = nmFileParamType.InParam == paramInfo.Type && toInParamsFileParamId.ContainsKey(paramInfo.ID)
                                                ? toInParamsFileParamId[paramInfo.ID] : paramInfo.ID;
                            nmFileParamInfo refParamInfo = _projInfo.IdToFileParam(paramInfoId);
                            int globalParamIndex = refParamInfo.Type == nmFileParamType.InParam ?
                                allInParamFileParamInfos.IndexOf(refParamInfo) : (allOutParamFileParamInfos.IndexOf(refParamInfo) + allInParamFileParamInfos.Count);
                            colGlobalIndexes.Add(dgModelColumns.Count, globalParamIndex);
                            // Во входных параметры - это обобщение по всем источникам
                            DataGridViewTextBoxColumn cc1 = CreateParamColumn(paramInfo.Name, iosoDataGridViewColumnType.Input, dgModelColumns.Count, null, true);
                            dgModelColumns.Add(cc1);
                            // Each grid gets its own column object with the same name and ordinal,
                            // since a WinForms column instance can belong to only one
                            // DataGridView.
                            DataGridViewTextBoxColumn cc2 = CreateParamColumn(paramInfo.Name, iosoDataGridViewColumnType.Input, dgParametricColumns.Count, null, true);
                            dgParametricColumns.Add(cc2);
                            // Converted parameters are skipped here. For the rest, the selected
                            // task's entry is found by the in-file parameter ID, and the column
                            // starts checked only when that entry is of the Optimized type.
                            if (IosoProjSrcTypes.CurrentTask == _iosoProjSrcType && _projInfo != null && _projInfo.Tasks.SelectedTask != null
                                && !toInParamsFileParamId.ContainsKey(paramInfo.ID)
                                && _useOnlyOptimizedParams)
                            {
                                nmInTaskParamInfo inParamInfo = _projInfo.Tasks.SelectedTask.InParams.Item(paramInfo.ID);
                                inCheckedCols.Add(cc1, nmInTaskParamType.Optimized == inParamInfo.Type);
                            }
                        }
                    }
                }
                // Number of input columns. Output and synthetic ordinals subtract it so they count
                // from zero; for example, with 5 inputs, the first output column sits at position
                // 5 with ordinal 0.
                int input_allCount = dgModelColumns.Count;
                {//Не включаем выходные параметры, связанные с массивами
                    foreach (nmModelInfo modelInfo in projInfo.Models)
                    {
                        foreach (nmDataFileInfo dataFileInfo in modelInfo.OutFiles)
                        {
                            foreach (nmFileParamInfo paramInfo in dataFileInfo.Params)
                            {
                                if (nmFileParamFormatType.ArrayLike != paramInfo.Format.FormatType)
                                {                                    
                                    // An output's global index is its position among the project's
                                    // result parameters, shifted past all inputs. Example: with 3
                                    // inputs, the output at result position 2 gets global index 5.
                                    int output_i = allOutParamFileParamInfos.IndexOf(_projInfo.IdToFileParam(paramInfo.ID));
                                    int globalParamIndex = output_i + allInParamFileParamInfos.Count;
                                    colGlobalIndexes.Add(dgModelColumns.Count, globalParamIndex);
                                    DataGridViewTextBoxColumn cc1 = CreateParamColumn(paramInfo.Name, iosoDataGridViewColumnType.Output, dgModelColumns.Count - input_allCount, null, true);
                                    dgModelColumns.Add(cc1);
                                    DataGridViewTextBoxColumn cc2 = CreateParamColumn(paramInfo.Name, iosoDataGridViewColumnType.Output, dgParametricColumns.Count - input_allCount, null, true);
                                    // Only the parametric copy is set read-only here; the dgModel
                                    // copy keeps whatever CreateParamColumn gave it.
                                    dgParametricColumns.Add(cc2); cc2.ReadOnly = true;
                                    // With the current-task source and the only-optimized option
                                    // on, an output column starts checked unless the selected task
                                    // marks it as a Constraint.
                                    if (IosoProjSrcTypes.CurrentTask == _iosoProjSrcType && _projInfo != null && _projInfo.Tasks.SelectedTask != null
                                        && _useOnlyOptimizedParams)
                                    {
                                        nmOutTaskParamInfo outParamInfo = _projInfo.Tasks.SelectedTask.OutParams.Item(paramInfo.ID);
                                        inCheckedCols.Add(cc1, nmOutTaskParamType.Constraint != outParamInfo.Type);
                                    }
                                }
                            }
                        }
                    }
                }
                //
                if (IosoProjSrcTypes.CurrentTask == _iosoProjSrcType && _projInfo.Tasks.SelectedExists
                    && _projInfo.Tasks.SelectedTask.SyntheticParams != null && _useSyntetics)
                {
                    // Synthetic columns are added only for the current-task source, with a
                    // selected task that has synthetic parameters and the synthetics option on.
                    // Each one starts checked unless it is a Constraint, whatever the
                    // only-optimized option says. Their values are appended to each row after the
                    // inputs and outputs.
                    foreach (nmSyntheticTaskParamInfo sParamInfo in _projInfo.Tasks.SelectedTask.SyntheticParams)
                    {
                        DataGridViewTextBoxColumn cc1 = CreateParamColumn(sParamInfo.Name, iosoDataGridViewColumnType.OutputSynthetic, dgModelColumns.Count - input_allCount, null, true);
                        dgModelColumns.Add(cc1);
                        DataGridViewTextBoxColumn cc2 = CreateParamColumn(sParamInfo.Name, iosoDataGridViewColumnType.OutputSynthetic, dgParametricColumns.Count - input_allCount, null, true);
                        dgParametricColumns.Add(cc2); cc2.ReadOnly = true;
                        inCheckedCols.Add(cc1, nmSyntheticTaskParamType.Constraint != sParamInfo.Type);
                    }
                }
            }            
            //Параметры графика
            sstProgress.Visible = true;
            sstProgress.Minimum = 0;
            // Here the bar counts columns. It is re-ranged to the number of gathered rows before
            // the data is loaded.
            sstProgress.Maximum = dgModelColumns.Count;
            sstProgress.Value = 0;
            for (int i = 0; i < dgModelColumns.Count; i++)
            {
                dgModel.Columns.Add(dgModelColumns[i]);
                dgParametric.Columns.Add(dgParametricColumns[i]);
                sstProgress.Value++;
            }
            sstLabelProgress.Text = frmMain_sstLabelProgress_DataLoading_Text;
            statusStripMain.Refresh();
            //
            string errMsg = null;
            // Both checks run, so when inputs and outputs are both missing, the output message is
            // the one shown. On error, ClearGUI runs and the method returns before any row is
            // gathered.
            if (GetInParamColsCount(false, false) == 0)
            {
                errMsg = LoadFromFile_NeedInParams_Err_Msg;
            }
            if (GetOutParamColsCount(false, false, true) == 0)
            {
                errMsg = LoadFromFile_NeedOutParams_Err_Msg;
            }
            if (!string.IsNullOrEmpty(errMsg))
            {
                MessageBox.Show(this, errMsg, frmMain_Text + ". " + LoadFromFile_Err_Caption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                ClearGUI();
                dgModel.Visible = true;
                return;
            }
            //
            List<nmProjInfo.nmCalcProtocolPoint> allRows = new List<nmCalcProtocolPoint>();
            // Only protocol points whose IsAbnormal result is NORMAL are gathered, and each source
            // type reads a different protocol. A null project leaves the list empty.
            if (_projInfo != null)
            {
                switch (_iosoProjSrcType)
                {
                    case IosoProjSrcTypes.Parametric:
                        foreach (nmProtocolPoint rpp1 in _projInfo.ParamStudioProtocol)
                        {
                            // The synthetic values of every point, including abnormal ones, are
                            // reset to an empty array before the filter.
                            rpp1.SyntheticParams = new object[0];
                            if (rpp1.IsAbnormal() == nmProtocolPoint.State.NORMAL)
                            {
                                nmCalcProtocolPoint rpp2 = new nmCalcProtocolPoint();
                                rpp2.Protocol = rpp1;
                                rpp2.TaskRefID = this._projInfo.idCurrentParamTask;
                                rpp2.IterationIndex = 1;
                                // Each kept parametric point is wrapped in a calc point tied to
                                // the current parametric task, with iteration 1 and call numbers
                                // counting 1, 2, 3 over the kept points. Example: if the second of
                                // three points is abnormal, the kept points get call indexes 1 and
                                // 2.
                                rpp2.CallIndex = allRows.Count + 1;
                                allRows.Add(rpp2);
                            }
                        }
                        break;
                    case IosoProjSrcTypes.CurrentTask:
                        if (_projInfo.Tasks.SelectedExists)
                        {
                            // Points of the selected task are taken as stored, and their synthetic
                            // values are left in place. The row loading appends those values for
                            // this source type only.
                            foreach (nmCalcProtocolPoint rpp in _projInfo.Tasks.SelectedTask.CalcProtocol)
                            {
                                if (rpp.Protocol.IsAbnormal() == nmProtocolPoint.State.NORMAL)
                                {
                                    allRows.Add(rpp);
                                }
                            }
                        }
                        break;
                    case IosoProjSrcTypes.FullProtocol:
                        foreach (nmCalcProtocolPoint rpp in _projInfo.CalcProtocol)
                        {
                            rpp.Protocol.SyntheticParams = new object[0];
                            // Points with a TaskRefID of zero are left out even when they are
                            // normal.
                            if (rpp.TaskRefID != 0 && rpp.Protocol.IsAbnormal() == nmProtocolPoint.State.NORMAL)
                            {
                                allRows.Add(rpp);
                            }
                        }
                        break;
                }
            }
            //
            sstProgress.Minimum = 0;
            sstProgress.Maximum = allRows.Count;
            sstProgress.Value = 0;
            foreach (nmCalcProtocolPoint rpp in allRows)
            {
                // Points that are not fully calculated are skipped, and they do not advance the
                // progress bar.
                if (rpp.Protocol.bFullCalculatedPoint)
                {
                    List<object> params1 = new List<object>();
                    // With all models checked, a row is the protocol's InParams followed by its
                    // OutParams, taken whole. Otherwise one value is chosen for each entry of
                    // colGlobalIndexes.
                    if (_checkedIosoModels.Length == _projInfo.Models.Count)
                    {
                        params1.AddRange((object[])rpp.Protocol.InParams);
                        params1.AddRange((object[])rpp.Protocol.OutParams);
                    }
                    else
                    {
                        foreach (KeyValuePair<int, int> ispi in colGlobalIndexes)
                        {
                            int globalParamIndex = ispi.Value;
                            // A global index past the inputs reads from OutParams. Example: with 3
                            // in-params, global index 1 reads InParams[1] and global index 4 reads
                            // OutParams[1].
                            params1.Add(globalParamIndex >= rpp.Protocol.InParams.Length ?
                                    rpp.Protocol.OutParams[globalParamIndex - rpp.Protocol.InParams.Length] : rpp.Protocol.InParams[globalParamIndex]);
                        }
                    }
                    // Synthetic values are appended only for the current-task source with the
                    // synthetics option on, the same case in which synthetic columns were created.
                    if (IosoProjSrcTypes.CurrentTask == _iosoProjSrcType && (object[])rpp.Protocol.SyntheticParams != null && _useSyntetics)
                    {
                        params1.AddRange((object[])rpp.Protocol.SyntheticParams);
                    }                    
                    AppendRow(dgModel, params1.ToArray(), false, false, true);
                    //
                    sstProgress.Value++;
                }
            }                
            dgModel.Visible = true;
            // After the rows are in, headers, formats, approximation columns, the project, tracks,
            // graphs and the status bar are refreshed. The grid is enabled only when it has more
            // columns than the fixed ones.
            CreateHeaderCheckboxesAndTracks();
            ResetColFormats(dgModel);
            ApprColsReinit(CurrentGrid);
            InitLornetroActiveProject();
            dgModel.Enabled = dgModel.ColumnCount > GetFixedColsCount();
            UpdateParamComboBoxes(0, GetInParamColsCount(false, false));
            UpdateGraph(false);
            DrawInterpolatedDataInvoke(false, false);
            UpdateCheckBoxColumnState();
            UpdateStatusBarLinesCount();
            GraphTracksUpdate();
            // The initial header check states are applied only after
            // CreateHeaderCheckboxesAndTracks and the other refreshes have run.
            if (inCheckedCols.Count > 0)
            {
                HeaderCheckListBoxes(inCheckedCols);                
            }
        }
        /// <summary>
        /// Returns the form to its defaults before a new load. The model tab is selected before
        /// LoadDefaultGUISettings runs.
        /// </summary>
        private void ReinitAll()
        {
            if (tabGrids.SelectedTab != pageModel) tabGrids.SelectedTab = pageModel;
            LoadDefaultGUISettings();            
        }
        /// <returns>
        /// -1 - ошибка загрузки
        /// 0 - данные загружены
        /// 1 - загружен проект (.apr)
        /// </returns>
        private int LoadFromFile(string path, int idModel = -1)
        {            
            // Resets the form, sets the model's working folder to the file's folder, and picks a
            // loader by extension, compared without regard to case. Any extension not matched by
            // the earlier checks, including none, goes to the CSV loader; for example, "data.ACFG"
            // goes to LoadApproximatorModelCfg. The method returns -1 when the loader reports
            // failure, 1 for a loaded .apr project and 0 for any other successful load.
            ReinitAll();
            //
            string ext = Path.GetExtension(path.Trim());
            _model.WorkDir = Path.GetDirectoryName(path);
            bool loaded;
            int result = 0;
            if (string.Compare(ext, ".acfg", true) == 0)
            {
                loaded = LoadApproximatorModelCfg(path);
            }
            else if (string.Compare(ext, ".amdl", true) == 0)
            {
                loaded = LoadApproximatorModel(path);
            }
            else if (string.Compare(ext, ".exe", true) == 0)
            {
                loaded = LoadApproximatorModelExe(path);
            }
            else if (Utils.IsIosoProjFile(ext))
            {
                loaded = LoadIosoProject(path, idModel);
            }
            else if (string.Compare(ext, ".apr", true) == 0)
            {
                loaded = LoadApprProject(path);
                if (loaded)
                    result = 1;
            }
            else
            {
                loaded = LoadCsv(path);
            }
            if (loaded)
            {
                // In each algorithm group, only the first of these names found, in this order, is
                // unchecked after loading. A group holding several of them keeps the others as
                // they were.
                foreach (SelteRexModel.Algorithms a in _model.AlgorithmList)
                {
                    if (a.ContainsKey(Algorithm_LinearNoise_Name))
                    {
                        a[Algorithm_LinearNoise_Name].Checked = false;
                    }
                    else if (a.ContainsKey(Algorithm_QuadraticNoise_Name))
                    {
                        a[Algorithm_QuadraticNoise_Name].Checked = false;
                    }
                    else if (a.ContainsKey(Algorithm_RbfConstant_Name))
                    {
                        a[Algorithm_RbfConstant_Name].Checked = false;
                    }
                    else if (a.ContainsKey(Algorithm_RbfZero_Name))
                    {
                        a[Algorithm_RbfZero_Name].Checked = false;
                    }
                    else if (a.ContainsKey(Algorithm_RbfLinear_Name))
                    {
                        a[Algorithm_RbfLinear_Name].Checked = false;
                    }
                    else if (a.ContainsKey(Algorithm_LinearShepard_Name))
                    {
                        a[Algorithm_LinearShepard_Name].Checked = false;
                    }
                    else if (a.ContainsKey(Algorithm_QuadraticShepard_Name))
                    {
                        a[Algorithm_QuadraticShepard_Name].Checked = false;
                    }                    
                }
                // Resets the six chart areas of chartUnion, indexes 0 to 5.
                for (int sci = 0; sci < 6; sci++)
                {
                    ResetChartAreaMixMax(chartUnion[sci]);
                }
                dgModel.Enabled = dgModel.ColumnCount > GetFixedColsCount();
                UpdateMainFormText();
                sstLabelProgress.Text = frmMain_sstLabelProgress_DataLoaded_Text;
                // The progress bar stays visible when _LoadDefaultGUISettings_called is set.
                if (!_LoadDefaultGUISettings_called)
                {
                    sstProgress.Visible = false;
                }             
                statusStripMain.Refresh();
            }
            // Runs whether or not loading succeeded: any algorithm checkbox that is checked but
            // hidden is made visible.
            var chkBox = AlgorithmsControls(false, false);
            foreach (iosoCheckCtl ch in chkBox)
            {
                if (!ch.Visible && ch.Checked)
                {
                    ch.Visible = true;
                }
            }
            UpdateStatusBarLinesCount();
            return loaded ? result : -1;
        }

        /// <summary>
        /// Sets the title to the source file name, then " =&gt; " and the export file name when an
        /// export path is set, then " - " and the form caption. Example: a source ending in a.csv
        /// with no export gives "a.csv - " followed by the caption.
        /// </summary>
        private void UpdateMainFormText()
        {
            string iacfgFileName = Path.GetFileName(_sourcePath) + (string.IsNullOrEmpty(_exportPath) ? "" : " => " + Path.GetFileName(_exportPath));
            this.Text = string.Format("{0} - {1}", iacfgFileName, frmMain_Text);            
        }

        /// <summary>
        /// Reloads _sourcePath into a fresh SelteRexModel2 that keeps only the previous log file
        /// name. _loadingDataFromFile stays set for the whole run and is cleared in finally, even
        /// when loading throws. A failed load still goes through the refresh steps below and throws
        /// only at the end, with the source path in the message.
        /// </summary>
        private void LoadFromFile(int idModel = -1)
        {
            _loadingDataFromFile = true;
            iosoDebug.WriteNewTimePoint(@"LoadFromFile. Start");
            try
            {
                string logFileNameTmp = _model.LogFileName;
                _model = new SelteRexModel2();
                _model.LogFileName = logFileNameTmp;
                int loadResult = LoadFromFile(_sourcePath, idModel);
                // This block is skipped for .apr projects, whose load result is 1.
                if (loadResult != 1)
                {//Если не загрузка проекта
                    if (_model.AlgorithmList.Count == 0)
                    {//Вариант когда загружается amdl
                        InitAlgorithms();
                    }
                    // calgs2 holds the groups that exist before the three updates and is assigned
                    // back after them. AlgorithmList therefore ends as this list, whatever those
                    // calls assign to it.
                    List<SelteRexModel.Algorithms> calgs2 = new List<SelteRexModel.Algorithms>();
                    calgs2.AddRange(_model.AlgorithmList);
                    UpdateTracksMinMax(true);
                    ResetXStepsEnabled(true);
                    ReinitEnabledInterpolationMethods();
                    _model.AlgorithmList = calgs2;
                    InitResearching();

                    // With rows but no current row, the first row is selected. Otherwise the
                    // change handler is called directly for the current row index, and that also
                    // covers an empty grid.
                    if (CurrentGrid.Rows.Count > 0 && CurrentRow == null)
                    {
                        CurrentRow = CurrentGrid.Rows[0];                        
                    }
                    else
                    {
                        onCurrentRowChanged(CurrentGrid, CurrentRowIndex);
                    }

                    ResetAlgorithmsChecked();

                    ResetToolStripsEnabled();
                    pbParamValGenerator.Enabled = ChartModeEnabled = nudHistoryLineAmount.Enabled = true; //если убрать замедляется dataGridParams перерисовка
                }
                UpdateHeaderCheckboxesAndTracks();
                ResetParamApprColsVisible();
                //
                lornetroTrackCtl.FreezeEvents(true);
                // The three freeze flags are saved, forced on while pending window messages are
                // processed, and then restored. While they are on, DrawInterpolatedData returns at
                // once for events queued during the load. Exceptions raised while those messages
                // are handled are dropped.
                bool loadingDataFromFile_freezeDrawInterpolatedData_tmp = _freezeDrawInterpolatedData;
                bool loadingDataFromFile_freezeChartCtlLineEvents_tmp = _freezeChartCtlLineEvents;
                bool loadingDataFromFile_freezeChartSettingsControlsEvents_tmp = _freezeChartSettingsControlsEvents;
                _freezeChartSettingsControlsEvents = _freezeChartCtlLineEvents = _freezeDrawInterpolatedData = true;
                try
                {
                    Application.DoEvents();
                }
                catch (Exception) { }
                _freezeDrawInterpolatedData = loadingDataFromFile_freezeDrawInterpolatedData_tmp;
                _freezeChartCtlLineEvents = loadingDataFromFile_freezeChartCtlLineEvents_tmp;
                _freezeChartSettingsControlsEvents = loadingDataFromFile_freezeChartSettingsControlsEvents_tmp;
                lornetroTrackCtl.FreezeEvents(false);
                //
                foreach (SelteRexModel.Algorithms algs in _model.AlgorithmList)
                {
                    // Interpolation runs at most once. The first checked group holding a checked
                    // algorithm that is not yet Prepared triggers InterpolateInternal, and the
                    // outer loop stops.
                    bool needInterpolate = false;
                    if (algs.Checked)
                    {
                        foreach (KeyValuePair<string, SelteRexModel.Algorithms.Algorithm> alg in algs)
                        {
                            needInterpolate = alg.Value.Checked && !alg.Value.Prepared;
                            if (needInterpolate) break;
                        }
                        if (needInterpolate)
                        {
                            InterpolateInternal(false, null, true, true);
                            break;
                        }
                    }
                }
                foreach (lornetroChartCtl c in chartUnion.Charts)
                {
                    c.UpdateGeneralPointsDrawStyle();
                    c.UpdateSelectedPointDrawStyle();
                }
                ResetToolStripsEnabled();
                pbResearchEnabledUpdate();
                UpdateStatDlg(false, false);
                iosoDebug.WriteNewTimePoint(@"LoadFromFile. Finish", 0, false, "   ");
                // Thrown only after the refresh steps above; LoadFile catches it and shows its
                // message.
                if (loadResult < 0)
                {
                    throw new Exception(string.Format(LoadFromFile_CannotLoad_Err_Msg, _sourcePath));
                }
            }
            catch (Exception exc) { throw exc; }
            finally
            {
                // Errors from the line-style reset are swallowed, so the loading flag below is
                // cleared even then.
                try { ResetInterpolationLineStyleInternal(); }
                catch (Exception) { }
                _loadingDataFromFile = false;
            }
        }

        /// <summary>
        /// Opens the recent-files key under the current user's registry hive with write access, and
        /// creates it when it does not exist. The key path is the application key name plus
        /// "\Reopen".
        /// </summary>
        private RegistryKey GetRegKeyReopens()
        {
            string keyPath =  Program.csRegKeyApprAppName + "\\Reopen";
            RegistryKey rkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyPath, true);
            if (rkey == null)
            {
                rkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath);
            }
            return rkey;
        }

        /// <summary>
        /// Reads every value of the recent-files key and returns the names as Key and the paths as
        /// Value, in the same order. The names are sorted first, so stored names file1 and file0
        /// come back as file0 and file1. When no key is given, the method opens it itself.
        /// </summary>
        private KeyValuePair<List<string>, List<string>> LoadReopens(RegistryKey reopenRegKey = null)
        {            
            if (reopenRegKey == null) reopenRegKey = GetRegKeyReopens();
            List<string> valueNames = new List<string>(reopenRegKey.GetValueNames());
            valueNames.Sort();
            List<string> values = new List<string>();
            foreach (string valueName in valueNames)
            {
                string value = (string)reopenRegKey.GetValue(valueName);
                values.Add(value);
            }
            return new KeyValuePair<List<string>, List<string>>(valueNames, values);
        }

        /// <summary>
        /// Rewrites the recent-files list. A path equal to newReopenPath, ignoring case, is
        /// removed, and a list of eight or more is cut to its first eight. The current _sourcePath
        /// is put in front, every old value name is deleted, and the values are written again as
        /// file0, file1 and so on. Example: with x.csv and y.csv stored and _sourcePath being
        /// y.csv, the key ends with file0 = y.csv and file1 = x.csv. The key is used with no null
        /// check.
        /// </summary>
        private void AppendReopens(string newReopenPath, KeyValuePair<List<string>, List<string>> reopens, RegistryKey reopenRegKey = null)
        {            
            string duplicatePath = null;
            foreach (string val in reopens.Value)
            {
                if (string.Compare(newReopenPath, val, true) == 0)
                {
                    duplicatePath = val;
                }
            }
            if (duplicatePath != null) reopens.Value.Remove(duplicatePath);
            //
            int maxReopens = 8;
            if (reopens.Value.Count >= maxReopens)
            {
                reopens.Value.RemoveRange(maxReopens, reopens.Value.Count - maxReopens);
                reopens.Key.RemoveRange(maxReopens, reopens.Value.Count - maxReopens);
            }
            
            reopens.Value.Insert(0, _sourcePath);

            foreach (string valueName in reopens.Key)
            {
                reopenRegKey.DeleteValue(valueName);
            }
            string rk = "file";
            for (int i = 0; i < reopens.Value.Count; i++)
            {
                string val = reopens.Value[i];
                reopenRegKey.SetValue(rk + i.ToString(), val);
            }
        }
        /// <summary>
        /// Opens the key when none is given. The list itself is read through LoadReopens without
        /// the key argument, so the key is opened a second time.
        /// </summary>
        private void AppendReopens(string newReopenPath, RegistryKey reopenRegKey = null)
        {
            if (reopenRegKey == null) reopenRegKey = GetRegKeyReopens();
            AppendReopens(newReopenPath, LoadReopens(), reopenRegKey);
        }
        /// <summary>
        /// Shows the data source dialog, filled with the current source, recent list, project,
        /// checked models, source type and options. On OK, the choices become the form's state, the
        /// export path is cleared, the data is reloaded and the path goes into the recent list; a
        /// cancelled dialog changes no fields. Any exception from the registry or from loading ends
        /// in an error box, and the recent list is then not updated.
        /// </summary>
        private void LoadFile()
        {
            GC.Collect();
            try
            {
                var rkey = GetRegKeyReopens();
                var reopens = LoadReopens(rkey);
                _dlgSelectDataSource.Reopens = reopens.Value;
                _dlgSelectDataSource.SourcePath = this._sourcePath;
                _dlgSelectDataSource.ProjInfo = this._projInfo;
                _dlgSelectDataSource.CheckedIosoModels = this._checkedIosoModels;
                _dlgSelectDataSource.IosoProjSrcType = this._iosoProjSrcType;
                _dlgSelectDataSource.UseSyntetics = _useSyntetics;
                _dlgSelectDataSource.UseOnlyOptimizedParams = _useOnlyOptimizedParams;

                DialogResult rs = _dlgSelectDataSource.ShowDialog(this);

                // Set after the dialog has been shown, so later openings use the location it last
                // had instead of the default placement.
                _dlgSelectDataSource.StartPosition = FormStartPosition.Manual;                
                if (System.Windows.Forms.DialogResult.OK != rs) return;
                // Chained assignment: newReopenPath and _sourcePath both take the path chosen in
                // the dialog.
                string newReopenPath = 
                    _sourcePath = _dlgSelectDataSource.SourcePath;
                _exportPath = null;
                _projInfo = _dlgSelectDataSource.ProjInfo;
                _checkedIosoModels = _dlgSelectDataSource.CheckedIosoModels;
                _iosoProjSrcType = _dlgSelectDataSource.IosoProjSrcType;
                _useSyntetics = _dlgSelectDataSource.UseSyntetics;
                _useOnlyOptimizedParams = _dlgSelectDataSource.UseOnlyOptimizedParams;
                LoadFromFile();
                AppendReopens(newReopenPath, reopens, rkey);
            }
            catch (Exception exc)
            {
                MessageBox.Show(this, string.Format(LoadFromFile_Err_Msg, exc.Message), frmMain_Text + ". " + 
                    LoadFromFile_Err_Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            GC.Collect();
        }

        /// <summary>
        /// Turns a global parameter index into a grid column index by treating it as an output
        /// ordinal counted after the inputs. When no output column has that ordinal, the first
        /// output column is used instead. Example: with 4 inputs, global index 6 gives output
        /// ordinal 2.
        /// </summary>
        private int DrawInterpolatedData_GetOutColIndex(int outParamGlobalIndex, int inParamCount)
        {
            DataGridViewColumn outColumn = ParamCol(iosoDataGridViewColumnType.Output, (outParamGlobalIndex - inParamCount));
            if (outColumn == null)
                outColumn = ParamCol(iosoDataGridViewColumnType.Output, 0);
            return outColumn.Index;
        }

        /// <summary>
        /// Draws the interpolation on chartCtl from the grid of the selected tab. Nothing is drawn
        /// while drawing is frozen, when there is no chart, or when there are no input parameters.
        /// The axis choices of both chartCtl and the union's selected chart must map to columns; if
        /// either fails, the determination coefficients on all algorithm checkboxes are cleared.
        /// </summary>
        private void DrawInterpolatedData(int inParamCount, int leftColsCount, lornetroChartCtl chartCtl)
        {
            if (_freezeDrawInterpolatedData) return;
            if (chartCtl == null) return;
            if (inParamCount == 0) return;
            //
            int selectedParamColIndexX, selectedParamColIndexY;
            bool reverseAxises;
            //
            if (!DrawInterpolatedData_CorrectParamIndexes(inParamCount, leftColsCount, chartCtl,
                out selectedParamColIndexX, out selectedParamColIndexY, out reverseAxises))
            {
                DropCoeffDeterm();
                return;
            }
            int selectedParamColIndexX2, selectedParamColIndexY2;
            bool reverseAxises2;
            if (!DrawInterpolatedData_CorrectParamIndexes(inParamCount, leftColsCount, chartUnion.Selected,
                out selectedParamColIndexX2, out selectedParamColIndexY2, out reverseAxises2))
            {
                DropCoeffDeterm();
                return;
            }

            // Data is collected for the Y column from visible rows only, taken from dgParametric
            // unless the model tab is selected.
            List<int> selectedModelRowsIndex = SelectedParamColIndexes();
            DataGridView srcDataGrid = (tabGrids.SelectedTab != pageModel) ? dgParametric : dgModel;
            List<DataArrayPoint> data = GetCheckedParamsDataAndCallNumbers(srcDataGrid, selectedParamColIndexY, RowCollectVisibilityModes.VisibleOnly);
            chartCtl.SetRedraw(false);
            Exception _exc = null;
            try
            {                
                DrawInterpolatedData(chartCtl,
                    selectedParamColIndexX, selectedParamColIndexX2,
                    selectedParamColIndexY,
                    selectedModelRowsIndex,
                    data,
                    reverseAxises);                                        
                ResetChartAreaMixMax(chartCtl);
            }
            catch (Exception ex) { _exc = ex; }
            finally { chartCtl.SetRedraw(true); } //310115 перенес finally перед выдачей exception
            if (_exc != null) throw _exc;
        }



        /// <summary>
        /// Maps a chart's X and Y choices, which are global indexes with inputs before outputs, to
        /// grid column indexes, and reports whether the axes are swapped. An error item on one axis
        /// gives X = -1, with Y set to the other axis's output column. An input paired with an
        /// output puts the input on X, swapping when the input was chosen for Y. Two outputs keep
        /// their order, and two inputs return false. Example: with 3 inputs, leftColsCount 2, X = 1
        /// and Y = 4, X becomes column 3 and Y the column of output ordinal 1.
        /// </summary>
        private bool DrawInterpolatedData_CorrectParamIndexes(int inParamCount, int leftColsCount, lornetroChartCtl chartCtl,
            out int selectedParamColIndexX, out int selectedParamColIndexY, out bool reverseAxises)
        {
            int selectedItemsParamIndexX_ = chartCtl.Settings.ParamIndexX;
            int selectedItemsParamIndexY_ = chartCtl.Settings.ParamIndexY;
            bool selectedItemsParamIndexX_IsError = IsErrorItemGlobalIndex(selectedItemsParamIndexX_);
            bool selectedItemsParamIndexY_IsError = IsErrorItemGlobalIndex(selectedItemsParamIndexY_);
            if (selectedItemsParamIndexX_IsError)
            {
                reverseAxises = true;
                selectedParamColIndexX = -1;
                selectedParamColIndexY = DrawInterpolatedData_GetOutColIndex(selectedItemsParamIndexY_, inParamCount);
            }
            else if (selectedItemsParamIndexY_IsError)
            {
                reverseAxises = false;
                selectedParamColIndexX = -1;
                selectedParamColIndexY = DrawInterpolatedData_GetOutColIndex(selectedItemsParamIndexX_, inParamCount);
            }
            else if ((selectedItemsParamIndexY_ >= inParamCount) && (selectedItemsParamIndexX_ < inParamCount))
            {
                reverseAxises = false;
                selectedParamColIndexX = IsNumberItemGlobalIndex(selectedItemsParamIndexX_) ? 0 : (selectedItemsParamIndexX_ + leftColsCount);
                selectedParamColIndexY = DrawInterpolatedData_GetOutColIndex(selectedItemsParamIndexY_, inParamCount);
            }
            else if ((selectedItemsParamIndexX_ >= inParamCount) && (selectedItemsParamIndexY_ < inParamCount))
            {
                reverseAxises = true;
                selectedParamColIndexX = IsNumberItemGlobalIndex(selectedItemsParamIndexY_) ? 0 : (selectedItemsParamIndexY_ + leftColsCount);
                selectedParamColIndexY = DrawInterpolatedData_GetOutColIndex(selectedItemsParamIndexX_, inParamCount);
            }
            else if ((selectedItemsParamIndexY_ >= inParamCount) && (selectedItemsParamIndexX_ >= inParamCount))
            {
                reverseAxises = false;
                selectedParamColIndexX = DrawInterpolatedData_GetOutColIndex(selectedItemsParamIndexX_, inParamCount);
                selectedParamColIndexY = DrawInterpolatedData_GetOutColIndex(selectedItemsParamIndexY_, inParamCount);
            }
            else
            {
                selectedParamColIndexX = selectedParamColIndexY = -1;
                reverseAxises = false;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Clears the coefficient of determination on every algorithm checkbox by passing null.
        /// </summary>
        private void DropCoeffDeterm()
        {
            List<iosoCheckCtl> algsChB = AlgorithmsControls(false, false);
            foreach (iosoCheckCtl alg in algsChB)
            {
                SetCoeffDeterm(alg, null);
            }
        }

    }
}
