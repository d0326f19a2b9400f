/*
 * Turns main-menu verbs into actions on the main control, and keeps the navigation panel and the
 * status monitor in step with whether a calculation is running. DoMainVerbInternal is the single
 * switch that routes each nmMainVerbs value to a DoVerb method, unpacking objParams where a verb
 * needs it. The run verbs save the project, record the kind of run and start the core, then change
 * the panel layout. The break verb hands the stop request to a worker thread.
 * SwitchEnabledOnTaskStatusChanging and InitCurrentStatus read the shared flags IsRunning,
 * TaskCalcIsRunning, ParamCalcIsRunning, m_ProjInfo and m_CalcTypeByAfterBreakCalculation to
 * decide which pages are enabled and which study type the status control shows. The run and break
 * paths share _FireProjViewChanged_Locked: each saves it and sets it, then restores it in finally
 * before raising FireProjViewChanged once.
 */
using nmDetail;

using nmGraphs;

using nmMUI;

using nmNvgPnl;

using nmPrintSupport;

using nmProjInfo;

using nmProjSettings;

using nmSharedConst;

using nmShared;

using nmStatus;

using nmTaskSetting;

using nmThreadCore;

using nmWinControls;

using nmWordExportSupport;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.ServiceModel;

namespace nmMain {
    public partial class nmMainCtl : UserControl {

        #region Пользовательские методы
        /// <summary>
        /// Resets the status totals from the parametric study protocol. The iteration total is the
        /// protocol size and the delta is the number of points not yet calculated; for example, 10
        /// protocol points with 3 uncalculated give Iterations 10 and IterationsDelta 3. The
        /// current counters are then zeroed so progress starts from the beginning, and bStartTimer
        /// is only passed on to SetTotalVal.
        /// </summary>
        protected void SetStatusValByParametric(bool bStartTimer) {

            nmProjInfo.nmTaskExecuteInfo nTotalNew = new nmProjInfo.nmTaskExecuteInfo() {
                Iterations = ProjInfo.ParamStudioProtocol.Count,
                IterationsDelta = ProjInfo.GetParametricStudioNonCalculatedProtocolPointCount()
            };

            StatusCtl.SetTotalVal(nTotalNew, bStartTimer);
            StatusCtl.SetCurVal(0, 0);
        }


        /// <summary>
        /// При старте или завершении задачи - каждый раз необходимо дергать этот метод
        /// он инициирует вывод/переключение модели или задачи в статус
        /// </summary>
        /// <param name="newNvgState"></param>
        protected void InitCurrentStatus(nmSharedConst.nmNvgState newNvgState) {

            // Nothing is switched when no project is open, or when the task state is asked for
            // with no selected task (SetStatusValByTask below needs SelectedTask). It is also
            // skipped while a run is under way but m_Core_BeforeParamCalculation_called has not
            // been set yet.
            if(m_ProjInfo == null ||
                newNvgState == nmSharedConst.nmNvgState.nvgStatus_Task && !m_ProjInfo.Tasks.SelectedExists ||
                IsRunning && !m_Core_BeforeParamCalculation_called
                ) return;

            // The caller's value of IgnoreApproximationCompareUpdateProtocol is kept here and
            // restored in finally, so the temporary true set below does not outlive this method,
            // even if a switch step throws.
            bool bIgnoreApproximationCompareUpdateProtocol = StatusCtl.IgnoreApproximationCompareUpdateProtocol;

            StatusCtl.IgnoreApproximationCompareUpdateProtocol = true;
            try {
                // The Calc and Parametric states both load their totals from the parametric
                // protocol and differ only in the study type shown; the Task state loads its
                // totals from the selected task instead.
                switch(newNvgState) {
                    case nmSharedConst.nmNvgState.nvgStatus_Calc:
                        StatusCtl.SetCurStudyType(StatusShowUiType.tpCalc, true);
                        SetStatusValByParametric(false);
                        break;
                    case nmSharedConst.nmNvgState.nvgStatus_Parametric:
                        StatusCtl.SetCurStudyType(StatusShowUiType.tpParametric, true);
                        SetStatusValByParametric(false);
                        break;
                    case nmSharedConst.nmNvgState.nvgStatus_Task:
                        // A project of type pdtInner is shown as tpProject; every other exchange
                        // type is shown as tpDynamicModel.
                        StatusCtl.SetCurStudyType(m_ProjInfo.Type == nmProjDataExchangeType.pdtInner ? StatusShowUiType.tpProject : StatusShowUiType.tpDynamicModel, true);
                        SetStatusValByTask(m_ProjInfo.Tasks.SelectedTask, false);
                        break;
                    default:
                        // Any other navigation state is logged as an assertion and leaves the
                        // study type unchanged, but the model list is still rebuilt below.
                        AddToLogAssert($"InitCurrentStatus не предполагает вызова с newNvgState == {newNvgState}");
                        break;
                }
                // The model list is rebuilt on every switch, after the study type and totals have
                // been set.
                AddModelToStatus();
            } finally {
                StatusCtl.IgnoreApproximationCompareUpdateProtocol = bIgnoreApproximationCompareUpdateProtocol;
            }
        }


