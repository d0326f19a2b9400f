using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using nmShared;
using nmTextView;

namespace nmProjInfo
{
    //*******************************************************************************
    // serializable range of task initial points
    //*******************************************************************************
    [Serializable]
    public class nmTaskInitialPointInfoCln : nmCollectionBaseSerializable, InmSerializeHelperSite,
                                             ISerializable
    {
        #region Operations
        /// <summary>
        /// Defaults to true, and AfterOperation sets it back to true when this field fails to load,
        /// so a table whose stored flag cannot be read opens with the filter on.
        /// </summary>
        public bool bFullProtocolFilter = true;

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmTaskInitialPointInfoCln()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmTaskInitialPointInfoCln(SerializationInfo info, StreamingContext context) : this()
        {
            // Passing this as the last argument makes this object the site, which lets
            // AfterOperation below repair fields that fail to load.
            Deserialize(this, info, context, this);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        // called before serialization step
        //--------------------------------------------------------------------------------
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                                StreamingContext context, FieldInfo fi)
        {
            // No work is done before a field is read or written.
            return false;
        }

        //--------------------------------------------------------------------------------
        // called after serialization step
        //--------------------------------------------------------------------------------
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                               StreamingContext context, FieldInfo fi, Exception e)
        {
            // Only a failed deserialization step is handled here; writes and successful reads pass
            // through untouched.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e)
                return false;

            // The field is matched by its name as text, so renaming bFullProtocolFilter silently
            // stops this reset.
            if ("bFullProtocolFilter" == fi.Name)
                bFullProtocolFilter = true;

            return false;
        }

