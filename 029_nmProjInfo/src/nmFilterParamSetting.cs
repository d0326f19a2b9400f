/*
 * Holds per-parameter filter limits and the collection that groups them with display flags, with
 * copy and serialization support. Each nmFilterParamSetting ties a RefID to optional lower and
 * upper bounds. nmFilterParamSettings keeps these settings in its base list, finds them by
 * position or by RefID, and carries an extra AdditionalParam array whose bounds are untyped
 * objects. The collection serializes through ISerializable by calling the base Serialize and
 * Deserialize helpers; only when reading does it pass itself as the last argument, and its
 * AfterOperation restores the defaults of two flags when reading either one fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using nmShared;
using nmSharedConst;
using nmMUI;

namespace nmProjInfo
{
    [Serializable]
    public class nmFilterParamSetting
    {
        public uint RefID;                  // odkaz na nmtBasicParam / nmParam
        public bool bLimitUpper = false;        // horni mez pomoci uLimitUpper
        public bool bLimitLower = false;        // dolni mez pomoci uLimitLower
        public double dLimitLower = 0;          // vlastni hodnota dolni meze
        /// <summary>
        /// Bounds default to the range 0 to 1, with both enabling flags off.
        /// </summary>
        public double dLimitUpper = 1;          // vlastni hodnota horni meze

        /// <summary>
        /// Overwrites all five fields of p, RefID included, so p ends up describing the same
        /// parameter; p must not be null.
        /// </summary>
        public void CopyTo(nmFilterParamSetting p)
        {
            p.bLimitLower = this.bLimitLower;
            p.bLimitUpper = this.bLimitUpper;
            p.dLimitLower = this.dLimitLower;
            p.dLimitUpper = this.dLimitUpper;
            p.RefID = this.RefID;
        }

        public nmFilterParamSetting CreateCopy()
        {
            var result = new nmFilterParamSetting();
            this.CopyTo(result);

            return result;
        }
    }   // public class nmFilterParamSetting

    [Serializable]
    public struct AdditionalParam
    {
        public bool bLimitUpper;        // horni mez pomoci uLimitUpper
        public bool bLimitLower;        // dolni mez pomoci uLimitLower
        public object dLimitUpper;          // vlastni hodnota horni meze
        public object dLimitLower;          // vlastni hodnota dolni meze

        /// <summary>
        /// Because dLimitLower and dLimitUpper are object fields, the copy refers to the same
        /// objects as the original, which gives the same result as plain struct assignment.
        /// </summary>
        public AdditionalParam CreateCopy()
        {
            return new AdditionalParam {
                bLimitLower = bLimitLower,
                bLimitUpper = bLimitUpper,
                dLimitLower= dLimitLower,
                dLimitUpper= dLimitUpper
                };
        }
    }

    [Serializable]
    public class nmFilterParamSettings : nmCollectionBaseSerializable, InmSerializeHelperSite, ISerializable
    {
        public AdditionalParam[] arrAddParam;

        public bool ShowFilteredOnly = false;
        [NonSerialized]
        public bool IgnoreAbnormal = false;

        public bool UseObjectivePrecision = true;

        public nmFilterParamSettings()
        {

        }
        /// <summary>
        /// Field initializers run before this body, so UseObjectivePrecision is already true and
        /// ShowFilteredOnly false before Deserialize fills them.
        /// </summary>
        protected nmFilterParamSettings(SerializationInfo info, StreamingContext context)
        {
            Deserialize(this, info, context, this);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(this, info, context, null);
        }

        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
            StreamingContext context, FieldInfo fi)
        {
            return false;
        }

        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
            StreamingContext context, FieldInfo fi, Exception e)
        {
            // Acts only on a failed read during deserialization; serialization passes a null site
            // and returns early here in any case.
            if (nmSerializeDirection.Deserialize != enuDirection)
                return false;
            if (e == null)
                return false;

            // A failed read of UseObjectivePrecision resets it to true, and one of
            // ShowFilteredOnly resets it to false, matching their initializers; a failure on any
            // other field changes nothing.
            switch (fi.Name)
            {
                case "UseObjectivePrecision":
                    this.UseObjectivePrecision = true;
                    break;
                case "ShowFilteredOnly":
                    this.ShowFilteredOnly = false;
                    break;
            }
            return false;
        }
        /// <summary>
        /// index by index
        /// </summary>
        public nmFilterParamSetting this[int iIndex]
        {
            get { return (nmFilterParamSetting)nmShared.nmListHelper.Item(this.List, iIndex); }
        }

        /// <summary>
        /// index by RefID
        /// </summary>
        public nmFilterParamSetting this[uint uiID]
        {
            // A linear scan returns the first setting whose RefID equals uiID, or null; with
            // duplicate RefIDs, later entries are unreachable here. An int argument such as
            // this[5] binds to the index overload, so a RefID lookup needs a uint, for example
            // this[5u].
            get
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (uiID == this[i].RefID)
                        return this[i];
                }
                return null;
            }
        }

        public bool CheckBounds(int iIndex)
        {
            return nmShared.nmListHelper.CheckBounds(List, iIndex);
        }

        public int Add(nmFilterParamSetting nmtiItem)
        {
            return List.Add(nmtiItem);
        }

        public nmFilterParamSetting AddNew()
        {
            // List.Add returns the new item's position, which the int indexer then uses to return
            // the stored instance.
            return this[Add(new nmFilterParamSetting())];
        }

        public int IndexOf(nmFilterParamSetting nmtiItem)
        {
            return List.IndexOf(nmtiItem);
        }

        public nmFilterParamSettings CreateCopy()
        {
            var result = new nmFilterParamSettings();

            result.UseObjectivePrecision = this.UseObjectivePrecision;
            result.ShowFilteredOnly = this.ShowFilteredOnly;
            result.IgnoreAbnormal = this.IgnoreAbnormal;

            foreach (nmFilterParamSetting p in this)
                result.Add(p.CreateCopy());

            // A null array stays null in the copy; otherwise each element is copied and shares its
            // limit objects with the original.
            if (this.arrAddParam != null)
            {
                var count = this.arrAddParam.Length;
                result.arrAddParam = new AdditionalParam[count];
                for (int i = 0; i < count; i++)
                    result.arrAddParam[i] = this.arrAddParam[i].CreateCopy();
            }

            return result;
        }

        public static nmFilterParamSettings CopyFromCol(nmFilterParamSettings colToCopyFrom)
        {
            // Unlike CreateCopy, this copies only the five fields of each setting and the two
            // flags, so IgnoreAbnormal stays false and arrAddParam stays null in the result.
            if (null == colToCopyFrom)
                return null;
            nmFilterParamSettings result = new nmFilterParamSettings();
            result.UseObjectivePrecision = colToCopyFrom.UseObjectivePrecision;
            result.ShowFilteredOnly = colToCopyFrom.ShowFilteredOnly;
            for (int i = 0; i < colToCopyFrom.Count; i++)
            {
                nmFilterParamSetting p = result.AddNew();
                p.RefID = colToCopyFrom[i].RefID;
                p.bLimitLower = colToCopyFrom[i].bLimitLower;
                p.bLimitUpper = colToCopyFrom[i].bLimitUpper;
                p.dLimitLower = colToCopyFrom[i].dLimitLower;
                p.dLimitUpper = colToCopyFrom[i].dLimitUpper;
            }
            return result;
        }
    }       // public class nmFilterParamSettings
}   // namespace nmProjInfo
