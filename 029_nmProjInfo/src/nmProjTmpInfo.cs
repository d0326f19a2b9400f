/*
 * Stores a project's values apart from its descriptions: nmProjInfoElemIndex locates a project
 * element by a type plus an index array, and nmTmpProjInfo keeps plain values keyed by RefID in an
 * input and an output collection. Set is the way in: it resolves each id through the project to an
 * element and its type, and that type decides which collection the value goes into and how it is
 * converted. ToDictionary turns the two collections back into an id-to-value map. CreateCopy
 * duplicates the holder and rebuilds output arrays as new nmArrayVal lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using nmShared;
using nmSharedConst;

namespace nmProjInfo
{
    #region Доступ к элементам проекта по RefID.

    /// <summary>
    /// Доступ (идентификация) элемента проекта по его RefID
    /// </summary>
    [Serializable]
    public class nmProjInfoElemIndex
    {
        /// <summary>
        /// Тип элемента (модель - входной/выходной файл - или ее часть)
        /// </summary>
        public nmProjInfoElemType Type;
        /// <summary>
        /// Индексы - элементов проекта
        /// </summary>
        public int[] Indexes;
        /// <summary>
        /// Проверка на равенство
        /// </summary>
        public static bool IndexEquals(
            nmProjInfoElemIndex p1, nmProjInfoElemIndex p2, int iCount)
        {
            // Only the first iCount entries are compared, stopping at the first mismatch; Type is
            // ignored, and both arrays need at least iCount entries or indexing throws.
            var result = true;
            for (var i = 0; i < iCount && result; i++)
                result = (p1.Indexes[i] == p2.Indexes[i]);
            return result;
        }
        public bool IndexEquals(nmProjInfoElemIndex p, int iCount)
        {
            return IndexEquals(this, p, iCount);
        }
        public bool IndexEquals(nmProjInfoElemIndex p)
        {
            // Compares the first three indexes, so two elements of different Type but equal
            // leading indexes count as equal.
            return IndexEquals(this, p, 3);
        }

        public nmProjInfoElemIndex CreateCopy()
        {
            var result = new nmProjInfoElemIndex();
            result.Type = this.Type;
            // The copy always holds exactly three indexes: extra entries are dropped, and fewer
            // than three makes the indexing throw.
            result.Indexes = new[] { this.Indexes[0], this.Indexes[1], this.Indexes[2] };
            return result;
        }
        /// <summary>
        /// The type is written as its integer value, then each index: a type with value 2 and
        /// Indexes {0, 1, 3} gives "2_0_1_3".
        /// </summary>
        public string Key { get { return $"{(int)this.Type}_{String.Join("_", this.Indexes)}"; } }
    }

    #endregion  // Доступ к элементам проекта по RefID.

    #region Временная информация о значениях проекта

    /// <summary>
    /// Временная информация о значениях проекта - только значения, описательные параметры получаются из проекта
    /// </summary>
    [Serializable]
    public class nmTmpProjInfo
    {
        #region Поля
        /// <summary> Входные параметры </summary>
        public nmParamValueCln InParams = new nmParamValueCln();
        /// <summary> Выходные параметры </summary>
        public nmParamValueCln OutParams = new nmParamValueCln();
        #endregion  // Поля

        #region Конструкторы
        public nmTmpProjInfo() { }
        public nmTmpProjInfo(nmProjInfoCls projInfo, Dictionary<uint, object> values) : this()
        {
            Set(projInfo, values);
        }

        #endregion  // Конструкторы

        #region Функции

        /// <summary>
        /// Inputs are searched before outputs, so an id present in both returns the input value; an
        /// unknown id gives null.
        /// </summary>
        public object Item(uint uiID)
        {
            var par = InParams.Item(uiID);
            if (null == par)
            {
                par = OutParams.Item(uiID);
                if (null == par) return null;
            }
            return par.Val.Value;
        }
        public void Clear() { InParams.Clear(); OutParams.Clear(); }
        public void Set(nmProjInfoCls projInfo, Dictionary<uint, object> values)
        {
            // Clearing comes first, so even a null map leaves the holder empty rather than keeping
            // old values.
            Clear();
            if (null == values) return;
            foreach (var kv in values)
            {
                object v = kv.Value;
                // Null values are skipped, so their ids are simply absent afterwards.
                if (null == v) continue;
                uint uiId = kv.Key;
                var elemIndex = projInfo.IdToIndex(uiId);
                object elem = projInfo.ElemFromIndex(elemIndex);
                var type = elemIndex.Type;
                try
                {
                    switch (type)
                    {
                        case nmProjInfoElemType.ModelFileInParam:
                            // Оставляем только число, строки есть только у выходных параметров
                            if (null != elem && elem is nmFileParamInfo
                                && nmFileParamType.Real == ((nmFileParamInfo)elem).Type)
                                InParams.AddNew(uiId, Convert.ToDouble(v));
                            break;
                        case nmProjInfoElemType.ModelFileOutParam:
                            // строки допустимы в выходных параметрах
                            if (v is string) OutParams.AddNew(uiId, Convert.ToString(v));
                            else OutParams.AddNew(uiId, Convert.ToDouble(v));
                            break;
                        // Arrays are stored as the given object with type Object, without
                        // converting their contents.
                        case nmProjInfoElemType.ModelFileOutArray:
                            OutParams.AddNew(uiId, v, nmVarType.Object);
                            break;
                        default:
                            nmShared.SharedLog.AddToLogAssert(
                                $"nmTmpProjInfo.FromDictionary. Недопустимый тип ({type}) у элемента (id: {uiId}). Элемент будет пропущен.");
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // A value that fails conversion is logged and skipped, and the loop goes on
                    // with the remaining entries.
                    nmShared.SharedLog.AddToLog(
                        $"nmTmpProjInfo.FromDictionary. Ошибка при обработке элемента (id: {uiId}). Элемент будет пропущен.",
                        ex, true);
                    continue;
                }
            }
        }

        public Dictionary<uint, object> ToDictionary()
        {
            Dictionary<uint, object> result = null;
            result = new Dictionary<uint, object>();
            foreach (nmParamValue p in InParams)
            {
                // Dictionary.Add throws on a repeated key, so an id held twice, or in both
                // collections, makes this method throw.
                result.Add(p.RefID, p.Val.Value);
            }
            foreach (nmParamValue p in OutParams)
            {
                result.Add(p.RefID, p.Val.Value);
            }
            return result;
        }
        public nmTmpProjInfo CreateCopy()
        {
            // The lock is taken on the instance itself, so it only excludes other code that locks
            // the same object.
            lock (this)
            {
                var result = new nmTmpProjInfo();
                result.InParams.AddRange(InParams);
                foreach (nmParamValue p in OutParams)
                {
                    var v = p;
                    if (null != p.Val.obj)
                    {
                        // Array contents are listed into a new nmArrayVal, so the copy does not
                        // share the list with the source.
                        if (p.Val.obj is nmArrayVal)
                            v.Val.obj = new nmArrayVal(((nmArrayVal)p.Val.obj).ToList());
                        else if (p.Val.obj is IEnumerable<object[]>)
                            v.Val.obj = new nmArrayVal(((IEnumerable<object[]>)p.Val.obj).ToList());
                        else
                        {
                            nmShared.SharedLog.AddToLogAssert("nmTmpProjInfo.CreateCopy(). В obj оказался не nmArrayVal и не IEnumerable<object[]>. Будет записан сам объект по ссылке, без копирования содержимого.");
                            v.Val.obj = p.Val.obj;
                        }
                    }
                    result.OutParams.Add(v);
                }
                return result;
            }
        }
        #endregion  // Функции	
    }

    #endregion  // Временная информация о значениях проекта
}
