/*
 * Holds one stored license and builds its display texts from a license object.
 */
using System;
using COMNtwrkHlprLibLib;

namespace CalraLio
{
    [System.Serializable]
    public class LicenseData
    {
        public uint licID;
        public string sDateLimit;
        public string sOptDesc;
        public byte[] barrLicData;
        [System.NonSerialized]
        public string sStatus;

        public void InitLicDesc(nmLicenseClass lic)
        {
            if (lic.IsTimeLimited)
                sDateLimit = lic.TimeLimit.ToShortDateString();
            else
                sDateLimit = "unlimited";

            LicRequestParams lp = lic.LicParams;
            // Joins four counts with slashes, and a count of 99 for variables or constraints is
            // shown as 100, so 99, 10, 2 and 4 give "100/10/2/4".
            sOptDesc = (lp.usIndepVarNum == 99 ? "100" : lp.usIndepVarNum.ToString()) + "/" +
                (lp.usConstraintsNum == 99 ? "100" : lp.usConstraintsNum.ToString()) + "/" +
                lp.usCriteriaNum.ToString() + "/" + lp.usNumCalcNode.ToString();
            sStatus = "not used";
        }
    }
}
