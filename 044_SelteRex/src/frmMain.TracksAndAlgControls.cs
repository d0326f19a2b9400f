using CalraTo;
using static CalraTo.SelteRexModel;
using static CalraTo.SelteRexModel.Algorithms;
using static CalraTo.SelteRexModel.MuiConst;
using nmGraphs;
using static nmMUI.nmMUISupport;
using nmOptimizerLib;
using nmParamStudies;
using nmProjInfo;
using nmShared;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        #region Private Members

        /// <returns>
        /// true, если функция найдена и менять есть, что 
        /// false, если не найдена - объект игнорируется</returns>
        private bool ctlAlgs_CheckedChanged_FirstPart(iosoCheckCtl ctl)
        {
            if (ctl.Tag == null) return false;

            Algorithm alg = ((Algorithm)ctl.Tag);
            SetAlgChecked(alg, ctl.Checked);

            foreach (Algorithms item in _model.AlgorithmList)
            {
                var a = item[alg.Name];
                a.Checked = alg.Checked;
            }

            ResetParamApprColsVisible(ctl);
            ResetToolStripsEnabled();

            return true;
        }

        private void CorrentTracksAnchors_PATCH()
        {
            foreach (var control in pnlTracks.Controls)
            {
                if(control is lornetroTrackCtl track && track.Height > pnlTracks.Height)
                {
                    track.Height = pnlTracks.Height;
                }
            }
        }

        private lornetroTrackCtl GetTrackIfUndependentParamCol(iosoDataGridViewColumn lornetroCol)
        {
            if (lornetroCol != null)
            {
                if (lornetroCol.BaseColumn != null)
                    if (DataGridViewColumnEx.Info(lornetroCol.BaseColumn) != null)
                        if ((DataGridViewColumnEx.Info(lornetroCol.BaseColumn).ColType == iosoDataGridViewColumnType.Input) && IsColChecked(lornetroCol.BaseColumn))
                        {
                            lornetroTrackCtl track = GetTrack(lornetroCol.BaseColumn);

                            if (!track.Checked) return track;
                        }
            }

            return null;
        }

        private void SetApprColCaption(DataGridViewColumn col)
        {
            string apprFlag = " (Δ,%)";

            if (cmbApprDataShowType.SelectedIndex == 0)
            {
                col.HeaderText = col.HeaderText.Replace(apprFlag, "");
            }
            else
            {
                col.HeaderText = col.HeaderText + apprFlag;
            }

            // Чтобы точно не было сжатия подзаголовка 
            // Разделить на две строки через WordWrap = true заголовок колонки
            // не удалось
            using (Graphics g = dgModel.CreateGraphics())
            {
                SizeF size = g.MeasureString(col.HeaderText, col.DefaultCellStyle.Font == null ? dgModel.Font : col.DefaultCellStyle.Font);

                if (size.Width > (col.Width - 20))
                {
                    col.Width = (int)size.Width + 20;
                }
            }
        }

        private void SetCurrentRowAfterMenuGridsOpening()
        {
            if (!CurrentGrid.SelectedRows.Contains(_currentRowMenuGridsOpening))
                CurrentRow = _currentRowMenuGridsOpening;
        }

        private Dictionary<string, PageSettings.TrackState> GetTrackValues(bool checkedOnly)
        {
            var result = new Dictionary<string, PageSettings.TrackState>();
            var tracks = GetTracks(checkedOnly);

            foreach (var t in tracks)
            {
                result.Add(((DataGridViewColumn)t.Tag).Name, new PageSettings.TrackState(t.Value, t.Checked));
            }

            return result;
        }

        private void SetTracksValues(int rowIndex, bool redrawInterpolatedData)
        {
            SetTracksValues(GetTrackStates(rowIndex), redrawInterpolatedData);
        }
        private void SetTracksValues(lornetroResearchExtremaCtl.CalcPoint ecp, bool redrawInterpolatedData)
        {
            SetTracksValues(GetTrackStates(ecp), redrawInterpolatedData);
        }

        private Dictionary<string, PageSettings.TrackState> GetTrackStates(lornetroResearchExtremaCtl.CalcPoint ecp)
        {
            if (ecp == null) return null;

            var trackStates = new Dictionary<string, PageSettings.TrackState>();

            int paramIndex = -1;

            foreach (DataGridViewColumn col in CurrentGrid.Columns)
            {
                if (IsInParamCol(col))
                {
                    lornetroTrackCtl track = GetTrack(col);

                    if (track.Enabled)
                    {
                        paramIndex += 1;

                        if (track.Checked)
                            trackStates.Add(col.Name, new PageSettings.TrackState(ecp.Xs[paramIndex], track.Checked));
                    }
                }
            }

            return trackStates;
        }
        private Dictionary<string, PageSettings.TrackState> GetTrackStates(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex > CurrentGrid.RowCount)
            {
                if (CurrentGrid.Columns.Count > GetFixedColsCount())
                {
                    return null;
                }
            }

            var trackStates = new Dictionary<string, PageSettings.TrackState>();

            foreach (DataGridViewColumn col in CurrentGrid.Columns)
            {
                if (IsInParamCol(col))
                {
                    lornetroTrackCtl track = GetTrack(col);

                    if (track.Checked)
                        trackStates.Add(col.Name, new PageSettings.TrackState(Utils.GetCellValue(CurrentGrid, rowIndex, col.Index), track.Checked));
                }
            }
            
            return trackStates;
        }

        private void SetTracksValues(Dictionary<string, PageSettings.TrackState> paramTrackStates, bool redrawInterpolatedData)
        {
            if (_ignoreSetTracksValues) return;
            if (CurrentGrid.Columns.Count <= GetFixedColsCount()) return;

            lornetroTrackCtl.FreezeEvents(true);

            try
            {
                if (paramTrackStates != null && paramTrackStates.Count > 0)
                {
                    foreach (var item in paramTrackStates)
                    {
                        DataGridViewColumn col = CurrentGrid.Columns[item.Key];

                        if (IsInParamCol(col))
                        {
                            lornetroTrackCtl track = GetTrack(col);

                            if (track != null)
                            {
                                double val = item.Value.Value;
                                if (track.Value != val)
                                {
                                    track.Value = Utils.ToDouble(val);
                                    track.Refresh();
                                }

                                bool checkd = item.Value.Checked;
                                if (track.Checked != checkd)
                                {
                                    track.Checked = checkd;
                                    track.Refresh();
                                }
                            }
                        }
                    }

                    int checkedCount = CountUncheckedTracks();
                    if (1 != checkedCount && ChartMode == lornetroChartCtl.ChartFillingModes.RangeSplit)
                    {
                        string msg = "SetTracksValues. В режиме 'Зависимость' может быть только один независимый параметр, а тут их "
                            + checkedCount.ToString() + ".\r\nРежим будет принудительно переключен в 'Точки'.";
                        AddToLog("ERROR! " + msg);

                        bool freeze = _freezeChartSettingsControlsEvents;
                        _freezeChartSettingsControlsEvents = true;

                        ChartMode = lornetroChartCtl.ChartFillingModes.BasePoints;
                        chartUnion.Selected.Settings.InterpolationLineStyle = lornetroChartCtl.ChartFillingModes.BasePoints;

                        _freezeChartSettingsControlsEvents = freeze;
                    }

                }

                if (redrawInterpolatedData)
                {
                    DrawInterpolatedData(false, false);
                }
            }
            catch (Exception)
            {
                ;
            }
            finally
            {
                lornetroTrackCtl.FreezeEvents(false);
            }
        }

        private void UncheckTracks()
        {
            foreach (var control in pnlTracks.Controls)
            {
                if (control is lornetroTrackCtl)
                {
                    lornetroTrackCtl track = (lornetroTrackCtl)control;

                    if (track.Checked)
                    {
                        var freeze = _track_CheckedChanged_Ignore;
                        _track_CheckedChanged_Ignore = true;
                        track.Checked = false;
                        _track_CheckedChanged_Ignore = freeze;
                    }
                }
            }
        }

        private void CheckTracks()
        {
            lornetroTrackCtl nextCheck = null;

            lornetroTrackCtl track;
            char trackParamAxis = ' ';
            if ((track = GetTrackIfUndependentParamCol((iosoDataGridViewColumn)cmbParamY.SelectedItem)) != null)
            {
                nextCheck = track;
                trackParamAxis = 'Y';
            }
            else if ((track = GetTrackIfUndependentParamCol((iosoDataGridViewColumn)cmbParamX.SelectedItem)) != null)
            {
                nextCheck = track;
                trackParamAxis = 'X';
            }

            int inParamsCount = GetInParamColsCount(false, false);

            if (inParamsCount > 0)
            {
                var freeze = _track_CheckedChanged_Ignore;
                _track_CheckedChanged_Ignore = true;

                try
                {
                    if (' ' == trackParamAxis)
                    {
                        if (cmbParamY_SelectedGlobalParamIndex < inParamsCount)
                        {
                            nextCheck = GetTrack(((iosoDataGridViewColumn)cmbParamY.SelectedItem).BaseColumn);
                        }
                        else if (cmbParamX_SelectedGlobalParamIndex < inParamsCount)
                        {
                            nextCheck = GetTrack(((iosoDataGridViewColumn)cmbParamX.SelectedItem).BaseColumn);
                        }

                        if (nextCheck != null && !nextCheck.Enabled) nextCheck = null;

                        if (nextCheck != null)
                        {
                            if (nextCheck.Checked)
                                nextCheck.Checked = false;
                        }
                    }

                    foreach (var control in pnlTracks.Controls)
                    {
                        if (control is lornetroTrackCtl)
                        {
                            track = (lornetroTrackCtl)control;

                            if (track != nextCheck && track.Enabled)
                            {
                                if (!track.Checked)
                                {
                                    if (nextCheck == null)
                                    {
                                        nextCheck = track;
                                    }
                                    else
                                    {
                                        track.Checked = true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AddToLog("CheckTrack.", ex, true);
                }

                AddToLogAssertIf("CheckTrack. Не найден трек, это как?", nextCheck == null);

                int currInParamIndex = -1;

                try
                {
                    if (' ' == trackParamAxis) // параметры с фиксированными типами осей  уже установлены
                    {
                        DataGridViewColumn col = (DataGridViewColumn)nextCheck.Tag;
                        AddToLogAssertIf("CheckTrack. Только треки входных параметров могут сюда попадать, а у них обязательно должен быть обхект DataGridViewColumn в Tag-е.", col == null);

                        switch (DataGridViewColumnEx.Info(col).ColType)
                        {
                            case iosoDataGridViewColumnType.Input:
                                currInParamIndex = DataGridViewColumnEx.Info(col).ParamIndex;
                                break;
                            case iosoDataGridViewColumnType.Output:
                            case iosoDataGridViewColumnType.OutputSynthetic:
                                currInParamIndex = DataGridViewColumnEx.Info(col).ParamIndex + inParamsCount;
                                break;
                            default:
                                break;
                        }

                        if (cmbParamY_SelectedGlobalParamIndex < inParamsCount)
                        {
                            cmbParamY_SelectedGlobalParamIndex = currInParamIndex;
                            trackParamAxis = 'Y';
                        }
                        else
                        {
                            cmbParamX_SelectedGlobalParamIndex = currInParamIndex;
                            trackParamAxis = 'X';
                        }
                    }

                    currInParamIndex = ('Y' == trackParamAxis) ? cmbParamX_SelectedGlobalParamIndex : cmbParamY_SelectedGlobalParamIndex;
                    if (currInParamIndex < inParamsCount)
                    {
                        currInParamIndex = inParamsCount;

                        if ('Y' == trackParamAxis)
                        {
                            cmbParamX_SelectedGlobalParamIndex = currInParamIndex;
                        }
                        else
                        {
                            cmbParamY_SelectedGlobalParamIndex = currInParamIndex;
                        }
                    }
                }
                catch (Exception ex)
                {
                    AddToLog("CheckTrack 2.", ex, true);
                }

                _track_CheckedChanged_Ignore = freeze;
                if (nextCheck != null) track_CheckedChanged(nextCheck, EventArgs.Empty);
            }
        }

        private void ReinterpolateOnColHeaderCheckedChanged(ReinterpolateOnColHeaderCheckedChangedModes mode)
        {
            // чтобы при загрузке данных из файла не было 
            // лишних перерасчетов
            if (_loadingDataFromFile)
            {
                DrawInterpolatedData(false, false);
                return;
            }

            if (ReinterpolateOnColHeaderCheckedChangedModes.Interpolate == mode)
            {
                Interpolate(false);
                return;
            }

            bool isUsedRbfVector = ctlAlgRbfVector.Enabled && ctlAlgRbfVector.Checked;

            if (isUsedRbfVector)
            {
                foreach (var row in _model.AlgorithmList)
                {
                    if (row.Checked)
                    {
                        var rbf = ((Rbf)((Algorithms)row)[nmMUI.nmMUISupport.Approximator.Algorithm_RbfVector_Name]);
                        if (rbf.Checked)
                        {
                            Unprepare(row, rbf.Name, false);
                        }
                    }
                }
            }

            bool algsChecked = false;
            if (_model.AlgorithmList.Count > 0)
            {
                foreach (var item in _model.AlgorithmList[0])
                {
                    if (algsChecked = item.Value.Checked) break;
                }
            }

            if (algsChecked && (ReinterpolateOnColHeaderCheckedChangedModes.Recalculate == mode || isUsedRbfVector))
            {
                InterpolateInternal(false, null, true, true);
            }
            else
            {
                DrawInterpolatedData(false, false);
            }

            UpdateTracksMinMax(false);
            GraphTracksUpdate();
        }

        private static void AutosizeCombobox(ComboBox cmb, bool rightAlign, int offset = 0)
        {
            int maxWidth = -1;
            int rRight = cmb.DisplayRectangle.Right;
            int dropDownButtonWidth = cmb.Height;

            using (var graph = cmb.CreateGraphics())
            {
                foreach (string item in cmb.Items)
                {
                    int itemWidth = ((int)graph.MeasureString(item, cmb.Font).Width) + 1 + offset + dropDownButtonWidth;
                    if (maxWidth < itemWidth) maxWidth = itemWidth;
                }

                if (cmb.Width != maxWidth) cmb.Width = maxWidth;

                if (rightAlign) cmb.Left += rRight - cmb.Width;
            }
        }

        private int FindSelectedParamIndex(ComboBox cmb, List<string> paramNames)
        {
            for (int i = 0; i < paramNames.Count; i++) if (paramNames[i] == cmb.SelectedItem.ToString()) return i;
            return -1;
        }
        private int FindSelectedParamIndex(List<string> paramNames)
        {
            int paramIndex = FindSelectedParamIndex(cmbParamX, paramNames);
            if (paramIndex >= 0) return paramIndex;
            paramIndex = FindSelectedParamIndex(cmbParamY, paramNames);
            if (paramIndex >= 0) return paramIndex;
            return -1;
        }

        private void ShowRbfPropsDlg(Rbf algRbf)
        {
            _algRbfPropertiesOnApplyObject = algRbf;

            try
            {
                var outParamsNames = GetParamsNames(false, false, true);
                var inParamsNames = GetParamsNames(true, true, false);

                int selectedParamIndex = FindSelectedParamIndex(inParamsNames);
                if (selectedParamIndex < 0) selectedParamIndex = 0;

                int selectedOutParamIndex = FindSelectedParamIndex(outParamsNames);
                if (selectedOutParamIndex < 0) selectedOutParamIndex = 0;

                _dlgAlgRbfProperties.RBaseName = nmMUI.nmMUISupport.Approximator.dlgRbfProps.RBase_Text;
                _dlgAlgRbfProperties.NLayersName = nmMUI.nmMUISupport.Approximator.dlgRbfProps.NLayers_Text;
                _dlgAlgRbfProperties.LambdaNSName = nmMUI.nmMUISupport.Approximator.dlgRbfProps.LambdaNS_Text;
                _dlgAlgRbfProperties.RBaseDesc = nmMUI.nmMUISupport.Approximator.dlgRbfProps.RBase_Desc;
                _dlgAlgRbfProperties.NLayersDesc = nmMUI.nmMUISupport.Approximator.dlgRbfProps.NLayers_Desc;
                _dlgAlgRbfProperties.LambdaNSDesc = nmMUI.nmMUISupport.Approximator.dlgRbfProps.LambdaNS_Desc;

                var inps = GetInParamsValues(dgModel, null);

                var outs = GetOutParamsValues(dgModel, null);

                _dlgAlgRbfProperties.RBase = (0 == algRbf.RBase) ? 3 : algRbf.RBase;
                _dlgAlgRbfProperties.NLayers = algRbf.NLayers;
                _dlgAlgRbfProperties.LambdaNS = algRbf.LambdaNS;

                _dlgAlgRbfProperties.K = algRbf.K;

                var callIndexes = GetCallIndexes(dgModel);

                _dlgAlgRbfProperties.SetData(inParamsNames, inps, algRbf.UseS, algRbf.S, selectedParamIndex, outParamsNames,
                    outs, tsUncheckedParamsVisible.Checked, selectedOutParamIndex, callIndexes);

                _dlgAlgRbfProperties.ShowDialog(this);

                _dlgAlgRbfProperties.StartPosition = FormStartPosition.Manual;
            }
            catch (Exception)
            {
                ;
            }
            finally
            {
                _algRbfPropertiesOnApplyObject = null;
            }
        }

        /// <summary>
        /// Параметры расчетов (обычно не из всего CurrentGrid)
        /// </summary>
        private List<double[]> GetParamsValues(DataGridView grid, List<int> paramColIndexes, bool checkedRowsOnly, bool visibleRowsOnly)
        {   
            var _paramsData = GetParamsDataAndCallNumbers(
                grid, 
                paramColIndexes,
                checkedRowsOnly,
                visibleRowsOnly ? RowCollectVisibilityModes.VisibleAndLimitMarked : RowCollectVisibilityModes.UnvisibleAndNotLimitMarked,
                true
                );

            var _res = new List<double[]>();

            if (_paramsData != null && _paramsData.Count > 0)
            {
                foreach (var item in _paramsData)
                {
                    _res.Add(item.Values);
                }
            }

            return _res;
        }
        private List<double[]> GetParamsValues(List<int> paramColIndexes, bool checkedRowsOnly, bool visibleRowsOnly)
        {
            return GetParamsValues(CurrentGrid, paramColIndexes, checkedRowsOnly, visibleRowsOnly);
        }
        private List<double[]> GetParamsValues(bool checkedParamsOnly, bool useInParams, bool useOutParams, bool checkedRowsOnly, bool visibleRowsOnly)
        {
            return GetParamsValues(GetParamsColIndexes(checkedParamsOnly, useInParams, useOutParams), checkedRowsOnly, visibleRowsOnly);
        }
        private List<double[]> GetInParamsValues(DataGridView grid, List<int> paramColIndexes = null)
        {
            if (paramColIndexes == null)
            {
                paramColIndexes = GetParamsColIndexes(true, true, false);
            }

            return GetParamsValues(grid, paramColIndexes, true, true);
        }
        private List<double[]> GetInParamsValues(List<int> paramColIndexes = null)
        {
            return GetInParamsValues(CurrentGrid, paramColIndexes);
        }
        private List<double[]> GetOutParamsValues(DataGridView grid, List<int> paramColIndexes = null)
        {
            if (paramColIndexes == null)
            {
                paramColIndexes = GetParamsColIndexes(true, false, true);
            }

            return GetParamsValues(grid, paramColIndexes, true, true);
        }
        private int[] GetCallIndexes(DataGridView grid)
        {
            var _paramsData = GetParamsDataAndCallNumbers(
                grid,
                new List<int>(),
                true,
                RowCollectVisibilityModes.VisibleAndErrLimited,
                true
                );

            if (_paramsData == null || _paramsData.Count == 0) return new int[] { };

            var _res = new int[_paramsData.Count];

            for (int i = 0; i < _paramsData.Count; i++)
            {
                _res[i] = _paramsData[i].CallIndex;
            }

            return _res;
        }

        private iosoCheckListCtl.Group[] AvailableAlgCtlsGroups(Dictionary<object, bool> availableAlgCtlsList = null)
        {
            var list = availableAlgCtlsList == null ? AvailableAlgCtlsList() : availableAlgCtlsList;

            var groups = new iosoCheckListCtl.Group[] { 
                new iosoCheckListCtl.Group(lblAlgsDelimiterMultiparams.Text, Color.Transparent, lblAlgsDelimiterMultiparams.ForeColor, new iosoCheckListCtl.Group.Item[] { }),
                new iosoCheckListCtl.Group(lblAlgsDelimiterSingleparams.Text, Color.Transparent, lblAlgsDelimiterSingleparams.ForeColor, new iosoCheckListCtl.Group.Item[] { })};

            foreach (var item in list)
            {
                var nmw = (Algorithm)((iosoCheckCtl)item.Key).Tag;
                var groupIndex = nmw is RbfBase || nmw is ShepardBase || nmw is IDW || nmw is LeastSquaresBase || nmw is NoiseBase ? 0 : 1;
                iosoCheckCtl ctl = ((iosoCheckCtl)item.Key);
                groups[groupIndex].Items.Add(new iosoCheckListCtl.Group.Item(ctl.Text, Color.Transparent, ctl.ForeColor, item.Value, item.Key));
            }

            return groups;
        }
        private Dictionary<object, bool> AvailableAlgCtlsList()
        {
            var algCtls = AlgorithmsControls(false, true);
            algCtls.Remove(ctlAlgRbfLinear);
            algCtls.Remove(ctlAlgRbfZero);
            algCtls.Remove(ctlAlgRbfConstant);
            algCtls.Remove(ctlAlgLinearNoise);
            algCtls.Remove(ctlAlgQuadraticNoise);
            algCtls.Remove(ctlAlgLinearShepard);
            algCtls.Remove(ctlAlgQuadraticShepard);
            algCtls.Reverse();

            var list = new Dictionary<object, bool>();
            foreach (var ctl in algCtls)
            {
                list.Add(ctl, ctl.Visible);
            }

            return list;
        }
        private void ResetVisibleAlgCtls(Dictionary<object, bool> visibleList)
        {
            foreach (var item in visibleList)
            {
                ((iosoCheckCtl)item.Key).Visible = item.Value;
            }
        }

        private static double CorrectValIfNeed(double val, AxisScaleView scaleView)
        {
            return CorrectValIfNeed(val, scaleView.ViewMinimum, scaleView.ViewMaximum);
        }
        private static double CorrectValIfNeed(double val, double min, double max)
        {
            if (val > max) val = max;
            if (val < min) val = min;
            return val;
        }
        private void UpdateStatDlg(bool show = false, bool dropSelection = false)
        {
            if (_waiting || !_inited || _loadingDataFromFile) return;

            if (!sstStat.Visible) sstStat.Visible = true;

            if (!_dlgStat.Visible && !show) return;

            int unvisibleCount, notLimitCount;
            CalcRows(out unvisibleCount, out notLimitCount, out _);

            var isDgModel = CurrentGrid == dgModel;

            var paramNames = GetParamsNames(true, true, isDgModel);
            int outColumnsCount = isDgModel ? GetOutParamColsCount(true, true, true) : 0;

            var paramValues = GetParamsValues(true, true, isDgModel, false, false);
            var paramAffectValues = GetParamsValues(true, true, isDgModel, true, true);

            int startIndex = dropSelection || _dlgStat.SelectedParam < 0 ? 0 : _dlgStat.SelectedParam;

            _dlgStat.SetData(outColumnsCount, CurrentGrid.Rows.Count - unvisibleCount - notLimitCount, CurrentGrid.Rows.Count,
                paramNames, paramValues, paramAffectValues, startIndex);

            if (!_dlgStat.Visible && show) _dlgStat.Show(this);
        }

        private void SetAlgChecked(IAlgorithm alg, bool isChecked)
        {
            if (!isChecked && _algParamKdts.ContainsKey(alg.Name))
            {
                _algParamKdts.Remove(alg.Name);
            }

            alg.Checked = isChecked;

            if (!isChecked)
            {
                // сделано для того, чтобы при непроставленном флаге
                // папаметры не исаользовались при заполнении

                foreach (var list in _extremaResearchingResults)
                {
                    var exr = list[alg.Name];
                    exr.Min.Clear();
                    exr.Max.Clear();
                }

                _paretoResearchingResults[alg.Name].Clear();
            }
        }
        private void AlgUnprepare(int outParamIndex, IAlgorithm alg, bool dropSettings)
        {
            alg.Unprepare(dropSettings);

            var extrResList = _extremaResearchingResults[outParamIndex][alg.Name];
            extrResList.Max.Clear();
            extrResList.Min.Clear();

            _paretoResearchingResults[alg.Name].Clear();
        }
        private void Unprepare(Algorithms algs, string algName, bool dropSettings)
        {
            int outParamIndex = _model.AlgorithmList.IndexOf(algs);
            AlgUnprepare(outParamIndex, algs[algName], dropSettings);
        }

        private void ShowAlgToPowDlg(Algorithm alg)
        {
            var paramColumns = GetParamsColumns(true, false, true);
            var paramNames = GetParamsNames(true, false, true);

            int selectedParamIndex = FindSelectedParamIndex(paramNames);
            if (selectedParamIndex < 0) selectedParamIndex = 0;

            var _ctlAlgRbf = FindAlgCtl(alg.Name);

            string seriesName = AlgDlgToPowName((BarycentricBase)alg);

            foreach (var chart in chartUnion.ActiveCharts)
            {
                chart.AddSeries(seriesName);
            }

            using (_dlgToPow = new dlgAlgToPow(_model, alg.Name, paramColumns, selectedParamIndex))
            {
                _dlgToPow.SelectedParameterChanged += (sender, ep) =>
                {
                    if (sender is dlgAlgToPow)
                    {
                        ((BarycentricBase)((dlgAlgToPow)sender).SelectedAlgorithm).Unprepare(true);
                    }
                };

                _dlgToPow.DataChanged += (sender, ep) =>
                {
                    if (sender is dlgAlgToPow)
                    {
                        var dlg = (dlgAlgToPow)sender;
                        var alg2 = dlg.SelectedAlgorithm;
                        if (alg2 != null)
                        {
#if false // this tree's dlgAlgToPow gives C and S instead of one power value; the power form is prepared from them while the charts are drawn (frmMain.InterpolatedSeries.cs)
                            int index = _model.GetParameterIndexByAlgorithmName(_ctlAlgRbf.Text);

                            alg2.Prepare(dlg.PowValue, _model.CalcArrayIds, out _, index, dlg.SelectedParameterIndex);
                            ((BarycentricBase)alg2).SortSingleParams();

                            if (tsUncheckedParamsVisible.Checked)
                                alg2.CalcRange(dlg.PowValue, _model.RangeArrayIds, out _, index);
#endif
                            DrawInterpolatedData(false, false);
                        }
                    }
                };

                // C and S that keep the power form stable over the range [a, b] of the input parameter
                // (ALGLIB's advice for polynomialbar2pow): C = (a + b) / 2, S = (b - a) / 2.
                _dlgToPow.RequestAutoSettings += (object sender, out double c, out double s) =>
                {
                    double min, max;
                    CalraTo.Utils.CalcMinMax(GetInParamsValues(dgModel), 0, out min, out max);
                    c = (min + max) / 2;
                    s = max > min ? (max - min) / 2 : 1;
#if false // this tree's dlgAlgToPow asks for C and S (above), not for a critical power value
                    if (sender is dlgAlgToPow)
                    {
                        var dlg = (dlgAlgToPow)sender;

                        var alg2 = _model.AlgBar(_ctlAlgRbf, -1, dlg.SelectedParameterIndex);
                        if (alg2 != null)
                        {
                            int index = _model.GetParameterIndexByAlgorithmName(_ctlAlgRbf.Text);

                            alg2.FindExtrema(_model.CalcArrayIds, out _, null, index, dlg.SelectedParameterIndex);
                            ((BarycentricBase)alg2).SortSingleParams();
                        }

                        var pow = alg2 != null ? alg2.FindCriticalPowerValue() : double.NaN;
                        if (!double.IsNaN(pow)) dlg.Set_PowValue(pow);
                    }
#endif
                };

                _dlgToPow.ShowDialog(this);
            }

            _dlgToPow = null;
            foreach (var chart in chartUnion.ActiveCharts)
            {
                chart.Chart.Series.Remove(chart.Chart.Series.FindByName(seriesName));
            }

        }

        void PrepareUserDefinedAlgs(List<DataGridViewColumn> columnsOut, double minX, double maxX)
        {
            string prefix = CalraTo.SelteRexModel.MuiConst.nmMUISupport.Approximator.Algorithm_UserDefined_Name;

            foreach (var column in columnsOut)
            {
                var udf = ((UserDefined)_model.AlgorithmList[DataGridViewColumnEx.Info(column).ParamIndex][prefix]);
                if (!udf.Prepared)
                {
                    if (!udf.Prepare())
                    {
                        double min, max;
                        if (CalcColMinMax(column.Index, out min, out max))
                        {
                            // заполнение по умолчанию
                            double gap = (max - min) / 3d;
                            min -= gap;
                            max -= gap;

                            udf.Formula = (max + min == 0d) ? min.ToString() :
                                "x / " + Utils.SmartRound((maxX + minX) / (max + min), 999, 4).ToString()
                                + " + " + Utils.SmartRound(gap, 999, 4).ToString();
                        }
                        else
                        {
                            udf.Formula = "0";
                        }
                        udf.Prepare();
                    }
                }
            }
        }

        #endregion
    }
}
