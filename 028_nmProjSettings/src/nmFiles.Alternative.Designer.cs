using System.ComponentModel;
using System.Windows.Forms;

namespace nmProjSettings;

public partial class nmFiles
{
    private IContainer components = null;
    private ListView lvFiles;
    private ColumnHeader chType;
    private ColumnHeader chFileProjectName;
    private ColumnHeader chFilePath;
    private ColumnHeader chDesc;
    private Label label1;
    private ColumnHeader chFileName;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem tsShowFolder;
    private ToolStripMenuItem tsProperties;
    private ImageList imageList;
    private System.Collections.Generic.HashSet<uint> _file_transfer_src = new System.Collections.Generic.HashSet<uint>();//список для хранения id файла, причастных к трансферу данных

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.lvFiles = new System.Windows.Forms.ListView();
        this.chType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.chFileProjectName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.chFileName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.chFilePath = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.chDesc = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
        this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.tsShowFolder = new System.Windows.Forms.ToolStripMenuItem();
        this.tsProperties = new System.Windows.Forms.ToolStripMenuItem();
        this.label1 = new System.Windows.Forms.Label();
        this.imageList = new System.Windows.Forms.ImageList(this.components);
        this.contextMenuStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // lvFiles
        // 
        this.lvFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chType,
            this.chFileProjectName,
            this.chFileName,
            this.chFilePath,
            this.chDesc});
        this.lvFiles.ContextMenuStrip = this.contextMenuStrip;
        this.lvFiles.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lvFiles.FullRowSelect = true;
        this.lvFiles.GridLines = true;
        this.lvFiles.HideSelection = false;
        this.lvFiles.Location = new System.Drawing.Point(0, 37);
        this.lvFiles.Name = "lvFiles";
        this.lvFiles.Size = new System.Drawing.Size(1541, 816);
        this.lvFiles.TabIndex = 0;
        this.lvFiles.UseCompatibleStateImageBehavior = false;
        this.lvFiles.View = System.Windows.Forms.View.Details;
        // 
        // chType
        // 
        this.chType.Text = "Тип";
        this.chType.Width = 174;
        // 
        // chFileProjectName
        // 
        this.chFileProjectName.Text = "Имя в проекте";
        this.chFileProjectName.Width = 168;
        // 
        // chFileName
        // 
        this.chFileName.Text = "Имя файла";
        this.chFileName.Width = 171;
        // 
        // chFilePath
        // 
        this.chFilePath.Text = "Путь";
        this.chFilePath.Width = 506;
        // 
        // chDesc
        // 
        this.chDesc.Text = "Комментарий";
        this.chDesc.Width = 498;
        // 
        // contextMenuStrip
        // 
        this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
        this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsShowFolder,
            this.tsProperties});
        this.contextMenuStrip.Name = "contextMenuStrip";
        this.contextMenuStrip.Size = new System.Drawing.Size(209, 52);
        // 
        // tsShowFolder
        // 
        this.tsShowFolder.Name = "tsShowFolder";
        this.tsShowFolder.Size = new System.Drawing.Size(208, 24);
        this.tsShowFolder.Text = "Показать в папке...";
        this.tsShowFolder.Click += new System.EventHandler(this.tsShowFolder_Click);
        // 
        // tsProperties
        // 
        this.tsProperties.Name = "tsProperties";
        this.tsProperties.Size = new System.Drawing.Size(208, 24);
        this.tsProperties.Text = "Свойства...";
        this.tsProperties.Visible = false;
        // 
        // label1
        // 
        this.label1.Dock = System.Windows.Forms.DockStyle.Top;
        this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
        this.label1.Location = new System.Drawing.Point(0, 0);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(1541, 37);
        this.label1.TabIndex = 1;
        this.label1.Text = "Сводная информация по файлам проекта";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // imageList
        // 
        this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
        this.imageList.ImageSize = new System.Drawing.Size(16, 16);
        this.imageList.TransparentColor = System.Drawing.Color.Transparent;
        // 
        // nmFiles
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.lvFiles);
        this.Controls.Add(this.label1);
        this.Name = "nmFiles";
        this.Size = new System.Drawing.Size(1541, 853);
        this.contextMenuStrip.ResumeLayout(false);
        this.ResumeLayout(false);

    }
}
