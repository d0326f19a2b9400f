/*
 * Saves the current project, both on request and automatically after model runs, creates new
 * projects, opens existing ones, and works out which main-menu verbs are enabled. DoProjAutoSave
 * decides whether a save is due and hands off to ProjSave, which resolves a target file name and
 * writes through ProjSaveInternal. DoVerbProjNew closes the current project, shows the new-project
 * dialog and builds the project info from a template or through DoVerbProjNewByParams. Every
 * DoVerbProjOpen overload funnels into the four-argument version, which wraps
 * DoVerbProjOpenInternal with load-state flags and PLM hooks. Several flags
 * (_ignoreProjInfoUpdate, IgnoreDirty, m_bDoVerbProjOpen, ApplicationState) are changed for the
 * duration of an operation and restored in finally blocks.
 */
using System;
using System.Runtime.InteropServices;

#region Using directives

using System.IO;
using System.Xml.XPath;
using System.ComponentModel;
using System.Windows.Forms;
using System.ServiceModel;

using nmMUI;
using nmSharedConst;

using nmMUIMsg = nmMUI.nmMUISupport;

#endregion

namespace nmMain
{
  public partial class nmMainCtl : UserControl
  {
    /// <summary>Этот метод вызывается после завершения выполнения каждой из моделей. Принцип действия нам главный этот метод, а еще и те параметры автосохранения, которые мы формируем в проекте.</summary>
    /// <param name="force">Указывает игнорировать ли параметры задержки автосохранения. true: сохраняем в любом случае. false: сохраняем только если прошло достаточно времени со времени предыдущего автосохранения.</param>
    /// <returns>false - если после ошибки автосохранения расчет был прерван. true - в остальных случаях.</returns>
    protected bool DoProjAutoSave(bool force = false)
    {
      if (!ProjExists) return false;

      // iCounter is raised under the same lock that the finally block uses to lower it, so the
      // count stays balanced on every path after this point, including early returns and
      // exceptions.
      lock (m_Core_BeforeRunModelsOBJ)
      {
        iCounter++;
      };

      // The caller's value is kept and restored in the finally block, so a nested call does not
      // clear a flag that an outer caller set.
      bool ignoreProjInfoUpdate = _ignoreProjInfoUpdate;
      _ignoreProjInfoUpdate = true;
      try
      {
        // The call counter advances even when autosave is off, so the modulo test below stays in
        // step with the actual number of model calls.
        m_iModelCallNum++;
        if (!m_ProjInfo.bAutoSave)
        {
          return true;
        }

        // While a calculation runs and force is false, only the first call and every
        // iAutoSaveEveryNum-th call go on; with iAutoSaveEveryNum = 5, calls 1, 5, 10 and 15
        // continue and calls 2–4 and 6–9 return early. When nothing is running, this filter is
        // skipped.
        if (!force && (IsRunning && 1 != m_iModelCallNum && 0 != m_iModelCallNum % m_ProjInfo.iAutoSaveEveryNum))
        {
          return true;
        }

        // A time throttle in minutes, which is skipped when the delay is zero or negative or when
        // force is set. With a 10-minute delay and a last save 7.5 minutes ago, the method returns
        // without saving.
        if ((m_ProjInfo.AutoSaveDelay > 0) && !force)
        {
          DateTime nowTime = DateTimeExtension.NowUTC(default(DateTime));
          TimeSpan d = nowTime.Subtract(_lastAutoSave);

          if (d.TotalMinutes < m_ProjInfo.AutoSaveDelay)
          {
            return true;
          }
        }
        try
        {
          // The project is not saved under a new name and the current file name and dirty flag are
          // kept (bSubstitute is false), so an autosave does not mark the project as clean.
          ProjSave(false, false, true);
          // The timestamp is updated only after a successful save, so a failed save does not start
          // a new delay period.
          _lastAutoSave = DateTimeExtension.NowUTC(default(DateTime));
        }
        catch (Exception ex)
        {
          // If ConfirmPoint returns false, the error is dropped without a dialog and the run
          // continues as if the save had succeeded.
          if (!m_ProjInfo.CrashInfoSettings.ConfirmPoint(-7, nmMUI.nmMUISupport.csAutosaveErrCaption, nmMUI.nmMUISupport.csAutosaveErrMsg))
            return true;

          // Yes stops the calculation and returns false; No turns autosave off for this project;
          // Cancel ignores the error. Any other result falls through to the final return true.
          switch (nmWinControls.nmMessageBox.Show(this,
            string.Format(nmMUI.nmMUISupport.nmMainCtlAutoSaveErr, ex.Message),
            nmMUI.nmMUISupport.nmMainCtlAutoSaveErrCaption,
            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
          {
            case DialogResult.Yes:
              this.DoVerbBreakInternal(nmSharedConst.nmMainVerbBreakModes.nmMainVerbBreakModeLongAssurance);
              return false;
            case DialogResult.No:
              m_ProjInfo.bAutoSave = false;
              return true;
            case DialogResult.Cancel:
              return true;
          }
        }
      }
      finally
      {
        lock (m_Core_BeforeRunModelsOBJ)
        {
          iCounter--;
        };
        _ignoreProjInfoUpdate = ignoreProjInfoUpdate;
      }

      return true;
    }
    /// <summary>
    /// Returns true when there is no project. Returns false when the Save As dialog is cancelled or
    /// ProjSaveInternal fails. The name is taken first from the current file name, then from
    /// ProjFilePath, and last from the project name.
    /// </summary>
    protected bool ProjSave(bool bSaveAs, bool bSubstitute, bool autoSave)
    {
      if (!ProjExists) return true;

      AddToLog("ProjSave");

      // This runs before any file name is chosen, even when the Save As dialog is later cancelled.
      this.nmDetailCtl1.OnBeforeSafe();
      string sFileNameSave;

      if (!string.IsNullOrWhiteSpace(m_sProjFileNameCurrent))
      {
        sFileNameSave = m_sProjFileNameCurrent;
      }
      else
      {
        if (!string.IsNullOrWhiteSpace(m_ProjInfo.ProjFilePath))
        {
          sFileNameSave = m_ProjInfo.ProjFilePath;
        }
        else
        {
          // A project that has never been saved has only its name, so the Save As dialog is forced
          // with that name as the suggestion, and autosave mode is dropped.
          sFileNameSave = m_ProjInfo.Name;
          bSaveAs = true;
          autoSave = false;
        }
      }

      // ProjSaveFileSelect may change sFileNameSave through the ref parameter; a negative result
      // means the user cancelled, and nothing is written.
      if (bSaveAs && (this.ProjSaveFileSelect(ref sFileNameSave) < 0))
      {
        return false;
      }
      m_ProjInfo.CreateConnectionsListAndPrepareForSave();

      // When the target file does not exist yet, autosave mode is cleared, so the first write to a
      // new path is always a full save. The same value is passed as both trailing arguments of
      // ProjSaveInternal.
      if (!File.Exists(sFileNameSave)) autoSave = false;

      if (this.ProjSaveInternal(sFileNameSave, autoSave, autoSave))
      {
        // Only a substituting save switches the project's current file to the saved path and
        // clears the dirty flag.
        if (bSubstitute)
        {
          m_Core.ProjFilePath = m_sProjFileNameCurrent = sFileNameSave;
          IsDirty = false;
        }

        // The reopen list is updated after every successful save, autosaves included.
        UpdateFileReopenProjList(sFileNameSave);

        return true;
      }
      return false;
    }
    /// <summary>
    /// This overload always substitutes, so a successful save makes the written file the project's
    /// current file.
    /// </summary>
    protected bool ProjSave(bool bSaveAs, bool autoSave)
    {
      return this.ProjSave(bSaveAs, true, autoSave);
    }
    /// <summary>
    /// Compares one subfolder in the work and stored roots. A project without a file path counts as
    /// equal. If only one folder exists, they differ; if neither exists, they are equal. Otherwise
    /// every file under both folders, searched recursively, goes to FilesIsEqual.
    /// </summary>
    private bool NewAndOldSafeFilesIsEqual(string subfolderName)
    {
      if (string.IsNullOrEmpty(ProjInfo.ProjFilePath)) return true;

      {
        var parametricInPath = Path.Combine(nmProjInfo.nmModelSafeFileInfo.GetRootDirectoryWorkPath(), subfolderName);
        var parametricOutPath = Path.Combine(nmProjInfo.nmModelSafeFileInfo.GetRootDirectoryStoredPath(), subfolderName);
        var workExists = Directory.Exists(parametricInPath);
        var storedExists = Directory.Exists(parametricOutPath);
        if (workExists != storedExists) return false;
        if (!workExists && !storedExists) return true;
        return nmShared2.nmFileHelper.FilesIsEqual(parametricInPath, parametricOutPath, Directory.GetFiles(parametricInPath, "*", SearchOption.AllDirectories),
          Directory.GetFiles(parametricOutPath, "*", SearchOption.AllDirectories), true);
      }
    }
    /// <summary>
    /// Checks the parametric folder first and then each task's folder, stopping at the first
    /// difference. Any exception is treated as "equal".
    /// </summary>
    private bool NewAndOldSafeFilesIsEqual()
    {
      try
      {
        if (!NewAndOldSafeFilesIsEqual(nmMUIMsg.csParametricSafeFilesDirName)) return false;
        foreach (nmProjInfo.nmTaskInfo task in ProjInfo.Tasks)
        {
          if (!NewAndOldSafeFilesIsEqual(nmProjInfo.nmModelSafeFileInfo.GetTaskSubPath(task))) return false;
        }
        return true;
      }
      catch (Exception)
      {
        return true;
      }
    }

    /// <summary>
    /// New and Open are disabled while the selected task is in pre-rework mode, while the project
    /// mode is unknown, during a run, and in PLM mode.
    /// </summary>
    protected bool DoVerbEnabledProjNew()
    {
      if (IsTaskInPreworkMode()) { return false; }

      return !IsUnknownProjMode && !IsRunning && !nmShared.SharedData.IsPlm;
    }
    protected bool DoVerbEnabledProjOpen()
    {
      if (IsTaskInPreworkMode()) { return false; }

      return !IsUnknownProjMode && !IsRunning && !nmShared.SharedData.IsPlm;
    }
    /// <summary>
    /// Close and Delete need an open project and are disabled during a run and in PLM mode.
    /// </summary>
    protected bool DoVerbEnabledProjClose()
    {
      return ProjExists && !IsRunning && !nmShared.SharedData.IsPlm;
    }
    protected bool DoVerbEnabledProjDelete()
    {
      return ProjExists && !IsRunning && !nmShared.SharedData.IsPlm;
    }
    private bool IsTaskInPreworkMode()
    {
      return IsTaskInPreworkMode(false);
    }
    /// <summary>
    /// The null checks make this return false when there is no project, no task list or no selected
    /// task; the warning is shown only on request.
    /// </summary>
    private bool IsTaskInPreworkMode(bool bShowMessage)
    {
      if (null != m_ProjInfo && null != m_ProjInfo.Tasks && m_ProjInfo.Tasks.SelectedExists && m_ProjInfo.Tasks.SelectedTask.PreReworkMode)
      {
        if (bShowMessage)
        {
          nmWinControls.nmMessageBox.Show(this, nmMUI.nmMUISupport.nmMainCtlRunModyfyErr,
            nmMUI.nmMUISupport.nmMainCtlRunModyfyErrCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        return true;
      }
      return false;
    }
    /// <summary>
    /// Plain Save is blocked by either read-only flag, but Save As below is not.
    /// </summary>
    protected bool DoVerbEnabledProjSave()
    {
      return ProjExists && !IsRunning && !nmProjInfo.nmProjInfoCls.ReadOnlyProj && !nmShared.SharedData.ReadOnlyApp;
    }
    protected bool DoVerbEnabledProjSaveAs()
    {
      return ProjExists && !IsRunning;
    }
    protected bool DoVerbEnabledProjPrint()
    {
      return ProjExists && !IsRunning;
    }
    protected bool DoVerbEnabledProjProps()
    {
      return ProjExists && !IsRunning;
    }
    protected bool DoVerbEnabledViewViewsBarShow()
    {
      return !nmNvgPnlCtl1.Visible;
    }
    protected bool DoVerbEnabledViewViewsBarHide()
    {
      return nmNvgPnlCtl1.Visible;
    }
    /// <summary>
    /// This needs a project with a task calculation in progress. Manual refresh is enabled only
    /// when the selected task does not refresh automatically, and every other verb is enabled.
    /// </summary>
    protected bool DoVerbEnabledRefresh(nmSharedConst.nmMainVerbs mnVerb)
    {
      if (!(ProjExists && TaskCalcIsRunning)) { return false; }
      switch (mnVerb)
      {
        case nmSharedConst.nmMainVerbs.ntmvRefreshManual:
          return !m_ProjInfo.Tasks.SelectedTask.GridSettings.bRefreshAuto;
        case nmSharedConst.nmMainVerbs.ntmvRefreshAuto:
          {
            return true;
          }
        default:
          return true;
      }
    }
    /// <summary>
    /// When there is no project, no task or no selection, the method reports automatic refresh.
    /// </summary>
    public bool IsAutoRefreshGridSettingsCurTask()
    {
      if ((m_ProjInfo == null) ||
          (m_ProjInfo.Tasks == null) ||
          (m_ProjInfo.Tasks.Count <= 0) ||
        !m_ProjInfo.Tasks.SelectedExists)
        return true;

      return m_ProjInfo.Tasks.SelectedTask.GridSettings.bRefreshAuto;
    }
    protected bool DoVerbEnabledTaskSelect()
    {
      if (IsTaskInPreworkMode()) { return false; }
      if (!ProjExists) { return false; }
      if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.ntmvTaskSelect)) { return false; }

      return !TaskCalcIsRunning && null != ProjInfo.Tasks && ProjInfo.Tasks.Count > 0;
    }
    protected bool DoVerbEnabledTaskRun()
    {
      if (IsTaskInPreworkMode()) { return false; }
      if (!ProjExists) { return false; }
      // Running a task is also gated on the enabled state of the task-select verb, not on a
      // separate run verb.
      if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.ntmvTaskSelect)) { return false; }

      return null != ProjInfo.Tasks && ProjInfo.Tasks.Count > 0 && ProjInfo.Tasks.SelectedExists && !IsRunning && !ProjInfo.IsSnapshotProject;
    }
    protected bool DoVerbEnabledSingleCallRun()
    {
      if (IsTaskInPreworkMode()) { return false; }
      if (!ProjExists) { return false; }
      if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.ntmvTaskSelect)) { return false; }

