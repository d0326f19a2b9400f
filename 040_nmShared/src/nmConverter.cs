using System;
using System.Diagnostics.CodeAnalysis;

namespace nmShared
{
    /// <summary>
    /// класс, позволяющий двусторонне конвертировать значения, используемое в UI, в иные представления
    /// введен для инкапуляции 
    /// </summary>
    public class nmConverter
    {
        // True for a boxed double, the number kind that callers unbox with (double)obj.
        public static bool IsNumber(object obj)
        {
            return obj is double;
        }

        public static bool CanConvertToDouble(object obj, bool abnormalIsCorrectValue = false)
        {
            double dbl;
            // Counts NaN and other values judged abnormal as non-convertible, unless the caller
            // allows them.
            return CanConvertToDouble(obj, out dbl) && (abnormalIsCorrectValue || !nmMathHelper.ValueIsAbnormal(dbl));
        }

        /// <summary>
        /// On failure dbl is NaN, and the exception from Convert is swallowed.
        /// </summary>
        public static bool CanConvertToDouble(object obj, out double dbl)
        {
            dbl = double.NaN;
            try
            {
                if (obj == null)
                    return false;

                dbl = Convert.ToDouble(obj);
            }
            catch
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// тестит, является ли объект значением, которое надо записывать в ячейку таблицы (ValueType.Empty, ValueType.NULL, "")
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool DefaultValueIsEmpty(object val)
        {
            // A bare object instance stands for the NULL cell value.
            return
                val == null ||
                val.GetType().Equals(typeof(object)) || // ValueType.NULL
                (val is string && String.IsNullOrEmpty(val.ToString()));
        }


        /// <summary>
        /// возвращает объект, безопасно для записи в ячейку (ValueType.Emply, ValueType.Null, "" превращаются в null)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static object DefaultToCellValue(object val)
        {
            if (!DefaultValueIsEmpty(val))
                return val;
            else
                return null;
        }

        /// <summary>
        /// возвращает строковое представление объекта, безопасно для записи в ячейку (ValueType.Emply, ValueType.Null, "" превращаются в null)
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string DefaultToStringValue(object val)
        {
            val = DefaultToCellValue(val);
            if (val != null)
                return val.ToString();
            else
                return null;
        }

        /// <summary>
        /// Never throws. Null and inconvertible values give NaN.
        /// </summary>
        public static double ToDouble(object obj)
        {
            if (obj == null)
                return double.NaN;
            try
            {
                return Convert.ToDouble(obj);
            }
            catch
            {
                return double.NaN;
            }
        }
    }
}
