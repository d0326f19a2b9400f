/*
 * Links a model to a FlowVision project. The user picks a project file, either with a local file
 * dialog or with a remote network browser. The code stores that path in the model's custom
 * properties, checks the project through nmExternalSoftwareUtils, loads the design-table and
 * result files that sit beside it, and registers them as an input and an output data file of
 * format csFVDT. Two nmFVXMLParamsList children show the input and output parameters, and their
 * add/remove events are re-raised through this control's own events so outer code can veto or
 * react. The _bFullUpate flag decides whether the user is asked for the path and may be offered to
 * launch FlowVision; it is set back to false after every update attempt. A preliminary handler
 * also writes a PLM task as JSON plus an XML parameter list.
 */
#define RMU_FULL_DEBUG

using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;
using System.Diagnostics;

using nmProjInfo;
using ExpandableGridView;
using nmShared;
using nmSharedConst;
using nmWinControls;
using nmNetworkTools;
using System.Drawing;

using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using nmProjSettings.plm;

namespace nmProjSettings.plugins.FlowVision
{
    /// <summary>
    /// Keeps the current model (_mi), the project (_ProjInfo) and the resolved FlowVision input and
    /// output entries. UpdateModelByFilePoject and AddFVlFilesAndParams dereference _mi and
    /// _ProjInfo, so FillUI(nmModelInfo) and ProjInfoUpdate must have run before either is called.
    /// </summary>
    public class nmFVModel : UserControl
    {
        /// <summary>
        /// Panel that hosts the add-files button, the PLM button, the read-only project path box
        /// and the picture.
        /// </summary>
        private System.Windows.Forms.Panel pbCrreateProjToPlm;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button pbAddFiles;
        private System.Windows.Forms.GroupBox gbFVProp;
        private nmFVXMLParamsList nmFVXMLParamsListInput;
        private nmFVXMLParamsList nmFVXMLParamsListOutput;
        private System.Windows.Forms.Splitter splInVsOut;
        private System.Windows.Forms.TextBox tbCurrentProject;
        private System.Windows.Forms.Button pbCreateProjToPlm;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Project set by ProjInfoUpdate; used to load files, issue new data-file IDs, check
        /// parameters and refresh the watched-files list.
        /// </summary>
        private nmProjInfoCls _ProjInfo;
        /// <summary>
        /// Design-table entry found in mi.InFiles by FillUI; null when the model has no entry with
        /// the looked-up name.
        /// </summary>
        private nmDataFileInfo _nmdfiDTInFile;
        /// <summary>
        /// Result-table entry found in mi.OutFiles by FillUI; null when absent.
        /// </summary>
        private nmDataFileInfo _nmdfiRTOutFile;
        /// <summary>
        /// Model last passed to FillUI(nmModelInfo); every update writes its path, LocalPath and
        /// file lists.
        /// </summary>
        private nmModelInfo _mi;

        /// <summary>
        /// When true, AddOrUpdateFlowVisionDataFiles ignores any given path and asks the user for
        /// one. A failed project check may then offer to launch FlowVision. It starts true so the
        /// first update prompts.
        /// </summary>
        private bool _bFullUpate = true;

        /// <summary>
        /// InitializeComponent must run first because the later steps set texts and subscribe to
        /// events on controls it creates.
        /// </summary>
        public nmFVModel()
        {
            InitializeComponent();


            InitTextValuesnmProjSettingsnmFVModel();

            // Both lists share the same forwarding handlers. The one exception is AfterAddParams,
            // which has one handler per list, and the two forward identically. Subscribers
            // therefore tell the lists apart only through the nmdfi argument.
            nmFVXMLParamsListInput.hAfterAddParam += new AfterAddParamEventHandler(nmFVXMLParamsList_hAfterAddParam);
            nmFVXMLParamsListInput.hAfterRemoveParam += new AfterRemoveParamEventHandler(nmFVXMLParamsList_hAfterRemoveParam);

            nmFVXMLParamsListInput.hBeforeAddParam += new BeforeAddParamEventHandler(nmFVXMLParamsList_hBeforeAddParam);
            nmFVXMLParamsListInput.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(nmFVXMLParamsList_hBeforeRemoveParam);

            nmFVXMLParamsListInput.hBeforeAddParams += new BeforeAddParamsEventHandler(nmFVXMLParamsList_hBeforeAddParams);
            nmFVXMLParamsListInput.hAfterAddParams += new AfterAddParamsEventHandler(nmFVXMLParamsListInput_hAfterAddParams);
            nmFVXMLParamsListInput.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(nmFVXMLParamsList_hBeforeRemoveParams);

            nmFVXMLParamsListOutput.hAfterAddParam += new AfterAddParamEventHandler(nmFVXMLParamsList_hAfterAddParam);
            nmFVXMLParamsListOutput.hAfterRemoveParam += new AfterRemoveParamEventHandler(nmFVXMLParamsList_hAfterRemoveParam);

            nmFVXMLParamsListOutput.hBeforeAddParam += new BeforeAddParamEventHandler(nmFVXMLParamsList_hBeforeAddParam);
            nmFVXMLParamsListOutput.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(nmFVXMLParamsList_hBeforeRemoveParam);

            nmFVXMLParamsListOutput.hBeforeAddParams += new BeforeAddParamsEventHandler(nmFVXMLParamsList_hBeforeAddParams);
            nmFVXMLParamsListOutput.hAfterAddParams += new AfterAddParamsEventHandler(nmFVXMLParamsListOutput_hAfterAddParams);
            nmFVXMLParamsListOutput.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(nmFVXMLParamsList_hBeforeRemoveParams);

            // Header texts come from nmMUI resources so the two otherwise identical lists are
            // distinguishable.
            nmFVXMLParamsListInput.SetHeaderText = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text;
            nmFVXMLParamsListOutput.SetHeaderText = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;

            // Creates the native window now, before the control is parented or shown.
            CreateHandle();
            pbCreateProjToPlm.Visible = false; // Функционал предварительно. Скрываем...
        }

