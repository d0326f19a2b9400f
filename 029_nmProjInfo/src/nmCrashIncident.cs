/*
 * Models one recorded crash and formats it for display, with a link to its crash-point description
 * kept as an index into the active project's crash list. ApplyTo copies an incident's state into
 * an existing object. The MakeAbnormalMessage overloads all funnel into the string-based version,
 * which builds a tab-separated, multi-row text. MakeAbnormalCaption picks a caption from an
 * explicit caption or from the numeric error code. Both instance helpers read the description
 * through Info, so they depend on the active project at the moment of the call.
 */
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    [Serializable]
    public class nmCrashIncident
    {
        public int InfoIndex = -1; //id записи из inInfo в текущем (при определении массива ошибок) или ActiveProj (при просмотре подробностей об ошибке) проекте

        /// <summary>
        /// Resolves the index against whatever project is active now, not the project the incident
        /// came from. It returns null for a negative index or no active project, and Item also logs
        /// and returns null when the index is out of range.
        /// </summary>
        public nmCrashInfo Info
        {
            get
            {
                if (InfoIndex < 0 || nmProjInfoCls.ActiveProject == null)
                {
                    return null;
                }

                return nmProjInfoCls.ActiveProject.CrashInfoSettings.InfoList.Item(InfoIndex);
            }
        }

        public string IP = null;

        public Dictionary<string, string> Logs = null;

        public int      ElapsedSeconds = -1;
        public DateTime FailureTime    = new DateTime(0);

        /// <summary>
        /// Scalars are copied by value. The target's existing Logs dictionary is reused (cleared,
        /// then refilled), so anything already holding that instance sees the new contents.
        /// </summary>
        public void ApplyTo(nmCrashIncident target)
        {
            target.InfoIndex      = this.InfoIndex;
            target.IP             = this.IP;
            target.ElapsedSeconds = this.ElapsedSeconds;
            target.FailureTime    = this.FailureTime;

            // Logs rules: if the target has a dictionary and the source has none, the target
            // becomes null. If both are null, the target ends up with a new empty dictionary,
            // because the else branch still allocates one.
            if (target.Logs != null && this.Logs == null)
            {
                target.Logs = null;
            }
            else
            {
                if (target.Logs == null)
                {
                    target.Logs = new Dictionary<string, string>();
                }
                else
                {
                    target.Logs.Clear();
                }

                if (this.Logs != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, string> i in this.Logs)
                    {
                        target.Logs.Add(i.Key, i.Value);
                    }
                }
            }
        }

 
        /// <summary>
        /// Returns up to four rows joined by CRLF. Empty rows are still joined, so missing parts
        /// leave blank lines. abnormalDesc must be non-null because IndexOf is called on it
        /// directly.
        /// </summary>
        static public string MakeAbnormalMessage(string abnormalDesc, string modelName, string modelPath, string ip, int elapsedSeconds, DateTime failureTime)
        {
            // A zero-tick failureTime drops the time part, and a null or empty ip drops the IP
            // part; the comma appears only when both are present. Header and value strings are
            // built in parallel so the columns line up after the tab.
            string      timeAndIp         = (failureTime.Ticks == 0 ? "" : "Время" + (ip == null || ip.Length == 0 ? "" : ", "))                                      + (ip == null || ip.Length == 0 ? "" : nmMUI.nmMUISupport.csAbnormalTableRowHeader_IP);
            string      timeAndIpVal      = (failureTime.Ticks == 0 ? "" : failureTime.ToString("HH:mm:ss") + (ip == null || ip.Length == 0 ? "" : ", "))         + (ip == null || ip.Length == 0 ? "" : ip);
            string      timeAndIpRow      = timeAndIp == null || timeAndIp.Length == 0 ? "" : timeAndIp + "\t" + timeAndIpVal;
            // The path is placed in parentheses whenever a model name exists, even if the path is
            // empty.
            string      modelRow          = modelName == null || modelName.Length == 0 ? "" : nmMUI.nmMUISupport.csAbnormalTableRowHeader_Model + "\t" + modelName + " (" + modelPath + ")";

            // The row is shown only for non-negative seconds, formatted by TimeSpan; for example
            // 3725 seconds prints as 01:02:05.
            TimeSpan    elapsedTime       = new TimeSpan(0, 0, elapsedSeconds);
            string      elapsedTimeStr    = elapsedSeconds < 0 ? "" : String.Format("{0}\t{1}", nmMUI.nmMUISupport.csAbnormalTableRowHeader_ElapsedTime, elapsedTime);

            // Looks for the nmMUI additional-info marker first, then the nmRegMUIConst one. Every
            // occurrence of the marker found is replaced by the nmMUI marker plus a tab, so the
            // rest of that line falls into the value column.
            string additionalBase = abnormalDesc.IndexOf(nmMUI.nmMUISupport.csErrAdditionalInfo) >= 0 ? nmMUI.nmMUISupport.csErrAdditionalInfo : abnormalDesc.IndexOf(nmRegMUIConst.nmRegMUISupport.csErrAdditionalInfo) >= 0 ? nmRegMUIConst.nmRegMUISupport.csErrAdditionalInfo : null;
            string bodyMessage = nmMUI.nmMUISupport.csErrBodyBegin + (additionalBase == null ? abnormalDesc : abnormalDesc.Replace(additionalBase, nmMUI.nmMUISupport.csErrAdditionalInfo + "\t"));

            if (!bodyMessage.StartsWith(nmMUI.nmMUISupport.csErrBodyBegin) && !bodyMessage.StartsWith(nmRegMUIConst.nmRegMUISupport.csErrBodyBegin))
            {
                bodyMessage = nmMUI.nmMUISupport.csErrBodyBegin + bodyMessage;
            }

            return String.Join("\r\n", new string[] {timeAndIpRow, modelRow, elapsedTimeStr, bodyMessage});
        }

        static public string MakeAbnormalMessage(nmModelInfo m, string abnormalDesc, string ip, int elapsedSeconds, DateTime failureTime)
        {
            return MakeAbnormalMessage(abnormalDesc, m == null ? "" : m.Name, m == null ? "" : m.LocalPath, ip, elapsedSeconds, failureTime);
        }

        static public string MakeAbnormalMessage(nmModelInfo m, nmCrashIncident crash)
        {
            // A null crash yields an empty string. A missing Info or description is passed on as
            // an empty string, which keeps the non-null precondition of the core overload.
            return crash == null ? "" : MakeAbnormalMessage(m, crash.Info == null || crash.Info.Description == null ? "" : crash.Info.Description, crash.IP, crash.ElapsedSeconds, crash.FailureTime);
        }

        public string MakeAbnormalMessage(nmModelInfo m)
        {
            return MakeAbnormalMessage(m, this);
        }

        /// <summary>
        /// A non-empty explicit caption always wins over the code.
        /// </summary>
        static public string MakeAbnormalCaption(int errCode, string caption = null)
        {
            if (caption != null && caption.Length > 0)
            {
                return caption;
            }

            // A non-negative code returns the unspecified-error caption here.
            if ( errCode >= 0)
            {
                return nmMUI.nmMUISupport.csUnspecifiedErrCaption;
            }
            else
            {
                // Several codes share a caption (-8 with -11, -4 with -12). -9 returns a literal
                // text instead of a localized string. Any negative code not listed falls to the
                // critical-error caption.
                switch (errCode)
                {
                    case -7: return nmMUI.nmMUISupport.csAutosaveErrCaption;
                    case -8: return nmMUI.nmMUISupport.csFileTemplateParamBadCoordCaption;
                    case -9: return "NM_ERR_CALCULATE_DEPENDENT_IN_PARAM_ERROR";
                    case -10: return nmMUI.nmMUISupport.csParamFormulaCalcErrCaption;
                    case -1: return nmMUI.nmMUISupport.csFileTemplateParamCannotConvertDataCaption; 
                    case -11: return nmMUI.nmMUISupport.csFileTemplateParamBadCoordCaption; 
                    case -3: return nmMUI.nmMUISupport.csFileTemplateRefPointNotFoundCaption; 
                    case -2: return nmMUI.nmMUISupport.csFileTemplateParamCannotConvertData; 
                    case -12: return nmMUI.nmMUISupport.csFileTemplateNotAllParamsFoundCaption; 
                    case -5: return nmMUI.nmMUISupport.cs_nmThreadCore_ApprModelParamErr_Caption; 
                    case -13: return nmMUI.nmMUISupport.csModelUserTimeoutCaption; 
                    case -4: return nmMUI.nmMUISupport.csFileTemplateNotAllParamsFoundCaption; 
                    case -6: return nmMUI.nmMUISupport.csParamValueTruncErrCaption; 
                    case -14: return nmMUI.nmMUISupport.csUserBreakErrCaption; 
                    default: return nmMUI.nmMUISupport.csModelCriticalErrorCaption;
                }
            }
        }

        public string MakeAbnormalCaption()
        {
            // Passes the stored Caption, so a crash point with its own caption overrides the code
            // mapping.
            return this.Info == null ? "" : MakeAbnormalCaption(this.Info.Code, this.Info.Caption);
        }
    }
}
