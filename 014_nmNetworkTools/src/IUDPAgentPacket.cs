/*
 * Sends and receives the agent's text datagrams over UDP. Outgoing packets build a string in
 * PackData whose header is a numeric type from nmUDPPacketType, then '|', then the write-back port
 * the agent should answer to. nmUDPSender encodes that string as ASCII and sends it either to one
 * host or as a broadcast plus a loopback copy. nmUDPReciver binds a local port, polls until a
 * datagram is queued, then reads it as UTF-8 along with the sender's address. The answer classes
 * wrap a received body with the error code parsed from its header, and treat any code other than
 * ERROR_OK as an error.
 */
using System;
using System.Linq;
using nmShared;

namespace nmNetworkTools
{
    /// <summary>
    /// Numeric packet types written as the first header field; each request is paired with the next
    /// value as its answer, e.g. 2 and 3 for the agent ping.
    /// </summary>
    public class nmUDPPacketType
    {
        public const int ptEmpty = 0;
        public const int ptUnknown = 1;
        public const int ptAgentPingBroadcastRequest = 2;
        public const int ptAgentPingBroadcastAnswer = 3;
        public const int ptPathRecordRequest = 4;
        public const int ptPathRecordAnswer = 5;
        public const int ptByParentPathRecordsRequest = 6;
        public const int ptByParentPathRecordsAnswer = 7;
        public const int ptRemoteControlGUIUnloadRequest = 201;
        public const int ptAgentSSLStateRequest = 8;
        public const int ptAgentSSLStateAnswer = 9;
    }

    /// <summary>
    /// Codes carried in the second header field of answer packets; ERROR_OK is the only value
    /// AnswerPacketBase treats as success.
    /// </summary>
    public class nmUDPErrors
    {
        public static int ERROR_OK = 0;
        public static int ERROR_PATH_RECORD_NOT_FOUND = 100;
        public static int ERROR_UDP_ANSWER_TIMEOUT = 1000;
    }

    public class nmUDPReciver
    {
        private System.Net.Sockets.UdpClient _udpClient = null;
        /// <summary>
        /// Port bound by the last CreateReciver call; it can differ from the requested one when a
        /// free port was searched for.
        /// </summary>
        private int iUsedPort = 0;

        public int Port
        {
            get
            {
                return iUsedPort;
            }
            set
            {
                iUsedPort = value;
            }
        }

        /// <summary>
        /// Create 3RDParty UDP server
        /// </summary>
        /// <param name="iPort">Port value to listen</param>
        public bool CreateReciver(int iPort, bool bFindFreePortValue = true)
        {
            // An existing client is closed before a new bind is attempted.
            if (_udpClient != null)
                Close();

            // Binding starts at the requested port and, while bFindFreePortValue is set, moves up
            // one port for each one reported as in use; e.g. with 5000 and 5001 taken, a request
            // for 5000 ends bound to 5002.
            int iPortSet = iPort;
            bool repeatBind = true;

            while (repeatBind)
            {
                try
                {
                    System.Net.IPEndPoint localEP = new System.Net.IPEndPoint(System.Net.IPAddress.Any, iPortSet);
                    _udpClient = new System.Net.Sockets.UdpClient(localEP);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    if (ex.ErrorCode == (int)System.Net.Sockets.SocketError.AddressAlreadyInUse)
                    {
                        // Without port searching, a busy port returns false at once without
                        // binding a new client.
                        if (!bFindFreePortValue)
                            return false;
                        iPortSet++;
                        continue;
                    }
                    iPortSet = -1;
                }
                repeatBind = false;
            }
            iUsedPort = iPortSet; // запоминаем использованый порт
            return true;
        }

        public int GetDataPacketAvailableCount()
        {
            // Needs a prior successful CreateReciver, since _udpClient is null until then.
            return _udpClient.Available;
        }

