/*
 * Shows a fixed dialog for the extra SolidWorks run options: saving the project, exporting
 * geometry as VRML, Parasolid, IGES or STL, a PNG screenshot, the Excel design table and Flow
 * Simulation. The caller assigns Model, and optionally GuiRecivePort, then Params before showing
 * the form, and reads Params after it closes. The Params setter loads an AdditParams into the
 * checkboxes and text boxes, and the getter builds a new AdditParams from them. Checkbox handlers
 * enable the matching name box and fill it with a default name taken from the project file. Browse
 * handlers go through GetFileName, which picks a local or a remote file browser by the model's IP.
 */
using StringArrTransport = System.String;
using System;
using System.Drawing;
using System.Windows.Forms;
using nmNetworkTools;
using System.IO;
using nmProjInfo;
using nmMUI;
using nmWinControls;

namespace nmProjSettings
{
	public class dlgSWParams : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.GroupBox gpAdditSWParam;
		private System.Windows.Forms.CheckBox cbSaveProject;
		private System.Windows.Forms.CheckBox cbSaveVrl;
		private System.Windows.Forms.CheckBox cbSaveParasolid;
		private System.Windows.Forms.CheckBox cbSaveIGES;
		private System.Windows.Forms.TextBox tbVrlFilePath;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button pbGetVrmlFilePath;
		private System.Windows.Forms.Button pbGetParasolidFilePath;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbParasolidFilePath;
		private System.Windows.Forms.Button pbGetIGESFilePath;
		private System.Windows.Forms.TextBox tbIGESFilePath;
		private System.Windows.Forms.Button pbGetSTLFilePath;
		private System.Windows.Forms.TextBox tbSTLFilePath;
		private System.Windows.Forms.CheckBox cbSaveSTL;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbDataFolder;
		private System.Windows.Forms.CheckBox cbUseDesignTable;
		private System.Windows.Forms.TextBox tbScreenShootFileName;
		private System.Windows.Forms.CheckBox cbSaveScreenShoot;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox cbUseFlowSimulation;
		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container components;
		/// <summary>
		/// Model whose IP and connection settings UID decide how GetFileName browses; it must be
		/// assigned through Model before any browse handler runs, because GetFileName reads it
		/// without a null check.
		/// </summary>
		private nmModelInfo _mi;
		/// <summary>
		/// Starts as the local client port constant and is replaced through the GuiRecivePort
		/// setter.
		/// </summary>
		private int _iGuiRecivePort = nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort;
		/// <summary>
		/// Project file path taken from Params; it feeds the data folder box and every default
		/// export name. While it is still empty, a default becomes the bare extension, such as
		/// ".wrl".
		/// </summary>
		private string _sProjectName = "";

