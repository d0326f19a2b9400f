using System;
using System.Drawing;
using System.Windows.Forms;
using nmShared;

namespace nmNetworkTools
{
    /// <summary>
    /// Asks for the user name and password of a connection that has none stored, before the
    /// network helper connects with it (COMNtwrkHlprClassSingleton.PreprocessConnections).
    /// </summary>
    public class dlgLoginAndPassword : nmWinControls.nmForm
    {
        private Label lblLogin = new Label();
        private Label lblPassword = new Label();
        private TextBox dfLogin = new TextBox();
        private TextBox dfPassword = new TextBox();
        private CheckBox cbSaveForThisSession = new CheckBox();
        private Button pbOk = new Button();
        private Button pbCancel = new Button();

        public dlgLoginAndPassword(IConnectionInfo connection)
        {
            Text = connection.GetUniqID();
            lblLogin.Text = "Имя пользователя:";
            lblPassword.Text = "Пароль:";
            cbSaveForThisSession.Text = "Запомнить до конца сеанса";
            pbOk.Text = "OK";
            pbCancel.Text = "Отмена";
            pbOk.DialogResult = DialogResult.OK;
            pbCancel.DialogResult = DialogResult.Cancel;
            dfLogin.Text = connection.UserName;
            dfPassword.UseSystemPasswordChar = true;

            lblLogin.SetBounds(12, 15, 120, 20);
            dfLogin.SetBounds(140, 12, 200, 20);
            lblPassword.SetBounds(12, 45, 120, 20);
            dfPassword.SetBounds(140, 42, 200, 20);
            cbSaveForThisSession.SetBounds(140, 70, 200, 20);
            pbOk.SetBounds(184, 100, 75, 25);
            pbCancel.SetBounds(265, 100, 75, 25);
            Controls.AddRange(new Control[] { lblLogin, dfLogin, lblPassword, dfPassword, cbSaveForThisSession, pbOk, pbCancel });

            AcceptButton = pbOk;
            CancelButton = pbCancel;
            ClientSize = new Size(352, 137);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// A cancelled dialog gives the connection's user name with an empty password.
        /// </summary>
        public static ConnectionData GetUserPassword(IConnectionInfo connection)
        {
            ConnectionData data = new ConnectionData();
            data.UserName = connection.UserName;
            using (dlgLoginAndPassword dlg = new dlgLoginAndPassword(connection))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    data.UserName = dlg.dfLogin.Text;
                    data.Password = dlg.dfPassword.Text;
                    data.SaveForThisSession = dlg.cbSaveForThisSession.Checked;
                }
            }
            return data;
        }
    }
}
