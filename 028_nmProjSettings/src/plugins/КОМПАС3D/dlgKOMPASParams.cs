/*
 * Runs a modal dialog that sets what the KOMPAS-3D integration saves after a calculation ends: the
 * project, STL, IGES, STEP, VRML, C3D and PNG screenshot files, each with its own file-name box,
 * plus a flag to ignore non-critical warnings. The caller assigns Params, and optionally Model,
 * before showing the dialog, and reads Params back after OK. The Params setter stores the project
 * name first, so that checkbox handlers can fill in default names from it; it then overwrites
 * those names with the stored paths. The STL and IGES browse buttons call GetFileName, which uses
 * a local open dialog or a network file browser depending on the model's machine.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmMUI;

namespace nmProjSettings.plugins.КОМПАС3D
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
			private System.Windows.Forms.Button pbGetSTLFilePath;
			private System.Windows.Forms.Button pbGetIGESFilePath;
			private System.Windows.Forms.Label label6;
			private System.Windows.Forms.TextBox tbScreenShootFileName;
			private System.Windows.Forms.CheckBox cbSaveScreenShoot;
			private System.Windows.Forms.TextBox tbVRMLFilePath;
			private System.Windows.Forms.CheckBox cbSaveVRML;
			private System.Windows.Forms.TextBox tbC3DFilePath;
			private System.Windows.Forms.CheckBox cbSaveC3D;
			private System.Windows.Forms.Label label4;
			private System.Windows.Forms.Panel panel1;
			private System.Windows.Forms.CheckBox cbIgnoreWarning;

			/// <summary>
			/// Holds the model assigned through Model; GetFileName reads its IP and its connection
			/// settings UID.
			/// </summary>
			private nmProjInfo.nmModelInfo _mi;
			/// <summary>
			/// Starts from the shared local-client port constant; the write-only GuiRecivePort
			/// setter can replace it.
			/// </summary>
			private int _iGuiRecivePort = nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort;
			/// <summary>
			/// Stays empty until Params is assigned. Every default-name handler takes its base name
			/// from this value, and the Params getter returns it unchanged as sProjectFileName.
			/// </summary>
			private string _sProjectName = "";
			
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;

			public dlgKOMPASParams()
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				InitTextValues();

			}

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				// Managed components are released only on an explicit Dispose call, not when
				// running from the finalizer.
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				// The base call always runs, so the form's own controls and handle are released in
				// both cases.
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
        this.tbC3DFilePath = new System.Windows.Forms.TextBox();
        this.cbSaveC3D = new System.Windows.Forms.CheckBox();
        this.label4 = new System.Windows.Forms.Label();
        this.panel1 = new System.Windows.Forms.Panel();
        this.cbIgnoreWarning = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // 
        // pbCancel
        // 
        this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.pbCancel.Location = new System.Drawing.Point(320, 435);
        this.pbCancel.Name = "pbCancel";
        this.pbCancel.Size = new System.Drawing.Size(86, 31);
        this.pbCancel.TabIndex = 11;
        this.pbCancel.Text = "Отмена";
        // 
        // pbOk
        // 
        this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.pbOk.Location = new System.Drawing.Point(219, 435);
        this.pbOk.Name = "pbOk";
        this.pbOk.Size = new System.Drawing.Size(95, 31);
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
        this.tbFileBasePath.Location = new System.Drawing.Point(109, 399);
        this.tbFileBasePath.Name = "tbFileBasePath";
        this.tbFileBasePath.ReadOnly = true;
        this.tbFileBasePath.Size = new System.Drawing.Size(297, 22);
        this.tbFileBasePath.TabIndex = 17;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(12, 399);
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
        this.label2.Size = new System.Drawing.Size(394, 19);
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
        this.label6.Location = new System.Drawing.Point(72, 293);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(334, 72);
        this.label6.TabIndex = 27;
        this.label6.Text = "* PNG - Сохранение скриншота геометрии. \r\nФайл сохраняеится для каждый итерации.\r" +
    "\n";
        // 
        // tbScreenShootFileName
        // 
        this.tbScreenShootFileName.Enabled = false;
        this.tbScreenShootFileName.Location = new System.Drawing.Point(184, 257);
        this.tbScreenShootFileName.Name = "tbScreenShootFileName";
        this.tbScreenShootFileName.Size = new System.Drawing.Size(222, 22);
        this.tbScreenShootFileName.TabIndex = 26;
        // 
        // cbSaveScreenShoot
        // 
        this.cbSaveScreenShoot.Location = new System.Drawing.Point(51, 248);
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
        // tbC3DFilePath
        // 
        this.tbC3DFilePath.Enabled = false;
        this.tbC3DFilePath.Location = new System.Drawing.Point(184, 200);
        this.tbC3DFilePath.Name = "tbC3DFilePath";
        this.tbC3DFilePath.Size = new System.Drawing.Size(222, 22);
        this.tbC3DFilePath.TabIndex = 31;
        // 
        // cbSaveC3D
        // 
        this.cbSaveC3D.Location = new System.Drawing.Point(51, 198);
        this.cbSaveC3D.Name = "cbSaveC3D";
        this.cbSaveC3D.Size = new System.Drawing.Size(152, 28);
        this.cbSaveC3D.TabIndex = 30;
        this.cbSaveC3D.Text = "C3D";
        this.cbSaveC3D.CheckedChanged += new System.EventHandler(this.cbSaveC3D_CheckedChanged);
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(12, 229);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(141, 17);
        this.label4.TabIndex = 32;
        this.label4.Text = "Сохраняемый файл:";
        // 
        // panel1
        // 
        this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panel1.Location = new System.Drawing.Point(183, 240);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(223, 1);
        this.panel1.TabIndex = 33;
        // 
        // cbIgnoreWarning
        // 
        this.cbIgnoreWarning.Location = new System.Drawing.Point(51, 334);
        this.cbIgnoreWarning.Name = "cbIgnoreWarning";
        this.cbIgnoreWarning.Size = new System.Drawing.Size(355, 46);
        this.cbIgnoreWarning.TabIndex = 34;
        this.cbIgnoreWarning.Text = "Игнорировать некритичные предупреждения";
        // 
        // dlgKOMPASParams
        // 
        this.AcceptButton = this.pbOk;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.CancelButton = this.pbCancel;
        this.ClientSize = new System.Drawing.Size(418, 486);
        this.Controls.Add(this.cbIgnoreWarning);
        this.Controls.Add(this.label4);
        this.Controls.Add(this.tbC3DFilePath);
        this.Controls.Add(this.cbSaveC3D);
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
        this.Controls.Add(this.panel1);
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
			private void InitTextValues()
			{
			}

			/// <summary>
			/// Fills in a default name only when the box is empty, so a name the user typed
			/// survives toggling; this also runs on unchecking. For a project "C:\work\pump.m3d"
			/// the default is "pump.stl"; with an empty project name it is just ".stl".
			/// </summary>
			private void cbSaveSTL_CheckedChanged(object sender, System.EventArgs e)
			{
				// The chained assignment gives the text box and its browse button the same enabled
				// state as the checkbox.
				tbSTLFilePath.Enabled = pbGetSTLFilePath.Enabled = cbSaveSTL.Checked;

				if(tbSTLFilePath.TextLength == 0)
				{
					tbSTLFilePath.Text = 
						System.IO.Path.GetFileNameWithoutExtension(_sProjectName) + ".stl";
				}

			}

			/// <summary>
			/// Same default-name rule as the STL handler, with the ".igs" extension.
			/// </summary>
			private void cbSaveIGES_CheckedChanged(object sender, System.EventArgs e)
			{
				tbIGESFilePath.Enabled = pbGetIGESFilePath.Enabled = cbSaveIGES.Checked;

				if(tbIGESFilePath.TextLength == 0)
				{
					tbIGESFilePath.Text = 
						System.IO.Path.GetFileNameWithoutExtension(_sProjectName) + ".igs";
				}
			}

			/// <summary>
			/// Leaves sFileName unchanged when the user cancels, so callers can always write it
			/// back to the text box. Model must be assigned first, since _mi is read here.
			/// </summary>
			private void GetFileName(ref string sFileName, string sFilter)
			{
				#region OpenFileDialog
				// A model on the local machine is picked with the standard open dialog; any other
				// machine is browsed through the connection stored for the model.
				if(nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP == _mi.IP) 
				{
					// The using block disposes the dialog even if ShowDialog throws.
					using(OpenFileDialog ofd = new OpenFileDialog())
					{
						ofd.Title = nmWinControls.nmMessageBox.WrapCaption(nmMUISupport.nmGraphPainterCtlFileCaption);
						ofd.CheckPathExists = true;
						// Only an existing file can be picked locally.
						ofd.CheckFileExists = true;
						// RestoreDirectory puts the process's current directory back after the
						// dialog closes, so browsing does not change relative paths used
						// elsewhere.
						ofd.RestoreDirectory = true;
						ofd.FilterIndex = 1;
						ofd.Filter = sFilter;
						if(DialogResult.OK != ofd.ShowDialog(this))
						{
							return;
						}
						sFileName = ofd.FileName;
					}
				}
				#endregion
				else
				{
					#region NetFileBrowser
					// If a network browser instance already exists, the call returns without
					// opening another.
					if(nmNetworkTools.nmNetFileBrowser.Singleton != null)
					{
						return;
					}

					// The constructor reads ActiveProject.RunConditions.IgnoreSchedule, so an
					// active project must exist when a remote model is browsed.
					using(nmNetworkTools.nmNetFileBrowser dlg = new nmNetworkTools.nmNetFileBrowser(
									  nmProjInfo.nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule)) 
					{
						// The connection is looked up by the model's stored settings UID rather
						// than built from its IP.
						dlg.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
						// The remote browser starts from the current text of the box.
						dlg.RemoteFullFileName = sFileName;
						if(DialogResult.OK != dlg.ShowDialog(this))
						{
							return;
						}
						// The remote browser returns a full remote path, so the box then holds a
						// path rather than a bare default name.
						sFileName = dlg.RemoteFullFileName;
					}
					#endregion
				}
			}

			private void pbGetSTLFilePath_Click(object sender, System.EventArgs e)
			{
				// A local pick also returns a full path. For example, the default "pump.stl"
				// becomes "C:\work\out\pump.stl" after browsing.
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


			#region Public Properties

			public bool SaveProject
			{
				set
				{
					cbSaveProject.Checked = value;
				}
				get
				{
					return cbSaveProject.Checked;
				}
			}

			public bool SaveSTL
			{
				set
				{
					// Writing Checked raises CheckedChanged only when the value actually changes.
					// Setting the current value leaves the box's text and enabled state as they
					// are.
					cbSaveSTL.Checked = value;
				}
				get
				{
					return cbSaveSTL.Checked;
				}
			}

			public bool SaveIGES
			{
				set
				{
					cbSaveIGES.Checked = value;
				}
				get
				{
					return cbSaveIGES.Checked;
				}
			}

			public bool SaveSTEP
			{
				set
				{
					cbSaveSTEP.Checked = value;
				}
				get
				{
					return cbSaveSTEP.Checked;
				}
			}

			public bool SaveVRML
			{
				set
				{
					cbSaveVRML.Checked = value;
				}
				get
				{
					return cbSaveVRML.Checked;
				}
			}

			public bool SaveC3D
			{
				set
				{
					cbSaveC3D.Checked = value;
				}
				get
				{
					return cbSaveC3D.Checked;
				}
			}
		
			public bool IgnoreWarning
			{
				set
				{
					cbIgnoreWarning.Checked = value;
				}
				get
				{
					return cbIgnoreWarning.Checked;
				}
			}

			/// <summary>
			/// The property is write-only. It stores the model and shows its folder, and a later
			/// Params assignment can replace that folder text.
			/// </summary>
			public nmProjInfo.nmModelInfo Model
			{
				set
				{
					_mi = value;
					// Only the folder is shown, e.g. "C:\work" for "C:\work\pump.m3d".
					tbFileBasePath.Text = System.IO.Path.GetDirectoryName(_mi.LocalPath);
				}
			}

			/// <summary>
			/// Write-only: the value lands in _iGuiRecivePort and is not returned by Params.
			/// </summary>
			public int GuiRecivePort
			{
				set
				{
					_iGuiRecivePort = value;
				}
			}
			public AdditCMPSParams Params
			{
				get
				{
					// A new object is built on every read, so changing the returned object does
					// not affect the dialog.
					AdditCMPSParams Param = new AdditCMPSParams(); 
					Param.bUseSaveProject_mode = SaveProject;
					Param.bSaveSTL_mode = SaveSTL;
					Param.bSaveIGES_mode = SaveIGES;
					Param.bSaveSTEP_mode = SaveSTEP;
					Param.bSaveVRML_mode = SaveVRML;
					Param.bSaveC3D_mode = SaveC3D;

					// A path is returned only for a checked format; an unchecked one yields an
					// empty string even if its box still holds text.
					Param.sC3DFilePath = Param.bSaveC3D_mode ? tbC3DFilePath.Text : "";
					Param.sSTLFilePath = Param.bSaveSTL_mode ? tbSTLFilePath.Text : "";
					Param.sIGESFilePath = Param.bSaveIGES_mode ? tbIGESFilePath.Text : "";
					Param.sSTEPFilePath = Param.bSaveSTEP_mode ? tbSTEPFilePath.Text : "";
					Param.sVRMLFilePath = Param.bSaveVRML_mode ? tbVRMLFilePath.Text : "";
					// The screenshot follows the same rule as the formats: its name is returned
					// only while its checkbox is checked.
					Param.bSaveScreenShoot = SaveScreenShoot;
					Param.sScreenShootFileName = Param.bSaveScreenShoot ? tbScreenShootFileName.Text : "";
					// The project file name is passed through exactly as it was last assigned; the
					// dialog never edits it.
					Param.sProjectFileName = _sProjectName;
					Param.bIgnoreWarning = IgnoreWarning;

					return Param;
				}
				set
				{
					// The project name is stored before the checkboxes are set, because setting
					// Checked to a new value raises CheckedChanged, and those handlers build
					// default file names from _sProjectName.
					_sProjectName = value.sProjectFileName;
					// Model also writes this box, from the model's local path; whichever of Model
					// or Params is assigned last decides what is shown.
					tbFileBasePath.Text = string.IsNullOrEmpty(_sProjectName) ? "" : System.IO.Path.GetDirectoryName(_sProjectName);
					// On a fresh dialog every format box starts unchecked and disabled. Only the
					// flags stored as true raise CheckedChanged here and enable their boxes; a
					// false flag causes no event and leaves its box disabled.
					SaveProject = value.bUseSaveProject_mode;
					SaveSTL = value.bSaveSTL_mode;
					SaveIGES = value.bSaveIGES_mode;
					SaveSTEP = value.bSaveSTEP_mode;
					SaveVRML = value.bSaveVRML_mode;
					SaveC3D = value.bSaveC3D_mode;

					// These run after the checkboxes are set, so the stored paths replace any
					// default names the handlers just filled in.
					tbC3DFilePath.Text = value.sC3DFilePath;
					tbSTLFilePath.Text = value.sSTLFilePath;
					tbIGESFilePath.Text = value.sIGESFilePath;
					tbSTEPFilePath.Text = value.sSTEPFilePath;
					// The screenshot flag is set in this group, but still before its file name
					// below. So the handler's default ".png" name is replaced by the stored one in
					// the same way.
					SaveScreenShoot = value.bSaveScreenShoot;
					tbVRMLFilePath.Text = value.sVRMLFilePath;
					tbScreenShootFileName.Text = value.sScreenShootFileName;
					// IgnoreWarning has no handler, so setting it only changes the checkbox.
					IgnoreWarning = value.bIgnoreWarning;

				}
			}

			public bool SaveScreenShoot
			{
				get
				{
					return cbSaveScreenShoot.Checked;
				}
				set
				{
					cbSaveScreenShoot.Checked = value;
				}
			}
			#endregion

			private void dlgNXParams_Load(object sender, System.EventArgs e)
			{

			}

			/// <summary>
			/// Same default-name rule as the STL handler, with ".stp"; unlike STL and IGES, there
			/// is no browse button to enable.
			/// </summary>
			private void cbSaveSTEP_CheckedChanged(object sender, System.EventArgs e)
			{
				// The STEP box has no browse button, so only the text box follows the checkbox.
				tbSTEPFilePath.Enabled = cbSaveSTEP.Checked;
				if(tbSTEPFilePath.TextLength == 0)
				{
					tbSTEPFilePath.Text = 
						System.IO.Path.GetFileNameWithoutExtension(_sProjectName) + ".stp";
				}
			}


			private void cbSaveScreenShoot_CheckedChanged(object sender, System.EventArgs e)
			{
				// Same default-name rule with ".png". The name is a single file name, shown beside
				// the note that the screenshot is saved for each iteration.
				tbScreenShootFileName.Enabled = cbSaveScreenShoot.Checked;
				if(tbScreenShootFileName.TextLength == 0)
				{
					tbScreenShootFileName.Text = 
						System.IO.Path.GetFileNameWithoutExtension(_sProjectName) + ".png";
				}
			}

			private void cbSaveVRML_CheckedChanged(object sender, System.EventArgs e)
			{
				// Same default-name rule with ".wrl". For example, the project "C:\work\pump.m3d"
				// gives "pump.wrl".
				tbVRMLFilePath.Enabled = cbSaveVRML.Checked;
				if(tbVRMLFilePath.TextLength == 0)
				{
					tbVRMLFilePath.Text = 
						System.IO.Path.GetFileNameWithoutExtension(_sProjectName) + ".wrl";
				}
			}

			private void cbSaveC3D_CheckedChanged(object sender, System.EventArgs e)
			{
				// Same default-name rule with ".c3d"; like STEP, VRML and PNG, there is no browse
				// button to enable.
				tbC3DFilePath.Enabled = cbSaveC3D.Checked;
				if(tbC3DFilePath.TextLength == 0)
				{
					tbC3DFilePath.Text = 
						System.IO.Path.GetFileNameWithoutExtension(_sProjectName) + ".c3d";
				}
			}
		}
}
