/*
 * Parses received datagram strings and builds packet objects for both directions. A packet is a
 * header line, optionally followed by a body after '\n'; the header is a type number, optionally
 * followed by '|' and a second number. Each Create...Answer method checks the type with
 * GetPacketType, then splits off the body with GetPacketParts, and returns null if either step
 * rejects the data. The request creators only wrap their arguments.
 */
using System;

namespace nmNetworkTools
{
    /// <summary>
    /// Packet (In/Out) factry is managing asimilation of outgoing /incoming packets
    /// and encapsulate incoming packet to intelligent IUDPAgentInputPacket object.
    /// </summary>
    public class IUDPAgentPacketFactory
    {
        /// <summary>
        /// Returns ptEmpty for null or empty input and ptUnknown for a missing or non-numeric
        /// header. The second header field becomes iErrCode only when the header has exactly two
        /// fields; e.g. "5|100\n..." gives type 5 and code 100, while "3\n..." gives type 3 and
        /// code ERROR_OK. In request packets that field is the write-back port, so the code means
        /// something only for answers.
        /// </summary>
        public static int GetPacketType(string sPacketData, out int iErrCode)
        {
            iErrCode = nmUDPErrors.ERROR_OK;
            if (string.IsNullOrEmpty(sPacketData))
                return nmUDPPacketType.ptEmpty;
            var splitedPacket = sPacketData.Split('\n');
            if (splitedPacket == null || splitedPacket.Length < 1 || string.IsNullOrEmpty(splitedPacket[0]))
            {
                return nmUDPPacketType.ptUnknown;
            }
            var sHeader = splitedPacket[0];
            splitedPacket = sHeader.Split('|');
            if (splitedPacket == null || splitedPacket.Length < 1 || string.IsNullOrEmpty(splitedPacket[0]))
                return nmUDPPacketType.ptUnknown;
            try
            {
                if (splitedPacket.Length == 2)
                    iErrCode = Convert.ToInt32(splitedPacket[1]);
                return Convert.ToInt32(splitedPacket[0]);
            }
            catch (Exception)
            {
                return nmUDPPacketType.ptUnknown;
            }
        }

        /// <summary>
        /// Fails when there is no body line. An XML body keeps everything after the header and its
        /// newline, so multi-line XML stays whole; any other body is only the second line, e.g.
        /// "3|0\nA\nB" yields "A".
        /// </summary>
        private static bool GetPacketParts(string sPacketData, out string sPacketHeader, out string sPacketBody)
        {
            sPacketHeader = "";
            sPacketBody = "";
            string[] splitedPacket = sPacketData.Split('\n');
            if (splitedPacket == null || splitedPacket.Length < 2)
            {
                return false;
            }
            sPacketHeader = splitedPacket[0];
            if (splitedPacket[1].StartsWith("<?xml"))// package with node path record data
            {
                sPacketBody = sPacketData.Substring(sPacketHeader.Length + 1);
            }
            else // agent ping ( +idx|value )
            {
                sPacketBody = splitedPacket[1];
            }
            return true;
        }

        public static AgentPingPacket CreateAgentPingPacket(int iWriteBackPort)
        {
            return new AgentPingPacket(iWriteBackPort);
        }

        public static AgentPingAnswerPacket CreateAgentPingAnswerPacket(string sPacketData)
        {
            int iErrCode;
            if (GetPacketType(sPacketData, out iErrCode) != nmUDPPacketType.ptAgentPingBroadcastAnswer)
                return null;
            if (!GetPacketParts(sPacketData, out string sPacketHeader, out string sPacketBody))
                return null;
            return new AgentPingAnswerPacket(sPacketBody, iErrCode);
        }

        public static PathRecordRequestPacket CreateAgentPathRecordRequestPacket(int iWriteBackPort, Guid uid)
        {
            return new PathRecordRequestPacket(iWriteBackPort, uid);
        }

        /// <summary>
        /// Creates PathRecordAnswerPacket for string packet 
        /// </summary>
        public static PathRecordAnswerPacket CreatePathRecordAnswerPacket(string sPacketData)
        {
            int iErrCode;
            if (GetPacketType(sPacketData, out iErrCode) != nmUDPPacketType.ptPathRecordAnswer)
                return null;
            if (!GetPacketParts(sPacketData, out string _sPacketHeader, out string _sPacketBody))
                return null;

            return new PathRecordAnswerPacket(_sPacketBody, iErrCode);
        }

        public static AgentSSLStatePacket CreateAgentSSLStateRequestPacket(int iWriteBackPort)
        {
            return new AgentSSLStatePacket(iWriteBackPort);
        }

        /// <summary>
        /// Creates AgentSSLStateAnswerPacket for string packet 
        /// </summary>
        public static AgentSSLStateAnswerPacket CreateAgentSSLStateAnswerPacket(string sPacketData)
        {
            int iErrCode;
            if (GetPacketType(sPacketData, out iErrCode) != nmUDPPacketType.ptAgentSSLStateAnswer)
                return null;
            if (!GetPacketParts(sPacketData, out string _sPacketHeader, out string _sPacketBody))
                return null;

            return new AgentSSLStateAnswerPacket(_sPacketBody, iErrCode);
        }
    }
}
