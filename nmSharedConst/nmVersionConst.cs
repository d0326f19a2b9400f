// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmVersionConst
    {
        public enum InternalVersions
        {
            InternalVersion_2016_05_25 = 20160525,
            InternalVersion_2023_12_25 = 20231225,
        }

        public const int IosoProjInternalVersion = (int)InternalVersions.InternalVersion_2023_12_25;
        public const int IosoCompatiblePreviousVersion = (int)InternalVersions.InternalVersion_2016_05_25;
        public const string SoldeLinVersion = "SoldeLin";
    }
}
