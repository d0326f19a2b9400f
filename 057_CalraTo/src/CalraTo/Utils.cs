using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

///<summary>
///Набор полезных функций
///</summary>
namespace CalraTo {
    public class Utils {
        /// <summary>
        /// Поиск минимального и максимального значений в колонке парметров
        /// </summary>
        /// <param name="list">Матрица параметров</param>
        /// <param name="index">Номер колонки в которой ищем экстремумы</param>
        /// <param name="min">Минимальное значение</param>
        /// <param name="max">Максимальное значение</param>
        public static void CalcMinMax(List<double[]> list, int index, out double min, out double max) {
            min = Double.PositiveInfinity;
            max = Double.NegativeInfinity;
            for (int i = 0; i < list.Count; i++) {
                double d = list[i][index];
                if (d > max) max = d;
                if (d < min) min = d;
            }
        }

        /// <summary>
        /// Поиск экстремумов в массиве чисел типа double
        /// </summary>
        /// <param name="arr">Входной массив</param>
        /// <param name="min">Минимальное значение (выход)</param>
        /// <param name="max">Максимальное значение (выход)</param>
        public static void CalcMinMax(double[] arr, out double min, out double max) {
            // An infinite element is clamped to Double.MaxValue or MinValue, so a finite range is
            // returned whenever the array is non-empty. NaN elements never win a comparison and
            // are ignored; an empty array leaves the infinities in place.
            min = Double.PositiveInfinity;
            max = Double.NegativeInfinity;
            foreach (double itemObject in arr) {
                double d = (double)itemObject;
                if (d > max) {
                    max = d;
                    if (Double.IsPositiveInfinity(max)) {
                        max = Double.MaxValue;
                    }
                }
                if (d < min) {
                    min = d; 
                    if (Double.IsNegativeInfinity(min)) {
                        min = Double.MinValue;
                    }
                }
            }
        }

        /// <summary>
        /// Поиск экстремумов в массиве чисел типа int
        /// </summary>
        /// <param name="arr">Входной массив</param>
        /// <param name="min">Минимальное значение (выход)</param>
        /// <param name="max">Максимальное значение (выход)</param>
        public static void CalcMinMax(int[] arr, out int min, out int max) {
            // Empty array returns min = Int32.MaxValue and max = Int32.MinValue, so min > max
            // marks "no data".
            min = Int32.MaxValue;
            max = Int32.MinValue;
            foreach (int s in arr) {
                if (s > max) max = s;
                if (s < min) min = s;
            }
        }

