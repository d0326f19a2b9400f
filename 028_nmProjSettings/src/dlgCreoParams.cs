/*
 * A modal Windows Forms dialog that edits what happens after a calculation: whether to save the
 * Creo Parametric project, and which VRML, Parasolid, IGES, text STL and binary STL files to
 * write, each with a path. Callers set Model before any browse button is clicked, because
 * GetFileName reads the model's IP and connection fields. Params copies every option in and out as
 * one AdditParams value. Ticking a format's check box enables its path box and, where one exists,
 * its browse button. Each browse button sends its box's text through GetFileName, which picks a
 * local or a remote file depending on the model's machine.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmWinControls;
using nmShared;
using nmProjInfo;
using nmMUI;
using nmSharedConst;
using nmNetworkTools;

namespace nmProjSettings
{
  public class dlgCreoParams : Form
  {
    private Button pbCancel;
    private Button pbOk;
    private GroupBox gpAdditSWParam;
    private CheckBox cbSaveProject;
    private CheckBox cbSaveVrl;
    private CheckBox cbSaveParasolid;
    private CheckBox cbSaveIGES;
    private TextBox tbVrlFilePath;
    private Label label1;
    private Button pbGetVrmlFilePath;
    private Button pbGetParasolidFilePath;
    private Label label2;
    private TextBox tbParasolidFilePath;
    private Button pbGetIGESFilePath;
    private TextBox tbIGESFilePath;
    private Button pbGetSTLFilePath;
    private TextBox tbSTLTextFilePath;
    private CheckBox cbSaveSTLText;
    private TextBox tbFileBasePath;
    private Label label3;
    private CheckBox cbSaveSTLBinary;
    private TextBox tbSTLBinaryFilePath;
    private System.ComponentModel.Container components;
    /// <summary>
    /// Model set through the Model property; it stays null until then, and GetFileName dereferences
    /// it.
    /// </summary>
    private nmModelInfo _mi;
    /// <summary>
    /// Starts as the local client port constant and is replaced only through GuiRecivePort.
    /// </summary>
    private int _iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;

    public dlgCreoParams()
    {
      this.InitializeComponent();
      // Must follow InitializeComponent, because it writes captions onto the controls created
      // there and replaces the designer texts with localized ones.
      this.InitTextValues();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// All path boxes and browse buttons start disabled and hidden, and the CheckedChanged handlers
    /// wired here enable them. OK and Cancel carry DialogResult values, so clicking either closes
    /// the dialog with that result, and AcceptButton and CancelButton map Enter and Esc to them.
    /// </summary>
    private void InitializeComponent()
    {
      this.pbCancel = new Button();
      this.pbOk = new Button();
      this.gpAdditSWParam = new GroupBox();
      this.tbSTLBinaryFilePath = new TextBox();
      this.tbSTLTextFilePath = new TextBox();
      this.tbIGESFilePath = new TextBox();
      this.tbParasolidFilePath = new TextBox();
      this.tbVrlFilePath = new TextBox();
      this.cbSaveSTLBinary = new CheckBox();
      this.tbFileBasePath = new TextBox();
      this.label3 = new Label();
      this.pbGetSTLFilePath = new Button();
      this.cbSaveSTLText = new CheckBox();
      this.pbGetIGESFilePath = new Button();
      this.pbGetParasolidFilePath = new Button();
      this.label2 = new Label();
      this.pbGetVrmlFilePath = new Button();
      this.label1 = new Label();
      this.cbSaveIGES = new CheckBox();
      this.cbSaveParasolid = new CheckBox();
      this.cbSaveVrl = new CheckBox();
      this.cbSaveProject = new CheckBox();
      this.gpAdditSWParam.SuspendLayout();
      this.SuspendLayout();
      this.pbCancel.DialogResult = DialogResult.Cancel;
      this.pbCancel.Location = new Point(278, 345);
      this.pbCancel.Name = "pbCancel";
      this.pbCancel.Size = new Size(86, 27);
      this.pbCancel.TabIndex = 11;
      this.pbCancel.Text = "Отмена";
      this.pbOk.DialogResult = DialogResult.OK;
      this.pbOk.Location = new Point(182, 345);
      this.pbOk.Name = "pbOk";
      this.pbOk.Size = new Size(90, 27);
      this.pbOk.TabIndex = 10;
      this.pbOk.Text = "OK";
      this.gpAdditSWParam.Controls.Add((Control) this.tbSTLBinaryFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.tbSTLTextFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.tbIGESFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.tbParasolidFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.tbVrlFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.cbSaveSTLBinary);
      this.gpAdditSWParam.Controls.Add((Control) this.tbFileBasePath);
      this.gpAdditSWParam.Controls.Add((Control) this.label3);
      this.gpAdditSWParam.Controls.Add((Control) this.pbGetSTLFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.cbSaveSTLText);
      this.gpAdditSWParam.Controls.Add((Control) this.pbGetIGESFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.pbGetParasolidFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.label2);
      this.gpAdditSWParam.Controls.Add((Control) this.pbGetVrmlFilePath);
      this.gpAdditSWParam.Controls.Add((Control) this.label1);
      this.gpAdditSWParam.Controls.Add((Control) this.cbSaveIGES);
      this.gpAdditSWParam.Controls.Add((Control) this.cbSaveParasolid);
      this.gpAdditSWParam.Controls.Add((Control) this.cbSaveVrl);
      this.gpAdditSWParam.Controls.Add((Control) this.cbSaveProject);
      this.gpAdditSWParam.Location = new Point(10, 9);
      this.gpAdditSWParam.Name = "gpAdditSWParam";
      this.gpAdditSWParam.Size = new Size(354, 331);
      this.gpAdditSWParam.TabIndex = 12;
      this.gpAdditSWParam.TabStop = false;
      this.gpAdditSWParam.Text = "Дополнительные параметры интеграции";
      this.tbSTLBinaryFilePath.Enabled = false;
      this.tbSTLBinaryFilePath.Location = new Point(172, 257);
      this.tbSTLBinaryFilePath.Name = "tbSTLBinaryFilePath";
      this.tbSTLBinaryFilePath.Size = new Size(174, 22);
      this.tbSTLBinaryFilePath.TabIndex = 19;
      this.tbSTLBinaryFilePath.Visible = false;
      this.tbSTLTextFilePath.Enabled = false;
      this.tbSTLTextFilePath.Location = new Point(172, 223);
      this.tbSTLTextFilePath.Name = "tbSTLTextFilePath";
      this.tbSTLTextFilePath.Size = new Size(174, 22);
      this.tbSTLTextFilePath.TabIndex = 14;
      this.tbSTLTextFilePath.Visible = false;
      this.tbIGESFilePath.Enabled = false;
      this.tbIGESFilePath.Location = new Point(172, 185);
      this.tbIGESFilePath.Name = "tbIGESFilePath";
      this.tbIGESFilePath.Size = new Size(174, 22);
      this.tbIGESFilePath.TabIndex = 10;
      this.tbIGESFilePath.Visible = false;
      this.tbParasolidFilePath.Enabled = false;
      this.tbParasolidFilePath.Location = new Point(172, 148);
      this.tbParasolidFilePath.Name = "tbParasolidFilePath";
      this.tbParasolidFilePath.Size = new Size(174, 22);
      this.tbParasolidFilePath.TabIndex = 7;
      this.tbParasolidFilePath.Visible = false;
      this.tbVrlFilePath.Enabled = false;
      this.tbVrlFilePath.Location = new Point(172, 111);
      this.tbVrlFilePath.Name = "tbVrlFilePath";
      this.tbVrlFilePath.Size = new Size(174, 22);
      this.tbVrlFilePath.TabIndex = 4;
      this.tbVrlFilePath.Visible = false;
      this.cbSaveSTLBinary.Location = new Point(58, 257);
      this.cbSaveSTLBinary.Name = "cbSaveSTLBinary";
      this.cbSaveSTLBinary.Size = new Size(118, 28);
      this.cbSaveSTLBinary.TabIndex = 18;
      this.cbSaveSTLBinary.Text = "STL - бинарный";
      this.cbSaveSTLBinary.CheckedChanged += new EventHandler(this.cbSaveSTLBinary_CheckedChanged);
      this.tbFileBasePath.Location = new Point(92, 292);
      this.tbFileBasePath.Name = "tbFileBasePath";
      this.tbFileBasePath.ReadOnly = true;
      this.tbFileBasePath.Size = new Size(254, 22);
      this.tbFileBasePath.TabIndex = 17;
      this.label3.AutoSize = true;
      this.label3.Location = new Point(26, 295);
      this.label3.Name = "label3";
      this.label3.Size = new Size(60, 16);
      this.label3.TabIndex = 16;
      this.label3.Text = "в папку:";
      this.pbGetSTLFilePath.Enabled = false;
      this.pbGetSTLFilePath.Location = new Point(356, 223);
      this.pbGetSTLFilePath.Name = "pbGetSTLFilePath";
      this.pbGetSTLFilePath.Size = new Size(30, 26);
      this.pbGetSTLFilePath.TabIndex = 15;
      this.pbGetSTLFilePath.Text = "...";
      this.pbGetSTLFilePath.Visible = false;
      this.pbGetSTLFilePath.Click += new EventHandler(this.button1_Click);
      this.cbSaveSTLText.Location = new Point(56, 223);
      this.cbSaveSTLText.Name = "cbSaveSTLText";
      this.cbSaveSTLText.Size = new Size(172, 27);
      this.cbSaveSTLText.TabIndex = 13;
      this.cbSaveSTLText.Text = "STL - текстовый";
      this.cbSaveSTLText.CheckedChanged += new EventHandler(this.cbSaveSTL_CheckedChanged);
      this.pbGetIGESFilePath.Enabled = false;
      this.pbGetIGESFilePath.Location = new Point(358, 185);
      this.pbGetIGESFilePath.Name = "pbGetIGESFilePath";
      this.pbGetIGESFilePath.Size = new Size(28, 26);
      this.pbGetIGESFilePath.TabIndex = 12;
      this.pbGetIGESFilePath.Text = "...";
      this.pbGetIGESFilePath.Visible = false;
      this.pbGetIGESFilePath.Click += new EventHandler(this.pbGetIGESFilePath_Click);
      this.pbGetParasolidFilePath.Enabled = false;
      this.pbGetParasolidFilePath.Location = new Point(358, 148);
      this.pbGetParasolidFilePath.Name = "pbGetParasolidFilePath";
      this.pbGetParasolidFilePath.Size = new Size(28, 26);
      this.pbGetParasolidFilePath.TabIndex = 9;
      this.pbGetParasolidFilePath.Text = "...";
      this.pbGetParasolidFilePath.Visible = false;
      this.pbGetParasolidFilePath.Click += new EventHandler(this.pbGetParasolidFilePath_Click);
      this.label2.Location = new Point(20, 83);
      this.label2.Name = "label2";
      this.label2.Size = new Size(326, 19);
      this.label2.TabIndex = 8;
      this.label2.Text = "Сохранить файл данных в формате:";
      this.pbGetVrmlFilePath.Enabled = false;
      this.pbGetVrmlFilePath.Location = new Point(358, 111);
      this.pbGetVrmlFilePath.Name = "pbGetVrmlFilePath";
      this.pbGetVrmlFilePath.Size = new Size(28, 26);
      this.pbGetVrmlFilePath.TabIndex = 6;
      this.pbGetVrmlFilePath.Text = "...";
      this.pbGetVrmlFilePath.Visible = false;
      this.pbGetVrmlFilePath.Click += new EventHandler(this.pbGetVrmlFilePath_Click);
      this.label1.Location = new Point(20, 28);
      this.label1.Name = "label1";
      this.label1.Size = new Size(230, 18);
      this.label1.TabIndex = 5;
      this.label1.Text = "После окончания расчета";
      this.cbSaveIGES.Location = new Point(58, 185);
      this.cbSaveIGES.Name = "cbSaveIGES";
      this.cbSaveIGES.Size = new Size(66, 27);
      this.cbSaveIGES.TabIndex = 3;
      this.cbSaveIGES.Text = "IGES";
      this.cbSaveIGES.CheckedChanged += new EventHandler(this.cbSaveIGES_CheckedChanged);
      this.cbSaveParasolid.Location = new Point(58, 148);
      this.cbSaveParasolid.Name = "cbSaveParasolid";
      this.cbSaveParasolid.Size = new Size(106, 27);
      this.cbSaveParasolid.TabIndex = 2;
      this.cbSaveParasolid.Text = "Parasolid";
      this.cbSaveParasolid.CheckedChanged += new EventHandler(this.cbSaveParasolid_CheckedChanged);
      this.cbSaveVrl.Location = new Point(58, 111);
      this.cbSaveVrl.Name = "cbSaveVrl";
      this.cbSaveVrl.Size = new Size(86, 27);
      this.cbSaveVrl.TabIndex = 1;
      this.cbSaveVrl.Text = "VRML";
      this.cbSaveVrl.CheckedChanged += new EventHandler(this.cbSaveVrl_CheckedChanged);
      this.cbSaveProject.Location = new Point(20, 46);
      this.cbSaveProject.Name = "cbSaveProject";
      this.cbSaveProject.Size = new Size(284, 28);
      this.cbSaveProject.TabIndex = 0;
      this.cbSaveProject.Text = "Сохранять проект Creo Parametric";
      this.AcceptButton = (IButtonControl) this.pbOk;
      this.AutoScaleBaseSize = new Size(6, 15);
      this.CancelButton = (IButtonControl) this.pbCancel;
      this.ClientSize = new Size(375, 379);
      this.Controls.Add((Control) this.gpAdditSWParam);
      this.Controls.Add((Control) this.pbCancel);
      this.Controls.Add((Control) this.pbOk);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = nameof (dlgCreoParams);
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Дополнительные параметры";
      this.Load += new EventHandler(this.dlgCreoParams_Load);
      this.gpAdditSWParam.ResumeLayout(false);
      this.gpAdditSWParam.PerformLayout();
      this.ResumeLayout(false);
    }

    private void InitTextValues()
    {
      this.pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_Button_pbCancel_Text;
      this.pbOk.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_Button_pbOk_Text;
      this.gpAdditSWParam.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_GroupBox_gpAdditSWParam_Text;
      this.cbSaveSTLBinary.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveSTLBinary_Text;
      this.label3.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_Label_label3_Text;
      this.cbSaveSTLText.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveSTLText_Text;
      this.label2.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_Label_label2_Text;
      this.label1.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_Label_label1_Text;
      this.cbSaveIGES.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveIGES_Text;
      this.cbSaveParasolid.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveParasolid_Text;
      this.cbSaveVrl.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveVrl_Text;
      this.cbSaveProject.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveProject_Text;
      this.Text = nmMUISupportForm.nmProjSettings_dlgCreoParams_Text;
    }

    /// <summary>
    /// Keeps the VRML path box and its browse button in step with the check box. This also runs
    /// when the SaveVRML or Params setters change Checked.
    /// </summary>
    private void cbSaveVrl_CheckedChanged(object sender, EventArgs e)
    {
      this.tbVrlFilePath.Enabled = this.pbGetVrmlFilePath.Enabled = this.cbSaveVrl.Checked;
    }

    private void cbSaveParasolid_CheckedChanged(object sender, EventArgs e)
    {
      this.tbParasolidFilePath.Enabled = this.pbGetParasolidFilePath.Enabled = this.cbSaveParasolid.Checked;
    }

    private void cbSaveIGES_CheckedChanged(object sender, EventArgs e)
    {
      this.tbIGESFilePath.Enabled = this.pbGetIGESFilePath.Enabled = this.cbSaveIGES.Checked;
    }

    private void pbGetVrmlFilePath_Click(object sender, EventArgs e)
    {
      string sFileName = this.tbVrlFilePath.Text;
      // GetFileName leaves sFileName untouched when the user cancels, so the box keeps its
      // previous text.
      this.GetFileName(ref sFileName, nmMUI.nmMUISupport.csVRMLDataFileFilter);
      this.tbVrlFilePath.Text = sFileName;
    }

    /// <summary>
    /// Replaces sFileName only when the user confirms a choice. It uses a local open dialog when
    /// the model runs on this machine and a network file browser otherwise.
    /// </summary>
    private void GetFileName(ref string sFileName, string sFilter)
    {
      // This is a plain string comparison of IPs, so the same machine written as a different
      // address takes the remote branch.
      if (nmLocalServerNetMachineInfo.csLocalMachineIP == this._mi.IP)
      {
        using (OpenFileDialog openFileDialog = new OpenFileDialog())
        {
          openFileDialog.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.nmGraphPainterCtlFileCaption);
          openFileDialog.CheckPathExists = true;
          // With CheckFileExists set, only a file that already exists can be picked locally.
          openFileDialog.CheckFileExists = true;
          openFileDialog.RestoreDirectory = true;
          openFileDialog.FilterIndex = 1;
          openFileDialog.Filter = sFilter;
          if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            return;
          sFileName = openFileDialog.FileName;
        }
      }
      else
      {
        // If a network browser instance already exists, the method returns and leaves the name
        // unchanged.
        if (nmNetFileBrowser.Singleton != null)
          return;
        // The browser is built with the active project's IgnoreSchedule flag and connects with the
        // settings stored under the model's connectionSettingsUID.
        using (nmNetFileBrowser nmNetFileBrowser = new nmNetFileBrowser(nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule))
        {
          nmNetFileBrowser.Connection = lornetroConnectionInfoHelper.LoadConnection(this._mi.connectionSettingsUID);
          // The current path seeds the remote browser, so it opens at the previously chosen file.
          nmNetFileBrowser.RemoteFullFileName = sFileName;
          if (DialogResult.OK != nmNetFileBrowser.ShowDialog((Control) this))
            return;
          sFileName = nmNetFileBrowser.RemoteFullFileName;
        }
      }
    }

    private void pbGetParasolidFilePath_Click(object sender, EventArgs e)
    {
      string sFileName = this.tbParasolidFilePath.Text;
      this.GetFileName(ref sFileName, nmMUI.nmMUISupport.csParasolidDataFileFilter);
      this.tbParasolidFilePath.Text = sFileName;
    }

    private void pbGetIGESFilePath_Click(object sender, EventArgs e)
    {
      string sFileName = this.tbIGESFilePath.Text;
      this.GetFileName(ref sFileName, nmMUI.nmMUISupport.csIGESDataFileFilter);
      this.tbIGESFilePath.Text = sFileName;
    }

    public bool SaveProject
    {
      get
      {
        return this.cbSaveProject.Checked;
      }
      set
      {
        this.cbSaveProject.Checked = value;
      }
    }

    public bool SaveVRML
    {
      get
      {
        return this.cbSaveVrl.Checked;
      }
      set
      {
        this.cbSaveVrl.Checked = value;
      }
    }

    public bool SaveParasolid
    {
      get
      {
        return this.cbSaveParasolid.Checked;
      }
      set
      {
        this.cbSaveParasolid.Checked = value;
      }
    }

    public bool SaveIGES
    {
      get
      {
        return this.cbSaveIGES.Checked;
      }
      set
      {
        this.cbSaveIGES.Checked = value;
      }
    }

    public bool SaveSTLtext
    {
      get
      {
        return this.cbSaveSTLText.Checked;
      }
      set
      {
        this.cbSaveSTLText.Checked = value;
      }
    }

    public bool SaveSTLBinary
    {
      get
      {
        return this.cbSaveSTLBinary.Checked;
      }
      set
      {
        this.cbSaveSTLBinary.Checked = value;
      }
    }

    /// <summary>
    /// Write-only property.
    /// </summary>
    public nmModelInfo Model
    {
      set
      {
        this._mi = value;
        // Shows the folder of the model's LocalPath in the read-only box; for example,
        // "C:\m\part.prt" gives "C:\m". A null value throws here.
        this.tbFileBasePath.Text = System.IO.Path.GetDirectoryName(this._mi.LocalPath);
      }
    }

    public int GuiRecivePort
    {
      set
      {
        this._iGuiRecivePort = value;
      }
    }

    /// <summary>
    /// The getter builds a new AdditParams from the check boxes and path boxes on every read, so
    /// later edits in the dialog don't change an instance already returned.
    /// </summary>
    public AdditParams Params
    {
      get
      {
        return new AdditParams()
        {
          bUseSaveProject_mode = this.SaveProject,
          bSaveWRL_mode = this.SaveVRML,
          bSaveParaSolid_mode = this.SaveParasolid,
          bSaveIGES_mode = this.SaveIGES,
          bSaveSTLText_mode = this.SaveSTLtext,
          bSaveSTLBinary_mode = this.SaveSTLBinary,
          sWrlFilePath = this.tbVrlFilePath.Text,
          sParasolidFilePath = this.tbParasolidFilePath.Text,
          sIGESFilePath = this.tbIGESFilePath.Text,
          sSTLTextFilePath = this.tbSTLTextFilePath.Text,
          sSTLBinaryFilePath = this.tbSTLBinaryFilePath.Text
        };
      }
      // Check boxes are set first; each change fires its CheckedChanged handler, so the matching
      // path boxes are enabled before their texts are filled in.
      set
      {
        this.SaveProject = value.bUseSaveProject_mode;
        this.SaveVRML = value.bSaveWRL_mode;
        this.SaveParasolid = value.bSaveParaSolid_mode;
        this.SaveIGES = value.bSaveIGES_mode;
        this.SaveSTLtext = value.bSaveSTLText_mode;
        this.SaveSTLBinary = value.bSaveSTLBinary_mode;
        this.tbVrlFilePath.Text = value.sWrlFilePath;
        this.tbParasolidFilePath.Text = value.sParasolidFilePath;
        this.tbIGESFilePath.Text = value.sIGESFilePath;
        this.tbSTLTextFilePath.Text = value.sSTLTextFilePath;
        this.tbSTLBinaryFilePath.Text = value.sSTLBinaryFilePath;
      }
    }

    /// <summary>
    /// Browse handler for the text STL path; it follows the same read, pick and write-back steps as
    /// the other browse buttons.
    /// </summary>
    private void button1_Click(object sender, EventArgs e)
    {
      string sFileName = this.tbSTLTextFilePath.Text;
      this.GetFileName(ref sFileName, nmMUI.nmMUISupport.csSTLDataFileFilter);
      this.tbSTLTextFilePath.Text = sFileName;
    }

    private void cbSaveSTL_CheckedChanged(object sender, EventArgs e)
    {
      this.tbSTLTextFilePath.Enabled = this.pbGetSTLFilePath.Enabled = this.cbSaveSTLText.Checked;
    }

    private void dlgCreoParams_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The binary STL row has no browse button, so only its path box follows the check box.
    /// </summary>
    private void cbSaveSTLBinary_CheckedChanged(object sender, EventArgs e)
    {
      this.tbSTLBinaryFilePath.Enabled = this.cbSaveSTLBinary.Checked;
    }
  }
}
