// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    public static class nmNvgPanelConst
    {
        public static Color BackColor = SystemColors.Control;
    }
}
