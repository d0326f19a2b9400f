/*
 * Describes a model manager as a name, a free-form properties string and per-language locales
 * whose templates hold lines such as system_parameter#manager_name=General. Managers come either
 * from an XML string with Root/ModelManager/Locale elements through LoadModelManagerList, or from
 * the XElement layout that ToXml writes and FromXml reads back. CurrentLocale picks the locale
 * that matches the UI language folder, then falls back to the default language and finally to any
 * stored locale. ToString reads that locale's template to get a display name, and
 * LoadModelManagerList reads it to build Properties. CreateCopy produces a manager whose locales
 * are separate objects.
 */
using System;
namespace nmProjInfo
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using nmMUI;
    using nmShared;
    using nmRegMUIConst;
    using static nmMUI.nmMuiSettings;

    /// <summary>
    /// Класс инфомации о менеджере модели
    /// </summary>
    [Serializable]
    public class iosoAgentModelManagerInfo
    {
        /// <summary>
        /// Класс инфомации о локали менеджера модели
        /// </summary>
        [Serializable]
        public class Locale
        {
            /// <summary>
            /// имя языка, локали
            /// </summary>
            public string Language;
            /// <summary>
            /// шаблон
            /// </summary>
            public string Template;
            public string HeaderText;
            public string HeaderDescription;

            public const string DefaultXmlName = "locale";
            /// <summary>
            /// Конструктор
            /// </summary>
            public Locale()
            {
            }
            /// <summary>
            /// Конструктор с параметрами
            /// </summary>
            /// <param name="language"></param>
            /// <param name="data"></param>
            /// <param name="headerText"></param>
            /// <param name="headerDescription"></param>
            public Locale(string language, string data, string headerText = null, string headerDescription = null)
            {
                this.Language = language;
                this.Template = data;
                this.HeaderText = headerText;
                this.HeaderDescription = headerDescription;
            }


            /// <summary>
            /// Copies all four fields into a new Locale; strings are immutable, so editing the copy
            /// leaves the original untouched.
            /// </summary>
            public Locale CreateCopy()
            {
                return new Locale(this.Language, this.Template, this.HeaderText, this.HeaderDescription);
            }

            #region Svae Load

            /// <summary>
            /// Writes each field as an attribute, writing null as an empty string, and appends the
            /// element to the parent when one is given. It returns the element so a caller can add
            /// attributes, as the manager's ToXml does with key.
            /// </summary>
            public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
            {
                var xnd = new XElement(name);
                xnd.Add(new XAttribute("language", this.Language == null ? "" : this.Language));
                xnd.Add(new XAttribute("template", this.Template == null ? "" : this.Template));
                xnd.Add(new XAttribute("header_text", this.HeaderText == null ? "" : this.HeaderText));
                xnd.Add(new XAttribute("header_hescription", this.HeaderDescription == null ? "" : this.HeaderDescription));

                if (xndParent != null)
                    xndParent.Add(xnd);

                return xnd;
            }

            /// <summary>
            /// Each field falls back to its current value, and the Locale itself is returned so new
            /// Locale().FromXml(...) works in one expression.
            /// </summary>
            public Locale FromXml(XElement xnd)
            {
                this.Language = xnd.GetAttributeString("language", this.Language);
                this.Template = xnd.GetAttributeString("template", this.Template);
                this.HeaderText = xnd.GetAttributeString("header_text", this.HeaderText);
                this.HeaderDescription = xnd.GetAttributeString("header_hescription", this.HeaderDescription);

                return this;
            }
            #endregion
        }

        /// <summary>
        /// Название менеджера
        /// </summary>
        public string Name;

        /// <summary>
        /// Локали
        /// </summary>
        public Dictionary<string, Locale> Locales = new Dictionary<string, Locale>();

        /// <summary>
        /// Параметры менеджера
        /// </summary>
        public string Properties;

        public const string DefaultXmlName = "manager";

        /// <summary>
        /// Создать менеджер по умолчанию "General"
        /// </summary>
        /// <returns></returns>
        public static iosoAgentModelManagerInfo CreateGeneral()
        {
            // Keys are lowercase to match CurrentLocale's lookup, and each template carries the
            // manager_name line that ToString shows, so a Russian UI sees the Russian name.
            return new iosoAgentModelManagerInfo()
            {
                Name = "General",
                Locales =
                {
                    { "english", new Locale("English", "system_parameter#manager_name=General", null, null)},
                    { "russian", new Locale("Russian", "system_parameter#manager_name=Средствами OS", null, null)}
                }
            };
        }

        /// <summary>
        /// Это менеджер "General"?
        /// </summary>
        public bool General=>this.Name == "General";

        /// <summary>
        /// Загрузить список менеджеров из строки
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static List<iosoAgentModelManagerInfo> LoadModelManagerList(string xml)
        {
            // Returns null when the string is not well-formed XML or has no Root element at the
            // top, and an empty list when Root has no ModelManager children.
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.LoadXml(xml);
            }
            catch (Exception)
            {
                return null;
            }

            XmlNode root = xmlDoc.SelectSingleNode("Root");
            if (root == null)
            {
                return null;
            }

            var list = new List<iosoAgentModelManagerInfo>();

            XmlNodeList mmNodes = root.SelectNodes("ModelManager");
            if (mmNodes == null || mmNodes.Count <= 0)
            {
                return list;
            }

            foreach (XmlNode mmNode in mmNodes)
            {
                iosoAgentModelManagerInfo mm = new iosoAgentModelManagerInfo();

                mm.Name = XmlHelper.XmlGetAtribute(mmNode, "Name", null);

                // A manager without a Name attribute is skipped along with all its locales.
                if (string.IsNullOrWhiteSpace(mm.Name))
                {
                    continue;
                }

                // Добавляем менеджер
                list.Add(mm);

                // The manager is already in the list at this point, so one with no Locale children
                // is returned with no locales and with Properties left null.
                var locNodes = mmNode.SelectNodes("Locale");
                if (locNodes == null || locNodes.Count == 0)
                {
                    continue;
                }

                foreach (XmlNode locNode in locNodes)
                {
                    Locale loc = new Locale();

                    loc.Language = XmlHelper.XmlGetAtribute(locNode, "Language", null);
                    if (string.IsNullOrWhiteSpace(loc.Language))
                    {
                        continue;
                    }

                    loc.Template = locNode.InnerText;

                    // Keys are the lowercased Language attribute, so Language="English" is stored
                    // under "english". A second Locale with the same language in one manager makes
                    // Add throw, and nothing here catches that.
                    mm.Locales.Add(loc.Language.ToLower(), loc);
                }

                nmDynamicObject d = new nmDynamicObject();

                // Properties come from the locale that CurrentLocale picks for the running UI
                // language, with each property formatted as name=value followed by a newline.
                Locale cLoc = mm.CurrentLocale;
                if (cLoc != null)
                {
                    d.LoadPropertiesFromLORNETROOptDescString(cLoc.Template);
                    mm.Properties = d.GetAlgProperties("{0}={1}\n");
                }
            }

            return list;
        }

        /// <summary>
        /// Копия менеджера
        /// </summary>
        /// <returns></returns>
        public iosoAgentModelManagerInfo CreateCopy()
        {
            // Each locale goes through Locale.CreateCopy, so the copy's dictionary and Locale
            // objects are separate from this manager's.
            iosoAgentModelManagerInfo n = new iosoAgentModelManagerInfo();

            n.Name = this.Name;
            n.Properties = this.Properties;

            foreach (var item in this.Locales)
            {
                n.Locales.Add(item.Key, item.Value.CreateCopy());
            }
            return n;
        }

        /// <summary>
        /// Локаль для текущего языка
        /// </summary>
        public Locale CurrentLocale
        {
            get
            {
                if (this.Locales.Count == 0) return null;

                // The language is the last folder of the language path: "...\Russian\" loses its
                // trailing separator and yields "Russian".
                string curLang_RK = sPathToCurrentLang;

                if (curLang_RK[curLang_RK.Length - 1] == System.IO.Path.DirectorySeparatorChar)
                    curLang_RK = curLang_RK.Substring(0, curLang_RK.Length - 1);

                string name = Path.GetFileName(curLang_RK);

                // Only English and Russian folder names are used as they are; any other name is
                // replaced by the default language value before the lookup.
                switch (name.ToLower())
                {
                    case "english":
                    case "russian":
                        break;
                    default:
                        name = nmMUIConst.cs_DefLangRegKeyVal;
                        break;
                }

                string key = name.ToLower();

                if (this.Locales.ContainsKey(key))
                {
                    return this.Locales[key];
                }

                // If no locale matches the UI language, the default language's locale is tried
                // next.
                key = nmMUIConst.cs_DefLangRegKeyVal.ToLower();

                if (this.Locales.ContainsKey(key))
                {
                    return this.Locales[key];
                }

                // Last resort is the first locale the dictionary enumerates, so a manager holding
                // just one locale of another language still gets a locale.
                return this.Locales.Values.ToArray()[0];

            }
        }

        /// <summary>
        /// Строковое представление
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Scans the current template line by line for system_parameter#manager_name=Value. For
            // example, "system_parameter#manager_name=General" splits on '#' into system_parameter
            // and manager_name=General, then on '=' into manager_name and General, which gives
            // "General". If no line matches, the template is missing, or any exception occurs,
            // Name is returned.
            try
            {
                const string _sp = "system_parameter";
                const string _mn = "manager_name";

                var loc = this.CurrentLocale;
                if (loc == null || string.IsNullOrWhiteSpace(loc.Template))
                {
                    return this.Name;
                }

                string[] lns = loc.Template.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lns)
                {
                    string[] froupLine = line.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // A zero result means the trimmed first segment matches system_parameter with
                    // the same letter case.
                    if (froupLine.Length < 2 || string.Compare(_sp, froupLine[0].Trim()) != 0)
                    {
                        continue;
                    }

                    string[] keyVal = froupLine[1].Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (keyVal.Length < 2 || string.Compare(_mn, keyVal[0].Trim()) != 0)
                    {
                        continue;
                    }

                    return keyVal[1].Trim();
                }
            }
            catch
            {
            }
            return this.Name;
        }

        #region Save Load Xml
        /// <summary>
        /// Writes each locale inside locales tagged with its dictionary key, so FromXml can rebuild
        /// the dictionary with the same keys whatever the Language values are.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            var xnd = new XElement(name);
            xnd.Add(new XAttribute("name", this.Name));
            xnd.Add(new XAttribute("properties", this.Properties == null ? "" : this.Properties));

            var xnlLocales = new XElement("locales");
            xnd.Add(xnlLocales);

            foreach (var item in this.Locales)
            {
                item.Value.ToXml(xnlLocales, Locale.DefaultXmlName).Add(new XAttribute("key", item.Key));
            }

            if (xndParent != null)
                xndParent.Add(xnd);

            return xnd;
        }

        /// <summary>
        /// Null input gives null, and a missing name or properties attribute keeps the current
        /// value.
        /// </summary>
        public iosoAgentModelManagerInfo FromXml(XElement xnd)
        {
            if (xnd == null)
                return null;

            this.Name = xnd.GetAttributeString("name", this.Name);
            this.Properties = xnd.GetAttributeString("properties", this.Properties);

            var xnlLocales = xnd.Element("locales");
    
            // Locales are replaced only when a locales element is present. Locale elements without
            // a key attribute are skipped, and a repeated key makes Add throw.
            if (xnlLocales != null)
            {
                this.Locales.Clear();
                foreach (var item in xnlLocales.Elements(Locale.DefaultXmlName))
                {
                    var key = item.GetAttributeString("key", null);
                    if (key != null)
                    {
                        this.Locales.Add(key, new Locale().FromXml(item));
                    }
                }
            }

            return this;
        }
        #endregion
    }
}
