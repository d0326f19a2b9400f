using System;
namespace nmShared
{
    /// <summary>
    /// Типы данных в таблице вход/выход
    /// </summary>
    [Serializable]
    public enum nmVarType : byte
    {
        /// <summary>
        /// Byte-backed, so values must stay within 0 to 255.
        /// </summary>
        Empty = 0,
        String = 1,
        Integer = 2,
        Double = 3,
        Boolean = 4,
        Object = 5,
        ArrayVal = Object, VarString = String, // The same values under the names that nmProjSettings uses.
        Int64 = Integer // The same value under the name that nmProjInfoHelper.cs (029) uses.
    }
}
