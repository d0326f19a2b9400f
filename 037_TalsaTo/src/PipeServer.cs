using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace TalsaTo
{
    public class PipeServer
    {
        private readonly SessionManager _sessionManager;
        private readonly string _pipeName;
        private CancellationTokenSource _cts;
        private bool _disposed;
        private bool _isPA;
        private readonly SemaphoreSlim _connectionLimit = new SemaphoreSlim(10);

        public PipeServer(SessionManager sessionManager, string pipeName, bool isPA)
        {
            _sessionManager = sessionManager;
            _pipeName = pipeName;
            _isPA = isPA;
        }

        public async Task StartAsync(CancellationToken cancellationToken)
        {
            _cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            Console.WriteLine($"[Pipe] Named pipe '{_pipeName}' ready, waiting for connections...");

            while (!cancellationToken.IsCancellationRequested)
            {
                var pipe = new NamedPipeServerStream(
                    _pipeName,
                    PipeDirection.InOut,
                    NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Message,
                    PipeOptions.Asynchronous);

                try
                {
                    await pipe.WaitForConnectionAsync(cancellationToken);
                    ConsoleExtensions.WriteLinePipe($"[Pipe] Client connected");
                    var _ = HandlePipeConnectionAsync(pipe, cancellationToken); // fire-and-forget
                }
                catch (OperationCanceledException)
                {
                    pipe.Dispose();
                    break;
                }
                catch (Exception ex)
                {
                    ConsoleExtensions.WriteLinePipe($"[Pipe] Accept error: {ex.Message}");
                    pipe.Dispose();
                }
            }
        }

        private async Task HandlePipeConnectionAsync(NamedPipeServerStream pipe, CancellationToken token)
        {
            try
            {
                using (pipe)
                using (var reader = new StreamReader(pipe))
                using (var writer = new StreamWriter(pipe) { AutoFlush = true })
                {
                    try
                    {
                        pipe.ReadTimeout = 5000;
                        pipe.WriteTimeout = 5000;
                    }
                    catch
                    {
                        // Если платформа не поддерживает таймауты – игнорируем, но лучше не падать
                    }

                    // Читаем одну строку с таймаутом
                    string line;
                    try
                    {
                        var readTask = reader.ReadLineAsync();
                        var timeoutTask = Task.Delay(5000, token);
                        var completed = await Task.WhenAny(readTask, timeoutTask);
                        if (completed != readTask)
                        {
                            ConsoleExtensions.WriteLinePipe($"[Pipe] Read timeout");
                            return;
                        }
                        line = await readTask;
                    }
                    catch (IOException)
                    {
                        return; // клиент исчез
                    }

                    if (string.IsNullOrEmpty(line)) return;

                    ConsoleExtensions.WriteLinePipe($"[Pipe] Received: {line}");

                    string response;
                    var parts = line.Split(' ');
                    try
                    {
                        if (parts[0] == "CREATE" && parts.Length >= 2)
                        {
                            _sessionManager.CreateSession(parts[1], _isPA);
                            response = "OK";
                        }
                        else if (parts[0] == "DELETE" && parts.Length >= 2)
                        {
                            _sessionManager.DeleteSession(parts[1]);
                            response = "OK";
                        }
                        else
                        {
                            response = "ERROR Invalid command";
                        }
                    }
                    catch (Exception exSession)
                    {
                        response = $"ERROR {exSession.Message}";
                    }

                    try
                    {
                        await writer.WriteLineAsync(response);
                        await writer.FlushAsync();
                        pipe.WaitForPipeDrain();

                        // Ждём, пока клиент не отключится
                        // Используем токен вместо бесконечного цикла, чтобы корректно остановить сервер
                        while (pipe.IsConnected && !token.IsCancellationRequested)
                        {
                            await Task.Delay(50, token);
                        }
                        // После отправки – выходим из метода, разрывая соединение
                    }
                    catch (IOException)
                    {
                        // Клиент отключился во время записи – выходим
                    }
                }
            }
            catch (Exception ex)
            {
                ConsoleExtensions.WriteLinePipe($"[Pipe] Handler error: {ex.Message}");
            }
        }

        public void Stop()
        {
            _cts?.Cancel();
            _cts?.Dispose();
            _connectionLimit?.Dispose();
            _disposed = true;
        }
    }
}
