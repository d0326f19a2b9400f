using System;
using System.Diagnostics;
using System.IO;
using System.Security.Policy;
using System.Threading;
using System.Threading.Tasks;

namespace TalsaTo
{
    class Program
    {
        private static SessionManager sessionManager;
        private static TcpServer tcpServer;
        private static PipeServer pipeServer;
        private static CancellationTokenSource cts;
        private static bool isShuttingDown = false;
        private static bool isPa = false;

        private static void ParseArgs(string[] args)
        {
            foreach (var arg in args)
            {
                if (arg.Equals("/pa", StringComparison.OrdinalIgnoreCase) ||
                    arg.Equals("--pa", StringComparison.OrdinalIgnoreCase))
                {
                    isPa = true;
                }
            }
        }

        static void Main(string[] args)
        {
            Console.Title = "IOSO Optimization Server";
            Console.WriteLine("IOSO Optimization Server v1.");
            Console.WriteLine("Northwind Systems © 2001-2026");
            Console.WriteLine("Starting...");
            ParseArgs(args);
            if (isPa) // Сообщения о невозможности запуска обязательно с первой строчки!!!
                Console.WriteLine("WARNING: License activation error");

            // Папка для сессий в ProgramData
            string sessionsRoot = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "TalsaTo", "sessions");
            Directory.CreateDirectory(sessionsRoot);
            CleanupOrphanedSessions(sessionsRoot);
            sessionManager = new SessionManager(sessionsRoot);
            tcpServer = new TcpServer(sessionManager, 4060);
            pipeServer = new PipeServer(sessionManager, @"Global\ioso_ManagerToServerPipe", isPa);

            cts = new CancellationTokenSource();

            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                Shutdown();
            };

            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Shutdown();

            // Запускаем серверы асинхронно
            var listenTask = Task.Run(() => tcpServer.StartAsync(cts.Token));
            var pipeTask = Task.Run(() => pipeServer.StartAsync(cts.Token));

            Console.WriteLine("Server is running. Press Ctrl+C to stop.");
            Console.WriteLine("Waiting for commands...");
            var shutdownEvent = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (s, e) => shutdownEvent.Set();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => shutdownEvent.Set();
            shutdownEvent.Wait();
            Shutdown();
        }

        private static void CleanupOrphanedSessions(string sessionsRoot)
        {
            if (!Directory.Exists(sessionsRoot))
                return;

            Console.WriteLine("Cleaning up orphaned sessions...");

            string[] processesToKill = { "optim_nm", "optim_pm" };
            foreach (var procName in processesToKill)
            {
                foreach (var proc in Process.GetProcessesByName(procName))
                {
                    try
                    {
                        Console.WriteLine($"Killing {procName}.exe (PID: {proc.Id})");
                        proc.Kill();
                        proc.WaitForExit(2000);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"Failed to kill {procName}.exe: {ex.Message}");
                    }
                }
            }

            var dirs = Directory.GetDirectories(sessionsRoot);
            foreach (var dir in dirs)
            {
                try
                {
                    DeleteDirectoryRecursive(dir);
                    Console.WriteLine($"Removed orphaned session folder: {dir}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Failed to cleanup {dir}: {ex.Message}");
                }
            }
        }
        private static void DeleteDirectoryRecursive(string path, int maxAttempts = 5)
        {
            for (int i = 0; i < maxAttempts; i++)
            {
                try
                {
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
                    return;
                }
                catch (IOException)
                {
                    Console.WriteLine($"Directory {path} is locked, attempt {i + 1}/{maxAttempts}");
                    Thread.Sleep(500);
                }
                catch (UnauthorizedAccessException)
                {
                    Console.WriteLine($"Access denied to {path}, attempt {i + 1}/{maxAttempts}");
                    Thread.Sleep(500);
                }
            }
            Console.WriteLine($"Failed to delete {path} after {maxAttempts} attempts");
        }
        private static void Shutdown()
        {
            if (isShuttingDown) return;
            isShuttingDown = true;

            Console.WriteLine("Shutting down server...");
            cts?.Cancel();
            tcpServer?.Stop();
            pipeServer?.Stop();
            sessionManager?.StopAll();
            Console.WriteLine("Server stopped.");
        }
    }
}
