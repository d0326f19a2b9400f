namespace nmProjSettings.plm
{
	partial class ParamSelectDlg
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
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("trvMain");
            this.trvMain = new nmWinControls.nmTreeView();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.pbSearchPrev = new System.Windows.Forms.Button();
            this.pbSearchNext = new System.Windows.Forms.Button();
            this.dfSearch = new System.Windows.Forms.TextBox();
            this.lblSearch = new System.Windows.Forms.Label();
            this.pnlButtons.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // trvMain
            // 
            this.trvMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trvMain.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.trvMain.HideSelection = false;
            this.trvMain.Location = new System.Drawing.Point(0, 32);
            this.trvMain.Name = "trvMain";
            treeNode1.Name = "";
            treeNode1.Text = "trvMain";
            this.trvMain.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.trvMain.Size = new System.Drawing.Size(600, 324);
            this.trvMain.TabIndex = 10;
            this.trvMain.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvMain_AfterSelect);
            this.trvMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trvMain_MouseDoubleClick);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pbCancel);
            this.pnlButtons.Controls.Add(this.pbOk);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 356);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(600, 38);
            this.pnlButtons.TabIndex = 53;
            // 
            // pbCancel
            // 
            this.pbCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(498, 6);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(90, 26);
            this.pbCancel.TabIndex = 22;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(401, 6);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 26);
            this.pbOk.TabIndex = 21;
            this.pbOk.Text = "OK";
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.pbSearchPrev);
            this.pnlSearch.Controls.Add(this.pbSearchNext);
            this.pnlSearch.Controls.Add(this.dfSearch);
            this.pnlSearch.Controls.Add(this.lblSearch);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSearch.Location = new System.Drawing.Point(0, 0);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(600, 32);
            this.pnlSearch.TabIndex = 54;
            // 
            // pbSearchPrev
            // 
            this.pbSearchPrev.Location = new System.Drawing.Point(372, 3);
            this.pbSearchPrev.Name = "pbSearchPrev";
            this.pbSearchPrev.Size = new System.Drawing.Size(90, 24);
            this.pbSearchPrev.TabIndex = 3;
            this.pbSearchPrev.Text = "Назад";
            this.pbSearchPrev.UseVisualStyleBackColor = true;
            this.pbSearchPrev.Click += new System.EventHandler(this.pbSearchPrev_Click);
            // 
            // pbSearchNext
            // 
            this.pbSearchNext.Location = new System.Drawing.Point(282, 3);
            this.pbSearchNext.Name = "pbSearchNext";
            this.pbSearchNext.Size = new System.Drawing.Size(84, 24);
            this.pbSearchNext.TabIndex = 2;
            this.pbSearchNext.Text = "Вперед";
            this.pbSearchNext.UseVisualStyleBackColor = true;
            this.pbSearchNext.Click += new System.EventHandler(this.pbSearchNext_Click);
            // 
            // dfSearch
            // 
            this.dfSearch.Location = new System.Drawing.Point(81, 4);
            this.dfSearch.Name = "dfSearch";
            this.dfSearch.Size = new System.Drawing.Size(195, 22);
            this.dfSearch.TabIndex = 1;
            this.dfSearch.Text = "Искать это";
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(12, 5);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(53, 17);
            this.lblSearch.TabIndex = 0;
            this.lblSearch.Text = "Найти:";
            // 
            // ParamSelectDlg
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(600, 394);
            this.Controls.Add(this.trvMain);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.pnlButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(225, 135);
            this.Name = "ParamSelectDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор параметра проекта IOSO";
            this.Load += new System.EventHandler(this.ParamSelectDlg_Load);
            this.pnlButtons.ResumeLayout(false);
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private nmWinControls.nmTreeView trvMain;
		private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.TextBox dfSearch;
        private System.Windows.Forms.Button pbSearchPrev;
        private System.Windows.Forms.Button pbSearchNext;
    }
}
