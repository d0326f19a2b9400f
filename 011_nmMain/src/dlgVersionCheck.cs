/*
 * A fixed-size modal dialog that shows the mismatches found when comparing versions of the main
 * and calculation modules. It lets the user go on with OK (Enter) or stop with Cancel (Esc), which
 * set the matching dialog results. The constructor lays out the controls first, then overwrites
 * the designer captions with localized strings and wires context help, so the localized values
 * win. The caller puts the problem text in through Info.
 */
using System.Drawing;
using System.Windows.Forms;

using nmWinControls;


namespace nmMain
{
	public class dlgVersionCheck : nmForm
	{
		public dlgVersionCheck()
		{
			InitializeComponent();
            InitTextValues_nmMain_dlgVersionCheck();
            InitHelpTextValues_nmMain_dlgVersionCheck();
        }

        /// <summary>
        /// This also overwrites dfInfo, so Info has to be set after construction or its text is
        /// replaced.
        /// </summary>
        private void InitTextValues_nmMain_dlgVersionCheck()
        {
            this.Text = nmMUI.nmMUISupportForm.nmMain_dlgVersionCheck_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmMain_dlgVersionCheck_Button_pbCancel_Text;
            pbOk.Text     = nmMUI.nmMUISupportForm.nmMain_dlgVersionCheck_Button_pbOk_Text;
            dfDescPre.Text = nmMUI.nmMUISupportForm.nmMain_dlgVersionCheck_TextBox_DescPre_Text;
            dfInfo.Text = nmMUI.nmMUISupportForm.nmMain_dlgVersionCheck_TextBox_Info_Text;
            dfDescPost.Text = nmMUI.nmMUISupportForm.nmMain_dlgVersionCheck_TextBox_DescPost_Text;
        }

        private void InitHelpTextValues_nmMain_dlgVersionCheck()
        {
            // The help file path for the current language replaces the designer's default help
            // file.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            // The info box and both buttons each get a help string, a topic navigator and a
            // keyword. The two description boxes keep help turned off as set in the designer.
            helpProvider.SetHelpString(this.dfInfo, nmMUI.nmMUISupportHelp.nmMain_dlgVersionCheck_TextBox_dfInfo_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(this.dfInfo, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.dfInfo, nmMUI.nmMUISupportHelp.nmMain_dlgVersionCheck_TextBox_dfInfo_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmMain_dlgVersionCheck_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(this.pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmMain_dlgVersionCheck_Button_pbOk_helpProvider_HelpKeyword);
            helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmMain_dlgVersionCheck_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(this.pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmMain_dlgVersionCheck_Button_pbCancel_helpProvider_HelpKeyword);
        }


        // освободить занятые ресурсы
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		// внешний вид формы (разметка)
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.dfDescPost = new System.Windows.Forms.TextBox();
			this.dfInfo = new System.Windows.Forms.TextBox();
			this.dfDescPre = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.pbCancel.Location = new System.Drawing.Point(659, 432);
			this.pbCancel.Name = "pbCancel";
			this.pbCancel.Size = new System.Drawing.Size(120, 33);
			this.pbCancel.TabIndex = 9;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.pbOk.Location = new System.Drawing.Point(533, 432);
			this.pbOk.Name = "pbOk";
			this.pbOk.Size = new System.Drawing.Size(120, 33);
			this.pbOk.TabIndex = 8;
			this.pbOk.Text = "OK";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
            this.helpProvider.SetHelpString(this.dfDescPost, "");
			this.dfDescPost.Location = new System.Drawing.Point(11, 376);
			this.dfDescPost.Multiline = true;
			this.dfDescPost.Name = "dfDescPost";
			this.dfDescPost.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.dfDescPost, false);
			this.dfDescPost.Size = new System.Drawing.Size(768, 50);
			this.dfDescPost.TabIndex = 22;
			this.dfDescPost.Text = "- для запуска расчета, невзирая на предупреждения, выберите \"Yes\";\r\n- для отмены " +
    "расчета выберите \"No\".";
			// 
			// dfInfo
			// 
            this.helpProvider.SetHelpString(this.dfInfo, "Описание проблем, обнаруженных при сверке версий главного и расчетных модулей.");
			this.dfInfo.Location = new System.Drawing.Point(11, 77);
			this.dfInfo.Multiline = true;
			this.dfInfo.Name = "dfInfo";
			this.dfInfo.ReadOnly = true;
			this.dfInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.helpProvider.SetShowHelp(this.dfInfo, true);
			this.dfInfo.Size = new System.Drawing.Size(768, 299);
			this.dfInfo.TabIndex = 23;
			// 
			// dfDescPre
			// 
            this.helpProvider.SetHelpString(this.dfDescPre, "");
			this.dfDescPre.Location = new System.Drawing.Point(11, 10);
			this.dfDescPre.Multiline = true;
			this.dfDescPre.Name = "dfDescPre";
			this.dfDescPre.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.dfDescPre, false);
			this.dfDescPre.Size = new System.Drawing.Size(768, 72);
			this.dfDescPre.TabIndex = 24;
			this.dfDescPre.Text = "Обнаружены версионные несоответствия между главным и расчетными модулями.\r\nПрочт" +
    "ите нижеследующие описания и примите решение об обновлении:";
			// 
			// dlgVersionCheck
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(791, 475);
			this.Controls.Add(this.dfDescPost);
			this.Controls.Add(this.dfInfo);
			this.Controls.Add(this.dfDescPre);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgVersionCheck";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Контроль версий";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		// получить или установить описания ошибок согласования версий главного и расчетного модуля
		public string Info
		{
			// Backed by a read-only multiline box with a vertical scroll bar, so long reports can
			// be scrolled but not edited.
			get { return dfInfo.Text; }
			set { dfInfo.Text = value; }
        }


        // элементы, контролы и прочие прибабахи на форме
        private Button pbCancel;
        private Button pbOk;
        private ToolTip toolTip;
        private HelpProvider helpProvider;
        private TextBox dfInfo;
		private TextBox dfDescPost;
		private TextBox dfDescPre;
		private System.ComponentModel.IContainer components;
	}
}
