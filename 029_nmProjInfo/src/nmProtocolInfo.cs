using System;
using System.Diagnostics;
using System.Collections;
using System.Xml.Serialization;
using System.Text;
using nmShared;
using System.Collections.Generic;
using nmShared2;

namespace nmProjInfo
{
    ///<summary>Представляет точку в протоколе.</summary>
    [Serializable]
    [DebuggerDisplay("{ToStringCSV().Replace(\"\t\", \" \")}")]
    public partial class nmProtocolPoint : InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
    {
        ///<summary>Время расчёта точки.</summary>
        public DateTime CalcDateTime = default(DateTime);

        ///<summary>Входные параметры точки.</summary>
        public object[] InParams;

        ///<summary>Параметры, зависящие от входных и вычисленные при расчёте точки.</summary>
        public object[] OutParams;

        ///<summary>
        /// Синтетические параметры, вычисленные по входным и выходным после 
        /// расчёта точки. Используются в <see cref="nmProtocolPointCln"/> как
        /// временный буфер. Первый синтетический параметр задачи записывается
        /// в индекс "<see cref="nmProjInfoCls.uiTASK_SYNTHETIC_PARAM_BASE"/>"
        /// шаблона.
        /// </summary>
        public object[] SyntheticParams;

        /// <summary>
        /// Хранит значения перечислений параметров точки или <see langword="null"/>, если перечисления для 
        /// точки не заполнялись. Порядок в этом массиве соответствует порядку параметров в 
        /// <see cref="nmProjInfoCls.GetParamInfoCln()"/>
        /// </summary>
        public object[] EnumParams;

        /// <summary>
        /// Ссылка на информацио об аварии, если она имела место.
        /// </summary>
        public nmCrashIncident Crash;

        /// <summary>
        /// Дополнительная информация по отдельным точкам
        /// </summary>
        public AditionalInfo Info;

        /// <summary>
        /// Структура, хранящая дополнительную информацию по точке
        /// </summary>
        [Serializable]
        public class AditionalInfo
        {
            /// <summary>
            /// Возвращает продолжительность расчели точки (в миллисекундах), как время старта
            /// самого ранного расчёта минус время завершения самого последнего
            /// </summary>
            public double Duration()
            {
                // With no models there is no span to measure.
                if (Models.Count == 0) return 0;
                DateTime start = DateTime.MaxValue;
                DateTime finish = DateTime.MinValue;
                // The span runs from the earliest start to the latest finish over all models, so
                // parallel runs are not summed. Example: model A 10:00:00.000–10:00:01.000 and
                // model B 10:00:00.500–10:00:03.000 give 3000 ms, not 3500.
                foreach (KeyValuePair<uint, Model> v in Models)
                {
                    if (v.Value.Start < start) start = v.Value.Start;
                    if (v.Value.Finish > finish) finish = v.Value.Finish;
                }
                // Finish defaults to new DateTime(0), which equals DateTime.MinValue, so if no
                // model has recorded a finish the result is 0 rather than a negative span.
                if (DateTime.MaxValue == start || DateTime.MinValue == finish) return 0;
                return (finish - start).TotalMilliseconds;
            }

            /// <summary>
            /// Копирует информацию по моделям в указанный объект
            /// </summary>
            public void ApplyTo(AditionalInfo target)
            {
                // A new dictionary replaces the target's, so earlier entries of the target are
                // dropped and the two objects never share a dictionary.
                target.Models = new Dictionary<uint, Model>();
                foreach (KeyValuePair<uint, Model> v in Models)
                {
                    // Each Model is copied, so later edits to the target's models do not reach the
                    // source.
                    target.Models.Add(v.Key, v.Value.CreateCopy());
                }
            }

            /// <summary>
            /// Структура дополнительной информации по отдельной модели точки
            /// </summary>
            [Serializable]
            [DebuggerDisplay("ID: {ID}, Connection: {ConnectionID}, Start: {Start}, Finish: {Finish}, SrcCalcIndex: {SrcCalcIndex}")]
            public class Model
            {
                /// <summary>
                /// Start and Finish default to new DateTime(0), equal to DateTime.MinValue, and
                /// SrcCalcIndex -1 marks a model with no call number.
                /// </summary>
                public uint ID;
                public string ConnectionID = null;
                public DateTime Start = new DateTime(0);
                public DateTime Finish = new DateTime(0);
                public int SrcCalcIndex = -1;

                /// <summary>
                /// Дефолтная инициализация. Используется только сериализацией сплановой рефлексией
                /// </summary>
                public Model() { }

                /// <summary>
                /// Инициализация от модели
                /// </summary>
                public Model(nmModelInfo m)
                    : this()
                {
                    ID = m.ID;
                    ConnectionID = m.connectionSettingsUID;
                }

                /// <summary>
                /// Инициализация
                /// </summary>
                /// <param name="start">Дата и время старта расчёта</param>
                public Model(nmModelInfo m, DateTime start)
                    : this(m)
                {
                    Start = start;
                }

                /// <summary>
                /// Инициализация
                /// </summary>
                /// <param name="start">Дата и время старта расчёта</param>
                /// <param name="srcCallIndex">Порядковый номер расчёта модели</param>
                public Model(nmModelInfo m, DateTime start, int srcCallIndex)
                    : this(m, start)
                {
                    Start = start;
                    SrcCalcIndex = srcCallIndex;
                }

                /// <summary>
                /// Копирует все поля в указанный объект
                /// </summary>
                public void ApplyTo(Model target)
                {
                    target.ID = ID;
                    target.ConnectionID = ConnectionID;
                    target.Start = Start;
                    target.Finish = Finish;
                    target.SrcCalcIndex = SrcCalcIndex;
                }

                /// <summary>
                /// Cоздать копию
                /// </summary>
                public Model CreateCopy()
                {
                    Model result = new Model();
                    this.ApplyTo(result);
                    return result;
                }

            }


            public AditionalInfo() { }

