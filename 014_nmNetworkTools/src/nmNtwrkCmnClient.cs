using System;
using iosoLog;
using static nmMUI.nmMUISupport;
using nmShared;

public delegate void nmEventHandlerTileSizeChanged(Object sender);
public delegate void nmEventHandlerAfterValueChange(Object sender);
/// <summary>
/// Receives whether every host was found, together with the names of the hosts that were not.
/// </summary>
public delegate void nmEventHandlerNeedClose(bool bAllHostsFound, string[] sBadHost);
public delegate void nmEventHandlerAfterItemChecked(Object sender);

namespace nmNetworkTools
{
    public delegate void AfterOutFilesSendEventHandler(Object sender, int iModelID);
    public delegate void BeforeOutFilesSendEventHandler(Object sender, int iModelID);
    /// <summary>
    /// Unlike the other model event handlers, this one returns a bool to the code that raises it.
    /// </summary>
    public delegate bool BeforeCalcModelEventHandler(Object sender, int iModelID);
    public delegate void AfterCalcModelEventHandler(Object sender, int iModelID);
    public delegate void ModelTerminatedEventHandler(Object sender, int iModelID);
    /// <summary>
    /// Delivers the whole content of one output file of the given model as a byte array.
    /// </summary>
    public delegate void OnOutFileContentAvailableEventHandler(Object sender, int iModelID, string sOutFileName, byte[] arrContent);
    public delegate void OnRequestFileContentAvailableEventHandler(Object sender, int iModelID, string sFileName, byte[] arrContent);

    public delegate bool AfterH2HItemCopyHandler(string sCopiedItemName);
    public delegate bool CanDoActionHandler(Object sender, long nAction, object data);

    /// <summary>
    /// Supplies the credentials used for the given connection.
    /// </summary>
    public delegate ConnectionData GetUserPasswordDelegat(IConnectionInfo connection);

    //  Agent current action type
    public enum IOSO_AGENT_CURRENT_ACTION
    {
        iosoAca_Undefined = 0,
        iosoAca_ConnectToModelServer = 1,
        iosoAca_ServerReceivedShutdownCommand = 2,
        iosoAca_RequestFile = 3,
        iosoAca_RequestSession = 4,
        iosoAca_InitModel = 5
    }

    /// <summary>
    /// State of an asynchronous request. Only critical_error and done are final results.
    /// </summary>
    public enum AsyncRequestResult
    {
        pending = 0,
        critical_error = 1,
        done = 2,
        wait_begin = 3,
        Ok = done, SyncAnswerReceived = done, NotCompletedYet = pending, NotExists = wait_begin // The names that nmProjSettings uses.
    }

    public enum nmMMExecMode
    {
        mmemRun = 0,
        mmemAlreadyExct = 1,
        mmemRunAndWait = 2,
        mmemUnknown = 3,
        mmemLoadFile = 4,
        nmMMExecMode_Hide = mmemRun // The name that nmProjInfo's iosoSingleCore uses.
    }

    //  Agent server shutdown according to type
    public enum LORNETRO_CLIENT_SHUTDOWN_TYPE
    {
        DISCONNECT_ONLY = 0,         //  Release connection only, don't shot down
        LORNETRO_SHUTDOWN_SHORT = 1,               //  Shut down according to ShutdownType of resource (killer or normal submit)
        LORNETRO_SHUTDOWN_LONG = 2,                //  Unconditional start kiling of all servers
        DISCONNECT_WITH_CLEAR_CACHE = 3,    //  Release connection only and clear the server's cache
    }

    //  Errors of the network helper core, as the HRESULT of its COM exceptions
    public enum LORNETRO_CORE_ERRORS_LIST : uint
    {
        //  The result is not available yet (E_PENDING): an asynchronous request still runs
        lornetroEL_CouldNotCompleteRequest = 0x8000000A,
    }

    //  Server state flags
    public enum IOSO_STATE_FLAGS
    {
        iosoSf_None = 0,
        iosoSf_ClientStopAll = 1,
    }

    //  Rezult of connection with Model Server
    public enum LORNETRO_CONNECTTOMODELSERVER_REZULT
    {
        //  Some error occured while connecting the server.
        //  Use LastErrorInfo to get latest error information.
        //  You can't use this client to connect to another server now
        //  Create another client.
        lornetroCtmsr_Error = 0,
        //  Connection established, go on to work with the server
        //  using this client
        lornetroCtmsr_Ok = 1,
        //  Connected otside of the network (executable or model was loaded to memory then it was reloaded from disk for some reason). 
        //  I this case your client should request files in server's case first of all to check is there a valid file or not
        //  and whether your client should send a new variant or not.
        //  Use IsServerReceivedShutdownCommand to check for cancelation if calculation usually takes a long time etc.
        lornetroCtmsr_Cache = 2
    }

    /// <summary>
    /// A three-state result, so that "not yet known" (lornetroWrb_Undefined) stays distinct from false.
    /// </summary>
    enum LORNETRO_WAITING_REZULT_BOOL
    {
        lornetroWrb_Undefined = 0,
        lornetroWrb_True = 1,
        lornetroWrb_False = 2
    }

    /// <summary>
    /// An incoming packet reports failure through IsErrorPacket, together with a message and a
    /// code.
    /// </summary>
    public interface IUDPAgentIncomingPacket
    {
        bool IsErrorPacket { get; }
        string ErrorMessage { get; }
        int ErrorCode { get; }
    }

    /// <summary>
    /// An outgoing packet serializes itself to a string for sending.
    /// </summary>
    public interface IUDPAgentOutgoingPacket
    {
        string PackData();
    }

    /// <summary>
    /// Receives the model id, the error number and its text, and returns an int to the sender.
    /// </summary>
    public delegate int OnNetworkErrorEventHandler(Object sender, int iModelID, int iErrNum, string sErrStr);
}
