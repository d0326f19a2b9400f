using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using nmShared;
using Renci.SshNet;

namespace nmNetworkTools
{
    /// <summary>
    /// Copies the model's local work folder (FromFolder, with its subfolders) to the remote work
    /// folder (ToFolder) of the calculation node over SSH (SFTP), and shows each file copied.
    /// </summary>
    public class dlgSSHDeploy : Form
    {
        private readonly TextBox _log = new TextBox();
        private readonly Button _pbClose = new Button();

        public dlgSSHDeploy()
        {
            Text = "SSH";
            Size = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            _log.Multiline = true;
            _log.ReadOnly = true;
            _log.ScrollBars = ScrollBars.Both;
            _log.Dock = DockStyle.Fill;
            _pbClose.Text = "OK";
            _pbClose.Dock = DockStyle.Bottom;
            _pbClose.Enabled = false;
            _pbClose.DialogResult = DialogResult.OK;
            Controls.Add(_log);
            Controls.Add(_pbClose);
            Shown += (s, e) => ThreadPool.QueueUserWorkItem(_ => Deploy());
        }

        public IConnectionInfo Connection { get; set; }
        public string FromFolder { get; set; }
        public string ToFolder { get; set; }

        private void Log(string text)
        {
            BeginInvoke((Action)(() => _log.AppendText(text + Environment.NewLine)));
        }

        private void Deploy()
        {
            try
            {
                lornetroNetworkConnectionInfo ci = Connection as lornetroNetworkConnectionInfo;
                if (ci == null || string.IsNullOrEmpty(FromFolder) || string.IsNullOrEmpty(ToFolder) || !Directory.Exists(FromFolder))
                {
                    Log("Error: no SSH connection or folder.");
                    return;
                }
                lornetroSSHCommandConnectionInfo ssh = ci as lornetroSSHCommandConnectionInfo;
                int port = ssh != null && ssh.SshPort > 0 ? ssh.SshPort : 22;
                ConnectionInfo info = ssh != null && !string.IsNullOrEmpty(ssh.SshPrivateKeyPath)
                    ? new ConnectionInfo(ci.IP, port, ci.UserName, new PrivateKeyAuthenticationMethod(ci.UserName, new PrivateKeyFile(ssh.SshPrivateKeyPath)))
                    : new ConnectionInfo(ci.IP, port, ci.UserName, new PasswordAuthenticationMethod(ci.UserName, ci.UserPassword ?? ""));
                using (SftpClient sftp = new SftpClient(info))
                {
                    sftp.Connect();
                    Upload(sftp, FromFolder, ToFolder.TrimEnd('/'));
                    sftp.Disconnect();
                }
                Log("Done.");
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
            finally
            {
                BeginInvoke((Action)(() => _pbClose.Enabled = true));
            }
        }

        private void Upload(SftpClient sftp, string localDir, string remoteDir)
        {
            if (!sftp.Exists(remoteDir)) sftp.CreateDirectory(remoteDir);
            foreach (string file in Directory.GetFiles(localDir))
            {
                string remote = remoteDir + "/" + Path.GetFileName(file);
                using (FileStream fs = File.OpenRead(file))
                    sftp.UploadFile(fs, remote, true);
                Log(file + " -> " + remote);
            }
            foreach (string dir in Directory.GetDirectories(localDir))
                Upload(sftp, dir, remoteDir + "/" + Path.GetFileName(dir));
        }
    }
}
