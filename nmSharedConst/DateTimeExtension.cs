// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System;

namespace nmSharedConst
{
    public static class DateTimeExtension
    {
        public static DateTime NowUTC()
        {
            return DateTime.UtcNow;
        }

        public static DateTime NowUTC(this DateTime dt)
        {
            return DateTime.UtcNow;
        }
    }
}
