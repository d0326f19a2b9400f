/*
 * Wraps a shared COM network helper so that one client object can connect to remote model servers,
 * run models, send input files and request output or arbitrary files. Each instance operation
 * takes the helper's lock, clears the last error, forwards to the helper and unlocks in a finally
 * block. Caller model ids are packed with this client's context id and a short connection number
 * before they reach the helper. The helper's callbacks are filtered by that context and unpacked
 * back into caller ids before the public events are raised. After ShutdownAllServers, most
 * operations refuse to run until DropShutdowningFlag is called, and helper errors are kept in
 * LastErrorInfo and raised through OnNetworkError.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using nmShared;
using nmSharedConst;
using nmShared2;
using norteNo;

namespace nmNetworkTools
{
    [Serializable]
    public partial class nmNtwrkClient : IDisposable
    {
        /// <summary>
        /// Named context ids that callers can pass to the constructor as uiObjectID. All the values
        /// are distinct, and each fits in the eight bits that IsThisClientClassModelID extracts and
        /// compares.
        /// </summary>
        public class OBJECTS_ID_LIST
        {
            public static uint MainCoreCalc = 0;
            public static uint MainCoreCheckCalcModuleVersions = 99;
            public static uint DestroyClientObjectID = 1;
            public static uint nmAsyncRecordRequestID = 2;
            public static uint nmNetFileBrowserID = 3;
            public static uint nmNtwrkFileHelperID = 4;
            public static uint iosoSingleCoreID = 5;
            public static uint ProjInfoFileLoadID = 6;
            public static uint dlgLoginID = 7;
            public static uint dlgModelNewID = 8;
            public static uint nmModelDeploymentID = 9;
            public static uint nmANSYSParamsCtlID = 10;
            public static uint dlgExcelProjectEditorID = 11;
            public static uint nmMATLABctlID = 12;
            public OBJECTS_ID_LIST() { }
        }
        /// <summary>
        /// The helper that every instance operation locks around and forwards to. The static
        /// members reach the helper through COMNtwrkHlprClassSingleton instead.
        /// </summary>
        COMNtwrkHlprClassSingleton m_nhComHlpr = null;
        /// <summary>
        /// Backing value for LogIsLocked. It is only written inside the helper lock by the setter.
        /// </summary>
        bool m_bLogIsLocked;

        /// <summary>
        /// Reports whether the shared helper is currently locked, so a caller can tell whether some
        /// client operation is in progress.
        /// </summary>
        public static bool IsNtwrkClientUsed()
        {
            if (COMNtwrkHlprClassSingleton.IsLocked)
                return true;
            return false;
        }
        public void Dispose()
        {
            // Dispose(true) runs the managed cleanup here. Suppressing finalization afterwards
            // stops the finalizer from running a second Dispose(false) on the same object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Runs the singleton's per-connection preprocessing for each entry while holding the
        /// singleton lock once for the whole batch. An empty list only locks and unlocks.
        /// </summary>
        public static void PreprocessConnections(List<nmShared.IConnectionInfo> connections)
        {
            COMNtwrkHlprClassSingleton g = COMNtwrkHlprClassSingleton.Instance;
            try
            {
                g.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                          //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                foreach (nmShared.IConnectionInfo sett in connections)
                {
                    COMNtwrkHlprClassSingleton.PreprocessConnections(sett);
                }
            }
            finally
            {
                // Unlocking in finally releases the lock even when preprocessing of one connection
                // throws, and the remaining connections are then skipped.
                g.Unlock();
            }
        }
        /// <summary>
        /// Runs the helper's connection postprocessing under the lock. ShutdownAllServers calls it
        /// after the servers are shut down, while that method still holds the lock itself.
        /// </summary>
        public void PostprocessConnections()
        {
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                                    //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                COMNtwrkHlprClassSingleton.PostprocessConnections(false);
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
        public nmNtwrkClient(UInt32 uiObjectID)
            : this(uiObjectID, null)
        {
        }
        public string Name;
        /// <summary>
        /// Context id of this client. UserID2ClassID packs it into bits 12 to 19 of every model id
        /// sent to the helper, and callbacks are matched against it.
        /// </summary>
        uint _iContextModelID;
        /// <summary>
        /// Maps a caller model id to the short connection number of the connection it was last used
        /// with. UserID2ClassID needs an entry for every id it packs.
        /// </summary>
        Dictionary<int, int> _model_id_TO_Connection = new Dictionary<int, int>();
        public enum KillModelModes : int
        {
            None = 0,
            Default = 1,
            Immediately = 2,
        }
        /// <summary>
        /// While false, m_nhComHlpr_CanDoAction limits which helper actions it permits. Request
        /// methods clear it during a request.
        /// </summary>
        bool _canWaitRequestFileEnabled = true;

        public nmNtwrkClient(UInt32 uiObjectID, string name)
        {
            InitClientClass(uiObjectID, name);
        }

        nmNetErrorInfo m_NetErrorInfo = new nmNetErrorInfo();
        /// <summary>
        /// The single client that handles connection-level helper errors for all clients. When it
        /// is null, those errors are logged and dropped by every client.
        /// </summary>
        public static nmNtwrkClient ConnectionErrHandlerObj;
        /// <summary>
        /// Set by ShutdownAllServers. While set, CheckShutdowningFlag makes most operations fail.
        /// </summary>
        bool _shutdowning;
        public void DropShutdowningFlag() { _shutdowning = false; }
        /// <summary>
        /// Creates a COM state manager, sets the state and releases the COM object at once. Any
        /// exception is logged and swallowed, so callers never see a failure.
        /// </summary>
        public static void SetState(int state)
        {
            try
            {
                COMNtwrkHlprLibLib.StateManagerClass m = new COMNtwrkHlprLibLib.StateManagerClass();
                ((COMNtwrkHlprLibLib.IStateManager)m).SetState(state);
                Marshal.ReleaseComObject(m);
            }
            catch (Exception e)
            {
                SharedLog.AddToLog("COM. StateManager.SetState", e, true);
            }
        }

        /// <summary>
        /// Records which connection a caller model id uses. An unknown id is added, a changed
        /// connection overwrites the entry, and an unchanged one leaves the map as it is.
        /// </summary>
        void RegisterConnectionForModelID(Int32 iUserModelID, nmShared.IConnectionInfo connection)
        {
            int newValue = COMNtwrkHlprClassSingleton.GetConnectionShortID(connection.GetUniqID());
            int oldValue;
            if (!_model_id_TO_Connection.TryGetValue(iUserModelID, out oldValue))
            {
                _model_id_TO_Connection.Add(iUserModelID, newValue);//добавили новый, идем дальше
                return;
            }
            if (oldValue == newValue) return;  //не нужно обновлять таблицу, так как номер не изменился
            _model_id_TO_Connection[iUserModelID] = newValue;//поменяли запись в таблице
        }
        /// <summary>
        /// Extracts bits 12 to 19 of a packed id and compares them with the context id. For
        /// example, 0x305007 gives (0x05000 &gt;&gt; 12) = 5, so it matches only a client whose
        /// context is 5.
        /// </summary>
        Boolean IsThisClientClassModelID(Int32 iModelID)
        {
            int m = (iModelID & 0x000FF000) >> 12;
            return m == _iContextModelID;
        }
        /// <summary>
        /// Packs a caller id for the helper as (connection &lt;&lt; 20) | (context &lt;&lt; 12) |
        /// userId. For example, connection 3, context 5 and user 7 give 0x305007. The caller id
        /// must stay within 0..4095 and the context within 0..255, or their bits overlap the
        /// neighbouring fields.
        /// </summary>
        Int32 UserID2ClassID(Int32 iUserModelID)
        {
            int hi = 0;
            // The indexer throws KeyNotFoundException when the id was never registered through
            // RegisterConnectionForModelID. That is why connect and request methods register
            // before packing.
            int mid = _model_id_TO_Connection[iUserModelID];
            int lo = (int)_iContextModelID;
            int Mixed = (hi << 16) | (mid << 8) | lo;
            int iModelID = Mixed << 12 | iUserModelID;
            return iModelID;
        }

        Int32 ClassID2UserID(Int32 iClassModelID)
        {
            int hi_mid_12 = (iClassModelID);
            // Keeps only the low 12 bits, which undoes UserID2ClassID for ids up to 4095. For
            // example, 0x305007 & 0xFFF = 7.
            int FirstRealModelID = hi_mid_12 & 0xFFF; //убрали hi mid и lo, иначе объект не найдем
            return FirstRealModelID;
        }

        /// <summary>
        /// The subscriber's answer becomes the abort flag. With no subscriber,
        /// RaiseAfterH2HItemCopy returns true, so the whole copy is aborted.
        /// </summary>
        private void m_nhComHlpr_AfterH2HItemCopy(string sCopiedItemName, out bool pbAbortAllCopy)
        {
            pbAbortAllCopy = RaiseAfterH2HItemCopy(sCopiedItemName);
        }

        /// <summary>
        /// Replaces the error object instead of resetting it, so an nmNetErrorInfo obtained earlier
        /// from LastErrorInfo keeps the old values.
        /// </summary>
        private void ClearLastError()
        {
            m_NetErrorInfo = new nmNetErrorInfo();
        }

        /// <summary>
        /// Drops callbacks that belong to other clients' contexts, then raises the event with the
        /// unpacked caller id.
        /// </summary>
        private void m_nhComHlpr_OnOutFileContentAvailable(Int32 iModelID, String sPathToFile, Array arrContent)
        {
            if (!IsThisClientClassModelID(iModelID))
                return;
            // The helper's untyped array is cast to byte[], which throws if the helper delivers
            // any other element type.
            RaiseOnOutFileContentAvailable((Int32)(ClassID2UserID(iModelID)), sPathToFile, (byte[])arrContent);
        }
        /// <summary>
        /// Forwards only completions for this client's context, using the unpacked caller id.
        /// </summary>
        private void m_nhComHlpr_AfterCalcModel(Int32 iModelID)
        {
            if (!IsThisClientClassModelID(iModelID))
                return;
            RaiseAfterCalcModel((Int32)(ClassID2UserID(iModelID)));
        }

        /// <summary>
        /// Decides which client owns a helper error, records it in LastErrorInfo and raises
        /// OnNetworkError. The subscriber's return value is handed back to the helper through
        /// iRetVal. Any exception inside is logged and not rethrown.
        /// </summary>
        private void m_nhComHlpr_OnError(Int32 iModelID, Int32 iErrLong, String sErrString, ref Int32 iRetVal)
        {
            try
            {
                SharedLog.AddToLog(string.Format("NetClient(id={0}, name={1}). OnError(id={2}, code={3}, msg=\"{4}\"). Session: {5}",
                    _iContextModelID, Name, iModelID, iErrLong, sErrString, (this.SessionID == null) ? "" : this.SessionID));
                int targetModelID = -1;
                var errorCode = (nmNetworkLibErrCodes)iErrLong;
                switch (errorCode)
                {//ошибки на "частности"
                    // These connection-level codes reach every client, but only the object in
                    // ConnectionErrHandlerObj handles them. All other clients log the error and
                    // return.
                    case nmNetworkLibErrCodes.NetClient_ComServerModuleErr:
                    case nmNetworkLibErrCodes.NetClient_ServerNodeErr:
                    case nmNetworkLibErrCodes.NetClient_CreateCOMServerErr:
                        //ошибки, которые могут быть обработаны всеми но обработаны должны лишь одним
                        if (ConnectionErrHandlerObj == null)
                        {
                            SharedLog.AddToLog("WARNING! NetClient.OnError: ingored (connection error handler not set).");
                            return;
                        }
                        if (this != ConnectionErrHandlerObj) // в этом контексте все же не эта ошибка
                        {
                            SharedLog.AddToLog("NetClient.OnError: ingored (the other object is the only handler for connection errors).");
                            return;
                        }
                        SharedLog.AddToLog("NetClient.OnError: connection error will be handled here.");
                        // Connection errors keep the raw packed id from the helper and are not
                        // unpacked.
                        targetModelID = iModelID;//связанной модели нет, так как при любом раскладе ошибка реально найдена на сервере
                        break;
                    default:
                        // Every other code is handled only by the client whose context matches the
                        // packed id, and it is reported with the unpacked caller id.
                        if (!IsThisClientClassModelID(iModelID))
                        {
                            SharedLog.AddToLog("NetClient.OnError: ingored (owner != id).");
                            return;
                        }
                        SharedLog.AddToLog("NetClient.OnError: owner found, error will be handled here.");
                        targetModelID = ClassID2UserID(iModelID);
                        break;
                }
                SharedLog.AddToLog(string.Format("NetClient. Init last error info."));
                // The error is stored before the event is raised, so handlers can read
                // LastErrorInfo during OnNetworkError.
                m_NetErrorInfo.Init(targetModelID, iErrLong, sErrString);
                {//для лога
                    var err = (nmNetworkLibErrCodes)iErrLong;
                    switch (err)
                    {
                        case nmNetworkLibErrCodes.NetClient_SessionIsDenied:
                        case nmNetworkLibErrCodes.NetClient_SessionLimitExceeded:
                        case nmNetworkLibErrCodes.NetClient_SessionOccupied:
                            SharedLog.AddToLog("NetClient. Session error. ErrCode: " + iErrLong.ToString());
                            break;
                    }
                    SharedLog.AddToLog(string.Format("NetClient. Raise OnNetworkError event."));
                    // With no subscriber, iRetVal becomes 0.
                    iRetVal = RaiseOnNetworkError(targetModelID, iErrLong, sErrString);
                }
            }
            catch (Exception ex)
            {
                SharedLog.AddToLog("m_nhComHlpr_OnError.", ex, true);
            }
        }
        /// <summary>
        /// Answers the helper's permission query with -1 for permitted and 0 for denied. An
        /// incoming value of 0 is left as it is without asking subscribers.
        /// </summary>
        private void m_nhComHlpr_CanDoAction(int nAction, ref int iRetVal)
        {
            if (iRetVal == 0) return;
            bool iOperationPermitted = RaiseCanDoAction(nAction);

            // While a request has waiting disabled, action 1 is always denied. Other actions are
            // allowed only while the counter lasts: after RequestFile sets it to 10, the first ten
            // such callbacks pass and the eleventh is denied.
            if (iOperationPermitted == true && !this.CanWaitRequestFileEnabled)
            {
                if (nAction == 1)
                {
                    iOperationPermitted = false;
                }
                else if (_canWaitRequestFileCount > 0)
                {
                    _canWaitRequestFileCount--;
                }
                else
                {
                    iOperationPermitted = false;
                }
            }
            // After a permission is given, the Windows Forms message queue is pumped so the UI
            // keeps responding while the helper waits.
            iRetVal = iOperationPermitted ? -1 : 0;
            if (iOperationPermitted)
                Application.DoEvents();
        }

        private void m_nhComHlpr_ModelTerminated(int iModelID)
        {
            if (!IsThisClientClassModelID(iModelID))
                return;
            RaiseModelTerminated((Int32)(ClassID2UserID(iModelID)));
        }
        /// <summary>
        /// Finalizer path, in which only unmanaged cleanup is expected to run.
        /// </summary>
        ~nmNtwrkClient()
        {
            Dispose(false);
        }
        /// <summary>
        /// Returns false and sets LastErrorInfo to code -1 with an explanatory message once
        /// ShutdownAllServers has run. Operations return their failure value when this fails.
        /// </summary>
        private bool CheckShutdowningFlag()
        {
            if (_shutdowning)
            {
                LastErrorInfo.ErrCode = -1;
                LastErrorInfo.ErrStr = "Call after ShutdownAllServers.  Must recreate object or call DropShutdowningFlag()";
                return false;
            }
            return true;
        }


        /// <summary>
        /// Session adopted by the first ConnectToModelServer2 call and cleared by
        /// ShutdownAllServers.
        /// </summary>
        string _sessionID;
        public string SessionID
        {
            set
            {
                _sessionID = value;
            }
            get
            {
                return _sessionID;
            }
        }
        /// <summary>
        /// When set, file sends are done with local file I/O, and RunModel, RequestOutFile and
        /// RequestSafeFile skip the helper and report success.
        /// </summary>
        bool _local;

        #region По команде с сервера моджет произойти

        /// <summary>
        /// Вызывается в самом начале, до установки соединения 
        /// </summary>
        public event BeforeOutFilesSendEventHandler BeforeOutFilesSend;
        protected virtual void RaiseBeforeOutFilesSend(int iModelID)
        {
            if (BeforeOutFilesSend != null)
                BeforeOutFilesSend(this, iModelID);
        }
        /// <summary>
        /// Вызывается после каждого входного файла
        /// </summary>
        public event OnOutFileContentAvailableEventHandler OnOutFileContentAvailable;
        protected virtual void RaiseOnOutFileContentAvailable(int iModelID, string sOutFileName, byte[] arrContent)
        {
            if (OnOutFileContentAvailable != null)
                OnOutFileContentAvailable(this, iModelID, sOutFileName, arrContent);
        }
        /// <summary>
        /// Вызывается в конце отправки всех входных файлов
        /// </summary>
        public event AfterOutFilesSendEventHandler AfterOutFilesSend;
        protected virtual void RaiseAfterOutFilesSend(int iModelID)
        {
            if (AfterOutFilesSend != null)
                AfterOutFilesSend(this, iModelID);
        }
        /// <summary>
        /// Вызывается перед началом отправки входных файлов модели
        /// </summary>
        public event BeforeCalcModelEventHandler BeforeCalcModel;
        /// <summary>
        /// Without subscribers this returns false.
        /// </summary>
        protected virtual bool RaiseBeforeCalcModel(int iModelID)
        {
            if (BeforeCalcModel != null)
                return BeforeCalcModel(this, iModelID);
            return false;
        }
        /// <summary>
        /// Вызывается после окончания расчета модели
        /// </summary>
        public event AfterCalcModelEventHandler AfterCalcModel;
        protected virtual void RaiseAfterCalcModel(int iModelID)
        {
            if (AfterCalcModel != null)
                AfterCalcModel(this, iModelID);
        }
        /// <summary>
        /// Вызывается после получения запрощенного файла
        /// </summary>
        public event OnRequestFileContentAvailableEventHandler OnRequestFileContentAvailable;
        protected virtual void RaiseOnRequestFileContentAvailable(int iModelID, string sFileName, byte[] arrContent)
        {
            if (OnRequestFileContentAvailable != null)
                OnRequestFileContentAvailable(this, iModelID, sFileName, arrContent);
        }

        /// <summary>
        /// Вызывается при наличии возможности при любой ошибке, возвращает номер модели, связанной с ошибкой.
        /// </summary>
        public event OnNetworkErrorEventHandler OnNetworkError;
        /// <summary>
        /// Returns 0 when nobody subscribes.
        /// </summary>
        protected virtual int RaiseOnNetworkError(int iModelID, int iErrNum, string sErrStr)
        {
            if (OnNetworkError != null)
                return OnNetworkError(this, iModelID, iErrNum, sErrStr);
            else
                return 0;
        }

        /// <summary>
        /// Вызывает в момент, когда объекту потребовалось выполнить определенное действие.
        /// Возвращаемое значение - разрешено или запрещено выполнять указанное действие. Только если разрешено, то объект выполнит указанное действие.
        /// Действия, которые могут быть запрещены в данный момент - закачка файла и ответ модели.
        /// </summary>
        public event CanDoActionHandler CanDoAction;
        /// <summary>
        /// With no subscriber, every action is permitted.
        /// </summary>
        protected virtual bool RaiseCanDoAction(long nAction)
        {
            if (CanDoAction != null)
                return CanDoAction(this, nAction);
            else
                return true;
        }
        /// <summary>
        /// Вызывается после окончания копирования в режиме ParentCase -> _HOST (режим X), имя копируемого объекта
        /// sCopiedItemName может быть:
        /// имя входного файла, если task = 3
        /// _MODELServer, если task = 1
        /// _Output, если task = 4
        /// </summary>
        public event AfterH2HItemCopyHandler AfterH2HItemCopy;
        /// <summary>
        /// With no subscriber this returns true, which m_nhComHlpr_AfterH2HItemCopy turns into
        /// aborting the copy.
        /// </summary>
        protected virtual bool RaiseAfterH2HItemCopy(string sCopiedItemName)
        {
            if (AfterH2HItemCopy != null)
                return AfterH2HItemCopy(sCopiedItemName);
            else
                return true;
        }

        /// <summary>
        /// Вызывается после завершения модели
        /// </summary>
        public event ModelTerminatedEventHandler ModelTerminated;
        protected virtual void RaiseModelTerminated(int iModelID)
        {
            if (ModelTerminated != null)
                ModelTerminated(this, iModelID);
        }
        #endregion
        #region Действия сетевой библиотеки

        /// <summary>
        /// Выполнить сокращенный вариант вызова ConnectToModelServer и InitModel с параметрами по умолчанию
        /// </summary>
        public bool ConnectToModelServer(string sessionId, int modelId, int runType, string modelStringId, int outFilesCount, nmShared.IConnectionInfo connectionInfo)
        {
            // Both iosoCtmsr_Ok and iosoCtmsr_Cache count as success here. Only iosoCtmsr_Error
            // gives false.
            IOSO_CONNECTTOMODELSERVER_REZULT res = ConnectToModelServer2(sessionId, modelId, runType, modelStringId, outFilesCount, connectionInfo, "");
            return res != IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error;
        }

        /// <summary>
        /// Adds an empty iosoLogin under the key if it is missing, so a later lookup by that key
        /// finds an entry.
        /// </summary>
        void MakeShureLoginInfoExists(string key)
        {
            if (!nmRegInfo.UserInfo.ContainsKey(key))
                nmRegInfo.UserInfo.Add(key, new iosoLogin());
        }

        /// <summary>
        /// Устанавливает соединение с моделью в соответствии с настройками подключения
        /// </summary>
        public IOSO_CONNECTTOMODELSERVER_REZULT ConnectToModelServer2(string sessionId, int modelId, int runType, String modelStringId, int outFilesCount, nmShared.IConnectionInfo connectionInfo, string settings)
        {
            // Connects under the helper lock, then runs InitModel and maps its answer to the
            // connect result. The lock is held across both steps, and InitModel locks and unlocks
            // on its own inside it.
            if (!CheckShutdowningFlag()) return IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error;

            // The first non-empty session is kept. A later call with a different session only logs
            // an assertion and does not replace _sessionID.
            if (string.IsNullOrEmpty(_sessionID))
                _sessionID = sessionId;
            else
                SharedLog.AddToLogAssertIf(string.Format("Предуказанная сессия не совпадает с сессией в ConnectToModelServer:\r\n{0}\r\n{1}", _sessionID, sessionId), _sessionID != sessionId);

            IOSO_CONNECTTOMODELSERVER_REZULT iRetRezult = IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                                    //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                Boolean bIsLocked = false;
                string sIP = "";
                string sPort = "";
                int useSsl;
                int useAuth;

                // Resolves the credentials for this connection, and they are sent only when
                // authentication is in use.
                ConnectionData cd = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(connectionInfo);

                // SSH command mode connects through a fixed local relay address. TCP mode uses the
                // connection's own IP and port.
                if (connectionInfo.ConnectionMode == IosoConnectionModes.SSHCommand)
                {
                    lornetroSSHCommandConnectionInfo conn = (lornetroSSHCommandConnectionInfo)connectionInfo;
                    //Определяем значения локального relay-сервера
                    sIP = "127.0.0.1";
                    sPort = "3425";
                }
                else if (connectionInfo.ConnectionMode == IosoConnectionModes.TCP)
                {
                    lornetroTCPConnectionInfo conn = (lornetroTCPConnectionInfo)connectionInfo;
                    sIP = conn.IP;
                    sPort = conn.Port.ToString();
                }
                useSsl = connectionInfo.UseSSL ? 1 : 0;
                // Authentication is used only when the connection supports it and has a non-empty
                // user name.
                useAuth = (connectionInfo.IsSupportAuthentication && connectionInfo.UserName.Length > 0) ? 1 : 0;

                // Registering must come before UserID2ClassID, which needs the connection number.
                RegisterConnectionForModelID(modelId, connectionInfo);
                m_nhComHlpr.ConnectToModelServer(useAuth == 1 ? cd.UserName : "",
                                                 useAuth == 1 ? cd.Password : "",
                                                 sessionId, UserID2ClassID(modelId), sIP, Convert.ToUInt16(sPort), useSsl, out bIsLocked);
                // The helper's flag is cast to the result enum. InitModel runs only when that
                // value differs from iosoCtmsr_Error, and any exception in this block also yields
                // iosoCtmsr_Error.
                iRetRezult = (IOSO_CONNECTTOMODELSERVER_REZULT)(bIsLocked ? 1 : 0);
            }
            catch (Exception) { iRetRezult = IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error; }

            if (iRetRezult != IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error)
            {
                try
                {
                    ClearLastError();
                    // iosoWrb_Undefined, which includes a refusal after shutdown, becomes an
                    // error, iosoWrb_True becomes the cache result and anything else is treated as
                    // OK. If InitModel throws, the lock is released and an error is returned.
                    switch (InitModel(modelId, runType, modelStringId, outFilesCount, settings))
                    {
                        case IOSO_WAITING_REZULT_BOOL.iosoWrb_Undefined:
                            iRetRezult = IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error;
                            break;
                        case IOSO_WAITING_REZULT_BOOL.iosoWrb_True:
                            iRetRezult = IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Cache;
                            break;
                        default:
                            iRetRezult = IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Ok;
                            break;
                    }
                }
                catch (Exception) { m_nhComHlpr.Unlock(); return IOSO_CONNECTTOMODELSERVER_REZULT.iosoCtmsr_Error; }
            }

            // Releases the lock taken at the start on every path that reaches here, including a
            // failed connect.
            m_nhComHlpr.Unlock();
            return iRetRezult;
        }

        /// <summary> 
        /// Выполнить полное отключение всех серверов.
        /// <param name="bAbortPrcss">true - аварийное завершение процессов, false - плавное завершение</param> 
        /// </summary>
        public bool ShutdownAllServers(bool bAbortPrcss)
        {
            // true selects an abort shutdown and false a regular process shutdown.
            return ShutdownAllServers(bAbortPrcss ? IOSO_CLIENT_SHUTDOWN_TYPE.IOSO_CST_PROCESS_ABORT : IOSO_CLIENT_SHUTDOWN_TYPE.IOSO_CST_PROCESS);
        }

        /// <summary> 
        /// Выполнить полное отключение всех серверов.
        /// <param name="shutdownType">Тип завершения</param> 
        /// </summary>
        public bool ShutdownAllServers(IOSO_CLIENT_SHUTDOWN_TYPE shutdownType)
        {
            // Set before any work, so from now on every guarded operation of this instance fails,
            // even if the shutdown below throws.
            _shutdowning = true;
            try
            {
                Boolean bIsLocked = true;
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                m_nhComHlpr.ShutdownAllServers((Int32)shutdownType, out bIsLocked);
                // Connection postprocessing runs only after the helper reports the shutdown, and
                // it takes the lock again.
                PostprocessConnections();
                return bIsLocked;
            }
            finally
            {
                // Clearing the session lets the next ConnectToModelServer2 adopt a new session id.
                SessionID = null;
                m_nhComHlpr.Unlock();
            }
        }
        public bool TermAllModels(KillModelModes kmm)
        {
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                Boolean bIsLocked = true;
                ClearLastError();
                // Terminates models by this client's context id and not by a single model, so
                // every model of this client is affected.
                m_nhComHlpr.TermModelsByIDContext((Int32)_iContextModelID, (Int32)kmm, out bIsLocked);
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
        /// <summary>
        /// Synchronous request through the helper. The connection must be TCP connection info, and
        /// that cast is outside the try, so it throws straight to the caller. Errors, a non-zero
        /// last error or exceptions inside the try give null.
        /// </summary>
        protected byte[] RequestFile(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType requestType, Boolean bIsSystemRequest)
        {
            if (!CheckShutdowningFlag()) return null;
            string sIP = "";
            string sPort = "";
            ConnectionData cd = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(connectionInfo);
            lornetroTCPConnectionInfo conn = (lornetroTCPConnectionInfo)connectionInfo;
            sIP = conn.IP;
            sPort = conn.Port.ToString();

            // Registration, state reset and the disabling of waiting happen before the lock is
            // taken.
            RegisterConnectionForModelID(iModelID, connectionInfo);
            SetState(0);

            int useSsl = connectionInfo.UseSSL ? 1 : 0;
            int useAuth = (connectionInfo.IsSupportAuthentication && connectionInfo.UserName.Length > 0) ? 1 : 0;
            // Gives CanDoAction a budget of ten permitted non-1 actions while this request runs.
            _canWaitRequestFileCount = 10;
            this.CanWaitRequestFileEnabled = false;//при любом раскладе ждать нельзя
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                System.Array arrContent = m_nhComHlpr.SyncRequest(useAuth == 1 ? cd.UserName : "",
                                                                  useAuth == 1 ? cd.Password : "",
                                                                  UserID2ClassID(iModelID),
                                                                  sIP, Convert.ToUInt16(sPort), sPathToRequestFile, requestType, useSsl);
                this.CanWaitRequestFileEnabled = true;
                // System requests return the helper's bytes as they are. For other requests, the
                // bytes are an ASCII file path.
                if (bIsSystemRequest) return (byte[])arrContent;

                // OnError may have recorded an error during SyncRequest. In that case no file is
                // read.
                if (this.LastErrorInfo.ErrCode != 0)
                {
                    return null;                            
                }
                string filepath = nmFileHelper.StringFromByteArray((byte[])arrContent, nmFileEncoding.ASCII);
                byte[] content = System.IO.File.ReadAllBytes(filepath);
                // The temporary file is read fully and then deleted, so its content exists only in
                // the returned array.
                System.IO.File.Delete(filepath);
                return content;
            }
            catch (COMException)
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                // Waiting is enabled again even when the request threw.
                this.CanWaitRequestFileEnabled = true;
                m_nhComHlpr.Unlock();
            }
        }
        /// <summary>
        /// Starts a request whose result is collected by polling AsyncRequestEnd. Waiting stays
        /// disabled after this returns, and only AsyncRequestEnd enables it again.
        /// </summary>
        public void AsyncRequestBegin(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType requestType)
        {
            if (!CheckShutdowningFlag()) return;
            // Taken before the try, so a failure in Lock does not reach the Unlock in finally.
            m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
            //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
            try
            {
                string sIP = "";
                string sPort = "";
                ConnectionData cd = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(connectionInfo);
                lornetroTCPConnectionInfo conn = (lornetroTCPConnectionInfo)connectionInfo;
                sIP = conn.IP;
                sPort = conn.Port.ToString();

                RegisterConnectionForModelID(iModelID, connectionInfo);

                int useSsl = connectionInfo.UseSSL ? 1 : 0;
                int useAuth = (connectionInfo.IsSupportAuthentication && connectionInfo.UserName.Length > 0) ? 1 : 0;

                this._canWaitRequestFileCount = 10;
                this.CanWaitRequestFileEnabled = false;
                ClearLastError();
                m_nhComHlpr.AsyncRequestBegin(useAuth == 1 ? cd.UserName : "",
                                              useAuth == 1 ? cd.Password : "",
                                              UserID2ClassID(iModelID),
                                              sIP,
                                              Convert.ToUInt16(sPort),
                                              sPathToRequestFile, requestType, useSsl);
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
        /// <param name="bRethrowException">Кидать ли исключение. Конечно, устанавливать в true можно, только если можно с таким иметь дело. По умолчанию он false/</param>
        public AsyncRequestResult AsyncRequestEnd(out byte[] arrByte, bool bRethrowException = false)
        {
            // Collects the result of AsyncRequestBegin. It returns done with the bytes, pending
            // while the helper still works (call again later), or critical_error on a failure that
            // is not rethrown.
            arrByte = null;
            if (!CheckShutdowningFlag()) return AsyncRequestResult.critical_error;
            this.CanWaitRequestFileEnabled = false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                System.Array arrContent = m_nhComHlpr.AsyncRequestEnd();
                this.CanWaitRequestFileEnabled = true;
                arrByte = (byte[])arrContent;
                return AsyncRequestResult.done;
            }
            catch (COMException ex)
            {
                // The pending HRESULT returns from inside the catch. The finally block still
                // re-enables waiting and unlocks.
                if (ex.ErrorCode == -2147483638)//E_PENDING
                    return AsyncRequestResult.pending;
                // Rethrowing with throw ex resets the exception's stack trace to this point.
                if (bRethrowException) throw ex;
            }
            catch (Exception ex)
            {
                if (bRethrowException) throw ex;
            }
            finally
            {
                CanWaitRequestFileEnabled = true; //Даже если было исключение
                m_nhComHlpr.Unlock();
            }
            // Reached only after an exception that was not rethrown. arrByte stays null then.
            return AsyncRequestResult.critical_error;
        }

        /// <summary>
        /// Sends a command as a synchronous non-system request and returns the bytes of the result
        /// file.
        /// </summary>
        public Byte[] SynCommandExec(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFile)
        {
            return RequestFile(iModelID, connectionInfo, sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType.SyncRequestSendCommand, false);
        }
        public Byte[] RequestFile(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFile)
        {
            return RequestFile(iModelID, connectionInfo, sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType.srt_one_file, false);
        }

        public Byte[] RequestFile(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFile, Boolean bIsSystemRequest)
        {
            return RequestFile(iModelID, connectionInfo, sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType.srt_one_file, bIsSystemRequest);
        }
        /// <summary>
        /// Lists the folder content through the same synchronous path, and the result is read from
        /// the returned temporary file.
        /// </summary>
        public Byte[] RequestFileList(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFolder)
        {
            return RequestFile(iModelID, connectionInfo, sPathToRequestFolder, COMNtwrkHlprLibLib.SyncRequestType.srt_list_dir_content, false);
        }
        /// <summary>
        /// Same as RequestFileList.
        /// </summary>
        public Byte[] RequestDirContent(int iModelID, IConnectionInfo connectionInfo, String sPathToRequestFolder)
        {
            return RequestFileList(iModelID, connectionInfo, sPathToRequestFolder);
        }


        [Obsolete("Устарело, как минимум требуется переписать на коннекшены, а на деле вообще не факт что работает")]
        public Boolean SyncH2HBathCopy(int iModelID, IConnectionInfo connectionInfo, String sServerIpDest, UInt16 usSrvRCVPortDest, String sCopyTask, int useSsl, int useLogin)
        {
            // Sends empty credentials and an empty source address with port 0. Only the
            // destination comes from the arguments, and connectionInfo is used only to register
            // the id.
            if (!CheckShutdowningFlag()) return false;
            RegisterConnectionForModelID(iModelID, connectionInfo);
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                Boolean bIsLocked = true;
                m_nhComHlpr.SyncH2HBathCopy("",
                                            "",
                                            UserID2ClassID(iModelID), "", (ushort)0, sServerIpDest, usSrvRCVPortDest, useSsl, sCopyTask, out bIsLocked);
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }

        }
        public Boolean RequestOutFile(int iModelID, String sPathToOutFile)
        {
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                Boolean bIsLocked = true;
                // Locally the request is skipped and true is returned.
                if (!_local)
                {
                    m_nhComHlpr.RequestOutFile(UserID2ClassID(iModelID), sPathToOutFile, out bIsLocked);
                }
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }

        public bool RequestSafeFile(int iModelID, string sPathToOutFile)
        {
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                Boolean bIsLocked = true;
                // Locally nothing is requested and true is returned.
                if (!_local)
                {
                    m_nhComHlpr.RequestSafeFile(UserID2ClassID(iModelID), sPathToOutFile, out bIsLocked);
                }
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }

        public Boolean SendInFile(int iModelID, String sInFilePath, Byte[] arrInFileContent)
        {
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                Boolean bIsLocked = true;
                // Locally the content is written straight to the destination path, replacing an
                // existing file.
                if (_local)
                {
                    System.IO.File.WriteAllBytes(sInFilePath, arrInFileContent);
                }
                else
                {
                    m_nhComHlpr.SendInFile(UserID2ClassID(iModelID), sInFilePath, arrInFileContent, out bIsLocked);
                }
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
        public Boolean SendInFile(int iModelID, String dstFilePath, String srcFilePath)
        {
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                Boolean bIsLocked = true;
                if (_local)
                {
                    // The local copy overwrites an existing destination file.
                    System.IO.File.Copy(srcFilePath, dstFilePath,true);
                }
                else
                {
                    m_nhComHlpr.SendInFile2(UserID2ClassID(iModelID), dstFilePath, srcFilePath, out bIsLocked);
                }
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
        /// <summary>
        /// Starts the model on the server under the packed id. In local mode nothing is started and
        /// true is returned.
        /// </summary>
        public Boolean RunModel(int iModelID, int fertRunType, String sPathToExec, String sParam, Boolean bShowGUI, int completionSign, double delay)
        {
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                Boolean bIsLocked = true;
                if (!_local)
                {
                    m_nhComHlpr.RunModel((Int32)UserID2ClassID(iModelID), fertRunType, sPathToExec, sParam, bShowGUI, completionSign, delay, out bIsLocked);
                }
                return bIsLocked;
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }

        }
        #endregion
        #region Действия в комхелпере

        /// <summary>
        /// Refuses with iosoWrb_Undefined after shutdown. Otherwise the helper's integer result is
        /// cast straight to IOSO_WAITING_REZULT_BOOL.
        /// </summary>
        private IOSO_WAITING_REZULT_BOOL InitModel(int modelId, int runType, string stringId, int outFilesCount, string settings)
        {
            if (!CheckShutdowningFlag()) return IOSO_WAITING_REZULT_BOOL.iosoWrb_Undefined;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                return (IOSO_WAITING_REZULT_BOOL)m_nhComHlpr.InitModel(UserID2ClassID(modelId), runType, stringId, outFilesCount, settings);
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }

        [Obsolete("Устарело, на деле вообще не факт что работает")]
        public Boolean CopyFile(int iModelID, String sPathFileSrc, String sPathFileDest)
        {
            // Forwards the copy under the lock and returns the helper's answer directly.
            if (!CheckShutdowningFlag()) return false;
            try
            {
                m_nhComHlpr.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                ClearLastError();
                return m_nhComHlpr.CopyFile(UserID2ClassID(iModelID), sPathFileSrc, sPathFileDest);
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }

        #endregion
        public Boolean LogIsLocked
        {
            set
            {
                COMNtwrkHlprClassSingleton nh = m_nhComHlpr;
                try
                {
                    nh.Lock(); //блокировка ресурса выполняется в этом потоке(COMServer) только один раз
                               //для контроля выполнения в локальном потоке (ParentCASE) используется m_bLogIsLocled
                    ClearLastError();
                    m_bLogIsLocked = value;
                    // true puts the helper log into cache mode and false into sub-log mode.
                    // Setting the value also clears LastErrorInfo.
                    nh.LogWorkMode = (value) ? (int)COMNtwrkHlprLibLib.LogWorkModesConstants.cLog_Work_Mode_Cache : (int)COMNtwrkHlprLibLib.LogWorkModesConstants.cLog_Work_Mode_Sub_Log;
                }
                finally
                {
                    nh.Unlock();
                }
            }
            get
            {
                return m_bLogIsLocked;
            }
        }
        /// <summary>
        /// Clears the helper log under the lock. Unlike most operations, it still runs after
        /// shutdown.
        /// </summary>
        public void ClearLog()
        {
            COMNtwrkHlprClassSingleton nh = m_nhComHlpr;
            try
            {
                nh.Lock();
                ClearLastError();
                nh.ClearLog();
            }
            finally
            {
                nh.Unlock();
            }
        }
        /// <summary>
        /// Passes the cache directory to the helper. It is silently skipped after shutdown.
        /// </summary>
        public void Init(string cacheDirectoryPath)
        {
            if (!CheckShutdowningFlag()) return;
            try
            {
                m_nhComHlpr.Lock();
                m_nhComHlpr.Init(cacheDirectoryPath);
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
        /// <summary>
        /// Polls LastErrorInfo up to ten times at 100 ms, about one second in all, waiting for an
        /// error to arrive.
        /// </summary>
        public void WaitError()
        {
            int i;
            for (i = 10; LastErrorInfo.ErrCode == 0 && i > 0; i--)
            {//до 1с ждем, если встретится ошибка.
                System.Threading.Thread.Sleep(100);
            }
            // i reaches 0 only when no error arrived during all ten polls. The code is then set to
            // 1, so callers always see a non-zero code afterwards.
            if (i == 0) LastErrorInfo.ErrCode = 1;
        }

        /// <summary>
        /// Read by m_nhComHlpr_CanDoAction. The request methods set it to false while a request
        /// runs.
        /// </summary>
        protected Boolean CanWaitRequestFileEnabled
        {
            set
            {
                _canWaitRequestFileEnabled = value;
            }
            get
            {
                return _canWaitRequestFileEnabled;
            }
        }
        /// <summary>
        /// Returns the current error object. ClearLastError replaces it, so callers should read it
        /// again after each operation.
        /// </summary>
        public nmNetErrorInfo LastErrorInfo
        {
            get { return m_NetErrorInfo; }
        }
        /// <summary>
        /// Remaining permits for non-1 actions while waiting is disabled. Request methods reset it
        /// to 10 and CanDoAction counts it down.
        /// </summary>
        int _canWaitRequestFileCount;

    }
}
