/*
 * Provides the core controller's event raising, logging, project setup, calculation-node creation,
 * the parametric-study loop and the pre-run license and task checks. Each Raise method logs its
 * name and forwards its arguments to subscribers through MTDelegate.Invoke; the bool-returning
 * ones answer true when nobody subscribes. Init wires the dispatcher log, the stop timer and the
 * external task-change event. CalcNodeInit builds one nmThreadCoreCls per used node, gives each
 * its own project copy and publishes the array under _arrCores_LocObject. StartParamCalcInternal
 * then loops until the application exits or the study ends, reusing an already calculated point or
 * handing the next point to the first ready core. CheckLicenseLimit and CheckBeforeTaskRun stop at
 * the first failed check, showing a message and returning false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Timers;

using System.Linq;

using norteNo;
using iosoLog;
using nmNetworkTools;
using nmProjInfo;
using nmOptimizerLib;
using nmMUI;
using nmSharedConst;
using nmShared;
using nmTextView;
using nmThreadCore;
using nmWinControls;

//------------------------------------------------------------------------------
//
//  main control. реализация
//
//------------------------------------------------------------------------------

namespace nmCore
{
    public partial class nmCoreCls
    {
        #region Event RaiseOnParamProtocolUpdate

            #region EventHandling

        /// <summary>
        /// Вызывает событие OnParamProtocolUpdate
        /// </summary>
        /// <param name="sender"></param>
        protected void RaiseOnParamProtocolUpdate(object sender,
                    nmCalcProtocolPoint p, nmCalcProtocolPoint pOld,
                    string currentPointTmpSafeFilesDir)
        {
            // Every Raise method first writes its own name to the main log, so the log shows the
            // order of events even when nobody subscribes.
            this.AddToLog("MainCore: RaiseOnParamProtocolUpdate");
            // The safe-file folder is moved only when the new point's protocol reports
            // State.Normal; for any abnormal state this step is skipped, but subscribers are still
            // notified below.
            if (p.Protocol.IsAbnormal(true) == nmProtocolPoint.State.Normal)
            {
                nmModelSafeFileInfo.MoveSafeFilesFolderAfterPointCalculation(this.m_ProjInfo, this.TaskCalcIsRunning,
                    p, pOld, currentPointTmpSafeFilesDir, true);
            }

            // Subscribers receive sender, the new point and the temporary directory; pOld is used
            // only for the folder move above and is not passed on. The order of the object array
            // must match the handler's parameter list.
            if (OnParamProtocolUpdate != null)
                MTDelegate.Invoke(OnParamProtocolUpdate, new object[] { sender, p, currentPointTmpSafeFilesDir });
        }
            #endregion EventHandling

        #endregion Event RaiseOnParamProtocolUpdate


        #region Event RaiseOnTaskModify

        #region EventHandling

        /// <summary>
        /// Вызывается при обновлении информации о задаче.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        public event nmCoreEventHandler_OnTaskModify OnTaskModify;

        /// <summary>
        /// Вызывает событие OnTaskModify
        /// </summary>
        /// <param name="sender"></param>
        protected void RaiseOnTaskModify(object sender)
        {
            this.AddToLog("MainCore: RaiseOnTaskModify");
            // With no subscribers the event is null and the method only logs.
            if (OnTaskModify != null)
            {
                MTDelegate.Invoke(OnTaskModify, new object[] { sender });
            }
        }

        /// <summary>
        /// Shortcut that reports this controller as the sender; the other parameterless Raise
        /// overloads follow the same pattern.
        /// </summary>
        protected void RaiseOnTaskModify()
        {
            this.RaiseOnTaskModify(this);
        }

        #endregion EventHandling

        #endregion Event RaiseOnTaskModify


        #region Event RaiseBeforeLoadRevorgRezFile

        #region EventHandling

        /// <summary>
        /// Вызывается, перед началом обработки файла с информацией о шаге ревоенации.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        public event nmCoreEventHandler_BeforeLoadRevorgRezFile BeforeLoadRevorgRezFile;

        /// <summary>
        /// Вызывает событие BeforeLoadRevorgRezFile
        /// </summary>
        /// <param name="sender"></param>
        protected void RaiseBeforeLoadRevorgRezFile(object sender)
        {
            this.AddToLog("MainCore: RaiseBeforeLoadRevorgRezFile");
            if (BeforeLoadRevorgRezFile != null)
            {
                // Handlers receive only the sender; any details of the step file must be read from
                // the sender's state.
                MTDelegate.Invoke(BeforeLoadRevorgRezFile, new object[] { sender });
            }
        }

        /// <summary>
        /// Passes this controller as the sender.
        /// </summary>
        protected void RaiseBeforeLoadRevorgRezFile()
        {
            this.RaiseBeforeLoadRevorgRezFile(this);
        }

        #endregion EventHandling

        #endregion Event RaiseBeforeLoadRevorgRezFile


        #region Event RaiseAfterLoadRevorgRezFile

        #region EventHandling

        /// <summary>
        /// Вызывается, после окончания обработки файла с информацией о шаге ревоенации.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        public event nmCoreEventHandler_AfterLoadRevorgRezFile AfterLoadRevorgRezFile;

        /// <summary>
        /// Вызывает событие AfterLoadRevorgRezFile
        /// </summary>
        /// <param name="sender"></param>
        protected void RaiseAfterLoadRevorgRezFile(object sender)
        {
            this.AddToLog("MainCore: RaiseAfterLoadRevorgRezFile");
            if (AfterLoadRevorgRezFile != null)
            {
                // Paired with RaiseBeforeLoadRevorgRezFile; subscribers can bracket the loading of
                // the step file with these two notifications.
                MTDelegate.Invoke(AfterLoadRevorgRezFile, new object[] { sender });
            }
        }

        /// <summary>
        /// Passes this controller as the sender.
        /// </summary>
        protected void RaiseAfterLoadRevorgRezFile()
        {
            this.RaiseAfterLoadRevorgRezFile(this);
        }

        #endregion EventHandling

        #endregion Event RaiseAfterLoadRevorgRezFile


        #region Event RaiseOnStartRevorg

        #region EventHandling

        /// <summary>
        /// Вызывается, по начала выполнения ревоенации.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        public event nmCoreEventHandler_OnStartRevorg OnStartRevorg;

        /// <summary>
        /// Вызывает событие OnStartRevorg
        /// </summary>
        /// <param name="sender"></param>
        protected void RaiseOnStartRevorg(object sender)
        {
            this.AddToLog("MainCore: RaiseOnStartRevorg");
            if (OnStartRevorg != null)
            {
                // Dispatched the same way as the other notifications, through MTDelegate.Invoke
                // with the sender as the only argument.
                MTDelegate.Invoke(OnStartRevorg, new object[] { sender });
            }
        }

        /// <summary>
        /// Passes this controller as the sender.
        /// </summary>
        protected void RaiseOnStartRevorg()
        {
            this.RaiseOnStartRevorg(this);
        }

        #endregion EventHandling

        #endregion Event RaiseOnStartRevorg


        #region Event RaiseOnModelAllInParamsPresent

        #region EventHandling

        /// <summary>
        /// Вызывается перед запуском модели на выполнение расчета. Вернет false если не все входные данные модели есть в наличии.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        /// <param name="uiModelID">Идентификатор модели</param>
        /// <returns>Разлочить(true) или не разлочить(false) флаг o.IsRunning выходного параметра</returns>
        public event nmCoreEventHandler_OnModelAllInParamsPresent OnModelAllInParamsPresent;

        /// <summary>
        /// Вызывает событие OnModelAllInParamsPresent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="uiModelID">Идентификатор модели</param>
        protected bool RaiseOnModelAllInParamsPresent(object sender, uint uiModelID)
        {
            this.AddToLog("MainCore: RaiseOnModelAllInParamsPresent");
            // Without subscribers the answer is true, so a model run is treated as having all its
            // inputs present.
            if (OnModelAllInParamsPresent != null)
            {
                // The handler's result is unboxed to bool; a handler that returns null or a
                // non-bool value makes this cast throw.
                return (bool)MTDelegate.Invoke(OnModelAllInParamsPresent, new object[] { sender, uiModelID });
            }
            else
                return true;
        }

        /// <summary>
        /// Passes this controller as the sender together with the model ID.
        /// </summary>
        protected bool RaiseOnModelAllInParamsPresent(uint uiModelID)
        {
            return this.RaiseOnModelAllInParamsPresent(this, uiModelID);
        }

        #endregion EventHandling

        #endregion Event RaiseOnModelAllInParamsPresent


        #region Event RaiseOnServerTimeout

        #region EventHandling

        /// <summary>
        /// Вызывается перед перевычислением отчета о выполнении расчета моделей на удаленном сервере\r\nВозвращает False, чтобы ждать перевычисления иначе True.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        /// <param name="stwController"><see cref="nmServerTimeoutWaiting"/></param>
        /// <returns>Разлочить(true) или не разлочить(false) флаг o.IsRunning выходного параметра</returns>
        public event nmCoreEventHandler_OnServerTimeout OnServerTimeout;

        /// <summary>
        /// Вызывает событие OnServerTimeout
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="stwController"><see cref="nmServerTimeoutWaiting"/></param>
        /// <returns></returns>
        protected bool RaiseOnServerTimeout(object sender, nmServerTimeoutWaiting stwController)
        {
            this.AddToLog("MainCore: RaiseOnServerTimeout");
            // With no subscriber the method answers true, the same as a handler that chooses not
            // to wait.
            if (OnServerTimeout != null)
            {
                return (bool)MTDelegate.Invoke(OnServerTimeout, new object[] { this, stwController });
            }
            return true;
        }

        protected bool RaiseOnServerTimeout(nmServerTimeoutWaiting stwController)
        {
            // Passes this controller as the sender together with the waiting controller.
            return this.RaiseOnServerTimeout(this, stwController);
        }

        #endregion EventHandling

        #endregion Event RaiseOnServerTimeout


        #region Event RaiseOnCheckCalcModuleVersions

        #region EventHandling

        /// <summary>
        /// Срабатывает при первом обращении к модели/программе после редактирования задачи.
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        /// <param name="e"><see cref="OnCheckCalcModuleVersionsEventArgs"/></param>
        /// <returns>true, чтобы выполнить проверку иначе false</returns>
        public event nmCoreEventHandler_OnCheckCalcModuleVersions OnCheckCalcModuleVersions;

        /// <summary>
        /// Вызывает событие OnCheckCalcModuleVersions
        /// </summary>
        /// <param name="sender">Объект инициатор события</param>
        /// <param name="e"><see cref="OnCheckCalcModuleVersionsEventArgs"/></param>
        /// <returns></returns>
        protected bool RaiseOnCheckCalcModuleVersions(object sender, OnCheckCalcModuleVersionsEventArgs e)
        {
            this.AddToLog("MainCore: RaiseOnCheckCalcModuleVersions");
            // Returns true when nobody subscribes, so the version check counts as requested by
            // default.
            if (OnCheckCalcModuleVersions != null)
            {
                // The handler's result is unboxed to bool, so every subscriber must return a bool
                // value.
                return (bool)MTDelegate.Invoke(OnCheckCalcModuleVersions, new object[] { sender, e });
            }
            return true;
        }

        /// <summary>
        /// Passes this controller as the sender together with the event arguments.
        /// </summary>
        protected bool RaiseOnCheckCalcModuleVersions(OnCheckCalcModuleVersionsEventArgs e)
        {
            return this.RaiseOnCheckCalcModuleVersions(this, e);
        }

        #endregion EventHandling

        #endregion Event RaiseOnCheckCalcModuleVersions


        #region Log

        #region Protected
        /// <summary>
        /// Reading returns only the main log's flag; writing sets the same flag on the main log,
        /// the dispatcher log and the secondary log.
        /// </summary>
        public  bool LogIsLocked
        {
            get
            {
                return this.m_Log.Locked;
            }
            set
            {
                // Chained assignment writes one value to all three logs; it relies on
                // _dispatcher.Log already existing, which Init creates.
                this.m_Log.Locked = this._dispatcher.Log.Locked = m_Log2.Locked = value;
                // The optimizer exists only after ProjInfo has been set the first time; before
                // that only the logs are locked. Thread cores copy this flag once when they are
                // created in CalcNodeInit, so later changes made here do not reach existing cores.
                if (this.m_nmoOptimizer != null)
                {
                    this.m_nmoOptimizer.LogIsLocked = value;
                }
            }
        }

        /// <summary>
        /// Clears the main and secondary logs unconditionally and the dispatcher log only when it
        /// has been created.
        /// </summary>
        public void ClearLog()
        {
            this.m_Log.Clear();
            this.m_Log2.Clear();
            if (this._dispatcher.Log != null)
                this._dispatcher.Log.Clear();
        }
        private void AddToLog(string sStr)
        {
            this.m_Log.Add(sStr);
        }

        /// <summary>
        /// assert defaults to true, so a plain call with an exception is logged as an assertion.
        /// </summary>
        private void AddToLog(string sStr, Exception e, bool assert = true)
        {
            this.m_Log.Add(sStr, e, assert);
        }

        /// <summary>
        /// Adds a message whose assertion flag is chosen by the caller, without an exception
        /// object.
        /// </summary>
        private void AddToLogAssertIf(string sStr, bool assert)
        {
            this.m_Log.Add(sStr, assert);
        }

        /// <summary>
        /// Always logs with the assertion flag set.
        /// </summary>
        private void AddToLogAssert(string sStr)
        {
            AddToLogAssertIf(sStr, true);
        }

        /// <summary>
        /// Writes to the secondary log a snapshot of the selected task's counters, e.g.
        /// "StartParamCalcInternal, m_pmBraker.IsAbortImmediately: t.CalcProtocol.Count - 12;
        /// t.iEndedCalcCnt - 10".
        /// </summary>
        private void AddToLog2(string sStr)
        {
            nmTaskInfo t = this.m_ProjInfo.Tasks.SelectedTask;
            // With no selected task nothing is logged at all.
            if (t == null)
                return;
            string sMessage = String.Format("t.CalcProtocol.Count - {0}; t.iEndedCalcCnt - {1}",
                t.CalcProtocol.Count, t.iEndedCalcCnt);
            this.m_Log2.Add(sStr + ": " + sMessage);
        }
        #endregion Protected

        #region Private
        /// <summary>
        /// The visual log helpers forward to static nmLog methods, so they act on one shared visual
        /// log rather than on this instance's logs.
        /// </summary>
        private void LogClearVisual()
        {
            nmLog.ClearVisual();
        }

        private void LogAddVisual(string msg)
        {
            nmLog.AddVisual(msg);
        }

        /// <summary>
        /// Per-core entries are keyed by the core name string; CalcNodeInit adds one entry for each
        /// core it creates, and the status and counter helpers below use the same key.
        /// </summary>
        private void LogAddCore(string ip)
        {
            nmLog.AddCore(ip);
        }

        private void LogSetCoreStatus(string ip, string status)
        {
            nmLog.SetCoreStatus(ip, status);
        }

        private void LogIncCoreCalcNum(string ip)
        {
            nmLog.IncCoreCalcNum(ip);
        }
        #endregion Private
        #endregion Log

        #region Private members
        /// <summary>
        /// Returns the result of nmCalcService.Start unchanged.
        /// </summary>
        private bool StartService()
        {
            return nmCalcService.Start();
        }

        /// <summary>
        /// Stops the calculation service through nmCalcService.Stop; nothing is returned.
        /// </summary>
        private void StopService()
        {
            nmCalcService.Stop();
        }

        #endregion Private members

        #region Public properties

        public string ProjFilePath
        {
            set
            {
                // The path is stored first and only then is the read-only mode applied from
                // nmProjInfoCls.ReadOnlyProj.
                m_ProjInfo.ProjFilePath = value;
                iosoPath.SetReadonlyMode(nmProjInfoCls.ReadOnlyProj);
            }
            get
            {
                return m_ProjInfo.ProjFilePath;
            }
        }

        #endregion Public properties

        #region Ctor+Init

        /// <summary>
        /// Must run before LogIsLocked is assigned, because that setter writes to _dispatcher.Log,
        /// which is created here.
        /// </summary>
        protected void Init(string tag)
        {
            Tag = tag;
            
            // The revorg helper is bound to this controller's session ID.
            m_Revogr = new nmRevogr(this._sessionId);
            // The dispatcher gets its own log file, named from the "_dispatcher" suffix.
            this._dispatcher.Log = new nmLog(nmLogFileName.GenCoreLogFileName("_dispatcher"), false, true);
            this._dispatcher.OnMessage += new iosoDispatcher.EventHandler_OnMessage(this._dispatcher_OnMessage);

            // System.Timers.Timer measures Interval in milliseconds, so the stop check fires every
            // 500 ms once the timer is enabled.
            this._timerCalcStop.Interval = 500;
            this._timerCalcStop.Elapsed += new ElapsedEventHandler(this._timerCalcStop_Elapsed);
            // Subscribing to a static event keeps this instance referenced by that event for as
            // long as the handler stays attached.
            iosoExternalManagement2.ModifyCurrentTask += new EventHandler_ModifyCurrentTask(this.iosoExternalManagement2_ModifyCurrentTask);
            this.CreateMainClientObject();
        }
        #endregion Ctor+Init

        #region Helper function
        /// <summary>
        /// Resets all per-calculation state: calculation type, break controller, counters, the
        /// abnormal-point markers, the revorg type and both completed-point lists.
        /// </summary>
        private void ReinitCalcInfo()
        {
            m_CalcType = nmThreadCore.nmCalcType.None;
            m_pmBraker.Init();
            m_iOutFilesCnt = 0;
            m_bIsCalcIterEnd = false;
            // -1 means no serial number has been seen yet.
            m_iPrevSerNum = -1;
            m_bIsPrtclPntAbnormal = false;
            // -1 means no abnormal protocol point is recorded.
            m_iProtocolPointAbnormalIndex = -1;
            m_iCallNum = 0;
            m_CurRvgrType = RvgrType.rtNone;
            this.alCompletedPointsClear();
            this.alCompletedPointsCacheClear();
            // In exlmode every Excel-type model gets empty run keys and is set to run on every
            // call. Because the ProjInfo setter calls this before storing the new value, this loop
            // works on the project that is being replaced.
            if (this.m_ProjInfo != null && this.m_ProjInfo.Mode == nmProjectMode.exlmode)
            {
                foreach (nmModelInfo m in this.m_ProjInfo.Models)
                {
                    if (m.ModelTypeGuid == nmModelTypeGuides.mcrsftExcelModel)
                    {
                        m.RunKeys = "";
                        m.ExeRunType = nmFileExeRunType.RunToEveryCall;
                    }
                }
            }
        }

        /// <summary>
        /// Assigning the same reference does nothing, so no calculation state is reset.
        /// </summary>
        public nmProjInfoCls ProjInfo
        {
            set
            {
                if (value == m_ProjInfo)
                {
                    return;
                }
                // Reset happens before the new project is stored.
                ReinitCalcInfo();
                m_ProjInfo = value;
                // The optimizer and its event wiring are created only once, on the first
                // assignment; later projects reuse the same optimizer.
                if (m_nmoOptimizer == null)
                {
                    m_nmoOptimizer = new nmOptimizerLib.nmOptimizer();
                    // инициализация событий
                    OptimizerInitEvents();
                    RevorgInitEvents();
                }
            }
            get
            {
                return m_ProjInfo;
            }
        }

        protected nmThreadCore.nmCalcType CalcType
        {
            get
            {
                return m_CalcType;
            }
        }

        /// <summary>
        /// Имеет ли MainCtl моделей или задач запущенных на расчет
        /// </summary>
        public  bool IsRunning
        {
            get
            {
                // True while either a task calculation or a parametric calculation is running.
                return this.TaskCalcIsRunning || this.ParamCalcIsRunning;
            }
        }

        protected bool ProjExists
        {
            get
            {
                // True once any project has been assigned.
                return (m_ProjInfo != null);
            }
        }

        protected Control WindowOwner
        {
            set
            {
                m_WindowOwner = value;
            }
            get
            {
                return m_WindowOwner;
            }
        }

        /// <summary>
        /// Requires a project to be assigned, since m_ProjInfo is used without a null check.
        /// </summary>
        protected void ProjTmpInfoClear()
        {
            m_ProjInfo.ProjTmpInfoClear();
        }

        /// <summary>
        /// Оболочка метода <see cref="IsTaskInPreworkMode(bool)"/>
        /// </summary>
        /// <returns></returns>
        protected bool IsTaskInPreworkMode()
        {
            // Checks the prework state without showing a message.
            return IsTaskInPreworkMode(false);
        }

        /// <summary>
        /// Есть ли незакрытые опции для проведения реворка
        /// </summary>
        /// <returns></returns>
        protected bool IsTaskInPreworkMode(bool bShowMessage)
        {
            // The conditions are checked left to right, so a missing project, a missing task list
            // or no selected task yields false without touching SelectedTask.
            if (m_ProjInfo != null &&
                m_ProjInfo.Tasks != null &&
                m_ProjInfo.Tasks.SelectedExists &&
                m_ProjInfo.Tasks.SelectedTask.PreReworkMode)
            {
                // The message only informs the user; the result is true with or without it.
                if (bShowMessage)
                {
                    ShowMessageBox(nmMUISupport.nmMainCtlRunModyfyErr, nmMUISupport.nmMainCtlRunModyfyErrCaption, MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation, true);
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Removes a task's results: completed-point caches, the Pareto list and the calculation
        /// results are cleared, and a full task update is requested.
        /// </summary>
        protected void TotalRemove(nmTaskInfo nmti)
        {
            // Protocol entries are marked deleted only when the task's name matches the prework
            // copy's name, compared without regard to case through ToUpper.
            if (nmti.Name.ToUpper().Equals(this.m_ProjInfo.Tasks.PreReworkModeTaskCopy.Name.ToUpper()))
                this.m_ProjInfo.CalcProtocol.MarkAsDeletedByTask(nmti.ID);
            this.alCompletedPointsClear();
            this.alCompletedPointsCacheClear();
            nmti.ParetoDynamicList.Clear();
            nmti.ClearCalcResults();
            this.m_ProjInfo.Tasks.bFullUpdate = true;
        }

        /// <summary>
        /// Вызывается из потока параметрической функции
        /// </summary>
        protected void StartParamCalcThreadFunc()
        {
            // Thread body: starts the dispatcher, runs the parametric loop to its end, clears the
            // thread reference and then exits this thread's message loop with
            // Application.ExitThread.
            _dispatcher.Start();
            StartParamCalcInternal();
            _paramCalcThread = null;
            Application.ExitThread();
        }

        /// <summary>
        /// Возвращает количество ядер процессора для расчета моделей
        /// </summary>
        /// <returns></returns>
        private int CalcThreadCoreCount()
        {
            // Counts calculation nodes: in exlmode only CPU entries with bUsed set count, e.g. 4
            // entries with 3 in use give 3; any other mode always gives 1.
            int nNodes = 0;
            if (m_ProjInfo.Mode == nmProjectMode.exlmode)
            {
                int cnt = m_ProjInfo._alCPUArr.Count;
                for (int i = 0; i < cnt; i++)
                {
                    nmCPUDef nmcpu = (nmCPUDef)m_ProjInfo._alCPUArr[i];
                    if (nmcpu.bUsed)
                        ++nNodes;
                }
            }
            else 
            {
                nNodes = 1;
            }
            return nNodes;
        }

        /// <summary>
        /// Функция инициализации потоков для расчета вычислительных узлов
        /// </summary>
        /// <param name="calcType"></param>
        /// <returns></returns>
        private bool CalcNodeInit(nmCalcType calcType)
        {
            // Создаем потоки для отдельных процессоров
            alCompletedPointsClear();
            // Both completed-point lists are cleared before the nodes are built, so a new run
            // starts without earlier results.
            this.alCompletedPointsCacheClear();
            // Building use array of CPUs
            ArrayList alNodes = new ArrayList();
            // exlmode takes every used CPU entry; any other mode gets a single local node with no
            // connection.
            if (m_ProjInfo.Mode == nmSharedConst.nmProjectMode.exlmode)
            {
                int cnt = m_ProjInfo._alCPUArr.Count;
                for (int i = 0; i < cnt; ++i)
                {
                    nmCPUDef nmcpu = (nmCPUDef)m_ProjInfo._alCPUArr[i];
                    if (nmcpu.bUsed)
                    {
                        alNodes.Add(nmcpu);
                    }
                }
                // Makes sure a selected CPU exists, setting the default one when none is chosen.
                if (m_ProjInfo.SelectedCPU == null)
                    m_ProjInfo.SetDefaultSelectedCPU();
            }
            else
            {
                nmCPUDef nmcpu = new nmCPUDef();
                nmcpu.connection = null;
                nmcpu.bUsed = true;
                alNodes.Add(nmcpu);                
            }

            // With no used node an error is shown and false is returned; _arrCores keeps its
            // previous value.
            if (alNodes.Count <= 0)
            {
                ShowMessageBoxErr(nmMUISupport.csErrMsgCalcNodeNotDef, nmMUISupport.csErrCaptCalcNodeNotDef);
                return false;
            }
            // Maps each master node's connection ID to the number of CPU entries on that
            // connection, e.g. a master with 4 entries maps to 4. In exlmode each used node's
            // connection must have an entry here, because the core constructor below looks it up
            // by key.
            Dictionary<string, int> dictCpuThreadsCount = new Dictionary<string, int>();
            if (m_ProjInfo.Mode == nmSharedConst.nmProjectMode.exlmode)
            {
                // заполняем dictCpuThreadsCount
                nmCPUDef[] masters = nmProjInfo.nmMultiCPUHelper.GetMultiCPUMasterNodeArray(m_ProjInfo._alCPUArr);

                foreach (nmCPUDef m in masters)
                {
                    nmCPUDef[] lst = nmProjInfo.nmMultiCPUHelper.GetCpuNodeArray(m.connection,
                        this.m_ProjInfo._alCPUArr, true, false);
                    if (lst != null && lst.Length > 0)
                        dictCpuThreadsCount.Add(m.connection.GetUniqID(), lst.Length);
                }
            }
            // One tick-based string is shared by all cores created in this call.
            string time = DateTime.Now.Ticks.ToString();
            // Model processes are prepared for exactly as many nodes as were collected.
            nmThreadCoreCls.InitModelProcesses(this.m_ProjInfo.ModelsProcesses, alNodes.Count);
            nmThreadCoreCls[] arrCores = new nmThreadCoreCls[alNodes.Count];
            for (int i = 0; i < alNodes.Count; i++)
            {
                nmCPUDef node = (nmCPUDef)alNodes[i];
                // Each node receives a session ID derived from its position in the list.
                node.SessionId = ThreadCoreSessionIdByIndex(i);
                // Arguments: zero-based index, node, display name, the shared time string and the
                // thread count, which is 1 outside exlmode.
                nmThreadCoreCls tcore_i = new nmThreadCoreCls((uint)i, node,
                    node.GenerateCoreDisplayName(m_ProjInfo.Mode, i), time,
                    m_ProjInfo.Mode == nmProjectMode.exlmode ? dictCpuThreadsCount[node.connection.GetUniqID()] : 1);

                #region Init events
                // Tag, log lock and temp-directory flag are copied once here; later changes on
                // this controller are not passed to an existing core.
                tcore_i.Tag = this.Tag;
                arrCores[i] = tcore_i;
                tcore_i.LogIsLocked = this.LogIsLocked;
                tcore_i.NoClearCurrentPointFilesTmpDir = this.NoClearCurrentPointFilesTmpDir;
                
                // Every core's events are routed to this controller's ThreadCoreArr handlers, so
                // all cores report through the same methods.
                tcore_i.BeforeBreakCalculation += new nmCoreEventHandler_BeforeBreakCalculation(
                    this.ThreadCoreArr_BeforeBreakCalculation);
                tcore_i.AfterBreakCalculation += new nmCoreEventHandler_AfterBreakCalculation(
                    this.ThreadCoreArr_AfterBreakCalculation);
                tcore_i.OnContinueCalculation += new nmCoreEventHandler_OnContinueCalculation(
                    this.ThreadCoreArr_OnContinueCalculation);
                tcore_i.OnTerminateAllModels += new nmCoreEventHandler_OnTerminateAllModels(
                    this.ThreadCoreArr_OnTerminateAllModels);
                tcore_i.BeforeRunModels += new nmCoreEventHandler_BeforeRunModels(
                    this.ThreadCoreArr_BeforeRunModels);
                tcore_i.AfterRunModels += new nmCoreEventHandler_AfterRunModels(
                    this.ThreadCoreArr_AfterRunModels);
                tcore_i.OnInitModel += new nmCoreEventHandler_OnInitModel(
                    this.ThreadCoreArr_OnInitModel);
                tcore_i.OnRunModel += new nmCoreEventHandler_OnRunModel(
                    this.ThreadCoreArr_OnRunModel);
                tcore_i.OnCalcModel += new nmCoreEventHandler_OnCalcModel(
                    this.ThreadCoreArr_OnCalcModel);
                tcore_i.OnNetworkErrorBreak += new nmCoreEventHandler_OnNetworkErrorBreak(
                    this.ThreadCoreArr_OnNetworkErrorBreak);
                tcore_i.BeforeParamCalculation += new nmCoreEventHandler_BeforeParamCalculation(
                    this.ThreadCoreArr_BeforeParamCalculation);
                tcore_i.OnParamProtocolUpdate += new nmCoreEventHandler_OnParamProtocolUpdate(
                    this.ThreadCoreArr_OnParamProtocolUpdate);
                tcore_i.OnServerTimeout += new nmCoreEventHandler_OnServerTimeout(
                    this.ThreadCoreArr_OnServerTimeout);
                tcore_i.OnShowMessageBox += new nmThreadCoreEventHandler_OnShowMessageBox(
                    this.ThreadCoreArr_OnShowMessageBox);
                tcore_i.OnDialogConfirmAbnormalPoint += new nmThreadCoreEventHandler_OnDialogConfirmAbnormalPoint(
                    this.ThreadCoreArr_OnDialogConfirmAbnormalPoint);
                tcore_i.BreakCalculation += new nmThreadCoreEventHandler_BreakCalculation(
                    this.ThreadCoreArr_BreakCalculation);
                // Permission checks from the core are answered by tcore_CanDoAction.
                tcore_i.CanDoAction += new CanDoActionHandler(tcore_CanDoAction);
                #endregion

                
                
                // важно выполнить настройку регистрационной информации со стороны контроллера, а не по регистрации на сервере!
                tcore_i.SetRegInfo(this.RegInfo);
                // Each core works on its own copy of the project with all tasks, bound to that
                // node's connection; CoreNumber is 1-based, so index 0 becomes core 1.
                nmProjInfoCls t_projInfo = m_ProjInfo.CreateCopy(node.connection, nmProjInfoCls.iosoProjCopyTaskMode.All);
                t_projInfo.CoreNumber = i + 1;
                t_projInfo.LogCalcCore = this.m_Log;
                // The core is started with its copy before the next core is created.
                tcore_i.DoVerbRun(t_projInfo, this.WindowOwner, calcType);
               
                // Adds the core to the visual log under its core name.
                LogAddCore(tcore_i.CoreName);
            }
            // The array is published under the lock only after every core has been started, so
            // readers see either the previous array or the complete new one.
            lock (this._arrCores_LocObject)
            {
                _arrCores = arrCores;
                return true;
            }
        }

        /// <summary>
        /// Запуск расчета параметрических исследований в отдельном потоке
        /// </summary>
        protected void StartParamCalcInternal()
        {
            // Any point still flagged as in work is logged as an assertion and reset before the
            // loop starts.
            foreach (nmProtocolPoint p in m_ProjInfo.ParamStudioProtocol)
            {
                if (p.IsPointInWork)
                {
                    AddToLog("ASSERT! Не должно быть p.bPointInWork включенным во время вызова StartParamCalcInternal.");
                    p.IsPointInWork = false;
                }
            }
            // The call counter restarts at 0 for every study; it later tells an empty study from a
            // finished one.
            m_iCallNum = 0;
            iosoExternalManagement2.ReportFileProtocolMapSave();
            // When no point is waiting yet, the method waits for an external event first; it
            // returns on application exit, and an immediate abort breaks the calculation before
            // returning.
            if (m_ProjInfo.FindProtocolPointByParametricStudioCalc(-1) < 0)
            {
                iosoExternalManagement.Wait(iosoExternalManagement.WaitingModes.UseEvent);
                if (iosoExternalManagement.IsApplicationExiting)
                    return;
                if (m_pmBraker.IsAbortImmediately)
                {
                    DoVerbBreakInternal(nmMainVerbBreakModes.nmAbortImmediately);
                    return;
                }
            }
            nmProjInfoHelper.GetParams(m_ProjInfo, true, false, false);
            // Runs until the application exits; every other way out is an explicit return.
            while (!iosoExternalManagement.IsApplicationExiting)
            {
                // The search starts from -1 on every pass, so a negative result means no point is
                // waiting now.
                int i = -1;
                try
                {
                    // The search runs under a lock on the protocol list.
                    lock (m_ProjInfo.ParamStudioProtocol)
                    {
                        i = m_ProjInfo.FindProtocolPointByParametricStudioCalc(i);
                    }
                    if (i >= 0)
                    {
                        this.AddToLog("");
                        this.AddToLog("*********************************************************************");
                        this.AddToLog(String.Format("New parametric iteration. CallNum = {0}, ProtocolPointIndex = {1}", 
                            this.m_iCallNum, i));
                        // Counts points found during this study; the value is logged before it is
                        // incremented.
                        m_iCallNum++;
                    }
                }
                catch (Exception ex)
                {
                    // An exception during the search is logged and shown; i can stay -1, and then
                    // the pass goes on to the completion check.
                    string strErr = nmMUISupport.nmMainCtlRunModelErr + ex.Message.ToString() + " stack: " + ex.StackTrace;
                    AddToLog("ERROR! nmCoreCls.StartParamCalcInternal: " + strErr, ex, true);
                    ShowMessageBoxErr(strErr, nmMUISupport.nmMainCtlRunModelErrCaption); 
                }

                // No waiting point ends the study only once no core is calculating; otherwise the
                // loop waits and searches again.
                if (i < 0)
                {
                    if (!ThreadCoreActiveCalcExists())
                    {
                        nmWindowsFormsExtensions.SetTaskbarOverlayIcon(
                            this.FormFromControl(this.WindowOwner), SystemIcons.Information, string.Empty);
                        nmWindowsFormsExtensions.SetTaskbarProgressState(
                            this.FormFromControl(this.WindowOwner), Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState.Paused);
                        nmWindowsFormsExtensions.Status = nmMUISupport.IOSO_CalcStationStatus_Error;
                        // Zero calls means no point was ever found, so the error message and
                        // ErrorParamNotFound are reported; otherwise ParamCalcCompleted is
                        // reported, with its message box subject to the suppress flag.
                        if (m_iCallNum == 0)
                        {
                            nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMainCtlParamPointNotPresent;
                            ShowMessageBox(nmMUISupport.nmMainCtlParamPointNotPresent,
                                nmMUISupport.nmMainCtlParamCaption, true);
                            iosoExternalManagement.LastMessage = new iosoExternalManagement.MessageInfo(
                                iosoExternalManagement.MessageCodes.ErrorParamNotFound,
                                nmMUISupport.nmMainCtlParamPointNotPresent);
                        }
                        else
                        {
                            nmWindowsFormsExtensions.CalcStatusMessage = nmMUISupport.nmMainCtlParamCalcComplete;
                            if (nmCoreCls.SuppressMsg_nmMainCtlParamCalcComplete == false)
                            {
                                ShowMessageBox(nmMUISupport.nmMainCtlParamCalcComplete,
                                    nmMUISupport.nmMainCtlParamCaption, MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk, false);
                            }
                            iosoExternalManagement.LastMessage = new iosoExternalManagement.MessageInfo(
                                iosoExternalManagement.MessageCodes.ParamCalcCompleted,
                                nmMUISupport.nmMainCtlParamCalcComplete);
                        }
                        // After either branch the taskbar overlay and progress are cleared and the
                        // status is set to completed.
                        nmWindowsFormsExtensions.SetTaskbarOverlayIcon(
                            this.FormFromControl(this.WindowOwner), null, string.Empty);
                        nmWindowsFormsExtensions.SetTaskbarProgressState(
                            this.FormFromControl(this.WindowOwner), Windows7.DesktopIntegration.Windows7Taskbar.ThumbnailProgressState.NoProgress);
                        nmWindowsFormsExtensions.Status = nmMUISupport.IOSO_CalcStationStatus_Completed;
                        nmWindowsFormsExtensions.CalcStatusMessage = "";
                        //
                        AddToLog("StartParamCalc: завершение параметрического исследования");
                        // Breaks the calculation and leaves the thread function.
                        DoVerbBreakInternal(true);
                        //
                        return;
                    }
                }
                else
                {
                    // A true result from RaiseBeforeRunModels ends the loop at once, without
                    // RaiseAfterRunModels.
                    if (RaiseBeforeRunModels(this.m_iCallNum))
                        return;
                    nmThreadCoreCls.CalcPointData pointdata = new nmThreadCoreCls.CalcPointData(m_ProjInfo.ParamStudioProtocol[i]);
                    // A point that already exists in the calculated protocol is reused instead of
                    // being calculated again.
                    nmCalcProtocolPoint pOld = this.FindPointInProtocol(pointdata.p);
                    if (pOld != null)
                    {
                        #region Если точка уже расчитана
                        // A copy replaces entry i, and its call index is 1-based, e.g. i = 4 gives
                        // CallIndex 5.
                        nmCalcProtocolPoint pNew = pOld.CreateCopy();
                        m_ProjInfo.ParamStudioProtocol[i] = pNew.Protocol;
                        pNew.CallIndex = i + 1;
                        #region Обновление карты аппроксимации
                        // The approximation map holds, per model ID, entries keyed by call index.
                        // For each model that has an entry for the old call index, a null entry is
                        // added under the new one. Dictionary.Add throws if that key already
                        // exists.
                        Dictionary<uint, Dictionary<int, object>> kartta = m_ProjInfo.ParamStudioProtocol.ApproximationMap;
                        lock (kartta)
                        {
                            foreach (nmModelInfo m in m_ProjInfo.Models)
                            {
                                // Если точка уже расчитана, то и моделей(файлов) для карты аппроксимации быть не может.
                                if (kartta.ContainsKey(m.ID))
                                {
                                    Dictionary<int, object> dict_i = kartta[m.ID];
                                    if (dict_i.ContainsKey(pOld.CallIndex))
                                    {
                                        dict_i.Add(pNew.CallIndex, null);
                                    }
                                }
                            }
                        }
                        #endregion
                        // The update is reported with no sender and no temporary directory.
                        ParamProtocolUpdate(null, pNew, pOld, null);
                        #endregion
                    }
                    else
                    {
                        // The new point goes to the first core that is ready; that core's cached
                        // point is applied onto it first. If no core is ready, no core receives
                        // the point in this pass.
                        lock (this._arrCores_LocObject)
                        {
                            if (_arrCores != null)
                            {
                                for (int k = 0; k < _arrCores.Length; k++)
                                {
                                    nmThreadCoreCls tcore_k = _arrCores[k];
                                    if (tcore_k != null)
                                    {
                                        if (tcore_k.IsReadyForCalc)
                                        {
                                            nmThreadCoreCls.CalcPointData pointdata_k = tcore_k.LoadCachedPoint();
                                            if (pointdata_k != null && pointdata_k.p != null)
                                            {
                                                pointdata_k.p.ApplyTo(pointdata.p);
                                            }
                                            // The call index passed to the core is 1-based, i + 1,
                                            // matching the reused-point case.
                                            tcore_k.SetPoint(pointdata, 1, i + 1, false);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Raised both for a reused point and for a point handed to a core.
                    this.RaiseAfterRunModels();
                }
                // Each pass pauses through WaitCalc(50) before checking for an abort.
                WaitCalc(50);
                // An immediate abort logs the task counters to the secondary log, breaks the
                // calculation and closes the iteration block in the log.
                if (m_pmBraker.IsAbortImmediately)
                {
                    this.AddToLog2("StartParamCalcInternal, m_pmBraker.IsAbortImmediately");
                    DoVerbBreakInternal(true);
                    this.AddToLog("Iteration finished (m_pmBraker.IsAbortImmediately)");
                    this.AddToLog("*********************************************************************");
                    this.AddToLog("");
                    return;
                }
                // The closing separator is written only when a point was found in this pass.
                if (i >= 0)
                {
                    this.AddToLog("nmCoreCls. Iteration finished");
                    this.AddToLog("*********************************************************************");
                    this.AddToLog("");
                }
            }
        }

        #endregion Helper function

        #region Event handlers

        /// <summary>
        /// Проверяет, что дата окончания действия регистрационной информации не прошла,
        /// если дата прошла, выводит сообщение о возникшей проблеме.
        /// </summary>
        /// <returns>true - регистрационная информация действительна (дата не истекла)
        /// false - дата окончания действия регистрационной информации прошла.
        /// </returns>
        public bool CheckDataExpired()
        {
            string strMsg;
            // Returns the inverse of the expiry flag: true while the registration is still valid;
            // on expiry a warning is shown over the active form.
            bool expired = RegInfo.IsDataExpired;
            if (expired)
            {
                strMsg = nmMUISupport.iosoRegInfoDataExpiredText;
                nmMessageBox.Show((Control)Form.ActiveForm, strMsg, nmMUISupport.iosoRegInfoDataExpiredCaption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return !expired;
        }

        /// <summary>
        /// Проверка ограничений регистрации
        /// </summary>
        /// <returns></returns>
        protected bool CheckLicenseLimit(bool bTask)
        {
            // A network license skips every other check.
            if (nmProjInfoCls.IsNetworkLic())
                return true;

            // Checks run in a fixed order, and the first failure shows its message and returns
            // false.
            if (RegInfo.RegInfo.LicenseType == null)
            {
                ShowMessageBoxErr(string.Format(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden));
                return false;
            }

            if (!CheckDataExpired())
            {
                return false;
            }
            if (!norteNo.nmRegInfo.IsActivated())
            {
                ShowMessageBoxErr(string.Format(nmMUISupport.csErrMsg_LicenseLimit_CalcForbidden));
                return false;
            }

            // если лицензия обновлена до версии 15.05
            if (nmActivationHelper.GetOptimType() == 0)
            {
                ShowMessageBoxErr(string.Format(nmMUISupport.iosoRegInfoCalculationIsForbidden));
                return false;
            }

            // The local Ansys state check shows its own messages; here only its result is used.
            if (!this.CheckAnsysLocalState())
                return false;

            int nmaxCpu = (norteNo.nmRegInfo.ActiveRegInfo == null ||
                norteNo.nmRegInfo.ActiveRegInfo.RegInfo.NCPUMax > nmMultiCPUConsts.iMaxCPUNum)
                ? nmMultiCPUConsts.iMaxCPUNum : norteNo.nmRegInfo.ActiveRegInfo.RegInfo.NCPUMax;
            nmaxCpu = 1;
            // The number of used calculation nodes is compared with nmaxCpu, and the limit is
            // named in the error text.
            if (CalcThreadCoreCount() > nmaxCpu)
            {
                ShowMessageBoxErr(
                    String.Format(nmMUISupport.csErrMsg_LicenseLimit_MaxCpuCount, nmaxCpu));
                return false;
            }

            // Any nonzero owner type forbids optimization from this interface; the message names
            // one alternative program for type 1 and another for every other value.
            int licOwnerType = norteNo.nmActivationHelper.GetLicOwnerType();
            if (licOwnerType != 0)
            {
                ShowMessageBoxErr(string.Format("По условиям лицензии решение задач оптимизации из пользовательского интерфейса IOSO не доступно. Используйте для проведения оптимизационных исследований ПО " +
                    (1 == licOwnerType ? "КОМПАС-3D." : "GPSS.")));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Проверка на наличие удаленных файлов данных и проверки на возможность реализации расчета моделей
        /// </summary>
        /// <returns></returns>
        protected bool CheckBeforeTaskRun()
        {
            // Проверяем пересекаемость исходных файлов.
            if (!this.CheckDataFileIntersect())
                return false;
            // Проверяем возможность запуска моделей.
            if (!this.CheckModels())
                return false;
            //
            nmTaskInfo ti = this.m_ProjInfo.Tasks.SelectedTask;
            // With no selected task the run is refused without a message.
            if (ti == null)
                return false;

            // Formula, task-limit and small-change checks follow; each helper is given the project
            // and the selected task and shows its own message when it fails.
            if (!nmTaskParamHelper.CheckAllParamsFormula(WindowOwner, this.m_ProjInfo, ti))
                return false;

            if (!nmProjInfo.nmProjInfoCls.CheckTaskLimit(m_ProjInfo))
                return false;

            if (!nmTaskParamHelper.CheckInputIndependentTooSmallChange(m_ProjInfo, ti))
                return false;

            if (!nmTaskParamHelper.CheckMinMaxLimitedToSmallChange(m_ProjInfo, ti))
                return false;

            // A task in prework mode is refused, with a message.
            if (this.IsTaskInPreworkMode(true))
                return false;
            // Initial points must have every input filled and their outputs either all filled or
            // all empty.
            if (!ti.CheckInitialPoints())
            {
                this.ShowMessageBoxErr("Отказано в запуске на расчет.\r\nНекоторые начальные точки заполнены неправильно.\r\n" +
                            "Должны быть заполнены все входные параметры.\r\nВыходные параметры должны быть все заполнены или пусты.\r\nИсправления можно внести в" +
                            " настройках задачи на закладке начальных точек.");
                return false;
            }
            nmTaskInfo nmti = this.m_ProjInfo.Tasks.SelectedTask;
            if (nmti != null)
            {
                // Only the days, hours and minutes parts of the limit are added, so a limit of 0 d
                // 0 h 0 min 30 s sums to 0 and is rejected.
                if (nmti.ExecLimit.Days + nmti.ExecLimit.Hours + nmti.ExecLimit.Minutes <= 0)
                {
                    ShowMessageBoxErr(nmMUISupport.csErrMsg_InvalidTaskExecLimit, nmMUISupport.csErrCaption_InvalidTaskExecLimit);
                    return false;
                }
            }

            // True only after every check has passed.
            return true;
        }
        #endregion Event handlers
    }
}
