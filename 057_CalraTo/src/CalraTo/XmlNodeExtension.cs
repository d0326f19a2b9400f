/*
 * Extension methods that read typed attribute values from XML nodes and write attributes and child
 * elements. Each reader goes through GetAttribute, passing its default as text so a missing
 * attribute parses back to the default, and unparsable text also falls back to the default. Arrays
 * are stored as one attribute whose items are joined by a delimiter and split on any of the
 * delimiter characters.
 */
using System;
using System.Linq;
using System.Xml;

namespace CalraTo
{
	public static class XmlNodeExtension
	{
		#region XmlNode IO Region

		public static string GetAttribute(this XmlNode objXmlNode, string strAttrName, string strAttrValueDefault = null)
		{
			XmlAttribute objAttr = null;
			// Exceptions from the attribute lookup are swallowed, so they and a missing attribute
			// both return the default.
			try { objAttr = objXmlNode.Attributes[strAttrName]; }
			catch { }

			if (objAttr != null)
				return objAttr.Value;

			return strAttrValueDefault;
		}

		public static bool GetAtributeBool(this XmlNode objXmlNode, string strAttrName, bool defaultValue = false)
        {
			var val = objXmlNode.GetAttribute(strAttrName, defaultValue.ToString());
			bool b;
			// Accepts "true"/"false" text and also integers, where any non-zero value such as "2"
			// means true and "0" means false; other text returns the default.
			if (!bool.TryParse(val, out b))
			{
				int i;
				if(int.TryParse(val, out i))
                {
					return i != 0;
                }

				return defaultValue;
			}
			return b;


		}

		public static int GetAttributeInt(this XmlNode objXmlNode, string strAttrName, int defaultValue = 0)
		{
			var val = objXmlNode.GetAttribute(strAttrName, defaultValue.ToString());
			int i;
			if (!int.TryParse(val, out i))
				return defaultValue;
			return i;
		}

		public static double GetAttributeDouble(this XmlNode objXmlNode, string strAttrName, double defaultValue = Double.NaN)
		{
			var val = objXmlNode.GetAttribute(strAttrName, defaultValue.ToString());
			double d;
			if (!Double.TryParse(val, out d))
				return defaultValue;
			return d;
		}

		public static string[] GetAttributeStringArray(this XmlNode objXmlNode, string strAttrName, string delimiters = ";", string[] defaultValue=null)
		{
			// A missing attribute with a null default gives null, while an empty attribute gives
			// an empty array.
			var val = objXmlNode.GetAttribute(strAttrName, ArrayToString(defaultValue, delimiters));
			if (val == null) return null;
			if (val.Length == 0) return new string[0];
			// Every character of delimiters separates items, and empty items are dropped, so ";;"
			// yields no items and then null.
			string[] ss = val.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			if (ss == null || ss.Length == 0) return null;
			return ss;
		}

		public static double[] GetAttributeDoubleArray(this XmlNode objXmlNode, string strAttrName, string delimiters = ";", double[] defaultValue = null)
		{
			// Items that fail to parse become NaN, so "1;x;3" gives [1, NaN, 3]; a missing
			// attribute returns defaultValue.
			var strs = GetAttributeStringArray(objXmlNode, strAttrName, delimiters);
			if (strs == null) return defaultValue;
			if (strs.Length == 0) return new double[0];
			double[] xs = new double[strs.Length];
			for (int i = 0; i < strs.Length; i++)
				if (!Double.TryParse(strs[i], out xs[i])) xs[i] = Double.NaN;
			return xs;
		}

		public static void AppendAttribute(this XmlNode objXmlNode, string strAttrName, string strAttrValue)
		{
			XmlDocument objXmlDoc = objXmlNode.OwnerDocument;
			if (strAttrValue == null)
				strAttrValue = "";
			// SetNamedItem replaces an existing attribute of the same name, and a null value is
			// stored as an empty string.
			XmlAttribute objAttr = objXmlDoc.CreateAttribute(strAttrName);
			objAttr.Value = strAttrValue;
			objXmlNode.Attributes.SetNamedItem(objAttr);
		}

		public static void AppendAttributeArray(this XmlNode objXmlNode, string strAttrName, double[] arrAtrValue, string delimiters = ";")
		{
			objXmlNode.AppendAttribute(strAttrName, ArrayToString(arrAtrValue, delimiters));
		}

		static string ArrayToString<T>(T[] arr, string delimiters=";")
        {
			return (arr != null) ? string.Join(delimiters, arr) : null;
        }

		public static XmlNode AppendNode(this XmlNode objXmlNodeParent, string strNodeName, string strNodeValue = null, bool forward = false)
		{
			// An XmlDocument has no owner document, so it serves as its own factory when it is the
			// parent.
			XmlDocument objXmlDoc = objXmlNodeParent is XmlDocument ? (XmlDocument)objXmlNodeParent : objXmlNodeParent.OwnerDocument;
			// With forward set the new element becomes the first child; with no existing children
			// it is appended.
			XmlNode objXmlNode = 
				forward && objXmlNodeParent.ChildNodes.Count > 0 ?
				objXmlNodeParent.InsertBefore(objXmlDoc.CreateElement(strNodeName), objXmlNodeParent.FirstChild) :
				objXmlNodeParent.AppendChild(objXmlDoc.CreateElement(strNodeName));

			if (strNodeValue != null && strNodeValue.Length > 0)
				objXmlNode.InnerText = strNodeValue;

			return objXmlNode;
		}

		/// <summary>
		/// Uses the supplied document to create the element and adds a description attribute only
		/// when a non-empty description is given.
		/// </summary>
		public static XmlNode AppendNodeWithDescAttribute(this XmlNode objXmlNodeParent, XmlDocument objXmlDoc, string strNodeName, string strNodeValue, string strAttrDescValue)
		{
			XmlNode objXmlNode = objXmlNodeParent.AppendChild(objXmlDoc.CreateElement(strNodeName));
			if (strNodeValue != null && strNodeValue.Length > 0)
				objXmlNode.InnerText = strNodeValue;
			if (strAttrDescValue != null && strAttrDescValue.Length > 0)
				objXmlNode.AppendAttribute("description", strAttrDescValue);
			return objXmlNode;
		}

		#endregion XmlNode IO Region
	}
}
