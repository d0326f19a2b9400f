/*
 * Manages the "Sigma License Server Service" Windows service. It registers or unregisters
 * CalraLio.exe from the application base directory by launching the .NET Framework 4 InstallUtil,
 * starts or stops the service with a 30-second wait, and reports whether the service is installed
 * and running. Failures come back as false, never as exceptions.
 */
namespace SIGMAlicServer
{
	public class LicServiceClient
	{
		private bool InstallUtilRegister(bool register)
		{
			try
			{
				// Returns true once InstallUtil is launched, without waiting for its exit code.
				System.Diagnostics.Process.Start(System.Environment.ExpandEnvironmentVariables(@"%WINDIR%\Microsoft.NET\Framework\v4.0.30319\InstallUtil.exe"), string.Format("{0}\"{1}\"", register ? "" : "/u ", System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CalraLio.exe")));
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		public bool Register()
		{
			return InstallUtilRegister(true);
		}

		public bool Unregister()
		{
			return InstallUtilRegister(false);
		}

		public bool Start()
		{
		    try
		    {
				System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("Sigma License Server Service");
		        sc.Start();
				// If the service does not reach Running within 30 seconds, the wait throws and the
				// method returns false.
				sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, new System.TimeSpan(0,0,0,30));
				return true;
		    }
			catch (System.Exception)
			{
				return false;
			}
		}

		public bool Stop()
		{
			try
			{
				System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("Sigma License Server Service");
				sc.Stop();
				sc.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, new System.TimeSpan(0, 0, 0, 30));
				return true;
			}
			catch (System.Exception)
			{
				return false;
			}
		}

		public bool Registered
		{
			get
			{
				try
				{
					System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("Sigma License Server Service");
					// A missing service makes the DisplayName read throw, which the catch turns
					// into false.
					return sc.DisplayName != null;
				}
				catch (System.Exception ex)
				{
				    if (ex is System.InvalidOperationException)
						return false;
				    return false;
				}
			}
		}

		public bool Started
		{
			get
			{
				try
				{
					System.ServiceProcess.ServiceController sc = new System.ServiceProcess.ServiceController("Sigma License Server Service");
					// Pending and paused states count as started.
					return sc.Status != System.ServiceProcess.ServiceControllerStatus.Stopped;
				}
				catch (System.Exception ex)
				{
				    if (ex is System.InvalidOperationException)
						return false;
				    return false;
				}
			}
		}
	}
}
