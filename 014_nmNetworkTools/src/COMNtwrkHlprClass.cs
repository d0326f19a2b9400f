/*
 * Keeps process-wide state for controlling connections over the network: a singleton built on the
 * COM helper class that callers can lock, a table of small numeric IDs for saved connections, and
 * a cache of per-connection credentials. PreprocessConnections, or GetPreprocessedConnectionData
 * on a cache miss, fills a ConnectionData entry for a connection, asking the user for a password
 * through a delegate when none is stored. StartSSHConnection needs that entry: it asks a local
 * named-pipe service to open an SSH tunnel and stores the bound port in it. StopSSHConnection
 * releases a tunnel by that port. PostprocessConnections then drops the entries that are not kept
 * for the session.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.Linq;
using COMNtwrkHlprLibLib;
using nmShared;
using System.Diagnostics;

namespace nmNetworkTools
{
    public class COMNtwrkHlprClassSingleton : COMNtwrkHlprLibLib.COMNtwrkHlprClass
    {
        // Under Mono the object is made by the creation callback that 043 registers for its coclass when
        // its module initializes; creating this class of another module does not initialize it.
        static COMNtwrkHlprClassSingleton() { System.Runtime.CompilerServices.RuntimeHelpers.RunModuleConstructor(typeof(COMNtwrkHlprLibLib.COMNtwrkHlprClass).Module.ModuleHandle); }
        /// <summary>
        /// Lazy&lt;T&gt; built from a factory uses its thread-safe mode by default, so concurrent
        /// first reads of Instance still create exactly one object.
        /// </summary>
        private static readonly Lazy<COMNtwrkHlprClassSingleton> _instance = new Lazy<COMNtwrkHlprClassSingleton>(() => new COMNtwrkHlprClassSingleton());

        private static bool _isLocked = false;

        /// <summary>
        /// Keyed by GetUniqID. Entries persist across calls until PostprocessConnections removes
        /// them.
        /// </summary>
        private static Dictionary<string, ConnectionData> connectionsData = new Dictionary<string, ConnectionData>();
        /// <summary>
        /// Maps each connection's GetUniqID to the small number assigned by
        /// ReBuildConnectionsShortID.
        /// </summary>
        private static ConcurrentDictionary<string, int> conections_id = new ConcurrentDictionary<string, int>();

        private COMNtwrkHlprClassSingleton() { }

        public void Lock()
        {
            // The monitor is taken on the singleton object, so Lock and TryLock share one lock.
            // Monitor is re-entrant, so the owning thread may call Lock again, but each entry
            // needs its own Unlock.
            System.Threading.Monitor.Enter(_instance.Value);
            _isLocked = true;
        }

        public static bool IsLocked { get { return _isLocked; } }

        public bool TryLock()
        {
            try
            {
                // TryEnter with no timeout returns at once. It gives false rather than blocking
                // when another thread holds the lock.
                return System.Threading.Monitor.TryEnter(_instance.Value);
            }
            catch
            {
                return false;
            }
        }

        public void Unlock()
        {
            // Monitor.Exit throws SynchronizationLockException if the calling thread does not hold
            // the lock.
            System.Threading.Monitor.Exit(_instance.Value);
            _isLocked = false;
        }

        public static COMNtwrkHlprClassSingleton Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public static void ReBuildConnectionsShortID()
        {
            // Numbers follow the enumeration order of the loaded list. For saved connections A, B,
            // C, the IDs are A=0, B=1, C=2.
            conections_id.Clear();
            int iCID = 0;

            var connections = nmShared.lornetroConnectionInfoHelper.LoadList();
            foreach (var connect in connections.Values)
            {
                // TryAdd skips a repeated unique ID, but iCID still advances. For A, B, A the
                // result is A=0, B=1, and the next number would be 3.
                conections_id.TryAdd(connect.GetUniqID(), iCID++);
            }
        }

        public static int GetConnectionShortID(string connection_id)
        {
            int cid = 1024;

            // On a miss, TryGetValue sets cid to 0, so 1024 is assigned again to mark an unknown
            // connection.
            if (!conections_id.TryGetValue(connection_id, out cid))
            {
                cid = 1024;
            }
            return cid;
        }

        /// <summary>
        /// Получает данные по соединению из загруженных для управления по сети. Если данные по указанному соединению отсутствуют то данные автоматически загружаются.
        /// </summary>
        /// <param name="connection">Соединение для которого загружаются данные.</param>
        /// <returns>Данные по соединению.</returns>
        public static ConnectionData GetPreprocessedConnectionData(nmShared.IConnectionInfo connection)
        {
            if (connectionsData.Keys.Contains(connection.GetUniqID()))
            {
                return connectionsData[connection.GetUniqID()];
            }
            else
            {
                // Passes the interactive password dialog as the delegate, so a cache miss can show
                // a prompt.
                PreprocessConnections(connection);
                return connectionsData[connection.GetUniqID()];
            }
        }

        /// <summary>
        /// Загружает запросы на подключения для соединений с явной аутентификацией.
        /// </summary>
        /// <param name="connection">Соединение для которого загружаются данные.</param>
        public static void PreprocessConnections(nmShared.IConnectionInfo connection)
        {
            PreprocessConnections(connection, dlgLoginAndPassword.GetUserPassword);
        }

        public static void PreprocessConnections(nmShared.IConnectionInfo connection, GetUserPasswordDelegat GetUserPassword)
        {
            /* Если на соединение нету актуальных сохраненных данных под пользователя. */
            if (connectionsData.ContainsKey(connection.GetUniqID()) == false)
            {
                ConnectionData Cdata = new ConnectionData();
                Cdata.UserName = connection.UserName;
                Cdata.Password = "";
                // The stored password is copied only when authentication is supported and both the
                // user name and the password are non-empty.
                if (connection.IsSupportAuthentication && connection.UserName.Length > 0
                    && connection.UserPassword.Length > 0)
                {
                    Cdata.Password = connection.UserPassword;
                }

                if (Cdata.Password == "" && connection.ConnectionMode != IosoConnectionModes.lornetroDeviceCradle 
                    && connection.IsSupportAuthentication && connection.UserName.Length > 0 
                    && connection.UserPassword.Length == 0)
                {
                    // The delegate's result replaces Cdata as a whole, so UserName also comes from
                    // the prompt. Cradle-mode connections are never prompted.
                    Cdata = GetUserPassword.Invoke(connection);                    
                }


                // PostprocessConnections removes entries by this field, so it must equal the
                // dictionary key.
                Cdata.connectionID = connection.GetUniqID();
                connectionsData.Add(connection.GetUniqID(), Cdata);
            }
        }

        public static void PostprocessConnections(bool bRemoveAll = false)
        {
            // Works on a copy, because removing from a Dictionary while enumerating it throws
            // InvalidOperationException.
            List<ConnectionData> cdList = connectionsData.Values.ToList<ConnectionData>();

            List<ConnectionData> removeList = new List<ConnectionData>();
            foreach (var cd in cdList)
            {
                if (bRemoveAll || cd.SaveForThisSession == false)
                {
                    removeList.Add(cd);
                }
            }

            foreach (var cd in removeList)
            {
                connectionsData.Remove(cd.connectionID);
            }
        }

        private static sshConnectionStatus StartSSHConnection(IConnectionInfo connection)
        {
            ChannelFactory<iosoSSHControlInterface> pipeFactory = null;
            iosoSSHControlInterface sshServiceChannel = null;

            pipeFactory =
                    new ChannelFactory<iosoSSHControlInterface>(
                      new NetNamedPipeBinding(),
                      new EndpointAddress(
                        "net.pipe://localhost/lornetroSSHService"));

            // Throws KeyNotFoundException unless PreprocessConnections has already run for this
            // connection.
            ConnectionData ConData = connectionsData[connection.GetUniqID()];

            int iCicles = 0;
            while (true)
            {
                try
                {
                    if (sshServiceChannel == null)
                    {
                        sshServiceChannel = pipeFactory.CreateChannel();
                    }

                    sshConnectionStatus iConnerctionError;
                    int BindPort = 0;
                    iConnerctionError = sshConnectionStatus.otherNetworkError;
                    // No saved password: the service gets the user name and password held in the
                    // cache.
                    if(connection.IsSupportAuthentication && connection.UserName.Length > 0 && connection.UserPassword.Length == 0)
                    {
                        iConnerctionError = sshServiceChannel.StartUsingSSHconnectionByLoginAndPassword((string)connection.GetUniqID (), 
                            Process.GetCurrentProcess().Id, ConData.UserName, ConData.Password, 
                            nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort, out BindPort);
                    }
                   
                    // A saved password exists: the service is asked to use its own stored
                    // credentials. If neither branch applies, the result stays otherNetworkError.
                    if(connection.IsSupportAuthentication && connection.UserName.Length > 0 && connection.UserPassword.Length != 0)
                    {
                        iConnerctionError = sshServiceChannel.StartUsingSSHconnectionBySavedPrivacy((string)connection.GetUniqID (),
                            Process.GetCurrentProcess().Id, nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort, out BindPort);
                    }

                    if (iConnerctionError == sshConnectionStatus.accessGranted)
                    {
                        // Only a granted connection keeps the tunnel's bound port. Any other
                        // status clears it to 0.
                        ConData.lornetroAgentPortThroughSSH = BindPort;
                    }
                    else
                    {
                        ConData.lornetroAgentPortThroughSSH = 0;
                    }

                    pipeFactory.Close();
                    pipeFactory = null;

                    return iConnerctionError;
                }
                catch (EndpointNotFoundException)
                {
                    /* Ждем максимум 10секунд иначе создаем ошибку */
                    if ((iCicles * 500) > (10 * 1000))
                    {
                        // The check runs before each increment, so it returns on the 22nd failure,
                        // with iCicles at 21, after 21 waits of 500 ms, about 10.5 seconds.
                        return sshConnectionStatus.otherNetworkError;
                    }
                    iCicles++;

                    // The pipe service may not be listening yet, so a fresh channel is made for
                    // the next attempt.
                    sshServiceChannel = pipeFactory.CreateChannel();
                    nmShared.nmThreadHlpr.WaitMSec(500, true);
                }
            }
        }

        private static void StopSSHConnection(int lornetroAgentPortThroughSSH)
        {
            ChannelFactory<iosoSSHControlInterface> pipeFactory = null;
            iosoSSHControlInterface sshServiceChannel = null;

            pipeFactory =
                    new ChannelFactory<iosoSSHControlInterface>(
                      new NetNamedPipeBinding()
        ,
                      new EndpointAddress(
                        "net.pipe://localhost/lornetroSSHService"
        ));

            int iCicles = 0;
            while (true)
            {
                try
                {
                    if (sshServiceChannel == null)
                    {
                        sshServiceChannel = pipeFactory.CreateChannel();
                    }

                    // The tunnel is identified by its bound port together with this process's ID.
                    sshServiceChannel.EndUsingSSHconnection(lornetroAgentPortThroughSSH, Process.GetCurrentProcess().Id);

                    pipeFactory.Close();
                    pipeFactory = null;
                    return;
                }
                catch (EndpointNotFoundException)
                {
                    // This retries every 500 ms and gives up after about 10 seconds.
                    if ((iCicles * 500) > (10 * 1000))
                    {
                        return;
                    }
                    iCicles++;

                    sshServiceChannel = pipeFactory.CreateChannel();
                    nmShared.nmThreadHlpr.WaitMSec(500, true);
                }
            }
        }
    }

    /// <summary>
    /// Per-connection credentials and SSH tunnel port. SaveForThisSession decides whether the entry
    /// survives PostprocessConnections without bRemoveAll.
    /// </summary>
    public class ConnectionData
    {
        /// <summary>
        /// Set by StartSSHConnection: the bound port after access is granted, otherwise 0.
        /// </summary>
        public int lornetroAgentPortThroughSSH = 0;
        public string connectionID = "";        
        public string UserName = "";
        public string Password = "";
        public bool SaveForThisSession = false;
    }
}
