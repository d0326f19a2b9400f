using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace TalsaTo
{
    public class TcpServer
    {
        private readonly SessionManager _sessionManager;
        private readonly int _port;
        private TcpListener _listener;
        private CancellationTokenSource _cts;
        private readonly System.Collections.Generic.HashSet<Guid> _processedPackets = new System.Collections.Generic.HashSet<Guid>();
        private readonly object _packetLock = new object();

        public TcpServer(SessionManager sessionManager, int port)
        {
            _sessionManager = sessionManager;
            _port = port;
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            _cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _listener = new TcpListener(IPAddress.Any, _port);
            _listener.Start();
            ConsoleExtensions.WriteLineTCP($"[TCP] Listening on port {_port}");

            while (!cancellationToken.IsCancellationRequested)
            {
                TcpClient client;
                try
                {
                    client = await _listener.AcceptTcpClientAsync();
                    ConsoleExtensions.WriteLineTCP($"[TCP] Client connected from {client.Client.RemoteEndPoint}");
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (InvalidOperationException)
                {
                    break; // сокет уже закрыт
                }
                _ = Task.Run(() => HandleClientAsync(client, cancellationToken));
            }
        }

        private async Task HandleClientAsync(TcpClient client, CancellationToken token)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                stream.ReadTimeout = 10000;   // 10 секунд на чтение
                stream.WriteTimeout = 10000;  // 10 секунд на отправку
                try
                {
                    while (!token.IsCancellationRequested && client.Connected)
                    {
                        NetworkPacket packet = null;
                        try
                        {
                            packet = await ReadPacketAsync(stream, token);
                        }
                        catch (TimeoutException)
                        {
                            // Таймаут чтения – клиент не ответил вовремя, закрываем соединение
                            return;
                        }
                        catch (IOException)
                        {
                            // Соединение разорвано – выходим
                            return;
                        }
                        if (packet == null) break;

                        lock (_packetLock)
                        {
                            if (_processedPackets.Contains(packet.PacketId)) continue; // дубликат, пропускаем
                            // Очищаем старые ID, чтобы не копить память
                            if (_processedPackets.Count > 10000)
                                _processedPackets.Clear();
                            _processedPackets.Add(packet.PacketId);
                        }

                        if (!_sessionManager.TryGetSession(packet.SessionId.ToString(), out var session))
                        {
                            await SendErrorResponse(stream, packet.PacketId, "SessionNotFound");
                            return;
                        }

                        if (packet.Type == PacketType.UploadFile)
                        {
                            session.SaveFileFromProxy(packet.FileName, packet.Data, packet.IsNm);
                            await SendAck(stream, packet.PacketId, true);
                        }
                        else if (packet.Type == PacketType.Confirm)
                        {
                            session.ConfirmFileSent(packet.FileName);
                            await SendAck(stream, packet.PacketId, true);
                        }
                        else if (packet.Type == PacketType.Sync)
                        {
                            if (session.TryGetNextOutgoing(out OutgoingFile outFile))
                            {
                                var resp = new NetworkPacket
                                {
                                    SessionId = packet.SessionId,
                                    PacketId = Guid.NewGuid(),
                                    Type = PacketType.DownloadFile,
                                    IsNm = packet.IsNm,
                                    FileName = outFile.Name,
                                    Data = outFile.Data
                                };
                                await SendPacketAsync(stream, resp, token);
                            }
                            else
                            {
                                await SendAck(stream, packet.PacketId, false);
                            }
                        }
                        else
                        {
                            await SendErrorResponse(stream, packet.PacketId, "Unsupported packet type");
                        }
                    }
                    return;
                }
                catch (Exception ex)
                {
                    ConsoleExtensions.WriteLineTCP($"Client handler error: {ex.Message}");
                    return;
                }
            }
        }

        private async Task<NetworkPacket> ReadPacketAsync(NetworkStream stream, CancellationToken token)
        {
            byte[] lenBuf = new byte[4];
            int read = 0;
            while (read < 4)
            {
                int r = await stream.ReadAsync(lenBuf, read, 4 - read, token);
                if (r == 0) return null;
                read += r;
            }

            int packetLen = BitConverter.ToInt32(lenBuf, 0);
            if (packetLen <= 0 || packetLen > 10 * 1024 * 1024)
                throw new InvalidDataException($"Invalid packet length: {packetLen}");

            byte[] packetData = new byte[packetLen];
            read = 0;
            while (read < packetLen)
            {
                int r = await stream.ReadAsync(packetData, read, packetLen - read, token);
                if (r == 0) return null;
                read += r;
            }

            return NetworkPacket.Deserialize(packetData);
        }

        private async Task SendPacketAsync(NetworkStream stream, NetworkPacket packet, CancellationToken token)
        {
            byte[] data = packet.Serialize();
            byte[] lenBuf = BitConverter.GetBytes(data.Length);
            await stream.WriteAsync(lenBuf, 0, 4, token);
            await stream.WriteAsync(data, 0, data.Length, token);
        }

        private async Task SendAck(NetworkStream stream, Guid packetId, bool success)
        {
            var ack = new NetworkPacket
            {
                SessionId = 0,
                PacketId = packetId,
                Type = PacketType.Ack,
                ErrorMessage = success ? "" : "Failed"
            };
            await SendPacketAsync(stream, ack, CancellationToken.None);
        }

        private async Task SendErrorResponse(NetworkStream stream, Guid packetId, string errorMsg)
        {
            var err = new NetworkPacket
            {
                SessionId = 0,
                PacketId = packetId,
                Type = PacketType.Error,
                ErrorMessage = errorMsg
            };
            await SendPacketAsync(stream, err, CancellationToken.None);
        }

        public void Stop()
        {
            _listener?.Stop();
            _cts?.Cancel();
        }
    }
}
