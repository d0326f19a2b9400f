using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using nmMUI;
using nmNetworkTools;
using nmProjInfo;
using nmShared;
using nmSharedConst;
using nmWinControls;

namespace nmProjSettings;

public class nmModelDeployment : UserControl
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmModelDeployment));
        this.pbStartDeploy = new System.Windows.Forms.Button();
        this.pnlBackElem = new System.Windows.Forms.Panel();
        this.pnlCalcStatList = new System.Windows.Forms.Panel();
        this.listView = new System.Windows.Forms.ListView();
        this.chCalcStation = new System.Windows.Forms.ColumnHeader();
        this.cpHostAdress = new System.Windows.Forms.ColumnHeader();
        this.lvCalcStation = new System.Windows.Forms.ListView();
        this.chIp = new System.Windows.Forms.ColumnHeader();
        this.chPort = new System.Windows.Forms.ColumnHeader();
        this.cmsCpuList = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.tsmiAddCPU = new System.Windows.Forms.ToolStripMenuItem();
        this.tsmiRemoveCPU = new System.Windows.Forms.ToolStripMenuItem();
        this.label2 = new System.Windows.Forms.Label();
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.tsbAddFromProject = new System.Windows.Forms.ToolStripButton();
        this.tsbAddFromCommonList = new System.Windows.Forms.ToolStripButton();
        this.tsbRemoveCPUNode = new System.Windows.Forms.ToolStripButton();
        this.panel1 = new System.Windows.Forms.Panel();
        this.splitter1 = new System.Windows.Forms.Splitter();
        this.pnlModelTree = new System.Windows.Forms.Panel();
        this.trvModels = new nmWinControls.nmTreeView();
        this.cmsFileList = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.tsmiAddFolder = new System.Windows.Forms.ToolStripMenuItem();
        this.tsmiAddFile = new System.Windows.Forms.ToolStripMenuItem();
        this.tsmiRemoveFileOrFolder = new System.Windows.Forms.ToolStripMenuItem();
        this.imageListTree = new System.Windows.Forms.ImageList(this.components);
        this.tsMainStrip = new System.Windows.Forms.ToolStrip();
        this.tsbAddFolder = new System.Windows.Forms.ToolStripButton();
        this.tsbAddFile = new System.Windows.Forms.ToolStripButton();
        this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
        this.tsbAddProjectFiles = new System.Windows.Forms.ToolStripComboBox();
        this.tsbRemoveFileOrFolder = new System.Windows.Forms.ToolStripButton();
        this.label1 = new System.Windows.Forms.Label();
        this.imageListRightArrow = new System.Windows.Forms.ImageList(this.components);
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.clmModelsConnects = new AdvancedDataGridView.TreeGridColumn();
        this.panel2 = new System.Windows.Forms.Panel();
        this.pnlBackElem.SuspendLayout();
        this.pnlCalcStatList.SuspendLayout();
        this.cmsCpuList.SuspendLayout();
        this.toolStrip1.SuspendLayout();
        this.panel1.SuspendLayout();
        this.pnlModelTree.SuspendLayout();
        this.cmsFileList.SuspendLayout();
        this.tsMainStrip.SuspendLayout();
        this.panel2.SuspendLayout();
        this.SuspendLayout();
        // 
        // pbStartDeploy
        // 
        this.pbStartDeploy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.pbStartDeploy.AutoSize = true;
        this.pbStartDeploy.Enabled = false;
        this.pbStartDeploy.FlatAppearance.BorderColor = System.Drawing.Color.SteelBlue;
        this.pbStartDeploy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.pbStartDeploy.Image = ((System.Drawing.Image)(resources.GetObject("pbStartDeploy.Image")));
        this.pbStartDeploy.Location = new System.Drawing.Point(8, 342);
        this.pbStartDeploy.Margin = new System.Windows.Forms.Padding(4);
        this.pbStartDeploy.Name = "pbStartDeploy";
        this.pbStartDeploy.Size = new System.Drawing.Size(93, 93);
        this.pbStartDeploy.TabIndex = 0;
        this.pbStartDeploy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
        this.toolTip.SetToolTip(this.pbStartDeploy, "Копировать файлы на удаленные узлы");
        this.pbStartDeploy.UseVisualStyleBackColor = true;
        this.pbStartDeploy.Click += new System.EventHandler(this.pbStartDeploy_Click);
        // 
        // pnlBackElem
        // 
        this.pnlBackElem.Controls.Add(this.pnlCalcStatList);
        this.pnlBackElem.Controls.Add(this.panel1);
        this.pnlBackElem.Controls.Add(this.splitter1);
        this.pnlBackElem.Controls.Add(this.pnlModelTree);
        this.pnlBackElem.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlBackElem.Location = new System.Drawing.Point(0, 0);
        this.pnlBackElem.Margin = new System.Windows.Forms.Padding(4);
        this.pnlBackElem.Name = "pnlBackElem";
        this.pnlBackElem.Size = new System.Drawing.Size(1345, 808);
        this.pnlBackElem.TabIndex = 2;
        // 
        // pnlCalcStatList
        // 
        this.pnlCalcStatList.Controls.Add(this.listView);
        this.pnlCalcStatList.Controls.Add(this.lvCalcStation);
        this.pnlCalcStatList.Controls.Add(this.label2);
        this.pnlCalcStatList.Controls.Add(this.toolStrip1);
        this.pnlCalcStatList.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pnlCalcStatList.Location = new System.Drawing.Point(715, 0);
        this.pnlCalcStatList.Margin = new System.Windows.Forms.Padding(4);
        this.pnlCalcStatList.Name = "pnlCalcStatList";
        this.pnlCalcStatList.Size = new System.Drawing.Size(630, 808);
        this.pnlCalcStatList.TabIndex = 1;
        // 
        // listView
        // 
        this.listView.CheckBoxes = true;
        this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCalcStation,
            this.cpHostAdress});
        this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.listView.HideSelection = false;
        this.listView.Location = new System.Drawing.Point(0, 79);
        this.listView.Name = "listView";
        this.listView.Size = new System.Drawing.Size(630, 729);
        this.listView.TabIndex = 6;
        this.listView.UseCompatibleStateImageBehavior = false;
        this.listView.View = System.Windows.Forms.View.Details;
        this.listView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_ItemChecked);
        // 
        // chCalcStation
        // 
        this.chCalcStation.Text = "Модель/Соединение";
        this.chCalcStation.Width = 295;
        // 
        // cpHostAdress
        // 
        this.cpHostAdress.Text = "IP:Port";
        this.cpHostAdress.Width = 303;
        // 
        // lvCalcStation
        // 
        this.lvCalcStation.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chIp,
            this.chPort});
        this.lvCalcStation.ContextMenuStrip = this.cmsCpuList;
        this.lvCalcStation.FullRowSelect = true;
        this.lvCalcStation.HideSelection = false;
        this.lvCalcStation.Location = new System.Drawing.Point(424, 79);
        this.lvCalcStation.Margin = new System.Windows.Forms.Padding(4);
        this.lvCalcStation.MultiSelect = false;
        this.lvCalcStation.Name = "lvCalcStation";
        this.lvCalcStation.Size = new System.Drawing.Size(179, 641);
        this.lvCalcStation.TabIndex = 3;
        this.lvCalcStation.UseCompatibleStateImageBehavior = false;
        this.lvCalcStation.View = System.Windows.Forms.View.Details;
        this.lvCalcStation.Visible = false;
        this.lvCalcStation.SelectedIndexChanged += new System.EventHandler(this.lvCalcStation_SelectedIndexChanged);
        // 
        // chIp
        // 
        this.chIp.Text = "Host Name(IP)";
        this.chIp.Width = 233;
        // 
        // chPort
        // 
        this.chPort.Text = "Port";
        this.chPort.Width = 97;
        // 
        // cmsCpuList
        // 
        this.cmsCpuList.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.cmsCpuList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddCPU,
            this.tsmiRemoveCPU});
        this.cmsCpuList.Name = "cmsCpuList";
        this.cmsCpuList.Size = new System.Drawing.Size(184, 56);
        this.cmsCpuList.Opening += new System.ComponentModel.CancelEventHandler(this.cmsCpuList_Opening);
        // 
        // tsmiAddCPU
        // 
        this.tsmiAddCPU.Image = ((System.Drawing.Image)(resources.GetObject("tsmiAddCPU.Image")));
        this.tsmiAddCPU.Name = "tsmiAddCPU";
        this.tsmiAddCPU.Size = new System.Drawing.Size(183, 26);
        this.tsmiAddCPU.Text = "Добавить узел";
        this.tsmiAddCPU.Click += new System.EventHandler(this.tsbAddFromCommonList_Click);
        // 
        // tsmiRemoveCPU
        // 
        this.tsmiRemoveCPU.Image = ((System.Drawing.Image)(resources.GetObject("tsmiRemoveCPU.Image")));
        this.tsmiRemoveCPU.Name = "tsmiRemoveCPU";
        this.tsmiRemoveCPU.Size = new System.Drawing.Size(183, 26);
        this.tsmiRemoveCPU.Text = "Удалить ";
        this.tsmiRemoveCPU.Click += new System.EventHandler(this.tsbRemoveCPUNode_Click);
        // 
        // label2
        // 
        this.label2.BackColor = System.Drawing.SystemColors.Info;
        this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.label2.Dock = System.Windows.Forms.DockStyle.Top;
        this.label2.Location = new System.Drawing.Point(0, 0);
        this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(630, 79);
        this.label2.TabIndex = 2;
        this.label2.Text = "Формирование списка вычислительных узлов для размещения на них выбранных файлов/п" +
    "апок.";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // toolStrip1
        // 
        this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddFromProject,
            this.tsbAddFromCommonList,
            this.tsbRemoveCPUNode});
        this.toolStrip1.Location = new System.Drawing.Point(0, 781);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(630, 27);
        this.toolStrip1.TabIndex = 4;
        this.toolStrip1.Text = "toolStrip1";
        this.toolStrip1.Visible = false;
        // 
        // tsbAddFromProject
        // 
        this.tsbAddFromProject.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbAddFromProject.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFromProject.Image")));
        this.tsbAddFromProject.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbAddFromProject.Name = "tsbAddFromProject";
        this.tsbAddFromProject.Size = new System.Drawing.Size(29, 24);
        this.tsbAddFromProject.ToolTipText = "Добавить из настроек проекта";
        this.tsbAddFromProject.Visible = false;
        this.tsbAddFromProject.Click += new System.EventHandler(this.tsbAddFromProject_Click);
        // 
        // tsbAddFromCommonList
        // 
        this.tsbAddFromCommonList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbAddFromCommonList.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFromCommonList.Image")));
        this.tsbAddFromCommonList.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbAddFromCommonList.Name = "tsbAddFromCommonList";
        this.tsbAddFromCommonList.Size = new System.Drawing.Size(29, 24);
        this.tsbAddFromCommonList.Text = "toolStripButton4";
        this.tsbAddFromCommonList.ToolTipText = "Добавить расчетный узел в список узлов, на которые будет произведено копирование";
        this.tsbAddFromCommonList.Click += new System.EventHandler(this.tsbAddFromCommonList_Click);
        // 
        // tsbRemoveCPUNode
        // 
        this.tsbRemoveCPUNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbRemoveCPUNode.Enabled = false;
        this.tsbRemoveCPUNode.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemoveCPUNode.Image")));
        this.tsbRemoveCPUNode.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbRemoveCPUNode.Name = "tsbRemoveCPUNode";
        this.tsbRemoveCPUNode.Size = new System.Drawing.Size(29, 24);
        this.tsbRemoveCPUNode.ToolTipText = "Удалить расчетный узел из списка узлов, на которые будет произведено копирование" +
    "";
        this.tsbRemoveCPUNode.Click += new System.EventHandler(this.tsbRemoveCPUNode_Click);
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.pbStartDeploy);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel1.Location = new System.Drawing.Point(604, 0);
        this.panel1.Margin = new System.Windows.Forms.Padding(4);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(111, 808);
        this.panel1.TabIndex = 5;
        // 
        // splitter1
        // 
        this.splitter1.Location = new System.Drawing.Point(600, 0);
        this.splitter1.Margin = new System.Windows.Forms.Padding(4);
        this.splitter1.Name = "splitter1";
        this.splitter1.Size = new System.Drawing.Size(4, 808);
        this.splitter1.TabIndex = 3;
        this.splitter1.TabStop = false;
        // 
        // pnlModelTree
        // 
        this.pnlModelTree.Controls.Add(this.trvModels);
        this.pnlModelTree.Controls.Add(this.panel2);
        this.pnlModelTree.Controls.Add(this.label1);
        this.pnlModelTree.Dock = System.Windows.Forms.DockStyle.Left;
        this.pnlModelTree.Location = new System.Drawing.Point(0, 0);
        this.pnlModelTree.Margin = new System.Windows.Forms.Padding(4);
        this.pnlModelTree.Name = "pnlModelTree";
        this.pnlModelTree.Size = new System.Drawing.Size(600, 808);
        this.pnlModelTree.TabIndex = 0;
        // 
        // trvModels
        // 
        this.trvModels.ContextMenuStrip = this.cmsFileList;
        this.trvModels.Dock = System.Windows.Forms.DockStyle.Fill;
        this.trvModels.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
        this.trvModels.ImageIndex = 0;
        this.trvModels.ImageList = this.imageListTree;
        this.trvModels.Location = new System.Drawing.Point(0, 110);
        this.trvModels.Margin = new System.Windows.Forms.Padding(4);
        this.trvModels.Name = "trvModels";
        this.trvModels.SelectedImageIndex = 0;
        this.trvModels.Size = new System.Drawing.Size(600, 698);
        this.trvModels.TabIndex = 3;
        this.trvModels.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvModels_AfterSelect);
        this.trvModels.Leave += new System.EventHandler(this.trvModels_Leave);
        this.trvModels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trvModels_MouseDown);
        // 
        // cmsFileList
        // 
        this.cmsFileList.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.cmsFileList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAddFolder,
            this.tsmiAddFile,
            this.tsmiRemoveFileOrFolder});
        this.cmsFileList.Name = "cmsFileList";
        this.cmsFileList.Size = new System.Drawing.Size(194, 82);
        this.cmsFileList.Opening += new System.ComponentModel.CancelEventHandler(this.cmsFileList_Opening);
        // 
        // tsmiAddFolder
        // 
        this.tsmiAddFolder.Image = ((System.Drawing.Image)(resources.GetObject("tsmiAddFolder.Image")));
        this.tsmiAddFolder.Name = "tsmiAddFolder";
        this.tsmiAddFolder.Size = new System.Drawing.Size(193, 26);
        this.tsmiAddFolder.Text = "Добавить папку";
        this.tsmiAddFolder.Click += new System.EventHandler(this.tsbAddFolder_Click);
        // 
        // tsmiAddFile
        // 
        this.tsmiAddFile.Image = ((System.Drawing.Image)(resources.GetObject("tsmiAddFile.Image")));
        this.tsmiAddFile.Name = "tsmiAddFile";
        this.tsmiAddFile.Size = new System.Drawing.Size(193, 26);
        this.tsmiAddFile.Text = "Добавить файл";
        this.tsmiAddFile.Click += new System.EventHandler(this.tsbAddFile_Click);
        // 
        // tsmiRemoveFileOrFolder
        // 
        this.tsmiRemoveFileOrFolder.Image = ((System.Drawing.Image)(resources.GetObject("tsmiRemoveFileOrFolder.Image")));
        this.tsmiRemoveFileOrFolder.Name = "tsmiRemoveFileOrFolder";
        this.tsmiRemoveFileOrFolder.Size = new System.Drawing.Size(193, 26);
        this.tsmiRemoveFileOrFolder.Text = "Удалить";
        this.tsmiRemoveFileOrFolder.Click += new System.EventHandler(this.tsbRemoveFileOrFolder_Click);
        // 
        // imageListTree
        // 
        this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
        this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
        this.imageListTree.Images.SetKeyName(0, "document.ico");
        this.imageListTree.Images.SetKeyName(1, "folderPlus.png");
        this.imageListTree.Images.SetKeyName(2, "link_parametr_normal.ico");
        this.imageListTree.Images.SetKeyName(3, "modul_normal.ico");
        this.imageListTree.Images.SetKeyName(4, "file_transfer_normal.ico");
        this.imageListTree.Images.SetKeyName(5, "open_normal.ico");
        // 
        // tsMainStrip
        // 
        this.tsMainStrip.CanOverflow = false;
        this.tsMainStrip.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tsMainStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
        this.tsMainStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.tsMainStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddFolder,
            this.tsbAddFile,
            this.toolStripLabel1,
            this.tsbAddProjectFiles,
            this.tsbRemoveFileOrFolder});
        this.tsMainStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
        this.tsMainStrip.Location = new System.Drawing.Point(0, 0);
        this.tsMainStrip.Name = "tsMainStrip";
        this.tsMainStrip.Size = new System.Drawing.Size(598, 29);
        this.tsMainStrip.TabIndex = 1;
        this.tsMainStrip.Text = "hi!";
        // 
        // tsbAddFolder
        // 
        this.tsbAddFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbAddFolder.Enabled = false;
        this.tsbAddFolder.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFolder.Image")));
        this.tsbAddFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbAddFolder.Name = "tsbAddFolder";
        this.tsbAddFolder.Size = new System.Drawing.Size(29, 24);
        this.tsbAddFolder.Text = "Добавить папку";
        this.tsbAddFolder.ToolTipText = "Добавить папку в список копируемых";
        this.tsbAddFolder.Click += new System.EventHandler(this.tsbAddFolder_Click);
        // 
        // tsbAddFile
        // 
        this.tsbAddFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbAddFile.Enabled = false;
        this.tsbAddFile.Image = ((System.Drawing.Image)(resources.GetObject("tsbAddFile.Image")));
        this.tsbAddFile.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbAddFile.Name = "tsbAddFile";
        this.tsbAddFile.Size = new System.Drawing.Size(29, 24);
        this.tsbAddFile.Text = "Добавить файл...";
        this.tsbAddFile.ToolTipText = "Добавить файл в список копируемых";
        this.tsbAddFile.Click += new System.EventHandler(this.tsbAddFile_Click);
        // 
        // toolStripLabel1
        // 
        this.toolStripLabel1.Enabled = false;
        this.toolStripLabel1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLabel1.Image")));
        this.toolStripLabel1.Name = "toolStripLabel1";
        this.toolStripLabel1.Size = new System.Drawing.Size(139, 20);
        this.toolStripLabel1.Text = "Файлы проекта:";
        this.toolStripLabel1.Visible = false;
        // 
        // tsbAddProjectFiles
        // 
        this.tsbAddProjectFiles.Enabled = false;
        this.tsbAddProjectFiles.Items.AddRange(new object[] {
            "не размещать",
            "размещать файлы моделей",
            "размещать папки моделей"});
        this.tsbAddProjectFiles.Name = "tsbAddProjectFiles";
        this.tsbAddProjectFiles.Size = new System.Drawing.Size(160, 28);
        this.tsbAddProjectFiles.Visible = false;
        // 
        // tsbRemoveFileOrFolder
        // 
        this.tsbRemoveFileOrFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.tsbRemoveFileOrFolder.Enabled = false;
        this.tsbRemoveFileOrFolder.Image = ((System.Drawing.Image)(resources.GetObject("tsbRemoveFileOrFolder.Image")));
        this.tsbRemoveFileOrFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.tsbRemoveFileOrFolder.Name = "tsbRemoveFileOrFolder";
        this.tsbRemoveFileOrFolder.Size = new System.Drawing.Size(29, 24);
        this.tsbRemoveFileOrFolder.Text = "toolStripButton1";
        this.tsbRemoveFileOrFolder.ToolTipText = "Удалить файл или папку из числа копируемых";
        this.tsbRemoveFileOrFolder.Click += new System.EventHandler(this.tsbRemoveFileOrFolder_Click);
        // 
        // label1
        // 
        this.label1.BackColor = System.Drawing.SystemColors.Info;
        this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.label1.Dock = System.Windows.Forms.DockStyle.Top;
        this.label1.Location = new System.Drawing.Point(0, 0);
        this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(600, 79);
        this.label1.TabIndex = 2;
        this.label1.Text = "Формирование списка файлов/папок для копирования на другие вычислительные узлы (" +
    "при необходимости).";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // imageListRightArrow
        // 
        this.imageListRightArrow.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListRightArrow.ImageStream")));
        this.imageListRightArrow.TransparentColor = System.Drawing.Color.White;
        this.imageListRightArrow.Images.SetKeyName(0, "right_arrow.png");
        this.imageListRightArrow.Images.SetKeyName(1, "right_arrowBW.png");
        // 
        // clmModelsConnects
        // 
        this.clmModelsConnects.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.clmModelsConnects.DefaultNodeImage = null;
        this.clmModelsConnects.HeaderText = "Модели/Соединения";
        this.clmModelsConnects.MinimumWidth = 6;
        this.clmModelsConnects.Name = "clmModelsConnects";
        this.clmModelsConnects.ReadOnly = true;
        this.clmModelsConnects.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
        // 
        // panel2
        // 
        this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.panel2.Controls.Add(this.tsMainStrip);
        this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel2.Location = new System.Drawing.Point(0, 79);
        this.panel2.Name = "panel2";
        this.panel2.Size = new System.Drawing.Size(600, 31);
        this.panel2.TabIndex = 4;
        // 
        // nmModelDeployment
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.pnlBackElem);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "nmModelDeployment";
        this.Size = new System.Drawing.Size(1345, 808);
        this.pnlBackElem.ResumeLayout(false);
        this.pnlCalcStatList.ResumeLayout(false);
        this.pnlCalcStatList.PerformLayout();
        this.cmsCpuList.ResumeLayout(false);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.pnlModelTree.ResumeLayout(false);
        this.cmsFileList.ResumeLayout(false);
        this.tsMainStrip.ResumeLayout(false);
        this.tsMainStrip.PerformLayout();
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Button pbStartDeploy;
    private System.Windows.Forms.Panel pnlBackElem;
    private System.Windows.Forms.Panel pnlModelTree;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolStrip tsMainStrip;
    private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    private System.Windows.Forms.ToolStripButton tsbAddFile;
    private System.Windows.Forms.ToolStripButton tsbAddFolder;
    private System.Windows.Forms.Panel pnlCalcStatList;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ListView lvCalcStation;
    private System.Windows.Forms.ColumnHeader chIp;
    private System.Windows.Forms.ColumnHeader chPort;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton tsbAddFromProject;
    private System.Windows.Forms.ToolStripButton tsbAddFromCommonList;
    private System.Windows.Forms.ToolStripButton tsbRemoveCPUNode;
    private System.Windows.Forms.ImageList imageListTree;
    private System.Windows.Forms.ToolStripComboBox tsbAddProjectFiles;
    private System.Windows.Forms.ToolStripButton tsbRemoveFileOrFolder;
    private System.Windows.Forms.ImageList imageListRightArrow;
    private System.Windows.Forms.ContextMenuStrip cmsFileList;
    private System.Windows.Forms.ToolStripMenuItem tsmiAddFile;
    private System.Windows.Forms.ToolStripMenuItem tsmiAddFolder;
    private System.Windows.Forms.ToolStripMenuItem tsmiRemoveFileOrFolder;
    private System.Windows.Forms.ContextMenuStrip cmsCpuList;
    private System.Windows.Forms.ToolStripMenuItem tsmiAddCPU;
    private System.Windows.Forms.ToolStripMenuItem tsmiRemoveCPU;
    private System.Windows.Forms.Splitter splitter1;
    private System.Windows.Forms.Panel panel1;
    private AdvancedDataGridView.TreeGridColumn clmModelsConnects;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.ListView listView;
    private System.Windows.Forms.ColumnHeader chCalcStation;
    private System.Windows.Forms.ColumnHeader cpHostAdress;
    private nmWinControls.nmTreeView trvModels;
    private System.Windows.Forms.Panel panel2;

    public nmModelDeployment()
    {
        InitializeComponent();
            
        // Локализация для выпадающих списков

        label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_Button_label1_Text;
        tsbAddFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbAddFile_Text;
        tsbAddFile.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbAddFile_ToolTipText;
        tsbAddFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbAddFolder_Text;
        tsbAddFolder.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbAddFolder_ToolTipText;
        tsbRemoveFileOrFolder.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbRemoveFileOrFolder_ToolTipText;

        chIp.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_chIp_Text;
        chPort.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_chPort_Text;
        tsmiAddCPU.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsmiAddCPU_Text;
        tsmiRemoveCPU.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsmiRemoveCPU_Text;

        tsbAddFromCommonList.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbAddFromCommonList_ToolTipText;
        tsbRemoveCPUNode.ToolTipText = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsbRemoveCPUNode_ToolTipText;

        tsmiAddFile.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsmiAddFile_Text;
        tsmiAddFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsmiAddFolder_Text;
        tsmiRemoveFileOrFolder.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_tsmiRemoveCPU_Text;

        label2.Text = nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_label2_Text;
        cpHostAdress.Text = nmMUI.nmMUISupportForm.nmWinControls_nmAgentLocator_chIP_Text;
    }

    private nmProjInfoCls _projInfo = null;
    public void UpdateProjInfo(ref nmProjInfoCls projInfo)
    {
        _projInfo = projInfo;
        FillGUI();
    }

    public void FillGUI()
    {
        FillFileDeployTree();
        FillCalcStationList();
    }

    public void FillCalcStationList()
    {
        listView.Items.Clear();
        listView.Groups.Clear();
        listView.BeginUpdate();
        try
        {
            foreach (nmModelInfo mi in _projInfo.SortModels().Values)
            {
                ListViewGroup lvg = listView.Groups.Add(mi.Name, mi.Name);
                lvg.Tag = mi;
                foreach (lornetroModelProcesses.ConnectionInfo ci in _projInfo.ModelsProcesses.List[(int)mi.ID].Connections.Values)
                {
                    if (ci.Checked == true)
                    {
                        string name = ci.Connection.Name;
                        if (!lornetroConnectionInfoHelper.IsLocalConnection(ci.Connection))
                        {
                            nmDeploymentDestinationInfo nmddi = new nmDeploymentDestinationInfo();
                            nmddi.IP = ci.Connection.IP;
                            nmddi.Port = ci.Connection.Port;
                            nmddi.conn = ci.Connection;
                            ListViewItem lv = new ListViewItem(name, lvg);
                            lv.Tag = nmddi;
                            lv.SubItems.Add(ci.Connection.IP + ":" + ci.Connection.Port.ToString());
                            listView.Items.Add(lv);
                        }
                    }
                }
            }
        }
        finally
        {
            listView.EndUpdate();
        }

        // Проверголяем необходимость доступности кнопки "Начать размещение"
        EnableDeploy();
    }

    public void FillFileDeployTree()
    {
        FillFileDeployTree(null);
    }

    public void FillFileDeployTree(nmDeploymentFile dfSelected)
    {
        trvModels.Nodes.Clear();
        if (_projInfo == null) return;

        trvModels.BeginUpdate();
        TreeNode tvnSelectedNode = null;
        foreach (nmModelInfo mi in _projInfo.SortModels().Values)
        {
            TreeNode nRoot = new TreeNode(mi.Name);
            nRoot.Tag = mi;
            nRoot.SelectedImageIndex = nRoot.ImageIndex = 3;
            trvModels.Nodes.Add(nRoot);

            TreeNode nToOther = nRoot.Nodes.Add(nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_CopyFolder);
            nToOther.Tag = mi;
            nToOther.SelectedImageIndex = nToOther.ImageIndex = 5;
            TreeNode nToOtherFiles = nRoot.Nodes.Add(nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_CopyFiles);
            nToOtherFiles.Tag = mi;
            nToOtherFiles.SelectedImageIndex = nToOtherFiles.ImageIndex = 4;

            int nDedploymentFolders = 0;
            int nDedploymentFiles = 0;


            Font fontTreeDefaultiFont = (nToOther.TreeView != null)
                ? nToOther.TreeView.Font
                : new Font("Segoe UI", 8.25f);
            for (int i = 0; i < mi.ModelDeploymentInfo.DedploymentFiles.Count; i++)
            {
                nmDeploymentFile df = mi.ModelDeploymentInfo.DedploymentFiles[i];
                if (df.FileType == nmFileDeploymentType.fdtSpesifiedFile)
                {
                    nDedploymentFiles++;
                    TreeNode nOtherNodeFiles = nToOtherFiles.Nodes.Add(df.FileSrcPath);
                    nOtherNodeFiles.Tag = mi;
                    nOtherNodeFiles.ImageIndex = nOtherNodeFiles.SelectedImageIndex = 0;
                    nOtherNodeFiles.NodeFont = new Font(fontTreeDefaultiFont, FontStyle.Italic);
                    nToOtherFiles.ForeColor = System.Drawing.Color.Black;
                    if (dfSelected != null && dfSelected == df)
                    {
                        tvnSelectedNode = nOtherNodeFiles;
                    }
                }

                if (nmFileDeploymentType.fdtFolder == df.FileType)
                {
                    nDedploymentFolders++;
                    TreeNode nOtherNodeFolders = nToOther.Nodes.Add(df.FileSrcPath);
                    nOtherNodeFolders.Tag = mi;
                    nOtherNodeFolders.ImageIndex = nOtherNodeFolders.SelectedImageIndex = 1;
                    nOtherNodeFolders.NodeFont = new Font(fontTreeDefaultiFont, FontStyle.Italic);
                    nToOther.ForeColor = System.Drawing.Color.Black;
                    if (dfSelected != null && dfSelected == df)
                    {
                        tvnSelectedNode = nOtherNodeFolders;
                    }
                }
            }

            if (0 == nDedploymentFiles)
            {
                TreeNode nOtherNode = nToOtherFiles.Nodes.Add(nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_NotSet);
                nOtherNode.Tag = mi;
                nOtherNode.ImageIndex = nOtherNode.SelectedImageIndex = 0;
                nToOtherFiles.ForeColor = nOtherNode.ForeColor = System.Drawing.Color.Gray;
            }

            if (0 == nDedploymentFolders)
            {
                TreeNode nOtherNode = nToOther.Nodes.Add(nmMUI.nmMUISupportForm.nmProjSettings_nmModelDeployment_NotSet);
                nOtherNode.Tag = mi;
                nOtherNode.ImageIndex = nOtherNode.SelectedImageIndex = 1;
                nToOther.ForeColor = nOtherNode.ForeColor = System.Drawing.Color.Gray;
            }
            if ( 0 == nDedploymentFolders  && 0 == nDedploymentFiles)
            {
                nRoot.ForeColor = System.Drawing.Color.Gray;
            }
            nRoot.NodeFont = new Font("Segoe UI", 8.25f, FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        }
        trvModels.ExpandAll();
        if (tvnSelectedNode != null)
        {
            trvModels.SelectedNode = tvnSelectedNode;
        }
        trvModels.EndUpdate();

        // Проверголяем необходимость доступности кнопки "Начать размещение"
        EnableDeploy();
    }

    private void FillCalcStationList2()
    {
        if (_projInfo == null) return;
        if (_projInfo._DeploymentDestinations == null) return;

        lvCalcStation.BeginUpdate();
        lvCalcStation.Items.Clear();
        for (int i = 0; i < _projInfo._DeploymentDestinations.Count; i++)
        {
            nmDeploymentDestinationInfo ddi = _projInfo._DeploymentDestinations[i];
            ListViewItem lvi = new ListViewItem(ddi.IP);
            lvi.SubItems.Add(ddi.Port.ToString());
            lvCalcStation.Items.Add(lvi);
        }
        lvCalcStation.EndUpdate();

        // Проверголяем необходимость доступности кнопки "Начать размещение"
        EnableDeploy();
    }

    private void tsbAddManual_Click(object sender, EventArgs e)
    {
    }

    private void tsbAddFromCommonList_Click(object sender, EventArgs e)
    {
        dlgChekedAgentLocator f = new dlgChekedAgentLocator();
        if (f.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        for (int j = 0; j < f.SelectedIPs.Count; j++)
        {
            string ipAndPort = f.SelectedIPs[j];
            int index = ipAndPort.IndexOf(':');
            if (-1 == index) return;
            nmDeploymentDestinationInfo curDepInfo = new nmDeploymentDestinationInfo();
            curDepInfo.IP = ipAndPort.Substring(0, index);
            string sPortNum = ipAndPort.Substring(index + 1);

            try
            {
                curDepInfo.Port = Convert.ToInt32(sPortNum);
            }
            catch
            {
                continue;
            }

            int ind = _projInfo._DeploymentDestinations.FindIndex(new Predicate<nmDeploymentDestinationInfo>(delegate(nmDeploymentDestinationInfo ddi)
            {
                return ((ddi.IP == curDepInfo.IP) && (ddi.Port == curDepInfo.Port));
            })
            );

            if (-1 == ind)
            {
                _projInfo._DeploymentDestinations.Add(curDepInfo);
            }
        }
        FillCalcStationList();
    }

    private void tsbAddFromProject_Click(object sender, EventArgs e)
    {

    }

    private void tsbAddFile_Click(object sender, EventArgs e)
    {
        nmModelInfo mi = (nmModelInfo)trvModels.SelectedNode.Tag;
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.Multiselect = true;
        ofd.FileName = Path.GetDirectoryName(mi.LocalPath);
        ofd.Title = "Укажите копируемый файл";

        if (DialogResult.Cancel == ofd.ShowDialog())
        {
            return;
        }

            
        nmDeploymentFile newAddedDf = null;
        foreach (string str in ofd.FileNames)
        {
            if (IsUniqueDepFile(mi, str))
            {
                nmDeploymentFile df = new nmDeploymentFile();
                df.FileType = nmFileDeploymentType.fdtSpesifiedFile;
                df.FileSrcPath = str;
                mi.ModelDeploymentInfo.DedploymentFiles.Add(df);
                newAddedDf = df;
            }
        }
        FillFileDeployTree(newAddedDf);
    }

    private void trvModels_AfterSelect(object sender, TreeViewEventArgs e)
    {
        if (e.Node == null || e.Node.Tag == null)
        {
            tsbAddFile.Enabled = tsbAddFolder.Enabled = tsbAddProjectFiles.Enabled = toolStripLabel1.Enabled = tsbRemoveFileOrFolder.Enabled = false;
            return;
        }

        toolStripLabel1.Enabled = tsbAddProjectFiles.Enabled = tsbAddFile.Enabled = tsbAddFolder.Enabled = true;

        nmModelInfo mi = (nmModelInfo)trvModels.SelectedNode.Tag;
        string sFileName = trvModels.SelectedNode.Text;
        if (IsUniqueDepFile(mi, sFileName))
        {
            tsbRemoveFileOrFolder.Enabled = false;
        }
        else
        {
            tsbRemoveFileOrFolder.Enabled = true;
        }
    }

    private void trvModels_Leave(object sender, EventArgs e)
    {

        tsbAddFile.Enabled = tsbAddFolder.Enabled = tsbAddProjectFiles.Enabled = toolStripLabel1.Enabled = tsbRemoveFileOrFolder.Enabled = false;
    }

    private void trvModels_MouseDown(object sender, MouseEventArgs e)
    {
        TreeNode tn = trvModels.GetNodeAt(e.X, e.Y);
        bool bSameNode = (trvModels.SelectedNode == tn) || (tn == null);
        trvModels.SelectedNode = tn;
        if (bSameNode)
        {
            TreeViewEventArgs te = new TreeViewEventArgs(tn);
            trvModels_AfterSelect(trvModels, te);
        }
    }

    private static bool _tsbAddFolder_Click_called = false;
    private void tsbAddFolder_Click(object sender, EventArgs e)
    {
        if (_tsbAddFolder_Click_called == true)
        {
            // если на данный момент еще выполняется предыдущий вызов функции, 
            // то нового вызова не производим
            return;
        }
        _tsbAddFolder_Click_called = true;
        try
        {
            nmModelInfo mi = (nmModelInfo)trvModels.SelectedNode.Tag;
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = Path.GetDirectoryName(mi.LocalPath);
            fbd.Description = "Укажите копируемую папку ";
            if (DialogResult.Cancel == fbd.ShowDialog())
            {
                return;
            }
            if (IsUniqueDepFile(mi, fbd.SelectedPath) == false)
            {
                return;
            }

            nmDeploymentFile df = new nmDeploymentFile();
            df.FileType = nmFileDeploymentType.fdtFolder;
            df.FileSrcPath = fbd.SelectedPath + '\\';
            mi.ModelDeploymentInfo.DedploymentFiles.Add(df);
            FillFileDeployTree(df);
        }
        finally
        {
            _tsbAddFolder_Click_called = false;
        }
    }

    private bool IsUniqueDepFile(nmModelInfo mi, string sFileName)
    {
        for (int i = 0; i < mi.ModelDeploymentInfo.DedploymentFiles.Count; i++)
        {
            if (mi.ModelDeploymentInfo.DedploymentFiles[i].FileSrcPath == sFileName)
            {
                return false;
            }
        }
        return true;
    }

    private nmDeploymentDestinationInfo[] GetDepDestByGroupName(string group_name)
    {
        if (listView.InvokeRequired)
            return (nmDeploymentDestinationInfo[])listView.Invoke(new Func<string, nmDeploymentDestinationInfo[]>(GetDepDestByGroupName), group_name);
        List<nmDeploymentDestinationInfo> li = new List<nmDeploymentDestinationInfo>();
        foreach (ListViewItem lv in listView.CheckedItems)
        {
            if (string.Compare(lv.Group.Name, group_name) == 0)
                li.Add((nmDeploymentDestinationInfo)lv.Tag);
        }

        return li.ToArray();
    }

    protected void StartCalcThreadFunc()
    {

        COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();

        nmNtwrkClient nClnt = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmModelDeploymentID, "ModelDeployment");
        nClnt.LogIsLocked = false;
        nClnt.AfterH2HItemCopy += new AfterH2HItemCopyHandler(nClnt_AfterH2HItemCopy);
        nClnt.OnNetworkError += new OnNetworkErrorEventHandler(nClnt_OnNetworkError);

        nmCalcService.Start();
        try
        {
            // Узнаем количество файлов
            int nTotalFiles = 0;
            int nCurrentFilesCopied;
            foreach (nmModelInfo mi in _projInfo.Models)
            {
                string slName = mi.CreateDeployTask();
                if (string.IsNullOrEmpty(slName)) continue;
                nmDeploymentDestinationInfo[] destArr = GetDepDestByGroupName(mi.Name);
                if ((destArr == null || destArr.Count() == 0) && !string.IsNullOrEmpty(slName))
                {
                    // Не нашли место назначения, но если избранны файлы для размещения, то нужно выдать сообщение об ошибке
                    break;
                }
                for (int i = 0; i < destArr.Count(); i++)
                {
                    nTotalFiles++; // может быть, что nTotalFiles увеличивается несколько раз для одного файла
                }
            }
            nCurrentFilesCopied = 0;
            _Dlg.SetProgress(nCurrentFilesCopied, nTotalFiles);

            foreach (nmModelInfo mi in _projInfo.Models)
            {
                string slName = mi.CreateDeployTask();
                if (string.IsNullOrEmpty(slName)) continue;
                nmDeploymentDestinationInfo[] destArr = GetDepDestByGroupName(mi.Name);

                if (destArr == null || destArr.Count() == 0)
                {
                    if (!string.IsNullOrEmpty(slName))
                    {
                        nmMessageBox.ShowError(this, "Для модели " + mi.Name + " настроено задание на размещение, но не указано куда произвести размещение(целевые узлы). Отмена размещения.");
                        return;
                    }
                }


                for (int dest_count = 0; dest_count < destArr.Count(); dest_count++)
                {
                    if (_bContinueDelpoyment == false)
                    {
                        // Была нажата кнопка "Отмена"
                        return;
                    }

                    if (nClnt.LastErrorInfo.ErrCode != 0)
                    {
                        return;
                    }

                    IConnectionInfo remote_conn = lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID);
                    lornetroTCPConnectionInfo nci_remote = (lornetroTCPConnectionInfo)remote_conn;
                    nmDeploymentDestinationInfo nmddi = destArr[dest_count];
                    _Dlg.CPUNodeFrom("localhost:3425");
                    _Dlg.CPUNodeTo(nmddi.IP + ":" + nmddi.Port.ToString());
                    nClnt_AfterH2HItemCopy("Создание сессии: " + nmddi.IP + ":" + nmddi.Port.ToString() + " ...");
                    int cp_started = 0, cp_succ = 0;
                    bool bRes = nClnt.SyncH2HBathCopy((int)mi.ID, remote_conn, nmddi.IP, (ushort)nmddi.Port, slName, cp_started, cp_succ);
                    if (bRes == false) return;
                    nCurrentFilesCopied++;
                    _Dlg.SetProgress(nCurrentFilesCopied, nTotalFiles);
                }
            }
        }
        catch (Exception ex)
        {
            nmMessageBox.ShowError(this, ex.Message);
        }
        finally
        {
            if (nClnt != null)
            {
                nClnt.ShutdownAllServers(false);
                nClnt.AfterH2HItemCopy -= new AfterH2HItemCopyHandler(nClnt_AfterH2HItemCopy);
                nClnt.Dispose();
            }
            nmCalcService.Stop();

            BeginInvoke(new MethodInvoker(delegate { _Dlg.DialogResult = DialogResult.OK; }));
        }
    }

    private int nClnt_OnNetworkError(object sender, int iModelID, int iErrNum, string sErrStr)
    {
        nmMessageBox.ShowError(nmLibErrCodesHelper.getNetwLibErrMsgByCodes(this, (nmNetworkLibErrCodes)iErrNum, sErrStr, null));
        _bContinueDelpoyment = false;
        return 0;
    }

    private bool nClnt_AfterH2HItemCopy(string sCopiedItemName)
    {
        _Dlg.AddLogMessage(sCopiedItemName);
        return _bContinueDelpoyment;
    }

    private frmDelpoyWait _Dlg = new frmDelpoyWait();
    private bool _bContinueDelpoyment = true;


    private void pbStartDeploy_Click(object sender, EventArgs e)
    {
        _bContinueDelpoyment = true;

        Thread calcRun = new Thread(new ThreadStart(StartCalcThreadFunc));
        calcRun.Name = "Deployment thread";
        calcRun.Start();

        if (DialogResult.Cancel == _Dlg.ShowDialog(this))
        {
            _bContinueDelpoyment = false;
            // Была нажата кнопка "Отмена"
            return;
        }
    }


    private void tsbRemoveFileOrFolder_Click(object sender, EventArgs e)
    {
        nmModelInfo mi = (nmModelInfo)trvModels.SelectedNode.Tag;
        string sFileName = trvModels.SelectedNode.Text;
        for (int i = 0; i < mi.ModelDeploymentInfo.DedploymentFiles.Count; i++)
        {
            if (mi.ModelDeploymentInfo.DedploymentFiles[i].FileSrcPath == sFileName)
            {
                mi.ModelDeploymentInfo.DedploymentFiles.RemoveAt(i);
                break;
            }
        }
        FillFileDeployTree();
        trvModels.SelectedNode = trvModels.Nodes[0];
    }

    private void lvCalcStation_SelectedIndexChanged(object sender, EventArgs e)
    {
        tsbRemoveCPUNode.Enabled = (lvCalcStation.SelectedItems.Count > 0);
    }

    private void tsbRemoveCPUNode_Click(object sender, EventArgs e)
    {
        if (_projInfo == null) return;
        if (_projInfo._DeploymentDestinations == null) return;

        ListViewItem lvi = lvCalcStation.SelectedItems[0];
        for (int i = 0; i < _projInfo._DeploymentDestinations.Count; i++)
        {
            nmDeploymentDestinationInfo ddi = _projInfo._DeploymentDestinations[i];
            if ((lvi.Text == ddi.IP) && (lvi.SubItems[1].Text == ddi.Port.ToString()))
            {
                _projInfo._DeploymentDestinations.RemoveAt(i);
                break;
            }
        }

        // Заново "нарисовали" список
        FillCalcStationList();
        tsbRemoveCPUNode.Enabled = false;
    }

    private void EnableDeploy()
    {
        pbStartDeploy.Enabled = false;
        if (_projInfo == null) return;
        if (_projInfo._DeploymentDestinations == null) return;


        // Проверка, если хотя бы у одной модели добавлены файлы для размещения, то включаем кнопку "Начать размещение"
        bool bFilesToDeploy = false;
        if (listView.CheckedItems.Count == 0) return;
        foreach (nmModelInfo mi in _projInfo.Models)
        {
            if (mi.ModelDeploymentInfo.DedploymentFiles.Count > 0)
            {
                // У одной из моделей добавлены файлы для копирования
                bFilesToDeploy = true;
                break;
            }
        }
        if (bFilesToDeploy == false) return;
        pbStartDeploy.Enabled = true;
    }

    private void cmsFileList_Opening(object sender, CancelEventArgs e)
    {
        tsmiAddFile.Enabled = tsbAddFile.Enabled;
        tsmiAddFolder.Enabled = tsbAddFolder.Enabled;
        tsmiRemoveFileOrFolder.Enabled = tsbRemoveFileOrFolder.Enabled;
    }

    private void cmsCpuList_Opening(object sender, CancelEventArgs e)
    {
        tsmiRemoveCPU.Enabled = tsbRemoveCPUNode.Enabled;
    }

    private void listView_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
        EnableDeploy();
    }

    private void tsbAddFolderRecursive_Click(object sender, EventArgs e)
    {
        if (_tsbAddFolder_Click_called == true)
        {
            // если на данный момент еще выполняется предыдущий вызов функции, 
            // то нового вызова не производим
            return;
        }
        _tsbAddFolder_Click_called = true;
        try
        {
            nmModelInfo mi = (nmModelInfo)trvModels.SelectedNode.Tag;
            if (false == lornetroConnectionInfoHelper.IsLocalConnection(lornetroConnectionInfoHelper.LoadConnection(mi.connectionSettingsUID)))
            {
                nmMessageBox.ShowError(this, "Данная функция поддерживается только для моделей, установленных локально");
                return;
            }
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = Path.GetDirectoryName(mi.LocalPath);
            fbd.Description = "Укажите корневую папку";
            if (DialogResult.Cancel == fbd.ShowDialog())
            {
                return;
            }

            foreach (string sSubDirFullPath in (new List<string>(Directory.GetDirectories(fbd.SelectedPath, "*", SearchOption.AllDirectories))))
            {
                nmDeploymentFile df = new nmDeploymentFile();
                df.FileType = nmFileDeploymentType.fdtFolder;
                df.FileSrcPath = sSubDirFullPath + '\\';
                mi.ModelDeploymentInfo.DedploymentFiles.Add(df);
                FillFileDeployTree(df);
            }
            {
                nmDeploymentFile df = new nmDeploymentFile();
                df.FileType = nmFileDeploymentType.fdtFolder;
                df.FileSrcPath = fbd.SelectedPath + '\\';
                mi.ModelDeploymentInfo.DedploymentFiles.Add(df);
                FillFileDeployTree(df);
            }
        }
        finally
        {
            _tsbAddFolder_Click_called = false;
        }
    }
}
