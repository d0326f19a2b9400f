/*
 * Starts the tray manager application and then makes sure a calculation server is running. If an
 * agent process is already running, Start stops there. Otherwise it starts the Windows service,
 * and if the service controller throws, it launches the local agent executable in a hidden window.
 * The static m_pServer holds the launched agent process.
 */
using System;
using System.ServiceProcess;
using System.IO;
using System.Windows.Forms;

namespace nmShared
{
	/// <summary>
	/// Класс для работы со службой оболочки, которая является посредником при вычислениях
	/// (то есть управление ей из VBA)
	/// </summary>
	public class nmCalcService
	{
		/// <summary>
		/// A single shared Process object; each fallback launch reuses it with new StartInfo.
		/// </summary>
		private static System.Diagnostics.Process m_pServer = new System.Diagnostics.Process();

		//=====================================================================
		static public bool IsLocalAgentRunning()
		{
			//ищем незарегестрированное приложение (запущенное консолью)
			System.Diagnostics.Process[] prsList =
				System.Diagnostics.Process.GetProcessesByName(
					Path.GetFileNameWithoutExtension(nmSharedConst.nmCalcServiceConst.ServerStartExeName.Replace("/", "").Replace("\\", "")));

			// Process names carry no extension, so the configured executable name has its slashes
			// and extension removed before the lookup.
			return (prsList.Length > 0);
		}

		/// <summary>
		/// Returns false when the tray application fails to start, and also when an agent process
		/// is already running. It returns true when the service is started, is already running, or
		/// the agent is launched.
		/// </summary>
		static public bool Start()
		{
			try
			{
				System.Diagnostics.Process prsGUI = new System.Diagnostics.Process();
				// The name is appended directly to StartupPath, so the constant must begin with a
				// path separator.
				prsGUI.StartInfo.FileName = Application.StartupPath + nmSharedConst.nmCalcServiceConst.ManagerGUIStartExeName;
				prsGUI.Start();
			}
			catch (Exception ex)
			{
				SharedLog.AddToLog("nmCalcService. Tray application process not started.", ex, true);
				return false;
			}

			//========================================================================================
			if (IsLocalAgentRunning())
				return false;

			//========================================================================================
			//Запускаем сервер
			try
			{
				ServiceController scCalcServer =
					new ServiceController(nmSharedConst.nmCalcServiceConst.ServiceName);

				// Only the Stopped state triggers a start; every other state, including pending
				// ones, is logged as already started.
				if (scCalcServer.Status.Equals(ServiceControllerStatus.Stopped))
				{
					SharedLog.AddToLog("nmCalcService. Start IosoCalcService...");
					scCalcServer.Start();
				}
				else
				{
					SharedLog.AddToLog("nmCalcService. StartService - service already started");
				}
			}
			catch (Exception ex)
			{
				// Any controller exception, such as the service not being installed, leads to
				// launching the local agent instead.
				SharedLog.AddToLog("nmCalcService. Service not started. Message:\r\n" + ex.Message + "\r\nMaybe service does not registered.\r\nStart local agent...");

				System.Diagnostics.ProcessStartInfo psiLAgent = new System.Diagnostics.ProcessStartInfo();

				psiLAgent.FileName = Application.StartupPath + nmSharedConst.nmCalcServiceConst.ServerStartExeName;
				psiLAgent.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
				psiLAgent.UseShellExecute = true;
				m_pServer.StartInfo = psiLAgent;

				try
				{
					m_pServer.Start();
				}
				catch (Exception xx)
				{
					SharedLog.AddToLog("nmCalcService. Local agent process not started", xx, true);
					return false;
				}
			}

			return true;
		}

		static public void Stop()
		{
		}
	}
}
