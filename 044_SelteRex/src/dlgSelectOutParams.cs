/*
 * Shows text data in a dialog, parses it into rows of numbers and lets the user set a count of
 * output parameters. Setting DataText splits the text into lines and calls PreParseData.
 * PreParseData guesses the column and decimal delimiters and any header line while parsing is
 * frozen. ParseData then runs once. Later changes to the delimiter combos or the header checkbox
 * reparse only while the dialog is visible. Each parse stores its rows and captions and sets
 * ParsingResult, which turns the OK button and the spinner on or off.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace SelteRex
{
    public partial class dlgSelectOutParams : Form
    {
        /// <summary>
        /// Each character sits at the same index as its item in cmbDelimiters (semicolon, comma,
        /// tab), and DecimalDelimiters matches cmbDecimalPoint (point, comma). If the items are
        /// reordered, these strings must be reordered with them.
        /// </summary>
        const string ColDelimiters = ";,\t";
        const string DecimalDelimiters = ".,";

        int _startLineIndex;
        /// <summary>
        /// Set while PreParseData changes the controls, so ParseData returns at once instead of
        /// running on every control change.
        /// </summary>
        bool _freezeParse;
        bool _parsingResult;

        List<string> _paramsCaptions = new List<string>();
        readonly List<string> _lines = new List<string>();
        List<double[]> _data = new List<double[]>();

        // Constructors
        public dlgSelectOutParams()
        {
            InitializeComponent();
            // If localized texts fail to load, the error is swallowed and the designer texts stay.
            try
            {
                InitTextValues();
            }
            catch
            {
            }
            // Sets the point and the comma as defaults. The handlers fire here, but the form is
            // not visible yet, so nothing is parsed.
            cmbDecimalPoint.SelectedIndex = 0;
            cmbDelimiters.SelectedIndex = 1;
            lblColCount.Text = "";
        }

        void InitTextValues()
        {
            Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_Text;
            cbxFirstLineIsColCaptions.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_cbxFirstLineIsColCaptions_Text;
            lblAboutColCount.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblAboutColCount_Text;
            lblAboutRowCount.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblAboutRowCount_Text;
            lblOutParams.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblOutParams_Text;
            lblDelimiter.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblDelimiter_Text;
            lblDecimalPoint.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblDecimalPoint_Text;
            pbOk.Text = nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_pbOk_Text;

            cmbDelimiters.Items.Clear();
            cmbDelimiters.Items.AddRange(new object[] {
                nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_cmbDelimiters_Item1_Text,
                nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_cmbDelimiters_Item2_Text,
                nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_cmbDelimiters_Item3_Text});
            cmbDecimalPoint.Items.Clear();
            cmbDecimalPoint.Items.AddRange(new object[] {
                nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_cmbDecimalPoint_Item1_Text,
                nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_cmbDecimalPoint_Item2_Text});

            toolTip.SetToolTip(lblOutParams, nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblOutParams_ToolTip);
            toolTip.SetToolTip(nudOutParams, nmMUI.nmMUISupport.Approximator.dlgSelectOutParams_lblOutParams_ToolTip);
        }


        public int OutParams
        {
            // Returns -1 when the spinner is disabled, which happens after a failed parse.
            get { return nudOutParams.Enabled ? (int)nudOutParams.Value : -1; }
            private set
            {
                // Clamps to the spinner's Maximum, which Params sets.
                if (nudOutParams.Maximum < value)
                    nudOutParams.Value = nudOutParams.Maximum;
                else
                    nudOutParams.Value = value;
            }
        }

        int Params
        {
            get
            {
                int c;
                // Reads the column count back from the label. An empty label gives -1.
                return int.TryParse(lblColCount.Text, out c) ? c : -1;
            }
            set
            {
                // The maximum is one less than the column count: with 5 columns it is 4. Any value
                // of 1 or less, including -1, sets it to 1. A negative value also blanks the
                // label.
                nudOutParams.Maximum = value > nudOutParams.Minimum ? value - 1 : 1;
                lblColCount.Text = value >= 0 ? value.ToString() : "";
            }
        }

        public List<string> ParamsCaptions
        {
            get { return _paramsCaptions; }
        }

        int StartLineIndex
        {
            get { return _startLineIndex; }
        }

        char ColDelimiter
        {
            // Needs a selected item, because index -1 would be outside the string.
            get { return ColDelimiters[cmbDelimiters.SelectedIndex]; }
        }

        char DecimalDelimiter
        {
            get { return DecimalDelimiters[cmbDecimalPoint.SelectedIndex]; }
        }

        public string DataText
        {
            set
            {
                dfData.Text = value;
                _lines.Clear();
                // Splits on CR and on LF and drops empty entries. A CRLF pair therefore makes no
                // blank line, and blank lines are not counted in the row count.
                _lines.AddRange(value.Split("\r\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries));
                lblRowCount.Text = _lines.Count.ToString();
                PreParseData();
                ParseData();
            }
        }

        void PreParseData()
        {
            // Keeps the earlier flag so it can be restored, leaving an outer freeze in place.
            var freezed = _freezeParse;
            _freezeParse = true;
            try
            {
                var delimiters = new CalraTo.Utils.Csv.Delimiters(ColDelimiters, DecimalDelimiters);
                CalraTo.Utils.Csv.AutodetectDelimiters(_lines, delimiters);
                cmbDelimiters.SelectedIndex = delimiters.ColumnIndex;
                cmbDecimalPoint.SelectedIndex = delimiters.DecimalIndex;
                // Clears the box first, because DetectStartLine reads its state. The box is then
                // checked only when the data starts after the first line.
                cbxFirstLineIsColCaptions.Checked = false;
                DetectStartLine();
                cbxFirstLineIsColCaptions.Checked = _startLineIndex > 0;
            }
            finally
            {
                _freezeParse = freezed;
            }
        }

        static bool CellToDouble(string[] cells, int cellIndex, char decimalDelimiter, out double dbl)
        {
            return CalraTo.Utils.Csv.CellToDouble(cells, cellIndex, decimalDelimiter, out dbl);
        }

        static bool CellIsDouble(string[] cells, int cellIndex, char decimalDelimiter)
        {
            return CalraTo.Utils.Csv.CellIsDouble(cells, cellIndex, decimalDelimiter);
        }

        void DetectStartLine()
        {
            _startLineIndex = nmProjInfo.iosoTextDataFileParser.DetectStartLine(_lines, cbxFirstLineIsColCaptions.Checked, DecimalDelimiter, new[] { ColDelimiter });
        }

        public List<double[]> Data
        {
            get { return _data; }
        }

        bool ParseData()
        {
            // While frozen, returns false and leaves ParsingResult as it was.
            if (_freezeParse)
                return false;
            // Blanks the column count and resets the spinner maximum to 1 before parsing.
            Params = -1;

            var decimalDelimiter = DecimalDelimiter;
            var colDelimiter = ColDelimiter;
            // Detects the start line again with the current checkbox and delimiters.
            DetectStartLine();
            var tParseResult = nmProjInfo.iosoTextDataFileParser.ParseData(
                _lines, _startLineIndex, cbxFirstLineIsColCaptions.Checked, decimalDelimiter, new[] { colDelimiter },
                out _data, out _paramsCaptions);
            // A CellFormat error shows the 1-based line and cell and fails. NoColData fails with
            // no message. The two count mismatches warn but still succeed.
            switch (tParseResult.Code)
            {
                case nmProjInfo.iosoTextDataFileParser.ParseDataResult.Codes.CellFormat:
                    MessageBox.Show(
                        this,
                        string.Format(nmMUI.nmMUISupport.Approximator.frmMain_LoadCsvFormatErrMsg, tParseResult.LineIndex + 1, tParseResult.CellIndex + 1),
                        Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return ParsingResult = false;
                case nmProjInfo.iosoTextDataFileParser.ParseDataResult.Codes.NoColData:
                    return ParsingResult = false;
                case nmProjInfo.iosoTextDataFileParser.ParseDataResult.Codes.CaptionsCountLess:
                    MessageBox.Show(
                        this,
                        string.Format(nmMUI.nmMUISupport.Approximator.frmMain_LoadCsvFormatErrMsg3, tParseResult.Captions, tParseResult.DataColumns),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // When there are fewer captions than data columns, all captions are dropped.
                    _paramsCaptions.Clear();
                    break;
                case nmProjInfo.iosoTextDataFileParser.ParseDataResult.Codes.DataCountLess:
                    MessageBox.Show(
                        this,
                        string.Format(nmMUI.nmMUISupport.Approximator.frmMain_LoadCsvFormatErrMsg4, tParseResult.Captions, tParseResult.DataColumns),
                Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Keeps only as many captions as there are data columns: with 6 captions and 4
                    // columns, the first 4 stay.
                    _paramsCaptions = _paramsCaptions.GetRange(0, tParseResult.DataColumns);
                    break;
            }

            // Stores the column count, which sets the spinner maximum.
            Params = tParseResult.DataColumns;
            return ParsingResult = true;
        }

        public bool ParsingResult
        {
            get { return _parsingResult; }
            // A single assignment sets the flag and enables or disables both the OK button and the
            // spinner.
            private set { pbOk.Enabled = nudOutParams.Enabled = _parsingResult = value; }
        }

        void cmbDelimiters_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Skipped while hidden, so changes made in the constructor do not parse. The DataText
            // setter calls ParseData itself.
            if (!Visible)
                return;
            ParseData();
        }

        void cmbDecimalPoint_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!Visible)
                return;
            ParseData();
        }

        void cbxFirstLineIsColCaptions_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!Visible)
                return;
            ParseData();
        }


    }
}
