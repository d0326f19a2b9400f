/*
 * Expands and evaluates task parameter formulas. Each word of a formula is matched by prefix to an
 * input, output or synthetic parameter. Parameters that have formulas are expanded inline,
 * recursively. The rest are replaced by their current values, written with '.' decimals, and a
 * native parser turns the finished text into a number. CalcTaskSyntheticParams and its in-place
 * wrappers do this for each synthetic parameter of a point. The Check methods run the same
 * expansion without values, to surface unknown names, forbidden references and cycles. Other
 * members count and index project file parameters, check limit ranges against task accuracies, and
 * compare name arrays.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using nmShared;
using nmSharedConst;
using nmProjInfo;
using nmWinControls;
using System.Windows.Forms;

using nmMUI;

namespace nmProjInfo
{
    /// <summary>
    ///  task params helper
    /// </summary>
    public class nmTaskParamHelper
    {
        // nmNetworkTools
        [DllImport("COMNtwrkHlprLib.dll", CharSet = CharSet.Auto)]
        public static extern double FastParseExpression(String str, ref bool bErr);

        /// <summary>
        /// Captured once, when the type is first used, from the culture current at that moment.
        /// PPF_ParamValueToStringByIndex replaces it with '.', so substituted numbers parse the
        /// same way in any culture; under a comma culture "1,5" becomes "1.5".
        /// </summary>
        protected static string SystemNumberDecimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        /// <summary>
        /// Pairs a parameter kind with the uppercase prefix that string IDs of that kind start
        /// with. The prefix is stored uppercase because formula words are uppercased before they
        /// are matched.
        /// </summary>
        protected struct nmTaskParamDesc
        {
            public nmTaskParamType ParamType;
            public string PrefixIdUpper;
            public nmTaskParamDesc(nmTaskParamType ParamType, string PrefixIdUpper)
            {
                this.ParamType = ParamType;
                this.PrefixIdUpper = PrefixIdUpper;
            }
        };

        /// <summary>
        /// The type-resolving PPF_GetParamIndexFromStringID searches these entries in this order:
        /// input prefixes first, then output, then synthetic. The first prefix that matches decides
        /// the kind of a word.
        /// </summary>
        protected static readonly nmTaskParamDesc[] g_cParamDescList =
        {
            new nmTaskParamDesc(nmTaskParamType.In, nmParamIdPrefix.In.ToUpper()),
            new nmTaskParamDesc(nmTaskParamType.Out, nmParamIdPrefix.Out.ToUpper()),
            new nmTaskParamDesc(nmTaskParamType.Synthetic, nmParamIdPrefix.Synthetic.ToUpper())
        };

        /// <summary>
        /// to String
        /// </summary>
        /// <param name="dbl"></param>
        /// <returns></returns>
        protected static string DoubleToStr(double dbl)
        {
            // The default ToString may give exponent notation such as "1.5E-07". That form is
            // rewritten so the expression parser sees only numbers and operators.
            string str = dbl.ToString();
            int i = str.IndexOf('E');
            // Example: "1.5E-07" has 'E' at index 3, so it becomes "(1.5*(10^(-07)))". The
            // mantissa and exponent are kept as printed.
            if (i > 0)
                return "(" + str.Substring(0, i) + "*(10^(" + str.Substring(i + 1, str.Length - i - 1) + ")))";
            return str;
        }

        /// <summary>
        /// check Params IsNot Abnormal
        /// </summary>
        /// <param name="arrParams"></param>
        /// <returns></returns>
        public static bool ParamsAreNotAbnormal(Array arrParams)
        {
            // Both helpers pass true for bVectorZeroElementMeansAbnormal, so they and
            // CalcTaskSyntheticParams judge arrays by one rule. This one is simply the negation of
            // ParamsIsAbnormal.
            return !nmMathHelper.isAbnormalParams(arrParams, bVectorZeroElementMeansAbnormal: true);
        }

        /// <summary>
        /// check Params Is Abnormal
        /// </summary>
        /// <param name="arrParams"></param>
        /// <returns></returns>
        public static bool ParamsIsAbnormal(Array arrParams)
        {
            return nmMathHelper.isAbnormalParams(arrParams, bVectorZeroElementMeansAbnormal: true);
        }


        /// <summary>
        /// Calc Synthetic Params
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <returns></returns>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti,
            object[] arrInParams, object[] arrOutParams)
        {
            // Default form: output values are checked too, and an expansion failure raises
            // nmException instead of producing an abnormal value.
            return CalcTaskSyntheticParams(ProjInfo, nmti, arrInParams, arrOutParams, false, false);
        }

        /// <summary>
        /// CalcTaskSyntheticParams
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <param name="bSkipChekOut"></param>
        /// <param name="bSkipExceptThrow"></param>
        /// <returns></returns>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti,
            object[] arrInParams, object[] arrOutParams, bool bSkipChekOut, bool bSkipExceptThrow)
        {
            // With no synthetic params an empty array is returned rather than null, so callers can
            // always read Length.
            if (nmti.SyntheticParams.Count == 0)
            {
                return new double[0];
            }

            // Element i corresponds to nmti.SyntheticParams item i.
            double[] arrSyn = new double[nmti.SyntheticParams.Count];
            bool bInputIsOK;
            // bSkipChekOut lets input-only callers pass a null or incomplete output array. Only
            // the inputs are then checked.
            if (!bSkipChekOut)
            {
                bInputIsOK = ParamsAreNotAbnormal(arrOutParams);
            }
            else
            {
                bInputIsOK = true;
            }
            // If any checked array is abnormal, no formula is evaluated at all.
            if (bInputIsOK && ParamsAreNotAbnormal(arrInParams))
            {
                for (int i = 0; i < arrSyn.Length; i++)
                {
                    string sFormula = null;
                    try
                    {
                        // Expansion throws for unknown names, input formulas that reference other
                        // kinds, reference loops and null values. It also throws for output
                        // references while arrOutParams is null, because indexing the null array
                        // fails.
                        sFormula = FillParamFormula(ProjInfo, nmti, nmti.SyntheticParams.Item(i), arrInParams, arrOutParams);
                    }
                    catch (Exception e)
                    {
                        // With bSkipExceptThrow only this element becomes abnormal, and the
                        // following synthetic params are still evaluated.
                        if (bSkipExceptThrow)
                        {
                            arrSyn[i] = nmMathHelper.GenerateAbnormalValue();
                            continue;
                        }
                        string sSynParamName = nmti.SyntheticParams.Item(i).Name;
                        // Otherwise the exception is rewrapped with code -2 and a message naming
                        // the synthetic param, which stops the whole calculation.
                        throw new nmException(-2, String.Format(nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText,
                            sSynParamName, e.Message));
                    }
                    bool bError = false;
                    // A parse error always throws, even when bSkipExceptThrow is set, because that
                    // flag covers only the expansion step above.
                    double value = FastParseExpression(sFormula, ref bError);
                    if (bError)
                    {
                        string sSynParamName = nmti.SyntheticParams.Item(i).Name;
                        throw new nmException(-2, nmMUISupport.nmTaskParamHelperNM_ERR_CANNOT_PARSE_DATA + sSynParamName);
                    }
                    // A single abnormal result hands the whole array to GenerateAbnormalValue and
                    // ends the loop, so later synthetic params are not evaluated.
                    if (nmMathHelper.ValueIsAbnormal(value))
                    {
                        nmMathHelper.GenerateAbnormalValue(ref arrSyn);
                        break;
                    }
                    arrSyn[i] = value;
                }
            }
            else
            {
                // Reached when a checked input or output array was judged abnormal.
                nmMathHelper.GenerateAbnormalValue(ref arrSyn);
            }
            return arrSyn;
        }

        /// <summary>
        /// CalcTaskSyntheticParams
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <returns></returns>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, 
            double[] arrInParams, double[] arrOutParams)
        {
            // Boxes both double arrays through nmArrayHelper, so the object[] path does the work
            // with the default flags.
            return CalcTaskSyntheticParams(ProjInfo, nmti, (object[])nmArrayHelper.ToObjectArrayFromDoubleArray(arrInParams),
                (object[])nmArrayHelper.ToObjectArrayFromDoubleArray(arrOutParams));
        }

        /// <summary>
        /// CalcTaskSyntheticParams
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="nmpp"></param>
        /// <returns></returns>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmProtocolPoint nmpp)
        {
            // Uses the input and output values stored on the point itself.
            return CalcTaskSyntheticParams(ProjInfo, nmti, nmpp.InParams, nmpp.OutParams);
        }

        /// <summary>
        /// CalcTaskSyntheticParams
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="nmcpp"></param>
        /// <returns></returns>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmCalcProtocolPoint nmcpp)
        {
            // Reads the values from the protocol held by the calc point.
            return CalcTaskSyntheticParams(ProjInfo, nmti, nmcpp.Protocol.InParams, nmcpp.Protocol.OutParams);
        }


        /// <summary>
        /// CalcTaskSyntheticParamsInPlace
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="nmpp"></param>
        public static void CalcTaskSyntheticParamsInPlace(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmProtocolPoint nmpp,
            bool bSkipChekOut = false, bool bSkipExceptThrow = false)
        {
            // A task without synthetic params leaves the point with null rather than an empty
            // array.
            if (nmti.SyntheticParams.Count <= 0)
            {
                nmpp.SyntheticParams = null;
                return;
            }
            nmpp.SyntheticParams = new object[nmti.SyntheticParams.Count];
            // If this call throws, SyntheticParams has already been replaced by the fresh array of
            // nulls above, so the point's previous values are gone.
            double[] arrSynParams = CalcTaskSyntheticParams(ProjInfo, nmti, nmpp.InParams, nmpp.OutParams, bSkipChekOut, bSkipExceptThrow);
            if (arrSynParams != null)
            {
                nmpp.SyntheticParams = new object[arrSynParams.Length];
                // Copying into the object array boxes each double.
                arrSynParams.CopyTo(nmpp.SyntheticParams, 0);
            }
        }

        /// <summary>
        /// CalcTaskInputDependedSyntheticParamsInPlace
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="nmpp"></param>
        public static void CalcTaskInputDependedSyntheticParamsInPlace(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmProtocolPoint nmpp)
        {
            if (nmti.SyntheticParams.Count <= 0)
            {
                nmpp.SyntheticParams = null;
                return;
            }
            nmpp.SyntheticParams = new object[nmti.SyntheticParams.Count];
            // Only inputs are available here. Output checking is skipped, arrOutParams is null and
            // expansion exceptions are absorbed. A synthetic formula that reaches an output value
            // therefore becomes abnormal, while formulas based only on inputs get real values.
            double[] arrSynParams = CalcTaskSyntheticParams(ProjInfo, nmti, nmpp.InParams, null, true, true);
            if (arrSynParams != null)
            {
                nmpp.SyntheticParams = new object[arrSynParams.Length];
                arrSynParams.CopyTo(nmpp.SyntheticParams, 0);
            }
        }


        /// <summary>
        /// CalcTaskSyntheticParamsInPlace
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="nmcpp"></param>
        public static void CalcTaskSyntheticParamsInPlace(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmCalcProtocolPoint nmcpp)
        {
            // Unlike the nmProtocolPoint overload, a task without synthetic params gets an empty
            // array here, not null, because the count check is left to CalcTaskSyntheticParams.
            double[] arrSynParams = CalcTaskSyntheticParams(ProjInfo, nmti, nmcpp.Protocol);
            if (arrSynParams == null)
            {
                nmcpp.Protocol.SyntheticParams = null;
                return;
            }
            // Boxes the doubles into the protocol's object array.
            nmcpp.Protocol.SyntheticParams = new object[arrSynParams.Length];
            arrSynParams.CopyTo(nmcpp.Protocol.SyntheticParams, 0);
        }

        /// <summary>
        /// CalcFormula
        /// </summary>
        /// <param name="formula"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool CalcFormula(string formula, out double result)
        {
            // Creates a fresh COM MathParser on each call, unlike CalcTaskSyntheticParams, which
            // uses the native FastParseExpression. A parse error, an abnormal result or an
            // exception all give false.
            COMNtwrkHlprLibLib.MathParser fp3rd = new COMNtwrkHlprLibLib.MathParserClass();
            // NaN remains the result only if the parser throws. After a parse error or an abnormal
            // value, result keeps whatever the parser returned, although false is reported.
            result = double.NaN;

            try
            {
                bool bError = false;
                result = fp3rd.ParseExpression(formula, ref bError);
                if (bError)
                {
                    return false;
                }
                if (nmMathHelper.ValueIsAbnormal(result))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged here and not rethrown.
                nmProjInfoCls.AddToLog("nmTaskParamHelper.CalcFormula", e, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CalcFormula
        /// </summary>
        /// <param name="proj"></param>
        /// <param name="task"></param>
        /// <param name="p"></param>
        /// <param name="arrIn"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool CalcFormula(nmProjInfoCls proj, nmTaskInfo task,
            nmInTaskParamInfo p, double[] arrIn, out double result)
        {
            try
            {
                // The input formula is expanded with input values only and no output array, so it
                // may refer only to inputs. Expansion errors are logged and reported as false,
                // with result set to NaN.
                return CalcFormula(FillParamFormula(proj, task, p, (object[])nmArrayHelper.ToObjectArrayFromDoubleArray(arrIn)), out result);
            }
            catch (Exception e)
            {
                result = double.NaN;
                nmProjInfoCls.AddToLog("nmTaskParamHelper.CalcFormula2", e, true);
                return false;
            }
        }

        /// <summary>
        /// ParamStringId
        /// </summary>
        /// <param name="sPrefix"></param>
        /// <param name="iParamArrayIndex"></param>
        /// <returns></returns>
        public static string ParamStringId(string sPrefix, int iParamArrayIndex)
        {
            // Turns a zero-based array index into a one-based ID: prefix "P" with index 0 gives
            // "P1".
            return sPrefix + (iParamArrayIndex + 1).ToString();
        }

        /// <summary>
        /// check MinMax Limited To Small Change
        /// </summary>
        /// <param name="dblLower"></param>
        /// <param name="dblUpper"></param>
        /// <param name="dblAccuracyOfConstraintsObjective"></param>
        /// <returns></returns>
        public static bool CheckMinMaxLimitedToSmallChange(double dblLower, double dblUpper,
           double dblAccuracyOfConstraintsObjective)
        {
            // True only when the range is strictly wider than the accuracy. With lower 0, upper
            // 0.5 and accuracy 0.1 it passes; a width exactly equal to the accuracy fails.
            return dblUpper - dblLower > dblAccuracyOfConstraintsObjective;
        }

        /// <summary>
        /// check MinMax Limited To Small Change
        /// </summary>
        /// <param name="nmti"></param>
        /// <param name="sStringID"></param>
        /// <param name="iParamIndex"></param>
        /// <param name="dLower"></param>
        /// <param name="dUpper"></param>
        /// <returns></returns>
        public static string CheckMinMaxLimitedToSmallChange(nmTaskInfo nmti, string sStringID, int iParamIndex, double dLower, double dUpper)
        {
            // Returns "" when the range is acceptable and the given string ID otherwise, so
            // callers can collect the offenders. iParamIndex does not affect the result.
            if (CheckMinMaxLimitedToSmallChange(dLower, dUpper, nmti.AccuracyOfConstraintsObjective))
            {
                return "";
            }
            else
            {
                return sStringID;
            }
        }

        /// <summary>
        /// check MinMax Limited To Small Change
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <returns></returns>
        public static bool CheckMinMaxLimitedToSmallChange(nmProjInfoCls projInfo,
            nmTaskInfo nmti)
        {
            // A null task is reported as a failure without any message.
            if (nmti == null)
            {
                return false;
            }
            string sSmallChangeParams = "";
            // Only MinMax-limited outputs are checked, and their string IDs are looked up through
            // the project.
            foreach (nmOutTaskParamInfo p in nmti.OutParams)
            {
                if (p.LimitType != nmOutTaskParamLimitType.MinMaxLimited)
                {
                    continue;
                }

                string id = CheckMinMaxLimitedToSmallChange(nmti, projInfo.GetStringID(p), nmti.OutParams.IndexOf(p),
                    p.LimitBottom, p.LimitTop);
                if (id != "")
                {
                    if (sSmallChangeParams != "")
                    {
                        sSmallChangeParams += ", ";
                    }
                    sSmallChangeParams += id;
                }
            }
            // Synthetic params supply their own StringID instead of a project lookup.
            foreach (nmSyntheticTaskParamInfo p in nmti.SyntheticParams)
            {
                if (p.LimitType != nmSyntheticTaskParamLimitType.MinMaxLimited)
                {
                    continue;
                }

                string id = CheckMinMaxLimitedToSmallChange(nmti, p.StringID, nmti.SyntheticParams.IndexOf(p),
                    p.LimitBottom, p.LimitTop);
                if (id != "")
                {
                    if (sSmallChangeParams != "")
                    {
                        sSmallChangeParams += ", ";
                    }
                    sSmallChangeParams += id;
                }
            }
            // Returns true only when nothing was collected. Otherwise one error box lists every
            // offender, comma-separated such as "A, B", together with the accuracy.
            if (sSmallChangeParams == "")
            {
                return true;
            }
            nmMessageBox.Show(Form.ActiveForm,
                String.Format(nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeText,
                nmti.AccuracyOfConstraintsObjective.ToString(), sSmallChangeParams),
                nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// CheckInputIndependentToSmallChange
        /// </summary>
        /// <param name="nmti"></param>
        /// <param name="sStringID"></param>
        /// <param name="dLower"></param>
        /// <param name="dUpper"></param>
        /// <returns></returns>
        public static string CheckInputIndependentToSmallChange(nmTaskInfo nmti, string sStringID, double dLower, double dUpper)
        {
            // Uses strict less-than, so a range exactly as wide as AccuracyOfSolution is accepted.
            // The MinMax check instead rejects a width equal to its accuracy.
            if (dUpper - dLower < nmti.AccuracyOfSolution)
            {
                return sStringID;
            }
            return "";
        }

        /// <summary>
        /// CheckInputIndependentToSmallChange
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <returns></returns>
        public static bool CheckInputIndependentToSmallChange(nmProjInfoCls projInfo,
            nmTaskInfo nmti)
        {
            if (nmti == null)
            {
                return false;
            }
            string sSmallChangeParams = "";
            // Only independent inputs are checked; inputs of every other type are skipped.
            foreach (nmInTaskParamInfo p in nmti.InParams)
            {
                if (p.Type != nmInTaskParamType.Independent)
                {
                    continue;
                }

                string id = CheckInputIndependentToSmallChange(nmti, projInfo.GetStringID(p),
                    p.LimitBottom, p.LimitTop);
                if (id != "")
                {
                    if (sSmallChangeParams != "")
                    {
                        sSmallChangeParams += ", ";
                    }
                    sSmallChangeParams += id;
                }
            }
            if (sSmallChangeParams == "")
            {
                return true;
            }
            // Reports in the same way as the MinMax check, but against AccuracyOfSolution.
            nmMessageBox.Show(Form.ActiveForm,
                String.Format(nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeText,
                nmti.AccuracyOfSolution.ToString(), sSmallChangeParams),
                nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeCaption,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// ParamStringIdFromRefID
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="iRefID"></param>
        /// <returns></returns>
        public static string ParamStringIdFromRefID(nmProjInfoCls projInfo, nmTaskInfo nmti, uint iRefID)
        {
            // Tries the project's ID table first, then the task's synthetic params by ID. Returns
            // null when neither knows the ID, and string concatenation in PPF_CheckParamChain then
            // adds nothing for it.
            string sParamStringId = "";
            if (projInfo.TryGetStringID(iRefID, out sParamStringId))
                return sParamStringId;
            for (int i = 0; i < nmti.SyntheticParams.Count; i++)
            {
                if (iRefID == nmti.SyntheticParams.Item(i).ID)
                {
                    return nmti.SyntheticParams.Item(i).StringID;
                }
            }
            return null;
        }

        /// <summary>
        /// PPF_GetParamIndexFromStringID
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="tpt"></param>
        /// <param name="sWordUpper"></param>
        /// <param name="sParamPrefixUpper"></param>
        /// <param name="iParamIndex"></param>
        /// <returns></returns>
        protected static bool PPF_GetParamIndexFromStringID(nmProjInfoCls projInfo, nmTaskInfo nmti,
            nmTaskParamType tpt, string sWordUpper, string sParamPrefixUpper, out int iParamIndex)
        {
            // Returns true whenever the word carries the prefix, even when no parameter matches.
            // iParamIndex is then -1, which the caller treats as an unknown name.
            iParamIndex = -1;
            if (sWordUpper.StartsWith(sParamPrefixUpper))
            {
                // The cache lives on the task and is keyed by the uppercase word only. A cached -1
                // counts as a hit just like a real index.
                if (nmti._StringIDIndexCache.TryGetValue(sWordUpper, out iParamIndex))
                    return true;
                iParamIndex = -1;
                if (nmTaskParamType.In == tpt)
                {
                    for (int ii = 0; ii < nmti.InParams.Count; ii++)
                    {
                        // Compared with ==, so the stored string ID must equal the uppercase word
                        // exactly.
                        if (projInfo.GetStringID(nmti.InParams.Item(ii)) == sWordUpper)
                        {
                            iParamIndex = ii;
                            break;
                        }
                    }
                }

                if (nmTaskParamType.Out == tpt)
                {
                    for (int ii = 0; ii < nmti.OutParams.Count; ii++)
                    {
                        if (projInfo.GetStringID(nmti.OutParams.Item(ii)) == sWordUpper)
                        {
                            iParamIndex = ii;
                            break;
                        }
                    }
                }

                if (nmTaskParamType.Synthetic == tpt)
                {
                    for (int ii = 0; ii < nmti.SyntheticParams.Count; ii++)
                    {
                        if (nmti.SyntheticParams.Item(ii).StringID == sWordUpper)
                        {
                            iParamIndex = ii;
                            break;
                        }
                    }
                }
                // Misses are cached as -1 as well, so a word that named nothing keeps resolving to
                // -1 on later calls. TryAdd leaves an existing entry for the word unchanged.
                nmti._StringIDIndexCache.TryAdd(sWordUpper, iParamIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// PPF_GetTaskParamID
        /// </summary>
        /// <param name="nmti"></param>
        /// <param name="tpt"></param>
        /// <param name="iParamIndex"></param>
        /// <returns></returns>
        protected static uint PPF_GetTaskParamID(nmTaskInfo nmti, nmTaskParamType tpt, int iParamIndex)
        {
            // Maps a resolved index to the ID used for project lookups: RefID for inputs and
            // outputs, and the parameter's own ID for synthetic ones.
            switch (tpt)
            {
                case nmTaskParamType.In:
                    return nmti.InParams.Item(iParamIndex).RefID;
                case nmTaskParamType.Out:
                    return nmti.OutParams.Item(iParamIndex).RefID;
                case nmTaskParamType.Synthetic:
                    return nmti.SyntheticParams.Item(iParamIndex).ID;
                default:
                    throw new IndexOutOfRangeException("Unknown value for nmTaskParamType enum.");
            }
        }

        /// <summary>
        /// PPF_GetParamIndexFromStringID_From_tpt_InOutSyn
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="tpt"></param>
        /// <param name="sWordUpper"></param>
        /// <param name="tptParamTypeFound"></param>
        /// <param name="iParamIndexFound"></param>
        /// <returns></returns>
        protected static bool PPF_GetParamIndexFromStringID(nmProjInfoCls projInfo, nmTaskInfo nmti,
            nmTaskParamType tpt, string sWordUpper, out nmTaskParamType tptParamTypeFound, out int iParamIndexFound)
        {
            // Casting -1 to the enum marks "no kind found" for callers that read it after a false
            // return.
            iParamIndexFound = -1;
            tptParamTypeFound = (nmTaskParamType)(-1);
            // An empty or null word cannot name a parameter.
            if (sWordUpper == null || sWordUpper.Length == 0)
            {
                return false;
            }
            foreach (nmTaskParamDesc paramDesc in g_cParamDescList)
            {
                if (iParamIndexFound >= 0)
                {
                    break;
                }
                iParamIndexFound = -1;
                // A false return means the prefix did not match, so the next kind is tried.
                if (!PPF_GetParamIndexFromStringID(projInfo, nmti, paramDesc.ParamType,
                    sWordUpper, paramDesc.PrefixIdUpper, out iParamIndexFound))
                {
                    continue;
                }

                // The prefix matched but the index is -1 or past the end of that kind's
                // collection. A word with the input prefix that names no input raises
                // ParamNotExists here, instead of falling through to the later kinds.
                if (iParamIndexFound < 0 ||
                    (iParamIndexFound >= (nmTaskParamType.In == paramDesc.ParamType ? nmti.InParams.Count :
                    (nmTaskParamType.Out == paramDesc.ParamType ? nmti.OutParams.Count : nmti.SyntheticParams.Count))))
                {
                    throw new Exception(
                        String.Format(nmMUISupport.csErrMsg_TaskParamFormula_ParamNotExists, sWordUpper));
                }

                if (iParamIndexFound >= 0)
                {
                    if (tpt == nmTaskParamType.In && nmTaskParamType.In != paramDesc.ParamType)
                    {
                        // In param formula can't contain Out or Synthetic params
                        throw new Exception(
                            String.Format(nmMUISupport.csErrMsg_TaskParamFormula_InParamCannotCallOtherType, sWordUpper));
                    }

                    // The kind tells the caller whether to expand a formula or read an input or
                    // output value.
                    tptParamTypeFound = paramDesc.ParamType;
                    break;
                }
            }
            return iParamIndexFound >= 0;
        }

        /// <summary>
        /// PPF_GetParamFormula
        /// </summary>
        /// <param name="nmti"></param>
        /// <param name="tpt"></param>
        /// <param name="iParamIndex"></param>
        /// <param name="sFormula"></param>
        /// <returns></returns>
        protected static uint PPF_GetParamFormula(nmTaskInfo nmti, nmTaskParamType tpt, int iParamIndex,
           out string sFormula)            
        {
            // For dependent inputs and for synthetic params, returns the formula and its ID.
            // Independent inputs and outputs return 0 and a null formula, which ParseParamFormula
            // reads as "substitute the stored value".
            sFormula = null;
            if (tpt == nmTaskParamType.In)
            {
                nmInTaskParamInfo param = nmti.InParams.Item(iParamIndex);
                if (param.Type != nmInTaskParamType.Independent)
                {
                    sFormula = param.Formula;
                    return param.RefID;
                }
            }
            else if (nmTaskParamType.Synthetic == tpt)
            {
                nmSyntheticTaskParamInfo param = nmti.SyntheticParams.Item(iParamIndex);
                sFormula = param.Formula;
                return param.ID;
            }
            return 0;
        }

        /// <summary>
        /// PPF_CheckParamChain
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="stkParamIDChain"></param>
        /// <param name="uiParamID"></param>
        protected static void PPF_CheckParamChain(nmProjInfoCls projInfo, nmTaskInfo nmti,
            Stack stkParamIDChain, uint uiParamID)
        {
            // Enumerating a Stack goes from the most recently pushed ID down to the first, so the
            // whole current expansion path is checked.
            foreach (object oParamID in stkParamIDChain)
            {
                if ((uint)oParamID == uiParamID)
                {
                    String sParamsChain = "";
                    object[] arrParamChain = stkParamIDChain.ToArray();
                    // ToArray lists the top first, so walking it backwards prints the path from
                    // the outermost formula inward, then the repeated ID. After pushing A then B,
                    // reaching A again yields A, linker, B, linker, A.
                    for (int iParamID = arrParamChain.Length - 1; iParamID >= 0; iParamID--)
                    {
                        uint uiIterParamID = (uint)arrParamChain[iParamID];
                        sParamsChain += ParamStringIdFromRefID(projInfo, nmti, uiIterParamID) +
                            nmMUISupport.csErrMsg_TaskParamFormula_LoopCallExists_Linker;
                    }
                    sParamsChain += ParamStringIdFromRefID(projInfo, nmti, uiParamID);
                    throw new Exception(
                        String.Format(nmMUISupport.csErrMsg_TaskParamFormula_LoopCallExists, sParamsChain));
                }
            }
        }

        /// <summary>
        /// PPF_ParamValueToStringByIndex
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="iParamIndex"></param>
        /// <param name="arrParamValues"></param>
        /// <returns></returns>
        protected static string PPF_ParamValueToStringByIndex(nmFileParamFormatType dataType, int iParamIndex, object[] arrParamValues)
        {
            // iParamIndex is the parameter's position in the task's input or output list, so the
            // value arrays must follow that order.
            object value = arrParamValues[iParamIndex];
            if (value == null)
            {
                throw new Exception("Parameter value is empty.");
            }
            string sValue;
            switch (dataType)
            {
                case nmFileParamFormatType.Integer:
                    // Math.Round defaults to round-half-to-even, so 2.5 is written as "2" and 3.5
                    // as "4".
                    sValue = ((int)Math.Round(Convert.ToDouble(value))).ToString();
                    break;
                case nmFileParamFormatType.Float:
                case nmFileParamFormatType.Exponential:
                    // Both floating formats go through DoubleToStr, so exponent notation is turned
                    // into an expression.
                    sValue = DoubleToStr(Convert.ToDouble(value));
                    break;
                case nmFileParamFormatType.String:
                    // String values are inserted as their text, changed only by the separator
                    // replacement below.
                    sValue = Convert.ToString(value);
                    break;
                default:
                    throw new IndexOutOfRangeException("Invalid item for nmFileParamFormatType enum: " + ((int)dataType).ToString());
            }
            // The replacement runs for every format, String included, so any occurrence of the
            // separator inside text also becomes '.'.
            if (SystemNumberDecimalSeparator != ".")
            {
                sValue = sValue.Replace(SystemNumberDecimalSeparator, ".");
            }
            return sValue;
        }

        /// <summary>
        /// GetInputParamsCount
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <returns></returns>
        public static int GetInputParamsCount(nmProjInfoCls ProjInfo)
        {
            // Counts input file parameters across all models, in model and file order, skipping
            // Transfer params and String-format params.
            // GetInputParamProjectIndexByInputParamTaskIndex applies the same skips, so its
            // indexes stay below this count.
            int iInputParamsCount = 0;
            for (int iModel = 0; iModel < ProjInfo.Models.Count; iModel++)
            {
                nmModelInfo mdlSource = ProjInfo.Models[iModel];
                for (int iInFile = 0; iInFile < mdlSource.InFiles.Count; iInFile++)
                {
                    foreach (nmFileParamInfo source_param in mdlSource.InFiles[iInFile].Params)
                    {
                        if (nmFileParamType.Transfer == source_param.Type ||
                            nmFileParamFormatType.String == source_param.Format.FormatType)
                        {
                            continue;
                        }

                        iInputParamsCount++;
                    }
                }
            }
            return iInputParamsCount;
        }

        /// <summary>
        /// GetOutputParamsCount
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <returns></returns>
        public static int GetOutputParamsCount(nmProjInfoCls ProjInfo)
        {
            // Every output file parameter counts, with none of the filtering used for inputs.
            int iOutputParamsCount = 0;
            for (int iModel = 0; iModel < ProjInfo.Models.Count; iModel++)
            {
                nmModelInfo mdlSource = ProjInfo.Models[iModel];
                for (int iOutFile = 0; iOutFile < mdlSource.OutFiles.Count; iOutFile++)
                {
                    nmDataFileInfo dfLoad = mdlSource.OutFiles[iOutFile];
                    iOutputParamsCount += dfLoad.Params.Count;
                }
            }
            return iOutputParamsCount;
        }

        /// <summary>
        /// GetInputParamProjectIndexByInputParamTaskIndex
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="uiParamTaskRefID"></param>
        /// <returns></returns>
        public static int GetInputParamProjectIndexByInputParamTaskIndex(nmProjInfoCls ProjInfo, uint uiParamTaskRefID)
        {
            // Gives the position among counted inputs. For a file with numeric A, String B and
            // numeric C, C gets index 1. Skipped params are not compared, so an ID found only on
            // skipped params gives -1, like an unknown ID.
            int iInputParamProjectIndex = 0;
            for (int iModel = 0; iModel < ProjInfo.Models.Count; iModel++)
            {
                nmModelInfo mdlSource = ProjInfo.Models[iModel];
                for (int iInFile = 0; iInFile < mdlSource.InFiles.Count; iInFile++)
                {
                    nmDataFileInfo df = mdlSource.InFiles[iInFile];
                    for (int iInParam = 0; iInParam < df.Params.Count; iInParam++)
                    {
                        nmFileParamInfo source_param = df.Params[iInParam];
                        if (nmFileParamType.Transfer == source_param.Type ||
                            nmFileParamFormatType.String == source_param.Format.FormatType)
                        {
                            continue;
                        }

                        if (uiParamTaskRefID == source_param.ID)
                        {
                            return iInputParamProjectIndex;
                        }
                        iInputParamProjectIndex++;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// GetOutputParamProjectIndexByOutputParamTaskIndex
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="uiParamTaskRefID"></param>
        /// <returns></returns>
        public static int GetOutputParamProjectIndexByOutputParamTaskIndex(nmProjInfoCls ProjInfo, uint uiParamTaskRefID)
        {
            // Walks the output files in the same order as GetOutputParamsCount, without skipping
            // any param, and returns -1 when no param has the ID.
            int iOutputParamProjectIndex = 0;
            for (int iModel = 0; iModel < ProjInfo.Models.Count; iModel++)
            {
                nmModelInfo mdlSource = ProjInfo.Models[iModel];
                for (int iOutFile = 0; iOutFile < mdlSource.OutFiles.Count; iOutFile++)
                {
                    nmDataFileInfo df = mdlSource.OutFiles[iOutFile];
                    for (int iOutParam = 0; iOutParam < df.Params.Count; iOutParam++)
                    {
                        nmFileParamInfo source_param = df.Params[iOutParam];
                        if (uiParamTaskRefID == source_param.ID)
                        {
                            return iOutputParamProjectIndex;
                        }
                        iOutputParamProjectIndex++;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// ParseParamFormula
        /// </summary>
        /// <param name="projInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="stkParamIDChain"></param>
        /// <param name="uiParamID"></param>
        /// <param name="tpt"></param>
        /// <param name="sFormula"></param>
        /// <param name="bCheckOnly"></param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <returns></returns>
        protected static string ParseParamFormula(nmProjInfoCls projInfo, nmTaskInfo nmti,
            Stack stkParamIDChain, uint uiParamID, nmTaskParamType tpt, string sFormula, bool bCheckOnly,
            object[] arrInParams, object[] arrOutParams)
        {
            // The loop check runs before the push, so the stack holds only the formulas currently
            // being expanded. The Pop at the end keeps it balanced on a normal return. An
            // exception leaves entries behind, but every public caller creates a fresh stack.
            PPF_CheckParamChain(projInfo, nmti, stkParamIDChain, uiParamID);
            stkParamIDChain.Push(uiParamID);

            // sRes stays null until something is appended, so an empty formula returns null.
            string sRes = null;
            int iLastWordLen = 0;
            int iChrBeginFmted = 0;
            // Running one position past the end treats the end of the text as a delimiter, so a
            // trailing word is still examined.
            for (int i = 0; i <= sFormula.Length; i++)
            {
                // Characters outside this set extend the current word. '.' is a delimiter, so a
                // literal such as 1.5 is seen as the words "1" and "5", which stay as typed unless
                // they resolve to a parameter.
                if (i != sFormula.Length &&
                    "^=+-*/ ().,;".IndexOf(sFormula[i]) < 0)
                {
                    iLastWordLen++;
                    continue;
                }

                string sVal = null;

                if (iLastWordLen > 0)
                {
                    int iParamIndex;
                    nmTaskParamType tptParamFound;
                    // Matching ignores case because the word is uppercased. Unresolved words keep
                    // their original case, since the source text, not sWord, is copied into sRes.
                    string sWord = sFormula.Substring(i - iLastWordLen, iLastWordLen).ToUpper();
                    if (PPF_GetParamIndexFromStringID(projInfo, nmti, tpt, sWord,
                        out tptParamFound, out iParamIndex))
                    {
                        // PREFIX_BY_TYPE### is a task param
                        string sParamFormula;
                        // A nonzero ID means the referenced param has its own formula. It is
                        // expanded recursively with the same stack, so a cycle through it is
                        // caught.
                        uint ParamRefID = PPF_GetParamFormula(nmti, tptParamFound, iParamIndex, out sParamFormula);
                        if (ParamRefID != 0)
                        {
                            sVal = ParseParamFormula(projInfo, nmti, stkParamIDChain, ParamRefID,
                                tptParamFound, sParamFormula, bCheckOnly, arrInParams, arrOutParams);
                        }
                        else if (!bCheckOnly)
                        {
                            // Values are needed only outside check mode. The file param for the ID
                            // is fetched once and cached on the task, and its format type decides
                            // how the value is written.
                            uint ParamID = PPF_GetTaskParamID(nmti, tptParamFound, iParamIndex);
                            nmFileParamInfo param;
                            if (!nmti._synParamsCache.TryGetValue(ParamID, out param))
                            {
                                param = (nmFileParamInfo)projInfo.ElemFromID(ParamID);
                                nmti._synParamsCache.TryAdd(ParamID, param);
                            }
                            
                            // Input references read arrInParams and every other kind reads
                            // arrOutParams, both at the index resolved above.
                            sVal = PPF_ParamValueToStringByIndex(
                                param.Format.FormatType, iParamIndex, nmTaskParamType.In == tptParamFound ? arrInParams : arrOutParams);
                        }
                    }
                    // A word that resolved to no value may still be the loop iterator name.
                    if (sVal == null)
                    {
                        nmSyntheticTaskParamInfo syn_param = nmti.SyntheticParams.Item(uiParamID);
                        if (syn_param == null)
                        {
                            nmModelInfo csModel = projInfo.IdToModel(uiParamID);
                            if (csModel != null && nmModelTypeGuides.Loop == csModel.ModelTypeGuid && "I" == sWord)
                            {
                                nmModelInfo model = projInfo.IdToModel(uiParamID);
                                int iIP = nmti.InParams.IndexOf(nmti.InParams.Item(model.LoopIteratorParam.ID));
                                if (!bCheckOnly)
                                {
                                    sVal = ((int)(Double)(arrInParams[iIP])).ToString();
                                }
                            }
                        }
                    }
                    if (sVal != null)
                    {
                        // A substituted value containing an operator is bracketed. A value "-3" in
                        // "X-W" gives "X-(-3)" rather than "X--3", and an expanded "a+b" keeps its
                        // precedence inside "2*(a+b)".
                        if (sVal.IndexOfAny("^=+-*/".ToCharArray()) >= 0)
                        {
                            sVal = "(" + sVal + ")";
                        }
                        // Appends the untouched text from the last substitution up to the word's
                        // start, then the value. iChrBeginFmted moves to i, so the delimiter at i
                        // is copied with the next chunk.
                        sRes += sFormula.Substring(iChrBeginFmted, i - iLastWordLen - iChrBeginFmted) + sVal;
                        iChrBeginFmted = i;
                    }
                    iLastWordLen = 0;
                }
            }
            // Copies everything after the last substitution, including unresolved words and
            // delimiters. For "W*2" with W worth 0.5: at '*' sRes becomes "0.5" and iChrBeginFmted
            // becomes 1, then "*2" is appended here, giving "0.5*2".
            if (iChrBeginFmted < sFormula.Length)
            {
                sRes += sFormula.Substring(iChrBeginFmted, sFormula.Length - iChrBeginFmted);
            }
            stkParamIDChain.Pop();
            return sRes;
        }

        /// <summary>
        /// FillParamFormula
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="uiParamID"></param>
        /// <param name="tpt"></param>
        /// <param name="sFormula"></param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <returns></returns>
        public static string FillParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti,
            uint uiParamID, nmTaskParamType tpt, string sFormula,
            object[] arrInParams, object[] arrOutParams)
        {
            // Each call starts with an empty chain stack.
            return ParseParamFormula(ProjInfo, nmti, new Stack(), uiParamID, tpt, sFormula, false,
                arrInParams, arrOutParams);
        }

        /// <summary>
        /// FillParamFormula
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="p"></param>
        /// <param name="arrInParams"></param>
        /// <returns></returns>
        public static string FillParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti,
            nmInTaskParamInfo p, object[] arrInParams)
        {
            // Input formulas get no output array, which fits the rule that they may reference only
            // inputs.
            return FillParamFormula(ProjInfo, nmti, p.RefID, nmTaskParamType.In, p.Formula, arrInParams, null);
        }

        /// <summary>
        /// FillParamFormula
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="p"></param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <returns></returns>
        public static string FillParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti,
            nmSyntheticTaskParamInfo p, object[] arrInParams, object[] arrOutParams)
        {
            // Synthetic formulas can read both input and output values.
            return FillParamFormula(ProjInfo, nmti, p.ID, nmTaskParamType.Synthetic, p.Formula, arrInParams, arrOutParams);
        }

        /// <summary>
        /// CheckParamFormula
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="uiParamID"></param>
        /// <param name="tpt"></param>
        /// <param name="sFormula"></param>
        public static void CheckParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti,
            uint uiParamID, nmTaskParamType tpt, string sFormula)
        {
            // Check mode passes no values. The expansion runs only for the exceptions it raises,
            // and its result is discarded.
            ParseParamFormula(ProjInfo, nmti, new Stack(), uiParamID, tpt, sFormula, true, null, null);
        }

        /// <summary>
        /// CheckParamFormula
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="p"></param>
        public static void CheckParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmInTaskParamInfo p)
        {
            // Independent inputs are skipped, matching PPF_GetParamFormula, which treats them as
            // plain values.
            if (p.Type != nmInTaskParamType.Independent)
            {
                CheckParamFormula(ProjInfo, nmti, p.RefID, nmTaskParamType.In, p.Formula);
            }
        }

        /// <summary>
        /// CheckParamFormula
        /// </summary>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <param name="p"></param>
        public static void CheckParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmSyntheticTaskParamInfo p)
        {
            CheckParamFormula(ProjInfo, nmti, p.ID, nmTaskParamType.Synthetic, p.Formula);
        }

        /// <summary>
        /// CheckAllParamsFormula
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="ProjInfo"></param>
        /// <param name="nmti"></param>
        /// <returns></returns>
        public static bool CheckAllParamsFormula(Control ctrl, nmProjInfoCls ProjInfo, nmTaskInfo nmti)
        {
            nmInTaskParamInfo iInParam = null;
            nmSyntheticTaskParamInfo iSynParam;
            try
            {
                // Inputs are checked before synthetic params, and the first failing formula stops
                // everything with a message naming it. Here any input with a non-empty formula is
                // checked, whatever its type.
                foreach (nmInTaskParamInfo p in nmti.InParams)
                {
                    if (p.Formula != null && p.Formula.Length > 0)
                    {
                        iInParam = p;
                        CheckParamFormula(ProjInfo, nmti, p.RefID, nmTaskParamType.In, p.Formula);
                    }
                }
            }
            catch (Exception e)
            {
                // iInParam names the param whose check threw, because it is set just before each
                // check.
                nmMessageBox.Show(ctrl,
                    String.Format(nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText,
                    ProjInfo.IdToFileParamName(iInParam.RefID), e.Message),
                    nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            iSynParam = null;
            try
            {
                foreach (nmSyntheticTaskParamInfo p in nmti.SyntheticParams)
                {
                    if (p.Formula != null && p.Formula.Length > 0)
                    {
                        iSynParam = p;
                        CheckParamFormula(ProjInfo, nmti, p.ID, nmTaskParamType.Synthetic, p.Formula);
                    }
                }
            }
            catch (Exception e)
            {
                // The synthetic message uses the param's Name, while the input message above looks
                // up the file parameter name by RefID.
                nmMessageBox.Show(ctrl,
                   String.Format(nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText,
                   iSynParam.Name, e.Message),
                   nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption,
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CheckNameArrayUpdateNeed
        /// </summary>
        /// <param name="arrNameOld"></param>
        /// <param name="arrNameNew"></param>
        /// <returns></returns>
        public static bool CheckNameArrayUpdateNeed(Array arrNameOld, Array arrNameNew)
        {
            // A null array counts as empty, so null compared with a zero-length array needs no
            // update.
            int iNameNewLen = arrNameNew != null ? arrNameNew.Length : 0;
            int iNameOldLen = arrNameOld != null ? arrNameOld.Length : 0;

            if (iNameNewLen != iNameOldLen)
            {
                return true;
            }

            if (iNameNewLen == 0)
            {
                return false;
            }

            // Elements are compared as strings with case-sensitive Equals, and null elements count
            // as "". {"a", null} and {"a", ""} are equal, while {"a"} and {"A"} differ.
            for (int n = 0; n < iNameOldLen; n++)
            {
                string sOldName = arrNameOld.GetValue(n) == null ? "" : arrNameOld.GetValue(n).ToString();
                string sNewName = arrNameNew.GetValue(n) == null ? "" : arrNameNew.GetValue(n).ToString();
                if (!sOldName.Equals(sNewName.ToString()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
