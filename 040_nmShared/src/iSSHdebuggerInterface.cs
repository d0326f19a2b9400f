using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace nmShared
{
    /// <summary>
    /// Отправляет сообщение из другой нити (процесса)
    /// </summary>
    /// <param name="m"></param>
    /// <returns></returns>
    public delegate bool nmWindowProcDelegate(ref Message m);

    /// <summary>
    /// Статусы соединения SSH
    /// </summary>
    public enum sshConnectionStatus
    {
        /// <summary>
        /// Есть доступ к соединению
        /// </summary>
        accessGranted = 0,
        /// <summary>
        ///  Неизвестный ID соединения
        /// </summary>
        unknownIOSOConnection = 1,
        /// <summary>
        /// Соединение битое или имя и пароль пользователя не соответствуют принятым для быстрого подключения
        /// </summary>
        badIOSOConnection = 2,
        /// <summary>
        /// Хост с указанным именем не найден
        /// </summary>
        notFound = 3,
        /// <summary>
        /// Неизвестная сетевая ошибка
        /// </summary>
        otherNetworkError = 4,
        /// <summary>
        /// Плохие хост или порт
        /// </summary>
        badSSHHostOrPort = 5,
        /// <summary>
        /// Отказано в доступе
        /// </summary>
        accessDenied = 6,
        /// <summary>
        /// Соединение разорвано
        /// </summary>
        connectionBroken = 7,
        /// <summary>
        /// Ошибка запуска plink.exe
        /// </summary>
        startPlinkError = 8,
        /// <summary>
        /// Время ожидания истекло
        /// </summary>
        plinkTimeout = 9,
        /// <summary>
        /// plink.exe завершился критической непонятной ошибкой
        /// </summary>
        plinkCriticalError = 10
    }

    /// <summary>
    /// Интерфейс к сервису работы с портом по ключам соединения ssh
    /// </summary>
    [ServiceContract]
    public interface iosoSSHControlInterface
    {
        /// <summary>
        /// Предоставить доступ к ssh-туннелю по сохранённой авторизации
        /// </summary>
        /// <param name="connectionID">Имя соединения</param>
        /// <param name="iosoProcessPID">Идентификатор процесса</param>
        /// <param name="localForawardedPortForUse">Выявленный локальный порт аутентификации</param>
        /// <returns>Статус соединения</returns>
        [OperationContract]
        sshConnectionStatus StartUsingSSHconnectionBySavedPrivacy(string connectionID, int iosoProcessPID, int LocalAgentPort, out int localForawardedPortForUse);

        /// <summary>
        /// Предоставить доступ к ssh-туннелю по пользователю+пароль
        /// </summary>
        /// <param name="connectionID">Имя соединения</param>
        /// <param name="iosoProcessPID">Идентификатор процесса</param>
        /// <param name="userName">Имя пользователя</param>
        /// <param name="userPassword">Пароль пользователя</param>
        /// <param name="localForawardedPortForUse">Выявленный локальный порт аутентификации</param>
        /// <returns>Статус соединения</returns>
        [OperationContract]
        sshConnectionStatus StartUsingSSHconnectionByLoginAndPassword(string connectionID, int iosoProcessPID,
            string userName, string userPassword, int LocalAgentPort, out int localForawardedPortForUse);

        /// <summary>
        /// Запросить состояние туннеля
        /// </summary>
        /// <param name="localUsedForwardedPort">Локальный порт аутентификации</param>
        /// <param name="iosoProcessPID">Идентификатор процесса</param>
        /// <returns>Статус соединения</returns>
        [OperationContract]
        sshConnectionStatus GetConnectionStatus(int localUsedForwardedPort, int iosoProcessPID);

        /// <summary>
        /// Этот процесс больше не использует ssh-туннель
        /// </summary>
        /// <param name="localUsedForwardedPort">Локальный порт аутентификации</param>
        /// <param name="iosoProcessPID">Идентификатор процесса</param>
        [OperationContract]
        void EndUsingSSHconnection(int localUsedForwardedPort, int iosoProcessPID);
    }
}
