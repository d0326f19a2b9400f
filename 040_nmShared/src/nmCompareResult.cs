using System;

namespace nmShared
{
    /// <summary>
    /// Результат сравнения двух величин
    /// </summary>
    public enum nmCompareResult 
    {
        /// <summary>
        /// Unknown is zero, so a default-initialised result means not compared.
        /// </summary>
        Unknown=0,
        FirstIsLess,
        Equals,
        FirstIsGreater,
    }

    /// <summary>
    /// Режим сравнения двух величин
    /// </summary>
    public enum nmCompareType
    {
        Auto=0,
        String,
        Double,
        Integer,
        Object,
        DataTime,
    }
}
