// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum iosoControlMessage
    {
        Begin,
        COD_SELECTED_TASK_CHANGED,
        COD_TABSWITCH,
        End,
        NewTaskSelected,
        OnGoTo,
        ShortViewShowHide,
        iosoSelectItemsLocked,
        iosoSelectItemsUnLocked,
        iosoSizeAdjustRequest,
        ProjLoadCancel,
        ProjLoadPrepare,
    }
}
