/*
 * Asks the user for a name. The caller sets the caption, the message, the starting name and a list
 * of names already taken through properties. The OK button's designer DialogResult closes the
 * dialog. FormClosing then compares the trimmed, lower-cased text with each taken name, also
 * trimmed and lower-cased. On a match it shows a conflict message and cancels the close, so the
 * user can edit the name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace nmProjSettings
{
	public class dlgChangeName : nmWinControls.nmForm
	{
		private List<string>		_lstBadNames	= null;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.TextBox tbNewName;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbCancel;

		public dlgChangeName()
		{
			InitializeComponent();

			// Init TextValues
			pbCancel.Text = nmMUI.nmMUISupportForm.nmMain_dlgAutoSave_Button_pbCancel_Text;
		}

		public string DialogCaption { set { Text = value; } }
		public string DialogMessage { set { lblMessage.Text = value; } }
		public string NameValue { get { return tbNewName.Text; } set { tbNewName.Text = value; } }
		/// <summary>
		/// The list is stored as given and only read at closing time, so it can be set or changed
		/// any time before OK.
		/// </summary>
		public List<string> BadNames {  set { _lstBadNames = value; } }

		private void pbOk_Click(object sender, EventArgs e)
		{
		}

		private void dlgChangeName_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing with any result other than OK skips the check, as does having no list of
			// taken names.
			if (DialogResult != DialogResult.OK || _lstBadNames == null)
				return;

			// провер€ем, соответствует ли им€ условиЯм
			// проверка дублирующихс€ имЄн
			string curName = tbNewName.Text.Trim().ToLower ();

			// For example, the taken name " Model1 " and the typed text "model1 " both reduce to
			// "model1", so the close is refused.
			for (int i = 0; i < _lstBadNames.Count; i++)
				if(_lstBadNames[i].Trim().ToLower () == curName)
				{
					nmWinControls.nmMessageBox.Show (this,
						nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_NameConflict_Message,
						nmMUI.nmMUISupport.cs_frmModelImport_dlgChangeName_NameConflict_Caption);
					e.Cancel = true;
					return;
				}
		}

		#region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblMessage = new System.Windows.Forms.Label();
            this.tbNewName = new System.Windows.Forms.TextBox();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(472, 57);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "label1";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbNewName
            // 
            this.tbNewName.Location = new System.Drawing.Point(12, 81);
            this.tbNewName.Name = "tbNewName";
            this.tbNewName.Size = new System.Drawing.Size(473, 20);
            this.tbNewName.TabIndex = 1;
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbOk.Location = new System.Drawing.Point(329, 110);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(75, 23);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "Ok";
            this.pbOk.UseVisualStyleBackColor = true;
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(410, 110);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(75, 23);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.UseVisualStyleBackColor = true;
            // 
            // dlgChangeName
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(496, 145);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.Controls.Add(this.tbNewName);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgChangeName";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.dlgChangeName_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
