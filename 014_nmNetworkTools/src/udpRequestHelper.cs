using System;

namespace nmNetworkTools
{
    /// <summary>
    /// Класс для реализации запросов по протоколуи UDP-сигнализации от Агента.
    /// </summary>
    public class udpRequestHelper
    {
        /// <summary>
        /// Создаёт <see cref="nmUDPReciver"/> для ответов.
        /// </summary>
        /// <param name="iReciverStartPort">Порт для приема.</param>
        /// <returns><see cref="nmUDPReciver"/> объект.</returns>
        static private nmUDPReciver CreateReciver(int iReciverStartPort = 20023)
        {
            new nmUDPReciver ();
            nmUDPReciver ret = new nmUDPReciver ();
            // The receiver is bound starting from the given port. The port it actually got
            // (receiver.Port) goes into the outgoing packet so the agent knows where to reply.
            ret.CreateReciver (iReciverStartPort, true);

            return ret;
        }

        /// <summary>
        /// Отправляет запрос по заранее оговоренному протоколу агенту.
        /// </summary>
        /// <param name="sHostNameOrIP">Имя хоста или IP-Адрес хоста.</param>
        /// <param name="iPort">Порт на который отсылается запрос агенту.</param>
        /// <param name="packet">Объект реализующий интерфейс исходящих пакетов.</param>
        /// <param name="reciver">Объект получения данных. Должен быть заранее инициализирован и подключен к нужному порту.</param>
        /// <param name="iWaitTimeout">Таймаут ожидания ответа.</param>
        /// <returns>Возвращает полученные данные соотвествующего ответу протокола агента.</returns>
        static private string SendRequestAndWaitAnswer(string sHostNameOrIP, int iPort, IUDPAgentOutgoingPacket packet, nmUDPReciver reciver, int iWaitTimeout = 500)
        {
            // An empty string stands for both a send failure and a timeout. Callers turn it into a
            // timeout error packet.
            if (!nmUDPSender.AdressSend (sHostNameOrIP, iPort, packet))
            {
                reciver.Close();
                return string.Empty;
            }

            if (!reciver.WaitDataPacket (iWaitTimeout))
            {
                reciver.Close();
                return string.Empty;
            }

            string sSenderIP;
            string sRet;
            // The sender's address is dropped, so a reply is taken from whichever host sent the
            // first packet.
            sRet = reciver.GetData (out sSenderIP);
            reciver.Close();
            return sRet;
        }

        /// <summary>
        /// Возвращает реакорд пути полученный от агента по его UID.
        /// </summary>
        /// <param name="recordGuid">UID рекорда.</param>
        /// <param name="connectionInfo">Информация по требуемому соединению.</param>
        /// <param name="iPort">Порт на который отсылается запрос агенту.</param>
        /// <param name="iReciverStartPort">Стартовый порт отсчета для поиска свободного порта <see cref="nmUDPReciver"/> соединения с агентом.</param>
        /// <param name="iWaitTimeout">Таймаут ожидания ответа.</param>
        /// <returns>Возвращает <see cref="PathRecordAnswerPacket"/> экземпляр описывающий полученные данные соотвествующего ответа протокола агента.</returns>
        static public PathRecordAnswerPacket RecordRequest(Guid recordGuid, nmShared.IConnectionInfo connectionInfo, int iPort = 20022, int iReciverStartPort = 20023, int iWaitTimeout = 500)
        {
            // Only network mode is queried. Any other mode gets a timeout-coded error packet and
            // nothing is sent.
            if(connectionInfo.ConnectionMode != nmShared.IosoConnectionModes.lornetroNetwork)
            {
                return new PathRecordAnswerPacket ("record request error", nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT);
            }

            // Network mode is assumed to mean a lornetroTCPConnectionInfo. Any other type here
            // throws InvalidCastException.
            nmShared.lornetroTCPConnectionInfo lornetroIPConnectionInfo = (nmShared.lornetroTCPConnectionInfo)connectionInfo;

            return RecordRequest (recordGuid, lornetroIPConnectionInfo.IP, iPort, iReciverStartPort, iWaitTimeout);
        }

        /// <summary>
        /// Возвращает реакорд пути полученный от агента по его UID.
        /// </summary>
        /// <param name="recordGuid">UID рекорда.</param>
        /// <param name="sHostNameOrIP">Имя хоста или IP-Адрес хоста.</param>
        /// <param name="iPort">Порт на который отсылается запрос агенту.</param>
        /// <param name="iReciverStartPort">Стартовый порт отсчета для поиска свободного порта <see cref="nmUDPReciver"/> соединения с агентом.</param>
        /// <param name="iWaitTimeout">Таймаут ожидания ответа.</param>
        /// <returns>Возвращает <see cref="PathRecordAnswerPacket"/> экземпляр описывающий полученные данные соотвествующего ответа протокола агента.</returns>
        static public PathRecordAnswerPacket RecordRequest(Guid recordGuid, string sHostNameOrIP, int iPort = 20022, int iReciverStartPort = 20023, int iWaitTimeout = 500)
        {
            // Each request gets its own receiver.
            nmUDPReciver receiver = CreateReciver(iReciverStartPort);

            /* Пакет запроса для агента */
            PathRecordRequestPacket outPacket = new PathRecordRequestPacket(receiver.Port, recordGuid);
            string rs = SendRequestAndWaitAnswer(sHostNameOrIP, iPort, outPacket, receiver, iWaitTimeout);
            // An empty reply is reported the same way as a timeout, with ERROR_UDP_ANSWER_TIMEOUT.
            if (string.IsNullOrEmpty(rs))
            {
                return new PathRecordAnswerPacket("record request error", nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT);
            }

            return IUDPAgentPacketFactory.CreatePathRecordAnswerPacket(rs);
        }