        public bool WaitDataPacket(int iWaitTimeout = 3000)
        {
            // Polls every 50 ms instead of blocking: with the default 3000 ms, i runs 0, 50, ...,
            // 3000, giving 61 checks before false is returned.
            for (int i = 0; i <= iWaitTimeout; i += 50)
            {
                if (GetDataPacketAvailableCount() > 0)
                {
                    return true;
                }
                nmThreadHlpr.WaitMSec(50, true);
            }
            return false;
        }


        /// <summary>
        /// Get incoming data from network and retrun it as UTF8 string
        /// </summary>
        public string GetData(out string sRemoteIPAddress)
        {
            // Receive blocks until a datagram arrives, so a prior WaitDataPacket success bounds
            // the wait; the endpoint passed by reference is replaced with the sender's address.
            System.Net.IPEndPoint recivedEP = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            byte[] buffer = _udpClient.Receive(ref recivedEP);

            sRemoteIPAddress = recivedEP.Address.ToString();

            // The senders here encode with ASCII, which decodes unchanged as UTF-8.
            return System.Text.Encoding.UTF8.GetString(buffer);
        }

        public void Close()
        {
            if (_udpClient == null)
                return;
            _udpClient.Close();
        }

        public bool IsCreated()
        {
            if (_udpClient == null)
                return false;
            // True only when a client exists, its underlying Socket is present and that socket is
            // bound.
            if (_udpClient.Client == null)
                return false;
            return _udpClient.Client.IsBound;
        }

    }

    public class nmUDPSender
    {
        public static bool BroadcastSend(int iPort, IUDPAgentOutgoingPacket packet)
        {
            try
            {
                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(packet.PackData());

                System.Net.IPEndPoint remoteEP = new System.Net.IPEndPoint(System.Net.IPAddress.Broadcast, iPort);
                
                var hostEntryAddressList = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList;
                foreach (System.Net.IPAddress address in hostEntryAddressList)
                {
                    // IPv6 addresses are skipped because the broadcast endpoint is IPv4.
                    if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        System.Net.Sockets.UdpClient udpClient =
                            new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(address, 0));
                        udpClient.Send(buffer, buffer.Length, remoteEP);
                        udpClient.Close();
                    }
                }

                // Отправка локального запроса
                System.Net.Sockets.UdpClient sendUdp = new System.Net.Sockets.UdpClient();
                remoteEP = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, iPort);
                sendUdp.Send(buffer, buffer.Length, remoteEP);
                sendUdp.Close();

            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Have basic UDP packet data in UTF8 encoded string packet.PackData()
        /// </summary>
        /// <param name="sHostNameOrIP">Remote host name or IP address</param>
        /// <param name="iPort">Remote host UDP server port</param>
        /// <param name="packet">Classes IUDPAgentOutgoingPacket is encoder and define GetPacketData() to send protocol relevant data.</param>
        public static bool AdressSend(string sHostNameOrIP, int iPort, IUDPAgentOutgoingPacket packet)
        {
            try
            {
                System.Net.Sockets.UdpClient udpClient = new System.Net.Sockets.UdpClient();

                // Try to search ipv4 address for given hostname
                System.Net.IPAddress ipAddress = null;
                // A literal IP is used as is; otherwise the name is resolved and its first IPv4
                // address taken. A failed lookup returns false. A name with no IPv4 address leaves
                // ipAddress null, the IPEndPoint constructor then throws, and the outer catch
                // turns that into false.
                if (!System.Net.IPAddress.TryParse(sHostNameOrIP, out System.Net.IPAddress output))
                {
                    try
                    {
                        var hostEntryAddressList = System.Net.Dns.GetHostEntry(sHostNameOrIP).AddressList;
                        ipAddress = hostEntryAddressList.FirstOrDefault(address => address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                    }
                    catch
                    { return false; }
                }
                else
                    ipAddress = output;

                byte[] buffer = System.Text.Encoding.ASCII.GetBytes(packet.PackData());
                System.Net.IPEndPoint remoteEP = new System.Net.IPEndPoint(ipAddress, iPort);
                udpClient.Send(buffer, buffer.Length, remoteEP);
                udpClient.Close();
            }
            catch
            {
                return false;
            }
            return true;
        }
        

    }

