/*
 * Numeric helpers built around one idea of an abnormal double: NaN, infinity, or a value at or
 * beyond ±1E+25. Values are marked abnormal with NaN, or with 1E+25 for the optimizer. They are
 * checked one at a time or across parameter arrays, and Format shows them as a marker text. The
 * remaining helpers choose decimal counts. They use an axis range and tick count, the first
 * significant fractional digit, or SmartRound. SmartRound combines that digit position with a
 * forced digit count for smaller numbers.
 */
using System;

namespace nmShared
{
  public class nmMathHelper
  {
    /// <summary>
    /// These bounds are public static fields, and ValueIsAbnormal and
    /// GenerateAbnormalValueForOptimizer read their current values.
    /// </summary>
    public static double ciOptimizerAbnormalNegative = -1E+25;
    public static double ciOptimizerAbnormalPositive = 1E+25;
    private static char[] _chrTrimSymbols = new char[2]
    {
      '.',
      '0'
    };

    public static bool ValueIsAbnormal(double dData)
    {
      // The lower bound is strict and the upper bound inclusive, so -1E+25 and 1E+25 are both
      // abnormal.
      if (!double.IsInfinity(dData) && !double.IsNaN(dData) && dData > nmMathHelper.ciOptimizerAbnormalNegative)
        return dData >= nmMathHelper.ciOptimizerAbnormalPositive;
      return true;
    }

    public static double GenerateAbnormalValue()
    {
      return double.NaN;
    }

    /// <summary>
    /// Returns the upper bound itself, which ValueIsAbnormal treats as abnormal.
    /// </summary>
    public static double GenerateAbnormalValueForOptimizer()
    {
      return nmMathHelper.ciOptimizerAbnormalPositive;
    }

    public static void GenerateAbnormalValue(ref double[] arr)
    {
      if (arr == null)
        return;
      for (int index = 0; index < arr.Length; ++index)
        arr[index] = nmMathHelper.GenerateAbnormalValue();
    }

    public static void GenerateAbnormalValue(ref object[] arr)
    {
      if (arr == null)
        return;
      for (int index = 0; index < arr.Length; ++index)
        arr[index] = nmMathHelper.GenerateAbnormalValue();
    }

    /// <summary>
    /// Returns true if any entry is abnormal or cannot be made into a double. A null array returns
    /// isTask. A null entry returns false at once when isTask is set and is skipped otherwise.
    /// </summary>
    public static bool isAbnormalParams(Array arrParams, bool isTask)
    {
      if (arrParams == null)
        return isTask;
      for (int index = 0; index < arrParams.Length; ++index)
      {
        object paramValue = arrParams.GetValue(index);
        if (paramValue == null)
        {
          if (isTask)
            return false;
        }
        else
        {
          double d;
          if (paramValue is double)
          {
            d = (double) paramValue;
          }
          else
          {
            SharedLog.AddToLogAssertIf("nmMathHelper.ParamsAreNotAbnormal. Значение должно быть double. Дальше будет попытка конвертировать: " + paramValue?.ToString(), true);
            try
            {
              object convertedValue;
              arrParams.SetValue(convertedValue = (object) Convert.ToDouble(paramValue), index);
              d = (double) convertedValue;
            }
            catch (Exception ex)
            {
              SharedLog.AddToLog("nmMathHelper.ParamsAreNotAbnormal. Конвертация не удалась", ex, true);
              return true;
            }
          }
          if (nmMathHelper.ValueIsAbnormal(d))
            return true;
        }
      }
      return false;
    }

    public static string getValueFormat(double range, int markingCount)
    {
      // For example, range 5 with 10 marks gives "F2".
      return "F" + nmMathHelper.CalculateDigitAfterThePointCount(range, markingCount).ToString();
    }

    /// <summary>
    /// Chooses the formatting by runtime type code. Null gives null, and abnormal doubles give
    /// sAbnormalPoint. Single-line strings that parse as a number or a date are formatted again
    /// through that branch.
    /// </summary>
    public static string Format(object objData, string sFormat, string sAbnormalPoint = "ERROR!")
    {
      if (sFormat == null)
        sFormat = "";
      switch (Convert.GetTypeCode(objData))
      {
        case TypeCode.Empty:
          return (string) null;
        case TypeCode.Object:
          return objData.ToString();
        case TypeCode.Boolean:
          return ((bool) objData).ToString();
        case TypeCode.Char:
          return ((char) objData).ToString();
        case TypeCode.SByte:
          return ((sbyte) objData).ToString(sFormat);
        case TypeCode.Byte:
          return ((byte) objData).ToString(sFormat);
        case TypeCode.Int16:
          return ((short) objData).ToString(sFormat);
        case TypeCode.UInt16:
          return ((ushort) objData).ToString(sFormat);
        case TypeCode.Int32:
          return ((int) objData).ToString(sFormat);
        case TypeCode.UInt32:
          return ((uint) objData).ToString(sFormat);
        case TypeCode.Int64:
          return ((long) objData).ToString(sFormat);
        case TypeCode.UInt64:
          return ((ulong) objData).ToString(sFormat);
        case TypeCode.Single:
          return ((float) objData).ToString(sFormat);
        case TypeCode.Double:
          if (nmMathHelper.ValueIsAbnormal((double) objData))
            return sAbnormalPoint;
          // "D" is not valid for a double, so the value is rounded to an int first. For example,
          // 2.5 gives "2" because Math.Round rounds half to even.
          if (sFormat.ToUpper() == "D")
            return ((int) Math.Round((double) objData)).ToString(sFormat);
          return ((double) objData).ToString(sFormat);
        case TypeCode.Decimal:
          return ((Decimal) objData).ToString(sFormat);
        case TypeCode.DateTime:
          return ((DateTime) objData).ToString(sFormat);
        case TypeCode.String:
          string s = (string) objData;
          // Empty or multi-line text is returned unchanged.
          if (s == null || s.Length == 0 || (s.IndexOf('\n') >= 0 || s.IndexOf('\r') >= 0))
            return s;
          double parsedDouble;
          // Parsing uses the current culture. The number test runs before the date test, so text
          // that parses as both is formatted as a number.
          if (double.TryParse(s, out parsedDouble))
            return nmMathHelper.Format((object) Convert.ToDouble(objData), sFormat, sAbnormalPoint);
          DateTime parsedDate;
          if (DateTime.TryParse(s, out parsedDate))
            return nmMathHelper.Format((object) Convert.ToDateTime(objData), sFormat, sAbnormalPoint);
          return s;
        default:
          return (string) null;
      }
    }

