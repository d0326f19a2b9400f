namespace nmProjInfo
{
    public enum CriterShowType
    {
        /// <summary>
        /// cstDontShow is pinned to 0, so a default-initialized value means "don't show".
        /// </summary>
        cstDontShow = 0, cstIsNotCrit, cstMinCrit, cstMaxCrit,
        cstShowGraphical, по_умолчанию = cstDontShow // the names that nmGraphs uses
    }

    public enum AxisBoundType
    {
        abtNone, abtBottom, abtTop, abtBottomTop
    }

    public enum CoresLoadModes
    {
        Standart = 0,
        Adaptive = 1,
        Fixed = Standart, adaptive = Adaptive, // The same values under the names that nmProjSettings uses.
        Min = Standart, ADAPTIVE = Adaptive, RemoteOrLocalHostIfError = Standart // The names that nmMain uses.
    }

    public enum CheckNewParamNameResult
    {
        NotExists = 0,
        InParam = 1,
        OutParam = 2,
        SynParam = 3,
        Error = 4,
        COMMON = NotExists, Unique = NotExists, // The same values under the names that nmProjSettings uses.
        IsUsedInOtherModel = 5,
        OK = NotExists // The same values under the names that nmProjSettings uses.
    }
}
