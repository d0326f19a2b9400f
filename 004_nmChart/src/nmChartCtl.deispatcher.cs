/*
 * Declares the delegate signatures for the chart control's model events: approximation updates and
 * update requests carry an int model ID, while open and calculate requests carry a uint ID.
 */
using nmMUI;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;

namespace nmChart
{
    /// <summary>
    /// Диспетчер разнообразных сообщений от '*.cs' модулей
    /// </summary>
    public partial class nmChartCtl
    {
        public delegate void ApproximationModelUpdatedEventHandler(Object sender, int modelId);
        public delegate void NeedUpdateApproximationModelEventHandler(Object sender, int modelId);
        public delegate void NeedOpenModelEventHandler(Object sender, uint modelId);
        public delegate void DoCalcEventHandler(Object sender, uint modelId);


    }
}
