// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // Flags: the access mode (nmProjectModeUserAccess) is a mask of these modes; 011 nmMainCtl.ApplyProjInfo.cs
    // keeps a loaded project's mode only when all its bits are in the access mask. The parts name one
    // mode several ways: the sequential mode (one process, optimizer in NM mode) and the parallel mode.
    [System.Flags]
    public enum nmProjectMode
    {
        None = 0,
        Undefined = None,

        Nm = 1 << 0,
        NM = Nm,
        Single = Nm,
        Optimizer = Nm,
        Optimization = Nm,
        Optimize = Nm,
        EnumPMSoldeLin = Nm,
        ProjectModeSoldeLin = Nm,
        nmPM_sequential = Nm,
        PM_SEQUENTIAL = Nm,
        prmDBGMainMode = Nm,
        NetMachine = Nm,
        OneProcessMode = Nm,
        Default = Nm,
        TaskLocal = Nm,
        MASTER_NODE_MODE = Nm,
        LocalMode = Nm,
        Task = Nm,

        Pm = 1 << 1,
        Parallel = Pm,
        EnumPMParallel = Pm,
        ProjectModeParallel = Pm,
        nmPM_parallel = Pm,
        Macro = Pm,
        LocalOptim = Pm,
        Multicore = Pm,
        Parametric = Pm,
        NMP = Pm,
        exlmode = Pm,

        Transient = 1 << 2,
        Approximation = 1 << 3,
        CASE = 1 << 4,
        CardEditor = 1 << 5,
        Run = 1 << 6,
        LearningPoints = 1 << 7,
        Mode_Remote = 1 << 8,
        Model = 1 << 9,
        ProjectModeModel = Model,
        ProjectFeasibility = Model,
        NatureModeling = 1 << 10,
        ParameterSearch = 1 << 11,
        Net = 1 << 12,
        nmProjectModeNet = Net,
        ProjectControl = 1 << 13,
        Runtime = 1 << 14,
        nmCalcModeParam = 1 << 15,
        nmOptimizationEdit = 1 << 16,
        pmDemo = 1 << 17,
        pmProSim = 1 << 18,
        Trial = 1 << 19,
    }
}
