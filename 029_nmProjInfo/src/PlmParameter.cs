using System;
using nmShared;
using System.Drawing;
using Newtonsoft.Json;

namespace nmProjInfo
{
    public class PlmParameter
    {
        public enum Types
        {
            Input,
            Output
        }

        /// <summary>
        /// Kept out of the JSON as a number; the private TypeName property writes it as "Input" or
        /// "Output" under the name "Type".
        /// </summary>
        [JsonIgnore]
        public Types Type;

        public String Name;

        /// <summary>
        /// Holds every value of the parameter; the properties below read and write it rather than
        /// keeping their own fields.
        /// </summary>
        private PlmInitialParameter _initialParameter = new PlmInitialParameter();

        public String Key;

        public int ID;

        public PlmParameter() : base()
        {
        }

        public PlmParameter(string name, double minVal, double minValDeviation, double maxVal, double maxValDeviation) : this()
        {
            Name = name;
            MinVal = minVal;
            MinValDeviation = minValDeviation;
            MaxVal = maxVal;
            MaxValDeviation = maxValDeviation;
        }

        /// <summary>
        /// Shares the given object instead of copying it, so later property writes change that
        /// object too.
        /// </summary>
        public PlmParameter(PlmInitialParameter p)
        {
            _initialParameter = p;
        }

        [JsonIgnore]
        public PlmInitialParameter InitialParameter
        {
            get { return _initialParameter; }
        }

        public double MinVal
        {
            get { return ToDouble(_initialParameter.Value); }
            set { _initialParameter.Value = ToObject(value); }
        }

        public double MinValDeviation
        {
            // Reported as NaN whenever MinVal is absent, even if Negative holds a number, so a
            // deviation never counts without its bound.
            get { return ToDouble(MinVal, _initialParameter.Negative); }
            set { _initialParameter.Negative = value; }
        }

        public double MaxVal
        {
            get { return ToDouble(_initialParameter.MaxValue); }
            set { _initialParameter.MaxValue = ToObject(value); }
        }

        public double MaxValDeviation
        {
            get { return ToDouble(MaxVal, _initialParameter.Positive); }
            set { _initialParameter.Positive = value; }
        }

        [JsonIgnore]
        public double MinValWithDeviation
        {
            get
            {
                // Subtracts the deviation with its sign: Min 10 with deviation -2 gives 12.
                if (!MinValDeviationExists) return MinVal;
                else return MinVal - MinValDeviation;
            }
        }

        [JsonIgnore]
        public double MaxValWithDeviation
        {
            get
            {
                if(!MaxValDeviationExists) return MaxVal;
                else return MaxVal + MaxValDeviation;
            }
        }

        private bool ValExists(double dbl) { return !double.IsNaN(dbl); }
        [JsonIgnore] public bool MinValExists { get { return ValExists(MinVal); } }
        [JsonIgnore] public bool MaxValExists { get { return ValExists(MaxVal); } }
        [JsonIgnore] public bool MinValDeviationExists { get { return ValExists(MinValDeviation); } }
        [JsonIgnore] public bool MaxValDeviationExists { get { return ValExists(MaxValDeviation); } }
        [JsonIgnore]
        public double DefaultValue
        {
            get
            {
                // Midpoint when both bounds exist, else the bound that exists, else NaN. Example:
                // Min 4 and Max 10 give 7.
                if (!MinValExists || !MaxValExists)
                {
                    if (!MinValExists)
                    {
                        if (!MaxValExists) return double.NaN;
                        else return MaxVal;
                    }
                    else return MinVal;
                }
                else return (MaxVal + MinVal) / 2;
            }
        }
        
        public static Types TypeFromString(string s)
        {
            // Any string other than "Input", compared case-insensitively, maps to Output, null
            // included.
            return string.Compare(s, "Input", true) == 0 ? Types.Input : Types.Output;
        }

        public static string TypeToString(Types t)
        {
            switch (t)
            {
                case Types.Input: return "Input";
                default: return "Output";
            }
        }

        /// <summary>
        /// Private, but its JsonProperty attribute makes Json.NET read and write it.
        /// </summary>
        [JsonProperty("Type")]
        private string TypeName
        {
            set { Type = TypeFromString(value); }
            get { return TypeToString(Type); }
        }

        public static double ToDouble(double checkNaN, object obj)
        {
            if (double.IsNaN(checkNaN))
                return double.NaN;

            return ToDouble(obj);
        }

