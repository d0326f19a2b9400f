/*
 * A modal dialog for renaming the project's selected task, editing its description and choosing
 * how the modified task's search history is formed. The constructor that takes the project loads
 * the selected task's name and description and may disable two of the three history options.
 * Editing the name unlocks the description only while the name differs, ignoring case, from the
 * task's current name, and the restore button reverts both fields. OK rejects a name already used
 * by another task, otherwise writes name and description back to the selected task and closes with
 * DialogResult.OK, and TaskModifyType then reports the chosen history option.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using nmWinControls;
using nmProjInfo;
using nmMUI;
using nmSharedConst;

namespace nmTaskSetting
{
	/// <summary>
	/// Summary description for dlgTaskModify.
	/// </summary>
	public class dlgTaskModify : nmForm
	{
		private System.Windows.Forms.Button pbCancel;
		private System.Windows.Forms.Button pbOk;
		private System.Windows.Forms.TextBox dfTaskDesc;
		private System.Windows.Forms.TextBox dfTaskName;
		private System.Windows.Forms.Label lblTaskDesc;
		private System.Windows.Forms.Label lblTaskName;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbTotalRemove;
		private System.Windows.Forms.RadioButton rbPartRemove;
		private System.Windows.Forms.RadioButton rbRevize;
		private System.Windows.Forms.Button pbTaskNameRestore;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Project whose Tasks.SelectedTask every handler reads or writes; only the second
		/// constructor assigns it, so the handlers need that constructor.
		/// </summary>
		private nmProjInfoCls m_ProjInfo;

		public dlgTaskModify()
		{
			InitializeComponent();
			InitTextValuesnmTaskSettingdlgTaskModify();
			InitHelpTextValuesnmTaskSettingdlgTaskModify();
		}

		public dlgTaskModify(nmProjInfoCls nmpiProj) {
			InitializeComponent();
			// The localized captions and help values run after InitializeComponent because they
			// overwrite the designer's Russian strings and help file.
			InitTextValuesnmTaskSettingdlgTaskModify();
			InitHelpTextValuesnmTaskSettingdlgTaskModify();

			// Must be assigned before the name box is filled below, since setting dfTaskName.Text
			// raises TextChanged and its handler reads m_ProjInfo.
			m_ProjInfo = nmpiProj;

			nmTaskInfo nmtiTask = nmpiProj.Tasks.SelectedTask;

			// With any input parameter, or with an algorithm other than IOSOAlgID, only
			// rbTotalRemove stays usable; it is checked by default, so the choice remains valid.
			if (nmtiTask.InParams.GetEnumCount() > 0 ||
				nmtiTask.Algorithms.CurrentAlgID != nmTaskAlgorithms.IOSOAlgID) {
					rbRevize.Enabled = rbPartRemove.Enabled = false;
			}

			// The name equals the task's own name here, so the TextChanged handler keeps the
			// description read-only.
			dfTaskName.Text = nmtiTask.Name;
			dfTaskDesc.Text = nmtiTask.Description;
		}

		private void InitHelpTextValuesnmTaskSettingdlgTaskModify(){			
			// Replaces the designer's help file with the path for the current interface language.
			helpProvider.HelpNamespace= nmMuiSettings.GetPathToCurrentLang();
			
			helpProvider.SetHelpString(pbCancel, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_Button_pbCancel_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbCancel, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbCancel, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_Button_pbCancel_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbOk, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_Button_pbOk_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbOk, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbOk, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_Button_pbOk_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfTaskDesc, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_TextBox_dfTaskDesc_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfTaskDesc, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfTaskDesc, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_TextBox_dfTaskDesc_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(dfTaskName, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_TextBox_dfTaskName_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(dfTaskName, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(dfTaskName, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_TextBox_dfTaskName_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbTotalRemove, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbTotalRemove, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbTotalRemove, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbPartRemove, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbPartRemove, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbPartRemove, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(rbRevize, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(rbRevize, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(rbRevize, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_helpProvider_HelpKeyword);
			helpProvider.SetHelpString(pbTaskNameRestore, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_helpProvider_HelpString);
			helpProvider.SetHelpNavigator(pbTaskNameRestore, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(pbTaskNameRestore, nmMUISupportHelp.nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_helpProvider_HelpKeyword);
		}

		private void InitTextValuesnmTaskSettingdlgTaskModify(){
			this.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Text;
			pbCancel.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Button_pbCancel_Text;
			pbOk.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Button_pbOk_Text;
			lblTaskDesc.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Label_lblTaskDesc_Text;
			lblTaskName.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Label_lblTaskName_Text;
			label1.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Label_label1_Text;
			rbTotalRemove.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_RadioButton_rbTotalRemove_Text;
			rbPartRemove.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_RadioButton_rbPartRemove_Text;
			rbRevize.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_RadioButton_rbRevize_Text;
			pbTaskNameRestore.Text = nmMUISupportForm.nmTaskSetting_dlgTaskModify_Button_pbTaskNameRestore_Text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components such as the tooltip are released only on an explicit Dispose, not
			// from a finalizer.
			if( disposing )
			{
				if (components != null) 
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
			this.dfTaskDesc = new System.Windows.Forms.TextBox();
			this.dfTaskName = new System.Windows.Forms.TextBox();
			this.lblTaskDesc = new System.Windows.Forms.Label();
			this.lblTaskName = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.rbTotalRemove = new System.Windows.Forms.RadioButton();
			this.rbPartRemove = new System.Windows.Forms.RadioButton();
			this.rbRevize = new System.Windows.Forms.RadioButton();
			this.pbTaskNameRestore = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// pbCancel
			// 
			this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.pbCancel, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.pbCancel, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbCancel, "Закрытие диалогового окна без сохранения изменений в значениях параметров.");
			this.pbCancel.Location = new System.Drawing.Point(300, 296);
			this.pbCancel.Name = "pbCancel";
			this.helpProvider.SetShowHelp(this.pbCancel, true);
			this.pbCancel.Size = new System.Drawing.Size(75, 23);
			this.pbCancel.TabIndex = 15;
			this.pbCancel.Text = "Отмена";
			// 
			// pbOk
			// 
			this.helpProvider.SetHelpKeyword(this.pbOk, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.pbOk, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbOk, "Закрытие диалогового окна с применением и сохранением всех внесенных изменений.");
			this.pbOk.Location = new System.Drawing.Point(214, 296);
			this.pbOk.Name = "pbOk";
			this.helpProvider.SetShowHelp(this.pbOk, true);
			this.pbOk.Size = new System.Drawing.Size(75, 23);
			this.pbOk.TabIndex = 14;
			this.pbOk.Text = "OK";
			this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
			// 
			// dfTaskDesc
			// 
			this.helpProvider.SetHelpKeyword(this.dfTaskDesc, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.dfTaskDesc, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfTaskDesc, "Поле ввода краткого описания модифицированной задачи. Поле становится активным, е" +
				"сли изменить имя существующей задачи.");
			this.dfTaskDesc.Location = new System.Drawing.Point(8, 80);
			this.dfTaskDesc.Multiline = true;
			this.dfTaskDesc.Name = "dfTaskDesc";
			this.dfTaskDesc.ReadOnly = true;
			this.helpProvider.SetShowHelp(this.dfTaskDesc, true);
			this.dfTaskDesc.Size = new System.Drawing.Size(368, 96);
			this.dfTaskDesc.TabIndex = 21;
			this.dfTaskDesc.Text = "dfTaskDesc";
			// 
			// dfTaskName
			// 
			this.helpProvider.SetHelpKeyword(this.dfTaskName, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.dfTaskName, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.dfTaskName, "Поле ввода имени модифицированной задачи. Чтобы восстановить имя существующей зада" +
				"чи нажмите кнопку \"X\".");
			this.dfTaskName.Location = new System.Drawing.Point(8, 32);
			this.dfTaskName.Name = "dfTaskName";
			this.helpProvider.SetShowHelp(this.dfTaskName, true);
			this.dfTaskName.Size = new System.Drawing.Size(349, 20);
			this.dfTaskName.TabIndex = 20;
			this.dfTaskName.Text = "dfTaskName";
			this.dfTaskName.TextChanged += new System.EventHandler(this.dfTaskName_TextChanged);
			// 
			// lblTaskDesc
			// 
			this.helpProvider.SetHelpKeyword(this.lblTaskDesc, "");
			this.lblTaskDesc.Location = new System.Drawing.Point(8, 62);
			this.lblTaskDesc.Name = "lblTaskDesc";
			this.helpProvider.SetShowHelp(this.lblTaskDesc, false);
			this.lblTaskDesc.Size = new System.Drawing.Size(368, 19);
			this.lblTaskDesc.TabIndex = 19;
			this.lblTaskDesc.Text = "Описание задачи:";
			this.lblTaskDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTaskName
			// 
			this.helpProvider.SetHelpKeyword(this.lblTaskName, "");
			this.lblTaskName.Location = new System.Drawing.Point(8, 14);
			this.lblTaskName.Name = "lblTaskName";
			this.helpProvider.SetShowHelp(this.lblTaskName, false);
			this.lblTaskName.Size = new System.Drawing.Size(368, 19);
			this.lblTaskName.TabIndex = 18;
			this.lblTaskName.Text = "Имя задачи:";
			this.lblTaskName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.helpProvider.SetHelpKeyword(this.label1, "");
			this.label1.Location = new System.Drawing.Point(8, 190);
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, false);
			this.label1.Size = new System.Drawing.Size(368, 24);
			this.label1.TabIndex = 22;
			this.label1.Text = "Тип формирования истории поиска модифицированной задачи:";
			// 
			// rbTotalRemove
			// 
			this.rbTotalRemove.Checked = true;
			this.helpProvider.SetHelpKeyword(this.rbTotalRemove, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.rbTotalRemove, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbTotalRemove, "Полное удаление истории оптимизации существующей задачи. Модифицированная задача" +
				" будет добавлена в проект без истории.");
			this.rbTotalRemove.Location = new System.Drawing.Point(8, 214);
			this.rbTotalRemove.Name = "rbTotalRemove";
			this.helpProvider.SetShowHelp(this.rbTotalRemove, true);
			this.rbTotalRemove.Size = new System.Drawing.Size(360, 24);
			this.rbTotalRemove.TabIndex = 23;
			this.rbTotalRemove.TabStop = true;
			this.rbTotalRemove.Text = "модифицированная задача не имеет истории поиска ";
			// 
			// rbPartRemove
			// 
			this.helpProvider.SetHelpKeyword(this.rbPartRemove, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.rbPartRemove, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbPartRemove, "Удаление истории оптимизации существующей задачи с сохранением точек из плана эк" +
				"сперимента, удовлетворяющих модифицированной задаче.");
			this.rbPartRemove.Location = new System.Drawing.Point(8, 238);
			this.rbPartRemove.Name = "rbPartRemove";
			this.helpProvider.SetShowHelp(this.rbPartRemove, true);
			this.rbPartRemove.Size = new System.Drawing.Size(360, 24);
			this.rbPartRemove.TabIndex = 24;
			this.rbPartRemove.Text = "формируется из плана эксперимента исходной задачи";
			// 
			// rbRevize
			// 
			this.helpProvider.SetHelpKeyword(this.rbRevize, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.rbRevize, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.rbRevize, "Удаление истории оптимизации существующей задачи с сохранением точек из всей ист" +
				"ории, перспективных для поиска решения модифицированной задачи.");
			this.rbRevize.Location = new System.Drawing.Point(8, 262);
			this.rbRevize.Name = "rbRevize";
			this.helpProvider.SetShowHelp(this.rbRevize, true);
			this.rbRevize.Size = new System.Drawing.Size(360, 24);
			this.rbRevize.TabIndex = 25;
			this.rbRevize.Text = "формируется из всей истории поиска исходной задачи";
			// 
			// pbTaskNameRestore
			// 
			this.helpProvider.SetHelpKeyword(this.pbTaskNameRestore, "Setting_task/modification_task.htm");
			this.helpProvider.SetHelpNavigator(this.pbTaskNameRestore, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this.pbTaskNameRestore, "Восстановление названия существующей задачи.");
			this.pbTaskNameRestore.Location = new System.Drawing.Point(357, 32);
			this.pbTaskNameRestore.Name = "pbTaskNameRestore";
			this.helpProvider.SetShowHelp(this.pbTaskNameRestore, true);
			this.pbTaskNameRestore.Size = new System.Drawing.Size(18, 19);
			this.pbTaskNameRestore.TabIndex = 26;
			this.pbTaskNameRestore.Text = "X";
			this.pbTaskNameRestore.Click += new System.EventHandler(this.pbTaskNameRestore_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "Ioso.chm";
			// 
			// dlgTaskModify
			// 
			this.helpProvider.SetHelpKeyword(this, "");
			this.AcceptButton = this.pbOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.pbCancel;
			this.ClientSize = new System.Drawing.Size(388, 331);
			this.Controls.Add(this.pbTaskNameRestore);
			this.Controls.Add(this.rbRevize);
			this.Controls.Add(this.rbPartRemove);
			this.Controls.Add(this.rbTotalRemove);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.dfTaskDesc);
			this.Controls.Add(this.dfTaskName);
			this.Controls.Add(this.lblTaskDesc);
			this.Controls.Add(this.lblTaskName);
			this.Controls.Add(this.pbCancel);
			this.Controls.Add(this.pbOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgTaskModify";
			this.helpProvider.SetShowHelp(this, false);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Модификация задачи";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void pbTaskNameRestore_Click(object sender, EventArgs e) {
			// Reverts both fields to the task's stored values and locks the description again,
			// even if TextChanged already did so.
			dfTaskName.Text = m_ProjInfo.Tasks.SelectedTask.Name;
			dfTaskDesc.Text = m_ProjInfo.Tasks.SelectedTask.Description;
			dfTaskDesc.ReadOnly = true;
		}

		private void dfTaskName_TextChanged(object sender, EventArgs e) {
			// Comparison ignores case: for a task named "Task1", typing "TASK1" keeps the
			// description locked, while "Task2" unlocks it.
			dfTaskDesc.ReadOnly = m_ProjInfo.Tasks.SelectedTask.Name.ToUpper().Equals(dfTaskName.Text.ToUpper());
		}

		private void pbOk_Click(object sender, EventArgs e) {
			nmTaskInfo nmtiSelectedTask = m_ProjInfo.Tasks.SelectedTask;
			string strNewName = dfTaskName.Text.ToUpper();

			// Every task except the selected one, matched by reference, is checked
			// case-insensitively, so "task2" clashes with an existing "Task2"; on a clash a
			// message is shown and the dialog stays open because DialogResult is not set.
			foreach (nmTaskInfo nmti in m_ProjInfo.Tasks) {
				if (nmti != nmtiSelectedTask && strNewName.Equals(nmti.Name.ToUpper())) {
					nmMessageBox.Show(this, nmMUISupport.nmTaskSettingdlgTaskModifyTaskNameSetTextMsg, nmMUISupport.nmTaskSettingdlgTaskModifyTaskNameSetCaptionMsg, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return;
				}
			}

			// The name is saved as typed; the upper-cased copy served only for comparison.
			m_ProjInfo.Tasks.SelectedTask.Name = dfTaskName.Text;
			m_ProjInfo.Tasks.SelectedTask.Description = dfTaskDesc.Text;

			// pbOk has no DialogResult of its own, so this assignment is what closes the dialog
			// after a successful save.
			this.DialogResult = DialogResult.OK;
		}

		public nmTaskModifyType TaskModifyType {
			get {
				// Options are tested in order Total, Part, Revise; Undefined is returned only when
				// none is checked.
				if (rbTotalRemove.Checked)
					return nmTaskModifyType.nmTMT_Total;
				if (rbPartRemove.Checked)
					return nmTaskModifyType.nmTMT_Part;
				if (rbRevize.Checked)
					return nmTaskModifyType.nmTMT_Revise;

				return nmTaskModifyType.nmTMT_Undefined;
			}
		}
	}
}
