using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using NXOpen;

namespace TaltaRen
{
    /// <summary>
    /// One iteration in the NX session of this process: reads the input file (the project, the exports and
    /// the "D|path|value|" / "P|path|value|" input lines, "OUT|..." output lines), applies the inputs to the
    /// part's expressions, updates the model and writes the output lines with their values.
    /// </summary>
    public class nmNXLocalEvaluator : nmNXLocalEnumerator
    {
        static bool _bSaveNXProject = false;
        static AdditParams _addPrms;

        static List<string> _arrInputTemplates;
        static List<string> _arrOutputTemplates;
        static string _sProjectFile;

        /// <summary>
        /// Reads the whole input file. Export settings are taken from their lines (FILE, SAVE_PROJECT, IGES,
        /// PARASOLID, STLbinary for the STEP export, SCREENSHOOT); a run needs at least one input and one
        /// output line (code 300 otherwise).
        /// </summary>
        static bool LoadAndParseInputFile(string sPath2InputFile)
        {
            _arrInputTemplates = new List<string>();
            _arrOutputTemplates = new List<string>();

            foreach (string sLine in File.ReadAllLines(sPath2InputFile, Encoding.UTF8))
            {
                string[] tk = sLine.Trim().Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                if (tk.Length <= 1)
                    continue;

                bool bOn = tk[1] != "0";
                string sName = tk.Length > 2 ? tk[2] : "";
                switch (tk[0])
                {
                    case "FILE":         _sProjectFile = Application.StartupPath + "\\" + tk[1]; break;
                    case "SAVE_PROJECT": _bSaveNXProject = bOn; break;
                    case "IGES":         _addPrms.bSaveIGES_mode = bOn;      _addPrms.sIGESFilePath = sName; break;
                    case "PARASOLID":    _addPrms.bSaveParaSolid_mode = bOn; _addPrms.sParasolidFilePath = sName; break;
                    case "STLbinary":    _addPrms.bSaveSTEP_mode = bOn;      _addPrms.sSTEPFilePath = sName; break;
                    case "SCREENSHOOT":  _addPrms.bSaveScreenShoot = bOn;    _addPrms.sScreenShootFilePath = sName; break;
                    case "OUT":          _arrOutputTemplates.Add(sLine.Trim().Substring(4)); break;
                    case "D":
                    case "P":
                    case "MP":           _arrInputTemplates.Add(sLine.Trim()); break;
                }
            }

            if ((_arrInputTemplates.Count <= 0) || (_arrOutputTemplates.Count <= 0))
            {
                WriteError("Bad input file format", 300);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The part is the first element of the path and the expression its last: "\a.prt\EXTRUDE(2)\p5"
        /// gives part a.prt, expression p5.
        /// </summary>
        static Part FindPart(string sPath)
        {
            string sLeaf = sPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries)[0];
            foreach (Part part in _theSession.Parts)
            {
                if (part.Leaf == sLeaf)
                    return part;
            }
            return null;
        }

        static Expression FindExpression(string sPath)
        {
            Part part = FindPart(sPath);
            if (part == null)
                return null;
            string sName = sPath.Substring(sPath.LastIndexOf('\\') + 1);
            return ((BasePart)part).Expressions.ToArray().FirstOrDefault(e => e.Name == sName);
        }

        /// <summary>
        /// D and P lines set the expression's right-hand side; MP lines are read-only values and change
        /// nothing.
        /// </summary>
        static bool SetupInputParams2NX()
        {
            try
            {
                foreach (string sInput in _arrInputTemplates)
                {
                    string[] tk = sInput.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tk.Length < 3)
                    {
                        WriteError("Bad input parameter format", 500);
                        return false;
                    }
                    if (tk[0] == "MP")
                        continue;
                    Expression exp = FindExpression(tk[1]);
                    if (exp == null)
                    {
                        WriteError("Parameter " + sInput + " not found", 300);
                        return false;
                    }
                    exp.RightHandSide = tk[2];
                    Console.WriteLine("\tSetValue " + tk[1] + " = " + tk[2]);
                }
            }
            catch (System.Exception e)
            {
                WriteError("Error setup input parameters: " + e.Message, 510);
                return false;
            }
            return true;
        }

        static bool Regenerate()
        {
            try
            {
                Session.UndoMarkId markId = _theSession.SetUndoMark(Session.MarkVisibility.Invisible, "IOSO update");
                _theSession.UpdateManager.DoUpdate(markId);
            }
            catch (Exception e)
            {
                WriteError("Update error : " + e.Message, 610);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gives the line with its value field replaced, or null when the parameter is not found. Mass
        /// properties use the indices of the enumerator: 0 area, 1 volume, 2 mass, 46 density.
        /// </summary>
        static string processOutputFileString(string sOutput)
        {
            string[] tk = sOutput.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (tk.Length < 3)
                return null;

            string sValue = null;
            if (tk[0] == "MP")
            {
                Part part = FindPart(tk[1]);
                if (part == null)
                    return null;
                double[] dMProps = IsAssembly(part) ? GetAssmblMassPropBase(part) : GetPartMassPropBase(part);
                switch (tk[1].Substring(tk[1].LastIndexOf('\\') + 1))
                {
                    case "mass":    sValue = dMProps[2].ToString(); break;
                    case "volume":  sValue = dMProps[1].ToString(); break;
                    case "density": sValue = dMProps[46].ToString(); break;
                    case "area":    sValue = dMProps[0].ToString(); break;
                }
            }
            else
                sValue = getValueFromParam(FindExpression(tk[1]));

            if (sValue == null)
                return null;
            Console.WriteLine("\tGetValue " + tk[1] + " = " + sValue);
            tk[2] = sValue;
            return string.Join("|", tk) + "|";
        }

        static bool GetOutParamsFromNXAndSave2OutputFile(string sPath2OutputFile)
        {
            try
            {
                if (_bSaveNXProject)
                    _RootPart.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.False);

                if (!GenerateAdditionalFiles(_addPrms))
                    return false;

                List<string> arrOutputParams = new List<string>();
                foreach (string sOutput in _arrOutputTemplates)
                {
                    string sOutParam = processOutputFileString(sOutput);
                    if (sOutParam == null)
                    {
                        WriteError("Parameter " + sOutput + " not found", 300);
                        return false;
                    }
                    arrOutputParams.Add(sOutParam);
                }
                File.WriteAllLines(sPath2OutputFile, arrOutputParams.ToArray(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                WriteError("Error get or save output parameters: " + e.Message, 510);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses first, starts the session and opens the project only on the first call (later calls reuse
        /// it), then deletes the exchange files, sets the inputs, updates and writes the outputs. Returns
        /// the shared Err, code 0 on success.
        /// </summary>
        public static NXErrorDesc RebuildProject(string inputFile, string outputFile)
        {
            if (!LoadAndParseInputFile(inputFile))
                return Err;

            if (!IsInitialized())
            {
                if (!RunNXParametric())
                    return Err;
                if (!LoadNXProject(_sProjectFile))
                    return Err;
            }

            File.Delete(inputFile);
            File.Delete(outputFile);

            Console.WriteLine("Run iteration...");
            if (!SetupInputParams2NX() || !Regenerate() || !GetOutParamsFromNXAndSave2OutputFile(outputFile))
                return Err;

            Console.WriteLine("Iteration - done.");
            WriteError("", 0);
            return Err;
        }
    }
}
