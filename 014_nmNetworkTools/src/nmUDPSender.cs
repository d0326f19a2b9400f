/*
 * Sends an agent packet over UDP, serialized with PackData and encoded as ASCII, either as a
 * broadcast or to one host. Both methods report any exception as false.
 */
#define LOG
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using iosoLog;
using nmShared;

namespace nmNetworkTools
{
   public class nmUDPSender
   {
      /// <summary>
      /// Sends one broadcast per local IPv4 address, each from a client bound to that address so it
      /// leaves through that interface. It then sends once to the loopback address so listeners on
      /// this machine receive the packet too.
      /// </summary>
      public static bool BroadcastSend(int iPort, IUDPAgentOutgoingPacket packet)
      {
         try
         {
            byte[] bytesCommand = Encoding.ASCII.GetBytes(packet.PackData());

            IPEndPoint broadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, iPort);
            foreach (IPAddress cur_address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
               if (cur_address.AddressFamily == AddressFamily.InterNetwork)
               {
                  UdpClient broadcastUdpClient = new UdpClient(new IPEndPoint(cur_address, 0));
                  broadcastUdpClient.Send(bytesCommand, bytesCommand.Length, broadcastEndPoint);
                  broadcastUdpClient.Close();
               }
            }
            UdpClient loOpUdpClient = new UdpClient();
            broadcastEndPoint = new IPEndPoint(IPAddress.Loopback, iPort);
            loOpUdpClient.Send(bytesCommand, bytesCommand.Length, broadcastEndPoint);
            loOpUdpClient.Close();
         }
         catch
         {
            return false;
         }
         return true;
      }
      /// <summary>
      /// A literal IP address is used directly; otherwise the name is resolved and its first IPv4
      /// address is taken, and a failed lookup returns false.
      /// </summary>
      public static bool AdressSend(String sHostNameOrIP, int iPort, IUDPAgentOutgoingPacket packet)
      {
         try
         {
            UdpClient packetSender = new UdpClient();
            IPAddress ipAdress = null;
            if (!IPAddress.TryParse(sHostNameOrIP, out ipAdress))
            {

               try
               {
                  ipAdress = Dns.GetHostEntry(sHostNameOrIP).AddressList.FirstOrDefault(address => address.AddressFamily == AddressFamily.InterNetwork);
               }
               catch
               {
                  return false;
               }
            }

            byte[] bytesCommand = Encoding.ASCII.GetBytes(packet.PackData());
            IPEndPoint broadcastEndPoint = new IPEndPoint(ipAdress, iPort);
            packetSender.Send(bytesCommand, bytesCommand.Length, broadcastEndPoint);
            packetSender.Close();
         }
         catch
         {
            return false;
         }
         return true;
      }

   }
}
