/*
 * Controls the Windows service named "Sigma License Server Service". It registers or unregisters
 * CalraLio.exe through InstallUtil, starts and stops the service, and reports whether the service
 * exists and whether it runs. Every operation catches exceptions and reports failure as false.
 */
using System;
using System.Diagnostics;
using System.IO;

using System.ServiceProcess;

namespace SIGMAlicServer
{
    public class LicServiceClient
    {
        private bool InstallUtilRegister(bool register)
        {
            try
            {
                // Process.Start does not wait for InstallUtil to finish, so true only means the
                // tool was launched. With register false the arguments are /u "<base
                // dir>\CalraLio.exe"; otherwise only the quoted path is passed.
                Process.Start(
                    Environment.ExpandEnvironmentVariables(@"%WINDIR%\Microsoft.NET\Framework\v4.0.30319\InstallUtil.exe"),
                    String.Format("{0}\"{1}\"", register ? "" : "/u ", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CalraLio.exe"))
                );
                return true;
            }
            catch (Exception)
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
                ServiceController sc = new ServiceController("Sigma License Server Service");
                sc.Start();
                // Waits at most 30 seconds. A timeout, or starting a service that already runs,
                // throws and yields false.
                sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 0, 30));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Stop()
        {
            try
            {

                ServiceController sc = new ServiceController("Sigma License Server Service");
                sc.Stop();
                // A timeout, or stopping a service that is not running, throws and yields false.
                sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 0, 30));
                return true;
            }
            catch (Exception)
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
                    var sc = new ServiceController("Sigma License Server Service");
                    // Reading DisplayName throws InvalidOperationException when no such service is
                    // installed.
                    return sc.DisplayName != null;
                }
                catch (Exception e)
                {
                    if (e is InvalidOperationException)
                    {
                        return false;
                    }
                }
                return false;
            }
        }

        public bool Started
        {
            get
            {
                try
                {
                    var sc = new ServiceController("Sigma License Server Service");
                    // StartPending, Paused and StopPending all count as started.
                    return sc.Status != ServiceControllerStatus.Stopped;
                }
                catch (Exception e)
                {
                    if (e is InvalidOperationException)
                    {
                        return false;
                    }
                }
                return false;
            }
        }
    }
}
