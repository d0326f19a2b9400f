/*
 * Shows the near-expiry license notice that nmRegInfo opens with the number of days remaining. The
 * close button cancels the dialog, and the other two controls pass a web link and a mail address
 * to the shell.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using nmMUI;

namespace norteNo
{
    public partial class frmLicWarning : nmWinControls.nmForm
    {
        public frmLicWarning()
        {
            InitializeComponent();
        }

        public frmLicWarning(String sDays)
        {
            InitializeComponent();
            // sDays fills the localized expiry format. The parameterless constructor leaves the
            // designer's placeholder text in place.
            lblWrnMSGDays.Text = string.Format( nmMUI.nmMUISupport.lornetroRegInfoLicenseExpires, sDays);
            pbWriteMail.Text = nmMUI.nmMUISupport.lornetroRegInfoLicenseCreateEmail;
            pbClose.Text = nmMUI.nmMUISupport.lornetroRegInfoLicenseClose;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(linkLabel1.Text);
        }

        private void pbWriteMail_Click(object sender, EventArgs e)
        {
            Process.Start("mailto:info@vendor.example");
        }
    }
}
