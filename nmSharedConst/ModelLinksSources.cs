// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum ModelLinksSources
    {
        Default,
        FromParametric,
        FromTask,
        NoSynchronizeSource,
        Parametric,
        Selective,
        Tasks,
        ncsNone,
        ncsParamStudies,
        ncsParamStudiesPoint,
        ncsResults,
        ncsResultsPoint,
        nmMLSParamCalc,
        nmPrtclCalc,
    }
}