        /// <summary>
        /// Replaces the designer's default captions with localized ones, so it must run after
        /// InitializeComponent.
        /// </summary>
        void InitTextValuesnmProjSettingsnmFVModel()
        {
            gbFVProp.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmSWParamsCtl_GroupBox_gbSWProp_Text;
            pbAddFiles.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddFVDTFile_Text;
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release the window.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Docking is applied in reverse of the order controls are added. gbFVProp, added last,
        /// takes the top first, then the input list, then the splitter, and the output list fills
        /// the rest. Changing the Add order changes the layout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmFVModel));
            this.gbFVProp = new System.Windows.Forms.GroupBox();
            this.pbCrreateProjToPlm = new System.Windows.Forms.Panel();
            this.pbCreateProjToPlm = new System.Windows.Forms.Button();
            this.tbCurrentProject = new System.Windows.Forms.TextBox();
            this.pbAddFiles = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.nmFVXMLParamsListInput = new nmFVXMLParamsList();
            this.splInVsOut = new System.Windows.Forms.Splitter();
            this.nmFVXMLParamsListOutput = new nmFVXMLParamsList();
            this.gbFVProp.SuspendLayout();
            this.pbCrreateProjToPlm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbFVProp
            // 
            this.gbFVProp.Controls.Add(this.pbCrreateProjToPlm);
            this.gbFVProp.Controls.Add(this.panel7);
            this.gbFVProp.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbFVProp.Location = new System.Drawing.Point(0, 0);
            this.gbFVProp.Name = "gbFVProp";
            this.gbFVProp.Size = new System.Drawing.Size(1529, 107);
            this.gbFVProp.TabIndex = 19;
            this.gbFVProp.TabStop = false;
            this.gbFVProp.Text = "Параметры ";
            // 
            // pbCrreateProjToPlm
            // 
            this.pbCrreateProjToPlm.Controls.Add(this.pbCreateProjToPlm);
            this.pbCrreateProjToPlm.Controls.Add(this.tbCurrentProject);
            this.pbCrreateProjToPlm.Controls.Add(this.pbAddFiles);
            this.pbCrreateProjToPlm.Controls.Add(this.pictureBox1);
            this.pbCrreateProjToPlm.Controls.Add(this.panel6);
            this.pbCrreateProjToPlm.Controls.Add(this.panel5);
            this.pbCrreateProjToPlm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbCrreateProjToPlm.Location = new System.Drawing.Point(3, 26);
            this.pbCrreateProjToPlm.Name = "pbCrreateProjToPlm";
            this.pbCrreateProjToPlm.Size = new System.Drawing.Size(1523, 78);
            this.pbCrreateProjToPlm.TabIndex = 7;
            // 
            // pbCreateProjToPlm
            // 
            this.pbCreateProjToPlm.Location = new System.Drawing.Point(529, 17);
            this.pbCreateProjToPlm.Name = "pbCreateProjToPlm";
            this.pbCreateProjToPlm.Size = new System.Drawing.Size(369, 27);
            this.pbCreateProjToPlm.TabIndex = 8;
            this.pbCreateProjToPlm.Text = "TEST! Генерировать проект для PLM";
            this.pbCreateProjToPlm.Click += new System.EventHandler(this.pbCreateProjToPlm_Click);
            // 
            // tbCurrentProject
            // 
            this.tbCurrentProject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbCurrentProject.Location = new System.Drawing.Point(76, 50);
            this.tbCurrentProject.Name = "tbCurrentProject";
            this.tbCurrentProject.ReadOnly = true;
            this.tbCurrentProject.Size = new System.Drawing.Size(688, 15);
            this.tbCurrentProject.TabIndex = 7;
            // 
            // pbAddFiles
            // 
            this.pbAddFiles.Location = new System.Drawing.Point(76, 17);
            this.pbAddFiles.Name = "pbAddFiles";
            this.pbAddFiles.Size = new System.Drawing.Size(447, 27);
            this.pbAddFiles.TabIndex = 6;
            this.pbAddFiles.Text = "Добавить файлы данных FlowVision...";
            this.pbAddFiles.Click += new System.EventHandler(this.pbAddFiles_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 78);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(8, 78);
            this.panel6.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(1515, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(8, 78);
            this.panel5.TabIndex = 3;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(3, 18);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1523, 8);
            this.panel7.TabIndex = 8;
            // 
            // nmFVXMLParamsListInput
            // 
            this.nmFVXMLParamsListInput.Dock = System.Windows.Forms.DockStyle.Top;
            this.nmFVXMLParamsListInput.Location = new System.Drawing.Point(0, 107);
            this.nmFVXMLParamsListInput.Name = "nmFVXMLParamsListInput";
            this.nmFVXMLParamsListInput.Size = new System.Drawing.Size(1529, 280);
            this.nmFVXMLParamsListInput.TabIndex = 20;
            // 
            // splInVsOut
            // 
            this.splInVsOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splInVsOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.splInVsOut.Location = new System.Drawing.Point(0, 387);
            this.splInVsOut.Name = "splInVsOut";
            this.splInVsOut.Size = new System.Drawing.Size(1529, 8);
            this.splInVsOut.TabIndex = 21;
            this.splInVsOut.TabStop = false;
            // 
            // nmFVXMLParamsListOutput
            // 
            this.nmFVXMLParamsListOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmFVXMLParamsListOutput.Location = new System.Drawing.Point(0, 395);
            this.nmFVXMLParamsListOutput.Name = "nmFVXMLParamsListOutput";
            this.nmFVXMLParamsListOutput.Size = new System.Drawing.Size(1529, 429);
            this.nmFVXMLParamsListOutput.TabIndex = 22;
            // 
            // nmFVModel
            // 
            this.Controls.Add(this.nmFVXMLParamsListOutput);
            this.Controls.Add(this.splInVsOut);
            this.Controls.Add(this.nmFVXMLParamsListInput);
            this.Controls.Add(this.gbFVProp);
            this.Name = "nmFVModel";
            this.Size = new System.Drawing.Size(1529, 824);
            this.gbFVProp.ResumeLayout(false);
            this.pbCrreateProjToPlm.ResumeLayout(false);
            this.pbCrreateProjToPlm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region == Events ==

        /// <summary>
        /// Veto hook before one parameter is added. RaiseBeforeAddParam returns the subscriber's
        /// result, and returns true when nobody subscribes, so adding proceeds by default.
        /// </summary>
        public event BeforeAddParamEventHandler hBeforeAddParam;
        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hBeforeAddParam != null)
            {
                return (bool)MTDelegate.Invoke(hBeforeAddParam, nmdfi, fpiNew);
            }
            return true;
        }

