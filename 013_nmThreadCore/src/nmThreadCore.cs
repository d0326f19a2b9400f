/*
 * Keeps a list of servers that timed out, keyed by IP and port, with the total timeout time for
 * each, and raises OnServerTimeout after each change. Update adds to or removes from the list and
 * then raises the event, and Stop empties the list and raises it. Changes are serialized by a busy
 * flag rather than a held lock. The file also holds the data classes for calc-module version
 * checks and the event arguments that carry them.
 */
using System;
using System.Collections;

namespace nmThreadCore
{
	public class nmServerTimeoutWaiting
	{
		private System.Collections.ArrayList m_arr = new System.Collections.ArrayList();
		/// <summary>
		/// Stays -1 when the parameterless constructor is used, and is added to an entry's
		/// MsTimePass on each repeated timeout.
		/// </summary>
		private int m_iMsTimeout = -1;

		private bool m_bUpdateLocked = false;
		private readonly object m_oUpdateSync = new object();

		/// <summary>
		/// Sets the flag while holding m_oUpdateSync, or polls every 50 ms until it is free.
		/// Callers release it by clearing the flag in finally. It is not reentrant, so calling it
		/// while already holding the flag waits forever.
		/// </summary>
		private void AcquireUpdateLock()
		{
			while(true)
			{
				lock(m_oUpdateSync)
				{
					if(!m_bUpdateLocked)
					{
						m_bUpdateLocked = true;
						return;
					}
				}
				nmShared.nmThreadHlpr.WaitMSec(50, true);
			}
		}

		public event nmServerTimeoutWaitingEventHandler_OnServerTimeout OnServerTimeout;
		
		public nmServerTimeoutWaiting() { }

		/// <param name="iMsTimeout"></param>
		/// <param name="sIP"></param>
		/// <param name="iPort"></param>
		/// <param name="sDesc"></param>
		public nmServerTimeoutWaiting(Int32 iMsTimeout, string sIP, int iPort, string sDesc)
		{
			m_iMsTimeout = iMsTimeout;
			Fill(true, sIP, iPort, sDesc);
		}

		/// <param name="bTimeout"></param>
		/// <param name="sIP"></param>
		/// <param name="iPort"></param>
		/// <param name="sDesc"></param>
		protected void Fill(bool bTimeout, string sIP, int iPort, string sDesc)
		{
			AcquireUpdateLock();
			try
			{
				// Entries match on IP and port only, and sDesc is used only when a new entry is
				// created. For example, with a timeout of 5000, the first timeout creates an entry
				// at 5000 and the second raises it to 10000. A non-timeout call removes the match,
				// or changes nothing if there is none.
				bool bFind = false;
				nmServerTimeoutInfo info = null;
				foreach(nmServerTimeoutInfo i in m_arr)
				{
					if(i.IP == sIP && i.Port == iPort)
					{
						if(bTimeout)
						{
							i.MsTimePass += m_iMsTimeout;
							bFind = true;
							break;
						}
						else
						{
							info = i;
							break;
						}
					}
				}

				if(bTimeout)
				{
					if(!bFind)
					{
						lock(this)
						{
							m_arr.Add(new nmServerTimeoutInfo(sIP, iPort, sDesc, m_iMsTimeout));
						}
					}
				}
				else if (info != null) m_arr.Remove(info);
			}
			finally
			{
				m_bUpdateLocked = false;
			}
		}

		/// <param name="bTimeout"></param>
		/// <param name="sIP"></param>
		/// <param name="iPort"></param>
		/// <param name="sDesc"></param>
		public void Update(bool bTimeout, string sIP, int iPort, string sDesc)
		{
			// Fill clears the flag before it is taken again here, so another caller can run
			// between the list change and the event.
			Fill(bTimeout, sIP, iPort, sDesc);
			AcquireUpdateLock();
			try
			{
				RaiseOnServerTimeout();
			}
			finally
			{
				m_bUpdateLocked = false;
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy, and reading it does not take the flag.
		/// </summary>
		public System.Collections.ArrayList ServerTimeoutInfoList
		{
			get { return m_arr;}
		}

		public void Stop()
		{
			AcquireUpdateLock();
			try
			{
				m_arr.Clear();
				// The event is raised after clearing, so handlers see an empty list.
				RaiseOnServerTimeout();
			}
			finally
			{
				m_bUpdateLocked = false;
			}
		}

		protected virtual void RaiseOnServerTimeout()
		{
			if (OnServerTimeout != null)
				nmShared.MTDelegate.Invoke(OnServerTimeout, new object[]{this});
		}
	}

	public class nmServerTimeoutInfo
	{
		public string IP = "";
		public int Port;
		public string Desc = "";
		public Int32 MsTimePass = -1;

		public nmServerTimeoutInfo() { }

		public nmServerTimeoutInfo(string sIP, int iPort, string sDesc, Int32 iMsTimePass)
		{
			IP = sIP;
			Port = iPort;
			Desc = sDesc;
			MsTimePass = iMsTimePass;
		}
	}

	public class nmCalcModuleVersionCheckInfo
	{
		public long ID = -1;
		public nmShared.IConnectionInfo Connection;
		public byte[] PackDesk;

		public nmNetworkTools.nmNetErrorInfo NetErrorInfo = new nmNetworkTools.nmNetErrorInfo();

		public nmVersionCheckResult CheckResult;

		public nmCalcModuleVersionCheckInfo()
		{}

		public nmCalcModuleVersionCheckInfo(long id, nmShared.IConnectionInfo connection)
		{
			ID = id;
			Connection = connection;
		}
	}

	public class OnCheckCalcModuleVersionsEventArgs
	{
		public OnCheckCalcModuleVersionsEventArgs()
		{
		}

		/// <param name="arr"></param>
		public OnCheckCalcModuleVersionsEventArgs(System.Collections.ArrayList arr)
		{
			if(arr != null)
			{
				nmCalcModuleVersionCheckInfo sample = new nmCalcModuleVersionCheckInfo();
				// ToArray with the element type throws InvalidCastException if any element is not
				// nmCalcModuleVersionCheckInfo.
				arrCmvci = (nmCalcModuleVersionCheckInfo[])arr.ToArray(sample.GetType());
			}
			else
				arrCmvci = null;
		}

		public OnCheckCalcModuleVersionsEventArgs(nmCalcModuleVersionCheckInfo[] arr)
		{
			arrCmvci = arr;
		}

		public nmCalcModuleVersionCheckInfo[] arrCmvci;
	}
}
