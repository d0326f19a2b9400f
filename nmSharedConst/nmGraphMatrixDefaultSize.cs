// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Drawing;

namespace nmSharedConst
{
    /// <summary>The standard physical size of the graph matrix, to which its zoom resets.</summary>
    public static class nmGraphMatrixDefaultSize
    {
        public static Size Standart = new Size(800, 600);
    }
}
