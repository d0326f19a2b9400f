using System;

namespace nmShared
{
    /// <summary>Возвращаемые значения для управляющих функций</summary>
    public enum ReturnVal {
        ///<summary>Если возвразать энумератор из WorkFuction работа будет дальше идти </summary>
        rvContinueFunc = 0, 
        /// <summary>Если возвразать энумератор из WorkFuction работа будет закончена, следующие точки просмотрены не будут, но будет вызвана функция AfterEndCalculate </summary>
        rvReturnFromFunc = 1, 
        /// <summary>Если возвразать энумератор из WorkFuction работа будет закончена, следующие точки просмотрены не будут, и функция AfterEndCalculate вызвана не будет </summary>
        rvEndCalc = 2};
  

    /// <summary>Состояние программы</summary>
    public enum ProgrammStatus
    {
        ///<summary>Перед запуском модели</summary>
        psBeforeRunModel,
        ///<summary>Во время расчёта модели</summary>
        psRunModel,
        ///<summary>После запуска модели. Если выполнены все условия</summary>
        psAfterRunModel,
        ///<summary>После завершения модели по ошибке. Если нужно выполнить какие-то действия при восстановлении (подключили модель), 
        ///так как во время работы модели с ошибкой ничего прерваться не может</summary>
        psAfterErrorRunModel,
        /// <summary>Состояние не известно, дополнительное условие не задано </summary>
        psUnknown
    }

    /// <summary>
    /// Контроль за точками останова и исполняемым функциями
    /// </summary>
    [Serializable]
    public class ProgramManager
    {
        /// <summary>Текущий статус программы</summary>
        private ProgrammStatus m_psCurStatus = ProgrammStatus.psUnknown;
        /// <summary>После какого состояния программу необходимо прервать </summary>
        private ProgrammStatus m_psAbortAfterStatus = ProgrammStatus.psUnknown;
        /// <summary>Дополнительный статус, позволяющий обработать выполнение кода извне проекта</summary>
        private ProgrammStatus m_psAdditionalStatus = ProgrammStatus.psUnknown;

        /// <summary>Число для блокировки программы</summary>
        private int m_iLock; 
        /// <summary>Флаг, показывающий, что нужно переинициализировать программу после следующего шага </summary>
        private bool m_bReinit;
        /// <summary>Флаг, показывающий, что шаг после запроса переинициализации уже пройден</summary>
        private bool m_bNextStep;
        /// <summary>Флаг, показывающий, что нужно прервать сразу - предназначен для прерывания расчёта по вешней команде</summary>
        private bool m_bAbortImmediately;
        /// <summary>Код возвращаемого значения</summary>
        private ReturnVal m_RetProgVal;
        /// <summary>Код возвращаемого значения</summary>
        private ReturnVal m_RetVal;

        /// <summary>Переинициализировать при необходимости программу</summary>
        private void TryReInit()
        {
            // Reinitialisation takes two calls after AbortAfter(..., true). The first only arms it
            // and resets m_RetVal to continue. The next one runs Init, which also clears the abort
            // target and the return values.
            if (m_bReinit && m_bNextStep)
                Init();
            else
                if (m_bReinit)
                {
                    m_RetVal = ReturnVal.rvContinueFunc;
                    m_bNextStep = true;
                }
        }

        /// <summary>Функция, которую нужно обязательно вызывать перед запуском модели</summary>
        public ReturnVal BeforeRunModel()
        {
            TryReInit();
            // The status is set before waiting, so GetCurStatus reports this point while the run
            // is paused.
            m_psCurStatus = ProgrammStatus.psBeforeRunModel;
            WaitUser();
            // This is checked after the wait, so an AbortAfter issued during the pause still
            // applies here. The target status gets m_RetProgVal; every other call gets m_RetVal.
            if (m_psAbortAfterStatus == m_psCurStatus)
                return m_RetProgVal;
            else
                return m_RetVal;
        }

        /// <summary>Функция, которую нужно обязательно вызывать при расчете модели</summary>
        public ReturnVal OnRunModel()
        {
            TryReInit();
            m_psCurStatus = ProgrammStatus.psRunModel;
            // Never blocks and always continues; only the status is recorded.
            return ReturnVal.rvContinueFunc;
        }

        /// <summary>Функция, которую нужно обязательно вызывать после запуска модели</summary>
        public ReturnVal AfterRunModel()
        {
            TryReInit();
            m_psCurStatus = ProgrammStatus.psAfterRunModel;
            WaitUser();
            if (m_psAbortAfterStatus == m_psCurStatus)
                return m_RetProgVal;
            else
                return m_RetVal; 
        }

