using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SigmaTcp;
using Xunit;
using Packet = SigmaTcp.TcpClientManager.PacketObject;

public class SigmaTcpTests
{
    /// <summary>Both ends of one loopback connection.</summary>
    static TcpClient Connect(out TcpClient accepted)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        accepted = listener.AcceptTcpClient();
        listener.Stop();
        return client;
    }

    [Fact]
    public void RequestGetsItsAnswerByReturnKeyOverLoopback()
    {
        byte[] key = Encoding.ASCII.GetBytes("SIGMA_KEY");
        TcpClient accepted, client = Connect(out accepted);

        var server = new TcpClientManager();
        server.Run2(accepted, key, (m, p) => new Packet(p.id, "re: " + p.Data, Packet.Directions.Return, p.RetKey));
        var manager = new TcpClientManager();
        manager.Run2(client, key, (m, p) => null);
        try
        {
            System.Threading.Thread.Sleep(3000); // past the first pings of both sides
            var send = Task.Run(() => manager.SendPacket(new Packet(5, "ping", true)));
            Assert.True(send.Wait(10000));
            Packet answer = send.Result;
            Assert.Equal(5, answer.id);
            Assert.Equal("re: ping", answer.Data);
            Assert.Equal(Packet.Directions.Return, answer.Direction);
        }
        finally
        {
            manager.Stop();
            server.Stop();
            client.Close();
            accepted.Close();
        }
    }

    [Fact]
    public void RequestWhosePeerHandlerFailsGetsAnEmptyAnswer()
    {
        byte[] key = Encoding.ASCII.GetBytes("SIGMA_KEY");
        TcpClient accepted, client = Connect(out accepted);

        var server = new TcpClientManager();
        server.Run2(accepted, key, (m, p) => { if (p.id == 1) throw new InvalidOperationException("no file"); return null; });
        var manager = new TcpClientManager();
        manager.Run2(client, key, (m, p) => null);
        try
        {
            foreach (int id in new[] { 1, 2 })
            {
                var send = Task.Run(() => manager.SendPacket(new Packet(id, "ask", true)));
                Assert.True(send.Wait(10000), "no answer to request " + id);
                Assert.Equal((id, null, Packet.Directions.Return), (send.Result.id, send.Result.Data, send.Result.Direction));
            }
        }
        finally
        {
            manager.Stop();
            server.Stop();
            client.Close();
            accepted.Close();
        }
    }

    [Serializable]
    public class Lic { public uint Id; public DateTime Limit; public byte[] Data; }

    [Fact]
    public void PacketReadsTheProgramsOwnTypesAndRejectsOthers()
    {
        var dict = new Dictionary<Lic, string> { { new Lic { Id = 7, Data = new byte[] { 1 } }, "ok" } };
        var p = new Packet();
        p.GetObject(new Packet(3, new List<Dictionary<Lic, string>> { dict }, true).GetBytes());
        Assert.Equal(7u, Assert.Single(((List<Dictionary<Lic, string>>)p.Data)[0]).Key.Id);

        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => p.GetObject(new Packet(3, new System.Collections.Hashtable()).GetBytes()));
    }

    [Fact]
    public void PacketWithNegativeLengthIsDroppedAndTheConnectionKept()
    {
        byte[] key = Encoding.ASCII.GetBytes("SIGMA_KEY");
        TcpClient accepted, client = Connect(out accepted);

        var handled = new System.Threading.ManualResetEvent(false);
        var server = new TcpClientManager();
        server.Run2(accepted, key, (m, p) => { handled.Set(); return null; });
        try
        {
            var stream = client.GetStream();
            byte[] data = new Packet(1, "after").GetBytes();
            foreach (byte[] b in new[] { key, BitConverter.GetBytes(-1), key, BitConverter.GetBytes(data.Length), data })
                stream.Write(b, 0, b.Length);
            Assert.True(handled.WaitOne(10000));
        }
        finally
        {
            server.Stop();
            client.Close();
            accepted.Close();
        }
    }
}
