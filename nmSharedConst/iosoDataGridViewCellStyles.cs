// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    public static class iosoDataGridViewCellStyles
    {
        public static Color ParamOutBaseCalcAppr_BackColor = Color.FromArgb(235, 245, 255);
        public static Color ParamOutNewCalcAppr_BackColor = Color.FromArgb(255, 245, 225);
    }
}
