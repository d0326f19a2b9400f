/*
 * Describes one data file of a project (ID, name, local path, template text, parameters, reference
 * points, encoding, format and an optional link to another entry), together with a collection of
 * such entries. Each entry can be stored two ways: binary serialization, which is handed to
 * nmSerializeHelper through the ISerializable constructor and GetObjectData, and XML through ToXml
 * and FromXml. In XML, paths are written relative through nmModelInfo.GetRelativePath and read
 * back through nmModelInfo.GetFullPath, except for paths starting with "LoopInFile", which are
 * kept as they are. The template's line cache is built lazily by nmProjInfoHelper from FileTempate
 * on first read of LinesCash, and both copy routines set it up again. The collection wraps
 * CollectionBase, finds entries by position, ID, name or file name, and round-trips all entries
 * under one XML element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using nmShared;
using System.Runtime.Serialization;
using System.Reflection;
using System.IO;
using System.Diagnostics;

namespace nmProjInfo
{
    [Serializable]
    [DebuggerDisplay("{Name} [ID: {ID}, RefID: {RefID}], RefName: {RefName}")]
    public class nmDataFileInfo : ISerializable
    {
        public uint ID = 0;
        public string Name;

        /// <summary>
        /// Gives 0 when no linked entry is set; ToXml writes this same 0 as ref_id, and FromXml
        /// reads a ref_id of 0 as "no link".
        /// </summary>
        public uint RefID
        {
            get { return nmdfiTransferFile != null ? nmdfiTransferFile.ID : 0; }
        }

        /// <summary>
        /// Gives an empty string rather than null when no linked entry is set.
        /// </summary>
        public string RefName
        {
            get { return nmdfiTransferFile != null ? nmdfiTransferFile.Name : ""; }
        }
        public string LocalPath;
        public string FileTempate;
        /// <summary>
        /// The first read with no cache and a non-empty FileTempate asks
        /// nmProjInfoHelper.UpdateDataFileInfoLinesCash to build it, then returns whatever
        /// _linesCash holds afterwards. With an empty template, nothing is built and null is
        /// returned.
        /// </summary>
        public TemplateLinesCash LinesCash
        {
            get
            {
                if (_linesCash == null && !string.IsNullOrEmpty(FileTempate))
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
        /// The linked entry, shared by reference in both copy routines; after FromXml it is a new
        /// object that carries only the ID read from ref_id.
        /// </summary>
        public nmDataFileInfo nmdfiTransferFile = null;
        public bool bCopyFullFile = false;
        public nmFileParamInfoCln Params = new nmFileParamInfoCln();
        public nmRefPointCln RefPoints = new nmRefPointCln();
        public nmSharedConst.nmFileEncoding Encoding = nmSharedConst.nmFileEncoding.nmfeDefault;
        public nmDataFileFormat FileFormat;
        [NonSerialized]
        TemplateLinesCash _linesCash = null;
        [NonSerialized]
        public bool bIsRPresent = false;
        /// <summary>
        /// Has meaning only in OL
        /// </summary>
        [NonSerialized]
        public string FileDataPath = "";
        /// <summary>
        /// Has meaning only in OL
        /// </summary>
        [NonSerialized]
        public HashSet<uint> FileLoadedForModels = new HashSet<uint>();
        /// <summary>
        /// Has no XML attribute; after binary deserialization it falls back to false if reading it
        /// failed (see AfterOperation).
        /// </summary>
        public bool bAllowZeroFileLen = false;


        static string ProjDir
        {
            get { return nmProjInfoCls.ProjDir; }
        }

        public const string DefaultXmlName = "file";

        public nmDataFileInfo()
        {
        }

        /// <summary>
        /// Chains to the default constructor so that the field initializers (empty Params and
        /// RefPoints, default encoding, empty FileLoadedForModels) are in place for any field the
        /// helper does not fill.
        /// </summary>
        protected nmDataFileInfo(SerializationInfo info, StreamingContext context)
            :
            this()
        {
            nmSerializeHelper.Deserialize(this, info, context);
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context);
        }



        /// <summary>
        /// Acts only when deserializing and an exception came with field fi: a failed
        /// bAllowZeroFileLen is reset to false and SafeFiles is passed over, while other field
        /// names get no handling here. It returns false in every case.
        /// </summary>
        public virtual bool AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialize == enuDirection && e != null)
            {
                switch (fi.Name)
                {
                    case "SafeFiles":
                        break;
                    case "bAllowZeroFileLen":
                        bAllowZeroFileLen = false;
                        break;
                }
            }
            return false;
        }

        

        public bool ParamToRefPointLinkExists(uint uiRefPointID)
        {
            // ID 0 is turned down before the scan, so it never counts as linked, even if some
            // parameter carries RefPointID 0.
            if (uiRefPointID == 0)
            {
                return false;
            }

            foreach (nmFileParamInfo nmfpi in Params)
            {
                if (uiRefPointID == nmfpi.RefPointID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any reference point's ID is used by some parameter; an empty RefPoints
        /// gives false. Each reference point costs one scan of Params.
        /// </summary>
        public bool ParamToRefPointLinkExists()
        {
            foreach (nmRefPoint nmrp in RefPoints)
            {
                if (ParamToRefPointLinkExists(nmrp.ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Makes an independent entry: Params and RefPoints are copied through their own CreateCopy
        /// and FileLoadedForModels is rebuilt as a new set. The linked nmdfiTransferFile stays
        /// shared.
        /// </summary>
        public nmDataFileInfo CreateCopy()
        {
            nmDataFileInfo nmfiNew = new nmDataFileInfo();
            nmfiNew.ID = this.ID;
            nmfiNew.Name = this.Name;
            nmfiNew.LocalPath = this.LocalPath;
            nmfiNew.FileTempate = this.FileTempate;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmfiNew);
            nmfiNew.nmdfiTransferFile = this.nmdfiTransferFile;
            nmfiNew.bCopyFullFile = this.bCopyFullFile;
            nmfiNew.Params = this.Params.CreateCopy();
            nmfiNew.RefPoints = this.RefPoints.CreateCopy();
            nmfiNew.Encoding = this.Encoding;
            // The cache built just after the template was assigned is dropped here, so the copy
            // rebuilds LinesCash from FileTempate the first time it is read.
            nmfiNew.LinesCash = null;
            nmfiNew.bIsRPresent = this.bIsRPresent;

            nmfiNew.FileDataPath = this.FileDataPath;
            nmfiNew.FileLoadedForModels = new HashSet<uint>();
            // A null set in the source stays null in the copy instead of becoming an empty set.
            if (this.FileLoadedForModels == null)
            {
                nmfiNew.FileLoadedForModels = null;
            }
            else
            {
                foreach (uint item in this.FileLoadedForModels)
                {
                    nmfiNew.FileLoadedForModels.Add(item);    
                }
                
            }

            nmfiNew.FileFormat = FileFormat;

            nmfiNew.bAllowZeroFileLen = this.bAllowZeroFileLen;
            return nmfiNew;
        }

        /// <summary>
        /// Overwrites every field of nmfiTo. Unlike CreateCopy, the target shares the source's
        /// LinesCash object, and nmfiFrom.FileLoadedForModels must not be null because it is
        /// enumerated directly.
        /// </summary>
        public static void CopyTo(nmDataFileInfo nmfiFrom, nmDataFileInfo nmfiTo)
        {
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
            // Reading through the getter can first build the source's own cache, and the target
            // then holds that same object.
            nmfiTo.LinesCash = nmfiFrom.LinesCash;
            nmfiTo.bIsRPresent = nmfiFrom.bIsRPresent;
            nmfiTo.FileDataPath = nmfiFrom.FileDataPath;
            nmfiTo.FileLoadedForModels = new HashSet<uint>();
            foreach (uint item in nmfiFrom.FileLoadedForModels)
            {
                nmfiTo.FileLoadedForModels.Add(item);
            }

            nmfiTo.FileFormat = nmfiFrom.FileFormat;
            nmfiTo.bAllowZeroFileLen = nmfiFrom.bAllowZeroFileLen;
        }

        /// <summary>
        /// By default the link (ref_id) and the template text are left out; pass false to
        /// dropTransfers or dropFileTemplates to include them. Encoding and format are written as
        /// their integer values, and dropTransfers is also passed on to Params.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, bool dropTransfers = true, bool dropFileTemplates = true, string name = DefaultXmlName)
        {
            // "file" object descriptor    
            XElement xnd = new XElement(name);
            // attributes    
            xnd.Add(new XAttribute("id", ID));
            xnd.Add(new XAttribute("name", Name));
            // For example, an empty path is written as "", "LoopInFile..." is kept as is, and any
            // other path goes through nmModelInfo.GetRelativePath.
            xnd.Add(new XAttribute("path", string.IsNullOrEmpty(LocalPath) ? "" : (LocalPath.StartsWith("LoopInFile") || LocalPath.StartsWith("LoopInFile") ? LocalPath : nmModelInfo.GetRelativePath(LocalPath))));
            xnd.Add(new XAttribute("need_caching", bCopyFullFile));
            xnd.Add(new XAttribute("encoding", ((int)this.Encoding)));
            xnd.Add(new XAttribute("format", ((int)this.FileFormat)));
            if (!dropTransfers)
            {
                xnd.Add(new XAttribute("ref_id", nmdfiTransferFile == null ? 0 : nmdfiTransferFile.ID)); // for new files without ID parens   
            }

            if (!dropFileTemplates)
            {
                xnd.Add(new XElement("template", FileTempate));
            }

            Params.ToXml(xnd, dropTransfers, "params");
            RefPoints.ToXml(xnd, "ref_points");

            // add to parent   
            if (xndParent != null)
            {
                xndParent.Add(xnd);
            }

            // return built XML   
            return xnd;
        }

        /// <summary>
        /// Fills this entry and returns it, so it can be chained after new. A missing attribute
        /// keeps the field's current value, because that value is passed as the default. The link
        /// is the exception: it is always reset first.
        /// </summary>
        public nmDataFileInfo FromXml(XElement xnd)
        {
            ID = xnd.GetAttributeUInt("id", ID);
            Name = xnd.GetAttributeString("name", Name);
            LocalPath = xnd.GetAttributeString("path", LocalPath);
            // The reverse of the path rule in ToXml: only non-empty paths that do not start with
            // "LoopInFile" are expanded to full paths.
            if (!string.IsNullOrEmpty(LocalPath) && !LocalPath.StartsWith("LoopInFile") && !LocalPath.StartsWith("LoopInFile"))
            {
                LocalPath = nmModelInfo.GetFullPath(LocalPath);
            }

            this.bCopyFullFile = xnd.GetAttributeBool("need_caching", this.bCopyFullFile);
            this.Encoding = (nmSharedConst.nmFileEncoding)xnd.GetAttributeInt("encoding", (int)this.Encoding);
            this.FileFormat = (nmDataFileFormat)xnd.GetAttributeInt("format", (int)this.FileFormat);
            nmdfiTransferFile = null;
            uint ref_id = xnd.GetAttributeUInt("ref_id", 0);
            if (ref_id != 0)
            {
                // new nmFile with known ID    
                nmdfiTransferFile = new nmDataFileInfo();
                nmdfiTransferFile.ID = ref_id;
            }

            // template element   (not mandatory)   
            XElement xndTemplate = xnd.Element("template");
            // Without a template element, the current FileTempate is kept, and LinesCash is not
            // touched here.
            if (xndTemplate != null)
            {
                FileTempate = xndTemplate.Value;
            }

            Params.FromXml(xnd.Element("params"));
            RefPoints.FromXml(xnd.Element("ref_points"));

            return this;
        }
    }

    /* DataFileInfoCollection */
    [Serializable]
    public class nmDataFileInfoCln : System.Collections.CollectionBase
    {
        public const string DefaultXmlName = "files";

        /// <summary>
        /// The int indexer works by position; setting an item goes through nmListHelper.Set.
        /// </summary>
        public nmDataFileInfo this[int index]
        {
            get
            {
                return GetItem(index);
            }
            set
            {
                nmListHelper.Set(this.List, index, value);

            }
        }

        /// <summary>
        /// Looks up by ID, not by position, and gives null when no entry has that ID: this[2] reads
        /// the third item, while this[2u] reads the entry whose ID is 2.
        /// </summary>
        public nmDataFileInfo this[uint id]
        {
            get
            {
                return GetItem(id);
            }
        }


        public int Add(nmDataFileInfo nmdfiItem)
        {
            return List.Add(nmdfiItem);
        }

        /// <summary>
        /// Adds the same entry objects, not copies, so both collections then hold shared entries; a
        /// null or empty argument does nothing.
        /// </summary>
        public void AddCln(nmDataFileInfoCln nmdfiCln)
        {

            if (nmdfiCln == null || nmdfiCln.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < nmdfiCln.Count; i++)
            {
                Add(nmdfiCln[i]);
            }
        }

        /// <summary>
        /// Appends a default entry and returns it, found through the position that Add gives back.
        /// </summary>
        public nmDataFileInfo AddNew()
        {
            return this[this.Add(new nmDataFileInfo())];
        }

        public nmDataFileInfo GetItem(int iIndex)
        {
            return (nmDataFileInfo)List[iIndex];
        }

        /// <summary>
        /// Returns the first entry whose Name equals sName exactly (case-sensitive); every entry
        /// scanned before a match must have a non-null Name.
        /// </summary>
        public nmDataFileInfo GetItem(string sName)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Name.Equals(sName))
                {
                    return this[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Compares only the file-name part of LocalPath; for example, an entry with LocalPath
        /// "C:\work\in.dat" matches "in.dat". The first match wins, and null is returned when
        /// nothing matches.
        /// </summary>
        public nmDataFileInfo GetItemByFileName(string file_name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (string.Compare(Path.GetFileName(this[i].LocalPath), file_name) == 0)
                {
                    return this[i];
                }
            }
            
            return null;
        }

        /// <summary>
        /// Returns the first entry with the given ID, so if IDs repeat, later entries are not
        /// reached.
        /// </summary>
        public nmDataFileInfo GetItem(uint uiID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == uiID)
                {
                    return this[i];
                }
            }

            return null;
        }

        public int IndexOf(nmDataFileInfo nmdfiItem)
        {

            return nmListHelper.IndexOf(List, nmdfiItem);
        }

        public bool CheckBounds(int iIndex)
        {
            return nmListHelper.CheckBounds(List, iIndex);
        }

        public bool Move(nmDataFileInfo nmdfiItem, int iIndexNew)
        {
            return nmListHelper.Move(List, nmdfiItem, iIndexNew);
        }

        /// <summary>
        /// Deep copy: each entry is copied through nmDataFileInfo.CreateCopy.
        /// </summary>
        public nmDataFileInfoCln CreateCopy()
        {
            nmDataFileInfoCln nmdfic = new nmDataFileInfoCln();

            foreach (nmDataFileInfo nmdfi in this)
            {
                nmdfic.Add(nmdfi.CreateCopy());
            }

            return nmdfic;
        }

        public bool Remove(int index)
        {
            return nmListHelper.Remove(List, index);
        }

        public bool Remove(nmDataFileInfo nmdfi)
        {
            return Remove(IndexOf(nmdfi));
        }

        /// <summary>
        /// Looks up by ID first; when no entry has that ID, null is passed on to
        /// Remove(nmDataFileInfo).
        /// </summary>
        public bool Remove(uint uiID)
        {
            nmDataFileInfo nmdfi = GetItem(uiID);
            return Remove(nmdfi);
        }


        /// <summary>
        /// Writes each entry under a "file" child with the same drop flags, so an empty collection
        /// gives an empty element.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, bool dropTransfers = true, bool dropFileTemplates = true, string name = DefaultXmlName)
        {
            // "files" object descriptor
            XElement xndCln = new XElement(name);

            foreach (nmDataFileInfo nmdfi in this)
            {
                nmdfi.ToXml(xndCln, dropTransfers, dropFileTemplates, nmDataFileInfo.DefaultXmlName);
            }

            // add to parent
            if (xndParent != null)
            {
                xndParent.Add(xndCln);
            }

            // return built XML
            return xndCln;
        }

        /// <summary>
        /// A null element returns null and leaves the current items as they are; otherwise the
        /// collection is cleared and rebuilt from the "file" children alone, and any other child
        /// names are ignored.
        /// </summary>
        public nmDataFileInfoCln FromXml(XElement xnd)
        {
            if (xnd == null)
            {
                return null;
            }

            this.Clear();

            // "file" object descriptor
            foreach (XElement xndFile in xnd.Elements(nmDataFileInfo.DefaultXmlName))
            {
                Add(new nmDataFileInfo().FromXml(xndFile));
            }

            return this;
        }
    }
}
