using System;
using System.Text;

namespace nmThreadCore
{
    public partial class nmThreadCoreCls
    {
#if false // repeat of nmThreadCore.DelegatesAndTypes.cs
        private partial class FormulaNode
        {
            /// <summary>
            /// Works out the arithmetic on each side of the logical operators, or failing those, of
            /// the first comparison operator. The operators stay as text, so the result is still a
            /// condition formula.
            /// </summary>
            public string Simplify()
            {
                string replacedVal = "";
                if (Nodes.Count == 0)
                    replacedVal = _formula;
                else
                {
                    // Each child node's text is overwritten with 'X' of the same length. Operators
                    // inside a child are then not found, and positions in replacedVal still match
                    // those in _formula.
                    int iStart = 0;
                    foreach (FormulaNode fn in Nodes)
                    {
                        replacedVal = replacedVal + _formula.Substring(iStart, fn.Start - iStart) +
                            new string('X', fn.Len);
                        iStart = fn.Start + fn.Len;
                    }

                    if (iStart > 0)
                        replacedVal = replacedVal + _formula.Substring(iStart, _formula.Length - iStart);
                }

                // Lowercasing lets "AND" and "Or" match the same as "and" and "or".
                replacedVal = replacedVal.ToLower();
                System.Globalization.NumberFormatInfo nfi =
                    new System.Globalization.CultureInfo(
                    System.Globalization.CultureInfo.CurrentCulture.LCID, false).NumberFormat;
                // The pieces are cut from formula using positions found in replacedVal. The two
                // strings must keep the same length, which holds while the decimal separator is
                // one character.
                string formula = _formula.Replace(nfi.NumberDecimalSeparator, ".");

                System.Collections.Generic.SortedDictionary<int, string> indexes =
                    new System.Collections.Generic.SortedDictionary<int, string>();
                // Logical operators take priority. When any is present, comparisons are left
                // inside the pieces between them.
                IndexesOf(replacedVal, "and", indexes);
                IndexesOf(replacedVal, "&&", indexes);
                IndexesOf(replacedVal, "or", indexes);
                IndexesOf(replacedVal, "||", indexes);

                if (indexes.Count > 0)
                {
                    int iPrevEnd = 0;
                    StringBuilder sb = new StringBuilder();
                    // SortedDictionary gives the operators in order of position, so the pieces
                    // come out left to right. For example, "a+1 and b" gives {4:"and"}, and "a+1 "
                    // and " b" are calculated separately.
                    foreach (System.Collections.Generic.KeyValuePair<int, string> kvp in indexes)
                    {
                        sb.Append(CaclulateFormula(formula.Substring(iPrevEnd, kvp.Key - iPrevEnd)) +
                            " " + kvp.Value + " ");
                        iPrevEnd = kvp.Key + kvp.Value.Length;
                    }

                    return sb.ToString() + CaclulateFormula(formula.Substring(iPrevEnd));
                }
                else
                {
                    // The order of the calls matters. A match overlapping an earlier one is
                    // skipped, so "<=" must come before "<" and "=", and "==" before "=".
                    indexes = new System.Collections.Generic.SortedDictionary<int, string>();
                    IndexesOf(replacedVal, "==", indexes);
                    IndexesOf(replacedVal, "!=", indexes);
                    IndexesOf(replacedVal, "<>", indexes);
                    IndexesOf(replacedVal, "<=", indexes);
                    IndexesOf(replacedVal, ">=", indexes);
                    IndexesOf(replacedVal, "=", indexes);
                    IndexesOf(replacedVal, "<", indexes);
                    IndexesOf(replacedVal, ">", indexes);
                    if (indexes.Count > 0)
                    {
                        // Only the leftmost comparison splits the formula. Any later one stays in
                        // the right-hand text. For "x+1<=2", "<=" is found at 3, and the "=" at 4
                        // is skipped.
                        int iIndex = System.Linq.Enumerable.ToList(indexes.Keys)[0];
                        return CaclulateFormula(formula.Substring(0, iIndex)) +
                            " " + indexes[iIndex] + " " +
                            CaclulateFormula(formula.Substring(iIndex + indexes[iIndex].Length));
                    }
                }

                // Reached only when no operator is found. The formula is then returned unchanged,
                // with no calculation.
                return _formula;
            }

            /// <summary>
            /// A failed parse gives the text "ERROR" in place of a number. Output uses the current
            /// culture, so its decimal separator returns to the local one.
            /// </summary>
            private string CaclulateFormula(string formula)
            {
                bool error = false;
                double calculatedValue = _mathParser.ParseExpression(formula, ref error);
                if (!error)
                    return nmShared.nmVariantHelper.ToString(calculatedValue,
                        System.Globalization.CultureInfo.CurrentCulture);
                else
                    return "ERROR";
            }

            /// <summary>
            /// Adds to elems each occurrence of word that overlaps none of the matches already in
            /// elems.
            /// </summary>
            static private void IndexesOf(string s, string word, System.Collections.Generic.SortedDictionary<int, string> elems)
            {
                // Each position covered by an earlier match holds that match's start. Free
                // positions hold -1.
                System.Collections.Generic.List<int> iCheck = new System.Collections.Generic.List<int>(new int[s.Length]);
                for (int i = 0; i < iCheck.Count; i++)
                    iCheck[i] = -1;

                foreach (System.Collections.Generic.KeyValuePair<int, string> elem in elems)
                    for (int i = elem.Key; i < elem.Key + elem.Value.Length; i++)
                        iCheck[i] = elem.Key;

                int index = 0;
                while (true)
                {
                    index = s.IndexOf(word, index);
                    if (index < 0)
                        break;

                    int i = 0;
                    for (; i < word.Length; i++)
                        if (iCheck[index + i] >= 0)
                            break;

                    if (i == word.Length && (!char.IsLetter(word[0]) ||
                        (!IsNamePart(s, index - 1) && !IsNamePart(s, index + word.Length))))
                        elems.Add(index, word);

                    // Jumping past the whole word means a word's own occurrences never overlap.
                    index += word.Length;
                }
            }

