namespace nmProjSettings
{
    partial class nmProjectChart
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmProjectChart));
            this.pbZoomMinus = new System.Windows.Forms.Button();
            this.pbZoomPlus = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cmsPopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiLoadProject = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmOpenModel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpdateProject = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCalcModel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmShowLocation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlAutoScroll = new System.Windows.Forms.Panel();
            this.pnlPicture = new nmWinControls.lornetroPanelCtl();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.cmsPopupMenu.SuspendLayout();
            this.pnlAutoScroll.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbZoomMinus
            // 
            this.pbZoomMinus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbZoomMinus.Image = ((System.Drawing.Image)(resources.GetObject("pbZoomMinus.Image")));
            this.pbZoomMinus.Location = new System.Drawing.Point(694, 6);
            this.pbZoomMinus.Name = "pbZoomMinus";
            this.pbZoomMinus.Size = new System.Drawing.Size(27, 30);
            this.pbZoomMinus.TabIndex = 9;
            this.pbZoomMinus.UseVisualStyleBackColor = true;
            this.pbZoomMinus.Click += new System.EventHandler(this.pbZoomMinus_Click);
            // 
            // pbZoomPlus
            // 
            this.pbZoomPlus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbZoomPlus.Image = ((System.Drawing.Image)(resources.GetObject("pbZoomPlus.Image")));
            this.pbZoomPlus.Location = new System.Drawing.Point(727, 6);
            this.pbZoomPlus.Name = "pbZoomPlus";
            this.pbZoomPlus.Size = new System.Drawing.Size(27, 30);
            this.pbZoomPlus.TabIndex = 8;
            this.pbZoomPlus.UseVisualStyleBackColor = true;
            this.pbZoomPlus.Click += new System.EventHandler(this.pbZoomPlus_Click);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmsPopupMenu
            // 
            this.cmsPopupMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.cmsPopupMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLoadProject,
            this.tsmOpenModel,
            this.tsmiUpdateProject,
            this.tsmCalcModel,
            this.tsmSettings,
            this.tsmShowLocation,
            this.tsmDelete});
            this.cmsPopupMenu.Name = "cmsPopupMenu";
            this.cmsPopupMenu.Size = new System.Drawing.Size(251, 172);
            // 
            // tsmiLoadProject
            // 
            this.tsmiLoadProject.Name = "tsmiLoadProject";
            this.tsmiLoadProject.Size = new System.Drawing.Size(250, 24);
            this.tsmiLoadProject.Text = "Загрузить проект";
            this.tsmiLoadProject.Click += new System.EventHandler(this.tsmiLoadProject_Click);
            // 
            // tsmOpenModel
            // 
            this.tsmOpenModel.Name = "tsmOpenModel";
            this.tsmOpenModel.Size = new System.Drawing.Size(250, 24);
            this.tsmOpenModel.Text = "Открыть";
            this.tsmOpenModel.Click += new System.EventHandler(this.tsmOpenModel_Click);
            // 
            // tsmiUpdateProject
            // 
            this.tsmiUpdateProject.Name = "tsmiUpdateProject";
            this.tsmiUpdateProject.Size = new System.Drawing.Size(250, 24);
            this.tsmiUpdateProject.Text = "Обновить проект ";
            this.tsmiUpdateProject.Click += new System.EventHandler(this.tsmiUpdateProject_Click);
            // 
            // tsmCalcModel
            // 
            this.tsmCalcModel.Name = "tsmCalcModel";
            this.tsmCalcModel.Size = new System.Drawing.Size(250, 24);
            this.tsmCalcModel.Text = "Расчет";
            this.tsmCalcModel.Click += new System.EventHandler(this.tsmCalcModel_Click);
            // 
            // tsmSettings
            // 
            this.tsmSettings.Name = "tsmSettings";
            this.tsmSettings.Size = new System.Drawing.Size(250, 24);
            this.tsmSettings.Text = "Свойства модели...";
            this.tsmSettings.Click += new System.EventHandler(this.tsmSettings_Click);
            // 
            // tsmShowLocation
            // 
            this.tsmShowLocation.Name = "tsmShowLocation";
            this.tsmShowLocation.Size = new System.Drawing.Size(250, 24);
            this.tsmShowLocation.Text = "Показать расположение";
            this.tsmShowLocation.Click += new System.EventHandler(this.tsmShowLocation_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(250, 24);
            this.tsmDelete.Text = "Удалить";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // pnlAutoScroll
            // 
            this.pnlAutoScroll.AutoScroll = true;
            this.pnlAutoScroll.Controls.Add(this.pnlPicture);
            this.pnlAutoScroll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlAutoScroll.Location = new System.Drawing.Point(0, 0);
            this.pnlAutoScroll.Name = "pnlAutoScroll";
            this.pnlAutoScroll.Size = new System.Drawing.Size(790, 473);
            this.pnlAutoScroll.TabIndex = 11;
            // 
            // pnlPicture
            // 
            this.pnlPicture.Location = new System.Drawing.Point(0, 0);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(577, 276);
            this.pnlPicture.TabIndex = 0;
            this.pnlPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPicture_Paint);
            this.pnlPicture.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nmProjectChart_MouseClick);
            this.pnlPicture.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlPicture_MouseDoubleClick);
            this.pnlPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nmProjectChart_MouseDown);
            this.pnlPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.nmProjectChart_MouseMove);
            // 
            // nmProjectChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbZoomMinus);
            this.Controls.Add(this.pbZoomPlus);
            this.Controls.Add(this.pnlAutoScroll);
            this.Name = "nmProjectChart";
            this.Size = new System.Drawing.Size(790, 473);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nmProjectChart_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.nmProjectChart_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.nmProjectChart_MouseMove);
            this.cmsPopupMenu.ResumeLayout(false);
            this.pnlAutoScroll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button pbZoomMinus;
        private System.Windows.Forms.Button pbZoomPlus;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip cmsPopupMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmOpenModel;
        private System.Windows.Forms.ToolStripMenuItem tsmCalcModel;
        private System.Windows.Forms.ToolStripMenuItem tsmShowLocation;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        private System.Windows.Forms.Panel pnlAutoScroll;
        private nmWinControls.lornetroPanelCtl pnlPicture;
        private System.Windows.Forms.ToolStripMenuItem tsmSettings;
        private System.Windows.Forms.ToolStripMenuItem tsmiLoadProject;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpdateProject;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
    }
}
