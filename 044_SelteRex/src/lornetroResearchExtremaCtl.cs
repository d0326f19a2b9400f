/*
 * Lets the user mark each input parameter as varied over a range or held constant, shows how many
 * model evaluations that grid needs with a timed estimate, and searches the grid for local minima
 * and maxima of the selected algorithm's output. Grid edits go through the ParamSet methods, which
 * keep the Parameter objects and the cells in step. Research caches the output at every grid point
 * unless the count is too large. Research3D then tests each point against its neighbours along
 * every parameter, optionally refines hits, and keeps the best in capped sorted lists. Points are
 * addressed by one flat position decoded through mixed-radix shifts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Forms;

using static CalraTo.SelteRexModel.Algorithms;
using CalraTo;
using static CalraTo.SelteRexModel;
using nmProjSettings;
using nmSharedConst;
using nmWinControls;
using static nmMUI.nmMUISupport.Approximator;


namespace SelteRex
{
    public partial class lornetroResearchExtremaCtl : UserControl
    {
        #region public class

        /// <summary>
        /// Handler for Researched; Research always passes a list holding exactly one AlgResult, for
        /// the algorithm that was searched.
        /// </summary>
        public delegate void ResearchedExtremaEventHandler(Object sender, List<AlgResult> result);

        /// <summary>
        /// Settings for one input parameter. A varied one spans Min to Max in Steps equal
        /// intervals, giving Steps + 1 grid values, while a fixed one contributes only ConstVal.
        /// </summary>
        public class Parameter
        {
            public string Name;
            public bool IsVariable;
            public double Min;
            public double Max;
            public long Steps;
            public double ConstVal;


            /// <summary>
            /// The default constructor marks every numeric field as unset: NaN values and a Steps
            /// of -1.
            /// </summary>
            public Parameter() : this(null, false, double.NaN, double.NaN, -1, double.NaN) { }
            public Parameter(string name, bool isVariable, double min, double max, long steps, double constVal)
            {
                Name = name;
                IsVariable = isVariable;
                Min = min;
                Max = max;
                Steps = steps;
                ConstVal = constVal;
            }


            /// <summary>
            /// Zero steps yields a step of 0 rather than a division by zero, which is how a
            /// single-point range (Min equal to Max) is represented. Otherwise the step is the
            /// range divided by the count, so 0 to 10 in 4 steps gives 2.5. Code that builds grid
            /// values passes smartRound false, and the grid cells pass true.
            /// </summary>
            public static double CalcStep(double min, double max, long steps, bool smartRound)
            {
                if (steps == 0)
                    return 0;

                double step = (max - min) / steps;
                if (!smartRound)
                    return step;
                return Utils.SmartRound(step, 999, 4);
            }

            public static double CalcStep(Parameter p, bool smartRound)
            {
                return CalcStep(p.Min, p.Max, p.Steps, smartRound);
            }

            public double CalcStep(bool smartRound)
            {
                return CalcStep(this.Min, this.Max, this.Steps, smartRound);
            }

            /// <summary>
            /// An independent copy, so FindExtremumDetail can narrow ranges without touching the
            /// user's settings.
            /// </summary>
            public Parameter CreateCopy() {
                return new Parameter(Name, IsVariable, Min, Max, Steps, ConstVal);
            }
        }

        /// <summary>
        /// Extrema found for one algorithm; Min and Max are the capped lists that AddExtremum keeps
        /// sorted by ascending Y.
        /// </summary>
        public class AlgResult
        {
            public Algorithm Alg;

            public AlgResult() : this(null) { }
            public AlgResult(Algorithm alg) : this(alg, new List<CalcPoint>(), new List<CalcPoint>()) { }
            public AlgResult(Algorithm alg, List<CalcPoint> min, List<CalcPoint> max)
            {
                Alg = alg;
                Min = min;
                Max = max;
            }
            /// <summary>
            /// These initialisers run before any constructor body, and the constructors then
            /// replace them with the lists they were given.
            /// </summary>
            public List<CalcPoint> Min = new List<CalcPoint>();
            public List<CalcPoint> Max = new List<CalcPoint>();
        }

        /// <summary>
        /// One evaluated grid point: the full input vector, with one entry per parameter including
        /// fixed ones, and the output value.
        /// </summary>
        public class CalcPoint
        {
            public double[] Xs;
            public double Y;

            public CalcPoint() : this(null, double.NaN) { }
            public CalcPoint(double[] xs, double y)
            {
                Xs = xs;
                Y = y;
            }
            /// <summary>
            /// Ascending by Y, which AddExtremum relies on to find the weakest kept entry at one
            /// end of the list.
            /// </summary>
            public static Int32 ComparerY(CalcPoint p1, CalcPoint p2) => p1.Y > p2.Y ? 1 : p1.Y < p2.Y ? -1 : 0;
            public override string ToString() => $"{Y} [{String.Join(",", Xs)}]";
            /// <summary>
            /// Copies the input array, so the copy and the original do not share it.
            /// </summary>
            public CalcPoint CreateCopy() => new CalcPoint(Xs.ToArray(), Y);
        }
#endregion

        #region private fields, properties
        /// <summary>
        /// Shared with the grid by index: row i edits _inParams[i], and the search reads the same
        /// objects.
        /// </summary>
        private List<Parameter> _inParams = null;
        /// <summary>
        /// Index of the output parameter whose algorithm list fills the combo box and whose value
        /// Calculate returns; -1 while no data is set.
        /// </summary>
        private int _outParamIndex = -1;
        /// <summary>
        /// At or above this many grid points the outputs are not cached in memory. In debug mode,
        /// with caching forced on, a larger count is shown as over the limit.
        /// </summary>
        private const int MaxRecalcCount = 50000000;
        /// <summary>
        /// Set while SetData rebuilds the combo box and grid, so that ShowCalcCount, which runs a
        /// timed trial search, does not fire for every intermediate change.
        /// </summary>
        private bool _ignoreRecalcCount;
        /// <summary>
        /// When true, each output, including the neighbours of every point, is computed on demand
        /// instead of read from the cached yVals array. ShowCalcCountInternal sets it automatically
        /// outside debug mode.
        /// </summary>
        private bool _noCash;
        /// <summary>
        /// Chooses between Parallel.For across all processors and a single-threaded loop; only the
        /// debug checkbox changes it.
        /// </summary>
        private bool _parallel = true;
        /// <summary>
        /// Guards Research against re-entry: a call made while one is running returns at once
        /// without results.
        /// </summary>
        private bool _Research_called;

        /// <summary>
        /// One progress dialog, reused by every long run. FindExtremum and FindExtremumDetail also
        /// read its Cancellation token source to stop work.
        /// </summary>
        private dlgProgress _dlgProgress = new dlgProgress();
        /// <summary>
        /// Set by dgMain_CellEndEdit while it writes cells, so that edit events raised by those
        /// writes are ignored.
        /// </summary>
        private bool _ignore_dgMainCellEditEventHandlers = false;
        /// <summary>
        /// Looks up the model's current algorithm under the current output index by the Name of the
        /// selected combo item, rather than using the item object itself. Returns null when nothing
        /// is selected.
        /// </summary>
        private Algorithm CurAlgorithm
        {
            get
            {
                if (cbxDataSource.SelectedItem != null)
                    return frmMain.Model.AlgorithmList[_outParamIndex][((Algorithm)cbxDataSource.SelectedItem).Name];
                return null;
            }
        }

        /// <summary>
        /// Formatted cell value captured when editing starts and written back when the edited value
        /// is rejected; NaN means no edit is pending.
        /// </summary>
        private object _dgMainCellBeginEditValue = double.NaN;


        /// <summary>
        /// Mirrors cbxNeedDetail; when set, each extremum found in a full run is refined by
        /// FindExtremumDetail.
        /// </summary>
        private bool NeedDetail;
        /// <summary>
        /// Static, so shared by every instance of this control. A refinement window must move the
        /// extremum value by at least this much for refinement to go on.
        /// </summary>
        private static double DetailPrecision = 1E-06;
        /// <summary>
        /// Static like DetailPrecision: the recursion level of FindExtremumDetail beyond which it
        /// stops.
        /// </summary>
        private static int DetailMaxLevel = 10;
        /// <summary>
        /// Last text of the precision box that parsed as a number; it is restored when the box is
        /// left holding text that does not parse.
        /// </summary>
        private string dfNeedDetailPrecisionTextOld = DetailPrecision.ToString();


#endregion

#region constructor
        public lornetroResearchExtremaCtl()
        {
            InitializeComponent();
            this.InitTextValues();
            iosoBorderHelper.Attach(dgMain);
            // Starts with no parameters, so InParams stays null until SetData is called.
            ClearData();

            // The cache and parallel checkboxes stay hidden outside debug mode.
            // ShowCalcCountInternal checks cbxNoCash.Visible to decide whether the user or the
            // point count sets _noCash.
            if (frmMain.DebugMode)
            {
                cbxParallel.Visible = true;
                cbxNoCash.Visible = true;
            }

            // Applies the designer's checkbox state to NeedDetail and to the enabled state of the
            // precision controls, since the handler does not fire for the initial state.
            cbxNeedDetail_CheckedChanged(null, null);
        }


        /// <summary>
        /// Replaces the designer's captions and column headers with strings from the localisation
        /// resources.
        /// </summary>
        private void InitTextValues()
        {
            cbxUseBorderPoints.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.cbxUseBorderPoints_Text;
            lblStepCountAllSet.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblStepCountAllSet_Text;
            pbStepCountAllSet.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.pbStepCountAllSet_Text;
            gbMinMax.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.gbMinMax_Text;
            lblMin.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblMin_Text;
            lblMax.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblMax_Text;
            lblCalcCountCaption.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcCountCaption_Text;
            lblCalcTimeCaption.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCaption_Text;
            cbxNoCash.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.cbxNoCash_Text;
            colNumber.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colNumber_HeaderText;
            colName.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colName_HeaderText;
            colIsVariable.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colIsVariable_HeaderText;
            colMin.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colMin_HeaderText;
            colMax.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colMax_HeaderText;
            colStep.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colStep_HeaderText;
            colStepsAmount.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colStepsAmount_HeaderText;
            colConstVal.HeaderText = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dgMain_colConstVal_HeaderText;
            cbxNeedDetail.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.cbxNeedDetail_Text;
            lblNeedDetailMaxLevel.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblNeedDetailMaxLevel_Text;
        }

#endregion

#region public methods
        /// <summary>
        /// Replaces the parameter list and output index, rebuilds the algorithm combo box and the
        /// grid, then refreshes the point count and time estimate. The list is kept by reference,
        /// so grid edits change the caller's Parameter objects.
        /// </summary>
        public void SetData(List<Parameter> inParams, int outParamIndex)
        {
            // Saves the flag and suppresses recounting; the finally block restores the previous
            // value even when the method returns early or fails.
            var ignoreRecalcCount = this._ignoreRecalcCount;
            this._ignoreRecalcCount = true;
            // True only for the first data set after construction or ClearData; it is used below
            // to seed the step count box.
            var firstSetData = _inParams == null;
            try
            {
                _inParams = inParams;
                _outParamIndex = outParamIndex;
                // Remembered so that the same combo position can be reselected after the list is
                // rebuilt, if it still exists.
                var curPos = cbxDataSource.SelectedIndex;

                cbxDataSource.Items.Clear();
                // A null list clears the grid and leaves. The return is inside try, so the finally
                // block runs but the code after it does not, and inParams.Count below is never
                // reached.
                if (inParams == null)
                {
                    dgMain.Rows.Clear();
                    return;
                }

                var curModel = frmMain.Model;
                // An out-of-range output index leaves the combo box empty and only logs an
                // assertion.
                if (curModel.AlgorithmList.Count > outParamIndex && outParamIndex >= 0)
                {
                    var algList = curModel.AlgorithmList[outParamIndex].PreparedAlgorithmsList();
                    foreach (var alg in algList)
                    {
                        cbxDataSource.Items.Add(alg);
                    }
                }
                else
                {
                    frmMain.AddToLogAssert("lornetroResearchExtremaCtl.SetData. Нет выходного параметра с таким индексом: " + outParamIndex);
                }
                if (cbxDataSource.Items.Count > 0)
                {
                    // Previous positions 0 and -1 both give 0, and a position past the new list
                    // end also becomes 0. Setting SelectedIndex raises SelectedIndexChanged, which
                    // enables the control.
                    cbxDataSource.SelectedIndex = curPos > 0 && curPos < cbxDataSource.Items.Count ? curPos : 0;
                }
                else
                {
                    // With no algorithms, SelectedIndex is -1 after Clear, so calling the handler
                    // directly disables the control.
                    cbxDataSource_SelectedIndexChanged(null, null);
                }
                // FillGrid's own ShowCalcCount call is suppressed here by _ignoreRecalcCount.
                FillGrid();
            }
            catch (Exception err)
            {
                frmMain.AddToLog("lornetroResearchExtremaCtl.SetData.", err, true);
            }
            finally
            {
                _ignoreRecalcCount = ignoreRecalcCount;
            }

            // Seeds the shared step count box with 100 when there are several parameters and 500
            // when there is one. This only sets the box; no parameter changes until the button is
            // pressed.
            if (firstSetData)
                nudStepCountAllSet.Value = inParams.Count > 1 ? 100 : 500;
            // Runs after the flag is restored, so the count and the trial timing happen once for
            // the whole update.
            ShowCalcCount();

        }

        public int OutParamIndex => _outParamIndex;

        public List<Parameter> InParams => _inParams;

        /// <summary>
        /// Resets the data without touching the grid or the combo box.
        /// </summary>
        public void ClearData()
        {
            _inParams = null;
            _outParamIndex = -1;
        }
        #endregion

#region private methods

        #region work with events
        public event ResearchedExtremaEventHandler Researched;
        /// <summary>
        /// Research calls this only for full runs, never for timing trials.
        /// </summary>
        private void RaiseResearched(List<AlgResult> result)
        {
            if (Researched != null)
                Researched(this, result);
        }
        #endregion

        #region work with dgMain
        /// <summary>
        /// Builds one row per parameter. Varied rows get min, max, step and step count; fixed rows
        /// get only the constant.
        /// </summary>
        private void FillGrid()
        {
            dgMain.Rows.Clear();
            if (InParams == null || InParams.Count == 0)
                return;
            for (int i = 0; i < InParams.Count; i++)
            {
                var p = InParams[i];
                dgMain.Rows.Add(new object[] {
                    i+1, // colNumber
                    p.Name, // colName
                    p.IsVariable ? 1 : 0, // = colIsVariable
                    p.IsVariable ? Utils.SmartRound(p.Min, 999, 4)              :(object) null, // colMin
                    p.IsVariable ? Utils.SmartRound(p.Max, 999, 4)              :(object) null, // colMax
                    p.IsVariable ? p.CalcStep(true)                             :(object) null, // colStep
                    p.IsVariable ? p.Steps                                      :(object) null, // colStepsAmount
                    p.IsVariable ? (object) null                                : p.ConstVal// = colConstVal                    
                });
                // Rewrites the row's value cells straight from the Parameter and sets which cells
                // are read-only. As a result, the min and max cells end up showing the unrounded
                // Parameter values.
                ParamSetIsVariable(i, p.IsVariable, true); 
            }
            // This call is suppressed when FillGrid runs from SetData.
            ShowCalcCount();
        }

        /// <summary>
        /// Writes back the formatted value saved at edit start, which is usually text rather than a
        /// number.
        /// </summary>
        private void RestoreOldCellValue(DataGridViewRow row, DataGridViewColumn col)
        {
            row.Cells[col.Index].Value = _dgMainCellBeginEditValue;
        }

        /// <summary>
        /// A fixed row always gets an empty step cell.
        /// </summary>
        private void CalcStep(DataGridViewRow row, double min, double max, int steps)
        {
            row.Cells[colStep.Index].Value = InParams[row.Index].IsVariable ? (object)Parameter.CalcStep(min, max, steps, true) : null;
        }

        /// <summary>
        /// Reads the range and count from the cells rather than from the Parameter; Convert turns a
        /// null cell into 0.
        /// </summary>
        private void CalcStep(DataGridViewRow row)
        {
            CalcStep(row, Convert.ToDouble(row.Cells[colMin.Index].Value), Convert.ToDouble(row.Cells[colMax.Index].Value), Convert.ToInt32(row.Cells[colStepsAmount.Index].Value));
        }

        private void CalcStep(int paramIndex)
        {
            CalcStep(dgMain.Rows[paramIndex]);
        }


        /// <summary>
        /// Double, int, decimal and float are converted directly; anything else, including long and
        /// text, is parsed from its string in the current culture. Null, unparsable and infinite
        /// input all give NaN, so callers test one sentinel. For example, "abc" gives NaN.
        /// </summary>
        private double ObjectToDouble(object obj)
        {
            double ret;
            if (obj is double || obj is int || obj is decimal || obj is float)
                ret = Convert.ToDouble(obj);
            else if (obj == null || !double.TryParse(obj.ToString(), out ret))
                ret = double.NaN;

            if (double.IsInfinity(ret))
                ret = double.NaN;
            return ret;
        }

        private double CellValueToDouble(DataGridViewCell cell)
        {
            return this.ObjectToDouble(cell.Value);
        }

        private double CellValueToDouble(DataGridViewRow row, DataGridViewColumn col)
        {
            return this.CellValueToDouble(row.Cells[col.Index]);
        }

#endregion

        #region work with calc. amount
        /// <summary>
        /// Wall-clock seconds for a trial Research limited to testCount flat positions; trial runs
        /// never raise Researched or refine extrema.
        /// </summary>
        private double TestResearchTiming(int testCount = 100)
        {
            var start = DateTime.Now;
            Research(testCount);
            var end = DateTime.Now;
            return (end - start).TotalSeconds;
        }

        /// <summary>
        /// Custom format with digit groups separated by spaces, so 1234567 becomes "1 234 567";
        /// Trim removes any spaces the pattern leaves at the ends.
        /// </summary>
        private string FormatCalcCount(long i)
        {
            return i.ToString("### ### ### ### ### ### ### ###").Trim();
        }

        private long CalcCallCount()
        {
            return CalcCallCount(_inParams);
        }

        /// <summary>
        /// The grid size: the product of Steps + 1 over varied parameters, with fixed ones counting
        /// as 1. Two varied parameters with 4 and 9 steps plus a fixed one give 5 × 10 × 1 = 50,
        /// and an empty list gives 1. If the loop throws, 0 is returned, which
        /// ShowCalcCountInternal in debug mode reports as over the limit.
        /// </summary>
        private static long CalcCallCount(List<Parameter> inParams)
        {
            long ret = 1;
            foreach (var p in inParams)
            {
                try
                {
                    long steps = p.IsVariable ? p.Steps : 0;
                    ret *= steps + 1;
                }
                catch
                {
                    return 0;
                }
            }
            return ret;
        }

        /// <summary>
        /// Refreshes the point count label and the time estimate. It does nothing while suppressed
        /// or while the control is disabled, that is, while no algorithm is selected.
        /// </summary>
        private void ShowCalcCount()
        {
            if (_ignoreRecalcCount) //иначе эта процедура их всех вызывает миллионы раз при отрисовке на большом dpi
                return;
            if (!Enabled)
                return;
            long calls = CalcCallCount();
            if (!ShowCalcCountInternal(calls))
                return;

            string callTime = null;
            // Up to 1000 points the estimate is fixed at one second; above that, a trial of 3000
            // positions is timed and scaled up.
            if (calls > 1000)
            {
                int testCount = 3000;
                double testTime = 0;
                int testOfTests = 1;
                for (var i = 0; i < testOfTests; i++)
                {
                    testTime += TestResearchTiming(testCount);
                    // Lets pending UI messages run between trials.
                    Application.DoEvents();
                    Thread.Sleep(1);

                }
                testTime /= testOfTests;

                try
                {
                    // These hold 60, 3600 and 86400, so the thresholds below are a minute, an hour
                    // and a day in seconds. The M, H and D values are the total rounded to
                    // minutes, hours and days.
                    var oneHour = 60;
                    var oneDay = oneHour * 60;
                    int oneDayS = oneDay * 24;
                    // calls / testCount is integer division done before the multiply. For example,
                    // 1,000,000 points give 333 times the trial time, and with a 0.6 s trial that
                    // truncates to 199 seconds.
                    long commonTime = (long) (calls / testCount * testTime);
                    long commonTimeM = (long) Math.Round(commonTime / (double) oneHour);
                    long commonTimeH = (long) Math.Round(commonTime / (double) oneDay);
                    long commonTimeD = (long) Math.Round(commonTime / (double) oneDayS);

                    // Picks the unit: up to 1 s shows one second, under 60 s seconds, under 3600 s
                    // minutes, under a day hours, otherwise days. The 199 s example gives
                    // Math.Round(3.32) = 3 minutes, which RoundDateTimeItem leaves unchanged.
                    callTime = commonTime <= 1
                        ? "1" + nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_sec
                        : commonTime < oneHour
                            ? RoundDateTimeItem(commonTime) + nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_sec
                            : commonTime < oneDay
                                ? RoundDateTimeItem(commonTimeM) + nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_min
                                : commonTime < oneDayS
                                    ? RoundDateTimeItem(commonTimeH) + nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_hour
                                    : RoundDateTimeItem(commonTimeD) + nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_day;
                }
                catch
                {
                    callTime = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_err;
                }
            }
            else {
                callTime = "1" + nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_sec;
            }
            lblCalcTimeValue.Text = "≈ " + callTime;
        }

        /// <summary>
        /// Shows the point count, decides _noCash and returns false when the search cannot run, so
        /// the caller skips the timing trial. In debug mode the checkbox sets _noCash, and 0
        /// points, or more than MaxRecalcCount with caching on, are shown in red as an over-limit
        /// bound. Otherwise caching is turned off automatically at MaxRecalcCount points or more.
        /// </summary>
        private bool ShowCalcCountInternal(long calls)
        {
            if (cbxNoCash.Visible)
            {
                _noCash = cbxNoCash.Checked;
                if (calls == 0 || (calls > MaxRecalcCount && !_noCash))
                {
                    lblCalcCountValue.Text = "> " + FormatCalcCount(calls == 0 ? 9000000000000000000L : MaxRecalcCount);
                    lblCalcCountValue.ForeColor = Color.Red;

                    // The tooltip text depends on whether caching was requested; the same text
                    // goes on all four count and time labels.
                    var text = _noCash ? nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcCountValue_toolTip_Text_TooManyPoints :
                        nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcCountValue_toolTip_Text_TooManyPoints2;
                    toolTip.SetToolTip(lblCalcCountValue, text);
                    toolTip.SetToolTip(lblCalcCountCaption, text);
                    toolTip.SetToolTip(lblCalcTimeValue, text);
                    toolTip.SetToolTip(lblCalcTimeCaption, text);
                    lblCalcTimeValue.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeCount_err;
                    return false;
                }
            }
            else {
                _noCash = calls >= MaxRecalcCount;
            }
            lblCalcCountValue.Text = FormatCalcCount(calls);
            lblCalcCountValue.ForeColor = lornetroColor.Black;
            toolTip.SetToolTip(lblCalcCountValue, nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcCountValue_toolTip_Text_PointsAmount);
            toolTip.SetToolTip(lblCalcCountCaption, nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcCountValue_toolTip_Text_PointsAmount);
            toolTip.SetToolTip(lblCalcTimeValue, nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeValue_toolTip_Text);
            toolTip.SetToolTip(lblCalcTimeCaption, nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.lblCalcTimeValue_toolTip_Text);
            return true;
        }


        /// <summary>
        /// Values of 5 or more are rounded to the nearest ten, and smaller ones are kept, so 4
        /// stays 4 and 27 becomes 30. Math.Round rounds halves to even, so 25 gives Math.Round(2.5)
        /// = 2 and becomes 20.
        /// </summary>
        private long RoundDateTimeItem(long val)
        {
            if (val >= 5)
                return 10 * (long)Math.Round(val / 10d);
            return val;
        }
#endregion

        /// <summary>
        /// Maps each output parameter's position in the model's algorithm list to its prepared
        /// algorithm list, leaving out outputs with none. IndexOf gives the position of the first
        /// matching entry.
        /// </summary>
        private Dictionary<int, /*out param index*/ List<Algorithm>> PreparedAlgorithms()
        {
            Dictionary<int, List<Algorithm>> AlgList = new Dictionary<int, List<Algorithm>>();
            SelteRexModel curModel = frmMain.Model;
            foreach (Algorithms algs in curModel.AlgorithmList)
            {
                List<Algorithm> lAlgs = algs.PreparedAlgorithmsList();
                if (lAlgs.Count > 0)
                {
                    AlgList.Add(curModel.AlgorithmList.IndexOf(algs), lAlgs);
                }
            }
            return AlgList;
        }

        #region find min/max       
        
        /// <summary>
        /// Offers a point to a list capped at stopHere entries and returns the point stored or
        /// updated, or null when it was not kept. A cap of 0 keeps nothing, and a negative cap
        /// means no limit. Because the list is sorted by ascending Y, the weakest kept entry is at
        /// index 0 for maxima and at the end for minima. When the list is full, a better value
        /// overwrites that entry in place.
        /// </summary>
        private static CalcPoint AddExtremum(int stopHere, List<CalcPoint> calcPoints, double y, double[] xVals, ExtremumType extremumType)
        {
            if (stopHere == 0)
                return null;
            // Locked because parallel iterations add to the same list.
            lock (calcPoints)
            {
                CalcPoint ret;
                if (calcPoints.Count < stopHere || stopHere < 0)
                {
                    // The input vector is copied, so the caller can go on reusing its array.
                    calcPoints.Add(ret = new CalcPoint(xVals.ToArray(), y));
                }
                else {
                    // Example: a full maximum list with Y values {3, 7} given y = 5 compares 5
                    // with 3, replaces 3 and re-sorts to {5, 7}. A full minimum list {1, 4} given
                    // y = 2 replaces 4, giving {1, 2}.
                    var i = extremumType == ExtremumType.Max ? 0 : calcPoints.Count - 1;
                    double oldval = calcPoints[i].Y;
                    if (extremumType == ExtremumType.Max ? y > oldval : y < oldval)
                    {
                        ret = calcPoints[i];
                        ret.Xs = xVals.ToArray();
                        ret.Y = y;
                    }
                    else
                    {
                        ret = null;
                    }
                }
                calcPoints.Sort(CalcPoint.ComparerY);
                return ret;
            }
        }

        /// <summary>
        /// Classifies a point from its left and right differences along every parameter. It is a
        /// minimum only if every pair falls then rises (g0 &lt; 0, g1 &gt; 0), and a maximum only
        /// if every pair rises then falls. Any mix, any zero difference or any NaN gives None.
        /// Example for one parameter: neighbours 5 and 4 around 3 give {-2, 1}, a minimum.
        /// </summary>
        private static ExtremumType DetectExtremum(List<int> inParamVarIndexes, List<double[]> gradients)
        {
            var retval = ExtremumType.None;
            for (var i = 0; i < inParamVarIndexes.Count; i++)
            {
                if (i < 0 || i >= gradients.Count)
                    frmMain.AddToLogAssert("lornetroResearchExtremaCtl.DetectExtremum: inParamVarIndex < 0 || inParamVarIndex > gradients.Count");
                if (gradients[i].Length < 2)
                    frmMain.AddToLogAssert("lornetroResearchExtremaCtl.DetectExtremum: gradients[inParamVarIndex].Length < 2");

                var g0 = gradients[i][0];
                var g1 = gradients[i][1];
                if (g0 < 0 && g1 > 0)
                {
                    // A maximum pattern on an earlier parameter combined with a minimum pattern
                    // here is a saddle, so the result becomes None and the loop stops.
                    if (ExtremumType.Max == retval)
                    {
                        retval = ExtremumType.None;
                        break;
                    }
                    retval = ExtremumType.Min;
                }
                else if (g0 > 0 && g1 < 0)
                {
                    if (ExtremumType.Min == retval)
                    {
                        retval = ExtremumType.None;
                        break;
                    }
                    retval = ExtremumType.Max;
                }
                else if (g0 < 0 && g1 == 0)
                {
                    retval = ExtremumType.None;
                    break;
                }
                else if (g0 > 0)
                {
                    retval = ExtremumType.None;
                    break;
                }
                else
                {
                    retval = ExtremumType.None;
                    break;
                }
            }
            return retval;
        }

        private enum ExtremumType { None, Min, Max }
        /// <summary>
        /// Найти экстремумы в диапазоне с использованием расчетов
        /// </summary>
        private void Research2D(Algorithm alg, double[] xVals, int inParamIndex, double min, double max, double step, bool useBorderPoints, int minListStopHere, int maxListStopHere, List<CalcPoint> minList, List<CalcPoint> maxList)
        {
            // Scans one parameter from min to max by step, keeping a window of three consecutive
            // outputs. The xVals array passed in is changed in place and ends holding the last
            // value scanned. Step must be positive for the loop to advance.
            if (alg == null)
            {
                nmMessageBox.ShowWarning("Для исходных данных модели пока не реализовано.");
                return;
            }
            // An inverted range records nothing.
            if (max < min) return;
            //процедура запрашивает N+2 = 3 последовательные точки и
            //сравнивает их. Если дырект(а) меняется, то найден
            //экстремум. Экстремум засчитывается
            //в точке хBegin + step*.
            var yValues = new[] { double.NaN, double.NaN, double.NaN};
            // Sign of the last non-zero change between consecutive outputs. A flat stretch keeps
            // the previous direction, so a plateau between a fall and a rise still counts as one
            // minimum.
            var calcedDirection = double.NaN;
            var secondDirection = double.NaN;
            // Inputs of the previous scan position; the extrema and border points below are
            // recorded with these.
            double[] firstXVals = xVals.ToArray();
            for (var curVal = min; curVal <= max; )
            {
                xVals[inParamIndex] = curVal;

                var yresult = Calculate(alg, xVals, _outParamIndex);

                if (double.IsNaN(yValues[0]))
                {
                    yValues[0] = yresult;
                }
                else if (double.IsNaN(yValues[1]))
                {
                    yValues[1] = yresult;
                    // The first change fixes the starting direction. With border points on, a
                    // falling start is stored as a maximum and a rising start as a minimum,
                    // bypassing the caps.
                    if (yValues[1] != yValues[0])
                    {
                        calcedDirection = yValues[1] - yValues[0];
                        if (useBorderPoints)
                        {
                            if (calcedDirection < 0)
                            {
                                maxList.Add(new CalcPoint(firstXVals.ToArray(), yValues[1]));
                            }
                            else {
                                minList.Add(new CalcPoint(firstXVals.ToArray(), yValues[1]));
                            }
                        }
                    }
                }
                else if (double.IsNaN(yValues[2]))
                {
                    yValues[2] = yresult;
                    secondDirection = yValues[2] - yValues[1];
                    if (0 != secondDirection)
                    {
                        // A fall followed by a rise marks a minimum, and a rise followed by a fall
                        // a maximum; both go through AddExtremum with the caps.
                        if (calcedDirection < 0 && secondDirection > 0)
                        {
                            AddExtremum(minListStopHere, minList, yresult, firstXVals, ExtremumType.Min);
                        }
                        else if (calcedDirection > 0 && secondDirection < 0)
                        {
                            AddExtremum(maxListStopHere, maxList, yresult, firstXVals, ExtremumType.Max);
                        }
                        calcedDirection = secondDirection;
                    }
                    // Shifts the window left, so the next output fills the third slot.
                    yValues[0] = yValues[1];
                    yValues[1] = yValues[2];
                    yValues[2] = double.NaN;
                }

                firstXVals = xVals.ToArray();
                // The last step is shortened to land exactly on max, so the end of the range is
                // always evaluated. For example, 0 to 1 by 0.4 visits 0, 0.4, 0.8 and 1.
                if (curVal < max && curVal + step > max)
                    curVal = max;
                else
                    curVal += step;
            }
            // The end of the range is stored as a maximum if the last direction was rising and as
            // a minimum otherwise.
            if (useBorderPoints)
            {
                if (calcedDirection > 0)
                {
                    maxList.Add(new CalcPoint(firstXVals.ToArray(), yValues[1]));
                }
                else {
                    minList.Add(new CalcPoint(firstXVals.ToArray(), yValues[1]));
                }
            }
        }

        /// <summary>
        /// Computes the output at every flat grid position, or at the first testCount positions for
        /// a trial, into a list indexed by flat position. It throws above MaxRecalcCount and
        /// returns null when allocation fails or the calculation fails or is cancelled.
        /// </summary>
        private List<double> yValsCalc(int testCount, List<int> inParamVarIndexes, Algorithm alg, long[] paramMaxPoints, Parameter[] varInParams)
        {
            List<double> yVals;
            var calls = testCount < 0 ? CalcCallCount() : testCount;
            if (calls > MaxRecalcCount)
            {
                frmMain.AddToLogAssert("lornetroResearchExtremaCtl.yValsCalc: передан запрос на слишком большое кол-во обращений. Это ошибка в программе, не должно столько кешироваться.");
                throw new Exception($"Invalid call amount: {calls}. Maybe \"out of memory\" error.");
            }
            var yCount = (int)calls;
            try
            {
                // Pre-filled with zeros, so parallel iterations can write by index without adding.
                yVals = new List<double>(new double[yCount]);
            }
            catch
            {
                nmMessageBox.ShowError(nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.OutOfMemoryErrMsg);
                return null;
            }

            var paramCurPointIndexes = new long[inParamVarIndexes.Count];
            // Below 10000 positions the work runs on the calling thread with no progress dialog.
            if (yCount < 10000)
            {
                if (!yValsCalcFunc(inParamVarIndexes, alg, paramMaxPoints, varInParams, yVals))
                {
                    return null;
                }
            }
            else {
                var ok = true;
                // The worker starts before ShowDialog, so it first waits up to 100 × 100 ms for
                // the dialog to become visible. When done it calls Stop on the dialog, whether or
                // not the work succeeded.
                var thr = new Thread(() =>
                    {
                        for (var i = 100; !_dlgProgress.Visible && i > 0; i--)
                            Thread.Sleep(100);
                    try
                    {
                        if (!yValsCalcFunc(inParamVarIndexes, alg, paramMaxPoints, varInParams, yVals))
                        {
                            ok = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        frmMain.AddToLog("lornetroResearchExtremaCtl.yValsCalc.", ex, true);
                        ok = false;
                    }
                    finally
                    {
                        if (_dlgProgress.Visible)
                            _dlgProgress.Stop();
                    }
                });
                thr.Priority = ThreadPriority.BelowNormal;
                thr.Name = "Calculation";
                thr.Start();

                // Progress resolution is set before the modal dialog blocks this thread.
                _dlgProgress.SetProgressLimits(ProgressLimit(yCount));
                _dlgProgress.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dlgProgress_Text1;
                _dlgProgress.ShowDialog(this);

                // ok is written by the worker and read here only after ShowDialog has returned.
                if (!ok)
                    return null;
            }
            return yVals;
        }

        /// <summary>
        /// Fills yVals in parallel. Each iteration decodes its flat position into per-parameter
        /// step indexes, builds the inputs and stores the output at that same position, so GetYPos
        /// can later find any neighbour's value. Returns false on any failure or cancellation.
        /// </summary>
        private bool yValsCalcFunc(List<int> inParamVarIndexes, Algorithm alg, long[] paramMaxPoints, Parameter[] varInParams, List<double> yVals)
        {
            var retVal = true;
            try
            {
                var calls = yVals.Count;
                var progressPos = 0;
                var count = 0;
                var shifts = GetInParamShifts(InParams, inParamVarIndexes);
                // A fresh token source is handed to the progress dialog, so a cancel request stops
                // the loop; FindExtremum later checks the same source.
                var cancelTocken = _dlgProgress.Cancellation = new CancellationTokenSource();
                // Uses one thread when parallel mode is off.
                var parallelOptions = new ParallelOptions { CancellationToken = cancelTocken.Token, MaxDegreeOfParallelism = _parallel ? Environment.ProcessorCount : 1 };
                try
                {
                    Parallel.For(0, calls, parallelOptions, (yPos, state) =>
                    {
                        try
                        {
                            if (state.ShouldExitCurrentIteration)
                                return;
                            var varParamCurSteps = GetParamCurSteps(yPos, shifts);
                            double[] xVals;
                            GetXVals(InParams, varParamCurSteps, out xVals);
                            try
                            {
                                yVals[yPos] = Calculate(alg, xVals, _outParamIndex);
                            }
                            catch (Exception ex)
                            {
                                // A calculation error is logged, marks failure and is rethrown.
                                // Parallel.For then wraps it in an AggregateException, which the
                                // outer catch turns into false.
                                frmMain.AddToLog("lornetroResearchExtremaCtl.yValsCalcFunc. alg.Calculate.", ex, false);
                                retVal = false;
                                throw ex;
                            }
                            Progress(calls, ref progressPos, ref count);
                        }
                        catch (OperationCanceledException ex)
                        {
                            // A cancellation seen inside an iteration only marks failure; a
                            // cancellation raised by Parallel.For itself is caught below.
                            frmMain.AddToLog("lornetroResearchExtremaCtl.yValsCalcFunc. Отменили выполнение задач в цикле (сработало внутри итерации).", ex, false);
                            retVal = false;
                        }
                        catch (Exception ex)
                        {
                            frmMain.AddToLog("lornetroResearchExtremaCtl.yValsCalcFunc (внутри итерации).", ex, false);
                            retVal = false;
                            throw ex;
                        }
                    });
                }
                catch (OperationCanceledException ex)
                {
                    frmMain.AddToLog("lornetroResearchExtremaCtl.yValsCalcFunc. Отменили выполнение задач в цикле.", ex, false);
                    return false;
                }
            }
            catch (Exception ex) {
                frmMain.AddToLog("lornetroResearchExtremaCtl.yValsCalcFunc.", ex, false);
                return false;
            }
            return retVal;
        }

        /// <summary>
        /// Counts one finished point under a lock and advances the dialog only when the scaled
        /// position changes, so the dialog moves at most ProgressLimits times. Example: 2,000,000
        /// points with a limit of 1000 advance the bar once every 2000 points.
        /// </summary>
        private void Progress(long calls, ref int progressPos, ref long count)
        {
            lock (_dlgProgress)
            {
                count++;
                var pos = progressPos;
                progressPos = (int)(count / (double)calls * _dlgProgress.ProgressLimits);
                if (progressPos > pos && _dlgProgress.Visible)
                    _dlgProgress.Progress();
            }
        }

        /// <summary>
        /// Adapter for int counts; the count is copied into a long and back.
        /// </summary>
        private void Progress(int calls, ref int progressPos, ref int count)
        {
            var count2 = (long)count;
            Progress(calls, ref progressPos, ref count2);
            count = (int)count2;
        }

        /// <summary>
        /// Runs the extremum search over the grid: on the calling thread below 10000 points,
        /// otherwise on a worker thread behind the modal progress dialog, as yValsCalc does. yVals
        /// is null when caching is off. Returns false when the search failed or was cancelled.
        /// </summary>
        private bool Research3D(Parameter[] varInParams, long[] paramMaxPoints, double[] yVals, bool useBorderPoints, Int32 minListStopHere, Int32 maxListStopHere, List<CalcPoint> minList, List<CalcPoint> maxList, int testCount = -1)
        {
            var alg = CurAlgorithm;
            var calls = testCount < 0 ? CalcCallCount() : testCount;
            if (calls < 10000)
            {
                return Research3DFunc(varInParams, paramMaxPoints, yVals, useBorderPoints, minListStopHere, maxListStopHere, minList, maxList, alg, testCount);
            }

            var retVal = true;
            var thr = new Thread(() =>
            {
                for (var i = 100; !_dlgProgress.Visible && i > 0; i--)
                    Thread.Sleep(100);
                try
                {
                    if (!Research3DFunc(varInParams, paramMaxPoints, yVals, useBorderPoints, minListStopHere, maxListStopHere, minList, maxList, alg, testCount))
                    {
                        retVal = false;
                    }
                }
                catch (OperationCanceledException ex)
                {
                    frmMain.AddToLog("lornetroResearchExtremaCtl.Research3D. Отменили выполнение задач.", ex, false);
                    retVal = false;
                }
                catch (Exception ex)
                {
                    frmMain.AddToLog("lornetroResearchExtremaCtl.Research3D.", ex, true);
                    retVal = false;
                }
                finally
                {
                    if (_dlgProgress.Visible)
                        _dlgProgress.Stop();
                }
            });
            thr.Priority = ThreadPriority.BelowNormal;
            thr.Name = "Calculation";
            thr.Start();

            _dlgProgress.SetProgressLimits(ProgressLimit(calls));
            _dlgProgress.Text = nmMUI.nmMUISupport.Approximator.lornetroResearchExtremaCtl.dlgProgress_Text2;
            _dlgProgress.ShowDialog(this);
            return retVal;
        }

        /// <summary>
        /// 100 progress steps up to a million points, 1000 above.
        /// </summary>
        private static int ProgressLimit(long calls)
        {
            return calls <= 1000000 ? 100 : 1000;
        }

        private static int ProgressLimit(int calls)
        {
            return ProgressLimit((long)calls);
        }

        /// <summary>
        /// Visits every flat position, or the first testCount, and tests each with FindExtremum, in
        /// parallel or one at a time as _parallel says. Unlike Research3D, a testCount of 0 here
        /// means the full grid.
        /// </summary>
        private bool Research3DFunc(Parameter[] varInParams, long[] paramMaxPoints, double[] yVals, bool useBorderPoints, Int32 minListStopHere, Int32 maxListStopHere, List<CalcPoint> minList, List<CalcPoint> maxList, Algorithm alg, int testCount = -1)
        {
            List<int> inParamVarIndexes;
            // The index list covers every parameter, fixed ones included, so the shifts match the
            // layout that yValsCalcFunc used to fill the cache.
            GetInParamStartVals(out inParamVarIndexes);
            var shifts = GetInParamShifts(InParams, inParamVarIndexes);
            var calls = testCount > 0 ? testCount : CalcCallCount();
            long count = 0;
            var progressPos = 0;
            var retVal = true;
            if (_parallel)
            {
                var cancelTocken = _dlgProgress.Cancellation = new CancellationTokenSource();
                var parallelOptions = new ParallelOptions { CancellationToken = cancelTocken.Token, MaxDegreeOfParallelism = Environment.ProcessorCount };
                // Errors rethrown inside an iteration surface from Parallel.For as an
                // AggregateException, caught by Research3D's worker or by Research.
                Parallel.For(0, calls, parallelOptions, (yPos, state) =>
                  {

                      try
                      {
                          if (state.ShouldExitCurrentIteration)
                              return;
                          FindExtremum(yVals, useBorderPoints, minListStopHere, maxListStopHere, minList, maxList, alg, testCount, inParamVarIndexes, shifts, yPos);
                          Progress(calls, ref progressPos, ref count);
                      }
                      catch (OperationCanceledException ex)
                      {
                          frmMain.AddToLog("lornetroResearchExtremaCtl.Research3D. Отменили выполнение задач в цикле (сработало внутри итерации).", ex, false);
                          retVal = false;
                      }
                      catch (Exception ex)
                      {
                          frmMain.AddToLog("lornetroResearchExtremaCtl.Research3D (ошибка внутри итерации).", ex, false);
                          retVal = false;
                          throw ex;
                      }
                  });

            }
            else
            {
                for (int yPos = 0; yPos < calls; yPos++)
                {
                    try
                    {
                        FindExtremum(yVals, useBorderPoints, minListStopHere, maxListStopHere, minList, maxList, alg, testCount, inParamVarIndexes, shifts, yPos);
                        Progress(calls, ref progressPos, ref count);
                    }
                    catch (Exception ex)
                    {
                        frmMain.AddToLog("lornetroResearchExtremaCtl.Research3DFunc (ошибка внутри итерации).", ex, false);
                        retVal = false;
                        throw ex;
                    }
                }
            }
            return retVal;

        }


        #region work with alg
        private double Calculate(Algorithm alg, double[] xVals, int outParamIndex)
        {
            return SelteRexModel.Calculate(alg, xVals, outParamIndex);
        }
#endregion

        /// <summary>
        /// Refines one coarse extremum by scanning a small grid around it on copies of the
        /// parameters. While the best value keeps moving by at least DetailPrecision, it re-centres
        /// on that value and repeats. FindExtremum ignores the return value and reads the out
        /// lists, which hold the point to use or are empty.
        /// </summary>
        private bool FindExtremumDetail(CalcPoint extremum, ExtremumType extremumType, List<Parameter> inParams, List<int> inParamVarIndexes, Algorithm alg, int level, out List<CalcPoint> minList, out List<CalcPoint> maxList)
        {
            minList = new List<CalcPoint>();
            maxList = new List<CalcPoint>();
            // A cancelled run returns empty lists.
            if (_dlgProgress.Cancellation.IsCancellationRequested)
                return false;
            frmMain.AddToLogAssertIf("lornetroResearchExtremaCtl.FindExtremumDetail: extremumType == ExtremumType.None", extremumType == ExtremumType.None);
            var tmpMinList = new List<CalcPoint>();
            var tmpMaxList = new List<CalcPoint>();
            if (extremumType == ExtremumType.Min)
                tmpMinList.Add(extremum);
            else 
                tmpMaxList.Add(extremum);

            List<Parameter> tmp_inParams = null;
            // Each parameter, fixed ones too, gets a window from its point minus to plus its
            // original step: 10 steps for one or two parameters, 6 for three or four, 4 otherwise.
            // Example: a range of 0 to 10 in 5 steps with an extremum at 4 gives a window from 2
            // to 6 in steps of 0.4. Two parameters give 11 × 11 = 121 points per window.
            lock (inParams)
            {
                tmp_inParams = new List<Parameter>(new Parameter[inParams.Count]);
                for (var i = 0; i < tmp_inParams.Count; i++)
                {
                    tmp_inParams[i] = inParams[i].CreateCopy();
                    var step = inParams[i].CalcStep(false);
                    tmp_inParams[i].Min = extremum.Xs[i] - step;
                    tmp_inParams[i].Max = extremum.Xs[i] + step;
                    tmp_inParams[i].Steps =  tmp_inParams.Count < 3 ? 10 : tmp_inParams.Count < 5 ? 6 : 4;
                }
            }
            var calls = CalcCallCount(tmp_inParams);
            var shifts = GetInParamShifts(tmp_inParams, inParamVarIndexes);
            for (var yPos = 0; yPos < calls; yPos++)
            {
                lock (tmp_inParams) {
                    var varParamCurSteps = GetParamCurSteps(yPos, shifts);
                    var xVals = GetXVals(tmp_inParams, varParamCurSteps);
                    // Each window point is computed directly, without the cache, border points or
                    // further refinement, and only the single best extremum of the sought type is
                    // kept (caps of 1 and 0).
                    FindExtremum(tmp_inParams, null, false, extremumType == ExtremumType.Min ? 1 : 0, extremumType == ExtremumType.Max ? 1 : 0, minList, maxList, -1, inParamVarIndexes, xVals, null, alg, yPos, varParamCurSteps, true, level, false);
                }
            }
            if ((extremumType == ExtremumType.Min && minList.Count == 0) || (extremumType == ExtremumType.Max && maxList.Count == 0)) {
                frmMain.AddToLog("lornetroResearchExtremaCtl.FindExtremumDetail. Не найден экстремум в диапазоне, где он сам и уточняется.");
            }

            // Refinement stops when the window's best differs from the starting value by less than
            // DetailPrecision, or when the window found nothing.
            var p = DetailPrecision;
            var deltaBig = extremumType == ExtremumType.Min ? tmpMinList.Count > 0 && minList.Count > 0 && Math.Abs(tmpMinList[0].Y - minList[0].Y) >= p :
                tmpMaxList.Count > 0 && maxList.Count > 0 && Math.Abs(tmpMaxList[0].Y - maxList[0].Y) >= p;
            if (!deltaBig)
                return false;

            // Recursion ends once the level passes DetailMaxLevel, so at most DetailMaxLevel + 2
            // windows are scanned from level 0; with the default of 10 that is 12.
            var maxLevel = DetailMaxLevel;
            if (level > maxLevel)
                return true;

            // Keeps whichever is better, the starting point or the window's best, so each
            // re-centring starts from the best point so far.
            if (extremumType == ExtremumType.Min)
            {
                if (minList[0].Y > tmpMinList[0].Y)
                    minList[0] = tmpMinList[0];
            }
            else {
                if (maxList[0].Y < tmpMaxList[0].Y)
                    maxList[0] = tmpMaxList[0];
            }

            CalcPoint ext = extremumType == ExtremumType.Min ? minList[0] : maxList[0];
            // The recursion passes the original parameters, not the window copies, so every level
            // uses a window of the same width centred on the best point so far. Its lists replace
            // the ones here.
            FindExtremumDetail(ext, extremumType, inParams, inParamVarIndexes, alg, level + 1, out minList, out maxList);

            // If the deeper window found nothing, the point from this level is returned instead.
            if (extremumType == ExtremumType.Min)
            {
                if (minList.Count == 0)
                {
                    minList.Add(ext);
                }
            }
            else {
                if (maxList.Count == 0)
                {
                    maxList.Add(ext);
                }
            }
            return true;
        }

        /// <summary>
        /// Decodes a flat position into step indexes and inputs, under a lock on the shared
        /// parameter list, and hands them to the full overload.
        /// </summary>
        private void FindExtremum(double[] yVals, bool useBorderPoints, Int32 minListStopHere, Int32 maxListStopHere, List<CalcPoint> minList, List<CalcPoint> maxList, Algorithm alg, int testCount, List<int> inParamVarIndexes, int[] shifts, long yPos)
        {
            if (!_noCash)
            {
                // With caching on, the position must index the cached array.
                if (yPos < 0 || yPos >= yVals.Length)
                {
                    frmMain.AddToLogAssert("lornetroResearchExtremaCtl.FindExtremum. yPos < 0 && yPos >= yVals.Length");
                    throw new Exception("Invalid index.");
                }
            }

            long[] paramCurPointIndexes;
            double[] xVals;
            lock (InParams)
            {
                paramCurPointIndexes = GetParamCurSteps(yPos, shifts);
                GetXVals(InParams, paramCurPointIndexes, out xVals);
            }
            FindExtremum(yVals, useBorderPoints, minListStopHere, maxListStopHere, minList, maxList, testCount, inParamVarIndexes, xVals, shifts, alg, yPos, paramCurPointIndexes);
        }

        /// <summary>
        /// Uses the user's parameters, the current cache mode and refinement level 0.
        /// </summary>
        private void FindExtremum(double[] yVals, bool useBorderPoints, Int32 minListStopHere, Int32 maxListStopHere, List<CalcPoint> minList, List<CalcPoint> maxList, int testCount, List<int> inParamVarIndexes, double[] xVals, int[] shifts, Algorithm alg, long yIndex, long[] paramCurPointIndexes)
        {
            FindExtremum(InParams, yVals, useBorderPoints, minListStopHere, maxListStopHere, minList, maxList, testCount, inParamVarIndexes, xVals, shifts, alg, yIndex, paramCurPointIndexes, _noCash, 0);
        }

        /// <summary>
        /// Tests one point and, if it is a strict local extremum along every parameter, records it
        /// in the capped list for its type.
        /// </summary>
        private void FindExtremum(List<Parameter> inParams, double[] yVals, bool useBorderPoints, Int32 minListStopHere, Int32 maxListStopHere, List<CalcPoint> minList, List<CalcPoint> maxList, int testCount, List<int> inParamVarIndexes, double[] xVals, int[] shifts, Algorithm alg, long yIndex, long[] paramCurPointIndexes, bool noCash, int level, bool detail = true)
        {
            if (_dlgProgress.Cancellation.IsCancellationRequested)
                return;

            // With noCash, the point's own output is recomputed here instead of read from the
            // cache.
            double y = noCash ? Calculate(alg, xVals, _outParamIndex) : yVals[yIndex];
            var gradients = CalcGradients(inParams, yVals, useBorderPoints, testCount, inParamVarIndexes, xVals, shifts, alg, yIndex, paramCurPointIndexes, noCash, y);
            var extType = DetectExtremum(inParamVarIndexes, gradients);
            if (ExtremumType.Min == extType || ExtremumType.Max == extType)
            {
                // Refinement runs only when it is enabled, allowed by the caller and not part of a
                // timing trial. The refined point replaces the coarse one whenever refinement
                // returned any.
                if (NeedDetail & detail && testCount < 0)
                {
                    List<CalcPoint> minL, maxL;
                    var extremum = new CalcPoint(xVals, y);
                    FindExtremumDetail(extremum, extType, inParams, inParamVarIndexes, alg, level, out minL, out maxL);
                    if (extType == ExtremumType.Min && minL.Count > 0)
                    {
                        y = minL[0].Y;
                        xVals = minL[0].Xs;
                    } else if (extType == ExtremumType.Max && maxL.Count > 0)
                    {
                        y = maxL[0].Y;
                        xVals = maxL[0].Xs;
                    }
                }

                if (extType == ExtremumType.Min)
                {
                    AddExtremum(minListStopHere, minList, y, xVals, extType);
                }
                else if (extType == ExtremumType.Max)
                {
                    AddExtremum(maxListStopHere, maxList, y, xVals, extType);
                }
            }
        }

        /// <summary>
        /// For each parameter in turn, builds the pair {y - left, right - y} from the neighbours
        /// one step either side along that parameter, with the others held fixed. Neighbours come
        /// from the cache through GetYPos, or are computed from rebuilt inputs when noCash is set.
        /// </summary>
        private List<double[]> CalcGradients(List<Parameter> inParams, double[] yVals, bool useBorderPoints, Int32 testCount, List<int> inParamVarIndexes, double[] xVals, int[] shifts, Algorithm alg, long yIndex, long[] paramCurPointIndexes, bool noCash, double y)
        {
            var gradients = new List<double[]>();
            for (var inParamVarIndex = 0; inParamVarIndex < inParamVarIndexes.Count; inParamVarIndex++)
            {
                var inParamIndex = inParamVarIndexes[inParamVarIndex];
                var p = inParams[inParamIndex];
                // Copied so that moving one index to a neighbour leaves the caller's indexes
                // intact.
                var paramIndexes = paramCurPointIndexes.ToArray();
                var curPointIndex = paramIndexes[inParamVarIndex];
                long yIndexLeft = -1;
                long yIndexRight = -1;
                double[] xValsLeft = null;
                double[] xValsRight = null;
                bool leftBorder = false;
                bool rightBorder = false;

                // At the first grid value, the point stands in for its own left neighbour. In
                // cached mode, a fixed parameter or one with 0 steps also uses the point as its
                // right neighbour.
                if (leftBorder = curPointIndex == 0)
                {
                    paramIndexes[inParamVarIndex] = curPointIndex + 1;
                    if (noCash)
                    {
                        xValsLeft = xVals.ToArray();
                        GetXVals(inParams, paramIndexes, out xValsRight);
                    }
                    else {
                        yIndexLeft = yIndex;
                        yIndexRight = p.IsVariable && p.Steps > 0 ? GetYPos(paramIndexes, shifts) : yIndex;
                    }
                }
                else if (rightBorder = curPointIndex == p.Steps)
                {
                    // At the last grid value, the point stands in for its own right neighbour.
                    paramIndexes[inParamVarIndex] = curPointIndex - 1;
                    if (noCash)
                    {
                        xValsRight = xVals.ToArray();
                        GetXVals(inParams, paramIndexes, out xValsLeft);
                    }
                    else {
                        yIndexRight = yIndex;
                        yIndexLeft = GetYPos(paramIndexes, shifts);
                    }
                }
                else {
                    // Interior point: both neighbours are real grid points.
                    paramIndexes[inParamVarIndex] = curPointIndex - 1;
                    if (noCash)
                        GetXVals(inParams, paramIndexes, out xValsLeft);
                    else
                        yIndexLeft = GetYPos(paramIndexes, shifts);

                    paramIndexes[inParamVarIndex] = curPointIndex + 1;
                    if (noCash)
                        GetXVals(inParams, paramIndexes, out xValsRight);
                    else
                        yIndexRight = GetYPos(paramIndexes, shifts);
                }
                if (!noCash) {
                    if (yIndexLeft < 0 || yIndexLeft >= yVals.Length)
                        frmMain.AddToLogAssert("lornetroResearchExtremaCtl.CalcGradients. Неверно определен yIndexLeft.");
                }

                if (!noCash)
                {
                    // Timing trials cache only testCount values, so a right neighbour beyond them
                    // falls back to the point itself. In full runs a 0-step parameter also falls
                    // back, while any other out-of-range index is logged and clamped to the last
                    // cached value.
                    if (yIndexRight < 0 || yIndexRight >= yVals.Length)
                    {
                        if (testCount < 0)
                        {
                            if (p.Steps == 0)
                            {
                                yIndexRight = yIndex;
                            }
                            else
                            {
                                frmMain.AddToLog("WARNING! lornetroResearchExtremaCtl.CalcGradients. Неверно определен yIndexRight == " + yIndexRight + " (для yIndex == " + yIndex + "). Будет установлен == yVals.Length - 1 == " + (yVals.Length - 1));
                                yIndexRight = yVals.Length - 1;
                            }
                        }
                        else
                        {
                            yIndexRight = yIndex;
                            xValsRight = xVals.ToArray();
                        }
                    }
                }

                double yvalLeft, yvalRight;
                if (noCash)
                {
                    if (xValsLeft == null || xValsRight == null)
                    {
                        frmMain.AddToLogAssert("lornetroResearchExtremaCtl.CalcGradients. X-значения для левой и правой точек или их имитации должны быть инициализированы.");
                    }
                    yvalLeft = Calculate(alg, xValsLeft, _outParamIndex);
                    yvalRight = Calculate(alg, xValsRight, _outParamIndex);
                }
                else {
                    frmMain.AddToLogAssertIf($"lornetroResearchExtremaCtl.CalcGradients. yIndexLeft == {yIndexLeft}; yIndexRight == {yIndexRight}; yVals.Length == {yVals.Length}", yIndexLeft < 0 || yIndexLeft >= yVals.Length || yIndexRight < 0 || yIndexRight >= yVals.Length);
                    yvalLeft = yVals[yIndexLeft];
                    yvalRight = yVals[yIndexRight];
                }
                // Example: neighbours 5 and 4 around y = 3 give {-2, 1}.
                var g = new [] {y - yvalLeft, yvalRight - y};
                // With border points on, a border's missing difference is mirrored from the other
                // side, so an end point counts when the curve moves away from it. Example: at the
                // first value, y = 1 with a right neighbour of 3 turns {0, 2} into {-2, 2}, a
                // minimum along that parameter. Without border points the 0 gives None.
                if (useBorderPoints)
                {
                    if (leftBorder)
                        g[0] = -g[1];   //setting +step
                    if (rightBorder)
                        g[1] = -g[0];   //setting -step
                }
                gradients.Add(g);
            }
            return gradients;
        }

        /// <summary>
        /// Builds mixed-radix place values for flattening the grid: shifts[0] is 1 and each later
        /// entry is the product of (Steps + 1) over the parameters before it, a fixed one counting as 1. Steps 4 and 9 give
        /// shifts {1, 5}, so point (2, 3) sits at flat index 2·1 + 3·5 = 17. This uses every index
        /// in inParamVarIndexes, not only the varied ones.
        /// </summary>
        private int[] GetInParamShifts(List<Parameter> inParams, List<int> inParamVarIndexes)
        {
            var multypliers = Enumerable.Repeat(1, inParamVarIndexes.Count).ToArray();
            long mult = 1;
            for (var i = 1; i < inParamVarIndexes.Count; i++)
            {
                var prev = inParams[inParamVarIndexes[i - 1]];
                // The last parameter's own range never enters a shift; it only bounds the top
                // digit.
                mult *= (prev.IsVariable ? prev.Steps : 0) + 1;
                multypliers[i] = (int)mult;
            }
            return multypliers;
        }

        /// <summary>
        /// Encodes step indexes into a flat position as the sum of each index times its shift, the
        /// inverse of GetParamCurSteps.
        /// </summary>
        private static long GetYPos(long[] varParamCurSteps, int[] shifts)
        {
            long yPos = 0;
            for (var i = 0; i < varParamCurSteps.Length; i++)
            {
                yPos += shifts[i] * varParamCurSteps[i];
            }
            return yPos;
        }

        /// <summary>
        /// Decodes a flat position from the highest place value down by division and remainder. For
        /// example, 17 with shifts {1, 5} gives 17 / 5 = 3 remainder 2, then 2 / 1 = 2, so (2, 3).
        /// The top digit is not bounded, so a position past the grid gives an index above that
        /// parameter's Steps.
        /// </summary>
        private static long[] GetParamCurSteps(long yPos, int[] shifts)
        {
            var ret = new long[shifts.Length];

            for (int i = ret.Length - 1; i >= 0; i--)
            {
                ret[i] = yPos / shifts[i];
                yPos -= ret[i] *shifts[i];
            }
            return ret;
        }

        /// <summary>
        /// Advances the indexes like an odometer, first digit fastest, resetting the lower digits
        /// when a higher one moves, and reports which digit advanced. With limits {2, 3} the order
        /// is (0,0), (1,0), (0,1), (1,1), (0,2) and so on. After the last combination it returns
        /// false and leaves the indexes at their limits.
        /// </summary>
        private bool NextStep(long[] paramMaxPoints, long[] paramCurPointIndexes, out int paramIndexCur)
        {
            frmMain.AddToLogAssertIf("lornetroResearchExtremaCtl.NextStep. Invalid arg.", paramMaxPoints == null || paramCurPointIndexes == null || paramCurPointIndexes.Length != paramMaxPoints.Length);
            paramIndexCur = 0;
            for (var i = 0; i < paramCurPointIndexes.Length; i++)
            {
                paramCurPointIndexes[i] = paramCurPointIndexes[i] + 1;
                if (paramCurPointIndexes[i] < paramMaxPoints[i])
                {
                    paramIndexCur = i;
                    for (var j = 0; j < i; j++)
                        paramCurPointIndexes[j] = 0;
                    return true;
                }
            }
            return false;
        }

        private bool NextStep(long[] paramMaxPoints, long[] paramCurPointIndexes)
        {
            int paramIndexCur;
            return NextStep(paramMaxPoints, paramCurPointIndexes, out paramIndexCur);
        }

        /// <summary>
        /// Функция считает повторенные вызовы, а потом оперирует уже ими.
        /// </summary>
        public void Research(int testCount = -1)
        {
            // A call made while a search is running returns at once; the flag is cleared in
            // finally whatever the outcome.
            if (_Research_called)
                return;
            _Research_called = true;
            try
            {

                iosoDebug.WriteNewTimePoint("Research.Start: " + (_parallel ? "parallel " : "") + (_noCash ? "noCash" : ""), 0, true, parentPrefix: "   ");
                List<int> inParamVarIndexes;
                var minInParamVals = GetInParamStartVals(out inParamVarIndexes);
                var yVals = new List<double>();

                //основные расчетные объекты
                var alg = CurAlgorithm;
                var paramCurPointIndexes = new long[inParamVarIndexes.Count];

                //подготовим диапазон опорных точек, minval -> maxval
                var varInParams = new Parameter[inParamVarIndexes.Count];
                var paramMaxPoints = new long[inParamVarIndexes.Count];
                // Every parameter is listed, fixed ones too, with its Steps + 1 as its point
                // limit.
                for (var i = 0; i < inParamVarIndexes.Count; i++)
                {
                    var inParam = InParams[inParamVarIndexes[i]];
                    varInParams[i] = inParam;
                    paramMaxPoints[i] = inParam.Steps + 1;
                }

                // With caching on, every grid output is computed first. A null result means
                // allocation or calculation failed or was cancelled, and the search stops without
                // results.
                if (!_noCash)
                {
                    iosoDebug.WriteNewTimePoint("yValsCalc.Start", 0, false, parentPrefix: "   ");
                    yVals = yValsCalc(testCount, inParamVarIndexes, alg, paramMaxPoints, varInParams);
                    iosoDebug.WriteNewTimePoint("yValsCalc.Finish", 0, false, parentPrefix: "   ");
                    if (yVals == null)
                        return;
                }

                // Caps from the form: at most this many minima and maxima are kept, and 0 keeps
                // none.
                var minListStopHere = (int)nudMin.Value;
                var maxListStopHere = (int)nudMax.Value;
                var ExtremaResult = new List<AlgResult>();
                AlgResult oneAlgResult = new AlgResult(alg);

                frmMain.AddToLog("Research3D.Start");
                iosoDebug.WriteNewTimePoint("Research3D.Start", 0, false, parentPrefix: "   ");
                // The cached list is passed as an array; with noCash, Research3D receives null and
                // neighbours are computed on demand.
                if (!Research3D(varInParams, paramMaxPoints, _noCash ? null : yVals.ToArray(), cbxUseBorderPoints.Checked, minListStopHere, maxListStopHere, oneAlgResult.Min, oneAlgResult.Max, testCount))
                {
                    frmMain.AddToLog("Research3D.Break");
                    return;
                }
                iosoDebug.WriteNewTimePoint("Research3D.Finish", 0, false, parentPrefix: "   ");
                frmMain.AddToLog("Research3D.Finish");


                // Exactly one AlgResult, for the selected algorithm, is published, and only for
                // full runs.
                ExtremaResult.Add(oneAlgResult);
                if (testCount < 0)
                    RaiseResearched(ExtremaResult);
                iosoDebug.WriteNewTimePoint("Research.Finish", 0, false, parentPrefix: "   ");
            }
            catch (Exception ex)
            {
                // Any failure is logged and shown in a message box instead of being passed to the
                // caller.
                frmMain.AddToLog("lornetroResearchExtremaCtl.Research.", ex, true);
                nmMessageBox.ShowError(ex.Message , "Internal Error.");
            }
            finally
            {
                _Research_called = false;
            }
        }


        /// <summary>
        /// paramCurPointIndexes.Length == curModel.InParams.Count == inParamVarIndexes.Count == fVariedInParamsCount  ---> xVals.Length
        /// </summary>
        private static void GetXVals(List<Parameter> inParams, long[] paramCurPointIndexes, out double[] xVals)
        {
            // A varied parameter gets Min plus the unrounded step times its step index, and a
            // fixed one its ConstVal. The index array is read at each parameter's own position, so
            // it needs one entry per parameter. Example: 0 to 10 in 4 steps at index 3 gives 0 +
            // 2.5 × 3 = 7.5.
            lock (inParams)
            {
                xVals = new double[inParams.Count];
                var varCount = 0;
                for (var i = 0; i < inParams.Count; i++)
                {
                    var p = inParams[i];
                    if (p.IsVariable)
                    {
                        if (varCount > xVals.Length)
                        {
                            frmMain.AddToLogAssert("lornetroResearchExtremaCtl.GetXVals: неверное кол-во in-параметров или данных в массиве.");
                            return;
                        }
                        xVals[varCount] = p.Min + p.CalcStep(false) * paramCurPointIndexes[varCount];
                    }
                    else
                    {
                        xVals[varCount] = p.ConstVal;
                    }
                    varCount++;
                }
            }
        }

        private static double[] GetXVals(List<Parameter> inParams, long[] paramCurPointIndexes)
        {
            double[] d;
            GetXVals(inParams, paramCurPointIndexes, out d);
            return d;
        }

        /// <summary>
        /// Lists every parameter index, varied or not, and returns the start vector, which holds
        /// ConstVal for fixed parameters and 0 for varied ones.
        /// </summary>
        private double[] GetInParamStartVals(out List<int> inParamVarIndexes)
        {
            inParamVarIndexes = new List<int>();
            var retval = new double[InParams.Count];
            for (var i = 0; i < InParams.Count; i++)
            {
                var p = InParams[i];
                retval[i] = p.IsVariable ? retval[i] : p.ConstVal;
                inParamVarIndexes.Add(i);
            }
            return retval;
        }
#endregion
#endregion

#region ctrl events
        /// <summary>
        /// Sets whether a parameter is varied and, with setField, rewrites its row. The range, step
        /// and step count are shown and editable only for a varied parameter, the constant only for
        /// a fixed one, and the step cell is recalculated.
        /// </summary>
        private void ParamSetIsVariable(int paramIndex, bool val, bool setField)
        {
            var p = InParams[paramIndex];

            p.IsVariable = val;

            if (setField)
            {
                var cells = dgMain.Rows[paramIndex].Cells;
                Utils.CheckRow(cells[colIsVariable.Index], val);
                cells[colMin.Index].Value = val ? p.Min : (object)null;
                cells[colMax.Index].Value = val ? p.Max : (object)null;
                cells[colStepsAmount.Index].Value = val ? p.Steps : (object)null;
                cells[colConstVal.Index].Value = val ? (object)null : p.ConstVal;
                var colMin0 = cells[colMin.Index];
                var colMax0 = cells[colMax.Index];
                var colStepsAmount0 = cells[colStepsAmount.Index];
                cells[colStep.Index].ReadOnly = colStepsAmount0.ReadOnly = !val;
                colStepsAmount0.ReadOnly = colMax0.ReadOnly = colMin0.ReadOnly = !val;
                cells[colConstVal.Index].ReadOnly = val;
                CalcStep(paramIndex);
            }
        }

        /// <summary>
        /// Sets Min and keeps Steps consistent: a single-point range forces 0 steps, and widening a
        /// 0-step range sets 1 step. Example: Min 3 with Max 3 gives 0 steps; changing Min to 1
        /// then gives 1 step of 2.
        /// </summary>
        private void ParamSetMin(int paramIndex, double val, bool setField)
        {
            var p = InParams[paramIndex];
            p.Min = val;
            if (val == p.Max)
            {
                ParamSetStepsAmount(paramIndex, 0, setField);
            }
            else if (p.Steps == 0)
            {
                ParamSetStepsAmount(paramIndex, 1, setField);
            }

            if (setField && p.IsVariable)
            {
                var cells = dgMain.Rows[paramIndex].Cells;
                cells[colMin.Index].Value = val;
                // The step count cell is locked and shows 0 while the range is a single point.
                if (cells[colStepsAmount.Index].ReadOnly = p.Steps == 0)
                    cells[colStepsAmount.Index].Value = 0;
            }
        }

        /// <summary>
        /// Mirror of ParamSetMin for Max.
        /// </summary>
        private void ParamSetMax(int paramIndex, double val, bool setField)
        {
            var p = InParams[paramIndex];
            p.Max = val;
            if (val == p.Min)
            {
                ParamSetStepsAmount(paramIndex, 0, setField);
            }
            else if (p.Steps == 0)
            {
                ParamSetStepsAmount(paramIndex, 1, setField);
            }

            if (setField && p.IsVariable)
            {
                var cells = dgMain.Rows[paramIndex].Cells;
                cells[colMax.Index].Value = val;
                if (cells[colStepsAmount.Index].ReadOnly = p.Steps == 0)
                    cells[colStepsAmount.Index].Value = 0;
            }
        }

        /// <summary>
        /// Turns a typed step size into a whole step count by truncating range / step, so a range
        /// of 10 with step 3 gives 3 steps. The cell keeps the typed 3, while grid values later use
        /// 10 / 3. A step of 0 gives 0 steps.
        /// </summary>
        private void ParamSetStep(int paramIndex, double val, bool setField)
        {
            var p = InParams[paramIndex];
            var diff = InParams[paramIndex].Max - p.Min;
            p.Steps = val == 0 ? 0 : (int)(diff / val);
            if (setField && p.IsVariable)
            {
                var cells = dgMain.Rows[paramIndex].Cells;
                cells[colStep.Index].Value = val;
                cells[colStepsAmount.Index].Value = p.Steps;
            }
        }

        /// <summary>
        /// The Parameter is updated even when it is fixed; the cell and the step are refreshed only
        /// for a varied one.
        /// </summary>
        private void ParamSetStepsAmount(int paramIndex, int val, bool setField)
        {
            var p = InParams[paramIndex];
            p.Steps = val;
            if (setField && InParams[paramIndex].IsVariable)
            {
                dgMain.Rows[paramIndex].Cells[colStepsAmount.Index].Value = val;
                CalcStep(paramIndex);
            }
        }


        private void ParamSetConstVal(int paramIndex, double val, bool setField)
        {
            var p = InParams[paramIndex];
            p.ConstVal = val;
            if (setField && !p.IsVariable)
            {
                dgMain.Rows[paramIndex].Cells[colConstVal.Index].Value = val;
            }
        }
        
        private void dgMain_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (_ignore_dgMainCellEditEventHandlers)
                return;
            var col = dgMain.Columns[e.ColumnIndex];
            var row = dgMain.Rows[e.RowIndex];
            // The formatted value is saved so that a rejected edit can be undone in
            // dgMain_CellEndEdit.
            var value = row.Cells[col.Index].FormattedValue;
            _dgMainCellBeginEditValue = value;
        }

        /// <summary>
        /// Handles clicks on the varied checkbox column only. The cell's formatted value is
        /// inverted, and ParamSetIsVariable writes the result back through Utils.CheckRow together
        /// with the row's values and locks.
        /// </summary>
        private void dgMain_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var dgRequests = (DataGridView)sender;

                if (colIsVariable.Index != e.ColumnIndex)
                    return;
                var col = dgMain.Columns[e.ColumnIndex];
                var row = dgMain.Rows[e.RowIndex];
                var value = Convert.ToBoolean(row.Cells[col.Index].FormattedValue);

                ParamSetIsVariable(row.Index, !value, true);
                ShowCalcCount();
            }
            catch (Exception ex)
            {
                frmMain.AddToLog("lornetroResearchExtremaCtl.dgMain_CellContentClick", ex, true);
            }
        }

        /// <summary>
        /// Validates an edited value and routes it to the matching ParamSet method. A value that
        /// does not parse or breaks a range rule is replaced by the value saved at edit start.
        /// </summary>
        private void dgMain_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (_ignore_dgMainCellEditEventHandlers)
                return;
            var lastIgnore = _ignore_dgMainCellEditEventHandlers;
            // Set while this handler writes cells, so edit events raised by those writes are
            // ignored; restored in finally.
            _ignore_dgMainCellEditEventHandlers = true;
            try
            {
                var col = dgMain.Columns[e.ColumnIndex];
                // The checkbox column is handled by dgMain_CellContentClick.
                if (colIsVariable.Index == col.Index)
                    return;
                var row = dgMain.Rows[e.RowIndex];
                var value = CellValueToDouble(row, col);
                if (double.IsNaN(value))
                {
                    RestoreOldCellValue(row, col);
                }
                else if (col == colMin)
                {
                    // Min may equal Max but not exceed it, and a missing Max rejects the edit.
                    var max = CellValueToDouble(row, colMax);
                    if (double.IsNaN(max) || max < value)
                        RestoreOldCellValue(row, col);
                    else
                        ParamSetMin(row.Index, value, true);
                }
                else if (col == colMax)
                {
                    // Max may equal Min but not fall below it, and a missing Min rejects the edit.
                    var min = CellValueToDouble(row, colMin);
                    if (double.IsNaN(min) || value < min)
                        RestoreOldCellValue(row, col);
                    else
                        ParamSetMax(row.Index, value, true);
                }
                else if (col == colStepsAmount)
                {
                    var max = CellValueToDouble(row, colMax);
                    var min = CellValueToDouble(row, colMin);
                    // A step count must fit an int, be positive for a non-empty range and be 0 for
                    // a single-point range; fractions are truncated by the cast. Example: with Min
                    // and Max both 2 only 0 is accepted, and 2.7 on a range of 0 to 10 becomes 2
                    // steps.
                    if (value > int.MaxValue || (value <= 0 && max != min) || (value != 0 && max == min))
                        RestoreOldCellValue(row, col);
                    else
                        ParamSetStepsAmount(row.Index, (int)value, true);
                }
                else if (col == colStep)
                {
                    var min = CellValueToDouble(row, colMin);
                    var max = CellValueToDouble(row, colMax);
                    var d = max - min;

                    // A step is rejected if it is negative, larger than the range, or so small
                    // that the step count would exceed int.MaxValue. Example: on a range of 10, a
                    // step of 20 is rejected and 2.5 gives 4 steps. A step of 0 on a single-point
                    // range is accepted and gives 0 steps.
                    if (value < 0 || Math.Abs(value) < d / int.MaxValue)
                        RestoreOldCellValue(row, col);
                    else if (value > d)
                        RestoreOldCellValue(row, col);
                    else
                        ParamSetStep(row.Index, value, true);
                }
                else if (col == colConstVal)
                {
                    // Any number is accepted as a constant.
                    ParamSetConstVal(row.Index, value, true);
                }

                // Clears the saved value and refreshes the count and time estimate.
                _dgMainCellBeginEditValue = double.NaN;
                ShowCalcCount();
            }
            catch (Exception ex)
            {
                frmMain.AddToLog("lornetroResearchExtremaCtl.dgMain_CellEndEdit", ex, true);
            }
            finally
            {
                _ignore_dgMainCellEditEventHandlers = lastIgnore;
            }
        }
