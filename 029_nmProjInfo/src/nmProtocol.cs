using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using nmShared;

namespace nmProjInfo
{
  
#if false // repeat of nmProjTmpInfo.cs, nmProjTmpInfoStoreTypes.cs
    [Serializable]
    public class nmProjInfoElemIndex
    {        
        public nmProjInfoElemType Type;
        public int[] Indexes;
        /// <summary>
        /// Compares only the first iCount indexes. Type is ignored, and both Indexes arrays must
        /// have at least iCount elements.
        /// </summary>
        static public bool IndexEquals(nmProjInfoElemIndex p1, nmProjInfoElemIndex p2, int iCount)
        {            
            bool bEquals = true;            
            for (int i = 0; i < iCount && bEquals; ++i )
            {
                bEquals = p1.Indexes[i] == p2.Indexes[i];
            }            
            return bEquals;
        }
        /// <summary>
        /// сравнение индексов учитывающее типы
        /// </summary>
        /// <param name="iCount">сколько именно индексов сравнивать</param>
        /// <returns>установлен или нет индекс, если нет Type не установлен</returns>
        public bool IndexEquals(nmProjInfoElemIndex p, Int32 iCount)
        {           
            return IndexEquals(this, p, iCount);
        }
        public bool IndexEquals(nmProjInfoElemIndex p)
        {
            // The default compares 3 indexes, the same count that CreateCopy copies.
            return IndexEquals(this, p, 3);
        }
        public nmProjInfoElemIndex CreateCopy()
        {
            nmProjInfoElemIndex nmpiei = new nmProjInfoElemIndex();
            nmpiei.Type = Type;
            // Copies exactly 3 indexes, so Indexes must have at least 3 entries, and any beyond
            // the third are dropped.
            nmpiei.Indexes = new int[3] { Indexes[0], Indexes[1], Indexes[2] };            
            return nmpiei;
        }
    }        
    [Serializable]
    public class nmTmpProjInfo
    {
        public nmTmpProjInfo()
        {
        }               
        public nmParamValueCln InParams = new nmParamValueCln();
        public nmParamValueCln OutParams = new nmParamValueCln();
        public nmTmpProjInfo CreateCopy()
        {
            // Locks on the instance so that a concurrent copy under the same lock does not see a
            // half-built state. The copied collections still share the nmParamValue items.
            lock (this)
            {
                nmTmpProjInfo nmtpi = new nmTmpProjInfo();
                nmtpi.InParams.AddRange(this.InParams);
                nmtpi.OutParams.AddRange(this.OutParams);
                return nmtpi;
            }            
        }
    }
    [Serializable, System.Diagnostics.DebuggerDisplay("RefID: {RefID} vt:{Val.vt} dbl:{Val.dbl} s:{Val.s}")]
    public class nmParamValue
    {        
        public UInt32 RefID;
        public nmVariant Val = new nmVariant();        
        public nmParamValue()
        {
        }
        public nmParamValue(UInt32 refID, nmVariant val)
        {
            RefID = refID;
            Val = val;
        }
        public nmParamValue(UInt32 refID, double val)
        {
            RefID = refID;
            Val.dbl = val;
            // NaN is stored as Empty, so a missing value does not count as a real double.
            Val.vt = double.IsNaN(val) ? nmVarType.Empty : nmVarType.Double;
        }
        public nmParamValue(UInt32 refID, string val, IFormatProvider provider)
        {
            RefID = refID;
            Val = nmVariantHelper.Parse(val, provider);
        }
        public override string ToString()
        {
            return Val.ToString();
        }
    }
#endif
    /// <summary>
    /// Коллекция введенных или рассчитанных параметров
    /// </summary>
#if false // repeat of nmProjTmpInfoStoreTypes.cs
    [Serializable]
#endif
    public partial class nmParamValueCln : System.Collections.CollectionBase
    {
        #region Core
#if false // repeat of nmProjTmpInfoStoreTypes.cs
        /// <summary>
        /// проверка на существование
        /// </summary>
        /// <param name="uiID"></param>
        /// <returns></returns>
        public bool ItemExists(UInt32 uiID)
        {
            return (Item(uiID) != null);
        }
        /// <summary>
        /// Добавить элемент в коллекцию
        /// </summary>
        /// <param name="nmpvItem">добавляемый параметр</param>
        /// <returns>индекс добавленного параметра</returns>
        public int Add(nmParamValue nmpvItem)
        {                                    
            return nmListHelper.Add(List, nmpvItem);
        }
#endif
        /// <summary>
        /// Unlike the double constructor, NaN is stored here with type Double.
        /// </summary>
        public int Add(UInt32 refID, double dbl)
        {
            nmParamValue nmpv   = new nmParamValue();
            nmpv.RefID          = refID;
            nmpv.Val.dbl        = dbl;
            nmpv.Val.vt         = nmVarType.Double;
            return Add(nmpv);            
        }
#if false // repeat of nmProjTmpInfoStoreTypes.cs
        /// <summary>
        /// добавляет в коллекцию
        /// </summary>
        /// <returns>новый параметр</returns>
        public nmParamValue AddNew()
        {
            return Item(Add(new nmParamValue()));
        }
        /// <summary>
        /// добавляет в коллекцию
        /// </summary>
        /// <param name="uiID">идентификатор добавляемого параметра</param>
        /// <param name="nmvVal">значение</param>
        /// <returns>добавленный параметр</returns>
        public nmParamValue AddNew(UInt32 uiID, nmVariant nmvVal)
        {
            nmParamValue nmpv   = new nmParamValue();
            nmpv.RefID          = uiID;
            nmpv.Val            = nmvVal;           
            return Item(Add(nmpv));
        }
        public nmParamValue AddNew(UInt32 uiID, string sVal, IFormatProvider provider)
        {
            return AddNew(uiID, nmVariantHelper.Parse(sVal, provider));
        }
        public nmParamValue AddNew(UInt32 uiID, double dbl )
        {
            nmVariant nmv   = new nmVariant();
            nmv.dbl         = dbl;
            nmv.vt          = nmVarType.Double;
            return AddNew(uiID, nmv); 
        }
        public nmParamValue AddNew(UInt32 uiID, Int32 i)
        {
            nmVariant nmv   = new nmVariant();
            nmv.dbl         = i;
            nmv.vt          = nmVarType.Int32;
            return AddNew(uiID, nmv); 
        }
        public nmParamValue AddNew(UInt32 uiID, bool b)
        {
            nmVariant nmv = new nmVariant();
            // True is stored as -1, false as 0.
            nmv.dbl       = b ? -1 : 0;
            nmv.vt        = nmVarType.Bool;
            return AddNew(uiID, nmv); 
        }
        public void AddRange(nmParamValueCln nmpvCln)
        {
            if (nmpvCln == null)
                return;
            foreach (nmParamValue nmpv in nmpvCln)
            {
                this.Add(nmpv);
            }
        }
        public int Set(nmParamValue nmpvItem)
        {
            // If RefID is absent, IndexOf returns -1, and what happens then depends on
            // nmListHelper.Set.
            return nmListHelper.Set(List, IndexOf(nmpvItem.RefID), nmpvItem);
        }
        public void SetRange(nmParamValueCln nmpvCln)
        {
            if (nmpvCln == null)
                return;
            foreach (nmParamValue nmpv in nmpvCln)
            {
                Set(nmpv);
            }
        }
#endif
        #endregion
        #region Get&&Set
#if false // repeat of nmProjTmpInfoStoreTypes.cs

