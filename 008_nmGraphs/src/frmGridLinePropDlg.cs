/*
 * Lets the user edit either the major or the minor grid line style of an axis, working on the axis
 * returned by nmAxis.CopyAxis rather than on the argument itself. SetDlgData stores that axis,
 * binds its two grid lines to two line-property controls and shows only one of them. OK validates
 * both controls and writes their lines back into m_Axis. The Closing handler keeps the dialog open
 * when that validation failed, unless the dialog is being cancelled. SetDlgData must run before
 * the dialog is shown, because the OK and default handlers use m_Axis.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using nmProjInfo;

namespace nmGraphs
{
	public class frmGridLinePropDlg : nmWinControls.nmForm
	{
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbGridSetDefault;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private nmGraphs.GraphsDlgs.nmGraphLinePropCtrl MajorLinePropCtrl;
		private nmGraphs.GraphsDlgs.nmGraphLinePropCtrl MinorLinePropCtrl;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Axis being edited, set by SetDlgData; after OK it holds the edited grid lines.
		/// </summary>
		public nmProjInfo.nmAxis m_Axis;
		/// <summary>
		/// Validation result of the last OK click, read by the Closing handler; starts true so
		/// closing without OK is not blocked.
		/// </summary>
		private bool m_bIsExitCont = true;
		#region Методы

		public frmGridLinePropDlg()
		{
			InitializeComponent();
			InitTextValuesnmGraphsfrmGridLinePropDlg();
			InitHelpTextValuesnmGraphsfrmGridLinePropDlg();
		}
		private void InitTextValuesnmGraphsfrmGridLinePropDlg()
		{
			this.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Text;
			this.pbOk.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbOk_Text;
			this.pbCancel.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbCancel_Text;
			this.pbGridSetDefault.Text = nmMUI.nmMUISupportForm.nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_Text;
			this.MinorLinePropCtrl.Caption = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_GroupBox_groupBox2_Text;
			this.MajorLinePropCtrl.Caption = nmMUI.nmMUISupportForm.nmGraphs_GraphsDlgs_nmGraphLinePropCtrl_GroupBox_groupBox2_Text;
		}
		private void InitHelpTextValuesnmGraphsfrmGridLinePropDlg()
		{
			// Replaces the designer's fixed help file with the path for the current language.
			this.helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
			this.helpProvider.SetHelpString(this.pbOk,nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_Button_pbOk_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbOk,HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbOk,nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_Button_pbOk_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.pbCancel,nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_Button_pbCancel_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbCancel,HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbCancel,nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_Button_pbCancel_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(this.pbGridSetDefault,nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(this.pbGridSetDefault,HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(this.pbGridSetDefault,nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_Button_pbGridSetDefault_helpProvider_HelpKeyword);
			this.MajorLinePropCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_nmGraphLinePropCtrl_MajorLinePropCtrl_helpProvider_HelpKeyword);
			this.MinorLinePropCtrl.SetHelpProviderKeyword(nmMUI.nmMUISupportHelp.nmGraphs_frmGridLinePropDlg_nmGraphLinePropCtrl_MinorLinePropCtrl_helpProvider_HelpKeyword);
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
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.MinorLinePropCtrl = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
			this.MajorLinePropCtrl = new nmGraphs.GraphsDlgs.nmGraphLinePropCtrl();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pbGridSetDefault = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// MinorLinePropCtrl
			// 
			this.MinorLinePropCtrl.Caption = "Линия";
			this.helpProvider.SetHelpKeyword(this.MinorLinePropCtrl, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
			this.helpProvider.SetHelpNavigator(this.MinorLinePropCtrl, System.Windows.Forms.HelpNavigator.Topic);
			this.MinorLinePropCtrl.LineToSet = null;
			this.MinorLinePropCtrl.Location = new System.Drawing.Point(10, 9);
			this.MinorLinePropCtrl.Name = "MinorLinePropCtrl";
			this.helpProvider.SetShowHelp(this.MinorLinePropCtrl, true);
			this.MinorLinePropCtrl.ShowPreview = true;
			this.MinorLinePropCtrl.Size = new System.Drawing.Size(470, 120);
			this.MinorLinePropCtrl.TabIndex = 10;
			// 
			// MajorLinePropCtrl
			// 
			this.MajorLinePropCtrl.Caption = "Линия";
			this.helpProvider.SetHelpKeyword(this.MajorLinePropCtrl, "");
			this.helpProvider.SetHelpString(this.MajorLinePropCtrl, "");
			this.MajorLinePropCtrl.LineToSet = null;
			this.MajorLinePropCtrl.Location = new System.Drawing.Point(10, 9);
			this.MajorLinePropCtrl.Name = "MajorLinePropCtrl";
			this.helpProvider.SetShowHelp(this.MajorLinePropCtrl, false);
			this.MajorLinePropCtrl.ShowPreview = true;
			this.MajorLinePropCtrl.Size = new System.Drawing.Size(470, 120);
			this.MajorLinePropCtrl.TabIndex = 10;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.pbGridSetDefault);
			this.panel2.Controls.Add(this.pbOk);
			this.panel2.Controls.Add(this.pbCancel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel2.Location = new System.Drawing.Point(0, 137);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(492, 37);
			this.panel2.TabIndex = 16;
			// 
			// pbGridSetDefault
			// 
			this.helpProvider.SetHelpKeyword(this.pbGridSetDefault, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
			this.helpProvider.SetHelpNavigator(this.pbGridSetDefault, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbGridSetDefault, "Восстановление встроенных настроек");
			this.pbGridSetDefault.Location = new System.Drawing.Point(144, 0);
			this.pbGridSetDefault.Name = "pbGridSetDefault";
			this.helpProvider.SetShowHelp(this.pbGridSetDefault, true);
			this.pbGridSetDefault.Size = new System.Drawing.Size(125, 28);
			this.pbGridSetDefault.TabIndex = 16;
			this.pbGridSetDefault.Text = "По умолчанию";
			this.pbGridSetDefault.Click += new System.EventHandler(this.pbGridSetDefault_Click);
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.helpProvider.SetHelpKeyword(this.pbOk, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(278, 0);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(96, 28);
			this.pbOk.TabIndex = 2;
			this.pbOk.Text = "OК";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Tabl_and_graphics/Graphics/Format_diagram/Format_Axis.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(384, 0);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(96, 28);
			this.pbCancel.TabIndex = 0;
			this.pbCancel.Text = "Отмена";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// frmGridLinePropDlg
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(492, 174);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.MajorLinePropCtrl);
			this.Controls.Add(this.MinorLinePropCtrl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGridLinePropDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Свойства линий сетки";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmGridLinePropDlg_Closing);
			this.Load += new System.EventHandler(this.frmGridLinePropDlg_Load);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		private void pbMajDivLineProp_Click(object sender, System.EventArgs e)
		{
		}

		private void pbMinDivLineProp_Click(object sender, System.EventArgs e)
		{
		}
		public void SetDlgData(nmProjInfo.nmAxis Axis,bool bMajor)
		{
			// Edits go to the axis CopyAxis returns, never to the Axis argument.
			this.m_Axis = nmProjInfo.nmAxis.CopyAxis(Axis);
			this.MajorLinePropCtrl.LineToSet = m_Axis.GridLineMajor;
			this.MinorLinePropCtrl.LineToSet = m_Axis.GridLineMinor;
			// Both controls sit at the same location, so bMajor decides which one the user sees
			// and edits.
			this.MajorLinePropCtrl.Visible = bMajor;
			MinorLinePropCtrl.Visible = !bMajor;
		}

		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// Both controls are checked, including the hidden one, so an invalid value there also
			// blocks closing.
			m_bIsExitCont = ChecVals();
			if(m_bIsExitCont == false) return;
			// Reached only after validation passes; pbOk's DialogResult of OK then closes the
			// form, and Closing sees m_bIsExitCont true.
			m_Axis.GridLineMajor = MajorLinePropCtrl.LineToSet;
			m_Axis.GridLineMinor = MinorLinePropCtrl.LineToSet;
		}

		private void pbGridSetDefault_Click(object sender, System.EventArgs e)
		{
			// Resets m_Axis, then rebinds the controls to its lines; Visible keeps the current
			// major or minor choice.
			this.m_Axis.SetDefaultProp();
			this.SetDlgData(m_Axis,MajorLinePropCtrl.Visible);
		}
		private bool ChecVals()
		{
			return (MajorLinePropCtrl.CheckVals()&& MinorLinePropCtrl.CheckVals());
		}

		private void frmGridLinePropDlg_Load(object sender, System.EventArgs e)
		{
		
		}

		private void frmGridLinePropDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel closes regardless of the last OK validation.
			if(this.DialogResult == System.Windows.Forms.DialogResult.Cancel) return;
			// False only after a failed OK click, which keeps the dialog open so the user can
			// correct the values.
			if(m_bIsExitCont == false)
			{
				e.Cancel = true;
			}
		}
	}
}
