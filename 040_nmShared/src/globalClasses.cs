using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.ServiceModel;
using Renci.SshNet;

namespace nmShared
{
    /// <summary>
    /// Флаги доступных пользователю операций в таблице.
    /// </summary>
    [Serializable ]
    public enum nmFlagsOfUserOperationsEnabled
    {
        /// <summary>
        /// Ни одна из операций не разрешена.
        /// <remarks>В числовом представлении равно нулю.</remarks>
        /// </summary>
        None = 0,
        /// <summary>
        /// Вставка строк/столбцов разрешена.
        /// <remarks>В числовом представлении равно единице.</remarks>
        /// </summary>
        Insert = 1,
        /// <summary>
        /// Удаление строк/столбцов разрешена.
        /// <remarks>В числовом представлении равно двойке.</remarks>
        /// </summary>
        Delete = 2,
        /// <summary>
        /// Combined value 3.
        /// </summary>
        InsertDelete = Insert | Delete,
        /// <summary>
        /// Редактирование разрешено.
        /// <remarks>В числовом представлении равно четырем.</remarks>
        /// </summary>
        Edit = 4,
        /// <summary>
        /// Сортировка строк/столбцов разрешена.
        /// <remarks>В числовом представлении равно восьми.</remarks>
        /// </summary>
        Sort = 8,
        /// <summary>
        /// Изменение размеров строк/столбцов разрешено.
        /// <remarks>В числовом представлении равно шестнадцати.</remarks>
        /// </summary>
        Resize = 16,
        /// <summary>
        /// Копирование разрешено.
        /// <remarks>В числовом представлении равно 32.</remarks>
        /// </summary>
        Copy = 32,
        /// <summary>
        /// Вставка разрешена.
        /// <remarks>В числовом представлении равно 64.</remarks>
        /// </summary>
        Paste = 64,
        /// <summary>
        /// Combined value 96.
        /// </summary>
        CopyPaste = Copy | Paste,
        /// <summary>
        /// Изменение ориентации таблицы разрешено.
        /// <remarks>В числовом представлении равно 128.</remarks>
        /// </summary>
        Orientation = 128,
        /// <summary>
        /// Редактирование столбцов разрешено.
        /// <remarks>В числовом представлении равно 256.</remarks>
        /// </summary>
        Columns = 256,
        /// <summary>
        /// ИСпользование фильтров разрешено.
        /// <remarks>В числовом представлении равно 1024.</remarks>
        /// </summary>
        Filters = 1024,
        /// <summary>
        /// Сокрытие колонок разрешено.
        /// <remarks>В числовом представлении равно 2048.</remarks>
        /// </summary>
        Hide = 2048,
        /// <summary>
        /// Перемещение колонок разрешено.
        /// <remarks>В числовом представлении равно 4096.</remarks>
        /// </summary>
        Move = 4096,
        /// <summary>
        /// Удаление строк разрешено.
        /// <remarks>В числовом представлении равно 8192.</remarks>
        /// </summary>
        RowsDelete = 8192,
        /// <summary>
        /// This flag is not part of All.
        /// </summary>
        HideBackColor = 16384,
        /// <summary>
        /// Редактирование таблицы разрешено.
        /// <remarks>В числовом представлении равно 103.</remarks>
        /// </summary>
        FullEdit = Insert | Delete | Edit | Copy | Paste,
        /// <summary>
        /// Все операции разрешены.
        /// <remarks>В числовом представлении равно 15871.</remarks>
        /// </summary>
        All = RowsDelete | Move | Hide | Filters | Columns | Orientation | Paste |
              Copy | Resize | Sort | Edit | Delete | Insert
    }

    /// <summary>
    /// The types of row orientations.
    /// </summary>
    [Serializable]
    public enum nmGridHeaderOrientation
    {
        /// <summary>
        /// Default. Vertical orientation.
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontal orientation.
        /// </summary>
        Horizontal
    }

