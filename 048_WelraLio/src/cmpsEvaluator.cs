/*
 * Drives one parametric rebuild of the active 3D document from a pipe-separated request file.
 * RebuildProject first parses the file into static settings and two template lists. It starts the
 * application and loads the project only when the helper is not yet initialized. It then applies
 * each input template to model variables, rebuilds and checks the features, and finally runs the
 * configured exports and writes one answer line per output template. All state is static, so
 * settings from one request stay in place for the next unless a later file changes them; each step
 * reports failure through cmpsHelper.WriteError and returns false, which stops the chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using nmkmpsIntegratorUtils;
using KompasAPI7;
using Kompas6Constants;
using Kompas6Constants3D;
using static WelraLio.cmpsHelper;

namespace WelraLio
{
    /// <summary>
    /// All members are static, so the class serves one request at a time and keeps its parsed
    /// settings between calls in the same process.
    /// </summary>
    public class  cmpsEvaluator : cmpsEnumerator
    {
        /// <summary>
        /// Set by the SAVE_PROJECT tag; when true the active document is saved before exports and
        /// output values are produced.
        /// </summary>
        static bool _bSaveCMPSProject = false;
       
        /// <summary>
        /// The export flags and file names below are filled only from request tags. A file name is
        /// replaced only when its flag value is not "0", so a disabled tag keeps whatever name an
        /// earlier request left.
        /// </summary>
        static bool _bSaveIGES = false;
        static bool _bSaveSTL = false;
        
        static bool _bSaveSTEP = false;
        static bool _bSaveC3D = false;
       
        static bool _bSaveScreenShoot = false;
        static bool _bSaveVRML = false;

        static string _VRMLFileName = "";
        static string _IGESFileName = "";
        static string _STLFileName = "";
        static string _STEPFileName = "";
        static string _C3DFileName = "";
        static string _ScreenShootFileName = "";
        
        /// <summary>
        /// Set by the IGNORE_WARNING tag; lets CheckFeature accept features that were built but
        /// still report a nonzero ObjectError.
        /// </summary>
        static bool _bIgnoreWarning = false;
        /// <summary>
        /// Both lists are recreated by every LoadAndParseInputFile call. The input list holds whole
        /// D, P and MP lines; the output list holds OUT lines with the "OUT|" text removed.
        /// </summary>
        static List<string> _arrInputTemplates;
        static List<string> _arrOutputTemplates;
        /// <summary>
        /// Absolute path built from the FILE tag relative to the startup folder; it is used only
        /// when the project still has to be loaded.
        /// </summary>
        static string _sProjectFile;

        /// <summary>
        /// Applies one input template of the form TAG|name|value. RemoveEmptyEntries drops empty
        /// fields, so "P||5" yields two tokens and is rejected with code 500. Only the P tag
        /// changes the model; MP and D lines fall through and report success. Example:
        /// "P|Model\width|25" sets the variable "width" to 25.
        /// </summary>
        static bool processInputFileString(string sInputString)
        {
            char[] sep = {'|'};
            string[] tk = sInputString.Split(sep, StringSplitOptions.RemoveEmptyEntries);

            if((tk == null) || (tk.Length < 3))
            {
                cmpsHelper.WriteError("Bad input parameter format", 500);
                return false;
            }

            // The lookup returns the top part of the active document whatever path is passed, so
            // code 300 is raised only when no such part exists.
            Part7 selModel = FindModelBySearchPath(sInputString);

            if(selModel == null)
            {
                cmpsHelper.WriteError("Parameter " + sInputString + " not found", 300);
                return false;
            }

            switch (tk[0])
            {
                case "P":
                    
                    if (SetPropertyValue(tk[1], tk[2], selModel)==false)
                    {
                        cmpsHelper.WriteError("Parameter " + tk[1] + " not found", 330);
                        return false;
                    }
                    
                    break;
                case "MP":
                    break;
            }

            return true;
        }

        /// <summary>
        /// Keeps the text after the last backslash, for example "A\B\len" gives "len"; with no
        /// backslash LastIndexOf returns -1 and the whole name is kept.
        /// </summary>
        static bool SetPropertyValue(string sPropName, string sPropNewValue, Part7 inputDataModel)
        {
            string sDimName;
            sDimName = sPropName.Substring(sPropName.LastIndexOf('\\') + 1);
            return SetDimensionValue(sDimName, sPropNewValue, inputDataModel);
        }

        static bool SetDimensionValue(string sDimName, string sDimNewValue, Part7 inputDataModel)
        {
            IFeature7 feat = (IFeature7)inputDataModel;
            

            var sShortName = sDimName.Substring(sDimName.LastIndexOf('\\') + 1);
            IVariable7 var = feat.get_Variable(false, false, sShortName);
            bool res = false;

            if (var != null)
            {
                var.Value = Convert.ToDouble(sDimNewValue);
                // The value read back after assignment is logged next to the requested one
                // together with the feature's ObjectError; the comparison is only printed.
                Console.WriteLine("\tSetValue " + sDimName + " = " + var.Value.ToString() + ", must be = " + sDimNewValue + " err = " + feat.ObjectError.ToString());
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Every template addresses this same top part. The cast throws when the active document is
        /// not a 3D document, and callers catch that as their own error code.
        /// </summary>
        static Part7 FindModelBySearchPath(string sSearchPath)
        {
            return ((IKompasDocument3D)cmpsHelper._KompasApp.ActiveDocument).TopPart;
        }

        /// <summary>
        /// Builds one answer line from an output template. tk[1] is resolved as a variable for P or
        /// a mass property for MP, tk[2] is replaced by the value, and the tokens are re-joined
        /// with a trailing separator. Example: "P|Model\len|0" with len = 12.5 gives
        /// "P|Model\len|12.5|". An empty return tells the caller that the whole output step failed.
        /// </summary>
        static string processOutputFileString(string sOutputString)
        {
            char[] sep = {'|'};
            string[] tk = sOutputString.Split(sep, StringSplitOptions.RemoveEmptyEntries);

            if ((tk==null)||(tk.Length<3))
            {
                cmpsHelper.WriteError("Bad output parameter format", 500);
                return "";
            }
            
            Part7 selModel;

            if (null == (selModel = FindModelBySearchPath(sOutputString)))
            {
                cmpsHelper.WriteError("Parameter " + sOutputString + " not found (by part)", 300);
                return "";
            }

            var sValue = "";
            // A tag other than P or MP leaves sValue empty rather than null, so the line is still
            // answered, with an empty value field.
            switch(tk[0])
            {
                case "P":
                    sValue = GetPropertyValue(tk[1], selModel);
                    break;
                case "MP":
                    sValue = GetMassPropertiesValue(tk[1], selModel);
                    break;
            }
                
            Console.WriteLine("\tGetValue " + tk[1] + " = " + sValue);
            // Only a missing variable produces null here; an unknown mass property name yields an
            // empty string and passes this check.
            if (null == sValue)
            {
                cmpsHelper.WriteError("Parameter " + sOutputString + " not found", 300);
                return "";
            }

            // Tokens after the third are copied into the answer unchanged; empty fields in the
            // template were already dropped by the split.
            tk[2] = sValue;
            var sb = new StringBuilder();
            for (int i = 0; i < tk.Length; i++)
            {
                sb.Append(tk[i] + "|");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the variable's value formatted with the current culture, or null when no
        /// variable has that short name.
        /// </summary>
        static string GetDimensionValue(string sDimName, Part7 inputDataModel)
        {
            IFeature7 feat = (IFeature7)inputDataModel;
            var shtName = sDimName.Substring(sDimName.LastIndexOf('\\') + 1);
            IVariable7 var = feat.get_Variable(false, false, shtName);

            if (var != null)
            {
                return var.Value.ToString();
            }
            return null;
        }

        /// <summary>
        /// Recalculates the mass and inertia values on every call and then picks one by short name.
        /// Matching is case-sensitive, so "mass" works while "Mass" falls through to the empty
        /// string.
        /// </summary>
        static string GetMassPropertiesValue(string sMPName, Part7 outputDataModel)
        {
            string sShortName;
            sShortName = sMPName.Substring(sMPName.LastIndexOf('\\') + 1);
            
            IMassInertiaParam7 miParams = (IMassInertiaParam7)outputDataModel;
            miParams.Calculate();

            switch (sShortName)
            {
                case "mass": return miParams.Mass.ToString();
                case "volume": return miParams.Volume.ToString();
                case "density": return miParams.Density.ToString();
                case "area": return miParams.Area.ToString();
                case "Xc": return miParams.Xc.ToString();
                case "Yc": return miParams.Yc.ToString();
                case "Zc": return miParams.Zc.ToString();
                case "Jx": return miParams.Jx.ToString();
                case "Jy": return miParams.Jy.ToString();
                case "Jz": return miParams.Jz.ToString();
                case "Jxy": return miParams.Jxy.ToString();
                case "Jxz": return miParams.Jxz.ToString();
                case "Jyz": return miParams.Jyz.ToString();
                case "Jx0": return miParams.Jx0.ToString();
                case "Jy0": return miParams.Jy0.ToString();
                case "Jz0": return miParams.Jz0.ToString();
                case "LX": return miParams.LX.ToString();
                // Keys are mixed case ("LX", "Ly", "Lz"), and a template must spell each key
                // exactly as listed.
                case "Ly": return miParams.LY.ToString();
                case "Lz": return miParams.Lz.ToString();
                case "Lxy": return miParams.Lxy.ToString();
                case "Lxz": return miParams.Lxz.ToString();
                case "Lyz": return miParams.Lyz.ToString();
            }
            return "";
        }

        /// <summary>
        /// Properties are resolved only as model variables, so P templates for input and output use
        /// the same variable names.
        /// </summary>
        static string GetPropertyValue(string sPropName, Part7 inputDataModel)
        {
            return GetDimensionValue(sPropName, inputDataModel);
        }

        /// <summary>
        /// Holds the project path from the most recently parsed request.
        /// </summary>
        static public string ProjectFile
        {
            get { return _sProjectFile;}

        }

        /// <summary>
        /// Reads the request line by line in UTF-8. Lines with fewer than two nonempty fields, or
        /// with an unknown tag, are skipped. Setting tags update the static flags, OUT lines go to
        /// the output list, and D, P and MP lines go to the input list. A flag tag whose value is
        /// not "0" reads its file name from the third field, and a missing third field then throws
        /// out of this method. The request is rejected with code 300 unless it has at least one
        /// input line and one output line.
        /// </summary>
        static bool LoadAndParseInputFile(string sPath2InputFile)
        {
            _arrInputTemplates = new List<string>();
            _arrOutputTemplates = new List<string>();

            using (StreamReader sr = new StreamReader(sPath2InputFile, Encoding.UTF8))
            {
                while (sr.Peek() >= 0)
                {
                    string cmpsInput = sr.ReadLine();

                    char[] sep = {'|'};
                    string[] tk = cmpsInput.Split(sep, StringSplitOptions.RemoveEmptyEntries);

                    if (tk.Length <= 1)
                    {
                        continue; // пустая строка
                    }

                    if ((tk[0] != "FILE") && (tk[0] != "OUT") && (tk[0] != "D") && (tk[0] != "P") && (tk[0] != "MP") && (tk[0] != "SAVE_PROJECT") && (tk[0] != "IGES") && (tk[0] != "STEP") && (tk[0] != "C3D") && (tk[0] != "STL") && (tk[0] != "VRML") && (tk[0] != "SCREENSHOOT") && (tk[0] != "IGNORE_WARNING"))
                    {
                        continue; // строка, начинающаяся не с корректной метки
                    }

                    if (tk[0] == "FILE")
                    {
                        // The FILE path is always combined with the startup folder; the last FILE
                        // line in the file wins.
                        _sProjectFile = Application.StartupPath + "\\" + tk[1];
                        continue;
                    }

                    if (tk[0] == "SAVE_PROJECT")
                    {
                        // Any value other than exactly "0" turns the flag on, so "1" and "yes"
                        // both enable saving.
                        _bSaveCMPSProject = (tk[1] == "0" ? false : true);
                        continue;
                    }

                     if (tk[0] == "IGNORE_WARNING")
                    {
                        _bIgnoreWarning = (tk[1] == "0" ? false : true);
                        continue;
                    }

                    if (tk[0] == "IGES")
                    {
                        _bSaveIGES = (tk[1] == "0" ? false : true);

                        if (_bSaveIGES == true)
                        {
                            _IGESFileName = tk[2];
                        }
                        continue;
                    }

                    if (tk[0] == "STL")
                    {
                        _bSaveSTL = (tk[1] == "0" ? false : true);

                        if (_bSaveSTL == true)
                        {
                            _STLFileName = tk[2];
                        }
            
                        continue;
                    }

                    if (tk[0] == "STEP")
                    {
                        _bSaveSTEP = (tk[1] == "0" ? false : true);

                        if (_bSaveSTEP == true)
                        {
                            _STEPFileName = tk[2];
                        }
                        continue;
                    }

                    if (tk[0] == "C3D")
                    {
                        _bSaveC3D = (tk[1] == "0" ? false : true);

                        if (_bSaveC3D == true)
                        {
                            _C3DFileName = tk[2];
                        }
                        continue;
                    }

                    if (tk[0] == "VRML")
                    {
                        _bSaveVRML = (tk[1] == "0" ? false : true);

                        if (_bSaveVRML == true)
                        {
                            _VRMLFileName = tk[2];
                        }
                        continue;
                    }

                    if (tk[0] == "SCREENSHOOT")
                    {
                        _bSaveScreenShoot = (tk[1] == "0" ? false : true);

                        if (_bSaveScreenShoot)
                        {
                            _ScreenShootFileName = tk[2];
                        }
                        continue;
                    }

                    if (tk[0] == "OUT")
                    {
                        // Replace removes every "OUT|" occurrence, not only the leading one; for
                        // example "OUT|P|len|0" is stored as "P|len|0".
                        _arrOutputTemplates.Add(cmpsInput.Replace("OUT|",""));
                        continue;
                    }

                    if (new[] { "D", "P", "MP" }.Contains(tk[0]))
                    {
                        _arrInputTemplates.Add(cmpsInput);
                    }
                }
            }

            if ((_arrInputTemplates.Count <= 0) || (_arrOutputTemplates.Count <= 0))
            {
                cmpsHelper.WriteError("Bad input file format", 300);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the input file, applies the input parameters to the model,
        /// rebuilds it and writes the output parameters.
        /// </summary>
        /// <param name="inputFile">Path to input template with parameter</param>
        /// <param name="outputFile">Path to out template with values</param>
        /// <returns>error description</returns>
        public static NXErrorDesc RebuildProject(string inputFile, string outputFile)
        {
            // Parsing comes first because the project path it yields is needed for startup.
            if (LoadAndParseInputFile(inputFile) == false)
            {
                return Err;
            }

            // Startup and project load happen only while the helper is uninitialized. Once it is
            // initialized, FILE tags in later requests of the same process do not switch projects.
            if (!cmpsHelper.IsInitialized())
            {
                if (!cmpsHelper.RunNXParametric(true))
                {
                    return Err;
                }

                if (!cmpsHelper.LoadNXProject(_sProjectFile))
                {
                    return Err;
                }
            }

            // Both files are removed once the request is parsed: the same input is not picked up
            // twice, and no stale answer remains while the new one is computed.
            File.Delete(inputFile);
            File.Delete(outputFile);

            Console.WriteLine("Run iteration...");
            Console.WriteLine("\t1.SetupInputParams.");
            if (SetupInputParams2NX() == false)
            {
                return Err;
            }

            Console.WriteLine("\t\t2.Regenerate.");
            if (Regenerate() == false)
            {
                return Err;
            }

            Console.WriteLine("\t2.SaveOutParams.");
            if (GetOutParamsFromNXAndSave2OutputFile(outputFile) == false)
            {
                return Err;
            }

            Console.WriteLine("Iteration - done.");
            WriteError("", 0);

            // Every path returns the shared Err value. On success it is returned right after
            // WriteError is called with an empty message and code 0.
            return Err;
        }

        /// <summary>
        /// Same start-then-load sequence that RebuildProject runs for an uninitialized helper,
        /// returning false at the first failing step.
        /// </summary>
        static bool RunNXSoftware()
        {
            if (!cmpsHelper.RunNXParametric(true))
            {
                return false;
            }

            if (!cmpsHelper.LoadNXProject(_sProjectFile))
            {
                return false;
            }

            return true;
        }

     
        /// <summary>
        /// Applies input lines in file order and stops at the first failing line. Any exception,
        /// such as a non-numeric value or a failed cast, becomes code 510.
        /// </summary>
        static bool SetupInputParams2NX()
        {
            try
            {
                for (var i = 0; i < _arrInputTemplates.Count; i++)
                {
                    if (processInputFileString(_arrInputTemplates[i]) == false)
                    {
                        return false;
                    }
                }
            }
            catch (System.Exception e)
            {
                cmpsHelper.WriteError("Error setup input parameters: " + e.Message, 510);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Проверяет состояния фичи модели
        /// </summary>
        /// <param name="feature7">Фича модели</param>
        /// <returns>true - фича в порядке, иначе если все плохо false</returns>
        static bool CheckFeature(IFeature7 feature7, out string errorDetails)
        {
            errorDetails = null;

            // An excluded feature passes whatever its error state.
            if (feature7.Excluded)
            {
                return true;
            }

            // Если ObjectError == 0 то ошибки не будет, даже Valid = false
            if ((feature7.FeatureType == ksObj3dTypeEnum.o3d_mateConstraintGroup) && (feature7.ObjectError == 0))
            {
                // Если фича это сборочное ограничение, и ошибки обновления нет, то формально ок,
                // т.к. отказ не всегда ошибка, особенно когда детали сдвинуты колом.
                return true;
            }

            // Если Valid == false, то класс 3D фичи не был создан,
            // т.к. данные по 3D фиче @feature7 не корректны.
            if (feature7.Valid == false)
            {
                errorDetails =
                    $"Critical error. Feature: {feature7.Name} error code: {feature7.ObjectError.ToString()}";
                return false;
            }

            // Если ObjectError != 0 && Valid == true, то класс 3D фичи создан, НО
            // при создании фичи возникли нежелательные последствия.
            if ((feature7.ObjectError != 0) &&
                (feature7.Valid == true) && (_bIgnoreWarning == false))
            {
                errorDetails = $"Warning. Feature: {feature7.Name} error code: {feature7.ObjectError.ToString()}";
                return false;
            }

            // A feature fails when both of these bits are set in State. For example, State =
            // 1048578 holds both bits and fails, while State = 2 holds only one and passes.
            int ucWrongPos = 1048576;
            int ucNormallyUpdate = 2;
            //Если фтча создана не верно
            if (((feature7.State & ucWrongPos) == ucWrongPos) &&
                ((feature7.State & ucNormallyUpdate) == ucNormallyUpdate))
            {
                // errorDetails stays null on this branch, so the caller's message carries no
                // feature detail.
                return false;
            }

            return true;
        }

      
        /// <summary>
        /// Checks the top part's own feature first, then every feature returned by the tree query,
        /// and stops at the first failure with its details left in errorDetails. A null tree result
        /// counts as success.
        /// </summary>
        static bool CheckPart(Part7 topPart, out string errorDetails)
        {
            errorDetails = null;
            IFeature7 topPartFeat7 = (IFeature7)topPart;
            if (!CheckFeature(topPartFeat7, out errorDetails))
            {
                return false;
            }

            object[] featObjs = topPartFeat7[ksTreeTypeEnum.ksMultiTree, true, true];
            if (featObjs == null)
            {
                return true;
            }

            for (int i = 0, cnt = featObjs.Length; i < cnt; i++)
            {
                if (!CheckFeature((IFeature7)featObjs[i], out errorDetails))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the active document and then validates its features. A rebuild failure, a
        /// failing feature and any exception are all reported with code 610.
        /// </summary>
        static bool Regenerate()
        {
            try
            {
                // The top part is taken before the rebuild and checked after it.
                IKompasDocument3D docs = (IKompasDocument3D)cmpsHelper._KompasApp.ActiveDocument;
                Part7 topPart = docs.TopPart;
                bool bRes = docs.RebuildDocument();
                if (bRes == false)
                {
                    cmpsHelper.WriteError("Rebuild document error.", 610);
                    return false;
                }

                string sErrMsg = "";
                if (!CheckPart(topPart, out sErrMsg))
                {
                    cmpsHelper.WriteError($"Rebuild error: {sErrMsg}", 610);
                    return false;
                }
            }
            catch (Exception e)
            {
                cmpsHelper.WriteError("Update error : " + e.Message, 610);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the side effects in order: save when SAVE_PROJECT was set, then exports, then
        /// output values. The answer file is written only after every template produced a line, so
        /// any failure leaves no out file. Exceptions become code 510.
        /// </summary>
        static bool GetOutParamsFromNXAndSave2OutputFile(string sPath2OutputFile)
        {
            try
            {
                if (_bSaveCMPSProject)
                {
                    var docs = cmpsHelper._KompasApp.ActiveDocument;
                    docs.Save();
                }


                // Copies the parsed export settings into the parameter object that
                // GenerateAdditionalFiles consumes.
                AdditParams addParams = new AdditParams();
                addParams.bSaveIGES_mode = _bSaveIGES;
                addParams.bSaveSTL_mode = _bSaveSTL;
                addParams.bSaveSTEP_mode = _bSaveSTEP;
                addParams.bSaveScreenShoot = _bSaveScreenShoot;
                addParams.bSaveVRML_mode = _bSaveVRML;
                addParams.bSaveC3D_mode = _bSaveC3D;
                addParams.sVRMLFilePath = _VRMLFileName;
                addParams.sIGESFilePath = _IGESFileName;
                addParams.sSTLFilePath = _STLFileName;
                addParams.sC3DFilePath = _C3DFileName;
                addParams.sSTEPFilePath = _STEPFileName;
                addParams.sScreenShootFilePath = _ScreenShootFileName;
                
                if (!GenerateAdditionalFiles(addParams, false))
                {
                    return false;
                }

                var arrOutputParams = new List<string>(_arrOutputTemplates.Count);
                for (var i = 0; i < _arrOutputTemplates.Count; i++)
                {
                    var sOutParam = processOutputFileString(_arrOutputTemplates[i]);
                    // An empty string is the failure signal from processOutputFileString, which
                    // has already recorded the error.
                    if (sOutParam == "") return false;

                    arrOutputParams.Add(sOutParam);
                }

                File.WriteAllLines(sPath2OutputFile, arrOutputParams.ToArray(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                cmpsHelper.WriteError("Error get or save output parameters: " + e.Message, 510);
                return false;
            }

            return true;
        }
    }
}
