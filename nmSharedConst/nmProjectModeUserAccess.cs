// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // Flags: 024 combines the modes with | and |=.
    [System.Flags]
    public enum nmProjectModeUserAccess
    {
        None = 0,
        Comp = 1 << 0,
        EnumPMParallel = 1 << 1,
        EnumPMSoldeLin = 1 << 2,
        ForceParametric = 1 << 3,
        ForceTransientOnly = 1 << 4,
        Full = 1 << 5,
        Optimization = 1 << 6,
        Parallel = 1 << 7,
        ProjectModeUserAccessParallel = 1 << 8,
        ProjectModeUserAccessSingle = 1 << 9,
        SoldeLin = 1 << 10,
        SoldeLinLocal = 1 << 11,
        Trial = 1 << 12,
        puaFull = 1 << 13,
        puaLornetro = 1 << 14,
        puaParallel = 1 << 15,
    }
}