    /// <summary>
    /// Взаимное расположение текста и объекта.
    /// </summary>
    [Serializable]
    public enum nmGridAlingnment
    {
        /// <summary>
        /// Не определено.
        /// </summary>
        None = 0,
        /// <summary>
        ///  Слева и внизу.
        /// </summary>
        LeftBottom = (int)(nmGridAlingnmentBase.Left | nmGridAlingnmentBase.Bottom),
        /// <summary>
        /// Слева и по центру (вертикально).
        /// </summary>
        LeftCenter = (int)(nmGridAlingnmentBase.Left | nmGridAlingnmentBase.CenterV),
        /// <summary>
        /// Слева и вверху.
        /// </summary>
        LeftTop = (int)(nmGridAlingnmentBase.Left | nmGridAlingnmentBase.Top),
        /// <summary>
        /// По центру (горизонтально) и внизу.
        /// </summary>
        CenterBottom = (int)(nmGridAlingnmentBase.CenterH | nmGridAlingnmentBase.Bottom),
        /// <summary>
        /// По центру (вертикально и горизонтально).
        /// </summary>
        CenterCenter = (int)(nmGridAlingnmentBase.CenterV | nmGridAlingnmentBase.CenterH),
        /// <summary>
        /// По центру (горизонтально) и вверху.
        /// </summary>
        CenterTop = (int)(nmGridAlingnmentBase.CenterH | nmGridAlingnmentBase.Top),
        /// <summary>
        /// Справа и внизу.
        /// </summary>
        RightBottom = (int)(nmGridAlingnmentBase.Right | nmGridAlingnmentBase.Bottom),
        /// <summary>
        /// Справа и по центру (вертикально).
        /// </summary>
        RightCenter = (int)(nmGridAlingnmentBase.Right | nmGridAlingnmentBase.CenterV),
        /// <summary>
        /// Справа и вверху.
        /// </summary>
        RightTop = (int)(nmGridAlingnmentBase.Right | nmGridAlingnmentBase.Top)
    }

    /// <summary>
    /// Тип сортировки.
    /// </summary>
    [Serializable]
    public enum nmGridSortDirection
    {
        /// <summary>
        /// По возрастанию.
        /// </summary>
        Ascendent,
        /// <summary>
        /// По убыванию.
        /// </summary>
        Descendent
    }

    /// <summary>
    /// Параметры видимости заголовков таблицы.
    /// </summary>
    [Serializable]
    public enum nmGridHeaderStyle
    {
        /// <summary>
        /// Заголовки скрыты.
        /// </summary>
        None,
        /// <summary>
        /// Отображается заголовок строки.
        /// </summary>
        Row,
        /// <summary>
        /// Отображается заголовок колонки.
        /// </summary>
        Col,
        /// <summary>
        /// Отображаются заголовки колонки и строки.
        /// </summary>
        Both,
        /// <summary>
        /// Values follow declaration order, so UserDefined is 4. Inserting members shifts stored
        /// numbers.
        /// </summary>
        UserDefined
    }

    /// <summary>
    /// Взаимное расположение элементов.
    /// </summary>
    [Serializable]
    public enum nmGridAlingnmentBase
    {
        /// <summary>
        /// Не определено.
        /// </summary>
        None = 0,
        /// <summary>
        /// Слева.
        /// </summary>
        Left = 1,
        /// <summary>
        /// По центру (горизонтально).
        /// </summary>
        CenterH = 2,
        /// <summary>
        /// Справа.
        /// </summary>
        Right = 4,
        /// <summary>
        /// Вверху.
        /// </summary>
        Top = 8,
        /// <summary>
        /// По центру (вертикально).
        /// </summary>
        CenterV = 16,
        /// <summary>
        /// Внизу.
        /// </summary>
        Bottom = 32
    }

    /// <summary>
    /// Тип разделителя для целой части чисел с плавающей точкой.
    /// </summary>
    [Serializable]
    public enum nmModelDividerType:int
    {
        /// <summary>
        /// Implicit values are 0, 1 and 2 in this order. Reordering changes what stored numbers
        /// mean.
        /// </summary>
        mdtSystem,
        mdtDot,
        mdtComma
    }

