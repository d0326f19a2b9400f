/*
 * Reads typed values from attributes of an XElement; each getter returns a caller-supplied default
 * when the attribute is missing, when the lookup throws, or when the text will not convert. The
 * array getters split one delimited attribute into items, and the Add methods go the other way,
 * joining arrays and turning objects into attribute or child-element text. Serialize writes an
 * object as "TypeName:value" text, and Deserialize, used by GetAttributeObject, turns that text
 * back into a value.
 */
using System;
using System.Xml.Linq;

namespace nmShared
{
    /// <summary>
    /// Набор расширений для <see cref="XElement"/>.
    /// </summary>
    public static class XElementExtension
    {
        /// <summary>
        /// Only the runtime type name of this instance ("Object") is used, so that Serialize can
        /// recognise a plain object.
        /// </summary>
        private static object _objEmpty = new object();

        /// <summary>
        /// Text written for a plain object, and recognised by Deserialize.
        /// </summary>
        private const string _xmlObjectDefault = "Object:Object";

        public static string GetAttributeString(this XElement xElement, string attrName, string defaultValue = null)
        {
            XAttribute xa = null;
            // Any exception from the lookup, such as the one from a null element, is treated as a
            // missing attribute.
            try
            {
                xa = xElement.Attribute(attrName);
            }
            catch
            {
                // ignored
            }
            return xa != null ? xa.Value : defaultValue;
        }

        public static bool GetAttributeBool(this XElement xElement, string attrName, bool defaultValue = false)
        {
            XAttribute xa = null;
            try
            {
                xa = xElement.Attribute(attrName);
            }
            catch
            {
                // ignored
            }
            if (xa == null)
            {
                return defaultValue;
            }
            try
            {
                // The XML cast accepts "true", "false", "1" and "0". Other text falls through:
                // "True" is parsed by bool.TryParse, and "2" is parsed by int.TryParse as nonzero,
                // giving true.
                return (bool)xa;
            }
            catch
            {
                // ignored
            }
            bool res;
            var s = xa.Value;
            if (!bool.TryParse(s, out res))
            {
                if (int.TryParse(s, out int ires))
                {
                    return ires != 0;
                }
                return defaultValue;
            }
            return res;
        }

