// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    public class iosoColor
    {
        public static Color BackArray = Color.FromArgb(235, 245, 255);
        public static Color BackDisabled = SystemColors.Control;
        public static Color BackHighlight = Color.FromArgb(255, 255, 192);
        public static Color BackHighlightPmStatusChart = Color.FromArgb(255, 255, 192);
        public static Color BackModelGridHeaderActive = Color.FromArgb(198, 217, 241);
        public static Color BackModelGridHeaderInactive = Color.FromArgb(230, 230, 230);
        public static Color BackPmStatusChart = Color.White;
        public static Color Black = Color.Black;
        public static Color ForeArray = Color.Navy;
        public static Color ForeDisabled = SystemColors.GrayText;
        public static Color ForeModelGridHeaderInactive = Color.DimGray;
        public static Color ForeParamConstraint = Color.DarkOrange;
        public static Color ForeParamDependent = Color.DarkGreen;
        public static Color ForeParamIndependent = Color.Blue;
        public static Color ForeParamLoop = Color.Purple;
        public static Color ForeParamNotLinked = Color.Gray;
        public static Color ForeParamObjective = Color.Red;
        public static Color ForeParamUnlimitedUncontrolled = Color.Black;
        public static Color LinkActive = Color.Blue;
        public static Color LinkInactive = Color.Gray;
        public static Color TransitionFileInSrc = Color.SteelBlue;
        public static Color TransitionFileOutSrc = Color.SeaGreen;
        public static Color TransitionInSrc = Color.RoyalBlue;
        public static Color TransitionOutSrc = Color.ForestGreen;
        public static Color TransitionTriangle = Color.DimGray;
        public static Color clrBackColorStatusChart = Color.White;
        public static Color clrChartColorFinishedForModel = Color.LimeGreen;
        public static Color clrChartColorResultsCopyForModel = Color.SkyBlue;
        public static Color clrChartColorRunningForModel = Color.Orange;
        public static Color clrChartColorWaitReconnect = Color.OrangeRed;
        public static Color clrChartColorWaitReconnectSchedule = Color.Gold;
        public static Color clrChartColorWaitingForModel = Color.LightGray;
        public static Color clrStatusListViewColorFinishedForModel = Color.Green;
        public static Color clrStatusListViewColorRunningForModel = Color.DarkOrange;
        public static Color clrStatusListViewColorWaitingForModel = Color.Gray;
    }
}
