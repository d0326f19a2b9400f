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
        mdtDisabled = 3,
        AUTO = mdtDisabled, TAB = mdtDisabled, WebFormEditor = mdtDisabled, ACD_DEFAULT = mdtDisabled, Disabled = mdtDisabled, Modular = mdtDisabled, PathSlash = mdtDisabled, System = mdtSystem, ACD_SYSTEM = mdtSystem, USER = mdtSystem, NumericValuesSeparatorCurrentCulture = mdtSystem, WhiteSpace = mdtSystem, OfficialFormEditor = mdtSystem, Dot = mdtDot, Point = mdtDot, Comma = mdtComma, COMMA = mdtComma, ACD_COMMA = mdtComma, OtherFormEditor = mdtComma, // The same values under the names that nmProjSettings uses.
        CurrentSystem = mdtSystem, Fixed = mdtDot // The same values under the names that nmProjSettings uses.
    }
}
