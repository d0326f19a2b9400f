/*
 * Bridges a calling program and an external solver that runs through scripts, using exchange files
 * in the application's startup folder, in one of three modes picked from the command line. Install
 * mode copies every file of the startup folder next to a given project file. Setup mode turns the
 * prepin namelist blocks and the flsinp variable names into the in.dat parameter table, and the
 * flslnk.tmp column header into the out.dat output list. Calc mode writes the in.dat values back
 * into the prepin file and runs the solver and postprocessor scripts on a worker thread. It then
 * folds the flslnk.tmp data rows per the in_out.dat operations and writes the results to out.dat.
 * Every outcome is reported through status.dat and log.dat, and shutdown goes through workTimer,
 * AppExit and frmMain_FormClosing, which share the m_bExitNeed flag with the worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;


using System.Globalization;

using System.Text;

namespace TelmeRix
{
    public partial class frmMain : Form
    {
        #region
        /// <summary>
        /// Sequential layout with Unicode strings, matching the wide-character entry point bound
        /// below; after the call only wShowWindow is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct STARTUPINFO
        {
            public Int32 cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public Int32 dwX;
            public Int32 dwY;
            public Int32 dwXSize;
            public Int32 dwYSize;
            public Int32 dwXCountChars;
            public Int32 dwYCountChars;
            public Int32 dwFillAttribute;
            public Int32 dwFlags;
            public Int16 wShowWindow;
            public Int16 cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// frmMain_Load calls this once to learn how this process was asked to show its window,
        /// which then decides whether the child scripts get hidden windows.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetStartupInfoW")]
        static extern void GetStartupInfo(out STARTUPINFO lpStartupInfo);
        #endregion

        #region
        /// <summary>
        /// In setup mode this holds the /PRJ= argument, and its extension picks the
        /// project-specific prepin and flsinp files. In calc mode it is overwritten with the PREPIN
        /// element from in.dat, a bare file name resolved against the startup folder.
        /// </summary>
        private string _sFLOW3D_ProjectFileName = "";
        /// <summary>
        /// log.dat and status.dat are deleted at each start, and ErrorExitBase writes each of them
        /// only when it is absent, so each run reports a single result.
        /// </summary>
        private string _sLogFileName = Application.StartupPath + "\\log.dat";
        private string _sStatusFileName = Application.StartupPath + "\\status.dat";
        /// <summary>
        /// The parameter table: written by setup mode, read back and applied to the prepin file by
        /// calc mode.
        /// </summary>
        private string _sInputFileName = Application.StartupPath + "\\in.dat";
        /// <summary>
        /// Holds the output parameter list after setup, the aggregated results after calc, and the
        /// text "empty" after an error.
        /// </summary>
        private string _sOutputFileName = Application.StartupPath + "\\out.dat";
        /// <summary>
        /// Read in calc mode only; lists the output parameters to collect and the operation applied
        /// to each.
        /// </summary>
        private string _sOutputSetupFileName = Application.StartupPath + "\\in_out.dat";
        /// <summary>
        /// Optional name|description list loaded by the constructor and shown as the Comment
        /// attribute of parameters.
        /// </summary>
        private string _sDescsFileName = Application.StartupPath + "\\varDesc.dat";

        /// <summary>
        /// Both flags are set by InitWorkModeFromCommandLineArgs; install mode is checked first,
        /// and with neither flag set calc mode runs.
        /// </summary>
        private bool _bIsInstallMode = false;
        private bool _bIsSetupMode = false;
        /// <summary>
        /// True when the startup show-window value was zero; RunProcess then starts the scripts
        /// hidden.
        /// </summary>
        private bool _bHiddenMode = false;
        private string _sFLOW3D_ProjectFullPathName = "";

        /// <summary>
        /// Shared by the UI thread and the worker. ErrorExitBase and frmMain_FormClosing set it,
        /// and RunProcess and WaitProcess check it to stop waiting on a script.
        /// </summary>
        private bool m_bExitNeed = false;
        /// <summary>
        /// Set only in calc mode after the prepin file is written; workTimer_Tick treats null or a
        /// finished thread as the signal to close.
        /// </summary>
        private Thread _RunThread = null;
        /// <summary>
        /// Name of the flsinp file marked as used in in.dat; RunFLOW3DCalcs passes its extension to
        /// the postprocessor script.
        /// </summary>
        private string _sflsinpFiles = "";

        /// <summary>
        /// The two scripts are written from embedded resources into the startup folder before each
        /// run and deleted when the form closes.
        /// </summary>
        static private string _sRunAllFileName = "lornetroRunAll.cmd";
        static private string _sRunPostFileName = "lornetroRunPost.cmd";
        static private string _sRunAllFilePath = Application.StartupPath + "\\" + _sRunAllFileName;
        static private string _sRunPostFilePath = Application.StartupPath + "\\" + _sRunPostFileName;
        #endregion

        #region
        /// <summary>
        /// Texts of the Oper attribute. OperTypeStringToEnum and OperTypeEnumToString map between
        /// them and OperType, and any unknown text becomes otNone.
        /// </summary>
        private const string sOperNone = "none";
        private const string sOperMin = "min";
        private const string sOperMax = "max";
        private const string sOperAvrg = "avrg";
        private const string sOperSum = "sum";
        public enum OperType { otNone, otMin, otMax, otAvrg, otSum };


        /// <summary>
        /// When both f and vf are in the flslnk header, setup mode adds the synthetic output named
        /// here. Its value for each data row is f multiplied by vf, combined by sum.
        /// </summary>
        private const string sFparamName = "f";
        private const string sVFparamName = "vf";
        private const string sPostSynParamName = "synt(f*vf)";


        /// <summary>
        /// One output parameter being collected. It holds the name and operation from in_out.dat,
        /// the column in the flslnk data rows (-1 until the header is matched) and the running
        /// value.
        /// </summary>
        public class F3DOutTextParam
        {
            public string sParamName = "";
            public OperType ot = OperType.otNone;
            public int iIndexInOutTextFile = -1;

            /// <summary>
            /// Running result. LoadOutParamsSettings sets it to Double.MaxValue for min and
            /// Double.MinValue for max, so the first row always replaces it. Sum and avrg start
            /// from 0, and avrg is divided by the row count at the end; otNone keeps 0.
            /// </summary>
            public double dVal = 0;
        }

        #endregion
        /// <summary>
        /// Filled once in the constructor and only read afterwards; it stays empty when varDesc.dat
        /// is missing.
        /// </summary>
        private Dictionary<string, string> _descDicry = new Dictionary<string, string>();

        #region
        /// <summary>
        /// The descriptions are loaded here, before frmMain_Load runs a mode, because both setup
        /// mode and calc mode build PARAMETER elements whose Comment is looked up in them.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            LoadDescsList();
        }

        /// <summary>
        /// A missing file is not an error: the dictionary then stays empty and every Comment
        /// attribute is empty.
        /// </summary>
        private void LoadDescsList()
        {
            if (File.Exists(_sDescsFileName))
            {
                using (StreamReader sr = new StreamReader(_sDescsFileName))
                {
                    // Peek returns -1 at end of stream, so every line is read, including a last
                    // line without a newline.
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();
                        // Lines have the form "name|description" and are split at the first '|'.
                        // Lines without '|' are ignored. A repeated name keeps its last
                        // description.
                        int iSepPos = line.IndexOf('|');
                        if (-1 != iSepPos)
                        {
                            string name = line.Substring(0, iSepPos);
                            string desc = line.Substring(iSepPos + 1);

                            _descDicry[name] = desc;
                        }
                    }
                }//using
            } //IF
        }


        #endregion

        #region
        /// <summary>
        /// Setup mode. It checks the project path and flslnk.tmp, and keeps the flsinp.* files
        /// whose extension differs from the project's. It converts the startup-folder prepin file
        /// with the project extension into in.dat and the flslnk.tmp header into out.dat, then
        /// writes status 0. Each failed check calls ErrorExit, which records the error and closes
        /// the application, and the method returns right after it.
        /// </summary>
        private void RunSetupProjectMode()
        {
            // Extension with its dot; for a project path ending in "prepin.abc" this is ".abc",
            // and it is "" when the name has none.
            string ext = Path.GetExtension(this._sFLOW3D_ProjectFileName);

            // The file read is the one in the startup folder with the project's extension; only
            // the existence of the given project path is checked above.
            string sFlow3dPrepinFilePathByActualProj = Application.StartupPath + "\\prepin" + ext;
            if (!File.Exists(this._sFLOW3D_ProjectFileName))
            {
                ErrorExit("The module has been run in the parameter settings mode, but in the specified path " + this._sFLOW3D_ProjectFileName + " prepin file of project Flow-3D isn't found. Run the module"
                    + " with correctly specified path to the project file Flow-3D..", 1);
                return;
            }

            string sflslnkFileName = Application.StartupPath + "\\flslnk.tmp";
            if (!File.Exists(sflslnkFileName))
            {
                ErrorExit("The module has been run in the parameter settings mode, but in the specified path " + sflslnkFileName
                    + " flslnk file of project Flow-3D isn't found. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return;
            }

            // This run's outputs are removed first, so after a later failure ErrorExitBase finds
            // them missing and leaves "empty" placeholders instead of stale data.
            File.Delete(this._sInputFileName);
            File.Delete(this._sOutputFileName);

            // The pattern matches every extension, so the project-specific flsinp file and
            // flsinp.tmp both come back and are filtered below.
            string[] sArrflsinpFiles = Directory.GetFiles(Application.StartupPath + "\\", "flsinp.*");
            if (null == sArrflsinpFiles || sArrflsinpFiles.Length <= 0)
            {
                ErrorExit("The module has been run in the parameter settings mode, but in the specified path  " + this._sFLOW3D_ProjectFileName
                    + " was not found any correct flsinp file. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return;
            }

            //отфильтровать projextentions             
            List<string> strListFlsinpFiles = new List<string>();
            // Drops the file that carries the project's extension: with ".abc", flsinp.abc is left
            // out while flsinp.tmp is kept.
            for (int idx = 0; idx < sArrflsinpFiles.Length; idx++)
            {
                string sFlsinpFname = sArrflsinpFiles[idx];
                string sExt = Path.GetExtension(sFlsinpFname);
                if (sExt == ext)
                    continue;
                strListFlsinpFiles.Add(sFlsinpFname);
            }
            sArrflsinpFiles = strListFlsinpFiles.ToArray();
            if (null == sArrflsinpFiles || sArrflsinpFiles.Length <= 0)
            {
                ErrorExit("The module has been run in the parameter settings mode, but in the specified path  " + this._sFLOW3D_ProjectFileName + " was not found any correct flsinp file. Repeat setting"
                    + " of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return;
            }

            string sPrepinFileContent;
            string sInputFileContent;
            try
            {
                sPrepinFileContent = File.ReadAllText(sFlow3dPrepinFilePathByActualProj);
                // "prepin" plus the extension goes into the PREPIN element; calc mode reads it
                // back from in.dat to know which prepin file to rewrite.
                sInputFileContent = ConvertFromPrepinToXML(sPrepinFileContent, sArrflsinpFiles, "prepin" + ext);

                File.WriteAllText(_sInputFileName, sInputFileContent);
            }
            catch (System.Exception e)
            {
                ErrorExit(e.Message, 1);
                return;


            }//catch 



            // The lines are kept whole; only the header line found after "printing" is passed on,
            // because setup needs the column names and not the data.
            string[] sflslnkFileLines = File.ReadAllLines(sflslnkFileName);
            if (null == sflslnkFileLines || sflslnkFileLines.Length <= 0)
            {
                ErrorExit("The module has been run in the parameter settings mode, but the file " + sflslnkFileName
                    + " is invalid. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. "
                    + "More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return;
            }
            try
            {
                // Points at the column-name line, two lines below the first line that contains
                // "printing".
                int iflslnkReturnedParamHeaderLineIdx = DetectFlslnkDataHeaderIndex(sflslnkFileLines);
                string sflslnkParamDescFileContent = ConvertFromflslnkToXML(sflslnkFileLines[iflslnkReturnedParamHeaderLineIdx]);
                // A null result means GetUserParamsListFromflsinpfile has already called
                // ErrorExit, so nothing more is reported here.
                if (null == sflslnkParamDescFileContent || sflslnkParamDescFileContent.Length <= 0)
                    return;

                File.WriteAllText(this._sOutputFileName, sflslnkParamDescFileContent);
            }
            catch(System.Exception e)
            {
                ErrorExit(e.Message, 1);
                return;
            }//catch

            // Reached only after both in.dat and out.dat were written.
            WriteStatusCode(0);
        }

        /// <summary>
        /// Scans from the top for the first line containing "printing", case-sensitive, and returns
        /// the index two lines further down, where the column names are. Example: "printing" on
        /// index 5 gives header index 7, and GetPostProcessedParams reads data rows from index 8.
        /// It returns -1 when no line matches.
        /// </summary>
        private int DetectFlslnkDataHeaderIndex(string[] sflslnkFileContent)
        {
            for (int idx = 0; idx < sflslnkFileContent.Length; idx++)
            {
                if (-1 != sflslnkFileContent[idx].IndexOf("printing"))
                    return (idx + 2);
            }

            return -1;
        }

        /// <summary>
        /// Maps each variable name given to a pvnam or xvnam entry in the flsinp files to the file
        /// where it was first found. The file with the project's extension is skipped. It returns
        /// null after ErrorExit when no flsinp file exists or no such name is found.
        /// </summary>
        private Dictionary<string, string> GetUserParamsListFromflsinpfile()
        {
            string ext = Path.GetExtension(this._sFLOW3D_ProjectFileName);

            //читаем весь список user параметров
            string[] sArrflsinpFiles = Directory.GetFiles(Application.StartupPath + "\\", "flsinp.*");
            if (null == sArrflsinpFiles || sArrflsinpFiles.Length <= 0)
            {
                ErrorExit("The module has been run in the parameter settings mode, but in the specified path  " + this._sFLOW3D_ProjectFileName
                    + " was not found any flsinp file. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return null;
            }

            //отфильтровать projextentions
            Dictionary<string, string> userVarsNamesListDicry = new Dictionary<string, string>();
            for (int i = 0; i < sArrflsinpFiles.Length; i++)
            {
                string sFlsinpFname = sArrflsinpFiles[i];
                string sExt = Path.GetExtension(sFlsinpFname);
                if (sExt == ext)
                    continue;


                string sFlsinpContent = File.ReadAllText(sFlsinpFname);
                Match mtch = null;
                // Matches "name=value," fragments whose value runs to the next comma; the leading
                // character class also lets a match start on a space or newline, which the Trim
                // below removes.
                Regex rx = new Regex(@"(([^,][a-zA-Z])+[()0-9]*\=[^,]+\,)", RegexOptions.Multiline);
                try
                {
                    mtch = rx.Match(sFlsinpContent);

                }//try
                catch (Exception e)
                {
                    throw new Exception("Error by parsing content flsinp file, more detail: " + e.Message);
                }

                while (true == mtch.Success)
                {
                    string sBlockLne = mtch.Value.Trim();
                    int iFindedIdx = sBlockLne.IndexOf('=');
                    if (-1 == iFindedIdx)
                    {
                        mtch = mtch.NextMatch();
                        continue;
                    }

                    // A fragment counts only if its text contains pvnam or xvnam anywhere; every
                    // other assignment in the file is skipped.
                    if (-1 == sBlockLne.IndexOf("pvnam") && -1 == sBlockLne.IndexOf("xvnam"))
                    {
                        mtch = mtch.NextMatch();
                        continue;
                    }

                    // Example: the fragment "pvnam(1)='press'," gives "'press',", then trailing
                    // commas and periods are trimmed to "'press'", and removing the quotes leaves
                    // press.
                    string sValRight = sBlockLne.Substring(iFindedIdx + 1);
                    sValRight = sValRight.Trim().TrimEnd(new char[] { ',', '.' }); //последний символ из списка MANY,
                    sValRight = sValRight.Replace("'", ""); //убрать знаки '

                    string sVar;
                    // The first file that names a variable keeps it; the TryGetValue check also
                    // prevents Add from throwing on a duplicate key.
                    if (false == userVarsNamesListDicry.TryGetValue(sValRight, out sVar)) // в search - если не найдено added works
                        userVarsNamesListDicry.Add(sValRight, sFlsinpFname);

                    mtch = mtch.NextMatch();
                }//while
            }//for

            if (userVarsNamesListDicry.Count <= 0)
            {
                ErrorExit("The module has been run in the parameter settings mode, but in the specified path  " + this._sFLOW3D_ProjectFileName
                    + " was not found any correct flsinp file. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return null;
            }
            return userVarsNamesListDicry;
        }
        /// <summary>
        /// Emits one Output PARAMETER per column name of the flslnk header line, each with Value 0
        /// and Oper avrg. Visible is true only for names found as flsinp user variables, and File
        /// names that flsinp file. Example: the header "t f vf p" gives four parameters plus the
        /// synthetic f*vf one. It returns null when the user-variable list could not be built.
        /// </summary>
        private string ConvertFromflslnkToXML(string sflslnkFileContent)
        {
            string XMLHead = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><BODY><PARAMETERTABLE>";
            string XMLEnd = "</PARAMETERTABLE></BODY>";
            string result = XMLHead;


            Dictionary<string, string> userVarsNamesListDicry = GetUserParamsListFromflsinpfile();
            if (null == userVarsNamesListDicry)
                return null;

            // Splitting on single spaces leaves empty tokens between runs of spaces; the loop
            // skips them.
            sflslnkFileContent = sflslnkFileContent.Trim();
            int iFoundedSynParams = 0;
            string[] token = sflslnkFileContent.Split(new char[] { ' ' });
            for (int i = 0; i < token.Length; i++)
            {
                token[i] = token[i].Trim();
                if ("" == token[i])
                    continue;

                string sFlsinpFname;
                bool bUserParam = userVarsNamesListDicry.TryGetValue(token[i], out sFlsinpFname);

                result += AddXMLParam(token[i], "0", sOperAvrg, "Output", bUserParam, sFlsinpFname);
                //для данных параметров обрабатывается синтетич параметр
                if (token[i] == sFparamName || token[i] == sVFparamName)
                    iFoundedSynParams++;

            }//for

            //Postprocessing Synth Parameters
            if (2 == iFoundedSynParams)
                result += AddXMLParam(sPostSynParamName, "0", sOperSum, "Output", true);

            result += XMLEnd;
            return result;
        }

        /// <summary>
        /// Exact, case-sensitive linear search of the name list; an empty list gives false.
        /// </summary>
        bool ParamIsVisible(string sName, string[] arrRetNames)
        {
            for (int i = 0; i < arrRetNames.Length; i++)
            {
                if (arrRetNames[i] == sName)
                    return true;
            }


            return false;
        }

        /// <summary>
        /// Builds in.dat. A PREPIN element holds the given prepin file name, then PARAMETERTABLE
        /// gets one PARAMETER for each name=value pair in each namelist block of the prepin text.
        /// FLSINPFILESTABLE lists the flsinp files, all inside one BODY element.
        /// </summary>
        private string ConvertFromPrepinToXML(string prepinContent, string[] sArr_flsinpFiles, string sPrepinProjectFileName)
        {
            string sflsinpFileNames = "<PREPIN>" + sPrepinProjectFileName + "</PREPIN>";
            string XMLHead = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><BODY>" + sflsinpFileNames + "<PARAMETERTABLE>";
            string XMLEnd = "</PARAMETERTABLE>";

            Match mtch = null;
            // A block is either "&" up to the first "/" or "$" up to the first "$end"; [\s\S]
            // spans newlines and the lazy quantifier stops each block at its nearest terminator.
            Regex rx = new Regex(@"(&[\s\S]*?/)|(\$[\s\S]*?\$end)", RegexOptions.Multiline);
            try
            {
                mtch = rx.Match(prepinContent);

            }//try
            catch (Exception e)
            {
                throw new Exception("Error by loading content prepin file, more detail: " + e.Message);
            }

            string result = XMLHead;
            while (true == mtch.Success)
            {
                string sBlockContent = mtch.Value.Trim();

                // The block name goes on each of the block's PARAMETER elements as Block; calc
                // mode uses it to search for the parameter inside that block first.
                result += AddPrepinBlock(sBlockContent, GetBlockName(sBlockContent));

                mtch = mtch.NextMatch();
            }


            result += XMLEnd;

            result += AddXMLflsinpFiles(sArr_flsinpFiles);

            result += "</BODY>";

            return result;
        }

        /// <summary>
        /// Takes the first "$" or "&amp;" in the block up to the end of its line ('.' does not
        /// cross a newline), trims it and drops the marker. Example: a block starting "&amp;grid"
        /// followed by a newline yields "grid". It returns "" when there is no marker.
        /// </summary>
        private string GetBlockName(string sBlockContent)
        {
            Match mtch = null;
            Regex rx = new Regex(@"(\$.*)|(&.*)", RegexOptions.Multiline);
            try
            {
                mtch = rx.Match(sBlockContent);

            }//try
            catch (Exception e)
            {
                throw new Exception("Error by loading content prepin file, more detail: " + e.Message);
            }

            if (true == mtch.Success)
            {
                string sBlockName = mtch.Value.Trim().Substring(1);
                return sBlockName;
            }

            return "";
        }

        /// <summary>
        /// Turns every name=value, pair of one block into a visible PARAMETER with Oper none. The
        /// name is the text before '=', index parentheses included, and the value has trailing
        /// commas and periods trimmed. Example: "x(2)=5.," gives name "x(2)" and value "5". Values
        /// containing a comma, caret or quote do not match the value part, so quoted strings are
        /// not listed.
        /// </summary>
        private string AddPrepinBlock(string sBlockContent, string sBlockName)
        {
            Match mtch = null;
            Regex rx = new Regex(@"(([^,][a-zA-Z])+[(),. 0-9]*\=[^,^']+\,)", RegexOptions.Multiline);
            try
            {
                mtch = rx.Match(sBlockContent);

            }//try
            catch (Exception e)
            {
                throw new Exception("Error by loading content prepin file, more detail: " + e.Message);
            }

            string result = "";
            while (true == mtch.Success)
            {
                string sBlockLne = mtch.Value.Trim();
                int iFindedIdx = sBlockLne.IndexOf('=');
                if (-1 == iFindedIdx)
                {
                    mtch = mtch.NextMatch();
                    continue;
                }

                string sName = sBlockLne.Substring(0, iFindedIdx);
                string sVal = sBlockLne.Substring(iFindedIdx + 1);
                sVal = sVal.Trim().TrimEnd(new char[] { ',', '.' }); //последний символ из списка MANY,

                result += AddXMLParam(sName, sVal, sOperNone, sBlockName, true);

                mtch = mtch.NextMatch();
            }


            return result;
        }

        /// <summary>
        /// Tries the name without its index first, then the full name: for "x(2)" it looks up "x"
        /// and then "x(2)". It returns null when neither is present, because TryGetValue sets the
        /// out value to null on a miss.
        /// </summary>
        private string GetDescByName(string sName)
        {
            sName = sName.Trim();
            int iSqBr = sName.IndexOf('(');
            string sNameSimple = sName;
            if (-1 != iSqBr)
                sNameSimple = sName.Substring(0, iSqBr);

            string sDesc = "";
            _descDicry.TryGetValue(sNameSimple, out sDesc);

            if ((null == sDesc) || ("" == sDesc))
                _descDicry.TryGetValue(sName, out sDesc);

            return sDesc;
        }

        /// <summary>
        /// The type reported to the caller comes from nmFileTypeDetector.FileParamTypeDetect on the
        /// value: Integer or Float becomes "double", Exponential becomes "exponential", and
        /// anything else becomes "string". ID and Name both carry the parameter name. Only the
        /// description passes through SecurityElement.Escape, and File is reduced to a bare file
        /// name.
        /// </summary>
        private string AddXMLParam(string sName, string sVal, string sPostOper, string sBlockName, bool bVisible, string sOutFile = "")
        {
            nmFileParamFormatType enumType = nmFileTypeDetector.FileParamTypeDetect(sVal);
            string sType = "string";
            if ((nmFileParamFormatType.Integer == enumType) || (nmFileParamFormatType.Float == enumType))
                sType = "double";
            if (nmFileParamFormatType.Exponential == enumType)
                sType = "exponential";
            string sDesc = GetDescByName(sName);

            if ("" != sOutFile)
                sOutFile = Path.GetFileName(sOutFile);

            return "<PARAMETER Visible =\"" + (bVisible ? "true" : "false") 
                + "\" Comment=\"" + SecurityElement.Escape(sDesc) + "\" ID=\""+ sName 
                + "\"   Name =\"" + sName + "\"   Block =\"" + sBlockName + "\" Type=\"" + sType + "\" Oper=\"" + sPostOper 
                + "\" File=\"" + sOutFile + "\" Value=\""+ sVal + "\" />";
        }

        /// <summary>
        /// Lists each flsinp file by bare name. Only flsinp.tmp starts with Use="true", and calc
        /// mode later uses the first entry marked true.
        /// </summary>
        private string AddXMLflsinpFiles(string[] sArr_flsinpFiles)
        {
            string sfIleXMLHead = "<FLSINPFILESTABLE>";
            string sfIleXMLEnd = " </FLSINPFILESTABLE>";

            string sfilesXMLImpl = "";
            for (int i = 0; i < sArr_flsinpFiles.Length; i++)
            {
                string sfileName = Path.GetFileName(sArr_flsinpFiles[i]);

                sfilesXMLImpl += "<FLSINPFILE  Value=\"" + sfileName + (("flsinp.tmp" == sfileName) ? "\" Use=\"true\" />" : "\" Use=\"false\" />");
            }

            string result = sfIleXMLHead + sfilesXMLImpl + sfIleXMLEnd;

            return result;
        }

        /// <summary>
        /// Returns the Value of the first FLSINPFILE marked Use="true" when it names a flsinp.*
        /// file present in the startup folder. It calls ErrorExit and returns null when no flsinp
        /// file exists, an attribute is missing, the named file is absent, or no entry is marked
        /// used.
        /// </summary>
        private string GetFlsinpFromInputXML(XmlDocument doc)
        {
            //читаем весь список flsinp
            string[] sArrflsinpFiles = Directory.GetFiles(Application.StartupPath + "\\", "flsinp.*");
            if (null == sArrflsinpFiles || sArrflsinpFiles.Length <= 0)
            {
                ErrorExit("The module was run for calculation but for specified projec " +
                    this._sFLOW3D_ProjectFileName + " file flsinp is not found. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return null;
            }

            XmlNodeList nodes = doc.SelectNodes("/BODY/FLSINPFILESTABLE/FLSINPFILE");
            if (null == nodes)
            {
                ErrorExit("The module was run for calculation but in the input file " + this._sInputFileName
                    + " flsinp file is not specified. Please report to developers of LORNETRO about this error.", 1);
                return null;
            }

            int cnt = 0;
            for (int i = 0; i < nodes.Count; i++)
            {
                XmlNode node = nodes[i];

                XmlAttribute attrFileName = node.Attributes["Use"];
                if (null == attrFileName)
                {
                    ErrorExit("The module was run for calculation but file flsinp has invalid format. Please send to developers of LORNETRO the input file to the description of the error.", 1);
                    return null;
                }


                // The value must read "true" after trimming; entries with "false" or any other
                // text are skipped.
                if ((false == ("false" == (attrFileName.Value))) && (("true" == (attrFileName.Value).Trim())))
                {
                    XmlAttribute attrVal = node.Attributes["Value"];
                    if (null == attrVal)
                    {
                        ErrorExit("The module was run for calculation but file flsinp has invalid format. Please send to developers of LORNETRO the input file to the description of the error.", 1);
                        return null;
                    }
                    string sValue = (attrVal).Value;

                    bool bFound = false;
                    for (int j = 0; j < sArrflsinpFiles.Length; j++)
                    {
                        if (sValue == Path.GetFileName(sArrflsinpFiles[j]))
                            return sValue;
                    }//for

                    if (false == bFound)
                    {
                        ErrorExit("The module was run for calculation but in the input file " + this._sInputFileName + " a nonexistent file " + sValue + " is specified ", 1);
                        return null;
                    }

                    cnt++;
                }
                //мы пропускаем в расчет только файлы с аттрибутом "used"
            }//for

            if (cnt <= 0)
            {
                ErrorExit("The module was run for calculation but in the input file " + this._sInputFileName + " there is not any file flsinp with marked as \"used\"."
                +" Specify file, which ought to use, in the project of LORNETRO.", 1);
                return null;
            }

            return "";
        }

        /// <summary>
        /// Returns the PREPIN text written by setup mode, or "" when the element is absent;
        /// RunCalcProjectMode treats "" as an error.
        /// </summary>
        private string GetPrepinNameFromInputXML(XmlDocument doc)
        {
            XmlNode node = doc.SelectSingleNode("/BODY/PREPIN");
            if (null == node)
                return "";

            return node.InnerText;
        }

        /// <summary>
        /// Rewrites the prepin text once per PARAMETER of in.dat, Visible or not, replacing the
        /// value after name= up to the next comma. Edits are applied one after another on the same
        /// string, so later searches see earlier replacements. Any failure, including a missing
        /// Value attribute, ends in ErrorExit and a null result.
        /// </summary>
        private string ConvertFromXMLToPrepin(string sPrePrepinContent, XmlDocument doc)
        {
            XmlNodeList nodes = doc.SelectNodes("/BODY/PARAMETERTABLE/PARAMETER");
            if (null == nodes)
                return null;

            try
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    XmlNode node = nodes[i];

                    XmlAttribute attrVal = node.Attributes["Name"];
                    if (null == attrVal)
                    {
                        ErrorExit("The module was run for calculation but in the input file " + this._sInputFileName + " there is invalid format parameter " + i.ToString(), 1);
                        return null;
                    }
                    string sName = (attrVal).Value;

                    // Finds the first whole-name occurrence followed by '=', searching from the
                    // start of the parameter's block when that block is found. A comma must
                    // follow it. Example: "delt=0.01," with Value "0.02" becomes "delt=0.02,".
                    XmlAttribute attrBlock = node.Attributes["Block"];
                    // Without a Block attribute, or when the block is not found, -1 makes the
                    // search below start at the beginning of the text.
                    int iBlockIdx = (null == attrBlock) ? -1 : FindPrepinBlockStart(sPrePrepinContent, attrBlock.Value);
                    // The lookbehind rejects a match inside a longer identifier, so "delt" does
                    // not match in "idelt=", and spaces are allowed before '='.
                    Match mtchName = new Regex(@"(?<![A-Za-z0-9_])" + Regex.Escape(sName) + @"\s*=").Match(sPrePrepinContent, Math.Max(iBlockIdx, 0));
                    int iIdx = mtchName.Success ? mtchName.Index : -1;
                    if (-1 == iIdx)
                    {
                        ErrorExit("The module was run for calculation. The parameter " + sName + " has not been found or has been described incorrectly in the file prepin.", 1);
                        return null;
                    }

                    // The comma must lie beyond the name and at least one further character; text
                    // from the name up to, but not including, this comma is what gets replaced.
                    int iFinIdx = sPrePrepinContent.IndexOf(',', iIdx + sName.Length + 1);
                    if (-1 == iFinIdx)
                    {
                        ErrorExit("The module was run for calculation. The parameter " + sName + " has not been found or has been described incorrectly in the file prepin.", 1);
                        return null;
                    }
                    int iEqualSignIdx = sPrePrepinContent.IndexOf('=', iIdx + 1);
                    if (-1 == iEqualSignIdx)
                    {
                        ErrorExit("The module was run for calculation. The parameter " + sName + " has not been found or has been described incorrectly in the file prepin.", 1);
                        return null;
                    }

                    XmlAttribute attr = node.Attributes["Value"];


                    string sVal = (attr).Value;

                    // Example: for "delt=0.01, ..." with iIdx at 'd', '=' sits at iIdx+4 and the
                    // comma at iIdx+9. The source is "delt=0.01" and the destination "delt=" plus
                    // the new value "0.02", so the comma stays in place.
                    string sSourceSubStr = sPrePrepinContent.Substring(iIdx, iFinIdx - iIdx);
                    string sDestFStr = sSourceSubStr.Substring(0, iEqualSignIdx - iIdx + 1);

                    sDestFStr += sVal;

                    // Only the occurrence that was found is replaced.
                    sPrePrepinContent = sPrePrepinContent.Remove(iIdx, sSourceSubStr.Length).Insert(iIdx, sDestFStr);
                }//for
            }//try
            catch (System.Exception excpt)
            {
                ErrorExit("The module was run for calculation. System error in during formation of the input file prepin: " + excpt.Message, 1);
                return null;
            }

            return sPrePrepinContent;
        }

        /// <summary>
        /// Returns the index of "&amp;" plus the name, or failing that "$" plus the name, as a
        /// plain substring search; it returns -1 for an empty name or when neither is found.
        /// </summary>
        private int FindPrepinBlockStart(string sContent, string sBlockName)
        {
            if ("" == sBlockName)
                return -1;
            int iIdx = sContent.IndexOf("&" + sBlockName);
            return (-1 != iIdx) ? iIdx : sContent.IndexOf("$" + sBlockName);
        }

        /// <summary>
        /// Calc mode, on the UI thread. It loads in.dat, finds the named prepin file in the startup
        /// folder and picks the used flsinp file. It requires in_out.dat, removes out.dat and
        /// rewrites the prepin file in place. Then it starts RunFLOW3DCalcs on a worker, and any
        /// earlier failure calls ErrorExit and returns before the worker is created.
        /// </summary>
        private void RunCalcProjectMode()
        {
            string sPrepinContent = "";
            if (false == File.Exists(this._sInputFileName))
            {
                ErrorExit("The module was run for calculation but the input file has not been found in specified path: " + this._sInputFileName + ".", 1);
                return;
            }

            XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, loading the XML fetches no external resources such as DTDs.
            doc.XmlResolver = null;
            try
            {
                sPrepinContent = File.ReadAllText(this._sInputFileName);
                doc.LoadXml(sPrepinContent);
            }//try
            catch (System.Exception e)
            {
                ErrorExit(e.Message, 1);
                return;
            }//catch

            this._sFLOW3D_ProjectFileName = GetPrepinNameFromInputXML(doc);
            if ("" == this._sFLOW3D_ProjectFileName)
            {
                ErrorExit("The module was run for calculation but the name of prepin file is failed to extract from the module input file.", 1);
                return;
            }
            string sFlow3dPrepinFilePathByActualProj = Application.StartupPath + "\\" + this._sFLOW3D_ProjectFileName;

            // Existence, reading and writing all use the startup folder.
            if (false == File.Exists(sFlow3dPrepinFilePathByActualProj))
            {
                ErrorExit("The module was run for calculation but prepin file has not been found in specified path: " + this._sFLOW3D_ProjectFileName + ".", 1);
                return;
            }

            // null means GetFlsinpFromInputXML has already reported the error through ErrorExit.
            _sflsinpFiles = GetFlsinpFromInputXML(doc);
            if (null == _sflsinpFiles)
                return;

            if (_sflsinpFiles.Length <= 0)
            {
                ErrorExit("The module was run for calculation but in the input file " + this._sInputFileName +
                    " there is not a used file  flsinp. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                return;
            }


            if (false == File.Exists(this._sOutputSetupFileName))
            {
                ErrorExit("The module was run for calculation but in the specified path " + this._sOutputSetupFileName
                    + " the file setting  of the output parameters LORNETRO is not found. Repeat setting of project LORNETRO.", 1);
                return;
            }


            // A stale out.dat is removed so that, if the run fails, ErrorExitBase leaves the
            // "empty" placeholder rather than old results.
            File.Delete(this._sOutputFileName);

            string sFinalFlow3dcontent = "";
            try
            {
                string sFlow3dContent = File.ReadAllText(sFlow3dPrepinFilePathByActualProj);
                sFinalFlow3dcontent = ConvertFromXMLToPrepin(sFlow3dContent, doc);
                if (null == sFinalFlow3dcontent)
                    return;

                File.WriteAllText(sFlow3dPrepinFilePathByActualProj, sFinalFlow3dcontent);

            }//try
            catch (System.Exception e)
            {
                ErrorExit(e.Message, 1);
                return;
            }//catch

            #region RunThread
            this._RunThread = new Thread(RunFLOW3DCalcs);
            this._RunThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            this._RunThread.Start();
            #endregion
        }

        #region
        /// <summary>
        /// Fills the project-name placeholder of the solver script with the given text, dots
        /// removed and then every character other than a word character or hyphen removed. It
        /// returns false after ErrorExitBase when the resource cannot be read.
        /// </summary>
        bool PrepareRunSolverScript(string sFileNameBase)
        {
            // The script is rewritten from the embedded resource on every run. frmMain_FormClosing
            // deletes both scripts.
            File.Delete(_sRunAllFilePath);

            string sAllCmdContent = "";
            try
            {
                // The script template is an embedded resource compiled into the assembly, not a
                // file in the startup folder.
                sAllCmdContent = Properties.Resources.lornetroRunAll;
            }//try
            catch (System.Exception e)
            {
                ErrorExitBase("System error: The module was run in settings mode, but " + _sRunAllFilePath +
                    "has not been extracted. Get in contact with developers of LORNETRO. System Message: " + e.Message, 1);
                return false;
            }//catch

            // Example: ".abc" becomes "abc", and ".a b" becomes "ab".
            sAllCmdContent = sAllCmdContent.Replace("LORNETRO_PROJECT_NAME", Regex.Replace(sFileNameBase.Replace(".", ""), @"[^\w\-]", ""));
            File.WriteAllText(_sRunAllFilePath, sAllCmdContent);

            return true;
        }

        /// <summary>
        /// Fills two placeholders of the postprocessor script: the flsinp one from the given
        /// extension and the project one from the project file's extension, both cleaned like the
        /// solver script's. Example: flsinp.tmp with prepin.abc gives "tmp" and "abc".
        /// </summary>
        bool PrepareRunPostProcessorScript(string sFileNameBase)
        {
            File.Delete(_sRunPostFilePath);

            string sPostCmdContent = "";
            try
            {
                sPostCmdContent = Properties.Resources.lornetroRunPost;
            }//try
            catch (System.Exception e)
            {
                ErrorExitBase("System error: The module was run in settings mode, but " + _sRunPostFilePath +
                    "has not been extracted. Get in contact with developers of LORNETRO. System Message: " + e.Message, 1);
                return false;
            }//catch

            string ext = Path.GetExtension(this._sFLOW3D_ProjectFileName);
            sPostCmdContent = sPostCmdContent.Replace("LORNETRO_FLSINP_NAME", Regex.Replace(sFileNameBase.Replace(".", ""), @"[^\w\-]", ""));
            sPostCmdContent = sPostCmdContent.Replace("LORNETRO_PROJECT_NAME", Regex.Replace(ext.Replace(".", ""), @"[^\w\-]", ""));

            File.WriteAllText(_sRunPostFilePath, sPostCmdContent);

            return true;
        }

        /// <summary>
        /// Starts a script and waits for it. It returns false when the start fails, after logging
        /// through ErrorExitBase, or when an exit was requested, and true when the script ended on
        /// its own; the script's exit code is not read.
        /// </summary>
        bool RunProcess(string sFullPathToExecFile)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = sFullPathToExecFile;
            // A .cmd script is not executable by itself under Mono on Linux: the shell runs it.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            { psi.FileName = "/bin/sh"; psi.Arguments = "\"" + sFullPathToExecFile.Replace('\\', '/') + "\""; }

            // Hidden mode copies this process's own startup show-window state, so a hidden caller
            // also gets hidden scripts.
            psi.WindowStyle = _bHiddenMode ? System.Diagnostics.ProcessWindowStyle.Hidden : System.Diagnostics.ProcessWindowStyle.Normal;
            psi.WorkingDirectory = Application.StartupPath;
            psi.UseShellExecute = true;

            // A pending exit request skips the script.
            if (m_bExitNeed)
                return false;
            Process pProcess = new Process();
            try
            {
                pProcess.StartInfo = psi;
                pProcess.Start();
            }
            catch (System.Exception e)
            {
                ErrorExitBase("System error when trying to run the script " + _sRunAllFilePath +
                    " System Message: " + e.Message, 1);
                return false;
            }

            // Polls every 50 ms until the script exits or m_bExitNeed is set by ErrorExitBase or
            // frmMain_FormClosing. A script still running at that point is killed, and false is
            // returned when an exit was requested.
            bool bProcessDone = false;
            while (!bProcessDone)
            {
                bProcessDone = WaitProcess(pProcess, 50);
            }

            if (!pProcess.HasExited)
            {
                pProcess.Kill();
            }

            return !m_bExitNeed;
        }

        /// <summary>
        /// Exact, case-sensitive match; unknown, empty or "none" text gives otNone.
        /// </summary>
        OperType OperTypeStringToEnum(string sType)
        {
            if (sOperMin == sType)
                return OperType.otMin;

            if (sOperMax == sType)
                return OperType.otMax;

            if (sOperAvrg == sType)
                return OperType.otAvrg;

            if (sOperSum == sType)
                return OperType.otSum;

            return OperType.otNone;
        }

        /// <summary>
        /// Inverse of OperTypeStringToEnum; otNone, or any value not listed, maps back to "none".
        /// </summary>
        string OperTypeEnumToString(OperType ot)
        {
            if (OperType.otMin == ot)
                return sOperMin;

            if (OperType.otMax == ot)
                return sOperMax;

            if (OperType.otAvrg == ot)
                return sOperAvrg;

            if (OperType.otSum == ot)
                return sOperSum;

            return sOperNone;
        }

        /// <summary>
        /// Reads in_out.dat into one descriptor per PARAMETER, in document order. A missing Name or
        /// Oper attribute throws, and that is reported through ErrorExitBase with a null return.
        /// Column indexes stay -1 here and are set later by InitParamDescRealOutFileIndexs.
        /// </summary>
        F3DOutTextParam[] LoadOutParamsSettings()
        {
            XmlDocument docSetup = new System.Xml.XmlDocument();
            docSetup.XmlResolver = null;
            try
            {
                string sOutputSetupFileContent = File.ReadAllText(_sOutputSetupFileName);
                docSetup.LoadXml(sOutputSetupFileContent);
            }//try
            catch (System.Exception e)
            {
                ErrorExitBase(e.Message, 1);
                return null;
            }//catch

            XmlNodeList nodes = docSetup.SelectNodes("/BODY/PARAMETERTABLE/PARAMETER");
            if (null == nodes)
                return null;

            List<F3DOutTextParam> retParams = new List<F3DOutTextParam>();

            try
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    XmlNode node = nodes[i];

                    XmlAttribute attrName = node.Attributes["Name"];

                    F3DOutTextParam otp = new F3DOutTextParam();
                    otp.sParamName = (attrName).Value;

                    XmlAttribute attrPostOper = node.Attributes["Oper"];
                    otp.ot = OperTypeStringToEnum((attrPostOper).Value);


                    if (OperType.otMin == otp.ot)
                        otp.dVal = Double.MaxValue;

                    if (OperType.otMax == otp.ot)
                        otp.dVal = Double.MinValue;

                    if (OperType.otSum == otp.ot)
                        otp.dVal = 0;

                    retParams.Add(otp);
                }//for
            }//try
            catch (System.Exception excpt)
            {
                ErrorExitBase(excpt.Message, 1);
                return null;
            }

            return retParams.ToArray();
        }

        /// <summary>
        /// Numbers the nonempty header tokens from 0 and gives each its position as the column
        /// index of the first descriptor with the same name. Example: "  t   f vf" gives t 0, f 1,
        /// vf 2. Descriptors whose name is not in the header, such as the synthetic f*vf one, keep
        /// -1.
        /// </summary>
        void InitParamDescRealOutFileIndexs(ref F3DOutTextParam[] otpDescs, string sflslnkFileParamsHeader)
        {
            sflslnkFileParamsHeader = sflslnkFileParamsHeader.Trim();
            string[] token = sflslnkFileParamsHeader.Split(new char[] { ' ' });

            int idx = 0;
            for (int i = 0; i < token.Length; i++)
            {
                token[i] = token[i].Trim();
                if ("" == token[i])
                    continue;

                for (int j = 0; j < otpDescs.Length; j++)
                {
                    if (otpDescs[j].sParamName == token[i])
                    {
                        otpDescs[j].iIndexInOutTextFile = idx;
                        break;
                    }//if
                }//for

                idx++;
            }//for
        }

        /// <summary>
        /// Divides every avrg accumulator by iCount; the descriptors are objects, so the change is
        /// made in the array itself. With iCount 0 the double division gives NaN or infinity
        /// instead of throwing.
        /// </summary>
        void UpdateAvrgParamDesc(ref F3DOutTextParam[] otpDescs, int iCount)
        {
            for (int i = 0; i < otpDescs.Length; i++)
            {
                F3DOutTextParam otpDesc = otpDescs[i];
                if (OperType.otAvrg == otpDesc.ot)
                    otpDesc.dVal = otpDesc.dVal / iCount;
            }//for
        }

        /// <summary>
        /// Returns f times vf from the current row. Example: f "2.0" and vf "0.5" give 1.0. Both
        /// must be listed in in_out.dat so their columns are known, and anything other than exactly
        /// two matching descriptors throws, which the caller reports.
        /// </summary>
        private double GetPostSynParamValue(ref F3DOutTextParam[] otpDescs, List<string> arrStrVals)
        {
            double df = 0;
            double dvf = 0;
            int iCount = 0;
            for (int i = 0; i < otpDescs.Length; i++)
            {
                F3DOutTextParam otpDesc = otpDescs[i];
                if (sFparamName == otpDesc.sParamName)
                {
                    iCount++;
                    df = Convert.ToDouble(arrStrVals[otpDesc.iIndexInOutTextFile]);
                }

                if (sVFparamName == otpDesc.sParamName)
                {
                    iCount++;
                    dvf = Convert.ToDouble(arrStrVals[otpDesc.iIndexInOutTextFile]);
                }
            }//for

            if (iCount != 2)
                throw new System.Exception("Not found all parameters for post syntetic volume");

            double dFinalVal = df * dvf;
            return dFinalVal;
        }


        bool UpdateParamDescByOutFileLine(ref F3DOutTextParam[] otpDescs, string sflslnkFileParamsLine)
        {
            string[] token;
            List<string> arrStrVals;
            try
            {
                sflslnkFileParamsLine = sflslnkFileParamsLine.Trim();
                token = sflslnkFileParamsLine.Split(new char[] { ' ' });

                arrStrVals = new List<string>();
                for (int i = 0; i < token.Length; i++)
                {
                    token[i] = token[i].Trim();
                    if ("" == token[i])
                        continue;

                    arrStrVals.Add(token[i]);

                }//for

                for (int i = 0; i < otpDescs.Length; i++)
                {
                    F3DOutTextParam otpDesc = otpDescs[i];

                    double dPseudoValOfString = ((sPostSynParamName == otpDesc.sParamName) ? GetPostSynParamValue(ref otpDescs, arrStrVals) :
                                                                                             Convert.ToDouble(arrStrVals[otpDesc.iIndexInOutTextFile]));

                    if (OperType.otNone != otpDesc.ot)
                    {
                        if (OperType.otMin == otpDesc.ot)
                        {
                            if (dPseudoValOfString < otpDesc.dVal)
                                otpDesc.dVal = dPseudoValOfString;
                        }
                        else
                            if (OperType.otMax == otpDesc.ot)
                            {
                                if (dPseudoValOfString > otpDesc.dVal)
                                    otpDesc.dVal = dPseudoValOfString;
                            }
                            else
                                if (OperType.otAvrg == otpDesc.ot)
                                {
                                    otpDesc.dVal += dPseudoValOfString;
                                }
                                else
                                    if (OperType.otSum == otpDesc.ot)
                                    {
                                        otpDesc.dVal += dPseudoValOfString;
                                    }
                    }
                }//for

            }//try
            catch (System.Exception e)
            {
                ErrorExitBase("Error while parsing file flslnk in the string:\n\r" + sflslnkFileParamsLine +
                              "\n\rSystem message: " + e.Message, 1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Loads the in_out.dat settings, reads flslnk.tmp and needs more than 8 lines. It finds
        /// the header, maps the columns and folds every line below it. Then it divides the
        /// averages, and returns null after logging any failure.
        /// </summary>
        F3DOutTextParam[] GetPostProcessedParams(string sFLOW3DOutputTextFilePath)
        {
            F3DOutTextParam[] otpDescs = LoadOutParamsSettings();
            if (null == otpDescs)
                return null;

            try
            {
                string[] sflslnkFileContent = File.ReadAllLines(sFLOW3DOutputTextFilePath);
                if (null == sflslnkFileContent || sflslnkFileContent.Length <= 8)
                {
                    ErrorExitBase("The module was run in settings mode but file " + sFLOW3DOutputTextFilePath
                        + " has invalid format. Repeat setting of project Flow-3D for integration and reconfigure the project optimization LORNETRO. More detail see The instruction for integration LORNETRO and Flow-3D.", 1);
                    return null;
                }

                int iflslnkReturnedParamHeaderLineIdx = DetectFlslnkDataHeaderIndex(sflslnkFileContent);
                string sflslnkParamDescFileHeaderLine = sflslnkFileContent[iflslnkReturnedParamHeaderLineIdx];

                InitParamDescRealOutFileIndexs(ref otpDescs, sflslnkParamDescFileHeaderLine);

                int iFileContentLen = sflslnkFileContent.Length;
                for (int j = iflslnkReturnedParamHeaderLineIdx + 1; j < iFileContentLen; j++)
                {
                    string sflslnkParamDescFileParamLine = sflslnkFileContent[j];
                    if (false == UpdateParamDescByOutFileLine(ref otpDescs, sflslnkParamDescFileParamLine))
                    {
                        return null;
                    }//if
                }//for

                // The divisor is the line count minus 8. Example: 20 lines give 12, which equals
                // the number of data rows (indexes 8 to 19) when the header sits at index 7.
                UpdateAvrgParamDesc(ref otpDescs, iFileContentLen - 8);
            }//try 
            catch (System.OutOfMemoryException)
            {
                ErrorExitBase("The module was run in settings mode but file " + sFLOW3DOutputTextFilePath +
                    " is very big size. Repeat setting of project Flow-3D for integration and reduce file size." + 
                    " More detail see The instruction for integration LORNETRO and Flow-3D.", 1);

                return null;
            }
            catch (System.Exception e)
            {
                ErrorExitBase("Error while parsing file " + sFLOW3DOutputTextFilePath +
                    ". System message: " + e.Message, 1);

                return null;
            }

            return otpDescs;
        }

        /// <summary>
        /// One Output PARAMETER per collected value, with its operation; dVal.ToString runs on the
        /// worker, so decimals use the '.' separator.
        /// </summary>
        string GetXMLOutFileContentByPreprocessedParams(F3DOutTextParam[] prms)
        {
            string XMLHead = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><BODY><PARAMETERTABLE>";
            string XMLEnd = "</PARAMETERTABLE></BODY>";
            string result = XMLHead;
            for (int i = 0; i < prms.Length; i++)
            {
                result += AddXMLParam(prms[i].sParamName, prms[i].dVal.ToString(), OperTypeEnumToString(prms[i].ot), "Output", true);
            }//for


            result += XMLEnd;

            return result;
        }
        #endregion

        /// <summary>
        /// Worker sequence: solver script, check for flsgrf plus the project extension,
        /// postprocessor script, check for flslnk.tmp, aggregate, write out.dat, status 0. Errors
        /// go through ErrorExitBase, which only records them and sets the flag. The thread then
        /// ends, and workTimer_Tick closes the application from the UI thread.
        /// </summary>
        private void RunFLOW3DCalcs()
        {
            string ext = Path.GetExtension(this._sFLOW3D_ProjectFileName);

            if (false == PrepareRunSolverScript(ext))
                return;

            if (false == File.Exists(_sRunAllFilePath))
            {
                ErrorExitBase("Error: failed to put a startup script for solver. Get in contact with developers of LORNETRO.", 1);
                return; ;
            }

            if (false == RunProcess(_sRunAllFilePath))
                return;

            // The solver's result file is expected in the startup folder under the project
            // extension, e.g. flsgrf.abc.
            string sFLOW3DOutputTextFilePath = Application.StartupPath + "\\flsgrf" + ext;
            if (false == File.Exists(sFLOW3DOutputTextFilePath))
            {
                ErrorExitBase("Error: The solver had finished the work but the output file " + sFLOW3DOutputTextFilePath + " is not found.", 1);
                return;
            }

            //прогнать пост-процессор
            string ext2 = Path.GetExtension(this._sflsinpFiles);
            PrepareRunPostProcessorScript(ext2);
            if (false == RunProcess(_sRunPostFilePath))
                return;

            string sFLOW3DOutputTextFilePathPostProcessed = Application.StartupPath + "\\flslnk.tmp";
            if (false == File.Exists(sFLOW3DOutputTextFilePathPostProcessed))
            {
                ErrorExitBase("Error: Solver  and postprocessor had finished the work but the output file " + sFLOW3DOutputTextFilePathPostProcessed + " is not found.", 1);
                return;
            }

            F3DOutTextParam[] postProcessedParams = GetPostProcessedParams(sFLOW3DOutputTextFilePathPostProcessed);
            if (null == postProcessedParams)
                return;

            try
            {
                string finalOutputFileContent = GetXMLOutFileContentByPreprocessedParams(postProcessedParams);
                File.WriteAllText(this._sOutputFileName, finalOutputFileContent);
            }//try
            catch (System.Exception e)
            {
                ErrorExitBase(e.Message, 1);
                return;
            }//catch

            WriteStatusCode(0);
        }


        /// <summary>
        /// Returns true when waiting should stop, either because an exit was requested or the
        /// process has exited. Otherwise it pauses up to iTimeOut milliseconds through
        /// nmThreadHlpr.WaitMSec and reports whether the process exited meanwhile.
        /// </summary>
        private bool WaitProcess(Process pOpt, long iTimeOut)
        {
            if (m_bExitNeed)
                return true;

            if (!pOpt.HasExited)
                nmThreadHlpr.WaitMSec(iTimeOut);

            return (pOpt.HasExited) ? true : false;
        }

        #endregion

        #region
        /// <summary>
        /// Runs the chosen mode once when the form loads. Install mode closes the application
        /// itself and never starts the timer. Setup and calc mode start workTimer, which closes the
        /// application once no worker is running.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // The current culture object can be read-only, so a clone is changed and assigned; the
            // worker later copies this culture.
            CultureInfo tmpCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            tmpCulture.NumberFormat.NumberDecimalSeparator = ".";
            Thread.CurrentThread.CurrentCulture = tmpCulture;


            #region Init from command line and Process Ini
            // Clearing the previous run's log and status lets ErrorExitBase and WriteStatusCode
            // record this run's first result.
            File.Delete(_sLogFileName);
            File.Delete(_sStatusFileName);

            STARTUPINFO info = new STARTUPINFO();
            info.cb = Marshal.SizeOf(info);       
            GetStartupInfo (out info);      
            // A show-window value of 0 is the hide command, so the caller started this process
            // hidden.
            _bHiddenMode = (0 == info.wShowWindow);

            InitWorkModeFromCommandLineArgs();
            if (_bIsInstallMode)
            {
                RunIstallMode();
                return;
            }

            if (_bIsSetupMode)
                RunSetupProjectMode();
            else
                RunCalcProjectMode();

            // After setup mode no worker exists, so the first 50 ms tick closes the application;
            // in calc mode ticks continue until the worker ends.
            workTimer.Start();
            #endregion
        }
        #endregion

        #region
        /// <summary>
        /// Copies every file directly in the startup folder, without subfolders, into the project
        /// file's folder, overwriting files with the same name. It then writes status 0 and exits.
        /// The project's folder and file must both exist.
        /// </summary>
        void RunIstallMode()
        {
            string sDestProjectDirPath = Path.GetDirectoryName(_sFLOW3D_ProjectFullPathName);
            if (false == Directory.Exists(sDestProjectDirPath))
            {
                ErrorExit("Module was run in the mode of parameter setting, but the project file Flow-3D is not found by specified path " + 
                        _sFLOW3D_ProjectFullPathName + ".", 1);
                return;
            }

            if (false == File.Exists(_sFLOW3D_ProjectFullPathName))
            {
                ErrorExit("Module was run in the mode of parameter setting, but the project file Flow-3D is not found by specified path " + 
                    _sFLOW3D_ProjectFullPathName + ".", 1);
                return;
            }


            string[] sFileNames = Directory.GetFiles(Application.StartupPath);
            for (int i = 0; i < sFileNames.Length; i++)
            {
                string sSrcFileName = sFileNames[i];
                string sDestFileName = sDestProjectDirPath + "\\" + Path.GetFileName(sSrcFileName);

                File.Copy(sSrcFileName, sDestFileName, true);
            }//for


            WriteStatusCode(0);
            AppExit();
        }

        void InitWorkModeFromCommandLineArgs()
        {
            string[] sArgs = System.Environment.GetCommandLineArgs();
            // Matching ignores case and finds a switch anywhere in an argument. The value is
            // everything after the first '='. No switch means calc mode. If both switches appear,
            // install mode wins in frmMain_Load.
            foreach (string s in sArgs)
            {
                string sArg = s.ToUpper();
                if ((-1 != sArg.LastIndexOf("/PRJ=")) || (-1 != sArg.LastIndexOf("-PRJ=")))
                {
                    this._bIsSetupMode = true;
                    // The value is cut from the original argument, not the upper-cased copy, so
                    // its case is kept: "-prj=C:\p\prepin.abc" gives "C:\p\prepin.abc"; a later
                    // matching argument overrides an earlier one.
                    this._sFLOW3D_ProjectFileName = s.Substring(s.IndexOf('=') + 1);
                }//if
                else
                    if ((-1 != sArg.LastIndexOf("/INSTL=")) || (-1 != sArg.LastIndexOf("-INSTL=")))
                    {
                        this._bIsInstallMode = true;
                        this._sFLOW3D_ProjectFullPathName = s.Substring(s.IndexOf('=') + 1);
                    }
            }
        }

        /// <summary>
        /// Overwrites the log with one line in the system default encoding.
        /// </summary>
        public void WriteErrMsg(string sErrMsg)
        {
            using (StreamWriter cW = new StreamWriter(this._sLogFileName, false, System.Text.Encoding.Default))
            {
                cW.WriteLine(sErrMsg);
                cW.Close();
            }
        }

        /// <summary>
        /// Overwrites the status file with the code in decimal: 0 on success, and 1 on every error
        /// path shown here.
        /// </summary>
        public void WriteStatusCode(uint uiStatusCode)
        {
            using (StreamWriter cW = new StreamWriter(this._sStatusFileName, false, System.Text.Encoding.Default))
            {
                cW.WriteLine(uiStatusCode.ToString());
                cW.Close();
            }
        }

        /// <summary>
        /// From the worker this marshals the exit to the UI thread with Invoke, which waits until
        /// it has run.
        /// </summary>
        void AppExit()
        {
            if (this.InvokeRequired == true)
                this.Invoke(new MethodInvoker(AppExitSafe));
            else
                AppExitSafe();
        }

        /// <summary>
        /// Records an error without closing the form, so the worker can call it and then simply
        /// return.
        /// </summary>
        void ErrorExitBase(string sErrMsg, uint uiStatusCode)
        {
            // The "empty" placeholder files are written only when missing, so a caller always
            // finds both out.dat and in.dat after an error. The log and status are also written
            // only when absent. frmMain_Load deletes both at start, so the first error of a run is
            // the one kept.
            if (false == File.Exists(this._sOutputFileName))
                File.WriteAllText(this._sOutputFileName, "empty");

            if (false == File.Exists(this._sInputFileName))
                File.WriteAllText(this._sInputFileName, "empty");

            if (false == File.Exists(this._sLogFileName))
                WriteErrMsg(sErrMsg);

            if (false == File.Exists(this._sStatusFileName))
                WriteStatusCode(uiStatusCode);

            m_bExitNeed = true;
        }

        /// <summary>
        /// For callers on the UI thread: record the error, then close right away.
        /// </summary>
        void ErrorExit(string sErrMsg, uint uiStatusCode)
        {
            ErrorExitBase(sErrMsg, uiStatusCode);

            AppExit();
        }

        /// <summary>
        /// Application.Exit closes the form and raises frmMain_FormClosing, which waits for the
        /// worker and removes the scripts.
        /// </summary>
        void AppExitSafe()
        {
            Application.Exit();
        }

        /// <summary>
        /// A null thread means setup mode or a calc-mode failure before the worker was created, so
        /// the first tick closes the application.
        /// </summary>
        private void workTimer_Tick(object sender, EventArgs e)
        {
            //Ждем завершения потока расчета и запускаем тогда процедуру закрытия приложения
            if ((null == this._RunThread) || ((false == _RunThread.IsAlive)))
                AppExit();
        }

        #endregion

        #region

        /// <summary>
        /// The flag is set before Join so a worker waiting in RunProcess stops polling, kills a
        /// running script and returns, which lets Join finish. The scripts are deleted only after
        /// the worker has stopped.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_bExitNeed = true;
            if (null != _RunThread)
                this._RunThread.Join(); //Дожидаемся потока расчета,  потом удаляем файлы

            File.Delete(_sRunAllFilePath);
            File.Delete(_sRunPostFilePath);
        }

        #endregion
    }
}
