namespace nmShared
{
    /// <summary>
    /// Режим запуска модели
    /// </summary>
    public enum nmModelModeStatus 
    {
        /// <summary>
        /// Выполняется
        /// </summary>
        mcmRunning = 0,
        /// <summary>
        /// Ожидает
        /// </summary>
        mcmWaiting = 1,
        /// <summary>
        /// Закрывается
        /// </summary>
        mcmShutdown = 2,
        /// <summary>
        /// Копирует результаты
        /// </summary>
        mcmResultsCopy = 3,
        /// <summary>
        /// Ждет переподключения
        /// </summary>
        mcmWaitReconnect = 4
    }
}
