/*
 * Holds settings and values passed around a linked project run. iosoRunConditions describes when a
 * run may start, by a deferred start time and by a processor-load limit, and its Enabled property
 * reports whether either condition is active. nmParamValue pairs a parameter RefID with an
 * nmVariant value, each constructor setting the variant's type from the kind of input.
 * nmParamValueCln is a list of these with lookup, replacement and removal by RefID, each done by a
 * linear scan that stops at the first match.
 */
using System;
using System.Xml.Serialization;
using nmShared;

namespace nmProjInfo
{
    #region Интерфейс работы со связанным проектом.
	/// <summary> Условия выполнения </summary>
    [Serializable]
    public class iosoRunConditions
	{
        /// <summary> Если да, то можно использовать отложенный запуск </summary>
        public bool DeferredTimeUsed;
        /// <summary> Если Да и DeferredTime = DateTime.MinValue - запускать сразу же </summary>
        public DateTime DeferredTime = DateTime.MinValue;
        /// <summary> Как их объединять - значение полиции </summary>
        public RunLogic Logic;
        /// <summary> Характеристика загруженности процессора - условие выполнения </summary>
        public CpuLoadLimit CpuLimit = new CpuLoadLimit();
        /// <summary> Локальный адрес процессора для работы с выделенными файлами </summary>
        public string CpuIP = "localhost";
        /// <summary> Правила работы со временем: And - брать DateTime со всех, Or - с любого последнего </summary>
        public enum RunLogic
        {
            /// <summary> И </summary>
            And,
            /// <summary> ИЛИ </summary>
            Or
        }
        /// <summary> Если Да, то игнорировать расписание пользователя </summary>
        [NonSerialized]
        public bool IgnoreSchedule;

        /// <summary>
        /// Every field is copied, the non-serialized IgnoreSchedule too, and CpuLimit gets its own
        /// copy so the two objects' limits can change independently.
        /// </summary>
        public iosoRunConditions CreateCopy()
        {
            var result = new iosoRunConditions();
            result.CpuIP = this.CpuIP;
            result.CpuLimit = this.CpuLimit.CreateCopy();
            result.DeferredTime = this.DeferredTime;
            result.DeferredTimeUsed = this.DeferredTimeUsed;
            result.IgnoreSchedule = this.IgnoreSchedule;
            result.Logic = this.Logic;
            return result;
        }
        public bool Enabled
        {
            get
            {
                // The load limit counts only when used, set below 100 percent and given a
                // non-empty address; otherwise a deferred start counts only when its time is not
                // MinValue. Example: Used true, Percent 100, DeferredTimeUsed false gives false.
                // Logic is not consulted here.
                if (CpuLimit.Used && 100 != CpuLimit.Percent
                    && !string.IsNullOrEmpty(CpuIP))
                    return true;
                else if (DeferredTimeUsed)
                {
                    if (DateTime.MinValue == DeferredTime)
                        return false;
                    else return true;
                }
                else return false;
            }
        }
        /// <summary>
        ///Информация о требуемой загруженности процессора
        /// </summary>
        [Serializable]
        public class CpuLoadLimit
        {
			/// <summary> Да/Нет использовать проверку загрузки процессора </summary> 
			public bool Used;
			/// <summary> Как долго должна держаться загрузка ниже указанной </summary>
			public int Seconds = 5;
			/// <summary> Какая загрузка должна держаться </summary>
			public int Percent = 50;
            /// <summary>
            /// Field-by-field copy of the three settings, used by the outer CreateCopy.
            /// </summary>
            public CpuLoadLimit CreateCopy()
            {
                var result = new CpuLoadLimit();
                result.Percent = this.Percent;
                result.Seconds = this.Seconds;
                result.Used = this.Used;
                return result;
            }
        }
    }
    #endregion  // Интерфейс работы со связанным проектом.

    #region Описание значения проекта

