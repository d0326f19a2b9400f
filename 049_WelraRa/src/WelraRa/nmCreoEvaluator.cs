/*
 * Drives a Creo Parametric evaluation from a pipe-separated text file. LoadAndParseInputFile reads
 * the file into input lines, output templates, a project file name and save or export switches,
 * and every later public method reads those fields. The expected call order is
 * LoadAndParseInputFile, then RunEvaluator to start Creo and open the project, then
 * SetupInputParams2Creo to write dimensions and parameters, then Regenerate, and last
 * GetOutParamsFromCreoAndSave2OutputFile to read values back, write the result file and run the
 * requested saves and exports. Each line names its model by a backslash path that
 * FindModelBySearchPath resolves through the assembly tree, using the session and root model held
 * in nmCreoHelper's static fields. Failures found in this class are reported through WriteError
 * with a numeric code and signalled to callers by a false or empty-string return.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using pfcls;

namespace WelraRa
{

    public class nmCreoEvaluator : nmCreoHelper
    {
        #region Constructors
        public nmCreoEvaluator()
        {
        }
        #endregion


        #region Private variables
        //hold paths, formulas, values and names
        private List<string> _arrInputTemplates;
        /// <summary>
        /// Lines that began with OUT, stored with every "OUT|" removed so that their first field is
        /// the D, P or MP kind, e.g. "OUT|MP|\A.prt\mass|0" becomes "MP|\A.prt\mass|0".
        /// </summary>
        private List<string> _arrOutputTemplates;
        /// <summary>
        /// Value of the FILE line; RunEvaluator opens it, and the save and export steps derive
        /// their file names from it.
        /// </summary>
        private string _sProjectFile;
        /// <summary>
        /// Save and export switches, each set by its keyword line, where any value other than "0"
        /// turns it on; they keep their values from an earlier load unless the file sets them
        /// again.
        /// </summary>
        private bool _bSaveCreoProject;
        private bool _bSaveIGES;
        private bool _bSaveParasolid;
        private bool _bSaveVrml;
        private bool _bSaveSTLtext;
        private bool _bSaveSTLbinary;


        #endregion
        #region Core methods

        //process line of input data file
        private bool processInputFileString(string sInputString, IpfcBaseSession session, IpfcModel rootModel)
        {
            // Applies one D or P input line, e.g. "D|\A.prt\d1|70" splits into "D", "\A.prt\d1"
            // and "70"; the model is resolved from the whole line, the item name comes from the
            // second field and the new value from the third. Returning false with code 500, 300 or
            // 330 makes SetupInputParams2Creo stop at the first bad line.
            char[] cSeparator = { '|' };
            //Split for items: D|d1|70 - Split the input string
            string[] arr = sInputString.Split(cSeparator, StringSplitOptions.RemoveEmptyEntries);
            // At least three fields are needed because arr[1] and arr[2] are read below; with
            // RemoveEmptyEntries, "D||70" also counts as too short.
            if (arr == null || arr.Length < 3)
            {
                WriteError("Bad input parameter format",500);
                return false;
            }


            //Find model in the assembly tree
            IpfcModel model = FindModelBySearchPath(sInputString, session, rootModel);

            if (model == null)
            {
                WriteError("Parameter " + sInputString + " not found",300);
                return false;
            }

            // Any other kind, such as an MP line not prefixed with OUT, passes through untouched
            // and still counts as success once its model was found.
            switch (arr[0])
            {
                case "D":
                    {
                        // False here means the dimension is driven by a relation, so its value was
                        // left as it was.
                        if (false == SetDimensionValue(arr[1], arr[2], model))
                        {
                            WriteError("Parameter " + arr[1] + " is read-only (part of formula?)",330);
                            return false;
                        }
                        break;
                    }
                case "P":
                    {
                        SetPropertyValue(arr[1], arr[2], model);
                        break;
                    }
                default:
                    break;

            }
            return true;
        }


        /// <summary>
        /// Writes a parameter by reading its current value only to learn its type, building a new
        /// value of that type from the string, and storing it back the same way it was read.
        /// Conversion errors, such as "yes" for a boolean or a non-number for a double, throw and
        /// are caught by SetupInputParams2Creo.
        /// </summary>
        private void SetPropertyValue(string sPropName, string sPropNewValue, IpfcModel inputDataModel)
        {

            //Get Property name from backslash separated path
            string[] dimPath = sPropName.Split('\\');
            // Only the last backslash segment is the parameter name, e.g. "\ASM.asm\A.prt\LENGTH"
            // gives "LENGTH"; the rest of the path has already picked the model.
            string propName = dimPath[dimPath.Length - 1];

            IpfcParameterOwner paramOwner = (IpfcParameterOwner)inputDataModel;

            IpfcParameter param = paramOwner.GetParam(propName);

            IpfcParamValue propValue = null;

            // The same Units test chooses the read here and the write below, so a parameter with
            // units goes through the scaled pair of calls both ways.
            if (param.Units == null)
            {
                propValue = param.Value;
            }
            else
            {
                propValue = param.GetScaledValue();
            }


            CMpfcModelItem item = new CMpfcModelItem();

            // discr gives the current value type and the string is converted to it, so a double
            // parameter given "2.5" gets CreateDoubleParamValue(2.5) under the current culture. A
            // type outside these four cases leaves propValue as the value just read, which is then
            // written back unchanged.
            switch ((EpfcParamValueType)propValue.discr)
            {
                case EpfcParamValueType.EpfcPARAM_BOOLEAN:
                    {
                        propValue = item.CreateBoolParamValue(Convert.ToBoolean(sPropNewValue));
                        break;
                    }
                case EpfcParamValueType.EpfcPARAM_DOUBLE:
                    {
                        propValue = item.CreateDoubleParamValue(Convert.ToDouble(sPropNewValue));
                        break;
                    }
                case EpfcParamValueType.EpfcPARAM_INTEGER:
                    {
                        propValue = item.CreateIntParamValue(Convert.ToInt32(sPropNewValue));
                        break;
                    }
                case EpfcParamValueType.EpfcPARAM_STRING:
                    {
                        propValue = item.CreateStringParamValue(sPropNewValue);
                        break;
                    }


            }
            if (param.Units == null)
            {
                param.Value = propValue;
            }
            else
            {
                param.SetScaledValue(propValue, param.Units);
            }

        }
        //Set value to dimension
        private bool SetDimensionValue(string sDimName, string sDimNewValue, IpfcModel inputDataModel)
        {

            //Get dimension name from backslash separated path
            string[] dimPath = sDimName.Split('\\');
            // Takes the last backslash segment as the dimension name and looks it up among the
            // model's dimensions. A relation-driven dimension is left alone and false is returned,
            // so the caller reports code 330; otherwise the string is parsed as a double and
            // assigned to DimValue, which throws on text that is not a number.
            string dimName = dimPath[dimPath.Length - 1];
            IpfcModelItemOwner modelItemOwner = (IpfcModelItemOwner)inputDataModel;

            //Find Dimension using dimension type (10) and dim name
            IpfcModelItem item = modelItemOwner.GetItemByName((int)EpfcModelItemType.EpfcITEM_DIMENSION, dimName);

            // The same item is viewed as a dimension for its value and as a base parameter for the
            // relation check.
            IpfcBaseDimension dim = (IpfcBaseDimension)item;

            IpfcBaseParameter paranDim = (IpfcBaseParameter)dim;

            if (paranDim.IsRelationDriven)
            {
                return false;
            }
            dim.DimValue = Convert.ToDouble(sDimNewValue);

            return true;
        }

        /// <summary>
        /// Splits on backslashes and starts the search at index 1, because segment 0 holds whatever
        /// precedes the first backslash, e.g. "D|\ASM.asm\A.prt\d1|70" gives "D|", "ASM.asm",
        /// "A.prt" and "d1|70".
        /// </summary>
        private IpfcModel FindModelBySearchPath(string sSearchPath, IpfcBaseSession session, IpfcModel model)
        {
            char[] cSeparator = { '\\' };
            //Split for items: D|d1|70 - Split the input string for "DATA" format
            //Split for item: \M23471-01.prt\ASM0000001.asm\PRT0000001.prt

            string[] arrPath = sSearchPath.Split(cSeparator, StringSplitOptions.RemoveEmptyEntries);

            return FindModelBySearchPathInArrayForm(arrPath, 1, session, model);
        }

        /// <summary>
        /// Depth-first search where iPathIndex advances by one per assembly level, so each path
        /// segment lines up with one level of the tree. An assembly's own name is not compared with
        /// its segment; the search moves to the next segment for its components and returns the
        /// first non-null match, so earlier components win when several fit. Null is returned once
        /// the path runs out.
        /// </summary>
        private IpfcModel FindModelBySearchPathInArrayForm(string[] sSearchPath, int iPathIndex, IpfcBaseSession session, IpfcModel model)
        {

            // In the example above, an index past "d1|70" means the path has no segment left for
            // this depth.
            if (iPathIndex >= sSearchPath.Length)
            {
                return null;
            }
            string searchPart = sSearchPath[iPathIndex];
            // A non-assembly model whose FullName equals the current segment is accepted even when
            // no item segment follows.
            if (model.FullName == searchPart && model.Type != (int)EpfcModelType.EpfcMDL_ASSEMBLY)
            {
                return model;
            }
            if (model.Type == (int)EpfcModelType.EpfcMDL_ASSEMBLY)
            {
                IpfcAssembly assembly = (IpfcAssembly)model;
                //List component features
                IpfcFeatures features = assembly.ListFeaturesByType(false, EpfcFeatureType.EpfcFEATTYPE_COMPONENT);

                IpfcModel resultModel = null;
                for (int i = 0; i < features.Count; i++)
                {
                    IpfcComponentFeat componentFeat = (IpfcComponentFeat)features[i];
                    // Each component's model is retrieved from the session by its descriptor
                    // before it is searched.
                    IpfcModel curModel = session.RetrieveModel(componentFeat.ModelDescr);
                    resultModel = FindModelBySearchPathInArrayForm(sSearchPath, iPathIndex + 1, session, curModel);
                    if (resultModel != null)
                    {
                        break;
                    }
                }
                return resultModel;
            }
            else if (model.Type == EpfcModelType.EpfcMDL_PART)
            {
                // A part matches only if its file name equals the segment and one more segment
                // follows it, which is the item name; "\A.prt\d1" resolves to A.prt.
                int iNextPathIndex = iPathIndex + 1;
                if (iNextPathIndex >= sSearchPath.Length || !string.Equals(model.FileName, searchPart, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                return model;
            }
            // Models that are neither assemblies nor parts, and failed the FullName test, end the
            // search on this branch.
            return null;
        }

        //process line of input data file
        private string processOutputFileString(string sOutputString, IpfcBaseSession session, IpfcModel rootModel)
        {
            // Fills one output template, e.g. "MP|\A.prt\mass|0" splits into "MP", "\A.prt\mass"
            // and "0"; the third field is a placeholder replaced by the value read, giving
            // "MP|\A.prt\mass|12.5|". An empty return means failure to the caller, while an
            // unknown kind or mass-property name still yields a non-empty line with an empty value
            // field.
            char[] cSeparator = { '|' };
            //Split for items: D|d1|70 - Split the input string
            string[] arr = sOutputString.Split(cSeparator, StringSplitOptions.RemoveEmptyEntries);
            // The placeholder third field must be present, otherwise there is nowhere to put the
            // value, and code 500 is reported.
            if (arr == null || arr.Length < 3)
            {
                WriteError("Bad output parameter format",500);
                return "";
            }
            //Find model in the assembly tree
            IpfcModel model = FindModelBySearchPath(sOutputString, session, rootModel);

            if (model == null)
            {
                WriteError("Parameter " + sOutputString + " not found",300);
                return "";
            }

            string sValue = "";
            switch (arr[0])
            {
                case "D":
                    {
                        sValue = GetDimensionValue(arr[1], model);
                        break;
                    }
                case "P":
                    {
                        sValue = GetPropertyValue(arr[1], model);
                        break;
                    }
                case "MP":
                    {
                        sValue = GetMassPropertiesValue(arr[1], model);
                        break;
                    }
                default:
                    break;

            }

            // Fields after the third are kept, and every field, the last one included, is followed
            // by "|", so the rebuilt line always ends in a separator.
            arr[2] = sValue;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < arr.Length; i++)
            {
                sb.Append(arr[i] + '|');
            }
            return sb.ToString();
        }

        //Get value of dimension
        private string GetDimensionValue(string sDimName, IpfcModel inputDataModel)
        {

            //Get dimension name from backslash separated path
            string[] dimPath = sDimName.Split('\\');
            // Finds the dimension the same way SetDimensionValue does, by the last path segment
            // among the model's dimensions, and returns DimValue formatted with the current
            // culture.
            string dimName = dimPath[dimPath.Length - 1];
            IpfcModelItemOwner modelItemOwner = (IpfcModelItemOwner)inputDataModel;

            //Find Dimension using dimension type (10) and dim name
            IpfcModelItem item = modelItemOwner.GetItemByName((int)EpfcModelItemType.EpfcITEM_DIMENSION, dimName);

            IpfcBaseDimension dim = (IpfcBaseDimension)item;

            return  dim.DimValue.ToString();

        }
        //Get mass property 
        private string GetMassPropertiesValue(string sMPName, IpfcModel outputDataModel)
        {

            //Get Property name from backslash separated path
            string[] mpPath = sMPName.Split('\\');
            string mpName = mpPath[mpPath.Length - 1];

            // Mass properties are read only from a model that casts to IpfcSolid; a failed cast
            // throws and is reported by GetOutParamsFromCreoAndSave2OutputFile with code 510.
            IpfcSolid solid = (IpfcSolid)outputDataModel;

            IpfcMassProperty mp = solid.GetMassProperty(null);

            // Names must match exactly, including case and spaces. GravityCenter and
            // PrincipalMoments are indexed 0 to 2, and both tensors by [row, column], e.g. "The
            // inertia tensor XY" reads [0, 1]; any other name returns "".
            switch (mpName)
            {
                case "mass": return mp.Mass.ToString();
                case "volume": return mp.Volume.ToString();
                case "density": return mp.Density.ToString();
                case "area": return mp.SurfaceArea.ToString();
                case "The centre of gravity X": return mp.GravityCenter[0].ToString();
                case "The centre of gravity Y": return mp.GravityCenter[1].ToString();
                case "The centre of gravity Z": return mp.GravityCenter[2].ToString();
                case "The inertia tensor XX": return mp.CoordSysInertiaTensor[0, 0].ToString();
                case "The inertia tensor XY": return mp.CoordSysInertiaTensor[0, 1].ToString();
                case "The inertia tensor XZ": return mp.CoordSysInertiaTensor[0, 2].ToString();
                case "The inertia tensor YX": return mp.CoordSysInertiaTensor[1, 0].ToString();
                case "The inertia tensor YY": return mp.CoordSysInertiaTensor[1, 1].ToString();
                case "The inertia tensor YZ": return mp.CoordSysInertiaTensor[1, 2].ToString();
                case "The inertia tensor ZX": return mp.CoordSysInertiaTensor[2, 0].ToString();
                case "The inertia tensor ZY": return mp.CoordSysInertiaTensor[2, 1].ToString();
                case "The inertia tensor ZZ": return mp.CoordSysInertiaTensor[2, 2].ToString();
                case "The inertia tensor (about COG) XX": return mp.CenterGravityInertiaTensor[0, 0].ToString();
                case "The inertia tensor (about COG) XY": return mp.CenterGravityInertiaTensor[0, 1].ToString();
                case "The inertia tensor (about COG) XZ": return mp.CenterGravityInertiaTensor[0, 2].ToString();
                case "The inertia tensor (about COG) YX": return mp.CenterGravityInertiaTensor[1, 0].ToString();
                case "The inertia tensor (about COG) YY": return mp.CenterGravityInertiaTensor[1, 1].ToString();
                case "The inertia tensor (about COG) YZ": return mp.CenterGravityInertiaTensor[1, 2].ToString();
                case "The inertia tensor (about COG) ZX": return mp.CenterGravityInertiaTensor[2, 0].ToString();
                case "The inertia tensor (about COG) ZY": return mp.CenterGravityInertiaTensor[2, 1].ToString();
                case "The inertia tensor (about COG) ZZ": return mp.CenterGravityInertiaTensor[2, 2].ToString();
                case "Principal Moment l1": return mp.PrincipalMoments[0].ToString();
                case "Principal Moment l2": return mp.PrincipalMoments[1].ToString();
                case "Principal Moment l3": return mp.PrincipalMoments[2].ToString();
                default: return "";

            }

        }
        //Get value of property
        private string GetPropertyValue(string sPropName, IpfcModel inputDataModel)
        {

            //Get Property name from backslash separated path
            string[] dimPath = sPropName.Split('\\');
            // Reads the parameter as SetPropertyValue does, taking the scaled value when it has
            // units, and hands the typed value to getValueFromParam to turn it into text.
            string propName = dimPath[dimPath.Length - 1];

            IpfcParameterOwner paramOwner = (IpfcParameterOwner)inputDataModel;

            IpfcParameter param = paramOwner.GetParam(propName);

            IpfcParamValue propValue = null;

            if (param.Units == null)
            {
                propValue = param.Value;
            }
            else
            {
                propValue = param.GetScaledValue();
            }

            //Convert PTCParameter into value depending on it's type
            return getValueFromParam(propValue);
        }
        #endregion


        #region Public methods
        /// <summary>
        /// Project file from the FILE line, or null if no loaded file has set one.
        /// </summary>
        public string ProjectFile
        {
            get { return _sProjectFile; }
        }
        //load input file and parse it - split it on memebers
        public bool LoadAndParseInputFile(string sPath2InputFile)
        {
            //arr of Input parameters
            _arrInputTemplates = new List<string>();
            //arr of output parameters
            _arrOutputTemplates= new List<string>();

            //open input file and read and parse it!
            using (StreamReader sr = new StreamReader(sPath2InputFile))
            {
                // Each line is split on "|"; lines with fewer than two fields or an unknown first
                // field are skipped as headers, and a Peek of -1 ends the loop at end of stream.
                while (sr.Peek() >= 0)
                {
                    string sLine = sr.ReadLine();
                    char[] cSeparator = { '|' };
                    string[] arr = sLine.Split(cSeparator, StringSplitOptions.RemoveEmptyEntries);
                    if ( arr.Length > 1 )
                    {
                        // Keywords are matched case-sensitively; for FILE and the switch keywords
                        // only the second field is read.
                        if (arr[0] != "FILE" 
                            && arr[0]!="OUT" 
                            && arr[0]!="D" 
                            && arr[0]!="P" 
                            && arr[0]!="MP"
                            && arr[0]!="SAVE_PROJECT"
                            && arr[0]!="VRML"
                            && arr[0]!="IGES"
                            && arr[0]!="PARASOLID"
                            && arr[0]!="STLtext"
                            && arr[0]!="STLbinary"
                            )
                        { 
                            //skip header string
                            continue;
                        }
                        if (arr[0] == "FILE")
                        {
                            _sProjectFile = arr[1];
                        }
                        else if (arr[0] == "SAVE_PROJECT")
                        {
                            _bSaveCreoProject = ("0" != arr[1]);
                        }
                        else if (arr[0] == "VRML")
                        {
                            _bSaveVrml = ("0" != arr[1]);
                        }
                        else if (arr[0] == "IGES")
                        {
                            _bSaveIGES = ("0" != arr[1]);
                        }
                        else if (arr[0] == "PARASOLID")
                        {
                            _bSaveParasolid = ("0" != arr[1]);
                        }
                        else if (arr[0] == "STLtext")
                        {
                            _bSaveSTLtext = ("0" != arr[1]);
                        }
                        else if (arr[0] == "STLbinary")
                        {
                            _bSaveSTLbinary = ("0" != arr[1]);
                        }
                        else if (arr[0] == "OUT")
                        {
                            // Replace removes every "OUT|" in the line, not only the leading one.
                            _arrOutputTemplates.Add(sLine.Replace("OUT|", ""));
                        }
                        else
                        {
                            // D, P and MP lines without OUT become input lines, kept whole with
                            // their kind.
                            _arrInputTemplates.Add(sLine);
                        }
                    }
                }

            }

            // Loading succeeds only with at least one input line and one output line; a missing
            // FILE line is not checked here.
            if (_arrInputTemplates.Count > 0 && _arrOutputTemplates.Count > 0)
            {
                return true;
            }
            else
            {
                WriteError("Bad input file format", 300); //error loading input file 
                return false;
            }

        }

        /// <summary>
        /// Starts Creo from the given path, then opens _sProjectFile, both through nmCreoHelper,
        /// returning false at the first step that fails; LoadAndParseInputFile must have set the
        /// project file beforehand.
        /// </summary>
        public bool RunEvaluator(string sPath2Creo, bool bShowCreoGUI=true)

        {
            // Creo running
            if (!RunCreoParametric(sPath2Creo, bShowCreoGUI))
            {
                    return false;
            }
            // Load project
            if (!LoadCreoProject(_sProjectFile, bShowCreoGUI))
            {
                return false;
            }

            return true;
        }

        public bool SetupInputParams2Creo()
        {
            try
            {
                for (int i = 0; i < _arrInputTemplates.Count; i++)
                {
                    // Lines are applied in file order and the loop stops at the first failure,
                    // leaving earlier values set in the model; any exception, such as a failed
                    // conversion, ends the loop with code 510.
                    if (false == processInputFileString(_arrInputTemplates[i], nmCreoHelper._session, nmCreoHelper._model))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                WriteError("Error setup input parameters: " + e.Message, 510);
                return false;
            }
            return true;
        }

        public bool Regenerate()
        {
            try
            {
                    // The root model must cast to IpfcSolid; cast or regeneration failures are
                    // reported with code 610. Called after SetupInputParams2Creo so that the
                    // values read afterwards reflect the new inputs.
                    IpfcSolid esolid = (IpfcSolid)nmCreoHelper._model;
                    esolid.Regenerate(null);
            }
            catch (Exception e)
            {
                WriteError("Regenerate error : " + e.Message, 610);
                return false;
            }
            return true;
        }

        // save Output parameters to file
        public bool GetOutParamsFromCreoAndSave2OutputFile(string sPath2OutputFile)
        {
            // All output lines are built before anything is written, so a failing template returns
            // false with no output file; a failure in the later save or export steps comes after
            // the file is written and still returns false.
            try
            {
                //New output string. Because we would fill output part there.
                List<string> outputStrings = new List<string>(_arrOutputTemplates.Count);

                for (int i = 0; i < _arrOutputTemplates.Count; i++)
                {
                    //processOutputFileString fills last part of each element(by "|" separator)
                    string outputStringCompleted = processOutputFileString(_arrOutputTemplates[i], 
                                                                           nmCreoHelper._session, 
                                                                           nmCreoHelper._model);
                    if (outputStringCompleted == "")
                    {
                        return false;
                    }
                    outputStrings.Add(outputStringCompleted);
                }

                //Create output file
                File.WriteAllLines(sPath2OutputFile, outputStrings.ToArray());

                //Express Creo Project saving if needed
                if (_bSaveCreoProject)
                {

                    // The copy gets a versioned name, e.g. an assembly root with project
                    // "frame.asm" gives ".asm.1" and the target "LORNETRO_frame.asm.1". The base
                    // name stops at the first '.', and a project name without '.' makes Substring
                    // throw, ending in code 510.
                    string sExt = (nmCreoHelper._model.Type == (int)EpfcModelType.EpfcMDL_ASSEMBLY) ? ".asm.1" : ".prt.1";
                    string sTargetName = "LORNETRO_"+_sProjectFile.Substring(0, _sProjectFile.IndexOf('.')) + sExt;
                    //Delete if exists
                    File.Delete(sTargetName);

                    // The copy is written to the working directory as "lornetro" with the model's
                    // extension, then moved to the target name.
                    nmCreoHelper._model.Copy("lornetro", null);

                    File.Copy("lornetro" + sExt, sTargetName, true);
                    File.Delete("lornetro" + sExt);
                }
                                
                //IGES Export if required

                if (_bSaveIGES)
                {
                    // IGES and Parasolid export with AsSolids set, named after the project base
                    // name, e.g. "frame.asm" becomes "frame".
                    CCpfcIGES3DNewExportInstructions iges = new CCpfcIGES3DNewExportInstructions();
                    IpfcGeometryFlags flags = new CCpfcGeometryFlags().Create();
                    flags.AsSolids = true;

                    nmCreoHelper._model.Export(Path.GetFileNameWithoutExtension(_sProjectFile), iges.Create(2, flags));
                }
                                

                if (_bSaveParasolid)
                {
                    CCpfcParaSolid3DExportInstructions parasolid = new CCpfcParaSolid3DExportInstructions();
                    IpfcGeometryFlags flags = new CCpfcGeometryFlags().Create();
                    flags.AsSolids = true;

                                            
                    nmCreoHelper._model.Export(Path.GetFileNameWithoutExtension(_sProjectFile), parasolid.Create(2, flags));
                }

                if (_bSaveVrml)
                {
                     // VRML takes its output name through the instructions rather than through
                     // Export, which gets null.
                     CCpfcVRMLModelExportInstructions vrml = new CCpfcVRMLModelExportInstructions();
                IpfcVRMLModelExportInstructions instructions = vrml.Create(Path.GetFileNameWithoutExtension(_sProjectFile));
                                        
                    nmCreoHelper._model.Export(null,instructions);
                 }
                
                //STL export if required
                if (_bSaveSTLtext)
                {
                     // Both STL variants use the project base name plus ".stl", so with both
                     // switches on, the binary export runs second against the same name.
                     CCpfcSTLASCIIExportInstructions icol = new CCpfcSTLASCIIExportInstructions();
                    IpfcSTLASCIIExportInstructions instructions = icol.Create(null);
                    nmCreoHelper._model.Export(Path.GetFileNameWithoutExtension(_sProjectFile) + ".stl", instructions);
                 }

                if (_bSaveSTLbinary)
                {
                     CCpfcSTLBinaryExportInstructions icol = new CCpfcSTLBinaryExportInstructions();
                    IpfcSTLBinaryExportInstructions instructions = icol.Create(null);
                    nmCreoHelper._model.Export(Path.GetFileNameWithoutExtension(_sProjectFile)+ ".stl", instructions);
                }
            }
            catch ( Exception ex)
            {
                WriteError("Error get or save output parameters: " + ex.Message,510);
                return false;
            }

            return true;
        }


        #endregion
    }


}
