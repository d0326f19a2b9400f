/*
 * Generates Latin hypercube samples by splitting each parameter's range into pointCount equal
 * intervals. For every point and parameter, it draws a random interval not yet used for that
 * parameter, then a random position inside it. LhGenerate reads only Min and Max from each
 * Parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace nmParamStudies
{
    public class lornetroLatinHypercube
    {
        public class Parameter
        {
            public bool Checked = false;
            public string Name;
            public string ModelName;
            public double Min;
            public double Max;
            public double Value;

            public Parameter() { }
            public Parameter(bool isChecked, string name, string modelName, double min, double max, double value)
                : this()
            {
                this.Checked = isChecked;
                this.Name = name;
                this.ModelName = modelName;
                this.Min = min;
                this.Max = max;
                this.Value = value;
            }
        }

        /// <summary>
        /// Returns pointCount points, each holding one value per parameter in paramList order. A
        /// negative seed gives unseeded randomness; any other seed repeats results.
        /// </summary>
        public static List<List<double>> LhGenerate(int pointCount, List<Parameter> paramList, int seed = -1)
        {
            if (paramList.Count == 0 || pointCount == 0)
            {
                return new List<List<double>>();
            }

            var unusedIndexLists = new List<List<int>>();
            var points = new List<List<double>>();

            for (var i = 0; i < paramList.Count; i++)
            {
                // Each parameter gets its own pool of interval indices 0..pointCount-1.
                var thisOne = new List<int>(new int[pointCount]);
                unusedIndexLists.Add(thisOne);
                for (var j = 0; j < pointCount; j++)
                {
                    thisOne[j] = j;
                }
            }

            var rand = (seed < 0) ? new Random() : new Random(seed); // random has to be out of the loop, otherwise it has the same timestamp
            // Every pool loses one index per point, so checking the first pool is enough and the
            // loop runs pointCount times.
            while (unusedIndexLists[0].Count > 0)
            {
                var point = new List<double>();
                for (var j = 0; j < paramList.Count; j++)
                {
                    Parameter param = paramList[j];
                    List<int> thisOne = unusedIndexLists[j];
                    var deviateIndex = (int)(rand.NextDouble() * thisOne.Count);
                    var deviate = thisOne[deviateIndex];
                    var intervalWidth = (param.Max - param.Min) / pointCount;
                    // Example: Min 0, Max 10 and pointCount 5 give width 2, so deviate 3 with
                    // offset 0.5 yields 7.0, inside [6,8).
                    var deviatedByValue = param.Min + intervalWidth * (deviate + rand.NextDouble());
                    point.Add(deviatedByValue);
                    // Removing the drawn index keeps each interval used once per parameter.
                    thisOne.RemoveAt(deviateIndex);
                }
                points.Add(point);
            }

            return points;
        }
    }
}
