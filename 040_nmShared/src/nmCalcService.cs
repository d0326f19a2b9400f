/*
 * Starts the tray program and then the calculation server. Start launches the tray program and
 * returns false if a process with the server's executable name already runs. Otherwise it starts
 * the Windows service when stopped, and any ServiceController exception falls back to launching
 * the server executable hidden. It returns true once the service is started or running, or the
 * process launched.
 */
using System;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO;

using nmSharedConst;

namespace nmShared
{
	public class nmCalcService
	{
		/// <summary>
		/// Shared by all Start calls; every fallback launch reuses this one Process object.
		/// </summary>
		private static Process m_pServer = new Process();

        public static bool IsLocalAgentRunning()
        {
            // Slashes are removed and the extension dropped because GetProcessesByName expects a
            // bare process name.
            string sExeFileName = Path.GetFileNameWithoutExtension(nmCalcServiceConst.ServerStartExeName.Replace("/", "").Replace("\\", ""));
            Process[] processes = Process.GetProcessesByName(sExeFileName);
            return processes.Length > 0;
        }

        public static bool Start()
		{
            // Запускаем трей
            try
		    {
		        Process.Start(System.Windows.Forms.Application.StartupPath + nmCalcServiceConst.ManagerGUIStartExeName);
            }
            catch(Exception e)
            {
                SharedLog.AddToLog("nmCalcService. Tray application process not started.", e, true);
                return false;
            }
            if (IsLocalAgentRunning())
            {
                return false;
            }
            // Запускаем сервис
            try
			{
				ServiceController service = new ServiceController(nmCalcServiceConst.ServiceName);
				// Only the Stopped state triggers Start. Any other state is logged as already
				// started.
				if ( service.Status.Equals(ServiceControllerStatus.Stopped) )
				{
					// Запускаем сервис
					SharedLog.AddToLog("nmCalcService. Start LornetroCalcService...");
					service.Start();
				}
				else
				{
					SharedLog.AddToLog("nmCalcService. StartService - service already started");
				}
			}
			catch(Exception e)
			{
				SharedLog.AddToLog("nmCalcService. Service not started. Message:\r\n" + e.Message + "\r\nMaybe service does not registered.\r\nStart local agent...");

				// Запускаем локального агента
				System.Diagnostics.ProcessStartInfo psiStartInfo = new System.Diagnostics.ProcessStartInfo();
				// The constant is appended to StartupPath directly, with no separator added.
				psiStartInfo.FileName        = System.Windows.Forms.Application.StartupPath + nmCalcServiceConst.ServerStartExeName;
				psiStartInfo.WindowStyle     = System.Diagnostics.ProcessWindowStyle.Hidden;
				psiStartInfo.UseShellExecute = true;
				m_pServer.StartInfo = psiStartInfo;

				try
				{
					m_pServer.Start();
				}
				catch(Exception e2)
				{
					SharedLog.AddToLog("nmCalcService. Local agent process not started", e2, true);
					return false;
				}

			}

			return true;
		}

		public static void Stop()
		{
		}
	}
}
