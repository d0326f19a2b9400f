// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum nmProjectModeUserAccess
    {
        Comp,
        EnumPMParallel,
        EnumPMSoldeLin,
        ForceParametric,
        ForceTransientOnly,
        Full,
        None,
        Optimization,
        Parallel,
        ProjectModeUserAccessParallel,
        ProjectModeUserAccessSingle,
        SoldeLin,
        SoldeLinLocal,
        Trial,
        puaFull,
        puaLornetro,
        puaParallel,
    }
}
