/*
 * Gathers static helpers for the approximation UI: reading the install directory from the
 * registry, lenient number parsing and short display formatting, reading doubles from DataGridView
 * cells and classifying columns by their Info() type, and loading project files. It also builds
 * per-column min/max sets and track matrices from a protocol collection, computes simple
 * statistics and wraps the approximation core. The nested License class rebuilds its static
 * license manager on every Encode or Decode and reports failures through the shared
 * LastErrorMessage field. The nested Chart class stores the protocol call index in each
 * DataPoint's Tag so points and calls can be mapped both ways.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using nmProjInfo;
using System.Windows.Forms;
using norteNo;
using static nmMUI.nmMUISupport;
using nmOptimizerLib;
using System.Windows.Forms.DataVisualization.Charting;
using MathHelper = nmShared.nmMathHelper;
using iosoApproxCore = CalraTo.Utils;
using nmShared;
using Microsoft.Win32;
using nmRegMUIConst;

namespace SelteRex
{
    /// <summary>
    /// Every member is static; the only shared state is in the nested License class.
    /// </summary>
    public class Utils
    {

        /// <summary>
        /// Local license file name looked up under BaseDirectory\IOSOLibs\Access by License.Init
        /// before it falls back to the default activation location.
        /// </summary>
        public const string ApprLocalLicFileName = "IOSO_ACT_APPR.LIC";

        // Read IOSO install path
        public static string GetIOSOInstallPath()
        {
            // Opens the 32-bit registry view explicitly, so a 64-bit process reads the same key
            // that a 32-bit installer wrote.
            RegistryKey userKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            RegistryKey key = userKey.OpenSubKey(nmMUIConst.csRegKeyAppName);

            // Stays empty when the key is missing, so callers must check Length before building
            // paths from the result.
            string iosoPath = string.Empty;
            if (key != null)
                iosoPath = ((string)key.GetValue("InstallDir", "")).Trim();

            // A trailing backslash is added only to a non-empty path, so file names can be
            // appended by concatenation while an empty result stays empty.
            if (iosoPath.Length > 0 && !iosoPath.EndsWith("\\"))
                iosoPath += "\\";  // Avoid typos

            return iosoPath;
        }


        


        #region ToString, ToDouble, FromDouble
        public enum ToDoubleOnErrorMode
        {
            ShowMessageBox,
            RaiseException,
            None
        }

        public static double ToDouble(object obj, ToDoubleOnErrorMode errMode = ToDoubleOnErrorMode.ShowMessageBox)
        {
            double dbl;
            // Null is routed into the string branch so that the cast is legal and
            // IsNullOrWhiteSpace handles it.
            if (null == obj || obj is string)
            {
                string str = (string) obj;
                if (string.IsNullOrWhiteSpace(str))
                    return double.NaN;
                if (double.TryParse(str, out dbl))
                    return dbl;
            }
            else
            {
                // Invalid-cast, format and overflow exceptions from Convert are swallowed so they
                // fall through to the errMode handling below.
                try
                {
                    return Convert.ToDouble(obj);
                }
                catch
                {
                }
            }

            switch (errMode)
            {
                case ToDoubleOnErrorMode.ShowMessageBox:
                    // After the dialog the method still returns NaN, so callers must test the
                    // result.
                    MessageBox.Show(Form.ActiveForm, string.Format(Approximator.Utils_IncorrectValue_Err_Msg, obj), Approximator.Utils_IncorrectValue_Err_Caption);
                    break;
                case ToDoubleOnErrorMode.RaiseException:
                    throw new Exception(string.Format(Approximator.Utils_IncorrectValue_Err_Msg, obj));
                default:
                    break;
            }

            return double.NaN;
        }

        /// <summary>
        /// Uses the default ShowMessageBox mode, so invalid text shows a dialog, while an empty box
        /// returns NaN without one.
        /// </summary>
        public static double ToDouble(TextBox df)
        {
            return ToDouble(df.Text);
        }

        /// <summary>
        /// Shortens values for display. Text of at most six characters is returned unchanged.
        /// Longer text is rounded to 2 decimals when |x|&gt;1, or to 4 decimals when
        /// 0.01&lt;|x|&lt;=1. For example, 123.45678 becomes 123.46 and 0.0123456 becomes 0.0123.
        /// NaN returns abnormalMark.
        /// </summary>
        public static string FromDouble(double dbl, string abnormalMark)
        {
            if (double.IsNaN(dbl))
                return abnormalMark;

            var strVal = dbl.ToString();
            if (strVal.Length > 6)
            {
                double absVal = Math.Abs(dbl);
                if (absVal > 1)
                    dbl = Math.Round(dbl, 2);
                else if (absVal > 0.01)
                    dbl = Math.Round(dbl, 4);
                else
                    return dbl.ToString();
                strVal = dbl.ToString();
                // F2 can still exceed six characters for large values; no further trimming is
                // done.
                if (strVal.Length > 6)
                    strVal = dbl.ToString("F2");
            }
            return strVal;
        }

        /// <summary>
        /// NaN is shown as an empty string.
        /// </summary>
        public static string FromDouble(double dbl)
        {
            return Utils.FromDouble(dbl, "");
        }
        #endregion

        /// <summary>
        /// Uses the nmVariantHelper.F17 format string rather than the shortened display form that
        /// FromDouble produces.
        /// </summary>
        public static string ToString(double dbl)
        {
            return dbl.ToString(nmVariantHelper.F17);
        }
    

        #region Grid cells

        /// <summary>
        /// Every GetCellValue overload funnels into the DataGridViewCell version; indexes and names
        /// are not checked, so an invalid one throws from the grid collections.
        /// </summary>
        public static double GetCellValue(DataGridView grid, int rowIndex, int colIndex)
        {
            return GetCellValue(grid.Rows[rowIndex], colIndex);
        }
        public static double GetCellValue(DataGridViewRow row, string colName)
        {
            return GetCellValue(row.Cells[colName]);
        }
        public static double GetCellValue(DataGridViewRow row, DataGridViewColumn col)
        {
            return GetCellValue(row, col.Index);
        }
        public static double GetCellValue(DataGridViewRow row, int colIndex)
        {
            return GetCellValue(row.Cells[colIndex]);
        }
        public static double GetCellValue(DataGridViewCell cell)
        {
            object val = cell.Value;
            double dbl = double.NaN;
            if (null != val)
            {
                if (val is string)
                {
                    if (!double.TryParse((string)val, out dbl))
                        dbl = double.NaN;
                }
                else
                {
                    try
                    {
                        dbl = Convert.ToDouble(val);
                    }
                    catch (System.Exception)
                    {
                    }

                }
            }
            return dbl;
        }
        /// <summary>
        /// Columns without Info() are never classed as input, output, synthetic or approximation
        /// columns.
        /// </summary>
        public static bool IsInParamCol(DataGridViewColumn col)
        {
            return null != col.Info() && iosoDataGridViewColumnType.Input == col.Info().ColType;
        }

        /// <summary>
        /// With syntheticAsOutput set, OutputSynthetic columns count as output too, but
        /// OutputApproximation columns never do.
        /// </summary>
        public static bool IsOutParamCol(DataGridViewColumn col, bool syntheticAsOutput)
        {
            return null != col.Info() && (iosoDataGridViewColumnType.Output == col.Info().ColType ||
                (syntheticAsOutput && IsSyntheticParamCol(col)));
        }
        public static bool IsSyntheticParamCol(DataGridViewColumn col)
        {
            return null != col.Info() && iosoDataGridViewColumnType.OutputSynthetic == col.Info().ColType;
        }
        public static bool IsApproximationCol(DataGridViewColumn col)
        {
            return null != col.Info() && iosoDataGridViewColumnType.OutputApproximation == col.Info().ColType;
        }
        #endregion

        #region Load project
        /// <summary>
        /// Chooses the OPMX loader or the binary loader from IsProjFileOpmx, then calls
        /// SynchronizeProtocol before returning the model; load exceptions propagate to the caller.
        /// </summary>
        public static nmProjInfoCls iosoLoadProject(string path, bool showError = true)
        {
            nmProjInfoCls lModel = nmProjInfoCls.IsProjFileOpmx(path.Trim()) ?
                nmProjInfoCls.LoadFromOpmxFile(path) :
                nmProjInfoCls.LoadFromBinaryFile(path);
            lModel.SynchronizeProtocol();
            return lModel;
        }
        
        
        
        /// <summary>
        /// Case-insensitive match against .opm and .popm plus whatever IsOpmxExtension accepts; ext
        /// must include the leading dot.
        /// </summary>
        public static bool IsIosoProjFile(string ext)
        {
            return 0 == String.Compare(ext, ".opm", true) ||
                   0 == String.Compare(ext, ".popm", true) ||
                   nmProjInfoCls.IsOpmxExtension(ext);
        }
        #endregion

        #region Calculate Min/Max values
        /// <summary>
        /// Fills arrays indexed 0..inCols.Count+outCols.Count. Slot 0 holds the 1-based row range
        /// of the unfiltered rows. Slot i&gt;0 holds the min/max of parameter i-1 in protocol order
        /// (inputs, outputs, then synthetic), and iArrFilterID[i] the RefID of an active limit
        /// filter. protocol must be an nmProtocolPointCln or nmCalcProtocolPointCln. Any exception
        /// is swallowed, leaving the arrays partly filled.
        /// </summary>
        public static void CalcMinMaxSet(object protocol, nmFilter filter, List<DataGridViewColumn> inCols, List<DataGridViewColumn> outCols, List<int> alRowsIndexesNotFiltered,
            ref double[] dArrMin, ref double[] dArrMax, ref uint[] iArrFilterID)
        {
            try
            {

                var lClcProtocol = protocol is nmCalcProtocolPointCln ? (nmCalcProtocolPointCln)protocol : null;
                var lUsrProtocol = protocol is nmProtocolPointCln ? (nmProtocolPointCln)protocol : null;
                // One extra slot holds the row numbers; for example, 2 input and 3 output columns
                // give a count of 6.
                int count = inCols.Count + outCols.Count + 1;
                dArrMin = new double[count];
                dArrMax = new double[count];
                iArrFilterID = new uint[count];
                // With no parameter columns, only the zero-filled arrays are returned.
                if (1 == count) return;

                for (int i = 1; i < count; i++)
                {
                    // Sentinels let the first valid value replace them; slots still holding a
                    // sentinel are reset to 0 at the end.
                    dArrMin[i] = double.MaxValue;
                    dArrMax[i] = double.MinValue;
                    iArrFilterID[i] = 0;
                }
                if (null != filter && null != filter.m_FilterSettings && filter.m_FilterSettings.Count > 0)
                {
                    for (int i = 1; i < count; i++)
                    {
                        int j = i - 1;
                        // The settings index is the grid column Index minus 2; for example, slot 1
                        // with inCols[0].Index 2 uses m_FilterSettings[0].
                        int v = (j < inCols.Count ? inCols[j].Index : outCols[j - inCols.Count].Index) - 2;
                        var fs = filter.m_FilterSettings[v];
                        if (null != fs)
                        {
                            // A filter ID is recorded only when a lower or an upper limit is
                            // enabled.
                            if (fs.bLimitLower || fs.bLimitUpper)
                                iArrFilterID[i] = fs.RefID;
                        }

                    }
                }
                for (int i = 0; i < alRowsIndexesNotFiltered.Count; i++)
                {
                    int nRowIndex = alRowsIndexesNotFiltered[i];
                    // Slot 0 starts at 0; its minimum is taken from the first row and then
                    // lowered, stored 1-based. Its maximum is stored 1-based, so row 4 gives
                    // 5.
                    if (0 == i || nRowIndex + 1 < dArrMin[0]) dArrMin[0] = nRowIndex + 1;
                    if (nRowIndex > dArrMax[0]) dArrMax[0] = nRowIndex + 1;
                    // A user protocol is indexed directly by row; for a calculation protocol, the
                    // parameter values are in the point's Protocol.
                    nmProtocolPoint protPts = null;
                    if (null != lUsrProtocol)
                    {
                        protPts = lUsrProtocol[nRowIndex];
                    }
                    else
                    {
                        var pt = lClcProtocol[nRowIndex];
                        protPts = pt.Protocol;
                    }
                    
                    for (int j = 0; j < protPts.InParams.Length; j++)
                    {
                        var val = protPts.InParams[j];
                        if (null != val)
                        {
                            double val2 = Convert.ToDouble(val);
                            if (!MathHelper.ValueIsAbnormal(val2))
                            {
                                int m = j + 1;
                                if (val2 < dArrMin[m]) dArrMin[m] = val2;
                                if (val2 > dArrMax[m]) dArrMax[m] = val2;
                            }
                        }
                    }
                    // Synthetic columns follow the input parameters
                    int nInParamsLen = protPts.InParams == null ? 0 : protPts.InParams.Length;
                    for (int j = 0; j < protPts.OutParams.Length; j++)
                    {
                        var val = protPts.OutParams[j];
                        if (null != val)
                        {
                            // Outputs and synthetics are unboxed with a direct (double) cast, so
                            // the boxed value must be a double.
                            double val2 = (double)val;
                            if (!MathHelper.ValueIsAbnormal(val2))
                            {
                                // Outputs are offset by this point's input count; for example,
                                // with 2 inputs, output 0 goes to slot 3.
                                int m = j + 1 + nInParamsLen;
                                if (val2 < dArrMin[m]) dArrMin[m] = val2;
                                if (val2 > dArrMax[m]) dArrMax[m] = val2;
                            }
                        }
                    }
                    // Synthetic columns follow the output parameters
                    int nOutParamsLen = protPts.OutParams == null ? 0 : protPts.OutParams.Length;

                    if (protPts.SyntheticParams != null)
                        for (int j = 0; j < protPts.SyntheticParams.Length; j++)
                        {
                            var val = protPts.SyntheticParams[j];
                            double val2 = (double)val;
                            if (!MathHelper.ValueIsAbnormal(val2))
                            {

                                // Synthetics follow inputs and outputs; for example, 2 inputs and
                                // 3 outputs put synthetic 0 in slot 6.
                                int m = j + 1 + nOutParamsLen + nInParamsLen;
                                if (val2 < dArrMin[m]) dArrMin[m] = val2;
                                if (val2 > dArrMax[m]) dArrMax[m] = val2;
                            }
                        }
                }

                for (int i = 1; i < count; i++)
                {
                    // A parameter with no usable value over all rows reports 0 for both min and
                    // max instead of the sentinels.
                    if (double.MaxValue == dArrMin[i] || double.MinValue == dArrMax[i])
                        dArrMin[i] = dArrMax[i] = 0.0;
                }
            }
            catch (System.Exception)
            {
            }
        }

        #endregion

        #region Data for tring

        /// <summary>
        /// Builds a rows-by-columns matrix for the unfiltered rows. A colIndexMap entry of -1 gives
        /// the call index for a calculation protocol, or the 1-based position k+1 otherwise. Any
        /// other entry indexes the concatenated input, output and synthetic parameters. Returns
        /// null when an argument is null or empty or the protocol has no points.
        /// </summary>
        public static double[,] FillTrackDataArray(object protocol, int[] colIndexMap, List<int> alRowsIndexesNotFiltered)
        {
            if (null == protocol || null == colIndexMap || 0 == colIndexMap.Length || null == alRowsIndexesNotFiltered || 0 == alRowsIndexesNotFiltered.Count)
                return null;

            var lClcProtocol = protocol is nmCalcProtocolPointCln ? (nmCalcProtocolPointCln)protocol : null;
            var lUsrProtocol = protocol is nmProtocolPointCln ? (nmProtocolPointCln)protocol : null;

            if (null != lClcProtocol && 0 == lClcProtocol.Count || null != lUsrProtocol && 0 == lUsrProtocol.Count)
                return null;

            nmCalcProtocolPoint calcPoint = null != lClcProtocol ? lClcProtocol[0] : null;
            nmProtocolPoint usrPoint = null != calcPoint ? calcPoint.Protocol : lUsrProtocol[0];

            // Parameter counts come from the first point and are applied to every row when
            // splitting a map index.
            int nInParams = usrPoint.InParams.Length;
            int nOutParams = (null != usrPoint.OutParams ? usrPoint.OutParams.Length : 0);
            int nSyntheticParams = (null != usrPoint.SyntheticParams ? usrPoint.SyntheticParams.Length : 0);
            int nAllParams = nInParams + nOutParams + nSyntheticParams;

            double[,] arr = new double[alRowsIndexesNotFiltered.Count, colIndexMap.Length];
            for (int k = 0; k < alRowsIndexesNotFiltered.Count; k++)
            {
                for (int colI = 0; colI < colIndexMap.Length; colI++)
                {
                    int mapIndex = colIndexMap[colI];
                    // The point is fetched by its original row number, not by k, once for each
                    // cell of the row.
                    calcPoint = null != lClcProtocol ? lClcProtocol[alRowsIndexesNotFiltered[k]] : null;
                    usrPoint = null != calcPoint ? calcPoint.Protocol : lUsrProtocol[alRowsIndexesNotFiltered[k]];

                    if (-1 == mapIndex)
                        arr[k, colI] = null != calcPoint ? calcPoint.CallIndex : k + 1;
                    else
                    {
                        // For example, with 3 inputs and 2 outputs, mapIndex 4 reads OutParams[1]
                        // and mapIndex 5 reads SyntheticParams[0].
                        object o = mapIndex < nInParams ? usrPoint.InParams[mapIndex] :
                            (mapIndex < (nInParams + nOutParams) ? usrPoint.OutParams[mapIndex - nInParams] :
                            (null == usrPoint.SyntheticParams ? null : usrPoint.SyntheticParams[mapIndex - nInParams - nOutParams]));
                        // Missing values become MathHelper's abnormal marker so the matrix stays
                        // numeric; the cast that follows requires a boxed double.
                        if (null == o) o = MathHelper.GenerateAbnormalValue();
                        arr[k, colI] = (double)(o);
                    }
                }
            }
            return arr;
        }

        #endregion

        #region Calculate average and diviation of data

        /// <summary>
        /// Calculates min and max values of the parameter.
        /// </summary>
        /// <param name="list">Values for calculating min and max.</param>
        /// <param name="min">Minimum parameter value.</param>
        /// <param name="max">Maximum parameter value.</param>
        public static void CalcMinMax(List<double> list, out double min, out double max)
        {
            // Copies the list into an array for the core call.
            iosoApproxCore.CalcMinMax(list.ToArray(), out min, out max);
        }



        /// <summary>
        /// Divides the sum by the count as a double, so an empty array gives 0/0, which is NaN; for
        /// example, [1,2,4] gives 7/3, about 2.333.
        /// </summary>
        public static double Average(int[] data)
        {
            int sum = 0;

            int n = data.Length;
            foreach (int i in data)
            {
                sum += i;
            }
            return (double)sum / n;
        }

        public static double Average(double[] data)
        {
            double sum = 0;

            int n = data.Length;
            foreach (double i in data)
            {
                sum += i;
            }
            return (double)sum / n;
        }

        /// <summary>
        /// Population deviation, dividing by n rather than n-1; for example, [1,3] has mean 2 and
        /// squares summing to 2, giving sqrt(2/2)=1.
        /// </summary>
        public static double StandardDeviation(int[] data)
        {
            double adiv = Average(data);
            double sum = 0;

            int n = data.Length;
            foreach (int i in data)
            {
                sum += Math.Pow((i - adiv), 2);
            }
            return Math.Sqrt((double)sum / n);
        }

        /// <summary>
        /// Same population formula as the int version; an empty array yields NaN.
        /// </summary>
        public static double StandardDeviation(double[] data)
        {
            double adiv = Average(data);
            double sum = 0;

            int n = data.Length;
            foreach (double i in data)
            {
                sum += Math.Pow((i - adiv), 2);
            }
            return Math.Sqrt((double)sum / n);
        }


        /// <summary>
        /// The mean is computed here and again inside StandardDeviation.
        /// </summary>
        public static void CalcAverageAndDiviation(double[] paramData, out double average, out double deviation)
        {
            average = Utils.Average(paramData);
            deviation = Utils.StandardDeviation(paramData);
        }

        /// <summary>
        /// Delegates to nmMathHelper.SmartRound with the same defaults.
        /// </summary>
        public static double SmartRound(double dbl, int forceDecimalsVal = 999, int forceDecimals = 4)
        {
            return nmMathHelper.SmartRound(dbl, forceDecimalsVal, forceDecimals);
        }

        /// <summary>
        /// Takes element paramIndex from each row; every row needs at least paramIndex+1 elements,
        /// or indexing throws.
        /// </summary>
        public static double[] GetParamData(List<double[]> data, int paramIndex)
        {
            double[] oneParamData = new double[data.Count];

            for (int i = 0; i < data.Count; i++)
            {
                oneParamData[i] = data[i][paramIndex];
            }

            return oneParamData;
        }
        #endregion

        #region IosoApproxLib

        /// <summary>
        /// Double arguments resolve to this overload rather than the object one, so no message box
        /// handling applies.
        /// </summary>
        public static double ToDouble(double dbl)
        {
            return iosoApproxCore.ToDouble(dbl);
        }

        /// <summary>
        /// Calculates steps for values.
        /// </summary>
        /// <param name="values">Values to calculate steps.</param>
        /// <returns>Steps for passed values, element 0 is always 0.</returns>
        public static double[] CalcParamSteps(double[] values)
        {
            return iosoApproxCore.CalcParamSteps(values);
        }


        /// <summary>
        /// Calculates steps for list of values.
        /// </summary>
        /// <param name="values">Values to calculate steps.</param>
        /// <param name="paramsNumber">Parameters number for every value.</param>
        /// <param name="sort">Set true if need to sort in parameter direction.</param>
        /// <returns>Steps for passed values, element [n, 0] is always 0.</returns>
        public static List<double[]> CalcSteps(List<double[]> values, int paramsNumber, bool sort = true)
        {
            return iosoApproxCore.CalcSteps(values, paramsNumber, sort);
        }



        /// <summary>
        /// Calculates maximum S value, at least 1.
        /// </summary>
        /// <param name="rBase">Base radius.</param>
        /// <param name="limitMax">Max value of S.</param>
        /// <returns>Max value of S.</returns>
        public static double MaxS(double rBase, double limitMax, int decimals = 15)
        {
            return iosoApproxCore.MaxS(rBase, limitMax, decimals);
        }


        /// <summary>
        /// Defines a value for Rbase * S.
        /// </summary>
        /// <param name="rBase">Base radius.</param>
        /// <param name="dblSRecommended">Recommended S value.</param>
        /// <returns>Value for Rbase * S.</returns>
        public static double CalcRBaseS(double rBase, double dblSRecommended)
        {
            return iosoApproxCore.CalcRBaseS(rBase, dblSRecommended);
        }

        /// <summary>
        /// Calculates SRecommended value for base radius and SxParam * average deviation.
        /// </summary>
        /// <param name="paramIndex"></param>
        /// <param name="steps">All steps data.</param>
        /// <param name="rBase">Base radius.</param>
        /// <param name="k">Parameter of function SRand of the step.</param>
        /// <param name="average">Average value of input.</param>
        /// <param name="deviation">Average Deviation of parameter steps.</param>
        /// <returns>Steps Standart deviation * k.</returns>
        public static double CalcSRecommended(int paramIndex, List<double[]> steps, double rBase, double k,
                                          out double average, out double deviation)
        {
            // Collects one parameter's steps across all points, then computes their mean and
            // population deviation. These, together with the largest step, go to the core formula.
            double[] paramData = GetParamData(steps, paramIndex);
            CalcAverageAndDiviation(paramData, out average, out deviation);
            double min, max;
            iosoApproxCore.CalcMinMax(paramData, out min, out max);
            return iosoApproxCore.CalcSRecommended(average, deviation, max, rBase, k);
        }
        #endregion

        /// <summary>
        /// Stores the value, then ends any edit in progress so the open editor commits rather than
        /// keeps the old value.
        /// </summary>
        public static void CheckRow(DataGridViewCell cell, bool check)
        {
            cell.Value = check;
            DataGridViewRow row = cell.DataGridView.Rows[cell.RowIndex];
            if (row.DataGridView.CurrentCell != null && row.DataGridView.CurrentCell.IsInEditMode)
                row.DataGridView.EndEdit();
        }

        #region License management

        /// <summary>
        /// Holds one static license manager and one last-error text shared by all callers; each
        /// Encode or Decode re-runs Init, which replaces the manager and reloads the license, and
        /// this state is not synchronized.
        /// </summary>
        public class License
        {
            public static string LastErrorMessage;

            private static nmLicenseManagment _nmLicenseManagment;

            /// <summary>
            /// Reads the server address and port from the activation settings and uses the defaults
            /// shown when either is empty. A non-numeric port makes Convert.ToInt32 throw outside
            /// the try. The license file comes from the application's IOSOLibs\Access folder if it
            /// exists, else from the default place. On a LoadLic failure, it returns false and sets
            /// LastErrorMessage.
            /// </summary>
            static bool Init(bool silent)
            {
                LastErrorMessage = null;
                _nmLicenseManagment = new nmLicenseManagment();
                string serverLicenseIPAddress = "127.0.0.1";
                int serverLicensePort = 4040;

                string serverIpStr = nmActivationHelper.GetValue("IOSO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_IP");
                string serverPortStr = nmActivationHelper.GetValue("IOSO_CLIENT_LICENSE_SETTINGS", "SRV_LIC_PORT");

                serverLicenseIPAddress = string.IsNullOrEmpty(serverIpStr)
                                             ? "127.0.0.1"
                                             : serverIpStr;

                serverLicensePort = string.IsNullOrEmpty(serverPortStr)
                                        ? 4040
                                        : Convert.ToInt32(serverPortStr);

                try
                {
                    string basePath = Path.Combine(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IOSOLibs"), "Access"), Utils.ApprLocalLicFileName);
                    if (!File.Exists(basePath))
                        basePath = nmActivationHelper.GetLicenseFileNameFromDefaultPlace();
                    

                    _nmLicenseManagment.LoadLic(serverLicenseIPAddress, serverLicensePort, basePath );
                }
                catch (Exception e)
                {
                    // Logs the exception through frmMain, then replaces any earlier error with the
                    // generic cannot-load message.
                    frmMain.AddToLog("License.Init", e, true);
                    LastErrorMessage = string.Format(Approximator.Utils_License_CannotLoad_Err_Msg, "");
                    return false;
                }

                return true;
            }

            /// <summary>
            /// With raiseException set (the default), a null result becomes an exception carrying
            /// LastErrorMessage, or a generic text when that is empty. silent defaults to true, so
            /// no dialogs appear.
            /// </summary>
            public static byte[] Encode(byte[] arr, bool silent = true, bool raiseException = true)
            {
                arr = EncodeInternal(arr, silent);
                if (raiseException && null == arr)
                    throw new Exception(string.IsNullOrEmpty(LastErrorMessage) ? "Internal error" : LastErrorMessage);
                return arr;
            }

            /// <summary>
            /// Returns null on any failure after setting LastErrorMessage; dialogs appear only when
            /// silent is false, and a failed Init returns null without one.
            /// </summary>
            private static byte[] EncodeInternal(byte[] arr, bool silent = false)
            {
                if (!Init(silent)) return null;

                try
                {
                    return _nmLicenseManagment.EncodeApproximationData(arr);
                }
                catch (COMException comEx)
                {
                    // A COM error with this exact HRESULT gets the restricted-license text; any
                    // other COM error keeps its own message.
                    if (unchecked((int)0x80040204) == comEx.ErrorCode)
                    {
                        LastErrorMessage = Approximator.Utils_License_ResctrictedLicense_Err_Msg;
                        if (!silent)
                            MessageBox.Show(Form.ActiveForm, LastErrorMessage, Approximator.Utils_License_ResctrictedLicense_Err_Msg,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        LastErrorMessage = comEx.Message;
                        if (!silent)
                            MessageBox.Show(Form.ActiveForm, LastErrorMessage, Approximator.Utils_License_CannotLoad_Err_Caption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    LastErrorMessage = ex.Message;
                    if (!silent)
                        MessageBox.Show(Form.ActiveForm, LastErrorMessage, Approximator.Utils_License_CannotLoad_Err_Caption, 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }
            }

            /// <summary>
            /// Init's result is not checked, and Init assigns a new manager before loading, so
            /// DecodeApproximationData is reached even after a load failure and its exceptions go
            /// to the caller.
            /// </summary>
            public static byte[] Decode(byte[] arr)
            {
                Init(true);
                return null == _nmLicenseManagment ? null : (_nmLicenseManagment.DecodeApproximationData(arr));
            }
        }

        #endregion

        #region chart

        /// <summary>
        /// The call index is kept in DataPoint.Tag as a boxed int and cast back on lookup, so
        /// points in the base series need an int Tag as set by AddPoint.
        /// </summary>
        public class Chart
        {
            /// <summary>
            /// A negative number leaves the number slot empty, and a non-empty caption is appended
            /// on a new line.
            /// </summary>
            public static string PointToolTip(int number, string nameX, string nameY,
                                              double x, double y, string chartCaption)
            {
                return String.Format(Approximator.frmMain_chart_Point_ToolTip, nameX, nameY, x, y, number < 0 ? "" : number.ToString())
                    + (string.IsNullOrEmpty(chartCaption) ? "" : "\r\n" + chartCaption);
            }

            /// <summary>
            /// Name/value pair that AddPoint applies with SetCustomProperty.
            /// </summary>
            public class PointCustomPropVal
            {
                public string Name;
                public string Value;
                public PointCustomPropVal() : this(null, null)
                {}
                public PointCustomPropVal(string name, string value)
                {
                    Name = name;
                    Value = value;
                }
            }

            /// <summary>
            /// The tooltip uses the area's axis titles as the parameter names.
            /// </summary>
            public static DataPoint AddPoint(Series series, double x, double y, int callIndex, 
                ChartArea area, string chartCaption, Utils.Chart.PointCustomPropVal customPropVal = null)
            {
                DataPoint p = new DataPoint(x, y);
                p.ToolTip = PointToolTip(callIndex, area.AxisX.Title, area.AxisY.Title, x, y, chartCaption);
                p.Tag = callIndex;
                if (null != customPropVal)
                    p.SetCustomProperty(customPropVal.Name, customPropVal.Value);
                series.Points.Add(p);
                return p;
            }

            public static Series BaseSeries(lornetroChartCtl chartCtl)
            {
                var series = chartCtl.BaseSeries;
                return series;
            }

            public static int CallIndexFromPoint(lornetroChartCtl chartCtl, int pointIndex)
            {
                return CallIndexFromPoint(BaseSeries(chartCtl), pointIndex);
            }
            /// <summary>
            /// Returns -1 for an index outside the series.
            /// </summary>
            public static int CallIndexFromPoint(Series series, int pointIndex)
            {
                if (pointIndex < 0 || pointIndex >= series.Points.Count)
                    return -1;
                DataPoint p = series.Points[pointIndex];
                return (int)p.Tag;
            }

            /// <summary>
            /// Scans the base series in order and returns the first point whose tag equals
            /// callIndex, or -1; a negative callIndex returns -1 without scanning.
            /// </summary>
            public static int PointIndexFromCallIndex(lornetroChartCtl chartCtl, int callIndex)
            {
                if (callIndex < 0) return -1;
                Series series = BaseSeries(chartCtl);
                for (int i = 0; i < series.Points.Count; i++)
                {
                    if (CallIndexFromPoint(series, i) == callIndex)
                        return i;
                }
                return -1;
            }
        }
        #endregion
    }
}
