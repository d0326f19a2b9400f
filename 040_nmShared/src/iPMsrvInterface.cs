using System;
using System.ServiceModel;

namespace nmShared
{
    /// <summary>
    /// Категория сообщения
    /// </summary>
    public enum MessageCategory
    {
       /// <summary>
       /// These values travel through the WCF contract by member name, so renaming one breaks peers
       /// built against the current names.
       /// </summary>
       Information=0,
       Error=1,
       Warning=2,
       CriticalError=3,
       Stop=4
    }

    /// <summary>
    /// Тип сообщения
    /// </summary>
    public enum JournalType
    {
        /// <summary>
        /// No explicit values, so General is zero; the same naming rule as MessageCategory applies.
        /// </summary>
        General,
        StdOut,
        StdError
    }

    /// <summary>
    /// Интерфейс сервиса полученния пользовательских лог-сообщений
    /// </summary>
    [ServiceContract]
    public interface IUserLogInterface
    {
        /// <summary>
        /// Добавить сообщение
        /// </summary>
        /// <param name="category">Тип сообщения</param>
        /// <param name="coreID">Идентификатор ядра</param>
        /// <param name="modelID">Модель</param>
        /// <param name="timestamp">Дата и время сообщения</param>
        /// <param name="type">Тип журнала</param>
        /// <param name="message">Текст сообщения</param>
        [OperationContract]
        void AddLogMessage(MessageCategory category, int coreID, uint modelID, DateTime timestamp, JournalType type, string message);

        /// <summary>
        /// Добавить сообщение о состоянии расчета
        /// </summary>
        /// <param name="coreID">Ядро</param>
        /// <param name="modelID">модель</param>
        /// <param name="message">Текст сообщения</param>
        [OperationContract]
        void AddStatusMessage(int coreID, uint modelID, string message);
    }
}
