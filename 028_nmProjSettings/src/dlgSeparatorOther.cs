/*
 * Asks the user for a separator string and keeps OK enabled only while the field is non-empty. The
 * caller sets and reads the value through Separator. Because KeyPreview is on, plain Enter and
 * Escape close the dialog through the form-level KeyDown handler. A Tab typed in the field is
 * inserted as a literal tab instead of moving focus, so a tab can be chosen as the separator.
 */
using System;
using nmShared;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmWinControls;

namespace nmProjSettings
{
	/// <summary>
	/// Summary description for dlgSeparatorOther.
	/// </summary>
	public class dlgSeparatorOther : nmForm
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Label lblSeparator;
		private System.Windows.Forms.TextBox dfSeparator;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.ComponentModel.IContainer components;

		public dlgSeparatorOther()
		{
			// The controls must be created before the localized captions and help strings from
			// nmMUI replace the designer defaults.
			InitializeComponent();
			InitTextValuesnmProjSettingsdlgSeparatorOther();
			InitHelpTextValuesnmProjSettingsdlgSeparatorOther();
		}
		#region nmMUISupport
		private void InitHelpTextValuesnmProjSettingsdlgSeparatorOther()
		{
			helpProvider.HelpNamespace=nmMUI.nmMuiSettings.GetPathToCurrentLang();
			helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_dlgSeparatorOther_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbCancel,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbCancel,nmMUI.nmMUISupportHelp.nmProjSettings_dlgSeparatorOther_Button_pbCancel_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmProjSettings_dlgSeparatorOther_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbOk,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbOk,nmMUI.nmMUISupportHelp.nmProjSettings_dlgSeparatorOther_Button_pbOk_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfSeparator, nmMUI.nmMUISupportHelp.nmProjSettings_dlgSeparatorOther_TextBox_dfSeparator_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfSeparator,HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfSeparator,nmMUI.nmMUISupportHelp.nmProjSettings_dlgSeparatorOther_TextBox_dfSeparator_helpProvider_HelpKeyword);
		}
		private void InitTextValuesnmProjSettingsdlgSeparatorOther()
		{
			this.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSeparatorOther_Text;
			pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSeparatorOther_Button_pbCancel_Text;
			pbOk.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSeparatorOther_Button_pbOk_Text;
			lblSeparator.Text = nmMUI.nmMUISupportForm.nmProjSettings_dlgSeparatorOther_Label_lblSeparator_Text;
		}
		#endregion
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.dfSeparator = new System.Windows.Forms.TextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(221, 55);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(90, 28);
			this.pbCancel.TabIndex = 5;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(125, 55);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(90, 28);
			this.pbOk.TabIndex = 4;
			this.pbOk.Text = "OK";
			// 
			// lblSeparator
			// 
			this.lblSeparator.Location = new System.Drawing.Point(10, 18);
			this.lblSeparator.Name = "lblSeparator";
			this.helpProvider.SetShowHelp(this.lblSeparator, false);
			this.lblSeparator.Size = new System.Drawing.Size(110, 22);
			this.lblSeparator.TabIndex = 6;
			this.lblSeparator.Text = "Разделитель:";
			// 
			// dfSeparator
			// 
			this.helpProvider.SetHelpString(this.dfSeparator, "Поле ввода символа, который Вы хотите использовать в качестве разделителя.");
			this.dfSeparator.Location = new System.Drawing.Point(120, 18);
			this.dfSeparator.Name = "dfSeparator";
			this.helpProvider.SetShowHelp(this.dfSeparator, true);
			this.dfSeparator.Size = new System.Drawing.Size(192, 22);
			this.dfSeparator.TabIndex = 7;
			this.dfSeparator.Text = "dfSeparator";
			this.dfSeparator.TextChanged += new System.EventHandler(this.dfSeparator_TextChanged);
			this.dfSeparator.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(dfSeparator_PreviewKeyDown);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// dlgSeparatorOther
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(320, 93);
			this.Controls.Add(this.dfSeparator);
			this.Controls.Add(this.lblSeparator);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgSeparatorOther";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Символ-разделитель";
			this.KeyDown += new KeyEventHandler(dlgSeparatorOther_KeyDown);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Assigning Separator also runs this whenever the assigned text differs from the current
        /// one.
        /// </summary>
        private void dfSeparator_TextChanged(object sender, EventArgs e)
		{
			nmHelpDriver.SwitchEnabledWithHelp(helpProvider, pbOk, dfSeparator.TextLength > 0);
		}

		private void dlgSeparatorOther_VisibleChanged(object sender, EventArgs e)
		{
			dfSeparator.SelectAll();
		}

		/// <summary>
		/// There is no trimming or length check; the whole field text, possibly several characters,
		/// is the separator.
		/// </summary>
		public String Separator
		{
			get{return dfSeparator.Text;}
			set{dfSeparator.Text = value;}
		}

		/// <summary>
		/// With Alt, Ctrl or Shift held, nothing happens here and the keys fall through to normal
		/// handling.
		/// </summary>
		private void dlgSeparatorOther_KeyDown(object sender, KeyEventArgs e)
		{
			if (!e.Alt && !e.Control && !e.Shift)
			{
				switch (e.KeyCode)
				{
					case Keys.Enter:
						DialogResult = DialogResult.OK;
						break;
					case Keys.Escape:
						DialogResult = DialogResult.Cancel;
						break;
				}
			}
		}

		/// <summary>
		/// Marking Tab as an input key keeps it from moving focus. The tab character then replaces
		/// the current selection and the selection is collapsed.
		/// </summary>
		private void dfSeparator_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode != Keys.Tab)
				return;

			e.IsInputKey = true;
			dfSeparator.SelectedText = "\t";
			dfSeparator.SelectionLength = 0;
			dfSeparator.SelectionStart++;
		}
	}
}
