/*
 * Holds fixed GUID keys for model types, plus the description of files to deploy with a model and
 * of where to deploy them. nmDeploymentFile and nmModelDeploymentFilesInfo each write and read
 * their own XML. The container writes a "type" attribute and a "files" element, then has each file
 * write itself inside it. File paths are written relative and read back as full paths through
 * nmModelInfo, as elsewhere in this namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using iosoLog;
using nmOptimizerLib;
using nmShared;

namespace nmProjInfo
{
    /// <summary>
    /// Each public static Guid identifies one model type. The fields are static and not readonly,
    /// so any code can reassign them. The constructor does nothing.
    /// </summary>
    [Serializable]
    public class nmModelTypeGuides
    {
        public nmModelTypeGuides() { }

        public static Guid standartModel = new Guid("0F5EFFF5-D8BC-4bdb-845D-217BAA6F08B9");
        public static Guid solidworksModel = new Guid("836D1A9B-3593-4600-96F7-DBB2844125F8");
        public static Guid mcrsftExcelModel = new Guid("04685359-A647-48bf-BC0E-F28C2C2A97D4");
        public static Guid flowVisionModel = new Guid("EA83EDA9-0596-456c-9682-0768683601F0");
        public static Guid solidworks2010Model = new Guid("C376D44B-74FF-4521-807D-C9C49D281B5B");
        public static Guid ANSYSModelW32 = new Guid("F89F6EF3-B157-4BA1-9622-E03339D1BA13");
        public static Guid ANSYSModelW64 = new Guid("F89F6EF3-B157-4BA1-9622-E03329D1BA43");
        public static Guid ANSYSModelL32 = new Guid("F89F6EF3-B157-4BA1-9622-E03339D1BB13");
        public static Guid ANSYSModelL64 = new Guid("F89F6EF3-B157-4BA1-9622-E03329D1BB43");
        public static Guid Flow3DModel = new Guid("A136CF97-708E-4952-A1A2-D3B5F318B779");
        public static Guid solidworks2012Model = new Guid("C376D44B-74FF-4521-807D-C9C42D28135B");
        public static Guid solidworks2013Model = new Guid("C376D43B-73FF-4521-802D-C9C12D28135B");
        public static Guid creo2Model = new Guid("86D3F0AF-A703-4C44-8C22-44E61F6548B5");
        public static Guid MathcadModel = new Guid("96D667F3-41FE-4D4F-9156-D39C75103D2A");
        public static Guid solidworks2014Model = new Guid("BF7CDF24-58C5-41F0-950E-22359A46D67D");
        public static Guid solidworks2015Model = new Guid("F2E2D3F2-ACBE-4CAA-B421-0A8519983BDB");
        public static Guid solidworks2016Model = new Guid("F2E2D3F2-ACBE-4CAA-A421-0A8519383BDB");
        public static Guid MATLABModel = new Guid("8AC14A1D-AD1E-4D18-8E6F-27398376F65C");
        public static Guid MATLABSetupModule = new Guid("901E6F3F-D012-43A1-81B0-303F8EB106BC");
        public static Guid Loop = new Guid("FAF38829-9244-4BDC-9AEC-9442C3563AF4");
        public static Guid solidworks2017Model = new Guid("F2E2D3F2-ACCE-4CA1-A421-0A8519383BDB");
        public static Guid SiemensNXModel = new Guid("54EFC4EE-9240-42D6-8667-C53A0BB90C45");
        /// <summary>
        /// Guid(string) accepts the braced form as well, so these parse the same way as the
        /// unbraced values above.
        /// </summary>
        public static Guid solidworks2018Model = new Guid("{4636500E-884E-4430-A493-D775FAD61983}");
        public static Guid solidworks2019Model = new Guid("{8CB77C6D-90F7-4609-B89C-45C8476FF535}");
        public static Guid KOMPAS3DModel = new Guid("DFAC4739-EF72-43A0-BF58-D3FE78677375");
        public static Guid IronPYTHONModel = new Guid("880B061B-12B2-4ABB-B649-119F70FC3F66");
        public static Guid bashModel = new Guid("34AC0E1A-2337-46E6-826F-54A3AC79B295");
        public static Guid PYTHONModel = new Guid("48341832-FB38-498D-A1AB-AABAA125FF0C");
        public static Guid solidworks2023Model = new Guid("{2F013019-6769-461D-B28D-CBE622556EBF}");
        public static Guid ConnectionAPIModel = new Guid("86EBB626-9174-48DA-81EA-649344B37024");
        public static Guid solidworks2025Model = new Guid("{75305F0A-9F48-4874-8020-C77BF539D759}");
    }

    /**/
    [Serializable]
    public class nmDeploymentFile
    {
        public nmFileDeploymentType FileType;
        public string FileSrcPath;
        public const string DefaultXmlName = "file";

        /// <summary>
        /// An enum in an XAttribute is written by its name, which FromXml parses back. A null path
        /// is written as "", and any other path is written relative.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            XElement xnd = new XElement(name);
            xnd.Add(new XAttribute("type", FileType));
            xnd.Add(new XAttribute("path", FileSrcPath == null ? "" : nmModelInfo.GetRelativePath(this.FileSrcPath)));
            if (xndParent != null)
            {
                xndParent.Add(xnd);
            }

            return xnd;
        }

        public nmDeploymentFile FromXml(XElement xnd)
        {
            // The type is written as the enum name and read back by parsing that name,
            // which also accepts a numeric value.
            nmFileDeploymentType fileType;
            // If the attribute is missing or does not parse, FileType keeps its current value.
            if (Enum.TryParse(xnd.GetAttributeString("type", ""), out fileType))
            {
                FileType = fileType;
            }
            // A missing path keeps the current value; a non-empty one is turned into a full path.
            FileSrcPath = xnd.GetAttributeString("path", FileSrcPath);
            if (!string.IsNullOrEmpty(FileSrcPath))
            {
                FileSrcPath = nmModelInfo.GetFullPath(FileSrcPath);
            }

            return this;
        }
    }

    [Serializable]
    public class nmDeploymentDestinationInfo
    {
        public string IP;
        public int Port; // can be set for example equals -1 => take in account only ip address to deploy files to remote computer
        /// <summary>
        /// Connection details, kept next to the address and port.
        /// </summary>
        public IConnectionInfo conn;

        public nmDeploymentDestinationInfo() { }
    }

    [Serializable]
    public class nmModelDeploymentFilesInfo
    {
        public nmProjectFilesDeploymentType ProjectFilesDeplType;
        /// <summary>
        /// The files to deploy, written in list order under the "files" element.
        /// </summary>
        public List<nmDeploymentFile> DedploymentFiles = new List<nmDeploymentFile>();
        public const string DefaultXmlName = "deployment";

        /// <summary>
        /// The copy gets its own list, but the list holds the same nmDeploymentFile objects,
        /// because copying an array of a class type copies references.
        /// </summary>
        public nmModelDeploymentFilesInfo CreateCopy()
        {
            nmModelDeploymentFilesInfo nmfu = new nmModelDeploymentFilesInfo();
            nmfu.ProjectFilesDeplType = this.ProjectFilesDeplType;
            {
                var destFiles = new nmDeploymentFile[this.DedploymentFiles.Count];
                this.DedploymentFiles.CopyTo(destFiles);
                nmfu.DedploymentFiles.AddRange(destFiles);
            }
            return nmfu;
        }

        /// <summary>
        /// The "files" element is always written, even when the list is empty, so FromXml then
        /// clears the list on reading.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            XElement xnd = new XElement(name);

            xnd.Add(new XAttribute("type", ProjectFilesDeplType));
            XElement xndFiles = new XElement("files");
            xnd.Add(xndFiles);
            foreach (var item in DedploymentFiles)
            {
                item.ToXml(xndFiles, nmDeploymentFile.DefaultXmlName);
            }

            if (xndParent != null)
            {
                xndParent.Add(xnd);
            }
            return xnd;

        }

        /// <summary>
        /// A null element returns null and changes nothing. If "type" does not parse, the current
        /// deployment type is kept.
        /// </summary>
        public nmModelDeploymentFilesInfo FromXml(XElement xnd)
        {
            if (xnd == null)
            {
                return null;
            }

            nmProjectFilesDeploymentType deplType;
            if (Enum.TryParse(xnd.GetAttributeString("type", ""), out deplType))
            {
                ProjectFilesDeplType = deplType;
            }

            XElement xndFiles = xnd.Element("files");
            // The list is replaced only when a "files" element is present; without it, the
            // existing deployment files are kept.
            if (xndFiles != null)
            {
                DedploymentFiles.Clear();
                var xndCln = xndFiles.Elements(nmDeploymentFile.DefaultXmlName);
                if (xndCln != null)
                {
                    foreach (var item in xndCln)
                    {
                        DedploymentFiles.Add(new nmDeploymentFile().FromXml(item));
                    }
                }

            }
            return this;
        }
    }
}
