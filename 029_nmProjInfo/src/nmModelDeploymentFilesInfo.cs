/*
 * Holds a model's project-file deployment type and its list of deployment files, and converts them
 * to and from a "deployment" XML element with a nested "files" element. CreateCopy and FromXml
 * each build a fresh list. FromXml keeps current values for any part missing from the XML.
 */
using System;
using nmShared;
using nmSharedConst;
using System.Xml.Linq;
using System.Collections.Generic;

namespace nmProjInfo
{
    [Serializable]
    public class nmModelDeploymentFilesInfo
    {
        public nmProjectFilesDeploymentType ProjectFilesDeplType;
        public List<nmDeploymentFile> DedploymentFiles = new List<nmDeploymentFile>();

        public nmModelDeploymentFilesInfo CreateCopy()
        {
            var obj = new nmModelDeploymentFilesInfo();

            obj.ProjectFilesDeplType = this.ProjectFilesDeplType;
            // The new list holds the same nmDeploymentFile objects as the source, so editing an
            // entry through either list changes both.
            var arrFiles = new nmDeploymentFile[this.DedploymentFiles.Count];
            this.DedploymentFiles.CopyTo(arrFiles);
            obj.DedploymentFiles.AddRange(arrFiles);

            return obj;
        }

        public const string DefaultXmlName = "deployment";

        /// <summary>
        /// Сохранить в Xml
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            var xndSeria = new XElement(name);
            //attr
            xndSeria.Add(new XAttribute("type", this.ProjectFilesDeplType));
            //files
            var xndFiles = new XElement("files");
            // The "files" element is always written, even when there are no entries.
            xndSeria.Add(xndFiles);
            foreach (nmDeploymentFile f in this.DedploymentFiles)
                f.ToXml(xndFiles);

            if (xndParent != null) xndParent.Add(xndSeria);
            return xndSeria;
        }

        /// <summary>
        /// Загрузить из Xml
        /// </summary>
        public nmModelDeploymentFilesInfo FromXml(XElement xnd)
        {
            if (xnd == null) return null;

            var xaType = xnd.Attribute("type");
            nmProjectFilesDeploymentType deplType;
            // A missing or unparseable type attribute leaves ProjectFilesDeplType unchanged rather
            // than failing.
            if (xaType != null && Enum.TryParse(xaType.Value, out deplType)) this.ProjectFilesDeplType = deplType;
            //files
            var xndFiles = xnd.Element("files");
            // The list is replaced only when a "files" element exists. Without one, the current
            // entries stay, while an empty element clears them.
            if (xndFiles != null)
            {
                this.DedploymentFiles.Clear();
                var nnewFiles = xndFiles.Elements(nmDeploymentFile.DefaultXmlName);
                if (nnewFiles != null) foreach (XElement xndThis in nnewFiles)
                    {
                        this.DedploymentFiles.Add((new nmDeploymentFile()).FromXml(xndThis));
                    }
            }

            // Returns itself for chaining, but returns null when given a null element.
            return this;
        }
    }
}
