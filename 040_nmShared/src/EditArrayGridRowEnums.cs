using System.Drawing.Drawing2D;
namespace nmShared
{
    /// <summary>
    /// Диапазон строк и столбцов в массиве
    /// </summary>
    public struct ArrayRowRange
    {
        public int LineStart;
        public int LineEnd;
        public int StartColAbs;
        public int EndColAbs;
        public int StartColRel;
        public int EndColRel;
    }

    /// <summary>
    /// Значения для типа прорисовки рамки вокруг ячейки в массиве
    /// </summary>
    public enum DrawCellBound
    {
        /// <summary>
        /// Bit flags: sides combine with |, and dcbAll 0x0F has all four bits set.
        /// </summary>
        dcbTop = 0x01,
        dcbBottom = 0x02,
        dcbLeft = 0x04,
        dcbRight = 0x08,
        dcbAll = 0x0F, //dcbTop | dcbBottom | dcbLeft | dcbRight
        /// <summary>
        /// Thin inner lines between the cells (set by the table printing beside the sides)
        /// </summary>
        dcbSmallCenter = 0x10,
        Above = dcbTop, Below = dcbBottom, // The same values under the names that nmMain uses.
        Emply = 0 // No side (nmMain)
    }
}
