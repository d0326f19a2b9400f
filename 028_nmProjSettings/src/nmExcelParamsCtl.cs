/*
 * Shows, for an Excel-based model, the list of linked workbooks and the input and output
 * parameters found in the model's in.dat and out.dat templates. Checking or unchecking a parameter
 * turns it into a file parameter with a reference point, or removes it. Each change is offered to
 * the host first through the Raise* events, which can veto it. Adding, removing or editing
 * workbooks rebuilds the in.dat, out.dat and in_outparams.dat templates through SetUIByInOutFiles.
 * That method then refills both lists with FillUI and fires ProjInfoChanged. The flag
 * _blvFoundInParams_ItemCheck is shared by both lists and by the refill code, so that a
 * programmatic check change is not handled as a user edit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using nmShared;
using System.IO;
using nmWinControls;
using nmProjInfo;
using nmNetworkTools;
using nmSharedConst;
using nmMUI;

namespace nmProjSettings
{
    /// <summary>
    /// User control that edits the Excel parameters of one model (_mi); call ProjInfoUpdate and
    /// FillUI before using its buttons, since most handlers read _projInfo and _mi.
    /// </summary>
    public class nmExcelParamsCtl : System.Windows.Forms.UserControl
    {


        private GroupBox gbSWProp;
        private Panel pnlProjectSettings;
        private Panel panel1;
        private Panel panel6;
        private Panel panel5;
        private RichTextBox richTextBox;
        private Label label2;
        private Label label1;
        private HelpProvider helpProvider;
        private ToolTip toolTip;
        private Panel pnlInParams;
        private Panel pnlParams;
        private Splitter splInVsOut;
        private Panel pnlOutParams;
        private Panel panel7;
        private PictureBox pictureBox1;
        private ColumnHeader chName;
        private ColumnHeader chList;
        private ColumnHeader chCoor;
        private ColumnHeader chDefValue;
        private ColumnHeader columnHeader7;
        private ColumnHeader columnHeader6;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader9;
        private ListView lvFoundInParams;
        private ListView lvFoundOutParams;
        private Panel pnlExcelFilesList;
        private ListView lvExcelFiles;
        private Panel panel3;
        private Panel panel10;
        private Button pbRemoveExcelFile;
        private Button pbAddExcelFile;
        private Button pbLoad;
        private ColumnHeader chExcelFileName;
        private Panel panel2;
        private Panel panel17;
        private CheckBox cbSelectBoxOUT;
        private Panel panel12;
        private CheckBox cbSelectBox;
        private PictureBox pictureBox3;
        private Panel panel18;
        private TextBox tbFilterValOUT;
        private PictureBox pictureBox2;
        private Panel panel16;
        private TextBox tbFilterVal;
        private Panel panel4;
        private Panel panel9;
        private System.ComponentModel.IContainer components;
        private Button pbOpen;

        /// <summary>
        /// Builds the designer layout, replaces its texts with localized ones, and sets up context
        /// help pointing to the Excel topic of the current-language help file.
        /// </summary>
        public nmExcelParamsCtl()
        {
            this.InitializeComponent();

            // Must run after InitializeComponent, because it writes to the controls that method
            // creates.
            InitTextValuesnmProjSettingsnmExcelParamsCtl();

            // Forces the window handle to exist now, before the control is shown.
            CreateHandle();

            // Replaces the designer's fixed help file name with the path for the current UI
            // language.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            string sHelpData = "test";
            string sHelpKeyword = "start.htm#Excel";
            helpProvider.SetHelpString(this, sHelpData);
            helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this, sHelpKeyword); 
                
        }

        /// <summary>
        /// Overwrites the designer's default captions and tooltips with strings from
        /// nmMUISupportForm, one Text and one tooltip per control, and only a Text for the column
        /// headers.
        /// </summary>
        private void InitTextValuesnmProjSettingsnmExcelParamsCtl()
        {
            Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Text;
            toolTip.SetToolTip(this, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_toolTip);
            gbSWProp.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_GroupBox_gbSWProp_Text;
            toolTip.SetToolTip(gbSWProp, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_GroupBox_gbSWProp_toolTip);
            pnlProjectSettings.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlProjectSettings_Text;
            toolTip.SetToolTip(pnlProjectSettings, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlProjectSettings_toolTip);
            panel1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel1_Text;
            toolTip.SetToolTip(panel1, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel1_toolTip);
            panel6.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel6_Text;
            toolTip.SetToolTip(panel6, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel6_toolTip);
            panel5.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel5_Text;
            toolTip.SetToolTip(panel5, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel5_toolTip);
            richTextBox.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_RichTextBox_richTextBox_Text;
            toolTip.SetToolTip(richTextBox, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_RichTextBox_richTextBox_toolTip);
            label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Label_label2_Text;
            toolTip.SetToolTip(label2, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Label_label2_toolTip);
            label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Label_label1_Text;
            toolTip.SetToolTip(label1, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Label_label1_toolTip);
            pnlInParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlInParams_Text;
            toolTip.SetToolTip(pnlInParams, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlInParams_toolTip);
            pnlParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlParams_Text;
            toolTip.SetToolTip(pnlParams, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlParams_toolTip);
            splInVsOut.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Splitter_splInVsOut_Text;
            toolTip.SetToolTip(splInVsOut, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Splitter_splInVsOut_toolTip);
            pnlOutParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlOutParams_Text;
            toolTip.SetToolTip(pnlOutParams, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlOutParams_toolTip);
            panel7.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel7_Text;
            toolTip.SetToolTip(panel7, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel7_toolTip);
            pictureBox1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_PictureBox_pictureBox1_Text;
            toolTip.SetToolTip(pictureBox1, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_PictureBox_pictureBox1_toolTip);
            lvFoundInParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ListView_lvFoundInParams_Text;
            toolTip.SetToolTip(lvFoundInParams, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ListView_lvFoundInParams_toolTip);
            lvFoundOutParams.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ListView_lvFoundOutParams_Text;
            toolTip.SetToolTip(lvFoundOutParams, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ListView_lvFoundOutParams_toolTip);
            pnlExcelFilesList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlExcelFilesList_Text;
            toolTip.SetToolTip(pnlExcelFilesList, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_pnlExcelFilesList_toolTip);
            lvExcelFiles.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ListView_lvExcelFiles_Text;
            toolTip.SetToolTip(lvExcelFiles, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ListView_lvExcelFiles_toolTip);
            panel3.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel3_Text;
            toolTip.SetToolTip(panel3, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel3_toolTip);
            panel10.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel10_Text;
            toolTip.SetToolTip(panel10, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel10_toolTip);
            pbRemoveExcelFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Button_pbRemoveExcelFile_Text;
            toolTip.SetToolTip(pbRemoveExcelFile, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Button_pbRemoveExcelFile_toolTip);
            pbAddExcelFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Button_pbAddExcelFile_Text;
            toolTip.SetToolTip(pbAddExcelFile, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Button_pbAddExcelFile_toolTip);
            pbLoad.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Button_pbLoad_Text;
            toolTip.SetToolTip(pbLoad, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Button_pbLoad_toolTip);
            panel2.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel2_Text;
            toolTip.SetToolTip(panel2, nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_Panel_panel2_toolTip);
            chName.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_chName_Text;
            chList.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_chList_Text;
            chCoor.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_chCoor_Text;
            chDefValue.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_chDefValue_Text;
            columnHeader7.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_columnHeader7_Text;
            columnHeader6.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_columnHeader6_Text;
            columnHeader4.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_columnHeader4_Text;
            columnHeader9.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_columnHeader9_Text;
            chExcelFileName.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmExcelParamsCtl_ColumnHeader_chExcelFileName_Text;
        }
    
        /// <summary>
        /// Standard designer disposal; components holds the tooltip, so it is released only on an
        /// explicit Dispose.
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmExcelParamsCtl));
            this.gbSWProp = new System.Windows.Forms.GroupBox();
            this.pnlProjectSettings = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlExcelFilesList = new System.Windows.Forms.Panel();
            this.lvExcelFiles = new System.Windows.Forms.ListView();
            this.chExcelFileName = new System.Windows.Forms.ColumnHeader();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.pbOpen = new System.Windows.Forms.Button();
            this.pbRemoveExcelFile = new System.Windows.Forms.Button();
            this.pbAddExcelFile = new System.Windows.Forms.Button();
            this.pbLoad = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.richTextBox = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlOutParams = new System.Windows.Forms.Panel();
            this.lvFoundOutParams = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.panel17 = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panel18 = new System.Windows.Forms.Panel();
            this.tbFilterValOUT = new System.Windows.Forms.TextBox();
            this.cbSelectBoxOUT = new System.Windows.Forms.CheckBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pnlInParams = new System.Windows.Forms.Panel();
            this.lvFoundInParams = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chList = new System.Windows.Forms.ColumnHeader();
            this.chCoor = new System.Windows.Forms.ColumnHeader();
            this.chDefValue = new System.Windows.Forms.ColumnHeader();
            this.panel12 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panel16 = new System.Windows.Forms.Panel();
            this.tbFilterVal = new System.Windows.Forms.TextBox();
            this.cbSelectBox = new System.Windows.Forms.CheckBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.pnlParams = new System.Windows.Forms.Panel();
            this.splInVsOut = new System.Windows.Forms.Splitter();
            this.gbSWProp.SuspendLayout();
            this.pnlProjectSettings.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlExcelFilesList.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlOutParams.SuspendLayout();
            this.panel17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.pnlInParams.SuspendLayout();
            this.panel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSWProp
            // 
            this.gbSWProp.Controls.Add(this.pnlProjectSettings);
            this.gbSWProp.Controls.Add(this.panel7);
            this.gbSWProp.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbSWProp.Location = new System.Drawing.Point(0, 0);
            this.gbSWProp.Name = "gbSWProp";
            this.gbSWProp.Size = new System.Drawing.Size(888, 168);
            this.gbSWProp.TabIndex = 18;
            this.gbSWProp.TabStop = false;
            this.gbSWProp.Text = "Параметры ";
            // 
            // pnlProjectSettings
            // 
            this.pnlProjectSettings.Controls.Add(this.panel1);
            this.pnlProjectSettings.Controls.Add(this.panel6);
            this.pnlProjectSettings.Controls.Add(this.panel5);
            this.pnlProjectSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlProjectSettings.Location = new System.Drawing.Point(3, 26);
            this.pnlProjectSettings.Name = "pnlProjectSettings";
            this.pnlProjectSettings.Size = new System.Drawing.Size(882, 139);
            this.pnlProjectSettings.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlExcelFilesList);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(8, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(866, 136);
            this.panel1.TabIndex = 0;
            // 
            // pnlExcelFilesList
            // 
            this.pnlExcelFilesList.Controls.Add(this.lvExcelFiles);
            this.pnlExcelFilesList.Controls.Add(this.panel3);
            this.pnlExcelFilesList.Controls.Add(this.panel10);
            this.pnlExcelFilesList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExcelFilesList.Location = new System.Drawing.Point(63, 0);
            this.pnlExcelFilesList.Name = "pnlExcelFilesList";
            this.pnlExcelFilesList.Size = new System.Drawing.Size(803, 136);
            this.pnlExcelFilesList.TabIndex = 2;
            // 
            // lvExcelFiles
            // 
            this.lvExcelFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chExcelFileName});
            this.lvExcelFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvExcelFiles.FullRowSelect = true;
            this.lvExcelFiles.GridLines = true;
            this.lvExcelFiles.HideSelection = false;
            this.lvExcelFiles.Location = new System.Drawing.Point(0, 0);
            this.lvExcelFiles.MultiSelect = false;
            this.lvExcelFiles.Name = "lvExcelFiles";
            this.lvExcelFiles.Size = new System.Drawing.Size(664, 136);
            this.lvExcelFiles.TabIndex = 0;
            this.lvExcelFiles.UseCompatibleStateImageBehavior = false;
            this.lvExcelFiles.View = System.Windows.Forms.View.Details;
            this.lvExcelFiles.SelectedIndexChanged += new System.EventHandler(this.lvExcelFiles_SelectedIndexChanged);
            // 
            // chExcelFileName
            // 
            this.chExcelFileName.Text = "Имя файла Excel(*.xls*)";
            this.chExcelFileName.Width = 919;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(664, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(8, 136);
            this.panel3.TabIndex = 2;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.pbOpen);
            this.panel10.Controls.Add(this.pbRemoveExcelFile);
            this.panel10.Controls.Add(this.pbAddExcelFile);
            this.panel10.Controls.Add(this.pbLoad);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel10.Location = new System.Drawing.Point(672, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(131, 136);
            this.panel10.TabIndex = 1;
            // 
            // pbOpen
            // 
            this.pbOpen.Enabled = false;
            this.pbOpen.Location = new System.Drawing.Point(8, 70);
            this.pbOpen.Name = "pbOpen";
            this.pbOpen.Size = new System.Drawing.Size(117, 24);
            this.pbOpen.TabIndex = 3;
            this.pbOpen.Text = "Открыть...";
            this.pbOpen.Click += new System.EventHandler(this.pbOpen_Click);
            // 
            // pbRemoveExcelFile
            // 
            this.pbRemoveExcelFile.Enabled = false;
            this.pbRemoveExcelFile.Location = new System.Drawing.Point(8, 40);
            this.pbRemoveExcelFile.Name = "pbRemoveExcelFile";
            this.pbRemoveExcelFile.Size = new System.Drawing.Size(117, 24);
            this.pbRemoveExcelFile.TabIndex = 1;
            this.pbRemoveExcelFile.Text = "Удалить";
            this.pbRemoveExcelFile.Click += new System.EventHandler(this.pbRemoveExcelFile_Click);
            // 
            // pbAddExcelFile
            // 
            this.pbAddExcelFile.Location = new System.Drawing.Point(8, 8);
            this.pbAddExcelFile.Name = "pbAddExcelFile";
            this.pbAddExcelFile.Size = new System.Drawing.Size(117, 24);
            this.pbAddExcelFile.TabIndex = 0;
            this.pbAddExcelFile.Text = "Добавить...";
            this.pbAddExcelFile.Click += new System.EventHandler(this.pbAddExcelFile_Click);
            // 
            // pbLoad
            // 
            this.pbLoad.Enabled = false;
            this.pbLoad.Location = new System.Drawing.Point(8, 99);
            this.pbLoad.Name = "pbLoad";
            this.pbLoad.Size = new System.Drawing.Size(117, 24);
            this.pbLoad.TabIndex = 2;
            this.pbLoad.Text = "Настройки...";
            this.pbLoad.Click += new System.EventHandler(this.pbLoad_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(63, 136);
            this.panel2.TabIndex = 13;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(9, 18);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(44, 47);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // panel6
            // 
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(8, 139);
            this.panel6.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(874, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(8, 139);
            this.panel5.TabIndex = 3;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(3, 18);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(882, 8);
            this.panel7.TabIndex = 8;
            // 
            // richTextBox
            // 
            this.richTextBox.DetectUrls = false;
            this.richTextBox.Location = new System.Drawing.Point(8, 616);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.Size = new System.Drawing.Size(104, 32);
            this.richTextBox.TabIndex = 16;
            this.richTextBox.Text = "richTextBox1";
            this.richTextBox.Visible = false;
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(888, 24);
            this.label2.TabIndex = 15;
            this.label2.Text = "Список выходных параметров ";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(888, 24);
            this.label1.TabIndex = 14;
            this.label1.Text = "Список входных параметров";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "nmHelp.chm";
            // 
            // pnlOutParams
            // 
            this.pnlOutParams.Controls.Add(this.lvFoundOutParams);
            this.pnlOutParams.Controls.Add(this.panel17);
            this.pnlOutParams.Controls.Add(this.label2);
            this.pnlOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlOutParams.Location = new System.Drawing.Point(0, 320);
            this.pnlOutParams.Name = "pnlOutParams";
            this.pnlOutParams.Size = new System.Drawing.Size(888, 208);
            this.pnlOutParams.TabIndex = 19;
            // 
            // lvFoundOutParams
            // 
            this.lvFoundOutParams.CheckBoxes = true;
            this.lvFoundOutParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader6,
            this.columnHeader7,
            this.columnHeader9});
            this.lvFoundOutParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundOutParams.FullRowSelect = true;
            this.lvFoundOutParams.GridLines = true;
            this.lvFoundOutParams.HideSelection = false;
            this.lvFoundOutParams.Location = new System.Drawing.Point(0, 48);
            this.lvFoundOutParams.MultiSelect = false;
            this.lvFoundOutParams.Name = "lvFoundOutParams";
            this.lvFoundOutParams.Size = new System.Drawing.Size(888, 160);
            this.lvFoundOutParams.TabIndex = 19;
            this.lvFoundOutParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundOutParams.View = System.Windows.Forms.View.Details;
            this.lvFoundOutParams.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFoundOutParams_ItemCheck);
            this.lvFoundOutParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundOutParams_ItemChecked);
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Имя";
            this.columnHeader4.Width = 139;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Лист";
            this.columnHeader6.Width = 83;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Адрес";
            this.columnHeader7.Width = 65;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Значение";
            this.columnHeader9.Width = 161;
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.pictureBox3);
            this.panel17.Controls.Add(this.panel18);
            this.panel17.Controls.Add(this.tbFilterValOUT);
            this.panel17.Controls.Add(this.cbSelectBoxOUT);
            this.panel17.Controls.Add(this.panel4);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel17.Location = new System.Drawing.Point(0, 24);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(888, 24);
            this.panel17.TabIndex = 22;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox3.Image = global::nmProjSettings.Properties.Resources.search;
            this.pictureBox3.Location = new System.Drawing.Point(118, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(21, 24);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 6;
            this.pictureBox3.TabStop = false;
            // 
            // panel18
            // 
            this.panel18.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel18.Location = new System.Drawing.Point(110, 0);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(8, 24);
            this.panel18.TabIndex = 5;
            // 
            // tbFilterValOUT
            // 
            this.tbFilterValOUT.Dock = System.Windows.Forms.DockStyle.Left;
            this.tbFilterValOUT.Location = new System.Drawing.Point(24, 0);
            this.tbFilterValOUT.Name = "tbFilterValOUT";
            this.tbFilterValOUT.Size = new System.Drawing.Size(86, 22);
            this.tbFilterValOUT.TabIndex = 4;
            this.tbFilterValOUT.TextChanged += new System.EventHandler(this.tbFilterValOUT_TextChanged);
            this.tbFilterValOUT.Enter += new System.EventHandler(this.tbFilterValOUT_Enter);
            this.tbFilterValOUT.Leave += new System.EventHandler(this.ttbFilterValOUT_Leave);
            // 
            // cbSelectBoxOUT
            // 
            this.cbSelectBoxOUT.AutoSize = true;
            this.cbSelectBoxOUT.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbSelectBoxOUT.Location = new System.Drawing.Point(6, 0);
            this.cbSelectBoxOUT.Name = "cbSelectBoxOUT";
            this.cbSelectBoxOUT.Size = new System.Drawing.Size(18, 24);
            this.cbSelectBoxOUT.TabIndex = 7;
            this.cbSelectBoxOUT.UseVisualStyleBackColor = true;
            this.cbSelectBoxOUT.CheckedChanged += new System.EventHandler(this.cbSelectBoxOUT_CheckedChanged);
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(6, 24);
            this.panel4.TabIndex = 8;
            // 
            // pnlInParams
            // 
            this.pnlInParams.Controls.Add(this.lvFoundInParams);
            this.pnlInParams.Controls.Add(this.panel12);
            this.pnlInParams.Controls.Add(this.label1);
            this.pnlInParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInParams.Location = new System.Drawing.Point(0, 0);
            this.pnlInParams.Name = "pnlInParams";
            this.pnlInParams.Size = new System.Drawing.Size(888, 312);
            this.pnlInParams.TabIndex = 20;
            // 
            // lvFoundInParams
            // 
            this.lvFoundInParams.CheckBoxes = true;
            this.lvFoundInParams.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chList,
            this.chCoor,
            this.chDefValue});
            this.lvFoundInParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvFoundInParams.FullRowSelect = true;
            this.lvFoundInParams.GridLines = true;
            this.lvFoundInParams.HideSelection = false;
            this.lvFoundInParams.Location = new System.Drawing.Point(0, 48);
            this.lvFoundInParams.MultiSelect = false;
            this.lvFoundInParams.Name = "lvFoundInParams";
            this.lvFoundInParams.Size = new System.Drawing.Size(888, 264);
            this.lvFoundInParams.TabIndex = 21;
            this.lvFoundInParams.UseCompatibleStateImageBehavior = false;
            this.lvFoundInParams.View = System.Windows.Forms.View.Details;
            this.lvFoundInParams.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvFoundInParams_ItemCheck);
            this.lvFoundInParams.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvFoundInParams_ItemChecked);
            // 
            // chName
            // 
            this.chName.Text = "Имя";
            this.chName.Width = 140;
            // 
            // chList
            // 
            this.chList.Text = "Лист";
            this.chList.Width = 80;
            // 
            // chCoor
            // 
            this.chCoor.Text = "Адрес";
            this.chCoor.Width = 65;
            // 
            // chDefValue
            // 
            this.chDefValue.Text = "Значение";
            this.chDefValue.Width = 161;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.pictureBox2);
            this.panel12.Controls.Add(this.panel16);
            this.panel12.Controls.Add(this.tbFilterVal);
            this.panel12.Controls.Add(this.cbSelectBox);
            this.panel12.Controls.Add(this.panel9);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel12.Location = new System.Drawing.Point(0, 24);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(888, 24);
            this.panel12.TabIndex = 22;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox2.Image = global::nmProjSettings.Properties.Resources.search;
            this.pictureBox2.Location = new System.Drawing.Point(118, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(21, 24);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 6;
            this.pictureBox2.TabStop = false;
            // 
            // panel16
            // 
            this.panel16.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel16.Location = new System.Drawing.Point(110, 0);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(8, 24);
            this.panel16.TabIndex = 5;
            // 
            // tbFilterVal
            // 
            this.tbFilterVal.Dock = System.Windows.Forms.DockStyle.Left;
            this.tbFilterVal.Location = new System.Drawing.Point(24, 0);
            this.tbFilterVal.Name = "tbFilterVal";
            this.tbFilterVal.Size = new System.Drawing.Size(86, 22);
            this.tbFilterVal.TabIndex = 4;
            this.tbFilterVal.TextChanged += new System.EventHandler(this.tbFilterVal_TextChanged);
            this.tbFilterVal.Enter += new System.EventHandler(this.tbFilterVal_Enter);
            this.tbFilterVal.Leave += new System.EventHandler(this.tbFilterVal_Leave);
            // 
            // cbSelectBox
            // 
            this.cbSelectBox.AutoSize = true;
            this.cbSelectBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbSelectBox.Location = new System.Drawing.Point(6, 0);
            this.cbSelectBox.Name = "cbSelectBox";
            this.cbSelectBox.Size = new System.Drawing.Size(18, 24);
            this.cbSelectBox.TabIndex = 7;
            this.cbSelectBox.UseVisualStyleBackColor = true;
            this.cbSelectBox.CheckedChanged += new System.EventHandler(this.cbSelectBox_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(6, 24);
            this.panel9.TabIndex = 8;
            // 
            // pnlParams
            // 
            this.pnlParams.Controls.Add(this.pnlOutParams);
            this.pnlParams.Controls.Add(this.splInVsOut);
            this.pnlParams.Controls.Add(this.pnlInParams);
            this.pnlParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlParams.Location = new System.Drawing.Point(0, 168);
            this.pnlParams.Name = "pnlParams";
            this.pnlParams.Size = new System.Drawing.Size(888, 528);
            this.pnlParams.TabIndex = 23;
            // 
            // splInVsOut
            // 
            this.splInVsOut.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splInVsOut.Dock = System.Windows.Forms.DockStyle.Top;
            this.splInVsOut.Location = new System.Drawing.Point(0, 312);
            this.splInVsOut.Name = "splInVsOut";
            this.splInVsOut.Size = new System.Drawing.Size(888, 8);
            this.splInVsOut.TabIndex = 21;
            this.splInVsOut.TabStop = false;
            // 
            // nmExcelParamsCtl
            // 
            this.Controls.Add(this.pnlParams);
            this.Controls.Add(this.gbSWProp);
            this.Controls.Add(this.richTextBox);
            this.Name = "nmExcelParamsCtl";
            this.Size = new System.Drawing.Size(888, 696);
            this.gbSWProp.ResumeLayout(false);
            this.pnlProjectSettings.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlExcelFilesList.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlOutParams.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            this.panel17.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.pnlInParams.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnlParams.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        
        #region File
        /// <summary>
        /// Project that owns _mi; it supplies new IDs (IdNew), the model list for
        /// duplicate-workbook checks, and the GUI receive port.
        /// </summary>
        nmProjInfoCls _projInfo;

        /// <summary>
        /// Model currently shown; set by FillUI and read by nearly every handler.
        /// </summary>
        nmModelInfo _mi;

        /// <summary>
        /// The model's in.dat data file, or null when the model has none; refreshed by FillUI,
        /// GetExcelFiles and SetUIByInOutFiles.
        /// </summary>
        nmDataFileInfo _nmdfiIn;
        /// <summary>
        /// The model's out.dat data file, or null; kept in step with _nmdfiIn by the same methods.
        /// </summary>
        nmDataFileInfo _nmdfiOut;

        /// <summary>
        /// Last in.dat template text read from the model or built from the workbook list.
        /// </summary>
        string _sInFileText = "";
        /// <summary>
        /// Last output template text; SetUIByInOutFiles writes it to both out.dat and
        /// in_outparams.dat.
        /// </summary>
        string _sOutFileText = "";

        /// <summary>
        /// Reentrancy guard shared by both parameter lists: while true, ItemCheck handlers, FillUI
        /// and the Show*Params selection do nothing, so checks set in code are not turned into
        /// parameter edits.
        /// </summary>
        private bool _blvFoundInParams_ItemCheck = false;

        /// <summary>
        /// Port passed to the Excel editor dialog; starts at the local machine default and is
        /// replaced by ProjInfoUpdate.
        /// </summary>
        int iGuiRecivePort = nmLocalClientNetMachineInfo.ciLocalMachinePort;

        #endregion
        /// <summary>
        /// Placeholder text shown in the filter boxes; a box holding exactly this text counts as
        /// having no filter.
        /// </summary>
        string _sFilterText = nmMUI.nmMUISupportForm.nmProjSettings_tbFilterVal_Text;
        
        /// <summary>
        /// Stores the project reference and takes its GUI receive port; the project is kept, not
        /// copied, so later changes to it are visible here.
        /// </summary>
        public void ProjInfoUpdate(ref nmProjInfoCls nmpiProj)
        {
            this._projInfo = nmpiProj;
            GuiRecivePort = _projInfo.iGUIRecivePort;
        }

        /// <summary>
        /// Public entry that refills the UI and rebuilds the workbook list from the model's own
        /// templates.
        /// </summary>
        public void FillUI(nmModelInfo mi)
        {
            FillUI(mi, null);
        }

        /// <summary>
        /// True for any of the three data files this control maintains, compared by file name only
        /// (case-sensitive), so a file in any folder with one of these names matches.
        /// </summary>
        public bool IsStandartExcelIntegrFile(nmDataFileInfo file)
        {
            if (Path.GetFileName(file.LocalPath) == "in.dat"
                || Path.GetFileName(file.LocalPath) == "out.dat"
                || Path.GetFileName(file.LocalPath) == "in_outparams.dat")
                return true;
            return false;
        }

        /// <summary>
        /// True only for in_outparams.dat, the settings file that SetUIByInOutFiles fills with the
        /// output template.
        /// </summary>
        public bool IsExcelSettingsIntegrFile(nmDataFileInfo file)
        {
            if (Path.GetFileName(file.LocalPath) == "in_outparams.dat")
                return true;
            return false;
        }

        /// <summary>
        /// Rebuilds both parameter lists from the model's templates, re-checks those already used
        /// as parameters, and refreshes the workbook list; nmef may be passed in to skip rebuilding
        /// it.
        /// </summary>
        private void FillUI(nmModelInfo mi, nmExcelFiles nmef)
        {
            // Skips the refill while a check change is in progress, so clearing and repopulating a
            // list cannot happen inside its own ItemCheck event.
            if (_blvFoundInParams_ItemCheck)
                return;
            // Both select-all boxes stay disabled unless the matching list ends up with at least
            // one row.
            cbSelectBoxOUT.Enabled = cbSelectBox.Enabled = false;

            _mi = mi;
            _nmdfiIn = mi.InFiles.GetItemByFileName("in.dat");

            if (_nmdfiIn != null)
            {
                // The filter is applied only when the box holds real text, not the placeholder;
                // otherwise every parameter is listed.
                FindParams(_nmdfiIn.FileTempate, lvFoundInParams, IsFilterReady() ? tbFilterVal.Text : "");

                // Re-checks rows whose reference point is already bound to a parameter, so the
                // check marks reflect the model after the list is rebuilt.
                SynchronizeParamsUseCheck(_nmdfiIn.Params, lvFoundInParams, _nmdfiIn);
                cbSelectBox.Enabled = lvFoundInParams.Items.Count > 0;
            }
            else
            {
                // No in.dat: the list is emptied and its select-all box stays disabled.
                lvFoundInParams.Items.Clear();
            }

            _nmdfiOut = mi.OutFiles.GetItemByFileName("out.dat");

            if (_nmdfiOut != null)
            {
                FindParams(_nmdfiOut.FileTempate, lvFoundOutParams, IsFilterOutReady() ? tbFilterValOUT.Text : "");

                SynchronizeParamsUseCheck(_nmdfiOut.Params, lvFoundOutParams, _nmdfiOut);
                cbSelectBoxOUT.Enabled = lvFoundOutParams.Items.Count > 0;
            }
            else
            {
                lvFoundOutParams.Items.Clear();
            }

            if (nmef == null)
            {
                // Without a supplied workbook set, one is rebuilt from the current in.dat and
                // out.dat templates.
                nmef = GetExcelFiles();
            }

            UpdateExcelFilesList(nmef);


            // Runs last so the select-all boxes reflect the final check state of both lists.
            EnableButtonsInGUI();
            EnableButtonsOutGUI();
        }

        /// <summary>
        /// Set while EnableButtonsInGUI changes cbSelectBox, so its CheckedChanged handler does not
        /// run check-all or uncheck-all.
        /// </summary>
        bool _EnableButtonsInGUI = false;

        /// <summary>
        /// Sets the input select-all box to checked only when the list is non-empty and every row
        /// is checked; 3 of 3 checked gives true, 2 of 3 or 0 of 0 gives false.
        /// </summary>
        void EnableButtonsInGUI()
        {
            _EnableButtonsInGUI = true;
            cbSelectBox.Checked = (lvFoundInParams.Items.Count > 0) && (lvFoundInParams.CheckedItems.Count == lvFoundInParams.Items.Count);
            _EnableButtonsInGUI = false;
        }

        /// <summary>
        /// Same guard as _EnableButtonsInGUI, for the output select-all box.
        /// </summary>
        bool _EnableButtonsOutGUI = false;

        /// <summary>
        /// Output counterpart of EnableButtonsInGUI with the same rule: checked only when the list
        /// is non-empty and fully checked.
        /// </summary>
        void EnableButtonsOutGUI()
        {
            _EnableButtonsOutGUI = true;
            cbSelectBoxOUT.Checked = (lvFoundOutParams.Items.Count > 0) && (lvFoundOutParams.CheckedItems.Count == lvFoundOutParams.Items.Count);
            _EnableButtonsOutGUI = false;
        }
        
        /// <summary>
        /// Linear search for the row whose ParsedParam has exactly the given reference point name
        /// (ordinal comparison); returns null when none matches. Every row's Tag must be a
        /// ParsedParam.
        /// </summary>
        private ListViewItem FindItemByParamTemplate(string sParamTemplate4Find, ListView lv)
        {
            for (int i = 0; i < lv.Items.Count; i++)
            {
                ParsedParam pp = (ParsedParam)lv.Items[i].Tag;

                if (string.Compare(sParamTemplate4Find, pp.sRefPointName) == 0)
                    return lv.Items[i];
            }

            return null;
        }

        /// <summary>
        /// Selects and scrolls to the row for a parameter by going parameter → RefPointID →
        /// reference point name → row; any missing link along the way silently does nothing.
        /// </summary>
        private void SelectParam(nmFileParamInfo selectedParam, ListView lv, nmDataFileInfo dfi)
        {
            if (selectedParam == null)
                return;

            if (dfi == null)
                return;

            nmRefPoint rp = dfi.RefPoints.Item(selectedParam.RefPointID);

            if (rp == null)
                return;

            ListViewItem lvi = FindItemByParamTemplate(rp.Name, lv);

            if (lvi == null)
                return;

            // Clears the old selection first; the lists use MultiSelect = false, so only the
            // target row ends up selected.
            lv.SelectedItems.Clear();
            lvi.Selected = true;
            lvi.EnsureVisible();
        }

        /// <summary>
        /// Checks the rows that correspond to the given parameters, with the guard set, so the
        /// ItemCheck handlers do not add them again.
        /// </summary>
        private void SynchronizeParamsUseCheck(nmFileParamInfoCln Params, ListView lv, nmDataFileInfo dfi)
        {

            _blvFoundInParams_ItemCheck = true;
            try
            {

                // The early returns still run the finally block, so the guard is always cleared.
                if (Params == null)
                    return;

                if (dfi == null)
                    return;

                for (int i = 0; i < Params.Count; i++)
                {
                    nmRefPoint rp;
                    rp = dfi.RefPoints.Item(Params.GetItem(i).RefPointID);

                    // Stops at the first parameter whose reference point is missing; parameters
                    // after it are not re-checked.
                    if (rp == null)
                        return;

                    ListViewItem lvi = FindItemByParamTemplate(rp.Name, lv);
                    // Rows hidden by the current filter are absent, so their parameters stay
                    // unchecked in the list view only.
                    if (lvi != null)
                        lvi.Checked = true;
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
            }
        }

        /// <summary>
        /// Switches to showing only the input list, filling the control, then selects the given
        /// parameter in it; button states are refreshed before the early return.
        /// </summary>
        public void ShowInParams(nmFileParamInfo selectedParam)
        {
            pbOpen.Enabled = pbRemoveExcelFile.Enabled = lvExcelFiles.SelectedItems.Count > 0;
            gbSWProp.Visible = false;
            splInVsOut.Visible = false;
            pnlOutParams.Visible = false;
            // Fill docking lets the input panel take the space freed by the hidden group box,
            // splitter and output panel.
            pnlInParams.Dock = DockStyle.Fill;
            pnlInParams.Visible = true;

            if (_blvFoundInParams_ItemCheck)
                return;

            SelectParam(selectedParam, lvFoundInParams, _nmdfiIn);
        }

        /// <summary>
        /// Shows only the output list and selects the given parameter. Unlike ShowInParams, it
        /// leaves the output panel's docking as set by ShowAllUI.
        /// </summary>
        public void ShowOutParams(nmFileParamInfo selectedParam)
        {
            pbOpen.Enabled = pbRemoveExcelFile.Enabled = lvExcelFiles.SelectedItems.Count > 0;
            gbSWProp.Visible = false;
            splInVsOut.Visible = false;
            pnlInParams.Visible = false;
            pnlOutParams.Visible = true;

            if (_blvFoundInParams_ItemCheck)
                return;

            SelectParam(selectedParam, lvFoundOutParams, _nmdfiOut);
        }

        /// <summary>
        /// Restores the full layout: workbook group on top, input list docked top, splitter, and
        /// output list filling the rest.
        /// </summary>
        public void ShowAllUI()
        {
            gbSWProp.Visible = true;
            splInVsOut.Visible = true;
            pnlInParams.Dock = DockStyle.Top;
            pnlInParams.Visible = true;

            pnlOutParams.Dock = DockStyle.Fill;
            pnlOutParams.Visible = true;
            pbOpen.Enabled = pbRemoveExcelFile.Enabled = lvExcelFiles.SelectedItems.Count > 0;
        }


        #region File->Params
        /// <summary>
        /// Normal (non-test) call: fills lv and returns null.
        /// </summary>
        private string[] FindParams(string sFileText, ListView lv, string sFilter)
        {
            return FindParams(sFileText, lv, sFilter, false);
        }

        /// <summary>
        /// Scans the template line by line for Excel input or output markers. In normal mode it
        /// adds one row per matching line that passes the filter. In test mode it leaves lv
        /// untouched and only collects the names.
        /// </summary>
        private string[] FindParams(string sFileText, ListView lv, string sFilter, bool bIsTestCall)
        {
            try
            {
                if (!bIsTestCall)
                {
                    // BeginUpdate/EndUpdate bracket the refill; the finally block ends the update
                    // even when parsing throws.
                    lv.BeginUpdate();
                    lv.Items.Clear();

                }

                ArrayList alFoundParams = new ArrayList();

                using (TextReader tReader = new StringReader(sFileText))
                {
                    string sTemplLine;

                    while ((sTemplLine = tReader.ReadLine()) != null)
                    {
                        // A line is considered when either marker check returns non-zero; the
                        // first field is checked exactly below.
                        uint uiPosType = DataMarkConstsHelper.IsExcelInParams(sTemplLine);
                        uint uiDefPosType = DataMarkConstsHelper.IsExcelOutParams(sTemplLine);

                        if ((uiPosType != 0) || (uiDefPosType != 0))
                        {
                            // A usable line has at least 7 separator-delimited fields: 0 marker, 2
                            // name, 3 sheet, 4 address, 6 value.
                            string[] substrings = sTemplLine.Split(DataMarkConsts.cchrSeparator);

                            if (substrings != null && substrings.Length >= 7)
                            {
                                if ((DataMarkConsts.csExcelInParams == substrings[0]) ||
                                    (DataMarkConsts.csExcelOutParams == substrings[0]))
                                {
                                    string sName = substrings[2];

                                    if (!bIsTestCall)
                                    {
                                        ParamPos mtch = new ParamPos();

                                        string sRefPointName;

                                        // The reference point name is the trimmed line up to and
                                        // including its last '|'; the returned start is relative
                                        // to that line.
                                        sRefPointName = GetRefPointName(sTemplLine, out mtch.iStartIndex, out mtch.iLen);
                                        string sDef = substrings[6].Trim();
                                        // The default value is stored without surrounding spaces
                                        // or double quotes, e.g. " \"12.5\" " becomes 12.5.
                                        sDef = sDef.Trim('"');

                                        // Converts the line-relative start into an offset within
                                        // the whole template text; AddParam uses it to find the
                                        // reference point index.
                                        mtch.iStartIndex = sFileText.IndexOf(sTemplLine) + mtch.iStartIndex;

                                        // Case-insensitive substring match on the name: filter
                                        // "pr" keeps "Price" and "PRESSURE" but not "Cost".
                                        if ((sFilter != "") && (sName.ToLower().IndexOf(sFilter.ToLower()) >= 0))
                                        {
                                            AddCorrectParam(lv, sName, sRefPointName, sDef, sTemplLine, sTemplLine, false, mtch);
                                        }

                                        // With no filter, every parameter line is listed; the two
                                        // branches cannot both add, because the first requires a
                                        // non-empty filter.
                                        if (sFilter == "")
                                        {

                                            AddCorrectParam(lv, sName, sRefPointName, sDef, sTemplLine, sTemplLine, false, mtch);
                                        }
                                    }
                                    else
                                    {

                                        // Test mode only collects the name.
                                        alFoundParams.Add(sName);

                                    }
                                }
                            }
                        }
                    }
                }

                if (bIsTestCall)
                {
                    if (alFoundParams.Count > 0)
                    {
                        // Test mode returns the names as a string array; with no matches it falls
                        // through to return null.
                        return (string[])alFoundParams.ToArray(Type.GetType("System.String"));

                    }
                }
            }
            finally
            {
                if (!bIsTestCall)
                    lv.EndUpdate();
            }
            return null;
        }

        /// <summary>
        /// Adds one row from a template line. It rechecks the field count and marker itself, and
        /// stores a ParsedParam in Tag, which the check handlers and FindItemByParamTemplate rely
        /// on.
        /// </summary>
        private void AddCorrectParam(ListView lv, string sName, string sRefPointName, string sValue, string sType, string sSrcString, bool bIsIncorrectName, ParamPos mtch)
        {
            string[] substrings = sSrcString.Split(DataMarkConsts.cchrSeparator);

            if (substrings == null)
                return;

            if (substrings.Length < 7)
                return;

            if ((DataMarkConsts.csExcelInParams != substrings[0]) &&
                (DataMarkConsts.csExcelOutParams != substrings[0]))
                return;

            ListViewItem lvi = lv.Items.Add(sName);

            // Rows start unchecked; SynchronizeParamsUseCheck checks the ones already in use after
            // the list is built.
            lvi.Checked = false;
            if (bIsIncorrectName)
                lvi.ForeColor = System.Drawing.Color.Red;

            // Sub-items follow the column order sheet, address, value; the value column is index
            // 3, read back by the ItemCheck handlers.
            lvi.SubItems.Add(substrings[3]);
            // Dollar signs are dropped for display, so "$B$4" shows as "B4".
            lvi.SubItems.Add(substrings[4].Replace("$", ""));
            lvi.SubItems.Add(substrings[6]);
            ParsedParam pp = new ParsedParam();
            pp.sRefPointName = sRefPointName;
            pp.pos = mtch;

            // Every listed parameter is treated as a float here, whatever its cell holds; AddParam
            // then adds one to the detected precision.
            pp.FormatType = nmFileParamFormatType.nmTypeFloat;
            lvi.Tag = pp;
        }

        /// <summary>
        /// Returns the trimmed line through its last '|' as the reference point name, with start 0
        /// and length equal to that prefix. For "IN|1|Name|Sheet1|$A$1|x|5", the result is
        /// "IN|1|Name|Sheet1|$A$1|x|" with length 25. With no '|', LastIndexOf gives -1, so the
        /// name is empty and the length is 0.
        /// </summary>
        private string GetRefPointName(string sSrcString, out int iStartIndex, out int iLen)
        {
            sSrcString = sSrcString.Trim();

            iStartIndex = 0;

            int iDataCellLen = sSrcString.LastIndexOf("|") + 1;

            iLen = sSrcString.Substring(0, iDataCellLen).Length;

            return sSrcString.Substring(0, iDataCellLen);
        }

        /// <summary>
        /// Reads the integer between the first '|' and the first '#' and maps it to a format: 0 or
        /// 1 float, 2 int, anything else string. "x| 2 #y" gives 2, so int. A missing '#' or
        /// non-numeric text makes Substring or Convert.ToInt32 throw.
        /// </summary>
        protected nmFileParamFormatType FileParamTypeDetect(string sVal)
        {
            int iDataCellBeg = sVal.IndexOf('|') + 1;
            int iDataCellLen = sVal.IndexOf('#') - iDataCellBeg;

            int iType = Convert.ToInt32(sVal.Substring(iDataCellBeg, iDataCellLen).Trim());

            if (iType == 0 || 1 == iType)
                return nmFileParamFormatType.nmTypeFloat;

            if (2 == iType)
                return nmFileParamFormatType.nmTypeInt;

            return nmFileParamFormatType.nmTypeString;
        }

        /// <summary>
        /// Resets a parameter to defaults: Excel-value position, unformatted float, input type, no
        /// name, no reference point. It takes a fresh ID from _projInfo, so ProjInfoUpdate must
        /// have been called first.
        /// </summary>
        protected void FileParamInfoInit(nmFileParamInfo nmfpi)
        {
            nmfpi.PosType = nmFileParamPosType.nmPosExcelVal;

            nmfpi.Format.FormatType = nmFileParamFormatType.nmTypeFloat;
            nmfpi.Format.LeadingPlus = false;
            nmfpi.Format.LeftJustify = false;
            nmfpi.Format.Length = 0;
            nmfpi.Format.Precision = 0;

            nmfpi.ID = _projInfo.IdNew();

            nmfpi.RefID = 0;
            nmfpi.LineNumber = 0;
            nmfpi.Type = nmFileParamType.nmFileParamTypeInParam;


            nmfpi.Name = "";
            nmfpi.RefPointID = 0;

            nmfpi.Separator = nmMUISupport.nmProjSettingsDefaultParamSeparator;
            nmfpi.TrimField = true;
            nmfpi.FieldNumber = 0;
            nmfpi.StartColumn = 0;
        }

        /// <summary>
        /// Creates and initializes a parameter; every call consumes a new project ID.
        /// </summary>
        protected nmFileParamInfo FileParamInfoDefault()
        {
            nmFileParamInfo nmfpi = new nmFileParamInfo();
            FileParamInfoInit(nmfpi);

            return nmfpi;
        }
        #endregion

        #region Listeners
        /// <summary>
        /// Turns a user check into a new input parameter and an uncheck into its removal. The host
        /// may veto either through the Before events; a veto restores the previous check state by
        /// resetting e.NewValue.
        /// </summary>
        private void lvFoundInParams_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Ignores no-op notifications and any change made while the guard is set, such as by
            // SynchronizeParamsUseCheck or a running handler.
            if (e.NewValue == e.CurrentValue)
                return;

            if (_blvFoundInParams_ItemCheck)
                return;

            _blvFoundInParams_ItemCheck = true;
            try
            {

                ParsedParam pp = (ParsedParam)lvFoundInParams.Items[e.Index].Tag;

                // Name and value are taken from the row at the moment of the click, overwriting
                // what the ParsedParam held.
                pp.sName = lvFoundInParams.Items[e.Index].Text;
                pp.sValue = lvFoundInParams.Items[e.Index].SubItems[3].Text;

                pp.ParamType = nmFileParamType.nmFileParamTypeInParam;

                if (CheckState.Checked == e.NewValue)//add param
                {
                    // AddParam has already added a reference point to the data file, so a veto
                    // must remove it again.
                    nmFileParamInfo nmfpi = AddParam(_nmdfiIn, pp);
                    if (!RaiseBeforeAddParam(_nmdfiIn, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        RemoveRefPoint(_nmdfiIn, nmfpi.RefPointID);
                        return;
                    }
                    // The parameter is added to the collection only after the host approves, and
                    // the After event sees it already added.
                    _nmdfiIn.Params.Add(nmfpi);
                    RaiseAfterAddParam(_nmdfiIn, nmfpi);
                }
                if (CheckState.Unchecked == e.NewValue)//Remove param
                {
                    // The parameter is found by its real name in the project; the row text is
                    // assumed to equal that name.
                    nmFileParamInfo nmfpi = _nmdfiIn.Params.ItemByRealName(_projInfo, pp.sName);
                    // RemoveAllElems sets the list's Tag to true on every uncheck but the last, so
                    // the host can defer its refresh until the final removal.
                    bool bSkipUpdate = lvFoundInParams.Tag != null && (bool)lvFoundInParams.Tag;

                    if (!RaiseBeforeRemoveParam(_nmdfiIn, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }

                    // The reference point is removed before the parameter, and both before the
                    // After event is raised.
                    RemoveRefPoint(_nmdfiIn, nmfpi.RefPointID);
                    _nmdfiIn.Params.Remove(nmfpi);
                    RaiseAfterRemoveParam(_nmdfiIn, nmfpi, bSkipUpdate);
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
                // Clears the skip flag after each item so the next uncheck counts as a normal one
                // unless RemoveAllElems sets it again.
                lvFoundInParams.Tag = null;
            }
        }

        /// <summary>
        /// Removes a reference point by ID, using its index in the data file's list.
        /// </summary>
        private void RemoveRefPoint(nmDataFileInfo nmdfi, uint uiRefPointID)
        {
            nmRefPoint nmrp = nmdfi.RefPoints.Item(uiRefPointID);
            int idx = nmdfi.RefPoints.IndexOf(nmrp);
            nmdfi.RefPoints.RemoveAt(idx);
        }

        /// <summary>
        /// Creates a reference point for the parsed parameter and a parameter bound to it. The
        /// reference point is added to the data file at once, but the parameter is only returned;
        /// the caller adds it after the host agrees.
        /// </summary>
        private nmFileParamInfo AddParam(nmDataFileInfo nmdfi, ParsedParam param)
        {
            nmRefPoint nmrp = new nmRefPoint();
            nmrp.Name = param.sRefPointName;
            // The point's index is looked up in the data file's line cache from the template, the
            // point name and the offset computed in FindParams.
            nmrp.Index = nmdfi.LinesCash.RefPointsCashe.GetRefPointIndexByPos(nmdfi.FileTempate,nmrp.Name,param.pos.iStartIndex);
            nmrp.ID = _projInfo.IdNew();
            nmdfi.RefPoints.Add(nmrp);

            nmFileParamInfo nmfpi = FileParamInfoDefault();

            nmfpi.PosType = nmFileParamPosType.nmPosCustom;
            nmfpi.Format.FormatType = param.FormatType;


            // Field length equals the reference point prefix length taken from GetRefPointName.
            nmfpi.Format.Length = param.pos.iLen;
            // Precision is derived from the shown value using the current culture's decimal
            // separator; floats then get one more digit, so a detected 2 becomes 3.
            nmfpi.Format.Precision = nmRichEditHelper.PrecisionLenAutoDetect(param.FormatType, param.sValue, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0]);
            if (param.FormatType == nmFileParamFormatType.nmTypeFloat)
                ++nmfpi.Format.Precision;

            nmfpi.RefPointID = nmrp.ID;
            nmfpi.LineNumber = -1;

            // The value is read from field 6 of the '|'-separated line, the same field FindParams
            // shows as the value.
            nmfpi.FieldNumber = 6;
            nmfpi.StartColumn = 0;
            nmfpi.Separator = "|";

            nmfpi.Type = param.ParamType;

            // Only string-format input parameters keep the listed value as a predefined value;
            // AddCorrectParam sets every row to float, so for its rows this branch is not taken.
            if ((nmfpi.Type == nmFileParamType.nmFileParamTypeInParam) && (nmFileParamFormatType.nmTypeString == param.FormatType))
                nmfpi.PredefinedValue = param.sValue;

            nmfpi.Name = param.sName;
            nmfpi.Description = param.sDesc;

            double dVal;
            // The default numeric value is set only when the text parses under the current
            // culture; otherwise it keeps its initial value.
            if (double.TryParse(param.sValue, out dVal))
            {
                nmfpi.defaultValue = dVal;
            }

            return nmfpi;
        }

        /// <summary>
        /// Raised before a single parameter is added; returning false vetoes the addition.
        /// </summary>
        public event BeforeAddParamEventHandler hBeforeAddParam;

        public bool RaiseBeforeAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            // With no subscriber the addition is allowed; otherwise the handler's result, returned
            // through MTDelegate.Invoke, is cast to bool.
            return hBeforeAddParam == null ? true : (bool)MTDelegate.Invoke(hBeforeAddParam, new object[] { nmdfi, fpiNew });
        }

        public event AfterAddParamEventHandler hAfterAddParam;

        public void RaiseAfterAddParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiNew)
        {
            if (hAfterAddParam != null)
                MTDelegate.Invoke(hAfterAddParam, new object[] { nmdfi, fpiNew });
        }

        public event BeforeRemoveParamsEventHandler hBeforeRemoveParams;

        /// <summary>
        /// Asked before unchecking all rows of a list; no subscriber means allowed.
        /// </summary>
        public bool RaiseBeforeRemoveParams(nmDataFileInfo nmdfi)
        {
            return hBeforeRemoveParams == null ? true : (bool)MTDelegate.Invoke(hBeforeRemoveParams, new object[] { nmdfi });
        }

        public event BeforeAddParamsEventHandler hBeforeAddParams;

        /// <summary>
        /// Asked before checking all rows of a list; no subscriber means allowed.
        /// </summary>
        public bool RaiseBeforeAddParams(nmDataFileInfo nmdfi)
        {
            return hBeforeAddParams == null ? true : (bool) MTDelegate.Invoke(hBeforeAddParams, new object[] { nmdfi });
        }

        public event BeforeRemoveParamEventHandler hBeforeRemoveParam;

        /// <summary>
        /// Asked before a single parameter is removed; a false result makes the ItemCheck handler
        /// keep the row checked.
        /// </summary>
        public bool RaiseBeforeRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove)
        {
            return hBeforeRemoveParam == null ? true : (bool) MTDelegate.Invoke(hBeforeRemoveParam, new object[] { nmdfi, fpiRemove });
        }

        public event AfterRemoveParamEventHandler hAfterRemoveParam;

        /// <summary>
        /// Passes bSkipUpdate so a subscriber can tell a bulk removal step from its final item.
        /// </summary>
        public void RaiseAfterRemoveParam(nmDataFileInfo nmdfi, nmFileParamInfo fpiRemove, bool bSkipUpdate)
        {
            if (hAfterRemoveParam != null)
                MTDelegate.Invoke(hAfterRemoveParam, new object[]{nmdfi, fpiRemove, bSkipUpdate});
        }

        public event BeforeAddDataFileEventHandler hBeforeAddDataFile;

        /// <summary>
        /// Unlike the other Before events, this one reports false when nobody subscribes, so the
        /// editor dialog's name check fails without a handler.
        /// </summary>
        public bool RaiseBeforeAddDataFile(nmModelInfo mi, object oParamNames)
        {
            return hBeforeAddDataFile == null ? false : (bool) MTDelegate.Invoke(hBeforeAddDataFile, new object[] { mi, oParamNames });
        }

        public event AfterAddDataFileEventHandler hAfterAddDataFile;

        /// <summary>
        /// Reports a newly created data file and whether it belongs to the input files.
        /// </summary>
        public void RaiseAfterAddDataFile(nmModelInfo mi, bool bIsInFile, nmDataFileInfo nmdfi)
        {
            if (hAfterAddDataFile != null)
                MTDelegate.Invoke(hAfterAddDataFile, new object[] { mi, bIsInFile, nmdfi });
        }

        /// <summary>
        /// Output-list counterpart of lvFoundInParams_ItemCheck, using _nmdfiOut and the output
        /// parameter type, with the same veto and rollback rules and the same shared guard.
        /// </summary>
        private void lvFoundOutParams_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == e.CurrentValue)
                return;

            if (_blvFoundInParams_ItemCheck)
                return;

            _blvFoundInParams_ItemCheck = true;

            try
            {

                ParsedParam pp = (ParsedParam)lvFoundOutParams.Items[e.Index].Tag;

                pp.sName = lvFoundOutParams.Items[e.Index].Text;
                pp.sValue = lvFoundOutParams.Items[e.Index].SubItems[3].Text;

                pp.ParamType = nmFileParamType.nmFileParamTypeOutParam;

                if (CheckState.Checked == e.NewValue)//Add param
                {
                    nmFileParamInfo nmfpi = AddParam(_nmdfiOut, pp);
                    // The output type is set on the new parameter before the host sees it in the
                    // Before event.
                    nmfpi.Type = nmFileParamType.nmFileParamTypeOutParam;
                    if (!RaiseBeforeAddParam(_nmdfiOut, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        RemoveRefPoint(_nmdfiOut, nmfpi.RefPointID);
                        return;
                    }
                    _nmdfiOut.Params.Add(nmfpi);
                    RaiseAfterAddParam(_nmdfiOut, nmfpi);
                }
                if (CheckState.Unchecked == e.NewValue)//Remove param
                {
                    nmFileParamInfo nmfpi = _nmdfiOut.Params.ItemByRealName(_projInfo, pp.sName);
                    // Same bulk-removal signal as the input list, read from this list's own Tag.
                    bool bSkipUpdate = lvFoundOutParams.Tag != null && (bool)lvFoundOutParams.Tag;

                    if (!RaiseBeforeRemoveParam(_nmdfiOut, nmfpi))
                    {
                        e.NewValue = e.CurrentValue;
                        return;
                    }
                    RemoveRefPoint(_nmdfiOut, nmfpi.RefPointID);
                    _nmdfiOut.Params.Remove(nmfpi);
                    RaiseAfterRemoveParam(_nmdfiOut, nmfpi, bSkipUpdate);
                }
            }
            finally
            {
                _blvFoundInParams_ItemCheck = false;
                lvFoundOutParams.Tag = null;
            }
        }

        /// <summary>
        /// Creates an ASCII data file record named sName, located in the model's folder under
        /// sFileName, with an empty template and a new project ID. If any step throws, it shows an
        /// error and still returns the partly filled object.
        /// </summary>
        private nmDataFileInfo CreateDataFile(string sName, string sFileName)
        {
            nmDataFileInfo nmdfi = new nmDataFileInfo();

            try
            {
                nmdfi.Encoding = nmFileEncoding.nmFEAscii;
                nmdfi.LocalPath = Path.GetDirectoryName(_mi.LocalPath) + "\\" + sFileName;
                nmdfi.Name = sName;

                nmdfi.ID = _projInfo.IdNew();

                nmdfi.FileTempate = "";
            }
            catch (Exception)
            {
                nmMessageBox.ShowError("Path is empty. Maybe LORNETRO Remote Agent on the local machine is inactive. Run it and try again.");
            }
            return nmdfi;
        }

        /// <summary>
        /// Builds the workbook set of another model from its templates; returns null when the model
        /// is not an Excel model or lacks in.dat or out.dat.
        /// </summary>
        public static nmExcelFiles GetExcelFilesByModel(nmModelInfo nmi)
        {
            if (nmModelTypeGuides.mcrsftExcelModel != nmi.ModelTypeGuid)
            {
                return null;
            }

            nmDataFileInfo nmdfi = nmi.InFiles.GetItemByFileName("in.dat");

            if (nmdfi == null)
            {
                return null;
            }

            string sInFileText = nmdfi.FileTempate;
            nmdfi = nmi.OutFiles.GetItemByFileName("out.dat");

            if (nmdfi == null)
            {
                return null;
            }

            string sOutFileText = nmdfi.FileTempate;
            return nmExcelHelper.CreateFromDatFiles(sInFileText, sOutFileText);
        }

        /// <summary>
        /// Re-reads in.dat and out.dat from the current model, caches their templates (empty when a
        /// file is missing), and builds the workbook set from them.
        /// </summary>
        private nmExcelFiles GetExcelFiles()
        {
            _nmdfiIn = _mi.InFiles.GetItemByFileName("in.dat");

            if (_nmdfiIn == null)
            {
                _sInFileText = "";
            }
            else
            {
                _sInFileText = _nmdfiIn.FileTempate;
            }

            _nmdfiOut = _mi.OutFiles.GetItemByFileName("out.dat");

            if (_nmdfiOut == null)
            {
                _sOutFileText = "";
            }
            else
            {
                _sOutFileText = _nmdfiOut.FileTempate;
            }

            return nmExcelHelper.CreateFromDatFiles(_sInFileText, _sOutFileText);
        }

        /// <summary>
        /// Writes the templates produced by a workbook set into the model. It creates in.dat,
        /// out.dat and in_outparams.dat if missing, refreshes their line caches, rebuilds the UI,
        /// and notifies that the project changed.
        /// </summary>
        private void SetUIByInOutFiles(nmExcelFiles nmef)
        {
            _sInFileText = nmef.GetInDatFiles();
            _sOutFileText = nmef.GetInOutFile();

            _nmdfiIn = _mi.InFiles.GetItemByFileName("in.dat");
            if (_nmdfiIn == null)
            {
                _nmdfiIn = CreateDataFile("Input Data", "in.dat");
                // AfterAddDataFile is raised before the file joins the model's collection.
                RaiseAfterAddDataFile(_mi, true, _nmdfiIn);
                _mi.InFiles.Add(_nmdfiIn);
            }

            _nmdfiOut = _mi.OutFiles.GetItemByFileName("out.dat");
            if (_nmdfiOut == null)
            {
                _nmdfiOut = CreateDataFile("Output Data", "out.dat");
                RaiseAfterAddDataFile(_mi, false, _nmdfiOut);
                _mi.OutFiles.Add(_nmdfiOut);
                
            }

            // Each template change is followed by a line cache update, which AddParam's reference
            // point lookup relies on.
            _nmdfiIn.FileTempate = _sInFileText;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiIn);
            _nmdfiOut.FileTempate = _sOutFileText;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(_nmdfiOut);

            nmDataFileInfo nmdfi2 = _mi.InFiles.GetItemByFileName("in_outparams.dat");
            if (nmdfi2 == null)
            {
                nmdfi2 = CreateDataFile("Settings", "in_outparams.dat");
                RaiseAfterAddDataFile(_mi, true, nmdfi2);
                _mi.InFiles.Add(nmdfi2);
            }
            // The settings file carries the same text as out.dat.
            nmdfi2.FileTempate = _sOutFileText;
            nmProjInfoHelper.UpdateDataFileInfoLinesCash(nmdfi2);


            // Passes the set it already has, so FillUI does not rebuild it from the templates just
            // written.
            FillUI(_mi, nmef);

            FireProjInfoChanged();
        }

        /// <summary>
        /// Re-syncs parameters by running the editor without showing it, then applying its workbook
        /// set to the model.
        /// </summary>
        public void UpdateParams()
        {
            ViewExcelEditor(false, true);
        }

        private void pbLoad_Click(object sender, EventArgs e)
        {
            ViewExcelEditor(true);
        }

        #endregion

        
        /// <summary>
        /// Names of checked rows in both lists, inputs first. Only rows currently listed count, so
        /// an active filter narrows the result.
        /// </summary>
        private ArrayList GetUsedParamsList()
        {
            ArrayList nmUsedParams = new ArrayList();
            for (int i = 0; i < lvFoundInParams.Items.Count; i++)
            {
                if (lvFoundInParams.Items[i].Checked)
                {
                    nmUsedParams.Add(lvFoundInParams.Items[i].Text);
                }
            }
            for (int i = 0; i < lvFoundOutParams.Items.Count; i++)
            {
                if (lvFoundOutParams.Items[i].Checked)
                {
                    nmUsedParams.Add(lvFoundOutParams.Items[i].Text);
                }
            }
            return nmUsedParams;
        }

        /// <summary>
        /// Opens the Excel project editor on the current model, or, when bShowPropEditor is false,
        /// runs it hidden. Unless the user cancels, its resulting workbook set is applied through
        /// SetUIByInOutFiles.
        /// </summary>
        private void ViewExcelEditor(bool bShowPropPage, bool bShowPropEditor = true, nmExcelFile file = null)
        {
            // Without a working Excel installation, shows an error and changes nothing.
            if (!nmExcelHelper.CheckExcelInstallation())
            {
                nmMessageBox.Show(this,
                    nmMUISupport.csCheckExcelWaring,
                    nmMUISupport.csCheckExcelCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            dlgExcelProjectEditor nmdpe = new dlgExcelProjectEditor();

            // The dialog calls back here to validate name lists (forwarded to the host) and to
            // accept a parameter rename.
            nmdpe.hCheckParamNames += new CheckParamNamesEventHandler(dlg_hCheckParamNames);
            nmdpe.hChangeParamName += new ChangeParamNameEventHandler(dlg_hChangeParamName);
            nmdpe.Mi = _mi;

            // The dialog receives the names in use, taken from the checked rows of both lists.
            nmdpe.UsedParams = GetUsedParamsList();
            nmdpe.GuiRecivePort = iGuiRecivePort;
            if (bShowPropPage)
            {
                nmdpe.ViewPropPage();
            }

            // The dialog starts from a workbook set rebuilt from the model's current templates.
            nmdpe.ExcelFiles = GetExcelFiles();

            if(bShowPropEditor)
            {
                // Cancel leaves the model and the UI untouched.
                if (DialogResult.Cancel == nmdpe.ShowDialog(this))//Вернули кнопку отмена
                {
                    return;
                }
            }
            else
            {
                // Hidden mode: the form is created and hidden at once, and its Excel file is
                // closed, so only its workbook set is used.
                nmdpe.Visible = false;
                nmdpe.ShowInTaskbar = false;
                nmdpe.WindowState = FormWindowState.Minimized;
                nmdpe.Show();
                nmdpe.Hide();
                nmdpe.CloseExcelFile();
            }
            SetUIByInOutFiles(nmdpe.ExcelFiles);
        }

        /// <summary>
        /// Allows a rename only when the new name is not already shown in either list; rows hidden
        /// by a filter are not compared.
        /// </summary>
        private bool dlg_hChangeParamName(nmExcelParam param)
        {
            // Если параметр существует, то возвращаю false;
            // иначе меняем
            for (int i = 0; i < lvFoundInParams.Items.Count; i++)
            {
                if (param.ParamName == lvFoundInParams.Items[i].Text)
                {
                    return false;
                }
            }

            for (int i = 0; i < lvFoundOutParams.Items.Count; i++)
            {
                if (param.ParamName == lvFoundOutParams.Items[i].Text)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks every unchecked input row after the host approves the bulk add. Each check goes
        /// through the ItemCheck handler, so the host can still veto single rows.
        /// </summary>
        private void pbInAddAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeAddParams(this._nmdfiIn))
                return;

            for (int i = 0; i < lvFoundInParams.Items.Count; i++)
            {
                // Only unchecked rows are set, so each one raises a real change.
                if (!lvFoundInParams.Items[i].Checked)
                    lvFoundInParams.Items[i].Checked = true;
            }

            EnableButtonsInGUI();
        }

        /// <summary>
        /// Unchecks all input rows after the host approves the bulk removal.
        /// </summary>
        private void pbInRemoveAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeRemoveParams(this._nmdfiIn))
                return;

            RemoveAllElems(lvFoundInParams);
            
            EnableButtonsInGUI();
        }

        /// <summary>
        /// Unchecks checked rows from last to first. It sets Tag to true before each uncheck but
        /// the last, so only the final removal asks the host for a full refresh. With checked rows
        /// 1, 4 and 7, rows 7 and 4 are skipped updates and row 1 is the normal one.
        /// </summary>
        private void RemoveAllElems(ListView lv)
        {
            List<int> nmActiveParams = new List<int>();
            for (int i = 0;i< lv.Items.Count;i++)
            {
                if (lv.Items[i].Checked)
                {
                    nmActiveParams.Add(i);
                }
            }

            while(nmActiveParams.Count > 1)
            {
                int flag = nmActiveParams.Last();
                nmActiveParams.RemoveAt(nmActiveParams.Count - 1);
                // Set inside the loop because the ItemCheck handler clears Tag after each item.
                lv.Tag = true;
                lv.Items[flag].Checked = false;
            }
            // The last item (the lowest index) is unchecked with Tag left null, so its removal is
            // reported without the skip flag.
            if (nmActiveParams.Count > 0)
                lv.Items[nmActiveParams.Last()].Checked = false;
        }

        /// <summary>
        /// Output counterpart of pbInAddAll_Click.
        /// </summary>
        private void pbOutAddAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeAddParams(this._nmdfiOut))
                return;

            for (int i = 0; i < lvFoundOutParams.Items.Count; i++)
            {
                if (!lvFoundOutParams.Items[i].Checked)
                    lvFoundOutParams.Items[i].Checked = true;
            }

            EnableButtonsOutGUI();
        }

        /// <summary>
        /// Output counterpart of pbInRemoveAll_Click.
        /// </summary>
        private void pbOutRemoveAll_Click(object sender, EventArgs e)
        {
            if (!RaiseBeforeRemoveParams(this._nmdfiOut))
                return;

            RemoveAllElems(lvFoundOutParams);

            EnableButtonsOutGUI();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any edit, including the placeholder being set or cleared on focus changes, triggers a
        /// full refill.
        /// </summary>
        private void tbFilterVal_TextChanged(object sender, EventArgs e)
        {
            FillUI(_mi);
        }

        private void tbProjectName_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Write-only; ProjInfoUpdate sets it, and ViewExcelEditor passes the value to the editor
        /// dialog.
        /// </summary>
        public int GuiRecivePort
        {
            set { iGuiRecivePort = value; }
        }

        /// <summary>
        /// Forwards the editor dialog's name check to the host; with no subscriber the result is
        /// false.
        /// </summary>
        private bool dlg_hCheckParamNames(object oParamNames)
        {
            return RaiseBeforeAddDataFile(_mi, oParamNames);
        }

        /// <summary>
        /// Adds a workbook: for a local connection through a file dialog, otherwise through the
        /// network file browser for the model's connection.
        /// </summary>
        private void pbAddExcelFile_Click(object sender, EventArgs e)
        {
            if (!nmExcelHelper.CheckExcelInstallation())
            {
                nmMessageBox.Show(this,
                    nmMUISupport.csCheckExcelWaring,
                    nmMUISupport.csCheckExcelCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The local or remote decision is based on the model's IP.
            if (lornetroConnectionInfoHelper.IsLocalConnection(_mi.IP))
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = nmMessageBox.WrapCaption(nmMUISupport.cs_OpenFileDialog_Caption);
                    dlg.CheckPathExists = true;
                    dlg.CheckFileExists = true;
                    dlg.RestoreDirectory = true;
                    dlg.Filter = nmMUISupport.csExcelFilters;
                    dlg.FilterIndex = 1;
                    var ddd = dlg.ShowDialog(this);
                    if (ddd != DialogResult.OK)
                    {
                        return;
                    }

                    string sFileName = dlg.FileName;
                    AddExcelFileInternal(sFileName);
                }
                
            }
            else
            {
                // Returns when a network browser is already open, so only one exists at a time.
                if (nmNetFileBrowser.Singleton != null)
                    return;

                using (nmNetFileBrowser dlg = new nmNetFileBrowser(_projInfo.RunConditions.IgnoreSchedule))
                {
                    dlg.Connection = lornetroConnectionInfoHelper.LoadConnection(_mi.connectionSettingsUID);
                    dlg.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Decides whether a workbook may be added to this model. It is allowed when no Excel model
        /// in the project uses the file. It is refused silently when this model already uses it,
        /// and refused with an error when another model does. It also returns false when no project
        /// is set.
        /// </summary>
        private bool CheckExcelFileBadUse(string sFileName)
        {
            if (null == _projInfo) return false;
            
            bool bIsDuplicate = false;

            nmModelInfo bindMI = null;

            // The scan stops at the first Excel model whose workbook set contains the file name.
            for (int i = 0; i < _projInfo.Models.Count; i++)
            {
                nmModelInfo nmi = _projInfo.Models.GetItem(i);

                if (nmi.ModelTypeGuid != nmModelTypeGuides.mcrsftExcelModel)
                    continue;

                nmExcelFiles nmef = GetExcelFilesByModel(nmi);

                if (nmef != null && nmef.IsFileNamePresent(sFileName))
                {
                    bIsDuplicate = true;
                    bindMI = nmi;
                    break;
                }
                
            }
            if (!bIsDuplicate)
            {
                return true;
            }

            if (bindMI == _mi)
            {
                return false;
            }

            nmMessageBox.Show(this, 
                    nmMUISupport.csAddExcelBadFileNameErr,
                    nmMUISupport.csExcelBadXLSFileNameCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Rejects a path the model already has, then applies the cross-model check. It then adds
        /// the workbook, writes the new templates, and runs the editor hidden to update parameters.
        /// </summary>
        private void AddExcelFileInternal(string sFileName)
        {
            nmExcelFiles nmef = GetExcelFiles();
            // This check has its own message, separate from the one in CheckExcelFileBadUse, which
            // is silent for this model.
            if (nmef.GetExcelFileByPath(sFileName) != null)
            {
                nmMessageBox.Show(this,
                    nmMUISupport.csExcelBadXLSFileName,
                    nmMUISupport.csExcelBadXLSFileNameCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!CheckExcelFileBadUse(sFileName))
            {
                return;
            }

            nmExcelFile nef = nmef.AddNewExcelFile(sFileName, true, false);
            SetUIByInOutFiles(nmef);
            ViewExcelEditor(false, false, nef);
        }

        /// <summary>
        /// Lists each workbook path and keeps its file ID in the row's Tag, which
        /// GetCurrentExcelFile reads as a uint.
        /// </summary>
        private void UpdateExcelFilesList(nmExcelFiles nmefFiles)
        {
            lvExcelFiles.BeginUpdate();
            lvExcelFiles.Items.Clear();
            for (int i = 0; i < nmefFiles.Count(); i++)
            {
                nmExcelFile nef = nmefFiles.GetExcelFileByIndex(i);
                ListViewItem lvi = lvExcelFiles.Items.Add(nef.PathToFile);
                lvi.Tag = nef.FileID;
            }

            lvExcelFiles.EndUpdate();

            // Settings need at least one workbook; Open and Remove instead depend on the
            // selection.
            pbLoad.Enabled = lvExcelFiles.Items.Count > 0;
        }

        private void lvExcelFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            pbOpen.Enabled = pbRemoveExcelFile.Enabled = lvExcelFiles.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Removes the selected workbook only when none of its parameters is checked in either
        /// list, and only after the host approves the new in.dat and output templates.
        /// </summary>
        private void pbRemoveExcelFile_Click(object sender, EventArgs e)
        {
            if (!nmExcelHelper.CheckExcelInstallation())
            {
                nmMessageBox.Show(this,
                    nmMUISupport.csCheckExcelWaring,
                    nmMUISupport.csCheckExcelCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            uint uiFileID = GetCurrentExcelFile();
            if (uiFileID == 0)
                return;

            nmExcelFiles nmef = GetExcelFiles();
            nmExcelFile nef = nmef.GetExcelFileByID(uiFileID);

            ArrayList nmInactiveParams = new ArrayList();
            // Compares every row with every parameter of the workbook by name and collects the
            // checked matches; a name can appear twice if it occurs in both lists.
            for (int i = 0; i < lvFoundInParams.Items.Count; i++)
                for (int j = 0; j < nef.InParams.Count(); j++)
                {
                    nmExcelParam nmep = nef.InParams.GetParamByIndex(j);
                    if (lvFoundInParams.Items[i].Checked == true && lvFoundInParams.Items[i].Text == nmep.ParamName)
                    {
                        nmInactiveParams.Add(nmep.ParamName);
                    }
                }
            for (int i = 0; i < lvFoundOutParams.Items.Count; i++)
                for (int j = 0; j < nef.OutParams.Count(); j++)
                {
                    nmExcelParam nmep = nef.OutParams.GetParamByIndex(j);
                    if (lvFoundOutParams.Items[i].Checked == true && lvFoundOutParams.Items[i].Text == nmep.ParamName)
                    {
                        nmInactiveParams.Add(nmep.ParamName);
                    }
                }

            if (nmInactiveParams.Count > 0)
            {
                string nmParamsList = "";
                for (int i=0;i<nmInactiveParams.Count;i++)
                {
                    // Joins the names with ", ", for example "A, B, C", with no separator after
                    // the last.
                    nmParamsList += (string)nmInactiveParams[i];
                    if (i+1!=nmInactiveParams.Count)
                    {
                        nmParamsList += ", ";
                    }
                }
                nmMessageBox.Show(this,
                     string.Format(nmMUISupport.csExcelFileRemoveParamWarining, nef.PathToFile, nmParamsList),
                      nmMUISupport.csExcelFileRemoveCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return;
            }

            // The in.dat text the set would have without this file, offered to the host before
            // anything changes.
            string sNewInDat = nmef.GetInDatFiles(uiFileID);
            if (!RaiseBeforeChangeOrRemoveDataFile(_nmdfiIn, sNewInDat))
            {
                return;
            }

            string sNewInOutDat = nmef.GetInOutFile(uiFileID);
            // The same check for the output template; the removal happens only after both checks
            // pass.
            if (!RaiseBeforeChangeOrRemoveDataFile(_nmdfiOut, sNewInOutDat))
            {
                return;
            }
           
            nmef.RemoveExcelFileByID(uiFileID);
            SetUIByInOutFiles(nmef);
            // SetUIByInOutFiles rebuilds the workbook list, so the buttons are refreshed from the
            // new selection.
            pbOpen.Enabled = pbRemoveExcelFile.Enabled = lvExcelFiles.SelectedItems.Count > 0;
        }

        public event EventHandler ProjInfoChanged;
        /// <summary>
        /// Tells listeners the project data changed; raised at the end of SetUIByInOutFiles.
        /// </summary>
        private void FireProjInfoChanged()
        {
            if (ProjInfoChanged != null)
                ProjInfoChanged(this, new EventArgs());
        }

        public event BeforeChangeOrRemoveDataFileEventHandler hBeforeChangeOrRemoveDataFile;

        public bool RaiseBeforeChangeOrRemoveDataFile(nmDataFileInfo nmdfi, string sNewTemplate)
        {
            // Passes the model, the data file and the proposed template; no subscriber means
            // allowed.
            return hBeforeChangeOrRemoveDataFile == null ? true : (bool)MTDelegate.Invoke(hBeforeChangeOrRemoveDataFile, new object[] { _mi, nmdfi, sNewTemplate });
        }

        /// <summary>
        /// Returns the selected workbook's file ID from the row Tag, or 0 when nothing is selected;
        /// callers treat 0 as no selection.
        /// </summary>
        private uint GetCurrentExcelFile()
        {
            if (lvExcelFiles.SelectedItems.Count <= 0)
                return 0;

            if (lvExcelFiles.SelectedItems[0] == null)
                return 0;

            return (uint)lvExcelFiles.SelectedItems[0].Tag;
        }

        private void pbShowExcelParams_Click(object sender, EventArgs e)
        {
            ViewExcelEditor(false);
        }

        /// <summary>
        /// Runs after a check change is final, so the select-all box sees the new state, including
        /// a vetoed change that was reverted.
        /// </summary>
        private void lvFoundInParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableButtonsInGUI();
        }

        private void lvFoundOutParams_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            EnableButtonsOutGUI();
        }

        /// <summary>
        /// User toggles of the select-all box check or uncheck every input row; changes made by
        /// EnableButtonsInGUI are ignored through its flag.
        /// </summary>
        private void cbSelectBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_EnableButtonsInGUI)
                return;
            
            if(cbSelectBox.Checked)
            {
                pbInAddAll_Click(null, null);
            }
            else
            {
                pbInRemoveAll_Click(null, null);
            }
        }

        /// <summary>
        /// True only for non-empty text that differs from the placeholder.
        /// </summary>
        private bool IsFilterReady()
        {
            return tbFilterVal.Text.Length > 0 && tbFilterVal.Text != _sFilterText;
        }

        /// <summary>
        /// Clears the placeholder and switches to normal text style when the box gains focus.
        /// </summary>
        private void tbFilterVal_Enter(object sender, EventArgs e)
        {
            if (tbFilterVal.Text == _sFilterText)
            {
                tbFilterVal.Text = "";
                tbFilterVal.ForeColor = SystemColors.WindowText;
                tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Restores the gray italic placeholder when the box is left empty; the text change
        /// triggers a refill with no filter.
        /// </summary>
        private void tbFilterVal_Leave(object sender, EventArgs e)
        {
            if (tbFilterVal.Text == "" && tbFilterVal.Enabled && !tbFilterVal.Focused)
            {
                tbFilterVal.Text = _sFilterText;
                tbFilterVal.ForeColor = SystemColors.GrayText;
                tbFilterVal.Font = new Font(tbFilterVal.Font, FontStyle.Italic);
            }
        }

        private void lvFoundInParams_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {

            if (e.ColumnIndex != 0)
                return;
            tbFilterVal.Width = lvFoundInParams.Columns[0].Width - cbSelectBox.Width;

        }


        /// <summary>
        /// Output counterpart of cbSelectBox_CheckedChanged, guarded by _EnableButtonsOutGUI.
        /// </summary>
        private void cbSelectBoxOUT_CheckedChanged(object sender, EventArgs e)
        {
            if (_EnableButtonsOutGUI)
                return;

            if (cbSelectBoxOUT.Checked)
            {
                pbOutAddAll_Click(null, null);
            }
            else
            {
                pbOutRemoveAll_Click(null, null);
            }
        }

        /// <summary>
        /// Output counterpart of IsFilterReady, against the same placeholder text.
        /// </summary>
        private bool IsFilterOutReady()
        {
            return tbFilterValOUT.Text.Length > 0 && tbFilterValOUT.Text != _sFilterText;
        }

        /// <summary>
        /// Output counterpart of tbFilterVal_Enter.
        /// </summary>
        private void tbFilterValOUT_Enter(object sender, EventArgs e)
        {
            if (tbFilterValOUT.Text == _sFilterText)
            {
                tbFilterValOUT.Text = "";
                tbFilterValOUT.ForeColor = SystemColors.WindowText;
                tbFilterValOUT.Font = new Font(tbFilterValOUT.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Output counterpart of tbFilterVal_Leave.
        /// </summary>
        private void ttbFilterValOUT_Leave(object sender, EventArgs e)
        {
            if (tbFilterValOUT.Text == "" && tbFilterValOUT.Enabled && !tbFilterValOUT.Focused)
            {
                tbFilterValOUT.Text = _sFilterText;
                tbFilterValOUT.ForeColor = SystemColors.GrayText;
                tbFilterValOUT.Font = new Font(tbFilterValOUT.Font, FontStyle.Italic);
            }
        }

        /// <summary>
        /// Refills both lists, not only the output one.
        /// </summary>
        private void tbFilterValOUT_TextChanged(object sender, EventArgs e)
        {
            FillUI(_mi);
        }

        private void lvFoundOutParams_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {

            if (e.ColumnIndex != 0)
                return;
            tbFilterValOUT.Width = lvFoundOutParams.Columns[0].Width - cbSelectBoxOUT.Width;

        }


        private void pbShowExcelParams_Click_1(object sender, EventArgs e)
        {
            ViewExcelEditor(false);
        }

        /// <summary>
        /// Opens the selected workbook with the program the shell associates with its file type,
        /// after the Excel installation check.
        /// </summary>
        private void pbOpen_Click(object sender, EventArgs e)
        {
            if (!nmExcelHelper.CheckExcelInstallation())
            {
                nmMessageBox.Show(this,
                    nmMUISupport.csCheckExcelWaring,
                    nmMUISupport.csCheckExcelCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            uint uiFileID = GetCurrentExcelFile();
            if (uiFileID == 0)
                return;

            nmExcelFiles nmef = GetExcelFiles();
            nmExcelFile nef = nmef.GetExcelFileByID(uiFileID);

            // UseShellExecute lets a document path, rather than an executable, be started.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(nef.PathToFile) { UseShellExecute = true });
        }

       
    }
}
