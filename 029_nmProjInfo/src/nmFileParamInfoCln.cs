using System;
using nmShared;
using nmSharedConst;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;

namespace nmProjInfo
{
    /// <summary>
    /// nmFileParamInfoCln
    /// </summary>
    [Serializable]
    public class nmFileParamInfoCln : CollectionBase
    {
        // Typed enumeration for the callers that walk the items with foreach (var x in ...).
        public new System.Collections.Generic.IEnumerator<nmFileParamInfo> GetEnumerator() { foreach (nmFileParamInfo x in List) yield return x; }

        /// <summary>
        /// item at position indicated
        /// </summary>
        public nmFileParamInfo this[int index]
        {
            // Read by position; the same lookup GetItem(int) uses.
            get { return this.GetItem(index); }
            set { nmListHelper.Set(List, index, value); }
        }


        /// <summary>
        /// item with given ID
        /// </summary>
        public nmFileParamInfo this[uint id]
        {
            // Returns the first item in list order whose ID matches, or null when none does.
            get
            {
                foreach (nmFileParamInfo oParam in this)
                    if (id == oParam.ID)
                        return oParam;
                return null;
            }
            // Replaces only the first item with a matching ID. When no item has that ID, nothing
            // is added and the assignment has no effect.
            set
            {
                for (var i = 0; i < Count; i++)
                {
                    nmFileParamInfo fpi = this[i];
                    if (id == fpi.ID)
                    {
                        this[i] = value;
                        break; //end for
                    }
                }
            }
        }


        #region Methods

        public const string DefaultXmlName = "params";

        /// <summary>
        /// insert into position
        /// </summary>
        public int Insert(int pos, nmFileParamInfo nmfpiItem)
        {
            return nmListHelper.Insert(List, pos, nmfpiItem);
        }

        /// <summary>
        /// add new item
        /// </summary>
        public int Add(nmFileParamInfo nmfpiItem)
        {
            return nmListHelper.Add(List, nmfpiItem);
        }

        /// <summary>
        /// add new item and return it
        /// </summary>
        public nmFileParamInfo AddNew()
        {
            // Uses the value returned by Add as the position, so the item handed back is the one
            // just stored.
            return this[this.Add(new nmFileParamInfo())];
        }

        /// <summary>
        /// add
        /// </summary>
        public void AddCln(nmFileParamInfoCln nmfpiCln)
        {
            // A null or empty source does nothing. The same item objects are passed to Add; use
            // CreateCopy when the two collections must not share items.
            if (nmfpiCln == null || nmfpiCln.Count <= 0)
                return;

            for (var i = 0; i < nmfpiCln.Count; i++)
                this.Add(nmfpiCln[i]);
        }

        /// <summary>
        /// get item by index
        /// </summary>
        public nmFileParamInfo GetItem(int iIndex)
        {
            return (nmFileParamInfo)nmListHelper.Item(List, iIndex);
        }

        /// <summary>
        /// get item by name
        /// </summary>
        public nmFileParamInfo GetItem(nmProjInfoCls nmpiProj, string sName)
        {
            return this.GetItem(nmpiProj, sName, false);
        }