        /// <summary>
        /// Возвращает результат ping-запроса полученный от агента.
        /// </summary>
        /// <param name="sHostNameOrIP">Имя хоста или IP-Адрес хоста.</param>
        /// <param name="iPort">Порт на который отсылается запрос агенту.</param>
        /// <param name="iReciverStartPort">Стартовый порт отсчета для поиска свободного порта <see cref="nmUDPReciver"/> соединения с агентом.</param>
        /// <param name="iWaitTimeout">Таймаут ожидания ответа.</param>
        /// <returns>Возвращает <see cref="AgentPingAnswerPacket"/> экземпляр описывающий полученные данные соотвествующего ответа протокола агента.</returns>
        static public AgentPingAnswerPacket PingRequest(string sHostNameOrIP, int iPort = 20022, int iReciverStartPort = 20023, int iWaitTimeout = 3000)
        {
            nmUDPReciver receiver = CreateReciver(iReciverStartPort);

            /* Пакет запроса для агента */
            AgentPingPacket outPacket = new AgentPingPacket(receiver.Port);
            // Ping waits 3000 ms by default, against 500 ms for record requests.
            string rs = SendRequestAndWaitAnswer(sHostNameOrIP, iPort, outPacket, receiver, iWaitTimeout);
            if (string.IsNullOrEmpty(rs))
            {
                return new AgentPingAnswerPacket("ping error", nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT);
            }

            return IUDPAgentPacketFactory.CreateAgentPingAnswerPacket (rs);
        }

        /// <summary>
        /// Возвращает результат запроса состояния установки SSL.
        /// </summary>
        /// <param name="sHostNameOrIP">Имя хоста или IP-Адрес хоста.</param>
        /// <param name="iPort">Порт на который отсылается запрос агенту.</param>
        /// <param name="iReciverStartPort">Стартовый порт отсчета для поиска свободного порта <see cref="nmUDPReciver"/> соединения с агентом.</param>
        /// <param name="iWaitTimeout">Таймаут ожидания ответа.</param>
        /// <returns><see cref="AnswerPacketBase"/> экземпляр с соотвествующим ответом.</returns>
        static public AgentSSLStateAnswerPacket SSLStateRequest(string sHostNameOrIP, int iPort = 20022, int iReciverStartPort = 20023, int iWaitTimeout = 3000)
        {
            nmUDPReciver receiver = CreateReciver(iReciverStartPort);

            /* Пакет запроса для агента */
            AgentSSLStatePacket outPacket = new AgentSSLStatePacket(receiver.Port);
            string rs = SendRequestAndWaitAnswer(sHostNameOrIP, iPort, outPacket, receiver, iWaitTimeout);
            // As with the other requests, no answer is mapped to a timeout-coded error packet of
            // the matching type.
            if (string.IsNullOrEmpty(rs))
            {
                return new AgentSSLStateAnswerPacket("SSL Status Request Error", nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT);
            }

            return IUDPAgentPacketFactory.CreateAgentSSLStateAnswerPacket (rs);
        }

        #region Async

        /// <summary>
        /// This signature must match PingRequest exactly so the method can be bound and run through
        /// BeginInvoke and EndInvoke.
        /// </summary>
        public delegate AgentPingAnswerPacket PingRequestDelegate(string sHostNameOrIP, int iPort = 20022, int iReciverStartPort = 20023, int iWaitTimeout = 3000);

        static public udpRequestAsyncResult PingRequestBegin(string sHostNameOrIP, int iPort = 20022, int iReciverStartPort = 20023, int iWaitTimeout = 3000)
        {
            udpRequestHelper.PingRequestDelegate dlgPingRequest = udpRequestHelper.PingRequest;

            // PingRequest runs on a thread-pool thread with no callback. The caller polls
            // IsCompleted or blocks in PingRequestEnd.
            IAsyncResult arPingRequest = dlgPingRequest.BeginInvoke(sHostNameOrIP, iPort, iReciverStartPort, iWaitTimeout, null, null);

            return new udpRequestAsyncResult (arPingRequest, dlgPingRequest);
        }

        static public AgentPingAnswerPacket PingRequestEnd(udpRequestAsyncResult acyncResult)
        {
            return acyncResult.PingRequestEnd ();
        }

        #endregion
    }

    /// <summary>
    /// Класс представляющий собой результат возвращаемый каким-либо из UDP-запросов <see cref="udpRequestHelper"/>.
    /// </summary>
    public class udpRequestAsyncResult
    {
        /// <summary>
        /// EndInvoke must be called on the same delegate that started the call, so both the
        /// delegate and the IAsyncResult are kept here.
        /// </summary>
        private IAsyncResult _arResult;

        private bool _bEndInvoked;
        private udpRequestHelper.PingRequestDelegate _currentDlgt;

        public bool IsEndInvokeCalled { get { return _bEndInvoked; } set { _bEndInvoked = value; } }
        public udpRequestHelper.PingRequestDelegate CurrentDlgt { get { return _currentDlgt; } }

        public udpRequestAsyncResult (IAsyncResult arResult, udpRequestHelper.PingRequestDelegate currentDlgt)
        {
            _arResult = arResult;
            _currentDlgt = currentDlgt;
        }

        public bool IsCompleted
        {
            get
            {
                return _arResult.IsCompleted;
            }
        }

        public AgentPingAnswerPacket PingRequestEnd()
        {
            try
            {
                // EndInvoke blocks until the ping finishes and rethrows any exception PingRequest
                // raised.
                return _currentDlgt.EndInvoke (_arResult);
            }
            finally
            {
                // Set in finally, so the flag is true even when EndInvoke threw.
                _bEndInvoked = true;
            }
        }
    }
}
