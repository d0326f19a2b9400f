/*
 * Lets the user choose what is saved after a KOMPAS-3D calculation: the project itself and
 * geometry files in STL, IGES, STEP and VRML, plus a PNG screenshot. Each format has a check box
 * paired with a file-name box. Callers load settings through the Params setter and read them back
 * through the Params getter, which blanks the path of every format left unchecked. When a check
 * box changes, its handler enables the paired box and fills it, if empty, with a default name
 * built from the project file name. The browse buttons open either a local or a network file
 * dialog, depending on the machine address of the assigned model.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using nmMUI;
using nmProjInfo;
using nmSharedConst;
using nmNetworkTools;
using nmShared;
using System.Net.Sockets;

namespace nmProjSettings.plugins.ModelConnectionAPI
{
	/// <summary>
	/// Summary description for dlgKOMPASParams.
	/// </summary>
	public class dlgKOMPASParams : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.CheckBox cbSaveProject;
		private System.Windows.Forms.CheckBox cbSaveSTL;
		private System.Windows.Forms.CheckBox cbSaveIGES;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbSTLFilePath;
		private System.Windows.Forms.TextBox tbIGESFilePath;
		private System.Windows.Forms.TextBox tbFileBasePath;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox cbSaveSTEP;
		private System.Windows.Forms.TextBox tbSTEPFilePath;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Assigned through Model. GetFileName reads its IP and connection UID, so Model must be
		/// set before either browse button is used.
		/// </summary>
		nmModelInfo _mi = null;
		private Button pbGetSTLFilePath;
		private Button pbGetIGESFilePath;
		private Label label6;
		private TextBox tbScreenShootFileName;
		private CheckBox cbSaveScreenShoot;
		private TextBox tbVRMLFilePath;
		private CheckBox cbSaveVRML;
		private int _iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;
		/// <summary>
		/// Set only by the Params setter. The CheckedChanged handlers take its base name for
		/// default file names, and the Params getter returns it unchanged.
		/// </summary>
		private string _sProjectName = "";
		public dlgKOMPASParams()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitTextValues();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.cbSaveSTEP = new System.Windows.Forms.CheckBox();
			this.tbFileBasePath = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbSTEPFilePath = new System.Windows.Forms.TextBox();
			this.tbIGESFilePath = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbSTLFilePath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbSaveIGES = new System.Windows.Forms.CheckBox();
			this.cbSaveSTL = new System.Windows.Forms.CheckBox();
			this.cbSaveProject = new System.Windows.Forms.CheckBox();
			this.pbGetSTLFilePath = new System.Windows.Forms.Button();
			this.pbGetIGESFilePath = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.tbScreenShootFileName = new System.Windows.Forms.TextBox();
			this.cbSaveScreenShoot = new System.Windows.Forms.CheckBox();
			this.tbVRMLFilePath = new System.Windows.Forms.TextBox();
			this.cbSaveVRML = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(320, 370);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(86, 27);
			this.pbCancel.TabIndex = 11;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(224, 370);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(90, 27);
			this.pbOk.TabIndex = 10;
			this.pbOk.Text = "OK";
			// 
			// cbSaveSTEP
			// 
			this.cbSaveSTEP.Location = new System.Drawing.Point(51, 140);
			this.cbSaveSTEP.Name = "cbSaveSTEP";
			this.cbSaveSTEP.Size = new System.Drawing.Size(152, 28);
			this.cbSaveSTEP.TabIndex = 18;
			this.cbSaveSTEP.Text = "STEP";
			this.cbSaveSTEP.CheckedChanged += new System.EventHandler(this.cbSaveSTEP_CheckedChanged);
			// 
			// tbFileBasePath
			// 
			this.tbFileBasePath.Location = new System.Drawing.Point(109, 334);
			this.tbFileBasePath.Name = "tbFileBasePath";
			this.tbFileBasePath.ReadOnly = true;
			this.tbFileBasePath.Size = new System.Drawing.Size(297, 22);
			this.tbFileBasePath.TabIndex = 17;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 334);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 17);
			this.label3.TabIndex = 16;
			this.label3.Text = "в папке:";
			// 
			// tbSTEPFilePath
			// 
			this.tbSTEPFilePath.Enabled = false;
			this.tbSTEPFilePath.Location = new System.Drawing.Point(184, 142);
			this.tbSTEPFilePath.Name = "tbSTEPFilePath";
			this.tbSTEPFilePath.Size = new System.Drawing.Size(222, 22);
			this.tbSTEPFilePath.TabIndex = 19;
			// 
			// tbIGESFilePath
			// 
			this.tbIGESFilePath.Enabled = false;
			this.tbIGESFilePath.Location = new System.Drawing.Point(184, 114);
			this.tbIGESFilePath.Name = "tbIGESFilePath";
			this.tbIGESFilePath.Size = new System.Drawing.Size(222, 22);
			this.tbIGESFilePath.TabIndex = 10;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(322, 19);
			this.label2.TabIndex = 8;
			this.label2.Text = "Сохранение файлов геометрии в формате:";
			// 
			// tbSTLFilePath
			// 
			this.tbSTLFilePath.Enabled = false;
			this.tbSTLFilePath.Location = new System.Drawing.Point(184, 86);
			this.tbSTLFilePath.Name = "tbSTLFilePath";
			this.tbSTLFilePath.Size = new System.Drawing.Size(222, 22);
			this.tbSTLFilePath.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(231, 18);
			this.label1.TabIndex = 5;
			this.label1.Text = "После окончания расчета";
			// 
			// cbSaveIGES
			// 
			this.cbSaveIGES.Location = new System.Drawing.Point(51, 113);
			this.cbSaveIGES.Name = "cbSaveIGES";
			this.cbSaveIGES.Size = new System.Drawing.Size(127, 27);
			this.cbSaveIGES.TabIndex = 3;
			this.cbSaveIGES.Text = "IGES";
			this.cbSaveIGES.CheckedChanged += new System.EventHandler(this.cbSaveIGES_CheckedChanged);
			// 
			// cbSaveSTL
			// 
			this.cbSaveSTL.Location = new System.Drawing.Point(51, 85);
			this.cbSaveSTL.Name = "cbSaveSTL";
			this.cbSaveSTL.Size = new System.Drawing.Size(127, 27);
			this.cbSaveSTL.TabIndex = 2;
			this.cbSaveSTL.Text = "STL";
			this.cbSaveSTL.CheckedChanged += new System.EventHandler(this.cbSaveSTL_CheckedChanged);
			// 
			// cbSaveProject
			// 
			this.cbSaveProject.Location = new System.Drawing.Point(15, 33);
			this.cbSaveProject.Name = "cbSaveProject";
			this.cbSaveProject.Size = new System.Drawing.Size(285, 28);
			this.cbSaveProject.TabIndex = 0;
			this.cbSaveProject.Text = "Сохранять проект КОМПАС-3D";
			// 
			// pbGetSTLFilePath
			// 
			this.pbGetSTLFilePath.Enabled = false;
			this.pbGetSTLFilePath.Location = new System.Drawing.Point(531, 86);
			this.pbGetSTLFilePath.Name = "pbGetSTLFilePath";
			this.pbGetSTLFilePath.Size = new System.Drawing.Size(28, 26);
			this.pbGetSTLFilePath.TabIndex = 9;
			this.pbGetSTLFilePath.Text = "...";
			this.pbGetSTLFilePath.Visible = false;
			this.pbGetSTLFilePath.Click += new System.EventHandler(this.pbGetSTLFilePath_Click);
			// 
			// pbGetIGESFilePath
			// 
			this.pbGetIGESFilePath.Enabled = false;
			this.pbGetIGESFilePath.Location = new System.Drawing.Point(531, 114);
			this.pbGetIGESFilePath.Name = "pbGetIGESFilePath";
			this.pbGetIGESFilePath.Size = new System.Drawing.Size(28, 26);
			this.pbGetIGESFilePath.TabIndex = 12;
			this.pbGetIGESFilePath.Text = "...";
			this.pbGetIGESFilePath.Visible = false;
			this.pbGetIGESFilePath.Click += new System.EventHandler(this.pbGetIGESFilePath_Click);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(51, 235);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(355, 92);
			this.label6.TabIndex = 27;
			this.label6.Text = "* PNG - Сохранение скриншота геометрии. Скриншот формируется только в режиме \"Пок" +
    "азывать GUI\" свойств математической модели КОМПАС-3D.";
			// 
			// tbScreenShootFileName
			// 
			this.tbScreenShootFileName.Enabled = false;
			this.tbScreenShootFileName.Location = new System.Drawing.Point(184, 199);
			this.tbScreenShootFileName.Name = "tbScreenShootFileName";
			this.tbScreenShootFileName.Size = new System.Drawing.Size(222, 22);
			this.tbScreenShootFileName.TabIndex = 26;
			// 
			// cbSaveScreenShoot
			// 
			this.cbSaveScreenShoot.Location = new System.Drawing.Point(51, 190);
			this.cbSaveScreenShoot.Name = "cbSaveScreenShoot";
			this.cbSaveScreenShoot.Size = new System.Drawing.Size(152, 42);
			this.cbSaveScreenShoot.TabIndex = 25;
			this.cbSaveScreenShoot.Text = "PNG*";
			this.cbSaveScreenShoot.CheckedChanged += new System.EventHandler(this.cbSaveScreenShoot_CheckedChanged);
			// 
			// tbVRMLFilePath
			// 
			this.tbVRMLFilePath.Enabled = false;
			this.tbVRMLFilePath.Location = new System.Drawing.Point(184, 171);
			this.tbVRMLFilePath.Name = "tbVRMLFilePath";
			this.tbVRMLFilePath.Size = new System.Drawing.Size(222, 22);
			this.tbVRMLFilePath.TabIndex = 29;
			// 
			// cbSaveVRML
			// 
			this.cbSaveVRML.Location = new System.Drawing.Point(51, 169);
			this.cbSaveVRML.Name = "cbSaveVRML";
			this.cbSaveVRML.Size = new System.Drawing.Size(152, 28);
			this.cbSaveVRML.TabIndex = 28;
			this.cbSaveVRML.Text = "VRML";
			this.cbSaveVRML.CheckedChanged += new System.EventHandler(this.cbSaveVRML_CheckedChanged);
			// 
			// dlgKOMPASParams
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(418, 411);
			this.Controls.Add(this.tbVRMLFilePath);
			this.Controls.Add(this.cbSaveVRML);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbScreenShootFileName);
			this.Controls.Add(this.tbFileBasePath);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.tbSTEPFilePath);
			this.Controls.Add(this.cbSaveProject);
			this.Controls.Add(this.pbGetIGESFilePath);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbIGESFilePath);
			this.Controls.Add(this.cbSaveSTL);
			this.Controls.Add(this.pbGetSTLFilePath);
			this.Controls.Add(this.cbSaveIGES);
			this.Controls.Add(this.tbSTLFilePath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbSaveSTEP);
			this.Controls.Add(this.cbSaveScreenShoot);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgKOMPASParams";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Параметры интеграции КОМПАС-3D";
			this.Load += new System.EventHandler(this.dlgNXParams_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region		Методы
		private void InitTextValues()
		{
		}

		/// <summary>
		/// Enables the STL box and its browse button together with the check box. An empty box gets
		/// a default name: for a project "C:\work\part.m3d" it becomes "part.stl", and with no
		/// project name it becomes ".stl".
		/// </summary>
		private void cbSaveSTL_CheckedChanged(object sender, System.EventArgs e)
		{
			tbSTLFilePath.Enabled = pbGetSTLFilePath.Enabled = cbSaveSTL.Checked;
			// The test does not look at the new check state, so unchecking also fills an empty
			// box.
			if (tbSTLFilePath.TextLength == 0)
			{
				tbSTLFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".stl";
			}
		}

		private void cbSaveIGES_CheckedChanged(object sender, System.EventArgs e)
		{
			tbIGESFilePath.Enabled = pbGetIGESFilePath.Enabled = cbSaveIGES.Checked;
			if (tbIGESFilePath.TextLength == 0)
			{
				tbIGESFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".igs";
			}
		}

		/// <summary>
		/// Lets the user pick a file and writes the choice into sFileName. On cancel, sFileName
		/// keeps the value passed in, so callers can always write it back to their text box.
		/// </summary>
		private void GetFileName(ref string sFileName, string sFilter)
		{
			// An IP equal to the local machine's address means the model is on this computer, so a
			// plain OpenFileDialog is used and it accepts only existing files. Any other address
			// goes to the network browser.
			if (nmLocalServerNetMachineInfo.csLocalMachineIP == _mi.IP)
			{
				using (OpenFileDialog ofdialog = new OpenFileDialog())
				{
					ofdialog.Title = nmWinControls.nmMessageBox.WrapCaption(nmMUISupport.nmGraphPainterCtlFileCaption);
					ofdialog.CheckPathExists = true;
					ofdialog.CheckFileExists = true;
					ofdialog.RestoreDirectory = true;
					ofdialog.FilterIndex = 1;
					ofdialog.Filter = sFilter;

					if (ofdialog.ShowDialog(this) != DialogResult.OK)
						return;
					sFileName = ofdialog.FileName;
				}
			}
			else
			{
				// Only one network browser is opened at a time. If one already exists, the method
				// returns and the name is left as it was.
				if (nmNetFileBrowser.Singleton != null)
					return;
				using (nmNetFileBrowser m_probe = new nmNetFileBrowser(nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule))
				{
					// The browser connects with the settings stored under the model's UID and
					// starts at the current name.
					m_probe.Connection = lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
					m_probe.RemoteFullFileName = sFileName;
					if (DialogResult.OK != m_probe.ShowDialog(this))
						return;
					sFileName = m_probe.RemoteFullFileName;
				}
			}
		}
		#region Event handling
		private void pbGetSTLFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName = tbSTLFilePath.Text;
			GetFileName(ref sFileName, nmMUISupport.csSTLDataFileFilter);
			tbSTLFilePath.Text = sFileName;
		}

		private void pbGetIGESFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName = tbIGESFilePath.Text;
			GetFileName(ref sFileName, nmMUISupport.csIGESDataFileFilter);
			tbIGESFilePath.Text = sFileName;
		}
		#endregion
		#endregion

		#region Свойства
		public bool SaveProject
		{
			get { return cbSaveProject.Checked; }
			set { cbSaveProject.Checked = value; }
		}
		public bool SaveSTL
		{
			get { return cbSaveSTL.Checked; }
			set { cbSaveSTL.Checked = value; }
		}

		public bool SaveIGES
		{
			get { return cbSaveIGES.Checked; }
			set { cbSaveIGES.Checked = value; }
		}
		public bool SaveSTEP
		{
			get { return cbSaveSTEP.Checked; }
			set { cbSaveSTEP.Checked = value; }
		}
		public bool SaveVRML
		{
			get { return cbSaveVRML.Checked; }
			set { cbSaveVRML.Checked = value; }
		}
		#region Интерфейсные свойства
		public nmModelInfo Model
		{
			set
			{
				_mi = value;
				tbFileBasePath.Text = System.IO.Path.GetDirectoryName(_mi.LocalPath);
			}
		}

		public int GuiRecivePort
		{
			set { _iGuiRecivePort = value; }
		}
		#endregion
		/// <summary>
		/// Each read builds a new AdditCMPSParams object. The path of each unchecked format is sent
		/// as "", so a name typed into a disabled box is not passed on.
		/// </summary>
		public AdditCMPSParams Params
		{
			get
			{
				AdditCMPSParams p = new AdditCMPSParams();
				p.bUseSaveProject_mode = SaveProject;
				p.bSaveSTL_mode = SaveSTL;
				p.bSaveIGES_mode = SaveIGES;
				p.bSaveSTEP_mode = SaveSTEP;
				p.bSaveVRML_mode = SaveVRML;
				p.sSTLFilePath = p.bSaveSTL_mode ? tbSTLFilePath.Text : "";
				p.sIGESFilePath = p.bSaveIGES_mode ? tbIGESFilePath.Text : "";
				p.sSTEPFilePath = p.bSaveSTEP_mode ? tbSTEPFilePath.Text : "";
				p.sVRMLFilePath = p.bSaveVRML_mode ? tbVRMLFilePath.Text : "";
				p.bSaveScreenShoot = SaveScreenShoot;
				p.sScreenShootFileName = p.bSaveScreenShoot ? tbScreenShootFileName.Text : "";
				p.sProjectFileName = _sProjectName;

				return p;
			}
			set
			{
				// The project name is set first. Setting Checked raises CheckedChanged only when
				// the value changes, and those handlers then build their defaults from the new
				// name. After that, the text boxes are overwritten with the stored paths,
				// including empty ones.
				_sProjectName = value.sProjectFileName;
				// This overwrites the folder shown by the Model setter, so the later of the two
				// setters decides the displayed folder.
				tbFileBasePath.Text = string.IsNullOrEmpty(_sProjectName) ? "" : System.IO.Path.GetDirectoryName(_sProjectName);
				SaveProject = value.bUseSaveProject_mode;
				SaveSTL = value.bSaveSTL_mode;
				SaveIGES = value.bSaveIGES_mode;
				SaveSTEP = value.bSaveSTEP_mode;
				SaveVRML = value.bSaveVRML_mode;
				tbSTLFilePath.Text = value.sSTLFilePath;
				tbIGESFilePath.Text = value.sIGESFilePath;
				tbSTEPFilePath.Text = value.sSTEPFilePath;
				SaveScreenShoot = value.bSaveScreenShoot;
				tbVRMLFilePath.Text = value.sVRMLFilePath;
				tbScreenShootFileName.Text = value.sScreenShootFileName;
			}
		}

		public bool SaveScreenShoot
		{
			get { return cbSaveScreenShoot.Checked; }
			set { cbSaveScreenShoot.Checked = value; }
		}

		#endregion

		private void dlgNXParams_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// STEP, VRML and PNG follow the STL pattern, but they have no browse button to enable.
		/// </summary>
		private void cbSaveSTEP_CheckedChanged(object sender, EventArgs e)
		{
			tbSTEPFilePath.Enabled = cbSaveSTEP.Checked;
			if (tbSTEPFilePath.TextLength == 0)
			{
				tbSTEPFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".stp";
			}
		}

		private void cbSaveScreenShoot_CheckedChanged(object sender, EventArgs e)
		{
			tbScreenShootFileName.Enabled = cbSaveScreenShoot.Checked;
			if (tbScreenShootFileName.TextLength == 0)
			{
				tbScreenShootFileName.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".png";
			}
		}

		private void cbSaveVRML_CheckedChanged(object sender, EventArgs e)
		{
			tbVRMLFilePath.Enabled = cbSaveVRML.Checked;
			if (tbVRMLFilePath.TextLength == 0)
			{
				tbVRMLFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".wrl";
			}
		}
	}
}
