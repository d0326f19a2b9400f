/*
 * Caches name searches over template texts, keyed by name alone. The first query for a name
 * searches the text passed with it and stores the result. Later queries for that name reuse the
 * stored matches and ignore the text given. Names with no occurrence are not stored, so they are
 * searched again on each query and give -1.
 */
using System.Collections;

namespace nmProjInfo
{
    public class nmRefPointsPositionsCashe
    {
        private ArrayList m_nmRefPointPositionsArray = new ArrayList();

        public int GetRefPointPos(string sModelTemplateText, string sRefPointName, int iIndex)
        {
            nmRefPointPositions positions = ChekRefPointAndRetIfExist(sModelTemplateText, sRefPointName);
            if (positions == null)
                return -1;

            return positions.GetRefPointPos(iIndex);
        }

        public int GetRefPointPosCount(string sModelTemplateText, string sRefPointName)
        {
            nmRefPointPositions positions = ChekRefPointAndRetIfExist(sModelTemplateText, sRefPointName);
            if (positions == null)
                return -1;

            return positions.GetRefPointPosCount();
        }

        public int GetRefPointIndexByPos(string sModelTemplateText, string sRefPointName, int iPos)
        {
            nmRefPointPositions positions = ChekRefPointAndRetIfExist(sModelTemplateText, sRefPointName);
            if (positions == null)
                return -1;

            return positions.GetRefPointIndexByPos(iPos);
        }

        private nmRefPointPositions ChekRefPointAndRetIfExist(string sModelTemplateText, string sRefPointName)
        {
            for (int i = 0; i < m_nmRefPointPositionsArray.Count; i++)
            {
                nmRefPointPositions rp = (nmRefPointPositions)m_nmRefPointPositionsArray[i];
                // The text is not compared, so a changed template queried with the same name still
                // gets the old positions.
                if (rp.GetName() == sRefPointName)
                    return rp;
            }
            return AddRefPoint(sModelTemplateText, sRefPointName);
        }

        private nmRefPointPositions AddRefPoint(string sModelTemplateText, string sRefPointName)
        {
            nmRefPointPositions rp = new nmRefPointPositions();
            // A failed search stores nothing and returns null, which the public methods turn into
            // -1.
            if (!rp.FindRefPointPositions(sModelTemplateText, sRefPointName))
                return null;
            m_nmRefPointPositionsArray.Add(rp);

            return rp;
        }
    }
}
