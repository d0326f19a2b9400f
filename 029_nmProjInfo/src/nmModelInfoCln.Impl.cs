/*
 * A typed list of nmModelInfo over CollectionBase, with most storage operations handed to
 * nmListHelper and searches done by linear scans. CreateCopy copies each model for a given
 * connection and then relinks transfer files within the copy. UpdateTransferFiles does this in two
 * passes: it pools every input and output file of all models, then repoints each input's transfer
 * file to the pooled file with the same ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using nmShared;
using nmShared2;
using nmMUI;

using nmSharedConst;

namespace nmProjInfo
{
    [Serializable]
    public class nmModelInfoCln : CollectionBase
    {
        // Typed enumeration for the callers that walk the models with foreach (var m in Models).
        public new IEnumerator<nmModelInfo> GetEnumerator() { foreach (nmModelInfo m in List) yield return m; }

        public nmModelInfo this[int index]
        {
            get { return GetItem(index); }
            set { nmListHelper.Set(List, index, value); }
        }

        /// <summary>
        /// A uint argument selects by model ID, not by position, so this[3u] and this[3] can return
        /// different models.
        /// </summary>
        public nmModelInfo this[uint index]
        {
            get { return GetItem(index); }
        }

        public nmModelInfo this[string name]
        {
            get { return GetItem(name); }
        }

        public int Add(nmModelInfo nmmiItem)
        {
            return nmListHelper.Add(List, nmmiItem);
        }

        public nmModelInfo AddNew()
        {
            // AddNew relies on Add returning the index of the new item.
            return this[Add(new nmModelInfo())];
        }

        public void AddRange(nmModelInfoCln nmmiCln)
        {
            nmListHelper.AddRange(List, nmmiCln);
        }

        public void AddRange(nmModelInfo[] arr)
        {
            nmListHelper.AddRange(List, arr);
        }

        public nmModelInfo GetItem(int iIndex)
        {
            return (nmModelInfo)(nmListHelper.Item(List, iIndex));
        }

        public nmModelInfo GetItem(string sName)
        {
            // Returns the first model whose name is ordinally equal, or null.
            for (int i = 0; i < Count; i++)
                if (this[i].Name.Equals(sName))
                    return this[i];
            return null;
        }

        public nmModelInfo GetItem(uint uiID)
        {
            // Returns the first model with this ID, or null.
            for (int i = 0; i < Count; i++)
                if (uiID == this[i].ID)
                    return this[i];
            return null;
        }

        public int IndexOf(nmModelInfo nmmiItem)
        {
            return nmListHelper.IndexOf(List, nmmiItem);
        }

        public int IndexOf(uint uiID)
        {
            return nmListHelper.IndexOf(List, GetItem(uiID));
        }

        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        public bool Move(nmModelInfo nmmiItem, int iIndexNew)
        {
            return nmListHelper.Move(List, nmmiItem, iIndexNew);
        }

        public nmModelInfoCln CreateCopy(IConnectionInfo connection)
        {
            nmModelInfoCln cln = new nmModelInfoCln();
            foreach (nmModelInfo item in this)
                cln.Add(item.CreateCopy(connection));

            // Relinking on the copy makes its input files refer to files among the copied models.
            UpdateTransferFiles(cln);

            return cln;
        }

        public nmModelInfo[] ToArray()
        {
            // Returns references in list order; an empty collection gives an empty array.
            nmModelInfo[] arr = new nmModelInfo[Count];  
            if (Count > 0)
            {
                for (int i = 0; i < Count; i++)
                {
                    arr[i] = this[i];
                }
            }
            return arr;
        }


        public static void UpdateTransferFiles(nmModelInfoCln nmiCln)
        {
            // The pool must hold the files of all models before relinking, because an input can
            // refer to a file of any model, including a later one.
            nmDataFileInfoCln nmdfic = new nmDataFileInfoCln();
            foreach (nmModelInfo nmi in nmiCln)
            {
                foreach (nmDataFileInfo item in nmi.InFiles)
                    nmdfic.Add(item);
                foreach (nmDataFileInfo item in nmi.OutFiles)
                    nmdfic.Add(item);
            }

            foreach (nmModelInfo nmi in nmiCln)
            {
                foreach (nmDataFileInfo nmfi_transince in nmi.InFiles)
                {
                    // Inputs without a transfer file are left alone.
                    if (nmfi_transince.nmdfiTransferFile != null)
                        nmfi_transince.nmdfiTransferFile = nmdfic.GetItem(nmfi_transince.nmdfiTransferFile.ID);
                }
            }
        }

        public void UpdateTransferFiles()
        {
            UpdateTransferFiles(this);
        }

        public bool IsNonSTDModelPresent
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    Guid gd = this[i].ModelTypeGuid;
                    // Any model that is neither standard nor Loop makes this true; an empty
                    // collection gives false.
                    if (gd != nmModelTypeGuides.standartModel && 
                        gd != nmModelTypeGuides.Loop )
                        return true;
                }
                return false;
            }
        }

    }
}
