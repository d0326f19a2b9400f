/*
 * Compares strings ordinally, char by char, and orders null before any string.
 */
namespace nmShared
{
    public class nmStringHelper
    {
        /// <summary>
        /// For example, "ab" vs "abc" returns -1: the shared prefix matches, so the shorter string
        /// comes first. Two nulls compare equal.
        /// </summary>
        public static int Compare(string s1, string s2)
        {
            if (s1 == null && s2 == null)
                return 0;

            if (s1 == null)
                return -1;

            if (s2 == null)
                return 1;

            for (int i = 0; i < s1.Length && i < s2.Length; i++)
            {
                if (s1[i] < s2[i])
                    return -1;
                if (s1[i] > s2[i])
                    return 1;
            }
            if (s1.Length != s2.Length)
            {
                if (s1.Length < s2.Length)
                    return -1;
                else
                    return 1;
            }

            return 0;
        }
        public nmStringHelper()
        {
        }
    }
}