        /// <summary>
        /// +Переключает визуальное состояние элементов управления. 
        /// +Выбирает доступную в данный текущий момент вкладку Навигационной панели. 
        /// +При старте или завершении задачи - каждый раз необходимо дергать этот метод. 
        /// +Каждый раз когда проект или проекция открыты/закрыты - необходимо дергать этот метод. 
        /// </summary>
        protected void SwitchEnabledOnTaskStatusChanging(bool bPushToStatus) {

            // Computed once, so every enable decision below uses the same answer about the
            // project's parameter file.
            bool IsFileParamsExists = ProjInfoFileParamsExists();

            // While a run is under way the task page is locked. If bPushToStatus is set, the
            // status page matching the group of the selected page (single calc, parametric or
            // task) is activated.
            if(IsRunning) {
                //если счет идет - стадия Задачи недоступна
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTask, false);
                if(nmSharedConst.nmNvgStateExtensions.IsSingleCall(nmNvgPnlCtl1.GetSelectedID())) {
                    if(bPushToStatus)
                        nmNvgPnlCtl1.SetActiveState(nmSharedConst.nmNvgState.nvgStatus_Calc, true);
                } else if(nmSharedConst.nmNvgStateExtensions.IsParametric(nmNvgPnlCtl1.GetSelectedID())) {
                    if(bPushToStatus)
                        nmNvgPnlCtl1.SetActiveState(nmSharedConst.nmNvgState.nvgStatus_Parametric, true);
                } else if(nmSharedConst.nmNvgStateExtensions.IsTask(nmNvgPnlCtl1.GetSelectedID())) {
                    if(bPushToStatus)
                        nmNvgPnlCtl1.SetActiveState(nmSharedConst.nmNvgState.nvgStatus_Task, true);
                }

                // For pdtExDTPhariable projects the results protocol page opens for the whole run;
                // for other types it opens during a task run only once the selected task has
                // protocol rows.
                if(nmProjDataExchangeType.pdtExDTPhariable == m_ProjInfo.Type) {
                    nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTaskProtocol, true);
                } else {
                    if(TaskCalcIsRunning) {
                        bool WasEnableTaskProtocol = nmNvgPnlCtl1.GetEnableState(nmSharedConst.nmNvgState.nvgTaskProtocol);
                        // Enabled during a task run only when a task is selected and its protocol
                        // already has at least one row; SelectedExists is tested first, so
                        // SelectedTask is read only when one exists.
                        bool curEnableTaskProtocolPrc = m_ProjInfo.Tasks.SelectedExists && m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0;
                        nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTaskProtocol, curEnableTaskProtocolPrc);

                        // The results grid is forced to redraw only on the change from disabled to
                        // enabled. The protocol page is selected and then the previous page again,
                        // with drawing suspended by m_RedrawDriver so the two switches are not
                        // painted.
                        if(!WasEnableTaskProtocol & curEnableTaskProtocolPrc) {
#region Заставляем перерисоваться грид Результаты
                            m_RedrawDriver.SetRedraw(false);
                            try {
                                nmNvgState nmCurState = nmNvgPnlCtl1.GetSelectedID();
                                if(nmCurState != nmNvgState.nvgTaskProtocol) {

                                    nmNvgPnlCtl1.SetSelectedID(nmNvgState.nvgTaskProtocol);
                                    nmNvgPnlCtl1.SetSelectedID(nmCurState);
                                }
                            }
                            catch(Exception exRedraw) {
                                AddToLog("ERROR! SwitchEnabledOnTaskStatusChanging. Error: " + exRedraw.Message + Environment.NewLine + "Stack:" + Environment.NewLine + exRedraw.StackTrace);
                            }

                            // Reached whether or not the page switch threw, because the exception
                            // is caught and logged above; without this line the panel would be
                            // left with drawing turned off.
                            m_RedrawDriver.SetRedraw(true);
#endregion
                        }
                    }
                }

