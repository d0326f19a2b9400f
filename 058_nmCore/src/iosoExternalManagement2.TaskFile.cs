// The task file of the external management (iosoExternalManagement2), as the main window uses it
// (034 frmMain, 011 dlgExternalManagementExportSettings): Load fills the settings of
// lornetroExternalManagement from a task file, Save writes them (and the project) to one, PrepareToStart
// tells whether a loaded task is to be started, CreateParamIndexesMap maps the columns of the data rows
// that a Data command brings to the parameters of the project.
// The task file is XML: <ExternalManagementTask> with one element per setting, named as the setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using nmProjInfo;
using nmShared;

namespace nmCore
{
    public partial class iosoExternalManagement2
    {
        const string csRoot = "ExternalManagementTask";

        static readonly string[] csSettings =
        {
            "Project", "TaskFileDirectoryIsCurrent", "Autorun", "ComputationMode", "SelectedStartMode", "WaitingMode",
            "SaveOnStop", "ExitOnStop", "Visible", "WorkPath", "InitDataFile", "CommandFile", "MutexName",
            "ReportFileCurrent", "ReportFileCurrentProtocol", "ReportFileCurrentPareto",
            "ReportFileResult", "ReportFileResultProtocol", "ReportFileResultPareto",
            "ResultParetoSelectorType", "ParetoContentType", "ReportFileRecordingDirection"
        };

        /// <summary>
        /// Reads a task file into the settings. CurrentDirectory becomes the task file's folder when the task
        /// says so (TaskFileDirectoryIsCurrent), else the process's current directory.
        /// </summary>
        public static bool Load(string taskFilePath, out string errorText)
        {
            errorText = null;
            try
            {
                XDocument doc = XDocument.Load(taskFilePath);
                if (doc.Root == null || doc.Root.Name.LocalName != csRoot)
                    throw new FormatException("The root element must be <" + csRoot + ">.");
                foreach (XElement el in doc.Root.Elements())
                {
                    var field = typeof(lornetroExternalManagement).GetField(el.Name.LocalName);
                    if (field == null || !csSettings.Contains(field.Name))
                        throw new FormatException("Unknown setting <" + el.Name.LocalName + ">.");
                    field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, el.Value, true)
                        : field.FieldType == typeof(bool) ? (object)bool.Parse(el.Value) : el.Value);
                }
                SourceFile = taskFilePath;
                CurrentDirectory = TaskFileDirectoryIsCurrent ? Path.GetDirectoryName(Path.GetFullPath(taskFilePath))
                    : Directory.GetCurrentDirectory();
                Prepared = true;
                return true;
            }
            catch (Exception ex)
            {
                errorText = taskFilePath + ":\r\n" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes the settings to a task file. The active project is exported beside it as XML (its tasks
        /// with exportOptimizationSettings, its model connections with exportModelsSettings), and the task
        /// names that copy as its project.
        /// </summary>
        public static void Save(string taskFilePath, bool exportOptimizationSettings, bool exportModelsSettings)
        {
            nmProjInfoCls proj = nmProjInfoCls.ActiveProject;
            if (proj != null)
            {
                var flags = nmProjInfoCls.XmlStorageFlags.Project | nmProjInfoCls.XmlStorageFlags.ParamStudies
                    | nmProjInfoCls.XmlStorageFlags.Protocols | nmProjInfoCls.XmlStorageFlags.GUI;
                if (exportOptimizationSettings)
                    flags |= nmProjInfoCls.XmlStorageFlags.Tasks | nmProjInfoCls.XmlStorageFlags.Filters;
                if (exportModelsSettings)
                    flags |= nmProjInfoCls.XmlStorageFlags.Connections;
                string projPath = proj.SaveToXmlFile(Path.ChangeExtension(taskFilePath, ".pxml"), flags);
                Project = TaskFileDirectoryIsCurrent ? Path.GetFileName(projPath) : projPath;
            }
            var root = new XElement(csRoot);
            foreach (string name in csSettings)
            {
                object value = typeof(lornetroExternalManagement).GetField(name).GetValue(null);
                if (value != null)
                    root.Add(new XElement(name, value.ToString()));
            }
            new XDocument(root).Save(taskFilePath);
        }

        /// <summary>A task loaded and not yet started is to be started now: true once, then false.</summary>
        public static bool PrepareToStart()
        {
            if (!Started || !Prepared)
                return false;
            Prepared = false;
            return true;
        }

        /// <summary>
        /// The parameter index of each column of the data rows, by the header line of the initial data file
        /// (the string IDs that ReportFileProtocolMapSave writes); null without such a file.
        /// </summary>
        public static List<int> CreateParamIndexesMap()
        {
            nmProjInfoCls proj = nmProjInfoCls.ActiveProject;
            string fileName = InitDataFile;
            if (proj == null || string.IsNullOrEmpty(fileName))
                return null;
            if (!Path.IsPathRooted(fileName))
                fileName = Path.Combine(!string.IsNullOrEmpty(WorkPath) ? WorkPath : CurrentDirectory ?? "", fileName);
            if (!File.Exists(fileName))
                return null;
            string header = File.ReadLines(fileName).FirstOrDefault();
            if (string.IsNullOrWhiteSpace(header))
                return null;
            List<string> ids = proj.GetParamsToProtocolMap().Select(p => proj.GetStringID(p)).ToList();
            return header.Split(new[] { ';', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(id => ids.IndexOf(id.Trim())).ToList();
        }
    }
}
