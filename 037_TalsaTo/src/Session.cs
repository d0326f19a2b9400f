using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace TalsaTo
{
    public class Session : IDisposable
    {
        private readonly string _sessionId;
        private readonly string _folderPath;
        private Process _solverProcess;
        private FileSystemWatcher _watcher;
        private readonly ConcurrentQueue<OutgoingFile> _outgoingQueue = new ConcurrentQueue<OutgoingFile>();
        private bool _isStopped;
        private readonly object _processLock = new object();
        private readonly object _rezLock = new object();
        private bool _isPa;
        private bool _finalRezProcessed;  

        public Session(string sessionId, string folderPath, bool isPa)
        {
            _sessionId = sessionId;
            _folderPath = folderPath;
            _finalRezProcessed = false;
            Directory.CreateDirectory(folderPath);
            _isPa = isPa;
        }

        public void Start()
        {
            _watcher = new FileSystemWatcher(_folderPath);
            _watcher.Created += OnFileCreated;
            _watcher.EnableRaisingEvents = true;
            Console.WriteLine($"Session {_folderPath} created.");
        }

        private static bool IsFileName(string actualName, string expectedName)
        {
            return string.Equals(actualName, expectedName, StringComparison.OrdinalIgnoreCase);
        }

        private void OnFileCreated(object sender, FileSystemEventArgs e)
        {
            if (_isStopped) return;

            var fileName = Path.GetFileName(e.FullPath);

            if (IsFileName(fileName, FileName.in_name) || IsFileName(fileName, FileName.rez_name))
            {
                lock (_rezLock)
                {
                    byte[] data;
                    try
                    {
                        WaitForFileUnlock(e.FullPath);
                        data = File.ReadAllBytes(e.FullPath);
                    }
                    catch (Exception ex) when (ex is IOException || ex is TimeoutException || ex is UnauthorizedAccessException)
                    {
                        ConsoleExtensions.WriteLineSolver($"[SOLVER] Cannot read file {fileName}: {ex.Message}");
                        return;
                    }

                    if (IsFileName(fileName, FileName.rez_name))
                    {
                        if (_finalRezProcessed)
                            return;

                        if (IsFinalRez(data))
                        {
                            _finalRezProcessed = true;
                            ConsoleExtensions.WriteLineSolver(
                                $"[SOLVER] [Session {_sessionId}] Final rez.bin detected, will not recreate on exit");
                        }
                    }

                    ConsoleExtensions.WriteLineSolver($"[SOLVER] File read from disk: {fileName}");
                    _outgoingQueue.Enqueue(new OutgoingFile(fileName, data));
                }
            }
        }

        private void WaitForFileUnlock(string path, int timeoutMs = 5000)
        {
            var start = DateTime.Now;
            while (true)
            {
                try
                {
                    using (var fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.None)) { break; }
                }
                catch (IOException)
                {
                    if (DateTime.Now - start > TimeSpan.FromMilliseconds(timeoutMs))
                        throw new TimeoutException($"File {path} locked for too long");
                    Thread.Sleep(100);
                }
            }
        }

        public void StartSolver(bool isNM)
        {
            lock (_processLock)
            {
                if (_solverProcess != null && !_solverProcess.HasExited)
                    return;

                if (_isPa)
                {
                    CreateErrorRezFileAndQueue($"[SERVER] ERROR: Cannot start optimizer for session {_sessionId}, error message: License activation error");
                    return;
                }

                ConsoleExtensions.WriteLineTCP("[SOLVER] start. ");
                var psi = new ProcessStartInfo
                {
                    FileName = isNM ? "optim_nm.exe" : "optim_pm.exe",
                    Arguments = $"/Path=\"{_folderPath}\" /Lang=rus /AllowMCO",
                    WorkingDirectory = _folderPath,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                };
                try
                {
                    _solverProcess = Process.Start(psi);
                    if (_solverProcess != null)
                    {
                        _solverProcess.EnableRaisingEvents = true;
                        _solverProcess.Exited += (s, e) => OnSolverExited();
                        _solverProcess.BeginOutputReadLine();
                        _solverProcess.BeginErrorReadLine();
                    }
                }
                catch (Exception ex)
                {
                    CreateErrorRezFileAndQueue($"[SERVER] ERROR: Cannot start optimizer for session {_sessionId}, error message: {ex.Message}");
                }
            }
        }

        private void CreateErrorRezFileAndQueue(string message)
        {
            lock (_rezLock)
            {   
                string path = Path.Combine(_folderPath, FileName.rez_name);
                if (_finalRezProcessed) return;

                byte[] newRezData;
                using (var ms = new MemoryStream())
                using (var bw = new BinaryWriter(ms))
                {
                    for (int i = 0; i < 6; i++) bw.Write(0);
                    bw.Write(100);
                    bw.Write(message ?? "");
                    newRezData = ms.ToArray();
                }

                _finalRezProcessed = true;
                using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                    fs.Write(newRezData, 0, newRezData.Length);

                _outgoingQueue.Enqueue(new OutgoingFile(FileName.rez_name, newRezData));
            }
        }

        private void OnSolverExited()
        {
            ConsoleExtensions.WriteLineSolver("[SOLVER] exited");
            if (_isStopped) return;

            lock (_rezLock)
            {
                if (_finalRezProcessed)
                {
                    ConsoleExtensions.WriteLineSolver($"[SOLVER][Session {_sessionId}] Solver exited but final rez.bin already processed. Skipping.");
                    return;
                }

                string rezPath = Path.Combine(_folderPath, FileName.rez_name);
                bool rezFileExists = File.Exists(rezPath);

                if (rezFileExists)
                    return;
            }

            CreateErrorRezFileAndQueue("[SOLVER] ERROR: Optimizer crashed unexpectedly");
        }

        private static bool IsFinalRez(byte[] data)
        {
            if (data == null || data.Length < 4 * 7) return false;
            int val = BitConverter.ToInt32(data, 4 * 6);
            return (val != 0);
        }

        public bool TryGetNextOutgoing(out OutgoingFile file)
        {
            return _outgoingQueue.TryDequeue(out file);
        }

        public void ConfirmFileSent(string fileName)
        {
            var path = Path.Combine(_folderPath, Path.GetFileName(fileName));
            if (File.Exists(path))
            {
                try { File.Delete(path); } catch { }
            }
        }

        public void RequeueOutgoing(OutgoingFile file)
        {
            _outgoingQueue.Enqueue(file);
        }

        public void SaveFileFromProxy(string fileName, byte[] data, bool isNM)
        {
            var path = Path.Combine(_folderPath, Path.GetFileName(fileName));
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                fs.Write(data, 0, data.Length);
            ConsoleExtensions.WriteLineSolver($"[SOLVER] File write to disk: {fileName}");
            // Если пришел файл задания, запускаем солвер
            if (IsFileName(fileName, FileName.task_name))
                StartSolver(isNM);
        }

        public void Stop()
        {
            _isStopped = true;
            _watcher?.Dispose();
            lock (_processLock)
            {
                if (_solverProcess != null && !_solverProcess.HasExited)
                {
                    try
                    {
                        _solverProcess.Kill();
                        _solverProcess.WaitForExit(2000);
                    }
                    catch { }
                }
                _solverProcess?.Dispose();
                _solverProcess = null;
            }
            DeleteDirectoryRecursive(_folderPath);
               
            Console.WriteLine($"Session {_folderPath} deleted.");
        }
        private void DeleteDirectoryRecursive(string path, int maxAttempts = 5)
        {
            for (int i = 0; i < maxAttempts; i++)
            {
                try
                {
                    if (Directory.Exists(path))
                        Directory.Delete(path, true);
                    break;
                }
                catch (IOException)
                {
                    Thread.Sleep(500);
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(500);
                }
            }
        }
        public void Dispose() => Stop();
    }
}
