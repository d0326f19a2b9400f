using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CalraLio;

namespace Tests
{
    /// <summary>CalraLio.exe /noservice of the build, with its own empty registry, until disposed.</summary>
    public sealed class LicServerProcess : IDisposable
    {
        readonly Process _process;

        public static int LicPort { get { return int.Parse(LicServer.CheckInitDataExchangeManagerIniFile().Read("LicServer", "Port")); } }

        public LicServerProcess()
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Run.BinDir, "CalraLio.exe") + "\" /noservice")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = Run.BinDir,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Run.TempDir();
            _process = Process.Start(psi);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // ready once both ports answer
            for (int i = 0; i < 200 && !(Listens(LicServer.LoadDataExchangeManagerPort) && Listens(LicPort)); i++)
                Thread.Sleep(100);
        }

        static bool Listens(int port)
        {
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
        }
    }
}
