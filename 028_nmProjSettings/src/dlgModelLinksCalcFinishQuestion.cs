/*
 * A dialog shown after a calculation, with no control box and a single OK button, where the user
 * ticks where the results should be saved. The captions are replaced by localized strings at
 * construction. The caller can disable the initial-points option before showing it and reads both
 * checkbox states after it closes.
 */
using System.Windows.Forms;

using nmMUI;
using nmShared;

namespace nmProjSettings
{
    /// <summary>
    /// Summary description for dlgModelLinksCalcFinishQuestion.
    /// </summary>
    public partial class dlgModelLinksCalcFinishQuestion : nmWinControls.nmForm
    {
        public dlgModelLinksCalcFinishQuestion()
        {
            InitializeComponent();

            InitTextValues();
        }

        private void InitTextValues()
        {
            Text = nmMUISupportForm.nmProjSettings_dlgModelLinksCalcFinishQuestion_Text;
            lblInfo.Text = nmMUISupportForm.nmProjSettings_dlgModelLinksCalcFinishQuestion_lblInfo_Text;
            cbxToCurTaskInitPoints.Text = nmMUISupportForm.nmProjSettings_dlgModelLinksCalcFinishQuestion_cbxToCurTaskInitPoints_Text;
            cbxToParametricStudio.Text = nmMUISupportForm.nmProjSettings_dlgModelLinksCalcFinishQuestion_cbxToParametricStudio_Text;
            pbOk.Text = nmMUISupportForm.nmProjSettings_dlgModelLinksCalcFinishQuestion_pbOk_Text;
        }

        public bool ToCurTaskInitPointsChecked
        {
            get { return cbxToCurTaskInitPoints.Checked; }
        }

        public bool ToParametricStudio
        {
            get { return cbxToParametricStudio.Checked; }
        }

        /// <summary>
        /// Disabling the box does not clear it, so ToCurTaskInitPointsChecked still returns
        /// whatever state it held.
        /// </summary>
        public bool ToCurTaskInitPointsCheckedEnabled
        {
            get { return cbxToCurTaskInitPoints.Enabled; }
            set { cbxToCurTaskInitPoints.Enabled = value; }
        }
    }
}
