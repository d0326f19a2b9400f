using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using nmNetworkTools;
using nmShared;
using Xunit;

namespace nmNetworkToolsTests
{
    public class nmNetworkToolsTests
    {
        // A model agent on this machine answering one UDP request with the given reply; returns what it got.
        static Thread FakeAgent(UdpClient agent, Func<string, string> reply, string[] received)
        {
            var t = new Thread(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                received[0] = Encoding.UTF8.GetString(agent.Receive(ref from));
                int replyPort = int.Parse(received[0].Split('\n')[0].Split('|')[1]);
                var bytes = Encoding.ASCII.GetBytes(reply(received[0]));
                agent.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, replyPort));
            });
            t.Start();
            return t;
        }

        [Fact]
        public void RecordRequestAsksTheAgentAndReadsItsPathRecordOrError()
        {
            var guid = Guid.NewGuid();
            using (var agent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)agent.Client.LocalEndPoint).Port;
                var received = new string[1];
                var t = FakeAgent(agent, r => "5\n/opt/excel/excel.exe|" + r.Split('\n')[1] + "|Excel|root", received);
                var answer = udpRequestHelper.RecordRequest(guid, "127.0.0.1", port, 41023, 3000);
                t.Join();
                Assert.StartsWith("4|", received[0]);
                Assert.EndsWith("\n" + guid, received[0]);
                Assert.False(answer.IsErrorPacket);
                Assert.Equal(new[] { "/opt/excel/excel.exe", guid.ToString(), "Excel", "root" }, new[] { answer.FilePath, answer.UID, answer.Name, answer.ParentUID });

                t = FakeAgent(agent, r => "5|" + nmUDPErrors.ERROR_PATH_RECORD_NOT_FOUND + "\nno such record", received);
                answer = udpRequestHelper.RecordRequest(guid, "127.0.0.1", port, 41023, 3000);
                t.Join();
                Assert.True(answer.IsErrorPacket);
                Assert.Equal(nmUDPErrors.ERROR_PATH_RECORD_NOT_FOUND, answer.ErrorCode);
                Assert.Equal("no such record", answer.ErrorMessage);
                Assert.Null(answer.FilePath);
            }
        }

        [Fact]
        public void PingWithoutAnAgentEndsAsTimeout()
        {
            int port;
            using (var free = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) port = ((IPEndPoint)free.Client.LocalEndPoint).Port;
            var answer = udpRequestHelper.PingRequest("127.0.0.1", port, 41123, 300);
            Assert.True(answer.IsErrorPacket);
            Assert.Equal(nmUDPErrors.ERROR_UDP_ANSWER_TIMEOUT, answer.ErrorCode);
        }

        [Fact]
        public void PacketHeadersGiveTypeAndErrorCode()
        {
            Assert.Equal(nmUDPPacketType.ptAgentPingBroadcastAnswer, IUDPAgentPacketFactory.GetPacketType("3|7\nbody", out int code));
            Assert.Equal(7, code);
            Assert.Equal(nmUDPPacketType.ptUnknown, IUDPAgentPacketFactory.GetPacketType("x|1\nbody", out code));
            Assert.Equal(nmUDPPacketType.ptEmpty, IUDPAgentPacketFactory.GetPacketType("", out code));
            Assert.Null(IUDPAgentPacketFactory.CreatePathRecordAnswerPacket("3\nC:|1|a"));
            var xml = IUDPAgentPacketFactory.CreatePathRecordAnswerPacket("5\n<?xml version=\"1.0\"?>\n<r/>");
            Assert.Equal("XmlData", xml.Name);
            Assert.Equal("<?xml version=\"1.0\"?>\n<r/>", xml.FilePath);
            // An answer with fewer than the three fields path|uid|name is no path record: its fields stay empty.
            var part = IUDPAgentPacketFactory.CreatePathRecordAnswerPacket("5\n/opt/excel/excel.exe|1");
            Assert.False(part.IsErrorPacket);
            Assert.Null(part.FilePath);
        }

        // The network helper of the engine stand-in (043) reaches no model agent: a client is made and
        // every answer says "not connected".
        [Fact]
        public void ClientWithoutAModelAgentIsNotConnected()
        {
            var client = new nmNtwrkClient(nmNtwrkClient.OBJECTS_ID_LIST.nmNtwrkFileHelperID, "Test");
            var agent = new lornetroTCPConnectionInfo { IP = "127.0.0.1", Port = 4000 };
            Assert.Equal(LORNETRO_CONNECTTOMODELSERVER_REZULT.lornetroCtmsr_Error, client.ConnectToModelServer2("s1", 1, 1, "Test", 1, agent, "", false));
            Assert.False(client.Connected());
            Assert.Null(client.RequestFile(1, agent, "/in.txt"));
        }

        [Fact]
        public void FileHelperWritesAndReadsFilesOfThisMachineDirectly()
        {
            string path = Path.Combine(Tests.Run.TempDir(), "in.txt");
            var local = new lornetroTCPConnectionInfo { IP = "127.0.0.1", Port = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort };
            nmNtwrkFileHelper.SetText("x = 1,5\r\nу = 2", local, path, nmSharedConst.nmFileEncoding.Unicode);
            Assert.Equal("x = 1,5\r\nу = 2", nmNtwrkFileHelper.GetTextAutodetectEncoding(local, path));
            Assert.Equal(File.ReadAllBytes(path), nmNtwrkFileHelper.GetBinaryFile(local, path));
        }
    }
}