                //Таблица подробностей недоступна во время рассчета
                nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgTaskDetail, false);
            } else {

                //если счет не идет - стадии статуса недоступны
                nmNvgPnlCtl1.SetActiveState(nmSharedConst.nmNvgState.nvgStatus_Task, false);
                nmNvgPnlCtl1.SetActiveState(nmSharedConst.nmNvgState.nvgStatus_Parametric, false);
                nmNvgPnlCtl1.SetActiveState(nmSharedConst.nmNvgState.nvgStatus_Calc, false);

                //если счет не идет - Протоколы рассчетов доступны, если есть Задачи
                // Every page of the panel opens for a project (the project page, the group pages);
                // the lines below narrow those that need more. EnableAll(false) at the start and
                // on close had no counterpart, so the project page could not be returned to.
                nmNvgPnlCtl1.EnableAll(m_ProjInfo != null);
                // The task page opens whenever a project exists; the parameter and detail pages
                // also need the parameter file, and nvgTaskParams is decided again by bEnable
                // below.
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTask, m_ProjInfo != null);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTaskParams, m_ProjInfo != null && IsFileParamsExists);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTaskDetail, m_ProjInfo != null && IsFileParamsExists);
            }
            //Есть ли смысл в задачах - если нет, то и пытаться не надо
            bool bEnable = m_ProjInfo != null && IsFileParamsExists && (!IsRunning || TaskCalcIsRunning) && m_ProjInfo.Tasks.SelectedExists;
            // These lines run after both branches and take precedence over them. nvgTaskParams and
            // nvgStatus_Task need a project, the parameter file, a selected task, and either no
            // run or a task run. The protocol page also needs at least one protocol row, and the
            // && order reads SelectedTask only when bEnable is already true.
            nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTaskParams, bEnable);
            nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgStatus_Task, bEnable);
            nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgTaskProtocol, bEnable && m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0);

            if(IsRunning) {

                //если идет рассчет и открыт Калькулятор/Паракалькулятор (рассчай 1 одной точки/параметрического исследования) - проверяем какой калькулятор запущен и делаем соответствующие стадии недоступными
                //при обычном расчете - все просто

                //если idCurrentParamTask не равен 0xfffffffd - значит запущен Паракалькулятор, иначе - Калькулятор
                bool bIsOnePointRecalc = m_ProjInfo.idCurrentParamTask == 0xfffffffd;

                // During a run, only one of the two page groups can be enabled, and only while
                // ParamCalcIsRunning. When idCurrentParamTask equals the constant above, the three
                // SingleCalc pages open and the three Calc pages close; otherwise it is the
                // reverse. A task run, with ParamCalcIsRunning false, closes all six.
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgCalc_PointProp, !bIsOnePointRecalc && ParamCalcIsRunning);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgCalc, !bIsOnePointRecalc && ParamCalcIsRunning);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgStatus_Parametric, !bIsOnePointRecalc && ParamCalcIsRunning);

                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgSingleCalc_PointProp, bIsOnePointRecalc && ParamCalcIsRunning);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgSingleCalc, bIsOnePointRecalc && ParamCalcIsRunning);
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgStatus_Calc, bIsOnePointRecalc && ParamCalcIsRunning);

            } else {

                // In this branch IsRunning is false, so the middle condition is always true and
                // bEnable2 depends only on a pdtInner project having the parameter file; both page
                // groups open or close together.
                bool bEnable2 = m_ProjInfo != null && m_ProjInfo.Type == nmProjDataExchangeType.pdtInner && (IsRunning ? ParamCalcIsRunning : true) && IsFileParamsExists;
                nmNvgPnlCtl1.SetEnableState(nmSharedConst.nmNvgState.nvgCalc_PointProp, bEnable2);
                nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgCalc, bEnable2);
                nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgStatus_Parametric, bEnable2);

                nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgSingleCalc_PointProp, bEnable2);
                nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgSingleCalc, bEnable2);
                nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgStatus_Calc, bEnable2);
            }

            // The graph page needs at least one point in the protocol and is locked during any
            // run, whichever branch ran above.
            nmNvgPnlCtl1.SetEnableState(nmNvgState.nvgCalc_Graph, m_ProjInfo != null && nmProjInfoCls.IsAnyPointPresentInProtocol(m_ProjInfo) && !IsRunning);

            if(IsRunning) {

                // Pushes to a status page only when asked to and when the detail view is not
                // already on one; the group of the selected page decides whether the Calc,
                // Parametric or Task status button is pressed.
                if(bPushToStatus && !nmSharedConst.nmNvgStateExtensions.IsAnyStatus(nmDetailCtl1.CurrentNvgStatus)) {
                    //если счет идет и состояние формы не соответствует состоянию исполняемой задачи - сбрасываем представление формы
                    if(nmSharedConst.nmNvgStateExtensions.IsSingleCall(nmNvgPnlCtl1.GetSelectedID())) {
                        nmNvgPnlButtonPress(nmSharedConst.nmNvgState.nvgStatus_Calc);
                    }
                    if(nmSharedConst.nmNvgStateExtensions.IsParametric(nmNvgPnlCtl1.GetSelectedID())) {
                        nmNvgPnlButtonPress(nmSharedConst.nmNvgState.nvgStatus_Parametric);
                    }
                    if(nmSharedConst.nmNvgStateExtensions.IsTask(nmNvgPnlCtl1.GetSelectedID())) {
                        nmNvgPnlButtonPress(nmSharedConst.nmNvgState.nvgStatus_Task);
                    }
                }
            } else if(nmThreadCore.nmCalcType.ctParamStudioMode != m_CalcTypeByAfterBreakCalculation || !nmNvgPnlCtl1.GetEnableState(nmSharedConst.nmNvgState.nvgCalc_PointProp)) {
                //если счет остановлен по причине конца расчета - возвращаем стадию Задачи
                if(m_ProjInfo != null && m_ProjInfo.Tasks.Count <= 0 && nmNvgPnlCtl1.GetSelectedID() == nmSharedConst.nmNvgState.nvgStatus_Task) {
                    // m_CalcTypeByAfterBreakCalculation is set by the run verbs in this class. The
                    // view falls back to the task page when two things hold: the last run was not
                    // a parametric study, or the point-properties page is disabled; and the
                    // project has no tasks left while the task status page is still selected.
                    nmNvgPnlCtl1.SetSelectedID(nmSharedConst.nmNvgState.nvgTask);
                }
            }
        }

        /// <summary>
        /// Добавляет информацию о моделях проекта в Мониторнг тек состояния. 
        /// Каждый раз нужно заново готовить информацию о моделях, т.к. они могут отредактироваться
        /// </summary>
        private void AddModelToStatus() {

            // With no project or no models the method returns before ClearModelList, so the status
            // keeps whatever model list it already had.
            if(m_ProjInfo == null || m_ProjInfo.Models.Count <= 0) {
                return;
            }

            StatusCtl.ClearModelList();
            // Models are added in the order SortModels returns, each with its ID cast to int.
            foreach(KeyValuePair<uint, nmProjInfo.nmModelInfo> lPair in m_ProjInfo.SortModels()) {
                nmProjInfo.nmModelInfo oCurModel = lPair.Value;
                // The time limit is converted to seconds only when bTimeCalcTopLimit is set;
                // otherwise -1 is passed. For example, 1 day, 2 hours, 3 minutes and 4 seconds
                // gives 1*24+2 = 26 hours, then 26*60+3 = 1563 minutes, then 1563*60+4 = 93784
                // seconds.
                int iTimeCalcTopLimit = oCurModel.bTimeCalcTopLimit ? (((oCurModel.Days * 24 + oCurModel.Hours) * 60) + oCurModel.Minutes) * 60 + oCurModel.Secunds : -1;
                StatusCtl.AddModel((int)oCurModel.ID, oCurModel.Name, iTimeCalcTopLimit, oCurModel);
            }
        }
        #region Login
        /// <summary>
        /// Запускает механизм проверки уровня доступа. 
        /// </summary>
        private bool Login() {
            // Returns true unconditionally; the run verbs in this file call it without using the
            // result.
            return true;
        }
        #endregion

        private bool DoVerbSaveIfProjPathNotExists() {
            // Reached from the mnSaveIfProjPathNotExists verb; returns the result of
            // SaveIfProjPathNotExists unchanged.
            return SaveIfProjPathNotExists();
        }

        private bool SaveIfProjPathNotExists() {
            // Saves only a project that has no file path yet (null, empty or whitespace); a
            // project that has a path returns true without saving. False means the forced save
            // failed and the caller should stop.
            if(String.IsNullOrWhiteSpace(ProjInfo.ProjFilePath) && !ProjSave(false, true)) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the caller may go on: there is nothing to save, the user chose No, or
        /// the user chose Yes and the save succeeded. Returns false on Cancel, on any other dialog
        /// result, or when the save fails.
        /// </summary>
        protected bool ProjSaveIfNeed(string sCaption) {

            //если проект уже открыт и проект грязный (виден знак * в заголовке и есть изменения, которые не сохранены)
            if(IsDirty && ProjExists && !_bIsXMLApiViewMode) {
                // The question is asked only for an open, dirty project outside XML API view mode.
                // When NewAndOldSafeFilesIsEqual is false, the extra text is placed before the
                // normal text; when it is true, the null is concatenated as an empty string.
                switch(nmWinControls.nmMessageBox.Show(this,
                    (NewAndOldSafeFilesIsEqual() ? null : nmMUISupport.nmMainCtlSaveAdditionalText) + nmMUISupport.nmMainCtlSaveText, sCaption,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question)) {

                    case DialogResult.No:
                        break;
                    // Yes lets the caller continue only if the save succeeds.
                    case DialogResult.Yes:
                        if(!DoVerbProjSave())
                            return false;
                        break;
                    default:
                        //DialogResult.Cancel
                        return false;
                }
            }

            return true;
        }
        #region DoVerb******
        protected bool DoVerbParametricStudioRun(bool isPointRecalculation = false, bool switchToStatus = true) {

            // A second run request made while one is being started returns true at once and does
            // nothing. The flag is cleared in finally, so it covers only the start-up, not the
            // whole calculation.
            if(_isCalcRunInProgress)
                return true;
            // View-changed notifications are held back during start-up. In finally the previous
            // lock value is restored and the notification is raised once; the early returns also
            // pass through finally.
            var locked1 = _FireProjViewChanged_Locked;
            _FireProjViewChanged_Locked = true;
            try {
                _isCalcRunInProgress = true;

                AddToLog("DoVerbParametricStudioRun: Login");
                Login();

                AddToLog("DoVerbParametricStudioRun: SafeIfProjPathNotExists");
                if(!SaveIfProjPathNotExists())
                    return false;

                // The auto-save time stamp is set in UTC before the auto-save runs, and a failed
                // auto-save cancels the run.
                _lastAutoSave = DateTime.Now.ToUniversalTime();
                if(!DoProjAutoSave(false)) {
                    return false;
                }
                // Recorded before the core is started, so SwitchEnabledOnTaskStatusChanging can
                // tell a parametric run from a task run; it is set back to ctUnknown if the start
                // fails.
                m_CalcTypeByAfterBreakCalculation = nmCalcType.ctParamStudioMode;

                // The status control is given the current project before the core starts.
                nmDetailCtl1.GetStatusCtl.ProjInfoUpdate(ref m_ProjInfo);

                AddToLog("DoVerbParametricStudioRun: m_Core.DoVerbParametricStudioRun");

                var bres2 = m_Core.DoVerbParametricStudioRun(this, isPointRecalculation);

                // If the start fails, the status window is hidden, the run button is enabled again
                // and the status is stopped. On success the panel is switched to the running
                // layout (pushed to the status page when switchToStatus is set), a snapshot is
                // started, file watching is turned off and the run button is disabled.
                if(bres2 == false) {
                    AddToLog("DoVerbParametricStudioRun: bResult == FALSE");

                    HideStatusWnd();
                    m_CalcTypeByAfterBreakCalculation = nmCalcType.ctUnknown;
                    ParamStudiesCtl.EnableRunPrmButton();
                    StatusCtl.StopStatus(true);
                } else {

                    AddToLog("DoVerbParametricStudioRun: bResult = true");

                    SwitchEnabledOnTaskStatusChanging(switchToStatus);
                    StartSnapshotCreation();
                    _priFilesController.WatchingEnabled = false;


                    ParamStudiesCtl.DisableRunPrmButton();
                }
                AddToLog($"DoVerbParametricStudioRun: return {bres2.ToString()}");
                return bres2;
            } catch(Exception e) {
                throw e;
            } finally {
                _FireProjViewChanged_Locked = locked1;
                FireProjViewChanged();
                _isCalcRunInProgress = false;
            }
        }

        /// <summary>
        /// Starts a task calculation by the same steps as DoVerbParametricStudioRun: the guard, a
        /// save if there is no path, the auto-save, recording ctTaskMode, and starting the core. It
        /// does not pass the project to the status control or change the panel layout here. A
        /// failed start hides the status window, resets the calc type and restores the start icon.
        /// </summary>
        protected bool DoVerbTaskRun() {

            if(_isCalcRunInProgress)
                return true;
            var locked1 = _FireProjViewChanged_Locked;
            _FireProjViewChanged_Locked = true;
            try {
                _isCalcRunInProgress = true;

                Login();
                if(!SaveIfProjPathNotExists())
                    return false;

                _lastAutoSave = DateTime.Now.ToUniversalTime();
                if(!DoProjAutoSave(false)) {
                    return false;
                }
                m_CalcTypeByAfterBreakCalculation = nmCalcType.ctTaskMode;
                var bres2 = m_Core.DoVerbTaskRun(this);
                if(bres2 == false) {
                    HideStatusWnd();
                    m_CalcTypeByAfterBreakCalculation = nmCalcType.ctUnknown;
                    StatusCtl.SetStartIcon();
                }

                // On success a snapshot is started and project file watching is turned off for the
                // run.
                if(bres2) {
                    StartSnapshotCreation();
                    _priFilesController.WatchingEnabled = false;
                }

                return bres2;

            } catch(Exception e) {
                throw e;
            } finally {
                _FireProjViewChanged_Locked = locked1;
                FireProjViewChanged();
                _isCalcRunInProgress = false;
            }
        }

        /// <summary>
        /// Команда прерывания рассчета
        /// </summary>
        /// <returns>Если рассчет был прерван - true, иначе false</returns>
        protected bool DoVerbBreak(nmSharedConst.nmMainVerbBreakModes breakMode = nmSharedConst.nmMainVerbBreakModes.DoBreakStop) {
            // Wraps DoVerbBreakInternal with enter and exit log lines and passes its result back
            // unchanged.
            AddToLog("DoVerbBreak(): Enter");
            bool bRes = DoVerbBreakInternal(breakMode);
            AddToLog("DoVerbBreak(): Exit");
            return bRes;
        }

        /// <summary>
        /// Returns true once a stop has been handed to a background thread, not once the
        /// calculation has actually stopped. Returns false only when an earlier break is still
        /// being handled, and returns true without doing anything when there is no project or
        /// nothing is running.
        /// </summary>
        protected bool DoVerbBreakInternal(nmSharedConst.nmMainVerbBreakModes breakMode) {

            if(_DoVerbBreakInternal_Called) {
                AddToLog("WARNING! _DoVerbBreakInternal_Called");
                return false;
            }

            if(!ProjExists || !IsRunning) {
                AddToLog("WARNING! nmMainCtl.DoVerbBreakInternal: !ProjExists || !IsRunning");
                return true;
            }
            // Set before the thread starts and cleared in the thread's finally, so a second break
            // request made while the thread is working is turned away above.
            _DoVerbBreakInternal_Called = true;

            // nmNoVal means no decision yet; only nmNoBreak from the dialog skips the core call.
            nmCore.iosoBreakResult ret = nmCore.iosoBreakResult.nmNoVal;

            // The stop runs on a separate named thread, so DoVerbBreak returns at once;
            // FireProjViewChanged is held back during the thread's work and raised once in
            // finally.
            Thread td = new Thread(delegate () {
                var locked1 = _FireProjViewChanged_Locked;
                _FireProjViewChanged_Locked = true;
                try {
                    try {
                        HideStatusWnd();
                        StatusCtl.StopStatus();

                        // For a pdtExDTPhariable project whose data was changed by hand, the user
                        // must confirm with OK, and Cancel is the default button. Any other answer
                        // sets nmNoBreak and the calculation goes on.
                        if(nmProjDataExchangeType.pdtExDTPhariable == m_ProjInfo.Type) {
                            if(nmDetailCtl1.GetStatusCtl.isManualUserChangedData) {
                                if(DialogResult.OK != nmMessageBox.ShowQuestionOkCancel(this,
                                        nmMUISupport.nmMainCtlManualUserChangedDataCloseProjectQuest,
                                        null,
                                        MessageBoxDefaultButton.Button2)) {
                                    ret = nmCore.iosoBreakResult.nmNoBreak;
                                }
                            }
                        }
                        if(ret != nmCore.iosoBreakResult.nmNoBreak) {

                            // When this worker thread is not the control's thread, the core break
                            // is called on the control's thread through Invoke. Invoke waits for
                            // it, so ret already holds the core's answer when it is logged.
                            if(this.InvokeRequired) {
                                Invoke(new MethodInvoker(
                                    delegate () {
                                        // Run your code from a thread that joined the STA Thread
                                        ret = m_Core.DoVerbUserBreak(breakMode);
                                    }));
                            } else {
                                ret = m_Core.DoVerbUserBreak(breakMode);
                            }
                            AddToLog("m_Core.DoVerbUserBreak return: " + ((int)ret).ToString());

                            // The result nmSaveResultAndContinue makes the project be saved right
                            // after the break.
                            if(nmCore.iosoBreakResult.nmSaveResultAndContinue == ret) {
                                DoVerbProjSave();
                            }
                        }
                    } catch(Exception exU) {
                        // Errors in the break steps are logged, but they do not skip the check
                        // below, so a refused break still resumes the status.
                        AddToLog("nmMainCtl.DoVerbBreakInternal", exU);
                    }
                    // The status stopped at the start of the thread is resumed only when no break
                    // took place.
                    if(ret == nmCore.iosoBreakResult.nmNoBreak) {
                        StatusCtl.ContinueStatus();
                    }
                } catch(Exception exU1) {
                    AddToLog("nmMainCtl.DoVerbBreakInternal. m_scStatus.ContinueStatus", exU1); //бывает, но отпарвка в БТ не нужна ...
                } finally {
                    _FireProjViewChanged_Locked = locked1;
                    FireProjViewChanged();
                    _DoVerbBreakInternal_Called = false;
                }
            }) { Name="Stop calculation" };
            td.Start();
            return true;
        }

        private bool DoVerbViewGroup(nmSharedConst.nmMainVerbs mnVerb) {
            // Maps each view-group verb to a navigation button. The pairs do not match by name:
            // for example, Calc_Graphs opens nvgCalc and Calc_Params opens nvgCalc_Graph. Any
            // other verb returns false.
            switch(mnVerb) {
                case nmMainVerbs.mnViewGroupTask:
                    nmNvgPnlCtl1_ButtonClick(nmNvgState.nvgTask);
                    break;
                case nmMainVerbs.mnViewGroupCalc_Graphs:
                    nmNvgPnlCtl1_ButtonClick(nmNvgState.nvgCalc);
                    break;
                case nmMainVerbs.mnViewGroupCalc_PointProps:
                    nmNvgPnlCtl1_ButtonClick(nmNvgState.nvgTaskDetail);
                    break;
                case nmMainVerbs.mnViewGroupCalc_Detail:
                    nmNvgPnlCtl1_ButtonClick(nmNvgState.nvgStatus_Task);
                    break;
                case nmMainVerbs.mnViewGroupCalc_Result:
                    nmNvgPnlCtl1_ButtonClick(nmNvgState.nvgTaskProtocol);
                    break;
                case nmMainVerbs.mnViewGroupCalc_Params:
                    nmNvgPnlCtl1_ButtonClick(nmNvgState.nvgCalc_Graph);
                    break;
                default:
                    return false;
            }
            return true;
        }

        protected bool DoMainVerbInternal(nmSharedConst.nmMainVerbs mnVerb, Object objParams) {
            // Logs the verb name and then returns the result of that verb's handler; EnumBegin,
            // EnumEnd and unknown values give false.
            AddToLog("DoMainVerbInternal: " + MainVerbName(mnVerb));

            switch(mnVerb) {
                #region nmMain verbs
                case nmMainVerbs.mnProjNew:
                    //Команды оперирования Project файлом
                    return DoVerbProjNew();
                case nmMainVerbs.mnProjOpen:
                    return DoVerbProjOpen(objParams);
                case nmMainVerbs.mnProjOpenSamples:
                    return DoVerbProjOpenSamples();
                case nmMainVerbs.mnProjRestore:
                    return DoVerbProjRestore();
                case nmMainVerbs.mnProjClose:
                    // objParams is used as the close flag only when it is a boxed bool; null or
                    // any other type closes with false.
                    if(objParams != null && objParams is bool) {
                        return DoVerbProjClose((bool)objParams);
                    }
                    return DoVerbProjClose(false);
                case nmMainVerbs.mnProjDelete:
                    return DoVerbProjDelete();
                case nmMainVerbs.mnProjSave:
                    return DoVerbProjSave();
                case nmMainVerbs.mnProjSaveAs:
                    return DoVerbProjSaveAs();
                case nmMainVerbs.mnProjPrint:
                    return DoVerbProjPrint();
                case nmMainVerbs.mnProjProps:
                    return DoVerbProjProps();
                case nmMainVerbs.mnProjSettingsShow:
                    // These verbs unbox objParams directly, so it must be a boxed bool; null or
                    // another type throws.
                    return DoVerbProjSettingsShow((bool)objParams);
                case nmMainVerbs.mnProjSettingsPassword:
                    return DoVerbProjSettingsPassword((bool)objParams);

                case nmMainVerbs.mnFileExportTable:
                    return DoVerbFileExportTable();
                case nmMainVerbs.mnFileExportGraph:
                    return DoVerbFileExportGraph();
                case nmMainVerbs.mnFileExportChart:
                    return DoVerbFileExportChart();
                case nmMainVerbs.mnFileExportProjectSettings:
                    return DoVerbFileExportProjectSettings();
                case nmMainVerbs.mnFileExportTaskSettings:
                    return DoVerbFileExportTaskSettings();
                case nmMainVerbs.mnFileExportParametric:
                    return DoVerbFileExportParametric();
                case nmMainVerbs.mnFileExportInitialPoint:
                    return DoVerbFileExportInitialPoint();
                case nmMainVerbs.mnFileExportInitialPointProtocol:
                    return DoVerbFileExportInitialPointProtocol();
                case nmMainVerbs.mnFileExportExternalManagment:
                    return DoVerbFileExportExternalManagment();
                case nmMainVerbs.mnFileConvert:
                    return DoVerbFileConvert();
                case nmMainVerbs.mnFileImport:
                    return DoVerbFileImport();
                case nmMainVerbs.mnFileImportSDSConcept:
                    return DoVerbFileImportSDSConcept();

                //Команды оперирования группами вкладок
                case nmMainVerbs.mnViewGroupTask:
                case nmMainVerbs.mnViewGroupCalc_Graphs:
                case nmMainVerbs.mnViewGroupCalc_PointProps:
                case nmMainVerbs.mnViewGroupCalc_Detail:
                case nmMainVerbs.mnViewGroupCalc_Result:
                case nmMainVerbs.mnViewGroupCalc_Params:
                    // All six view-group verbs share DoVerbViewGroup, which picks the navigation
                    // button.
                    return DoVerbViewGroup(mnVerb);
                //Команды отображения панелей команд
                case nmMainVerbs.mnViewViewsBarShow:
                    return DoVerbViewViewsBarShow();
                case nmMainVerbs.mnViewViewsBarHide:
                    return DoVerbViewViewsBarHide();
                case nmMainVerbs.mnViewRefresh:
                    return DoVerbViewRefresh();

                //Команды оперирования автоматическими обновлениями
                case nmMainVerbs.mnViewAutoRefreshOff:
                    return DoVerbViewAutoRefresh(false);
                case nmMainVerbs.mnViewAutoRefreshOn:
                    return DoVerbViewAutoRefresh(true);

                //Команды оперирования процессом расчетов
                case nmMainVerbs.mnTaskSelect:
                    return DoVerbTaskSelect();
                case nmMainVerbs.mnTaskAbnormalOff:
                    return DoVerbMakeAsAbnormal();

                //Команды оперирования процессом расчетов
                case nmMainVerbs.mnTaskStop:
                    return DoVerbTerminate();

                //Команды оперирования процессом расчетов
                case nmMainVerbs.mnTaskRestart:
                    return DoVerbTryRestart();

                //Команды оперирования процессом расчетов    
                case nmMainVerbs.mnTaskCrashInform:
                    return DoVerbCrashInform();

                case nmMainVerbs.mnObjProperties:
                    return DoVerbObjectProperties();

                //Команды настройки расчетных моделей

                case nmMainVerbs.mnTaskAdd:
                    return DoVerbTaskAdd();
                case nmMainVerbs.mnTaskModify:
                    return DoVerbTaskModify();
                case nmMainVerbs.mnTaskProp:
                    return DoVerbTaskProperties();

                //Команды запуска расчета
                case nmMainVerbs.mnTaskRun:
                    return DoVerbTaskRun();
                case nmMainVerbs.mnTaskRun_Parametric:
                    return DoVerbParametricStudioRun();

                case nmMainVerbs.mnTaskRun_Calc:
                    // A single-point calculation is started through the status control after its
                    // page is selected, rather than through a DoVerb method, and always reports
                    // true.
                    nmNvgPnlCtl1.SetSelectedID(nmNvgState.nvgStatus_Calc);
                    StatusCtl.StartSingleCalc();
                    return true;

                //Команды прерывания процессом расчетов
                case nmMainVerbs.mnTaskBreak:
                    // A bool picks the mode, with true giving DoBreakStopAttempt and false giving
                    // DoBreakStop. An nmMainVerbBreakModes value is used as given, and null or any
                    // other type keeps DoBreakStop.
                    nmMainVerbBreakModes breakMode = nmMainVerbBreakModes.DoBreakStop;
                    if(objParams != null) {
                        if(objParams is Boolean) {
                            breakMode = (Boolean)objParams ? nmSharedConst.nmMainVerbBreakModes.DoBreakStopAttempt : nmMainVerbBreakModes.DoBreakStop;
                        } else
                        if(objParams is nmSharedConst.nmMainVerbBreakModes) {
                            breakMode = (nmMainVerbBreakModes)objParams;
                        }
                    }
                    return DoVerbBreak(breakMode);

                //Команды Grid utility

                case nmMainVerbs.mnEditCut:
                    return DoVerbEditCut();
                case nmMainVerbs.mnEditCopy:
                    return DoVerbEditCopy();
                case nmMainVerbs.mnEditInsert:
                    return DoVerbEditInsert();
                case nmMainVerbs.mnEditDelete:
                    return DoVerbEditDelete();
                case nmMainVerbs.mnEditSelectAll:
                    return DoVerbEditSelectAll();
                case nmMainVerbs.mnEditSelectRow:
                    return DoVerbEditSelectRow();

                case nmMainVerbs.mnGridSortAsc:
                    return DoVerbGridSortAsc();
                case nmMainVerbs.mnGridSortDesc:
                    return DoVerbGridSortDesc();
                case nmMainVerbs.mnGridMoveLeft:
                    return DoVerbGridMoveLeft();
                case nmMainVerbs.mnGridMoveRight:
                    return DoVerbGridMoveRight();
                case nmMainVerbs.mnGridWidthLess:
                    return DoVerbGridWidthLess();
                case nmMainVerbs.mnGridWidthMore:
                    return DoVerbGridWidthMore();
                case nmMainVerbs.mnGridHeightLess:
                    return DoVerbGridHeightLess();
                case nmMainVerbs.mnGridHeightMore:
                    return DoVerbGridHeightMore();
                case nmMainVerbs.mnGridRazryadLess:
                    return DoVerbGridRazryadLess();
                case nmMainVerbs.mnGridRazryadMore:
                    return DoVerbGridRazryadMore();
                case nmMainVerbs.mnGridInsertRow:
                    return DoVerbGridInsertRow();
                case nmMainVerbs.mnGridShowFilters:
                    return DoVerbGridShowFilters();
                case nmMainVerbs.mnUseAlreadyCountedPoints:
                    return DoVerbUseAlreadyCountedPoints();
                case nmMainVerbs.mnClearAllProtocol:
                    // Only a boxed bool is passed on; null or another type gives false.
                    return DoVerbClearAllProtocol(objParams != null && objParams is Boolean ? (Boolean)objParams : false);
                case nmMainVerbs.mnFormatColumnFormat:
                    return DoVerbFormatColumnFormat();
                case nmMainVerbs.mnFormatColumnAutoWidth:
                    return DoVerbFormatColumnAutoWidth();
                case nmMainVerbs.mnFormatColumnHide:
                    return DoVerbFormatColumnHide();
                case nmMainVerbs.mnFormatColumnUnhide:
                    return DoVerbFormatColumnUnhide();
                case nmMainVerbs.mnFormatOrientationSwitch:
                    return DoVerbFormatOrientationSwitch();
                case nmMainVerbs.mnFormatRowAutoHeight:
                    return DoVerbFormatRowAutoHeight();

                case nmMainVerbs.mnGraphZoomLess:
                    return DoVerbGraphZoomLess();
                case nmMainVerbs.mnGraphZoomMore:
                    return DoVerbGraphZoomMore();
                case nmMainVerbs.mnGraphZoomReset:
                    return DoVerbGraphZoomReset();
                case nmMainVerbs.mnGraphProp:
                    return DoVerbGraphProp();

                case nmMainVerbs.mnGraphXY:
                    return DoVerbGraphXY();
                case nmMainVerbs.mnGraphHist:
                    return DoVerbGraphHist();
                case nmMainVerbs.mnGraphCriteria:
                    return DoVerbGraphCriteria();
                case nmMainVerbs.mnGraphMatrix:
                    return DoVerbGraphMatrix();
                case nmMainVerbs.mnGraphPicture:
                    return DoVerbGraphPicture();
                case nmMainVerbs.mnGraphRadar:
                    return DoVerbGraphRadar();
                case nmMainVerbs.mnGraphAddPoint:
                    return DoVerbAddInitPnt();
                case nmMainVerbs.mnGraphFilter:
                    return DoVerbShowFilters();
                case nmMainVerbs.mnGraphHelp:
                    return DoVerbGraphHelp();

                //Команды Help utility

                case nmMainVerbs.mnHelpIndex:
                    return DoVerbHelpIndex();
                case nmMainVerbs.mnHelpCheckUpdate:
                    return DoVerbHelpCheckUpdate();
                case nmMainVerbs.mnHelpAbout:
                    return DoVerbAbout();

                //Команды autosave utility
                case nmMainVerbs.mnProjAutoSave:
                    return DoVerbProjAutoSave();

                //Создать разовый снимок активного проекта
                case nmMainVerbs.mnProjSnapshot:
                    return DoVerbProjSnapshot();

                //Регистрация
                case nmMainVerbs.mnHelpRegister:
                    return DoVerbHelpRegister();
                //Запустить приложение управления сетевыми лицензиями и лицензиями на ряд LORNETRO.NM компонентов
                case nmMainVerbs.mnRegManageNetLicenses:
                    // Returns whatever ManageNetLicense reports.
                    return RegInfo.ManageNetLicense();

                //Обновление информации в documentPropertyCtl
                case nmMainVerbs.mnUpdateDocPropertys:
                    // Refreshes the project information and always reports true.
                    ProjInfoUpdate();
                    return true;

                case nmMainVerbs.mnResultViewersSetting:
                    return DoVerbResultViewersSetting();
                case nmMainVerbs.mnCalcPostProcessing:
                    return DoVerbCalcPostProcessing();

                case nmMainVerbs.mnConfigDefaultSettings:
                    return DoVerbConfigDefaultSettings();

                case nmMainVerbs.mnGridToolbarView:
                    // objParams must be a boxed Boolean here.
                    return DoVerbViewDisabledToolbarButtonsVisible((Boolean)objParams);

                case nmMainVerbs.mnDataViewModeGrid:
                    return DoVerbDataViewModeGrid();
                case nmMainVerbs.mnDataViewModeGridGraph:
                    return DoVerbDataViewModeGridGraph();
                case nmMainVerbs.mnDataViewModeGraph:
                    return DoVerbDataViewModeGraph();
                case nmMainVerbs.mnDataViewModeTracks:
                    return DoVerbDataViewModeTracks();

                case nmMainVerbs.mnDataViewModeJSGrid_Calc:
                    // The five JS grid verbs select the iosoGraphUnionCtl layout: auto, one, all,
                    // nine cells or four cells.
                    return DoVerbGraphUnionMode(iosoGraphUnionCtl.Mode.auto);
                case nmMainVerbs.mnDataViewModeJSGrid_1:
                    return DoVerbGraphUnionMode(iosoGraphUnionCtl.Mode.one);
                case nmMainVerbs.mnDataViewModeJSGrid_All:
                    return DoVerbGraphUnionMode(iosoGraphUnionCtl.Mode.all);
                case nmMainVerbs.mnDataViewModeJSGrid_3x3:
                    return DoVerbGraphUnionMode(iosoGraphUnionCtl.Mode.nineCell);
                case nmMainVerbs.mnDataViewModeJSGrid_2x2:
                    return DoVerbGraphUnionMode(iosoGraphUnionCtl.Mode.fourCell);


                case nmMainVerbs.mnFlowVisionViewersSetting:
                    return DoVerbFlowVisionViewersSetting();

                case nmMainVerbs.mnSaveIfProjPathNotExists:
                    return DoVerbSaveIfProjPathNotExists();

                case nmMainVerbs.EnumBegin:
                case nmMainVerbs.EnumEnd:
                    //Визуальный вызов EnumBegin и EnumEnd эл-тов для enum nmMainVerbs - ошибка
                    nmShared.nmMsgBoxMethodNotImpl.Show("call the EnumBegin or EnumEnd elem for nmMainVerbs enum");
                    return false;
                default:
                    //Визуальный вызов несуществующего эл-та для enum nmMainVerbs - ошибка
                    nmShared.nmMsgBoxMethodNotImpl.Show("call the unknown elem for nmMainVerbs enum");
                    return false;
                #endregion
            }
        }


        protected bool DoVerbHelpRegister() {
            try {
                // Any exception from registration is shown in a message box over the active form
                // and is not passed on, so the verb reports true whether or not registration
                // succeeded.
                RegInfo.Register(ZalraVio.ProgramManifest.VersionToString());
            } catch(Exception ex) {
                nmMessageBox.Show(Form.ActiveForm, nmMUISupport.lornetroRegInfoRegErrorText + ex.Message, nmMUISupport.lornetroRegInfoRegErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return true;
        }
        #endregion
        #endregion
    }
}
