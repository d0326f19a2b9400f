using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace nmShared
{
    /// <summary>
    /// External management: the program runs a task given by a task file (loaded by
    /// nmProjInfo.lornetroExternalManagement2), takes commands from the command file, waits for them
    /// when told to, and writes its messages, protocol and Pareto rows to the report files.
    /// The settings are process-wide.
    /// </summary>
    public class lornetroExternalManagement
    {
        public enum Modes { Optimization, Server }

        public enum ComputationModes { Batch, Parametric, Validator }

        public enum StartModes { None }

        public enum WaitingModes { None, WaitForData, UseEvent, AppendProtocerPoint, V278SerialPortWait, DoNotWaitForCommands }

        public enum ResultParetoSelectorTypes { }

        public enum ParetoContentTypes { All, OnlyValuableParams }

        public enum ReportFileRecordingDirections { SeriallyToTheEnd }

        public enum ApplicationStates
        {
            asNormal, asInitializedAndProjectNotCreated, asInitializedAndProjectCreated, InLoad, Loaded,
            nmExtAppStateReport, nmExtAppStateSavingAsHTML, nmExtAppStateSavingAsRTF, Exiting, Closed, Destoyed
        }

        public const ApplicationStates nmExtAppStateReport = ApplicationStates.nmExtAppStateReport;
        public const ApplicationStates nmExtAppStateSavingAsHTML = ApplicationStates.nmExtAppStateSavingAsHTML;
        public const ApplicationStates nmExtAppStateSavingAsRTF = ApplicationStates.nmExtAppStateSavingAsRTF;

        public enum MessageCodes
        {
            Ok, Success, Information, Error, Aborted, Break, ProgramTermination, ProjectLoadFail, mcUnhandledException,
            ModelCalcInterrupted, ParamCalcCompleted, ErrorParamNotFound,
            OptimizerStatus_IterationCount, OptimizerStatus_TimeCalc, OptimizerStatus_Deviation,
            OptimizerStatus_Degeneration, OptimizerStatus_Atom, OptimizerStatus_ProtectionError
        }

        public enum Commands { Load, Data, Stop, Shutdown, Visibility, CancelWaiting }

        /// <summary>One command of the command file: its kind and its parameters (names in lower case).</summary>
        public class CommandInfo
        {
            public enum DataSourceTypes { Text, File }

            public enum DataFormats { Tsv }

            public Commands Command;
            public Dictionary<string, object> Parameters = new Dictionary<string, object>();
        }

        public class MessageInfo
        {
            public MessageCodes Code;
            public string Message;

            public MessageInfo(MessageCodes code, string message)
            {
                Code = code;
                Message = message;
            }
        }

        public static bool Started;
        public static bool Visible = true;
        public static bool Prepared;
        public static Modes Mode;
        public static ApplicationStates ApplicationState;
        public static MessageInfo LastMessage;

        public static string XsdPath;
        public static string SourceFile;
        public static string Project;
        public static string CurrentDirectory;
        public static string WorkPath;
        public static string MutexName;
        public static bool TaskFileDirectoryIsCurrent;
        public static bool Autorun;
        public static ComputationModes ComputationMode;
        public static StartModes SelectedStartMode;
        public static WaitingModes WaitingMode;
        public static bool SaveOnStop;
        public static bool ExitOnStop;
        public static string InitDataFile;
        public static string CommandFile;
        public static string ReportFileCurrent;
        public static string ReportFileCurrentProtocol;
        public static string ReportFileCurrentPareto;
        public static string ReportFileResult;
        public static string ReportFileResultProtocol;
        public static string ReportFileResultPareto;
        public static ResultParetoSelectorTypes ResultParetoSelectorType;
        public static ParetoContentTypes ParetoContentType;
        public static ReportFileRecordingDirections ReportFileRecordingDirection;

        public static bool IsApplicationExiting
        {
            get
            {
                return ApplicationState == ApplicationStates.Exiting || ApplicationState == ApplicationStates.Closed
                    || ApplicationState == ApplicationStates.Destoyed;
            }
        }

        #region Reports
        static readonly object _reportSync = new object();

        /// <summary>A file name of the task is relative to the work path (else to basePath, then the current directory).</summary>
        static string ResolvePath(string fileName, string basePath = null)
        {
            if (string.IsNullOrEmpty(fileName) || Path.IsPathRooted(fileName))
                return fileName;
            string dir = !string.IsNullOrEmpty(WorkPath) ? WorkPath : !string.IsNullOrEmpty(basePath) ? basePath : CurrentDirectory;
            return string.IsNullOrEmpty(dir) ? fileName : Path.Combine(dir, fileName);
        }

        static void AppendLine(string fileName, string line)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            lock (_reportSync)
            {
                try
                {
                    File.AppendAllText(fileName, line + "\r\n");
                }
                catch (Exception ex)
                {
                    SharedLog.AddToLog("lornetroExternalManagement. Report file: " + fileName, ex, false);
                }
            }
        }

        /// <summary>Writes a message to the current report: time, code number, code and text, tab separated.</summary>
        public static void ReportCurrentAppend(MessageCodes code, string message)
        {
            LastMessage = new MessageInfo(code, message);
            AppendLine(ResolvePath(ReportFileCurrent),
                string.Join("\t", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"), ((int)code).ToString(), code.ToString(), message));
        }

        public static void ReportProtocolCurrentAppend(string csvRow, int callIndex, string basePath)
        {
            AppendLine(ResolvePath(ReportFileCurrentProtocol, basePath), csvRow);
        }

        public static void ReportParetoCurrentAppend(string csvRow)
        {
            AppendLine(ResolvePath(ReportFileCurrentPareto), csvRow);
        }

        public static void EventAppend_ModelStarted(string modelName)
        {
            AppendLine(ResolvePath(ReportFileCurrent), string.Join("\t", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"), "ModelStarted", modelName));
        }

        public static void EventAppend_ModelFinished(string modelName)
        {
            AppendLine(ResolvePath(ReportFileCurrent), string.Join("\t", DateTime.Now.ToString("yyyy.MM.dd HH:mm:ss"), "ModelFinished", modelName));
        }
        #endregion

        #region Commands and waiting
        static volatile bool _waiting;

        /// <summary>
        /// Reads and takes the commands of the command file: an XML file of &lt;Command type="..." name="value" .../&gt;
        /// elements, whose other attributes are the parameters. No file gives no commands; a file that
        /// can't be read gives null and the error text.
        /// </summary>
        public static CommandInfo[] GetCommands(out string sError)
        {
            sError = null;
            string fileName = ResolvePath(CommandFile);
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return new CommandInfo[0];
            try
            {
                XDocument doc = XDocument.Load(fileName);
                var result = new List<CommandInfo>();
                foreach (XElement el in doc.Root.Elements("Command"))
                {
                    var command = new CommandInfo { Command = (Commands)Enum.Parse(typeof(Commands), (string)el.Attribute("type"), true) };
                    foreach (XAttribute att in el.Attributes().Where(a => a.Name.LocalName != "type"))
                        command.Parameters[att.Name.LocalName.ToLower()] = att.Value;
                    result.Add(command);
                }
                File.Delete(fileName);
                return result.ToArray();
            }
            catch (Exception ex)
            {
                sError = fileName + ":\r\n" + ex.Message;
                return null;
            }
        }

        /// <summary>Waits, keeping the window alive, until StopWaiting is called or the application exits.</summary>
        public static void Wait(WaitingModes mode)
        {
            _waiting = true;
            while (_waiting && !IsApplicationExiting)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        public static void StopWaiting()
        {
            _waiting = false;
        }
        #endregion

        #region Paths
        /// <summary>The common leading folders of two paths ("" when they share none).</summary>
        public static string IntersectPath(string path1, string path2)
        {
            char[] separators = { '\\', '/' };
            string[] parts1 = path1.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            string[] parts2 = path2.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            int n = 0;
            while (n < parts1.Length && n < parts2.Length && string.Equals(parts1[n], parts2[n], StringComparison.OrdinalIgnoreCase))
                n++;
            if (n == 0)
                return "";
            string result = string.Join(Path.DirectorySeparatorChar.ToString(), parts1.Take(n));
            return path1.StartsWith("\\\\") ? "\\\\" + result : path1.StartsWith("/") ? "/" + result : result;
        }

        /// <summary>
        /// Copies the files of a folder and of its sub-folders. isNeedCopyRoot puts the folder itself
        /// inside dstPath; fileFilter ("*.dat;*.txt") limits the files copied.
        /// </summary>
        public static void CopyDirectoryRecursively(string srcPath, string dstPath, bool overwriteFiles = false, bool isNeedCopyRoot = false, string fileFilter = null)
        {
            if (isNeedCopyRoot)
                dstPath = Path.Combine(dstPath, new DirectoryInfo(srcPath).Name);
            nmPath.DirectoryCreate(dstPath);
            string[] patterns = string.IsNullOrEmpty(fileFilter) ? new[] { "*" } : fileFilter.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string file in patterns.SelectMany(p => Directory.GetFiles(srcPath, p.Trim())).Distinct())
                nmPath.FileCopy(file, Path.Combine(dstPath, Path.GetFileName(file)), overwriteFiles);
            foreach (string dir in Directory.GetDirectories(srcPath))
                CopyDirectoryRecursively(dir, Path.Combine(dstPath, Path.GetFileName(dir)), overwriteFiles, false, fileFilter);
        }

        /// <summary>
        /// Moves a folder. Where the move itself is impossible (another volume), copyOnFail copies the
        /// folder and deletes the source instead.
        /// </summary>
        public static void MoveDirectory(string srcPath, string dstPath, bool copyOnFail)
        {
            try
            {
                nmPath.DirectoryMove(srcPath, dstPath);
            }
            catch (Exception)
            {
                if (!copyOnFail)
                    throw;
                CopyDirectoryRecursively(srcPath, dstPath, true);
                nmPath.DirectoryDelete(srcPath, true);
            }
        }
        #endregion
    }

    /// <summary>The same external management, reached under the ioso name.</summary>
    public class iosoExternalManagement : lornetroExternalManagement
    {
    }
}