    /// <summary>
    /// Контрольные статусы состояния IOSO.
    /// </summary>
    public enum nmModelModeStatus
    {
        /// <summary>
        /// Основной режим работы программы.
        /// </summary>
        mcmRunning = 0,
        /// <summary>
        /// IOSO ожидает указаний с Central.
        /// </summary>
        mcmWaiting = 1,
        /// <summary>
        /// IOSO завершил работу.
        /// </summary>
        mcmShutdown = 2,
        /// <summary>
        /// Активен режим -resultsCopy.
        /// </summary>
        mcmResultsCopy = 3
    }

    /// <summary>
    /// Типы значения, которое возвращают сервисные классы nmParams.Session, nmParams.Log и nmParams.Pipeline.
    /// </summary>
    public enum ReturnVal
    {
        /// <summary>
        /// Продолжить выполнение соответствующей функции.
        /// </summary>
        rvContinueFunc,
        /// <summary>
        /// Вернуться из функции Core.GreateModelParams().
        /// </summary>
        rvReturnFromFunc,
        /// <summary>
        /// Второй вариант завершения расчета (как будто с сервера пришла команда "endcalc").
        /// </summary>
        rvEndCalc
    }

    /// <summary>
    /// Типы результата сравнения переменных (ячеек таблицы или свойств и т.п.).
    /// </summary>
    public enum nmCompareResult
    {
        /// <summary>
        /// Unknown is 0, the default, so an unset result reads as unknown rather than equal.
        /// </summary>
        Unknown,
        FirstIsLess,
        Equals,
        FirstIsGreater
    }

    /// <summary>
    /// Интерфейс для установки параметров подключения.
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// Режим подлючения.
        /// </summary>
        IosoConnectionModes ConnectionMode { get;}
        /// <summary>
        /// Уникальный идентификатор сеанса подлючения.
        /// </summary>
        /// <returns>Строка-идентификатор сеанса.</returns>
        string GetUniqID();
        /// <summary>
        /// Загружает информацию о подключении из xml-описания проекта.
        /// </summary>
        /// <param name="connectionInfoElement">Xml-элемент с настройками подключения.</param>
        void LoadConnectionInfoFromXElement(XElement connectionInfoElement);
        /// <summary>
        /// Записывает информацию о подключении в xml-описание проекта.
        /// </summary>
        /// <returns>Xml-элемент с настройками подключения.</returns>
        XElement WriteConnectionInfoToXElement();
        /// <summary>
        /// Создает копию себя.
        /// </summary>
        /// <returns>Копия.</returns>
        IConnectionInfo CreateCopy();

