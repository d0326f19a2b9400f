namespace nmStatus
{
    partial class nmVisualLog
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmVisualLog));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbClose = new System.Windows.Forms.ToolStripButton();
            this.tslSource = new System.Windows.Forms.ToolStripLabel();
            this.tsbSourceThread = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tscbSourceModel = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tslFilter = new System.Windows.Forms.ToolStripLabel();
            this.tsbMainLog = new System.Windows.Forms.ToolStripButton();
            this.tsbStdOut = new System.Windows.Forms.ToolStripButton();
            this.tsbStdError = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbEnsureVisible = new System.Windows.Forms.ToolStripButton();
            this.tsbSaveLog = new System.Windows.Forms.ToolStripButton();
            this.lvLogRecords = new nmWinControls.nmListView();
            this.chCategory = new System.Windows.Forms.ColumnHeader();
            this.chSource = new System.Windows.Forms.ColumnHeader();
            this.chDateTime = new System.Windows.Forms.ColumnHeader();
            this.chType = new System.Windows.Forms.ColumnHeader();
            this.chMessage = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbClose,
            this.tslSource,
            this.tsbSourceThread,
            this.toolStripLabel1,
            this.tscbSourceModel,
            this.toolStripSeparator1,
            this.tslFilter,
            this.tsbMainLog,
            this.tsbStdOut,
            this.tsbStdError,
            this.toolStripButton1,
            this.tsbEnsureVisible,
            this.tsbSaveLog});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(1340, 25);
            this.tsMain.TabIndex = 0;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsbClose
            // 
            this.tsbClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbClose.Image = ((System.Drawing.Image)(resources.GetObject("tsbClose.Image")));
            this.tsbClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbClose.Name = "tsbClose";
            this.tsbClose.Size = new System.Drawing.Size(23, 22);
            this.tsbClose.ToolTipText = "Закрыть лог";
            this.tsbClose.Click += new System.EventHandler(this.tsbClose_Click);
            // 
            // tslSource
            // 
            this.tslSource.Name = "tslSource";
            this.tslSource.RightToLeftAutoMirrorImage = true;
            this.tslSource.Size = new System.Drawing.Size(44, 22);
            this.tslSource.Text = "Поток:";
            // 
            // tsbSourceThread
            // 
            this.tsbSourceThread.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tsbSourceThread.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.tsbSourceThread.Name = "tsbSourceThread";
            this.tsbSourceThread.Size = new System.Drawing.Size(150, 25);
            this.tsbSourceThread.SelectedIndexChanged += new System.EventHandler(this.tsbSourceThread_SelectedIndexChanged);
            this.tsbSourceThread.Click += new System.EventHandler(this.tsbSourceThread_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.RightToLeftAutoMirrorImage = true;
            this.toolStripLabel1.Size = new System.Drawing.Size(51, 22);
            this.toolStripLabel1.Text = "модель:";
            // 
            // tscbSourceModel
            // 
            this.tscbSourceModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tscbSourceModel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.tscbSourceModel.Name = "tscbSourceModel";
            this.tscbSourceModel.Size = new System.Drawing.Size(121, 25);
            this.tscbSourceModel.SelectedIndexChanged += new System.EventHandler(this.tscbSourceModel_SelectedIndexChanged);
            this.tscbSourceModel.Click += new System.EventHandler(this.tscbSourceModel_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tslFilter
            // 
            this.tslFilter.Name = "tslFilter";
            this.tslFilter.Size = new System.Drawing.Size(128, 22);
            this.tslFilter.Text = "Фильтр по журналам:";
            // 
            // tsbMainLog
            // 
            this.tsbMainLog.Checked = true;
            this.tsbMainLog.CheckOnClick = true;
            this.tsbMainLog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbMainLog.Image = ((System.Drawing.Image)(resources.GetObject("tsbMainLog.Image")));
            this.tsbMainLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMainLog.Name = "tsbMainLog";
            this.tsbMainLog.Size = new System.Drawing.Size(74, 22);
            this.tsbMainLog.Text = "события";
            this.tsbMainLog.CheckedChanged += new System.EventHandler(this.tsbMainLog_CheckedChanged);
            // 
            // tsbStdOut
            // 
            this.tsbStdOut.Checked = true;
            this.tsbStdOut.CheckOnClick = true;
            this.tsbStdOut.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbStdOut.Image = ((System.Drawing.Image)(resources.GetObject("tsbStdOut.Image")));
            this.tsbStdOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStdOut.Name = "tsbStdOut";
            this.tsbStdOut.Size = new System.Drawing.Size(61, 22);
            this.tsbStdOut.Text = "stdout";
            this.tsbStdOut.CheckedChanged += new System.EventHandler(this.tsbStdOut_CheckedChanged);
            // 
            // tsbStdError
            // 
            this.tsbStdError.Checked = true;
            this.tsbStdError.CheckOnClick = true;
            this.tsbStdError.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbStdError.Image = ((System.Drawing.Image)(resources.GetObject("tsbStdError.Image")));
            this.tsbStdError.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStdError.Name = "tsbStdError";
            this.tsbStdError.Size = new System.Drawing.Size(68, 22);
            this.tsbStdError.Text = "stderror";
            this.tsbStdError.CheckedChanged += new System.EventHandler(this.tsbStdError_CheckedChanged);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbEnsureVisible
            // 
            this.tsbEnsureVisible.Checked = true;
            this.tsbEnsureVisible.CheckOnClick = true;
            this.tsbEnsureVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbEnsureVisible.Image = ((System.Drawing.Image)(resources.GetObject("tsbEnsureVisible.Image")));
            this.tsbEnsureVisible.ImageTransparentColor = System.Drawing.Color.Black;
            this.tsbEnsureVisible.Name = "tsbEnsureVisible";
            this.tsbEnsureVisible.Size = new System.Drawing.Size(107, 22);
            this.tsbEnsureVisible.Text = "Перематывать";
            this.tsbEnsureVisible.ToolTipText = "Перематывать на новую запись ";
            // 
            // tsbSaveLog
            // 
            this.tsbSaveLog.Enabled = false;
            this.tsbSaveLog.Image = ((System.Drawing.Image)(resources.GetObject("tsbSaveLog.Image")));
            this.tsbSaveLog.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveLog.Name = "tsbSaveLog";
            this.tsbSaveLog.Size = new System.Drawing.Size(116, 22);
            this.tsbSaveLog.Text = "Сохранить лог...";
            this.tsbSaveLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tsbSaveLog.Click += new System.EventHandler(this.tsbSaveLog_Click);
            // 
            // lvLogRecords
            // 
            this.lvLogRecords.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chCategory,
            this.chSource,
            this.chDateTime,
            this.chType,
            this.chMessage});
            this.lvLogRecords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLogRecords.ForeColor = System.Drawing.Color.Coral;
            this.lvLogRecords.GridLines = true;
            this.lvLogRecords.Location = new System.Drawing.Point(0, 25);
            this.lvLogRecords.Name = "lvLogRecords";
            this.lvLogRecords.Size = new System.Drawing.Size(1340, 331);
            this.lvLogRecords.StateImageList = this.imageList;
            this.lvLogRecords.TabIndex = 1;
            this.lvLogRecords.UseCompatibleStateImageBehavior = false;
            this.lvLogRecords.View = System.Windows.Forms.View.Details;
            this.lvLogRecords.VirtualMode = true;
            this.lvLogRecords.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.lvLogRecords_RetrieveVirtualItem);
            // 
            // chCategory
            // 
            this.chCategory.Text = "Категория";
            this.chCategory.Width = 165;
            // 
            // chSource
            // 
            this.chSource.Text = "Источник";
            this.chSource.Width = 221;
            // 
            // chDateTime
            // 
            this.chDateTime.Text = "Дата и время";
            this.chDateTime.Width = 117;
            // 
            // chType
            // 
            this.chType.Text = "Журнал";
            this.chType.Width = 86;
            // 
            // chMessage
            // 
            this.chMessage.Text = "Сообщение";
            this.chMessage.Width = 965;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "Information.bmp");
            this.imageList.Images.SetKeyName(1, "Serious.bmp");
            this.imageList.Images.SetKeyName(2, "Warning.bmp");
            this.imageList.Images.SetKeyName(3, "Critical.bmp");
            this.imageList.Images.SetKeyName(4, "Stop.bmp");
            // 
            // nmVisualLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvLogRecords);
            this.Controls.Add(this.tsMain);
            this.DoubleBuffered = true;
            this.Name = "nmVisualLog";
            this.Size = new System.Drawing.Size(1340, 356);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsbClose;
        private System.Windows.Forms.ToolStripLabel tslSource;
        private System.Windows.Forms.ToolStripComboBox tscbSourceModel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripLabel tslFilter;
        private System.Windows.Forms.ToolStripButton tsbMainLog;
        private System.Windows.Forms.ToolStripButton tsbStdOut;
        private System.Windows.Forms.ToolStripButton tsbStdError;
        private nmWinControls.nmListView lvLogRecords;
        private System.Windows.Forms.ColumnHeader chCategory;
        private System.Windows.Forms.ColumnHeader chSource;
        private System.Windows.Forms.ColumnHeader chDateTime;
        private System.Windows.Forms.ColumnHeader chType;
        private System.Windows.Forms.ColumnHeader chMessage;
        private System.Windows.Forms.ToolStripComboBox tsbSourceThread;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripSeparator toolStripButton1;
        private System.Windows.Forms.ToolStripButton tsbSaveLog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripButton tsbEnsureVisible;
    }
}
