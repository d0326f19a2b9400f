using System;
using System.Collections.Generic;
using System.Linq;

namespace nmShared
{
    /// <summary>
    /// Provides extension methods for statistical analysis of array data structures.
    /// </summary>
    public static class nmArrayInfoStatistics
    {
        // Helper: Flattens and extracts numeric values from object[] collections
        private static List<double> ExtractNumbers(IEnumerable<object[]> data)
        {
            var values = new List<double>();
            foreach (var row in data)
            {
                if (row == null) continue;
                foreach (var item in row)
                {
                    if (item == null) continue;
                    double value = 0;
                    bool valid = false;
                    if (item is double dValue)
                    {
                        value = dValue;
                        valid = true;
                    }
                    else if (item is IConvertible convertible)
                    {
                        try { value = convertible.ToDouble(null); valid = true; } 
                        catch (FormatException) { /* silently ignore invalid numeric strings */ }
                        catch (InvalidCastException) { /* silently ignore invalid casts */ }
                    }
                    if (valid) values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// Specifies which statistics to calculate.
        /// </summary>
        [Flags]
        public enum StatFlags
        {
            None = 0,
            Average = 1 << 0,
            StdDev = 1 << 1,
            Min = 1 << 2,
            Max = 1 << 3,
            All = Average | StdDev | Min | Max,
            StandardDeviationStdOrVar = StdDev // The same values under the names that nmProjSettings uses.
        }

        /// <summary>
        /// Computes selected statistics for all numerical cells in a 2D array (object[][] or List&lt;object[]&gt;).
        /// Non-numeric values are silently ignored.
        /// </summary>
        /// <param name="data">The 2D collection of objects to analyze. Each element can be any type; only IConvertible numeric types are processed.</param>
        /// <param name="flags">Combination of flags specifying which statistics to include in the result. The fields of the result tuple not included in flags will be set to NaN.</param>
        /// <param name="fullSampleForStdDev">True for population standard deviation (denominator=N); false for sample deviation (denominator=N-1).</param>
        /// <returns>Tuple with selected statistical values. Returns (NaN, NaN, NaN, NaN) if no numeric values are present. For any not requested in flags, returns NaN.</returns>
        public static (double Average, double StdDev, double Min, double Max) ComputeStatistics(
            this IEnumerable<object[]> data,
            StatFlags flags,
            bool fullSampleForStdDev = true)
        {
            var values = ExtractNumbers(data);
            int count = values.Count;

            // With no numbers, every field is NaN whatever the flags.
            if (count == 0)
            {
                return (double.NaN, double.NaN, double.NaN, double.NaN);
            }

            // Compute necessary values once
            double mean = 0;
            // The mean is needed for StdDev even when Average is not requested.
            if ((flags & StatFlags.Average) != 0 || (flags & StatFlags.StdDev) != 0)
                mean = values.Average();

            double min = (flags & StatFlags.Min) != 0 ? values.Min() : double.NaN;
            double max = (flags & StatFlags.Max) != 0 ? values.Max() : double.NaN;

            double stdDev = double.NaN;
            if ((flags & StatFlags.StdDev) != 0)
            {
                double variance = values.Sum(v => (v - mean) * (v - mean));
                // Example: the values 2, 4, 4, 4, 5, 5, 7, 9 have mean 5 and squared deviations
                // summing to 32. The population deviation is sqrt(32/8) = 2 and the sample
                // deviation sqrt(32/7) ≈ 2.14. The sample deviation of a single value divides 0 by
                // 0 and yields NaN.
                double denom = fullSampleForStdDev ? count : (count - 1);
                stdDev = Math.Sqrt(variance / denom);
            }

            double avg = (flags & StatFlags.Average) != 0 ? mean : double.NaN;

            return (avg, stdDev, min, max);
        }

        /// <summary>
        /// Computes the standard deviation for all numerical cells in a 2D array.
        /// Non-numeric values are ignored.
        /// </summary>
        /// <param name="data">The 2D collection of objects to analyze. Each element can be any type; only IConvertible numeric types are processed.</param>
        /// <param name="sample">True for population deviation (denominator=N); false for sample deviation (denominator=N-1).</param>
        /// <returns>The standard deviation, or NaN if no numeric values are present.</returns>
        public static double StdDev(this IEnumerable<object[]> data, bool sample = true)
        {
            // The argument is passed as fullSampleForStdDev, so the default true gives the
            // population deviation.
            return data.ComputeStatistics(StatFlags.StdDev, sample).StdDev;
        }

        /// <summary>
        /// Computes the arithmetic mean for all numerical cells in a 2D array.
        /// Non-numeric values are ignored.
        /// </summary>
        /// <param name="data">The 2D collection of objects to analyze. Each element can be any type; only IConvertible numeric types are processed.</param>
        /// <returns>The arithmetic mean, or NaN if no numeric values are present.</returns>
        public static double Average(this IEnumerable<object[]> data)
        {
            return data.ComputeStatistics(StatFlags.Average).Average;
        }

        /// <summary>
        /// Finds the minimum value among all numerical cells in a 2D array.
        /// Non-numeric values are ignored.
        /// </summary>
        /// <param name="data">The 2D collection of objects to analyze. Each element can be any type; only IConvertible numeric types are processed.</param>
        /// <returns>The minimum value, or NaN if no numeric values are present.</returns>
        public static double Min(this IEnumerable<object[]> data)
        {
            return data.ComputeStatistics(StatFlags.Min).Min;
        }

        /// <summary>
        /// Finds the maximum value among all numerical cells in a 2D array.
        /// Non-numeric values are ignored.
        /// </summary>
        /// <param name="data">The 2D collection of objects to analyze. Each element can be any type; only IConvertible numeric types are processed.</param>
        /// <returns>The maximum value, or NaN if no numeric values are present.</returns>
        public static double Max(this IEnumerable<object[]> data)
        {
            return data.ComputeStatistics(StatFlags.Max).Max;
        }
    }
}
