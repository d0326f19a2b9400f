/*
 * Keeps integer lists for a Pareto set, where Added and Removed are serialized and Data is not;
 * CreateCopy gives the copy its own new lists.
 */
using System;
using System.Collections.Generic;

namespace nmProjInfo
{
    /// <summary>
    /// Класс для хранения данных об отрисовке множества Парето
    /// </summary>
    [Serializable]
    public class iosoParetoStorage
    {
        public List<int> Added = new List<int>();
        public List<int> Removed = new List<int>();
        [NonSerialized]
        public List<int> Data = new List<int>();

        public iosoParetoStorage CreateCopy()
        {
            iosoParetoStorage result = new iosoParetoStorage();
            result.Removed = new List<int>(Removed);
            result.Added = new List<int>(Added);
            // Data is skipped by serialization, so a deserialized instance can hold null here; the
            // copy then gets an empty list.
            result.Data = Data != null ? new List<int>(Data) : new List<int>();
            return result;
        }
    }
}
