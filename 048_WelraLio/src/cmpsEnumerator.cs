/*
 * Exports a KOMPAS-3D model's variables and mass properties to an XML project template, and
 * separately runs the additional-file generation step, using helpers inherited from cmpsHelper.
 * Both public entry points start the application and load the project only when IsInitialized
 * reports false. They then call GenerateAdditionalFiles, ReleaseNX and a forced garbage
 * collection, and report status through WriteError and the shared Err. For the template, enumPart
 * builds one element per part, and each part element gets a Properties child from enumProperties
 * and a massProperties child from enumPartMassProperties. Every enumPart call records the part
 * name in the static _PartKey list, which the recursive EnumProject overload checks to skip names
 * it has already seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using KompasAPI7;
using System.Windows.Forms;
using Kompas6Constants;
using System.Xml.Linq;
using System.IO;
using Kompas6API5;
using System.Xml;

namespace WelraLio
{
    public class cmpsEnumerator : cmpsHelper
    {
        /// <summary>
        /// Names of every part passed to enumPart, kept for the life of the process because the
        /// list is static and nothing here clears it; the private EnumProject uses it to emit each
        /// name once.
        /// </summary>
        private static List<string> _PartKey = new List<string>();

        /// <summary>
        /// Returns the shared Err descriptor in every path: early with whatever the start, load or
        /// generation helpers left there, after WriteError with code 0 on success, or after
        /// WriteError with code 610 when an exception is caught.
        /// </summary>
        public static NXErrorDesc GenNeutralGeometry(string sFullPath2NXProject, AdditParams addPrms)
        {
            // When the helper is already initialized, the path argument is not loaded, and work
            // continues on whatever document is currently open.
            if (!IsInitialized())
            {
                if (!RunNXParametric(true)) return Err;
                if (!LoadNXProject(sFullPath2NXProject)) return Err;
            }
            try
            {
                if (!GenerateAdditionalFiles(addPrms, true)) return Err;
                ReleaseNX();
                // GetTotalMemory(true) forces a collection, and Collect, WaitForPendingFinalizers,
                // Collect runs finalizers and then reclaims what they released, so objects left
                // unreferenced after ReleaseNX are cleaned up before returning.
                GC.GetTotalMemory(true);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                // An empty message with code 0 is written before returning, so the caller receives
                // Err in its success state rather than the state left by an earlier failure.
                WriteError("", 0);
                return Err;
            }
            catch (System.Exception ex)
            {
                WriteError("Ошибка сохранения геометрии в нейтральном формате. Дополнительная информация: " +
                    ex.Message + "\nstack: " + ex.StackTrace, 610);
            }
            return Err;
        }

        /// <summary>
        /// Walks the tree depth first and adds children before their assembly, so for an assembly A
        /// containing parts P1 and P2 the list reads P1, P2, A. A false from any child stops the
        /// walk and is passed upward.
        /// </summary>
        private static bool EnumProject(Part7 startPart, List<XElement> content)
        {
                // A name already in _PartKey returns true without adding anything, so a part used
                // twice, or seen in an earlier run, appears only once.
                if (_PartKey.Contains(startPart.Name)) return true;
            

            if (startPart.Detail)
            {
                content.Add(enumPart("part", "",startPart));
            }
            else
            {
                foreach (Part7 subPart in startPart.Parts)
                {
                    if(!EnumProject(subPart, content))return false;
                }
                content.Add(enumPart("assembly", "", startPart));
            }
            return true;
        }
        /// <summary>
        /// Writes an XML template describing only the active document's top part, not its subparts,
        /// then returns Err with code 0 on success, code 10 for an unsupported document type, or
        /// code 610 on an exception.
        /// </summary>
        public static NXErrorDesc EnumProject(string sFullPath2NXProject, string sFullPath2ProjectTemplate, AdditParams addPrms)
        {
            if (!IsInitialized())
            {
                if (!RunNXParametric(true)) return Err;
                if (!LoadNXProject(sFullPath2NXProject)) return Err;
            }
            try
            {
                List<XElement> elProject = new List<XElement>();
                IKompasDocument3D ActivDoc = (IKompasDocument3D)_KompasApp.ActiveDocument;
                // Part and assembly documents differ only in the element name, "part" or
                // "assembly"; both are described through TopPart with an empty prefix.
                if (ActivDoc.Type == KompasAPIObjectTypeEnum.ksObjectPartDocument)
                {
                    elProject.Add(enumPart("part", "", ActivDoc.TopPart));
                }
                else if (ActivDoc.Type == KompasAPIObjectTypeEnum.ksObjectAssemblyDocument)
                {
                    elProject.Add(enumPart("assembly", "", ActivDoc.TopPart));
                }
                else
                {
                    // On this path NX is released before returning, so the caller does not need to
                    // clean up after an unsupported document.
                    WriteError("Несовместимый тип документа КОМПАС 3-D, для интеграции поддерживаются документы типа сборка или деталь.", 10);

                    ReleaseNX();
                    return Err;
                }
                if (!GenerateAdditionalFiles(addPrms, true)) return Err;
                ReleaseNX();
                GC.GetTotalMemory(true);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                // The root Project element carries the source path as projectFullPath and holds
                // the single part or assembly element built above.
                XElement prjElement = new XElement("Project", new XAttribute("projectFullPath", sFullPath2NXProject), elProject);
                XDocument xDoc = new XDocument(prjElement);
                // Saving through an XmlWriter on a byte stream keeps encoding="utf-8" in the XML
                // declaration, which a StringWriter would report as utf-16. UTF8Encoding(false)
                // keeps a byte order mark out of the bytes that are decoded back into a string.
                XmlWriterSettings settings = new XmlWriterSettings() { Encoding = new UTF8Encoding(false) };
                MemoryStream mStream = new MemoryStream();
                using (XmlWriter writer = XmlWriter.Create(mStream, settings))
                {
                    xDoc.Save(writer);
                }
                string strXML = Encoding.UTF8.GetString(mStream.ToArray());

                // File.WriteAllText writes UTF-8 without a byte order mark and replaces any
                // existing file at this path.
                File.WriteAllText(sFullPath2ProjectTemplate, strXML);
                WriteError("", 0);
                return Err;
            }
            catch (System.Exception ex)
            {
                WriteError("ошибка перечисления содержимого проекта КОМПАС-3D. Дополнительная информация: " +
                    ex.Message + "\nstack: " + ex.StackTrace, 610);
            }
            return Err;
        }

        /// <summary>
        /// Registers the part name in _PartKey before building the element, so the private
        /// EnumProject treats the part as done even if building its children throws. With an empty
        /// prefix and part "Body", fullname becomes "\Body".
        /// </summary>
        private static XElement enumPart(string typeName, string sPrefix, Part7 topPart)
        {
            _PartKey.Add(topPart.Name);

            return new XElement(typeName, new XAttribute("name", topPart.Name), new XAttribute("fullname", sPrefix + "\\" + topPart.Name),
                enumProperties(sPrefix, topPart),
                enumPartMassProperties(sPrefix, topPart)
                );
        }
        private static XElement enumProperties(string sPrefix, Part7 part)
        {
            IFeature7 feature7 = (IFeature7)part;
            // The same two false arguments are passed here and to Variable below, so the index
            // range matches the count. A count of zero yields an empty Properties element.
            int cnt = feature7.VariablesCount[false, false];
            List<XElement> elFills = new List<XElement>();
            for (int i = 0; i < cnt; i++)
            {
                IVariable7 var = feature7.Variable[false, false, i];
                // For variable "L" with value 10 on part "Body" and an empty prefix, name is
                // "L.Body", and in_outform is "P|\Body\L|10|": a P tag, the backslash path, the
                // value, and a trailing bar. The type attribute is always the literal "[no
                // units]", and formula comes from getFormulaFromDim applied to the variable
                // expression.
                elFills.Add(new XElement("Property", new XAttribute("name", var.Name + "." + part.Name), new XAttribute("type", "[no units]"),
                    new XAttribute("formula", getFormulaFromDim(var.Expression)),
                    new XAttribute("desc", var.Note), new XAttribute("value", var.Value),
                    new XAttribute("in_outform", "P|" + sPrefix + "\\" + part.Name + "\\" + var.Name + "|" + var.Value.ToString() + "|"))
                    );
            }
            return new XElement("Properties", elFills);
        }
        /// <summary>
        /// Emits 22 MProperty entries in a fixed order: mass, volume, density, area, the Xc Yc Zc
        /// values, the Jx Jy Jz, Jxy Jxz Jyz and Jx0 Jy0 Jz0 groups, then LX, Ly, Lz, Lxy, Lxz and
        /// Lyz. Each uses the "MP|prefix\part\key|value|" layout and the name "key.part".
        /// </summary>
        private static XElement enumPartMassProperties(string sPrefix, Part7 part)
        {
            IMassInertiaParam7 mprm = (IMassInertiaParam7)part;
            List<XElement> elFills = new List<XElement>();
            // The part is cast straight to IMassInertiaParam7; every value below is read from that
            // one object, so all entries describe the same part.
            elFills.Add(new XElement("MProperty", new XAttribute("name", "mass." + part.Name), new XAttribute("value", mprm.Mass),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "mass" + "|" + mprm.Mass.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "volume." + part.Name), new XAttribute("value", mprm.Volume),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "volume" + "|" + mprm.Volume.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "density." + part.Name), new XAttribute("value", mprm.Density),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "density" + "|" + mprm.Density.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "area." + part.Name), new XAttribute("value", mprm.Area),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "area" + "|" + mprm.Area.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Xc." + part.Name), new XAttribute("value", mprm.Xc),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Xc" + "|" + mprm.Xc.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Yc." + part.Name), new XAttribute("value", mprm.Yc),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Yc" + "|" + mprm.Yc.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Zc." + part.Name), new XAttribute("value", mprm.Zc),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Zc" + "|" + mprm.Zc.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jx." + part.Name), new XAttribute("value", mprm.Jx),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jx" + "|" + mprm.Jx.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jy." + part.Name), new XAttribute("value", mprm.Jy),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jy" + "|" + mprm.Jy.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jz." + part.Name), new XAttribute("value", mprm.Jz),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jz" + "|" + mprm.Jz.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jxy." + part.Name), new XAttribute("value", mprm.Jxy),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jxy" + "|" + mprm.Jxy.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jxz." + part.Name), new XAttribute("value", mprm.Jxz),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jxz" + "|" + mprm.Jxz.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jyz." + part.Name), new XAttribute("value", mprm.Jyz),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jyz" + "|" + mprm.Jyz.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jx0." + part.Name), new XAttribute("value", mprm.Jx0),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jx0" + "|" + mprm.Jx0.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jy0." + part.Name), new XAttribute("value", mprm.Jy0),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jy0" + "|" + mprm.Jy0.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Jz0." + part.Name), new XAttribute("value", mprm.Jz0),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Jz0" + "|" + mprm.Jz0.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "LX." + part.Name), new XAttribute("value", mprm.LX),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "LX" + "|" + mprm.LX.ToString() + "|")
                ));
            // The LY value is labelled "Ly" in both its name and its in_outform path, while the X
            // entry keeps "LX".
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Ly." + part.Name), new XAttribute("value", mprm.LY),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Ly" + "|" + mprm.LY.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Lz." + part.Name), new XAttribute("value", mprm.Lz),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Lz" + "|" + mprm.Lz.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Lxy." + part.Name), new XAttribute("value", mprm.Lxy),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Lxy" + "|" + mprm.Lxy.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Lxz." + part.Name), new XAttribute("value", mprm.Lxz),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Lxz" + "|" + mprm.Lxz.ToString() + "|")
                ));
            elFills.Add(new XElement("MProperty", new XAttribute("name", "Lyz." + part.Name), new XAttribute("value", mprm.Lyz),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Name + "\\" + "Lyz" + "|" + mprm.Lyz.ToString() + "|")
                ));
            // The massProperties element is returned as the last child of the part element built
            // in enumPart, after Properties.
            return new XElement("massProperties", elFills);
        }
    }
}