            /// <summary>
            /// Поля относительно модели, которая рассчитвала данную точку
            /// </summary>
            public Dictionary<uint, Model> Models = new Dictionary<uint, Model>();
        }

        ///<summary>Имя точки (уникальное в пределах списка точек).</summary>
        [NonSerialized]
        public string UniqName;

        ///<summary>Возможные состояния точки после расчёта.</summary>
        public enum State
        {
            ///<summary>Нормальное состояние параметров - все они рассчитаны.</summary>
            Normal,
            ///<summary>Ненормально рассчитан хотя бы один выходной параметр.</summary>
            OutputAbnormal,
            ///<summary>Ненормально рассчитан хотя бы один синтетический параметр.</summary>
            SynteticAbnormal,
            PointIsNormal = Normal, // The same values under the names that other callers use.
            PPSNormal = Normal, // The names that nmTaskSetting uses.
            NORMAL = Normal, // The name that SelteRex uses.
            Undefined = Normal // The name that nmMain uses (no abnormal state).
        }

        /// <summary>
        /// Not serialized: after loading the flag is false until IsFullCalculatedPointUpdate
        /// recomputes it. LastFullyPointIndex without updateFullCalcState trusts this cached value.
        /// </summary>
        [NonSerialized]
        public bool bFullCalculatedPoint = false;

        [NonSerialized]
        private bool _isPointInWork = false;

        /// <summary>
        /// Применяет текущий вызов (сделанный, например, из вспомогательного сервиса расчётов) 
        /// к указанной модели.
        /// Например, значение индекса вызова расчётного сервиса.
        /// </summary>
        [NonSerialized]
        public int AltCallIndex = -1;

        /// <summary>
        /// Used by CreateCopy and by the deserializing constructor before the helper fills the
        /// fields.
        /// </summary>
        public nmProtocolPoint()
        {
        }

        /// <summary>
        /// Десериализует объект рефлексией.
        /// </summary>
        protected nmProtocolPoint(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this()
        {
            // Fields are restored by the helper through reflection, with this point as the site
            // that receives BeforeOperation and AfterOperation.
            nmSerializeHelper.Deserialize(this, info, context, null);
        }
        
        /// <summary>
        /// Сериализация объекта рефлексией.
        /// </summary>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        /// <summary>
        /// Returns false for every field and direction.
        /// </summary>
        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi)
        {
            return false;
        }

        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            // Reacts only to a failure while loading; saving and successful loads are left alone.
            if (nmSerializeDirection.Deserialize != enuDirection || e == null) return false;
            if ("EnumParams" == fi.Name)
            {
                // при ошибке загрузки перечисления сбрасываются в null,
                // чтобы они были сформированы заново при первой необходимости
                this.EnumParams = null;
            }
            return false;
        }


        /// <summary>Проверяет, является ли протокол точки полностью (без пропусков и ошибок) расчитанным.</summary>
        /// <returns>Значение <see langword="true"/>,если протокол точки полностью расчитан.</returns>
        public static bool IsFullParams(object[] arrParam)
        {
            // A null or empty array never counts as full.
            if (arrParam == null || arrParam.Length == 0) return false;
            // проверяем полноту выходных параметров
            foreach (var value in arrParam)
            {
                if (value == null) return false;
                // Only boxed string and double values count; a null, an int or any other type
                // marks the array as incomplete.
                if (!(value is string) && !(value is double)) return false;
            }
            return true;
        }

        /// <summary>Проверяет, является ли протокол точки полностью (без пропусков и ошибок) расчитанным.</summary>
        /// <returns>Значение <see langword="true"/>,если протокол точки полностью расчитан.</returns>
        public static bool IsFullCalculatedPoint(object[] outParams, object[] inParams)
        {
            // Both arrays must pass; outputs are checked first.
            return IsFullParams(outParams) && IsFullParams(inParams);
        }
        public bool IsFullCalculatedPoint()
        {
            return IsFullCalculatedPoint(OutParams, InParams);
        }
        public bool IsFullCalculatedPointUpdate()
        {
            // The assignment both caches the result in bFullCalculatedPoint and returns it.
            return this.bFullCalculatedPoint = IsFullCalculatedPoint(OutParams, InParams);
        }

        public bool IsPointInWork
        {
            get { return _isPointInWork; }
            set { _isPointInWork = value; }
        }

        /// <summary>
        /// Checks only that both arrays exist and are non-empty, not their values; compare
        /// IsFullParams.
        /// </summary>
        public bool IsCorrectPoint()
        {
            if (null == InParams || 0 == InParams.Length) return false;
            if (null == OutParams || 0 == OutParams.Length) return false;
            return true;
        }

        #region Доступ к параметрам протокола

        /// <summary>
        /// Получить значение параметра по глобальному индексу параметра. Если индекс вне диапазона, будет
        /// возвращён <see langword="null"/>.
        /// </summary>
        /// <param name="globalParamIndex">Глобальный индекс по входным, выходным и синтетическим параметрам</param>
        /// <returns>Значение параметра</returns>
        public object GetValByIndex(int globalParamIndex)
        {
            // A negative index returns null without logging; only an index past the end is logged.
            if (globalParamIndex < 0) return null;
            int inLen = (InParams == null ? 0 : InParams.Length);
            if (globalParamIndex < inLen)
            {
                return InParams[globalParamIndex];
            }
            int outLen = (OutParams == null ? 0 : OutParams.Length);
            int pos = outLen + inLen;
            if (globalParamIndex < pos)
            {
                return OutParams[globalParamIndex - inLen];
            }
            int synLen = (SyntheticParams == null ? 0 : SyntheticParams.Length) + outLen + inLen;
            if (globalParamIndex < synLen)
            {
                return SyntheticParams[globalParamIndex - pos];
            }
            nmProjInfoCls.AddToLog(String.Format("nmProtocolPoint.GetValByIndex. Индекс ({0}) больше чем кол-во всех параметров ({1}).", globalParamIndex, synLen));
            return null;
        }

        #endregion

