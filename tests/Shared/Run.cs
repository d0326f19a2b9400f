using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Starts a program of the build under Mono, as its README command does.</summary>
    public static class Run
    {
        public static readonly string BinDir = Path.GetDirectoryName(typeof(Run).Assembly.Location);

        public static (int Code, string Output) Exe(string exeName, string args, string workDir = null)
        {
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, exeName) + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                WorkingDirectory = workDir ?? BinDir,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var p = Process.Start(psi))
            {
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
                if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(exeName); }
                return (p.ExitCode, output);
            }
        }

        static readonly List<string> Made = new List<string>();

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            lock (Made)
            {
                if (Made.Count == 0)
                {
                    AppDomain.CurrentDomain.DomainUnload += RemoveMade;
                    AppDomain.CurrentDomain.ProcessExit += RemoveMade;
                }
                Made.Add(dir);
            }
            return dir;
        }

        /// <summary>The folders TempDir made go when the test domain unloads (or the process exits).</summary>
        static void RemoveMade(object sender, EventArgs e)
        {
            lock (Made)
            {
                foreach (string dir in Made)
                    try { Directory.Delete(dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
                Made.Clear();
            }
        }
    }
}
