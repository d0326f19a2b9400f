/*
 * Edits two colours, foreground and background, with a single nmColorCtrl1 editor, and the radio
 * buttons choose which of the public ForeColorValue and BackColorValue fields the editor is
 * showing. The caller fills both fields and may hide one choice through the visibility properties.
 * The Shown handler then loads the checked colour into the editor. Each radio switch stores the
 * editor value into the colour being left and loads the other one, and OK stores the final editor
 * value before closing with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace nmWinControls
{
    public partial class dlgForeBackgroundColor : nmForm
    {
        /// <summary>
        /// Read by the caller after OK. They are also written on each radio switch, so each holds
        /// whatever was last in the editor for its choice.
        /// </summary>
        public Color ForeColorValue;
        public Color BackColorValue;

        /// <summary>
        /// Both start true, so the radios are visible and the user can switch between the two
        /// colours.
        /// </summary>
        private bool _foreColorValueVisible = true;
        private bool _backColorValueVisible = true;

        public dlgForeBackgroundColor() : base()
        {
            InitializeComponent();
            InitTextValues();
        }

        private void InitTextValues()
        {
            Text = nmMUI.nmMUISupportForm.nmWinControls_dlgForeBackgroundColor_Text;
            rbForeColor.Text = nmMUI.nmMUISupportForm.nmWinControls_dlgForeBackgroundColor_rbForeColor_Text;
            rbBackColor.Text = nmMUI.nmMUISupportForm.nmWinControls_dlgForeBackgroundColor_rbBackColor_Text;

            pbOk.Text = nmMUI.nmMUISupportForm.nmWinControls_dlgForeBackgroundColor_pbOk_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmWinControls_dlgForeBackgroundColor_pbCancel_Text;
        }

        public bool ForeColorValueVisible
        {
            get => _foreColorValueVisible;
            set
            {
                _foreColorValueVisible = value;
                // Hiding the foreground choice leaves only background editable. Checking
                // rbBackColor unchecks rbForeColor, whose CheckedChanged handler saves the editor
                // value as ForeColorValue and loads BackColorValue. If background is already
                // checked no event fires, so the colour is loaded here.
                if (!_foreColorValueVisible)
                {
                    rbForeColor.Visible = rbBackColor.Visible = false;
                    if (!rbBackColor.Checked)
                    {
                        rbBackColor.Checked = true;
                    }
                    else
                    {
                        nmColorCtrl1.ColorValue = BackColorValue;
                    }
                }
                else
                {
                    // The radios reappear only when the other choice is not hidden too.
                    if (_backColorValueVisible)
                    {
                        rbForeColor.Visible = rbBackColor.Visible = true;
                    }
                }
            }
        }

        public bool BackColorValueVisible
        {
            get => _backColorValueVisible;
            set
            {
                _backColorValueVisible = value;
                // Mirror of ForeColorValueVisible with the roles swapped: foreground is forced and
                // ForeColorValue is loaded.
                if (!_backColorValueVisible)
                {
                    rbForeColor.Visible = rbBackColor.Visible = false;
                    if (!rbForeColor.Checked)
                    {
                        rbForeColor.Checked = true;
                    }
                    else
                    {
                        nmColorCtrl1.ColorValue = ForeColorValue;
                    }
                }
                else
                {
                    if (_foreColorValueVisible)
                    {
                        rbForeColor.Visible = rbBackColor.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only rbForeColor has this handler, but the two radios share a container, so checking
        /// either one changes rbForeColor.Checked and this runs on every switch. The editor still
        /// holds the colour being left, so it is saved before the other is loaded.
        /// </summary>
        private void rbForeColor_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rbForeColor.Checked)
            {
                BackColorValue = nmColorCtrl1.ColorValue;
                nmColorCtrl1.ColorValue = ForeColorValue;
            }
            else
            {
                ForeColorValue = nmColorCtrl1.ColorValue;
                nmColorCtrl1.ColorValue = BackColorValue;
            }
        }

        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // The editor value reaches a field only on a radio switch, so the current choice must
            // be saved here before closing.
            if (rbForeColor.Checked)
            {
                ForeColorValue = nmColorCtrl1.ColorValue;
            }
            else
            {
                BackColorValue = nmColorCtrl1.ColorValue;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void dlgForeBackgroundColor_Shown(object sender, System.EventArgs e)
        {
            if (rbForeColor.Checked)
            {
                nmColorCtrl1.ColorValue = ForeColorValue;
            }
            else
            {
                nmColorCtrl1.ColorValue = BackColorValue;
            }
        }
    }
    
}