        /// <summary>
        /// get item by name
        /// </summary>
        public nmFileParamInfo GetItem(nmProjInfoCls nmpiProj, string sName, bool bIgnoreTransfer)
        {
            // Names are resolved through the project, so a null project yields null even if a
            // matching item exists. sName must be non-null whenever the collection has items.
            if (nmpiProj == null)
                return null;

            for (var i = 0; i < Count; i++)
            {
                // With bIgnoreTransfer set, Transfer-type params are skipped, so a later
                // non-transfer item with the same name is found instead.
                if (bIgnoreTransfer && this[i].Type == nmFileParamType.Transfer)
                    continue;
                if (sName.Equals(nmpiProj.ParamGetName(this[i])))
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// get item by name
        /// </summary>
        public nmFileParamInfo ItemByRealName(nmProjInfoCls nmpiProj, string sName)
        {
            // Compares the stored Name directly rather than the project-resolved name. The project
            // is only checked for null.
            if (nmpiProj == null)
                return null;

            for (var i = 0; i < Count; i++)
            {
                if (sName.Equals(this[i].Name))
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// get item by ID
        /// </summary>
        public nmFileParamInfo GetItem(uint uiID)
        {
            for (var i = 0; i < Count; i++)
            {
                if (uiID == this[i].ID)
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// get index
        /// </summary>
        public int IndexOf(nmFileParamInfo nmfpiItem)
        {
            return nmListHelper.IndexOf(List, nmfpiItem);
        }

        /// <summary>
        /// get index by Id
        /// </summary>
        public int IndexOf(uint uiID)
        {
            return nmListHelper.IndexOf(List, GetItem(uiID));
        }

        /// <summary>
        /// check bounds
        /// </summary>
        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        /// <summary>
        /// move item to specified index
        /// </summary>
        public bool Move(nmFileParamInfo nmfpiItem, int iIndexNew)
        {
            return nmListHelper.Move(List, nmfpiItem, iIndexNew);
        }

        /// <summary>
        /// remove
        /// </summary>
        public bool Remove(nmFileParamInfo nmfpiItem)
        {
            return this.Remove(IndexOf(nmfpiItem));
        }

        /// <summary>
        /// remove
        /// </summary>
        public bool Remove(uint uiID)
        {
            var p = this.GetItem(uiID);
            return this.Remove(p);
        }

        /// <summary>
        /// remove
        /// </summary>
        public bool Remove(int iIndex)
        {
            var item = this[iIndex];
            return nmListHelper.Remove(List, iIndex);
        }

        /// <summary>
        /// return number of all file-params
        /// </summary>
        public int FileLinkedParamsCount()
        {
            // Counts only params whose LinkType is File. An empty collection gives 0.
            var res = 0;
            foreach (nmFileParamInfo oParam in this)
                if (nmFileParamLinkType.File == oParam.LinkType)
                    res++;

            return res;
        }

        /// <summary>
        /// create copy
        /// </summary>
        public nmFileParamInfoCln CreateCopy()
        {
            // Each item is cloned through its own CreateCopy and list order is kept, so the result
            // shares no items with this collection.
            var obj = new nmFileParamInfoCln();

            foreach (nmFileParamInfo nmfpi in this)
            {
                obj.Add(nmfpi.CreateCopy());
            }

            return obj;
        }

        /// <summary>
        /// to xml
        /// </summary>
        public XElement ToXml(XElement xndParent, bool dropTransfers = true, string name = DefaultXmlName)
        {
            // The element is created even when the collection is empty. It is attached only when a
            // parent is given and returned in every case.
            var xndSeria = new XElement(name);

            foreach (nmFileParamInfo cls in this)
                cls.ToXml(xndSeria, dropTransfers);

            if (xndParent != null) xndParent.Add(xndSeria);
            return xndSeria;
        }

        /// <summary>
        /// from xml
        /// </summary>
        public nmFileParamInfoCln FromXml(XElement xnd)
        {
            // A null element returns null and leaves the current items untouched.
            if (xnd == null) return null;

            // Any other input clears existing items first, so an element with no matching children
            // leaves the collection empty.
            Clear();

            // Only children named nmFileParamInfo.DefaultXmlName are read; other children are
            // ignored.
            foreach (XElement xndThis in xnd.Elements(nmFileParamInfo.DefaultXmlName))
            {
                var p = (new nmFileParamInfo()).FromXml(xndThis);
                Add(p);
            }

            return this;
        }

        /// <summary>
        /// Converts collection to array.
        /// </summary>
        public nmFileParamInfo[] ToArray()
        {
            // Returns a snapshot array; later changes to the collection do not affect it.
            return nmArrayHelper.ToArray<object, nmFileParamInfo>(base.InnerList.ToArray());
        }

        #endregion Methods

    }//class
}
