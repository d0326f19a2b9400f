/*
 * Holds one optimization task of a project: its input, output and synthetic parameter lists,
 * solver settings, calculation protocol, Pareto summaries and the display settings saved with the
 * project. Parameters are addressed by a through index that counts input parameters first, then
 * output parameters, then synthetic ones. The axis-bound, criterion, tooltip and radar helpers
 * each map that index back to the matching list and item. Protocol points come in through
 * ProtocolAddPoint, which on the first point also sets up the filter and a default result profile,
 * and are removed by ClearCalcResults. Serialization runs through nmSerializeHelper:
 * AfterOperation restores defaults for fields that fail to load, and the deserializing constructor
 * re-links the dynamic Pareto list and converts older graph settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml.Linq;

using nmShared;
using nmMUI;
using iosoLog;
using nmWinControls;
using nmOptimizerLib;
using nmSharedConst;

namespace nmProjInfo
{
    /// <summary>
    /// Task description plus its results and view state, serialized through ISerializable. Fields
    /// marked NonSerialized (the dynamic Pareto list, the two lookup caches, the track index sets,
    /// the grid and graph stored settings, the load flags and the temporary HTML path) start from
    /// their field initializers in every instance, including one built by the deserializing
    /// constructor, since it chains to the default constructor. The two concurrent dictionaries
    /// cache synthetic file parameters and string-ID indexes so readers need not lock the task
    /// array. ParetoPointNumber starts at ParetoPointDefault (20), while _iCurResultGUIProfile and
    /// CurrentGraphGridSplitPosition use -1 for unset.
    /// </summary>
    [Serializable]
    public class nmTaskInfo: nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Количество точек сводки по умолчанию
        /// </summary>
        public const int ParetoPointDefault = 20;

        /// <summary>
        /// Уникальный идентификатор задачи
        /// </summary>
        public UInt32 ID;

        /// <summary>
        /// Название задачи
        /// </summary>
        public String Name;

        /// <summary>
        /// Описание задачи
        /// </summary>
        public String Description;

        /// <summary>
        /// Входные параметры
        /// </summary>
        public nmInTaskParamInfoCln InParams = new nmInTaskParamInfoCln();

        /// <summary>
        /// Выходные параметры
        /// </summary>
        public nmOutTaskParamInfoCln OutParams = new nmOutTaskParamInfoCln();

        /// <summary>
        /// Синтетические выходные параметры
        /// </summary>
        public nmSyntheticTaskParamInfoCln SyntheticParams = new nmSyntheticTaskParamInfoCln();

        /// <summary>
        /// Установки для оптимизатора OPTIM_NM.DLL (ограничения на выполнение задачи)
        /// </summary>
        public nmTaskExecuteInfo ExecLimit = new nmTaskExecuteInfo();

        /// <summary>
        /// основные параметры оптимизации (относительная точность решения).
        /// Допускается комплексное представление параметра вида А|B, где A-допустимое предельное значение частного критерия, B-относительная точность решения
        /// </summary>
        public double AccuracyOfSolution = 1.0e-3;

        /// <summary>
        /// основные параметры оптимизации (точность выполнения ограничений).
        /// допустимое отклонение от границ ограничений
        /// </summary>
        public double AccuracyOfConstraintsObjective = 1.0e-3;

        /// <summary>
        /// количество точек в сводке для обхода
        /// </summary>
        public int ParetoPointNumber = nmTaskInfo.ParetoPointDefault;
        
        ///<summary>
        ///Целевые точки
        /// </summary>
        public nmTaskInitialPointInfoCln InitialPoints = new nmTaskInitialPointInfoCln();

        ///<summary>
        ///Протокол CalcPoints
        /// </summary>
        public nmCalcProtocolPointCln CalcProtocol = new nmCalcProtocolPointCln();


        ///<summary>
        ///Сводка из задачи
        /// </summary>
        public nmParetoPointCln ParetoPoints = new nmParetoPointCln();

        ///<summary>
        ///Сводка динамическая
        /// </summary>
        [NonSerialized]
        public iosoParetoList ParetoDynamicList;

        /// <summary>
        /// Устройство CAED
        /// </summary>
        public int[] PlanPointIndexes;

        /// <summary>
        /// Флаг, показывающий, что первый CAED прогон уже проведен
        /// </summary>
        public AdditionalOptData OptData = new AdditionalOptData();

        /// <summary>
        /// Количество расчетов 
        /// </summary>
        public int iEndedCalcCnt;

        /// <summary>
        /// Количество завершненных итераций
        /// </summary>
        public int iEndedIter;

        /// <summary>
        /// Фильтр
        /// </summary>
        public nmFilter Filter = new nmFilter();

        /// <summary>
        /// Путь к html-файлу, сформированного задачей во временной папке
        /// </summary>
        [NonSerialized]
        public string sTmpPathToHTMLTaskFile = "";

        // [crutch]
        /// <summary>
        /// Локальный кэш, для ограничения доступа (лока) в Task[]
        /// (Task[] часто обновляется из-за нужды рефрешей)
        /// (блокировок из-за этого присходило довольно много)
        /// </summary>
        [NonSerialized]
        public ConcurrentDictionary<UInt32, nmFileParamInfo> _synParamsCache = 
            new ConcurrentDictionary<UInt32, nmFileParamInfo>();

        // локальный кэш, для ограничения доступа (лока) в Task (см. пояснения выше)
        [NonSerialized]
        public ConcurrentDictionary<string, int> _StringIDIndexCache =
            new ConcurrentDictionary<string, int>();

        /// <summary>
        /// текущее представление для вывода результатов расчета
        /// </summary>
        public RestCurVisPresentation CurrentPresentation = RestCurVisPresentation.rcvpTableGraph;

        /// <summary>
        /// Позиция разделителя между таблицей и графиками. Нужна на случай, если когда-нибудь панели станут регулируемыми по месту
        /// </summary>
        public int CurrentGraphGridSplitPosition = -1;

        /// <summary>
        /// Если истинно, перед началом расчета будут отмечены и отображены треки
        /// </summary>
        public bool CurrentTracksVisible = false;

        /// <summary>
        /// Индексы видимых треков в таблице протокола: История
        /// </summary>
        [NonSerialized]
        public HashSet<int> ObjImprTrackVisibleIndexes = new HashSet<int>();

        /// <summary>
        /// Индексы видимых треков в таблице протокола: История
        /// </summary>
        [NonSerialized]
        public HashSet<int> HistoryTrackVisibleIndexes = new HashSet<int>();

        /// <summary>
        /// Удалось ли загрузить настройки графика (бывает какая-то ерунда с полем 
        /// HistoryGraphSettings, поэтому делаем еще и это + fix-м при открытии проекта)
        /// </summary>
        [NonSerialized]
        public bool bIsHistoryGraphSettingsLoaded = false;
        /// <summary>
        /// Удалось ли загрузить настройки графика (бывает какая-то ерунда с полем 
        /// ObjImprGraphSettings, поэтому делаем еще и это + fix-м при открытии проекта)
        /// </summary>
        [NonSerialized]
        public bool bIsObjImprGraphSettingsLoaded = false;
        /// <summary>
        /// Удалось ли загрузить настройки графика (бывает какая-то ерунда с полем 
        /// ParetoSetGraphSettings, поэтому делаем еще и это + fix-м при открытии проекта)
        /// </summary>
        [NonSerialized]
        public bool bIsParetoSetGraphSettingsLoaded = false;

        /// <summary>
        /// Параметры представления протокола: История
        /// </summary>
        public nmGraphSettings HistoryGraphSettings = null;
        /// <summary>
        /// Параметры представления протокола: Целевые пробы
        /// </summary>
        public nmGraphSettings ObjImprGraphSettings = null;
        /// <summary>
        /// Параметры представления протокола: Сводка допустимых
        /// </summary>
        public nmGraphSettings ParetoSetGraphSettings = null;

        /// <summary>
        /// Хранимые настройки для отображения GUI и сохранения в проект
        /// Устанавливаются синхронизацией из различных контролов - в момент сохранения проекта
        /// </summary>
        [NonSerialized]
        public nmTaskInfoGridStoredSettings GridSettings = new nmTaskInfoGridStoredSettings();

        /// <summary>
        /// Массив хранимых настроек визуального представления графиков
        /// </summary>
        [NonSerialized]
        public iosoGraphUnionStoredSettings GraphSettings = new iosoGraphUnionStoredSettings(true);

        /// <summary>
        /// Массив профилей настроек отображения результатов
        /// </summary>
        public System.Collections.ArrayList _arrResultGUIProfiles = new System.Collections.ArrayList();

        /// <summary>
        /// Индекс текущего профиля. Используется только на этапе загрузки проекта,
        /// чтобы при заполнении контрола выбрать нужный профиль
        /// </summary>
        public int _iCurResultGUIProfile = -1;

        /// <summary>
        /// время (не абсолютное, а относительно окончания расчета), за которое был проведен последний расчет
        /// </summary>
        public TimeSpan LastCalcTime = new TimeSpan(0);

        /// <summary>
        /// Объект блокировки для CalcMinMaxSet
        /// </summary>
        object _lockObject_CalcMinMaxSet = new object();

        /// <summary>
        /// Для отображения на вкладке "Выполнение"
        /// </summary>
        public List<AMDataOut> CompletedPoints = new List<nmOptimizerLib.AMDataOut>();

        /// <summary>
        /// Таблица алгоритмов
        /// </summary>
        public nmTaskAlgorithms Algorithms;

        /// <summary>
        /// Режим вывода пре-расчетных точек (устарело, но оставлено про запас)
        /// </summary>
        public bool PreReworkMode = false;

        /// <summary>
        /// Пропустить ошибку, относящуюся к проверке количества коэффициентов в таблицах COV
        /// </summary>
        [NonSerialized]
        public bool SkipNumberOfCOVErr;

        /// <summary>
        /// Добавление / проверка флага для вкладки входные данные (package)
        /// </summary>
        public bool CheckInputSyn = false;

        /// <summary>
        /// Режим использования карт аппроксимаций
        /// </summary>
        public nmSharedConst.nmProjectMode CurrentProjMode = nmSharedConst.nmProjectMode.Optimization;

        /// <summary>
        /// Корневой ХМЛ-елемент, соответствующий данному объекту
        /// </summary>
        public const string DefaultXmlName = "task";
        /// <summary>
        /// Builds a small XML element that identifies the task by its id and name attributes only;
        /// no parameters or results are written. If a parent is given, the element is appended to
        /// it, and in either case the new element is returned so the caller can add children.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            // The element name defaults to DefaultXmlName ("task"), but callers may pass another
            // name for the same content.
            XElement xobj = new XElement(name);
            xobj.Add(new XAttribute("id", ID));
            xobj.Add(new XAttribute("name", Name));

            // Appending happens after the attributes are set, so the parent receives a complete
            // element.
            if (null != xndParent) xndParent.Add(xobj);

            return xobj;
        }

        /// <summary>
        /// Индекс итерации последней точки протокола (0, если протокол пуст)
        /// </summary>
        public int CurrentLastIterationIndex
        {
            // Reads the iteration index from the last protocol entry, so it relies on points being
            // appended in calculation order.
            get
            {
                // An empty protocol gives 0 rather than an exception, so callers can use the value
                // before any calculation.
                if (CalcProtocol.Count <= 0) return 0;
                return CalcProtocol.GetItem(CalcProtocol.Count - 1).IterationIndex;
            }
        }

        /// <summary>
        /// Индекс вызова последней точки протокола (0, если протокол пуст)
        /// </summary>
        public int CurrentLastCallIndex
        {
            // Same pattern as CurrentLastIterationIndex, but reads the call index of the last
            // protocol entry.
            get
            {
                // Empty protocol gives 0, matching the iteration property.
                if (CalcProtocol.Count <= 0) return 0;
                return CalcProtocol.GetItem(CalcProtocol.Count - 1).CallIndex;
            }
        }

        /// <summary>
        /// Инициализировать границы оси по настройкам фильтра для параметра со сквозным индексом
        /// </summary>
        /// <param name="iParamIndex"></param>
        /// <param name="BoundToInit"></param>
        public void InitAxisFilterBoundByParamIndex(int iParamIndex, ref nmAxisBound BoundToInit)
        {
            // The bound type is reset first, so every early return below leaves the axis unbounded
            // rather than keeping the caller's old bound type.
            BoundToInit.BoundType = AxisBoundType.abtNone;
            if (iParamIndex < 0) return;
            // No filter, no settings list or an empty settings list all mean there is nothing to
            // copy into the axis.
            if (null == Filter || null == Filter.m_FilterSettings || Filter.m_FilterSettings.Count <= 0) return;

            // The filter settings list is indexed directly by the through index, so it is expected
            // to hold one entry per in, out and synthetic parameter in that order.
            nmFilterParamSetting fps = Filter.m_FilterSettings[iParamIndex];
            if (null == fps) return;
            // A setting with neither limit enabled leaves the axis as abtNone; the bound values
            // are left untouched in that case.
            if (!fps.bLimitLower && !fps.bLimitUpper) return;

            // Only the enabled side's value is written; the other side keeps whatever the caller
            // passed in.
            if (fps.bLimitLower) BoundToInit.BottomBoundValue = fps.dLimitLower;
            if (fps.bLimitUpper) BoundToInit.TopBoundValue = fps.dLimitUpper;

            // Example: lower limit on and upper limit off gives abtBottom with BottomBoundValue =
            // dLimitLower; both on gives abtBottomTop with both values set.
            if (fps.bLimitLower && fps.bLimitUpper)
                BoundToInit.BoundType = AxisBoundType.abtBottomTop;
            else
                BoundToInit.BoundType = fps.bLimitLower ? AxisBoundType.abtBottom : AxisBoundType.abtTop;
        }

        /// <summary>
        /// Тип критерия для параметра со сквозным индексом
        /// </summary>
        /// <param name="iParamIndex"></param>
        /// <returns></returns>
        public CriterShowType GetCriterShowTypeByParamIndex(int iParamIndex)
        {
            // Negative indexes are treated as "not a criterion" instead of failing.
            if (iParamIndex < 0) return CriterShowType.cstIsNotCrit;

            // Input parameters occupy through indexes 0..InParams.Count-1 and are never criteria,
            // so any index in that range returns cstIsNotCrit.
            if (null != InParams && InParams.Count > iParamIndex) return CriterShowType.cstIsNotCrit;

            // iOffset marks where the output range ends; example with 3 inputs and 2 outputs:
            // through index 4 falls in the output range and maps to OutParams.Item(1).
            int iOffset = InParams.Count;
            if (null != OutParams && OutParams.Count + iOffset > iParamIndex)
            {
                // The output type is mapped one-to-one: Maximized to cstMaxCrit, Minimized to
                // cstMinCrit, NoneValue to cstIsNotCrit.
                nmOutTaskParamInfo op = OutParams.Item(iParamIndex - InParams.Count);
                if (nmOutTaskParamType.NoneValue == op.Type) return CriterShowType.cstIsNotCrit;
                if (nmOutTaskParamType.Maximized == op.Type) return CriterShowType.cstMaxCrit;
                if (nmOutTaskParamType.Minimized == op.Type) return CriterShowType.cstMinCrit;
            }

            // The synthetic range begins after inputs and outputs; with 3 inputs and 2 outputs,
            // through index 5 maps to SyntheticParams.Item(0).
            iOffset += OutParams.Count;
            if (null != SyntheticParams && SyntheticParams.Count + iOffset > iParamIndex)
            {
                // Synthetic types map to criterion kinds the same way as output types.
                nmSyntheticTaskParamInfo sp = SyntheticParams.Item(iParamIndex - InParams.Count - OutParams.Count);
                if (nmSyntheticTaskParamType.NoneValue == sp.Type) return CriterShowType.cstIsNotCrit;
                if (nmSyntheticTaskParamType.Maximized == sp.Type) return CriterShowType.cstMaxCrit;
                if (nmSyntheticTaskParamType.Minimized == sp.Type) return CriterShowType.cstMinCrit;
            }

            // Indexes beyond all three lists also end here as non-criteria.
            return CriterShowType.cstIsNotCrit;
        }

        /// <summary>
        /// Инициализировать границы оси по ограничениям задачи для параметра со сквозным индексом
        /// </summary>
        /// <param name="iParamIndex"></param>
        /// <param name="BoundToInit"></param>
        public void InitAxisTaskBoundByParamIndex(int iParamIndex, ref nmAxisBound BoundToInit)
        {
            // Reset first so that dependent inputs, unlimited outputs and out-of-range indexes
            // leave the axis unbounded.
            BoundToInit.BoundType = AxisBoundType.abtNone;
            if (iParamIndex < 0) return;

            // Input parameters are looked up by the through index directly, because they come
            // first.
            if (null != InParams && InParams.Count > iParamIndex)
            {
                nmInTaskParamInfo ip = InParams.Item(iParamIndex);
                // Dependent inputs are computed from a formula and have no search range, so no
                // axis bound is set for them.
                if (nmInTaskParamType.Dependent == ip.Type) return;

                // Independent inputs always have both limits, so the axis gets a two-sided bound
                // from LimitBottom and LimitTop.
                BoundToInit.BoundType = AxisBoundType.abtBottomTop;
                BoundToInit.BottomBoundValue = ip.LimitBottom;
                BoundToInit.TopBoundValue = ip.LimitTop;
                return;
            }

            // Output parameters start at through index InParams.Count, so the local index is the
            // through index minus that count.
            int iOffset = InParams.Count;
            if (null != OutParams && OutParams.Count + iOffset > iParamIndex)
            {
                nmOutTaskParamInfo op = OutParams.Item(iParamIndex - InParams.Count);
                // An output with no limit type leaves the axis unbounded.
                if (nmOutTaskParamLimitType.NoneValue == op.LimitType) return;

                // MinMaxLimited gives a two-sided bound; otherwise MinLimited gives abtBottom and
                // any other limit type gives abtTop.
                if (nmOutTaskParamLimitType.MinMaxLimited == op.LimitType)
                    BoundToInit.BoundType = AxisBoundType.abtBottomTop;
                else
                    BoundToInit.BoundType = nmOutTaskParamLimitType.MinLimited == op.LimitType 
                        ? AxisBoundType.abtBottom : AxisBoundType.abtTop;

                // Both values are copied whatever the bound type; the bound type decides which of
                // them the axis uses.
                BoundToInit.BottomBoundValue = op.LimitBottom;
                BoundToInit.TopBoundValue = op.LimitTop;
                return;
            }

            iOffset += OutParams.Count;
            // Synthetic parameters follow outputs and are bounded by the same rules, using the
            // synthetic limit type.
            if (null != SyntheticParams && SyntheticParams.Count + iOffset > iParamIndex)
            {
                nmSyntheticTaskParamInfo sp = SyntheticParams.Item(iParamIndex - InParams.Count - OutParams.Count);
                if (nmSyntheticTaskParamLimitType.NoneValue == sp.LimitType) return;

                if (nmSyntheticTaskParamLimitType.MinMaxLimited == sp.LimitType)
                    BoundToInit.BoundType = AxisBoundType.abtBottomTop;
                else
                    BoundToInit.BoundType = nmSyntheticTaskParamLimitType.MinLimited == sp.LimitType 
                        ? AxisBoundType.abtBottom : AxisBoundType.abtTop;

                BoundToInit.BottomBoundValue = sp.LimitBottom;
                BoundToInit.TopBoundValue = sp.LimitTop;
            }
        }

        /// <summary>
        /// Every instance, including a deserialized one, gets a dynamic Pareto list bound to this
        /// task and a one-entry default algorithm table.
        /// </summary>
        public nmTaskInfo()
        {
            // The dynamic list keeps a back reference to its task, and the deserializing
            // constructor re-sets it after loading.
            ParetoDynamicList = new iosoParetoList(this);
            InitDefaultAlgorithms();
        }

        /// <summary>
        /// Deserializing constructor: chaining to the default constructor first creates the dynamic
        /// Pareto list, the default algorithms and all field initializers, and the serialized
        /// values then overwrite them field by field.
        /// </summary>
        protected nmTaskInfo(SerializationInfo info, StreamingContext context)
            :this()
        {
            // The task itself is passed as the helper site, so the helper can call back into
            // AfterOperation for fields that fail to load.
            nmSerializeHelper.Deserialize(this, info, context, this);
            // Re-links the dynamic Pareto list to this instance after the serialized fields are
            // restored.
            ParetoDynamicList.Task = this;
            
            // конвертация из 3.2
            // Бывают ситуации, когда поля с "настройками" не заполняются (опять магия). Это приводит к самым разным неприятностям.
            if ((HistoryGraphSettings != null) && 
                (ObjImprGraphSettings != null) && 
                (ParetoSetGraphSettings != null))
            {
                // Conversion of the older three-setting layout: when all three old settings
                // loaded, every graph slot gets its own copy of HistoryGraphSettings.
                for (int i = 0; i < GraphSettings.Graps.Length; ++i)
                {
                    GraphSettings.Graps[i] = HistoryGraphSettings.GetCopy();
                }

                // The old fields are cleared after conversion, so a later save of this task does
                // not trigger the conversion again on the next load.
                HistoryGraphSettings = ObjImprGraphSettings = null;
                ParetoSetGraphSettings = null;
            }
        }

        /// <summary>
        /// Serialization is handed entirely to nmSerializeHelper; no site is passed here, so
        /// AfterOperation is used only on the deserializing side.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        #region InmSerializeHelperSite Members

        /// <summary>
        /// Called by the serialize helper after each field operation. It acts only on
        /// deserialization errors, resetting the named field to the same default a new task would
        /// have, for example LastCalcTime to zero, Algorithms to the default table, CurrentProjMode
        /// to Optimization.
        /// </summary>
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            // Successful operations, and any serialize-direction call, return false at once
            // without changing state.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e) return false;

            // Dispatch is by the field's reflected name, so renaming one of these fields requires
            // updating the matching case string.
            switch (fi.Name)
            {
                case "PreReworkMode":
                    PreReworkMode = false;
                    break;
                case "ParetoListDynamic":
                    ParetoDynamicList = new iosoParetoList(this);
                    break;
                case "LastCalcTime":
                    LastCalcTime = new TimeSpan(0);
                    break;                
                case "Algorithms":
                    InitDefaultAlgorithms();
                    break;
                case "CompletedPoints":
                    CompletedPoints = new List<AMDataOut>();
                    break;
                case "CheckInputSyn":
                    CheckInputSyn = false;
                    break;
                case "CurrentProjMode":
                    CurrentProjMode = nmSharedConst.nmProjectMode.Optimization;
                    break;
            }

            // Every path returns false, so the helper's own handling after the callback is the
            // same for every field.
            return false;
        }

        #endregion

        // обновление индексов начальных точек
        public void SetInitPntIndexes() //after loading
        {
            // Renumbers the initial points after loading so each point's iIndex matches its
            // position, counting from 1.
            if (null == InitialPoints) return;

            for (int i = 0; i != InitialPoints.Count; ++i)
            {
                // Example: three points get iIndex values 1, 2 and 3 in list order.
                InitialPoints.Item(i).iIndex = i + 1;
            }
        }

        /// <summary>
        /// Наименование задачи
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }


        /// <summary>
        /// Проверка начальных значений (вне очереди)
        /// </summary>
        /// <param name="nmtptParamType"></param>
        /// <returns>Индекс ошибочного (в смысле выхода за границы) параметра (значение <0 если ок)</returns>
        public Point CheckInitialPointsValueBounds(nmTaskParamType nmtptParamType)
        {
            // Result convention: (-1, -1) means every value is within bounds; X is the failing
            // parameter's index within its own list and Y is the value returned by
            // InitialPoints.CheckValueBounds.
            Point ptErr = new Point(-1, -1);
            // With no initial points there is nothing to check, so the "all ok" result is
            // returned.
            if (InitialPoints.Count <= 0) return ptErr;

            int iParamIndex = 0;
            // Only the list matching nmtptParamType is checked; the other two lists are not
            // touched in this call.
            switch (nmtptParamType)
            {
                case nmTaskParamType.In:
                    for (iParamIndex = 0; iParamIndex < InParams.Count; ++iParamIndex)
                    {
                        nmInTaskParamInfo ip = InParams.Item(iParamIndex);
                        // Dependent inputs are derived from a formula, so their initial values are
                        // not range-checked; both limits are enforced for every other input.
                        if (nmInTaskParamType.Dependent == ip.Type) continue;
                        ptErr.Y = InitialPoints.CheckValueBounds(nmtptParamType, iParamIndex, 
                            ip.LimitBottom, ip.LimitTop, true, true);
                        if (ptErr.Y >= 0) break;
                    }
                    break;
                case nmTaskParamType.Out:
                    for (iParamIndex = 0; iParamIndex < OutParams.Count; ++iParamIndex)
                    {
                        nmOutTaskParamInfo op = OutParams.Item(iParamIndex);
                        // For outputs, each side is enforced only if the matching bit of LimitType
                        // is set, so a MinLimited output is checked against LimitBottom only.
                        ptErr.Y = InitialPoints.CheckValueBounds(nmtptParamType, iParamIndex,
                            op.LimitBottom, op.LimitTop,
                            (op.LimitType & nmOutTaskParamLimitType.MinLimited) != 0,
                            (op.LimitType & nmOutTaskParamLimitType.MaxLimited) != 0);
                        if (ptErr.Y >= 0) break;
                    }
                    break;
                case nmTaskParamType.Synthetic:
                    for (iParamIndex = 0; iParamIndex < SyntheticParams.Count; ++iParamIndex)
                    {
                        nmSyntheticTaskParamInfo sp = SyntheticParams.Item(iParamIndex);
                        ptErr.Y = InitialPoints.CheckValueBounds(nmtptParamType, iParamIndex,
                            sp.LimitBottom, sp.LimitTop,
                            (sp.LimitType & nmSyntheticTaskParamLimitType.MinLimited) != 0,
                            (sp.LimitType & nmSyntheticTaskParamLimitType.MaxLimited) != 0);
                        if (ptErr.Y >= 0) break;
                    }
                    break;
                default:
                    // An unknown parameter kind is logged and reported as (-2, -2), which callers
                    // can tell apart from both ok (-1) and a found error (>= 0).
                    nmProjInfoCls.AddToLog("nmTaskInitialPointInfoCln.CheckValueBounds: unknown value for nmTaskParamType enum!");

                    ptErr.X = ptErr.Y = -2;
                    return ptErr;
            }
            
            // After a break the loop counter still holds the failing parameter's index, since the
            // increment is skipped; it is copied to X only when an error was found.
            if (ptErr.Y >= 0) ptErr.X = iParamIndex;

            return ptErr;
        }

        /// <summary>
        /// Создать копию объекта
        /// </summary>
        /// <returns></returns>
        public nmTaskInfo CreateCopy(bool copyProfiles = false)
        {
            // Builds a new task through the default constructor, then copies field by field;
            // collections and settings use their own CreateCopy so the copy does not share them
            // with this task.
            nmTaskInfo ti = new nmTaskInfo();
            ti.AccuracyOfConstraintsObjective = AccuracyOfConstraintsObjective;
            ti.AccuracyOfSolution = AccuracyOfSolution;
            ti.CalcProtocol = CalcProtocol.CreateCopy();
            // Null description and name become empty strings in the copy.
            ti.Description = null == Description ? "" : Description.ToString();            
            ti.ExecLimit = ExecLimit.CreateCopy();
            // When this task has no filter, the copy keeps the fresh filter created by its own
            // field initializer.
            if (null != Filter) ti.Filter = Filter.CreateCopy();
            ti.ID = ID;
            ti.iEndedCalcCnt = iEndedCalcCnt;
            ti.iEndedIter = iEndedIter;
            ti.InitialPoints = InitialPoints.CreateCopy();
            ti.InParams = InParams.CreateCopy();
            ti.Name = null == Name ? "" : Name.ToString();
            ti.OptData = OptData.CreateCopy();
            ti.OutParams = OutParams.CreateCopy();
            ti.ParetoPointNumber = ParetoPointNumber;
            ti.ParetoPoints = ParetoPoints.CreateCopy();
            // Protocol-derived runtime state such as CompletedPoints, the dynamic Pareto list and
            // the caches is not copied; the new task starts with empty ones.
            ti.PlanPointIndexes = nmArrayHelper.CreateCopy(PlanPointIndexes);
            ti.PreReworkMode = PreReworkMode;
            ti.SyntheticParams = SyntheticParams.CreateCopy();

            ti.CurrentPresentation = CurrentPresentation;
            ti.CurrentTracksVisible = CurrentTracksVisible;

            // The algorithm table is copied, replacing the default table the constructor created.
            ti.Algorithms = Algorithms.CreateCopy();

            // With copyProfiles the whole graph settings object is copied; otherwise only the
            // graph settings part is applied onto the new task's default settings.
            if (copyProfiles) 
                ti.GraphSettings = GraphSettings.GetCopy();
            else
                GraphSettings.ApplyToGraphSettingsOnly(ti.GraphSettings);

            ti.CheckInputSyn = CheckInputSyn;
            ti.CurrentProjMode = CurrentProjMode;

            // Result profiles and the current profile index are carried over only when requested
            // and when this task has a profile list; each profile is copied with GetCopy.
            if (copyProfiles && _arrResultGUIProfiles != null)
            {
                ti._arrResultGUIProfiles = new ArrayList();
                for (int i = 0; i < _arrResultGUIProfiles.Count; ++i)
                    ti._arrResultGUIProfiles.Add(((ResultGUIProfile)_arrResultGUIProfiles[i]).GetCopy());

                ti._iCurResultGUIProfile = _iCurResultGUIProfile;
            }

            return ti;
        }

        /// <summary>
        /// Очистка результатов расчета
        /// </summary>
        public void ClearCalcResults(nmProjInfoCls proj = null)
        {
            // Clears all calculation output: completed points, protocol, stored and dynamic Pareto
            // summaries, counters and visible track sets.
            CompletedPoints.Clear();
            CalcProtocol.Clear();
            ParetoPoints.Clear();
            ParetoDynamicList.Clear();
            
            // OptData is replaced by a new instance rather than cleared, so any earlier holder of
            // the old object keeps its data.
            OptData = new AdditionalOptData();
            iEndedCalcCnt = 0;
            iEndedIter = 0;

            ObjImprTrackVisibleIndexes.Clear();
            HistoryTrackVisibleIndexes.Clear();

            // Also deletes the model safe files tied to this task; proj may be null, and how that
            // case is handled is up to DeleteSafeFiles.
            nmModelSafeFileInfo.DeleteSafeFiles(this, proj);
        }

        /// <summary>
        /// Пересчитать синтетики (после обновления формул, например)
        /// </summary>
        public void RecalcSyntethics(nmProjInfoCls proj)
        {
            // Recomputes the synthetic values of every protocol point in place, for example after
            // synthetic formulas change; each point's Protocol is updated directly.
            foreach (nmCalcProtocolPoint p in CalcProtocol)
                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(proj, this, p.Protocol, false, false, true);
        }

        /// <summary>
        /// Проверка, что значение параметра не выходит за границы
        /// </summary>
        /// <param name="dblLimitTop"></param>
        /// <param name="dblLimitBottom"></param>
        /// <param name="bMaxLimited"></param>
        /// <param name="bMinLimited"></param>
        /// <param name="dblVal"></param>
        /// <param name="ignoreAbnormal"></param>
        /// <returns></returns>
        public static bool CheckParamValueLimit(
            double dblAccuracyOfConstraintsObjective, bool bMaxLimited, bool bMinLimited,
            double dblLimitTop, double dblLimitBottom, double dblVal, bool ignoreAbnormal = false)
        {
            // NaN-like or otherwise abnormal values are not compared; the result is just
            // ignoreAbnormal, which is false by default, so such values fail the check.
            if (nmMathHelper.ValueIsAbnormal(dblVal)) return ignoreAbnormal;
            
            bool bRes = true;
            // The tolerance widens both limits. Example with accuracy 1e-3 and top 10: 10.0005
            // passes because it is below 10.001, while 10.002 fails.
            if (bMaxLimited) bRes = dblVal < dblLimitTop + dblAccuracyOfConstraintsObjective;
            // The lower check runs only if the upper check passed; example with bottom 0 and
            // accuracy 1e-3: -0.0005 passes, -0.002 fails.
            if (bRes && bMinLimited) bRes = dblVal > dblLimitBottom - dblAccuracyOfConstraintsObjective;

            return bRes;
        }
        /// <summary>
        /// Convenience overload for one output parameter: decodes the MaxLimited and MinLimited
        /// bits of its LimitType and uses the task's AccuracyOfConstraintsObjective as tolerance.
        /// </summary>
        public bool CheckParamValueLimit(
            nmOutTaskParamInfo p, double dblVal)
        {
            return CheckParamValueLimit(
                AccuracyOfConstraintsObjective, 
                (p.LimitType & nmOutTaskParamLimitType.MaxLimited) != 0, 
                (p.LimitType & nmOutTaskParamLimitType.MinLimited) != 0, 
                p.LimitTop, p.LimitBottom, dblVal);
        }
        /// <summary>
        /// Same decoding as the output overload, for a synthetic parameter's limit type.
        /// </summary>
        public bool CheckParamValueLimit(
            nmSyntheticTaskParamInfo p, double dblVal)
        {
            return CheckParamValueLimit(
                AccuracyOfConstraintsObjective,
                (p.LimitType & nmSyntheticTaskParamLimitType.MaxLimited) != 0,
                (p.LimitType & nmSyntheticTaskParamLimitType.MinLimited) != 0,
                p.LimitTop, p.LimitBottom, dblVal);
        }
        /// <summary>
        /// Checks a whole row of output values against the output parameter list, position by
        /// position; the first value out of its limits makes the row fail.
        /// </summary>
        public bool CheckParamValueLimit(nmOutTaskParamInfoCln paramInfoCln, object[] paramValueList)
        {
            // A missing or empty output list is logged and treated as a failure, unlike the
            // synthetic overload, which treats an empty list as passing.
            if (null == paramInfoCln || 0 == paramInfoCln.Count)
            {
                nmProjInfoCls.AddToLog("CheckParamValueLimit: null == paramInfoCln || 0 == paramInfoCln.Count");
                return false;
            }

            // A missing value row fails without logging.
            if (null == paramValueList)
            {
                return false;
            }

            // Row and parameter list must have the same length, since values are matched to
            // parameters by position.
            if (paramValueList.Length != paramInfoCln.Count)
            {
                nmProjInfoCls.AddToLog("CheckParamValueLimit: paramValueList.Length != paramInfoCln.Count");
                return false;
            }

            for (int i = 0; i < paramValueList.Length; ++i)
            {
                nmOutTaskParamInfo pi = paramInfoCln.Item(i);
                object val = paramValueList[i];
                
                // пустые строки пропускаем
                if (val is string) continue;

                // Non-string values are unboxed as double here, so each remaining value is
                // expected to be a boxed double.
                if (!CheckParamValueLimit(pi, (double)val))
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Checks a row of synthetic values against the synthetic parameter list, position by
        /// position.
        /// </summary>
        public bool CheckParamValueLimit(nmSyntheticTaskParamInfoCln paramInfoCln, object[] paramValueList)
        {
            // A task with no synthetic parameters has nothing to check, so any row passes.
            if (null == paramInfoCln || 0 == paramInfoCln.Count)
            {
                return true;
            }

            if (null == paramValueList)
            {
                return false;
            }

            if (paramValueList.Length != paramInfoCln.Count)
            {
                nmProjInfoCls.AddToLog("CheckParamValueLimit: paramValueList.Length != paramInfoCln.Count");
                return false;
            }

            for (int i = 0; i < paramValueList.Length; ++i)
            {
                nmSyntheticTaskParamInfo pi = paramInfoCln.Item(i);
                // No string skipping is done here; every value is unboxed as double.
                if (!CheckParamValueLimit(pi, (double)paramValueList[i])) 
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Проверка, что в протоколе значение всех колонок не выходит за границы
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool CheckParamValueLimit(nmProtocolPoint p)
        {
            // A protocol point passes only if both its output and its synthetic columns are within
            // limits; the synthetic check is skipped when the output check fails.
            return CheckParamValueLimit(OutParams, p.OutParams)
                && CheckParamValueLimit(SyntheticParams, p.SyntheticParams);
        }

        /// <summary>
        /// Является ли задача многокритериальной
        /// </summary>
        /// <returns></returns>
        public bool IsMultiCriterTask()
        {
            // Counts criteria (outputs and synthetics whose type is not NoneValue) and returns
            // true as soon as a second one is found. Example: one minimized output and one
            // maximized synthetic give true; a single criterion or none gives false.
            int iCntCriter = 0;
            for (int i = 0; i < OutParams.Count; ++i)
            {
                if (nmOutTaskParamType.NoneValue != OutParams.Item(i).Type)
                {
                    ++iCntCriter;
                    if (1 != iCntCriter) return true;
                }
            }
            
            for (int i = 0; i < SyntheticParams.Count; ++i)
            {
                if (nmSyntheticTaskParamType.NoneValue != SyntheticParams.Item(i).Type)
                {
                    ++iCntCriter;
                    if (1 != iCntCriter) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// id объекта
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private UInt32 TaskParamIdFromObject(object obj)
        {
            // Inputs and outputs are identified by the file parameter they refer to (RefID),
            // synthetics by their own ID.
            if (obj is nmInTaskParamInfo) return ((nmInTaskParamInfo)obj).RefID;
            if (obj is nmOutTaskParamInfo) return ((nmOutTaskParamInfo)obj).RefID;
            if (obj is nmSyntheticTaskParamInfo) return ((nmSyntheticTaskParamInfo)obj).ID;

            // Any other object type is logged and yields 0.
            nmProjInfoCls.AddToLog("TaskParamIdFromObject. Объект не из числа ожидаемых.");
            return 0;
        }
        private int TaskParamIndexFromObject(object obj)
        {
            // Converts a parameter object into its through index: inputs keep their list position.
            if (obj is nmInTaskParamInfo)
                return InParams.IndexOf((nmInTaskParamInfo)obj);
            // Outputs are offset by the input count; example with 3 inputs, the second output
            // (position 1) gets through index 4.
            if (obj is nmOutTaskParamInfo)
                return InParams.Count + OutParams.IndexOf((nmOutTaskParamInfo)obj);
            // Synthetics are offset by inputs plus outputs; with 3 inputs and 2 outputs, the first
            // synthetic gets through index 5.
            if (obj is nmSyntheticTaskParamInfo)
                return InParams.Count + OutParams.Count + SyntheticParams.IndexOf((nmSyntheticTaskParamInfo)obj);
            if (obj is nmFileParamInfo)
            {
                nmFileParamInfo fpi = (nmFileParamInfo)obj;
                // A file parameter is resolved to its task input or output via Item(fpi.ID) and
                // then converted through a recursive call.
                if (nmFileParamType.In == fpi.Type) return TaskParamIndexFromObject(InParams.Item(fpi.ID));
                if (nmFileParamType.Out == fpi.Type) return TaskParamIndexFromObject(OutParams.Item(fpi.ID));
            }

            // Unknown objects are logged and yield -1.
            nmProjInfoCls.AddToLog("TaskParamIndexFromObject. Объект не из числа ожидаемых.");
            return -1;
        }

        /// <summary>
        /// Инициализация профиля (для использования в случае, когда в проекте нет ни одного из них)
        /// </summary>
        public void InitDefaultProfile()
        {
            // Builds the first result profile from the default project task's grid, graph and
            // presentation settings and makes it current. It then sets up two graphs (a protocol
            // XY plot plus either a second XY plot or a picture from a model safe file) and picks
            // axes and radar parameters from the task's objectives.
            nmTaskInfo Task = nmProjInfoCls.Default.Task;

            // Any existing profiles are discarded; the new profile's index becomes the current
            // one.
            _arrResultGUIProfiles = new ArrayList();
            ResultGUIProfile curProfile = new ResultGUIProfile();
            curProfile._sProfileUniqueName = nmMUISupport.nmResultCtlDefProfil;
            _iCurResultGUIProfile = _arrResultGUIProfiles.Add(curProfile);

            curProfile.Pareto = Task.GridSettings.Pareto.CreateCopy();
            curProfile.ObjImpr = Task.GridSettings.ObjImpr.CreateCopy();
            curProfile.History = Task.GridSettings.History.CreateCopy();
            // An iteration index of 0 is stored as 1 in the profile.
            curProfile.CurrentIterIndex = Task.GridSettings.CurrentIterIndex == 0 ? 1 : Task.GridSettings.CurrentIterIndex;
            curProfile.CurrentTab = Task.GridSettings.CurrentTab;
            curProfile.CurrentPresentation = Task.CurrentPresentation;
            curProfile.CurrentTracksVisible = Task.CurrentTracksVisible;
            curProfile.CurrentGraphGridSplitPosition = Task.CurrentGraphGridSplitPosition;
            curProfile.icmbObjImprSelectedIndex = Task.GridSettings.icmbObjImprSelectedIndex;
            curProfile.bRefreshAuto = Task.GridSettings.bRefreshAuto;
            curProfile.GraphSettings = Task.GraphSettings.GetCopy();

            // второй график выводим как картинку
            nmShared.nmCollection clnVarsAll;
            nmShared.nmCollection clnVarsIndependent;
            nmShared.nmCollection clnObjectives;
            nmShared.nmCollection clnConstraints;
            // Fetches the task's parameters split into all variables, independent variables,
            // objectives and constraints; the objectives decide the plot axes and the other groups
            // fill the radar.
            nmProjInfoCls.ActiveProject.GetSortedParams(this, nmProjInfoCls.SortedParamsRetModes.TaskParam,
                out clnVarsAll, out clnVarsIndependent, out clnObjectives, out clnConstraints);

            // найдем первую картинку в проекте
            HashSet<string> hshFileExts = nmShared2.nmFileHelper.SplitFileExtensionsFilter(
                nmMUI.nmMUISupport.cs_nmProjSettings_ModelSafeFileFilter.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[1]);
            // Takes the second field of the safe-file filter string as a list of picture
            // extensions, then records the destination of a model safe file whose extension is in
            // that list.
            string sFirstPicFile = null;
            foreach (object omi in nmProjInfoCls.ActiveProject.Models)
            {
                foreach (nmModelSafeFileInfo sf in (((nmModelInfo)omi).SafeFiles))
                {
                    if (hshFileExts.Contains("*" + System.IO.Path.GetExtension(sf.Destination)))
                        sFirstPicFile = sf.Destination;
                }
            }
            // View mode 1 is used together with the two-graph setup below.
            curProfile.GraphSettings.ViewMode = 1;
            nmGraphSettings GraphCur0 = curProfile.GraphSettings.Graps[0];
            nmGraphSettings GraphCur1 = curProfile.GraphSettings.Graps[1];
            
            // Both graphs show protocol data.
            nmGraphDataSetType iGdstFromTask = nmGraphDataSetType.Protocol;

            GraphCur0.DataSetType = GraphCur1.DataSetType = iGdstFromTask;                
            GraphCur0.grType = GraphType.gpXYPlot;
            // Without a picture file the second graph is also an XY plot; otherwise it shows that
            // picture.
            if (String.IsNullOrEmpty(sFirstPicFile))
            {
                GraphCur1.grType = GraphType.gpXYPlot;
             }
            else
            {
                GraphCur1.GraphPicture.PictureFile = sFirstPicFile;
                GraphCur1.grType = GraphType.gpPicture;
            }
                
            // Axis selections are through indexes plus 1, so 0 is left for a non-parameter axis
            // choice. With two or more objectives the first graph plots objective 0 (Y) against
            // objective 1 (X).
            if (clnObjectives.Count > 1)
            {
                // Example: with 3 inputs and objectives at output positions 0 and 1, Y becomes 4
                // and X becomes 5.
                GraphCur0.m_iCurXParamSelectedIndex = TaskParamIndexFromObject(clnObjectives.Item(1)) + 1;
                GraphCur0.m_iCurYParamSelectedIndex = TaskParamIndexFromObject(clnObjectives.Item(0)) + 1;
                if (String.IsNullOrEmpty(sFirstPicFile))
                {
                    GraphCur1.m_iCurXParamSelectedIndex = 0;
                    GraphCur1.m_iCurYParamSelectedIndex = TaskParamIndexFromObject(clnObjectives.Item(0)) + 1;
                }
            }
            else if (1 == clnObjectives.Count)
            {
                // With a single objective the first graph plots it on Y against the X choice 0.
                GraphCur0.m_iCurXParamSelectedIndex = 0;
                GraphCur0.m_iCurYParamSelectedIndex = TaskParamIndexFromObject(clnObjectives.Item(0)) + 1;
                if (String.IsNullOrEmpty(sFirstPicFile))
                {
                    GraphCur0.m_iCurXParamSelectedIndex = 0;
                    GraphCur0.m_iCurYParamSelectedIndex = 1;
                }
            }
            else
            {
                // With no objectives the axes and radar are left at their defaults.
                return;
            }

            // настройки радара
            InitDefaultRadarSelectedParams(GraphCur0, curProfile, clnVarsIndependent, clnObjectives, clnConstraints);
        }

        /// <summary>
        /// Chooses at least three radar parameters, starting with all criteria, and marks maximized
        /// criteria as inverted. If fewer than three are found it tops up in order from
        /// constraints, then other non-string outputs, then other synthetics, then independent
        /// inputs; if still under three, the graph is left unchanged. Otherwise the radar is
        /// re-initialized, the chosen entries are switched on, and the same list is copied to the
        /// profile's other graphs.
        /// </summary>
        public void InitDefaultRadarSelectedParams(nmGraphSettings graphSettings, ResultGUIProfile curProfile,
            nmCollection clnVarsIndependent, nmCollection clnObjectives, nmCollection clnConstraints)
        {
            // Both lists hold through indexes, which are also positions in RadarParams after
            // InitDefaultRadar.
            var lstRadarParamsIndexes = new List<int>();
            var lstObjInverseIndexes = new List<int>();

            // parameters
            foreach (nmOutTaskParamInfo outpar in OutParams)
            {
                // Every output criterion is used; maximized ones also go to the inverse list, so
                // that on the radar larger is better in the same direction as for minimized ones.
                if (outpar.Type != nmOutTaskParamType.NoneValue)
                {
                    var i = TaskParamIndexFromObject(outpar);
                    lstRadarParamsIndexes.Add(i);
                    if (outpar.Type == nmOutTaskParamType.Maximized)
                        lstObjInverseIndexes.Add(i);
                }
            }

            foreach (nmSyntheticTaskParamInfo syn in SyntheticParams)
            {
                if (syn.Type != nmSyntheticTaskParamType.NoneValue)
                {
                    var i = TaskParamIndexFromObject(syn);
                    lstRadarParamsIndexes.Add(i);
                    if (syn.Type == nmSyntheticTaskParamType.Maximized)
                        lstObjInverseIndexes.Add(i);
                }
            }

            // constraints
            if (lstRadarParamsIndexes.Count < 3)
            {
                // Constraints are added without a duplicate check, stopping as soon as the list
                // reaches three entries.
                foreach (object objCnstr in clnConstraints)
                {
                    var i = TaskParamIndexFromObject(objCnstr);
                    lstRadarParamsIndexes.Add(i);
                    if (lstRadarParamsIndexes.Count >= 3) break;
                }
            }

            // остальные out
            if (lstRadarParamsIndexes.Count < 3)
            {
                foreach (nmOutTaskParamInfo outpar in OutParams)
                {
                    var i = TaskParamIndexFromObject(outpar);
                    // Outputs whose file parameter format is String are skipped, since they have
                    // no numeric value to plot.
                    if (!lstRadarParamsIndexes.Contains(i) &&
                            nmProjInfoCls.ActiveProject.IdToFileParam(outpar.RefID).Format.FormatType != nmFileParamFormatType.String)
                    {
                        lstRadarParamsIndexes.Add(i);
                        if (lstRadarParamsIndexes.Count >= 3) break;
                    }
                }
            }

            // остальные syn
            if (lstRadarParamsIndexes.Count < 3)
            {
                foreach (nmSyntheticTaskParamInfo syn in SyntheticParams)
                {
                    var i = TaskParamIndexFromObject(syn);
                    if (!lstRadarParamsIndexes.Contains(i))
                    {
                        lstRadarParamsIndexes.Add(i);
                        if (lstRadarParamsIndexes.Count >= 3) break;
                    }
                }
            }

            // независимые параметры
            if (lstRadarParamsIndexes.Count < 3)
            {
                // Independent inputs are the last source used to reach the minimum of three.
                foreach (object objInPar in clnVarsIndependent)//in
                {
                    var i = TaskParamIndexFromObject(objInPar);
                    lstRadarParamsIndexes.Add(i);
                    if (lstRadarParamsIndexes.Count >= 3) break;
                }
            }

            // Fewer than three candidates means no radar is set up, and graphSettings is not
            // modified.
            if (lstRadarParamsIndexes.Count < 3) return;

            #region Инициализация радара - из таска
            // Reset comes before the flags below, so only the parameters chosen here end up marked
            // as used.
            graphSettings.InitDefaultRadar(nmProjInfoCls.ActiveProject, this);
            #endregion

            #region Установка значений конкретного проекта

            // Each entry is read, changed and stored back at the same index, so the change is kept
            // in the list.
            for (int i = 0; i < lstRadarParamsIndexes.Count; ++i)
            {
                RadarParam rp = graphSettings.RadarParams[lstRadarParamsIndexes[i]];
                rp.bUsed = true;
                graphSettings.RadarParams[lstRadarParamsIndexes[i]] = rp;
            }

            for (int i = 0; i < lstObjInverseIndexes.Count; ++i)
            {
                RadarParam rp = graphSettings.RadarParams[lstObjInverseIndexes[i]];
                rp.bInverseRelation = true;
                graphSettings.RadarParams[lstObjInverseIndexes[i]] = rp;
            }

            // попробуем всем остальным выставить тоже самое
            for (int iRGraphIndx = 1; iRGraphIndx < curProfile.GraphSettings.Graps.Length; ++iRGraphIndx)
            {
                // Graph 0 is the one configured above, so copying starts at index 1; each graph
                // gets its own new list built from graph 0's entries.
                curProfile.GraphSettings.Graps[iRGraphIndx].RadarParams = new List<RadarParam>(graphSettings.RadarParams);
            }
            #endregion
        }

        /// <summary>
        /// Добавление точки протокола с учетом особенностей инициализации
        /// </summary>
        /// <param name="cpp"></param>
        public void ProtocolAddPoint(nmProjInfoCls projInfo, nmCalcProtocolPoint cpp)
        {
            #region инициализация "реакции" задачи на добавление первой точки протокола
            // On the first protocol point, the filter is created if needed and initialized from
            // the task when the project's tasks ask for that default.
            if (0 == CalcProtocol.Count && nmProjInfoCls.Default.Project.Tasks.DefaultInitFiltersFormTask)
            {
                if (null == Filter) Filter = new nmFilter();
                Filter.InitFromTask(this);
            }

            // As evaluated, a default profile is built when the protocol is empty, there is no
            // pre-rework task copy and the profile list is null, or whenever the profile list
            // exists but is empty.
            if (0 == CalcProtocol.Count && null == projInfo.Tasks.PreReworkModeTaskCopy
                && null == _arrResultGUIProfiles || null != _arrResultGUIProfiles && 0 >= _arrResultGUIProfiles.Count)
            {
                InitDefaultProfile();
            }
            #endregion

            // The active project, not projInfo, receives the approximation map update below.
            nmProjInfoCls pi = nmProjInfoCls.ActiveProject;
            
            // проводим дополнительную корректировку результата (только, если это потребуется)
            if (!cpp.Protocol.bFullCalculatedPoint)
            {
                // A point not yet marked fully calculated gets one chance to update that flag; if
                // it is still incomplete it is dropped and the protocol is not changed.
                cpp.Protocol.IsFullCalculatedPointUpdate();
                if (!cpp.Protocol.bFullCalculatedPoint) return;
            }
            
            // Appending to the protocol and updating its approximation map happen under one lock
            // on the map, so other code locking the map never sees one changed without the other.
            lock (CalcProtocol.ApproximationMap)
            {
                CalcProtocol.Add(cpp);
                pi.AppendApproximationMapIfNeed(CalcProtocol.ApproximationMap, cpp);
            }
            // The point is reported as a CSV line with its call index and base model path, outside
            // the lock.
            iosoExternalManagement.ReportProtocolCurrentAppend(cpp.ToStringCSV(), cpp.CallIndex, projInfo.GetBaseModelPath());
        }

        /// <summary>
        /// Проверка, что все точки имеют все в порядке с выходными колонками
        /// </summary>
        /// <returns></returns>
        public bool CheckInitialPoints()
        {
            // Every initial point needs fully filled inputs, while outputs may be either fully
            // filled or fully empty; a partly filled row in either fails the check.
            foreach (nmTaskInitialPointInfo ip in InitialPoints)
            {
                nmRowCheckRetValInfo check;
                check.In = nmGridRowChecker.GetCellValueStatus(ref ip.InParams);
                check.Out = nmGridRowChecker.GetCellValueStatus(ref ip.OutParams);
                if (nmRowCheckRetVal.Full != check.In) return false;
                if (nmRowCheckRetVal.Full != check.Out && nmRowCheckRetVal.Empty != check.Out)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Заполнить массив значений минимумов и максимумов
        /// </summary>
        /// <param name="iCols"></param>
        /// <param name="alRowsIndexesNotFiltered"></param>
        /// <param name="dArrMin"></param>
        /// <param name="dArrMax"></param>
        /// <param name="iArrFilterID"></param>
        public void CalcMinMaxSet(int iCols, List<int> alRowsIndexesNotFiltered, 
            ref double[] dArrMin, ref double[] dArrMax, ref UInt32[] iArrFilterID)
        {
            // The private lock lets only one CalcMinMaxSet run at a time on this task; the arrays
            // are filled by nmProjInfoHelper from the protocol and filter.
            lock (_lockObject_CalcMinMaxSet)
            {
                nmProjInfoHelper.CalcMinMaxSet(CalcProtocol, Filter, iCols, alRowsIndexesNotFiltered, ref dArrMin, ref dArrMax, ref iArrFilterID);
            }
        }
 
        /// <summary>
        /// Result codes of CheckProtocolParams: 0 means every point is consistent, each negative
        /// value names the first kind of mismatch found.
        /// </summary>
        public enum CheckProtocolParamsResult {
            Ok = 0,
            PointNotFound = -1,
            EmptyPointData = -2,
            EmptyInParams = -3,
            EmptyOutParams = -4,
            InParamsCount = -5,
            OutParamsCount = -6,
            EmptySynParams = -7,
            SynParamsCount = -8
        };

        /// <summary>
        /// Проверить
        /// </summary>
        /// <returns></returns>
        public CheckProtocolParamsResult CheckProtocolParams()
        {
            // Points are checked in protocol order and the first problem found is logged with its
            // index and returned, so only one problem is reported per call.
            for (int i = 0; i < CalcProtocol.Count; ++i)
            {
                nmCalcProtocolPoint cpp = CalcProtocol[i];

                // Null point, null data and null in or out arrays are checked before any length
                // comparison, so the later checks can read Length safely.
                if (null == cpp)
                {
                    nmProjInfoCls.AddToLog("CheckProtocolParams: null == cpp (index = " + i.ToString() + ")");
                    return CheckProtocolParamsResult.PointNotFound;
                }

                if (null == cpp.Protocol)
                {
                    nmProjInfoCls.AddToLog("CheckProtocolParams: null == cpp.Protocol (index = " + i.ToString() + ")");
                    return CheckProtocolParamsResult.EmptyPointData;
                }

                if (null == cpp.Protocol.InParams)
                {
                    nmProjInfoCls.AddToLog("CheckProtocolParams: null == cpp.Protocol.InParams (index = " + i.ToString() + ")");
                    return CheckProtocolParamsResult.EmptyInParams;
                }

                if (null == cpp.Protocol.OutParams)
                {
                    nmProjInfoCls.AddToLog("CheckProtocolParams: null == cpp.Protocol.OutParams (index = " + i.ToString() + ")");
                    return CheckProtocolParamsResult.EmptyOutParams;
                }

                // Each point's input and output arrays must match the task's parameter counts
                // exactly, since values are matched to parameters by position.
                if (InParams.Count != cpp.Protocol.InParams.Length)
                {
                    nmProjInfoCls.AddToLog(String.Format(
                        "CheckProtocolParams: InParams.Count({0}) != cpp.Protocol.InParams.Length({1}) (index = {2})", 
                        InParams.Count, cpp.Protocol.InParams.Length, i));
                    return CheckProtocolParamsResult.InParamsCount;
                }

                if (OutParams.Count != cpp.Protocol.OutParams.Length)
                {
                    nmProjInfoCls.AddToLog(String.Format(
                        "CheckProtocolParams: OutParams.Count({0}) != cpp.Protocol.OutParams.Length({1}) (index = {2})",
                        OutParams.Count, cpp.Protocol.OutParams.Length, i));
                    return CheckProtocolParamsResult.OutParamsCount;
                }

                // A missing synthetic array is an error only when the task defines synthetic
                // parameters.
                if (SyntheticParams.Count > 0 &&
                    (null == cpp.Protocol.SyntheticParams))
                {
                    nmProjInfoCls.AddToLog(String.Format(
                        "CheckProtocolParams: SyntheticParams.Count({0}) > 0 && null == cpp.Protocol.SyntheticParams (index = {1})",
                        SyntheticParams.Count, i));
                    return CheckProtocolParamsResult.EmptySynParams;
                }

                // A synthetic array that is present must match the synthetic parameter count, even
                // when that count is 0.
                if ((null != cpp.Protocol.SyntheticParams) && 
                    SyntheticParams.Count != cpp.Protocol.SyntheticParams.Length)
                {
                    nmProjInfoCls.AddToLog(String.Format(
                        "CheckProtocolParams: null != cpp.Protocol.SyntheticParams && SyntheticParams.Count({0}) != cpp.Protocol.SyntheticParams.Length({1}) (index = {2})",
                        SyntheticParams.Count, cpp.Protocol.SyntheticParams.Length, i));
                    return CheckProtocolParamsResult.SynParamsCount;
                }
            }

            // Reached only when every point passes, including when the protocol is empty.
            return CheckProtocolParamsResult.Ok;
        }

        /// <summary>
        /// Пройтись по всему делу и сгруппировать точки по имени
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<int>> CreateStringIdAndCallIndexMap()
        {
            // Groups the call indexes of protocol points by the string id of their data. Example:
            // points with ids "a", "b", "a" and call indexes 1, 2, 3 give {"a": [1, 3], "b": [2]};
            // each list keeps protocol order.
            Dictionary<string, List<int>> dres = new Dictionary<string, List<int>>();
            foreach (nmCalcProtocolPoint cpp in CalcProtocol)
            {
                string stringId = cpp.Protocol.GetStringId();
                // The list for an id is created on its first occurrence.
                if (!dres.ContainsKey(stringId)) dres.Add(stringId, new List<int>());
                dres[stringId].Add(cpp.CallIndex);
            }

            return dres;
        }

        /// <summary>
        /// Проверка, что левая граница меньше (или равна) правой
        /// </summary>
        /// <param name="objLower"></param>
        /// <param name="objUpper"></param>
        /// <param name="tpltLimitType"></param>
        /// <returns></returns>
        public static bool BoundsCheck(object objLower, object objUpper, nmTaskParamLimitType tpltLimitType)
        {
            // Same check with the error message box enabled.
            return BoundsCheck(objLower, objUpper, tpltLimitType, true);
        }

        /// <summary>
        /// Проверка, что левая граница меньше (или равна) правой
        /// </summary>
        /// <param name="objLower"></param>
        /// <param name="objUpper"></param>
        /// <param name="tpltLimitType"></param>
        /// <returns></returns>
        public static bool BoundsCheck(object objLower, object objUpper, nmTaskParamLimitType tpltLimitType, bool bShowError)
        {
            bool bRes = nmTaskParamLimitType.MinMaxLimited != tpltLimitType ||
                Convert.ToDouble(objLower) <= Convert.ToDouble(objUpper);
            // A failed check shows an error box owned by the active form when bShowError is set;
            // the result is returned in both cases.
            if (!bRes && bShowError)
                nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmMathParserUIUpperBorderLessLower,
                nmMUISupport.nmMathParserUIBoundErrCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);

            return bRes;
        }

        /// <summary>
        /// Преообразовать границы и формулу к строчке (проверить их на корректность)
        /// </summary>
        /// <param name="sVarID"></param>
        /// <param name="objLower"></param>
        /// <param name="objUpper"></param>
        /// <param name="tpltLimitType"></param>
        /// <param name="wndOwner"></param>
        /// <returns></returns>
        public static string BoundsToString(string sVarID, 
            object objLower, object objUpper, nmTaskParamLimitType tpltLimitType, Control wndOwner)
        {
            // A negative limit type gives an empty string without any bound check.
            if (0 > (int)tpltLimitType) return "";
                
            // проверка на корректность границ
            if (!nmTaskInfo.BoundsCheck(objLower, objUpper, tpltLimitType))            
                return null;

            // Builds text like "0<x<5" for both limits, "0<x" for a lower limit only, "x<5" for an
            // upper limit only, and "" for NoneValue. Invalid two-sided bounds return null
            // instead, after the error box.
            string res = "";
            if (nmTaskParamLimitType.NoneValue != tpltLimitType)
            {
                if (0 != (tpltLimitType & nmTaskParamLimitType.MinLimited))
                    res = Convert.ToString(objLower) + "<";
                res += sVarID;
                if (0 != (tpltLimitType & nmTaskParamLimitType.MaxLimited))
                    res += "<" + Convert.ToString(objUpper);
            }
            
            return res;
        }

        /// <summary>
        /// Shortens a description for tooltip text: a null description becomes "" with no line
        /// break, and anything else is trimmed, cut to maxLen, and optionally prefixed with a CRLF.
        /// </summary>
        static string TrimParamDesc(string desc, int maxLen = 128, bool needCrLfToEnd = true)
        {
            if (null == desc)
            {
                desc = "";
            }
            else
            {
                desc = desc.Trim();
                if (desc.Length > maxLen)
                {
                    // Example with maxLen 128: a 130-character description keeps its first 128
                    // characters, trimmed again, followed by "...".
                    desc = desc.Substring(0, maxLen).Trim() + "...";
                }
                if (needCrLfToEnd)
                {
                    // The leading line break lets callers append the description directly after
                    // other tooltip lines.
                    desc = "\r\n" + desc;
                }
            }
            return desc;
        }

        /// <summary>
        /// Looks up the file parameter description by refID in the project and formats it with
        /// TrimParamDesc; with no project the result is "".
        /// </summary>
        public static string GetParamDesc(nmProjInfoCls projInfo, uint refID, int maxLen = 128, bool needCrLfToEnd = true)
        {
            if (null == projInfo)
            {
                return "";
            }
            return TrimParamDesc(projInfo.IdToFileParamDesc(refID), maxLen, needCrLfToEnd);
        }

        /// <summary>
        /// Графический эквивалент входного параметра задачи
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string ParamToolTipText(nmProjInfoCls projInfo, nmInTaskParamInfo p, Control wndOwner, bool isParamStudy = false)
        {
            // Input tooltip: enum inputs show their type and allowed values, and others show their
            // type, then either the formula (dependent inputs) or the bounds text, followed by the
            // description and the model name.
            if (null == projInfo || null == p) return "";

            string sStringID = projInfo.GetStringID(p);
            string sDesc = GetParamDesc(projInfo, p.RefID, 128, true);
            // Enum inputs skip the bounds and the model name and list their enum values instead.
            if (p.IsEnum)
            {
                return nmEnumHelper.StringFromInTaskParamType(p.Type) + "\r\n" +
                    nmTaskParamInfoHelper.EnumToString(p.dArrEnumVals) + sDesc;
            }
            else
            {
                // In parameter-study mode the type line is omitted and the formula is shown only
                // when isFormula accepts it; otherwise dependent inputs show "id = formula" and
                // the rest show their two-sided bounds.
                return (isParamStudy ? "" : nmEnumHelper.StringFromInTaskParamType(p.Type) + "\r\n") +
                    (isParamStudy ? sStringID + (projInfo.isFormula(p.Formula) ? " = " + p.Formula : "") 
                    : (nmInTaskParamType.Dependent == p.Type ? sStringID + " = " + p.Formula : 
                    BoundsToString(sStringID, p.LimitBottom, p.LimitTop, nmTaskParamLimitType.MinMaxLimited, wndOwner)))
                    + sDesc + "\r\n" + projInfo.GetModelNameByID(p.RefID);
            }
        }
        /// <summary>
        /// Графический эквивалент выходного параметра задачи
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string ParamToolTipText(nmProjInfoCls projInfo, nmOutTaskParamInfo p, Control wndOwner, bool isParamStudy = false)
        {
            // Output tooltip: optional criterion type line, then the bounds text or the bare id,
            // then the description and the model name.
            if (null == projInfo || null == p) return "";

            string sStringID = projInfo.GetStringID(p);
            string sDesc = GetParamDesc(projInfo, p.RefID, 128, true);
            // Outputs that are not criteria get no type line.
            string sFormulaParamType = nmOutTaskParamType.NoneValue == p.Type ? "" :
                nmEnumHelper.StringFromOutTaskParamType(p.Type) + "\r\n";
            // In parameter-study mode only the id is shown before the description; the output
            // limit type is cast to the shared limit enum for BoundsToString.
            return (isParamStudy ? sStringID : (sFormulaParamType + (nmOutTaskParamLimitType.NoneValue == p.LimitType
                ? sStringID : BoundsToString(sStringID,
                p.LimitBottom, p.LimitTop, (nmTaskParamLimitType)p.LimitType, wndOwner)))) + sDesc + "\r\n" + projInfo.GetModelNameByID(p.RefID);
        }
        /// <summary>
        /// Графический эквивалент синтетического параметра задачи
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static string ParamToolTipText(nmSyntheticTaskParamInfo p, Control wndOwner, bool isParamStudy = false)
        {
            // Synthetic tooltip: "id = formula", then the bounds (outside parameter-study mode),
            // then the description taken from the synthetic itself rather than from a file
            // parameter.
            if (null == p) return "";

            string sStringID = p.StringID;
            string sDesc = TrimParamDesc(p.Description, 128, true);
            string sFormulaParamType = nmSyntheticTaskParamType.NoneValue == p.Type ? "" :
                nmEnumHelper.StringFromSyntheticTaskParamType(p.Type) + "\r\n";
            // The type line is shown only in parameter-study mode, the opposite of the output
            // tooltip.
            return (isParamStudy ? sFormulaParamType : "") + sStringID + " = " + p.Formula +
                ("\r\n") + (isParamStudy ? "" : (nmSyntheticTaskParamLimitType.NoneValue == p.LimitType
                ? "" : BoundsToString(sStringID, p.LimitBottom,
                p.LimitTop, (nmTaskParamLimitType)p.LimitType, wndOwner))) + sDesc;
        }

        /// <summary>
        /// Графический эквивалент точки протокола или пребазовой точки
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public string ParamToolTipText(nmProjInfoCls projInfo, int iThroughParamIndex, Control wndOwner, bool isParamStudy = false)
        {
            // Dispatches by through index to the input, output or synthetic tooltip, subtracting
            // the lengths of the lists before it; an index past all three gives "". The input
            // tooltip is called without isParamStudy, so it uses the default false.
            int iCurIndex = iThroughParamIndex;
            if (InParams.Count > iCurIndex)
                return ParamToolTipText(projInfo, InParams.Item(iCurIndex), wndOwner);

            // Example with 3 inputs: through index 4 gives local output index 1.
            iCurIndex = iThroughParamIndex - InParams.Count;
            if (OutParams.Count > iCurIndex)
                return ParamToolTipText(projInfo, OutParams.Item(iCurIndex), wndOwner, isParamStudy);

            iCurIndex = iThroughParamIndex - InParams.Count - OutParams.Count;
            if (SyntheticParams.Count > iCurIndex)
                return ParamToolTipText(SyntheticParams.Item(iCurIndex), wndOwner, isParamStudy);

            return "";
        }

        /// <summary>
        /// Replaces the algorithm table with one holding a single entry under IOSOAlgID and makes
        /// it current; used by the constructor and when the Algorithms field fails to load.
        /// </summary>
        private void InitDefaultAlgorithms()
        {
            Algorithms = new nmTaskAlgorithms();
            Algorithms.Add(
                "",
                nmTaskAlgorithms.IOSOAlgID,
                "",
                "optim_nm.exe",
                "optim_pm.exe"
                );
            Algorithms.CurrentAlgID = nmTaskAlgorithms.IOSOAlgID;
        }

        /// <summary>
        /// Заполнить индексы точек, которые входят в указанную итерацию
        /// </summary>
        /// <param name="iIterationIndex">индекс итерации, точки которой нужно включить в список</param>
        /// <param name="alRowsIndexesNotFiltered">список рядов протокола, соответствующих точкам сводки указанной итерации</param>
        /// <param name="alRowsIndexesFiltered">список рядов протокола, соответствующих точкам сводки указанной итерации, прошедшим фильт</param>
        /// <returns></returns>
        public bool FillRowIndexLists_Pareto(int iIterationIndex, List<int> alRowsIndexesNotFiltered,
            List<int> alRowsIndexesFiltered = null)
        {
            // очищаем списки
            alRowsIndexesNotFiltered.Clear();
            // Collects the protocol rows of the Pareto summary for one iteration: all of them in
            // alRowsIndexesNotFiltered, and, when a second list is given, only the rows passing
            // the filter. Both lists are cleared first, so stale entries never remain.
            if (null != alRowsIndexesFiltered) alRowsIndexesFiltered.Clear();
            
            // есть ли в Paret a-подтаблицах искомый Iteration
            nmParetoPoint oParetoPoint = ParetoPoints.ItemByIterationIndex(iIterationIndex);

            // если не найден или не содержит данных        
            if (null == oParetoPoint || null == oParetoPoint.PointIndexes || 0 == oParetoPoint.PointIndexes.Length)
                return false;

            // перебираем все необходимые индексы строк в таблице протокола результатов расчета
            for (int i = 0; i < oParetoPoint.PointIndexes.Length; ++i)
            {
                // Pareto point indexes are 1-based; example: stored index 5 refers to protocol row
                // 4.
                int iRowIndx = oParetoPoint.PointIndexes[i] - 1;

                nmCalcProtocolPoint pRow = CalcProtocol[iRowIndx];

                // A missing protocol row stops the fill with false, leaving the rows already added
                // in the lists.
                if (null == pRow)
                {
                    nmProjInfoCls.AddToLog("Точка с указаным индексом не найдена в протоколе, " +
                        "хотя должна там быть: " + iRowIndx.ToString());
                    return false;
                }

                // заполняем списки
                alRowsIndexesNotFiltered.Add(iRowIndx);
                // Each row goes into the unfiltered list; the filtered list gets every row when
                // there is no filter, otherwise only rows within filter bounds with
                // AccuracyOfConstraintsObjective as tolerance.
                if (null != alRowsIndexesFiltered)
                {
                    if (null == Filter ||
                        Filter.IsPntInFilterBound(pRow.Protocol, AccuracyOfConstraintsObjective))
                    {
                        alRowsIndexesFiltered.Add(iRowIndx);
                    }
                }
            }
            
            // True means the summary was found and every referenced row exists, even if the filter
            // left the filtered list empty.
            return true;
        }
    }
}
