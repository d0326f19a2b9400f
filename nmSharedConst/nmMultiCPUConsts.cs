// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmMultiCPUConsts
    {
        public const int iMaxCPUNum = 64;
    }
}
