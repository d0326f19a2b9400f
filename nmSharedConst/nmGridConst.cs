// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    public static class nmGridConst
    {
        public static Color BackColorDisabled = SystemColors.Control;
        public static Color BackColorEnabled = SystemColors.Window;
        public static Color BackColorNotIncludedInFilter = Color.Gainsboro;
        public static Color BackColorValueAbnormal = Color.MistyRose;
        public static Color BackColorValueNull = Color.WhiteSmoke;
        public static Color BackColorValuePareto = Color.FromArgb(220, 255, 220);
        public static Color ForeColorDisabled = SystemColors.GrayText;
        public static Color ForeColorEnabled = SystemColors.WindowText;
        public static Color ForeColorValueAbnormal = Color.DarkRed;
        public static Color ForeColorValueNull = Color.Gray;
        public static Color ForeColorValuePareto = Color.DarkGreen;
        public static Color ForeColorValueTextChanged = Color.Blue;
        public const int ciArrDimRow = 0;
        public const int ciArrDimCol = 1;
        public const int ciMinColWidth = 20;
        public const int ciMinRowHeight = 18;
        public static string csAbnormalPoint = "Abnormal point";
    }
}
