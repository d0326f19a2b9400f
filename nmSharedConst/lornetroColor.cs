// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // The same colours, reached under the lornetro name.
    public class lornetroColor : iosoColor
    {
    }
}
