/*
 * Drives the main control's navigation panel, toolbar and status bar. Navigation clicks are gated
 * by a before-click check, and BeforeActivateNvgControl maps the target state to a status-control
 * UI type. Project-info changes flow from nmDetailCtl1_ProjInfoChanged into
 * OnDetailCtlProjInfoChanged. That method may create a first task, recomputes which navigation
 * states are enabled, then refreshes the toolbar and fires the project-info event. Toolbar clicks
 * dispatch to report saving, sending to the server, the PLM table dialog, the path replacer or the
 * generic verb runner. Most decisions depend on m_ProjInfo and on whether a calculation IsRunning.
 */
using norteNo;
using nmDetail;
using nmMUI;
using nmOptimizerLib;
using nmProjInfo;
using nmProjSettings;
using nmProjSettings.plm;
using nmShared;
using nmSharedConst;
using nmTaskSetting;
using nmWinControls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;

namespace nmMain
{
    public partial class nmMainCtl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Decides whether the navigation state in sender may be entered. The checks run in order:
        /// pending task edits, button enabled, button locked, a project open in progress, and
        /// finally project-settings protection. The state lock, IgnoreDirty and detail redraw are
        /// set up here and undone in finally on every return path, including the early returns and
        /// exceptions.
        /// </summary>
        private bool nmNvgPnlCtl1_BeforeButtonClick(nmNvgState sender)
        {
            Trace.WriteLine("nmNvgPnlCtl1_BeforeButtonClick: " + sender.ToString());
            AddToLog($"nmNvgPnlCtl1_BeforeButtonClick begin");
            if (m_ProjInfo != null)
                m_ProjInfo.LockObject.Lock(nmProjInfoLockType.stateLock);
            // The static IgnoreDirty flag is saved so finally can put back the caller's value; it
            // is forced to true only for the duration of the checks.
            bool lastIgnoreDirty = nmProjInfoCls.IgnoreDirty;
            nmProjInfoCls.IgnoreDirty = true;
            nmDetailCtl1.SetRedraw(false);
            try
            {
                nmNvgState newNvgState = sender;
                // When the user-defined task control is not present the variable is null, and
                // entering stays allowed by default.
                nmTaskSettingCtl nmTaskSettingCtl1 = (nmTaskSettingCtl)nmDetailCtl1.ControlByIndex(nmNvgState.stUserDef);
                bool bAllowEnter = true;
                // With a task control present, entry is allowed when the modify dialog returns
                // true, or when the target is the user-defined state itself.
                if (nmTaskSettingCtl1 != null)
                    bAllowEnter = nmTaskSettingCtl1.ShowTaskModifyDialogIfNeed() ||
                        newNvgState == nmNvgState.stUserDef;
                if (!bAllowEnter)
                    return false;
                if (!nmNvgPnlCtl1.isButtonEnabled(newNvgState))
                    return false;
                // An enabled button that is not locked passes at once, so the remaining checks
                // apply only to locked buttons.
                if (!nmNvgPnlCtl1.isButtonLocked(newNvgState))
                    return true;
                // While a project open verb is running, every locked button is refused.
                if (m_bDoVerbProjOpen)
                    return false;
                // Project settings is the only locked state that can be entered. It passes when
                // protected settings are already visible, or otherwise when the password prompt
                // succeeds; all other locked states return false.
                if (newNvgState == nmNvgState.stProjSet)
                {
                    if (ProjInfo.ProtectedProjSettingsVisible)
                        return true;
                    return DoVerbProjSettingsPassword(false);
                }
                return false;
            }
            catch (Exception ex)
            {
                AddToLog("ERROR: nmNvgPnlCtl1_BeforeButtonClick", ex, true);
                AddToLog("ERROR: nmNvgPnlCtl1_BeforeButtonClick", ex, true);
                return false;
            }
            finally
            {
                // Teardown mirrors the setup: redraw back on, IgnoreDirty restored, then the state
                // lock released only if a project existed to lock.
                nmDetailCtl1.SetRedraw(true);
                nmProjInfoCls.IgnoreDirty = lastIgnoreDirty;
                if (m_ProjInfo != null)
                    m_ProjInfo.LockObject.Unlock(nmProjInfoLockType.stateLock);
                AddToLog($"nmNvgPnlCtl1_BeforeButtonClick end");
            }
        }

