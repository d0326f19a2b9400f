/*
 * A WinForms control that edits a model's FV input and output parameters through two
 * nmFVXMLParamsList children, one for the design table and one for the result table. It keeps the
 * model (_mi), the project info (_projInfo) and the two fvDT data files between calls, and FillUI
 * passes them to both lists. Loading starts from the load button, UpdateModelByFilePoject or
 * AddFVlFilesAndParams: each sets _bFullUpate and calls AddOrUpdateFlowVisionDataFiles, which
 * resolves and checks the project path, loads both tables, creates or repoints the data files and
 * then refreshes the lists. Every add or remove event from either list is re-raised through this
 * control's public events. A hidden button writes a PLM task as JSON plus an XML parameter file.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using System.IO;
using System.Diagnostics;

using nmProjSettings.plm;
using nmNetworkTools;
using nmWinControls;
using nmShared;
using nmSharedConst;
using nmProjInfo;
using nmMUI;

using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace nmProjSettings.plugins.FlowVision
{
    /// <summary>
    /// The control must receive ProjInfoUpdate before any load, since loading uses _projInfo. It
    /// must also receive FillUI with a model before the load button, UpdateModelByFilePoject or
    /// AddFVlFilesAndParams, because these read _mi.CustomProperties directly.
    /// </summary>
    public class nmFVModel : UserControl
    {
        /// <summary>
        /// Despite its name this is a Panel, not the button declared below. It fills the group box
        /// and holds the icon, the read-only project-path box and the load button.
        /// </summary>
        private System.Windows.Forms.Panel pbCrreateProjToPlm;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button pbAddFiles;
        private GroupBox gbFVProp;
        /// <summary>
        /// The input list is docked to the top and the output list fills the remaining space.
        /// ShowInParams, ShowOutParams and ShowAllUI change these docking and visibility settings
        /// at run time.
        /// </summary>
        private nmFVXMLParamsList nmFVXMLParamsListInput;
        private nmFVXMLParamsList nmFVXMLParamsListOutput;

        /// <summary>
        /// Separates the two lists and lets the user resize the input list. It is hidden whenever
        /// only one list is shown.
        /// </summary>
        private Splitter splInVsOut;
        private System.Windows.Forms.TextBox tbCurrentProject;
        /// <summary>
        /// A test-only button that the constructor hides straight after layout, so users can't
        /// normally reach pbCreateProjToPlm_Click.
        /// </summary>
        private Button pbCreateProjToPlm;
        private Label label3;
        private Label label6;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The project info class instance.
        /// </summary>
        nmProjInfoCls _projInfo;

        /// <summary>
        /// The input data file info class instance.
        /// </summary>
        nmDataFileInfo _nmdfiDTInFile;

        /// <summary>
        /// The output data file info class instance.
        /// </summary>
        nmDataFileInfo _nmdfiRTOutFile;

        /// <summary>
        /// The model info class instance.
        /// </summary>
        nmModelInfo _mi;

        /// <summary>
        /// Represents the full update flag.
        /// </summary>
        bool _bFullUpate = true;

        /// <summary>
        /// Initializes a new instance of the nmFVModel class.
        /// </summary>
        public nmFVModel()
        {
            // Must come first, because every following line reads a child control that
            // InitializeComponent creates.
            InitializeComponent();

            // Replaces the load button's designer caption with the localized resource string.
            InitTextValuesnmProjSettingsnmFVModel();

            #region Event Subscription

            // Subscribe to required events for input params.
            nmFVXMLParamsListInput.hAfterAddParam += new AfterAddParamEventHandler(nmFVXMLParamsList_hAfterAddParam);
            // Both lists are wired to the same forwarding handlers, so a subscriber to this
            // control's events can tell input from output only by the nmDataFileInfo argument and
            // the model's InFiles/OutFiles collections.
            nmFVXMLParamsListInput.hAfterRemoveParam += new AfterRemoveParamEventHandler(nmFVXMLParamsList_hAfterRemoveParam);
            nmFVXMLParamsListInput.hBeforeAddParam += new BeforeAddParamEventHandler(nmFVXMLParamsList_hBeforeAddParam);
            nmFVXMLParamsListInput.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(nmFVXMLParamsList_hBeforeRemoveParam);
            nmFVXMLParamsListInput.hBeforeAddParams += new BeforeAddParamsEventHandler(nmFVXMLParamsList_hBeforeAddParams);
            // hAfterAddParams is the only event with a separate handler for each list. Both
            // handlers still forward to RaiseAfterAddParams in the same way.
            nmFVXMLParamsListInput.hAfterAddParams += nmFVXMLParamsListInput_hAfterAddParams;
            nmFVXMLParamsListInput.hBeforeRemoveParams += new BeforeRemoveParamsEventHandler(nmFVXMLParamsList_hBeforeRemoveParams);

            // Subscribe to required events for output params.
            nmFVXMLParamsListOutput.hAfterAddParam += new AfterAddParamEventHandler(nmFVXMLParamsList_hAfterAddParam);
            nmFVXMLParamsListOutput.hAfterRemoveParam += new AfterRemoveParamEventHandler(nmFVXMLParamsList_hAfterRemoveParam);
            nmFVXMLParamsListOutput.hBeforeAddParam += new BeforeAddParamEventHandler(nmFVXMLParamsList_hBeforeAddParam);
            nmFVXMLParamsListOutput.hBeforeRemoveParam += new BeforeRemoveParamEventHandler(nmFVXMLParamsList_hBeforeRemoveParam);
            nmFVXMLParamsListOutput.hBeforeAddParams += new BeforeAddParamsEventHandler(nmFVXMLParamsList_hBeforeAddParams);
            nmFVXMLParamsListOutput.hAfterAddParams += nmFVXMLParamsListOutput_hAfterAddParams;
            nmFVXMLParamsListOutput.hBeforeRemoveParams +=
                new BeforeRemoveParamsEventHandler(nmFVXMLParamsList_hBeforeRemoveParams);
            #endregion Event Subscription

            // Settings headers of param lists.
            nmFVXMLParamsListInput.SetHeaderText = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label1_Text;
            // The headers reuse resource strings from another settings control, so the two list
            // headers are localized together with it.
            nmFVXMLParamsListOutput.SetHeaderText = nmMUISupportForm.nmProjSettings_nmSWParamsCtl_Label_label2_Text;

            // Forces the window handle to exist now, before the control is first shown.
            CreateHandle();

            // Hides the PLM test button, which the designer left visible.
            pbCreateProjToPlm.Visible = false;

        }

        /// <summary>
        /// Initializes values for the text elements in the nmFVModel form for localization.
        /// </summary>
        private void InitTextValuesnmProjSettingsnmFVModel()
        {
            pbAddFiles.Text = nmMUISupportForm.nmProjSettings_nmProjSettingsAuto_MenuItem_mniAddFVDTFile_Text;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; child controls are disposed by
            // base.Dispose through the Controls collection.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Docked controls are laid out in the reverse of the order they are added. The last-added
        /// gbFVProp takes the top, then the input list below it, then the splitter, and the output
        /// list fills the rest, which matches the designer locations of 0, 82, 362 and 370.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmFVModel));
            this.gbFVProp = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.pbCrreateProjToPlm = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.tbCurrentProject = new System.Windows.Forms.TextBox();
            this.pbAddFiles = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pbCreateProjToPlm = new System.Windows.Forms.Button();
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
            this.gbFVProp.Controls.Add(this.label6);
            this.gbFVProp.Controls.Add(this.pbCrreateProjToPlm);
            this.gbFVProp.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbFVProp.Location = new System.Drawing.Point(0, 0);
            this.gbFVProp.Name = "gbFVProp";
            this.gbFVProp.Size = new System.Drawing.Size(1212, 82);
            this.gbFVProp.TabIndex = 19;
            this.gbFVProp.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(16, 0);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(90, 18);
            this.label6.TabIndex = 10;
            this.label6.Text = "FlowVision";
            // 
            // pbCrreateProjToPlm
            // 
            this.pbCrreateProjToPlm.Controls.Add(this.label3);
            this.pbCrreateProjToPlm.Controls.Add(this.tbCurrentProject);
            this.pbCrreateProjToPlm.Controls.Add(this.pbAddFiles);
            this.pbCrreateProjToPlm.Controls.Add(this.pictureBox1);
            this.pbCrreateProjToPlm.Controls.Add(this.panel6);
            this.pbCrreateProjToPlm.Controls.Add(this.panel5);
            this.pbCrreateProjToPlm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbCrreateProjToPlm.Location = new System.Drawing.Point(3, 18);
            this.pbCrreateProjToPlm.Name = "pbCrreateProjToPlm";
            this.pbCrreateProjToPlm.Size = new System.Drawing.Size(1206, 61);
            this.pbCrreateProjToPlm.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.label3.Location = new System.Drawing.Point(73, 12);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 26);
            this.label3.TabIndex = 9;
            this.label3.Text = "Файл проекта:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbCurrentProject
            // 
            this.tbCurrentProject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbCurrentProject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbCurrentProject.Location = new System.Drawing.Point(226, 15);
            this.tbCurrentProject.Name = "tbCurrentProject";
            this.tbCurrentProject.ReadOnly = true;
            this.tbCurrentProject.Size = new System.Drawing.Size(641, 22);
            this.tbCurrentProject.TabIndex = 7;
            // 
            // pbAddFiles
            // 
            this.pbAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbAddFiles.Location = new System.Drawing.Point(873, 12);
            this.pbAddFiles.Name = "pbAddFiles";
            this.pbAddFiles.Size = new System.Drawing.Size(192, 30);
            this.pbAddFiles.TabIndex = 6;
            this.pbAddFiles.Text = "Загрузить";
            this.pbAddFiles.Click += new System.EventHandler(this.pbAddFiles_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(53, 61);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(16, 61);
            this.panel6.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(1198, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(8, 61);
            this.panel5.TabIndex = 3;
            // 
            // pbCreateProjToPlm
            // 
            this.pbCreateProjToPlm.Location = new System.Drawing.Point(1056, 445);
            this.pbCreateProjToPlm.Name = "pbCreateProjToPlm";
            this.pbCreateProjToPlm.Size = new System.Drawing.Size(107, 27);
            this.pbCreateProjToPlm.TabIndex = 8;
            this.pbCreateProjToPlm.Text = "TEST! Генерировать проект для PLM";
            this.pbCreateProjToPlm.Click += new System.EventHandler(this.pbCreateProjToPlm_Click);
            // 
            // nmFVXMLParamsListInput
            // 
            this.nmFVXMLParamsListInput.Dock = System.Windows.Forms.DockStyle.Top;
            this.nmFVXMLParamsListInput.Location = new System.Drawing.Point(0, 82);
            this.nmFVXMLParamsListInput.Name = "nmFVXMLParamsListInput";
            this.nmFVXMLParamsListInput.Size = new System.Drawing.Size(1212, 280);
            this.nmFVXMLParamsListInput.TabIndex = 20;
            // 
            // splInVsOut
            // 
            this.splInVsOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splInVsOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.splInVsOut.Location = new System.Drawing.Point(0, 362);
            this.splInVsOut.Name = "splInVsOut";
            this.splInVsOut.Size = new System.Drawing.Size(1212, 8);
            this.splInVsOut.TabIndex = 21;
            this.splInVsOut.TabStop = false;
            // 
            // nmFVXMLParamsListOutput
            // 
            this.nmFVXMLParamsListOutput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nmFVXMLParamsListOutput.Location = new System.Drawing.Point(0, 370);
            this.nmFVXMLParamsListOutput.Name = "nmFVXMLParamsListOutput";
            this.nmFVXMLParamsListOutput.Size = new System.Drawing.Size(1212, 185);
            this.nmFVXMLParamsListOutput.TabIndex = 22;
            // 
            // nmFVModel
            // 
            this.Controls.Add(this.pbCreateProjToPlm);
            this.Controls.Add(this.nmFVXMLParamsListOutput);
            this.Controls.Add(this.splInVsOut);
            this.Controls.Add(this.nmFVXMLParamsListInput);
            this.Controls.Add(this.gbFVProp);
            this.Name = "nmFVModel";
            this.Size = new System.Drawing.Size(1212, 555);
            this.gbFVProp.ResumeLayout(false);
            this.gbFVProp.PerformLayout();
            this.pbCrreateProjToPlm.ResumeLayout(false);
            this.pbCrreateProjToPlm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        #region Declaration

        #region Public events

        #region hBeforeAddParam

        /// <summary>
        /// Represents the handler for the event hBeforeAddParam
        /// </summary>
        public event BeforeAddParamEventHandler hBeforeAddParam;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <param name="fpiNew">Current nmFileParamInfo object</param>
        /// <returns>Defines if params could be added</returns>
        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            // With no subscriber the add is allowed by returning true. Otherwise the result of
            // MTDelegate.Invoke is cast to bool, so any handler attached here must return a bool.
            if (hBeforeAddParam != null)
                return (bool)MTDelegate.Invoke(hBeforeAddParam, new object[] { nmdfi, fpiNew });

            return true;
        }

        #endregion hBeforeAddParam

        #region hAfterAddParam

        /// <summary>
        /// Represents the handler for the event hAfterAddParam
        /// </summary>
        public event AfterAddParamEventHandler hAfterAddParam;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <param name="fpiNew">Current nmFileParamInfo object</param>
        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            // An after-event only notifies subscribers, so nothing is returned and no subscriber
            // can veto the add.
            if (hAfterAddParam != null)
                MTDelegate.Invoke(hAfterAddParam, new object[] { nmdfi, fpiNew });
        }

        #endregion hAfterAddParam

        #region hBeforeRemoveParams

        /// <summary>
        /// Represents the handler for the event hBeforeRemoveParams
        /// </summary>
        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <returns>Defines if we could remove params</returns>
        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            // Same pattern as RaiseBeforeAddParam: true with no subscriber, otherwise the
            // subscriber's bool decides whether the bulk removal may go ahead.
            if (hBeforeRemoveParams != null)
                return (bool)MTDelegate.Invoke(hBeforeRemoveParams, new object[] { nmdfi });

            return true;
        }

        #endregion hBeforeRemoveParams

        #region hBeforeAddParams

        /// <summary>
        /// Represents the handler for the event hBeforeAddParams
        /// </summary>
        public event BeforeAddParamsEventHandler hBeforeAddParams;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <returns>Defines if we could add params</returns>
        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            // Gates adding a whole set of parameters to nmdfi. It defaults to true when nobody has
            // subscribed.
            if (hBeforeAddParams != null)
                return (bool)MTDelegate.Invoke(hBeforeAddParams, new object[] { nmdfi });

            return true;
        }

        #endregion hBeforeAddParams

        #region hBeforeRemoveParam

        /// <summary>
        /// Represents the handler for the event hBeforeRemoveParam
        /// </summary>
        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <param name="fpiRemove">Current nmFileParamInfo object</param>
        /// <returns>Defines if we could remove params</returns>
        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            // Gates removing a single parameter. The list that raised the event gets back the
            // subscriber's answer unchanged.
            if (hBeforeRemoveParam != null)
                return (bool)MTDelegate.Invoke(hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });

            return true;
        }

        #endregion hBeforeRemoveParam

        #region hAfterRemoveParam

        /// <summary>
        /// Represents the handler for the event hAfterRemoveParam
        /// </summary>
        public event AfterRemoveParamEventHandler hAfterRemoveParam;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <param name="fpiRemove">Current nmFileParamInfo object</param>
        /// <param name="bSkipUpdate">Current bool value</param>
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            // The three arguments are passed in the order of AfterRemoveParamEventHandler. The
            // list's bSkipSelect flag arrives here as bSkipUpdate.
            if (hAfterRemoveParam != null)
                MTDelegate.Invoke(hAfterRemoveParam, new object[] { nmdfi, fpiRemove, bSkipUpdate });
        }

        #endregion hAfterRemoveParam

        #region hAfterAddDataFile

        /// <summary>
        /// Represents the handler for the event hAfterAddDataFile
        /// </summary>
        public event AfterAddDataFileEventHandler hAfterAddDataFile;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="mi">Current nmModelInfo</param>
        /// <param name="bIsInFile">Currently in or out file</param>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            // AddOrUpdateFlowVisionDataFiles raises this before it adds the new file to mi.InFiles
            // or mi.OutFiles. A subscriber therefore sees the file before it is part of the
            // collection, and bIsInFile tells which collection it will join.
            if (hAfterAddDataFile != null)
                MTDelegate.Invoke(hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
        }

        #endregion hAfterAddDataFile

        #region hAfterAddParams

        /// <summary>
        /// Represents the handler for the event hAfterAddParams
        /// </summary>
        public event AfterAddParamsEventHandler hAfterAddParams;

        /// <summary>
        /// Checks the need for the subscribers
        /// </summary>
        /// <param name="nmdfi">Current nmDataFileInfo object</param>
        /// <returns>Defines if we should add params</returns>
        public bool RaiseAfterAddParams(nmDataFileInfo nmdfi)
        {
            // Unlike RaiseAfterAddParam, this after-event returns a bool: the subscriber's result,
            // or true when there is none.
            if (hAfterAddParams != null)
                return (bool)MTDelegate.Invoke(hAfterAddParams, new object[] { nmdfi });

            return true;
        }

        #endregion hAfterAddParams

        #endregion Public events

        #region Private events

        #region nmFVXMLParamsListOutput_hAfterAddParams Event

        /// <summary>
        /// Handles the nmFVXMLParamsListOutput.hAfterAddParams event.
        /// </summary>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <returns>
        /// A <see cref="System.Boolean"/> value that represents
        /// if add params was handled.
        /// </returns>
        private bool nmFVXMLParamsListOutput_hAfterAddParams(nmDataFileInfo nmdfi)
        {
            // Hands the output list's bulk-add notification to this control's own hAfterAddParams
            // subscribers and returns their answer to the list.
            return RaiseAfterAddParams(nmdfi);
        }

        #endregion nmFVXMLParamsListOutput_hAfterAddParams Event

        #region nmFVXMLParamsListInput_hAfterAddParams Event

        /// <summary>
        /// Handles the nmFVXMLParamsListInput.hAfterAddParams event.
        /// </summary>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <returns>
        /// A <see cref="System.Boolean"/> value that represents
        /// if add params was handled.
        /// </returns>
        private bool nmFVXMLParamsListInput_hAfterAddParams(nmDataFileInfo nmdfi)
        {
            // Does the same forwarding as the output handler above, for the input list.
            return RaiseAfterAddParams(nmdfi);
        }

        #endregion nmFVXMLParamsListInput_hAfterAddParams Event

        #region nmFVXMLParamsList_hAfterAddParam Event

        /// <summary>
        /// Handles the nmFVXMLParamsList.hAfterAddParam event.
        /// </summary>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <param name="fpiNew">
        /// The current nmFileParamInfo object.
        /// </param>
        private void nmFVXMLParamsList_hAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            // Forwards a single added parameter from either list unchanged.
            RaiseAfterAddParam(nmdfi, fpiNew);
        }

        #endregion nmFVXMLParamsList_hAfterAddParam Event

        #region nmFVXMLParamsList_hAfterRemoveParam Event

        /// <summary>
        /// Handles the nmFVXMLParamsList.hAfterRemoveParam event.
        /// </summary>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <param name="fpiRemove">
        /// The current nmFileParamInfo object.
        /// </param>
        /// <param name="bSkipSelect">
        /// The current bool value.
        /// </param>
        private void nmFVXMLParamsList_hAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipSelect)
        {
            // The list's bSkipSelect flag is passed on as the bSkipUpdate argument of the public
            // event.
            RaiseAfterRemoveParam(nmdfi, fpiRemove, bSkipSelect);
        }

        #endregion nmFVXMLParamsList_hAfterRemoveParam Event

        #region nmFVXMLParamsList_hBeforeAddParam Event

        /// <summary>
        /// Handles the nmFVXMLParamsList.hBeforeAddParam event.
        /// </summary>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <param name="fpiNew">
        /// The current nmFileParamInfo object.
        /// </param>
        /// <returns>
        /// A <see cref="System.Boolean"/> value that represents
        /// if a new parameters was handled.
        /// </returns>
        private bool nmFVXMLParamsList_hBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            // The verdict from this control's subscribers goes back to the list, which uses it to
            // decide whether to add fpiNew.
            return RaiseBeforeAddParam(nmdfi, fpiNew);
        }

        #endregion nmFVXMLParamsList_hBeforeAddParam Event

        #region nmFVXMLParamsList_hBeforeRemoveParam Event

        /// <summary>
        /// Handles the nmFVXMLParamsList.hBeforeRemoveParam event.
        /// </summary>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <param name="fpiRemove">
        /// The current nmFileParamInfo object.
        /// </param>
        /// <returns>
        /// A <see cref="System.Boolean"/> value that represents
        /// if parameters was removed.
        /// </returns>
        private bool nmFVXMLParamsList_hBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            // Returns the subscriber's verdict on removing fpiRemove to the list that asked.
            return RaiseBeforeRemoveParam(nmdfi, fpiRemove);
        }

        #endregion nmFVXMLParamsList_hBeforeRemoveParam Event

        #region nmFVXMLParamsList_hBeforeAddParams Event

        /// <summary>
        /// Forwards the list's bulk-add check and returns the outcome, which is true when nobody
        /// subscribes.
        /// </summary>
        private bool nmFVXMLParamsList_hBeforeAddParams(nmDataFileInfo nmdfi)
        {
            return RaiseBeforeAddParams(nmdfi);
        }

        #endregion nmFVXMLParamsList_hBeforeAddParams Event

        #region nmFVXMLParamsList_hBeforeRemoveParams Event

        /// <summary>
        /// Forwards the list's bulk-remove check in the same way as the bulk-add handler.
        /// </summary>
        private bool nmFVXMLParamsList_hBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            return RaiseBeforeRemoveParams(nmdfi);
        }

        #endregion nmFVXMLParamsList_hBeforeRemoveParams Event

        #endregion Private events

        #endregion Declaration

        #region Functions

        #region ProjInfoUpdate Function

        /// <summary>
        /// Updates Project information.
        /// </summary>
        /// <param name="nmpiProj">
        /// The current nmProjInfoCls reference.
        /// </param>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            // The same project-info reference is kept here and passed to both lists, so all three
            // work against one nmProjInfoCls instance.
            _projInfo = nmpiProj;
            nmFVXMLParamsListInput.ProjInfoUpdate(ref nmpiProj);
            nmFVXMLParamsListOutput.ProjInfoUpdate(ref nmpiProj);
        }

        #endregion ProjInfoUpdate Function

        #region FillUI Function

        #region FillUI

        /// <summary>
        /// Propagates the input and output params lists
        /// with new data.
        /// </summary>
        /// <param name="mi">
        /// The current nmModelInfo object.
        /// </param>
        public void FillUI(nmModelInfo mi)
        {
            // A null model is ignored, and the previously shown model and files stay in place.
            if (mi == null)
                return;

            _mi = mi;

            //input file
            string fileNameIn = GetFVFileName(mi, true);
            //output file
            string fileNameOut = GetFVFileName(mi, false);

            // The data files are found by name. When the model has no fvDT file, the default names
            // from GetFVFileName are looked up instead, and the field gets whatever GetItem
            // returns for that name; the null case is handled further down.
            _nmdfiDTInFile = null;
            _nmdfiDTInFile = mi.InFiles.GetItem(fileNameIn);
            _nmdfiRTOutFile = null;
            _nmdfiRTOutFile = mi.OutFiles.GetItem(fileNameOut);


            //fill listboxes
            nmFVXMLParamsListInput.FillUI(mi, _nmdfiDTInFile, null);

            // Both lists are refilled with no parameter selected.
            nmFVXMLParamsListOutput.FillUI(mi, _nmdfiRTOutFile, null);

            // The displayed project file is worked out from the design table's path. For example,
            // a design table at C:\work\case.dt shows as C:\work\case followed by the project-file
            // extension constant.
            if (_nmdfiDTInFile != null)
            {
                //get program file name
                string sFullModelFile = _nmdfiDTInFile.LocalPath;
                string path = Path.GetDirectoryName(sFullModelFile);
                string fname = Path.GetFileNameWithoutExtension(sFullModelFile);
                string newFullName = path + @"\" + fname + nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectTExt;
                tbCurrentProject.Text = newFullName;
            }
            else
            {
                // With no design table yet, the box falls back to the project path stored by an
                // earlier load. If there is none, it is cleared.
                if(_mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
                {
                    tbCurrentProject.Text = _mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value;
                }
                else
                {
                    tbCurrentProject.Text = "";
                }
            }
        }

        /// <summary>
        /// Propagates the params list that holds the given data file.
        /// </summary>
        /// <param name="mi">
        /// The current nmModelInfo object.
        /// </param>
        /// <param name="nmdfi">
        /// The current nmDataFileInfo object.
        /// </param>
        /// <param name="selectedParam">
        /// The parameter to select.
        /// </param>
        public void FillUI(nmModelInfo mi, nmDataFileInfo nmdfi, nmFileParamInfo selectedParam)
        {
            // The file is sent to each list whose collection holds it. A file in neither
            // collection changes nothing, and a file in both refreshes both lists.
            if (mi.InFiles.IndexOf(nmdfi) >= 0)
                nmFVXMLParamsListInput.FillUI(mi, nmdfi, selectedParam);

            if (mi.OutFiles.IndexOf(nmdfi) >= 0)
                nmFVXMLParamsListOutput.FillUI(mi, nmdfi, selectedParam);
        }

        #endregion FillUI

        #endregion FillUI Function

        #region ShowInParams Function

        /// <summary>
        /// Shows group of Input params.
        /// </summary>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            // Shows only the input list, switched to Fill so that it takes the whole control.
            // ShowAllUI restores the Top docking.
            gbFVProp.Visible = false;
            splInVsOut.Visible = false;

            nmFVXMLParamsListOutput.Visible = false;

            nmFVXMLParamsListInput.Dock = DockStyle.Fill;
            nmFVXMLParamsListInput.Visible = true;
        }

        #endregion ShowInParams Function

        #region ShowOutParams Function

        /// <summary>
        /// Shows group of Output params.
        /// </summary>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            // The output list is already docked Fill by the designer, so hiding the other parts is
            // enough to let it take the whole control.
            gbFVProp.Visible = false;
            splInVsOut.Visible = false;

            nmFVXMLParamsListInput.Visible = false;

            nmFVXMLParamsListOutput.Visible = true;
        }

        #endregion ShowOutParams Function

        #region ShowAllUI Function

        /// <summary>
        /// Shows all controls.
        /// </summary>
        public void ShowAllUI()
        {
            // Puts back the designer layout, which is needed after ShowInParams switched the input
            // list to Fill.
            gbFVProp.Visible = true;
            splInVsOut.Visible = true;
            nmFVXMLParamsListInput.Dock = DockStyle.Top;
            nmFVXMLParamsListInput.Visible = true;
            nmFVXMLParamsListOutput.Dock = DockStyle.Fill;
            nmFVXMLParamsListOutput.Visible = true;
        }

        #endregion ShowAllUI Function

        #region GetFVFileName

        /// <summary>
        /// Gets FV file name.
        /// </summary>
        /// <param name="nmmi">
        /// The current nmModelInfo object
        /// </param>
        /// <param name="bGetInputName">
        /// The current bool value.
        /// </param>
        /// <returns>
        /// A <see cref="System.String"/> value that represents
        /// the current FV file name.
        /// </returns>
        private string GetFVFileName(nmModelInfo nmmi, bool bGetInputName)
        {
            // Returns the name of the first fvDT file in collection order. When there is none, it
            // returns a fixed default name, which FillUI uses for lookup and
            // AddOrUpdateFlowVisionDataFiles uses as the name of a newly created file.
            if (bGetInputName)
            {
                foreach (nmDataFileInfo nmdfi in nmmi.InFiles)
                {
                    if (nmdfi.FileFormat == nmDataFileFormat.fvDT)
                        return nmdfi.Name;
                }
                return "FV Design Table"; //default file name
            }
            else
            {
                foreach (nmDataFileInfo nmdfi in nmmi.OutFiles)
                {
                    if (nmdfi.FileFormat == nmDataFileFormat.fvDT)
                        return nmdfi.Name;
                }
                return "FV Result Table"; //default file name
            }
        }

        #endregion GetFVFileName

        #region AddOrUpdateFlowVisionDataFiles

        #region AddOrUpdateFlowVisionDataFiles

        /// <summary>
        /// Adds or updates FlowVision data files.
        /// </summary>
        private void AddOrUpdateFlowVisionDataFiles()
        {
            AddOrUpdateFlowVisionDataFiles("");
        }

        #endregion AddOrUpdateFlowVisionDataFiles

        #region AddOrUpdateFlowVisionDataFiles

        /// <summary>
        /// Adds or updates FlowVision data files.
        /// </summary>
        /// <param name="sPathToFVProject">
        /// The path to FlowVision project.
        /// </param>
        /// <param name="bSuspendUpdateFileControl">
        /// Suspends the update of file control.
        /// </param>
        /// <returns>
        /// A <see cref="System.Boolean"/> value that represents
        /// whether the data files were added or updated.
        /// </returns>
        private bool AddOrUpdateFlowVisionDataFiles(string sPathToFVProject, bool bSuspendUpdateFileControl = false)
        {
            // Reads the model set by FillUI, so a load attempted before FillUI has no model to
            // work on.
            nmModelInfo mi = _mi;

            nmDataFileInfo nmdfiIn = null;
            nmDataFileInfo nmdfiOut = null;

            try
            {
                // The user is asked for the project path when none is given, and also on every
                // full update, even if a path was passed in.
                if (sPathToFVProject == "" || _bFullUpate)
                {
                    sPathToFVProject = GetFVProjectPath(mi);
                    // A cancelled or empty choice stops the load. The finally block below still
                    // clears _bFullUpate.
                    if (sPathToFVProject == null || "" == sPathToFVProject)
                        return false;
                }
                // The chosen path is saved as a custom property. Later calls with an empty path,
                // FillUI's fallback and the initial folder of the file dialog all read it from
                // there.
                if (mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
                    mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value = sPathToFVProject;
                else
                    mi.CustomProperties.Add(nmCustomPropertiesNames.csModelOpenPath,
                        new nmModelInfo.CustomProperty(true, sPathToFVProject));

                // The path is shown and stored before the readiness check, so a project that fails
                // the check still stays recorded in the model.
                tbCurrentProject.Text = sPathToFVProject;
                // A non-empty message means the project is not ready, and loading stops.
                string errorMessage = nmExternalSoftwareUtils.CheckFVProjectForIOSOReady(sPathToFVProject);
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    // Only a full update asks whether to start the FV setup tool. A non-full
                    // update returns false without a prompt. In both cases the load stops, so the
                    // user has to load again after setting up the project.
                    if (_bFullUpate && DialogResult.Yes == MessageBox.Show(this, errorMessage +
                        "\n\r\n\rЗапустить FlowVision для настройки проекта? ", "Проект FlowVision не настроен", 
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question ))
                    {
                        string pathToFolderFV = nmExternalSoftwareUtils.GetFVInstallPath();
                        if (string.IsNullOrEmpty(pathToFolderFV))
                        {
                            MessageBox.Show(this, "Не найдено ПО FlowVision.", "Не установлено ПО FlowVision", MessageBoxButtons.OK);
                            return false;
                        }
                        // The project path is wrapped in quotes so that a path with spaces reaches
                        // the setup tool as a single argument.
                        Process.Start(pathToFolderFV + "\\FvPPP.exe", @"""" + sPathToFVProject + @"""" + " -do-not-use-ioso-executable");
                    }
                    return false;
                }
            }
            finally
            {
                // Runs on every exit from the try block, including the early returns and any
                // exception, so a full update lasts for one attempt only.
                _bFullUpate = false;
            }

            // All related file names come from the project path. For example, C:\work\case.fvproj
            // gives C:\work\case plus the DT extension for input, the RT extension for the loaded
            // output, and the final RT extension for the output file's LocalPath. The model's
            // LocalPath is set to the adapter executable in the same folder.
            string path = Path.GetDirectoryName(sPathToFVProject);
            _mi.LocalPath = path + @"\IOSOAdapter.exe";
            string fname = Path.GetFileNameWithoutExtension(sPathToFVProject);
            string sFullModelFileIn = path + @"\" + fname +
                                      nmMUISupport.cs_nmProjSettings_ProjDataFileFVDTExt;
            string sFullModelFileOut = path + @"\" + fname +
                                      nmMUISupport.cs_nmProjSettings_ProjDataFileFVRTExt;
            string sFullModelFileOutFinal = path + @"\" + fname +
                                      nmMUISupport.cs_nmProjSettings_ProjDataFileFVRTFinalExt;

            string sFileTemplIn = "";
            string sFileTemplOut = "";

            // Reads the design table as Unicode and returns its template. On failure the load
            // stops before any data file is created, but the custom property and _mi.LocalPath set
            // above keep their new values.
            bool bIsInitialModelLoadIn =
                _projInfo.FileLoad(mi, sFullModelFileIn, nmFileEncoding.fsUNICODE, this, out sFileTemplIn, false);
            if (!bIsInitialModelLoadIn)
                return false;

            // The output template comes from the RT file, while the output data file created below
            // points at the final RT file.
            bool bIsInitialModelLoadOut =
                _projInfo.FileLoad(mi, sFullModelFileOut, nmFileEncoding.fsUNICODE, this, out sFileTemplOut, false);
            if (!bIsInitialModelLoadOut)
                return false;

            // An existing fvDT input file is reused and only repointed. A missing one is created,
            // given the loaded template and a rebuilt line cache, announced through
            // hAfterAddDataFile and then added.
            string nameIn = GetFVFileName(mi, true);
            nmdfiIn = mi.InFiles.GetItem(nameIn);
            if (nmdfiIn == null)
            {
                nmdfiIn = CreateFVDataFile(nameIn, sFullModelFileIn);
                nmdfiIn.FileTempate = sFileTemplIn;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiIn);
                RaiseAfterAddDataFile(mi, true, nmdfiIn);
                mi.InFiles.Add(nmdfiIn);
            }
            else
            {
                // An existing file keeps its template here. It is refreshed only if the parameter
                // check below accepts the new template.
                nmdfiIn.LocalPath = sFullModelFileIn;
            }

            string nameOut = GetFVFileName(mi, false);
            nmdfiOut = mi.OutFiles.GetItem(nameOut);
            if (nmdfiOut == null)
            {
                // The output file takes the final result path, not the RT file that was loaded
                // above.
                nmdfiOut = CreateFVDataFile(nameOut, sFullModelFileOutFinal);
                nmdfiOut.FileTempate = sFileTemplOut;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiOut);
                RaiseAfterAddDataFile(mi, false, nmdfiOut);
                mi.OutFiles.Add(nmdfiOut);
            }
            else
            {
                nmdfiOut.LocalPath = sFullModelFileOutFinal;
            }

            // When ParamsFromFileFVXMLTextCheck returns true, the loaded template replaces the
            // stored one and the line cache is rebuilt. For a file created just above, this sets
            // the same template again.
            if (_projInfo.ParamsFromFileFVXMLTextCheck(mi, nmdfiIn, sFileTemplIn))
            {
                nmdfiIn.FileTempate = sFileTemplIn;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiIn);
            }
            if (_projInfo.ParamsFromFileFVXMLTextCheck(mi, nmdfiOut, sFileTemplOut))
            {
                nmdfiOut.FileTempate = sFileTemplOut;
                nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfiOut);
            }

            // перезить интерфейс
            FillUI(_mi);

            // Callers can skip the watch-list notification with bSuspendUpdateFileControl. The
            // load button never skips it.
            if (!bSuspendUpdateFileControl)
                _projInfo.RaiseOnNeedUpdateWatchFilesList();

            return true;
        }

        #endregion AddOrUpdateFlowVisionDataFiles

        #endregion AddOrUpdateFlowVisionDataFiles Function

        #region CreateFVDataFile Function

#region CreateFVDataFile
        
        /// <summary>
        /// Creates FlowVision data file.
        /// </summary>
        /// <param name="sName">
        /// File name.
        /// </param>
        /// <param name="sFullFileName">
        /// The path to project with name.
        /// </param>
        /// <returns>
        /// A <see cref="nmDataFileInfo"/> value that represents
        /// the instance of nmDataFileInfo.
        /// </returns>
        private nmDataFileInfo CreateFVDataFile(string sName, string sFullFileName)
        {
            // The new file is given the fvDT format so GetFVFileName finds it on later calls. It
            // also gets Unicode encoding and a fresh ID from _projInfo, and an empty template that
            // the caller fills in.
            nmDataFileInfo fvFile = new nmDataFileInfo();
            {
                fvFile.Encoding = nmFileEncoding.fsUNICODE;
                fvFile.LocalPath = sFullFileName;
                fvFile.Name = sName;
                fvFile.FileFormat = nmDataFileFormat.fvDT;
                fvFile.ID = _projInfo.IdNew();
                fvFile.FileTempate = "";
            }
            return fvFile;
        }

#endregion CreateFVDataFile

        #endregion CreateFVDataFile Function

        #region GetFVProjectPath Function

        #region GetFVProjectPath

        /// <summary>
        /// Gets the path to FlowVision project.
        /// </summary>
        /// <param name="nmmi">
        /// The current nmModelInfo object.
        /// </param>
        /// <returns>
        /// A <see cref="System.String"/> value that represents
        /// the path to FlowVision project.
        /// </returns>
        protected string GetFVProjectPath(nmModelInfo nmmi)
        {
            // A model whose IP equals the local-machine constant gets a local file dialog. Any
            // other model gets the network file browser below.
            if (nmLocalServerNetMachineInfo.csLocalMachineIP == nmmi.IP)
            {
                using (OpenFileDialog sfdFileMaterial = new OpenFileDialog())
                {
                    sfdFileMaterial.Title =
                        nmMessageBox.WrapCaption(
                            nmMUISupport.cs_nmProjSettings_ProjDataSelectFileFVProjectLocal);
                    // The dialog accepts names of files that don't exist. A wrong choice is caught
                    // later by the readiness check in AddOrUpdateFlowVisionDataFiles.
                    sfdFileMaterial.CheckFileExists = false;
                    sfdFileMaterial.CheckPathExists = false;
                    sfdFileMaterial.RestoreDirectory = true;
                    // The dialog opens in the folder of the stored project path. When that path is
                    // absent or empty, it opens in the folder of the model's LocalPath.
                    string path = _mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath)
                        ? _mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value
                        : nmmi.LocalPath;
                    if (string.IsNullOrEmpty(path))
                    {
                        path = nmmi.LocalPath;
                    }
                    sfdFileMaterial.InitialDirectory = System.IO.Path.GetDirectoryName(path);
                    sfdFileMaterial.Filter = nmMUISupport.cs_nmProjSettings_ProjDataFileFVProjectFilter;
                    sfdFileMaterial.FilterIndex = 1;
                    // Cancel returns an empty string, which the caller treats as an aborted load.
                    return sfdFileMaterial.ShowDialog(this) != DialogResult.OK ? "" : sfdFileMaterial.FileName;
                }
            }

            // When a browser instance already exists, the method returns an empty string at once,
            // so the load stops without opening a second browser.
            if (nmNetFileBrowser.Singleton != null)
            {
                return "";
            }
            // The remote browser uses the connection loaded by the model's connectionSettingsUID
            // and starts at the model's LocalPath. The returned name is a remote path, not a local
            // one.
            using (var nmProjOpen = new nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
            {
                nmProjOpen.DialogCaption = nmMUISupport.cs_nmProjSettings_ProjDataSelectFileFVProjectRemote;
                nmProjOpen.Connection = lornetroConnectionInfoHelper.LoadConnection(nmmi.connectionSettingsUID);
                nmProjOpen.RemoteFullFileName = nmmi.LocalPath;
                if (nmProjOpen.ShowDialog(this) != DialogResult.OK)
                {
                    return "";
                }

                return nmProjOpen.RemoteFullFileName;
            }
        }

        #endregion GetFVProjectPath

        #endregion GetFVProjectPath Function

        /// <summary>
        /// Refreshes the lists only when mi is the model currently shown (compared with ==).
        /// Updates for other models are ignored.
        /// </summary>
        public void FillUIifNeed(nmModelInfo mi)
        {
            if (_mi == mi)
            {
                FillUI(mi);
            }
        }
        #endregion Functions

        /// <summary>
        /// With an empty path, the stored project path is used if there is one. Otherwise the empty
        /// path makes AddOrUpdateFlowVisionDataFiles show the file dialog whatever bFull is. The
        /// load result is not returned.
        /// </summary>
        public void UpdateModelByFilePoject(bool bFull, bool bSuspendUpdateFileControll, string sPathToFVProject)
        {
            _bFullUpate = bFull;
            if (string.IsNullOrEmpty(sPathToFVProject) && _mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
            {
                sPathToFVProject = _mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value;
            }

            AddOrUpdateFlowVisionDataFiles(sPathToFVProject, bSuspendUpdateFileControll);
        }

        /// <summary>
        /// A click always runs a full update with no path, so the user is asked to pick the project
        /// file.
        /// </summary>
        private void pbAddFiles_Click(object sender, EventArgs e)
        {
            _bFullUpate = true;
            AddOrUpdateFlowVisionDataFiles();
        }

        /// <summary>
        /// Runs a non-full load and returns false if that fails. On success it adds every parameter
        /// to both lists. An empty path with no stored path still opens the dialog, because the
        /// load treats an empty path as unresolved.
        /// </summary>
        public bool AddFVlFilesAndParams(string sPathToFVProject)
        {
            _bFullUpate = false;
            if (string.IsNullOrEmpty(sPathToFVProject) && _mi.CustomProperties.ContainsKey(nmCustomPropertiesNames.csModelOpenPath))
            {
                sPathToFVProject = _mi.CustomProperties[nmCustomPropertiesNames.csModelOpenPath].value;
            }
            if (!AddOrUpdateFlowVisionDataFiles(sPathToFVProject, false))
                return false;
            nmFVXMLParamsListInput.AddAllParams();
            nmFVXMLParamsListOutput.AddAllParams();
            return true;
        }

        /// <summary>
        /// Builds a PLM task: a JSON task file and an XML list of PLM parameters, both written into
        /// workdir. It reads the parameters from PlmTableDlg.ActiveDialog.
        /// </summary>
        private void pbCreateProjToPlm_Click(object sender, EventArgs e)
        {
            string workdir = @"d:\Temp\Test\FV";
            string taskfile = Path.Combine(workdir, "task.json");
            // With no PLM parameters the user is warned, but the files are still written, with
            // empty inputs and outputs.
            if(PlmTableDlg.ActiveDialog.PlmParams.Count == 0)
            {
                nmWinControls.nmMessageBox.ShowWarning(this, "В проекте отсутствуют требования PLM. Проект FlowVision будет создаваться без их учета.");
            }

            FlowVisionProjCreateTask task = new FlowVisionProjCreateTask();
            task.Task.ProjectWorkDir = workdir;
            task.Task.Geometry = Path.Combine(workdir, "???.???");
            task.Task.ParamsFile = Path.Combine(workdir, "ioso_plm_task.xml");

            // The task is turned into JSON text here, before any file is written.
            var json = JToken.FromObject(task).ToString();
            
            // The XML has a plm_task root with inputs and outputs children. Each param carries
            // plm_id and name, plus measure, min and max only when they exist.
            var paramsXml = new XElement("plm_task");
            var inElem = new XElement("inputs");
            var outElem = new XElement("outputs");
            paramsXml.Add(inElem);
            paramsXml.Add(outElem);
            foreach (var p in PlmTableDlg.ActiveDialog.PlmParams)
            {
                // Every parameter whose type is not Input goes under outputs.
                XElement d = p.Type == PlmParameter.Types.Input ? inElem : outElem;
                var x = new XElement("param");
                d.Add(x);
                x.Add(new XAttribute("plm_id", p.ID));
                x.Add(new XAttribute("name", p.Name));
                if (p.InitialParameter.MeasureDisignation != null)
                {
                    x.Add(new XAttribute("measure", p.InitialParameter.MeasureDisignation));
                }
                if (p.MinValExists)
                {
                    x.Add(new XAttribute("min", p.MinVal));
                }
                if (p.MaxValExists)
                {
                    x.Add(new XAttribute("max", p.MaxVal));
                }
                
                // Input parameters also get a starting value: the midpoint when both bounds exist
                // (min 2 and max 6 give 4), otherwise the single bound. An input with no bounds
                // gets no value.
                if(d == inElem)
                {
                    if(p.MinValExists || p.MaxValExists)
                    {
                        x.Add(new XAttribute("value",
                            p.MinValExists && p.MaxValExists ? (p.MinVal + p.MaxVal) / 2 :
                            p.MinValExists ? p.MinVal : p.MaxVal));
                    }
                }
            }

            // The directory is created if needed, then the XML is saved before the JSON. An
            // exception is shown as an error message, and if the XML save fails the JSON file is
            // not written.
            var paramsXmlDoc = new XDocument(paramsXml);
            try
            {
                if (!Directory.Exists(workdir))
                {
                    nmShared.nmPath.DirectoryCreate(workdir);
                }
                paramsXmlDoc.Save(task.Task.ParamsFile);
                File.WriteAllText(taskfile, json, Encoding.UTF8);
            }
            catch(Exception ee)
            {
                nmWinControls.nmMessageBox.ShowError(ee.Message);
            }
            
        }

        /// <summary>
        /// Sets the JSON shape: a top-level PLMTask object holding ProjectWorkDir, Geometry and
        /// ParamsFile.
        /// </summary>
        private class FlowVisionProjCreateTask
        {
            [JsonProperty("PLMTask")]
            public FlowVisionPlmTask Task = new FlowVisionPlmTask();
            
            public class FlowVisionPlmTask
            {
                public string ProjectWorkDir;
                /// <summary>
                /// TemplateProject is left out of the JSON.
                /// </summary>
                [JsonIgnore]
                public string TemplateProject;
                public string Geometry;
                public string ParamsFile;
            }
        }

    }


}
