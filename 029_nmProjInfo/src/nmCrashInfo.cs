/*
 * Describes crash points (an error code plus the model, file, parameter, reference point and task
 * it came from, with a caption, a description and a Checked flag) and keeps them in a typed list.
 * The list finds items by position or by matching every identifying field, and it can deep-copy
 * itself. IsEqualStr supplies the field comparison, treating null and empty strings as the same
 * value. Index checks, IndexOf and Move are handed to nmShared.nmListHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections;


namespace nmProjInfo
{
    [Serializable]
    public class nmCrashInfo
    {
        public bool   Checked     = false;
        public int    Code        = 0;
        public string Caption     = null;
        public string Description = null;
        public string ModelName   = null;
        public string FileName    = null;
        public string ParamName   = null;
        public string RefPoint    = null;
        public string TaskName    = null;

        public Dictionary<string, string> Logs = null;

        /// <summary>
        /// The parameterless constructor leaves Checked false, while the eight-argument constructor
        /// sets it true.
        /// </summary>
        public nmCrashInfo() 
        {
            Init(false, 0, null, null, null, null, null, null, null);
        }

        public nmCrashInfo(int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName) 
        {
            Init(true, iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName);
        }

        public nmCrashInfo(bool bChecked, int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName)
        {
            Init(bChecked, iCode, sCaption, sDescription, sModelName, sFileName, sParamName, sRefPoint, sTaskName);
        }

        /// <summary>
        /// Logs is not assigned here, so it keeps its current value; CreateCopy and ApplyTo leave
        /// it alone as well.
        /// </summary>
        public void Init(bool bChecked, int iCode, string sCaption, string sDescription, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName)
        {
            Checked     = bChecked;
            Code        = iCode;
            Caption     = sCaption;
            Description = sDescription;
            ModelName   = sModelName;
            FileName    = sFileName;
            ParamName   = sParamName;
            RefPoint    = sRefPoint;
            TaskName    = sTaskName;
        }

        /// <summary>
        /// Null and "" count as equal. Otherwise the comparison is the ordinal string ==, so null
        /// vs "a" is false and "a" vs "A" is false.
        /// </summary>
        public static bool IsEqualStr(string s1, string s2)
        {
            return ((s1 == null || s1.Length == 0) && (s2 == null || s2.Length == 0)) || s2 == s1;
        }

        /// <summary>
        /// Builds a new object from the same field values. The copy's Logs stays null.
        /// </summary>
        public nmCrashInfo CreateCopy()
        {
            return new nmCrashInfo(Checked, Code, Caption, Description, ModelName, FileName, ParamName, RefPoint, TaskName);
        }

        public void ApplyTo(nmCrashInfo target)
        {
            target.Checked     = this.Checked    ;
            target.Code        = this.Code       ;
            target.Caption     = this.Caption    ;
            target.Description = this.Description;
            target.FileName    = this.FileName   ;
            target.ModelName   = this.ModelName  ;
            target.ParamName   = this.ParamName  ;
            target.RefPoint    = this.RefPoint   ;
            target.TaskName    = this.TaskName   ;
        }
    }

    [Serializable]
    public class nmCrashInfoCln : CollectionBase
    {
        public int Add(nmCrashInfo nmdfiItem)
        {
            return this.List.Add(nmdfiItem);
        }
    
        /// <summary>
        /// Add returns the new index, and Item reads the entry back from that index.
        /// </summary>
        public nmCrashInfo AddNew()
        {
            return Item(Add(new nmCrashInfo()));
        }
    
        /// <summary>
        /// An out-of-range index is logged through the shared log and yields null instead of
        /// throwing.
        /// </summary>
        public nmCrashInfo Item(int iIndex)
        {        
            if (CheckBounds(iIndex))
            {
                return (nmCrashInfo)List[iIndex];
            }

            nmShared.nmShared.SharedLog.AddToLogAssert("nmCrashInfoCln.Item(" + iIndex.ToString() + ") не найден!");

            return null;
        }

        /// <summary>
        /// Linear scan that returns the first entry where the code and all six strings match under
        /// IsEqualStr. Caption and Checked are not compared. sMessage is matched against
        /// Description. Returns null when nothing matches.
        /// </summary>
        public nmCrashInfo Item(int iCode, string sMessage, string sModelName, string sFileName, string sParamName, string sRefPoint, string sTaskName)
        {
            for (int i = 0; i < Count; i++)
            {
                nmCrashInfo nmdfiItem = Item(i);

                if (nmdfiItem.Code == iCode && nmCrashInfo.IsEqualStr(nmdfiItem.Description, sMessage) 
                    && nmCrashInfo.IsEqualStr(nmdfiItem.ModelName, sModelName) && nmCrashInfo.IsEqualStr(nmdfiItem.FileName, sFileName) && nmCrashInfo.IsEqualStr(nmdfiItem.ParamName, sParamName) 
                    && nmCrashInfo.IsEqualStr(nmdfiItem.RefPoint, sRefPoint) && nmCrashInfo.IsEqualStr(nmdfiItem.TaskName, sTaskName))
                {
                    return nmdfiItem;
                }
            }

            return null;
        }

        public int IndexOf(nmCrashInfo nmdfiItem)
        {
            return nmShared.nmListHelper.IndexOf(List, nmdfiItem);
        }
    
        public bool CheckBounds(int iIndex)
        {
            return nmShared.nmListHelper.CheckBounds(List, iIndex);
        }
  
        public bool Move(nmCrashInfo nmdfiItem, int iIndexNew)
        {
            return nmShared.nmListHelper.Move(List, nmdfiItem, iIndexNew);
        }

        public void SelectAll(bool bChecked)
        {
            for (int i = 0; i < Count; i++)
            {
                Item(i).Checked = bChecked;
            }
        }

        /// <summary>
        /// Each item is copied with nmCrashInfo.CreateCopy, so editing the copy's items leaves the
        /// original's items unchanged.
        /// </summary>
        public nmCrashInfoCln CreateCopy()
        {
            nmCrashInfoCln retval = new nmCrashInfoCln();

            foreach (nmCrashInfo i in this)
            {
                retval.Add(i.CreateCopy());
            }

            return retval;
        }
    }
}
