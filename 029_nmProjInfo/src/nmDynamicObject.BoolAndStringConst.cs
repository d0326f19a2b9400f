// The two kinds of algorithm parameter lines of an optimizer description that nmDynamicObject
// (CCommon.cs) dispatches to: "bool" and "string_const" (a fixed, read-only text).
using System;

namespace nmProjInfo
{
    public partial class nmDynamicObject
    {
        private void AddBool(string[] sFields)
        {
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();
            string sDefVal = sFields[(int)colsNames.paramDefVal].Trim();
            string sComment = sFields[(int)colsNames.paramComment];
            int iDefVal;
            bool bDefVal = Int32.TryParse(sDefVal, out iDefVal) ? iDefVal != 0 : string.Equals(sDefVal, "true", StringComparison.OrdinalIgnoreCase);
            AddProperty(sName, bDefVal, sDisplayName, sComment, csExtendedAlgorethmSettings, false);
        }

        private void AddStringConst(string[] sFields)
        {
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();
            string sDefVal = sFields[(int)colsNames.paramDefVal];
            string sComment = sFields[(int)colsNames.paramComment];
            AddProperty(sName, sDefVal, sDisplayName, sComment, csExtendedAlgorethmSettings, true);
        }
    }
}
