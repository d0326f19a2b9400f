using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    /// <summary>
    /// Number format picker: fixed ("F") or exponential ("E") notation and the count of decimal
    /// places, giving a .NET format string such as "F2" or "E3". A bare "F" or "E" leaves the decimal
    /// places undefined (the objects edited together differ in them). Every change raises
    /// AfterFormatChanged with the new format and a sample formatted with it.
    /// </summary>
    public class nmFormatCtrl : UserControl
    {
        private RadioButton rbFixed;
        private RadioButton rbExponential;
        private NumericUpDown nudDecimalPlaces;
        private Label lblDecimalPlaces;
        private HelpProvider helpProvider;

        private const double cdblSampleValue = 1234.56789;
        private const int ciMaxDecimalPlaces = 15;

        private string _format = "F0";
        private bool m_bLoading = false;

        public event nmEventHandlerAfterFormatChanged AfterFormatChanged;

        public nmFormatCtrl()
        {
            InitializeComponent();
            ShowFormat();
        }

        private void InitializeComponent()
        {
            this.rbFixed = new RadioButton();
            this.rbExponential = new RadioButton();
            this.nudDecimalPlaces = new NumericUpDown();
            this.lblDecimalPlaces = new Label();
            this.helpProvider = new HelpProvider();
            ((ISupportInitialize)(this.nudDecimalPlaces)).BeginInit();
            this.SuspendLayout();
            this.rbFixed.Location = new Point(0, 0);
            this.rbFixed.Size = new Size(200, 20);
            this.rbFixed.Text = "Фиксированный";
            this.rbFixed.TabIndex = 0;
            this.rbFixed.CheckedChanged += new EventHandler(this.rbFormat_CheckedChanged);
            this.rbExponential.Location = new Point(0, 22);
            this.rbExponential.Size = new Size(200, 20);
            this.rbExponential.Text = "Экспоненциальный";
            this.rbExponential.TabIndex = 1;
            this.rbExponential.CheckedChanged += new EventHandler(this.rbFormat_CheckedChanged);
            this.lblDecimalPlaces.Location = new Point(210, 2);
            this.lblDecimalPlaces.Size = new Size(150, 16);
            this.lblDecimalPlaces.Text = "Десятичных знаков:";
            this.nudDecimalPlaces.Location = new Point(210, 20);
            this.nudDecimalPlaces.Maximum = ciMaxDecimalPlaces;
            this.nudDecimalPlaces.Size = new Size(60, 20);
            this.nudDecimalPlaces.TabIndex = 2;
            this.nudDecimalPlaces.ValueChanged += new EventHandler(this.nudDecimalPlaces_ValueChanged);
            this.helpProvider.SetHelpString(this.rbFixed, nmMUI.nmMUISupportHelp.nmWinControls_nmFormatCtrl_RadioButton_rbFixed_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.rbExponential, nmMUI.nmMUISupportHelp.nmWinControls_nmFormatCtrl_RadioButton_rbExponential_helpProvider_HelpString);
            this.helpProvider.SetHelpString(this.nudDecimalPlaces, nmMUI.nmMUISupportHelp.nmWinControls_nmFormatCtrl_nmUpDownTextBox_nudDecimalPlaces_helpProvider_HelpString);
            this.Controls.AddRange(new Control[] { this.rbFixed, this.rbExponential, this.lblDecimalPlaces, this.nudDecimalPlaces });
            this.Name = "nmFormatCtrl";
            this.Size = new Size(380, 46);
            ((ISupportInitialize)(this.nudDecimalPlaces)).EndInit();
            this.ResumeLayout(false);
        }

        public string FormatString
        {
            get { return _format; }
            set { _format = value ?? ""; ShowFormat(); }
        }

        [DefaultValue(true)]
        public bool DecimalPlacesEnabled
        {
            get { return nudDecimalPlaces.Enabled; }
            set { nudDecimalPlaces.Enabled = value; lblDecimalPlaces.Enabled = value; }
        }

        /// <summary>
        /// True when the format names its count of decimal places ("F2"), false for a bare "F" or "E".
        /// </summary>
        public bool IsPrecisDef()
        {
            return DecimalPlaces >= 0;
        }

        /// <summary>One decimal place less (not below 0).</summary>
        public void RazradLess()
        {
            SetDecimalPlaces(Math.Max(0, DecimalPlaces - 1));
        }

        /// <summary>One decimal place more (up to 15).</summary>
        public void RazradMore()
        {
            SetDecimalPlaces(Math.Min(ciMaxDecimalPlaces, Math.Max(0, DecimalPlaces) + 1));
        }

        public void SetHelpProviderKeyword(string strValue)
        {
            foreach (Control c in Controls)
                helpProvider.SetHelpKeyword(c, strValue);
        }

        /// <summary>
        /// Decimal places of an F/E format; -1 when it names none or is no F/E format.
        /// </summary>
        private int DecimalPlaces
        {
            get
            {
                int i;
                if (Notation == '\0' || _format.Length < 2 || !int.TryParse(_format.Substring(1), out i)) return -1;
                return i;
            }
        }

        private char Notation
        {
            get
            {
                if (_format.Length == 0) return '\0';
                char c = char.ToUpperInvariant(_format[0]);
                return (c == 'F' || c == 'E') ? c : '\0';
            }
        }

        private void SetDecimalPlaces(int iPlaces)
        {
            char c = Notation == '\0' ? 'F' : Notation;
            _format = c.ToString() + iPlaces.ToString();
            ShowFormat();
            FireAfterFormatChanged();
        }

        private void ShowFormat()
        {
            m_bLoading = true;
            try
            {
                rbFixed.Checked = Notation == 'F';
                rbExponential.Checked = Notation == 'E';
                int iPlaces = DecimalPlaces;
                if (iPlaces >= 0)
                {
                    nudDecimalPlaces.Value = Math.Min(iPlaces, ciMaxDecimalPlaces);
                    nudDecimalPlaces.Text = nudDecimalPlaces.Value.ToString();
                }
                else
                {
                    nudDecimalPlaces.Text = "";
                }
            }
            finally
            {
                m_bLoading = false;
            }
        }

        private void FireAfterFormatChanged()
        {
            if (AfterFormatChanged == null) return;
            string sPreview;
            try { sPreview = cdblSampleValue.ToString(_format); }
            catch (FormatException) { sPreview = ""; }
            AfterFormatChanged(this, _format, sPreview);
        }

        private void rbFormat_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bLoading || !((RadioButton)sender).Checked) return;
            string sPlaces = DecimalPlaces >= 0 ? DecimalPlaces.ToString() : "";
            _format = (rbFixed.Checked ? "F" : "E") + sPlaces;
            FireAfterFormatChanged();
        }

        private void nudDecimalPlaces_ValueChanged(object sender, EventArgs e)
        {
            if (m_bLoading) return;
            SetDecimalPlaces((int)nudDecimalPlaces.Value);
        }
    }

    public delegate void nmEventHandlerAfterFormatChanged(object sender, string sFormatNewValue, string sPreviewText);
}
