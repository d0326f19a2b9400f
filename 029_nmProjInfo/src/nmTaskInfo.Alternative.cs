/*
 * Holds one calculation task: its input, output and synthetic parameter collections with their
 * limits, the initial points, the protocol of calculated points, the Pareto sets, the filter, and
 * the graph and grid settings for the results view. Many methods address parameters by one through
 * index: inputs come first, then outputs, then synthetic parameters, and each method converts that
 * index back to a position in one collection. Points enter the task through ProtocolAddPoint,
 * which also sets up the filter and a default results profile when the protocol is still empty.
 * Custom serialization goes through nmSerializeHelper, and the deserialization constructor resets
 * fields that fail to load. CreateCopy duplicates the task, and ClearCalcResults discards
 * calculation output while keeping the task definition.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

using nmOptimizerLib;

using nmProjInfo.SortedParams;

using nmWinControls;

using nmSharedConst;
using nmSharedConstTask;

using nmShared;
using nmShared2;
using nmSharedLic;

using String = System.String;

using nmMUI;

namespace nmProjInfo
{
    /// <summary>
    /// Тип, описывющий параметры задачи.
    /// </summary>
    [Serializable]
    public class nmTaskInfo : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Численность множества Парето c обновл. списком по умолчанию.
        /// </summary>
        public const int ParetoPointDefault = 20;

        /// <summary>
        /// Get - поле, которое указывает индекс текущей итерации.
        /// </summary>
        public int CurrentLastIterationIndex
        {
            // Takes the iteration index of the last item in CalcProtocol. An empty protocol yields
            // 0.
            get
            {
                if (CalcProtocol.Count != 0)
                    return CalcProtocol.GetItem(CalcProtocol.Count - 1).IterationIndex;
                return 0;
            }
        }

        /// <summary>
        /// Get - поле, которое указывает индекс последнего обработанного
        /// вызова функции целевого объекта.
        /// </summary>
        public int CurrentLastCallIndex
        {
            // Takes the call index of the last item in CalcProtocol, the same way
            // CurrentLastIterationIndex takes its iteration index. An empty protocol yields 0.
            get
            {
                if (CalcProtocol.Count != 0)
                    return CalcProtocol.GetItem(CalcProtocol.Count - 1).CallIndex;
                return 0;
            }
        }

        /// <summary>
        /// Формированием нужных настроек для объектов ulMultyAxis на основе 
        /// входных ограничении по индексу полного списка параметров
        /// </summary>
        public void InitAxisFilterBoundByParamIndex(int iParamIndex, ref nmAxisBound BoundToInit)
        {
            // The bound type is reset to abtNone before any early return, so every exit without
            // limits reports no bound. BottomBoundValue and TopBoundValue keep whatever the caller
            // passed in on those paths.
            BoundToInit.BoundType = AxisBoundType.abtNone;
            if (iParamIndex < 0)
                return;
            // m_FilterSettings is indexed by the same through index that the caller passes, with
            // inputs, outputs and synthetic parameters in that order.
            if (Filter == null || Filter.m_FilterSettings == null || Filter.m_FilterSettings.Count <= 0)
                return;
            nmFilterParamSetting filterParamSetting = Filter.m_FilterSettings[iParamIndex];
            if (filterParamSetting == null)
                return;
            if (!filterParamSetting.bLimitLower && !filterParamSetting.bLimitUpper)
                return;
            // Only the value of an enabled side is written. A filter with just a lower limit
            // leaves TopBoundValue as it came in.
            if (filterParamSetting.bLimitLower)
                BoundToInit.BottomBoundValue = filterParamSetting.dLimitLower;
            if (filterParamSetting.bLimitUpper)
                BoundToInit.TopBoundValue = filterParamSetting.dLimitUpper;
            // The two flags select the bound type. Both set gives abtBottomTop, only bLimitLower
            // gives abtBottomOnly, and only bLimitUpper gives abtTopOnly.
            if (filterParamSetting.bLimitLower && filterParamSetting.bLimitUpper)
            {
                BoundToInit.BoundType = AxisBoundType.abtBottomTop;
            }
            else
            {
                BoundToInit.BoundType = filterParamSetting.bLimitLower ? AxisBoundType.abtBottomOnly : AxisBoundType.abtTopOnly;
            }
        }

        /// <summary>
        /// Maps a through index to the criterion display kind. Inputs and non-criterion parameters
        /// give cstIsNotCrit. Maximized or minimized outputs and synthetic parameters give
        /// cstMaxCrit or cstMinCrit. Negative indices and indices past all three collections give
        /// cstIsNotCrit as well.
        /// </summary>
        public CriterShowType GetCriterShowTypeByParamIndex(int iParamIndex)
        {
            if (iParamIndex < 0)
                return CriterShowType.cstIsNotCrit;
            // Any index below InParams.Count addresses an input parameter, and inputs are never
            // criteria.
            if (InParams != null && InParams.Count > iParamIndex)
                return CriterShowType.cstIsNotCrit;
            int count = InParams.Count;
            if (OutParams != null && OutParams.Count + count > iParamIndex)
            {
                // This reduces to iParamIndex - InParams.Count. With 3 inputs, through index 5
                // becomes output position 2.
                int index = iParamIndex - (InParams.Count - 1) - 1;
                nmOutTaskParamInfo outTaskParamInfo = OutParams.Item(index);
                if (outTaskParamInfo.Type == nmOutTaskParamType.NonCriteria)
                    return CriterShowType.cstIsNotCrit;
                if (outTaskParamInfo.Type == nmOutTaskParamType.Maximized)
                    return CriterShowType.cstMaxCrit;
                if (outTaskParamInfo.Type == nmOutTaskParamType.Minimized)
                    return CriterShowType.cstMinCrit;
            }
            // num2 is the first through index past the outputs, so synthetic parameters start
            // there.
            int num2 = OutParams.Count + count;
            if (SyntheticParams != null && SyntheticParams.Count + num2 > iParamIndex)
            {
                int iParIndex = iParamIndex - (InParams.Count - 1);
                // Together with the previous line this reduces to iParamIndex - InParams.Count -
                // OutParams.Count. With 3 inputs and 4 outputs, through index 8 becomes synthetic
                // position 1.
                int index = iParIndex - (OutParams.Count - 1) - 1 - 1;
                nmSyntheticTaskParamInfo syntheticTaskParamInfo = SyntheticParams.Item(index);
                if (syntheticTaskParamInfo.Type == nmSyntheticTaskParamType.NonCriteria)
                    return CriterShowType.cstIsNotCrit;
                if (syntheticTaskParamInfo.Type == nmSyntheticTaskParamType.Maximized)
                    return CriterShowType.cstMaxCrit;
                if (syntheticTaskParamInfo.Type == nmSyntheticTaskParamType.Minimized)
                    return CriterShowType.cstMinCrit;
            }
            // Reached for indices beyond all three collections, and for parameter types not
            // matched above.
            return CriterShowType.cstIsNotCrit;
        }

        /// <summary>
        /// Формированием нужных настроек для объектов ulMultyAxis на основе 
        /// настроек в задаче.
        /// </summary>
        public void InitAxisTaskBoundByParamIndex(int iParamIndex, ref nmAxisBound BoundToInit)
        {
            // Takes the bounds from the task definition instead of the filter. The result starts
            // as abtNone, so dependent inputs, disabled limits and out-of-range indices all leave
            // no bound.
            BoundToInit.BoundType = AxisBoundType.abtNone;
            if (iParamIndex < 0)
                return;
            if (InParams != null && InParams.Count > iParamIndex)
            {
                nmInTaskParamInfo inTaskParamInfo = InParams.Item(iParamIndex);
                if (inTaskParamInfo.Type == nmInTaskParamType.Dependent)
                    return;
                // Non-dependent inputs always get both bounds from LimitBottom and LimitTop.
                // Inputs carry no limit type here.
                BoundToInit.BoundType = AxisBoundType.abtBottomTop;
                BoundToInit.BottomBoundValue = inTaskParamInfo.LimitBottom;
                BoundToInit.TopBoundValue = inTaskParamInfo.LimitTop;
            }
            else
            {
                int num2 = InParams.Count;
                if (OutParams != null && OutParams.Count + num2 > iParamIndex)
                {
                    // This reduces to iParamIndex - InParams.Count, the position inside OutParams.
                    int index = iParamIndex - (InParams.Count - 1) - 1;
                    nmOutTaskParamInfo outTaskParamInfo = OutParams.Item(index);
                    if (outTaskParamInfo.LimitType == nmOutTaskParamLimitType.Disabled)
                        return;
                    if (outTaskParamInfo.LimitType == nmOutTaskParamLimitType.MinMaxLimited)
                    {
                        BoundToInit.BoundType = AxisBoundType.abtBottomTop;
                    }
                    else
                    {
                        // Any limit type other than Disabled, MinMaxLimited and MinLimited is
                        // treated as top only.
                        BoundToInit.BoundType = outTaskParamInfo.LimitType == nmOutTaskParamLimitType.MinLimited ? AxisBoundType.abtBottomOnly : AxisBoundType.abtTopOnly;
                    }
                    // Both limit values are copied even when only one side is active. Consumers
                    // have to read BoundType to know which value applies.
                    BoundToInit.BottomBoundValue = outTaskParamInfo.LimitBottom;
                    BoundToInit.TopBoundValue = outTaskParamInfo.LimitTop;
                }
                else
                {
                    num2 = OutParams.Count + num2;
                    if (SyntheticParams != null && SyntheticParams.Count + num2 > iParamIndex)
                    {
                        int iParIndex = iParamIndex - (InParams.Count - 1);
                        // This reduces to iParamIndex - InParams.Count - OutParams.Count. With 2
                        // inputs and 1 output, through index 3 becomes synthetic position 0.
                        int index = iParIndex - (OutParams.Count - 1) - 1 - 1;
                        nmSyntheticTaskParamInfo syntheticTaskParamInfo = SyntheticParams.Item(index);
                        if (syntheticTaskParamInfo.LimitType == nmSyntheticTaskParamLimitType.Disabled)
                            return;
                        if (syntheticTaskParamInfo.LimitType == nmSyntheticTaskParamLimitType.MinMaxLimited)
                        {
                            BoundToInit.BoundType = AxisBoundType.abtBottomTop;
                        }
                        else
                        {
                            BoundToInit.BoundType = syntheticTaskParamInfo.LimitType == nmSyntheticTaskParamLimitType.MinLimited ? AxisBoundType.abtBottomOnly : AxisBoundType.abtTopOnly;
                        }
                        BoundToInit.BottomBoundValue = syntheticTaskParamInfo.LimitBottom;
                        BoundToInit.TopBoundValue = syntheticTaskParamInfo.LimitTop;
                    }
                }
            }
        }

        /// <summary>
        /// Input parameters occupy through indices 0 to InParams.Count - 1.
        /// </summary>
        public nmInTaskParamInfoCln InParams = new nmInTaskParamInfoCln();

        /// <summary>
        /// Output parameters follow the inputs in the through index, starting at InParams.Count.
        /// </summary>
        public nmOutTaskParamInfoCln OutParams = new nmOutTaskParamInfoCln();

        /// <summary>
        /// Synthetic parameters come last in the through index, starting at InParams.Count +
        /// OutParams.Count.
        /// </summary>
        public nmSyntheticTaskParamInfoCln SyntheticParams = new nmSyntheticTaskParamInfoCln();

        /// <summary>
        /// The execution limits are duplicated through their own CreateCopy when the task is
        /// copied.
        /// </summary>
        public nmTaskExecuteInfo ExecLimit = new nmTaskExecuteInfo();

        public double AccuracyOfSolution = 1E-03;

        /// <summary>
        /// This tolerance widens every active limit in CheckParamValueLimit and is passed to the
        /// filter check in FillRowIndexLists_Pareto. With a top limit of 10 and the default 1E-03,
        /// values below 10.001 still pass.
        /// </summary>
        public double AccuracyOfConstraintsObjective = 1E-03;

        /// <summary>
        /// Численность множества Парето включающая обновляемый список.
        /// </summary>
        public int ParetoPointNumber = ParetoPointDefault;

        /// <summary>
        /// InitialPoints are renumbered by SetInitPntIndexes, checked against the limits by
        /// CheckInitialPointsValueBounds, and checked for cell status by CheckInitialPoints.
        /// </summary>
        public nmTaskInitialPointInfoCln InitialPoints = new nmTaskInitialPointInfoCln();

        /// <summary>
        /// Looked up by iteration index in FillRowIndexLists_Pareto. The stored PointIndexes are
        /// 1-based rows of CalcProtocol.
        /// </summary>
        public nmParetoPointCln ParetoPoints = new nmParetoPointCln();

        /// <summary>
        /// Динамический эвристически полученный список множества Парето
        /// </summary>
        [NonSerialized]
        public lornetroParetoList ParetoDynamicList;

        /// <summary>
        /// The field is not serialized. Its initializer runs for deserialized objects too, because
        /// the deserialization constructor chains to the parameterless one, so a loaded task starts
        /// with an empty cache.
        /// </summary>
        [NonSerialized]
        public ConcurrentDictionary<uint, nmFileParamInfo> _synParamsCache = new ConcurrentDictionary<uint, nmFileParamInfo>();

        /// <summary>
        /// Like the cache above, this one is rebuilt empty on load and is not copied by CreateCopy.
        /// </summary>
        [NonSerialized]
        public ConcurrentDictionary<string, int> _StringIDIndexCache = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// База данных обработанных точек.
        /// </summary>
        public nmCalcProtocolPointCln CalcProtocol = new nmCalcProtocolPointCln();

        /// <summary>
        /// Filter may be null. FillRowIndexLists_Pareto and CreateCopy test for null, and
        /// ProtocolAddPoint recreates it when needed.
        /// </summary>
        public nmFilter Filter = new nmFilter();

        /// <summary>
        /// Набор обработанных точек, передача которых в колбэк корректных данных еще не закончена.
        /// </summary>
        public List<AMDataOut> CompletedPoints = new List<AMDataOut>();

        /// <summary>
        /// Индексы кривых, которые показаны/не показаны на графике "Множество Парето"/"Улучшение целевого объекта".
        /// </summary>
        [NonSerialized]
        public HashSet<int> ObjImprTrackVisibleIndexes = new HashSet<int>();

        /// <summary>
        /// Cleared together with ObjImprTrackVisibleIndexes in ClearCalcResults, so no curve
        /// selection survives a reset of the results.
        /// </summary>
        [NonSerialized]
        public HashSet<int> HistoryTrackVisibleIndexes = new HashSet<int>();

        /// <summary>
        /// Reset to 0 by ClearCalcResults and carried over by CreateCopy.
        /// </summary>
        public int iEndedCalcCnt;

        /// <summary>
        /// Reset to 0 by ClearCalcResults and carried over by CreateCopy, in the same way as
        /// iEndedCalcCnt.
        /// </summary>
        public int iEndedIter;

        /// <summary>
        /// Для хранения результатов оптимизации на вкладке "История вычислений" (путь к файлу).
        /// </summary>
        [NonSerialized]
        public string sTmpPathToHTMLTaskFile = "";

        /// <summary>
        /// Not serialized, so every loaded or newly created task starts in ProjectControl mode.
        /// </summary>
        [NonSerialized]
        public nmSharedConst.nmProjectMode CurrentProjMode = nmSharedConst.nmProjectMode.ProjectControl;

        /// <summary>
        /// Текущий режим окна истории работы с задачей.
        /// </summary>
        public RestCurVisPresentation CurrentPresentation = RestCurVisPresentation.rcvpTableGraph;
  
        /// <summary>
        /// Текущее положение разделителя для интерфейса "RestCurVisPresentation.rcvpTableGraph"
        /// </summary>
        public int CurrentGraphGridSplitPosition = -1;

        /// <summary>
        /// Параметры размещения и визуализации таблицей выбранных результатов задачи расчета (текущий вариант).
        /// </summary>
        [NonSerialized]
        public nmTaskInfoGridStoredSettings GridSettings = new nmTaskInfoGridStoredSettings();

        /// <summary>
        /// Накопление данных пользовательского интерфейса по графикам (текущий вариант)
        /// </summary>
        [NonSerialized]
        public lornetroGraphUnionStoredSettings GraphSettings = new lornetroGraphUnionStoredSettings(true);

        /// <summary>
        /// Holds ResultGUIProfile objects, as the cast in CreateCopy shows. InitDefaultProfile
        /// replaces the whole list, and ProtocolAddPoint calls it when the list is empty.
        /// </summary>
        public ArrayList _arrResultGUIProfiles = new ArrayList();

        /// <summary>
        /// -1 means no current profile. InitDefaultProfile stores the position that ArrayList.Add
        /// returns.
        /// </summary>
        public int _iCurResultGUIProfile = -1;

        /// <summary>
        /// Режим отображения трэков на графиках (асоциированы с _iCurResultGUIProfiles, но отдельные для каждого проекта)
        /// </summary>
        public bool CurrentTracksVisible;

        /// <summary>
        /// Reset to zero when its value fails to deserialize.
        /// </summary>
        public TimeSpan LastCalcTime = new TimeSpan(0);

        /// <summary>
        /// Replaced with a fresh AdditionalOptData by ClearCalcResults and duplicated by
        /// CreateCopy.
        /// </summary>
        public nmOptimizerLib.AdditionalOptData OptData;

        /// <summary>
        /// These flags are not serialized, so they are false after every load and in every copy.
        /// </summary>
        [NonSerialized]
        public bool bIsHistoryGraphSettingsLoaded = false;

        [NonSerialized]
        public bool bIsObjImprGraphSettingsLoaded = false;

        [NonSerialized]
        public bool bIsParetoSetGraphSettingsLoaded = false;

        /// <summary>
        /// Форматирование графика Истории.
        /// </summary>
        public nmGraphSettings HistoryGraphSettings;

        /// <summary>
        ///  Форматирование графика Улучшения целевого объекта
        /// </summary>
        public nmGraphSettings ObjImprGraphSettings;

        /// <summary>
        ///  Форматирование графика Множества Парето.
        /// </summary>
        public nmGraphSettings ParetoSetGraphSettings;

        /// <summary>
        /// Reset to false when its value fails to deserialize, and copied by CreateCopy.
        /// </summary>
        public bool CheckInputSyn;

        #region Генерация имени XML переменной по умолчанию
        /// <summary>
        /// Element name that ToXml uses when the caller gives none.
        /// </summary>
        public const string DefaultXmlName = "task";
        #endregion
        #region Чтение/запись файла в формате XML
        /// <summary>
        /// Writes only the id and name attributes. The element is added to xndParent when one is
        /// given and is returned in both cases. Name must not be null, because XAttribute rejects a
        /// null value.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            XElement xndMe = new XElement(name);
            xndMe.Add(new XAttribute("id", ID));
            xndMe.Add(new XAttribute("name", Name));

            if (xndParent != null)
                xndParent.Add(xndMe);
            return xndMe;
        }
        #endregion

        /// <summary>
        /// ID задачи.
        /// </summary>
        public uint ID;

        /// <summary>
        /// Имя задачи
        /// </summary>
        public string Name;

        /// <summary>
        /// Описание задачи
        /// </summary>
        public string Description;

        /// <summary>
        /// Copied into a new array through nmArrayHelper.CreateCopy, so the copy does not share
        /// this array.
        /// </summary>
        public int[] PlanPointIndexes;

        /// <summary>
        /// Reset to false when its value fails to deserialize.
        /// </summary>
        public bool PreReworkMode;

        /// <summary>
        /// Not serialized, so it is false after load.
        /// </summary>
        [NonSerialized]
        public bool SkipNumberOfCOVErr;

        /// <summary>
        /// Настройки алгоримов расчета по задаче.
        /// </summary>
        public nmTaskAlgorithms Algorithms;

        /// <summary>
        /// Serializes concurrent CalcMinMaxSet calls. It is a different lock from the
        /// ApproximationMap lock taken in ProtocolAddPoint, so those two sections do not exclude
        /// each other.
        /// </summary>
        private object _lockObject_CalcMinMaxSet = new Object();

        /// <summary>
        /// Every instance gets a dynamic Pareto list bound to itself and a default algorithm set.
        /// The deserialization constructor relies on these defaults existing before the stored
        /// fields overwrite them.
        /// </summary>
        public nmTaskInfo()
        {
            ParetoDynamicList = new lornetroParetoList(this);
            InitDefaultAlgorithms();
        }

        /// <summary>
        /// The chained this() runs first, so the list, the caches and the default Algorithms exist
        /// before Deserialize fills in the stored fields. Passing this as the site routes load
        /// errors to AfterOperation.
        /// </summary>
        protected nmTaskInfo(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
            // Points the dynamic list back at this instance after the fields are restored.
            ParetoDynamicList.Task = this;
            // The conversion runs only when all three stored graph settings were loaded. The
            // History settings are copied into every slot of GraphSettings.Graps, and then all
            // three fields are set to null, so the ObjImpr and ParetoSet settings are dropped. If
            // any of the three is missing, the fields stay as loaded.
            if (HistoryGraphSettings == null || ObjImprGraphSettings == null || ParetoSetGraphSettings == null)
                return;
            for (int I = 0; I < GraphSettings.Graps.Length; I++)
                GraphSettings.Graps[I] = HistoryGraphSettings.GetCopy();
            ParetoSetGraphSettings = null;
            HistoryGraphSettings = ObjImprGraphSettings = null;
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Passes null as the site, while the deserialization constructor passes this.
            nmSerializeHelper.Serialize(this, info, context, (InmSerializeHelperSite)null);
        }

        /// <summary>
        /// Acts only when a field failed to load during deserialization. It then puts a default
        /// value into the field named in the switch, so the rest of the object can still be used.
        /// It returns false in every case.
        /// </summary>
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj,
            SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialize != enuDirection || e == null)
                return false;
            switch (fi.Name)
            {
                case "PreReworkMode":
                    PreReworkMode = false;
                    break;
                case "ParetoListDynamic":
                    ParetoDynamicList = new lornetroParetoList(this);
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
            }
            return false;
        }

        /// <summary>
        /// Иницилизация алгоритма расчета по умолчанию
        /// </summary>
        void InitDefaultAlgorithms()
        {
            // Registers one algorithm entry under LORNETROAlgID with the two executable names
            // shown and makes it the current one. Algorithms is replaced by a new object, so any
            // earlier entries are lost.
            Algorithms = new nmTaskAlgorithms();
            Algorithms.Add("", nmTaskAlgorithms.LORNETROAlgID, "", "optim_nm.exe", "optim_pm.exe");
            Algorithms.CurrentAlgID = nmTaskAlgorithms.LORNETROAlgID;
        }

        /// <summary>
        /// Нумерует начальные точки по порядку, начиная с 1.
        /// </summary>
        public void SetInitPntIndexes()
        {
            // Numbering starts at 1. Three points get the indexes 1, 2 and 3 in collection order.
            if (InitialPoints == null)
                return;
            for (int I = 0; I < InitialPoints.Count; I++)
                InitialPoints.Item(I).iIndex = I + 1;
        }

        public override string ToString()
        {
            // Returns Name as is, so a task without a name gives null.
            return Name;
        }

        /// <summary>
        /// Заполняет списки индексов точек в протоколе по итерациям.
        /// </summary>
        public bool FillRowIndexLists_Pareto(int iIterationIndex, List<int> alRowsIndexesNotFiltered, List<int> alRowsIndexesFiltered = null)
        {
            // Both lists are cleared first. After a false return they are empty, or hold the rows
            // gathered before a missing protocol point was met.
            alRowsIndexesNotFiltered.Clear();
            if (alRowsIndexesFiltered != null)
                alRowsIndexesFiltered.Clear();
            nmParetoPoint pp = ParetoPoints.ItemByIterationIndex(iIterationIndex);
            if (pp == null || pp.PointIndexes == null || 0 == pp.PointIndexes.Length)
                return false;
            for (int I = 0; I < pp.PointIndexes.Length; I++)
            {
                // PointIndexes are 1-based, so the stored value 1 becomes row 0 of CalcProtocol.
                int iRowIndex = pp.PointIndexes[I] - 1;
                nmCalcProtocolPoint p = CalcProtocol[iRowIndex];
                if (null == p)
                {
                    nmProjInfoCls.AddToLog($"Точка с указаным индексом не найдена в протоколе, хотя должна там быть: {iRowIndex.ToString()}", false);
                    return false;
                }
                alRowsIndexesNotFiltered.Add(iRowIndex);
                if (null != alRowsIndexesFiltered)
                {
                    // Without a Filter every found row counts as filtered. Otherwise the row must
                    // lie inside the filter bounds, checked with AccuracyOfConstraintsObjective as
                    // tolerance. The filtered list is filled only when the caller supplies it.
                    if (Filter == null ||
                        Filter.IsPntInFilterBound(p.Protocol, AccuracyOfConstraintsObjective))
                    {
                        alRowsIndexesFiltered.Add(iRowIndex);
                    }
                }
            }
            return true;
        }
        #region Получения ограничений
        /// <summary>
        /// Проверяет достижаемость значений начальных точек ограничений с учетом Workspace.
        /// </summary>
        /// <param name="nmtptParamType">Определяемый вид параметра</param>
        /// <returns>Возвращает - Point - X = Индекс параметра,
        /// Point - Y = Результат проверки начальных точек по этому параметру.</returns>
        public Point CheckInitialPointsValueBounds(nmTaskParamType nmtptParamType)
        {
            // (-1, -1) means no initial points, or no parameter for which CheckValueBounds
            // returned a value of 0 or more. The first such parameter stops the search, and its
            // position inside its own collection becomes X.
            Point ptResultIndexes = new Point(-1, -1);
            if (InitialPoints.Count <= 0)
                return ptResultIndexes;
            int iParIndex = 0;
            switch (nmtptParamType)
            {
                // Перебираем все входные параметры, кроме зависимых
                case nmTaskParamType.In:
                    {
                        for (iParIndex = 0; iParIndex < InParams.Count; iParIndex++)
                        {
                            nmInTaskParamInfo p = (nmInTaskParamInfo)InParams.Item(iParIndex);
                            if (nmInTaskParamType.Dependent == p.Type)
                                continue;
                            // Dependent inputs are skipped. Inputs are checked against both
                            // LimitBottom and LimitTop, because this overload gets no limit flags.
                            ptResultIndexes.Y = InitialPoints.CheckValueBounds(nmtptParamType, iParIndex, p.LimitBottom, p.LimitTop);
                            if (ptResultIndexes.Y >= 0)
                                break;
                        }
                        break;
                    }
                // Перебираем все выходные параметры
                case nmTaskParamType.Out:
                    {
                        for (iParIndex = 0; iParIndex < OutParams.Count; iParIndex++)
                        {
                            nmOutTaskParamInfo p = OutParams.Item(iParIndex);
                            // The MinLimited and MaxLimited bits of LimitType decide which sides
                            // CheckValueBounds enforces.
                            ptResultIndexes.Y = InitialPoints.CheckValueBounds(nmtptParamType, iParIndex, p.LimitBottom,
                                p.LimitTop, (p.LimitType & nmOutTaskParamLimitType.MinLimited) != 0,
                                (p.LimitType & nmOutTaskParamLimitType.MaxLimited) != 0);
                            if (ptResultIndexes.Y >= 0)
                                break;
                        }
                        break;
                    }
                    // Перебираем все синтетические параметры
                case nmTaskParamType.Synthetic:
                    {
                        for (iParIndex = 0; iParIndex < SyntheticParams.Count; iParIndex++)
                        {
                            nmSyntheticTaskParamInfo p = SyntheticParams.Item(iParIndex);
                            ptResultIndexes.Y = InitialPoints.CheckValueBounds(nmtptParamType, iParIndex, p.LimitBottom,
                                p.LimitTop, (p.LimitType & nmSyntheticTaskParamLimitType.MinLimited) != 0,
                                (p.LimitType & nmSyntheticTaskParamLimitType.MaxLimited) != 0);
                            if (ptResultIndexes.Y >= 0)
                                break;
                        }
                        break;
                    }
                default:
                    {
                        nmProjInfoCls.AddToLog("nmTaskInitialPointInfoCln.CheckValueBounds: unknown value for nmTaskParamType enum!", false);
                        // An unknown parameter kind gives (-2, -2), which callers can tell apart
                        // from the (-1, -1) of no hit.
                        ptResultIndexes.X = ptResultIndexes.Y = -2;
                        return ptResultIndexes;
                    }
            }
            // After a full loop iParParamIndex equals the collection count, so X is set only when
            // the loop stopped at a hit.
            if (ptResultIndexes.Y >= 0)
                ptResultIndexes.X = iParIndex;
            return ptResultIndexes;
        }
        #endregion     

        #region Задачи
        /// <summary>
        /// Копирует данные о задаче
        /// </summary>
        /// <param name="copyProfiles">Копировать профиля пользователя</param>
        /// <returns>Возвращает копию данных задачи</returns>
        public nmTaskInfo CreateCopy(bool copyProfiles = false)
        {
            // The copy starts from the constructor, so it has its own dynamic Pareto list, empty
            // caches and default settings. Fields not assigned below keep newCopy's defaults, for
            // example LastCalcTime, CompletedPoints, CurrentGraphGridSplitPosition and the track
            // visibility sets.
            nmTaskInfo newCopy = new nmTaskInfo();
            newCopy.AccuracyOfConstraintsObjective = this.AccuracyOfConstraintsObjective;
            newCopy.AccuracyOfSolution = this.AccuracyOfSolution;
            newCopy.CalcProtocol = this.CalcProtocol.CreateCopy();
            // Description and Name must not be null here, because ToString is called on them.
            newCopy.Description = this.Description.ToString();
            newCopy.ExecLimit = this.ExecLimit.CreateCopy();
            
            if(null != this.Filter)
                newCopy.Filter = this.Filter.CreateCopy();
            
            newCopy.ID = this.ID;
            newCopy.iEndedCalcCnt = this.iEndedCalcCnt;
            newCopy.iEndedIter = this.iEndedIter;
            newCopy.InitialPoints = this.InitialPoints.CreateCopy();
            newCopy.InParams = this.InParams.CreateCopy();
            newCopy.Name = this.Name.ToString();
            newCopy.OptData = this.OptData.CreateCopy();
            newCopy.OutParams = this.OutParams.CreateCopy();

            newCopy.ParetoPointNumber = this.ParetoPointNumber;
            newCopy.ParetoPoints = this.ParetoPoints.CreateCopy();
           
            newCopy.PlanPointIndexes = nmArrayHelper.CreateCopy(this.PlanPointIndexes);
            newCopy.PreReworkMode = this.PreReworkMode;
            newCopy.SyntheticParams = this.SyntheticParams.CreateCopy();

            newCopy.CurrentPresentation = this.CurrentPresentation;
            newCopy.CurrentTracksVisible = this.CurrentTracksVisible;

            // Replaces the default algorithm set that the constructor created with a copy of this
            // task's set.
            newCopy.Algorithms = this.Algorithms.CreateCopy();
            // With copyProfiles the graph settings are copied whole. Otherwise the copy keeps its
            // own fresh GraphSettings, and this task's settings are applied to it through
            // ApplyToGraphSettingsOnly.
            if (copyProfiles)
            {
                newCopy.GraphSettings = this.GraphSettings.GetCopy();
            }
            else
            {
                this.GraphSettings.ApplyToGraphSettingsOnly(newCopy.GraphSettings);
            }
            newCopy.CheckInputSyn = this.CheckInputSyn;

            // Each profile is duplicated through GetCopy, so the two tasks share no profile
            // objects. Without copyProfiles the copy keeps its empty list and the current index
            // -1.
            if (copyProfiles && null != this._arrResultGUIProfiles)
            {
                newCopy._arrResultGUIProfiles = new ArrayList();
                for (int iCurProfile = 0; iCurProfile < this._arrResultGUIProfiles.Count; iCurProfile++)
                {
                    newCopy._arrResultGUIProfiles.Add(((ResultGUIProfile)this._arrResultGUIProfiles[iCurProfile]).GetCopy());
                }
                newCopy._iCurResultGUIProfile = this._iCurResultGUIProfile;
            }

            return newCopy;
        }

        /// <summary>
        /// Очищает данные, полученные в результате выполнения расчета
        /// </summary>
        public void ClearCalcResults()
        {
            // Only calculation output is discarded: points, Pareto data, counters, optimizer data
            // and curve selections. Parameters, limits, initial points and the Filter stay. The
            // model's saved files are deleted last.
            this.CompletedPoints.Clear();
            this.CalcProtocol.Clear();
            this.ParetoPoints.Clear();
            this.ParetoDynamicList.Clear();
            this.iEndedCalcCnt = 0;
            this.iEndedIter = 0;
            this.OptData = new AdditionalOptData();
            this.ObjImprTrackVisibleIndexes.Clear();
            this.HistoryTrackVisibleIndexes.Clear();

            nmModelSafeFileInfo.DeleteSafeFiles(this);
        }

        /// <summary>
        /// Проверяет, попадает ли значение в ограничение.
        /// </summary>
        /// <param name="bMaxLimited">Использовать верхнюю границу.</param>
        /// <param name="bMinLimited">Использовать нижнюю границу.</param>
        /// <param name="dblLimitTop">Верхняя граница.</param>
        /// <param name="dblLimitBottom">Нижняя граница.</param>
        /// <param name="dblVal">Значение</param>
        /// <returns>
        /// true    - попадает в интервал;
        /// false   - не попадает в интервал;
        /// </returns>
        public static bool CheckParamValueLimit(
            double dblAccuracyOfConstraintsObjective,
            bool bMaxLimited, bool bMinLimited,
            double dblLimitTop, double dblLimitBottom, double dblVal, bool ignoreAbnormal = false)
        {
            // An abnormal value, as judged by ValueIsAbnormal, returns ignoreAbnormal without
            // looking at the limits.
            if (nmMathHelper.ValueIsAbnormal(dblVal))
            {
                if (ignoreAbnormal)
                    return true;
                return false;
            }
            bool res = true;
            // Both comparisons are strict, and each limit is widened by the tolerance. With a top
            // limit of 5 and a tolerance of 0.001, the value 5.0005 passes and 5.001 fails. When
            // neither flag is set the result is true.
            if (bMaxLimited)
                res = dblVal < dblLimitTop + dblAccuracyOfConstraintsObjective;
            if (res)
            {
                // The lower limit is tested only after the upper test has passed.
                if (bMinLimited)
                    res = dblVal > dblLimitBottom - dblAccuracyOfConstraintsObjective;
            }
            return res;
        }

        /// <summary>
        /// Проверяет, попадает ли значение в ограничение.
        /// </summary>
        /// <param name="p">Данные входного параметра, содержащие ограничение.</param>
        /// <param name="dblVal">Значение для проверки.</param>
        /// <returns>
        /// true    - попадает в интервал;
        /// false   - не попадает в интервал;
        /// </returns>
        public bool CheckParamValueLimit(nmOutTaskParamInfo p, double dblVal)
        {
            // Note the argument order of the static overload: the max flag comes before the min
            // flag, and the top limit before the bottom limit.
            return CheckParamValueLimit(this.AccuracyOfConstraintsObjective, (p.LimitType & nmOutTaskParamLimitType.MaxLimited) != 0, (p.LimitType & nmOutTaskParamLimitType.MinLimited) != 0,
                p.LimitTop, p.LimitBottom, dblVal);
        }
        public bool CheckParamValueLimit(nmSyntheticTaskParamInfo p, double dblVal)
        {
            return CheckParamValueLimit(AccuracyOfConstraintsObjective, (p.LimitType & nmSyntheticTaskParamLimitType.MaxLimited) != 0, (p.LimitType & nmSyntheticTaskParamLimitType.MinLimited) != 0,
                p.LimitTop, p.LimitBottom, dblVal);
        }

        /// <summary>
        /// Проверяет, попадают ли выходные параметры в ограничения.
        /// </summary>
        /// <param name="paramInfoCln">Данные выходных параметров.</param>
        /// <param name="paramValueList">Список значений для проверки.</param>
        public bool CheckParamValueLimit(nmOutTaskParamInfoCln paramInfoCln, object[] paramValueList)
        {
            // A null or empty output collection fails the check. The synthetic overload below
            // passes in that case instead.
            if (null == paramInfoCln || paramInfoCln.Count == 0)
            {
                nmProjInfoCls.AddToLog("CheckParamValueLimit: null == paramInfoCln || 0 == paramInfoCln.Count", false);
                return false;
            }
            if (null == paramValueList)
                return false;
            // Values are matched to parameters by position, so the two lengths must be equal.
            if (paramValueList.Length != paramInfoCln.Count)
            {
                nmProjInfoCls.AddToLog("CheckParamValueLimit: paramValueList.Length != paramInfoCln.Count", false);
                return false;
            }
            for (int I = 0; I < paramValueList.Length; I++)
            {
                nmOutTaskParamInfo parInfo = paramInfoCln.Item(I);
                object dblVal = paramValueList[I];
                // Each element must be a boxed double, because unboxing a boxed value of any other
                // type throws InvalidCastException. The first value out of its limits ends the
                // loop with false.
                if (!CheckParamValueLimit(parInfo, (double)dblVal))
                    return false;
            }
            return true;
        }

        public bool CheckParamValueLimit(
            nmSyntheticTaskParamInfoCln paramInfoCln, object[] paramValueList)
        {
            // A task without synthetic parameters passes this part of the check.
            if (null == paramInfoCln || paramInfoCln.Count == 0)
                return true;
            if (null == paramValueList)
                return false;
            if (paramValueList.Length != paramInfoCln.Count)
            {
                nmProjInfoCls.AddToLog("CheckParamValueLimit: paramValueList.Length != paramInfoCln.Count", false);
                return false;
            }
            for (int I = 0; I < paramValueList.Length; I++)
            {
                nmSyntheticTaskParamInfo parInfo = paramInfoCln.Item(I);
                double dblVal = (double)paramValueList[I];
                if (!CheckParamValueLimit(parInfo, dblVal))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Проверяет протокол, попадает он в ограничения или нет
        /// </summary>
        /// <returns>
        /// true    - попадает в интервал;
        /// false   - не попадает в интервал (одно из значений вне границ);
        /// </returns>
        public bool CheckParamValueLimit(nmProtocolPoint p)
        {
            // The && skips the synthetic check once an output fails. Because the output overload
            // fails on an empty collection, a task without outputs never passes.
            return (this.CheckParamValueLimit(this.OutParams, p.OutParams)
                && this.CheckParamValueLimit(this.SyntheticParams, p.SyntheticParams));
        }

        /// <summary>
        /// Задача является многокритериальной.
        /// </summary>
        /// <returns>
        /// true    - многокритериальная;
        /// false   - однокритериальная;
        /// </returns>
        public bool IsMultiCriterTask()
        {
            // Counts the outputs and synthetic parameters that are criteria and returns true as
            // soon as a second one is found. One minimized output plus one maximized synthetic
            // parameter makes the task multi-criterion.
            int iCnt = 0;
            for (int I = 0; I < OutParams.Count; I++)
            {
                if (OutParams.Item(I).Type != nmOutTaskParamType.NonCriteria)
                {
                    iCnt++;
                    if (iCnt > 1)
                        return true;
                }
            }
            for (int I = 0; I < SyntheticParams.Count; I++)
            {
                if (SyntheticParams.Item(I).Type != nmSyntheticTaskParamType.NonCriteria)
                {
                    iCnt++;
                    if (iCnt > 1)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inputs and outputs give their RefID, while synthetic parameters give their own ID. Any
        /// other object is logged and gives 0.
        /// </summary>
        private uint TaskParamIdFromObject(object obj)
        {
            if (obj is nmInTaskParamInfo)
                return ((nmInTaskParamInfo)obj).RefID;
            if (obj is nmOutTaskParamInfo)
                return ((nmOutTaskParamInfo)obj).RefID;
            if (obj is nmSyntheticTaskParamInfo)
                return ((nmSyntheticTaskParamInfo)obj).ID;
            nmProjInfoCls.AddToLog("TaskParamIdFromObject. Объект не из числа ожидаемых.", false);
            return 0;
        }
        /// <summary>
        /// Returns the 0-based through index. With 3 inputs and 4 outputs, output position 1 maps
        /// to 4 and synthetic position 0 maps to 7. Any other object type gives -1 and a log entry.
        /// </summary>
        private int TaskParamIndexFromObject(object obj)
        {
            if (obj is nmInTaskParamInfo)
                return InParams.IndexOf((nmInTaskParamInfo)obj);
            if (obj is nmOutTaskParamInfo)
                return InParams.Count + OutParams.IndexOf((nmOutTaskParamInfo)obj);
            if (obj is nmSyntheticTaskParamInfo)
                return InParams.Count + OutParams.Count + SyntheticParams.IndexOf((nmSyntheticTaskParamInfo)obj);
            // A file parameter is resolved by passing its ID to Item of InParams or OutParams, and
            // the result is mapped recursively. File parameters of any other type fall through to
            // -1.
            if (obj is nmFileParamInfo)
            {
                var fpi = (nmFileParamInfo)obj;
                if (fpi.Type == nmFileParamType.Input)
                    return TaskParamIndexFromObject(InParams.Item(fpi.ID));
                if (nmFileParamType.Out == fpi.Type)
                    return TaskParamIndexFromObject(OutParams.Item(fpi.ID));
            }
            nmProjInfoCls.AddToLog("TaskParamIndexFromObject. Объект не из числа ожидаемых.", false);
            return -1;
        }
        /// <summary>
        /// Builds one profile from the grid and graph settings of nmProjInfoCls.Default.Task, not
        /// from this task, and replaces the profile list with a list that holds only it. Profile
        /// index 0 becomes current. The last part chooses default axes and radar parameters for the
        /// first two graphs.
        /// </summary>
        public void InitDefaultProfile()
        {
            nmTaskInfo task = nmProjInfoCls.Default.Task;
            _arrResultGUIProfiles = new ArrayList();
            ResultGUIProfile tmpResultGUIProfile = new ResultGUIProfile();
            tmpResultGUIProfile._sProfileUniqueName = nmMUISupport.nmResultCtlDefProfil;
            _iCurResultGUIProfile = _arrResultGUIProfiles.Add(tmpResultGUIProfile);
            tmpResultGUIProfile.Pareto = task.GridSettings.Pareto.CreateCopy();
            tmpResultGUIProfile.ObjImpr = task.GridSettings.ObjImpr.CreateCopy();
            tmpResultGUIProfile.History = task.GridSettings.History.CreateCopy();
            // An iteration index of 0 is replaced with 1.
            tmpResultGUIProfile.CurrentIterIndex = task.GridSettings.CurrentIterIndex == 0 ? 1 : task.GridSettings.CurrentIterIndex;
            tmpResultGUIProfile.CurrentTab = task.GridSettings.CurrentTab;
            tmpResultGUIProfile.CurrentPresentation = task.CurrentPresentation;
            tmpResultGUIProfile.CurrentTracksVisible = task.CurrentTracksVisible;
            tmpResultGUIProfile.CurrentGraphGridSplitPosition = task.CurrentGraphGridSplitPosition;
            tmpResultGUIProfile.icmbObjImprSelectedIndex = task.GridSettings.icmbObjImprSelectedIndex;
            tmpResultGUIProfile.bRefreshAuto = task.GridSettings.bRefreshAuto;
            tmpResultGUIProfile.GraphSettings = task.GraphSettings.GetCopy();

            nmCollection varsIndependentClsProject, objectivesClsProject, constraintsClsProject;
            // The sorted parameters of the active project supply the independent variables,
            // objectives and constraints used for the default axes. The first output, undef2, is
            // not used.
            nmProjInfoCls.ActiveProject.GetSortedParams(
                this, nmProjInfoCls.SortedParamsRetModes.TaskParam,
                out nmCollection undef2,
                out varsIndependentClsProject, out objectivesClsProject, out constraintsClsProject);

            // The filter string is split on '|' and element 1 is taken as the extension list, so
            // the resource must contain at least two non-empty parts.
            HashSet<string> modelSafeExtensions = nmFileHelper.SplitFileExtensionsFilter(
                nmMUISupport.cs_nmProjSettings_ModelSafeFileFilter.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[1]);
            string picExtension = null;
            // picExtension receives the full Destination path of the last matching saved file over
            // all models, not just its extension. A Destination ending in ".png" matches when
            // "*.png" is in the set.
            foreach (nmModelInfo mi in nmProjInfoCls.ActiveProject.Models)
            {
                foreach (nmModelSafeFileInfo f in mi.SafeFiles)
                {
                    if (modelSafeExtensions.Contains("*" + System.IO.Path.GetExtension(f.Destination)))
                        picExtension = f.Destination;
                }

            }

            tmpResultGUIProfile.GraphSettings.ViewMode = 1;

            nmGraphSettings gs0 = tmpResultGUIProfile.GraphSettings.Graps[0];
            nmGraphSettings gs1 = tmpResultGUIProfile.GraphSettings.Graps[1];
            // Both graphs get string data sets. Graph 0 is always an XY plot. Graph 1 shows the
            // saved picture when a matching file exists, and is an XY plot otherwise.
            gs0.DataSetType = gs1.DataSetType = nmGraphDataSetType.gdstString;
            gs0.grType = GraphType.gpXYPlot;
            if (String.IsNullOrEmpty(picExtension))
                gs1.grType = GraphType.gpXYPlot;
            else
            {
                gs1.GraphPicture.PictureFile = picExtension;
                gs1.grType = GraphType.gpPicture;
            }
            // первый график устанавливается по умолчанию со 2-м и 1-м параметром
            if (varsIndependentClsProject.Count > 1)
            {
                // Selector values are through indices plus one. With at least two independent
                // variables, graph 0 plots the second variable on X against the first on Y. Graph
                // 1 gets axes only when it has no picture.
                gs0.m_iCurXParamSelectedIndex = TaskParamIndexFromObject(varsIndependentClsProject.Item(1)) + 1;
                gs0.m_iCurYParamSelectedIndex = TaskParamIndexFromObject(varsIndependentClsProject.Item(0)) + 1;
                if (String.IsNullOrEmpty(picExtension))
                {
                    gs1.m_iCurXParamSelectedIndex = 0;
                    gs1.m_iCurYParamSelectedIndex = TaskParamIndexFromObject(varsIndependentClsProject.Item(0)) + 1;
                }
            }
            else if (1 == varsIndependentClsProject.Count)
            {
                // With one independent variable, X is 0 and Y is that variable plus one. When
                // there is no picture, graph 0 is then set to X 0 and Y 1.
                gs0.m_iCurXParamSelectedIndex = 0;
                gs0.m_iCurYParamSelectedIndex = TaskParamIndexFromObject(varsIndependentClsProject.Item(0)) + 1;
                if (String.IsNullOrEmpty(picExtension))
                {
                    gs0.m_iCurXParamSelectedIndex = 0;
                    gs0.m_iCurYParamSelectedIndex = 1;
                }
            }
            else return;


            // Reached only when at least one independent variable exists. With none, the profile
            // is kept but the radar is not set up.
            InitDefaultRadarSelectedParams(gs0, tmpResultGUIProfile,
                varsIndependentClsProject, objectivesClsProject, constraintsClsProject);
        }
        /// <summary>
        /// Chooses at least three radar axes by priority. All criterion outputs and criterion
        /// synthetic parameters come first, then constraints, plain outputs, plain synthetic
        /// parameters and independent variables until three are reached. Maximized criteria are
        /// also marked with inverse relation. For example, one minimized output, one maximized
        /// synthetic parameter and two constraints give the axes output, synthetic parameter and
        /// first constraint, with the synthetic one inverted.
        /// </summary>
        public void InitDefaultRadarSelectedParams(nmGraphSettings graphSettings, ResultGUIProfile curProfile,
            nmCollection clnVarsIndependent, nmCollection clnObjectives, nmCollection clnConstraints)
        {
            List<int> lIndexes = new List<int>();
            List<int> lIndexesInverseRelation = new List<int>();
            // не обязательно выбирать переменные, позже будет автодополнение списка до 3 параметров (см. ниже)
            // добавление целей (обратные связи)
            foreach (nmOutTaskParamInfo par in OutParams)
            {
                if (nmOutTaskParamType.NonCriteria != par.Type)
                {
                    int iRadarIndex = TaskParamIndexFromObject(par);
                    // The criterion loops add every criterion without a limit of three, so a task
                    // with five criteria gets five axes.
                    lIndexes.Add(iRadarIndex);
                    if (nmOutTaskParamType.Maximized == par.Type)
                        lIndexesInverseRelation.Add(iRadarIndex);
                }
            }
            foreach (nmSyntheticTaskParamInfo par in SyntheticParams)
            {
                if (nmSyntheticTaskParamType.NonCriteria != par.Type)
                {
                    int iRadarIndex = TaskParamIndexFromObject(par);
                    lIndexes.Add(iRadarIndex);
                    if (nmSyntheticTaskParamType.Maximized == par.Type)
                        lIndexesInverseRelation.Add(iRadarIndex);
                }
            }
            // если целей в задаче меньше 3
            if (lIndexes.Count < 3)
            {
                // то кандидаты в оси радара ограничения (первые три подходящие на выбор)
                foreach (object par in clnConstraints)
                {
                    // The constraint and independent variable loops do not test Contains, while
                    // the output and synthetic fill loops skip indices already chosen.
                    int iRadarIndex = TaskParamIndexFromObject(par);
                    lIndexes.Add(iRadarIndex);
                    if (lIndexes.Count >= 3)
                        break;
                }
            }
            // если целей и ограничений в задаче меньше 3
            if (lIndexes.Count < 3)
            {
                // то кандидаты в оси радара обычные выходные (первые три подходящие на выбор)
                foreach (nmOutTaskParamInfo par in OutParams)
                {
                    int iRadarIndex = TaskParamIndexFromObject(par);
                    if (!lIndexes.Contains(iRadarIndex))
                    {
                        lIndexes.Add(iRadarIndex);
                        if (lIndexes.Count >= 3)
                            break;
                    }
                }
            }
            // если целей, ограничений и выходных в задаче меньше 3
            if (lIndexes.Count < 3)
            {
                // то кандидаты в оси радара обычные синтетические (первые три подходящие на выбор)
                foreach (nmSyntheticTaskParamInfo par in SyntheticParams)
                {
                    int iRadarIndex = TaskParamIndexFromObject(par);
                    if (!lIndexes.Contains(iRadarIndex))
                    {
                        lIndexes.Add(iRadarIndex);
                        if (lIndexes.Count >= 3)
                            break;
                    }
                }
            }
            // если целей, ограничений, выходных и синтетических в задаче меньше 3
            if (lIndexes.Count < 3)
            {
                // то кандидаты в оси радара независимые переменные (первые три подходящие на выбор)
                foreach (object par in clnVarsIndependent)
                {
                    int iRadarIndex = TaskParamIndexFromObject(par);
                    lIndexes.Add(iRadarIndex);
                    if (lIndexes.Count >= 3)
                        break;
                }
            }
            // Fewer than three candidates leaves graphSettings unchanged, because InitDefaultRadar
            // is not called.
            if (lIndexes.Count < 3)
                return; // так быть не должно
            // основа визуального интерфейса RadarPlot
            graphSettings.InitDefaultRadar(nmProjInfoCls.ActiveProject, this);
            // доделываем выбор пользователя
            // сначала выбираем оси
            for (int I = 0; I < lIndexes.Count; I++)
            {
                // Each entry is read, changed and written back, so the change reaches the list
                // even if RadarParam is a value type.
                RadarParam rp = graphSettings.RadarParams[lIndexes[I]];
                rp.bUsed = true;
                graphSettings.RadarParams[lIndexes[I]] = rp;
            }
            // потом настраиваем обратные связи
            for (int I = 0; I < lIndexesInverseRelation.Count; I++)
            {
                RadarParam rp = graphSettings.RadarParams[lIndexesInverseRelation[I]];
                rp.bInverseRelation = true;
                graphSettings.RadarParams[lIndexesInverseRelation[I]] = rp;
            }
            // Slot 0 is skipped, because InitDefaultProfile passes graph 0 as graphSettings. Every
            // other graph gets its own new list that holds the same entries.
            for (int I = 1; I < curProfile.GraphSettings.Graps.Length; I++)
            {
                curProfile.GraphSettings.Graps[I].RadarParams = new List<RadarParam>(graphSettings.RadarParams);
            }
        }

        public void ProtocolAddPoint(nmProjInfoCls projInfo, nmCalcProtocolPoint cpp)
        {
            // On the first point, and only if the project setting asks for it, the filter is built
            // from the task's own limits. A null Filter is created first.
            if (0 == CalcProtocol.Count && nmProjInfoCls.Default.Project.Tasks.DefaultInitFiltersFormTask)
            {
                if (Filter == null)
                    Filter = new nmFilter();
                Filter.InitFromTask(this);
            }
            // A default results profile is built when the protocol is empty, no pre-rework copy
            // exists and the profile list is null, or whenever a profile list exists but is empty.
            if ((0 == CalcProtocol.Count && null == projInfo.Tasks.PreReworkModeTaskCopy && null == this._arrResultGUIProfiles)
                || (null != this._arrResultGUIProfiles && this._arrResultGUIProfiles.Count <= 0))
                InitDefaultProfile();
            nmProjInfoCls projInfoActive = nmProjInfoCls.ActiveProject;

            // A point that is not marked fully calculated is re-evaluated once. If it still is
            // not, it is dropped without a log entry, although the filter and profile setup above
            // has already run.
            if (!cpp.Protocol.bFullCalculatedPoint)
            {
                cpp.Protocol.IsFullCalculatedPointUpdate();
                if (!cpp.Protocol.bFullCalculatedPoint) return;
            }

            // The protocol append and the approximation map update happen under one lock on
            // ApproximationMap, so other code that locks the same map never sees one without the
            // other.
            lock (CalcProtocol.ApproximationMap)
            {
                CalcProtocol.Add(cpp);
                projInfoActive.AppendApproximationMapIfNeed(CalcProtocol.ApproximationMap, cpp);
            }

            // The CSV line is reported after the lock is released, so the external report does not
            // hold up writers to the map.
            lornetroExternalManagement.ReportProtocolCurrentAppend(cpp.ToStringCSV(), cpp.CallIndex, projInfo.GetBaseModelPath());
        }

        public bool CheckInitialPoints()
        {
            // Input cells must all be correct. Output cells may also be empty. The first failing
            // point returns false, and a task without initial points returns true.
            foreach (nmTaskInitialPointInfo initPoint in InitialPoints)
            {
                nmRowCheckRetValInfo gridRetVal;
                gridRetVal.In = nmGridRowChecker.GetCellValueStatus(ref initPoint.InParams);
                gridRetVal.Out = nmGridRowChecker.GetCellValueStatus(ref initPoint.OutParams);
                if (gridRetVal.In != nmRowCheckRetVal.rcrvCorrectValue)
                    return false;
                if (gridRetVal.Out != nmRowCheckRetVal.rcrvCorrectValue &&
                    gridRetVal.Out != nmRowCheckRetVal.rcrvEmptyCellValue)
                    return false;
            }
            return true;
        }

        public void CalcMinMaxSet(int iCols, List<int> alRowsIndexesNotFiltered,
            ref double[] dArrMin, ref double[] dArrMax, ref uint[] iArrFilterID)
        {
            // Only the lock is added here; the minimum, maximum and filter id arrays are computed
            // by nmProjInfoHelper.CalcMinMaxSet.
            lock (_lockObject_CalcMinMaxSet)
            {
                nmProjInfoHelper.CalcMinMaxSet(CalcProtocol, Filter, iCols, alRowsIndexesNotFiltered,
                    ref dArrMin, ref dArrMax, ref iArrFilterID);
            }
        }

        /// <summary>
        /// Returns 0 when every protocol point matches the task's parameter counts, including for
        /// an empty protocol. Otherwise it logs and returns the code of the first problem in the
        /// first bad row, from -1 for a null point to -8 for a synthetic length mismatch.
        /// </summary>
        public int CheckProtocolParams()
        {
            for (int I = 0; I < CalcProtocol.Count; I++)
            {
                nmCalcProtocolPoint tmp = CalcProtocol[I];
                if (null == tmp)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: null == cpp (index = {I.ToString()})", false);
                    return -1;
                }
                if (null == tmp.Protocol)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: null == cpp.Protocol (index = {I.ToString()})", false);
                    return -2;
                }
                if (null == tmp.Protocol.InParams)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: null == cpp.Protocol.InParams (index = {I.ToString()})", false);
                    return -3;
                }
                if (null == tmp.Protocol.OutParams)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: null == cpp.Protocol.OutParams (index = {I.ToString()})", false);
                    return -4;
                }
                if (this.InParams.Count != tmp.Protocol.InParams.Length)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: InParams.Count({this.InParams.Count}) != cpp.Protocol.InParams.Length({tmp.Protocol.InParams.Length}) (index = {I})", false);
                    return -5;
                }
                if (this.OutParams.Count != tmp.Protocol.OutParams.Length)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: OutParams.Count({this.OutParams.Count}) != cpp.Protocol.OutParams.Length({tmp.Protocol.OutParams.Length}) (index = {I})", false);
                    return -6;
                }
                // The synthetic array may be null only when the task has no synthetic parameters.
                // When present, its length must match.
                if (this.SyntheticParams.Count > 0 && null == tmp.Protocol.SyntheticParams)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: SyntheticParams.Count({this.SyntheticParams.Count}) > 0 && null == cpp.Protocol.SyntheticParams (index = {I})", false);
                    return -7;
                }
                if (null != tmp.Protocol.SyntheticParams && this.SyntheticParams.Count != tmp.Protocol.SyntheticParams.Length)
                {
                    nmProjInfoCls.AddToLog($"CheckProtocolParams: null != cpp.Protocol.SyntheticParams && SyntheticParams.Count({this.SyntheticParams.Count}) != cpp.Protocol.SyntheticParams.Length({tmp.Protocol.SyntheticParams.Length}) (index = {I})", false);
                    return -8;
                }
            }
            return 0;
        }
    
        /// <summary>
        /// создает карту id строк-суммированных полей (CallIndex) на случай мультистарта
        /// </summary>
        /// <returns>карта полей</returns>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> CreateStringIdAndCallIndexMap()
        {
            // Groups call indices by the string id of each protocol point, in protocol order. Two
            // points with the same id and call indices 4 and 9 give that id the list [4, 9].
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> StringIdAndCallIndexMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>();
            foreach (nmCalcProtocolPoint p in CalcProtocol)
            {
                string stringId = p.Protocol.GetStringId();
                if (!StringIdAndCallIndexMap.ContainsKey(stringId))
                    StringIdAndCallIndexMap.Add(stringId, new System.Collections.Generic.List<int>());
                StringIdAndCallIndexMap[stringId].Add(p.CallIndex);
            }
            return StringIdAndCallIndexMap;
        }
        #region Ограничение параметров
        /// <summary>   Бounds check. </summary>
        /// <param name="objLower">     The lower. </param>
        /// <param name="objUpper">     The upper. </param>
        /// <param name="tpltLimitType">Type of the tplt limit. </param>
        /// <returns>   true if it succeeds, false if it fails. </returns>
        public static bool BoundsCheck(object objLower, object objUpper, nmTaskParamLimitType tpltLimitType)
        {
            // Same check as below, with the error message shown.
            return BoundsCheck(objLower, objUpper, tpltLimitType, true);
        }
        /// <summary>
        /// Проверяет корректность границ (типа "нижняя граница < верхняя граница")
        /// </summary>
        /// <returns>true  - корректны;
        ///   false - некорректны.</returns>
        public static bool BoundsCheck(object objLower, object objUpper, nmTaskParamLimitType tpltLimitType, bool bShowError)
        {
            // проверяем корректность границ (нижняя граница <= верхняя граница)
            bool bTopBorderLessLow = (nmTaskParamLimitType.MinMaxLimited != tpltLimitType ||
                (Convert.ToDouble(objLower) <= Convert.ToDouble(objUpper)));
            if (!bTopBorderLessLow && bShowError)
            {
                nmMessageBox.Show(Form.ActiveForm, nmMUISupport.nmMathParserUIUpperBorderLessLower,
                    nmMUISupport.nmMathParserUIBoundErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return bTopBorderLessLow;
        }
        /// <summary>
        /// Формирует строку, описывающую ограничения на параметр.
        /// например: 1.5<X<2.4
        /// </summary>
        /// <param name="sVarID"></param>
        /// <param name="objLower"></param>
        /// <param name="objUpper"></param>
        /// <param name="tpltLimitType"></param>
        /// <returns>Строка (пример: lower < x < upper) или null, если границы некорректны.</returns>
        public static string BoundsToString(string sVarID, object objLower, object objUpper, nmTaskParamLimitType tpltLimitType, Control wndOwner)
        {
            // A negative limit type gives an empty string. Invalid bounds give null, and the
            // message box appears, because the shorter BoundsCheck overload shows errors.
            if (tpltLimitType < 0)
                return "";
            // проверяем корректность границ
            if (!BoundsCheck(objLower, objUpper, tpltLimitType))
                return null;
            // формируем строку
            string sTmp = "";
            // With "X", 1.5 and 2.4 the result is "1.5<X<2.4" for MinMaxLimited, "1.5<X" for
            // MinLimited, "X<2.4" for MaxLimited and "" for Disabled.
            if (nmTaskParamLimitType.Disabled != tpltLimitType)
            {
                if ((tpltLimitType & nmTaskParamLimitType.MinLimited) != 0)
                    sTmp = Convert.ToString(objLower) + "<";
                sTmp = sTmp + sVarID;
                if ((tpltLimitType & nmTaskParamLimitType.MaxLimited) != 0)
                    sTmp = sTmp + "<" + Convert.ToString(objUpper);

            }
            return sTmp;
        }
        #endregion
        #region ToolTipText
        /// <summary>
        /// A null description gives "" with no line break. A 130-character description with the
        /// default maxLen is cut to 128 characters, trimmed again, and ends with "...". With
        /// needCrLfToEnd the text is prefixed, not suffixed, with CRLF.
        /// </summary>
        private static string TrimParamDesc(string desc, int maxLen = 128, bool needCrLfToEnd = true)
        {
            if (null != desc)
            {
                desc = desc.Trim();
                if (desc.Length > maxLen)
                    desc = desc.Substring(0, maxLen).Trim() + "...";
                if (needCrLfToEnd)
                    desc = "\r\n" + desc;
            }
            else
                desc = "";
            return desc;
        }

        public static string GetParamDesc(nmProjInfoCls projInfo, uint refID, int maxLen = 128, bool needCrLfToEnd = true)
        {
            if (projInfo == null)
                return "";
            // The description is looked up in the project by refID. A missing project gives "".
            return TrimParamDesc(projInfo.IdToFileParamDesc(refID), maxLen, needCrLfToEnd);
        }
        public static string ParamToolTipText(nmProjInfoCls projInfo, nmInTaskParamInfo p, Control wndOwner)
        {
            if (null == projInfo || null == p)
                return "";
            string sTmp = projInfo.GetStringID(p);
            string desc = GetParamDesc(projInfo, p.RefID);
            // Enum inputs show the type and the list of allowed values, and no model name. Other
            // inputs show "id = formula" when dependent, or both bounds as MinMaxLimited.
            if (p.IsEnum)
                return nmEnumHelper.StringFromInTaskParamType(p.Type) + "\r\n" +
                    nmTaskParamInfoHelper.EnumToString(p.dArrEnumVals) + desc;
           // When BoundsToString returns null, string concatenation treats it as empty, so the
           // tooltip still builds.
           return nmEnumHelper.StringFromInTaskParamType(p.Type) + "\r\n" +
                    ((nmInTaskParamType.Dependent == p.Type) ? (sTmp + " = " + p.Formula) : BoundsToString(sTmp, p.LimitBottom, p.LimitTop,
                        nmTaskParamLimitType.MinMaxLimited, wndOwner)) + desc + "\r\n" + projInfo.GetModelNameByID(p.RefID);
        }
        public static string ParamToolTipText(nmProjInfoCls projInfo, nmOutTaskParamInfo p, Control wndOwner)
        {
            if (null == projInfo || null == p)
                return "";
            string sTmp = projInfo.GetStringID(p);
            string desc = GetParamDesc(projInfo, p.RefID);
            // Non-criterion outputs have no type line. A disabled limit shows only the string id.
            // The cast to nmTaskParamLimitType is by numeric value, so the flag values of the two
            // enums must match.
            string resType = p.Type == nmOutTaskParamType.NonCriteria ? "" :
                nmEnumHelper.StringFromOutTaskParamType(p.Type) + "\r\n";
            return resType + ((nmOutTaskParamLimitType.Disabled ==
                        p.LimitType) ? sTmp : BoundsToString(sTmp, p.LimitBottom,
                        p.LimitTop, (nmTaskParamLimitType)p.LimitType, wndOwner)) + desc + "\r\n" + projInfo.GetModelNameByID(p.RefID);
        }
        /// <summary>
        /// Synthetic parameters carry their own StringID and Description, so no project is needed
        /// and no model name is added.
        /// </summary>
        public static string ParamToolTipText(nmSyntheticTaskParamInfo p, Control wndOwner)
        {
            if (null == p)
                return "";
            string sTmp = p.StringID;
            string desc = TrimParamDesc(p.Description);
            string resType = p.Type == nmSyntheticTaskParamType.NonCriteria ? "" :
                nmEnumHelper.StringFromSyntheticTaskParamType(p.Type) + "\r\n";
            return resType + sTmp + " = " + p.Formula + "\r\n" +
                ((nmSyntheticTaskParamLimitType.Disabled == p.LimitType) ? ("") : BoundsToString(sTmp, p.LimitBottom,
                p.LimitTop, (nmTaskParamLimitType)p.LimitType, wndOwner)) + desc;
        }
        /// <summary>
        /// Splits a through index the same way as the other methods. With 3 inputs and 4 outputs,
        /// index 5 gives output 2 and index 8 gives synthetic 1. Indices past all parameters give
        /// "".
        /// </summary>
        public string ParamToolTipText(nmProjInfoCls projInfo, int iThroughParamIndex, Control wndOwner)
        {
            int iCurIndex = iThroughParamIndex;
            if (InParams.Count > iCurIndex)
                return ParamToolTipText(projInfo, InParams.Item(iCurIndex), wndOwner);
            else
            {
                iCurIndex = iThroughParamIndex - InParams.Count;
                if (OutParams.Count > iCurIndex)
                    return ParamToolTipText(projInfo, OutParams.Item(iCurIndex), wndOwner);
                else
                {
                    iCurIndex = iThroughParamIndex - InParams.Count - OutParams.Count;
                    if (SyntheticParams.Count > iCurIndex)
                        return ParamToolTipText(SyntheticParams.Item(iCurIndex), wndOwner);
                }
            }
            return "";
        }
        #endregion
    }
    #endregion
}
