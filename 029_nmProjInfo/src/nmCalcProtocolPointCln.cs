using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using nmShared;
using System.Collections;

namespace nmProjInfo
{
    /// <summary>
    /// Log of calculated points for a project. Each item carries a TaskRefID and a Protocol with
    /// InParams, OutParams and SyntheticParams arrays, and ApproximationMap holds per-key parameter
    /// values alongside the list.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("Count = {Count}")]
    public class nmCalcProtocolPointCln : CollectionBase
    {
        /// <summary>
        /// As this is not a standart .Net collection, we cannot utilize nmCollectionBaseSerializable
        /// </summary>
        [NonSerialized]
        public int LastSavedIndex = -1;

        // pipe {nmTaskID, nmInstanceId, GetLastApproximationRefIndex}, Key {ParamID, value)
        public Dictionary<uint, Dictionary<int, object>> ApproximationMap
        {
            get
            {
                // The backing field can be null after binary deserialization, since field
                // initializers do not run then, so the getter recreates the map on first access.
                if (_approximationMap != null)
                    return _approximationMap;

                return _approximationMap = new Dictionary<uint, Dictionary<int, object>>();
            }
        }

        protected Dictionary<uint, Dictionary<int, object>> _approximationMap = new Dictionary<uint, Dictionary<int, object>>();

        /// <summary>
        /// Clears list items
        /// </summary>
        public new void Clear()
        {
            // The map is only cleared when it already exists. Reading ApproximationMap first would
            // allocate a map just to clear it.
            if (_approximationMap != null)
            {
                // Locks on the map object itself, the same monitor CreateCopy takes, so a copy
                // never sees a half-cleared map.
                lock (ApproximationMap)
                {
                    _approximationMap.Clear();
                }
            }

            // List items are removed after the map, outside the lock; the lock guards only the
            // map.
            base.Clear();
        }

        #region Свойства

        /// <summary>
        /// Возвращает или устанавливает отдельный элемент коллекции
        /// </summary>
        public nmCalcProtocolPoint this[int index]
        {
            get { return this.GetItem(index); }
            set { nmListHelper.Set(this.List, index, value); }
        }
        #endregion

        #region Добавление elements

        /// <summary>
        /// Вставляет элемент в конкретную позицию
        /// </summary>
        /// <param name="index">Позиция вставки</param>
        /// <param name="item">объект для вставки</param>
        public int Insert(int index, nmCalcProtocolPoint item)
        {
            return nmListHelper.Insert(this.List, index, item);
        }

        /// <summary>
        /// Устанавливает значение в определенную позицию
        /// </summary>
        /// <param name="index">Позиция в коллекции</param>
        /// <param name="item">Значение</param>
        public int Set(int index, nmCalcProtocolPoint item)
        {
            return nmListHelper.Set(this.List, index, item);
        }
        /// <summary>
        /// Добаляет item элемент
        /// </summary>
        /// <param name="item">Элемен для добавления</param>
        /// <returns></returns>
        public int Add(nmCalcProtocolPoint item)
        {
            return nmListHelper.Add(this.List, item);
        }

        public void AddRange(nmCalcProtocolPointCln cln)
        {
            nmListHelper.AddRange(this.List, cln);
        }

        /// <summary>
        /// Метод Item 
        /// </summary>
        /// <param name="index"> index item - индекс элемента</param>
        public nmCalcProtocolPoint GetItem(int index)
        {
            return (nmCalcProtocolPoint)nmListHelper.Item(this.List, index);
        }

        /// <summary>
        /// Отдает индекс объекта
        /// </summary>
        /// <param name="item">объект для которого надлежит вернуть индекс</param>
        public int IndexOf(nmCalcProtocolPoint item)
        {
            return nmListHelper.IndexOf(this.List, item);
        }

        /// <summary>
        /// Удаляет существующий объект из коллекции
        /// </summary>
        /// <param name="item">Объект для удаления</param>
        public void Remove(nmCalcProtocolPoint item)
        {
            nmListHelper.Remove(this.List, item);
        }

        #endregion

        #region Создание копии

        /// <summary>
        /// Создает полную копию объекта и всего, что в нем содержиться
        /// </summary>
        /// <returns></returns>
        public nmCalcProtocolPointCln CreateCopy()
        {
            // Holds the map lock for the whole copy, so both the points and the map are copied
            // while Clear is blocked.
            lock (ApproximationMap)
            {
                nmCalcProtocolPointCln newCln = new nmCalcProtocolPointCln();

                foreach (nmCalcProtocolPoint nmptpItem in this)
                    newCln.Add(nmptpItem.CreateCopy());

                // A new collection already starts with an empty map; this Clear keeps the copy
                // from depending on that.
                newCln.ApproximationMap.Clear();

                foreach (KeyValuePair<uint, Dictionary<int, object>> pair in this.ApproximationMap)
                {
                    // Inner dictionaries are rebuilt per key so the copy does not share them. The
                    // object values themselves are copied by reference.
                    Dictionary<int, object> valueDictionaryCopyLang = new Dictionary<int, object>();

                    foreach (KeyValuePair<int, object> valueValueCopyLang in pair.Value)
                        valueDictionaryCopyLang.Add(valueValueCopyLang.Key, valueValueCopyLang.Value);

                    newCln.ApproximationMap.Add(pair.Key, valueDictionaryCopyLang);
                }

                return newCln;
            }
        }

