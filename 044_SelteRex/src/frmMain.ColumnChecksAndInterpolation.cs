/*
 * Reads the model grid dgModel to classify, count and gather its parameter columns: fixed columns
 * come first, followed by input, output, synthetic and approximation columns, and each column's
 * selection state lives in a header check box looked up by column name. The gathering methods turn
 * qualifying rows into arrays of doubles, one value per chosen column, and these arrays feed the
 * approximation algorithms. Interpolate is the entry point. InterpolateInternal makes the
 * multi-variant RBF items of all checked models share one instance, collects the per-algorithm
 * work, and runs it on a background thread with Parallel.ForEach under a cancellable progress
 * dialog. On cancellation or error it unchecks and unprepares the affected algorithms, and it
 * returns a map from algorithm to exception that Interpolate folds into one message.
 */
using iosoLog;
using CalraTo;
using nmMUI;
using static nmMUI.nmMUISupport;
using nmParamStudies;
using nmProjSettings;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Rbf = CalraTo.SelteRexModel.Algorithms.Rbf;
using LeastSquaresLinear = CalraTo.SelteRexModel.Algorithms.LeastSquaresLinear;

namespace SelteRex
{
    public partial class frmMain : Form
    {
        #region Support methods
        /// <summary>
        /// Static wrappers so that the Utils column tests can be passed as CheckParamColIs
        /// delegates, alongside the instance tests for input and output columns.
        /// </summary>
        static bool IsSynParamCol(DataGridViewColumn col) => Utils.IsSyntheticParamCol(col);
        static bool IsApproximationCol(DataGridViewColumn col) => Utils.IsApproximationCol(col);

        /// <summary>
        /// Counts the leading columns that come before the first input, output or synthetic column;
        /// for example, columns [No, Check, X1, Y1] give 2. Counting stops at the first parameter
        /// column, so non-parameter columns placed after it are not counted. If the grid has no
        /// parameter columns, the result is the total column count.
        /// </summary>
        int GetFixedColsCount()
        {
            int res = 0;
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (IsInParamCol(col)) break;
                if (IsOutOrSyntheticParamCol(col)) break;
                res++;
            }
            return res;
        }

