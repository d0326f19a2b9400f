/*
 * Declares handler signatures for view-mode, matrix-detalization and track filter or gradient
 * changes, and an interface exposing a view's presentation type, graph union mode and track
 * visibility as settable properties.
 */
using static nmGraphs.iosoGraphUnionCtl;
using nmProjInfo;

namespace nmGraphs
{
    /// <summary>
    /// Событие при изменении режима отображения IosoGraphUnionCtl для нескольких параметров
    /// </summary>
    public delegate void iosoEventHandlerGraphUnionViewModeChanged(object sender, Mode oldViewMode, Mode newViewMode);
    /// <summary>
    /// Passes only the new state, while the view-mode handler above passes both old and new modes.
    /// </summary>
    public delegate void iosoEventHandlerMatrixDetalizationStateChanged(object sender, bool newState);

    public interface IiosoDataViewSupport
    {
        RestCurVisPresentation ViewType { get; set; }
        /// <summary>
        /// Mode comes from iosoGraphUnionCtl through the static import at the top.
        /// </summary>
        Mode GraphUnionMode { get; set; }
        bool IsTracksVisible { get; set; }
    }

    public delegate void nmGraphTracksFilterChanged(object sender);
    public delegate void nmGraphTracksFilterModeChanged(object sender);
    public delegate void nmGraphTracksGradientModeChanged(object sender);
}
