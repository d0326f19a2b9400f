/*
 * Keeps, for each optimisation iteration, the set of calculation calls whose results no other
 * normal call in the protocol dominates, and picks a spread-out short list from such a set. Each
 * list element is one iteration's storage, holding the current call numbers plus the ones added
 * and removed relative to the previous iteration. Collect rebuilds an iteration from the previous
 * one's set and that iteration's calls, while AddPoint updates an existing iteration
 * incrementally. Both rely on CheckPoints for dominance and on IsAbnormalPoint, whose cache is
 * shared by parallel checks and is therefore locked. Save and Load use BinaryFormatter, and Load
 * rebuilds every iteration's set from the added and removed deltas.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.IO;
using nmWinControls;
using iosoLog;
using nmShared;

using System.Threading.Tasks;
using System.Linq;

namespace nmProjInfo
{
    /// <summary>
    /// Element at position k describes iteration k + 1, so iterations must be appended in order for
    /// positions and numbers to match.
    /// </summary>
    [Serializable]
    public class iosoParetoList : System.Collections.Generic.List<iosoParetoStorage>
    {
        /// <summary>
        /// Not serialized, so Load reattaches the task after deserialization.
        /// </summary>
        [NonSerialized]
        private nmTaskInfo _task = null;

        /// <summary>
        /// Results of Protocol.IsAbnormal(true) keyed by call number, filled lazily and never
        /// cleared, so each call's state is computed once per list instance.
        /// </summary>
        [NonSerialized]
        private Dictionary<int, nmProtocolPoint.State> _pointAbnormalStatusCache = new Dictionary<int, nmProtocolPoint.State>();

        /// <summary>
        /// Iterations and calls are numbered from 1: iteration i sits at list position i - 1 and
        /// call c at CalcProtocol position c - 1.
        /// </summary>
        public const int cFirstIterNumber = 1;
        public const int cFirstCallNumber = 1;

        internal nmTaskInfo Task
        {
            get { return _task; }
            set { _task = value; }
        }

        public iosoParetoList(nmTaskInfo task)
        {
            this.Task = task;
        }

        /// <summary>
        /// Each iteration's storage is copied through its own CreateCopy and the new list gets the
        /// given task and a fresh, empty abnormal-state cache.
        /// </summary>
        public iosoParetoList CreateCopy(nmTaskInfo task)
        {
            iosoParetoList newParetoList = new iosoParetoList(task);
            foreach (iosoParetoStorage pl in this)
            {
                newParetoList.Add(pl.CreateCopy());
            }
            return newParetoList;
        }

        /// <summary>
        /// Определяет, было ли собрано недоминируемое множество для итерации с заданным номером.
        /// </summary>
        /// <param name="iterationIndex">Номер итерации.</param>
        /// <returns>Признак сбора НДМ для итерации.</returns>
        public bool IterationExists(int iterationIndex)
        {
            // With Count = 3 only iterations 1, 2 and 3 exist; 0 and 4 do not.
            return (iterationIndex >= cFirstIterNumber) && (iterationIndex < (Count + cFirstIterNumber));
        }

        /// <summary>
        /// For an iteration that was never collected, the whole iteration is built by Collect, and
        /// true is returned whatever the result; otherwise the point is merged into the existing
        /// set.
        /// </summary>
        public bool AddPoint(nmCalcProtocolPoint p)
        {
            // Если итерация отсутствует в листе, то необходимо собрать все минимальные точки в ней.
            if (!IterationExists(p.IterationIndex))
            {
                Collect(p.IterationIndex, p.CallIndex);
                return true;
            }
            // Call numbers past the end of the protocol have no CalcProtocol entry to compare
            // against, so they are rejected.
            if (p.CallIndex > _task.CalcProtocol.Count) return false;
            return AddPointInternal(this[p.IterationIndex - cFirstIterNumber], p);
        }

        /// <summary>
        /// Adds p to the set only if no member dominates it, then drops every member that p
        /// dominates. Changes are recorded in Added and Removed so that Load can replay them.
        /// </summary>
        private bool AddPointInternal(iosoParetoStorage paretoList, nmCalcProtocolPoint p)
        {
            if (p.CallIndex > _task.CalcProtocol.Count) return false;
            // Проверка на минимизированность вновь добавляемой точки.
            if (!IsPareto(paretoList.Data, p))
            {
                return false;
            }
            // Если добавляемая точка минимальна, то нужно удалить из массива паретовских точек
            // заведомо лучшие решения.
            for (int i = paretoList.Data.Count - 1; i >= 0; i--)
            {
                int calcIndex = paretoList.Data[i];
                if (calcIndex == p.CallIndex)
                    continue;
                nmCalcProtocolPoint cp1 = _task.CalcProtocol[calcIndex - cFirstCallNumber];
                // CheckPoints(cp1, p) is true when p does not dominate cp1, so such a member
                // stays.
                if (CheckPoints(cp1, p)) continue;

                {
                    paretoList.Data.RemoveAt(i);
                    // A dominated member that entered during this same iteration is simply taken
                    // out of Added; only members inherited from the previous iteration are
                    // recorded in Removed, keeping the deltas minimal.
                    bool shuffleDone = false;
                    for (int j = 0; j < paretoList.Added.Count; j++)
                    {
                        if (calcIndex == paretoList.Added[j])
                        {
                            paretoList.Added.RemoveAt(j);
                            shuffleDone = true;
                            break;
                        }
                    }
                    if (!shuffleDone)
                        paretoList.Removed.Add(calcIndex);
                }
            }
            // The point's own entry was skipped in the loop above, so the new call number goes to
            // the end of both lists.
            paretoList.Added.Add(p.CallIndex);
            paretoList.Data.Add(p.CallIndex);
            return true;
        }

        /// <summary>
        /// Returns false exactly when p2 dominates p1: p2 is at least as good on every compared
        /// criterion and not equal on all. An abnormal p1 always counts as dominated and an
        /// abnormal p2 never dominates.
        /// </summary>
        private bool CheckPoints(nmCalcProtocolPoint p1, nmCalcProtocolPoint p2)
        {
            try
            {
                // Если первая точка ненадежна, то вторая точка не может быть минимизированной ни в коем случае
                if (IsAbnormalPoint(p1) != nmProtocolPoint.State.PointIsNormal)
                    return false;

                // Если вторая точка ненадежна, то первая точка не может быть минимизированной ни в коем случае
                if (IsAbnormalPoint(p2) != nmProtocolPoint.State.PointIsNormal)
                    return true;

                // атрибут выставляется в true только в том случае, если одно из строгих неравенств выполнено хотя бы один раз.
                bool isStrongParetoResult = false;
                // Starts true and stays true only while every compared criterion is equal, so
                // identical points do not dominate each other.
                bool isWeakParetoResult = true;

                // проходим по критериям, которые выбраны как минимизируемые
                for (int i = 0; i < _task.OutParams.Count && !isStrongParetoResult; i++)
                {
                    if (_task.OutParams.Item(i).Type == nmOutTaskParamType.None)
                        continue;

                    // Criterion i of the task matches value i of the point's protocol, so both
                    // lists must share one order.
                    double pp1 = (double)p1.Protocol.OutParams[i];
                    double pp2 = (double)p2.Protocol.OutParams[i];
                    nmOutTaskParamType type = _task.OutParams.Item(i).Type;
                    if (isWeakParetoResult)
                        isWeakParetoResult = pp1 == pp2;
                    if (nmOutTaskParamType.Maximized == type)
                    {
                        // The flag is overwritten for each criterion, but the loop condition stops
                        // at the first criterion where p1 is strictly better, so that true value
                        // is kept.
                        isStrongParetoResult = (pp1 > pp2);
                        continue;
                    }

                    // Minimized example: p1 = 3 and p2 = 5 gives true, meaning p2 cannot dominate
                    // p1.
                    if (nmOutTaskParamType.Minimized == type)
                        isStrongParetoResult = (pp1 < pp2);
                }

                // если строгое неравенство еще не выполнено, то проходим по синтетическим параметрам, с ними поступаем аналогично
                if (!isStrongParetoResult && null != _task.SyntheticParams && _task.SyntheticParams.Count > 0)
                {
                    for (int i = 0; i < _task.SyntheticParams.Count && !isStrongParetoResult; i++)
                    {
                        if (_task.SyntheticParams.Item(i).Type == nmSyntheticTaskParamType.None)
                            continue;

                        double pp1 = (double)p1.Protocol.SyntheticParams[i];
                        double pp2 = (double)p2.Protocol.SyntheticParams[i];
                        if (isWeakParetoResult) 
                            isWeakParetoResult = pp1 == pp2;

                        if (nmSyntheticTaskParamType.Maximized == _task.SyntheticParams.Item(i).Type)
                        {
                            isStrongParetoResult = (pp1 > pp2);
                            continue;
                        }

                        if (nmSyntheticTaskParamType.Minimized == _task.SyntheticParams.Item(i).Type)
                            isStrongParetoResult = (pp1 < pp2);
                    }
                }
                // Example with two minimized criteria: p1 = (4, 2), p2 = (3, 2) gives no strict
                // win and no full equality, so false: p2 dominates p1.
                return isStrongParetoResult || isWeakParetoResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Checks p1 against every other protocol call up to the given iteration, not against a
        /// stored set. This variant is used by Collect when no previous iteration exists.
        /// </summary>
        protected bool IsPareto(int iterationIndex, nmCalcProtocolPoint p1)
        {
            if (p1.IterationIndex > iterationIndex)
                return false;

            // Если p1 - ненадежная точка, то нет смысла далее проверять ее на минимизированность.
            if (IsAbnormalPoint(p1) != nmProtocolPoint.State.PointIsNormal)
                return false;

            // Если параметр попадают под ограничения
            if (!_task.CheckParamValueLimit(p1.Protocol))
                return false;

            bool bRetVal = true;
            foreach (nmCalcProtocolPoint p2 in _task.CalcProtocol)
            {
                if (p1.CallIndex != p2.CallIndex)
                {
                    // The scan stops at the first call of a later iteration, so the protocol is
                    // taken to be ordered by iteration number.
                    if (p2.IterationIndex > iterationIndex)
                        return bRetVal;

                    if (!CheckPoints(p1, p2))
                        return false;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Checks p1 only against the given set of call numbers, comparing in parallel and stopping
        /// at the first member that dominates it.
        /// </summary>
        protected bool IsPareto(List<int> paretoList, nmCalcProtocolPoint p1)
        {
            // Если p1 - ненадежная точка, то нет смысла далее проверять ее на минимизированность.
            if (IsAbnormalPoint(p1) != nmProtocolPoint.State.PointIsNormal)
                return false;
            
            // Если параметр попадают под ограничения
            if (!_task.CheckParamValueLimit(p1.Protocol))
                return false;

            bool bRetVal = true;
            try
            {
                // CheckPoints and IsAbnormalPoint run here on several threads, which is why the
                // abnormal-state cache is locked.
                Parallel.ForEach(paretoList, (i, loop) => 
                {
                    try
                    {
                        int index = i - cFirstCallNumber;
                        // Call numbers outside the protocol are skipped rather than treated as
                        // dominating.
                        if (index >= 0 && _task.CalcProtocol.Count > index)
                        {
                            nmCalcProtocolPoint p2 = _task.CalcProtocol[i - cFirstCallNumber];
                            if (!CheckPoints(p1, p2))
                            {
                                loop.Stop();
                                // Threads only ever write false to the shared flag, so the order
                                // in which they finish does not change the result.
                                bRetVal = false;
                            }
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                });
            }
            catch (Exception ex)
            {
                // A failure is shown in a message box and is not rethrown, so the method then
                // returns whatever the flag held at that moment.
                nmMessageBox.ShowError("Unexpected error. Please, contact with Orbitex Support.\r\nOriginal message: '" + ex.Message + "'");
            }
            return bRetVal;
        }
        /// <summary>
        /// Returns the cached state for the call number, computing and storing it on first use; the
        /// lock covers both the lookup and the insert.
        /// </summary>
        private nmProtocolPoint.State IsAbnormalPoint(nmCalcProtocolPoint p)
        {
            nmProtocolPoint.State state;
            lock (_pointAbnormalStatusCache)
            {
                if (!_pointAbnormalStatusCache.TryGetValue(p.CallIndex, out state))
                {
                    state = p.Protocol.IsAbnormal(true);
                    _pointAbnormalStatusCache.Add(p.CallIndex, state);
                }
            }
            return state;
        }

        /// <summary>
        /// Handlers are not serialized with the list.
        /// </summary>
        [field: NonSerialized]
        public event ParetoListBuildProgress hParetoListBuildProgress = null;

        /// <summary>
        /// Calls the progress handlers with this list and returns their bool result; with no
        /// handler attached, building always continues.
        /// </summary>
        public bool RaiseIsMainVerbEnabled()
        {
            if (hParetoListBuildProgress != null)
                return (bool)nmShared.MTDelegate.Invoke(hParetoListBuildProgress, new object[] { this });
            return true;
        }

        /// <summary>
        /// Rebuilds every iteration found in the protocol, once per iteration, each time from that
        /// iteration's first call. Returns false as soon as the progress handler returns false.
        /// </summary>
        public bool Collect()
        {
            int currentIterNumber = -1;
            foreach (var call in _task.CalcProtocol)
            {
                // Only an increase in iteration number starts a new collection, so calls of an
                // iteration already handled are passed over.
                if (currentIterNumber < call.IterationIndex)
                {
                    Collect(call.IterationIndex, call.CallIndex);
                    currentIterNumber = call.IterationIndex;
                    if (!RaiseIsMainVerbEnabled())
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Метод добавляет номера/индексы вычисления точек НДМ в лист.
        /// </summary>
        /// <param name="iterationIndex">Номер/индекс итерации.</param>
        /// <param name="callIndex">Номер/индекс вычисления.</param>
        public void Collect(int iterationIndex, int callIndex)
        {
            // The loop stops at the first output criterion that is not None; synthetic criteria
            // are searched only if none was found. Without any criterion the iteration is left
            // untouched.
            bool isThereAtLeastOneCriterion = true;
            for (int i = 0; i < _task.OutParams.Count && !(isThereAtLeastOneCriterion = (_task.OutParams.Item(i).Type != nmOutTaskParamType.None)); i++) ;
            if (!isThereAtLeastOneCriterion)
                for (int i = 0; i < _task.SyntheticParams.Count && !(isThereAtLeastOneCriterion = (_task.SyntheticParams.Item(i).Type != nmSyntheticTaskParamType.None)); i++) ;
            if (!isThereAtLeastOneCriterion)
                return;
                        
            // An existing iteration is removed and its rebuilt storage is put back at the same
            // position; a new iteration is appended at the end.
            bool replaceExisting = IterationExists(iterationIndex);
            if(replaceExisting)
                RemoveAt(iterationIndex - cFirstIterNumber);

            iosoParetoStorage paretoList = new iosoParetoStorage();

            int lastIterIndex = iterationIndex - cFirstIterNumber;
            // True for any iteration number from 1 up; the second test can only hold for a number
            // below 1, so the exhaustive branch below runs only for such numbers.
            if (iterationIndex >= cFirstIterNumber || IterationExists(lastIterIndex))
            {
                if ((iterationIndex > cFirstIterNumber) && IterationExists(lastIterIndex))
                {
                    // Seeds the set with the previous iteration's members, so Added and Removed
                    // for this storage describe changes relative to that iteration.
                    paretoList.Data.AddRange(this[lastIterIndex - cFirstIterNumber].Data);
                }
                // Search for calcIndex in _task.CalcProtocol
                int i = callIndex - 1; // Indexing starts from 0
                // Walks back from the given call to the first call of its iteration. Example:
                // positions 0 to 4 in iteration 1 and 5 to 9 in iteration 2, with callIndex 8: i
                // goes 7, 6, 5, then stops at 4 and steps forward to 5. Reaching position 0 starts
                // there.
                for (; i > 0; i--)
                {
                    if (_task.CalcProtocol[i].IterationIndex < iterationIndex)
                    {
                        i++;
                        break;
                    }
                }
                // Merges each call of the iteration in protocol order until the first call of a
                // later iteration.
                for (; i < _task.CalcProtocol.Count; i++)
                {
                    nmCalcProtocolPoint p2 = _task.CalcProtocol[i];
                    if (iterationIndex < p2.IterationIndex)
                        break;
                    AddPointInternal(paretoList, p2);
                }
            }
            else
            {
                // Without a previous set, each call up to the iteration is tested against the
                // whole protocol, and only the survivors are recorded as added.
                foreach (nmCalcProtocolPoint p in _task.CalcProtocol)
                {
                    if (p.IterationIndex > iterationIndex)
                        break;

                    if (IsPareto(iterationIndex, p))
                    {
                        paretoList.Added.Add(p.CallIndex);
                        paretoList.Data.Add(p.CallIndex);
                    }
                }
            }

            if (replaceExisting)
                Insert(iterationIndex - cFirstIterNumber, paretoList);
            else
                Add(paretoList);
        }

        // Класс описания области границ -- используется для классификации множества точек и поиска минимальных ПМ для заданной области границ
        // деление на области происходит по методу перегородок.
        #region private class Sector : List<nmCalcProtocolPoint>

        private class Sector : List<nmCalcProtocolPoint>
        {
            /// <summary>
            /// Grid cell coordinates of the sector, one per criterion.
            /// </summary>
            public int[] Indexes;
            /// <summary>
            /// Число точек, отбираемых из данного сектора.
            /// </summary>
            public int Depth;
            public Sector()
            {
            }
            public Sector(int[] indexes, nmCalcProtocolPoint cpp)
            {
                Indexes = indexes;
                this.Add(cpp);
            }
            public Sector(int[] indexes, List<nmCalcProtocolPoint> cpps)
            {
                Indexes = indexes;
                AddRange(cpps);
            }
        }

        #endregion

        /// <summary>
        /// Класс, предназначенный для сравнения целочисленных массивов.
        /// </summary>
        private class IntegerArrayComparer : IEqualityComparer<int[]>
        {
            /// <summary>
            /// Element-wise equality, so two separately built coordinate arrays address the same
            /// sector in the dictionary.
            /// </summary>
            public bool Equals(int[] arr1, int[] arr2)
            {
                if (arr1 == null && arr2 == null)
                    return true;
                if (arr1 == null && arr2 != null || arr1 != null && arr2 == null)
                    return false;
                if (arr1.Length != arr2.Length)
                    return false;
                for (int i = 0; i < arr1.Length; i++)
                {
                    if (arr1[i] != arr2[i])
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Hash starts with the length and folds in each element as hash * 314159 + element,
            /// with int overflow wrapping; for example [3] gives 1 * 314159 + 3 = 314162.
            /// </summary>
            public int GetHashCode(int[] arr)
            {
                if (arr == null)
                    return -1;
                int p = 314159;
                int hashCode = arr.Length;
                foreach (int index in arr)
                {
                    hashCode = hashCode * p + index;
                }
                return hashCode;
            }
        }

        #region Exe
        /// <summary>
        /// Replaces any existing file, serializes into it and closes it; the returned flag is the
        /// one the stream overload gives.
        /// </summary>
        public static bool Save(iosoParetoList paretoList, string fileName)
        {
            if (File.Exists(fileName))
                File.Delete(fileName);

            Stream fs = File.Create(fileName);
            bool iRetVal = Save(paretoList, fs);
            fs.Close();
            return iRetVal;
        }

        /// <summary>
        /// The task, the abnormal-state cache and the event handlers are excluded from the
        /// serialized data.
        /// </summary>
        public static bool Save(iosoParetoList paretoList, Stream fileStream)
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(fileStream, paretoList);
            return false;
        }

        /// <summary>
        /// Returns null if deserialization or the rebuild fails. The list only works after the task
        /// is attached at the end.
        /// </summary>
        public static iosoParetoList Load(Stream fileStream, nmTaskInfo task)
        {
            iosoParetoList paretoList = null;
            try
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new nmProjInfoCls.ProjFileBinder();
                paretoList = (iosoParetoList)formatter.Deserialize(fileStream);
                // BinaryFormatter does not run field initializers, so the non-serialized cache has
                // to be created here.
                paretoList._pointAbnormalStatusCache = new Dictionary<int, nmProtocolPoint.State>();
            }
            catch (Exception)
            {
                return null;
            }
            try
            {
                // Each iteration's set is its predecessor's set minus Removed plus Added. Example:
                // iteration 1 Added [3, 5]; iteration 2 Removed [3], Added [8] gives [5, 8].
                for (int i = 0; i < paretoList.Count; i++)
                {
                    paretoList[i].Data = new List<int>();
                    if (i > 0)
                    {
                        paretoList[i].Data.AddRange(paretoList[i - 1].Data);
                        List<int> data = paretoList[i].Data;
                        foreach (int t in paretoList[i].Removed)
                        {
                            // Only one occurrence of each removed call number is taken out,
                            // searching from the end.
                            for (int j = data.Count - 1; j >= 0; j--)
                            {
                                if (data[j] == t)
                                {
                                    data.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }
                    paretoList[i].Data.AddRange(paretoList[i].Added);
                }
            }
            catch (Exception)
            {
                return null;
            }
            paretoList.Task = task;
            return paretoList;
        }
        #endregion

        /// <summary>
        /// Linear search of the iteration's set; an iteration that was never collected gives false.
        /// </summary>
        public bool Find(int iterationIndex, int callIndex)
        {
            if (!IterationExists(iterationIndex))
                return false;
            foreach (int t in this[iterationIndex - cFirstIterNumber].Data)
            {
                if (t == callIndex)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns at most n call numbers from one iteration's set, chosen to spread over the
        /// criteria space. Both 0 and 1 select the first stored iteration.
        /// </summary>
        public int[] CollectParetoDynamicShortList(int iterationIndex, int n)
        {
            if (0 == iterationIndex)
                iterationIndex = 1;

            iterationIndex--;
            if (Count <= iterationIndex || iterationIndex < 0)
                return new int[] { };

            List<int> paretoList = this[iterationIndex].Data;
            // A set of n or fewer members is returned whole, without any sector work.
            if (paretoList.Count <= n)
                return paretoList.ToArray();

            HashSet<int> hashResult = new HashSet<int>();
            try
            {
                List<int> criteriaIndexes = GetCriteriaIndexes();

                List<int> arrMinListSrcIndex = new List<int>();
                List<int> arrMaxListSrcIndex = new List<int>();
                double[] arrMin, arrD;
                // Grid and point selection use only the output criteria whose type is not None;
                // synthetic criteria are not considered.
                var sectors = CollectSectors(n, paretoList, criteriaIndexes, out arrMin, out arrD, arrMinListSrcIndex, arrMaxListSrcIndex);
                CollectPoints(n, sectors, criteriaIndexes, arrMin, arrD, hashResult);
            }
            catch (Exception)
            {
            }
            // Any failure ends selection silently, so the result holds whatever was chosen up to
            // that point and may be empty; with n = 0 the grid step divides by zero and the result
            // is empty.
            return hashResult.ToArray();
        }

        /// <summary>
        /// Builds one entry per stored iteration, passing the list position i as the iteration
        /// argument and as the entry's IterationIndex.
        /// </summary>
        public nmParetoPointCln CollectParetoDynamicShortList(int n)
        {
            nmParetoPointCln paretoPointCln = new nmParetoPointCln();
            for (int i = 0; i < Count; i++)
            {
                var iterList = this[i];
                var paretoPoint = paretoPointCln.AddNew();
                paretoPoint.IterationIndex = i;
                paretoPoint.PointIndexes = CollectParetoDynamicShortList(i, n);
            }
            return paretoPointCln;
        }

        /// <summary>
        /// Groups the normal points of listSrc into grid cells spanning each criterion's range. It
        /// starts with n divisions per axis and coarsens the grid until there are at most n
        /// non-empty cells or n attempts have been made. Also returns each axis's minimum and cell
        /// size for use by CollectPoints.
        /// </summary>
        private Dictionary<int[], Sector> CollectSectors(int n, List<int> listSrc, List<int> criteriaIndexes, out double[] arrMin, out double[] arrD,
            List<int> arrMinListSrcIndex = null, List<int> arrMaxListSrcIndex = null)
        {
            arrD = new double[criteriaIndexes.Count];
            arrMin = new double[criteriaIndexes.Count];
            double[] arrMax = new double[criteriaIndexes.Count];

            if (arrMinListSrcIndex == null)
                arrMinListSrcIndex = new List<int>();
            else
                arrMinListSrcIndex.Clear();

            // Filled with zeros so GetMinMaxPoints can assign one entry per criterion by position.
            arrMinListSrcIndex.AddRange(new int[criteriaIndexes.Count]);
            if (arrMaxListSrcIndex == null)
                arrMaxListSrcIndex = new List<int>();
            else
                arrMaxListSrcIndex.Clear();

            arrMaxListSrcIndex.AddRange(new int[criteriaIndexes.Count]);

            // 1. Нормализация
            GetMinMaxPoints(listSrc, criteriaIndexes, arrMin, arrMax, arrMinListSrcIndex, arrMaxListSrcIndex);
            // Number of divisions per axis; each retry lowers it by one, so it goes from n down to
            // 1 and never reaches 0 inside the loop.
            int m = n; //пересчитаем количество перегородок
            int j = 0;
            Dictionary<int[], Sector> sectors = new Dictionary<int[], Sector>(new IntegerArrayComparer());

            do {
                sectors.Clear();
                for (int i = 0; i < arrMin.Length; i++)
                {
                    arrD[i] = (arrMax[i] - arrMin[i]) / m;
                    // A NaN or infinite step, for example from dividing a range by zero divisions,
                    // aborts the whole selection.
                    if (double.IsNaN(arrD[i]) || double.IsInfinity(arrD[i]))
                        throw new Exception("Internal error (CollectSectors).");
                }
                int[] currIndexes = new int[criteriaIndexes.Count];
                foreach (int index in listSrc)
                {
                    nmCalcProtocolPoint cpp = _task.CalcProtocol[index - cFirstCallNumber];
                    if (nmProtocolPoint.State.PointIsNormal != cpp.Protocol.IsAbnormal(true))
                        continue;

                    for (int k = 0; k < criteriaIndexes.Count; k++)
                    {
                        int idx = criteriaIndexes[k];
                        double v = (double)cpp.Protocol.OutParams[idx] - arrMin[k];
                        // Example: range 0 to 10 with m = 5 gives step 2; value 9.9 falls in cell
                        // 4 and value 10 in cell 5, so the top edge forms its own cell. A zero
                        // step puts every point in cell 0.
                        currIndexes[k] = (0 != arrD[k] ? (int)(v / arrD[k]) : 0);
                    }
                    if (!sectors.ContainsKey(currIndexes))
                    {
                        // The key is copied because currIndexes is reused for the next point;
                        // storing it directly would let later points change the key.
                        sectors.Add(currIndexes.ToArray(), new Sector(currIndexes, cpp));
                    }
                    else
                    {
                        sectors[currIndexes].Add(cpp);
                    }
                }
                // If the loop ends by exhausting its attempts, more than n sectors can remain;
                // MeasureImmersionDepth trims them.
                if (sectors.Count <= n) break;
                m--;
                j++;
            } while (j < n);

            return sectors;
        }

        /// <summary>
        /// Decides how many points to take from each sector by giving one slot per round to every
        /// sector that still has more points than the round number, until n slots are handed out.
        /// Sector.Depth receives the count, and the number of rounds used is returned.
        /// </summary>
        private static int MeasureImmersionDepth(int n, Dictionary<int[], Sector> sectors)
        {
            // Предварительная подготовка
            if (sectors.Count > n)
            {
                // Пересобираем сектора и оставляем только n секторов
                Dictionary<int[], Sector> sectorsOld = sectors;
                // Keeps the first n sectors in enumeration order and writes them back into the
                // caller's dictionary, so the caller sees the trimmed set.
                sectors = new Dictionary<int[], Sector>();
                foreach (var pair in sectorsOld)
                {
                    sectors.Add(pair.Key, pair.Value);
                    if (n == sectors.Count)
                        break;
                }
                sectorsOld.Clear();
                foreach (var pair in sectors)
                {
                    sectorsOld.Add(pair.Key, pair.Value);
                }
            }
            // Обработка
            int step = -1;
            int length = 0;
            // Example with n = 5 and sector sizes 1, 3, 4: round 0 gives depths 1, 1, 1 (three
            // slots), round 1 raises the second and third to 2, and five slots stop it at depths
            // 1, 2, 2.
            for (int i = 0; i < 100; i++)
            {
                step++;
                var arrKeys = sectors.Keys.ToList();
                for (int j = 0; j < arrKeys.Count; j++)
                {
                    var key = arrKeys[j];
                    var sector = sectors[key];
                    if (step < sector.Count)
                    {
                        length++;
                        sector.Depth = step + 1;
                        if (length == n)
                            break;
                    }
                }
                if (length >= n)
                    break;
            }
            return step + 1;
        }

        /// <summary>
        /// Fills hashResult with up to n call numbers, taking each sector's Depth points. A sector
        /// that can give everything contributes all its points, a one-point quota takes the point
        /// nearest the cell centre, and a larger quota subdivides the sector and recurses.
        /// </summary>
        private void CollectPoints(int n, Dictionary<int[], Sector> sectors, List<int> criteriaIndexes, double[] arrMin, double[] arrD, HashSet<int> hashResult)
        {
            MeasureImmersionDepth(n, sectors);

            var arrKeys = sectors.Keys.ToList();
            for (int i = 0; i < arrKeys.Count && hashResult.Count < n; i++)
            {
                if (hashResult.Count == n)
                    break;

                var key = arrKeys[i];
                var sector = sectors[key];
                // The sector has no more points than its quota, so all of them are taken.
                if (sector.Depth >= sector.Count)
                {// В секторе должны остаться всегда точки, даже если эти точки содержатся в перегородке
                    foreach (nmCalcProtocolPoint p in sector)
                    {
                        if (!hashResult.Contains(p.CallIndex)) hashResult.Add(p.CallIndex);
                        if (n == hashResult.Count) break;
                    }
                }
                else if (1 == sector.Depth)
                { // В секторе находится одна точка, необходимо определить центр данного сектора
                    // вычисляем координаты центра
                    double[] middle = new double[key.Length];
                    // Centre offset from the axis minimum: with step 2 and cell 1 the centre is (1
                    // + 0.5) * 2 = 3, added to arrMin below.
                    for (int j = 0; j < middle.Length; j++)
                        middle[j] = (key[j] + 0.5) * arrD[j];

                    // находим точку, ближайшую к центру
                    double[] points = new double[sector.Count];
                    double min = int.MaxValue;
                    int index = -1;
                    for (int j = 0; j < sector.Count; j++)
                    {
                        nmCalcProtocolPoint cpp = sector[j];
                        double pp = 0;
                        for (int k = 0; k < criteriaIndexes.Count; k++)
                        {
                            int ind = criteriaIndexes[k];
                            pp += Math.Pow((arrMin[k] + middle[k]) - (double)cpp.Protocol.OutParams[ind], 2);
                        }
                        points[j] = Math.Sqrt(pp);

                        if (min > points[j])
                        {
                            min = points[j];
                            index = j;
                        }
                    }
                    if (!hashResult.Contains(sector[index].CallIndex))
                        hashResult.Add(sector[index].CallIndex);

                    if (n == hashResult.Count)
                        break;
                }
                else
                {
                    // Counts the leading zero grid steps; it reaches arrD.Length only when every
                    // criterion has zero range, so subdividing would gain nothing.
                    int fillGridlinesCount = 0;
                    for (; fillGridlinesCount < arrD.Length; fillGridlinesCount++)
                        if (0 != arrD[fillGridlinesCount])
                            break;

                    // Перегородки не заполнены
                    if (arrD.Length == fillGridlinesCount)
                    {
                        // With no usable grid, the first Depth points of the sector are taken in
                        // stored order.
                        for (int j = 0; j < sector.Depth && j < sector.Count; j++)
                        {
                            nmCalcProtocolPoint cpp = sector[j];
                            if (!hashResult.Contains(cpp.CallIndex))
                                hashResult.Add(cpp.CallIndex);

                            if (n == hashResult.Count)
                                break;
                        }
                    }
                    else
                    {// В секторе больше чем 1 решение, необходимо распределить решения данного сектора по секторам меньшего масштаба
                        List<int> listSrc = new List<int>();
                        foreach (var p in sector)
                            listSrc.Add(p.CallIndex);

                        double[] arrMinSub, arrDSub;
                        HashSet<int> hashResultSub = new HashSet<int>();

                        // The sector's points get their own grid sized by the sector's quota, and
                        // the sub-selection is merged until n is reached.
                        var sectorsSub = CollectSectors(sector.Depth, listSrc, criteriaIndexes, out arrMinSub, out arrDSub);
                        CollectPoints(sector.Depth, sectorsSub, criteriaIndexes, arrMinSub, arrDSub, hashResultSub);
                        foreach (int idx in hashResultSub)
                        {
                            if (!hashResult.Contains(idx))
                                hashResult.Add(idx);

                            if (n == hashResult.Count)
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Positions of the output parameters whose type is not None, in task order.
        /// </summary>
        private List<int> GetCriteriaIndexes()
        {
            List<int> criteriaIndexes = new List<int>();
            for (int i = 0; i < _task.OutParams.Count; i++)
            {
                if (_task.OutParams.Item(i).Type != nmOutTaskParamType.None)
                    criteriaIndexes.Add(i);
            }
            return criteriaIndexes;
        }

        /// <summary>
        /// Adds, while below n, the call numbers of the points at the given positions of listSrc:
        /// first the minimum positions, then the maximum positions.
        /// </summary>
        private static void AddMinMaxPoints(List<int> listSrc, int n, int[] arrMinListSrcIndex, int[] arrMaxListSrcIndex, HashSet<int> hashResult)
        {
            int arrIndex;
            foreach (int j in arrMinListSrcIndex)
            {
                arrIndex = listSrc[j];
                if (!hashResult.Contains(arrIndex) && hashResult.Count < n)
                    hashResult.Add(arrIndex);
            }
            foreach (int j in arrMaxListSrcIndex)
            {
                arrIndex = listSrc[j];
                if (!hashResult.Contains(arrIndex) && hashResult.Count < n)
                    hashResult.Add(arrIndex);
            }
        }

        /// <summary>
        /// Finds each criterion's minimum and maximum over the normal points of listSrc and records
        /// their positions within listSrc, not call numbers. The list's first entry seeds both
        /// values.
        /// </summary>
        private void GetMinMaxPoints(List<int> listSrc, List<int> criteriaIndexes, double[] arrMin, double[] arrMax, List<int> arrMinListSrcIndex, List<int> arrMaxListSrcIndex)
        {
            for (int i = 0; i < listSrc.Count; i++)
            {
                nmCalcProtocolPoint p = _task.CalcProtocol[listSrc[i] - cFirstCallNumber];
                for (int j = 0; j < criteriaIndexes.Count; j++)
                {
                    int k = criteriaIndexes[j];
                    if (nmProtocolPoint.State.PointIsNormal == p.Protocol.IsAbnormal(true))
                    {
                        double val = (double)p.Protocol.OutParams[k];
                        if (arrMin[j] > val || (0 == i))
                        {
                            arrMin[j] = val;
                            arrMinListSrcIndex[j] = i;
                        }
                        if (arrMax[j] < val || (0 == i))
                        {
                            arrMax[j] = val;
                            arrMaxListSrcIndex[j] = i;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as above when the extreme-point positions are not needed.
        /// </summary>
        private void GetMinMaxPoints(List<int> listSrc, List<int> criteriaIndexes, double[] arrMin, double[] arrMax)
        {
            List<int> arrMinListSrcIndex = new List<int>(new int[arrMax.Length]);
            List<int> arrMaxListSrcIndex = new List<int>(new int[arrMax.Length]);
            GetMinMaxPoints(listSrc, criteriaIndexes, arrMin, arrMax, arrMinListSrcIndex, arrMaxListSrcIndex);
        }

        /// <summary>
        /// Returns the criterion position with the largest CalcUniformity value; the first wins a
        /// tie, and -1 is returned when there are no criteria.
        /// </summary>
        private int GetMaxUniformityParamIndex(List<int> listSrc, double[] arrMin, double[] arrMax)
        {
            int maxUniformityParamIndex = -1;
            double maxUniformity = -1;
            for (int i = 0; i < arrMin.Length; i++)
            {
                double uniformity = CalcUniformity(listSrc, i, arrMin[i], arrMax[i]);
                if (uniformity > maxUniformity)
                {
                    maxUniformity = uniformity;
                    maxUniformityParamIndex = i;
                }
            }
            return maxUniformityParamIndex;
        }

        /// <summary>
        /// Splits [min, max] into 20 equal bins and counts values of the given output parameter per
        /// bin. A value equal to max lands in the last bin and out-of-range bins are clamped to 0
        /// or 19.
        /// </summary>
        private double CalcUniformity(List<int> calcIndexes, int outParamIndex, double min, double max)
        {
            int hCount = 20;
            double hD = (max - min) / hCount;
            int[] uniformity = new int[hCount];
            foreach (int index in calcIndexes)
            {
                int n = Math.Abs((int)(((double)_task.CalcProtocol[index - cFirstCallNumber].Protocol.OutParams[outParamIndex] - min) / hD));
                if (n >= uniformity.Length)
                    n = uniformity.Length - 1;
                if (n < 0)
                    n = 0;
                uniformity[n]++;
            }
            // The minimum starts at 1, so it ends as 0 if any bin is empty and 1 otherwise. The
            // result is therefore 0 with an empty bin, or 1 divided by the largest bin count: 40
            // points spread 2 per bin give 0.5.
            double minInVal = 1;
            double maxInVal = 0;
            for (int i = 0; i < uniformity.Length; i++)
            {
                int currVal = uniformity[i];
                if (currVal < minInVal)
                    minInVal = currVal;
                if (currVal > maxInVal)
                    maxInVal = currVal;
            }
            return minInVal / maxInVal;
        }
    }
}
