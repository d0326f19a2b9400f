/*
 * Dialog for the project autosave settings: an embedded nmAutoSaveCtl holds the values, and the
 * form only frames it with OK and Cancel buttons and localized help. The constructor builds the
 * controls and then replaces the designer's Russian texts and help strings with those for the
 * current UI language. EveryNum, Delay and AutoSave forward straight to the embedded control and
 * keep no copy. A caller therefore sets them before showing the dialog and reads them back from
 * the same instance once it closes.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace nmMain
{
	public class dlgAutoSave : nmWinControls.nmForm
	{
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// The only store of the edited values; the designer starts it at AutoSave false, Delay 0
        /// and EveryNum 1 until a caller sets the properties.
        /// </summary>
        private nmAutoSaveCtl nmAutoSaveCtl1;
        private System.ComponentModel.IContainer components;

        #region Формы
        public dlgAutoSave()
        {
            InitializeComponent();
            // Both calls must follow InitializeComponent, because they write into controls it
            // creates and overwrite the texts, help file and help keys it set.
            InitTextValuesnmMaindlgAutoSave();
            InitHelpTextValuesnmMaindlgAutoSave();
        }

        private void InitHelpTextValuesnmMaindlgAutoSave()
        {
            // Points help at the current language's location, replacing the "Ioso.chm" namespace
            // assigned in InitializeComponent.
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();

            helpProvider.SetHelpString(this.pbOk, nmMUI.nmMUISupportHelp.nmMain_dlgAutoSave_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(this.pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.pbOk, nmMUI.nmMUISupportHelp.nmMain_dlgAutoSave_Button_pbOk_helpProvider_HelpKeyword);

            helpProvider.SetHelpString(this.pbCancel, nmMUI.nmMUISupportHelp.nmMain_dlgAutoSave_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(this.pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(this.pbCancel, nmMUI.nmMUISupportHelp.nmMain_dlgAutoSave_Button_pbCancel_helpProvider_HelpKeyword);
        }

        private void InitTextValuesnmMaindlgAutoSave()
        {
            this.Text = nmMUI.nmMUISupportForm.nmMain_dlgAutoSave_Text;
            this.pbOk.Text = nmMUI.nmMUISupportForm.nmMain_dlgAutoSave_Button_pbOk_Text;
            this.pbCancel.Text = nmMUI.nmMUISupportForm.nmMain_dlgAutoSave_Button_pbCancel_Text;
        }
       
        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте 
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.pbOk = new System.Windows.Forms.Button();
            this.pbCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nmAutoSaveCtl1 = new nmMain.nmAutoSaveCtl();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.pbOk, "Project/Autosave_projekt.htm");
            this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(225, 162);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(105, 37);
            this.pbOk.TabIndex = 3;
            this.pbOk.Text = "OK";
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.pbCancel, "Project/Autosave_projekt.htm");
            this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
            this.pbCancel.Location = new System.Drawing.Point(336, 162);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(108, 37);
            this.pbCancel.TabIndex = 4;
            this.pbCancel.Text = "Отмена";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nmAutoSaveCtl1);
            this.groupBox1.Location = new System.Drawing.Point(10, 9);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, false);
            this.groupBox1.Size = new System.Drawing.Size(434, 147);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // nmAutoSaveCtl1
            // 
            this.nmAutoSaveCtl1.AutoSave = false;
            this.nmAutoSaveCtl1.Delay = 0;
            this.nmAutoSaveCtl1.EveryNum = 1;
            this.nmAutoSaveCtl1.Location = new System.Drawing.Point(8, 18);
            this.nmAutoSaveCtl1.Margin = new System.Windows.Forms.Padding(4);
            this.nmAutoSaveCtl1.Name = "nmAutoSaveCtl1";
            this.nmAutoSaveCtl1.Size = new System.Drawing.Size(421, 122);
            this.nmAutoSaveCtl1.TabIndex = 0;
            // 
            // dlgAutoSave
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(453, 209);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgAutoSave";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Автосохранение";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #endregion

        public int EveryNum
        {
            set { nmAutoSaveCtl1.EveryNum = value; }
            get { return nmAutoSaveCtl1.EveryNum; }
        }
        public int Delay
        {
            set { nmAutoSaveCtl1.Delay= value; }
            get { return nmAutoSaveCtl1.Delay; }
        }

        public bool AutoSave
        {
            set { nmAutoSaveCtl1.AutoSave = value; }
            get { return nmAutoSaveCtl1.AutoSave; }
        }

	}
}