        /// <summary>
        /// Преобразует массив байт в строку из шестнадцатиричных цифр
        /// </summary>
        /// <param name="arr">Входной массив байт</param>
        /// <returns>Строка из шестнадцатиричных цифр</returns>
        public static string ByteArrayToString(byte[] arr) {
            if (arr == null) return null;
            var sb = new StringBuilder(arr.Length*2);
            foreach (byte b in arr) {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString();
        }

        /// <summary>
        /// An odd-length string makes the last Substring(i, 2) throw; a non-hex pair makes
        /// Convert.ToByte throw FormatException.
        /// </summary>
        public static byte[] StringToByteArray(string hex) {
            if (hex == null) return null;
            int len = hex.Length;
            var arr = new byte[len/2];
            for (int i = 0; i < len; i += 2) {
                arr[i/2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return arr;
        }

        /// <summary>
        /// Список-словарь для хранения значений одного парметра
        /// Ключ - значение параметра. Значение - сущность: список (List) значений, список номеров ключей,из которых
        /// значения были получены, а также само значение ключа.
        /// </summary>
        public class SortedDataListElem {
            public List<int> Indexes;

            public List<double> Values;

            public double KeyValue;

            public SortedDataListElem()
                : this(Double.NaN) {
            }

            public SortedDataListElem(double keyValue)
                : this(keyValue, null, null) {
            }

            public SortedDataListElem(double keyValue, List<int> indexes, List<double> values) {
                KeyValue = keyValue;
                Indexes = indexes == null ? new List<int>() : indexes;
                Values = values == null ? new List<double>() : values;
            }
        }

        /// <summary>
        /// Формирует словарь для хранения значений одного параметра одного ключа
        /// Ключ - входное значение
        /// </summary>
        /// <param name="arrX">Ключ</param>
        /// <param name="arrY">Значение, соответствующее ключу</param>
        /// <param name="arrIndex">Дополнительная индексация данных по X и Y</param>
        public static SortedDictionary<double, SortedDataListElem> PrepareParamData(double[] arrX, double[] arrY, int[] arrIndex = null) {
            var spd = new SortedDictionary<double, SortedDataListElem>();
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = 0; i < arrX.Length; i++) {
                double x = arrX[i];
                if (!spd.ContainsKey(x)) {
                    spd.Add(x, new SortedDataListElem(x));
                }
                SortedDataListElem sdle = spd[x];
                sdle.Values.Add(arrY[i]);
                sdle.Indexes.Add((arrIndex == null ? i : arrIndex[i]));
            }
            return spd;
        }

        /// <summary>
        /// Строит массив усредненных значений входных данных
        /// </summary>
        /// <param name="arrX">Массив значений ключа</param>
        /// <param name="arrY">Массив выходных данных, которые соотвествуют ключу</param>
        /// <returns>Возвращает массив усредненных значений ключа</returns>
        public static SortedDictionary<double, double> PrepareParamDataWithAveraging(double[] arrX, double[] arrY) {
            SortedDictionary<double, SortedDataListElem> spd = PrepareParamData(arrX, arrY, null);
            var sd = new SortedDictionary<double, double>();
            // ReSharper disable once PossibleNullReferenceException
            arrX = spd.Keys.ToArray();
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int i = 0; i < arrX.Length; i++) {
                double x = arrX[i];
                List<double> list = spd[x].Values;
                double y = list[0];
                if (list.Count() < 2) {
                    sd.Add(x, y);
                    continue;
                }
                // ReSharper disable once LoopCanBeConvertedToQuery
                for (int j = 1; j < list.Count(); j++) {
                    y = y + list[j];
                }
                y /= list.Count();
                sd.Add(x, y);
            }
            return sd;
        }

        /// <summary>
        /// Строит список ключей и соответствующие им значения параметров
        /// </summary>
        /// <param name="arrX">Ключи</param>
        /// <param name="arrY">Значение параметра</param>
        /// <returns>Возвращает список значений параметра для соответствующих ключей</returns>
        public static List<SortedDataListElem> PrepareParamDataWithoutAveraging(double[] arrX, double[] arrY, int[] arrIndex) {
            return PrepareParamData(arrX, arrY, arrIndex).Values.ToList();
        }

        /// <summary>
        /// Вычисляет среднее значение в массиве
        /// </summary>
        /// <param name="data">Входной массив</param>
        /// <returns>Среднее значение</returns>
        public static double Average(int[] data) {
            int sum = 0, len;
            len = data.Length;
            foreach (int i in data) {
                sum += i;
            }
            return (double)sum / len;
        }

        /// <summary>
        /// Вычисляет среднее значение в массиве
        /// </summary>
        /// <param name="data">Входной массив</param>
        /// <returns>Среднее значение</returns>
        public static double Average(double[] data) {
            double sum = 0;
            int len;
            len = data.Length;
            foreach (double i in data) {
                sum += i;
            }
            return sum/len;
        }

        /// <summary>
        /// Вычисляет стандартное отклонение
        /// </summary>
        /// <param name="data">входной массив</param>
        /// <returns>Стандартное отклонение</returns>
        public static double StandardDeviation(int[] data) {
            double average = Average(data);
            double sum = 0;
            int len = data.Length;
            foreach (int i in data) {
                sum += Math.Pow(i - average, 2); 
            }
            return Math.Sqrt(sum / len);
        }

        /// <summary>
        /// Вычисляет стандартное отклонение
        /// </summary>
        /// <param name="data">входной массив</param>
        /// <returns>Стандартное отклонение</returns>
        public static double StandardDeviation(double[] data) {
            double average = Average(data);
            double sum = 0;
            int len = data.Length;
            foreach (double i in data) {
                sum += Math.Pow(i - average, 2);
            }
            return Math.Sqrt(sum / len);
        }

        /// <summary>
        /// Вычиляет среднее и стандартное отклонение массива параметров 
        /// </summary>
        /// <param name="paramData">Массив параметров</param>
        /// <param name="average">Среднее (выход)</param>
        /// <param name="deviation">Отклонение (выход)</param>
        public static void CalcAverageAndDiviation(double[] paramData, out double average, out double deviation) {
            average = Average(paramData);
            deviation = StandardDeviation(paramData);
        }

        /// <summary>
        /// Выделение данных из матрицы по номеру столбца
        /// </summary>
        /// <param name="data">
        /// Матрица из которой необходимо выделить данные
        /// Строки - входные параметры
        /// Столбцы - значения ключа, в том количестве, кот. есть на самом деле
        /// </param>
        /// <param name="paramIndex">Номер выделяемого входного параметра</param>
        /// <returns>Возвращает массив - столбец (по строке на каждое значение кл.)</returns>
        public static double[] GetParamData(List<double[]> data, int paramIndex) {
            var res = new double[data.Count];
            for (int i = 0; i < data.Count; i++) {
                res[i] = data[i][paramIndex];
            }
            return res;
        }

        /// <summary>
        /// проверка double
        /// </summary>
        public static double ToDouble(double dbl) {
            return (double)(decimal)dbl; 
        }

        /// <summary>
        /// N values give N-1 absolute differences: {1, 4, 2} gives {3, 2}. A single value gives an
        /// empty array; null or empty gives null.
        /// </summary>
        public static double[] CalcParamSteps(double[] values) {
            if (values ==null || values.Length == 0) return null;
            var result = new double[values.Length-1];
            for (int i = 1; i < values.Length; i++) {
                result[i-1] = ToDouble(Math.Abs(values[i] - values[i-1]));
            }
            return result;
        }

        /// <summary>
        /// Вычисляет шаг для исходных значений ключа
        /// </summary>
        /// <param name="values">Исходные значения ключа</param>
        /// <param name="paramsNumber">Количиство параметров</param>
        /// <param name="sort">Сортировать ли массив перед вычислениями?</param>
        public static List<double[]> CalcSteps(List<double[]> values, int paramsNumber, bool sort = true) {
            var stepValues = new List<double[]>();
            if (values.Count == 0) return stepValues;
            int len = values.Count;
            for (int i = 1; i < len; i++) {
                // ReSharper disable once PossibleNullReferenceException
                stepValues.Add(new double[paramsNumber]);
            }
            var paramData = new List<List<double>>();
            var parData1 = new List<double[]>();
            for (int i = 0; i < paramsNumber; i++) {
                paramData.Add(new List<double>(new double[len]));
                for (int j = 0; j < len; j++) {
                    paramData[i][j] = values[j][i];
                }
                if (sort) paramData[i].Sort();
                parData1.Add(CalcParamSteps(paramData[i].ToArray()));
                for (int j = 0; j < len - 1; j++) {
                    stepValues[j][i] = parData1[i][j];
                }
            }
            return stepValues;
        } 

        /// <summary>
        /// Largest step allowed so that step * rBase stays within limitMax; zero rBase gives 0
        /// rather than dividing by zero.
        /// </summary>
        public static double MaxS(double rBase, double limitMax, int decimals = 15) {
            return rBase == 0 ? 0 : Math.Round(limitMax/rBase, decimals);
        }

        public static double CalcRBaseS(double rBase, double dblSRecommended) {
            return dblSRecommended*rBase;
        }

        /// <summary>
        /// Recommended step = average + k * deviation, rounded to 2 places and capped by limitMax /
        /// rBase. Average 0.5, deviation 0.2, k 2, limitMax 1, rBase 2 gives 0.9, capped to 0.5. A
        /// non-positive cap or result falls back to 1.
        /// </summary>
        public static double CalcSRecommended(double average, double deviation, double limitMax, double rBase, double k) {
            var maxS = MaxS(rBase, limitMax);
            var sRecommended = Math.Round(average + k * deviation, 2);
            if (maxS <= 0 || sRecommended <= 0) {
                sRecommended = 1;
            } else {
                if (sRecommended > maxS) sRecommended = Math.Round(maxS, 2);
            }
            return sRecommended;
        }


        /// <summary>
        /// Вычисляет рекомендованный шаг значений для одного параметра 
        /// </summary>
        public static double CalcSRecommended(int paramIndex, List<double[]> steps,  double rBase, double k, out double average, out double deviation) {
            double[] paramData = GetParamData(steps, paramIndex);
            CalcAverageAndDiviation(paramData, out average, out deviation);
            double min, max;
            CalcMinMax(paramData, out min, out max);
            return CalcSRecommended(average, deviation, max, rBase, k);
        }

        /// <summary>
        /// Переинициализирует шаг для входной матрицы параметров 
        /// </summary>
        public static double[] ReInitS(double rBase, double k, List<double[]> inParamsValues) {
            if (inParamsValues == null || inParamsValues.Count == 0 || inParamsValues[0].Length < 0) return null;
            double average, deviation;
            int inParamsNumber = inParamsValues[0].Length;
            var sRecommendedCalc = new double[inParamsNumber];
            List<double[]> steps = CalcSteps(inParamsValues, inParamsNumber);
            for (int i = 0; i < inParamsNumber; i++) {
                sRecommendedCalc[i] = CalcSRecommended(i, steps, rBase, k, out average, out deviation);
            }
            return sRecommendedCalc;
        }

        /// <summary>
        /// Возвращает в текущем потоке строковый контейнер мантиссы дробных чисел в точном виде:
        /// Поставить точку в качестве разделителя мантиссы.
        /// </summary>
        public static void ResetThreadNumberDecimalSeparator() {
            ResetThreadNumberDecimalSeparator(Thread.CurrentThread);
        }

        /// <summary>
        /// Устанвливает в указанном потоке строковый контейнер мантиссы дробных чисел в точном виде: 
        /// Поставить точку в качестве разделителя мантиссы.
        /// </summary>
        /// <param name="thread">Поток устанвливаемый десятично разделителем</param>
        public static void ResetThreadNumberDecimalSeparator(Thread thread) {
            if (thread.CurrentCulture.NumberFormat.NumberDecimalSeparator == (".")) return;
            // Переставляется десятичный разделитель в числах
            var culture = (CultureInfo)thread.CurrentCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ".";
            thread.CurrentCulture = culture;
        }
        // ReSharper disable once RedundantNameQualifier
        public class Csv {
            /// <summary>
            /// Определение частоты появления колонок и десятичных разделителей.
            /// Разделитель колонок, с наибольшей частотой появления, принимается
            /// за истинный разделитель колонок. Десятичным разделителем может быть либо точка,
            /// либо тот же символ, который максимально часто встречается в строках CSV
            /// </summary>
            /// <param name="lines">Строки исходного файла</param>
            /// <param name="colDelimiters">Возможные разделители колонок</param>
            /// <param name="symbolsFrequencyTotal">Количество разделителей для каждого разделителя колонок</param>
            /// <returns>Возвращает индекс разделителя колонок</returns>
            // ReSharper disable once SuggestBaseTypeForParameter
            private static int CalcSymbolsFrequency(List<string> lines, string colDelimiters, out int[] symbolsFrequencyTotal) {
                var symbols = string.Join("", new[]{colDelimiters}) + ".";
                // ReSharper disable once PossibleNullReferenceException
                symbolsFrequencyTotal = new int[symbols.Length];
                var symbolsFrequency = new List<int[]>();
                var freqCount = new Dictionary<int, int>[symbols.Length];
                foreach (string st in lines) {
                    var symbolsCount = new int[symbols.Length];
                    for (int i = 0; i < symbols.Length; i++) {
                        // Counts every character in a line, whether quoted or not.
                        symbolsCount[i] = st.Count(f => symbols[i] == f);
                        symbolsFrequencyTotal[i] += symbolsCount[i];
                        if (freqCount[i] == null) freqCount[i] = new Dictionary<int, int>();
                        if (symbolsCount[i] >= 1) {
                            if (!freqCount[i].ContainsKey(symbolsCount[i])) {
                                freqCount[i][symbolsCount[i]] = 0;
                            }
                            freqCount[i][symbolsCount[i]]++;
                        }
                    }
                    symbolsFrequency.Add(symbolsCount);
                }
                // The winner is the delimiter with the largest count on any single line, not the
                // most common count. Ties keep the earlier delimiter, and if no delimiter appears,
                // index 0 is returned.
                int countMax = 0, index = 0;
                // The loop stops one short to skip the appended '.' slot.
                for (int i = 0; i < freqCount.Length-1; i++) { //! последний элемент словаря с символом '.' всг-да больше по числу - не берем его
                    var item = freqCount[i] ?? new Dictionary<int, int>();
                    foreach (var keyValuePair in item) {
                        if (keyValuePair.Key > countMax) {
                            countMax = keyValuePair.Key;
                            index = i;
                        }
                    }
                }
                return index;
            }

            private static int CalcSymbolsFrequency(List<string> lines, out int[] symbolsFrequencyTotal) {
                return CalcSymbolsFrequency(lines, Csv.Delimiters.DefaultColumnList, out symbolsFrequencyTotal);
            }

            // ReSharper disable once RedundantNameQualifier
            public class Delimiters {
                public const string DefaultColumnList = ";,\t";
                public const string DefaultDecimalList = ".,";
                public int ColumnIndex = 0;
                public int DecimalIndex = 0;
                public string ColumnList = DefaultColumnList;
                public string DecimalList = DefaultDecimalList;
                public Delimiters(string columnList = DefaultColumnList, string decimalList = DefaultDecimalList) {
                    ColumnList = columnList;
                    DecimalList = decimalList;
                }
                public char Column {
                    get { return ColumnList[ColumnIndex]; }
                }
                public char Decimal {
                    get { return DecimalList[DecimalIndex]; }
                }
            }

            public static void AutodetectDelimiters(List<string> lines, Delimiters delimiters) {
                int[] symbolsFrequencyTotal;
                delimiters.ColumnIndex = CalcSymbolsFrequency(lines, delimiters.ColumnList, out symbolsFrequencyTotal);
                if (',' == delimiters.ColumnList[delimiters.ColumnIndex]) {
                    //Если ',' - разделитлель колонок, то берем '.' в качестве десятичного разделителя 
                    delimiters.DecimalIndex = delimiters.DecimalList.IndexOf('.');
                } else {
                    int columnSeparator = delimiters.ColumnList.IndexOf(',');
                    // The last slot of symbolsFrequencyTotal counts '.'; a tie goes to '.' as the
                    // decimal separator.
                    if (columnSeparator < 0 || symbolsFrequencyTotal[columnSeparator] <= symbolsFrequencyTotal[symbolsFrequencyTotal.Length - 1]) {
                        // ',' встречаются не чаще '.' - берем '.' как десятичный разделитель
                        delimiters.DecimalIndex = delimiters.DecimalList.IndexOf('.');
                    } else {
                        // ',' встречаются чаще '.' - берем ',' как десятичный разделитель
                        delimiters.DecimalIndex = delimiters.DecimalList.IndexOf(',');
                    }
                }
            }

            static private string PrepareCellValue(string[] cells, int cellIndex, char decimalDelimiter) {
                string val = cells[cellIndex];
                if ('.' != decimalDelimiter) {
                    //если в ячейке была точка, а окажется что это разделитель колонок, то будет ошибка
                    if (val.IndexOf('.') >= 0) return null; 
                    val = val.Replace(decimalDelimiter, '.');
                }
                return val;
            }

            public static bool CellToDouble(string[] cells, int cellIndex, char decimalDelimiter, out double dbl) {
                var val = PrepareCellValue(cells, cellIndex, decimalDelimiter);
                if (val == null) {
                    dbl = double.NaN;
                    return false;
                }
                // TryParse uses the current culture, so a separator other than '.' fails unless
                // ResetThreadNumberDecimalSeparator was called.
                return double.TryParse(val, out dbl);
            }

            /// <summary>
            /// A null value from PrepareCellValue makes TryParse return false.
            /// </summary>
            public static bool CellIsDouble(string[] cells, int cellIndex, char decimalDelimiter) {
                double dbl;
                var val = PrepareCellValue(cells, cellIndex, decimalDelimiter);
                return double.TryParse(val, out dbl);
            }
        }

        // ReSharper disable once RedundantNameQualifier
        public class Compressor {
            public enum Type {
                GZip,
                Deflate
            };

            private const Type DefaultCompressorType = Type.GZip;

            public static byte[] Pack(byte[] arr, Type compressorType = DefaultCompressorType) {
                const CompressionMode mode = CompressionMode.Compress;
                using (var memoryStream = new MemoryStream()) {
                    // ReSharper disable once AssignNullToNotNullAttribute
                    using (var source = new MemoryStream(arr))
                    using (Stream ds = compressorType == Type.GZip ? (Stream)new GZipStream(memoryStream, mode) : new DeflateStream(memoryStream, mode)) {
                        // The compressor stream must be disposed before ToArray so its final block
                        // and footer are flushed into memoryStream.
                        source.CopyTo(ds);
                    }
                    byte[] res = memoryStream.ToArray();
                    return res;
                }
            }

            public static byte[] Unpack(byte[] arr, Type compressorType = DefaultCompressorType) {
                const CompressionMode mode = CompressionMode.Decompress;
                using (var memoryStream = new MemoryStream()) {
                    // ReSharper disable once AssignNullToNotNullAttribute
                    using (var source = new MemoryStream(arr))
                    using (Stream ds = compressorType == Type.GZip ? (Stream)new GZipStream(source, mode) : new DeflateStream(source, mode)) {
                        ds.CopyTo(memoryStream);
                    }
                    return memoryStream.ToArray();
                }
            }
        }

        public class CodeCollectorDataManager {
            private class Encoder {
                /// <summary>
                /// Each byte is XORed with mask. When maskPos is inside 0..Length-1, the mask byte
                /// itself is inserted before that index; a position past the end appends it after
                /// the data.
                /// </summary>
                public static byte[] Encode(byte[] arr, byte mask = 0x0F, int maskPos = -1) {
                    var list = new List<byte>();
                    for (int i = 0; i < arr.Length; i++) {
                        if (i == maskPos) list.Add(mask);
                        list.Add((byte)(arr[i] ^ mask));
                    }
                    if (maskPos > arr.Length) list.Add(mask);
                    return list.ToArray();
                }

                /// <summary>
                /// Извлекает маску из массива данных.
                /// Маска всегда должна быть неравна ни одному эл-ту данных
                /// </summary>
                /// <param name="list">Массив данных</param>
                /// <param name="maskPos">Позиция маски в массиве </param>
                /// <returns>Возвращает маску</returns>
                private static byte TakeOutMask(List<byte> list, int maskPos) {
                    //значение маски гарантированно должно отличается от других или отсутствовать в списке данных
                    if (maskPos<0 || list == null || list.Count == 0) throw new Exception("Invalid parameter to DetectMask.");
                    // A position beyond Count is clamped to the last byte; a position equal to
                    // Count would throw when indexing.
                    if (maskPos>list.Count) maskPos = list.Count -1;
                    byte mask = list[maskPos];
                    list.RemoveAt(maskPos);
                    return mask;
                }
                /// <summary>
                /// With the default maskPos of -1 nothing is removed and the given mask is used,
                /// which matches Encode's defaults of 0x0F with no stored mask.
                /// </summary>
                public static byte[] Decode(byte[] arr, int maskPos = -1, byte mask = 0x0F) {
                    var list = new List<byte>(arr);
                    if (maskPos >= 0) mask = TakeOutMask(list, maskPos);
                    for (int i = 0; i < list.Count; i++) {
                        list[i] ^= mask;
                    }
                    return list.ToArray();
                }
            }

            private class Compressor {
                public enum Type {
                    GZip,
                    Deflate
                };

                private const Type DefaultCompressorType = Type.GZip;

                public static byte[] Pack(byte[] arr, Type compressorType = DefaultCompressorType) {
                    const CompressionMode mode = CompressionMode.Compress;
                    using (var memoryStream = new MemoryStream()) {
                        // ReSharper disable once AssignNullToNotNullAttribute
                        using (var source = new MemoryStream(arr))
                        using (Stream ds = compressorType == Type.GZip ? (Stream)new GZipStream(memoryStream, mode) : new DeflateStream(memoryStream, mode)) {
                            source.CopyTo(ds);
                        }
                        byte[] res = memoryStream.ToArray();
                        return res;
                    }
                }

                public static byte[] Unpack(byte[] arr, Type compressorType = DefaultCompressorType) {
                    const CompressionMode mode = CompressionMode.Decompress;
                    using (var memoryStream = new MemoryStream()) {
                        // ReSharper disable once AssignNullToNotNullAttribute
                        using (var source = new MemoryStream(arr))
                        using (Stream ds = compressorType == Type.GZip ? (Stream)new GZipStream(source, mode) : new DeflateStream(source, mode)) {
                            ds.CopyTo(memoryStream);
                        }
                        return memoryStream.ToArray();
                    }
                }
            }

            private class HexConvertor {
                public static string ToString (byte[] arr) {
                    if (arr == null) return null;
                    var sb = new StringBuilder(arr.Length*2);
                    foreach (byte b in arr) {
                        sb.AppendFormat("{0:x2}", b);
                    }
                    return sb.ToString();
                }

                public static byte[] ToByteArray(string hex) {
                    if (hex == null) return null;
                    int len = hex.Length;
                    var arr = new byte[len/2];
                    for (int i = 0; i < len; i += 2) {
                        arr[i/2] = Convert.ToByte(hex.Substring(i, 2), 16);
                    }
                    return arr;
                }
            }

            /// <summary>
            /// Encoding.Default depends on the machine's ANSI code page, so characters outside it
            /// are lost and files must be read on a machine with the same code page. The order is
            /// pack, then XOR, and the Load methods reverse it.
            /// </summary>
            public static void SaveBinary(string file, string data) {
                // ReSharper disable once AssignNullToNotNullAttribute
                File.WriteAllBytes(file, Encoder.Encode(Compressor.Pack(Encoding.Default.GetBytes(data))));
            }

            public static string ToHex(string data) {
                return HexConvertor.ToString(Encoder.Encode(Compressor.Pack(Encoding.Default.GetBytes(data))));
            }

            public static void SaveHexText(string file, string data) {
                // ReSharper disable once AssignNullToNotNullAttribute
                File.WriteAllText(file, ToHex(data));
            }

            /// <summary>
            /// Exact reverse of SaveBinary: XOR, then unpack, then decode with the same code page.
            /// </summary>
            public static string LoadBinary(string file) {
                return Encoding.Default.GetString(Compressor.Unpack(Encoder.Decode(File.ReadAllBytes(file))));
            }

            public static string FromHex(string data) {
                return Encoding.Default.GetString(Compressor.Unpack(Encoder.Decode(HexConvertor.ToByteArray(data))));
            }

            public static string LoadHexText(string file) {
                return FromHex(File.ReadAllText(file));
            }
        }
    }
}
