/*
 * Wraps a UdpClient listening on all interfaces. CreateReciver binds a port, WaitDataPacket polls
 * until a datagram is available, and GetData reads one datagram as UTF-8 text together with its
 * sender address. Port holds the port that was actually bound.
 */
#define LOG
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using nmShared;

namespace nmNetworkTools
{
   public class nmUDPReciver
   {
      private int iUsedPort;
      private UdpClient _udpClient;
      public nmUDPReciver()
      {

      }
      public int Port
      {
         set
         {
            iUsedPort = value;
         }
         get
         {
            return iUsedPort;
         }
      }

      /// <summary>
      /// Any existing client is closed first. When binding fails with error code 10048, it returns
      /// false, or with bFindFreePortValue it tries the next port number (for example 5000, then
      /// 5001) until one binds.
      /// </summary>
      public bool CreateReciver(
            int iPort,
            bool bFindFreePortValue = true)
      {
         if (_udpClient != null)
            this.Close();
         int iCurPortNum = iPort;
         bool bRetryCreate = true;
         while (bRetryCreate)
         {
            try
            {
               IPEndPoint udpInputpoint = new IPEndPoint(IPAddress.Any, iCurPortNum);
               this._udpClient = new UdpClient(udpInputpoint);
            }
            catch (SocketException e)
            {
               if (e.ErrorCode == 10048)
               {
                  if (!bFindFreePortValue)
                     return false;
                  iCurPortNum++;
                  continue;
               }
               else
                  iCurPortNum = -1;
            }
            bRetryCreate = false;
         }
         this.iUsedPort = iCurPortNum;
         return true;

      }
      public int GetDataPacketAvailableCount()
      {
         return this._udpClient.Available;
      }
      public bool WaitDataPacket(int iWaitTimeout = 3000)
      {
         // Checks every 50 ms; the default 3000 ms gives 61 checks, so it can take about 3 s
         // before returning false.
         for (int i = 0; i <= iWaitTimeout; i += 50)
         {
            if (GetDataPacketAvailableCount() > 0)
               return true;
            nmThreadHlpr.WaitMSec(50);
         }
         return false;
      }
      public string GetData(out String sRemoteIPAddress)
      {
         IPEndPoint udpInputpoint = new IPEndPoint(IPAddress.Any, 0);
         // Blocks until a datagram arrives.
         byte[] bData = this._udpClient.Receive(ref udpInputpoint);
         sRemoteIPAddress = udpInputpoint.Address.ToString();
         return Encoding.UTF8.GetString(bData);

      }
      public void Close()
      {
         if (this._udpClient == null)
            return;
         this._udpClient.Close();
      }
      /// <summary>
      /// True only when a client exists and its socket is bound.
      /// </summary>
      public bool IsCreated()
      {
         if (this._udpClient == null)
            return false;
         if (this._udpClient.Client == null)
            return false;
         if (this._udpClient.Client.IsBound)
            return true;
         return false;
      }
   }
}
