using nmGrid;
using nmProjInfo;
using nmShared;

namespace nmGraphs
{
    /// <summary>
    /// Делегат на задание данных для отрисовки
    /// </summary>
    public delegate void SetTaskDrawDataByIndexDelegate(nmTaskInfo nmtiItem, int[] valsArrIndexes, int iDrawIterNum);

    /// <summary>
    /// Sets drawing data for a whole task, with no index selection and no iteration number.
    /// </summary>
    public delegate void SetTaskDrawDataDelegate(nmTaskInfo nmtiItem);

    public delegate void ClearDrawDataDelegate();

    public delegate void SetParamDrawData();

    /// <summary>
    /// Same data as the project-info event, passed without a sender for direct calls.
    /// </summary>
    public delegate void SetPrjInfoDelegate(nmProjInfoCls picInfo, GraphParam[] visibleParamList);

    public delegate void GraphSettingsDelegate(nmGraphSettings grSet);

    /// <summary>
    /// Структура для хранения индексов X, Y точки на графике
    /// </summary>
    public struct XYGraphIndexs
    {
        /// <summary>
        /// Holds indexes, not coordinates.
        /// </summary>
        public int iX;
        public int iY;
    }

    /// <summary>
    /// Перечень типов осей
    /// </summary>
    public enum nmAxisOrientation
    {
        /// <summary>
        /// Tells a receiver which axis is being handled, for example the axis under test in the
        /// recalc event below.
        /// </summary>
        Vertical,
        Horizontal,
    }

    /// <summary>
    /// Событие тестирования пересчитанной оси из базового графика
    /// </summary>
    public delegate void nmEventHandlerTestRecalcAxis(object sender, nmAxisOrientation nmaoAxisOrientation, ref nmAxis nmaAxis);

    /// <summary>
    /// Asks for the histogram graph to be redrawn; only the sender is passed.
    /// </summary>
    public delegate void ReDrawHistGraphDelegate(object sender);
}
