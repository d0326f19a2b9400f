using System.Xml.Linq;
namespace nmShared
{
    /// <summary>
    /// Режим
    /// </summary>
    public enum IosoConnectionModes
    {
        /// <summary>
        /// Прямой режим
        /// </summary>
        TCPRaw = 0,
        /// <summary>
        /// Через SSH-консоль
        /// </summary>
        SSHcommand = 1,
        // The same two modes under the names that other callers read them by.
        TCP = TCPRaw, Clss = TCPRaw, lornetroNetwork = TCPRaw, LornetroConnectionModes_TCP = TCPRaw,
        SSH = SSHcommand, SSHCommand = SSHcommand, LornetroConnectionModes_SSH = SSHcommand,
        lornetroDeviceCradle = 2,
        SharedFolder = 3, LocalFilesPresented = 4, // files reached straight from disk (read by nmProjInfo)
        Remote = TCPRaw, Direct = TCPRaw, TCPIP = TCPRaw, TcpRaw = TCPRaw, imNetwork = TCPRaw, Ssh = SSHcommand, SshTunnel = SSHcommand, iosoSSHConnectionMode = SSHcommand, tcimSSHCommnadConn = SSHcommand, CoSimulation = SSHcommand, LocalPostprocess = LocalFilesPresented, // The same values under the names that nmProjSettings uses.
        Exchange = SharedFolder // The name that nmMain uses (a file-exchange connection).
    }

    /// <summary>
    /// Интерфейся для доступа к информации о соединении
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// Имя
        /// </summary>
        string UserName
        {
            // Every implementation must accept a set, even when IsSupportAuthentication is false.
            // The interface itself does not tie the two.
            set;
            get;
        }

        /// <summary>
        /// Пароль
        /// </summary>
        string UserPassword
        {
            set;
            get;
        }

        /// <summary>
        /// Возможно ли авторизовывться
        /// </summary>
        bool IsSupportAuthentication
        { get; }

        /// <summary>
        /// Используется SSL/TLS
        /// </summary>
        bool UseSSL
        {
            // Settable, unlike ConnectionMode, so callers can switch it on an existing connection
            // object.
            get;
            set;
        }

        /// <summary>
        /// Режим
        /// </summary>
        IosoConnectionModes ConnectionMode
        {
            // Read-only: the mode is fixed by the implementing class and cannot be changed through
            // this interface.
            get;
        }

        /// <summary>
        /// Использовать sio_Locator для организации соединения
        /// </summary>
        bool UseAgentLocator
        {
            get;
            set;
        }

        /// <summary>
        /// Получить уникальный ID подключения
        /// </summary>
        /// <returns></returns>
        string GetUniqID();

        /// <summary>
        /// Загрузка информации о закладке "подключения" в атрибуты
        /// </summary>
        void LoadConnectionInfoFromXElement(XElement connectionInfoElement);

        /// <summary>
        /// Сохранить информацию о соединении в XML
        /// </summary>
        /// <returns>XML-элемент узла сохранения</returns>
        XElement WriteConnectionInfoToXElement();

        /// <summary>
        /// Создать копию класса соединения
        /// </summary>
        /// <returns>копия</returns>
        IConnectionInfo CreateCopy();
    }

    #region Delegates and eventhandlers

    /// <summary>
    /// Prototype for methods receives notifications from the CalcMethod concrete class
    /// </summary>
    /// <param name="dcnc">notification code</param>
    /// <param name="oVal">notification information container (WorkWnd or NULL)</param>
    public delegate void OnReceiveNotificationDelegate(DetailControlNotificationCode dcnc, object oVal);
    #endregion
}
