namespace nmMathParser {
	partial class dlgCompleteWordList {
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		///  Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
				}
			
			base.Dispose(disposing);
			}

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			listBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox
			// 
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			listBox.FormattingEnabled = true;
			listBox.ItemHeight = 16;
			listBox.Location = new System.Drawing.Point(0, 0);
			listBox.Name = "listBox";
			listBox.Size = new System.Drawing.Size(297, 120);
			listBox.TabIndex = 0;
			listBox.KeyDown += new System.Windows.Forms.KeyEventHandler(listBox_KeyDown);
			listBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(listBox_MouseDoubleClick);
			// 
			// dlgCompleteWordList
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.SystemColors.Window;
			ClientSize = new System.Drawing.Size(297, 120);
			ControlBox = false;
			this.Controls.Add(listBox);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			MaximizeBox = false;
			MinimizeBox = false;
			this.Name = "dlgCompleteWordList";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Activated += new System.EventHandler(dlgCompleteWordList_Activated);
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(dlgCompleteWordList_FormClosing);
			this.ResumeLayout(false);

			}

		#endregion
		private System.Windows.Forms.ListBox listBox;
	}
}
