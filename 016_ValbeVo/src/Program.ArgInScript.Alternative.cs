/*
 * Finds a `/INSTL=` or `-INSTL=` argument that names a `.desc` XML file and turns each `solver`
 * element in it into a `_strt.cmd` launch file. Each launch file is written next to the desc file.
 * Every run ends by overwriting a one-line log message and a status code, 0 or 1, in two files in
 * the startup directory.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Windows.Forms;

namespace ValbeVo
{
    class Program
    {
        /// <summary>
        /// Both result files are rewritten on each call of their writer (append is false), so only
        /// the last message and code survive.
        /// </summary>
        private static string _sLogFileNameModule = Application.StartupPath + @"\logIntModule.dat";
        private static string _sStatusFileName = Application.StartupPath + @"\status.dat";

        private const string PROJECT_TAG = "project";
        private const string SOFTWARE_TAG = "software";
        private const string PREPOST_TAG = "prepostprocessor";
        private const string SOLVER_TAG = "solver";
        private const string CLEANER_TAG = "cleaner";

        static void Main(string[] args)
        {
            File.Delete(_sLogFileNameModule);
            string[] commandLineArgs = Environment.GetCommandLineArgs();

            string sDescFile = "";
            foreach(string arg in commandLineArgs)
            {
                string upperArg = arg.ToUpper();
                // The check is case-insensitive and matches the flag anywhere in the argument. The
                // first match wins: `-instl=C:\w\a.desc` gives `C:\w\a.desc`, the text after the
                // first `=`.
                if (upperArg.LastIndexOf("/INSTL=") != -1
                    || upperArg.LastIndexOf("-INSTL=") != -1)
                {
                    sDescFile = arg.Substring(arg.IndexOf('=') + 1);
                    break;
                }
            }

            // If no argument matched, the path stays empty and fails this check, so the error path
            // runs.
            if (!File.Exists(sDescFile))
            {
                WriteErrMsg("Error: desc not found");
                WriteStatusCode(1); //Error
                return;
            }

            // The extension comparison is case-sensitive, so `a.DESC` is rejected with the same
            // message.
            if (Path.GetExtension(sDescFile) != ".desc")
            {
                WriteErrMsg("Error: desc not found");
                WriteStatusCode(1); //Error
                return;
            }

            try
            {
                string sContents = File.ReadAllText(sDescFile);
                XDocument xDocDesc = XDocument.Parse(sContents);

                // A wrong root name, or the missing `file` attribute read next, throws into the
                // catch below and yields status 1.
                if (xDocDesc.Root.Name != PROJECT_TAG)
                    throw new Exception("Desc file format error");

                string sProject = xDocDesc.Root.Attribute("file").Value;
                string sProjectMarker = "";
                // The root marker is the default; a non-empty `project_marker` on a solver element
                // overrides it for that solver only.
                if ((xDocDesc.Root.Attribute("marker") != null) && (!string.IsNullOrEmpty(xDocDesc.Root.Attribute("marker").Value)))
                {
                    sProjectMarker = xDocDesc.Root.Attribute("marker").Value;
                }

                foreach (XElement childNode in xDocDesc.Root.Elements())
                {
                    if (childNode.Name == SOLVER_TAG)
                    {
                        // A solver without `run_path` throws here and aborts the whole run.
                        string strRunPath = childNode.Attribute("run_path").Value;

                        string sProjectMarkerSolver = sProjectMarker;
                        if ((childNode.Attribute("project_marker") != null) && (!string.IsNullOrEmpty(childNode.Attribute("project_marker").Value)))
                        {
                            sProjectMarkerSolver = childNode.Attribute("project_marker").Value;
                        }

                        // Every solver element maps to this same file name, so with several
                        // solvers the last one's command is what remains.
                        string sFileName = Path.GetDirectoryName(sDescFile) + @"\" + 
                            Path.GetFileNameWithoutExtension(sProject) + "_strt.cmd"; // e.g. simple.seq -> simple_strt.cmd

                        if (File.Exists(sFileName))
                        {
                            File.Delete(sFileName);
                        }

                        string sLaunchCmd = "";
                        if ((childNode.Attribute("arg") != null) && (!string.IsNullOrEmpty(childNode.Attribute("arg").Value)))
                        {
                            string strArg = childNode.Attribute("arg").Value;
                            // An empty marker is never passed to Replace, because Replace throws
                            // ArgumentException on an empty old value. With no marker at either
                            // level, the arg text goes out unchanged.
                            sLaunchCmd = strRunPath + " " + (string.IsNullOrEmpty(sProjectMarkerSolver) ? strArg : strArg.Replace(sProjectMarkerSolver, sProject));
                        }
                        else
                        {
                            // With no arg, the marker is looked for inside run_path itself. With no
                            // marker on the root or the solver, run_path goes out unchanged.
                            sLaunchCmd = string.IsNullOrEmpty(sProjectMarkerSolver) ? strRunPath : strRunPath.Replace(sProjectMarkerSolver, sProject);
                        }

                        // The command is written without a trailing newline.
                        File.WriteAllText(sFileName, sLaunchCmd);

                    }
                }
            }
            catch (Exception ex)
            {
                // Launch files written before the failure are left in place.
                WriteErrMsg("Error: " + ex.Message);
                WriteStatusCode(1); //Error
                return;
            }

            WriteErrMsg("No error");
            WriteStatusCode(0); //Success
        }

        public static void WriteErrMsg(string sErrMsg)
        {
            using (StreamWriter outputFile = new StreamWriter(_sLogFileNameModule, false, Encoding.Default))
            {
                outputFile.WriteLine(sErrMsg);
                outputFile.Close();
            }
        }

        public static void WriteStatusCode(int iStatusCode)
        {
            using (StreamWriter outputFile = new StreamWriter(_sStatusFileName, false, Encoding.Default))
            {
                outputFile.WriteLine(iStatusCode.ToString());
                outputFile.Close();
            }
        }

        /// <summary>
        /// The unchecked cast wraps values above `int.MaxValue`, for example 4294967295 is written
        /// as -1.
        /// </summary>
        public static void WriteStatusCode(uint uiStatusCode)
        {
            WriteStatusCode((int)uiStatusCode);
        }
    }
}
