// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum nmTaskModifyType
    {
        None = 0,
        AdditionalCalc,
        FullCalc,
        PartRemove,
        Revize,
        SemiFullCalc,
        TotalRemove,
        nmTMT_Part,
        nmTMT_Revise,
        nmTMT_Total,
        nmTMT_Undefined,
        tmFormulaDefined,
        tmLimit,
        tmModify,
    }
}
