// Texts of the about and activation dialogs that both language sets read from nmMUISupportForm, for
// 034 frmMain.ShownAndMenu.cs/ioso.cs, 044 dlgAbout.cs, 024 nmRegInfo.cs/nmActivationHelper.cs and the
// dlgAbout texts of this part.
namespace nmMUI
{
    public partial class nmMUISupportForm
    {
        public static readonly string csBuildYear = "2026";

        /// <summary>
        /// {0} is the edition that the caller adds; the dialogs of this part pass "".
        /// </summary>
        public static readonly string soldelin_frmAboutInProgDlg_Text = "About the program{0}";
        public static readonly string soldelin_frmAboutInProgDlg_Label_lbkLaw_Text = "This program is protected by copyright law and international treaties.";
        public static readonly string soldelin_frmAboutInProgDlg_TextBox_tbUserName_Text = "User name";
        public static readonly string soldelin_frmAboutInProgDlg_Label_lblVersion_Text = "Version";
        public static readonly string soldelin_frmAboutInProgDlg_LinkLabel_lnkLinkToIosoSite_Text = "www.vendor.example";
        public static readonly string soldelin_frmAboutInProgDlg_LinkLabel_lblProgIDText_Text = "Program ID:";
        public static readonly string soldelin_frmAboutInProgDlg_LinkLabel_lblActCodeText_Text = "Activation code:";
        public static readonly string soldelin_frmAboutInProgDlg_pbActivate = "Activate...";
        public static readonly string soldelin_frmAboutInProgDlg_pbLicServerSettings = "License server...";
        public static readonly string soldelin_frmAboutInProgDlg_Button_pbOk_Text = "OK";

        public static readonly string nmGrid_dlgUnhideColumn_Text = "Show columns";
    }
}
