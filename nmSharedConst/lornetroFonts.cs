// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
namespace nmSharedConst
{
    // The same fonts, reached under the lornetro name.
    public class lornetroFonts : iosoFonts
    {
    }
}