        /// <summary>
        /// Notification after one parameter was added; the result of the invocation is discarded.
        /// </summary>
        public event AfterAddParamEventHandler hAfterAddParam;
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
            {
                MTDelegate.Invoke(hAfterAddParam, nmdfi, fpiNew);
            }

        }


        /// <summary>
        /// Veto hook before a whole file's parameters are removed; defaults to true with no
        /// subscriber.
        /// </summary>
        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;
        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            if (hBeforeRemoveParams != null)
            {
                return (bool)MTDelegate.Invoke(hBeforeRemoveParams, nmdfi);
            }
            return true;
        }

        /// <summary>
        /// Veto hook before a whole file's parameters are added; defaults to true with no
        /// subscriber.
        /// </summary>
        public event BeforeAddParamsEventHandler hBeforeAddParams;

        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            if (hBeforeAddParams != null)
            {
                return (bool)MTDelegate.Invoke(hBeforeAddParams, nmdfi);
            }
            return true;
        }

        /// <summary>
        /// Veto hook before one parameter is removed; defaults to true with no subscriber.
        /// </summary>
        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;
        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            if (hBeforeRemoveParam != null)
            {
                return (bool)MTDelegate.Invoke(hBeforeRemoveParam, nmdfi, fpiRemove);
            }
            return true;
        }

        /// <summary>
        /// Notification after removal; the list handler's bSkipSelect value arrives here unchanged
        /// as bSkipUpdate.
        /// </summary>
        public event AfterRemoveParamEventHandler hAfterRemoveParam;
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
            {
                MTDelegate.Invoke(hAfterRemoveParam, nmdfi, fpiRemove, bSkipUpdate);
            }

        }

        /// <summary>
        /// Raised by AddOrUpdateFlowVisionDataFiles before the new entry is added to InFiles or
        /// OutFiles, so handlers get the entry while the collection does not yet contain it.
        /// bIsInFile tells the two apart.
        /// </summary>
        public event AfterAddDataFileEventHandler hAfterAddDataFile;
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            if (hAfterAddDataFile != null)
            {
                MTDelegate.Invoke(hAfterAddDataFile, mi, bIsInFile, nmdfi);
            }

        }

        /// <summary>
        /// Unlike the other After events this one returns a bool, which is true when nobody
        /// subscribes.
        /// </summary>
        public event AfterAddParamsEventHandler hAfterAddParams;
        public bool RaiseAfterAddParams(nmDataFileInfo nmdfi)
        {
            if (hAfterAddParams != null)
            {
                return (bool)MTDelegate.Invoke(hAfterAddParams, nmdfi);
            }
            return true;
        }

        /// <summary>
        /// Output list's AfterAddParams; forwards exactly like the input list's handler below.
        /// </summary>
        private bool nmFVXMLParamsListOutput_hAfterAddParams(nmDataFileInfo nmdfi)
        {
            return RaiseAfterAddParams(nmdfi);
        }

        private bool nmFVXMLParamsListInput_hAfterAddParams(nmDataFileInfo nmdfi)
        {
            return RaiseAfterAddParams(nmdfi);
        }




        /// <summary>
        /// These handlers only pass list events outward, so outer subscribers see the same
        /// arguments and return values as the lists' own events.
        /// </summary>
        private void nmFVXMLParamsList_hAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            RaiseAfterAddParam(nmdfi, fpiNew);
        }
        private void nmFVXMLParamsList_hAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipSelect)
        {
            RaiseAfterRemoveParam(nmdfi, fpiRemove, bSkipSelect);
        }

        private bool nmFVXMLParamsList_hBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            return RaiseBeforeAddParam(nmdfi, fpiNew);
        }

        private bool nmFVXMLParamsList_hBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            return RaiseBeforeRemoveParam(nmdfi, fpiRemove);
        }


        private bool nmFVXMLParamsList_hBeforeAddParams(nmDataFileInfo nmdfi)
        {
            return RaiseBeforeAddParams(nmdfi);
        }

        private bool nmFVXMLParamsList_hBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            return RaiseBeforeRemoveParams(nmdfi);
        }
        #endregion

        /// <summary>
        /// Stores the project and hands the same reference to both lists; it must precede any file
        /// loading, since _ProjInfo is dereferenced there.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            _ProjInfo = nmpiProj;
            nmFVXMLParamsListInput.ProjInfoUpdate(ref nmpiProj);
            nmFVXMLParamsListOutput.ProjInfoUpdate(ref nmpiProj);
        }

        /// <summary>
        /// A null model is ignored and the previous state kept. Otherwise it resolves the
        /// FlowVision entries by name, refreshes both lists with no selected parameter, and sets
        /// the path box from the input file, the stored open path, or empty, in that order.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            if (null == mi)
            {
                return;
            }

            _mi = mi;

            // GetFVFileName yields an existing csFVDT entry's name or a default name, so a model
            // without FlowVision files is looked up under the default names.
            string sIn = GetFVFileName(mi, true);
            string sOut = GetFVFileName(mi, false);

            _nmdfiDTInFile = null;
            _nmdfiDTInFile = mi.InFiles.GetItem(sIn);

            _nmdfiRTOutFile = null;
            _nmdfiRTOutFile = mi.OutFiles.GetItem(sOut);

            nmFVXMLParamsListInput.FillUI(mi, _nmdfiDTInFile, null);
            nmFVXMLParamsListOutput.FillUI(mi, _nmdfiRTOutFile, null);

            if (_nmdfiDTInFile != null)
            {
                string sfullName = _nmdfiDTInFile.LocalPath;

                string slocalPath = System.IO.Path.GetDirectoryName(sfullName);
                string sfileName = System.IO.Path.GetFileNameWithoutExtension(sfullName);

                // Example: LocalPath D:\calc\wing plus the design-table extension gives directory
                // D:\calc and name wing, so the box shows D:\calc\wing followed by the FlowVision
                // project extension.
                string sfullpath = slocalPath + "\\" + sfileName + nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectTExt;

                this.tbCurrentProject.Text = sfullpath;
            }
            else
                if (this._mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
            {
                // Used when there is no design-table entry yet but a project path was stored by an
                // earlier update.
                this.tbCurrentProject.Text = this._mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value;
            }
            else
            {
                this.tbCurrentProject.Text = "";
            }

        }

        /// <summary>
        /// Refreshes only the list whose model collection contains nmdfi. A file in neither
        /// collection changes nothing, and _mi and the path box are left untouched.
        /// </summary>
        public void FillUI(nmModelInfo mi, nmDataFileInfo nmdfi, nmFileParamInfo selectedParam)
        {
            if (mi.InFiles.IndexOf(nmdfi) >= 0)
                nmFVXMLParamsListInput.FillUI(mi, nmdfi, selectedParam);
            if (mi.OutFiles.IndexOf(nmdfi) >= 0)
                nmFVXMLParamsListOutput.FillUI(mi, nmdfi, selectedParam);
        }

        /// <summary>
        /// Input-only view: the input list is redocked to fill the control; ShowAllUI restores the
        /// Top docking.
        /// </summary>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            gbFVProp.Visible = false;
            splInVsOut.Visible = false;
            nmFVXMLParamsListOutput.Visible = false;
            nmFVXMLParamsListInput.Dock = DockStyle.Fill;
            nmFVXMLParamsListInput.Visible = true;
        }

        /// <summary>
        /// Output-only view; the output list keeps its Fill docking, so no redocking is needed.
        /// </summary>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            gbFVProp.Visible = false;
            splInVsOut.Visible = false;
            nmFVXMLParamsListInput.Visible = false;
            nmFVXMLParamsListOutput.Visible = true;
        }

        /// <summary>
        /// Restores the full layout, undoing ShowInParams' Fill docking of the input list.
        /// </summary>
        public void ShowAllUI()
        {
            gbFVProp.Visible = true;
            splInVsOut.Visible = true;
            nmFVXMLParamsListInput.Dock = DockStyle.Top;
            nmFVXMLParamsListInput.Visible = true;
            nmFVXMLParamsListOutput.Dock = DockStyle.Fill;
            nmFVXMLParamsListOutput.Visible = true;
        }

        /// <summary>
        /// Returns the name of the first csFVDT entry in InFiles or OutFiles. Both kinds share that
        /// format, so only the collection searched separates input from output. When none exists it
        /// returns a default name, which is later used to create the entry.
        /// </summary>
        private string GetFVFileName(nmModelInfo nmmi, bool bGetInputName)
        {
            if (bGetInputName)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    if (nmdfi.FileFormat == nmDataFileFormat.csFVDT)
                    {
                        return nmdfi.Name;
                    }
                }

                return "FV Design Table";
            }
            else
            {
                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    if (nmdfi.FileFormat == nmDataFileFormat.csFVDT)
                    {
                        return nmdfi.Name;
                    }
                }

                return "FV Result Table";
            }
        }

        /// <summary>
        /// Passing an empty path forces AddOrUpdateFlowVisionDataFiles to ask the user for the
        /// project.
        /// </summary>
        private void AddOrUpdateFlowVisionDataFiles()
        {
            AddOrUpdateFlowVisionDataFiles("");
        }

        /// <summary>
        /// Returns false on a cancelled selection, a failed project check or a failed file load.
        /// Returns true after both FlowVision entries exist, point at the current project's files
        /// and the UI is refilled.
        /// </summary>
        private bool AddOrUpdateFlowVisionDataFiles(string sPathToFVProject, bool bSuspendUpdateFileControl = false)
        {
            nmModelInfo nmmi = _mi;
            nmDataFileInfo nmdfiDTIn = null;
            nmDataFileInfo nmdfiRTOut = null;

            try
            {
                // A given path is used only on a non-full update. Example:
                // UpdateModelByFilePoject(false, …, D:\p\wing.x) skips the dialog, while a full
                // update or an empty path prompts.
                if (sPathToFVProject == "" || _bFullUpate)
                {
                    // GetFVProjectPath returns an empty string on cancel, which ends the update
                    // with false.
                    sPathToFVProject = GetFVProjectPath(nmmi);
                    if (sPathToFVProject == null || "" == sPathToFVProject)
                    {
                        return false;
                    }
                }

                // Сохраняем путь к проекту в пользовательские свойства модели
                if (nmmi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
                {
                    nmmi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value = sPathToFVProject;
                }
                else
                {
                    nmmi.CustomProperties.Add(nmCustomPropertiesNames.csModelOpenPath, new nmModelInfo.CustomProperty(true, sPathToFVProject));
                }

                // The path is stored and shown before the check, so a project that then fails the
                // check still remains in the box and the custom properties.
                this.tbCurrentProject.Text = sPathToFVProject;

                // CheckFVProjectForIOSOReady returns error text; null or empty means the project
                // may be used.
                string csError = nmExternalSoftwareUtils.CheckFVProjectForIOSOReady(sPathToFVProject);
                if (!string.IsNullOrEmpty(csError))
                {
                    // The launch offer appears only on a full update; a non-full update returns
                    // false silently.
                    if (_bFullUpate && DialogResult.Yes == MessageBox.Show(this, csError + "\n\r" +
                        "\n\rЗапустить FlowVision для настройки проекта? ",
                        "Проект FlowVision не настроен", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // Запускаем FV с нужными полномочиями на проект
                        string csFVInstallPath = nmExternalSoftwareUtils.GetFVInstallPath();
                        if (string.IsNullOrEmpty(csFVInstallPath))
                        {
                            MessageBox.Show(this, "Не найдено ПО FlowVision.", "Не установлено ПО FlowVision", MessageBoxButtons.OK);
                            return false;
                        }
                        // The project path is quoted so paths with spaces reach FvPPP.exe as one
                        // argument.
                        Process.Start(csFVInstallPath + "\\" + "FvPPP.exe", "\"" + sPathToFVProject + "\"" + " -do-not-use-ioso-executable");
                    }
                    // False is returned even after launching FlowVision, so the user must run the
                    // update again once the project is configured.
                    return false;
                }
            }
            finally
            {
                // Runs on every exit from the block, including early returns, so the next call
                // uses a given path without prompting or offering a launch unless a caller sets
                // the flag again.
                _bFullUpate = false;
            }





            // Example: project D:\calc\wing.<ext> sets the model's LocalPath to
            // D:\calc\IOSOAdapter.exe.
            string sLocalPathForAppExe = Path.GetDirectoryName(sPathToFVProject);

            this._mi.LocalPath = sLocalPathForAppExe + @"\IOSOAdapter.exe";


            string sName = Path.GetFileNameWithoutExtension(sPathToFVProject);

            // Sibling files share the project's directory and base name and differ only by nmMUI
            // extensions. The RT file is loaded as text, while the output entry is pointed at the
            // RTFinal file.
            string sDTFullName = sLocalPathForAppExe + "\\" + sName + nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVDTExt;
            string sRTFullName = sLocalPathForAppExe + "\\" + sName + nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVRTExt;
            string sRTFinalFullName = sLocalPathForAppExe + "\\" + sName + nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVRTFinalExt;

            string csDTText = "", csRTText = "";

            // A failure in either load returns false. By then the stored open path and the model's
            // LocalPath have already been changed and stay changed.
            if (false == _ProjInfo.FileLoad(
                nmmi, sDTFullName,
                nmFileEncoding.nmEncOther, this, out csDTText, false))
            {
                return false;
            }

            if (false == _ProjInfo.FileLoad(
                nmmi, sRTFullName,
                nmFileEncoding.nmEncOther, this, out csRTText, false))
            {
                return false;
            }


            // If the entry is missing it is created with the loaded text as its template, the
            // event is raised and the entry is added. An existing entry only gets its path
            // replaced here, and its template is handled by the check below.
            string sInputFVFileName = GetFVFileName(nmmi, true);
            nmdfiDTIn = nmmi.InFiles.GetItem(sInputFVFileName);
            if (nmdfiDTIn == null)
            {
                // Не найден, добавляем
                nmdfiDTIn = CreateFVDataFile(sInputFVFileName, sDTFullName);
                nmdfiDTIn.FileTempate = csDTText;

                // Called after every FileTempate assignment in this method, keeping it paired with
                // the template text just set.
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiDTIn);

                RaiseAfterAddDataFile(nmmi, true, nmdfiDTIn);
                nmmi.InFiles.Add(nmdfiDTIn);
            }
            else
            {
                // Уже есть, заменяем только путь
                nmdfiDTIn.LocalPath = sDTFullName;
            }


            // The output entry takes its template from the RT file text but points at
            // sRTFinalFullName.
            string sOutputFVFileName = GetFVFileName(nmmi, false);
            nmdfiRTOut = nmmi.OutFiles.GetItem(sOutputFVFileName);
            if (nmdfiRTOut == null)
            {
                // Не найден, добавляем
                nmdfiRTOut = CreateFVDataFile(sOutputFVFileName, sRTFinalFullName);
                nmdfiRTOut.FileTempate = csRTText;

                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiRTOut);

                RaiseAfterAddDataFile(nmmi, false, nmdfiRTOut);
                nmmi.OutFiles.Add(nmdfiRTOut);
            }
            else
            {
                // Уже есть, заменяем только путь
                nmdfiRTOut.LocalPath = sRTFinalFullName;
            }



            // When the check returns true, the entry's template is replaced with the freshly
            // loaded text; for an entry created above this repeats the same text.
            if (_ProjInfo.ParamsFromFileFVXMLTextCheck(nmmi, nmdfiDTIn, csDTText))
            {
                nmdfiDTIn.FileTempate = csDTText;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiDTIn);
            }

            if (_ProjInfo.ParamsFromFileFVXMLTextCheck(nmmi, nmdfiRTOut, csRTText))
            {
                nmdfiRTOut.FileTempate = csRTText;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiRTOut);
            }



            // Refills both lists and the path box from the updated model.
            FillUI(this._mi);
            // Callers that batch several updates pass true to skip refreshing the watched-files
            // list.
            if (false == bSuspendUpdateFileControl)
            {
                _ProjInfo.RaiseOnNeedUpdateWatchFilesList();
            }
            return true;
        }

        /// <summary>
        /// Создает заготовку для конфигурации
        /// </summary>
        private nmDataFileInfo CreateFVDataFile(string sName, string sFullFileName)
        {
            // Encoding and format are fixed, the ID comes from the project, and the template
            // starts empty; the caller fills it from the loaded file.
            nmDataFileInfo nmdfi = new nmDataFileInfo();
            nmdfi.Encoding = nmFileEncoding.nmEncOther;
            nmdfi.LocalPath = sFullFileName;
            nmdfi.Name = sName;
            nmdfi.FileFormat = nmDataFileFormat.csFVDT;
            nmdfi.ID = this._ProjInfo.IdNew();
            nmdfi.FileTempate = "";

            return nmdfi;
        }

        /// <summary>
        /// The model's IP picks between a local file dialog and a remote browser. Both return an
        /// empty string on cancel, and the remote path also returns one when a network browser
        /// already exists.
        /// </summary>
        protected string GetFVProjectPath(nmModelInfo nmmi)
        {
            if (nmLocalServerNetMachineInfo.csLocalMachineIP == nmmi.IP)
            {
                using (OpenFileDialog fd = new OpenFileDialog())
                {
                    fd.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataSelectFileFVProjectLocal);
                    // With both checks off, a typed name of a file that does not exist is returned
                    // as is.
                    fd.CheckFileExists = false;
                    fd.CheckPathExists = false;
                    fd.RestoreDirectory = true;

                    // Starts in the folder of the stored open path, falling back to the model's
                    // LocalPath. _mi and nmmi are the same object when called from
                    // AddOrUpdateFlowVisionDataFiles.
                    string path = _mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath) ? _mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value : nmmi.LocalPath;
                    if (string.IsNullOrEmpty(path))
                    {
                        path = nmmi.LocalPath;
                    }
                    fd.InitialDirectory = System.IO.Path.GetDirectoryName(path);
                    fd.Filter = nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectFilter;
                    fd.FilterIndex = 1;
                    if (DialogResult.OK != fd.ShowDialog(this))
                    {
                        return "";
                    }

                    return fd.FileName;
                }
            }
            else
            {
                // Only one network browser is opened at a time; while one exists, this returns no
                // path.
                if (nmNetFileBrowser.Singleton != null)
                {
                    return "";
                }

                using (nmNetFileBrowser fb = new nmNetFileBrowser())
                {
                    fb.DialogCaption = nmMUI.nmMUISupport.cs_nmProjSettings_ProjDataSelectFileFVProjectRemote;
                    // The browser connects with the settings stored under the model's
                    // connectionSettingsUID and preselects the model's LocalPath.
                    fb.Connection = nmShared.lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);
                    fb.RemoteFullFileName = nmmi.LocalPath;
                    if (DialogResult.OK != fb.ShowDialog(this))
                    {
                        return "";
                    }
                    return fb.RemoteFullFileName;
                }
            }
        }


        #region == Доступ извне ===

        /// <summary>
        /// With no path given, the stored open path is used. bFull true still makes
        /// AddOrUpdateFlowVisionDataFiles ignore it and prompt. The bool result is discarded.
        /// </summary>
        public void UpdateModelByFilePoject(
            bool bFull, // Полное обновление - обновление с возможностью Запуска FV
            bool bSuspendUpdateFileControll,
            string sPathToFVProject
            )
        {
            _bFullUpate = bFull;
            if (string.IsNullOrEmpty(sPathToFVProject) && this._mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
            {
                sPathToFVProject = this._mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value;
            }
            this.AddOrUpdateFlowVisionDataFiles(sPathToFVProject, bSuspendUpdateFileControll);
        }

        #endregion

        /// <summary>
        /// Full update with an empty path, so the user always picks the project and may be offered
        /// to launch FlowVision.
        /// </summary>
        private void pbAddFiles_Click(object sender, EventArgs e)
        {
            _bFullUpate = true; // полное обновление _bFullUpate, чтобы перезпустить FV
            this.AddOrUpdateFlowVisionDataFiles();
        }


        /// <summary>
        /// Вызывается из FVModel.Dlg
        /// </summary>
        public bool AddFVlFilesAndParams(string sPathToFVProject)
        {
            // Non-full update: no launch offer. If neither a path nor a stored one exists, the
            // empty path still makes AddOrUpdateFlowVisionDataFiles show the selection dialog.
            _bFullUpate = false;
            if (string.IsNullOrEmpty(sPathToFVProject) && this._mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
            {
                sPathToFVProject = this._mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value;
            }
            if (false == this.AddOrUpdateFlowVisionDataFiles(sPathToFVProject, false))
            {
                return false;
            }

            // Runs only after both entries exist, so each list adds every parameter of its own
            // file.
            nmFVXMLParamsListInput.AddAllParams();
            nmFVXMLParamsListOutput.AddAllParams();

            return true;
        }

        /// <summary>
        /// Serialized with Json.NET as {"PLMTask": {...}}; TemplateProject is left out of the JSON
        /// by JsonIgnore.
        /// </summary>
        class FlowVisionProjCreateTask
        {
            [JsonProperty("PLMTask")]
            public FlowVisionPlmTask Task = new FlowVisionPlmTask();
            public class FlowVisionPlmTask
            {
#pragma warning disable 0649
                public string ProjectWorkDir;
                [JsonIgnore]
                public string TemplateProject;
                public string Geometry;
                public string ParamsFile;
#pragma warning restore 0649
            }
        }

        /// <summary>
        /// Writes task.json and an XML parameter list into the work directory from the active PLM
        /// dialog's parameters. With no parameters it warns and still writes both files. Any
        /// exception while writing is reported through an error box instead of being thrown.
        /// </summary>
        private void pbCreateProjToPlm_Click(object sender, EventArgs e)
        {
            string workDir = @"d:\Temp\Test\FV";
            var taskPath = Path.Combine(workDir, "task.json");


            if (plm.PlmTableDlg.ActiveDialog.PlmParams.Count == 0)
            {
                nmMessageBox.ShowWarning(this, "В проекте отсутствуют требования PLM. Проект FlowVision будет создаваться без их учета.");
            }

            var task = new FlowVisionProjCreateTask();
            task.Task.ProjectWorkDir = workDir;
            task.Task.Geometry = Path.Combine(workDir, "???.???");
            task.Task.ParamsFile = Path.Combine(workDir, @"ioso_plm_task.xml");

            // The JSON holds ProjectWorkDir, Geometry and ParamsFile under the PLMTask key.
            var json = JToken.FromObject(task).ToString();

            // Builds plm_task with an inputs and an outputs child; every parameter becomes a param
            // element under one of them.
            var xml = new XElement("plm_task");
            var xmlInputs = new XElement("inputs");
            var xmlOutputs = new XElement("outputs");
            xml.Add(xmlInputs);
            xml.Add(xmlOutputs);

            foreach (var p in plm.PlmTableDlg.ActiveDialog.PlmParams)
            {
                // Parameters of type Input go to inputs; every other type goes to outputs.
                var xmlTarget = p.Type == PlmParameter.Types.Input ? xmlInputs : xmlOutputs;
                var xmlParam = new XElement("param");
                xmlTarget.Add(xmlParam);
                xmlParam.Add(new XAttribute("plm_id", p.ID));
                xmlParam.Add(new XAttribute("name", p.Name));
                // The measure attribute comes from the InitialParameter cast to PlmLout.Param.Data
                // and is written only when not null.
                if (((PlmLout.Param.Data)p.InitialParameter).MeasureDisignation != null)
                {
                    xmlParam.Add(new XAttribute("measure", ((PlmLout.Param.Data)p.InitialParameter).MeasureDisignation));
                }

                if (p.MinValExists)
                {
                    xmlParam.Add(new XAttribute("min", p.MinVal));
                }
                if (p.MaxValExists)
                {
                    xmlParam.Add(new XAttribute("max", p.MaxVal));
                }
                if (xmlTarget == xmlInputs)
                {
                    if (p.MinValExists || p.MaxValExists)
                    {
                        // Starting value for inputs: the midpoint when both bounds exist,
                        // otherwise the existing bound. Example: min 2 and max 6 give 4, and only
                        // min 3 gives 3. With no bounds no value attribute is written.
                        xmlParam.Add(new XAttribute("value", p.MinValExists && p.MaxValExists ? ((p.MinVal + p.MaxVal) / 2) : p.MinValExists ? p.MinVal : p.MaxVal));
                    }
                }
            }

            var plmTaskXDoc = new XDocument(xml);
            

            try
            {
                // The directory is created first so both saves below have a target.
                if (!Directory.Exists(workDir))
                {
                    nmPath.DirectoryCreate(workDir);
                }
                plmTaskXDoc.Save(task.Task.ParamsFile);
                File.WriteAllText(taskPath, json, System.Text.Encoding.UTF8);
            }
            catch (Exception ex)
            {
                nmMessageBox.ShowError(ex.Message);
            }
        }
    }
}
