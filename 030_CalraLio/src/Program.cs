/*
 * Starts the license server either as a Windows service or, with a noservice switch, in the
 * console, after making sure only one instance runs. Uniqueness rests on a system-wide named mutex
 * held in a static field.
 */
using System;
using System.ServiceProcess;
using System.Linq;
using System.Threading;

namespace CalraLio
{
    static class Program
    {
        static string _licServerServiseGUID = "B5192454-9724-4f20-B4BF-FA92737BC231";

        private static Mutex mutex;
  
        private static bool InstanceExists()
        {
            bool result;
            // result is true only when this call created the mutex, so false means another process
            // already owns the name.
            mutex = new Mutex(false, _licServerServiseGUID, out result);
            return !result;
        }

        private static bool CheckMainModuleProcessUnique()
        {
            // A found instance gets three seconds to exit, then this handle is closed and the
            // check repeated.
            if (InstanceExists())
                Thread.Sleep(3000);

            // Check again (after possible delay)
            if (mutex != null)
            {
                mutex.Close();
                mutex = null;
            }
            if (InstanceExists())
            {   // Exit if another instance running
                LicServer.WriteDebugLog("Exit. Fabrikam License Server already running.");
                return false;
            }

            return true;
        }       

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {   
            if (!CheckMainModuleProcessUnique())
                return;

            bool bRunAsService = true;
            foreach (string arg in args)
            {
                string parServ = arg.ToLower();
                // Matched case-insensitively, and any other argument is ignored.
                if (parServ == "/noservice" || parServ == "-noservice")
                    bRunAsService = false;
            }
 
            if (bRunAsService)
            {  
                    ServiceBase[] ServicesToRun;
                    ServicesToRun = new ServiceBase[]
                    {
                        new LicService()
                    };

                    ServiceBase.Run(ServicesToRun);
            }
            else
            {
                LicService service = new LicService();
                service.StartServer(false);
                // Polls every 10 ms until the server stops or waits for a restart, then Main
                // returns.
                while (service.Server.isStarted && !service.Server.WaitingForRestart)
                    System.Threading.Thread.CurrentThread.Join(10);
            }

        }
    }
}
