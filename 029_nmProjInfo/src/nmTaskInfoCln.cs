/*
 * Holds a project's tasks as an ordered, index-addressed collection with at most one selected
 * task, tracked as an index that is -1 when nothing is selected. Tasks are found by position, ID
 * or name, and removing or clearing items keeps that index on the same task or resets it. Changing
 * the selection marks the project dirty and raises a notification through nmProjInfoCls. Binary
 * serialization goes through the base helper, with two site callbacks that read the private
 * selection index and reset fields that fail to load. The collection can also recalculate the
 * selected task's synthetic parameters in parallel and write every task's Pareto list into one
 * file.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using nmShared;
using System.Collections.Generic;

using nmOptimizerLib;

using iosoLog;

namespace nmProjInfo
{
    /// <summary>
    /// Класс хранения информации о задачах
    /// </summary>
    [Serializable()]
    public class nmTaskInfoCln : nmCollectionBaseSerializable, InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Marks "no selection" for m_iSelected, which otherwise holds a position in the list.
        /// </summary>
        public static int ciInvalidIndex = -1;
        protected int m_iSelected = ciInvalidIndex;

        [NonSerialized]
        public bool DefaultInitFiltersFormTask = true;          // флаг указывает нужно ли инициализировать фильтры адаптера дефолтными значениями указанными в задачи

        public nmTaskInfo PreReworkModeTaskCopy = null;         // копия оригинальной задачи до установки её в режим перерасчет

        [NonSerialized()]
        public bool bFullUpdate = false;

        [NonSerialized()]
        public nmTaskInfo RevogrTransactionTaskCopy = null;     // копия задачи сделанной перед транзакцией в режиме возврата

        public nmTaskInfoCln()
        {
        }

        protected nmTaskInfoCln (SerializationInfo info, StreamingContext context)
            : this ()
        {
            base.Deserialize (this, info, context, this);
        }

        void ISerializable.GetObjectData (SerializationInfo info, StreamingContext context)
        {
            base.Serialize(this, info, context, null);
        }

        bool InmSerializeHelperSite.BeforeOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi)
        {
            // Only non-public fields on deserialization are taken over here; true is then returned
            // for each of them, while m_iSelected is the only one actually read.
            if (nmSerializeDirection.Deserialize != enuDirection || fi.IsPublic) return false;

            try
            {
                switch (fi.Name)
                {
                    case "m_iSelected":
                        // A read failure goes to AfterOperation, which sets the selection back to
                        // -1.
                        m_iSelected = (int)info.GetValue(fi.Name, fi.FieldType);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                ((InmSerializeHelperSite)this).AfterOperation(enuDirection, obj, info, context, fi, e);
            }

            return true;
        }

        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            // Resets only fields whose deserialization threw, so a broken stored copy or index
            // does not keep a half-read value.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e) return false;

            switch (fi.Name)
            {
                case "PreReworkModeTaskCopy":
                    PreReworkModeTaskCopy = null;
                    break;
                case "m_iSelected":
                    m_iSelected = ciInvalidIndex;
                    break;
                default:
                    break;
            }

            return false;
        }
        #region Доступ к задачам по индексу или имени

        public new nmTaskInfo this[int index]
        {
            get
            {
                return (nmTaskInfo)nmListHelper.Item(List, index);
            }
            set
            {
                nmListHelper.Set(List, index, value);
            }
        }

        public nmTaskInfo this[uint uiID]
        {
            get
            {
                // Linear search; the first task with the given ID is returned, and null if none
                // has it.
                for (int i = 0; i<Count; i++)
                {
                    if (uiID == this[i].ID)
                        return this[i];
                }
                return null;
            }
        }

        public nmTaskInfo this[string sName]
        {
            get
            {
                for (int i = 0; i<Count; i++)
                {
                    // The first task whose name matches exactly wins, and null is returned when
                    // none does.
                    if (this[i].Name.Equals(sName))
                        return this[i];
                }
                return null;
            }
        }
        #endregion

        #region List Utils
        public bool Exists(nmTaskInfo task)
        {
            return IndexOf(task) >= 0;
        }

        public bool Exists(uint uiID)
        {
            // Uses the ID indexer, so this costs a linear search.
            return null != this[uiID];
        }

        public int Add (nmTaskInfo nmtiItem)
        {
            return nmListHelper.Add (List, nmtiItem);
        }

        public nmTaskInfo AddNew ()
        {
            // A new task starts as a copy of the active project's shared synchronized task (of the
            // default task when no project is active) when the default project has a task,
            // otherwise as a blank task.
            return this[Add (null==nmProjInfoCls.Default.Task ? new nmTaskInfo () : (nmProjInfoCls.ActiveProject?.SharedSynchronizedTask ?? nmProjInfoCls.Default.Task).CreateCopy (false))];
        }

        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds (List, iIndex);
        }

        public int IndexOf(nmTaskInfo nmtiItem)
        {
            return nmListHelper.IndexOf(List, nmtiItem);
        }

        /// <summary>
        /// Выполняет копирование элементов коллекции в заранее созданный массив.
        /// </summary>
        /// <param name="array">Массив, в который будут скопированы элементы из коллекции</param>
        /// <param name="startIndex">Индекс массива, с которого будут размещаться элементы коллекции</param>
        public void CopyTo(nmTaskInfo[] array, int startIndex)
        {
            // The start index is checked against this collection's count; when it is out of that
            // range nothing is copied.
            if (!CheckBounds(startIndex))
                return;

            List.CopyTo (array, startIndex);
        }

        public nmTaskInfo[] ToArray (int startIndex = 0)
        {
            if (!CheckBounds(startIndex))
                return null;

            // Holds the tasks from startIndex to the end; for example 5 tasks and startIndex 2
            // give an array of 3 with tasks 2, 3 and 4.
            nmTaskInfo[] array = new nmTaskInfo[Count - startIndex];
            for (int i = startIndex; i < Count; i++)
                array[i - startIndex] = this[i];
            return array;
        }
        #endregion

        public int Selected
        {
            get
            {
                return m_iSelected;
            }
            set
            {
                // Setting the current value again does nothing, so no dirty flag and no
                // notification.
                if (value == m_iSelected)
                    return;

                // An out-of-range value clears the selection instead of failing, but the change is
                // still flagged and announced.
                m_iSelected = CheckBounds(value) ? value : ciInvalidIndex;
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.TaskProtocol;
                nmProjInfoCls.RaiseNotify(this, nmProjInfoCls.NotifyCodes.TaskSelectedIndexChanged, null);
            }
        }

        /// <summary>
        /// Пересчитывает группу всех параметров адаптера выбранной задачи
        /// </summary>
        public void RecalcSelectedTaskSyntetics(nmProjInfoCls projInfo)
        {
            if (this.SelectedTask == null)
                return;

            nmTaskInfo task = this.SelectedTask;

            // Очищаем кеш кода выражений
            task._synParamsCache = new ConcurrentDictionary<uint, nmFileParamInfo>();
            task._StringIDIndexCache = new ConcurrentDictionary<string, int>();

            CultureInfo myCI = (CultureInfo)Application.CurrentCulture.Clone();
            // A cloned culture with '.' as decimal separator is set on every worker thread, since
            // Parallel.For runs iterations on pool threads that do not share the caller's culture.
            myCI.NumberFormat.NumberDecimalSeparator = ".";

            int count = task.CalcProtocol.Count;
            System.Threading.Tasks.Parallel.For(0, count, (int i) =>
            {
                Thread.CurrentThread.CurrentCulture = myCI;
                nmCalcProtocolPoint protpoint = task.CalcProtocol[i];
                // Each protocol point is recalculated on its own, so the points may be processed
                // in any order.
                nmTaskParamHelper.CalcTaskSyntheticParamsInPlace(projInfo, task, protpoint.Protocol, false, false, true);
            });
        }

        /// <summary>
        /// Выбранная задача. Геттер / Сеттер
        /// </summary>
        public nmTaskInfo SelectedTask
        {
            get
            {
                return CheckBounds(m_iSelected) ? this[m_iSelected] : null;
            }
            set
            {
                int index = IndexOf(value);
                // A task that is not in the list only logs a message and leaves the selection
                // unchanged.
                if (!CheckBounds(index))
                {
                    nmProjInfoCls.AddToLog("nmTaskInfoCln.SelectedTask.set - сначала надо добавить задачу в список, потом отмечать выбранной в нем.", false);
                    return;
                }
                // Goes through Selected so the dirty flag and notification fire as they do for an
                // index change.
                this.Selected = index;
            }
        }

        public bool SelectedExists
        {
            get
            {
                return CheckBounds(this.Selected);
            }
        }

        public void Remove(nmTaskInfo mntiItem)        // лучше сначала узнать 'индекс', а потом звать RemoveAt
        {
            RemoveAt2(IndexOf(mntiItem));
        }

        public void RemoveAt2(int iIndex)
        {
            // Keeps the selection on the same task; for example with task 3 selected, removing 1
            // moves it to 2, removing 3 clears it, and removing 5 leaves it at 3.
            if (m_iSelected > iIndex)
                --m_iSelected;
            else if (m_iSelected == iIndex)
                m_iSelected = ciInvalidIndex;

            List.RemoveAt(iIndex);
        }

        public void Clear2()
        {
            // Clearing resets the selection too, so it never points past an empty list.
            m_iSelected = ciInvalidIndex;
            List.Clear();
        }

        public int Set(int iIndex, nmTaskInfo nmtiItem)
        {
            return nmListHelper.Set(List, iIndex, nmtiItem);
        }

        /// <summary>
        /// Сохраняет динамические списки Парето всех задач в файл.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="internalProjectVersion"></param>
        /// <param name="currentStorageID"></param>
        public void SaveParetoDynamicLists(string fileName, nmSharedConst.nmVersionConst.InternalVersions internalProjectVersion, string currentStorageID)
        {
            Stream strm = null;

            try
            {
                // An existing file is deleted and rewritten from scratch, and a missing directory
                // is created first.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                string sDir = Path.GetDirectoryName(fileName);
                if (!Directory.Exists(sDir))
                    nmPath.DirectoryCreate(sDir);

                strm = File.Create(fileName);
                BinaryFormatter formatter = new BinaryFormatter();
                // Layout: the project version as an int, then one Pareto list per task in
                // collection order, then the storage ID; no task count is written, so a reader
                // must know how many lists follow.
                formatter.Serialize(strm, (int)internalProjectVersion);

                foreach (nmTaskInfo task in this)
                    iosoParetoList.Save(task.ParetoDynamicList, strm);

                formatter.Serialize(strm, currentStorageID);

            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so a failed save can leave a partial file
                // behind.
                nmProjInfoCls.AddToLog("SaveParetoDynamicLists", e, true);
            }
            finally
            {
                // The stream is closed in every case, including after an exception.
                if (null != strm)
                    strm.Close();
            }
        }

        // Функция для очистки всех результатов
        public void ClearCalcResults()
        {
            // Each task clears its own results, in collection order.
            foreach (nmTaskInfo task in this)
                task.ClearCalcResults();
        }

    }         
}
