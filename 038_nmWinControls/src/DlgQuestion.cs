/*
 * Shows a modal question with two radio-button answers and turns the choice into DialogResult.Yes
 * or DialogResult.No when OK is pressed; the cancel button returns DialogResult.Cancel through its
 * designer-set result. The parameterized constructor chains to the default one, so the layout and
 * the localized button captions exist before the caption, message and answer texts are applied.
 * The static ShowDialog creates, shows and disposes the form in one call. Text_Resize widens the
 * form whenever an auto-sized text control grows past it.
 */
using nmMUI;
using nmShared;
using System;
using System.Windows.Forms;

namespace nmWinControls
{
    public partial class dlgQuestion : nmForm
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public dlgQuestion()
        {
            InitializeComponent();
            InitHelpTextValues();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public dlgQuestion (string caption, string message, string yes, string no, bool showCancelButton) : this ()
        {
            Text = caption;
            TextMain = message;
            TextYes = yes;
            TextNo = no;
            // With the cancel button hidden, OK takes its position, so the one remaining button
            // sits at the bottom right.
            pbCancel.Visible = showCancelButton;
            if (!showCancelButton)
            {
                pbOk.Location = pbCancel.Location;
            }
        }

        /// <summary>
        /// Init helper text values
        /// </summary>
        private void InitHelpTextValues()
        {
            pbOk.Text = nmMUISupportForm.nmWinControls_dlgQuestion_pbOk_Text;
            pbCancel.Text = nmMUISupportForm.nmWinControls_dlgQuestion_pbCancel_Text;
        }


        /// <summary>
        /// Main response string
        /// </summary>
        public string TextMain
        {
            get { return lblMain.Text; }
            set { lblMain.Text = value; }
        }

        /// <summary>
        /// Yes response string
        /// </summary>
        public string TextYes
        {
            get { return rbYes.Text; }
            set { rbYes.Text = value; }
        }

        /// <summary>
        /// No response string
        /// </summary>
        public string TextNo
        {
            get { return rbNo.Text; }
            set { rbNo.Text = value; }
        }

        /// <summary>
        /// Click OK
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            // rbYes starts checked, so confirming without touching the radio buttons answers Yes.
            DialogResult = rbYes.Checked ? DialogResult.Yes : DialogResult.No;
        }

        /// <summary>
        /// Show dialog static
        /// </summary>
        public static DialogResult ShowDialog (Control parent, string caption, string message, string yes, string no, bool showCancelButton = true)
        {
            // The using block disposes the form once the modal loop ends, so the returned
            // DialogResult is the only output.
            using (dlgQuestion dlg = new dlgQuestion(caption, message, yes, no, showCancelButton))
            {
                return dlg.ShowDialog(parent);
            }
        }


        /// <summary>
        /// Autosize
        /// </summary>
        private void Text_Resize(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            // The margin on the right equals the picture's left offset (28). Example: a label at
            // Left 75 growing to Width 320 gives 75 + 320 + 28 = 423, and a narrower form widens
            // to 423; the form is never shrunk here.
            int right = c.Left + c.Width + picQuestion.Left;
            if (Width < right)
            {
                Width = right;
            }
        }
    }
}
