/*
 * Carries a license status code and an extra info text, converting from the COM helper's license
 * info.
 */
using System;
using COMNtwrkHlprLibLib;

namespace CalraLio
{
    [System.Serializable]
    public class LicenseInfo
    {

        public string AdditionalInfo;
        /// <summary>
        /// Stays -1 when the parameterless constructor is used.
        /// </summary>
        public int StatusCode = -1;

        public LicenseInfo() { ;}
        public LicenseInfo(string additionalInfo, int statusCode)
        {
            AdditionalInfo = additionalInfo;
            StatusCode = statusCode;
        }
        public LicenseInfo(COMNtwrkHlprLibLib.LicenseInfo li) : this(li.sAdditionalInfoString, (int)li.statusCode) {}

    }
}