        public static double ToDouble(object obj)
        {
            // Null or blank gives NaN. Commas become dots before parsing with the invariant
            // culture, so "1,5" gives 1.5, while "1,000.5" becomes "1.000.5", fails, is logged and
            // gives NaN.
            if (obj == null || (obj is string && string.IsNullOrWhiteSpace((string)obj)))
                return double.NaN;

            if (obj is string)
                obj = ((string)obj).Replace(',', '.');

            try
            {
                return Convert.ToDouble(obj, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch(Exception E)
            {
                SharedLog.AddToLog(String.Format("PlmParameter.ToDouble: значение '{0}' не сконвертировалось в double.", obj), E, true);
                return double.NaN;
            }
        }

        /// <summary>
        /// Для присвоения необязательным параметрам перед сериализацией.
        /// </summary>
        public static object ToObject(double dbl)
        {
            object obj = null;
            if (!double.IsNaN(dbl))
                obj = dbl;
            return obj;
        }

        public string EvaluationToString(string paramName = "x")
        {
            string pn = string.IsNullOrEmpty(paramName) ? "" : paramName;

            double minVal = double.NaN;
            if (MinValExists)
            {
                minVal = MinVal;
                // The magnitude of the deviation is used regardless of its sign. Example: Min 10
                // with deviation 2 and Max 20 with deviation 3 give "8 < x < 23".
                if (MinValDeviationExists) minVal -= Math.Abs(MinValDeviation);
            }
            double maxVal = double.NaN;
            if (MaxValExists)
            {
                maxVal = MaxVal;
                if (MaxValDeviationExists) maxVal += Math.Abs(MaxValDeviation);
            }

            // Equal bounds give "x = v"; only a maximum gives "x < max", only a minimum "x > min",
            // and both give a range.
            if (minVal == maxVal) { if (!double.IsNaN(minVal)) return pn + " = " + minVal.ToString(); else return null; }
            else if (double.IsNaN(minVal)) return pn + " < " + maxVal.ToString();
            else if (double.IsNaN(maxVal)) return pn + " > " + minVal.ToString();
            else return minVal.ToString() + " < " + pn + " < " + maxVal.ToString();
        }

        public enum EvaluationResults
        {
            Incorrect,
            Normal,
            Tolerable,
            More,
            Less
        }

        /// <summary>
        /// Normal lies within the plain bounds and Tolerable within the bounds widened by the
        /// deviations. Anything outside is Less if below the widened minimum, otherwise More.
        /// Example: Min 10 with deviation 2 and Max 20 with deviation 3 make 9 Tolerable, 7 Less
        /// and 24 More; NaN or infinity is Incorrect.
        /// </summary>
        public EvaluationResults EvaluateValue(double dbl)
        {
            if (double.IsNaN(dbl) || double.IsInfinity(dbl)) return EvaluationResults.Incorrect;
            if ((!MinValExists || dbl >= MinVal) && (!MaxValExists || dbl <= MaxVal)) return EvaluationResults.Normal;
            if ((!MinValExists || dbl >= MinValWithDeviation) && (!MaxValExists || dbl <= MaxValWithDeviation)) return EvaluationResults.Tolerable;
            if (MinValExists && dbl < MinValWithDeviation) return EvaluationResults.Less;
            return EvaluationResults.More;
        }

        public string EvaluationResultsToString(EvaluationResults er)
        {
            switch (er)
            {
                case EvaluationResults.Less: return "Меньше";
                case EvaluationResults.More: return "Больше";
                case EvaluationResults.Normal: return "Норма";
                case EvaluationResults.Tolerable: return "В допуске";
                // Incorrect and any other value give null text.
                default: return null; // "Неверно"
            }
        }

        public System.Drawing.Color EvaluationResultsToColor(EvaluationResults er)
        {
            switch (er)
            {
                case EvaluationResults.Less: return System.Drawing.Color.Brown;
                case EvaluationResults.More: return System.Drawing.Color.Brown;
                case EvaluationResults.Normal: return System.Drawing.Color.DarkGreen;
                case EvaluationResults.Tolerable: return System.Drawing.Color.DarkBlue;
                // Less and More share one color, so only the text tells them apart.
                default: return System.Drawing.Color.Red; // Неверно :(
            }
        }
    }   // Class PlmParameter
}   // namespace nmProjInfo