        public static int GetAttributeInt(this XElement xElement, string attrName, int defaultValue = 0)
        {
            XAttribute xa = null;
            try
            {
                xa = xElement.Attribute(attrName);
            }
            catch
            {
                // ignored
            }
            if (xa == null)
            {
                return defaultValue;
            }
            try
            {
                // The XML cast parses with invariant rules, so text such as "1.5" or a value
                // beyond the int range returns the default.
                return (int)xa;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static uint GetAttributeUInt(this XElement xElement, string attrName, uint defaultValue = 0)
        {
            // Values above int.MaxValue fail the int parse and return the default. In an unchecked
            // context, "-1" comes back as 4294967295.
            return (uint)xElement.GetAttributeInt(attrName, (int)defaultValue);
        }

        public static double GetAttributeDouble(this XElement xElement, string attrName, double defaultValue = double.NaN)
        {
            XAttribute xa = null;
            try
            {
                xa = xElement.Attribute(attrName);
            }
            catch
            {
                // ignored
            }
            if (xa == null)
            {
                return defaultValue;
            }
            try
            {
                // The cast uses the XML number format, which takes a dot as the decimal separator
                // whatever the culture, so "1,5" returns the default.
                return (double)xa;
            }
            catch
            {
                return defaultValue;
            }
        }

        private static string ArrayToString<T>(T[] arr, string delimiters = ";")
        {
            // A null array stays null, so the string getter gets no default text.
            return arr != null ? string.Join(delimiters, arr) : null;
        }

        public static string[] GetAttributeStringArray(this XElement xElement, string strAttrName, string delimiters = ";", string[] defaultValue = null)
        {
            // The default array is joined and then split again, so a missing attribute with
            // default {"a","b"} reads "a;b" and returns a new array {"a","b"}.
            var strNames = xElement.GetAttributeString(strAttrName, ArrayToString(defaultValue, delimiters));
            if (strNames == null)
            {
                return defaultValue;
            }
            // An empty attribute gives an empty array. Text made only of delimiters, such as ";;",
            // gives null instead.
            if (strNames.Length == 0)
            {
                return new string[] { };
            }
            // Every character of delimiters is a separate separator, so ";," splits on either one.
            var sPar = strNames.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return sPar is { Length: > 0 } ? sPar : null;
        }

        public static T[] GetAttributeArray<T>(this XElement xElement, string strAttrName,
            T invalidValue, string delimiters = ";", T[] defaultValue = default(T[]))
        {
            var arrStr = xElement.GetAttributeStringArray(strAttrName, delimiters);
            // A missing, empty or delimiter-only attribute yields defaultValue here.
            if (arrStr is not { Length: > 0 })
            {
                return defaultValue;
            }
            var res = new T[arrStr.Length];
            for (var i = 0; i < arrStr.Length; i++)
            {
                try
                {
                    // An item that fails conversion becomes invalidValue, so the result keeps one
                    // slot per item. With T=int, "1;x;3" and invalidValue -1 give {1,-1,3}.
                    res[i] = (T)Convert.ChangeType(arrStr[i], typeof(T));
                }
                catch
                {
                    res[i] = invalidValue;
                }
            }
            return res;
        }

        public static Guid GetAttributeGuid(this XElement xElement, string attrName, Guid defaultValue)
        {
            XAttribute xa = null;
            try
            {
                xa = xElement.Attribute(attrName);
            }
            catch
            {
                // ignored
            }
            if (xa == null)
            {
                return defaultValue;
            }
            try
            {
                return (Guid)xa;
            }
            catch
            {
                return defaultValue;
            }
        }

        public static string Serialize(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            // Only type names are compared, so any type whose name is "Object" takes this branch.
            if (obj.GetType().Name == _objEmpty.GetType().Name)
            {
                return _xmlObjectDefault;
            }
            // For example, 5 becomes "Int32:5". The value text comes from the value's own
            // ToString.
            return obj.GetType().Name + ":" + obj.ToString();
        }

        public static object Deserialize(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }
            int curId = s.IndexOf(':');
            // Text with no colon, or with the colon at the start, decodes to null.
            if (curId <= 0)
            {
                return null;
            }
            if (_xmlObjectDefault == s)
            {
                return new object();
            }
            string type = s.Substring(0, curId), val = s.Substring(curId + 1);
            int i;
            double d;
            var b = false;
            // val is a string, so this matches the prefix "String". For example, "String:abc"
            // returns "abc".
            if (val.GetType().Name == type)
            {
                return val;
            }
            if (b.GetType().Name == type)
            {
                if (bool.TryParse(val, out b))
                {
                    return b;
                }
            }
            // Any other prefix, including Boolean with unparsable text, ends here and the prefix
            // is ignored: "Double:3" returns the int 3.
            if (int.TryParse(val, out i))
            {
                return i;
            }
            if (double.TryParse(val, out d))
            {
                return d;
            }
            return null;
        }

        public static object GetAttributeObject(this XElement xElement, string attrName, object defaultValue = null)
        {
            XAttribute xa = null;
            try
            {
                xa = xElement.Attribute(attrName);
            }
            catch
            {
                // ignored
            }
            // Unrecognised text gives null from Deserialize, not defaultValue.
            return xa != null ? Deserialize(xa.Value) : defaultValue;
        }

        public static void AddAttributeArray<T>(this XElement xElement, string strAttrName, T[] arrAtrValue, string delimiters = ";")
        {
            // A null array reaches AddAttributeString as null and is written as an empty string.
            xElement.AddAttributeString(strAttrName, ArrayToString(arrAtrValue, delimiters));
        }

        public static void AddAttributeString(this XElement xElement, string attrName, object value)
        {
            // XElement.Add throws if the element already has an attribute with this name.
            xElement.Add(new XAttribute(attrName, value == null ? "" : value.ToString()));
        }

        public static void AddElementString(this XElement xElement, string attrName, object value)
        {
            // Child elements may share a name, so repeated calls add repeated elements.
            xElement.Add(new XElement(attrName, value == null ? "" : value.ToString()));
        }
    }
}
