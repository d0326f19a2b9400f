/*
 * Stores one deployment file as a type and a source path, and writes or reads it as an XML
 * element. The path is kept relative in XML and full in memory, through nmModelInfo.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using nmShared;

namespace nmProjInfo
{
    [Serializable]
    public class nmDeploymentFile
    {
        public nmFileDeploymentType FileType;
        public string FileSrcPath;

        public const string DefaultXmlName = "file";

        /// <summary>
        /// Сохранить в Xml
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            var xndSeria = new XElement(name);
            //attr
            xndSeria.Add(new XAttribute("type", this.FileType));
            // A null path is written as "", and any other path is made relative.
            xndSeria.Add(new XAttribute("path",
                this.FileSrcPath == null ? "" : nmModelInfo.GetRelativePath(this.FileSrcPath)));

            if (xndParent != null) xndParent.Add(xndSeria);
            return xndSeria;
        }

        /// <summary>
        /// Загрузить из Xml
        /// </summary>
        public nmDeploymentFile FromXml(XElement xnd)
        {
            // Enum.Parse throws if the type name is not a member of nmFileDeploymentType. An
            // absent attribute falls back to the current FileType.
            this.FileType = (nmFileDeploymentType)Enum.Parse(typeof(nmFileDeploymentType), xnd.GetAttributeString("type", this.FileType.ToString()));
            this.FileSrcPath = xnd.GetAttributeString("path", this.FileSrcPath);
            // Empty or missing paths are left unexpanded.
            if (!string.IsNullOrEmpty(this.FileSrcPath))
                this.FileSrcPath = nmModelInfo.GetFullPath(this.FileSrcPath);

            return this;
        }
    }
}
