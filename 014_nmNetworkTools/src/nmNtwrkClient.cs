/*
 * Wraps a shared COM network helper so that one client can connect to a model server, initialise
 * models, move files, run and terminate models, and shut the servers down. Each instance operation
 * locks the helper held in m_nhComHlpr around its call and releases it in a finally block or
 * before returning. A user model ID is packed into one integer with a short connection ID and this
 * client's context ID before it goes to the helper. Callbacks from the helper carry the packed ID,
 * so they are filtered by context ID and unpacked again before events are raised. The _shutdowning
 * flag rejects most calls after ShutdownAllServers until DropShutdowningFlag clears it.
 */
using nmSharedConst;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;

using System.Data.OleDb;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using nmShared;
using nmNetworkTools;
using norteNo;
using nmShared2;
using static nmMUI.nmMUISupport;
using System.Runtime.InteropServices;

namespace nmNetworkTools
{
  [Serializable()]
  public partial class nmNtwrkClient : IDisposable
  {
    /// <summary>
    /// Reports whether the shared helper's lock is currently held, by this or any other client.
    /// </summary>
    public static bool IsNtwrkClientUsed()
    {
      if (COMNtwrkHlprClassSingleton.IsLocked)
        return true;
      return false;
    }

    /// <summary>
    /// Shared helper that every instance operation below locks and calls; it starts as null here.
    /// </summary>
    protected COMNtwrkHlprClassSingleton m_nhComHlpr = null;

    /// <summary>
    /// Calls Dispose(true) and then suppresses finalization, so the finalizer, which calls
    /// Dispose(false), does not run after an explicit dispose.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Static, so it works through the singleton instance rather than a client's own field. The
    /// lock is held for the whole loop, and the finally block releases it even if preprocessing one
    /// connection throws. An empty list only takes and releases the lock.
    /// </summary>
    public static void PreprocessConnections(List<IConnectionInfo> connections)
    {
        COMNtwrkHlprClassSingleton instance = COMNtwrkHlprClassSingleton.Instance;

        try
        {
            instance.Lock();
            foreach (var ci in connections)
                COMNtwrkHlprClassSingleton.PreprocessConnections(ci);
        }
        finally
        {
            instance.Unlock();
        }
    }

