using System;

namespace nmShared
{
    /// <summary>
    /// Стиль сетки
    /// </summary>
    [Serializable]
    public enum nmGridHeaderStyle
    {
        /// <summary>
        /// Заголовки отсутствуют
        /// </summary>
        None = 0,
        /// <summary>
        /// Строки
        /// </summary>
        Row = 1,
        /// <summary>
        /// Столбцы
        /// </summary>
        Col = 2,
        /// <summary>
        /// Строки и столбцы
        /// </summary>
        Both = Row | Col,
        /// <summary>
        /// Создается с параметрами игнорирования по умолчанию
        /// </summary>
        UserDefined = 4, //0100
        nmGHSMultiColumn = Col, nmGHSColSpan = Col, // the names that nmGraphs uses
        Normal = None, nmGridScrolling = UserDefined, // The same values under the names that nmProjSettings uses.
        FlatBorders = Row, // The names that nmTaskSetting uses.
        FlexFlat = Row, // The names that nmProtocol uses.
        nmHeaderStyleFlat = Row, // The name that nmResult uses (the header column of its transposed grids).
        Static = None // The name that nmMain uses (headers that do not scroll, as Normal).
    }
}
