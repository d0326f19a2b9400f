/*
 * Handles the research dialog (extrema and Pareto search), the user-defined algorithm dialog, the
 * form's load, show and close events, and the clicks on the algorithm controls. Researched points
 * move from calc points to full input vectors and then into rows of the parametric grid:
 * CreateTracksMap runs first, then AddAlgResCalcPointsToInParamsList, then AppendRowsToParametric.
 * Most handlers save the shared _waiting flag, set it while they work and restore it in finally,
 * and closing is refused while it is set. A single _dlgResearching instance is kept across calls,
 * and its earlier project is reused when the parameter names still match.
 * _extremaResearchingResults and _paretoResearchingResults hold per-algorithm results and are
 * rebuilt or cleared by InitResearching.
 */
namespace SelteRex {
    using System;
    using System.Collections.Generic;
    using static CalraTo.SelteRexModel.MuiConst;
    using nmMUI;
    using CalraTo;
    using System.Windows.Forms;
    using System.Linq;
    using System.IO;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using static CalraTo.SelteRexModel;
    using nmWinControls;
    using System.Security;
    using nmProjInfo;
    using static SelteRex.lornetroResearchExtremaCtl;
    using static CalraTo.SelteRexModel.Algorithms;
    using nmShared;
    using nmMUISupport = nmMUI.nmMUISupport;
    using static nmMUI.nmMUISupport;
    using SelteRex.Properties;
    using System.Drawing;
    using nmSharedConst;
    using static nmRegMUIConst.nmMUIConst;

