using System;
using System.Globalization;

namespace nmShared
{
    /// <summary>
    /// A parameter value: a number (dbl), a text (s) or an object (obj, e.g. an array), with its type vt.
    /// </summary>
    [Serializable]
    public class nmVariant
    {
        public nmVarType vt = nmVarType.Empty;
        public double dbl;
        public string s;
        public object obj;

        public nmVariant()
        {
        }

        public nmVariant(double value)
        {
            dbl = value;
            vt = nmVarType.Double;
        }

        public nmVariant(object value, nmVarType type)
        {
            vt = type;
            switch (type)
            {
                case nmVarType.Double:
                case nmVarType.Integer:
                    dbl = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;
                case nmVarType.Boolean:
                    dbl = Convert.ToBoolean(value) ? -1 : 0;
                    break;
                case nmVarType.String:
                    s = value == null ? null : value.ToString();
                    break;
                default:
                    obj = value;
                    break;
            }
        }

        /// <summary>The value as its type gives it (a boolean is true for any non-zero number).</summary>
        public object Value
        {
            get
            {
                switch (vt)
                {
                    case nmVarType.Double: return dbl;
                    case nmVarType.Integer: return (int)dbl;
                    case nmVarType.Boolean: return dbl != 0;
                    case nmVarType.String: return s;
                    case nmVarType.Object: return obj;
                    default: return null;
                }
            }
        }
    }

    public static class nmVariantHelper
    {
        /// <summary>A number with up to 17 decimals and no trailing zeros.</summary>
        public const string F17 = "0.#################";

        /// <summary>A number (in the given culture) becomes a Double value, any other text a String value.</summary>
        public static nmVariant Parse(string value, IFormatProvider provider)
        {
            double d;
            if (value != null && double.TryParse(value, NumberStyles.Float, provider, out d))
                return new nmVariant(d);
            return new nmVariant(value, nmVarType.String);
        }

        public static string ToString(double value, IFormatProvider provider)
        {
            return value.ToString(F17, provider);
        }

        public static string ToString(nmVariant value)
        {
            return ToString(value, CultureInfo.CurrentCulture);
        }

        public static string ToString(nmVariant value, IFormatProvider provider)
        {
            switch (value.vt)
            {
                case nmVarType.Double:
                    return ToString(value.dbl, provider);
                case nmVarType.Integer:
                    return ((int)value.dbl).ToString(provider);
                case nmVarType.Boolean:
                    return (value.dbl != 0).ToString();
                case nmVarType.String:
                    return CorrectStringValue(value.s);
                default:
                    return value.obj == null ? "" : value.obj.ToString();
            }
        }

        /// <summary>A missing text is written as an empty one.</summary>
        public static string CorrectStringValue(string value)
        {
            return value ?? "";
        }
    }
}
