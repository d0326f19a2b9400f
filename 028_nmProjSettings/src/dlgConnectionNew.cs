/*
 * Provides a dialog for adding a connection or editing one, either direct TCP or TCP through an
 * SSH tunnel. Every assignment to ConnectionInfo goes through SetConnectionInfo2UI, which fills
 * the controls from that object and shows only the controls for its mode. Edits to the text fields
 * only re-evaluate whether Test and OK are enabled. SetValues2Connection copies the controls back
 * into the object before a test, after manual host entry and when the form closes with a result
 * other than Cancel. On that close, the object is rejected if its unique ID is already a key of
 * the connection dictionary or, for SSH, if an SSH connection with the same name exists.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using nmMUI;
using nmNetworkTools;
using nmShared;
using nmSharedConst;
using nmWinControls;

#endregion

namespace nmProjSettings
{
    public partial class dlgConnectionNew : nmForm
    {
        /// <summary>
        /// Legend colours: the constructor paints the legend panels with them and
        /// lvConfigurationItemsAdd colours list rows with them. Being static, a change applies to
        /// every dialog created afterwards.
        /// </summary>
        public static Color clrLocal = Color.DarkGreen;
        public static Color clrRemote = Color.SteelBlue;
        public static Color clrSSH = Color.Black;


        /// <summary>
        /// Fixed by the constructor; false hides the existing-connection list and locks the
        /// connection-type radio buttons.
        /// </summary>
        private readonly bool _bIsAddMode;
        /// <summary>
        /// Only passed to lornetroConnectionInfoHelper.IsLocalConnection to choose between the
        /// local and remote row colours.
        /// </summary>
        private readonly Dictionary<string, IConnectionInfo> _LocalConnections;
        /// <summary>
        /// The constructor replaces this with the caller's dictionary reference. It feeds the list
        /// and both duplicate checks on close.
        /// </summary>
        private Dictionary<string, IConnectionInfo> _connections = new Dictionary<string, IConnectionInfo>();
        /// <summary>
        /// The object being edited. The getter returns this live instance, which
        /// SetValues2Connection mutates in place.
        /// </summary>
        private IConnectionInfo _connectionInfo;


        /// <summary>
        /// One working object per mode. rbsConnectionType_CheckedChanged stores the outgoing object
        /// in its slot and loads the other, so values entered for a mode survive switching away and
        /// back.
        /// </summary>
        private lornetroTCPConnectionInfo _tcpConnectionCurrent;
        private lornetroSSHCommandConnectionInfo _SSHConnectionCurrent;


        /// <summary>
        /// True while SetConnectionInfo2UI writes to controls. During that time nested fills and
        /// SetValues2Connection return at once, so control events raised by the fill do not
        /// overwrite the object with partly filled fields.
        /// </summary>
        private bool _bSetConnectionInfo2UI;
        /// <summary>
        /// Created on first use by ShowNetBrowser and reused afterwards.
        /// </summary>
        private NetFolderBrowser _netFolderBrowser;

        private string _initialConnectonID = "";

        /// <summary>
        /// Only stored and returned by this class.
        /// </summary>
        public string InitialConnectonID
        {
            get => _initialConnectonID;
            set => _initialConnectonID = value;
        }


        /// <summary>
        /// Mode fields are set before InitializeComponent. InitTextValuesdlgConnectionNew applies
        /// the add-mode title and button text, which the edit-mode branch below then overwrites.
        /// </summary>
        public dlgConnectionNew(Dictionary<string, IConnectionInfo> LocalConnections,
            Dictionary<string, IConnectionInfo> allConnections, bool bIsAddMode)
        {
            _bIsAddMode = bIsAddMode;
            _LocalConnections = LocalConnections;
            InitializeComponent();
            InitHelpProvider();
            InitTextValuesdlgConnectionNew();
            // Both working objects must exist before the first ConnectionInfo assignment, because
            // the radio handler casts and swaps them.
            _tcpConnectionCurrent = lornetroTCPConnectionInfo.CreateEmpty();
            _SSHConnectionCurrent = lornetroSSHCommandConnectionInfo.CreateDefault();

            pnlLocalColor.BackColor = clrLocal;
            pnlRemoteColor.BackColor = clrRemote;
            pnlSSHColor.BackColor = clrSSH;

            // Starts in direct TCP mode, matching rbRaw being checked in the designer.
            ConnectionInfo = _tcpConnectionCurrent;


            // Removes the two sample rows built by the designer before listing the real
            // connections.
            lvConfiguration.Items.Clear();
            _connections = allConnections;
            foreach (var item in _connections.Values)
            {
                lvConfigurationItemsAdd(item);
            }

            if (!bIsAddMode)
            {
                pnlConnectionList.Visible = false;
                // In edit mode the left list panel is hidden and the form shrinks by its width,
                // leaving only the settings panel.
                Width -= pnlConnectionList.Width;
                pbOk.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Button_pbOk_Change_Text;
                Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Properties_Text;
            }
            else
            {
                pbOk.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Button_pbOk_Add_Text;
            }

            // The connection type can only be changed while adding.
            rbRaw.Enabled = rbSshTunnel.Enabled = bIsAddMode;
        }


        /// <summary>
        /// The setter always refreshes the whole UI from the new value. Assigning null or an object
        /// whose type does not match its mode makes the fill throw.
        /// </summary>
        public IConnectionInfo ConnectionInfo
        {
            get => _connectionInfo;
            set
            {
                _connectionInfo = value;
                SetConnectionInfo2UI(_connectionInfo);
            }
        }


        /// <summary>
        /// Credentials come from _connectionInfo and mode-specific fields from the argument; the
        /// setter, the only caller, makes them the same object. A TcpRaw object must be
        /// lornetroTCPConnectionInfo and an SshTunnel object lornetroSSHCommandConnectionInfo,
        /// otherwise the cast throws. Any other mode gets only the credentials and the button
        /// check.
        /// </summary>
        private void SetConnectionInfo2UI(IConnectionInfo connection)
        {
            if (_bSetConnectionInfo2UI)
            {
                return;
            }

            _bSetConnectionInfo2UI = true;

            try
            {
                tbSSHUserName.Text = _connectionInfo.UserName;
                tbSSHPassword.Text = _connectionInfo.UserPassword;
                cbUseSSL.Checked = _connectionInfo.UseSSL;

                // TCP mode shows the address, SSL and locator controls and hides the SSH host,
                // port and key controls. The SSH branch does the reverse.
                if (connection.ConnectionMode == IosoConnectionModes.TcpRaw)
                {
                    var tcp = (lornetroTCPConnectionInfo) connection;
                    dfConnectionName.Text = tcp.Name;
                    dfRawConnectionIpPort.Text = tcp.DefaultName;
                    lbHostNameOrIP.Visible =
                        cbUseSSL.Visible =
                        cbUseAgentLocator.Visible =
                        dfRawConnectionIpPort.Visible = pbSelecTCPNode.Visible = true;

                    lblSSHServerPort.Visible = lblSSHIpPort.Visible = tbSSHHostName.Visible =
                        nudSSHServerPort.Visible = false;
                    lblPrivateKey.Visible = tbSSHPrivateKey.Visible = pbGetPrivateKeyPath.Visible = false;

                    rbSshTunnel.Checked = false;
                    cbUseAgentLocator.Checked = connection.UseAgentLocator;
                    rbRaw.Checked = true;
                    // CheckOkStatus at the end of the try block recomputes this, so this value
                    // lasts only until then.
                    pbOk.Enabled = true;
                }

                else if (IosoConnectionModes.SshTunnel == connection.ConnectionMode)
                {
                    var SSH = (lornetroSSHCommandConnectionInfo) connection;
                    dfConnectionName.Text = SSH.Name;
                    lbHostNameOrIP.Visible =
                        cbUseSSL.Visible =
                        cbUseAgentLocator.Visible =
                        dfRawConnectionIpPort.Visible = pbSelecTCPNode.Visible = false;

                    lblSSHServerPort.Visible = lblSSHIpPort.Visible = tbSSHHostName.Visible =
                        nudSSHServerPort.Visible = true;
                    lblPrivateKey.Visible = tbSSHPrivateKey.Visible = pbGetPrivateKeyPath.Visible = true;

                    rbSshTunnel.Checked = true;
                    tbSSHHostName.Text = SSH.IP;
                    // NumericUpDown throws ArgumentOutOfRangeException for a port outside the
                    // designer range of 1 to 64000.
                    nudSSHServerPort.Value = SSH.SshPort;
                    tbSSHPrivateKey.Text = SSH.SshPrivateKeyPath;
                }

                // Run after all fields are written, because TextChanged handlers fired during the
                // fill saw incomplete values.
                CheckOkStatus();
            }
            finally
            {
                // In finally so the guard is cleared even when a cast above throws; otherwise
                // every later fill and sync would be skipped.
                _bSetConnectionInfo2UI = false;
            }
        }

        /// <summary>
        /// Points help lookups at the language-specific help file. Per-control keywords and
        /// navigators are set in the designer.
        /// </summary>
        private void InitHelpProvider()
        {
            helpProvider.HelpNamespace = nmMuiSettings.GetPathToCurrentLang();
        }

        /// <summary>
        /// Replaces the designer texts with localized ones. The title and pbOk text are overwritten
        /// again in edit mode.
        /// </summary>
        private void InitTextValuesdlgConnectionNew()
        {

            Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_New_Text;
            pbCancel.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Button_pbCancel_Text;
            pbOk.Text =nmMUISupportForm.nmProjSettings_dlgConnectionNew_Button_pbOk_Add_Text;
            label5.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label5_Text;
            label11.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label11_Text;
            label9.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label9_Text;
            label8.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label8_Text;
            label10.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label10_Text;
            groupBox2.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_GroupBox_groupBox2_Text;
            rbSshTunnel.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_RadioButton_rbSshTunnel_Text;
            rbRaw.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_RadioButton_rbRaw_Text;
            groupBox1.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_GroupBox_groupBox1_Text;
            label3.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label3_Text;
            cbUseSSL.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_CheckBox_cbUseSSL_Text;
            label4.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label4_Text;
            pbTestConnection.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Button_pbTestConnection_Text;
            lbHostNameOrIP.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_lbHostNameOrIP_Text;
            lblConnectionName.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_lblConnectionName_Text;
            gbConnectionSettings.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_GroupBox_gbSettings_Text;
            lblSSHIpPort.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label2_Text;
            lblSSHServerPort.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_Label_label6_Text;
            tsmiSelectNewNode.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ToolStripMenuItem_tsmiSelectNewNode_Text;
            tsmiManual.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ToolStripMenuItem_tsmiManual_Text;
            tsmiIOSOLocator.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ToolStripMenuItem_tsmiIOSOLocator_Text;
            tsmiOS.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ToolStripMenuItem_tsmiOS_Text;
            cbUseAgentLocator.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_CheckBox_cbUseAgentLocator_Text;
            colLvConfigurationName.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_colLvConfigurationName_Text;
            colLvConfigurationAddress.Text = nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_colLvConfigurationAddress_Text;
            lblPrivateKey.Text= nmMUISupportForm.nmProjSettings_dlgConnectionNew_ColumnHeader_lblPrivateKey_Text;
        }


        /// <summary>
        /// The row text is connection.ToString(), and Tag keeps the object for the double-click
        /// handler. The second column is "IP:SshPort" for SSH, for example IP hostA with port 22
        /// gives "hostA:22", and GetUniqID() for other modes. SSH rows use clrSSH, and TcpRaw rows
        /// use clrLocal or clrRemote; other modes keep the default colour.
        /// </summary>
        private void lvConfigurationItemsAdd(IConnectionInfo connection)
        {
            var item = new ListViewItem();
            item.Text = connection.ToString();
            item.Tag = connection;
            var subItem = new ListViewItem.ListViewSubItem
            {
                Text = connection.ConnectionMode == IosoConnectionModes.SshTunnel
                    ? ((lornetroSSHCommandConnectionInfo) connection).IP + ":" +
                      ((lornetroSSHCommandConnectionInfo) connection).SshPort
                    : connection.GetUniqID()
            };
            item.SubItems.Add(subItem);
            if (connection.ConnectionMode == IosoConnectionModes.SshTunnel)
            {
                item.ForeColor = clrSSH;
            }

            if (connection.ConnectionMode == IosoConnectionModes.TcpRaw)
            {
                if (lornetroConnectionInfoHelper.IsLocalConnection(_LocalConnections, connection))
                {
                    item.ForeColor = clrLocal;
                }
                else
                {
                    item.ForeColor = clrRemote;
                }
            }

            lvConfiguration.Items.Add(item);
        }


        /// <summary>
        /// Both radio buttons use this handler, so one switch raises two calls. Switching from raw
        /// to SSH: the first call sees rbRaw unchecked while the mode is TcpRaw, so it saves the
        /// TCP object and loads the SSH one. The second call then finds the modes already matching
        /// and does nothing.
        /// </summary>
        private void rbsConnectionType_CheckedChanged(object sender, EventArgs e)
        {
            if (rbRaw.Checked && ConnectionInfo.ConnectionMode != IosoConnectionModes.TcpRaw)
            {
                _SSHConnectionCurrent = (lornetroSSHCommandConnectionInfo) ConnectionInfo;
                ConnectionInfo = _tcpConnectionCurrent;
            }

            if (!rbRaw.Checked && ConnectionInfo.ConnectionMode != IosoConnectionModes.SshTunnel)
            {
                _tcpConnectionCurrent = (lornetroTCPConnectionInfo) ConnectionInfo;
                ConnectionInfo = _SSHConnectionCurrent;
            }
        }

        /// <summary>
        /// Cancel leaves the connection unchanged. Yes takes the host from nmAgentLocator.GetHost
        /// applied to SIpValue, and OK takes SHostName; any other result leaves IP at its default.
        /// Either way the current object is replaced by a new TCP one.
        /// </summary>
        private void ShowLocator()
        {
            var dlgAgentLocator = new dlgAgentLocator();
            var result = dlgAgentLocator.ShowDialog(this);
            if (DialogResult.Cancel == result)
            {
                return;
            }

            var localratorConnectionInfo = new lornetroTCPConnectionInfo();


            if (DialogResult.Yes == result)
            {
                localratorConnectionInfo.IP = nmAgentLocator.GetHost(dlgAgentLocator.SIpValue);
            }

            if (DialogResult.OK == result)
            {
                localratorConnectionInfo.IP = dlgAgentLocator.SHostName;
            }

            // int.Parse throws FormatException if GetPort returns non-numeric text.
            localratorConnectionInfo.Port = int.Parse(nmAgentLocator.GetPort(dlgAgentLocator.SIpValue));
            // Keeps the name already typed; an empty field leaves the new object's default name.
            if (!string.IsNullOrEmpty(dfConnectionName.Text))
            {
                localratorConnectionInfo.Name = dfConnectionName.Text;
            }

            ConnectionInfo = localratorConnectionInfo;
        }


        /// <summary>
        /// The parameters are unused; tsmiOS_Click passes nulls. BIF_BROWSEFORCOMPUTER limits the
        /// shell browser to computers. The chosen display name becomes the IP, and the port is
        /// always ciLocalMachinePort.
        /// </summary>
        private void ShowNetBrowser(object sender, EventArgs e)
        {
            if (_netFolderBrowser == null)
            {
                _netFolderBrowser = new NetFolderBrowser();
            }

            _netFolderBrowser.Flags = BrowseFlags.BIF_BROWSEFORCOMPUTER;

            if (_netFolderBrowser.ShowDialog(Handle) == DialogResult.OK)
            {
                var netBrowserConnectionInfo = new lornetroTCPConnectionInfo();
                var ip = _netFolderBrowser.DisplayName;
                netBrowserConnectionInfo.IP = ip;
                netBrowserConnectionInfo.Port = nmLocalServerNetMachineInfo.ciLocalMachinePort;
                ConnectionInfo = netBrowserConnectionInfo;
            }
        }

        /// <summary>
        /// Setting DialogResult closes the modal form, which runs
        /// dlgAgentConfigurationList_FormClosing; that handler may cancel the close and keep the
        /// dialog open.
        /// </summary>
        private void pbOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void pnlMain_Paint(object sender, PaintEventArgs e)
        {
        }

        private void lbHostNameOrIP_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the controls into the current object. Credentials, SSL and name apply to every
        /// mode; host, SSH port and key file only to SSH.
        /// </summary>
        private void SetValues2Connection()
        {
            if (_bSetConnectionInfo2UI)
            {
                return;
            }

            _connectionInfo.UserName = tbSSHUserName.Text;
            _connectionInfo.UserPassword = tbSSHPassword.Text;
            _connectionInfo.UseSSL = cbUseSSL.Checked;
            ((lornetroNetworkConnectionInfo) _connectionInfo).Name = dfConnectionName.Text;
            if (_connectionInfo.ConnectionMode != IosoConnectionModes.SshTunnel)
            {
                return;
            }

            var ssh = (lornetroSSHCommandConnectionInfo) _connectionInfo;
            ssh.IP = tbSSHHostName.Text;
            ssh.UserName = tbSSHUserName.Text;
            ssh.UserPassword = tbSSHPassword.Text;
            ssh.SshPort = (int) nudSSHServerPort.Value;
            ssh.SshPrivateKeyPath = tbSSHPrivateKey.Text;
        }

        /// <summary>
        /// SSH needs a non-empty host and name; TCP needs a non-empty name and address. For
        /// example, an SSH connection with the host "srv" and an empty name disables both Test and
        /// OK.
        /// </summary>
        private void CheckOkStatus()
        {
            if (_connectionInfo.ConnectionMode == IosoConnectionModes.SshTunnel)
            {
                pbTestConnection.Enabled =
                    pbOk.Enabled = tbSSHHostName.TextLength > 0 && dfConnectionName.TextLength > 0;
            }

            if (_connectionInfo.ConnectionMode == IosoConnectionModes.TcpRaw)
            {
                pbTestConnection.Enabled =
                pbOk.Enabled = dfConnectionName.TextLength > 0 && dfRawConnectionIpPort.TextLength > 0;

            }
        }

        /// <summary>
        /// Shared by the host, raw address, user and password boxes. It only re-evaluates the
        /// buttons; values reach the object later through SetValues2Connection.
        /// </summary>
        private void sshProps_TextChanged(object sender, EventArgs e)
        {
            CheckOkStatus();
        }

        private void dlgAgentConfigurationList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel, including closing a modal dialog with the window's close box, skips syncing
            // and validation so the caller's object stays as it was.
            if (DialogResult == DialogResult.Cancel)
            {
                return;
            }

            SetValues2Connection();
            // Depends on the dictionary being keyed by GetUniqID(). Setting e.Cancel keeps the
            // dialog open for correction.
            if (_connections.Keys.Contains(_connectionInfo.GetUniqID()))
            {
                MessageBox.Show(this, nmMUI.nmMUISupport.cs_nmProjSettings_dlgConnectionNew_ErrMsg1 ,
                    nmMUI.nmMUISupport.cs_nmProjSettings_dlgConnectionNew_ErrCaption , MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                e.Cancel = true;
                return;
            }

            // Only SSH connections are compared by name, using case-sensitive ordinal string
            // equality; TCP connections are checked only by unique ID above.
            if (_connectionInfo.ConnectionMode == IosoConnectionModes.SshTunnel)
            {
                foreach (var connectioInfo in _connections.Values)
                {
                    if (connectioInfo.ConnectionMode != IosoConnectionModes.SshTunnel)
                    {
                        continue;
                    }

                    var csi = (lornetroSSHCommandConnectionInfo) connectioInfo;
                    var csiToAdd = (lornetroSSHCommandConnectionInfo) _connectionInfo;
                    if (csi.Name != csiToAdd.Name)
                    {
                        continue;
                    }

                    MessageBox.Show(this, nmMUI.nmMUISupport.cs_nmProjSettings_dlgConnectionNew_ErrMsg2,
                        nmMUI.nmMUISupport.cs_nmProjSettings_dlgConnectionNew_ErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Clicks away from a row are ignored. The stored connection is copied, so edits in the
        /// dialog do not change the listed entry, and the setter refills the controls from the
        /// copy.
        /// </summary>
        private void lvConfiguration_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            var item = lvConfiguration.GetItemAt(e.X, e.Y);
            if (item == null)
            {
                return;
            }

            var connection = (IConnectionInfo) item.Tag;
            ConnectionInfo = connection.CreateCopy();
        }


        private void pbTestConnection_Click(object sender, EventArgs e)
        {
            // Synced first so the test dialog sees what is currently typed rather than the last
            // stored values.
            SetValues2Connection();
            // The nested initializer calls Add on the test dialog's existing ConnectionInfo
            // collection; it does not assign that property.
            new dlgTestConnection {ConnectionInfo = {_connectionInfo}}.ShowDialog(this);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the node-selection menu at the button's top-left corner.
            cmsSelectTCPNodeMenu.Show(pbSelecTCPNode, new Point(0, 0));
        }

        private void tsmiManual_Click(object sender, EventArgs e)
        {
            var dlgManualSetIPorHost = new dlgManualSetIPorHost();
            // The cast assumes TCP mode; the button that opens this menu is visible only in TCP
            // mode.
            var connectionInfo = (lornetroTCPConnectionInfo) ConnectionInfo;
            dlgManualSetIPorHost.IPorHostName = connectionInfo.IP;
            dlgManualSetIPorHost.PortValue = connectionInfo.Port.ToString();
            if (DialogResult.OK != dlgManualSetIPorHost.ShowDialog(this))
            {
                return;
            }

            // int.Parse throws FormatException if the dialog returns a non-numeric port.
            connectionInfo.Port = int.Parse(dlgManualSetIPorHost.PortValue);
            connectionInfo.IP = dlgManualSetIPorHost.IPorHostName;
            // Syncs the typed name and credentials into the object first, because the setter below
            // refills every control from the object and would otherwise discard those edits.
            SetValues2Connection();
            ConnectionInfo = connectionInfo;
        }

        private void tsmiIOSOLocator_Click(object sender, EventArgs e)
        {
            ShowLocator();
        }

        private void tsmiOS_Click(object sender, EventArgs e)
        {
            ShowNetBrowser(null, null);
        }

        private void cbUseAgentLocator_CheckedChanged(object sender, EventArgs e)
        {
            // Written straight to the object without the guard. When SetConnectionInfo2UI sets the
            // checkbox, this writes back the same value it was set from.
            _connectionInfo.UseAgentLocator = cbUseAgentLocator.Checked;
        }

        private void lvConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void pbGetPrivateKeyPath_Click(object sender, EventArgs e)
        {
            // Starts the file dialog at the current key path. Cancel leaves the text box
            // unchanged.
            openFileDialog.FileName = tbSSHPrivateKey.Text;
            if (DialogResult.OK != openFileDialog.ShowDialog(this))
            {
                return;
            }

            tbSSHPrivateKey.Text = openFileDialog.FileName;
        }
    }
}
