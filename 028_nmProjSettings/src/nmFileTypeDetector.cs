/*
 * Guesses how a parameter value in a data file is written (integer, exponential, fixed-point or
 * unknown) by trying each parse in turn. The caller passes the format provider that is used for
 * parsing and formatting.
 */
using System;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using nmNetworkTools;
using nmProjInfo;

namespace nmProjSettings
{
    /// <summary>
    /// Класс для определения возможного типа значения параметра в файле
    /// по строке, в которой записано значение.
    /// </summary>
    public class nmFileTypeDetector
    {
        /// <summary>
        /// Parsing uses the supplied provider; the formatted text is
        /// thrown away. Any value that parses as a double counts.
        /// </summary>
        protected static bool FileParamTypeIsFloat(String sVal, IFormatProvider provider)
        {
            // Only a successful parse matters here. Any exception, including one for a null
            // string, yields false.
            try
            {
                Double.Parse(sVal, provider).ToString("F", provider);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        protected static bool FileParamTypeIsExponential(String sVal, IFormatProvider provider)
        {
            try
            {
                Double.Parse(sVal, provider).ToString("E", provider);
            }
            catch (Exception ex)
            {
                return false;
            }

            // Parsing alone is not enough. "1.5e3" and "1.5E3" both pass because they contain an E
            // in either case, while "1500" is rejected and left for the other checks.
            return (sVal.IndexOf("E", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        protected static bool FileParamTypeIsInteger(String sVal, IFormatProvider provider)
        {
            try
            {
                // int.Parse is called without the provider, so the current culture's integer rules
                // decide here. The provider only formats the discarded result.
                int.Parse(sVal).ToString("D", provider);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        public static nmFileParamFormatType FileParamTypeDetect(
            string sVal, IFormatProvider provider)
        {
            // The order is integer, then exponential, then float. "12" is reported as an integer.
            // "1e3" fails int.Parse and so is reported as exponential. "1.5" is reported as a
            // float. "abc" and null fall through to unknown.
            if (FileParamTypeIsInteger(sVal, provider))
                return nmFileParamFormatType.nmfptInteger;

            if (FileParamTypeIsExponential(sVal, provider))
                return nmFileParamFormatType.nmfptFloatExp;

            if (FileParamTypeIsFloat(sVal, provider))
                return nmFileParamFormatType.nmfptFloat;

            return nmFileParamFormatType.nmfptUnknown;
        }
    }
}
