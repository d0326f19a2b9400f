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
        mcmWaitReconnect = 4,
        mstate_calculating = mcmRunning, mstate_not_calculated = mcmWaiting, // The same values under the names that nmMain uses.
        mstate_ok = 5 // Finished (nmMain)
    }
}
