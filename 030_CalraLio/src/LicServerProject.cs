using System.Collections.Generic;

namespace CalraLio
{
    // Project
    [System.Serializable]
    public class LicServerProject
    {
        public List<LicenseData> _licences = new List<LicenseData>();
        /// <summary>
        /// Starts at IdInvalid, so the first IdNew returns IdInvalid + 1, which is 1 while
        /// IdInvalid keeps its default 0.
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
    public enum EventIds { WriteLog, ShowMessage, ShowRegInfo, LicenseStateChanged, UpdateLicenses, Activated, Disconnected }

} // <-- CalraLio
