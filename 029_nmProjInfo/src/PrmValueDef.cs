/*
 * Describes the values one parameter takes across the points of a study. When IsRandomValues is
 * set, the values come from an explicit comma-separated list in sVals. Otherwise they form a grid
 * built from the lower bound, step and upper bound. GetVal turns a point index into a double from
 * whichever form is active, ResetPointsCount derives the point count from the list, and CreateCopy
 * duplicates every field, including the non-serialized format string.
 */
using System;
using nmShared;


namespace nmProjInfo
{
    [Serializable]
    public class PrmValueDef
    {
        public string sName = "";
        public string sModel = "";
        public object oLowerBound;
        public object oUpperBound;
        public object oStep;
        public object oPointsCount;
        public string sVals = "";
        public bool IsRandomValues;
        [NonSerialized]
        public string sFormat = "";

        public bool bIsCorrectValue()
        {
            // Only the lower bound is checked; the upper bound, step and count may still be null.
            return oLowerBound != null;
        }

        public int GetPointsCount()
        {
            // -1 means no count is set.
            if (oPointsCount == null)
                return -1;
            return Convert.ToInt32(oPointsCount);
        }

        public double GetVal(int iNumberVal)
        {
            if (IsRandomValues)
            {
                // In list mode, an index outside the list gives 0 rather than throwing; for sVals
                // "1.5, 2, 3", index 1 yields the trimmed piece "2", that is 2.0.
                if (string.IsNullOrEmpty(sVals))
                {
                    nmProjInfoCls.AddToLog("GetVal. Строка sVals - пуста. Вероятно, преждевременный вызов GetVal.", false, null);
                    return 0;
                }
                string[] vals = sVals.Split(new char[] { ',' });
                if (vals.Length < iNumberVal + 1 || iNumberVal < 0)
                    return 0;
                return Convert.ToDouble(vals[iNumberVal].Trim());
            }

            double dLower = Convert.ToDouble(oLowerBound);
            double dVal = dLower;

            // In the two-point form, with both bounds but no step, index 0 gives the lower bound
            // and index 1 the upper bound; any other index falls through and returns the lower
            // bound.
            if (oUpperBound != null && oLowerBound != null && oStep == null)
            {
                if (iNumberVal == 0)
                    return dLower;
                if (iNumberVal == 1)
                    return Convert.ToDouble(oUpperBound);
            }

            if (oUpperBound == null || oStep == null || oPointsCount == null)
                return dVal;

            double dUpper = Convert.ToDouble(oUpperBound);
            double dStep = Convert.ToDouble(oStep);
            // Grid values are clamped to the upper bound: lower 0, step 0.5, upper 1 and index 3
            // give 1.5, so 1 is returned. The count only has to be present; it does not limit the
            // index.
            dVal = dLower + dStep * iNumberVal;
            if (dVal > dUpper)
                return dUpper;

            return dLower + dStep * iNumberVal;
        }

        public PrmValueDef CreateCopy()
        {
            return new PrmValueDef()
            {
                sName = this.sName,
                sModel = this.sModel,
                oLowerBound = this.oLowerBound,
                oUpperBound = this.oUpperBound,
                oStep = this.oStep,
                oPointsCount = this.oPointsCount,
                sVals = this.sVals,
                IsRandomValues = this.IsRandomValues,
                sFormat = this.sFormat
            };
        }

        public void ResetPointsCount()
        {
            if (sVals == null)
            {
                oPointsCount = null;
                return;
            }
            string[] vals = sVals.Split(new char[] { ',' });
            // The count is the number of comma-separated pieces, so an empty string gives 1 and
            // "1,2,3" gives 3.
            oPointsCount = vals.Length;
        }
    }
}