    /// <summary>
    /// Runs the helper's connection postprocessing with false under the lock. ShutdownAllServers
    /// calls this while it already holds the lock, so Lock is taken twice on that path.
    /// </summary>
    public void PostprocessConnections()
    {
        try
        {
            m_nhComHlpr.Lock();
            COMNtwrkHlprClassSingleton.PostprocessConnections(false);
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Numeric owner identifiers, 0 to 12 plus 99 for MainCoreCheckCalcModuleVersions. They are
    /// public static fields and are not readonly, so code can reassign them at run time.
    /// </summary>
    public class OBJECTS_ID_LIST
    {
        public static uint MainCoreCalc = 0;
        public static uint MainCoreCheckCalcModuleVersions = 99;
        public static uint DestroyClientObjectID = 1;
        public static uint nmAsyncRecordRequestID = 2;
        public static uint nmNetFileBrowserID = 3;
        public static uint nmNtwrkFileHelperID = 4;
        public static uint lornetroSingleCoreID = 5;
        public static uint ProjInfoFileLoadID = 6;
        public static uint dlgLoginID = 7;
        public static uint dlgModelNewID = 8;
        public static uint nmModelDeploymentID = 9;
        public static uint nmANSYSParamsCtlID = 10;
        public static uint dlgExcelProjectEditorID = 11;
        public static uint nmMATLABctlID = 12;
    }

    /// <summary>
    /// Chains to the two-argument constructor with a null name.
    /// </summary>
    public nmNtwrkClient(uint uiObjectID)
        : this(uiObjectID, null)
    {
    }

    private string _sessionID;

    /// <summary>
    /// Maps each user model ID to the short ID of the connection it was last registered with.
    /// RegisterConnectionForModelID fills it and UserID2ClassID reads it, so a model must be
    /// registered before any packed ID is built for it.
    /// </summary>
    private Dictionary<int, int> _model_id_TO_Connection = new Dictionary<int, int>();

    private bool m_bLogIsLocked = false;

    public string Name;
    /// <summary>
    /// Context ID that forms the middle field of every packed model ID. Callbacks whose packed ID
    /// carries a different context are ignored.
    /// </summary>
    private uint _iContextModelID;
    /// <summary>
    /// Last error seen by this client. ClearLastError replaces it before most operations, and
    /// OnError fills it.
    /// </summary>
    private nmNetErrorInfo m_NetErrorInfo = new nmNetErrorInfo();

    public nmNtwrkClient(uint uiObjectID, string name)
    {
        InitClientClass(uiObjectID, name);
    }

    /// <summary>
    /// Clears the flag that ShutdownAllServers sets, which makes the guarded operations usable
    /// again on the same object.
    /// </summary>
    public void DropShutdowningFlag() { _shutdowning = false; }
    private bool _shutdowning = false;
    /// <summary>
    /// Creates a COM state manager for each call, sets the state and releases the COM object. Any
    /// exception is logged and swallowed. If SetState throws, ReleaseComObject is skipped for that
    /// instance.
    /// </summary>
    public static void SetState(int state)
    {
        try
        {
            COMNtwrkHlprLibLib.StateManagerClass scls = new COMNtwrkHlprLibLib.StateManagerClass();
            scls.SetState(state);
            Marshal.ReleaseComObject(scls);
        }
        catch (Exception ex)
        {
            SharedLog.AddToLog("COM. StateManager.SetState", ex, true);
        }
    }

    public uint ContextModelID
    {
        get { return _iContextModelID; }
    }

    /// <summary>
    /// Adds the model's connection when the model is new and otherwise overwrites it only when the
    /// short ID differs. Either way the map ends up holding the latest connection. For example,
    /// re-registering model 7 from short connection 2 to 3 changes its entry to 3.
    /// </summary>
    private void RegisterConnectionForModelID(int iUserModelID, IConnectionInfo connection)
    {
        int iShortConnectionID = COMNtwrkHlprClassSingleton.GetConnectionShortID(connection.GetUniqID());

        int iExistingShortConnection1;

        if (!_model_id_TO_Connection.TryGetValue(iUserModelID, out iExistingShortConnection1))
        {
            _model_id_TO_Connection.Add(iUserModelID, iShortConnectionID);
            return;
        }

        if (iExistingShortConnection1 != iShortConnectionID)
        {
            _model_id_TO_Connection[iUserModelID] = iShortConnectionID;
        }
    }

    /// <summary>
    /// The mask 1044480 is 0xFF000, which keeps bits 12 to 19, the 8-bit context field. For
    /// example, packed 0x305007 gives (0x305007 &amp; 0xFF000) &gt;&gt; 12 = 5, and the result is
    /// compared with this client's context ID.
    /// </summary>
    bool IsThisClientClassModelID(int iModelID)
    {
        int iClassID = (iModelID & 1044480) >> 12;
        if (iClassID != (int)_iContextModelID)
            return false;
        return true;
    }

    /// <summary>
    /// Builds connection &lt;&lt; 20 | context &lt;&lt; 12 | user ID. For example, connection 3,
    /// context 5 and user 7 give 0x305007. The fields unpack correctly only when the user ID is
    /// below 4096 and the context ID is below 256. The dictionary indexer throws
    /// KeyNotFoundException for a model that was never registered.
    /// </summary>
    int UserID2ClassID(int iUserModelID)
    {
        int iCon = _model_id_TO_Connection[iUserModelID];
        int iContextID = (int)_iContextModelID;

        int res = 0;

        res |= iCon;
        res <<= 8;

        res |= iContextID;
        res <<= 12;

        res |= iUserModelID;

        return res;
    }

    /// <summary>
    /// Keeps the low 12 bits, the user model field. For example, 0x305007 &amp; 4095 gives 7.
    /// </summary>
    private int ClassID2UserID(int iClassModelID)
    {
        int iUserID = iClassModelID & 4095;
        return iUserID;
    }

    /// <summary>
    /// Passes the copied item name to the AfterH2HItemCopy subscribers. Their result becomes the
    /// abort flag, which is true when there are no subscribers.
    /// </summary>
    private void m_nhComHlpr_AfterH2HItemCopy(string sCopiedItemName, out bool pbAbortAllCopy)
    {
        pbAbortAllCopy = RaiseAfterH2HItemCopy(sCopiedItemName);
    }

    /// <summary>
    /// Replaces the error object instead of resetting it, so a reference a caller took earlier
    /// keeps the old values.
    /// </summary>
    private void ClearLastError()
    {
        m_NetErrorInfo = new nmNetErrorInfo();
    }

    /// <summary>
    /// Drops callbacks that belong to another client's context. The Array from COM is cast to
    /// byte[], which throws if it holds another element type.
    /// </summary>
    private void m_nhComHlpr_OnOutFileContentAvailable(int iModelID, string sPathToFile, Array arrContent)
    {
        if (!IsThisClientClassModelID(iModelID))
            return;

        RaiseOnOutFileContentAvailable(ClassID2UserID(iModelID), sPathToFile, (byte[])arrContent);
    }

    private void m_nhComHlpr_AfterCalcModel(int iModelID)
    {
        if (!IsThisClientClassModelID(iModelID))
            return;
        RaiseAfterCalcModel(ClassID2UserID(iModelID));
    }

    /// <summary>
    /// Connection failures are not matched by model ID. Only the static ConnectionErrHandlerObj
    /// instance handles them, and it receives the packed ID unchanged. All other errors go to the
    /// client whose context matches, with the ID unpacked to the user ID. Ignored callbacks, and
    /// any exception (logged and swallowed), leave iRetVal at the value the helper passed in.
    /// </summary>
    private void m_nhComHlpr_OnError(int iModelID, int iErrLong, string sErrString, ref int iRetVal)
    {
        try
        {

            SharedLog.AddToLog(string.Format("NetClient(id={0}, name={1}). OnError(id={2}, code={3}, msg=\"{4}\"). Session: {5}",
                _iContextModelID, Name, iModelID, iErrLong, sErrString, this.SessionID == null ? "" : this.SessionID));


            int iModelIDHandler = -1;
            switch ((nmNetworkLibErrCodes)iErrLong)
            {
                case nmNetworkLibErrCodes.NETWRK_HLPR_ERR_CONNECTION_FAILED:
                case nmNetworkLibErrCodes.NETWRK_HLPR_ERR_CONNECTION_DROPPED:
                case nmNetworkLibErrCodes.NETWRK_HLPR_ERR_CONNECTION_BROKEN:
                {
                    if (ConnectionErrHandlerObj == null)
                    {
                        SharedLog.AddToLog("WARNING! NetClient.OnError: ingored (connection error handler not set).");
                        return;
                    }
                    if (this != ConnectionErrHandlerObj)
                    {
                        SharedLog.AddToLog("NetClient.OnError: ingored (the other object is the only handler for connection errors).");
                        return;
                    }
                    SharedLog.AddToLog("NetClient.OnError: connection error will be handled here.");
                    iModelIDHandler = iModelID;
                    break;
                }
                default:
                {
                    if (!IsThisClientClassModelID(iModelID))
                    {
                        SharedLog.AddToLog("NetClient.OnError: ingored (owner != id).");
                        return;
                    }
                    SharedLog.AddToLog("NetClient.OnError: owner found, error will be handled here.");
                    iModelIDHandler = ClassID2UserID(iModelID);
                    break;
                }
            }

            SharedLog.AddToLog("NetClient. Init last error info.");
            // The error is recorded before the event is raised, so handlers can already read it
            // through LastErrorInfo.
            m_NetErrorInfo.Init(iModelIDHandler, iErrLong, sErrString);

            // Session-setup errors only get an extra log line here and are otherwise treated like
            // any other error.
            switch ((nmNetworkLibErrCodes)iErrLong)
            {
                case nmNetworkLibErrCodes.NETWRK_HLPR_ERR_NO_MAIN_PORT_FROM_SERVER:
                case nmNetworkLibErrCodes.NETWRK_HLPR_ERR_WRONG_PORT_FROM_SERVER:
                case nmNetworkLibErrCodes.NETWRK_HLPR_ERR_NO_SRV_PORT_FOR_CLIENT:
                {
                    SharedLog.AddToLog("NetClient. Session error. ErrCode: " + iErrLong.ToString());
                    break;
                }
            }

            SharedLog.AddToLog("NetClient. Raise OnNetworkError event.");
            iRetVal = RaiseOnNetworkError(iModelIDHandler, iErrLong, sErrString);
        }
        catch (Exception ex)
        {
            SharedLog.AddToLog("m_nhComHlpr_OnError.", ex, true);
        }
    }

    /// <summary>
    /// An incoming iRetVal of 0 means the action is already refused, and it stays refused.
    /// Otherwise the subscribers decide, and the action is allowed when there are none. While a
    /// request has waiting disabled, further limits apply. The result goes back as -1 for allow and
    /// 0 for refuse.
    /// </summary>
    private void m_nhComHlpr_CanDoAction(int nAction, ref int iRetVal)
    {
        if (iRetVal == 0)
            return;

        
        bool bRes = RaiseCanDoAction(nAction);

        

        // While a request runs, action 1 is always refused and other actions use up the counter
        // that RequestFile and AsyncRequestBegin set to 10. For example, the first ten such
        // actions are allowed and the eleventh is refused.
        if (bRes && false == CanWaitRequestFileEnabled)
        {
            // решить, разрешить ли,
            
            if(nAction == 1)
                bRes = false;
            else if (_canWaitRequestFileCount > 0)
                _canWaitRequestFileCount--;
            else
                bRes = false;

        }
        iRetVal = (bRes ? -1 : 0);


        // Pumps the Windows Forms message queue while the helper is working, so that the UI keeps
        // responding.
        if (bRes)
            Application.DoEvents();
        
    }

    /// <summary>
    /// Raises ModelTerminated with the user model ID, and only for this client's context.
    /// </summary>
    private void m_nhComHlpr_ModelTerminated(int iModelID)
    {
        if (!IsThisClientClassModelID(iModelID))
            return;

        RaiseModelTerminated(ClassID2UserID(iModelID));
    }

    /// <summary>
    /// Runs only when Dispose did not suppress finalization.
    /// </summary>
    ~nmNtwrkClient() { Dispose(false); }

    /// <summary>
    /// Writes -1 and an explanation into the current error object without clearing it first, then
    /// returns false so that guarded operations stop early.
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

    public string SessionID
    {
      get { return _sessionID; }
      set { _sessionID = value; }
    }
    /// <summary>
    /// Returns true whenever the numeric value of ConnectToModelServer2's result is nonzero. It
    /// passes empty settings.
    /// </summary>
    public bool ConnectToModelServer(string sessionId, int modelId, int runType, string modelStringId, int outFilesCount, IConnectionInfo connectionInfo, bool ignoreSchedule = false) 
    { 
        return ((uint)ConnectToModelServer2(sessionId, modelId, runType, modelStringId, outFilesCount, connectionInfo, "", ignoreSchedule) != 0);
    }

    /// <summary>
    /// Adds an empty login entry under the key if it is missing, so later lookups by that key find
    /// an entry.
    /// </summary>
    void MakeShureLoginInfoExists(String key)
    {
        if (!norteNo.nmRegInfo.UserInfo.ContainsKey(key))
            norteNo.nmRegInfo.UserInfo.Add(key, new norteNo.lornetroLogin());
    }
    /// <summary>
    /// Connects in two stages under one lock that is taken here and released before each return.
    /// The stages are the helper's connect call and then InitModel, which locks again while this
    /// lock is still held. A thrown connect yields Error. After a successful connect, the result of
    /// InitModel decides between Error, Cache and Ok.
    /// </summary>
    public LORNETRO_CONNECTTOMODELSERVER_REZULT ConnectToModelServer2(string sessionId, int modelId, int runType, string modelStringId, int outFilesCount, IConnectionInfo connectionInfo, string settings, bool ignoreSchedule)
    {
        if (!CheckShutdowningFlag())
            return LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error;

        // The first connect fixes the session ID. A later connect with a different ID only
        // triggers a logged assertion and keeps the stored ID.
        if (String.IsNullOrEmpty(_sessionID))
            _sessionID = sessionId;
        else
            nmShared.SharedLog.AddToLogAssertIf(String.Format("Предуказанная сессия не совпадает с сессией в ConnectToModelServer:\r\n{0}\r\n{1}", _sessionID, sessionId), _sessionID != sessionId);

        LORNETRO_CONNECTTOMODELSERVER_REZULT lornetroCtmsrRes = LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error;
        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();

            bool bRes = false;


            string ip = "";
            string port = "";

            ConnectionData creds = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(connectionInfo);

            if (connectionInfo.ConnectionMode == nmShared.IosoConnectionModes.LornetroConnectionModes_SSH)
            {
                var command = (nmShared.lornetroSSHCommandConnectionInfo)connectionInfo;
                ip = "127.0.0.1";
                port = "3425";
            }

            if (connectionInfo.ConnectionMode == nmShared.IosoConnectionModes.LornetroConnectionModes_TCP)
            {
                var connTCP = (nmShared.lornetroTCPConnectionInfo)connectionInfo;
                ip = connTCP.IP;
                port = connTCP.Port.ToString();
            }

            int useSSL = connectionInfo.UseSSL ? 1 : 0;
            // Credentials are sent only when the connection supports authentication and has a
            // non-empty user name.
            int useLogin = (connectionInfo.IsSupportAuthentication && connectionInfo.UserName.Length > 0) ? 1 : 0;

            // Must come before UserID2ClassID below, which reads the mapping this call writes.
            RegisterConnectionForModelID(modelId, connectionInfo);

            // Without login, the user name is "client_admin" when ignoreSchedule is set and the
            // current Windows user is an administrator, and empty otherwise. The password is then
            // empty.
            m_nhComHlpr.ConnectToModelServer((useLogin != 0) ? creds.UserName : (ignoreSchedule && nmShared.lornetroWindows.IsCurrentUserAdmin() ? "client_admin" : ""),
                                            (useLogin != 0) ? creds.Password : "",
                                             sessionId, UserID2ClassID(modelId),
                                             ip,
                                             Convert.ToUInt16(port),
                                             useSSL,
                                            out bRes);

            lornetroCtmsrRes = bRes ? LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Ok : LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error;
        }
        catch (Exception)
        {
            lornetroCtmsrRes = LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error;
         }

      if (lornetroCtmsrRes != LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error)
      {
        try
        {
            ClearLastError();
            var initRes = InitModel(modelId, runType, modelStringId, outFilesCount, settings);
            // For example, an InitModel result of True maps to Cache and Undefined maps to Error.
            // Any other value maps to Ok.
            if (initRes == LORNETRO_WAITING_REZULT_BOOL.lornetroWrb_Undefined)
                lornetroCtmsrRes = LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error;
            else if (initRes == LORNETRO_WAITING_REZULT_BOOL.lornetroWrb_True)
                lornetroCtmsrRes = LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Cache;
            else
                lornetroCtmsrRes = LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Ok;

        }
        catch (Exception)
        {
          // The lock from the connect stage is still held here, so this early return has to
          // release it itself.
          m_nhComHlpr.Unlock();
          return LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error;
            }
      }
      m_nhComHlpr.Unlock();

      return lornetroCtmsrRes;
    }

    /// <summary>
    /// An abort request selects the long shutdown type, and otherwise the short type is used.
    /// </summary>
    public bool ShutdownAllServers(bool bAbortPrcss)
    {
        return ShutdownAllServers(bAbortPrcss ? LORNETRO_CLIENT_SHUTDOWN_TYPE.LORNETRO_SHUTDOWN_LONG : LORNETRO_CLIENT_SHUTDOWN_TYPE.LORNETRO_SHUTDOWN_SHORT);
    }

    /// <summary>
    /// The flag is set first, so later guarded calls are refused even if the shutdown fails. A COM
    /// failure is logged and turned into false, and connections are postprocessed in every case.
    /// The finally block clears SessionID, so the next connect adopts a new session.
    /// </summary>
    public bool ShutdownAllServers(LORNETRO_CLIENT_SHUTDOWN_TYPE shutdownType)
    {
        _shutdowning = true;

        try
        {
            bool bRes = true;

            m_nhComHlpr.Lock();

            ClearLastError();

            try
            {
                m_nhComHlpr.ShutdownAllServers((int)shutdownType, out bRes);
            }
            catch (Exception ex)
            {
                bRes = false;
                nmShared.SharedLog.AddToLog("nmNetworkTools.ShutdownAllServers. Ошибка в COM-части", ex, true);
            }

            PostprocessConnections();

            return bRes;
        }
        finally
        {
            SessionID = null;
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Passed to the helper as an int, so its numeric values are part of the interface.
    /// </summary>
    public enum KillModelModes
    {
        None = 0,
        Default = 1,
        Immediately = 2
    }

    /// <summary>
    /// Terminates the models that belong to this client's context ID, using the given kill mode. It
    /// does not act on a single model.
    /// </summary>
    public bool TermAllModels(KillModelModes kmm)
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            bool bRes = true;

            ClearLastError();

            m_nhComHlpr.TermModelsByIDContext((int)_iContextModelID, (int)kmm, out bRes);

            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// The connection info must be a TCP connection: the cast comes before the try, so other types
    /// throw to the caller. The waiting counter is reset to 10 and waiting is disabled for the
    /// duration of the call. Every exception inside the try is turned into null. The finally block
    /// re-enables waiting and releases the lock.
    /// </summary>
    protected byte[] RequestFile(int iModelID, IConnectionInfo connectionInfo, string sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType requestType, bool bIsSystemRequest, bool ignoreSchedule)
    {
        if (!CheckShutdowningFlag())
            return null;

        _canWaitRequestFileCount = 10;
        string ip = "";
        string port = "";

        ConnectionData creds = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(connectionInfo);

        nmShared.lornetroTCPConnectionInfo connTCP = (nmShared.lornetroTCPConnectionInfo)connectionInfo;
        ip = connTCP.IP;
        port = connTCP.Port.ToString();

        RegisterConnectionForModelID(iModelID, connectionInfo);
        //сбросить флаг для плавного отображения процесса
        SetState(0);

        int useSSL = connectionInfo.UseSSL ? 1 : 0;
        int useLogin = (connectionInfo.IsSupportAuthentication && connectionInfo.UserName.Length > 0) ? 1 : 0;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            CanWaitRequestFileEnabled = false;
            Array arrRes = m_nhComHlpr.SyncRequest((useLogin != 0) ? creds.UserName : (ignoreSchedule && nmShared.lornetroWindows.IsCurrentUserAdmin() ? "client_admin" : ""),
                                                   (useLogin != 0) ? creds.Password : "",
                                                   UserID2ClassID(iModelID), 
                                                   ip,
                                                   Convert.ToUInt16(port), 
                                                   sPathToRequestFile, 
                                                   requestType, 
                                                   useSSL);
            CanWaitRequestFileEnabled = true;
            // System requests return the raw bytes from the helper. Otherwise those bytes encode
            // the path of a received file. That file is read, then deleted, and its content
            // returned. Any recorded error makes the method return null first.
            if (bIsSystemRequest)
                return (byte[])arrRes;
            if (LastErrorInfo.ErrCode != 0)
                return null;
            string sRecievedFilePath = nmShared2.nmFileHelper.StringFromByteArray((byte[])arrRes, nmFileEncoding.fileEncDefault);
            byte[] arrResult = File.ReadAllBytes(sRecievedFilePath);
            File.Delete(sRecievedFilePath);
            return arrResult;
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            return null;
        }
        catch (Exception)
        {
            
            return null;
        }
        finally
        {
            CanWaitRequestFileEnabled = true;
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Starts a request whose result is collected later by AsyncRequestEnd. The lock is taken
    /// before the try, so the finally block also releases it if the TCP cast throws. Waiting stays
    /// disabled after this returns, until AsyncRequestEnd re-enables it.
    /// </summary>
    public void AsyncRequestBegin(int iModelID, IConnectionInfo connectionInfo, string sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType requestType, bool ignoreSchedule)
    {
        if (!CheckShutdowningFlag())
            return;

        m_nhComHlpr.Lock();
        try
        {
            string ip = "";
            string port = "";

            ConnectionData creds = COMNtwrkHlprClassSingleton.GetPreprocessedConnectionData(connectionInfo);

            nmShared.lornetroTCPConnectionInfo connTCP = (nmShared.lornetroTCPConnectionInfo)connectionInfo;
            ip = connTCP.IP;
            port = connTCP.Port.ToString();
            RegisterConnectionForModelID(iModelID, connectionInfo);
            int useSSL = connectionInfo.UseSSL ? 1 : 0;
            int useLogin = (connectionInfo.IsSupportAuthentication && connectionInfo.UserName.Length > 0) ? 1 : 0;

            _canWaitRequestFileCount = 10;
            CanWaitRequestFileEnabled = false;

            ClearLastError();
            m_nhComHlpr.AsyncRequestBegin((useLogin != 0) ? creds.UserName : (ignoreSchedule && nmShared.lornetroWindows.IsCurrentUserAdmin() ? "client_admin" : ""),
                                          (useLogin != 0) ? creds.Password : "",
                                          UserID2ClassID(iModelID), 
                                          ip,
                                          Convert.ToUInt16(port), 
                                          sPathToRequestFile, 
                                          requestType, 
                                          useSSL);
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Returns done with the bytes when the helper has the result, and pending when the request
    /// cannot complete yet, in which case the caller can call again. Other failures return
    /// critical_error, or are rethrown when bRethrowException is set. The shutdown check also
    /// returns critical_error without touching the lock.
    /// </summary>
    public AsyncRequestResult AsyncRequestEnd(out byte[] arrByte, bool bRethrowException = false)
    {
        arrByte = null;

        if (!CheckShutdowningFlag())
            return AsyncRequestResult.critical_error;

        CanWaitRequestFileEnabled = false;
        try
        {
            m_nhComHlpr.Lock();
            Array arrRes = m_nhComHlpr.AsyncRequestEnd();
            CanWaitRequestFileEnabled = true;
            arrByte = (byte[])arrRes;
            return AsyncRequestResult.done;
        }
        catch (System.Runtime.InteropServices.COMException ex)
        {
            // ErrorCode is the signed HRESULT, so the enum value is converted unchecked to int
            // before the comparison.
            if (ex.ErrorCode == unchecked ((int)LORNETRO_CORE_ERRORS_LIST.lornetroEL_CouldNotCompleteRequest))
            {
                // AsyncRequestEnd при этом бросает иключение при запросе из кэша. 
                return AsyncRequestResult.pending;
            }
            else if (bRethrowException)
                throw ex;
        }
        catch (Exception ex)
        {
            if(bRethrowException)
                throw ex;
        }
        finally
        {
            CanWaitRequestFileEnabled = true;
            m_nhComHlpr.Unlock();
        }
        return AsyncRequestResult.critical_error;
    }

    /// <summary>
    /// Runs a synchronous command over the same path as a file request. Its result is decoded as a
    /// received file path like a content request.
    /// </summary>
    public byte[] SynCommandExec(int iModelID, IConnectionInfo connectionInfo, string sPathToRequestFile, bool ignoreSchedule)
    {
        return RequestFile(iModelID, connectionInfo, sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType.srtSyncCommand, false, ignoreSchedule);
    }


    /// <summary>
    /// Content request. With bIsSystemRequest set, the caller gets the raw helper bytes instead of
    /// a file's content.
    /// </summary>
    public byte[] RequestFile(int iModelID, IConnectionInfo connectionInfo, string sPathToRequestFile, bool bIsSystemRequest = false, bool ignoreSchedule = false)
    {
        return RequestFile(iModelID, connectionInfo, sPathToRequestFile, COMNtwrkHlprLibLib.SyncRequestType.srtRequestFileContent, bIsSystemRequest, ignoreSchedule);
    }

    /// <summary>
    /// Same path as a content request, only with the directory-listing request type.
    /// </summary>
    public byte[] RequestFileList(int iModelID, IConnectionInfo connectionInfo, string sPathToRequestFolder, bool ignoreSchedule = false)
    {
        return RequestFile(iModelID, connectionInfo, sPathToRequestFolder, COMNtwrkHlprLibLib.SyncRequestType.srtRequestDirList, false, ignoreSchedule);
    }

    public byte[] RequestDirContent(int iModelID, IConnectionInfo connectionInfo, string sPathToRequestFolder, bool ignoreSchedule)
    {
        return RequestFileList(iModelID, connectionInfo, sPathToRequestFolder, ignoreSchedule);
    }

    /// <summary>
    /// Sends empty credentials, an empty source address and port 0, takes its SSL flag from useSsl,
    /// and ignores useLogin. Unlike most operations, it does not clear the last error first.
    /// </summary>
    [Obsolete("Устарело, как минимум требуется переписать на коннекшены, а на деле вообще не факт что работает")]
    public bool SyncH2HBathCopy(int iModelID, IConnectionInfo connectionInfo, string sServerIpDest,
                                ushort usSrvRCVPortDest, string sCopyTask, int useSsl, int useLogin)
    {
        if (!CheckShutdowningFlag())
            return false;

        RegisterConnectionForModelID(iModelID, connectionInfo);

        try
        {
            m_nhComHlpr.Lock();
            bool bRes = true;
            m_nhComHlpr.SyncH2HBathCopy("", "",
                UserID2ClassID(iModelID),
                "", 0,
                sServerIpDest, usSrvRCVPortDest,
                useSsl, sCopyTask, out bRes);

            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// In local mode nothing is requested and true is returned.
    /// </summary>
    public bool RequestOutFile(int iModelID, string sPathToOutFile)
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            bool bRes = true;
            if (!_local)
            {
                m_nhComHlpr.RequestOutFile(UserID2ClassID(iModelID), sPathToOutFile, out bRes);
            }
            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Same pattern as RequestOutFile: local mode skips the helper and returns true.
    /// </summary>
    public bool RequestSafeFile(int iModelID, string sPathToOutFile)
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            bool bRes = true;
            if (!_local)
            {
                m_nhComHlpr.RequestSafeFile(UserID2ClassID(iModelID), sPathToOutFile, out bRes);
            }
            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Local mode writes the bytes straight to the given path. Remote mode sends them through the
    /// helper under the packed model ID.
    /// </summary>
    public bool SendInFile(int iModelID, string sInFilePath, byte[] arrInFileContent)
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            bool bRes = true;
            if (_local)
            {
                File.WriteAllBytes(sInFilePath, arrInFileContent);
            }
            else
            {
                m_nhComHlpr.SendInFile(UserID2ClassID(iModelID), sInFilePath, arrInFileContent, out bRes);
            }
            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Local mode copies the source file over the destination and overwrites it. Remote mode lets
    /// the helper read srcFilePath itself.
    /// </summary>
    public bool SendInFile(int iModelID, string dstFilePath, string srcFilePath)
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            bool bRes = true;
            if (_local)
            {
                File.Copy(srcFilePath, dstFilePath, true);
            }
            else
            {
                m_nhComHlpr.SendInFile2(UserID2ClassID(iModelID), dstFilePath, srcFilePath, out bRes);
            }
            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Local mode returns true without running anything.
    /// </summary>
    public bool RunModel(int iModelID, int fertRunType, string sPathToExec, string sParam, bool bShowGUI, int completionSign, double delay)
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            bool bRes = true;
            if (!_local)
            {
                m_nhComHlpr.RunModel(UserID2ClassID(iModelID), fertRunType, sPathToExec, sParam, bShowGUI, completionSign, delay, out bRes);
            }
            return bRes;
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Number of further actions CanDoAction still allows while a request has waiting disabled.
    /// </summary>
    private int _canWaitRequestFileCount = 0;

    /// <summary>
    /// Returns Undefined after shutdown. Otherwise the helper's integer result is cast directly to
    /// the enum.
    /// </summary>
    LORNETRO_WAITING_REZULT_BOOL InitModel( int modelId, int runType, string stringId, int outFilesCount, string settings)
    {
        if (!CheckShutdowningFlag())
            return LORNETRO_WAITING_REZULT_BOOL.lornetroWrb_Undefined;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            return (LORNETRO_WAITING_REZULT_BOOL)m_nhComHlpr.InitModel(UserID2ClassID(modelId), runType, stringId, outFilesCount, settings);
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Returns the helper's result directly. There is no local-mode branch.
    /// </summary>
    [Obsolete("Устарело, на деле вообще не факт что работает")]
    public bool CopyFile(int iModelID, string sPathFileSrc, string sPathFileDest )
    {
        if (!CheckShutdowningFlag())
            return false;

        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            return m_nhComHlpr.CopyFile(UserID2ClassID(iModelID), sPathFileSrc, sPathFileDest);
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// The setter stores the flag and then sets the helper's log mode to 0 when locked and to 2
    /// when unlocked. If the COM property throws, the stored flag has already changed.
    /// </summary>
    public bool LogIsLocked
    {
        get { return m_bLogIsLocked; }
        set
        {
            try
            {
                m_nhComHlpr.Lock();
                ClearLastError();
                m_bLogIsLocked = value;
                m_nhComHlpr.LogWorkMode = (value ? 0 : 2);
            }
            finally
            {
                m_nhComHlpr.Unlock();
            }
        }
    }

    /// <summary>
    /// Clears the helper's log under the lock. There is no shutdown check.
    /// </summary>
    public void ClearLog()
    {
        try
        {
            m_nhComHlpr.Lock();
            ClearLastError();
            m_nhComHlpr.ClearLog();
        }
        finally
        {
            m_nhComHlpr.Unlock();
        }
    }

    /// <summary>
    /// Passes the cache directory to the helper. It does not clear the last error.
    /// </summary>
    public void Init(string cacheDirectoryPath)
    {
        if (!CheckShutdowningFlag())
            return;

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
    /// Polls every 100 ms, up to ten times (about one second), for an error code. If none has
    /// appeared after the tenth wait, it records ErrCode 1, so callers can treat the wait as
    /// failed.
    /// </summary>
    public void WaitError()
    {
        int wait_res = 10;
        while (LastErrorInfo.ErrCode == 0 && wait_res > 0)
        {
            System.Threading.Thread.Sleep(100);
            wait_res--;
        }

        //короткий тайм-аут, запрос может быть асинхронным
        if (wait_res == 0)
            LastErrorInfo.ErrCode = 1;
    }

    /// <summary>
    /// False while a synchronous or asynchronous request is in progress, which is the state in
    /// which CanDoAction applies its extra limits.
    /// </summary>
    protected bool CanWaitRequestFileEnabled
    {
        get { return _canWaitRequestFileEnabled; }
        set { _canWaitRequestFileEnabled = value; }
    }
    private bool _canWaitRequestFileEnabled = true;

    /// <summary>
    /// Asks the helper about the current SessionID and the given address.
    /// </summary>
    public bool Connected(string ip)
    {
        return m_nhComHlpr.Connected(SessionID, ip);
    }

    public bool Connected()
    {
        return Connected(_sessionID);
    }

    /// <summary>
    /// When true, file sending is done on the local file system, while out-file requests, safe-file
    /// requests and model runs return true without calling the helper.
    /// </summary>
    bool _local;

    public nmNetErrorInfo LastErrorInfo
    {
        get
        {
            return m_NetErrorInfo;
        }
    }

    /// <summary>
    /// Static and shared by all clients: the one client that handles connection errors. A null
    /// value makes every client ignore them.
    /// </summary>
    public static nmNtwrkClient ConnectionErrHandlerObj = null;

    public event BeforeOutFilesSendEventHandler BeforeOutFilesSend;
    protected virtual void RaiseBeforeOutFilesSend(int iModelID)
    {
        if (BeforeOutFilesSend != null)
            BeforeOutFilesSend(this, iModelID);
    }

    public event OnOutFileContentAvailableEventHandler OnOutFileContentAvailable;
    protected virtual void RaiseOnOutFileContentAvailable(int iModelID, string sOutFileName, byte[] arrContent)
    {
        if (OnOutFileContentAvailable != null)
            OnOutFileContentAvailable(this, iModelID, sOutFileName, arrContent);
    }

    public event AfterOutFilesSendEventHandler AfterOutFilesSend;
    protected virtual void RaiseAfterOutFilesSend(int iModelID)
    {
        if (AfterOutFilesSend != null)
            AfterOutFilesSend(this, iModelID);
    }

    public event BeforeCalcModelEventHandler BeforeCalcModel;
    /// <summary>
    /// Returns false when there are no subscribers. With several subscribers, the delegate
    /// invocation returns the last subscriber's result.
    /// </summary>
    protected virtual bool RaiseBeforeCalcModel(int iModelID)
    {        
        return ((BeforeCalcModel != null) ? BeforeCalcModel(this, iModelID) : false);
    }

    public event AfterCalcModelEventHandler AfterCalcModel;
    protected virtual void RaiseAfterCalcModel(int iModelID)
    {
        if (AfterCalcModel != null)
            AfterCalcModel(this, iModelID);
    }

    public event OnRequestFileContentAvailableEventHandler OnRequestFileContentAvailable;
    protected virtual void RaiseOnRequestFileContentAvailable(int iModelID, string sFileName, byte[] arrContent)
    {
        if (OnRequestFileContentAvailable != null)
            OnRequestFileContentAvailable(this, iModelID, sFileName, arrContent);
    }

    public event OnNetworkErrorEventHandler OnNetworkError;
    /// <summary>
    /// Returns 0 to the helper when there are no subscribers. Otherwise the handler's value goes
    /// back through iRetVal in OnError.
    /// </summary>
    protected virtual int RaiseOnNetworkError(int iModelID, int iErrNum, string sErrStr)
    {
        if (OnNetworkError != null)
            return OnNetworkError(this, iModelID, iErrNum, sErrStr);
        return 0;
    }

    public event CanDoActionHandler CanDoAction;
    /// <summary>
    /// Allows the action when there are no subscribers. The single-argument overload passes null
    /// data.
    /// </summary>
    protected virtual bool RaiseCanDoAction(long nAction, object data)
    {
        if (CanDoAction != null)
            return CanDoAction(this, nAction, data);
        return true;
    }
    protected virtual bool RaiseCanDoAction(long nAction)
    {
        return RaiseCanDoAction(nAction, null);
    }

    public event AfterH2HItemCopyHandler AfterH2HItemCopy;
    /// <summary>
    /// Returns true when there are no subscribers, which the copy callback hands back as its abort
    /// flag.
    /// </summary>
    protected virtual bool RaiseAfterH2HItemCopy(string sCopiedItemName)
    {
        if (AfterH2HItemCopy != null)
            return AfterH2HItemCopy(sCopiedItemName);
        return true;
    }

    public event ModelTerminatedEventHandler ModelTerminated;
    /// <summary>
    /// Called only from the termination callback, after that callback has unpacked the user model
    /// ID.
    /// </summary>
    protected virtual void RaiseModelTerminated(int iModelID)
    {
        if (ModelTerminated != null)
            ModelTerminated(this, iModelID);
    }
  }
}
