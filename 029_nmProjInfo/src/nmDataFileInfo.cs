/*
 * Describes one data file of a project: its identity, path, encoding, format and template text,
 * plus its parameters, reference points, arrays and an optional linked transfer file. It is saved
 * either through ISerializable, which delegates to nmSerializeHelper, or through ToXml/FromXml. It
 * is duplicated with CreateCopy or CopyTo. The parsed template cache is built lazily from
 * FileTempate on the first read of LinesCash. Because it is rebuilt only while null, changing
 * FileTempate does not refresh a cache that already exists. IsCAD classifies the file by the
 * extension of LocalPath.
 */
using System;
using System.IO;
using System.Xml;
using System.Linq;
using nmShared;
using nmSharedConst;
using nmShared2;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Diagnostics;

namespace nmProjInfo
{
    /// <summary>
    /// Information about one file
    /// </summary>
    [Serializable, DebuggerDisplay("{Name} [ID: {ID}, RefID: {RefID}], RefName: {RefName}")]
	public class nmDataFileInfo : System.Runtime.Serialization.ISerializable
	{
        /// <summary>
        /// OK
        /// </summary>
        public UInt32 ID;

        /// <summary>
        /// OK
        /// </summary>
        public string Name;

        /// <summary>
        /// OK
        /// </summary>
        public string LocalPath;

        /// <summary>
        /// OK
        /// </summary>
		public string FileTempate; //serialized from cash by xml reader/writer

        /// <summary>
        /// OK
        /// </summary>
        public nmDataFileInfo nmdfiTransferFile = null;

        /// <summary>
        /// OK
        /// </summary>
        public Boolean bCopyFullFile = false;

        /// <summary>
        /// OK
        /// </summary>
        public nmFileEncoding Encoding = nmFileEncoding.utf_8;

        /// <summary>
        /// OK
        /// </summary>
        public nmDataFileFormat FileFormat = nmDataFileFormat.Text;

        #region Transient properties

        /// <summary>
        /// transfer file ref ID [transient]
        /// </summary>
        public UInt32 RefID
        {
            get
            {
                // Returns 0 when no transfer file is linked. FromXml also reads an id of 0 as "no
                // link".
                if (nmdfiTransferFile != null)
                    return nmdfiTransferFile.ID;
                return 0;
            }
        }

        /// <summary>
        /// transfer file ref name [transient]
        /// </summary>
        public string RefName
        {
            get
            {
                // Returns "" when there is no link. A placeholder made by FromXml has only its ID
                // set, so in that case this returns null.
                if (nmdfiTransferFile != null)
                    return nmdfiTransferFile.Name;
                return "";
            }
        }

        #endregion

        [NonSerialized]
        TemplateLinesCash _linesCash;
        /// <summary>
        /// cash of file template before all refpoints [transient]
        /// </summary>
        public TemplateLinesCash LinesCash
        {
            get
            {
                // The cache is built only when it is still null and a template exists. With an
                // empty template the getter returns null.
                if (_linesCash == null &&
                    !string.IsNullOrEmpty(FileTempate))
                {
                    nmProjInfoHelper.UpdateDataFileInfoLinesCash(this);
                }
                return _linesCash;
            }
            set
            {
                _linesCash = value;
            }
        }

        /// <summary>
        /// OK
        /// </summary>
        public Dictionary<UInt32, nmArrayInfo> Arrays = new Dictionary<uint, nmArrayInfo>();

        /// <summary>
        /// OK
        /// </summary>
        public nmFileParamInfoCln Params = new nmFileParamInfoCln();

        /// <summary>
        /// OK
        /// </summary>
        public nmRefPointCln RefPoints = new nmRefPointCln();

        /// <summary>
        /// html file contain import data [transient: Not Saved And Not Copied]
        /// </summary>
        [NonSerialized]
        public string FileDataPath = "";

        /// <summary>
        /// OK
        /// </summary>
        [NonSerialized]
        public bool bIsRPresent = false;

