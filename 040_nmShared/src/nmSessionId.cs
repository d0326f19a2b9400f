using System;

namespace nmShared
{
    /// <summary>
    /// работает с идентификатором сессии
    /// </summary>
    public class nmSessionId
    {
        /// <summary>
        /// создать для postfix идентификатор сессии
        /// </summary>
        /// <param name="postfix"></param>
        /// <returns></returns>
        public static string Format(string prefix, string postfix)
        {
            return prefix + "_" + postfix;
        }

        public static string New(string postfix)
        {
            // Example: New("7") gives "<32 hex digits>_7".
            return Format(Guid.NewGuid().ToString("N"), postfix);
        }

        /// <summary>
        /// The index is zero-based and shown one-based: coreId "X" with i 0 gives "Calc_X_1".
        /// </summary>
        public static string ThreadCoreSessionIdByIndex(string coreId, int i)
        {
            return Format("Calc_" + coreId, (i + 1).ToString());
        }

        /// <summary>
        /// получить ид. основной сессии, для ид.сессии u нити из пула модуля расчета
        /// </summary>
        public static string SessionFromThreadCoreId(string threadCoreSessionId, bool checkCalcSessionMark = true)
        {
            // приходящие threadCoreSessionId имеют следующий формат
            // Calc_N_Index, 
            // Calc_ - вначале добавляем в функции расчета

            if (threadCoreSessionId.Length <= 0 || (checkCalcSessionMark && !threadCoreSessionId.StartsWith("Calc_")))
                throw new Exception("SessionFromThreadCoreId - invalid threadCoreSessionId format");

            // Only the last "_" is cut off, so "Calc_X_1" becomes "Calc_X", keeping the prefix. A
            // null argument throws NullReferenceException.
            int i = threadCoreSessionId.LastIndexOf("_");// потому что Calc_id_N_Index
            if (i <= 0)
                throw new Exception("SessionFromThreadCoreId - invalid threadCoreSessionId format 2");

            return threadCoreSessionId.Substring(0, i);
        }
    }
}
