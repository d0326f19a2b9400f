// The two dialogs that frmMain opens: the start screen shown while the program loads (frmAboutDlg), and
// the about box with the registration of this copy and its activation (frmAboutInProgDlg). Activation goes
// through norteNo's nmActivationHelper.
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using nmMUI;
using nmSharedConst;
using norteNo;

namespace soldelin
{
    /// <summary>The start screen: the picture of the start screen file, without a frame, in the middle of the screen.</summary>
    public class frmAboutDlg : nmWinControls.nmForm
    {
        public frmAboutDlg(string sStartScreenPath)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(500, 300);
            if (!string.IsNullOrEmpty(sStartScreenPath) && File.Exists(sStartScreenPath))
            {
                BackgroundImage = Image.FromFile(sStartScreenPath);
                ClientSize = BackgroundImage.Size;
            }
        }
    }

    /// <summary>
    /// About the program: its version, the registration of this copy (from nmRegInfo for the project mode),
    /// its program ID, and activation (a licence file of this computer, or a licence from the licence server).
    /// </summary>
    public class frmAboutInProgDlg : nmWinControls.nmForm
    {
        public frmAboutInProgDlg(nmRegInfo regInfo, nmProjectMode projectMode)
        {
            Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 300);

            var tbInfo = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Location = new Point(8, 8), Size = new Size(464, 248) };
            string sProgID;
            try { sProgID = BitConverter.ToString(nmActivationHelper.GenerateProgIDByHWIDUniqCode()); }
            catch (Exception ex) { sProgID = ex.Message; }
            tbInfo.Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_Label_lblVersion_Text + " " + Application.ProductVersion + "\r\n\r\n"
                + (regInfo != null ? regInfo.GetOwnerRegInfoStr(projectMode) : nmMUISupportForm.soldelin_frmAboutInProgDlg_IsActivationNeed_Text) + "\r\n\r\n"
                + nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblProgIDText_Text + " " + sProgID;

            var pbActivate = new Button { Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_pbActivate, Location = new Point(8, 266), AutoSize = true };
            pbActivate.Click += (s, e) => Activate();
            var pbOk = new Button { Text = nmMUISupportForm.soldelin_frmAboutInProgDlg_Button_pbOk_Text, DialogResult = DialogResult.OK, Location = new Point(397, 266) };
            Controls.AddRange(new Control[] { tbInfo, pbActivate, pbOk });
            AcceptButton = CancelButton = pbOk;
        }

        /// <summary>
        /// Activates this computer's copy with a licence file that the user chooses: actSvr installs it in the
        /// licence folder, then it is loaded from there.
        /// </summary>
        public static new void Activate()
        {
            using (var dlg = new System.Windows.Forms.OpenFileDialog { Title = nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_rbLocalAct, Filter = "*.LIC|*.LIC|*.*|*.*" })
            {
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                try
                {
                    string sArgs = "0|" + BitConverter.ToString(nmActivationHelper.GetCrc32(dlg.FileName)) + "|\"" + dlg.FileName + "\"|I";
                    Process.Start(new ProcessStartInfo(Path.Combine(Application.StartupPath, "actSvr.exe"), sArgs)
                    { UseShellExecute = false, WorkingDirectory = Application.StartupPath }).WaitForExit();
                    ReportActivation();
                }
                catch (Exception ex)
                {
                    nmWinControls.nmMessageBox.ShowError(null, nmMUISupportForm.soldelin_frmAboutInProgDlg_BadLicFile_Text + ex.Message, nmMUISupportForm.soldelin_frmAboutInProgDlg_Text);
                }
            }
        }

        /// <summary>Activates this copy with a licence from the licence server at host:port.</summary>
        public static void ActivateFromNet(string sIPAddr, int iPort)
        {
            try
            {
                nmActivationHelper.ActivateFromServer(sIPAddr, iPort);
                ReportActivation();
            }
            catch (Exception ex)
            {
                nmWinControls.nmMessageBox.ShowError(null, ex.Message, nmMUISupportForm.soldelin_frmAboutInProgDlg_Text);
            }
        }

        static void ReportActivation()
        {
            if (nmActivationHelper.LoadActivationCodeFromDefaultPlace())
                nmWinControls.nmMessageBox.Show(nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblActDone, nmMUISupportForm.soldelin_frmAboutInProgDlg_Text);
            else
                nmWinControls.nmMessageBox.ShowError(null, nmMUISupportForm.soldelin_frmAboutInProgDlg_BadLicFile_Text, nmMUISupportForm.soldelin_frmAboutInProgDlg_Text);
        }
    }
}
