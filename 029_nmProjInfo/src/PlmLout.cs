/*
 * Loads a JSON description of a project into plain objects using Newtonsoft.Json. The JSON text is
 * parsed as an object and mapped by member name onto PlmLout, with its project, calculation,
 * settings, parameters and document lists. Project, parameter and document entries share one set
 * of identity fields through a common base class. Document files can then resolve a usable
 * filesystem path from the stored path fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace nmProjInfo
{
    public class PlmLout
    {
        public string Name;
        public string Type;

        /// <summary>
        /// JObject.Parse needs a JSON object at the top level, so array or malformed text throws
        /// before any mapping happens.
        /// </summary>
        public static PlmLout FromString(string json)
        {
            return JObject.Parse(json).ToObject<PlmLout>();
        }

        public static PlmLout FromFile(string path)
        {
            // The file is decoded as UTF-8 and then goes through the same parse-and-map steps as
            // FromString.
            var text = File.ReadAllText(path, Encoding.UTF8);
            return JObject.Parse(text).ToObject<PlmLout>();
        }

        public ProjectInfo Project = new ProjectInfo();
        public CalculationInfo Calculation = new CalculationInfo();
        public List<Setting> Settings = new List<Setting>();
        public List<Param> Objects = new List<Param>();
        public List<Document> Documents = new List<Document>();
        public List<ProjectDocument> ProjectDocuments = new List<ProjectDocument>();

        /// <summary>
        /// Identity fields shared by the parameter, project, calculation and document entries.
        /// </summary>
        public class ElemInfo
        {
            public int ID;
            public string Key;
            public string State;
            public string Type;
            public string Url;
            public string Version;
            public string Name;
            public string LinkName;
        }

        public class Param : ElemInfo
        {
            public Data Value;
            public class Data
            {
                /// <summary>
                /// Members typed object take whatever JSON value the input holds there, so callers
                /// must check the runtime type before using it.
                /// </summary>
                public object CheckedAtrs;
                public object MaxValue;
                public string MeasureDisignation;
                public string MeasureID;
                public object Negative;
                public object Positive;
                public string TypeName;
                public object Value;
            }
        }

        public class ProjectInfo : ElemInfo
        {
            public string Value;
        }

        public class CalculationInfo : ElemInfo
        {
            public string Value;
        }

        public class Setting
        {
            public string Name;
            public string Value;
        }

        public class Document : ElemInfo
        {
            public List<File> Files = new List<File>();

            public class File
            {
                public string IdVersion;
                public string FileName;
                public string FilePath;

                public string WorkDir;
                public string FullPath;
                /// <summary>
                /// Tries the sources in order: a non-blank FullPath, then a rooted FilePath, then
                /// FilePath combined with WorkDir.
                /// </summary>
                public string GetFullPathAnyway()
                {
                    try
                    {
                        if (!String.IsNullOrWhiteSpace(FullPath)) return FullPath;
                        if (Path.IsPathRooted(FilePath)) return FilePath;
                        // For example, WorkDir "C:\w" and FilePath "a\b.txt" give "C:\w\a\b.txt".
                        return Path.Combine(WorkDir, FilePath);
                    }
                    catch (Exception)
                    {
                        // Any failure while building the path is reported with all four path
                        // fields shown, so the bad input can be found.
                        throw new Exception(
                            $"Невозможно получить путь по описанию поля File:\r\n"
                            + $"   {nameof(FileName)}=\"{FileName}\"\r\n"
                            + $"   {nameof(FilePath)}=\"{FilePath}\"\r\n"
                            + $"   {nameof(WorkDir)}=\"{WorkDir}\"\r\n"
                            + $"   {nameof(FullPath)}=\"{FullPath}\"\r\n;"
                        );
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the Document shape but is a separate type, used only by the ProjectDocuments list.
        /// </summary>
        public class ProjectDocument : Document { }
    }
}
