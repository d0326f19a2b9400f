/*
 * Defines a plain object tree of parameters and documents with fixed default strings. The root
 * holds parameter objects, each with an ID, a key and a value with its type name, and documents
 * whose files record name, path, working directory and full path. Only field defaults are set;
 * nothing here has logic.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace nmProjInfo
{
    public class PlmLoin
    {
        public class Data
        {
            public string Value;
            public string TypeName = "Номинал";
        }

        public class Param
        {
            public int ID;
            public string Key;
            public Data Value = new Data();
        }

        public class Document
        {
            public class File
            {
                public string FileName = "";
                public string FilePath = "";
                public string WorkDir = "";
                public string FullPath = "";
            }

            public int ID;
            public string Name;
            public string Type = "Данные расчетной модели";
            public string LinkName = "Выдает";
            public List<File> Files = new List<File>();
        }

        /// <summary>
        /// Adds nothing to Document; it only gives the ProjectDocuments list its own element type.
        /// </summary>
        public class ProjectDocument : Document
        {
        }

        public string Name = "PLM in file";
        public string Type = "array";
        public List<Param> Objects = new List<Param>();
        public List<Document> Documents = new List<Document>();
        public List<ProjectDocument> ProjectDocuments = new List<ProjectDocument>();
    }

}
