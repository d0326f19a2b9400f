/*
 * Represents a coloured, optionally tagged text range between two points, where Y is the line and
 * X the column, and keeps a list of such ranges. The constructors that take points pass them
 * through ResetSelectionBounds so that Start never comes after End. The list finds ranges by
 * reference-equal Tag and groups them by the lines they cover within a window of lines.
 */
namespace nmTextView
{
    using System.Drawing;
    public class nmTextViewerSelection
    {
        public object Tag = null;
        public Point Start = new Point(0, 0);
        public Point End = new Point(0, 0);
        public Color BackColor = SystemColors.Window;
        public Color ForeColor = SystemColors.WindowText;
        public nmTextViewerSelection() { }
        public nmTextViewerSelection(int iStartX, int iStartY, int iEndX, int iEndY, Color clrFore, Color clrBack) { Init(new Point(iStartX, iStartY), new Point(iEndX, iEndY), clrFore, clrBack, false, null); }
        public nmTextViewerSelection(Point ptStart, Point ptEnd, Color clrFore, Color clrBack, object tag) { Init(ptStart, ptEnd, clrFore, clrBack, false, tag); }
        public nmTextViewerSelection(Point ptStart, Point ptEnd, Color clrFore, Color clrBack) { Init(ptStart, ptEnd, clrFore, clrBack, false, null); }
        /// <summary>
        /// Every constructor with points comes here with bDropValueIfEqual false, so a zero-length
        /// range keeps its points instead of becoming (-1,-1).
        /// </summary>
        private void Init(Point ptStart, Point ptEnd, Color clrFore, Color clrBack, bool bDropValueIfEqual, object tag)
        {
            nmTextViewerSelection.ResetSelectionBounds(ref ptStart, ref ptEnd, bDropValueIfEqual);
            Start = ptStart;
            End = ptEnd;
            ForeColor = clrFore;
            BackColor = clrBack;
            Tag = tag;
        }
        public bool IsSingleLine { get { return Start.Y == End.Y; } }
        /// <summary>
        /// Empty when Start lies on a negative line, as after an equal pair is dropped to (-1,-1),
        /// or when End lies on an earlier line than Start; columns are not checked.
        /// </summary>
        public bool IsEmpty { get { return ((Start.Y < 0) || (End.Y < Start.Y)); } }
        /// <summary>
        /// Orders the pair by line, then by column; for example (5,2),(1,2) becomes (1,2),(5,2). A
        /// pair equal on both axes is reset to (-1,-1) only when bDropValueIfEqual is true.
        /// </summary>
        public static void ResetSelectionBounds(ref Point ptStart, ref Point ptEnd, bool bDropValueIfEqual)
        {
            if ((ptStart.Y > ptEnd.Y) || ((ptStart.Y == ptEnd.Y) && (ptStart.X > ptEnd.X)))
            { // selection goes backwards: reorder
                Point ptTmp = ptStart;
                ptStart = new Point(ptEnd.X, ptEnd.Y); ptEnd = new Point(ptTmp.X, ptTmp.Y);
            }
            else if ((ptStart.Y == ptEnd.Y) && (ptStart.X == ptEnd.X) && bDropValueIfEqual)
            { // start equals end: empty selection
                ptStart = new Point(-1, -1);
                ptEnd = ptStart;
            }
        }
        /// <summary>
        /// Both ends are inclusive and Start is assumed not to follow End; for example, with Start
        /// (3,1) and End (2,4), the points (0,2) and (2,4) are inside, while (2,1) and (3,4) are
        /// not.
        /// </summary>
        public bool CheckPosition(Point pos)
        {
            return (pos.Y >= Start.Y) && (pos.Y <= End.Y) // y-coordinate is in range
                && ((pos.Y != Start.Y) || (pos.X >= Start.X))  // in the start-line, the cursor must be greater or equal
                && ((pos.Y != End.Y) || (pos.X <= End.X));  // in the end-line, the cursor must be smaller or equal
        }
    }
    public class nmTextViewerSelectionList
    {
        public nmTextViewerSelection this[int iIndex] { get { return (nmTextViewerSelection)m_arrSelection[iIndex]; } }
        /// <summary>
        /// Returns the index at which the range was appended.
        /// </summary>
        public int Add(nmTextViewerSelection tvsNew) { return m_arrSelection.Add(tvsNew); }
        public void Remove(nmTextViewerSelection tvsNew) { m_arrSelection.Remove(tvsNew); }
        public void RemoveAt(int iIndex) { m_arrSelection.RemoveAt(iIndex); }
        public void Clear() { m_arrSelection.Clear(); }
        public int Count { get { return m_arrSelection.Count; } }
        /// <summary>
        /// The first range whose Tag is the same object as tag, or null.
        /// </summary>
        public nmTextViewerSelection FindFirstByTag(object tag)
        {
            foreach (nmTextViewerSelection sel in m_arrSelection)
                if (sel.Tag == tag)
                    return sel;
            return null;
        }
        /// <summary>
        /// For each line from iTopLine to iBottomLine, the ranges with this Tag that cover it.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<nmTextViewerSelection>> GetLineIndexByTag(object tag, int iTopLine, int iBottomLine)
        {
            var res = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<nmTextViewerSelection>>();
            foreach (nmTextViewerSelection sel in m_arrSelection)
            {
                if (sel.Tag != tag)
                    continue;
                for (int i = System.Math.Max(iTopLine, sel.Start.Y); i <= System.Math.Min(iBottomLine, sel.End.Y); i++)
                {
                    // Only lines covered by a matching range get a key.
                    if (!res.TryGetValue(i, out var list))
                        res[i] = list = new System.Collections.Generic.List<nmTextViewerSelection>();
                    list.Add(sel);
                }
            }
            return res;
        }
        private System.Collections.ArrayList m_arrSelection = new System.Collections.ArrayList();
    }
}