    /// <summary>
    /// Header-only ping request: for write-back port 5100, PackData yields "2|5100" with no body
    /// line.
    /// </summary>
    public class AgentPingPacket : IUDPAgentOutgoingPacket
    {
        private int _iWriteBackPort;
        public AgentPingPacket(int iWriteBackPort)
        {
            _iWriteBackPort = iWriteBackPort;
        }

        public string PackData()
        {
            string sRes = nmUDPPacketType.ptAgentPingBroadcastRequest.ToString() + "|" + _iWriteBackPort.ToString();
            return sRes;
        }
    }


    public class PathRecordRequestPacket : IUDPAgentOutgoingPacket
    {
        private int _iWriteBackPort;
        private Guid _pathGuid;
        public PathRecordRequestPacket(int iWriteBackPort, Guid pathGuid)
        {
            _iWriteBackPort = iWriteBackPort;
            _pathGuid = pathGuid;
        }

        public string PackData()
        {
            // Header plus one body line holding the GUID in its default 36-character hyphenated
            // form, e.g. "4|5100\n" followed by the GUID.
            string sRes = nmUDPPacketType.ptPathRecordRequest.ToString() + "|" + _iWriteBackPort.ToString() + "\n" + _pathGuid.ToString();
            return sRes;
        }
    }


    /// <summary>
    /// Same shape as the ping request but with type 8, e.g. "8|5100".
    /// </summary>
    public class AgentSSLStatePacket : IUDPAgentOutgoingPacket
    {
        private int _iWriteBackPort;
        public AgentSSLStatePacket(int iWriteBackPort)
        {
            _iWriteBackPort = iWriteBackPort;
        }

        public string PackData()
        {
            string sRes = nmUDPPacketType.ptAgentSSLStateRequest.ToString() + "|" + _iWriteBackPort.ToString();
            return sRes;
        }
    }

    /// <summary>
    /// Holds the error state of a received answer. On a non-zero code the body is kept as the error
    /// message; on ERROR_OK, ErrorMessage stays null.
    /// </summary>
    public class AnswerPacketBase : IUDPAgentIncomingPacket
    {
        private bool _bIsErrorPacket;
        private string _sErrorMessage;
        private int _iErrCode;

        public AnswerPacketBase(string sData, int iErrCode)
        {
            _bIsErrorPacket = !(iErrCode == nmUDPErrors.ERROR_OK);
            _iErrCode = iErrCode;
            if (nmUDPErrors.ERROR_OK != iErrCode)
                _sErrorMessage = sData;
        }

        public bool IsErrorPacket
        {
            get
            {
                return _bIsErrorPacket;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _sErrorMessage;
            }
        }

        public int ErrorCode
        {
            get
            {
                return _iErrCode;
            }
        }
    }

    /// <summary>
    /// The body is stored as Data whatever the error code, so on error Data and ErrorMessage hold
    /// the same text.
    /// </summary>
    public class AgentPingAnswerPacket : AnswerPacketBase
    {
        private string _sData;
        public AgentPingAnswerPacket(string sData, int iErrCode) : base(sData, iErrCode)
        {
            _sData = sData;
        }

        public string Data
        {
            get
            {
                return _sData;
            }
        }
    }

    public class AgentSSLStateAnswerPacket : AnswerPacketBase
    {
        private string _sData;
        public AgentSSLStateAnswerPacket(string sData, int iErrCode) : base(sData, iErrCode)
        {
            _sData = sData;
        }

        /// <summary>
        /// The body is parsed on each read: "0" gives false and any other integer, such as "1" or
        /// "-2", gives true. A non-numeric body, such as an error message, makes int.Parse throw,
        /// so IsErrorPacket should be checked first.
        /// </summary>
        public bool SslIsUsed
        {
            get
            {
                var slvl = int.Parse(_sData);
                if (slvl != 0)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
