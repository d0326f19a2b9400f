/*
 * Holds the settings for launching an external result viewer and stores them as attributes of one
 * XML element, reading them back from the same attribute names.
 */
using System;
using System.Xml.Linq;
using nmShared;


namespace nmProjInfo
{
    [Serializable]
    public class iosoResultViewerInfo
    {
        public bool Used;
        public string ExeName;
        public string ExtName;
        public string ParamString;
        public string Name;

        public iosoResultViewerInfo()
        { }

        public iosoResultViewerInfo(bool used, string exeName,   string extName,string paramString, string name)
        {
			Used = used;
			ExeName = exeName;
			// The extension is kept without the "*." mask, so "*.txt" becomes "txt"; a blank value
			// becomes null.
			ExtName =string.IsNullOrWhiteSpace( extName)? null : ( extName.Replace("*.",""));
			ParamString = paramString;
			Name = name;
        }

        public const string DefaultXmlName = "result_viewer";

        public XElement ToXml(XElement xndParent = null, string name = "result_viewer")
        {
			XElement xndRetVal = new XElement(name);
			xndRetVal.Add(new XAttribute("used", Used) );
			// Null strings are written as empty attributes.
			xndRetVal.Add(new XAttribute("exe", ExeName == null ? "" : ExeName));
			xndRetVal.Add(new XAttribute("ext", ExtName == null ? "" : ExtName));
			xndRetVal.Add(new XAttribute("command_line", ParamString == null ? "" : ParamString));
			xndRetVal.Add(new XAttribute("name", Name == null ? "" : Name));
	
			
			// The element is appended to the parent only when one is given; it is returned either
			// way.
			if (null != xndParent)
			   xndParent.Add(xndRetVal);
                        

            return xndRetVal;
        } 

		public iosoResultViewerInfo FromXml(XElement xnd)
        {
			// Each read passes the current field value to the helper, and the method returns this
			// so it can be chained after a constructor.
			Used= XElementExtension.GetAttributeBool(xnd,"used",Used);
			ExeName = XElementExtension.GetAttributeString(xnd, "exe", ExeName);
			ExtName = XElementExtension.GetAttributeString(xnd,"ext", ExtName);
			ParamString = XElementExtension.GetAttributeString(xnd, "command_line", ParamString);
			Name = XElementExtension.GetAttributeString(xnd,"name", Name);
            return this;
        }

    }
}
