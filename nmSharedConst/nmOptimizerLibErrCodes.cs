// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public enum nmOptimizerLibErrCodes
    {
        enOk = 0,
        enErrCreateServ,
        enLengthOfOutOptFile,
        enNoOptimizer,
        enNoOutOptFile,
    }
}
