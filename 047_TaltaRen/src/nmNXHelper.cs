/*
 * Static helpers that drive an NX session: they turn expression values and types into strings,
 * open a root part, export it as IGES, Parasolid, STEP and PNG files beside the part file, and
 * collect solid bodies for mass property queries. RunNXParametric must succeed first to fill the
 * shared session fields, then LoadNXProject sets _RootPart, before exports or mass queries run;
 * ReleaseNX clears all three. Most failures are not thrown but stored through WriteError in the
 * static Err with a stage code (10 session, 20 open, 510 export), and the method returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;

using System.IO;

namespace TaltaRen
{
    public class nmNXHelper
    {
        /// <summary>
        /// Picks the accessor from the lower-cased Type. A null expression or an unlisted type
        /// gives null. Numbers use double.ToString, which follows the current culture (2.5 may
        /// become "2,5"), and booleans give "True" or "False".
        /// </summary>
        static public string getValueFromParam(Expression exp)
        {
            if (null == exp)
                return (null);

            string  type = exp.Type.ToLower();

            if (type == "string")
            {
                if ( exp.StringValue == string.Empty )
                    return (NXXMLNameConst.EmptyStringMark);
                else
                    return exp.StringValue;
            }
            else if (type == "number")
                return exp.Value.ToString();
            else if (type == "integer")
                return exp.IntegerValue.ToString();
            else if (type == "boolean")
                return exp.BooleanValue.ToString();
            else
                return (null);
        }

        /// <summary>
        /// Maps NX expression types to the names "Boolean", "Real", "Integer" and "String", or null
        /// for any other type; exp must not be null here.
        /// </summary>
        static public string getTypeFromParam(Expression exp)
        {
            string type = exp.Type.ToLower();

            switch (type)
            {
                case "boolean":
                    return "Boolean";
                case "number":
                    return "Real";
                case "integer":
                    return "Integer";
                case "string":
                    return "String";
                default:
                    return null;

            }
        }

        /// <summary>
        /// Returns "[no units]" both when Units is null and when reading it throws.
        /// </summary>
        static public string getTypeFromDim(Expression exp)
        {
            try
            {
                return (exp.Units != null) ? exp.Units.Name : "[no units]";
            }
            catch
            {
                return "[no units]";
            }
        }

        /// <summary>
        /// Returns the right-hand side only when it does not parse as a number, so "p1*2" comes
        /// back as is while "25.4" gives "". Parsing follows the current culture.
        /// </summary>
        static public string getFormulaFromDim(Expression exp)
        {
            try
            {
                Convert.ToDouble(exp.RightHandSide);
            }
            catch
            {
                return exp.RightHandSide;
            }
            return "";
        }

        /// <summary>
        /// Session fields shared by every method; null until RunNXParametric and again after
        /// ReleaseNX.
        /// </summary>
        static protected NXOpen.Session                 _theSession   = null;
        static protected NXOpen.UF.UFSession            _theUfSession = null;
        static protected NXOpen.Part                    _RootPart     = null;

        /// <summary>
        /// Gates both PNG captures in GenerateAdditionalFiles; it is write-only from outside.
        /// </summary>
        static protected bool                           _ShowGUI = false;

        static public bool ShowGUI { set { _ShowGUI = value; } }

        public struct NXErrorDesc
        {
            public string   sErrMsg;
            public int      iErrCode;
        };
        /// <summary>
        /// Status codes written to status.dat: no error, or an exception that ended the run.
        /// </summary>
        public enum NXErrorCodes
        {
            cNoError_ErrCode = 0,
            eException_ErrCode = 30
        }
        /// <summary>
        /// Holds only the most recent error, since WriteError replaces it. Before any call iErrCode
        /// is 0, matching cNoError_ErrCode.
        /// </summary>
        static private NXErrorDesc              err;
        static public NXErrorDesc Err { get { return err; } set{ err = value;} }

        static public void WriteError(string sErrMsg, int iStatusCode)
        {
            err = new NXErrorDesc();
            err.sErrMsg  = sErrMsg;
            err.iErrCode = iStatusCode;
        }

        /// <summary>
        /// True from a successful RunNXParametric until ReleaseNX.
        /// </summary>
        static public bool IsInitialized()
        {
            return ((null != _theSession) && (null != _theUfSession));
        }

        public static bool IsNXRegister()
        {
            return true;
        }

        /// <summary>
        /// Runs the exports in a fixed order: IGES, Parasolid, requested screenshot, preview, STEP.
        /// Each output goes into the root part's folder and replaces any existing file of that
        /// name. The first failure records code 510 and returns false. Later outputs are then not
        /// written, and files already written stay on disk.
        /// </summary>
        static protected bool GenerateAdditionalFiles(AdditParams addPrms, bool bIsEnumerating = false)
        {
            PartLoadStatus          partLoadStatus;
            String                  sOutFilePath;

            try
            {
                if (addPrms.bSaveIGES_mode)
                {
                    // The root part must be the display and work part before the export and image
                    // capture, since later steps act on the session's current display.
                    _theSession.Parts.SetDisplay(_RootPart, false, false, out partLoadStatus);
                    _theSession.Parts.SetWork(_RootPart);

                    // With the part at C:\w\a.prt and sIGESFilePath "out.igs", this gives
                    // C:\w\out.igs. GetDirectoryName drops the trailing separator, hence the added
                    // backslash.
                    sOutFilePath = Path.GetDirectoryName(_RootPart.FullPath) + @"\" + addPrms.sIGESFilePath;
                    if (System.IO.File.Exists(sOutFilePath))
                    {
                        System.IO.File.Delete(sOutFilePath);
                    }
                    NXOpen.IgesCreator igesCreator = _theSession.DexManager.CreateIgesCreator();
                    // Exports from the display part, which is why the root part was made the
                    // display part above.
                    igesCreator.ExportFrom = NXOpen.IgesCreator.ExportFromOption.DisplayPart;
                    igesCreator.ObjectTypes.Solids = true;
                    igesCreator.InputFile = _RootPart.FullPath;
                    igesCreator.OutputFile = sOutFilePath;
                    igesCreator.FileSaveFlag = false;
                    igesCreator.Commit();
                    igesCreator.Destroy();
                }
            }
            catch (Exception ex)
            {
                WriteError("Export error to the IGES: " + ex.Message, 510);
                return false;
            }
            Tag[]                    bodyTags;
            Dictionary<Tag, Body>    BodysInPart;
            Dictionary<Tag, Part>    PartsInPart;
            Component                rootComponent;
            List<Tag>                PartTags;
            // An assembly contributes its occurrence bodies from the whole component tree. A
            // single part contributes its own bodies that pass TestBody. Unlike the other exports,
            // this one does not change the display part.
            if( addPrms.bSaveParaSolid_mode )
            {
                try
                {
                    if (IsAssembly(_RootPart))
                    {
                        rootComponent = _RootPart.ComponentAssembly.RootComponent;
                        BodysInPart = new Dictionary<Tag, Body>();
                        PartsInPart = new Dictionary<Tag, Part>();
                        GetBodysListFromComponent(rootComponent, BodysInPart, PartsInPart);
                        bodyTags = BodysInPart.Keys.ToArray();
                    }
                    else
                    {
                        PartTags = GetPartTags(_RootPart);
                        bodyTags = PartTags.ToArray();
                    }
                    sOutFilePath = Path.GetDirectoryName(_RootPart.FullPath) + @"\" + addPrms.sParasolidFilePath;
                    if (System.IO.File.Exists(sOutFilePath))
                    {
                        System.IO.File.Delete(sOutFilePath);
                    }
                    // Writes the gathered body tags to the Parasolid file.
                    _theUfSession.Ps.ExportData(bodyTags, sOutFilePath);
                }
                catch (Exception ex)
                {
                    WriteError("Export error to the parasolid: " + ex.Message + "\nstack: " + ex.StackTrace, 510);
                    return false;
                }
            }
            // The screenshot is taken only when the GUI flag is set, because CreateImage captures
            // the current display.
            if (_ShowGUI && (addPrms.bSaveScreenShoot))
            {
                try
                {
                    _theSession.Parts.SetDisplay(_RootPart, false, false, out partLoadStatus);
                    _theSession.Parts.SetWork(_RootPart);

                    sOutFilePath = Path.GetDirectoryName(_RootPart.FullPath) + @"\" + addPrms.sScreenShootFilePath;
                    if (System.IO.File.Exists(sOutFilePath))
                    {
                        System.IO.File.Delete(sOutFilePath);
                    }
                    _theUfSession.Disp.CreateImage(sOutFilePath, UFDisp.ImageFormat.Png, UFDisp.BackgroundColor.White);
                }
                catch (Exception ex)
                {
                    WriteError("Export error to the PNG: " + ex.Message, 510);
                    return false;
                }
            }
            if (_ShowGUI)
            {
                if (bIsEnumerating)
                {
                    try
                    {
                        _theSession.Parts.SetDisplay(_RootPart, false, false, out partLoadStatus);
                        _theSession.Parts.SetWork(_RootPart);

                        // The preview is named after the part file: a.prt in C:\w gives
                        // C:\w\a_preview.png. It is written only during enumeration.
                        sOutFilePath = Path.GetDirectoryName(_RootPart.FullPath) + @"\" + Path.GetFileNameWithoutExtension(_RootPart.FullPath) + @"_preview.png";
                        if (System.IO.File.Exists(sOutFilePath))
                        {
                            System.IO.File.Delete(sOutFilePath);
                        }
                        _theUfSession.Disp.CreateImage(sOutFilePath, UFDisp.ImageFormat.Png, UFDisp.BackgroundColor.White);
                    }
                    catch (Exception ex)
                    {
                        WriteError("Export error to the PNG: " + ex.Message, 510);
                        return false;
                    }
                }
            }
            if ( addPrms.bSaveSTEP_mode )
            {
                try
                {
                    // The display and work part are set again because the screenshot steps may be
                    // skipped.
                    _theSession.Parts.SetDisplay(_RootPart, false, false, out partLoadStatus);
                    _theSession.Parts.SetWork(_RootPart);

                    sOutFilePath = Path.GetDirectoryName(_RootPart.FullPath) + @"\" + addPrms.sSTEPFilePath;
                    if (System.IO.File.Exists(sOutFilePath))
                    {
                        System.IO.File.Delete(sOutFilePath);
                    }
                    NXOpen.StepCreator stepCreator = _theSession.DexManager.CreateStepCreator();
                    stepCreator.ExportFrom = NXOpen.StepCreator.ExportFromOption.DisplayPart;
                    stepCreator.ObjectTypes.Solids = true;
                    stepCreator.InputFile = _RootPart.FullPath;
                    stepCreator.OutputFile = sOutFilePath;
                    stepCreator.FileSaveFlag = false;
                    stepCreator.Commit();
                    stepCreator.Destroy();
                }
                catch (Exception ex)
                {
                    WriteError("Export error to the STP: " + ex.Message, 510);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Filters bodies: a body passes only if it is solid, not a sheet, and the mass property
        /// call on it alone succeeds. This keeps bodies NX cannot evaluate out of exports and mass
        /// totals. The computed values are discarded.
        /// </summary>
        static private bool  TestBody(Body body)
        {
            Tag[]   bodyTags;
            double[] volMassProps3d = new double[11],
                     momMassProps3d = new double[47],
                     massProps3d = new double[13];

            if (!body.IsSolidBody || body.IsSheetBody)
                return false;
            List<Tag>   lTagBodys = new List<Tag>();
            lTagBodys.Add(body.Tag);
            bodyTags = lTagBodys.ToArray();
            volMassProps3d[0] = 0.999;
            try
            {
                _theUfSession.Modl.AskMassProps3d(bodyTags, lTagBodys.Count, 1, 4, 0.03, 1, volMassProps3d, momMassProps3d, massProps3d);
            }
            catch (NXOpen.NXException)
            {
                return false;
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Walks the component tree depth first. For each occurrence whose prototype is a Part, it
        /// maps every solid prototype body to its occurrence in this component. It adds the
        /// occurrence tag if TestBody accepts it. The dictionary serves as a tag set with null
        /// values, and Add throws if the same tag arrives twice.
        /// </summary>
        static protected void   GetBodysListFromComponent(Component comp, Dictionary<Tag, Body> bodys, Dictionary<Tag, Part> parts)
        {
            if (comp.IsOccurrence)
            {
                if (!(comp.Prototype is NXOpen.Part))
                {
                    Console.WriteLine("Prototype is not part: Name: "+ (null == comp.Prototype ? comp.Name : comp.Prototype.Name) + " string: "+ Convert.ToString(comp.Prototype));
                    return;
                }
                Part        ompartPtr = (Part)comp.Prototype;
                Body        components;
                // Loads the prototype fully before its Bodies collection is read.
                ompartPtr.LoadFully();
                foreach (Body body in ompartPtr.Bodies)
                {
                    if (body.IsSolidBody)
                    {
                        components = (Body)comp.FindOccurrence(body);
                        if(null == components )
                        {
                            Console.WriteLine("body " + body.Name + " is NULL");
                            // An occurrence lookup that returns null is logged and skipped instead
                            // of stopping the walk.
                            continue;
                        }
                        if (TestBody(components))
                            bodys.Add(components.Tag, null);
                    }
                }
            }
            {
                // Children are visited for every component, occurrence or not, so the walk reaches
                // the whole subtree.
                Component[] children = comp.GetChildren();
                foreach ( Component ptr in children)
                {
                    GetBodysListFromComponent(ptr, bodys, parts);    //  Traverse children
                }
            }
        }

        /// <summary>
        /// Returns the tags of the part's own bodies that pass TestBody, and an empty list if none
        /// do.
        /// </summary>
        protected static List<Tag>     GetPartTags(Part part)
        {
            List<Tag>   lTagBodys = new List<Tag>();

            foreach (Body body in part.Bodies)
            {
                if (TestBody(body))
                    lTagBodys.Add(body.Tag);
            }
            return lTagBodys;
        }
        /// <summary>
        /// Runs the mass property query over the part's accepted bodies and returns the 47-entry
        /// momMassProps3d array. Errors are only printed to the console and are not passed to
        /// WriteError, so Err stays unchanged.
        /// </summary>
        protected static double[]      GetPartMassPropBase(Part part)
        {
            Tag[]       bodyTags;
            List<Tag>   lTagBodys = GetPartTags(part);

            double[] volMassProps3d = new double[11],
                     momMassProps3d = new double[47],
                     massProps3d = new double[13];

            bodyTags = lTagBodys.ToArray();
            volMassProps3d[0] = 0.999;
            try
            {
                _theUfSession.Modl.AskMassProps3d(bodyTags, lTagBodys.Count, 1, 4, 0.03, 1, volMassProps3d, momMassProps3d, massProps3d);
            }
            catch (NXOpen.NXException ex)
            {
                Console.WriteLine(ex.Message);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return momMassProps3d;
        }
        /// <summary>
        /// Does the same for an assembly, using occurrence bodies gathered from the root
        /// component's tree; the part must have a root component.
        /// </summary>
        protected static double[]      GetAssmblMassPropBase(Part part)
        {
            Tag[]       bodyTags;
            Component   rootComponent = part.ComponentAssembly.RootComponent;

            Dictionary<Tag, Body>   BodysInPart = new Dictionary<Tag, Body>();
                Dictionary<Tag, Part>   PartsInPart = new Dictionary<Tag, Part>();
                GetBodysListFromComponent(rootComponent, BodysInPart, PartsInPart);

            double[] volMassProps3d = new double[11],
                     momMassProps3d = new double[47],
                     massProps3d = new double[13];

            volMassProps3d[0] = 0.999;
            try
            {
                bodyTags = BodysInPart.Keys.ToArray();
                _theUfSession.Modl.AskMassProps3d(bodyTags, bodyTags.Length, 1, 4, 0.03, 1, volMassProps3d, momMassProps3d, massProps3d);
            }
            catch (NXOpen.NXException ex)
            {
                Console.WriteLine(ex.Message);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return momMassProps3d;
        }
        /// <summary>
        /// A part with no root component counts as a single part; ComponentAssembly itself is
        /// dereferenced, so it must not be null.
        /// </summary>
        protected static bool IsAssembly(Part part)
        {
            return !( null == part.ComponentAssembly.RootComponent );
        }

        /// <summary>
        /// Fills the shared session fields; any failure is recorded with code 10.
        /// </summary>
        static protected bool RunNXParametric()
        {
            try
            {
                _theSession   = NXOpen.Session.GetSession();
                _theUfSession = NXOpen.UF.UFSession.GetUFSession();
            }
            catch (NXOpen.NXException ex)
            {
                WriteError(ex.Message, 10);
                return false;
            }
            catch (System.Exception ex)
            {
                WriteError(ex.Message, 10);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Opens the given file as the root part and records failures with code 20. If
        /// RunNXParametric has not run, the null session also lands here as code 20.
        /// </summary>
        static protected bool LoadNXProject(string sPathToProject)
        {
            PartLoadStatus  partLoadStatus;

            try
            {
                _RootPart             = _theSession.Parts.Open(sPathToProject, out partLoadStatus);
            }
            catch (NXOpen.NXException ex)
            {
                WriteError(ex.Message, 20);
                return false;
            }
            catch (System.Exception ex)
            {
                WriteError(ex.Message, 20);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only drops the references; no part is closed here. Afterwards IsInitialized returns
        /// false.
        /// </summary>
        public static void ReleaseNX()
        {
            if (null != _RootPart)
                _RootPart = null;
            if (null != _theUfSession)
                _theUfSession = null;
            if (null != _theSession)
                _theSession = null;
        }
    }
}
