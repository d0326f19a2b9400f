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
