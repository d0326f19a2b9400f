/*
 * Declares small value types for marked parameters, cache bookkeeping for calls and cores, and the
 * saved cursor and element position of settings views.
 */
using System;

namespace nmProjInfo
{
    /// <summary>
    /// The only Serializable struct here; dValue is object, so its value may be of any type.
    /// </summary>
    [Serializable]
    public struct MarkParam
    {
        public string Name;
        public object dValue;
    }

    public struct iosoCachedCallInfo
    {
        public int Index;
        public int Core;
    }

    public struct iosoCachedCommonInfo
    {
        public string CoreId;
        public bool isTask;
        public int CaclulatedCount;
    }

    public struct nmProjSettingsViewInfo
    {
        public int Line;
        public int Column;
        public int SelectionLength;
        public nmProjInfoElemIndex ElemIndex;
        public object objCurrent;
    }

    public struct nmTaskSettingsViewInfo
    {
        public object objCurrent;
    }
}
