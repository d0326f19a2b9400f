// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum nmMainVerbBreakModes
    {
        AbsoluteForced,
        DoBreakStop,
        DoBreakStopAttempt,
        MI_BREAK_USER_KEY,
        MainVerbBreak_UserStop,
        Normal,
        Silent,
        bmModels,
        mnVerbsDefault,
        mvbmStop,
        nmAbortImmediately,
        nmMainVerbBreakModeGeneral,
        nmMainVerbBreakModeLongAssurance,
        nmMainVerbBreakModeSilent,
        nmMainVerbBreakModeSilentAnyStep,
    }
}
