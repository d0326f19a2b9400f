using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalraLio;
using COMNtwrkHlprLibLib;
using nmShared;
using norteNo;
using SIGMAlicServer;
using LicenseInfo = CalraLio.LicenseInfo;

namespace Sigma.GUI
{
    /// <summary>
    /// The licence server's window: the state of the server (connection, activation, licence port) and its
    /// licences, as the server (CalraLio) tells them through LicServerClient, and the requests it offers.
    /// </summary>
    public partial class frmMain : Form
    {
        private LicServerClient _client = new LicServerClient();
        private LicServiceClient _service = new LicServiceClient();
        private Dictionary<uint, LicenseData> _licenses = new Dictionary<uint, LicenseData>();
        private bool _reiniting;

        public frmMain()
        {
            InitializeComponent();

            _client.WriteLog += (sender, messageType, message) => UI(() => AddLog(messageType, message));
            _client.ShowMessage += (sender, message, caption, buttons, icon) => UI(() => MessageBox.Show(this, message, caption ?? Text, buttons, icon));
            _client.ShowRegInfo += (sender, arg) => UI(() => ShowRegInfo(arg));
            _client.UpdateLicenses += (sender, licensesInfo) => UI(() => ShowLicenses(licensesInfo));
            _client.LicenseStateChanged += (sender, licID, statusCode, additionalInfo) => UI(() => ShowLicenseState(licID, (int)statusCode, additionalInfo));
            _client.Activated += (sender) => UI(() => { AddLog("Activation", "License Server activated."); Reinit(); });
            _client.NeedReinit += (sender) => UI(Reinit);
        }

        /// <summary>Runs the action on the window's thread: the client raises its events on its receive thread.</summary>
        private void UI(Action action)
        {
            if (IsDisposed || _client.Closing) return;
            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            _client.AutoReconnect = true;
            Reinit();
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            _client.Closing = true;
            _client.AutoReconnect = false;
            _client.DisconnectWait();
        }

        private void Reinit()
        {
            if (_reiniting) return;
            _reiniting = true;
            try
            {
                _client.Init();
                RefreshState();
            }
            finally
            {
                _reiniting = false;
            }
        }

        private void RefreshState()
        {
            bool connected = _client.Connected;
            lblConnection.Text = "Connection: " + (connected ? "connected" : "not connected");
            if (!connected)
            {
                lblServer.Text = "License Server: unknown";
                return;
            }
            int port = _client.RequestPort();
            if (port > 0) nudPort.Value = port;
            lblServer.Text = "License Server: " + (_client.RequestStarted() ? "started" : "stopped") + ", port " + port;
        }

        private void AddLog(string messageType, string message)
        {
            txtLog.AppendText(DateTime.Now.ToString("HH:mm:ss") + " " + messageType + ": " + message + Environment.NewLine);
        }

        private void ShowRegInfo(CalraLio.Events.ShowRegInfo.Args arg)
        {
            if (arg.Result)
                lblActivation.Text = "Activation: activated" + (arg.ActivationTimeIsLimited ? ", until " + arg.ActivationLimitDate.ToShortDateString() : "");
            else
                lblActivation.Text = "Activation: not activated" + (arg.FileLicActNeed ? " (no license file)" : "") + (string.IsNullOrEmpty(arg.ProgID) ? "" : ", computer code " + arg.ProgID);
        }

        private void ShowLicenses(Dictionary<LicenseData, LicenseInfo> licensesInfo)
        {
            _licenses = new Dictionary<uint, LicenseData>();
            lvLicenses.Items.Clear();
            foreach (var kvp in licensesInfo)
            {
                _licenses[kvp.Key.licID] = kvp.Key;
                var item = new ListViewItem(new string[] { kvp.Key.licID.ToString(), kvp.Key.sOptDesc, kvp.Key.sDateLimit, StatusText(kvp.Value.StatusCode, kvp.Value.AdditionalInfo) });
                item.Tag = kvp.Key.licID;
                lvLicenses.Items.Add(item);
            }
        }

        private void ShowLicenseState(int licID, int statusCode, string additionalInfo)
        {
            foreach (ListViewItem item in lvLicenses.Items)
                if ((uint)item.Tag == (uint)licID)
                    item.SubItems[colStatus.Index].Text = StatusText(statusCode, additionalInfo);
        }

        private static string StatusText(int statusCode, string additionalInfo)
        {
            string status = Enum.IsDefined(typeof(LicenseStatus), statusCode) ? ((LicenseStatus)statusCode).ToString().Substring(2).ToLower() : "";
            return string.IsNullOrEmpty(additionalInfo) ? status : (status + " " + additionalInfo).Trim();
        }

        #region Requests

        private void btnStart_Click(object sender, EventArgs e)
        {
            _client.SendStart((int)nudPort.Value);
            RefreshState();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            _client.SendStop();
            RefreshState();
        }

        /// <summary>Has the server write the activation request file of this computer into a folder.</summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.Description = "Write the activation request file";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                _client.SendRegister(Path.Combine(dlg.SelectedPath, "Reg_Info"));
            }
        }

        /// <summary>Installs the server's licence file with actSvr.exe (L: License Server) and has the server activate from it.</summary>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "License files (*.lic)|*.lic|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    string sArgs = "0|" + BitConverter.ToString(nmActivationHelper.GetCrc32(dlg.FileName)) + "|\"" + dlg.FileName + "\"|L";
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.UseShellExecute = true;
                    psi.WorkingDirectory = Application.StartupPath;
                    psi.FileName = Path.Combine(Application.StartupPath, "actSvr.exe");
                    psi.Arguments = sArgs;
                    if (!nmUACSupport.IsAdmin)
                        psi.Verb = "runas";
                    Process.Start(psi).WaitForExit();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                _client.SendActivate();
            }
        }

        private void btnAddLicense_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "License files (*.lic)|*.lic|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                _client.SendAddLicense(dlg.FileName);
            }
        }

        private void btnDeleteLicense_Click(object sender, EventArgs e)
        {
            if (lvLicenses.SelectedItems.Count == 0) return;
            _client.SendDeleteLicense((int)(uint)lvLicenses.SelectedItems[0].Tag);
        }

        private void btnDeleteLicenses_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Delete all licenses?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                _client.SendDeleteLicenses();
        }

        /// <summary>Shows the licence history of the server: one row a line, its fields separated by '|'.</summary>
        private void btnStatistics_Click(object sender, EventArgs e)
        {
            string statistics = _client.RequestStatictics();
            if (statistics == null) return;
            var rows = new List<string[]>();
            foreach (string line in statistics.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                rows.Add(line.Split('|'));
            try
            {
                using (var dlg = new dlgStatistics())
                {
                    dlg.SetData(rows, _licenses);
                    dlg.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnClearStatistics_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Clear the license statistics?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes
                && !_client.ClearStatistics())
                MessageBox.Show(this, "The statistics are not cleared.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Service

        private void ServiceResult(bool ok, string action)
        {
            AddLog("Service", action + (ok ? "" : " failed") + ".");
            Reinit();
        }

        private void btnServiceInstall_Click(object sender, EventArgs e) { ServiceResult(_service.Register(), "Install"); }
        private void btnServiceUninstall_Click(object sender, EventArgs e) { ServiceResult(_service.Unregister(), "Uninstall"); }
        private void btnServiceStart_Click(object sender, EventArgs e) { ServiceResult(_service.Start(), "Start"); }
        private void btnServiceStop_Click(object sender, EventArgs e) { ServiceResult(_service.Stop(), "Stop"); }

        #endregion
    }
}
