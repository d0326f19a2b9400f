/*
 * Static helpers for the rest of the program, kept on Utils and its nested classes. The numeric
 * helpers compute per-column minimum and maximum, averages, population standard deviations and
 * steps between consecutive values. ReInitS chains them: rows are cut to their input columns, each
 * column is sorted and differenced, and each column's steps yield one recommended s value. The
 * rounding helpers share FirstSignificantDigitsPosition and a round trip through decimal. Csv
 * guesses column and decimal delimiters from character counts, Compressor wraps GZip and Deflate,
 * and CodeCollectorDataManager turns a string into compressed, XOR-masked bytes or hex and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CalraTo {
  public class Utils {

    /// <summary>
    /// A custom format with 17 optional decimal places, so trailing zeros are dropped: 2.5 prints
    /// as "2.5" and 3.0 as "3". The decimal separator comes from the thread's culture.
    /// </summary>
    public static string SeventeenDecimalFormat = "0.#################";

    /// <summary>
    /// Scans column index of every row, so each row must have more than index elements. An empty
    /// list leaves min at positive infinity and max at negative infinity, and callers such as
    /// CalcLimits receive those values unchanged.
    /// </summary>
    public static void CalcMinMax(List<double[]> list, int index, out double min, out double max) {
      min = double.PositiveInfinity;
      max = double.NegativeInfinity;
      for (int i=0; i<list.Count; i++) {
        double d = list[i][index];
        if (d > max) max = d;
        if (d < min) min = d;
      }
    }

    /// <summary>
    /// An empty array leaves min at positive infinity and max at negative infinity. NaN elements
    /// are skipped because every comparison with NaN is false.
    /// </summary>
    public static void CalcMinMax(double[] arr, out double min, out double max)
    {
      min = double.PositiveInfinity;
      max = double.NegativeInfinity;
      foreach (double d in arr)
      {
        if (d > max)
        {
          max = d;
          // A positive-infinity element is reported as double.MaxValue rather than as infinity.
          if (double.IsPositiveInfinity(max))
          {
            max = double.MaxValue;
          }
        }

        if (d < min)
        {
          min = d;
          if (double.IsNegativeInfinity(min))
          {
            min = double.MaxValue;
          }
        }
      }
    }

    /// <summary>
    /// For an empty array, min comes back as int.MaxValue and max as int.MinValue.
    /// </summary>
    public static void CalcMinMax(int[] arr, out int min, out int max)
    {
      min = int.MaxValue;
      max = int.MinValue;
      foreach (int d in arr)
      {
        if (d > max)
        {
          max = d;
        }

        if (d < min)
        {
          min = d;
        }
      }
    }

    /// <summary>
    /// Writes two lowercase hex digits per byte, so { 0x0A, 0xFF } becomes "0aff"; null input gives
    /// null.
    /// </summary>
    public static string ByteArrayToString(byte[] arr)
    {
      if (arr == null) return null;
      System.Text.StringBuilder sb = new System.Text.StringBuilder(arr.Length * 2);
      foreach (byte b in arr)
        sb.AppendFormat("{0:x2}", b);
      return sb.ToString();
    }

    /// <summary>
    /// Reads the string two characters at a time in base 16. An odd length makes the final
    /// Substring call throw, and a non-hex pair makes Convert.ToByte throw.
    /// </summary>
    public static byte[] StringToByteArray(string hex)
    {
      if (hex == null) return null;
      int NumberChars = hex.Length;
      byte[] bytes = new byte[NumberChars/2];
      for (int i = 0; i < NumberChars; i += 2)
        bytes[i/2] = Convert.ToByte(hex.Substring(i, 2), 16);
      return bytes;
    }

    /// <summary>
    /// One X value together with every Y value that shared it; the same position in Indexes records
    /// where each Y came from.
    /// </summary>
    public class SortedDataListElem
    {
      public List<int> Indexes;
      public List<double> Values;
      public double KeyValue;

      public SortedDataListElem() : this(double.NaN) {}

      public SortedDataListElem(double keyValue) : this(keyValue, null, null) {}

      /// <summary>
      /// Lists passed in are stored by reference, not copied; null lists are replaced with new
      /// empty ones.
      /// </summary>
      public SortedDataListElem(double keyValue, List<int> indexes, List<double> values)
      {
        KeyValue = keyValue;
        Indexes = indexes == null ? new List<int>() : indexes;
        Values = values == null ? new List<double>() : values;
      }
    }

    /// <summary>
    /// Groups Y values by equal X in ascending X order; arrY and arrIndex, if given, must be at
    /// least as long as arrX. Example: X {2, 1, 2} with Y {10, 20, 30} gives key 1 with Values {20}
    /// and Indexes {1}, and key 2 with Values {10, 30} and Indexes {0, 2}. When arrIndex is given,
    /// its entries replace i.
    /// </summary>
    public static SortedDictionary<double, SortedDataListElem> PrepareParamData(double[] arrX, double[] arrY, int[] arrIndex = null) {
      SortedDictionary<double, SortedDataListElem> sd = new SortedDictionary<double, SortedDataListElem>();
      // Сборка
      for (int i = 0; i < arrX.Length; i++) {
        double x = arrX[i];
        // A repeated X reuses the element created for its first occurrence, so its values
        // accumulate.
        if (!sd.ContainsKey(x)) sd.Add(x, new SortedDataListElem(x));
        SortedDataListElem e = sd[x];
        e.Values.Add(arrY[i]);
        e.Indexes.Add(arrIndex == null ? i : arrIndex[i]);
      }
      return sd;
    }

    /// <summary>
    /// Collapses each X to the mean of its Y values; X {2, 1, 2} with Y {10, 20, 30} gives {1: 20,
    /// 2: 20}.
    /// </summary>
    public static SortedDictionary<double, double> PrepareParamDataWithAveraging(double[] arrX, double[] arrY)
    {
      SortedDictionary<double, SortedDataListElem> sd = PrepareParamData(arrX, arrY);
      SortedDictionary<double, double> res = new SortedDictionary<double, double>();

      // Оcредняем
      arrX = sd.Keys.ToArray();
      for (int i = 0; i < arrX.Length; i++)
      {
        double x = arrX[i];
        List<double> arrYY = sd[x].Values;
        double y = arrYY[0];
        if (arrYY.Count() < 2) res.Add(x, y);
        else
        {
          for (int j = 1; j < arrYY.Count(); j++) y += arrYY[j];
          y /= arrYY.Count();
          res.Add(x, y);
        }
      }
      return res;
    }

    /// <summary>
    /// Keeps every Y value and returns one element per distinct X, in ascending X order.
    /// </summary>
    public static List<SortedDataListElem> PrepareParamDataWithoutAveraging(double[] arrX, double[] arrY, int[] arrIndex)
    {
      SortedDictionary<double, SortedDataListElem> sd = PrepareParamData(arrX, arrY, arrIndex);
      return sd.Values.ToList();
    }


#region Статистические функции
//
//=======================================================================
//                       Статистические функции
//=======================================================================
//

    public static double Average(int[] data)
    {
      // Sums as int and divides as double; an empty array gives 0.0 / 0.0, which is NaN.
      int sum = 0;
      int count = data.Length;
      foreach (int d in data) sum += d;
      return (double) sum / (double) count;
    }

    public static double Average(double[] data)
    {
      // As with the int version, an empty array returns NaN.
      double sum = 0;
      int count = data.Length;
      foreach (double d in data) sum += d;
      return (double) sum / count;
    }

    /// <summary>
    /// Population standard deviation: the squared distances from the mean are divided by the count,
    /// not by count - 1. Example {1, 3}: the mean is 2, the squared sum is 2, and 2 / 2 = 1, so the
    /// result is 1. Empty input gives NaN.
    /// </summary>
    public static double StandardDeviation(int[] data) {
      double avg = Average(data);
      double vr = 0;
      int count = data.Length;
      foreach (int d in data) vr += Math.Pow(d - avg, 2);
	    return Math.Sqrt((double) vr / count);
    }

    /// <summary>
    /// Same population formula for doubles: {2, 4, 4, 4, 5, 5, 7, 9} has mean 5 and squared sum 32,
    /// and 32 / 8 = 4, so the result is 2.
    /// </summary>
    public static double StandardDeviation(double[] data)
    {
      double avg = Average(data);
      double vr = 0;
      int count = data.Length;
      foreach (double d in data) vr += Math.Pow(d - avg, 2);
      return Math.Sqrt( (double) vr / count);
    }

    /// <summary>
    /// Makes two passes over the data, and StandardDeviation computes the average again internally.
    /// </summary>
    public static void CalcAverageAndDiviation(double[] paramData,
      out double average, out double deviation)
    {
      average = Average(paramData);
      deviation = StandardDeviation(paramData);
    }

    /// <summary>
    /// Copies one column out of a list of rows; every row must have more than paramIndex elements.
    /// </summary>
    public static double[] GetParamData(List<double[]> data, int paramIndex)
    {
      double[] arr = new double[data.Count];
	    for (int i=0; i<data.Count; i++)
		    arr[i] = data[i][paramIndex];
      return arr;
    }

    /// <summary>
    /// Round trip through decimal, which keeps at most 15 significant digits, so 0.1 + 0.2
    /// (0.30000000000000004) comes back as 0.3. NaN, infinities and values beyond decimal's range
    /// make the cast throw OverflowException.
    /// </summary>
    public static double ToDouble(double dbl) {
      return (double) (decimal) dbl;
    }

    // True for a boxed double, the one value that the callers' (double) unboxing accepts.
    public static bool IsNumber(object obj) {
      return obj is double;
    }

    /// <summary>
    /// Gives up to 17 decimals with trailing zeros dropped, using the current culture's separator.
    /// </summary>
    public static string ToString(double dbl)
    {
      return dbl.ToString(SeventeenDecimalFormat);
    }

    /// <summary>
    /// Returns the 1-based decimal place of the first nonzero fractional digit, or 0 when there is
    /// none to report. Example 0.00123: the loop multiplies by 10 to get 0.0123 and then 0.123 (i
    /// becomes 2, then 3) and stops at 1.23, so it returns 3.
    /// </summary>
    public static int FirstSignificantDigitsPosition(double dbl, int precision = 17, bool evenForOneOrHigher = false, int evenForOneOrHigherLimit = -1, int evenForOneOrHigherMax = 999)
    {
      if (0 == dbl) return 0;
      dbl = Math.Abs(dbl);
      // For values of 1 or more, the fraction is examined only when evenForOneOrHigher is set, the
      // value is not whole and it does not exceed evenForOneOrHigherMax; otherwise the result is
      // 0.
      if (dbl >= 1)
      {
        if (!evenForOneOrHigher || dbl == Math.Round(dbl)) return 0;
        if (evenForOneOrHigher)
        {
          if (evenForOneOrHigherMax < dbl) return 0;
          // The default number of rounding places shrinks as the integer part grows: above 999 it
          // is 0, above 99 it is 1, above 9 it is 2, and otherwise 3. Example 12.05 rounds to 2
          // places and stays 12.05; its fraction 0.05 stays below 1 after one multiply, so the
          // result is 2.
          if (evenForOneOrHigherLimit < 0) evenForOneOrHigherLimit = dbl > 999 ? 0 : dbl > 99 ? 1 : dbl > 9 ? 2 : 3;
          dbl = Math.Round(dbl, evenForOneOrHigherLimit);
        }
      }
      int i = 1;
      // NaN, infinities and values above decimal.MaxValue return 0 here, because the decimal cast
      // below would throw on them.
      if (double.IsNaN(dbl) || double.IsInfinity(dbl) || dbl > (double) decimal.MaxValue) return 0;
      // Trims binary noise to decimal's 15 significant digits before the fraction is taken.
      dbl = (double) (decimal) dbl;
      // Keeps only the fraction; dbl is non-negative at this point, so truncation drops the
      // integer part.
      dbl -= (int) dbl;
      if (0 == dbl) return 0;
      // Each pass shifts one more decimal place to the left, and the loop ends when a nonzero
      // digit reaches the units place.
      while (0 != dbl && (dbl *= 10) < 1)
      {
        // Once more than precision places have been tried, the digit counts as absent and 0 is
        // returned.
        if (i > precision) return 0;
        i++;
      }
      return i;
    }

    /// <summary>
    /// Passes precision 28 and leaves the two limits for values of 1 or more at their defaults of
    /// -1 and 999.
    /// </summary>
    public static int FirstSignificantDigitsPosition(double dbl, bool evenForOneOrHigher)
    {
      return FirstSignificantDigitsPosition(dbl, 28, evenForOneOrHigher);
    }

    /// <summary>
    /// Chooses how many decimals to show. It starts from the first significant fractional position,
    /// raises that so values below forceDecimalsVal show about forceDecimals digits in total, and
    /// caps it at 15. Examples: 12.5 gives digits 0, len 2 and 4 - 2 = 2 decimals; 500 gives 1
    /// decimal; 0.0012 gives digits 3, and since Log10 is about -2.92, len is -1 and 4 + 1 = 5
    /// decimals.
    /// </summary>
    public static int SmartRoundDecimals(double dbl, int forceDecimalsVal = 999, int forceDecimals = 4)
    {
      int digits = FirstSignificantDigitsPosition(dbl, evenForOneOrHigher:false);
      if (forceDecimalsVal > 0 && dbl < forceDecimalsVal)
      {
        // The cast truncates toward zero, so len is the number of integer digits for values of 1
        // or more, is 1 between 0.1 and 1, and is 0 or less below that; the smaller len is, the
        // more decimals are forced.
        int len = (int) Math.Log10(dbl) + 1;
        forceDecimals -= len;
        if (forceDecimals > 0 && forceDecimals > digits)
          digits = forceDecimals;
      }

      // 15 is the largest number of decimals that Math.Round(double, int) accepts.
      if (digits > 15) digits = 15;

      return digits;
    }

    /// <summary>
    /// decimals selects the mode. -1 only trims through decimal; 0 or more rounds to that many
    /// places; -2 or less keeps |decimals| - 2 significant digits, so -5 keeps 3 and turns 12345
    /// into 12300. Every result ends with the decimal round trip.
    /// </summary>
    public static double Round(double dbl, int decimals = -2)
    {
      if (decimals < -1)
      {
        dbl = RoundSignificantDigits(dbl, Math.Abs(decimals) - 2);
      }
      else if (decimals >= 0)
      {
        dbl = Math.Round(dbl, decimals);
      }

      return (double) (decimal) dbl;
    }
    /// <summary>
    /// Rounds the magnitude to the given number of significant digits and restores the sign at the
    /// end.
    /// </summary>
    public static double RoundSignificantDigits(double dbl, int digits = 3)
    {
      bool isNegative = dbl < 0;

      dbl = Math.Abs(dbl);
      if (dbl > 1)
      {
        // len counts the integer digits; when it exceeds digits, rounding happens to the left of
        // the point.
        int len = (int) Math.Log10(dbl) + 1;
        if (len > digits)
        {
          // Example 12345 with 3 digits: len is 5, rP is 100, Round(123.45) is 123, so the result
          // is 12300.
          digits = len - digits;
          if (digits > 15) digits = 15;
          double rP = Math.Pow(10, digits);
          dbl = Math.Round(dbl/rP) * rP;
        }
        else
        {
          // The remaining significant digits go to the fraction: 12.345 with 3 digits has len 2
          // and rounds to 1 place, giving 12.3.
          digits -= len;
          if (digits > 15) digits = 15;
          dbl = Math.Round(dbl, digits);
        }
      }
      else
      {
        // Values up to 1 use the first significant fractional position: 0.0012345 with 3 digits
        // has position 3, so it rounds to 3 + 3 - 1 = 5 places, giving 0.00123.
        int firstSignificantPos = FirstSignificantDigitsPosition(dbl, evenForOneOrHigher:false);
        digits += firstSignificantPos - 1;
        if (digits > 15) digits = 15;
        dbl = Math.Round(dbl, digits);
      }

      if (isNegative) dbl = -dbl;
      return (double) (decimal) dbl;
    }

    public static double[] CalcParamSteps(double[] values)
    {
      if (values == null || values.Length == 0) return null;

      double[] diffs = new double[values.Length - 1];

      for (int i = 1; i < values.Length; i++)
      {
        diffs[i-1] = ToDouble(Math.Abs(values[i] - values[i - 1]));
      }
      
      return diffs;
    }

    /// <summary>
    /// Computes steps per column. Each column is copied out, sorted ascending when sort is true,
    /// and differenced, and the i-th step of every column goes into row i, so the rows no longer
    /// match the input points. Example: rows (1, 5), (3, 2), (2, 9) give columns {1, 2, 3} and {2,
    /// 5, 9}, and the steps are (1, 3) and (1, 4). Every row needs at least paramsNumber values.
    /// </summary>
    public static List<double[]> CalcSteps(List<double[]> values, int paramsNumber, bool sort = true)
    {
      List<double[]> steps = new List<double[]>();

      // No rows give an empty list; a single row also ends with no steps, because the loop below
      // adds none.
      if (values.Count == 0) return steps;

      int valuesCount = values.Count;
      for (int i = 1; i < valuesCount; i++)
        steps.Add(new double[paramsNumber]);

      List<List<double>> valuesColumns = new List<List<double>>();
      List<double[]> valuesColumnsSteps = new List<double[]>();
      for (int inP = 0; inP < paramsNumber; inP++)
      {
        // The list is pre-filled with zeros so the loop can assign by index.
        valuesColumns.Add(new List<double>(new double[valuesCount]));
        for (int t = 0; t < valuesCount; t++)
          valuesColumns[inP][t] = values[t][inP];
        if (sort) valuesColumns[inP].Sort();
        valuesColumnsSteps.Add(CalcParamSteps(valuesColumns[inP].ToArray()));

        for (int i = 0; i < valuesCount - 1; i++)
          steps[i][inP] = valuesColumnsSteps[inP][i];
      }

      return steps;
    }

    /// <summary>
    /// Divides limitMax by rBase and rounds to 15 places; when rBase is 0 the division is skipped
    /// and 0 is returned.
    /// </summary>
    public static double MaxS(double rBase, double limitMax, int decimals = 15)
    {
      if (0 != rBase) return Math.Round(limitMax / rBase, decimals);
      return 0;
    }

    public static double CalcRBaseS(double rBase, double dblSRecommended)
    {
      return dblSRecommended * rBase;
    }

    /// <summary>
    /// s is the average step plus k deviations, rounded to 2 places: average 0.5, deviation 0.2 and
    /// k 2 give 0.9. maxS serves only as a check: when it or s is 0 or less, s becomes 1.
    /// </summary>
    public static double CalcSRecommended(double average, double deviation, double limitMax, double rBase, double k)
    {
      double s = Math.Round(average + k * deviation, 2);
      double maxS = MaxS(rBase, limitMax);

      // Так как в данном контексте растояние не может быть отрицательным, 
      // 1) заменяем маразматическое значение на 1.
      if (maxS <= 0 || s <= 0)
        s = 1;

      return s;
    }

    /// <summary>
    /// Takes column paramIndex of steps, returns its average and deviation through the out
    /// parameters, and passes its largest step as limitMax. With no steps the largest step stays at
    /// negative infinity, so for a positive rBase maxS is negative and s falls back to 1.
    /// </summary>
    public static double CalcSRecommended(int paramIndex, List<double[]> steps, double rBase, double k, out double average, out double deviation)
    {
      double[] rValues = GetParamData(steps, paramIndex);
      CalcAverageAndDiviation(rValues, out average, out deviation);

      double min, max;
      CalcMinMax(rValues, out min, out max);

      return CalcSRecommended(average, deviation, max, rBase, k);
    }

    /// <summary>
    /// Produces one recommended s per input parameter; the number of parameters is taken from the
    /// first row's length. Each s comes from that parameter's sorted steps. Null or empty input
    /// returns null, and every row needs at least as many values as the first.
    /// </summary>
    public static double[] ReInitS(double rBase, double k, List<double[]> inParamsValues) {
      if (inParamsValues == null || inParamsValues.Count == 0 || inParamsValues[0].Length < 0) return null;

      double average, deviation;

      int inParams = inParamsValues[0].Length;

      double[] sValue = new double[inParams];

      List<double[]> steps = CalcSteps(inParamsValues, inParams);
      for (int p=0; p<inParams; p++) {
        sValue[p] = CalcSRecommended(p, steps, rBase, k, out average, out deviation);
      }

      return sValue;
    }

    /// <summary>
    /// Does the same after cutting each row to its first inParams values.
    /// </summary>
    public static double[] ReInitS(List<double[]> data, int inParams, double rBase, double k)
    {
      return ReInitS(rBase, k, GetInParamsValues(data, inParams));
    }

    /// <summary>
    /// Take copies the first inParams values of each row into a new array; rows shorter than
    /// inParams stay shorter.
    /// </summary>
    public static List<double[]> GetInParamsValues(List<double[]> data, int inParams)
    {
      List<double[]> result = new List<double[]>();
      foreach (double[] point in data)
      {
        result.Add(point.Take(inParams).ToArray());
      }

      return result;
    }

    public static void ResetThreadNumberDecimalSeparator()
    {
      System.Threading.Thread thread = System.Threading.Thread.CurrentThread;
      ResetThreadNumberDecimalSeparator(thread);
    }

    /// <summary>
    /// Leaves the thread alone when its separator is already '.'. Otherwise it installs a clone of
    /// the current culture with only the decimal separator changed, and cloning yields a writable
    /// copy separate from the object in use. After that, parsing and formatting on the thread, such
    /// as double.TryParse in CellToDouble and ToString here, use '.'.
    /// </summary>
    public static void ResetThreadNumberDecimalSeparator(System.Threading.Thread thread)
    {
      if ("." == thread.CurrentCulture.NumberFormat.NumberDecimalSeparator)
        return;

      System.Globalization.CultureInfo CurCulture = (System.Globalization.CultureInfo) thread.CurrentCulture.Clone();
      CurCulture.NumberFormat.NumberDecimalSeparator = ".";

      thread.CurrentCulture = CurCulture;
    }

    /// <summary>
    /// Привидение строки к нижнему регистру без учета языковых особенностей
    /// </summary>
    /// <param name="s">Исходная строка</param>
    /// <returns>Строка приведённая к нижнему регистру</returns>
    public static String ToLower(string s)
    {
      if (s == null) return null;

      // Casing follows en-US regardless of the thread's culture.
      return s.ToLower(System.Globalization.CultureInfo.GetCultureInfo("en-US"));
    }
#endregion

    public class Csv
    {
      /// <summary>
      /// Counts each candidate column delimiter and '.' in every line. It returns per-symbol totals
      /// through symbolsFrequencyTotal, with '.' last, and records for each symbol how many lines
      /// contain it a given number of times. The result is the index of the column delimiter with
      /// the highest count in any single line; ties keep the earlier delimiter, and 0 is returned
      /// when none occurs. Example: for lines "1;2;3" and "4,5", ';' reaches 2 in one line and ','
      /// only 1, so the result is 0.
      /// </summary>
      private static int CalcSymbolsFrequency(List<string> lines, string colDelimiters, out int[] symbolsFrequencyTotal)
      {
        // string.Join with a single string returns that string unchanged; the '.' appended at the
        // end lets AutodetectDelimiters compare decimal points with column delimiters.
        string symbols = string.Join(string.Empty, colDelimiters) + ".";
        symbolsFrequencyTotal = new int[symbols.Length];
        List<int[]> symbolsFrequency = new List<int[]>();
        Dictionary<int, int>[] dict = new Dictionary<int, int>[symbols.Length];
        foreach (string line in lines)
        {
          int[] symFreq = new int[symbols.Length];
          for (int i = 0; i < symbols.Length; i++)
          {
            int res = line.Count(f => symbols[i] == f);
            symFreq[i] = res;
            symbolsFrequencyTotal[i] += res;
            if (dict[i] == null) dict[i] = new Dictionary<int, int>();
            if (res >= 1)
            {
              if (!dict[i].ContainsKey(res)) dict[i][res] = 0;
              dict[i][res]++;
            }
          }

          symbolsFrequency.Add(symFreq);
        }

        int max = 0;
        int ind = 0;
        // The loop stops before the last symbol, so '.' can never be chosen as the column
        // delimiter.
        for (int i = 0; i < dict.Length-1; i++)
        {
          foreach (var pair in dict[i] ?? new Dictionary<int, int>())
          {
            if (pair.Key > max)
            {
              max = pair.Key;
              ind = i;
            }
          }
        }

        return ind;
      }

      private static int CalcSymbolsFrequency(List<string> lines, out int[] symbolsFrequancyTotal)
      {
        return CalcSymbolsFrequency(lines, ";,\t", out symbolsFrequancyTotal);
      }

      /// <summary>
      /// Sets both indexes in delimiters. A ',' column delimiter forces '.' as the decimal mark.
      /// Otherwise ',' becomes the decimal mark only if it is among the column candidates and
      /// appears more often in total than '.'. Example line "1;2,5;3;4": ';' appears 3 times
      /// against 1 for ',', so it separates columns, and ',' (1 in total) beats '.' (0), so ','
      /// becomes the decimal mark.
      /// </summary>
      public static void AutodetectDelimiters(List<string> lines, Utils.Csv.Delimiters delimiters)
      {
        int[] symbolsFrequencyTotal;
        delimiters.ColumnIndex = CalcSymbolsFrequency(lines, delimiters.ColumnList, out symbolsFrequencyTotal);
        if (',' == delimiters.ColumnList[delimiters.ColumnIndex]) delimiters.DecimalIndex = delimiters.DecimalList.IndexOf('.');
        else
        {
          // symbolsFrequencyTotal follows ColumnList order with '.' at the end, so the index of
          // ',' in ColumnList also finds its total.
          int delimIndex = delimiters.ColumnList.IndexOf(',');
          delimiters.DecimalIndex = delimIndex >= 0 && symbolsFrequencyTotal[delimIndex] > symbolsFrequencyTotal[symbolsFrequencyTotal.Length - 1]
            ? delimiters.DecimalList.IndexOf(',')
            : delimiters.DecimalList.IndexOf('.');
        }
      }

      /// <summary>
      /// When the decimal mark is not '.', a cell that already contains '.' is rejected with null;
      /// otherwise the mark is replaced with '.'. So with ',' as the mark, "3,5" becomes "3.5" and
      /// "1.234,5" is rejected. cellIndex must be within cells.
      /// </summary>
      private static string PrepareCellValue(string[] cells, int cellIndex, char decimalDelimiter)
      {
        string val = cells[cellIndex];
        if ('.' != decimalDelimiter)
        {
          if (val.IndexOf('.') >= 0) return null;
          val = val.Replace(decimalDelimiter, '.');
        }

        return val;
      }

      /// <summary>
      /// A rejected cell gives false and NaN. Otherwise double.TryParse uses the thread's current
      /// culture, so the '.' produced above is read as a decimal point only where that culture's
      /// separator is '.', which ResetThreadNumberDecimalSeparator sets up.
      /// </summary>
      public static bool CellToDouble(string[] cells, int cellIndex, char decimalDelimiter, out double dbl)
      {
        string val = PrepareCellValue(cells, cellIndex, decimalDelimiter);

        if (val == null)
        {
          dbl = double.NaN;
          return false;
        }
        return double.TryParse(val, out dbl);
      }

      public static bool CellIsDouble(string[] cells, int cellIndex, char decimalDelimiter)
      {
        double dbl;
        // double.TryParse returns false for the null that a rejected cell produces.
        return double.TryParse(PrepareCellValue(cells, cellIndex, decimalDelimiter), out dbl);
      }

      /// <summary>
      /// Holds the candidate characters and the chosen index into each list; Column and Decimal
      /// read the chosen characters and throw if an index falls outside its list.
      /// </summary>
      public class Delimiters
      {
        public const string DefaultColumnList = ";,\t";
        public const string DefaultDecimalList = ".,";
        /// <summary>
        /// With the default lists and no detection, Column is ';' and Decimal is '.'.
        /// </summary>
        public int ColumnIndex = 0;
        public int DecimalIndex = 0;
        public string ColumnList = ";,\t";
        public string DecimalList = ".,";
        public Delimiters(string columnList = ";,\t", string decimalList = ".,")
        {
          ColumnList = columnList;
          DecimalList = decimalList;
        }

        public char Column { get { return ColumnList[ColumnIndex]; } }
        public char Decimal { get { return DecimalList[DecimalIndex]; }}
      }
    }

    /// <summary>
    /// Упаковщик/распаковщик массивов.
    /// </summary>
    public class Compressor
    {
      public enum Type
      {
        GZip = 0,
        Deflate = 1
      }

      private const Type DefaultCompressorType = Type.GZip;

      /// <summary>
      /// Упаковка массива байт
      /// </summary>
      /// <param name="arr">Исходный массив</param>
      /// <param name="compressorType">Тип упаковщика</param>
      /// <returns>Упакованный массив</returns>
      public static byte[] Pack(byte[] arr, Type compressorType = DefaultCompressorType) {
        // The compression stream writes into output, and its final block is flushed only when the
        // using block disposes it, so ToArray must come after that. Disposing also closes output,
        // and MemoryStream.ToArray still works on a closed stream.
        System.IO.Compression.CompressionMode mode = System.IO.Compression.CompressionMode.Compress;
        var output = new System.IO.MemoryStream();

        // Unpack must get the same Type, because GZip data carries a header that raw Deflate data
        // lacks.
        using (var input = new System.IO.MemoryStream(arr))
        using (var stream = compressorType != Type.GZip
          ? (System.IO.Stream)new System.IO.Compression.DeflateStream(output, mode)
          : new System.IO.Compression.GZipStream(output, mode)) input.CopyTo(stream);
        return output.ToArray();
      }

      /// <summary>
      /// Распаковка массива
      /// </summary>
      /// <param name="arr">Упакованный массив</param>
      /// <param name="compressorType">Тип упаковщика</param>
      /// <returns>Распакованный массив</returns>
      public static byte[] Unpack(byte[] arr, Type compressorType = DefaultCompressorType)
      {
        // Reads compressed bytes from input and copies the decompressed result to output; corrupt
        // data, or a Type that does not match the one used by Pack, makes the stream throw.
        System.IO.Compression.CompressionMode mode = System.IO.Compression.CompressionMode.Decompress;
        var output = new System.IO.MemoryStream();

        using (var input = new System.IO.MemoryStream(arr))
        using (var stream = compressorType != Type.GZip
          ? (System.IO.Stream)new System.IO.Compression.DeflateStream(input, mode)
          : new System.IO.Compression.GZipStream(input, mode)) stream.CopyTo(output);
        return output.ToArray();
      }
    }

    /// <summary>
    /// Stores text as Encoding.Default bytes, compressed with GZip and then XOR-masked, either raw
    /// in a file or as lowercase hex; each Load or From method undoes the same steps in reverse
    /// order. Encoding.Default is the system code page on .NET Framework, so text round-trips only
    /// for characters that code page can represent.
    /// </summary>
    public class CodeCollectorDataManager
    {
      public static void SaveBinary(string file, string data)
      {
        // Inside this class, Compressor, Encoder and HexConvertor refer to the private nested
        // classes below, not to Utils.Compressor.
        System.IO.File.WriteAllBytes(file, Encoder.Encode(Compressor.Pack(Encoding.Default.GetBytes(data), Compressor.Type.GZip)));
      }

      public static string ToHex(string data)
      {
        return HexConvertor.ToString(Encoder.Encode(Compressor.Pack(Encoding.Default.GetBytes(data), Compressor.Type.GZip)));
      }

      public static void SaveHexText(string file, string data)
      {
        System.IO.File.WriteAllText(file, ToHex(data));
      }

      public static string LoadBinary(string file)
      {
        // Encoder.Decode is called with its defaults, which match the defaults Encode uses when
        // saving, so the same mask is removed.
        return Encoding.Default.GetString(Compressor.Unpack(Encoder.Decode(System.IO.File.ReadAllBytes(file))));
      }

      public static string FromHex(string data)
      {
        return Encoding.Default.GetString(Compressor.Unpack(Encoder.Decode(HexConvertor.ToByteArray(data))));
      }

      public static string LoadHexText(string file)
      {
        return FromHex(System.IO.File.ReadAllText(file));
      }

      /// <summary>
      /// Упаковщик/распаковщик массивов.
      /// </summary>
      private class Compressor
      {
        public enum Type
        {
          GZip = 0,
          Deflate = 1
        }

        private const Type DefaultCompressorType = Type.GZip;

        /// <summary>
        /// Works like Utils.Compressor.Pack: the packed bytes are read only after disposing the
        /// compression stream has flushed them.
        /// </summary>
        public static byte[] Pack(byte[] arr, Type compressorType = DefaultCompressorType)
        {
          System.IO.Compression.CompressionMode mode = System.IO.Compression.CompressionMode.Compress;
          var packed = new System.IO.MemoryStream();

          using (var source = new System.IO.MemoryStream(arr))
          using (var zip = compressorType != Type.GZip
            ? (System.IO.Stream)new System.IO.Compression.DeflateStream(packed, mode)
            : new System.IO.Compression.GZipStream(packed, mode)) source.CopyTo(zip);
          return packed.ToArray();
        }

        public static byte[] Unpack(byte[] arr, Type compressorType = DefaultCompressorType)
        {
          System.IO.Compression.CompressionMode mode = System.IO.Compression.CompressionMode.Decompress;
          var unpacked = new System.IO.MemoryStream();

          using (var source = new System.IO.MemoryStream(arr))
          using (var zip = compressorType != Type.GZip
            ? (System.IO.Stream)new System.IO.Compression.DeflateStream(source, mode)
            : new System.IO.Compression.GZipStream(source, mode)) zip.CopyTo(unpacked);
          return unpacked.ToArray();
        }
      }

      /// <summary>
      /// Маскировщик/демаскировщик (XOR) массива. 
      /// </summary>
      private class Encoder
      {
        /// <summary>
        /// Кодируем массив XOR на mask
        /// </summary>
        /// <param name="arr">исходный массив</param>
        /// <param name="mask">байт, на который будем маскировать (XOR). Он также будет вставлен за хвост массива для обеспечения обратимости</param>
        /// <returns>Закодированный массив</returns>
        public static byte[] Encode(byte[] arr, byte mask = 0x0F, int maskPos = -1)
        {
          // The mask byte is inserted before element maskPos when maskPos lies from 0 up to length
          // - 1, and appended when maskPos is greater than the length. The default of -1 inserts
          // nothing, so the output has the same length as the input. Example: {0x10, 0x20} with
          // mask 0x0F and maskPos 1 gives {0x1F, 0x0F, 0x2F}.
          List<byte> res = new List<byte>();

          for (int i = 0; i < arr.Length; i++)
          {
            if (i == maskPos) res.Add(mask);
            res.Add((byte) (arr[i] ^ mask));
          }

          if (maskPos > arr.Length) res.Add(mask);

          return res.ToArray();
        }

        /// <summary>
        /// Извлекает байт с индексом maskPos из массива
        /// </summary>
        /// <param name="list">Источник, из которого берётся маска</param>
        /// <param name="maskPos">индекс маски</param>
        /// <returns>Маска, взятая из массива</returns>
        private static byte TakeOutMask(List<byte> list, int maskPos)
        {
          // A position past the end is clamped to the last byte. The byte is removed from the list
          // so that Decode does not unmask it as data.
          if (maskPos < 0 || list == null || list.Count == 0) throw new Exception("Invalid parameter to DetectMask.");
          if (maskPos >= list.Count) maskPos = list.Count - 1;

          byte result = list[maskPos];
          list.RemoveAt(maskPos);
          return result;
        }

        /// <summary>
        /// Демаскируем массив XOR на mask
        /// </summary>
        /// <param name="arr">Массив для демаскирования</param>
        /// <param name="maskPos">индекс маски. Если === -1, значит mask - маска, если !== -1, то маска будет взята из массива, но не менее 0 и не более последнего байта</param>
        /// <param name="mask">байт, на который был замаскирован массив</param>
        /// <returns>Демаскируемый массив</returns>
        public static byte[] Decode(byte[] arr, int maskPos = -1, byte mask = 0x0F)
        {
          // Copies the input, so the caller's array stays untouched. XOR with the same byte
          // restores the data: decoding {0x1F, 0x0F, 0x2F} with maskPos 1 takes out 0x0F and
          // yields {0x10, 0x20}.
          List<byte> output = new List<byte>(arr);
          if (maskPos >= 0)
          {
            mask = TakeOutMask(output, maskPos);
          }

          for (int i = 0; i < output.Count; i++)
          {
            output[i] = ((byte)(output[i] ^ mask));
          }

          return output.ToArray();
        }
      }

      private class HexConvertor
      {
        /// <summary>
        /// Uses the same encoding as Utils.ByteArrayToString, two lowercase hex digits per byte.
        /// </summary>
        public static string ToString(byte[] arr)
        {
          if (arr == null) return null;
          StringBuilder sb = new StringBuilder(arr.Length * 2);
          foreach (byte b in arr)
            sb.AppendFormat("{0:x2}", b);
          return sb.ToString();
        }

        /// <summary>
        /// Parses like Utils.StringToByteArray; an odd length or a non-hex pair throws, so FromHex
        /// fails on malformed text.
        /// </summary>
        public static byte[] ToByteArray(string hex)
        {
          if (hex == null) return null;
          int NumberChars = hex.Length;
          byte[] bytes = new byte[NumberChars/2];
          for (int i = 0; i < NumberChars; i += 2)
            bytes[i/2] = Convert.ToByte(hex.Substring(i, 2), 16);
          return bytes;
        }
      }
    }
  }
}
