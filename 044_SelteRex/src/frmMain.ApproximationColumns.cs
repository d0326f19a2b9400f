/*
 * Fits the approximation algorithms chosen for each selected output parameter and writes their
 * predictions into that parameter's approximation columns in the model and parametric grids.
 * CollectParamsAndAlgsListsForCalc gathers, per output column, the checked rows of both grids and
 * one work item per selected algorithm. DoRebuildIteration fills in default settings and prepares
 * one item on that data. The FillApprCols variants then send each checked, prepared item through
 * FillApprCol, which runs on the UI thread. For the model grid each fill also computes a
 * coefficient of determination and stores it in _algParamKdts, keyed by algorithm name and then
 * output parameter index; SetCoeffDeterm reads it back for the current X/Y selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using nmShared;
using CalraTo;
using static CalraTo.SelteRexModel;
using static CalraTo.SelteRexModel.Algorithms;
using nmProjInfo;
using nmWinControls;
using System.Collections.Concurrent;
using nmGraphs;
using static nmMUI.nmMUISupport;
using nmProjSettings;
using nmOptimizerLib;
using System.Drawing;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Prepares a single work item. Nothing happens unless the algorithm is checked and either
        /// forcePrepare is set or it is not yet prepared; an Rbf with PreparingLocked is never
        /// re-prepared. Any failure unprepares the algorithm, so Prepared stays false and the fill
        /// methods skip it.
        /// </summary>
        private void DoRebuildIteration(bool forcePrepare, InterpolateItemAlgData algItem, int inParams, int ny, List<double[]> rbfVectorData, Dictionary<int, List<double[]>> algItemsData, ConcurrentDictionary<IAlgorithm, Exception> exceptions, CancellationTokenSource cts)
        {
            int paramIndex = ParamIndex(algItem.Col.Name);
            IAlgorithm pAlg = algItem.Alg;

            if (pAlg.Checked == true)
            {
                if ((forcePrepare == true || pAlg.Prepared == false)
                    && (((algItem.Alg is Rbf) == false || ((Rbf)algItem.Alg).PreparingLocked == false)))
                {
                    try
                    {
                        bool preparedOk;
                        if (pAlg is Rbf)
                        {
                            Rbf rbf = (Rbf)pAlg;
                            // The Rbf's S array must have one entry per input parameter, so a
                            // missing array or one of the wrong length is reinitialised before
                            // preparing.
                            if (rbf.S == null || rbf.S.Length != inParams)
                                RbfReinitS(rbf);
                            // A zero RBase counts as unset and is replaced by 3.
                            if (rbf.RBase == 0)
                            {
                                rbf.RBase = 3;
                            }
                        }
                        else if (pAlg is IDW)
                        {
                            IDW idw = (IDW)pAlg;
                            // Unset IDW settings get defaults: 16 layers when NLayers is below 1,
                            // and the default search radius when SRad is zero or negative.
                            if (idw.NLayers < 1)
                            {
                                idw.NLayers = 16;
                            }
                            if (idw.SRad <= 0)
                            {
                                idw.SRad = IdwSRadDefaultInvoke();
                            }
                        }
                        else if (pAlg is ShepardBase)
                        {
                            ShepardBase shp_alg = (ShepardBase)pAlg;
                            // Each data row holds the input values followed by one output value,
                            // so the dimension is the row length minus one. Indexing [0] is safe
                            // because CollectParamsAndAlgsListsForCalc only adds a column whose
                            // model data is non-empty.
                            int dim = algItemsData[algItem.Col.Index][0].Length - 1;

                            int nqMinVal = Shepard_RecommendedNqMin(shp_alg.NQ, dim, shp_alg.Mode);
                            int NQLocalFunctionAutomaticMinimum = nqMinVal;

                            int NWMinVal = Shepard_nwMin(dim);
                            int NW_localLocalFunctionAutomaticMinimum = Shepard_RecommendedNwMin(nqMinVal, NWMinVal);

                            // NQ is raised to the recommended minimum for this dimension and mode.
                            // Lower values are replaced, and higher ones are kept.
                            if (shp_alg.NQ < nqMinVal)
                            {
                                shp_alg.NQ = NQLocalFunctionAutomaticMinimum;
                            }

                            // NW is compared with the plain minimum for the dimension. When it
                            // falls short, it is set to the recommended value, which is computed
                            // from both the NQ minimum and the NW minimum.
                            if (shp_alg.NW < NWMinVal)
                            {
                                shp_alg.NW = NW_localLocalFunctionAutomaticMinimum;
                            }
                        }

                        // An Rbf in optimize mode is prepared on rbfVectorData with ny. Every
                        // other algorithm is prepared on the checked rows of its own column.
                        if (algItem.Alg is Rbf && Rbf.Modes.RBF_MODE_OPTIMIZE == ((Rbf)algItem.Alg).Mode)
                        {
                            preparedOk = pAlg.Prepare(rbfVectorData, ny);
                        }
                        else
                        {
                            preparedOk = pAlg.Prepare(algItemsData[algItem.Col.Index]);
                        }

                        // A false result from Prepare is turned into an exception, so it follows
                        // the same catch path as an error thrown by the algorithm.
                        if (false == preparedOk)
                        {
                            throw new Exception("Invalid settings or data.");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is recorded only when a token source exists and no
                        // cancellation was requested, so a cancelled run reports nothing. The
                        // algorithm is unprepared in every case.
                        if (cts != null && cts.IsCancellationRequested == false)
                        {
                            if (ex is alglib.alglibexception)
                            {
                                // An alglib exception is wrapped in a localized message followed
                                // by alglib's own text, and the original is kept as the inner
                                // exception.
                                ex = new Exception(Approximator.frmMain_InterpolationErrMsg_alglibexception + "\r\n" + ((alglib.alglibexception)ex).msg, ex);
                            }
                            // The dictionary holds one exception per algorithm, and a later
                            // failure replaces an earlier one.
                            exceptions.AddOrUpdate(pAlg, ex,
                                (key, existingVal) =>
                                {
                                    return ex;
                                });
                        }

                        AlgUnprepare(paramIndex, pAlg, false);
                    }

                    // Progress is reported whether preparation succeeded or failed.
                    if (this._dlgProgress.Visible == true)
                    {
                        this._dlgProgress.Progress(100);
                    }
                }
            }
            else
            {
                // An unchecked algorithm is unprepared only on a forced rebuild. Otherwise its
                // prepared state is left as it was.
                if (forcePrepare == true)
                {
                    AlgUnprepare(paramIndex, pAlg, false);
                }
            }
        }

        /// <summary>
        /// Fills the three caller-owned collections for the given column indexes. Only output or
        /// synthetic columns whose parameter index falls inside AlgorithmList are used.
        /// </summary>
        private DataGridViewColumn CollectParamsAndAlgsListsForCalc(List<int> selectedParamColIndexes, HashSet<string> algSelectedNames, List<InterpolateItemAlgData> algItems, Dictionary<int, List<double[]>> algItemsData, Dictionary<int, List<double[]>> algItemsData2)
        {
            DataGridViewColumn col = null;

            foreach (int colIndex in selectedParamColIndexes)
            {
                col = dgModel.Columns[colIndex];
                if (IsOutOrSyntheticParamCol(col) == true)
                {
                    int itemToTabParamIndex = ParamIndex(col.Name);

                    if (itemToTabParamIndex >= 0 && itemToTabParamIndex < _model.AlgorithmList.Count)
                    {
                        var ms = GetCheckedParamsData(dgModel, colIndex);
                        var ps = GetCheckedParamsData(dgParametric, colIndex);
                        // A column with no checked model rows is skipped entirely, so algItemsData
                        // never holds an empty list. The parametric list stored next to it may be
                        // empty.
                        if (ms.Count > 0)
                        {
                            // Dictionary.Add throws if the same column index appears twice in the
                            // selection.
                            algItemsData.Add(colIndex, ms);
                            algItemsData2.Add(colIndex, ps);

                            List<Algorithms.Algorithm> algs = _model.AlgorithmList[itemToTabParamIndex].CheckedAlgorithmsList();
                            foreach (Algorithms.Algorithm alg in algs)//метод, возвращающий список выбранных алгоритмов
                            {
                                // An item is created only for an algorithm that is checked in the
                                // parameter's own list and also named in the selected set.
                                if (algSelectedNames.Contains(alg.Name) == true)
                                {
                                    algItems.Add(new InterpolateItemAlgData(col, alg));
                                }
                            }
                        }
                    }
                }
            }

            // Returns the last column visited, whether or not it qualified, or null when no index
            // was selected.
            return col;
        }

        /// <summary>
        /// Builds fresh collections and the set of selected algorithm names, then hands them to the
        /// overload above. With ctlOnly given, only that control is considered, and its name counts
        /// only if it is enabled and checked.
        /// </summary>
        private void CollectParamsAndAlgsListsForCalc(iosoCheckCtl ctlOnly, out DataGridViewColumn col, out Dictionary<int, List<double[]>> algItemsData, out Dictionary<int, List<double[]>> algItemsData2, out List<iosoCheckCtl> checkCtls, out List<InterpolateItemAlgData> algItems)
        {
            algItemsData = new Dictionary<int, List<double[]>>();
            algItemsData2 = new Dictionary<int, List<double[]>>();
            checkCtls = new List<iosoCheckCtl>();

            #region алгоритмы

            HashSet<String> algSelectedNames = new HashSet<string>();
            algItems = new List<InterpolateItemAlgData>();
            List<int> selectedParamColIndexes = SelectedParamColIndexes(-1);

            if (ctlOnly != null)
            {
                checkCtls.Add(ctlOnly);
                if (ctlOnly.Enabled == true && ctlOnly.Checked == true)
                {
                    algSelectedNames.Add(AlgName(ctlOnly));
                }
            }
            else
            {
                // Every control returned here has its name added with no further Enabled or
                // Checked test.
                checkCtls = AlgorithmsControls(true, false);
                foreach (iosoCheckCtl algChkCtl in checkCtls)
                {
                    algSelectedNames.Add(AlgName(algChkCtl));
                }
            }


            #endregion

            col = CollectParamsAndAlgsListsForCalc(selectedParamColIndexes, algSelectedNames, algItems, algItemsData, algItemsData2);
        }

        private void FillApprCols()
        {
            FillApprCols(CurrentGrid);
        }

        /// <summary>
        /// Recomputes the approximation columns of the given grid for every selected algorithm and
        /// output parameter.
        /// </summary>
        private void FillApprCols(DataGridView grid)
        {
            #region заполнение данных

            DataGridViewColumn col;
            List<iosoCheckCtl> checkCtls;
            List<InterpolateItemAlgData> algItems;
            Dictionary<int, List<double[]>> algItemsData;
            Dictionary<int, List<double[]>> algItemsData2;

            CollectParamsAndAlgsListsForCalc(null, out col, out algItemsData, out algItemsData2, out checkCtls, out algItems);

            // For the model grid the stored coefficients are cleared first, so entries for
            // algorithms that are no longer filled do not survive.
            if (grid == dgModel)
            {
                _algParamKdts.Clear();
            }

            List<int> selectedOutParamColIndexes = SelectedOutParamColIndexes();

            foreach (InterpolateItemAlgData item in algItems)
            {
                IAlgorithm alg = item.Alg;
                try
                {
                    if (alg.Checked == true && alg.Prepared == true)
                    {
                        FillApprCol(item.Col.Index, algItemsData[item.Col.Index], algItemsData2[item.Col.Index], alg, selectedOutParamColIndexes, grid);
                    }
                }
                catch (Exception ex)
                {
                    // A failing item is logged and the loop continues with the next one.
                    AddToLog("FillApprCols. Скорее всего, ключ уже существует.", ex, true);
                }
            }

            if (grid == dgModel)
            {
                UpdateStatusBarLinesCount();
            }

            #endregion
        }

        private void FillApprCols(string algName)
        {
            FillApprCols(algName, CurrentGrid);
        }

        /// <summary>
        /// Refills only the user-defined algorithm named algName across all selected output
        /// columns. For the model grid, only that algorithm's stored coefficients are dropped.
        /// </summary>
        private void FillApprCols(string algName, DataGridView grid)
        {
            if (grid == dgModel && _algParamKdts.ContainsKey(algName) == true)
            {
                _algParamKdts.Remove(algName);
            }

            #region заполнение данных

            DataGridViewColumn col;
            List<iosoCheckCtl> checkCtls;
            List<InterpolateItemAlgData> algItems;
            Dictionary<int, List<double[]>> algItemsData;
            Dictionary<int, List<double[]>> algItemsData2;

            CollectParamsAndAlgsListsForCalc(null, out col, out algItemsData, out algItemsData2, out checkCtls, out algItems);

            List<int> selectedOutParamColIndexes = SelectedOutParamColIndexes();

            foreach (int colIndex in selectedOutParamColIndexes)
            {
                // The algorithm group is looked up by the parameter index stored in the column's
                // info.
                Algorithms algs = _model.AlgorithmList[DataGridViewColumnEx.Info(dgModel.Columns[colIndex]).ParamIndex];
                if (algs.Checked == true)//всё-таки, к этому моменту всё хорошо
                {
                    // The lookup is cast to UserDefined, so algName must name a user-defined
                    // algorithm; any other type makes the cast throw out of this method.
                    UserDefined alg = (UserDefined)algs[algName];
                    if (alg.Checked == true && alg.Prepared == true)
                    {
                        // When the collected dictionaries are empty, empty lists are passed, and
                        // FillApprColInternal then writes nothing.
                        FillApprCol(colIndex,
                            algItemsData != null && algItemsData.Count > 0 ? algItemsData[colIndex] : new List<double[]>(),
                            algItemsData2 != null && algItemsData2.Count > 0 ? algItemsData2[colIndex] : new List<double[]>(),
                            alg, selectedOutParamColIndexes, grid);
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// Works like FillApprCols(grid) for an already collected item list, but records failures
        /// in exceptions instead of logging them. It reports progress after each fill and always
        /// redraws the interpolated data at the end.
        /// </summary>
        private void FillApprColsAndDrawInterpolatedDataInvoke(List<InterpolateItemAlgData> algItems, Dictionary<int, List<double[]>> algItemsData, Dictionary<int, List<double[]>> algItemsData2, ConcurrentDictionary<IAlgorithm, Exception> exceptions, DataGridView grid)
        {
            iosoDebug.WriteNewTimePoint("FillApprColsAndDrawInterpolatedDataInvoke. Start", 1);

            //NOTE: Этот код обеспечивает заполнение во всех алгоритмах. С Invoke!

            List<int> selectedOutParamColIndexes = SelectedOutParamColIndexesInvoke();

            foreach (InterpolateItemAlgData item in algItems)
            {
                IAlgorithm alg = item.Alg;

                try
                {
                    if (alg.Checked == true && alg.Prepared == true)
                    {
                        FillApprCol(item.Col.Index, algItemsData[item.Col.Index], algItemsData2[item.Col.Index], alg, selectedOutParamColIndexes, grid);
                        if (_dlgProgress.Visible == true)
                        {
                            _dlgProgress.Progress(100);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The latest failure per algorithm replaces any earlier one, and the loop goes
                    // on.
                    exceptions.AddOrUpdate(alg, ex,
                        (key, existingVal) =>
                        {
                            return ex;
                        });
                }
            }

            DrawInterpolatedDataInvoke(false, false);

            iosoDebug.WriteNewTimePoint("FillApprColsAndDrawInterpolatedDataInvoke. Finish");
        }

        /// <summary>
        /// Shows or hides input and output columns of the current grid to match the show-unchecked
        /// option and each header checkbox, then moves charts off hidden parameters.
        /// </summary>
        private void UncheckedParametersVisibilityReset(bool resetColFormats = true)
        {
            // With fewer than two entries in either parameter combo there is nothing to reset.
            if (cmbParamX.Items.Count <= 1 || cmbParamY.Items.Count <= 1)
                return;

            RecheckColStyles();

            // The selected global indexes are saved before visibility changes, so
            // UpdateParamComboBoxes can restore them afterwards.
            var selX = cmbParamX_SelectedGlobalParamIndex;
            var selY = cmbParamY_SelectedGlobalParamIndex;

            foreach (DataGridViewColumn col in CurrentGrid.Columns)
            {
                if (IsInParamCol(col) == true || IsOutOrSyntheticParamCol(col) == true)
                {
                    CheckBox chk = HeaderCheckBox(col.Name);
                    // A column stays visible if unchecked parameters are shown or its header
                    // checkbox is checked. The checkbox is hidden together with its column.
                    bool visible = tsUncheckedParamsVisible.Checked || chk.Checked;
                    if (visible != col.Visible)
                    {
                        chk.Visible = col.Visible = visible;
                        OnGridsColumnWidthChangedHandler(col);
                    }
                }
            }

            UpdateParamComboBoxes(selX, selY);
            UpdateHeaderCheckboxesAndTracks();

            int inParCount = GetInParamColsCount(false, false);
            // A chart's global parameter index below the input count names an input column;
            // otherwise it names output number index minus the input count. For example, with 3
            // inputs, index 5 is output 2. A chart axis on a hidden column is switched to the
            // combo's current selection.
            foreach (lornetroChartCtl ctl in chartUnion.ActiveCharts)//сброс графиков Данные(Model) - только показываются и отмеченные
            {
                int paramIndexX = ctl.Settings.ParamIndexX;
                int paramIndexY = ctl.Settings.ParamIndexY;
                DataGridViewColumn col = null;

                #region chart X col
                if (paramIndexX >= 0)
                {
                    col = ParamCol(paramIndexX < inParCount ? iosoDataGridViewColumnType.Input : iosoDataGridViewColumnType.Output, paramIndexX < inParCount ? paramIndexX : paramIndexX - inParCount);
                    if (col.Visible == false)
                    {
                        ctl.Settings.ParamIndexX = cmbParamX_SelectedGlobalParamIndex;
                    }
                }
                #endregion

                #region chart Y col
                if (paramIndexY >= 0)
                {
                    col = ParamCol(paramIndexY < inParCount ? iosoDataGridViewColumnType.Input : iosoDataGridViewColumnType.Output, paramIndexY < inParCount ? paramIndexY : paramIndexY - inParCount);
                    if (col.Visible == false)
                    {
                        ctl.Settings.ParamIndexY = cmbParamY_SelectedGlobalParamIndex;
                    }
                }
                #endregion
            }

            UpdateGraph(false);
            DrawInterpolatedData(false, false);

            if (resetColFormats == true)
            {
                ResetColFormats();
            }
        }

        /// <summary>
        /// Averages the column over the checked rows of dgModel, counting hidden rows too. It
        /// returns NaN when no usable value exists. For example, 1, 2, NaN and 3 give 2.
        /// </summary>
        private double CalcColAvarage(DataGridViewColumn col)
        {
            // The sum is accumulated in decimal. NaN or infinite cell values are left out of the
            // average.
            Decimal avSum = 0;

            int cnt = 0;
            foreach (DataGridViewRow row in dgModel.Rows)
            {
                if (IsRowChecked(row) == true)
                {
                    double val = Utils.GetCellValue(row.Cells[col.Index]);
                    if (double.IsNaN(val) == false && double.IsInfinity(val) == false)
                    {
                        // The cast to decimal throws OverflowException for magnitudes beyond
                        // decimal's range, about 7.9e28.
                        avSum += (Decimal)val;

                        cnt++;
                    }
                }
            }
            Double av;
            if (cnt > 0)
            {
                av = (Double)(avSum / cnt);
            }
            else
            {
                av = Double.NaN;
            }

            return av;
        }

        /// <summary>
        /// Marshals the fill to the UI thread when called from a worker thread. An exception raised
        /// inside Invoke comes back to the caller.
        /// </summary>
        private void FillApprCol(int selectedParamColIndex, List<double[]> data, List<double[]> data2, IAlgorithm alg, List<int> selectedOutParamColIndexes, DataGridView grid)
        {
            #region FillApprCol
            if (this.InvokeRequired == true)
            {
                this.Invoke((FillApprColDelegate)FillApprColInternal, selectedParamColIndex, data, data2, alg, selectedOutParamColIndexes, grid);
            }
            else
            {
                FillApprColInternal(selectedParamColIndex, data, data2, alg, selectedOutParamColIndexes, grid);
            }
        }

        /// <summary>
        /// Writes one algorithm's results for one output parameter. In the model grid it shows the
        /// approximation or its error, colours cells against the error limit, and stores the
        /// coefficient of determination. In the parametric grid it writes the approximated values
        /// only.
        /// </summary>
        private void FillApprColInternal(int selectedParamColIndex, List<double[]> data, List<double[]> data2, IAlgorithm alg, List<int> selectedOutParamColIndexes, DataGridView grid)
        {
            iosoDebug.WriteNewTimePoint("FillApprCol. Start");

            try
            {
                double errLimit = (double)nudErrLimit.Value;

                bool isOut;
                int paramIndex = ParamIndex(dgModel.Columns[selectedParamColIndex].Name, out isOut);
                AddToLogAssertIf("FillApprCol - param not found", (paramIndex < 0));

                // col is always the model grid's output column, even when filling the parametric
                // grid. The approximation column name combines the parameter index with the
                // algorithm control's name.
                DataGridViewColumn col = dgModel.Columns[ColParamName(iosoDataGridViewColumnType.Output, paramIndex, null)];

                iosoCheckCtl ctl = FindAlgCtl(alg.Name);
                AddToLogAssertIf("FillApprCol. Condition: null != ctl", null == ctl);
                DataGridViewColumn colAppr = dgModel.Columns[ColParamName(iosoDataGridViewColumnType.OutputApproximation, paramIndex, ctl.Name)];
                AddToLogAssertIf("FillApprCol: колонка аппроксимации не найдена", null == colAppr);

                AddToLogAssertIf("FillApprCol - только у выходных параметров могут быть доп.колонки аппроксимации.", isOut);
                AddToLogAssertIf("FillApprCol - колонка аппроксимации не найдена.", colAppr == null);

                int rowDataIndex = 0;

                #region вычисление Кдт

                double s1 = 0;
                double s2_2 = 0;

                Double colAv = CalcColAvarage(col);

                // dataIndex is the column's position among the selected output columns, and it is
                // passed to Calculate as the output index.
                int dataIndex = OutParamDataIndex(col, selectedOutParamColIndexes);

                #endregion

                #region
                if (grid == dgModel)
                {
                    if (data != null && data.Count > 0)
                    {
                        foreach (DataGridViewRow row in dgModel.Rows)
                        {
                            DataGridViewRow rowLocal = row;
                            // Computed before CalcApprRow runs, because CalcApprRow changes the
                            // row. It uses the same rule by which CalcApprRow skips a row:
                            // unchecked, or hidden with no Tag.
                            bool rowConsumesData = IsRowChecked(rowLocal) == true && (rowLocal.Visible == true || rowLocal.Tag != null);
                            double valueAppr = CalcApprRow(data, alg, col, colAppr, rowDataIndex, rowLocal, dataIndex);
                            if (double.IsNaN(valueAppr) == false && double.IsInfinity(valueAppr) == false)
                            {
                                double valueY = Utils.GetCellValue(row.Cells[col.Index]);
                                if (double.IsNaN(valueY) == false && double.IsInfinity(valueY) == false)
                                {
                                    // s1 is the residual sum of squares and s2_2 the total sum of
                                    // squares about the column average, both over rows where the
                                    // approximation and the actual value are finite.
                                    s1 += Math.Pow(valueY - valueAppr, 2);
                                    s2_2 += Math.Pow(valueY - colAv, 2);

                                    #region
                                    DataGridViewCell cell = rowLocal.Cells[colAppr.Index];
                                    double qwe0 = CalcError(valueY, valueAppr);
                                    // The cell shows the approximated value when the first display
                                    // type is selected, and the error from CalcError otherwise.
                                    if (cmbApprDataShowType.SelectedIndex == 0)
                                    {
                                        cell.Value = Utils.ToDouble(valueAppr);
                                    }
                                    else
                                    {
                                        cell.Value = Utils.ToDouble(qwe0);
                                    }
                                    // A row whose absolute error exceeds the limit gets the error
                                    // colour and is tagged ErrLimited. Any other row has its Tag
                                    // cleared.
                                    bool limitError = errLimit < Math.Abs(qwe0);
                                    Color color = limitError ? ParamOutApproximationForeColor_ValueError : ParamOutApproximationForeColor_ValueNoError;
                                    if (color != cell.Style.ForeColor)
                                    {
                                        cell.Style.ForeColor = color;
                                    }
                                    rowLocal.Tag = limitError ? ErrLimited : null;
                                    #endregion

                                }
                            }

                            // Advances for every row that took a data row, so data[]
                            // stays aligned with the rows that actually fed it.
                            // CalcApprRow asserts when the index runs past the data.
                            if (rowConsumesData == true)
                            {
                                rowDataIndex++;
                            }
                        }

                        #region
                        // The coefficient is 1 when the residuals are zero, which includes the
                        // case of no usable rows. It is NaN when every actual value equals the
                        // average, and otherwise 1 - s1/s2_2 rounded to 3 places; for example, s1
                        // = 2 and s2_2 = 8 give 0.75.
                        if (0 == s1)
                        {
                            alg.CoefDeterm = 1;
                        }
                        else if (0 == s2_2)//"Данные у выходных одинаковы: "
                        {
                            alg.CoefDeterm = Double.NaN;
                        }
                        else
                        {
                            alg.CoefDeterm = Math.Round(1 - s1 / s2_2, 3);
                        }

                        // Stored per algorithm name and output parameter index, where
                        // SetCoeffDeterm looks it up.
                        if (_algParamKdts.ContainsKey(alg.Name) == false)
                            _algParamKdts.Add(alg.Name, new Dictionary<int, double>());

                        if (_algParamKdts[alg.Name].ContainsKey(paramIndex) == false)
                        {
                            _algParamKdts[alg.Name].Add(paramIndex, alg.CoefDeterm);
                        }
                        else
                        {
                            _algParamKdts[alg.Name][paramIndex] = alg.CoefDeterm;
                        }
                        #endregion
                        ResetColFormat(colAppr);
                    }
                }
                else
                {
                    if (data2 != null && data2.Count > 0)
                    {
                        rowDataIndex = 0;

                        // The parametric grid is expected to have the approximation column at the
                        // same index as the model grid.
                        colAppr = dgParametric.Columns[colAppr.Index];

                        foreach (DataGridViewRow row in dgParametric.Rows)
                        {
                            DataGridViewRow rowLocal = row;
                            double valueAppr = CalcApprRow(data2, alg, col, colAppr, rowDataIndex, rowLocal, dataIndex);
                            if (double.IsNaN(valueAppr) == false && double.IsInfinity(valueAppr) == false)
                            {
                                DataGridViewCell cell = rowLocal.Cells[colAppr.Index];
                                cell.Value = Utils.ToDouble(valueAppr);
                                // Unlike the model branch, the data index advances only when a
                                // finite value was produced.
                                rowDataIndex++;

                                // Lets the UI process pending messages after each written row.
                                Application.DoEvents();
                            }
                        }
                        ResetColFormat(colAppr);
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so FillApprCols logs it again and
                // FillApprColsAndDrawInterpolatedDataInvoke records it. The Finish time point is
                // not written in that case.
                AddToLog("FillApprCol", ex, true);
                throw ex;
            }

            iosoDebug.WriteNewTimePoint("FillApprCol. Finish");
        }
        #endregion FillApprCol

        public static double CalcError(double val, double valAppr)
        {
            return nmShared.nmMathHelper.CalcError(val, valAppr, false);
        }

        /// <summary>
        /// Returns NaN and clears the approximation cell for rows that do not feed data. Otherwise
        /// it evaluates the algorithm on data row rowDataIndex.
        /// </summary>
        private double CalcApprRow(List<double[]> data, IAlgorithm alg, DataGridViewColumn colY, DataGridViewColumn colAppr, int rowDataIndex, DataGridViewRow row, int yIndex)
        {
            if (IsRowChecked(row) == false)
            {
                row.Cells[colAppr.Index].Value = null;
                return Double.NaN;
            }

            if (row.Visible == false && row.Tag == null)//не порожденные строки
            {
                row.Cells[colAppr.Index].Value = null;
                return Double.NaN;
            }

            AddToLogAssertIf("FillApprCol: rowIndex >= data.Count", (rowDataIndex >= data.Count));
            double[] rowData = data[rowDataIndex];
            // The last element of the data row is the output value, so only the inputs are passed;
            // for example, [x1, x2, y] becomes [x1, x2].
            return Calculate(alg, rowData.ToList().GetRange(0, rowData.Length - 1).ToArray(), yIndex);
        }

        /// <summary>
        /// Returns the column's position among the selected output column indexes. For example,
        /// with selected indexes [7, 9, 12], column 9 gives 1. It returns -1, with an assertion,
        /// for an unchecked or non-output column, and also returns -1 when the column is not in the
        /// list.
        /// </summary>
        private int OutParamDataIndex(DataGridViewColumn colY, List<int> selectedOutParamColIndexes = null)
        {
            if (IsOutOrSyntheticParamCol(colY) == false)
            {
                AddToLogAssert("YParamDataNumber. Неподходящий тип параметра.");
                return -1;
            }

            if (IsColChecked(colY) == false)
            {
                AddToLogAssert("YParamDataNumber. Отмеченность колонки должна проверяться раньше.");
                return -1;
            }

            if (selectedOutParamColIndexes == null)
            {
                selectedOutParamColIndexes = SelectedOutParamColIndexes();
            }

            return selectedOutParamColIndexes.IndexOf(colY.Index);
        }

        /// <summary>
        /// A barycentric algorithm prepared in power form is evaluated on the first input only. It
        /// uses the user expression from the power dialog when that dialog has one prepared; every
        /// other case goes to the model's Calculate.
        /// </summary>
        private double Calculate(IAlgorithm alg, double[] xVals, int yIndex = 0)
        {
            if (alg is BarycentricBase)
            {
                double x = xVals[0];
                BarycentricBase ibc = (BarycentricBase)alg;
                if (ibc.PreparedPow == true)
                {
                    if (_dlgToPow != null && _dlgToPow.PreparedPowUser == true)
                    {
                        return UserDefined.CalculateFormula(_calculator, _dlgToPow.PreparedPowUserExpression, x);
                    }
                    else
                    {
                        return ibc.CalculatePow(x);
                    }
                }
            }

            return SelteRexModel.Calculate(alg, xVals, yIndex);
        }

        /// <summary>
        /// Set elsewhere; while null, Calculate always uses the algorithm's own power form.
        /// </summary>
        dlgAlgToPow _dlgToPow;

        /// <summary>
        /// Puts the stored coefficient for the current output parameter into the control's info
        /// text. When the control is disabled or unchecked, the algorithm is null, or the X/Y
        /// selection is not an input/output pair, a not-defined text is shown instead.
        /// </summary>
        private void SetCoeffDeterm(iosoCheckCtl ctl, IAlgorithm alg)
        {
            if (_ignoreSetCoeffDeterm == true)
                return;

            string txt;
            if (ctl.Enabled == false || ctl.Checked == false || alg == null)
            {
                txt = Approximator.CoefDetermNotDefined_InfoText;
            }
            else
            {
                Point pt = GetCurrentXYParams();
                if (pt.X < 0 || pt.Y < 0)
                {
                    txt = Approximator.CoefDetermNotDefined_InfoText;
                }
                else
                {
                    double ayaya;

                    // firstTime is true when an entry already exists for this algorithm and output
                    // index.
                    bool firstTime = _algParamKdts.ContainsKey(alg.Name) && _algParamKdts[alg.Name].ContainsKey(pt.Y);

                    if (firstTime == false)
                    {
                        AddToLog("WARNING! SetCoeffDeterm. Обязательно должна быть запись в _algParamKdts к этому моменту.");
                        // When the entry is missing, the model grid is refilled, and the value is
                        // then read from alg.CoefDeterm rather than from the dictionary.
                        FillApprCols(dgModel);
                    }

                    ayaya = firstTime ? _algParamKdts[alg.Name][pt.Y] : alg.CoefDeterm;

                    // A NaN coefficient is shown as a special text. Other values use ToString, so
                    // the format follows the current culture.
                    txt = Double.IsNaN(ayaya) ? Approximator.CoefDetermIsNaN_InfoText : ayaya.ToString();
                }
            }

            ctl.InfoText = txt;
            // The tooltip is set only for the two special texts; for a numeric value the previous
            // tooltip is kept.
            if (Approximator.CoefDetermIsNaN_InfoText == txt)
            {
                ctl.InfoTextToolTip = Approximator.CoefDetermIsNaN_InfoToolTip;
            }
            else if (Approximator.CoefDetermNotDefined_InfoText == txt)
            {
                ctl.InfoTextToolTip = Approximator.CoefDetermNotDefined_InfoToolTip;
            }
        }

        private void ResetCoeffDeterm()
        {
            // Refreshes the coefficient text of every algorithm control that is checked.
            ResetCoeffDeterm(AlgorithmsControls(false, false));
        }

        private void ResetCoeffDeterm(List<iosoCheckCtl> checkCtls)
        {
            foreach (iosoCheckCtl ctl in checkCtls)
            {
                if (ctl.Checked)
                {
                    ResetCoeffDeterm(ctl);
                }
            }
        }

        /// <summary>
        /// Passes null when there is no input/output pair or the output index is outside
        /// AlgorithmList; otherwise it passes the algorithm named by the control for that output.
        /// </summary>
        private void ResetCoeffDeterm(iosoCheckCtl ctl)
        {
            Point pt = GetCurrentXYParams();
            if (pt.X < 0 || pt.Y < 0)
            {
                SetCoeffDeterm(ctl, null);
                return;
            }

            if (_model.AlgorithmList.Count <= pt.Y)
            {
                SetCoeffDeterm(ctl, null);
                return;
            }

            Algorithms.Algorithm alg = _model.AlgorithmList[pt.Y][AlgName(ctl)];

            SetCoeffDeterm(ctl, alg);
        }

        /// <summary>
        /// Converts the two combo selections into (input index, output index), with -1 for whatever
        /// cannot be formed. Y is set only when exactly one combo selects an output. For example,
        /// with 4 inputs, selX = 2 and selY = 6 give (2, 2), and two outputs give (-1, -1).
        /// </summary>
        private Point GetCurrentXYParams()
        {
            Point ret = new Point(-1, -1);

            int selX = cmbParamX_SelectedGlobalParamIndex;
            int selY = cmbParamY_SelectedGlobalParamIndex;
            int inpCount = GetInParamColsCount(false, false);
            if (selX >= inpCount && selY < inpCount)
            {
                ret.Y = selX - inpCount;
            }
            else
            {
                if (selX < inpCount && selY >= inpCount)
                {
                    ret.Y = selY - inpCount;
                }
            }

            if (selX < inpCount)
            {
                ret.X = selX;
            }
            else
            {
                if (selY < inpCount)
                {
                    ret.X = selY;
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the track controls of the input columns, in column order, keeping only checked
        /// columns unless checkedOnly is false. It throws if an input column cannot be found.
        /// </summary>
        private List<lornetroTrackCtl> GetTracks(bool checkedOnly = true)
        {
            int inpColsCount = GetInParamColsCount(false, false);
            List<lornetroTrackCtl> tracks = new List<lornetroTrackCtl>();
            for (int i = 0; i < inpColsCount; i++)
            {
                DataGridViewColumn col = ParamCol(iosoDataGridViewColumnType.Input, i);
                if (col == null)
                    throw new Exception("Internal error.");

                if (checkedOnly == false || IsColChecked(col) == true)
                {
                    tracks.Add(GetTrack(col));
                }
            }
            return tracks;
        }
    }
}
