/*
 * Turns task parameter formulas into numbers. ParseParamFormula splits a formula at operator and
 * punctuation characters and looks at each word. A word naming a task input, output or synthetic
 * parameter is replaced by that parameter's own formula, expanded recursively, or else by its
 * current value; the resulting text goes to a native expression evaluator. CalcTaskSyntheticParams
 * and its InPlace wrappers do this for every synthetic parameter of a task. The Check methods run
 * the same parser with no values, to report unknown names, forbidden cross-type references and
 * reference loops, and they also check limit ranges. Parsing shares two per-task caches on
 * nmTaskInfo with every call, and each expansion keeps its own stack of parameter IDs for loop
 * detection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

using nmShared;
using IronPython.Hosting;
using Microsoft.Scripting;

using nmWinControls;
using nmSharedConst;

using nmMUI;

namespace nmProjInfo
{
    /// <summary>
    /// All members are static, so the only state kept between calls is the static decimal separator
    /// and the caches held on each nmTaskInfo.
    /// </summary>
    public class nmTaskParamHelper
    {
        //[boolean] FastParseExpression(BSTR str, boolean bErr) as Double
        [System.Runtime.InteropServices.DllImport("COMNtwrkHlprLib.dll", EntryPoint = "FastParseExpression", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern double FastParseExpression(string str, ref Boolean bErr);
        /// <summary>
        /// Read once when the type is initialised from the current culture; a later culture change
        /// is not picked up. PPF_ParamValueToStringByIndex swaps this separator for a dot so that
        /// formula text always uses '.'.
        /// </summary>
        protected static string SystemNumberDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

        /// <summary>
        /// Rewrites exponent notation into operators the formula text can use. For example, 1.5E-05
        /// prints as "1.5E-05", which becomes "(1.5*(10^(-05)))". A value printed without 'E' is
        /// returned unchanged.
        /// </summary>
        protected static string DoubleToStr(double dbl)
        {
            string strVal = dbl.ToString();
            int iMantissaDelimiterPos = strVal.IndexOf('E');
            if (iMantissaDelimiterPos > 0)
            {
                // The exponent part starts after the 'E' and runs to the end of the string, sign
                // included.
                return "(" + strVal.Substring(0, iMantissaDelimiterPos) + "*(10^(" + strVal.Substring(iMantissaDelimiterPos + 1, strVal.Length - iMantissaDelimiterPos - 1) + ")))";
            }
            else
            {
                return strVal;
            }
        }

        /// <summary>
        /// Negation of nmMathHelper.isAbnormalParams with its second argument set to true;
        /// CalcTaskSyntheticParams uses it as the gate before any formula is evaluated.
        /// </summary>
        public static bool ParamsAreNotAbnormal(System.Array arrParams)
        {
            return (false == nmMathHelper.isAbnormalParams(arrParams, true));
        }
        public static bool ParamsIsAbnormal(System.Array arrParams)
        {
            return nmMathHelper.isAbnormalParams(arrParams, true);
        }

        /// <summary>
        /// Convenience overload that checks outputs and turns formula-filling failures into an
        /// nmException, because both skip flags are false.
        /// </summary>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, object[] arrInParams, object[] arrOutParams, bool multiabnormal = true)
        {
            return CalcTaskSyntheticParams(ProjInfo, nmti, arrInParams, arrOutParams, false, false, multiabnormal);
        }
        /// <summary>
        /// Returns one value per synthetic parameter, in collection order. If the checked outputs
        /// or the inputs are abnormal, the whole result is filled with abnormal values and no
        /// formula is evaluated. bSkipChekOut skips only the output check. bSkipExceptThrow turns a
        /// formula-filling failure into an abnormal value for that slot. With multiabnormal set,
        /// one abnormal result marks every slot abnormal.
        /// </summary>
        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, object[] arrInParams, object[] arrOutParams, bool bSkipChekOut, bool bSkipExceptThrow, bool multiabnormal = true)
        {
            if (nmti.SyntheticParams.Count == 0)
            {
                // A task with no synthetic parameters yields an empty array, not null.
                return new double[] { };
            }
            double[] arrRes = new double[nmti.SyntheticParams.Count];
            bool bNotAbnormalParams = true;
            // Skipping the output check lets a caller with no output values, such as
            // CalcTaskInputDependedSyntheticParamsInPlace passing null, get through to the
            // per-parameter loop.
            if (false == bSkipChekOut)
            {
                bNotAbnormalParams = ParamsAreNotAbnormal(arrOutParams);
            }
            if (bNotAbnormalParams && ParamsAreNotAbnormal(arrInParams))
            {
                for (int i = 0; i < arrRes.Length; i++)
                {
                    string sRes = null;

                    try
                    {
                        // Expands the formula into plain numeric text. Any unknown name, loop,
                        // missing value or null value array raises an exception here.
                        sRes = FillParamFormula(ProjInfo, nmti, nmti.SyntheticParams.Item(i), arrInParams, arrOutParams);
                    }
                    catch (Exception ex)
                    {
                        if (bSkipExceptThrow)
                        {
                            arrRes[i] = nmMathHelper.GenerateAbnormalValue();
                            // Only this slot is marked abnormal; the loop goes on with the next
                            // synthetic parameter.
                            continue;
                        }
                        else
                        {
                            string ParamName = nmti.SyntheticParams.Item(i).Name;
                            throw new nmException(-2, string.Format(nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText, ParamName, ex.Message));
                        }
                    }

                    bool err = false;
                    double dblValue = FastParseExpression(sRes, ref err);
                    // An evaluator error always throws, even when bSkipExceptThrow is set, because
                    // that flag covers only the formula-filling step.
                    if (err)
                    {
                        string ParamName = nmti.SyntheticParams.Item(i).Name;
                        throw new nmException(-2, nmMUISupport.nmTaskParamHelperNM_ERR_CANNOT_PARSE_DATA + ParamName);
                    }
                    if (nmMathHelper.ValueIsAbnormal(dblValue) & multiabnormal)
                    {
                        // Overwrites every slot, including ones already computed, and stops the
                        // loop. Without multiabnormal the abnormal value is simply stored in its
                        // own slot.
                        nmMathHelper.GenerateAbnormalValue(ref arrRes);
                        break;
                    }
                    arrRes[i] = dblValue;
                }
            }
            else
            {
                nmMathHelper.GenerateAbnormalValue(ref arrRes);
            }
            return arrRes;
        }

        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, double[] arrInParams, double[] arrOutParams)
        {
            return CalcTaskSyntheticParams(ProjInfo, nmti, nmArrayHelper.ToObjectArrayFromDoubleArray(arrInParams), nmArrayHelper.ToObjectArrayFromDoubleArray(arrOutParams));
        }

        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmProtocolPoint nmpp, bool multiabnormal = true)
        {
            return CalcTaskSyntheticParams(ProjInfo, nmti, nmpp.InParams, nmpp.OutParams, multiabnormal);
        }

        public static double[] CalcTaskSyntheticParams(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmCalcProtocolPoint nmcpp, bool multiabnormal = true)
        {
            return CalcTaskSyntheticParams(ProjInfo, nmti, nmcpp.Protocol.InParams, nmcpp.Protocol.OutParams, multiabnormal);
        }

        /// <summary>
        /// Stores the results on the protocol point as boxed doubles. By default only fully
        /// calculated points are processed, and others get null. A task with no synthetic
        /// parameters also leaves null.
        /// </summary>
        public static void CalcTaskSyntheticParamsInPlace(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmProtocolPoint nmpp, bool bSkipChekOut = false, bool bSkipExceptThrow = false, bool onlyForFullCalculatedPoint = true)
        {
            if (nmti.SyntheticParams.Count > 0)
            {
                if (!onlyForFullCalculatedPoint || nmpp.bFullCalculatedPoint)
                {
                    nmpp.SyntheticParams = new object[nmti.SyntheticParams.Count];

                    // This flag is what is passed as the multiabnormal argument. In the default
                    // case one abnormal value marks the whole row abnormal; with
                    // onlyForFullCalculatedPoint false, each value stands on its own.
                    bool bIgnoreExceptions = onlyForFullCalculatedPoint; 

                    double[] CalculatedSynParams = CalcTaskSyntheticParams(ProjInfo, nmti, nmpp.InParams, nmpp.OutParams, bSkipChekOut, bSkipExceptThrow, bIgnoreExceptions);

                    if (CalculatedSynParams != null)
                    {
                        // The array allocated just above is replaced by a fresh one of the
                        // result's length, filled by copying the computed values.
                        nmpp.SyntheticParams = new object[CalculatedSynParams.Length];
                        CalculatedSynParams.CopyTo(nmpp.SyntheticParams, 0);
                    }
                }
                else
                {
                    nmpp.SyntheticParams = null;
                }
            }
            else
            {
                nmpp.SyntheticParams = null;
            }
        }

        /// <summary>
        /// Computes synthetic values from inputs alone. Outputs are passed as null, the output
        /// check is skipped and filling failures become abnormal values. A synthetic formula that
        /// reads an output fails while filling and ends up abnormal, while purely input-based ones
        /// get real values.
        /// </summary>
        public static void CalcTaskInputDependedSyntheticParamsInPlace(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmProtocolPoint nmpp)
        {
            if (nmti.SyntheticParams.Count > 0)
            {
                nmpp.SyntheticParams = new object[nmti.SyntheticParams.Count];
                double[] CalculatedSynParams = CalcTaskSyntheticParams(ProjInfo, nmti, nmpp.InParams, null, true, true, true);
                if (CalculatedSynParams != null)
                {
                    nmpp.SyntheticParams = new object[CalculatedSynParams.Length];
                    CalculatedSynParams.CopyTo(nmpp.SyntheticParams, 0);
                }
            }
            else
            {
                nmpp.SyntheticParams = null;
            }
        }

        /// <summary>
        /// Unlike the nmProtocolPoint variant, this one has no full-calculation filter and always
        /// replaces the protocol's synthetic values.
        /// </summary>
        public static void CalcTaskSyntheticParamsInPlace(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmCalcProtocolPoint nmcpp, bool multiabnormal = true)
        {
            double[] CalculatedSynParams = CalcTaskSyntheticParams(ProjInfo, nmti, nmcpp.Protocol, multiabnormal);
            if (CalculatedSynParams != null)
            {
                nmcpp.Protocol.SyntheticParams = new object[CalculatedSynParams.Length];
                CalculatedSynParams.CopyTo(nmcpp.Protocol.SyntheticParams, 0);
            }
            else
            {
                nmcpp.Protocol.SyntheticParams = null;
            }
        }

        /// <summary>
        /// Evaluates a ready formula string with a new parser instance. It returns false on a
        /// parser error, on an abnormal result, or on an exception, which is logged. result is NaN
        /// only when an exception is thrown before the parser returns; after a parser error it
        /// holds whatever the parser produced.
        /// </summary>
        public static bool CalcFormula(string formula, out double result)
        {
            COMNtwrkHlprLibLib.MathParser p = new COMNtwrkHlprLibLib.MathParserClass();
            result = double.NaN;
            try
            {
                bool rErr = false;
                result = p.ParseExpression(formula, ref rErr);

                if (rErr)
                {
                    return false;
                }
                if (nmMathHelper.ValueIsAbnormal(result))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                nmProjInfoCls.AddToLog("nmTaskParamHelper.CalcFormula", ex, true);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Expands an input parameter's formula using the given input values; outputs are null, so
        /// the formula may use only inputs. Any exception gives NaN and false, and it is logged
        /// unless logToErr is false.
        /// </summary>
        public static bool CalcFormula(nmProjInfoCls proj, nmTaskInfo task, nmInTaskParamInfo p, double[] arrIn, out double result, bool logToErr = true)
        {
            try
            {
                return CalcFormula(FillParamFormula(proj, task, p, nmArrayHelper.ToObjectArrayFromDoubleArray(arrIn)), out result);
            }
            catch (Exception ex)
            {
                result = double.NaN;
                if (logToErr) nmProjInfoCls.AddToLog("nmTaskParamHelper.CalcFormula2", ex, true);
                return false;
            }
        }




        /// <summary>
        /// Builds a one-based ID from a zero-based index: a prefix "P" and index 0 give "P1".
        /// </summary>
        public static string ParamStringId(string sPrefix, int iParamArrayIndex)
        {
            return sPrefix + (iParamArrayIndex + 1);
        }

        /// <summary>
        /// The check passes only when the range is strictly wider than the accuracy. Lower 0, upper
        /// 0.001 and accuracy 0.01 fail it; a width exactly equal to the accuracy also fails.
        /// </summary>
        public static bool CheckMinMaxLimitedToSmallChange(double dblLower, double dblUpper, double dblAccuracyOfConstraintsObjective)
        {
            //Возвращает True, если разность dblUpper - dblLower больше точности интерфейса для ограничений
            return (dblUpper - dblLower > dblAccuracyOfConstraintsObjective);
        }

        /// <summary>
        /// Returns "" when the range is wide enough, otherwise the parameter's string ID, so
        /// callers can collect the failing IDs.
        /// </summary>
        public static string CheckMinMaxLimitedToSmallChange(nmTaskInfo nmti, string sStringID, int iParamIndex, double dLower, double dUpper)
        {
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
        /// Shows an error box over the active form and returns false if any min/max-limited output
        /// or synthetic parameter has a range no wider than AccuracyOfConstraintsObjective. A null
        /// task also returns false, but with no message.
        /// </summary>
        public static bool CheckMinMaxLimitedToSmallChange(nmProjInfoCls projInfo, nmTaskInfo nmti)
        {
            if (nmti == null)
            {
                return false;
            }
            string sParamsList = "";
            // Output IDs come from the project, while synthetic IDs come from the parameter
            // itself, as in the loop below.
            foreach (nmOutTaskParamInfo pOut in nmti.OutParams)
            {
                if (pOut.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                {
                    string sParamName = CheckMinMaxLimitedToSmallChange(nmti, projInfo.GetStringID(pOut), nmti.OutParams.IndexOf(pOut), pOut.LimitBottom, pOut.LimitTop);
                    if (sParamName != "")
                    {
                        // Builds a comma-separated list such as "A, B" for the message.
                        if (sParamsList != "")
                        {
                            sParamsList += ", ";
                        }
                        sParamsList += sParamName;
                    }
                }
            }
            foreach (nmSyntheticTaskParamInfo pSyn in nmti.SyntheticParams)
            {
                if (pSyn.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                {
                    string sParamName = CheckMinMaxLimitedToSmallChange(nmti, pSyn.StringID, nmti.SyntheticParams.IndexOf(pSyn), pSyn.LimitBottom, pSyn.LimitTop);
                    if (sParamName != "")
                    {
                        if (sParamsList != "")
                        {
                            sParamsList += ", ";
                        }
                        sParamsList += sParamName;
                    }
                }
            }
            if (sParamsList == "")
            {
                return true;
            }
            nmMessageBox.Show(Form.ActiveForm, String.Format(nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeText, nmti.AccuracyOfConstraintsObjective.ToString(), sParamsList), nmMUISupport.nmTaskSettingCtlCheckMinMaxLimitedToSmallChangeCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// This boundary differs from the min/max check: the ID is reported only when the width is
        /// strictly less than AccuracyOfSolution, so a width exactly equal to it passes. With
        /// accuracy 0.01, limits 1.0 and 1.005 are reported.
        /// </summary>
        public static string CheckInputIndependentToSmallChange(nmTaskInfo nmti, string sStringID, double dLower, double dUpper)
        {
            //Возвращает sStringID, если разность dUpper - dLower меньше точности решения
            if (dUpper - dLower < nmti.AccuracyOfSolution)
            {
                return sStringID;
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Applies the width check to every independent input parameter. It shows one error box
        /// listing all the failing IDs and returns false, or returns true when none fail; a null
        /// task returns false.
        /// </summary>
        public static bool CheckInputIndependentTooSmallChange(nmProjInfoCls projInfo, nmTaskInfo nmti)
        {
            if (nmti == null)
            {
                return false;
            }
            string sParamsList = "";
            foreach (nmInTaskParamInfo pIn in nmti.InParams)
            {
                if (pIn.Type == nmInTaskParamType.Independent)
                {
                    string sParamName = CheckInputIndependentToSmallChange(nmti, projInfo.GetStringID(pIn), pIn.LimitBottom, pIn.LimitTop);
                    if (sParamName != "")
                    {
                        if (sParamsList != "")
                        {
                            sParamsList += ", ";
                        }
                        sParamsList += sParamName;
                    }
                }
            }
            if (sParamsList == "")
            {
                return true;
            }
            nmMessageBox.Show(Form.ActiveForm, String.Format(nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeText, nmti.AccuracyOfSolution.ToString(), sParamsList), nmMUISupport.nmTaskSettingCtlCheckInputIndependentToSmallChangeCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Resolves an ID through the project first, then through the task's synthetic parameters.
        /// If neither knows it, the result is null. Used to print loop chains.
        /// </summary>
        public static string ParamStringIdFromRefID(nmProjInfoCls projInfo, nmTaskInfo nmti, uint iRefID)
        {
            string sRefIDParamStringId = "";
            if (projInfo.TryGetStringID(iRefID, out sRefIDParamStringId))
            {
                return sRefIDParamStringId;
            }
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
        /// Pairs a parameter kind with its upper-cased ID prefix, so that upper-cased formula words
        /// can be matched by StartsWith.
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
        }


        /// <summary>
        /// Order matters: a formula word is tried against the input, then output, then synthetic
        /// prefix, and the first kind that resolves wins.
        /// </summary>
        protected static readonly nmTaskParamDesc[] g_cParamDescList = new nmTaskParamDesc[] {new nmTaskParamDesc(nmTaskParamType.In, nmSharedConst.nmParamIdPrefix.In.ToUpper()),
                                                                        new nmTaskParamDesc(nmTaskParamType.Out,nmSharedConst.nmParamIdPrefix.Out.ToUpper()),
                                                                        new nmTaskParamDesc(nmTaskParamType.Synthetic,nmSharedConst.nmParamIdPrefix.Synthetic.ToUpper())};

        /// <summary>
        /// Returns true whenever the word starts with the prefix, even if no parameter matches, in
        /// which case iParamIndex is -1. The caller treats that as an unknown-parameter error. A
        /// false result means only that the prefix did not match.
        /// </summary>
        protected static bool PPF_GetParamIndexFromStringID(nmProjInfoCls projInfo, nmTaskInfo nmti, nmTaskParamType tpt, string sWordUpper, string sParamPrefixUpper, out int iParamIndex)
        {
            iParamIndex = -1;

            if (sWordUpper.StartsWith(sParamPrefixUpper))
            {
                // The cache is keyed by the upper-cased word alone and also stores misses as -1,
                // so a repeated lookup skips the linear search.
                if (nmti._StringIDIndexCache.TryGetValue(sWordUpper, out iParamIndex))
                {
                    return true;
                }
                else
                {
                    iParamIndex = -1;
                }
                if (nmTaskParamType.In == tpt)
                {
                    for (int i = 0; i < nmti.InParams.Count; ++i)
                    {
                        if (projInfo.GetStringID(nmti.InParams.Item(i)) == sWordUpper)
                        {
                            iParamIndex = i;
                            break;
                        }
                    }
                }
                if (nmTaskParamType.Out == tpt)
                {
                    for (int i = 0; i < nmti.OutParams.Count; ++i)
                    {
                        if (projInfo.GetStringID(nmti.OutParams.Item(i)) == sWordUpper)
                        {
                            iParamIndex = i;
                            break;
                        }
                    }
                }
                if (nmTaskParamType.Synthetic == tpt)
                {
                    for (int i = 0; i < nmti.SyntheticParams.Count; ++i)
                    {
                        if (nmti.SyntheticParams.Item(i).StringID == sWordUpper)
                        {
                            iParamIndex = i;
                            break;
                        }
                    }
                }
                // TryAdd keeps the first stored value if the key was added meanwhile, and its
                // result is not checked.
                nmti._StringIDIndexCache.TryAdd(sWordUpper, iParamIndex);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps a task-local index to the ID of the project element behind it: RefID for inputs and
        /// outputs, the task's own ID for synthetic parameters.
        /// </summary>
        protected static uint PPF_GetTaskParamID(nmTaskInfo nmti, nmTaskParamType tpt, int iParamIndex)
        {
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
        /// Finds which kind and index a formula word names. A word with a known prefix that
        /// resolves to no parameter, or to an index beyond the collection, throws. When the formula
        /// being parsed belongs to an input parameter, a word resolving to an output or synthetic
        /// parameter throws too. Plain numbers and other words return false.
        /// </summary>
        protected static bool PPF_GetParamIndexFromStringID(nmProjInfoCls projInfo, nmTaskInfo nmti, nmTaskParamType tpt, string sWordUpper, out nmTaskParamType tptParamTypeFound, out int iParamIndexFound)
        {
            iParamIndexFound = -1;
            tptParamTypeFound = (nmTaskParamType)(-1);
            if (sWordUpper == null || sWordUpper.Length == 0)
            {
                return false;
            }
            foreach (nmTaskParamDesc desc in g_cParamDescList)
            {
                if (iParamIndexFound < 0)
                {
                    iParamIndexFound = -1;
                    if (PPF_GetParamIndexFromStringID(projInfo, nmti, desc.ParamType, sWordUpper, desc.PrefixIdUpper, out iParamIndexFound))
                    {
                        bool bError = iParamIndexFound < 0;
                        if (!bError)
                        {
                            if (nmTaskParamType.In == desc.ParamType)
                            {
                                bError = iParamIndexFound >= nmti.InParams.Count;
                            }
                            else if (nmTaskParamType.Out == desc.ParamType)
                            {
                                bError = iParamIndexFound >= nmti.OutParams.Count;
                            }
                            else
                            {
                                bError = iParamIndexFound >= nmti.SyntheticParams.Count;
                            }
                        }
                        if (bError)
                        {
                            throw new Exception(string.Format(nmMUISupport.csErrMsg_TaskParamFormula_ParamNotExists, sWordUpper));
                        }
                    }
                    // The loop runs only until the first kind that resolves, so a later descriptor
                    // is never tried once an index is found.
                    if (iParamIndexFound >= 0)
                    {
                        if (tpt == nmTaskParamType.In && desc.ParamType != nmTaskParamType.In)
                        {
                            throw new Exception(string.Format(nmMUISupport.csErrMsg_TaskParamFormula_InParamCannotCallOtherType, sWordUpper));
                        }
                        tptParamTypeFound = desc.ParamType;
                        break;
                    }
                }
            }
            return (iParamIndexFound >= 0);
        }

        /// <summary>
        /// Returns a non-zero ID with the formula for dependent inputs and for synthetic
        /// parameters, which the parser then expands recursively. Independent inputs and outputs
        /// return 0, which tells the parser to use the current value instead.
        /// </summary>
        protected static uint PPF_GetParamFormula(nmTaskInfo nmti, nmTaskParamType tpt, int iParamIndex, out string sFormula)
        {
            sFormula = null;

            if (tpt == nmTaskParamType.In)
            {
                nmInTaskParamInfo InPar = nmti.InParams.Item(iParamIndex);
                if (InPar.Type != nmInTaskParamType.Independent)
                {
                    sFormula = InPar.Formula;
                    return InPar.RefID;
                }
            }
            else if (nmTaskParamType.Synthetic == tpt)
            {
                nmSyntheticTaskParamInfo SynParam = nmti.SyntheticParams.Item(iParamIndex);
                sFormula = SynParam.Formula;
                return SynParam.ID;
            }
            return 0;
        }
        /// <summary>
        /// Throws if uiParamID is already on the expansion stack. Stack.ToArray lists the most
        /// recent item first, so reading it backwards prints the chain from the outermost formula
        /// inward. For example, pushes A then B and a new A give "A", linker, "B", linker, "A".
        /// </summary>
        protected static void PPF_CheckParamChain(nmProjInfoCls projInfo, nmTaskInfo nmti, Stack stkParamIDChain, uint uiParamID)
        {
            foreach (object ParamID in stkParamIDChain)
            {
                if ((uint)ParamID == uiParamID)
                {
                    string strChainInfo = "";
                    object[] arrChain = stkParamIDChain.ToArray();
                    for (int i = arrChain.Length - 1; i >= 0; --i)
                    {
                        uint ParOfChainID = (uint)arrChain[i];
                        strChainInfo += ParamStringIdFromRefID(projInfo, nmti, ParOfChainID) + nmMUISupport.csErrMsg_TaskParamFormula_LoopCallExists_Linker;
                    }
                    strChainInfo += ParamStringIdFromRefID(projInfo, nmti, uiParamID);
                    throw new Exception(string.Format(nmMUISupport.csErrMsg_TaskParamFormula_LoopCallExists, strChainInfo));
                }
            }
        }

        /// <summary>
        /// Formats one value by the file parameter's format type. Integer rounds with Math.Round's
        /// default to-even rule, so 2.5 gives "2" and 3.5 gives "4". Float and Exponential go
        /// through DoubleToStr. String yields "", which the caller turns into an error. A null
        /// value throws.
        /// </summary>
        protected static string PPF_ParamValueToStringByIndex(nmFileParamFormatType dataType, int iParamIndex, object[] arrParamValues)
        {
            object oPrmVal = arrParamValues[iParamIndex];
            if (oPrmVal == null)
            {
                throw new Exception("Parameter value is empty.");
            }
            string ret;
            switch (dataType)
            {
                case nmFileParamFormatType.Integer:
                    ret = ((int)(Math.Round(Convert.ToDouble(oPrmVal)))).ToString();
                    break;
                case nmFileParamFormatType.Float:
                case nmFileParamFormatType.Exponential:
                    ret = DoubleToStr(Convert.ToDouble(oPrmVal));
                    break;
                case nmFileParamFormatType.String:
                    return String.Empty;
                default:
                    throw new IndexOutOfRangeException("Invalid item for nmFileParamFormatType enum: " + ((int)dataType).ToString());
            }
            // Makes the text culture-neutral: a comma-separated "2,5" becomes "2.5" for the
            // evaluator.
            return ret.Replace(SystemNumberDecimalSeparator, ".");
        }

        /// <summary>
        /// Counts input file parameters over all models, skipping Transfer ones and
        /// String-formatted ones. GetInputParamProjectIndexByInputParamTaskIndex walks them in the
        /// same order.
        /// </summary>
        public static int GetInputParamsCount(nmProjInfoCls ProjInfo)
        {
            int cntCalcParams = 0;
            for (int i = 0; i < ProjInfo.Models.Count; ++i)
            {
                nmModelInfo m = ProjInfo.Models[i];
                for (int j = 0; j < m.InFiles.Count; ++j)
                {
                    nmDataFileInfo f = m.InFiles[j];
                    foreach (nmFileParamInfo p in f.Params)
                    {
                        if (p.Type != nmFileParamType.Transfer && p.Format.FormatType != nmFileParamFormatType.String)
                        {
                            cntCalcParams++;
                        }
                    }
                }
            }
            return cntCalcParams;
        }
        /// <summary>
        /// Counts every output file parameter of every model, with no filtering, in the order
        /// GetOutputParamProjectIndexByOutputParamTaskIndex uses.
        /// </summary>
        public static int GetOutputParamsCount(nmProjInfoCls ProjInfo)
        {
            int cntCalcParams = 0;
            for (int i = 0; i < ProjInfo.Models.Count; ++i)
            {
                nmModelInfo m = ProjInfo.Models[i];
                for (int j = 0; j < m.OutFiles.Count; ++j)
                {
                    nmDataFileInfo f = m.OutFiles[j];
                    cntCalcParams += f.Params.Count;
                }
            }
            return cntCalcParams;
        }
        /// <summary>
        /// Returns the position of the parameter with this ID among the inputs counted by
        /// GetInputParamsCount. Transfer and String parameters never match, even if their ID is
        /// equal. -1 if not found.
        /// </summary>
        public static int GetInputParamProjectIndexByInputParamTaskIndex(nmProjInfoCls ProjInfo, uint uiParamTaskRefID)
        {
            int ProjTaskIndex = 0;
            for (int i = 0; i < ProjInfo.Models.Count; ++i)
            {
                nmModelInfo m = ProjInfo.Models[i];
                for (int j = 0; j < m.InFiles.Count; ++j)
                {
                    nmDataFileInfo f = m.InFiles[j];
                    for (int k = 0; k < f.Params.Count; ++k)
                    {
                        nmFileParamInfo p = f.Params[k];
                        if (p.Type != nmFileParamType.Transfer && p.Format.FormatType != nmFileParamFormatType.String)
                        {
                            if (uiParamTaskRefID == p.ID)
                            {
                                return ProjTaskIndex;
                            }
                            ProjTaskIndex++;
                        }
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Same as the input version but over all output file parameters; -1 if none has the ID.
        /// </summary>
        public static int GetOutputParamProjectIndexByOutputParamTaskIndex(nmProjInfoCls ProjInfo, uint uiParamTaskRefID)
        {
            int ProjTaskIndex = 0;
            for (int i = 0; i < ProjInfo.Models.Count; ++i)
            {
                nmModelInfo m = ProjInfo.Models[i];
                for (int j = 0; j < m.OutFiles.Count; ++j)
                {
                    nmDataFileInfo f = m.OutFiles[j];
                    for (int k = 0; k < f.Params.Count; ++k)
                    {
                        nmFileParamInfo p = f.Params[k];
                        if (uiParamTaskRefID == p.ID)
                        {
                            return ProjTaskIndex;
                        }
                        ProjTaskIndex++;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Парсинг формул (стандартных форматов и его модификаций)
        /// Рекурсивная функция для возможности замены параметров
        /// </summary>
        /// <param name="projInfo">Параметр-объект проекта</param>
        /// <param name="nmti">Параметр-объект задачи</param>
        /// <param name="stkParamIDChain">Стэк параметров</param>
        /// <param name="uiParamID">Идентификатор параметра</param>
        /// <param name="tpt">Тип параметра</param>
        /// <param name="sFormula">Формула (парсинг по запчастям которой проходит и заменяет строковые ID на вычисленные формулы)</param>
        /// <param name="bCheckOnly">Только проверить формулу без расчета (он или false или true)</param>
        /// <param name="arrInParams"></param>
        /// <param name="arrOutParams"></param>
        /// <returns></returns>
        protected static string ParseParamFormula(nmProjInfoCls projInfo, nmTaskInfo nmti, Stack stkParamIDChain, uint uiParamID, nmTaskParamType tpt, string sFormula, bool bCheckOnly, object[] arrInParams, object[] arrOutParams)
        {
            // Because the check runs before the push, a formula that refers to itself is caught on
            // its first recursive call.
            PPF_CheckParamChain(projInfo, nmti, stkParamIDChain, uiParamID);//проверка на цикл (те что в стеке формул)
            stkParamIDChain.Push(uiParamID);//заталкивание параметра в стек для последующей проверки циклов

            string sRes = null;//результат - формула с подставленными значениями
            int iWordLength = 0; // счетчик длина строки перменных (обнуляется в случае разделителя)
            int iLastSegmentEnd = 0;//счетчик - позиция последнего обработанного символа в строке формулы
            // The loop runs one step past the end so that a word ending the formula is still
            // flushed at i == Length.
            for (int i = 0; i <= sFormula.Length; ++i)
            {
                // Any character outside this separator set extends the current word, so names,
                // numbers and function names all count as words; only recognised parameter words
                // are replaced.
                if (i == sFormula.Length || "^=+-*/ ().,;".IndexOf(sFormula[i]) >= 0)//нашли разделитель
                {
                    string sNamePlaceholder = null; // нашли переменную разделенную паттернами
                    if (iWordLength > 0)
                    {
                        int iParamIndex;//нашли искомый параметр индексу
                        nmTaskParamType ptt;//тип параметра где нашли переменную
                        string sParamFormula;//формула
                        string sWordUpper = sFormula.Substring(i - iWordLength, iWordLength).ToUpper();//нашли переменную
                        if (PPF_GetParamIndexFromStringID(projInfo, nmti, tpt, sWordUpper, out ptt, out iParamIndex))//попытка найти параметр задачи с данным строковым ID
                        {
                            // A non-zero ID means a formula exists, and its expansion replaces the
                            // word, so values are substituted at every level of nesting.
                            uint uiParID = PPF_GetParamFormula(nmti, ptt, iParamIndex, out sParamFormula);
                            if (uiParID != 0)
                            {
                                //Загоняем параметры из формул в рекурсивную функцию, как формула подлежащая замене
                                sNamePlaceholder = ParseParamFormula(projInfo, nmti, stkParamIDChain, uiParID, ptt, sParamFormula, bCheckOnly, arrInParams, arrOutParams);//записали отпарсенную формулу (пример перменная - Pasg, формула - NaSn_of_sers+NaNm_of_sers, отпарсенный результат - 4.59E+9+1.88E+7)
                            }
                            else
                                if (false == bCheckOnly)
                                {
                                    //Не нашли формулу - просто берем значения из массива!
                                    uint uiPrjPLID = PPF_GetTaskParamID(nmti, ptt, iParamIndex);
                                    nmFileParamInfo p;
                                    // Caches the project file parameter by element ID on the task,
                                    // so its format is looked up once per ID across calls.
                                    if (!nmti._synParamsCache.TryGetValue(uiPrjPLID, out p))
                                    {
                                        p = (nmFileParamInfo)projInfo.ElemFromID(uiPrjPLID);
                                        nmti._synParamsCache.TryAdd(uiPrjPLID, p);
                                    }
                                    // The value is read at the task-local index from the input or
                                    // output array, so those arrays must be in task parameter
                                    // order. A null array throws here.
                                    sNamePlaceholder = PPF_ParamValueToStringByIndex(p.Format.FormatType, iParamIndex, (ptt == nmTaskParamType.In ? arrInParams : arrOutParams));
                                    if (String.IsNullOrEmpty(sNamePlaceholder))
                                    {
                                        throw new Exception(String.Format(nmMUISupport.nmMathParserUIStringParamErr, sWordUpper));
                                    }
                                }
                        }
                        // A word that is still unresolved gets one more chance: the loop iterator
                        // word "I", valid only when the formula's owner ID is not found among the
                        // synthetic parameters and maps to a Loop model.
                        if (sNamePlaceholder == null)
                        {
                            nmSyntheticTaskParamInfo prm = nmti.SyntheticParams.Item(uiParamID);
                            if (prm == null)
                            {
                                nmModelInfo mdl = projInfo.IdToModel(uiParamID);
                                if (mdl != null)
                                {
                                    if (nmModelTypeGuides.Loop == mdl.ModelTypeGuid)
                                    {
                                        if ("I" == sWordUpper)
                                        {
                                            int ii = nmti.InParams.IndexOf(nmti.InParams.Item(mdl.LoopIteratorParam.ID));
                                            // The iterator input is cast to double and truncated
                                            // to int, so 3.0 gives "3". In check-only mode there
                                            // is no value and the word stays as written.
                                            if (false == bCheckOnly)
                                                sNamePlaceholder = ((int)((double)arrInParams[ii])).ToString();
                                        }
                                    }
                                }
                            }
                        }
                        if (sNamePlaceholder != null)
                        {
                            // Wraps substituted text that contains an operator so precedence
                            // survives: "a+b" placed into "2*X" becomes "2*(a+b)", and a value
                            // "-1" becomes "(-1)".
                            if (sNamePlaceholder.IndexOfAny("^=+-*/".ToCharArray()) >= 0)
                            {
                                sNamePlaceholder = "(" + sNamePlaceholder + ")";
                            }
                            // Copies the untouched text since the last substitution, then the
                            // placeholder. For "X1+3" with X1 worth 2.5, this first gives "2.5".
                            // Unresolved words are left in place and copied later as part of that
                            // text.
                            sRes += sFormula.Substring(iLastSegmentEnd, i - iWordLength - iLastSegmentEnd) + sNamePlaceholder;
                            iLastSegmentEnd = i;
                        }
                        iWordLength = 0;
                    }
                }
                else
                {
                    iWordLength++;
                }
            }
            if (iLastSegmentEnd < sFormula.Length)
            {
                // Appends the tail, finishing the example as "2.5+3". sRes starts null, so a
                // formula with no substitutions is returned as a copy of itself, and an empty
                // formula returns null.
                sRes += sFormula.Substring(iLastSegmentEnd, sFormula.Length - iLastSegmentEnd);
            }
            // The pop matches the push above, so sibling words may use the same parameter without
            // being taken for a loop. An exception skips the pop, but every public entry point
            // creates a fresh stack.
            stkParamIDChain.Pop();
            return sRes;
        }

        /// <summary>
        /// Fills in values with a new loop-detection stack. Use the typed overloads below to pass
        /// the right ID, kind and formula for a parameter.
        /// </summary>
        public static string FillParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, uint uiParamID, nmTaskParamType tpt, string sFormula, object[] arrInParams, object[] arrOutParams)
        {
            var stkParamIDChain = new Stack();
            string sFilledFormula = ParseParamFormula(ProjInfo, nmti, stkParamIDChain, uiParamID, tpt, sFormula, false, arrInParams, arrOutParams);
            return sFilledFormula;
        }

        public static string FillParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmInTaskParamInfo p, object[] arrInParams)
        {
            return FillParamFormula(ProjInfo, nmti, p.RefID, nmTaskParamType.In, p.Formula, arrInParams, null);
        }

        public static string FillParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmSyntheticTaskParamInfo p, object[] arrInParams, object[] arrOutParams)
        {
            return FillParamFormula(ProjInfo, nmti, p.ID, nmTaskParamType.Synthetic, p.Formula, arrInParams, arrOutParams);
        }

        /// <summary>
        /// Runs the full parse without values. Unknown names, forbidden cross-type references and
        /// loops still throw, while leaf values are not read.
        /// </summary>
        public static void CheckParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, uint uiParamID, nmTaskParamType tpt, string sFormula)
        {
            var stkParamIDChain = new Stack();
            ParseParamFormula(ProjInfo, nmti, stkParamIDChain, uiParamID, tpt, sFormula, true, null, null);
        }

        /// <summary>
        /// Independent inputs have no formula to check and are skipped.
        /// </summary>
        public static void CheckParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmInTaskParamInfo p)
        {
            if (p.Type != nmInTaskParamType.Independent)
            {
                CheckParamFormula(ProjInfo, nmti, p.RefID, nmTaskParamType.In, p.Formula);
            }
        }

        public static void CheckParamFormula(nmProjInfoCls ProjInfo, nmTaskInfo nmti, nmSyntheticTaskParamInfo p)
        {
            CheckParamFormula(ProjInfo, nmti, p.ID, nmTaskParamType.Synthetic, p.Formula);
        }

        /// <summary>
        /// Checks every input parameter with a non-empty formula, whatever its type, and then every
        /// synthetic parameter. On the first failure it shows a message naming that parameter with
        /// the exception text and returns false.
        /// </summary>
        public static bool CheckAllParamsFormula(Control ctrl, nmProjInfoCls ProjInfo, nmTaskInfo nmti)
        {
            nmInTaskParamInfo pInCheck = null;
            try
            {
                foreach (nmInTaskParamInfo pTmp in nmti.InParams)
                {
                    if (pTmp.Formula != null && pTmp.Formula.Length > 0)
                    {
                        // Remembered before the check so the catch block can name the parameter
                        // that failed.
                        pInCheck = pTmp;
                        CheckParamFormula(ProjInfo, nmti, pTmp.RefID, nmTaskParamType.In, pTmp.Formula);
                    }
                }
            }
            catch (Exception e)
            {
                nmMessageBox.Show(ctrl, String.Format(nmMUISupport.nmTaskSettingCtlnmmps_InputParam_OnBoundChangedEventErrorText, ProjInfo.IdToFileParamName(pInCheck.RefID), e.Message), nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            nmSyntheticTaskParamInfo pSynCheck = null;
            try
            {
                foreach (nmSyntheticTaskParamInfo pTmp in nmti.SyntheticParams)
                {
                    if (pTmp.Formula != null && pTmp.Formula.Length > 0)
                    {
                        pSynCheck = pTmp;
                        CheckParamFormula(ProjInfo, nmti, pTmp.ID, nmTaskParamType.Synthetic, pTmp.Formula);
                    }
                }
            }
            catch (Exception e)
            {
                nmMessageBox.Show(ctrl, String.Format(nmMUISupport.nmTaskSettingCtlnmmps_SyntheticParam_OnBoundChangedEventErrorText, pSynCheck.Name, e.Message), nmMUISupport.nmTaskSettingCtlnmmps_OnBoundChangedEventErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Null arrays count as empty, and null elements compare as "". ["a", null] against ["a",
        /// ""] needs no update, while any length change does.
        /// </summary>
        public static bool CheckNameArrayUpdateNeed(System.Array arrNameOld, System.Array arrNameNew)
        {
            int iNewLen = arrNameNew != null ? arrNameNew.Length : 0;
            int iOldLen = arrNameOld != null ? arrNameOld.Length : 0;

            if (iNewLen != iOldLen)
            {
                return true;
            }
            if (iNewLen == 0)
            {
                return false;
            }
            for (int i = 0; i < iOldLen; ++i)
            {
                // Elements are compared by their ToString text, so equal-looking values of
                // different types count as unchanged.
                string sOldVal = arrNameOld.GetValue(i) == null ? "" : arrNameOld.GetValue(i).ToString();
                string sNewVal = arrNameNew.GetValue(i) == null ? "" : arrNameNew.GetValue(i).ToString();
                if (!sOldVal.Equals(sNewVal.ToString()))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
