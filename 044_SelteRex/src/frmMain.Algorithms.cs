/*
 * Links the form's algorithm check controls, the model's per-output-parameter algorithm sets in
 * _model.AlgorithmList and the approximation columns shown in dgModel and dgParametric.
 * NewAlgorithms builds one set from the controls. InitAlgorithms, ReinitAlgorithms and
 * CorrectAlgorithms create, refresh or reconcile the list, then ClearApprColsValues blanks grid
 * columns whose algorithm is unchecked or unprepared. Checkbox handlers create and show
 * approximation columns next to each output column. The rest redraws interpolated charts, fits
 * chart axes, writes grid contents to XML and maps each algorithm control to a string id and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalraTo;
namespace SelteRex
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Redraws interpolation results on either the selected chart or every active chart.
        /// Returns null when the freeze flag is set or when drawing finishes. A failure is returned
        /// to the caller unless throwIfException asks for it to be rethrown. The column counts are
        /// read once and shared by every chart drawn in the same call.
        /// </summary>
        private System.Exception DrawInterpolatedData(bool selectedOnly, bool throwIfException = false)
        {
            if (_freezeDrawInterpolatedData)
                return null;
            // The start and finish time points bracket the whole call; the finally block writes
            // the finish entry even when drawing throws.
            iosoDebug.WriteNewTimePoint("DrawInterpolatedData. Start");
            try
            {
                int inParamsCount = GetInParamColsCount(false, false);
                int fixedColsCount = GetFixedColsCount();
                if (selectedOnly)
                    DrawInterpolatedData(inParamsCount, fixedColsCount, chartUnion.Selected);
                else
                    foreach (lornetroChartCtl chartCtl in chartUnion.ActiveCharts)
                        DrawInterpolatedData(inParamsCount, fixedColsCount, chartCtl);
                return null;
            }
            catch (System.Exception e)
            {
                if (throwIfException)
                    throw e;
                else
                    return e;
            }
            finally
            {
                iosoDebug.WriteNewTimePoint("DrawInterpolatedData. Finish");
            }
        }
        /// <summary>
        /// Marshals DrawInterpolatedData onto the form's UI thread when called from another thread,
        /// and casts the returned exception back from Invoke's object result.
        /// </summary>
        private System.Exception DrawInterpolatedDataInvoke(bool selectedOnly, bool throwIfException = false)
        {
            if (this.InvokeRequired)
                return (System.Exception)this.Invoke(new DrawInterpolatedDataDelegate(DrawInterpolatedData), selectedOnly, throwIfException);
            else
                return DrawInterpolatedData(selectedOnly, throwIfException);
        }

        /// <summary>
        /// Builds one algorithm set for a single output parameter. Each algorithm control carries a
        /// template algorithm in its Tag. A fresh instance with the same name is created for it,
        /// takes the control's current check state and is keyed by its name.
        /// </summary>
        private CalraTo.SelteRexModel.Algorithms NewAlgorithms()
        {
            CalraTo.SelteRexModel.Algorithms algs = new
                CalraTo.SelteRexModel.Algorithms();
            List<iosoCheckCtl> algoritms = AlgorithmsControls(false, false);
            foreach (iosoCheckCtl ctl in algoritms)
            {
                CalraTo.SelteRexModel.Algorithms.Algorithm algControl =
                    (CalraTo.SelteRexModel.Algorithms.Algorithm)ctl.Tag;
                CalraTo.SelteRexModel.Algorithms.Algorithm alg =
                    NewAlgorithm(algControl.Name);
                alg.Checked = ctl.Checked;
                algs.Add(alg.Name, alg);
            }
            return algs;
        }
        /// <summary>
        /// Maps a display name to a new algorithm instance. Each comparison builds a throwaway
        /// instance only to read its Name. The first match wins, and null comes back when no name
        /// matches.
        /// </summary>
        private CalraTo.SelteRexModel.Algorithms.Algorithm NewAlgorithm(string algName)
        {
            if (algName == new
                CalraTo.SelteRexModel.Algorithms.UserDefined().Name)
                return new CalraTo.SelteRexModel.Algorithms.UserDefined();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.Polynomial().Name)
                return new CalraTo.SelteRexModel.Algorithms.Polynomial();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.PolynomialFit().Name)
                return new CalraTo.SelteRexModel.Algorithms.PolynomialFit();
            if (algName == new
                CalraTo.SelteRexModel.Algorithms.Rational().Name)
                return new CalraTo.SelteRexModel.Algorithms.Rational();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.RationalFit().Name)
                return new CalraTo.SelteRexModel.Algorithms.RationalFit();
            if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplineLinear().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplineLinear();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplineCubic().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplineCubic();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplineCatmullRom().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplineCatmullRom();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplineAkima().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplineAkima();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplineCubicFit().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplineCubicFit();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplineHermiteFit().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplineHermiteFit();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.SplinePenalizedFit().Name)
                return new CalraTo.SelteRexModel.Algorithms.SplinePenalizedFit();
            if (algName == new
                CalraTo.SelteRexModel.Algorithms.ShepardLinear().Name)
                return new CalraTo.SelteRexModel.Algorithms.ShepardLinear();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.ShepardQuadratic().Name)
                return new CalraTo.SelteRexModel.Algorithms.ShepardQuadratic();
            if (algName == new
                CalraTo.SelteRexModel.Algorithms.NoiseLinear().Name)
                return new CalraTo.SelteRexModel.Algorithms.NoiseLinear();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.NoiseQuadratic().Name)
                return new CalraTo.SelteRexModel.Algorithms.NoiseQuadratic();
            else if (algName == new
                CalraTo.SelteRexModel.Algorithms.IDW().Name)
                return new CalraTo.SelteRexModel.Algorithms.IDW();
            else
            {
                // This branch runs only when no earlier name matched. One Rbf object is reused,
                // and its name is compared again after each Mode change, so a match returns it
                // already set to that mode.
                CalraTo.SelteRexModel.Algorithms.Rbf rbf
                    = new
                    CalraTo.SelteRexModel.Algorithms.Rbf(
                        CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Constant);
                if (algName == rbf.Name)
                    return rbf;
                rbf.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Linear;
                if (algName == rbf.Name)
                    return rbf;
                rbf.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Zero;
                if (algName == rbf.Name)
                    return rbf;
                rbf.Mode = CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Vector;
                if (algName == rbf.Name)
                    return rbf;
            }
            // These three types are matched through a static AlgName instead of a temporary
            // instance.
            if (algName == CalraTo.SelteRexModel.Algorithms.RbfPlateSpline.AlgName)
                return new CalraTo.SelteRexModel.Algorithms.RbfPlateSpline();
            if (algName == CalraTo.SelteRexModel.Algorithms.RbfHarmonic.AlgName)
                return new CalraTo.SelteRexModel.Algorithms.RbfHarmonic();
            if (algName == CalraTo.SelteRexModel.Algorithms.RbfQuadraticAuto.AlgName)
                return new CalraTo.SelteRexModel.Algorithms.RbfQuadraticAuto();
            return null;
        }
        /// <summary>
        /// List position i in AlgorithmList is the output parameter index. A set is marked checked
        /// exactly when i appears among SelectedOutParamIndexes.
        /// </summary>
        private void UpdateCheckedAlgorithms()
        {
            HashSet<int> selIndexes = new HashSet<int>(SelectedOutParamIndexes());
            for (int i = 0; i < _model.AlgorithmList.Count; i++)
                _model.AlgorithmList[i].Checked = selIndexes.Contains(i);
        }
        /// <summary>
        /// Discards every per-parameter algorithm set and builds a fresh one for each output
        /// parameter. A negative count, the default, means the output columns are counted from the
        /// grid. Afterwards it refreshes check states, clears stale approximation values, toolstrip
        /// states and research state.
        /// </summary>
        private void InitAlgorithms(int outParamsCount = -1)
        {
            _model.AlgorithmList.Clear();
            if (outParamsCount < 0)
                outParamsCount = CountParamCols(iosoDataGridViewColumnType.Output, false, false, true);
            for (int i = 0; i < outParamsCount; i++)
                _model.AlgorithmList.Add(NewAlgorithms());
            UpdateCheckedAlgorithms();
            ClearApprColsValues();
            ResetToolStripsEnabled();
            InitResearching();
        }
        /// <summary>
        /// Refreshes algorithm sets without losing work on the parameters whose columns are
        /// selected. Those sets are kept and all others are rebuilt from the controls. An empty
        /// list is initialised from scratch instead.
        /// </summary>
        private void ReinitAlgorithms()
        {
            if (_no_reinit_algorithm)
                return;
            if (_model.AlgorithmList.Count == 0)
                InitAlgorithms(-1);
            else
            {
                // SelectedParamColIndexes yields grid column indexes. Each is turned into a
                // parameter index through the column name, so it can be compared with
                // AlgorithmList positions. For example, selected grid column 7 named for output 2
                // keeps AlgorithmList[2].
                List<int> paramIndexes = SelectedParamColIndexes(-1);
                for (int i = 0; i < paramIndexes.Count; i++)
                    paramIndexes[i] = ParamIndex(dgModel.Columns[paramIndexes[i]].Name);
                HashSet<int> selIndexes = new HashSet<int>(paramIndexes);
                for (int i = 0; i < _model.AlgorithmList.Count; i++)
                    if (!selIndexes.Contains(i))
                        _model.AlgorithmList[i] = NewAlgorithms();
                UpdateCheckedAlgorithms();
            }
            ClearApprColsValues();
            ResetToolStripsEnabled();
        }
        private void CorrectAlgorithms()
        {
            CorrectAlgorithms(out _, out _, out _);
        }
        /// <summary>
        /// Shepard and Noise algorithms are always hidden, and Rbf algorithms are hidden in every
        /// mode except Vector. CorrectAlgorithms unchecks and unprepares hidden algorithms.
        /// </summary>
        private bool AlgIsHidden(CalraTo.SelteRexModel.Algorithms.Algorithm alg)
        {
            return alg is CalraTo.SelteRexModel.Algorithms.ShepardBase
                || alg is CalraTo.SelteRexModel.Algorithms.NoiseBase
                || (alg is CalraTo.SelteRexModel.Algorithms.Rbf &&
                ((CalraTo.SelteRexModel.Algorithms.Rbf)alg).Mode != CalraTo.SelteRexModel.Algorithms.Rbf.Modes.Vector);
        }
        /// <summary>
        /// Reconciles every parameter's algorithm set with the names on the current algorithm
        /// controls. old, deleted and added report names for the first parameter only. For example,
        /// controls {A,B} and a stored set {A,C} give old [C,A] (collected back to front), deleted
        /// [C] and added [B], and the set is rebuilt as A then B. With an empty list it initialises
        /// instead and returns empty lists.
        /// </summary>
        private void CorrectAlgorithms(
            out List<string> old,
            out List<string> deleted,
            out List<string> added)
        {
            old = new List<string>();
            deleted = new List<string>();
            added = new List<string>();
            if (_model.AlgorithmList.Count == 0)
            {
                InitAlgorithms(-1);
                return;
            }
            HashSet<string> necessaryAlgs = new HashSet<string>();
            List<iosoCheckCtl> algoritms = AlgorithmsControls(false, false);
            foreach (iosoCheckCtl ctl in algoritms)
            {
                CalraTo.SelteRexModel.Algorithms.Algorithm algControl =
                    (CalraTo.SelteRexModel.Algorithms.Algorithm)ctl.Tag;
                necessaryAlgs.Add(algControl.Name);
            }
            for (int i = 0; i < _model.AlgorithmList.Count; i++)
            {
                CalraTo.SelteRexModel.Algorithms algs = _model.AlgorithmList[i];
                //RemoveNotNecessaryAlgs
                CalraTo.SelteRexModel.Algorithms.Algorithm[] arrayAlgsCurr =
                   algs.Values.ToArray();
                // Walking a snapshot array lets entries be removed from algs during the loop
                // without disturbing the enumeration.
                for (int j = arrayAlgsCurr.Length - 1; j >= 0; j--)
                {
                    CalraTo.SelteRexModel.Algorithms.Algorithm alg = arrayAlgsCurr[j];
                    if (AlgIsHidden(alg))
                    {
                        // A hidden algorithm that is checked or prepared is switched off and
                        // unprepared before the name checks below.
                        if (alg.Checked || alg.Prepared)
                        {
                            SetAlgChecked(alg, false);
                            AlgUnprepare(i, alg, true);
                        }
                    }
                    {
                        string algName = alg.Name;
                        if (i == 0)
                            old.Add(algName);
                        if (!necessaryAlgs.Contains(algName))
                        {
                            algs.Remove(algName);
                            if (i == 0)
                                deleted.Add(algName);
                        }
                    }
                }
                //AppendUnexistingAlgs
                CalraTo.SelteRexModel.Algorithms algsNew
                    = new CalraTo.SelteRexModel.Algorithms();
                // algsNew follows the order of necessaryAlgs, reusing existing instances where the
                // name is present and creating new ones through NewAlgorithm where it is missing.
                foreach (string algName in necessaryAlgs)
                {
                    if (algs.ContainsKey(algName))
                        algsNew.Add(algName, algs[algName]);
                    else
                    {
                        algsNew.Add(algName, NewAlgorithm(algName));
                        if (i == 0)
                            added.Add(algName);
                    }
                }
                //ReplaceAlgsInModel
                if (added.Count > 0)
                {
                    // Contents are copied back into the same algs object instead of replacing the
                    // list entry, so anything already holding this set sees the new contents.
                    algs.Clear();
                    foreach (KeyValuePair<string, CalraTo.SelteRexModel.Algorithms.Algorithm> alg in algsNew)
                        algs.Add(alg.Key, alg.Value);
                }
            }
        }
        /// <summary>
        /// Blanks every approximation column whose algorithm, looked up by name in that column's
        /// parameter set, is unchecked or not prepared. The first row's value is tested, so a
        /// column that already reads NaN there is not rewritten. dgParametric is cleared through
        /// the column with the same name.
        /// </summary>
        private void ClearApprColsValues()
        {
            foreach (DataGridViewColumn col in dgModel.Columns)
                if (IsApproximationCol(col))
                {
                    CalraTo.SelteRexModel.Algorithms.Algorithm modelAlg
                        = DataGridViewColumnEx.Info(col) == null ? null : DataGridViewColumnEx.Info(col).Algorithm;
                    if (modelAlg != null)
                    {
                        int paramIndex = ParamIndex(col);
                        modelAlg = _model.AlgorithmList[paramIndex][modelAlg.Name];
                        if (!modelAlg.Checked || !modelAlg.Prepared)
                        {
                            if (dgModel.RowCount > 0 &&
                                !double.IsNaN(Utils.GetCellValue(dgModel, 0, col.Index)))
                                foreach (DataGridViewRow row in dgModel.Rows)
                                    row.Cells[col.Index].Value = null;
                            if (dgParametric.RowCount > 0 &&
                                !double.IsNaN(Utils.GetCellValue(dgParametric, 0, dgParametric.Columns[col.Name].Index)))
                            {
                                DataGridViewColumn gridCol = dgParametric.Columns[col.Name];
                                foreach (DataGridViewRow row in dgParametric.Rows)
                                    row.Cells[gridCol.Index].Value = null;
                            }
                        }
                    }
                }
        }
        /// <summary>
        /// Restarting the timer pushes its tick back on each call, so a burst of calls leads to a
        /// single deferred graph-track update.
        /// </summary>
        private void GraphTracksUpdateDeffered()
        {
            _timerScroll.Stop();
            _timerScroll.Start();
        }
        /// <summary>
        /// Finds the algorithm control whose tagged algorithm has the given display name, or null
        /// when none does.
        /// </summary>
        private iosoCheckCtl FindAlgCtl(string algName)
        {
            List<iosoCheckCtl> algoritms = AlgorithmsControls(false, false);
            foreach (iosoCheckCtl ctl in algoritms)
            {
                CalraTo.SelteRexModel.Algorithms.Algorithm alg = (CalraTo.SelteRexModel.Algorithms.Algorithm)ctl.Tag;
                if (alg.Name == algName)
                    return ctl;
            }
            return null;
        }
        /// <summary>
        /// Re-applies column creation and visibility for every row checkbox in the grid. The header
        /// checkbox of colChecked is skipped. reinit is false, so algorithm sets are not rebuilt
        /// once per checkbox.
        /// </summary>
        private void ApprColsReinit(System.Windows.Forms.DataGridView grid)
        {
            foreach (System.Windows.Forms.Control ctl in grid.Controls)
                if (ctl is System.Windows.Forms.CheckBox)
                {
                    System.Windows.Forms.CheckBox cbx = (System.Windows.Forms.CheckBox)ctl;
                    if (cbx.Name != HeaderCheckBoxName(colChecked.Name))
                        ApprColReinitOnCbxChecked(cbx, false);
                }
        }
        /// <summary>
        /// Takes the last segment between parentheses as the short name. For example, "Spline
        /// (Cubic)" splits into "Spline " and "Cubic" and gives "Cubic". A name without parentheses
        /// splits into one part and comes back whole.
        /// </summary>
        private string AlgNameShortFromFull(string algName)
        {
            string[] ss = algName.Split("()".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length < 2)
                return algName;
            else
                return ss[ss.Length - 1];
        }
        /// <summary>
        /// Handles a parameter checkbox change. For an output or synthetic column it sets that
        /// parameter's algorithm set check state. It makes sure both grids have one approximation
        /// column per algorithm control and shows each only when both that control and the checkbox
        /// are checked. Header checkboxes and tracks are always updated at the end.
        /// </summary>
        private void ApprColReinitOnCbxChecked(System.Windows.Forms.CheckBox cbx,
            bool reinit = true)
        {
            bool isChecked;
            DataGridViewColumn col = ColByCbx(cbx);
            int paramIndex = ParamIndex(col.Name, out isChecked);
            // When ParamIndex reports true through its out flag, column and algorithm handling is
            // skipped and only the final header update runs.
            if (!isChecked)
            {
                if (IsOutOrSyntheticParamCol(col))
                {
                    if (_model.AlgorithmList.Count > 0)
                        _model.AlgorithmList[paramIndex].Checked = cbx.Checked;
                    List<iosoCheckCtl> algoritms = AlgorithmsControls(false, false);
                    foreach (iosoCheckCtl ctl in algoritms)
                    {
                        CalraTo.SelteRexModel.Algorithms.Algorithm algControl =
                            (CalraTo.SelteRexModel.Algorithms.Algorithm)ctl.Tag;
                        string var = ctl.Name;
                        // The column name is built from the parameter index and the control name,
                        // so looking it up first means a column is only created once per parameter
                        // and algorithm.
                        string colName = ColParamName(iosoDataGridViewColumnType.OutputApproximation, paramIndex, var);
                        System.Windows.Forms.DataGridViewColumn dgModelCol = dgModel.Columns[colName];
                        System.Windows.Forms.DataGridViewColumn dgParamzCol = dgParametric.Columns[colName];
                        if (dgModelCol == null)
                        {
                            string algNameShort = AlgNameShortFromFull(algControl.Name);
                            dgModelCol = CreateParamColumn(
                                string.Format(nmMUI.nmMUISupport.Approximator.
                                frmMain_dgParams_ApprCol_Caption, algNameShort, col.HeaderText),
                                iosoDataGridViewColumnType.OutputApproximation,
                                paramIndex, var, true, algControl);
                            dgParamzCol = CreateParamColumn(
                                string.Format(nmMUI.nmMUISupport.Approximator.
                                frmMain_dgParams_ApprCol_Caption, algNameShort, col.HeaderText),
                                iosoDataGridViewColumnType.OutputApproximation,
                                paramIndex, var, true, algControl);
                            SetApprColCaption(dgModelCol);
                            dgParamzCol.ToolTipText = dgModelCol.ToolTipText = algControl.Name;
                            // Both new columns are inserted at the parameter column's index plus
                            // one, placing them immediately to its right.
                            dgModel.Columns.Insert(col.Index + 1, dgModelCol);
                            dgParametric.Columns.Insert(col.Index + 1, dgParamzCol);
                        }
                        dgParamzCol.Visible = dgModelCol.Visible = ctl.Checked && cbx.Checked;
                    }
                }
                if (reinit)
                {
                    // The enabled methods are refreshed before ReinitAlgorithms, so the rebuilt
                    // sets reflect the new checkbox state.
                    ReinitEnabledInterpolationMethods();
                    ReinitAlgorithms();
                }
            }
            UpdateHeaderCheckboxesAndTracks();
        }
        /// <summary>
        /// Fits the chart axes. In CurrentFunction mode only the base series is used. Otherwise the
        /// range is the union of all series bounds when there are more than two series and
        /// algorithms exist. Any exception is caught and ignored.
        /// </summary>
        private void ResetChartAreaMixMax(lornetroChartCtl chartCtl)
        {
            try
            {
                if (chartCtl == null || chartCtl.Chart.Series.Count == 0)
                    return;
                System.Windows.Forms.DataVisualization.Charting.Axis ax = chartCtl.Chart.ChartAreas[0].AxisX;
                if (AutoAxisesMode == lornetroChartCtl.AutoAxisesModes.CurrentFunction)
                    ResetChartAreaMixMax(chartCtl.Chart, BaseSeries(chartCtl));
                else
                {
                    double minOfMin = double.NaN;
                    double maxOfMax = double.NaN;
                    double minOfMinY = double.NaN;
                    double maxOfMaxY = double.NaN;
                    if (chartCtl.Chart.Series.Count > 2 && _model.AlgorithmList.Count > 0)
                    {
                        foreach (System.Windows.Forms.DataVisualization.Charting.Series s in chartCtl.Chart.Series)
                        {
                            double min, max, minY, maxY;
                            if (CalcMinMax(s, out min, out max, out minY, out maxY))
                            {
                                // The NaN test lets the first series with valid bounds seed each
                                // extreme; later series only widen it. For example, X ranges [0,5]
                                // and [-2,3] give [-2,5].
                                if (min < minOfMin || double.IsNaN(minOfMin))
                                    minOfMin = min;
                                if (max > maxOfMax || double.IsNaN(maxOfMax))
                                    maxOfMax = max;
                                if (minY < minOfMinY || double.IsNaN(minOfMinY))
                                    minOfMinY = minY;
                                if (maxY > maxOfMaxY || double.IsNaN(maxOfMaxY))
                                    maxOfMaxY = maxY;
                            }
                        }
                    }
                    // When no series produced finite bounds, the base series is used instead.
                    if (!double.IsNaN(minOfMin) && !double.IsInfinity(minOfMin))
                        ResetChartArea(chartCtl.Chart, minOfMin, maxOfMax, minOfMinY, maxOfMaxY);
                    else
                        ResetChartAreaMixMax(chartCtl.Chart, BaseSeries(chartCtl));
                }
            }
            catch (System.Exception)
            { }
        }
        /// <summary>
        /// Builds a property object from the manager's template for the current locale. When the
        /// manager has no stored properties, the template defaults are written back to it as
        /// name=value lines first. The stored properties are then applied to the object.
        /// </summary>
        private nmProjInfo.nmDynamicObject CreatePropertiesObject(nmProjInfo.iosoAgentModelManagerInfo manager)
        {
            nmProjInfo.nmDynamicObject dynObj = new nmProjInfo.nmDynamicObject();
            dynObj.ShowMinMaxInPropertyDisplayName = false;
            dynObj.UseLornetroTypeConverter = true;
            dynObj.LoadPropertiesFromLORNETROOptDescString(manager.Locales[this.CurrentLocale].Template);
            if (string.IsNullOrWhiteSpace(manager.Properties))
                manager.Properties = dynObj.GetAlgProperties("{0}={1}\n");
            dynObj.SetAlgProperties(manager.Properties);
            return dynObj;
        }

        /// <summary>
        /// Writes the grid as text into the XML node: one line per row, cells separated by tabs.
        /// Boolean cells become "true" or "false". Null or NaN values become empty fields, because
        /// string.Join treats null as empty. The localized NaN text becomes "NaN". The current row
        /// index is stored as an attribute, -1 when there is none.
        /// </summary>
        private void DataGridToXml(System.Windows.Forms.DataGridView grid, System.Xml.XmlNode xmlNodeData)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (System.Windows.Forms.DataGridViewRow row in grid.Rows)
            {
                List<string> ss = new List<string>();
                foreach (System.Windows.Forms.DataGridViewCell cell in row.Cells)
                {
                    object value = cell.Value;
                    ss.Add(cell.FormattedValueType.Name == "Boolean" ? ((bool)cell.FormattedValue == true ? "true" : "false")
                        : value == null || value is double && double.IsNaN((double)value) ? null :
                        value is string && (string)value == nmMUI.nmMUISupport.Approximator.frmMain_GridCellNanValue ? "NaN" :
                        cell.Value.ToString()
                    );
                }
                sb.AppendLine(string.Join("\t", ss));
            }
            xmlNodeData.InnerText = sb.ToString();
            CalraTo.XmlNodeExtension.AppendAttribute(xmlNodeData, "CurrentRowIndex", grid.CurrentRow == null ? "-1" : grid.CurrentRow.Index.ToString());
        }
        #region Algorithms
        /// <summary>
        /// Maps each algorithm control to a fixed string id, for example ctlAlgIDW to "IDW". Any
        /// other control gives "UNKNOWN!".
        /// </summary>
        string AlgID(iosoCheckCtl ctl)
        {
            if (ctlAlgPenalizedSplineFit == ctl)
                return "PenalizedSplineFit";
            else if (ctlAlgHermiteSplineFit == ctl)
                return "HermiteSplineFit";
            else if (ctlAlgCubicSplineFit == ctl)
                return "CubicSplineFit";

            else if (ctlAlgAkimaSpline == ctl)
                return "AkimaSpline";
            else if (ctlAlgCatmullRomSpline == ctl)
                return "CatmullRomSpline";
            else if (ctlAlgCubicSpline == ctl)
                return "CubicSpline";

            else if (ctlAlgUserDefined == ctl)
                return "UserDefined";

            else if (ctlAlgPolynomial == ctl)
                return "Polynomial";
            else if (ctlAlgPolynomialFit == ctl)
                return "PolynomialFit";

            else if (ctlAlgRational == ctl)
                return "Rational";
            else if (ctlAlgRationalFit == ctl)
                return "RationalFit";

            else if (ctlAlgIDW == ctl)
                return "IDW";

            else if (ctlAlgLinearNoise == ctl)
                return "LinearNoise";
            else if (ctlAlgLinearShepard == ctl)
                return "LinearShepard";
            else if (ctlAlgLinearSpline == ctl)
                return "LinearSpline";

            else if (ctlAlgQuadraticNoise == ctl)
                return "QuadraticNoise";
            else if (ctlAlgQuadraticShepard == ctl)
                return "QuadraticShepard";
            else if (ctlAlgRbfZero == ctl)
                return "RbfZero";
            else if (ctlAlgRbfConstant == ctl)
                return "RbfConstant";
            else if (ctlAlgRbfLinear == ctl)
                return "RbfLinear";
            else if (ctlAlgRbfVector == ctl)
                return "RbfVector";
            else if (ctlAlgRbfPlateSpline == ctl)
                return "RbfPlaneSpline";
            else if (ctlAlgRbfHarmonic == ctl)
                return "RbfHarmonic";
            else if (ctlAlgRbfQuadraticAuto == ctl)
                return "RbfQuadraticAuto";
            else return "UNKNOWN!";
        }

        /// <summary>
        /// Reverse of AlgID. The id passes through CalraTo.Utils.ToLower and is matched against the
        /// lowercase form of each id AlgID returns, so "RbfPlaneSpline" comes back as
        /// ctlAlgRbfPlateSpline. Unmatched ids, including "UNKNOWN!", give null.
        /// </summary>
        iosoCheckCtl AlgCtl(string aldId)
        {
            switch (CalraTo.Utils.ToLower(aldId))
            {
                case "penalizedsplinefit": return ctlAlgPenalizedSplineFit;
                case "hermitesplinefit": return ctlAlgHermiteSplineFit;
                case "cubicsplinefit": return ctlAlgCubicSplineFit;

                case "akimaspline": return ctlAlgAkimaSpline;
                case "catmullromspline": return ctlAlgCatmullRomSpline;
                case "cubicspline": return ctlAlgCubicSpline;

                case "userdefined": return ctlAlgUserDefined;

                case "polynomial": return ctlAlgPolynomial;
                case "polynomialfit": return ctlAlgPolynomialFit;

                case "rational": return ctlAlgRational;
                case "rationalfit": return ctlAlgRationalFit;

                case "idw": return ctlAlgIDW;

                case "linearnoise": return ctlAlgLinearNoise;
                case "linearshepard": return ctlAlgLinearShepard;
                case "linearspline": return ctlAlgLinearSpline;

                case "quadraticnoise": return ctlAlgQuadraticNoise;
                case "quadraticshepard": return ctlAlgQuadraticShepard;
                case "rbfzero": return ctlAlgRbfZero;
                case "rbfconstant": return ctlAlgRbfConstant;
                case "rbflinear": return ctlAlgRbfLinear;
                case "rbfvector": return ctlAlgRbfVector;
                case "rbfplanespline": return ctlAlgRbfPlateSpline;
                case "rbfharmonic": return ctlAlgRbfHarmonic;
                case "rbfquadraticauto": return ctlAlgRbfQuadraticAuto;


                default: return null;
            }
        }
        #endregion
    }
}
