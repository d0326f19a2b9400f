// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System;

namespace nmSharedConst
{
    public static class DateTimeExtension
    {
        public static DateTime NowUTC(DateTime dt = default(DateTime))
        {
            return DateTime.UtcNow;
        }
    }
}