        /// <summary>
        /// Copy state to the target point
        /// </summary>
        /// <param name="duplicateUniqName">Do not copy UniqName of the point if false</param>
        public void ApplyTo(nmProtocolPoint target, bool duplicateUniqName = true)
        {
            target.bFullCalculatedPoint = this.bFullCalculatedPoint;
            target.IsPointInWork = this.IsPointInWork;
            // The copy is rebuilt from its calendar parts, so it keeps whole milliseconds only.
            // Ticks below a millisecond are dropped, and the copy's DateTimeKind is always
            // Unspecified. For example, 12:00:00.1234567 becomes 12:00:00.123.
            target.CalcDateTime = new DateTime(this.CalcDateTime.Year, this.CalcDateTime.Month, this.CalcDateTime.Day, this.CalcDateTime.Hour, this.CalcDateTime.Minute, this.CalcDateTime.Second, this.CalcDateTime.Millisecond);
            target.InParams = nmArrayHelper.CreateCopy(this.InParams);
            target.OutParams = nmArrayHelper.CreateCopy(this.OutParams);
            target.SyntheticParams = nmArrayHelper.CreateCopy(this.SyntheticParams);
            target.EnumParams = nmArrayHelper.CreateCopy(this.EnumParams);
            target.AltCallIndex = AltCallIndex;
            // With duplicateUniqName false the target keeps its own UniqName, which lets a copy
            // sit in the same list as its source.
            if (duplicateUniqName) target.UniqName = this.UniqName;
            // A null source clears the target's incident instead of leaving a stale one.
            if (this.Crash == null) target.Crash = null;
            else
            {
                // An existing target instance is reused and overwritten, so any other holder of
                // that reference sees the new values.
                if (target.Crash == null) target.Crash = new nmCrashIncident();
                this.Crash.ApplyTo(target.Crash);
            }

            if (this.Info == null) target.Info = null;
            else
            {
                // As with Crash, an existing AditionalInfo of the target is reused; only its
                // Models dictionary is replaced.
                if (target.Info == null) target.Info = new AditionalInfo();
                this.Info.ApplyTo(target.Info);
            }
        }

        public nmProtocolPoint CreateCopy()
        {
            nmProtocolPoint p = new nmProtocolPoint();
            this.ApplyTo(p, true);
            return p;
        }

        #region Состояние точки после ее формирования

        /// <summary>Проверяет, является ли состояние точки нормальным после ее формирования.</summary>
        /// <param name="isTask">Значение <see langword="false"/>,если вычисляется в вариативном режиме..</param>
        /// <returns>Значение из <see cref="State"/>Состояние точки после  <see langword="true"/>,если состояние точки стандартное.</returns>
        public State IsAbnormal(bool isTask)
        {
            // Outputs are tested before synthetics, so a point abnormal in both reports
            // OutputAbnormal. A null SyntheticParams never makes a point abnormal.
            if (nmMathHelper.isAbnormalParams(OutParams, isTask))
                return State.OutputAbnormal;
            if (SyntheticParams != null && nmMathHelper.isAbnormalParams(SyntheticParams, isTask))
                return State.SynteticAbnormal;
            return State.Normal;
        }

        /// <summary>Проверяет, является ли состояние точки нормальным после ее формирования.</summary>
        /// <returns>Значение из <see cref="State"/>Состояние точки после  <see langword="true"/>,если состояние точки стандартное.</returns>
        public State IsAbnormal()
        {
            // Uses the task mode (isTask true); ToStringCSV passes false.
            return this.IsAbnormal(true);
        }

        #endregion

        #region Преобразования в строку

        ///<summary>Возвращает строку с номерами итерации и вызова (для протоколов расчёта).</summary>
        ///<param name="iterationIndex">Индекс итерации.</param>
        ///<param name="callIndex">Индекс вызова.</param>
        ///<returns>Строка с номером итерации и вызова для точки.</returns>
        public string ToStringCSV(int iterationIndex, int callIndex)
        {
            // The row ends with a tab and has no line break, so rows appended one after another
            // run on in a single line.
            return String.Format("{0}\t{1}\t{2}\t", iterationIndex, callIndex, ToStringCSV());
        }

        ///<summary>Возвращает строку со всеми параметрами точки, разделёнными табуляцией.</summary>
        ///<returns>Строка с параметрами точки.</returns>
        public string ToStringCSV()
        {
            // The name column is rebuilt from InParams, not read from UniqName.
            string uniqName = nmModelSafeFileInfo.GetUniqNameByInputArr(InParams);
            // Column order: name, date, full flag, state as int (0 Normal, 1 OutputAbnormal, 2
            // SynteticAbnormal), then inputs, outputs and synthetics. A null InParams leaves an
            // empty field after the state, while null output or synthetic arrays add no column.
            return String.Join("\t", new string[]{
                uniqName,
                CalcDateTime.ToString("yyyy.MM.dd HH:mm:ss"),
                bFullCalculatedPoint.ToString(),
				((int) IsAbnormal(false)).ToString(),
                InParams == null ? "" : String.Join("\t", InParams),
            })
            + (OutParams == null ? "" : "\t" + String.Join("\t", OutParams))
            + (SyntheticParams == null ? "" : "\t" + String.Join("\t", SyntheticParams))
                ;
        }

        /// <summary>
        /// Идентификатор точки, сериализуемый строкой
        /// </summary>
        /// <returns></returns>
        public string GetStringId()
        {
            return nmModelSafeFileInfo.GetUniqNameByInputArr(InParams);
        }
        #endregion

        /// <summary>
        /// Inputs, EnumParams, Info and UniqName are kept. Outputs are nulled in place so the array
        /// length and the global index layout survive.
        /// </summary>
        public void ClearOutputs()
        {
            AltCallIndex = -1;
            Crash = null;
            this.bFullCalculatedPoint = false;
            this.CalcDateTime = default(DateTime);
            if (null != OutParams)
            {
                for (int i = 0; i < OutParams.Length; i++)
                {
                    OutParams[i] = null;
                }
            }
            // Synthetics are dropped entirely, so their global indices return null until they are
            // calculated again.
            this.SyntheticParams = null;
        }


