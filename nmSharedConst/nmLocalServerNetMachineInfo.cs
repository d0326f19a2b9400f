// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public static class nmLocalServerNetMachineInfo
    {
        public const int ciLocalMachinePort = 3425;
        public const string csLocalMachineIP = "127.0.0.1";
    }
}