        /// <summary>
        /// Picks the path to send: the current project file name first, then ProjInfo.ProjFilePath,
        /// otherwise an empty string. It then shows the server task dialog modally with that path.
        /// </summary>
        public void SendToServer()
        {
            string blobPath = "";

            if(!string.IsNullOrWhiteSpace(m_sProjFileNameCurrent))
                blobPath = m_sProjFileNameCurrent;
            else if (!string.IsNullOrWhiteSpace(m_ProjInfo.ProjFilePath))
                blobPath = m_ProjInfo.ProjFilePath;

            var sendDlg = new nmCalcServerTaskPropDlg(m_ProjInfo, 0xFFFFFFFD, blobPath);

            sendDlg.ShowDialog(this);
        }

        /// <summary>
        /// Saves a PDF report and, optionally, a zip of model files stored for the current point.
        /// The user first picks options and files in the report dialog, then the PDF path;
        /// cancelling either dialog returns without saving anything.
        /// </summary>
        public void SaveReport()
        {
            nmProjInfoCls projInfo = ProjInfo;

            using (var reportDlg = new nmProjSettings.iosoReportDlg(ProjInfo, false))
            {
                reportDlg.Text = nmMUI.nmMUISupport.nmMain_SaveReportDlg_Caption;
                if (reportDlg.ShowDialog(this) != DialogResult.OK)
                    return;
                List<nmModelSafeFileInfo> saveFiles;
                try
                {
                    saveFiles = reportDlg.SaveFiles;
                    // The default target is derived from the project path, for example
                    // C:\p\wing.prj becomes C:\p\wing_report.pdf. With no project path the dialog
                    // opens without a suggested location.
                    string pdfPath = projInfo.ProjFilePath;
                    if (!String.IsNullOrWhiteSpace(pdfPath))
                        pdfPath = Path.Combine(Path.GetDirectoryName(pdfPath), Path.GetFileNameWithoutExtension(pdfPath) + "_report.pdf");

                    using (var dlg = new SaveFileDialog())
                    {
                        dlg.Title = nmMessageBox.WrapCaption(nmMUI.nmMUISupport.nmMain_SaveReportDlg_Caption);
                        if (!String.IsNullOrWhiteSpace(pdfPath))
                        {
                            dlg.InitialDirectory = Path.GetDirectoryName(pdfPath);
                            // Only the name without its extension is preset; AddExtension together
                            // with DefaultExt appends ".pdf" when the user gives none.
                            dlg.FileName = Path.GetFileNameWithoutExtension(pdfPath);
                        }
                        dlg.AddExtension = true;
                        dlg.DefaultExt = ".pdf";
                        dlg.Filter = "Portable Document Format (*.pdf)|*.pdf|All files (*.*)|*.*";
                        dlg.FilterIndex = 1;
                        if (dlg.ShowDialog(this) != DialogResult.OK)
                            return;
                        pdfPath = dlg.FileName;
                    }
                    // Errors from writing the report or bundling files are logged and shown to the
                    // user together with the target path. The outer catch only logs.
                    try
                    {
                        iosoProjectDataPoint point = ProjInfo.CurrentPoint;
                        projInfo.SaveReport(this, pdfPath, GetProjChartImage(), reportDlg.CommentsAsFlowDocument, point);
                        // Files are bundled only when the user selected some and a current point
                        // exists. For points of any other source type only the PDF is written and
                        // no message is shown.
                        if (saveFiles.Count > 0 && point != null)
                        {
                            if (iosoProjectDataPoint.SrcTypes.Task == point.SrcType ||
                                iosoProjectDataPoint.SrcTypes.ParamStudy == point.SrcType)
                            {
                                // The temp folder is deleted and recreated so the zip contains
                                // only files copied in this run.
                                string tempDir = lornetroPath.GetOpmxTmpDir();
                                if (Directory.Exists(tempDir))
                                    nmPath.DirectoryDelete(tempDir, true);
                                nmPath.DirectoryCreate(tempDir);
                                // The stored files live under a root that depends on the point's
                                // source: the task with SrcID, or the parametric study with that
                                // ID. CallIndex selects the call inside it.
                                string rootDirectoryStoredPath = iosoProjectDataPoint.SrcTypes.Task == point.SrcType ?
                                    nmModelSafeFileInfo.GetRootDirectoryStoredPath(ProjInfo.Tasks[point.SrcID], point.CallIndex) :
                                    nmModelSafeFileInfo.GetRootDirectoryStoredPath(ProjInfo.GetParametricStudy(point.SrcID, true), point.CallIndex);
                                string notFoundedStr = "";
                                foreach (nmModelSafeFileInfo saveInfo in saveFiles)
                                {
                                    string modelPathExtracted = nmModelSafeFileInfo.GetSafeFileDestinationFullPath(rootDirectoryStoredPath, saveInfo.Destination);
                                    // A missing file does not abort the export; its destination is
                                    // added to a CRLF-separated list reported at the end.
                                    if (!File.Exists(modelPathExtracted))
                                    {
                                        notFoundedStr = notFoundedStr + saveInfo.Destination + "\r\n";
                                        continue;
                                    }

                                    // Destination is a relative path that is kept inside the
                                    // archive, so its subfolders are created under the temp folder
                                    // first.
                                    string pathFromExtract = Path.Combine(tempDir, saveInfo.Destination);
                                    string dir = Path.GetDirectoryName(pathFromExtract);
                                    if (!Directory.Exists(dir))
                                        nmPath.DirectoryCreate(dir);
                                    nmPath.FileCopy(modelPathExtracted, pathFromExtract, false);
                                }
                                // The zip sits beside the PDF with the same base name, for example
                                // out\r1.pdf gives out\r1.zip.
                                string zipPath = Path.ChangeExtension(pdfPath, ".zip");
                                nmPath.ZipFileCreateFromDirectory(tempDir, zipPath, CompressionLevel.Optimal, false);
                                nmPath.DirectoryDelete(tempDir, true);
                                string msg = "Отчет успешно сохранен.";
                                // When some files were missing, the success text is extended with
                                // their list and shown as a warning; otherwise it is shown as a
                                // plain message.
                                if (!String.IsNullOrEmpty(notFoundedStr))
                                {
                                    msg = msg + "\r\nУ выбранной точки не найдены сохраняемые файлы:\r\n" + notFoundedStr;
                                    nmMessageBox.ShowWarning(msg);
                                }
                                else
                                    nmMessageBox.Show(msg);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AddToLog("nmMainCtl.SaveReport: projInfo.SaveReport", ex, true);
                        nmMessageBox.ShowError(String.Format(nmMUI.nmMUISupport.nmMain_SaveReport_ErrMsg, pdfPath, ex.Message));
                    }
                }
                catch (Exception ex)
                {
                    AddToLog("nmMainCtl.SaveReport", ex, true);
                }
            }
        }

        /// <summary>
        /// Dispatches by item identity. Separators are ignored, the four fixed buttons are handled
        /// first, and then OnToolBar2ButtonClick gets a chance to handle the item. Any remaining
        /// item whose Tag holds an nmMainVerbs runs through DoMainVerb, followed by a toolbar
        /// enable refresh and a view-change event; items with a null Tag do nothing.
        /// </summary>
        private void tbrToolBar_ButtonClick(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem is ToolStripSeparator)
                return;
            if (btrPlm == e.ClickedItem)
            {
                // The PLM dialog is a shared modeless instance. It is not shown again while
                // visible, and it is refreshed from the detail control and synced to the current
                // point before being shown.
                if (PlmTableDlg.ActiveDialog.Visible)
                    return;
                if (m_ProjInfo == null)
                    return;
                nmDetailCtl1.PlmTableDlgUpdate(false);
                PlmTableDlg.ActiveDialog.CurrentPoint = m_ProjInfo.CurrentPoint;
                PlmTableDlg.ActiveDialog.Show(this);
                return;
            }
            if (btrPathReplacer == e.ClickedItem)
            {
                try
                {
                    // The path replacer dialog is created on first use and then reused on later
                    // clicks.
                    if (_dlgPathReplacer == null)
                    {
                        _dlgPathReplacer = new dlgPathReplacer();
                    }

                    _dlgPathReplacer.ShowDialog(this);

                    // After the dialog closes, the project info is reloaded and the change is
                    // broadcast. Exceptions from the dialog or the reload are swallowed.
                    ProjInfoUpdate();
                    FireProjInfoChanged();
                }
                catch (Exception)
                {
                }
                return;
            }
            if (tsbSaveReport == e.ClickedItem)
            {
                SaveReport();
                return;
            }
            if (tsbSendToServer == e.ClickedItem)
            {
                SendToServer();
                return;
            }
            if (OnToolBar2ButtonClick(e.ClickedItem))
                return;
            if (e.ClickedItem.Tag == null)
                return;
            DoMainVerb((nmMainVerbs)e.ClickedItem.Tag);
            ResetToolBarButtonsEnable();
            FireProjViewChanged();
        }


        /// <summary>
        /// Returns true only when both parameter queries on the project return at least one entry:
        /// the default GetParams call and the call with the extra flags.
        /// </summary>
        public bool ProjInfoFileParamsExists()
        {
           int iptsCount = nmProjInfoHelper.GetParams(m_ProjInfo).Count;
           int optsCount = nmProjInfoHelper.GetParams(m_ProjInfo, false, false, true).Count;

            return iptsCount > 0 && optsCount > 0;

        }
        /// <summary>
        /// Public entry that reruns the navigation enable recomputation and the events that follow
        /// it.
        /// </summary>
        public void UpdateView()
        {
            OnDetailCtlProjInfoChanged();
        }

        /// <summary>
        /// Runs only in PLM mode, in a writable application, and when the PLM path property names
        /// an existing file. It hooks the dialog events, loads the PLM data, shows the dialog and
        /// centres it. Failures are ignored.
        /// </summary>
        public void AfterMainFormShown()
        {
            AddToLog($"AfterMainFormShown\r\nSharedData:\r\n{SharedData.ToString()}");
            if (SharedData.IsPlm && !SharedData.ReadOnlyApp && File.Exists((string)SharedData.Properties[SharedData.Property_PlmPath]))
            {
                try
                {
                    AddToLog($"Load and show PLM table.");
                    PlmTableDlg.ActiveDialog.QueryProjChartImage += PlmTableDlg_ActiveDialog_QueryProjChartImage;
                    PlmTableDlg.ActiveDialog.NeedSaveProject += PlmTableDlg_ActiveDialog_NeedSaveProject;
                    PlmTableDlg.ActiveDialog.LoadPlm(true);
                    nmDetailCtl1.PlmTableDlgUpdate(false);
                    PlmTableDlg.ActiveDialog.CurrentPoint = m_ProjInfo.CurrentPoint;
                    PlmTableDlg.ActiveDialog.Show(this);
                    var mainForm = nmMessageBox.GetLowLevelControl(this);
                    // Centres the dialog over the main form, for example a 1200x800 form and a
                    // 600x400 dialog give (300,200). Each axis that comes out negative, because
                    // the dialog is larger than the form, is instead centred on the primary
                    // screen.
                    var location = new System.Drawing.Point((mainForm.Width - PlmTableDlg.ActiveDialog.Width) / 2, (mainForm.Height - PlmTableDlg.ActiveDialog.Height) / 2);
                    if (location.X < 0)
                        location.X = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - PlmTableDlg.ActiveDialog.Width) / 2;
                    if (location.Y < 0)
                        location.Y = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - PlmTableDlg.ActiveDialog.Height) / 2;
                    PlmTableDlg.ActiveDialog.Location = location;
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Sets the status control's UI type to match the state being entered. While a calculation
        /// IsRunning the UI type is left unchanged. The About and server-tasks states change
        /// nothing.
        /// </summary>
        private void BeforeActivateNvgControl(nmNvgState oldNvgState, nmNvgState newNvgState)
        {
            switch (newNvgState)
            {
                case nmNvgState.stAbout:
                    return;
                case nmNvgState.stQueueCalc:
                case nmNvgState.stParamDeviationAnalysis:
                case nmNvgState.stParamStudyCalc:
                    // The current parametric study id is read before InitCurrentStatus and applied
                    // again afterwards, so the study selected before the call stays current.
                    uint idParamTask = m_ProjInfo.idCurrentParamTask;
                    InitCurrentStatus(newNvgState);
                    m_ProjInfo.SetCurrentParametricStudy(idParamTask);
                    if (IsRunning)
                        break;
                    if (nmNvgState.stParamDeviationAnalysis == newNvgState)
                        StatusCtl.SetCurStudyType(StatusShowUiType.ParamDevAnalysis, false);
                    else if (nmNvgState.stParamStudyCalc == newNvgState)
                        StatusCtl.SetCurStudyType(m_ProjInfo.Type == nmProjDataExchangeType.pdSimple ? StatusShowUiType.StudyParametric1 : StatusShowUiType.StudyParametric2, false);
                    else if (nmNvgState.stQueueCalc == newNvgState)
                        StatusCtl.SetCurStudyType(StatusShowUiType.Queue, false);
                    else
                        StatusCtl.SetCurStudyType(m_ProjInfo.Type == nmProjDataExchangeType.pdStatistic ? StatusShowUiType.StudyParametric2 : _oldStatusUiTupe, false);
                    break;
                case nmNvgState.stUserDef:
                case nmNvgState.stCalc:
                    if (IsRunning)
                        break;
                    StatusCtl.SetCurStudyType(m_ProjInfo.Type == nmProjDataExchangeType.pdStatistic ? StatusShowUiType.StudyParametric2 : StatusShowUiType.StudyParametric1, false);
                    break;
                case nmNvgState.stAgentStat:
                    if (IsRunning)
                        break;
                    StatusCtl.SetCurStudyType(StatusShowUiType.ParamDevAnalysis, false);
                    break;
                case nmNvgState.stResult:
                    if (IsRunning)
                        break;
                    StatusCtl.SetCurStudyType(StatusShowUiType.Queue, false);
                    break;
                case nmNvgState.stServerTasks:
                    break;
                // States without their own case first store the present UI type in
                // _oldStatusUiTupe and then switch to the type chosen by project kind.
                default:
                    {
                        if (!IsRunning)
                        {
                            _oldStatusUiTupe = StatusCtl.UiType;
                            StatusCtl.SetCurStudyType(m_ProjInfo.Type == nmProjDataExchangeType.pdSimple ? StatusShowUiType.StudyParametric1 : StatusShowUiType.StudyParametric2, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the number of calculation threads on the status bar. Demo mode always shows 1;
        /// otherwise the count is the size of _alCPUArr.
        /// </summary>
        private void sbrPnlCpuCountUpdate()
        {
            if (m_ProjInfo != null)
            {
                int nCount = m_ProjInfo.Mode == nmProjectMode.pmDemo ? 1 : m_ProjInfo._alCPUArr.Count;
                sbrPnlCpuCount.Text = nmMUISupportForm.nmParamStudies_pbCalcThread_Text + nCount.ToString() + _sbrOffset;
            }
        }

        /// <summary>
        /// Ignored while _projInfoUpdate_called is set. During a project open, the enable
        /// recomputation is skipped, but the connection status reset, CPU panel, PLM sync and
        /// old-project store still run.
        /// </summary>
        private void nmDetailCtl1_ProjInfoChanged(object sender, System.EventArgs e)
        {
            if (_projInfoUpdate_called)
                return;
            if (!m_bDoVerbProjOpen)
                OnDetailCtlProjInfoChanged();
            nmProjInfoCls.ConnectionStatus = nmProjInfoCls.ConnectionStatusTypes.ctNone;

            sbrPnlCpuCountUpdate();

            // ActiveDialog may be null here, so the sync runs only when a PLM dialog instance
            // exists.
            nmProjSettings.plm.PlmTableDlg.ActiveDialog?.SynchronizeLinkedParameters(m_ProjInfo);

            nmProjInfoCls.ActiveProjectStoreOld();
        }

        /// <summary>
        /// Recomputes the enabled navigation states from the project contents, then redraws the
        /// panel, refreshes the toolbar and fires the project-info event. Any exception stops the
        /// sequence and is swallowed.
        /// </summary>
        private void OnDetailCtlProjInfoChanged()
        {
            try
            {
                bool bIN_OUTParamsExists = ProjInfoFileParamsExists();
                bool bHasAssignedTasks = nmNvgPnlCtl1.GetEnableState(nmNvgState.stUserDef);
                bool bHasAgentParams = (m_ProjInfo != null) && bIN_OUTParamsExists && !IsRunning;
                // Auto-creates a first task when parameters exist, nothing is running, the
                // user-defined state is disabled and the task list is empty. The task is a copy of
                // the shared synchronized task with a fresh ID, and it is selected as index 0.
                if (bHasAgentParams && !bHasAssignedTasks && m_ProjInfo.Tasks.Count <= 0)
                {
                    nmTaskInfo task = m_ProjInfo.SharedSynchronizedTask.CreateCopy(false);
                    task.ID = m_ProjInfo.IdNew();
                    task.Name = "Task";
                    task.Description = "";
                    m_ProjInfo.Tasks.Add(task);
                    m_ProjInfo.SynchronizeModels();
                    m_ProjInfo.Tasks.Selected = 0;
                    try
                    {
                        m_ProjInfo.ResetPredefinedValues(task, false, false);
                        m_ProjInfo.SetDefaultTaskValues(task);
                    }
                    catch (Exception ex)
                    {
                        // Redraw is switched on for the duration of the error box so it can paint,
                        // then switched off again.
                        m_RedrawDriver.SetRedraw(true);
                        nmMessageBox.Show(this, ex.Message, nmMUI.nmMUISupport.nmTaskSettingCtlTaskAddTaskIsAddedCaptionMsg, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_RedrawDriver.SetRedraw(false);
                    }
                }
                // While anything is running, the enable states are left as they are; only the
                // redraw, toolbar refresh and event below run.
                if (!IsRunning)
                {
                    // The calculation states need in/out parameters plus either a selected task or
                    // a non-empty parametric protocol.
                    bool bHasAgentTasks = (m_ProjInfo != null) && bIN_OUTParamsExists && ((m_ProjInfo.Tasks.Count > 0 && m_ProjInfo.Tasks.SelectedExists)
                        || m_ProjInfo.ParamStudioProtocol.Count > 0);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stParamStudyCalc, bHasAgentTasks);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stParamDeviationAnalysis, bHasAgentTasks);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stQueueCalc, bHasAgentTasks);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stTaskSetting, bHasAgentParams);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stUserDef, bHasAgentParams);
                    // The result and analysis states are disabled for statistic projects and while
                    // a task calculation runs.
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stQueueResult, m_ProjInfo != null && m_ProjInfo.Type != nmProjDataExchangeType.pdStatistic && bIN_OUTParamsExists && !TaskCalcIsRunning);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stResult, m_ProjInfo != null && m_ProjInfo.Type != nmProjDataExchangeType.pdStatistic && bIN_OUTParamsExists && !TaskCalcIsRunning);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stParamAnalysis, m_ProjInfo != null && m_ProjInfo.Type != nmProjDataExchangeType.pdStatistic && bIN_OUTParamsExists && !TaskCalcIsRunning);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stAgentStat, m_ProjInfo != null && m_ProjInfo.Type != nmProjDataExchangeType.pdStatistic && bIN_OUTParamsExists && !TaskCalcIsRunning);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stDocParamEditor, m_ProjInfo != null && nmProjInfoCls.IsAnyPointPresentInProtocol(m_ProjInfo) && !IsRunning);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stServerTasks, true);
                    // The calc state needs a selected task whose calc protocol has at least one
                    // point, and no parametric calculation running.
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stCalc, m_ProjInfo != null && !ParamCalcIsRunning && m_ProjInfo.Tasks.SelectedExists && m_ProjInfo.Tasks.SelectedTask.CalcProtocol.Count > 0);
                }
                nmNvgPnlCtl1.Redraw();
                ResetToolBarButtonsEnable();
                FireProjInfoChanged();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clones the first task into a selected "TestTask" with cleared results, a new ID and the
        /// given iteration limit. It resets IDs, syncs models, starts at iteration index -1 and
        /// recomputes the selected task's synthetics. It returns true whenever no exception is
        /// thrown.
        /// </summary>
        public bool AddTestTask(int IterLimit)
        {
            nmTaskInfo task = m_ProjInfo.Tasks[0].CreateCopy(false);
            task.ClearCalcResults(null);
            task.ID = m_ProjInfo.IdNew();
            task.Name = "TestTask";
            task.Description = "";
            task.ExecLimit.Iterations = IterLimit;
            m_ProjInfo.IdReset(task);
            m_ProjInfo.Tasks.Add(task);
            m_ProjInfo.SynchronizeModels();
            task.GridSettings.CurrentIterIndex = -1;
            m_ProjInfo.Tasks.Selected = m_ProjInfo.Tasks.IndexOf(task);
            m_ProjInfo.Tasks.RecalcSelectedTaskSyntetics(m_ProjInfo);
            return true;
        }

        private void nmNvgPnlCtl1_VisibleChanged(object sender, System.EventArgs e)
        {
            FireProjViewChanged();
        }

        /// <summary>
        /// Resets the progress bar to its minimum, hosts it inside the status bar and clears every
        /// text panel.
        /// </summary>
        protected void InitStatusBarPanels()
        {
            _prgrsBar.Value = _prgrsBar.Minimum;
            _prgrsBar.Parent = sbrStatusBar;
            sbrStatusBar.Controls.Add(_prgrsBar);
            sbrStatusBar.Refresh();
            sbrCurrentMsg.Text = "";
            sbrPnlMisc.Text = "";
            sbrPnlPareto.Text = "";
            sbrPnlCpuCount.Text = "";
            sbrDinamicMinimizeMode.Text = "";
            sbrPnlInfo.Text = "";
            sbrPnlDesc.Text = "";
            sbrPnlProjInfo.Text = "";
        }

        /// <summary>
        /// For a license whose NetType is none, appends the limit and flags overflow: val 12 with
        /// limit 10 gives "12/10!", and val 5 gives "5/10". When registration info is missing or
        /// the license is networked, the plain count is returned. Only the license branch clears
        /// sbrPnlInfo.
        /// </summary>
        private string FormatTaskDeskVal(int val, int licLimit)
        {
            string result = val.ToString();
            if (RegInfo == null || RegInfo.RegInfo == null || RegInfo.RegInfo.LicenseType == null ||
                RegInfo.RegInfo.LicenseType.NetType != norteNo.nmLicenseNetType.ltType_None)
                return result;
            result += String.Format("/{0}", licLimit);
            if (licLimit < val)
                result += "!";
            sbrPnlInfo.Text = "";
            return result;
        }
        /// <summary>
        /// With a current object, only the toolbar and description are refreshed before the event.
        /// Without one, Line -1 clears the description and returns without firing the view event.
        /// Otherwise the editor position is shown.
        /// </summary>
        private void nmDetailCtl1_ProjViewChanged(object sender, nmDetailViewInfo e)
        {
            if (e.objCurrent != null)
            {
                ResetToolBarButtonsEnable();
                ResetStatusBarPanelDescText();
            }
            else
            {
                if (e.ProjSettings.Line == -1)
                {
                    ResetStatusBarPanelDescText();
                    return;
                }
                else
                {
                    sbrPnlDesc.Text = _sbrOffset + _sbrOffset + nmMUI.nmMUISupport.cs_nmMainCtlStatusBarDesc_1;
                    sbrPnlInfo.Text = nmMUI.nmMUISupport.nmMainCtlRow + (e.ProjSettings.Line + 1).ToString() +
                        nmMUI.nmMUISupport.nmMainCtlCol + (e.ProjSettings.Column + 1).ToString() +
                        (e.ProjSettings.SelectionLength > 0 ? nmMUI.nmMUISupport.nmMainCtlSel + e.ProjSettings.SelectionLength.ToString() : "");
                    ResetToolBar2ButtonsEnable();
                }
            }
            FireProjViewChanged();

        }

        /// <summary>
        /// When a task is selected and the current navigation status is a task, shows the counts of
        /// the three parameter groups from GetSortedParams, each against its license maximum.
        /// Otherwise the panel is cleared.
        /// </summary>
        private void ResetStatusBarPanelDescText()
        {
            if ((m_ProjInfo != null) && m_ProjInfo.Tasks.SelectedExists && nmDetailCtl1.CurrentNvgStatus.IsTask())
            {
                m_ProjInfo.GetSortedParams(out _, out var pti, out var opti, out var coi);
                sbrPnlDesc.Text = String.Format(nmMUI.nmMUISupport.nmMainCtlStatusBarParamsFormat,
                    FormatTaskDeskVal(pti.Count, RegInfo.RegInfo.LRNVarMax),
                    FormatTaskDeskVal(opti.Count, RegInfo.RegInfo.LRNObjMax),
                    FormatTaskDeskVal(coi.Count, RegInfo.RegInfo.LRNConMax));
            }
            else
            {
                sbrPnlDesc.Text = "";
            }
        }

        /// <summary>
        /// Builds the core input record: each input gets its position (0..n-1) as iID, and its
        /// value converted by m_Core.ConvertWitchCheck.
        /// </summary>
        private AMDataIn MakeDataIn(object[] arrInParams)
        {
            AMDataIn In = default(AMDataIn);
            In.arrAnInVal = new AMAnInVal[arrInParams.Length];
            for (int iCurIn = 0; iCurIn < arrInParams.Length; iCurIn++)
            {
                In.arrAnInVal[iCurIn].iID = iCurIn;
                In.arrAnInVal[iCurIn].dVal = m_Core.ConvertWitchCheck(arrInParams[iCurIn]);
            }
            return In;
        }

        /// <summary>
        /// Wraps each finished point in a calc protocol point for the selected task and appends it
        /// through the core. CallIndex is one past the last protocol entry at that moment, or 1
        /// when the protocol is empty; for example, a last entry of 7 gives 8.
        /// </summary>
        protected void OnCurrentPointsComplete(nmProtocolPoint[] points)
        {
            foreach (nmProtocolPoint pp in points)
            {
                nmCalcProtocolPoint cpp = new nmCalcProtocolPoint();
                nmTaskInfo task = m_ProjInfo.Tasks.SelectedTask;
                cpp.IterationIndex = task.iEndedIter;
                cpp.TaskRefID = task.ID;
                cpp.CallIndex = task.CalcProtocol.Count == 0 ? 1 : task.CalcProtocol[task.CalcProtocol.Count - 1].CallIndex + 1;
                cpp.Protocol = pp;
                cpp.Protocol.IsFullCalculatedPointUpdate();

                AMDataIn In = MakeDataIn((object[])pp.InParams);

                AddToLog("nmMainCtl.OnCurrentPointsComplete before AppendTaskCompletedPoint");
                m_Core.AppendTaskCompletedPoint(In, cpp, null, null, false, false);
            }
        }

        /// <summary>
        /// Maps a navigation state to a status UI type. The task states choose between the two
        /// parametric types by project kind, and any unlisted state gives Planing.
        /// </summary>
        private StatusShowUiType StatusShowUiTypeFromNvgState(nmNvgState nvgState)
        {
            switch (nvgState)
            {
                case nmNvgState.stTaskSetting:
                case nmNvgState.stParamStudyCalc:
                case nmNvgState.stCalc:
                    {
                        if (m_ProjInfo.Type == nmProjDataExchangeType.pdSimple)
                            return StatusShowUiType.StudyParametric1;
                        else
                            return StatusShowUiType.StudyParametric2;
                    }
                case nmNvgState.stQueueResult:
                case nmNvgState.stQueueCalc:
                case nmNvgState.stResult:
                    {
                        return StatusShowUiType.Queue;
                    }
                case nmNvgState.stParamAnalysis:
                case nmNvgState.stAgentStat:
                case nmNvgState.stParamDeviationAnalysis:
                    {
                        return StatusShowUiType.ParamDevAnalysis;
                    }
                default:
                    {
                        return StatusShowUiType.Planing;
                    }
            }
        }

        /// <summary>
        /// Acts as a start/stop toggle. While running it stops through DoVerbBreak; otherwise it
        /// sets the requested UI type, disables the editing states and starts the run that matches
        /// the UI type. The invoking control and the toolbar are disabled throughout and get back
        /// their previous Enabled values in finally.
        /// </summary>
        private void OnStartStopCalcProcessInvited(System.Windows.Forms.Control ctl, StatusShowUiType uiType, bool pointRecalc, bool switchToStatus = true)
        {
            bool bEnabled = ctl.Enabled;
            bool toolBarEnabled = tbrToolBar.Enabled;
            ctl.Enabled = false;
            tbrToolBar.Enabled = false;
            bool bValid = false;
            try
            {

                m_RedrawDriver.SetRedraw(false);
                if (IsRunning)
                    DoVerbBreak(nmMainVerbBreakModes.mvbmStop);
                else
                {
                    if (uiType != StatusCtl.UiType)
                        StatusCtl.SetCurStudyType(uiType, false);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stDocParamEditor, false);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stUserDef, false);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stProjSet, false);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stCalc, StatusShowUiType.StudyParametric1 == StatusCtl.UiType || StatusShowUiType.StudyParametric2 == StatusCtl.UiType);
                    nmNvgPnlCtl1.SetEnableState(nmNvgState.stCalc, StatusShowUiType.ParamDevAnalysis == StatusCtl.UiType);
                    // Queue and ParamDevAnalysis start a parametric run with the given recalc and
                    // switch flags, and both StudyParametric types start a task run. Any other UI
                    // type is logged and the start is cancelled.
                    if ((StatusShowUiType.ParamDevAnalysis == StatusCtl.UiType) || (StatusShowUiType.Queue == StatusCtl.UiType))
                    {
                        bValid = DoVerbParametricStudioRun(pointRecalc, switchToStatus);
                    }
                    else if ((StatusShowUiType.StudyParametric1 == StatusCtl.UiType) || (StatusShowUiType.StudyParametric2 == StatusCtl.UiType))
                    {
                        bValid = DoVerbTaskRun();
                    }
                    else
                    {
                        AddToLogAssert("OnStartStopCalcProcessInvited. Неопределенный режим у контрола статуса. Запуск отменен.");
                        bValid = false;
                    }
                    // The task-status switch happens only when the run actually started.
                    if (bValid)
                        SwitchEnabledOnTaskStatusChanging(false);
                }
            }
            catch (Exception ex)
            {
                AddToLog("OnStartStopCalcProcessInvited", ex, true);
                bValid = false;
            }
            finally
            {
                m_RedrawDriver.SetRedraw(true);
                try
                {
                    // bValid is also false after the stop branch, so stopping re-enables these
                    // states just like a failed start does.
                    if (!bValid)
                    {
                        nmNvgPnlCtl1.SetEnableState(nmNvgState.stDocParamEditor, true);
                        nmNvgPnlCtl1.SetEnableState(nmNvgState.stUserDef, true);
                        nmNvgPnlCtl1.SetEnableState(nmNvgState.stProjSet, true);
                        nmNvgPnlCtl1.SetEnableState(nmNvgState.stCalc, true);
                        nmNvgPnlCtl1.SetEnableState(nmNvgState.stParamAnalysis, true);
                        nmNvgPnlCtl1.SetEnableState(nmNvgState.stQueueResult, true);
                    }
                    ResetToolBarButtonsEnable();
                    FireProjViewChanged();
                }
                catch { }
                ctl.Enabled = bEnabled;
                tbrToolBar.Enabled = toolBarEnabled;
            }
        }

        /// <summary>
        /// Reads the embedded description template as text. Any failure, including a missing
        /// resource stream, yields an empty string.
        /// </summary>
        private static string LoadDescTepmplate()
        {
            string template = "";
            try
            {
                using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("nmMain.Properties.template.desc")))
                {
                    template = reader.ReadToEnd();
                    reader.Close();
                }
            }
            catch (Exception)
            {
                return "";
            }
            return template;
        }
    }
}