        /// <summary>
        /// OK
        /// </summary>
        [NonSerialized]
        public HashSet<UInt32> FileLoadedForModels = new HashSet<UInt32>();

        /// <summary>
        /// OK
        /// </summary>
        public Boolean bAllowZeroFileLen = false;

        #region Serialization

        private static string ProjDir
        {
            get { return nmProjInfoCls.ProjDir; }
        }

        public nmDataFileInfo() { }

        /// <summary>
        ///  Setializes
        /// </summary>
        protected nmDataFileInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : this()
        {
            // Restores the fields through nmSerializeHelper after the parameterless constructor
            // has run the field initializers.
            nmSerializeHelper.Deserialize(this, info, context, this as InmSerializeHelperSite);
        }

        /// <summary>
        /// Setializes
        /// </summary>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, this as InmSerializeHelperSite);
        }

        public virtual bool AfterOperation(nmSerializeDirection enuDirection, object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi, Exception e)
        {
            // Acts only while deserializing, and only after reading a field threw. Every path
            // returns false.
            if (nmSerializeDirection.Deserialize != enuDirection || e == null)
                return false;

            switch (fi.Name)
            {
                // Resets the failed field to its default so the object stays usable. For example,
                // a failed Arrays read leaves an empty dictionary.
                case "bAllowZeroFileLen":
                    this.bAllowZeroFileLen = false;
                    break;
                case "Arrays":
                    this.Arrays = new Dictionary<uint, nmArrayInfo>();
                    break;
                case "SafeFiles":
                    break;
            }

            return false;
        }

        #endregion Serialization

        #region Xml

        public const string DefaultXmlName = "file";

        #endregion Xml

        /// <summary>
        /// ParamToRefPointLinkExists. OK
        /// </summary>
        public bool ParamToRefPointLinkExists(UInt32 uiRefPointID)
        {
            // ID 0 is never counted as linked.
            if (uiRefPointID == 0)
                return false;

            foreach (nmFileParamInfo nmfpi in Params)
                if (uiRefPointID == nmfpi.RefPointID)
                    return true;

            // Arrays link to a reference point through StartingRefPointID, not through a
            // parameter.
            foreach (KeyValuePair<uint, nmArrayInfo> arr in Arrays)
                if (uiRefPointID == arr.Value.StartingRefPointID)
                    return true;

            return false;
        }

        /// <summary>
        /// ParamToRefPointLinkExists. OK
        /// </summary>
        public bool ParamToRefPointLinkExists()
        {
            // True when any reference point of this file is used by a parameter or an array.
            foreach (nmRefPoint nmrp in RefPoints)
                if (ParamToRefPointLinkExists(nmrp.ID))
                    return true;

            return false;
        }

        /// <summary>
        /// create copy.
        /// </summary>
        public nmDataFileInfo CreateCopy()
        {
            // Params, RefPoints and Arrays are deep-copied through their CreateCopy methods.
            // nmdfiTransferFile stays a shared reference to the same linked object.
            nmDataFileInfo obj = new nmDataFileInfo();

            obj.ID = this.ID;
            obj.Name = this.Name;
            obj.LocalPath = this.LocalPath;
            obj.FileTempate = this.FileTempate;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(obj);
            obj.nmdfiTransferFile = this.nmdfiTransferFile;
            obj.bCopyFullFile = this.bCopyFullFile;
            obj.Params = this.Params.CreateCopy();
            obj.RefPoints = this.RefPoints.CreateCopy();
            obj.Encoding = this.Encoding;
            // The copy is left with no cache, so its first read of LinesCash builds one from the
            // copied FileTempate.
            obj.LinesCash = null;
            obj.bIsRPresent = this.bIsRPresent;
            obj.FileDataPath = this.FileDataPath;
            obj.FileLoadedForModels = new HashSet<uint>();
            // A null set in the source stays null in the copy. Otherwise the copy gets its own set
            // with the same model IDs, so later changes to one set do not affect the other.
            if (this.FileLoadedForModels == null)
            {
                obj.FileLoadedForModels = null;
            }
            else {
                foreach (UInt32 f in this.FileLoadedForModels)
                    obj.FileLoadedForModels.Add(f);
            }
            obj.FileFormat = this.FileFormat;
            obj.bAllowZeroFileLen = this.bAllowZeroFileLen;

            // obj.Arrays starts empty from its field initializer, so each key is added once
            // without a duplicate-key error.
            foreach (KeyValuePair<UInt32, nmArrayInfo> arr in this.Arrays)
                obj.Arrays.Add(arr.Key, arr.Value.CreateCopy());

            return obj;
        }

