// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    public delegate void OnControlMessageEvent(object sender, iosoControlMessage code, object arg);
}
