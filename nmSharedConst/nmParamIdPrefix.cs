// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmParamIdPrefix
    {
        public const string In = "VI";
        public const string Out = "VO";
        public const string OutArr = "outarr";
        public const string Shared = "shared";
        public const string Synthetic = "VS";
    }
}
