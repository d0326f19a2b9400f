namespace SelteRex
{
	partial class dlgSelectDataSource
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgSelectDataSource));
			this.lblProjPath = new System.Windows.Forms.Label();
			this.cmbIosoLoadDataMode = new System.Windows.Forms.ComboBox();
			this.lblIosoLoadDataMode = new System.Windows.Forms.Label();
			this.lblIosoModelsSelected = new System.Windows.Forms.Label();
			this.dfProjPath = new System.Windows.Forms.TextBox();
			this.pbSelectSrcIosoModels = new System.Windows.Forms.Button();
			this.dfIosoModelsSelected = new System.Windows.Forms.TextBox();
			this.pbSelectFile = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.cbxUseSyntetics = new System.Windows.Forms.CheckBox();
			this.cbxUseOnlyOptimizedParams = new System.Windows.Forms.CheckBox();
			this.pbReloadFile = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.pnlLastOpenedFiles = new System.Windows.Forms.Panel();
			this.lblLastOpenedFiles = new System.Windows.Forms.Label();
			this.lblDelimiter = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblProjPath
			// 
			this.lblProjPath.AutoSize = true;
			this.lblProjPath.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblProjPath.Location = new System.Drawing.Point(13, 12);
			this.lblProjPath.Name = "lblProjPath";
			this.lblProjPath.Size = new System.Drawing.Size(410, 17);
			this.lblProjPath.TabIndex = 55;
			this.lblProjPath.Text = "Путь до файла с протоколом для загрузки исходных данных:";
			// 
			// cmbIosoLoadDataMode
			// 
			this.cmbIosoLoadDataMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbIosoLoadDataMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbIosoLoadDataMode.Enabled = false;
			this.cmbIosoLoadDataMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.cmbIosoLoadDataMode.FormattingEnabled = true;
			this.cmbIosoLoadDataMode.Items.AddRange(new object[] {
            "Протокол параметрии",
            "Протокол текущей задачи",
            "Общий протокол"});
			this.cmbIosoLoadDataMode.Location = new System.Drawing.Point(220, 78);
			this.cmbIosoLoadDataMode.Name = "cmbIosoLoadDataMode";
			this.cmbIosoLoadDataMode.Size = new System.Drawing.Size(382, 24);
			this.cmbIosoLoadDataMode.TabIndex = 59;
			this.cmbIosoLoadDataMode.SelectedIndexChanged += new System.EventHandler(this.cmbIosoLoadDataMode_SelectedIndexChanged);
			// 
			// lblIosoLoadDataMode
			// 
			this.lblIosoLoadDataMode.AutoSize = true;
			this.lblIosoLoadDataMode.Enabled = false;
			this.lblIosoLoadDataMode.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblIosoLoadDataMode.Location = new System.Drawing.Point(12, 78);
			this.lblIosoLoadDataMode.Name = "lblIosoLoadDataMode";
			this.lblIosoLoadDataMode.Size = new System.Drawing.Size(167, 17);
			this.lblIosoLoadDataMode.TabIndex = 60;
			this.lblIosoLoadDataMode.Text = "Из проекта IOSO брать:";
			// 
			// lblIosoModelsSelected
			// 
			this.lblIosoModelsSelected.AutoSize = true;
			this.lblIosoModelsSelected.Enabled = false;
			this.lblIosoModelsSelected.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblIosoModelsSelected.Location = new System.Drawing.Point(12, 163);
			this.lblIosoModelsSelected.Name = "lblIosoModelsSelected";
			this.lblIosoModelsSelected.Size = new System.Drawing.Size(132, 17);
			this.lblIosoModelsSelected.TabIndex = 65;
			this.lblIosoModelsSelected.Text = "Из моделей IOSO: ";
			// 
			// dfProjPath
			// 
			this.dfProjPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dfProjPath.Location = new System.Drawing.Point(16, 40);
			this.dfProjPath.Name = "dfProjPath";
			this.dfProjPath.ReadOnly = true;
			this.dfProjPath.Size = new System.Drawing.Size(515, 22);
			this.dfProjPath.TabIndex = 4;
			this.dfProjPath.TextChanged += new System.EventHandler(this.dfProjPath_TextChanged);
			// 
			// pbSelectSrcIosoModels
			// 
			this.pbSelectSrcIosoModels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbSelectSrcIosoModels.Enabled = false;
			this.pbSelectSrcIosoModels.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pbSelectSrcIosoModels.Location = new System.Drawing.Point(569, 159);
			this.pbSelectSrcIosoModels.Name = "pbSelectSrcIosoModels";
			this.pbSelectSrcIosoModels.Size = new System.Drawing.Size(32, 24);
			this.pbSelectSrcIosoModels.TabIndex = 66;
			this.pbSelectSrcIosoModels.Text = "...";
			this.pbSelectSrcIosoModels.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.toolTip.SetToolTip(this.pbSelectSrcIosoModels, "Выбрать в проекте модели,\r\nдля которых загружать данные");
			this.pbSelectSrcIosoModels.UseVisualStyleBackColor = true;
			this.pbSelectSrcIosoModels.Click += new System.EventHandler(this.pbSelectSrcIosoModels_Click);
			// 
			// dfIosoModelsSelected
			// 
			this.dfIosoModelsSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dfIosoModelsSelected.Enabled = false;
			this.dfIosoModelsSelected.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.dfIosoModelsSelected.Location = new System.Drawing.Point(220, 160);
			this.dfIosoModelsSelected.Margin = new System.Windows.Forms.Padding(2);
			this.dfIosoModelsSelected.Name = "dfIosoModelsSelected";
			this.dfIosoModelsSelected.ReadOnly = true;
			this.dfIosoModelsSelected.Size = new System.Drawing.Size(345, 22);
			this.dfIosoModelsSelected.TabIndex = 67;
			this.dfIosoModelsSelected.Text = "Все модели проекта";
			// 
			// pbSelectFile
			// 
			this.pbSelectFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbSelectFile.BackgroundImage = global::SelteRex.Properties.Resources.open;
			this.pbSelectFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pbSelectFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pbSelectFile.Location = new System.Drawing.Point(569, 39);
			this.pbSelectFile.Name = "pbSelectFile";
			this.pbSelectFile.Size = new System.Drawing.Size(32, 24);
			this.pbSelectFile.TabIndex = 54;
			this.pbSelectFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.toolTip.SetToolTip(this.pbSelectFile, "Выбрать проект для загрузки");
			this.pbSelectFile.UseVisualStyleBackColor = true;
			this.pbSelectFile.Click += new System.EventHandler(this.pbSelectFile_Click);
			// 
			// toolTip
			// 
			this.toolTip.AutoPopDelay = 15000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 100;
			// 
			// cbxUseSyntetics
			// 
			this.cbxUseSyntetics.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbxUseSyntetics.AutoSize = true;
			this.cbxUseSyntetics.Location = new System.Drawing.Point(220, 108);
			this.cbxUseSyntetics.Name = "cbxUseSyntetics";
			this.cbxUseSyntetics.Size = new System.Drawing.Size(303, 21);
			this.cbxUseSyntetics.TabIndex = 73;
			this.cbxUseSyntetics.Text = "Использовать синтетические параметры";
			this.toolTip.SetToolTip(this.cbxUseSyntetics, "Добавлять ли в таблицу синтетические\r\nпараметры задачи, если они в ней есть");
			this.cbxUseSyntetics.UseVisualStyleBackColor = true;
			// 
			// cbxUseOnlyOptimizedParams
			// 
			this.cbxUseOnlyOptimizedParams.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbxUseOnlyOptimizedParams.AutoSize = true;
			this.cbxUseOnlyOptimizedParams.Location = new System.Drawing.Point(220, 132);
			this.cbxUseOnlyOptimizedParams.Name = "cbxUseOnlyOptimizedParams";
			this.cbxUseOnlyOptimizedParams.Size = new System.Drawing.Size(315, 21);
			this.cbxUseOnlyOptimizedParams.TabIndex = 74;
			this.cbxUseOnlyOptimizedParams.Text = "Выключить неоптимизируемые параметры";
			this.toolTip.SetToolTip(this.cbxUseOnlyOptimizedParams, "Использовать только параметры задачи, имевшие значение\r\nдля оптимизации (варьируе" +
        "мые входные и критерии).\r\nОстальные параметры будут выключены в таблице.\r\nВключи" +
        "ть можно позже.");
			this.cbxUseOnlyOptimizedParams.UseVisualStyleBackColor = true;
			// 
			// pbReloadFile
			// 
			this.pbReloadFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.pbReloadFile.BackgroundImage = global::SelteRex.Properties.Resources.refresh;
			this.pbReloadFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.pbReloadFile.Enabled = false;
			this.pbReloadFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pbReloadFile.Location = new System.Drawing.Point(535, 39);
			this.pbReloadFile.Name = "pbReloadFile";
			this.pbReloadFile.Size = new System.Drawing.Size(32, 24);
			this.pbReloadFile.TabIndex = 75;
			this.pbReloadFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.toolTip.SetToolTip(this.pbReloadFile, "Перезагрузить проект");
			this.pbReloadFile.UseVisualStyleBackColor = true;
			this.pbReloadFile.Click += new System.EventHandler(this.pbReloadFile_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(501, 415);
			this.pbCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(100, 28);
			this.pbCancel.TabIndex = 69;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Enabled = false;
			this.pbOk.Location = new System.Drawing.Point(393, 415);
			this.pbOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(100, 28);
			this.pbOk.TabIndex = 68;
			this.pbOk.Text = "OK";
			// 
			// pnlLastOpenedFiles
			// 
			this.pnlLastOpenedFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlLastOpenedFiles.AutoScroll = true;
			this.pnlLastOpenedFiles.Location = new System.Drawing.Point(16, 224);
			this.pnlLastOpenedFiles.Name = "pnlLastOpenedFiles";
			this.pnlLastOpenedFiles.Size = new System.Drawing.Size(585, 184);
			this.pnlLastOpenedFiles.TabIndex = 70;
			// 
			// lblLastOpenedFiles
			// 
			this.lblLastOpenedFiles.AutoSize = true;
			this.lblLastOpenedFiles.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.lblLastOpenedFiles.Location = new System.Drawing.Point(12, 204);
			this.lblLastOpenedFiles.Name = "lblLastOpenedFiles";
			this.lblLastOpenedFiles.Size = new System.Drawing.Size(89, 17);
			this.lblLastOpenedFiles.TabIndex = 71;
			this.lblLastOpenedFiles.Text = "Последние: ";
			// 
			// lblDelimiter
			// 
			this.lblDelimiter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDelimiter.BackColor = System.Drawing.Color.Gray;
			this.lblDelimiter.Location = new System.Drawing.Point(16, 194);
			this.lblDelimiter.Name = "lblDelimiter";
			this.lblDelimiter.Size = new System.Drawing.Size(585, 1);
			this.lblDelimiter.TabIndex = 72;
			// 
			// dlgSelectDataSource
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(614, 452);
			this.Controls.Add(this.pbReloadFile);
			this.Controls.Add(this.cbxUseOnlyOptimizedParams);
			this.Controls.Add(this.cbxUseSyntetics);
			this.Controls.Add(this.lblDelimiter);
			this.Controls.Add(this.lblLastOpenedFiles);
			this.Controls.Add(this.pnlLastOpenedFiles);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.Controls.Add(this.lblProjPath);
			this.Controls.Add(this.cmbIosoLoadDataMode);
			this.Controls.Add(this.lblIosoLoadDataMode);
			this.Controls.Add(this.lblIosoModelsSelected);
			this.Controls.Add(this.dfProjPath);
			this.Controls.Add(this.pbSelectSrcIosoModels);
			this.Controls.Add(this.dfIosoModelsSelected);
			this.Controls.Add(this.pbSelectFile);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(450, 328);
			this.Name = "dlgSelectDataSource";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Выбор источника данных";
			this.VisibleChanged += new System.EventHandler(this.dlgSelectDataSource_VisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label lblProjPath;
		private System.Windows.Forms.ComboBox cmbIosoLoadDataMode;
		private System.Windows.Forms.Label lblIosoLoadDataMode;
		private System.Windows.Forms.Label lblIosoModelsSelected;
		private System.Windows.Forms.TextBox dfProjPath;
		private System.Windows.Forms.Button pbSelectSrcIosoModels;
		private System.Windows.Forms.TextBox dfIosoModelsSelected;
		private System.Windows.Forms.Button pbSelectFile;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Panel pnlLastOpenedFiles;
		private System.Windows.Forms.Label lblLastOpenedFiles;
		private System.Windows.Forms.Label lblDelimiter;
		private System.Windows.Forms.CheckBox cbxUseSyntetics;
		private System.Windows.Forms.CheckBox cbxUseOnlyOptimizedParams;
		private System.Windows.Forms.Button pbReloadFile;
	}
}
