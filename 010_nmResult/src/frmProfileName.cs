// The dialog that asks for the name of a new result GUI profile (nmResultCtl "save profile as").
// OK is taken only for a non-empty name that no profile of ResultGUIProfiles carries yet.
using System;
using System.Collections;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;

namespace nmResult
{
    public class frmProfileName : nmWinControls.nmForm
    {
        private Label lblProfileName;
        private TextBox tbProfileName;
        private Button pbOk;
        private Button pbCancel;
        private HelpProvider helpProvider;

        public frmProfileName()
        {
            lblProfileName = new Label { Text = nmMUISupportForm.nmResult_nmResultCtl_Label_label8_Text, Left = 8, Top = 12, AutoSize = true };
            tbProfileName = new TextBox { Left = 8, Top = 32, Width = 300 };
            pbOk = new Button { Text = nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Button_pbOk_Text, Left = 152, Top = 64, Width = 75 };
            pbCancel = new Button { Text = nmMUISupportForm.nmGraphs_frmBaseGrphPropDlg_Button_pbCancel_Text, Left = 233, Top = 64, Width = 75, DialogResult = DialogResult.Cancel };
            pbOk.Click += pbOk_Click;
            helpProvider = new HelpProvider();
            helpProvider.SetHelpString(tbProfileName, nmMUISupportHelp.nmResult_frmProfileName_TextBox_tbProfileName_helpProvider_HelpString);
            helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmResult_frmProfileName_Button_pbOk_helpProvider_HelpString);
            Text = nmMUISupportForm.nmResult_nmResultCtl_Label_label8_Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(316, 96);
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            Controls.AddRange(new Control[] { lblProfileName, tbProfileName, pbOk, pbCancel });
        }

        public string UniqueProfileName
        {
            get { return tbProfileName.Text.Trim(); }
            set { tbProfileName.Text = value; }
        }

        public ArrayList ResultGUIProfiles { get; set; }

        private void pbOk_Click(object sender, EventArgs e)
        {
            string name = UniqueProfileName;
            if (name.Length == 0)
                return;
            if (ResultGUIProfiles != null)
                foreach (ResultGUIProfile profile in ResultGUIProfiles)
                    if (profile._sProfileUniqueName == name)
                    {
                        tbProfileName.Focus();
                        tbProfileName.SelectAll();
                        return;
                    }
            DialogResult = DialogResult.OK;
        }
    }
}
