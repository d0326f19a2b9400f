/*
 * A modal dialog that edits the options for saving results after a calculation: the NX project,
 * Parasolid, IGES, STEP and a PNG screenshot, all held in an AdditParams object. The caller
 * assigns Params, and optionally Model, before showing the dialog. It reads Params back after OK.
 * Checking a format box enables its path field and, if that field is empty, fills in a default
 * name built from the project file name. The browse buttons use a local open-file dialog when the
 * model's IP equals the local server address, and a network file browser otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings
{
	public class dlgNXParams: System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.CheckBox cbSaveProject;
		private System.Windows.Forms.CheckBox cbSaveParasolid;
		private System.Windows.Forms.CheckBox cbSaveIGES;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbParasolidFilePath;
		private System.Windows.Forms.TextBox tbIGESFilePath;
		private System.Windows.Forms.TextBox	tbFileBasePath;
		private System.Windows.Forms.Label	label3;
		private System.Windows.Forms.CheckBox cbSaveSTLBinary;
		private System.Windows.Forms.TextBox tbSTLBinaryFilePath;
		private System.Windows.Forms.Button pbGetParasolidFilePath;
		private System.Windows.Forms.Button pbGetIGESFilePath;
		private System.Windows.Forms.Label	label6;
		private System.Windows.Forms.TextBox tbScreenShootFileName;
		private System.Windows.Forms.CheckBox cbSaveScreenShoot;
		private System.ComponentModel.Container components = null;

		private nmProjInfo.nmModelInfo _mi;
		private int	_iGuiRecivePort=nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort;
		/// <summary>
		/// Project file name taken from the Params setter. It is the base for default output names
		/// and is returned unchanged by the Params getter. While it is empty the defaults are just
		/// the extension, for example ".x_t".
		/// </summary>
		private string _sProjectName="";

		public dlgNXParams()
		{
			InitializeComponent();
			// Replaces the designer captions with localized strings, so it must run after the
			// controls exist.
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

		private void InitializeComponent()
		{
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.cbSaveSTLBinary = new System.Windows.Forms.CheckBox();
			this.tbFileBasePath = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbSTLBinaryFilePath = new System.Windows.Forms.TextBox();
			this.tbIGESFilePath = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbParasolidFilePath = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cbSaveIGES = new System.Windows.Forms.CheckBox();
			this.cbSaveParasolid = new System.Windows.Forms.CheckBox();
			this.cbSaveProject = new System.Windows.Forms.CheckBox();
			this.pbGetParasolidFilePath = new System.Windows.Forms.Button();
			this.pbGetIGESFilePath = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.tbScreenShootFileName = new System.Windows.Forms.TextBox();
			this.cbSaveScreenShoot = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(301, 335);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(86, 27);
			this.pbCancel.TabIndex = 11;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(205, 335);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(90, 27);
			this.pbOk.TabIndex = 10;
			this.pbOk.Text = "OK";
			// 
			// cbSaveSTLBinary
			// 
			this.cbSaveSTLBinary.Location = new System.Drawing.Point(51, 140);
			this.cbSaveSTLBinary.Name = "cbSaveSTLBinary";
			this.cbSaveSTLBinary.Size = new System.Drawing.Size(137, 28);
			this.cbSaveSTLBinary.TabIndex = 18;
			this.cbSaveSTLBinary.Text = "STEP";
			this.cbSaveSTLBinary.CheckedChanged += new System.EventHandler(this.cbSaveSTLBinary_CheckedChanged);
			// 
			// tbFileBasePath
			// 
			this.tbFileBasePath.Location = new System.Drawing.Point(87, 307);
			this.tbFileBasePath.Name = "tbFileBasePath";
			this.tbFileBasePath.ReadOnly = true;
			this.tbFileBasePath.Size = new System.Drawing.Size(300, 26);
			this.tbFileBasePath.TabIndex = 17;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 307);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(70, 20);
			this.label3.TabIndex = 16;
			this.label3.Text = "в папке:";
			// 
			// tbSTLBinaryFilePath
			// 
			this.tbSTLBinaryFilePath.Enabled = false;
			this.tbSTLBinaryFilePath.Location = new System.Drawing.Point(194, 142);
			this.tbSTLBinaryFilePath.Name = "tbSTLBinaryFilePath";
			this.tbSTLBinaryFilePath.Size = new System.Drawing.Size(193, 26);
			this.tbSTLBinaryFilePath.TabIndex = 19;
			// 
			// tbIGESFilePath
			// 
			this.tbIGESFilePath.Enabled = false;
			this.tbIGESFilePath.Location = new System.Drawing.Point(194, 114);
			this.tbIGESFilePath.Name = "tbIGESFilePath";
			this.tbIGESFilePath.Size = new System.Drawing.Size(193, 26);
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
			// tbParasolidFilePath
			// 
			this.tbParasolidFilePath.Enabled = false;
			this.tbParasolidFilePath.Location = new System.Drawing.Point(194, 86);
			this.tbParasolidFilePath.Name = "tbParasolidFilePath";
			this.tbParasolidFilePath.Size = new System.Drawing.Size(193, 26);
			this.tbParasolidFilePath.TabIndex = 7;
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
			this.cbSaveIGES.Size = new System.Drawing.Size(137, 27);
			this.cbSaveIGES.TabIndex = 3;
			this.cbSaveIGES.Text = "IGES";
			this.cbSaveIGES.CheckedChanged += new System.EventHandler(this.cbSaveIGES_CheckedChanged);
			// 
			// cbSaveParasolid
			// 
			this.cbSaveParasolid.Location = new System.Drawing.Point(51, 85);
			this.cbSaveParasolid.Name = "cbSaveParasolid";
			this.cbSaveParasolid.Size = new System.Drawing.Size(137, 27);
			this.cbSaveParasolid.TabIndex = 2;
			this.cbSaveParasolid.Text = "Parasolid";
			this.cbSaveParasolid.CheckedChanged += new System.EventHandler(this.cbSaveParasolid_CheckedChanged);
			// 
			// cbSaveProject
			// 
			this.cbSaveProject.Location = new System.Drawing.Point(15, 33);
			this.cbSaveProject.Name = "cbSaveProject";
			this.cbSaveProject.Size = new System.Drawing.Size(285, 28);
			this.cbSaveProject.TabIndex = 0;
			this.cbSaveProject.Text = "Сохранять проект NX";
			// 
			// pbGetParasolidFilePath
			// 
			this.pbGetParasolidFilePath.Enabled = false;
			this.pbGetParasolidFilePath.Location = new System.Drawing.Point(531, 86);
			this.pbGetParasolidFilePath.Name = "pbGetParasolidFilePath";
			this.pbGetParasolidFilePath.Size = new System.Drawing.Size(28, 26);
			this.pbGetParasolidFilePath.TabIndex = 9;
			this.pbGetParasolidFilePath.Text = "...";
			this.pbGetParasolidFilePath.Visible = false;
			this.pbGetParasolidFilePath.Click += new System.EventHandler(this.pbGetParasolidFilePath_Click);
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
			this.label6.Location = new System.Drawing.Point(51, 206);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(297, 92);
			this.label6.TabIndex = 27;
			this.label6.Text = "* PNG - Сохранение скриншота геометрии. Скриншот формируется только в режиме \"По" +
    "казывать GUI\" свойств математической модели NX.";
			// 
			// tbScreenShootFileName
			// 
			this.tbScreenShootFileName.Enabled = false;
			this.tbScreenShootFileName.Location = new System.Drawing.Point(194, 170);
			this.tbScreenShootFileName.Name = "tbScreenShootFileName";
			this.tbScreenShootFileName.Size = new System.Drawing.Size(193, 26);
			this.tbScreenShootFileName.TabIndex = 26;
			// 
			// cbSaveScreenShoot
			// 
			this.cbSaveScreenShoot.Location = new System.Drawing.Point(51, 161);
			this.cbSaveScreenShoot.Name = "cbSaveScreenShoot";
			this.cbSaveScreenShoot.Size = new System.Drawing.Size(137, 42);
			this.cbSaveScreenShoot.TabIndex = 25;
			this.cbSaveScreenShoot.Text = "PNG*";
			this.cbSaveScreenShoot.CheckedChanged += new System.EventHandler(this.cbSaveScreenShoot_CheckedChanged);
			// 
			// dlgNXParams
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(403, 382);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.tbScreenShootFileName);
			this.Controls.Add(this.tbFileBasePath);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.tbSTLBinaryFilePath);
			this.Controls.Add(this.cbSaveProject);
			this.Controls.Add(this.pbGetIGESFilePath);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.tbIGESFilePath);
			this.Controls.Add(this.cbSaveParasolid);
			this.Controls.Add(this.pbGetParasolidFilePath);
			this.Controls.Add(this.cbSaveIGES);
			this.Controls.Add(this.tbParasolidFilePath);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbSaveSTLBinary);
			this.Controls.Add(this.cbSaveScreenShoot);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgNXParams";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Дополнительные параметры";
			this.Load += new System.EventHandler(this.dlgNXParams_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#region Init

		private void InitTextValues()
		{
			this.pbCancel.Text							= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_Button_pbCancel_Text;
			this.pbOk.Text								= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_Button_pbOk_Text;
			// The control named for STL binary shows the STEP caption, and its handler supplies a
			// ".stp" default name.
			this.cbSaveSTLBinary.Text					= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveSTEP_Text;
			this.label3.Text							= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_Label_label3_Text;
			this.label2.Text							= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_Label_label2_Text;
			this.label1.Text							= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_Label_label1_Text;
			this.cbSaveIGES.Text						= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveIGES_Text;
			this.cbSaveParasolid.Text					= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveParasolid_Text;
			this.cbSaveProject.Text						= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_CheckBox_cbSaveProject_TextNX;
			this.label6.Text							= nmMUI.nmMUISupportForm.nmProjSettings_dlgNXParams_Label_label6_Text;
			this.Text									= nmMUI.nmMUISupportForm.nmProjSettings_dlgCreoParams_Text;


		}
		#endregion

		private void cbSaveParasolid_CheckedChanged(object sender, System.EventArgs e)
		{
			// The chained assignment keeps the path box and its browse button enabled or disabled
			// together.
			this.tbParasolidFilePath.Enabled=this.pbGetParasolidFilePath.Enabled=this.cbSaveParasolid.Checked;
			// The name is only filled when the box is empty, so a typed or restored path is kept.
			// Example: project "C:\w\part.prt" gives "part.x_t".
			if (this.tbParasolidFilePath.TextLength==0) this.tbParasolidFilePath.Text=System.IO.Path.GetFileNameWithoutExtension(_sProjectName)+".x_t";
		}

		private void cbSaveIGES_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbIGESFilePath.Enabled=this.pbGetIGESFilePath.Enabled=this.cbSaveIGES.Checked;
			if (this.tbIGESFilePath.TextLength==0) this.tbIGESFilePath.Text=System.IO.Path.GetFileNameWithoutExtension(_sProjectName)+".igs";
		}

		/// <summary>
		/// sFileName is in/out: it keeps its incoming value on cancel or on early return. The
		/// method reads _mi, so Model must be assigned first.
		/// </summary>
		private void GetFileName(ref string sFileName,string sFilter)
		{
			if (nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP==this._mi.IP)
			{
				using (OpenFileDialog dlg=new OpenFileDialog())
				{
					dlg.Title=nmWinControls.nmMessageBox.WrapCaption(nmMUI.nmMUISupport.nmGraphPainterCtlFileCaption);
					dlg.CheckPathExists=true;
					dlg.CheckFileExists=true;
					dlg.RestoreDirectory=true;
					dlg.FilterIndex=1;
					dlg.Filter=sFilter;
					if (dlg.ShowDialog(this)!=DialogResult.OK) return;
					sFileName=dlg.FileName;
				}
			}
			else
			{
				// Only one network browser may exist at a time; if one is already open the method
				// leaves the name unchanged.
				if (nmNetworkTools.nmNetFileBrowser.Singleton!=null) return;
				using (nmNetworkTools.nmNetFileBrowser dlg=new nmNetworkTools.nmNetFileBrowser(nmProjInfo.nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule))
				{
					// The connection comes from the model's saved settings, and the browser starts
					// at the current path text.
					dlg.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(this._mi.connectionSettingsUID);

					dlg.RemoteFullFileName=sFileName;
					if (DialogResult.OK!=dlg.ShowDialog(this)) return;
					sFileName=dlg.RemoteFullFileName;
				}
			}
		}

		private void pbGetParasolidFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName=this.tbParasolidFilePath.Text;
			this.GetFileName(ref sFileName,nmMUI.nmMUISupport.csParasolidDataFileFilter);
			this.tbParasolidFilePath.Text=sFileName;
		}

		private void pbGetIGESFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName=this.tbIGESFilePath.Text;
			this.GetFileName(ref sFileName,nmMUI.nmMUISupport.csIGESDataFileFilter);
			this.tbIGESFilePath.Text=sFileName;	
		}

		public bool SaveProject
		{
			// These wrappers go straight to the checkboxes. Setting a different value raises
			// CheckedChanged, which enables the path field and may fill in a default name.
			get{return this.cbSaveProject.Checked;}
			set{this.cbSaveProject.Checked=value;}
		}

		public bool SaveParasolid
		{
			get{return this.cbSaveParasolid.Checked;}
			set{this.cbSaveParasolid.Checked=value;}
		}
		public bool SaveIGES
		{
			get{return this.cbSaveIGES.Checked;}
			set{this.cbSaveIGES.Checked=value;}
		}
		public bool SaveSTLBinary
		{
			get{return this.cbSaveSTLBinary.Checked;}
			set{this.cbSaveSTLBinary.Checked=value;}
		}

		public nmProjInfo.nmModelInfo Model
		{
			set
			{
				this._mi=value;
				// Shows the folder of the model's local path. The Params setter writes the same
				// box from the project name, so whichever setter runs last decides what is shown.
				this.tbFileBasePath.Text=System.IO.Path.GetDirectoryName(this._mi.LocalPath);
			}
		}
		public int GuiRecivePort
		{
			set{this._iGuiRecivePort=value;}
		}

		public AdditParams Params
		{
			get
			{
				AdditParams ap=new AdditParams();
				ap.bUseSaveProject_mode=this.SaveProject;
				ap.bSaveParaSolid_mode=this.SaveParasolid;
				ap.bSaveIGES_mode=this.SaveIGES;
				ap.bSaveSTLBinary_mode=this.SaveSTLBinary;
				// Paths are reported only for checked formats; unchecked ones come back as empty
				// strings.
				ap.sParasolidFilePath=(ap.bSaveParaSolid_mode?this.tbParasolidFilePath.Text:"");
				ap.sIGESFilePath=(ap.bSaveIGES_mode?this.tbIGESFilePath.Text:"");
				ap.sSTLBinaryFilePath=(ap.bSaveSTLBinary_mode?this.tbSTLBinaryFilePath.Text:"");
				ap.bSaveScreenShoot = this.SaveScreenShoot;
				ap.sScreenShootFileName = ap.bSaveScreenShoot ? this.tbScreenShootFileName.Text : "";
				ap.sProjectFileName=this._sProjectName;
				return ap;
			}
			set
			{	
				// The project name is stored first so that the CheckedChanged handlers, raised by
				// the flag assignments below, build defaults from it. The stored paths are then
				// written afterwards and replace those defaults, even when the stored paths are
				// empty.
				this._sProjectName=value.sProjectFileName;
				this.tbFileBasePath.Text=System.IO.Path.GetDirectoryName(this._sProjectName);
				this.SaveProject=value.bUseSaveProject_mode;
				this.SaveParasolid=value.bSaveParaSolid_mode;
				this.SaveIGES=value.bSaveIGES_mode;
				this.SaveSTLBinary=value.bSaveSTLBinary_mode;
				this.tbParasolidFilePath.Text=value.sParasolidFilePath;
				this.tbIGESFilePath.Text=value.sIGESFilePath;
				this.tbSTLBinaryFilePath.Text=value.sSTLBinaryFilePath;
				this.SaveScreenShoot = value.bSaveScreenShoot;
				this.tbScreenShootFileName.Text = value.sScreenShootFileName;
			}
		}

		public bool SaveScreenShoot
		{
			get { return this.cbSaveScreenShoot.Checked; }
			set { this.cbSaveScreenShoot.Checked = value; }
		}

		private void dlgNXParams_Load(object sender, EventArgs e)
		{

		}

		private void cbSaveSTLBinary_CheckedChanged( object sender, EventArgs e )
		{
			// Unlike Parasolid and IGES, this path has no browse button to enable.
			this.tbSTLBinaryFilePath.Enabled = this.cbSaveSTLBinary.Checked;
			if( this.tbSTLBinaryFilePath.TextLength == 0 )
			{
				this.tbSTLBinaryFilePath.Text = System.IO.Path.GetFileNameWithoutExtension( _sProjectName ) + ".stp";
			}
		}

		private void cbSaveScreenShoot_CheckedChanged( object sender, EventArgs e )
		{
			tbScreenShootFileName.Enabled = cbSaveScreenShoot.Checked;
			// Same pattern as the other formats: if the name box is empty it gets the project base
			// name with ".png".
			if( tbScreenShootFileName.TextLength == 0 )
			{
				tbScreenShootFileName.Text = System.IO.Path.GetFileNameWithoutExtension( _sProjectName ) + ".png";
			}
		}
	}
}
