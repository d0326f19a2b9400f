using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using TalsaTo;
using Tests;
using Xunit;

public class TalsaToTests
{
    static TalsaToTests()
    {
        // As Windows finds optim_nm.exe beside the server, Mono finds it through PATH.
        Environment.SetEnvironmentVariable("PATH", Run.BinDir + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
    }

    static NetworkPacket Send(NetworkStream s, NetworkPacket p)
    {
        byte[] data = p.Serialize();
        s.Write(BitConverter.GetBytes(data.Length), 0, 4);
        s.Write(data, 0, data.Length);
        byte[] len = ReadAll(s, 4);
        return NetworkPacket.Deserialize(ReadAll(s, BitConverter.ToInt32(len, 0)));
    }

    static byte[] ReadAll(NetworkStream s, int n)
    {
        var b = new byte[n];
        for (int r = 0; r < n;) r += s.Read(b, r, n - r);
        return b;
    }

    // Uploads a task to session 7 and syncs until the server hands back a file.
    static NetworkPacket RunTask(bool isPa, bool isNm)
    {
        string root = Run.TempDir(), cwd = Environment.CurrentDirectory;
        // From a current folder that holds optim_nm.exe, Mono would start it by a relative name
        // that the session folder lacks.
        Environment.CurrentDirectory = root;
        var sessions = new SessionManager(root);
        int port = 46000 + new Random().Next(2000);
        var server = new TcpServer(sessions, port);
        var cts = new CancellationTokenSource();
        System.Threading.Tasks.Task.Run(() => server.StartAsync(cts.Token));
        sessions.CreateSession("7", isPa);
        try
        {
            Thread.Sleep(300);
            using (var client = new TcpClient("127.0.0.1", port))
            {
                var s = client.GetStream();
                var ack = Send(s, new NetworkPacket { SessionId = 7, PacketId = Guid.NewGuid(), Type = PacketType.UploadFile, IsNm = isNm, FileName = "task_opt.bin", Data = new byte[] { 1, 2, 3 } });
                Assert.Equal(PacketType.Ack, ack.Type);
                for (int i = 0; i < 300; i++)
                {
                    var got = Send(s, new NetworkPacket { SessionId = 7, PacketId = Guid.NewGuid(), Type = PacketType.Sync, IsNm = isNm });
                    if (got.Type == PacketType.DownloadFile)
                    {
                        Assert.Equal(PacketType.Ack, Send(s, new NetworkPacket { SessionId = 7, PacketId = Guid.NewGuid(), Type = PacketType.Confirm, FileName = got.FileName }).Type);
                        Assert.False(File.Exists(Path.Combine(root, "7", got.FileName)));
                        return got;
                    }
                    Thread.Sleep(100);
                }
                throw new TimeoutException("no file from the server");
            }
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
            sessions.StopAll();
            server.Stop();
            cts.Cancel();
        }
    }

    static string Message(byte[] rez)
    {
        using (var br = new BinaryReader(new MemoryStream(rez)))
        {
            br.BaseStream.Position = 24;
            Assert.NotEqual(0, br.ReadInt32());
            return br.ReadString();
        }
    }

    [Fact]
    public void TaskRunsThroughTheOptimizerAndItsResultComesBack()
    {
        var got = RunTask(false, true);
        Assert.Equal("rez_opt.bin", got.FileName);
        Assert.Contains("task of 3 bytes read", Message(got.Data));
    }

    [Fact]
    public void PartialActivationRefusesTheSolver()
    {
        var got = RunTask(true, false);
        Assert.Equal("rez_opt.bin", got.FileName);
        Assert.Contains("License activation error", Message(got.Data));
    }

    [Fact]
    public void ServerProgramAnswersAnUnknownSessionWithAnError()
    {
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Run.BinDir, "TalsaTo.exe") + "\"")
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var p = Process.Start(psi))
        {
            try
            {
                string line;
                while ((line = p.StandardOutput.ReadLine()) != null && !line.Contains("Listening on port 4060")) { }
                Assert.NotNull(line);
                using (var client = new TcpClient("127.0.0.1", 4060))
                {
                    var got = Send(client.GetStream(), new NetworkPacket { SessionId = 123456, PacketId = Guid.NewGuid(), Type = PacketType.Sync });
                    Assert.Equal(PacketType.Error, got.Type);
                    Assert.Equal("SessionNotFound", got.ErrorMessage);
                }
            }
            finally { p.Kill(); }
        }
    }
}
