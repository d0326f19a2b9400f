/*
 * Reads an open Creo Parametric model through the pfcls API and returns its structure as an XML
 * string. enumContent makes sure a Creo session and model are ready, then picks the walk by model
 * type: assemblies go through enumAssembly, which recurses into sub-assemblies and hands parts to
 * enumDimensionsFromPart. Every assembly and part element also gets a Properties block from
 * enumProperties and a massProperties block from enumMassProperties. All four builders share one
 * path scheme: a backslash-joined chain of parent FullName values is passed down as sPrefix, and
 * each emitted item carries an in_outform string of the form "kind|path|value|". The session and
 * model come from the nmCreoHelper base class, and the session is released before the XML is
 * serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using pfcls;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace WelraRa
{
    /// <summary>
    /// класс для перечисления структуры creo-проекта
    /// </summary>
    public class nmCreoEnumerator:nmCreoHelper
    {


        /// <summary>
        /// функция осуществлением перечисления содержимого Creo проекта
        /// </summary>
        public static string enumContent(string sCreoParametricPath, string sFullPath2CreoProject, bool bShowCreoGUI=true)
        {
            // When the helper already reports an initialized session, both arguments are ignored
            // and the model already held in _model is enumerated; only the projectFullPath
            // attribute still takes sFullPath2CreoProject.
            if (!nmCreoHelper.IsInitialized()) {
                // Creo must be started before the project can be loaded; a failure at either step
                // returns an empty string, the same value the catch block returns.
                if (!RunCreoParametric(sCreoParametricPath, bShowCreoGUI))
                    return "";

                if (!LoadCreoProject(sFullPath2CreoProject, bShowCreoGUI))
                    return "";
            }


            // The whole enumeration, release and serialization run inside one try, so any pfcls or
            // XML exception ends up as a logged error and an empty result.
            String sResult;
            try
            {
                XElement xresult =null;
                // The top call passes an empty prefix, so the root element's fullname is just a
                // backslash followed by the model name. If the model is neither an assembly nor a
                // part, xresult stays null and LINQ to XML skips it, leaving an empty Project
                // element.
                if (_model.Type == pfcls.EpfcModelType.EpfcMDL_ASSEMBLY)
                    xresult = enumAssembly("",_session, _model);

                if (_model.Type == pfcls.EpfcModelType.EpfcMDL_PART)
                    xresult = enumDimensionsFromPart("", _model);

                

                // The session is released only after xresult is fully built, because the XElement
                // tree holds plain strings and no longer needs the live Creo objects.
                nmCreoHelper.ReleaseCreo();

                // make sure garbage's collected before checking total memory usage
                GC.GetTotalMemory(true);
                // GetTotalMemory(true) has already forced one collection; this collect, wait for
                // finalizers, collect sequence lets finalizers run on released wrapper objects and
                // then reclaims what they freed.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();

                // The root Project element records the requested project path, with the assembly
                // or part tree as its only child.
                XElement man = new XElement("Project", new XAttribute("projectFullPath", sFullPath2CreoProject), xresult);

                XDocument xml = new XDocument (man);

                StringBuilder stringBuilder = new StringBuilder();

                System.Xml.XmlWriterSettings settings = new XmlWriterSettings();
                // A UTF8Encoding without a byte-order mark keeps the decoded string from starting
                // with a BOM character, while the writer still declares utf-8 in the XML header.
                settings.Encoding = new UTF8Encoding(false);

                MemoryStream ms = new MemoryStream();
                using (XmlWriter xmlWriter = XmlWriter.Create(ms, settings))
                {
                    xml.Save(xmlWriter);
                }
                // The stream bytes are decoded back into a string after the writer is disposed,
                // which guarantees the writer has flushed everything into ms.
                sResult = Encoding.UTF8.GetString(ms.ToArray());
            }
            catch (Exception ex) {
                // The exception message is appended to a fixed text and logged with code 610, and
                // the caller only sees an empty string.
                nmCreoHelper.WriteError(string.Concat("ошибка перечисления содержимого проекта Crio Parametric. Дополнительная информация: ",ex.Message), 610);
                return "";
            }

            return sResult;
        }


        #region internal
        /// <summary>
        /// перечисление параметров сборки creo
        /// </summary>
        private static XElement enumAssembly(string sPrefix, pfcls.IpfcBaseSession session, pfcls.IpfcModel model)
        {

            // The model is cast to IpfcAssembly so its component features can be listed; the
            // caller has already checked that its type is an assembly.
            IpfcAssembly ipfcmodel = (IpfcAssembly)model;
            // Only component features are listed, which yields one entry per placed sub-model,
            // whether it is a part or a sub-assembly.
            IpfcFeatures features = ipfcmodel.ListFeaturesByType(false, EpfcFeatureType.EpfcFEATTYPE_COMPONENT);
                        //Обходим все компоненты данной сборки

            List<XElement> xcomponents = new List<XElement>();
            // Each component's model is retrieved through the session and walked with a prefix
            // extended by this assembly's name. For example, enumAssembly("", TOP) passes "\TOP"
            // to a child SUB, and SUB passes "\TOP\SUB" to its part BRK, whose fullname becomes
            // "\TOP\SUB\BRK". Components of any other model type add nothing.
            for (int i = 0; i < features.Count; i++)
            {
                IpfcComponentFeat compFeat = (IpfcComponentFeat)features[i];

                //Получим компонент данной сборки по его Descriptor
                IpfcModel componentModel = session.RetrieveModel(compFeat.ModelDescr);

                // виртуальный уровень
                if (componentModel.Type == pfcls.EpfcModelType.EpfcMDL_ASSEMBLY)
                    xcomponents.Add(enumAssembly(sPrefix + "\\" + model.FullName, session, componentModel));
                
                if (componentModel.Type == pfcls.EpfcModelType.EpfcMDL_PART)
                    xcomponents.Add(enumDimensionsFromPart(sPrefix + "\\" + model.FullName, componentModel));
                // конец виртуального уровня

                
            }

            // The assembly element holds its child elements in feature-list order, followed by the
            // assembly's own parameters and its mass data, all under the same prefix.
            XElement xassembly = new XElement("assembly", new XAttribute("name", model.FullName),
                new XAttribute("fullname", sPrefix + "\\" + model.FullName), 
                xcomponents, 
                enumProperties(sPrefix,model), 
                enumMassProperties(sPrefix,model));

            

            return xassembly;
        }

        /// <summary>
        /// функция перечисления размеров детали
        /// </summary>
        /// <returns>XML-объект со списком feature детали</returns>
        private static XElement enumDimensionsFromPart(string sPrefix, pfcls.IpfcModel model)
        {
            IpfcModelItemOwner modelItemOwner = (IpfcModelItemOwner)model;
            
            List<XElement> xfeatures = new List<XElement>();

            IpfcSolid solidmodel = (IpfcSolid)model;
            // Passing the nil feature type lists features of every type, so each feature of the
            // part is examined for dimensions.
            IpfcFeatures features = solidmodel.ListFeaturesByType(false, EpfcFeatureType.EpfcFeatureType_nil);
            //Обходим все features детали
            for (int i = 0; i < features.Count; i++)
            {
                IpfcFeature featItem = features[i];
                // The feature id is combined with FeatTypeName in the names below, which keeps
                // dimensions of two features of the same type apart.
                int featId = ((IpfcModelItem)featItem).Id;
                IpfcModelItems fitems = featItem.ListSubItems(EpfcModelItemType.EpfcITEM_DIMENSION);
                
                List<XElement> xdims = new List<XElement>();
                //Обходим все параметры feature

                for (int j = 0; j < fitems.Count; j++)
                {
                    IpfcModelItem fitem = fitems[j];


                    IpfcBaseDimension ibd = (IpfcBaseDimension)fitem;

                    // Dimension items whose DimType is nil are skipped, so only typed dimensions
                    // get a dimension element.
                    if (ibd.DimType != EpfcDimensionType.EpfcDimensionType_nil)
                    {
                        IpfcDimension id = (IpfcDimension)fitem;
                        // The in_outform string has the form "D|prefix\part\featuretype id
                        // N\dimname|value|"; for prefix "\TOP", part BRK, feature type F with id
                        // 12, dimension d5 and value 25, it gives "D|\TOP\BRK\F id 12\d5|25|".
                        string sInOut = string.Concat("D|", sPrefix, "\\", model.FullName, "\\", featItem.FeatTypeName, " id ", featId.ToString(), "\\", fitem.GetName(), "|", ibd.DimValue.ToString(), "|");
                        // The name attribute runs in the opposite order, from dimension to feature
                        // to part, for example "d5.F_id12.BRK". It does not include the prefix.
                        xdims.Add(new XElement("dimension", new XAttribute("name", fitem.GetName() + "." + featItem.FeatTypeName + "_id" + featId.ToString() + "." + model.FullName), 
                            new XAttribute("type",nmCreoHelper.getTypeFromDim(ibd)), 
                            new XAttribute("in_outform",sInOut)));
                    }
                }
                // A feature appears whenever it has at least one dimension item, even if every
                // item was skipped by the nil-type check; that feature element is then empty.
                if (fitems.Count > 0)
                    xfeatures.Add(new XElement("feature", new XAttribute("name", featItem.FeatTypeName + " id " + featId.ToString()), xdims));
                
            }

            // The part element wraps the features in a dimensions child, then adds the part's
            // parameters and mass data, built with the same prefix.
            XElement xdimensions = new XElement("part", new XAttribute("name", model.FullName), 
                new XAttribute("fullname", sPrefix+"\\"+model.FullName),
                new XElement("dimensions", xfeatures), 
                enumProperties(sPrefix,model), 
                enumMassProperties(sPrefix,model));

            return xdimensions;

            
        }

        /// <summary>
        /// функция перечисления свойств модели
        /// </summary>
        private static XElement enumProperties(string sPrefix, pfcls.IpfcModel model)
        {


            // The model must implement IpfcParameterOwner; both assemblies and parts are passed
            // here.
            IpfcParameterOwner paramOwner = (IpfcParameterOwner)model;
            IpfcParameters parameters = paramOwner.ListParams();

            List<XElement> xproperties = new List<XElement>();
            for (int i=0; i<parameters.Count; i++)
            {
                IpfcParameter p = parameters[i];
                IpfcParamValue newVal = null;
                // A parameter without units is read as its raw value, while a parameter with units
                // is read through GetScaledValue. The value chosen here drives both the type
                // attribute and the value in in_outform.
                if (p.Units == null)
                {
                    newVal = ((IpfcBaseParameter)p).Value;
                }
                else
                {
                    newVal = p.GetScaledValue();
                }
                // The parameter is cast to IpfcNamedModelItem only to get its name for the name
                // and path strings.
                IpfcNamedModelItem ip = (IpfcNamedModelItem)p;

                // Each parameter becomes a Property element whose in_outform is
                // "P|prefix\model\param|value|", for example "P|\TOP\BRK\MATERIAL|steel|" for a
                // parameter MATERIAL with value steel on part BRK under TOP.
                xproperties.Add(new XElement("Property",
                    new XAttribute("name",ip.Name+ "." + model.FullName),
                    new XAttribute("type",nmCreoHelper.getTypeFromParam(newVal)),
                    new XAttribute("in_outform","P|"+sPrefix + "\\" + model.FullName+"\\"+ip.Name + "|"+nmCreoHelper.getValueFromParam(newVal) + "|")));
            }

            // A model with no parameters still gets an empty Properties element, so every assembly
            // and part element has this child.
            XElement xprpertis = new XElement("Properties", xproperties);
            return xprpertis;
        }

        /// <summary>
        /// функция обработки SolidData
        /// </summary>
        private static XElement enumMassProperties(string sPrefix, pfcls.IpfcModel model)
        {
            IpfcModelItemOwner modelItemOwner = (IpfcModelItemOwner)model;

            IpfcSolid solidModel = (IpfcSolid)model;
            // Mass data is read once into massProp, and every MProperty below comes from this
            // single object.
            IpfcMassProperty massProp = solidModel.GetMassProperty(null);

            List<XElement> xproperties = new List<XElement>();

            // Mass, volume, density and area are concatenated with default number formatting, so
            // their text follows the current culture's decimal separator.
            xproperties.Add(new XElement("MProperty", 
                new XAttribute("name", "mass" +"."+ model.FullName),
                new XAttribute("in_outform", "MP|"+ sPrefix + "\\" + model.FullName +"\\mass|"+ massProp.Mass +"|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "volume" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\volume|" + massProp.Volume + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "density" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\density|" + massProp.Density + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "area" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\area|" + massProp.SurfaceArea + "|")));
            // GravityCenter is indexed 0, 1 and 2 for the X, Y and Z coordinates of the centre of
            // gravity.
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The centre of gravity X" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The centre of gravity X|" + massProp.GravityCenter[0] + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The centre of gravity Y" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The centre of gravity Y|" + massProp.GravityCenter[1] + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The centre of gravity Z" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The centre of gravity Z|" + massProp.GravityCenter[2] + "|")));

            // Tensor entries are formatted with the "e" specifier: six digits after the point and
            // a three-digit exponent, so 1234.5 becomes "1.234500e+003".
            CpfcInertia Inertia = massProp.CoordSysInertiaTensor;
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor XX" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor XX|" + Inertia[0, 0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor XY" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor XY|" + Inertia[0, 1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor XZ" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor XZ|" + Inertia[0, 2].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor YX" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor YX|" + Inertia[1, 0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor YY" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor YY|" + Inertia[1, 1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor YZ" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor YZ|" + Inertia[1, 2].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor ZX" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor ZX|" + Inertia[2, 0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor ZY" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor ZY|" + Inertia[2, 1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor ZZ" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor ZZ|" + Inertia[2, 2].ToString("e") + "|")));


            // The same Inertia variable is reused for the tensor about the centre of gravity, with
            // the same nine-entry layout and "e" formatting.
            Inertia = massProp.CenterGravityInertiaTensor;
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) XX" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) XX|" + Inertia[0, 0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) XY" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) XY|" + Inertia[0, 1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) XZ" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) XZ|" + Inertia[0, 2].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) YX" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) YX|" + Inertia[1, 0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) YY" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) YY|" + Inertia[1, 1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) YZ" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) YZ|" + Inertia[1, 2].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) ZX" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) ZX|" + Inertia[2, 0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) ZY" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) ZY|" + Inertia[2, 1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "The inertia tensor (about COG) ZZ" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\The inertia tensor (about COG) ZZ|" + Inertia[2, 2].ToString("e") + "|")));

            // The three principal moments are labelled l1 to l3 in index order and use the same
            // scientific format as the tensors.
            CpfcVector3D PrinMoment3d = massProp.PrincipalMoments;
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "Principal Moment l1" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\Principal Moment l1|" + PrinMoment3d[0].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "Principal Moment l2" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\Principal Moment l2|" + PrinMoment3d[1].ToString("e") + "|")));
            xproperties.Add(new XElement("MProperty",
                new XAttribute("name", "Principal Moment l3" + "." + model.FullName),
                new XAttribute("in_outform", "MP|" + sPrefix + "\\" + model.FullName + "\\Principal Moment l3|" + PrinMoment3d[2].ToString("e") + "|")));

            // The finished element always has the same twenty-six MProperty children in a fixed
            // order: four scalars, three coordinates, eighteen tensor entries and three principal
            // moments.
            XElement xmprops = new XElement("massProperties", xproperties);
            return xmprops;
        }

        #endregion internal
    }
}
