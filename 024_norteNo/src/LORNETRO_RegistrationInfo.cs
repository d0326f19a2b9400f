/*
 * Defines the serializable license records that nmRegInfo fills and reads. nmLicenseType pairs a
 * commercial flag with a net type, and a null nmLicenseType in the record means no license. The
 * record holds the limits, owner names, license key, end date and support date. Each date is kept
 * as separate year, month and day integers, which nmRegInfo combines with new DateTime.
 */
using System;
using nmSharedConst;

namespace norteNo
{
    /// <summary>
    /// Recommended type of license: Commercial or Academic (for universities and government facilities), NonCorporative means that is valid only for a single PC, 
    /// Corporative - valid on LAN,
    /// no net for NonCorporative
    /// </summary>
    [Serializable]
    public class nmLicenseType
    {
        public nmLicenseType(bool commercial, nmLicenseNetType netType)
        {
            Commercial = commercial;
            NetType = netType;
        }
        public bool Commercial;
        public nmLicenseNetType NetType;
    }

    // Structure with information about registration
    //-------------------------------------------------------------------------------
    [Serializable]
    public class LORNETRO_RegistrationInfo
    {
        public int LRNVarMax;	                // Max number of independent variables
        public int LRNObjMax;	                // Max number of criterion
        public int LRNConMax;	                // Max number of contraints
        public int NSimMax;                     // Max number of simplexes
        public int NCPUMax;                     // Max number of threads
        public string LRRegOwner;               // Owner
        public string LRRegOrganization;        // Organization
        /// <summary>
        /// These three are combined as new DateTime(LRLEY, LRLYM, LRLED). An impossible combination
        /// throws there, except that IsDataExpired turns February 29 into March 1.
        /// </summary>
        public int LRLEY;                       // License term year
        public int LRLYM;                       // License term month
        public int LRLED;                       // License term day
        public nmLicenseType LicenseType;
        public int SupportCode;
        public int LicenseKey;
        public int SupportLimitYear;
        public int SupportLimitMonth;
        public int SupportLimitDay;

        public nmProjectMode ProjectModeUserAccess;
    }
}
