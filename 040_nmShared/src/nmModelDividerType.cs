using System;
namespace nmShared
{
    /// <summary>
    /// Разделитель целой и дробной частей
    /// </summary>
    [Serializable]
    public enum nmModelDividerType
    {
        /// <summary>
        /// Системный
        /// </summary>
        mdtSystem = 0,
        /// <summary>
        /// Точка
        /// </summary>
        mdtDot = 1,
        /// <summary>
        /// Запятая
        /// </summary>
        mdtComma = 2,
    }
}
