// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmCalcServiceConst
    {
        public const string ServerStartExeName = "\\nmCalcAgent.exe";
        public const string ManagerGUIStartExeName = "\\nmCalcManager.exe";
        public const string ServiceName = "nmCalcService";
    }
}