        /// <summary>
        /// Преобразует точку в структуру типов идентификатор-значение
        /// </summary>
        /// <param name="projInfo">Проект, из которого получать информацию для выполнения преобразования</param>
        /// <param name="withInputs">Вывести в словарь входные параметры точки</param>
        /// <param name="withOutputs">Вывести выходные параметры</param>
        /// <param name="withTransfers">Вывести трансферные параметры</param>
        /// <param name="taskSynthetics">Если <paramref name="taskSynthetics"/> != <see langword="null"/>, будут расчитаны и выведены расчитанные синтетические параметры</param>
        /// <returns>Структура идентификатор-значение</returns>
        public Dictionary<uint, object> ToDictionary(nmProjInfoCls projInfo, bool withInputs = true, bool withOutputs = true, bool withTransfers = true, nmTaskInfo taskSynthetics = null)
        {
            Dictionary<uint, object> result = new Dictionary<uint, object>();
            if (projInfo == null) projInfo = nmProjInfoCls.ActiveProject;
            // Only logged: execution continues with a null project.
            SharedLog.AddToLogAssertIf("nmProtocolPoint.ToDictionary: нет проекта.", projInfo == null);
            if (withInputs)
            {
                // входные
                nmFileParamInfoCln apl = nmProjInfoHelper.GetParams(projInfo, true);
                // The i-th input parameter of the project must describe InParams[i]; the list
                // needs at least InParams.Length entries.
                for (int i = 0, iMax = (InParams == null ? 0 : InParams.Length); i < iMax; i++)
                    result.Add(apl[i].ID, InParams[i]);
            }
            if (withOutputs)
            {
                // выходные
                nmFileParamInfoCln apl = nmProjInfoHelper.GetParams(projInfo, false, false, true);
                for (int i = 0, iMax = (OutParams == null ? 0 : OutParams.Length); i < iMax; i++)
                    result.Add(apl[i].ID, OutParams[i]);
            }
            if (taskSynthetics != null && taskSynthetics.SyntheticParams != null && taskSynthetics.SyntheticParams.Count > 0)
            {
                // синтетические
                nmProtocolPoint p = this.CreateCopy();
                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(projInfo, taskSynthetics, p, true, true, true);
                for (int i = 0; i < taskSynthetics.SyntheticParams.Count; i++)
                    result.Add(taskSynthetics.SyntheticParams.Item(i).ID, p.SyntheticParams == null ? null : p.SyntheticParams[i]);
            }
            // Transfers run last because each copies a value already placed in the result under
            // its RefID. A transfer whose source was not emitted, for example with withInputs
            // false, is skipped.
            if (withTransfers)
            {
                // трансферные
                nmFileParamInfoCln apl = nmProjInfoHelper.GetParams(projInfo, false, true, false);
                for (int i = 0; i < apl.Count; i++)
                    if (result.ContainsKey(apl[i].RefID)) result.Add(apl[i].ID, result[apl[i].RefID]);
            }
            return result;
        }
    }

    ///<summary>Представляет коллекцию точек в протоколе.</summary>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class nmProtocolPointCln : CollectionBase
    {
        ///<summary>Представляет точку в протоколе по её индексу (начиная с 0).</summary>
        public nmProtocolPoint this[int index]
        {
            get { return (GetItem(index)); }
            set { nmListHelper.Set(this.List, index, value); }
        }

        public int Insert(int index, nmProtocolPoint item)
        {
            return nmListHelper.Insert(this.List, index, item);
        }

        public int Set(int index, nmProtocolPoint item)
        {
            return nmListHelper.Set(this.List, index, item);
        }

        public int Add(nmProtocolPoint item)
        {
            return nmListHelper.Add(this.List, item);
        }

        public void AddRange(nmProtocolPointCln cln)
        {
            nmListHelper.AddRange(this.List, cln);
        }

        public void AddRange(nmProtocolPoint[] arr)
        {
            nmListHelper.AddRange(this.List, arr);
        }

        private nmProtocolPoint GetItem(int index)
        {
            return (nmProtocolPoint)(nmListHelper.Item(this.List, index));
        }

        public int IndexOf(nmProtocolPoint item)
        {
            return nmListHelper.IndexOf(this.List, item);
        }

        public void Remove(nmProtocolPoint item)
        {
            nmListHelper.Remove(this.List, item);
        }

        /// <summary>
        /// Выполняет глубокое копирование объекта
        /// </summary>
        public nmProtocolPointCln CreateCopy()
        {
            nmProtocolPointCln ret = new nmProtocolPointCln();
            foreach (nmProtocolPoint km in this)
            {
                ret.Add(km.CreateCopy());
            }
            ret.ApproximationMap.Clear();
            // Each inner dictionary is new, so the maps can change independently. The stored
            // values are the same object references.
            foreach (KeyValuePair<uint, Dictionary<int, object>> apr in this.ApproximationMap)
            {
                Dictionary<int, object> apro = new Dictionary<int, object>();
                foreach (KeyValuePair<int, object> k in apr.Value)
                {
                    apro.Add(k.Key, k.Value);
                }
                ret.ApproximationMap.Add(apr.Key, apro);
            }
            return ret;
        }

        /// <summary>
        /// Добавляет новый объект класса <see cref="nmProtocolPoint"/> в конец списка
        /// и возвращает новую добавленную точку
        /// </summary>
        /// <returns>Новый созданный объект класса <see cref="nmProtocolPoint"/>. Никогда не
        /// возвращает <c>null</c></returns>
        public nmProtocolPoint AddNew()
        {
            // Relies on Add returning the position at which the item was stored.
            return this.GetItem(Add(new nmProtocolPoint()));
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < this.Count; i++)
            {
                // Rows are numbered from 1 and always carry iteration 0.
                sb.Append(this[i].ToStringCSV(0, i + 1));
            }
            return sb.ToString();
        }

        #region аппроксимации "растянутого" расчёта 

        /// <summary>
        /// Хранит аппроксимированные значения параметров объекта "<see cref="nmTaskConstValues"/>" в виде словаря, 
        /// где ключами являются ID каждой точки
        /// </summary>
        protected Dictionary<uint, Dictionary<int, object>> _approximationMap = new Dictionary<uint, Dictionary<int, object>>();

        /// <summary>
        /// Хранит аппроксимированные значения параметров объекта "<see cref="nmTaskConstValues"/>" в виде словаря, 
        /// где ключами являются ID каждой точки
        /// </summary>
        public Dictionary<uint, Dictionary<int, object>> ApproximationMap
        {
            // Serializer-created instances skip constructors and field initializers, so the field
            // can be null after loading. The getter recreates the map on first use.
            get { return _approximationMap != null ? _approximationMap : _approximationMap = new Dictionary<uint, Dictionary<int, object>>(); }
        }

        /// <summary>
        /// Выполняет очистку аппроксимированных значений точек
        /// </summary>
        public void ClearApproximationMap()
        {
            if (_approximationMap != null)
            {
                // Locks the dictionary object itself, the same monitor CreateCopy of
                // nmCalcProtocolPointCln holds while copying, so a clear and such a copy never
                // interleave.
                lock (ApproximationMap)
                {
                    _approximationMap.Clear();
                }
            }
        }

        /// <summary>
        /// This hides CollectionBase.Clear rather than overriding it. A call made through a
        /// CollectionBase or IList reference runs the base method and leaves the approximation map
        /// filled.
        /// </summary>
        public new void Clear()
        {
            ClearApproximationMap();
            base.Clear();
        }

        /// <summary>
        /// Выполняет очистку выхдных альтернатив и вычисленных точек
        /// </summary>
        public void ClearOutputs()
        {
            // Only outputs and the map are cleared; every point keeps its inputs.
            ClearApproximationMap();
            foreach (object pn in this)
            {
                ((nmProtocolPoint)pn).ClearOutputs();
            }
        }


        #endregion

        #region полные точки, дополнительная информация по вычислению 'растянутого' расчёта точек

        /// <summary>
        /// Индекс последней точки "растянутого" расчёта, которая обеспечена всеми параметрами или
        /// <c>-1</c>, если таких точек нет
        /// </summary>
        /// <param name="updateFullCalcState">Если <see langword="true"/>, тогда текущее состояние полноты точек перед вычислением игнорируется и переопределяется</param>
        public int LastFullyPointIndex(bool updateFullCalcState = false)
        {
            for (int i = this.Count - 1; i >= 0; i--)
                if (updateFullCalcState ? this[i].IsFullCalculatedPointUpdate() : this[i].bFullCalculatedPoint)
                    return i;
            return -1;
        }

        /// <summary>
        /// Получить последнюю полностью вычисленную точку "растянутого" расчёта, или <see langword="null"/>, если таких точек нет
        /// </summary>
        /// <param name="updateFullCalcState">Если <see langword="true"/>, тогда текущее состояние полноты точек перед вычислением игнорируется и переопределяется</param>
        public nmProtocolPoint LastFullyPoint(bool updateFullCalcState = false)
        {
            int i = LastFullyPointIndex(updateFullCalcState);
            if (i < 0) return null;
            return this[i];
        }

        /// <summary>
        /// Возвращает продолжительность расчели последнего скомпонованного "растянутого" расчёта (в миллисекундах),
        /// как время старта самого ранного расчёта минус время завершения самого последнего
        /// </summary>
        public double LastFullyPointDuration()
        {
            // Uses the cached flags; returns 0 when no point is full or the last full point has no
            // Info.
            nmProtocolPoint p = LastFullyPoint();
            if (p != null && p.Info != null) return p.Info.Duration();
            return 0;
        }

        #endregion

        #region cоздание дополнительных полей, для поддержки сохранения многошагового расчёта в потоке (диск)
        /// <summary>
        /// индекс последней точки, уже записанной в поток
        /// </summary>
        [NonSerialized]
        public int LastSavedIndex = -1;
        #endregion
    }


    ///<summary>Представляет точку из промежуточного протокола расчёта.<seealso cref="nmProtocolPoint"/>.</summary>
    [Serializable]
    public class nmCalcProtocolPoint
    {
        ///<summary>Номер итерации.</summary> 
        public int IterationIndex = -1;

        ///<summary>Номер вызова точки.</summary>
        public int CallIndex = -1;

        ///<summary>Новая точка.</summary>
        public nmProtocolPoint Protocol = new nmProtocolPoint();

        ///<summary> Дополнительное поле для отметки к расчёту. </summary>
        public UInt32 TaskRefID = 0;

        public object GetValByIndex(int iIndex)
        {
            if (null == this.Protocol) return null;
            return Protocol.GetValByIndex(iIndex);
        }

        /// <summary>
        /// Protocol is copied through nmProtocolPoint.CreateCopy, so the copy shares no arrays or
        /// incident objects with this record.
        /// </summary>
        public nmCalcProtocolPoint CreateCopy()
        {
            return new nmCalcProtocolPoint(){
                CallIndex = CallIndex, 
                IterationIndex = IterationIndex, 
                Protocol = Protocol.CreateCopy(),
                TaskRefID = TaskRefID
            };
        }

        public string ToStringCSV()
        {
            return Protocol.ToStringCSV(IterationIndex, CallIndex);
        }

    }

    ///<summary>Представляет коллекцию точек из промежуточного протокола расчёта.
    /// см. <see cref="nmCalcProtocolPoint"/>.</summary>
    [Serializable]
    [DebuggerDisplay("Count = {Count}")]
    public class nmCalcProtocolPointCln : CollectionBase
    {
        // Typed enumeration for the callers that walk the points with foreach (var call in ...).
        public new IEnumerator<nmCalcProtocolPoint> GetEnumerator() { foreach (nmCalcProtocolPoint p in List) yield return p; }

        #region Doolbox

        /// <summary>
        /// Хранит аппроксимированные значения параметров объекта "<see cref="nmTaskConstValues"/>" в виде словаря, 
        /// где ключами являются ID каждой точки
        /// </summary>
        protected Dictionary<uint, Dictionary<int, object>> _approximationMap = new Dictionary<uint, Dictionary<int, object>>();

        /// <summary>
        /// Хранит аппроксимированные значения параметров объекта "<see cref="nmTaskConstValues"/>" в виде словаря, 
        /// где ключами являются ID каждой точки
        /// </summary>
        public Dictionary<uint, Dictionary<int, object>> ApproximationMap
        {
            get { return _approximationMap != null ? _approximationMap : _approximationMap = new Dictionary<uint, Dictionary<int, object>>(); }
        }

        /// <summary>
        /// Hides CollectionBase.Clear; calls through a base-type reference skip the map clearing.
        /// </summary>
        public new void Clear()
        {
            if (_approximationMap != null)
            {
                lock (ApproximationMap)
                {
                    _approximationMap.Clear();
                }
            }
            base.Clear();
        }

        #endregion

        ///<summary>Представляет точку в протоколе по её индексу (начиная с 0).</summary>
        public nmCalcProtocolPoint this[int index]
        {
            get { return (GetItem(index)); }
            set { nmListHelper.Set(this.List, index, value); }
        }

        public int Insert(int index, nmCalcProtocolPoint item)
        {
            return nmListHelper.Insert(this.List, index, item);
        }

        public int Set(int index, nmCalcProtocolPoint item)
        {
            return nmListHelper.Set(this.List, index, item);
        }


        public int Add(nmCalcProtocolPoint item)
        {
            return nmListHelper.Add(this.List, item);
        }

        public void AddRange(nmCalcProtocolPointCln cln)
        {
            nmListHelper.AddRange(this.List, cln);
        }

        public nmCalcProtocolPoint GetItem(int index)
        {
            return (nmCalcProtocolPoint)(nmListHelper.Item(this.List, index));
        }

        public int IndexOf(nmCalcProtocolPoint item)
        {
            return nmListHelper.IndexOf(this.List, item);
        }

        public void Remove(nmCalcProtocolPoint item)
        {
            nmListHelper.Remove(this.List, item);
        }

        /// <summary>
        /// Выполняет глубокое копирование объекта вместе с картой аппроксимаций
        /// </summary>
		public nmCalcProtocolPointCln CreateCopy()
        {
            // The lock spans the point copy and the map copy. nmProtocolPointCln.CreateCopy copies
            // without taking it.
            lock (this.ApproximationMap) // недопускаем чтения аппроксимационной карты в период копирования значений 
            {
                nmCalcProtocolPointCln ret = new nmCalcProtocolPointCln();
                foreach (nmCalcProtocolPoint km in this)
                {
                    ret.Add(km.CreateCopy());
                }
                ret.ApproximationMap.Clear();
                foreach (KeyValuePair<uint, Dictionary<int, object>> apr in this.ApproximationMap)
                {
                    Dictionary<int, object> apro = new Dictionary<int, object>();
                    foreach (KeyValuePair<int, object> k in apr.Value)
                    {
                        apro.Add(k.Key, k.Value);
                    }
                    ret.ApproximationMap.Add(apr.Key, apro);
                }
                return ret;
            }
        }

        /// <summary>
        /// Добавляет новый объект класса <see cref="nmCalcProtocolPoint"/> в конец списка
        /// и возвращает новую добавленную точку
        /// </summary>
        /// <returns>Новый созданный объект класса <see cref="nmCalcProtocolPoint"/>. Никогда не
        /// возвращает <c>null</c></returns>
        public nmCalcProtocolPoint AddNew()
        {
            return GetItem(Add(new nmCalcProtocolPoint()));
        }

        /// <summary>
        /// Функция вычисляет количество записей, принадлежащих указанной задаче
        /// </summary>
        /// <param name="uiID">Идентификатор искомой задачи</param>
        /// <returns>Количество записей, принадлежащих указанной задаче</returns>
        public int CountByTask(UInt32 uiID)
        {
            // Counts records marked with the given task ID; records reset to 0 by
            // MarkAsDeletedByTask are counted only for uiID 0.
            int ret = 0;
            for (int i = 0; i < this.Count; i++)
            {
                if (GetItem(i).TaskRefID == uiID)
                {
                    ret++;
                }
            }
            return ret;
        }

        /// <summary>
        /// Очищает все записи относящиеся к задаче с указанным идентификатором
        /// </summary>
        /// <param name="uiID">Идентификатор искомой задачи</param>
        public void ClearByTask(UInt32 uiID)
        {
            // Runs backwards so RemoveAt does not shift records not yet visited.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                if (GetItem(i).TaskRefID == uiID)
                {
                    this.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Marked records stay in the list with TaskRefID 0. That is also the default of a new
        /// record, so CountByTask(0) counts both kinds.
        /// </summary>
        public void MarkAsDeletedByTask(UInt32 uiID)
		{
			for (int i = 0; i < this.Count; i++)
			{
				if (GetItem(i).TaskRefID == uiID) 
				{ 
					GetItem(i).TaskRefID = 0; 
				}
			}
		}

        #region Работа с аппроксимацией

        /// <summary>
        /// Получает минимальное значение входного параметра с индексом <paramref name="iCol"/> среди
        /// исходных данных, с учётом правил записи нестандартных значений (Nan, не определено в численной мере и т.д.)
        /// </summary>
        /// <param name="iCol">Индекс входного параметра</param>
        /// <returns>Минимальное значение </returns>
        public double GetInParamsMinValue(int iCol)
        {
            double minVal = Double.MaxValue;
            for (int i = 0; i < this.Count; i++)
            {
                double tmp = (double)this.GetItem(i).Protocol.InParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(tmp)) continue;
                if (tmp < minVal)
                {
                    minVal = tmp;
                }
            }

            return minVal;
        }

        /// <summary>
        /// Получает максимальное значение входного параметра с индексом <paramref name="iCol"/> среди
        /// исходных данных, с учётом правил записи нестандартных значений (Nan, не определено в численной мере и т.д.)
        /// </summary>
        /// <param name="iCol">Индекс входного параметра</param>
        /// <returns>максимальное значение </returns>
        public double GetInParamsMaxValue(int iCol)
        {
            double maxVal = Double.MinValue;
            for (int i = 0; i < this.Count; i++)
            {
                double tmp = (double)this.GetItem(i).Protocol.InParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(tmp)) continue;
                if (tmp > maxVal)
                {
                    maxVal = tmp;
                }
            }
            return maxVal;
        }

        /// <summary>
        /// Получает минимальное значение выходного параметра с индексом <paramref name="iCol"/> среди
        /// исходных данных, с учётом правил записи нестандартных значений (Nan, не определено в численной мере и т.д.)
        /// </summary>
        /// <param name="iCol">Индекс выходного параметра</param>
        /// <returns>Минимальное значение </returns>
        public double GetOutParamsMinValue(int iCol)
        {
            double minVal = Double.MaxValue;
            for (int i = 0; i < this.Count; i++)
            {
                double tmp = (double)this.GetItem(i).Protocol.OutParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(tmp)) continue;
                if (tmp < minVal)
                {
                    minVal = tmp;
                }
            }

            return minVal;
        }

        /// <summary>
        /// Получает максимальное значение выходного параметра с индексом <paramref name="iCol"/> среди
        /// исходных данных, с учётом правил записи нестандартных значений (Nan, не определено в численной мере и т.д.)
        /// </summary>
        /// <param name="iCol">Индекс выходного параметра</param>
        /// <returns>максимальное значение </returns>
        public double GetOutParamsMaxValue(int iCol)
        {
            double maxVal = Double.MinValue;
            for (int i = 0; i < this.Count; i++)
            {
                double tmp = (double)this.GetItem(i).Protocol.OutParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(tmp)) continue;
                if (tmp > maxVal)
                {
                    maxVal = tmp;
                }
            }
            return maxVal;
        }

        #endregion

        #region Работа с синтетическими параметрами
       
        /// <summary>
        /// Получает минимальное значение cинтетического параметра с индексом <paramref name="iCol"/> среди
        /// исходных данных, с учётом правил записи нестандартных значений (Nan, не определено в численной мере и т.д.)
        /// </summary>
        /// <param name="iCol">Индекс синтетического параметра</param>
        /// <returns>Минимальное значение </returns>
        public double GetSyntheticParamsMinValue(int iCol)
        {
            double minVal = Double.MaxValue;
            for (int i = 0; i < this.Count; i++)
            {
                double tmp = (double)this.GetItem(i).Protocol.SyntheticParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(tmp)) continue;
                if (tmp < minVal)
                {
                    minVal = tmp;
                }
            }

            return minVal;
        }

        /// <summary>
        /// Получает максимальное значение синтетического параметра с индексом <paramref name="iCol"/> среди
        /// исходных данных, с учётом правил записи нестандартных значений (Nan, не определено в численной мере и т.д.)
        /// </summary>
        /// <param name="iCol">Индекс синтетического параметра</param>
        /// <returns>максимальное значение </returns>
        public double GetSyntheticParamsMaxValue(int iCol)
        {
            double maxVal = Double.MinValue;
            for (int i = 0; i < this.Count; i++)
            {
                double tmp = (double)this.GetItem(i).Protocol.SyntheticParams[iCol];
                if (nmMathHelper.ValueIsAbnormal(tmp)) continue;
                if (tmp > maxVal)
                {
                    maxVal = tmp;
                }
            }
            return maxVal;
        }


        #endregion
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < this.Count; i++)
            {
                sb.Append(this[i].ToStringCSV());
            }
            return sb.ToString();
        }

        public bool CheckBounds(int index, bool assert = false)
        {
            return index >= 0 && index < Count;
        }

        /// <summary>
        /// The new collection holds the same point objects, not copies, so edits through it change
        /// these records. Its approximation map starts empty.
        /// </summary>
        public nmProtocolPointCln GetProtocol()
        {
            nmProtocolPointCln r = new nmProtocolPointCln();
            foreach (nmCalcProtocolPoint pol in this)
            {
                r.Add(pol.Protocol);
            }
            return r;
        }



        /// <summary>
        /// индекс последней точки, уже записанной в поток
        /// </summary>
        [NonSerialized]
        public int LastSavedIndex = -1;



    }


    /// <summary>
    /// Структура для особей Парето множества, сконцентрированных на одной точке исходных данных
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Count:{PointIndexes.Length} Indexes: {ToStringCSV(true, true).Replace(\"\t\", \" \")}")]
    public class nmParetoPoint
    {
        /// <summary>
        /// Порядковый номер итерации, которая обеспечила эту точку (начальное значение = 0)
        /// </summary>
        public int IterationIndex;

        /// <summary>
        /// Порядковые индексы особей Парето множества, соответствующих этой точке исходных данных
        /// </summary>
        public int[] PointIndexes;

        /// <summary>
        /// Выполняет глубокое копирование объекта
        /// Для добалвения новых полей, их тоже надо сделать доступными для копирования
        /// </summary>
        public nmParetoPoint CreateCopy()
        {
            // Every field added to this class has to be listed here as well, or copies lose it.
            return new nmParetoPoint()
            {
                IterationIndex = this.IterationIndex,
                PointIndexes = nmArrayHelper.CreateCopy(this.PointIndexes),
            };
        }

        /// <summary>
        /// Возвращает строку табличного пакетного формата о точке (или трёх переносах строки и табуляцией, если объект не размещён в списке "Всех особей"
        /// </summary>
        /// <param name="callIndex">Индекс вызова протокола в списке "Все особи"</param>
        /// <param name="onlyCallIndex">Если <see langword="true"/>, вернёт только номер вызова без остальных данных</param>
        private string ToStringCSV(int callIndex, bool onlyCallIndex)
        {
            // callIndex is 1-based: the row read is CalcProtocol[callIndex - 1], so callIndex 3
            // reads the third record. The rows come from the selected task of the active project,
            // so the text follows the current selection.
            if (onlyCallIndex) return "\t" + callIndex.ToString();
            if (nmProjInfoCls.ActiveProject == null || !nmProjInfoCls.ActiveProject.Tasks.SelectedExists || nmProjInfoCls.ActiveProject.Tasks.SelectedTask.CalcProtocol.Count < callIndex)
            {
                nmProjInfoCls.AddToLog("ToStringCSV: невозможно получить затребованную информацию.");
                return "\r\n\tcannot get information to callIndex = " + callIndex.ToString();
            }
            return "\r\n\t" + nmProjInfoCls.ActiveProject.Tasks.SelectedTask.CalcProtocol[callIndex - 1].ToStringCSV();
        }

        /// <summary>
        /// Возвращает строку с разделением по символам \t конца строки 
        /// (при необходимости- с дополнением соответствующих точек теми же строками из "Всех особей")
        /// </summary>
        /// <param name="forward">Задаёт порядок следования данных</param>
        /// <param name="onlyCallIndex">Если <see langword="true"/>, будет возвращаться только номер вызова без остальных данных</param>
        public string ToStringCSV(bool forward, bool onlyCallIndex)
        {
            // Starts with IterationIndex, then one entry per index. Example: IterationIndex 2,
            // PointIndexes {5, 7} and onlyCallIndex give "2\t5\t7" forward and "2\t7\t5" backward.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(IterationIndex);
            if (PointIndexes != null)
            {
                if (forward)
                    foreach (int pis in PointIndexes)
                        sb.Append(ToStringCSV(pis, onlyCallIndex));
                else
                    for (int i = PointIndexes.Length - 1; i >= 0; i--)
                        sb.Append(ToStringCSV(PointIndexes[i], onlyCallIndex));
            }
            else
                if (onlyCallIndex) return "\t";
                else return "\r\n\t";

            return sb.ToString();
        }
    }


    /// <summary>
    /// Коллекция структур для особей Парето множества, сконцентрированных на одной точке исходных данных
    /// </summary>
    [Serializable]
    public class nmParetoPointCln : CollectionBase
    {
        public int Add(nmParetoPoint nmppiItem)
        {
            return nmListHelper.Add(this.List, nmppiItem);
        }

        public nmParetoPoint AddNew()
        {
            return Item(Add(new nmParetoPoint()));
        }

        public nmParetoPoint Item(int iIndex)
        {
            return (nmParetoPoint)(nmListHelper.Item(this.List, iIndex));
        }

        /// <summary>
        /// Returns the first entry with that iteration, or null when none has it.
        /// </summary>
        public nmParetoPoint ItemByIterationIndex(int iIterationIndex)
        {
            for (int Count = List.Count, i = 0; i < Count; i++)
            {
                nmParetoPoint pp = (nmParetoPoint)(nmListHelper.Item(this.List, i));
                if (pp.IterationIndex == iIterationIndex) return pp;
            }
            return null;
        }

        public int IndexOf(nmParetoPoint nmppiItem)
        {
            return nmListHelper.IndexOf(this.List, nmppiItem);
        }

        /// <summary>
        /// Выполняет глубокое копирование объекта
        /// </summary>
        public nmParetoPointCln CreateCopy()
        {
            nmParetoPointCln ret = new nmParetoPointCln();
            foreach (nmParetoPoint km in this)
            {
                ret.Add(km.CreateCopy());
            }
            return ret;
        }

        /// <summary>
        /// Устанавливает структуру для особей Парето множества, сконцентрированных на одной точке исходных данных
        /// </summary>
        /// <param name="index">Позиция</param>
        /// <param name="p">Устанавливаемое значение</param>
        public void Set(int index, nmParetoPoint p)
        {
            nmListHelper.Set(this.List, index, p);
        }


        #region cоздание дополнительных полей, для поддержки сохранения многошагового расчёта в потоке (диск)
        /// <summary>
        /// индекс последней точки, уже записанной в поток
        /// </summary>
        public int LastSavedIndex = -1;
        #endregion

    }

    #region Начальная точка пакетного расчёта

    [Serializable]
    public class nmTaskInitialPointInfo {

        /// <summary>
        /// Состояние начальной точки
        /// </summary>
        public nmTaskInitialPointState State;

        ///<summary>Входные параметры точки.</summary>
        public object[] InParams;

        ///<summary>Параметры, зависящие от входных и вычисленные при расчёте точки.</summary>
        public object[] OutParams;

        ///<summary>
        /// Синтетические параметры, вычисленные по входным и выходным после 
        /// расчёта точки.         
        /// </summary>
        public object[] SyntheticParams;


        /// <summary>
        /// индекс
        /// </summary>
        [NonSerialized]
        public long iIndex;

        /// <summary>
        /// Состояние полноты полей <see cref="InParams"/> и <see cref="OutParams"/>
        /// </summary>
        [NonSerialized]
        public bool bFullCalculatedPoint = false;

        /// <summary>
        /// Производит копирование данного объекта с созданием новых в памяти копий его объектов
        /// </summary>
        public nmTaskInitialPointInfo CreateCopy() {
            // Only State and the three arrays are carried over; the copy starts with iIndex 0 and
            // bFullCalculatedPoint false.
            return new nmTaskInitialPointInfo() {
                InParams = (object[]) nmArrayHelper.CreateCopy(this.InParams),
                OutParams = (object[]) nmArrayHelper.CreateCopy(this.OutParams),
                State = this.State,
                SyntheticParams = (object[]) nmArrayHelper.CreateCopy(this.SyntheticParams)
            };
        }

    }

    #endregion

}
