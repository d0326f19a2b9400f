using System.Diagnostics;
using System.IO;
using System.Threading;
using Tests;
using Xunit;

public class WelvoFenTests
{
    static ProcessStartInfo Mono(string dir, string exe, string args)
    {
        var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, exe) + "\" " + args) { UseShellExecute = false, WorkingDirectory = dir };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        return psi;
    }

    [Fact]
    public void RsmNodeRegistersAndCoordinatorRunsTheJob()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "ZennoBex.exe", "ZennoBex.exe.config", "WelvoFen.exe", "WelvoFen.exe.config", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        string wb = Path.Combine(Run.BinDir, "RunWB2.exe");
        File.WriteAllText(Path.Combine(dir, "properties.ini"), "wb1|" + wb);
        File.WriteAllText(Path.Combine(dir, "beam.wbpj"), "P1|Length|Input|10\nP2|Width|Input|4\nP3|Area|Output|P1*P2\n");
        File.WriteAllLines(Path.Combine(dir, "in.dat"), new[] { Path.Combine(dir, "beam.wbpj"), "P1;P2", wb, "P1 = 3", "P2 = 4" });

        string log = Path.Combine(dir, "coord", "WelvoFen", System.Environment.MachineName + ".log");
        using (Process coordinator = Process.Start(Mono(dir, "WelvoFen.exe", "\"" + Path.Combine(dir, "coord") + "\"")))
        {
            try
            {
                for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("ANSYS Workbench found")); i++) Thread.Sleep(100);
                Thread.Sleep(500);
                // The node waits for the coordinator, which ends it once Workbench has run the job.
                using (Process node = Process.Start(Mono(dir, "ZennoBex.exe", "/RSM /ID=job1")))
                    Assert.True(node.WaitForExit(60000));
                Assert.Contains("Node " + dir + "\\ for job job1 is registred.", File.ReadAllText(log));
                Assert.Equal("P3 = 12", ZennoBexRead(dir, "out.dat"));
                Assert.Equal("0", ZennoBexRead(dir, "status.dat"));
            }
            finally
            {
                coordinator.Kill();
                // Mono's named mutexes are not seen across processes, so the node also started a coordinator
                // of its own (it finds the port taken and would idle a minute): end it too.
                foreach (string p in Directory.GetDirectories("/proc"))
                {
                    int id;
                    if (int.TryParse(Path.GetFileName(p), out id) && id != coordinator.Id)
                        try { if (File.ReadAllText(Path.Combine(p, "cmdline")).Contains(dir + "\\WelvoFen.exe")) Process.GetProcessById(id).Kill(); } catch { }
                }
            }
        }
    }

    [Fact]
    public void CoordinatorSurvivesAMalformedRegisterRequest()
    {
        string dir = Run.TempDir();
        foreach (string f in new[] { "WelvoFen.exe", "WelvoFen.exe.config", "libkernel32shim.so" })
            File.Copy(Path.Combine(Run.BinDir, f), Path.Combine(dir, f));
        File.WriteAllText(Path.Combine(dir, "properties.ini"), "wb1|" + Path.Combine(Run.BinDir, "RunWB2.exe"));

        string log = Path.Combine(dir, "coord", "WelvoFen", System.Environment.MachineName + ".log");
        using (Process coordinator = Process.Start(Mono(dir, "WelvoFen.exe", "\"" + Path.Combine(dir, "coord") + "\"")))
        {
            try
            {
                for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("ANSYS Workbench found")); i++) Thread.Sleep(100);
                Thread.Sleep(500);
                // A register packet (type 1) whose 3 data bytes are no serialized RegisterNode.
                using (var client = new System.Net.Sockets.TcpClient("localhost", 27933))
                    client.GetStream().Write(new byte[] { 1, 3, 0, 0, 0, (byte)'b', (byte)'a', (byte)'d' }, 0, 8);
                Thread.Sleep(2000);
                Assert.False(coordinator.HasExited);
                // Nodes register from this machine only: the coordinator is not reached through another address of it.
                foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    foreach (var a in nic.GetIPProperties().UnicastAddresses)
                        if (a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a.Address))
                            Assert.Throws<System.Net.Sockets.SocketException>(() => new System.Net.Sockets.TcpClient().Connect(a.Address, 27933));
            }
            finally
            {
                if (!coordinator.HasExited) coordinator.Kill();
            }
        }
    }

    static string ZennoBexRead(string dir, string file) { return File.ReadAllText(Path.Combine(dir, file)).Trim('\uFEFF', '\r', '\n'); }
}
