/*
 * Integer editor built on a single TextBox that keeps its last accepted text in _oldText. An edit
 * that fails to parse as an int is undone, and the caret keeps its distance from the end of the
 * text. An accepted edit raises ValueChanged only when its normalized text differs from _oldText.
 * Setting Value writes _oldText first, so changes made in code raise no event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public partial class lornetroValLimitEditor2 : UserControl
    {


        public lornetroValLimitEditor2()
        {
            InitializeComponent();
        }

        public int Value
        {
            get
            {
                return int.Parse(dfVal.Text);
            }
            set
            {
                dfVal.Text = _oldText = value.ToString(); ;
            }
        }

        [Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return Value.ToString();
            }

            set
            {
                try
                {
                    Value = int.Parse(value);
                }
                catch
                {
                }
            }
        }
        private string _oldText = "";

        private bool _readOnly;
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                dfVal.ReadOnly = _readOnly = value;
                this.BackColor = value ? SystemColors.Control : dfVal.BackColor;
            }
        }

        private void dfVal_TextChanged(object sender, EventArgs e)
        {
            int i;
            if (!int.TryParse(dfVal.Text, out i))
            {
                // Keeps the caret's offset from the end. Typing x after the 1 in "123" gives
                // "1x23" with the caret at 2, so pos = 2 - 4 + 3 = 1, and the caret returns right
                // after the 1.
                int pos = dfVal.SelectionStart - dfVal.TextLength + _oldText.Length;
                // This assignment fires TextChanged again. The restored text parses and equals
                // _oldText, so nothing is raised.
                dfVal.Text = _oldText;
                dfVal.SelectionStart = (pos > dfVal.TextLength) ? dfVal.TextLength : pos;
                return;
            }
            // Text reparses the box, so "07" compares as "7", and adding a leading zero raises
            // nothing. A lone "-" fails TryParse above and is reverted.
            if (_oldText != Text)
            {
                _oldText = Text;
                RaiseValueChanged();
            }
        }
        public event EventHandler ValueChanged;
        private void RaiseValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
    }
}