        /// <summary> Имя для авторизации </summary>
        string UserName { get; set; }
        /// <summary> Пароль авторизации </summary>
        string UserPassword { get; set; }
        /// <summary> Поддерживается ли авторизация </summary>
        bool IsSupportAuthentication { get; }
        /// <summary> Режим использования зашифрованного канала. </summary>
        bool UseSSL { get; set; }
        /// <summary> Режим использования агента. </summary>
        bool UseAgentLocator { get; set; }
    }

    public interface IDetailControl
    {
        void DoBeforeDeActivateControl();
        void DoAfterActivateControl();
        void DoBeforeStartCalculate();
        void DoAfterStopCalculate();
        void OnReceiveNotification(DetailControlNotificationCode dcnc, object oVal);
    }

    public interface IScriptPippelineStep
    {
        void ReadFromXElement(XElement scriptStep);
        XElement WriteToXElement();
        string WriteAsHTML();
        /// <summary>
        /// Per the note on this member, only SSH command steps use it.
        /// </summary>
        void InitStep(ConnectionInfo conInfo, int iTimeOut); // for SSH Command execute steps only
        bool IsRepeatRequired();
        void ResetToDefault();
        /// <summary>
        /// Common variables are passed by reference so that a step can replace the whole dictionary
        /// as well as its entries.
        /// </summary>
        bool PreProcess(ref Dictionary<string, string> commonVariables, List<sshFileDesc> inputFiles, List<sshFileDesc> outputFiles);
        bool Execute();
        bool PostProcess(ref Dictionary<string, string> commonVariables);
        string StepName { get; set; }
        string StepType { get; }
        bool checkReturnValue { get; set; }
        string repeatReturnValue { get; set; }
        int timeOutBeforeRepeat { get; set; }
        bool runIfCloseApp { get; set; }
    }

    public enum nmSerializeDirection
    {
        Serialize,
        Deserialize
    }

    public interface InmSerializeHelperSite
    {
        bool BeforeOperation(nmSerializeDirection enuDirection, Object obj, System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi);
        bool AfterOperation(nmSerializeDirection enuDirection, Object obj, System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi, Exception e);
    }

    /// <summary>
    /// The payload is a task modification kind rather than EventArgs.
    /// </summary>
    public delegate void EventHandlerCalculatedTaskModified(object sender, nmSharedConst.nmTaskModifyType e);
    public delegate void EventHandlerCalculatedTaskCopied(object sender);

    public delegate void OnReceiveNotificationDelegate(DetailControlNotificationCode dcnc, object oVal);

    public enum DetailControlNotificationCode
    {
        /// <summary>
        /// Ничего не случилось.
        /// <remarks>В числовом представлении равно нулю.</remarks>
        /// </summary>
        dcncNothing = 0,
        /// <summary>
        /// Автоматический режим обновления включен/выключен.
        /// <remarks>В числовом представлении равно единице.</remarks>
        /// </summary>
        dcncOnAfterAutoRefreshModeSwitch,
        /// <summary>
        /// Поступил сигнал на обновление информации.
        /// <remarks>В числовом представлении равно двойке.</remarks>
        /// </summary>
        dcncOnRefreshNeed,
        /// <summary>
        /// Сигнал на сохранение изменений на сервере.
        /// <remarks>В числовом представлении равно трем.</remarks>
        /// </summary>
        dcncOnBeforeSave,
        /// <summary>
        /// Приложение вот-вот проверит доступность сервера.
        /// <remarks>В числовом представлении равно 4.</remarks>
        /// </summary>
        dcncOnBeforeCheckPing,
        /// <summary>
        /// Проверка доступности сервера выполнена.
        /// <remarks>В числовом представлении равно 5.</remarks>
        /// </summary>
        dcncOnAfterCheckPing,
        /// <summary>
        /// Проект закрывается.
        /// </summary>
        dcncOnCloseProject
    }

    /// <summary>
    /// Границы ячейки, которые нужно отрисовать.
    /// </summary>
    public enum DrawCellBound
    {
        dcbTop = 1,
        dcbBottom = 2,
        dcbLeft = 4,
        dcbRight = 8,
        /// <summary>
        /// Combined value 15, which means all four edges.
        /// </summary>
        dcbAll = dcbTop | dcbBottom | dcbLeft | dcbRight
    }

    /// <summary>
    /// This is a WCF contract. Renaming operations or reordering parameters breaks existing
    /// clients.
    /// </summary>
    [ServiceContract]
    public interface IUserLogInterface
    {
        [OperationContract]
        void AddLogMessage(MessageCategory category, Int32 coreID, UInt32 modelID, DateTime timestamp, JournalType type, string message);

        [OperationContract]
        void AddStatusMessage(Int32 coreID, UInt32 modelID, string message);
    }

    /// <summary>
    /// This is a WCF contract. The tunnel is identified by the forwarded local port together with
    /// the caller's process id, so both must match on status and end calls.
    /// </summary>
    [ServiceContract]
    public interface iosoSSHControlInterface
    {
        [OperationContract]
        sshConnectionStatus StartUsingSSHconnectionBySavedPrivacy(string connectionID, int iosoProcessPID, int LocalAgentPort, out int localForawardedPortForUse);

        [OperationContract]
        sshConnectionStatus StartUsingSSHconnectionByLoginAndPassword(string connectionID, int iosoProcessPID, string userName, string userPassword, int LocalAgentPort, out int localForawardedPortForUse);

        [OperationContract]
        sshConnectionStatus GetConnectionStatus(int localUsedForwardedPort, int iosoProcessPID);

        [OperationContract]
        void EndUsingSSHconnection(int localUsedForwardedPort, int iosoProcessPID);
    }

    /// <summary>
    /// Режим работы во взаимодействии с Агентом.
    /// </summary>
    public enum IosoConnectionModes
    {
        /// <summary>
        /// TCPRaw is 0 and therefore the default mode.
        /// </summary>
        TCPRaw,
        SSHcommand
    }

    public delegate bool nmWindowProcDelegate(ref System.Windows.Forms.Message m);

    /// <summary> Коллекция кодов возврата </summary>
    public enum sshConnectionStatus
    {
        /// <summary>
        /// accessGranted is 0, the default value. A status that was never assigned therefore reads
        /// as granted.
        /// </summary>
        accessGranted,
        unknownIOSOConnection,
        badIOSOConnection,
        notFound,
        otherNetworkError,
        badSSHHostOrPort,
        accessDenied,
        connectionBroken,
        startPlinkError,
        plinkTimeout,
        plinkCriticalError
    }

    /// <summary>
    /// Состояние запускаемого программного кода.
    /// </summary>
    public enum ProgrammStatus
    {
        /// <summary>
        /// Скрипт выполняет действия до расчета модели.
        /// </summary>
        psBeforeRunModel,
        /// <summary>
        /// Скрипт выполняет действия когда модель рассчитывается.
        /// </summary>
        psRunModel,
        /// <summary>
        /// Скрипт выполняет действия после расчета модели.
        /// </summary>
        psAfterRunModel,
        /// <summary>
        /// Values follow declaration order, and psUnknown is last, not 0.
        /// </summary>
        psAfterErrorRunModel,
        psUnknown
    }

    /// <summary>
    /// Возвращаемая запись из журнала.
    /// </summary>
    public enum JournalType
    {
        /// <summary>
        /// Непосредственно сообщения из IOSO - <c>Journal_class::print_info()</c>,
        /// </summary>
        General,
        /// <summary>
        /// These are the process output streams, as distinct from General journal messages.
        /// </summary>
        StdOut,
        StdError
    }
    /// <summary>
    /// Состояния записи в журнале.
    /// </summary>
    public enum MessageCategory
    {
        /// <summary>
        /// IOSO выдает информацию в журнал - <c>Journal_class::out()</c>,
        /// </summary>
        Information,
        /// <summary>
        /// IOSO выдает сообщение об ошибке работы приложения - <c>Journal_class::err()</c>.
        /// </summary>
        Error,
        /// <summary>
        /// IOSO выдает сообщение об ошибке работы математического кода - <c>Journal_class::warning()</c>.
        /// </summary>
        Warning,
        /// <summary>
        /// The numeric values are 0 to 4 in declaration order, with CriticalError equal to 3.
        /// </summary>
        CriticalError,
        /// <summary>
        /// IOSO выдает сообщение об остановленном расчете - lm::Journal::err(stopcalcexception).
        /// In this case the log message cannot be written by NM without (!!!) interaction with the File system.
        /// The messages from IOSO should be merged with NM's .log.
        /// </summary>
        Stop
    }

    public enum nmCompareType
    {
        Auto,
        String,
        Double,
        Integer,
        Object,
        DataTime
    }

    /// <summary>
    /// This holds separate check results for the input side and the output side of a row.
    /// </summary>
    public struct nmRowCheckRetValInfo
    {
        public nmRowCheckRetVal In;
        public nmRowCheckRetVal Out;
    }

    public enum nmRowCheckRetVal
    {
        /// <summary>
        /// Empty is 0, the default for both fields of nmRowCheckRetValInfo.
        /// </summary>
        Empty,
        Partial,
        Full,
        Abnormal
    }

    /// <summary>
    /// The values are byte-sized with explicit numbers. Keep them fixed if they are stored.
    /// </summary>
    public enum nmVarType : byte
    {
        Empty = 0,
        String = 1,
        Integer = 2,
        Double = 3,
        Boolean = 4
    }
}