    public partial class frmMain : Form {
        /// <summary>
        /// Prepares the user-defined algorithms for the range of the first input column and redraws
        /// the chart, then opens the modal properties dialog. The dialog gets Columns while its
        /// events index ParamNames, so the code relies on both lists, fetched with the same flags,
        /// lining up index for index.
        /// </summary>
        private void ShowAlgUserDefinedPropsDlg() {
            var Columns = GetParamsColumns(true, false, true);
            var ParamNames = GetParamsNames(true, false, true);

            var SelectedParamIndex = FindSelectedParamIndex(ParamNames);
            // A negative index (nothing selected) falls back to the first parameter.
            if (SelectedParamIndex < 0) SelectedParamIndex = 0;

            // Calculate range
            var Cin = GetParamsColumns(true, true, false);
            double rangeMin, rangeMax;
            // Only the first column of Cin sets the range, and an empty Cin makes Cin[0] throw
            // before any dialog appears.
            CalcColMinMax(Cin[0].Index, out rangeMin, out rangeMax);

            // The algorithms are refilled and drawn before the dialog opens, so the chart already
            // shows their current result while the user edits.
            PrepareUserDefinedAlgs(Columns, rangeMin, rangeMax);
            FillApprCols(Approximator.Algorithm_UserDefined_Name);
            DrawInterpolatedData(false, false);

            using (var dlg = new dlgAlgUserDefinedProps(_model, Columns, SelectedParamIndex, rangeMin, rangeMax)) {
                dlg.Icon = Icon;
                // The handler writes to the captured local SelectedParamIndex, so each later event
                // takes the previous choice as its old name. Whichever axis combobox shows the old
                // name switches to the new one. If neither does, Y is switched. Example: X shows
                // "a", Y shows "b", old "b", new "c": only Y becomes "c".
                dlg.SelectedParameterChanged += (sender, e) => {
                    try {
                        var oldAppliedName = ParamNames[SelectedParamIndex];
                        SelectedParamIndex = dlg.SelectedParamIndex;
                        var newAppliedName = ParamNames[SelectedParamIndex];
                        bool apply = false, applied2 = false;
                        if ((apply = cmbParamX.SelectedItem.ToString() == oldAppliedName))
                            cmbParamX.SelectedIndex = cmbParamX.FindString(newAppliedName);
                        if ((applied2 = cmbParamY.SelectedItem.ToString() == oldAppliedName))
                            cmbParamY.SelectedIndex = cmbParamY.FindString(newAppliedName);
                        if (!apply && !applied2) cmbParamY.SelectedIndex = cmbParamY.FindString(newAppliedName);
                    }
                    catch (Exception ex) {
                        throw ex;
                    }
                };
                // Each recalculation request from the dialog refills the user-defined columns and
                // redraws with the second flag set.
                dlg.NeedRecalculation += (sender, e) => {
                    FillApprCols(Approximator.Algorithm_UserDefined_Name);
                    DrawInterpolatedData(false, true);
                };
                // The dialog is modal, and the using block disposes it with its two handlers once
                // it closes.
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Gathers the input ranges and the selected output index, builds a project from the model
        /// grid, and builds a second analysis project only when the model grid is not the current
        /// grid. It then feeds them to the one reused research dialog.
        /// </summary>
        private void ShowResearchingDlg() {
            int altSelectedOutParamIndex;
            List<Parameter> altInParams;
            bool initParamNamesChanged;
            GetExtremaInitData(dgModel, out altSelectedOutParamIndex, out altInParams, out initParamNamesChanged);

            var proj = CreateProjectTaskProtocol(dgModel, false);
            var projAnalysis = dgModel == CurrentGrid ? null : CreateProjectTaskProtocol(dgParametric, false);
            // Handlers are attached only when the instance is created, so repeated calls never
            // subscribe twice.
            if (_dlgResearching == null) {
                _dlgResearching = new dlgResearching();
                _dlgResearching.NeedReset += _dlgResearching_NeedReset;
                _dlgResearching.ResearchedExtrema += _dlgResearching_ResearchedExtrema;
                _dlgResearching.ResearchedPareto += _dlgResearching_ResearchedPareto;
            }
            else {
                // A reset is needed when no earlier project or selected task is stored. Otherwise
                // the earlier and fresh input names are compared by count and then position by
                // position. Example: ["x","y"] against ["y","x"] needs a reset.
                var needReset = _dlgResearching.ParetoProjModel == null || _dlgResearching.ParetoProjModel.Tasks.SelectedTask == null;
                if (!needReset) {
                    var paramNames1 = nmProjInfoHelper.GetParamNames(_dlgResearching.ParetoProjModel, true, false, true, false, null);
                    var paramNames2 = nmProjInfoHelper.GetParamNames(proj, true, false, true, false, null);
                    needReset = paramNames1.Count != paramNames2.Count;
                    if (!needReset) {
                        for (var x = 0; x < paramNames1.Count; x++) {
                            // The assignment inside the condition records the mismatch and the
                            // loop stops at the first differing name.
                            if (needReset = paramNames1[x] != paramNames2[x]) break;
                        }
                    }
                }
                // With matching names, the stored projects and ExtremaInParams replace the fresh
                // ones, so the settings made earlier in the dialog carry over and only the calc
                // protocols are refreshed.
                if (!needReset) {
                    // Возвращенный в результате расчета ProjModel может не совпадать с proj, 
                    // т.к. нетребуемые точки удаляются из контейнера CalcProtocol
                    _dlgResearching.ParetoProjModel.Tasks.SelectedTask.CalcProtocol = proj.Tasks.SelectedTask.CalcProtocol;
                    if (projAnalysis != null && _dlgResearching.ParetoProjAnalysis != null && _dlgResearching.ParetoProjAnalysis.Tasks.SelectedTask != null) {
                        // Результаты выполнения полиномами могут не совпадать по размеру с результатами полиномов,
                        // рассчитанными ранее для родительской области
                        _dlgResearching.ParetoProjAnalysis.Tasks.SelectedTask.CalcProtocol = projAnalysis.Tasks.SelectedTask.CalcProtocol;
                    }
                    proj = _dlgResearching.ParetoProjModel;
                    projAnalysis = _dlgResearching.ParetoProjAnalysis;
                    altInParams = _dlgResearching.ExtremaInParams;
                }
            }
            // When SetData refuses the data, both the extrema and Pareto "disabled" messages
            // appear together and the dialog is not shown. StartPosition becomes Manual after the
            // first showing, so later showings of this instance use its last location.
            if (!_dlgResearching.SetData(altInParams, altSelectedOutParamIndex, proj, projAnalysis)) {
                nmMessageBox.ShowWarning(Approximator.ResearchExtremaDisabled_Msg + "\r\n\r\n" + Approximator.ResearchParetoDisabled_Msg);
            }else{ 
                _dlgResearching.ShowDialog();
                _dlgResearching.StartPosition = FormStartPosition.Manual;
            }
        }

        /// <summary>
        /// Извлекает исходные данные для инициализации диалога Поиск экстремума
        /// </summary>
        private bool GetExtremaInitData(DataGridView grid, out int selectedOutParamIndex, out List<Parameter> inParams, out bool inParamNamesChanged) {
            // Every path returns true. The useful results are the three out parameters.
            inParamNamesChanged = false;
            inParams = new List<Parameter>();

            // Индекс выбранного выходного параметра
            var outParamNames = GetParamsNames(false, false, true);
            selectedOutParamIndex = FindSelectedParamIndex(outParamNames);

            // Извлечение имен входных параметров
            var inParamNames = GetParamsNames(true, true, false);
            // Индекс выбранного входного параметра
            var selectedInParamIndex = FindSelectedParamIndex(inParamNames);

            // The name-changed flag comes from the overload below, which also fills inParams.
            inParamNamesChanged = GetExtremaInitData(grid, inParams, inParamNames, selectedInParamIndex);
            return true;
        }

        /// <summary>
        /// Извлекает исходные данные для инициализации диалога Поиск экстремума
        /// </summary>
        private bool GetExtremaInitData(DataGridView grid, List<Parameter> inParams, List<string> inParamNames, int selectedInParamIndex) {
            // Индексы выбранных таблицей входных параметров
            var selectedInParamColsIndexes = GetParamsColIndexes(true, true, false);
            // Значения выбранных таблицей входных параметров
            var inParamsVectors = GetInParamsValues(grid, selectedInParamColsIndexes);

            // Входные переменные
            var inParamNamesChanged = _dlgResearching == null || _dlgResearching.ExtremaInParams == null || _dlgResearching.ExtremaInParams.Count != inParamNames.Count;
            // The flag starts true when there is no dialog, no stored inputs, or a different
            // count. Otherwise each name is compared with the stored one at the same position, and
            // the equal counts keep that index in range.
            for (var n = 0; n < inParamNames.Count; n++) {
                var param = new Parameter();
                param.Name = inParamNames[n];
                if (!inParamNamesChanged) inParamNamesChanged = param.Name != _dlgResearching.ExtremaInParams[n].Name;
                // Min and Max are taken over column n of the selected rows' input vectors.
                CalraTo.Utils.CalcMinMax(inParamsVectors, n, out param.Min, out param.Max);
                param.IsVariable = param.Min != param.Max;
                // A constant column gets 0 steps. With several inputs each variable one gets 100
                // steps, and with a single input the X steps control sets the count. Example:
                // ranges [0,10] and [5,5] give 100 and 0 steps.
                param.Steps = param.Min == param.Max ? 0 : inParamNames.Count > 1 ? 100 : (int)nudXSteps.Value;
                // The track is looked up by the grid column index at position n, so
                // selectedInParamColsIndexes must align with inParamNames.
                var track = GetTrack(selectedInParamColsIndexes[n]);
                // A variable input starts at its rounded midpoint (0..10 gives 5). A constant one
                // starts at its track's current value.
                param.ConstVal = param.IsVariable ? Utils.SmartRound((param.Max + param.Min) / 2, 999, 4) : track.Value;
                inParams.Add(param);
            }
            return inParamNamesChanged;
        }

        /// <summary>
        /// trackVals gets the value of every isoline track in order, and map gets the positions of
        /// the enabled ones only. Example: values [1,2,3] with tracks 0 and 2 enabled give map
        /// [0,2].
        /// </summary>
        private void CreateTracksMap(out List<double> trackVals, out List<int> map) {
            trackVals = new List<double>();
            map = new List<int>();
            var isoTracks = GetTracks(false);
            for (var n = 0; n < isoTracks.Count; n++) {
                var track = isoTracks[n];
                if (track.Enabled) map.Add(n);
                trackVals.Add(track.Value);
            }
        }

        /// <summary>
        /// Each calc point becomes a full-length vector: a copy of all track values whose enabled
        /// positions are overwritten by Xs in order. Example: trackVals [1,2,3], map [0,2], Xs
        /// [7,9] give [7,2,9]. Xs must hold at least map.Count values.
        /// </summary>
        private static void AddAlgResCalcPointsToInParamsList(List<List<double>> lstVectors, List<double> trackVals, List<int> map, List<CalcPoint> calcPoints) {
            foreach (var calcPoint in calcPoints) {
                var vector = new List<double>(trackVals);
                for (var i = 0; i < map.Count; i++) {
                    vector[map[i]] = calcPoint.Xs[i];
                }
                lstVectors.Add(vector);
            }
        }
        /// <summary>
        /// Same as the overload above, but the values come from the protocol's InParams. Each boxed
        /// element is unboxed straight to double, so an element boxed as any other numeric type
        /// throws InvalidCastException.
        /// </summary>
        private static void AddAlgResCalcPointsToInParamsList(List<List<double>> lstVectors, List<double> trackVals, List<int> map, List<nmCalcProtocolPoint> calcPoints) {
            foreach (var calcPoint in calcPoints) {
                var vector = new List<double>(trackVals);
                for (var i = 0; i < map.Count; i++) {
                    vector[map[i]] = (double)((object[])calcPoint.Protocol.InParams)[i];
                }
                lstVectors.Add(vector);
            }
        }

        /// <summary>
        /// Each vector is copied into an array sized to the non-fixed columns, and the trailing
        /// cells are padded with NaN. Example: 5 columns and [a,b,c] give [a,b,c,NaN,NaN]. A vector
        /// longer than the column count throws IndexOutOfRangeException.
        /// </summary>
        private void AppendRowsToParametric(List<List<double>> lstVectors) {
            var visibleCols = dgParametric.Columns.Count - GetFixedColsCount();
            for (var n = 0; n < lstVectors.Count; n++) {
                var vector = new double[visibleCols];
                var lst = lstVectors[n];
                for (var n1 = 0; n1 < lst.Count; n1++) vector[n1] = lst[n1];
                for (var n1 = lst.Count; n1 < visibleCols; n1++) vector[n1] = Double.NaN;
                AppendRow(dgParametric, vector, false, false, true);
            }
            // Interpolation and the UI refresh run once after all rows are appended, not per row.
            // The approximation columns of the parametric grid are filled explicitly only when it
            // is not the current grid.
            InterpolateInternal(false, null, true, true);
            if (dgParametric != CurrentGrid) FillApprCols(dgParametric);
            UpdateTracksMinMax(false);
            UpdateCheckBoxColumnState();
            UpdateStatusBarLinesCount();
            GraphTracksUpdate();
            ResetColFormats(dgParametric);
            ResetInterpolationLineStyleInternal();
        }

        /// <summary>
        /// Resets the column formats of the model and parametric grids.
        /// </summary>
        private void ResetColFormats() {
            ResetColFormats(dgModel);
            ResetColFormats(dgParametric);
        }

        /// <summary>
        /// The button captions depend on an exact match of the current culture name with "ru-RU".
        /// Any other culture gets the English words.
        /// </summary>
        private static void LocalYesNoCancel(out string yes, out string no, out string cancel) {
            var loCultureInfo2 = System.Globalization.CultureInfo.CurrentCulture.ToString();
            if (loCultureInfo2 == "ru-RU") {
                yes = "Да";
                no = "Нет";
                cancel = "Отмена";
            }
            else {
                yes = "Yes";
                no = "No";
                cancel = "Cancel";
            }
        }

        /// <summary>
        /// Builds one dictionary per entry of AlgorithmList, in the same order, each holding a
        /// fresh AlgResult per algorithm under that algorithm's key. Results from any earlier run
        /// are dropped.
        /// </summary>
        void InitExtremaResearchingResults() {
            _extremaResearchingResults.Clear();
            for (var i = 0; i < _model.AlgorithmList.Count; i++) {
                var dic = new Dictionary<string, AlgResult>();
                _extremaResearchingResults.Add(dic);
                foreach (var kv in _model.AlgorithmList[i]) {
                    var key = kv.Key;
                    var alg = kv.Value;
                    dic.Add(key, new AlgResult(alg));
                }
            }
        }

        /// <summary>
        /// Ensures a "Base" list and one list per algorithm control name exist. Existing lists are
        /// cleared rather than replaced, so anything holding them keeps the same object. Entries
        /// for names no longer present stay as they are.
        /// </summary>
        void InitParetoResearchingResults() {
            if (!_paretoResearchingResults.ContainsKey("Base")) _paretoResearchingResults.Add("Base", new List<nmCalcProtocolPoint>());
            else _paretoResearchingResults["Base"].Clear();
            var algCtls = AlgorithmsControls(false, false);
            foreach (var algCtl in algCtls) {
                var name = AlgName(algCtl);
                if (!_paretoResearchingResults.ContainsKey(name)) _paretoResearchingResults.Add(name, new List<nmCalcProtocolPoint>());
                else _paretoResearchingResults[name].Clear();
            }
        }

        /// <summary>
        /// Clears both result stores and then the research dialog's data, if the dialog exists yet.
        /// </summary>
        private void InitResearching() {
            InitExtremaResearchingResults();
            InitParetoResearchingResults();
            if (_dlgResearching != null) _dlgResearching.ClearData();
        }

        /// <summary>
        /// On Yes, if the parametric grid already has rows, the user chooses whether to clear them,
        /// and answering No appends to the existing rows. Any other result swaps in an empty list,
        /// so only the refresh steps of AppendRowsToParametric run.
        /// </summary>
        void AddResearchingResultToParametric(List<List<double>> lstVectors, DialogResult dr) {
            var yes = DialogResult.Yes == dr;
            if (yes) {
                if (dgParametric.Rows.Count > 0) {
                    dr = nmMessageBox.ShowQuestionYesNo(Approximator.ResearchCompletedAnalysisExists_Msg);
                    if (DialogResult.Yes == dr) dgParametric.Rows.Clear();
                }
            }
            else lstVectors = new List<List<double>>();
            AppendRowsToParametric(lstVectors);
        }

        /// <summary>
        /// Builds a project with one selected task and turns each row protocol of the grid into a
        /// calc point of that task, with iteration 1 and a call index counting from 1. Any
        /// exception is logged and null is returned.
        /// </summary>
        private nmProjInfoCls CreateProjectTaskProtocol(DataGridView grid, bool showAppr) {
            try {
                var proj = CreateLornetroProject(false, false, true, showAppr, false);
                proj.Type = nmProjDataExchangeType.ePROJ;
                var projTask = proj.CreateNewTask("Task", "");
                proj.Type = nmProjDataExchangeType.ePOPM;
                proj.SynchFileParamStringID();
                proj.Tasks.Selected = 0;
                List<DataGridViewColumn> foutCalcProtocolPoint, finCalcProtocolPoint;
                CollectColumns(grid, false, false, true, true, showAppr, out foutCalcProtocolPoint, out finCalcProtocolPoint);
                var protocol = GetProtocol(grid, foutCalcProtocolPoint, finCalcProtocolPoint);
                for (var n = 0; n < protocol.Count; n++) {
                    var calc = new nmCalcProtocolPoint();
                    calc.Protocol = protocol[n];
                    calc.TaskRefID = projTask.ID;
                    calc.IterationIndex = 1;
                    calc.CallIndex = n + 1;
                    projTask.CalcProtocol.Add(calc);
                }
                return proj;
            }
            catch (Exception ex) {
                AddToLog("CreateProjectTaskProtocol", ex);
                return null;
            }
        }

        /// <summary>
        /// The flag makes a nested call, made while this one runs, return at once. The menu item
        /// and the toolbar button get the same image and checked state. Redraw, cursor, _waiting
        /// and the flag are restored in finally, even after a logged exception.
        /// </summary>
        private void UncheckedParamsVisibleCheckedChanged(bool check) {
            if (_uncheckedParamsVisibleCheckedChanged_called) return;
            _uncheckedParamsVisibleCheckedChanged_called = true;
            var waiting = _waiting;
            _waiting = true;
            var oldCursor = Cursor;
            try {
                SetRedraw(false);
                Cursor = Cursors.WaitCursor;
                var mni = mniGridsUncheckedParamsVisible;
                var ts = tsUncheckedParamsVisible;

                var img = check ? Resources.UncheckedParamsVisible : Resources.UncheckedParamsInvisible;
                ts.Image = mni.Image = img;
                mniGridsUncheckedParamsVisible.Checked = tsUncheckedParamsVisible.Checked = check;

                UncheckedParametersVisibilityReset(true);
            }
            catch (Exception ex) {
                AddToLog("UncheckedParamsVisibleCheckedChanged", ex);
            }
            finally {
                SetRedraw(true);
                Cursor = oldCursor;
                _waiting = waiting;
                _uncheckedParamsVisibleCheckedChanged_called = false;
            }

        }
        /// <summary>
        /// Sets the thread's number decimal separator before anything else is built. Checked cell
        /// styles take the grid background and unchecked ones take WhiteSmoke. Inputs use the
        /// independent-parameter color, and outputs and syn columns use the objective color.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e) {
            try {
                CalraTo.Utils.ResetThreadNumberDecimalSeparator();
                ClearGUI();
                InitAlgCtls();
                var backColor = Color.WhiteSmoke;

                #region inparam
                DataGridViewCellStyle_ParamIn_Checked.BackColor = dgModel.BackgroundColor;
                DataGridViewCellStyle_ParamIn_Checked.ForeColor = iosoColor.ForeParamIndependent;

                DataGridViewCellStyle_ParamIn_Unchecked.BackColor = backColor;
                DataGridViewCellStyle_ParamIn_Unchecked.ForeColor = iosoColor.ForeParamIndependent;
                #endregion inparam

                #region outparam
                DataGridViewCellStyle_ParamOut_Checked.BackColor = dgModel.BackgroundColor;
                DataGridViewCellStyle_ParamOut_Checked.ForeColor = iosoColor.ForeParamObjective;

                DataGridViewCellStyle_ParamOut_Unchecked.BackColor = backColor;
                DataGridViewCellStyle_ParamOut_Unchecked.ForeColor = iosoColor.ForeParamObjective;
                #endregion outparam

                #region synparam
                DataGridViewCellStyle_ParamSyn_Checked.BackColor = dgModel.BackgroundColor;
                DataGridViewCellStyle_ParamSyn_Checked.ForeColor = iosoColor.ForeParamObjective;

                DataGridViewCellStyle_ParamSyn_Unchecked.BackColor = backColor;
                DataGridViewCellStyle_ParamSyn_Unchecked.ForeColor = iosoColor.ForeParamObjective;
                #endregion synparam

                DataGridViewCellStyle_ParamOutApproximation.ForeColor = DataGridViewCellStyle_ParamOutApproximation2.ForeColor = ParamOutApproximationForeColor_ValueError;

                var fmt = nmVariantHelper.F17;
                // All eight parameter cell styles and both approximation styles share the one F17
                // format.
                DataGridViewCellStyle_ParamOutApproximation.Format = DataGridViewCellStyle_ParamOutApproximation2.Format = DataGridViewCellStyle_ParamSyn_Unchecked.Format = DataGridViewCellStyle_ParamSyn_Checked.Format = DataGridViewCellStyle_ParamOut_Unchecked.Format = DataGridViewCellStyle_ParamOut_Checked.Format = DataGridViewCellStyle_ParamIn_Unchecked.Format = DataGridViewCellStyle_ParamIn_Checked.Format = fmt;

                _dlgStat.InParamBackColor = DataGridViewCellStyle_ParamIn_Checked.BackColor;
                _dlgStat.OutParamBackColor = DataGridViewCellStyle_ParamOut_Checked.BackColor;
                LoadLornetroDefaultProjSettings();
                LoadDefaultGUISettings();
                ReinitEnabledInterpolationMethods();
                _iosoProjSrcType = IosoProjSrcTypes.Undefined;
                AutosizeCombobox(cmbLang, true, 6);
                AutosizeCombobox(cmbApprDataShowType, true, -10);
                AutosizeCombobox(cmbAutoAxises, false, 16);
                while (cmbParamX.Height < pbExchangeXY.Height - 2) cmbParamX.ItemHeight += 1;
                cmbParamY.ItemHeight = cmbParamX.ItemHeight;

                // _formLoaded is set before the command line runs, and _inited is set in finally
                // whether loading succeeded or threw.
                _formLoaded = true;
                if (!ExecCommandLine(_args)) {
                    Application.Exit();
                    // Mono's Application.Run goes on waiting after an Exit called in Load.
                    Environment.Exit(0);
                    return;
                }
                // The chart and timer handlers are attached only after the command line succeeds.
                // The scroll timer fires every 500 ms.
                chartUnion.SelectedChanged += chartUnion_SelectedChanged;
                _timerScroll.Elapsed += _timerScroll_Elapsed;
                _timerScroll.Interval = 500;
                if (_model.Mode == Modes.Remote)
                    _model.Start(false);
            }
            catch (Exception) {
                return;
            }
            finally {
                _inited = true;
            }
        }
        /// <summary>
        /// Closing is cancelled while a handler has _waiting set. Otherwise track control events
        /// are frozen before the form goes away.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e) {
            e.Cancel = false;
            if (_waiting) {
                e.Cancel = true;
                return;
            }
            lornetroTrackCtl.FreezeEvents(true);
        }
        /// <summary>
        /// Stops the scroll timer, sets the row-enter and two track flags to true, and stops the
        /// model in remote mode.
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e) {
            _timerScroll.Stop();
            _noHandled_rowEnter = _ignoreTrackValueChangedEventHandler = _track_CheckedChanged_Ignore = true;
            if(_model.Mode == Modes.Remote) _model.Stop();
        }
        /// <summary>
        /// Loads the start-up file only when the source type is still Undefined and the path names
        /// an existing file with one of three project extensions, matched case-insensitively.
        /// Errors from this step are swallowed.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e) {
            try {
                if (!String.IsNullOrWhiteSpace(_sourcePath) && File.Exists(_sourcePath)) {
                    var ext = Path.GetExtension(_sourcePath);
                    if (_iosoProjSrcType == IosoProjSrcTypes.Undefined) {
                        if (ext.Equals(".opm", StringComparison.InvariantCultureIgnoreCase) ||
                            ext.Equals(".popm", StringComparison.InvariantCultureIgnoreCase) ||
                            ext.Equals(".opmx", StringComparison.InvariantCultureIgnoreCase)) {
                            _iosoProjSrcType = IosoProjSrcTypes.FullProtocol;
                            LoadFile();
                        }
                    }
                }
            }
            catch (Exception) { }

