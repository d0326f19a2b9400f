using System;
namespace nmShared
{
    /// <summary>
    /// Выравнивание в ячейке сетки
    /// </summary>
    [Serializable]
    public enum nmGridAlingnment
    {
        /// <summary>
        /// Each value is one horizontal plus one vertical nmGridAlingnmentBase bit, e.g.
        /// CenterBottom 34 = CenterH 2 + Bottom 32.
        /// </summary>
        None = 0,
        CenterBottom = 34,
        CenterCenter = 18,
        CenterTop = 10,
        LeftBottom = 33,
        LeftCenter = 17,
        LeftTop = 9,
        RightBottom = 36,
        RightCenter = 20,
        RightTop = 12,
        nmgaCenterMiddle = CenterCenter, // The same values under the names that nmProjSettings uses.
        TA_LEFT = 1, TA_CENTER = 16 // The names that nmTaskSetting uses.
    }

    /// <summary>
    /// Базовые составляющие выравнивания в ячейке сетки
    /// </summary>
    [Serializable]
    public enum nmGridAlingnmentBase
    {
        None = 0,
        Left = 1,
        CenterH = 2,
        Right = 4,
        Top = 8,
        CenterV = 16,
        Bottom = 32,
    }
}
