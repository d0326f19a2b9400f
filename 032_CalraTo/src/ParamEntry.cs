using System;
using System.Collections.Generic;
using System.Linq;

namespace CalraTo
{
    public sealed class ParamEntry
    {
        public uint ID { get; set; }
        public UniqueList<string> Names { get; set; }
        public bool UseNames { get; set; }
        public string DefaultName { get; set; }

        public ParamEntry(uint id, UniqueList<string> names, bool useNames, string defaultName = "empty")
        {
            this.ID = id;
            this.Names = names;
            this.UseNames = useNames;
            this.DefaultName = defaultName;
        }

        /// <summary>
        /// Заполняет массив данных с приведением типов к вещественным. Создает словарь с отображениями строковых параметров на их индексы
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<double[]> SetMappingData(List<object[]> data, out Dictionary<int, ParamEntry> map, bool useNames = true, string defaultName = null,
            MapDataModes mode = MapDataModes.Full)
        {
            // The map stays null only for null data or an empty list; the empty case returns an
            // empty list rather than null.
            map = null;
            if (data == null)
                return null;

            var mappedData = new List<double[]>();
            if (data.Count == 0)
                return mappedData;

            // The column count comes from the first row only, so a later row with fewer values
            // throws IndexOutOfRangeException.
            int count = data[0].Length;
            var mappedParams = new List<ParamEntry>();
            Dictionary<int, ParamEntry> dict = new Dictionary<int, ParamEntry>();

            // First Pass
            for (int j = 0; j < count; j++)
            {
                object ti = data[0][j];
                // Only the first row's values pick the categorical columns. A column whose first
                // value is numeric stays numeric, and later strings in it that Convert cannot
                // parse become NaN.
                if (ti is string || ti == null)
                {
                    ParamEntry pe = new ParamEntry((uint)j, new UniqueList<string>(), useNames, defaultName);
                    mappedParams.Add(pe);
                    dict.Add(j, pe);
                }
                else
                    mappedParams.Add(null);
            }

            // The map is assigned before the mode checks, so OnlyDetect and OnlyMap callers still
            // get it even though they receive null rows.
            map = dict;

            if (mode == MapDataModes.OnlyDetect)
                return null;

            // SecondPass
            for (int i = 0; i < data.Count; i++)
            {
                var dblVals = new double[count];
                for (int j = 0; j < count; j++)
                {
                    object oj = data[i][j];
                    ParamEntry pe = mappedParams[j];
                    if (pe != null)
                    {
                        // A null value is stored as a null name, so it gets an index like any
                        // string.
                        string os = oj == null ? null : oj.ToString();
                        pe.Names.Add(os);
                        if (mode != MapDataModes.OnlyMap)
                            dblVals[j] = pe.Names.IndexOf(os);
                    }
                    else if (mode != MapDataModes.OnlyMap)
                    {
                        try
                        {
                            dblVals[j] = Convert.ToDouble(oj);
                        }
                        catch
                        {
                            dblVals[j] = double.NaN;
                        }
                    }
                }
                mappedData.Add(dblVals);
            }

            // OnlyMap has filled every entry's Names at this point, but the caller gets only the
            // map.
            if (mode != MapDataModes.Full)
                return null;

            return mappedData;
        }

        /// <summary>
        /// Конвертиует вещественные данные в объекты (с маппингом)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="map"></param>
        /// <returns></returns>
        public static List<object[]> GetMappingData(List<double[]> data, Dictionary<int, ParamEntry> map)
        {
            if (data == null)
                return null;

            var result = new List<object[]>(data.Count);

            if (data.Count == 0)
                return result;

            int count = data[0].Length;
            ParamEntry[] mappedParams = null;
            // Without a map, or with an empty one, every value is returned as a boxed double
            // unchanged.
            if (map != null && map.Count > 0)
            {
                mappedParams = new ParamEntry[count];
                for (int j = 0; j < count; j++)
                    if (map.TryGetValue(j, out ParamEntry pe) && pe.Names != null)
                        mappedParams[j] = pe;
            }

            for (int i = 0; i < data.Count; i++)
            {
                double[] row = data[i];
                var mappedRow = new object[count];
                if (mappedParams == null)
                {
                    for (int j = 0; j < count; j++)
                        mappedRow[j] = row[j];
                }
                else
                {
                    for (int j = 0; j < count; j++)
                    {
                        ParamEntry pe = mappedParams[j];
                        double v = row[j];
                        if (pe == null)
                            mappedRow[j] = v;                        
                        else
                            mappedRow[j] = GetMappingObj(pe, v);
                    }
                }
                result.Add(mappedRow);
            }
            return result;
        }







        private static object GetMappingObj(ParamEntry pe, double dbl, bool assertIfNotFound = true)
        {
            if (!pe.UseNames)
                return pe.DefaultName;

            // NaN and infinity become -1. Otherwise the value is rounded with Math.Round's default
            // to-even rule, so 1.6 gives 2 and 2.5 gives 2.
            int i = double.IsNaN(dbl) || double.IsInfinity(dbl) ? -1 : (int)Math.Round(dbl);

            // Out-of-range indexes are clamped: -1 gives the first name, and 7 with three names
            // gives index 2. With an empty Names list i becomes -1, so DefaultName is returned.
            if (i < 0 || i >= pe.Names.Count)
                i = i < 0 ? 0 : pe.Names.Count - 1;

            if (i >= 0 && i < pe.Names.Count)
                return pe.Names[i];
            else
                return pe.DefaultName;
        }





        private static double GetMappingVal(ParamEntry pe, object obj, bool assertIfNotFound = true)
        {
            // An entry that does not use names maps every object to 0.
            if (!pe.UseNames)
                return 0;

            string s = obj == null ? null : obj.ToString();
            int i = pe.Names.IndexOf(s);
            if (i < 0)
            {
                // A string not present in Names yields NaN instead of an index.
                return double.NaN;
            }

            return i;
        }





        public object GetMappingObj(double dbl, bool assertIfNotFound = true)
        {
            return GetMappingObj(this, dbl, assertIfNotFound);
        }

        public double GetMappingVal(object obj, bool assertIfNotFound = true)
        {
            return GetMappingVal(this, obj, assertIfNotFound);
        }

        /// <summary>
        /// Full returns the numeric rows, OnlyDetect stops after column detection, and OnlyMap
        /// fills Names but leaves the rows unconverted.
        /// </summary>
        public enum MapDataModes
        {
            Full,

            /// <summary>
            /// Только определение колонок для маппинга без отображения данных
            /// </summary>
            OnlyDetect,

            OnlyMap
        }
    }
}
