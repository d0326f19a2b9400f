namespace nmProjSettings
{
	partial class dlgTestConnection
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
			System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("ListViewGroup", System.Windows.Forms.HorizontalAlignment.Left);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgTestConnection));
			this.pbOk = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.tbResultText = new System.Windows.Forms.TextBox();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.lvConnectionStatus = new System.Windows.Forms.ListView();
			this.chConnectionTestType = new System.Windows.Forms.ColumnHeader();
			this.chTestResult = new System.Windows.Forms.ColumnHeader();
			this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.cbShowDetails = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbOk
			// 
			this.pbOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Enabled = false;
			this.pbOk.Location = new System.Drawing.Point(555, 471);
			this.pbOk.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(100, 28);
			this.pbOk.TabIndex = 0;
			this.pbOk.Text = "Ok";
			this.pbOk.UseVisualStyleBackColor = true;
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label1.Location = new System.Drawing.Point(105, 11);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(460, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "Тестирование соединения...";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tbResultText
			// 
			this.tbResultText.BackColor = System.Drawing.SystemColors.Info;
			this.tbResultText.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbResultText.Location = new System.Drawing.Point(0, 0);
			this.tbResultText.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.tbResultText.Multiline = true;
			this.tbResultText.Name = "tbResultText";
			this.tbResultText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbResultText.Size = new System.Drawing.Size(200, 57);
			this.tbResultText.TabIndex = 5;
			this.tbResultText.TextChanged += new System.EventHandler(this.tbResultText_TextChanged);
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// lvConnectionStatus
			// 
			this.lvConnectionStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chConnectionTestType,
			this.chTestResult});
			this.lvConnectionStatus.Dock = System.Windows.Forms.DockStyle.Fill;
			listViewGroup1.Header = "ListViewGroup";
			listViewGroup1.Name = "listViewGroup1";
			this.lvConnectionStatus.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
			listViewGroup1});
			this.lvConnectionStatus.Location = new System.Drawing.Point(0, 0);
			this.lvConnectionStatus.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lvConnectionStatus.Name = "lvConnectionStatus";
			this.lvConnectionStatus.Size = new System.Drawing.Size(636, 420);
			this.lvConnectionStatus.StateImageList = this.stateImageList;
			this.lvConnectionStatus.TabIndex = 9;
			this.lvConnectionStatus.UseCompatibleStateImageBehavior = false;
			this.lvConnectionStatus.View = System.Windows.Forms.View.Details;
			// 
			// chConnectionTestType
			// 
			this.chConnectionTestType.Text = "Соединения";
			this.chConnectionTestType.Width = 426;
			// 
			// chTestResult
			// 
			this.chTestResult.Text = "Результат теста";
			this.chTestResult.Width = 193;
			// 
			// stateImageList
			// 
			this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImageList.ImageStream")));
			this.stateImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.stateImageList.Images.SetKeyName(0, "cancel_stop_exit_1583 (1).ico");
			this.stateImageList.Images.SetKeyName(1, "Green check.png");
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.Location = new System.Drawing.Point(16, 42);
			this.splitContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.lvConnectionStatus);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.tbResultText);
			this.splitContainer.Panel2Collapsed = true;
			this.splitContainer.Size = new System.Drawing.Size(636, 420);
			this.splitContainer.SplitterDistance = 136;
			this.splitContainer.SplitterWidth = 5;
			this.splitContainer.TabIndex = 10;
			// 
			// cbShowDetails
			// 
			this.cbShowDetails.AutoSize = true;
			this.cbShowDetails.Location = new System.Drawing.Point(16, 476);
			this.cbShowDetails.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.cbShowDetails.Name = "cbShowDetails";
			this.cbShowDetails.Size = new System.Drawing.Size(192, 21);
			this.cbShowDetails.TabIndex = 11;
			this.cbShowDetails.Text = "Подробная информация";
			this.cbShowDetails.UseVisualStyleBackColor = true;
			this.cbShowDetails.CheckedChanged += new System.EventHandler(this.cbShowDetails_CheckedChanged);
			// 
			// dlgTestConnection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(671, 513);
			this.Controls.Add(this.cbShowDetails);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgTestConnection";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Тестирование соединения";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.dlgTestConnection_FormClosed);
			this.Load += new System.EventHandler(this.dlgTestConnection_Load);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbResultText;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ListView lvConnectionStatus;
		private System.Windows.Forms.ColumnHeader chConnectionTestType;
		private System.Windows.Forms.ColumnHeader chTestResult;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.CheckBox cbShowDetails;
		private System.Windows.Forms.ImageList stateImageList;
	}
}