        public nmCalcProtocolPoint AddNew()
        {
            return GetItem(Add(new nmCalcProtocolPoint()));
        }

        #endregion

        #region Работа с информацией протокола о наборе точек вычислений

        /// <summary>
        /// Количество различных точек вычислений, соответствующих данной задаче
        /// </summary>
        /// <param name="uiID">ID задачи</param>
        /// <returns></returns>
        public int CountByTask(uint uiID)
        {
            int result = 0;
            for (int i = 0; i < this.Count; i++)
                if (GetItem(i).TaskRefID == uiID) result++;

            return result;
        }

        /// <summary>
        /// Очищает коллекцию от всех записей об указанной задаче
        /// </summary>
        /// <param name="uiID">ID задачи</param>
        public void ClearByTask(uint uiID)
        {
            // Walks backwards so RemoveAt does not shift items that have not been checked yet.
            for (int i = Count - 1; i >= 0; i--)
                if (GetItem(i).TaskRefID == uiID) RemoveAt(i);
        }

        /// <summary>
        /// Отмечает точки, относящиеся к задаче, как не имеющие отношения
        /// </summary>
        /// <param name="uiID"></param>
        public void MarkAsDeletedByTask(uint uiID)
        {
            // Points are kept but detached: TaskRefID 0 no longer matches any task that
            // CountByTask or ClearByTask look for.
            for (int i = 0; i < this.Count; i++)
                if (GetItem(i).TaskRefID == uiID)
                    GetItem(i).TaskRefID = 0;
        }

        /// <summary>
        /// Получение минимального значения входных параметров для всех записей
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public double GetInParamsMinValue(int iCol)
        {
            // The seed is double.MaxValue and abnormal values are skipped. On an empty list the
            // result is double.MaxValue, so callers must check Count. Values are unboxed straight to double,
            // so any other boxed type throws InvalidCastException.
            double curValue = double.MaxValue;

            for (int i = 0; i < this.Count; i++)
            {
                double value = (double)GetItem(i).Protocol.InParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(value) == false)
                    if (value < curValue) curValue = value;
            }

            return curValue;
        }

        /// <summary>
        /// Получение максимального значения входных параметров для всех записей
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public double GetInParamsMaxValue(int iCol)
        {
            // Mirror of the minimum lookup, seeded with double.MinValue, which an empty list returns.
            double curValue = double.MinValue;

            for (int i = 0; i < this.Count; i++)
            {
                double value = (double)GetItem(i).Protocol.InParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(value) == false)
                    if (value > curValue) curValue = value;
            }

            return curValue;
        }

        /// <summary>
        /// Получение минимального значения выходных параметров для всех записей
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public double GetOutParamsMinValue(int iCol)
        {
            double curValue = double.MaxValue;

            for (int i = 0; i < this.Count; i++)
            {
                double value = (double)GetItem(i).Protocol.OutParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(value) == false)
                    if (value < curValue) curValue = value;
            }

            return curValue;
        }

        /// <summary>
        /// Получение максимального значения выходных параметров для всех записей
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public double GetOutParamsMaxValue(int iCol)
        {
            double curValue = double.MinValue;

            for (int i = 0; i < this.Count; i++)
            {
                double value = (double)GetItem(i).Protocol.OutParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(value) == false)
                    if (value > curValue) curValue = value;
            }

            return curValue;
        }

        /// <summary>
        /// Получение минимального значения синтетических параметров для всех записей
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public double GetSyntheticParamsMinValue(int iCol)
        {
            double curValue = double.MaxValue;

            for (int i = 0; i < this.Count; i++)
            {
                double value = (double)GetItem(i).Protocol.SyntheticParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(value) == false)
                    if (value < curValue) curValue = value;
            }

            return curValue;
        }

        /// <summary>
        /// Получение максимального значения синтетических параметров для всех записей
        /// </summary>
        /// <param name="iCol"></param>
        /// <returns></returns>
        public double GetSyntheticParamsMaxValue(int iCol)
        {
            double curValue = double.MinValue;

            for (int i = 0; i < this.Count; i++)
            {
                double value = (double)GetItem(i).Protocol.SyntheticParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(value) == false)
                    if (value > curValue) curValue = value;
            }

            return curValue;
        }

        #endregion

        #region Работа с срезом на последней итерации задачи

        /// <summary>
        /// Returns user friendly String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < Count; i++)
                sb.Append(this[i].ToStringCSV());
            return sb.ToString();
        }
        #endregion


        /// <summary>
        /// The assert flag is ignored; only the range 0 to Count-1 is checked.
        /// </summary>
        public bool CheckBounds(int index, bool assert = false)
        {
            return index >= 0 && index < this.Count;
        }

        /// <summary>
        /// Returns a new collection of the points' Protocol objects by reference, not copies.
        /// </summary>
        public nmProtocolPointCln GetProtocol()
        {
            nmProtocolPointCln p = new nmProtocolPointCln();
            foreach (nmCalcProtocolPoint ci in this)
            {
                p.Add(ci.Protocol);
            }
            return p;
        }

    }
}
