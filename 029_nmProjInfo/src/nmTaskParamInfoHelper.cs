/*
 * Builds HTML or plain-text tooltip strings for task parameters: bounds written as lower<ID<upper,
 * dependency formulas and enumerated values. The TaskParamToolTipText overloads decide, per kind
 * of parameter, what to show. They pass bounds to BoundsToString, which first validates them with
 * BoundsCheck. A failed check shows an error box and yields null, which callers turn into an empty
 * string or drop.
 */
using System;
using iosoLog;
using nmOptimizerLib;
using nmWinControls;
using nmMUI;

namespace nmProjInfo
{
    public class nmTaskParamInfoHelper
    {
        /// <summary>
        /// Convenience overload that reports invalid bounds to the user.
        /// </summary>
        static public bool BoundsCheck(object objLower, object objUpper, nmTaskParamLimitType tpltLimitType) { return BoundsCheck(objLower, objUpper, tpltLimitType, true); }
        static public bool BoundsCheck(object objLower, object objUpper, nmTaskParamLimitType tpltLimitType, bool bShowError)
        {
            // Only the exact MinMaxLimited value is checked; any other limit type passes. For
            // example, lower 5 and upper 3 fail under MinMaxLimited, while MinLimited accepts
            // them.
            bool bRes = (tpltLimitType != nmTaskParamLimitType.MinMaxLimited) ||
                (Convert.ToDouble(objLower) <= Convert.ToDouble(objUpper));
            if (!bRes && bShowError)
                nmMessageBox.Show(System.Windows.Forms.Form.ActiveForm, nmMUISupport.nmMathParserUIUpperBorderLessLower,
                    nmMUISupport.nmMathParserUIBoundErrCaption, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            return bRes;
        }
        static public string BoundsToString(string sVarID, object objLower, object objUpper, nmTaskParamLimitType tpltLimitType, bool isHtml = true)
        {
            // A negative limit type yields an empty string without validating the bounds.
            if (tpltLimitType < 0)
                return "";
            // Returning null rather than an empty string lets callers tell invalid bounds apart
            // from an unlimited parameter.
            if (!BoundsCheck(objLower, objUpper, tpltLimitType)) return null;
            string sBrackL, sBrackR;
            // Both sides use the same less-than sign, so the text always reads lower<ID<upper.
            if (isHtml) { sBrackL = "&lt"; sBrackR = sBrackL; }
            else { sBrackL = "<"; sBrackR = sBrackL;}
            string sRes = "";
            if ((tpltLimitType != nmTaskParamLimitType.NotLimited))
            {
                if ((tpltLimitType & nmTaskParamLimitType.MinLimited) != 0)
                    sRes = Convert.ToString(objLower) + sBrackL;
                else if (isHtml) sRes = GetSpaceString(Convert.ToString(objUpper) + sBrackL);
                sRes += sVarID;
                if ((tpltLimitType & nmTaskParamLimitType.MaxLimited) != 0)
                    sRes += sBrackR + Convert.ToString(objUpper);
                else if (isHtml) sRes += GetSpaceString(sBrackR + Convert.ToString(objLower));
            }
            return sRes;
        }
        static private string GetSpaceString(string sStr)
        {
            // Wraps the text in a white font tag; only the HTML output uses it.
            return "<font color=\"#FFFFFF\">" + sStr + "</font>";
        }
        static public string TaskParamToolTipText(nmProjInfoCls projInfo, nmTaskInfo nmti, nmInTaskParamInfo nmitpi)
        {
            int nItem = nmti.InParams.IndexOf(nmitpi);
            string sVarID = projInfo.GetStringID(nmitpi);
            string sText = "";
            // Dependent parameters show their formula instead of bounds, for example "x = a+b".
            if (nmInTaskParamType.Dependent == nmitpi.Type)
                return (sVarID+ " = " + nmitpi.Formula);
            else
            {
                if (!nmitpi.IsEnum)
                    sText = BoundsToString(sVarID, (object)nmitpi.LimitBottom, (object)nmitpi.LimitTop, nmTaskParamLimitType.MinMaxLimited);
                else sText = EnumToString(nmitpi.dArrEnumVals);
            }
            return sText;
        }
        static public string EnumToString(double[] darrEnum)
        {
            if (darrEnum == null || darrEnum.Length == 0)
                return "";
            string res = "";
            for(int i = 0; i<darrEnum.Length; i++)
                res += ((i + 1) < darrEnum.Length ? darrEnum[i].ToString() + "," : darrEnum[i].ToString());
            return res;
        }
        static public string TaskParamToolTipText(nmProjInfoCls projInfo, nmTaskInfo nmti, nmOutTaskParamInfo nmotpi, bool bShowBounds, bool bShowObject)
        { return TaskParamToolTipText(projInfo, nmti, nmotpi, bShowBounds, bShowObject, nmotpi.LimitType); }
        static public string TaskParamToolTipText(nmProjInfoCls projInfo, nmTaskInfo nmti, nmOutTaskParamInfo nmotpi, bool bShowBounds, bool bShowObject, nmOutTaskParamLimitType limitType)
        {
            int nItem = nmti.OutParams.IndexOf(nmotpi);
            string sVarID = projInfo.GetStringID(nmotpi);
            string sRes;
            if (!bShowObject)
            {
                // NotLimited is tested on the parameter's own LimitType, while BoundsToString
                // receives the limitType argument. With bounds hidden, the result is empty.
                sRes = bShowBounds ? (nmotpi.LimitType == nmOutTaskParamLimitType.NotLimited) ?
                    sVarID : BoundsToString(sVarID, (object)nmotpi.LimitBottom, (object)nmotpi.LimitTop, (nmTaskParamLimitType)limitType) : "";
                // Invalid bounds produce an empty tooltip rather than null.
                if (sRes == null) return "";
            }
            else sRes = nmotpi.Type.ToString() + "<br>";
            return sRes;
        }
        static public string TaskParamToolTipText(nmTaskInfo nmti, nmSyntheticTaskParamInfo nmstpi, bool bShowBounds, bool bShowObject)
        {
            int nItem = nmti.SyntheticParams.IndexOf(nmstpi);
            string sStringID = nmstpi.StringID;
            // If BoundsToString returns null, string concatenation treats it as empty, so only the
            // formula and type lines remain.
            return sStringID + " = " + nmstpi.Formula + "<br>" +
                  (bShowObject ? nmstpi.Type.ToString() + "<br>" : "") +
                  (bShowBounds ? (nmstpi.LimitType == nmSyntheticTaskParamLimitType.Unlimited) ? "" :
                    BoundsToString(sStringID, (object)nmstpi.LimitBottom, (object)nmstpi.LimitTop, (nmTaskParamLimitType)nmstpi.LimitType) : "");
        }
    }
}