      // A single call needs an automatic file-exchange project, no snapshot, and a navigation
      // state that counts as single-call.
      return !IsRunning &&
        nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileAuto == m_ProjInfo.Type &&
        !ProjInfo.IsSnapshotProject &&
        nmSharedConst.nmNvgStateExtensions.IsSingleCall(this.nmDetailCtl1.CurrentNvgStatus);
    }
    protected bool DoVerbEnabledParametricStudioRun()
    {
      if (IsTaskInPreworkMode()) { return false; }
      if (!ProjExists) { return false; }
      if (!MainVerbEnabled(nmSharedConst.nmMainVerbs.ntmvTaskSelect)) { return false; }

      // Parametric runs also need at least one protocol entry, and the navigation must be on a
      // parametric page or the current-test grid.
      return !IsRunning &&
        nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileAuto == m_ProjInfo.Type &&
        0 < m_ProjInfo.ParamStudioProtocol.Count &&
        !ProjInfo.IsSnapshotProject &&
        (nmSharedConst.nmNvgStateExtensions.IsParametric(this.nmDetailCtl1.CurrentNvgStatus) || nmSharedConst.nmNvgState.nmGridCurrentTest == this.nmDetailCtl1.CurrentNvgStatus);
    }
    protected bool DoVerbEnabledBreak()
    {
      return ProjExists && IsRunning;
    }

    /// <summary>
    /// Builds a new project info from defaults. For the manual exchange type it adds one model with
    /// one input and one output file, each with an ID from IdNew. Applying, updating and attaching
    /// handlers run in that order. The method always returns true.
    /// </summary>
    protected bool DoVerbProjNewByParams(string sProjectName, string sProjectDescription, bool bIsAutoProjType, int GUIRecivePort)
    {
      nmProjInfo.nmProjInfoCls projInfo = new nmProjInfo.nmProjInfoCls();
      nmProjInfo.nmProjInfoCls.Default.ApplyTo(projInfo);
      nmProjInfo.nmModelInfo projStudyInfo;
      nmProjInfo.nmDataFileInfo projSFileInfo;

      projInfo.Name = sProjectName;
      projInfo.Description = sProjectDescription;
      projInfo.ProgramVersion = ZalraVio.ProgramManifest.VersionToString();
      projInfo.Type = bIsAutoProjType ? nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileAuto : nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileManual;
      if (nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileManual == projInfo.Type)
      {
        projStudyInfo = new nmProjInfo.nmModelInfo();

        projStudyInfo.Name = nmMUIMsg.nmMainCtlManualModel;
        projStudyInfo.ID = projInfo.IdNew(); // идентификация главного study

        //входной файл
        projSFileInfo = new nmProjInfo.nmDataFileInfo();
        projSFileInfo.ID = projInfo.IdNew();
        projSFileInfo.Name = nmMUIMsg.nmMainCtlManualInFile;
        projStudyInfo.InFiles.Add(projSFileInfo);
        //конец файла

        //выходной файл
        projSFileInfo = new nmProjInfo.nmDataFileInfo();
        projSFileInfo.ID = projInfo.IdNew();
        projSFileInfo.Name = nmMUIMsg.nmMainCtlManualOutFile;
        projStudyInfo.OutFiles.Add(projSFileInfo);
        //конец файла

        projStudyInfo.ExeRunType = nmProjInfo.nmFileExeRunType.nmExeRunCommand;
        projStudyInfo.Completion.Sign = nmProjInfo.nmModelCompletionSign.nmComplWaitingFiles;

        projStudyInfo.connectionSettingsUID = null;

        projInfo.AddModel(projStudyInfo, null);
      }
      projInfo.Mode = ProjectMode;

      projInfo.iGUIRecivePort = GUIRecivePort;
      projInfo.CPUMasterNodeDefPortVal = nmSharedConst.nmLocalServerNetMachineInfo.ciLocalMachinePort;
      // The slave port is derived from the GUI port, so a GUI port of 5000 gives 5100.
      projInfo.CPUSlaveNodeDefPortVal = projInfo.iGUIRecivePort + 100;

      // In network mode, one local CPU definition is added, marked as used, and then given IDs and
      // made the default selection.
      if (nmSharedConst.nmProjectMode.nmProjectModeNet == this.ProjectMode)
      {
        // if license out of local mode - use cpu list anyway...
        nmProjInfo.nmCPUDef objCPUDef = new nmProjInfo.nmCPUDef();

        objCPUDef.connection = nmShared.lornetroTCPConnectionInfo.CreateDefault();
        objCPUDef.bUsed = true;
        objCPUDef.CPUType = nmProjInfo.nmCPUType.nmCPULocal;
        projInfo._alCPUArr.Add(objCPUDef);

        projInfo.ResetCPUDefIds();
        projInfo.SetDefaultSelectedCPU();
      }

      // The new project info is applied before ProjInfoUpdate and SetProjInfoEventHandlers, so
      // those two run against the new project.
      this.ApplyProjInfo(projInfo, false, false);

      this.ProjInfoUpdate();
      this.SetProjInfoEventHandlers();

      return true;
    }
    protected bool DoVerbProjNew()
    {
      // If the user refuses to close the current project, no dialog is shown and nothing changes.
      if (!this.ProjClose(nmMUI.nmMUISupport.nmMainCtlNewWrng, false)) { return false; } // сразу закроем предыдущий проект

      bool bIsMaster;
      string sLic = ZalraVio.ProgramManifest.VersionToString();

      using (dlgProjNew dlg = new dlgProjNew())
      {
        dlg.IsNew = true;
        dlg.LogIsLocked = this.LogIsLocked;

        dlg.Text = nmMUI.nmMUISupport.nmMainCtlNewDlgText;
        dlg.ProjName = nmMUI.nmMUISupport.nmMainCtlNewDlgProjName;
        dlg.ProjDescription = "";
        dlg.AdditionalInfo = String.Format(nmMUI.nmMUISupport.cs_nmMain_dlgProjNew_ProjectVersion2, ZalraVio.ProgramManifest.VersionToString());
        dlg.ProjType = nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileAuto;

        dlg.ProjMode = ProjectMode;

        dlg.RegInfo = RegInfo;

        dlg.ProjTypeChangingEnabled = true;
        dlg.GUIRecivePort = nmSharedConst.nmLocalClientNetMachineInfo.ciLocalMachinePort;

        if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this))
        {
          return false;
        }

        #region создаем ProjInfo
        // A template is applied as a whole, then renamed from the dialog, and given a fresh task
        // named "Task" that becomes the selection.
        if (dlg.IsFromTempate)
        {
          this.ApplyProjInfo(dlg.ProjInfoFromTemplate, false, false);

          this.ProjInfo.Name = dlg.ProjName;
          this.ProjInfo.Description = dlg.ProjDescription;
          this.ProjInfo.Tasks.SelectedTask = this.ProjInfo.CreateNewTask("Task", "");

          this.ProjInfoUpdate();
          this.SetProjInfoEventHandlers();
        }
        else
        {
          this.DoVerbProjNewByParams(dlg.ProjName, dlg.ProjDescription, nmProjInfo.nmProjDataExchangeType.nmPDExchangeFileAuto == dlg.ProjType, dlg.GUIRecivePort);
        }

        bIsMaster = dlg.IsFromMaster;

        // The mode chosen in the dialog overrides the mode set while building the project info.
        ProjInfo.Mode = dlg.ProjMode;

        ProjInfo.ReinitProcesses();

        FireProjInfoChanged();
        #endregion создаем ProjInfo

      }
      ProjTypeCaptionUpdate();
      FireProjInfoChanged();

      // The project page is shown before the master starts, and the settings control for that page
      // is looked up by the same navigation state.
      this.nmNvgPnlButtonPress(nmSharedConst.nmNvgState.nmProject);

      if (bIsMaster)
      {
        var projSettings = nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.nmProject) as nmProjSettings.nmProjSettingsCtl;
        projSettings.StartMaster();
      }
      return true;
    }

    public void OnMainFormEnabledChanged(object sender)
    {
      nmNvgPnlCtl1.UpdateImages(((Control)sender).Enabled);
    }

    /// <summary>
    /// Delegates to the project settings control that is shown on the project navigation page.
    /// </summary>
    public nmProjInfo.nmModelInfo AddNewCADModel(Guid cadType, string cadProjectPath, nmProjInfo.geometry_formats geometryFormat)
    {
      var projSettings = nmDetailCtl1.ControlByIndex(nmSharedConst.nmNvgState.nmProject) as nmProjSettings.nmProjSettingsCtl;
      return projSettings.AddNewCADModel(cadType, cadProjectPath, geometryFormat);
    }

    /// <summary>
    /// Opens the file dialog in the samples folder; the empty name forces the dialog.
    /// </summary>
    private bool DoVerbProjOpenSamples()
    {
      string samplesPath = nmShared.nmGetAdditionalFilePath.GetSampleFolderPath();
      return DoVerbProjOpen("", false, samplesPath);
    }

    /// <summary>
    /// The empty name forces the dialog, and the restore flag selects the restore caption and
    /// filter and triggers Save As after loading.
    /// </summary>
    private bool DoVerbProjRestore()
    {
      return DoVerbProjOpen("", false, "", true);
    }

    /// <summary>
    /// An array is treated as positional arguments: file name, import flag, initial directory. For
    /// example, {"p.opmx", true} reaches the two-argument overload. Arrays longer than three return
    /// false, and any non-array value is cast to a file name.
    /// </summary>
    private bool DoVerbProjOpen(object objParams)
    {
      if (null == objParams) { return DoVerbProjOpen(); }

      if (objParams is Array)
      {
        object[] arrPrms = (object[])objParams;
        switch (arrPrms.Length)
        {
          case 3:
            return DoVerbProjOpen((string)arrPrms[0], (bool)arrPrms[1], (string)arrPrms[2]);
          case 2:
            return DoVerbProjOpen((string)arrPrms[0], (bool)arrPrms[1]);
          case 1:
            return DoVerbProjOpen((string)arrPrms[0]);
          case 0:
            return DoVerbProjOpen();
          default:
            return false;
        }
      }
      return DoVerbProjOpen((string)objParams);
    }
    private bool DoVerbProjOpen()
    {
      return DoVerbProjOpen("");
    }
    private bool DoVerbProjOpen(string sFileNameToOpen)
    {
      return this.DoVerbProjOpen(sFileNameToOpen, false);
    }
    private bool DoVerbProjOpen(string sFileNameToOpen, bool bIsImport)
    {
      return this.DoVerbProjOpen(sFileNameToOpen, bIsImport, "");
    }
    /// <summary>
    /// m_bDoVerbProjOpen and the external InLoad state cover the whole load and are reset in the
    /// finally block whatever the outcome. PlmBeforeProjectLoading may rewrite the file name
    /// through ref before loading starts.
    /// </summary>
    private bool DoVerbProjOpen(string sFileNameToOpen, bool bIsImport, string sInitialDirectory, bool restore = false)
    {
      m_bDoVerbProjOpen = true;
      nmShared.lornetroExternalManagement.ApplicationState = nmShared.lornetroExternalManagement.ApplicationStates.InLoad;
      try
      {
        bool bResult;
        // PLM - до загрузки проекта
        bool plmProject = PlmBeforeProjectLoading(ref sFileNameToOpen);
        try
        {
          RaiseOnControlMessage(nmSharedConst.iosoControlMessage.ProjLoadPrepare);
          bResult = DoVerbProjOpenInternal(sFileNameToOpen, bIsImport, sInitialDirectory, restore);
        }
        catch (Exception exp)
        {
          AddToLog("DoVerbProjOpen 1", exp, true);
          bResult = false;
        }
        finally
        {
          // ProjLoadCancel is raised after every attempt, successful or not, so each
          // ProjLoadPrepare is followed by it.
          RaiseOnControlMessage(nmSharedConst.iosoControlMessage.ProjLoadCancel);
        }
        try
        {
          // A failure while notifying the detail control turns the overall result into false even
          // if loading succeeded.
          OnDetailCtlProjInfoChanged();
        }
        catch
        {
          bResult = false;
        }

        // У просмотра проекта (read-only не будет)
        if (plmProject && !nmShared.SharedData.ReadOnlyApp)
        {
          PlmAfterProjectLoading(sFileNameToOpen, ProjInfo);
        }
        return bResult;
      }
      catch (Exception exp)
      {
        AddToLog("DoVerbProjOpen 2", exp,true);
        return false;
      }
      finally
      {
        nmShared.lornetroExternalManagement.ApplicationState = nmShared.lornetroExternalManagement.ApplicationStates.Loaded;
        m_bDoVerbProjOpen = false;
      }

    }
    private bool DoVerbProjOpenInternal(string sFileNameToOpen, bool bIsImport)
    {
      return this.DoVerbProjOpenInternal(sFileNameToOpen, bIsImport, "", false);
    }
    /// <summary>
    /// IgnoreDirty is set globally during the load so that changes made while loading do not mark
    /// the project dirty, and it is restored in the finally block. The current project is closed
    /// first, and a refused close aborts the open.
    /// </summary>
    private bool DoVerbProjOpenInternal(string sFileNameToOpen, bool bIsImport, string sInitialDirectory, bool restore = false)
    {
      bool _Dirty = nmProjInfo.nmProjInfoCls.IgnoreDirty;
      nmProjInfo.nmProjInfoCls.IgnoreDirty = true;
      try
      {
        nmProjInfo.nmProjInfoCls projInfo;
        bool bResult;

        if (!this.ProjClose(nmMUI.nmMUISupport.nmMainCtlOpenPrj, false)) { return false; }

        string sProjFileName = m_sProjFileNameCurrent;

        #region выбираем файл проекта
        // Only the exact empty string opens the dialog; null is passed on as the file name.
        if ("" == sFileNameToOpen)
        {
          using (OpenFileDialog dlg = new OpenFileDialog())
          {
            dlg.Reset();

            dlg.Title = nmWinControls.nmMessageBox.WrapCaption(restore ? nmMUI.nmMUISupport.cs_RestoreFileDialog_Caption : nmMUI.nmMUISupport.cs_OpenFileDialog_Caption);
            dlg.CheckPathExists = true;
            if (sInitialDirectory != null && sInitialDirectory.Length > 0)
              dlg.InitialDirectory = sInitialDirectory;
            dlg.Filter = restore ? nmMUI.nmMUISupport.nmMainCtlExtensFormatRestore : nmMUI.nmMUISupport.nmMainCtlExtensFormatOpen;
            dlg.FilterIndex = 1;

            if (System.Windows.Forms.DialogResult.OK != dlg.ShowDialog(this))
            {
              return false;
            }
            sProjFileName = dlg.FileName;
          }
        }
        else
        {
          sProjFileName = sFileNameToOpen;
        }
        #endregion выбираем файл проекта

        #region проверяем на read-only
        // Only opm and popm files are locked. If the lock cannot be taken, the user must confirm
        // opening the project anyway, and Cancel aborts before anything is loaded.
        if (nmProjInfo.nmProjInfoCls.IsProjFileOpm(sProjFileName) || nmProjInfo.nmProjInfoCls.IsProjFilePopm(sProjFileName))
        {
          if (!nmProjInfo.nmProjInfoCls.LockSource(sProjFileName))
          {
            if (DialogResult.OK != nmWinControls.nmMessageBox.ShowQuestionOkCancel(this, "Этот проект уже открыт.\r\nСохранение изменений и запуск на расчет невозможны.\r\nОткрыть его в режиме \"только для чтения\"?\r\n",
              null, MessageBoxDefaultButton.Button1))
            {
              return false;
            }
          }
        }
        #endregion проверяем на read-only

        // Redraw stays off while loading and applying and is turned back on below, including after
        // a load error caught here.
        this.m_RedrawDriver.SetRedraw(false);
        try
        {
          #region загружаем проект
          // The loader is chosen by file type: opmx, then pxml, and anything else is read as a
          // binary file.
          if (nmProjInfo.nmProjInfoCls.IsProjFileOpmx(sProjFileName))
          {
            projInfo = this.LoadProjInfoFromOpmxFile(sProjFileName);
          }
          else if (nmProjInfo.nmProjInfoCls.IsProjFilePxml(sProjFileName))
          {
            projInfo = this.LoadProjInfoFromPxmlFile(sProjFileName);
          }
          else
          {
            projInfo = this.LoadProjInfoFromBinaryFile(sProjFileName);
          }
          #endregion загружаем проект

          #region применяем загруженную конфигурацию
          bResult = this.ApplyProjInfo(projInfo, bIsImport, restore, sProjFileName);
          #endregion применяем загруженную конфигурацию
        }
        catch (Exception exp)
        {
          string tmpStr;
          // A message from an inner nmException is preferred to the outer exception's message.
          if (exp.InnerException is nmShared.nmException)
          {
            tmpStr = exp.InnerException.Message;
          }
          else
          {
            tmpStr = exp.Message;
          }
          tmpStr = string.Format(nmMUI.nmMUISupport.nmMainCtlReadPrjText, tmpStr);
          nmWinControls.nmMessageBox.Show(this, tmpStr, nmMUI.nmMUISupport.nmMainCtlReadPrjCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          this.AddToLog(tmpStr, exp, true);
          bResult = false;
        }

        if (bResult)
        {
          this.UpdateProjSettingsPasswordProtection();

          #region устанавливаем обработчики
          this.SetProjInfoEventHandlers();
          // For a restore, the result becomes that of Save As, so cancelling Save As counts as a
          // failed open and the project is cleared below.
          if (restore) bResult = this.DoVerbProjSaveAs();
          #endregion устанавливаем обработчики
        }

        #region обрабатываем ошибку если проект не загрузился
        if (!bResult)
        {
          // Any failure, including a failed Save As after a restore, leaves no half-loaded project
          // behind.
          this.ProjInfoClear();
        }
        #endregion обрабатываем ошибку если проект не загрузился

        this.m_RedrawDriver.SetRedraw(true);

        nmShared.nmThreadHlpr.GCCollect();
        return bResult;
      }
      catch (Exception exc)
      {
        AddToLog("nmMainCtl.DoVerbProjOpenInternal: общий catch.", exc, true);
        return false;
      }
      finally
      {
        nmProjInfo.nmProjInfoCls.IgnoreDirty = _Dirty;
      }
    }
    /// <summary>
    /// Runs only when the settings page is shown with password protection checked. If showing it
    /// with true fails, it is shown again with false.
    /// </summary>
    private void UpdateProjSettingsPasswordProtection()
    {
      if (this.MainVerbCheckedProjSettingsShow() && this.MainVerbCheckedProjSettingsPassword())
      {
        if (!DoVerbProjSettingsShow(true))
        {
          DoVerbProjSettingsShow(false);
        }
      }
    }
  }
}
