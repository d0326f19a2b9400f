// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmRefPointConst
    {
        public static string csRefPointTopOfFile = "<top of file>";
    }
}
