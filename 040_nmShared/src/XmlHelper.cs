/*
 * Helpers over System.Xml read attributes as strings, bools or ints, each falling back to a caller
 * default. Others add attributes or child elements, taking the document from the node itself or
 * from the caller. Validate extensions check an XDocument or XmlDocument against an XSD file and
 * report success as a bool.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using nmSharedConst;

namespace nmShared
{
    public static class XmlHelper
    {
        /// <summary>
        /// прочитать атрибут из объекта xml
        /// </summary>
        /// <param name="objXmlNode"></param>
        /// <param name="strAttrName"></param>
        /// <returns></returns>
        public static string XmlGetAtribute(XmlNode objXmlNode, string strAttrName, string strAttrValueDefault = null)
        {
            XmlAttribute xmlAttr = null;
            // An exception here, such as from a null node, is swallowed, so the caller gets the
            // default. A node whose Attributes collection is null, as for non-element nodes, also
            // falls through to the default.
            try
            {
                xmlAttr = objXmlNode.Attributes[strAttrName];
            }
            catch
            {
            }

            if (xmlAttr == null)
                return strAttrValueDefault;

            return xmlAttr.Value;
        }

        /// <summary>
        /// The default is passed as "True"/"False" text, so a missing attribute parses back to it.
        /// Integer text is also accepted: "1" gives true, "0" gives false, and "yes" gives
        /// defaultValue.
        /// </summary>
        public static bool XmlGetAtributeBool(XmlNode objXmlNode, string strAttrName, bool defaultValue = false)
        {
            string strValue = XmlGetAtribute(objXmlNode, strAttrName, defaultValue.ToString());
            bool result;
            if (!Boolean.TryParse(strValue, out result))
            {
                int iTmp;
                if (!Int32.TryParse(strValue, out iTmp))
                    return defaultValue;
                else
                    return iTmp != 0;
            }

            return result;
        }

        public static int XmlGetAtributeInt(XmlNode objXmlNode, string strAttrName, int defaultValue = 0)
        {
            int result;
            // For example, "12" gives 12, while "abc" or an empty value gives defaultValue.
            if (!Int32.TryParse(XmlGetAtribute(objXmlNode, strAttrName, defaultValue.ToString()), out result))
                return defaultValue;

            return result;
        }

        public static void XmlAppendAtribute(XmlNode objXmlNode, string strAttrName, string strAttrValue)
        {
            XmlAppendAtribute(objXmlNode.OwnerDocument, objXmlNode, strAttrName, strAttrValue);
        }

        public static void XmlAppendAtribute(XmlDocument objXmlDoc, XmlNode objXmlNode, string strAttrName, string strAttrValue)
        {
            // A null value becomes an empty attribute rather than being skipped.
            if (strAttrValue == null)
                strAttrValue = "";

            XmlAttribute xa = objXmlDoc.CreateAttribute(strAttrName);
            xa.Value = strAttrValue;

            // SetNamedItem replaces an attribute of the same name, so appending twice overwrites
            // rather than duplicates.
            objXmlNode.Attributes.SetNamedItem(xa);
        }

        public static XmlNode XmlAppendNode(XmlNode objXmlNodeParent, string strNodeName, string strNodeValue, bool forward = false)
        {
            // When the parent is the XmlDocument itself, its OwnerDocument is null, so the parent
            // is cast to the document instead.
            return XmlAppendNode((objXmlNodeParent.OwnerDocument == null ? (XmlDocument)objXmlNodeParent : objXmlNodeParent.OwnerDocument), objXmlNodeParent, strNodeName, strNodeValue, forward);
        }

        public static XmlNode XmlAppendNode(XmlDocument objXmlDoc, XmlNode objXmlNodeParent, string strNodeName, string strNodeValue, bool forward = false)
        {
            // With forward set, the new element becomes the first child; otherwise, or when the
            // parent has no children, it is appended last.
            XmlNode xnew = 
                (forward && objXmlNodeParent.ChildNodes.Count>0) ? 
                    objXmlNodeParent.InsertBefore(objXmlDoc.CreateElement(strNodeName), objXmlNodeParent.FirstChild) : 
                    objXmlNodeParent.AppendChild(objXmlDoc.CreateElement(strNodeName));
            
            // A null or empty value leaves the element without text content.
            if (strNodeValue != null && strNodeValue.Length > 0)
                xnew.InnerText = strNodeValue;
            return xnew;
        }

        public static XmlNode XmlAppendNodeWithDescAttribute(XmlDocument objXmlDoc, XmlNode objXmlNodeParent, string strNodeName, string strNodeValue, string strAttrDescValue)
        {
            XmlNode xnew = objXmlNodeParent.AppendChild(objXmlDoc.CreateElement(strNodeName));
            if (strNodeValue != null && strNodeValue.Length > 0)
                xnew.InnerText = strNodeValue;

            // The "description" attribute is added only for a non-empty value.
            if (strAttrDescValue != null && strAttrDescValue.Length > 0)
                XmlHelper.XmlAppendAtribute(objXmlDoc, xnew, "description", strAttrDescValue);

            return xnew;
        }


        //http://msdn.microsoft.com/en-us/library/bb943973.aspx
        public static bool Validate(this XDocument xmlDoc, string xsdFilePath)
        {
            XmlSchemaSet schemas = new XmlSchemaSet();
            schemas.Add("", xsdFilePath);
            bool ok = true;

            // The callback does not look at severity, so any reported message, warning or error,
            // makes the result false. Exceptions from loading the schema are not caught in this
            // overload.
            xmlDoc.Validate(schemas, (o, ext) => { // validation callback
                ok = false;
            });

            return ok;
        }

        public static bool Validate(this XmlDocument xmlDoc, string xsdFilePath, out String errMessage)
        {
            try
            {
                // The schema stays in the document's Schemas collection after the call. A load
                // failure returns false with the exception message.
                xmlDoc.Schemas.Add("", xsdFilePath);
            }
            catch (Exception e)
            {
                errMessage = e.Message;
                return false;
            }

            var ok = true;
            String message = null;
            // errMessage keeps only the last message the callback saw and is null when validation
            // passes.
            xmlDoc.Validate((o, ext) => { // validation callback
                message = ext.Message;
                ok = false;
            }, xmlDoc.DocumentElement);

            errMessage = message;
            return ok;
        }
    }
}