        //--------------------------------------------------------------------------------
        //           Индекс элемента коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Проверка валидности индекса элемента коллекции </summary>
        /// <param name="iIndex">Индекс элемента</param>
        /// <returns>Признак соответствия индекса количеству элементов коллекции</returns>
        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        //           Доступ к элементам коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Добавление элемента в коллекцию </summary>
        /// <param name="item">Добавляемый элемент</param>
        /// <returns>Индекс добавленного элемента</returns>
        public int Add(nmTaskInitialPointInfo item)
        {
            return nmListHelper.Add(List, item);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Добавление нового элемента в коллекцию </summary>
        /// <returns>Новый элемент</returns>
        public nmTaskInitialPointInfo AddNew()
        {
            // Returns the instance now held by the collection, not a copy, so callers edit the
            // stored row directly.
            return Item(Add(new nmTaskInitialPointInfo()));
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по индексу  </summary>
        /// <param name="iIndex">Индекс необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmTaskInitialPointInfo Item(int iIndex)
        {
            return (nmTaskInitialPointInfo) nmListHelper.Item(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Установка/изменение элемента по значению  </summary>
        /// <param name="iIndex">Индекс заменяемого элемента</param>
        /// <param name="item">Новый элемент</param>
        /// <returns>Числовой индекс замены</returns>
        public int Set(int iIndex, nmTaskInitialPointInfo item)
        {
            return nmListHelper.Set(List, iIndex, item);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение порядкового номера элемента </summary>
        /// <param name="item">Элемент копии</param>
        /// <returns>Порядковый номер элемента копии</returns>
        public int IndexOf(nmOutTaskParamInfo nmtiItem)
        {
            return nmListHelper.IndexOf(List, nmtiItem);
        }

        /// <summary> Проверка пределов данных начальных точек (против пределов)  </summary>
        /// <param name="nmtptParamType">Тип параметра: входной/выходной/расчётный</param>
        /// <param name="iParamIndex">Индекс проверяемого параметра</param>
        /// <param name="dblLowerBound">Нижний предел проверяемого параметра</param>
        /// <param name="dblUpperBound">Верхний предел проверяемого параметра</param>
        /// <param name="bLowerCheck">Признак контроля нижнего предела</param>
        /// <param name="bUpperCheck">Признак контроля верхнего предела</param>
        /// <returns>Индекс строки со значением параметра за пределами; -2 - ошибка индексации; -1 - все хорошо</returns>
        public int CheckValueBounds(nmTaskParamType nmtptParamType, int iParamIndex, double dblLowerBound, double dblUpperBound, 
                                    bool bLowerCheck, bool bUpperCheck)
        {
            // Проверка необходимости проверки
            if (!bLowerCheck && !bUpperCheck)
                return -1;

            // Цикл контроля данных таблицы начальных точек
            for (int i = 0; i < Count; i++)
            {
                // Признак верности индексирования в параметр
                bool bCheckIndex = true;

                // Значения проверямого параметра
                double dblVal = 0.0;

                // Выбор параметра
                switch (nmtptParamType)
                {                    
                    // Входной
                    case nmTaskParamType.In:
                        // Проверка верности индексирования
                        bCheckIndex = iParamIndex >= 0 && iParamIndex < (null == Item(i).InParams ? 0 : Item(i).InParams.Length);
                        // An empty cell gets a bound as its value, so it never fails when the
                        // bounds are ordered: with the lower check on it takes the lower bound,
                        // with only the upper check it takes the upper bound. For bounds 0..10, a
                        // null passes and 12 fails.
                        if (bCheckIndex)
                        {
                            // Извлечение значения
                            dblVal = null == Item(i).InParams[iParamIndex]
                                ? bLowerCheck ? dblLowerBound : dblUpperBound
                                : Convert.ToDouble(Item(i).InParams[iParamIndex]);
                        }
                        break;
                    
                    // Выходной
                    case nmTaskParamType.Out:
                        // Проверка верности индексирования
                        bCheckIndex = iParamIndex >= 0 && iParamIndex < (null == Item(i).OutParams ? 0 : Item(i).OutParams.Length);
                        // Output values follow the same rule as input values, including the bound
                        // substituted for an empty cell.
                        if (bCheckIndex)
                        {
                            // Извлечение значения
                            dblVal = null == Item(i).OutParams[iParamIndex]
                                ? bLowerCheck ? dblLowerBound : dblUpperBound
                                : Convert.ToDouble(Item(i).OutParams[iParamIndex]);
                        }
                        break;
                    
                    // Расчётный
                    case nmTaskParamType.Synthetic:
                        // Проверка верности индексирования
                        bCheckIndex = iParamIndex >= 0 && iParamIndex < (null == Item(i).SyntheticParams ? 0 : Item(i).SyntheticParams.Length);
                        // Calculated values follow the same rule; a row with no calculated array
                        // counts as an index error.
                        if (bCheckIndex)
                        {
                            // Извлечение значения
                            dblVal = null == Item(i).SyntheticParams[iParamIndex]
                                ? bLowerCheck ? dblLowerBound : dblUpperBound
                                : Convert.ToDouble(Item(i).SyntheticParams[iParamIndex]);
                        }
                        break;
                    
                    // Any other enum value returns -2 on the first row. With an empty table the
                    // loop never runs, so the result is -1 even for an unknown type.
                    default:
                        nmProjInfoCls.AddToLog("nmTaskInitialPointInfoCln.CheckValueBounds: unknown value for nmTaskParamType enum!", false);
                        // Rows are checked in order and the first failure decides the result. A
                        // row that is out of range returns its index before a later row with a
                        // short or null array can produce -2.
                        return -2;
                }

                // Если максимальный индекс достигнут - ошибка
                if (!bCheckIndex)
                    return -2;
                // Если значение за пределами - надо
                if ((bLowerCheck && (dblVal < dblLowerBound)) || (bUpperCheck && (dblVal > dblUpperBound)))
                    return i;
            }

            // Все удачно
            return -1;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии коллекции </summary>
        /// <returns>Копия коллекции</returns>
        public nmTaskInitialPointInfoCln CreateCopy()
        {
            // Объект копии
            nmTaskInitialPointInfoCln ret = new nmTaskInitialPointInfoCln();

            // Цикл создания копии
            foreach (nmTaskInitialPointInfo nmtiItem in this)
                ret.Add(nmtiItem.CreateCopy());

            // Возврат результата
            return ret;
        }
        #endregion
    }
    //-------------------------------------------------------------------------------


    //*******************************************************************************
    // nmTaskExecutionType
    //*******************************************************************************
    [Serializable]
    public class nmTaskExecuteInfo
    {
        #region Operations
        /// <summary>
        /// In this class MaxDays only sets the default for Days; 30 days is 720 hours of run time.
        /// </summary>
        public const int MaxDays = 30;
        /// <summary>
        /// In this class MaxIterations only sets the default for Iterations.
        /// </summary>
        public const int MaxIterations = 15000;

        /// <summary>
        /// By default a run is limited to 30 days 0 hours 0 minutes and 15000 iterations.
        /// </summary>
        public int Days = MaxDays;
        public int Hours = 0;
        public int Minutes = 0;
        public int Iterations = MaxIterations;
        public int IterationsDelta = 0;
        public nmTaskExecuteInfo CreateCopy()
        {
            return new nmTaskExecuteInfo {
                Days = Days,
                Hours = Hours,
                Iterations = Iterations, 
                IterationsDelta = IterationsDelta,
                Minutes = Minutes,
            };
        }

        public TimeSpan AsTimeSpan
        {
            // Seconds are always zero. TimeSpan carries overflowing parts into the next unit, so
            // Days 1, Hours 25, Minutes 90 gives 2.02:30:00.
            get { return new TimeSpan(Days, Hours, Minutes, 0); }
        }

        public bool TrySetTimeFromString(string timeSpanString)
        {
            // Null, empty or whitespace text returns false and leaves the stored time unchanged.
            if (string.IsNullOrWhiteSpace(timeSpanString))
                return false;

            TimeSpan endTimeTraceSpan;
            // TimeSpan.TryParse reads formats such as "1.02:30" (1 day 2 hours 30 minutes) and
            // "02:30" (2 hours 30 minutes). A bare integer like "5" is read as 5 days.
            bool convertingIsSuccessfull = TimeSpan.TryParse(timeSpanString, out endTimeTraceSpan);
            if (convertingIsSuccessfull)
            {
                // Seconds and fractions of the parsed value are dropped.
                SetFromTimeSpan(endTimeTraceSpan);
                return true;
            }

            // On a parse failure Days, Hours and Minutes keep their previous values.
            return false;
        }

        public void SetFromTimeSpan(TimeSpan timeSpan)
        {
            // Days is not capped here and can exceed MaxDays. Hours and minutes are the remainder
            // parts, so 50:00:00 gives Days 2 and Hours 2. A negative span gives negative parts.
            Days = timeSpan.Days;
            Hours = timeSpan.Hours;
            Minutes = timeSpan.Minutes;
        }
        #endregion
    }
    //-------------------------------------------------------------------------------


    //*******************************************************************************
    // task parameters
    //*******************************************************************************

    //-------------------------------------------------------------------------------
    // synthetic task parameters:
    //-------------------------------------------------------------------------------
    [Serializable]
    [DebuggerDisplay("ID: {ID}, {StringID}")]
    public class nmSyntheticTaskParamInfo : ISerializable
    {
        #region Operations
        public uint ID;
        public string Name;
        /// <summary>
        /// Formula and Constraint start as "0" rather than null, because CreateCopy calls ToString
        /// on them. Name has no default and is copied as it is.
        /// </summary>
        public string Formula = "0";
        public string Constraint = "0";
        public nmSyntheticTaskParamType Type;
        public nmSyntheticTaskParamLimitType LimitType;
        /// <summary>
        /// A new parameter starts with limits 0..1 and significance 1.
        /// </summary>
        public double LimitBottom = 0;
        public double LimitTop = 1;
        public double Significance = 1;
        /// <summary>
        /// When StringID is empty, the collection's Add or OnDeserialization fills it.
        /// </summary>
        public string StringID;
        public string Description;

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmSyntheticTaskParamInfo()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmSyntheticTaskParamInfo(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this as InmSerializeHelperSite);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии параметра </summary>
        //--------------------------------------------------------------------------------
        public nmSyntheticTaskParamInfo CreateCopy()
        {
            // String.ToString returns the same instance, so the copy shares the immutable text of
            // the source. ID and StringID are copied as they are, so a copied collection keeps the
            // same identifiers.
            return new nmSyntheticTaskParamInfo {
                Constraint = Constraint.ToString(),
                Formula = Formula.ToString(),
                ID = ID,
                LimitBottom = LimitBottom,
                LimitTop = LimitTop,
                LimitType = LimitType,
                Name = Name,
                Significance = Significance,
                Type = Type,
                StringID = StringID,
                Description = Description
            };
        }

        #endregion

        public override string ToString()
        {
            // Returns null when Name has not been set.
            return Name;
        }
    };

    //-------------------------------------------------------------------------------
    // synthetic task parameters collection
    //-------------------------------------------------------------------------------
    [Serializable]
    public class nmSyntheticTaskParamInfoCln : nmCollectionBaseSerializable, ISerializable
    {
        // Префикс ID строкового для нового параметра
        protected static string csParamIdPrefix = nmSharedConst.nmParamIdPrefix.Synthetic;

        #region Operations
        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmSyntheticTaskParamInfoCln()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmSyntheticTaskParamInfoCln(SerializationInfo info, StreamingContext context) : this()
        {
            // Unlike the initial point table, this class passes no site, so no per-field repair
            // runs for this collection.
            Deserialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        public override void OnDeserialization()
        {
            // Runs after every item is loaded, so NewStringID sees all existing identifiers. Items
            // are handled in list order, and each ID assigned here is visible to the next call.
            if (Count > 0)
            {
                // Цикл назначения новых идентификаторов параметрам не имеющим таковых
                foreach (nmSyntheticTaskParamInfo item in this)
                {
                    // NewStringID strips the prefix from every non-empty StringID and reads the
                    // rest with int.Parse, so a stored ID with any other text throws
                    // FormatException.
                    if (null == item.StringID || 0 == item.StringID.Length)
                        item.StringID = NewStringID();
                }
            }
        }

        /// <summary> Получение нового строкового идентификатора </summary>
        /// <returns>Новый идентификатор</returns>
        public string NewStringID()
        {
            // Максимальный существующий ID
            int iMax = 0;

            // Цикл по параметрам
            foreach (nmSyntheticTaskParamInfo item in this)
            {
                // Проверка неопределённости стрового идентификатора
                if (null != item.StringID && 0 != item.StringID.Length)
                {
                    // Получение ID 
                    int iItemID = int.Parse(item.StringID.Replace(csParamIdPrefix, ""));
                    
                    // Если больше максимального - устанавливаем новый максимум
                    if (iMax < iItemID)
                        iMax = iItemID;
                }
            }

            // Возврат результата
            return nmTaskParamHelper.ParamStringId(csParamIdPrefix, iMax);
        }

        //--------------------------------------------------------------------------------
        //             Индекс элемента коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Проверка валидности индекса элемента коллекции </summary>
        /// <param name="iIndex">Индекс элемента</param>
        /// <returns>Признак соответствия индекса количеству элементов коллекции</returns>
        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        /// <summary> Проверка уникальности строкового идентификатора </summary>
        /// <param name="sStringID">Проверяемый строковый уникальный идентификатор</param>
        /// <returns>Признак уникальности идентификатора</returns>
        public bool CheckStringID(string sStringID)
        {
            // Цикл по параметрам
            foreach (nmSyntheticTaskParamInfo item in this)
                if (sStringID == item.StringID)
                    return true;

            // Все удачно
            return false;
        }

        //--------------------------------------------------------------------------------
        //           Доступ к элементам коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Добавление элемента в коллекцию </summary>
        /// <param name="item">Добавляемый элемент</param>
        /// <returns>Индекс добавленного элемента</returns>
        public int Add(nmSyntheticTaskParamInfo p)
        {
            // Установка строкового ID для нового параметра
            if (null == p.StringID || 0 == p.StringID.Length)
                p.StringID = NewStringID();
            // The ID is assigned before insertion, so NewStringID never sees p itself. A StringID
            // that the caller supplies is kept as given, even if it already exists in the
            // collection.
            return List.Add(p);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Добавление нового элемента в коллекцию </summary>
        /// <returns>Новый элемент</returns>
        public nmSyntheticTaskParamInfo AddNew()
        {
            // The new item gets a generated StringID, while its numeric ID stays 0 and its Name
            // stays null.
            return Item(Add(new nmSyntheticTaskParamInfo()));
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по индексу  </summary>
        /// <param name="iIndex">Индекс необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmSyntheticTaskParamInfo Item(int iIndex)
        {
            return (nmSyntheticTaskParamInfo)nmListHelper.Item(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по его имени  </summary>
        /// <param name="sName">Имя необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmSyntheticTaskParamInfo Item(string sName)
        {
            // Цикл по элементам
            for (int i = 0; i < Count; i++)
                if (null != Item(i).Name && Item(i).Name.Equals(sName))
                    return Item(i);

            // Ошибка метода (проблемы с заданием правил)
            return null;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по его ИД  </summary>
        /// <param name="sName">ИД необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmSyntheticTaskParamInfo Item(uint uiID)
        {
            // Цикл по элементам
            for (int i = 0; i < Count; i++)
                if (uiID == Item(i).ID)
                    return Item(i);

            // Ошибка метода (проблемы с заданием правил)
            return null;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение порядкового номера элемента </summary>
        /// <param name="item">Элемент копии</param>
        /// <returns>Порядковый номер элемента копии</returns>
        public int IndexOf(nmSyntheticTaskParamInfo nmtiItem)
        {
            return nmListHelper.IndexOf(List, nmtiItem);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии коллекции </summary>
        /// <returns>Копия коллекции</returns>
        public nmSyntheticTaskParamInfoCln CreateCopy()
        {
            // Объект копии
            var ret = new nmSyntheticTaskParamInfoCln();

            // Цикл создания копии
            foreach (nmSyntheticTaskParamInfo nmtiItem in this)
                ret.Add(nmtiItem.CreateCopy());

            // Возврат результата
            return ret;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Удаление элемента из коллекции по индексу  </summary>
        /// <param name="iIndex">Индекс необходимого элемента коллекции</param>
        /// <returns>Признак корректности индекса</returns>
        public bool Remove(int iIndex)
        {
            // Removing an item leaves the StringIDs of the other items unchanged.
            return nmListHelper.Remove(List, iIndex);
        }
        /// <summary> Получение отображения коллекции на основе её ID </summary> 
        /// <returns>Отображение параметров по ID</returns>
        public System.Collections.Generic.Dictionary<uint, nmSyntheticTaskParamInfo> ToDictionary()
        {
            // Keys are the numeric ID, not StringID, so there is one entry per parameter only when
            // IDs are unique.
            return base.ToDictionary(delegate(nmSyntheticTaskParamInfo p) { return p.ID; });
        }

        public System.Collections.Generic.Dictionary<uint, int> ToMap()
        {
            // Maps each ID to its current position. The map goes stale after any add, insert or
            // remove.
            return base.ToMap(delegate (int i) { return this.Item(i).ID; });
        }

        public System.Collections.Generic.List<uint> ToIds()
        {
            // IDs come out in list order.
            return base.ToIds(delegate (int i) { return this.Item(i).ID; });
        }
        #endregion
    };
    //-------------------------------------------------------------------------------


    //-------------------------------------------------------------------------------
    // out task parameters
    //-------------------------------------------------------------------------------
    [Serializable]
    [DebuggerDisplay("RefID: {RefID}")]
    public class nmOutTaskParamInfo : ISerializable
    {
        #region Operations

        /// <summary>
        /// Item(uint) on the collection returns the first parameter with a matching RefID.
        /// </summary>
        public uint RefID; 
        /// <summary>
        /// Defaults to an empty string rather than null, because CreateCopy calls ToString on it.
        /// </summary>
        public string Constraint = "";
        public nmOutTaskParamType Type;
        public nmOutTaskParamLimitType LimitType;
        public double LimitBottom = 0;
        public double LimitTop = 1;
        public double Significance = 1;
        public string StringID;

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmOutTaskParamInfo()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmOutTaskParamInfo(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this as InmSerializeHelperSite);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии параметра </summary>
        //--------------------------------------------------------------------------------
        public nmOutTaskParamInfo CreateCopy()
        {
            return new nmOutTaskParamInfo {
                Constraint = Constraint.ToString(),
                LimitBottom = LimitBottom,
                LimitTop = LimitTop,
                LimitType = LimitType,
                RefID = RefID,
                Significance = Significance,
                Type = Type
            };
        }
        #endregion
    };

    //-------------------------------------------------------------------------------
    // out task parameters collection
    //-------------------------------------------------------------------------------
    [Serializable]
    public class nmOutTaskParamInfoCln : nmCollectionBaseSerializable, ISerializable
    {
        #region Operations

        // Префикс строкового ID для нового параметра
        protected static string csParamIdPrefix = nmSharedConst.nmParamIdPrefix.Out;

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmOutTaskParamInfoCln()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmOutTaskParamInfoCln(SerializationInfo info, StreamingContext context) : this()
        {
            Deserialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        public override void OnDeserialization()
        {
        }

        //--------------------------------------------------------------------------------
        //           Индекс элемента коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Проверка валидности индекса элемента коллекции </summary>
        /// <param name="iIndex">Индекс элемента</param>
        /// <returns>Признак соответствия индекса количеству элементов коллекции</returns>
        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        //           Доступ к элементам коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Добавление элемента в коллекцию </summary>
        /// <param name="item">Добавляемый элемент</param>
        /// <returns>Индекс добавленного элемента</returns>
        public int Add(nmOutTaskParamInfo p)
        {
            // Unlike the calculated parameter collection, Add here leaves StringID untouched.
            return List.Add(p);
        }

        /// <summary> Вставка элемента в коллекцию по индексу </summary>
        /// <param name="item">Добавляемый элемент</param>
        public void InsertAt(int iIndex, nmOutTaskParamInfo p)
        {
            List.Insert(iIndex, p);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Добавление нового элемента в коллекцию </summary>
        /// <returns>Новый элемент</returns>
        public nmOutTaskParamInfo AddNew()
        {
            // Returns the stored instance, so callers edit the element held in the collection.
            return Item(Add(new nmOutTaskParamInfo()));
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по индексу  </summary>
        /// <param name="iIndex">Индекс необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmOutTaskParamInfo Item(int iIndex)
        {
            return (nmOutTaskParamInfo) nmListHelper.Item(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по ReferenceID  </summary>
        /// <param name="uiRefID">Reference ID необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmOutTaskParamInfo Item(uint uiRefID)
        {
            // Цикл по элементам
            for (int i = 0; i < Count; i++)
                if (uiRefID == Item(i).RefID)
                    return Item(i);

            // Ошибка метода (проблемы с заданием правил)
            return null;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение порядкового номера элемента </summary>
        /// <param name="item">Элемент копии</param>
        /// <returns>Порядковый номер элемента копии</returns>
        public int IndexOf(nmOutTaskParamInfo nmtiItem)
        {
            // The shown class does not override Equals, so the search goes by reference; a copy
            // made by CreateCopy is not found.
            return List.IndexOf(nmtiItem);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии коллекции </summary>
        /// <returns>Копия коллекции</returns>
        public nmOutTaskParamInfoCln CreateCopy()
        {
            // Объект копии
            var ret = new nmOutTaskParamInfoCln();

            // Цикл создания копии
            foreach (nmOutTaskParamInfo nmtiItem in this)
                ret.Add(nmtiItem.CreateCopy());

            // Возврат результата
            return ret;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание коллекции из заданного числа заглушек для расчётных параметров </summary>
        /// <param name="iNullElemCount">Количество заполняемых элементов коллекции</param>
        public void CreateEmptyElemCollection(int iNullElemCount)
        {
            // Цикл по числу элементов
            for (int i = 0; i < iNullElemCount; i++)
                List.Add(new nmOutTaskParamInfo());
        }

        //--------------------------------------------------------------------------------
        /// <summary> Установка элемента по индексу </summary>
        /// <param name="iIndex">Индекс заменяемого элемента</param>
        /// <param name="nmtiItem">Заменяющий елемент</param>
        public void SetItem(int iIndex, nmOutTaskParamInfo nmtiItem)
        {
            // Replaces the element in place, so other elements keep their positions.
            List[iIndex] = nmtiItem;
        }

        //--------------------------------------------------------------------------------
        public System.Collections.Generic.List<uint> ToIds()
        {
            // RefIDs come out in list order.
            return base.ToIds(delegate (int i) { return this.Item(i).RefID; });
        }
        #endregion
    };
    //-------------------------------------------------------------------------------


    //-------------------------------------------------------------------------------
    // in task parameters
    //-------------------------------------------------------------------------------
    [Serializable]
    [DebuggerDisplay("RefID: {RefID}")]
    public class nmInTaskParamInfo : ISerializable, InmSerializeHelperSite
    {
        #region Operations

        public uint RefID;
        public string Formula = "0";
        /// <summary>
        /// Dependent is the default type, so a new parameter reports IsEnum false whatever _isEnum
        /// holds.
        /// </summary>
        public nmInTaskParamType Type = nmInTaskParamType.Dependent;
        public double LimitBottom = 0;
        public double LimitTop = 1;
        public string StringID;

        private bool _isEnum = false;

        public bool IsEnum
        {
            // A flag set on a Dependent parameter is stored but stays hidden. It shows once Type
            // changes to another value.
            get { return (Type != nmInTaskParamType.Dependent) && _isEnum; }
            set { _isEnum = value; }
        }
        /// <summary>
        /// Position in this array is the value the optimizer works with; the element at that
        /// position is the real parameter value.
        /// </summary>
        public double[] dArrEnumVals = null;

        /// <summary>
        /// The floor of the optimizer value selects the entry. A value equal to the array length,
        /// the top of the range, maps to the last entry. With {1.5, 2.5, 4.0}, 1.7 gives 2.5 and
        /// 3.0 gives 4.0. The array must be set and dVal must lie in 0..Length+1 (excluding the
        /// top), or the index falls outside the array.
        /// </summary>
        public double ConvertValOptimToEnum(double dVal)
        {
            // Целое представление значения
            int iVal = (int)Math.Floor(dVal);
            // Коррекция для явного задания - надо
            if (iVal == dArrEnumVals.Length)
                iVal = dArrEnumVals.Length - 1;
            // Возврат результата - обязательно
            return dArrEnumVals[iVal];
        }

        /// <summary>
        /// Matching uses exact double equality and returns the first matching position. This
        /// reverses ConvertValOptimToEnum for every value in the array.
        /// </summary>
        public double ConvertEnumToValOptim(double dEnum)
        {
            // Цикл проверки заданного значения на существование
            for (int i = 0; i < dArrEnumVals.Length; i++)
                // Если значения совпали - возвращаем результат
                if (dArrEnumVals[i] == dEnum)
                    return i;

            // Если не удалось - ошибка
            nmProjInfoCls.AddToLog("ConvertEnumToValOptim, unknown dEnum value. dEnum: " + dEnum, false);
            // An unknown value is logged and returns 0, the same result as a match on the first
            // entry.
            return 0.0;
        }
        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmInTaskParamInfo()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmInTaskParamInfo(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this as InmSerializeHelperSite);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии параметра </summary>
        //--------------------------------------------------------------------------------
        public nmInTaskParamInfo CreateCopy()
        {
            // The copy gets the effective IsEnum, which is false for a Dependent source even if
            // its flag was set. The enum array is shared by reference, so changing an element
            // affects both objects.
            return new nmInTaskParamInfo {
                Formula = Formula.ToString(),
                LimitBottom = LimitBottom,
                LimitTop = LimitTop,
                RefID = RefID,
                Type = Type,
                IsEnum = IsEnum,
                dArrEnumVals = dArrEnumVals
            };
        }
        #endregion

        #region InmSerializeHelperSite Members

        //--------------------------------------------------------------------------------
        // called after deserialization step
        //--------------------------------------------------------------------------------
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                               StreamingContext context, FieldInfo fi, Exception e)
        {
            // Only a failed deserialization step is handled here.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e)
                return false;

            
            switch (fi.Name)
            {
                case "IsEnum": 
                    IsEnum = false;
                    break;
                // A failed array read leaves the array null, and both conversion methods need an
                // array.
                case "dArrEnumVals": 
                    dArrEnumVals = null;
                    break;
            }          
            return false;
        }

        //--------------------------------------------------------------------------------
        // called before deserialization operation
        //--------------------------------------------------------------------------------
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info,
                                                StreamingContext context, FieldInfo fi)
        {
            // No work is done before a field is read or written.
            return false;
        }

        #endregion
    };

    //-------------------------------------------------------------------------------
    // in task parameters collection
    //-------------------------------------------------------------------------------
    [Serializable]
    public class nmInTaskParamInfoCln : nmCollectionBaseSerializable, ISerializable
    {
        #region Operations

        // Префикс строковый ID новых параметров
        protected static string csParamIdPrefix = nmSharedConst.nmParamIdPrefix.In;

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        public nmInTaskParamInfoCln()
        {
        }

        //--------------------------------------------------------------------------------
        // constructor
        //--------------------------------------------------------------------------------
        protected nmInTaskParamInfoCln(SerializationInfo info, StreamingContext context) : this()
        {
            Deserialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        // get object data for serialization
        //--------------------------------------------------------------------------------
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Serialize(this, info, context);
        }

        //--------------------------------------------------------------------------------
        public override void OnDeserialization()
        {
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение количества входных параметров явно заданного типа </summary>
        /// <returns>Количество явных параметров</returns>
        public int GetEnumCount()
        {
            // Counts the effective IsEnum, so Dependent parameters are never counted.
            int iRet = 0;
            // Цикл проверки каждого параметра
            for (int i = 0; i < Count; i++)
                // Если очередной параметр явный, увеличиваем количество
                if (Item(i).IsEnum)
                    iRet++;

            return iRet;
        }

        //--------------------------------------------------------------------------------
        //           Индекс элемента коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Проверка валидности индекса элемента коллекции </summary>
        /// <param name="iIndex">Индекс элемента</param>
        /// <returns>Признак соответствия индекса количеству элементов коллекции</returns>
        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        //           Доступ к элементам коллекции
        //--------------------------------------------------------------------------------
        /// <summary> Добавление элемента в коллекцию </summary>
        /// <param name="item">Добавляемый элемент</param>
        /// <returns>Индекс добавленного элемента</returns>
        public int Add(nmInTaskParamInfo p)
        {
            return List.Add(p);
        }

        /// <summary> Вставка элемента в коллекцию по индексу </summary>
        /// <param name="item">Добавляемый элемент</param>
        public void InsertAt(int iIndex, nmInTaskParamInfo p)
        {
            List.Insert(iIndex, p);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Добавление нового элемента в коллекцию </summary>
        /// <returns>Новый элемент</returns>
        public nmInTaskParamInfo AddNew()
        {
            // Returns the stored instance; its type is Dependent, so it is not an enum parameter.
            return Item(Add(new nmInTaskParamInfo()));
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по индексу  </summary>
        /// <param name="iIndex">Индекс необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmInTaskParamInfo Item(int iIndex)
        {
            return (nmInTaskParamInfo) nmListHelper.Item(List, iIndex);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение/Задание элемента по уникальному ID  </summary>
        /// <param name="uiRefID">Уникальный ID необходимого элемента коллекции</param>
        /// <returns>Искомый элемент коллекции</returns>
        public nmInTaskParamInfo Item(uint uiRefID)
        {
            // Получение индекса
            int iIndex = IndexOf(uiRefID);
            // Если нашли - возвращаем
            if (iIndex >= 0)
                return Item(iIndex);

            // Ошибка метода (проблемы с заданием правил)
            return null;
        }

        /// <summary>
        /// Returns the position of the first parameter with that RefID, or -1. Item(uint) turns -1
        /// into null.
        /// </summary>
        public int IndexOf(uint uiRefID)
        {
            // Цикл по элементам
            for (int i = 0; i < Count; i++)
                if (uiRefID == Item(i).RefID)
                    return i;

            // Ошибка метода (проблемы с заданием правил)
            return -1;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Получение порядкового номера элемента </summary>
        /// <param name="item">Элемент копии</param>
        /// <returns>Порядковый номер элемента копии</returns>
        public int IndexOf(nmInTaskParamInfo nmtiItem)
        {
            // The search goes by reference, so a copied parameter is not found.
            return List.IndexOf(nmtiItem);
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание копии коллекции </summary>
        /// <returns>Копия коллекции</returns>
        public nmInTaskParamInfoCln CreateCopy()
        {
            // Объект копии
            var ret = new nmInTaskParamInfoCln();

            // Цикл создания копии
            foreach (nmInTaskParamInfo nmtiItem in this)
                ret.Add(nmtiItem.CreateCopy());

            // Возврат результата
            return ret;
        }

        //--------------------------------------------------------------------------------
        /// <summary> Создание коллекции из заданного числа заглушек для расчётных параметров </summary>
        /// <param name="iNullElemCount">Количество заполняемых элементов коллекции</param>
        public void CreateEmptyElemCollection(int iNullElemCount)
        {
            // Цикл по числу элементов
            for (int i = 0; i < iNullElemCount; i++)
                List.Add(new nmInTaskParamInfo());
        }

        //--------------------------------------------------------------------------------
        /// <summary> Установка элемента по индексу </summary>
        /// <param name="iIndex">Индекс заменяемого элемента</param>
        /// <param name="nmtiItem">Заменяющий елемент</param>
        public void SetItem(int iIndex, nmInTaskParamInfo nmtiItem)
        {
            // Replaces the element in place without shifting the others.
            List[iIndex] = nmtiItem;
        }


        public System.Collections.Generic.List<uint> ToIds()
        {
            // RefIDs come out in list order.
            return base.ToIds(delegate (int i) { return this.Item(i).RefID; });
        }
        #endregion
    };
    //-------------------------------------------------------------------------------
}
