using System;
namespace nmShared
{
    /// <summary>
    /// Ориентация сетки
    /// </summary>
    [Serializable]
    public enum nmGridHeaderOrientation
    {
        /// <summary>
        /// Вертикальная
        /// </summary>
        Vertical = 0,
        /// <summary>
        /// Горизонтальная
        /// </summary>
        Horizontal = 1,
        nmGHOTop = Vertical, // the name that nmGraphs uses
        nmGridHeaderOrientationVertical = Vertical, nmGridVertical = Vertical, // The same values under the names that nmProjSettings uses.
        ghoFixedRowsFixedCols = Vertical, // The names that nmTaskSetting uses.
        Row = Vertical, Column = Horizontal, BackToFront = Horizontal, // The names that nmProtocol uses.
        forHorz = Horizontal, // The names that nmParamStudies uses.
        nmHeaderOrientationHorisontal = Horizontal, // The name that nmResult uses (its grids list the parameters down the left).
        Top = Vertical, gridHeaderOrientationVert = Vertical // The names that nmMain uses.
    }
}
