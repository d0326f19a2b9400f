/*
 * Shows the servers a controller is still waiting on and closes itself when none remain. The timer
 * polls the controller's ServerTimeoutInfoList every 500 ms. Each poll copies that list under a
 * lock on the controller, then syncs the list view to the copy: it drops stale rows, refreshes
 * elapsed times and adds new servers. An empty list sets DialogResult to Cancel, while the break
 * button returns OK, so the caller can tell a finished wait from one the user stopped. Only the
 * constructor that takes a controller sets it and starts polling.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using nmMUI;
using nmThreadCore;
using nmWinControls;

namespace nmMain
{
	public class dlgServerTimeoutWaiting : nmForm
	{
		private System.Windows.Forms.Button pbBreak;
		private System.Windows.Forms.ColumnHeader hdrIP;
		private System.Windows.Forms.ColumnHeader hdrPort;
		private System.Windows.Forms.ColumnHeader hdrTimeout;
		private System.Windows.Forms.ListView lvMain;
		private System.Windows.Forms.TextBox dfInfo;
		private System.Windows.Forms.Timer timer;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Source of the server list; it is also the object locked while that list is copied.
		/// </summary>
		protected nmThreadCore.nmServerTimeoutWaiting m_ServerTimeoutWaiting;

		// For stop obtain info
		private object objLocker_OnTimer = new object();

		public dlgServerTimeoutWaiting()
		{
			InitializeComponent();
			InitTextValuesnmMaindlgServerTimeoutWaiting();
		}

		public dlgServerTimeoutWaiting(nmThreadCore.nmServerTimeoutWaiting stwController)
		{
			InitializeComponent();
			InitTextValuesnmMaindlgServerTimeoutWaiting();

			m_ServerTimeoutWaiting = stwController;
			m_ServerTimeoutWaiting.OnServerTimeout +=
				new nmThreadCore.nmServerTimeoutWaitingEventHandler_OnServerTimeout(
				m_ServerTimeoutWaiting_OnServerTimeout);
			m_ServerTimeoutWaiting_OnServerTimeout(m_ServerTimeoutWaiting);

			// One poll runs before the timer starts, so the rows are filled, or the dialog is
			// cancelled, without waiting for the first tick.
			OnTimer();
			timer.Start();
		}

		private void InitTextValuesnmMaindlgServerTimeoutWaiting()
		{
			Text = nmMUISupportForm.nmMain_dlgServerTimeoutWaiting_Text;

			pbBreak.Text = nmMUISupportForm.nmMain_dlgServerTimeoutWaiting_Button_pbBreak_Text;

			hdrIP.Text = nmMUISupportForm.nmMain_dlgServerTimeoutWaiting_ColumnHeader_hdrIP_Text;

			hdrPort.Text = nmMUISupportForm.nmMain_dlgServerTimeoutWaiting_ColumnHeader_hdrPort_Text;

			hdrTimeout.Text = nmMUISupportForm.nmMain_dlgServerTimeoutWaiting_ColumnHeader_hdrTimeout_Text;

			dfInfo.Text = nmMUISupportForm.nmMain_dlgServerTimeoutWaiting_Label_lblInfo;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dlgServerTimeoutWaiting));
            this.pbBreak = new System.Windows.Forms.Button();
            this.lvMain = new System.Windows.Forms.ListView();
            this.hdrIP = new System.Windows.Forms.ColumnHeader();
            this.hdrPort = new System.Windows.Forms.ColumnHeader();
            this.hdrTimeout = new System.Windows.Forms.ColumnHeader();
            this.dfInfo = new System.Windows.Forms.TextBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pbBreak
            // 
            this.pbBreak.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.pbBreak.Location = new System.Drawing.Point(555, 446);
            this.pbBreak.Name = "pbBreak";
            this.pbBreak.Size = new System.Drawing.Size(138, 41);
            this.pbBreak.TabIndex = 0;
            this.pbBreak.Text = "Прервать";
            // 
            // lvMain
            // 
            this.lvMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.hdrIP,
            this.hdrPort,
            this.hdrTimeout});
            this.lvMain.FullRowSelect = true;
            this.lvMain.GridLines = true;
            this.lvMain.HideSelection = false;
            this.lvMain.Location = new System.Drawing.Point(11, 142);
            this.lvMain.Name = "lvMain";
            this.lvMain.Size = new System.Drawing.Size(682, 283);
            this.lvMain.TabIndex = 3;
            this.lvMain.UseCompatibleStateImageBehavior = false;
            this.lvMain.View = System.Windows.Forms.View.Details;
            // 
            // hdrIP
            // 
            this.hdrIP.Text = "Server IP";
            this.hdrIP.Width = 313;
            // 
            // hdrPort
            // 
            this.hdrPort.Text = "Port";
            this.hdrPort.Width = 93;
            // 
            // hdrTimeout
            // 
            this.hdrTimeout.Text = "Timeout (s)";
            this.hdrTimeout.Width = 102;
            // 
            // dfInfo
            // 
            this.dfInfo.Location = new System.Drawing.Point(11, 10);
            this.dfInfo.Multiline = true;
            this.dfInfo.Name = "dfInfo";
            this.dfInfo.ReadOnly = true;
            this.dfInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dfInfo.Size = new System.Drawing.Size(682, 122);
            this.dfInfo.TabIndex = 4;
            this.dfInfo.Text = resources.GetString("dfInfo.Text");
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // dlgServerTimeoutWaiting
            // 
            this.AcceptButton = this.pbBreak;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 19);
            this.ClientSize = new System.Drawing.Size(705, 496);
            this.ControlBox = false;
            this.Controls.Add(this.dfInfo);
            this.Controls.Add(this.lvMain);
            this.Controls.Add(this.pbBreak);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "dlgServerTimeoutWaiting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ожидание расчетных модулей";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		// Update info
		protected void OnTimer()
		{
			// Keeps two threads from syncing the list view at the same time.
			lock(objLocker_OnTimer)
			{
				ArrayList ServerTimeoutInfoList = new ArrayList();
				// Only the copy runs under the controller's lock; the list view work below uses
				// the snapshot, so the controller is held briefly.
				lock(m_ServerTimeoutWaiting)
				{
					foreach(nmServerTimeoutInfo stoInfo in m_ServerTimeoutWaiting.ServerTimeoutInfoList)
					{
						ServerTimeoutInfoList.Add(stoInfo);
					}
				}
				if(ServerTimeoutInfoList.Count == 0)
				{
					// With no servers left the dialog ends with Cancel; on a dialog shown modally,
					// setting DialogResult closes it.
					DialogResult = DialogResult.Cancel;
					return;
				}

				// Delete items
				ArrayList delItem = new ArrayList();
				// Rows are matched to servers with == against the Tag set when the row was added.
				// Removals are gathered first and applied after this scan, so the collection isn't
				// changed while it is being enumerated.
				foreach(ListViewItem lviItem in lvMain.Items)
				{
					bool bFind = false;
					foreach(nmServerTimeoutInfo stoItem in ServerTimeoutInfoList)
					{
						if(stoItem == (nmServerTimeoutInfo)lviItem.Tag)
						{
							bFind = true;
							break;
						}
					}
					if(!bFind)
					{
						delItem.Add(lviItem);
					}
				}
				foreach(ListViewItem lviItem in delItem)
				{
					lvMain.Items.Remove(lviItem);
				}

				// Update server List	
				foreach(nmServerTimeoutInfo stoInfo in ServerTimeoutInfoList)
				{
					bool findServerCompInfo = false;
					string strInfo = String.Format(
						nmMUI.nmMUISupport.cs_dlgServerTimeoutWaiting_ServerInfo,
						stoInfo.MsTimePass,stoInfo.IP,stoInfo.Port);

					foreach(ListViewItem lviItem in lvMain.Items)
					{
						// If add info 
						if(stoInfo == (nmServerTimeoutInfo)lviItem.Tag)
						{
							findServerCompInfo = true;
							// SubItems[2] is the third column, the elapsed time, following the IP,
							// port, time order used when rows are added.
							lviItem.SubItems[2].Text = MilliSecondToDateTypeString(stoInfo.MsTimePass);
							break;
						}
					}
					// Add item
					if(!findServerCompInfo)
					{
						ListViewItem lviItem = lvMain.Items.Add(stoInfo.IP);
						lviItem.SubItems.Add(stoInfo.Port.ToString());
						lviItem.SubItems.Add(MilliSecondToDateTypeString(stoInfo.MsTimePass));
						lviItem.Tag = stoInfo;
					}
				}
				// Keeps one row selected, defaulting to the first.
				if(lvMain.SelectedItems.Count == 0 && lvMain.Items.Count > 0)
				{
					lvMain.Items[0].Selected = true;
				}

				if(ServerTimeoutInfoList.Count == 0 || lvMain.Items.Count == 0)
				{
					DialogResult = DialogResult.Cancel;
					return;
				}
			}
		}

		protected void m_ServerTimeoutWaiting_OnServerTimeout(object sender)
		{
		}


		/// <summary>
		/// Formats milliseconds with TimeSpan.ToString; for example, 75500 becomes
		/// 00:01:15.5000000.
		/// </summary>
		protected string MilliSecondToDateTypeString(int ms)
		{
			TimeSpan ts = TimeSpan.FromMilliseconds(ms);
			return ts.ToString();
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			OnTimer();
		}
	}
} // of namespace nmMain