		/// <summary>
		/// InitializeComponent must run first, since the text initializer writes to controls that
		/// it creates.
		/// </summary>
		public dlgSWParams()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // start nmMUIStringTableEditorGenerator_Old v.2.1.6
            InitTextValuesnmProjSettingsdlgSWParams();
            // end nmMUIStringTableEditorGenerator_Old v.2.1.6
		}
        // start nmMUIStringTableEditorGenerator_Old v.2.1.6
        private void InitTextValuesnmProjSettingsdlgSWParams()
        {
			// Replaces the designer's literal captions with strings from nmMUISupportForm; the STL
			// and PNG checkboxes keep their designer text because they are not listed here.
			this.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Text;
			this.pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbCancel_Text;
			this.pbOk.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbOk_Text;
			this.gpAdditSWParam.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_GroupBox_gpAdditSWParam_Text;
			this.cbSaveProject.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_CheckBox_cbSaveProject_Text;
			this.cbSaveVrl.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_CheckBox_cbSaveVrl_Text;
			this.cbSaveParasolid.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_CheckBox_cbSaveParasolid_Text;
			this.cbSaveIGES.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_CheckBox_cbSaveIGES_Text;
			this.label1.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Label_label1_Text;
			this.pbGetVrmlFilePath.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbGetVrmlFilePath_Text;
			this.pbGetParasolidFilePath.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbGetParasolidFilePath_Text;
			this.label2.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Label_label2_Text;
			this.pbGetIGESFilePath.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Button_pbGetIGESFilePath_Text;
			this.cbUseDesignTable.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_CheckBox_cbUseDesignTable_Text;
			this.label3.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Label_label3_Text;
			this.label4.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Label_label4_Text;
			this.label6.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_Label_label6_Text;
			this.cbUseFlowSimulation.Text = nmMUISupportForm.nmProjSettings_dlgSWParams_CheckBox_cbUseFlowSimulation_Text;
        }
        // end nmMUIStringTableEditorGenerator_Old v.2.1.6


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit Dispose, not from the finalizer
			// path.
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
			this.gpAdditSWParam = new System.Windows.Forms.GroupBox();
			this.cbUseFlowSimulation = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbScreenShootFileName = new System.Windows.Forms.TextBox();
			this.cbSaveScreenShoot = new System.Windows.Forms.CheckBox();
			this.cbUseDesignTable = new System.Windows.Forms.CheckBox();
			this.tbDataFolder = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.pbGetSTLFilePath = new System.Windows.Forms.Button();
			this.tbSTLFilePath = new System.Windows.Forms.TextBox();
			this.cbSaveSTL = new System.Windows.Forms.CheckBox();
			this.pbGetIGESFilePath = new System.Windows.Forms.Button();
			this.tbIGESFilePath = new System.Windows.Forms.TextBox();
			this.pbGetParasolidFilePath = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.tbParasolidFilePath = new System.Windows.Forms.TextBox();
			this.pbGetVrmlFilePath = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tbVrlFilePath = new System.Windows.Forms.TextBox();
			this.cbSaveIGES = new System.Windows.Forms.CheckBox();
			this.cbSaveParasolid = new System.Windows.Forms.CheckBox();
			this.cbSaveVrl = new System.Windows.Forms.CheckBox();
			this.cbSaveProject = new System.Windows.Forms.CheckBox();
			this.gpAdditSWParam.SuspendLayout();
			this.SuspendLayout();
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(284, 520);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(87, 27);
			this.pbCancel.TabIndex = 11;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(187, 520);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(90, 27);
			this.pbOk.TabIndex = 10;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			this.gpAdditSWParam.Controls.Add(this.cbUseFlowSimulation);
			this.gpAdditSWParam.Controls.Add(this.label6);
			this.gpAdditSWParam.Controls.Add(this.tbScreenShootFileName);
			this.gpAdditSWParam.Controls.Add(this.cbSaveScreenShoot);
			this.gpAdditSWParam.Controls.Add(this.cbUseDesignTable);
			this.gpAdditSWParam.Controls.Add(this.tbDataFolder);
			this.gpAdditSWParam.Controls.Add(this.label4);
			this.gpAdditSWParam.Controls.Add(this.label3);
			this.gpAdditSWParam.Controls.Add(this.pbGetSTLFilePath);
			this.gpAdditSWParam.Controls.Add(this.tbSTLFilePath);
			this.gpAdditSWParam.Controls.Add(this.cbSaveSTL);
			this.gpAdditSWParam.Controls.Add(this.pbGetIGESFilePath);
			this.gpAdditSWParam.Controls.Add(this.tbIGESFilePath);
			this.gpAdditSWParam.Controls.Add(this.pbGetParasolidFilePath);
			this.gpAdditSWParam.Controls.Add(this.label2);
			this.gpAdditSWParam.Controls.Add(this.tbParasolidFilePath);
			this.gpAdditSWParam.Controls.Add(this.pbGetVrmlFilePath);
			this.gpAdditSWParam.Controls.Add(this.label1);
			this.gpAdditSWParam.Controls.Add(this.tbVrlFilePath);
			this.gpAdditSWParam.Controls.Add(this.cbSaveIGES);
			this.gpAdditSWParam.Controls.Add(this.cbSaveParasolid);
			this.gpAdditSWParam.Controls.Add(this.cbSaveVrl);
			this.gpAdditSWParam.Controls.Add(this.cbSaveProject);
			this.gpAdditSWParam.Location = new System.Drawing.Point(10, 9);
			this.gpAdditSWParam.Name = "gpAdditSWParam";
			this.gpAdditSWParam.Size = new System.Drawing.Size(361, 505);
			this.gpAdditSWParam.TabIndex = 12;
			this.gpAdditSWParam.TabStop = false;
			this.gpAdditSWParam.Text = "Дополнительные параметры Solid Works";
			this.cbUseFlowSimulation.Location = new System.Drawing.Point(19, 104);
			this.cbUseFlowSimulation.Name = "cbUseFlowSimulation";
			this.cbUseFlowSimulation.Size = new System.Drawing.Size(298, 27);
			this.cbUseFlowSimulation.TabIndex = 25;
			this.cbUseFlowSimulation.Text = "Использовать Flow Simulation";
			this.label6.Location = new System.Drawing.Point(36, 403);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(297, 81);
			this.label6.TabIndex = 24;
			this.label6.Text = @"* PNG - Сохранение скриншота геометрии. Скриншот формируется только в режиме ""Показывать GUI"" свойств математической модели Solid Works.";
			this.tbScreenShootFileName.Location = new System.Drawing.Point(137, 367);
			this.tbScreenShootFileName.Name = "tbScreenShootFileName";
			this.tbScreenShootFileName.Size = new System.Drawing.Size(195, 22);
			this.tbScreenShootFileName.TabIndex = 23;
			this.cbSaveScreenShoot.Location = new System.Drawing.Point(30, 358);
			this.cbSaveScreenShoot.Name = "cbSaveScreenShoot";
			this.cbSaveScreenShoot.Size = new System.Drawing.Size(106, 42);
			this.cbSaveScreenShoot.TabIndex = 21;
			this.cbSaveScreenShoot.Text = "PNG*";
			this.cbSaveScreenShoot.CheckedChanged += new System.EventHandler(this.cbSaveScreenShoot_CheckedChanged);
			this.cbUseDesignTable.Location = new System.Drawing.Point(19, 21);
			this.cbUseDesignTable.Name = "cbUseDesignTable";
			this.cbUseDesignTable.Size = new System.Drawing.Size(335, 24);
			this.cbUseDesignTable.TabIndex = 20;
			this.cbUseDesignTable.Text = "Использовать Excel \"Таблицу параметров\"";
			this.tbDataFolder.BackColor = System.Drawing.Color.White;
			this.tbDataFolder.Location = new System.Drawing.Point(19, 159);
			this.tbDataFolder.Name = "tbDataFolder";
			this.tbDataFolder.ReadOnly = true;
			this.tbDataFolder.Size = new System.Drawing.Size(314, 22);
			this.tbDataFolder.TabIndex = 19;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(134, 195);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(73, 17);
			this.label4.TabIndex = 17;
			this.label4.Text = "File name:";
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 195);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 17);
			this.label3.TabIndex = 16;
			this.label3.Text = "Format:";
			this.pbGetSTLFilePath.Enabled = false;
			this.pbGetSTLFilePath.Location = new System.Drawing.Point(535, 222);
			this.pbGetSTLFilePath.Name = "pbGetSTLFilePath";
			this.pbGetSTLFilePath.Size = new System.Drawing.Size(29, 23);
			this.pbGetSTLFilePath.TabIndex = 15;
			this.pbGetSTLFilePath.Text = "...";
			this.pbGetSTLFilePath.Visible = false;
			this.pbGetSTLFilePath.Click += new System.EventHandler(this.button1_Click);
			this.tbSTLFilePath.Enabled = false;
			this.tbSTLFilePath.Location = new System.Drawing.Point(138, 330);
			this.tbSTLFilePath.Name = "tbSTLFilePath";
			this.tbSTLFilePath.Size = new System.Drawing.Size(195, 22);
			this.tbSTLFilePath.TabIndex = 14;
			this.cbSaveSTL.Location = new System.Drawing.Point(30, 330);
			this.cbSaveSTL.Name = "cbSaveSTL";
			this.cbSaveSTL.Size = new System.Drawing.Size(68, 28);
			this.cbSaveSTL.TabIndex = 13;
			this.cbSaveSTL.Text = "STL";
			this.cbSaveSTL.CheckedChanged += new System.EventHandler(this.cbSaveSTL_CheckedChanged);
			this.pbGetIGESFilePath.Enabled = false;
			this.pbGetIGESFilePath.Location = new System.Drawing.Point(535, 185);
			this.pbGetIGESFilePath.Name = "pbGetIGESFilePath";
			this.pbGetIGESFilePath.Size = new System.Drawing.Size(29, 23);
			this.pbGetIGESFilePath.TabIndex = 12;
			this.pbGetIGESFilePath.Text = "...";
			this.pbGetIGESFilePath.Visible = false;
			this.pbGetIGESFilePath.Click += new System.EventHandler(this.pbGetIGESFilePath_Click);
			this.tbIGESFilePath.Enabled = false;
			this.tbIGESFilePath.Location = new System.Drawing.Point(138, 292);
			this.tbIGESFilePath.Name = "tbIGESFilePath";
			this.tbIGESFilePath.Size = new System.Drawing.Size(195, 22);
			this.tbIGESFilePath.TabIndex = 10;
			this.pbGetParasolidFilePath.Enabled = false;
			this.pbGetParasolidFilePath.Location = new System.Drawing.Point(535, 147);
			this.pbGetParasolidFilePath.Name = "pbGetParasolidFilePath";
			this.pbGetParasolidFilePath.Size = new System.Drawing.Size(29, 23);
			this.pbGetParasolidFilePath.TabIndex = 9;
			this.pbGetParasolidFilePath.Text = "...";
			this.pbGetParasolidFilePath.Visible = false;
			this.pbGetParasolidFilePath.Click += new System.EventHandler(this.pbGetParasolidFilePath_Click);
			this.label2.Location = new System.Drawing.Point(16, 138);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(326, 18);
			this.label2.TabIndex = 8;
			this.label2.Text = @"Save geometry files:";
			this.tbParasolidFilePath.Enabled = false;
			this.tbParasolidFilePath.Location = new System.Drawing.Point(138, 257);
			this.tbParasolidFilePath.Name = "tbParasolidFilePath";
			this.tbParasolidFilePath.Size = new System.Drawing.Size(195, 22);
			this.tbParasolidFilePath.TabIndex = 7;
			this.pbGetVrmlFilePath.Enabled = false;
			this.pbGetVrmlFilePath.Location = new System.Drawing.Point(535, 111);
			this.pbGetVrmlFilePath.Name = "pbGetVrmlFilePath";
			this.pbGetVrmlFilePath.Size = new System.Drawing.Size(29, 23);
			this.pbGetVrmlFilePath.TabIndex = 6;
			this.pbGetVrmlFilePath.Text = "...";
			this.pbGetVrmlFilePath.Visible = false;
			this.pbGetVrmlFilePath.Click += new System.EventHandler(this.pbGetVrmlFilePath_Click);
			this.label1.Location = new System.Drawing.Point(16, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(230, 18);
			this.label1.TabIndex = 5;
			this.label1.Text = "После окончания расчета";
			this.label1.Click += new System.EventHandler(this.label1_Click);

			this.tbVrlFilePath.Enabled = false;
			this.tbVrlFilePath.Location = new System.Drawing.Point(138, 218);
			this.tbVrlFilePath.Name = "tbVrlFilePath";
			this.tbVrlFilePath.Size = new System.Drawing.Size(195, 22);
			this.tbVrlFilePath.TabIndex = 4;
			this.cbSaveIGES.Location = new System.Drawing.Point(30, 292);
			this.cbSaveIGES.Name = "cbSaveIGES";
			this.cbSaveIGES.Size = new System.Drawing.Size(68, 28);
			this.cbSaveIGES.TabIndex = 3;
			this.cbSaveIGES.Text = "IGES";
			this.cbSaveIGES.CheckedChanged += new System.EventHandler(this.cbSaveIGES_CheckedChanged);
			this.cbSaveParasolid.Location = new System.Drawing.Point(30, 255);
			this.cbSaveParasolid.Name = "cbSaveParasolid";
			this.cbSaveParasolid.Size = new System.Drawing.Size(106, 28);
			this.cbSaveParasolid.TabIndex = 2;
			this.cbSaveParasolid.Text = "Parasolid";
			this.cbSaveParasolid.CheckedChanged += new System.EventHandler(this.cbSaveParasolid_CheckedChanged);
			this.cbSaveVrl.Location = new System.Drawing.Point(30, 218);
			this.cbSaveVrl.Name = "cbSaveVrl";
			this.cbSaveVrl.Size = new System.Drawing.Size(87, 28);
			this.cbSaveVrl.TabIndex = 1;
			this.cbSaveVrl.Text = "VRML";
			this.cbSaveVrl.CheckedChanged += new System.EventHandler(this.cbSaveVrl_CheckedChanged);
			this.cbSaveProject.Location = new System.Drawing.Point(19, 71);
			this.cbSaveProject.Name = "cbSaveProject";
			this.cbSaveProject.Size = new System.Drawing.Size(240, 27);
			this.cbSaveProject.TabIndex = 0;
			this.cbSaveProject.Text = "Сохранять проект SolidWorks";
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(389, 559);
			this.Controls.Add(this.gpAdditSWParam);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSWParams";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Дополнительные параметры";
			this.gpAdditSWParam.ResumeLayout(false);
			this.gpAdditSWParam.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The chained assignment enables the text box and its browse button together. An empty box
		/// gets the project name stem plus an extension, so "C:\p\pump.sldprt" gives "pump.wrl".
		/// Text already present is kept, even when the box is unchecked.
		/// </summary>
		private void cbSaveVrl_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbVrlFilePath.Enabled = this.pbGetVrmlFilePath.Enabled = this.cbSaveVrl.Checked;
			if (this.tbVrlFilePath.TextLength == 0)
				this.tbVrlFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".wrl";
		}

		/// <summary>
		/// Same pattern as VRML, with the default extension ".x_t".
		/// </summary>
		private void cbSaveParasolid_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbParasolidFilePath.Enabled = this.pbGetParasolidFilePath.Enabled = this.cbSaveParasolid.Checked;
			if (this.tbParasolidFilePath.TextLength == 0)
				this.tbParasolidFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".x_t";
		}

		/// <summary>
		/// Same pattern as VRML, with the default extension ".igs".
		/// </summary>
		private void cbSaveIGES_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbIGESFilePath.Enabled = this.pbGetIGESFilePath.Enabled = this.cbSaveIGES.Checked;
			if (this.tbIGESFilePath.TextLength == 0)
				this.tbIGESFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".igs";
		}

		/// <summary>
		/// The current text is passed by ref, so it comes back unchanged if the browse is
		/// cancelled.
		/// </summary>
		private void pbGetVrmlFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName = this.tbVrlFilePath.Text;
			GetFileName(ref sFileName, nmMUISupport.csVRMLDataFileFilter);
			this.tbVrlFilePath.Text = sFileName;
		}

		/// <summary>
		/// Chooses a local OpenFileDialog when the model's IP equals the local server IP constant,
		/// and otherwise the network file browser on the model's connection. It writes sFileName
		/// only when the chosen dialog returns OK.
		/// </summary>
		private void GetFileName(ref string sFileName, string sFilter)
		{
			if (nmSharedConst.nmLocalServerNetMachineInfo.csLocalMachineIP == this._mi.IP)
			{
				using (OpenFileDialog odOpenDataFile = new OpenFileDialog())
				{
					odOpenDataFile.Title = nmMessageBox.WrapCaption(nmMUISupport.nmGraphPainterCtlFileCaption);
					odOpenDataFile.CheckPathExists = true;
					// With CheckFileExists set, the local dialog accepts only an existing file, so
					// a name for a file that is not there yet has to be typed into the box.
					odOpenDataFile.CheckFileExists = true;
					odOpenDataFile.RestoreDirectory = true;
					odOpenDataFile.FilterIndex = 1;
					odOpenDataFile.Filter = sFilter;
					if (odOpenDataFile.ShowDialog(this) != DialogResult.OK)
						return;
					sFileName = odOpenDataFile.FileName;
				}
			}
			else
			{	// получить информацию о "нужном" расчетном сервере
				// Leaves the name unchanged while another network browser instance exists, so only
				// one is open at a time.
				if (nmNetFileBrowser.Singleton != null)
					return;
				// The browser takes the active project's IgnoreSchedule run condition from the
				// global nmProjInfoCls.ActiveProject.
				using (var nfbBrowser = new nmNetFileBrowser(nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule))
				{
					nfbBrowser.Connection =
						nmShared.lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
					// Seeds the remote browser with the current name, so it starts from the path
					// already typed.
					nfbBrowser.RemoteFullFileName = sFileName;
					if (nfbBrowser.ShowDialog(this) != DialogResult.OK)
						return;
					sFileName = nfbBrowser.RemoteFullFileName;
				}
			}
		}

		private void pbGetParasolidFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName = this.tbParasolidFilePath.Text;
			GetFileName(ref sFileName, nmMUISupport.csParasolidDataFileFilter);
			this.tbParasolidFilePath.Text = sFileName; 
		}

		private void pbGetIGESFilePath_Click(object sender, System.EventArgs e)
		{
			string sFileName = this.tbIGESFilePath.Text;
			GetFileName(ref sFileName, nmMUISupport.csIGESDataFileFilter);
			this.tbIGESFilePath.Text = sFileName; 
		}

		/// <summary>
		/// Each flag property maps straight to its checkbox; a set that changes the value raises
		/// CheckedChanged, which enables the fields and may fill in a default name.
		/// </summary>
		public bool SaveProject
		{
			get { return this.cbSaveProject.Checked; }
			set { this.cbSaveProject.Checked = value; }
		}

		public bool SaveVRML
		{
			get { return this.cbSaveVrl.Checked; }
			set { this.cbSaveVrl.Checked = value; }
		}

		public bool SaveParasolid
		{
			get { return this.cbSaveParasolid.Checked; }
			set { this.cbSaveParasolid.Checked = value; }
		}

		public bool SaveIGES
		{
			get { return this.cbSaveIGES.Checked; }
			set { this.cbSaveIGES.Checked = value; }
		}

		public bool SaveSTL
		{
			get { return this.cbSaveSTL.Checked; }
			set { this.cbSaveSTL.Checked = value; }
		}

		public bool UseDesignTable
		{
			get { return this.cbUseDesignTable.Checked; }
			set { this.cbUseDesignTable.Checked = value; }
		}

		public bool UseFlowSimulation
		{
			get { return this.cbUseFlowSimulation.Checked; }
			set { this.cbUseFlowSimulation.Checked = value; }
		}

		public bool SaveScreenShoot
		{
			get { return this.cbSaveScreenShoot.Checked; }
			set { this.cbSaveScreenShoot.Checked = value; }
		}

		/// <summary>
		/// Write-only; it feeds GetFileName.
		/// </summary>
		public nmModelInfo Model
		{
			set { _mi = value; }
		}

		public int GuiRecivePort
		{
			set { _iGuiRecivePort = value; }
		}

		/// <summary>
		/// The getter returns a new object on each read. A path is copied only when its flag is on,
		/// so with VRML unchecked and "pump.wrl" in the box, sWrlFilePath is "". The project file
		/// name passes through unchanged from the setter.
		/// </summary>
		public AdditParams Params
		{
			get
			{
				AdditParams p = new AdditParams();
				p.bUseSaveProject_mode = SaveProject;
				p.bSaveWRL_mode = SaveVRML;
				p.bSaveParaSolid_mode = SaveParasolid;
				p.bSaveIGES_mode = SaveIGES;
				p.bSaveSTLText_mode = SaveSTL;                
				p.sWrlFilePath = p.bSaveWRL_mode ? this.tbVrlFilePath.Text : "";
				p.sParasolidFilePath = p.bSaveParaSolid_mode ? this.tbParasolidFilePath.Text : "";
				p.sIGESFilePath = p.bSaveIGES_mode ? this.tbIGESFilePath.Text : "";
				p.sSTLTextFilePath = p.bSaveSTLText_mode ? this.tbSTLFilePath.Text : "";
				p.sProjectFileName = this._sProjectName;
				p.bUseDesignTable = UseDesignTable;
				p.bSaveScreenShoot = SaveScreenShoot;
				p.sScreenShootFileName = p.bSaveScreenShoot ? this.tbScreenShootFileName.Text : "";
				p.bSaveScreenShoot = SaveScreenShoot;
				p.bUseFlowSimulation = UseFlowSimulation;

				return p;
			}
			// value must not be null. The project name is set first, so checkbox handlers raised
			// by the flag setters build defaults from the new name. The stored paths are assigned
			// afterward and replace those defaults, even when they are empty.
			set
			{
				_sProjectName = value.sProjectFileName;
				tbDataFolder.Text = Path.GetDirectoryName(_sProjectName);
				SaveProject = value.bUseSaveProject_mode;
				SaveVRML = value.bSaveWRL_mode;
				SaveParasolid = value.bSaveParaSolid_mode;
				SaveIGES = value.bSaveIGES_mode;
				SaveSTL = value.bSaveSTLText_mode;
				tbVrlFilePath.Text = value.sWrlFilePath;
				tbParasolidFilePath.Text = value.sParasolidFilePath;
				tbIGESFilePath.Text = value.sIGESFilePath;
				tbSTLFilePath.Text = value.sSTLTextFilePath;
				UseDesignTable = value.bUseDesignTable;                
				SaveScreenShoot = value.bSaveScreenShoot; 
				tbScreenShootFileName.Text = value.sScreenShootFileName;
				UseFlowSimulation = value.bUseFlowSimulation;
			}
		}

		/// <summary>
		/// STL browse handler; it follows the same ref round trip as the other formats, with the
		/// STL filter.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			string sFileName = this.tbSTLFilePath.Text;
			GetFileName(ref sFileName, nmMUISupport.csSTLDataFileFilter);
			this.tbSTLFilePath.Text = sFileName; 
		}

		/// <summary>
		/// Same pattern as VRML, with the default extension ".stl".
		/// </summary>
		private void cbSaveSTL_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbSTLFilePath.Enabled = this.pbGetSTLFilePath.Enabled = this.cbSaveSTL.Checked;
			if (this.tbSTLFilePath.TextLength == 0)
				this.tbSTLFilePath.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".stl";
		}

		/// <summary>
		/// The dialog closes through the button's DialogResult.OK, and the caller then reads
		/// Params.
		/// </summary>
		private void pbOk_Click(object sender, System.EventArgs e)
		{

		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{

		}

		private void label1_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Unlike the geometry formats, the PNG option has no browse button, so only its text box
		/// is enabled. An empty box defaults to the project stem plus ".png".
		/// </summary>
		private void cbSaveScreenShoot_CheckedChanged(object sender, System.EventArgs e)
		{
			this.tbScreenShootFileName.Enabled = this.cbSaveScreenShoot.Checked;
			if (this.tbScreenShootFileName.TextLength == 0)
				this.tbScreenShootFileName.Text = Path.GetFileNameWithoutExtension(_sProjectName) + ".png";
		}
	}
}
