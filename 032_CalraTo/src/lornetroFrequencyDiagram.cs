/*
 * Computes per-parameter display ranges (Limit objects) for a frequency diagram, either from raw
 * parameter values or from the steps between sorted values that Utils.CalcSteps produces. Each
 * range comes from Utils.CalcMinMax over one column and can be made symmetric around zero.
 */
using System;
using System.Collections.Generic;

namespace CalraTo {
  public class lornetroFrequencyDiagram {
    /// <summary>
    /// Item, Current and InputParams2Dim share the underlying value of Values, so CalcLimits treats
    /// them as Values.
    /// </summary>
    public enum SourceTypes {
      Values,
      Steps,
      Item = Values, Current = Values, InputParams2Dim = Values, // the names the approximation program's diagrams use
    }

    public class Limit {
      public double Min = double.NaN;
      public double Max = double.NaN;
      public Limit() { }
      public Limit(double min, double max) { Min = min; Max = max; }
      /// <summary>
      /// The integer overloads use integer division: a range of 10 over 3 intervals gives 3, and 0
      /// intervals throws DivideByZeroException. The double overloads return infinity or NaN
      /// instead.
      /// </summary>
      public static int CalcStep(int range, int intervals) { return Math.Abs(range) / intervals; }
      public static int CalcStep(int min, int max, int intervals) { return Math.Abs(max - min) / intervals; }
      public static double CalcStep(double range, int intervals) { return Math.Abs(range) / intervals; }
      public static double CalcStep(double min, double max, int intervals) { return Math.Abs(max - min) / intervals; }
      public double CalcStep(int intervals) { return CalcStep(Min, Max, intervals); }
      public Limit CreateCopy() { return new Limit { Min = Min, Max = Max }; }
    }

    public static List<Limit> CalcLimits(int paramCount, SourceTypes sourceType, List<double[]> values, List<double[]> steps, bool centerZero = true) {
      var limits = new List<Limit>();
      for (int i=0; i<paramCount; i++) {
        var lim = new Limit();
        Utils.CalcMinMax(sourceType == SourceTypes.Values ? values : steps, i, out lim.Min, out lim.Max);
        // The range becomes symmetric about the larger magnitude: min -3 and max 5 give -5..5,
        // while min -7 and max 2 give -7..7.
        if (centerZero) {
          if (Math.Abs(lim.Max) > Math.Abs(lim.Min))
            lim.Min = -lim.Max;
          else
            lim.Max = Math.Abs(lim.Min);
        }
        limits.Add(lim);
      }
      return limits;
    }

    public static List<Limit> CalcLimits(int paramCount, SourceTypes sourceType, List<double[]> values, bool centerZero = true, bool sort = true) {
      return CalcLimits(paramCount, sourceType, values, Utils.CalcSteps(values, paramCount, sort), centerZero);
    }

  }
}
