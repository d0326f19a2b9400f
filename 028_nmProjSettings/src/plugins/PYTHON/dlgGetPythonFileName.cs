/*
 * Shows a modal prompt that makes the user pick a Python source file, either by creating a new one
 * or by loading an existing one. The caller sets IP, and ConnectionSettingUID for remote loads,
 * before showing it. After an OK result it reads CreationType and Path2Src. Each button handler
 * sets the mode and path first and then sets DialogResult, which closes the modal form; if a
 * picker is cancelled, the prompt stays open with its earlier values.
 */
#region Usings
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace nmProjSettings.plugins.PYTHON
{
  public class dlgGetPythonFileName : Form
  {
    /// <summary>
    /// Passed to the connection loader only when loading from a remote machine.
    /// </summary>
    private string _connectionSettingsUID = "";
    private TypePythonCreation _creation_type;
    /// <summary>
    /// Holds the chosen path. It also pre-fills the remote browser, so a later remote Open starts
    /// from the last choice.
    /// </summary>
    private string _full_patch = "";
    /// <summary>
    /// Compared with the local machine IP to choose between local file dialogs and the remote
    /// network browser.
    /// </summary>
    private string _ip = "";
    private IContainer components;

    private Button pbCreate;

    private Button pbOpen;

    private Button pbCancel;

    private Label label3;

    private Label label1;

    public dlgGetPythonFileName()
    {
      this.InitializeComponent();
      // Must run after InitializeComponent, because the controls it relabels are created there and
      // their designer texts are replaced.
      this.InitTextValuesnmProjSettings_plugins_PYTHONdlgGetPythonFileName();
    }

	private void InitTextValuesnmProjSettings_plugins_PYTHONdlgGetPythonFileName()
	{
		this.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgGetPythonFileName_Text;
		this.pbCreate.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgGetPythonFileName_Button_pbCreate_Text;
		this.pbOpen.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgGetPythonFileName_Button_pbOpen_Text;
		this.pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgGetPythonFileName_Button_pbCancel_Text;
		this.label3.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgGetPythonFileName_Label_label3_Text;
		this.label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_plugins_PYTHON_dlgGetPythonFileName_Label_label1_Text;
	}

    private void pbCreate_Click(object sender, EventArgs e)
    {
      // Creating a file is only allowed when the target machine is the local one. Otherwise a
      // warning is shown and the prompt stays open without a result.
      if (nmLocalServerNetMachineInfo.csLocalMachineIP != this._ip)
      {
        MessageBox.Show(this,
          nmMUISupportForm.nmProjSettings_plugins_PYTHON_nmPythonEditor_Python_CreationSrcCodeWrn,
          nmMUISupportForm.nmProjSettings_plugins_PYTHON_nmPythonEditor_Python_CreationSrcCodeWrnCaption2);
        return;
      }
      using (var saveFileDialog = new SaveFileDialog())
      {
        saveFileDialog.Title =
          nmMessageBox.WrapCaption(nmMUISupportForm.nmProjSettings_plugins_PYTHON_nmPythonEditor_Python_CreationSrcCodeWrnCaption);
        saveFileDialog.CheckPathExists = true;
        saveFileDialog.RestoreDirectory = true;
        saveFileDialog.Filter = "Python source files(*.py)|*.py|All files (*.*)|*.*";
        saveFileDialog.FilterIndex = 1;
        // Cancelling the save picker returns early, leaving the path and creation type unchanged
        // and the prompt open.
        if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
          return;
        this._full_patch = saveFileDialog.FileName;
      }
      // CreationType is set before DialogResult, because setting DialogResult closes the modal
      // form and the caller then reads it.
      _creation_type = TypePythonCreation.tpcCreateAndSaveNew;
      base.DialogResult = DialogResult.OK;
    }

    public string ConnectionSettingUID
    {
      set { this._connectionSettingsUID = value; }
    }

    public string IP
    {
      set { _ip = value; }
    }

    /// <summary>
    /// Holds the enum's default value until a button handler completes successfully.
    /// </summary>
    public TypePythonCreation CreationType
    {
      get { return _creation_type; }
    }

    public string Path2Src
    {
      get { return this._full_patch; }
    }

    private void pbOpen_Click(object sender, EventArgs e)
    {
      if (nmLocalServerNetMachineInfo.csLocalMachineIP == this._ip)
      {
        using (var openFileDialog = new OpenFileDialog())
        {
          openFileDialog.Title =
            nmMessageBox.WrapCaption(nmMUISupportForm.nmProjSettings_plugins_PYTHON_nmPythonEditor_Python_LoadSrcCodeWrnCaption);
          openFileDialog.CheckPathExists = true;
          openFileDialog.CheckFileExists = true;
          openFileDialog.RestoreDirectory = true;
          openFileDialog.Filter = "Python source files(*.py)|*.py|All files (*.*)|*.*";
          openFileDialog.FilterIndex = 1;
          if (openFileDialog.ShowDialog(this) != DialogResult.OK)
            return;
          this._full_patch = openFileDialog.FileName;
        }
      }
      else
      {
        // If a network browser instance already exists, Open returns without opening another one.
        if (nmNetFileBrowser.Singleton != null)
        {
          return;
        }
        // The browser is built with the active project's IgnoreSchedule run condition and is
        // disposed when the block ends.
        using (var netFileBrowser = new nmNetFileBrowser(nmProjInfoCls.ActiveProject.RunConditions.
          IgnoreSchedule))
        {
          netFileBrowser.Connection = lornetroConnectionInfoHelper.LoadConnection(this._connectionSettingsUID);
          netFileBrowser.RemoteFullFileName = this._full_patch;
          // A non-OK result from the browser returns early, keeping the previous path.
          if (DialogResult.OK != netFileBrowser.ShowDialog((Control) this))
            return;
          this._full_patch = netFileBrowser.RemoteFullFileName;
        }
      }
      // Reached from either branch only after its picker returned OK.
      _creation_type = TypePythonCreation.tpcLoadExist;
      base.DialogResult = DialogResult.OK;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// pbCancel carries DialogResult.Cancel, so clicking it closes the prompt with Cancel.
    /// ControlBox is off, so the buttons are the only way out.
    /// </summary>
    private void InitializeComponent()
    {
      var componentResourceManager = new ComponentResourceManager(typeof (dlgGetPythonFileName));
      this.pbOpen = new Button();
      this.pbCreate = new Button();
      this.pbCancel = new Button();
      this.label3 = new Label();
      this.label1 = new Label();
      base.SuspendLayout();
      this.pbOpen.Location = new Point(177, 212);
      this.pbOpen.Margin = new Padding(3, 4, 3, 4);
      this.pbOpen.Name = "pbOpen";
      this.pbOpen.Size = new Size(135, 44);
      this.pbOpen.TabIndex = 3;
      this.pbOpen.Text = "Загрузить ";
      this.pbOpen.UseVisualStyleBackColor = true;
      this.pbOpen.Click += pbOpen_Click;
      this.pbCreate.ImageAlign = ContentAlignment.MiddleLeft;
      this.pbCreate.Location = new Point(12, 212);
      this.pbCreate.Margin = new Padding(3, 4, 3, 4);
      this.pbCreate.Name = "pbCreate";
      this.pbCreate.Size = new Size(135, 44);
      this.pbCreate.TabIndex = 2;
      this.pbCreate.Text = "Создать";
      this.pbCreate.UseVisualStyleBackColor = true;
      this.pbCreate.Click += pbCreate_Click;
      this.pbCancel.DialogResult = DialogResult.Cancel;
      this.pbCancel.ImageAlign = ContentAlignment.MiddleLeft;
      this.pbCancel.Location = new Point(339, 212);
      this.pbCancel.Margin = new Padding(3, 4, 3, 4);
      this.pbCancel.Name = "pbCancel";
      this.pbCancel.Size = new Size(135, 44);
      this.pbCancel.TabIndex = 4;
      this.pbCancel.Text = "Отмена";
      this.pbCancel.UseVisualStyleBackColor = true;
      this.label3.BackColor = SystemColors.Info;
      this.label3.Dock = DockStyle.Top;
      this.label3.Location = new Point(0, 59);
      this.label3.Name = "label3";
      this.label3.Padding = new Padding(5, 0, 5, 0);
      this.label3.Size = new Size(486, 142);
      this.label3.TabIndex = 13;
      this.label3.Text = componentResourceManager.GetString("label3.Text");
      this.label3.TextAlign = ContentAlignment.MiddleCenter;
      this.label1.Dock = DockStyle.Top;
      this.label1.Location = new Point(0, 0);
      this.label1.Name = "label1";
      this.label1.Padding = new Padding(10, 10, 10, 0);
      this.label1.Size = new Size(486, 59);
      this.label1.TabIndex = 14;
      this.label1.Text =
        "Для работы модели Python необходимо создать или загрузить файл с исходным кодом Python.";
      base.AutoScaleMode = AutoScaleMode.Inherit;
      base.ClientSize = new Size(486, 269);
      base.ControlBox = false;
      base.Controls.Add(this.label3);
      base.Controls.Add(this.label1);
      base.Controls.Add(this.pbCancel);
      base.Controls.Add(this.pbOpen);
      base.Controls.Add(this.pbCreate);
      base.FormBorderStyle = FormBorderStyle.FixedDialog;
      base.Margin = new Padding(3, 4, 3, 4);
      base.MaximizeBox = false;
      base.MinimizeBox = false;
      base.Name = "dlgGetPythonFileName";
      base.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Исходный код Python";
      base.ResumeLayout(false);
    }
  }
}
