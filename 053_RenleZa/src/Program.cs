/*
 * Drives a SolidWorks session from the command line and through text files in the program folder.
 * In one mode it writes a parameter template (in.dat) from a model's design table, global-variable
 * equations and Flow Simulation boundary conditions. In another it reads edited values back from
 * in.dat, pushes them into the model, rebuilds or solves it, and reports mass properties, custom
 * properties and goal values in out.dat, with optional exports. Main picks the mode that
 * InitModule parsed from the arguments: template (open_mode 1), a single or polling update (2), or
 * copying the program folder next to the project (3). All methods share static state: the
 * SolidWorks objects, the flags and paths taken from arguments or in.dat, and the VB file numbers
 * for the log and data files. Outcomes go to status.dat through write_status, a named mutex
 * serialises updates across processes, and exitSW, which Main's finally always runs, shuts
 * SolidWorks and the Flow Simulation API down.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using NIKCommonApiLib;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using swUtils;
using Feature = SolidWorks.Interop.sldworks.Feature;
using ModelDoc = NIKCommonApiLib.ModelDoc;
using ModelConfiguration = NIKCommonApiLib.ModelConfiguration;
using EnumFeatures = NIKCommonApiLib.EnumFeatures;
using Parameter = NIKCommonApiLib.Parameter;
using ParametrizedFeature = NIKCommonApiLib.ParametrizedFeature;
using EnumParameters = NIKCommonApiLib.EnumParameters;

namespace RenleZa {
    internal sealed partial class Program {

        /// <summary>
        /// Set by RunExe from swUtils.StartSwApp. exitSW closes the application and sets this back
        /// to null, and the polling loop in Main checks for null before starting SolidWorks again.
        /// </summary>
        public static SldWorks swApp = null;
        /// <summary>
        /// Document opened by OpenDoc. CloseDoc and exitSW reset it to null, together with
        /// swModelExt, vMassProp and swDocSpecification, so no document reference outlives the
        /// document.
        /// </summary>
        public static ModelDoc2 swModel;
        public static ModelDocExtension swModelExt;
        public static object vMassProp;
        public static DocumentSpecification swDocSpecification;
        /// <summary>
        /// Model path. It comes from the model= or /instl argument, or from the first line of
        /// in.dat, which LoadInputData rebases onto the program folder with ChangePath2App.
        /// </summary>
        public static string Project_file_path;
        /// <summary>
        /// Named mutex, initially not owned. Any process that creates a mutex with the same name
        /// gets the same object, so concurrent runs wait for each other in LockMutex.
        /// </summary>
        static Mutex m = new Mutex(false, "RenleZa_Mutex");
        public static int longstatus = 0;
        /// <summary>
        /// Shared result of the latest SolidWorks call. Several methods overwrite it, so it is only
        /// meaningful right after the call that set it.
        /// </summary>
        public static bool boolstatus = false;
        public static string FilePath;
        public static string app_path;
        /// <summary>
        /// These names are joined to app_path. in.dat carries parameters in, out.dat carries
        /// results out, log.dat holds the run log and status.dat holds the single code written by
        /// write_status.
        /// </summary>
        static readonly string _inDatFile = "in.dat";
        static readonly string _outDatFile = "out.dat";
        static readonly string _logDatFile = "log.dat";
        static readonly string _statusDatFile = "status.dat";
        /// <summary>
        /// Compared case-sensitively in InitModule. When it is present, Main only starts
        /// SolidWorks, opens the model and waits until the window is no longer visible.
        /// </summary>
        static readonly string _lornetroRunForUserKey = "/iosorunforuser";

        static bool _lornetroRunForUser = false;
        /// <summary>
        /// Set to true when the polling loop in Main finds stop.sgn. UpdateModel and
        /// UpdateModelByDT test it between steps and return false early once it is set.
        /// </summary>
        public static bool start_close = false;
        /// <summary>
        /// Process id of the SolidWorks instance, filled by reference in RunExe and -1 until then.
        /// LoadFlowSimulation attaches to this process, and exitSW uses it to check whether the
        /// process is still alive.
        /// </summary>
        private static int pid = -1;

        /// <summary>
        /// Managed copy of the Win32 STARTUPINFO layout. Field order and sizes must stay as they
        /// are, because the struct is marshalled by reference to GetStartupInfoA.
        /// </summary>
        public struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX;
            public int dwY;
            public int dwXSize;
            public int dwYSize;
            public int dwXCountChars;
            public int dwYCountChars;
            public int dwFillAttribute;
            public int dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// Fills the struct with the startup data of the current process. cb must hold the struct
        /// size before the call, which RunExe sets with Marshal.SizeOf.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetStartupInfoA")]
        public static extern void GetStartupInfo(ref STARTUPINFO lpStartupInfo);
        [DllImport("user32", EntryPoint = "FindWindowA")]
        public static extern long FindWindow(ref string lpClassName, ref string lpWindowName);

        /// <summary>
        /// Suffix markers written after the type code of every in.dat record. The update methods
        /// pick their lines with IndexOf on these exact strings, so the trailing space of
        /// DT_PARAM_ID is part of the match.
        /// </summary>
        const string DT_PARAM_ID = @"# design table parameter ";
        const string GV_PARAM_ID = @"# global variable";

        /// <summary>
        /// Created once when the class is first used, from the CLSID through
        /// swUtils.GetTypeFromCLSID. exitSW and CloseDoc(false) unload it and set it to null, and
        /// nothing in this class creates it again.
        /// </summary>
        static BaseApiObject NCA = (BaseApiObject)System.Activator.CreateInstance(swUtils.swUtils.GetTypeFromCLSID(new Guid("B6A3B81B-D40F-42DD-9FD6-6BC7646C5171")));
        /// <summary>
        /// Assigned by LoadFlowSimulation from Attach2RunningObject2. The Flow Simulation readers
        /// and writers read ActiveDocument from it and end with status 20 when that is null.
        /// </summary>
        static NIKCommonApiLib.InteractiveApplication IA;
        static bool _FS_load_ok = false;
        /// <summary>
        /// Marker for Flow Simulation records. The descriptions below are appended after it as
        /// plain text only: UpdateModelByFS takes the parameter type from the number before '#',
        /// not from this text.
        /// </summary>
        const string FS_PARAM_ID = @"# Flow Simulation";
        const string FS_PARAM_IMFR = @" - Inlet Mass Flow";
        const string FS_PARAM_T = @" - Temperature";
        const string FS_PARAM_AV = @" - Angular Velocity";
        const string FS_PARAM_OMFR = @" - Outlet Mass Flow";
        const string FS_PARAM_SP = @" - Static Pressure";
        const string FS_PARAM_EP = @" - Environment Pressure";
        const string FS_PARAM_TP = @" - Total Pressure";
        const string FS_PARAM_IVF = @" - Inlet Volume Flow";
        const string FS_PARAM_IV = @" - Inlet Velocity";
        const string FS_PARAM_IVX = @" - X-component of the velocity vector";
        const string FS_PARAM_IVY = @" - Y-component of the velocity vector";
        const string FS_PARAM_IVZ = @" - Z-component of the velocity vector";
        const string FS_PARAM_IM = @" - Inlet Mach Number";
        const string FS_PARAM_IMX = @" - X-component of the velocity vector specified by the Mach Number value";
        const string FS_PARAM_IMY = @" - Y-component of the velocity vector specified by the Mach Number value";
        const string FS_PARAM_IMZ = @" - Z-component of the velocity vector specified by the Mach Number value";
        const string FS_PARAM_OVF = @" - Outlet Volume Flow";
        const string FS_PARAM_OV = @" - Outlet Velocity";
        const string FS_PARAM_OM = @" - Outlet Mach Number";

        /// <summary>
        /// Maps each global-variable name to its index in the equation manager.
        /// BuildEqGlobalVarIndexMap rebuilds it from scratch at the start of every UpdateModel.
        /// </summary>
        private static Dictionary<string, int> eqGlobalVarIndexMap;

        static string in_File_path = "";
        static string open_mode = "";
        /// <summary>
        /// Export targets. InitModule fills defaults under app_path, arguments or in.dat may
        /// replace them, and LoadInputData finally rebases all of them onto app_path.
        /// </summary>
        static string Out_wrl = "";
        static string Out_Parasolid = "";
        static string Out_IGES = "";
        static string Out_STL = "";
        static string Out_SCRN_IMG = "";
        static string out_text = "";
        static string close_mode = "";

        /// <summary>
        /// Switches set by arguments in template mode and by the in.dat header in update mode.
        /// CreateOutputDataFile acts on them.
        /// </summary>
        static bool SaveProject_mode = false;
        static bool SaveWRL_mode = false;
        static bool SaveParaSolid_mode = false;
        static bool SaveIGES_mode = false;
        static bool SaveSTL_mode = false;
        static bool SaveIMG_mode = false;
        /// <summary>
        /// True unless /nodt is given or the second character of the third in.dat line is "1".
        /// </summary>
        static bool UseDesignTable = true;
        /// <summary>
        /// Set by /rfc. It turns update mode into the polling loop and skips the outer mutex lock
        /// in Main.
        /// </summary>
        static bool RunFirstCall = false;
        /// <summary>
        /// Set by /fs, or by the second character of the VRML flag line in in.dat. It gates every
        /// Flow Simulation step.
        /// </summary>
        static bool UseFS = false;
        /// <summary>
        /// VB file numbers from FileSystem.FreeFile. fileno writes in.dat in template mode,
        /// fileno_out writes out.dat, and fileno_log stays open on log.dat from InitModule until
        /// Main's finally closes it.
        /// </summary>
        static int fileno;
        static int fileno_out;
        static string status_str = "0";
        static int fileno_log = 0;
        /// <summary>
        /// Set after a successful WaitOne and never cleared. UnLockMutex releases only when it is
        /// true, so a process that never acquired the mutex does not call ReleaseMutex, which would
        /// throw.
        /// </summary>
        static bool isMutexWaitActivated;

        /// <summary>
        /// Opens Project_file_path with the settings GetOpenDocSpec builds for it, and requires
        /// RunExe to have set swApp. On failure it maps the load error code to a message, logs it
        /// with the warning code, writes status 1, shuts SolidWorks down with exitSW(3) and returns
        /// false. When the code matches none of the listed cases, the message stays "No error". The
        /// long file number is narrowed to int for the VB file calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        static bool OpenDoc(long fileno_log)
        {
            bool functionReturnValue = false;
            swDocSpecification = (DocumentSpecification)swApp.GetOpenDocSpec(Project_file_path);
            swModel = swApp.OpenDoc7(swDocSpecification);

            // OpenDoc7 returns null on failure, and the reason is then found in the Error and
            // Warning properties of the same specification object.
            if (swModel == null)
            {
                string strErError = "No error";
                if (swDocSpecification.Error == (int)swFileLoadError_e.swFileNotFoundError)
                {
                    strErError = "Unable to locate the file; the file is not loaded or the referenced file (that is, component) is suppressed";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swFileWithSameTitleAlreadyOpen)
                {
                    strErError = "A document with the same name is already open";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swFutureVersion)
                {
                    strErError = "The document was saved in a future version of SolidWorks";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swGenericError)
                {
                    strErError = "Another error was encountered";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swInvalidFileTypeError)
                {
                    strErError = "File type argument is not valid";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swLiquidMachinesEncryptedFile)
                {
                    strErError = "File encrypted by Liquid Machines";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swLowResourcesError)
                {
                    strErError = "File is open and blocked because the system memory is low, or the number of GDI handles has exceeded the allowed maximum";
                }

                if (swDocSpecification.Error == (int)swFileLoadError_e.swNoDisplayData)
                {
                    strErError = "File contains no display data";
                }
                                
                // The log line must come before exitSW, because exitSW sets swDocSpecification to
                // null and its Error and Warning are read here.
                FileSystem.PrintLine((int)fileno_log, new object[] { $"Model file open error. File: '{Project_file_path}'. Error: {strErError}({swDocSpecification.Error}) warning code: {swDocSpecification.Warning }" });
                write_status("1", true);
                exitSW(3);
            }
            else
            {
                functionReturnValue = true;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Drops the document references and closes every open document, passing true so documents
        /// with unsaved changes are closed as well. With OnlyCloseDoc, the Flow Simulation API
        /// stays loaded and SolidWorks keeps running, which the polling loop in Main relies on
        /// between requests; otherwise NCA is unloaded and set to null. Always returns true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        static bool CloseDoc(long fileno_log, bool OnlyCloseDoc = false)
        {
            bool functionReturnValue = false;
            vMassProp = null;
            swModelExt = null;
            swModel = null;
            swDocSpecification = null;

            if (NCA != null & OnlyCloseDoc == false)
            {
                NCA.UnloadProductAPI();
                IA = null;
                NCA = null;
            }
            if (swApp != null)
            {
                swApp.CloseAllDocuments(true);
            }

            functionReturnValue = true;
            return functionReturnValue;
        }

        /// <summary>
        /// Obtains SolidWorks through swUtils.StartSwApp, which also returns the process id in pid.
        /// A null result is turned into an exception so both failure paths share the catch, which
        /// logs, writes status 11 and returns false without calling exitSW. On success the window
        /// is made visible, and the user-run loop in Main waits on that Visible property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        static bool RunExe(long fileno_log)
        {
            bool functionReturnValue = false;

           try
            {
                string key = "SldWorks.Application";
                Type type = swUtils.swUtils.GetTypeFromProgID(key);
                swApp = (SldWorks)swUtils.swUtils.StartSwApp(ref pid);

                if (swApp == null)
                {
                    throw (new ArgumentException("sw not found"));
                }
            }
            catch (Exception e)
            {
                FileSystem.PrintLine((int)fileno_log, "SolidWorks Not Found");
                write_status("11", true);
                goto wayOut;
            }

            STARTUPINFO SInfo;
            SInfo = new STARTUPINFO();
            SInfo.cb = Marshal.SizeOf(SInfo);
            GetStartupInfo(ref SInfo);

            swApp.Visible = true;
            swApp.UserControl = true;

         

            functionReturnValue = true;

            wayOut:

            return functionReturnValue;
        }
        #region Function to Create Input File By Design Table

        /// <summary>
        /// Reads Cells(3, column + 1).HasFormula from the design table worksheet through
        /// NewLateBinding, so the Excel members are resolved at run time. Excel Cells indexes start
        /// at 1, so passing column 2 reads worksheet column 3.
        /// </summary>
        static bool HasFormula(ref Object ExSheet, long column)
        {
            bool functionReturnValue = false;
            functionReturnValue = Conversions.ToBoolean(NewLateBinding.LateGet(NewLateBinding.LateGet(ExSheet, null, "Cells", new object[] { 3, column + 1 }, null, null, null), null, "HasFormula", new object[] { }, null, null, null));
            // Function expects ExSheet variable to have type of Object for proper work
            return functionReturnValue;
        }

        /// <summary>
        /// Writes one in.dat record per design table column. It walks columns from 1, reading the
        /// header text in row 0, and stops at the first null or empty header. For each column whose
        /// worksheet cell has no formula, it writes "name=value|type# design table parameter " with
        /// the value from row 1. The type is the dimension type of the model parameter with that
        /// name, or 0 when the model has none. Example: a column headed Width with 25 in row 1 and
        /// no matching model parameter gives "Width=25|0# design table parameter ". A missing
        /// design table or a failed Attach gives status 3 and exitSW(3); exceptions give status 20.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        static bool CreateInputFileByDT(ref ModelDocExtension swModelExt, long fileno_log, long fileno)
        {
            bool functionReturnValue = false;
            bool bFound;
            int i = 0;
            int nType;
            Dimension swDimension = null;
            DesignTable swDesTable = null;
            object swSheet;
            object swparam;
            object swvalue;
            string param_name;

            try
            {
                // This local boolstatus shadows the static field, so the Attach result below is
                // written to Program.boolstatus explicitly.
                bool boolstatus = swModelExt.HasDesignTable();
                if (boolstatus == false)
                {
                    FileSystem.PrintLine((int)fileno_log, "This model has no design table");
                    write_status("3", true);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

                swDesTable = (DesignTable)swModel.GetDesignTable();
                Program.boolstatus = swDesTable.Attach();
                if (Program.boolstatus == false)
                {
                    FileSystem.PrintLine((int)fileno_log, " design table error");
                    write_status("3", true);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

                i = 1;
                if (swDesTable == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "swDesTable is nothing");
                }

                swSheet = RuntimeHelpers.GetObjectValue(swDesTable.Worksheet);
                NewLateBinding.LateCall(swSheet, null, "Activate", new object[] { }, null, null, null, true);
                if (swSheet == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Unable to connect to Design table. Maybe MS Excel is not installed");
                    write_status("14", true);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

                do
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("param: [0, " + Conversions.ToString(i) + "]"));

                    swparam = swDesTable.GetEntryText(0, i);
                    // The loop ends at the first column whose header is null or empty, so a blank
                    // header hides every column after it.
                    if (Conversions.ToBoolean(Operators.OrObject(swparam == null, Operators.CompareObjectEqual("", swparam, false))))
                    {
                        FileSystem.PrintLine((int)fileno_log, "\\t end of params");
                        break;
                    }

                    param_name = Conversions.ToString(swparam);
                    swDimension = (Dimension)swModel.Parameter(param_name);

                    if (HasFormula(ref swSheet, i) == false)
                    {
                        // Skip if Parameter is formula by design
                        swvalue = swDesTable.GetEntryValue(1, i);
                        if (swvalue != null)
                        {
                            FileSystem.PrintLine((int)fileno_log, Operators.ConcatenateObject("Parameter " + param_name + " = ", swvalue));

                            if (swDimension == null) { FileSystem.PrintLine((int)fileno_log, (object)("Parameter " + param_name + " not found. See Design Table.")); }
                            // 0 is written when the parameter lookup failed, which keeps the
                            // record in the same name=value|type form.
                            nType = swDimension != null ? ((IDimension)swDimension).GetType() : 0;

                            FileSystem.PrintLine((int)fileno, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(swparam, "="), swvalue.ToString()), "|"), nType), DT_PARAM_ID) });
                        }
                        else
                        {
                            FileSystem.PrintLine((int)fileno_log, (object)("Parameter " + param_name + " is Nothing!"));
                        }
                    } //Not have a Formula
                    else
                    {
                        FileSystem.PrintLine((int)fileno_log, (object)("Parameter " + param_name + " is formula."));
                    }

                    // With checked arithmetic, the column counter throws OverflowException instead
                    // of wrapping, and the catch turns that into status 20.
                    i = checked(i + 1);
                }
                while (true);

                // Detach pairs with the Attach above, and both COM objects are released and
                // cleared before the method returns.
                swUtils.swUtils.ReleaseComObject(swSheet);
                swSheet = null;
                swDesTable.Detach();
                swUtils.swUtils.ReleaseComObject(swDesTable);
                swDesTable = null;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            return true;
            wayOut:
            return functionReturnValue;
        }

        #endregion Function to Create Input File By Design Table
        
        /// <summary>
        /// Appends a "name=value|0# global variable" record for every equation whose left side
        /// names a global variable (no '@') and that is not suppressed. The name comes from
        /// GetEquationVariableNameFromFullEquation and the value from get_Value, formatted with the
        /// current culture, which Main has set to use "." as decimal separator. A null manager
        /// means there is nothing to write and counts as success. Example: the equation "Width" =
        /// 40, with value 40, gives "Width=40|0# global variable".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        static bool CreateInputFileByEquationMgr(ref EquationMgr swEquationMgr, long fileno_log, long fileno)
        {
            if (swEquationMgr == null)
            {
                return true;
            }

            bool functionReturnValue = false;


            int iEquationCount;
            string varName;
            int nType;
            try
            {
                iEquationCount = swEquationMgr.GetCount();

                // Indices run from 0 to GetCount - 1, the same numbering BuildEqGlobalVarIndexMap
                // stores.
                for (int i = 0; i < iEquationCount; i++)
                {
                    varName = GetEquationVariableNameFromFullEquation(swEquationMgr.get_Equation(i));
                    if (!IsGlobalVariableEquation(varName))
                    {
                        continue;
                    }

                    // The suppression check comes after the name check, so only active global
                    // variables reach in.dat.
                    if (swEquationMgr.get_Suppression(i))
                    {
                        continue;
                    }
                    
                    // Global variables carry no dimension type, so the type field is always 0.
                    nType = 0;

                    FileSystem.PrintLine((int)fileno, new object[] { varName + "=" +
                                                                 swEquationMgr.get_Value(i).ToString() + "|" +
                                                                 Conversions.ToString(nType) + GV_PARAM_ID });

                }

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, "Stack: " + er.StackTrace);
                    FileSystem.PrintLine((int)fileno_log, "Message: " + er.ToString());
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            return true;
            wayOut:
            return functionReturnValue;

        }
        
        /// <summary>
        /// Loads the Flow Simulation product API through NCA and attaches it to the SolidWorks
        /// process whose id RunExe stored in pid, keeping the result in IA. It must therefore run
        /// after RunExe. A null attach result gives status 20 and false without exitSW, while an
        /// exception gives status 20 and exitSW(3).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool LoadFlowSimulation(long fileno_log)
        {
            bool functionReturnValue = false;

            try
            {
                bool bStatus = NCA.LoadProductAPI2("Flow Simulation", "2019");
                if (bStatus == false & pid == -1)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. Load FS API - fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }

                IA = NCA.Attach2RunningObject2(pid);
                if (IA == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API: Attach2Running Sw - fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            return true;
            wayOut:
            return functionReturnValue;
        }
        
        /// <summary>
        /// Goes from the active document to the Flow Simulation project of its active
        /// configuration. It hands every boundary-condition feature to listAllParameterOnFeature2,
        /// which writes that feature's parameters to in.dat, and skips all other feature types. A
        /// null document, configuration or project logs, writes status 20 and returns false without
        /// closing SolidWorks; exceptions also call exitSW(3).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool CreateInputFileByFlowSimulation(long fileno_log, long fileno)
        {
            bool functionReturnValue = false;
            EnumFeatures FSFeatureEnum;
            FDAProject FSProject;
            ModelConfiguration ActiveConfiguration;
            ModelDoc ActiveDoc;
            int dI;
            try
            {
                ActiveDoc = IA.ActiveDocument;
                if (ActiveDoc == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveDocument fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
                ActiveConfiguration = ActiveDoc.ActiveConfiguration;
                if (ActiveConfiguration == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveConfiguration fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
                FSProject = ActiveConfiguration.GetFluidDynamicAnalysisProject();
                if (FSProject == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - GetFluidDynamicAnalysisProject fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }

                FSFeatureEnum = FSProject.EnumFeatures();
                // Reset puts the enumerator at the start. Next returns null after the last
                // feature, which ends the loop.
                FSFeatureEnum.Reset();

                NIKCommonApiLib.feature _feature = FSFeatureEnum.Next();
                while (_feature != null)
                {

                    if (_feature.Type == NIKCommonApiLib.nikFeaturesTypes_e.nikBoundaryCondition)
                    {
                        dI = 0;

                        listAllParameterOnFeature2(fileno_log, fileno, ref _feature);
                    }

                    _feature = FSFeatureEnum.Next();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            return true;
            wayOut:
            return functionReturnValue;

        }
        
        /// <summary>
        /// Writes one record for parameter type ptypes on the feature: "featureName=value|typeCode#
        /// Flow Simulation" followed by desc. typeCode is the integer of the enum value, so
        /// UpdateModelByFS can cast it back. Example: boundary condition "Inlet 1" with temperature
        /// 293.2 and desc FS_PARAM_T gives "Inlet 1=293.2|", the integer of nikTemperature, then "#
        /// Flow Simulation - Temperature". A feature that lacks the parameter is only logged and
        /// the method returns false; nothing is written and no status is set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool CreateInputParameter(long fileno_log, long fileno, ref NIKCommonApiLib.feature feature, NIKCommonApiLib.nikParametersTypes_e ptypes, string desc)
        {
            bool functionReturnValue = false;
            Parameter parameter;

            try
            {
                ParametrizedFeature paramFeature = (ParametrizedFeature)feature;
                parameter = FindParameterOnFeature(fileno_log, ref feature, ptypes);

                if (parameter == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when requesting the values of parameter" + feature.Name + " , the value of" + ptypes.ToString() + "was not found.");
                    functionReturnValue = false;
                    goto wayOut;
                }

                FileSystem.PrintLine((int)fileno, new object[] { feature.Name + "=" +
                                                                 parameter.value.ToString() + "|" +
                                                                 Conversions.ToString((int)ptypes) + FS_PARAM_ID +
                                                                 desc });

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            functionReturnValue = true;

        wayOut:
            return functionReturnValue;

        }
        
        /// <summary>
        /// Reads the boundary condition's kind from its nikBoundaryConditionType parameter with
        /// GetLongValue, then writes the parameters that kind exposes. Inlet mass and volume flow
        /// add temperature and angular velocity. The three pressure kinds add temperature. Inlet
        /// velocity and inlet Mach add temperature, angular velocity and three direction
        /// components. Each outlet kind writes only its single quantity, and kinds not in the
        /// switch write nothing. If the feature has no kind parameter, GetLongValue is called on
        /// null and throws, which ends in status 20 and exitSW(3).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static NIKCommonApiLib.Parameter listAllParameterOnFeature2(long fileno_log, long fileno, ref NIKCommonApiLib.feature feature)
        {
            NIKCommonApiLib.Parameter functionReturnValue;
            NIKCommonApiLib.Parameter parameter;
            NIKCommonApiLib.nikBoundaryConditionTypes_e nBoundType = default;

            functionReturnValue = null;

            try
            {
                ParametrizedFeature paramFeature = (ParametrizedFeature)feature;
                EnumParameters paramEnum = paramFeature.EnumParameters();
                paramEnum.Reset();
                parameter = paramEnum.Next();
                parameter = FindParameterOnFeature(fileno_log, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikBoundaryConditionType);
                // Этот метод используется для получения значения целочисленного параметра
                int ptype2 = (int)nBoundType;
                parameter.GetLongValue(out ptype2);
                nBoundType = (nikBoundaryConditionTypes_e)ptype2;

                // Inlet and outlet mass flow both use nikMassFlowRate and differ only in desc.
                // UpdateModelByFS keys on the type, so both forms write back the same way.
                switch (nBoundType)
                {

                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_InletMassFlow:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMassFlowRate, FS_PARAM_IMFR);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikAngularVelocity, FS_PARAM_AV);
                        }
                        break;
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_StaticPressure:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikStaticPressure, FS_PARAM_SP);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                        }
                        break;
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_EnvironmentPressure:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikEnvironmentPressure, FS_PARAM_EP);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                            break;

                        }


                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_TotalPressure:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTotalPressure, FS_PARAM_TP);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_InletVolumetricFlow:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVolumeFlowRate, FS_PARAM_IVF);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikAngularVelocity, FS_PARAM_AV);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_InletVelocity:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVelocity, FS_PARAM_IV);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikAngularVelocity, FS_PARAM_AV);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVelocityAlongXdirection, FS_PARAM_IVX);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVelocityAlongYdirection, FS_PARAM_IVY);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVelocityAlongZdirection, FS_PARAM_IVZ);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_InletMach:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMachNumber, FS_PARAM_IM);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikTemperature, FS_PARAM_T);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikAngularVelocity, FS_PARAM_AV);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMachNumberAlongXdirection, FS_PARAM_IMX);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMachNumberAlongYdirection, FS_PARAM_IMY);
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMachNumberAlongZdirection, FS_PARAM_IMZ);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_OutletMassFlow:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMassFlowRate, FS_PARAM_OMFR);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_OutletVolumetricFlow:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVolumeFlowRate, FS_PARAM_OVF);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_OutletVelocity:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikVelocity, FS_PARAM_OV);
                            break;

                        }
                    case NIKCommonApiLib.nikBoundaryConditionTypes_e.nikBoundaryConditionType_OutletMach:
                        {
                            CreateInputParameter(fileno_log, fileno, ref feature, NIKCommonApiLib.nikParametersTypes_e.nikMachNumber, FS_PARAM_OM);
                            break;

                        }
                }

            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = null;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = null;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

        wayOut:
            return functionReturnValue;

        }

        /// <summary>
        /// Linear search over the feature's parameters. It returns the first one whose Type equals
        /// type, or null when none matches. Exceptions are logged and also end with status 20,
        /// exitSW(3) and a null result, so null alone does not tell the caller which case occurred.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static NIKCommonApiLib.Parameter FindParameterOnFeature(long fileno_log, ref NIKCommonApiLib.feature feature,
         NIKCommonApiLib.nikParametersTypes_e type)
        {
            NIKCommonApiLib.Parameter functionReturnValue;

            try
            {
                ParametrizedFeature paramFeature = (ParametrizedFeature)feature;
                EnumParameters paramEnum = paramFeature.EnumParameters();
                paramEnum.Reset();
                NIKCommonApiLib.Parameter parameter = paramEnum.Next();

                while (parameter != null)
                {

                    if (parameter.Type == type)
                    {
                        functionReturnValue = parameter;
                        goto wayOut;
                    }
                    parameter = paramEnum.Next();
                }
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = null;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = null;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            return null;
            wayOut:
            return functionReturnValue;
        }
        
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool CreateOutputFileByFlowSimulation(long fileno_log, long fileno)
        {
            bool functionReturnValue = false;
            EnumFeatures FSFeatureEnum;
            FDAProject FSProject;
            ModelConfiguration ActiveConfiguration;
            ModelDoc ActiveDoc;
            int dI;
            try
            {
                ActiveDoc = IA.ActiveDocument;
                if (ActiveDoc == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveDocument fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
                ActiveConfiguration = ActiveDoc.ActiveConfiguration;
                if (ActiveConfiguration == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveConfiguration fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
                FSProject = ActiveConfiguration.GetFluidDynamicAnalysisProject();
                if (FSProject == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - GetFluidDynamicAnalysisProject fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }

                FSFeatureEnum = FSProject.EnumFeatures();
                FSFeatureEnum.Reset();

                NIKCommonApiLib.feature _feature = FSFeatureEnum.Next();

                while (_feature != null)
                {

                    if (_feature.Type == NIKCommonApiLib.nikFeaturesTypes_e.nikSurfaceGoal | _feature.Type == NIKCommonApiLib.nikFeaturesTypes_e.nikVolumeGoal)
                    {
                        dI = 0;
                        FileSystem.PrintLine((int)fileno, new object[] { _feature.Name + "=" +
                                                                 Conversions.ToString(0) + "|" +
                                                                 Conversions.ToString(dI) + FS_PARAM_ID });
                    }

                    _feature = FSFeatureEnum.Next();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }
            return true;
            wayOut:
            return functionReturnValue;

        }
        
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static NIKCommonApiLib.FDAGoalCalculationResults FindFDAGoalByName(long fileno_log, ref NIKCommonApiLib.FDAResultHandler FDAResHandler, string name)
        {
            NIKCommonApiLib.FDAGoalCalculationResults functionReturnValue;

            // Возвращается указатель на список, содержащий результаты для сопутствующих целей
            try
            {
                NIKCommonApiLib.EnumFDAGoalsCalculationResults goalsEnum = FDAResHandler.GetGoalsCalculationResults();
                goalsEnum.Reset();
                NIKCommonApiLib.FDAGoalCalculationResults goal = goalsEnum.Next();
                while (goal != null)
                {
                    if (string.Compare(goal.GetGoalName(), name, true) == 0)
                    {
                        functionReturnValue = goal;
                        goto wayOut;
                    }
                    goal = goalsEnum.Next();
                }
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = null;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = null;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }

            return null;
            wayOut:
            return functionReturnValue;

        }
        
        /// <summary>
        /// Loads the stored results of the active Flow Simulation project and appends one line per
        /// goal that is not a service goal: "goalName=lastCalculatedValue|0# Flow Simulation". It
        /// writes to the file number passed in, which CreateOutputDataFile supplies as fileno_out,
        /// so it must run while out.dat is open. A null document, configuration or project gives
        /// status 20 and false; exceptions add exitSW(3).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool CreateOutputFileByFlowSimulationResult(long fileno_log, long fileno)
        {
            bool functionReturnValue = false;
            EnumFDAGoalsCalculationResults goalsEnum;
            FDAGoalCalculationResults goal;
            FDAProject FSProject;
            ModelConfiguration ActiveConfiguration;
            ModelDoc ActiveDoc;
            FDAResultHandler FDAResHandler;
            int dI;
            try
            {
                ActiveDoc = IA.ActiveDocument;
                if (ActiveDoc == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveDocument fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
                ActiveConfiguration = ActiveDoc.ActiveConfiguration;
                if (ActiveConfiguration == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveConfiguration fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }
                FSProject = ActiveConfiguration.GetFluidDynamicAnalysisProject();
                if (FSProject == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - GetFluidDynamicAnalysisProject fail");
                    write_status("20", true);
                    functionReturnValue = false;
                    goto wayOut;
                }

                FDAResHandler = FSProject.LoadResults(false);
                // Возвращается указатель на список, содержащий результаты для сопутствующих целей
                goalsEnum = FDAResHandler.GetGoalsCalculationResults();
                goalsEnum.Reset();
                goal = goalsEnum.Next();

                while (goal != null)
                {

                    if (goal.IsServiceGoal() == false)
                    {
                        dI = 0;
                        FileSystem.PrintLine((int)fileno, new object[] { goal.GetGoalName() + "=" +
                                                Conversions.ToString(goal.GetLastCalculatedValue()) + "|" +
                                                Conversions.ToString(dI) + FS_PARAM_ID });
                    }

                    goal = goalsEnum.Next();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }
            return true;
            wayOut:
            return functionReturnValue;
        }

        /// <summary>
        /// Treats a name as a global variable when it contains no '@'; dimension names such as
        /// D1@Sketch1 contain '@' and are rejected. Callers pass the already extracted variable
        /// name.
        /// </summary>
        private static bool IsGlobalVariableEquation(string fullEquation)
        {
            if (-1 == fullEquation.IndexOf("@"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Takes the text left of the first '=', trims spaces, then strips double quotes from both
        /// ends. Because value_split first runs com_split, anything from a '#' or '|' onward is cut
        /// before the '=' is searched. Example: "Width" = 40 + 2 gives Width.
        /// </summary>
        private static String GetEquationVariableNameFromFullEquation(string fullEquation)
        {
            string value_str = "";
            string variable = "";

            value_split(fullEquation, ref value_str, ref variable);
            return value_str.Trim(new char[] { '"' });
        }
        /// <summary>
        /// Rebuilds eqGlobalVarIndexMap with the index of every global-variable equation, including
        /// suppressed ones. Dictionary.Add throws on a repeated name, which ends in status 20,
        /// exitSW(3) and false. The finally sets the caller's swEquationMgr to null through the
        /// ref, so UpdateModel fetches the manager again before using it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool BuildEqGlobalVarIndexMap(ref EquationMgr swEquationMgr, long fileno_log)
        {
            eqGlobalVarIndexMap = new Dictionary<string, int>();

            try
            {
                int equationcount;
                string eqValueStr;
                string variable;
                equationcount = swEquationMgr.GetCount();
                for (int i = 0; i <= equationcount - 1; i++)
                {
                    eqValueStr = GetEquationVariableNameFromFullEquation(swEquationMgr.get_Equation(i));
                    if (!IsGlobalVariableEquation(eqValueStr))
                    {
                        continue;
                    }

                    eqGlobalVarIndexMap.Add(eqValueStr, i);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("BuildEqGlobalVarIndexMap Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("BuildEqGlobalVarIndexMap Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    ProjectData.ClearProjectError();
                    return false;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    ProjectData.ClearProjectError();
                    return false;
                }
            }
            finally
            {
                swEquationMgr = null;
            }

            return true;
        }

        private static void Test(ref EquationMgr swEquationMgr, ref List<string> records, string filepath)
        {
            string varVal;
            string variable = "";

            string TextLine = "";
            List<string> lines = new List<string>();

            variable = "";
            varVal = "";

            foreach (var fileText in records)
            {

                if (fileText.IndexOf(GV_PARAM_ID) != -1)
                {
                    TextLine = com_split(fileText);

                    if (TextLine == null | Operators.CompareString(Strings.Trim(TextLine), "", false) == 0)
                    {
                        continue;
                    }

                    value_split(TextLine, ref variable, ref varVal);

                    int index;

                    index = eqGlobalVarIndexMap[variable];
                    lines.Add(swEquationMgr.get_Equation(index));
                }
            }

            System.IO.File.WriteAllLines(filepath, lines);
        }
        /// <summary>
        /// First groups every Flow Simulation record by feature name into a map from parameter type
        /// to value, taking the type from type_split. A second value for the same name and type
        /// makes Add throw, which ends in status 20. With no such records it returns true without
        /// touching the project. It then walks the project's boundary conditions and, for each one
        /// whose name is in the map, sets every listed parameter with SetValue. A parameter the
        /// feature lacks stops with status 20, and map names that match no feature are ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool UpdateModelByFS(long fileno_log, ref List<string> records)
        {
            string fileText;
            string dimName;
            Dictionary<string, Dictionary<nikParametersTypes_e, double>> mapDim = new Dictionary<string, Dictionary<nikParametersTypes_e, double>>();
            string dimValue = "";
            string TextLine = "";
            dimName = "";
            dimValue = "";
            try
            {
                foreach (var fileText_loopVariable in records)
                {
                    fileText = fileText_loopVariable;
                    nikParametersTypes_e type;
                    // Only lines carrying the Flow Simulation marker are considered; design table
                    // and global-variable lines in the same list are left to their own updaters.
                    if (fileText.IndexOf(FS_PARAM_ID) != -1)
                    {
                        TextLine = com_split(fileText);

                        if (TextLine == null | Operators.CompareString(Strings.Trim(TextLine), "", false) == 0)
                        {
                            continue;
                        }

                        value_split(TextLine, ref dimName, ref dimValue);

                        Dictionary<nikParametersTypes_e, double> parameters = null;

                        type = (nikParametersTypes_e)type_split(fileText);
                        if (!mapDim.TryGetValue(dimName, out parameters))
                        {
                            parameters = new Dictionary<nikParametersTypes_e, double>();
                            mapDim.Add(dimName, parameters);
                        }

                        parameters.Add(type, Conversions.ToDouble(dimValue));
                    }

                }

                if (mapDim.Count == 0)
                {
                    return true;
                }

                EnumFeatures FSFeatureEnum;
                FDAProject FDAPrj;
                ModelConfiguration ActiveConfiguration;
                ModelDoc ActiveDoc;
                ActiveDoc = IA.ActiveDocument;

                if (ActiveDoc == null)
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveDocument fail"));
                    write_status("20", true);
                    return false;
                }
                ActiveConfiguration = ActiveDoc.ActiveConfiguration;
                if (ActiveConfiguration == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveConfiguration fail");
                    write_status("20", true);
                    return false;
                }
                FDAPrj = ActiveConfiguration.GetFluidDynamicAnalysisProject();
                if (FDAPrj == null)
                {
                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - GetFluidDynamicAnalysisProject fail");
                    write_status("20", true);
                    return false;
                }

                FSFeatureEnum = FDAPrj.EnumFeatures();
                FSFeatureEnum.Reset();

                NIKCommonApiLib.feature _feature = FSFeatureEnum.Next();

                while (_feature != null)
                {

                    if (_feature.Type == nikFeaturesTypes_e.nikBoundaryCondition)
                    {
                        Dictionary<nikParametersTypes_e, double> parameters = null;
                        // Boundary conditions are matched by exact, case-sensitive name, the
                        // Dictionary's default string comparison.
                        if (mapDim.TryGetValue(_feature.Name, out parameters))
                        {
                            foreach (var kvp in parameters)
                            {
                                Parameter _parameter = FindParameterOnFeature(fileno_log, ref _feature, kvp.Key);
                                if (_parameter == null)
                                {
                                    FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API, FindParameterOnFeature for " + _feature.Name + " -fail");
                                    write_status("20", true);
                                    return false;
                                }

                                _parameter.SetValue(kvp.Value);
                            }
                        }
                    }

                    _feature = FSFeatureEnum.Next();
                }

            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    ProjectData.ClearProjectError();
                    return false;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    ProjectData.ClearProjectError();
                    return false;
                }
            }

            return true;

        }
        /// <summary>
        /// Applies every design table record to the design table, then lets SolidWorks regenerate
        /// from it. It first maps the header text in row 0 to a column index for each column whose
        /// row-1 entry is not empty, then looks up each record's name there, writes the value and
        /// updates the table with swUpdateDesignTableAll. A name absent from the map throws
        /// KeyNotFoundException and ends with status 20, and a failed UpdateTable gives status 5.
        /// The finally detaches and releases the table on every path, including the goto exits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static bool UpdateModelByDT(ref ModelDocExtension swModelExt, long fileno_log, ref List<string> records)
        {
            bool functionReturnValue = false;
            bool bStatus = false, success;
            string fileText;
            string dimName;
            string dimValue = "";
            dimName = "";

            string TextLine = "";
            bool bFound;
            int i = 0;
            DesignTable swDesTable = null;
            try
            {
                bool boolstatus = swModelExt.HasDesignTable();
                if (boolstatus == false)
                {
                    FileSystem.PrintLine((int)fileno_log, "This model has no design table");
                    write_status("3", true);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

                swDesTable = (DesignTable)swModel.GetDesignTable();
                FilePath = swModel.GetPathName();
                swDesTable.Attach();

                i = 1;

                // Duplicate header texts make Add throw, which the catch reports as status 20.
                Dictionary<string, int> design_table = new Dictionary<string, int>();
                while (Operators.CompareString(swDesTable.GetEntryText(1, i), "", false) != 0)
                {
                    design_table.Add(swDesTable.GetEntryText(0, i), i);
                    i = checked(i + 1);
                }

                foreach (var fileText_loopVariable in records)
                {
                    fileText = fileText_loopVariable;

                    if (fileText.IndexOf(DT_PARAM_ID) != -1)
                    {
                        TextLine = com_split(fileText);

                        if (!(TextLine == null | Operators.CompareString(Strings.Trim(TextLine), "", false) == 0))
                        {
                            value_split(TextLine, ref dimName, ref dimValue);
                            bStatus = false;//We have not found the parameter yet!

                            i = design_table[dimName];
                            if (Operators.CompareString(swDesTable.GetEntryText(0, i), dimName, false) == 0)
                            {
                                swDesTable.SetEntryValue(1, i - 1, true, dimValue);
                                bStatus = true;
                            }

                            // start_close is tested after each record, so a stop request leaves
                            // the remaining records unapplied and skips UpdateTable.
                            if (start_close)
                            {
                                functionReturnValue = false;
                                goto wayOut;
                            }
                        }

                        if (bStatus == false)
                        {
                            FileSystem.PrintLine((int)fileno_log, "Dimension not found in design table: " + TextLine);
                            write_status("2", true);
                            exitSW(3);
                            functionReturnValue = false;
                            goto wayOut;
                        }
                    }
                }

                if (start_close)
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                // The forced collection and wait for finalizers after UpdateTable let COM wrappers
                // that are no longer referenced be finalized before the result is examined.
                success = swDesTable.UpdateTable((int)swDesignTableUpdateOptions_e.swUpdateDesignTableAll, false);
                GC.Collect();
                GC.WaitForPendingFinalizers();
                if (!success)
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Rebuild failed (UpdateTable)"));
                    write_status("5", true);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                    goto wayOut;

                }
            }
            finally
            {
                if (swDesTable != null)
                {
                    swDesTable.Detach();
                    swUtils.swUtils.ReleaseComObject(swDesTable);
                    swDesTable = null;
                }
            }

            return true;
            wayOut:
            return functionReturnValue;

        }

        /// <summary>
        /// Must run first. It fixes app_path, opens log.dat under fileno_log, deletes any previous
        /// status.dat and out.dat, sets default output paths under app_path and takes a file number
        /// for in.dat. It then reads every argument after the program name as key=value through
        /// value_split. Unknown keys are ignored, and bare flags such as /nodt arrive as a key with
        /// a null value. Example: STL=part.stl enables STL export to app_path\part.stl. It returns
        /// false only when something here throws, and Main then returns at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static object InitModule()
        {
            string[] swargs;
            string arg_pair1 = "";
            string arg_pair2 = "";

            try
            {
                app_path = Application.StartupPath;
                fileno_log = FileSystem.FreeFile();
                File.Delete(app_path + @"\" + _logDatFile);
                // log.dat is recreated for each run: the old file is deleted and the new one
                // opened in Output mode, and it stays open until Main's finally.
                FileSystem.FileOpen((int)fileno_log, app_path + @"\" + _logDatFile, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
                File.Delete(app_path + @"\" + _statusDatFile);

                FileSystem.PrintLine((int)fileno_log, DateAndTime.Now);
                open_mode = Conversions.ToString(2);
                Out_wrl = app_path + @"\out.wrl";
                Out_Parasolid = app_path + @"\out.x_t";
                Out_IGES = app_path + @"\out.igs";
                Out_STL = app_path + @"\out.stl";
                Out_SCRN_IMG = app_path + @"\out.png";
                in_File_path = app_path + @"\" + _inDatFile;
                out_text = app_path + @"\" + _outDatFile;

                // out.dat from an earlier run is removed, so a failed run never leaves old results
                // behind; write_status may later create an "empty" placeholder.
                File.Delete(out_text);
                // FreeFile returns an unused number, and the log is already open, so fileno
                // differs from fileno_log.
                fileno = FileSystem.FreeFile();
                swargs = Environment.GetCommandLineArgs();
                if (swargs.Length > 1)
                {
                    foreach (var input_param in swargs.Skip(1))
                    {
                        // The run-for-user flag is matched before value_split, so it never reaches
                        // the switch.
                        if (string.Compare(_lornetroRunForUserKey, input_param, false) == 0)
                        {
                            _lornetroRunForUser = true;
                            continue;
                        }
                        value_split(input_param, ref arg_pair1, ref arg_pair2);
                        switch (arg_pair1)
                        {
                            // model= selects template mode (open_mode 1) for the given model path.
                            case "model":
                                {
                                    Project_file_path = arg_pair2;
                                    open_mode = Conversions.ToString(1);
                                    close_mode = Conversions.ToString(3);
                                    break;
                                }
                            // /instl= selects install mode (open_mode 3); the folder of the given
                            // project file receives the copies.
                            case "/instl":
                                {
                                    Project_file_path = arg_pair2;
                                    open_mode = Conversions.ToString(3);
                                    close_mode = Conversions.ToString(3);
                                    break;
                                }
                            case "IGES":
                                {
                                    SaveIGES_mode = true;
                                    Out_IGES = app_path + @"\" + arg_pair2;
                                    break;
                                }
                            case "PSLD":
                                {
                                    SaveParaSolid_mode = true;
                                    Out_Parasolid = app_path + @"\" + arg_pair2;
                                    break;
                                }
                            case "VRML":
                                {
                                    SaveWRL_mode = true;
                                    Out_wrl = app_path + @"\" + arg_pair2;
                                    break;
                                }
                            case "STL":
                                {
                                    SaveSTL_mode = true;
                                    Out_STL = app_path + @"\" + arg_pair2;
                                    break;
                                }
                            case "IMG":
                                {
                                    SaveIMG_mode = true;
                                    Out_SCRN_IMG = app_path + @"\" + arg_pair2;
                                    break;
                                }
                            case "/nodt":
                                {
                                    UseDesignTable = false;
                                    break;
                                }
                            case "/rfc":
                                {
                                    RunFirstCall = true;
                                    break;
                                }
                            case "/fs":
                                {
                                    UseFS = true;
                                    break;
                                }
                        }
                    }
                }

                return true;
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                ProjectData.ClearProjectError();
                return false;
            }
        }

        /// <summary>
        /// Keeps only the file name of the path and places it under app_path, so any folder given
        /// in in.dat is ignored. Example: D:\work\gear.sldprt becomes app_path + \gear.sldprt.
        /// </summary>
        public static string ChangePath2App(string sPath2Change)
        {
            return $@"{app_path}\{Path.GetFileName(sPath2Change)}";
        }

        /// <summary>
        /// Writes in.dat from scratch in the layout LoadInputData reads: model path, close mode
        /// "3", a flags line, then a flag line and a path line for each of VRML, Parasolid, IGES
        /// and STL, followed by the parameter records. Only after this header does it start
        /// SolidWorks, open the model and optionally load Flow Simulation. It then appends design
        /// table, equation and Flow Simulation records in that order. in.dat is closed before
        /// CreateOutputDataFile runs with bIsSetup true, which also saves the preview image.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool CreateTemplateMode()
        {
            bool functionReturnValue = false;
            string fileText;

            try
            {
                // Output mode creates or truncates in.dat; if it cannot be opened, the status is
                // 18.
                FileSystem.FileOpen((int)fileno, in_File_path, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                FileSystem.PrintLine((int)fileno_log, (object)("Unable to create in.dat"));
                write_status("18", true);
                functionReturnValue = false;
                ProjectData.ClearProjectError();
                goto wayOut;
            }

            // The first two header lines are the model path as given on the command line, then the
            // close mode.
            FileSystem.PrintLine((int)fileno, (object)Project_file_path);
            FileSystem.PrintLine((int)fileno, (object)("3"));

            string FS_PARAM = "";
            string DT_PARAM = "";

            if (UseDesignTable)
            {
                DT_PARAM = "0";
            }
            else
            {
                DT_PARAM = "1";
            }

            if (SaveIMG_mode)
            {
                FS_PARAM = "0" + "|" + Out_SCRN_IMG;
            }
            else
            {
                FS_PARAM = "1";
            }

            // Flags line. The first character is "0" (project saving off when read back), the
            // second is "0" to use the design table or "1" not to, then comes "1" for no image or
            // "0|path". Example: with the design table on and the image at C:\app\out.png this
            // gives "000|C:\app\out.png", and LoadInputData takes the path from character index 4.
            FileSystem.PrintLine((int)fileno, (object)("0" + DT_PARAM + FS_PARAM));
            var IsFSMode = "0";

            if (UseFS)
            {
                IsFSMode = "1";
            }

            // The VRML flag line carries a second character, IsFSMode, which LoadInputData reads
            // back as UseFS; "01" means no VRML export but Flow Simulation on. A path line follows
            // even when empty, so every pair is two lines.
            if (SaveWRL_mode)
            {
                FileSystem.PrintLine((int)fileno, (object)("1" + IsFSMode));
                FileSystem.PrintLine((int)fileno, (object)(Out_wrl));
            }
            else
            {
                FileSystem.PrintLine((int)fileno, (object)("0" + IsFSMode));
                FileSystem.PrintLine((int)fileno, (object)(""));
            }

            if (SaveParaSolid_mode)
            {
                FileSystem.PrintLine((int)fileno, (object)("1"));
                FileSystem.PrintLine((int)fileno, (object)(Out_Parasolid));
            }
            else
            {
                FileSystem.PrintLine((int)fileno, (object)("0"));
                FileSystem.PrintLine((int)fileno, (object)(""));
            }

            if (SaveIGES_mode)
            {
                FileSystem.PrintLine((int)fileno, (object)("1"));
                FileSystem.PrintLine((int)fileno, (object)(Out_IGES));
            }
            else
            {
                FileSystem.PrintLine((int)fileno, (object)("0"));
                FileSystem.PrintLine((int)fileno, (object)(""));
            }

            if (SaveSTL_mode)
            {
                FileSystem.PrintLine((int)fileno, (object)("1"));
                FileSystem.PrintLine((int)fileno, (object)(Out_STL));
            }
            else
            {
                FileSystem.PrintLine((int)fileno, (object)("0"));
                FileSystem.PrintLine((int)fileno, (object)(""));
            }

            // CommonPrepare runs only after the header is written, so in.dat exists even when the
            // model path turns out to be wrong.
            if ((CommonPrepare() == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            if ((RunExe(fileno_log) == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            if ((OpenDoc(fileno_log) == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            // LoadFlowSimulation comes before the record writers because
            // CreateInputFileByFlowSimulation reads through IA.
            if (UseFS && (LoadFlowSimulation(fileno_log) == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            // swModelExt is set after OpenDoc and before CreateInputFileByDT and
            // CreateOutputDataFile, which both use it.
            swModelExt = swModel.Extension;
            if (UseDesignTable && (CreateInputFileByDT(ref swModelExt, fileno_log, fileno) == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            EquationMgr swEquationMgr = swModel.GetEquationMgr();
            if ((CreateInputFileByEquationMgr(ref swEquationMgr, fileno_log, fileno) == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            if (UseFS && (CreateInputFileByFlowSimulation(fileno_log, fileno) == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            FileSystem.FileClose(new int[] { fileno });
            // fileno is closed here, so in.dat is complete before out.dat and the exports are
            // produced.
            return CreateOutputDataFile(ref swModelExt, true);

            wayOut:
            FileSystem.FileClose(new int[] { fileno });
            return functionReturnValue;

        }

        /// <summary>
        /// Parses in.dat into the static flags and paths and collects every line after the header
        /// into records for the update methods. The header is read strictly by position: model
        /// path, close mode, flags line, then four flag/path pairs through SetAddFileVals. All
        /// paths are then rebased onto app_path with ChangePath2App. The reader is closed in
        /// finally, and an exception while parsing propagates to Main's catch. An open failure
        /// gives status 6, and CommonPrepare runs last, so a missing model file is reported before
        /// SolidWorks is started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool LoadInputData(ref List<string> records)
        {
            bool functionReturnValue = false;
            string dimvalue;
            StreamReader sr = null;

            try
            {
                sr = new StreamReader(in_File_path, Encoding.Default);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                FileSystem.PrintLine((int)fileno_log, (object)("in.dat open error"));
                write_status("6", true);
                functionReturnValue = false;
                ProjectData.ClearProjectError();
                goto wayOut;
            }

            try
            {
                // Header lines are read in the order CreateTemplateMode writes them, so an edited
                // in.dat must keep that order.
                Project_file_path = sr.ReadLine();
                close_mode = sr.ReadLine();
                //Detect With Design Table
                var rI2 = sr.ReadLine();
                dimvalue = Strings.Left(rI2, 1);

                if (string.Compare("0", dimvalue, false) == 0)
                {
                    SaveProject_mode = false;
                }

                if (string.Compare("1", dimvalue, false) == 0)
                {
                    SaveProject_mode = true;

                }
                else
                {
                    SaveProject_mode = false;
                }

                // Mid is 1-based: Mid(rI2, 2, 1) is the second character, the design table switch.
                if (rI2.Length > 1 & string.Compare("1", Strings.Mid(rI2, 2, 1), false) == 0)
                {
                    UseDesignTable = false;
                }
                else
                {
                    UseDesignTable = true;
                }

                if (rI2.Length > 2 & string.Compare("1", Strings.Mid(rI2, 3, 1), false) == 0)
                {
                    SaveIMG_mode = false;
                }
                else
                {
                    Out_SCRN_IMG = rI2.Substring(4);
                    SaveIMG_mode = true;
                }

                // SetAddFileVals returns the flag line, and its second character is the Flow
                // Simulation switch; "11" turns on both VRML export and UseFS.
                var wm = SetAddFileVals(fileno_log, ref sr, ref SaveWRL_mode, ref Out_wrl);
                UseFS = false;
                if (wm.Length > 1 && string.Equals(Conversions.ToString(wm[1]), "1"))
                    UseFS = true;
                SetAddFileVals(fileno_log, ref sr, ref SaveParaSolid_mode, ref Out_Parasolid);
                SetAddFileVals(fileno_log, ref sr, ref SaveIGES_mode, ref Out_IGES);
                SetAddFileVals(fileno_log, ref sr, ref SaveSTL_mode, ref Out_STL);

                Project_file_path = ChangePath2App(Project_file_path);
                Out_wrl = ChangePath2App(Out_wrl);
                Out_Parasolid = ChangePath2App(Out_Parasolid);
                Out_IGES = ChangePath2App(Out_IGES);
                Out_STL = ChangePath2App(Out_STL);
                Out_SCRN_IMG = ChangePath2App(Out_SCRN_IMG);

                // Every remaining line becomes a record. Each updater picks only the lines with
                // its own marker, so other lines are ignored.
                while (!sr.EndOfStream)
                {
                    records.Add(sr.ReadLine());
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            if ((CommonPrepare() == false))
            {
                functionReturnValue = false;
                goto wayOut;
            }

            return true;

            wayOut:
            return functionReturnValue;

        }

        /// <summary>
        /// Logs every What's Wrong item with its feature type name, message and warning flag. It
        /// returns false if at least one item is not flagged as a warning, and true for warnings
        /// only or an empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool CheckWhatsWrongStatus(ModelDocExtension swModelExt)
        {
            // Provide 'What is wrong?' status
            long nStatError = swModelExt.GetWhatsWrongCount();
            object strErrorMsg = null;
            object bErrorIsWarning = null;
            Feature swFeature;
            object obj = null;
            bool bHasError = false;

            if (nStatError > 0)

            {
                FileSystem.PrintLine((int)fileno_log, (object)("  \"Whats Wrong\" detected:"));

                // GetWhatsWrong fills three arrays indexed in parallel: features, messages and
                // warning flags. The loop runs to the upper bound of the feature array.
                boolstatus = swModelExt.GetWhatsWrong(out obj, out strErrorMsg, out bErrorIsWarning);
                
                int num = Information.UBound((Array)obj, 1);
                for (int istat = 0; istat <= num; istat = checked(istat + 1))
                {
                    swFeature = (Feature)NewLateBinding.LateIndexGet(obj, new object[] { istat }, null);
                    FileSystem.PrintLine((int)fileno_log, (object)("  Name of feature: " + swFeature.GetTypeName2()));
                    FileSystem.PrintLine((int)fileno_log, Operators.ConcatenateObject("  Error: ", NewLateBinding.LateIndexGet(strErrorMsg, new object[] { istat }, null)));
                    FileSystem.PrintLine((int)fileno_log, Operators.ConcatenateObject("  Did SolidWorks flag  this item as a warning ? ", NewLateBinding.LateIndexGet(bErrorIsWarning, new object[] { istat }, null)));
                    // An item whose warning flag is false counts as an error, and the loop
                    // continues so every item is still logged.
                    if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateIndexGet(bErrorIsWarning, new object[] { istat }, null), false, false))
                    {
                        bHasError = true;
                    }
                }

                if (bHasError)
                {
                    return false;
                }

            }
            
            return true;
        }

        /// <summary>
        /// Runs one full update of the open model while holding the mutex. It indexes global
        /// variables, writes design table values, updates equations, loads and sets Flow Simulation
        /// parameters, forces a rebuild and checks What's Wrong. With UseFS it then rebuilds and
        /// solves the Flow Simulation project, and finally writes the outputs.
        /// BuildEqGlobalVarIndexMap fills eqGlobalVarIndexMap before any of the updates run.
        /// Leaving through goto still runs the finally, so the mutex taken here is always released.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool UpdateModel(ref List<string> records)
        {
            bool functionReturnValue = false;
            try
            {
                // LockMutex may be entered a second time on the same thread, because Main already
                // holds the mutex when RunFirstCall is false. A Mutex counts nested waits, and the
                // UnLockMutex in finally balances this one.
                LockMutex();
                swModelExt = swModel.Extension;

                EquationMgr swEquationMgr = swModel.GetEquationMgr();
                if (!BuildEqGlobalVarIndexMap(ref swEquationMgr, fileno_log))
                {
                    goto wayOut;
                }

                if (start_close)
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (UseDesignTable && (UpdateModelByDT(ref swModelExt, fileno_log, ref records) == false))
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (start_close)
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                // Fetched again because BuildEqGlobalVarIndexMap set the previous reference to
                // null through its ref parameter.
                swEquationMgr = swModel.GetEquationMgr();
                if ((UpdateModelByEquationMgr(ref swEquationMgr, fileno_log, ref records) == false))
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (UseFS && LoadFlowSimulation(fileno_log) == false)
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (UseFS && (UpdateModelByFS(fileno_log, ref records) == false))
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (start_close)
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                // Passing false to ForceRebuild3 rebuilds all levels of the model, not only the
                // top level.
                boolstatus = swModel.ForceRebuild3(false);

                if (!boolstatus)
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Rebuild failed (ForceRebuild3)"));
                    // gen_out false: code 5 is recorded without creating a placeholder out.dat.
                    write_status("5", false);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (!CheckWhatsWrongStatus(swModelExt))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Rebuild failed (ForceRebuild3), by \"Whats Wrong\" status"));
                    write_status("5", false);
                    exitSW(3);
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (start_close)
                {
                    functionReturnValue = false;
                    goto wayOut;
                }

                if (UseFS)
                {
                    ModelDoc ActiveDoc = IA.ActiveDocument;
                    if (ActiveDoc == null)
                    {
                        FileSystem.PrintLine((int)fileno_log, (object)("Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveDocument fail"));
                        write_status("20", true);
                        functionReturnValue = false;
                        goto wayOut;
                    }

                    boolstatus = ActiveDoc.Rebuild(true, true, false, true, true);
                    if ((boolstatus == false))
                    {
                        FileSystem.PrintLine((int)fileno_log, (object)("Rebuild FS failed (MD.Rebuild)"));
                        write_status("5", true);
                        exitSW(3);
                        functionReturnValue = false;
                        goto wayOut;
                    }

                    ModelConfiguration ActiveConfiguration = ActiveDoc.ActiveConfiguration;
                    if (ActiveConfiguration == null)
                    {
                        FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - ActiveConfiguration fail");
                        write_status("20", true);
                        functionReturnValue = false;
                        goto wayOut;
                    }
                    FDAProject FDAPrj = ActiveConfiguration.GetFluidDynamicAnalysisProject();
                    if (FDAPrj == null)
                    {
                        FileSystem.PrintLine((int)fileno_log, "Error when loading the FLOW Simulation project - the project is missing, or not configured properly. FS API - GetFluidDynamicAnalysisProject fail");
                        write_status("20", true);
                        functionReturnValue = false;
                        goto wayOut;
                    }

                    boolstatus = FDAPrj.Solve2(false, true, true, false);
                    if ((boolstatus == false))
                    {
                        FileSystem.PrintLine((int)fileno_log, (object)("Rebuild FS failed (FDAPrj.Solve2)"));
                        write_status("5", true);
                        exitSW(3);
                        functionReturnValue = false;
                        goto wayOut;
                    }
                }

                // Outputs are written only after a successful rebuild and, with UseFS, a
                // successful solve.
                return CreateOutputDataFile(ref swModelExt, false);
            }
            finally
            {
                UnLockMutex();
            }

            wayOut:
            return functionReturnValue;

        }

        /// <summary>
        /// Copies every file of the program folder except log.dat into the folder of
        /// Project_file_path, overwriting files of the same name. It deletes in.dat first, so
        /// in.dat is not copied. A missing folder or project file gives status 20 and false. On
        /// success it writes "No errors" and status 0 itself, because Main returns right after
        /// calling it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool InstallMode()
        {
            string dest;
            string dir_name;
            string[] file_list;
            string file;

            dir_name = Path.GetDirectoryName(Project_file_path);
            if (!Directory.Exists(dir_name))
            {
                FileSystem.PrintLine((int)fileno_log, (object)("Folder " + dir_name + "not found."));
                write_status("20", true);
                return false;
            }

            if (!File.Exists(Project_file_path))
            {
                FileSystem.PrintLine((int)fileno_log, (object)("Project file " + Project_file_path + "not found."));
                write_status("20", true);
                return false;
            }

            File.Delete(in_File_path);
            file_list = Directory.GetFiles(Application.StartupPath);
            foreach (var file_loopVariable in file_list)
            {
                file = file_loopVariable;
                string p_file_name = System.IO.Path.GetFileName(file);
                // log.dat is open for writing during the run and is left out of the copy.
                if (string.Compare(p_file_name, _logDatFile, false) == 0)
                {
                    continue;
                }

                dest = dir_name + @"\\" + p_file_name;
                File.Copy(file, dest, true);
            }

            FileSystem.PrintLine((int)fileno_log, (object)("No errors"));
            write_status("0", true);
            return true;
        }
        #region  Выполняется помимо режима

        /// <summary>
        /// Checks that a model path was given (status 100 otherwise) and that the file exists
        /// (status 1). It then deletes earlier VRML, Parasolid, IGES and STL outputs, so none of
        /// the old export files remain after a failed run; File.Delete does nothing when a file is
        /// absent. Image outputs are removed later, in CreateOutputDataFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool CommonPrepare()
        {
            if (Operators.CompareString(Project_file_path, "", false) == 0)
            {
                FileSystem.PrintLine((int)fileno_log, (object)("Error 100 Bad command line parameters"));
                write_status("100", true);
                return false;
            }

            if (!File.Exists(Project_file_path))
            {
                FileSystem.PrintLine((int)fileno_log, (object)("Model file does not exist (" + Project_file_path + ")"));
                write_status("1", true);

                return false;
            }

            File.Delete(Out_wrl);
            File.Delete(Out_Parasolid);
            File.Delete(Out_IGES);
            File.Delete(Out_STL);

            return true;

        }

        /// <summary>
        /// Produces the results of a run once the model is in its final state. It optionally saves
        /// the model, then writes out.dat: mass properties, custom properties, then Flow Simulation
        /// goal values when UseFS. It closes out.dat, then saves one export per enabled flag,
        /// followed by the image and, in setup runs, a preview. A failed save or export logs,
        /// writes status 20 and returns false at once, so later exports are not attempted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static bool CreateOutputDataFile(ref ModelDocExtension swModelExt, bool bIsSetup)
        {

            int seccode = 0;
            int errors = 0;
            int warnings = 0;
            CustomPropertyManager swPrpMgr;
            string[] PrpNames;
            string EvalVal;
            string[] PrpVals;
            string PrpType;
            if (SaveProject_mode)
            {
                // With SaveProject_mode the model is saved silently in place before results are
                // written; a failed save stops before out.dat is created.
                boolstatus = swModel.Save3((int)swSaveAsOptions_e.swSaveAsOptions_Silent, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, "CAD project save error");
                    write_status("20", true);
                    return false;
                }
            }

            fileno_out = FileSystem.FreeFile();
            FileSystem.FileOpen((int)fileno_out, out_text, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
            FileSystem.PrintLine((int)fileno_out, (object)("#out file"));
            // GetMassProperties returns twelve values in the order written below: centre of mass
            // X, Y and Z, volume, area, mass, then the moments XX, YY, ZZ, XY, ZX and YZ. A null
            // result skips the whole section.
            vMassProp = RuntimeHelpers.GetObjectValue(swModelExt.GetMassProperties(1, ref seccode));

            if ((vMassProp != null))
            {
                FileSystem.PrintLine((int)fileno_out, (object)("#MassProperties"));
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("CenterOfMassX=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 0 }, null)), "|0# mass property ") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("CenterOfMassY=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 1 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("CenterOfMassZ=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 2 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("Volume=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 3 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("Area=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 4 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("Mass=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 5 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("MomXX=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 6 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("MomYY=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 7 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("MomZZ=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 8 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("MomXY=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 9 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("MomZX=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 10 }, null)), "|0# mass property") });
                FileSystem.PrintLine((int)fileno_out, new object[] { Operators.ConcatenateObject(Operators.ConcatenateObject("MomYZ=", NewLateBinding.LateIndexGet(vMassProp, new object[] { 11 }, null)), "|0# mass property") });
            }

            // Save Custom Document Properties

            swPrpMgr = swModelExt.get_CustomPropertyManager("");
            // Each property line has the form "name=value|code#custom property". code is "0" when
            // GetType2 returns 5, "2" when it returns 3 and "-1" otherwise. The value written is
            // the second output of Get3; the first is discarded.
            if (swPrpMgr.Count > 0)
            {
                FileSystem.PrintLine((int)fileno_out, (object)("#CustomProperties"));
                PrpVals = new string[swPrpMgr.Count - 1 + 1];
                PrpNames = new string[swPrpMgr.Count - 1 + 1];
                var n = swPrpMgr.Count - 1;
                checked
                {
                    for (int i = 0; i <= n; i += 1)
                    {
                        PrpNames[i] = Conversions.ToString(NewLateBinding.LateIndexGet(swPrpMgr.GetNames(), new object[] { i }, null));
                        PrpType = "-1";

                        if (swPrpMgr.GetType2(PrpNames[i]) == 5)
                        {
                            PrpType = "0";
                        }

                        if (swPrpMgr.GetType2(PrpNames[i]) == 3)
                        {
                            PrpType = "2";
                        }
                        swPrpMgr.Get3(PrpNames[i], false, out EvalVal, out PrpVals[i]);
                        FileSystem.PrintLine((int)fileno_out, new object[] { PrpNames[i] + "=" + PrpVals[i] + "|" + PrpType + "#custom property" });
                    }
                }
            }

            if (UseFS)
            {
                // On failure out.dat is closed here as well, so its file number is not left open.
                if (CreateOutputFileByFlowSimulationResult(fileno_log, fileno_out) == false)
                {
                    FileSystem.FileClose(new int[] { fileno_out });
                    return false;
                }
            }

            FileSystem.FileClose(new int[] { fileno_out });
            swPrpMgr = null;

            // Save File in VRML format (Hints > Options, there are various options accordingly)
            if (SaveWRL_mode)
            {
                boolstatus = swModelExt.SaveAs(Out_wrl, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("WRL save error"));
                    write_status("20", true);
                    return false;
                }
            }

            // Save File in Parasolid format (Hints > Options, there are various options accordingly)
            if (SaveParaSolid_mode)
            {
                boolstatus = swModelExt.SaveAs(Out_Parasolid, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("parasolid save error"));
                    write_status("20", true);
                    return false;
                }
            }

            // Save File in IGES format (Hints > Options, there are various options accordingly)
            if (SaveIGES_mode)
            {
                boolstatus = swModelExt.SaveAs(Out_IGES, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("IGES save error"));
                    write_status("20", true);
                    return false;
                }
            }

            // Save File in STL format (Hints > Options, there are various options accordingly)
            if (SaveSTL_mode)
            {
                boolstatus = swModelExt.SaveAs(Out_STL, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("STL save error"));
                    write_status("20", true);
                    return false;
                }
            }

            if (SaveIMG_mode)
            {
                // An existing image is deleted before saving, so only an image from this run can
                // be found there.
                if (File.Exists(Out_SCRN_IMG))
                {
                    File.Delete(Out_SCRN_IMG);
                }

                boolstatus = swModelExt.SaveAs(Out_SCRN_IMG, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("IMG save error"));
                    write_status("20", true);
                    return false;
                }
            }


            // Setup runs also save <model name>_preview.png in app_path; gear.sldprt gives
            // app_path\gear_preview.png, and an existing preview is deleted first.
            if (bIsSetup)
            {
                string img_path = app_path + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(Project_file_path) + "_preview.png";
                if (File.Exists(img_path))
                {
                    File.Delete(img_path);
                }

                boolstatus = swModelExt.SaveAs(img_path, (int)swSaveAsVersion_e.swSaveAsCurrentVersion, (int)swSaveAsOptions_e.swSaveAsOptions_Silent, null, ref errors, ref warnings);
                if ((boolstatus == false))
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("IMG preview save error"));
                    write_status("20", true);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Returns true only when the file exists and can be opened for read/write with
        /// FileShare.None, which fails while another handle is open on it. In every other case it
        /// sleeps iTimeOut milliseconds and returns false. The polling loop in Main therefore uses
        /// it both as an availability test and as its pacing delay.
        /// </summary>
        public static bool WaitFile(string sCheckedFile, long iTimeOut)
        {
            bool functionReturnValue = false;
            if (File.Exists(sCheckedFile))
            {
                try
                {
                    FileStream iFile = System.IO.File.Open(sCheckedFile, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None);
                    iFile.Close();
                    functionReturnValue = true;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception er = ex;
                    Thread.Sleep((int)iTimeOut);
                    functionReturnValue = false;
                    ProjectData.ClearProjectError();
                }
            }
            else
            {
                Thread.Sleep((int)iTimeOut);
                return false;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Blocks with no timeout until this thread owns the mutex. An AbandonedMutexException,
        /// raised when a previous owner ended without releasing, is swallowed, and
        /// isMutexWaitActivated then keeps its earlier value.
        /// </summary>
        public static void LockMutex()
        {
            try
            {
                m.WaitOne();
                isMutexWaitActivated = true;
            }
            catch (AbandonedMutexException ex)
            {
                ProjectData.SetProjectError(ex);
                AbandonedMutexException am = ex;
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Releases one level of ownership once any wait has succeeded. Calls must match successful
        /// LockMutex calls on the same thread, because ReleaseMutex throws when the thread does not
        /// own the mutex.
        /// </summary>
        public static void UnLockMutex()
        {
            if (isMutexWaitActivated)
                m.ReleaseMutex();
        }
        #endregion
        /// <summary>
        /// Installs a cloned culture with "." as decimal separator on the thread, so numbers read
        /// from and written to the data files use "." and "0.05" always means five hundredths.
        /// After InitModule it dispatches on the run-for-user flag and open_mode. Failing steps
        /// return early, leaving the status they wrote, so only a run that reaches the end writes
        /// "No errors" and status 0; exceptions become status 20. The finally always calls
        /// exitSW(0), releases the outer mutex lock when it was taken and closes log.dat.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static void Main()
        {
            string str;
            object obj = RuntimeHelpers.GetObjectValue(Thread.CurrentThread.CurrentCulture.Clone());
            NewLateBinding.LateSetComplex(NewLateBinding.LateGet(obj, null, "NumberFormat", new object[] { }, null, null, null), null, "NumberDecimalSeparator", new object[] { "." }, null, null, false, true);
            Thread.CurrentThread.CurrentCulture = (CultureInfo)obj;
            str = "";
            // A failed InitModule returns before the try, so neither exitSW nor the log close in
            // the finally runs.
            if (Conversions.ToBoolean(Operators.NotObject(RuntimeHelpers.GetObjectValue(InitModule()))))
            {
                return;
            }

            // For a single run the mutex is held throughout; the polling loop instead locks around
            // each request.
            if (RunFirstCall == false)
            {
                LockMutex();
            }

            try
            {
                if (_lornetroRunForUser == true)
                {
                    if ((RunExe(fileno_log) == false))
                    {
                        return;
                    }

                    if ((OpenDoc(fileno_log) == false))
                    {
                        return;
                    }

                    // Polls Visible every 100 ms and ends once it turns false.
                    while (swApp.Visible)
                    {
                        Thread.Sleep(100);
                    }
                }
                else
                {
                    if (Conversions.ToDouble(open_mode) == 1)
                    {
                        if ((CreateTemplateMode() == false))
                        {
                            return;
                        }
                    }
                    else if (Conversions.ToDouble(open_mode) == 2)
                    {
                        List<string> records = new List<string>();

                        if (RunFirstCall == false)
                        {
                            if ((LoadInputData(ref records) == false))
                            {
                                return;
                            }

                            if ((RunExe(fileno_log) == false))
                            {
                                return;
                            }

                            if ((OpenDoc(fileno_log) == false))
                            {
                                return;
                            }

                            if ((UpdateModel(ref records) == false))
                            {
                                return;
                            }
                        }
                        else
                        {//long run
                           // Polling service. Each pass waits for an in.dat that can be opened
                           // exclusively, then checks for stop.sgn and ends the loop if it is
                           // there. Otherwise the request is loaded, in.dat is deleted so the same
                           // request is not taken twice, and the model is opened, updated and
                           // closed. SolidWorks is started only when swApp is null, so one
                           // instance serves successive requests.
                           string stpChk =  app_path + @"\stop.sgn" ;

                            while (start_close == false)
                            {
                                // When in.dat is absent or still held open, WaitFile sleeps 50 ms,
                                // which paces the loop.
                                if (WaitFile(in_File_path, 50L))
                                {
                                    // stop.sgn is checked only after an in.dat is available, so a
                                    // stop request takes effect when the next in.dat arrives.
                                    if (WaitFile(stpChk, 10L))
                                    {
                                        start_close = true;
                                        break;
                                    }
                                    else
                                    {
                                        // records is reused across requests and cleared so lines
                                        // from the previous request are not applied again.
                                        records.Clear();
                                        if ((LoadInputData(ref records) == false))
                                        {
                                            return;
                                        }

                                        File.Delete(in_File_path);
                                        if ((swApp == null && RunExe(fileno_log) == false))
                                        {
                                            return;
                                        }

                                        // Lock around one request. UpdateModel nests a second lock
                                        // inside, and the finally here balances this one.
                                        LockMutex();
                                        try
                                        {
                                            if ((OpenDoc(fileno_log) == false))
                                            {
                                                return;
                                            }

                                            if ((UpdateModel(ref records) == false))
                                            {
                                                return;
                                            }

                                            // Only the documents are closed; NCA stays loaded and
                                            // SolidWorks keeps running for the next request.
                                            if ((CloseDoc(fileno_log, true) == false))
                                            {
                                                return;
                                            }
                                        }
                                        //Close model doc only, tray keeps running
                                        catch (Exception ex)
                                        {
                                            ProjectData.SetProjectError(ex);
                                            // Rethrown so Main's outer catch logs it and writes
                                            // status 20; the inner finally releases the mutex
                                            // before that catch runs.
                                            throw;
                                        }
                                        finally
                                        {
                                            UnLockMutex();
                                        }
                                    }

                                }
                            }
                        }
                    }

                    //======Execute silent installation of Addin=====
                    else if (Conversions.ToDouble(open_mode) == 3)
                    {
                        // InstallMode writes its own status, and returning here skips the generic
                        // success status below.
                        InstallMode();
                        return;
                    }

                }

                // Reached only by runs that did not return early.
                FileSystem.PrintLine((int)fileno_log, (object)("No errors"));
                write_status("0");
                return;
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception er = ex;
                try
                {
                    FileSystem.PrintLine((int)fileno_log, (object)("Stack: " + er.StackTrace));
                    FileSystem.PrintLine((int)fileno_log, (object)("Message: " + er.ToString()));
                    write_status("20", true);
                    exitSW(3);
                }
                catch (Exception ex2)
                {
                    ProjectData.SetProjectError(ex2);
                    Exception ex3 = ex2;
                    ProjectData.ClearProjectError();
                }
                finally
                {
                    ProjectData.ClearProjectError();
                }
            }

            finally
            {
                // exitSW may already have run on an error path. A second call does not unload or
                // exit again, because NCA and swApp are then null.
                exitSW(0);
                if (RunFirstCall == false)
                {
                    UnLockMutex();
                }

                FileSystem.FileClose(new int[] { fileno_log });
            }
        }

        /// <summary>
        /// Returns the integer between '|' and '#'. The text before '#' is kept, then everything
        /// after the first '|' is converted with Convert.ToInt32. Example: "Width=40|0# global
        /// variable" gives 0. Without a '|', the whole text before '#' is converted, and
        /// non-numeric text throws FormatException.
        /// </summary>
        public static int type_split(string TextLine)
        {
            string txt_name = "";

            var p = Strings.InStr(TextLine, "#");
            if (p > 0)
            {
                // InStr positions start at 1 and 0 means not found, so Left(TextLine, p - 1) keeps
                // exactly the characters before '#'.
                txt_name = Strings.Trim(Strings.Left(TextLine, p - 1));
            }
            else
            {
                txt_name = Strings.Trim(TextLine);
            }
            TextLine = txt_name;

            p = Strings.InStr(TextLine, "|");
            if (p > 0)
            {
                txt_name = Strings.Trim(Strings.Right(TextLine, TextLine.Length - p));
            }
            else
            {
                txt_name = Strings.Trim(TextLine);
            }

            int length = Convert.ToInt32(txt_name);
            return length;
        }

        // Returns the text before "#" and "|"
        public static string com_split(string TextLine)
        {
            string txt_name;

            int p = Strings.InStr(TextLine, "#");
            if (p > 0)
            {
                txt_name = Strings.Trim(Strings.Left(TextLine, p - 1));
            }
            else
            {
                txt_name = Strings.Trim(TextLine);
            }

            TextLine = txt_name;

            p = Strings.InStr(TextLine, "|");
            if (p > 0)
            {
                txt_name = Strings.Trim(Strings.Left(TextLine, p - 1));
            }
            else
            {
                txt_name = Strings.Trim(TextLine);
            }

            return txt_name;
        }

        /// <summary>
        /// Splits the com_split result at the first '='. Example: "Width = 40|0# global variable"
        /// gives name "Width" and value "40", while "/nodt" gives name "/nodt" and a null value.
        /// Both outputs are by ref, so the caller's variables are overwritten on every call.
        /// </summary>
        public static void value_split(string TextLine, ref string txt_name, ref string txt_val)
        {
            TextLine = com_split(TextLine);
            var p = Strings.InStr(TextLine, "=");
            if (p > 0)
            {
                txt_name = Strings.Trim(Strings.Left(TextLine, p - 1));
                txt_val = Strings.Trim(Strings.Mid(TextLine, p + 1));
            }
            else
            {
                txt_name = Strings.Trim(TextLine);
                txt_val = null;
            }
        }
        /// <summary>
        /// Opens app_path\fileName in Output mode, which truncates an existing file, under a fresh
        /// number from FreeFile, then writes one line and closes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        private static void WriteFile(string fileName, string fileText)
        {
            int fn;
            fn = FileSystem.FreeFile();
            FileSystem.FileOpen(fn, app_path + @"\" + fileName, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);

            FileSystem.PrintLine((int)fn, fileText);
            FileSystem.FileClose(new int[] { fn });
        }

        /// <summary>
        /// Overwrites status.dat with the code, so the last call in a run wins. Before that it
        /// writes "empty" into in.dat, log.dat and, when gen_out is true, out.dat if they are
        /// missing, so those files exist after the call. Codes used here: 0 success, 1 model file
        /// missing or not opened, 2 design table name mismatch, 3 no usable design table, 5 rebuild
        /// or solve failed, 6 in.dat unreadable, 11 SolidWorks not obtained, 14 worksheet
        /// unavailable, 18 in.dat not creatable, 20 other errors, 100 no model path.
        /// </summary>
        public static void write_status(string line, bool gen_out = true)
        {
            if (Microsoft.VisualBasic.FileIO.FileSystem.FileExists(app_path + @"\" + _inDatFile) == false)
                WriteFile(_inDatFile, "empty");
            if (Microsoft.VisualBasic.FileIO.FileSystem.FileExists(app_path + @"\" + _outDatFile) == false & gen_out)
                WriteFile(_outDatFile, "empty");
            if (Microsoft.VisualBasic.FileIO.FileSystem.FileExists(app_path + @"\" + _logDatFile) == false)
                WriteFile(_logDatFile, "empty");

            WriteFile(_statusDatFile, line);
        }

        /// <summary>
        /// Releases what this process holds. It unloads the Flow Simulation API and sets NCA to
        /// null, clears the document references and, if the process pid is still running, closes
        /// all documents, exits SolidWorks and releases its COM object. Errors in that part are
        /// swallowed, and swApp is set to null in every case.
        /// </summary>
        public static void exitSW(int close_mode)
        {
            if (NCA != null)
            {
                NCA.UnloadProductAPI();
                IA = null;
                NCA = null;
            }

            vMassProp = null;
            swModelExt = null;
            swModel = null;
            swDocSpecification = null;
            if (swApp != null)
            {
                try
                {
                    // Process.GetProcessById throws when no process has that id, which ends in the
                    // catch below.
                    Process process1 = Process.GetProcessById(pid);
                    if (process1.HasExited == false)
                    {
                        swApp.CloseAllDocuments(true);
                        swApp.ExitApp();
                        swUtils.swUtils.ReleaseComObject(swApp);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
                finally
                {
                    swApp = null;
                }
            }

            // GetTotalMemory(true) forces a collection. The following Collect,
            // WaitForPendingFinalizers, Collect sequence finalizes the COM wrappers released above
            // and then collects what those finalizers freed.
            GC.GetTotalMemory(true);
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

        }
        /// <summary>
        /// Reads one flag/path pair of the in.dat header. A flag line starting with "0" disables
        /// the output and consumes the following path line; one starting with "1" enables it and
        /// takes the next line as the path. Any other first character leaves the flag unchanged and
        /// reads no path line, which shifts the rest of the header by one line. Example: "1" then
        /// "out.stl" sets SaveSTL_mode and Out_STL to out.stl before ChangePath2App rebases it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoOptimization | MethodImplOptions.NoInlining)]
        public static string SetAddFileVals(int fileno_log, ref StreamReader strReader, ref bool bUseVal, ref string sPathVal)
        {
            if (strReader == null)
                return "";
            var rI = strReader.ReadLine();

            string sVSaveAdd = Strings.Left(rI, 1);

            if (string.Compare("0", sVSaveAdd, false) == 0)
            {
                bUseVal = false;
                strReader.ReadLine();
            }

            if (string.Compare("1", sVSaveAdd, false) == 0)
            {
                bUseVal = true;
                sPathVal = strReader.ReadLine();
            }

            // The raw flag line is returned so the caller can read further characters, such as the
            // Flow Simulation switch on the VRML line.
            return rI;
        }
    }
}
