namespace nmShared
{
    /// <summary>
    /// Результат проверки строки таблицы
    /// </summary>
    public enum nmRowCheckRetVal
    {
        /// <summary>
        /// Пустая строка
        /// </summary>
        Empty=0,

        /// <summary>
        /// Частично заполненная строка
        /// </summary>
        Partial,

        /// <summary>
        /// Полностью заполненная строка
        /// </summary>
        Full,

        /// <summary>
        /// Усеченные строки, либо вырожденная строка
        /// </summary>
        Abnormal,

        /// <summary>
        /// No cell checked yet (the start value of a row check)
        /// </summary>
        Ok,

        /// <summary>
        /// The row index or the columns do not allow a check
        /// </summary>
        InvalidParameters,
        Normal = Ok, Error = Abnormal, Disabled = 6, // The names that nmTaskSetting uses.
        Unconsistent = Partial // The names that nmProtocol uses.
    }

    /// <summary>
    /// Расширенный результат проверки строки таблицы In - на входе. Out - реально возможный
    /// </summary>
    public struct nmRowCheckRetValInfo
    {
        /// <summary>
        /// Результат проверки in
        /// </summary>
        public nmRowCheckRetVal In;

        /// <summary>
        /// Результат вычисления Out
        /// </summary>
        public nmRowCheckRetVal Out;
    }
}
