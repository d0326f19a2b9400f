/*
 * Declares the event payload and delegate signatures used for detail-view events and
 * navigation-state notifications.
 */
using nmShared;
using nmProjInfo;

namespace nmDetail
{
    public delegate void EventHandlerDetailViewInfo(object sender, nmDetailViewInfo e);

    public struct nmDetailViewInfo
    {
        public nmProjInfo.nmProjSettingsViewInfo ProjSettings;
        public nmProjInfo.nmTaskSettingsViewInfo TaskSettings;
        /// <summary>
        /// Typed as object, so handlers must cast it to use it as a specific type.
        /// </summary>
        public object objCurrent;
    }
    public delegate void SendNotificationDelegate(nmSharedConst.nmNvgState nmNvg, DetailControlNotificationCode dcnc, object oVal);

}
