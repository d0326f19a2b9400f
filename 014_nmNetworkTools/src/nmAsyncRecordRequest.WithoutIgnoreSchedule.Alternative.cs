/*
 * Runs record requests over one nmNtwrkClient so that at most one asynchronous request is in
 * flight at a time. tcpRecordRequestBegin queues a request and returns its ID. Callers then poll
 * tcpRecordRequestEnd with that ID; each poll collects the in-flight result without blocking and
 * starts the next queued request. Results go into _Answers keyed by ID, where a null value marks a
 * request still in flight. Successful results are cached per connection and record ID, and
 * failures are remembered, so a repeated request is answered without going to the network. Begin,
 * End and Stop take lock(this), and the private helpers run only inside that lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using COMNtwrkHlprLibLib;
using nmShared;
using nmSharedConst;

namespace nmNetworkTools
{
    public class nmAsyncRecordRequest
    {
        private nmNtwrkClient _nClnt;
        
        /// <summary>
        /// Last issued request ID; IDs start at 1, which leaves -1 free to mean "latest answer" in
        /// tcpRecordRequestEnd and "none in flight" in _currentID.
        /// </summary>
        private long _ID = 0;
        private struct RequestData
        {
            public long ID;
            public string stringRecordId;
            public IConnectionInfo connectionInfo;

            /// <summary>
            /// Zeroing the ID makes struct equality depend only on record ID and connection, so
            /// cache keys for the same record requested under different IDs compare equal.
            /// </summary>
            public RequestData GetNoIDCopy()
            {
                var res = new RequestData();
                res.ID = 0;
                res.stringRecordId = this.stringRecordId;
                res.connectionInfo = this.connectionInfo;
                return res;
            }
        }
        // Список всех запросов ID
        private Queue<RequestData> _Request = new Queue<RequestData>();
        // Текущий запрос ID
        private RequestData _currentRequest;

        // Список всех ответов
        private Dictionary<long, PathRecordAnswerPacket> _Answers = new Dictionary<long, PathRecordAnswerPacket>(); // Используется и как вывод из tcpRecordRequestEnd, тоже с lock

        // Список ошибочных запросов
        private Dictionary<RequestData,PathRecordAnswerPacket> _ErrorRequest = new Dictionary<RequestData, PathRecordAnswerPacket>();

        // Кэш запросов
        private Dictionary<RequestData,PathRecordAnswerPacket> _RequestCache = new Dictionary<RequestData, PathRecordAnswerPacket>();


        // Текущий ID запроса
        private long _currentID = -1;
        public static Guid modelManagementListRecordID = new Guid("961DD922-EB3B-4663-97A3-BBD68364BFA4");

        public nmAsyncRecordRequest()
        {
            InitConnection();
        }

        public void InitConnection()
        {
            COMNtwrkHlprClassSingleton.ReBuildConnectionsShortID();
            _nClnt = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmAsyncRecordRequestID, "AsyncRecordRequest");
            _nClnt.LogIsLocked = true;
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
            return (_nClnt != null);
        }

        /// <summary>
        /// After this, IsConnected is false and the next tcpRecordRequestBegin builds a new client.
        /// </summary>
        public void CloseConnections()
        {
            _nClnt.ShutdownAllServers(false);
            _nClnt.Dispose();
            _nClnt = null;
        }

        public bool IsRequestPresent
        {
            get { return (_Request.Count > 0)||(_Answers.Count > 0); } // Текущий запрос уже извлечен из _Request, его ответ ожидается в _Answers
        }
        /// <summary>
        /// A closed client is rebuilt here. The request starts at once only when nothing is in
        /// flight; otherwise it waits in the queue until a later tcpRecordRequestEnd call finishes
        /// the current one.
        /// </summary>
        public long tcpRecordRequestBegin(string stringRecordId, IConnectionInfo connectionInfo  )
        {
            lock (this)
            {
                if (!IsConnected())
                    InitConnection();
                var requestData = new RequestData();
                requestData.connectionInfo = connectionInfo;
                requestData.stringRecordId = stringRecordId;
                _ID++;
                requestData.ID = _ID;
                _Request.Enqueue(requestData);
                if (_currentID == -1)
                     StartRequest();
                return requestData.ID;
            }
        }

        /// <summary>
        /// Takes one queued request and checks the error list before the cache, matching on
        /// connection GetUniqID and record ID. A hit stores the saved answer under the new ID and
        /// leaves _currentID at -1, so the next queued request starts only on a later
        /// tcpRecordRequestEnd call. A miss begins the network request and adds a null placeholder
        /// to _Answers.
        /// </summary>
        private void StartRequest()
        {
            if(_currentID != -1)
                return; 
            if (_Request.Count <= 0)
                return;

            RequestData curRequest = _Request.Dequeue();
            bool answerFound = false;
            if (_ErrorRequest.Count > 0)
                // Просмотр списка ошибочных запросов
                try
                {
                    // First throws when nothing matches; the empty catch treats that as a miss.
                    RequestData errorRequestData = _ErrorRequest.Keys.First(g => g.connectionInfo.GetUniqID() == curRequest.connectionInfo.GetUniqID()
                                                        && g.stringRecordId == curRequest.stringRecordId);
                    // Если найден, то ответ из списка ошибок
                    _Answers.Add(curRequest.ID, _ErrorRequest[errorRequestData]);
                    answerFound = true;
                }
                catch
                { }
            if (!answerFound && _RequestCache.Count > 0)
                try
                {
                    var finedRequestData = _RequestCache.Keys.First(g => g.connectionInfo.GetUniqID() == curRequest.connectionInfo.GetUniqID()
                                                        && g.stringRecordId == curRequest.stringRecordId);
                    // Если найден, то ответ из кэша
                    _Answers.Add(curRequest.ID, _RequestCache[finedRequestData]);
                    answerFound = true;
                }
                catch
                { }
            if (!answerFound)
            {
                _nClnt.AsyncRequestBegin(1, curRequest.connectionInfo, curRequest.stringRecordId, SyncRequestType.srtAuto);
                _currentID = curRequest.ID;
                _currentRequest = curRequest;
                _Answers.Add(_currentID, null);
            }
        }

        /// <summary>
        /// Завершает текущий запрос
        /// </summary>
        /// <param name="bWaitIfPending">true - ждет выполнение</param>
        private void EndCurrentRequest(bool bWaitIfPending = false)
        {
            // Текущий запрос не запущен
            if (_currentID == -1)
                return;
            if (_nClnt == null)
                return;

            PathRecordAnswerPacket pathRecordAnswerPacket = null;
            byte[] data = null;
            AsyncRequestResult requestResult = AsyncRequestResult.critical_error;

            // Without bWaitIfPending, a pending result returns at once and leaves the request in
            // flight for the next poll. With it, the loop checks again every 100 ms until the
            // client reports anything other than pending.
            while ((_nClnt != null) && (requestResult = _nClnt.AsyncRequestEnd(out data, false)) == AsyncRequestResult.pending)
            {
                if (bWaitIfPending)
                {
                    Thread.Sleep(100);
                }
                else
                {
                    return;
                }
            }

            string sdata = nmDataConvert.StringFromByteArray(data, nmFileEncoding.UTF8);
            // Если фатальная ошибка или нет данных, то ожидание ошибки
            if (requestResult == AsyncRequestResult.critical_error || string.IsNullOrEmpty(sdata))
                _nClnt?.WaitError();
                   
            // Only a done result with non-empty data and error code 0 counts as success; it is
            // cached under the ID-free key, so later requests for the same record are served from
            // _RequestCache.
            if (!string.IsNullOrEmpty(sdata) && _nClnt.LastErrorInfo.ErrCode == 0 && requestResult == AsyncRequestResult.done)
            {
                pathRecordAnswerPacket = new PathRecordAnswerPacket(sdata, nmUDPErrors.ERROR_OK);
                _RequestCache.Add(_currentRequest.GetNoIDCopy(), pathRecordAnswerPacket);
            }

            var errCode = _nClnt.LastErrorInfo;
            if (pathRecordAnswerPacket == null)
            {
                // With no error code, the stored answer carries empty data and is not put in
                // the error list.
                if (errCode.ErrCode != 0)
                {
                    pathRecordAnswerPacket = new PathRecordAnswerPacket(
                    nmLibErrCodesHelper.getNetwLibErrMsgByCodes(null, (nmNetworkLibErrCodes)errCode.ErrCode, errCode.ErrStr),
                            errCode.ErrCode);
                }
                else
                    pathRecordAnswerPacket = new PathRecordAnswerPacket(string.Empty, nmUDPErrors.ERROR_OK);
                // Only failures with a non-zero code enter the error list, so a repeat of the same
                // record gets the same error without a new network request.
                if (errCode.ErrCode != 0 && !_ErrorRequest.ContainsKey(_currentRequest))
                    _ErrorRequest.Add(_currentRequest, pathRecordAnswerPacket);
            }
            // Replaces the null placeholder, which makes the answer visible to
            // tcpRecordRequestEnd, and then marks the client idle for StartRequest.
            _Answers[_currentID] = pathRecordAnswerPacket;
            
            _currentID = -1;
        }

        /// <summary>
        /// Blocks until the in-flight request finishes, then drops queued requests, unread answers,
        /// cached results and remembered errors.
        /// </summary>
        public void StopRequestsAndClearAllData()
        {
            lock (this)
            {
                if (_currentID != -1)
                    EndCurrentRequest(true);
                _Answers.Clear();
                _Request.Clear();
                _ErrorRequest.Clear();
                _RequestCache.Clear();
            }
        }

        /// <summary>
        /// Non-blocking poll. It returns pending while the ID is still queued or its answer is
        /// still null. It returns done with the answer and removes it, so each ID can be collected
        /// once. It returns wait_begin for an ID that is neither queued nor answered, such as one
        /// already collected. RequestID -1 selects the last key in _Answers.
        /// </summary>
        public AsyncRequestResult tcpRecordRequestEnd(long RequestID, out PathRecordAnswerPacket retVal)
        {
            lock (this)
            {
                retVal = null;
                // Завершение текущего запроса
                if (_currentID != -1)
                    EndCurrentRequest();

                // Начало следующего запроса
                if ((_currentID == -1) && (_Request.Count > 0))
                    StartRequest();

                // Проверка, ожидает ли запрос отправки
                bool requestIsNotSend = false;
                try
                {
                    // Запрос с указанным ID еще в очереди, не отправлен
                    var r = _Request.First(curRequest => curRequest.ID == RequestID);
                    requestIsNotSend = true;
                }
                catch
                { }

                // Для ID -1 берется последний ответ
                if (RequestID == -1 && _Answers.Keys.Count > 0)
                    RequestID = _Answers.Keys.Last();

                // Если был выдан ID, но нет ни соответствующего запроса, ни соответствующего ответа
                bool requestIDExists = false;
                requestIDExists = _Answers.ContainsKey(RequestID);
                if (requestIsNotSend && (!requestIDExists))
                    return AsyncRequestResult.pending;

                // Ответом является найденый ответ для указанного ID
                if ((!requestIsNotSend) && requestIDExists)
                {
                    if (_Answers[RequestID] == null)
                        return AsyncRequestResult.pending; // если null, то ответ еще не пришел
                    retVal = _Answers[RequestID];
                    _Answers.Remove(RequestID);
                    return AsyncRequestResult.done;
                }
                return AsyncRequestResult.wait_begin;  // RequestID - не посланный ID запроса
            }
        }
    }
}
