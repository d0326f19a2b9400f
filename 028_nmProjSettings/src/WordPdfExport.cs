/*
 * Exports a WPF FlowDocument to an RTF file, a PDF, or both, using a hidden Microsoft Word
 * instance over COM to convert the RTF to PDF. The public export method checks for Word in the
 * registry and estimates the RTF size. It then starts Word and writes the RTF in parallel, checks
 * the real file size and hands the RTF to the converter. The converter always closes the document,
 * deletes the RTF it was given and quits Word. A linked cancellation source is kept in a field for
 * the length of one export, so CancelExport can stop the export that is running.
 */
using nmShared;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;

public class WordPdfExport
{
    /// <summary>
    /// 200 * 1024 * 1024 = 209,715,200 bytes; both the estimated and the written RTF size are
    /// checked against this limit.
    /// </summary>
    private const long MaxRtfSize = 200L * 1024 * 1024;  // 200 МБ
    /// <summary>
    /// Set at the start of each export and disposed and set to null when it ends, so CancelExport
    /// has no effect between exports.
    /// </summary>
    private CancellationTokenSource _cts;

    /// <summary>
    /// Cancelled is also returned when neither output path is given, not only after a cancel
    /// request.
    /// </summary>
    public enum ExportResult
    {
        Success,
        WordNotAvailable,
        Error,
        FileTooLarge,
        Cancelled
    }

    /// <summary>
    /// Выгружает FlowDocument в RTF и конвертирует в PDF асинхронно
    /// </summary>
    public async Task<ExportResult> ExportFlowDocumentToPdfAsync(FlowDocument document, string pdfFilePath = null, string rtfFilePath = null, Action fallbackMethod = null,
        IProgress<int> progress = null, CancellationToken cancellationToken = default)
    {
        bool doUnloadPdf = !string.IsNullOrEmpty(pdfFilePath);
        bool doUnloadRtf = !string.IsNullOrEmpty(rtfFilePath);
        // At least one of the two output paths must be given.
        if(!doUnloadPdf && !doUnloadRtf)
        {
            SharedLog.AddToLogAssert("ExportFlowDocumentToPdfAsync. Не указан путь к файлу для выгрузки документа.");
            return ExportResult.Cancelled;
        }
        // Links to the caller's token so that both the caller and CancelExport can stop the same
        // export.
        _cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        bool IsWordinstalled = CheckWordAvailability();
        // Предварительная проверка размера RTF
        if (doUnloadRtf ||  IsWordinstalled)
        {
            // The estimate needs only the document text, so an oversized export is rejected before
            // Word is started or any file is written.
            long estimatedSize = EstimateRtfSize(document);
            if (estimatedSize > MaxRtfSize)
            {
                SharedLog.AddToLogAssert($"ExportFlowDocumentToPdfAsync. Получается слишком большой RTF ({estimatedSize}).");
                return ExportResult.FileTooLarge;
            }
        }
        Task<object> wordTask = null;
        try
        {
            if (!IsWordinstalled)
            {
                // Word недоступен: сохраняем только RTF, если он запрошен
                if (doUnloadRtf)
                    await CreateRtfFileAsync(document, _cts.Token, progress, rtfFilePath);
                // Without Word the PDF cannot be made, so the caller's fallback runs instead; the
                // result is still WordNotAvailable even if the RTF was written.
                if (doUnloadPdf) fallbackMethod?.Invoke();
                return ExportResult.WordNotAvailable;
            }
            // Параллельная инициализация: загрузка Word и создание RTF
            wordTask = doUnloadPdf ? LoadWordAsync(_cts.Token, progress) : Task.FromResult<object>(null);
            // Word is installed at this point, so an RTF is always written: to the caller's path,
            // or to a temporary path that exists only to feed Word.
            Task<string> rtfTask = (doUnloadRtf || IsWordinstalled) ? 
                CreateRtfFileAsync(document, _cts.Token, progress, rtfFilePath) : Task.FromResult<string>(null);
            // Ждем обе задачи
            await Task.WhenAll(wordTask, rtfTask);
            var wordApp = await wordTask;
            string rtfPath = await rtfTask;

            // Проверка размера RTF после создания (реальная проверка)
            if (doUnloadRtf || IsWordinstalled)
            {
                // The estimate adds a fixed 500,000 bytes for formatting, so the RTF actually
                // written can still exceed the limit.
                var fileInfo = new FileInfo(rtfPath);
                if (fileInfo.Length > MaxRtfSize)
                {
                    SharedLog.AddToLogAssert($"ExportFlowDocumentToPdfAsync. Получился слишком большой RTF ({fileInfo.Length}).");
                    File.Delete(rtfPath);
                    CleanupWord(wordApp);
                    return ExportResult.FileTooLarge;
                }
            }
            // If no PDF was requested, an RTF path must have been given, so rtfPath here is the
            // caller's own file and is left in place.
            if (doUnloadPdf)
            {
                // ExportViaWordAsync deletes the file it is given once it finishes, so a caller's
                // RTF is handed over as a temporary copy.
                string wordRtfPath = doUnloadRtf ? Path.GetTempFileName() + ".rtf" : rtfPath;
                if (doUnloadRtf) File.Copy(rtfPath, wordRtfPath, true);
                ExportResult exportResult =  await ExportViaWordAsync(wordApp, wordRtfPath, pdfFilePath, _cts.Token, progress);
                return exportResult;
            }
            else
            {
                SharedLog.AddToLogAssert("ExportFlowDocumentToPdfAsync. Выгрузка в PDF не была запрошена. OK");
                return ExportResult.Success;
            }
        }
        catch (OperationCanceledException)
        {
            SharedLog.AddToLogAssert("ExportFlowDocumentToPdfAsync. Отменено пользователем.");
            // Word is quit here only if it finished loading; if cancellation happened before
            // ExportViaWordAsync's delegate started, its own cleanup never ran.
            if (wordTask != null && wordTask.Status == TaskStatus.RanToCompletion) CleanupWord(wordTask.Result);
            return ExportResult.Cancelled;
        }
        catch (Exception ex)
        {
            SharedLog.AddToLog("ExportFlowDocumentToPdfAsync", ex, true);
            if (wordTask != null && wordTask.Status == TaskStatus.RanToCompletion) CleanupWord(wordTask.Result);
            // Word failed partway, so the fallback is offered, but only when a PDF was requested.
            if(IsWordinstalled && doUnloadPdf) fallbackMethod?.Invoke();
            return ExportResult.Error;
        }
        finally
        {
            _cts?.Dispose();
            _cts = null;
        }
    }

