/*
 * Shows an about box that reports the program's ID, its license state and its approximation mode,
 * and lets the user attach or request a license. The constructor fills in localized captions,
 * widens the process PATH, and then builds the info text. WriteRegInfoStr checks the private
 * license copy under the app's IOSOLibs folder, then the default-place license, and otherwise
 * reports a trial. The Activate button copies or deletes the private copy through an external
 * helper, possibly elevated, and then rebuilds the text. The PATH captured at construction is put
 * back when the form closes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using norteNo;
using nmShared;
using nmWinControls;
using CalraTo;
using nmSharedConst;

namespace SelteRex
{
  /// <summary>
  /// Modal about/activation dialog; every label and the info box are rewritten at runtime, so
  /// designer texts are only placeholders.
  /// </summary>
  public class dlgAbout : Form
  {
    /// <summary>
    /// Relative to the IOSOLibs folder under the app base directory; the combined path is where a
    /// private license copy is looked for and installed.
    /// </summary>
    private string _licSubPath = @"Access\IOSO_ACT_APPR.LIC";

    /// <summary>
    /// Stays null until a license loads or a request is made; GenerateRequestRegFile creates it on
    /// demand.
    /// </summary>
    protected nmRegInfo RegInfo;

    /// <summary>
    /// PATH as it was before the constructor extended it; RestoreSearchPath writes it back on
    /// close.
    /// </summary>
    private string _oldSearchPath;
    /// <summary>
    /// Static, so the last folder a license was picked from carries over to later instances of the
    /// dialog.
    /// </summary>
    private static string _openFileDialogInitialDirectory;

    private IContainer components;
    private Label lblProgID;
    private Label lblActCodeText;
    private Label lblProgIDText;
    private PictureBox pictureBox2;
    private LinkLabel lnkLinkToIosoSite;
    private Label lblCopyright;
    private Label lbkAboutProg;
    private TextBox dfInfo;
    private Label lbkLaw;
    private Button pbActivate;
    private Button pbOk;
    private Label lblVersion;
    private Button pbRequestLicense;
    private Label lblActCode;
    private ToolTip toolTip;

    /// <summary>
    /// Order matters: the text setup runs first and then the PATH is widened, so the activation
    /// calls in WriteRegInfoStr run with the extra folders searchable.
    /// </summary>
    public dlgAbout()
    {
      InitializeComponent();
      InitTextValues();
      ExtendSearchPath();
      // Replaces the bare version caption that InitTextValues set with that caption followed by
      // the number.
      string verInfo = nmMUI.nmMUISupport.Approximator.dlgAbout.lblVersion_Text + "1.3.19";
      lblVersion.Text = verInfo;
      WriteRegInfoStr();
    }

    private void InitTextValues()
    {
      Text = nmMUI.nmMUISupport.Approximator.dlgAbout.Text;
      lbkLaw.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lbkLaw_Text;
      dfInfo.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.tbUserName_Text;
      lbkAboutProg.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lbkAboutProg_Text;
      lblVersion.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lblVersion_Text;
      lblCopyright.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lblCopyright_Text;
      lnkLinkToIosoSite.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lnkLinkToIosoSite_Text;
      lblProgIDText.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lblProgIDText_Text;
      lblActCodeText.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.lblActCodeText_Text;

      pbOk.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.pbOk_Text;
      pbActivate.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.pbActivate_Text;
      pbRequestLicense.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.pbRequestLicense_Text;

      // Cleared here and filled later by WriteRegInfoStr, with "----" for no license or a code or
      // network caption otherwise.
      lblActCode.Text = "";

      toolTip.SetToolTip(pbRequestLicense, nmMUI.nmMUISupport.Approximator.dlgAbout.pbRequestLicense_ToolTip_Text);
    }

    private void ExtendSearchPath()
    {
      _oldSearchPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
      // Appends, not prepends, so existing PATH entries still win; the IOSOLibs folder and the
      // install path are added after them.
      string newPath = _oldSearchPath + ";" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IOSOLibs") + ";" + Program.GetIOSOInstallPath();
      Environment.SetEnvironmentVariable("PATH", newPath, EnvironmentVariableTarget.Process);
    }

    private void RestoreSearchPath()
    {
      Environment.SetEnvironmentVariable("PATH", _oldSearchPath, EnvironmentVariableTarget.Process);
    }

    private void GetRegInfo()
    {
      try
      {
        // Failures are reported in a message box and leave RegInfo null rather than aborting the
        // dialog.
        RegInfo = new nmRegInfo(this, false, true);
        RegInfo.LogIsLocked = true;
      }
      catch (Exception e)
      {
        nmMessageBox.Show(ActiveForm, nmMUI.nmMUISupport.iosoRegInfoRegErrorText + e.Message, nmMUI.nmMUISupport.iosoRegInfoRegErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    private void WriteRegInfoStr()
    {
      bool portableType = false;
      string licFileName = null;

      //try to get locked local license
      try
      {
        dfInfo.Text = nmMUI.nmMUISupport.Approximator.dlgAbout.tbUserName_Text;
        lblProgID.Text = BitConverter.ToString(nmActivationHelper.GenerateProgIDByHWIDUniqCode());
        //if portable - try to find specific file
        licFileName = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IOSOLibs"), _licSubPath);
        // A private copy under IOSOLibs takes precedence; the default-place license is only
        // consulted when that copy is absent.
        if (File.Exists(licFileName))
        {
          portableType = false;
          frmMain.AddToLog("dlgAbout. Portable license found: " + licFileName);
        }
        else
        {
          licFileName = norteNo.nmActivationHelper.GetLicenseFileNameFromDefaultPlace();
          // Here portableType is true only when neither license file exists; it then selects the
          // trial branch below.
          portableType = !File.Exists(licFileName);
          if (!portableType)
          {
            frmMain.AddToLog("dlgAbout. Default IOSO license found: " + licFileName);
          }
          else
          {
            frmMain.AddToLog("dlgAbout. IOSO license NOT found.");
          }
        }
        nmShared.nmUACSupport.SetUacShield(pbActivate);
      }
      catch (Exception ex)
      {
        nmMessageBox.Show(this, ex.Message);
      }

      // If portableType is true, the short-circuit skips LoadActivationCode, so the logged RetCode
      // stays at this initial 1.
      int errorCode = 1;
      bool activationNotLoaded = portableType || !nmActivationHelper.LoadActivationCode(licFileName, out errorCode);
      if (activationNotLoaded)
      {
        frmMain.AddToLog("License failed or not found. RetCode = " + errorCode);
        // Overwrites the shared CalcCore.DT with the trial limit date, which the text and the
        // expiry check both use.
        CalcCore.DT = nmActivationHelper.GetActivationLimitDate(CalcCore.DT);
        dfInfo.Text += String.Format(nmMUI.nmMUISupport.Approximator.dlgAbout.TrialVersionInfo, CalcCore.DT.ToString("dd MMMM yyyy"));
        if (DateTimeExtension.NowUTC(default(DateTime)) > CalcCore.DT)
        {
          dfInfo.Text += nmMUI.nmMUISupport.Approximator.dlgAbout.TrialVersionExpired;
        }
  
        lblActCode.Text = "----";
      }
      else
      {
        frmMain.AddToLog("License loaded.");
        GetRegInfo();
        int OType = nmActivationHelper.GetOptimType();
        // OType 3 is the network case; it shows a fixed caption instead of a decoded activation
        // code and skips the time-limit text.
        if (3 == OType) //network sim
        {
          dfInfo.Text += nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_rbNetworkLic + "\r\n";
          lblActCode.Text = nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_frmSelectActType_lblActCode;
        }
        else
        {
          dfInfo.Text += String.Format(nmMUI.nmMUISupport.iosoRegInfoOwnerText, "", "");
          lblActCode.Text = nmActivationHelper.GetUncodedActivationCode(licFileName);
        }
        dfInfo.Text += nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblActDone;
        if (3 != OType)
        {
          string actLimitStr = "";
          if (!nmActivationHelper.IsActivationTimeLimited())
          {
            actLimitStr = nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_LicTimeNotConstrMsg;
          }
          else
          {
            DateTime actDate = nmActivationHelper.GetActivationLimitDate();
            // Day and month are written without zero padding and joined by dots, for example day 5
            // of month 3 gives "5.3." and then the year.
            actLimitStr = "\r\n" + 
              nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_LinkLabel_lblActLimit + actDate.Day.ToString() + "." + actDate.Month.ToString() + "." + actDate.Year.ToString();
          }
          dfInfo.Text += actLimitStr;
        }

        int AType = nmActivationHelper.GetAproxType();
        frmMain.AddToLog("OType: " + OType.ToString() + "AType: " + AType.ToString());
        // OType 2 or 3 forces the extended mode. Otherwise AType 1 gives the standard text, any
        // other non-zero value gives the extended text, and 0 gives the unavailable message.
        AType = (2 == OType) || (3 == OType)? 2 : AType;
        frmMain.AddToLog("Result:" + AType.ToString());
        if (AType != 0)
        {
          dfInfo.Text += "\r\n" + 
            String.Format(nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_Format, (AType == 1 ? nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_Standard : nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_Extended));
        }
        else
        {
          dfInfo.Text += "\r\nАппроксимация недоступна. Лицензия должна предусматривать разрешение на оптимизацию и/или аппроксимацию.";
        }
      }
      // Runs for both the trial and the licensed branch, so the library credit line is always
      // last.
      dfInfo.AppendText("\r\n"); 
      dfInfo.AppendText(nmMUI.nmMUISupportForm.soldelin_frmAboutInProgDlg_Approximation_UsedAlglib);
      frmMain.AddToLog(dfInfo.Text + "\r\n");
    }

    /// <summary>
    /// Widens PATH the same way as the constructor, on top of the already widened value. It
    /// restores exactly what it read, even when Register throws, because the catch does not
    /// rethrow.
    /// </summary>
    private void GenerateRequestRegFile()
    {
      string oldPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
      string newPath = oldPath + ";" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IOSOLibs") + ";" + Program.GetIOSOInstallPath();
      Environment.SetEnvironmentVariable("PATH", newPath, EnvironmentVariableTarget.Process);
      try
      {
        if (RegInfo == null)
        {
          RegInfo = new nmRegInfo(this, false, true);
          RegInfo.LogIsLocked = true;
        }
        RegInfo.Register("appr1.0.0");
      }
      catch (Exception e)
      {
        nmMessageBox.Show(ActiveForm, nmMUI.nmMUISupport.iosoRegInfoRegErrorText + e.Message, nmMUI.nmMUISupport.iosoRegInfoRegErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      Environment.SetEnvironmentVariable("PATH", oldPath, EnvironmentVariableTarget.Process);
    }

    /// <summary>
    /// Deletion reuses the copy helper with an empty source argument.
    /// </summary>
    private void AdminDeleteFile(string path)
    {
      AdminCopyFile(null, path);
    }

    /// <summary>
    /// Runs ZalteVio.exe from the startup folder with two quoted arguments, and asks for elevation
    /// via "runas" when not already admin. Double quotes are stripped from the paths first, so they
    /// cannot break the quoting. It blocks until the helper exits, and a non-zero exit code becomes
    /// an exception that callers turn into an error message.
    /// </summary>
    private void AdminCopyFile(string pathSrc, string pathDst)
    {
      var startInfo = new ProcessStartInfo();
      startInfo.UseShellExecute = true;
      startInfo.WorkingDirectory = Application.StartupPath;
      startInfo.Arguments = String.Format(@"""{0}"" ""{1}""", pathSrc == null ? @"" : pathSrc.Replace(@"""", @""), pathDst.Replace(@"""", @""));
      startInfo.FileName = Path.Combine(Application.StartupPath, "ZalteVio.exe");
      if (!nmUACSupport.IsAdmin)
      {
        startInfo.Verb = "runas";
      }

      Process rp = Process.Start(startInfo);
      rp.WaitForExit();
      if (rp.ExitCode != 0)
      {
        throw new Exception("Error occurred.");
      }
    }

    private void pbActivate_Click(object sender, EventArgs e)
    {
      string fileName;
      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.RestoreDirectory = true;
        dialog.InitialDirectory = _openFileDialogInitialDirectory;
        dialog.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
        dialog.CheckPathExists = true;
        dialog.FileName = "IOSO_ACT_APR.LIC";
        dialog.Filter = "Файл лицензии IOSO (*.LIC)|*.LIC";

        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
          return;
        }

        fileName = dialog.FileName;
      }

      // Remembered before any checks, so even a cancelled switch reopens in this folder next time.
      _openFileDialogInitialDirectory = Path.GetDirectoryName(fileName);

      string licPath = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IOSOLibs"), _licSubPath);
      if (File.Exists(licPath))
      {
        FileInfo currFileInfo = new FileInfo(fileName);
        FileInfo licFileInfo = new FileInfo(licPath);
        //inform if curr and license are same
        if (currFileInfo.CreationTime == licFileInfo.CreationTime && currFileInfo.Length == licFileInfo.Length)
        {
          nmMessageBox.Show("Аппроксиматор уже настроен на работу с этой лицензией.");
          return;
        }
      }

      string norteNo = nmActivationHelper.GetLicenseFileNameFromDefaultPlace();
      // A case-insensitive match on both folder and name, after removing "_APPR" from the chosen
      // name, means the user picked the default-place license itself. For example, choosing
      // X_APPR.LIC in the folder of the default X.LIC counts as a match. Switching to that license
      // means deleting the private copy.
      if (String.Compare(Path.GetDirectoryName(fileName), Path.GetDirectoryName(norteNo), true) == 0 && String.Compare(Path.GetFileName(fileName).Replace(@"_APPR", @""), Path.GetFileName(norteNo), true) == 0)
      {
        if (File.Exists(licPath))
        {
          if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel("Аппроксиматор будет перенастроен на работу с лицензией полного пакета IOSO, установленного на этом компьютере.\r\nНа данный момент он настроен на работу со своей отдельной лицензией. При перенастройке эта лицензия будет удалена.\r\nПеренастроить на лицензию полного пакета IOSO?", MessageBoxDefaultButton.Button1))
          {
            return;
          }

          try
          {
            AdminDeleteFile(licPath);
          }
          catch (Exception)
          {
            nmMessageBox.ShowError("Ошибка при попытке удалить файл лицензии.");
            return;
          }
        }
        else
        {
          nmMessageBox.Show("Аппроксиматор уже настроен на работу с этой лицензией.");
          return;
        }
      }
      else
      {
        // Otherwise the chosen file becomes the private copy. The user must confirm when the
        // default license exists or when a private copy would be replaced.
        if (!File.Exists(licPath))
        {
          if (File.Exists(norteNo) && DialogResult.OK != nmMessageBox.ShowQuestionOkCancel("Аппроксиматор настроен на работу с лицензией полного пакета IOSO, установленного на этом компьютере.\r\nХотите переключить его на работу с отдельной лицензией аппроксиматора?", MessageBoxDefaultButton.Button1))
          {
            return;
          }
        }
        else if (DialogResult.OK != nmMessageBox.ShowQuestionOkCancel("Лицензия для аппроксиматора уже была установлена.\r\nХотите ее заменить?", MessageBoxDefaultButton.Button1))
        {
          return;
        }

        try
        {
          AdminCopyFile(fileName, licPath);
        }
        catch (Exception)
        {
          nmMessageBox.ShowError("Ошибка при попытке скопировать файл лицензии.");
          return;
        }
      }
      // Reached only after a successful copy or delete; every cancel or failure returns earlier.
      WriteRegInfoStr();
      nmMessageBox.Show("Лицензия подключена.");
    }

    private void pbRequestLicense_Click(object sender, EventArgs e)
    {
      GenerateRequestRegFile();
    }

    private void dlgAbout_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Undoes the constructor's PATH change whatever way the dialog was closed.
      RestoreSearchPath();
    }

    private void lnkLinkToIosoSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Passes the link caption to the shell, so the localized caption text must be an openable
      // address.
      Process.Start(lnkLinkToIosoSite.Text);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. Captions set here are replaced by InitTextValues, and the FormClosed wiring
    /// is what makes the PATH restore run.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(dlgAbout));
      lblProgID = new Label();
      lblActCodeText = new Label();
      lblProgIDText = new Label();
      lnkLinkToIosoSite = new lornetroLinkLabel();
      lblCopyright = new Label();
      lbkAboutProg = new Label();
      pictureBox2 = new PictureBox();
      dfInfo = new TextBox();
      lbkLaw = new Label();
      pbActivate = new Button();
      pbOk = new Button();
      lblVersion = new Label();
      pbRequestLicense = new Button();
      lblActCode = new Label();
      toolTip = new ToolTip(components);
      ((ISupportInitialize)pictureBox2).BeginInit();
      SuspendLayout();

      lblProgID.AutoSize = true;
      lblProgID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
      lblProgID.Location = new Point(226, 117);
      lblProgID.Name = "lblProgID";
      lblProgID.Size = new Size(65, 17);
      lblProgID.TabIndex = 24;
      lblProgID.Text = "lblProgID";

      lblActCodeText.AutoSize = true;
      lblActCodeText.Location = new Point(107, 139);
      lblActCodeText.Name = "lblActCodeText";
      lblActCodeText.Size = new Size(110, 17);
      lblActCodeText.TabIndex = 23;
      lblActCodeText.Text = "Код активации:";

      lblProgIDText.AutoSize = true;
      lblProgIDText.Location = new Point(106, 117);
      lblProgIDText.Name = "lblProgIDText";
      lblProgIDText.Size = new Size(114, 17);
      lblProgIDText.TabIndex = 22;
      lblProgIDText.Text = "Код программы:";

      lnkLinkToIosoSite.AutoSize = true;
      lnkLinkToIosoSite.Location = new Point(107, 96);
      lnkLinkToIosoSite.Name = "lnkLinkToIosoSite";
      lnkLinkToIosoSite.Size = new Size(122, 17);
      lnkLinkToIosoSite.TabIndex = 20;
      lnkLinkToIosoSite.TabStop = true;
      lnkLinkToIosoSite.Text = "www.vendor.example";
      lnkLinkToIosoSite.TextAlign = ContentAlignment.MiddleLeft;
      lnkLinkToIosoSite.LinkClicked += lnkLinkToIosoSite_LinkClicked;

      lblCopyright.AutoSize = true;
      lblCopyright.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
      lblCopyright.Location = new Point(105, 79);
      lblCopyright.Name = "lblCopyright";
      lblCopyright.Size = new Size(284, 17);
      lblCopyright.TabIndex = 19;
      lblCopyright.Text = "Copyright © 2018-2022  Northwind Labs";

      lbkAboutProg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lbkAboutProg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 204);
      lbkAboutProg.Location = new Point(105, 12);
      lbkAboutProg.Name = "lbkAboutProg";
      lbkAboutProg.Size = new Size(488, 48);
      lbkAboutProg.TabIndex = 18;
      lbkAboutProg.Text = "IOSO Аппроксиматор - программа для построения математических моделей с помощью аппроксимации";

      pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
      pictureBox2.Location = new Point(12, 12);
      pictureBox2.Name = "pictureBox2";
      pictureBox2.Size = new Size(88, 376);
      pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
      pictureBox2.TabIndex = 21;
      pictureBox2.TabStop = false;

      dfInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      dfInfo.Location = new Point(108, 170);
      dfInfo.Multiline = true;
      dfInfo.Name = "dfInfo";
      dfInfo.ReadOnly = true;
      dfInfo.ScrollBars = ScrollBars.Vertical;
      dfInfo.Size = new Size(482, 218);
      dfInfo.TabIndex = 26;

      lbkLaw.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      lbkLaw.ForeColor = Color.FromArgb(68, 68, 68);
      lbkLaw.Location = new Point(9, 391);
      lbkLaw.Name = "lbkLaw";
      lbkLaw.Size = new Size(586, 61);
      lbkLaw.TabIndex = 25;
      lbkLaw.Text = resources.GetString("lbkLaw.Text");

      pbActivate.Location = new Point(410, 468);
      pbActivate.Name = "pbActivate";
      pbActivate.Size = new Size(181, 27);
      pbActivate.TabIndex = 28;
      pbActivate.Text = "Активировать...";
      pbActivate.Click += pbActivate_Click;

      pbOk.DialogResult = DialogResult.OK;
      pbOk.Location = new Point(494, 502);
      pbOk.Name = "pbOk";
      pbOk.Size = new Size(96, 27);
      pbOk.TabIndex = 27;
      pbOk.Text = "OK";

      lblVersion.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
      lblVersion.Location = new Point(105, 60);
      lblVersion.Name = "lblVersion";
      lblVersion.Size = new Size(449, 19);
      lblVersion.TabIndex = 29;
      lblVersion.Text = "Версия 1.0.1";

      pbRequestLicense.Location = new Point(200, 468);
      pbRequestLicense.Name = "pbRequestLicense";
      pbRequestLicense.Size = new Size(203, 27);
      pbRequestLicense.TabIndex = 30;
      pbRequestLicense.Text = "Запросить лицензию...";
      toolTip.SetToolTip(pbRequestLicense, "Создать файл для запроса локальной лицензии на аппроксимацию.\r\nВНИМАНИЕ! Если аппроксиматор установлен в составе IOSO\r\nи действует лицензия IOSO, запрашивать локальную лицензию не надо.");
      pbRequestLicense.Click += pbRequestLicense_Click;

      lblActCode.AutoSize = true;
      lblActCode.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
      lblActCode.Location = new Point(226, 139);
      lblActCode.Name = "lblActCode";
      lblActCode.Size = new Size(112, 17);
      lblActCode.TabIndex = 31;
      lblActCode.Text = "не активирован";

      AcceptButton = pbOk;
      AutoScaleBaseSize = new Size(6, 15);
      ClientSize = new Size(603, 541);
      Controls.Add(lblActCode);
      Controls.Add(pbRequestLicense);
      Controls.Add(lblCopyright);
      Controls.Add(lblVersion);
      Controls.Add(pbActivate);
      Controls.Add(pbOk);
      Controls.Add(dfInfo);
      Controls.Add(lbkLaw);
      Controls.Add(lblProgID);
      Controls.Add(lblActCodeText);
      Controls.Add(lblProgIDText);
      Controls.Add(pictureBox2);
      Controls.Add(lnkLinkToIosoSite);
      Controls.Add(lbkAboutProg);
      ForeColor = Color.FromArgb(68, 68, 68);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      Icon = (Icon)resources.GetObject("$this.Icon");
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "dlgAbout";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "О программе IOSO Аппроксиматор";
      FormClosed += dlgAbout_FormClosed;
      ((ISupportInitialize)pictureBox2).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
