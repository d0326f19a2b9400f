/*
 * Asks for the current password and a new one twice, then sends a change-password command over the
 * connection set by Init, which must be called before the dialog is shown. OK has no DialogResult
 * of its own, so the dialog closes with OK only when the first line of the server's reply is true.
 * Every other outcome shows an error and keeps the dialog open; Cancel closes it with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using nmShared;
using nmWinControls;

namespace nmProjSettings
{
    public class dlgLogin : nmForm
    {
        #region Variables
        /// <summary>
        /// Target of the command; Init sets it and also uses it for the window title.
        /// </summary>
        private nmShared.IConnectionInfo _connection;
        #endregion

        #region nonGenWindows Components Region
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button pbCancel;
        private System.Windows.Forms.Button pbOk;
        private System.Windows.Forms.Label lblLogin;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox dfLogin;
        private System.Windows.Forms.TextBox dfPassword;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        #endregion nonGenWindows Components Region
        private System.Windows.Forms.TextBox dfPasswordNew;
        private System.Windows.Forms.Label lblNewPassword;
        private System.Windows.Forms.TextBox dfPasswordNew2;
        private System.Windows.Forms.Label lblNewPassword2;

        #region Methods
        public dlgLogin()
        {
            InitializeComponent();
            InitTextValues();
        }

        /// <summary>
        /// Clears every password field, replacing the placeholder text set by the designer, and
        /// fills the read-only login box from the connection's user name.
        /// </summary>
        public void Init(nmShared.IConnectionInfo connection)
        {
            this._connection = connection;
            Text = String.Format(nmMUI.nmMUISupport.csAgentLogin_Text, _connection.ToString());
            dfLogin.Text = _connection.UserName;
            dfPassword.Text = "";
            dfPasswordNew.Text = dfPasswordNew2.Text = "";
        }

        private void InitTextValues()
        {
            // These fixed title and label texts are set at construction; Init later replaces the
            // title.
            Text = "Смена пароля";
            lblLogin.Text = "Имя пользователя:";
            lblPassword.Text = "Текущий пароль:";
            lblNewPassword.Text = "Новый пароль:";
            lblNewPassword2.Text = "Повторите новый пароль:";
        }

        private void pbOk_Click(object sender, System.EventArgs e)
        {

            // Matching new passwords are the only precondition checked here; two empty fields also
            // match.
            if (dfPasswordNew.Text == dfPasswordNew2.Text)
            {
                nmNetworkTools.nmNtwrkClient client =
                    new nmNetworkTools.nmNtwrkClient(nmNetworkTools.nmNtwrkClient.OBJECTS_ID_LIST.dlgLoginID, "Login");
                client.LogIsLocked = SharedLog.LogIsLocked;
                
                // The command is one tab-separated line: the verb, then the login, the current
                // password and the new password.
                string strCmd = string.Format("ChangePassword\t{0}\t{1}\t{2}", dfLogin.Text, dfPassword.Text, dfPasswordNew.Text);
                string strRes =
                    nmDataConvert.StringFromByteArray(client.SynCommandExec((int)nmNetworkTools.nmNtwrkClient.CLIENT_COMMAND_TYPE.COMMAND_TYPE_CHECK_FUNCTIONAL,
                        _connection, 
                        strCmd,
                        nmProjInfo.nmProjInfoCls.ActiveProject.RunConditions.IgnoreSchedule), nmSharedConst.nmFileEncoding.encodingUnicode);

                nmNetworkTools.nmNetErrorInfo errorInfo = client.LastErrorInfo;
                // The client is shut down and disposed before the reply is examined; its error
                // info was read just before.
                client.ShutdownAllServers(false);
                client.Dispose();

                if (string.IsNullOrEmpty(strRes))
                {
                    // An empty reply waits up to 10 rounds of 100 ms, about one second, pumping UI
                    // messages, for an error code other than ERROR_NONE. If none appears, a
                    // generic error is shown; otherwise the network error text is shown.
                    int delayCount = 10;
                    while (errorInfo.ErrCode == (int)nmSharedConst.nmNetworkLibErrCodes.ERROR_NONE && delayCount > 0)
                    {
                        System.Threading.Thread.CurrentThread.Join(100);
                        System.Windows.Forms.Application.DoEvents();
                        --delayCount;
                    }
                    if (delayCount == 0) //таймаут ожидания даже ошибки сервера
                    {
                        nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentLogin_Error_1);
                        return;
                    }

                    nmWinControls.nmMessageBox.ShowError(
                        nmShared.nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmSharedConst.nmNetworkLibErrCodes)errorInfo.ErrCode, errorInfo.ErrStr, null)
                        );

                }
                else
                {
                    // The reply is split into lines, with CRLF normalised and empty lines dropped.
                    // Example: 'false\r\nBad password\r\n' gives ['false', 'Bad password'], so the
                    // error message shows 'Bad password' with a trailing CRLF, while a lone 'TRUE'
                    // closes the dialog with OK.
                    strRes = strRes.Replace("\r\n", "\n");
                    string[] strPathParts = strRes.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    if (strPathParts[0].ToLower() == "true")
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        return;
                    }
                    // A refusal with no explanation lines gets a fixed message.
                    if (strPathParts.Length < 2)
                    {
                        nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentLogin_Error_2);
                        return;
                    }
                    else
                    {
                        StringBuilder sbInfo = new StringBuilder();

                        for (int nIndex = 1; nIndex < strPathParts.Length; nIndex++)
                        {
                            sbInfo.Append(strPathParts[nIndex] + "\r\n");
                        }
                        nmWinControls.nmMessageBox.ShowError(this, String.Format(nmMUI.nmMUISupport.csAgentLogin_Error_3,
                            sbInfo.ToString()));

                    }
                }
            }
            else
            {
                // Mismatched new passwords never reach the server.
                nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentLogin_Error_4);
            }
        }

        private void dlgLogin_Shown(object sender, EventArgs e)
        {
            // Focus goes to the current password because the login box is read-only.
            dfPassword.Focus();
        }

        #endregion Methods

        #region nonGenWindows Methods

        /// <summary>
        /// Before form is fully closed, clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion nonGenWindows Methods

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
            this.lblLogin = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.dfLogin = new System.Windows.Forms.TextBox();
            this.dfPassword = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.dfPasswordNew = new System.Windows.Forms.TextBox();
            this.lblNewPassword = new System.Windows.Forms.Label();
            this.dfPasswordNew2 = new System.Windows.Forms.TextBox();
            this.lblNewPassword2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pbCancel
            // 
            this.pbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.pbCancel.Location = new System.Drawing.Point(299, 191);
            this.pbCancel.Name = "pbCancel";
            this.pbCancel.Size = new System.Drawing.Size(75, 23);
            this.pbCancel.TabIndex = 3;
            this.pbCancel.Text = "Отмена";
            // 
            // pbOk
            // 
            this.pbOk.Location = new System.Drawing.Point(219, 191);
            this.pbOk.Name = "pbOk";
            this.pbOk.Size = new System.Drawing.Size(75, 23);
            this.pbOk.TabIndex = 2;
            this.pbOk.Text = "OK";
            this.pbOk.Click += new System.EventHandler(this.pbOk_Click);
            // 
            // lblLogin
            // 
            this.lblLogin.AutoSize = true;
            this.lblLogin.Location = new System.Drawing.Point(12, 16);
            this.lblLogin.Name = "lblLogin";
            this.lblLogin.Size = new System.Drawing.Size(106, 13);
            this.lblLogin.TabIndex = 4;
            this.lblLogin.Text = "Имя пользователя:";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(12, 55);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(94, 13);
            this.lblPassword.TabIndex = 5;
            this.lblPassword.Text = "Текущий пароль:";
            // 
            // dfLogin
            // 
            this.dfLogin.Location = new System.Drawing.Point(15, 32);
            this.dfLogin.Name = "dfLogin";
            this.dfLogin.ReadOnly = true;
            this.dfLogin.Size = new System.Drawing.Size(359, 20);
            this.dfLogin.TabIndex = 6;
            // 
            // dfPassword
            // 
            this.dfPassword.Location = new System.Drawing.Point(15, 71);
            this.dfPassword.Name = "dfPassword";
            this.dfPassword.Size = new System.Drawing.Size(359, 20);
            this.dfPassword.TabIndex = 7;
            this.dfPassword.Text = "********";
            this.dfPassword.UseSystemPasswordChar = true;
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "Ioso.chm";
            // 
            // dfPasswordNew
            // 
            this.dfPasswordNew.Location = new System.Drawing.Point(15, 115);
            this.dfPasswordNew.Name = "dfPasswordNew";
            this.dfPasswordNew.Size = new System.Drawing.Size(359, 20);
            this.dfPasswordNew.TabIndex = 9;
            this.dfPasswordNew.Text = "********";
            this.dfPasswordNew.UseSystemPasswordChar = true;
            // 
            // lblNewPassword
            // 
            this.lblNewPassword.AutoSize = true;
            this.lblNewPassword.Location = new System.Drawing.Point(12, 99);
            this.lblNewPassword.Name = "label1";
            this.lblNewPassword.Size = new System.Drawing.Size(83, 13);
            this.lblNewPassword.TabIndex = 8;
            this.lblNewPassword.Text = "Новый пароль:";
            // 
            // dfPasswordNew2
            // 
            this.dfPasswordNew2.Location = new System.Drawing.Point(15, 154);
            this.dfPasswordNew2.Name = "dfPasswordNew2";
            this.dfPasswordNew2.Size = new System.Drawing.Size(359, 20);
            this.dfPasswordNew2.TabIndex = 11;
            this.dfPasswordNew2.Text = "********";
            this.dfPasswordNew2.UseSystemPasswordChar = true;
            // 
            // lblNewPassword2
            // 
            this.lblNewPassword2.AutoSize = true;
            this.lblNewPassword2.Location = new System.Drawing.Point(12, 138);
            this.lblNewPassword2.Name = "label2";
            this.lblNewPassword2.Size = new System.Drawing.Size(138, 13);
            this.lblNewPassword2.TabIndex = 10;
            this.lblNewPassword2.Text = "Повторите новый пароль:";
            // 
            // dlgLogin
            // 
            this.AcceptButton = this.pbOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.pbCancel;
            this.ClientSize = new System.Drawing.Size(386, 226);
            this.Controls.Add(this.dfPasswordNew2);
            this.Controls.Add(this.lblNewPassword2);
            this.Controls.Add(this.dfPasswordNew);
            this.Controls.Add(this.lblNewPassword);
            this.Controls.Add(this.dfPassword);
            this.Controls.Add(this.dfLogin);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblLogin);
            this.Controls.Add(this.pbCancel);
            this.Controls.Add(this.pbOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgLogin";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Смена пароля";
            this.Shown += new System.EventHandler(this.dlgLogin_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code
    }
}
