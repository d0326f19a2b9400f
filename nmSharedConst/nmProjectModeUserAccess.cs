// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // The modes a licence allows: a mask of nmProjectMode (one type, so that 011 nmMainCtl.ApplyProjInfo.cs gives a
    // project the access mode as its mode). 024 sets Comp (licence bit 0x01) and Optimization (0x02);
    // the demo mode allows both.
    public static class nmProjectModeUserAccess
    {
        public const nmProjectMode None = nmProjectMode.None;

        public const nmProjectMode Optimization = nmProjectMode.Nm;
        public const nmProjectMode EnumPMSoldeLin = Optimization;
        public const nmProjectMode ProjectModeUserAccessSingle = Optimization;
        public const nmProjectMode SoldeLin = Optimization;
        public const nmProjectMode puaLornetro = Optimization;

        public const nmProjectMode Comp = nmProjectMode.Pm;
        public const nmProjectMode EnumPMParallel = Comp;
        public const nmProjectMode Parallel = Comp;
        public const nmProjectMode ProjectModeUserAccessParallel = Comp;
        public const nmProjectMode SoldeLinLocal = Comp;
        public const nmProjectMode puaParallel = Comp;

        public const nmProjectMode Full = Optimization | Comp;
        public const nmProjectMode puaFull = Full;

        public const nmProjectMode ForceTransientOnly = nmProjectMode.Transient;
        public const nmProjectMode ForceParametric = nmProjectMode.Parametric;
        public const nmProjectMode Trial = nmProjectMode.Trial;
    }
}
