/*
 * Walks every part loaded in the NX session, copies its expressions, properties and mass values
 * into LINQ to XML elements, and writes them as one Project document to a template file.
 * EnumProject drives the run. It starts NX and loads the project only when the helper is not yet
 * initialized, makes each part the display and work part, and picks enumAssembly or enumPart
 * according to IsAssembly. Both builders share enumProperties and a mass-properties builder. Every
 * leaf element carries an in_outform string that joins a kind letter, a backslash path and the
 * value with pipes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.IO;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using NXOpen.Positioning;
using NXOpen.VectorArithmetic;
using NXOpen.Drawings;
using NXOpen.AssemblyManager;
using System.Xml;
using System.Xml.Linq; // для LINQ TO XML

namespace TaltaRen
{
    public  class nmNXLocalEnumerator: nmNXHelper
    {
        /// <summary>
        /// Returns the same Err object on every path. Success is marked by the WriteError call with
        /// an empty message and code 0, and failure by code 610 in the catch. sFullPath2NXProject
        /// is loaded only when NX was not initialized, yet it is always written as the
        /// projectFullPath attribute.
        /// </summary>
        public static NXErrorDesc EnumProject(string sFullPath2NXProject,string sFullPath2ProjectTemplate,AdditParams addPrms)
        {
            PartLoadStatus partLoadStatus1; // по факту - bogus
            // When the helper is already initialized, the parts already in the session are
            // enumerated and no project is loaded.
            if (!IsInitialized())
            {
                if (!RunNXParametric())
                {
                    return Err;
                }
                if (!LoadNXProject(sFullPath2NXProject))
                {
                    return Err;
                }
            }

            try
            {
                List<XElement> templateComponents = new List<XElement>();
                foreach (Part part in _theSession.Parts)
                {
                    // Each part is fully loaded and made the display and work part before it is
                    // read, so the builders below see its features and expressions.
                    part.LoadThisPartFully();
                    _theSession.Parts.SetDisplay(part, false, false, out partLoadStatus1);
                    _theSession.Parts.SetWork(part);

                    //определяем, что деталь является сборкой, т.е. в ней имеются дочерние компоненты                
                    if (IsAssembly(part))
                    {// Если это сборка -----
                        //считан корневой компонент - сборка

                        //вносим корневую сборку в шаблон
                        templateComponents.Add(enumAssembly("",part));
                    }
                    else
                    {
                        // The prefix is empty for these top-level elements, so their fullname and
                        // in_outform paths start with a backslash; a part with leaf bracket gets
                        // fullname \bracket.
                        templateComponents.Add(enumPart("", part));
                    }
                }

                // A false result stops the run before NX is released and before any template file
                // is written.
                if (!GenerateAdditionalFiles(addPrms, true))
                {
                    return Err;
                }


                // All data needed for the template has already been copied into XElement strings,
                // so NX can be released before the XML is assembled. The calls that follow force a
                // collection, run pending finalizers and collect again, so objects freed by those
                // finalizers are reclaimed too.
                ReleaseNX();
                GC.GetTotalMemory(true);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

                XElement projectElement    /*XML-элемент "описание проекта"*/
                = new XElement("Project"
                              //ат рибут "Полное имя-разрешение - полный путь к проекту NX"
                              , new XAttribute("projectFullPath", sFullPath2NXProject)
                              //объекты, описывающие части проекта - выше в списке мы их заполнили
                              , templateComponents);

                XDocument doc1    /*объект-документ, с которым будем работать*/
                = new XDocument(
                                projectElement//root-элемент документа
                               );

                //запись в файл с кодировкой "UTF-8 без BOM"
                XmlWriterSettings settings = new XmlWriterSettings();
                // UTF8Encoding(false) keeps the writer from emitting a byte-order mark, so the
                // bytes decoded below do not begin with a BOM character.
                settings.Encoding = new UTF8Encoding(false);


                MemoryStream ms = new MemoryStream();
                
                StringBuilder strBldr = new StringBuilder();
                using (XmlWriter xwrtr = XmlWriter.Create(ms, settings))
                {
                    doc1.Save(xwrtr);
                }

                // The buffer is decoded back to text and written with File.WriteAllText, whose
                // default encoding is UTF-8 without a BOM, so the file matches the utf-8
                // declaration the writer put at the top.
                string sFromBuffer = Encoding.UTF8.GetString(ms.ToArray());
                File.WriteAllText(sFullPath2ProjectTemplate, sFromBuffer);

                WriteError("", 0);
                return Err; //успех
            }
            catch (Exception excNX)
            {
                // Any exception from NX calls or file I/O ends here with code 610, and the stack
                // trace is appended to the message.
                WriteError("ошибка перечисления содержимого проекта NX. Дополнительная информация: " + excNX.Message + "\nstack: " + excNX.StackTrace, 610);
                return Err;
            }
        }

        /// <summary>
        /// Emits only the assembly's own properties and mass values; no child components are
        /// visited here.
        /// </summary>
        private static XElement enumAssembly(string sPrefix,Part part)
        {
            return new XElement("assembly"
                                , new XAttribute("name", part.Leaf)
                                , new XAttribute("fullname", sPrefix + "\\" + part.Leaf) 
                                , enumProperties(sPrefix, part)
                                , enumAssmblMassProperties(sPrefix, part)
                                );
        }

        /// <summary>
        /// Maps an expression to text by its Type, compared case-insensitively. The types string,
        /// number, integer and boolean are handled, while any other type or a null expression gives
        /// an empty string. Number values go through ToString, so their decimal separator follows
        /// the current culture.
        /// </summary>
        protected static string GetExpStringValue(Expression exp)
        {
            if (exp == null)
                return "";
            string sTp = exp.Type.ToLower();

            if (sTp == "string")
                return exp.StringValue;
            else if (sTp == "number")
                return exp.Value.ToString();
            else if (sTp == "integer")
                return exp.IntegerValue.ToString();
            else if (sTp == "boolean")
                return exp.BooleanValue.ToString();
            return "";
        }

        /// <summary>
        /// Builds a part element whose dimensions node groups expressions by feature. Internal
        /// features are skipped, and a feature with no expressions is left out entirely, so
        /// dimensions may end up empty.
        /// </summary>
        private static XElement enumPart(string sPrefix,Part part)
        {
            //перечисляем содержимое узла features
            Feature[] arrFeatures = part.Features.ToArray();
            List<XElement> arrFeatures2Templ = new List<XElement>();
            for (int j = 0; j < arrFeatures.Length; j++)
            {
                Feature featr = arrFeatures[j];
                if (!featr.IsInternal)
                {
                    // берем выражения только в пользовательских фичах
                    Expression[] featrExps = featr.GetExpressions();
                    List<XElement> featrExps2Templ = new List<XElement>();
                    for (int k = 0; k < featrExps.Length; k++)
                    {
                        Expression exp = featrExps[k];
                        string val = GetExpStringValue(exp);
                        // Example: an empty prefix, part leaf bracket, feature EXTRUDE(2) and
                        // expression p3 with value 10 give D|\bracket\EXTRUDE(2)\p3|10|.
                        string sInOutForm = "D|" + sPrefix + "\\" + part.Leaf + "\\" + featr.JournalIdentifier + "\\" + exp.Name + "|" + val + "|";
                        // The name attribute joins the expression name and the part leaf, as in
                        // p3.bracket, so the same expression name in two parts stays distinct.
                        featrExps2Templ.Add(new XElement(
                                    "dimension"
                                , new XAttribute("name", exp.Name + "." + part.Leaf)
                                , new XAttribute("type", getTypeFromDim(exp))
                                , new XAttribute("formula", getFormulaFromDim(exp))
                                , new XAttribute("desc", exp.Description)
                                , new XAttribute("value", val)
                                , new XAttribute("in_outform", sInOutForm)
                                ));
                    }
                    if (featrExps.Length > 0)
                        arrFeatures2Templ.Add(new XElement(
                                 "feature"
                               , new XAttribute("name", featr.JournalIdentifier)
                               , featrExps2Templ));
                }
            }

            XElement xPart = new XElement("part"
                                       , new XAttribute("name", part.Leaf)
                                       , new XAttribute("fullname", sPrefix + "\\" + part.Leaf)
                                       , new XElement("dimensions"
                                               , arrFeatures2Templ
                                                  )
                                        ,enumProperties(sPrefix, part)
                                        ,enumPartMassProperties(sPrefix,part)
                                        );

            return xPart;
        }

        /// <summary>
        /// Lists the part's expressions as Property elements. A null Expressions collection yields
        /// an empty Properties element.
        /// </summary>
        private static XElement enumProperties(string sPrefix,Part part)
        {
            if (((BasePart)part).Expressions == null)
                return new XElement("Properties");//нет свойств. возврат пустого объекта
            Expression[] featrExps = ((BasePart)part).Expressions.ToArray();
            List<XElement> partProp2Templ = new List<XElement>();
            for (int k = 0; k < featrExps.Length; k++)
            {
                Expression exp = featrExps[k];
                // Only expressions with an empty Description pass, so the desc attribute written
                // below is always empty. Each kept expression gives an entry such as
                // P|\bracket\p3|10|.
                if (exp.Description != "")
                    continue;

                string val = GetExpStringValue(exp);

                partProp2Templ.Add(
                            new XElement(
                                "Property"
                               , new XAttribute("name", exp.Name + "." + part.Leaf)
                               , new XAttribute("type", getTypeFromDim(exp))
                               , new XAttribute("formula", getFormulaFromDim(exp))
                               , new XAttribute("desc", exp.Description)
                               , new XAttribute("value", val)
                               , new XAttribute("in_outform", "P|" + sPrefix + "\\" + part.Leaf + "\\" + exp.Name + "|" + val + "|")
                             )
                        );
            }
            XElement xPart = new XElement(
                                 "Properties"
                                , partProp2Templ
                             );
            return xPart;
        }


        /// <summary>
        /// Reads the array returned by GetAssmblMassPropBase and publishes entries 2, 1, 46 and 0
        /// under the labels mass, volume, density and area, so the array must hold at least 47
        /// entries. The doubles are formatted with the current culture when they are concatenated
        /// into in_outform.
        /// </summary>
        private static XElement enumAssmblMassProperties(string sPrefix, Part part)
        {
            double[] dMProps = GetAssmblMassPropBase(part);
            List<XElement> xPartMP = new List<XElement>();
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "mass." + part.Leaf)
                               , new XAttribute("value", dMProps[2])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "mass|" + dMProps[2] + "|"))
                        );
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "volume." + part.Leaf)
                               , new XAttribute("value", dMProps[1])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "volume|" + dMProps[1] + "|"))
                        );
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "density." + part.Leaf)
                               , new XAttribute("value", dMProps[46])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "density|" + dMProps[46] + "|"))
                        );
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "area." + part.Leaf)
                               , new XAttribute("value", dMProps[0])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "area|" + dMProps[0] + "|"))
                        );

            return new XElement("massProperties", xPartMP);
        }

        /// <summary>
        /// Has the same layout and labels as the assembly version, but takes its numbers from
        /// GetPartMassPropBase, so parts and assemblies produce massProperties of one shape.
        /// </summary>
        private static XElement enumPartMassProperties(string sPrefix, Part part)
        {
            double[] dMProps = GetPartMassPropBase(part);
            List<XElement> xPartMP = new List<XElement>();
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "mass." + part.Leaf)
                               , new XAttribute("value", dMProps[2])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "mass|" + dMProps[2] + "|"))
                        );
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "volume." + part.Leaf)
                               , new XAttribute("value", dMProps[1])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "volume|" + dMProps[1] + "|"))
                        );
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "density." + part.Leaf)
                               , new XAttribute("value", dMProps[46])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "density|" + dMProps[46] + "|"))
                        );
            xPartMP.Add(new XElement("MProperty"
                               , new XAttribute("name", "area." + part.Leaf)
                               , new XAttribute("value", dMProps[0])
                               , new XAttribute("in_outform", "MP|" + sPrefix + "\\" + part.Leaf + "\\" + "area|" + dMProps[0] + "|"))
                        );

            return new XElement("massProperties", xPartMP);
        }
    }
}
