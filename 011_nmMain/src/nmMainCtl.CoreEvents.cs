/*
 * Reacts to events raised by the main computation core and by per-thread cores, turning them into
 * status-panel updates, detail-page refreshes, dirty flags, log lines and modal dialogs. Most
 * handlers check IsParallelMode and whether the sender is an nmThreadCoreCls, because parallel
 * runs report per-core status through StatusCtl.DoSetCoreStatus while other runs drive the single
 * shared status display. Counter updates pair up across events: BeforeRunModels adds a core's
 * point count and OnParamProtocolUpdate subtracts one per finished point. Task protocol updates
 * also write Pareto point lists to text files and can start an external post-processing program on
 * the resulting file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using nmOptimizerLib;
using nmProjInfo;
using nmMUI;
using nmShared;
using nmDetail;
using nmNvgPnl;
using nmSharedConst;
using nmThreadCore;
using nmWinControls;
using nmRegMUIConst;
using nmProtocol;
using nmCore;
using ZalraVio;
using System.ServiceModel;
using Windows7.DesktopIntegration;
using System.IO;
namespace nmMain
{
    /// <summary>
    /// Контрол для встраивания
    /// </summary>
    public partial class nmMainCtl : UserControl
    {
        #region События m_Core
        /// <summary>
        /// Handles the end of all model runs. When the sender has no CPU definition, every model is
        /// switched to waiting. Otherwise Cancel and Timeout resume the status display, after first
        /// marking the core Terminated or Waiting in parallel mode. Error leaves the status alone
        /// and instead resets toolbar button states and refreshes the project view.
        /// </summary>
        private void m_Core_OnTerminateAllModels(object sender, TerminateAllModelsReasons reason)
        {
            AddToLog("m_Core_OnTerminateAllModels: begin");

            // A null result here is taken to mean the event did not come from a known core, so the
            // whole model list is reset.
            nmCPUDef coreDef = CpuDefFromObject(sender);

            if (coreDef == null)
            {
                SwitchAllModelsToWaitStatus(null);
            }
            else
            {
                switch (reason)
                {
                    case TerminateAllModelsReasons.Cancel:
                        {
                            if (IsParallelMode())
                            {
                                StatusCtl.DoSetCoreStatus(coreDef, nmMUISupport.IOSO_CalcStationStatus_Terminated);
                            }

                            StatusCtl.ContinueStatus();
                        }
                        break;
                    case TerminateAllModelsReasons.Timeout:
                        {
                            if (IsParallelMode())
                            {
                                StatusCtl.DoSetCoreStatus(coreDef, nmMUISupport.IOSO_CalcStationStatus_Waiting);
                            }

                            StatusCtl.ContinueStatus();
                        }
                        break;
                    case TerminateAllModelsReasons.Error:
                        break;
                }

                // This is kept apart from the switch so the toolbar and view refresh run only for
                // Error, after any status handling above.
                if (reason == TerminateAllModelsReasons.Error)
                {
                    ResetToolBarButtonsEnable();
                    FireProjViewChanged();
                }
            }

            AddToLog("m_Core_OnTerminateAllModels: end");
        }

        /// <summary>
        /// Appends the Pareto points of the task's last finished iteration to ParetoList.dat under
        /// the local user app-data path. Each block is an empty line, then the iteration number,
        /// then one line per point. Each point line holds the call index followed by tab-separated
        /// output and synthetic values. A null task, Pareto list, point or index list writes
        /// nothing, and any exception is swallowed so protocol updates continue.
        /// </summary>
        private void AddRecordsToParetoTextFile(nmTaskInfo task)
        {
            if (task == null)
            {
                return;
            }
            if (task.ParetoPoints == null)
            {
                return;
            }
            try
            {
                // Looks up the Pareto point recorded for the iteration given by iEndedIter, so
                // only the newest front is appended on each call.
                nmParetoPoint parPoint = task.ParetoPoints.ItemByIterationIndex(task.iEndedIter);

                if (parPoint == null)
                {
                    return;
                }
                if (parPoint.PointIndexes == null)
                {
                    return;
                }

                string localUserAppDataPath = Application.LocalUserAppDataPath;
                string innerDirName = "Optimizer";
                string optimizerPath;
                int currentProcessIdVal = Process.GetCurrentProcess().Id;
                // Builds a per-process folder of the form <app data>\Optimizer\<process id>, so
                // concurrent instances get separate folders; it is created when it does not exist
                // yet.
                optimizerPath = Path.Combine(localUserAppDataPath, innerDirName, currentProcessIdVal.ToString());

                if (!Directory.Exists(optimizerPath))
                {
                    nmPath.DirectoryCreate(optimizerPath);
                }

                // 2. Запись паретовских итераций в текстовый файл
                using (StreamWriter outFile = new StreamWriter(Application.LocalUserAppDataPath + "\\ParetoList.dat", true))
                {
                    // отмечаем место итерации
                    outFile.WriteLine("");
                    outFile.WriteLine(task.iEndedIter.ToString());

                    nmCalcProtocolPoint itsProtocolPoint;

                    foreach (int i_Point in parPoint.PointIndexes)
                    {
                        // Point indexes are treated as one-based here, so index 1 reads protocol
                        // item 0.
                        itsProtocolPoint = task.CalcProtocol.GetItem(i_Point - 1);
                        string sWrit = itsProtocolPoint.CallIndex.ToString();

                        // A protocol point's values are laid out as all inputs, then all outputs,
                        // then all synthetics, and these counts are used as offsets into that
                        // layout.
                        int iLastInParams = task.InParams.Count;
                        int iLastOutParams = task.OutParams.Count;
                        int iLastSynthParams = task.SyntheticParams.Count;

                        // Записываем rezult value
                        for (int i = 0; i < iLastOutParams; i++)
                        {
                            nmOutTaskParamInfo outTaskParam = task.OutParams.Item(i);

                            // FXSTR columns are left out of the line but still count toward the
                            // offset. For example, with 2 inputs and 3 outputs where output 1 is
                            // FXSTR, the values read are at indexes 2 and 4.
                            if (outTaskParam.Type != nmOutTaskParamType.FXSTR)
                            {
                                sWrit += ("\t" + itsProtocolPoint.GetValByIndex(i + iLastInParams).ToString());
                            }
                        }
                        // Записываем synthetic value
                        for (int i = 0; i < iLastSynthParams; i++)
                        {
                            nmSyntheticTaskParamInfo syntheticTaskParam = task.SyntheticParams.Item(i);

                            if (syntheticTaskParam.Type != nmSyntheticTaskParamType.FXSTR)
                            {
                                // A synthetic value is read after every input and output column.
                                // With 2 inputs and 3 outputs, synthetic 0 is at index 5.
                                sWrit += ("\t" + itsProtocolPoint.GetValByIndex(i + iLastInParams + iLastOutParams).ToString());
                            }
                        }
                        outFile.WriteLine(sWrit);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Стандартная процедура быстрой сортировки
        /// </summary>
        private static void QuickSort(int[] item, int left, int right)
        {
            // Hoare-style partition around the middle element. i moves right past smaller items, j
            // moves left past larger ones, and out-of-place pairs are swapped until the two cross.
            // The two halves are then sorted recursively.
            int i, j, x, y;
            i = left; j = right;
            // For [5,1,4] the pivot is item[1]=1. i stops at 0 and j moves down to 1; they swap to
            // give [1,5,4], then i=1 and j=0. Only the right part (1..2) is sorted next.
            x = item[(left + right) / 2];
            while (i <= j)
            {
                while ((item[i] < x) && (i < right)) i++;
                while ((item[j] > x) && (j > left)) j--;
                if (i <= j)
                {
                    y = item[i]; item[i] = item[j]; item[j] = y;
                    i++; j--;
                }
            }
            // Recursion stops when a subrange has one element or fewer.
            if (left < j) QuickSort(item, left, j);
            if (right > i) QuickSort(item, i, right);
        }

        /// <summary>
        /// Возвращает имя сгенеренного файла
        /// </summary>
        /// <returns></returns>
        private string SaveCurrentParetoList()
        {
            // Collects the point indexes of every Pareto front, sorts them, removes duplicates and
            // writes them to ParetoList.dat in the model work directory, overwriting any old file.
            // It returns that file's path only when post-processing is enabled and at least two
            // distinct indexes exist. In every other case, including an exception, which is
            // reported in a message box, it returns an empty string.
            try
            {
                if (!m_ProjInfo._bUseCalcPostProcessing)
                {
                    return "";
                }

                string fileName = nmModelSafeFileInfo.GetRootDirectoryWorkPath();

                if (!Directory.Exists(fileName))
                {
                    return "";
                }


                ArrayList alParetoPoints = new ArrayList();
                nmTaskInfo TaskInfo = m_ProjInfo.Tasks.SelectedTask;

                // 1. Список точек
                for (int i_Par = TaskInfo.ParetoPoints.Count - 1; i_Par >= 0; i_Par--)
                {
                    nmParetoPoint parFrontPoint = TaskInfo.ParetoPoints.Item(i_Par);
                    if (parFrontPoint != null)
                    {
                        if (parFrontPoint.PointIndexes != null)
                        {
                            foreach (int i_Point in parFrontPoint.PointIndexes)
                            {
                                alParetoPoints.Add(i_Point);
                            }
                        }
                    }
                }
                int[] pareto_list = (int[])alParetoPoints.ToArray(typeof(int));
                if (pareto_list == null)
                {
                    return "";
                }
                if (pareto_list.Length == 0)
                {
                    return "";
                }

                // 2. Сортируем его
                QuickSort(pareto_list, 0, pareto_list.Length - 1);

                // 3. Удаление дублей
                alParetoPoints.Clear();
                // Keeps an element only when it differs from the next one. The i == n check comes
                // first, so the last element is taken without reading past the end. For example,
                // [3,3,5] gives [3,5].
                int n = pareto_list.Length - 1;
                for (int i = 0; i <= n; i++)
                {
                    if (i == n || (pareto_list[i] != pareto_list[i + 1]))
                    {
                        alParetoPoints.Add(pareto_list[i]);
                    }
                }

                pareto_list = (int[])alParetoPoints.ToArray(typeof(int));
                if (pareto_list == null)
                {
                    return "";
                }
                if (pareto_list.Length == 0)
                {
                    return "";
                }


                n = pareto_list.Length - 1;

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i <= n; i++)
                {
                    // Each index is followed by ", ", so the written list ends with a trailing
                    // separator, for example "3, 5, ".
                    sb.Append(pareto_list[i].ToString() + ", ");                    
                }
                              
                string fileName2 = fileName + "\\ParetoList.dat";

                // The file holds five lines: project name, work directory, task name, last ended
                // iteration, and the index list.
                using (StreamWriter outFile = new StreamWriter(fileName2, false))
                {
                    outFile.WriteLine(m_ProjInfo.Name);
                    outFile.WriteLine(fileName);
                    outFile.WriteLine(m_ProjInfo.Tasks.SelectedTask.Name);
                    outFile.WriteLine(m_ProjInfo.Tasks.SelectedTask.iEndedIter.ToString());
                    outFile.WriteLine(sb.ToString());
                }

                // The file has already been written at this point, but with one distinct index (n
                // is 0) no name is returned, so callers will not start post-processing.
                if (n <= 0)
                {
                    return "";
                }

                return fileName2;
            }
            catch(Exception ex)
            {
                nmMessageBox.Show(ex.Message, "SaveCurrentParetoList");
            }

            return "";

        }

        /// <summary>
        /// Handles a task protocol update from the main core. Thread-core updates in parallel mode
        /// are ignored. It appends the newest Pareto records, rewrites the full Pareto list and may
        /// run the post-processing program on it. It then refreshes the detail pages, marks the
        /// task protocol dirty and refreshes the protocol page if that page is shown. Exceptions
        /// are swallowed.
        /// </summary>
        private void m_Core_OnTaskProtocolUpdate(object sender)
        {
            AddToLog("m_Core_OnTaskProtocolUpdate: begin");

            if (IsParallelMode())
            {
                if (sender is nmThreadCoreCls)
                {
                    AddToLog("m_Core_OnTaskProtocolUpdate: sender is nmThreadCoreCls (не обрабатывается)");
                    AddToLog("m_Core_OnTaskProtocolUpdate: end");
                    return;
                }
            }

            try
            {
                nmTaskInfo TaskInfo = m_ProjInfo.Tasks.SelectedTask;

                // 2. Запись паретовских итераций в текстовый файл
                AddRecordsToParetoTextFile(TaskInfo);

                // Проверка, что протокол не пуст
                int callscount = TaskInfo.CalcProtocol.Count;

                if (callscount > 0)
                {
                    int iLastProtocolCallIndex = TaskInfo.CalcProtocol.GetItem(callscount - 1).CallIndex;
                }

                string newParFileName = SaveCurrentParetoList();                

                // Запуск плоттера
                if (m_ProjInfo._bUseCalcPostProcessing && newParFileName.Length > 0)
                {
                    // The parameter string is a format string whose {0} receives the Pareto list
                    // file path.
                    Process.Start(m_ProjInfo._sCalcPostProcessingExeName,
                        string.Format(m_ProjInfo._sCalcPostProcessingParamString, newParFileName));

                    DateTime start0 = DateTimeExtension.NowUTC(new DateTime());

                    // Polls every 50 ms while the list file still exists, and stops once the
                    // seconds part of the elapsed time goes above 5, so this handler is held up
                    // for at most about six seconds.
                    while (File.Exists(newParFileName))
                    {
                        if ((DateTimeExtension.NowUTC(new DateTime()) - start0).Seconds > 5)
                        {
                            break;
                        }
                      
                        nmThreadHlpr.WaitMSec(50, true);
                    }
                }

                // Called with null arguments only to reuse the detail-change handling for this
                // refresh.
                nmDetailCtl1_ProjInfoChanged(null, null);
                nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.TaskProtocol;
                FireProjInfoChanged();

                if (nmNvgState.CalcProtocol == nmNvgPnlCtl1.GetSelectedID())
                {
                    nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.CalcProtocol, ref m_ProjInfo);
                }
            }
            catch (Exception)
            {
            }

            AddToLog("m_Core_OnTaskProtocolUpdate: end");
        }



        /// <summary>
        /// Runs before a batch of model calls. It hides the status window, registers the call with
        /// StatusCtl for thread cores, and updates either per-core counters (in parallel mode) or
        /// the overall progress (for an optimization restart from the main core). Every sender's
        /// models are then put into waiting state. bCancel is always cleared, so this handler never
        /// cancels a run. Exceptions are logged and thrown again to the core that raised the event.
        /// </summary>
        private void m_Core_BeforeRunModels(object sender, nmCalcType enmCalcType, int iCallNum, int optimRetPointCount, ref bool bCancel)
        {
            try
            {
                // Начало расчета
                HideStatusWnd();

                AddToLog("m_Core_BeforeRunModels: begin. Sender: " + (sender is nmThreadCoreCls ? ((nmThreadCoreCls)sender).CoreName : "MainCore"));

                bCancel = false;


                if (sender is nmThreadCoreCls)
                {
                    StatusCtl.EnableTermBut();
                    StatusCtl.OnStartCall(this, (nmThreadCoreCls)sender, iCallNum, CurParamValsFromObject(sender));
                }

                if (IsParallelMode() && sender is nmThreadCoreCls)
                {
                    AddToLog("m_Core_BeforeRunModels: sender is nmThreadCoreCls");
                    nmCPUDef coreCPUDef = CpuDefFromObject(sender);
                    
                    // Adds optimRetPointCount to this core's calculation count.
                    // OnParamProtocolUpdate later lowers it by one for each finished point.
                    StatusCtl.DoIncCoreCalcNum(coreCPUDef, optimRetPointCount);
                    StatusCtl.DoSetCoreStatus(coreCPUDef, nmMUISupport.IOSO_CalcStationStatus_Running);
                }
                else
                {
                    switch (enmCalcType)
                    {
                        case nmCalcType.OptimRestart:
                            if (!(sender is nmThreadCoreCls))
                            {
                                // Sets progress to the restart call number, so the display
                                // continues from there instead of from zero.
                                StatusCtl.SetCurVal((iCallNum), 0);
                                StatusCtl.EnableTermBut();
                            }
                            break;
                    }
                }

                SwitchAllModelsToWaitStatus(CpuDefFromObject(sender));
            }
            catch (System.Exception ex)
            {
                AddToLog("ERROR! m_Core_BeforeRunModels: " + ex.Message + "\r\n" + ex.StackTrace);
                throw ex;
            }

            AddToLog("m_Core_BeforeRunModels: end");
        }


        /// <summary>
        /// Runs after a batch of model calls. Thread-core events in parallel mode are ignored. The
        /// terminate button is disabled only while the core is not already terminating, so a
        /// termination in progress keeps its button state.
        /// </summary>
        private void m_Core_AfterRunModels(object sender)
        {
            // Закончили расчет
            AddToLog("m_Core_AfterRunModels: begin");

            if (IsParallelMode())
            {
                if (sender is nmThreadCoreCls)
                {
                    AddToLog("m_Core_AfterRunModels: sender is nmThreadCoreCls (не обрабатывается)");
                    AddToLog("m_Core_AfterRunModels: end");
                    return;
                }
            }

            if (!m_Core.IsTerm)
            {
                StatusCtl.DisableTermBut();
            }

            AddToLog("m_Core_AfterRunModels: end");
        }

        /// <summary>
        /// Passes the recommended points to the status panel. The payload is cast to
        /// nmProtocolPoint[] with no catch here, so a payload of another type throws back to the
        /// raiser.
        /// </summary>
        private void m_Core_RecommendedPointsUpdate(object sender, object objProtocolPoints)
        {
            AddToLog("m_Core_RecommendedPointsUpdate: begin");
            StatusCtl.RecommendedPointsUpdate((nmProtocolPoint[])objProtocolPoints);
            AddToLog("m_Core_RecommendedPointsUpdate: end");
        }

        /// <summary>
        /// Shows the abnormal-point dialog for a crashed model call and maps the user's choice to
        /// an accept, reject or retry decision. While the dialog is open, the status display is
        /// stopped and the taskbar shows a warning overlay and a paused progress state. Both are
        /// restored afterwards. dlgResult starts as Cancel, so any failure before or during the
        /// dialog ends in Reject.
        /// </summary>
        private ConfirmAbnormalPointRetVals m_Core_ConfirmAbnormalPoint(object sender, ref nmCrashInfo ci, Dictionary<string, string> logs, string ip, int elapsedSeconds)
        {
            AddToLog("m_Core_ConfirmAbnormalPoint: begin");

            DialogResult dlgResult = DialogResult.Cancel;

            try
            {
                StatusCtl.StopStatus(false);

                DateTime incidentTime = DateTimeExtension.NowUTC(new DateTime());
                string sMessage = nmCrashIncident.MakeAbnormalMessage(m_ProjInfo.Models[ci.ModelName], ci.Description, ip, elapsedSeconds, incidentTime);
                nmCrashIncident.MakeAbnormalCaption(ci.Code, ci.Caption);

                using (dlgConfirmAbnormalPoint dlg = new dlgConfirmAbnormalPoint(ci.Caption, sMessage, logs, false))
                {
                    nmWindowsFormsExtensions.SetTaskbarOverlayIcon(this.ParentForm, SystemIcons.Warning, string.Empty);
                    nmWindowsFormsExtensions.SetTaskbarProgressState(this.ParentForm, Windows7Taskbar.ThumbnailProgressState.Paused);
                    nmWindowsFormsExtensions.Status = nmMUISupport.IOSO_CalcStationStatus_Error;
                    nmWindowsFormsExtensions.CalcStatusMessage = sMessage;

                    try
                    {
                        // The checkbox state is carried both ways through ci.Checked. ci is passed
                        // by ref, so the caller sees whether the user wants to be asked again.
                        dlg.DontConfirmAgain = !ci.Checked;
                        dlgResult = dlg.ShowDialog(this);
                        ci.Checked = !dlg.DontConfirmAgain;
                    }
                    catch (Exception ex)
                    {
                        AddToLog("m_Core_ConfirmAbnormalPoint.ShowDialog", ex, true);
                    }

                    nmWindowsFormsExtensions.SetTaskbarOverlayIcon(this.ParentForm, null, string.Empty);
                    nmWindowsFormsExtensions.SetTaskbarProgressState(this.ParentForm, Windows7Taskbar.ThumbnailProgressState.Normal);
                    nmWindowsFormsExtensions.Status = nmMUISupport.IOSO_CalcStationStatus_Running;
                    nmWindowsFormsExtensions.CalcStatusMessage = "";

                    // Runs whether or not ShowDialog threw, because that exception is caught just
                    // above.
                    StatusCtl.ContinueStatus();
                }
            }
            catch (Exception ex)
            {
                string sErr = "ERROR. m_Core_OnRunModel: " + ex.Message + "\r\n" + ex.StackTrace;
                AddToLog(sErr);
            }

            AddToLog("m_Core_ConfirmAbnormalPoint: end");

            // Yes accepts, Retry retries, and No, Cancel and any other result all reject.
            switch (dlgResult)
            {
                case DialogResult.Yes:
                    return ConfirmAbnormalPointRetVals.Accept;
                case DialogResult.No:
                    return ConfirmAbnormalPointRetVals.Reject;
                case DialogResult.Retry:
                    return ConfirmAbnormalPointRetVals.Retry;
                case DialogResult.Cancel:
                    return ConfirmAbnormalPointRetVals.Reject;
                default:
                    return ConfirmAbnormalPointRetVals.Reject;
            }
        }

        /// <summary>
        /// Switches the status entry for this model to running, using the sender's CPU definition
        /// and model object. Errors are only logged.
        /// </summary>
        private void m_Core_OnInitModel(object sender, int iModelID, object additionalInfo)
        {
            AddToLog("m_Core_OnInitModel: begin iModelID = " + iModelID.ToString());

            try
            {
                StatusCtl.SwitchStatusToRun(iModelID, CpuDefFromObject(sender), ModelFromObject(sender, (uint)iModelID), additionalInfo);
            }
            catch (Exception ex)
            {
                string sErr = "ERROR. m_Core_OnInitModel: " + ex.Message + "\r\n" + ex.StackTrace;
                AddToLog(sErr);
            }

            AddToLog("m_Core_OnInitModel: end iModelID = " + iModelID.ToString());
        }

        /// <summary>
        /// Only logs the start and end of a model run; no status changes here.
        /// </summary>
        private void m_Core_OnRunModel(object sender, int iModelID, object additionalInfo)
        {
            AddToLog("m_Core_OnRunModel: begin iModelID = " + iModelID.ToString());
            AddToLog("m_Core_OnRunModel: end iModelID = " + iModelID.ToString());
        }

        /// <summary>
        /// Switches the model's status entry to stopped, passing the sender's current parameter
        /// values. Errors are only logged.
        /// </summary>
        private void m_Core_OnCalcModel(object sender, int iModelID)
        {
            AddToLog("m_Core_OnCalcModel: begin iModelID = " + iModelID.ToString());

            try
            {
                StatusCtl.SwitchStatusToStopped(iModelID, CpuDefFromObject(sender), ModelFromObject(sender, (uint)iModelID), CurParamValsFromObject(sender));
            }
            catch (Exception ex)
            {
                string sErr = "ERROR. m_Core_OnCalcModel: " + ex.Message + "\r\n" + ex.StackTrace;
                AddToLog(sErr);
            }

            AddToLog("m_Core_OnCalcModel: end iModelID = " + iModelID.ToString());
        }

        /// <summary>
        /// Answers whether the core may go on with an action. Only action code 1001, logged as a
        /// reconnection retry, is examined; every other code is allowed. For 1001 the status panel
        /// shows the connection as waiting to reconnect. When _showDialogOnRetryConnecting is set,
        /// the answer becomes whether the user chose Yes in a message box.
        /// </summary>
        private bool m_Core_CanDoAction(object sender, long nAction, object data)
        {
            bool bResult = true;

            // Повторное подключение к модели
            if (bResult && 1001L == nAction)
            {
                (int, string, int) connectInfo = ((int, string, int))data;
                nmThreadCoreCls threadCore = sender as nmThreadCoreCls;
                // Names the core for logging: a thread core's name, otherwise the main core's Tag,
                // otherwise "Main core". A sender of any other type would fail this cast.
                string coreName = threadCore != null
                    ? threadCore.CoreName
                    : ((nmCoreCls)sender).Tag != null ? ((nmCoreCls)sender).Tag.ToString() : "Main core";

                AddToLog("m_Core_CanDoAction(RetryConnecting): begin. CoreName: '" + coreName + "', ConnectionID: '" + connectInfo.Item2 + "'");

                try
                {
                    StatusCtl.SwitchStatusToWaitReconnect(connectInfo.Item2, (connectInfo.Item1, threadCore, connectInfo.Item3));
                }
                catch (Exception ex)
                {
                    AddToLog("m_Core_CanDoAction(RetryConnecting)", ex, true);
                }

                AddToLog("m_Core_CanDoAction(RetryConnecting): end. CoreName: '" + coreName + "', ConnectionID: '" + connectInfo.Item2 + "'");

                if (_showDialogOnRetryConnecting)
                {
                    bResult = DialogResult.Yes == m_Core.ShowMessageBox(
                        string.Format(nmMUISupport.cs_nmThreadCore_ConnectToModel_Failed_Question, connectInfo.Item2),
                        nmMUISupport.cs_nmThreadCore_ConnectToModel_Failed_Caption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, true);
                }
            }

            return bResult;
        }

        /// <summary>
        /// Handles a call stopped by a network error. A thread core's call is marked broken by its
        /// current call index. In parallel mode only that core is marked Error. Otherwise the whole
        /// status display is stopped.
        /// </summary>
        private void m_Core_OnNetworkErrorBreak(object sender, int iModelID, int iErrCode, string sErrStr)
        {
            AddToLog("m_Core_OnNetworkErrorBreak: begin iModelID = " + iModelID.ToString());

            try
            {
                if (sender is nmThreadCoreCls)
                {
                    StatusCtl.OnBreakCall(this, (nmThreadCoreCls)sender, ((nmThreadCoreCls)sender).CallIndex);
                }

                if (IsParallelMode() && sender is nmThreadCoreCls)
                {
                    AddToLog("m_Core_OnNetworkErrorBreak: sender is nmThreadCoreCls");
                    StatusCtl.DoSetCoreStatus(CpuDefFromObject(sender), nmMUISupport.IOSO_CalcStationStatus_Error);
                }
                else
                {
                    StatusCtl.StopStatus();
                }
            }
            catch (Exception ex)
            {
                string sErr = "ERROR. m_Core_OnNetworkErrorBreak: " + ex.Message + "\r\n" + ex.StackTrace;
                AddToLog(sErr);
            }

            AddToLog("m_Core_OnNetworkErrorBreak: end iModelID = " + iModelID.ToString());
        }

        /// <summary>
        /// Prepares the status panel before a parametric or selective calculation. In parallel mode
        /// a thread core is just marked waiting. Otherwise the panel switches to the matching mode,
        /// models are added, and the total is set from the protocol size and its not-yet-calculated
        /// points before starting at zero. m_Core_BeforeParamCalculation_called is true only while
        /// this handler runs, and the finally block clears it even after an error.
        /// </summary>
        private void m_Core_BeforeParamCalculation(object sender)
        {
            AddToLog("m_Core_BeforeParamCalculation: begin");

            m_Core_BeforeParamCalculation_called = true;

            try
            {
                if (IsParallelMode() && sender is nmThreadCoreCls)
                {
                    AddToLog("m_Core_BeforeParamCalculation: sender is nmThreadCoreCls");
                    StatusCtl.DoSetCoreStatus(CpuDefFromObject(sender), nmMUISupport.IOSO_CalcStationStatus_Waiting);
                }
                else
                {
                    StatusCtl.SetCurStudyType(StatusCtl.IsSelectiveCalcRunning ? StatusShowUiType.SelectiveCalc : StatusShowUiType.ParamStudio, false);
                    StatusCtl.DisableTermBut();

                    AddToLog("DoVerbParametricStudioRun: инициализируем контрол статуса");
                    AddModelToStatus();

                    nmTaskExecuteInfo execInfo = new nmTaskExecuteInfo();
                    execInfo.Iterations = ProjInfo.ParamStudioProtocol.Count;
                    execInfo.IterationsDelta = ProjInfo.GetParametricStudioNonCalculatedProtocolPointCount();

                    StatusCtl.SetTotalVal(execInfo);
                    StatusCtl.SetCurVal(0, 0);
                    StatusCtl.StartStatus();
                }
            }
            catch (Exception ex)
            {
                string sErr = "ERROR. m_Core_BeforeParamCalculation: " + ex.Message + "\r\n" + ex.StackTrace;
                AddToLog(sErr);
            }
            finally
            {
                m_Core_BeforeParamCalculation_called = false;
            }

            AddToLog("m_Core_BeforeParamCalculation: end");
        }

        /// <summary>
        /// Handles one new parametric protocol point under a write lock on the project. It updates
        /// per-core counters and progress, then either appends the point to the visible protocol
        /// grid or refreshes whichever related page is shown. After that it auto-saves the project
        /// and sets the dirty flag for the task or parametric-study protocol. Exceptions are
        /// logged, so the unlock after the try block is always reached.
        /// </summary>
        private void m_Core_OnParamProtocolUpdate(object sender, object objCalcProtocolPoint, string currentPointTmpSafeFilesDir)
        {
            AddToLog("m_Core_OnParamProtocolUpdate: begin");

            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.Write);
            }

            try
            {
                if (sender is nmThreadCoreCls)
                {
                    StatusCtl.OnCompleteCall(this, (nmThreadCoreCls)sender, ((nmCalcProtocolPoint)objCalcProtocolPoint).CallIndex);
                }

                if (IsParallelMode())
                {
                    nmCPUDef coreDef = CpuDefFromObject(sender);

                    if (coreDef != null)
                    {
                        // Lowers the core's count by one point, matching the count added in
                        // BeforeRunModels.
                        StatusCtl.DoIncCoreCalcNum(coreDef, -1);
                        StatusCtl.DoSetCoreStatus(coreDef, nmMUISupport.IOSO_CalcStationStatus_Waiting);
                    }
                }

                nmTaskInfo task = ProjInfo.Tasks.SelectedTask;

                if (task != null && TaskCalcIsRunning)
                {
                    // Progress is reported only while a task calculation runs, as the last ended
                    // iteration against the task's iteration limit.
                    m_scStatus_OnCurProgressChanged(0, task.ExecLimit.Iterations, task.iEndedIter);
                }

                nmCalcProtocolPoint protocolPoint = (nmCalcProtocolPoint)objCalcProtocolPoint;

                if (nmNvgState.ParametricStudy == nmNvgPnlCtl1.GetSelectedID())
                {
                    // The parametric-study page gets only the new row appended, while the other
                    // pages are rebuilt from the whole project.
                    nmProtocolCtl protocolCtl = (nmProtocolCtl)nmDetailCtl1.ControlByIndex(nmNvgState.ParametricStudy);

                    if (protocolCtl != null)
                    {
                        protocolCtl.AppendPoint(protocolPoint);
                    }
                }
                else if (nmNvgState.ParamStudio == nmNvgPnlCtl1.GetSelectedID())
                {
                    nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.ParamStudio, ref m_ProjInfo);
                }
                else if (nmNvgState.ParamStudioGraph == nmNvgPnlCtl1.GetSelectedID())
                {
                    nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.ParamStudioGraph, ref m_ProjInfo);
                }
                else if (nmNvgState.CalcProtocol == nmNvgPnlCtl1.GetSelectedID())
                {
                    nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.CalcProtocol, ref m_ProjInfo);
                }

                SwitchEnabledOnTaskStatusChanging(false);

                AddToLog("m_Core_OnParamProtocolUpdate: DoProjAutoSave");
                DoProjAutoSave(false);

                StatusCtl.UpdateOnNewProtocolPoint(m_iModelCallNum);

                // Task GUI runs mark the task protocol dirty; other runs mark the parametric-study
                // protocol.
                nmProjInfoCls.Dirty |= StatusCtl.isTaskGUI ? nmProjInfoCls.DirtyFlags.TaskProtocol : nmProjInfoCls.DirtyFlags.ParamStudioProtocol;
                FireProjInfoChanged();
            }
            catch (Exception ex)
            {
                string sErr = "ERROR. m_Core_OnParamProtocolUpdate: " + ex.Message + "\r\n" + ex.StackTrace;
                AddToLog(sErr);
            }

            if (m_ProjInfo != null)
            {
                m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.Write);
            }

            AddToLog("m_Core_OnParamProtocolUpdate: end");
        }

        #endregion события m_Core

        #region DetailForm

        /// <summary>
        /// Refreshes the detail pages after a task change. Each of the protocol, parametric and
        /// optimization pages is first updated with a null project, which clears it, and then
        /// filled again from the real project. The page currently shown is refreshed too unless it
        /// is one already handled, and task, protocol, result and settings data are marked dirty.
        /// </summary>
        void m_Core_OnTaskModify(object sender)
        {
            AddToLog("m_Core_OnTaskModify: begin");

            nmProjInfoCls nmProjInfoTemp = null; // мнимая проинфо чтобы очистить контрол

            // Расчет и базы--
            nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.CalcProtocol, ref nmProjInfoTemp);
            // The protocol page is filled again through its result control rather than through
            // ProjInfoUpdateCtl.
            nmDetailCtl1.GetResultCtl.ProjInfoUpdate(ref (m_ProjInfo), nmNvgState.CalcProtocol, false);

            // Исследуемые параметры--
            nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.ParametricStudy, ref nmProjInfoTemp);
            nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.ParametricStudy, ref m_ProjInfo);

            // "Оптимизация"--
            nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.Optimization, ref nmProjInfoTemp);
            nmDetailCtl1.ProjInfoUpdateCtl(nmNvgState.Optimization, ref m_ProjInfo);

            nmNvgState curState = nmDetailCtl1.CurrentNvgStatus;

            if (curState != nmNvgState.CalcProtocol && curState != nmNvgState.ParametricStudy)
            {
                nmDetailCtl1.ProjInfoUpdateCtl(curState, ref m_ProjInfo);
            }

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.TaskProtocol | nmProjInfoCls.DirtyFlags.Tasks | nmProjInfoCls.DirtyFlags.Results | nmProjInfoCls.DirtyFlags.Settings;
            FireProjInfoChanged();

            AddToLog("m_Core_OnTaskModify: end");
        }

        #endregion DetailForm

        #region Реорганизация

        /// <summary>
        /// Only logs before a reorganization result file is loaded.
        /// </summary>
        private void m_Core_BeforeLoadRevorgRezFile(object sender)
        {
            AddToLog("m_Core_BeforeLoadRevorgRezFile: begin");
            AddToLog("m_Core_BeforeLoadRevorgRezFile: end");
        }

        /// <summary>
        /// Closes the reorganization progress dialog opened in OnStartRevorg, which ends that modal
        /// ShowDialog call. It then clears the field and marks task, protocol, result and settings
        /// data dirty.
        /// </summary>
        private void m_Core_AfterLoadRevorgRezFile(object sender)
        {
            AddToLog("m_Core_AfterLoadRevorgRezFile: begin");

            if (dlgRevogr != null)
            {
                dlgRevogr.Close();
            }

            dlgRevogr = null;

            nmProjInfoCls.Dirty |= nmProjInfoCls.DirtyFlags.TaskProtocol | nmProjInfoCls.DirtyFlags.Tasks | nmProjInfoCls.DirtyFlags.Results | nmProjInfoCls.DirtyFlags.Settings;

            AddToLog("m_Core_AfterLoadRevorgRezFile: end");
        }

        /// <summary>
        /// Shows the reorganization progress dialog modally. The handler does not return until
        /// AfterLoadRevorgRezFile or the user closes the dialog.
        /// </summary>
        private void m_Core_OnStartRevorg(object sender)
        {
            AddToLog("m_Core_OnStartRevorg: begin");

            dlgRevogr = new dlgRevogrIsRuning();
            dlgRevogr.ShowDialog(this);

            AddToLog("m_Core_OnStartRevorg: end");
        }

        #endregion Реорганизация

        #region Сервер и версии

        /// <summary>
        /// Shows the server-timeout dialog for the given controller and continues only when the
        /// user confirms with OK.
        /// </summary>
        private bool m_Core_OnServerTimeout(object sender, nmServerTimeoutWaiting stwController)
        {
            using (dlgServerTimeoutWaiting dlg = new dlgServerTimeoutWaiting(stwController))
            {
                return dlg.ShowDialog(this) == DialogResult.OK;
            }
        }

        /// <summary>
        /// Compares the versions in the local program manifest with those reported for each
        /// calculation module. If the local manifest cannot be read, it returns false. A text entry
        /// is built for each module whose versions cannot be read or which reported a nonzero
        /// network error code. If any text was collected, the user sees it in a dialog and the
        /// result is whether they chose OK; with no text the check passes.
        /// </summary>
        private bool m_Core_OnCheckCalcModuleVersions(object sender, OnCheckCalcModuleVersionsEventArgs e)
        {
            ProgramFile fMain;
            long nMainMajor, nMainMinor, nMainFileMajor, nMainFileMinor;

            if (!OnCheckCalcModuleVersions_GetMain(out fMain, out nMainMajor, out nMainMinor, out nMainFileMajor, out nMainFileMinor))
            {
                return false;
            }

            string sInfo = "";

            foreach (nmCalcModuleVersionCheckInfo checkInfo in e.arrCmvci)
            {
                ProgramFile fCalc;
                long nCalcMajor, nCalcMinor, nCalcFileMajor, nCalcFileMinor;

                if (!OnCheckCalcModuleVersions_GetCalc(checkInfo, nMainMajor, nMainMinor, out fCalc, out nCalcMajor, out nCalcMinor, out nCalcFileMajor, out nCalcFileMinor)
                    || checkInfo.NetErrorInfo.ErrCode != 0)
                {
                    sInfo += OnCheckCalcModuleVersions_CompareFileVersion(fMain, fCalc, nMainMajor, nMainMinor, nMainFileMajor, nMainFileMinor,
                        nCalcMajor, nCalcMinor, nCalcFileMajor, nCalcFileMinor, checkInfo);
                }
            }

            bool bResult = true;

            if (sInfo != null && sInfo.Length > 0)
            {
                using (dlgVersionCheck dlg = new dlgVersionCheck())
                {
                    dlg.Info = sInfo;
                    bResult = DialogResult.OK == dlg.ShowDialog(this);
                }
            }

            return bResult;
        }

        /// <summary>
        /// False when no project is loaded.
        /// </summary>
        private bool IsParallelMode()
        {
            return m_ProjInfo != null && nmProjectMode.Parallel == m_ProjInfo.Mode;
        }

        /// <summary>
        /// Reads the application manifest from the startup folder and returns its overall major and
        /// minor version. It also returns the version of the calculation-module entry when one is
        /// listed. Every output starts at -1 or null, so unreadable or missing parts keep those
        /// values. It returns false when the manifest or its own version cannot be parsed.
        /// </summary>
        protected bool OnCheckCalcModuleVersions_GetMain(out ProgramFile fMain, out long nMainMajor, out long nMainMinor, out long nMainFileMajor, out long nMainFileMinor)
        {
            fMain = null;
            nMainMajor = -1;
            nMainMinor = -1;
            nMainFileMajor = -1;
            nMainFileMinor = -1;

            ProgramManifest manifest = new ProgramManifest();

            try
            {
                manifest.LoadFromFile(Application.StartupPath + nmMUIConst.sAppDescFileName);
            }
            catch
            {
                return false;
            }

            // The loop does not stop at the first match, so the last entry with the module file
            // name is used.
            for (int i = 0; i < manifest._alProgramFiles.Count; i++)
            {
                ProgramFile programFile = (ProgramFile)manifest._alProgramFiles[i];

                if (nmMUIConst.sCalcModuleUpdateFileName == programFile._sFileName)
                {
                    fMain = programFile;
                }
            }

            try
            {
                nMainMajor = LornetroVersionHelper.GetMajorPart(manifest._sVersion);
                nMainMinor = LornetroVersionHelper.GetMinorPart(manifest._sVersion);
            }
            catch
            {
                return false;
            }

            // A manifest without a module entry still returns true, with both file version parts
            // left at -1.
            if (fMain != null)
            {
                try
                {
                    nMainFileMajor = LornetroVersionHelper.GetMajorPart(fMain._sVersion);
                    nMainFileMinor = LornetroVersionHelper.GetMinorPart(fMain._sVersion);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Сервер и версии
    }
}
