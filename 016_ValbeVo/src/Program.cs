/*
 * Turns a project description file into a command script for the solver. The .desc path comes from
 * an /INSTL= or -INSTL= argument, its XML root must be a project element, and each solver child
 * yields a _strt.cmd file beside the .desc. The outcome is reported through two files in the
 * startup folder: a one-line message in logIntModule.dat and a status code in status.dat, which is
 * 0 on success and 1 on any failure.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace ValbeVo
{
    class Program
    {
        private const string PROJECT_TAG = "project";
        private const string SOFTWARE_TAG = "software";
        private const string PREPOST_TAG = "prepostprocessor";
        private const string SOLVER_TAG = "solver";
        private const string CLEANER_TAG = "cleaner";
        static void Main(string[] args)
        {
            // Removing the log first means a run that stops before writing leaves no old message
            // behind.
            File.Delete(_sLogFileNameModule);
            string[] aArgs = Environment.GetCommandLineArgs();
            string sArgDsc = "";
            // Switch matching ignores case and the first matching argument wins; the value is
            // everything after the first '=', so "/instl=C:\w\job.desc" gives "C:\w\job.desc".
            // With no such argument the path stays empty and fails the existence check below.
            foreach (string sArg in aArgs)
            {
                string sArgUC = sArg.ToUpper();
                if (-1 != sArgUC.LastIndexOf("/INSTL=") || -1 != sArgUC.LastIndexOf("-INSTL="))
                {
                    sArgDsc = sArg.Substring(sArg.IndexOf('=') + 1);
                    break;
                }
            }
            if (!File.Exists(sArgDsc))
            {
                WriteErrMsg("Error: desc not found");
                WriteStatusCode(1);
                return;
            }
            else
            {
                // The extension test is case-sensitive, so "job.DESC" is rejected with the same
                // message as a missing file.
                if (Path.GetExtension(sArgDsc) != ".desc")
                {
                    WriteErrMsg("Error: desc not found");
                    WriteStatusCode(1);
                    return;
                }
            }

            try
            {
                XDocument xDoc = XDocument.Parse(System.IO.File.ReadAllText(sArgDsc));
                if (xDoc.Root.Name != PROJECT_TAG)
                {
                    throw new Exception("Desc file format error");
                }
                // A missing file or run_path attribute throws a NullReferenceException, which the
                // catch below turns into an error message and status 1.
                string sProjName = xDoc.Root.Attribute("file").Value;

                string sProjMarker = "";
                if (xDoc.Root.Attribute("marker") != null && !String.IsNullOrEmpty(xDoc.Root.Attribute("marker").Value))
                {
                    sProjMarker = xDoc.Root.Attribute("marker").Value;
                }
                //находим все узлы
                foreach (var item in xDoc.Root.Elements())
                {
                    if (item.Name == SOLVER_TAG)
                    {
                        string sRunPath = item.Attribute("run_path").Value;
                        // A solver's own project_marker overrides the root marker.
                        string sActiveProjMarker = sProjMarker;
                        if (item.Attribute("project_marker") != null && !String.IsNullOrEmpty(item.Attribute("project_marker").Value))
                        {
                            sActiveProjMarker = item.Attribute("project_marker").Value;
                        }

                        // The name depends only on the desc folder and the project file:
                        // "C:\w\job.desc" with file "model.prj" gives "C:\w\model_strt.cmd". With
                        // several solver elements, the last one's script is what remains.
                        string sRespFile = System.IO.Path.GetDirectoryName(sArgDsc) + @"\" + System.IO.Path.GetFileNameWithoutExtension(sProjName) + @"_strt.cmd";
                        if (System.IO.File.Exists(sRespFile))
                        {
                            System.IO.File.Delete(sRespFile);
                        }

                        string sStartStr = "";
                        // When arg is set, marker substitution is skipped and the script passes
                        // its own arguments on through %*. Otherwise run_path "solve.exe $M" with
                        // marker "$M" becomes "solve.exe model.prj".
                        if (item.Attribute("arg") != null && !String.IsNullOrEmpty(item.Attribute("arg").Value))
                        {
                            sStartStr = sRunPath + " %*";
                        }
                        else
                        {
                            // With no marker at either level, run_path goes out unchanged.
                            sStartStr = String.IsNullOrEmpty(sActiveProjMarker) ? sRunPath : sRunPath.Replace(sActiveProjMarker, sProjName);
                        }

                        System.IO.File.WriteAllText(sRespFile, sStartStr);
                        
                    }
                }
            }
            catch (Exception ex)
            {
                WriteErrMsg("Error: " + ex.Message);
                WriteStatusCode(1);
                return;
            }

            // Reached only when parsing and every script write succeeded.
            WriteErrMsg("No error");
            WriteStatusCode(0);
        }

        private static string _sLogFileNameModule = System.Windows.Forms.Application.StartupPath + @"\logIntModule.dat";
        private static string _sStatusFileName = System.Windows.Forms.Application.StartupPath + @"\status.dat";
        
        public static void WriteErrMsg(string sErrMsg)
        {
            // Append is false, so the log holds only the last message written.
            using (StreamWriter swApp = new StreamWriter(_sLogFileNameModule, false, Encoding.Default))
            {
                swApp.WriteLine(sErrMsg);
                swApp.Close();
            }
        }

        public static void WriteStatusCode(int iStatusCode)
        {
            using (StreamWriter swApp = new StreamWriter(_sStatusFileName, false, Encoding.Default))
            {
                swApp.WriteLine(((int)(iStatusCode)).ToString());
                swApp.Close();
            }
        }

        public static void WriteStatusCode(uint uiStatusCode)
        {
            // In the default unchecked context, values above int.MaxValue are written as negative
            // numbers.
            WriteStatusCode((int)uiStatusCode);
        }
    
    }
}
