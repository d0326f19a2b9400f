/*
 * Runs a queue of connection tests one at a time and shows each result in a grouped list and a
 * details text box. Load records how many connections are queued and starts the timer. Each tick
 * asks DoNextConnectionTest whether work remains, then calls DoTestStageProcessing to poll the
 * running test. TCP entries get a UDP ping and a TCP record request that are polled without
 * blocking, while SSH entries run on a worker thread that reports back through Invoke. The
 * _bIsProcessing flag holds back the next connection until the current one clears it, and _IsFail
 * keeps any failure for IsConnectionOk; when the queue is empty the timer stops and Ok is enabled.
 */
using System;
using System.Windows.Forms;

using nmNetworkTools;
using nmMUI;
using nmShared;
using nmSharedConst;
using System.Collections.Generic;
using nmWinControls;
using System.Threading;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace nmProjSettings
{
	public partial class dlgTestConnection : nmForm
	{
		/// <summary>
		/// The designer layout must be built first so that the controls exist before their captions
		/// are replaced with localized strings.
		/// </summary>
		public dlgTestConnection()
		{
			InitializeComponent();
			InitTextValuesnmProjSettingsdlgTestConnection();
		}
		private void InitTextValuesnmProjSettingsdlgTestConnection()
		{
			this.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Text;
			pbOk.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Button_pbOk_Text;
			label1.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_label1_Text;
			this.cbShowDetails.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_CheckBox_text;
			chConnectionTestType.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_chConnectionTestType_text;
			chTestResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_chTestResult_text;
		}
		/// <summary>
		/// Owns the asynchronous TCP record requests for every TCP test; its requests are stopped
		/// and its connections closed when the form closes.
		/// </summary>
		private nmAsyncRecordRequest _tcpAsyncRequest = new nmAsyncRecordRequest();
		/// <summary>
		/// Returns the live queue, not a copy: callers fill it before the dialog runs, and each
		/// started test removes its entry from the front, so the list is empty once every test has
		/// begun.
		/// </summary>
		public List<IConnectionInfo> ConnectionInfo
		{
			get { return _connections; }
		}
		private List<IConnectionInfo> _connections = new List<IConnectionInfo>();
		/// <summary>
		/// Stays true until some test sets _IsFail, so it is also true when no connection was
		/// tested.
		/// </summary>
		public bool IsConnectionOk
		{
			get { return !_IsFail; }
		}
		private IConnectionInfo _connectionInfo;
		private long _tcpRequestID;
		private lornetroSSHCommandConnectionInfo _SSHConnectionCurrent;
		private udpRequestAsyncResult _udpPingAsyncResult;
		private Thread _sshTestThread;
		/// <summary>
		/// Returns true while a test is still running or a new one was started, and false only when
		/// nothing is left, which tells timer_Tick to stop. The guard on _bIsProcessing makes ticks
		/// during a running test a no-op here.
		/// </summary>
		private bool DoNextConnectionTest()
		{
			if (_bIsProcessing)
				return true;
			if (_connections == null || _connections.Count <= 0)
				return false;
			// Connections are tested in queue order: the head is taken and removed, so each entry
			// is tested once.
			_connectionInfo = (IConnectionInfo)_connections[0];
			_connections.RemoveAt(0);
			_bIsProcessing = true;
			_lvgCurConnectionGroup = new ListViewGroup($"{_connectionInfo.ToString()}");
			lvConnectionStatus.Groups.Add(_lvgCurConnectionGroup);
			_curConnectionNum = _curConnectionNum + 1;
			// Shows progress as position over the count taken at Load, for example "... 2/3" for
			// the second of three connections.
			label1.Text = $"{nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_label1_Text} {_curConnectionNum}/{_conNum}";
			// Preprocessing happens before either branch, so both TCP and SSH tests use the
			// prepared connection data.
			_tcpAsyncRequest.PreprocessConnection(_connectionInfo);
			if (_connectionInfo.ConnectionMode == IosoConnectionModes.TCP)
			{
				string sIPv4 = ((lornetroTCPConnectionInfo)_connectionInfo).IP;
				int nPort = (((lornetroTCPConnectionInfo)_connectionInfo).Port);
				_udpPingAsyncResult = udpRequestHelper.PingRequestBegin(sIPv4, 20022, 20023, 3000);
				// The returned ID is what DoTestStageProcessing later passes to
				// tcpRecordRequestEnd to poll this request.
				_tcpRequestID = _tcpAsyncRequest.tcpRecordRequestBegin(nmAsyncRecordRequest.modelManagementListRecordID.ToString("D"), (IConnectionInfo)_connectionInfo);
				_lviCurUDPTest = new ListViewItem(nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDP_Text);
				_lviCurUDPTest.UseItemStyleForSubItems = false;
				_lviCurUDPResult = _lviCurUDPTest.SubItems.Add("");
				_lviCurUDPResult.Font = new Font(_lviCurUDPResult.Font, FontStyle.Bold);
				// Each result cell is tagged with the number of the connection it belongs to.
				_lviCurUDPResult.Tag = _curConnectionNum;
				_lviCurUDPTest.Group = _lvgCurConnectionGroup;
				lvConnectionStatus.Items.Add(_lviCurUDPTest);
				_lviCurUDPTest.EnsureVisible();
				_lviCurTCPTest = new ListViewItem(nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblTCP_Text);
				_lviCurTCPTest.UseItemStyleForSubItems = false;
				_lviCurTCPResult = _lviCurTCPTest.SubItems.Add("");
				_lviCurTCPResult.Font = new Font(_lviCurTCPResult.Font, FontStyle.Bold);
				_lviCurTCPResult.Tag = _curConnectionNum;
				_lviCurTCPTest.Group = _lvgCurConnectionGroup;
				lvConnectionStatus.Items.Add(_lviCurTCPTest);
				_lviCurTCPTest.EnsureVisible();
			}
			else if (IosoConnectionModes.SSHCommand == _connectionInfo.ConnectionMode)
			{
				_lviCurSSHTest = new ListViewItem(nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblSSH_Text);
				_lviCurSSHTest.UseItemStyleForSubItems = false;
				_lviCurSSHTestResult = _lviCurSSHTest.SubItems.Add("");
				_lviCurSSHTestResult.Font = new Font(_lviCurSSHTestResult.Font, FontStyle.Bold);
				_lviCurSSHTestResult.Tag = _curConnectionNum;
				_lviCurSSHTest.Group = _lvgCurConnectionGroup;
				lvConnectionStatus.Items.Add(_lviCurSSHTest);
				_lviCurSSHTest.EnsureVisible();
				// The SSH test blocks, so it runs on its own thread; the result rows above are
				// created first so the thread's callbacks have cells to update.
				_sshTestThread = new Thread(SSHTestThreadFunc);
				_sshTestThread.Start();
			}
			return true;
		}
		/// <summary>
		/// _conNum is the denominator of the progress label; with a null list it falls back to 1.
		/// </summary>
		private void dlgTestConnection_Load(object sender, EventArgs e)
		{
			if (_connections != null)
				_conNum = _connections.Count();
			else
				_conNum = 1;
			// From here on the timer drives all testing; nothing runs until the form has loaded.
			timer.Enabled = true;
		}
		/// <summary>
		/// Runs on the UI thread through Invoke from SSHTestThreadFunc and marks the SSH row green
		/// with the check image.
		/// </summary>
		private void DoneSSHTest()
		{
			tbResultText.AppendText("\r\n--------------------------------------------");
			tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "")
					+ $"{_connectionInfo} - {nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional5}");
			this._lviCurSSHTestResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDPResult_Text2;
			_lviCurSSHTestResult.ForeColor = Color.Green;
			this._lviCurSSHTest.StateImageIndex = 1;
			// Clearing the flag lets the next tick dequeue the next connection.
			_bIsProcessing = false;
		}
		private void FailSSHTest(string sErrStrMsg)
		{
			tbResultText.AppendText("\r\n--------------------------------------------");
			tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "")
					+ $"{_connectionInfo} - {sErrStrMsg}");
			this._lviCurSSHTestResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDPResult_Text1;
			_lviCurSSHTestResult.ForeColor = Color.Red;
			this._lviCurSSHTest.StateImageIndex = 0;
			_bIsProcessing = false;
			// _IsFail is never reset, so one failed connection makes IsConnectionOk false for the
			// whole run.
			_IsFail = true;
		}
		private delegate void FailSSHTestDelegate(string sErrStrMsg);
		/// <summary>
		/// Runs on the worker thread, so it touches no controls directly; every UI update goes
		/// through Invoke.
		/// </summary>
		private void SSHTestThreadFunc()
		{
			COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(_connectionInfo);
			lornetroSSHCommandConnectionInfo ci = (lornetroSSHCommandConnectionInfo)_connectionInfo;
			string sError = "";
			nmNetworkLibErrCodes eRes = nmNetworkLibErrCodes.OK;
			try
			{
				eRes = nmShared.sshHelper.TestSSHConnection(ci.GetAsRenciConnectionInfo(), out sError);
			}
			catch (Exception except)
			{
				string sErr;
				// A thrown exception is turned into an error code and message, so both the normal
				// and the exception path feed the same switch below.
				eRes = sshHelper.GetIOSONetErrorBySSHExcept(except, out sErr);
				sError = nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, eRes, sErr, null);
			}
			try
			{
				switch (eRes)
				{
					case nmNetworkLibErrCodes.OK:
						Invoke(new MethodInvoker(DoneSSHTest));
						break;
					case nmNetworkLibErrCodes.SSHInvalidLoginError:
					case nmNetworkLibErrCodes.SSHInvalidPasswordError:
						// Invalid login or password additionally calls
						// PostprocessConnections(true) before the failure is shown.
						COMNtwrkHlprClassSingleton.PostprocessConnections(true);
						Invoke(new FailSSHTestDelegate(FailSSHTest), sError);
						break;
					default:
						Invoke(new FailSSHTestDelegate(FailSSHTest), sError);
						break;
				}
			}
			catch (Exception except)
			{
				// Invoke can throw when the dialog is already closing or closed; the result is
				// then only traced and dropped.
				Trace.WriteLine($"warning: SSHTestThreadFunc.Invoke - {except.Message}");
			}
		}
		/// <summary>
		/// Called on each tick while a test is running; it reads finished results, animates pending
		/// ones and decides when the current TCP connection is done.
		/// </summary>
		private void DoTestStageProcessing()
		{
			// SSH completion arrives through the worker thread, so here the SSH row is only
			// animated.
			if (IosoConnectionModes.SSHCommand == _connectionInfo.ConnectionMode)
			{
				SetWaitAnimation(_lviCurSSHTestResult);
				return;
			}
			//проверка Ping
			if (_udpPingAsyncResult.IsCompleted && !_udpPingAsyncResult.IsEndInvokeCalled)
			{
				AgentPingAnswerPacket pingResult = udpRequestHelper.PingRequestEnd(_udpPingAsyncResult);
				if (pingResult.IsErrorPacket)
				{
					string sIPv4 = ((lornetroTCPConnectionInfo)_connectionInfo).IP;
					tbResultText.AppendText("\r\n--------------------------------------------");
					tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "") +
						$"{_connectionInfo} - {string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1, sIPv4)}");
					this._lviCurUDPResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDPResult_Text1;
					_lviCurUDPResult.ForeColor = Color.Red;
					this._lviCurUDPTest.StateImageIndex = 0;
					_IsFail = true;
					// Returning here skips TCP polling for this tick only; on the next tick the
					// ping block is skipped and the TCP request is polled.
					return;
				}
				else
				{
					tbResultText.AppendText("\r\n--------------------------------------------");
					tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "")
						+ $"{_connectionInfo} - {nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional2}");
					string sIPv4 = ((lornetroTCPConnectionInfo)_connectionInfo).IP;
					// This SSL query is synchronous and runs on the UI thread; its error or a
					// mismatch with the configured UseSSL only adds a note to the details, without
					// setting _IsFail.
					AgentSSLStateAnswerPacket sslStatePacket = udpRequestHelper.SSLStateRequest(((lornetroTCPConnectionInfo)_connectionInfo).IP, 20022,
										20023, 3000);
					if (sslStatePacket.IsErrorPacket)
					{
						tbResultText.AppendText("\r\n--------------------------------------------");
						tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "") +
							$"{_connectionInfo} - {string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1_SSL, sIPv4 )}");
					}
					else if (_connectionInfo.UseSSL != sslStatePacket.SslIsUsed)
					{
						tbResultText.AppendText("\r\n--------------------------------------------");
						tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "") +
							$"{_connectionInfo} - {(sslStatePacket.SslIsUsed ? string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1_SSL_1, sIPv4) : string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional1_SSL_2, sIPv4))}");
					}
					this._lviCurUDPResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDPResult_Text2;
					_lviCurUDPResult.ForeColor = Color.Green;
					this._lviCurUDPTest.StateImageIndex = 1;
				}
			}
			if (!(_udpPingAsyncResult.IsCompleted))
			{
				SetWaitAnimation(_lviCurUDPResult);
			}
			//проверка TCP
			AsyncRequestResult reqTCPResult = _tcpAsyncRequest.tcpRecordRequestEnd(_tcpRequestID, out nmNetworkTools.PathRecordAnswerPacket tcpResult);
			if (reqTCPResult == AsyncRequestResult.Ok)
			{
				if (tcpResult.IsErrorPacket)
				{
					string sIPv4 = ((lornetroTCPConnectionInfo)_connectionInfo).IP;
					tbResultText.AppendText("\r\n--------------------------------------------");
					tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "")
						+ $"{_connectionInfo} - {string.Format(nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional3, sIPv4, tcpResult.ErrorMessage)}"
						);
					this._lviCurTCPResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDPResult_Text3;
					_lviCurTCPResult.ForeColor = Color.Red;
					this._lviCurTCPTest.StateImageIndex = 0;
					_IsFail = true;
				}
				else
				{
					tbResultText.AppendText("\r\n--------------------------------------------");
					tbResultText.AppendText((tbResultText.Text.Length > 0 ? "\r\n\r\n" : "")
						+ $"{_connectionInfo} - {nmMUISupportForm.nmProjSettings_dlgTestConnection_TextBox_tbResultText_Text_Additional4}");
					this._lviCurTCPResult.Text = nmMUISupportForm.nmProjSettings_dlgTestConnection_Label_lblUDPResult_Text4;
					_lviCurTCPResult.ForeColor = Color.Green;
					this._lviCurTCPTest.StateImageIndex = 1;
				}
			}
			if (reqTCPResult == AsyncRequestResult.NotCompletedYet)
				SetWaitAnimation(_lviCurTCPResult);
			//для работы UDP и TCP функций - в одной из функций они закрываются...проверяем состояние..если они закрыты - 
			//запускаем след. соединение
			if (_udpPingAsyncResult.IsEndInvokeCalled && reqTCPResult == AsyncRequestResult.NotExists)
			{
				// The connection counts as done only after the ping was ended and the TCP request
				// no longer exists, so both results are shown before the next connection starts.
				_bIsProcessing = false;
			}
		}
		/// <summary>
		/// Each tick either starts or continues a test; once the queue is exhausted the timer is
		/// switched off and Ok becomes clickable.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (!DoNextConnectionTest())
			{
				timer.Enabled = false;
				pbOk.Enabled = true;
			}
			else
			{
				DoTestStageProcessing();
			}
		}

		/// <summary>
		/// Cycles "" to "." to ".." to "..." and back to "."; any other text, such as a final
		/// result, is left alone, so a finished cell is never overwritten. A null cell is ignored.
		/// </summary>
		private void SetWaitAnimation(ListViewItem.ListViewSubItem lbl)
		{
			if (lbl == null) return;
			if (lbl.Text == "" || lbl.Text == "...")
			{
				lbl.Text = ".";
			}
			else if (lbl.Text == ".")
			{
				lbl.Text = "..";
			}
			else if (lbl.Text == "..")
			{
				lbl.Text = "...";
			}
		}

		private void dlgTestConnection_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Pending TCP requests are stopped and their connections closed so nothing outlives
			// the dialog.
			_tcpAsyncRequest.StopRequestsAndClearAllData();
			_tcpAsyncRequest.CloseConnections();
			if (this._sshTestThread != null && _sshTestThread.IsAlive)
			{
				// Waits at most 10000 ms for a running SSH test; if it is still running after
				// that, closing goes on without it.
				_sshTestThread.Join(10000);
			}
		}

		private int _conNum;
		private bool _IsFail;
		private ListViewGroup _lvgCurConnectionGroup;
		private ListViewItem.ListViewSubItem _lviCurTCPResult;
		private ListViewItem.ListViewSubItem _lviCurUDPResult;
		private ListViewItem.ListViewSubItem _lviCurSSHTestResult;

		private ListViewItem _lviCurTCPTest;
		private ListViewItem _lviCurUDPTest;
		private ListViewItem _lviCurSSHTest;
		private int _curConnectionNum;
		private bool _bIsProcessing;
		private void pbOk_Click(object sender, EventArgs e)
		{

		}

		public override DialogResult ShowDialog(Control parent)
		{
			return base.ShowDialog(parent);
		}

		private void tbResultText_TextChanged(object sender, EventArgs e)
		{

		}

		private void cbShowDetails_CheckedChanged(object sender, EventArgs e)
		{
			// The details text box lives in the second panel, which starts collapsed; the checkbox
			// shows or hides it.
			splitContainer.Panel2Collapsed = !cbShowDetails.Checked;
		}
	}
}