            // Any exception while creating or calling the license object shows the COM check
            // error. The call's result is not used.
            try {
                var obj = new nmOptimizerLib.nmLicenseManagment();
                obj.DecodeApproximationData(new Byte[1024]);
            }
            catch (Exception) {
                nmMessageBox.ShowError(this, Approximator.CheckComObjectErr_Msg, Approximator.CheckComObjectErr_Caption);
            }
            // The statistics dialog is refreshed only when input columns exist.
            if (GetInParamColsCount(false, false) > 0) UpdateStatDlg(false, false);
        }
        /// <summary>
        /// Ignored while busy. The three spline algorithms and controls without a Tag have no
        /// settings dialog. An RBF algorithm opens the RBF dialog for the same-named algorithm of
        /// the first checked approximator. Any other algorithm opens the generic dialog with Apply
        /// enabled, and only if UpdatedlgAlgProperties succeeds.
        /// </summary>
        private void ctlAlgs_SettingsClick(object sender, EventArgs e) {
            if (_waiting) return;
            var waiting = _waiting;
            _waiting = true;
            try {
                var ctl = (iosoCheckCtl)sender;
                var txt = ctl.Text;
                if (Approximator.Algorithm_LinearSpline_Name == txt ||
                    Approximator.Algorithm_CatmullRomSpline == txt ||
                    Approximator.Algorithm_AkimaSpline_Name == txt) return;
                if (ctl.Tag == null) return;
                var alg = (Algorithm)ctl.Tag;
                if (alg is Rbf) {
                    foreach (var approximator in _model.AlgorithmList) {
                        if (approximator.Checked) {
                            var rbfAlgorithm = (Rbf)approximator[alg.Name];
                            ShowRbfPropsDlg(rbfAlgorithm);
                            break;
                        }
                    }
                }
                else {
                    var setter = _dlgAlgProperties.Text = Approximator.frmThirdPartyAlgSettings_Text;
                    _dlgAlgProperties.ExtendedOptions |= dlgAlgProps.Options.Apply;
                    if (!UpdatedlgAlgProperties(ctl, false)) return;
                    _dlgAlgProperties.ShowDialog(this);
                    _dlgAlgProperties.StartPosition = FormStartPosition.Manual;
                }
            }
            catch (Exception) {
                return;
            }
            finally { _waiting = waiting; }
        }
        /// <summary>
        /// Only the checked user-defined or polynomial controls open their dialogs, and other
        /// controls are ignored.
        /// </summary>
        private void ctlAlgs_FunctionsClick(object sender, EventArgs e) {
            var ctl = ((iosoCheckCtl)sender);
            if (ctl == ctlAlgUserDefined) {
                if (!ctl.Checked) return;
                ShowAlgUserDefinedPropsDlg();
            }
            else if (ctl == ctlAlgPolynomialFit || ctl == ctlAlgPolynomial) {
                if (!ctl.Checked) return;
                var alg = (Algorithm)ctl.Tag;
                ShowAlgToPowDlg(alg);
            }
        }

        /// <summary>
        /// Applies the settings stored in _algPropertiesOnApplyObject when the dialog's Apply is
        /// pressed. Exceptions are swallowed and _waiting is restored.
        /// </summary>
        private void _dlgAlgProperties_OnApply(object sender, EventArgs e) {
            var waiting = _waiting;
            _waiting = true;
            try {
                var obj = _algPropertiesOnApplyObject;
                dlgAlgPropertiesOnApply(obj.ctl, obj.alg, obj.manager, obj.dynObj);
            }
            catch (Exception) {
                return;
            }
            finally { _waiting = waiting; }
        }

        /// <summary>
        /// Reloads the generic dialog for the same control, with the defaults flag set.
        /// </summary>
        private void _dlgAlgProperties_OnSetDefault(object sender, EventArgs e) {
            UpdatedlgAlgProperties(_algPropertiesOnApplyObject.ctl, true);
        }

        /// <summary>
        /// Re-applies the RBF settings only when something differs. A different UseS counts as a
        /// change. A null S on an unchecked algorithm, with one now in the dialog, counts as a
        /// change and keeps the dialog's S. A null, empty or different-length S on either side
        /// counts as a change too, but it reinitialises the algorithm's S and applies that instead.
        /// Otherwise the values are compared one by one: [1,2] against [1,3] is a change.
        /// </summary>
        private void _dlgAlgRbfProperties_OnApply(object sender, EventArgs e) {
            var waiting = _waiting;
            _waiting = true;
            try {
                var dlg = _dlgAlgRbfProperties;
                var alg = _algRbfPropertiesOnApplyObject;
                var s = dlg.S;
                var epsEqual = alg.UseS == dlg.UseS;
                if (epsEqual) {
                    if (alg.S == null && dlg.S != null && !alg.Checked) epsEqual = false;
                    else if (alg.S == null || dlg.S == null || alg.S.Length == 0 || dlg.S.Length == 0 || alg.S.Length != dlg.S.Length) {
                        RbfReinitS(alg);
                        s = alg.S;
                        epsEqual = false;
                    }
                    if (epsEqual) {
                        for (var i = 0; i < s.Length; i++) {
                            if (s[i] != alg.S[i]) {
                                epsEqual = false;
                                break;
                            }
                        }
                    }
                }
                var alls = epsEqual && alg.RBase == dlg.RBase && alg.RBase == dlg.RBase && alg.NLayers == dlg.NLayers && alg.LambdaNS == dlg.LambdaNS && alg.K == dlg.K;
                if (!alls) ApplyAlgRbfProperties(_algRbfPropertiesOnApplyObject, _dlgAlgRbfProperties.RBase, _dlgAlgRbfProperties.NLayers, _dlgAlgRbfProperties.LambdaNS, _dlgAlgRbfProperties.UseS, s, _dlgAlgRbfProperties.K);
            }
            catch (Exception) { return; }
            finally { _waiting = waiting; }
        }

        private void _dlgProgress_OnUserStop(object sender, EventArgs e) { }

        /// <summary>
        /// _waiting is set before the ignore check, so every return path restores it. When the
        /// first part says no approximation is needed, only the fit coefficient is cleared. The
        /// user-defined control goes through FunctionsClick, and any other control is interpolated
        /// with its errors joined into one message.
        /// </summary>
        private void ctlAlgs_CheckedChanged(object sender, EventArgs e) {
            var wait = _waiting;
            _waiting = true;
            try {
                if (ctlAlgs_CheckedChanged_Ignored) return;
                var ctl = (iosoCheckCtl)sender;

                var approximateRequired = ctlAlgs_CheckedChanged_FirstPart(ctl);
                if (!approximateRequired) {
                    SetCoeffDeterm(ctl, null);
                    return;
                }

                if (sender == ctlAlgUserDefined) ctlAlgs_FunctionsClick(sender, e);
                else {
                    try {
                        var errors = InterpolateInternal(true, ctl, true, true);
                        if (errors != null && errors.Count > 0) {
                            // Each error is labelled with its key's name, or "Thread" when the key
                            // is null.
                            throw new Exception(string.Join("\r\n", errors.Select(s => (s.Key != null ? s.Key.Name : "Thread") + ":\r\n" + s.Value.Message)));
                        }
                    }
                    catch (Exception ex) {
                        AddToLog("ctlAlgs_CheckedChanged", ex);
                        MessageBox.Show(this, string.Format(Approximator.frmMain_InterpolationErrMsg, ex.Message), Approximator.frmMain_Text, MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        var checkedState = ctl.Checked;
                    }
                }
                // Interpolation errors are logged and shown, but the refresh steps below still
                // run. An unchecked algorithm also loses its series history.
                if (!ctl.Checked) ClearSeriesHistory(ctl);
                ResetCoeffDeterm(ctl);
                UpdateTracksMinMax(false);
                GraphTracksUpdate();
                UpdateHeaderCheckboxesAndTracks();
                pbResearchEnabledUpdate();
            }
            catch (Exception) {
                return;
            }
            finally {
                _waiting = wait;
            }
        }

        /// <summary>
        /// Research needs more than two model rows, and then either more than one output parameter
        /// for Pareto or at least one algorithm for extrema. Example: 3 rows, 1 output and no
        /// algorithms leave the button disabled.
        /// </summary>
        private void pbResearchEnabledUpdate() {
            var enable = dgModel.Rows.Count > 2;
            if (enable) {
                var outParamCount = GetOutParamColsCount(true, false, true);
                var algCount = AlgorithmsControls(true).Count;
                var hasParetoKrit = outParamCount > 1;
                var hasExtrema = algCount > 0;
                enable = hasParetoKrit || hasExtrema;
            }
            pbResearch.Enabled = enable;
        }

        /// <summary>
        /// Redraws on a line change unless chart line events are frozen.
        /// </summary>
        private void ctlAlgs_LineChanged(object sender, EventArgs e) {
            var waiting = _waiting;
            _waiting = true;
            try {
                if (_freezeChartCtlLineEvents) return;
                DrawInterpolatedData(false, false);
            }
            catch (Exception) {
                return;
            }
            finally {
                _waiting = waiting;
            }
        }

        /// <summary>
        /// The statistics dialog is refreshed after _waiting is restored, even when loading threw.
        /// </summary>
        private void tsLoad_Click(object sender, EventArgs e) {
            var waiting = _waiting;
            _waiting = true;
            try {
                LoadFile();
            }
            catch (Exception) { }
            finally { _waiting = waiting; }
            UpdateStatDlg(false, true);
        }

        /// <summary>
        /// The project is reinitialised only after the user confirms with OK.
        /// </summary>
        private void tsClose_Click(object sender, EventArgs e) {
            if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel("Вы уверены, что хотите закрыть проект?")) return;
            ReinitAll();
        }
        /// <summary>
        /// _manualReapproximate is true only for the duration of this call and is cleared in
        /// finally.
        /// </summary>
        private void tsInterpolate_Click(object sender, EventArgs e) {
            var waiting = _waiting;
            _waiting = true;
            _manualReapproximate = true;
            try {
                Interpolate();
                ResetParamApprColsVisible();
                // Again once the progress dialog is closed: under Mono it disables the window, and the fit read then shows "-".
                ResetCoeffDeterm();
            }
            catch (Exception) { return; }
            finally {
                _manualReapproximate = false;
                _waiting = waiting;
            }
        }
    }
}
