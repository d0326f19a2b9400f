namespace nmProjSettings
{
    partial class dlgCADandFVWizard
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgCADandFVWizard));
            this.cbCADType = new System.Windows.Forms.ComboBox();
            this.tbCadProject = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pbGetCADFile = new System.Windows.Forms.Button();
            this.pbCADProjectOpen = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tbCADProjectFolder = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbCAEProjectFolder = new System.Windows.Forms.TextBox();
            this.pbCAEProjectOpen = new System.Windows.Forms.Button();
            this.pbGetCAEFile = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.tbCAEProject = new System.Windows.Forms.TextBox();
            this.pbCAEProjectCreate = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.picBoxFV = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.rbVRML = new System.Windows.Forms.RadioButton();
            this.rbParasolid = new System.Windows.Forms.RadioButton();
            this.rbIGES = new System.Windows.Forms.RadioButton();
            this.rbSTL = new System.Windows.Forms.RadioButton();
            this.rbStep = new System.Windows.Forms.RadioButton();
            this.gbGeometryFormats = new System.Windows.Forms.GroupBox();
            this.rbC3D = new System.Windows.Forms.RadioButton();
            this.picBoxCAD = new System.Windows.Forms.PictureBox();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.lblTransferTips = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbCAEType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbCAEInputFiles = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxFV)).BeginInit();
            this.gbGeometryFormats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCAD)).BeginInit();
            this.SuspendLayout();
            // 
            // cbCADType
            // 
            this.cbCADType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCADType.FormattingEnabled = true;
            this.cbCADType.Location = new System.Drawing.Point(19, 59);
            this.cbCADType.Name = "cbCADType";
            this.cbCADType.Size = new System.Drawing.Size(365, 24);
            this.cbCADType.TabIndex = 0;
            this.cbCADType.SelectedIndexChanged += new System.EventHandler(this.cbCADType_SelectedIndexChanged);
            // 
            // tbCadProject
            // 
            this.tbCadProject.Location = new System.Drawing.Point(119, 140);
            this.tbCadProject.Name = "tbCadProject";
            this.tbCadProject.ReadOnly = true;
            this.tbCadProject.Size = new System.Drawing.Size(225, 22);
            this.tbCadProject.TabIndex = 1;
            this.tbCadProject.Enter += new System.EventHandler(this.tbCadProject_Enter);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(148, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 31);
            this.label1.TabIndex = 2;
            this.label1.Text = "CAD";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 143);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Имя проекта:";
            // 
            // pbGetCADFile
            // 
            this.pbGetCADFile.Location = new System.Drawing.Point(350, 140);
            this.pbGetCADFile.Name = "pbGetCADFile";
            this.pbGetCADFile.Size = new System.Drawing.Size(32, 22);
            this.pbGetCADFile.TabIndex = 4;
            this.pbGetCADFile.Text = "...";
            this.pbGetCADFile.UseVisualStyleBackColor = true;
            this.pbGetCADFile.Click += new System.EventHandler(this.pbGetCADFile_Click);
            // 
            // pbCADProjectOpen
            // 
            this.pbCADProjectOpen.Location = new System.Drawing.Point(251, 168);
            this.pbCADProjectOpen.Name = "pbCADProjectOpen";
            this.pbCADProjectOpen.Size = new System.Drawing.Size(131, 28);
            this.pbCADProjectOpen.TabIndex = 43;
            this.pbCADProjectOpen.Text = "Открыть...";
            this.pbCADProjectOpen.UseVisualStyleBackColor = true;
            this.pbCADProjectOpen.Click += new System.EventHandler(this.pbCADProjectOpen_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 398);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 17);
            this.label4.TabIndex = 46;
            this.label4.Text = "Каталог:";
            // 
            // tbCADProjectFolder
            // 
            this.tbCADProjectFolder.Location = new System.Drawing.Point(129, 398);
            this.tbCADProjectFolder.Name = "tbCADProjectFolder";
            this.tbCADProjectFolder.ReadOnly = true;
            this.tbCADProjectFolder.Size = new System.Drawing.Size(526, 22);
            this.tbCADProjectFolder.TabIndex = 45;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(739, 398);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 17);
            this.label5.TabIndex = 59;
            this.label5.Text = "Каталог:";
            // 
            // tbCAEProjectFolder
            // 
            this.tbCAEProjectFolder.Location = new System.Drawing.Point(848, 395);
            this.tbCAEProjectFolder.Name = "tbCAEProjectFolder";
            this.tbCAEProjectFolder.ReadOnly = true;
            this.tbCAEProjectFolder.Size = new System.Drawing.Size(457, 22);
            this.tbCAEProjectFolder.TabIndex = 58;
            // 
            // pbCAEProjectOpen
            // 
            this.pbCAEProjectOpen.Enabled = false;
            this.pbCAEProjectOpen.Location = new System.Drawing.Point(1233, 168);
            this.pbCAEProjectOpen.Name = "pbCAEProjectOpen";
            this.pbCAEProjectOpen.Size = new System.Drawing.Size(130, 28);
            this.pbCAEProjectOpen.TabIndex = 56;
            this.pbCAEProjectOpen.Text = "Открыть...";
            this.pbCAEProjectOpen.UseVisualStyleBackColor = true;
            this.pbCAEProjectOpen.Click += new System.EventHandler(this.pbCAEProjectOpen_Click);
            // 
            // pbGetCAEFile
            // 
            this.pbGetCAEFile.Location = new System.Drawing.Point(1330, 140);
            this.pbGetCAEFile.Name = "pbGetCAEFile";
            this.pbGetCAEFile.Size = new System.Drawing.Size(33, 22);
            this.pbGetCAEFile.TabIndex = 51;
            this.pbGetCAEFile.Text = "...";
            this.pbGetCAEFile.UseVisualStyleBackColor = true;
            this.pbGetCAEFile.Click += new System.EventHandler(this.pbGetCAEFile_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(995, 143);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(97, 17);
            this.label7.TabIndex = 50;
            this.label7.Text = "Имя проекта:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(1129, 12);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(73, 31);
            this.label8.TabIndex = 49;
            this.label8.Text = "CAE";
            // 
            // tbCAEProject
            // 
            this.tbCAEProject.Location = new System.Drawing.Point(1114, 140);
            this.tbCAEProject.Name = "tbCAEProject";
            this.tbCAEProject.ReadOnly = true;
            this.tbCAEProject.Size = new System.Drawing.Size(210, 22);
            this.tbCAEProject.TabIndex = 48;
            this.tbCAEProject.Enter += new System.EventHandler(this.tbFVProject_Enter);
            // 
            // pbCAEProjectCreate
            // 
            this.pbCAEProjectCreate.Enabled = false;
            this.pbCAEProjectCreate.Location = new System.Drawing.Point(1232, 89);
            this.pbCAEProjectCreate.Name = "pbCAEProjectCreate";
            this.pbCAEProjectCreate.Size = new System.Drawing.Size(131, 28);
            this.pbCAEProjectCreate.TabIndex = 60;
            this.pbCAEProjectCreate.Text = "Создать...";
            this.pbCAEProjectCreate.UseVisualStyleBackColor = true;
            this.pbCAEProjectCreate.Click += new System.EventHandler(this.pbFVProjectCreate_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(1232, 439);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(131, 28);
            this.pbCancel.TabIndex = 62;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Enabled = false;
            this.pbOk.Location = new System.Drawing.Point(1095, 439);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(131, 28);
            this.pbOk.TabIndex = 61;
            this.pbOk.Text = "Создать";
            this.pbOk.UseVisualStyleBackColor = true;
            // 
            // picBoxFV
            // 
            this.picBoxFV.Image = ((System.Drawing.Image)(resources.GetObject("picBoxFV.Image")));
            this.picBoxFV.Location = new System.Drawing.Point(400, 12);
            this.picBoxFV.Name = "picBoxFV";
            this.picBoxFV.Size = new System.Drawing.Size(583, 265);
            this.picBoxFV.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxFV.TabIndex = 63;
            this.picBoxFV.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(696, 296);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(10, 121);
            this.panel1.TabIndex = 64;
            // 
            // rbVRML
            // 
            this.rbVRML.AutoSize = true;
            this.rbVRML.Checked = true;
            this.rbVRML.Location = new System.Drawing.Point(15, 24);
            this.rbVRML.Name = "rbVRML";
            this.rbVRML.Size = new System.Drawing.Size(67, 21);
            this.rbVRML.TabIndex = 65;
            this.rbVRML.TabStop = true;
            this.rbVRML.Text = "VRML";
            this.rbVRML.UseVisualStyleBackColor = true;
            this.rbVRML.CheckedChanged += new System.EventHandler(this.rbVRML_CheckedChanged);
            // 
            // rbParasolid
            // 
            this.rbParasolid.AutoSize = true;
            this.rbParasolid.Location = new System.Drawing.Point(15, 51);
            this.rbParasolid.Name = "rbParasolid";
            this.rbParasolid.Size = new System.Drawing.Size(88, 21);
            this.rbParasolid.TabIndex = 66;
            this.rbParasolid.Text = "Parasolid";
            this.rbParasolid.UseVisualStyleBackColor = true;
            // 
            // rbIGES
            // 
            this.rbIGES.AutoSize = true;
            this.rbIGES.Location = new System.Drawing.Point(15, 78);
            this.rbIGES.Name = "rbIGES";
            this.rbIGES.Size = new System.Drawing.Size(61, 21);
            this.rbIGES.TabIndex = 67;
            this.rbIGES.Text = "IGES";
            this.rbIGES.UseVisualStyleBackColor = true;
            // 
            // rbSTL
            // 
            this.rbSTL.AutoSize = true;
            this.rbSTL.Location = new System.Drawing.Point(15, 105);
            this.rbSTL.Name = "rbSTL";
            this.rbSTL.Size = new System.Drawing.Size(55, 21);
            this.rbSTL.TabIndex = 68;
            this.rbSTL.Text = "STL";
            this.rbSTL.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbSTL.UseVisualStyleBackColor = true;
            // 
            // rbStep
            // 
            this.rbStep.AutoSize = true;
            this.rbStep.Location = new System.Drawing.Point(15, 132);
            this.rbStep.Name = "rbStep";
            this.rbStep.Size = new System.Drawing.Size(58, 21);
            this.rbStep.TabIndex = 69;
            this.rbStep.Text = "Step";
            this.rbStep.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbStep.UseVisualStyleBackColor = true;
            // 
            // gbGeometryFormats
            // 
            this.gbGeometryFormats.Controls.Add(this.rbC3D);
            this.gbGeometryFormats.Controls.Add(this.rbParasolid);
            this.gbGeometryFormats.Controls.Add(this.rbStep);
            this.gbGeometryFormats.Controls.Add(this.rbSTL);
            this.gbGeometryFormats.Controls.Add(this.rbIGES);
            this.gbGeometryFormats.Controls.Add(this.rbVRML);
            this.gbGeometryFormats.Location = new System.Drawing.Point(19, 204);
            this.gbGeometryFormats.Name = "gbGeometryFormats";
            this.gbGeometryFormats.Size = new System.Drawing.Size(365, 187);
            this.gbGeometryFormats.TabIndex = 70;
            this.gbGeometryFormats.TabStop = false;
            this.gbGeometryFormats.Text = "Сохранение файла геометрии в формате:";
            // 
            // rbC3D
            // 
            this.rbC3D.AutoSize = true;
            this.rbC3D.Location = new System.Drawing.Point(15, 159);
            this.rbC3D.Name = "rbC3D";
            this.rbC3D.Size = new System.Drawing.Size(56, 21);
            this.rbC3D.TabIndex = 70;
            this.rbC3D.Text = "C3D";
            this.rbC3D.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbC3D.UseVisualStyleBackColor = true;
            // 
            // picBoxCAD
            // 
            this.picBoxCAD.Image = ((System.Drawing.Image)(resources.GetObject("picBoxCAD.Image")));
            this.picBoxCAD.Location = new System.Drawing.Point(403, 12);
            this.picBoxCAD.Name = "picBoxCAD";
            this.picBoxCAD.Size = new System.Drawing.Size(583, 265);
            this.picBoxCAD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxCAD.TabIndex = 71;
            this.picBoxCAD.TabStop = false;
            // 
            // lblTransferTips
            // 
            this.lblTransferTips.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblTransferTips.Location = new System.Drawing.Point(400, 296);
            this.lblTransferTips.Name = "lblTransferTips";
            this.lblTransferTips.Size = new System.Drawing.Size(290, 69);
            this.lblTransferTips.TabIndex = 72;
            this.lblTransferTips.Text = "Сохраняемый файл геометрии из каталога CAD будет копироваться в каталог CAE";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(1274, 120);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(90, 17);
            this.label3.TabIndex = 73;
            this.label3.Text = "или открыть";
            // 
            // cbCAEType
            // 
            this.cbCAEType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCAEType.FormattingEnabled = true;
            this.cbCAEType.Location = new System.Drawing.Point(998, 59);
            this.cbCAEType.Name = "cbCAEType";
            this.cbCAEType.Size = new System.Drawing.Size(365, 24);
            this.cbCAEType.TabIndex = 74;
            this.cbCAEType.SelectedIndexChanged += new System.EventHandler(this.cbCAEType_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(995, 215);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(179, 17);
            this.label6.TabIndex = 75;
            this.label6.Text = "Входной файл геометрии:";
            this.label6.Visible = false;
            // 
            // cbCAEInputFiles
            // 
            this.cbCAEInputFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCAEInputFiles.FormattingEnabled = true;
            this.cbCAEInputFiles.Location = new System.Drawing.Point(998, 253);
            this.cbCAEInputFiles.Name = "cbCAEInputFiles";
            this.cbCAEInputFiles.Size = new System.Drawing.Size(365, 24);
            this.cbCAEInputFiles.TabIndex = 76;
            this.cbCAEInputFiles.Visible = false;
            // 
            // dlgCADandFVWizard
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(1376, 475);
            this.Controls.Add(this.cbCAEInputFiles);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbCAEType);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblTransferTips);
            this.Controls.Add(this.gbGeometryFormats);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.pbCAEProjectCreate);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbCAEProjectFolder);
            this.Controls.Add(this.pbCAEProjectOpen);
            this.Controls.Add(this.pbGetCAEFile);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.tbCAEProject);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbCADProjectFolder);
            this.Controls.Add(this.pbCADProjectOpen);
            this.Controls.Add(this.pbGetCADFile);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbCadProject);
            this.Controls.Add(this.cbCADType);
            this.Controls.Add(this.picBoxCAD);
            this.Controls.Add(this.picBoxFV);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCADandFVWizard";
            this.Text = "Мастер CAD+CAE";
            ((System.ComponentModel.ISupportInitialize)(this.picBoxFV)).EndInit();
            this.gbGeometryFormats.ResumeLayout(false);
            this.gbGeometryFormats.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxCAD)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ComboBox cbCADType;
        private System.Windows.Forms.TextBox tbCadProject;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button pbGetCADFile;
        private System.Windows.Forms.Button pbCADProjectOpen;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbCADProjectFolder;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbCAEProjectFolder;
        private System.Windows.Forms.Button pbCAEProjectOpen;
        private System.Windows.Forms.Button pbGetCAEFile;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbCAEProject;
        private System.Windows.Forms.Button pbCAEProjectCreate;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.PictureBox picBoxFV;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.RadioButton rbVRML;
        private System.Windows.Forms.RadioButton rbParasolid;
        private System.Windows.Forms.RadioButton rbIGES;
        private System.Windows.Forms.RadioButton rbSTL;
        private System.Windows.Forms.RadioButton rbStep;
        private System.Windows.Forms.GroupBox gbGeometryFormats;
        private System.Windows.Forms.PictureBox picBoxCAD;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label lblTransferTips;
        private System.Windows.Forms.RadioButton rbC3D;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbCAEType;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbCAEInputFiles;
    }
}
