namespace nmTaskSetting
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for dlgTaskNew.
    /// </summary>
    public class dlgTaskNew : nmWinControls.nmForm
    {
        private System.Windows.Forms.TextBox dfTaskDesc;
        private System.Windows.Forms.TextBox dfTaskName;
        private System.Windows.Forms.Label lblTaskDesc;
        private System.Windows.Forms.Label lblTaskName;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public dlgTaskNew()
        {
            InitializeComponent();

            InitTextValuesnmTaskSettingdlgTaskNew();
            InitHelpTextValuesnmTaskSettingdlgTaskNew();
        }		

        /// <summary>
        /// Подставляет текстовые значения на нужном языке в dlgTaskNew(nmTaskSetting).
        /// </summary>
        private void InitTextValuesnmTaskSettingdlgTaskNew()
        {
            lblTaskDesc.Text = nmMUI.nmMUISupportForm.nmTaskSetting_dlgTaskNew_Label_lblTaskDesc_Text;
            lblTaskName.Text = nmMUI.nmMUISupportForm.nmTaskSetting_dlgTaskNew_Label_lblTaskName_Text;
            pbCancel.Text = nmMUI.nmMUISupportForm.nmTaskSetting_dlgTaskNew_Button_pbCancel_Text;
            pbOk.Text = nmMUI.nmMUISupportForm.nmTaskSetting_dlgTaskNew_Button_pbOk_Text;
        }

        /// <summary>
        /// Подставляет текстовые подсказки на нужном языке в dlgTaskNew(nmTaskSetting).
        /// </summary>
        private void InitHelpTextValuesnmTaskSettingdlgTaskNew()
        {
            helpProvider.HelpNamespace = nmMUI.nmMuiSettings.GetPathToCurrentLang();
            helpProvider.SetHelpString(dfTaskDesc, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_TextBox_dfTaskDesc_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(dfTaskDesc, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(dfTaskDesc, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_TextBox_dfTaskDesc_helpProvider_HelpKeyword);
            
            helpProvider.SetHelpString(dfTaskName, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(dfTaskName, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(dfTaskName, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_TextBox_dfTaskName_helpProvider_HelpKeyword);
            
            helpProvider.SetHelpString(pbCancel, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_Button_pbCancel_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbCancel, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_Button_pbCancel_helpProvider_HelpKeyword);
            
            helpProvider.SetHelpString(pbOk, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_Button_pbOk_helpProvider_HelpString);
            helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
            helpProvider.SetHelpKeyword(pbOk, nmMUI.nmMUISupportHelp.nmTaskSetting_dlgTaskNew_Button_pbOk_helpProvider_HelpKeyword);
        }



        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dfTaskDesc = new System.Windows.Forms.TextBox();
			this.dfTaskName = new System.Windows.Forms.TextBox();
			this.lblTaskDesc = new System.Windows.Forms.Label();
			this.lblTaskName = new System.Windows.Forms.Label();
			this.pbCancel = new System.Windows.Forms.Button();
			this.pbOk = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// dfTaskDesc
			// 
			this.dfTaskDesc.AcceptsReturn = true;
			this.dfTaskDesc.AcceptsTab = true;
			this.helpProvider.SetHelpKeyword(this.dfTaskDesc, "Setting_task/Add_task.htm");
			this.helpProvider.SetHelpNavigator(this.dfTaskDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfTaskDesc, "Поле ввода краткого описания задачи.");
			this.dfTaskDesc.Location = new System.Drawing.Point(10, 91);
			this.dfTaskDesc.Multiline = true;
			this.dfTaskDesc.Name = "dfTaskDesc";
			this.helpProvider.SetShowHelp(this.dfTaskDesc, true);
			this.dfTaskDesc.Size = new System.Drawing.Size(441, 149);
			this.dfTaskDesc.TabIndex = 17;
			this.dfTaskDesc.Text = "dfTaskDesc";
			// 
			// dfTaskName
			// 
			this.helpProvider.SetHelpKeyword(this.dfTaskName, "Setting_task/Add_task.htm");
			this.helpProvider.SetHelpNavigator(this.dfTaskName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfTaskName, "Поле ввода названия задачи.");
			this.dfTaskName.Location = new System.Drawing.Point(10, 36);
			this.dfTaskName.Name = "dfTaskName";
			this.helpProvider.SetShowHelp(this.dfTaskName, true);
			this.dfTaskName.Size = new System.Drawing.Size(441, 22);
			this.dfTaskName.TabIndex = 16;
			this.dfTaskName.Text = "dfTaskName";
			// 
			// lblTaskDesc
			// 
			this.lblTaskDesc.Location = new System.Drawing.Point(10, 63);
			this.lblTaskDesc.Name = "lblTaskDesc";
			this.helpProvider.SetShowHelp(this.lblTaskDesc, false);
			this.lblTaskDesc.Size = new System.Drawing.Size(441, 27);
			this.lblTaskDesc.TabIndex = 15;
			this.lblTaskDesc.Text = "Описание задачи:";
			this.lblTaskDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTaskName
			// 
			this.lblTaskName.Location = new System.Drawing.Point(10, 8);
			this.lblTaskName.Name = "lblTaskName";
			this.helpProvider.SetShowHelp(this.lblTaskName, false);
			this.lblTaskName.Size = new System.Drawing.Size(441, 27);
			this.lblTaskName.TabIndex = 14;
			this.lblTaskName.Text = "Название задачи:";
			this.lblTaskName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_task/Add_task.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(361, 254);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(90, 28);
			this.pbCancel.TabIndex = 13;
			this.pbCancel.Text = "Отмена";
			this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
			// 
			// pbOk
			// 
			this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_task/Add_task.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(264, 254);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(90, 28);
			this.pbOk.TabIndex = 12;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Lornetro.chm";
			// 
			// dlgTaskNew
			// 
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(462, 290);
			this.Controls.Add(this.dfTaskDesc);
			this.Controls.Add(this.dfTaskName);
			this.Controls.Add(this.lblTaskDesc);
			this.Controls.Add(this.lblTaskName);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.helpProvider.SetHelpKeyword(this, "");
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgTaskNew";
			this.helpProvider.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Task properties";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void pbOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

        public string TaskName
        {
            get { return dfTaskName.Text; }
            set { dfTaskName.Text = value; }
        }

        public string TaskDescription
        {
            get { return dfTaskDesc.Text; }
            set { dfTaskDesc.Text = value; }
        }
    }
}
