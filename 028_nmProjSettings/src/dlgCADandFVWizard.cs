/*
 * A dialog that pairs a CAD project file with a CAE project file and picks the neutral geometry
 * format to pass between them. The constructor fills the two type combo boxes with sw_record
 * entries, adding some only when the model library reports them, and reads a CAD selection index
 * from a temp file. Choosing a type, browsing for a file or creating a project stores or clears
 * the private paths. CheckEnableUIStatus then recomputes button states from whether those files
 * exist. SetRadioByCad_recodr enables only the formats both selected records support, and
 * CheckNextEnabled checks the first enabled one. SetFixedKompasCAD, called before the dialog is
 * shown, locks the CAD side.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using nmProjInfo;

namespace nmProjSettings
{
    public partial class dlgCADandFVWizard : Form
    {
        public dlgCADandFVWizard()
        {
            // Must run before the Items.Add calls below, because the combo boxes are created
            // there.
            InitializeComponent();

           
            {
                // Added first and unconditionally, so the KOMPAS3DModel record is always at index
                // 0; SetFixedKompasCAD relies on that when it selects index 0.
                var sw_record = new nmProjSettings.sw_record(nmProjInfo.nmModelTypeGuides.KOMPAS3DModel, "КОМПАС-3D", "KOMPAS-3D part and assembly files (*.m3d, *.a3d)|*.m3d;*.a3d");
                // Only these two flags are overridden; every other format flag keeps whatever the
                // sw_record constructor set.
                sw_record.IsSupportPARASOLID = false;
                sw_record.IsSupportC3D = true;
                this.cbCADType.Items.Add(sw_record);
                
            }
        
   


            {
                //  Варианты CAD - если есть КАПИ 17
                var t17 = iosoCAPIModelLibrary.CadTFlexModelType17;
                // Added only when the model library reports this type, so cbCADType holds one or
                // two items.
                if (iosoCAPIModelLibrary.IsCAPIModel(t17))
                {
                    var d = iosoCAPIModelLibrary.GetDescData(t17);
                    // The display name and open-file filter come from the library's description
                    // data rather than from literals.
                    var sw_record = new nmProjSettings.sw_record(t17, d.SoftName, d.install_prj_format);                    
                    sw_record.IsSupportC3D = false;
                    this.cbCADType.Items.Add(sw_record);
                }       
            }

      
            
            
            {
                
                
                // The only CAE record added unconditionally, so the SelectedIndex = 0 below always
                // has an item to select.
                var sw_record = new nmProjSettings.sw_record(
                    nmProjInfo.nmModelTypeGuides.flowVisionModel,
                    "FlowVision",
                    nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectFilter);

               
                sw_record.IsSupportPARASOLID = false;
                sw_record.IsSupportC3D = false;
                // These flags feed SetRadioByCad_recodr, where a format stays enabled only if both
                // the CAD and the CAE record set it. IsSupportCreate gates pbCAEProjectCreate.
                sw_record.IsSupportVRLM = true;
                sw_record.IsSupportSTL = true;
                sw_record.IsSupportCreate = true;
                this.cbCAEType.Items.Add(sw_record);
            }
            {
                var t17 = Guid.Parse("1f91587a-f130-458f-bfc1-08002be10318");
                if (iosoCAPIModelLibrary.IsCAPIModel(t17))
                {
                    var d = iosoCAPIModelLibrary.GetDescData(t17);
                    var sw_record = new nmProjSettings.sw_record(t17, d.SoftName, d.install_prj_format);
                    // Every flag is cleared first, so C3D is the only format this entry can share
                    // with a CAD record.
                    sw_record.SetAllSupportToFalse();
                    sw_record.IsSupportC3D = true;
                    this.cbCAEType.Items.Add(sw_record);
                }
            }
            {
                const string path_sw = "lornetro_cad_select.tmp";

              
                // The file is read from the user's temp folder. A missing file or unparsable text
                // leaves nn at 0, and an out-of-range value falls back to 0. Example: "5" with two
                // CAD items gives 5 >= 2, so item 0 is used.
                var sw_path = Path.Combine(Path.GetTempPath(), path_sw);
                int nn = 0;
                if (File.Exists(sw_path))
                {
                    var str = File.ReadAllText(sw_path);
                    int.TryParse(str, out nn);
                }
                if (nn < 0 || nn >= this.cbCADType.Items.Count)
                    nn = 0;

                // Setting SelectedIndex raises SelectedIndexChanged, which runs the radio-button
                // and enable logic, so neither is called directly here.
                this.cbCADType.SelectedIndex = nn;
                this.cbCAEType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Set by SetFixedKompasCAD and never cleared, so every later CheckEnableUIStatus call
        /// keeps the CAD controls disabled.
        /// </summary>
        private bool _fixedCAD = false;

        /// <summary>
        /// Recomputes from File.Exists on each call rather than from cached flags, so a file
        /// deleted after being picked disables OK on the next call.
        /// </summary>
        void CheckEnableUIStatus()
        {
            this.pbOk.Enabled = !string.IsNullOrEmpty(_CAEProjectPAth) && File.Exists(_CAEProjectPAth) && !string.IsNullOrEmpty(_CADProjectPAth) && File.Exists(_CADProjectPAth);
            this.pbCAEProjectOpen.Enabled = !string.IsNullOrEmpty(_CAEProjectPAth) && File.Exists(_CAEProjectPAth);

            bool en = !string.IsNullOrEmpty(_CADProjectPAth) && File.Exists(_CADProjectPAth);
            // The geometry format group is shown only while a CAD file exists.
            this.pbCADProjectOpen.Enabled = this.gbGeometryFormats.Visible = en;
            // The null check guards the cast. Creating a CAE project needs both an existing CAD
            // file and a CAE record with IsSupportCreate.
            this.pbCAEProjectCreate.Enabled = en && this.cbCAEType.SelectedItem != null && ((sw_record)this.cbCAEType.SelectedItem).IsSupportCreate;


            if (this._fixedCAD)
            {
                en = this.pbCADProjectOpen.Enabled = false;
                this.cbCADType.Enabled = this.pbGetCADFile.Enabled = en;
            }


        }

        /// <summary>
        /// Selecting index 0 fires cbCADType_SelectedIndexChanged, which clears the path fields, so
        /// the path is assigned only after that line. The format radio is set after
        /// CheckNextEnabled, so the caller's format replaces the automatic choice.
        /// </summary>
        public void SetFixedKompasCAD(string CADProjectPath,geometry_formats format = geometry_formats.c3d)
        {
            this._fixedCAD = true;
            cbCADType.SelectedIndex = 0;
            this._CADProjectPAth = CADProjectPath;
            // With a null or empty path, the text boxes stay as the selection change cleared them.
            if (!string.IsNullOrEmpty(_CADProjectPAth))
            {
                this.tbCadProject.Text = Path.GetFileName(_CADProjectPAth);
                this.tbCADProjectFolder.Text = Path.GetDirectoryName(_CADProjectPAth);
            }

            CheckEnableUIStatus();
            CheckNextEnabled();

            if(format == geometry_formats.vrlm)
                this.rbVRML.Checked = true;
            if (format == geometry_formats.parasolid)
                rbParasolid.Checked = true;
            if (format == geometry_formats.iges)
                rbIGES.Checked = true;

            if (format == geometry_formats.step)
                rbStep.Checked = true;

            if (format == geometry_formats.c3d)
                rbC3D.Checked = true;

            if (format == geometry_formats.stl)
                rbSTL.Checked = true;
        }

        /// <summary>
        /// Assumes an item is selected; the constructor selects one in each combo box.
        /// </summary>
        public Guid CAD_Type
        {
            get { return ((sw_record)(this.cbCADType.SelectedItem))._type; }
        }

        public Guid CAE_Type
        {
            get { return ((sw_record)(this.cbCAEType.SelectedItem))._type; }
        }

        /// <summary>
        /// Null when the list is empty or has no selection. Otherwise it may be the non-binary
        /// "Создать новый" entry that SetCAEProject inserts.
        /// </summary>
        public DescFile CAE_InputFile
        {
            get
            {
                if(this.cbCAEInputFiles.SelectedItem == null)    
                    return null;
                
                return (DescFile)this.cbCAEInputFiles.SelectedItem;
            }
        }


        private string _CAEProjectPAth = "";

        public string CAEProjectPath
        {            
            get { return _CAEProjectPAth; }
        }

        private string _CADProjectPAth = "";
        
        public string CADProjectPath
        {            
            get { return _CADProjectPAth; }
        }

        /// <summary>
        /// Checked in a fixed order. STL is returned whenever none of the first five is checked.
        /// </summary>
        public geometry_formats Geometry_format
        {
           
            get {
                
                if(this.rbVRML.Checked)         return geometry_formats.vrlm;
                if(this.rbParasolid.Checked)    return geometry_formats.parasolid;
                if(this.rbIGES.Checked)         return geometry_formats.iges;
                if(this.rbStep.Checked)         return geometry_formats.step;
                if(this.rbC3D.Checked)          return geometry_formats.c3d;
                    

                return geometry_formats.stl;
            }
        }

        private void pbGetCADFile_Click(object sender, EventArgs e)
        {
            var sw_record =  (nmProjSettings.sw_record)this.cbCADType.SelectedItem;
            this.picBoxCAD.BringToFront();

            // Reopens in the current file's folder. With no file yet, both the directory and the
            // file name are empty.
            openFileDialog.InitialDirectory = string.IsNullOrEmpty(_CADProjectPAth) ? "" : Path.GetDirectoryName(_CADProjectPAth);
            openFileDialog.FileName = Path.GetFileName(_CADProjectPAth);
            // The filter comes from the selected record, so only that CAD type's extensions are
            // offered.
            openFileDialog.Filter = sw_record._filter;

            if (DialogResult.Cancel == openFileDialog.ShowDialog(this))
                return;

            
            this._CADProjectPAth = openFileDialog.FileName; tbCadProject.Text = Path.GetFileName(_CADProjectPAth);
            this.tbCADProjectFolder.Text = Path.GetDirectoryName(_CADProjectPAth);

            CheckEnableUIStatus();         
            CheckNextEnabled();

        }

        private void pbGetCAEFile_Click(object sender, EventArgs e)
        {   

            var sw_record    = (nmProjSettings.sw_record)this.cbCAEType.SelectedItem;
            this.picBoxFV.BringToFront();

            openFileDialog.InitialDirectory = string.IsNullOrEmpty(_CAEProjectPAth) ? "" : Path.GetDirectoryName(_CAEProjectPAth);
            // A record with an empty filter falls back to .desc files.
            openFileDialog.Filter = string.IsNullOrEmpty(sw_record._filter) ? "Файлы интеграции LORNETRO Connection API (*.desc)|*.desc" : sw_record._filter;
            openFileDialog.FileName = Path.GetFileName(_CAEProjectPAth);
            

            if (DialogResult.Cancel == openFileDialog.ShowDialog(this)) 
                return;

            SetCAEProject(openFileDialog.FileName);
        }

        /// <summary>
        /// Stores the CAE path and rebuilds the input-file list. For ConnectionAPIModel or library
        /// types it loads the .desc and lists only binary input files. When any exist, a non-binary
        /// "create new" entry goes in at index 0.
        /// </summary>
        private void SetCAEProject(string filename)
        {
            this._CAEProjectPAth =filename; tbCAEProject.Text = Path.GetFileName(_CAEProjectPAth);
            this.tbCAEProjectFolder.Text = Path.GetDirectoryName(_CAEProjectPAth);
            // BeginUpdate/EndUpdate suppress redraws while the list is rebuilt.
            this.cbCAEInputFiles.BeginUpdate();
            this.cbCAEInputFiles.Items.Clear();

            if (this.CAE_Type == nmModelTypeGuides.ConnectionAPIModel || iosoCAPIModelLibrary.IsCAPIModel(CAE_Type))
            {
                var desc = DescData.Load(_CAEProjectPAth);

                foreach (var sw_record in desc.GetInputFiles(false))
                {
                    if (sw_record.is_binary)
                        this.cbCAEInputFiles.Items.Add(sw_record);
                }

                if(this.cbCAEInputFiles.Items.Count>0)
                {
                    var s_new = new DescFile(); s_new.is_binary = false; s_new.name = "Создать новый";
                    this.cbCAEInputFiles.Items.Insert(0, s_new);
                }
                // Selects the last item. With binary files [a, b] the list is [new, a, b], so b at
                // index 2 is selected. With none, Count - 1 is -1, meaning no selection, so
                // CAE_InputFile returns null.
                this.cbCAEInputFiles.SelectedIndex = this.cbCAEInputFiles.Items.Count -1;
                this.label6.Visible = this.cbCAEInputFiles.Visible = true;
            }
            else          
             {
                this.cbCAEInputFiles.Items.Clear();
                this.label6.Visible = this.cbCAEInputFiles.Visible = false;
            }
          
              
                
            this.cbCAEInputFiles.EndUpdate();
            CheckEnableUIStatus();
        }

        void SetRadioByCad_recodr()
        {
            var sw_record_cad = cbCADType.SelectedItem != null ? (sw_record)(this.cbCADType.SelectedItem) : sw_record.CreateEmpty(true);
            var sw_record_cae = cbCAEType.SelectedItem != null ? (sw_record)(this.cbCAEType.SelectedItem) : sw_record.CreateEmpty(true);
  
            bool en = sw_record_cad.IsSupportIGES  && sw_record_cae.IsSupportIGES;

            rbIGES.Enabled = en;
          
            
            en = sw_record_cad.IsSupportVRLM && sw_record_cae.IsSupportVRLM;
            rbVRML.Enabled = en;

            en = sw_record_cad.IsSupportSTL && sw_record_cae.IsSupportSTL;
            rbSTL.Enabled = en;

            en = sw_record_cad.IsSupportSTEP && sw_record_cae.IsSupportSTEP;
            rbStep.Enabled = en;

            en = sw_record_cad.IsSupportPARASOLID && sw_record_cae.IsSupportPARASOLID;
            rbParasolid.Enabled = en;

            en = sw_record_cad.IsSupportC3D && sw_record_cae.IsSupportC3D;
            rbC3D.Enabled = en;

            CheckNextEnabled();
        }

        /// <summary>
        /// Checks the first enabled format in the order VRML, Parasolid, IGES, C3D; if none is
        /// enabled the current check stays. Example: the KOMPAS3DModel record with the second CAE
        /// record (only C3D true) enables only rbC3D, so C3D gets checked.
        /// </summary>
        private void CheckNextEnabled()
        {
            if (this.rbVRML.Enabled)
            {
                rbVRML.Checked = true;
                return;
            }


            if (this.rbParasolid.Enabled)
            {
                rbParasolid.Checked = true;
                return;
            }

            if (this.rbIGES.Enabled)
            {
                rbIGES.Checked = true;
                return;
            }

            if(this.rbC3D.Enabled)
            {
                rbC3D.Checked = true;
                return;
            }

       
        }

        private void cbCADType_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            var sw_record = (nmProjSettings.sw_record)(this.cbCADType.SelectedItem);
            SetRadioByCad_recodr();                
            // The chained assignment clears the stored CAD path and both text boxes, so a file
            // picked under the previous type is dropped.
            this.tbCADProjectFolder.Text = _CADProjectPAth = tbCadProject.Text = "";
           

            CheckEnableUIStatus();
            this.picBoxCAD.BringToFront();
        }

        private void cbCAEType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs before the cast, so the available formats are recomputed for the new CAE
            // record.
            SetRadioByCad_recodr();
            var sw_record = (nmProjSettings.sw_record)(this.cbCAEType.SelectedItem);

            this.tbCAEProjectFolder.Text = _CAEProjectPAth=tbCAEProject.Text = "";
            
            // CheckEnableUIStatus below overrides this with the stricter rule that also needs an
            // existing CAD file.
            this.pbCAEProjectCreate.Enabled = (sw_record).IsSupportCreate;
            this.label6.Visible = this.cbCAEInputFiles.Visible = false;

            CheckEnableUIStatus();
            this.picBoxFV.BringToFront();


        }

        private void pbCAEProjectOpen_Click(object sender, EventArgs e)
        {
            this.picBoxFV.BringToFront();
            if (!File.Exists(this.CAEProjectPath))
                return;

            if (this.CAE_Type == nmProjInfo.nmModelTypeGuides.flowVisionModel)
            {

                // A null start-info means the helper declined, so nothing is launched.
                var desc_proc = nmExternalSoftwareUtils.OpenFVProject(this, this.CAEProjectPath);
                if (desc_proc == null)
                    return;

                Process.Start(desc_proc);
            }

            // For library types, the library's description is used. When the chosen file is a
            // .desc, its ProjectFile replaces the one in that description before opening.
            if(iosoCAPIModelLibrary.IsCAPIModel(CAE_Type))
            {
                var desk = iosoCAPIModelLibrary.GetDescData(CAE_Type);
                var ext = Path.GetExtension(CAEProjectPath);
                if (!string.IsNullOrEmpty(ext) && ext.ToLower() == ".desc")
                {
                    var desk2 = DescData.Load(CAEProjectPath);
                    desk.ProjectFile = desk2.ProjectFile;
                   
                }
                nmExternalSoftwareUtils.OpenConnectionAPIProject(this, CAEProjectPath, CAE_Type, desk);
                return;
            }
        }

        private void pbCADProjectOpen_Click(object sender, EventArgs e)
        {
            this.picBoxCAD.BringToFront();
            if (!File.Exists(this.CADProjectPath))
                return;

            // Only the KOMPAS3DModel type can be launched; any other CAD type shows a
            // not-installed message.
            if(CAD_Type!= nmProjInfo.nmModelTypeGuides.KOMPAS3DModel)
            {
              
                var sw_record  = (nmProjSettings.sw_record)(this.cbCADType.SelectedItem);
                MessageBox.Show(this, "Не установлено ПО " + sw_record._name, "Ошибка запуска CAD", MessageBoxButtons.OK);
                return;
            }

            var cad_proc = nmExternalSoftwareUtils.OpenKOMPASProject(this, this.CADProjectPath);
            if (cad_proc == null)
                return;

            Process.Start(cad_proc);
        }

        private void rbVRML_CheckedChanged(object sender, EventArgs e)
        {
            // picBoxCAD and picBoxFV are the same size and nearly overlap, so BringToFront decides
            // which image is visible.
            this.picBoxCAD.BringToFront();
        }

        private void pbFVProjectCreate_Click(object sender, EventArgs e)
        {
            this.picBoxFV.BringToFront();
            
            // Builds the geometry path next to the CAD file with the same base name. Example:
            // C:\p\part.m3d with Step gives C:\p\part.stp.
            string geomPath = Path.GetDirectoryName(_CADProjectPAth) + "\\" + Path.GetFileNameWithoutExtension(_CADProjectPAth);
            switch (this.Geometry_format)
            {
                case geometry_formats.vrlm:    geomPath += ".wrl"; break;
                case geometry_formats.iges:    geomPath += ".igs"; break;
                case geometry_formats.parasolid:  geomPath += ".x_t"; break;
                case geometry_formats.step: geomPath += ".stp"; break;
                case geometry_formats.stl: geomPath += ".stl"; break;
            }

            
            if(!File.Exists(geomPath))
            {
                var dlg_res = MessageBox.Show(this, "Отсутсвует файл нейтральной геометрии в указанном формате. Сформировать файл? ", "Формирование геометрии", MessageBoxButtons.YesNo);
                if (DialogResult.Yes != dlg_res)
                    return;

                // The geometry is generated from the CAD file by an external process, after the
                // user agrees.
                var desc_proc = nmExternalSoftwareUtils.CreateNeutralGeometryByKOMPASProject(this, this._CADProjectPAth, this.Geometry_format);
                if (desc_proc == null)
                    return;

                Application.UseWaitCursor = true;
                // WaitForExit blocks the UI thread, so the next step starts only after the
                // external process finishes. The wait cursor marks that time.
                Process.Start(desc_proc).WaitForExit();
                Application.UseWaitCursor = false;

            }


            this.folderBrowserDialog.Description = "Укажите папку проекта FlowVision. По имени папки будут сформированы файлы проекта.";
            if (DialogResult.Cancel == this.folderBrowserDialog.ShowDialog(this))
                return;

            // The selected folder is passed to the creation process, and the project files are
            // then looked up in that same folder.
            var proc = nmExternalSoftwareUtils.CreateFVProjectByGeometry(this, geomPath,this.folderBrowserDialog.SelectedPath);
            if (proc == null)
                return;
            Application.UseWaitCursor = true;
            Process.Start(proc).WaitForExit();
            Application.UseWaitCursor = false;


            var dir = this.folderBrowserDialog.SelectedPath;

            if (!Directory.Exists(dir))
            {
                MessageBox.Show(this, "Ошибка формирования проекта", "Не сформирован проект FlowVision - не найдена папка с проектом.", MessageBoxButtons.OK);
                return;
            }

            // If several .fvproj files exist, the first one returned becomes the CAE project
            // through SetCAEProject.
            var files = Directory.GetFiles(dir, "*.fvproj");
            
            if(files==null || files.Length ==0)
            {
                MessageBox.Show(this, "Ошибка формирования проекта", "Не сформирован проект FlowVision - не найдена файл проекта .fvproj", MessageBoxButtons.OK);
                return;
            }

            dir = files[0];
            SetCAEProject(dir);

        }

        private void tbCadProject_Enter(object sender, EventArgs e)
        {
            // Entering the read-only CAD field shows the CAD picture.
            this.picBoxCAD.BringToFront();
        }

        private void tbFVProject_Enter(object sender, EventArgs e)
        {
            this.picBoxFV.BringToFront();
        }
    }



}
