/*
 * Dialog that sets a new password for the active project's settings. The user types the password
 * twice, and on OK the two entries are compared. If they are equal, the hashed value is written to
 * nmProjInfoCls.ActiveProject, protected settings are hidden and the dialog closes with OK. A
 * mismatch shows a localized error and leaves the dialog open, since pbOk has no DialogResult of
 * its own and only the handler sets one. The Shown handler puts focus on the first field so typing
 * can start at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;

using nmWinControls;
using nmMUI;
using nmShared;
using nmProjInfo;


namespace nmMain
{
    /// <summary>
    /// Изменение пароля проекта.
    /// </summary>
    public class dlgChangeProjPassword : nmWinControls.nmForm
    {
        #region Конструктор

        /// <summary>
        /// Конструктор.
        /// </summary>
        public dlgChangeProjPassword()
        {
            InitializeComponent();
            InitTextValues();
        }

        /// <summary>
        /// Инициализация текстовый значений в контрола на векущий язык.
        /// </summary>
        private void InitTextValues()
        {
            
            this.lblInfo.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_lblInfo_Text;
            this.lblPassword.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_lblPassword_Text;
            this.lblPassword2.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_lblPassword2_Text;
            this.pbCancel.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_pbCancel_Text;
            this.pbOk.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_pbOk_Text;
            this.cbxHideProjSetings.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_cbxHideProjSetings_Text;
            this.Text = nmMUISupportForm.nmMain_dlgChangeProjPassword_Text;

        }

        #endregion

        #region Обработчики

        /// <summary>
        /// Обработчик события "Нажата Ок".
        /// </summary>
        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // String == is an ordinal, case-sensitive comparison, so the two entries must match
            // character for character.
            if (dfPassword.Text == dfPassword2.Text)
            {
                // Only the hash is stored. dlgCheckProjPassword compares against lornetroCrypto.Hash
                // of the typed text, so both dialogs must hash the same way.
                nmProjInfo.nmProjInfoCls.ActiveProject.Password = lornetroCrypto.Hash(dfPassword.Text);
                // Hides the protected project settings as part of the same OK, so they are already
                // hidden when the dialog returns.
                nmProjInfo.nmProjInfoCls.ActiveProject.ProtectedProjSettingsVisible = false;
                // Assigning DialogResult here is what closes the modal dialog; pressing Enter
                // reaches this handler too, because pbOk is the AcceptButton.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Neither field is cleared on mismatch, so the user can correct either entry and
                // press OK again.
                nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentSettings_dlgChangeProjPassword_NotEqual_Err_Msg);
            }
        }

        /// <summary>
        /// Обработчик события "Форма показана".
        /// </summary>
        private void dlgChangeProjPassword_Shown(object sender, System.EventArgs e)
        {
            // Shown fires once, when the form is first displayed and its controls exist.
            this.dfPassword.Focus();
        }

        #endregion

        #region Методы

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Инициализация компонентов.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dfPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.dfPassword2 = new System.Windows.Forms.TextBox();
            this.lblPassword2 = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblInfo = new System.Windows.Forms.Label();
            this.cbxHideProjSetings = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // dfPassword
            // 
            this.dfPassword.Location = new System.Drawing.Point(16, 66);
            this.dfPassword.Name = "dfPassword";
            this.dfPassword.Size = new System.Drawing.Size(348, 22);
            this.dfPassword.TabIndex = 13;
            this.dfPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 43);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(118, 17);
            this.lblPassword.TabIndex = 12;
            this.lblPassword.Text = "Введите пароль:";
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(244, 199);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(120, 34);
            this.pbCancel.TabIndex = 11;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(118, 199);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(120, 34);
            this.pbOk.TabIndex = 10;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dfPassword2
            // 
            this.dfPassword2.Location = new System.Drawing.Point(16, 130);
            this.dfPassword2.Name = "dfPassword2";
            this.dfPassword2.Size = new System.Drawing.Size(348, 22);
            this.dfPassword2.TabIndex = 15;
            this.dfPassword2.UseSystemPasswordChar = true;
            // 
            // lblPassword2
            // 
            this.lblPassword2.AutoSize = true;
            this.lblPassword2.Location = new System.Drawing.Point(12, 107);
            this.lblPassword2.Name = "lblPassword2";
            this.lblPassword2.Size = new System.Drawing.Size(134, 17);
            this.lblPassword2.TabIndex = 14;
            this.lblPassword2.Text = "Повторите пароль:";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(364, 25);
            this.lblInfo.TabIndex = 16;
            this.lblInfo.Text = "Защита паролем настроек проекта.";
            // 
            // cbxHideProjSetings
            // 
            this.cbxHideProjSetings.AutoSize = true;
            this.cbxHideProjSetings.Checked = true;
            this.cbxHideProjSetings.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxHideProjSetings.Location = new System.Drawing.Point(16, 169);
            this.cbxHideProjSetings.Name = "cbxHideProjSetings";
            this.cbxHideProjSetings.Size = new System.Drawing.Size(209, 21);
            this.cbxHideProjSetings.TabIndex = 17;
            this.cbxHideProjSetings.Text = "Скрыть настройки проекта";
            this.cbxHideProjSetings.UseVisualStyleBackColor = true;
            this.cbxHideProjSetings.Visible = false;
            // 
            // dlgChangeProjPassword
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(380, 252);
            this.Controls.Add(this.cbxHideProjSetings);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.dfPassword2);
            this.Controls.Add(this.lblPassword2);
            this.Controls.Add(this.dfPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgChangeProjPassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Новый пароль";
            this.Shown += new System.EventHandler(this.dlgChangeProjPassword_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox dfPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.TextBox dfPassword2;
        private System.Windows.Forms.Label lblPassword2;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.CheckBox cbxHideProjSetings;

    }
}
