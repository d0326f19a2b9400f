/*
 * Serializes record-content requests over a single network client. Callers enqueue a request with
 * tcpRecordRequestBegin, which returns an increasing ID, and then poll tcpRecordRequestEnd until
 * it reports done. Only one request is sent at a time: _currentID marks the one in flight, and
 * _Answers holds a null placeholder for it until EndCurrentRequest stores the result. Successful
 * and failed answers are remembered per connection and record ID, so a repeated request is
 * answered from memory without network traffic. The public entry points lock the instance, so the
 * queue, the dictionaries and the current request are only touched under that lock.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Net.Sockets;
using System.Threading;
using nmWinControls;
using nmShared;
using nmSharedConst;
using iosoLog;

namespace nmNetworkTools
{
   public class nmAsyncRecordRequest
   {
      /// <summary>
      /// Created by InitConnection and set to null by CloseConnections; IsConnected only tests this
      /// reference.
      /// </summary>
      private nmNtwrkClient _nClnt;
      /// <summary>
      /// Last issued request ID; it is incremented before use, so the first ID is 1.
      /// </summary>
      private long _ID;
      /// <summary>
      /// ID of the request sent to _nClnt and not yet finished, or -1 when nothing is in flight.
      /// </summary>
      private long _currentID = -1;
      private RequestData _currentRequest;

      /// <summary>
      /// Used as a dictionary key, so it compares by default struct equality over all four fields,
      /// ID included.
      /// </summary>
      struct RequestData
      {
         public long ID;
         public string stringRecordId;
         public IConnectionInfo connectionInfo;
         public bool ignoreSchedule;

         /// <summary>
         /// Zeroes ID so a cache entry does not depend on the request that produced it; lookups
         /// match only on connection and record ID.
         /// </summary>
         public RequestData GetNoIDCopy()
         {
            RequestData retVal = new RequestData();
            retVal.ID = 0;
            retVal.stringRecordId = this.stringRecordId;
            retVal.connectionInfo = this.connectionInfo;
            retVal.ignoreSchedule = this.ignoreSchedule;
            return retVal;
         }
      }

      /// <summary>
      /// Requests waiting to be sent, in arrival order.
      /// </summary>
      private Queue<RequestData> _Request =
        new Queue<RequestData>();

      /// <summary>
      /// Results by request ID; a null value marks the request currently in flight and makes
      /// tcpRecordRequestEnd keep reporting pending.
      /// </summary>
      private Dictionary<long, PathRecordAnswerPacket> _Answers =
        new Dictionary<long, PathRecordAnswerPacket>();
      /// <summary>
      /// Error answers keyed by the failing request; they are consulted before _RequestCache, so a
      /// record that failed keeps failing until the data is cleared.
      /// </summary>
      private Dictionary<RequestData, PathRecordAnswerPacket> _ErrorRequest =
        new Dictionary<RequestData, PathRecordAnswerPacket>();
      private Dictionary<RequestData, PathRecordAnswerPacket> _RequestCache =
          new Dictionary<RequestData, PathRecordAnswerPacket>();
      public nmAsyncRecordRequest()
      {
         this.InitConnection();
      }

      public void InitConnection()
      {
         // Short IDs are rebuilt before the client is created, each time a connection is
         // initialized.
         COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();
         _nClnt = new nmNtwrkClient(
                     nmNtwrkClient.OBJECTS_ID_LIST.nmAsyncRecordRequestID,
                     "AsyncRecordRequest");
         _nClnt.LogIsLocked = SharedLog.LogIsLocked;
      }

      public void PreprocessConnection(IConnectionInfo connection)
      {
         nmNtwrkClient.PreprocessConnections(new List<IConnectionInfo>() { connection });
      }

      public void PreprocessConnections(List<IConnectionInfo> connections)
      {
         nmNtwrkClient.PreprocessConnections(connections);
      }

      public bool IsConnected()
      {
         return _nClnt != null;
      }

      public void CloseConnections()
      {
         _nClnt.ShutdownAllServers(false);
         _nClnt.Dispose();
         _nClnt = null;
      }

      /// <summary>
      /// Also true while an answer has been stored but not yet collected by tcpRecordRequestEnd.
      /// </summary>
      public bool IsRequestPresent
      {
         get
         {
            if (_Request.Count > 0 || _Answers.Count > 0)
               return true;
            return false;
         }
      }

      /// <summary>
      /// Enqueues a request, reconnecting first if CloseConnections was called. It starts the
      /// request at once only when nothing else is in flight; otherwise a later tcpRecordRequestEnd
      /// call starts it.
      /// </summary>
      public long tcpRecordRequestBegin(string stringRecordId, IConnectionInfo connectionInfo, bool ignoreSchedule = false)
      {
         lock (this)
         {
            if (!IsConnected())
               this.InitConnection();

            RequestData curRequest = new RequestData();
            curRequest.connectionInfo = connectionInfo;
            curRequest.stringRecordId = stringRecordId;
            curRequest.ignoreSchedule = ignoreSchedule;
            _ID++;
            curRequest.ID = _ID;
            _Request.Enqueue(curRequest);

            if (_currentID == -1)
               StartRequest();

            return curRequest.ID;
         }
      }

      /// <summary>
      /// Takes one queued request. If an earlier error or success for the same connection and
      /// record ID is remembered, that answer is stored under the new ID and nothing is sent,
      /// leaving _currentID at -1.
      /// </summary>
      private void StartRequest()
      {
         if (_currentID != -1)
            return;
         if (_Request.Count <= 0)
            return;

         RequestData curRequest = _Request.Dequeue();
         if (_ErrorRequest.Count > 0)
         {
            try
            {
               // First throws when no key matches; the empty catch turns that into a cache miss.
               RequestData key = _ErrorRequest.Keys.First(g => g.connectionInfo.GetUniqID() == curRequest.connectionInfo.GetUniqID()
                  && g.stringRecordId == curRequest.stringRecordId);
               _Answers.Add(curRequest.ID, _ErrorRequest[key]);
               return;
            }
            catch { }
         }
         if (_RequestCache.Count > 0)
         {
            try
            {
               RequestData key = _RequestCache.Keys.First(g => g.connectionInfo.GetUniqID() == curRequest.connectionInfo.GetUniqID() && g.stringRecordId == curRequest.stringRecordId);
               _Answers.Add(curRequest.ID, _RequestCache[key]);
               return;
            }
            catch { }
         }

         // _currentID is set and the null placeholder added only after the send, and that
         // placeholder is what tcpRecordRequestEnd reads as pending.
         _nClnt.AsyncRequestBegin(
                1,
                curRequest.connectionInfo,
                curRequest.stringRecordId,
                COMNtwrkHlprLibLib.SyncRequestType.srtRequestFileContent,
                curRequest.ignoreSchedule);
         _currentID = curRequest.ID;
         _currentRequest = curRequest;
         _Answers.Add(_currentID, null);
      }

      public static Guid modelManagementListRecordID = new Guid("961DD922-EB3B-4663-97A3-BBD68364BFA4");

      /// <summary>
      /// Polls the client once, or with bWaitIfPending every 100 ms for up to repeatCount tries (30
      /// by default, about 3 s). If the client is still waiting it returns with _currentID
      /// unchanged, so the request stays in flight.
      /// </summary>
      private void EndCurrentRequest(
         bool bWaitIfPending = false,
         int repeatCount = 30)
      {

         if (_currentID == -1)
            return;
         if (_nClnt == null)
            return;

         PathRecordAnswerPacket answer = null;
         byte[] bData = null;
         AsyncRequestResult result = AsyncRequestResult.critical_error;
         while ((_nClnt != null) && ((result = _nClnt.AsyncRequestEnd(out bData)) == AsyncRequestResult.wait_begin
            || result == AsyncRequestResult.pending))
         {
            if (bWaitIfPending && repeatCount > 0)
               Thread.Sleep(100);
            else
               return;
            repeatCount--;
         }

         // The answer is read as UTF-16 LE text. An empty text or a critical error makes WaitError
         // run, so LastErrorInfo is filled before it is checked below.
         string sAnswer = nmDataConvert.StringFromByteArray(bData, nmSharedConst.nmFileEncoding.utf16LE_bom);
         if ((result == AsyncRequestResult.critical_error) || (string.IsNullOrEmpty(sAnswer)))
            _nClnt.WaitError();

         // Success needs text, no recorded error code and a done result; only then is the answer
         // cached for reuse.
         if ((!string.IsNullOrEmpty(sAnswer))
            && (_nClnt.LastErrorInfo.ErrCode == 0)
            && (result == AsyncRequestResult.done))
         {
            answer = new PathRecordAnswerPacket(sAnswer, nmUDPErrors.ERROR_OK);
            _RequestCache.Add(_currentRequest.GetNoIDCopy(), answer);
         }

         var errorState = _nClnt.LastErrorInfo;
         // Without a success, a nonzero error code becomes an error answer remembered in
         // _ErrorRequest. With no code either, no answer exists and the placeholder is removed, so
         // the caller sees wait_begin.
         if (answer == null)
         {
            if (errorState.ErrCode != 0)
            {
               answer = new PathRecordAnswerPacket(
                  nmLibErrCodesHelper.getNetwLibErrMsgByCodes(
                  null,
                  (nmNetworkLibErrCodes)errorState.ErrCode,
                  errorState.ErrStr, null),
                  errorState.ErrCode);
            }
            if (answer != null && !_ErrorRequest.ContainsKey(this._currentRequest))
               _ErrorRequest.Add(this._currentRequest, answer);
         }
         if (answer != null)
            _Answers[_currentID] = answer;
         else
            _Answers.Remove(_currentID);
         // Clearing _currentID lets StartRequest send the next queued request.
         _currentID = -1;
      }

      public void StopRequestsAndClearAllData()
      {
         lock (this)
         {
            // Waits for the in-flight request before the data is dropped; whatever it stores is
            // cleared right after.
            if (_currentID != -1)
               EndCurrentRequest(true);

            _Answers.Clear();
            _Request.Clear();
            _ErrorRequest.Clear();
            _RequestCache.Clear();
            _currentID = -1;
         }
      }


      /// <summary>
      /// Advances the pipeline by finishing the current request without waiting and starting the
      /// next, then reports on RequestID. The result is pending while the request is queued or in
      /// flight, and done with the answer, which is removed so it is returned only once. An unknown
      /// ID gives wait_begin.
      /// </summary>
      public AsyncRequestResult tcpRecordRequestEnd(long RequestID, out PathRecordAnswerPacket retVal)
      {
         lock (this)
         {
            retVal = null;
            if (_currentID != -1)
               EndCurrentRequest();

            if ((_currentID == -1) && (_Request.Count > 0))
               this.StartRequest();

            bool curRequestExists = false;
            try
            {
               var csRequest = _Request.First<RequestData>(curRequest => curRequest.ID == RequestID);
               curRequestExists = true;
            }
            catch { };

            // RequestID -1 asks for whichever stored answer the dictionary enumerates last.
            if ((RequestID == -1) && _Answers.Keys.Count > 0)
               RequestID = _Answers.Keys.Last<long>();
            bool answerExists = _Answers.Keys.Contains(RequestID);
            if (curRequestExists && !answerExists)
               return AsyncRequestResult.pending;
            if (!curRequestExists && answerExists)
            {
               if (_Answers[RequestID] == null)
                  return AsyncRequestResult.pending;
               retVal = _Answers[RequestID];
               _Answers.Remove(RequestID);
               return AsyncRequestResult.done;
            }
            return AsyncRequestResult.wait_begin;
         }
      }
   }
}