#endregion

#region common ctrl events   
        /// <summary>
        /// Applies the box's step count to every parameter, with 0 where Min equals Max.
        /// ParamSetStepsAmount stores it in fixed parameters too, though only varied rows show it.
        /// </summary>
        private void pbStepCountAllSet_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgMain.Rows)
            {
                var p = InParams[row.Index];
                var min = p.Min;
                var max = p.Max;
                ParamSetStepsAmount(row.Index, min == max ? 0 : (int)nudStepCountAllSet.Value, true);
                CalcStep(row);
            }
            ShowCalcCount();
        }

        private void cbxDataSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The control is enabled only while an algorithm is selected, and ShowCalcCount does
            // nothing while the control is disabled.
            this.Enabled = cbxDataSource.SelectedIndex >= 0;
        }

        private void cbxNoCash_CheckedChanged(object sender, EventArgs e) {
            // The cache mode changes what the timing trial measures, so the estimate is redone.
            _noCash = cbxNoCash.Checked;
            ShowCalcCount();
        }

        private void cbxParallel_CheckedChanged(object sender, EventArgs e)
        {
            // The thread count changes the timing trial, so the estimate is redone.
            _parallel = cbxParallel.Checked;
            ShowCalcCount();
        }

        private void cbxNeedDetail_CheckedChanged(object sender, EventArgs e)
        {
            // One chained assignment sets NeedDetail and enables the precision box, the level box
            // and its label together.
            NeedDetail = dfNeedDetailPrecision.Enabled = nudNeedDetailMaxLevel.Enabled = lblNeedDetailMaxLevel.Enabled = cbxNeedDetail.Checked;
        }

        /// <summary>
        /// Only text that parses in the current culture updates the static precision and becomes
        /// the text restored on Leave.
        /// </summary>
        private void dfNeedDetailPrecision_TextChanged(object sender, EventArgs e)
        {
            double v;
            if (double.TryParse(dfNeedDetailPrecision.Text, out v))
            {
                dfNeedDetailPrecisionTextOld = dfNeedDetailPrecision.Text;
                DetailPrecision = v;
            }
        }

        /// <summary>
        /// Leaving with unparsable text puts back the last good text, which already matches
        /// DetailPrecision.
        /// </summary>
        private void dfNeedDetailPrecision_Leave(object sender, EventArgs e)
        {
            double v;
            if (!double.TryParse(dfNeedDetailPrecision.Text, out v))
                dfNeedDetailPrecision.Text = dfNeedDetailPrecisionTextOld;
        }

        /// <summary>
        /// Static, so the new limit applies to every instance; the designer limits the box to 1
        /// through 50.
        /// </summary>
        private void nudNeedDetailMaxLevel_ValueChanged(object sender, EventArgs e)
        {
            DetailMaxLevel = (int)nudNeedDetailMaxLevel.Value;
        }
#endregion
    }
}
