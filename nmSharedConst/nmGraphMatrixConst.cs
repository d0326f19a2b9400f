// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    public static class nmGraphMatrixConst
    {
        public static float cfSelectionLineWidth = 2.0F;
        public static Color clrSelectionLineColor = Color.Red;
    }
}
