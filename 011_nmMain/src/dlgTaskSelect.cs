/*
 * Lets the user pick one task from a collection and ends with one of three results: OK, Cancel, or
 * Yes from the settings button. Each constructor builds the controls, applies localized captions
 * and help, then fills the list through TaskInfoUpdate, which can also be called later to reload
 * it. Choosing an item shows its Description below the list, and the caller reads the chosen
 * position through TaskSelected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using nmMUI;
using nmProjInfo;
using nmWinControls;


namespace nmMain
{
	public class dlgTaskSelect : nmForm
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.TextBox dfTaskDesc;
		private System.Windows.Forms.Label lblTaskDesc;
		private System.Windows.Forms.ListBox lstTasks;
		private System.Windows.Forms.Label lblTaskNameSelect;
		private System.Windows.Forms.Button pbEdit;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;

		private System.ComponentModel.IContainer components;

		public dlgTaskSelect()
		{
			InitializeComponent();
			InitTextValuesnmMaindlgTaskSelect();
			InitHelpTextValuesnmMaindlgTaskSelect();
			// A null collection leaves the list empty and the description blank.
			TaskInfoUpdate(null);
		}

		public dlgTaskSelect(nmProjInfo.nmTaskInfoCln Tasks)
		{
			InitializeComponent();
			InitTextValuesnmMaindlgTaskSelect();
			InitHelpTextValuesnmMaindlgTaskSelect();
			TaskInfoUpdate(Tasks);
		}

		private void InitTextValuesnmMaindlgTaskSelect()
		{
			Text = nmMUISupportForm.nmMain_dlgTaskSelect_Text;
			pbCancel.Text = nmMUISupportForm.nmMain_dlgTaskSelect_Button_pbCancel_Text;
			pbOk.Text = nmMUISupportForm.nmMain_dlgTaskSelect_Button_pbOk_Text;
			lblTaskDesc.Text = nmMUISupportForm.nmMain_dlgTaskSelect_Label_lblTaskDesc_Text;
			lblTaskNameSelect.Text = nmMUISupportForm.nmMain_dlgTaskSelect_Label_lblTaskNameSelect_Text;
			pbEdit.Text = nmMUISupportForm.nmMain_dlgTaskSelect_Button_pbEdit_Text;
		}

		private void InitHelpTextValuesnmMaindlgTaskSelect()
		{
			// Replaces the designer's help file with the one for the current language.
			helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();

			// The list, the description box and each of the three buttons get a help string, a
			// Topic navigator and a keyword; the two labels get none.
			helpProvider.SetHelpString(lstTasks,
				nmMUISupportHelp.nmMain_dlgTaskSelect_ListBox_lstTasks_helpProvider_HelpString);

			helpProvider.SetHelpNavigator(lstTasks,
				HelpNavigator.Topic);

			helpProvider.SetHelpKeyword(lstTasks,
				nmMUISupportHelp.nmMain_dlgTaskSelect_ListBox_lstTasks_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(dfTaskDesc,
				nmMUISupportHelp.nmMain_dlgTaskSelect_TextBox_dfTaskDesc_helpProvider_HelpString);

			helpProvider.SetHelpNavigator(dfTaskDesc,
				HelpNavigator.Topic);

			helpProvider.SetHelpKeyword(dfTaskDesc,
				nmMUISupportHelp.nmMain_dlgTaskSelect_TextBox_dfTaskDesc_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbEdit,
				nmMUISupportHelp.nmMain_dlgTaskSelect_Button_pbEdit_helpProvider_HelpString);

			helpProvider.SetHelpNavigator(pbEdit,
				HelpNavigator.Topic);

			helpProvider.SetHelpKeyword(pbEdit,
				nmMUISupportHelp.nmMain_dlgTaskSelect_Button_pbEdit_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbOk,
				nmMUISupportHelp.nmMain_dlgTaskSelect_Button_pbOk_helpProvider_HelpString);

			helpProvider.SetHelpNavigator(pbOk,
				HelpNavigator.Topic);

			helpProvider.SetHelpKeyword(pbOk,
				nmMUISupportHelp.nmMain_dlgTaskSelect_Button_pbOk_helpProvider_HelpKeyword);

			helpProvider.SetHelpString(pbCancel,
				nmMUISupportHelp.nmMain_dlgTaskSelect_Button_pbCancel_helpProvider_HelpString);

			helpProvider.SetHelpNavigator(pbCancel,
				HelpNavigator.Topic);

			helpProvider.SetHelpKeyword(pbCancel,
				nmMUISupportHelp.nmMain_dlgTaskSelect_Button_pbCancel_helpProvider_HelpKeyword);
		}


		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.dfTaskDesc = new System.Windows.Forms.TextBox();
            this.lblTaskDesc = new System.Windows.Forms.Label();
            this.lblTaskNameSelect = new System.Windows.Forms.Label();
            this.lstTasks = new System.Windows.Forms.ListBox();
            this.pbEdit = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений.");
            this.pbCancel.Location = new System.Drawing.Point(563, 398);
            this.pbCancel.Name = "pbCancel";
            this.helpProvider.SetShowHelp(this.pbCancel, true);
            this.pbCancel.Size = new System.Drawing.Size(120, 33);
            this.pbCancel.TabIndex = 7;
            this.pbCancel.Text = "Отмена";
            this.pbCancel.Click += new System.EventHandler(this.pbCancel_Click);
            // 
            // pbOk
            // 
            this.pbOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
            this.pbOk.Location = new System.Drawing.Point(423, 398);
            this.pbOk.Name = "pbOk";
            this.helpProvider.SetShowHelp(this.pbOk, true);
            this.pbOk.Size = new System.Drawing.Size(120, 33);
            this.pbOk.TabIndex = 6;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dfTaskDesc
            // 
            this.helpProvider.SetHelpString(this.dfTaskDesc, "Описание выбранной задачи.");
            this.dfTaskDesc.Location = new System.Drawing.Point(13, 257);
            this.dfTaskDesc.Multiline = true;
            this.dfTaskDesc.Name = "dfTaskDesc";
            this.dfTaskDesc.ReadOnly = true;
            this.helpProvider.SetShowHelp(this.dfTaskDesc, true);
            this.dfTaskDesc.Size = new System.Drawing.Size(666, 117);
            this.dfTaskDesc.TabIndex = 21;
            this.dfTaskDesc.Text = "dfTaskDesc";
            // 
            // lblTaskDesc
            // 
            this.lblTaskDesc.Location = new System.Drawing.Point(11, 223);
            this.lblTaskDesc.Name = "lblTaskDesc";
            this.helpProvider.SetShowHelp(this.lblTaskDesc, false);
            this.lblTaskDesc.Size = new System.Drawing.Size(160, 34);
            this.lblTaskDesc.TabIndex = 24;
            this.lblTaskDesc.Text = "Описание задачи:";
            // 
            // lblTaskNameSelect
            // 
            this.lblTaskNameSelect.Location = new System.Drawing.Point(13, 11);
            this.lblTaskNameSelect.Name = "lblTaskNameSelect";
            this.helpProvider.SetShowHelp(this.lblTaskNameSelect, false);
            this.lblTaskNameSelect.Size = new System.Drawing.Size(666, 35);
            this.lblTaskNameSelect.TabIndex = 18;
            this.lblTaskNameSelect.Text = "Выберите задачу из списка:";
            this.lblTaskNameSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lstTasks
            // 
            this.helpProvider.SetHelpString(this.lstTasks, "Список задач проекта.");
            this.lstTasks.ItemHeight = 20;
            this.lstTasks.Location = new System.Drawing.Point(13, 47);
            this.lstTasks.Name = "lstTasks";
            this.lstTasks.ScrollAlwaysVisible = true;
            this.helpProvider.SetShowHelp(this.lstTasks, true);
            this.lstTasks.Size = new System.Drawing.Size(666, 124);
            this.lstTasks.TabIndex = 22;
            this.lstTasks.SelectedIndexChanged += new System.EventHandler(this.lstTasks_SelectedIndexChanged);
            // 
            // pbEdit
            // 
            this.pbEdit.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.helpProvider.SetHelpString(this.pbEdit, "Переход к редактированию настроей задачи.");
            this.pbEdit.Location = new System.Drawing.Point(13, 398);
            this.pbEdit.Name = "pbEdit";
            this.helpProvider.SetShowHelp(this.pbEdit, true);
            this.pbEdit.Size = new System.Drawing.Size(120, 33);
            this.pbEdit.TabIndex = 23;
            this.pbEdit.Text = "Настройки";
            this.pbEdit.Click += new System.EventHandler(this.pbEdit_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Lornetro.chm";
            // 
            // dlgTaskSelect
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(692, 448);
            this.Controls.Add(this.pbEdit);
            this.Controls.Add(this.lstTasks);
            this.Controls.Add(this.dfTaskDesc);
            this.Controls.Add(this.lblTaskDesc);
            this.Controls.Add(this.lblTaskNameSelect);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgTaskSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Выбор задачи";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
 
		public void TaskInfoUpdate(nmProjInfo.nmTaskInfoCln Tasks)
		{
			// The list and description are cleared first, so a reload replaces the old tasks
			// rather than adding to them.
			lstTasks.Items.Clear();
			dfTaskDesc.Text = "";
			if(Tasks != null)
			{
				nmProjInfo.nmTaskInfo[] taskList = Tasks.ToArray(0);
				if(taskList != null)
				{
					// The task objects themselves are stored as items; the ListBox shows their
					// ToString text, and the selection handler casts items back to nmTaskInfo.
					lstTasks.Items.AddRange(taskList);
				}
			}
		}

		private void pbOk_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes a modally shown dialog with that result.
			DialogResult = DialogResult.OK;
		}

		private void pbCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void pbEdit_Click(object sender, System.EventArgs e)
		{
			// Yes lets the caller tell the settings button apart from OK.
			DialogResult = DialogResult.Yes;
		}

		private void lstTasks_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, which gives an empty description;
			// otherwise an index of 2, say, shows the Description of the third task.
			dfTaskDesc.Text = (lstTasks.SelectedIndex < 0) ?
				"":
				((nmProjInfo.nmTaskInfo)lstTasks.Items[lstTasks.SelectedIndex]).Description;
		}
		/// <summary>
		/// Returns -1 when no task is chosen. Setting it selects that item and raises
		/// SelectedIndexChanged, which fills the description; values below -1, or at or above the
		/// item count, throw ArgumentOutOfRangeException.
		/// </summary>
		public int TaskSelected
		{
			get
			{
				return lstTasks.SelectedIndex;
			}
			set
			{
				lstTasks.SelectedIndex = value;
			}
		}
	}
} // of namespace nmMain
