/*
 * Changes the password of the user behind an IConnectionInfo. Init stores the connection, shows
 * its user name read-only and clears the password boxes. OK sends a ChangePassword command built
 * from the three fields through a short-lived nmNtwrkClient. The form closes with OK only when the
 * reply's first line reads true; otherwise an error is shown and the dialog stays open, since the
 * OK button sets no DialogResult itself.
 */
using System;
using System.Text;
using System.Windows.Forms;
using nmWinControls;
using nmShared;
using nmNetworkTools;
using nmSharedConst;
using iosoLog;

namespace nmProjSettings
{
    public class dlgLogin : nmForm
    {
        /// <summary>
        /// Set by Init and passed to the command in pbOk_Click, so Init has to run before OK is
        /// pressed.
        /// </summary>
        IConnectionInfo _connection;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        private Button pbCancel;
        private Button pbOk;
        private Label lblLogin;
        private Label lblPassword;
        private TextBox dfLogin;
        private TextBox dfPassword;
        private HelpProvider helpProvider;
        private System.Windows.Forms.ToolTip toolTip;
        private TextBox dfPasswordNew;
        private Label lblNewPassword;
        private TextBox dfPasswordNew2;
        private Label lblNewPassword2;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        public dlgLogin()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Init settings
            //
            InitTextValues();
        }

        public void Init(IConnectionInfo connection)
        {
            _connection = connection;

            // Replaces the fixed caption from InitTextValues with one formatted from the
            // connection's ToString.
            this.Text = string.Format(nmMUI.nmMUISupport.csAgentLogin_Text, _connection.ToString());

            this.dfLogin.Text = _connection.UserName;
            this.dfPassword.Text = "";

            // Clears the placeholder text the designer puts into the password boxes, so they start
            // empty.
            this.dfPasswordNew.Text = this.dfPasswordNew2.Text = "";
        }

        void InitTextValues()
        {
            this.Text = "Смена пароля";

            lblLogin.Text = "Имя пользователя:";
            lblPassword.Text = "Текущий пароль:";
            lblNewPassword.Text = "Новый пароль:";
            lblNewPassword2.Text = "Повторите новый пароль:";
        }

        private void pbOk_Click(object sender, EventArgs e)
        {
            // The two new-password entries are compared with ordinal, case-sensitive equality
            // before anything is sent.
            if (dfPasswordNew.Text == dfPasswordNew2.Text)
            {
                nmNtwrkClient client = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.dlgLoginID, "Login");
                client.LogIsLocked = true;

                // Fields are tab-separated, so a tab typed inside a field adds an extra separator
                // to the command.
                string data = string.Format("ChangePassword\t{0}\t{1}\t{2}", dfLogin.Text, dfPassword.Text, dfPasswordNew.Text);
                string resChangePassword = nmDataConvert.StringFromByteArray(client.SynCommandExec(1, _connection, data), nmFileEncoding.Auto);
                // The error info is captured before the client is shut down and disposed; the
                // client is not used again.
                nmNetErrorInfo errInfo = client.LastErrorInfo;
                client.ShutdownAllServers(false);
                client.Dispose();

                if (string.IsNullOrEmpty(resChangePassword))
                {
                    // An empty reply starts a wait of up to 10 passes of 100 ms, about one second,
                    // pumping messages until ErrCode becomes nonzero. If the count runs out, the
                    // generic error is shown; otherwise the message for that code and text is
                    // shown.
                    int cnt = 10;
                    while ((errInfo.ErrCode == 0) && (cnt > 0))
                    {
                        System.Threading.Thread.Sleep(100);
                        Application.DoEvents();
                        cnt--;
                    }
                    if (cnt == 0)
                    {
                        nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentLogin_Error_1);
                    }
                    else
                    {
                        nmWinControls.nmMessageBox.ShowError(nmLibErrCodesHelper.getNetwLibErrMsgByCodes((nmNetworkLibErrCodes)errInfo.ErrCode, errInfo.ErrStr));
                    }
                    return;
                }

                // CRLF is reduced to LF and empty lines are dropped. A reply of false followed by
                // a line Bad password gives two items, and the error text becomes Bad password
                // plus CRLF. The first line is compared with true case-insensitively.
                resChangePassword = resChangePassword.Replace("\r\n", "\n");
                string[] mas = resChangePassword.Split("\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (mas[0].ToLower() == "true")
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    if (mas.Length <= 1)
                    {
                        nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentLogin_Error_2);
                    }
                    else
                    {
                        StringBuilder sbErr = new StringBuilder();
                        for (int i = 1; i < mas.Length; i++)
                        {
                            sbErr.Append(mas[i] + "\r\n");
                        }
                        nmWinControls.nmMessageBox.ShowError(this, string.Format(nmMUI.nmMUISupport.csAgentLogin_Error_3, sbErr.ToString()));
                    }
                }
            }
            else
            {
                nmWinControls.nmMessageBox.ShowError(this, nmMUI.nmMUISupport.csAgentLogin_Error_4);
            }
        }

        private void dlgLogin_Shown(object sender, EventArgs e)
        {
            // Focus goes to the current password because the login box is read-only.
            this.dfPassword.Focus();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region --- Код из областей, генерируемый конструктором ---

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
            // helpProvider.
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
        #endregion
    }
}
