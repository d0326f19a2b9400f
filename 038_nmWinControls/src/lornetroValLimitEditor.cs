/*
 * Wraps a NumericUpDown as an integer editor. In read-only mode it hides the spinner and shows a
 * borderless TextBox that mirrors the same number, so only one of the two children is visible at a
 * time. Every value change refreshes the mirror before ValueChanged is raised, whether the change
 * was typed or set in code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public partial class lornetroValLimitEditor : UserControl
    {


        public lornetroValLimitEditor()
        {
            InitializeComponent();
        }

        public int Value
        {
            get
            {
                return (int)nudValue.Value;
            }
            set
            {
                // NumericUpDown throws when the value falls outside its range, which the designer
                // sets to 0..99999. The explicit refresh covers setting the current value again,
                // which raises no ValueChanged.
                nudValue.Value = value;
                UpdateReadOnlyTextBox();
            }
        }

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
                    // Text that is not an integer, or that falls outside 0..99999, is swallowed,
                    // and the value stays as it was.
                    Value = int.Parse(value);
                }
                catch
                {
                }
            }
        }
        private void UpdateReadOnlyTextBox()
        {
            dfReadOnlyVal.Text = Text;
        }

        private bool _readOnly;
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                // The BackColor switch keeps the area around the visible child matching it.
                dfReadOnlyVal.Visible = _readOnly = value;
                nudValue.Visible = !value;
                UpdateReadOnlyTextBox();
                this.BackColor = value ? SystemColors.Control : nudValue.BackColor;
            }
        }

        private void nudValue_ValueChanged(object sender, EventArgs e)
        {
            UpdateReadOnlyTextBox();
            RaiseValueChanged();
        }
        public event EventHandler ValueChanged;
        private void RaiseValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
    }
}
