// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    public class iosoFonts
    {
        public static Font ModelGridHeader = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        public static Font ModelGridMainCaption = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold);
        public static Font ModelGridCaptionRow = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
        public static Font ModelGridRow = new Font("Microsoft Sans Serif", 8.25F);
    }
}