        /// <summary>
        /// Получить элемент по порядковому индексу
        /// </summary>
        /// <param name="iIndex">порядковый номер</param>
        /// <returns>параметр</returns>
        public nmParamValue Item(int iIndex)
        {          
            return (nmParamValue)nmListHelper.Item(List, iIndex);                      
        }
        /// <summary>
        /// Получить элемент по идентификатору
        /// </summary>
        /// <param name="uiID">идентификатор</param>
        /// <returns>найденный элемент или null</returns>
        public nmParamValue Item(UInt32 uiID)
        {
            // Linear search by RefID; with duplicate IDs the first match is returned.
            for (int i = 0; i < Count; ++i)
            {
                if (uiID == Item(i).RefID)
                    return Item(i);
            }
            return null;
        }
        /// <summary>
        /// ищет по указателю
        /// </summary>
        /// <param name="nmpvItem"></param>
        /// <returns></returns>
        public int IndexOf(nmParamValue nmpvItem)
        {
            return nmListHelper.IndexOf(List, nmpvItem);
        }
        /// <summary>
        /// Возвращает номер записи по идентификатору
        /// </summary>
        /// <param name="uiID">идентификатор</param>
        /// <returns>номер записи (-1 - не найдено)</returns>
        public int IndexOf(UInt32 uiID)
        {
            for (int i = 0; i < Count; ++i)
            {
                if (uiID == Item(i).RefID)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Удаляет элемент с указанным ид
        /// </summary>
        /// <param name="id">ид для удаления</param>
        /// <returns>индекс элемента или -1 если не найдено</returns>
        public int Remove(UInt32 id)
        {
            int i = IndexOf(id);
            if (i >= 0)
            {
                this.RemoveAt(i);
            }
            return i;
        }
#endif
        #endregion
    }
#if false // repeat of nmProtocolInfo.cs
    [Serializable, System.Diagnostics.DebuggerDisplay("{ToStringCSV().Replace(\"\t\", \" \")}")]
#endif
    public partial class nmProtocolPoint : InmSerializeHelperSite, ISerializable
    {                
#if false // repeat of nmProtocolInfo.cs
        public DateTime CalcDateTime;
        public object[] InParams;
        public object[] OutParams;
        public object[] SyntheticParams;
        public object[] EnumParams;
        public nmCrashIncident Crash;

        /// <summary>
        /// Fields marked NonSerialized are not saved, so after loading a point they go back to
        /// their defaults, e.g. AltCallIndex becomes 0 rather than -1.
        /// </summary>
        [NonSerialized]
        public int AltCallIndex = -1;
        /// <summary>
        /// уникальное имя точки (строка) вычисляется по входным параметрам
        /// </summary>
        [NonSerialized]
        public string UniqName;
        /// <summary>
        /// флаг означающий, что точка полностью рассчитана
        /// 1) заведомо неизвестно, файл кэша фуллкэлкулатед не сбрасывается на диск.      
        /// 2) флаг выставляется синхронно в потоке расчетов
        /// </summary>
        [NonSerialized]
        public bool bFullCalculatedPoint = false;
        [NonSerialized]
        private bool _isPointInWork = false;
        public nmProtocolPoint(){}

        protected nmProtocolPoint(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, null);
        }
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);            
        }
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, Object obj,
            SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi)
        {                        
            return false;
        }
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, Object obj,
            SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {            
            // Only failed deserialization is handled. A bad EnumParams field is reset to null so
            // the rest of the point can still load.
            if (nmSerializeDirection.Deserialize != enuDirection || e == null)
                return false;
            if (fi.Name == "EnumParams")
            {                             
                EnumParams = null;
            }            
            return false;
        }

        public static bool IsFullParams(object[] arrParam)
        {
            if (arrParam == null || arrParam.Length == 0)
                return false;
            foreach (object o in arrParam)
            {
                if (o == null)                
                    return false;                             
                // Only boxed double counts: an int, float or string makes the array incomplete.
                if(!(o is double))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// сведения о существующем расчетнам начениии
        /// </summary>
        /// <param name="outParams">выходные параметры</param>
        /// <param name="inParams">входные параметры</param>
        /// <returns>данные входные и выходные параметры</returns>
        public static bool IsFullCalculatedPoint(object[] outParams, object[] inParams)
        {            
            return IsFullParams(outParams) && IsFullParams(inParams);
        }
        public bool IsFullCalculatedPoint()
        {            
            return IsFullCalculatedPoint(OutParams, InParams);
        }
        public bool IsFullCalculatedPointUpdate()
        {
            // Recomputes the flag and stores it as a side effect, unlike IsFullCalculatedPoint.
            return 
                bFullCalculatedPoint = IsFullCalculatedPoint(OutParams, InParams);            
        }
        public bool IsPointInWork
        {
            get {return _isPointInWork;}
            set { _isPointInWork = value;}
        }
        /// <summary>
        /// косвенный признак корректности точки 
        /// (хотя бы одна из позиций после прерывания не остановится на точке которая прерывает;
        /// раньше можно было убрать тире это значения таблицы и кэш его не учитывал,
        /// в чем была ошибка детектировать корректность позиции после прерывания алгоритмически не возможно)
        /// </summary>
        /// <returns>корректная точка</returns>
        public bool IsCorrectPoint()
        {
            // Checks only that inputs and outputs are present, not whether their values are
            // complete.
            if (InParams == null || InParams.Length == 0)
                return false;
            if (OutParams == null || OutParams.Length == 0)
                return false;
            return true;
        }
        // Входные 0...<кол-во входных>-1
        // Выходные <кол-во входных>...<кол-во входных>+<кол-во выходных>-1
        // Синтетические <кол-во входных>+<кол-во выходных>...<кол-во входных>+<кол-во выходных>+<кол-во синтетических>-1
        public object GetValByIndex(int globalParamIndex)
        {
            if (globalParamIndex < 0)
                return null;
            // Global order is inputs, then outputs, then synthetic values. With 3 inputs and 2
            // outputs, index 4 is OutParams[1] and index 5 is SyntheticParams[0].
            int inLength = InParams == null ? 0 : InParams.Length;
            if (globalParamIndex < inLength)
                return InParams[globalParamIndex];
            int outLength = OutParams == null ? 0 : OutParams.Length;
            int lengthBeforeSynthetic = outLength + inLength;
            if (globalParamIndex < lengthBeforeSynthetic) 
                return OutParams[globalParamIndex - inLength];
            int allParamsLength = (SyntheticParams == null ? 0 : SyntheticParams.Length) + outLength + inLength;
            if (globalParamIndex < allParamsLength)
                return SyntheticParams[globalParamIndex - lengthBeforeSynthetic];
            nmProjInfoCls.AddToLog(
                string.Format("nmProtocolPoint.GetValByIndex. Индекс ({0}) больше чем кол-во всех параметров ({1}).",
                globalParamIndex, allParamsLength), false);
            return null;            
        }
#endif
        public static object GetValByIndex(Int32 iIndex, nmTmpProjInfo pjVals)
        {
            if (iIndex < 0)
                return null;
            int allCount = 0;
            // Here pjVals.InParams must not be null; the else branch reads its Count anyway.
            if (pjVals.InParams != null && pjVals.InParams.Count > iIndex)
            {
                return pjVals.InParams.Item(iIndex).Val.Value;
            }
            else
            {
                allCount = pjVals.InParams.Count;
            }            
            if (pjVals.OutParams != null && pjVals.OutParams.Count + allCount > iIndex)
            {
                // This equals iIndex minus InParams.Count: with 3 inputs, index 4 maps to output
                // 1.
                int iLocalOutParamIndex = iIndex - (pjVals.InParams.Count - 1) - 1;
                return pjVals.OutParams.Item(iLocalOutParamIndex).Val.Value;
            }
            else
            {
                allCount = pjVals.OutParams.Count + allCount;
            }
            return null;
        }
#if false // repeat of nmProtocolInfo.cs
        /// <summary>
        /// Копирует всю мяса, без непересекающихся по типам полей CallIndex & IterationIndex
        /// 
        /// незаполнение других полей из оригинальной точки приводит к сбоям в сравнении при графике
        /// </summary>
        /// <param name="target">точка назначения</param>
        /// <param name="duplicateUniqName"></param>
        public void ApplyTo(nmProtocolPoint target, bool duplicateUniqName = true)
        {                   
            target.bFullCalculatedPoint = this.bFullCalculatedPoint;
            target.IsPointInWork        = this.IsPointInWork; 
            // Rebuilds the date from its parts. Ticks below a millisecond and the Kind are not
            // kept, so the copy is DateTimeKind.Unspecified.
            target.CalcDateTime         = new DateTime(CalcDateTime.Year, CalcDateTime.Month, CalcDateTime.Day,
                CalcDateTime.Hour, CalcDateTime.Minute, CalcDateTime.Second, CalcDateTime.Millisecond);                        
            target.InParams             = nmArrayHelper.CreateCopy(InParams);
            target.OutParams            = nmArrayHelper.CreateCopy(OutParams);
            target.SyntheticParams      = nmArrayHelper.CreateCopy(SyntheticParams);
            target.EnumParams           = nmArrayHelper.CreateCopy(EnumParams);
            target.AltCallIndex         = AltCallIndex;
            if(duplicateUniqName) target.UniqName = UniqName;
            if (Crash == null)
            {
                target.Crash = null;
                return;
            }
            // An existing Crash object on the target is reused and overwritten, not replaced.
            if (target.Crash == null)
                target.Crash = new nmCrashIncident();
            Crash.ApplyTo(target.Crash);
        }
        /// <summary>
        /// Для оптимизации, не целесообразно копировать точки
        /// </summary>
        /// <returns></returns>
        public nmProtocolPoint CreateCopy()
        {
           nmProtocolPoint target   = new nmProtocolPoint();
           ApplyTo(target);
           return target;
        }

        /// <summary>
        /// Состояние
        /// </summary>
        /// <remarks>
        /// Может быть дополнено. Например до нормальную можно разделить на задаваемую и фактическую шаговую величину
        /// на рисунке. И ряд других, более хитровыделанных
        /// 
        /// Нормальные состояния (в строках поиска при некорректности используется пока единственное значение - 0)
        /// </remarks>
        public enum State : int
        {
            /// <summary>
            /// операция завершена, выходные параметры в порядке
            /// </summary>
            Normal = 0,
            /// <summary>
            /// рассчет прерван, основной выходной параметр имеет не корректное значение
            /// </summary>
            OutputAbnormal,
            /// <summary>
            /// рассчет прерван, синтетический параметр имеет не корректное значение
            /// </summary>
            SynteticAbnormal
        }

        /// <summary>
        /// контроль нормальности точки
        /// мат.условия выполнены, но могли не быть достигнуты условия задачи
        /// </summary>
        /// <returns>состояние точки</returns>
        public State IsAbnormal()
        {
            return IsAbnormal(true);
        }
        public State IsAbnormal(bool isTask)
        {
            // Output is checked before synthetic values, so a point with both kinds of fault
            // reports OutputAbnormal.
            if (!nmMathHelper.isAbnormalParams(OutParams, isTask))
            {
                if (SyntheticParams != null && nmMathHelper.isAbnormalParams(SyntheticParams, isTask))
                    return State.SynteticAbnormal;
                return State.Normal;
            }
            return State.OutputAbnormal;
        }        
        public string ToStringCSV(Int32 iterationIndex, int callIndex)
        {
            return string.Format("{0}\t{1}\t{2}\t", iterationIndex, callIndex, ToStringCSV());            
        }
        public string ToStringCSV()
        {   
            var id = nmModelSafeFileInfo.GetUniqNameByInputArr(this.InParams);
            return
                id + "\t" +
                this.CalcDateTime.ToString("yyyy.MM.dd HH:mm:ss") + "\t" +
                this.bFullCalculatedPoint+"\t"+
                ((int)this.IsAbnormal(false)) + "\t" +
                 (this.InParams == null ? "" :string.Join("\t",this.InParams)) + 
                 (this.OutParams == null ? "" : "\t" + string.Join("\t", this.OutParams)) +
                  (this.SyntheticParams == null ? "" : "\t" + string.Join("\t", this.SyntheticParams));            
        }

        /// <summary>
        /// строковый идентификатор по входным параметрам,
        /// опасно, так как зависит от входных параметров,
        /// 
        /// генерируется через nmModelSafeFileInfo.GetUniqNameByInputArr
        /// </summary>
        /// <returns>идентификатор точки</returns>
        public string GetStringId()
        {
            return nmModelSafeFileInfo.GetUniqNameByInputArr(InParams);            
        }
#endif
        // Конвертирует в словарь ID, значение
        public Dictionary<uint, object> ToCachedValues(nmProjInfoCls projInfo, nmTaskInfo task = null)
        {
            return projInfo.ProtocolPointToCachedValues(this, task);
        }
    }

#if false // repeat of nmProtocolInfo.cs
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    public class nmProtocolPointCln : System.Collections.CollectionBase
    {            
        [NonSerialized] 
        public int LastSavedIndex = -1;
        /// <summary>
        /// Initialised inline, but a null can still reach the getter after deserialization, so
        /// access goes through ApproximationMap, which recreates it.
        /// </summary>
        protected Dictionary<UInt32, Dictionary<int, object>> _approximationMap
            = new Dictionary<uint, Dictionary<int, object>>();        
        /// <summary>
        /// Добавить элемент
        /// </summary>
        public int Insert(int index, nmProtocolPoint item)
        {            
            return nmListHelper.Insert(List, index, item);
            
        }
        public nmProtocolPoint this[int index]
        {
            get { return GetItem(index); }
            set {                 
                nmListHelper.Set(List, index, value);                
            }
        }
        public int Set(int index, nmProtocolPoint item)
        {
            return nmListHelper.Set(List, index, item);
        }
        /// <summary>
        /// Добавить элемент
        /// </summary>
        public int Add(nmProtocolPoint item)
        {            
            return nmListHelper.Add(List, item);            
        }
        public void AddRange(nmProtocolPointCln cln)
        {
            nmListHelper.AddRange(List, cln);
        }
        public void AddRange(nmProtocolPoint[] arr)
        {
            nmListHelper.AddRange(List, arr);
        }
        /// <summary>
        /// Получить элемент с указанным индексом
        /// </summary>
        private nmProtocolPoint GetItem(int index)
        {
            return (nmProtocolPoint)nmListHelper.Item(List, index);                        
        }
        public int IndexOf(nmProtocolPoint item)
        {
            return nmListHelper.IndexOf(List, item);
        }      
        public void Remove(nmProtocolPoint item)
        {
            nmListHelper.Remove(List, item);
        }      
        public nmProtocolPointCln CreateCopy()
        {
            nmProtocolPointCln nmppCln = new nmProtocolPointCln();
            foreach (nmProtocolPoint nmpp in this)
            {
                nmppCln.Add(nmpp.CreateCopy());            
            }
            // The inner dictionaries are new, but the value objects are shared with the source.
            nmppCln.ApproximationMap.Clear();
            foreach (KeyValuePair<uint, Dictionary<int, object>> pair in ApproximationMap)
            {
                var dct = new Dictionary<int, object>();
                foreach (var ppair in pair.Value)
                {
                    dct.Add(ppair.Key, ppair.Value);
                }
                nmppCln.ApproximationMap.Add(pair.Key, dct);
            }
            return nmppCln;
        }

        public nmProtocolPoint AddNew()
        {
            return GetItem(Add(new nmProtocolPoint()));
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < this.Count; i++)
            {
                // Each point's line has no newline, so entries run together; the iteration is
                // always 0 and the call index is 1-based.
                sb.Append(this[i].ToStringCSV(0, i + 1));
            }
            return sb.ToString();
        }

        public Dictionary<uint, Dictionary<int, object>> ApproximationMap
        {
            get
            {                
                if (_approximationMap != null)
                    return _approximationMap;
				return _approximationMap = new Dictionary<uint, Dictionary<int, object>>();
            }
        }

        public void ClearApproximationMap()
        {
            if (_approximationMap != null)
            {
                // Locks the same dictionary object that is then cleared, so other code locking
                // ApproximationMap does not see it mid-clear.
                lock (ApproximationMap)
                {
                    _approximationMap.Clear();
                }
            }
        }
		/// <summary>
		/// Hides CollectionBase.Clear, so a call through a base-class reference skips clearing the
		/// approximation map.
		/// </summary>
		public new void Clear()
        {
            ClearApproximationMap();
            base.Clear();
        }
    }
    [Serializable]
    public class nmCalcProtocolPoint
    {        
        public UInt32 TaskRefID;
        public Int32 IterationIndex = -1;
        public Int32 CallIndex = -1;
        public nmProtocolPoint Protocol= new nmProtocolPoint();
        public object GetValByIndex(Int32 iIndex)
        {
            if (Protocol == null)
                return null;
            return Protocol.GetValByIndex(iIndex);            
        }
        public nmCalcProtocolPoint CreateCopy()
        {            
            return new nmCalcProtocolPoint()
            {
                TaskRefID = this.TaskRefID,
                IterationIndex = this.IterationIndex,
                CallIndex = this.CallIndex,
                Protocol = this.Protocol.CreateCopy()
            };                    
        }
        public string ToStringCSV()
        {            
            return Protocol.ToStringCSV(IterationIndex, CallIndex);
        }
    }
#endif
}
