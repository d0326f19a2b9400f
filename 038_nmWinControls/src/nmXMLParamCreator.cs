using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public delegate void nmEventHandlerOnCreateXMLParam(string sParamName, string sXPathExpr, string sSampleValue);
    public delegate void nmEventHandlerSetColorToXMLElem(Color? clr);
    public delegate void nmEventHandlerDoClearEditor();

    /// <summary>
    /// Small floating editor that makes a parameter of an XML file element in two steps. In value
    /// mode (IsValueSetMode) it follows the value under the mouse (SetValuePart); its button takes
    /// that value: the element is marked (SetColorToXMLElem) and the editor goes to name mode. In
    /// name mode it follows the names and texts under the mouse (SetNamePart) into its name box, which
    /// can also be typed in; OK raises OnCreateXMLParam with the name, the XPath of the value and the
    /// value as sample, Cancel clears the editor (ClearEditor).
    /// </summary>
    public class nmXMLParamCreator : UserControl
    {
        private static readonly Color csMarkColor = Color.Yellow;

        private Button pbTake;
        private TextBox dfName;
        private Button pbOk;
        private Button pbCancel;

        private bool _isValueSetMode = true;
        private string _sXPathExpr = null;
        private string _sSampleValue = null;

        public event nmEventHandlerOnCreateXMLParam OnCreateXMLParam;
        public event nmEventHandlerSetColorToXMLElem SetColorToXMLElem;
        public event nmEventHandlerDoClearEditor DoClearEditor;

        public nmXMLParamCreator()
        {
            this.pbTake = new Button();
            this.dfName = new TextBox();
            this.pbOk = new Button();
            this.pbCancel = new Button();
            this.SuspendLayout();
            this.pbTake.Location = new Point(1, 1);
            this.pbTake.Size = new Size(85, 23);
            this.pbTake.Text = "Параметр";
            this.pbTake.Click += new EventHandler(this.pbTake_Click);
            this.dfName.Location = new Point(1, 2);
            this.dfName.Size = new Size(120, 20);
            this.pbOk.Location = new Point(123, 1);
            this.pbOk.Size = new Size(40, 23);
            this.pbOk.Text = "OK";
            this.pbOk.Click += new EventHandler(this.pbOk_Click);
            this.pbCancel.Location = new Point(165, 1);
            this.pbCancel.Size = new Size(60, 23);
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new EventHandler(this.pbCancel_Click);
            this.Controls.AddRange(new Control[] { this.pbTake, this.dfName, this.pbOk, this.pbCancel });
            this.AutoSize = true;
            this.Name = "nmXMLParamCreator";
            this.ResumeLayout(false);
            ShowMode();
        }

        [DefaultValue(true)]
        public bool IsValueSetMode
        {
            get { return _isValueSetMode; }
            set { _isValueSetMode = value; ShowMode(); }
        }

        public void SetValuePart(string sXPathExpr, string sValue)
        {
            _sXPathExpr = sXPathExpr;
            _sSampleValue = sValue;
        }

        public void SetNamePart(string sName)
        {
            dfName.Text = sName;
        }

        /// <summary>
        /// Unmarks the taken element and starts again in value mode.
        /// </summary>
        public void ClearEditor()
        {
            if (SetColorToXMLElem != null) SetColorToXMLElem(null);
            _sXPathExpr = null;
            _sSampleValue = null;
            dfName.Text = "";
            IsValueSetMode = true;
            Visible = false;
            if (DoClearEditor != null) DoClearEditor();
        }

        private void ShowMode()
        {
            pbTake.Visible = _isValueSetMode;
            dfName.Visible = pbOk.Visible = pbCancel.Visible = !_isValueSetMode;
        }

        private void pbTake_Click(object sender, EventArgs e)
        {
            if (_sXPathExpr == null) return;
            if (SetColorToXMLElem != null) SetColorToXMLElem(csMarkColor);
            IsValueSetMode = false;
            dfName.Focus();
        }

        private void pbOk_Click(object sender, EventArgs e)
        {
            string sName = dfName.Text.Trim();
            if (sName.Length == 0 || _sXPathExpr == null) return;
            if (OnCreateXMLParam != null) OnCreateXMLParam(sName, _sXPathExpr, _sSampleValue);
        }

        private void pbCancel_Click(object sender, EventArgs e)
        {
            ClearEditor();
        }
    }
}
