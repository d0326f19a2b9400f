/*
 * Keeps a process-wide indent level and base time for timing marks: an init call resets both to
 * the given indent and the current time, and other calls add indent to the level and fill an array
 * with indentFilling once per level, treating a negative level as zero.
 */
using System;

namespace SelteRex
{
public class iosoDebug
{
    private static int g_indent = 0;
    private static DateTime g_baseTime = DateTime.Now;

    public static void WriteNewTimePoint(string mark, int indent = 0, bool init = false, string indentFilling = "   ", string parentPrefix = "")
    {
        try
        {
            if (init)
            {
                g_indent = indent;
                g_baseTime = DateTime.Now;
                return;
            }
            g_indent += indent;
            string[] arr = new string[g_indent > 0 ? g_indent : 0];
            for (int i = 0; i < arr.Length; i++)
                arr[i] = indentFilling;
        }
        catch (Exception)
        {
        }
    }
}
}
