using System;
using System.Windows.Forms;
using nmProjInfo;  // от nmProjInfo.dll

namespace nmTaskSetting
{
    // класс для поддержки отображения всплывающих подсказок с информацией о заданиях
    public class nmTaskParamToolTipHelper
    {
        public nmTaskParamToolTipHelper()
        {
        }

        //проверка наличия значащих пределов
        public static bool BoundsCheck(
            Object objLower, Object objUpper,
            nmTaskParamLimitType tpltLimitType)
        {  // общая функция проверки
            return nmTaskInfo.BoundsCheck(objLower, objUpper, tpltLimitType);
        }

        //проверка наличия значащих пределов
        public static bool BoundsCheck(
                        Object objLower, Object objUpper,
                        nmTaskParamLimitType tpltLimitType,
                        bool bShowError)
        {  // общая функция проверки с возможностью отображения сообщения об ошибке
            return nmTaskInfo.BoundsCheck(objLower, objUpper, tpltLimitType, bShowError);
        }

        // возвращает строковое представление одной пары пределов
        public static String BoundsToString(
                                String sVarID, Object objLower,
                                Object objUpper, nmTaskParamLimitType tpltLimitType, Control wndOwner)
        {
            return nmTaskInfo.BoundsToString(sVarID, objLower, objUpper, tpltLimitType, wndOwner);
        }

        public static String PrepareTextForHTML(String sInputStr)
        {
            // Each bracket becomes an entity without a closing semicolon ("&lt", not "&lt;"), so
            // "a<b" turns into "a&ltb". Both replacements run before the CRLF step, so the "<br>"
            // tags added last are not escaped.
            sInputStr = sInputStr.Replace("<", "&lt");
            sInputStr = sInputStr.Replace(">", "&gt");
            // Strips the localized dependent/independent type labels wherever they occur in the
            // text. The empty-string result relies on these two constants being non-empty.
            sInputStr = sInputStr.Replace(nmMUI.nmMUISupport.cs_nmInTaskParamType_Dependent, "");
            sInputStr = sInputStr.Replace(nmMUI.nmMUISupport.cs_nmInTaskParamType_Independent, "");
            // This runs last so the inserted "<br>" is not turned into "&ltbr&gt". A lone "\n" is
            // left unchanged.
            return sInputStr.Replace("\r\n", "<br>");
        }

        /// <summary>
        /// Defaults: the description is cut to 128 characters and a CRLF is added at the end.
        /// </summary>
        public static String GetTaskParamDesc(nmProjInfoCls projInfo, uint refID, int maxLen = 128, bool needCrLfToEnd = true)
        {
            return nmTaskInfo.GetParamDesc(projInfo, refID, maxLen, needCrLfToEnd);
        }

        // возвращает всплывающую подсказку для входного параметра задания 
        protected static String TaskParamToolTipText(
                        nmProjInfoCls projInfo, nmTaskInfo nmti, nmInTaskParamInfo nmitpi, Control wndOwner)
        {
            String sParamIDStr = projInfo.GetStringID(nmitpi);
            String sParamDesc = GetTaskParamDesc(projInfo, nmitpi.RefID);

            // Enumerated inputs show their value list instead of a formula or bounds. The type
            // line comes first, and the description always goes last.
            if (nmitpi.IsEnum)
            {
                return nmProjInfo.nmEnumHelper.StringFromInTaskParamType(nmitpi.Type) + "\r\n" +
                       nmTaskParamInfoHelper.EnumToString(nmitpi.dArrEnumVals) + sParamDesc;
            }
            else
                return
                    nmProjInfo.nmEnumHelper.StringFromInTaskParamType(nmitpi.Type) + "\r\n" +
                    ((nmInTaskParamType.NMITPT_DEPENDENT == nmitpi.Type) ?
                       sParamIDStr + " = " + nmitpi.Formula :
                       BoundsToString(sParamIDStr,
                                      nmitpi.LimitBottom,
                                      nmitpi.LimitTop, nmTaskParamLimitType.NMTPLT_BOTH, wndOwner)
                    ) +
                    sParamDesc;
        }

        // возвращает всплывающую подсказку для выходного параметра задания
        protected static String TaskParamToolTipText(
                            nmProjInfoCls projInfo, nmOutTaskParamInfo p, Control wndOwner)
        {
            // A null project or parameter gives an empty tooltip instead of throwing. The
            // enumerated-input overload above has no such check.
            if (projInfo == null || p == null)
                return "";
            return nmTaskInfo.ParamToolTipText(projInfo, p, wndOwner);
        }

        // возвращает всплывающую подсказку для синтетического параметра задания
        protected static String TaskParamToolTipText(
                            nmSyntheticTaskParamInfo p, Control wndOwner)
        {
            if (p == null)
                return "";
            return nmTaskInfo.ParamToolTipText(p, wndOwner);
        }

        // возвращает всплывающую подсказку для сквозного входного параметра задания 
        public static String TaskParamToolTipText(
                    nmProjInfoCls projInfo, nmTaskInfo p, int iThroughParamIndex, Control wndOwner)
        {
            if (projInfo == null || p == null)
                return "";
            return p.ParamToolTipText(projInfo, iThroughParamIndex, wndOwner);
        }

    }
}
