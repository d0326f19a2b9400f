using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SigmaTcp;

namespace CalraLio
{
    /// <summary>
    /// The server side of the data exchange with the licence server's window (SIGMAlicServer): listens on the
    /// DataExchangeManager port of this machine and runs one TcpClientManager a connected window, keyed with
    /// "SIGMA_KEY" as the window's LicServerClient is.
    /// </summary>
    public class DataExchangeServer
    {
        public static readonly byte[] Key = Encoding.UTF8.GetBytes("SIGMA_KEY");

        private TcpListener _listener;
        private TcpClientManager.PacketObjectHandlerDelegate _handler;

        public List<TcpClientManager> ClientManagerList = new List<TcpClientManager>();

        public bool Started { get { return _listener != null; } }

        public bool Start(int port, TcpClientManager.PacketObjectHandlerDelegate handler)
        {
            if (Started) return true;
            try
            {
                _handler = handler;
                _listener = new TcpListener(IPAddress.Loopback, port);
                _listener.Start();
            }
            catch (Exception ex)
            {
                _listener = null;
                LicServer.WriteDebugLog(string.Format("ERROR! Data Exchange Server cannot listen on port {0}: {1}", port, ex.Message));
                return false;
            }
            TcpListener listener = _listener;
            new Thread(() => AcceptLoop(listener)) { IsBackground = true, Name = "DataExchangeServer: " + port }.Start();
            LicServer.WriteDebugLog(string.Format("Data Exchange Server started (port: {0}).", port));
            return true;
        }

        private void AcceptLoop(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    TcpClientManager manager = new TcpClientManager();
                    manager.Stopped += (object sender) => { lock (ClientManagerList) ClientManagerList.Remove(manager); };
                    lock (ClientManagerList) ClientManagerList.Add(manager);
                    LicServer.WriteDebugLog("Data Exchange Server: client connected " + client.Client.RemoteEndPoint);
                    manager.Run2(client, Key, _handler);
                }
            }
            catch (Exception ex)
            {
                if (_listener == listener)
                    LicServer.WriteDebugLog("ERROR! Data Exchange Server: " + ex.Message);
            }
        }

        /// <summary>Sends the packet (an event, no answer awaited) to every connected window.</summary>
        public void Send(TcpClientManager.PacketObject packet)
        {
            foreach (TcpClientManager manager in Managers())
            {
                try
                {
                    if (manager.Connected) manager.SendPacket(packet);
                }
                catch (Exception ex)
                {
                    LicServer.WriteDebugLog("ERROR! Data Exchange Server send: " + ex.Message);
                }
            }
        }

        public void Remove(TcpClientManager manager)
        {
            lock (ClientManagerList) ClientManagerList.Remove(manager);
            manager.Stop();
        }

        /// <summary>Tells the windows that the server goes and closes their connections.</summary>
        public void Stop()
        {
            TcpListener listener = _listener;
            _listener = null;
            if (listener != null) listener.Stop();

            Send(new TcpClientManager.PacketObject((int)EventIds.Disconnected, null));
            foreach (TcpClientManager manager in Managers())
                manager.Stop();
            LicServer.WriteDebugLog("Data Exchange Server stopped.");
        }

        private List<TcpClientManager> Managers()
        {
            lock (ClientManagerList) return new List<TcpClientManager>(ClientManagerList);
        }
    }
}