        /// <summary>
        /// Copy, ignore events
        /// </summary>
        public static void CopyTo(nmDataFileInfo nmfiFrom, nmDataFileInfo nmfiTo)
        {
            // Unlike CreateCopy, this shares the source's LinesCash object and does not touch the
            // target's Arrays.
            nmfiTo.ID = nmfiFrom.ID;
            nmfiTo.Name = nmfiFrom.Name;
            nmfiTo.LocalPath = nmfiFrom.LocalPath;
            nmfiTo.FileTempate = nmfiFrom.FileTempate;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmfiTo);
            nmfiTo.nmdfiTransferFile = nmfiFrom.nmdfiTransferFile;
            nmfiTo.bCopyFullFile = nmfiFrom.bCopyFullFile;
            nmfiTo.Params = nmfiFrom.Params.CreateCopy();
            nmfiTo.RefPoints = nmfiFrom.RefPoints.CreateCopy();
            nmfiTo.Encoding = nmfiFrom.Encoding;
            // Reading the source's LinesCash may build its cache first, and the target then holds
            // that same object.
            nmfiTo.LinesCash = nmfiFrom.LinesCash;
            nmfiTo.bIsRPresent = nmfiFrom.bIsRPresent;
            nmfiTo.FileDataPath = nmfiFrom.FileDataPath;
            nmfiTo.FileLoadedForModels = new HashSet<uint>();
            if (nmfiFrom.FileLoadedForModels == null)
            {
                nmfiTo.FileLoadedForModels = null;
            }
            else {
                foreach (UInt32 f in nmfiFrom.FileLoadedForModels)
                    nmfiTo.FileLoadedForModels.Add(f);
            }
            nmfiTo.FileFormat = nmfiFrom.FileFormat;
            nmfiTo.bAllowZeroFileLen = nmfiFrom.bAllowZeroFileLen;
        }

        /// <summary>
        /// Copy, ignore events
        /// </summary>
        public void CopyTo(nmDataFileInfo nmfi)
        {
            CopyTo(this, nmfi);
        }

        public XElement ToXml(
            XElement xndParent = null, 
            bool dropTransfers = true,
            bool dropFileTemplates = true,
            string name = DefaultXmlName)
        {
            // Writes id, name, path, need_caching, encoding and format attributes, then params and
            // ref_points child elements.
            var xndSeria = new XElement(name);
            //ID
            xndSeria.Add(new XAttribute("id", this.ID));
            //Name
            xndSeria.Add(new XAttribute("name", Name));
            //LocalPath
            xndSeria.Add(new XAttribute("path", 
                string.IsNullOrEmpty(LocalPath) ? 
                "" :
                //virtual path should not be get relative
                (LocalPath.StartsWith("LoopInFile") || LocalPath.StartsWith("LoopInFile")) ? 
                LocalPath :
                nmModelInfo.GetRelativePath(LocalPath)));
            //CopyFullFile
            xndSeria.Add(new XAttribute("need_caching", bCopyFullFile));
            //Encoding
            xndSeria.Add(new XAttribute("encoding", (int)Encoding));
            //file format
            xndSeria.Add(new XAttribute("format", (int)FileFormat));
            //Transfer files id
            if (!dropTransfers)
                xndSeria.Add(new XAttribute("ref_id", nmdfiTransferFile == null ? 0 : nmdfiTransferFile.ID));
            //Template
            if (!dropFileTemplates)
                xndSeria.Add(new XElement("template", this.FileTempate));
            //Params
            Params.ToXml(xndSeria, dropTransfers, "params");
            //RefPoints
            RefPoints.ToXml(xndSeria, "ref_points");

            // Attaches the element to the parent when one is given and returns it either way.
            if (xndParent != null) xndParent.Add(xndSeria);
            return xndSeria;
        }

        /// <summary>
        /// from xml
        /// </summary>
        public nmDataFileInfo FromXml(XElement xnd)
        {
            //ID
            ID = xnd.GetAttributeUInt("id", ID);
            //Name
            Name = xnd.GetAttributeString("name", Name);
            //LocalPath
            LocalPath = xnd.GetAttributeString("path", LocalPath);
            // The reverse of ToXml: non-empty paths that do not start with "LoopInFile" are
            // expanded through nmModelInfo.GetFullPath. Each attribute falls back to the field's
            // current value when absent.
            if (!string.IsNullOrEmpty(LocalPath) &&
                !LocalPath.StartsWith("LoopInFile") &&
                !LocalPath.StartsWith("LoopInFile"))
                LocalPath = nmModelInfo.GetFullPath(LocalPath);
            //CopyFullFile
            bCopyFullFile = xnd.GetAttributeBool("need_caching", bCopyFullFile);
            //Encoding
            Encoding = (nmFileEncoding)(xnd.GetAttributeInt("encoding", (int)Encoding));
            //file format
            FileFormat = (nmDataFileFormat)(xnd.GetAttributeInt("format", (int)FileFormat));
            //Transfer files id
            nmdfiTransferFile = null;
            // Only the ID of the transfer file is known here, so a placeholder carrying just that
            // ID is linked. Example: ref_id="7" gives RefID 7 and a null RefName.
            UInt32 refId = xnd.GetAttributeUInt("ref_id", 0);
            if (refId != 0)
            {
                nmdfiTransferFile = new nmDataFileInfo();
                nmdfiTransferFile.ID = refId;
            }
            //Template
            XElement xndTemplate = xnd.Element("template");
            // Without a template element the current FileTempate is kept. An existing LinesCash is
            // not reset here.
            if (xndTemplate != null)
                FileTempate = xndTemplate.Value;
            //Params
            this.Params.FromXml(xnd.Element("params"));
            //RefPoints
            this.RefPoints.FromXml(xnd.Element("ref_points"));

            // Returns itself for chaining. A missing params element leaves Params as it was,
            // because nmFileParamInfoCln.FromXml returns early on null.
            return this;
        }

        /// <summary>
        /// Проверяет, является ли файл файлом CAD
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        /// <returns>true, если файл - это файл из CAD-программы, false - иначе</returns>
        public static bool IsCadFile(string path)
        {
            // Null, empty or whitespace paths are never CAD files.
            if (string.IsNullOrWhiteSpace(path)) return false;
            // The extension is lowercased, so the match ignores case. Example: "Part.SLDPRT" gives
            // ".sldprt" and true, and a path with no extension gives "" and false.
            var ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            switch (ext)
            {
                case ".a3d":
                case ".c3d":
                case ".m3d":
                    return true;
                case ".grb":
                    return true;
                case ".sldprt":
                case ".sldasm":
                    return true;
                case ".wrl":
                case ".igs":
                case ".iges":
                case ".x_t":
                case ".x_b":
                case ".stp":
                case ".step":
                case ".stl":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Возвращает true, если файл - это файл из CAD-программы, false - иначе
        /// </summary>
        public bool IsCAD
        {
            get
            {
                // Checked against LocalPath on every read; nothing is cached.
                return IsCadFile(LocalPath);
            }
        }


	}//class
}//ns