    /// <summary>
    /// Параметр (RefID) и значения проекта. 
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("RefID: {RefID} vt:{Val.vt} dbl:{Val.dbl} s:{Val.s} obj:'{Val.obj}'. Val:'{Val}'")]
    public class nmParamValue
    {
        /// <summary>
        /// Уникальный идентификатор параметра в проекте (RefID)
        /// </summary>
        public uint RefID;

        /// <summary>
        /// Значение параметра
        /// </summary>
        public nmVariant Val = new nmVariant();

        #region Конструкторы
        public nmParamValue() { }
        /// <summary>
        /// The given variant becomes Val as it is, replacing the one from the field initializer.
        /// </summary>
        public nmParamValue(uint refID, nmVariant val)
        {
            RefID = refID;
            Val = val;
        }
        public nmParamValue(uint refID, double val)
        {
			RefID = refID;
            Val.dbl = val;
            // NaN is marked Empty, so it reads as no value although dbl still holds NaN.
            Val.vt = double.IsNaN(val)
                ? nmShared.nmVarType.Empty
                : nmShared.nmVarType.Double;
        }
        public nmParamValue(uint refID, string str)
        {
            RefID = refID;
            Val.s = str;
            Val.vt = nmShared.nmVarType.String;
        }
        public nmParamValue(uint refID, string val, IFormatProvider provider)
        {
            RefID = refID;
            // The parser's result replaces Val entirely, so its type is whatever the parse of the
            // text yields.
            Val = nmVariantHelper.Parse(val, provider);
        }
        public nmParamValue(uint refID, object obj, nmVarType vt)
        {
            RefID = refID;
			// The object is stored with the type given by the caller; nothing here checks that
			// they agree.
			Val.obj = obj;
			Val.vt = vt;
        }
        #endregion  // Конструкторы

        #region Функции

        public override string ToString()
        { return Val.ToString(); }
        #endregion  // Функции
    }

    /// <summary>
    /// Коллекция - значения параметра для передачи в модели (паре Модель - выходной файл)
    /// </summary>
    [Serializable]
    public partial class nmParamValueCln : System.Collections.CollectionBase
    {
        #region Функции

        #region Проверки

        public bool ItemExists(uint uiID)
        {
            return (Item(uiID) != null);
        }
        #endregion  // Проверки

        #region Add

        /// <summary>
        /// No RefID check is made here, so one id can be added twice; Item(uint), IndexOf(uint) and
        /// Remove then only see the first.
        /// </summary>
        public int Add(nmParamValue nmpvItem)
        {
            return nmListHelper.Add(List, nmpvItem);
        }

        public nmParamValue AddNew()
        {
            // The new item is fetched back by the index that Add returned.
            return Item(Add(new nmParamValue()));
        }
        public nmParamValue AddNew(uint uiID, nmVariant nmvVal)
        {
            var np = new nmParamValue();
            np.RefID = uiID;
            np.Val = nmvVal;
            return Item(Add(np));
		}
		public nmParamValue AddNew(uint uiID, object obj, nmVarType vt)
		{
			return AddNew(uiID, new nmVariant(obj, vt));
		}

        public nmParamValue AddNew(uint uiID, string sVal, System.IFormatProvider provider)
        {
            return AddNew(uiID, nmVariantHelper.Parse(sVal, provider));
        }
        /// <summary>
        /// The text is stored as given with type String and is not parsed, unlike the overload
        /// taking a format provider.
        /// </summary>
        public nmParamValue AddNew(uint uiID, string sVal)
            => AddNew(uiID, sVal, nmVarType.String);
        public nmParamValue AddNew(uint uiID, double dbl)
            => AddNew(uiID, dbl, nmVarType.Double);
        public nmParamValue AddNew(uint uiID, int i)
            => AddNew(uiID, i, nmVarType.Integer);
        /// <summary>
        /// A boolean is kept in dbl as -1 for true and 0 for false, with type Boolean.
        /// </summary>
        public nmParamValue AddNew(uint uiID, bool b)
            => AddNew(uiID, new nmVariant() { dbl = b ? -1 : 0, vt = nmVarType.Boolean });
        public void AddRange(nmParamValueCln nmpvCln)
        {
            // A null source collection adds nothing.
            if (null == nmpvCln) return;
            foreach (nmParamValue par in nmpvCln)
            {
                Add(par);
            }
        }
        #endregion  // Add

		#region Set
		public int Set(nmParamValue nmpvItem)
        {
            // The position is found by RefID, so the item replaces the first entry that has the
            // same id.
            return nmListHelper.Set(List, 
                IndexOf(nmpvItem.RefID), nmpvItem);
        }	
        public void SetRange(nmParamValueCln nmpvCln)
        {
            if (null == nmpvCln) return;
            foreach (nmParamValue par in nmpvCln)
            {
                Set(par);
            }
        }		
		#endregion	// Set
        #region Item
        public nmParamValue Item(int iIndex)
        {
            return (nmParamValue)nmListHelper.Item(List, iIndex);
        }
        /// <summary>
        /// Linear scan that returns the first item with this RefID, or null when none has it.
        /// </summary>
        public nmParamValue Item(uint uiID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (uiID == Item(i).RefID) return Item(i);
            }
            return null;
        }
        #endregion  // Item

        #region IndexOf

        public int IndexOf(nmParamValue nmpvItem)
        {
            return nmListHelper.IndexOf(List, nmpvItem);
        }
        public int IndexOf(uint uiID)
        {
            for (int i = 0; i < Count; i++)
            {
                if (uiID == Item(i).RefID) return i;
            }
            // Returns -1 when no item has this RefID.
            return -1;
        }
		#endregion	// IndexOf

		/// <summary>
		/// Only the first item with the id is removed; the return value is its former index, or -1
		/// when nothing was removed.
		/// </summary>
		public int Remove(uint id)
		{
			var index = IndexOf(id);
			if(index >= 0) RemoveAt(index);
			return index;
		}
		#endregion  // Функции	
	}

    #endregion  // Описание значения проекта
}
