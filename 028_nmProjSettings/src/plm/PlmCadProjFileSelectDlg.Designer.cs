namespace nmProjSettings.plm
{
	partial class PlmCadProjFileSelectDlg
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
			this.lvFiles = new System.Windows.Forms.ListView();
			this.pbSelect = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lvFiles
			// 
			this.lvFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lvFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lvFiles.FullRowSelect = true;
			this.lvFiles.HideSelection = false;
			this.lvFiles.LabelWrap = false;
			this.lvFiles.Location = new System.Drawing.Point(12, 12);
			this.lvFiles.MultiSelect = false;
			this.lvFiles.Name = "lvFiles";
			this.lvFiles.Size = new System.Drawing.Size(776, 386);
			this.lvFiles.TabIndex = 0;
			this.lvFiles.UseCompatibleStateImageBehavior = false;
			this.lvFiles.View = System.Windows.Forms.View.List;
			// 
			// pbSelect
			// 
			this.pbSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbSelect.Location = new System.Drawing.Point(689, 408);
			this.pbSelect.Name = "pbSelect";
			this.pbSelect.Size = new System.Drawing.Size(99, 34);
			this.pbSelect.TabIndex = 1;
			this.pbSelect.Text = "Выбрать";
			this.pbSelect.UseVisualStyleBackColor = true;
			// 
			// lblInfo
			// 
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(9, 408);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(445, 17);
			this.lblInfo.TabIndex = 2;
			this.lblInfo.Text = "Информация о текущем проектном файле, если он есть в модели";
			// 
			// PlmCadProjFileSelectDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.pbSelect);
			this.Controls.Add(this.lvFiles);
			this.Controls.Add(this.lblInfo);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PlmCadProjFileSelectDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Выбор файла CAD-проекта для модели";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ListView lvFiles;
		private System.Windows.Forms.Button pbSelect;
		private System.Windows.Forms.Label lblInfo;
	}
}