            static private bool IsNamePart(string s, int i)
            {
                return i >= 0 && i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_');
            }
        }

        [Serializable]
        public class iosoMatchingResultCalcPoint
        {
            public nmProjInfo.nmCalcProtocolPoint cpp;
            public int CoreNumber;
        }

        protected enum RvgrType
        {
            rtNone,
            rtPartRemove,
            rtRevize /* пересчёт */
        };
#endif
    }

#if false // repeat of nmThreadCore.DelegatesAndTypes.cs
    public enum TerminateAllModelsReasons
    {
        StopComputation,
        TermForRestart,
        Abnormal,
    };

    public enum ConfirmAbnormalPointRetVals
    {
        Yes, No, Retry
    }

    [Serializable()]
    public enum nmCalcType
    {
        None,
        Param,
        Task,
    }

    public delegate void nmCoreEventHandler_BeforeCreateOptimizerInFile(object sender);
    public delegate void nmCoreEventHandler_AfterCreateOptimizerInFile(object sender);
    public delegate void nmCoreEventHandler_OnLoadOptimizerOutFile(object sender, int iOptimizerStatus,
        int iEndedIter, int iParetoCurCount);
    public delegate ConfirmAbnormalPointRetVals nmCoreEventHandler_ConfirmAbnormalPoint(object sender,
        ref nmProjInfo.nmCrashInfo ci, System.Collections.Generic.Dictionary<string, string> logs,
        string ip, int elapsedSeconds);
    public delegate void nmCoreEventHandler_OnNetworkErrorBreak(object sender, int iModelID,
        int iErrCode, string sErrStr);
    public delegate void nmCoreEventHandler_OnStartRevorg(object sender);
    public delegate void nmCoreEventHandler_BeforeLoadRevorgRezFile(object sender);
    public delegate void nmCoreEventHandler_AfterLoadRevorgRezFile(object sender);
    public delegate void nmCoreEventHandler_OnParamProtocolUpdate(object sender, object objCalcProtocolPoint,
        string currentPointTmpSafeFilesDir);
    public delegate void nmCoreEventHandler_OnTaskProtocolUpdate(object sender);
    public delegate void nmCoreEventHandler_OnTerminateAllModels(object sender, TerminateAllModelsReasons reason);
    public delegate void nmCoreEventHandler_BeforeParamCalculation(object sender);
    public delegate void nmCoreEventHandler_BeforeRunModels(object sender, nmCalcType enmCalcType,
       int iCallNum, int optimRetPointCount, ref bool bCancel);
    public delegate void nmCoreEventHandler_OnRunModel(object sender, int iModelID, object additionalInfo);
    public delegate void nmCoreEventHandler_AfterRunModels(object sender);
    public delegate void nmCoreEventHandler_BeforeBreakCalculation(object sender, bool bSilent, ref bool bCancel);
    public delegate void nmCoreEventHandler_AfterBreakCalculation(object sender, bool bSilent);
    public delegate void nmCoreEventHandler_OnCoresStartStopStatusChange(object sender,
        int iPercent, string sMessage, string sCaption, bool bSetEndLine);
    public delegate void nmCoreEventHandler_RecommendedPointsUpdate(object sender, nmProjInfo.nmProtocolPoint[] points);
    public delegate void nmCoreEventHandler_Finished(object sender);
    public delegate void nmCoreEventHandler_OnContinueCalculation(object sender);
    public delegate void nmCoreEventHandler_OnTaskModify(object sender);
    public delegate void nmCoreEventHandler_OnInitModel(object sender, int iModelID, object additionalInfo);
    public delegate void nmCoreEventHandler_OnCalcModel(object sender, int iModelID);
    public delegate void nmCoreEventHandler_BeforeCheckPing(object sender);
    public delegate void nmCoreEventHandler_AfterCheckPing(object sender);
    public delegate bool nmCoreEventHandler_OnModelAllInParamsPresent(object sender, uint uiModelID);
    public delegate bool nmCoreEventHandler_OnCheckCalcModuleVersions(object sender, OnCheckCalcModuleVersionsEventArgs e);

    /// <summary>
    /// The sign shows the direction of the difference and the size shows its level, minor 1 or
    /// major 2.
    /// </summary>
    public enum nmVersionCheckResult
    {
        Equal = 0,
        MinorMore = 1,
        MajorMore = 2,
        MinorLess = -1,
        MajorLess = -2
    }

    public delegate ConfirmAbnormalPointRetVals nmThreadCoreEventHandler_OnDialogConfirmAbnormalPoint(
        object sender, int errorCode, string caption, string message, string modelName, string fileName,
        string paramName, string refPoint, string taskInfo, System.Collections.Generic.Dictionary<string, string> logs,
        string ip, int elapsedSeconds);
    public delegate System.Windows.Forms.DialogResult nmThreadCoreEventHandler_OnShowMessageBox(object sender,
        string message, string caption, System.Windows.Forms.MessageBoxButtons button,
        System.Windows.Forms.MessageBoxIcon icon);
    public delegate void nmThreadCoreEventHandler_BreakCalculation(object sender);
    public delegate bool nmCoreEventHandler_OnServerTimeout(object sender, nmServerTimeoutWaiting stwController);
    public delegate void nmServerTimeoutWaitingEventHandler_OnServerTimeout(object sender);
#endif
}