    /// <summary>
    /// Counts how many times the step |range/markingCount| must be multiplied by 10 to reach 10.
    /// For example, range 1 with 4 marks goes 0.25, 2.5, 25, which gives 2. Steps of 10 or more
    /// give 0.
    /// </summary>
    public static int CalculateDigitAfterThePointCount(double range, int markingCount)
    {
      if (0.0 == range || markingCount == 0)
        return 0;
      int num = 0;
      double d = Math.Abs(range / (double) markingCount);
      while (d < 10.0)
      {
        d *= 10.0;
        ++num;
        if (double.IsInfinity(d) || double.IsNaN(d))
          return num;
      }
      return num;
    }

    /// <summary>
    /// Absolute mode returns valAppr - val. Relative mode returns the percent deviation, which is 0
    /// when both agree to 12 decimals and 100 when val is 0. For example, val 4 and valAppr 5 give
    /// (5/4 - 1) * 100 = 25.
    /// </summary>
    public static double CalcError(double val, double valAppr, bool absolute, int digits = 3)
    {
      return Math.Round(absolute ? valAppr - val : (Math.Round(valAppr, 12) == Math.Round(val, 12) ? 0.0 : (0.0 == val ? 100.0 : (valAppr / val - 1.0) * 100.0)), digits);
    }

    /// <summary>
    /// Starts from the first significant fractional digit position. For values below
    /// forceDecimalsVal it also allows forceDecimals minus the count of integer digits, and takes
    /// the larger of the two, capped at 15. For example, 12.5 starts at 0, has 2 integer digits,
    /// and so gets 4 - 2 = 2.
    /// </summary>
    public static int SmartRoundDecimals(double dbl, int forceDecimalsVal = 999, int forceDecimals = 4)
    {
      int decimals = nmMathHelper.FirstSignificantDigitsPosition(dbl, false);
      if (forceDecimalsVal > 0 && dbl < (double) forceDecimalsVal)
      {
        int intDigits = (int) Math.Log10(Math.Abs(dbl)) + 1;
        forceDecimals -= intDigits;
        if (forceDecimals > 0 && forceDecimals > decimals)
          decimals = forceDecimals;
      }
      if (decimals > 15)
        decimals = 15;
      return decimals;
    }

    public static double SmartRound(double dbl, int forceDecimalsVal = 999, int forceDecimals = 4)
    {
      return Math.Round(dbl, nmMathHelper.SmartRoundDecimals(dbl, forceDecimalsVal, forceDecimals));
    }

    /// <summary>
    /// Returns the 1-based place of the first non-zero fractional digit of |dbl|. For example,
    /// 0.003 gives 3. It returns 0 for zero, whole numbers, NaN, infinity, values beyond the
    /// decimal range, and values needing more than precision places. Values of 1 or more give 0
    /// unless evenForOneOrHigher is set. In that case they are first rounded by size: 3 places up
    /// to 9, 2 up to 99, 1 up to 999.
    /// </summary>
    public static int FirstSignificantDigitsPosition(double dbl, int precision = 17, bool evenForOneOrHigher = false, int evenForOneOrHigherLimit = -1, int evenForOneOrHigherMax = 999)
    {
      if (0.0 == dbl)
        return 0;
      dbl = Math.Abs(dbl);
      if (dbl >= 1.0)
      {
        if (!evenForOneOrHigher || dbl == Math.Round(dbl))
          return 0;
        if (evenForOneOrHigher)
        {
          if ((double) evenForOneOrHigherMax < dbl)
            return 0;
          if (evenForOneOrHigherLimit < 0)
            evenForOneOrHigherLimit = dbl <= 999.0 ? (dbl <= 99.0 ? (dbl <= 9.0 ? 3 : 2) : 1) : 0;
          dbl = Math.Round(dbl, evenForOneOrHigherLimit);
        }
      }
      int position = 1;
      if (double.IsNaN(dbl) || double.IsInfinity(dbl) || dbl > 7.922816251426434E+28)
        return 0;
      // A double converted to decimal keeps at most 15 significant digits, so binary noise in the
      // far digits does not push the position outward.
      dbl = (double) (Decimal) dbl;
      dbl -= (double) (int) dbl;
      if (0.0 == dbl)
        return 0;
      while (0.0 != dbl && (dbl *= 10.0) < 1.0)
      {
        if (position > precision)
          return 0;
        ++position;
      }
      return position;
    }

    /// <summary>
    /// Uses precision 28 and the size-based rounding limit.
    /// </summary>
    public static int FirstSignificantDigitsPosition(double dbl, bool evenForOneOrHigher)
    {
      return nmMathHelper.FirstSignificantDigitsPosition(dbl, 28, evenForOneOrHigher, -1, 999);
    }
  }
}
