/*
 * Dialog that asks for the project password before protected project settings can be changed. OK
 * hashes the typed text and compares it with the hash stored on nmProjInfoCls.ActiveProject. A
 * match closes the dialog with OK, and a mismatch shows a localized error and keeps it open.
 * Cancel or Esc closes it with Cancel, so DialogResult.OK means the password matched. Focus is
 * placed on the password field when the form appears.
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
    /// Проверка пароля для изменения настроек проекта.
    /// </summary>
    public class dlgCheckProjPassword : nmWinControls.nmForm
    {
        #region Конструктор
        /// <summary>
        /// Конструктор.
        /// </summary>
        public dlgCheckProjPassword()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the localized texts replace the designer's
            // Russian ones.
            InitTextValues();
        }

        /// <summary>
        /// Инициализация текстовый значений в контрола на векущий язык.
        /// </summary>
        private void InitTextValues()
        {
            this.lblInfo.Text = nmMUISupportForm.nmMain_dlgCheckProjPassword_lblInfo_Text;
            this.lblPassword.Text = nmMUISupportForm.dlgCheckProjPassword_lblPassword_Text;
            this.pbCancel.Text = nmMUISupportForm.nmMain_dlgCheckProjPassword_pbCancel_Text;
            this.pbOk.Text = nmMUISupportForm.nmMain_dlgCheckProjPassword_pbOk_Text;
            this.Text = nmMUISupportForm.nmMain_dlgCheckProjPassword_Text;
        }

        #endregion

        #region Обработчики

        /// <summary>
        /// Обработчик события "Нажата Ок".
        /// </summary>
        private void pbOk_Click(object sender, System.EventArgs e)
        {
            // Needs ActiveProject to be set. The stored hash is compared with the hash of the
            // typed text, so it must use the same lornetroCrypto.Hash as dlgChangeProjPassword.
            // Because pbOk has no DialogResult, a wrong password leaves the dialog open; only
            // Cancel closes it without OK.
            if (nmProjInfoCls.ActiveProject.Password == lornetroCrypto.Hash(dfPassword.Text))
                this.DialogResult = DialogResult.OK;
            else
                nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentSettings_dlgCheckProjPassword_Invalid_Err_Msg);
        }

        /// <summary>
        /// Обработчик события "Форма открыта".
        /// </summary>
        private void dlgCheckProjPassword_Shown(object sender, System.EventArgs e)
        {
            // Shown fires only once, when the form is first displayed, so focus moves to the
            // password field just at that moment.
            this.dfPassword.Focus();
        }
        
        #endregion

        #region Методы
        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The toolTip was created inside this container, so disposing the container also
                // disposes the toolTip.
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Инициализация компонентов.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pbCancel = new System.Windows.Forms.Button();
            this.pbOk = new System.Windows.Forms.Button();
            this.dfPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(222, 115);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(109, 34);
            this.pbCancel.TabIndex = 5;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(126, 115);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(90, 34);
            this.pbOk.TabIndex = 4;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // dfPassword
            // 
            this.dfPassword.Location = new System.Drawing.Point(16, 67);
            this.dfPassword.Name = "dfPassword";
            this.dfPassword.Size = new System.Drawing.Size(315, 26);
            this.dfPassword.TabIndex = 9;
            this.dfPassword.UseSystemPasswordChar = true;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 34);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(139, 20);
            this.lblPassword.TabIndex = 8;
            this.lblPassword.Text = "Введите пароль:";
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(10, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(339, 25);
            this.lblInfo.TabIndex = 17;
            this.lblInfo.Text = "Настройка проекта защищена паролем.";
            // 
            // dlgCheckProjPassword
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(348, 161);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.dfPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgCheckProjPassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ввод пароля";
            this.Shown += new System.EventHandler(this.dlgCheckProjPassword_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion
        /// <summary>
        /// Created in InitializeComponent together with the toolTip it owns; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.TextBox dfPassword;
        private System.Windows.Forms.Label lblPassword;        
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblInfo;

    }
}
