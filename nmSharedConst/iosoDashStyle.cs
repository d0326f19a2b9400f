// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing.Drawing2D;

namespace nmSharedConst
{
    public static class iosoDashStyle
    {
        public static DashStyle TransitionFileInSrc = DashStyle.Dash;
        public static DashStyle TransitionFileOutSrc = DashStyle.Dash;
        public static DashStyle TransitionParam = DashStyle.Solid;
    }
}
