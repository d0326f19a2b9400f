/*
 * Starts the license server either as a Windows service or, when given a /noservice or -noservice
 * argument, as a plain process that polls until the server stops or waits for a restart. A named
 * mutex built from a fixed GUID string keeps a second instance from running, and the check retries
 * once after a three-second pause so that an instance which is shutting down can release the name.
 * The file also declares the serializable GUI event and method enums, and the serializable
 * containers for a project's license list and each license's display fields.
 */
using CalraLio;
using IosoLicServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using nmShared;
using COMNtwrkHlprLibLib;
using System.Xml.Serialization;
using nmSharedConst;

namespace CalraLio
{
    /// <summary>
    /// Describes the type of GUI events.
    /// </summary>
    [Serializable]
    public enum EventIds: int { WriteLog, ShowMessage, ShowRegInfo, LicenseStateChanged, UpdateLicenses, Activated, Disconnected };

    /// <summary>
    /// Describes the type of GUI method calls.
    /// </summary>
    [Serializable]
    public enum MethodIds : int
    {
        Init, Start, Stop, Register, Activate, isActivated,
        AddLicense, DeleteLicense, DeleteLicenses,
       isStarted, Port, Licenses,
       Disconnect, Statistics,
       ClearStatistics,RegInfo
    };
    static class Program
    {
        static string _licServerServiseGUID = "B5192454-9724-4f20-B4BF-FA92737BC231";
        private static Mutex mutex;

        private static bool InstanceExists()
        {
            bool mutexIsNew;
            // The out flag is false when the named mutex already exists. The handle is kept in the
            // static field so that this process holds the name for as long as it runs.
            mutex = new Mutex(false, _licServerServiseGUID, out mutexIsNew);
            return !mutexIsNew;
        }

        private static bool CheckMainModuleProcessUnique()
        {
            if (InstanceExists())
                Thread.Sleep(3000);
            // The process must close its own handle before checking again, because its own open
            // handle would keep the mutex alive and make the second check always report a running
            // instance.
            if (mutex != null)
            {
                mutex.Close();
                mutex = null;
            }
            if (InstanceExists())
            {
                LicServer.WriteDebugLog("Exit. Northwind License Server already running.");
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

            bool bStartAsService = true;

            foreach(string sArg in args)
            {
                string str = sArg.ToLower();
                if (str == "/noservice" || str == "-noservice")
                {
                    bStartAsService = false;
                    break;
                }
            }

            if (bStartAsService)
                ServiceBase.Run(new LicService());
            else
            {
                LicService ls = new LicService();

                ls.StartServer(false);

                // Join(10) on the current thread just blocks for 10 ms per pass, which keeps the
                // process alive while the server runs.
                while (ls.Server.isStarted && !ls.Server.WaitingForRestart)
                    System.Threading.Thread.CurrentThread.Join(10);
            }
        }


    }

    [Serializable]
    public class LicServerProject
    {
        public List<LicenseData> _licences = new List<LicenseData>();

        protected uint m_uiLicIDCurMaxValue = LicServerProject.IdInvalid;
        public static uint IdInvalid;

        /// <summary>
        /// Pre-increments the counter, so starting from IdInvalid (0 by default for a uint), the
        /// first id returned is 1.
        /// </summary>
        public uint IdNew()
        {
            return ++m_uiLicIDCurMaxValue;
        }

    }
    [Serializable]
    public class LicenseData
    {
        public string sDateLimit;
        public string sOptDesc;

        /// <summary>
        /// Not serializable !
        /// </summary>
        [NonSerialized]
        public string sStatus;

        public byte[] barrLicData;
        public uint licID;

        public void InitLicDesc( nmLicenseClass lic)
        {
            // after lic was succesfully initialized

            if (lic.IsTimeLimited)
            {
                sDateLimit = lic.TimeLimit.ToShortDateString();
            }
            else
            {
                sDateLimit = "unlimited";
            }

            LicRequestParams lrp = lic.LicParams;

            // A count of 99 in the first two fields is shown as "100". For example, 99, 20, 3 and
            // 4 become "100/20/3/4".
            sOptDesc = (lrp.usIndepVarNum == 99 ? "100" : lrp.usIndepVarNum.ToString()) + "/" +
                (lrp.usConstraintsNum == 99 ? "100" : lrp.usConstraintsNum.ToString()) + "/" +
                lrp.usCriteriaNum.ToString() + "/" + lrp.usNumCalcNode.ToString();

            sStatus = "not used";
        }

    }
}
