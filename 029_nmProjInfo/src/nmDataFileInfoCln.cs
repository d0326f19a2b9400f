using System;
using System.IO;
using nmShared;
using nmSharedConst;
using System.Xml;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;

namespace nmProjInfo
{
    /// <summary>
    /// Collection of nmDataFileInfo
    /// </summary>
    [Serializable]
    public class nmDataFileInfoCln : CollectionBase
    {
        // Typed enumeration for the callers that walk the items with foreach (var x in ...).
        public new System.Collections.Generic.IEnumerator<nmDataFileInfo> GetEnumerator() { foreach (nmDataFileInfo x in List) yield return x; }

        /// <summary>
        /// item at position indicated
        /// </summary>
        public nmDataFileInfo this[int index]
        {
            // Set goes through nmListHelper, while GetItem(int) indexes List directly.
            get { return this.GetItem(index); }
            set { nmListHelper.Set(List, index, value); }
        }

        /// <summary>
        /// item with given ID
        /// </summary>
        public nmDataFileInfo this[uint id]
        {
            // Read-only lookup. Returns null when no file has the ID.
            get
            {
                return GetItem(id);
            }
        }

        #region Методы

        public const string DefaultXmlName = "files";

        /// <summary>
        /// add new item
        /// </summary>
        public int Add(nmDataFileInfo nmdfiItem)
        {
            // Returns the position of the new item, which AddNew reads back.
            return List.Add(nmdfiItem);
        }

        /// <summary>
        /// Adds new items
        /// </summary>
        public void AddCln(nmDataFileInfoCln nmdfiCln)
        {
            // A null or empty source does nothing. The same file objects end up in both
            // collections.
            if (nmdfiCln == null || nmdfiCln.Count <= 0)
                return;

            for (var i = 0; i < nmdfiCln.Count; i++)
                this.Add(nmdfiCln[i]);
        }

        /// <summary>
        /// add new item and return it
        /// </summary>
        public nmDataFileInfo AddNew()
        {
            return this[this.Add(new nmDataFileInfo())];
        }

        /// <summary>
        /// Gets item by index
        /// </summary>
        public nmDataFileInfo GetItem(int iIndex)
        {
            // An index outside 0..Count-1 throws ArgumentOutOfRangeException from List.
            return (nmDataFileInfo)List[iIndex];
        }

        /// <summary>
        /// Gets item by name
        /// </summary>
        public nmDataFileInfo GetItem(string sName)
        {
            for (var i = 0; i < Count; i++)
            {
                if (this[i].Name.Equals(sName))
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// Gets item by name
        /// </summary>
        public nmDataFileInfo GetItemByFileName(string file_name)
        {
            for (var i = 0; i < Count; i++)
            {
                // Matches only the file-name part of LocalPath, using a case-sensitive,
                // culture-sensitive comparison. The first match wins.
                if (string.Compare(System.IO.Path.GetFileName(this[i].LocalPath), file_name) == 0)
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// Gets item by ID
        /// </summary>
        public nmDataFileInfo GetItem(uint uiID)
        {
            // The first file with the ID wins; null when none.
            for (var i = 0; i < Count; i++)
            {
                if (this[i].ID == uiID)
                    return this[i];
            }
            return null;
        }

        /// <summary>
        /// Gets index
        /// </summary>
        public int IndexOf(nmDataFileInfo nmdfiItem)
        {
            return nmListHelper.IndexOf(List, nmdfiItem);
        }

        /// <summary>
        /// Checks bounds
        /// </summary>
        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        /// <summary>
        /// Moves item to specified index
        /// </summary>
        public bool Move(nmDataFileInfo nmdfiItem, int iIndexNew)
        {
            return nmListHelper.Move(List, nmdfiItem, iIndexNew);
        }

        /// <summary>
        /// Creates copy
        /// </summary>
        public nmDataFileInfoCln CreateCopy()
        {
            var obj = new nmDataFileInfoCln();

            // Each file is cloned through nmDataFileInfo.CreateCopy, so templates, params and ref
            // points are not shared.
            foreach (nmDataFileInfo nmdfi in this)
            {
                obj.Add(nmdfi.CreateCopy());
            }

            return obj;
        }

        /// <summary>
        /// Removes
        /// </summary>
        public bool Remove(int index)
        {
            return nmListHelper.Remove(List, index);
        }

        /// <summary>
        /// Removes
        /// </summary>
        public bool Remove(nmDataFileInfo nmdfi)
        {
            return this.Remove(IndexOf(nmdfi));
        }

        /// <summary>
        /// Removes
        /// </summary>
        public bool Remove(uint uiID)
        {
            var p = this.GetItem(uiID);
            return this.Remove(p);
        }

        /// <summary>
        /// Сохранить в Xml
        /// </summary>
        public XElement ToXml(
            XElement xndParent = null,
            bool dropTransfers = true,
            bool dropFileTemplates = true,
            string name = DefaultXmlName)
        {
            var xndSeria = new XElement(name);

            // The name argument is not passed on, so each file is written under its own default
            // name.
            foreach (nmDataFileInfo nmdfi in this)
                nmdfi.ToXml(xndSeria, dropTransfers, dropFileTemplates);

            if (xndParent != null) xndParent.Add(xndSeria);
            return xndSeria;
        }

        /// <summary>
        /// Загрузить из Xml
        /// </summary>
        public nmDataFileInfoCln FromXml(XElement xnd)
        {
            // A null element returns null without clearing. Otherwise existing files are removed
            // before only "file" children are read.
            if (xnd == null) return null;

            Clear();

            foreach (XElement xndThis in xnd.Elements(nmDataFileInfo.DefaultXmlName))
            {
                var nmdfi = (new nmDataFileInfo()).FromXml(xndThis);
                Add(nmdfi);
            }

            return this;
        }

		#endregion Методы

    }//class
}
