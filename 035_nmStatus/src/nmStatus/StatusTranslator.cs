using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Newtonsoft.Json;

namespace nmStatus
{
    /// <summary>
    /// Keeps two maps. The full snapshot holds the last value for each key until ResetSession. The
    /// delta buffer holds only keys changed since the last flush, so several updates to one key
    /// within 200 ms reach the stream as one entry with the latest value.
    /// </summary>
    public class StatusTranslator
    {
        // Буфер для сбора уникальных изменений до следующего сброса дельты
        private readonly ConcurrentDictionary<string, object> _deltaMetricsBuffer = new ConcurrentDictionary<string, object>();

        // Таймер для принудительного сброса дельты каждые 200 мс
        private readonly System.Threading.Timer _flushTimer;
        private readonly TimeSpan _flushInterval = TimeSpan.FromMilliseconds(200);

        // Полный срез параметров
        private readonly ConcurrentDictionary<string, object> _currentFullSnapshot = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// The first tick fires 200 ms after construction. Ticks run on thread-pool threads,
        /// concurrently with the Update methods.
        /// </summary>
        public StatusTranslator()
        {
            // Инициализируем таймер, который запускает обработку дельты каждые 200 мс
            _flushTimer = new System.Threading.Timer(
                FlushDeltaData,
                null,
                _flushInterval,
                _flushInterval
            );
        }

        /// <summary>
        /// Метод для обновления параметров изнутри расчетных модулей
        /// </summary>
        /// <param name="modelId">Идентификатор расчетной модели</param>
        /// <param name="componentId">Идентификатор контрола из mnemoscheme.cs</param>
        /// <param name="value">Параметр value</param>
        public void UpdateModelMetric(string modelId, string componentId, object value)
        {
            // For example, modelId "A" and componentId "p1" give "model.A.p1". UpdateMetric called
            // with that same string writes the same entry.
            string key = $"model.{modelId}.{componentId}";
            _currentFullSnapshot[key] = value; // Обновляем полный срез
            _deltaMetricsBuffer[key] = value;
        }

        // Универсальный метод обновления параметра
        public void UpdateMetric(string componentId, object value)
        {
            _currentFullSnapshot[componentId] = value;
            _deltaMetricsBuffer[componentId] = value;
        }

        // Выдает весь накопленный буфер текущего состояния без изменений в нем
        public string GetCurrentFullSnapshotJson()
        {
            // Делаем снапшот текущего состояния для ответа
            var snapshotCopy = new Dictionary<string, object>(_currentFullSnapshot);

            var response = new
            {
                timestamp = DateTime.UtcNow,
                isFullSync = true,
                data = snapshotCopy
            };
            return JsonConvert.SerializeObject(response, Formatting.Indented);
        }

        // В методе полной очистки
        public void ResetSession()
        {
            // Очищаем полный срез и буфер дельты
            _currentFullSnapshot.Clear();
            // A flush already running may still emit values it took before this clear.
            _deltaMetricsBuffer.Clear();

            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("\n[МЕНЕДЖЕР]: Буферы полностью очищены. Готов к новой сессии.\n");
            Console.ResetColor();
        }

        // --- ВНУТРЕННЯЯ ЛОГИКА ТАЙМЕРА ---

        // Срабатывает по таймеру раз в 200 мс
        private void FlushDeltaData(object state)
        {
            if (_deltaMetricsBuffer.IsEmpty)
                return; // 200 мс прошло, но за это время параметры ни разу не менялись

            // Создаем изолированную копию накопленной дельты
            var deltaDataBatch = new Dictionary<string, object>();
            foreach (var key in _deltaMetricsBuffer.Keys)
            {
                // Removing key by key instead of clearing keeps any update that arrives after its
                // key is taken. Such an update stays in the buffer for the next tick instead of
                // being lost.
                if (_deltaMetricsBuffer.TryRemove(key, out var val))
                {
                    deltaDataBatch[key] = val;
                }
            }

            var packet = new
            {
                timestamp = DateTime.UtcNow,
                isFullSync = false,
                data = deltaDataBatch // Передаем только собранную пачку дельты!
            };
            SendDeltaToStream(packet);
        }

        private void SendDeltaToStream(object packet)
        {
            // Compact output for the frequent delta packets, while the full snapshot is indented.
            var json = JsonConvert.SerializeObject(packet, Formatting.None);
            // Для проверки во время отладки: добавляем вывод измененных параметров в строку консоли VS
            Console.ForegroundColor = ConsoleColor.Cyan;
            Console.WriteLine($"[ПОТОК ИЗМЕНЕНИЙ]: {json}");
            Console.ResetColor();
        }
    }

    /// <summary>
    /// Глобальная точка доступа к транслятору статуса
    /// </summary>
    public static class status
    {
        /// <summary>
        /// A single shared instance, so its timer runs for the lifetime of the process.
        /// </summary>
        public static StatusTranslator translator { get; } = new StatusTranslator();
    }
}
