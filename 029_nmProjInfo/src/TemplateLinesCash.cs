/*
 * Holds a template's parsed line list together with a cache of reference point positions. It is
 * built empty, from raw text or around an existing line list. Text reads back through that list.
 */
using System;
using nmShared;
using nmSharedConst;
using nmTextView;
using System.Collections.Concurrent;

namespace nmProjInfo
{
    /// <summary>
    /// store position
    /// </summary>
    public class TemplateLinesCash
    {
        [NonSerialized]
        public nmLineList Lines = new nmLineList();
        [NonSerialized]
        public nmRefPointsPositionsCashe RefPointsCashe = new nmRefPointsPositionsCashe();

        public TemplateLinesCash()
        {
        }

        public TemplateLinesCash(string sText)
        {
            Lines.Parse(sText);
        }

        public TemplateLinesCash(nmLineList posList)
        {
            // The given list is stored as is, so the caller and this cache share one list.
            Lines = posList;
        }

        public string Text
        {
            get
            {
                return Lines.Text;
            }
        }
    }
}