        /// <summary>
        /// Counts the columns for which func holds. The optional filters are ANDed: with
        /// checkedOnly and visibleOnly both true, a hidden checked column or a visible unchecked
        /// one is not counted.
        /// </summary>
        int CountParamCols(CheckParamColIs func, bool checkedOnly = false, bool visibleOnly = false)
        {
            int res = 0;
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (func(col))
                {
                    if (!checkedOnly || IsColChecked(col))
                    {
                        if (
                            (!visibleOnly)
                            ||
                            (col.Visible)
                            )
                            res++;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Maps a column type to its predicate. For Output, syntheticIsOutput decides whether
        /// synthetic columns count as outputs. Any type not listed, such as None, returns the
        /// fixed-column count rather than a parameter count.
        /// </summary>
        int CountParamCols(iosoDataGridViewColumnType colType, bool checkedOnly = false, bool visibleOnly = false, bool syntheticIsOutput = true)
        {
            switch (colType)
            {
                case iosoDataGridViewColumnType.Input:
                    return CountParamCols(IsInParamCol, checkedOnly, visibleOnly);
                case iosoDataGridViewColumnType.Output:
                    if (syntheticIsOutput)
                        return CountParamCols(IsOutOrSyntheticParamCol, checkedOnly, visibleOnly);
                    else
                        return CountParamCols(IsOutOnlyParamCol, checkedOnly, visibleOnly);
                case iosoDataGridViewColumnType.OutputSynthetic:
                    return CountParamCols(IsSynParamCol, checkedOnly, visibleOnly);
                case iosoDataGridViewColumnType.OutputApproximation:
                    return CountParamCols(IsApproximationCol, checkedOnly, visibleOnly);
            }
            return GetFixedColsCount();
        }

        int GetInParamColsCount(bool checkedOnly, bool visibleOnly = false)
        {
            return CountParamCols(iosoDataGridViewColumnType.Input, checkedOnly, visibleOnly, true);
        }

        int GetOutParamColsCount(bool checkedOnly, bool visibleOnly = false, bool syntheticIsOutput = true)
        {
            return CountParamCols(iosoDataGridViewColumnType.Output, checkedOnly, visibleOnly, syntheticIsOutput);
        }

        int GetVisibleInParamColsCount() => CountParamCols(iosoDataGridViewColumnType.Input, false, true, true);
        int GetVisibleOutParamColsCount(bool syntheticIsOutput = true) => CountParamCols(iosoDataGridViewColumnType.Output, false, true, syntheticIsOutput);
        int GetVisibleApprParamColsCount() => CountParamCols(iosoDataGridViewColumnType.OutputApproximation, false, true, true);

        /// <summary>
        /// A column reads as checked only when its header check box exists and is ticked. A missing
        /// box, or any exception while looking it up, reads as unchecked.
        /// </summary>
        bool IsColChecked(DataGridViewColumn col)
        {
            try
            {
                CheckBox cbx = HeaderCheckBox(col.Name);
                if (cbx == null) return false;
                return cbx.Checked;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the grid indexes of output and synthetic columns in grid order, optionally only
        /// the checked ones. Here the header box is read directly instead of through IsColChecked.
        /// </summary>
        List<int> OutParamColIndexes(bool checkedOnly)
        {
            List<int> res = new List<int>();
            for (int i = 0; i < dgModel.ColumnCount; i++)
            {
                DataGridViewColumn col = dgModel.Columns[i];
                if (IsOutOrSyntheticParamCol(col))
                {
                    bool checkedOrDoesnt = true;
                    if (checkedOnly)
                    {
                        CheckBox cbx = HeaderCheckBox(col.Name);
                        checkedOrDoesnt = cbx.Checked;
                    }
                    if (checkedOrDoesnt)
                        res.Add(i);
                }
            }
            return res;
        }

        List<int> SelectedOutParamColIndexes() => OutParamColIndexes(true);
        /// <summary>
        /// Reading header check boxes belongs on the UI thread, so a call from a worker thread is
        /// marshalled through Invoke. Both paths return the same list.
        /// </summary>
        List<int> SelectedOutParamColIndexesInvoke()
        {
            if (InvokeRequired)
            {
                return (List<int>)Invoke(new SelectedOutParamColIndexesDelegate(SelectedOutParamColIndexes));
            }
            else
            {
                return SelectedOutParamColIndexes();
            }
        }

        /// <summary>
        /// Unlike SelectedOutParamColIndexes, this returns each checked output column's ParamIndex
        /// from its column info rather than its grid position. Columns without a header box are
        /// skipped.
        /// </summary>
        List<int> SelectedOutParamIndexes()
        {
            List<int> res = new List<int>();
            for (int i = 0; i < dgModel.ColumnCount; i++)
            {
                DataGridViewColumn col = dgModel.Columns[i];
                if (IsOutOrSyntheticParamCol(col))
                {
                    CheckBox cbx = HeaderCheckBox(col.Name);
                    if (cbx != null && cbx.Checked)
                    {
                        var colInfo = DataGridViewColumnEx.Info(col);
                        res.Add(colInfo.ParamIndex);
                    }
                }
            }
            return res;
        }

        List<int> SelectedParamColIndexes(int selectedColumnIndexY = -1) => ParamColIndexes(true, selectedColumnIndexY);

        /// <summary>
        /// Collects input and output/synthetic column indexes in grid order. When
        /// selectedColumnIndexY is 0 or more, every input column is kept but only the output column
        /// at that grid index. For example, inputs at 2 and 3, outputs at 4 and 5, and Y = 5 give
        /// [2, 3, 5]. The checkedOnly filter is applied before that.
        /// </summary>
        List<int> ParamColIndexes(bool checkedOnly, int selectedColumnIndexY = -1)
        {
            List<int> res = new List<int>();
            for (int i = 0; i < dgModel.ColumnCount; i++)
            {
                DataGridViewColumn col = dgModel.Columns[i];
                if (
                    IsInParamCol(col)
                    ||
                    IsOutOrSyntheticParamCol(col)
                    )
                {
                    CheckBox cbx = HeaderCheckBox(col.Name);
                    if (!checkedOnly || cbx.Checked)
                    {
                        if (
                            (selectedColumnIndexY < 0)
                            ||
                            (
                                IsInParamCol(col)
                                ||
                                (i == selectedColumnIndexY)
                               )
                           )
                            res.Add(i);
                    }
                }
            }
            return res;
        }

        List<DataArrayPoint> GetCheckedParamsDataAndCallNumbers(DataGridView grid, int selectedColumnIndexY = -1,
            RowCollectVisibilityModes visibilityMode = RowCollectVisibilityModes.VisibleAndErrLimited) => GetParamsDataAndCallNumbers(grid, true, selectedColumnIndexY, visibilityMode);

        List<DataArrayPoint> GetParamsDataAndCallNumbers(DataGridView grid, bool checkedOutParamsOnly, int selectedColumnIndexY = -1,
            RowCollectVisibilityModes visibilityMode = RowCollectVisibilityModes.VisibleAndErrLimited) => GetParamsDataAndCallNumbers(grid, ParamColIndexes(checkedOutParamsOnly, selectedColumnIndexY), true, visibilityMode);

        /// <summary>
        /// Builds one DataArrayPoint per qualifying row, holding the row's call index and one value
        /// for each entry of paramColIndexes, in that same order. This lets callers match values to
        /// columns by position.
        /// </summary>
        List<DataArrayPoint> GetParamsDataAndCallNumbers(DataGridView grid, List<int> paramColIndexes, bool checkedRowsOnly, RowCollectVisibilityModes visibilityMode, bool forceShowErrLimited = true)
        {
            List<DataArrayPoint> res = new List<DataArrayPoint>();
            IEnumerable rows = grid.Rows;
            
            foreach (DataGridViewRow row in rows)
            {
                // In VisibleAndErrLimited mode a hidden row is still taken when its Tag is set.
                if ((visibilityMode == RowCollectVisibilityModes.All) || row.Visible || (row.Tag != null))
                {
                    if ((visibilityMode == RowCollectVisibilityModes.VisibleAndErrLimited) || row.Visible)
                    {
                        // Row selection through IsRowChecked is separate from column selection;
                        // both apply when checkedRowsOnly is true.
                        if (!checkedRowsOnly || IsRowChecked(row))
                        {
                            DataArrayPoint pnt = new DataArrayPoint();
                            pnt.CallIndex = RowCallIndex(row);
                            pnt.Values = new double[paramColIndexes.Count];
                            for (int i = 0; i < pnt.Values.Length; i++)
                            {
                                int colIndex = paramColIndexes[i];

                                object oval = row.Cells[colIndex].Value;
                                double dval = double.NaN;
                                if (oval is string cast_oval)
                                {
                                    if (!double.TryParse(cast_oval, out dval))
                                    {
                                        dval = double.NaN;
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        dval = Utils.ToDouble(oval, Utils.ToDoubleOnErrorMode.ShowMessageBox);
                                    }
                                    catch { }
                                }
                                pnt.Values[i] = dval;
                            }
                            res.Add(pnt);
                        }
                    }
                }
            }
            return res;
        }

        List<double[]> GetCheckedParamsData(DataGridView grid, int selectedColumnIndexY = -1)
        {
            return GetParamsData(grid, true, selectedColumnIndexY);
        }

        /// <summary>
        /// Keeps only the value arrays, in row order, and drops the call indexes. The result is an
        /// empty list when no row qualifies.
        /// </summary>
        List<double[]> GetParamsData(DataGridView grid, bool checkedOutParamsOnly, int selectedColumnIndexY = -1)
        {
            var data_calls_numbers = GetParamsDataAndCallNumbers(grid, checkedOutParamsOnly, selectedColumnIndexY);
            var res = new List<double[]>();
            if ((data_calls_numbers != null) && (data_calls_numbers.Count > 0))
            {
                foreach (var pnt in data_calls_numbers)
                {
                    res.Add(pnt.Values);
                }
            }
            return res;
        }

        /// <summary>
        /// Track controls live in pnlTracks under "track_" plus the header check box name. The
        /// indexer gives null when no such control exists, and the cast passes that null through.
        /// </summary>
        lornetroTrackCtl GetTrack(string nameCbx)
        {
            Control res = this.pnlTracks.Controls["track_" + nameCbx];
            lornetroTrackCtl track = (lornetroTrackCtl)res;
            return track;
        }

        lornetroTrackCtl GetTrack(DataGridViewColumn col)
        {
            return GetTrack(HeaderCheckBoxName(col.Name));
        }

        /// <summary>
        /// Resolves the column through CurrentGrid, not dgModel, so the index must refer to the
        /// grid that is currently shown.
        /// </summary>
        lornetroTrackCtl GetTrack(int colIndex)
        {
            return GetTrack(CurrentGrid.Columns[colIndex]);
        }

        lornetroTrackCtl GetTrack(CheckBox cbx)
        {
            return GetTrack(cbx.Name);
        }

        /// <summary>
        /// Builds the same key that GetTrack looks up, without resolving the control.
        /// </summary>
        string GetTrackName(string colName)
        {
            return "track_" + HeaderCheckBoxName(colName);
        }

        string GetTrackName(DataGridViewColumn col)
        {
            return GetTrackName(col.Name);
        }

        /// <summary>
        /// The checked filter runs first. After that the column must be an input when useInParams
        /// is set, or an output/synthetic column when useOutParams is set; with both false nothing
        /// qualifies.
        /// </summary>
        bool IsCheckableCol(DataGridViewColumn col, bool checkedOnly, bool useInParams, bool useOutParams)
        {
            if (checkedOnly)
            {
                if (!IsColChecked(col))
                {
                    return false;
                }
            }

            return 
                ((useInParams && IsInParamCol(col))
                ||
                 (useOutParams && IsOutOrSyntheticParamCol(col))
                );
        }

        /// <summary>
        /// GetParamsColIndexes, GetParamsNames and GetParamsColumns share one filter and walk
        /// dgModel in the same order. Called with the same arguments on an unchanged grid, their
        /// lists line up element by element.
        /// </summary>
        List<int> GetParamsColIndexes(bool checkedOnly, bool useInParams = true, bool useOutParams = true)
        {
            List<int> res = new List<int>();
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (IsCheckableCol(col, checkedOnly, useInParams, useOutParams))
                {
                    res.Add(col.Index);
                }
            }
            return res;
        }

        List<string> GetParamsNames(bool checkedOnly, bool useInParams = true, bool useOutParams = true)
        {
            List<string> res = new List<string>();
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (IsCheckableCol(col, checkedOnly, useInParams, useOutParams))
                {
                    res.Add(col.HeaderText);
                }
            }
            return res;
        }

        List<DataGridViewColumn> GetParamsColumns(bool checkedOnly, bool useInParams = true, bool useOutParams = true)
        {
            List<DataGridViewColumn> res = new List<DataGridViewColumn>();
            foreach (DataGridViewColumn col in dgModel.Columns)
            {
                if (IsCheckableCol(col, checkedOnly, useInParams, useOutParams))
                {
                    res.Add(col);
                }
            }
            return res;
        }

        List<string> GetCheckedParamsNames() => GetParamsNames(true);

        private bool CheckSelectedApprColIndexes() => CheckSelectedApprColIndexes(SelectedParamColIndexes(), true);

        /// <summary>
        /// Requires the X and Y combo selections to point at selected columns of different types. A
        /// combo index below the input count picks that input column; otherwise it picks output
        /// column (index − inputs). For example, with 3 inputs, index 4 is the second output
        /// column. Returns false when there are no input columns.
        /// </summary>
        private bool CheckSelectedApprColIndexes(List<int> selectedParamColIndexes, bool showMessage)
        {
            var selectedParamsIndexes = new HashSet<int>(selectedParamColIndexes);

            iosoDataGridViewColumnType typeX = iosoDataGridViewColumnType.None;
            iosoDataGridViewColumnType typeY = iosoDataGridViewColumnType.None;

            int inParams = GetInParamColsCount(false, false);
            if (inParams == 0) return false;

            int colIndex = cmbParamX_SelectedGlobalParamIndex;
            DataGridViewColumn col = (colIndex < inParams) ? ParamCol(iosoDataGridViewColumnType.Input, colIndex) : ParamCol(iosoDataGridViewColumnType.Output, (colIndex - inParams));
            if (selectedParamsIndexes.Contains(col.Index))
            {
                typeX = GetColType(col, true);
            }

            colIndex = cmbParamY_SelectedIndex;
            col = (colIndex < inParams) ? ParamCol(iosoDataGridViewColumnType.Input, colIndex) : ParamCol(iosoDataGridViewColumnType.Output, (colIndex - inParams));
            if (selectedParamsIndexes.Contains(col.Index))
            {
                typeY = GetColType(col, true);
            }

            // X on a selected input and Y on a selected output gives true. Two inputs, or any
            // unselected side (left as None), gives false; the message box is shown only when
            // showMessage is set.
            bool res = !((typeX == iosoDataGridViewColumnType.None) || (typeY == iosoDataGridViewColumnType.None) || (typeX == typeY));
            if ((!res) && (showMessage))
            {
                MessageBox.Show(this, Approximator.CheckSelectedApprColIndexes_Msg, "IOSO. Approximator");
            }
            return res;
        }

        /// <summary>
        /// Joins one formatted line per failed algorithm. For alglib exceptions, a fixed prefix and
        /// their msg field replace Message. The result is null when the map is null or empty, and
        /// callers take null to mean no errors.
        /// </summary>
        string CollectInterpolationExceptions(Dictionary<CalraTo.SelteRexModel.Algorithms.IAlgorithm, Exception> exceptions)
        {
            string exceptionsStr = null;
            if (exceptions != null)
            {
                if (exceptions.Count > 0)
                {
                    foreach (KeyValuePair<CalraTo.SelteRexModel.Algorithms.IAlgorithm, Exception> pair in exceptions)
                    {
                        Exception ex = pair.Value;
                        exceptionsStr += string.Format(Approximator.frmMain_InterpolationErrMsg,
                            (ex is alglib.alglibexception) ? (Approximator.frmMain_InterpolationErrMsg_alglibexception + "\r\n" + ((alglib.alglibexception)ex).msg) : ex.Message)
                            + "\r\n";
                    }
                }
            }

            return exceptionsStr;
        }

        /// <summary>
        /// Recomputes the RBF S array from the given base and coefficient together with the input
        /// values currently in dgModel. RbfReinitS stores the result back into the algorithm.
        /// </summary>
        private double[] ReinitS(double rBase, double k)
        {
            return CalraTo.Utils.ReInitS(rBase, k, GetInParamsValues(dgModel));
        }

        private void RbfReinitS(CalraTo.SelteRexModel.Algorithms.Rbf algRbf)
        {
            algRbf.S = ReinitS(algRbf.RBase, algRbf.K);
        }
        #endregion Support methods

        #region Interpolation
        /// <summary>
        /// Runs InterpolateInternal with forced preparation and refreshes the graph tracks.
        /// Collected per-algorithm errors are then raised as one exception, so they end in the same
        /// catch as failures thrown by the calls. That catch either rethrows, wrapping the original
        /// when throwIfException is set, or shows an error box. Does nothing when the model has no
        /// algorithms.
        /// </summary>
        public void Interpolate(bool throwIfException = false)
        {
            try
            {
                if (_model.AlgorithmList.Count == 0) return;

                string exceptionsStr = CollectInterpolationExceptions(InterpolateInternal(true));

                GraphTracksUpdate();

                if (exceptionsStr != null)
                {
                    throw new Exception(exceptionsStr);
                }
            }
            catch(Exception exc)
            {
                string msg = string.Format(Approximator.frmMain_InterpolationErrMsg,
                    (exc is alglib.alglibexception) ? (Approximator.frmMain_InterpolationErrMsg_alglibexception + "\r\n" + ((alglib.alglibexception)exc).msg) : exc.Message);
                if (throwIfException) throw new Exception(msg, exc);
                MessageBox.Show(this, msg, Approximator.frmMain_Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns null at once unless reapproximation is on, through the check box or
        /// _manualReapproximate. ctlOnly limits the RBF sharing step to a multi-variant RBF
        /// control, dropLineHistory clears series history first, and drawData enables the final
        /// redraw.
        /// </summary>
        Dictionary<CalraTo.SelteRexModel.Algorithms.IAlgorithm, Exception> InterpolateInternal(bool forcePrepare, iosoCheckCtl ctlOnly = null, bool dropLineHistory = true, bool drawData = true)
        {
            if ((!cbxReapproximate.Checked) && (!_manualReapproximate)) return null;

            // Only checked input columns are counted; this count goes to every rebuild iteration.
            int inParams = GetInParamColsCount(true);

            iosoDebug.WriteNewTimePoint("Interpolate. Start", 0, true, "   ");

            if (dropLineHistory)
            {
                ClearSeriesHistory(ctlOnly);
            }

            // ny counts the checked approximation models visited. The first checked
            // MultiVariantKV3 RBF found becomes algRbfVectorFirst and is unlocked for preparing,
            // while each later model's one is replaced by a shared locked instance.
            Rbf algRbfVectorFirst = null;
            int ny = 0;
            if (_model.AlgorithmList.Count > 0)
            {
                if ((ctlOnly == null)
                    ||
                    ((ctlOnly.Tag is Rbf) && ((CalraTo.SelteRexModel.Algorithms.Rbf.Modes.MultiVariantKV3 == ((Rbf)ctlOnly.Tag).Mode))
                   )
                   )
                {
                    // The algorithm name serves as the key in each model, so a throwaway instance
                    // supplies it.
                    string algRbfName = new Rbf(Rbf.Modes.MultiVariantKV3).Name;

                    // A single placeholder is shared by every later model. Its PreparingLocked
                    // flag is how the swap after the parallel run recognises it.
                    Rbf algRbf = new Rbf(Rbf.Modes.MultiVariantKV3);
                    algRbf.PreparingLocked = true;
                    algRbf.Checked = true;

                    foreach (CalraTo.SelteRexModel.Algorithms approxModel in _model.AlgorithmList)
                    {
                        if (approxModel.Checked)
                        {
                            ny++;
                            Rbf rbfAlg = (Rbf)approxModel[algRbfName];
                            if (rbfAlg.Checked)
                            {
                                // If a checked RBF is already prepared and preparation is not
                                // forced, the scan stops. Then no shared instance may be picked,
                                // and ny counts only the models seen so far.
                                if (rbfAlg.Prepared && !forcePrepare)
                                {
                                    break;
                                }
                                if (algRbfVectorFirst == null)
                                {
                                    algRbfVectorFirst = rbfAlg;
                                    algRbfVectorFirst.PreparingLocked = false;
                                }
                                else
                                {
                                    approxModel[algRbfName] = algRbf;
                                }
                            }
                        }
                    }
                }
            }

            List<double[]> rbfVectorData = null;
            if (algRbfVectorFirst != null)
            {
                // Checked-column data is read on the UI thread before the worker starts, and only
                // when a shared RBF instance exists.
                rbfVectorData = GetCheckedParamsData(dgModel);
            }

            CollectParamsAndAlgsListsForCalc(ctlOnly, out DataGridViewColumn colY, out Dictionary<int, List<double[]>> algItemsData, out Dictionary<int, List<double[]>> algItemsData2, out List<iosoCheckCtl> ctlAlgs, out List<InterpolateItemAlgData> algItems);

            ConcurrentDictionary<CalraTo.SelteRexModel.Algorithms.IAlgorithm, Exception> exceptions = new ConcurrentDictionary<CalraTo.SelteRexModel.Algorithms.IAlgorithm, Exception>();

            // A fresh token source is given to the progress dialog so that its cancel can stop the
            // parallel loop. The same source is disposed after the worker finishes.
            CancellationTokenSource cts = _dlgProgress.Cancellation = new CancellationTokenSource();

            ParallelOptions po = new ParallelOptions();
            po.CancellationToken = cts.Token;
            po.MaxDegreeOfParallelism = Environment.ProcessorCount;

            try
            {
                // Worker thread body. It ends in a finally that closes the dialog, which is what
                // releases the UI thread blocked in ShowDialog.
                _threadInterpolateInternal = new Thread(delegate ()
                {
                    iosoDebug.WriteNewTimePoint("Interpolate. Thread start", 0, false, "   ");

                    try
                    {
                        // In normal mode the worker waits up to 100 × 100 ms = 10 s for the dialog
                        // to appear, then reports a first 100-unit step.
                        if (_rebuildModel == RebuildModelModes.None)
                        {
                            for (int i = 100; (!_dlgProgress.Visible) && (i > 0); i--)
                            {
                                Thread.Sleep(100);
                            }

                            if (_dlgProgress.Visible)
                            {
                                _dlgProgress.Progress(100);
                            }
                        }

                        // Iterations exit early once the loop is stopped or faulted. For a
                        // LeastSquaresLinear item, Break is requested: that item still runs and
                        // earlier items finish, but no items later in the list are started
                        // afterwards.
                        Parallel.ForEach(algItems, po, (algItem, state) =>
                        {
                            if (state.IsStopped || state.IsExceptional || state.ShouldExitCurrentIteration)
                            {
                                return;
                            }

                            if (algItem.Alg is LeastSquaresLinear)
                            {
                                // Последний, дальше ничего нельзя считать параллельно
                                state.Break();
                            }

                            // The exception map is a ConcurrentDictionary because it is shared by
                            // iterations running at the same time.
                            DoRebuildIteration(forcePrepare, algItem, inParams, ny, rbfVectorData, algItemsData, exceptions, cts);
                        });

                        // Выравнивание параметров соседних сеток
                        if (algItems.Count > 0)
                        {
                            // After the loop, every locked MultiVariantKV3 placeholder in every
                            // model is replaced by algRbfVectorFirst, whose own lock was cleared.
                            // Work items holding a MultiVariantKV3 RBF are pointed at it too, so
                            // all models and items end up sharing that instance.
                            foreach (CalraTo.SelteRexModel.Algorithms approxModel in _model.AlgorithmList)
                            {
                                for (int i = 0; i < approxModel.Count; i++)
                                {
                                    KeyValuePair<string, CalraTo.SelteRexModel.Algorithms.Algorithm> res = approxModel.ElementAt(i);
                                    if (res.Value is Rbf)
                                    {
                                        Rbf rbfAlg = (Rbf)res.Value;
                                        if ((Rbf.Modes.MultiVariantKV3 == rbfAlg.Mode) && (rbfAlg.PreparingLocked) && (algRbfVectorFirst != null))
                                        {
                                            approxModel[rbfAlg.Name] = algRbfVectorFirst;
                                        }
                                    }
                                }
                                foreach (InterpolateItemAlgData algItem in algItems)
                                {
                                    CalraTo.SelteRexModel.Algorithms.Algorithm alg = (CalraTo.SelteRexModel.Algorithms.Algorithm)algItem.Alg;
                                    if (alg is Rbf)
                                    {
                                        Rbf rbfAlg = (Rbf)alg;
                                        if ((Rbf.Modes.MultiVariantKV3 == rbfAlg.Mode) && (algRbfVectorFirst != null))
                                        {
                                            algItem.Alg = algRbfVectorFirst;
                                        }
                                    }
                                }
                            }
                        }
                        if (_dlgProgress.Visible)
                        {
                            _dlgProgress.SetText(Approximator.frmMain_dlgProgress_ImageUpdating_Msg);
                        }
                        // Results go into the approximation columns and are drawn through the
                        // Invoke-based method, because this code runs on the worker thread.
                        if (_rebuildModel == RebuildModelModes.None)
                        {
                            FillApprColsAndDrawInterpolatedDataInvoke(algItems, algItemsData, algItemsData2, exceptions, CurrentGrid);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception exc)
                    {
                        // Any other failure cancels the token, so the cleanup on the UI thread
                        // takes the failure path even without entries in the map.
                        if (cts != null)
                        {
                            if (!cts.IsCancellationRequested)
                            {
                                cts.Cancel();
                                try
                                {
                                    exceptions.AddOrUpdate(null, exc, (key, existingVal) => exc);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (_dlgProgress.Visible)
                        {
                            _dlgProgress.Stop();
                        }
                        iosoDebug.WriteNewTimePoint("Interpolate. Thread. Finish", 0, false, "   ");
                    }
                });
                // The thread starts only when there is work. With no items, drawing happens later
                // in the drawData block instead.
                if (algItems.Count > 0)
                {
                    _threadInterpolateInternal.Priority = ThreadPriority.BelowNormal;
                    _threadInterpolateInternal.Name = "Interpolation " + _threadInterpolationCounter++;
                    _threadInterpolateInternal.Start();

                    if (_rebuildModel == RebuildModelModes.None)
                    {
                        // The progress limit is (items needing preparation + all items + active
                        // charts + 1) × 100, where an RBF item needing preparation counts only
                        // when it comes first. For example, 2 unprepared non-RBF items among 3 and
                        // one active chart give (2 + 3 + 1 + 1) × 100 = 700.
                        int algCounter = 0;
                        for (int i = 0; i < algItems.Count; i++)
                        {
                            InterpolateItemAlgData algItem = algItems[i];
                            if (forcePrepare || (!algItem.Alg.Prepared))
                            {
                                if ((!(algItem.Alg is Rbf)) || (i == 0))
                                    algCounter++;
                            }
                        }

                        int additionalProgressOperationsCountWhichAddedToTheGridCompletion = (chartUnion.Visible && (chartUnion.ActiveCharts.Length != 0)) ? (chartUnion.ActiveCharts.Length) : 0;
                        _dlgProgress.SetProgressLimits((algCounter + algItems.Count + additionalProgressOperationsCountWhichAddedToTheGridCompletion + 1) * 100);
                        _dlgProgress.Text = Approximator.frmMain_dlgProgress_ApprModelCreation_Msg;
                        // ShowDialog blocks the UI thread modally until the worker's finally calls
                        // Stop.
                        _dlgProgress.ShowDialog(this);
                    }
                    else
                    {
                        // With no dialog, the UI thread waits a second so the worker can start,
                        // then pumps messages while it runs. The wait lasts until the worker has
                        // finished, even while it is sleeping or blocked.
                        Thread.Sleep(1000);
                        while (_threadInterpolateInternal.IsAlive)
                        {
                            Application.DoEvents();
                            Thread.Sleep(100);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            iosoDebug.WriteNewTimePoint("Interpolate. After dialog. Start", 0, false, "   ");

            // After the worker has finished, cancellation or any recorded error unchecks each
            // checked algorithm control, running the first part of its handler. It then unprepares
            // every work item and redraws with the exception map.
            if (_rebuildModel == RebuildModelModes.None)
            {
                try
                {
                    if (algItems.Count > 0)
                    {
                        if (((cts != null) && cts.IsCancellationRequested) || (exceptions.Count > 0))
                        {
                            foreach (iosoCheckCtl ctl in ctlAlgs)
                            {
                                if (ctl.Checked)
                                {
                                    ctl.Checked = false;
                                    ctlAlgs_CheckedChanged_FirstPart(ctl);
                                }
                            }
                            foreach (InterpolateItemAlgData algItem in algItems)
                            {
                                AlgUnprepare(ParamIndex(algItem.Col.Name), algItem.Alg, false);
                            }
                            FillApprColsAndDrawInterpolatedDataInvoke(algItems, algItemsData, algItemsData2, exceptions, CurrentGrid);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            // Cancellation is reported once. The source is then disposed and detached from the
            // dialog, so the next run creates its own.
            if (cts != null)
            {
                if (cts.IsCancellationRequested)
                {
                    MessageBox.Show(this, Approximator.frmMain_Stopped, Approximator.frmMain_Text);
                }
                cts.Dispose();
            }

            _dlgProgress.Cancellation = null;

            // When there were no work items, the worker did not draw, so drawing happens here. The
            // status bar line count is updated in either case.
            if (drawData && (_rebuildModel == RebuildModelModes.None))
            {
                if (algItems.Count == 0)
                {
                    DrawInterpolatedData(false, false);
                }
                UpdateStatusBarLinesCount();
            }

            iosoDebug.WriteNewTimePoint("Interpolate. After dialog. Finish", 0, false, "   ");
            iosoDebug.WriteNewTimePoint("Interpolate. Finish", 0, false, "   ");

            // Copies the concurrent map into a plain dictionary for the caller; an empty result
            // means no failures.
            return new Dictionary<CalraTo.SelteRexModel.Algorithms.IAlgorithm, Exception>(exceptions);
        }
        #endregion Interpolation
    }
}
