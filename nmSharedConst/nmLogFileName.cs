// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmLogFileName
    {
        public const string App = "IOSO_Log_App.txt";
        public const string Main = "IOSO_Log_Main.txt";
        public const string ProjInfo = "IOSO_Log_ProjInfo.txt";
        public const string RegInfo = "IOSO_Log_RegInfo.txt";
        public const string Revogr = "IOSO_Log_Revogr.txt";
        public const string Shared = "IOSO_Log_Shared.txt";
        public static string GenCoreLogFileName(string coreName)
        {
            return "IOSO_Log_Core_" + coreName + ".txt";
        }
    }
}