    /// <summary>
    /// Оценивает размер документа до выгрузки в RTF
    /// </summary>
    private long EstimateRtfSize(FlowDocument document)
    {
        // Example: 1,000 characters of text give 1,000 * 2 + 500,000 = 502,000 bytes.
        long size = 0;
        var textRange = new TextRange(document.ContentStart, document.ContentEnd);
        size += textRange.Text.Length * 2; // Текст UTF-16
        size += 500_000; // Запас на форматирование
        return size;
    }

    /// <summary>
    /// Проверяет наличие Word с использованием реестра
    /// </summary>
    private bool CheckWordAvailability()
    {
        try
        {
            // The result depends only on whether this key exists under HKEY_CLASSES_ROOT, not on
            // whether Word can actually start.
            using (var regKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Application\Word.Application"))
            {
                SharedLog.AddToLog($"CheckWordAvailability: {regKey != null}.");
                return regKey != null;
            }
        }
        catch(Exception ex)
        {
            SharedLog.AddToLog("CheckWordAvailability", ex, true);
            // Any registry error counts as Word being absent, which leads the caller to the
            // WordNotAvailable path.
            return false;
        }
    }

    /// <summary>
    /// Асинхронная загрузка Word
    /// </summary>
    private async Task<object> LoadWordAsync(CancellationToken cancellationToken, IProgress<int> progress)
    {
        // The token only stops the delegate from starting; once Word creation has begun it runs to
        // the end.
        return await Task.Run<object>(() =>
        {
            try // Загружаем Word
            {
                Type wordType = Type.GetTypeFromProgID("Word.Application");
                if (wordType == null)
                {
                    throw new InvalidOperationException("Word не доступен");
                }
                dynamic wordApp = Activator.CreateInstance(wordType);
                if (wordApp == null)
                {
                    throw new InvalidOperationException("Не удалось создать экземпляр Word");
                }
                // Keeps the instance hidden and stops Word from showing dialogs that would block
                // the conversion.
                wordApp.Visible = false;
                wordApp.DisplayAlerts = false;
                progress?.Report(30);
                return wordApp;
            }
            catch(Exception ex)
            {
                // Every failure is wrapped as InvalidOperationException, so the caller treats it
                // as Error, not Cancelled.
                throw new InvalidOperationException("Ошибка загрузки Word", ex);
            }
        }, cancellationToken);
    }

    /// <summary>
    /// Асинхронное создание RTF файла
    /// </summary>
    private async Task<string> CreateRtfFileAsync(FlowDocument document, CancellationToken cancellationToken, IProgress<int> progress, string rtfFilePath = null)
    {
        return await Task.Run(() =>
        {
            if (string.IsNullOrEmpty(rtfFilePath))
                rtfFilePath = Path.GetTempFileName() + ".rtf";
            if (File.Exists(rtfFilePath))
            {
                File.Delete(rtfFilePath);  // Удаляем, чтобы перезаписать с проверкой
            }
            try
            {
                using (var fileStream = new FileStream(rtfFilePath, FileMode.Create, FileAccess.Write,
                    FileShare.None, 4096, useAsync: true))
                {
                    // FlowDocument is a WPF DispatcherObject and may be read only on its own
                    // thread, so the save is marshalled there while the stream is opened on the
                    // pool thread.
                    document.Dispatcher.Invoke(() =>
                    {
                        var textRange = new TextRange(document.ContentStart, document.ContentEnd);
                        textRange.Save(fileStream, DataFormats.Rtf);
                    });
                    progress?.Report(40);
                }
                return rtfFilePath;
            }
            catch
            {
                if (File.Exists(rtfFilePath))
                {
                    // A partly written file is removed before the exception is passed on, so
                    // callers never receive a truncated RTF.
                    File.Delete(rtfFilePath);  // Удаляем битый файл
                }
                throw;
            }
        }, cancellationToken);
    }

    /// <summary>
    /// Конвертирует RTF в PDF через Word асинхронно
    /// </summary>
    private async Task<ExportResult> ExportViaWordAsync(dynamic wordApp, string rtfPath, string pdfFilePath, CancellationToken cancellationToken, IProgress<int> progress)
    {
        return await Task.Run<ExportResult>(() =>
        {
            SharedLog.AddToLogAssert("ExportViaWordAsync. Конвертация в PDF через Word...");
            object missing = Type.Missing;
            object falseValue = false;
            // Passed as Documents.Open's ReadOnly argument (falseValue) and OpenAndRepair
            // argument.
            object openAndRepair = false;
            object saveChanges = false;
            // Word's WdExportFormat value for PDF.
            object pdfFormat = 17; // wdExportFormatPDF
            dynamic doc = null;
            try // Конвертируем RTF в PDF
            {
                progress?.Report(50);

                // Открываем RTF через COM
                doc = wordApp.Documents.Open(rtfPath,
                    ref missing, ref falseValue, ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing, ref missing, ref missing,
                    ref missing, ref openAndRepair, ref missing, ref missing, ref missing,
                    ref missing);
                if (doc == null)
                {
                    SharedLog.AddToLogAssert($"ExportViaWordAsync. Не создался объект Word-а.");
                    return ExportResult.Error;
                }
                progress?.Report(70);

                // Экспортируем в PDF
                doc.ExportAsFixedFormat(pdfFilePath, pdfFormat, false, false, 0, 0, 0, false,
                    true, true, missing, true, true, false, ref missing);
                progress?.Report(100);
                SharedLog.AddToLogAssert("ExportViaWordAsync. OK");
                return ExportResult.Success;
            }
            catch(Exception)
            {
                // Conversion errors become Error without being logged or rethrown, so the caller
                // does not run its fallback for them.
                return ExportResult.Error;
            }
            finally
            {
                // Гарантированная очистка
                try
                {
                    if (doc != null)
                    {
                        // The document is closed without saving before Word quits, so no save
                        // prompt can appear.
                        doc.Close(ref saveChanges, ref missing, ref missing);
                        Marshal.ReleaseComObject(doc);
                    }
                }
                catch { }

                try
                {
                    File.Delete(rtfPath);
                }
                catch { }
                // Word is quit whatever the outcome, so one wordApp instance serves exactly one
                // conversion.
                CleanupWord(wordApp);
            }
        }, cancellationToken);
    }

    /// <summary>
    /// Очистка резервов Word
    /// </summary>
    private void CleanupWord(dynamic wordApp)
    {
        if (wordApp != null)
        {
            try
            {
                object saveChanges = false;
                object missing = Type.Missing;
                wordApp.Quit(ref saveChanges, ref missing, ref missing);
                // Releases the runtime callable wrapper so the Word process is not kept alive by
                // this reference.
                Marshal.ReleaseComObject(wordApp);
            }
            catch { }
            // Collecting and waiting for finalizers lets any remaining COM wrappers release their
            // references so the Word process can exit.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    /// <summary>
    /// Отмена операции
    /// </summary>
    public void CancelExport()
    {
        // Cancellation is cooperative: it prevents queued steps from starting, but COM calls
        // already running inside Word are not interrupted.
        _cts?.Cancel();
    }
}
