/*
 * Finds every literal occurrence of a name in a template text and answers queries about those
 * matches, by match index or by text position.
 */
using System;
using System.Text.RegularExpressions;

namespace nmProjInfo
{
    public class nmRefPointPositions
    {
        private MatchCollection mc;
        private string sRefPointName = "";

        public bool FindRefPointPositions(string sModelTemplateText, string sRefPointNewName)
        {
            sRefPointName = sRefPointNewName;

            // Escaping makes regex characters in the name match literally.
            Regex regrp = new Regex(Regex.Escape(sRefPointName));
            try
            {
                mc = regrp.Matches(sModelTemplateText);
            }
            catch
            {
                return false;
            }
            // With no matches it returns false but keeps the empty result, so IsPositionsFound
            // still reports true.
            if (mc.Count <= 0)
                return false;

            return true;
        }

        public int GetRefPointPos(int iIndex)
        {
            if (mc == null || mc.Count <= iIndex || iIndex < 0)
                return -1;

            if (!mc[iIndex].Success)
                return -1;

            return mc[iIndex].Index;
        }


        public int GetRefPointIndexByPos(int iPos)
        {
            if (mc == null || mc.Count <= 0 || iPos < 0)
                return -1;

            
            for (int i=0; i< mc.Count; i++)
            {
                // The end is inclusive: a match at 10 of length 4 covers positions 10 through 14.
                if (mc[i].Index <= iPos && iPos <= mc[i].Index + mc[i].Length )
                    return i;
            }

            return -1;
        }

        public string GetName()
        {
            return sRefPointName;
        }


        public bool IsPositionsFound()
        {
            if (mc != null)
                return true;
            return false;
        }

        public int GetRefPointPosCount()
        {
            if (mc != null)
                return mc.Count;
            // -1 means no search has run yet.
            return -1;
        }
    }
}
