using System.Collections.Generic;
using System.Xml.Linq;
using Renci.SshNet;
namespace nmShared
{
    /// <summary>
    /// Интерфейс для шага запуска внешнего скрипта или исполняемого файла с данными по клиетской стороне
    /// </summary>
    public interface IScriptPippelineStep
    {
        /// <summary>
        /// Имя шага
        /// </summary>
        string StepName
        {
            get;
            set;
        }

        /// <summary>
        /// Тип запускаемого шага
        /// </summary>
        string StepType
        {
            // Get only: the step kind is fixed by the implementing class, while StepName can be
            // changed.
            get;
        }

        /// <summary>
        /// Восстановить состояние запускаемого шага из XML
        /// </summary>
        /// <param name="scriptStep">XML-узел</param>
        void ReadFromXElement(XElement scriptStep);

        /// <summary>
        /// Сохранить состояние запускаемого шага в XML
        /// </summary>
        /// <returns>XML-узел</returns>
        XElement WriteToXElement();

        /// <summary>
        /// Сохранить состояние запускаемого шага в HTML
        /// </summary>
        /// <returns></returns>
        string WriteAsHTML();

        /// <summary>
        /// Инициализировать переменные для запуска шага
        /// </summary>
        /// <param name="conInfo">информация для коннекта к хосту по SSH</param>
        /// <param name="iTimeOut">время выполнения в сек</param>
        void InitStep(Renci.SshNet.ConnectionInfo conInfo, int iTimeOut);

        /// <summary>
        /// Признак того, что результат расчёта по каким-то причинам не удовлетворяет 
        /// пользователя и необходимо повторить расчёт на этом шаге. 
        /// </summary>
        /// <returns>true - результат расчёта нужно сбросить</returns>
        bool IsRepeatRequired();

        /// <summary>
        /// Вернуть шагу состояние "по умолчанию" - необходимо при перезапуске конвейера с начала
        /// </summary>
        void ResetToDefault();

        /// <summary>
        /// Подготовка шага к запуску
        /// </summary>
        /// <param name="commonVariables">Ссылка на общие переменые. Для каждой подстановки проверить этот список</param>
        /// <param name="inputFiles">Список входных файлов шага</param>
        /// <param name="outputFiles">Список выходных файлов шага</param>
        /// <returns>True - если нормально прошло</returns>
        bool PreProcess(ref Dictionary<string,string> commonVariables, List<sshFileDesc> inputFiles,
            List<sshFileDesc> outputFiles);

        /// <summary>
        /// Запуск шага
        /// </summary>
        /// <returns>True - если нормально прошло</returns>
        bool Execute();

        /// <summary>
        /// Постобработка результатов шага
        /// </summary>
        /// <param name="commonVariables">Ссылка на общие переменые</param>
        /// <returns>True - если нормально прошло</returns>
        bool PostProcess(ref Dictionary<string, string> commonVariables);

        /// <summary>
        /// Проверка кода возврата выполнения скрипта
        /// </summary>
        bool checkReturnValue
        {
            get;
            set;
        }

        /// <summary>
        /// Значение кода возврата выполнения скрипта, вернувшее которое повторяется расчёт шага
        /// </summary>
        string repeatReturnValue
        {
            // Held as a string, not a number, so how it is matched against the script's return
            // code is left to the implementation.
            get;
            set;
        }

        /// <summary>
        /// Время, засыпаемое в сек. перед повторным вызовом шага
        /// </summary>
        int timeOutBeforeRepeat
        {
            // In seconds, like the timeout passed to InitStep.
            get;
            set;
        }

        /// <summary>
        /// Признак того, что шаг обрабатывается даже если расчет был принудительно прерван
        /// </summary>
        bool runIfCloseApp { get; set; }
    }
}
