/*
 * Holds a position and a length as two integer fields.
 */
namespace nmTextView
{
    public struct nmLinePos
    {
        public int Pos;
        public int Len;
    }
}
