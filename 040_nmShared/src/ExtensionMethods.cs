//
//  C#
// 
//  16비트(WCHAR) 정수를 다루는 Static Method 를 구현한다.
//

namespace nmShared
{
    public static class ExtensionMethods
    {
        public static int LowWord(this int number)
        {

            // Result is always 0..65535, even for negative input.
            return number & 0xFFFF;

        }

        public static int HighWord(this int number)
        {

            // Arithmetic shift keeps the sign, so negative input gives negative result, e.g. -1 ->
            // -1.
            return number >> 16;

        }
    }
}
