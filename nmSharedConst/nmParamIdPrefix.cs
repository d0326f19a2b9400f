// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmParamIdPrefix
    {
        public const string In = "in";
        public const string Out = "out";
        public const string OutArr = "outarr";
        public const string Shared = "shared";
        public const string Synthetic = "syn";
    }
}
