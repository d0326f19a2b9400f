/*
 * Keeps the serializable license server state, which is the stored license list and a counter that
 * hands out license ids. It also defines enums that number the server's method calls and events.
 */
using System.Collections.Generic;

namespace CalraLio
{
    // Project
    [System.Serializable]
    public class LicServerProject
    {
        public List<LicenseData> _licences = new List<LicenseData>();
        /// <summary>
        /// With IdInvalid at its default 0, the first IdNew returns 1. As an instance field, the
        /// counter is serialized along with the licences.
        /// </summary>
        protected uint m_uiLicIDCurMaxValue = LicServerProject.IdInvalid;

        public static uint IdInvalid;

        public uint IdNew()
        {
            return ++m_uiLicIDCurMaxValue;
        }
    } // <-- LicServerProject

    [System.Serializable]
    public enum MethodIds { Init, Start, Stop, Register, Activate, isActivated, AddLicense, DeleteLicense, DeleteLicenses, isStarted, Port, Licenses, Disconnect, Statistics, ClearStatistics, RegInfo }
    [System.Serializable]
    public enum EventIds { WriteLog, ShowMessage, ShowRegInfo, LicenseStateChanged, UpdateLicenses, Activated, Disconnected,
        /// <summary>
        /// After the seven event-only members, each name reuses the number of its MethodIds
        /// counterpart, so EventIds.Init and EventIds.WriteLog both equal 0.
        /// </summary>
        Init = (int)MethodIds.Init, Start = (int)MethodIds.Start, Stop = (int)MethodIds.Stop, Register = (int)MethodIds.Register, Activate = (int)MethodIds.Activate, isActivated = (int)MethodIds.isActivated, AddLicense = (int)MethodIds.AddLicense, DeleteLicense = (int)MethodIds.DeleteLicense, DeleteLicenses = (int)MethodIds.DeleteLicenses, isStarted = (int)MethodIds.isStarted, Port = (int)MethodIds.Port, Licenses = (int)MethodIds.Licenses, Disconnect = (int)MethodIds.Disconnect, Statistics = (int)MethodIds.Statistics, ClearStatictics = (int)MethodIds.ClearStatistics, RegInfo = (int)MethodIds.RegInfo }

} // <-- CalraLio
