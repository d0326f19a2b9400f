// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmParamNameConst
    {
        public const string csNotSelected = "<not selected>";
    }
}
