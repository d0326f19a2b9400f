namespace nmNetworkTools
{
    /// <summary>
    /// Информация об ошибке сетевого API.
    /// </summary>
    public class nmNetErrorInfo
    {
        /// <summary>
        /// ID в котором возникла ошибка.
        /// </summary>
        public int ErrModelID; /**< ID в котором возникла ошибка. */

        /// <summary>
        /// Код ошибки.
        /// </summary>
        public int ErrCode; /**< Код ошибки. */

        /// <summary>
        /// Информация об ошибке (строка с детальным описанием ошибки).
        /// </summary>
        public string ErrStr; /**< Информация об ошибке (строка с детальным описанием ошибки). */

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public nmNetErrorInfo()
        {
            // The defaults are zero codes and an empty string, never a null ErrStr.
            Init(0, 0, "");
        }

        /// <summary>
        /// Инициализирует класс данными из переданного объекта.
        /// </summary>
        /// <param name="nei">Объект из которого нужно взять данные для инициализации.</param>
        public void Init(nmNetErrorInfo nei)
        {
            // The three fields are copied into this object. Passing null throws
            // NullReferenceException.
            Init(nei.ErrModelID, nei.ErrCode, nei.ErrStr);
        }

        /// <summary>
        /// Инициализирует класс переданными данными.
        /// </summary>
        /// <param name="iErrModelID">ID в котором возникла ошибка.</param> 
        /// <param name="iErrCode">Код ошибки.</param> 
        /// <param name="sErrStr">Информация об ошибке (строка с детальным описанием ошибки).</param> 
        public void Init(int iErrModelID, int iErrCode, string sErrStr)
        {
            ErrModelID = iErrModelID;
            ErrCode = iErrCode;
            ErrStr = sErrStr;
        }

    }
}
