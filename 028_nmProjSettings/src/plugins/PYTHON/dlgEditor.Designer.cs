using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings.plugins.PYTHON
{
	partial class dlgEditor
	{
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода с помощью редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgEditor));
			this.rtbSourceCode = new ScintillaNET.Scintilla();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.tsbLoadSource = new System.Windows.Forms.ToolStripButton();
			this.tsbSaveOnlySource = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbUndo = new System.Windows.Forms.ToolStripButton();
			this.tsbRedo = new System.Windows.Forms.ToolStripButton();
			this.tsbFindAndReplace = new System.Windows.Forms.ToolStripButton();
			this.tsbFastFind = new System.Windows.Forms.ToolStripButton();
			this.tsbGotoLine = new System.Windows.Forms.ToolStripButton();
			this.tsbClearHighlite = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblWorkFolder = new System.Windows.Forms.Label();
			this.lblWFLabel = new System.Windows.Forms.Label();
			this.lblSourcePath = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolStrip1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// rtbSourceCode
			// 
			this.rtbSourceCode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtbSourceCode.Location = new System.Drawing.Point(0, 61);
			this.rtbSourceCode.Name = "rtbSourceCode";
			this.rtbSourceCode.Size = new System.Drawing.Size(800, 389);
			this.rtbSourceCode.TabIndex = 14;
			this.rtbSourceCode.UseTabs = true;
			this.rtbSourceCode.TextChanged += new System.EventHandler(this.rtbSourceCode_TextChanged);
			// 
			// toolStrip1
			// 
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbLoadSource,
            this.tsbSaveOnlySource,
            this.toolStripSeparator1,
            this.tsbUndo,
            this.tsbRedo,
            this.tsbFindAndReplace,
            this.tsbFastFind,
            this.tsbGotoLine,
            this.tsbClearHighlite,
            this.toolStripSeparator2,
            this.toolStripButton2});
			this.toolStrip1.Location = new System.Drawing.Point(0, 34);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(800, 27);
			this.toolStrip1.TabIndex = 13;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// tsbLoadSource
			// 
			this.tsbLoadSource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbLoadSource.Image = global::nmProjSettings.Properties.Resources._2;
			this.tsbLoadSource.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbLoadSource.Name = "tsbLoadSource";
			this.tsbLoadSource.Size = new System.Drawing.Size(29, 24);
			this.tsbLoadSource.Text = "Загрузить исходный код Python";
			this.tsbLoadSource.Click += new System.EventHandler(this.tsbLoadSource_Click);
			// 
			// tsbSaveOnlySource
			// 
			this.tsbSaveOnlySource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSaveOnlySource.Enabled = false;
			this.tsbSaveOnlySource.Image = global::nmProjSettings.Properties.Resources._3;
			this.tsbSaveOnlySource.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSaveOnlySource.Name = "tsbSaveOnlySource";
			this.tsbSaveOnlySource.Size = new System.Drawing.Size(29, 24);
			this.tsbSaveOnlySource.Text = "Сохранить исходный код Python";
			this.tsbSaveOnlySource.Click += new System.EventHandler(this.tsbSaveOnlySource_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
			// 
			// tsbUndo
			// 
			this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbUndo.Image = global::nmProjSettings.Properties.Resources.undo;
			this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbUndo.Name = "tsbUndo";
			this.tsbUndo.Size = new System.Drawing.Size(29, 24);
			this.tsbUndo.Text = "Отменить";
			this.tsbUndo.Click += new System.EventHandler(this.tsbUndo_Click);
			// 
			// tsbRedo
			// 
			this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRedo.Image = global::nmProjSettings.Properties.Resources.redo;
			this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRedo.Name = "tsbRedo";
			this.tsbRedo.Size = new System.Drawing.Size(29, 24);
			this.tsbRedo.Text = "Вернуть";
			this.tsbRedo.Click += new System.EventHandler(this.tsbRedo_Click);
			// 
			// tsbFindAndReplace
			// 
			this.tsbFindAndReplace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbFindAndReplace.Image = global::nmProjSettings.Properties.Resources.find_replace;
			this.tsbFindAndReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbFindAndReplace.Name = "tsbFindAndReplace";
			this.tsbFindAndReplace.Size = new System.Drawing.Size(29, 24);
			this.tsbFindAndReplace.Text = "Поиск и замена (Ctrl + Shift + F)";
			this.tsbFindAndReplace.Click += new System.EventHandler(this.tsbFindAndReplace_Click);
			// 
			// tsbFastFind
			// 
			this.tsbFastFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbFastFind.Image = global::nmProjSettings.Properties.Resources.quick_seach;
			this.tsbFastFind.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbFastFind.Name = "tsbFastFind";
			this.tsbFastFind.Size = new System.Drawing.Size(29, 24);
			this.tsbFastFind.Text = "Быстрый поиск (Ctrl +I)";
			this.tsbFastFind.Click += new System.EventHandler(this.tsbFastFind_Click);
			// 
			// tsbGotoLine
			// 
			this.tsbGotoLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbGotoLine.Image = global::nmProjSettings.Properties.Resources._goto;
			this.tsbGotoLine.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbGotoLine.Name = "tsbGotoLine";
			this.tsbGotoLine.Size = new System.Drawing.Size(29, 24);
			this.tsbGotoLine.Text = "Переход к строке (Ctrl + G)";
			this.tsbGotoLine.Click += new System.EventHandler(this.tsbGotoLine_Click);
			// 
			// tsbClearHighlite
			// 
			this.tsbClearHighlite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbClearHighlite.Image = global::nmProjSettings.Properties.Resources.clear_highlight;
			this.tsbClearHighlite.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbClearHighlite.Name = "tsbClearHighlite";
			this.tsbClearHighlite.Size = new System.Drawing.Size(29, 24);
			this.tsbClearHighlite.Text = "Очистить подсвеченный текст";
			this.tsbClearHighlite.Click += new System.EventHandler(this.tsbClearHighlite_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
			// 
			// toolStripButton2
			// 
			this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton2.Image = global::nmProjSettings.Properties.Resources._44;
			this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.Size = new System.Drawing.Size(29, 24);
			this.toolStripButton2.Text = "Помошь по языку Python";
			this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblWorkFolder);
			this.panel1.Controls.Add(this.lblWFLabel);
			this.panel1.Controls.Add(this.lblSourcePath);
			this.panel1.Controls.Add(this.lblHeader);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(800, 34);
			this.panel1.TabIndex = 15;
			// 
			// lblWorkFolder
			// 
			this.lblWorkFolder.AutoSize = true;
			this.lblWorkFolder.BackColor = System.Drawing.SystemColors.Control;
			this.lblWorkFolder.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblWorkFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblWorkFolder.Location = new System.Drawing.Point(195, 0);
			this.lblWorkFolder.Name = "lblWorkFolder";
			this.lblWorkFolder.Padding = new System.Windows.Forms.Padding(5, 6, 0, 0);
			this.lblWorkFolder.Size = new System.Drawing.Size(5, 23);
			this.lblWorkFolder.TabIndex = 13;
			this.lblWorkFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblWorkFolder.TextChanged += new System.EventHandler(this.lblWorkFolder_TextChanged);
			// 
			// lblWFLabel
			// 
			this.lblWFLabel.AutoSize = true;
			this.lblWFLabel.BackColor = System.Drawing.SystemColors.Control;
			this.lblWFLabel.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblWFLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblWFLabel.Location = new System.Drawing.Point(190, 0);
			this.lblWFLabel.Name = "lblWFLabel";
			this.lblWFLabel.Padding = new System.Windows.Forms.Padding(5, 6, 0, 0);
			this.lblWFLabel.Size = new System.Drawing.Size(5, 23);
			this.lblWFLabel.TabIndex = 14;
			this.lblWFLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSourcePath
			// 
			this.lblSourcePath.AutoSize = true;
			this.lblSourcePath.BackColor = System.Drawing.SystemColors.Control;
			this.lblSourcePath.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSourcePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblSourcePath.Location = new System.Drawing.Point(190, 0);
			this.lblSourcePath.Name = "lblSourcePath";
			this.lblSourcePath.Padding = new System.Windows.Forms.Padding(5, 6, 0, 0);
			this.lblSourcePath.Size = new System.Drawing.Size(5, 23);
			this.lblSourcePath.TabIndex = 11;
			this.lblSourcePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblHeader
			// 
			this.lblHeader.AutoSize = true;
			this.lblHeader.BackColor = System.Drawing.SystemColors.Control;
			this.lblHeader.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblHeader.Location = new System.Drawing.Point(33, 0);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Padding = new System.Windows.Forms.Padding(6, 6, 0, 0);
			this.lblHeader.Size = new System.Drawing.Size(157, 23);
			this.lblHeader.TabIndex = 2;
			this.lblHeader.Text = "Редактируется файл:";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(33, 34);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 10;
			this.pictureBox1.TabStop = false;
			// 
			// dlgEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.rtbSourceCode);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.panel1);
			this.Name = "dlgEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Редактор Python";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgEditor_FormClosing);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private ScintillaNET.Scintilla rtbSourceCode;
		private ToolStrip toolStrip1;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton tsbUndo;
		private ToolStripButton tsbRedo;
		private ToolStripButton tsbFindAndReplace;
		private ToolStripButton tsbFastFind;
		private ToolStripButton tsbGotoLine;
		private ToolStripButton tsbClearHighlite;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton tsbLoadSource;
		private ToolStripButton tsbSaveOnlySource;
		private Panel panel1;
		private Label lblWorkFolder;
		private Label lblWFLabel;
		private Label lblSourcePath;
		private Label lblHeader;
		private PictureBox pictureBox1;
		private ToolStripButton toolStripButton2;

		#endregion
	}
}
