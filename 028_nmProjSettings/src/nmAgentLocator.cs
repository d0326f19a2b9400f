using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace nmNetworkTools
{
    /// <summary>
    /// Finds the calculation agents of the local network: it broadcasts the agent ping (UDP, port
    /// 20022) and lists the hosts that answer as "host:port". With AutoRefresh the search repeats
    /// every few seconds. The selected entry is SelectedHostID.
    /// </summary>
    public class nmAgentLocator : UserControl
    {
        public const int ciAgentPort = 20022;
        private const int ciReceiverStartPort = 20023;

        private readonly ListView _list = new ListView();
        private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer();
        private bool _searching;

        public event nmEventHandlerAfterValueChange AfterValueChange;

        public nmAgentLocator()
        {
            _list.Dock = DockStyle.Fill;
            _list.View = View.List;
            _list.MultiSelect = false;
            _list.HideSelection = false;
            _list.SelectedIndexChanged += (s, e) => { if (AfterValueChange != null) AfterValueChange(this); };
            Controls.Add(_list);
            _timer.Interval = 5000;
            _timer.Tick += (s, e) => Search();
        }

        public bool DesignTimeActive { get; set; }
        public bool MultiCheckMode { get { return _list.CheckBoxes; } set { _list.CheckBoxes = value; } }
        public bool PingUnlimited { get; set; }
        public bool ShowPropertiesMode { get; set; }
        public bool TileMode { get { return _list.View == View.Tile; } set { _list.View = value ? View.Tile : View.List; } }
        public bool PingNodeMode { get; set; }
        public Size TileSize { get { return _list.TileSize; } }

        public event nmEventHandlerTileSizeChanged TileSizeChanged;

        /// <summary>Adds the project's agents ("host:port") that are not listed yet.</summary>
        public void AddRawIP(List<string> hostIDs)
        {
            if (hostIDs == null) return;
            foreach (string h in hostIDs)
                if (!string.IsNullOrEmpty(h) && Find(h) == null) _list.Items.Add(h);
        }

        public bool AutoRefresh
        {
            get { return _timer.Enabled; }
            set
            {
                if (value == _timer.Enabled) return;
                _timer.Enabled = value;
                if (value) Search();
            }
        }

        /// <summary>The selected "host:port"; a host not found yet is added to the list.</summary>
        public string SelectedHostID
        {
            get { return _list.SelectedItems.Count == 0 ? null : _list.SelectedItems[0].Text; }
            set
            {
                if (value == SelectedHostID) return;
                _list.SelectedItems.Clear();
                if (string.IsNullOrEmpty(value)) return;
                ListViewItem item = Find(value) ?? _list.Items.Add(value);
                item.Selected = true;
            }
        }

        public void Close()
        {
            _timer.Enabled = false;
        }

        /// <summary>The checked "host:port" entries (MultiCheckMode).</summary>
        public List<string> CheckedHostIDs
        {
            get
            {
                List<string> ids = new List<string>();
                foreach (ListViewItem item in _list.CheckedItems) ids.Add(item.Text);
                return ids;
            }
        }

        public static string GetHost(string hostID)
        {
            if (string.IsNullOrEmpty(hostID)) return "";
            int i = hostID.LastIndexOf(':');
            return i < 0 ? hostID : hostID.Substring(0, i);
        }

        public static string GetPort(string hostID)
        {
            if (string.IsNullOrEmpty(hostID)) return ciAgentPort.ToString();
            int i = hostID.LastIndexOf(':');
            return i < 0 ? ciAgentPort.ToString() : hostID.Substring(i + 1);
        }

        private ListViewItem Find(string hostID)
        {
            foreach (ListViewItem item in _list.Items)
                if (item.Text == hostID) return item;
            return null;
        }

        private void Search()
        {
            if (_searching) return;
            _searching = true;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                List<string> hosts = FindAgents(1000);
                try { BeginInvoke((Action)(() => { foreach (string h in hosts) if (Find(h) == null) _list.Items.Add(h); _searching = false; })); }
                catch (InvalidOperationException) { _searching = false; }
            });
        }

        /// <summary>Broadcasts the agent ping and collects the answering hosts for waitMSec.</summary>
        public static List<string> FindAgents(int waitMSec)
        {
            List<string> hosts = new List<string>();
            nmUDPReciver receiver = new nmUDPReciver();
            if (!receiver.CreateReciver(ciReceiverStartPort)) return hosts;
            try
            {
                if (!nmUDPSender.BroadcastSend(ciAgentPort, new AgentPingPacket(receiver.Port))) return hosts;
                DateTime end = DateTime.Now.AddMilliseconds(waitMSec);
                while (DateTime.Now < end && receiver.WaitDataPacket((int)Math.Max(1, (end - DateTime.Now).TotalMilliseconds)))
                {
                    while (receiver.GetDataPacketAvailableCount() > 0)
                    {
                        string ip;
                        string data = receiver.GetData(out ip);
                        if (IUDPAgentPacketFactory.CreateAgentPingAnswerPacket(data) != null && !hosts.Contains(ip + ":" + ciAgentPort))
                            hosts.Add(ip + ":" + ciAgentPort);
                    }
                }
            }
            finally { receiver.Close(); }
            return hosts;
        }
    }

    /// <summary>
    /// Picks an agent: the locator's list, or a host name typed in. Yes returns the selected entry
    /// (SIpValue, "host:port"); OK returns the typed host name (SHostName) with the port of SIpValue.
    /// </summary>
    public class dlgAgentLocator : Form
    {
        private readonly nmAgentLocator _locator = new nmAgentLocator();
        private readonly TextBox _host = new TextBox();

        public dlgAgentLocator()
        {
            Text = "Agents";
            Size = new Size(420, 340);
            StartPosition = FormStartPosition.CenterParent;
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 64 };
            _host.SetBounds(8, 6, 390, 22);
            Button pbSelect = new Button { Text = "Select", DialogResult = DialogResult.Yes };
            Button pbHost = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            pbSelect.SetBounds(8, 34, 90, 24);
            pbHost.SetBounds(212, 34, 90, 24);
            pbCancel.SetBounds(308, 34, 90, 24);
            bottom.Controls.AddRange(new Control[] { _host, pbSelect, pbHost, pbCancel });
            _locator.Dock = DockStyle.Fill;
            Controls.Add(_locator);
            Controls.Add(bottom);
            CancelButton = pbCancel;
            Shown += (s, e) => _locator.AutoRefresh = true;
            FormClosed += (s, e) => _locator.Close();
        }

        public string SIpValue { get { return _locator.SelectedHostID ?? (SHostName + ":" + nmAgentLocator.ciAgentPort); } }

        public string SHostName { get { return _host.Text.Trim(); } }
    }

    /// <summary>
    /// Picks several agents of the locator's list (checked); OK returns them as "host:port" in
    /// SelectedIPs.
    /// </summary>
    public class dlgChekedAgentLocator : Form
    {
        private readonly nmAgentLocator _locator = new nmAgentLocator();

        public dlgChekedAgentLocator()
        {
            Text = "Agents";
            Size = new Size(420, 340);
            StartPosition = FormStartPosition.CenterParent;
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            Button pbOk = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button pbCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            pbOk.SetBounds(212, 5, 90, 24);
            pbCancel.SetBounds(308, 5, 90, 24);
            bottom.Controls.AddRange(new Control[] { pbOk, pbCancel });
            _locator.Dock = DockStyle.Fill;
            _locator.MultiCheckMode = true;
            Controls.Add(_locator);
            Controls.Add(bottom);
            AcceptButton = pbOk;
            CancelButton = pbCancel;
            Shown += (s, e) => _locator.AutoRefresh = true;
            FormClosed += (s, e) => _locator.Close();
        }

        public List<string> SelectedIPs { get { return _locator.CheckedHostIDs; } }
    }
}
