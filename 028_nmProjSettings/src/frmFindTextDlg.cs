/*
 * Runs a modal find dialog over the text of an attached nmTextViewer, selecting each match of the
 * typed string in turn. Init must be called with the viewer before searching. It takes the start
 * position and the query from the viewer's current selection. Each Find click resumes just past
 * the previous match and shows a message once no further match exists.
 */
using nmMUI;
using nmWinControls;
using System;
using System.Windows.Forms;

namespace nmProjSettings;

public class frmFindTextDlg : nmForm
{
	private Label label1;

	private TextBox tbFindText;

	private Button pbFindNext;

	private Button pbCancel;

	private ToolTip toolTip;

	private HelpProvider helpProvider;

	private System.ComponentModel.IContainer components;

	public nmTextView.nmTextViewer rtb;

	/// <summary>
	/// Offset in rtb.Text where the next search starts; it is -1 after a failed search.
	/// </summary>
	private int m_iStartIndex;

	public frmFindTextDlg()
	{
		InitializeComponent();
		// Runs after InitializeComponent so the nmMUI strings replace the designer's default
		// captions and help texts.
		InitTextValuesnmProjSettingsfrmFindTextDlg();
		InitHelpTextValuesnmProjSettingsfrmFindTextDlg();
		m_iStartIndex = 0;
	}

	private void InitTextValuesnmProjSettingsfrmFindTextDlg()
	{
		Text = nmMUI.nmMUISupportForm.nmProjSettings_frmFindTextDlg_Text;
		label1.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmFindTextDlg_Label_label1_Text;
		pbFindNext.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmFindTextDlg_Button_pbFindNext_Text;
		pbCancel.Text = nmMUI.nmMUISupportForm.nmProjSettings_frmFindTextDlg_Button_pbCancel_Text;
	}

	private void InitHelpTextValuesnmProjSettingsfrmFindTextDlg()
	{
		helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
		helpProvider.SetHelpString(tbFindText, nmMUI.nmMUISupportHelp.nmProjSettings_frmFindTextDlg_TextBox_tbFindText_helpProvider_HelpString);
		helpProvider.SetHelpNavigator(tbFindText, HelpNavigator.Topic);
		helpProvider.SetHelpKeyword(tbFindText, nmMUI.nmMUISupportHelp.nmProjSettings_frmFindTextDlg_TextBox_tbFindText_helpProvider_HelpKeyword);
		helpProvider.SetHelpString(pbFindNext, nmMUI.nmMUISupportHelp.nmProjSettings_frmFindTextDlg_Button_pbFindNext_helpProvider_HelpString);
		helpProvider.SetHelpNavigator(pbFindNext, HelpNavigator.Topic);
		helpProvider.SetHelpKeyword(pbFindNext, nmMUI.nmMUISupportHelp.nmProjSettings_frmFindTextDlg_Button_pbFindNext_helpProvider_HelpKeyword);
		helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_frmFindTextDlg_Button_pbCancel_helpProvider_HelpString);
		helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
		helpProvider.SetHelpKeyword(pbCancel, nmMUI.nmMUISupportHelp.nmProjSettings_frmFindTextDlg_Button_pbCancel_helpProvider_HelpKeyword);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.label1 = new System.Windows.Forms.Label();
		this.tbFindText = new System.Windows.Forms.TextBox();
		this.pbFindNext = new System.Windows.Forms.Button();
		this.pbCancel = new System.Windows.Forms.Button();
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.helpProvider = new System.Windows.Forms.HelpProvider();
		base.SuspendLayout();
		this.label1.Location = new System.Drawing.Point(8, 8);
		this.label1.Name = "label1";
		this.helpProvider.SetShowHelp(this.label1, false);
		this.label1.Size = new System.Drawing.Size(104, 16);
		this.label1.TabIndex = 0;
		this.label1.Text = "Текст для поиска:";
		this.helpProvider.SetHelpKeyword(this.tbFindText, "Setting_project/Auto/find_text.htm");
		this.helpProvider.SetHelpNavigator(this.tbFindText, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.tbFindText, "Поле ввода последовательности символов, которую необходимо найти в шаблоне соответствующего файла. ");
		this.tbFindText.Location = new System.Drawing.Point(120, 8);
		this.tbFindText.Name = "tbFindText";
		this.helpProvider.SetShowHelp(this.tbFindText, true);
		this.tbFindText.Size = new System.Drawing.Size(224, 20);
		this.tbFindText.TabIndex = 1;
		this.tbFindText.Text = "";
		this.helpProvider.SetHelpKeyword(this.pbFindNext, "Setting_project/Auto/find_text.htm");
		this.helpProvider.SetHelpNavigator(this.pbFindNext, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.pbFindNext, "Поиск последовательности символов введенных в поле текст для поиска.");
		this.pbFindNext.Location = new System.Drawing.Point(160, 35);
		this.pbFindNext.Name = "pbFindNext";
		this.helpProvider.SetShowHelp(this.pbFindNext, true);
		this.pbFindNext.Size = new System.Drawing.Size(88, 24);
		this.pbFindNext.TabIndex = 2;
		this.pbFindNext.Text = "Найти";
		this.pbFindNext.Click += new System.EventHandler(pbFindNext_Click);
		this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_project/Auto/find_text.htm");
		this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
		this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна. ");
		this.pbCancel.Location = new System.Drawing.Point(253, 35);
		this.pbCancel.Name = "pbCancel";
		this.helpProvider.SetShowHelp(this.pbCancel, true);
		this.pbCancel.Size = new System.Drawing.Size(89, 24);
		this.pbCancel.TabIndex = 3;
		this.pbCancel.Text = "Отменить";
		this.helpProvider.HelpNamespace = "Lornetro.chm";
		base.AcceptButton = this.pbFindNext;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		base.CancelButton = this.pbCancel;
		base.ClientSize = new System.Drawing.Size(354, 68);
		base.Controls.Add(this.pbCancel);
		base.Controls.Add(this.pbFindNext);
		base.Controls.Add(this.tbFindText);
		base.Controls.Add(this.label1);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		base.HelpButton = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "frmFindTextDlg";
		base.ShowInTaskbar = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Поиск текста";
		base.ResumeLayout(false);
	}

	public void Init(nmTextView.nmTextViewer tpm)
	{
		rtb = tpm;
		// Only a viewer with non-empty text seeds the offset and the query; otherwise the offset
		// stays 0.
		if (!(tpm == null) && tpm.Text != null && tpm.Text.Length != 0)
		{
			m_iStartIndex = rtb.SelectedTextStart;
			tbFindText.Text = rtb.SelectedText;
		}
	}

	private void pbFindNext_Click(object sender, EventArgs e)
	{
		if (rtb != null)
		{
			// Turns the -1 left by a failed search into 0, so the next click restarts from the
			// top.
			if (m_iStartIndex < 0)
			{
				m_iStartIndex = 0;
			}
			m_iStartIndex = rtb.Text.IndexOf(tbFindText.Text, m_iStartIndex);
			if (m_iStartIndex < 0)
			{
				nmMessageBox.Show(nmMUI.nmMUISupport.frmFindTextDlgEOFText, nmMUI.nmMUISupport.frmFindTextDlgEOFCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			else
			{
				rtb.Select(m_iStartIndex, tbFindText.Text.Length);
				// Moves past the match. For text "abcabc" and query "bc": first hit 1, offset 3;
				// next hit 4, offset 6; then -1 and the message.
				m_iStartIndex += rtb.SelectedTextLength;
			}
		}
	}
}
