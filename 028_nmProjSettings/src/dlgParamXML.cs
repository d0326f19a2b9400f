using System.Windows.Forms;

using nmProjInfo;

namespace nmProjSettings
{
    /// <summary>
    /// The properties of an input parameter of an XML data file: the dialog of an output XML
    /// parameter (name, description, format, XPath picked in the XML tree) plus the initial value
    /// and the field length. Closing with OK asks CheckBeforeChangeProjSettings first.
    /// </summary>
    public class dlgParamXML : dlgOutParamXML
    {
        public event nmProjInfoEventHandler_CheckBeforeChangeProjSettings CheckBeforeChangeProjSettings;

        public dlgParamXML(nmProjInfoCls nmpiProjInfo)
            : base(nmpiProjInfo)
        {
        }

        public object InitValue { get; set; }

        public int ParamTypeFormatLength { get; set; }

        /// <summary>Shows the parameter's XPath again in the tree (after the properties were set).</summary>
        public void ReInitDialogControls()
        {
            string xpath = XPath;
            XPath = "";
            XPath = xpath;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult.OK == DialogResult && CheckBeforeChangeProjSettings != null && !CheckBeforeChangeProjSettings(this, false))
                e.Cancel = true;
            base.OnFormClosing(e);
        }
    }
}
