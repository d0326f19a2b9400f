// Part of nmSharedConst: shared constants read across the tree; members are the ones that callers use.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace nmSharedConst
{
    public static class nmLocalClientNetMachineInfo
    {
        public const int ciLocalMachinePort = 3426;

        /// <summary>
        /// The names and addresses by which this machine is reached: "localhost", the loopback
        /// addresses, the host name and every address of the host (IPv6 ones only if asked).
        /// </summary>
        public static List<string> GetLocalHostsAndAllLocalIP(bool includeIPv6)
        {
            var result = new List<string> { "localhost", nmLocalServerNetMachineInfo.csLocalMachineIP };
            if (includeIPv6)
                result.Add(IPAddress.IPv6Loopback.ToString());
            string host = Dns.GetHostName();
            result.Add(host);
            try
            {
                foreach (IPAddress ip in Dns.GetHostAddresses(host))
                    if (ip.AddressFamily == AddressFamily.InterNetwork || includeIPv6)
                        result.Add(ip.ToString());
            }
            catch (SocketException)
            {
            }
            return result;
        }
    }
}
