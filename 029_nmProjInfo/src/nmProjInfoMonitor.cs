/*
 * An element's text position, selection range and colours are kept per reference index, where -1
 * marks a field that is not set yet. A typed list collects these records, with storage and access
 * handed to nmShared.nmListHelper and lookup done by reference index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjInfo
{
    public class nmElemTextPos
    {
        public int iRefIndex = -1;

        public int iStart = -1;
        public int iLen = -1;

        public int iSelStart = -1;
        public int iSelLen = -1;

        public Color clrForeColor = nmMUI.nmMUISupport.clrForeColorDefault;
        public Color clrBackColor = nmMUI.nmMUISupport.clrBackColorDefault;
        // Per text row (key: row index) the (start, length) pieces of an element that spans rows.
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<(int, int)>> Fragments = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<(int, int)>>();
    }
    public class nmElemTextPosCln : System.Collections.CollectionBase
    {
        public int Add(nmElemTextPos nmrppItem)
        {
            return nmShared.nmListHelper.Add(this.List, nmrppItem);
        }
        /// <summary>
        /// Builds a record with all fields unset and returns the stored instance, found again by
        /// the index Add returns.
        /// </summary>
        public nmElemTextPos AddNew()
        {
            return this.Item(Add(new nmElemTextPos()));
        }
        public nmElemTextPos Item(int iIndex)
        {
            return (nmElemTextPos)nmShared.nmListHelper.Item(this.List, iIndex);
        }
        /// <summary>
        /// Linear scan that returns the first record with this reference index, or null if none
        /// matches.
        /// </summary>
        public nmElemTextPos ItemByRef(int iRefIndex)
        {
            for (int iIt = 0; iIt < Count; iIt++)
            {
                if (iRefIndex == Item(iIt).iRefIndex)
                    return Item(iIt);
            }
            return null;
        }
        public int IndexOf(nmElemTextPos nmrppItem)
        {
            return nmShared.nmListHelper.IndexOf(this.List, nmrppItem);
        }
    }
}
