/*
 * Runs a two-screen wizard that fetches update credentials for a license key and then downloads
 * changed program files over FTP. The constructor localizes the texts and help, puts the default
 * server and login values into the boxes, and shows the settings screen. On Next, the UI thread
 * posts the license key from RegInfo to an HTTP endpoint and parses the XML reply. It writes the
 * returned server, folder, login and password into the text boxes, switches to the progress screen
 * and starts a worker thread. The worker compares the local manifest with the remote one,
 * downloads the differing files into temporary folders and saves a merged manifest; it reaches
 * every control through Invoke. The shared flag _IsUpdtCompl is set only after a full successful
 * run, and it makes the next Next click close the wizard instead of starting a new run.
 */
namespace ZalraVio
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Net;
	using System.IO;
	using System.Text;
	using System.Threading;
	using System.Xml;

	using nmRegMUIConst;
	using nmMUI;
	using nmWinControls;


	/// <summary>
	/// Компонент для процесса обновления программы.
	/// </summary>
	public class nmUpdateCheckCtrl : System.Windows.Forms.UserControl
	{
/*----------------------------------------------------------------------------*/
		private System.Windows.Forms.Panel pnlNextPrev;
		private System.Windows.Forms.Button pbPrev;
		private System.Windows.Forms.Button pbNext;
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbHelp;
		private System.Windows.Forms.Panel pnlFtpSettings;
		private System.Windows.Forms.GroupBox gbFtpName;
		private System.Windows.Forms.GroupBox gbFtpUserSettings;
		private System.Windows.Forms.RadioButton rbUseDefFtpAddress;
		private System.Windows.Forms.RadioButton rbUseUserFtpAddress;
		private System.Windows.Forms.TextBox tbUserFtpAdress;
		private System.Windows.Forms.RadioButton rbUseUserFtpLoginSet;
		private System.Windows.Forms.RadioButton rbUseDefFtpLoginSet;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbUserFtpLogin;
		private System.Windows.Forms.TextBox tbUserFtpPassword;
		/// <summary>
		/// Read-only journal of the update run; AddToLogInternal appends to it and ClearLogInternal
		/// empties it, always on the UI thread.
		/// </summary>
		private System.Windows.Forms.TextBox tbDebug;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Overall progress with designer Maximum 3: stage 1 after the remote manifest is fetched,
		/// 2 after all files are downloaded, 3 when finished or when nothing is needed.
		/// </summary>
		private System.Windows.Forms.ProgressBar pbrUploadComplite;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbUserFtpDirName;
		private System.Windows.Forms.Panel pnlSettingsScreen;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Panel pnlUpdateProgress;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Per-file progress; SetProgressMaximum sets its Maximum to the number of files before the
		/// download loop.
		/// </summary>
		private System.Windows.Forms.ProgressBar pbrFileUpload;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.Label label8;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Panel pnlWelcome;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label13_2;
		private System.Windows.Forms.Label label13_3;
		/// <summary>
		/// Конструктор формы.
		/// </summary>
		public nmUpdateCheckCtrl()
		{
			// Must run first, because the next calls read and write controls that only exist after
			// it; the localized texts then replace the designer defaults.
			InitializeComponent();
			InitTextValuesZalraVionmUpdateCheckCtrl();
			// Replaces the designer's help file and per-control help strings with the ones for the
			// current language.
			InitHelpTextValuesZalraVionmUpdateCheckCtrl();

			// Both default radio buttons start checked, so this disables the four boxes and fills
			// them with the constants. Because it runs after the localized texts are applied, the
			// constants overwrite the localized text box values.
			SetUserUI(rbUseDefFtpAddress.Checked, rbUseDefFtpLoginSet.Checked);
			// Starts on the settings screen with Prev disabled and Next showing its "next"
			// caption.
			SwitchToPrgrsScreen(false);
		}
		/// <summary>
		/// Установка справочной информации компонентов на текущем языке
		/// </summary>
        private void InitHelpTextValuesZalraVionmUpdateCheckCtrl()
        {
            // The help file path follows the current interface language, so F1 help and
            // pbHelp_Click open the localized file.
            this.helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
			// Each control gets a help string, the Topic navigator and a keyword, in that same
			// order for every control below.
			this.helpProvider.SetHelpString(pbPrev, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(pbPrev, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(pbPrev, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(pbNext, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbNext_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(pbNext, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(pbNext, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbNext_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(pbHelp, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(pbHelp, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(pbHelp, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(rbUseDefFtpAddress, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(rbUseDefFtpAddress, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(rbUseDefFtpAddress, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(rbUseUserFtpAddress, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(rbUseUserFtpAddress, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(rbUseUserFtpAddress, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(tbUserFtpAdress, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(tbUserFtpAdress, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(tbUserFtpAdress, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(rbUseUserFtpLoginSet, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(rbUseUserFtpLoginSet, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(rbUseUserFtpLoginSet, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(rbUseDefFtpLoginSet, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(rbUseDefFtpLoginSet, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(rbUseDefFtpLoginSet, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(tbUserFtpLogin, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(tbUserFtpLogin, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(tbUserFtpLogin, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(tbUserFtpPassword, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(tbUserFtpPassword, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(tbUserFtpPassword, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(tbDebug, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbDebug_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(tbDebug, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(tbDebug, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbDebug_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(pbrUploadComplite, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrUploadComplite_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(pbrUploadComplite, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(pbrUploadComplite, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrUploadComplite_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(tbUserFtpDirName, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(tbUserFtpDirName, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(tbUserFtpDirName, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_helpProvider_HelpKeyword);
			this.helpProvider.SetHelpString(pbrFileUpload, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrFileUpload_helpProvider_HelpString);
			this.helpProvider.SetHelpNavigator(pbrFileUpload, HelpNavigator.Topic);
			this.helpProvider.SetHelpKeyword(pbrFileUpload, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_ProgressBar_pbrFileUpload_helpProvider_HelpKeyword);
        }
		/// <summary>
		/// Установка текстовых значений формы и ее компонентов на текущем 
		/// языке интерфейсной части программы
		/// </summary>
		private void InitTextValuesZalraVionmUpdateCheckCtrl()
		{
			pbPrev.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Button_pbPrev_Text;
			pbNext.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Button_pbNext_Text;
			pbCancel.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Button_pbCancel_Text;
			pbHelp.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Button_pbHelp_Text;
			gbFtpName.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_GroupBox_gbFtpName_Text;
			gbFtpUserSettings.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_GroupBox_gbFtpUserSettings_Text;
			rbUseDefFtpAddress.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpAddress_Text;
			rbUseUserFtpAddress.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpAddress_Text;
			// These text box values are replaced again in the constructor by SetUserUI whenever
			// the matching default radio button is checked.
			tbUserFtpAdress.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpAdress_Text;
			rbUseUserFtpLoginSet.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseUserFtpLoginSet_Text;
			rbUseDefFtpLoginSet.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_RadioButton_rbUseDefFtpLoginSet_Text;
			label1.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label1_Text;
			label2.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label2_Text;
			tbUserFtpLogin.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpLogin_Text;
			tbUserFtpPassword.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpPassword_Text;
			label3.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label3_Text;
			label4.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label4_Text;
			label5.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label5_Text;
			label6.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label6_Text;
			label7.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label7_Text;
			tbUserFtpDirName.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_TextBox_tbUserFtpDirName_Text;
			label8.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label8_Text;
			label9.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label9_Text;
			label10.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label10_Text;
			label11.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label11_Text;
			label13.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label13_Text;
			label13_2.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label13_2_Text;
			label13_3.Text = nmMUISupportForm.ZalraVio_nmUpdateCheckCtrl_Label_label13_3_Text;
		}
		/// <summary>
		/// Переключение между экраном настроек и экраном закачки файлов.
		/// </summary>
		/// <param name="bYes">
		/// true - закачка
		/// false - окно настроек
		/// </param>
		private void SwitchToPrgrsScreen(bool bYes)
		{
			// true shows the progress screen with Next captioned "finish"; false shows the
			// settings screen with Next captioned "next".
			if (bYes)
			{
				// Clears the completion flag so that the Next click that started this run cannot
				// close the wizard until the worker succeeds again.
				_IsUpdtCompl = false;
				// The two screen panels overlap at the same origin and size inside pnlFtpSettings,
				// so both z-order and visibility are switched.
				pnlUpdateProgress.BringToFront();
				pnlUpdateProgress.Visible = true;
				pnlSettingsScreen.Visible = false;
				pbNext.Text = nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_pbNext_Text_Finish;
			}
			else
			{
				pnlUpdateProgress.Visible = false;
				pnlSettingsScreen.Visible = true;
				pnlSettingsScreen.BringToFront();
				pbNext.Text = nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_pbNext_Text_Next;
			}
			// Prev is enabled only on the progress screen. Cancel is enabled on both screens,
			// which also undoes the disabling done after a successful run.
			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbPrev, bYes);
			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbCancel, true);
		}
		/// <summary>
		/// Releases the designer container only on an explicit dispose, then lets the base control
		/// free its own resources.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof (nmUpdateCheckCtrl));
			this.pnlNextPrev = new System.Windows.Forms.Panel();
			this.pbHelp = new System.Windows.Forms.Button();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbNext = new System.Windows.Forms.Button();
			this.pbPrev = new System.Windows.Forms.Button();
			this.pnlFtpSettings = new System.Windows.Forms.Panel();
			this.pnlSettingsScreen = new System.Windows.Forms.Panel();
			this.pnlWelcome = new System.Windows.Forms.Panel();
			this.label13_3 = new System.Windows.Forms.Label();
			this.label13_2 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.gbFtpUserSettings = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbUserFtpPassword = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbUserFtpLogin = new System.Windows.Forms.TextBox();
			this.rbUseUserFtpLoginSet = new System.Windows.Forms.RadioButton();
			this.rbUseDefFtpLoginSet = new System.Windows.Forms.RadioButton();
			this.gbFtpName = new System.Windows.Forms.GroupBox();
			this.tbUserFtpDirName = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.tbUserFtpAdress = new System.Windows.Forms.TextBox();
			this.rbUseUserFtpAddress = new System.Windows.Forms.RadioButton();
			this.rbUseDefFtpAddress = new System.Windows.Forms.RadioButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlUpdateProgress = new System.Windows.Forms.Panel();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.pbrUploadComplite = new System.Windows.Forms.ProgressBar();
			this.label3 = new System.Windows.Forms.Label();
			this.tbDebug = new System.Windows.Forms.TextBox();
			this.pbrFileUpload = new System.Windows.Forms.ProgressBar();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.pnlNextPrev.SuspendLayout();
			this.pnlFtpSettings.SuspendLayout();
			this.pnlSettingsScreen.SuspendLayout();
			this.pnlWelcome.SuspendLayout();
			this.gbFtpUserSettings.SuspendLayout();
			this.gbFtpName.SuspendLayout();
			this.pnlUpdateProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlNextPrev
			// 
			this.pnlNextPrev.Controls.Add(this.pbHelp);
			this.pnlNextPrev.Controls.Add(this.pbCancel);
			this.pnlNextPrev.Controls.Add(this.pbNext);
			this.pnlNextPrev.Controls.Add(this.pbPrev);
			this.pnlNextPrev.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlNextPrev.Location = new System.Drawing.Point(0, 392);
			this.pnlNextPrev.Name = "pnlNextPrev";
			this.helpProvider.SetShowHelp(this.pnlNextPrev, false);
			this.pnlNextPrev.Size = new System.Drawing.Size(512, 40);
			this.pnlNextPrev.TabIndex = 0;
			this.helpProvider.SetHelpKeyword(this.pbHelp, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.pbHelp, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbHelp, "Получение справочного материала для разрешения вопросов, возникших при получении" +
				" обновленной версии программы.");
			this.pbHelp.Location = new System.Drawing.Point(416, 8);
			this.pbHelp.Name = "pbHelp";
			this.helpProvider.SetShowHelp(this.pbHelp, true);
			this.pbHelp.Size = new System.Drawing.Size(88, 24);
			this.pbHelp.TabIndex = 3;
			this.pbHelp.Text = "Справка";
			this.pbHelp.Click += new System.EventHandler(this.pbHelp_Click);
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(320, 8);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(88, 24);
			this.pbCancel.TabIndex = 2;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// pbNext
			// 
			this.helpProvider.SetHelpKeyword(this.pbNext, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.pbNext, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbNext, "Позволяет выполнить следующее действие.");
			this.pbNext.Location = new System.Drawing.Point(224, 8);
			this.pbNext.Name = "pbNext";
			this.helpProvider.SetShowHelp(this.pbNext, true);
			this.pbNext.Size = new System.Drawing.Size(88, 24);
			this.pbNext.TabIndex = 1;
			this.pbNext.Text = "Далее >";
			this.pbNext.Click += new System.EventHandler(this.pbNext_Click);
			// 
			// pbPrev
			// 
			this.pbPrev.Enabled = false;
			this.helpProvider.SetHelpKeyword(this.pbPrev, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.pbPrev, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbPrev, "Позволяет вернуться к предыдущему действию.");
			this.pbPrev.Location = new System.Drawing.Point(136, 8);
			this.pbPrev.Name = "pbPrev";
			this.helpProvider.SetShowHelp(this.pbPrev, true);
			this.pbPrev.Size = new System.Drawing.Size(88, 24);
			this.pbPrev.TabIndex = 0;
			this.pbPrev.Text = "< Назад";
			this.pbPrev.Visible = false;
			this.pbPrev.Click += new System.EventHandler(this.pbPrev_Click);
			// 
			// pnlFtpSettings
			// 
			this.pnlFtpSettings.Controls.Add(this.pnlSettingsScreen);
			this.pnlFtpSettings.Controls.Add(this.pnlUpdateProgress);
			this.pnlFtpSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlFtpSettings.Location = new System.Drawing.Point(0, 0);
			this.pnlFtpSettings.Name = "pnlFtpSettings";
			this.helpProvider.SetShowHelp(this.pnlFtpSettings, false);
			this.pnlFtpSettings.Size = new System.Drawing.Size(512, 392);
			this.pnlFtpSettings.TabIndex = 1;
			// 
			// pnlSettingsScreen
			// 
			this.pnlSettingsScreen.Controls.Add(this.pnlWelcome);
			this.pnlSettingsScreen.Controls.Add(this.label9);
			this.pnlSettingsScreen.Controls.Add(this.label8);
			this.pnlSettingsScreen.Controls.Add(this.gbFtpUserSettings);
			this.pnlSettingsScreen.Controls.Add(this.gbFtpName);
			this.pnlSettingsScreen.Controls.Add(this.pictureBox1);
			this.pnlSettingsScreen.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSettingsScreen.Location = new System.Drawing.Point(0, 0);
			this.pnlSettingsScreen.Name = "pnlSettingsScreen";
			this.helpProvider.SetShowHelp(this.pnlSettingsScreen, false);
			this.pnlSettingsScreen.Size = new System.Drawing.Size(512, 392);
			this.pnlSettingsScreen.TabIndex = 9;
			// 
			// pnlWelcome
			// 
			this.pnlWelcome.Controls.Add(this.label13_3);
			this.pnlWelcome.Controls.Add(this.label13_2);
			this.pnlWelcome.Controls.Add(this.label13);
			this.pnlWelcome.Location = new System.Drawing.Point(104, 8);
			this.pnlWelcome.Name = "pnlWelcome";
			this.pnlWelcome.Size = new System.Drawing.Size(400, 376);
			this.pnlWelcome.TabIndex = 8;
			// 
			// label13_3
			// 
			this.label13_3.Location = new System.Drawing.Point(8, 328);
			this.label13_3.Name = "label13_3";
			this.label13_3.Size = new System.Drawing.Size(384, 32);
			this.label13_3.TabIndex = 11;
			this.label13_3.Text = "Для продолжения нажмите кнопку \"Далее\"...";
			this.label13_3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label13_2
			// 
			this.label13_2.Location = new System.Drawing.Point(8, 80);
			this.label13_2.Name = "label13_2";
			this.label13_2.Size = new System.Drawing.Size(384, 104);
			this.label13_2.TabIndex = 9;
			this.label13_2.Text = "Этот мастер позволяет выполнять обновление Вашей копии программы LORNETRO NM через Int" +
				"ernet. Перед запуском процесса обновления программы убедитесь в том, что Ваш ком" +
				"пьютер подключен к Internet.";
			this.label13_2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label13.Location = new System.Drawing.Point(8, 16);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(384, 32);
			this.label13.TabIndex = 8;
			this.label13.Text = "Мастер обновления LORNETRO NM.";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(104, 48);
			this.label9.Name = "label9";
			this.helpProvider.SetShowHelp(this.label9, false);
			this.label9.Size = new System.Drawing.Size(400, 40);
			this.label9.TabIndex = 5;
			this.label9.Text = "Задайте адрес сервера, имя и пароль пользователя.";
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label8.Location = new System.Drawing.Point(104, 16);
			this.label8.Name = "label8";
			this.helpProvider.SetShowHelp(this.label8, false);
			this.label8.Size = new System.Drawing.Size(400, 16);
			this.label8.TabIndex = 4;
			this.label8.Text = "НАСТРОКА ПОДКЛЮЧЕНИЯ";
			// 
			// gbFtpUserSettings
			// 
			this.gbFtpUserSettings.Controls.Add(this.label2);
			this.gbFtpUserSettings.Controls.Add(this.tbUserFtpPassword);
			this.gbFtpUserSettings.Controls.Add(this.label1);
			this.gbFtpUserSettings.Controls.Add(this.tbUserFtpLogin);
			this.gbFtpUserSettings.Controls.Add(this.rbUseUserFtpLoginSet);
			this.gbFtpUserSettings.Controls.Add(this.rbUseDefFtpLoginSet);
			this.gbFtpUserSettings.Location = new System.Drawing.Point(104, 244);
			this.gbFtpUserSettings.Name = "gbFtpUserSettings";
			this.helpProvider.SetShowHelp(this.gbFtpUserSettings, false);
			this.gbFtpUserSettings.Size = new System.Drawing.Size(400, 140);
			this.gbFtpUserSettings.TabIndex = 1;
			this.gbFtpUserSettings.TabStop = false;
			this.gbFtpUserSettings.Text = "Имя и пароль пользователя";
			this.gbFtpUserSettings.Visible = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 104);
			this.label2.Name = "label2";
			this.helpProvider.SetShowHelp(this.label2, false);
			this.label2.Size = new System.Drawing.Size(152, 22);
			this.label2.TabIndex = 8;
			this.label2.Text = "Пароль пользователя:";
			// 
			// tbUserFtpPassword
			// 
			this.helpProvider.SetHelpKeyword(this.tbUserFtpPassword, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.tbUserFtpPassword, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.tbUserFtpPassword, "Поле ввода индивидуального пароля пользователя .");
			this.tbUserFtpPassword.Location = new System.Drawing.Point(200, 104);
			this.tbUserFtpPassword.Name = "tbUserFtpPassword";
			this.tbUserFtpPassword.PasswordChar = '*';
			this.helpProvider.SetShowHelp(this.tbUserFtpPassword, true);
			this.tbUserFtpPassword.Size = new System.Drawing.Size(192, 22);
			this.tbUserFtpPassword.TabIndex = 7;
			this.tbUserFtpPassword.Text = "FTP_PASSWORD_PLACEHOLDER";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(48, 72);
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, false);
			this.label1.Size = new System.Drawing.Size(152, 22);
			this.label1.TabIndex = 6;
			this.label1.Text = "Имя пользователя (логин):";
			// 
			// tbUserFtpLogin
			// 
			this.helpProvider.SetHelpKeyword(this.tbUserFtpLogin, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.tbUserFtpLogin, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.tbUserFtpLogin, "Поле для ввода логина.");
			this.tbUserFtpLogin.Location = new System.Drawing.Point(200, 72);
			this.tbUserFtpLogin.Name = "tbUserFtpLogin";
			this.helpProvider.SetShowHelp(this.tbUserFtpLogin, true);
			this.tbUserFtpLogin.Size = new System.Drawing.Size(192, 22);
			this.tbUserFtpLogin.TabIndex = 5;
			this.tbUserFtpLogin.Text = "updateuser";
			// 
			// rbUseUserFtpLoginSet
			// 
			this.helpProvider.SetHelpKeyword(this.rbUseUserFtpLoginSet, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.rbUseUserFtpLoginSet, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbUseUserFtpLoginSet, "Позволяет указать логин и пароль самостоятельно.");
			this.rbUseUserFtpLoginSet.Location = new System.Drawing.Point(24, 48);
			this.rbUseUserFtpLoginSet.Name = "rbUseUserFtpLoginSet";
			this.helpProvider.SetShowHelp(this.rbUseUserFtpLoginSet, true);
			this.rbUseUserFtpLoginSet.Size = new System.Drawing.Size(240, 16);
			this.rbUseUserFtpLoginSet.TabIndex = 4;
			this.rbUseUserFtpLoginSet.Text = "Другие";
			this.rbUseUserFtpLoginSet.CheckedChanged += new System.EventHandler(this.rbUseDefFtpLoginSet_CheckedChanged);
			// 
			// rbUseDefFtpLoginSet
			// 
			this.rbUseDefFtpLoginSet.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbUseDefFtpLoginSet, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.rbUseDefFtpLoginSet, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbUseDefFtpLoginSet, "Позволяет использовать логин и пароль пользователя, указанные в соответствующих п" +
				"олях по умолчанию.");
			this.rbUseDefFtpLoginSet.Location = new System.Drawing.Point(24, 24);
			this.rbUseDefFtpLoginSet.Name = "rbUseDefFtpLoginSet";
			this.helpProvider.SetShowHelp(this.rbUseDefFtpLoginSet, true);
			this.rbUseDefFtpLoginSet.Size = new System.Drawing.Size(240, 16);
			this.rbUseDefFtpLoginSet.TabIndex = 3;
			this.rbUseDefFtpLoginSet.TabStop = true;
			this.rbUseDefFtpLoginSet.Text = "По умолчанию";
			this.rbUseDefFtpLoginSet.CheckedChanged += new System.EventHandler(this.rbUseDefFtpLoginSet_CheckedChanged);
			// 
			// gbFtpName
			// 
			this.gbFtpName.Controls.Add(this.tbUserFtpDirName);
			this.gbFtpName.Controls.Add(this.label7);
			this.gbFtpName.Controls.Add(this.label6);
			this.gbFtpName.Controls.Add(this.tbUserFtpAdress);
			this.gbFtpName.Controls.Add(this.rbUseUserFtpAddress);
			this.gbFtpName.Controls.Add(this.rbUseDefFtpAddress);
			this.gbFtpName.Location = new System.Drawing.Point(104, 96);
			this.gbFtpName.Name = "gbFtpName";
			this.helpProvider.SetShowHelp(this.gbFtpName, false);
			this.gbFtpName.Size = new System.Drawing.Size(400, 140);
			this.gbFtpName.TabIndex = 0;
			this.gbFtpName.TabStop = false;
			this.gbFtpName.Text = "Адрес сервера";
			this.gbFtpName.Visible = false;
			// 
			// tbUserFtpDirName
			// 
			this.helpProvider.SetHelpKeyword(this.tbUserFtpDirName, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.tbUserFtpDirName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.tbUserFtpDirName, "Поле ввода директории FTP сервера, в которой находится обновленная версия програ" +
				"ммы.");
			this.tbUserFtpDirName.Location = new System.Drawing.Point(200, 104);
			this.tbUserFtpDirName.Name = "tbUserFtpDirName";
			this.helpProvider.SetShowHelp(this.tbUserFtpDirName, true);
			this.tbUserFtpDirName.Size = new System.Drawing.Size(192, 22);
			this.tbUserFtpDirName.TabIndex = 5;
			this.tbUserFtpDirName.Text = "/www/htdocs/lornetro_updates";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(48, 104);
			this.label7.Name = "label7";
			this.helpProvider.SetShowHelp(this.label7, false);
			this.label7.Size = new System.Drawing.Size(152, 22);
			this.label7.TabIndex = 4;
			this.label7.Text = "Директория сервера:";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(48, 72);
			this.label6.Name = "label6";
			this.helpProvider.SetShowHelp(this.label6, false);
			this.label6.Size = new System.Drawing.Size(152, 22);
			this.label6.TabIndex = 3;
			this.label6.Text = "FTP-сервер:";
			// 
			// tbUserFtpAdress
			// 
			this.helpProvider.SetHelpKeyword(this.tbUserFtpAdress, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.tbUserFtpAdress, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.tbUserFtpAdress, "Поле ввода имени FTP сервера, на котором находится обновленная версия программы" +
				".");
			this.tbUserFtpAdress.Location = new System.Drawing.Point(200, 72);
			this.tbUserFtpAdress.Name = "tbUserFtpAdress";
			this.helpProvider.SetShowHelp(this.tbUserFtpAdress, true);
			this.tbUserFtpAdress.Size = new System.Drawing.Size(192, 22);
			this.tbUserFtpAdress.TabIndex = 2;
			this.tbUserFtpAdress.Text = "updates.example";
			// 
			// rbUseUserFtpAddress
			// 
			this.helpProvider.SetHelpKeyword(this.rbUseUserFtpAddress, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.rbUseUserFtpAddress, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbUseUserFtpAddress, "Позволяет использовать адрес FTP сервера, который Вы укажите в полях Имя FTP се" +
				"рвера и Директория FTP сервера");
			this.rbUseUserFtpAddress.Location = new System.Drawing.Point(24, 48);
			this.rbUseUserFtpAddress.Name = "rbUseUserFtpAddress";
			this.helpProvider.SetShowHelp(this.rbUseUserFtpAddress, true);
			this.rbUseUserFtpAddress.Size = new System.Drawing.Size(240, 16);
			this.rbUseUserFtpAddress.TabIndex = 1;
			this.rbUseUserFtpAddress.Text = "Другой";
			this.rbUseUserFtpAddress.CheckedChanged += new System.EventHandler(this.rbUseDefFtpAddress_CheckedChanged);
			// 
			// rbUseDefFtpAddress
			// 
			this.rbUseDefFtpAddress.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbUseDefFtpAddress, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.rbUseDefFtpAddress, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbUseDefFtpAddress, "Позволяет использовать адрес FTP сервера указанный в полях Имя FTP сервера и Дир" +
				"ектория FTP сервера по умолчанию. ");
			this.rbUseDefFtpAddress.Location = new System.Drawing.Point(24, 24);
			this.rbUseDefFtpAddress.Name = "rbUseDefFtpAddress";
			this.helpProvider.SetShowHelp(this.rbUseDefFtpAddress, true);
			this.rbUseDefFtpAddress.Size = new System.Drawing.Size(240, 16);
			this.rbUseDefFtpAddress.TabIndex = 0;
			this.rbUseDefFtpAddress.TabStop = true;
			this.rbUseDefFtpAddress.Text = "По умолчанию";
			this.rbUseDefFtpAddress.CheckedChanged += new System.EventHandler(this.rbUseDefFtpAddress_CheckedChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.helpProvider.SetShowHelp(this.pictureBox1, false);
			this.pictureBox1.Size = new System.Drawing.Size(88, 376);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// pnlUpdateProgress
			// 
			this.pnlUpdateProgress.Controls.Add(this.label11);
			this.pnlUpdateProgress.Controls.Add(this.label10);
			this.pnlUpdateProgress.Controls.Add(this.pbrUploadComplite);
			this.pnlUpdateProgress.Controls.Add(this.label3);
			this.pnlUpdateProgress.Controls.Add(this.tbDebug);
			this.pnlUpdateProgress.Controls.Add(this.pbrFileUpload);
			this.pnlUpdateProgress.Controls.Add(this.label4);
			this.pnlUpdateProgress.Controls.Add(this.label5);
			this.pnlUpdateProgress.Controls.Add(this.pictureBox2);
			this.pnlUpdateProgress.Location = new System.Drawing.Point(0, 0);
			this.pnlUpdateProgress.Name = "pnlUpdateProgress";
			this.helpProvider.SetShowHelp(this.pnlUpdateProgress, false);
			this.pnlUpdateProgress.Size = new System.Drawing.Size(512, 392);
			this.pnlUpdateProgress.TabIndex = 7;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(104, 48);
			this.label11.Name = "label11";
			this.helpProvider.SetShowHelp(this.label11, false);
			this.label11.Size = new System.Drawing.Size(392, 16);
			this.label11.TabIndex = 10;
			this.label11.Text = "На данном экране вы можете наблюдать процесс загрузки файлов обновления. Если  п" +
				"ри загрузке произошла ошибка, можете попытаться вернуться на экран \"Подключение" +
				"\", и перенастроить параметры обновления. Если обновление завершилось успешно на" +
				"жмити кнопку \"Финиш\", когда она будет доступной. Нажмите кнопку отмена, если в" +
				"ы хотите прекратить процесс обновления.";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.label10.Location = new System.Drawing.Point(104, 16);
			this.label10.Name = "label10";
			this.helpProvider.SetShowHelp(this.label10, false);
			this.label10.Size = new System.Drawing.Size(400, 16);
			this.label10.TabIndex = 9;
			this.label10.Text = "ЗАГРУЗКА";
			// 
			// pbrUploadComplite
			// 
			this.helpProvider.SetHelpKeyword(this.pbrUploadComplite, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.pbrUploadComplite, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbrUploadComplite, "Строка состояния процесса обновления.");
			this.pbrUploadComplite.Location = new System.Drawing.Point(104, 96);
			this.pbrUploadComplite.Maximum = 3;
			this.pbrUploadComplite.Name = "pbrUploadComplite";
			this.helpProvider.SetShowHelp(this.pbrUploadComplite, true);
			this.pbrUploadComplite.Size = new System.Drawing.Size(400, 24);
			this.pbrUploadComplite.Step = 1;
			this.pbrUploadComplite.TabIndex = 4;
			// 
			// label3
			// 
            this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(104, 128);
			this.label3.Name = "label3";
			this.helpProvider.SetShowHelp(this.label3, false);
			this.label3.Size = new System.Drawing.Size(400, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Прогресс закачки файлов обновления:";
			// 
			// tbDebug
			// 
			this.helpProvider.SetHelpKeyword(this.tbDebug, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.tbDebug, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.tbDebug, "Окно отображения информации о состоянии процесса обновления и ошибках, возникающих" +
				" при этом");
			this.tbDebug.Location = new System.Drawing.Point(104, 192);
			this.tbDebug.Multiline = true;
			this.tbDebug.Name = "tbDebug";
			this.tbDebug.ReadOnly = true;
			this.tbDebug.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.helpProvider.SetShowHelp(this.tbDebug, true);
			this.tbDebug.Size = new System.Drawing.Size(400, 192);
			this.tbDebug.TabIndex = 2;
			this.tbDebug.Text = "";
			// 
			// pbrFileUpload
			// 
			this.helpProvider.SetHelpKeyword(this.pbrFileUpload, "Setup_and_unistall_SOLDELIN/Update.htm");
			this.helpProvider.SetHelpNavigator(this.pbrFileUpload, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbrFileUpload, "Строка состояния процесса текущей операции.");
			this.pbrFileUpload.Location = new System.Drawing.Point(104, 144);
			this.pbrFileUpload.Name = "pbrFileUpload";
			this.helpProvider.SetShowHelp(this.pbrFileUpload, true);
			this.pbrFileUpload.Size = new System.Drawing.Size(400, 23);
			this.pbrFileUpload.TabIndex = 5;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(104, 80);
			this.label4.Name = "label4";
			this.helpProvider.SetShowHelp(this.label4, false);
			this.label4.Size = new System.Drawing.Size(400, 16);
			this.label4.TabIndex = 7;
			this.label4.Text = "Общий прогресс обновления:";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(104, 176);
			this.label5.Name = "label5";
			this.helpProvider.SetShowHelp(this.label5, false);
			this.label5.Size = new System.Drawing.Size(400, 16);
			this.label5.TabIndex = 8;
			this.label5.Text = "Описание текущей операции:";
			// 
			// pictureBox2
			// 
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(8, 8);
			this.pictureBox2.Name = "pictureBox2";
			this.helpProvider.SetShowHelp(this.pictureBox2, false);
			this.pictureBox2.Size = new System.Drawing.Size(88, 376);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 6;
			this.pictureBox2.TabStop = false;
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// nmUpdateCheckCtrl
			// 
			this.Controls.Add(this.pnlFtpSettings);
			this.Controls.Add(this.pnlNextPrev);
			this.Name = "nmUpdateCheckCtrl";
			this.Size = new System.Drawing.Size(512, 432);
			this.pnlNextPrev.ResumeLayout(false);
			this.pnlFtpSettings.ResumeLayout(false);
			this.pnlSettingsScreen.ResumeLayout(false);
			this.pnlWelcome.ResumeLayout(false);
			this.gbFtpUserSettings.ResumeLayout(false);
			this.gbFtpName.ResumeLayout(false);
			this.pnlUpdateProgress.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
/*----------------------------------------------------------------------------*/

		
		protected norteNo.nmRegInfo RegInfo;
		/// <summary>
		/// Делегат для вывода сообщения в журнал из дополнительного потока.
		/// </summary>
		/// <param name="sMsg"></param>
		public delegate void AddToLogDelegate ( string sMsg );

		/// <summary>
		/// Executes on the UI thread through AddToLog, appending one line with a CRLF terminator.
		/// </summary>
		private void AddToLogInternal(string sMsg)
		{
			// Rebuilds the whole text on every call, so each append costs time in proportion to
			// the current log length.
			tbDebug.Text = tbDebug.Text + sMsg + "\r\n";
			// Moving the caret to the end and scrolling keeps the newest line visible; failures
			// here are ignored so logging never breaks the run.
			try
			{
				tbDebug.Select(tbDebug.Text.Length, tbDebug.Text.Length);
				tbDebug.ScrollToCaret();
			}
			catch{}

			// Lets pending paint messages run so the new line appears right away.
			Application.DoEvents();
		}
		/// <summary>
		/// Добавление сообщения в журнал через поток интерфейса
		/// </summary>
		/// <param name="sMsg"></param>
		private void AddToLog ( string sMsg )
		{
			// Packs the message into the argument array that Invoke passes to AddToLogInternal.
			object[] olParas = new object[] {sMsg};
			// Invoke blocks the worker until the UI thread has appended the line, so log order
			// matches call order.
			Invoke (new AddToLogDelegate(AddToLogInternal), olParas);
		}

		private void ClearLog()
		{
			// Same synchronous marshalling as AddToLog, with no arguments.
			Invoke (new MethodInvoker(ClearLogInternal));
		}
		private void ClearLogInternal()
		{
			tbDebug.Text = "";
		}

		private delegate string[] GetFtpSettingsDelegate();
		private string[] GetFtpSettingsInternal()
		{
			// Fixed order address, folder, login, password; the worker reads exactly these indexes
			// 0 to 3 when it builds the FtpFile.
			return new string[] {tbUserFtpAdress.Text, tbUserFtpDirName.Text, tbUserFtpLogin.Text, tbUserFtpPassword.Text};
		}

		/// <summary>
		/// One delegate type serves both SetProgressValue and SetProgressMaximum, because they
		/// share the same signature.
		/// </summary>
		private delegate void SetProgressDelegate(ProgressBar pbr, int iValue);
		private void SetProgressValue(ProgressBar pbr, int iValue)
		{
			// ProgressBar rejects values outside its Minimum to Maximum range, so callers keep the
			// value within the Maximum set earlier.
			pbr.Value = iValue;
		}
		private void SetProgressMaximum(ProgressBar pbr, int iMaximum)
		{
			pbr.Maximum = iMaximum;
			// Resets the value to 0 so a new file count starts from an empty bar.
			pbr.Value = 0;
		}

		/// <summary>
		/// Lets the worker show a message box owned by this control on the UI thread.
		/// </summary>
		private delegate void ShowMessageDelegate(string sText, string sCaption, MessageBoxButtons Buttons, MessageBoxIcon Icon);
		private void ShowMessageInternal(string sText, string sCaption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			nmMessageBox.Show (this, sText, sCaption, Buttons, Icon);
		}

		/// <summary>
		/// Called through Invoke by the worker once the download part has ended without an error.
		/// </summary>
		private void EnableNextInternal()
		{
			pbNext.Enabled = true;
		}
		/// <summary>
		/// Мнтод запускающий основной алгоритм обновления
		/// </summary>
		protected void StartUpdateCalcThreadFunc()
		{
			// Entry point of the worker thread; the whole update runs inside
			// StartUpdateCalcInternal before the thread exits.
			StartUpdateCalcInternal();
			Application.ExitThread();
		}
		


		/// <summary>
		/// Written by the worker and read by pbNext_Click on the UI thread. It is true only after a
		/// run whose try block ended without an exception.
		/// </summary>
		private bool _IsUpdtCompl = false;

		/// <summary>
		/// Основной алгоритм обновления
		/// </summary>
		protected void StartUpdateCalcInternal()
		{
			// The paths are built by plain string concatenation, so the constants must carry their
			// own directory separators.
			string AppTmpPath   = Application.StartupPath + nmMUIConst.sAppTmpPath;
			string MsiPath      = Application.StartupPath + nmMUIConst.sMsiPath;
			string ManifestName = nmMUIConst.sAppDescFileName;
			string sLogMsg;
			try
			{
				// Blocks navigation while the run is in progress; Next comes back through
				// EnableNextInternal, and both buttons come back in the general error handler.
				nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbPrev, false);
				nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbNext, false);


				ProgramManifest CurrentProgrammManifest = new ProgramManifest();
				// The installed manifest is read from the startup folder under the same file name
				// that is requested from the server.
				CurrentProgrammManifest.LoadFromFile (Application.StartupPath+ManifestName);

				ClearLog();
				AddToLog(string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_CurrentUpdateVersion_Log, CurrentProgrammManifest._sVersion));
				AddToLog(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_SearchingUpdate_Log);

				// The text boxes are read on the UI thread through Invoke; the boxed result is
				// cast back to the four-string array.
				string[] asFtpSettings = (string[])Invoke(new GetFtpSettingsDelegate(GetFtpSettingsInternal));
				FtpFile FtpPair = new FtpFile(asFtpSettings[0], asFtpSettings[1], asFtpSettings[2], asFtpSettings[3]);

				// Fetches the remote manifest over the FTP connection, which marks overall stage 1
				// of 3.
				ProgramManifest UpdatedProgrammManifest = UpdatePack.GetUpdateFilesList(ManifestName, FtpPair);
				Invoke(new SetProgressDelegate(SetProgressValue), new object[] {pbrUploadComplite, 1});

				AddToLog(string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateFound_Log, 
					UpdatedProgrammManifest._sCompanyName,
					UpdatedProgrammManifest._sProductName, 
					UpdatedProgrammManifest._sVersion));

				// The resulting manifest lists the files to download. A null result, a null list
				// or an empty list all take the "no update needed" branch.
				ProgramManifest ResultManifest = CurrentProgrammManifest.MathWith(UpdatedProgrammManifest);

				string sWarnMessage="";
				if (ResultManifest!=null && ResultManifest._alProgramFiles!=null && ResultManifest._alProgramFiles.Count!=0)
					{
						// CreateDirectory does nothing if the folder already exists, so files from
						// earlier runs stay in place.
						System.IO.Directory.CreateDirectory(AppTmpPath);
		
						AddToLog(string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateFoundFiles_Log, ResultManifest._alProgramFiles.Count));
						Thread.Sleep (2000);
						// Sets the per-file bar Maximum to the file count and resets it. For
						// example, with 5 files the bar reads 1 to 5 as each download finishes.
						Invoke(new SetProgressDelegate(SetProgressMaximum), new object[] {pbrFileUpload, ResultManifest._alProgramFiles.Count});
		
						for(int i=0;i<ResultManifest._alProgramFiles.Count;i++)
						{
							ProgramFile ProgramFileInfo = (ProgramFile)ResultManifest._alProgramFiles[i];
		
							AddToLog(string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateLoadFile_Log, ProgramFileInfo._sFileName, ProgramFileInfo._sVersion) 
								+ (ProgramFileInfo._bCompressed?nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateLoadFileIfDecompression_Log:""));
		
							// The extension test is case-sensitive: only an exact ".msi" goes to
							// the package folder, and every other file goes to the temporary
							// program folder.
							if (System.IO.Path.GetExtension(ProgramFileInfo._sFileName)==".msi")
							{
								
								// The package folder is deleted recursively and recreated, so it
								// is empty before each package is stored.
								if (Directory.Exists(MsiPath))
									Directory.Delete (MsiPath, true);
								Directory.CreateDirectory(MsiPath);
								// A non-empty sWarnMessage records that a package was downloaded;
								// the warning box after the loop depends on it.
								sWarnMessage=string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_MsiWasLoaded_Log, MsiPath);
								UpdatePack.LoadFileToProgramTmpDirectory(ProgramFileInfo, MsiPath, FtpPair);
								AddToLog(sWarnMessage);
							}
			
								else
									UpdatePack.LoadFileToProgramTmpDirectory(ProgramFileInfo, AppTmpPath, FtpPair);
		
							// i + 1 is the count of files finished so far.
							Invoke(new SetProgressDelegate(SetProgressValue), new object[] {pbrFileUpload, i + 1});
						}
		
						// Sets the per-file bar to full after the loop, so it also reads full when
						// the last step was skipped.
						Invoke(new SetProgressDelegate(SetProgressValue), new object[] {pbrFileUpload, ResultManifest._alProgramFiles.Count});
						Invoke(new SetProgressDelegate(SetProgressValue), new object[] {pbrUploadComplite, 2});

						AddToLog(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateFileSaving_Log);

                        // Merges the installed manifest with the downloaded list and saves the
                        // result next to the downloaded files in the temporary folder.
                        ResultManifest = CurrentProgrammManifest.MathUnion(ResultManifest);
						ResultManifest.SaveToFile (AppTmpPath + ManifestName);

                    	Thread.Sleep (2000);
						AddToLog(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateFinished_Log);
						Invoke(new SetProgressDelegate(SetProgressValue), new object[] {pbrUploadComplite, 3});
		
						// The package warning is shown only when at least one .msi was downloaded
						// in this run; the message is formatted again from MsiPath.
						if (sWarnMessage!=null)
							if (sWarnMessage.Length>0)
								Invoke(new ShowMessageDelegate(ShowMessageInternal), new object[] {string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_MsiWasLoaded_Log, MsiPath),
									nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_MsiWasLoaded_Caption,
									MessageBoxButtons.OK, 
									MessageBoxIcon.Warning});

                        // The final information box is shown after the optional package warning,
                        // so the user sees the warning first.
                        Invoke(new ShowMessageDelegate(ShowMessageInternal), new object[] {nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateFinished_Msg, 
									nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateFinished_Caption,
									MessageBoxButtons.OK, 
									MessageBoxIcon.Information});
		
					}
					else
					{
							AddToLog(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateNotNeed_Log);
							// When there is nothing to fetch, the overall bar jumps straight to
							// stage 3 and the per-file bar is left unchanged.
							Invoke(new SetProgressDelegate(SetProgressValue), new object[] {pbrUploadComplite, 3});
					}

				// Closes the FTP connection after either branch, before Next is enabled again.
				FtpPair.Close();
				// Next still has its "finish" caption from the progress screen, so enabling it
				// lets the user close the wizard.
				Invoke(new MethodInvoker(EnableNextInternal));
			}
			catch (ThreadAbortException)
			{
				// Reached when Cancel aborts the worker. The runtime raises the abort again at the
				// end of this block, so the thread still ends.
				nmMessageBox.Show (this, nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateWasTerminated, 
					nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateError_Caption,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				this._IsUpdtCompl = false;
				return;
			}
			catch (Exception ex)
			{
				// Any other failure is logged and shown, and both Prev and Next are enabled again
				// so the user can go back, change settings and retry.
				sLogMsg = string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateError, ex.Message);
				AddToLog(sLogMsg);
				nmMessageBox.Show (this, sLogMsg, 
					nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateError_Caption,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbPrev, true);
				nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbNext, true);
				this._IsUpdtCompl = false;
				return;
			}
			// Reached only when the try block completes, which allows the next Next click to close
			// the wizard.
			this._IsUpdtCompl = true;
			// After success only Finish remains; a later return to the settings screen enables
			// Cancel again.
			pbCancel.Enabled = false;
		}

		/// <summary>
		/// Worker thread of the current run; pbNext_Click replaces it and pbCancel_Click aborts it
		/// if it exists.
		/// </summary>
		Thread _NewClientThread;
		/// <summary>
		/// Обработчик нажатия кнопки Далее
		/// </summary>
		/// <param name="sender">
		/// отправитель сообщения
		/// </param>
		/// <param name="e">
		/// аргументы сообщения
		/// </param>
		private void pbNext_Click(object sender, System.EventArgs e)
		{
			// A new thread object is created on every click but started only at the end, after the
			// credentials are accepted.
			_NewClientThread = new Thread (new ThreadStart(StartUpdateCalcThreadFunc));
			// After a successful run this click acts as Finish and only hides the control.
			if(_IsUpdtCompl)
			{
				Hide();
				return;
			}
			string sLogin, sPassword, sServerName, sRemoteFolderName;
			bool bRes = false;
			bool bReTry = true;

			// Repeats only when the request throws and the user picks Retry; a denied serial shows
			// its message and ends the loop with bRes false.
			while (bReTry)
			{
				bRes = false;
				bReTry = false;

			try
			{
				// Needs SetRegInfo to have been called first; an exception here is handled by the
				// catch below the same way as a network error.
				string sSerial = RegInfo.RegInfo.LicenseKey.ToString();
				bRes = RequestFTPData ("http://www.updates.example/checkSerial.php", sSerial, out sLogin, out sPassword, out sServerName, out sRemoteFolderName);

				if (!bRes)
					nmMessageBox.Show (this, nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateDenied, nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateDenied_Caption, 
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				else
				{
					// The values from the server overwrite the boxes even when they are disabled,
					// and the worker later reads them through GetFtpSettingsInternal.
					this.tbUserFtpAdress.Text=sServerName;
					this.tbUserFtpDirName.Text=sRemoteFolderName;
					this.tbUserFtpLogin.Text=sLogin;
					this.tbUserFtpPassword.Text=sPassword;
				}
			}
			catch(Exception ex)
			{
				bRes=false;
				bReTry = DialogResult.Retry == nmMessageBox.Show(this, 
					string.Format(nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_DataQueryError, ex.Message),
					nmMUISupport.cs_ZalraVio_nmUpdateCheckCtrl_UpdateError_Caption,
					MessageBoxButtons.RetryCancel, 
					MessageBoxIcon.Error);
			}
			}
			// If no credentials were obtained, the wizard stays on the settings screen.
			if (!bRes)
				return;

			// The screen is switched before the worker starts, so Prev, Cancel and the Next
			// caption are set before the worker disables the buttons.
			SwitchToPrgrsScreen(true);
			_NewClientThread.Start();
		}

		/// <summary>
		/// Обработчик нажатия кнопки Отмена
		/// </summary>
		/// <param name="sender">
		/// отправитель сообщения
		/// </param>
		/// <param name="e">
		/// аргументы сообщения
		/// </param>
		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			// Stops any worker thread of this wizard before hiding the control.
			if	(_NewClientThread != null)
				_NewClientThread.Abort();
			Hide();
		}
		/// <summary>
		/// Обработчик события, возникающего при нажатии на кнопку Назад
		/// </summary>
		/// <param name="sender">
		/// Отправитель сообщения
		/// </param>
		/// <param name="e">
		/// Аргументы сообщения
		/// </param>
		private void pbPrev_Click(object sender, System.EventArgs e)
		{
			// Returns to the settings screen; Next is enabled here because a worker that failed or
			// was running may have left it disabled.
			SwitchToPrgrsScreen(false);
			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, pbNext, true);
		}
		/// <summary>
		/// Обработчик события, возникающего при нажатии на кнопку Помощь
		/// </summary>
		/// <param name="sender">
		/// Отправитель сообщения
		/// </param>
		/// <param name="e">
		/// Аргументы сообщения
		/// </param>
		private void pbHelp_Click(object sender, System.EventArgs e)
		{
            // Opens the current language's help file at the wizard's keyword topic, with no parent
            // control.
            Help.ShowHelp(null, this.helpProvider.HelpNamespace, nmMUISupportHelp.ZalraVio_nmUpdateCheckCtrl_helpProvider_HelpKeyword);
		}

		/// <summary>
		/// Shared by both server radio buttons; it fires on the one being unchecked and the one
		/// being checked, and repeating SetUserUI gives the same result.
		/// </summary>
		private void rbUseDefFtpAddress_CheckedChanged(object sender, System.EventArgs e)
		{
			SetUserUI(rbUseDefFtpAddress.Checked, rbUseDefFtpLoginSet.Checked);
		}

		/// <summary>
		/// Shared by both login radio buttons, with the same double firing as the server pair.
		/// </summary>
		private void rbUseDefFtpLoginSet_CheckedChanged(object sender, System.EventArgs e)
		{
			SetUserUI(rbUseDefFtpAddress.Checked, rbUseDefFtpLoginSet.Checked);
		}

		/// <summary>
		/// Checking a default option disables its boxes and refills them from the constants;
		/// checking "other" enables them and keeps the current text.
		/// </summary>
		private void SetUserUI(bool bUseDefFtpAddrss, bool bUseDefFtpLog)
		{
			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, tbUserFtpAdress, !bUseDefFtpAddrss);
			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, tbUserFtpDirName, !bUseDefFtpAddrss);
			if (bUseDefFtpAddrss) SetDefaultServerSetings();
			

			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, tbUserFtpLogin,   !bUseDefFtpLog);
			nmHelpDriver.SwitchEnabledWithHelp (helpProvider, tbUserFtpPassword,!bUseDefFtpLog);
			if (bUseDefFtpLog) SetDefaultUserSetings();
		}

		private void SetDefaultServerSetings()
		{
			tbUserFtpAdress.Text=nmMUIConst.csDefaultUserFtpAdress;
			tbUserFtpDirName.Text=nmMUIConst.csDefaultUserFtpDirName;
		}

		private void SetDefaultUserSetings()
		{
			tbUserFtpLogin.Text=nmMUIConst.csDefaultUserFtpLogin;
			tbUserFtpPassword.Text=nmMUIConst.csDefaultUserFtpPassword;
		}

		/// <summary>
		/// Запрос параметров подключения к FTP серверу по серийному номеру
		/// </summary>
		/// <returns>
		/// true - серийный номер принят и параметры получены
		/// </returns>
		private bool RequestFTPData(string sHostName, string sSerial, out string sLogin, out string sPassword, out string sServerName, out string sRemoteFolderName)
		{
			// The out values start empty, so every false return leaves all four empty.
			sLogin = "";
			sPassword = "";
			sServerName = "";
			sRemoteFolderName = "";

			HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(sHostName);
			// A 20000 ms (20 s) timeout applies to getting both the request stream and the
			// response.
			Request.Timeout = 20000;
			Request.Method = "POST";
			// The serial is appended to a single form field, and ContentLength must equal the
			// ASCII byte count; for example, a 30-character body gives 30.
			string sPostData = "sigmaPostSerial=" + sSerial;
			byte[] abPostData = new ASCIIEncoding().GetBytes(sPostData);
			Request.ContentType = "application/x-www-form-urlencoded";
			Request.ContentLength = abPostData.Length;

			Stream RequestStream = Request.GetRequestStream();
			RequestStream.Write(abPostData, 0, abPostData.Length);
			RequestStream.Close();

			// A failed HTTP status throws instead of returning; pbNext_Click catches it and offers
			// Retry.
			WebResponse Response = Request.GetResponse();
			Stream ResponseStream = Response.GetResponseStream();
			StreamReader Reader = new StreamReader(ResponseStream, Encoding.UTF8);
			string sResponse = Reader.ReadToEnd();
			Reader.Close();
			ResponseStream.Close();
			Response.Close();

			XmlDocument XmlDoc = new XmlDocument();
			// With no resolver, loading the reply does not fetch any external DTD or entity.
			XmlDoc.XmlResolver = null;
			XmlDoc.LoadXml(sResponse);

			// The first node is taken to be the XML declaration and the second node the root. A
			// reply with only a root element has no second node, so reading Name throws.
			XmlNode RootNode = XmlDoc.FirstChild;
			RootNode = RootNode.NextSibling;
			if (RootNode.Name != "LORNETRO_FTP_CHECK")
				return false;

			XmlNode AcceptedNode = RootNode.FirstChild;
			// The child elements must come in the exact order Accepted, Login, Password,
			// ServerName, RemoteFolderName; any other name at a position returns false.
			if (AcceptedNode.Name != "Accepted")
				return false;
			// Only the exact text "false" means a refusal; any other text, such as "False" or "0",
			// counts as accepted.
			if (AcceptedNode.InnerText == "false")
				return false;

			XmlNode LoginNode = AcceptedNode.NextSibling;
			if (LoginNode.Name != "Login")
				return false;
			sLogin = LoginNode.InnerText;

			XmlNode PasswordNode = LoginNode.NextSibling;
			if (PasswordNode.Name != "Password")
				return false;
			sPassword = PasswordNode.InnerText;

			XmlNode ServerNameNode = PasswordNode.NextSibling;
			if (ServerNameNode.Name != "ServerName")
				return false;
			sServerName = ServerNameNode.InnerText;

			XmlNode RemoteFolderNode = ServerNameNode.NextSibling;
			if (RemoteFolderNode.Name != "RemoteFolderName")
				return false;
			sRemoteFolderName = RemoteFolderNode.InnerText;

			// True means all four values were filled from the reply.
			return true;
		}

		/// <summary>
		/// Установка регистрационной информации
		/// </summary>
		public void SetRegInfo(norteNo.nmRegInfo RegInfo)
		{
			// Must be called before the first Next click, because pbNext_Click reads the license
			// key from this object.
			this.RegInfo = RegInfo;
		}
	}
}
