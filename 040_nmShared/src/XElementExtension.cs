using System;
using System.Xml.Linq;
namespace nmShared
{
    /// <summary>
    /// Extensions to simplify usage of the XElement class in Serialization context
    /// </summary>
    public static class XElementExtension
    {
        ///<summary>Object serialized by Obj methods</summary>
        private static object _objEmpty = new object();

        ///<summary>Serialized default object string</summary>
        private const string _xmlObjectDefault = "Object:Object";

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as a string 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The string representation of the requested attribute or the specified default</returns>
        public static string GetAttributeString(this XElement xElement, string attrName, string defaultValue = null)
        {
            // Any exception from the lookup, including one from a null xElement, is swallowed. A
            // missing attribute and an unreadable element both yield defaultValue.
            XAttribute attr = null;
            try
            {
                attr = xElement.Attribute(attrName);
            }
            catch { }
            // A present but empty attribute returns "", not the default.
            return attr == null ? defaultValue : attr.Value;
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value bool 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The bool representation of the requested attribute or the specified default</returns>
        public static bool GetAttributeBool(this XElement xElement, string attrName, bool defaultValue = false)
        {
            XAttribute attr = null;
            try { attr = xElement.Attribute(attrName); }
            catch { }  // XAttribute sometimes throws an exception if no found
            if (attr == null)
                return defaultValue;

            // Forms are tried in order. First the XML cast ("true", "false", "1", "0"). Then
            // bool.TryParse, which ignores case ("True"). Then any integer, where nonzero is true:
            // "2" or "-1" gives true.
            try { return (bool)attr; }
            catch { } //Return default

            bool result;
            var stringValue = attr.Value;
            if (bool.TryParse(stringValue, out result))
                return result;

            int integerValue;
            if (int.TryParse(stringValue, out integerValue))
                return integerValue != 0;

            // Text matching none of these, e.g. "yes", returns defaultValue.
            return defaultValue;
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as an int 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The int representation of the requested attribute or the specified default</returns>
        public static int GetAttributeInt(this XElement xElement, string attrName, int defaultValue = 0)
        {
            XAttribute attr = null;
            try
            {
                attr = xElement.Attribute(attrName);
            }
            catch { }  // XAttribute sometimes throws an exception if no found
            if (attr == null)
                return defaultValue;

            // The cast uses XML number rules, independent of the current culture. Text that is not
            // an integer or lies outside int range, e.g. "1.5", returns defaultValue.
            try
            {
                return (int)attr;
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as an uint 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The uint representation of the requested attribute or the specified default</returns>
        public static uint GetAttributeUInt(this XElement xElement, string attrName, uint defaultValue = 0)
        {
            // This goes through the int reader, so text outside int range, e.g. "3000000000",
            // returns defaultValue.
            return (uint)xElement.GetAttributeInt(attrName, (int)defaultValue);
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as a double 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The double representation of the requested attribute or the specified default</returns>
        public static double GetAttributeDouble(this XElement xElement, string attrName, double defaultValue = double.NaN)
        {
            XAttribute attr = null;
            try
            {
                attr = xElement.Attribute(attrName);
            }
            catch { }//XAttribute sometimes throws an exception if no found
            if (attr == null)
                return defaultValue;

            // The XML cast takes a point as decimal separator whatever the culture, so "1.5" reads
            // and "1,5" gives defaultValue. The NaN default lets callers tell a missing value from
            // zero.
            try
            {
                var val = (double)attr;
                return val;
            }
            catch { }
            return defaultValue;
        }

        /// <summary>
        /// Преобразование массива в строку
        /// </summary>
        /// <typeparam name="T">Тип значений</typeparam>
        /// <param name="arr">Массив значений</param>
        /// <param name="delimiters">Символы разделителей значений</param>
        /// <returns>null если массив равен null</returns>
        private static string ArrayToString<T>(T[] arr, string delimiters = ";")
        {
            // null stays null so callers can tell no array from an empty one. An empty array joins
            // to "".
            if (arr == null) 
                return null;
            return string.Join(delimiters, arr);
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as array of strings
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="strAttrName">The XML name of the attribute to get</param>
        /// <param name="delimiters">Символы разделителей значений</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The string[] representation of the requested attribute or the specified default</returns>
        public static string[] GetAttributeStringArray(this XElement xElement, string strAttrName, string delimiters = ";", string[] defaultValue = null)
        {
            // The default array is joined with the same delimiters and used as the string default,
            // so a missing attribute is split like a present one. Default {"a","b"} comes back as
            // a new array {"a","b"}.
            string s = xElement.GetAttributeString(strAttrName, ArrayToString(defaultValue, delimiters));
            if (s == null) 
                return defaultValue;
            // A present but empty attribute gives an empty array, unlike the null for a missing
            // one with no default.
            if (s.Length == 0) 
                return new string[]{};
            // Each character of delimiters splits on its own, and empty pieces are dropped. With
            // ";," the text "1;,2" gives {"1","2"}. Text made only of delimiters gives null.
            string[] arr = s.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            return (arr == null || arr.Length == 0) ? null : arr;
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as array
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="strAttrName">The XML name of the attribute to get</param>
        /// <param name="invalidValue">Значение при неправильном/неизвестном типе/значении</param>
        /// <param name="delimiters">Символы разделителей значений</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The typed representation of the requested attribute or the specified default</returns>
        public static T[] GetAttributeArray<T>(this XElement xElement, string strAttrName, T invalidValue, string delimiters = ";", T[] defaultValue = null)
        {
            // Read without a default, so a missing attribute and one with no items both fall
            // through to defaultValue.
            string[] arrStr = xElement.GetAttributeStringArray(strAttrName, delimiters);
            if (arrStr == null || arrStr.Length == 0)
                return defaultValue;
            T[] arrT = new T[arrStr.Length];
            for (int i = 0; i < arrStr.Length; i++)
            {
                try
                {
                    // Convert.ChangeType uses the current culture. An item that fails is replaced
                    // by invalidValue in place, so indexes match the text: "1;x;3" as int with
                    // invalidValue -1 gives {1, -1, 3}.
                    arrT[i] = (T)Convert.ChangeType(arrStr[i], typeof(T));
                }
                catch
                {
                    arrT[i] = invalidValue;
                }
            }
            return arrT;
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as a Guid 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>The string representation of the requested attribute or the specified default</returns>
        public static Guid GetAttributeGuid(this XElement xElement, string attrName, Guid defaultValue)
        {
            XAttribute attr = null;
            try
            {
                attr = xElement.Attribute(attrName);
            }
            catch { }  // XAttribute sometimes throws an exception if no found
            if (attr == null)
                return defaultValue;

            // Text not in a Guid format returns defaultValue instead of throwing.
            try
            {
                return (Guid)attr;
            }
            catch { }  // XAttribute sometimes throws an exception if no found
            return defaultValue;
        }

        /// <summary>
        /// Serialization of value
        /// </summary>
        /// <param name="obj">value</param>
        /// <returns>String serialized</returns>
        public static string Serialize(object obj)
        {
            // The format is TypeName:ToString(), e.g. 42 becomes "Int32:42". null becomes "",
            // which Deserialize turns back into null.
            if (obj == null)
                return "";
            // A plain object has no value text, so it gets the fixed marker that Deserialize turns
            // into a new object.
            if (obj.GetType().Name == _objEmpty.GetType().Name)
                return _xmlObjectDefault;
            return obj.GetType().Name + ":" + obj.ToString();
        }

        /// <summary>
        /// Deserialization of value 
        /// </summary>
        /// <param name="s">value string serialized</param>
        /// <returns>value or null if fail</returns>
        public static object Deserialize(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;
            int iSepPos = s.IndexOf(':');
            // No colon, or a colon in first position, means no type name, and the result is null.
            if (iSepPos <= 0) //null or string:..
                return null;
            if (_xmlObjectDefault == s)
                return new object();
            // The split is at the first colon only, so a string value may hold colons:
            // "String:a:b" gives "a:b".
            string strTypeName = s.Substring(0, iSepPos);
            string strVal = s.Substring(iSepPos + 1);
            int iVal;
            double dVal;
            bool bVal = false;
            if (strVal.GetType().Name == strTypeName)
                return strVal;//string
            if (((object)bVal).GetType().Name == strTypeName && Boolean.TryParse(strVal, out bVal))
                return bVal;//boolean
            // Other type names are not checked. The value is tried as int, then as double, both in
            // the current culture. Text that reads as neither gives null.
            if (Int32.TryParse(strVal, out iVal))
                return iVal; //int
            if (Double.TryParse(strVal, out dVal))
                return dVal;
            return null;
        }

        /// <summary>
        /// Gets the XAttribute with the specified name and returns its value as an Object of type 
        /// or the specified default value
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="defaultValue">The value to be returned should the requested
        /// XAttribute not exist or fail to be parsed properly</param>
        /// <returns>Object of type</returns>
        public static object GetAttributeObject(this XElement xElement, string attrName, object defaultValue = null)
        {
            XAttribute attr = null;
            try
            {
                attr = xElement.Attribute(attrName);
            }
            catch { }  // XAttribute sometimes throws an exception if no found
            if (attr == null)
                return defaultValue;
            // A missing attribute gives defaultValue, but a present one that cannot be
            // deserialized gives null.
            return Deserialize(attr.Value);
        }

        /// <summary>
        /// Add XAttribute as array to XElement, 
        /// delimiters are set in XElement extension GetAttributeArray 
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="strAttrName">The XML name of the attribute to get</param>
        /// <param name="arrAtrValue">Array of values</param>
        public static void AddAttributeArray<T>(this XElement xElement, string strAttrName, T[] arrAtrValue, string delimiters = ";")
        {
            // A null array is written as an empty attribute, which GetAttributeStringArray reads
            // back as an empty array, not null.
            xElement.AddAttributeString(strAttrName, ArrayToString(arrAtrValue, delimiters));
        }

        /// <summary>
        /// Add XAttribute as string to XElement 
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the attribute to get</param>
        /// <param name="value">The value of the requested XAttribute</param>
        public static void AddAttributeString(this XElement xElement, string attrName, object value)
        {
            // XElement.Add throws if an attribute with this name already exists. A null value is
            // written as "".
            xElement.Add(new XAttribute(attrName, value == null ? "" : value.ToString()));
        }

        /// <summary>
        /// Add XElement with Name and string value 
        /// </summary>
        /// <param name="xElement">Source element</param>
        /// <param name="attrName">The XML name of the element to add</param>
        /// <param name="value">The value of the added XElement</param>
        public static void AddElementString(this XElement xElement, string attrName, object value)
        {
            // Unlike attributes, a repeated name adds a further child element.
            xElement.Add(new XElement(attrName, value == null ? "" : value.ToString()));
        }
    }
}