        /// <summary>Текущий статус расчета</summary>
        /// <returns></returns>
        public ProgrammStatus GetCurStatus()
        {
            // A status other than psUnknown overrides the run status until
            // SetAddStatus(psUnknown), Init or AbortImmediately.
            if (m_psAdditionalStatus != ProgrammStatus.psUnknown)
                return m_psAdditionalStatus;
            else
                return m_psCurStatus;
        }

        /// <summary> Установка состояния ожидания</summary>
        /// <param name="ps">состояния, при котором нужно приостановить программу</param>
        /// <param name="RetVal">Значение, которое будет возвращено при следующем запуске </param>
        public void AbortAfter(ProgrammStatus ps, ReturnVal RetVal)
        {
            AbortAfter(ps, RetVal, false);
        }

        /// <summary> Установка состояния ожидания</summary>
        /// <param name="ps">состояния, при котором нужно приостановить программу</param>
        /// <param name="RetVal">Значение, которое будет возвращено при следующем запуске</param>
        /// <param name="bReInit">Флаг, сигнализирующий о необходимости переинициализации программы после того как функция вернет значение </param>
        public void AbortAfter(ProgrammStatus ps, ReturnVal RetVal, bool bReInit)
        {
            // Clearing m_bNextStep means a new request always needs two more step calls before
            // Init runs.
            m_bReinit = bReInit;
            m_bNextStep = false;
            m_RetProgVal = RetVal;
            m_psAbortAfterStatus = ps;
        }

        /// <summary>Добавить блокировку программы</summary>
        public void Lock()
        {
            // Locks nest, so each Lock needs its own UnLock before WaitUser lets the run go on.
            m_iLock++;
        }

        /// <summary>Снять блокировку программы</summary>
        public void UnLock()
        {
            // Extra UnLock calls are ignored, and the count never drops below zero.
            if (m_iLock <= 0)
            {
                m_iLock=0;
                return;
            }
            m_iLock--;
        }

        /// <summary>Проверка программы на блокировку</summary>
        public bool Locked()
        {
            return (m_iLock > 0);
        }

        /// <summary>Ожидание запуска программы, если программа в режиме ожидания</summary>
        public void WaitUser()
        {
            // Polls every 50 ms until all locks are released. BeforeRunModel and AfterRunModel
            // block here.
            while (Locked())
            {
                nmThreadHlpr.WaitMSec(50,true);
            }
        }

        /// <summary>
        /// Функция прерывает любое выполнение кода и возвращает метке rvEndCalc
        /// Вызывать ТОЛЬКО для прерывания расчёта по вешней команде
        /// </summary>
        public void AbortImmediately()
        {
            // With no abort target, BeforeRunModel and AfterRunModel return m_RetVal, which is now
            // rvEndCalc.
            m_psAbortAfterStatus = ProgrammStatus.psUnknown;
            m_psAdditionalStatus = ProgrammStatus.psUnknown;
            m_RetVal = ReturnVal.rvEndCalc;
            m_bReinit = false;
            m_bNextStep = false;

            // The flag stays set until Init.
            m_bAbortImmediately = true;

            // Dropping every lock releases any thread waiting in WaitUser.
            m_iLock = 0;
        }

        /// <summary>
        /// Функция позвращает true если прервать сразу - предназначено для ошибки 
        /// наблюдения за спец. процессом в iosoRegime
        /// </summary>
        public bool IsAbortImmediately
        {
            get
            {
                return m_bAbortImmediately;
            }
        }

        /// <summary>Установить возвращаемое значение при следующем цикле</summary>
        /// <param name="rv">значение, вернуть его при следующем цикле</param>
        public void SetRetVal(ReturnVal rv)
        {
            m_RetVal = rv;
        }

        /// <summary>Установить дополнительное условие выхода</summary>
        public void SetAddStatus(ProgrammStatus ps)
        {
            m_psAdditionalStatus = ps;
        }

        /// <summary>Инициализация</summary>
        public void Init()
        {
            // The lock count is not reset, so a paused program stays paused across Init.
            m_RetProgVal = ReturnVal.rvContinueFunc;
            m_RetVal = ReturnVal.rvContinueFunc;
            m_psCurStatus = ProgrammStatus.psUnknown;
            m_psAbortAfterStatus = ProgrammStatus.psUnknown;
            m_psAdditionalStatus = ProgrammStatus.psUnknown;
            m_bReinit = false;
            m_bNextStep = false;
            m_bAbortImmediately = false;
        }
    }
}
