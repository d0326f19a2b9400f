/*
 * Turns a network-library error code plus an optional raw message into display text from
 * nmMUISupport resources. The raw message is first cleaned by CorrectStrMsg, which strips trailing
 * line breaks and prefixes a resource separator. Each known failure code then maps to one resource
 * string followed by that detail. The result goes through LogAndReturnNetworkErrorMessage, which
 * writes it to the log when one is given. The no-error code and unlisted codes return fixed
 * resource text without the detail and without logging.
 */
using System.Windows.Forms;
using nmSharedConst;
using nmMUI;

namespace nmShared
{
    public class nmLibErrCodesHelper
    {
        /// <summary>
        /// Null or empty input returns "" with no prefix, so error texts then get nothing appended.
        /// </summary>
        public static string CorrectStrMsg(string s)
        {
            if (s == null || s.Length <= 0)
                return "";

            //убираем с конца слова лишние символы разделители - какая нибудь железяка может не добавить в конец сообщения тег корректной обычной строки
            int pos = -1;
            // Walks back from the end while characters are CR or LF, leaving pos on the first of
            // that trailing run. For "Timeout\r\n", i=8 and i=7 set pos to 8 and then 7, and 't'
            // at 6 stops the loop. pos stays -1 when there is no trailing line break, and the
            // string is kept whole.
            for (int i = s.Length - 1; i >= 0; i--)
            {
                if ('\r' == s[i] || '\n' == s[i])
                {
                    pos = i;
                    continue;
                }
                break;
            }

            // pos 0 means the whole string was line breaks, so no detail is added at all.
            if (pos == 0)
                return "";
            if (pos > 0)
                s = s.Substring(0, pos);

            // The resource prefix goes in front only when real text is left, e.g. prefix +
            // "Timeout".
            return nmMUISupport.csErrAdditionalInfoCrLf + s;
        }

        /// <summary>
        /// The window argument is not used; the call forwards to the overload without it.
        /// </summary>
        public static string getNetwLibErrMsgByCodes(Control wndOwner, nmNetworkLibErrCodes nlecErrCode, string sUnkMessage, iosoLog.nmLog log)
        { return getNetwLibErrMsgByCodes(nlecErrCode, sUnkMessage, log); }

        public static string getNetwLibErrMsgByCodes(nmNetworkLibErrCodes nlecErrCode, string sUnkMessage, iosoLog.nmLog log)
        {
            // Success returns its fixed text before any message cleanup or logging.
            if (nlecErrCode == nmNetworkLibErrCodes.NetNoErr)
                return nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_NO_ERR;

            // Cleaned once here, so every case below appends the same detail text.
            sUnkMessage = CorrectStrMsg(sUnkMessage);

            switch (nlecErrCode)
            {
                case nmNetworkLibErrCodes.NetUnknownErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_UNCNWN_ERR + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetSysErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_SYSERR + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetConnectLostErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_SYSERR_CONNECT_LOST + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetConnectTimeout:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_SYSERR_CONNECT_TIMEOUT + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetConnectRestored:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_SYSERR_CONNECT_RESTORED + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetConnectFailed:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_SYSERR_CONNECT_FAILED + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetModelErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_ERR + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetModelAlreadyRun:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_ALREADY_RUN + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetModelCriticalErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_CRITICAL_ERROR + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetModelExeCalcErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_EXE_RUN_ERROR + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetModelBeginTransactionErr:
                    // This case and the file-request one below insert an extra line break between
                    // the resource text and the detail.
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_MODEL_BEGIN_TRANSACTION_ERROR + "\r\n" + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_ERR + "\r\n" + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_NotFound:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_NOT_FOUND + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_PathNotFound:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_PATH_NOT_FOUND + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_AccessDenied:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_ACCESS_DENIED + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_FileExist:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_ALREADY_EXISTS + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_SharingViolation:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_SHARING_VIOLATION + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_NameInvalid:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_INVALID_NAME + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetFileErr_FileNotRegistered:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQFILE_NOT_REGISTRED + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetSessionFromCalcModuleErr:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQUEST_SESSION_ERROR + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetSessionFromCalcModuleErr_AuthenficationFailed:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_REQUEST_SESSION_AUTHENTICATION_FAILED + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetGetSessionFromCalcModuleErr_SessionExists:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_EC_REQUEST_SESSION_ALREADY_EXISTS + sUnkMessage, log);
                case nmNetworkLibErrCodes.NetUserCancel:
                    return LogAndReturnNetworkErrorMessage(nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesEC_USER_CANCEL + sUnkMessage, log);
                // Codes with no case get the generic undeclared-error text; the detail is dropped
                // and nothing is logged.
                default:
                    return nmMUISupport.nmLibErrCodesHelpergetNetwLibErrMsgByCodesUNDECLAREDERROR;
            }
        }

        /// <summary>
        /// Logging is optional; the logged line carries a fixed prefix that the returned string
        /// does not have.
        /// </summary>
        private static string LogAndReturnNetworkErrorMessage(string sErrString, iosoLog.nmLog log)
        {
            if (log != null)
                log.Add("Ошибка при работе расчетного модуля. " + sErrString);
            return sErrString;
        }
    }
}
