/*
 * Classifies a text value as Integer, Exponential, Float or String by trying parses in a fixed
 * order and taking the first that succeeds.
 */
using System;

namespace TelmeRix
{
    public enum nmFileParamFormatType
    {
        Integer,
        Float,
        Exponential,
        String
    }

    public class nmFileTypeDetector
    {

        protected static bool FileParamTypeIsExponential(string sVal)
        {
            try
            {
                double.Parse(sVal).ToString("E");
            }
            catch { return false; };
            // Parsing accepts exponent notation, so only an uppercase E in the input marks
            // Exponential; "1e5" parses but falls through to Float.
            return (sVal.IndexOf("E") >= 0);
        }

        protected static bool FileParamTypeIsFloat(string sVal)
        {
            try
            {
                double.Parse(sVal).ToString("F");
            }
            catch { return false; };
            return true;
        }

        protected static bool FileParamTypeIsInteger(string sVal)
        {
            try
            {
                int.Parse(sVal).ToString("D");
            }
            catch { return false; };
            return true;
        }

        public static nmFileParamFormatType FileParamTypeDetect(string sVal)
        {
            // Integer is tested first so "12", which also parses as double, is reported as
            // Integer; text no parse accepts ends as String.
            if (nmFileTypeDetector.FileParamTypeIsInteger(sVal)) return nmFileParamFormatType.Integer;
            if (nmFileTypeDetector.FileParamTypeIsExponential(sVal)) return nmFileParamFormatType.Exponential;
            if (nmFileTypeDetector.FileParamTypeIsFloat(sVal)) return nmFileParamFormatType.Float;
            return nmFileParamFormatType.String;
        }

    }
}
